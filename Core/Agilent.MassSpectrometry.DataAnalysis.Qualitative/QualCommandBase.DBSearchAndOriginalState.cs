/*
 * Searches a compound database for one compound, reports which compounds could not be searched,
 * and supplies helpers the command base uses for reports, background checks, undo snapshots and
 * its own description. DoCpdDBSearch first rules out compounds it will not search, then tries to
 * get a spectrum through GetCompoundSpectra. When none is found it calls ExtractMissingCpdData,
 * which adds actions to the caller's collection, and reads the spectra again. It then calls
 * SearchCompound or SearchPeak on the database. The two static GetOriginalState methods map an
 * action to a snapshot of the value that action changes. Parameter sets are read from m_AppManager
 * by QualDAMethod keys.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Dashboard;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;
using Agilent.MassSpectrometry.Globalization;
using Agilent.MassSpectrometry.DataAnalysis.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase : Agilent.MassSpectrometry.CommandModel.CommandBase, IQualCommand
    {
        // the number of progress steps declared for the normalized progress reporting
        private const int DefaultSteps = 100;

        /// <summary>
        /// Does data base search on the compound. This will search both the spectrum and the actual molecular structure of the compound if they exist.
        /// Compounds that are formulas will be searched by molecular structure only since it is assumed that spectra will not be given for a formula.  If a formula
        /// and a spectrum do not exist for a compound, the compound will just be searched by its mass.
        /// 
        /// All Results for each search will be stored in an IdentificationResult item and added to the passed in compound.
        /// </summary>
        /// <param name="database">Database to search</param>
        /// <param name="diCompound">Compound give actual ICompoubnd object</param>
        /// <param name="actions">Generated action collection; this method may generate actions to extract the molecular structure or spectra if they do not exist.</param>
        /// <param name="noMassCpds">Compounds that don't have a mass, so which don't get a search</param>
        /// <param name="noFormulaCpds">Compounds that don't have a formula (though they have a mass), so they won't get a formula search</param>
        /// <param name="psetCpdDB">pset used for the cpd database search</param>
        /// <returns>CpdDBSearchResults - null if compound does not have mology or structure</returns>
        private ICpdDbSearchResults DoCpdDBSearch(ICpdDatabase database, DataItem diCompound, ActionItemCollection actions, StringBuilder noMassCpds, StringBuilder noFormulaCpds, IPSetCpdDatabase psetCpdDB)
        {
            // The search parameter set is read once here for the formula-field test below; each
            // database call reads the same key again from m_AppManager.
            IPSetCpdDbSearch ps = m_AppManager[QualDAMethod.ParamKeyCpdDBSearch] as IPSetCpdDbSearch;
            ICompound comp = diCompound.InnerDataObject as ICompound;

            // The mining algorithm picks the path below: whether to skip the compound, which
            // missing data to extract, and whether the final search goes by peak or by compound.
            CpdMiningAlgorithm cpdAlgorithm = comp.CpdMiningAlgorithm;

            // if the compound is an imported results compound and it is a mass or name compound, then return
            if (GetAnalysis(diCompound.DataSourceID).IsImportedAnalysis())
            {
                // Only compounds of imported analyses are skipped here; a compound with either of
                // these two algorithms in a normal analysis goes on to the checks below.
                if ((cpdAlgorithm == CpdMiningAlgorithm.ImportedResults_Mass) ||
                    (cpdAlgorithm == CpdMiningAlgorithm.ImportedResults_Name))
                {
                    return null;
                }
            }

            //------------------
            // see if it is a formula compound, in which case it should only be searched by molecular structure
            if (CompoundIsFormulaCompound(diCompound))
            {
                // for formula compounds we need the molecular formula in the compound
                IResultAttributes iRes = diCompound.InnerDataObject as IResultAttributes;
                // get the molecular formula
                if (iRes.HasValue(ResultAttribute.SummaryMolecularFormula))
                {
                    // The formula is trimmed of '<' and '>' from both ends; if exactly two
                    // characters were removed, the compound is not searched. For example
                    // "<C6H12O6>" (9 characters) trims to "C6H12O6" (7 characters), so null is
                    // returned, while "C6H12O6" trims to itself and the search goes on.
                    string formula = iRes.ValueString(ResultAttribute.SummaryMolecularFormula);
                    string s = "<>";
                    string formula2 = formula.Trim(s.ToCharArray());
                    if (formula2.Length == (formula.Length - 2))
                    {
                        return null;
                    }
                }
                else
                {
                    // A formula compound with no summary formula is listed in noFormulaCpds, the
                    // same list used for compounds that lack a searchable formula.
                    noFormulaCpds.AppendLine(diCompound.Description);
                    return null;
                }
            }
            //------------------
            // we can only search by formula if we have a formula
            bool hasFormula = comp.HasSearchableFormula;
            // see if we're searching by formula
            bool spectrumOnly = (ps.SearchFields & CpdDbSearchFields.MolecularFormula) > 0;

            // spectrumOnly is true when the MolecularFormula flag is set in the search fields; in
            // that case a compound without a searchable formula is listed in noFormulaCpds and
            // gets no search.
            if (spectrumOnly && !hasFormula)
            {
                noFormulaCpds.AppendLine(diCompound.Description);
                return null;
            }

            // diSourceDataItem is filled by GetCompoundSpectra; its DataSourceID later selects the
            // analysis that supplies the charge state parameters for a spectrum search.
            DataItem diSourceDataItem = null;
            DataItem diBestSpectrumDataItem = null;


            // peak is the spectrum used for the search and the value every later branch tests
            // against null; bestMassSpectrum and diBestSpectrumDataItem are filled by the same
            // calls but not read afterwards in this method.
            IMassSpectrum peak, bestMassSpectrum;
            peak = bestMassSpectrum = null;


            // For these two algorithms the spectrum is fetched first, and if none comes back, only
            // the data type that matches the algorithm is extracted before reading the spectra
            // again.
            if ((cpdAlgorithm == CpdMiningAlgorithm.DeconvolutedPeakAnalysis) || (cpdAlgorithm == CpdMiningAlgorithm.TOFPeakAnalysis))
            {
                // first get the best mass spectrum
                // Note DataItem should not be null here from the above call.
                GetCompoundSpectra(diCompound, ref peak, ref bestMassSpectrum, ref diSourceDataItem, ref diBestSpectrumDataItem);

                // ExtractMissingCpdData may append actions to the caller's collection;
                // GetCompoundSpectra must be called again afterwards because peak is only set by
                // that call.
                if (peak == null && cpdAlgorithm == CpdMiningAlgorithm.DeconvolutedPeakAnalysis)
                {
                    ExtractMissingCpdData(diCompound, CpdDataObjectType.DeconvolutedSpectralPeaks, actions);
                    GetCompoundSpectra(diCompound, ref peak, ref bestMassSpectrum, ref diSourceDataItem, ref diBestSpectrumDataItem);
                }
                // At most one of these two blocks runs, since each tests a different algorithm
                // value.
                if ((peak == null) && cpdAlgorithm == CpdMiningAlgorithm.TOFPeakAnalysis)
                {
                    ExtractMissingCpdData(diCompound, CpdDataObjectType.TOFPeakList, actions);
                    GetCompoundSpectra(diCompound, ref peak, ref bestMassSpectrum, ref diSourceDataItem, ref diBestSpectrumDataItem);
                }
            }
            //------------------
            // do the molecular structure search
            // if there's a pre-existing structure, use it
            if (comp.HasKnownMass && peak == null)
            {
                return database.SearchCompound(diCompound.InnerDataObject as ICompound, psetCpdDB, m_AppManager[QualDAMethod.ParamKeyCpdDBSearch] as IPSetCpdDbSearch,
                    m_AppManager[QualDAMethod.ParamKeyIdScoring] as IPSetIdentityScoring,
                    m_AppManager[QualDAMethod.ParamKeyProbablePosSpecies] as IPSetProbableSpecies,
                    m_AppManager[QualDAMethod.ParamKeyProbableNegSpecies] as IPSetProbableSpecies);
            }
            //------------------
            // make sure we're going to definitely have a spectrum
            if (peak == null)
            {
                // Reached for algorithms other than the two above, since a compound with a known
                // mass and no peak has already returned. The spectrum is first read as it stands,
                // and only if that fails is extraction tried.
                GetCompoundSpectra(diCompound, ref peak, ref bestMassSpectrum, ref diSourceDataItem, ref diBestSpectrumDataItem);

                // if no spectrum got extracted, try to extract some spectrum criteria.  It can be deconvoluted peaks, TOF peaks, or spectrum
                if (peak == null)
                {
                    // Each case picks what ExtractMissingCpdData should generate.
                    // WholeChromatogram and WholeSpectrum take the same deconvoluted-peak request
                    // as DeconvolutedPeakAnalysis, the two AccurateMS retention time algorithms
                    // request four data types combined as flags, and all other algorithms request
                    // chromatogram compound peaks.
                    switch (cpdAlgorithm)
                    {
                        case CpdMiningAlgorithm.DeconvolutedPeakAnalysis:
                            ExtractMissingCpdData(diCompound, CpdDataObjectType.DeconvolutedSpectralPeaks, actions);
                            break;

                        default:
                            if ((cpdAlgorithm == CpdMiningAlgorithm.WholeChromatogram) ||
                                (cpdAlgorithm == CpdMiningAlgorithm.WholeSpectrum))
                            {
                                // if you start with one of these and it doesn't have a spectrum then
                                // the criteria should be the same as a generic compound
                                ExtractMissingCpdData(diCompound, CpdDataObjectType.DeconvolutedSpectralPeaks, actions);
                            }
                            else
                            {
                                if ((cpdAlgorithm == CpdMiningAlgorithm.AccurateMSGroup_ByRetentionTime) ||
                                    (cpdAlgorithm == CpdMiningAlgorithm.AccurateMSClusters_ByRetentionTime))
                                {
                                    // there are no spectra for accurate mass cpds,
                                    // we need to check if there are any accurate mass spectra and go get them
                                    // this should be the same as getting deconvoluted peaks or Spectral peaks
                                    CpdDataObjectType criteria = CpdDataObjectType.ChromatogramCpdPeaks |
                                                                    CpdDataObjectType.DeconvolutedSpectralPeaks |
                                                                    CpdDataObjectType.SpectralPeaks |
                                                                    CpdDataObjectType.AccurateMassSpectrum;

                                    ExtractMissingCpdData(diCompound, criteria, actions);
                                }
                                else
                                {
                                    // otherwise, extract peaks
                                    ExtractMissingCpdData(diCompound, CpdDataObjectType.ChromatogramCpdPeaks, actions);
                                }
                            }
                            break;
                    }
                    // One more read after extraction; if it still gives no peak, the code below
                    // searches the compound by itself.
                    GetCompoundSpectra(diCompound, ref peak, ref bestMassSpectrum, ref diSourceDataItem, ref diBestSpectrumDataItem);
                }
            }
            //------------------
            // no spectrum: search the compound by itself
            if (peak == null)
            {
                // A search without a spectrum that throws ArgumentNullException is treated as a
                // compound with nothing to search on; its description goes to noMassCpds and null
                // is returned, so the caller can report it rather than fail.
                try
                {
                    return database.SearchCompound(diCompound.InnerDataObject as ICompound, m_AppManager[QualDAMethod.ParamKeyCpdDBLocation] as IPSetCpdDatabase, m_AppManager[QualDAMethod.ParamKeyCpdDBSearch] as IPSetCpdDbSearch,
                        m_AppManager[QualDAMethod.ParamKeyIdScoring] as IPSetIdentityScoring,
                        m_AppManager[QualDAMethod.ParamKeyProbablePosSpecies] as IPSetProbableSpecies,
                        m_AppManager[QualDAMethod.ParamKeyProbableNegSpecies] as IPSetProbableSpecies);
                    
                }
                catch (ArgumentNullException)
                {
                    // otherwise, the compound has no spectrum, formula, or structure: error
                    noMassCpds.AppendLine(diCompound.Description);
                    return null;
                }
            }
            // search with the spectrum
            else
            {
                // The branch is chosen by the algorithm recorded on the spectrum's own
                // description, not by the compound's algorithm read at the start.
                if (((IDescription)peak.Description).CpdMiningAlgorithm == CpdMiningAlgorithm.AccurateMSGroup_ByRetentionTime ||
                    ((IDescription)peak.Description).CpdMiningAlgorithm == CpdMiningAlgorithm.AccurateMSClusters_ByRetentionTime)
                {
                    // AccurateMS group and cluster spectra are searched as peaks. The second
                    // argument is null, and the TOF peak finder parameter set is passed in
                    // addition to the sets the other searches use.
                    return database.SearchPeak(peak, null,
                                               m_AppManager[QualDAMethod.ParamKeyCpdDBLocation] as IPSetCpdDatabase,
                                               m_AppManager[QualDAMethod.ParamKeyCpdDBSearch] as IPSetCpdDbSearch,
                                               m_AppManager[QualDAMethod.ParamKeyIdScoring] as IPSetIdentityScoring,
                                               m_AppManager[QualDAMethod.ParamKeyProbablePosSpecies] as IPSetProbableSpecies,
                                               m_AppManager[QualDAMethod.ParamKeyProbableNegSpecies] as IPSetProbableSpecies,
                                               this.GetAnalysis(diSourceDataItem.DataSourceID).DataBusinessManager.GetAppropriateChargeStateParameters(peak),
                                               m_AppManager[QualDAMethod.ParamKeyTofPeakFinder] as IPSetTofPeakFinder);

                }
                else
                {
                    // Every other spectrum is searched together with its compound; the charge
                    // state parameters come from the analysis that holds diSourceDataItem.
                    return database.SearchCompound(diCompound.InnerDataObject as ICompound, peak, m_AppManager[QualDAMethod.ParamKeyCpdDBLocation] as IPSetCpdDatabase,
                        m_AppManager[QualDAMethod.ParamKeyCpdDBSearch] as IPSetCpdDbSearch,
                        m_AppManager[QualDAMethod.ParamKeyIdScoring] as IPSetIdentityScoring,
                        m_AppManager[QualDAMethod.ParamKeyProbablePosSpecies] as IPSetProbableSpecies,
                        m_AppManager[QualDAMethod.ParamKeyProbableNegSpecies] as IPSetProbableSpecies,
                        GetAnalysis(diSourceDataItem.DataSourceID).DataBusinessManager.GetAppropriateChargeStateParameters(peak));
                }
            }
        }

        /// <summary>
        /// Returns true only when the compound lists at least one find-compound algorithm type and
        /// every listed type is FindCpdsByFormula; an empty list gives false, and any other type in
        /// the list also gives false.
        /// </summary>
        private bool CompoundIsFormulaCompound(DataItem diCompound)
        {
            ICompound comp = diCompound.InnerDataObject as ICompound;
            // see if it is a formula compound, in which case it should only be searched by molecular structure
            List<Type> algList = comp.GetFindCompoundAlgorithmTypes();

            if (algList.Count == 0)
                return false;
            bool isFormulaCompound = true;
            // The loop does not stop at the first other type; it just clears the flag, so the
            // result is the same either way.
            for (int n = 0; n < algList.Count; n++)
            {
                if (algList[n] != typeof(FindCpdsByFormula))
                    isFormulaCompound = false;
            }
            return isFormulaCompound;
        }


        /// <summary>
        /// Calls the  generator.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="analysisIds"></param>
        protected void CallOldReportGenerator(IPSetReportCommand parameters, int[] analysisIds)
        {
            // Builds the analyses to report from the given ids and returns at once when there are
            // none. Otherwise it hands the cancel indicator to the report generator and tracks its
            // progress over DefaultSteps steps while GenerateReport runs.
            Analysis[] analyses = this.GetAnalysisListToOperate(analysisIds).ToArray();

            // No need to generate a report.
            if (analyses.Length == 0)
            {
                return;
            }

            AlgorithmProgressTracker apt = null;
            // The cancel indicator and the progress tracker are only set up when ReportGenerator
            // is not null; apt stays null otherwise and is not stopped.
            IInterruptAlgorithm report = m_AppManager.ReportGenerator;
            if (report != null)
            {
                report.CancelIndicator = CancelCommandIndicator;
                // The tracker follows the generator over the range 0 to DefaultSteps (100), so
                // progress is shown on a fixed scale whatever work the generator does.
                apt = new AlgorithmProgressTracker(m_AppManager, report, 0, DefaultSteps);
            }

            m_AppManager.ReportGenerator.GenerateReport(this.m_App, parameters, analyses);

            if (apt != null)
            {
                // Stopping the tracker after GenerateReport returns ends the progress reporting
                // for this report.
                apt.StopTrackingProgress();
            }
        }



        /// <summary>
        /// Checks to see if signals have been extracted for the Qual data type.  If not, it throws an exception
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="selectedItems"></param>
        protected void EnsureBackgroudPresentFromPeakExtraction(QualDataType dataType, DataItem[] selectedItems)
        {
            // Checks each data source of the selected items and collects the abbreviated names of
            // all analyses whose averaged background spectra are missing. It then throws a single
            // MSDAApplicationException naming all of them, so the user sees every failing file at
            // once rather than only the first.
            List<int> AnalysisIdImageF = new List<int>();
            StringBuilder sbFailedDataItems = new StringBuilder();
            bool failed = false;
            for (int i = 0; i < selectedItems.Length; i++)
            {
                int dataSourceId = selectedItems[i].DataSourceID;
                // check each data file only once
                if (!AnalysisIdImageF.Contains(dataSourceId))
                {
                    QualDataType thisQDataType;
                    // QualDataType.None means the type is taken from each selected item, so MS and
                    // MS/MS items in one selection can each be checked against their own
                    // extraction settings.
                    if (dataType == QualDataType.None)
                    {
                        thisQDataType = AppHelper.GetQualDataType(selectedItems[i]);
                    }
                    else
                    {
                        thisQDataType = dataType;
                    }
                    // The peak spectrum extraction parameter set is looked up per data type; its
                    // MS or MS/MS background source decides whether a background spectrum has to
                    // exist.
                    PSetPeakSpectrumExtraction pset = m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.PeakSpectrumExtraction, thisQDataType, false)] as PSetPeakSpectrumExtraction;
                    bool shouldCheck = false;
                    if (pset.MsBackgroundSource == BackgroundSourceType.Average && thisQDataType == QualDataType.MS)
                    {
                        shouldCheck = true;
                    }
                    else if (pset.MsMsBackgroundSource == BackgroundSourceType.Average && thisQDataType == QualDataType.MSMS)
                    {
                        shouldCheck = true;
                    }
                    if (shouldCheck) // background spectra are only generated for averaged background
                    {
                        DataItem [] diArrBgMS = GetBackGroundSpectraDataItems(dataSourceId);
                        // A null array and an empty array both count as missing background
                        // spectra.
                        if (diArrBgMS == null || diArrBgMS.Length <= 0)
                        {
                            sbFailedDataItems.AppendLine(GetAnalysis(dataSourceId).AbbreviatedName);
                            failed = true;
                        }

                        AnalysisIdImageF.Add(dataSourceId);
                    }
                }
            }
            if (failed)
            {
                // The message gets all failing analysis names as one newline-separated string
                // built by AppendLine.
                throw new MSDAApplicationException(new QualUserMessage(QualMessage.NoBackgroundSpectrumForPeakSpectrumExtract_0, new object[] { sbFailedDataItems.ToString() }));
            }

        }

        /// <summary>
        /// Read-only access to the stored cancel progress message; this class does not set it here.
        /// </summary>
        internal string CancelProgressMessage
        {
            get { return m_cancelProgressMessage; }
        }


        /// <summary>
        /// Holds the message from the latest progress callback.
        /// </summary>
        internal string LastProgressMessage
        {
            get { return m_lastProgressMessage; }
            set { m_lastProgressMessage = value; }
        }

        /// <summary>
        /// Returns the current value of the data item property that the given internal action
        /// changes, so that it can be kept as that action's original state. Flags and ids are
        /// returned boxed as they are; any action not listed throws NotImplementedException
        /// carrying the action's name.
        /// </summary>
        internal static object GetOriginalStateForAppInternalDataAction(AppInternalDataAction actionToBePerformed, DataItem dataItem)
        {
            IAnalysis analysis;
            switch (actionToBePerformed)
            {
                case AppInternalDataAction.ChangedSaveNeededFlag:
                    return dataItem.SaveNeeded;

                case AppInternalDataAction.ChangedFindCompoundResultsFlag:
                    return dataItem.FindCompoundResult;

                case AppInternalDataAction.ChangedPeaksHighlightedFlag:
                    return dataItem.PeaksHighlighted;

                case AppInternalDataAction.ChangedSourceItemId:
                    return dataItem.SourceItemId;

                case AppInternalDataAction.ChangedSourceSubId:
                    return dataItem.SourceSubId;

                case AppInternalDataAction.ChangedUserRequestedCheckMarkState:
                    return dataItem.UserRequestedCheckMarkState;

                // For the storage mode action the data item's object is taken as an analysis, and
                // the desired MS storage type of its data access is returned.
                case AppInternalDataAction.ChangedDataAccessStorageMode:
                    analysis = dataItem.DataObj as IAnalysis;
                    return analysis.DataAccess.DesiredMSStorageTypeToUse;

                default:
                    throw new System.NotImplementedException(actionToBePerformed.ToString());
            }
        }

        /// <summary>
        /// Will return the original state of any 
        /// </summary>
        /// <param name="actionToBePerformed"></param>
        /// <param name="dataItem"></param>
        /// <returns></returns>
        internal static object GetOriginalStateForDataAction(DataAction actionToBePerformed, DataItem dataItem)
        {
            // Returns a snapshot of what the given data action changes on the data item. Reference
            // data is returned as a clone, so later changes to the live object do not alter the
            // saved state. Actions that need no snapshot return null, and any action not listed
            // throws NotImplementedException.
            Compound cpd;
            ICompound comp;

            switch (actionToBePerformed)
            {
                // These actions have no saved state; null is returned for them.
                case DataAction.SetValue:
                case DataAction.Checkmark:
                case DataAction.SetSourceItemId:
                    return null;

                case DataAction.SetPlotPreferences:
                case DataAction.SetColor:
                case DataAction.SetDisplayPreferencesLogarithmicIntensity:
                case DataAction.SetLineDefinition:
                case DataAction.SetDisplayPreferences:
                    // All five display preference actions save a clone of the whole display
                    // preferences, not only the part each one changes.
                    return dataItem.DisplayPreferences.Clone();

                case DataAction.SetIntRange:
                case DataAction.SetSpectrum:
                case DataAction.SetMsFragmenterTargetVoltagePrediction:
                case DataAction.SetCpdDelayTime:
                case DataAction.MakeFormulaIDFinal:
                case DataAction.MakeHypothesisFormulaIDFinal:
                case DataAction.MakeFormulaResultsFinal:
                case DataAction.MakeProposedIDFinal:
                case DataAction.MakeHypothesisAndProposedIDFinal:
                case DataAction.MakeBioIDFinal:
                case DataAction.MakeHypothesisBioIDFinal:
                case DataAction.MakeLibraryIDFinal:
                case DataAction.MakeHypothesisLibraryIDFinal:
                case DataAction.UseSpectralLibrary:
                case DataAction.MakeAllIDsFinal:
                case DataAction.MakeAllHypothesisFinal:
                case DataAction.MakeHypothesisAndProposedIDFinalExcludeCpdDBs:
                case DataAction.RemoveMSFragmenterTargetVoltagePredictionResults:
                case DataAction.SetPeakFinder:
                case DataAction.SetFbfParameters:
                    // For compounds the snapshot is the one result list the action works on; when
                    // that result is absent, null is returned. SetIntRange, SetSpectrum and
                    // SetPeakFinder reach the inner default and throw for a compound item.
                    if (dataItem.ItemType == ItemType.Compound)
                    {
                        cpd = dataItem.DataObj as Compound;
                        comp = dataItem.DataObj as ICompound;
                        switch (actionToBePerformed)
                        {
                            case DataAction.SetFbfParameters:
                                // Each result lookup asks the compound's result list for one
                                // result type by ResultOfType; the matching result is cast to
                                // ICloneable or to its ICoreList interface so Clone can be called
                                // on it.
                                IFbfResultList fbfResultList = comp.ResultList.ResultOfType(typeof(IFbfResultList)) as IFbfResultList;
                                if (fbfResultList == null)
                                {
                                    return null;
                                }
                                return ((ICloneable)fbfResultList).Clone();

                            case DataAction.SetCpdDelayTime:
                                return cpd.DelayTime;

                            case DataAction.MakeProposedIDFinal:
                            case DataAction.MakeHypothesisAndProposedIDFinal:
                                ICpdDbSearchResults cpdDbSearchResults = comp.ResultList.ResultOfType(typeof(ICpdDbSearchResults)) as ICpdDbSearchResults;
                                if (cpdDbSearchResults == null)
                                {
                                    return null;
                                }
                                return cpdDbSearchResults.Clone();

                            case DataAction.MakeFormulaIDFinal:
                            case DataAction.MakeHypothesisFormulaIDFinal:
                            case DataAction.MakeFormulaResultsFinal:
                                IFormulaCalculatorResults fcalc = comp.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
                                if (fcalc != null)
                                {
                                    return fcalc.Clone();
                                }
                                return null;

                            case DataAction.SetMsFragmenterTargetVoltagePrediction:
                                // This action saves a clone of the compound's entire result list
                                // rather than a single result.
                                return comp.ResultList.Clone();

                            case DataAction.MakeBioIDFinal:
                            case DataAction.MakeHypothesisBioIDFinal:
                                IBioMatchResultList bmrl = comp.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
                                if (bmrl != null)
                                {
                                    return ((ICoreList<IBioMatchResult>)bmrl).Clone();
                                }
                                return null;

                            case DataAction.MakeLibraryIDFinal:
                            case DataAction.MakeHypothesisLibraryIDFinal:
                            case DataAction.UseSpectralLibrary:
                                ISpectralLibrarySearchResult slsrl = comp.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                                if (slsrl == null)
                                {
                                    return null;
                                }
                                return ((ICloneable)slsrl).Clone();

                            case DataAction.MakeAllIDsFinal:
                            case DataAction.MakeAllHypothesisFinal:
                            case DataAction.MakeHypothesisAndProposedIDFinalExcludeCpdDBs:
                                ICombinedIDResultsPlus cidrpl = comp.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                                if (cidrpl == null)
                                {
                                    return null;
                                }
                                return ((ICoreList<IIdentificationResults>)cidrpl).Clone();

                            case DataAction.RemoveMSFragmenterTargetVoltagePredictionResults:
                                IManualIdResultPlus midrplr = comp.ResultList.ResultOfType(typeof(IManualIdResultPlus)) as IManualIdResultPlus;
                                if (midrplr == null)
                                {
                                    return null;
                                }
                                return ((ICloneable)midrplr).Clone();
                            default:
                                throw new System.Exception("Invalid action for compound");
                        }
                    }
                    else if (dataItem.ItemType == ItemType.Spectrum || dataItem.ItemType == ItemType.Peak)
                    {
                        // For spectra and peaks only this action saves a cloned manual ID result.
                        // Every other action in this group is wrapped in an FXDataOriginalState
                        // built from the data object and the action.
                        if (actionToBePerformed == DataAction.RemoveMSFragmenterTargetVoltagePredictionResults)
                        {
                            ISpectrum spec = dataItem.InnerDataObject as ISpectrum;
                            IManualIdResultPlus midrpl = ((IFXData)spec).ResultList.ResultOfType(typeof(IManualIdResultPlus)) as IManualIdResultPlus;

                            if (midrpl == null)
                            {
                                return null;
                            }
                            return ((ICloneable)midrpl).Clone();
                        }
                        else
                        {
                            return new FXDataOriginalState(dataItem.DataObj as IFXData, actionToBePerformed);

                        }
                    }
                    else
                        return null; // This is an invalid object for these types of actions

                // The data object itself is returned here, not a clone, except for accurate mass
                // spectrum items, which return null.
                case DataAction.ApplyNamingRangeTransformation:
                    if (dataItem.ItemType == ItemType.AccurateMassSpectrum)
                        return null;

                    return dataItem.DataObj;

                case DataAction.DeselectSelected:
                case DataAction.ClearTreeSelection:
                    return null;

                case DataAction.SetLabelDefinition:
                    // Only the line definition is cloned for label changes, not the full display
                    // preferences.
                    return dataItem.DisplayPreferences.LineDefinition.Clone();

                case DataAction.AutoscaleX:
                case DataAction.ZoomOutX:
                    // The zoom range on the chosen axis is cloned when it is set; when it is null,
                    // null is returned.
                    IPlotPreferences pref = dataItem.DisplayPreferences as IPlotPreferences;
                    if (pref.XZoomRange != null)
                        return pref.XZoomRange.Clone();
                    return null;

                case DataAction.AutoscaleY:
                case DataAction.ZoomOutY:
                    pref = dataItem.DisplayPreferences as IPlotPreferences;
                    if (pref.YZoomRange != null)
                        return pref.YZoomRange.Clone();
                    return null;
                case DataAction.SetHighlighting:
                    return dataItem.DisplayPreferences.Highlighted;
                case DataAction.SelectPeak:
                    // The saved state is the list of ints returned by GetHighLightedItems on the
                    // peak list; null is returned when the data object is not IFXData or has no
                    // peak list.
                    IFXData obj = dataItem.DataObj as IFXData;
                    if (obj != null)
                    {
                        IPeakList peaks = obj.PeakList;
                        if (peaks != null)
                        {
                            List<int> selectedPeaks = ((IItemHighlighting)peaks).GetHighLightedItems();
                            return selectedPeaks;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                case DataAction.ClearPeakList:
                case DataAction.RemovePeak:
                case DataAction.AddPeak:
                    // obj is reused from the SelectPeak case; these three actions save a clone of
                    // the whole peak list.
                    obj = dataItem.DataObj as IFXData;
                    if (obj != null)
                    {
                        IPeakList peaks = obj.PeakList;
                        if (peaks != null)
                        {
                            return peaks.Clone();
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                // The checkmark, exhibit and anchored states are returned as their current values.
                case DataAction.SetCheckmarkState:
                    return dataItem.CheckMarkState;
                case DataAction.Expose:
                    return dataItem.Exhibit;
                case DataAction.SetAnchored:
                    return dataItem.Anchored;

                default:
                    throw new System.NotImplementedException(actionToBePerformed.ToString());
            }
        }


        /// <summary>
        /// Used to determine which object is at which level so user can set descriptions properly.
        /// </summary>
        public virtual string Description
        {
            // The description is resolved on first read and cached in m_description. The first
            // CommandClassAttribute found on the type or its bases supplies the name; with none,
            // the type's full name is used.
            get
            {
                // string.Empty marks an unresolved description, so setting Description to an empty
                // string makes the next read resolve it again.
                if (m_description == string.Empty)
                {
                    object[] names = GetType().GetCustomAttributes(typeof(CommandClassAttribute), true);
                    foreach (object nm in names)
                    {
                        CommandClassAttribute cca = nm as CommandClassAttribute;
                        if (cca != null)
                        {
                            m_description = cca.Name;
                            break;
                        }
                    }
                    if (m_description == string.Empty)
                    {
                        m_description = GetType().ToString();
                    }
                }
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Actions this command will/has generated
        /// </summary>
        public IActionItemCollection Actions
        {
            // Returns the same GeneratedActions collection that the command builds, not a copy.
            get
            {
                return GeneratedActions;
            }
        }

        /// <summary>
        /// Each read sets the data view filter on GeneratedActions to the active view before
        /// testing it. A command whose generated actions are all internal is kept off the undo/redo
        /// stack; otherwise it is shown.
        /// </summary>
        public virtual bool VisibleOnUndoRedoStack
        {
            get
            {
                // set the data view to be the active view
                GeneratedActions.SetDataViewFilter(m_AppManager.DataHeirarchy.ActiveView);
                
                if (GeneratedActions.AreAllActionsInternal())
                {
                    return false;
                }

                return true;   
            }
        }
    }
}
