/*
 * @file QualCommandBase.cs
 *
 * This file is the base class for all QualCommandBase commands. A command 
 * in the CommandModel has a function to execute and Undo. This base class 
 * implements helper functions relavent to QA.
 */


using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Collections;
using System.ComponentModel;

using Agilent.MassSpectrometry.DataAnalysis;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;
using Agilent.MassSpectrometry.CommandModel.View;
using Agilent.MassSpectrometry.CommandModel.DataModel;
using Agilent.MassSpectrometry.CommandModel.ViewModel;

using Agilent.MassSpectrometry.AgilentCommands;
using Agilent.MassSpectrometry.ScriptingRecording;
using Agilent.MassSpectrometry.MsIdBiocAddin;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        /// <summary>
        /// This method find out the missing extracted peaks and add them to cpdnode later.
        /// </summary>
        /// <param name="missingTypes"></param>
        /// <param name="children"></param>
        private static void FindMissingTypeForOtherAlgo(ref CpdDataObjectType missingTypes, List<DataItem> children)
        {
            IMassSpectrum spectrumMS1 = null;
            IMassSpectrum spectrumMSMS = null;
            IChromatogram chromatogramMS = null;
            IChromatogram chromatogramMSMS = null;
            // Keeps the last matching child of each kind and stops as soon as all four kinds are
            // found. Chromatograms with a mixed MS/MS-MS scan type count as neither kind.
            for (int i = 0; i < children.Count; i++)
            {
                IMassSpectrum spectrum = children[i].InnerDataObject as IMassSpectrum;
                if (spectrum != null)
                {
                    if (spectrum.Description.MSDetails.MSStage == 1)
                    {
                        spectrumMS1 = spectrum;
                    }
                    else if (spectrum.Description.MSDetails.MSStage > 1)
                    {
                        spectrumMSMS = spectrum;
                    }
                }
                else
                {
                    IMSChromatogram chromatogram = children[i].InnerDataObject as IMSChromatogram;
                    if (chromatogram != null)
                    {
                        IMSDetails msDetails = chromatogram.Description.MSDetails;
                        if (!BaseUtilities.IsScanTypeMixedMSMS_MS(msDetails.MSScanType))
                        {
                            if (BaseUtilities.IsScanTypeMS(msDetails.MSScanType))
                            {
                                chromatogramMS = chromatogram;
                            }
                            else if (BaseUtilities.IsScanTypeMSMS(msDetails.MSScanType))
                            {
                                chromatogramMSMS = chromatogram;
                            }
                        }
                    }
                }

                if (spectrumMSMS != null && spectrumMS1 != null
                    && chromatogramMS != null && chromatogramMSMS != null)
                {
                    break;
                }
            }

            // Only adds flags to missingTypes; flags already set by the caller stay set.
            if (spectrumMSMS == null)
            {
                missingTypes |= CpdDataObjectType.MSMSSpectrum;
            }

            if (spectrumMS1 == null)
            {
                missingTypes |= CpdDataObjectType.MSSpectrum;
            }

            if (chromatogramMS == null)
            {
                missingTypes |= CpdDataObjectType.MSChromatogram;
            }

            if (chromatogramMSMS == null)
            {
                missingTypes |= CpdDataObjectType.MSMSChromatogram;
            }
        }
        /// <summary>
        /// Find compound/Show peaks and Molecule match workflow may need 
        /// to add extra chromatograms, spectra 
        /// </summary>
        /// <param name="diCompound">The hosting compound's NodeItem</param>
        /// <param name="missingTypes">Missing types of CpdFXData</param>
        /// <param name="actions"></param>
        protected void ExtractMissingCpdData(DataItem diCompound, CpdDataObjectType missingTypes, ActionItemCollection actions)
        {
            ICompound findCompoundResult = diCompound.InnerDataObject as ICompound;
            // Assumes the node holds an ICompound; otherwise this throws.
            List<Type> findCompoundAlgosUsed = findCompoundResult.GetFindCompoundAlgorithmTypes();
            // Make copy of the find compound result. Reuse the new one if we find missing FXData for shared results.
            // For example, if we request for ms for EcoMass and find it's missing, we will search for new ms. 
            // EcoMass and BC have same missing types. With BC ions from unidec, new ms should be used for both results.
            // Also if the requested chrmotogram for previous algorithm is available in result,
            // the returned ms for BC should match that chromatogram.
            ICompound newCompound = findCompoundResult.Clone();
            for (int i = 0; i < findCompoundAlgosUsed.Count; i++)
            {// Using the Find CompoundAlgor used in find compound results
                List<IFXData> missingObjects;
                GetCpdResultsObjects(this.GetAnalysis(diCompound.DataSourceID), missingTypes, newCompound, findCompoundAlgosUsed[i], out missingObjects);

                List<DataItem> children = m_DataHierarchy.GetChildDataItems(diCompound.ItemID, null);
                ICombinedIDResultsPlus combinedResults = newCompound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                IMergedIDHitPlus mergedCompound = null;
                if (combinedResults != null)
                {
                    mergedCompound = combinedResults.GetBest();
                }

                if (missingObjects != null && missingObjects.Count > 0)
                {
                    diCompound.SetDataObj(newCompound, actions);
                    for (int ipeak = 0; ipeak < missingObjects.Count; ipeak++)
                    {
                        DataItem newNodeItem = AddCompoundFXData(missingObjects[ipeak], diCompound, actions);
                        if (combinedResults != null && mergedCompound != null)
                        {
                            MassSpecDescription desc = missingObjects[ipeak].Description as MassSpecDescription;
                            if (desc != null)
                            {
                                IMassSpectrum ionSpecies = missingObjects[ipeak] as IMassSpectrum;
                                SetCpdNameOrFormulaInSpectrum(ionSpecies, mergedCompound, newNodeItem);
                                UpdateCombinedIDResultInCpdSpectrum(newNodeItem, combinedResults);
                                // MS/MS spectra also refresh the b/y ion assignments from the
                                // merged hit.
                                if (desc.MSDetails.MSStage == 2)
                                {
                                    UpdateBYIons(diCompound, combinedResults, mergedCompound);
                                }

                                // Update library search result
                                ISpectralLibrarySearchResult libSearchResult = newCompound.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                                if (libSearchResult != null)
                                {
                                    // Library search results are copied only onto LibraryIm
                                    // spectra or MS stage 2 spectra.
                                    if (desc.SpecType == SpecType.LibraryIm || desc.MSDetails.MSStage == 2)
                                    {
                                        UpdateLibSearchResultForSpectrum(newNodeItem, libSearchResult);
                                        UpdateLibSearchSuggestedBestHitForSpectrum(newNodeItem);
                                    }
                                }
                            }
                        }
                    }

                    ApplyIsotopePatternOnCpdMS1Spectrum(diCompound, ref mergedCompound);
                }

                // Queried again after the additions, so newly added spectra are included in the
                // consistency update.
                List<DataItem> chromatograms = m_DataHierarchy.GetChildDataItems(diCompound.ItemID, null);
                bool bMakeConsistent = NeedToMakeIonSpeciesConsistent(diCompound, chromatograms);
                if (bMakeConsistent)
                {
                    foreach (DataItem chromatogram in chromatograms)
                    {
                        IMassSpectrum spectrum = chromatogram.InnerDataObject as IMassSpectrum;
                        if (spectrum != null)
                        {
                            // combinedResults may be null here if the compound has no combined ID
                            // result.
                            UpdateTofSpectrumIonSpeciesWithBestMergedHit(combinedResults, spectrum, bMakeConsistent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the CpdFXData objects of the given types for a compound over all 
        /// find compound algorithms used for it.
        /// </summary>
        /// <param name="analysis"></param>
        /// <param name="cpd"></param>
        /// <param name="resObjType"></param>
        /// <returns></returns>
        protected List<IFXData> ExtractDifferentialCpdResults(Analysis analysis, ICompound cpd, CpdDataObjectType resObjType)
        {
            List<Type> findCompoundAlgosUsed = cpd.GetFindCompoundAlgorithmTypes();
            List<IFXData> cpdResults = new List<IFXData>();
            for (int i = 0; i < findCompoundAlgosUsed.Count; i++)
            {
                List<IFXData> algoResults = null;
                GetCpdResultsObjects(analysis, resObjType, cpd, findCompoundAlgosUsed[i], out algoResults);
                if (algoResults != null)
                {
                    // Results from all algorithms are joined, so the same kind of object can
                    // appear more than once.
                    cpdResults.AddRange(algoResults);
                }
            }

            return cpdResults;
        }

        /// <summary>
        /// This function gets all CpdFXData objects for a compound. This function is used 
        /// in different scenarios as follows:
        /// 1) After find compound, analysis msdetails object is set to a given object, user 
        /// runs command "Set Compound MSDetails from Results" to recreate cpd ms,msms and 
        /// associated chrmatograms.
        /// 2) Additional CpdFXData are needed during find compound/Molecule Match.
        /// 3) Additional CpdFXData(for example, MS1 spectrum) are needed during "Show Peaks".
        /// Find compound/Show peaks/Molecule match could run over different sets of FXData object.
        /// This function always extracts all FXData objects for a compound first, and then used extracted objects and skipped 
        /// existing objects to complete specieal tasks (such as find compound and Molecule match).
        /// So missing cpd FXData are also added cpd node inside this function.
        /// </summary>
        /// <param name="analysis"></param>
        /// <param name="iCompound"></param>
        /// <returns></returns>
        private void GetCpdResultsObjects(Analysis analysis, CpdDataObjectType missingTypes, ICompound iCompound, Type findCompoundAlgoType, out List<IFXData> missingObjects)
        {
            // CEF analyses never get extra compound data; the empty list makes callers skip them.
            if (analysis is CefAnalysis)
            {
                missingObjects = new List<IFXData>();
                return;
            }

            IFindCompounds findCompoundAlgo;
            IParameterSet findCompoundParamSet;
            FindAlgoAndPset(findCompoundAlgoType, missingTypes, out findCompoundAlgo, out findCompoundParamSet);
            // get the result (extractR) from Findcompound module used in find compound
            ICpdDetails details = iCompound.GetCpdDetails(findCompoundAlgoType);
            // Null when the compound has no details for this algorithm; callers check for null.
            missingObjects = null;
            if (details != null)
            {
                missingObjects = findCompoundAlgo.GetCpdDataObjects(iCompound, details, missingTypes, analysis.DataAccess, findCompoundParamSet);
            }
        }

        /// <summary>
        /// This function creates PeakFinder for mass spectrum
        /// </summary>
        /// <returns>A peak Find object</returns>
        public static IFindPeaks CreatePeakFinderForMassSpectrum()
        {
            // A new finder is created on each call.
            return new FindPeaksMS();
        }

        private List<IFXData> FilterOutIdenticalMS2Spectrum(List<IFXData> missingObjects)
        {
            List<IFXData> returnObjects = new List<IFXData>();
            bool isIdentical = false;
            for (int i = 0; i < missingObjects.Count; i++)
            {
                isIdentical = false;
                // The first object is always kept, whatever its type.
                if (i == 0)
                {
                    returnObjects.Add(missingObjects[0]);
                }
                else
                {
                    IMassSpectrum msSpec = missingObjects[i] as IMassSpectrum;
                    // Always add chromatogram and MS spectrum
                    if (msSpec == null || (msSpec != null && msSpec.Description.MSDetails.MSStage == 1))
                    {
                        returnObjects.Add(missingObjects[i]);
                        continue;
                    }

                    // If it is to add spectrum, compare the spectrum string with the already added list
                    foreach (IFXData existObject in returnObjects)
                    {
                        if (missingObjects[i].ToString() == existObject.ToString())
                        {
                            isIdentical = true;
                            break;
                        }
                    }

                    if (!isIdentical)
                    {
                        returnObjects.Add(missingObjects[i]);
                    }
                }
            }

            return returnObjects;
        }

        /// <summary>
        /// This function added fx data to the corresponding Compound node
        /// </summary>
        /// <param name="fxData"></param>
        /// <param name="diCompound"></param>
        /// <returns></returns>
        protected DataItem AddCompoundFXData(IFXData fxData, DataItem diCompound, ActionItemCollection actions)
        {
            DataItem retDataItem = null;
            Analysis analysis = GetAnalysis(diCompound.DataSourceID);
            // get cpd mass spec descriiption
            if (fxData is IChromatogram)
            {
                IChromatogram chrom = fxData as IChromatogram;
                // Check the child node of dataITem to see if it is already added.
                // This could happen when analyst recalculate peaks 
                retDataItem = AddChromatogram(chrom, diCompound.ItemID, analysis.DataSourceID, ItemGroup.Analysis, false, actions);
                // cpd label first peak(MS for show peak), and add method to Base data
                analysis.DataBusinessManager.LabelChromPeakList(chrom);
                #region if the compound is a ms, annotate ms chrom with ms details from cpd msdetails.
                ICpdMSMSDetails cpdMsmsDetails = m_AppManager.GetCpdMSMSDetails(diCompound);
                if (cpdMsmsDetails != null)
                {
                    m_AppManager.AnnotateChromMS2(analysis.DataBusinessManager.DataAccessObject, retDataItem, cpdMsmsDetails, actions);
                }
                #endregion
            }
            else if (fxData is ISpectrum)
            {
                ISpectrum spec = fxData as ISpectrum;
                // Spectra without peaks get peak finding; spectra with existing peaks only have
                // their peak list set up.
                if (spec.PeakList == null || spec.PeakList.Count == 0)
                {
                    analysis.DataBusinessManager.FindPeaksInPlot(spec, null);
                }
                else
                {
                    analysis.DataBusinessManager.SetupPeakList(spec);
                }
                retDataItem = AddSpectrum(spec, diCompound.ItemID, analysis.DataSourceID, ItemGroup.Analysis,
                                          diCompound.SourceItemId, diCompound.SourceSubId, false, actions);
                // cpd label first peak(MS for show peak), and add method to Base data
                analysis.DataBusinessManager.LabelSpectrumPeakList(spec);

                spec = null;
            }

            // set cpd result highlight to true if use can't see it.
            if (retDataItem != null)
            {
                // Marks the new node as a find-compound result. Null is returned if fxData is
                // neither a chromatogram nor a spectrum.
                retDataItem.SetFindCompoundResult(true, actions);
            }

            return retDataItem;
        }

        protected DataItem AddDifferentialCpdFXData(IFXData fxData, ICompound iCpd, DataItem dtDiffCpd, Analysis analysis, bool bSampleAnalysis, ActionItemCollection actions)
        {
            DataItem retDataItem = null;
            // The background-subtracted group is always overwritten by the if/else below, so a
            // differential item goes in either the sample or the background group.
            ItemGroup searchGroup = ItemGroup.BackgroundSubtractedAnalysis;
            if (bSampleAnalysis)
            {
                searchGroup = ItemGroup.SampleAnalysis;
            }
            else
            {
                searchGroup = ItemGroup.BackgroundAnalysis;
            }

            // get cpd mass spec descriiption
            if (fxData is IChromatogram)
            {
                IChromatogram chrom = fxData as IChromatogram;
                // Check the child node of dataITem to see if it is already added.
                // This could happen when analyst recalculate peaks 
                retDataItem = AddChromatogram(chrom, dtDiffCpd.ItemID, analysis.DataSourceID, searchGroup, false, actions);
                // cpd label first peak(MS for show peak), and add method to Base data
                analysis.DataBusinessManager.LabelChromPeakList(chrom);

                #region if the compound is a ms, annotate ms chrom with ms details from cpd msdetails.
                if (iCpd != null)
                {
                    ICpdMSMSDetails cpdMsmsDetails = m_AppManager.GetCpdMSMSDetails(iCpd);
                    if (cpdMsmsDetails != null)
                    {
                        m_AppManager.AnnotateChromMS2(analysis.DataBusinessManager.DataAccessObject, retDataItem, cpdMsmsDetails, actions);
                    }
                }
                #endregion
            }
            else if (fxData is ISpectrum)
            {
                ISpectrum spec = fxData as ISpectrum;
                if (spec.PeakList == null || spec.PeakList.Count == 0)
                {
                    analysis.DataBusinessManager.FindPeaksInPlot(spec, null);
                }
                else
                {
                    analysis.DataBusinessManager.SetupPeakList(spec);
                }
                // -1 marks no source item or sub-item, since differential compounds have no source
                // chromatogram.
                retDataItem = AddSpectrum(spec, dtDiffCpd.ItemID, analysis.DataSourceID, searchGroup, -1, -1, false, actions);
                // cpd label first peak(MS for show peak), and add method to Base data
                analysis.DataBusinessManager.LabelSpectrumPeakList(spec);

                spec = null;
            }

            // set cpd result highlight to true if use can't see it.
            if (retDataItem != null)
            {
                retDataItem.SetFindCompoundResult(true, actions);
            }

            return retDataItem;
        }

        protected List<DataItem> IntegrateAndExtractPeakSpectra(DataItem[] selectednodes, RangeCollection selectedRanges, bool unhighlightOthers, LimitProgressTracker progressTracker, bool extractPeakSpectra, ActionItemCollection actions, bool useUVChromForMS = false, bool useDeconvIntegrationParams = false, bool inhibitClearResults = false)
        {
            List<DataItem> peakSpectrumDataItems = new List<DataItem>();

            int progressStops = 100; // used if integrate and extract.
            if (extractPeakSpectra)
            {
                // Integration gets 0 to 75 percent, and the remaining 75 to 100 is handed to
                // spectrum extraction below.
                progressStops = 75; // must leave room for extract.
            }

            for (int i = 0; i < selectednodes.Length; i++)
            {
                DataItem diCurrent = selectednodes[i];

                // Integer split of progressStops across nodes. With 75 stops and 4 nodes, node 1
                // gets 18 to 37. The clamp guards the last slice.
                int start_percent = i * progressStops / (selectednodes.Length);
                int end_percent = (i + 1) * progressStops / selectednodes.Length;
                if (end_percent > progressStops)
                {
                    end_percent = progressStops;
                }

                IFXData chromatogram = selectednodes[i].DataObj as IFXData;
                //skip empyt chromatograms (when disable younger children, especially TOF compound ms)
                if (chromatogram != null && chromatogram.Count == 0)
                {
                    continue;
                }

                try
                {
                    // In UV-for-MS mode only the first node is integrated. The second node is used
                    // only as the MS source in ExtractMSPeakSpectraFromUV, which needs at least
                    // two nodes.
                    if (useUVChromForMS && i > 0)
                    {
                        break;
                    }

                    IntegrateChromatogram(diCurrent, selectedRanges, actions, progressTracker, start_percent, end_percent, useDeconvIntegrationParams);
                }
                catch (MSDAApplicationException msdae)
                {
                    // Application errors become user messages, so one failing chromatogram does
                    // not stop the others from being integrated.
                    foreach (IUserMessage msg in msdae.UserMessages)
                    {
                        actions.AddUserMessage(msg);
                    }
                }

                // A cancel returns what has been gathered so far. Since extraction comes after
                // this loop, that is an empty list.
                if (CancelCommandIndicator.Cancel)
                {
                    return peakSpectrumDataItems;
                }
            }

            if (extractPeakSpectra)
            {
                PSetResultsOption resultOption = m_AppManager[QualDAMethod.ParamKeyClearPeakSpectra] as PSetResultsOption;
                // inhibitClearResults overrides the user's clear-old-results option.
                bool clearOldResults = resultOption.ClearOldResults && !inhibitClearResults;

                bool checkMSor2ndPdaSpectrum = false;

                if (useUVChromForMS)
                {
                    peakSpectrumDataItems = ExtractMSPeakSpectraFromUV(selectednodes[0], selectednodes[1], clearOldResults, checkMSor2ndPdaSpectrum, ref unhighlightOthers, progressTracker, progressStops, 100, actions);
                }
                else
                {
                    peakSpectrumDataItems = ExtractPeakSpectra(selectednodes, SpecType.Centroid, clearOldResults, checkMSor2ndPdaSpectrum, ref unhighlightOthers, progressTracker, progressStops, 100, actions);
                }
            }

            return peakSpectrumDataItems;
        }


        protected List<DataItem> ExtractRangeSpectra(DataItem[] chromatogramItems, RangeCollection selectedRanges, bool unhighlightOthers, LimitProgressTracker progressTracker, int startPercent, int endPercent, ActionItemCollection actions, bool inhibitClearResults = false)
        {
            // Only the first chromatogram is used; the whole array is still passed to the
            // background check.
            DataItem chromatogramItem = chromatogramItems[0]; // always only 1    
            PSetResultsOption resultOption = m_AppManager[QualDAMethod.ParamKeyClearPeakSpectra] as PSetResultsOption;
            bool clearOldResults = resultOption.ClearOldResults;

            List<DataItem> peakSpectrumDataItems = new List<DataItem>();

            EnsureBackgroudPresentFromPeakExtraction(QualDataType.MS, chromatogramItems);

            if (progressTracker != null)
            {
                progressTracker.ReportProgress(ProgressStage.Start, startPercent, new QualUserMessage(QualMessage.ExtractingSpectra));
                progressTracker.CanCancelTask = true;
            }

            if (CancelCommandIndicator.Cancel)
            {
                return peakSpectrumDataItems;
            }

            // Deletes earlier Standard spectra taken from this same chromatogram before adding new
            // ones.
            if (clearOldResults && !inhibitClearResults)
            {
                DataItemQueryBuilder query = new DataItemQueryBuilder();
                query.ClearConditions();
                query.AddCondition(DataItemXMLAttrs.SourceItemId, CompareOptions.Equal, chromatogramItem.ItemID);
                query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, ItemGroup.Standard);
                DataItem[] oldSpectrumItems = m_DataHierarchy.QueryForDataItems(query);
                DeleteNodes(oldSpectrumItems, actions, false);
            }

            Analysis analysis = this.GetAnalysis(chromatogramItem.DataSourceID);
            AppBusinessManager abm = analysis.DataBusinessManager;

            IMassSpectrum[] backgroundSpectra = GetBackGroundSpectra(analysis.DataSourceID);
            IChromatogram selectedChromatogram = chromatogramItem.InnerDataObject as IChromatogram;
            ISpectrum[] peakSpectra = abm.ExtractSpectrum(selectedRanges, new IChromatogram[] { selectedChromatogram }, backgroundSpectra, SpecType.Centroid);

            List<SpectrumCreationHelper> peakSpectrumCreationList = new List<SpectrumCreationHelper>();

            foreach (ISpectrum peakSpectrum in peakSpectra)
            {
                SpectrumCreationHelper h = new SpectrumCreationHelper();

                // we know mass spec and chromatogram are the same, because extract checks that they came from same item
                h.PeakSpectrum = new QualFXData(peakSpectrum, ItemGroup.Standard, abm, m_AppManager);
                h.DataSourceID = analysis.DataSourceID;
                h.SourceItemId = chromatogramItem.ItemID;
                h.SourceSubId = ViewBase.UnDeterminedItemId;
                // Each new spectrum copies the chromatogram's highlight state as it was before any
                // spectra were added.
                h.HighlightState = chromatogramItem.Highlighted;

                peakSpectrumCreationList.Add(h);
            }

            foreach (SpectrumCreationHelper h in peakSpectrumCreationList)
            {
                DataItem new_mass_spec_di = AddNewSpectrum(h.DataSourceID, h.PeakSpectrum.RealFXData as ISpectrum, ItemGroup.Standard, h.SourceItemId, h.SourceSubId, unhighlightOthers, actions);
                // Only the first new spectrum may unhighlight other items; later ones add to the
                // selection.
                unhighlightOthers = false;

                peakSpectrumDataItems.Add(new_mass_spec_di);

                // set spec highlight to based on item's highlight state
                DataItem diChrom = m_DataHierarchy.GetDataItem(h.SourceItemId);
                // The source chromatogram is always highlighted, so its spectra remain visible
                // with it.
                if (!diChrom.Highlighted)
                {
                    SetHighlightState(diChrom, true, actions);
                }

                if (h.HighlightState)
                {
                    // make the spectra selected if they are not
                    if (!new_mass_spec_di.Highlighted)
                    {
                        SetHighlightState(new_mass_spec_di, true, actions);
                    }
                }
                else
                {
                    SetHighlightState(new_mass_spec_di, false, actions);
                }
            }

            return peakSpectrumDataItems;
        }

        protected void InitializeApplication(ActionItemCollection actions)
        {
            // call it if the method is read from file
            m_AppManager.InitializeApplication(actions);
            Initialize();
        }

        internal void ReadConfiguration(ActionItemCollection actions)
        {
            // Holds a failure from building the application-settings tree so the method-settings
            // tree can still be built first.
            Exception ex = null;
            SettingsEditorConfig config = new SettingsEditorConfig();
            Dictionary<string, IParameterSet> keyToCurrent = new Dictionary<string, IParameterSet>();
            Dictionary<string, IParameterSet> keyToOriginal = new Dictionary<string, IParameterSet>();
            try
            {
                CreateSettingsNodes(config, ItemGroup.AppSettingsDocument, keyToCurrent, keyToOriginal, actions);
            }
            catch (Exception e)
            {
                ex = e;
            }

            // Both trees share keyToCurrent and keyToOriginal, so a parameter set used by both
            // documents gets a single clone pair and both trees edit the same copy.
            CreateSettingsNodes(config, ItemGroup.MethodSettingsDocument, keyToCurrent, keyToOriginal, actions);
            if (ex != null)
            {
                // Settings nodes for the method tree are built before the application-settings
                // error is rethrown, so a failure in the app settings never leaves the method tree
                // unbuilt. Rethrowing with "throw ex" resets the stack trace to this line.
                throw ex;
            }
        }

        protected void CreateSettingsNodes(SettingsEditorConfig config, ItemGroup itemGroupOfNodes,
                              Dictionary<string, IParameterSet> keyToCurrent,
                              Dictionary<string, IParameterSet> keyToOriginal, ActionItemCollection actions)
        {
            ISettingsEditorItem[] settingItems;
            bool isDAMethod = false;
            string docName;
            if (itemGroupOfNodes == ItemGroup.MethodSettingsDocument)
            {
                // read from qualitative-specific file
                isDAMethod = true;
                settingItems = config.MethodSettingItems;
                docName = m_AppManager.GetCurrentQualDAMethod().MethodName;
            }
            else if (itemGroupOfNodes == ItemGroup.AppSettingsDocument)
            {
                settingItems = config.ApplicationSettingItems;
                docName = m_AppManager.QualAppSettingsMethod.MethodName;
            }
            else
            {
                // Any other item group builds nothing.
                return;
            }

            // See if the Settings or MethodSettings doc nodes have any children.
            // If so, they are currently loaded; we delete them since they're out of date.
            // For Methods, we may be in the midst of reading another method.
            DataItemQueryBuilder criteria = new DataItemQueryBuilder();
            criteria.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, itemGroupOfNodes);
            criteria.AddCondition(DataItemXMLAttrs.ItemTypeStr, CompareOptions.Equal, ItemType.Document);
            DataItem[] documentNodes = m_DataHierarchy.QueryForDataItems(criteria);
            if (documentNodes.Length > 0)
            {
                // Only the first matching document node is deleted. The tree is rebuilt from
                // scratch each time so it never holds out-of-date sections.
                DeleteSubtree(documentNodes[0], actions, true);
            }

            Dictionary<string, int> keyToParentNode = new Dictionary<string, int>();
            // Create a doc node
            DataItem parentDataItem = CreateChildDataItem(ViewBase.RootItemId, ViewBase.UnDeterminedItemId,
                                            ItemType.Document, itemGroupOfNodes, false,
                                            CheckMarkStatus.Disabled, null, actions);
            // The empty key stands for the document node, so top-level items give "" as their
            // parent key.
            keyToParentNode.Add("", parentDataItem.ItemID);

            // Create sections/subsections
            for (int i = 0; i < settingItems.Length; i++)
            {
                SettingsEditorItem currentEditorItem = settingItems[i] as SettingsEditorItem;
                // In a method document, a section with no pset keys of its own is created only if
                // a later item names it as parent. Children must come after their parent in the
                // array; an earlier child is not seen by this scan.
                if (isDAMethod && currentEditorItem != null && currentEditorItem.PSetUseKeyNames.Length == 0)
                {
                    bool hasChild = false;
                    string currentKey = currentEditorItem.SettingsEditorKey;
                    for (int j = i + 1; j < settingItems.Length; j++)
                    {
                        SettingsEditorItem nextEditorItem = settingItems[j] as SettingsEditorItem;
                        // Assumes every item in settingItems is a SettingsEditorItem; any other
                        // item type gives null here and throws.
                        if (nextEditorItem.ParentSettingsEditorKey == currentKey)
                        {
                            hasChild = true;
                            break;
                        }
                    }

                    if (!hasChild)
                    {
                        continue;
                    }
                }

                // An item whose parent key was never added, because the parent was skipped or
                // comes later, is silently dropped along with its subtree.
                if (currentEditorItem != null && keyToParentNode.ContainsKey(currentEditorItem.ParentSettingsEditorKey))
                {
                    int parentNodeID = keyToParentNode[currentEditorItem.ParentSettingsEditorKey];
                    DataItem diChild = CreateChildDataItem(parentNodeID, ViewBase.UnDeterminedItemId, ItemType.Section,
                                                itemGroupOfNodes, false, CheckMarkStatus.Disabled, currentEditorItem, actions);
                    // Add throws if two items share a SettingsEditorKey.
                    keyToParentNode.Add(currentEditorItem.SettingsEditorKey, diChild.ItemID);
                    SetSettingsPSetReferences(keyToCurrent, keyToOriginal, diChild, actions);
                }
            }
        }

        private void SetSettingsPSetReferences(Dictionary<string, IParameterSet> keyToCurrent, Dictionary<string, IParameterSet> keyToOriginal, DataItem settingsDataItem, ActionItemCollection actions)
        {
            SettingsEditorItem editorItem = settingsDataItem.DataObj as SettingsEditorItem;

            // All changes to the node are wrapped between StartDataItemUpdate and
            // EndDataItemUpdate, so they are recorded as one content update.
            DataActionItem action = actions.StartDataItemUpdate(DataAction.ContentUpdate, settingsDataItem);

            // Unsubscribed before Clear and resubscribed after the new references are set, so
            // value-change events never fire against a half-built reference array.
            m_DataHierarchy.UnSubscribePSetValueChangeEvent(editorItem);

            editorItem.Clear();
            PSetReferences[] psetReferences = new PSetReferences[editorItem.PSetUseKeyNames.Length];
            for (int i = 0; i < editorItem.PSetUseKeyNames.Length; i++)
            {
                string pSetUseKeyName = editorItem.PSetUseKeyNames[i];
                // Keys are trimmed before lookup, so " Key" and "Key" map to the same clone pair.
                pSetUseKeyName = pSetUseKeyName.Trim();
                if (!keyToOriginal.ContainsKey(pSetUseKeyName))
                {
                    IParameterSet pset = m_AppManager.GetMethodPset(pSetUseKeyName, false);
                    // A pset key seen for the first time gets two separate clones: the current one
                    // is edited, and the original keeps the starting values to compare against.
                    // Later nodes using the same key reuse these clones.
                    keyToCurrent.Add(pSetUseKeyName, pset.Clone() as IParameterSet);
                    keyToOriginal.Add(pSetUseKeyName, pset.Clone() as IParameterSet);
                }
                psetReferences[i].CurrentPSet = keyToCurrent[pSetUseKeyName];
                psetReferences[i].OriginalPSet = keyToOriginal[pSetUseKeyName];
            }

            editorItem.SetPSets = psetReferences;
            m_DataHierarchy.SubscribeToPSetValueChangeEvent(editorItem);

            m_DataHierarchy.SetSettingsEditorItemState(settingsDataItem, actions);

            actions.EndDataItemUpdate(action);
        }

        protected void RefreshMethodNodes(ActionItemCollection actions)
        {
            DataItem qualSettingsNodeItem = this.GetMethodSettingsNode();
            if (qualSettingsNodeItem != null)
            {
                m_DataHierarchy.RefreshDescription(qualSettingsNodeItem, actions);
            }

            // Update the method's param set references
            DataItemQueryBuilder query = new DataItemQueryBuilder();

            // Refreshes every Section node in the hierarchy, both application and method. Fresh
            // dictionaries here mean all nodes with the same key again share one new clone pair.
            query.AddCondition(DataItemXMLAttrs.ItemTypeStr, CompareOptions.Equal, ItemType.Section);
            DataItem[] SettingsNodes = m_DataHierarchy.QueryForDataItems(query);

            Dictionary<string, IParameterSet> keyToCurrent = new Dictionary<string, IParameterSet>();
            Dictionary<string, IParameterSet> keyToOriginal = new Dictionary<string, IParameterSet>();
            for (int i = 0; i < SettingsNodes.Length; i++)
            {
                this.SetSettingsPSetReferences(keyToCurrent, keyToOriginal, SettingsNodes[i], actions);
            }
        }

        protected void OnOpenDAMethod(QualDAMethod qualDAMethod, ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceVerbose, Tm.Start);
            try
            {
                // Recorded first, so the method change is part of the action history before the
                // new method is applied.
                actions.OpenedMethod();

                // The method must be current before RefreshMethodNodes, because the pset clones
                // are taken from the current method.
                m_AppManager.SetCurrentQualDAMethod(qualDAMethod, actions);

                // Either there is no method data item, or, there is a method data item and it is
                // the same as the incoming method data item (because actions history was being executed).
                RefreshMethodNodes(actions);
                
                // Update the LC clock delay settings in accordance with the new method being opened

                // Retrieve the device delay info from the newly opened method 
                IPSetDeviceDelayInfo methDevDelay = m_AppManager[QualDAMethod.ParamKeyDeviceDelayInfo] as IPSetDeviceDelayInfo;
                // Iterate through all of the loaded analyses 
                IDictionaryEnumerator en = m_AppManager.DataFilesTable.GetEnumerator();
                en.Reset();
                while (en.MoveNext())
                {
                    // Assumes every DataFilesTable value is an Analysis; any other value gives
                    // null and throws here.
                    Analysis anal = en.Value as Analysis;
                    // Imported analyses are not attached to an instrument, and therefore have no device delay
                    // info, so this operation would fail.  Skip if 'imported.'
                    if (!anal.IsImportedAnalysis())
                    {
                        // Update the device delay info of the analysis' data access object with the new 
                        // method's device delay info 
                        anal.DataAccess.UpdateDelayInformation(methDevDelay);

                        m_AppManager.SetDataAccessStorageMode(m_DataHierarchy.GetDataItem(anal.DataSourceID), actions);
                    }
                }

                CheckIfTOFDataIsAvailable(actions);

            }
            catch (Exception e)
            {
                Trace.WriteLineIf(Ts.TraceError, Tm.Caught);
                Trace.WriteLineIf(Ts.TraceError, "OpenDAMethod failed with error: {0}", e.Message);
                // Logged and rethrown unchanged, so callers still see the original exception and
                // stack trace.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(Ts.TraceVerbose, Tm.Finish);
            }
        }

        /// <summary>
        /// The compound finder of the given type and the method's parameter set its compounds'
        /// data objects are extracted again with (GetCpdDataObjects): the targeted MS/MS
        /// processing for targeted MS/MS, the formula settings for find by formula, the molecular
        /// feature processing for the molecular feature extractor, the chromatogram deconvolution
        /// settings for deconvolution, the MRM settings for MRM, the auto MS/MS settings for auto
        /// MS/MS. The finder is made by its parameterless constructor.
        /// </summary>
        protected void FindAlgoAndPset(Type findCompoundAlgoType, CpdDataObjectType missingTypes,
            out IFindCompounds findCompoundAlgo, out IParameterSet findCompoundParamSet)
        {
            findCompoundAlgo = Activator.CreateInstance(findCompoundAlgoType) as IFindCompounds;
            if (findCompoundAlgo == null)
            {
                throw new ArgumentException("Not a compound finder: " + findCompoundAlgoType, "findCompoundAlgoType");
            }
            string key = null;
            if (findCompoundAlgoType == typeof(FindCpdsManualMsMs))
            {
                key = QualDAMethod.ParamKeyTargetedMSMS_Processing;
            }
            else if (findCompoundAlgoType == typeof(FindCpdsByFormula))
            {
                key = QualDAMethod.ParamKeyFindCompoundsFormula;
            }
            else if (findCompoundAlgoType == typeof(FindCpdsMassHunter))
            {
                key = QualDAMethod.ParamKeyMFEProcessing;
            }
            else if (findCompoundAlgoType == typeof(AMDISAlgorithm))
            {
                key = QualDAMethod.ParamkeyChromDeconvolution;
            }
            else if (findCompoundAlgoType == typeof(FindCompoundsByMRM))
            {
                key = QualDAMethod.ParamKeyMRMSettings;
            }
            else if (findCompoundAlgoType == typeof(FindCpdsAutoMsMs))
            {
                key = QualDAMethod.ParamKeyFindCpdsAutoMsMs;
            }
            findCompoundParamSet = key == null ? null : m_AppManager[key];
        }
    }
}
