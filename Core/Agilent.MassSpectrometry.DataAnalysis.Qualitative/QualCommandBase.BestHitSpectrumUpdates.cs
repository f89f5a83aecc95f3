/*
 * Keeps spectra and compounds in the data hierarchy in step with their combined identification
 * results and with the best merged hit chosen from them. HasIdentification finds that hit on a
 * spectrum or, failing that, on its parent compound. The hit then drives fragment annotation,
 * compound labels, ion species on TOF spectra, formula selection and peak list annotation. Each
 * change to a data item sits between GeneratedActions.StartDataItemUpdate and EndDataItemUpdate,
 * so those calls must stay paired around every modification. Peak list updates write the best hit
 * first and lower scoring hits after it, so a hit written earlier to a peak keeps that peak.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using Agilent.MassSpectrometry.CommandModel;
    using Agilent.MassSpectrometry.CommandModel.Model;
    using Agilent.MassSpectrometry.DataAnalysis;
    using Agilent.MassSpectrometry.DataAnalysis.DataTypeLookup;
    using Agilent.MassSpectrometry.DataAnalysis.ReviewUi;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public abstract partial class QualCommandBase : CommandBase, IQualCommand, ICommand, IDisposable
    {
        /// <summary>
        /// This method takes a DataItem and determines whether it contains identification information (hits) that can
        /// be used later per Differential Spectral Markup criteria. It returns a reference to the best merged hit
        /// for the caller and true if hits were found, otherwise false.
        /// </summary>
        protected bool HasIdentification(DataItem item, out IMergedIDHitPlus retHit, bool isSpectrum)
        {
            // retHit is cleared first so that every early return leaves the out parameter defined
            // and empty.
            retHit = null;
            if (item == null)
            {
                return false;
            }

            ICombinedIDResultsPlus ret = null;

            // isSpectrum decides whether the inner object is read as a mass spectrum or as a
            // compound; when the inner object does not match that choice, the method returns false
            // rather than throwing.
            if (isSpectrum)
            {
                IMassSpectrum ms = item.InnerDataObject as IMassSpectrum;
                if (ms == null)
                {
                    return false;
                }

                ret = ms.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            }
            else
            {
                ICompound compound = item.InnerDataObject as ICompound;

                if (compound == null)
                {
                    return false;
                }

                ret = compound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            }

            bool retVal = false;
            {
                // check for combined iD results object.
                if (ret != null)
                {
                    // GetBest is tried first. When it yields no hit but the results hold entries,
                    // the first entry is used as a fallback, provided it is an IMergedIDHitPlus.
                    IMergedIDHitPlus h = ret.GetBest();

                    if (h != null)
                    {
                        retHit = h;
                        return true;
                    }
                    else
                    {
                        if (ret.Count > 0)
                        {
                            IMergedIDHitPlus h1 = ret[0] as IMergedIDHitPlus;
                            if (h1 != null)
                            {
                                retHit = h1;
                                return true;
                            }
                        }
                    }
                }
                // Reached when the item itself gave no hit. The recursive call passes isSpectrum
                // false, so it never comes back into this branch. For example, an MS/MS child
                // spectrum without results returns its compound's best hit.
                if (isSpectrum)
                {
                    // We have to check if this spectrum is a child of a compound..if so
                    // get combined id results from compound (also when the spectrum's own combined
                    // results hold no hit; compounds are filed in the compounds category).
                    DataItem di = m_AppManager.DataHeirarchy.GetDataItem(item.ParentID);

                    // Only a Compound parent is searched; any other parent type falls through and
                    // the method returns false.
                    if (di.ItemType == ItemType.Compound)
                    {
                        return HasIdentification(di, out retHit, false);
                    }
                }
            }

            // This is false when neither the spectrum nor its compound has a hit.
            return retVal;
        }

        /// <summary>
        /// Annotates fragment peaks with the best hit, either on the spectra that belong to a
        /// compound or on a single spectrum. For a compound, the mining algorithm decides which
        /// spectra are annotated; an algorithm that is not listed in the switch, or an item that is
        /// neither a compound nor a spectrum, is left untouched.
        /// </summary>
        protected void UpdateFragmentAnnotation(DataItem di, IMergedIDHitPlus bestMergedIDhit)
        {
            if (di == null || bestMergedIDhit == null)
            {
                return;
            }

            // The peak filter settings are read from the application manager under the FFA peak
            // filter key, and PerformFragmentAnnotation gates all of the annotation below.
            IPSetPeakFilter peakFilter = m_AppManager[QualDAMethod.ParamKeyFFAPeakFilters] as IPSetPeakFilter;
            if (di == null || !peakFilter.PerformFragmentAnnotation)
            {
                return;
            }

            if (di.ItemType == ItemType.Compound)
            {
                List<DataItem> childDataItems = null;
                ICompound compound = di.InnerDataObject as ICompound;
                // The one-entry "electron" list is passed as both filter lists for loss-match
                // annotation. GCMS fragment spectra and the first-spectrum cases below get null
                // lists instead.
                ICoreList<string> lossMatchFragmentAnnotationPeakFilters = new CoreList<string>();
                lossMatchFragmentAnnotationPeakFilters.Add("electron");
                switch (compound.CpdMiningAlgorithm)
                {
                    case CpdMiningAlgorithm.DBInclusionMFG:
                    {
                        // For DB inclusion MFG compounds, an existing fragment formula calculator
                        // result on the compound means annotation is skipped. Otherwise every
                        // fragment spectrum of the compound is annotated.
                        IFragmentFormulaCalculatorResults results = compound.ResultList.ResultOfType(typeof(IFragmentFormulaCalculatorResults)) as IFragmentFormulaCalculatorResults;
                        if (results != null)
                        {
                            // Already converted
                        }
                        else
                        {
                            childDataItems = this.QueryForAllFragmentSpectra(di);
                            foreach (DataItem fragmentSpectrumItem in childDataItems)
                            {
                                IMassSpectrum spectrum = fragmentSpectrumItem.InnerDataObject as IMassSpectrum;
                                // GCMS fragment spectra are annotated without filter lists, and
                                // all other fragment spectra with the electron list.
                                if (spectrum.Description.SpecSubType == SpecSubType.GCMS_Fragment)
                                {
                                    this.AnnotateFragmentUsingBestHit(bestMergedIDhit, null, null, fragmentSpectrumItem);
                                }
                                else
                                {
                                    this.AnnotateFragmentUsingBestHit(bestMergedIDhit, lossMatchFragmentAnnotationPeakFilters, lossMatchFragmentAnnotationPeakFilters, fragmentSpectrumItem);
                                }
                            }
                        }
                        break;
                    }
                    case CpdMiningAlgorithm.MS1:
                    case CpdMiningAlgorithm.MSToMSMS:
                    case CpdMiningAlgorithm.MFEToMSMS:
                    {
                        // For the MS1 and MS-to-MS/MS style algorithms, every MS/MS child spectrum
                        // of the compound is annotated.
                        childDataItems = this.QueryForAllCpdMsMsSpectra(di);
                        foreach (DataItem msmsSpectrumItem in childDataItems)
                        {
                            this.AnnotateFragmentUsingBestHit(bestMergedIDhit, lossMatchFragmentAnnotationPeakFilters, lossMatchFragmentAnnotationPeakFilters, msmsSpectrumItem);
                        }
                        break;
                    }
                    case CpdMiningAlgorithm.MFGToDB:
                    case CpdMiningAlgorithm.MFEToDB:
                    case CpdMiningAlgorithm.MFEToDBMSMS:
                    {
                        // For the formula-to-database algorithms, only the first MS1 spectrum is
                        // annotated, and nothing happens when the compound has none.
                        childDataItems = this.QueryForCpdMS1Spectra(di);
                        if ((childDataItems != null) && (childDataItems.Count > 0))
                        {
                            this.AnnotateFragmentUsingBestHit(bestMergedIDhit, null, null, childDataItems[0]);
                        }
                        break;
                    }
                    case CpdMiningAlgorithm.IDinCEF:
                    {
                        // For IDinCEF, the MS/MS spectra are the fallback when there is no MS1
                        // spectrum. In either case only the first spectrum found is annotated.
                        childDataItems = this.QueryForCpdMS1Spectra(di);
                        if ((childDataItems == null) || (childDataItems.Count == 0))
                        {
                            childDataItems = this.QueryForAllCpdMsMsSpectra(di);
                        }
                        if ((childDataItems != null) && (childDataItems.Count > 0))
                        {
                            this.AnnotateFragmentUsingBestHit(bestMergedIDhit, null, null, childDataItems[0]);
                        }
                        break;
                    }
                }
            }
            else if (di.ItemType == ItemType.Spectrum)
            {
                IMassSpectrum inner = di.InnerDataObject as IMassSpectrum;
                // A lone spectrum is annotated only when the hit came from library search or
                // manual identification.
                if (bestMergedIDhit.IdentificationTechniques.Contains(CombineUtil.LibSearch_Tech) || bestMergedIDhit.IdentificationTechniques.Contains(CombineUtil.ManualID_Tech))
                {
                    IFragmentFormulaCalculatorResults ret = inner.ResultList.ResultOfType(typeof(IFragmentFormulaCalculatorResults)) as IFragmentFormulaCalculatorResults;
                    if (ret != null)
                    {
                        // Any previous fragment formula calculator result is removed before
                        // AnnotateFragmentUsingBestHit runs, which discards the earlier annotation
                        // of this spectrum.
                        inner.ResultList.Remove(ret);
                    }

                    AnnotateFragmentUsingBestHit(bestMergedIDhit, null, null, di);
                }
            }
        }

        /// <summary>
        /// Empties the spectrum's compound label and copies the empty label to the item's data
        /// object when that object is an IFXData. The change is recorded as a GCMS
        /// set-compound-name action.
        /// </summary>
        public void ClearCpdNameOrFormulaInSpectrum(ISpectrum spectrum, DataItem dataItem)
        {
            DataActionItem item = GeneratedActions.StartDataItemUpdate(DataAction.GCMSSetCompoundName, dataItem);
            spectrum.Compoundlabel = string.Empty;

            IFXData data = dataItem.DataObj as IFXData;
            if (data != null)
            {
                data.Compoundlabel = spectrum.Compoundlabel;
            }
            GeneratedActions.EndDataItemUpdate(item);
        }

        /// <summary>
        /// This method sets the compound label of the spectrum, and of the data object of the data item, from the best merged hit.
        /// </summary>
        public void SetCpdNameOrFormulaInSpectrum(ISpectrum spectrum, IMergedIDHitPlus bestMergedIDHit, DataItem dataItem)
        {
            DataActionItem item = GeneratedActions.StartDataItemUpdate(DataAction.GCMSSetCompoundName, dataItem);
            // Matching compound names take precedence over the summary formula. When the hit has
            // neither, the spectrum keeps its old label, and that label is still copied to the
            // data object. Reading ValueDictionary needs the hit to be a MergedIDHitPlus so it can
            // be viewed as IdentificationResults.
            IResultAttributes attr = bestMergedIDHit as IResultAttributes;
            if (attr.HasValue(ResultAttribute.TMFMatchingCompounds))
            {
                spectrum.Compoundlabel = ((IdentificationResults)(bestMergedIDHit as MergedIDHitPlus)).ValueDictionary[ResultAttribute.TMFMatchingCompounds].ToString();
            }
            else if (attr.HasValue(ResultAttribute.TMFSummaryMoleculeFormula))
            {
                spectrum.Compoundlabel = ((IdentificationResults)(bestMergedIDHit as MergedIDHitPlus)).ValueDictionary[ResultAttribute.TMFSummaryMoleculeFormula].ToString();
            }
            IFXData data = dataItem.DataObj as IFXData;
            if (data != null)
            {
                data.Compoundlabel = spectrum.Compoundlabel;
            }
            GeneratedActions.EndDataItemUpdate(item);
        }

        /// <summary>
        /// Sets the combined ID results on a spectrum data item, or, for a compound, on all of its spectrum children.
        /// When the compound carries a spectral library search result, the ion species of the children are updated from the best merged hit.
        /// </summary>
        protected void UpdateCombinedIDResultInCpdSpectrum(DataItem di, ICombinedIDResultsPlus combinedIDResults)
        {
            ICombinedIDResultsPlus ret = null;
            // A spectrum item gets the results directly and the method returns at once, so no ion
            // species update happens on this path.
            if (di.InnerDataObject is IMassSpectrum)
            {
                IMassSpectrum ms = di.InnerDataObject as IMassSpectrum;
                if (ms != null)
                {
                    DataActionItem dai = GeneratedActions.StartDataItemUpdate(DataAction.CompoundUpdateCombinedIDResults, di);

                    // Any existing combined ID result is removed before the new one is added, so
                    // each spectrum holds at most one such object. In the compound path below, the
                    // same results instance is added to every child.
                    ret = null;
                    ret = ms.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                    if (ret != null)
                    {
                        ms.ResultList.Remove(ret);
                    }
                    ms.ResultList.Add(combinedIDResults);
                    GeneratedActions.EndDataItemUpdate(dai);
                }

                return;
            }

            // All children are listed. Children that are not mass spectra are skipped in the loop
            // and receive nothing.
            List<DataItem> children = this.m_DataHierarchy.GetChildDataItems(di.ItemID, null);
            ICompound compound = di.InnerDataObject as ICompound;
            // Ion species are updated only when the compound itself carries a spectral library
            // search result.
            ISpectralLibrarySearchResult cpdSpecResult = compound.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;

            // Consistency is decided once for the compound and then applied to every child
            // spectrum.
            bool makeSpeciesConsistent = NeedToMakeIonSpeciesConsistent(di, children);

            foreach (DataItem item in children)
            {
                IMassSpectrum ms = item.InnerDataObject as IMassSpectrum;
                if (ms != null)
                {
                    DataActionItem dai = GeneratedActions.StartDataItemUpdate(DataAction.CompoundUpdateCombinedIDResults, item);

                    ret = null;
                    ret = ms.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                    if (ret != null)
                    {
                        ms.ResultList.Remove(ret);
                    }
                    ms.ResultList.Add(combinedIDResults);

                    if (cpdSpecResult != null)
                    {
                        UpdateTofSpectrumIonSpeciesWithBestMergedHit(combinedIDResults, ms, makeSpeciesConsistent);
                    }
                    GeneratedActions.EndDataItemUpdate(dai);
                }
            }
        }

        /// <summary>
        /// Returns true outright for MSToMSMS and MFEToMSMS compounds. Other algorithms need three
        /// things: at least one MS/MS child (MSStage 2), no such child reported by
        /// CompoundSpecWithMultipleSpecies, and a mining algorithm of MS1 or MSMSToMSMS. Example:
        /// an MS1 compound with one single-species MS/MS child gives true, while the same compound
        /// with only MS1 children gives false.
        /// </summary>
        private bool NeedToMakeIonSpeciesConsistent(DataItem di, List<DataItem> children)
        {
            bool result = false;

            if ((di.InnerDataObject as ICompound).CpdMiningAlgorithm == CpdMiningAlgorithm.MSToMSMS || (di.InnerDataObject as ICompound).CpdMiningAlgorithm == CpdMiningAlgorithm.MFEToMSMS)
            {
                result = true;
            }
            else
            {
                List<DataItem> msmsChildren = new List<DataItem>();
                foreach (DataItem child in children)
                {
                    IMassSpectrum ms = child.InnerDataObject as IMassSpectrum;
                    if (ms != null && ms.Description.MSDetails.MSStage == 2)
                    {
                        msmsChildren.Add(child);
                    }
                }
                if (msmsChildren == null || msmsChildren.Count == 0)
                    return false;

                /* species are made consistent when no msms child of the compound has multiple species
                 * from Library Search hits and the compound was found by one of the algorithms below
                 */
                if (!CompoundSpecWithMultipleSpecies(msmsChildren.ToArray()))
                {
                    if ((di.InnerDataObject as ICompound).CpdMiningAlgorithm == CpdMiningAlgorithm.MS1 || (di.InnerDataObject as ICompound).CpdMiningAlgorithm == CpdMiningAlgorithm.MSMSToMSMS)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the best hit's ion species string to a spectrum: on TOF MS/MS spectra to the
        /// product ion species, and on other spectra to the MFE evidence. It returns early for null
        /// input, for results with no merged hits, or when there is no best hit.
        /// </summary>
        private void UpdateTofSpectrumIonSpeciesWithBestMergedHit(ICombinedIDResultsPlus combinedIDResults, IMassSpectrum spectrum, bool bMakeSpeciesConsistent)
        {
            if (combinedIDResults == null || combinedIDResults.MergedIDHitsPlus.Count() == 0 || spectrum == null)
            {
                return;
            }
            IMergedIDHitPlus bestMergedHit = combinedIDResults.GetBest();
            if (bestMergedHit == null)
                return;

            // The cast to MergedIDHitPlus is what gives access to IonSpeciesListString.
            string ionSpecies = (bestMergedHit as MergedIDHitPlus).IonSpeciesListString;

            if (spectrum.Description.MSDetails.MSStage == 2)
            {
                //for TOF MS/MS, if good hits is with multiple species, may need to set the consistency

                TofSpectrum tofSpectrum = spectrum as TofSpectrum;
                if (tofSpectrum != null)
                {
                    // When consistency is wanted and the best hit does not carry several library
                    // species, the species are overwritten. Otherwise they are filled in only
                    // while the spectrum's value is the empty string, so an existing choice is
                    // kept. MS/MS spectra that are not TofSpectrum are left as they are.
                    if (bMakeSpeciesConsistent && !bestMergedHit.HasMultipleSpeciesFromLibSearch)
                    {
                        tofSpectrum.SpeciesForProductIonSpectra = ionSpecies;
                    }
                    else if (tofSpectrum.SpeciesForProductIonSpectra == string.Empty)
                    {
                        tofSpectrum.SpeciesForProductIonSpectra = ionSpecies;
                    }
                }
            }
            else
            {
                // Non-MS/MS spectra have no fill-in fallback; their evidence changes only in the
                // consistent, single-species case.
                if (bMakeSpeciesConsistent && !bestMergedHit.HasMultipleSpeciesFromLibSearch)
                {
                    UpdateIonSpeciesInMFEEvidence(ionSpecies, spectrum);
                }
            }
        }

        /// <summary>
        /// Clears highlights, then in each formula list marks as best the first formula whose
        /// molecular formula equals formulaToMatch. A list without a match gets no SetAsBest call.
        /// An empty formulaToMatch is passed straight to SetAsBest for every list.
        /// </summary>
        protected void ChangeFormulaSelection(IFormulaCalculatorResults formulaResults, string formulaToMatch)
        {
            formulaResults.ClearHighlights();
            {
                foreach (IFormulaList fl in formulaResults)
                {
                    if(formulaToMatch == string.Empty)
                    {
                        fl.SetAsBest(formulaToMatch);
                    }
                    else
                    {
                        foreach (IFormula f in fl)
                        {
                            if (f.MolecularFormula == formulaToMatch)
                            {
                                fl.SetAsBest(f.MolecularFormula);
                                break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Scans the peaks in order and returns the first whose center lies strictly within 0.0001
        /// of mz, or null. Example: mz 301.14125 matches a peak at 301.14130 (difference 0.00005)
        /// but not one at 301.1414 (difference 0.00015).
        /// </summary>
        private IPeak GetPeakCorrespondingToMz(IPeakList peakList, double mz)
        {
            for (int i = 0; i < peakList.Count; i++)
            {
                if (Math.Abs(peakList[i].CenterX - mz) < 0.0001)
                {
                    return peakList[i];
                }
                else
                {
                    continue;
                }
            }
            return null;
        }

        /// <summary>
        /// A peak counts as updated when it already carries a reference molecular formula from
        /// formula generation or from database search. A null peak, or one without result
        /// attributes, counts as not updated.
        /// </summary>
        private bool IsPeakUpdated(IPeak peak)
        {
            IResultAttributes attr = peak as IResultAttributes;
            if (attr != null)
            {
                if (attr.HasValue(ResultAttribute.TMFReferenceMolecularFormula) || attr.HasValue(ResultAttribute.DbSrchReferenceMolecularFormula))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For each ion species of the hit, finds the spectrum peaks matching the m/z of isotopes
        /// that have peak references and writes formula, species and calculated m/z onto them.
        /// Without forceUpdate, a whole species is skipped when any of its referenced peaks is
        /// already updated, so the first hit written to a peak keeps it.
        /// </summary>
        private void ProcessMergedHitForPeakListUpdate(IMergedIDHitPlus mergedHit, IMassSpectrum spectrum, bool forceUpdate)
        {
            // The formula is empty when the hit has no summary formula attribute.
            string currentMolecularFormula = (mergedHit as IResultAttributes).HasValue(ResultAttribute.TMFSummaryMoleculeFormula) ? mergedHit.SummaryMoleculeFormula : String.Empty;
            IList<ISpecies> speciesList = mergedHit.IonSpeciesList;

            for (int s = 0; s < speciesList.Count; s++)
            {
                string ionSpecies = speciesList[s].IonSpecies;

                bool needToSkipSpecies = false;

                IList<ICombineIsotope> isotopes = speciesList[s].IsotopeList;

                IResultAttributes iresultAttributes = null;
                for (int i = 0; i < isotopes.Count; i++)
                {
                    iresultAttributes = isotopes[i] as IResultAttributes;
                    if (iresultAttributes != null && iresultAttributes.HasValue(ResultAttribute.PeakReferences))
                    {
                        IPeak peak = GetPeakCorrespondingToMz(spectrum.PeakList, isotopes[i].Mz);
                        needToSkipSpecies = IsPeakUpdated(peak);
                        if (needToSkipSpecies)
                        {
                            break;
                        }
                    }
                }

                // forceUpdate, used for the best-hit-only path, writes the species even over peaks
                // that already hold a formula.
                if (!needToSkipSpecies || forceUpdate)
                {
                    for (int i = 0; i < isotopes.Count; i++)
                    {
                        IPeak peak = null;
                        iresultAttributes = isotopes[i] as IResultAttributes;
                        if (iresultAttributes != null && (iresultAttributes).HasValue(ResultAttribute.PeakReferences))
                        {
                            peak = GetPeakCorrespondingToMz(spectrum.PeakList, isotopes[i].Mz);
                        }

                        IMsPeak msPeak = peak as IMsPeak;

                        if (msPeak != null)
                        {
                            bool compoundSpecAlreadyUseLibMZ = false;
                            // Peaks flagged as compound m/z, direct or derived, keep their
                            // calculated m/z; only their formula and species fields change.
                            if (msPeak.HasValue(ResultAttribute.IsCpdCompoundMz_MZ) || msPeak.HasValue(ResultAttribute.IsCpdCompoundMz_Derived_MZ))
                            {
                                compoundSpecAlreadyUseLibMZ = true;
                            }
                            // With both MFG and DB search, the generated and reference fields get
                            // the same formula and species. With only one technique, the other
                            // technique's fields are set to null. With neither technique, no
                            // formula field changes, but the calculated m/z and anchor flag are
                            // still written.
                            if (mergedHit.IdentificationTechniques.Contains(CombineUtil.MFG_Tech) && mergedHit.IdentificationTechniques.Contains(CombineUtil.DBSearch_Tech))
                            {
                                msPeak.GeneratedFormulaIonSpecies = ionSpecies;
                                msPeak.GeneratedMolecularFormula = currentMolecularFormula;
                                msPeak.ReferenceMolecularFormula = currentMolecularFormula;
                                msPeak.ReferenceIonSpecies = ionSpecies;
                            }
                            else if (mergedHit.IdentificationTechniques.Contains(CombineUtil.MFG_Tech))
                            {
                                msPeak.GeneratedFormulaIonSpecies = ionSpecies;
                                msPeak.GeneratedMolecularFormula = currentMolecularFormula;
                                msPeak.ReferenceMolecularFormula = null;
                                msPeak.ReferenceIonSpecies = null;
                            }
                            else if (mergedHit.IdentificationTechniques.Contains(CombineUtil.DBSearch_Tech))
                            {
                                msPeak.ReferenceMolecularFormula = currentMolecularFormula;
                                msPeak.ReferenceIonSpecies = ionSpecies;
                                msPeak.GeneratedMolecularFormula = null;
                                msPeak.GeneratedFormulaIonSpecies = null;
                            }

                            if (!compoundSpecAlreadyUseLibMZ && iresultAttributes != null && iresultAttributes.HasValue(ResultAttribute.CalculatedMz))
                            {
                                msPeak.CalculatedMz = isotopes[i].CalculatedMz;
                            }
                            // Every matched peak loses anchor status, even when its calculated m/z
                            // is not replaced.
                            msPeak.CalculatedMzIsAnchor = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes identification results onto a spectrum's peaks, taking the combined ID results
        /// from the item's IFXData. GCMS fragment spectra, items without IFXData and items without
        /// combined results are skipped before any update action starts.
        /// </summary>
        protected void UpdateSpectrumPeakList(DataItem dataItem, bool updateWholeList)
        {
            IMassSpectrum ms = dataItem.InnerDataObject as IMassSpectrum;
            if (ms == null || ms.Description.SpecSubType == SpecSubType.GCMS_Fragment)
            {
                return;
            }

            IFXData fxData = dataItem.DataObj as IFXData;
            if (fxData == null)
            {
                return;
            }

            ICombinedIDResultsPlus combinedIDResults = fxData.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;

            if (combinedIDResults == null)
            {
                return;
            }

            DataActionItem dai = GeneratedActions.StartDataItemUpdate(DataAction.MFEUpdateIDResult, dataItem);

            // With updateWholeList, earlier formula values for the techniques present are cleared
            // and all hits are written, best first. Otherwise only the best hit is written, with
            // forceUpdate, on top of the existing values.
            if (updateWholeList)
            {
                if (ms.PeakList != null)
                {
                    // Only attributes that belong to the techniques in the combined results are
                    // cleared, so values from other techniques remain. Stale reference formulas
                    // left in place would make IsPeakUpdated skip species.
                    if (combinedIDResults.IdentificationTechniques.Contains(CombineUtil.MFG_Tech) && combinedIDResults.IdentificationTechniques.Contains(CombineUtil.DBSearch_Tech))
                    {
                        ms.PeakList.ClearValues(ResultAttribute.GeneratedCalculatedMz);
                        ms.PeakList.ClearValues(ResultAttribute.TMFReferenceMolecularFormula);
                        ms.PeakList.ClearValues(ResultAttribute.DerivedCalculatedMz);
                        ms.PeakList.ClearValues(ResultAttribute.DbSrchReferenceMolecularFormula);
                    }
                    else if (combinedIDResults.IdentificationTechniques.Contains(CombineUtil.MFG_Tech))
                    {
                        ms.PeakList.ClearValues(ResultAttribute.GeneratedCalculatedMz);
                        ms.PeakList.ClearValues(ResultAttribute.TMFReferenceMolecularFormula);
                    }
                    else if (combinedIDResults.IdentificationTechniques.Contains(CombineUtil.DBSearch_Tech))
                    {
                        ms.PeakList.ClearValues(ResultAttribute.DerivedCalculatedMz);
                        ms.PeakList.ClearValues(ResultAttribute.DbSrchReferenceMolecularFormula);
                    }
                }

                IMergedIDHitPlus bestMergedHit = combinedIDResults.GetBest();

                if (bestMergedHit != null)
                {
                    ProcessMergedHitForPeakListUpdate(bestMergedHit, ms, false);
                }

                IList<IMergedIDHitPlus> mergedHits = combinedIDResults.MergedIDHitsPlus;
                if (mergedHits != null)
                {
                    // Sorting by descending overall score lets higher scoring hits claim shared
                    // peaks first. Example: for hits scoring 90, 75 and 60, where 90 is the best,
                    // the 90 hit was already written above, the loop skips it by ID, and then
                    // writes 75 and then 60.
                    mergedHits = mergedHits.OrderByDescending(x => x.MergedIDHitOverallScore).ToList() as IList<IMergedIDHitPlus>;
                }

                for (int i = 0; i < mergedHits.Count; i++)
                {
                    IMergedIDHitPlus currentMergedHit = mergedHits[i];

                    // Without a best hit, every hit is processed in score order.
                    if (bestMergedHit == null)
                    {
                        ProcessMergedHitForPeakListUpdate(currentMergedHit, ms, false);
                    }
                    else if (currentMergedHit.ID != bestMergedHit.ID)
                    {
                        ProcessMergedHitForPeakListUpdate(currentMergedHit, ms, false);
                    }
                }
            }
            else
            {
                IMergedIDHitPlus bestMergedHit = combinedIDResults.GetBest();

                if (bestMergedHit != null)
                {
                    ProcessMergedHitForPeakListUpdate(bestMergedHit, ms, true);
                }
            }
            // Peak labels are regenerated through the data source's business manager after the
            // attributes change, before EndDataItemUpdate closes the action.
            GetAnalysis(dataItem.DataSourceID).DataBusinessManager.LabelSpectrumPeakList(ms);
            GeneratedActions.EndDataItemUpdate(dai);
        }
    }
}
