/*
 * Clears the results of the analyses given by id. The command is allowed whenever at least one
 * data file is open. When it runs, the ids are resolved with GetAnalysisListToOperate and
 * ClearResults is called on each analysis in turn, with every change recorded in GeneratedActions.
 */
using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdClearResults")]
    public class CmdClearResults : QualCommandBase
    {
        /// <summary>
        /// Analysis ids, resolved to Analysis objects only when the command runs.
        /// </summary>
        private int[] m_analysisIds; 

        public CmdClearResults(AppManager appManager, int[] analysisIds)
            : base(appManager)
        {
            m_analysisIds = analysisIds;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_AppManager, m_analysisIds, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // The list is built at run time, so it reflects the analyses open at that moment.
            List<Analysis> analyses = GetAnalysisListToOperate(m_analysisIds);
            for (int index = 0; index < analyses.Count; index ++)
            {
                ClearResults(analyses[index], GeneratedActions);
            }
        }

        public static bool IsCommandAllowed(AppManager appManager, int[] analysisIds, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // The check ignores analysisIds and passes as long as any data file is open.
            if (appManager.DataFilesTable.Count > 0)
            {
                reasonIfNotAllowed = null;
                data = null;
                return true;
            }
            // With no data files open, the command fails with AnalysisNotOpened.
            reasonIfNotAllowed = new QualUserMessage(QualMessage.AnalysisNotOpened);
            data = null;
            return false;
        }
    }
}
