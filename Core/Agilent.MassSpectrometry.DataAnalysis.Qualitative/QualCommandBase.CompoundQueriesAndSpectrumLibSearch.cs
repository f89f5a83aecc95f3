/*
 * Maintains compound labels on chromatogram peaks and related data, queries the data hierarchy for
 * an analysis's compounds and chromatograms, computes peak purity percentages, and runs spectral
 * library searches on spectra and compounds. Library search flows from DoCpdLibrarySearch through
 * LibSearchForCompoundSpec, or through SearchLibForSpectrum, which stores a result with
 * UpdateLibSearchResultForSpectrum and then picks a best hit with
 * UpdateLibSearchSuggestedBestHitForSpectrum; that order is required because the second method
 * reads back what the first stored. Methods share the m_AppManager, m_DataHierarchy and
 * GeneratedActions state of the command. Each change to a data item is wrapped in a
 * StartDataItemUpdate/EndDataItemUpdate pair so it is recorded as an action. After compound ids
 * are cleared or changed, peak lists are relabeled so their displayed names are recomputed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel.Model;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        /// <summary>
        /// Builds one "no peak found" message chosen by the numerator chromatogram type, with the
        /// retention time rounded to two decimals (for example 3.456 becomes "3.46") and the purity
        /// RT window. It then adds the message to the compound's PurityComments. Chromatogram types
        /// not listed in the switch produce no text, so an empty string is added.
        /// </summary>
        private static void LogQualifiedPkNotFound(IPSetSamplePurity psetPurity, string signalName, ChromType chromType_Numerator, IPurityAlgoResults cpdPurityRes, double eicRT)
        {
            StringBuilder sb = new StringBuilder();
            switch (chromType_Numerator)
            {
                case ChromType.Tic:
                    sb.AppendFormat(AppLogic.Resources.CommandDescriptions.NoPeakFound_OnTIC_WithRTRange, string.Format("{0:0.00}", eicRT), psetPurity.RTWindow.ToString());
                    break;
                case ChromType.ScannedUv:
                    // On scanned UV, signals "A" and "B" share the UV message and "ADC" uses the
                    // ADC message; any other signal name adds nothing.
                    if (signalName == "A" || signalName == "B")
                    {
                        sb.AppendFormat(AppLogic.Resources.CommandDescriptions.NoPeakFound_OnUV_WithRTRange, signalName, string.Format("{0:0.00}", eicRT), psetPurity.RTWindow.ToString());
                    }
                    if (signalName == "ADC")
                    {
                        sb.AppendFormat(AppLogic.Resources.CommandDescriptions.NoPeakFound_OnADC_WithRTRange, string.Format("{0:0.00}", eicRT), psetPurity.RTWindow.ToString());
                    }
                    break;
                case ChromType.Twc:
                    sb.AppendFormat(AppLogic.Resources.CommandDescriptions.NoPeakFound_OnTWC_WithRTRange, string.Format("{0:0.00}", eicRT), psetPurity.RTWindow.ToString());
                    break;
                case ChromType.Adc:
                    sb.AppendFormat(AppLogic.Resources.CommandDescriptions.NoPeakFound_OnADC_WithRTRange, string.Format("{0:0.00}", eicRT), psetPurity.RTWindow.ToString());
                    break;
            }

            // New text is concatenated directly onto existing comments with no separator between
            // the two messages.
            if (cpdPurityRes.PurityComments != string.Empty)
            {
                cpdPurityRes.PurityComments = cpdPurityRes.PurityComments + sb.ToString();
            }
            else
            {
                cpdPurityRes.PurityComments = sb.ToString();
            }
        }

        /// <summary>
        /// Expresses the numerator peak as a percentage of the total of all peaks in the
        /// denominator chromatogram, by area or by height. For example, a peak area of 50 against
        /// an AreaSum of 200 gives 25. It returns false with purityPct left at 0 when the
        /// denominator has no peaks or its total is zero, which avoids a division by zero.
        /// </summary>
        private bool CalculatePurityPctBasedOnAreaOrHeight(IChromPeak pk_numerator, IChromatogram chrom_denominator, bool usePkArea, ref double purityPct)
        {
            purityPct = 0;
            IChromPeakList peakList = chrom_denominator.PeakList as IChromPeakList;
            if (peakList.Count == 0)
            {
                return false;
            }

            double val_denominator = 0;
            if (usePkArea == true)
            {
                // Area uses the peak list's precomputed AreaSum, while the height branch below
                // sums the heights itself.
                val_denominator = peakList.AreaSum;
                if (val_denominator != 0)
                {
                    purityPct = pk_numerator.Area / val_denominator * 100;
                    return true;
                }
            }
            else
            {

                // For example, heights 10, 30 and 60 total 100, so a numerator height of 30 gives
                // 30 percent.
                foreach (IChromPeak pk in peakList)
                {
                    val_denominator += pk.Height;
                }
                if (val_denominator != 0)
                {
                    purityPct = pk_numerator.Height / val_denominator * 100;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the compound's label and number onto the first peak of its CompoundCorrelation
        /// child chromatogram, so that chromatogram's peak shows the compound's name. Only the
        /// first matching child is used. Compounds that are not ICompound, or that have no such
        /// chromatogram, are left unchanged.
        /// </summary>
        public void CorrelateCompoundChromByPkLabel(DataItem di, ActionItemCollection actions)
        {
            ICompound cpd = di.InnerDataObject as ICompound;
            if (cpd == null)
                return;

            List<DataItem> childItems = m_DataHierarchy.GetChildDataItems(di.ItemID, null);
            IMSChromatogram cpdChrom = null;
            DataActionItem da = null;
            // find the child -- compound chrom item
            foreach (DataItem diChild in childItems)
            {
                IMSChromatogram chrom = diChild.InnerDataObject as IMSChromatogram;
                if (chrom != null && chrom.Description.ChromType == ChromType.CompoundCorrelation)
                {
                    // The update is opened on the chromatogram item before the peak is changed,
                    // and it is closed after the change so the modification is captured.
                    da = actions.StartDataItemUpdate(DataAction.QualModifyChromDescription, diChild);
                    cpdChrom = chrom;
                    break;
                }
            }
            if (cpdChrom == null || cpdChrom.PeakList == null)
                return;
            // should only have one label peak
            IChromPeak pk = cpdChrom.PeakList[0] as IChromPeak;
            if (pk != null)
            {
                // The peak at index 0 takes both the display label and the compound number, which
                // other code compares when removing labels.
                pk.CompoundName = cpd.Label;
                pk.CompoundNumber = cpd.CompoundNumber;
            }
            if (da != null)
                actions.EndDataItemUpdate(da);
        }

        protected static DataItem[] QueryAnalysisCompounds(AppManager appState, Analysis analysis)
        {
            // Returns every Compound item whose AnalysisID equals the analysis's DataSourceID; the
            // array may be empty.
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.AnalysisID, CompareOptions.Equal, analysis.DataSourceID);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Compound);
            DataItem[] results = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            return results;
        }

        /// <summary>
        /// Query results does not include parent TIC chromatogram
        /// </summary>
        protected DataItem[] QueryAnalysisChromatograms(int analysisID)
        {
            // Unlike QueryAnalysisCompounds, this returns null instead of an empty array when
            // nothing matches, so callers must check for null.
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.AnalysisID, CompareOptions.Equal, analysisID);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram);
            DataItem[] results = m_AppManager.DataHeirarchy.QueryForDataItems(queryBuilder);
            if (results.Length > 0)
            {
                return results;
            }
            else
            {
                return null;
            }
        }

        protected static DataItem[] QueryHighlightedCompoundChroms(AppManager appManager, DataItem[] diAnalysis)
        {
            // For each analysis item, gathers chromatograms that are both selected and
            // highlighted, using the analysis item's ItemID as the AnalysisID. The results are
            // concatenated in analysis order, and the method returns an empty array when none
            // match.
            List<DataItem> dataItemList = new List<DataItem>();
            for (int i = 0; i < diAnalysis.Length; i++)
            {
                DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
                queryBuilder.AddCondition(DataItemXMLAttrs.IsSelected, CompareOptions.Equal, true);
                queryBuilder.AddCondition(DataItemXMLAttrs.Highlighted, CompareOptions.Equal, true);
                queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram);
                queryBuilder.AddCondition(DataItemXMLAttrs.AnalysisID, CompareOptions.Equal, diAnalysis[i].ItemID);
                DataItem[] childDataItems = appManager.DataHeirarchy.QueryForDataItems(queryBuilder);
                if (childDataItems.Length > 0)
                {
                    dataItemList.AddRange(childDataItems);
                }
            }
            return dataItemList.ToArray();
        }

        protected static bool CheckCmdAllow(AppManager appState, int[] selectedAnalysisId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Refuses the command with NoAnalysisOpen only when no analysis could be resolved.
            // Otherwise it allows the command and returns the applicable analysis items in data,
            // and that array can be empty if no analysis has compounds.
            reasonIfNotAllowed = null;
            data = null;

            bool analysisOpen = false;
            DataItem[] selectedItems = BioMatchGetApplicableAnalyses(appState, selectedAnalysisId, ref analysisOpen);
            if (analysisOpen == false)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoAnalysisOpen);
                data = null;
                return false;
            }
            data = selectedItems;
            return true;
        }

        protected static DataItem[] BioMatchGetApplicableAnalyses(AppManager appManager, int[] analysisIds, ref bool analysisOpen)
        {
            // analysisOpen becomes true as soon as any analysis resolves, even if none of them
            // turns out to be applicable. The result is null when no analysis resolves. Otherwise
            // it holds the data items, looked up by DataSourceID, of the analyses that have at
            // least one compound.
            List<Analysis> analyses = GetAnalysisListToOperateStatic(appManager, analysisIds);
            if (analyses.Count == 0)
            {
                analysisOpen = false;
                return null;
            }

            analysisOpen = true;
            List<DataItem> itemList = new List<DataItem>();
            for (int i = 0; i < analyses.Count; i++)
            {
                Analysis analysis = analyses[i];
                if (analysis != null && IsCommandApplicableToAnaylsis(appManager, analysis))
                    itemList.Add(appManager.DataHeirarchy.GetDataItem(analysis.DataSourceID));
            }
            return itemList.ToArray();
        }

        protected static bool IsCommandApplicableToAnaylsis(AppManager appState, Analysis analysis)
        {
            // An analysis qualifies only if it has at least one Compound item.
            DataItem[] dataItems = QueryAnalysisCompounds(appState, analysis);
            if (dataItems.Length <= 0)
                return false;
            return true;
        }

        protected void RemoveCpdLabelFromChrom(DataItem[] selectednodes, ActionItemCollection GeneratedActions)
        {
            // Chromatograms are taken only from the analysis of the first selected node, so the
            // selected compounds are treated as belonging to that analysis.
            if (selectednodes == null || selectednodes.Length == 0)
            {
                return;
            }
            DataItem[] chroms = QueryAnalysisChromatograms(selectednodes[0].DataSourceID);
            if (chroms == null)
            {
                return;
            }
            if (chroms.Length == 0)
            {
                return;
            }

            // remove the cpd names from Chroms
            foreach (DataItem di in selectednodes)
            {
                ICompound cpd = di.InnerDataObject as ICompound;
                if (cpd == null)
                    continue;

                // Compound ids are cleared for every compound first, and the peak lists are
                // relabeled once afterwards.
                UpdateChromPeakListWithCpdDelete(chroms, cpd, GeneratedActions);

            }
            Analysis analysis = GetAnalysis(selectednodes[0].DataSourceID);
            foreach (DataItem di in chroms)
            {
                if (di.ItemType != ItemType.Chromatogram) continue;
                // Relabeling recomputes peak names now that the compound ids have been cleared
                // from the peaks.
                analysis.DataBusinessManager.LabelChromPeakList(di.InnerDataObject as IChromatogram);
            }
        }
        protected void UpdateChromPeakListWithCpdDelete(DataItem[] chroms, ICompound cpd, ActionItemCollection GeneratedActions)
        {
            // Scans every peak of every chromatogram and detaches those linked to the given
            // compound by clearing CompoundId and, when present, SlaveCompoundId. Each matching
            // peak gets its own update pair on its chromatogram item. Chromatograms without an
            // IChromPeakList are skipped.
            foreach (DataItem di in chroms)
            {
                IChromatogram chrom = di.InnerDataObject as IChromatogram;
                IChromPeakList pkList = chrom.PeakList as IChromPeakList;
                if (pkList == null)
                    continue;

                foreach (IChromPeak pk in pkList)
                {
                    // Only peaks that carry a compound id are compared by compound number. Peaks
                    // with no compound attached are never cleared, even when their number happens
                    // to match.
                    if (pk.HasValue(ResultAttribute.CompoundId) && pk.CompoundNumber == cpd.CompoundNumber)
                    {

                        // Remove the peak name.
                        DataActionItem item = null;
                        IResultAttributes attrs = pk as IResultAttributes;
                        if (attrs != null)
                        {
                            // The update is opened only when the peak exposes IResultAttributes,
                            // which is why it is closed only when item is non-null.
                            item = GeneratedActions.StartDataItemUpdate(DataAction.QualModifyChromDescription, di);
                            attrs.ClearValues(ResultAttribute.CompoundId);
                            if (pk.HasValue(ResultAttribute.SlaveCompoundId))
                            {
                                attrs.ClearValues(ResultAttribute.SlaveCompoundId);
                            }
      
                        }
                        if (item != null)
                        {
                            GeneratedActions.EndDataItemUpdate(item);
                        }
                    }
                }
            }
        }

        protected void SetCpdFXDataWithCpdlabel(DataItem diCpd, ActionItemCollection actions)
        {
            // For each child of the compound, copies the compound label into the child's IFXData
            // and relabels the child's chromatogram or spectrum peak list so its names follow the
            // new label. Each child is wrapped in its own update. The IFXData is taken from
            // DataObj, while the peak lists are taken from InnerDataObject.
            ICompound cpd = diCpd.InnerDataObject as ICompound;
            if (cpd == null)
                return;
            Analysis analysis;
            List<DataItem> childItems = m_AppManager.DataHeirarchy.GetChildDataItems(diCpd.ItemID, null);
            foreach (DataItem di in childItems)
            {
                // update childeren
                IFXData fxdata = di.DataObj as IFXData;
                DataActionItem da = actions.StartDataItemUpdate(DataAction.QualModifyScanDescription, di);
                if (fxdata != null)
                {
                    fxdata.Compoundlabel = cpd.Label.Clone() as string;
                }
                // The analysis is looked up per child from its own DataSourceID.
                analysis = GetAnalysis(di.DataSourceID);
                // need to update its PkNameSrc
                if (di.ItemType == ItemType.Chromatogram)
                {
                    analysis.DataBusinessManager.LabelChromPeakList(di.InnerDataObject as IChromatogram);
                }
                else if (di.ItemType == ItemType.MassSpectrum)
                {
                    analysis.DataBusinessManager.LabelSpectrumPeakList(di.InnerDataObject as ISpectrum);
                }
                actions.EndDataItemUpdate(da);
            }
        }

        public void SearchLibForSpectrum(DataItem dataItem, ISpectralLibrarySearch libSearch, ILibrarySearchSettings libSearchSettings, LimitProgressTracker progress, double percentPerSpectrum, ref int intpctComplete, ref double pctComplete, Analysis analysis)
        {
            // Searches the libraries for one spectrum and stores the outcome on it. A non-null
            // result replaces any earlier one and has its best hit suggested. A null result
            // removes any earlier result, so stale hits are not kept.
            IMassSpectrum spectrum = dataItem.InnerDataObject as IMassSpectrum;
            // File information is passed to the search only for analyses that are not CefAnalysis
            // and that have it available.
            if (!(analysis is CefAnalysis))
            {
                if (analysis.DataAccess != null && analysis.DataAccess.FileInformation != null)
                {
                    libSearchSettings.FileInformation = analysis.DataAccess.FileInformation;
                }
            }
            ISpectralLibrarySearchResult result = libSearch.Search(null, spectrum, libSearchSettings);
            if (result != null)
            {
                foreach (ISpectralLibrarySearchHit hit in result.Hits)
                {
                    ISpectrum librarySpec = hit.LibrarySpectrum;
                    // Library and target spectra of each hit are labeled before the result is
                    // stored. Target spectra may be null and are then skipped.
                    analysis.DataBusinessManager.LabelSpectrumPeakList(librarySpec);
                    ISpectrum targetSpec = hit.TargetSpectrum;
                    if (targetSpec != null)
                    {
                        analysis.DataBusinessManager.LabelSpectrumPeakList(targetSpec);
                    }
                }
                UpdateLibSearchResultForSpectrum(dataItem, result);
                UpdateLibSearchSuggestedBestHitForSpectrum(dataItem);
                pctComplete += percentPerSpectrum;
                // Progress is reported only when its integer part grows. For example, with 33.3
                // percent per spectrum the reports are 33, 66 and 99. Progress is not advanced
                // when the search returns null.
                if ((int)pctComplete > intpctComplete)
                {
                    intpctComplete = (int)pctComplete;
                    progress.ReportProgress(ProgressStage.Working, intpctComplete, new QualUserMessage(QualMessage.OperationProgressing));
                }
                m_DataHierarchy.SetSaveNeeded(dataItem, true, GeneratedActions);
            }
            else
            {
                // The null-result branch removes the previous library search result, and it marks
                // the item for saving only when something was actually removed.
                DataActionItem da = GeneratedActions.StartDataItemUpdate(DataAction.QualAddRemoveResult, dataItem);
                ISpectralLibrarySearchResult libSearchResult = spectrum.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                if (libSearchResult != null)
                {
                    spectrum.ResultList.Remove(libSearchResult as IResult);
                    m_DataHierarchy.SetSaveNeeded(dataItem, true, GeneratedActions);
                }
                GeneratedActions.EndDataItemUpdate(da);
            }
        }

        /// <summary>
        /// Updating results (spectra)
        /// </summary>
        /// <param name="selectedItem">the item which can do spectrum, BPC or TIC</param>
        protected void UpdateLibSearchResultForSpectrum(DataItem selectedItem, ISpectralLibrarySearchResult searchResult)
        {
            // Replaces any existing library search result on the spectrum with the new one. For a
            // TofSpectrum whose best hit names an ion species, it may also record that species.
            // The species is set when none is recorded yet. Otherwise it is replaced only when the
            // spectrum has exactly one m/z-of-interest range whose center lies within 10 ppm of
            // the hit's m/z of interest.
            IMassSpectrum spectrum = selectedItem.InnerDataObject as IMassSpectrum;
            if (spectrum == null)
                return;

            DataActionItem da = GeneratedActions.StartDataItemUpdate(DataAction.QualAddRemoveResult, selectedItem);
            // Removing the result before adding the new one keeps at most one library search
            // result of this kind on the spectrum.
            ISpectralLibrarySearchResult libSearchResult = spectrum.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
            if (libSearchResult != null)
            {
                spectrum.ResultList.Remove(libSearchResult as IResult);
            }
            spectrum.ResultList.Add(searchResult as IResult);
            ISpectralLibrarySearchHit hit = searchResult.GetBest();
            TofSpectrum ts = spectrum as TofSpectrum;
            if (hit != null)
            {
                // for Accurate ms mode, need to save spectra information
                if (!string.IsNullOrEmpty(hit.IonSpecies) && ts != null)
                {
                    if (ts.SpeciesForProductIonSpectra == string.Empty)
                    {
                        ts.SpeciesForProductIonSpectra = hit.IonSpecies;
                    }
                    else
                    {
                        // Contains is a substring test, so a species already present inside the
                        // recorded text is not added again.
                        if (!ts.SpeciesForProductIonSpectra.Contains(hit.IonSpecies))
                        {
                            // within 10 PPM of MassOfInterest
                            double mzWindow = 10e-6 * hit.MzOfInterest;
                            RangeCollection rc = ts.Description.MSDetails.MZOfInterest;
                            // With no range or with several ranges, the recorded species is left
                            // unchanged.
                            if (rc != null && rc.Count == 1)
                            {
                                ICenterWidthRange range = rc[0] as ICenterWidthRange;
                                if (range != null)
                                {
                                    // For example, a hit m/z of 500 gives a window of 0.005, so a
                                    // center of 500.003 passes while 500.01 does not.
                                    if (Math.Abs(range.Center - hit.MzOfInterest) < mzWindow)
                                    {
                                        ts.SpeciesForProductIonSpectra = hit.IonSpecies;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            GeneratedActions.EndDataItemUpdate(da);
        }

        protected void UpdateLibSearchSuggestedBestHitForSpectrum(DataItem selectedItem)
        {
            // Reads back the library search result that UpdateLibSearchResultForSpectrum stored,
            // so it must run after that method. SuggestBest is called only when the result has at
            // least one hit, and the call is wrapped in its own update action.
            IMassSpectrum spectrum = selectedItem.InnerDataObject as IMassSpectrum;
            if (spectrum == null)
                return;
            DataActionItem da = GeneratedActions.StartDataItemUpdate(DataAction.QualModifySuggestedLibSearchBestHit, selectedItem);
            ISpectralLibrarySearchResult libSearchResult = spectrum.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
            if (libSearchResult.Hits.Count > 0)
                libSearchResult.SuggestBest();
            GeneratedActions.EndDataItemUpdate(da);
        }

        protected DataItem GetCleanedSpectrum(DataItem diCompound)
        {
            // Returns the first child whose spectrum type is QCleanSpectrum, or null when the
            // compound has none.
            DataItem diSpectrum = null;
            List<DataItem> children = m_DataHierarchy.GetChildDataItems(diCompound.ItemID, null);
            foreach (DataItem di in children)
            {
                IMassSpectrum spec = di.InnerDataObject as IMassSpectrum;
                if (spec != null && spec.Description.SpecType == SpecType.QCleanSpectrum)
                {
                    diSpectrum = di;
                    break;
                }
            }
            return diSpectrum;
        }

        protected void DoCpdLibrarySearch(DataItem[] selectedItems, LimitProgressTracker overallProgress)
        {
            // Runs a library search for each selected compound, using settings built from four
            // method parameter sets. Nothing is searched when no spectral library path is set.
            // Compounds that yield no spectra are collected and reported together in one user
            // message. Searched compounds are marked as needing a save.
            IParameterSet pset = m_AppManager[QualDAMethod.ParamKeySearchLibraryOptions];
            IPSetMultipleLibrarySelection multiLibSelection = null;

            bool bLibPathSet = CheckSpectralLibPath();
            if (!bLibPathSet)
            {
                GeneratedActions.AddUserMessage(new QualUserMessage(QualMessage.LibraryPathNotSpecified));
                return;
            }
            ISpectralLibrarySearch libSearch = new SpectralLibrarySearch();
            ILibrarySearchSettings libSearchSettings = new LibrarySearchSettings();
            multiLibSelection = m_AppManager[QualDAMethod.ParamKeyMultipleLibrarySelection] as IPSetMultipleLibrarySelection;
            libSearchSettings.MultiLibrarySelection = multiLibSelection;
            libSearchSettings.UnitMassSearchSettings = m_AppManager[QualDAMethod.ParamKeyLibrarySearch] as IPSetLibrarySearch;
            libSearchSettings.AccurateMassSearchSettings = m_AppManager[QualDAMethod.ParamKeyLibrarySearchLC] as IPSetLibrarySearchLC;
            libSearchSettings.PeakFilter = m_AppManager[QualDAMethod.ParamKeyLibraryPeakFilters] as IPSetPeakFilter;
            // This tracker maps its own 0 to 100 range into the overall progress.
            LimitProgressTracker progressTracker = new LimitProgressTracker(m_AppManager, overallProgress, ProgressCategory.PeakDetection, 0, 100);

            progressTracker.ReportProgress(ProgressStage.Starting, 0, new QualUserMessage(QualMessage.OperationStarting));
            try
            {
                double progPerSpec = 0;
                if (selectedItems.Length > 0)
                {
                    // Each compound gets an equal share, split half before its search and half
                    // after it. For example, 4 compounds give 25 each, or 12.5 per half.
                    progPerSpec = 100.0 / selectedItems.Length;
                }
                int intpctComplete = 0;
                double pctComplete = 0;

                List<DataItem> failedItems = new List<DataItem>();
                for (int i = 0; i < selectedItems.Length; i++)
                {
                    List<DataItem> lstSpectrum = null;
                    GetCompoundSpectrumForLibSearch(selectedItems[i], out lstSpectrum);
                    // Cancellation is checked after the spectra are gathered and before the search
                    // runs. Returning here still passes through the finally block.
                    if (CancelCommandIndicator.Cancel)
                    {
                        return;
                    }
                    // A compound with no spectrum to search is recorded as failed, and its share
                    // of progress is not added.
                    if (0 == lstSpectrum.Count)
                    {
                        failedItems.Add(selectedItems[i]);
                        continue;
                    }
                    pctComplete += progPerSpec * 0.5;
                    if ((int)pctComplete > intpctComplete)
                    {
                        intpctComplete = (int)pctComplete;
                        progressTracker.ReportProgress(ProgressStage.Working, intpctComplete, new QualUserMessage(QualMessage.OperationProgressing));
                    }

                    LibSearchForCompoundSpec(libSearch, libSearchSettings, selectedItems[i], lstSpectrum.ToArray());

                    pctComplete += progPerSpec * 0.5;
                    if ((int)pctComplete > intpctComplete)
                    {
                        intpctComplete = (int)pctComplete;
                        progressTracker.ReportProgress(ProgressStage.Working, intpctComplete, new QualUserMessage(QualMessage.OperationProgressing));
                    }
                    m_DataHierarchy.SetSaveNeeded(selectedItems[i], true, GeneratedActions);
                }
                if (failedItems.Count > 0)
                {
                    // Names start on a new line and are joined with "; ". For example, Cpd1, Cpd2
                    // and Cpd3 become a newline followed by "Cpd1; Cpd2; Cpd3", and a single
                    // failure gives just its label. Items that are not compounds add no name.
                    StringBuilder compoundNames = new StringBuilder();
                    for (int i = 0; i < failedItems.Count; i++)
                    {
                        ICompound cpd = failedItems[i].InnerDataObject as ICompound;
                        if (cpd != null)
                        {
                            if (0 == i)
                            {
                                compoundNames.Append(Environment.NewLine);
                            }
                            if (failedItems.Count == 1)
                            {
                                compoundNames.Append(cpd.Label);
                                break;
                            }
                            else
                            {
                                if (i < failedItems.Count - 1)
                                {
                                    compoundNames.Append(cpd.Label + "; ");
                                }
                                else
                                {
                                    compoundNames.Append(cpd.Label);
                                }
                            }
                        }
                    }
                    IUserMessage userMessage = new QualUserMessage(QualMessage.No_QualifiedMS2Spectra_ToDoLibSearch_for_Cpds_0, compoundNames.ToString());
                    GeneratedActions.AddUserMessage(userMessage);
                }
            }
            finally
            {
                // Completion at 100 is reported even after cancellation or an exception, so the
                // progress display is always closed.
                if (progressTracker != null)
                    progressTracker.ReportProgress(ProgressStage.Complete, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }

        #region Helper methods
        protected void FindOrCreateCleanedSpectrum(DataItem di, out DataItem diCleanedSpectrum, out IMassSpectrum cleanedSpectrum)
        {
            // Looks for an existing cleaned spectrum first. When none is found, it asks
            // ExtractMissingCpdData to produce one and then looks again. Both outputs stay null if
            // extraction produces no cleaned spectrum.
            bool bRet = false;
            bRet = IsCleanSpectrumAvailable(di, out diCleanedSpectrum, out cleanedSpectrum);
            if (bRet)
                return;

            ExtractMissingCpdData(di, CpdDataObjectType.CleanSpectrum, GeneratedActions);

            bRet = IsCleanSpectrumAvailable(di, out diCleanedSpectrum, out cleanedSpectrum);
        }

        protected bool IsCleanSpectrumAvailable(DataItem diCompound, out DataItem diCleanedSpectrum, out IMassSpectrum cleanedSpectrum)
        {
            // Both outputs are reset to null so that they are defined when the method returns
            // false.
            diCleanedSpectrum = null;
            cleanedSpectrum = null;
            List<DataItem> children = m_DataHierarchy.GetChildDataItems(diCompound.ItemID, null);
            foreach (DataItem di in children)
            {
                IMassSpectrum spec = di.InnerDataObject as IMassSpectrum;
                // Only the first QCleanSpectrum child is returned, the same match
                // GetCleanedSpectrum uses, and here the spectrum object is returned as well.
                if (spec != null && spec.Description.SpecType == SpecType.QCleanSpectrum)
                {
                    diCleanedSpectrum = di;
                    cleanedSpectrum = spec;
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
