/*
 * Runs sequence matching and mass matching of compounds for the qualitative command and writes the
 * results back into the data hierarchy. The matching input is one QualMatchIOElement per compound,
 * holding the compound and its MS/MS spectra. MatchMasses and MatchSelectedSequences run a shared
 * SequenceMatcher once per mass or once per enabled sequence definition, clearing the elements'
 * hits before each run. After each run the hits become bio-match results stored in the compound's
 * bio-match result list, replacing any earlier result for the same mass or sequence. Other helpers
 * select sequence definitions by type, find or create result-sequence items, link compounds to
 * them and suggest each compound's best hit, reporting data changes through the supplied
 * ActionItemCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        #region "Private Methods"

        /// <summary>
        /// Appends every enabled definition (Status true) of type DigestProtein to seqList and
        /// returns whether at least one was added; the list is only appended to, so entries already
        /// in it are kept.
        /// </summary>
        private bool FindPSetSeqDefsOfDigestType(IPSetSequenceList psetSeqList, ref List<PSetSequenceDefinition> seqList)
        {
            bool foundDefinitions = false;
            ICoreList<PSetSequenceDefinition> seqsInPSet = psetSeqList.GetSequenceDefinitions<PSetSequenceDefinition>();
            foreach (PSetSequenceDefinition seq in seqsInPSet)
            {
                if (seq.Status && seq.ProteinSequenceType == SequenceType.DigestProtein)
                {
                    seqList.Add(seq);
                    foundDefinitions = true;
                }
            }
            return foundDefinitions;
        }

        /// <summary>
        /// Finds all the protein or nucleic acid sequences where the PSetSequenceDefinition is at the protein-level (not digest)
        /// </summary>
        private bool FindPSetSeqDefsOfNonDigestType(IPSetSequenceList psetSeqList, ref List<PSetSequenceDefinition> seqList)
        {
            bool foundDefinitions = false;
            ICoreList<PSetSequenceDefinition> seqsInPSet = psetSeqList.GetSequenceDefinitions<PSetSequenceDefinition>();
            foreach (PSetSequenceDefinition seq in seqsInPSet)
            {
                // Disabled definitions are skipped before the type test, and DigestProtein
                // definitions are left to FindPSetSeqDefsOfDigestType.
                if (seq.Status)
                {
                    if ((seq.ProteinSequenceType == SequenceType.Protein) || (seq.ProteinSequenceType == SequenceType.NucleicAcid))
                    {
                        seqList.Add(seq);
                        foundDefinitions = true;
                    }
                }
            }
            return foundDefinitions;
        }

        /// <summary>
        /// Links each compound whose best combined identification hit matches psetSeqDef to the
        /// result-sequence item and highlights it, recording both changes in actions.
        /// </summary>
        private void SetSourceItemIDForCpd(PSetSequenceDefinition psetSeqDef, DataItem resultSequence, DataItem[] compoundList, ActionItemCollection actions)
        {
            foreach (DataItem dItem in compoundList)
            {
                ICompound cpd = dItem.InnerDataObject as ICompound;
                if (cpd == null)
                    break;
                ICombinedIDResultsPlus combinedIDResults = cpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                if (combinedIDResults != null)
                {
                    // Only the top hit is compared, so a compound whose best hit is some other
                    // formula stays unlinked even if a lower-ranked hit would match.
                    IMergedIDHitPlus bestFormula = combinedIDResults.GetBest();
                    if (bestFormula != null)
                        if (EqualToMatchedSequence(bestFormula, psetSeqDef))
                        {
                            // The compound's source item id becomes the result-sequence item's id,
                            // which ties the compound to that item; the highlight change goes into
                            // the same actions collection.
                            dItem.SetSourceItemId(resultSequence.ItemID, actions);

                            ChangeHighlight(dItem, true, false, false, false, actions);
                            
                        }
                }
            }
        }

        /// <summary>
        /// Links each compound whose best hit matches the given mass to the result-sequence item
        /// and highlights it.
        /// </summary>
        private void SetSourceItemIDForCpdForMassMatch(double mass, DataItem resultSequence, DataItem[] compoundList, ActionItemCollection actions)
        {
            foreach (DataItem dItem in compoundList)
            {
                ICompound cpd = dItem.InnerDataObject as ICompound;
                if (cpd == null)
                    break;
                ICombinedIDResultsPlus combinedIDResults = cpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                if (combinedIDResults != null)
                {
                    IMergedIDHitPlus bestFormula = combinedIDResults.GetBest();
                    if (bestFormula != null)
                    {
                        // Same best-hit-only rule as SetSourceItemIDForCpd, with
                        // EqualToMatchedMass deciding the match instead of EqualToMatchedSequence.
                        if (EqualToMatchedMass(bestFormula, mass))
                        {
                            dItem.SetSourceItemId(resultSequence.ItemID, actions);
                        
                            ChangeHighlight(dItem, true, false, false, false, actions);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs one mass match for each entry in the matching source's mass list, sharing one
        /// SequenceMatcher and one set of IO elements across all masses. For each mass the hits are
        /// cleared, the matcher runs against psetSeqMatching, and UpdateCompoundMassMatchResult
        /// stores the hits on each compound before the next mass reuses the elements. bMassMatched
        /// is set to true once any mass has been processed and is not reset here.
        /// </summary>
        private void MatchMasses(ActionItemCollection actions, ref bool bMassMatched, IPSetMatchingSource psetSeqMatchSource, IPSetSequenceMatching psetSeqMatching, DataItem[] diCompounds, ref QualMatchIOElement[] qualMatchIOElements, LimitProgressTracker upperLimitedTracker, int startProgressPercent, int endProgressPercent)
        {
            ICoreList<double> massList = psetSeqMatchSource.Masses;

            int progressDelta = 0;
            // Progress is split evenly by integer division: start 10, end 90 and 3 masses give a
            // delta of 26, so the slices are 10–36, 36–62 and 62–88. With no masses the delta
            // stays 0 and the loop does not run.
            int massCount = massList.Count;
            if (massCount != 0)
                progressDelta = (endProgressPercent - startProgressPercent) / massCount;

            int progressEnd = startProgressPercent;

            var qualMatchIOElementsCopy = qualMatchIOElements;
            // The cast is an array reference conversion, so ioElements and qualMatchIOElements
            // name the same array, and hits the matcher writes into its elements are the ones
            // UpdateCompoundMassMatchResult later reads.
            IMatchIOElement[] ioElements = (IMatchIOElement[])qualMatchIOElementsCopy;
            var seqMatcher = new SequenceMatcher();
            foreach (var mass in massList)
            {
                double matchMass = mass;
                // Hits left from the previous mass must be removed first; otherwise they would be
                // stored as hits for this mass too.
                ClearBiohits(qualMatchIOElements);

                // Each mass gets its own sub-range of the parent tracker, from progressEnd to
                // progressEnd plus the delta, and the algorithm tracker reports the matcher's
                // progress inside that slice.
                var matchMassTracker = new LimitProgressTracker(m_AppManager, upperLimitedTracker, ProgressCategory.NonCritical, progressEnd,
                    progressEnd + progressDelta);
                IInterruptAlgorithm ialg = seqMatcher;
                AlgorithmProgressTracker aleProgTracker = null;
                if (ialg != null)
                {
                    // The command's cancel indicator is handed to the matcher so a running match
                    // can be interrupted.
                    ialg.CancelIndicator = CancelCommandIndicator;
                    aleProgTracker = new AlgorithmProgressTracker(m_AppManager, ialg,
                                                                  matchMassTracker.GetStartPercentWithinLimits(), matchMassTracker.GetEndPercentWithinLimits());
                }
                // The scoring settings are read from the app manager on every pass; the as-cast
                // yields null when the stored object is not a PSetSequenceMatchScoring.
                var seqMatchScoring = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Score] as PSetSequenceMatchScoring;
                seqMatcher.SeqMatchScoring = seqMatchScoring;

                seqMatcher.MatchMass(matchMass, psetSeqMatching, ref ioElements);

                // Progress tracking for this mass ends before its results are written to the
                // compounds.
                if (aleProgTracker != null)
                    aleProgTracker.StopTrackingProgress();
                UpdateCompoundMassMatchResult(matchMass, ref qualMatchIOElements, actions);
                bMassMatched = true;
                progressEnd += progressDelta;
            }
        }

        /// <summary>
        /// Follows the scheme of MatchMasses but loops over the enabled sequence definitions. A
        /// definition whose variable modifications fail validation is not matched; instead a user
        /// message naming it is added, and its cleared elements still go through
        /// UpdateCompoundSequenceMatchResult.
        /// </summary>
        private void MatchSelectedSequences(ActionItemCollection actions, ref bool bSequenceMatched, IPSetSequenceList psetSeqList, IPSetSequenceMatching psetSeqMatching, DataItem[] diCompounds, ref QualMatchIOElement[] qualMatchIOElements, LimitProgressTracker upperLimitedTracker, int startProgressPercent, int endProgressPercent)
        {
            int progressDelta = 0;
            // Only enabled definitions share the progress range, so disabled ones use no slice: 5
            // definitions with 4 enabled, start 0 and end 100, give a delta of 25.
            int psetDefCount = psetSeqList.GetSequenceDefinitions<PSetSequenceDefinition>().Where(seq => seq.Status).Count();

            if (psetDefCount != 0)
                progressDelta = (endProgressPercent - startProgressPercent) / psetDefCount;

            int progressEnd = startProgressPercent;
            var qualMatchIOElementsCopy = qualMatchIOElements;
            IMatchIOElement[] tempQualMatches = (IMatchIOElement[])qualMatchIOElementsCopy;
            var seqMatcher = new SequenceMatcher();
            foreach (var seqDef in psetSeqList.GetSequenceDefinitions<PSetSequenceDefinition>())
            {
                if (seqDef.Status)
                {
                    ClearBiohits(qualMatchIOElements);
                    bool canMatchSequence = ValidateSequenceModifications(seqDef);
                    var seqMatchTracker = new LimitProgressTracker(m_AppManager, upperLimitedTracker, ProgressCategory.NonCritical, progressEnd,
                                                                   progressEnd + progressDelta);
                    IInterruptAlgorithm ialg = seqMatcher;
                    AlgorithmProgressTracker aleProgTracker = null;
                    if (ialg != null)
                    {
                        ialg.CancelIndicator = CancelCommandIndicator;
                        aleProgTracker = new AlgorithmProgressTracker(m_AppManager, ialg,
                                                                      seqMatchTracker.GetStartPercentWithinLimits(), seqMatchTracker.GetEndPercentWithinLimits());
                    }
                    if (canMatchSequence)
                    {
                        var seqMatchScoring = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Score] as PSetSequenceMatchScoring;
                        seqMatcher.SeqMatchScoring = seqMatchScoring;
                        seqMatcher.MatchSequence(seqDef, psetSeqMatching, ref tempQualMatches);
                        if (aleProgTracker != null)
                            aleProgTracker.StopTrackingProgress();
                    }
                    else
                    {
                        var message = new QualUserMessage(QualMessage.SequenceModificationsInvalid_0, new object[] { seqDef.Name });
                        actions.AddUserMessage(message);
                    }

                    // A cancel returns before the current definition's results are stored and
                    // before bSequenceMatched is set for it; results already stored for earlier
                    // definitions remain.
                    if (CancelCommandIndicator.Cancel)
                        return;
                    UpdateCompoundSequenceMatchResult(seqDef, ref qualMatchIOElements, actions);
                    bSequenceMatched = true;
                    progressEnd += progressDelta;
                }
            }
        }

        /// <summary>
        /// Checks that every variable modification named for a protein or digested-protein sequence
        /// is known to the chemistry data dictionary, choosing the modification list that matches
        /// the sequence type.
        /// </summary>
        private bool ValidateSequenceModifications(IPSetSequenceDefinition sequence)
        {
            ICoreList<string> variableMods = null;
            switch (sequence.ProteinSequenceType)
            {
                case SequenceType.Protein:
                    variableMods = sequence.VariableModificationsProtein;
                    break;

                case SequenceType.DigestProtein:
                    variableMods = sequence.VariableModificationsProteinDigest;
                    break;

                case SequenceType.NucleicAcid:
                default:
                    return true; // Can't match these mod types yet, so assume OK
            }

            IChemDataDictionary dictionary = ChemDataDictionaryStore.Dictionary;
            // Returns false as soon as one modification name gets null from GetModification; an
            // empty modification list gives true.
            return (variableMods.Exists((string modName) => { return dictionary.GetModification(modName) == null; }) == false);
        }

        /// <summary>
        /// Returns the first peak whose CenterX equals measuredMZ exactly, or null if none does;
        /// entries that are not IMsPeak are skipped, and a null list raises NullReferenceException.
        /// </summary>
        private IMsPeak FindPeakInPeakList(double measuredMZ, IMsPeakList msPeakList)
        {
            if (msPeakList == null)
                throw new NullReferenceException("Input msPeakList is null");
            for (int ii = 0; ii < msPeakList.Count; ii++)
            {
                IMsPeak msPeak = msPeakList[ii] as IMsPeak;
                if (msPeak != null)
                {
                    if (msPeak.CenterX == measuredMZ)
                        return msPeak;
                }
            }
            return null;
        }

        /// <summary>
        /// For each compound that already has a bio-match result list, asks that list to choose its
        /// best hit through SuggestBest, inside a ModifyTopResult update so the change is recorded
        /// in actions.
        /// </summary>
        private void UpdateBestHitForAllMatches(DataItem[] diCompounds, double massForMatch, ActionItemCollection actions)
        {
            IPSetSequenceDefinition bestSeqDef = null;
            double bestMatchedMass = 0;
            foreach (DataItem diCompound in diCompounds)
            {
                ICompound cpd = diCompound.InnerDataObject as ICompound;
                IBioMatchResultList bmRes = cpd.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
                if (bmRes != null)
                {
                    // The best-sequence and best-mass values are reset for each compound and only
                    // passed by reference to SuggestBest; nothing reads them afterwards.
                    bestSeqDef = null;
                    bestMatchedMass = 0.0;
                    DataActionItem actionID = actions.StartDataItemUpdate(DataAction.ModifyTopResult, diCompound);
                    bmRes.SuggestBest(ref bestSeqDef, ref bestMatchedMass);
                    actions.EndDataItemUpdate(actionID);
                }
            }
        }

        /// <summary>
        /// Reuses the result-sequence item whose coverage result belongs to an equal sequence
        /// definition, replacing its data object with the new coverage result. If there is none, a
        /// new checked result-sequence item holding the coverage result is created. Repeated
        /// matching of one sequence therefore updates a single item instead of adding duplicates.
        /// </summary>
        private DataItem UpdateResultSequenceDataItem(IPSetSequenceDefinition psetSeqDef, ISequenceCoverageResults coverageResultForThePSet, Analysis analysis, ActionItemCollection actions)
        {
            DataItem[] resultSeqs = QueryForResultSequence(analysis);
            foreach (DataItem resSeq in resultSeqs)
            {
                if (resSeq.ItemType == ItemType.ResultSequence)
                {
                    if (ResultSequenceExist(psetSeqDef, resSeq))
                    {
                        resSeq.SetDataObj(coverageResultForThePSet, actions);

                        return resSeq;
                    }
                }
            }
            return CreateNewDataItem(analysis.DataSourceID, ItemType.ResultSequence, ItemGroup.QulitativeResult, true, CheckMarkStatus.CheckedSolid, coverageResultForThePSet, true, actions);
        }

        /// <summary>
        /// Mass-match counterpart of UpdateResultSequenceDataItem: an existing item is reused only
        /// when its coverage result's mass equals the given mass.
        /// </summary>
        private DataItem UpdateResultSequenceDataItemForMassMatch(double mass, ISequenceCoverageResults coverageResultForThePSet, Analysis analysis, ActionItemCollection actions)
        {
            DataItem[] resultSeqs = QueryForResultSequence(analysis);
            foreach (DataItem resSeq in resultSeqs)
            {
                if (resSeq.ItemType == ItemType.ResultSequence)
                {
                    if (ResultSequenceExistForMassMatch(mass, resSeq))
                    {
                        resSeq.SetDataObj(coverageResultForThePSet, actions);

                        return resSeq;
                    }
                }
            }
            return CreateNewDataItem(analysis.DataSourceID, ItemType.ResultSequence, ItemGroup.QulitativeResult, true, CheckMarkStatus.CheckedSolid, coverageResultForThePSet, true, actions);

        }

        /// <summary>
        /// True only for a result-sequence item whose inner object is a coverage result with a
        /// non-null sequence definition that Equals psetSeqDef.
        /// </summary>
        private bool ResultSequenceExist(IPSetSequenceDefinition psetSeqDef, DataItem dItem)
        {
            if (dItem.ItemType == ItemType.ResultSequence)
            {
                var seqRes = dItem.InnerDataObject as ISequenceCoverageResults;
                if (seqRes != null)
                {
                    if (seqRes.psSeqDef != null && seqRes.psSeqDef.Equals(psetSeqDef))
                        return true;
                }
            }
            return false;
        }

        private bool ResultSequenceExistForMassMatch(double mass, DataItem dItem)
        {
            if (dItem.ItemType == ItemType.ResultSequence)
            {
                var seqRes = dItem.InnerDataObject as ISequenceCoverageResults;
                if (seqRes != null)
                {
                    // The doubles are compared exactly, so 1234.5 and 1234.50001 count as
                    // different masses and a new item would be created for the second.
                    if (seqRes.mass == mass)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets every element before a matching pass: marks it incomplete and empties its hit
        /// list, so hits from one mass or sequence are not carried into the next result.
        /// </summary>
        private void ClearBiohits(IMatchIOElement[] matchIOElements)
        {
            foreach (var matchIOE in matchIOElements)
            {
                matchIOE.MatchComplete = false;
                matchIOE.BioMatchHits.Clear();
            }
        }

        /// <summary>
        /// Builds one IO element per input item at the same index, so element idx belongs to
        /// diCompounds[idx]; positions whose item is not of type Compound stay null in the returned
        /// array. Each compound element holds the compound, its data item and the MS/MS spectra
        /// found among its children, each spectrum paired with its item id.
        /// </summary>
        private QualMatchIOElement[] CreateQualMatchIOElements(DataItem[] diCompounds, ActionItemCollection actions)
        {
            var ioElemList = new QualMatchIOElement[diCompounds.Length];
            for (int idx = 0; idx < diCompounds.Length; idx++)
            {
                DataItem diCpd = diCompounds[idx];
                QualMatchIOElement matchIOElement = new QualMatchIOElement();
                if (diCpd.ItemType == ItemType.Compound)
                {
                    matchIOElement.CpdToMatch = diCpd.InnerDataObject as ICompound;
                    matchIOElement.DICompound = diCpd;
                    List<DataItem> cpdSpecList = QueryForAllCpdMsMsSpectra(diCpd);
                    List<CpdMsMsSpecInfo> matchMSMSSpecList = new List<CpdMsMsSpecInfo>();
                    foreach (DataItem item in cpdSpecList)
                    {
                        // Children whose inner object is not a mass spectrum are skipped.
                        IMassSpectrum ms =item.InnerDataObject as IMassSpectrum;
                        if (ms != null)
                        {
                            CpdMsMsSpecInfo spec = new CpdMsMsSpecInfo();
                            spec.MSMSSpectrum = ms;
                            spec.ItemId = item.ItemID;
                            matchMSMSSpecList.Add(spec);
                        }
                    }
                    matchIOElement.CpdMSMSSpectraInfo = matchMSMSSpecList;
                    ioElemList[idx] = matchIOElement;
                }
            }
            return ioElemList;
        }

        /// <summary>
        /// Returns the compound's child items whose inner object is a mass spectrum with MS stage
        /// above 1, dropping single-stage MS children.
        /// </summary>
        protected List<DataItem> QueryForAllCpdMsMsSpectra(DataItem diCpd)
        {
            List<DataItem> cpdChildItems = m_AppManager.DataHeirarchy.GetChildDataItems(diCpd.ItemID, null);
            var msScans = cpdChildItems.Where(x => (x.InnerDataObject as IMassSpectrum) != null);
            var msmsScans = msScans.Where(y => (y.InnerDataObject as IMassSpectrum).Description.MSDetails.MSStage > 1);
            return msmsScans.ToList();
        }

        /// <summary>
        /// Applies the same MS/MS filter as QueryForAllCpdMsMsSpectra, then keeps only spectra in
        /// the reference item group when isReference is true, or in the differential-compound group
        /// otherwise.
        /// </summary>
        protected List<DataItem> QueryForDiffCpdMsMsSpectra(DataItem diDiffCpd, bool isReference)
        {
            List<DataItem> cpdChildItems = m_AppManager.DataHeirarchy.GetChildDataItems(diDiffCpd.ItemID, null);
            var msScans = cpdChildItems.Where(x => (x.InnerDataObject as IMassSpectrum) != null);
            
            if (msScans == null)
                return null;

            var msmsScans = msScans.Where(y => (y.InnerDataObject as IMassSpectrum).Description.MSDetails.MSStage > 1);

            if (msmsScans == null)
                return null;

            if (isReference)
            {
                var msmsScansRef = msmsScans.Where(z => z.ItemGroup == ItemGroup.DifferentialStructureIdReference);
                if (msmsScansRef != null)
                    return msmsScansRef.ToList();
                else
                    return null;
            }
            else
            {
                var msmsScansAdduct = msmsScans.Where(z => z.ItemGroup == ItemGroup.DifferentialStructureIdDiffCpd);
                if (msmsScansAdduct != null)
                    return msmsScansAdduct.ToList();
                else
                    return null;
            }
        }

        /// <summary>
        /// Turns each element's hits for this sequence into a bio-match result and stores it on the
        /// element's compound. With psetSeqDef set, ReplaceOrAddBioMatchResult uses the sequence
        /// rule, so the 0.0 mass plays no part in finding the result to replace.
        /// </summary>
        private void UpdateCompoundSequenceMatchResult(PSetSequenceDefinition psetSeqDef, ref QualMatchIOElement[] qualMatchIOElements, ActionItemCollection actions)
        {
            IBioMatchResult newBioMatchResult;
            foreach (QualMatchIOElement ioElement in qualMatchIOElements)
            {
                newBioMatchResult = CreateSequenceMatchResult(psetSeqDef, ioElement);
                if (newBioMatchResult != null)
                    ReplaceOrAddBioMatchResult(0.0, psetSeqDef, ioElement.DICompound, newBioMatchResult, actions);
            }
        }
        
        /// <summary>
        /// Passing null as the sequence selects the mass rule in ReplaceOrAddBioMatchResult, so an
        /// earlier mass-match result for the same mass is replaced; an element for which
        /// CreateMassMatchResult yields null leaves its compound unchanged.
        /// </summary>
        private void UpdateCompoundMassMatchResult(double matchMass, ref QualMatchIOElement[] qualMatchIOElements, ActionItemCollection actions)
        {
            IBioMatchResult newBioMatchResult;
            foreach (QualMatchIOElement ioElement in qualMatchIOElements)
            {
                newBioMatchResult = CreateMassMatchResult(matchMass, ioElement);
                if (newBioMatchResult != null)
                    ReplaceOrAddBioMatchResult(matchMass, null, ioElement.DICompound, newBioMatchResult, actions);
            }
        }

        /// <summary>
        /// Finds the first non-sequence result on the element's compound whose matched mass equals
        /// matchMass and returns it through currentBioMatchResult; that is set to null first, so a
        /// false return always leaves it null.
        /// </summary>
        private bool HasResultForThisMass(QualMatchIOElement ioElement, double matchMass, ref IBioMatchResult currentBioMatchResult)
        {
            currentBioMatchResult = null;
            ICompound cpd = ioElement.CpdToMatch;
            IBioMatchResultList bioMatchResultList = cpd.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
            if (bioMatchResultList != null)
            {
                var bioMatchList = bioMatchResultList as CoreList<IBioMatchResult>;
                foreach (IBioMatchResult bioMatchResult in bioMatchList)
                {
                    if (bioMatchResult.IsSequenceMatch() == false && bioMatchResult.MatchedMassEquals(matchMass))
                    {
                        currentBioMatchResult = bioMatchResult;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A result is created only when the matcher left at least one hit on the element;
        /// SetBioHitResults fills the new result from the element.
        /// </summary>
        private IBioMatchResult CreateMassMatchResult(double matchMass, QualMatchIOElement ioElement)
        {
            if (ioElement.BioMatchHits.Count > 0) // there are some results for this mass
            {
                IBioMatchResult bioMatchResult = new BioMatchResult(matchMass);
                SetBioHitResults(ioElement, bioMatchResult);
                return bioMatchResult;
            }
            else
                return null;
        }

        /// <summary>
        /// Used when the compound has no bio-match result list yet: creates a list holding only the
        /// new result and adds it to the compound's results inside its own ModifyInnerData update.
        /// </summary>
        private void AddBioMatchResultFirstTime(DataItem diCompound, IBioMatchResult newBioMatchResult, ActionItemCollection actions)
        {
            BioMatchResultList newResultList = new BioMatchResultList();
            newResultList.Add(newBioMatchResult);

            ICompound cpd = diCompound.InnerDataObject as ICompound;
            DataActionItem item = actions.StartDataItemUpdate(DataAction.ModifyInnerData, diCompound);
            cpd.ResultList.Add(newResultList);
            actions.EndDataItemUpdate(item);
        }

        /// <summary>
        /// Keeps at most one stored result per mass key or per sequence key: the first existing
        /// result with the same key is removed and the new one is appended, so re-running a match
        /// replaces rather than duplicates. The key is the matched mass when psetSeqDef is null and
        /// the sequence definition otherwise, so a mass result and a sequence result never replace
        /// each other.
        /// </summary>
        private void ReplaceOrAddBioMatchResult(double matchMass, PSetSequenceDefinition psetSeqDef, DataItem diCompound, IBioMatchResult newBioMatchResult, ActionItemCollection actions)
        {
            DataActionItem item = actions.StartDataItemUpdate(DataAction.ModifyInnerData, diCompound);

            ICompound cpd = diCompound.InnerDataObject as ICompound;
            IBioMatchResultList bioMatchResultList = cpd.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
            // Here the nested update in AddBioMatchResultFirstTime runs inside this outer update,
            // and the outer update is still closed before returning.
            if (bioMatchResultList == null)
            {
                AddBioMatchResultFirstTime(diCompound, newBioMatchResult, actions);
                actions.EndDataItemUpdate(item);
                return;
            }
            var bioMatchList = bioMatchResultList as CoreList<IBioMatchResult>;
            IBioMatchResult bioMatchResultToRemove = null;
            foreach (IBioMatchResult bioMatchResult in bioMatchList)
            {
                // With psetSeqDef null and matchMass 1500.7, only a non-sequence result whose
                // MatchedMassEquals(1500.7) is true qualifies; sequence results are passed over.
                if ((psetSeqDef == null && bioMatchResult.IsSequenceMatch() == false && bioMatchResult.MatchedMassEquals(matchMass)) ||
                    (psetSeqDef != null && bioMatchResult.IsSequenceMatch() == true && bioMatchResult.MatchedSequenceEquals(psetSeqDef))
                    )
                {
                    bioMatchResultToRemove = bioMatchResult;
                    break;
                }
            }
            // Removal waits until the loop has ended so the list is not changed while it is being
            // enumerated.
            if (bioMatchResultToRemove != null)
                bioMatchResultList.Remove(bioMatchResultToRemove);
            bioMatchResultList.Add(newBioMatchResult);
            // Tells the compound's result list that the bio-match list changed in place.
            cpd.ResultList.ItemHasChanged(bioMatchResultList);
            actions.EndDataItemUpdate(item);
        }

        /// <summary>
        /// Sequence counterpart of HasResultForThisMass: finds the first sequence-match result
        /// whose matched sequence equals psetSeqDef and returns it through currentBioMatchResult.
        /// </summary>
        private bool HasResultForThisSequence(QualMatchIOElement ioElement, PSetSequenceDefinition psetSeqDef, ref IBioMatchResult currentBioMatchResult)
        {
            currentBioMatchResult = null;
            ICompound cpd = ioElement.CpdToMatch;
            IBioMatchResultList bioMatchResultList = cpd.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
            if (bioMatchResultList != null)
            {
                var bioMatchList = bioMatchResultList as CoreList<IBioMatchResult>;
                foreach (IBioMatchResult bioMatchResult in bioMatchList)
                {
                    if (bioMatchResult.IsSequenceMatch() == true && bioMatchResult.MatchedSequenceEquals(psetSeqDef))
                    {
                        currentBioMatchResult = bioMatchResult;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Appends the result to the compound's existing bio-match list inside a ModifyInnerData
        /// update; nothing happens when the compound has no such list or its list is not a
        /// BioMatchResultList.
        /// </summary>
        private void AddBioMatchResult(QualMatchIOElement ioElement, IBioMatchResult bioMatchResult, ActionItemCollection actions)
        {
            var newList = ioElement.CpdToMatch.ResultList.ResultOfType(typeof(IBioMatchResultList)) as BioMatchResultList;
            if (newList != null)
            {
                if (newList != null)
                {
                    DataActionItem item = actions.StartDataItemUpdate(DataAction.ModifyInnerData, ioElement.DICompound);
                    newList.Add(bioMatchResult);
                    actions.EndDataItemUpdate(item);
                }
            }
        }

        #endregion
    }
}
