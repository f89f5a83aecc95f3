namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System.Collections.Generic;
    using Agilent.MassSpectrometry.CommandModel;
    using System;
    using System.Linq;
    using Agilent.MassSpectrometry.DataAnalysis.DataObjectPropertyAccess;

    partial class QualCommandBase
    {
		/// <summary>
		/// Deletes the data item object from the main data item hierarchy along
		/// with any of its children. Also, functions as an action which stores
		/// the deleted items in the undo or redo actions store, depending on the
		/// setting of a flag, so that the delete action can be undone or redone
		/// </summary>
		/// <param name="dtItem">DataItem which specifies the type of DataItem object
		/// to be deleted</param>
		/// <param name="delActionCollection">Indicates wheter the DeleteNode
		/// should be treated as an undo delete or a repetition of the original 
		/// action like delete analyses or dedection runs</param>
		/// <param name="deleteAll">bool which specifies whether all of the items of the specified
		/// type are to be deleted</param>
		protected void DeleteSubtree(DataItem dtItem,
									 ActionItemCollection delActionCollection,
									 bool deleteAll)
		{
    		m_DataHierarchy.DeleteSubtree(dtItem, delActionCollection, deleteAll);
			// Adjust (reset) parent node's check mark state (if it becomes stale).
			AdjustCategoryNodeCheckMarkState(m_DataHierarchy.GetDataItem(dtItem.ParentID), delActionCollection);
		}

		/// <summary>
		/// Deletes the all the specified type of DataItem objects from the main
		/// data item hierarchy along with any of its children, This also
		/// functions as an action, storing the deleted items in the undo or redo
		/// actions store, depending on the setting of the flag passed to this method.
		/// </summary>
		/// <param name="dtItem">DataItem which specifies the type of DataItem object
		/// to be deleted</param>
		/// <param name="delActionCollection">Indicates wheter the DeleteNode
		/// should be treated as an undo delete or a repetition of the original 
		/// action like delete analyses or dedection runs</param>
		/// <param name="deleteAll">bool which specifies whether all of the items of the specified
		/// group are to be deleted</param>
		protected void DeleteNode(DataItem dtItem,
								   ActionItemCollection delActionCollection,
								   bool deleteAll = false)
		{
			// The subtree is collected before deletion because the hierarchy no longer holds these
			// items once DeleteSubtree runs.
			List<DataItem> dataObjects = m_DataHierarchy.GetSubtreeDataItems(dtItem.ItemID, null);

			// break all the links of the nodes which are to be deleted. Do not
			// add actions as the subtree to be deleted will be added to the
			// ActionItem collections and the breal link actions does not need to be
			// added to the action collection
			BreakLinks(dataObjects.ToArray(), false, delActionCollection);

    		m_DataHierarchy.DeleteSubtree(dtItem, delActionCollection, deleteAll);

			// check if the node deleted is made to be BreakAllLinks enabled
			// and adjust the specified node which is again made to BreakAllLinks
			// disabled if all of its children have been deleted

			DataItem dtParentNode = m_DataHierarchy.GetDataItem(dtItem.ParentID);

			// Adjust (reset) parent node's check mark state (if it becomes stale).
			AdjustCategoryNodeCheckMarkState (dtParentNode, delActionCollection);

		}


		/// <summary>
		/// Changes the highlight state of a data item and optionally unhighlights
		/// other items.
		/// </summary>
		/// <param name="iDataItemId">Id of the data item to highlight.</param>
		/// <param name="bUnhighlightOthers">True to unhightliht any other highlighted items.</param>
        /// <param name="Actions">Action collection to add highlight actions to.</param>
        protected void HighlightDataItem(
            int iDataItemId, 
            bool bUnhighlightOthers, 
            ActionItemCollection Actions)
        {
            // Defaults to following links, which in turn defaults to no missing-data extraction.
            HighlightDataItem(iDataItemId, bUnhighlightOthers, true, Actions);
        }

        /// <summary>
        /// Changes the highlight state of a data item and optionally unhighlights
        /// other items.
        /// </summary>
        /// <param name="iDataItemId">Id of the data item to highlight.</param>
        /// <param name="bUnhighlightOthers">True to unhightliht any other highlighted items.</param>
        /// <param name="followLinks">if true processes items that are linked to the given data item also</param>
        /// <param name="Actions">Action collection to add highlight actions to.</param>
        protected void HighlightDataItem(
            int iDataItemId,
            bool bUnhighlightOthers,
            bool followLinks,
            ActionItemCollection Actions)
        {
            HighlightDataItem(iDataItemId, bUnhighlightOthers, followLinks, false, Actions);
        }

		/// <summary>
		/// Changes the highlight state of a data item and optionally unhighlights
		/// other items.
		/// </summary>
		/// <param name="iDataItemId">Id of the data item to highlight.</param>
		/// <param name="bUnhighlightOthers">True to unhightliht any other highlighted items.</param>
        /// <param name="followLinks">if true processes items that are linked to the given data item also</param>
		/// <param name="extractMissingObj">if true extracts missing data as part of the highlight action.
        /// In certain scenarios extraction is not required (backward nav on highlight). 
        /// false extarction is the old behavior</param>
        /// <param name="Actions">Action collection to add highlight actions to.</param>
        protected void HighlightDataItem(
			int iDataItemId, 
			bool bUnhighlightOthers,
            bool followLinks,
			bool extractMissingObj,
            ActionItemCollection Actions)
		{
			// In any app mode other than Standard, the click is handed off entirely. No
			// unhighlighting, linking or extraction happens here.
			if(m_AppManager.CurrentAppMode != AppMode.Standard)
			{
				ModeSpecificClick(iDataItemId, Actions);
				return;
			}

            DataItem dataItem = m_DataHierarchy.GetDataItem(iDataItemId);

            if (bUnhighlightOthers)
            {
                List<int> listOfDataItemsNotToBeUnhighlighted = new List<int>();

                // get all the highlighted data items and clear them. Some items are not
				// unhighlighted. (myList, MS Peaks, Differential Peaks, MethodSettings,
				// and ApplicationSettings)

				// if the node to be highlighted is a peak node and the node to be 
                // unhighlighted contains peaks as well, then dont unhighlight them
                if (IsHighlightSubtreeNode(dataItem))
                {
                    listOfDataItemsNotToBeUnhighlighted.Add(iDataItemId);
                }

				// if the data objects to be unhighlighted are not app settings and
				// method settings,then add the method settings and app.settings to
				// not be unhighlighted list
				if(dataItem.ItemType != ItemType.AppSettings)
				{
                    listOfDataItemsNotToBeUnhighlighted.Add(GetMethodSettingsNodeId());
                    listOfDataItemsNotToBeUnhighlighted.Add(GetAppSettingsNodeId());
				}

				// if the given node to be highlighted is of type myList node or Diff. Regions node,
				// then do not unhighlight all the child nodes under root node (standard mode)
				if(dataItem.ItemGroup == ItemGroup.MyList ||
					dataItem.ItemGroup == ItemGroup.DifferentialRegions)
				{
                    List<DataItem> rootChildItems = m_DataHierarchy.GetChildDataItems(ViewBase.RootItemId, null);

                    for (int i = 0; i < rootChildItems.Count; i++)
					{
						if((rootChildItems[i].ItemID != GetAppSettingsNodeId()) 
							&& (rootChildItems[i].ItemID != GetMethodSettingsNodeId()))
						{
                            listOfDataItemsNotToBeUnhighlighted.Add(rootChildItems[i].ItemID);
						}
					}
                }

				// unhighlight items which are not under the "dont unhilight" list.
				// this also adds new highlight state actions to the command action collection
                List<DataItem> dataObjects = this.m_DataHierarchy.GetSubtreeDataItems(DataHierarchy.RootItemId, listOfDataItemsNotToBeUnhighlighted);

				for(int i = 0, n = dataObjects.Count; i < n; i++)
				{
					DataItem di = dataObjects[i];
					if(!di.Highlighted)
					{
						continue;
					}
					// In Targeted navigation, highlighting a quantitative result leaves already
					// highlighted compounds as they are. Every other highlighted item in the pass
					// is cleared.
					bool bSkipMissing = true;
                    if ((this.m_AppManager.CurrentNavigationMode == AppNavigationMode.Targeted) &&
						(di.ItemType == ItemType.Compound) &&
						(dataItem.ItemGroup == ItemGroup.QuantitativeAnalysisResult))
					{
						bSkipMissing = false;
					}

					if(bSkipMissing)
					{
						SetHighlightState(di, false, Actions);
					}
				}
			}

			// we do not want to unhighlight other peaks when a red missing peak
			// is highlighted. 

			if((dataItem.ItemGroup == ItemGroup.MyList) ||
				(dataItem.ItemGroup == ItemGroup.DifferentialRegions))
			{
				bUnhighlightOthers = false;
			}
			// when unhighlighting a compound, need to make sure MS peaks are not unhighlighted.
            if (dataItem.ItemType == ItemType.DifferentialCompound)
            {
                DifferentialCompound diffCpd = dataItem.InnerDataObject as DifferentialCompound;
                DataItem parentDataItem = this.m_DataHierarchy.GetDataItem(dataItem.ParentID);
                DifferentialAnalysis diffAnalysis = 
                    parentDataItem.InnerDataObject as DifferentialAnalysis;
                // If the parent is not a DifferentialAnalysis, the method returns here and the
                // item itself is not highlighted at all.
                if (diffAnalysis == null)
                    return;
                ICompound sampleCpd = diffCpd.SampleCompound;
                ICompound refCpd = diffCpd.ReferencedCompound;
                if (sampleCpd != null)
                {
                    // if sample cpd is highlighted we need to highlight all its compare chroms
                    DataItem[] compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.SampleDataSourceID, ItemGroup.DifferentialAnalysisResult, ChromType.CompoundOverlay);
                    // Only the first matching chromatogram is used, since all compounds of a
                    // source share one chromatogram per type.
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.HighlightCompareChrom(sampleCpd, compareChromatogramNodes[0]);
                    }

                    // if sample cpd is highlighted we need to highlight all its RAW chroms
                    compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.SampleDataSourceID, ItemGroup.DifferentialAnalysisResult, ChromType.CompoundRaw);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.HighlightCompareChrom(sampleCpd, compareChromatogramNodes[0]);
                    }

                    // if sample cpd is highlighted we need to highlight all its normalized chroms
                    compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.SampleDataSourceID, ItemGroup.DifferentialAnalysisResult, ChromType.CompoundNormalized);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.HighlightCompareChrom(sampleCpd, compareChromatogramNodes[0]);
                    }
                }
                else
                {
                    // since cpd is unhighlighted we need to clear all its compare chroms
                    DataItem[] compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.SampleDataSourceID, ItemGroup.DifferentialAnalysisResult, ChromType.CompoundOverlay);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.UnHighlightCompareChrom(refCpd, compareChromatogramNodes[0]);
                    }

                    // since cpd is unhighlighted we need to clear all its RAW chroms
                    compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.SampleDataSourceID, ItemGroup.DifferentialAnalysisResult, ChromType.CompoundRaw);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.UnHighlightCompareChrom(refCpd, compareChromatogramNodes[0]);
                    }

                    // since cpd is unhighlighted we need to clear all its normalized chroms
                    compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.SampleDataSourceID, ItemGroup.DifferentialAnalysisResult, ChromType.CompoundNormalized);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.UnHighlightCompareChrom(refCpd, compareChromatogramNodes[0]);
                    }
                }
                
                // The reference side is handled independently of the sample side. When both
                // compounds exist, both sets of chromatograms get their windows marked.
                if (refCpd != null)
                {
                    // if sample cpd is highlighted we need to highlight all its compare chroms
                    DataItem[] compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.ReferenceDataSourceID, ItemGroup.DifferentialBaseline, ChromType.CompoundOverlay);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.HighlightCompareChrom(refCpd, compareChromatogramNodes[0]);
                    }

                    // if sample cpd is highlighted we need to highlight all its RAW chroms
                    compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.ReferenceDataSourceID, ItemGroup.DifferentialBaseline, ChromType.CompoundRaw);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.HighlightCompareChrom(refCpd, compareChromatogramNodes[0]);
                    }

                    // if sample cpd is highlighted we need to highlight all its normalized chroms
                    compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.ReferenceDataSourceID, ItemGroup.DifferentialBaseline, ChromType.CompoundNormalized);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.HighlightCompareChrom(refCpd, compareChromatogramNodes[0]);
                    }
                }
                else
                {
                    // since cpd is unhighlighted we need to clear all its compare chroms
                    DataItem[] compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.ReferenceDataSourceID, ItemGroup.DifferentialBaseline, ChromType.CompoundOverlay);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.UnHighlightCompareChrom(sampleCpd, compareChromatogramNodes[0]);
                    }

                    // since cpd is unhighlighted we need to clear all its RAW chroms
                    compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.ReferenceDataSourceID, ItemGroup.DifferentialBaseline, ChromType.CompoundRaw);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.UnHighlightCompareChrom(sampleCpd, compareChromatogramNodes[0]);
                    }

                    // since cpd is unhighlighted we need to clear all its normalized chroms
                    compareChromatogramNodes = this.QueryCompareChromatogramFromAnalysis(diffAnalysis.ReferenceDataSourceID, ItemGroup.DifferentialBaseline, ChromType.CompoundNormalized);
                    if (compareChromatogramNodes != null && compareChromatogramNodes.Count<DataItem>() > 0)
                    {
                        // we only have 1 chrom all cpds are in 1 chrom
                        this.UnHighlightCompareChrom(sampleCpd, compareChromatogramNodes[0]);
                    }
                }
            }

			// followLinks and extractMissingObj are passed through unchanged. Only the public
			// overloads choose their defaults, which are follow links and no extraction.
			ChangeHighlight(dataItem, true, followLinks, bUnhighlightOthers, extractMissingObj, Actions);
		}

        /// <summary>
        /// Marks the compound's start-to-end retention window on the given comparison chromatogram.
        /// It sends the window through the generated actions as an adjusted extraction range keyed
        /// by the chromatogram's item id.
        /// </summary>
        private void HighlightCompareChrom(ICompound sampleCpd, DataItem selectedChrom)
        {
            IRange cpdExtractRange = new MinMaxRange(sampleCpd.StartTime, sampleCpd.EndTime);
            // The range takes its unit and precision from the compound's time settings, so the
            // marked window displays in the same time units as the compound.
            cpdExtractRange.DataUnit = sampleCpd.UnitsAndPrecision(DataValueType.Time).DataUnit;
            cpdExtractRange.PrecisionDigits = sampleCpd.UnitsAndPrecision(DataValueType.Time).PrecisionDigits;
            cpdExtractRange.PrecisionType = sampleCpd.UnitsAndPrecision(DataValueType.Time).PrecisionType;
            RangeCollection newExtractionRange = new RangeCollection();
            newExtractionRange.DataUnit = cpdExtractRange.DataUnit;
            newExtractionRange.PrecisionDigits = cpdExtractRange.PrecisionDigits;
            newExtractionRange.PrecisionType = cpdExtractRange.PrecisionType;

            newExtractionRange.Add(cpdExtractRange);
            List<RangeCollection> rngColl = new List<RangeCollection>();
            rngColl.Add(newExtractionRange);
            AdjustedExctrationRanges newRanges = new AdjustedExctrationRanges();
            newRanges.AddAdjustedRanges(selectedChrom.ItemID, this.CombineRanges(rngColl));
            this.GeneratedActions.AdjustedExctarctionRanges(newRanges, null);
        }

        /// <summary>
        /// Replaces the marked window on the chromatogram with a zero-width range at 0. This clears
        /// the compound's highlight region while keeping the compound's time units and precision.
        /// </summary>
        private void UnHighlightCompareChrom(ICompound cpd, DataItem selectedChrom)
        {
            IRange cpdExtractRange = new MinMaxRange(0.0, 0.0);
            cpdExtractRange.DataUnit = cpd.UnitsAndPrecision(DataValueType.Time).DataUnit;
            cpdExtractRange.PrecisionDigits = cpd.UnitsAndPrecision(DataValueType.Time).PrecisionDigits;
            cpdExtractRange.PrecisionType = cpd.UnitsAndPrecision(DataValueType.Time).PrecisionType;
            RangeCollection newExtractionRange = new RangeCollection();
            newExtractionRange.DataUnit = cpdExtractRange.DataUnit;
            newExtractionRange.PrecisionDigits = cpdExtractRange.PrecisionDigits;
            newExtractionRange.PrecisionType = cpdExtractRange.PrecisionType;

            newExtractionRange.Add(cpdExtractRange);
            List<RangeCollection> rngColl = new List<RangeCollection>();
            rngColl.Add(newExtractionRange);
            AdjustedExctrationRanges newRanges = new AdjustedExctrationRanges();
            newRanges.AddAdjustedRanges(selectedChrom.ItemID, this.CombineRanges(rngColl));
            this.GeneratedActions.AdjustedExctarctionRanges(newRanges, null);
        }

        /// <summary>
        /// Flattens every input collection into one list, then merges ranges that cross the running
        /// start or end of an earlier range. For example, [1,4] and [3,6] become [1,6]. Ranges that
        /// merely touch, such as [1,3] and [3,5], stay separate because the tests are strict. An
        /// empty input gives an empty collection.
        /// </summary>
        protected RangeCollection CombineRanges(List<RangeCollection> rangesToCombine)
        {
            List<IRange> allRanges = new List<IRange>();
            //first put all ranges in one list
            foreach (RangeCollection coll in rangesToCombine)
            {
                foreach (IRange rng in coll)
                {
                    allRanges.Add(rng);
                }
            }
            //then keep track of ranges to merge, since list can not be modified in the loop
            List<int> rangesToMerge = new List<int>();
            RangeCollection newRngs = new RangeCollection();

            IRange rngAdd = null;

            // Output order follows the first unmerged range of each group. Each index is recorded
            // in rangesToMerge so later passes skip it.
            for (int i = 0; i < allRanges.Count; i++)
            {
                //ignore merged ranges
                if (rangesToMerge.Contains(i))
                    continue;

                double start = allRanges[i].Start;
                double end = allRanges[i].End;
                // Candidates are tested against the widened start and end, so a chain such as
                // [1,4], [3,6], [5,8] can collapse into [1,8] within one outer pass.
                for (int j = i + 1; j < allRanges.Count; j++)
                {
                    rngAdd = allRanges[j];

                    bool isMerged = false;
                    //ignore merged ranges
                    if (rangesToMerge.Contains(j))
                        continue;

                    // The range extends left only when the candidate starts before the current
                    // start and ends after it, so it genuinely straddles the start.
                    if (rngAdd.Start < start && rngAdd.End > start)
                    {
                        start = rngAdd.Start;
                        isMerged = true;
                    }

                    // The range extends right only when the candidate straddles the current end.
                    if (rngAdd.End > end && rngAdd.Start < end)
                    {
                        end = rngAdd.End;
                        isMerged = true;
                    }

                    // Only candidates that widened the range are marked as consumed. All others
                    // are reconsidered by later outer iterations.
                    if (isMerged)
                        rangesToMerge.Add(j);
                }
                // The merged range is created without the source unit and precision settings.
                // Callers that need them must set them on the returned collection.
                IRange tempRng = new MinMaxRange(start, end);
                newRngs.Add(tempRng);
                //add ranges to ignore
                rangesToMerge.Add(i);
            }
            return newRngs;
        }

        /// <summary>
        /// Returns chromatograms of one data source and one item group whose inner object is an
        /// IChromatogram of the requested type. Items without a chromatogram object are dropped
        /// before the type is read, so the second filter never dereferences null.
        /// </summary>
        protected DataItem[] QueryCompareChromatogramFromAnalysis(int dataSourceID, ItemGroup itempGroup, ChromType chromType)
        {
            // build query to get all analysis nodes
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.DataSourceId, CompareOptions.EQ, dataSourceID);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EQ, ItemType.Chromatogram);
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.EQ, itempGroup);
            DataItem[] compareChromatogramNodes = m_DataHierarchy.QueryForDataItems(query);

            // do not want the baseline
            var filteredQuery = from x in compareChromatogramNodes
                                where (x.InnerDataObject as IChromatogram) != null
                                select x;

            filteredQuery = from y in filteredQuery
                            where (y.InnerDataObject as IChromatogram).Description.ChromType == chromType
                            select y;

            // The result is empty, never null, when nothing matches. The null checks at the call
            // sites are therefore only defensive.
            return filteredQuery.ToArray();
        }

		/// <summary>
		/// Sets the state of highlighting of the given data item to the specified state.
		/// </summary>
		/// <param name="dataItem">A <see cref="DataItem">DataItem</see> whoose state is to be changed.</param>
		/// <param name="highlightState">Boolean value to specify the highlight state of
		/// the given data item. true if the given data item is to be highlighted; otherwise 
		/// false.</param>
		/// <param name="Actions">ActionItemCollection instance to save the action item</param>
		/// 
		protected static void SetHighlightState(DataItem dataItem, bool highlightState, ActionItemCollection Actions)
		{
			// The change is recorded in Actions so that it can be undone.
			dataItem.SetHighlighted(highlightState, Actions);
		}

        /// <summary>
        /// Changes the highlight state of a data item and optionally 
        /// unhighlights other items.
        /// </summary>
        /// <param name="iDataItemId">
        /// ID of the data item to unhighlight
        /// </param>
        /// <param name="actions">
        /// Action collection to add highlight actions to.
        /// </param>
        protected void UnHighlightDataItem(int iDataItemId, ActionItemCollection actions)
        {
            // Clears only this item and its subtree. Links are not followed and no other items are
            // touched.
            DataItem dataItem = this.m_DataHierarchy.GetDataItem(iDataItemId);
            this.ChangeHighlight(dataItem, false, false, false, false, actions);
        }

        /// <summary>
        /// Change highlight state of chrom
        /// </summary>
        private void ChangeHighlightSubtree(DataItem rootDtItem, bool bNewHighlightState, bool followLinks, bool unhighlightOthers, ActionItemCollection actions)
        {
            ChangeHighlightSubtreeRecursive(rootDtItem, bNewHighlightState, followLinks, unhighlightOthers, false, actions);
        }

        /// <summary>
        /// changes highlight state of chrom recursively
        /// </summary>
        private void ChangeHighlightSubtreeRecursive(DataItem rootDtItem, bool bNewHighlightState, bool followLinks , bool unhighlightOthers, bool recursiveCall, ActionItemCollection actions)
        {
            // Other chromatogram peaks are cleared once, at the first level. The flag is then
            // forced false so the recursion never clears peaks highlighted earlier in the same
            // pass.
            if (unhighlightOthers)
            {
                UnhighlightAllChromPeaks(actions);
                unhighlightOthers = false;
            }


            SetHighlightState(rootDtItem, bNewHighlightState, actions);
            // Link following runs for every node in the subtree, not only the root.
            NavigationModeSpecificHighlight(rootDtItem, bNewHighlightState, followLinks, unhighlightOthers, actions);
            unhighlightOthers = false;

            // At the top level, children are visited only for highlight-subtree nodes. Once
            // recursing, every descendant is visited regardless of its type.
            if (!recursiveCall)
            {
                if (!this.IsHighlightSubtreeNode(rootDtItem))
                {
                    return;
                }
            }

            List<DataItem> childItems = m_DataHierarchy.GetChildDataItems(rootDtItem.ItemID, null);

            recursiveCall = true;

            foreach (DataItem dataItem in childItems)
            {
                ChangeHighlightSubtreeRecursive(dataItem, bNewHighlightState, followLinks, unhighlightOthers, recursiveCall, actions);
            }
        }

		/// <summary>
		/// Changes the highlight state of a data item and optionally 
		/// unhighlights other items.
		/// </summary>
		/// <param name="currDtItem">Data item to highlight.</param>
		/// <param name="unhighlightOthers">True to unhightliht any other highlighted items.</param>
        /// <param name="followLinks">If true links of the current item are also processed</param>
		/// <param name="extractMissingData">if true extracts missing data as part of the highlight action</param>
		private void ChangeHighlight(
			DataItem currDtItem,
			bool bNewHighlightState, 
            bool followLinks,
			bool unhighlightOthers,
			bool extractMissingData,
            ActionItemCollection actions)
		{
			// Extraction runs only when highlighting a compound with extraction requested.
			// Unhighlighting never extracts.
			if(extractMissingData && 
                currDtItem.ItemType == ItemType.Compound)
			{
				if(bNewHighlightState)
				{
					try
					{
						ExtractMissingCpdObjects(currDtItem, actions);
					}
					catch(Exception ex) 
					{
                        Agilent.MassSpectrometry.DataAnalysis.IUserMessage um = new QualUserMessage(QualMessage.ErrorExtractCompoundResult, ex);
                        actions.AddUserMessage(um);
					}
				}
			}

            // The subtree change happens after extraction, so newly extracted children are
            // included in the highlight.
            ChangeHighlightSubtree(currDtItem, bNewHighlightState, followLinks, unhighlightOthers, actions);
		}

		/// <summary>
		/// This method extracts missing results (chromatogram for base peak,
        /// overall chrom, RT for supp peaks qualims and cpd qualims etc) for a compound
		/// </summary>
		/// <param name="diCompound">The compound to extract missing results</param>
		/// <param name="actions">Collection to add any actions to</param>
        protected void ExtractMissingCpdObjects(DataItem diCompound, ActionItemCollection actions)
        {
            // check if the highlighted compound has missing data extract it
            GetCpdMissingData(diCompound, actions);
            // correlate the chroms of cpd to the peaks of an analysis
            CorrelateCompoundChromByPkLabel(diCompound, actions);
            // update fxdata with gained link infomration since we may have added new anlaysis to the partial
            //incomplete copde correlation
            SetCpdFXDataWithCpdlabel(diCompound, actions);
            // Renormalizing and overall-chromatogram extraction apply only in Targeted navigation.
            // They run after correlation so the chromatograms already carry peak labels.
            if (m_AppManager.CurrentNavigationMode == AppNavigationMode.Targeted)
            {
                ReNormalizeCpdChrom(diCompound.ItemID, actions);
                // extracts overall chromatograms for the analyses which are not for that compounds
                ExtractAndAddOverallChromatograms(diCompound, actions);
            }
        }

		/// <summary>
		/// Changes the highlight state of the given data item (the one that is the
		/// source (data source) of the given data item) without unhighlighting 
		/// other items.
		/// </summary>
		/// <param name="currDtItem">Data item for which data source is highlighted.</param>
        /// <param name="actions">Action collection to add highlight actions to.</param>
		private void ChangeHighlightOfSource(
			DataItem currDtItem,
			bool bNewHighlightState,
			bool unhighlightOthers,
            ActionItemCollection actions)
		{
			// A one-element array is what HighlightPeaks expects, even for a single sub-item.
			Agilent.MassSpectrometry.DataAnalysis.ItemStateChange[] itemsStatesToChange = 
                new Agilent.MassSpectrometry.DataAnalysis.ItemStateChange[1];

			// Nothing happens when the item has no source. When a sub-id is set as well, the
			// single peak inside the source is changed through HighlightPeaks.
			if(currDtItem.SourceItemId != ViewBase.UnDeterminedItemId)
			{
				// The source is changed without following its links, which keeps source and link
				// traversal from bouncing back to this item.
				ChangeHighlight(
                    m_DataHierarchy.GetDataItem(currDtItem.SourceItemId),
					bNewHighlightState, 
					false, 
					unhighlightOthers,
					false,
                    actions);

				if(currDtItem.SourceSubId != ViewBase.UnDeterminedItemId)
				{
					itemsStatesToChange[0].itemId = currDtItem.SourceSubId;
					itemsStatesToChange[0].newState = bNewHighlightState;

					HighlightPeaks(currDtItem.SourceItemId, itemsStatesToChange, unhighlightOthers, actions);
				}
			}
		}

		/// <summary>
		/// Reports analysis progress and cancels the operation if it needs to be.
		/// </summary>
		/// <param name="analysesProgress">Tracks progress for analyses</param>
		/// <param name="selectedAnalysis">The selected analyses</param>
		/// <param name="idxCurrAnalysis">The index of the current analysis whose progress is to be reported</param>
		protected bool ReportAnalysisProgressAndCheckCancel(ProgressTracker analysesProgress, DataItem[] selectedAnalysis, int idxCurrAnalysis)
		{
            // A missing tracker, an empty selection or a non-Analysis item returns the current
            // cancel flag without reporting anything.
            if (analysesProgress == null)
                return CancelCommandIndicator.Cancel;

			int pctPerAnalysis = 0;
			if ((selectedAnalysis != null) && (selectedAnalysis.Length > 0))
			{
				// Integer division, so the share per analysis rounds down. For example, 3 analyses
				// give 33 each and 7 give 14 each.
				pctPerAnalysis = 100 / selectedAnalysis.Length;
			}
			else
				return CancelCommandIndicator.Cancel;

			// The index is not range-checked. Callers must pass a value from 0 to Length - 1, or
			// the array access throws.
			Analysis anlsis = selectedAnalysis[idxCurrAnalysis].DataObj as Analysis;
			if (anlsis == null)
				return CancelCommandIndicator.Cancel;

			// The index is zero-based while the message and percentage use a count. Index 0
			// therefore reports "1 of N".
			int numDone = idxCurrAnalysis + 1;
			int pctComplete = 0;

			Agilent.MassSpectrometry.DataAnalysis.IUserMessage progressMessage;
			Agilent.MassSpectrometry.DataAnalysis.ProgressStage progressStage;
			// Once cancellation is requested, the tracker is told 100 percent with an Error stage
			// so the progress display finishes. The caller still receives the flag and must stop.
			if (this.CancelCommandIndicator.Cancel)
			{
				progressMessage = new QualUserMessage(QualMessage.CommandCanceled);
				pctComplete = 100;
				progressStage = Agilent.MassSpectrometry.DataAnalysis.ProgressStage.Error;
			}
			else
			{
				progressMessage = new QualUserMessage(QualMessage.Analysis_0_of_1_2, numDone, selectedAnalysis.Length, anlsis.AbbreviatedName);
				// This reports only half of the per-analysis span, so the value here stays at or
				// below 50. For example, with 4 analyses (25 each), the second one reports (2 *
				// 25) / 2 = 25, and the last reports 50.
				pctComplete = (numDone * pctPerAnalysis) / 2;

				if (idxCurrAnalysis == 0)
				{
					progressStage = Agilent.MassSpectrometry.DataAnalysis.ProgressStage.Starting;
				}
				else
				{
					progressStage = Agilent.MassSpectrometry.DataAnalysis.ProgressStage.Ongoing;
				}
			}

			analysesProgress.ReportProgress(progressStage, pctComplete, progressMessage);

			// The return value is the cancel flag itself, so callers loop until it turns true.
			return CancelCommandIndicator.Cancel;
		}


		/// <summary>
		/// Effects a highlight change if following a data item link.
		/// </summary>
		/// <param name="currDtItem">Data item being highlighted (changed).</param>
		/// <param name="bNewHighlightState">New highlight state for the data item.</param>
		/// <param name="unhighlightOthers">True to unhighlight any other highlighted items.</param>
		/// <param name="actions">Action collection to add highlight actions to</param>
		private void NavigationModeSpecificHighlight(
			DataItem currDtItem,
			bool bNewHighlightState, 
            bool followLinks,
			bool unhighlightOthers,
            ActionItemCollection actions)
		{
			// Standard navigation only highlights the matching peak for chromatograms and MS
			// peaks. It ignores followLinks.
			switch(m_AppManager.CurrentNavigationMode)
			{
				case AppNavigationMode.Standard:
					{
						if((currDtItem.ItemType == ItemType.Chromatogram) ||
							(currDtItem.ItemType == ItemType.MsPeak))
						{
							CheckAndHighlightPeak(currDtItem.ItemID, actions);
						}
						return;
					}

				case AppNavigationMode.Targeted:
					{
                        // In Targeted mode, followLinks false does nothing beyond the state
                        // already set by the caller.
                        if (followLinks)
                        {
                            if (currDtItem.ItemType == ItemType.Compound)
                            {
                                // set the highlight state for di
                                SetHighlightState(currDtItem, bNewHighlightState, actions);

                                // get the source MSPk of the highlighted di and highlight it
                                if (currDtItem.SourceItemId != ViewBase.UnDeterminedItemId)
                                {
                                    DataItemQueryBuilder query = new DataItemQueryBuilder();

                                    query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EQ, ItemType.MsPeak);
                                    query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.EQ, ItemGroup.MsPeakResult);
                                    query.AddCondition(DataItemXMLAttrs.IsEnabled, CompareOptions.EQ, true);
                                    DataItem[] msPks = m_DataHierarchy.QueryForDataItems(query);

                                    // Other compound spectra are cleared so only the clicked
                                    // compound's spectrum stays highlighted. Its own source is
                                    // skipped, because clearing it would reset the compound's
                                    // source link.
                                    foreach (DataItem thisPk in msPks)
                                    {
                                        // cannot unhighlight di's source since it will then set it its source to null
                                        if (thisPk.ItemID != currDtItem.SourceItemId)
                                        {
                                            // if MS spectrum unhighlight them
                                            Agilent.MassSpectrometry.DataAnalysis.IMassSpectrum cpdSpec = thisPk.InnerDataObject as Agilent.MassSpectrometry.DataAnalysis.IMassSpectrum;
                                            if (cpdSpec != null)
                                            {
                                                if (cpdSpec.Description.SpecType == Agilent.MassSpectrometry.DataAnalysis.SpecType.CompoundSpectrum)
                                                {
                                                    SetHighlightState(thisPk, false, actions);
                                                }
                                            }
                                        }
                                    }
                                    ChangeHighlightOfSource(currDtItem, bNewHighlightState, unhighlightOthers, actions);
                                }
                            }
                            else if (currDtItem.ItemGroup == ItemGroup.ChromPeaks)
                            {
                                if (currDtItem.ItemType == ItemType.Chromatogram || currDtItem.ItemType == ItemType.MsPeak)
                                {
                                    ChangeHighlight(
                                        currDtItem,
                                        bNewHighlightState,
                                        false,
                                        false,
                                        false,
                                        actions);

                                    // Walks up the parents until a compound is found or the root
                                    // is passed (GetDataItem yields null). Chromatogram peaks not
                                    // under a compound stop without further navigation.
                                    DataItem parentHolder = currDtItem;
                                    while (parentHolder != null &&
                                        parentHolder.ItemType != ItemType.Compound)
                                    {
                                        parentHolder = m_DataHierarchy.GetDataItem(parentHolder.ParentID);
                                    }

                                    if ((parentHolder != null) &&
                                        (parentHolder.ItemType == ItemType.Compound))
                                    {

                                        // Re-enters with followLinks true on the owning compound,
                                        // so clicking a peak under a compound behaves like
                                        // clicking the compound.
                                        NavigationModeSpecificHighlight(
                                            parentHolder,
                                            bNewHighlightState,
                                            true,
                                            unhighlightOthers,
                                            actions);
                                    }
                                }
                                else
                                {
                                    SetHighlightState(currDtItem, bNewHighlightState, actions);
                                }
                            }
                            else if (currDtItem.ItemType == ItemType.MsPeak)
                            {
                                Agilent.MassSpectrometry.DataAnalysis.IMassSpectrum msPk = currDtItem.InnerDataObject as Agilent.MassSpectrometry.DataAnalysis.IMassSpectrum;
                                if ((msPk != null) && (msPk.Description.SpecType == Agilent.MassSpectrometry.DataAnalysis.SpecType.CompoundSpectrum))
                                {
                                    DataItemQueryBuilder query = new DataItemQueryBuilder();

                                    query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EQ, ItemType.Compound);
                                    DataItem[] cpds = m_DataHierarchy.QueryForDataItems(query);

                                    // Clears every compound not sourced from this spectrum before
                                    // highlighting its link holders, keeping one compound's set
                                    // highlighted.
                                    foreach (DataItem thisCpd in cpds)
                                    {
                                        if (thisCpd.SourceItemId != currDtItem.ItemID)
                                        {
                                            SetHighlightState(thisCpd, false, actions);
                                        }
                                    }

                                    HighlightLinkHolders(
                                        currDtItem,
                                        bNewHighlightState,
                                        unhighlightOthers,
                                        actions);
                                }
                                else
                                {
                                    SetHighlightState(currDtItem, bNewHighlightState, actions);
                                }
                            }
                            else
                            {
                                SetHighlightState(currDtItem, bNewHighlightState, actions);
                            }
                        }
						return;
					}

				default:
					{
                        if (followLinks)
                        {
                            // If the user clicked on an individual DataItem that is a compound, 
                            // just navigate it and not its peaks/spectra

                            if (currDtItem.ItemType == ItemType.Compound)
                            {
                                // don't follow links just highlight that node and source
                                ChangeHighlightSubtree(currDtItem, bNewHighlightState, false, unhighlightOthers, actions);

                                // SourceItemId returns the id of the MS peak
                                if (currDtItem.SourceItemId != ViewBase.UnDeterminedItemId)
                                {
                                    ChangeHighlightOfSource(currDtItem, bNewHighlightState, unhighlightOthers, actions);
                                }
                            }
                            else if (currDtItem.ItemType == ItemType.ChromPeak)
                            {
                                // highlight compounds that have this item as their source
                                DataItem[] compoundsForThisChrom = QueryForCpdDataItemItemsWithGivenSourceItemId(currDtItem);
                                foreach (DataItem thisCpd in compoundsForThisChrom)
                                {
                                    ChangeHighlight(
                                        thisCpd,
                                        bNewHighlightState,
                                        false,
                                        unhighlightOthers,
                                        false,
                                        actions);
                                }
                            }
                            else if (currDtItem.ItemGroup == ItemGroup.ChromPeaks)
                            {
                                if (currDtItem.ItemType == ItemType.Chromatogram || currDtItem.ItemType == ItemType.MsPeak)
                                {
                                    DataItem parentHolder = currDtItem;
                                    while (parentHolder != null &&
                                        parentHolder.ItemType != ItemType.Compound)
                                    {
                                        parentHolder = m_DataHierarchy.GetDataItem(parentHolder.ParentID);
                                    }

                                    if ((parentHolder != null) &&
                                        (parentHolder.ItemType == ItemType.Compound))
                                    {

                                        NavigationModeSpecificHighlight(
                                            parentHolder,
                                            bNewHighlightState,
                                            true,
                                            unhighlightOthers,
                                            actions);
                                    }
                                }
                            }
                            else
                            {
                                if (ItemType.MsPeak == currDtItem.ItemType)
                                {
                                    // For MS peaks the source goes first, then items linking to
                                    // it, then the matching peak on its chromatogram.
                                    ChangeHighlightOfSource(currDtItem, bNewHighlightState, unhighlightOthers, actions);

                                    HighlightLinkHolders(
                                        currDtItem,
                                        bNewHighlightState,
                                        unhighlightOthers,
                                        actions);

                                    CheckAndHighlightPeak(currDtItem.ItemID, actions);
                                }
                                else if (currDtItem.ItemType == ItemType.Chromatogram)
                                {
                                    HighlightLinkHolders(
                                        currDtItem,
                                        bNewHighlightState,
                                        unhighlightOthers,
                                        actions);

                                    CheckAndHighlightPeak(currDtItem.ItemID, actions);
                                }
                            }
                        }
						return;
					}
			}
		}
	}

}
