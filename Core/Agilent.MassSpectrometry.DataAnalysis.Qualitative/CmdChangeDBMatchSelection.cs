/*
 * Marks one database-search match as the best hit of a spectrum or compound data item, then tells
 * the data hierarchy about the change. The item is looked up by id, and its ICpdDbSearchResults
 * come from the spectrum's FX data or from the compound's inner object. Update actions are opened
 * on the affected items before SetAsBest is called, and closed after the compound and result list
 * are refreshed. The item is then marked as needing a save. Compounds additionally get
 * chromatogram correlation by peak label and a compound label on their FX data.
 */
using System;
using System.Diagnostics;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;
using CommonDataFileAccessLib;
using CommonFilterControl;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdChangeDBMatchSelection")]
    public class CmdChangeDBMatchSelection : QualCommandBase
    {
        /// <summary>
        /// Id of the data item resolved through DataHeirarchy.GetDataItem when the command runs.
        /// </summary>
        private int m_dataItemId;
        /// <summary>
        /// Id of the match handed to SetAsBest on the item's database-search results.
        /// </summary>
        private int m_matchId;

        public CmdChangeDBMatchSelection(AppManager appManager, int dataItemId, int matchId)
            : base(appManager)
        {
            m_dataItemId = dataItemId;
            m_matchId = matchId;
        }

        public override object[] GetParameters()
        {
            // The array order matches the constructor arguments: data item id, then match id.
            return new object[] {m_dataItemId, m_matchId};
        }

        /// <summary>
        /// For IDFS7. This method implements the "change database match" command when a single compound is selected.
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            // IsCommandAllowed in this class returns true unconditionally, so as shown this branch
            // does not throw.
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem mDataItem = m_AppManager.DataHeirarchy.GetDataItem(m_dataItemId);

            ICpdDbSearchResults dbSrchResults = null;
            DataItem cpdDataItem = null;
            ICompound cpdDataObj = null;
            DataActionItem daiTrigger1=null;
            DataActionItem daiTrigger2 = null;
            // For a spectrum, the spectrum item itself plays the compound-item role, so later
            // steps that use cpdDataItem act on it.
            if (mDataItem.ItemType == ItemType.Spectrum)
            {
                cpdDataItem = mDataItem; 
                IFXData fxData = mDataItem.DataObj as IFXData;
                dbSrchResults =
                    fxData.ResultList.ResultOfType(typeof (ICpdDbSearchResults)) as ICpdDbSearchResults;
                
                daiTrigger1 = GeneratedActions.StartDataItemUpdate(DataAction.DA_ChangeBestHitInCompound, cpdDataItem);
            }
            else if (mDataItem.ItemType == ItemType.Compound)
            {
                cpdDataObj = mDataItem.InnerDataObject as ICompound;
                dbSrchResults =
                        cpdDataObj.ResultList.ResultOfType(typeof (ICpdDbSearchResults)) as ICpdDbSearchResults;
                daiTrigger2 = GeneratedActions.StartDataItemUpdate(DataAction.DA_ChangeBestHitInCompound, mDataItem);
            }
            else
            {
                // Any other item type throws here, before any update action has been started.
                throw new Exception("Invalid type " + mDataItem.ItemType);
            }

            // Without database-search results there is no match to promote, so the command returns
            // without changing any result.
            if (dbSrchResults == null)
            {
                Trace.WriteLineIf(Ts.TraceWarning, "DB seaech results were null");
                return;
            }

            if (mDataItem.ItemType == ItemType.Compound)
            {
                IMassSpectrum massSpecObj = null;
                IMassSpectrum cpdMassSpect = null;
                DataItem cpdChromDataItem = null;
                
                // GetCompoundSpectra fills cpdDataItem through its ref argument with the
                // compound's spectrum item. When it finds one, daiTrigger1 wraps that spectrum, so
                // both the compound and its spectrum take part in the update.
                GetCompoundSpectra(mDataItem, ref massSpecObj, ref cpdMassSpect, ref cpdDataItem, ref cpdChromDataItem);

                if (cpdDataItem != null)
                {
                    daiTrigger1 = GeneratedActions.StartDataItemUpdate(DataAction.DA_ChangeBestHitInCompound, cpdDataItem);
                }


            }

            dbSrchResults.SetAsBest(m_matchId);

            // cpdDataObj is set only in the compound branch, so only compounds re-read their
            // fields from the newly chosen best hit.
            if (cpdDataObj != null)
            {
                cpdDataObj.UpdateFromResults();
            }

            // Reports the changed results to the spectrum's result list. In the spectrum case,
            // this is the selected item itself.
            if(cpdDataItem != null)
            {
                IFXData fxData = cpdDataItem.DataObj as IFXData;
                fxData.ResultList.ItemHasChanged(dbSrchResults);
            }

            // The spectrum update (daiTrigger1) is closed before the compound update
            // (daiTrigger2).
            if (daiTrigger1 != null)
            {
                GeneratedActions.EndDataItemUpdate(daiTrigger1);
            }

            if (daiTrigger2 != null)
            {
                GeneratedActions.EndDataItemUpdate(daiTrigger2);
            }

            if (mDataItem != null)
            {
                // Notify that the data item has changed...
                this.m_DataHierarchy.RefreshDescription(mDataItem, GeneratedActions);
                this.m_DataHierarchy.SetSaveNeeded(mDataItem, true, GeneratedActions);

                if (mDataItem.ItemType == ItemType.Compound)
                {
                    // The label is set only after the best hit changes, and the description is
                    // then refreshed a second time so it reflects that label.
                    CorrelateCompoundChromByPkLabel(mDataItem, GeneratedActions);
                    SetCpdFXDataWithCpdlabel(mDataItem, GeneratedActions);
                    this.m_DataHierarchy.RefreshDescription(mDataItem, GeneratedActions);
                }
            }
        }

        /// <summary>
        /// Always allowed, with no reason message and no data.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}
