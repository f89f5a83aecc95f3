/*
 * Extracts the missing compound objects for every selected compound library item, one library at a
 * time, with progress reporting. IsCommandAllowed queries for items that are selected and of the
 * compound library type, and returns them through data. DoSpecialized reruns that check, casts the
 * array and passes each item to ExtractMissingCpdObjects, gathering the outcome in
 * GeneratedActions. A cancel request ends the loop after the library in hand.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This command extracts the missing compound objects of the selected compound libraries.
    /// </summary>
    [CommandClass("CmdExtractMissingCpdObjects")]
    public class CmdExtractMissingCpdObjects : QualCommandBase
    {
        /// <summary>
        /// extracts missing cpt objects.
        /// </summary>
        /// <param name="appManager"></param>
        public CmdExtractMissingCpdObjects(AppManager appManager) : base(appManager) 
        {
           
        }

        public override object[] GetParameters()
        {
            // The command takes nothing beyond the app manager, so its parameter list is empty.
            return new object[] { };
        }

        /// <summary>
        /// Determines whether the command is allowed.
        /// </summary>
        /// <param name="appState">State of the app.</param>
        /// <param name="reasonIfNotAllowed">The reason if not allowed.</param>
        /// <param name="data">The selected items.</param>
        /// <returns>
        /// 	<c>true</c> if [is command allowed] [the specified app state]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed,
            out object data)
        {
            DataItemQueryBuilder qb = new DataItemQueryBuilder();
            qb.AddCondition(DataItemXMLAttrs.ISSELECTED, CompareOptions.EQ, true);
            qb.AddCondition(DataItemXMLAttrs.ITEMTYPE, CompareOptions.EQ, Agilent.MassSpectrometry.DataAnalysis.ItemType.CMPDLIB);
            DataItem[] res = appState.DataHeirarchy.QueryForDataItems(qb);
            data = res;
            reasonIfNotAllowed = null;
            // If no compound library is selected, the command is refused with the
            // no-compounds-selected message.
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
            // Failing the check at run time throws MSDAApplicationException carrying the reason
            // instead of returning.
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
                throw new MSDAApplicationException(reasonIfNotAllowed);
            //apply on all the selected compounds
            DataItem[] res = (DataItem[])data;


            double currentProgress = 0;
            double contributionForOne = 0;
            int previouslyReportedProgress = 0;
            double reportingProgress = 0;
            if (res.Length > 0)
                contributionForOne = 100.0 / res.Length;

            string message = new QualUserMessage(QualMessage.ExtractingMissingData).Message;

            ProgressTracker progress = new ProgressTracker(m_AppManager, ProgressCategory.Execute);
            progress.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

            try
            {
                for (int i = res.GetLowerBound(0); i <= res.GetUpperBound(0); i++)
                {
                    DataItem cmpd = res[i];
                    string informationString = new QualUserMessage(QualMessage.Prefix_0,
                        cmpd.Description).Message;

                    // Progress is reported at the middle of each share, and only when the integer
                    // percent grows: 4 libraries report 12, 37, 62 and 87.
                    reportingProgress = currentProgress + contributionForOne / 2;
                    if ((int)reportingProgress > previouslyReportedProgress)
                    {
                        previouslyReportedProgress = (int)reportingProgress;
                        progress.ReportProgress(ProgressStage.Run, previouslyReportedProgress,
                            new QualUserMessage(QualMessage.Prefix_0_Message_1, cmpd.Description, message));
                    }
                    //process
                    ExtractMissingCpdObjects(res[i], GeneratedActions);
                    // The flag is checked after ExtractMissingCpdObjects returns, so a cancel
                    // never interrupts a library midway.
                    if (CancelCommandIndicator.Cancel)
                        break;
                    currentProgress += contributionForOne;
                }
            }
            finally
            {
                // This sits in finally, so the Finish stage at 100 is also sent after a
                // cancellation or an exception.
                progress.ReportProgress(ProgressStage.Finish, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }

    }
}
