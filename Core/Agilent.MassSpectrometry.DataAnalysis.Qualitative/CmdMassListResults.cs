using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using AppLogic.Resources;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A method in the tree with ClassType QualMassListResults.  Perform to invoke.  
    /// This class must always be the same across versions for it to work in the method.  
    /// It may call methods from a child class of AppManager, but the methods must also be the same across versions.
    /// </summary>
    [CommandClass(CommandNames.CmdMassListResults)]
    public class CmdMassListResults : QualCommandBase
    {
        #region fields
        private int[] m_analysisIds;
        private IUserMessage m_MFGUserMessage;
        #endregion

        #region Static methods
        /// <summary>
        /// The algorithm is applicable for all data except some cases where we don't have a PeakFindable instrument
        /// In the future this might be extended
        /// </summary>
        /// <param name="dataFile">the data to check if algorithm can be applied</param>
        /// <returns>boolean value indicating if algorithm is appliable for current analysis context</returns>
        public static bool IsAlgorithmApplicableForData(IDataAccess dataFile)
        { // copied from DeconvolutionMethodBase
            // Only the listed device types are accepted; any other device type, including an
            // unknown one, is rejected.
            switch (dataFile.FileInformation.MSScanFileInformation.DeviceType)
            {
                case DeviceType.QqqMs:
                case DeviceType.QTofMs:
                case DeviceType.QToFMs:
                case DeviceType.IonTrapMs:
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="analysisIds">These are the analysis IDs that get passed in. Typically they are selected from a menu</param>
        public CmdMassListResults(AppManager appManager, int[] analysisIds)
            : base(appManager)
        {
            m_analysisIds = analysisIds;
        }

        /// <summary>
        /// Returns the parameters to repeat this command
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds };
        }

        /// <summary>
        /// Guts - either command is accepted w/o setting options, or uses defaults from background extraction of all compounds
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            ProgressTracker trackerAll = new ProgressTracker(m_AppManager, ProgressCategory.OperatorCommand);
            try
            {
                DataItem[] analysisDataItems = GetAnalysisDataItemsToOperate(m_analysisIds);

                // Passed by ref through every analysis, so only the first extraction clears other
                // highlights and later analyses add to the selection.
                bool unhighlightOthers = true;  //The first time we will unhighlight others.
                IPSetMassListOptions psetMassListOptions = m_AppManager[QualDAMethod.ParamKeyMassListOptions] as IPSetMassListOptions;
                for (int analysisIdx = 0; analysisIdx < analysisDataItems.Length; analysisIdx++)
                {
                    // A cancel returns straight away, but the finally block still closes the
                    // progress bar.
                    if (ReportAnalysisProgressAndCheckCancel(trackerAll, analysisDataItems, analysisIdx))
                        return;

                    Analysis currentAnalysis = analysisDataItems[analysisIdx].DataObj as Analysis;
                    if (currentAnalysis != null)
                    {
                        IPSetExtractChrom[] chromPSetArray = SetupOverviewChromatogramsList(currentAnalysis, psetMassListOptions);
                        // Analyses with no chromatogram definitions are skipped without reporting
                        // anything.
                        if (chromPSetArray.Length > 0)
                        {
                            DoAnalysisAutomationStepsOnAnalysis(currentAnalysis, chromPSetArray, ref unhighlightOthers);
                        }
                    }
                } // for
            }
            finally
            {  //make sure to close the operations command progress bar
                if (trackerAll != null)
                    trackerAll.ReportProgress(ProgressStage.Finished, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        } // DoSpecialized

        private void DoAnalysisAutomationStepsOnAnalysis(Analysis analysis, IPSetExtractChrom[] chromToExtract, ref bool unhighlightOthers)
        {
            LimitProgressTracker tracker = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 0, 100);
            tracker.ReportProgress(ProgressStage.Started, 0, new QualUserMessage(QualMessage.OperationStarting));

            IPSetResultsOption psetResultsOption = m_AppManager[QualDAMethod.ParamKeyMassListResultsOptions] as IPSetResultsOption;

            // Old results are cleared before extraction, so a run that then extracts nothing
            // leaves the analysis with no results.
            if (psetResultsOption.ClearOldResults)
            {
                // remove all old results in chem results portfolio
                ClearResults(analysis, GeneratedActions);
            }

            // Extract chroms, skip if none extracted
            DataItem intChrom = ExtractAndIntegrateChromatograms(analysis, chromToExtract, tracker, ref unhighlightOthers);
            if (intChrom == null)
                return;
            

            // The peak spectra fill the 30 to 50 percent range of the tracker, after chromatogram
            // integration at 10 to 30.
            List<DataItem> peakSpectra = ExtractPeakSpectra(new DataItem[] { intChrom }, SpecType.ProcessedSpec, false/*add peaks*/, false/*sum scans*/, ref unhighlightOthers, tracker, 30, 50, GeneratedActions);

            IPSetChargeStateAssignment psetChargeState = m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.Algorithm, QualDataType.PeakSpectrum, false)] as IPSetChargeStateAssignment;

            // force deisotoping
            IPSetChargeStateAssignment clonedPSet2;
            // The caller's charge-state settings are restored in finally, so forcing deisotoping
            // never lasts beyond this step, even when assignment throws.
            try
            {
                // A clone is edited so the method's own parameter set object is left unchanged.
                clonedPSet2 = psetChargeState.Clone() as IPSetChargeStateAssignment;
                clonedPSet2.Deisotope = true;
                m_AppManager.SetParameterSetInMethod(clonedPSet2, GeneratedActions);

                AssignChargeStates(peakSpectra.ToArray(), GeneratedActions);
            }
            finally
            {
                m_AppManager.SetParameterSetInMethod(psetChargeState, GeneratedActions);
            }

            IPSetMassListOptions psetMassListOptions = m_AppManager[QualDAMethod.ParamKeyMassListOptions] as IPSetMassListOptions;

            // Do peak annotation
            int icount = peakSpectra.Count;
            int startPos = 50; // 50% of steps
            int endPos = 90;   // 90% of steps
            int iFrom = startPos;
            // Reset for every analysis, so only the first formula message produced by the current
            // analysis is reported.
            m_MFGUserMessage = null;
            try
            {
                for (int j = 0; j < icount; j++)
                {
                    CreateMassListForPeakSpectrum(psetMassListOptions, peakSpectra[j]);

                    // update tracker
                    iFrom = startPos + j * (endPos - startPos) / icount;
                    tracker.ReportProgress(ProgressStage.InProgress, iFrom, new QualUserMessage(QualMessage.IdentifyingSpectrum_0_of_1, j + 1, icount));
                }
                if (m_MFGUserMessage != null)
                    GeneratedActions.AddUserMessage(m_MFGUserMessage);
            }
            catch (MSDAApplicationException exc)
            {
                // When identification fails, the peak spectra created in this run are deleted
                // before the exception is passed on, so partial results are not left behind.
                DeleteNodes(peakSpectra.ToArray(), GeneratedActions, true);
                throw;
            }


        }

        /// <summary>
        /// Special purpose CarrierCharge calculator for MassListResults command.
        /// </summary>
        /// <param name="peakSpectrum"></param>
        /// <param name="psetMassListOptions"></param>
        /// <param name="specialPeakMasses">The m/z values of the peaks to identify, in ascending order if possible</param>
        private void GenerateMultiChargeCarrierFormulae(DataItem peakSpectrum, double[] specialPeakMasses)
        {
            IPSetFormulaCalculator psetFormCalcOrig = m_AppManager[QualDAMethod.ParamKeyFormulaCalculator] as IPSetFormulaCalculator;
            // Each carrier is set on a clone, so the method's formula settings keep their original
            // single carrier.
            IPSetFormulaCalculator psetFormCalc = psetFormCalcOrig.Clone();

            ICoreList<string> psetPositiveChargeCarriers = psetFormCalcOrig.PositiveAssumedChargeCarrierCollection;
            ICoreList<string> psetNegativeChargeCarriers = psetFormCalcOrig.NegativeAssumedChargeCarrierCollection;


            IMassSpectrum spectrum = peakSpectrum.InnerDataObject as IMassSpectrum;
            IMSDetails msDetails = spectrum.Description.MSDetails;
            IonPolarity spectrumPolarity = msDetails.IonPolarity;




            IUserMessage formulaMessage = null;

            // Spectra whose polarity is neither positive nor negative get no formula generation.
            if (spectrumPolarity == IonPolarity.Positive)
            {
                // Formulas are generated once for each assumed charge carrier of the matching
                // polarity, so with three carriers every peak is processed three times.
                for (int i = 0; i < psetPositiveChargeCarriers.Count; i++)
                {
                    psetFormCalc.PositiveAssumedChargeCarrier = psetPositiveChargeCarriers[i];

                    GenerateMolecularFormulaForSpectrumPeaks(peakSpectrum, psetFormCalc,
                        specialPeakMasses,
                        FormulaCalculator.PeaksInterpretation.Mass_Peaks,
                        GeneratedActions, false, out formulaMessage);

                    // Only the first non-null message is kept, across carriers and across spectra.
                    if (m_MFGUserMessage == null && formulaMessage != null)
                        m_MFGUserMessage = formulaMessage;
                }
            }
            else if (spectrumPolarity == IonPolarity.Negative)
            {
                for (int i = 0; i < psetNegativeChargeCarriers.Count; i++)
                {
                    psetFormCalc.NegativeAssumedChargeCarrier = psetNegativeChargeCarriers[i];
                    GenerateMolecularFormulaForSpectrumPeaks(peakSpectrum, psetFormCalc,
                        specialPeakMasses,
                        FormulaCalculator.PeaksInterpretation.Mass_Peaks,
                        GeneratedActions, false, out formulaMessage);

                    if (m_MFGUserMessage == null && formulaMessage != null)
                        m_MFGUserMessage = formulaMessage;
                }
            }
        }

        /// <summary>
        /// Sets the generatedActions to generate a specific mass list based on assumed charge carriers listed
        /// </summary>
        /// <param name="psetMassListOptions"></param>
        /// <param name="peakSpectrum"></param>
        /// <returns></returns>
        private void CreateMassListForPeakSpectrum(IPSetMassListOptions psetMassListOptions, DataItem peakSpectrum)
        {
            IMassSpectrum massSpec = peakSpectrum.InnerDataObject as IMassSpectrum;

            // Returns before any search, so peaks are neither marked special nor identified.
            if (psetMassListOptions.DoNoIdentification)
                return;

            // check if we should do library search on whole spectrum
            if (psetMassListOptions.DoIdentifyWholeSpectrum)
            {
                IPSetMultipleLibrarySelection selectedLibs = null;
                IPSetSearchLibraryOptions psetSearchLibOption = m_AppManager[QualDAMethod.ParamKeySearchLibraryOptions] as IPSetSearchLibraryOptions;

                // A missing library path aborts the whole command, and
                // DoAnalysisAutomationStepsOnAnalysis then deletes the peak spectra.
                bool libPathSpecified = CheckSpectralLibPath();
                if (!libPathSpecified)
                {
                    throw new MSDAApplicationException(new QualUserMessage(QualMessage.LibraryPathNotSpecified));
                }

                ISpectralLibrarySearch dsSearch = new SpectralLibrarySearch();
                ILibrarySearchSettings settings = new LibrarySearchSettings();
                {
                    selectedLibs = m_AppManager[QualDAMethod.ParamKeyMultipleLibrarySelection] as IPSetMultipleLibrarySelection;
                    settings.MultiLibrarySelection = selectedLibs;

                    settings.UnitMassSearchSettings = m_AppManager[QualDAMethod.ParamKeyLibrarySearch] as IPSetLibrarySearch;
                    settings.AccurateMassSearchSettings = m_AppManager[QualDAMethod.ParamKeyLibrarySearchLC] as IPSetLibrarySearchLC;
                    settings.PeakFilter = m_AppManager[QualDAMethod.ParamKeyLibraryPeakFilters] as IPSetPeakFilter;
                    int numLibraries = 0;
                    double redundancy = 0;
                    // Passing a null tracker and -1.0 runs the search without progress reporting.
                    SearchLibForSpectrum(peakSpectrum, dsSearch, settings, null, -1.0, ref numLibraries, ref redundancy, GetAnalysis(peakSpectrum.DataSourceID));  // no progress tracker
                }

                // Formulas are generated when there is no result list, no library result, or a
                // library result with no identification, and only if the option is enabled.
                if ((massSpec.ResultList == null || massSpec.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) == null 
                    || !massSpec.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)).ContainIDResult())
                    && psetMassListOptions.DoMfgIfNoLibrarySearchHit)
                {
                    //do MFG procedure if either library search is not successful
                    IPeakList peakList = massSpec.PeakList;
                    int count = peakList.Count;
                    double[] peakMasses = new double[count];
                    for (int i = 0; i < count; i++)
                    {
                        peakMasses[i] = peakList[i].CenterX;
                    }
                    GenerateMultiChargeCarrierFormulae(peakSpectrum, peakMasses);
                }

            }
            else // otherwise, library search and/or carrier search for largest n peaks
            {
                IPeakList peakList = massSpec.PeakList;

                int maxLargestPeaks = (int)psetMassListOptions.MaxPeaksPerSpectrum;
                // Up to MaxPeaksPerSpectrum peaks are taken by height, and fewer when the spectrum
                // has fewer peaks.
                List<int> largestPeakIds = peakList.PeaksWithLargestValue(ResultAttribute.PeakHeight, maxLargestPeaks);
                double[] peakMasses = new double[largestPeakIds.Count];
                for (int i = 0; i < largestPeakIds.Count; i++)
                {
                    IPeak peak = peakList.PeakWithID(largestPeakIds[i]);
                    // The chosen peaks are flagged as special so later steps and the display can
                    // tell them apart.
                    peak.IsSpecial = true;
                    peakMasses[i] = peak.CenterX;
                }

                // effective DB search against the very list
                if (psetMassListOptions.DoDbSearch)
                {
                    SearchMassInCpdDatabase(peakSpectrum, peakMasses, QualDAMethod.ParamKeyMassListCpdDBSearch, GeneratedActions);
                }

                if (psetMassListOptions.DoMfg)
                {
                    // This filtering only makes sense after the database search, because that
                    // search is what gives peaks a formula.
                    if (psetMassListOptions.SkipMfgForPeaksWithFormulas && psetMassListOptions.DoDbSearch)
                    {// unnecessary to run if we don't get a formula from the database search

                        // 1.  get peaks without formulas in database search
                        List<double> peakMassList = new List<double>();

                        for (int i = 0; i < largestPeakIds.Count; i++)
                        {
                            IPeak peak = peakList.PeakWithID(largestPeakIds[i]);
                            IResultAttributes attProvider = peak as IResultAttributes;
                            if (!attProvider.HasValue(ResultAttribute.DbSrchReferenceMolecularFormula))
                            {
                                peakMassList.Add(peak.CenterX);
                            }
                        }

                        // peakMasses is replaced, so formula generation sees only peaks without a
                        // formula; if every peak has one it is skipped.
                        peakMasses = peakMassList.ToArray();
                    }

                    if (peakMasses.Length > 0)
                    {
                        GenerateMultiChargeCarrierFormulae(peakSpectrum, peakMasses);
                    }
                }
            }
        }

        /// <summary>
        /// Extracts the chromatograms for the entire background, integrates the chromatograms, and sets the return variable "unhighlightOthers"
        /// </summary>
        /// <param name="analysis"></param>
        /// <param name="sourceSpectra"></param>
        /// <param name="chromPSetArray"></param>
        /// <param name="psetMassListOptions"></param>
        /// <param name="unhighlightOthers"></param>
        /// <returns></returns>
        private DataItem ExtractAndIntegrateChromatograms(Analysis analysis, IPSetExtractChrom[] chromPSetArray,
            LimitProgressTracker progressTracker, ref bool unhighlightOthers)
        {
            List<DataItem> chromatograms = ExtractAndAddUserChromatograms(chromPSetArray, new int[] { analysis.DataSourceID }, ref unhighlightOthers, GeneratedActions);

            // Returning null makes the caller skip every remaining step for this analysis.
            if (chromatograms.Count <= 0)
                return null;

            bool isDelta = false;
            // Integration reports in the 10 to 30 percent range of the parent tracker.
            IntegrateAndExtractPeakSpectra(chromatograms.ToArray(), null, unhighlightOthers,
                new LimitProgressTracker(m_AppManager, progressTracker, progressTracker.ProgressCategory, 10, 30),
                isDelta,
                GeneratedActions, false, false, false);     //omitted are addComment, sumScans, specType

            DataItem intChrom = chromatograms[0];   //the others have the same name - ie "intChrom"; throw away.
            for (int chromIdx = 0; chromIdx < chromatograms.Count; chromIdx++)
            {
                IChromatogram chrom = chromatograms[chromIdx].InnerDataObject as IChromatogram;
                IPeakList peakList = chrom.PeakList;
                if (peakList != null)
                {
                    // Only the first chromatogram's peaks are reportable; the peak lists of the
                    // rest stay in place but are left out of reports.
                    if (chromIdx == 0)     //the first is the compound of interest
                        peakList.IsReportable = true;
                    else
                        peakList.IsReportable = false;
                }
            }

            return intChrom;
        }

        #region Overrides virtual method
        /// <summary>
        /// If this command is an IdCommand, this returns true, false otherwise
        /// </summary>
        public override bool IsIdentificationCommand
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Static method can be referred to prior to running the command or command editor (command does not exist yet to reason over)
        /// isCommandAllowed is based on the command state prior to preforming the command, inputs are of type AppManager.
        /// In addition to setting reasonIfNotAllowed, data get be preserved in "data" to avoid a second look up, but this is not required.
        /// </summary>
        /// <param name="appState">Not the same instance as the instance passed earlier in the constructor.</param>
        /// <param name="data">Pertinant to command type being asked about with properties set to the current document </param>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // The check only asks that a data file is open; the analyses chosen for processing are
            // filtered elsewhere, for example in GetApplicableAnalyses.
            if (appState.DataFilesTable.Count > 0)
            {
                data = null;
                reasonIfNotAllowed = null;
                return true;
            }
            else
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.AnalysisNotOpened);
                return false;
            }
        }

        /// <summary>
        /// Static method list analysis ready for command operation.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="analysisIds"></param>
        /// <returns></returns>
        public static DataItem[] GetApplicableAnalyses(AppManager appManager, int[] analysisIds)
        {
            List<Analysis> analysisToOperate = GetAnalysisListToOperateStatic(appManager, analysisIds);
            List<DataItem> analysisDataItems = new List<DataItem>();

            for (int j = 0; j < analysisToOperate.Count; j++)
            {
                Analysis analysis = analysisToOperate[j];
                // Null analyses and analyses from device types that are not supported are left out
                // without any message.
                if(analysis != null && IsAlgorithmApplicableForData(analysis.DataBusinessManager.DataAccessObject))
                {
                    analysisDataItems.Add(appManager.DataHeirarchy.GetDataItem(analysis.DataSourceID));
                }
            }
            return analysisDataItems.ToArray();
        }
        #endregion

    }//end of CmdMassListResults
}
