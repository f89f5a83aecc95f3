/*
 * Picks which spectra of a compound go to spectral library search, runs the search on them, and
 * writes the merged hits back to the compound and to each searched spectrum. The spectra are
 * chosen by where the compound came from. Imported, external and database compounds use the first
 * spectrum type in a priority list that exists or can be extracted. MFE-by-search compounds use a
 * cleaned spectrum, and the rest use MS/MS spectra filtered by collision energy. After storing the
 * hits, the search step can give every searched TOF spectrum one shared ion species and move
 * rewritten MFE evidence between child spectra. All edits go through m_DataHierarchy and are
 * recorded in GeneratedActions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Definitions;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.UI;
using Agilent.MassSpectrometry.UI;
using Agilent.MassSpectrometry.UI.Model;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase : CommandBase, Agilent.MassSpectrometry.DataAnalysis.Qualitative.IQualCommand
    {        
        #region Private Methods

        /// <summary>
        /// The compound item's InnerDataObject is expected to be an ICompound. The out list is
        /// always created and may come back empty.
        /// </summary>
        private void GetCompoundSpectrumForLibSearch(DataItem cpdDataItem,
                                            out List<DataItem> specDataItems)
        {
            // Created before any branch so that every return path hands back a list, empty when no
            // spectrum qualifies.
            specDataItems = new List<DataItem>();

            var cpd = cpdDataItem.InnerDataObject as ICompound;

            // The imported-analysis test comes first, so a compound from an imported analysis
            // takes this branch whatever its mining algorithm is.
            if (GetAnalysis(cpdDataItem.DataSourceID).IsImportedAnalysis() ||
                        cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.ExternalCompound ||
                        cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.DatabaseCompound)
            {
                DataItem specDat = null;
                IMassSpectrum spec = null;
                // Array order is the priority. For example, if no CommonLibSearchSpec child exists
                // and none can be extracted, CompoundSpectrum is tried next, and so on down to
                // CompoundMFESpec.
                CpdDataObjectType[] correctForGeneratedSpecTypeOrder = new CpdDataObjectType[]
                                                                   {
                                                                       CpdDataObjectType.CommonLibSearchSpec,
                                                                       CpdDataObjectType.CompoundSpectrum,
                                                                       CpdDataObjectType.CompoundCleanedSpec,
                                                                       CpdDataObjectType.UnresolvedSpectrum, 
                                                                       CpdDataObjectType.CompoundMFESpec
                                                                   };
                for (int i = 0; i < correctForGeneratedSpecTypeOrder.Length; i++)
                {
                    // Each attempt may extract missing compound data, which adds child items to
                    // the hierarchy and records actions in GeneratedActions.
                    FindOrCreateCpdSpectrum(cpdDataItem, correctForGeneratedSpecTypeOrder[i], out specDat, out spec);
                    // The out values are both null when nothing was found, so the loop stops at
                    // the first type that yields a spectrum. If no type does, specDat stays null
                    // and the list is returned empty.
                    if (specDat != null && spec != null)
                    {
                        break;
                    }
                }

                if (specDat != null)
                {
                    specDataItems.Add(specDat);
                }

                return;
            }
            else if (cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.MFEByCpdSearch)
            {
                //MFE compound            
                DataItem specDataItem = null;
                IMassSpectrum spectrum = null;
                // Only the data item is kept; a null item leaves the list empty.
                FindOrCreateCleanedSpectrum(cpdDataItem, out specDataItem, out spectrum);
                if (specDataItem != null)
                {
                    specDataItems.Add(specDataItem);
                }
                return;
            }
            else // isotope cluster
            {
                // May trigger extraction of compound spectra when none of the wanted MS/MS spectra
                // exist yet.
                DataItem[] specItems = GetCpdMS2SpectraForLibSearch(cpdDataItem);
                List<DataItem> filteredSpecItems = new List<DataItem>();
                if (specItems != null && specItems.Length > 0)
                {                    
                    foreach (var spec in specItems)
                    {
                        var curSpec = spec.InnerDataObject as IMassSpectrum;
                        if (curSpec != null)
                        {
                            // A spectrum is kept when it was filtered on collision energy or has a
                            // non-zero collision energy. For example, an unfiltered spectrum at
                            // collision energy 0 is dropped, so the result can be empty.
                            if (curSpec.Description.MSDetails.FilteredOnCollisionEnergy || curSpec.Description.MSDetails.CollisionEnergy != 0)
                            {
                                filteredSpecItems.Add(spec);
                            }
                        }
                    }                    
                }
                specDataItems.AddRange(filteredSpecItems);
            }
        }

        /// <summary>
        /// specDataItem must hold at least one item: the first one supplies the analysis, and so
        /// the business manager used for peak labelling, for all of them. Each spectrum is searched
        /// and the hits are merged and capped at MaxHitCount. Clones of the hits are stored on the
        /// compound and on every spectrum, and then the ion species is reconciled.
        /// </summary>
        private void LibSearchForCompoundSpec(ISpectralLibrarySearch libSearch,
                                        ILibrarySearchSettings searchSettings,
                                        DataItem cpdDataItem,
                                        DataItem[] specDataItem)
        {
            Analysis relevantAnalysis = GetAnalysis(specDataItem[0].DataSourceID);
            Agilent.MassSpectrometry.AppBusinessManager dataBusinessManager = relevantAnalysis.DataBusinessManager;

            // The shared searchSettings object is changed here and keeps this FileInformation for
            // later searches. CEF analyses are left out.
            if (!(relevantAnalysis is Agilent.MassSpectrometry.DataAnalysis.Qualitative.CefAnalysis) && 
                relevantAnalysis.DataAccess != null && relevantAnalysis.DataAccess.FileInformation != null)
            {
                searchSettings.FileInformation = relevantAnalysis.DataAccess.FileInformation;
            }

            // This is also true for an empty array, so an empty or multi-species set never enters
            // the species handling below.
            bool compoundSpectrumWithMultipleSpecies = CompoundSpecWithMultipleSpecies(specDataItem);

            var cpdMiningAlgorithm = (cpdDataItem.InnerDataObject as ICompound).CpdMiningAlgorithm;
            // Species are reassigned only for a single-species set from the two common ECI mining
            // algorithms.
            bool resolveComplexCpdSpectraSpecies = (!compoundSpectrumWithMultipleSpecies &&
                                                    (cpdMiningAlgorithm == CpdMiningAlgorithm.AllCpdsCommonECISpectra ||
                                                    cpdMiningAlgorithm == CpdMiningAlgorithm.SimpleAnalyteCommonECISpectra));
        
            
            List<ISpectralLibrarySearchHit> searchHitsForCompound = new List<ISpectralLibrarySearchHit>();

            for (int i = 0; i < specDataItem.Length; i++)
            {
                ISpectralLibrarySearchResult searchHits = null;

                var msSpec = specDataItem[i].InnerDataObject as IMassSpectrum;
                // A null search result adds nothing for that spectrum.
                searchHits = libSearch.Search(cpdDataItem.InnerDataObject as ICompound,
                                                                msSpec,
                                                                searchSettings);

                if (searchHits != null)
                {
                    foreach (ISpectralLibrarySearchHit hit in searchHits.Hits)
                    {
                        // With several species, hits found on a TOF spectrum are kept only when
                        // their ion species matches the spectrum's product-ion species. For
                        // example, a [M+Na]+ hit found on the [M+H]+ spectrum is dropped.
                        // Otherwise every hit is kept.
                        if (!compoundSpectrumWithMultipleSpecies || !(msSpec is TofSpectrum) ||
                            hit.IonSpecies == (msSpec as TofSpectrum).SpeciesForProductIonSpectra)
                        {
                            // Both the library spectrum and any target spectrum get their peak
                            // lists labelled before the hit is collected.
                            dataBusinessManager.LabelSpectrumPeakList(hit.LibrarySpectrum);
                            var targetSpec = hit.TargetSpectrum;
                            if (targetSpec != null)
                            {                                
                                dataBusinessManager.LabelSpectrumPeakList(targetSpec);
                            }
                            searchHitsForCompound.Add(hit);
                        }
                    }
                }
            }

            // A negative MaxHitCount disables the cap. Example: 12 hits with a cap of 10 are
            // sorted with s_matchScoreComparer and the entries at indexes 10 and 11 are removed. A
            // cap of 0 removes every hit.
            int maxHitCount = (int)searchSettings.UnitMassSearchSettings.MaxHitCount;

            if (maxHitCount >= 0 && searchHitsForCompound.Count > maxHitCount)
            {
                // Sorting happens only when trimming; otherwise hits stay in spectrum order, then
                // in the order each search returned them.
                searchHitsForCompound.Sort(s_matchScoreComparer); 
                
                int numToRemove = searchHitsForCompound.Count - maxHitCount;
                searchHitsForCompound.RemoveRange(maxHitCount, numToRemove);
            }

            // Clones go into a new result object, and this same object is then handed to the
            // compound and to each spectrum below.
            ISpectralLibrarySearchResult results = new SpectralLibrarySearchResult();

            foreach (ISpectralLibrarySearchHit hit in searchHitsForCompound)
            {
                var clone = (hit as ICloneable).Clone() as ISpectralLibrarySearchHit;
                results.Hits.Add(clone);
            }
            // UpdateLibSearchSuggestedBestHitForCpd reads the result from the compound's result
            // list, so it must run after this store.
            UpdateLibSearchResultForCpd(cpdDataItem, results);

            UpdateLibSearchSuggestedBestHitForCpd(cpdDataItem);

            CorrelateCompoundChromByPkLabel(cpdDataItem, GeneratedActions);

            SetCpdFXDataWithCpdlabel(cpdDataItem, GeneratedActions);

            m_DataHierarchy.RefreshDescription(cpdDataItem, GeneratedActions);

            // iSpeciesCpdSpec is the first spectrum's species, and changeSpecies ends up as the
            // last species that differs from it. For example, species A, A, B give changeSpecies
            // B.
            string iSpeciesCpdSpec = string.Empty;
            string iSpeciesSpec = string.Empty;
            string changeSpecies = string.Empty;
            bool isTOFSpec = false;
            if (!compoundSpectrumWithMultipleSpecies)
            {
                // Only the first item decides whether the set is treated as TOF spectra.
                TofSpectrum specRangeS = specDataItem[0].InnerDataObject as TofSpectrum;
                if (specRangeS != null)
                {
                    iSpeciesCpdSpec = specRangeS.SpeciesForProductIonSpectra;
                    isTOFSpec = true;
                }
            }
            for (int i = 0; i < specDataItem.Length; i++)
            {
                // Each spectrum gets the shared result and its own best-hit update in the same
                // pass that tracks species.
                UpdateLibSearchResultForSpectrum(specDataItem[i], results);
                if (!compoundSpectrumWithMultipleSpecies)
                {
                    if (isTOFSpec)
                    {
                        iSpeciesSpec = (specDataItem[i].InnerDataObject as TofSpectrum).SpeciesForProductIonSpectra;
                        if (iSpeciesSpec != iSpeciesCpdSpec)
                        {
                            changeSpecies = iSpeciesSpec;
                        }
                    }
                }
                UpdateLibSearchSuggestedBestHitForSpectrum(specDataItem[i]);
            }


            int index;
            string speciesS;
            IMassSpectrum mfeSpectrum;
            IMassSpectrum mfeSpectrumOfIncorrectSpecies;
            List<DataItem> childSpecs;

            if (isTOFSpec)
            {
                // Every searched spectrum is given the differing species. For example, a set with
                // species A and B ends with both set to B.
                if (resolveComplexCpdSpectraSpecies && changeSpecies != string.Empty && changeSpecies != iSpeciesCpdSpec && !compoundSpectrumWithMultipleSpecies)
                {
                    for (index = 0; index < specDataItem.Length; index++)
                    {
                        speciesS = (specDataItem[index].InnerDataObject as TofSpectrum).SpeciesForProductIonSpectra;
                        if (speciesS != changeSpecies)
                        {
                            (specDataItem[index].InnerDataObject as TofSpectrum).SpeciesForProductIonSpectra = changeSpecies;                         
                        }
                    }

                    if ((cpdDataItem.InnerDataObject as ICompound).CpdMiningAlgorithm == CpdMiningAlgorithm.AllCpdsCommonECISpectra ||
                        (cpdDataItem.InnerDataObject as ICompound).CpdMiningAlgorithm == CpdMiningAlgorithm.SimpleAnalyteCommonECISpectra)
                    {
                        mfeSpectrum = null;
                        mfeSpectrumOfIncorrectSpecies = null;
                        // Among the compound's children, the last CompoundCleanedSpec becomes the
                        // evidence source. The last other spectrum that is not MS2 becomes the
                        // receiver.
                        childSpecs = this.m_DataHierarchy.GetChildDataItems(cpdDataItem.ItemID, null);
                        foreach (var item in childSpecs)
                        {
                            var msSpec = item.InnerDataObject as IMassSpectrum;
                            if (msSpec != null &&
                                msSpec.Description.SpecType == SpecType.CompoundCleanedSpec)
                            {
                                mfeSpectrumOfIncorrectSpecies = item.InnerDataObject as IMassSpectrum;
                            }
                            else if (msSpec != null &&
                                    msSpec.Description.SpecType != SpecType.CompoundCleanedSpec && msSpec.Description.MSDetails.MSStage != 2)
                            {
                                mfeSpectrum = item.InnerDataObject as IMassSpectrum; 
                            }
                        }                     
                        
                        IMfeEvidenceResults resultCopy = null; 
                        // Returns null when no cleaned spectrum or evidence exists. That skips the
                        // transfer below, as does a missing receiver.
                        resultCopy = UpdateIonSpeciesInMFEEvidence(changeSpecies, mfeSpectrumOfIncorrectSpecies);
                        // The evidence is moved only when both spectra were found; the receiving
                        // spectrum's earlier evidence is replaced by the copy.
                        if (resultCopy != null && mfeSpectrum != null)
                        {                            
                            IMfeEvidenceResults incorrectSpeciesResult = mfeSpectrum.ResultList.ResultOfType(typeof(IMfeEvidenceResults)) as IMfeEvidenceResults;
                            mfeSpectrum.ResultList.Remove(incorrectSpeciesResult);                              
                            // The receiver gets a clone, so the two spectra do not share one
                            // evidence object.
                            mfeSpectrum.ResultList.Add(resultCopy.Clone());                             
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there is no spectrum or no MFE evidence result. Evidence whose peak
        /// list is null, empty or already spans several species is returned unchanged. Otherwise
        /// every peak's ion species is set to newSpecies on the result still held by the spectrum.
        /// </summary>
        private static IMfeEvidenceResults UpdateIonSpeciesInMFEEvidence(string newSpecies, IMassSpectrum mfeSpectrum)
        {
            if (mfeSpectrum == null)
            {
                return null;
            }

            IMfeEvidenceResults evidenceResult = mfeSpectrum.ResultList.ResultOfType(typeof(IMfeEvidenceResults)) as IMfeEvidenceResults;
            if (evidenceResult == null)
            {
                return null;
            }

            var allMasses = evidenceResult.PeakInfo;
            if (EvidencePeakListHasMultipleSpecies(allMasses))
            {
                return evidenceResult;
            }


            //remove the real result
            mfeSpectrum.ResultList.Remove(evidenceResult);

            //update all of the masses
            foreach (IMsPeakInfo msPeak in allMasses)
            {
                msPeak.IonSpecies = newSpecies;
            }

            mfeSpectrum.ResultList.Add(evidenceResult);

            return evidenceResult;
        }

        /// <summary>
        /// A null or empty list counts as multiple species, so the caller leaves such evidence
        /// alone. Empty species strings are ignored; for example, peaks A, empty, A count as one
        /// species and give false, while A and B give true.
        /// </summary>
        private static bool EvidencePeakListHasMultipleSpecies(ICoreList<IMsPeakInfo> msPeakInfo)
        {
            if (msPeakInfo == null || msPeakInfo.Count == 0)
            {
                return true;
            }

            List<string> speciesList = new List<string>();
            foreach (IMsPeakInfo peak in msPeakInfo)
            {
                if (peak.IonSpecies != string.Empty && peak.IonSpecies != "" && !speciesList.Contains(peak.IonSpecies))
                {
                    speciesList.Add(peak.IonSpecies);
                }
            }

            if (speciesList.Count > 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only TofSpectrum items with a non-empty species are counted, and null or empty input
        /// gives true. For example, TOF spectra with species A and B give true, while one species
        /// or no TOF spectra give false.
        /// </summary>
        private bool CompoundSpecWithMultipleSpecies(DataItem[] specDataItem)
        {
            if (specDataItem == null || specDataItem.Count() == 0)
            {
                return true;
            }

            List<string> speciesList = new List<string>();
            for (int i = 0; i < specDataItem.Length; i++)
            {
                TofSpectrum specRange = specDataItem[i].InnerDataObject as TofSpectrum;
                if (specRange != null && specRange.SpeciesForProductIonSpectra != string.Empty && !speciesList.Contains(specRange.SpeciesForProductIonSpectra))
                {
                    speciesList.Add(specRange.SpeciesForProductIonSpectra);
                }
            }

            if (speciesList.Count() > 1)
            {
                return true;
            }            
            return false;
        }

        /// <summary>
        /// Returns false when the application parameters hold no multiple-library selection or it
        /// is empty. In that case it also highlights the settings editor item for the library
        /// search parameters, if one is found.
        /// </summary>
        protected bool CheckSpectralLibPath()
        {           
            IPSetMultipleLibrarySelection multiLib = null;

            multiLib = m_AppManager[QualDAMethod.ParamKeyMultipleLibrarySelection] as IPSetMultipleLibrarySelection;
            if (multiLib == null || multiLib.Count <= 0)
            {
                int itemID = FindSettingsEditorItem(QualDAMethod.ParamKeyLibrarySearch);
                if (itemID != -1)
                {
                    HighlightDataItem(itemID, true, GeneratedActions);
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns -1 when no settings editor item has a parameter set with this usage key. The
        /// break leaves only the inner loop, so when several items match, the last one queried
        /// wins.
        /// </summary>
        private int FindSettingsEditorItem(string UsageKey)
        {
            int settingsEditorItemID = -1;

            // query for the settings editor items
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.TreeItemType, CompareOptions.Equal, ItemType.SettingsEditorItem);
            DataItem[] items = this.m_DataHierarchy.QueryForDataItems(queryBuilder);                       

            foreach (DataItem item in items)
            {
                SettingsEditorItem editorItem = item.DataObj as SettingsEditorItem;
                if (editorItem.PSets != null)
                {
                    for (int iPSet = 0; iPSet < editorItem.PSets.Length; ++iPSet)
                    {
                        if (editorItem.PSets[iPSet].OriginalPSet.UsageKey == UsageKey)
                        {
                            settingsEditorItemID = item.ItemID;
                            break;
                        }
                    }
                }
            }

            return settingsEditorItemID;
        }

        /// <summary>
        /// Keeps the selected items whose analysis is imported, in selection order; the array is
        /// empty when none are.
        /// </summary>
        private void FindImportedCpds(DataItem[] selectedItems,
                                     out DataItem[] importedCpds)
        {
            List<DataItem> importedCompounds = new List<DataItem>();
            for (int i = 0; i < selectedItems.Length; i++)
            {
                var dataItem = selectedItems[i];
                if (GetAnalysis(dataItem.DataSourceID).IsImportedAnalysis())
                {
                    importedCompounds.Add(dataItem);
                }
            }

            importedCpds = importedCompounds.ToArray();
        }


        /// <summary>
        /// helper function to find specific cpd spectrtum
        /// </summary>
        protected void FindOrCreateCpdSpectrum(DataItem di,
                                CpdDataObjectType typeOfSpectrum,
                                out DataItem diCpdSpectrum,
                                out IMassSpectrum cpdSpectrum)
        {
            // Unsupported types make GetSpecTypeFromCpdDataObjectType throw ArgumentException
            // before any lookup. Otherwise the children are checked, missing data is extracted,
            // and the check is repeated. The out values stay null if the spectrum still does not
            // exist.
            bool bFound = false;
            SpecType specType = GetSpecTypeFromCpdDataObjectType(typeOfSpectrum);
            
            bFound = IsCpdSpectrumAvailable(di, typeOfSpectrum, out diCpdSpectrum, out cpdSpectrum);
            if (bFound == true)
            {
                return;
            }


            // Extraction adds children to the hierarchy, which the second lookup can then find.
            ExtractMissingCpdData(di, typeOfSpectrum, GeneratedActions);
            bFound = IsCpdSpectrumAvailable(di, typeOfSpectrum, out diCpdSpectrum, out cpdSpectrum);
        }

        /// <summary>
        /// Several object types map to one SpecType. Lookups by UnresolvedSpectrum,
        /// CompoundSpectrum or CommonECICompoundSpec all match the first child of SpecType
        /// CompoundSpectrum. Types outside this switch, such as CommonECILibSearchSpec, throw.
        /// </summary>
        private SpecType GetSpecTypeFromCpdDataObjectType(CpdDataObjectType typeOfSpectrum)
        {
            switch (typeOfSpectrum)
            {
                case CpdDataObjectType.UnresolvedSpectrum:
                case CpdDataObjectType.CompoundSpectrum:
                case CpdDataObjectType.CommonECICompoundSpec:
                    return SpecType.CompoundSpectrum;
                case CpdDataObjectType.CompoundCleanedSpec:
                case CpdDataObjectType.CommonECICleanedSpec:
                    return SpecType.CompoundCleanedSpec;
                case CpdDataObjectType.CommonLibSearchSpec:
                    return SpecType.CommonLibSearchSpec;
                case CpdDataObjectType.CompoundMFESpec:
                    return SpecType.CompoundMFESpec;
                default:
                    throw new ArgumentException(typeOfSpectrum.ToString());
            }
        }


        /// <summary>
        /// search the compound child items for a spectrum of the given type
        /// </summary>
        protected bool IsCpdSpectrumAvailable(DataItem diCompound,
                                CpdDataObjectType typeOfSpectrum,
                                out DataItem diCpdSpectrum,
                                out IMassSpectrum cpdSpectrum)
        {
            // The outs are cleared first so they are null whenever false is returned. The first
            // matching child in hierarchy order wins.
            diCpdSpectrum = null;
            cpdSpectrum = null;
            SpecType specType = GetSpecTypeFromCpdDataObjectType(typeOfSpectrum);

            List<DataItem> itemChildren = m_DataHierarchy.GetChildDataItems(diCompound.ItemID,null);

            foreach (var child in itemChildren)
            {
                var specChild = child.InnerDataObject as IMassSpectrum;
                if (specChild != null && specChild.Description.SpecType == specType)
                {
                    diCpdSpectrum = child;
                    cpdSpectrum = specChild;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the compound's MS2 spectra that were filtered on collision energy, plus any
        /// CommonECILibSearchSpec children. A null compound, or no match, gives an empty list
        /// rather than null.
        /// </summary>
        protected List<DataItem> QueryCpdMS2PerCESpectra(DataItem diCompound)
        {
            List<DataItem> ms2PerCESpectra = new List<DataItem>();

            if (diCompound == null)
            {
                return ms2PerCESpectra;
            }

            List<DataItem> itemChildren = m_DataHierarchy.GetChildDataItems(diCompound.ItemID,null);

            var filteredSpecsGeneral = itemChildren.Where(x => (x.InnerDataObject as IMassSpectrum) != null);
            if (filteredSpecsGeneral != null && filteredSpecsGeneral.Count() > 0)
            {
                //MS or MS/MS compound spectra    
                var filteredSpecsPerType = filteredSpecsGeneral.Where(y => (y.InnerDataObject as IMassSpectrum).Description.MSDetails.MSStage == 2 ||
                                                                            (y.InnerDataObject as IMassSpectrum).Description.SpecType == SpecType.CommonECILibSearchSpec);
                if (filteredSpecsPerType != null && filteredSpecsPerType.Count() > 0)
                {
                    //filtered spectra
                    var filteredSpec = filteredSpecsPerType.Where(z => ((z.InnerDataObject as IMassSpectrum).Description.MSDetails.FilteredOnCollisionEnergy ||
                                                                        (z.InnerDataObject as IMassSpectrum).Description.SpecType == SpecType.CommonECILibSearchSpec));
                    if (filteredSpec != null && filteredSpec.Count() > 0)
                    {
                        return filteredSpec.ToList();
                    }
                }
            }

            return ms2PerCESpectra;
        }

        /// <summary>
        /// Extraction runs only when the first query finds nothing and the item holds an ICompound.
        /// The query is then repeated, and the returned array may still be empty.
        /// </summary>
        protected DataItem[] GetCpdMS2SpectraForLibSearch(DataItem diCompound)
        {
            List<DataItem> ms2Spec = new List<DataItem>();
            ms2Spec = QueryCpdMS2PerCESpectra(diCompound);
            if (ms2Spec.Count() > 0)
            {
                return ms2Spec.ToArray();
            }

            ICompound cpd = diCompound.InnerDataObject as ICompound;

            if (cpd == null)
            {
                return ms2Spec.ToArray();
            }

            // These four mining algorithms get CommonECICompoundSpec extracted; every other
            // algorithm gets CompoundSpectrum.
            if (cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.AllCpdsCommonECISpectra ||
                cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.UniqueIon ||
                cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.MFE ||
                cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.SummedTIC )
            {
                ExtractMissingCpdData(diCompound, CpdDataObjectType.CommonECICompoundSpec, GeneratedActions);
            }
            else
            {
                ExtractMissingCpdData(diCompound, CpdDataObjectType.CompoundSpectrum, GeneratedActions);
            }
            ms2Spec = QueryCpdMS2PerCESpectra(diCompound);
            return ms2Spec.ToArray();
        }

        /// <summary>
        /// Replaces any earlier library search result on the compound with searchResult, inside an
        /// EditCompound update recorded in GeneratedActions.
        /// </summary>
        protected void UpdateLibSearchResultForCpd(DataItem selectedItem,
                                                    ISpectralLibrarySearchResult searchResult)
        {
            DataActionItem updateDAI = GeneratedActions.StartDataItemUpdate(DataAction.EditCompound, selectedItem);

            ICompound compound = selectedItem.InnerDataObject as ICompound;
            if (compound == null)
            {
                return;
            }
            
            ISpectralLibrarySearchResult previousLibrarySearchResults = compound.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
            if (previousLibrarySearchResults != null)
            {
                compound.ResultList.Remove(previousLibrarySearchResults);
            }
            compound.ResultList.Add(searchResult);

            GeneratedActions.EndDataItemUpdate(updateDAI);
        }

        /// <summary>
        /// The compound must already hold a library search result, as stored by
        /// UpdateLibSearchResultForCpd. A best hit is suggested only when there are hits, but the
        /// compound is refreshed from its results even with zero hits.
        /// </summary>
        protected void UpdateLibSearchSuggestedBestHitForCpd(DataItem selectedItem)
        {
            ICompound compound = selectedItem.InnerDataObject as ICompound;
            if (compound == null)
            {
                return;
            }

            DataActionItem updateDAI = GeneratedActions.StartDataItemUpdate(DataAction.EditChangeActiveResultList, selectedItem);
            ISpectralLibrarySearchResult allResults = compound.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
            if (allResults.Hits.Count > 0)
            {
                allResults.SuggestBest();
            }
            compound.UpdateFromResults();
            GeneratedActions.EndDataItemUpdate(updateDAI);
        }
        #endregion
    }
}
