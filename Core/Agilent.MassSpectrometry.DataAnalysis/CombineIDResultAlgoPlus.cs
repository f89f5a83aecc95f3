/*
 * Combines the outputs of several identification searches for one compound into a single combined
 * result made of merged hits. Hits are matched by formula, compound name, ion species and isotope
 * m/z. CombineIdResults takes each known result type from the result list and runs the merge steps
 * in a fixed order: database search, spectral library, find-by-formula with all-ions, manual ID,
 * formula generation, acquisition method, then bio-confirm. Later steps can attach to hits made by
 * earlier ones. One dictionary, passed to every step, records which techniques ran and whether
 * each produced hits; scoring, score zeroing and the solving-options string are then driven from
 * it. A separate static method builds a one-hit combined result straight from a compound's own
 * attributes when it has no result objects yet.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.MassPeak;
using Agilent.MassSpectrometry.DataAnalysis.CombinedIDNameSpace;
using Agilent.MassSpectrometry.BiomolIdBTFramework;
using System.Linq;
using BioMatchNamespace;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Has one piece of mutable state, the retention time stamped onto merged hits. Each
    /// CombineIdResults call reads it, so one instance carries that value from one call to the
    /// next.
    /// </summary>
    public class CombineIDResultAlgoPlus : ICombineIDResultAlgoPlus
	{
        /// <summary>
        /// NaN means no Rt is stamped. Only the compound overload of CombineIdResults sets it.
        /// CombineCompoundIDResult and the result-list overload read whatever value it holds, which
        /// starts as NaN.
        /// </summary>
        private Double m_retentionTime = Double.NaN;

		/// <summary>
		/// Builds a single-hit combined result from ID attributes stored on the compound itself. It
		/// copies the supported valued attributes, decides whether any of them is an ID, tags the
		/// techniques, adds the result to the compound, and finally rebuilds ion species from the
		/// compound's imported peak list.
		/// </summary>
		public static void CreateCombinedIDResultsPlusFromCompound(ICompound cpd)
		{
            // A compound that already has results, or has no result list, is left untouched, so
            // this only builds a combined result from the compound's own attributes.
            if (cpd.ResultList == null || cpd.ResultList.Count > 0)
            {
                return;
            }

            // The hit is created before anyone knows whether the compound has ID attributes. If
            // none turn up, the early return below drops it and the compound is left unchanged.
            MergedIDHitPlus mergedIDHitPlus = new MergedIDHitPlus();

            var sd = (IResultAttributeDefinitions)mergedIDHitPlus;
            
            // The hit's supported attribute set works as a filter. Only attributes that the
            // compound has a value for and that a merged hit can hold are copied. Attributes of
            // any other kind are ignored.
            var cpdIDdetails = ((IResultAttributes)cpd).ValuedAttributes.Intersect(sd.SupportedAttributes);

            // hasIdAttr records that any ID-related attribute is present. hasPrev_IDAttr records
            // that at least one score or component id is present. A compound name with neither is
            // treated below as a manual identification.
            bool hasIdAttr = false;
            bool hasPrev_IDAttr = false;
            foreach (ResultAttribute myAttribute in cpdIDdetails)
            {
                mergedIDHitPlus.ValueDictionary[myAttribute] = ((IResultAttributes)cpd).Value(myAttribute);

                // DbCompoundName sets only hasIdAttr, while each listed score or component id sets
                // both flags. Every other copied attribute is stored on the hit but leaves both
                // flags unchanged.
                switch (myAttribute)
                {
                    case ResultAttribute.DbCompoundName:
                        hasIdAttr = true;
                        break;
                    case ResultAttribute.AdductScore:
                    case ResultAttribute.BcOverallScore:
                    case ResultAttribute.DbSearchScore:
                    case ResultAttribute.MfgOverallScore:
                    case ResultAttribute.FbfOverallScore:
                    case ResultAttribute.BinaryMatchScore:
                    case ResultAttribute.EvenMatchScore:
                    case ResultAttribute.MiComponentId:
                    case ResultAttribute.OverallScore:
                    case ResultAttribute.SpectralLibraryMatchScore:
                        hasIdAttr = true;
                        hasPrev_IDAttr = true;
                        break;
                }
            }

            // Without a compound name or any ID score there is nothing to identify, so the
            // compound's result list stays empty.
            if (!hasIdAttr)
            {
                return;
            }

            CombinedIDResultsPlus combinedIdRes = new CombinedIDResultsPlus();
            combinedIdRes.ID = 1;

            // There is only one hit, so it is marked best without any comparison.
            mergedIDHitPlus.Best = true;
            // With a name and no scores the technique is set outright to manual ID. Otherwise each
            // score present adds its technique in the fixed order below, through
            // AddIdentificationTechnique. Example: DbSearchScore plus FbfOverallScore adds
            // DBSearch_Tech first and FBF_Tech second.
            if (!hasPrev_IDAttr)
            {
                mergedIDHitPlus.IdentificationTechniques = CombineUtil.ManualID_Tech;
            }
            else
            {
                if (((IResultAttributes)cpd).HasValue(ResultAttribute.DbSearchScore))
                {
                    AddIdentificationTechnique(mergedIDHitPlus, CombineUtil.DBSearch_Tech);
                }

                // Any one of the three library scores maps to the single library-search technique,
                // so two of them still add it only once.
                if (((IResultAttributes)cpd).HasValue(ResultAttribute.SpectralLibraryMatchScore) ||
                    ((IResultAttributes)cpd).HasValue(ResultAttribute.BinaryMatchScore) ||
                    ((IResultAttributes)cpd).HasValue(ResultAttribute.EvenMatchScore))
                {
                    AddIdentificationTechnique(mergedIDHitPlus, CombineUtil.LibSearch_Tech);
                }

                if (((IResultAttributes)cpd).HasValue(ResultAttribute.FbfOverallScore))
                {
                    AddIdentificationTechnique(mergedIDHitPlus, CombineUtil.FBF_Tech);
                }

                // A component id tags manual ID even when search scores are also present, so the
                // hit can carry both kinds of technique.
                if (((IResultAttributes)cpd).HasValue(ResultAttribute.MiComponentId))
                {
                    AddIdentificationTechnique(mergedIDHitPlus, CombineUtil.ManualID_Tech);
                }

                // An adduct score alone is enough to tag formula generation, even without an
                // overall MFG score.
                if (((IResultAttributes)cpd).HasValue(ResultAttribute.MfgOverallScore) ||
                    ((IResultAttributes)cpd).HasValue(ResultAttribute.AdductScore) )
                {
                    AddIdentificationTechnique(mergedIDHitPlus, CombineUtil.MFG_Tech);
                }

                if (((IResultAttributes)cpd).HasValue(ResultAttribute.BcOverallScore))
                {
                    AddIdentificationTechnique(mergedIDHitPlus, CombineUtil.BioConfirm_Tech);
                }
            }

            // The hit joins the combined result, and the combined result is appended to the
            // compound's result list. The ion species below are added to this same hit afterwards.
            combinedIdRes.Add(mergedIDHitPlus);
            cpd.ResultList.Add((IResult)combinedIdRes);

            // Ion species come from the peak list held by the CEF import details. When the
            // compound has no such details, or no peaks, the hit stays without ion species.
            ICpdDetails cpdDetails = cpd.GetCpdDetails(typeof(CefImportExport));
            IImportExportDetails importExportDetails = cpdDetails as IImportExportDetails;

            if (importExportDetails == null || importExportDetails.MsPeakList == null)
            {
                return;
            }

            // One species is made per distinct label, holding an isotope for every peak with that
            // label. Peaks whose label is null or empty are skipped. Example: peaks labeled
            // (M+H)+, (M+H)+ and (M+Na)+ give two species, with two isotopes and one isotope.
            foreach (string _ionSpecies in (from peaks in importExportDetails.MsPeakList select ((IMsPeak)peaks).IonSpecies).Distinct())
            {
                //It should be good enough to test for null or empty string I think...
                if (_ionSpecies != null && _ionSpecies != string.Empty)
                {
                    IonSpeciesPlus resHitSpecies = new IonSpeciesPlus();
                    resHitSpecies.IonSpecies = _ionSpecies;

                    foreach (IMsPeak peak in from p in importExportDetails.MsPeakList
                                             where (((IMsPeak)p).IonSpecies == _ionSpecies)
                                             select p)
                    {
                        resHitSpecies.Add(new IsotopePlus(peak));
                    }

                    mergedIDHitPlus.Add(resHitSpecies);
                }
            }    
        }

		#region ICombineIDResultAlgoPlus Members
        /// <summary>
        /// This method is used to add the identification techniques used or used to merge the results, 
        /// the identification techniques are added as string.
        /// </summary>
        /// <param name="mergedHits"> Merged hits to which the identification techniuque string is added </param>
        /// <param name="technique"> Technique string to be added in the identification sources </param>
        private static void AddIdentificationTechnique(MergedIDHitPlus mergedHits, string technique)
        {
            // The technique string is replaced unless the hit reports an IdSourceString value and
            // already holds a non-empty technique string; in that case the new technique is
            // appended after a hyphen. Example: a hit holding DBSearch_Tech that gains FBF_Tech
            // ends with the two joined by "-".
            IResultAttributes resAttribs = mergedHits as IResultAttributes;

            if (resAttribs.HasValue(ResultAttribute.IdSourceString) && mergedHits.IdentificationTechniques.Length > 0)
            {
                mergedHits.IdentificationTechniques += "-";
                mergedHits.IdentificationTechniques += technique;
            }
            else
            {
                mergedHits.IdentificationTechniques = technique;
            }
        }


        /// <summary>
        /// Entry point for a bare result list. The list is always treated as belonging to a
        /// compound, and the stored retention time is used exactly as it was left.
        /// </summary>
        public ICombinedIDResultsPlus CombineCompoundIDResult(IResultList resList, double delayTime, IPSetMergeIDSettings psetMergeSettings, IPSetUnits psetUnits, bool mergeSameFormulaResults)
		{
            return CombineIdResults(resList, delayTime, psetMergeSettings, true, psetUnits, mergeSameFormulaResults);
		}


		
		
		/// <summary>
		/// Compound entry point. It first records the compound's retention time for stamping, then
		/// combines the compound's result list. The compound must be a Compound, because the delay
		/// time is read through that cast.
		/// </summary>
		public ICombinedIDResultsPlus CombineIdResults(ICompound iCpd, IPSetMergeIDSettings psetMergeSettings, IPSetUnits psetUnits, bool mergeSameFormulaResults)
		{
            
            // Only a valued Rt attribute is used. Otherwise the field is reset to NaN, so hits
            // from this call get no Rt, rather than one left over from an earlier compound.
            if( ((IResultAttributes)iCpd).HasValue(ResultAttribute.Rt) )
            {
                m_retentionTime = iCpd.RetentionTime;
            }
            else
            {
                m_retentionTime = Double.NaN; //iCpd.RetentionTime may be a formatted string as opposed to a number
            }
			return CombineIdResults(iCpd.ResultList, (iCpd as Compound).DelayTime, psetMergeSettings, true, psetUnits, mergeSameFormulaResults);
		}


		/// <summary>
		/// Core combine. Every merge step gets the same combined result and the same ID_Ran
		/// dictionary. The order matters because later steps look up hits created earlier. MFG
		/// finds same-formula hits made by DB search or FBF, and bio-confirm only tries to match
		/// existing hits when a DB search key is present.
		/// </summary>
		public ICombinedIDResultsPlus CombineIdResults(IResultList resList, double delayTime, IPSetMergeIDSettings psetMergeSettings, bool resultsListBelongsToCompound, IPSetUnits psetUnits, bool mergeSameFormulaResults)
		{
            // A missing list is treated as an error here, not as an empty result.
            if (resList == null)
            {
                throw new NullReferenceException("ResultList is null for the compound");
            }
            
            /* 
             * Flag for identification algoritms. 
             **/
            Dictionary<string, bool> ID_Ran = new Dictionary<string, bool>();

            // ID_Ran maps a technique name to whether it produced hits. A key exists only for
            // techniques whose result object was present. Each as-cast yields null when a result
            // is absent or of another kind, and each merge step skips a null input.
            ICpdDbSearchResults dbSearchResults = resList.ResultOfType(typeof(ICpdDbSearchResults)) as ICpdDbSearchResults;
            IFormulaCalculatorResults mfgResults = resList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
            ISpectralLibrarySearchResult spectralLibSearchResult = resList.ResultOfType(typeof (ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
            IFbfResultList fbfResultList = resList.ResultOfType(typeof(IFbfResultList)) as IFbfResultList;
            IManualIdResultPlus manualIdResult = resList.ResultOfType(typeof(IManualIdResultPlus)) as IManualIdResultPlus;
            IAcqMethodIdentificationResults acqResults = resList.ResultOfType(typeof(IAcqMethodIdentificationResults)) as IAcqMethodIdentificationResults;
            IBioMatchResultList bioMatchResultList = resList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
            IFragAllIonsResultList allIonsResultList = resList.ResultOfType(typeof(IFragAllIonsResultList)) as IFragAllIonsResultList;

            // A fresh combined result with ID 1 is built on every call; nothing from earlier calls
            // is reused except the stored retention time.
            CombinedIDResultsPlus combinedIdRes = new CombinedIDResultsPlus();
            combinedIdRes.ID = 1;

            //Passing on mergeSameFormulaResults so that user can decide whether to merge same formula result or not
            MergeDBSearchResult(combinedIdRes, dbSearchResults, ID_Ran, resultsListBelongsToCompound);
            // Library search runs after DB search, so grouped library hits can merge into DB hits
            // with the same formula and name.
            MergeLibSearchResult(combinedIdRes, ID_Ran, resultsListBelongsToCompound, spectralLibSearchResult);
            // FBF runs before MFG, so MFG hits with the same formula can fold into FBF hits when
            // mergeSameFormulaResults is set. All-ions results are handled inside this step and
            // depend on FBF results being present.
            MergeFindByFormulaResult(combinedIdRes, fbfResultList, allIonsResultList, ID_Ran);
            MergeManualIdResult(combinedIdRes, ID_Ran, manualIdResult);
            // MFG must run before the acquisition step, because that step checks for an MFG key
            // before adding one. Dictionary.Add throws on a duplicate key.
            MergeMfgResult(combinedIdRes, ID_Ran, resultsListBelongsToCompound, mfgResults, psetMergeSettings, mergeSameFormulaResults);
            MergeAcqMethodResult(combinedIdRes, ID_Ran, acqResults);
            // Bio-confirm runs last so it can compare each bio hit against all hits the earlier
            // steps produced.
            MergeBioConfirmResult(combinedIdRes, ID_Ran, bioMatchResultList);

            //Score Calculation and set Zero 
            foreach (var eacgMergedIdHit in combinedIdRes)
            {
                // Items in the combined result that are not MergedIDHitPlus are skipped by this
                // loop.
                var eachMergedIDPlus = eacgMergedIdHit as MergedIDHitPlus;
                if (eachMergedIDPlus != null)
                {
                    if(!Double.IsNaN(m_retentionTime))
                    {
                        eachMergedIDPlus.ValueDictionary[ResultAttribute.Rt] = m_retentionTime;
                    }

                    eachMergedIDPlus.CalculateOverallScore(psetMergeSettings, ID_Ran);

                    foreach (KeyValuePair<string, bool> kvp in ID_Ran)
                    {
                        if (!kvp.Value)
                        {
                            SetScoreZeroForNoHits(eachMergedIDPlus, kvp.Key);
                        }
                    }
                }
            }


            // SuggestBest runs after all per-hit scoring. SolvingOptions joins every ID_Ran key
            // with "-", in the dictionary's enumeration order. Techniques that ran without hits
            // are included, so DB search with hits plus an empty MFG result lists both names.
            combinedIdRes.SuggestBest();
            combinedIdRes.ValueDictionary[ResultAttribute.SolvingOptions] = string.Join("-", (from kvp in ID_Ran select kvp.Key).ToArray());

            // Units are optional. Without them the unit dictionary of the combined result is left
            // as built.
            if (psetUnits != null)
            {
                combinedIdRes.UpdateUnitDictionary(psetUnits);
            }
            
            combinedIdRes.DelayTime = delayTime;
			
            return combinedIdRes;
        }

        /// <summary>
        /// This method takes the previous result of combinedIdHit and bioMatch result list
        /// and update the combined results
        /// </summary>
        /// <param name="combinedIDRes"> Previous result with id hits </param>
        /// <param name="bioMatchResultList"> bioMatch result list containing hits from bioMatch </param>
        /// <returns></returns>
        private void MergeBioConfirmResult(CombinedIDResultsPlus    combinedIDRes, 
                                           Dictionary<string, bool> ID_Ran, 
                                           IBioMatchResultList      bioMatchResultList )
        {
            // With no bio-match result object the technique gets no key. An empty list records it
            // as run without hits, so each hit's bio-confirm combined score is zeroed later.
            if (bioMatchResultList == null)
            {
                return;
            }

            if (!bioMatchResultList.Any())
            {
                ID_Ran.Add(CombineUtil.BioConfirm_Tech, false);
                return;
            }

            ID_Ran.Add(CombineUtil.BioConfirm_Tech, true);

            // msSequenceMatch records whether the current bio hit matched at least one existing
            // hit, and is cleared after each hit. isSequenceProtein is set once per bio result and
            // picks the matching rule for its hits.
            IResultAttributes resAttributes;
            bool msSequenceMatch = false;
            bool isSequenceProtein = false;

            foreach (IBioMatchResult bioResult in bioMatchResultList)
            {
                // Empty bio results are skipped without updating isSequenceProtein.
                if (bioResult.Count == 0)
                {
                    continue;
                }

                isSequenceProtein = bioResult.IsSequenceMatch();

                foreach (IBioMatchHit bioHit in bioResult)
                {
                    var combinedIDResList = combinedIDRes;
                    Double msScore = bioHit.MassScore;

                    // Count is read again on each pass. Hits added by earlier bio hits in this
                    // loop are therefore compared too, so a later bio hit can merge into a hit
                    // created from an earlier one.
                    for (int iMultResCount = 0; iMultResCount < combinedIDResList.Count; iMultResCount++)
                    {
                        var multiResPlus = combinedIDResList.MergedIDHitsPlus[iMultResCount] as MergedIDHitPlus;
                        bool hitMatches = false;
                        // Matching is tried only when a DB search key exists, whether or not that
                        // search had hits. Without one, the inner loop matches nothing and every
                        // bio hit becomes a new merged hit.
                        if (ID_Ran.Keys.Contains(CombineUtil.DBSearch_Tech))
                        {
                            // Protein sequence results match only when the modification names,
                            // predicted modifications, positions and linked residues all compare
                            // equal under the culture-sensitive, case-sensitive String.Compare.
                            // Null stored values become empty strings through Convert.ToString.
                            if (isSequenceProtein)
                            {
                                String modString = Convert.ToString(multiResPlus.ValueDictionary[ResultAttribute.Bcm_ModificationName]);
                                String predstedModString = Convert.ToString(multiResPlus.ValueDictionary[ResultAttribute.Bcm_PredictedModification]);
                                String linkString = Convert.ToString(multiResPlus.ValueDictionary[ResultAttribute.Bcm_AllLinkedResidues]);
                                String locString = Convert.ToString(multiResPlus.ValueDictionary[ResultAttribute.Bcm_ModificationPositions]);

                                if (String.Compare(bioHit.ModificationsString, modString)      == 0 &&
                                    String.Compare(bioHit.PredictedModifications, predstedModString) == 0 &&
                                    String.Compare(bioHit.LocationString, locString)               == 0 &&
                                    String.Compare(bioHit.LinksString, linkString)                 == 0)
                                {
                                    hitMatches = true;
                                }
                            }
                            else
                            {
                                // Other results match on peptide mass within plus or minus 0.005,
                                // inclusive. Example: a stored peptide mass of 1000.000 accepts
                                // bio masses from 999.995 to 1000.005.
                                var peptideMass = Convert.ToDouble(multiResPlus.ValueDictionary[ResultAttribute.Bcm_PeptideMass]);

                                if (bioHit.Mass <= (peptideMass + 0.005) && bioHit.Mass >= (peptideMass - 0.005))
                                {
                                    hitMatches = true;
                                }
                            }

                            // One bio hit may update several existing hits. Each match copies
                            // every valued bio attribute except the two peptide scores, keeping
                            // the existing peptide scores. It then appends MS/MS precursor details
                            // with their fragment ions, sets the MS score, re-evaluates the best
                            // MS/MS score after the new details are in, and tags bio-confirm.
                            if (hitMatches)
                            {
                                msSequenceMatch = true;
                                resAttributes = bioHit as IResultAttributes;

                                foreach (ResultAttribute attrib in resAttributes.ValuedAttributes)
                                {
                                    if (attrib != ResultAttribute.Bcm_PeptideScore && attrib != ResultAttribute.Bcm_DBPeptideScore)
                                    {
                                        multiResPlus.ValueDictionary[attrib] = resAttributes.Value(attrib);
                                    }
                                }

                                // Sequence name and type are copied from the bio result only for
                                // protein results, and only where the hit lacks them.
                                if (isSequenceProtein)
                                {
                                    UpdateSequenceNameAndType(bioResult, multiResPlus);
                                }

                                foreach (var bioMsMsInfo in bioHit.BioPrecursorDetails)
                                {
                                    BioMatchMSMSDetailsPlus bioMatchMSMSDetailsPlus = new BioMatchMSMSDetailsPlus(bioMsMsInfo);

                                    for (int iProductIdx = 0; iProductIdx < bioMsMsInfo.Fragments.Count; iProductIdx++)
                                    {
                                        var bioMatchProductIon = new BioMatchProductIonPlus(bioMsMsInfo.Fragments[iProductIdx]);
                                        bioMatchMSMSDetailsPlus.Add(bioMatchProductIon as IdentificationResults);
                                    }

                                    multiResPlus.Add(bioMatchMSMSDetailsPlus);
                                }

                                multiResPlus.BioMSScore = msScore;

                                multiResPlus.FindAndUpdateBestMSMSScore();
                                MergedHitExtensionMethods.AddIdentificationTechnique(multiResPlus, CombineUtil.BioConfirm_Tech);
                            }
                        }
                    }

                    // A bio hit that matched nothing becomes its own merged hit, built the same
                    // way. It gets MS/MS details with their fragments, name and type for protein
                    // results, the best MS/MS score and the MS score. It is then added to the
                    // combined result, where later bio hits can match it.
                    if (!msSequenceMatch)
                    {
                        MergedIDHitPlus mergedIDHitPlus = new MergedIDHitPlus(bioHit);

                        foreach (var bioMsMsInfo in bioHit.BioPrecursorDetails)
                        {
                            BioMatchMSMSDetailsPlus bioMatchMSMSDetailsPlus = new BioMatchMSMSDetailsPlus(bioMsMsInfo);

                            for (int iProductIdx = 0; iProductIdx < bioMsMsInfo.Fragments.Count; iProductIdx++)
                            {
                                var bioMatchProductIon = new BioMatchProductIonPlus(bioMsMsInfo.Fragments[iProductIdx]);
                                bioMatchMSMSDetailsPlus.Add(bioMatchProductIon as IdentificationResults);
                            }

                            mergedIDHitPlus.Add(bioMatchMSMSDetailsPlus);
                        }

                        if (isSequenceProtein)
                        {
                            UpdateSequenceNameAndType(bioResult, mergedIDHitPlus);
                        }

                        mergedIDHitPlus.FindAndUpdateBestMSMSScore();

                        mergedIDHitPlus.BioMSScore = msScore;
                        MergedHitExtensionMethods.AddIdentificationTechnique(mergedIDHitPlus, CombineUtil.BioConfirm_Tech);
                        combinedIDRes.Add(mergedIDHitPlus);
                    }

                    // Cleared so each bio hit's match is judged on its own.
                    msSequenceMatch = false;
                }
            }
        }

        /// <summary>
        /// This method updates the bc name and type from combinedResults. This needs to be called only if the results are protein results
        /// </summary>
        /// <param name="bioResult"></param>
        /// <param name="mergedIDHitPlus"></param>
        private void UpdateSequenceNameAndType(IBioMatchResult bioResult, MergedIDHitPlus mergedIDHitPlus)
        {
            // Existing name and type values are kept. Type is stored as its string form, while the
            // name is stored as the bio result holds it.
            if (!mergedIDHitPlus.HasValue(ResultAttribute.Bcm_Name))
            {
                mergedIDHitPlus.ValueDictionary[ResultAttribute.Bcm_Name] = (bioResult as IResultAttributes).Value(ResultAttribute.Bcm_Name);
            }

            if (!mergedIDHitPlus.HasValue(ResultAttribute.Bcm_Type))
            {
                mergedIDHitPlus.ValueDictionary[ResultAttribute.Bcm_Type] = (bioResult as IResultAttributes).Value(ResultAttribute.Bcm_Type).ToString();
            }
        }

        /// <summary>
        /// This method takes the previous result of combinedIdHit and acq method identification result list
        /// and update the combined results
        /// </summary>
        /// <param name="combinedIDRes"> Previous result with id hits </param>
        /// <param name="acqResults"> Acq identification list containing hits from acq search </param>
        /// <returns></returns>
        private void MergeAcqMethodResult(CombinedIDResultsPlus combinedIDRes, Dictionary<string, bool> ID_Ran, IAcqMethodIdentificationResults acqResults)
        {
            if (acqResults != null)
            {
                // The result object is read as a list of hits. A null result means the acquisition
                // technique gets no key and nothing is added.
                var acqHits = acqResults as ICoreList<IAcqMethodIdentificationHit>;

                if (!acqHits.Any())
                {
                    // An acquisition result with no hits records MFG, not the acquisition
                    // technique, as run without hits. The key is added only if MFG has not already
                    // put it.
                    if (!ID_Ran.ContainsKey(CombineUtil.MFG_Tech))
                    {
                        ID_Ran.Add(CombineUtil.MFG_Tech, false); //Since there is no way to tell just init results we claim MFG was false.
                    }
                    return;
                }

                // Recorded as run with hits. The ContainsKey guard prevents a duplicate-key
                // exception from Dictionary.Add.
                if (!ID_Ran.ContainsKey(CombineUtil.AcqSearch_Tech))
                {
                    ID_Ran.Add(CombineUtil.AcqSearch_Tech, true);
                }

                // Every acquisition hit becomes its own merged hit tagged with the acquisition
                // technique. These hits are never merged into existing ones.
                foreach (IAcqMethodIdentificationHit acqHit in acqHits)
                {
                    MergedIDHitPlus mergedIDHitPlus = new MergedIDHitPlus(acqHit);

                    MergedHitExtensionMethods.AddIdentificationTechnique(mergedIDHitPlus, CombineUtil.AcqSearch_Tech);

                    combinedIDRes.Add(mergedIDHitPlus);
                }
            }
        }

        /// <summary>
        /// This method takes the previous result of combinedIdHit and mfg result list
        /// and update the combined results
        /// </summary>
        /// <param name="combinedIDRes"> Previous result with id hits </param>
        /// <param name="mfgResults"> MFG result list conatining hits from mfg </param>
        /// <returns></returns>
        private void MergeMfgResult(CombinedIDResultsPlus combinedIDRes, Dictionary<string, bool> ID_Ran, bool resultsListBelongsToCompound, IFormulaCalculatorResults mfgResults, IPSetMergeIDSettings psetMergeSettings, bool mergeSameFormulaResults)
        {
            if (mfgResults == null)
            {
                return;
            }

            if (!mfgResults.Any()) // This is false if we have InitResult added from idc file but MFG did not Run
            {
                ID_Ran.Add(CombineUtil.MFG_Tech, false);
                return;
            }

            // Each formula list carries one ion species with its m/z and abundance. MFG is
            // recorded as run with hits once a non-empty list appears. If every list is empty, MFG
            // gets no key at all.
            foreach (IFormulaList formList in mfgResults)
            {
                if (formList.Any())
                {
                    if (!ID_Ran.ContainsKey(CombineUtil.MFG_Tech))
                    {
                        ID_Ran.Add(CombineUtil.MFG_Tech, true);
                    }

                    foreach (IFormula mfgHit in formList)
                    {
                        // A new species is made for every formula hit and labeled with its list's
                        // ion species, m/z and abundance. It becomes either the first species of a
                        // new hit or a source of values for an existing species.
                        IonSpeciesPlus resHitSpecies = new IonSpeciesPlus(mfgHit);
                        resHitSpecies.IonSpecies = formList.IonSpecies;
                        resHitSpecies.Mz = formList.Mz;

                        // Reading Abundance can throw InvalidOperationException. In that case the
                        // species keeps no abundance and the merge goes on.
                        try
                        {
                            resHitSpecies.Abundance = formList.Abundance;
                        }
                        catch (InvalidOperationException excep)
                        {
                            excep.ToString();
                        }

                        List<MergedIDHitPlus> matchedMergedIDHitPlus = new List<MergedIDHitPlus>();

                        /* 
                        * Merge Same Formula results like MFG initial and Relaxed
                        */ 
                        matchedMergedIDHitPlus = GetMergedIDHitPlusWithGivenFormula(combinedIDRes, ((IFormula)mfgHit).MolecularFormula);

                        // Candidates are all existing hits with the same formula, ignoring spaces,
                        // whatever their compound name. For example, DB or FBF hits for the same
                        // formula are included.
                        IonSpeciesPlus newResSpeciesForMergedHit = null;
                        // A new hit is made when merging is turned off or no hit has this formula.
                        // Its species gets one isotope for every MFG isotope detail, and the hit
                        // is tagged MFG.
                        if (!mergeSameFormulaResults || matchedMergedIDHitPlus.Count == 0)
                        {
                            MergedIDHitPlus mergedIDHitPlus = new MergedIDHitPlus(mfgHit);
                            mergedIDHitPlus.Add(resHitSpecies);

                            combinedIDRes.Add(mergedIDHitPlus);

                            newResSpeciesForMergedHit = resHitSpecies;

                            foreach (IFormulaMsDetail mfgIsotope in mfgHit)
                            {
                                IsotopePlus isotope = new IsotopePlus(mfgIsotope);
                                newResSpeciesForMergedHit.Add(isotope);
                            }

                            MergedHitExtensionMethods.AddIdentificationTechnique(mergedIDHitPlus, CombineUtil.MFG_Tech);
                        }
                        else
                        {
                            // Otherwise this MFG hit is folded into every same-formula candidate,
                            // not just the first.
                            for (int i = 0; i < matchedMergedIDHitPlus.Count; i++)
                            {
                                MergedIDHitPlus eachMergedIDHitPlus = matchedMergedIDHitPlus[i];
                                newResSpeciesForMergedHit = null;
                                
                                // A candidate that already has an MFG score, such as an earlier
                                // MFG result for the same formula, takes this hit's attributes
                                // only when DoesNewResultHaveHighestScore allows. A candidate
                                // without an MFG score takes them through MergeIDHitPlusResult
                                // with the merge settings.
                                if (eachMergedIDHitPlus.ValueDictionary.ContainsKey(ResultAttribute.MfgOverallScore) &&
                                    eachMergedIDHitPlus.HasValue(ResultAttribute.MfgOverallScore))
                                {
                                    //When Prior result is available
                                    //and current result has higher score pick the current resut's property
                                    //and then merge with prior result.

                                    bool highScore;

                                    highScore = DoesNewResultHaveHighestScore(eachMergedIDHitPlus, mfgHit.OverallMatchScore);

                                    if (highScore)
                                    {
                                        eachMergedIDHitPlus.MFGMergeWithExistingMFG(mfgHit as IResultAttributes);
                                    }
                                }
                                else
                                {
                                    eachMergedIDHitPlus.MergeIDHitPlusResult(mfgHit as IResultAttributes, psetMergeSettings);
                                }

                                //Merge same Ion species like (M+H)+

                                for (int iIonSpecies = 0; iIonSpecies < eachMergedIDHitPlus.IonSpeciesList.Count; iIonSpecies++)
                                {
                                    // A species with the same label takes any attributes it lacks
                                    // from the new species. The last such species becomes the
                                    // target for isotopes below.
                                    IonSpeciesPlus ionSpecies = eachMergedIDHitPlus.IonSpeciesList[iIonSpecies] as IonSpeciesPlus;

                                    if (ionSpecies == null || ionSpecies.IonSpecies != resHitSpecies.IonSpecies)
                                    {
                                        continue;
                                    }

                                    newResSpeciesForMergedHit = ionSpecies;
                                    UpdateWithNewIonSpecies(resHitSpecies, ionSpecies);
                                }

                                // This variable is reset for each matched hit, so a hit lacking
                                // this ion species gets the new species added to it.
                                if (newResSpeciesForMergedHit == null)
                                {
                                    newResSpeciesForMergedHit = resHitSpecies;
                                    eachMergedIDHitPlus.Add(newResSpeciesForMergedHit);
                                }

                                // Each MFG isotope is keyed by its calculated m/z, or its measured
                                // m/z when the calculated one is missing. If an existing isotope
                                // lies within 0.5, it gets the missing attributes; otherwise a new
                                // isotope is added. Example: MFG m/z 301.14 against existing
                                // 300.14 and 301.15 updates the second, 0.01 away.
                                foreach (IFormulaMsDetail mfgIsotope in mfgHit)
                                {
                                    double mfgIsotopeMz = (mfgIsotope as IResultAttributes).HasValue(ResultAttribute.CalculatedMz) ? mfgIsotope.CalculatedMz : mfgIsotope.Mz;

                                    //Do we have an existing isotope?
                                    ICombineIsotope matchIsotope = FindMatchIsotopeFromSpecies(newResSpeciesForMergedHit, mfgIsotopeMz);
                                    if (matchIsotope != null)
                                    {
                                        UpdateIsotopeWithMFGIsoPattern(mfgIsotope, matchIsotope);

                                        continue;
                                    }

                                    IsotopePlus isotope = new IsotopePlus(mfgIsotope);
                                    newResSpeciesForMergedHit.Add(isotope);
                                }

                                // Every candidate gets the MFG tag, whether or not its MFG
                                // attributes were replaced.
                                MergedHitExtensionMethods.AddIdentificationTechnique(eachMergedIDHitPlus, CombineUtil.MFG_Tech);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false as soon as any species has an adduct score greater than the given score;
        /// ties count for the new result. Species with no adduct score are ignored. Example:
        /// species scores 85 and 90 against a new score of 88 give false.
        /// </summary>
        private Boolean DoesNewResultHaveHighestScore(MergedIDHitPlus matchedMergedIDHitPlus, Double score)
        {
            foreach (ISpecies eachIonSpecies in matchedMergedIDHitPlus)
            {
                IonSpeciesPlus eachsPlus = eachIonSpecies as IonSpeciesPlus;

                if (eachsPlus != null && eachsPlus.HasValue(ResultAttribute.AdductScore))
                {
                    Double mscore = (Double)eachsPlus.Value(ResultAttribute.AdductScore);
                    if (mscore > score)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Update existing any missing results from newly created IonSpecies
        /// </summary>
        /// <param name="newSpeciesForMergedHit"> Newly created Ion Species </param>
        /// <param name="ionSpecies"> Already Existing Ion species from same mergedHit </param>
        private void UpdateWithNewIonSpecies(IonSpeciesPlus newSpeciesForMergedHit, IonSpeciesPlus ionSpecies)
        {
            // Walks the new species' valued attributes and copies only those the existing species
            // lacks. Existing values are never overwritten.
            IResultAttributes resAttribute = ionSpecies;

            foreach (var attrib in ((IResultAttributes)newSpeciesForMergedHit).ValuedAttributes)
            {
                if (!resAttribute.HasValue(attrib))
                {
                    ionSpecies.ValueDictionary[attrib] = newSpeciesForMergedHit.ValueDictionary[attrib];
                }
            }
        }

        /// <summary>
        /// Updated isotope pattern if already exists
        /// </summary>
        /// <param name="msDetails"> IsotopeResult from MFG </param>
        /// <param name="matchIsotope"> Already existing Isotope </param>
        private void UpdateIsotopeWithMFGIsoPattern(IFormulaMsDetail msDetails, ICombineIsotope matchIsotope)
        {
            IResultAttributes resAttributes = matchIsotope as IResultAttributes;
            IResultAttributes mfgAttributes = msDetails as IResultAttributes;

            // If either side does not expose result attributes, nothing changes. Otherwise only
            // attributes the existing isotope lacks are filled from the MFG detail.
            if (resAttributes == null || mfgAttributes == null)
            {
                return;
            }

            foreach (ResultAttribute attrib in mfgAttributes.ValuedAttributes)
            {
                if (!resAttributes.HasValue(attrib))
                {
                    (matchIsotope as IsotopePlus).ValueDictionary[attrib] = mfgAttributes.Value(attrib);
                }
            }
        }

        /// <summary>
        /// This method takes the previous result of combinedIdHit and Manual identification result list
        /// and update the combined results
        /// </summary>
        /// <param name="combinedIDRes"> Previous result with id hits </param>
        /// <param name="manualIdResult"> Manual identification list containing hits from manaul id </param>
        /// <returns></returns>
        private void MergeManualIdResult(CombinedIDResultsPlus combinedIDRes, Dictionary<string, bool> ID_Ran, IManualIdResultPlus manualIdResult)
        {
            // A null result, or one without hits, adds nothing and records no key. Each manual hit
            // becomes a new merged hit. When the hit names an ion species, it gets a species that
            // carries only that label and the charge state, with no isotopes.
            if (manualIdResult != null && manualIdResult.Hits.Count > 0)
            {
                if (!ID_Ran.ContainsKey(CombineUtil.ManualID_Tech))
                {
                    ID_Ran.Add(CombineUtil.ManualID_Tech, true);
                }

                foreach (IManualIdHitPlus hit in manualIdResult.Hits)
                {
                    MergedIDHitPlus mergedIDHitPlus = new MergedIDHitPlus(hit);

                    if (hit.IonSpecies != null && hit.IonSpecies != string.Empty)
                    {
                        IonSpeciesPlus resHitSpecies = new IonSpeciesPlus();
                        resHitSpecies.IonSpecies = hit.IonSpecies;
                        resHitSpecies.ChargeState = hit.ChargeState;
                        mergedIDHitPlus.Add(resHitSpecies);
                    }

                    combinedIDRes.Add(mergedIDHitPlus);
                }
            }
        }

        /// <summary>
        /// This method takes the previous result of combinedIdHit and fbf results list and merges the result based on the compound name
        /// and merged the fbf results with existing same compound name and formula ones
        /// </summary>
        /// <param name="combinedIDRes"> Previous Result with id hits </param>
        /// <param name="fbfResultList"> FBF result list conatining fbf results </param>
        /// <returns></returns>
        private void MergeFindByFormulaResult(CombinedIDResultsPlus combinedIDRes, IFbfResultList fbfResultList, IFragAllIonsResultList allIonsResultList, Dictionary<string, bool> ID_Ran)
        {
            // With no FBF results the step returns before the all-ions results are read, and no
            // FBF key is recorded.
            if (fbfResultList == null || fbfResultList.Count == 0)
            {
                return;
            }

            // The first FBF result's formula stands for the whole list when looking for existing
            // hits to merge into.
            string fbf_formula = fbfResultList[0].BareFormula;

            // Added without a ContainsKey guard. No earlier step adds this key, so the Add cannot
            // clash.
            ID_Ran.Add(CombineUtil.FBF_Tech, true);

            // A working copy. Every FBF result used by a merge is removed from it, and the ones
            // left over become new hits later.
            List<IFbfResult> lstFbfResult = new List<IFbfResult>(fbfResultList);

            //search for existing same formula compound
            List<MergedIDHitPlus> matchMergedIDHits = GetMergedIDHitPlusWithGivenFormula(combinedIDRes, fbf_formula);

            //Update the existing with the fbf results if the compound name is same
            for (int i = 0; i < matchMergedIDHits.Count; i++)
            {
                // For each same-formula hit, the first remaining FBF result whose database name
                // equals the hit's CpdName is merged; two null names also match. Example: hits
                // named A and B with FBF results for B and C, so B merges and C becomes a new hit.
                String fbfName = null;
                var matchHitPlus = matchMergedIDHits[i];
                var resAttribs = matchHitPlus as IResultAttributes;

                if (resAttribs.HasValue(ResultAttribute.CpdName))
                {
                    fbfName = resAttribs.Value(ResultAttribute.CpdName) as String;
                }

                int resMergeFBFIndex = -1;
                for (int j = 0; j < lstFbfResult.Count; j++)
                {
                    String iFBFName = lstFbfResult[j].DbCompoundName;

                    if((iFBFName != null && iFBFName == fbfName) || 
                       (iFBFName == null && fbfName == null) )
                    {
                        resMergeFBFIndex = j;
                        break;
                    }
                }

                if (resMergeFBFIndex >= 0)
                {
                    IFbfResult matchFbf = lstFbfResult[resMergeFBFIndex];
                    lstFbfResult.RemoveAt(resMergeFBFIndex);

                    matchMergedIDHits[i].UpdateWithFindByFormulaResults(matchFbf);

                    MergedHitExtensionMethods.AddIdentificationTechnique(matchMergedIDHits[i], CombineUtil.FBF_Tech);

                    // Need to identify the same species, add new species if not exists and 
                    // replace/add new isotope information.

                    var extraMsPeakInfoList = GetIsotopePeaks(matchFbf, out var ionSpecies);

                    // The matched FBF result's peaks are grouped by ion-species label. A species
                    // already on the hit gets missing attributes and the FBF species scores. It
                    // also gets the peaks that have no isotope within 0.5 of an existing
                    // calculated m/z. A label not on the hit adds a new species built from its
                    // peaks and scores.
                    foreach (var uniqueIonSpecies in ionSpecies)
                    {
                        var specialPeakList = extraMsPeakInfoList.Where(pi => pi.IonSpecies == uniqueIonSpecies);

                        var sourceSpecies = (matchMergedIDHits[i].IonSpeciesList.Where(sp => sp.IonSpecies == uniqueIonSpecies).FirstOrDefault()) as IonSpeciesPlus;
                        if (sourceSpecies != null)
                        {
                            var newSpeciesForMergedHit = CreateNewSpecies(uniqueIonSpecies, specialPeakList);
                            AddIonSpeciesScoresFromFindByFormula(ref newSpeciesForMergedHit, matchFbf, uniqueIonSpecies);

                            UpdateWithNewIonSpecies(newSpeciesForMergedHit, sourceSpecies);

                            //Merge isotopes
                            bool calculateDynamicAttributes = false;
                            foreach (IMsPeakInfo peakInfo in specialPeakList)
                            {
                                // Each peak's m/z is compared with the calculated m/z of the
                                // species' existing isotopes. Peaks with no match within 0.5
                                // become new isotopes.
                                var isotopeResult = FindMatchIsotopeFromSpecies(sourceSpecies, peakInfo.Mz);

                                if (isotopeResult == null)
                                {
                                    IsotopePlus isotope = new IsotopePlus(peakInfo);
                                    sourceSpecies.Add(isotope);

                                    calculateDynamicAttributes = true;
                                }
                            }

                            // Dynamic isotope attributes are recomputed only when isotopes were
                            // added, and the m/z output is not used.
                            if (calculateDynamicAttributes)
                            {
                                sourceSpecies.ComputeDynamicAttributesOnIsotopes(
                                    out var mz);
                            }

                        }
                        else
                        {

                            var newSpeciesForMergedHit = CreateNewSpecies(uniqueIonSpecies, specialPeakList);
                            AddIonSpeciesScoresFromFindByFormula(ref newSpeciesForMergedHit, matchFbf, uniqueIonSpecies);
                            matchMergedIDHits[i].Add(newSpeciesForMergedHit);
                        }
                    }
                }
            }


            // Each unmatched FBF result becomes a new hit. It gets one species per scored ion
            // species that has peaks, and is tagged FBF.
            if (lstFbfResult.Count != 0)
            {
                foreach (IFbfResult fbfResult in lstFbfResult)
                {
                    MergedIDHitPlus mergedIDHitPlus = new MergedIDHitPlus(fbfResult);
                    CreateNewIonSpeciesAndIsotopePatternForFindByFormula(ref mergedIDHitPlus, fbfResult);

                    MergedHitExtensionMethods.AddIdentificationTechnique(mergedIDHitPlus, CombineUtil.FBF_Tech);

                    combinedIDRes.Add(mergedIDHitPlus);
                }
            }

            // All-ions results are processed only when FBF results exist, because this point is
            // reached only after the FBF early return.
            if (allIonsResultList == null || allIonsResultList.Count == 0)
            {
                return;
            }

            // Each fragment-ion entry is added to the combined result as a chromatogram item
            // beside the merged hits, and the all-ions technique is recorded as run with hits.
            foreach (IFragmentIonInfo eachIonInfo in allIonsResultList)
            {
                ChromPeakInfoPerFragIon allIonsChrom = new ChromPeakInfoPerFragIon(eachIonInfo);
                combinedIDRes.Add(allIonsChrom);
            }

            ID_Ran.Add(CombineUtil.AllIons_Tech, true);

            // If the parent compound is confirmed, every item whose technique string contains the
            // FBF name gets the all-ions tag, including FBF-tagged hits from earlier steps. The
            // tag goes through this class's own AddIdentificationTechnique. Hits without a CpdName
            // get the first FBF result's bare name as their database compound name.
            foreach (var record in combinedIDRes.MergedIDHitsPlus)
            {
                if (record.IdentificationTechniques.Contains(CombineUtil.FBF_Tech) && allIonsResultList.ParentCpdConfirmed)
                {
                    AddIdentificationTechnique(record as MergedIDHitPlus, CombineUtil.AllIons_Tech);

                    if ((record as IResultAttributes).HasValue(ResultAttribute.CpdName))
                    {

                        var cpdName = ((record as MergedIDHitPlus).ValueDictionary[ResultAttribute.CpdName]).ToString();
                        // An empty name, or one containing both "<" and ">", is replaced by the
                        // bare name of any FBF result whose database name equals it; if several
                        // match, the last one wins.
                        if (cpdName == string.Empty || (cpdName.Contains("<") && cpdName.Contains(">")))
                        {
                            foreach (var lstFbf in fbfResultList)
                            {
                                if (lstFbf.DbCompoundName == cpdName)
                                {
                                    (record as MergedIDHitPlus).ValueDictionary[ResultAttribute.CpdName] = lstFbf.BareCompoundName;
                                }
                            }
                            // With no best FBF hit, or an empty one, such hits have FBF removed
                            // from their ID source.
                            if (fbfResultList.BestHit == null ||
                                (fbfResultList.BestHit != null && fbfResultList.BestHit.Count == 0))
                            {
                                combinedIDRes.RemoveFBFFromIDSource(record as IdentificationResults);
                            }

                        }

                    }
                    else
                    {
                        (record as MergedIDHitPlus).ValueDictionary[ResultAttribute.DbCompoundName] = fbfResultList[0].BareCompoundName;
                    }
                }

            }
        }

        /// <summary>
        /// This method takes db search results and merges them into the combined result. 
        /// Hits with a fragment formula are added as ion species to existing hits 
        /// with the same formula and compound name.
        /// </summary>
        /// <param name="combinedIDRes"> Combined id hit to which the DB results are merged </param>
        /// <param name="dbSearchResults"> DBSearch Results to be merged into the combined result </param>
        private void MergeDBSearchResult(CombinedIDResultsPlus combinedIDRes, 
                                         ICpdDbSearchResults dbSearchResults, 
                                         Dictionary<string, bool> ID_Ran, 
                                         bool resultsListBelongsToCompound)
        {
            // A null result gets no DB key. A result with no hit lists is recorded as run without
            // hits, so DbMatchScore is zeroed later.
            if (dbSearchResults == null)
            {
                return;
            }

            if (!dbSearchResults.Any())
            {
                ID_Ran.Add(CombineUtil.DBSearch_Tech, false);
                return;
            }

            // The DB key is added with hits once a non-empty hit list appears. If every list is
            // empty, no key is added.
            foreach (ICpdDbSearchHitList hitList in dbSearchResults)
            {
                if (hitList.Any())
                {
                    if (!ID_Ran.ContainsKey(CombineUtil.DBSearch_Tech))
                    {
                        ID_Ran.Add(CombineUtil.DBSearch_Tech, true);
                    }

                    foreach (ICpdDbSearchHit dbHit in hitList)
                    {
                        //Only one isotope species and matched species for DB search. As all the isotopes in the 
                        //compound spectrus are not matched with results because of this.
                        MergedIDHitPlus mergedIDHitPlus = new MergedIDHitPlus(dbHit);

                        // Each DB hit gets exactly one species, labeled with the hit's ion
                        // species.
                        IonSpeciesPlus resHitSpecies = new IonSpeciesPlus();

                        var resAttribs = hitList as IResultAttributes;

                        resHitSpecies.IonSpecies = dbHit.IonSpecies;

                        // The ExperimentalMz check is made on the hit list, not the hit. When it
                        // passes, the list's m/z goes onto both the merged hit and the species.
                        if (resAttribs.HasValue(ResultAttribute.ExperimentalMz))
                        {
                            mergedIDHitPlus.ValueDictionary[ResultAttribute.ExperimentalMz] = hitList.Mz;
                            resHitSpecies.Mz = hitList.Mz;
                        }

                        mergedIDHitPlus.UpdateWithDbSearchResult(dbHit);

                        resAttribs = dbHit as IResultAttributes;

                        // Species scores are copied only where the DB hit has a value. The rest
                        // stay unset rather than becoming zero.
                        if (resAttribs.HasValue(ResultAttribute.MatchScore))
                        {
                            resHitSpecies.MatchScore = dbHit.MatchScore;
                        }

                        if (resAttribs.HasValue(ResultAttribute.IsotopeAbundanceMatchScore))
                        {
                            resHitSpecies.IsotopeAbundanceMatchProbability = dbHit.IsotopeAbundanceMatch;
                        }

                        if (resAttribs.HasValue(ResultAttribute.IsotopeSpacingMatchScore))
                        {
                            resHitSpecies.IsotopeSpacingMatchProbability = dbHit.IsotopeSpacingMatch;
                        }

                        if (resAttribs.HasValue(ResultAttribute.MassMatchScore))
                        {
                            resHitSpecies.MassMatchProbability = dbHit.MassMatch;
                        }

                        foreach (IFormulaMsDetail dbHitIsotope in dbHit)
                        {
                            IsotopePlus isotope = new IsotopePlus(dbHitIsotope);
                            resHitSpecies.Add(isotope);
                        }

                        // When isotopes exist, the species' m/z and abundance come from the
                        // lowest-m/z isotope peak, using its height, and replace any m/z taken
                        // from the list. Example: isotopes at 301.1, 302.1 and 303.1 give m/z
                        // 301.1.
                        if (resHitSpecies.IsotopeList.Count > 0)
                        {
                            resHitSpecies.ComputeDynamicAttributesOnIsotopes(
                                            out double dynSpeciesMZ);

                            var fixedMSDetail = dbHit;
                            var lowestMZ = fixedMSDetail.Min(pk => pk.Mz);

                            var lowestPeak = fixedMSDetail.Where(pk => pk.Mz == lowestMZ).First();
                            if (lowestPeak != null)
                            {
                                resHitSpecies.Abundance = lowestPeak.Height;
                                resHitSpecies.Mz = lowestPeak.Mz;
                            }

                        }

                        // A hit with a fragment formula is attached as an extra species to
                        // existing hits with the same formula of M and the same case-insensitive
                        // name, instead of becoming a new hit. DB search runs first, so only DB
                        // hits from earlier iterations can match. If none match, it is added as a
                        // normal new hit.
                        List<MergedIDHitPlus> mergedIDTP = null;
                        var resAttrib = dbHit as IResultAttributes;
                        if (resAttrib != null && resAttrib.HasValue(ResultAttribute.FragmentFormula))
                        {
                            mergedIDTP = GetMergedIDHitPlusWithGivenFormulaAndCompoundName(combinedIDRes, dbHit.FormulaOfM, dbHit.CompoundName);
                        }

                        if (mergedIDTP != null && mergedIDTP.Count > 0)
                        {
                            foreach (var mifh in mergedIDTP)
                            {
                                if (!mifh.IonSpeciesList.Contains(resHitSpecies))
                                {
                                    mifh.Add(resHitSpecies);
                                }
                            }

                            continue;
                        }

                        mergedIDHitPlus.Add(resHitSpecies);
                        combinedIDRes.Add(mergedIDHitPlus);
                    }
                }
            }

            // This step runs first, so every item in the combined result at this point is a DB
            // hit, and each gets the DB tag.
            foreach (MergedIDHitPlus hitPlus in combinedIDRes)
            {
                /* 
                 * This function adds the identification tech used in the result from where it is generated 
                 * Used later for filtering 
                 **/
                MergedHitExtensionMethods.AddIdentificationTechnique(hitPlus, CombineUtil.DBSearch_Tech);
            }
        }

        /// <summary>
        /// This method takes spectral library search results and merges them into the combined result, 
        /// merging them with existing hits that have the same formula and compound name.
        /// </summary>
        /// <param name="combinedIDRes"> Combined id hit to which the spectral library search results are merged </param>
        /// <param name="spectralLibSearchResult"> spectral library search Results to be merged into the combined result </param>
        private void MergeLibSearchResult(CombinedIDResultsPlus combinedIDRes, Dictionary<string, bool> ID_Ran, bool isForCompound, ISpectralLibrarySearchResult spectralLibSearchResult)
        {
            // A null result gets no library key. A result without hits is recorded as run without
            // hits, so LibMatchScore is zeroed later.
            if (spectralLibSearchResult == null)
            {
                return;
            }

            if (!spectralLibSearchResult.Hits.Any())
            {
                ID_Ran.Add(CombineUtil.LibSearch_Tech, false);
                return;
            }

            if (!ID_Ran.ContainsKey(CombineUtil.LibSearch_Tech))
            {
                ID_Ran.Add(CombineUtil.LibSearch_Tech, true);
            }

            // The search result is read as an indexed hit list, so hits can be grouped by position
            // below.
            var libHits = spectralLibSearchResult as ICoreList<ISpectralLibrarySearchHit>;

            //Keep track of the different CE hits that were already processed.
            List<int> usedLibIndexes = new List<int>();

            List<MergedIDHitPlus> matchedMergedIDHitPlus = new List<MergedIDHitPlus>();

            //Here we merge all the hits with same compound name together.
            //If the Spectral library was generated using a "CE multiplex" sequencing, Then we have 2+ results 
            //for the same compound because of different CEs.
            //The solution presented here is to merge the SAME results that were found with different CEs together.
            //The weighted average match score is displayed in the grid, and we keep the spectra of the best 
            //LibHitPerCE with which we generate the mirror plot.

            for (int iLibHits = 0; iLibHits < libHits.Count; iLibHits++)
            {
                ISpectralLibrarySearchHit eachLibHit = libHits[iLibHits];

                //throw if library path is null
                string libraryPath = eachLibHit.LibraryPath;

                // A hit without a library path stops the whole combine with an exception that
                // names the hit's index.
                if (string.IsNullOrEmpty(libraryPath))
                {
                    throw new Exception(
                        string.Format("Library path is empty for hit index {0}", iLibHits));
                }

                // The search type comes from the library path and decides how the hit is merged.
                LibrarySearchType searchType =
                    SpectralLibrarySearch.WhichLibrarySearch(libraryPath);

                // Binary and even-order hits each become their own hit, with the score and spectra
                // of that single hit. They are added directly to the combined result and bypass
                // the formula-and-name merge below.
                if (searchType == LibrarySearchType.Evenorder || searchType == LibrarySearchType.Binary)
                {
                    MergedIDHitPlus mergedIDHitPlus = new MergedIDHitPlus(eachLibHit);

                    LibHitPerCE libHitPerCE = new LibHitPerCE(eachLibHit);
                    mergedIDHitPlus.LibMatchScore = eachLibHit.MatchFactor;
                    mergedIDHitPlus.LibrarySpectrum = libHitPerCE.LibrarySpectrum;
                    mergedIDHitPlus.TargetSpectrum = libHitPerCE.TargetSpectrum;
                    mergedIDHitPlus.Add(libHitPerCE);

                    combinedIDRes.Add(mergedIDHitPlus);
                }
                else if (!usedLibIndexes.Contains(iLibHits))
                {
                    // Other hits are grouped by compound name across the whole hit list. Every
                    // index in the group is marked used, so a group is built only once, at its
                    // first member.
                    var commonHits = FindCommonLibHits(libHits, iLibHits, ref usedLibIndexes);

                    MergedIDHitPlus mergedIDHitPlus = new MergedIDHitPlus(commonHits[0]);


                    // The score is a weighted average of the CE hits, each weighted by its library
                    // peak count. Example: 80 with 10 peaks and 60 with 30 peaks gives 80*10/40 +
                    // 60*30/40 = 65.
                    Int32 iTotalNumPeaks = 0;
                    for (int commonHitIdx = 0; commonHitIdx < commonHits.Count; commonHitIdx++)
                    {
                        iTotalNumPeaks += commonHits[commonHitIdx].LibrarySpectrum.PeakList.Count;
                    }

                    double wghtedAvgMatchScore = 0;
                    ILibHitPerCE LibHitWithBestMatchScore = null;
                    for (int commonHitIdx = 0; commonHitIdx < commonHits.Count; commonHitIdx++)
                    {
                        LibHitPerCE libHitPerCE  = new LibHitPerCE(commonHits[commonHitIdx]);
                        ILibHitPerCE libHit      = libHitPerCE;

                        wghtedAvgMatchScore += (Double)libHitPerCE.LibrarySpectrum.PeakList.Count * libHit.MatchScore / iTotalNumPeaks;

                        // The strict comparison keeps the earliest CE hit when scores tie.
                        if (LibHitWithBestMatchScore == null)
                        {
                            LibHitWithBestMatchScore = libHit;
                        }
                        else if (libHit.MatchScore > LibHitWithBestMatchScore.MatchScore)
                        {
                            LibHitWithBestMatchScore = libHit;
                        }

                        mergedIDHitPlus.Add(libHitPerCE);
                    }

                    if (LibHitWithBestMatchScore != null)
                    {
                        mergedIDHitPlus.LibMatchScore   = wghtedAvgMatchScore;
                        mergedIDHitPlus.LibrarySpectrum = ((LibHitPerCE)LibHitWithBestMatchScore).LibrarySpectrum;
                        mergedIDHitPlus.TargetSpectrum  = ((LibHitPerCE)LibHitWithBestMatchScore).TargetSpectrum;
                    }

                    matchedMergedIDHitPlus.Add(mergedIDHitPlus);
                }
            }

            // Grouped hits merge into existing hits with the same formula and case-insensitive
            // name, or become new hits. A missing name is treated as empty, which matches existing
            // hits that have no name entry. Each is tagged library search.
            foreach (MergedIDHitPlus eachMatchedMergedIDHitPlus in matchedMergedIDHitPlus)
            {
                string tempStr = string.Empty;
                if (eachMatchedMergedIDHitPlus.HasValue(ResultAttribute.CpdName))
                {
                    tempStr = (string)(eachMatchedMergedIDHitPlus as IResultAttributes).Value(ResultAttribute.CpdName);
                }

                var matchMergedIDHits = GetMergedIDHitPlusWithGivenFormulaAndCompoundName(combinedIDRes,
                    eachMatchedMergedIDHitPlus.SummaryMoleculeFormula, tempStr);

                if (matchMergedIDHits == null || matchMergedIDHits.Count == 0)
                {
                    MergedHitExtensionMethods.AddIdentificationTechnique(eachMatchedMergedIDHitPlus, CombineUtil.LibSearch_Tech);
                    combinedIDRes.Add(eachMatchedMergedIDHitPlus);
                }
                else
                {
                    foreach (MergedIDHitPlus mIDHitPlus in matchMergedIDHits)
                    {
                        mIDHitPlus.MergeLibraryHit(eachMatchedMergedIDHitPlus);
                        MergedHitExtensionMethods.AddIdentificationTechnique(mIDHitPlus, CombineUtil.LibSearch_Tech);
                    }
                }
            }
        }


        /// <summary>
        /// Returns every hit with the target's compound name, the target included, in list order,
        /// and records their indexes. Names are compared with ==, so case matters.
        /// </summary>
        private List<ISpectralLibrarySearchHit> FindCommonLibHits(ICoreList<ISpectralLibrarySearchHit> specLibHits, int targetHitIndex, ref List<int> usedIndexes)
        {
            List<ISpectralLibrarySearchHit> commonLibHits = new List<ISpectralLibrarySearchHit>();

            for (int i = 0; i < specLibHits.Count; i++)
            {
                if (specLibHits[i].CompoundName == specLibHits[targetHitIndex].CompoundName)
                {
                    commonLibHits.Add(specLibHits[i]);
                    usedIndexes.Add(i);
                }
            }

            return commonLibHits;
        }


        /// <summary>
        /// This method sets the score zero if there is not hit found for particular identification technique
        /// </summary>
        /// <param name="MergedIDHitPlus"> Merged IDHitPlus </param>
        /// <param name="idTech"> Identification technique</param>
        private void SetScoreZeroForNoHits(MergedIDHitPlus MergedIDHitPlus, string idTech)
        {
            // Only DB, library, MFG and bio-confirm have a score to zero. Keys for other
            // techniques leave the hit unchanged.
            if (CombineUtil.DBSearch_Tech == idTech)
            {
                MergedIDHitPlus.DbMatchScore = 0;
            }
            else if (CombineUtil.LibSearch_Tech == idTech)
            {
                MergedIDHitPlus.LibMatchScore = 0;
            }
            else if (CombineUtil.MFG_Tech == idTech)
            {
                MergedIDHitPlus.MfgOverallScore = 0;
            }
            else if (CombineUtil.BioConfirm_Tech == idTech)
            {
                MergedIDHitPlus.BioConfirmCombinedMatchScore = 0;
            }
        }

        /// <summary>
        /// Returns false when any species with an abundance value is more abundant than the given
        /// value, and true otherwise, including when the hit has no species.
        /// </summary>
        private bool DoesMFGResultsHasHigherAbundance(MergedIDHitPlus matchedMergedIDHitPlus, double abund)
        {
            foreach (ISpecies eachIonSpecies in matchedMergedIDHitPlus)
            {
                IonSpeciesPlus eachsPlus = eachIonSpecies as IonSpeciesPlus;

                if (eachsPlus != null && eachsPlus.HasValue(ResultAttribute.Abundance))
                {
                    if (eachIonSpecies.Abundance > abund)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// This method take the ionspecies and the fbf result to add the score from fbf result to the ion species
        /// </summary>
        /// <param name="ionSpeciesPlus"> Ion Species to which the score from the fbf result is added </param>
        /// <param name="fbfResult"> fbf to which the scores are taken from </param>
        /// <param name="uniqueIonSpecies"> compared the scores from fbf result to the ion species to be added </param>
        private void AddIonSpeciesScoresFromFindByFormula(ref IonSpeciesPlus ionSpeciesPlus, IFbfResult fbfResult, string uniqueIonSpecies)
        {
            // NaN scores are skipped so they never overwrite a value. If several score entries
            // share the label, later entries overwrite earlier ones. Without a score array the
            // species is left unchanged.
            IIonSpeciesScores[] ionSpeciesScores = fbfResult.IonSpeciesScores;

            if (ionSpeciesScores == null)
            {
                return;
            }

            foreach (IIonSpeciesScores oneSpeciesScores in ionSpeciesScores)
            {
                if (oneSpeciesScores == null || oneSpeciesScores.Species != uniqueIonSpecies)
                {
                    continue;
                }

                if (!double.IsNaN(oneSpeciesScores.AbundanceScore))
                {
                    ionSpeciesPlus.IsotopeAbundanceMatchProbability = oneSpeciesScores.AbundanceScore;
                }

                if (!double.IsNaN(oneSpeciesScores.SpacingScore))
                {
                    ionSpeciesPlus.IsotopeSpacingMatchProbability = oneSpeciesScores.SpacingScore;
                }

                if (!double.IsNaN(oneSpeciesScores.MassScore))
                {
                    ionSpeciesPlus.MassMatchProbability = oneSpeciesScores.MassScore;
                }

                if (!double.IsNaN(oneSpeciesScores.MsScore))
                {
                    ionSpeciesPlus.MatchScore = oneSpeciesScores.MsScore;
                }
            }
        }

        private void CreateNewIonSpeciesAndIsotopePatternForFindByFormula(ref MergedIDHitPlus MergedIDHitPlus, IFbfResult fbfResult)
        {
            // The FBF result is itself the peak list. Without ion-species scores no species is
            // created, even when peaks exist. A score entry with no peaks of its label is skipped,
            // so CreateNewSpecies never gets an empty list from here.
            IList<IMsPeakInfo> specialMsPeakList = fbfResult as IList<IMsPeakInfo>;

            IIonSpeciesScores[] ionSpeciesScores = fbfResult.IonSpeciesScores;
            if (ionSpeciesScores == null)
            {
                return;
            }

            foreach (IIonSpeciesScores oneSpeciesScores in ionSpeciesScores)
            {
                if (oneSpeciesScores != null)
                {
                    var specialPeakList = from pi in specialMsPeakList
                                          where (pi.IonSpecies == oneSpeciesScores.Species)
                                          select pi;

                    if (specialPeakList.Count() != 0)
                    {
                        IonSpeciesPlus ionSpeciesPlus = CreateNewSpecies(oneSpeciesScores.Species, specialPeakList);

                        if (!double.IsNaN(oneSpeciesScores.AbundanceScore))
                        {
                            ionSpeciesPlus.IsotopeAbundanceMatchProbability = oneSpeciesScores.AbundanceScore;
                        }

                        if (!double.IsNaN(oneSpeciesScores.SpacingScore))
                        {
                            ionSpeciesPlus.IsotopeSpacingMatchProbability = oneSpeciesScores.SpacingScore;
                        }

                        if (!double.IsNaN(oneSpeciesScores.MassScore))
                        {
                            ionSpeciesPlus.MassMatchProbability = oneSpeciesScores.MassScore;
                        }

                        if (!double.IsNaN(oneSpeciesScores.MsScore))
                        {
                            ionSpeciesPlus.MatchScore = oneSpeciesScores.MsScore;
                        }

                        MergedIDHitPlus.Add(ionSpeciesPlus);
                    }
                }
            }
        }

        /// <summary>
        /// The species' m/z and abundance come from the lowest-m/z peak, and its charge is set only
        /// when that peak reports a nonzero charge. The peak list must not be empty, because Min
        /// throws on an empty sequence. Example: peaks at 455.2 (z=1) and 456.2 give m/z 455.2 and
        /// charge 1.
        /// </summary>
        private IonSpeciesPlus CreateNewSpecies(string oneIonSpecies, IEnumerable<IMsPeakInfo> specialPeakList)
        {
            IonSpeciesPlus ionSpeciesPlus = new IonSpeciesPlus();
            ionSpeciesPlus.IonSpecies = oneIonSpecies;

            foreach (IMsPeakInfo peakInfo in specialPeakList)
            {
                IsotopePlus isotope = new IsotopePlus(peakInfo);
                ionSpeciesPlus.Add(isotope);
            }

            ionSpeciesPlus.ComputeDynamicAttributesOnIsotopes(out double dynSpeciesMZ);

            var fixedMSDetail = specialPeakList;
            var lowestMZ = fixedMSDetail.Min(pk => pk.Mz);

            var lowestPeak = fixedMSDetail.Where(pk => pk.Mz == lowestMZ).First();
            if (lowestPeak != null)
            {
                if (lowestPeak.ChargeState != 0)
                {
                    ionSpeciesPlus.ChargeState = lowestPeak.ChargeState;
                }

                ionSpeciesPlus.Abundance = lowestPeak.Abundance;
                ionSpeciesPlus.Mz = lowestPeak.Mz;
            }

            return ionSpeciesPlus;
        }


        private ICoreList<IMsPeakInfo> GetIsotopePeaks(ISpecialMsPeakResults specialMsPeakRes, out IEnumerable<string> ionSpecies)
        {
            // Returns the peak list as it is, together with its distinct ion-species labels. The
            // label sequence is lazy, so it is evaluated against the list when enumerated.
            ICoreList<IMsPeakInfo> extraMsPeakInfoList = specialMsPeakRes.PeakInfo;
            ionSpecies = (from pi in extraMsPeakInfoList select pi.IonSpecies).Distinct();

            return extraMsPeakInfoList;
        }

        private IList<IMsPeakInfo> GetIsotopePeaks(IFbfResult fbfResult, out IEnumerable<string> ionSpecies)
        {
            // The same for an FBF result, which is itself its peak list.
            IList<IMsPeakInfo> extraMsPeakInfoList = fbfResult;
            ionSpecies = (from pi in extraMsPeakInfoList select pi.IonSpecies).Distinct();

            return extraMsPeakInfoList;
        }

        private double GetAbsoluteDifference(ICombineIsotope isotope, double calculatedMz)
        {
            // The distance uses only the isotope's calculated m/z. NaN means this isotope cannot
            // be compared.
            IResultAttributes resultAttributes = isotope as IResultAttributes;

            if (resultAttributes != null && resultAttributes.HasValue(ResultAttribute.CalculatedMz))
            {
                return Math.Abs(isotope.CalculatedMz - calculatedMz);
            }

            return double.NaN;
        }

        private ICombineIsotope FindMatchIsotopeFromSpecies(IonSpeciesPlus resHitSpecies, double calculatedMz)
        {
            // Takes the isotope with the smallest distance and accepts it only when that distance
            // is a number below 0.5. Example: target 301.14 against 300.14 and 301.15 picks
            // 301.15, 0.01 away.
            ICombineIsotope matchIsotope = resHitSpecies.IsotopeList
                .OrderBy(iso => GetAbsoluteDifference(iso, calculatedMz))
                .FirstOrDefault();

            if (matchIsotope != null)
            {
                double absDiff = GetAbsoluteDifference(matchIsotope, calculatedMz);

                if (matchIsotope != null && !double.IsNaN(absDiff) && absDiff < 0.5)
                {
                    return matchIsotope;
                }
            }

            return null;
        }

        private List<MergedIDHitPlus> GetMergedIDHitPlusWithGivenFormula(CombinedIDResultsPlus combinedIDRes, string referenceFormula)
        {
            // Formulas are compared after removing spaces, and the comparison is case-sensitive.
            // Hits without a formula entry never match. Example: "C6 H12 O6" matches "C6H12O6".
            List<MergedIDHitPlus> matchedMergedIDHit = new List<MergedIDHitPlus>();

            foreach (MergedIDHitPlus eachMergedIdHit in combinedIDRes.MergedIDHitsPlus)
            {
                if (eachMergedIdHit.ValueDictionary.ContainsKey(ResultAttribute.MolecularFormula))
                {
                    string formula = (string)eachMergedIdHit.ValueDictionary[ResultAttribute.MolecularFormula];
                    
                    if (formula.Replace(" ", "") == referenceFormula.Replace(" ", ""))
                    {
                        // If any hit has  the same formula then return it as
                        // a candidate for merger.
                        matchedMergedIDHit.Add(eachMergedIdHit);
                    }
                }
            }

            return matchedMergedIDHit;
        }

        private List<MergedIDHitPlus> GetMergedIDHitPlusWithGivenFormulaAndMz(CombinedIDResultsPlus combinedIDRes, string referenceFormula, double mz)
        {
            // Narrows the same-formula hits to those whose experimental m/z equals the given m/z
            // once both are rounded to two decimals. Example: 301.1412 and 301.1449 both round to
            // 301.14 and match.
            List<MergedIDHitPlus> cmbResult = new List<MergedIDHitPlus>();
            List<MergedIDHitPlus> matchedMergedIDHit = GetMergedIDHitPlusWithGivenFormula(combinedIDRes, referenceFormula);
            foreach (MergedIDHitPlus eachMergedHit in matchedMergedIDHit)
            {
                if (eachMergedHit.ValueDictionary.ContainsKey(ResultAttribute.ExperimentalMz))
                {
                    double eachMZ = Convert.ToDouble(eachMergedHit.ValueDictionary[ResultAttribute.ExperimentalMz]);
                    eachMZ = Math.Round(eachMZ, 2);
                    if (eachMZ == Math.Round(mz, 2))
                    {
                        cmbResult.Add(eachMergedHit);
                    }
                }
            }
            return cmbResult;
        }

        private List<MergedIDHitPlus> GetMergedIDHitPlusWithGivenFormulaAndCompoundName(CombinedIDResultsPlus combinedIDRes, string referenceFormula, string referenceCpdName)
        {
            // Narrows the same-formula hits by compound name, compared without regard to case by
            // lowercasing both names with the invariant culture. Example: "Glucose" matches
            // "GLUCOSE".
            List<MergedIDHitPlus> matchedMergedIDHit = new List<MergedIDHitPlus>();

            List<MergedIDHitPlus> listMergedIDHitPlusWithFormula = GetMergedIDHitPlusWithGivenFormula(combinedIDRes, referenceFormula);

            foreach (MergedIDHitPlus eachMergedIdHit in listMergedIDHitPlusWithFormula)
            {
                if (!eachMergedIdHit.ValueDictionary.ContainsKey(ResultAttribute.CpdName))
                {
                    //No compound name for the candidate match, but the reference (formula only) matched a candidate
                    //In that case return only if the reference compound name was empty
                    if (referenceCpdName == string.Empty)
                    {
                        matchedMergedIDHit.Add(eachMergedIdHit);
                    }
                }
                else
                {
                    string cpdName = (string)(eachMergedIdHit as IResultAttributes).Value(ResultAttribute.CpdName);

                    if (cpdName.ToLowerInvariant() == referenceCpdName.ToLowerInvariant())
                    {
                        // If any hit has the same formula and compound name then return it as
                        // a candidate for merger.
                        matchedMergedIDHit.Add(eachMergedIdHit);
                    }
                }
            }

            return matchedMergedIDHit;
        }
		#endregion
	}
}
