/*
 * Turns the output of a compound-finding algorithm into data items in the analysis hierarchy, and
 * runs protein deconvolution extraction through the same path. ExecuteFindCompounds is the central
 * route: it may clear earlier results, refresh device delays, number new compounds after the
 * highest existing ones, run the algorithm inside an FX data creation session, and hand the
 * results to ProcessFindCompoundResults. That method adds the overall chromatogram, then each
 * compound with its key chromatogram and FX data, and sets flags and highlight state.
 * ExtractProteinCpdsFromMzSpectra deconvolutes each selected spectrum and routes it through
 * ExtractCpdsFromDeconvSpectrum into that same route. Progress is split into nested
 * LimitProgressTracker spans, and the shared CancelCommandIndicator is polled between stages so
 * that a cancel returns early with whatever has been produced so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Configuration;
using Agilent.MassSpectrometry.DataAnalysis.Algorithms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Base class for all algorithm wrappers that find compounds, yields a list of FoundCompound data object
    /// </summary>
    public abstract class FindCpdCommandBase : QualCommandBase
    {
        // The following field is used to collect all the analysis where All Ions point doesnt exist at par with Formula Source needed for SamplePurity computation.
        protected List<string> FileWOAllIons = new List<string>();

        // The following field is used to determine all ions sample purity will be calculated or not
        protected bool FormulaSourceSupportAllIons = true;

        #region Constructor
        /// <summary>
        /// Inialize the command
        /// </summary>
        protected FindCpdCommandBase(AppManager appManager)
            : base(appManager)
        {
        }
        #endregion

        #region protected methods

        /// <summary>
        /// Runs one compound-finding algorithm over one analysis and returns the compound data
        /// items it creates. Progress is split as 0–10 for setup, 10–90 for the algorithm and
        /// 90–100 for building items. The finally block reports completion on every exit, including
        /// the early cancel returns, which give an empty list.
        /// </summary>
        protected List<DataItem> ExecuteFindCompounds(IFindCompounds findCpd, IFindCompoundsParameters findParams, 
            int dataSourceId, bool unhighlightOtherItems, DataItem sourceDataItem, bool clearResultsIfNeeded, LimitProgressTracker taskProgress, ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceVerbose, Tm.Start);
            try
            {
                taskProgress.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

                // The analysis resolved here supplies the data access, name and business manager
                // used by every later step.
                Analysis analysis = GetAnalysis(dataSourceId);

                // clear result if needed
                IPSetResultsOption findCompoundsOptions = null;
                // One algorithm class reads its results options from the ParamKeyMFEResultsOptions
                // key, and all others use ParamKeyFindCompoundsOptions. Either lookup may give
                // null, which ClearAnaysisResultsIfNeeded treats as do not clear.
                if (findCpd is FindCpdsMassHunter)
                {
                    findCompoundsOptions = m_AppManager[QualDAMethod.ParamKeyMFEResultsOptions] as IPSetResultsOption;
                }
                else
                    findCompoundsOptions = m_AppManager[QualDAMethod.ParamKeyFindCompoundsOptions] as IPSetResultsOption;
                // ExtractProteinCpdsFromMzSpectra passes true only until its first successful
                // spectrum, so later spectra add to the results of earlier ones instead of wiping
                // them.
                if (clearResultsIfNeeded)
                {
                    ClearAnaysisResultsIfNeeded(analysis, taskProgress, 0, findCpd, findCompoundsOptions, actions);
                }
                
                // Formula based analysis needs the device delays when sample purity is computed.
                FindCpdsByFormula formulaSearch = findCpd as FindCpdsByFormula;
                if (formulaSearch != null)
                {
                    IPSetSamplePurity psetSamplePurity = m_AppManager[QualDAMethod.ParamKeySamplePurity] as IPSetSamplePurity;
                    // Device delays are refreshed only for a formula search, and only when the
                    // sample purity set exists and has ComputeSamplePurity switched on.
                    if (psetSamplePurity != null && psetSamplePurity.ComputeSamplePurity == true)
                    {
                        UpdateDeviceDelaysForAnalysis(analysis, actions);
                    }
                }

                // Cancel is checked after each stage, so a cancel requested during clearing or the
                // delay update returns before any numbering or algorithm work.
                if (CancelCommandIndicator.Cancel) return new List<DataItem>();

                // Load the DataAccess and get the next available CompoundNumber
                int nextCompoundNumber = 1;
                int nextGroupNumber = 1;
                // Both counters start at 1 and GetNextCompoundNumbers only raises them, so new
                // compounds are numbered after the highest compound and group numbers already
                // present in this analysis.
                GetNextCompoundNumbers(analysis, ref nextCompoundNumber, ref nextGroupNumber);
                
                if (CancelCommandIndicator.Cancel) return new List<DataItem>();
                // Setup owns the first 10 percent; the sub-tracker below is built over the 10 to
                // 90 span for the algorithm's own progress.
                taskProgress.ReportProgress(ProgressStage.Execution, 10, new QualUserMessage(QualMessage.ExecutingFindCompounds));
                // Get a sub-task of the current task to work within
                LimitProgressTracker limitedProgress = new LimitProgressTracker(m_AppManager, taskProgress, ProgressCategory.Execution, 10, 90);
                // Execute find compounds on an analysis
                IFindCpdResults findCpdResults = ExecuteExternalFindCpdAlgo(findCpd, findParams, analysis, nextCompoundNumber, nextGroupNumber, limitedProgress);

                // Done with usage of Algorithm release object so that CLR can release the memory it is holding on to
                findCpd = null;

                // if this experiment used GenerateLibrarySpectra feature and we need this to support
                // any IDAScore-filtered XICs from downstream actions.
                FindCpdsManualMsMsParameters manMsMsParams = findParams as FindCpdsManualMsMsParameters;
                // Only manual MS/MS parameters with GenerateLibrarySpectra set get a synthetic
                // library hit on every returned compound.
                if (manMsMsParams != null)
                { 
                    if (manMsMsParams.FindCpdsPSet.GenerateLibrarySpectra)
                    {
                        foreach (ICpdResult cpd in findCpdResults.CpdResultList)
                        {
                            ManufactureIDHit(cpd);
                        }
                    }
                }

                if (CancelCommandIndicator.Cancel) return new List<DataItem>();
                taskProgress.ReportProgress(ProgressStage.Execution, 90, new QualUserMessage(QualMessage.PreparingResults));

                // An error message does not stop processing, because the results are still turned
                // into data items below. Two known formula messages are recorded in the command's
                // fields instead of being shown, and any other text is queued as a user message.
                if (!String.IsNullOrEmpty(findCpdResults.ErrorMessage))
                {
                    if (findCpdResults.ErrorMessage == FindCpdsByFormula.s_FormulaSourceNotSupported)
                    {
                        // Nothing in this class sets the flag back to true, so once one analysis
                        // reports the source as unsupported it stays false for the rest of this
                        // command instance's life.
                        FormulaSourceSupportAllIons = false;
                    }
                    else
                        if (findCpdResults.ErrorMessage == FindCpdsByFormula.s_NotAllIonsFile)
                        {
                            // Each analysis whose file lacks All Ions data adds its data file
                            // name. The list keeps duplicates if the same file is reported more
                            // than once.
                            FileWOAllIons.Add(analysis.DataAccess.DataFileName);
                        }
                        else
                        {
                            System.Text.StringBuilder messageStrBuilder = new System.Text.StringBuilder();
                            messageStrBuilder.Append(findCpdResults.ErrorMessage);
                            // Prefix_0 takes the algorithm's raw error text as its single
                            // argument.
                            IUserMessage userMessage = new QualUserMessage(QualMessage.Prefix_0, messageStrBuilder.ToString());                           
                            actions.AddUserMessage(userMessage);
                        }
                }

                // The last tracker is built over the 90 to 100 span of the same task and category,
                // so the last stretch of progress covers turning the results into data items.
                return ProcessFindCompoundResults(analysis, findCpdResults, unhighlightOtherItems, sourceDataItem, findCompoundsOptions, findParams,
                    new LimitProgressTracker(taskProgress.AppManager, taskProgress, taskProgress.ProgressCategory, 90, 100), actions);
            }
            finally
            {
                // Runs on every exit path, including exceptions and the early cancel returns, so
                // the task is always reported finished.
                taskProgress.ReportProgress(ProgressStage.Finish, 100, new QualUserMessage(QualMessage.OperationComplete));
                Trace.WriteLineIf(Ts.TraceVerbose, Tm.Finish);
            }
        }

        /// <summary>
        /// In some cases we need to supply IDAScore-filtered XIC data to downstream apps, even for compounds that
        /// were not present in library. In those cases we can manufacture a fake set of "search results" to provide.
        /// This can go away when chemstation gets to the point of having its own local library and can provide its
        /// own library search.
        /// </summary>
        /// <param name="cpdResult"></param>
        private void ManufactureIDHit(ICpdResult cpdResult)
        {
            // Builds a single best hit with match factor 100 from the compound's own name, CAS id,
            // polarity, data file name and significant ion m/z. Downstream consumers then see the
            // compound as having a search result even when it has no library match.
            ICompound returnedCompound = cpdResult.Compound;
            // Get frag voltage and CE
            QualFXData fxData = cpdResult.FxDataList[0] as QualFXData;
            // Only the first FX data entry supplies the MS scan type, and the casts expect it to
            // be a QualFXData with a MassSpecDescription.
            MassSpecDescription msSpecDesc = fxData.Description as MassSpecDescription;
            SpectralLibrarySearchResult res = new SpectralLibrarySearchResult();
            ISpectralLibrarySearchHit hit = new SpectralLibrarySearchHit();
            hit.Best = true;
            hit.CasId = returnedCompound.CasId;
            hit.CompoundName = returnedCompound.CompoundName;
            hit.IonPolarity = returnedCompound.IonPolarity;
            hit.LibraryPath = returnedCompound.DataFileName;
            hit.MSScanType = msSpecDesc.MSDetails.MSScanType;
            // An empty formula and -1 for molecular weight and retention time mark the values the
            // synthetic hit does not carry.
            hit.Formula = string.Empty;
            hit.MolecularWeight = -1;
            hit.RetentionTime = -1;
            hit.MatchFactor = 100;
            hit.MzOfInterest = returnedCompound.SignificantIonMz;
            (hit as SpectralLibrarySearchHit).SetXArray(new double[] { 0 });
            (hit as SpectralLibrarySearchHit).SetYArray(new float [] { 0});
            // The hit, with its one-point zero spectrum, goes into a new search result that is
            // appended to the compound's result list next to any results it already has.
            res.Add(hit);
            returnedCompound.ResultList.Add(res);
        }

        /// <summary>
        /// Fills the parameters and wires up cancelling and progress, then runs the algorithm and
        /// returns its raw results. The algorithm builds FX data through the app manager inside a
        /// creation session, and the finally block ends that session even when FindCompounds
        /// throws.
        /// </summary>
        private IFindCpdResults ExecuteExternalFindCpdAlgo(IFindCompounds findCpd, IFindCompoundsParameters findParams, Analysis analysis, int nextCompoundNumber, int nextGroupNumber, LimitProgressTracker limitedTracker)
        {
            IManageMemory memoryManager = m_AppManager;
            // The session is tied to this analysis's business manager and must be paired with the
            // EndFXDataListCreationSession call in the finally block.
            memoryManager.StartFXDataListCreationSession(analysis.DataBusinessManager);
            try
            {
                IFindCpdResults findCpdResults = null;
                // Data access, file name and the first compound and group numbers are written onto
                // the caller's parameter object, so that object carries this analysis's values
                // after the call.
                findParams.DataAccess = analysis.DataAccess;
                findParams.AnalysisFileName = analysis.Name;
                findCpd.FXDataCoreListCreator = memoryManager as ICreateFXDataList;
                findParams.FirstCompoundNumber = nextCompoundNumber;
                findParams.FirstGroupNumber = nextGroupNumber;
                AlgorithmProgressTracker algoProgTracker = null;
                // A data access that can be interrupted gets a fresh indicator with Cancel false,
                // so a cancel left over from earlier work does not stop reading. This indicator is
                // separate from the command's cancel.
                IInterruptAlgorithm interruptAlgo = analysis.DataAccess as IInterruptAlgorithm;
                if (interruptAlgo != null)
                {
                    interruptAlgo.CancelIndicator = new CancelIndicator();
                    interruptAlgo.CancelIndicator.Cancel = false;
                }
                // The algorithm, by contrast, shares the command's CancelCommandIndicator, so the
                // checks in ExecuteFindCompounds and those inside the algorithm see the same
                // cancel state.
                interruptAlgo = findCpd as IInterruptAlgorithm;
                if (interruptAlgo != null)
                {
                    interruptAlgo.CancelIndicator = this.CancelCommandIndicator;
                    // The algorithm tracker is given the absolute start and end percent of the
                    // limited tracker's span, which is 10 and 90 when called from
                    // ExecuteFindCompounds.
                    algoProgTracker = new AlgorithmProgressTracker(m_AppManager, interruptAlgo, limitedTracker.GetStartPercentWithinLimits(), limitedTracker.GetEndPercentWithinLimits());
                }
                findCpdResults = findCpd.FindCompounds(findParams);
                if (algoProgTracker != null)
                {
                    algoProgTracker.StopTrackingProgress();
                }
                return findCpdResults;
            }
            finally
            {
                memoryManager.EndFXDataListCreationSession();
            }
        }

        /// <summary>
        /// Deletes earlier find-compounds results for the analysis only when an options set is
        /// supplied and its ClearOldResults is true. A null options set is traced as an error and
        /// treated as do not clear. The given percent is reported unchanged with the deleting
        /// message.
        /// </summary>
        protected void ClearAnaysisResultsIfNeeded(Analysis analysis, ProgressTracker taskProgress, int currentProgressPercent, IFindCompounds algo, IPSetResultsOption findCompoundsOptions, ActionItemCollection actions)
        {
            bool clearOldResults = false;
            if (findCompoundsOptions == null)
            {
                Trace.WriteLineIf(Ts.TraceError, "pSetfindcompunds is null, ignoring options");
            }
            else
            {
                clearOldResults = findCompoundsOptions.ClearOldResults;
            }

            if (clearOldResults)
            {
                taskProgress.ReportProgress(ProgressStage.Execution, currentProgressPercent, new QualUserMessage(QualMessage.DeletingPreviousResults));
                ClearFindCpdResults(analysis, actions);
            }
        }

        /// <summary>
        /// Queries every compound item of this analysis and raises each ref counter to one past the
        /// highest number found, counting only compounds that have that attribute set. For example,
        /// compounds numbered 3 and 7 with no group numbers give a compound counter of 8 and leave
        /// the group counter at its incoming value. With no compounds at all, the compound counter
        /// is reset to 1 and the group counter is left as passed in.
        /// </summary>
        private void GetNextCompoundNumbers(Analysis analysis, ref int nextCompoundNumber, ref int nextGroupNumber)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.ClearConditions();
            // The two conditions match items whose type is Compound and whose DataSourceID equals
            // this analysis's id.
            queryBuilder.AddCondition(DataItemXMLAttrs.Type, CompareOptions.Equal, ItemType.Compound);
            queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysis.DataSourceID);

            DataItem[] compoundItems = m_DataHierarchy.QueryForDataItems(queryBuilder);

            if (compoundItems.Length > 0)
            {
                for (int i = 0; i < compoundItems.Length; ++i)
                {
                    ICompound compound = compoundItems[i].DataObj as ICompound;
                    // Compounds without an assigned CompoundNumber are skipped, so they never
                    // raise the counter; the same rule applies to group numbers below.
                    if (((IResultAttributes)compound).HasValue(ResultAttribute.CompoundNumber) && compound.CompoundNumber >= nextCompoundNumber)
                    {
                        nextCompoundNumber = compound.CompoundNumber + 1;
                    }
                    if (((IResultAttributes)compound).HasValue(ResultAttribute.GroupNumber) && compound.GroupNumber >= nextGroupNumber)
                    {
                        nextGroupNumber = compound.GroupNumber + 1;
                    }
                }
            }
            else
            {
                nextCompoundNumber = 1;
            }
        }        

        /// <summary>
        /// Turns the algorithm results into data items. The overall chromatogram comes first; then,
        /// for each compound, the compound item, its key chromatogram and its FX data items,
        /// followed by flags and peak-label correlation. Only the compound items are returned. Null
        /// results give null, and a null compound list gives an empty list after the overall
        /// chromatogram has been added.
        /// </summary>
        private List<DataItem> ProcessFindCompoundResults(Analysis analysis, IFindCpdResults results, bool unhighlightOtherItems, 
            DataItem sourceDataItem, IPSetResultsOption findCompoundsOptions, IFindCompoundsParameters findParams, LimitProgressTracker progress, ActionItemCollection actions)
        {
            if (results == null)
                return null;

            List<DataItem> allDataItems = new List<DataItem>();

            // add TCC as first action
            this.AddTCC(analysis, results, unhighlightOtherItems, actions);

            if (results.CpdResultList == null)
                return allDataItems;
            int numFoundCompounds = results.CpdResultList.Count;

            // mhParams is non-null only for that one parameter type, and it decides below whether
            // adding the key chromatogram depends on ExtractECC.
            FindCpdsMassHunterParameters mhParams = findParams as FindCpdsMassHunterParameters;
            for (int idxCpd = 0; idxCpd < numFoundCompounds; ++idxCpd)
            {
                // Update progress, but only within the 90-100 portion of the progress tracker, since other work may be done after this
                ICompound returnedCompound = results.CpdResultList[idxCpd].Compound;

                List<DataItem> allCompoundDataItems = new List<DataItem>();  // should include all fxdata and chromatogram

                // A cancel returns the compound items created so far and skips the final
                // correlation pass.
                if (CancelCommandIndicator.Cancel) return allDataItems;

                ReportProgressEvery3Seconds(progress, numFoundCompounds, idxCpd);

                // add compound item
                DataItem foundCompoundsItem = CreateNewDataItem(analysis.DataSourceID, ItemType.Compound, ItemGroup.FoundPeaks,
                    true, CheckMarkStatus.Unchecked, returnedCompound, unhighlightOtherItems, actions);
                allDataItems.Add(foundCompoundsItem);
                // Only the first compound is created with the caller's unhighlightOtherItems, so
                // later compounds do not unhighlight the ones just added.
                unhighlightOtherItems = false;  // just the first compund if unhighlightOtherItems
                // set the source item and source sub ids
                if (sourceDataItem != null)
                {
                    // This source item is provisional, because AddKeyChromatogram overwrites it
                    // with the key chromatogram's id when one exists.
                    foundCompoundsItem.SetSourceItemId(sourceDataItem.ItemID, actions);
                    // Don't set SourceSubId here, since there is no correspond ICpdMSMSDetails yet
                }

                // All FXData (XICs and/or MS/MS) from this found compound gets flags set
                allCompoundDataItems.Add(foundCompoundsItem);

                // Add the Key Chromatogram if it exists
                DataItem keyChromDataItem = null;

                // For those parameters a key chromatogram is added only when ExtractECC is on. Any
                // other parameter type always tries, and AddKeyChromatogram returns null when the
                // result has no key chromatogram.
                if (mhParams != null)
                {
                    if (mhParams.ProcessingParameters.ExtractECC)
                    {
                        keyChromDataItem = AddKeyChromatogram(results.CpdResultList[idxCpd], foundCompoundsItem, analysis, actions);
                        
                        if (keyChromDataItem != null)
                            allCompoundDataItems.Add(keyChromDataItem);
                    }
                }
                else
                {
                    keyChromDataItem = AddKeyChromatogram(results.CpdResultList[idxCpd], foundCompoundsItem, analysis, actions);
                    
                    if (keyChromDataItem != null)
                        allCompoundDataItems.Add(keyChromDataItem);
                }
                // Then add the Key Chrom FXData
                ProcessCpdFXData(results.CpdResultList[idxCpd], foundCompoundsItem, analysis, allCompoundDataItems, actions);

                // set FlagCommand and HasSearchResult data item attribute
                SetCpdResultsFlags(idxCpd > 0, allCompoundDataItems, findCompoundsOptions, actions);

                // correlate flag command between compound chromatogram and ChromPeakLabel
                CorrelateCompoundChromByPkLabel(foundCompoundsItem, actions);
            }

            // correlate flag command between compound chromatogram and accurate mz
            DataItem[] foundCompounds = QueryAnalysisCompounds(m_AppManager, analysis);
            // After all compounds are added, each compound item that QueryAnalysisCompounds
            // returns for this analysis has its FX data correlated with its compound label.
            foreach (DataItem item in foundCompounds)
                SetCpdFXDataWithCpdlabel(item, actions);
            return allDataItems;
        }

        /// <summary>
        /// Reports progress only when strictly more than 3 seconds have passed since the tracker's
        /// last report. The percent is the middle of the compound's equal share: with 4 compounds
        /// onePerc is 25, so index 2 reports 2*25+12 = 62.
        /// </summary>
        private static void ReportProgressEvery3Seconds(LimitProgressTracker progress, int numOfCompounds, int idxCpd)
        {
            TimeSpan span = DateTime.Now.Subtract(progress.LastProgressReportTime);
            int onePerc = 100 / numOfCompounds;
            if (span.CompareTo(new TimeSpan(0, 0, 3))>0)
            {
                progress.ReportProgress(ProgressStage.Execution, idxCpd * onePerc + onePerc / 2, new QualUserMessage(QualMessage.Adding_0_of_1_foundCompounds, idxCpd + 1, numOfCompounds));
            }
        }

        /// <summary>
        /// Marks every item of one compound as a find-compounds result, then unhighlights them
        /// unless HighlightAll is set; the options set must be non-null. The caller passes idxCpd
        /// &gt; 0 as firstFoundCpdData, so highlighting is removed for the second and later
        /// compounds and the first keeps its highlight.
        /// </summary>
        private void SetCpdResultsFlags(bool firstFoundCpdData, List<DataItem> allCompoundDataItems, IPSetResultsOption findCompoundsOptions, ActionItemCollection actions)
        {
            bool highlightAll = findCompoundsOptions.HighlightAll;
            for (int i = 0; i < allCompoundDataItems.Count; i++)
            {
                DataItem compundDataItem = allCompoundDataItems[i];
                compundDataItem.SetFindCompoundResult(true, actions); // sets flag and compoundnumber
                if (!highlightAll)
                {
                    if (firstFoundCpdData)
                    {
                        SetHighlightState(compundDataItem, false, actions);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a data item for each FX data entry of a compound. QualFXData entries go through
        /// AddQualFXData under the compound and keep its source ids, and any other FX data goes
        /// through AddCompoundFXData. Each new item is appended to allCompoundDataItems so that it
        /// later receives the compound flags.
        /// </summary>
        private void ProcessCpdFXData(ICpdResult cpdResult, DataItem foundCompoundsItem, Analysis analysis, List<DataItem> allCompoundDataItems, ActionItemCollection actions)
        {
            if (cpdResult.FxDataList == null)
                return;
            // The cast expects a QualFXDataList, because its per-index plot preferences are passed
            // to AddQualFXData.
            QualFXDataList fxList = cpdResult.FxDataList as QualFXDataList;
            for (int j = 0; j < fxList.Count; ++j)
            {
                DataItem fxDataItem = null;

                // add fxData
                IFXData fxdata = fxList[j];
                QualFXData msms = fxdata as QualFXData;
                if (msms != null)
                {
                    // add chromatograms
                    fxDataItem = AddQualFXData(msms, fxList.GetPlotPreferences(j), foundCompoundsItem.ItemID, 
                        analysis.DataSourceID, ItemGroup.FoundPeaks, foundCompoundsItem.SourceItemId, foundCompoundsItem.SourceSubId, false, actions);
                }
                else
                {
                    // Add compound fxData
                    fxDataItem = AddCompoundFXData(fxdata, foundCompoundsItem, actions);
                }
                allCompoundDataItems.Add(fxDataItem);
                // Clearing the slot drops the result list's reference to this entry, so the result
                // list no longer holds its FX data afterwards.
                cpdResult.FxDataList[j] = null;  // Allow it to be garbage collected
            }
        }

        /// <summary>
        /// Returns the index of the first item whose DataObj is the very same instance as
        /// DataObject, or -1 for a null list or no match; Equals overrides are not consulted.
        /// </summary>
        private int FindReferencingDataItem(List<DataItem> dataItemList, object DataObject)
        {
            if (dataItemList == null)
                return -1;
            for (int i = 0; i < dataItemList.Count; ++i)
            {
                if (ReferenceEquals(dataItemList[i].DataObj, DataObject))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Adds the result's key chromatogram, if there is one, under the compound item with its
        /// peaks labelled first, and returns it, or null when there is none. The compound's source
        /// item becomes this chromatogram, and its source sub id becomes the peak key when that key
        /// is positive. The chromatogram is annotated when MS/MS details exist for the compound.
        /// </summary>
        private DataItem AddKeyChromatogram(ICpdResult cpdResult, DataItem foundCompoundsItem, Analysis analysis, ActionItemCollection actions)
        {
            DataItem keyChromDataItem = null;
            // add transition chrom
            if (cpdResult.KeyChromatogram != null)
            {
                // label chromatogram peaks
                analysis.DataBusinessManager.LabelChromPeakList(cpdResult.KeyChromatogram);

                keyChromDataItem = AddChromatogram(cpdResult.KeyChromatogram, foundCompoundsItem.ItemID, analysis.DataSourceID, ItemGroup.FoundPeaks, false, actions);
                keyChromDataItem.SetFindCompoundResult(true, actions);  // sets flag and compoundnumber

                // This replaces any source item id the caller set from sourceDataItem.
                foundCompoundsItem.SetSourceItemId(keyChromDataItem.ItemID, actions);

                // A peak key of 0 or less leaves the source sub id as it was.
                if (cpdResult.PeakKey > 0)
                {
                    foundCompoundsItem.SetSourceSubId(cpdResult.PeakKey, actions);
                }

                ICpdMSMSDetails cpdMSMsDetails = m_AppManager.GetCpdMSMSDetails(foundCompoundsItem);
                if (cpdMSMsDetails != null)
                {
                    m_AppManager.AnnotateChromMS2(analysis.DataBusinessManager.DataAccessObject, keyChromDataItem, cpdMSMsDetails, actions);
                }
            }

            return keyChromDataItem;
        }

        /// <summary>
        /// Adds only the first of the overall chromatograms, with its peaks labelled, as an
        /// ungrouped chromatogram item flagged as a find-compounds result. A null or empty list
        /// adds nothing. The caller's unhighlightOtherItems applies to this item too.
        /// </summary>
        private void AddTCC(Analysis analysis, IFindCpdResults results, bool unhighlightOtherItems, ActionItemCollection actions)
        {
            if (results.OverallChromatograms != null)
            {
                ICoreList<IChromatogram> chromList = results.OverallChromatograms;
                if (chromList.Count > 0)
                {
                    IChromatogram chrom = chromList[0];

                    // label chromatogram peaks
                    analysis.DataBusinessManager.LabelChromPeakList(chrom);

                    // TotalChromatogram
                    DataItem chromItem = AddNewChromatogram(
                        analysis.DataSourceID,
                        chrom,
                        ItemGroup.NoGroup,
                        unhighlightOtherItems,
                        actions);

                    chromItem.SetFindCompoundResult(true, actions);
                }
            }
        }

        /// <summary>
        /// Extracts protein compounds using the selected spectra (a scan or a profile spectrum)
        /// for each selected spectrum, an algorithm is instantiated, run, and members are created
        /// </summary>
        /// <param name="selectedSpectra">The selected spectra.</param>
        /// <param name="numOfCpdsFound">The number of protein compounds extracted.</param>
        protected void ExtractProteinCpdsFromMzSpectra(DataItem[] selectedSpectra, ref int numOfCpdsFound, LimitProgressTracker progressTracker, ActionItemCollection actions)
        {
            // An empty selection returns before numOfCpdsFound is reset, so the caller's value is
            // kept.
            if (selectedSpectra.Length <= 0)
                return;
            if (CancelCommandIndicator.Cancel) return;
            // The deconvolution parameter set must be present. Its maximum entropy choice decides
            // both the progress split and whether ion set info is collected.
            bool isMaximumEntropy = 
                (m_AppManager[QualDAMethod.ParamKeyDeconvolution] as PSetDeconvolution).DeconvolutionAlgorithm == DeconvolutionAlgorithmType.MaximumEntropy;
            // Each spectrum gets an equal integer share; with 3 spectra onePercent is 33.
            int onePercent = 100 / selectedSpectra.Length;
            int percentFinished = 0;
            // Only the first successful extraction may clear earlier results; the flag turns false
            // after it.
            bool clearPrevResultsIfNeeded = true;
            bool bypassClearResultsForFirstSpectrum = true; // Ensures the bypass of Clear summary data during deconv for the first Analysis.
            numOfCpdsFound = 0;
            // Within a share, deconvolution takes nine tenths for maximum entropy and three
            // quarters otherwise. With onePercent 33 that is 297/10 = 29 or 99/4 = 24, and the
            // rest of the share goes to extraction.
            int deconvolutePercent = isMaximumEntropy ? (9 * onePercent) / 10 : (3 * onePercent) / 4;
            for (int i = 0; i < selectedSpectra.Length; i++)
            {
                // Reports a point a quarter of the way into this spectrum's share before
                // deconvolution starts.
                progressTracker.ReportProgress(ProgressStage.Execution, percentFinished + (onePercent/4), new QualUserMessage(QualMessage.Deconvoluting_0_of_1_spectra_3, i + 1, selectedSpectra.Length, selectedSpectra[i].Description));
                LimitProgressTracker limitTracker1 = new LimitProgressTracker(m_AppManager, progressTracker, ProgressCategory.Execution, percentFinished, percentFinished + deconvolutePercent );
                // A list is created only for maximum entropy, and the same list is passed to both
                // deconvolution and compound extraction.
                List < ProteinCpdInfo > peakModelingIonSetInfo = isMaximumEntropy? new List<ProteinCpdInfo>()  : null; 
                // The bypass flag is passed by ref, so DeconvoluteMzSpectrum can change it for the
                // spectra that follow.
                DataItem diDeconvolutedSpectrum = DeconvoluteMzSpectrum(selectedSpectra[i], ref bypassClearResultsForFirstSpectrum, limitTracker1, actions, peakModelingIonSetInfo);
                // A spectrum with no deconvoluted result adds nothing and leaves percentFinished
                // unchanged, so the next spectrum starts from the same point.
                if (diDeconvolutedSpectrum != null)
                {
                    percentFinished = percentFinished + deconvolutePercent ;
                    if (CancelCommandIndicator.Cancel) return;

                    Analysis analysis = GetAnalysis(selectedSpectra[i].DataSourceID);
                    // Extraction covers the span from the end of deconvolution to the end of this
                    // spectrum's share, for example 29 to 33 for the first of three maximum
                    // entropy spectra.
                    List<DataItem> extractedCompounds = ExtractCpdsFromDeconvSpectrum(actions, analysis,
                        diDeconvolutedSpectrum, clearPrevResultsIfNeeded, new LimitProgressTracker(m_AppManager, progressTracker, progressTracker.ProgressCategory, percentFinished, ((i * onePercent) + onePercent))
                        , peakModelingIonSetInfo);
                    // The static setting read from the application configuration decides whether
                    // the average-mass symbols are drawn.
                    if (ShowAverageMasslabelAndDiamond)
                        CalculateAverageMassForHighResData(actions, diDeconvolutedSpectrum, analysis, extractedCompounds);

                    numOfCpdsFound = numOfCpdsFound + extractedCompounds.Count;
                    clearPrevResultsIfNeeded = false;
                    if (CancelCommandIndicator.Cancel) return;

                    // Setting the value to the share boundary closes the gap left by the integer
                    // split, for example moving from 29 to 33.
                    percentFinished = (i * onePercent) + onePercent;
                }
            }
        }

        /// <summary>
        /// Reads the ShowAverageMassLabelAndDiamond app setting. A missing key is traced and gives
        /// true; otherwise the value is parsed with Convert.ToBoolean, which accepts only true or
        /// false in any letter case and throws on other text.
        /// </summary>
        static bool Get_ShowAverageMasslabelAndDiamond_Flag()
        {
            string s_averageMassLabelAndDiamondFlag = "ShowAverageMassLabelAndDiamond";
            string s_flag = ConfigurationManager.AppSettings[s_averageMassLabelAndDiamondFlag];
            bool toggleFlag = true;
            if (s_flag == null)
            {
                Trace.WriteLine(s_averageMassLabelAndDiamondFlag+" not found in config file , using hardcode default :true");
            }
            else
            {
                toggleFlag = Convert.ToBoolean(s_flag);
                Trace.WriteLineIf(Ts.TraceInfo,s_averageMassLabelAndDiamondFlag+"=" + toggleFlag);
            }
            return toggleFlag;
        }
        /// <summary>
        /// For high-resolution instruments, puts a filled red triangle on the deconvoluted spectrum
        /// at each extracted compound's mass, at the spectrum's highest y within 1.5 of that mass.
        /// The triangle is labelled with the mass when no peak in the spectrum's peak list has
        /// exactly that center. The symbol list is stored under the precursor key of the spectrum's
        /// plot preferences. For other instruments an empty list is stored.
        /// </summary>
        protected static void CalculateAverageMassForHighResData(ActionItemCollection actions, DataItem diDeconvolutedSpectrum, Analysis analysis, List<DataItem> generatedCompound)
        {
            bool isHighResolutionData = analysis.DataBusinessManager.IsHiResolutionInstrument();
            List<IPlotSymbol> symbols = new List<IPlotSymbol>();
            if (isHighResolutionData)
            {
               double margin = 1.5;      // in amu       

               MassSpectrum massSpectrum = diDeconvolutedSpectrum.InnerDataObject as MassSpectrum;
               IPeakList totalPeakList = massSpectrum.PeakList;
               for (int peakIndex = 0; peakIndex < generatedCompound.Count; peakIndex++)  
               {
                   ICompound compound = generatedCompound[peakIndex].InnerDataObject as ICompound;
                   double center = compound.Mass;
                   // FindYMaxInXRange receives the mass and the 1.5 margin, so the symbol sits at
                   // the tallest point near the compound's mass.
                   double yMax = massSpectrum.FindYMaxInXRange(compound.Mass, margin);
                   IPlotSymbol aPlotSymbol = new PlotSymbol();
                   aPlotSymbol.Color = System.Drawing.Color.Red;
                   aPlotSymbol.Symbol = AnnotationSymbol.Triangle35;
                   aPlotSymbol.SymbolCentered = false;
                   aPlotSymbol.SymbolFillled = true;
                   aPlotSymbol.KeepVisibleY = true;
                   aPlotSymbol.XCoordinate = center;
                   aPlotSymbol.YCoordinate = yMax; 

                   bool bExistedInMassList = false;
                   foreach (IPeak aPeak in totalPeakList)
                   {
                       // This is exact floating-point equality, so only a peak whose center equals
                       // the mass exactly suppresses the label.
                       if (aPeak.CenterX == center )
                       {
                           bExistedInMassList = true;
                           break;
                       }
                   }

                   if (!bExistedInMassList)
                   {
                       StringBuilder builder = new StringBuilder();
                       // Two decimals: a mass of 15234.567 gives the label 15234.57.
                       builder.AppendFormat("{0:F2}", center);
                       aPlotSymbol.Label = builder.ToString();
                   }

                   symbols.Add(aPlotSymbol);
               }
            }

            // The plot preference change sits between StartDataItemUpdate and EndDataItemUpdate so
            // that it is recorded as an update of the spectrum item in the action collection.
            DataActionItem action = actions.StartDataItemUpdate(DataAction.Update, diDeconvolutedSpectrum);

            IPlotPreferences plotPreferences = diDeconvolutedSpectrum.DisplayPreferences as IPlotPreferences;
            plotPreferences.SetPlotSymbolList(PlotPreferences.KeyPlotSymbol_Precursors, symbols);

            actions.EndDataItemUpdate(action);
        }

        /// <summary>
        /// Runs the protein compound finder on one deconvoluted spectrum item and sends it through
        /// ExecuteFindCompounds, with the deconvoluted item as source and no unhighlighting. Peak
        /// finder parameters come from the business manager for the deconvoluted spectrum. The
        /// integrator algorithm and parameter set are the ones selected for spectra, with the
        /// parameters adapted by GetIntegratorParamsForMaxEnt.
        /// </summary>
        protected List<DataItem> ExtractCpdsFromDeconvSpectrum(ActionItemCollection actions, Analysis analysis,
            DataItem diDeconvolutedSpectrum, bool clearPrevResultsIfNeeded,
            LimitProgressTracker progressTracker, List<ProteinCpdInfo> peakModelingIonSetInfo = null)
        {
            IMassSpectrum deconvSpec = diDeconvolutedSpectrum.InnerDataObject as IMassSpectrum;
            // The raw spectrum is the inner spectrum of the deconvoluted item's parent in the data
            // hierarchy.
            IMassSpectrum spectrum = this.m_DataHierarchy.GetDataItem(diDeconvolutedSpectrum.ParentID).InnerDataObject as IMassSpectrum;
             // A TOF raw spectrum is zero-filled in place before it is handed to the algorithm.
             if( (spectrum as ITofSpectrum) !=null)
                    ((ITofSpectrum)spectrum).ZeroFill ();

            FindCpdsProteinParameters findParams = new FindCpdsProteinParameters();
            findParams.AnalysisFileName = analysis.AbbreviatedName;
            findParams.DataAccess = analysis.DataBusinessManager.DataAccessObject;
            findParams.DeconvolutionParameters = m_AppManager[QualDAMethod.ParamKeyDeconvolution] as PSetDeconvolution;
            findParams.DeconvolutedSpectrum = deconvSpec;
            findParams.RawSpectrum = spectrum;
            findParams.PeakModelingIonSetInfo = peakModelingIonSetInfo;

            IFindPeaks findPeaksAlgo = null;
            IFindPeaksParameters findPeaksparams = null;
            analysis.DataBusinessManager.GetPeakFinderFrorMassSpectrum(deconvSpec, ref findPeaksAlgo, ref findPeaksparams);
            // When the peak finder parameters are not FindPeaksMSParameters, the as cast stores
            // null.
            findParams.MSPeakFinderParameters = findPeaksparams as FindPeaksMSParameters;

            IFindCompounds findCompoundsAlgo = new FindCpdsProtein();
            IPSetPeakFind peakFindPSet = 
                analysis.DataBusinessManager.GetSelectedIntegratorParamSet(QualDataType.Spectrum);

            // get integrator algorithm , this is ready to be given to FEC-->PeakModelingFromSpectra
            findParams.IntegratorAlgorithm = analysis.DataBusinessManager.GetSelectedIntegrator(QualDataType.Spectrum);
            findParams.IntegratorParameters = GetIntegratorParamsForMaxEnt(
                peakFindPSet, analysis.DataBusinessManager.DataAccessObject, spectrum);

            return ExecuteFindCompounds(findCompoundsAlgo, findParams,
                analysis.DataSourceID, false, diDeconvolutedSpectrum, clearPrevResultsIfNeeded, progressTracker, actions);
        }

        /// <summary>
        /// Builds integrator parameters restricted to the raw spectrum's acquisition time ranges,
        /// using the targeted MS/MS chromatographic peak filter set to keep one peak and to filter
        /// on width. Returns null when the raw spectrum or the peak filter set is missing.
        /// Otherwise the parameter object matches the type of the integrator set, with MS/MS
        /// chromatogram parameters as the fallback.
        /// </summary>
        private IFindPeaksParameters GetIntegratorParamsForMaxEnt(IPSetPeakFind peakFindPSet, IDataAccess dataAccess, IMassSpectrum rawSpectrum)
        {
            IFindPeaksParameters integratorParams = null;
            if (rawSpectrum == null)
                return null;
            RangeCollection ranges = rawSpectrum.Description.AcqTimeRanges.Clone();
            PSetTimeRangeCollection psetTimeRange = new PSetTimeRangeCollection();
            IPSetRangeCollection setOfRanges = psetTimeRange;
            setOfRanges.Ranges = ranges;
            setOfRanges.UseRanges = true;
            IPSetPeakFilter peakFilterParams = m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_ChromPeakFilters] as IPSetPeakFilter;
            if (peakFilterParams == null)
                return null;
            peakFilterParams.MaximumPeakCount = 1;
            // OR-ing in the Width flag keeps whatever filter flags were already set and adds width
            // filtering.
            peakFilterParams.PeakFilter = peakFilterParams.PeakFilter | PeakFilterType.Width;
            
            // Set integrator type
            if (peakFindPSet is IPSetRTEIntegrator)
            {
                integratorParams = new FindPeaksGeneralChromParameters
                {
                    PeakFinderParameters = peakFindPSet as IPSetRTEIntegrator,
                    PeakFilterParameters = peakFilterParams,
                    TimeRangeRestrictions = psetTimeRange,
                };
            }
            else if (peakFindPSet is IPSetChemStationIntegratorSettings)
            {
                integratorParams = new FindPeaksChemStationIntegratorParameters
                {
                    IntegratorSettings = peakFindPSet as IPSetChemStationIntegratorSettings,
                    PeakFilterParameters = peakFilterParams,
                    TimeRangeRestrictions = psetTimeRange,
                };
            }
            else if (peakFindPSet is IPSetGenieIntegrator)
            {
                // This integrator type receives its settings, filter and time ranges through an
                // interface object instead of an object initializer.
                IGenieFindPeaksParameters genieParams = new GenieFindPeaksParameters();
                genieParams.Parameters = peakFindPSet as IPSetGenieIntegrator;
                genieParams.Filter = peakFilterParams as IPSetPeakFilter;
                genieParams.TimeRangeRestrictions = psetTimeRange;
                integratorParams = genieParams;
            }
            else if (peakFindPSet is IPSetCoreAgile)
            {  // CoreAgileFindPeaks
                // The Agile branch is built with the time ranges computed above.
                integratorParams = SetAgileIntegratorParams(dataAccess, psetTimeRange);
            }
            else
            {
                // Any integrator set type not matched above gets MS/MS chromatogram parameters,
                // which carry only the filter and the time ranges.
                integratorParams = new FindPeaksMsMsChromParameters
                {
                    PeakFilterParameters = peakFilterParams,
                    TimeRangeRestrictions = psetTimeRange,
                };
            }
            return integratorParams;
        }

        /// <summary>
        /// Creates CoreAgileParameters with the optional time-range restriction, the targeted MS/MS
        /// peak filter and the Agile integrator settings from the app manager. The settings'
        /// TimeSegments receive the start time of each segment from the data access; for example,
        /// segments 0–2 and 2–5 give the list 0, 2.
        /// </summary>
        protected IFindPeaksParameters SetAgileIntegratorParams(IDataAccess dataAccess, IPSetRangeCollection psetTimeRange)
        { 
            IFindPeaksParameters integratorParams = new CoreAgileParameters();
            ICoreAgileFindPeaksParameters baseIntegratorParams = integratorParams as ICoreAgileFindPeaksParameters;
            // A null range collection leaves the time restriction as the new parameter object
            // created it.
            if (psetTimeRange != null)
                baseIntegratorParams.TimeRangeRestrictions = psetTimeRange;
            baseIntegratorParams.Filter = m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_ChromPeakFilters] as IPSetPeakFilter;

            RangeCollection segments = dataAccess.GetTimeSegmentRanges();

            double[] segmentStarts = new double[segments.Count];
            for (int i = 0; i < segments.Count; i++)
            {
                IRange r = segments[i];
                segmentStarts[i] = r.Start;
            }
            // The segment starts are moved into a CoreList, the type that TimeSegments is assigned
            // below.
            CoreList<double> coreList = new CoreList<double>();

            foreach (double d in segmentStarts)
            {
                double obj = (double)d;
                coreList.Add(obj);
            }

            baseIntegratorParams.AgileIntegratorSettings = m_AppManager[QualDAMethod.ParamKeyAgileIntegrator] as IPSetCoreAgile;
            baseIntegratorParams.AgileIntegratorSettings.TimeSegments = coreList;

            return integratorParams;
        }        

        /// <summary>
        /// Groups items by DataSourceID and keeps input order within each list; an empty input
        /// gives an empty dictionary.
        /// </summary>
        private Dictionary<int,List<DataItem>> CreateLitsOfDataPerAnalysisID(List<DataItem> totalDataItems)
        {
            // build lists of dataitems in their respected analysis , key : DataSourceID
            Dictionary<int, List<DataItem>> analysisIDToDataItem = new Dictionary<int, List<DataItem>>();
            for (int i = 0; i < totalDataItems.Count; i++)
            {
                DataItem dataItem = totalDataItems[i];
                if (!analysisIDToDataItem.ContainsKey(dataItem.DataSourceID))
                {
                    analysisIDToDataItem.Add(dataItem.DataSourceID, new List<DataItem>());

                }
                analysisIDToDataItem[dataItem.DataSourceID].Add(dataItem);

            }
            return analysisIDToDataItem;

        }

        /// <summary>
        /// Collects each item's DataObj as IFXData in order, and throws with the item's description
        /// as soon as one is not FX data, so no partial list is returned.
        /// </summary>
        private List<IFXData>  CreateFXDataListFromDataItemList(List<DataItem> dataItemList)
        {
            List<IFXData> fxDataList = new List<IFXData>();

            for (int i = 0; i < dataItemList.Count; i++)
            {
                IFXData fxData = dataItemList[i].DataObj as IFXData;
                if (fxData == null)
                {
                    throw new Exception("fxdata null for " + dataItemList[i].Description);
                }
                fxDataList.Add(fxData);

            }
            return fxDataList ;

        }

        /// <summary>
        /// Counts distinct DataSourceID values among the selected nodes; for example, sources 1, 2,
        /// 1 give 2.
        /// </summary>
        protected int   FindTotalAnalysisCount(DataItem [] selectednodes)
        {
            List<int> analysisIds = new List<int>();
            for (int i = 0; i < selectednodes.Length; i++)
	        {
                if (!analysisIds.Contains(selectednodes[i].DataSourceID))
                {
                    analysisIds.Add(selectednodes[i].DataSourceID);
                }

	        }
            return analysisIds.Count ;
        }
        /// <summary>
        /// Returns, in selection order, the selected items of the first analysis not yet listed in
        /// processedAnalysisIds, and adds that analysis id to the list. Repeated calls go through
        /// the analyses one at a time. For sources 1, 2, 1, the first call gives both items of 1
        /// and the second gives the item of 2. Once every analysis is processed, it returns an
        /// empty array and leaves the list unchanged.
        /// </summary>
        protected DataItem[] GetDataItemOfSameAnalysis(DataItem[] selectednodes, ref List<int> processedAnalysisIds)
        {
            List<DataItem> dataItemsOfOneAnalysis = new List<DataItem>();
            int analysisId = -1;
            // Get list DataItems from any one Analysis,preferred the first Analysis
            for (int i = 0; i < selectednodes.Length; i++)
            {
                int tempAnalysisId = selectednodes[i].DataSourceID;
                if (!processedAnalysisIds.Contains(tempAnalysisId))
                {
                    if (dataItemsOfOneAnalysis.Count == 0)
                    {
                        dataItemsOfOneAnalysis.Add(selectednodes[i]);
                        analysisId = selectednodes[i].DataSourceID;
                    }
                    else if (analysisId == selectednodes[i].DataSourceID)
                    {
                        dataItemsOfOneAnalysis.Add(selectednodes[i]);
                    }

                }
            }
            // update processed analysisIds list for future 
            if (analysisId != -1)
            {
                processedAnalysisIds.Add(analysisId);
            }
            return dataItemsOfOneAnalysis.ToArray();

        }

        #endregion
        /// <summary>
        /// Evaluated once during static initialization of the class, so the configuration value is
        /// read a single time per process; as a public static field it can still be assigned later.
        /// </summary>
        public static bool ShowAverageMasslabelAndDiamond = Get_ShowAverageMasslabelAndDiamond_Flag();

	}
}
