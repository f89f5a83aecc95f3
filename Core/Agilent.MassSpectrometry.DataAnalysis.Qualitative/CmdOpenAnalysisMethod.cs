/*
 * Loads the analysis method stored with a data file and opens it through OnOpenDAMethod, recording
 * the resulting actions in GeneratedActions. The constructor stores the path and load option, then
 * rejects the MetabolitesFile option with ArgumentException. As a result, DoSpecialized never runs
 * with that option. GetParameters returns the path and option in constructor order.
 */
using System;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Particles;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Opens the analysis method of a data file.
    /// </summary>
    [CommandClass("CmdOpenAnalysisMethod")]
    public class CmdOpenAnalysisMethod : QualCommandBase
    {
        
        private string m_dataFileName;
        private AnalysisMethodLoadOptions m_loadOption;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appManager">AppManager</param>
        /// <param name="dataFilePath">data file path</param>
        /// <param name="loadOptions">method load options</param>
        public CmdOpenAnalysisMethod(AppManager appManager, string dataFilePath, AnalysisMethodLoadOptions loadOptions)
            : base(appManager)
        {
            m_dataFileName = dataFilePath;
            m_loadOption = loadOptions;

            // The fields are assigned before this check, but the exception leaves the caller
            // without a usable command.
            if (loadOptions == AnalysisMethodLoadOptions.MetabolitesFile)
            {
                throw new System.ArgumentException("load option can not be " + loadOptions.ToString());
            }
        }

        public override object[] GetParameters()
        {
            return new object[] { m_dataFileName, m_loadOption};

        }


        /// <summary>
        /// Does the actual implementaion 
        /// </summary>
        internal override void DoSpecialized()
        {
            // Passed as-is to LoadAnalysisMethod together with the stored path and option.
            int autoSelectWorkFlow = 1;
            QualDAMethod analysisMethod = QualDAMethod.LoadAnalysisMethod(m_dataFileName, autoSelectWorkFlow, m_loadOption);

            this.OnOpenDAMethod(analysisMethod, GeneratedActions);
           
        }

    }
}
