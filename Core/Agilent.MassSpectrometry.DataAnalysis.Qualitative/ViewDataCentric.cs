/*
 * Builds the data-centric tree. InitializeDataView creates one shared set of category nodes under
 * the root and caches their ids in fields. GetViewDependentParent then places items from every
 * analysis into those shared categories by item group; only compound item groups go under their
 * own analysis. Because items from different analyses share a category, SetViewSpecificDisplay
 * adds the analysis's abbreviated name to their labels. GetInsertionPosition orders new
 * chromatograms, spectra and peak lists among their siblings. InitializeDataView must run before
 * any parent is resolved.
 */
using System;
using System.Diagnostics;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Concrete class for all DataCentric views.
    /// </summary>
    class ViewDataCentric : ViewBase
    {
        /// <summary>
        /// These category ids are filled by InitializeDataView and read by GetViewDependentParent;
        /// until then they hold UnDeterminedItemId, so resolving a parent before initialization
        /// returns that value.
        /// </summary>
        private int m_userChromId = UnDeterminedItemId;
        private int m_userSpectraId = UnDeterminedItemId;
        private int m_backgroundSpectraCategoryId = UnDeterminedItemId;
        private int m_compoundsNodeId = UnDeterminedItemId;
        private int m_compoundChromatogramNodeId = UnDeterminedItemId;
        private int m_analysesCategoryId = UnDeterminedItemId;
        private int m_resultSequenceCategoryId = UnDeterminedItemId;

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewDataCentric()
            : base(DataView.DataCentric)
        {
        }

        /// <summary>
        /// Creates all DataItems in the global space
        /// </summary>
        /// <param name="dataStore"></param>
        public override void InitializeDataView(DataHierarchy dataStore, ActionItemCollection actions)
        {
            // The base initialization runs first, before any of this view's categories are
            // created.
            base.InitializeDataView(dataStore, actions);
            DataItem sDataItem;

            // These calls go to base.CreateDataItem explicitly, so the global categories skip this
            // class's override and its save-needed step. The data source is UnDeterminedItemId
            // because the categories belong to no single analysis.
            sDataItem = base.CreateDataItem(RootItemId, UnDeterminedItemId, ItemType.Category,
                ItemGroup.AnalysesCategory, false, CheckMarkStatus.Unchecked, null, actions);
            m_analysesCategoryId = sDataItem.ItemID;

            sDataItem = base.CreateDataItem(RootItemId, UnDeterminedItemId, ItemType.Category,
                ItemGroup.BinaryCompoundChromItemGroup, false, CheckMarkStatus.Unknown, null, actions);
            m_userChromId = sDataItem.ItemID;

            sDataItem = base.CreateDataItem(RootItemId, UnDeterminedItemId, ItemType.Category,
                ItemGroup.BinaryMSSpecItemGroup, false, CheckMarkStatus.Unknown, null, actions);
            m_userSpectraId = sDataItem.ItemID;

            sDataItem = base.CreateDataItem(RootItemId, UnDeterminedItemId, ItemType.Category,
                ItemGroup.BackgroundSpecItemGroup, false, CheckMarkStatus.Unknown, null, actions);
            m_backgroundSpectraCategoryId = sDataItem.ItemID;

            sDataItem = base.CreateDataItem(RootItemId, UnDeterminedItemId, ItemType.Category,
                ItemGroup.CompoundCategory, false, CheckMarkStatus.Unknown, null, actions);
            m_compoundsNodeId = sDataItem.ItemID;

            sDataItem = base.CreateDataItem(RootItemId, UnDeterminedItemId, ItemType.Category,
                ItemGroup.SpectrumSearchResultDataCategory, false, CheckMarkStatus.Unknown, null, actions);
            m_resultSequenceCategoryId = sDataItem.ItemID;
        }

        /// <summary>
        /// Creates the item through the base, then has the data store clear its save-needed flag.
        /// Only calls that dispatch to this override get that step; the explicit base calls in
        /// InitializeDataView do not.
        /// </summary>
        protected override DataItem CreateDataItem(int parentID, int dataSourceId, ItemType itemType, ItemGroup itemGroup, bool bHighlighted,
            CheckMarkStatus markState, Object dataObj, ActionItemCollection actions)
        {
            DataItem sDataItem =
                    base.CreateDataItem(parentID, dataSourceId, itemType, itemGroup, bHighlighted, markState, dataObj, actions);
            m_dataStore.SetSaveNeeded(sDataItem, false, actions);
            return sDataItem;
        }

        /// <summary>
        /// In the Data centric view, the parents for these data items are different.
        /// </summary>
        /// <param name="dataItem"></param>
        /// <returns></returns>
        public override int GetViewDependentParent(DataItem dataItem)
        {
            //categories sit directly under the root node
            if (dataItem.ItemType == ItemType.Category)
            {
                // Categories are tested before the switch, so the category cases below only ever
                // see items that are not of type Category.
                return RootItemId;
            }

            if (dataItem.ItemType == ItemType.Root)
            {
                return dataItem.DataSourceID;
            }

            // The compare results are no analysis's: their collection (and the compare result options)
            // of no data source sit under the root, each result under the collection (whose id it is
            // created with as its data source).
            if (dataItem.DataSourceID == 0)
            {
                // This test comes before the DifferentialResultData test, so a differential result
                // whose data source is 0 is placed under the root instead of under its data
                // source.
                return RootItemId;
            }
            if (dataItem.ItemType == ItemType.DifferentialResultData)
            {
                return dataItem.DataSourceID;
            }

            // Items are routed by group to the shared category, not to their analysis. For
            // example, a spectrum in BinaryMSSpecItemGroup from any analysis lands under
            // m_userSpectraId.
            switch (dataItem.ItemGroup)
            {
                case ItemGroup.AnalysesCategory:
                    return m_analysesCategoryId;

                case ItemGroup.BackgroundSpecItemGroup:
                    return m_backgroundSpectraCategoryId;

                case ItemGroup.CompoundCategory:
                case ItemGroup.CompoundSpectra: // compounds CmdCreateCompound makes
                    return m_compoundsNodeId;

                case ItemGroup.CompoundItemGroup:
                    // Compound item groups are the only case that looks up the analysis. If the
                    // store yields no Analysis, ArgumentException is thrown; otherwise the
                    // analysis's DataSourceID is returned.
                    Analysis sAnalysis = m_dataStore.AnalysisStore[dataItem.DataSourceID] as Analysis;
                    if (sAnalysis == null)
                    {
                        throw new ArgumentException(dataItem.DataSourceID + " analysis is null");
                    }
                    return sAnalysis.DataSourceID;

                case ItemGroup.BinaryCompoundChromItemGroup:
                case ItemGroup.None: // the TIC/BPC find compounds and navigation add
                    return m_userChromId;

                case ItemGroup.BinaryMSSpecItemGroup:
                case ItemGroup.ViewPreview:
                    return m_userSpectraId;

                case ItemGroup.SpectrumSearchResultDataCategory:
                    return m_resultSequenceCategoryId;

                default:
                    string s = "view " + ViewType.ToString() + " Can not resolve parent for " + dataItem.ItemGroup.ToString();
                    System.Diagnostics.Trace.WriteLineIf(Ts.TraceError, s);
                    // An unknown group is traced and returns UnDeterminedItemId instead of
                    // throwing.
                    return UnDeterminedItemId;
            }
        }

        public override Boolean SetViewSpecificDisplay(DataItem dataItem)
        {
            String sDisplayName = GetDefaultDescription(dataItem);

            // For these item types the analysis name is appended. For example, a default
            // description "X" with abbreviated name "A1" becomes "X - A1". If the analysis is not
            // found, only a trace is written and the description stays unsuffixed.
            if (dataItem.ItemType == ItemType.Chromatogram ||
                dataItem.ItemType == ItemType.Spectrum ||
                dataItem.ItemType == ItemType.PeakList ||
                dataItem.ItemType == ItemType.Report)
            {
                Analysis sAnalysis = m_dataStore.AnalysisStore[dataItem.DataSourceID] as Analysis;
                if (sAnalysis == null)
                {
                    String message = "Analysis object not found for dataSourceId " + dataItem.DataSourceID;
                    Trace.WriteLineIf(Ts.TraceError, message);
                }
                else
                {
                    // A null or empty abbreviated name adds no suffix.
                    if (sAnalysis.AbbreviatedName != null && sAnalysis.AbbreviatedName.Length > 0)
                        sDisplayName += " - " + sAnalysis.AbbreviatedName;
                }
            }

            dataItem.SetDescription(this.ViewType, sDisplayName);

            if (dataItem.ItemType == ItemType.Analysis)
            {
                // Analysis items are always set to Unchecked in this view, whatever state they had
                // before.
                dataItem.SetCheckMarkState(this.ViewType, CheckMarkStatus.Unchecked);
            }

            return true;
        }

        #region IDataView Members

        public override void GetInsertionPosition(DataItem dataItemToInsert, bool undoOperation, out DataItem siblingNode, out InsertPosition whereToInsert)
        {
            // Undo inserts use the base placement entirely; only new inserts get the sorted search
            // below.
            if (undoOperation)
            {
                base.GetInsertionPosition(dataItemToInsert, undoOperation, out siblingNode, out whereToInsert);
                return;
            }

            switch (dataItemToInsert.ItemType)
            {
                case ItemType.PeakList:
                case ItemType.Spectrum:
                case ItemType.Chromatogram:
                    // Siblings are read from the item's parent in this view, and the whole range 0
                    // to Count-1 is searched. With no siblings, the range passed is 0 to -1.
                    XmlNodeList childNodes = GetXMLChildDataItems(dataItemToInsert.Parents[this.ViewType]);
                    this.SearchInsertPosition(dataItemToInsert, childNodes, 0, childNodes.Count - 1, out siblingNode, out whereToInsert);
                    break;

                default:
                    base.GetInsertionPosition(dataItemToInsert, undoOperation, out siblingNode, out whereToInsert); break;
            }
        }

        #endregion
    }
}
