/*
 * Copies each checked compound chromatogram in the Identification group into a user chromatogram
 * with its compound information removed. IsCommandAllowed selects those chromatograms and passes
 * them on. DoSpecialized clones each one, strips compound data from the clone and adds the clone
 * to the tree. A dictionary maps each source item ID to its new item ID, so a selected
 * chromatogram whose parent was copied earlier in the same loop is placed under that parent's copy
 * instead of under its data source.
 */
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using MSDA = Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// CmdCopyCompoundChromToUserChrom
    /// </summary>
    [CommandClass("CmdCopyCompoundChromToUserChrom")]
    public class CmdCopyCompoundChromToUserChrom : QualCommandBase
    {
        public CmdCopyCompoundChromToUserChrom(AppManager appManager)
            : base(appManager)
        {
        }

        public override object[] GetParameters()
        {
            return new object[] { };
        }

        internal override void DoSpecialized()
        {
            DataItem[] selectedChroms;
            IUserMessage reasonIfNotAllowed;
            object userData;
            if (!CmdCopyCompoundChromToUserChrom.IsCommandAllowed(
               m_AppManager,
               out reasonIfNotAllowed, out userData))
            {
                throw new MSDA.MSDAApplicationException(reasonIfNotAllowed);
            }
            selectedChroms = (DataItem[])userData;

            // This flag is passed as true for the first copy only, and both branches set it to
            // false afterwards.
            bool createNewChrom = true;
            Dictionary<int, int> childParentToNewChildParent = new Dictionary<int, int>();
            for (int i = selectedChroms.GetLowerBound(0); i <= selectedChroms.GetUpperBound(0); i++)
            {
                DataItem selectedChromItem = selectedChroms[i];
                IChromatogram chrom = selectedChromItem.DataObj as IChromatogram;
                // Compound information is removed from the clone, not from the selected
                // chromatogram.
                IChromatogram tempChrom = chrom.Clone() as IChromatogram;
                tempChrom.RemoveCompoundInformation();
                DataItem newChrom = null;
                // This branch is taken only when the parent came earlier in the selection. For
                // example, if item 12 is a child of item 10 and item 10 was copied to item 50, the
                // copy of item 12 goes under item 50, which is then highlighted.
                if (childParentToNewChildParent.ContainsKey(selectedChromItem.ParentID))
                {
                    DataItem oldChromParent = m_DataHierarchy.GetDataItem(selectedChromItem.ParentID);
                    DataItem newChromParent = m_DataHierarchy.GetDataItem(childParentToNewChildParent[oldChromParent.ItemID]);
                    newChrom = CreateResultDataItem(newChromParent, tempChrom, createNewChrom, GeneratedActions);
                    createNewChrom = false;
                    SetHighlightState(newChromParent, true, GeneratedActions);
                }
                else
                {
                    newChrom = AddNewChromatogram(selectedChromItem.DataSourceID, tempChrom, ItemGroup.User, createNewChrom, GeneratedActions);
                    createNewChrom = false;
                }
                // Dictionary.Add throws if the same item ID appears twice in the selection.
                childParentToNewChildParent.Add(selectedChromItem.ItemID, newChrom.ItemID);
            }
        }

        public static bool IsCommandAllowed(AppManager appState,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.Checked, CompareOptions.EqualTo, true);
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.EqualTo, ItemGroup.Identification);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualTo, ItemType.Chromatogram);

            DataItem[] selection =
                appState.DataHeirarchy.QueryForDataItems(query);

            // When nothing matches, the method returns false with the no-compound-chromatogram
            // message and null data.
            if (selection.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundChromSelected);
                data = null;
                return false;
            }
            data = selection;

            reasonIfNotAllowed = null;
            return true;
        }
    }
}
