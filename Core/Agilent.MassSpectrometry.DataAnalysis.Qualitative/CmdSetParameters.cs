using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Sets the parameters associated with a param set
	/// </summary>
	[CommandClass("CmdSetParameters")]
    public class CmdSetParameters : QualCommandBase
    {
        private IParameterSet[] m_ParameterSet;


		/// <summary>
		/// The attribute stands above the doc comment, so the summary is not attached to the
		/// constructor.
		/// </summary>
		[CommandEntry()]
        /// <summary>
        /// Constructor to set one or more parameter sets
        /// </summary>
		/// <param name="paramSets"></param>
		public CmdSetParameters(AppManager appManager, IParameterSet[] paramSets):base(appManager) 
		{ m_ParameterSet = paramSets; }
		
		/// <summary>
        /// The class will be re-created using this list of parameters
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[]{m_ParameterSet};
        }

        internal override void DoSpecialized()
        {
            // Sets are applied in array order, so a later set can overwrite what an earlier one
            // set.
            for (int i = m_ParameterSet.GetLowerBound(0); i <= m_ParameterSet.GetUpperBound(0); i++)
            {
                m_AppManager.SetParameterSet(m_ParameterSet[i],true,this,GeneratedActions);
            }
		}
    }
}
