/*
 * Turns chromatogram peaks into peak-spectrum data items, and for spectrum items assigns charge
 * states or searches a compound database, recording changes in an ActionItemCollection. Both
 * extraction methods run in two phases. First they optionally delete earlier peak spectra of the
 * source chromatogram and walk its peaks, collecting SpectrumCreationHelper records while
 * reporting progress and polling CancelCommandIndicator. Then they add each record as a new item
 * and align the highlight of the new spectrum, its source chromatogram and the source peak. In
 * ExtractPeakSpectra, UV traces asked for a non-UV spectrum must first pass
 * IsUVSpectrumAvailableForDetector.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// helper methods for peak spectra creation
    /// </summary>
    public abstract partial class QualCommandBase :CommandBase ,IQualCommand
    {
        /// <summary>
        /// Returns true only when the chromatogram's data source is an IAcqDataSource whose device
        /// is a multi-wavelength or variable-wavelength detector; any other source type or device
        /// type yields false.
        /// </summary>
        protected static bool IsOtherUVChromatogram(IChromDescription chromDescription)
        {
            IAcqDataSource acqDataSource = chromDescription.DataSource as IAcqDataSource;
            if (acqDataSource == null)//not an acq file
            {
                return false;
            }
            switch (acqDataSource.DeviceType)
            {
                case DeviceType.MultiWavelengthDetector:
                case DeviceType.VariableWavelengthDetector:
                    return true;
                default:
                    break;
            }
            return false;
        }
        ///<summary>
        /// Returns true if UV spectrum is available for the device which acquired the selectedItem
        ///</summary>
        /// <param name="analysis">Analysis </param>
        /// <param name="chrom">Chromatogram item under consideration</param>
        /// <param name="devDesc">Message identifying the device</param>
        /// <returns>true if UV is availble</returns>
        protected static bool IsUVSpectrumAvailableForDetector(Analysis analysis, IChromatogram chrom, out string devDesc)
        {
            // devDesc stays empty when any early check below fails, so a caller can tell "no
            // device identified" apart from "device identified but without UV spectra".
            devDesc = string.Empty;
            if (analysis == null || analysis.DataAccess == null || chrom == null)
                return false;
            // Only UV chromatograms are looked up; an MS or other trace returns false with an
            // empty devDesc.
            if (!ChromDescription.IsUVChromatogram(chrom.Description))
                return false;
            IBDAFileInformation bdFile = analysis.DataAccess.FileInformation;
            if (bdFile == null) return false;
            ChromDescription desc = chrom.Description as ChromDescription;
            AcqDataSource acqDataSource = desc.DataSource as AcqDataSource;
            // The device is identified through the concrete AcqDataSource type; a source of any
            // other type returns false with devDesc still empty.
            if (acqDataSource == null) return false;
            // The file's UV device table is scanned row by row; a row matches when its Name equals
            // DeviceName and its OrdinalNumber equals DeviceNumber. For example a source named
            // "UV" with number 2 matches a row with Name "UV" and OrdinalNumber "2", and devDesc
            // becomes "UV2".
            System.Data.DataTable dTable = bdFile.GetDeviceTable(StoredDataType.UVData);
            {
                string device = string.Empty;
                string index = string.Empty;

                for (int i = 0; i < dTable.Rows.Count; i++)
                {
                    device = string.Empty;
                    index = string.Empty;
                    device = dTable.Rows[i]["Name"].ToString();
                    index = dTable.Rows[i]["OrdinalNumber"].ToString();
                    // Convert.ToInt32 throws on OrdinalNumber text that is not an integer; the
                    // first matching row ends the scan with true.
                    if (acqDataSource.DeviceName == device && acqDataSource.DeviceNumber == Convert.ToInt32(index))
                    {
                        devDesc = acqDataSource.DeviceName + acqDataSource.DeviceNumber;
                        return true;
                    }
                }
            }
            // No row matched, so the device is known but stored no UV spectra; devDesc is still
            // filled for the caller's message while the result is false.
            devDesc = acqDataSource.DeviceName + acqDataSource.DeviceNumber;
            return false;
        }
        /// <summary>
        /// extracts peak spectra
        /// </summary>
        /// <param name="selectedItems"></param>
        /// <param name="typeOfSpectrum"></param>
        /// <param name="clearPreviousResults">clears out the previous results</param>
        /// <param name="useOnlyHighlightedPeaks">whether to use only highlighted peaks or not</param>
        /// <param name="unhighlightOthers">if true when new item added unhighlights other items</param>
        /// <param name="progressTracker"></param>
        /// <param name="startPercent"></param>
        /// <param name="endPercent"></param>
        /// <param name="actions">valid set of actions</param>
        /// <returns>newly generated spectra</returns>
        protected List<DataItem> ExtractPeakSpectra(DataItem[] selectedItems, SpecType typeOfSpectrum,
            bool clearPreviousResults, bool useOnlyHighlightedPeaks, ref bool unhighlightOthers, ProgressTracker progressTracker,
            int startPercent, int endPercent, ActionItemCollection actions)
        {
            //validations
            List<DataItem> retDataItem = new List<DataItem>();
            // Collects the chromatograms that pass every check below; only these are extracted
            // from.
            List<DataItem> filteredItem = new List<DataItem>();
            // Holds DeviceName+DeviceNumber keys of detectors already reported as lacking UV
            // spectra, so each such device produces one user message however many of its traces
            // are selected.
            List<string> devNames = new List<string>(); //List to hold devices for which UV spectra not available
            // Items whose description or data source is null are dropped without a message.
            foreach (DataItem item in selectedItems)
            {
                IChromatogram chrom = item.InnerDataObject as IChromatogram;
                if (chrom.Description != null && chrom.Description.DataSource != null)
                {
                    //BOE Bug 8023 to avoid spectra craetion from other virtual UV traces.
                    if (typeOfSpectrum != SpecType.UV && ChromDescription.IsUVChromatogram(chrom.Description))
                    {
                        // When a non-UV spectrum type is requested from a UV trace, the trace is
                        // kept only if its detector stored UV spectral data; a trace whose source
                        // is not an AcqDataSource is dropped.
                        AcqDataSource acqDataSource = chrom.Description.DataSource as AcqDataSource;
                        if (acqDataSource == null)
                            continue;
                        //If there is more than one trace in the dominant wave length then generating empty spectra without below condition.
                        if (devNames.Contains(acqDataSource.DeviceName + acqDataSource.DeviceNumber))
                            continue;
                        string devDesc = string.Empty;
                        Analysis analysis = GetAnalysis(item.DataSourceID);
                        // On failure the message goes to GeneratedActions, not to the actions
                        // argument, and the device key is remembered so later traces of the same
                        // detector go straight to continue.
                        if (IsUVSpectrumAvailableForDetector(analysis, chrom, out devDesc) == false)
                        {
                            IUserMessage message = new QualUserMessage(QualMessage.Device_0_DoesNot_HaveUVSpectralData, devDesc);
                            GeneratedActions.AddUserMessage(message);
                            if (devDesc != string.Empty)
                                devNames.Add(devDesc);
                            continue;
                        }
                    }
                    // Only items whose qualitative data type is known and not MsTic are kept;
                    // other scan data types, thin spectra included, pass.
                    QualDataType type = AppHelper.GetQualDataType(item);
                    //for scan data extracting peak spectra for v thin data(ThinSpec) is allowed 
                    if (type != QualDataType.Unknown && type != QualDataType.MsTic)
                    {
                        filteredItem.Add(item);
                    }
                }
            }
            DataItem[] validDataItemForPeakExtraction = filteredItem.ToArray();
            // When nothing survives filtering, a "not supported" message is added to actions and
            // an empty list returned, before any background check, progress report or deletion.
            if (validDataItemForPeakExtraction.Length == 0)
            {
                QualUserMessage message = new QualUserMessage(QualMessage.PeakSPectrumExtract_NOT_SUPPORTED);
                actions.AddUserMessage(message);
                return retDataItem;
            }

            // Runs once for the whole filtered set before any extraction; GetBackGroundSpectra is
            // called per item only after this.
            EnsureBackgroudPresentFromPeakExtraction(QualDataType.Unknown, validDataItemForPeakExtraction);

            //do the basic sanity on data items
            if (progressTracker != null)
            {
                progressTracker.ReportProgress(ProgressStage.AnalysisCommand, startPercent,
                    new QualUserMessage(QualMessage.ExtractingPeakSpectra));
                // Marks the task cancellable; the loops below poll CancelCommandIndicator.Cancel
                // between items and between peaks.
                progressTracker.CanCancelTask = true;
            }
            // Spectra are collected here first and added to the data hierarchy only after all
            // peaks are processed, so the hierarchy is not changed inside the peak loops.
            List<SpectrumCreationHelper> resultsFromCreation = new List<SpectrumCreationHelper>();
            //extract stuff
            {
                DataItemQueryBuilder dataItemQueryBuilder = new DataItemQueryBuilder();
                for (int i = 0; i < validDataItemForPeakExtraction.Length; i++)
                {
                    DataItem dataItem = validDataItemForPeakExtraction[i];
                    // A cancel seen at the start of an item returns an empty list and discards
                    // spectra collected from earlier items; deletions already made for earlier
                    // items are not undone here.
                    if (CancelCommandIndicator.Cancel)
                    {
                        return retDataItem;
                    }
                    //clearing the previous results
                    if (clearPreviousResults == true)
                    {
                        // The same query builder is reused for every item, so its conditions are
                        // cleared first; the query matches peak-spectrum items against this
                        // chromatogram's ID, and those are deleted before new ones are made.
                        dataItemQueryBuilder.ClearConditions();
                        dataItemQueryBuilder.AddCondition(DataItemXMLAttrs.ItemId, CompareOptions.Matches, dataItem.ItemID);
                        dataItemQueryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Matches, ItemGroup.PeakSpectrum);
                        DataItem[] generatedFromItems = m_DataHierarchy.QueryForDataItems(dataItemQueryBuilder);
                        DeleteNodes(generatedFromItems, actions, false);
                    }
                    IChromatogram chromatogram = (dataItem.InnerDataObject as IChromatogram);
                    //get all the peaks here
                    IPeakList peakList = chromatogram.PeakList;
                    // A chromatogram with no peak list or no peaks contributes nothing, yet its
                    // earlier peak spectra were already deleted above when clearPreviousResults is
                    // true.
                    if (peakList == null || (peakList.Count < 1))
                        continue; //to next dataItem
                    //the following displays progress for each chromatogram 
                    Analysis analysis = GetAnalysis(dataItem.DataSourceID);
                    AppBusinessManager businessManager = analysis.DataBusinessManager;
                    IMassSpectrum[] backgrounds = GetBackGroundSpectra(analysis.DataSourceID);
                    // Splits startPercent to endPercent evenly across the items with integer
                    // division. For example with 10 to 90 and 4 items, item 1 gets 10 + 80/4 = 30
                    // to 10 + 160/4 = 50. The clamp keeps the last item's end within endPercent.
                    int startPercentForCurrentDataItem = (startPercent) + ((i * (endPercent - startPercent)) / validDataItemForPeakExtraction.Length);
                    int endPercentForCurrentDataItem = (startPercent) + (((i + 1) * (endPercent - startPercent)) / validDataItemForPeakExtraction.Length);
                    if (endPercentForCurrentDataItem > endPercent)
                        endPercentForCurrentDataItem = endPercent;
                    int numPeaks = peakList.Count;
                    // Memory is freed once per chromatogram, before its peaks, only when the
                    // application is not conserving memory, MS data is stored in memory, and there
                    // are more than 50 peaks.
                    if (!m_AppManager.ConserveMemory)
                    {
                        if (businessManager.DataAccessObject.DesiredMSStorageTypeToUse == DesiredMSStorageType.InMemory
                        || businessManager.DataAccessObject.DesiredMSStorageTypeToUse == DesiredMSStorageType.InMemoryFv)
                        {
                            if (numPeaks > 50) //minimize high memory calls
                            {
                                ((IManageMemory)m_AppManager).MakeMemoryAvailable(m_AppManager.HighMemoryThreshold);
                            }
                        }
                    }
                    for (int p = 0; p < numPeaks; p++)
                    {
                        IPeak peak = peakList[p];
                        if (this.CancelCommandIndicator.Cancel)
                        {
                            break;
                        }
                        // With useOnlyHighlightedPeaks false every peak is used; otherwise only
                        // highlighted ones are, while progress still divides by the full peak
                        // count.
                        if ((!useOnlyHighlightedPeaks) || peak.Highlighted)
                        {
                            if (progressTracker != null)
                            {
                                // Splits the item's percent range over its peaks and reports the
                                // midpoint. For example with the range 30 to 50 and 3 peaks, peak
                                // 0 gets 30 to 30 + 20/3 = 36 and reports 30 + 6/2 = 33; the
                                // message shows peak p+1 of numPeaks.
                                int startPercentForCurrentPeak = startPercentForCurrentDataItem + ((p * (endPercentForCurrentDataItem - startPercentForCurrentDataItem)) / numPeaks);
                                int endPercentForCurrentPeak = startPercentForCurrentDataItem + (((p + 1) * (endPercentForCurrentDataItem - startPercentForCurrentDataItem)) / numPeaks);
                                if (endPercentForCurrentPeak > endPercentForCurrentDataItem)
                                    endPercentForCurrentPeak = endPercentForCurrentDataItem;
                                progressTracker.ReportProgress(ProgressStage.AnalysisCommand, startPercentForCurrentPeak + (endPercentForCurrentPeak - startPercentForCurrentPeak) / 2,
                                    new QualUserMessage(QualMessage.ExtractingPeakSpectraForChorm_0_1_of_2,
                                    dataItem.Description, (p + 1), numPeaks));
                            }
                            // One peak can yield several spectra or none; each becomes its own
                            // record tagged with the analysis's data source, the source
                            // chromatogram's ID, the peak ID and the peak's highlight state, which
                            // the second phase uses to parent and highlight the new item.
                            ISpectrum[] retPeakSpectra = businessManager.ExtractPeakSpectrum(chromatogram, peak, typeOfSpectrum, backgrounds);
                            for (int j = 0; j < retPeakSpectra.Length; j++)
                            {
                                SpectrumCreationHelper spectrumHelper = new SpectrumCreationHelper();
                                spectrumHelper.PeakSpectrum = new QualFXData(retPeakSpectra[j], ItemGroup.PeakSpectrum, businessManager, m_AppManager);
                                spectrumHelper.DataSourceID = analysis.DataSourceID;
                                spectrumHelper.SourceItemId = dataItem.ItemID;
                                spectrumHelper.SourceSubId = peak.ID;
                                spectrumHelper.HighlightState = peak.Highlighted;
                                resultsFromCreation.Add(spectrumHelper);
                            }
                        }// if np type break
                    }//foreach peak
                    // A cancel inside the peak loop only breaks out here, so spectra collected so
                    // far are still added below.
                    if (this.CancelCommandIndicator.Cancel == true)
                    {
                        break;//manage resources
                    }
                }//for each dataItem
            }//extraction process

            // Second phase: each record becomes a new peak-spectrum item under its source
            // chromatogram, then highlights are aligned.
            foreach (SpectrumCreationHelper spectrumHelper in resultsFromCreation)
            {
                DataItem newItem = AddNewSpectrum(spectrumHelper.DataSourceID, spectrumHelper.PeakSpectrum.RealFXData as ISpectrum,
                    ItemGroup.PeakSpectrum, spectrumHelper.SourceItemId, spectrumHelper.SourceSubId, unhighlightOthers, actions);
                // Only the first added spectrum receives the caller's unhighlightOthers;
                // afterwards it is false, and as a ref parameter the caller also sees false once
                // any spectrum has been added. With nothing added the caller's value is unchanged.
                unhighlightOthers = false;
                retDataItem.Add(newItem);
                //set the highlight
                DataItem generatedFromItem = this.m_DataHierarchy.GetDataItem(spectrumHelper.SourceItemId);
                // The source chromatogram is turned on if it is not highlighted; it is never
                // turned off here.
                if (generatedFromItem.Highlighted == false)
                {
                    SetHighlightState(generatedFromItem, true, actions);
                }
                // The new item's highlight follows its peak: turned on when the peak was
                // highlighted and the item is not yet, otherwise explicitly turned off.
                if (spectrumHelper.HighlightState)
                {
                    if (newItem.Highlighted == false)
                    {
                        SetHighlightState(newItem, true, actions);
                    }
                }
                else
                {
                    SetHighlightState(newItem, false, actions);
                }
                // A single-entry change list, filled in place, sets the source peak's highlight to
                // the state recorded at extraction; it runs once per spectrum, so a peak with
                // several spectra gets the same change repeatedly.
                ItemStateChange[] deltas = new ItemStateChange[1];
                deltas[0].itemId = spectrumHelper.SourceSubId;
                deltas[0].newState = spectrumHelper.HighlightState;
                this.HighlightPeaks(generatedFromItem.ItemID, deltas, false, actions);
            }
            return retDataItem;
        }

        /// <summary>
        /// extracts MS peak spectra from sepcific peaks of other UV chromatogram items
        /// </summary>
        /// <param name="uvChromatogramItem">UV chromatogram whose peaks are used</param>
        /// <param name="msChromatogramItem">MS chromatogram the spectra are extracted from</param>
        /// <param name="useOnlyHighlightedPeaks">whether to use only highlighted peaks or not</param>
        /// <param name="clearPreviousResults">clears out the previous results</param>
        /// <param name="unhighlightOthers">if true when new item added unhighlights other items</param>
        /// <param name="progressTracker"></param>
        /// <param name="startPercent"></param>
        /// <param name="endPercent"></param>
        /// <param name="actions">valid set of actions</param>
        /// <returns>newly generated spectra</returns>
        protected List<DataItem> ExtractMSPeakSpectraFromUV(DataItem uvChromatogramItem, DataItem msChromatogramItem,
            bool clearPreviousResults, bool useOnlyHighlightedPeaks, ref bool unhighlightOthers, ProgressTracker progressTracker,
            int startPercent, int endPercent, ActionItemCollection actions)
        {
            // Peaks come from the UV chromatogram and spectra from the MS chromatogram, but
            // results are parented to the UV item and use the UV analysis's data source, business
            // manager and backgrounds.
            List<DataItem> retDataItem = new List<DataItem>();
            // Background checks apply to the MS chromatogram,
            // because that is where the spectra come from.
            DataItem[] validDataItemForPeakExtraction = new DataItem[] { msChromatogramItem };
            EnsureBackgroudPresentFromPeakExtraction(QualDataType.Unknown, validDataItemForPeakExtraction);

            //do the basic sanity on data items
            if (progressTracker != null)
            {
                progressTracker.ReportProgress(ProgressStage.AnalysisCommand, startPercent,
                    new QualUserMessage(QualMessage.ExtractingPeakSpectra));
                progressTracker.CanCancelTask = true;
            }
            // Cancel is checked once before any deletion; after that it is checked only per peak.
            if (CancelCommandIndicator.Cancel)
            {
                return retDataItem;
            }
            //clearing the previous results
            if (clearPreviousResults == true)
            {
                {
                    DataItemQueryBuilder dataItemQueryBuilder = new DataItemQueryBuilder();
                    dataItemQueryBuilder.ClearConditions();
                    // Deletion targets spectra generated from the UV item. New spectra are
                    // parented to the UV item, which is set as SourceItemId below.
                    dataItemQueryBuilder.AddCondition(DataItemXMLAttrs.ItemId, CompareOptions.Matches, uvChromatogramItem.ItemID);
                    dataItemQueryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Matches, ItemGroup.PeakSpectrum);
                    DataItem[] generatedFromItems = m_DataHierarchy.QueryForDataItems(dataItemQueryBuilder);
                    DeleteNodes(generatedFromItems, actions, false);
                }
            }
            // A UV chromatogram without peaks returns an empty list after any earlier spectra were
            // already deleted.
            IChromatogram chromatogram = (uvChromatogramItem.InnerDataObject as IChromatogram);
            //get all the peaks here
            IPeakList peakList = chromatogram.PeakList;
            if (peakList == null || peakList.Count < 1)
                return retDataItem;
            Analysis analysisUV = GetAnalysis(uvChromatogramItem.DataSourceID);
            AppBusinessManager businessManager = analysisUV.DataBusinessManager;
            // Backgrounds come from the UV item's data source, while the background check above
            // was run on the MS item.
            IMassSpectrum[] backgrounds = GetBackGroundSpectra(analysisUV.DataSourceID);
            List<SpectrumCreationHelper> resultsFromCreation = new List<SpectrumCreationHelper>();
            //extract 
            int numPeaks = peakList.Count;
            if (!m_AppManager.ConserveMemory)
            {
                if (businessManager.DataAccessObject.DesiredMSStorageTypeToUse == DesiredMSStorageType.InMemory
                || businessManager.DataAccessObject.DesiredMSStorageTypeToUse == DesiredMSStorageType.InMemoryFv)
                {
                    if (numPeaks > 50) //minimize high memory calls
                    {
                        ((IManageMemory)m_AppManager).MakeMemoryAvailable(m_AppManager.HighMemoryThreshold);
                    }
                }
            }
            for (int p = 0; p < numPeaks; p++)
            {
                IPeak peak = peakList[p];
                if (this.CancelCommandIndicator.Cancel)
                {
                    break;
                }
                if ((!useOnlyHighlightedPeaks) || peak.Highlighted)
                {
                    if (progressTracker != null)
                    {
                        // With one source chromatogram the whole startPercent to endPercent range
                        // is split over its peaks. For example with 0 to 100 and 8 peaks, peak 3
                        // gets 37 to 50 and reports 37 + 13/2 = 43.
                        int startPercentForCurrentPeak = startPercent + ((p * (endPercent - startPercent)) / numPeaks);
                        int endPercentForCurrentPeak = startPercent + (((p + 1) * (endPercent - startPercent)) / numPeaks);
                        if (endPercentForCurrentPeak > endPercent)
                            endPercentForCurrentPeak = endPercent;
                        progressTracker.ReportProgress(ProgressStage.AnalysisCommand, startPercentForCurrentPeak + (endPercentForCurrentPeak - startPercentForCurrentPeak) / 2,
                            new QualUserMessage(QualMessage.ExtractingPeakSpectraForChorm_0_1_of_2, uvChromatogramItem.Description, (p + 1), numPeaks));
                    }
                    IChromatogram msChromatogram = (msChromatogramItem.InnerDataObject as IChromatogram);
                    ISpectrum[] extractedSpectra = businessManager.ExtractMSSpectrumFromUVPeak(chromatogram, peak, msChromatogram, backgrounds);
                    foreach (ISpectrum extractedSpectrum in extractedSpectra)
                    {
                        // Spectra with no peak list or an empty one are skipped, so a UV peak with
                        // no MS peaks in its spectrum adds no item.
                        if (extractedSpectrum.PeakList == null || extractedSpectrum.PeakList.Count == 0)
                            continue;
                        SpectrumCreationHelper spectrumHelper = new SpectrumCreationHelper();
                        spectrumHelper.PeakSpectrum = new QualFXData(extractedSpectrum, ItemGroup.PeakSpectrum, businessManager, m_AppManager);
                        spectrumHelper.DataSourceID = analysisUV.DataSourceID;
                        spectrumHelper.SourceItemId = uvChromatogramItem.ItemID;
                        spectrumHelper.SourceSubId = peak.ID;
                        spectrumHelper.HighlightState = peak.Highlighted;
                        resultsFromCreation.Add(spectrumHelper);
                    }
                }
                // Breaking here keeps the spectra already collected; they are still added below.
                if (this.CancelCommandIndicator.Cancel == true)
                {
                    break; //manage resources
                }
            }
            //extraction process

            foreach (SpectrumCreationHelper spectrumHelper in resultsFromCreation)
            {
                // Same second phase as in ExtractPeakSpectra: add the item, pass unhighlightOthers
                // only to the first, then align chromatogram, spectrum and peak highlights; the
                // chromatogram here is always the UV item.
                DataItem newItem = AddNewSpectrum(spectrumHelper.DataSourceID, spectrumHelper.PeakSpectrum.RealFXData as ISpectrum,
                    ItemGroup.PeakSpectrum, spectrumHelper.SourceItemId, spectrumHelper.SourceSubId, unhighlightOthers, actions);
                unhighlightOthers = false;
                retDataItem.Add(newItem);
                //set the highlight
                DataItem generatedFromItem = this.m_DataHierarchy.GetDataItem(spectrumHelper.SourceItemId);
                if (generatedFromItem.Highlighted == false)
                {
                    SetHighlightState(generatedFromItem, true, actions);
                }
                if (spectrumHelper.HighlightState)
                {
                    if (newItem.Highlighted == false)
                    {
                        SetHighlightState(newItem, true, actions);
                    }
                }
                else
                {
                    SetHighlightState(newItem, false, actions);
                }
                ItemStateChange[] deltas = new ItemStateChange[1];
                deltas[0].itemId = spectrumHelper.SourceSubId;
                deltas[0].newState = spectrumHelper.HighlightState;
                this.HighlightPeaks(generatedFromItem.ItemID, deltas, false, actions);
            }
            return retDataItem;
        }

        /// <summary>
        /// Each charge-state assignment is bracketed by StartDataItemUpdate and EndDataItemUpdate
        /// so the change is recorded in actions for that item; the update is opened before
        /// AssignChargeState modifies the spectrum. Items run in array order with no cancel check.
        /// </summary>
        protected void AssignChargeStates(DataItem[] spectrumItems, ActionItemCollection actions)
        {
            for (int i = 0; i < spectrumItems.Length; i++)
            {
                DataItem spectrumItem = spectrumItems[i];
                Analysis analysis = GetAnalysis(spectrumItem.DataSourceID);
                DataActionItem actionItem =
                    actions.StartDataItemUpdate(DataAction.AddChargeStates, spectrumItem);
                analysis.DataBusinessManager.AssignChargeState(spectrumItem.InnerDataObject as ISpectrum);
                actions.EndDataItemUpdate(actionItem);
            }
        }
        protected void SearchMassInCpdDatabase(DataItem spectrumItem, double[] massToCharge, string cpdDbSearchkey, ActionItemCollection actions)
        {
            // The search object is created per call; when it supports interruption it shares the
            // command's cancel indicator and gets a progress tracker over 0 to 100, which is
            // stopped at the end.
            ICpdDatabase cpdDatabase = new CpdDatabase();
            AlgorithmProgressTracker progress = null;
            IInterruptAlgorithm algInterrput = cpdDatabase as IInterruptAlgorithm;
            if (algInterrput != null)
            {
                algInterrput.CancelIndicator = this.CancelCommandIndicator;
                progress = new AlgorithmProgressTracker(m_AppManager, algInterrput, 0, 100);
            }

            // Search settings are read from the application's parameter sets, with the search set
            // chosen by cpdDbSearchkey, while charge-state parameters come from the analysis
            // owning the spectrum.
            IMassSpectrum massSpectrum = spectrumItem.InnerDataObject as IMassSpectrum;
            ICpdDbSearchResults cpdDbSearchResults = cpdDatabase.SearchPeak(massSpectrum, massToCharge,
                m_AppManager[QualDAMethod.ParamKeyCpdDBLocation] as IPSetCpdDatabase,
                m_AppManager[cpdDbSearchkey] as IPSetCpdDbSearch,
                m_AppManager[QualDAMethod.ParamKeyIdScoring] as IPSetIdentityScoring,
                m_AppManager[QualDAMethod.ParamKeyProbablePosSpecies] as IPSetProbableSpecies,
                m_AppManager[QualDAMethod.ParamKeyProbableNegSpecies] as IPSetProbableSpecies,
                this.GetAnalysis(spectrumItem.DataSourceID).DataBusinessManager.GetAppropriateChargeStateParameters(massSpectrum),
                m_AppManager[QualDAMethod.ParamKeyTofPeakFinder] as IPSetTofPeakFinder);
            // The update is opened after the search, so only the change to the result list is
            // bracketed.
            DataActionItem actionItem = actions.StartDataItemUpdate(DataAction.SearchCpdDatabase, spectrumItem);
            //adding results safely 
            ICpdDbSearchResults oldCpdDbSearchResults = massSpectrum.ResultList.ResultOfType(typeof(ICpdDbSearchResults)) as ICpdDbSearchResults;
            // With no earlier compound search result on the spectrum, the new result object is
            // attached as it is.
            if (oldCpdDbSearchResults == null)
                massSpectrum.ResultList.Add(cpdDbSearchResults);
            else//remove duplicate peaks
            {
                // Otherwise new hit lists are merged into the existing result: each old hit list
                // whose m/z is within 0.05 ppm of a new one is removed, then the new one appended.
                // For example new 500.00001 against old 500.0 gives 1e6 * 0.00001 / 500 = 0.02 ppm
                // and replaces it, while 500.0001 gives 0.2 ppm and both stay. Entries appended
                // for earlier new hit lists are in the same list and can be replaced by a later
                // close one.
                for (int c = 0; c < cpdDbSearchResults.Count; c++)
                {
                    ICpdDbSearchHitList newHitList = cpdDbSearchResults[c];
                    double newMeasured = newHitList.Mz;
                    for (int o = 0; o < oldCpdDbSearchResults.Count; o++)
                    {
                        double oldMeasured = oldCpdDbSearchResults[o].Mz;
                        double diffInParts = 1e6 * (newMeasured - oldMeasured) / (oldMeasured);
                        if (Math.Abs(diffInParts) <= 0.05)//to account for wider tolerance in Cpd Db search tolerance of 20 ppm
                        {
                            oldCpdDbSearchResults.RemoveAt(o);
                            // RemoveAt shifts later entries down, so setting o to -1 restarts the
                            // scan at index 0 after the loop increment and no close match is
                            // skipped.
                            o = -1;
                        }
                    }
                    oldCpdDbSearchResults.Add(newHitList);
                }
                // The existing result object was edited in place rather than re-added, so the
                // result list is told it changed.
                massSpectrum.ResultList.ItemHasChanged(oldCpdDbSearchResults);
            }
            actions.EndDataItemUpdate(actionItem);
            // The spectrum is flagged as needing a save, recorded in actions, after the update
            // bracket is closed.
            this.m_DataHierarchy.SetSaveNeeded(spectrumItem, true, actions);
            if (progress != null)
            {
                progress.StopTrackingProgress();
            }
        }
    }
   
}
