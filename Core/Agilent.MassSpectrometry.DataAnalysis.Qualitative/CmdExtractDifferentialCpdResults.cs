/*
 * Runs differential compound result extraction over every item that is both selected and of the
 * compound item type, and reports progress as it goes. IsCommandAllowed builds the selection query
 * and hands the matching items back through its data argument. DoSpecialized reuses that array
 * rather than querying again. Each compound is passed in turn to GetDifferentialCpdResults with
 * the stored extract type, and the results collect in GeneratedActions. A cancel request stops the
 * loop after the current compound.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Extracts the differential compound results of the selected compounds.
    /// </summary>
    [CommandClass("CmdExtractDifferentialCpdResults")]
    public class CmdExtractDifferentialCpdResults : QualCommandBase
    {
        /// <summary>
        /// cmd extractdifferentiallresults
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="extractTypes">the types of results to extract; none extracts nothing</param>
        public CmdExtractDifferentialCpdResults(AppManager appManager, CpdDataObjectType extractTypes) : base(appManager) 
        {
            // DoSpecialized reads this value for every compound, and GetParameters returns it.
            m_extractType = extractTypes;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_extractType };
        }

        /// <summary>
        /// Determines whether the command is allowed.
        /// </summary>
        /// <param name="appState">State of the app.</param>
        /// <param name="reasonIfNotAllowed">The reason if not allowed.</param>
        /// <param name="data">The selected compounds.</param>
        /// <returns>
        /// 	<c>true</c> if [is command allowed] [the specified app state]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed,
             out object data)
        {
            DataItemQueryBuilder qb = new DataItemQueryBuilder();
            qb.AddCondition(DataItemXMLAttrs.ISSELECTED, CompareOptions.EQ, true );
            qb.AddCondition(DataItemXMLAttrs.ITEMTYPE, CompareOptions.EQ, Agilent.MassSpectrometry.DataAnalysis.ItemType.CMPD);
            // Selected items of any other type are not matched, so a selection made only of
            // non-compound items yields an empty array.
            DataItem[] res = appState.DataHeirarchy.QueryForDataItems(qb);
            data = res;
            reasonIfNotAllowed = null;
            // An empty result refuses the command, while data still holds the empty array.
            if (res.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundsSelected);
                return false;
            }
            return true;
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            // The check runs again at execution time, so a selection that became empty after the
            // command was built raises MSDAApplicationException with the same reason.
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
                throw new MSDAApplicationException(reasonIfNotAllowed);
            //apply on all the selected compounds
            DataItem[] res = (DataItem[])data;

            // None returns after the check but before any progress is reported.
            if (m_extractType == CpdDataObjectType.None)
                return;

            double currentProgress = 0;
            double contributionForOne = 0;
            int previouslyReportedProgress = 0;
            double reportingProgress = 0;
            if (res.Length > 0)
                contributionForOne = 100.0 / res.Length;

            string message = new QualUserMessage(QualMessage.ExtractDifferntialCpdResults).Message;

            ProgressTracker progress = new ProgressTracker(m_AppManager, ProgressCategory.Execute);
            progress.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

            try
            {
                for (int i = res.GetLowerBound(0); i <= res.GetUpperBound(0); i++)
                {
                    DataItem cmpd = res[i];
                    string informationString = new QualUserMessage(QualMessage.Prefix_0,
                        cmpd.Description).Message;

                    // Progress is reported at the midpoint of the compound's share, and only when
                    // its whole part rises. So 3 compounds report 16, 50 and 83, while with 400
                    // compounds the first four stay at 0 and are not reported.
                    reportingProgress = currentProgress + contributionForOne / 2;
                    if ((int)reportingProgress > previouslyReportedProgress)
                    {
                        previouslyReportedProgress = (int)reportingProgress;
                        progress.ReportProgress(ProgressStage.Run, previouslyReportedProgress,
                            new QualUserMessage(QualMessage.Prefix_0_Message_1, cmpd.Description, message));
                    }
                    //process
                    GetDifferentialCpdResults(res[i], m_extractType, GeneratedActions);
                    // The cancel flag is read after the compound is processed, so the current one
                    // always finishes.
                    if (CancelCommandIndicator.Cancel)
                        break;
                    currentProgress += contributionForOne;
                }
            }
            finally
            {
                // This runs even when extraction throws or is cancelled, so the tracker always
                // receives a Finish at 100.
                progress.ReportProgress(ProgressStage.Finish, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }
        private CpdDataObjectType m_extractType;

    }
}
