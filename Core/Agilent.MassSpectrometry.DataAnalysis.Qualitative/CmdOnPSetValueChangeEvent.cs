/*
 * Passes a parameter set to the application manager, with the user-changed-choice flag set to
 * false. The resulting actions go into this command's GeneratedActions.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Particles;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Workflows;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdOnPSetValueChangeEvent")]
    internal class CmdOnPSetValueChangeEvent : QualCommandBase
    {
        private IParameterSet m_ParameterSet;

        [CommandEntry()]
        public CmdOnPSetValueChangeEvent(AppManager appManager, IParameterSet paramSet)
        : base(appManager)
        {
            m_ParameterSet = paramSet;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_ParameterSet };
        }

        internal override void DoSpecialized()
        {
            // Passed as false, so the change is not reported as a user's choice.
            bool bUserChangedChoice = false;

            m_AppManager.SetParameterSet(m_ParameterSet, bUserChangedChoice, this, GeneratedActions);
        }
    }
}
