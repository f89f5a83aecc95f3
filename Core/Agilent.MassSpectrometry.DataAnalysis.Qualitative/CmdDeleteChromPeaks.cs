using System;
using System.Collections.Generic;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A command to delete selected chrom peaks and associated mass spectra.
    /// </summary>
    [CommandClass("CmdDeleteChromPeaks")]
    public class CmdDeleteChromPeaks : QualCommandBase
    {
        /// <summary>
        /// Build a new instance of this command
        /// </summary>
        /// <param name="appManager"></param>
        public CmdDeleteChromPeaks(AppManager appManager)
            : base(appManager)
        {
        }


        /// <summary>
        /// Return the parameters used to create this command instance.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            // Takes no parameters; it acts on the current selection, so a replay works on whatever
            // is selected at that time.
            return new object[0];
        }


        /// <summary>
        /// This is the actual routine to run.
        /// Note the base class has another place for autheticating and doing other
        /// prep work.
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reason;
            object dataAuth;

            if (IsCommandAllowed(m_AppManager, out reason, out dataAuth) == false)
            {
                throw new MSDAApplicationException(reason);
            }

            // Although every selected chromatogram with highlighted peaks is returned, only the
            // first one is processed.
            DataItem[] selectedData = (DataItem[])dataAuth;
            DataItem selectednode = selectedData[0];
            DeletePeaksAndPkSpectra(selectednode, GeneratedActions);
        }

        /// <summary>
        /// Deletes peaks and associated mass peak of selected chrom peaks.
        /// </summary>
        /// <param name="selectednode">The node containing the chrom peaks</param>
        /// <param name="actions">Collection of dataActions associated with current command.</param>
        private void DeletePeaksAndPkSpectra(DataItem selectednode, ActionItemCollection actions)
        {
            // Returns quietly when the node holds no chromatogram or no peaks.
            IChromatogram chr = selectednode.InnerDataObject as IChromatogram;
            if (chr == null)
                return;

            IPeakList peakList = chr.PeakList;
            if (peakList == null || peakList.Count < 1)
                return;

            IItemHighlighting peakHighl = peakList as IItemHighlighting;
            List<int> hghlItemsId = peakHighl.GetHighLightedItems();


            DataItem[] dataItems;
            DataItemQueryBuilder builder;

            // For each highlighted peak, the data child under this chromatogram whose object id
            // equals the peak id is deleted, which removes that peak's spectrum.
            foreach (int id in hghlItemsId)
            {
                builder = new DataItemQueryBuilder();
                builder.ClearConditions();
                builder.AddCondition(DataItemXMLAttrs.ParentID, CompareOptions.Equal, selectednode.ItemID);
                builder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, ItemGroup.Data);
                builder.AddCondition(DataItemXMLAttrs.ObjID, CompareOptions.Equal, id);
                dataItems = m_DataHierarchy.QueryForDataItems(builder);
                if (dataItems.Length > 0)
                {
                    DeleteNodes(dataItems, actions, false /*doParentImpactAnalysis*/);
                }
            }

            // Highlighted peaks are removed only after their spectra, and inside an update action
            // so the peak list can be restored on undo.
            DataActionItem backupActions = actions.StartDataItemUpdate(DataAction.ChromPeakModified, selectednode);
            peakHighl.DeleteAllHighlightedItems();
            actions.EndDataItemUpdate(backupActions);

            m_DataHierarchy.SetSaveNeeded(selectednode, true /*dataChanged*/, actions);
        }


        /// <summary>
        /// This is conceptually a static function, but the design of the Command Framework
        /// foils the idea of static functions.
        /// </summary>
        /// <param name="appState"></param>
        /// <returns></returns>
        /// <remarks>
        /// IsCommandAllowed has to be implimented in each command to get the
        /// context specific information about the command as well as provide a higher
        /// level check that the command would succeed.
        /// </remarks>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            //
            // Any checks that indicate the command isn't completable.
            //
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            // Compound chromatograms are marked as secondary result nodes; when all selected
            // chromatograms are secondary, the message says they cannot be modified instead of
            // that none is selected.
            query.AddCondition(DataItemXMLAttrs.ObjType, CompareOptions.Equal, ItemType.Chromatogram);
            query.AddCondition(DataItemXMLAttrs.FlagStateIsSelected, CompareOptions.Equal, true);

            DataItem[] res = appState.DataHeirarchy.QueryForDataItems(query);
            if (res.Length < 1)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoChromatogramsSelected);
                return false;
            }
            else
            {
                // Conditions are added to the same query, so the second query also keeps the
                // chromatogram and selection filters.
                query.AddCondition(DataItemXMLAttrs.FlagStateIsSecondaryResultNode,
                    CompareOptions.NotEqual,
                    true);
                res = appState.DataHeirarchy.QueryForDataItems(query);
                if (res.Length < 1)
                {
                    data = null;
                    reasonIfNotAllowed = new QualUserMessage(QualMessage.CompoundChromatogramsCannotbeModified);
                    return false;
                }
            }

            // Check that there is at least one chromPeak selected:
            List<DataItem> listForDel = new List<DataItem>();
            foreach (DataItem item in res)
            {
                IChromatogram chr = item.InnerDataObject as IChromatogram;
                // A chromatogram only counts when at least one of its peaks is highlighted.
                if (chr.PeakList != null)
                {
                    IItemHighlighting highlt = chr.PeakList as IItemHighlighting;
                    if (highlt.IsAnyItemHighLighted() == true)
                    {
                        listForDel.Add(item);
                    }
                }
            }

            if (listForDel.Count < 1)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoChromPeakSelected);
                return false;
            }
            else
            {
                data = listForDel.ToArray();
                reasonIfNotAllowed = null;
                return true;
            }
        }
    }
}
