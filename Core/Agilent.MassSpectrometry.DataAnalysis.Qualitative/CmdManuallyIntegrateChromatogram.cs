/*
 * Manually integrates one peak in a chromatogram between a start and an end point, each given as
 * an x and y value, and records the changes as undoable actions. DoSpecialized first runs the
 * static IsCommandAllowed check, then validates the target item. It brackets the business
 * manager's integration call between a start and an end data-item update action. It then
 * highlights the new peak, breaks the links of the peak ids that call returns, and recalculates
 * signal to noise when needed. All resulting changes go into GeneratedActions.
 */
using System;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This class is to manually integrate a peak in a chromatogram for a given start and end points
    /// </summary>
    [CommandClass("CmdManuallyIntegrateChromatogram")]
    public class CmdManuallyIntegrateChromatogram : QualCommandBase
    {
        /// <summary>
        /// Id of the chromatogram data item to integrate, looked up in the data hierarchy when the
        /// command runs.
        /// </summary>
        private int m_chromItemId;
        private double m_startX;
        private double m_startY;
        private double m_endX;
        private double m_endY;

        public CmdManuallyIntegrateChromatogram(AppManager appManager, int chromItemId, double startX, double startY, double endX, double endY)
            : base(appManager)
        {
            m_chromItemId = chromItemId;
            m_startX = startX;
            m_startY = startY;
            m_endX = endX;
            m_endY = endY;
        }

        public override object[] GetParameters()
        {
            // Values come back in constructor order, so the command can be rebuilt with the same
            // arguments.
            return new object[] { m_chromItemId, m_startX, m_startY, m_endX, m_endY };
        }

        internal override void DoSpecialized()
        {
            //check if the command can be run
            IUserMessage reason;
            object dataInfo;
            // This only proves that some non-compound chromatogram exists, not that this one
            // qualifies, so the item is checked again below.
            if (!IsCommandAllowed(m_AppManager, out reason, out dataInfo))
            {
                throw new MSDAApplicationException(reason);
            }

            DataItem dataItem = m_DataHierarchy.GetDataItem(m_chromItemId);

            // A missing id or an item of another type is a caller error and raises
            // ArgumentException rather than a user message.
            if (dataItem == null || dataItem.ItemType != ItemType.Chromatogram)
                throw new ArgumentException("The chromItemId does not represents valid chromatogram");

            if (dataItem.ItemGroup == ItemGroup.CompoundChromatogram)
            {
                // Compound chromatograms are rejected with a user-facing message, the same one
                // IsCommandAllowed gives.
                throw new MSDAApplicationException(new QualUserMessage(QualMessage.CompoundChromatogramsCannotbeModified));
            }

            Analysis analysis = GetAnalysis(dataItem.DataSourceID);
            // The start and end update actions bracket the integration, so the change to this item
            // is recorded as one update in GeneratedActions.
            DataActionItem dataItemUpdateAction = GeneratedActions.StartDataItemUpdate(DataAction.ManuallyIntegrateChromatogram, dataItem);
            int peakId;

            // peakId receives the new peak's id, and the returned array holds peak ids whose links
            // are broken below.
            int[] beforeIntegratePeaksId = analysis.DataBusinessManager.ManuallyIntegrateChromatogram(dataItem.DataObj as IChromatogram, m_startX, m_startY, m_endX, m_endY, out peakId);

            GeneratedActions.EndDataItemUpdate(dataItemUpdateAction);

            //highlight the  integrated area
            if (peakId > 0)
            {
                // One-element change set that switches the new peak's state to true.
                ItemStateChange[] itemStateChanges = new ItemStateChange[1];
                itemStateChanges[0].itemId = peakId;
                itemStateChanges[0].newState = true;
                HighlightPeaks(dataItem.ItemID, itemStateChanges, true, GeneratedActions);
            }

            //break the links after integration
            for (int i = 0; i < beforeIntegratePeaksId.Length; i++)
            {
                BreakLinks(dataItem.ItemID, beforeIntegratePeaksId[i], true, GeneratedActions);
            }

            //calculate signal to noise
            if (IsRecalulateSNRAfterIntegrationNeeded(dataItem.DataObj as IFXData))
            {
                CalculateSignalToNoise(dataItem, null, GeneratedActions, analysis.DataBusinessManager);
            }
        }

          public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Both outs are set before any return; data stays null on every path.
            data  = null;
            reasonIfNotAllowed = null;

            //check if any chromatogram is open
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, Agilent.MassSpectrometry.DataAnalysis.ItemType.Chromatogram);
            DataItem[] dataItemsFound = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            if (dataItemsFound.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoChromatogramsAvailable);
                return false;
            }

            // The same builder is reused, so this second query requires both the chromatogram type
            // and a group other than compound. For example, if only compound chromatograms are
            // open, the first query finds them, this one finds none, and the result is false.
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.NotEqual, Agilent.MassSpectrometry.DataAnalysis.ItemGroup.CompoundChromatogram);
            dataItemsFound = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            if (dataItemsFound.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.CompoundChromatogramsCannotbeModified);;
                return false;
            }

            return true;
        }
    }
}
