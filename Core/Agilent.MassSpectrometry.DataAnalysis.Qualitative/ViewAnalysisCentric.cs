using System;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Concrete class for all AnalysisCentric views.
    /// </summary>
    class ViewAnalysisCentric : ViewBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ViewAnalysisCentric()
            : base(DataView.AnalysisCentric)
        {
        }

        /// <summary>
        /// Whenever a new analysis is open, appropriate item groups to hold the results are created
        /// as child to the analysis.
        /// </summary>
        /// <param name="analysis"></param>
        public override void AnalysisFileOpen(Analysis analysis, ActionItemCollection actions)
        {
            // Every category below is created with this id as both parent and data source, so each
            // analysis gets its own set of category nodes hanging directly under the analysis
            // node.
            int sDataSourceID = analysis.DataSourceID;

            DataItem sCategory = base.CreateDataItem(sDataSourceID, sDataSourceID,
                ItemType.Category, ItemGroup.BinaryCompoundChromItemGroup, false, CheckMarkStatus.Unknown, null, actions);
            // The new category id is stored on the analysis so GetViewDependentParent can later
            // route items of this group under this analysis's own node.
            analysis.UserChromId = sCategory.ItemID;

            sCategory = base.CreateDataItem(sDataSourceID, sDataSourceID,
                ItemType.Category, ItemGroup.BinaryMSSpecItemGroup, false, CheckMarkStatus.Unknown, null, actions);
            analysis.UserSpectraId = sCategory.ItemID;

            sCategory = base.CreateDataItem(sDataSourceID, sDataSourceID,
                ItemType.Category, ItemGroup.BackgroundSpecItemGroup, false, CheckMarkStatus.Unknown, null, actions);
            analysis.BackgroundSpectraCategoryId = sCategory.ItemID;

            sCategory = base.CreateDataItem(sDataSourceID, sDataSourceID,
                ItemType.Category, ItemGroup.CompoundCategory, false, CheckMarkStatus.Unknown, null, actions);
            analysis.CompoundsNodeId = sCategory.ItemID;

            // Search results get their own category per analysis; UpdateAfterLoadingResult adds
            // the same node to results saved with file version 2 or lower.
            sCategory = base.CreateDataItem(sDataSourceID, sDataSourceID,
                ItemType.Category, ItemGroup.SpectrumSearchResultDataCategory, false, CheckMarkStatus.Unknown, null, actions);
            analysis.ResultSequenceCategoryId = sCategory.ItemID;
        }

        /// <summary>
        /// In the Analysis centric view, the parents for these data items are different.
        /// </summary>
        /// <param name="dataItem"></param>
        /// <returns></returns>
        public override int GetViewDependentParent(DataItem dataItem)
        {
            //an analysis sits directly under the root node
            if (dataItem.ItemType == ItemType.Analysis)
            {
                return RootItemId;
            }

            // The qual result category is global rather than per analysis, so it stays under the
            // root instead of being routed to an analysis.
            if (dataItem.ItemType == ItemType.Category
                    && dataItem.ItemGroup == ItemGroup.QualResultCategory)
            {
                return RootItemId; //Qual result node
            }

            if (dataItem.ItemType == ItemType.Root)
            {
                // A root item's parent is taken from its own data source id.
                return dataItem.DataSourceID; // Root Node;
            }

            // The compare results are no analysis's: their collection (and the compare result options)
            // of no data source sit under the root, each result under the collection (whose id it is
            // created with as its data source).
            if (dataItem.DataSourceID == 0)
            {
                return RootItemId;
            }
            if (dataItem.ItemType == ItemType.DifferentialResultData)
            {
                return dataItem.DataSourceID;
            }

            // Every remaining item must belong to an open analysis; an id missing from the store
            // throws rather than leaving the item without a parent.
            Analysis sAnalysis = m_dataStore.AnalysisStore[dataItem.DataSourceID] as Analysis;
            if (sAnalysis == null)
            {
                throw new ArgumentException(dataItem.DataSourceID + " analysis is null");
            }

            // Any other category hangs directly under its analysis node, so this check must come
            // before the group switch, which would otherwise send a category to its own category
            // id.
            if (dataItem.ItemType == ItemType.Category)
            {
                return sAnalysis.DataSourceID;
            }

            switch (dataItem.ItemGroup)
            {
                case ItemGroup.BackgroundSpecItemGroup:
                    return sAnalysis.BackgroundSpectraCategoryId;

                case ItemGroup.CompoundCategory:
                case ItemGroup.CompoundSpectra: // compounds CmdCreateCompound makes
                    return sAnalysis.CompoundsNodeId;

                // Compound groups sit beside the categories, directly under the analysis, not
                // under the compounds node.
                case ItemGroup.CompoundItemGroup:
                    return sAnalysis.DataSourceID;

                case ItemGroup.BinaryCompoundChromItemGroup:
                case ItemGroup.None: // the TIC/BPC find compounds and navigation add
                    return sAnalysis.UserChromId;

                case ItemGroup.BinaryMSSpecItemGroup:
                case ItemGroup.ViewPreview:
                    return sAnalysis.UserSpectraId;

                case ItemGroup.SpectrumSearchResultDataCategory:
                    return sAnalysis.ResultSequenceCategoryId;

                // Unknown groups are only traced; callers get UnDeterminedItemId and must cope
                // with an unresolved parent.
                default:
                    string s = "view " + ViewType.ToString() + " Can not resolve parent for " + dataItem.ItemGroup.ToString();
                    System.Diagnostics.Trace.WriteLineIf(Ts.TraceError, s);
                    return UnDeterminedItemId;
            }
        }

        public override Boolean SetViewSpecificDisplay(DataItem dataItem)
        {
            String sDisplayName = GetDefaultDescription(dataItem);
            dataItem.SetDescription(this.ViewType, sDisplayName);
            return true;
        }

        /// <summary>
        /// Only analysis items are upgraded; any other item type is traced and left unchanged.
        /// </summary>
        public override void UpdateAfterLoadingResult(DataItem dataItem, int resultFileVersion, ActionItemCollection actions)
        {
            if (dataItem.ItemType != ItemType.Analysis)
            {
                Trace.WriteLineIf(Ts.TraceError,
                    "This function is valid only for Analysis DataItem");
                return;
            }

            Analysis sAnalysis = dataItem.InnerDataObject as Analysis;

            // Results of version 2 or lower have no search result category, so one is created and
            // its id recorded; newer files already carry it.
            if (resultFileVersion <= 2)
            {
                //no need to change to the dataitem
                DataItem sDataItem = base.CreateDataItem(sAnalysis.DataSourceID, sAnalysis.DataSourceID,
                    ItemType.Category, ItemGroup.SpectrumSearchResultDataCategory, false, CheckMarkStatus.Unknown, null, actions);
                sAnalysis.ResultSequenceCategoryId = sDataItem.ItemID;
            }
        }
    }
}
