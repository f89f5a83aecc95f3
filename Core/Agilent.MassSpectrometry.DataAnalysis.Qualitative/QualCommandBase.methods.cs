/*
 * Clears identification results from compound and spectrum items, queries the data hierarchy for
 * related items, changes check-mark, highlight and anchor state across the tree, and extracts
 * chromatograms and spectra into it. Each change to an item is wrapped in StartDataItemUpdate and
 * EndDataItemUpdate on the shared ActionItemCollection. Follow-up steps such as refreshing
 * descriptions or marking a save as needed are recorded in that same collection. Hierarchy queries
 * build a DataItemQueryBuilder or QueryDataItem from equality conditions and hand it to the data
 * hierarchy. The extraction methods pass progress ranges and a ref unhighlight flag down to
 * ExtractAndAddChromatogram or AddSpectrum.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.DataAnalysis.ApplicationLogic;
using Agilent.MassSpectrometry.DataAnalysis.Curve;
using Agilent.MassSpectrometry.DataAnalysis.Frx;
using Agilent.MassSpectrometry.DataAnalysis.FileOperation;
using Agilent.MassSpectrometry.DataAnalysis.Macro;
using Agilent.MassSpectrometry.DataAnalysis.Preferences;
using Agilent.MassSpectrometry.DataAnalysis.FXD;
using Agilent.MassSpectrometry.DataAnalysis.Ions;
using Agilent.MassSpectrometry.DataAnalysis.Pcdl;
using A = Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase
    {
        #region Clear
        /// <summary>
        /// Removes every known identification result type from a compound's result list, then
        /// rebuilds the compound and its child spectra from what remains. Most types are only
        /// removed. Bio-match and fragment-formula results also redo work on the child spectra. The
        /// follow-up steps after the removals run only when at least one result was actually
        /// removed.
        /// </summary>
        private void ClearCpdResults(DataItem dtItem, ActionItemCollection actions)
        {
            // The compound update is opened before any removal so the result-list changes are
            // captured in this one action item; it is closed only in the bResultFound branch
            // below.
            DataActionItem item = actions.StartDataItemUpdate(DataAction.UpdateCustomDataObject, dtItem);
            ICompound iCpd = dtItem.InnerDataObject as ICompound;
            bool bResultFound = false;
            if (iCpd.ResultList != null)
            {
                // Each result type is looked up before anything is removed, so a removal cannot
                // affect a later lookup.
                ICpdDbSearchResults cpdDbSearchResult = iCpd.ResultList.ResultOfType(typeof(ICpdDbSearchResults)) as ICpdDbSearchResults;
                IFormulaCalculatorResults formulaResults = iCpd.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
                IPrecursorIdResults precursorIdResults = iCpd.ResultList.ResultOfType(typeof(IPrecursorIdResults)) as IPrecursorIdResults;
                IBioMatchResultList bioMatchResult = iCpd.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
                ISpectralLibrarySearchResult spectralResults = iCpd.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                ICombinedIDResultsPlus combinedResults = iCpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                IManualIdResultPlus manualIdResultPlus = iCpd.ResultList.ResultOfType(typeof(IManualIdResultPlus)) as IManualIdResultPlus;
                IFragmentFormulaCalculatorResults fragmentFormulaCalculatorResults = iCpd.ResultList.ResultOfType(typeof(IFragmentFormulaCalculatorResults)) as IFragmentFormulaCalculatorResults;
                if (cpdDbSearchResult != null)
                {
                    iCpd.ResultList.Remove(cpdDbSearchResult);
                    bResultFound = true;
                }
                if (formulaResults != null)
                {
                    iCpd.ResultList.Remove(formulaResults);
                    bResultFound = true;
                }
                if (precursorIdResults != null)
                {
                    iCpd.ResultList.Remove(precursorIdResults);
                    bResultFound = true;
                }
                if (bioMatchResult != null)
                {
                    // Compound attributes set by the bio-match result are cleared while the result
                    // is still available, before it is dropped from the list.
                    bioMatchResult.ClearCompoundResultAttributes(iCpd);
                    iCpd.ResultList.Remove(bioMatchResult);
                    // label bioconfirm disappears
                    IPSetMSMSPeakLabel labelParam = m_AppManager[QualAppSettingsMethod.ParamKeyMSMSPeakLabel] as IPSetMSMSPeakLabel;
                    // label bioconfirm disappears
                    List<DataItem> msMsItems = QueryForAllCpdMsMsSpectra(dtItem);
                    // Each MS/MS spectrum gets its own peak-list update: its b/y ion labels are
                    // cleaned first, then its peaks are relabelled with the settings above. Items
                    // whose inner object is not a mass spectrum are skipped.
                    for (int i = 0; i < msMsItems.Count; i++)
                    {
                        IMassSpectrum iMassSpectrum = msMsItems[i].InnerDataObject as IMassSpectrum;
                        if (iMassSpectrum != null)
                        {
                            DataActionItem eachItem = actions.StartDataItemUpdate(DataAction.UpdatePeakList, msMsItems[i]);
                            CleanBYIonFromPeakListForQual(dtItem, msMsItems[i]);
                            AppBusinessManager.LabelMsMsPeaks(iMassSpectrum.PeakList, labelParam);
                            actions.EndDataItemUpdate(eachItem);
                        }
                    }
                    bResultFound = true;
                }
                if (spectralResults != null)
                {
                    // The spectral, combined, manual and fragment-formula results are cast to
                    // IResult before being removed from the list.
                    IResult sr = spectralResults as IResult;
                    iCpd.ResultList.Remove(sr);
                    bResultFound = true;
                }
                if (combinedResults != null)
                {
                    IResult sr = combinedResults as IResult;
                    iCpd.ResultList.Remove(sr);
                    bResultFound = true;
                }
                if (manualIdResultPlus != null)
                {
                    IResult sr = manualIdResultPlus as IResult;
                    iCpd.ResultList.Remove(sr);
                    bResultFound = true;
                }
                if (fragmentFormulaCalculatorResults != null)
                {
                    IResult sr = fragmentFormulaCalculatorResults as IResult;
                    iCpd.ResultList.Remove(sr);
                    bResultFound = true;

                    // I want to reset the formula part of the spectra
                    List<DataItem> spectraItems = m_DataHierarchy.GetChildDataItems(dtItem.ItemID, null);
                    Analysis analysis = GetAnalysis(dtItem.DataSourceID);
                    foreach (DataItem spectrumItem in spectraItems)
                    {
                        IMassSpectrum iSpectrum = spectrumItem.InnerDataObject as IMassSpectrum;
                        if (iSpectrum != null)
                        {
                            FindPeaksInPlot(spectrumItem, null, analysis.DataBusinessManager, actions);
                        }
                    }
                }
            }
            if (bResultFound)
            {
                // The compound recomputes its own state from the shortened result list before the
                // update is closed, so the closed action records the final state.
                iCpd.UpdateFromResults();
                actions.EndDataItemUpdate(item);
                m_DataHierarchy.RefreshDescription(dtItem, actions);
                m_DataHierarchy.SetSaveNeeded(dtItem, true, actions);
                // clear annotations on child spectra if any
                List<DataItem> chromItems = m_DataHierarchy.GetChildDataItems(dtItem.ItemID, null);
                foreach (DataItem chromItem in chromItems)
                {
                    IMassSpectrum iSpectrum = chromItem.InnerDataObject as IMassSpectrum;
                    if (iSpectrum != null)
                    {
                        ClearPlotResults(chromItem, actions);
                    }
                }
                // The compound's FX data is reset from the compound label after the child spectra
                // are cleaned.
                SetCpdFXDataWithCpdlabel(dtItem, actions);

                // The description is refreshed a second time into this command's GeneratedActions
                // rather than the passed-in collection, so both collections receive the refresh.
                m_DataHierarchy.RefreshDescription(dtItem, this.GeneratedActions);
            }
        }
        #endregion
        #region SpectralResults
        /// <summary>
        /// Spectrum-level counterpart of ClearCpdResults that handles only the combined-ID and
        /// manual-ID results. It has no child spectra or relabelling work, and it refreshes the
        /// description and save flag only when something was removed.
        /// </summary>
        private void ClearSpectralResults(DataItem dtItem, ActionItemCollection actions)
        {
            DataActionItem actionItem = actions.StartDataItemUpdate(DataAction.UpdateCustomDataObject, dtItem);
            ISpectrum ispec = dtItem.InnerDataObject as ISpectrum;
            bool bResultFound = false;
            if (ispec.ResultList != null)
            {
                ICombinedIDResultsPlus combinedResults = ispec.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                IManualIdResultPlus manualIdResultPlus = ispec.ResultList.ResultOfType(typeof(IManualIdResultPlus)) as IManualIdResultPlus;
                if (combinedResults != null)
                {
                    IResult sr = combinedResults as IResult;
                    ispec.ResultList.Remove(sr);
                    bResultFound = true;
                }
                if (manualIdResultPlus != null)
                {
                    IResult sr = manualIdResultPlus as IResult;
                    ispec.ResultList.Remove(sr);
                    bResultFound = true;
                }
            }
            if (bResultFound)
            {
                actions.EndDataItemUpdate(actionItem);
                m_DataHierarchy.RefreshDescription(dtItem, actions);
                m_DataHierarchy.SetSaveNeeded(dtItem, true, actions);
                m_DataHierarchy.RefreshDescription(dtItem, this.GeneratedActions);
            }
        }
        #endregion

        /// <summary>
        /// Query and generate results sequence
        /// </summary>
        /// <param name="analysis">Data analysis</param>
        /// <returns>Sequence results</returns>
        protected DataItem[] QueryForResultSequence(Analysis analysis)
        {
            // The query matches sequence-result items in the compound-search-results group for
            // this analysis's data source only.
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceId, CompareOptions.Equal, analysis.DataSourceID);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, (ItemType.SequenceResult));
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, (ItemGroup.CompoundSearchResults));
            DataItem[] dtItems = m_AppManager.DataHeirarchy.QueryForDataItems(queryBuilder);
            return dtItems;
        }

        /// <summary>
        /// Finds differential-analysis items in every data source, since no data source condition
        /// is added.
        /// </summary>
        protected DataItem[] QueryAllDifferentialAnalyses()
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal,
                (ItemGroup.DifferentialAnalysis));
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, (ItemType.DifferentialAnalysis));
            DataItem[] dtItems = m_DataHierarchy.QueryForDataItems(queryBuilder);
            return dtItems;
        }

        /// <summary>
        /// Query and generate compare data items
        /// </summary>
        /// <param name="analysis">Data analysis</param>
        /// <returns>Compare data items</returns>
        protected DataItem[] QueryForCompareDataItems(Analysis analysis)
        {
            // Molecular-feature filter items come first in the returned array, followed by
            // ion-series filter items. Either part may be empty, and so may the result.
            List<DataItem> listCompareList = new List<DataItem>();
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceId, CompareOptions.Equal, analysis.DataSourceID);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, (ItemGroup.FindMolecularFeaturesFilter));
            DataItem[] dtItems = m_AppManager.DataHeirarchy.QueryForDataItems(queryBuilder);
            if (dtItems.Length > 0)
            {
                listCompareList.AddRange(dtItems);
            }
            // The builder is reused for the second query, so its conditions are cleared before the
            // ion-series group condition is added.
            queryBuilder.ClearConditions();
            queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceId, CompareOptions.Equal, analysis.DataSourceID);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, (ItemGroup.FindMolecularFeaturesIonSeriesFilter));
            DataItem[] dtFilterItems = m_AppManager.DataHeirarchy.QueryForDataItems(queryBuilder);
            listCompareList.AddRange(dtFilterItems);

            return listCompareList.ToArray();
        }


        /// <summary>
        /// Finds the compound items whose SourceItemId equals the given item's ID, meaning the
        /// compounds derived from that item.
        /// </summary>
        protected DataItem[] QueryForCpdDataItemItemsWithGivenSourceItemId(DataItem dtItem)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.SourceItemId, CompareOptions.Equal, dtItem.ItemID);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, (ItemType.Compound));
            DataItem[] dtItems = m_AppManager.DataHeirarchy.QueryForDataItems(queryBuilder);
            return dtItems;
        }

        

        /// <summary>
        /// Clear the results of an item in plot
        /// </summary>
        /// <param name="dtItem">Data item</param>
        /// <param name="actions">Action items</param>
        private void ClearPlotResults(DataItem dtItem, ActionItemCollection actions)
        {
            // The update is opened before ClearResults runs, because that call both changes the
            // object and reports whether anything was there to clear.
            DataActionItem item = actions.StartDataItemUpdate(DataAction.UpdateCustomDataObject, dtItem);
            IFXData dataObj = dtItem.InnerDataObject as IFXData;
            bool bResultFound = dataObj.ClearResults();
            if (bResultFound)
            {
                actions.EndDataItemUpdate(item);
                // Once results are gone the annotations are rebuilt by item type. Chromatograms
                // are re-annotated and mass spectra get their predicted-formula pattern set up
                // again; other item types only get the save flag.
                if (dtItem.ItemType == ItemType.Chromatogram)
                {
                    SetChromatogramAnnotations(dtItem, actions);
                }
                else if (dtItem.ItemType == ItemType.MassSpectrum)
                {
                    Analysis spectrumAnalysis = GetAnalysis(dtItem.DataSourceID);
                    spectrumAnalysis.DataBusinessManager.SetupSpectrumPredicatedFormulaPattern(dtItem, actions);
                }
                m_DataHierarchy.SetSaveNeeded(dtItem, true, actions);
            }
            else
            {
                // When there were no results to clear, only the isotope-abundance plot symbols are
                // removed, and the save flag is left unchanged.
                ClearIsotopicPattern(dtItem, actions);
            }
        }
        /// <summary>
        /// Remove the isotopic pattern
        /// </summary>
        protected void ClearIsotopicPattern(DataItem item, ActionItemCollection actions)
        {
            // The isotope pattern is stored as a plot-symbol list in the display preferences.
            // Items that are not mass spectra, or that lack plot preferences, are left unchanged.
            IMassSpectrum spec = item.InnerDataObject as IMassSpectrum;
            IPlotPreferences pref = item.DisplayPreferences as IPlotPreferences;
            if (spec != null && pref != null)
            {
                DataActionItem upItem = actions.StartDataItemUpdate(DataAction.UpdateDisplay, item);
                // Setting the isotope-abundance symbol list to null removes the overlay, and the
                // change is recorded as a display update rather than a data update.
                pref.SetPlotSymbolList(PlotPreferences.KeyPlotSymbol_IsotopeAbundance, null);
                actions.EndDataItemUpdate(upItem);
            }
        }
        #region Chromatogram
        /// <summary>
        /// Set chromatogram annotation
        /// </summary>
        /// <param name="chromDataItem">Chromatogram data item</param>
        /// <param name="actions">Action items</param>
        protected void SetChromatogramAnnotations(DataItem chromDataItem, ActionItemCollection actions)
        {
            m_AppManager.SetChromatogramAnnotations(chromDataItem, actions);
        }
        #endregion Chromatogram

        #region Anchor plot
        /// <summary>
        /// Anchor plot
        /// </summary>
        /// <param name="toAnchor">Item to anchor</param>
        /// <param name="actions">Action items</param>
        protected void AnchorPlot(DataItem toAnchor, ActionItemCollection actions)
        {
            // Anchoring is exclusive per item type. Every currently anchored item of the same type
            // is unflagged first, then the target is flagged. If the target was already anchored,
            // it is unflagged and re-flagged, and both changes are recorded.
            DataItemQueryBuilder dtItemQueryBuilder = new DataItemQueryBuilder();
            dtItemQueryBuilder.AddCondition(DataItemXMLAttrs.AnchorFlag, CompareOptions.Equal, true);
            dtItemQueryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, (toAnchor.ItemType));
            DataItem[] anchoredItems = m_DataHierarchy.QueryForDataItems(dtItemQueryBuilder);
            foreach (DataItem eachDtItem in anchoredItems)
            {
                eachDtItem.SetAnchoredFlag(false, actions);
            }
            toAnchor.SetAnchoredFlag(true, actions);
        }
        #endregion Anchor plot

        #region Chromatogram
        /// <summary>
        /// Extract and add chromatogram
        /// </summary>
        /// <param name="paramSets">Parameter sets</param>
        /// <param name="analysisIds">Analysis IDs</param>
        /// <param name="unhighlightOthers">Unhighlight others</param>
        /// <param name="actions">Action items</param>
        /// <returns></returns>
        protected List<DataItem> ExtractAndAddUserChromatograms(IPSetExtractChrom[] paramSets, int[] analysisIds, ref bool unhighlightOthers, ActionItemCollection actions)
        {
            // Runs every parameter set against every analysis and collects all chromatograms
            // produced. A progress tracker is created only when more than one analysis is
            // involved.
            List<Analysis> analysisToOperate = GetAnalysisListToOperate(analysisIds);

            ProgressTracker eicProgress = null;


            List<DataItem> listChrom = new List<DataItem>();
            try
            {

                if (analysisToOperate.Count > 1)
                {
                    eicProgress = new ProgressTracker(m_AppManager, ProgressCategory.ExtractChromatogram);
                    eicProgress.ReportProgress(ProgressStage.Starting, 0, new QualUserMessage(QualMessage.OperationStarting));
                }

                int iProgressForEach = 1;
                if (analysisToOperate.Count > 0)
                {
                    // The tracker's 0–100 range is split evenly across analyses. With 3 analyses
                    // each gets 33, and the midpoints reported are 16, 49 and 82. The guard avoids
                    // dividing by zero when the list is empty.
                    iProgressForEach = 100 / analysisToOperate.Count;
                }
                for (int i = 0; i < analysisToOperate.Count; i++)
                {
                    if (eicProgress != null)
                    {
                        eicProgress.ReportProgress(ProgressStage.Progress, i * iProgressForEach + iProgressForEach / 2,
                            new QualUserMessage(QualMessage.Analysis_0_of_1_2, i + 1, analysisToOperate.Count, analysisToOperate[i].AbbreviatedName));
                    }
                    // Cancellation is checked once per analysis, before its parameter sets run.
                    // Chromatograms collected so far are returned, and the finally block still
                    // reports completion.
                    if (CancelCommandIndicator.Cancel)
                        return listChrom;

                    int iEachParamProgressPercent = 1;
                    int iParamCount = paramSets.Length;
                    if (iParamCount > 0)
                    {
                        // Each parameter set gets an equal slice of 0–100 that is passed to the
                        // single-extraction call. With 3 sets the slices are 0–33, 33–66 and
                        // 66–100, because the last slice is stretched to 100 to absorb the
                        // integer-division remainder. The same slices are reused for every
                        // analysis.
                        iEachParamProgressPercent = 100 / iParamCount;
                    }
                    for (int j = 0; j < paramSets.Length; j++)
                    {
                        int startPercent = j * iEachParamProgressPercent;
                        int endPercent = (j + 1) * iEachParamProgressPercent;
                        if (j == paramSets.Length-1)
                        {
                            endPercent = 100;
                        }
                        // An extracted-ion extraction with no include mass range cannot produce a
                        // chromatogram. It is skipped with a user message and the remaining sets
                        // still run.
                        if (paramSets[j].ChromatogramType == ChromType.ExtractedIon)
                        {
                            if (paramSets[j].IncludeMassRanges == null || paramSets[j].IncludeMassRanges.IsEmpty())
                            {
                                actions.AddUserMessage(new QualUserMessage(QualMessage.NeedNonEmptyMassRangeForEIC));
                                continue;
                            }
                        }
                        // The ref flag is passed through, so a change made by one extraction
                        // carries over to the following extractions and back to the caller.
                        List<DataItem> listGetChrom = ExtractAndAddUserChromatogram(analysisToOperate[i],
                            paramSets[j], null, ref unhighlightOthers, 
                            startPercent, endPercent, actions);
                        foreach(DataItem d in listGetChrom)
                        {
                            listChrom.Add(d);
                        }
                        
                    }
                }
                return listChrom;
            }
            finally
            {
                if (eicProgress != null)
                {
                    // Completion is reported even when the method returns early on cancellation or
                    // an exception propagates.
                    eicProgress.ReportProgress(ProgressStage.Finished, 100, new QualUserMessage(QualMessage.OperationComplete));
                }
            }
        }
        #endregion Chromatogram

        /// <summary>
        /// Show data items
        /// </summary>
        /// <param name="selectedItems">Selected items</param>
        /// <param name="showOnly">Show only</param>
        /// <param name="actions">Action items</param>
        protected void ShowDataItems(DataItem[] selectedItems, bool showOnly, ActionItemCollection actions)
        {
            // Builds the set of IDs to check: each selected item plus any of its ancestors that
            // suppress their subtree. ShowSubtree does not descend into an unlisted suppressing
            // node, so without those ancestors their selected descendants could not be reached.
            List<int> showOnlyIds = new List<int>();
            for (int i = 0; i < selectedItems.Length; i++)
            {
                DataItem dtItem = selectedItems[i];
                DataItem parentItem = dtItem;
                while (parentItem.ParentID != ViewBase.RootItemId)
                {
                    // A missing parent stops the walk up for this item, but the item itself is
                    // still added below.
                    parentItem = m_AppManager.DataHeirarchy.GetDataItem(parentItem.ParentID);
                    if (parentItem == null)
                        break;
                    if (IsSupressSubtreeNode(parentItem))
                    {
                        showOnlyIds.Add(parentItem.ItemID);
                    }
                }
                showOnlyIds.Add(dtItem.ItemID);
            }

            ShowSubtree(showOnlyIds, ViewBase.RootItemId, showOnly, actions);
        }

        /// <summary>
        /// Recursively walks the hierarchy from rootItemId. Listed items are checked and their
        /// children visited. With showOnly, unlisted shown items are unchecked and their children
        /// are visited unless they suppress their subtree. Without showOnly, unlisted items are not
        /// touched and the walk does not go below them.
        /// </summary>
        private void ShowSubtree(List<int> showOnlyIds, int rootItemId, bool showOnly, ActionItemCollection actions)
        {
            List<DataItem> childItems = m_AppManager.DataHeirarchy.GetChildDataItems(rootItemId, null);
            for (int i = 0; i < childItems.Count; i++)
            {
                DataItem eachItem = childItems[i];
                if (showOnlyIds.Contains(eachItem.ItemID))
                {
                    CheckMarkDataItem(eachItem.ItemID, CheckMarkStatus.Checked, actions);
                    ShowSubtree(showOnlyIds, eachItem.ItemID, showOnly, actions);
                }
                else
                {
                    if (showOnly)
                    {
                        if (eachItem.Exhibit)
                        {
                            CheckMarkDataItem(eachItem.ItemID, CheckMarkStatus.Unchecked, actions);
                        }
                        if (!IsSupressSubtreeNode(eachItem))
                        {
                            ShowSubtree(showOnlyIds, eachItem.ItemID, showOnly, actions);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a check-mark or highlight change to every item returned for the subtree of
        /// parentId. Toggle flips each item individually, so items with mixed states are each
        /// inverted rather than all set to one state.
        /// </summary>
        protected void ChangeSubtreeState(int parentId, OperateOn operateOn, ChangeState newState, ActionItemCollection actions)
        {
            List<DataItem> subTreeItems = m_DataHierarchy.GetSubtreeDataItems(parentId, new List<int>());

            for (int i = 0; i < subTreeItems.Count; i++)
            {
                DataItem eachItem = subTreeItems[i];
                switch (operateOn)
                {
                    case OperateOn.CheckMark:
                        switch (newState)
                        {
                            case ChangeState.Toggle:
                                // A toggle flips only the Checked and Unchecked states; a
                                // check-mark in any other state is left as it is.
                                if (eachItem.CheckMarkState == CheckMarkStatus.Checked)
                                {
                                    this.CheckMarkDataItem(eachItem.ItemID, CheckMarkStatus.Unchecked, actions);
                                }
                                else if (eachItem.CheckMarkState == CheckMarkStatus.Unchecked)
                                {
                                    this.CheckMarkDataItem(eachItem.ItemID, CheckMarkStatus.Checked, actions);
                                }
                                break;
                            case ChangeState.Set:
                                this.CheckMarkDataItem(eachItem.ItemID, CheckMarkStatus.Checked, actions);
                                break;
                            case ChangeState.Clear:
                                this.CheckMarkDataItem(eachItem.ItemID, CheckMarkStatus.Unchecked, actions);
                                break;
                        }
                        break;
                    case OperateOn.Highlight:
                        switch (newState)
                        {
                            case ChangeState.Toggle:
                                SetHighlightState(eachItem, !eachItem.Highlighted, actions);
                                break;
                            case ChangeState.Set:
                                SetHighlightState(eachItem, true, actions);
                                break;
                            case ChangeState.Clear:
                                SetHighlightState(eachItem, false, actions);
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Get background spectra
        /// </summary>
        /// <param name="dataSourceId">Data source ID</param>
        /// <returns>IMassSpectrum[]</returns>
        protected IMassSpectrum[] GetBackGroundSpectra(int dataSourceId)
        {
            // Only items whose inner object is a mass spectrum are returned, so the array can be
            // shorter than the item list and is empty when none exist.
            DataItem[] dtItems = GetBackGroundSpectraDataItems(dataSourceId);
            List<IMassSpectrum> listSpecs = new List<IMassSpectrum>();
            foreach (DataItem eachItem in dtItems)
            {
                IMassSpectrum eachSpec = eachItem.InnerDataObject as IMassSpectrum;
                if (eachSpec != null)
                {
                    listSpecs.Add(eachSpec);
                }
            }
            return listSpecs.ToArray();
        }

        /// <summary>
        /// Get background spectra data items
        /// </summary>
        /// <param name="dataSourceId"></param>
        /// <returns>DataItem[]</returns>
        private DataItem[] GetBackGroundSpectraDataItems(int dataSourceId)
        {
            // Background spectra are mass-spectrum items in the background-subtraction group of
            // the given data source.
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceId, CompareOptions.Equal, dataSourceId);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, (ItemGroup.BackgroundSubtraction));
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, (ItemType.MassSpectrum));
            DataItem[] dtItems = m_DataHierarchy.QueryForDataItems(queryBuilder);
            return dtItems;
        }

        #region helpers
        private bool IsSupressSubtreeNode(DataItem dataItem)
        {
            return dataItem.IsSupressSubtreeNode();
        }

        private bool IsHighlightSubtreeNode(DataItem dataItem)
        {
            return dataItem.IsHighlightSubtreeNode();
        }


        /// <summary>
        /// Returns -1 when no application settings node exists, so callers must check the value
        /// before using it as an item ID.
        /// </summary>
        private int GetAppSettingsNodeId()
        {
            DataItem appSettingsItem = GetAppSettingsNode();
            if (appSettingsItem != null)
            {
                return appSettingsItem.ItemID;
            }
            else
            {
                return -1;
            }
        }

        private int GetMethodSettingsNodeId()
        {
            DataItem methodNode = GetMethodSettingsNode();
            if (methodNode != null)
                return methodNode.ItemID;
            else
                return -1;
        }

        /// <summary>
        /// Returns the first match when several application settings items exist, and null when
        /// none exist.
        /// </summary>
        internal DataItem GetAppSettingsNode()
        {
            QueryDataItem queryItem = new QueryDataItem();
            queryItem.ItemGroup = ItemGroup.AppSettings;
            queryItem.ItemType = ItemType.AppSettings;
            DataItem[] appSettingItems = m_DataHierarchy.QueryForDataItems(queryItem);
            if (appSettingItems.Length > 0)
            {
                return appSettingItems[0];
            }
            return null;
        }

        internal DataItem GetMethodSettingsNode()
        {
            // The method settings node has the same item type as the application settings node and
            // is told apart only by its Method group.
            QueryDataItem queryItem = new QueryDataItem();
            queryItem.ItemGroup = ItemGroup.Method;
            queryItem.ItemType = ItemType.AppSettings;
            DataItem[] appSettingItems = m_DataHierarchy.QueryForDataItems(queryItem);
            if (appSettingItems.Length > 0)
            {
                return appSettingItems[0];
            }
            return null;
        }
        #endregion helpers

        #region ExtractedChromatogram
        /// <summary>
        /// Extract and add chromatogram
        /// </summary>
        /// <param name="analysis">Analysis</param>
        /// <param name="paramSet">paramSet</param>
        /// <param name="filterSpectra">Filter spectra</param>
        /// <param name="unhighlightOtherItems">Unhighlight other items</param>
        /// <param name="startProgressPercent">Start progress percent</param>
        /// <param name="endProgressPercent">End progress percent</param>
        /// <param name="actions">Action items</param>
        /// <returns></returns>
        protected List<DataItem> ExtractAndAddUserChromatogram(Analysis analysis, IPSetExtractChrom paramSet, ISpectrum[] filterSpectra,
            ref bool unhighlightOtherItems, int startProgressPercent, int endProgressPercent, ActionItemCollection actions)
        {
            // User extractions are placed under a view-determined parent in the
            // extracted-characteristics group and may be restricted by filterSpectra.
            return ExtractAndAddChromatogram(analysis, paramSet, filterSpectra, ViewBase.ViewDeterminedParentId, ItemGroup.ExtractedCharacteristics, ref unhighlightOtherItems, startProgressPercent, endProgressPercent, actions);
        }

        /// <summary>
        /// Extract and add compound chromatograms
        /// </summary>
        /// <param name="analysis">Analysis</param>
        /// <param name="paramSet">paramSet</param>
        /// <param name="compoundItemId">Compound ID</param>
        /// <param name="unhighlightOtherItems">Unhighlight other items</param>
        /// <param name="startProgressPercent">Start progress percent</param>
        /// <param name="endProgressPercent">End progress percent</param>
        /// <param name="actions">Action items</param>
        /// <returns></returns>
        protected List<DataItem> ExtractAndAddCompoundChromatogram(Analysis analysis, IPSetExtractChrom paramSet, int compoundItemId, ref bool unhighlightOtherItems, int startProgressPercent, int endProgressPercent, ActionItemCollection actions)
        {
            // Compound extractions are placed under the compound item in the
            // compound-extracted-characteristics group and never use filter spectra.
            return ExtractAndAddChromatogram(analysis, paramSet, null, compoundItemId, ItemGroup.CompoundExtractedCharacteristics, ref unhighlightOtherItems, startProgressPercent, endProgressPercent, actions);
        }

        /// <summary>
        /// Add compound spectrum
        /// </summary>
        /// <param name="analysis">Analysis</param>
        /// <param name="paramSet">Parameter set</param>
        /// <param name="compoundItem">Compound item</param>
        /// <param name="unhighlightOtherItems">Unhighlight other items</param>
        /// <param name="actions">Action items</param>
        /// <returns></returns>
        protected List<DataItem> AddCompoundSpectrum(
            Analysis analysis,
            IPSetExtractSpectrum paramSet,
            DataItem compoundItem,
            ref bool unhighlightOtherItems,
            ActionItemCollection actions)
        {
            // Extracts spectra with the given parameters and adds each one under the compound
            // item. The compound's source item and sub IDs are copied onto every added spectrum.
            List<DataItem> eicSpectrumItems = new List<DataItem>();
            AppBusinessManager eicBusinessManager = analysis.DataBusinessManager;
            ISpectrum[] resultSpectra = eicBusinessManager.ExtractSpectrum(paramSet, null);
            foreach (ISpectrum resultSpec in resultSpectra)
            {
                DataItem eicSpectrumItem = AddSpectrum(resultSpec, compoundItem.ItemID, analysis.DataSourceID, ItemGroup.CompoundExtractedCharacteristics,
                        compoundItem.SourceItemId, compoundItem.SourceSubId, unhighlightOtherItems, actions);
                // Only the first added spectrum may unhighlight other items. The flag is cleared
                // afterwards, so later spectra do not undo the highlighting of earlier ones, and
                // the caller sees false once any spectrum was added.
                unhighlightOtherItems = false;
                eicSpectrumItems.Add(eicSpectrumItem);
            }
            return eicSpectrumItems;
        }
        #endregion ExtractedChromatogram
    }
}
