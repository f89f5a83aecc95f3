using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Particles;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Generic command model command
    /// </summary>
    [CommandClass("CmdOpenDAMethod")]
    public class CmdOpenDAMethod : QualCommandBase
    {
        
        private string m_fileName;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appManager">AppManager</param>
        /// <param name="filePath">MDB full path</param>
        public CmdOpenDAMethod(AppManager appManager, string filePath)
            : base(appManager)
        {
            m_fileName = filePath;
            // Undo is turned off, so opening a method file cannot be undone.
            m_enableUndo = false;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_fileName };
        }


        /// <summary>
        /// Does the actual implementaion 
        /// </summary>
        internal override void DoSpecialized()
        {
            LoadMethodAndUpdate(m_fileName);
        }

    }
}
