/*
 * Reloads acquisition data files that are still being acquired by closing their analyses and
 * opening the same paths again. IsCommandAllowed and GetApplicableAnalyses select, from the
 * analyses found for the given IDs, those whose name ends in .d or .D and whose acquisition is not
 * complete. DoSpecialized repeats that check when it runs, then runs a close command followed by
 * an open command and appends both commands' actions to its own.
 */
using System.Collections.Generic;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.UI;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Display;
using Agilent.MassSpectrometry.DataAnalysis.Objects;
using Agilent.MassSpectrometry.Generic.CommandModel;
using Agilent.MassSpectrometry.Runtime.Configuration;
using Agilent.MassSpectrometry.MSD.Table;
using Agilent.MassSpectrometry.CDB;
using Agilent.MassSpectrometry.Generic.Runtime.Messaging;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdRefreshAcqDataFile")]
	public class CmdRefreshAcqDataFile : QualCommandBase
    {
        #region Variables
        private int[] m_analysisIds;
        #endregion

        #region Constructors
		public CmdRefreshAcqDataFile(AppManager appManager, int[] analysisIds)
			: base(appManager)
		{
            m_analysisIds = analysisIds;
        }
        #endregion

        public static bool IsCommandAllowed(AppManager appState, int[] selectedAnalysisIds, out IUserMessage reasonIfNotAllowed, out object data)
        {
            reasonIfNotAllowed = null;
            data = null;

            DataItem[] selectedAnalysis = CmdRefreshAcqDataFile.GetApplicableAnalyses(appState, selectedAnalysisIds);

            // A null result (no analyses at all) and an empty array (none still acquiring) both
            // block the command with the same message.
            if (selectedAnalysis == null || selectedAnalysis.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.No_Datafile_Acquiring);
                data = null;
                return false;
            }

            // The applicable items are handed back through data so DoSpecialized can use them
            // without querying again.
            data = selectedAnalysis;
            return true;
        }

        public static DataItem[] GetApplicableAnalyses(AppManager appManager, int[] analysisIds)
        {
            List<Analysis> analysisList =
                CmdRefreshAcqDataFile.GetAnalysisListToOperateStatic(appManager, analysisIds);

            if (analysisList.Count == 0)
                return null;

            List<DataItem> selectedAnalysisList = new List<DataItem>();

            CompareInfo compInfo = CultureInfo.InvariantCulture.CompareInfo;
            for (int i = 0; i < analysisList.Count; i++)
            {
                Analysis analysis = analysisList[i];
                // IsSuffix with default options is case-sensitive, hence both tests; for example,
                // "run.d" passes and "run.dx" does not.
                if (compInfo.IsSuffix(analysis.Name, ".d") || compInfo.IsSuffix(analysis.Name, ".D"))
                {
				    if(!analysis.DataAccess.IsAcquisitionStatusComplete())
					    selectedAnalysisList.Add(appManager.DataHeirarchy.GetDataItem(analysis.DataSourceID));
                }
            }

            return selectedAnalysisList.ToArray();
        }
        #region ICommandBase Implementation

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds};
        }

        #endregion

        internal override void DoSpecialized()
        {
            #region Validate if command is allowed
            IUserMessage reasonIfNotAllowed;
            object data;
            // The check is repeated when the command runs, so an analysis whose acquisition has
            // completed by then is left out.
            if (!CmdRefreshAcqDataFile.IsCommandAllowed(m_AppManager, m_analysisIds, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            #endregion

            DataItem[] selectedAnalysis = (DataItem[])data;

            #region Get fileString and Ids for applicable analyses 
            List<string> fileStrings;
            int[] analysisIds = GetIdsFileStringForApplicableAnalyses(selectedAnalysis, out fileStrings);

            if (analysisIds.Length == 0)
                return;
            #endregion

            // The analyses are closed before their paths are reopened. Events are suppressed on
            // both inner commands, and their recorded actions are appended so this command holds
            // the whole close-and-reopen sequence.
            CmdCloseAllFiles closeCmd = new CmdCloseAllFiles(m_AppManager, analysisIds);
            closeCmd.RaiseEvents = false;
            closeCmd.ExecuteAsCloseAll = false;
            closeCmd.DoSpecialized();
			GeneratedActions.AppendActions(closeCmd.Actions as ActionItemCollection);

            QualCommandBase openCmd = new CmdOpenAnalysisFile(m_AppManager, fileStrings.ToArray(), 
                AnalysisMethodLoadOptions.MostRecentMethod, false, true);
            openCmd.RaiseEvents = false;
            openCmd.DoSpecialized();
			GeneratedActions.AppendActions(openCmd.Actions as ActionItemCollection);
        }

        private int[] GetIdsFileStringForApplicableAnalyses(DataItem[] selectedAnalysis, out List<string> filePaths)
        {
            List<int> idList = new List<int>();

            filePaths = new List<string>();
            for (int i = 0; i < selectedAnalysis.Length; i++)
            {
                Analysis analysis = selectedAnalysis[i].InnerDataObject as Analysis;
                // Stops at the first item that is not an Analysis and returns the IDs gathered so
                // far; IDs and paths stay index-aligned.
                if (analysis == null)
                    return idList.ToArray();

                idList.Add(analysis.DataSourceID);
                filePaths.Add(analysis.FilePath);
            }


            return idList.ToArray();
        }
    }
}
