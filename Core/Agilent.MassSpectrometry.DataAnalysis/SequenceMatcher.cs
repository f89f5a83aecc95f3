/*
 * Adapts a sequence definition, matching settings and compound elements into the inner matcher's
 * types, runs the search chosen by sequence type, and appends a scored hit to each element whose
 * mass, and retention time when present, exactly equals a result. MatchSequence drives the full
 * path: input checks, conversion, formula recomputation, dispatch by type, pairing, completion
 * flags and progress from 0 to 100. MatchMass repeats the same pairing for one bare target mass.
 * Shared state is the cancel indicator, polled between stages and handed to the inner matcher, and
 * the scoring settings, which must be set before any hit is scored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using Agilent.ProteinTools.DataDictionary_SeqMod;
using Agilent.ProteinTools.BioManager_Sequence;
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.ProteinTools.PeptideServer;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Adapts the parameter sets and compounds into the inner peptide matcher's types, runs
    /// matching by sequence type, and adds the scored hits to each element's BioMatchHits.
    /// </summary>
    public class SequenceMatcher : ISequenceMatcher, IInterruptAlgorithm
    {
        #region Declarations
        /// <summary>
        /// Static, so every instance shares one switch. Every method writes its Start and Finish
        /// trace lines only when this switch is at Info level or higher, so tracing is turned on
        /// once under this switch name for all objects of the class.
        /// </summary>
        protected static TraceSwitch ts = new TraceSwitch("SequenceMatcher", "");
        /// <summary>
        /// The four progress messages are looked up from resources once per instance. They are
        /// later passed to string.Format with no arguments, so each is sent as its resource text.
        /// STR_PREPARE opens MatchSequence and is sent again with later percentages in the peptide
        /// and reagent branches, and STR_DONE goes with the 100 % End notification.
        /// </summary>
        private readonly string STR_PREPARE = BaseUtilities.GetResourceString("Prep_Seq_Matching", true);
        private readonly string STR_START = BaseUtilities.GetResourceString("Starting_Seq_Matching", true);
        private readonly string STR_IN_PROGRESS = BaseUtilities.GetResourceString("Seq_Matching_In_Progress", true);
        private readonly string STR_DONE = BaseUtilities.GetResourceString("Seq_Matching_Done", true);
        /// <summary>
        /// These algorithm names are compared by exact string equality with each compound's
        /// AlgorithmName in ConvertCpdToCompoundInfo. Three names select the deconvolution branch,
        /// LARGE_MFE selects its own branch, and any other name falls to the default branch. The
        /// branch decides whether average or monoisotopic mass is filled and whether Height or
        /// Volume becomes the area. Being static, they are read once for the type.
        /// </summary>
        private static string MAXENT_DECONVOLUTION = BaseUtilities.GetResourceString("Max_Entropy_Deconv", true);
        /// <summary>
        /// Unlike its neighbours this name comes from a generated resource property instead of
        /// GetResourceString, but it is compared in the same way as the other deconvolution names.
        /// </summary>
        private static string PMOD_DECONVOLUTION = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.pMod_Deconv;
        private static string MAXENT_DECONVOLUTION_OLDNAME = BaseUtilities.GetResourceString("MaxEnt_Deconv", true);
        private static string LARGE_MFE = BaseUtilities.GetResourceString("Large_MFE", true);

        // members
        private CancelIndicator m_cancelIndicator = null;
        /// <summary>
        /// Backs SeqMatchScoring and is also public on its own. MassMatchProbability reads four
        /// mass coefficients from it with no null check, so it has to be assigned before any call
        /// that builds a hit, otherwise scoring throws NullReferenceException.
        /// </summary>
        public  IPSetSequenceMatchScoring m_psetSeqMatchScore = null;
        #endregion

        #region IInterruptAlgorithm Members

        /// <summary>
        /// Exposes the shared cancel flag. MatchSequence hands this same object to the inner
        /// peptide matcher, so the inner matcher and the stage checks here see one flag; MatchMass
        /// only polls it between its own stages.
        /// </summary>
        public CancelIndicator CancelIndicator
        {
            get 
            {
                return m_cancelIndicator;
            }
            set 
            {
                m_cancelIndicator = value;
            }
        }

        #endregion

        #region INotifyAlgorithmProgress Members
        // declare the event
        public event ProgressEventHandler ProgressEvent;

        /// <summary>
        /// Raises the progress event synchronously on the calling thread through the helper, with
        /// this object as the sender.
        /// </summary>
        private void NotifyAlgorithmProgress(ProgressStage stage, string message, int intPctComplete)
        {
            // The try/finally exists so the Finish trace line is written even when a subscriber
            // throws; any such exception still reaches the caller of the matching method.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // this creates the arguments to be passed to the event (Note: will be null when recieved)
                var ea = new ProgressEventArgs(stage, message, intPctComplete);


                // Fire the event using helper method
                EventHelper.FireEventSynchronously((Delegate)ProgressEvent, new object[] { this, ea });
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #region ISequenceMatcher Members

        /// <summary>
        /// Gives the scoring coefficients read by MassMatchProbability. The getter and setter act
        /// on the public field m_psetSeqMatchScore, so assigning through either has the same
        /// effect.
        /// </summary>
        public IPSetSequenceMatchScoring SeqMatchScoring 
        {
            get 
            {   
                return m_psetSeqMatchScore;
            }
            set
            {
                m_psetSeqMatchScore = value;
            }
        }

        #region Convert from PeptideServer Analysis Result Structures to BioConfirm Types

        /// <summary>
        /// Public and static: builds a new SequenceInformation from the definition by plain copies.
        /// Collections are copied element by element into fresh arrays, so later changes to the
        /// result, such as the reagent overwrite in the protein branch of MatchSequence, leave the
        /// definition's lists as they were. The copied formula and masses are replaced in
        /// MatchSequence by values computed from the definition.
        /// </summary>
        public static SequenceInformation ConvertPSetSeqDefToSeqInfo(IPSetSequenceDefinition psetSeqDef)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // converting from IPSetSequenceDefinition object to Agilent.ProteinTools.DataDictionary_Sequence.SequenceInformation
                SequenceInformation seqInfo = new SequenceInformation();

                seqInfo.SequenceName = psetSeqDef.Name;
                seqInfo.SequenceType = psetSeqDef.ProteinSequenceType;
                seqInfo.SequenceFormula = psetSeqDef.ProteinFormula;
                seqInfo.SequenceMonoMass = psetSeqDef.MonoisotopicMass;
                seqInfo.SequenceAvgMass = psetSeqDef.AverageMass;
                seqInfo.SequenceDescription = psetSeqDef.Description;

                // Both counts are taken once up front. Chains sizes both the chain and the
                // sequence arrays, so any extra ChainSequences entries are dropped. With zero
                // chains both arrays are empty and no chain loop runs.
                int numOfChainSequences = psetSeqDef.Chains.Count;
                int numOfReagents = psetSeqDef.Reagents.Count;

                // Chains and sequences are parallel arrays indexed by chain. ChainSequences must
                // have at least as many entries as Chains.
                seqInfo.Sequences = new string[numOfChainSequences];
                seqInfo.Chains = new string[numOfChainSequences];
                for (int i = 0; i < numOfChainSequences; i++)
                {
                    seqInfo.Chains[i] = psetSeqDef.Chains[i];
                    seqInfo.Sequences[i] = psetSeqDef.ChainSequences[i];
                }

                // Reagents are copied in order. In the protein branch of MatchSequence this array
                // is later replaced by a single nonspecific reagent before the unspecific digest
                // runs.
                seqInfo.Reagents = new string[numOfReagents];
                for (int i = 0; i < numOfReagents; i++)
                {
                    seqInfo.Reagents[i] = psetSeqDef.Reagents[i];
                }

                seqInfo.SequenceMissedCleavage = psetSeqDef.MissedCleavage;
                
                // Each modification becomes a new SequenceModification carrying name, position and
                // whether it is variable, appended to the target's list in source order. An empty
                // source list adds nothing.
                ICoreList<PSetSequenceModification> lstPSetSeqMod = psetSeqDef.GetSequenceModifications<PSetSequenceModification>();
                int modCount = lstPSetSeqMod.Count;
                for (int i = 0; i < modCount; i++)
                {
                    SequenceModification seqMod = new SequenceModification();

                    seqMod.ModificationName = lstPSetSeqMod[i].ModificationName;
                    seqMod.ModificationPosition = lstPSetSeqMod[i].Position;
                    seqMod.IsVariableModification = lstPSetSeqMod[i].IsVariableModification;

                    seqInfo.Modifications.Add(seqMod);
                }

                // Links are converted the same way, keeping the link name and its start and end
                // positions, appended in source order.
                ICoreList<PSetSequenceLinks> lstPSetSeqDef = psetSeqDef.GetSequenceLinks<PSetSequenceLinks>();
                int linkCount = lstPSetSeqDef.Count;
                for (int i = 0; i < linkCount; i++)
                {
                    SequenceLinks seqLink = new SequenceLinks();

                    seqLink.LinkName = lstPSetSeqDef[i].LinkName;
                    seqLink.LinkStartPosition = lstPSetSeqDef[i].StartPosition;
                    seqLink.LinkEndPosition = lstPSetSeqDef[i].EndPosition;

                    seqInfo.Links.Add(seqLink);
                }

                // The match sets arrive wrapped in parameter objects; only their enum values are
                // kept, in order. This plain array later fills the MatchSetCollection that each
                // branch of MatchSequence passes to the inner matcher, and in the protein branch
                // it also decides whether the unspecific digest runs.
                ICoreList<EnumParameter<E_MATCH_MASS_SETS>> lstMass = psetSeqDef.GetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>();
                int massCount = lstMass.Count;
                E_MATCH_MASS_SETS[] newArrMass = new E_MATCH_MASS_SETS[massCount];
                for (int i = 0; i < massCount; i++)
                {
                    newArrMass[i] = lstMass[i].Value;
                }
                seqInfo.EnumMassMatchSets = newArrMass;


                // Two predicted-modification lists are kept apart: ProteinPredictedMods goes to
                // MatchProtein, while ProteinDigestPredictedMods goes to MatchDigest in both the
                // protein and the peptide branches.
                int countMods = psetSeqDef.VariableModificationsProtein.Count;
                seqInfo.ProteinPredictedMods = new string[countMods];
                for (int i = 0; i < countMods; i++)
                {
                    seqInfo.ProteinPredictedMods[i] = psetSeqDef.VariableModificationsProtein[i];
                }
                int countDigestMods = psetSeqDef.VariableModificationsProteinDigest.Count;
                seqInfo.ProteinDigestPredictedMods = new string[countDigestMods];
                for (int i = 0; i < countDigestMods; i++)
                {
                    seqInfo.ProteinDigestPredictedMods[i] = psetSeqDef.VariableModificationsProteinDigest[i];
                }

                return seqInfo;
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace; the catch adds nothing, so
                // on failure the only extra effect is the Finish trace line from the finally
                // block. The other methods follow the same pattern.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Builds MatchParameters for both the MS and MS/MS levels from the matching settings. Each
        /// level gets a window type and one window size picked by that type, and the score weights
        /// are carried over for the combined score of each hit.
        /// </summary>
        private static MatchParameters ConvertPSetSeqMatchToMatchParam(IPSetSequenceMatching psetSeqMatch)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // converting from IPSetSequenceMatching object to Agilent.ProteinTools.DataDictionary_Sequence.MatchParameters
                MatchParameters matchParam = new MatchParameters();

                // Both MS and MS/MS mass types are always monoisotopic, whatever the settings
                // hold.
                var l_convertedMassType = E_MASSTYPE.Monoisotopic;
                matchParam.MassType = (Agilent.ProteinTools.DataDictionary_Sequence.E_MASSTYPE)l_convertedMassType;
                // Example: with a PPM window type and a ppm setting of 10, Window becomes 10 and
                // the Da setting is ignored. Any window type other than PPM takes the Da setting,
                // so all non-PPM types are treated as Da.
                matchParam.WindowType = psetSeqMatch.DeltaWindowType;

                // The window value is taken from the ppm or Da setting that matches the window
                // type.
                if (matchParam.WindowType == E_MASSWINDOWTYPE.PPM)
                {
                    matchParam.Window = psetSeqMatch.DeltaWindowSizePpm;
                }
                else
                {
                    matchParam.Window = psetSeqMatch.DeltaWindowSizeDa;
                }

                var l_MSMSconvertedMassType = E_MASSTYPE.Monoisotopic;
                matchParam.MassTypeMSMS = (Agilent.ProteinTools.DataDictionary_Sequence.E_MASSTYPE)l_MSMSconvertedMassType;

                // The MS/MS window follows the same rule but is chosen on its own, so MS can use
                // ppm while MS/MS uses Da.
                matchParam.WindowTypeMSMS = psetSeqMatch.MSMSDeltaWindowType;

                if (matchParam.WindowTypeMSMS == E_MASSWINDOWTYPE.PPM)
                {
                    matchParam.WindowMSMS = psetSeqMatch.MSMSDeltaWindowSizePpm;
                }
                else
                {
                    matchParam.WindowMSMS = psetSeqMatch.MSMSDeltaWindowSizeDa;
                }

                // MSScoreContribution and MSMSScoreContribution become the two weights in the
                // combined score built by the digest and synthetic hit converters. The
                // matched-ion, scored-peak-intensity and threshold values are not read in this
                // class; they reach only the inner matcher through matchParam.
                matchParam.MSScoreContribution = psetSeqMatch.MSScore;
                matchParam.MSMSScoreContribution = psetSeqMatch.MSMSScore;
                matchParam.MSMSScoreMatchedIonContribution = psetSeqMatch.MSMSMatchedIonScore;
                matchParam.MSMSScoreSPIContribution = psetSeqMatch.MSMSScoredPeakIntensity;
                matchParam.MSMSScoreThreshold = psetSeqMatch.MSMSScoreThreshold;

                // UseTopPeak is copied unchanged and, like the values above, is read only by the
                // inner matcher.
                matchParam.UseTopPeak = psetSeqMatch.UseTopPeak;

                return matchParam;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Produces one CompoundInformation per element at the same index, so the result lines up
        /// with the element array and with the pairing loops later. The algorithm name picks which
        /// mass field is filled and which abundance value becomes the area. Only the default branch
        /// collects MS/MS spectra.
        /// </summary>
        private static CompoundInformation[] ConvertCpdToCompoundInfo(IMatchIOElement[] arrMatchIOElement)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                int matchIOElementSize;

                matchIOElementSize = 0;
                // A null array would throw NullReferenceException here; MatchSequence and
                // MatchMass check for null before calling. An empty array gives an empty result
                // and no conversion work.
                matchIOElementSize = arrMatchIOElement.Length;

                CompoundInformation[] arrCpdInfo = new CompoundInformation[matchIOElementSize];

                for (int i = 0; i < matchIOElementSize; i++)
                {
                    // Every element must carry a compound; the first missing one aborts conversion
                    // with ArgumentException.
                    if (arrMatchIOElement[i].CpdToMatch == null)
                    {
                        throw new ArgumentException("This algorithm requires IMatchIOElement.ICompound", "parameters");
                    }
                    else
                    {
                        CompoundInformation  cpdInfo = new CompoundInformation();
                        if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.AlgorithmName))
                        {
                            cpdInfo.AlgorithmName = arrMatchIOElement[i].CpdToMatch.AlgorithmName;
                        }

                        // Large MFE and deconvolution results report average mass; other
                        // algorithms report monoisotopic mass. The abundance source is Volume for
                        // Large MFE and for other algorithms, and Height for deconvolution.
                        if (arrMatchIOElement[i].CpdToMatch.AlgorithmName == LARGE_MFE)
                        {
                            // Each attribute is copied only when the compound reports it, so a
                            // missing value leaves whatever CompoundInformation holds after
                            // construction.
                            if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.Mass))
                            {
                                cpdInfo.CompoundAvgMass = arrMatchIOElement[i].CpdToMatch.Mass;
                            }

                            if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.Volume))
                            {
                                cpdInfo.CompoundArea = arrMatchIOElement[i].CpdToMatch.Volume;
                            }

                            if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.RetentionTime))
                            {
                                cpdInfo.CompoundRetentionTime = arrMatchIOElement[i].CpdToMatch.RetentionTime;
                            }
                        }
                        else if (arrMatchIOElement[i].CpdToMatch.AlgorithmName == MAXENT_DECONVOLUTION ||
                                 arrMatchIOElement[i].CpdToMatch.AlgorithmName == PMOD_DECONVOLUTION ||
                                 arrMatchIOElement[i].CpdToMatch.AlgorithmName == MAXENT_DECONVOLUTION_OLDNAME)
                        {
                            // Deconvolution results fill the same average-mass field as Large MFE
                            // but take Height, not Volume, as the area.
                            if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.Mass))
                            {
                                cpdInfo.CompoundAvgMass = arrMatchIOElement[i].CpdToMatch.Mass;
                            }

                            if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.Height))
                            {
                                cpdInfo.CompoundArea = arrMatchIOElement[i].CpdToMatch.Height;
                            }

                            if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.RetentionTime))
                            {
                                cpdInfo.CompoundRetentionTime = arrMatchIOElement[i].CpdToMatch.RetentionTime;
                            }
                        }
                        else
                        {
                            // Every other algorithm fills the monoisotopic mass field instead, so
                            // a converted compound carries either an average or a monoisotopic
                            // mass from this method, never both.
                            if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.Mass))
                            {
                                cpdInfo.CompoundMonoMass = arrMatchIOElement[i].CpdToMatch.Mass;
                            }

                            if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.Volume))
                            {
                                cpdInfo.CompoundArea = arrMatchIOElement[i].CpdToMatch.Volume;
                            }

                            if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.RetentionTime))
                            {
                                cpdInfo.CompoundRetentionTime = arrMatchIOElement[i].CpdToMatch.RetentionTime;
                            }

                            // new code for MSMS
                            List<IMassSpectrum> lstMassSpecTemp = new List<IMassSpectrum>();
                            // Null spectrum-info entries are skipped so that the list holds only
                            // actual spectra.
                            foreach (CpdMsMsSpecInfo item in arrMatchIOElement[i].CpdMSMSSpectraInfo)
                            {
                                if (item != null)
                                    lstMassSpecTemp.Add(item.MSMSSpectrum);
                            }
                            // The list is assigned even when empty, so default-branch compounds
                            // always have a non-null cpdMSMSSpectra; Large MFE and deconvolution
                            // compounds do not get it set here.
                            cpdInfo.cpdMSMSSpectra = lstMassSpecTemp;
                            int cntMSMS = cpdInfo.cpdMSMSSpectra.Count;
                            for (int j = 0; j < cntMSMS; j++)
                            {
                                if (cpdInfo.cpdMSMSSpectra[j] != null)
                                {
                                    RangeCollection mzOfInterest = cpdInfo.cpdMSMSSpectra[j].Description.MSDetails.MZOfInterest;
                                    foreach (IRange range in mzOfInterest)
                                    {
                                        var rangeMZ = range as CenterWidthRange;
                                        var dblMZ = rangeMZ.Center;
                                    }
                                    int charge = cpdInfo.cpdMSMSSpectra[j].Description.MSDetails.ChargeState;
                                    double dotPlotCE = cpdInfo.cpdMSMSSpectra[j].Description.MSDetails.CollisionEnergy;
                                    double dotPlotFragmentor = cpdInfo.cpdMSMSSpectra[j].Description.MSDetails.FragmentorVoltage;
                                }
                            }
                        }
                        // The peak width is always zero, whatever the source compound reports.
                        cpdInfo.CompoundRetentionTimePeakWidth = 0.0;
                        // Each finished record is stored at its element's own index, keeping the
                        // two arrays parallel.
                        arrCpdInfo[i] = cpdInfo;
                    }
                }
                return arrCpdInfo;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        /// <summary>
        /// Entry point for sequence-based matching. Elements are updated in place: hits are
        /// appended to their BioMatchHits and MatchComplete is set, while the array reference
        /// itself is never replaced. The inner matcher is chosen by the definition's sequence type,
        /// and percentages rise through 0 and 10, then branch-specific steps, to 100.
        /// </summary>
        public void MatchSequence(IPSetSequenceDefinition psetSeqDef, IPSetSequenceMatching psetSeqMatch, ref IMatchIOElement[] arrMatchIOElement)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Verifying Requirements of Input Parameters
                if (psetSeqDef == null)
                {
                    // Each of the three checks throws ArgumentException with parameters as the
                    // parameter name, before any progress is sent or any element is touched.
                    throw new ArgumentException("This algorithm requires IPSetSequenceDefinition", "parameters");
                }
                if (psetSeqMatch == null)
                {
                    throw new ArgumentException("This algorithm requires IPSetSequenceMatching", "parameters");
                }
                if (arrMatchIOElement == null)
                {
                    throw new ArgumentException("This algorithm requires IMatchIOElement", "parameters");
                }

                // A cancel returns without raising an exception or sending an End notification;
                // elements that were not yet processed keep MatchComplete unchanged.
                if (m_cancelIndicator != null)
                {
                    if (m_cancelIndicator.Cancel)
                    {
                        return;
                    }
                }

                string strCurrentMessage = string.Format(STR_PREPARE);
                int intCurrentPctComplete = 0;
                // The first notification is always stage Start at 0 %, sent only after the first
                // cancel check passes.
                NotifyAlgorithmProgress(ProgressStage.Start, strCurrentMessage, intCurrentPctComplete);

                ChemDataDictionary chmDataDictionary = ChemDataDictionaryStore.Dictionary;

                // Convert BioConfirm data structures to data structures used by PeptideServer
                PeptideMatch pepMatch = new PeptideMatch();
                // The inner matcher shares this cancel indicator and forwards its progress to the
                // same subscribers. Handlers added to ProgressEvent after this point are not
                // forwarded.
                pepMatch.CancelIndicator = (CancelIndicator)this.CancelIndicator;
                // Captures the current invocation list of the event delegate.
                pepMatch.ProgressEvent += ProgressEvent;


                // All three conversions run before any matching, so a compound with no CpdToMatch
                // fails the whole call with an exception before any hits are added.
                SequenceInformation seqInfo = ConvertPSetSeqDefToSeqInfo(psetSeqDef);
                MatchParameters matchParam = ConvertPSetSeqMatchToMatchParam(psetSeqMatch);
                CompoundInformation[] arrCompoundInfo = ConvertCpdToCompoundInfo(arrMatchIOElement);

                //put formula, mono and avg mass info into seqInfo
                string newFormula;
                double newMonoMass, newAvgMass;
                double dummyMass;
                SequenceInfoCalculator SequenceStats = new SequenceInfoCalculator();
                // Formula and masses are recomputed from the definition and override the values
                // copied during conversion. The fourth output is ignored.
                SequenceStats.ComputeAllSequenceInfo(psetSeqDef, out newFormula, out newMonoMass, out newAvgMass, out dummyMass);
                seqInfo.SequenceFormula = newFormula;
                seqInfo.SequenceMonoMass = newMonoMass;
                seqInfo.SequenceAvgMass = newAvgMass;

                // Call PeptideMatch class and send the necessary parameters
                if (m_cancelIndicator != null)
                {
                    if (m_cancelIndicator.Cancel)
                    {
                        return;
                    }
                }
                strCurrentMessage = string.Format(STR_START);
                // 10 % marks the end of preparation. The protein branch then lets the inner
                // matcher report between 10 and 90, while the other branches jump straight to
                // their next fixed value.
                intCurrentPctComplete = 10;
                NotifyAlgorithmProgress(ProgressStage.InProgress, strCurrentMessage, intCurrentPctComplete);

                // Sequence types other than these four fall through with no matching and still
                // report 100 % done.
                if (psetSeqDef.ProteinSequenceType == SequenceType.Protein)
                {
                    // The empty collection created here is replaced by MatchProtein's result; the
                    // reagent and oligonucleotide branches follow the same pattern with their own
                    // matcher calls.
                    SyntheticMatchInformationCollection arrSyntheticMatchInfo = new SyntheticMatchInformationCollection();
                    MatchSetCollection newMatchSetCollection = new MatchSetCollection();

                    // The match-set array is copied into a collection so that the inner matcher
                    // and the Contains tests below both see exactly the configured sets.
                    for (int i = 0, iMax = seqInfo.EnumMassMatchSets.Length; i < iMax; i++)
                    {
                        newMatchSetCollection.Add(seqInfo.EnumMassMatchSets[i]);
                    }
                    // The progress of the inner matcher is rescaled into the 10-90 range of the
                    // overall percentage.
                    pepMatch.ReScaling = new ReScaling(intCurrentPctComplete, 90);
                    arrSyntheticMatchInfo = pepMatch.MatchProtein(seqInfo, arrCompoundInfo, matchParam, newMatchSetCollection, seqInfo.ProteinPredictedMods);
                 
                    // Perform protein digestion if MatchSet enumerations include:
                    // MatchSetWholeProteinIntactDigestionUnSpecific
                    // MatchSetSequenceEnds
                    if ((newMatchSetCollection.Contains(E_MATCH_MASS_SETS.MatchSetWholeProteinIntactDigestionUnSpecific))
                    || (newMatchSetCollection.Contains(E_MATCH_MASS_SETS.MatchSetSequenceEnds)))
                    {
                        // Overwrites the reagents converted from the definition, so the digest
                        // below uses only the nonspecific reagent.
                        seqInfo.Reagents = new string[1] { "Nonspecific" };
                        // Unspecific digest is performed with different search parameter options:
                        // MatchSetIntactWholeProteinConsecutiveSubSequenceUnSpecificDigestion  
                        // MatchSetIntactWholeProteinNonConsecutiveSubSequenceUnSpecificDigestion
                        MatchSetCollection matchDigestSetCollection = new  MatchSetCollection();
                        matchDigestSetCollection.Add(E_MATCH_MASS_SETS.MatchSetIntactWholeProteinConsecutiveSubSequenceUnSpecificDigestion);
                        matchDigestSetCollection.Add(E_MATCH_MASS_SETS.MatchSetIntactWholeProteinNonConsecutiveSubSequenceUnSpecificDigestion);
                        
                        // The digest gets the nonspecific reagent, the two forced unspecific match
                        // sets, the digest-level predicted modifications and, as its last
                        // argument, the largest measured compound mass from
                        // GetMaximumCompoundMass.
                        DigestMatchInformationCollection arrDigestMatchInfo = pepMatch.MatchDigest(seqInfo, arrCompoundInfo, matchParam, matchDigestSetCollection,
                            seqInfo.ProteinDigestPredictedMods, GetMaximumCompoundMass(arrMatchIOElement));

                        // The following section is used to mark the sequence ends for Unspecific Digest
                        // Need to:
                        // 1) Within the found DigestMatchInformationCollection, mark if the match is an sequence end
                        // 2) Check to see if it is already there, if so, remove it

                        DigestMatchInformationCollection arrDigestMatchInfoTemp = new DigestMatchInformationCollection();
                        // Collects digest results in which a location covers an entire chain
                        // exactly (same chain name and full sequence). These duplicate
                        // whole-protein matches and are removed next. A result is added once per
                        // matching location, so it can appear more than once in the temp list.
                        foreach (DigestMatchInformation digTemp in arrDigestMatchInfo)
                        {
                            // Example: if the definition has chain A with sequence ABCDE, a
                            // location on chain A whose subsequence is ABCDE qualifies. Name and
                            // sequence must both be equal, so a full-length subsequence reported
                            // on a differently named chain does not count.
                            int digTempLocCnt = digTemp.Locations.Count;
                            for (int j = 0; j < digTempLocCnt; j++)
                            {
                                string strFoundSubSeq = digTemp.Locations[j].SubSequence;
                                string strFoundSeqName = digTemp.Locations[j].ChainName;
                                for (int i = 0; i < seqInfo.Chains.Length; i++)
                                {
                                    if (strFoundSeqName == seqInfo.Chains[i] && strFoundSubSeq == seqInfo.Sequences[i])
                                    {
                                        arrDigestMatchInfoTemp.Add(digTemp);
                                    }
                                }
                            }
                        }

                        foreach (DigestMatchInformation digAdd in arrDigestMatchInfoTemp)
                        {
                            // The Contains guard stops a second Remove call for a result that
                            // appears several times in the temp list.
                            if (arrDigestMatchInfo.Contains(digAdd))
                            {
                                arrDigestMatchInfo.Remove(digAdd);
                            }
                        }
                        // The remaining unspecific digest results are relabelled as sequence ends,
                        // with no enzyme name.
                        foreach (DigestMatchInformation digEnd in arrDigestMatchInfo)
                        {
                            // The enzyme name is cleared on every remaining result, including any
                            // whose description is neither unspecific set and so keeps its own
                            // label.
                            digEnd.EnzymeName = "";
                            if ((digEnd.Description == E_MATCH_MASS_SETS.MatchSetIntactWholeProteinConsecutiveSubSequenceUnSpecificDigestion)
                                || (digEnd.Description == E_MATCH_MASS_SETS.MatchSetIntactWholeProteinNonConsecutiveSubSequenceUnSpecificDigestion))
                            {
                                digEnd.Description = E_MATCH_MASS_SETS.MatchSetSequenceEnds;
                            }
                        }

                        // Convert and store the required constructs:
                        
                        // ConvertToMatchHit
                        ConvertArrDigestMatchInfoToArrMatchIOElement(arrDigestMatchInfo, ref arrMatchIOElement, matchParam);
                    }

                    // By this point any digest hits are already on the elements and those elements
                    // are marked complete; the synthetic hits below are appended after them, so
                    // digest hits come first in each BioMatchHits list.
                    if (m_cancelIndicator != null)
                    {
                        if (m_cancelIndicator.Cancel)
                        {
                            return;
                        }
                    }
                    strCurrentMessage = string.Format(STR_IN_PROGRESS);
                    intCurrentPctComplete = 90;
                    NotifyAlgorithmProgress(ProgressStage.InProgress, strCurrentMessage, intCurrentPctComplete);
                    // Every element is tested against every result, so the work grows with
                    // elements times results, and one result can be added to several elements that
                    // share the same mass and retention time.
                    int numSynMatches = arrSyntheticMatchInfo.Count;

                    for (int i = 0, iMax = arrMatchIOElement.Length; i < iMax; i++)
                    {
                        // -1 marks an absent value. CpdToMatch is non-null here because
                        // ConvertCpdToCompoundInfo already threw for any element without one.
                        double tmpMeasuredMass = -1;
                        double tmpRetentionTime = -1;
                        if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.Mass))
                        {
                            tmpMeasuredMass = arrMatchIOElement[i].CpdToMatch.Mass;
                        }
                        if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.RetentionTime))
                        {
                            tmpRetentionTime = arrMatchIOElement[i].CpdToMatch.RetentionTime;
                        }
                        for (int j = 0; j < numSynMatches; j++)
                        {
                            bool found = false;
                            // MSMassMatching results are never attached as hits.
                            if (arrSyntheticMatchInfo[j].Description != E_MATCH_MASS_SETS.MSMassMatching)
                            {
                                // A compound is paired with a result by exact floating-point
                                // equality on mass, and also on retention time when it has one.
                                // This relies on the matcher returning the very values that were
                                // passed in through CompoundInformation. A compound without a mass
                                // (-1) never receives hits.
                                if (tmpMeasuredMass != -1 && tmpRetentionTime != -1)
                                {
                                    if (arrSyntheticMatchInfo[j].MeasuredMass == tmpMeasuredMass && arrSyntheticMatchInfo[j].RetentionTime == tmpRetentionTime)
                                    {
                                        found = true;
                                    }
                                }
                                else if (tmpMeasuredMass != -1 && tmpRetentionTime == -1)
                                {
                                    if (arrSyntheticMatchInfo[j].MeasuredMass == tmpMeasuredMass)
                                    {
                                        found = true;
                                    }
                                }
                            }
                            if (found == true)
                            {
                                // do convertion
                                var tempBioMatchHit = ConvertSynMatchResultToMatchHit(psetSeqDef, arrSyntheticMatchInfo[j], matchParam);
                                // Hits from the predicted-modifications match set get their
                                // PredictedModifications text replaced with the description and
                                // the cap. Example: with no setting configured and a description
                                // text of X, the text becomes X (>40). The setting is read again
                                // for every such hit.
                                if (tempBioMatchHit.Description == E_MATCH_MASS_SETS.ProteinTrypticPSPredictedMods)
                                {
                                    // The configured cap defaults to 40 when the setting is
                                    // absent.
                                    int maxPM = BaseUtilities.GetAppConfigSetting<int>("MaxPredictedModificationsResults", 40);
                                    tempBioMatchHit.PredictedModifications = tempBioMatchHit.DescriptionString + " (>" + maxPM + ")";
                                }
                                // Each paired result becomes its own hit; results are not merged,
                                // so repeated entries in the matcher output give repeated hits on
                                // the element.
                                arrMatchIOElement[i].BioMatchHits.Add(tempBioMatchHit);
                            }
                        }
                        // The element is marked complete even when it received no hits.
                        arrMatchIOElement[i].MatchComplete = true;
                    }
                }
                else if (psetSeqDef.ProteinSequenceType == SequenceType.PeptidePrimarySequence)
                {
                    // The peptide branch runs only a digest, with the configured match sets and
                    // the converted reagents; there are no synthetic results to pair.
                    if (m_cancelIndicator != null)
                    {
                        if (m_cancelIndicator.Cancel)
                        {
                            return;
                        }
                    }
                    // This branch reports stage Start again, with the preparing message, at 50 %
                    // and later at 80 %, before the common End notification at 100.
                    strCurrentMessage = string.Format(STR_PREPARE);
                    intCurrentPctComplete = 50;
                    NotifyAlgorithmProgress(ProgressStage.Start, strCurrentMessage, intCurrentPctComplete);
                    MatchSetCollection matchSetCollec = new MatchSetCollection();

                    for (int i = 0,iMax=seqInfo.EnumMassMatchSets.Length; i < iMax; i++)
                    {
                        matchSetCollec.Add(seqInfo.EnumMassMatchSets[i]);
                    }

                    // Unlike the protein branch, this digest uses the configured match sets and
                    // the reagents copied from the definition, not the forced nonspecific reagent
                    // and the two unspecific sets.
                    DigestMatchInformationCollection arrDigestMatchInfo = pepMatch.MatchDigest(seqInfo, arrCompoundInfo, matchParam, matchSetCollec,
                       seqInfo.ProteinDigestPredictedMods, GetMaximumCompoundMass(arrMatchIOElement));

                    // All hit creation and MatchComplete marking for this branch happens inside
                    // the helper, which pairs by the same exact mass and retention time rule.
                    ConvertArrDigestMatchInfoToArrMatchIOElement(arrDigestMatchInfo, ref arrMatchIOElement, matchParam);

                    if (m_cancelIndicator != null)
                    {
                        if (m_cancelIndicator.Cancel)
                        {
                            return;
                        }
                    }

                    strCurrentMessage = string.Format(STR_PREPARE);
                    intCurrentPctComplete = 80;
                    NotifyAlgorithmProgress(ProgressStage.Start, strCurrentMessage, intCurrentPctComplete);
                }
                else if (psetSeqDef.ProteinSequenceType == SequenceType.Reagent)
                {
                    // Reagent sequences go through MatchSynthetic with the configured match sets.
                    // Pairing then follows the protein branch, without the digest step and without
                    // the predicted-modification relabel.
                    SyntheticMatchInformationCollection arrSyntheticMatchInfo = new SyntheticMatchInformationCollection();
                    MatchSetCollection newMatchSetCollection = new MatchSetCollection();

                    for (int i = 0, iMax = seqInfo.EnumMassMatchSets.Length; i < iMax; i++)
                    {
                        newMatchSetCollection.Add(seqInfo.EnumMassMatchSets[i]);
                    }
                    double dbTotalMass, dbAlkyneMass;
                    Agilent.ProteinTools.DataDictionary_Sequence.CompIsotopeClusterInfo[] compIsotopeClusterInfoArr;
                    arrSyntheticMatchInfo = pepMatch.MatchSynthetic(seqInfo, arrCompoundInfo, matchParam, newMatchSetCollection, out dbTotalMass, out dbAlkyneMass,
                        out compIsotopeClusterInfoArr);

                    if (m_cancelIndicator != null)
                    {
                        if (m_cancelIndicator.Cancel)
                        {
                            return;
                        }
                    }

                    strCurrentMessage = string.Format(STR_PREPARE);
                    intCurrentPctComplete = 80;
                    NotifyAlgorithmProgress(ProgressStage.Start, strCurrentMessage, intCurrentPctComplete);
                    int numSynMatches = arrSyntheticMatchInfo.Count;

                    for (int i = 0, iMax = arrMatchIOElement.Length; i < iMax; i++)
                    {
                        double tmpMeasuredMass = -1;
                        double tmpRetentionTime = -1;
                        if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.Mass))
                        {
                            tmpMeasuredMass = arrMatchIOElement[i].CpdToMatch.Mass;
                        }
                        if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.RetentionTime))
                        {
                            tmpRetentionTime = arrMatchIOElement[i].CpdToMatch.RetentionTime;
                        }
                        for (int j = 0; j < numSynMatches; j++)
                        {
                            bool found = false;
                            if (arrSyntheticMatchInfo[j].Description != E_MATCH_MASS_SETS.MSMassMatching)
                            {
                                if (tmpMeasuredMass != -1 && tmpRetentionTime != -1)
                                {
                                    if (arrSyntheticMatchInfo[j].MeasuredMass == tmpMeasuredMass && arrSyntheticMatchInfo[j].RetentionTime == tmpRetentionTime)
                                    {
                                        found = true;
                                    }
                                }
                                else if (tmpMeasuredMass != -1 && tmpRetentionTime == -1)
                                {
                                    if (arrSyntheticMatchInfo[j].MeasuredMass == tmpMeasuredMass)
                                    {
                                        found = true;
                                    }
                                }
                            }
                            if (found == true)
                            {
                                // do convertion
                                var tempBioMatchHit = ConvertSynMatchResultToMatchHit(psetSeqDef, arrSyntheticMatchInfo[j], matchParam);
                                arrMatchIOElement[i].BioMatchHits.Add(tempBioMatchHit);
                            }
                        }
                        arrMatchIOElement[i].MatchComplete = true;
                    }
                }
                else if (psetSeqDef.ProteinSequenceType == SequenceType.Oligonucleotide)
                {
                    // Oligonucleotide sequences use MatchOligonucleotide, which takes no predicted
                    // modifications. Pairing and hit building follow the reagent branch, and
                    // ConvertSynMatchResultToMatchHit sizes oligonucleotide locations by the
                    // matched subsequence rather than the whole chain.
                    SyntheticMatchInformationCollection arrSyntheticMatchInfo = new SyntheticMatchInformationCollection();
                    MatchSetCollection newMatchSetCollection = new MatchSetCollection();

                    for (int i = 0, iMax = seqInfo.EnumMassMatchSets.Length; i < iMax; i++)
                    {
                        newMatchSetCollection.Add(seqInfo.EnumMassMatchSets[i]);
                    }

                    arrSyntheticMatchInfo = pepMatch.MatchOligonucleotide(seqInfo, arrCompoundInfo, matchParam, newMatchSetCollection);

                    if (m_cancelIndicator != null)
                    {
                        if (m_cancelIndicator.Cancel)
                        {
                            return;
                        }
                    }
                    strCurrentMessage = string.Format(STR_IN_PROGRESS);
                    intCurrentPctComplete = 80;
                    NotifyAlgorithmProgress(ProgressStage.InProgress, strCurrentMessage, intCurrentPctComplete);
                    int numSynMatches = arrSyntheticMatchInfo.Count;

                    for (int i = 0, iMax = arrMatchIOElement.Length; i < iMax; i++)
                    {
                        double tmpMeasuredMass = -1;
                        double tmpRetentionTime = -1;
                        if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.Mass))
                        {
                            tmpMeasuredMass = arrMatchIOElement[i].CpdToMatch.Mass;
                        }
                        if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.RetentionTime))
                        {
                            tmpRetentionTime = arrMatchIOElement[i].CpdToMatch.RetentionTime;
                        }
                        for (int j = 0; j < numSynMatches; j++)
                        {
                            bool found = false;
                            if (arrSyntheticMatchInfo[j].Description != E_MATCH_MASS_SETS.MSMassMatching)
                            {
                                if (tmpMeasuredMass != -1 && tmpRetentionTime != -1)
                                {
                                    if (arrSyntheticMatchInfo[j].MeasuredMass == tmpMeasuredMass && arrSyntheticMatchInfo[j].RetentionTime == tmpRetentionTime)
                                    {
                                        found = true;
                                    }
                                }
                                else if (tmpMeasuredMass != -1 && tmpRetentionTime == -1)
                                {
                                    if (arrSyntheticMatchInfo[j].MeasuredMass == tmpMeasuredMass)
                                    {
                                        found = true;
                                    }
                                }
                            }
                            if (found == true)
                            {
                                // do convertion
                                var tempBioMatchHit = ConvertSynMatchResultToMatchHit(psetSeqDef, arrSyntheticMatchInfo[j], matchParam);
                                arrMatchIOElement[i].BioMatchHits.Add(tempBioMatchHit);
                            }
                        }
                        arrMatchIOElement[i].MatchComplete = true;
                    }
                }
                
                // Every branch that was not cancelled ends here, including a sequence type outside
                // the four handled, which adds no hits and leaves MatchComplete untouched.
                strCurrentMessage = string.Format(STR_DONE);
                intCurrentPctComplete = 100;
                NotifyAlgorithmProgress(ProgressStage.End, strCurrentMessage, intCurrentPctComplete);
            }
            catch (Exception)
            {
                // Any exception, including the ArgumentExceptions above, leaves the call without
                // an End notification; elements already processed keep the hits they received.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Writes the MS/MS details of every hit to a comma-separated file. The header names eight
        /// columns: three precursor values (m/z, charge, collision energy) and five product-ion
        /// values. Rows appear only for hits that have precursor details with fragments, and plain
        /// marker lines follow each precursor, hit and element.
        /// </summary>
        private void ExportMatchedResultToCSVFile(string fileLocation, IMatchIOElement[] arrMatchIOElement)
        {
            FileStream fs = null;
            StreamWriter sw = null;
            string strDelimiter = ",";

            // An empty location falls back to a fixed path; FileMode.Create overwrites any
            // existing file.
            if (fileLocation == "")
            {
                fileLocation = "C:\\temp\\PeptideServerExportFile.csv";
            }
            // FileMode.Create truncates an existing file and creates a new one otherwise; a
            // directory that does not exist makes the constructor throw before anything is
            // written.
            fs = new FileStream(fileLocation, FileMode.Create, FileAccess.Write);
            sw = new StreamWriter(fs);

            string OutputPreHeaders = "";
            OutputPreHeaders = "PrecursorMZ" + strDelimiter
                + "PrecursorZ" + strDelimiter
                + "CE" + strDelimiter
                + "ProductIonMeasuredMZ" + strDelimiter
                + "ProductIonMZ" + strDelimiter
                + "ProductIonZ" + strDelimiter
                + "ProductIonName" + strDelimiter
                + "Sequence";

            sw.WriteLine(OutputPreHeaders);

            string strOutput = "";
            string strDataOutputPrecursor;
            string strDataOutputFragment;

            foreach (IMatchIOElement MatchIOElementItem in arrMatchIOElement)
            {
                foreach (IBioMatchHit BioMatchHitItem in MatchIOElementItem.BioMatchHits)
                {
                    foreach (IBioMatchMsMsDetails BioPrecursorDetailsItem in BioMatchHitItem.BioPrecursorDetails)
                    {
                        // Each fragment row repeats its precursor columns; marker lines close each
                        // precursor, hit and element block.
                        strDataOutputPrecursor = BioPrecursorDetailsItem.PrecursorMZ.ToString() + strDelimiter
                                               + BioPrecursorDetailsItem.PrecursorZ.ToString() + strDelimiter
                                               + BioPrecursorDetailsItem.CollisionEnergy.ToString() + strDelimiter;

                        foreach (IBioMatchProductIon BioMatchProductIonItem in BioPrecursorDetailsItem.Fragments)
                        {
                            // Each row is the three precursor fields followed by the five fragment
                            // fields, eight in total to match the header. The precursor string
                            // already ends in a comma, so the two parts join without an extra
                            // separator.
                            strDataOutputFragment = BioMatchProductIonItem.ProductIonMeasuredMZ.ToString() + strDelimiter
                                                    + BioMatchProductIonItem.ProductIonMZ.ToString() + strDelimiter
                                                    + BioMatchProductIonItem.ProductIonZ.ToString() + strDelimiter
                                                    + BioMatchProductIonItem.ProductIonName + strDelimiter
                                                    + BioMatchProductIonItem.ProductIonSequence;
                            strOutput = strDataOutputPrecursor + strDataOutputFragment;
                            sw.WriteLine(strOutput);
                        }
                        strOutput = "End of each precursor";
                        sw.WriteLine(strOutput);
                    }
                    strOutput = "End of each MatchHit";
                    sw.WriteLine(strOutput);
                }
                strOutput = "End of each MatchIOElement";
                sw.WriteLine(strOutput);
            }

            // Closing the writer also closes the underlying stream. If an exception is thrown
            // earlier, neither is closed.
            if (sw != null)
            {
                sw.Close();
                sw = null;
            }

            if (fs != null)
            {
                fs.Close();
                fs = null;
            }
        }
        /// <summary>
        /// Matches elements against one given mass rather than a sequence definition. It skips
        /// sequence conversion, searches only the compounds-mass match set through
        /// MatchSyntheticMWs, pairs results to elements by the same exact mass and retention time
        /// rule as MatchSequence, and builds hits with ConvertSynMatchMassResultToMatchHit, which
        /// scores on mass alone.
        /// </summary>
        public void MatchMass(double mass, IPSetSequenceMatching psetSeqMatch, ref IMatchIOElement[] arrMatchIOElement)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Verifying Requirements of Input Parameters
                if (psetSeqMatch == null)
                {
                    throw new ArgumentException("This algorithm requires IPSetSequenceMatching", "parameters");
                }
                if (arrMatchIOElement == null)
                {
                    throw new ArgumentException("This algorithm requires IMatchIOElement", "parameters");
                }

                if (m_cancelIndicator != null)
                {
                    if (m_cancelIndicator.Cancel)
                    {
                        return;
                    }
                }

                // Progress runs 0, 10, 80 and 100 in this path, with the starting message on every
                // step except the final one.
                string strCurrentMessage = string.Format(STR_START);
                int intCurrentPctComplete = 0;
                NotifyAlgorithmProgress(ProgressStage.Start, strCurrentMessage, intCurrentPctComplete);

                ChemDataDictionary chmDataDictionary = ChemDataDictionaryStore.Dictionary;

                // Convert BioConfirm data structures to data structures used by PeptideServer
                PeptideMatch pepMatch = new PeptideMatch();
                // The single target mass is wrapped as a one-element array, which the synthetic MW
                // matcher expects.
                double[] massArr = new double[1];
                massArr[0] = mass;
                // Only the settings and compounds are converted; with no definition there is no
                // formula, chain or modification information in this path.
                MatchParameters matchParam = ConvertPSetSeqMatchToMatchParam(psetSeqMatch);
                CompoundInformation[] arrCompoundInfo = ConvertCpdToCompoundInfo(arrMatchIOElement);

                // Call PeptideMatch class and send the necessary parameters
                if (m_cancelIndicator != null)
                {
                    if (m_cancelIndicator.Cancel)
                    {
                        return;
                    }
                }
                strCurrentMessage = string.Format(STR_START);
                intCurrentPctComplete = 10;
                NotifyAlgorithmProgress(ProgressStage.InProgress, strCurrentMessage, intCurrentPctComplete);

                double dbTotalMass, dbAlkyneMass;
                Agilent.ProteinTools.DataDictionary_Sequence.CompIsotopeClusterInfo[] compClusterInfo;
                SyntheticMatchInformationCollection arrSyntheticMatchMassInfo = new SyntheticMatchInformationCollection();
                MatchSetCollection newMatchSetCollection = new MatchSetCollection();
                // Only the compounds-mass match set is searched in this path.
                newMatchSetCollection.Add(E_MATCH_MASS_SETS.MatchSetCompoundsMass);

                // Only the result collection is used below; the other outputs are received into
                // locals.
                arrSyntheticMatchMassInfo = pepMatch.MatchSyntheticMWs(massArr, arrCompoundInfo, matchParam, newMatchSetCollection, out dbTotalMass, out dbAlkyneMass, out compClusterInfo);
                int numSynMatches = arrSyntheticMatchMassInfo.Count;

                if (m_cancelIndicator != null)
                {
                    if (m_cancelIndicator.Cancel)
                    {
                        return;
                    }
                }
                strCurrentMessage = string.Format(STR_START);
                intCurrentPctComplete = 80;
                NotifyAlgorithmProgress(ProgressStage.InProgress, strCurrentMessage, intCurrentPctComplete);

                // Here j walks the elements and i the results, the reverse of MatchSequence's
                // loops; the pairing rule is the same.
                for (int j = 0, jMax = arrMatchIOElement.Length; j < jMax; j++)
                {
                    double tmpMeasuredMass = -1;
                    double tmpRetentionTime = -1;
                    if (arrMatchIOElement[j].CpdToMatch.HasValue(ResultAttribute.Mass))
                    {
                        tmpMeasuredMass = arrMatchIOElement[j].CpdToMatch.Mass;
                    }
                    if (arrMatchIOElement[j].CpdToMatch.HasValue(ResultAttribute.RetentionTime))
                    {
                        tmpRetentionTime = arrMatchIOElement[j].CpdToMatch.RetentionTime;
                    }
                    for (int i = 0; i < numSynMatches; i++)
                    {
                        bool found = false;

                        if (arrSyntheticMatchMassInfo[i].Description != E_MATCH_MASS_SETS.MSMassMatching)
                        {
                            if (tmpMeasuredMass != -1 && tmpRetentionTime != -1)
                            {
                                if (arrSyntheticMatchMassInfo[i].MeasuredMass == tmpMeasuredMass && arrSyntheticMatchMassInfo[i].RetentionTime == tmpRetentionTime)
                                {
                                    found = true;
                                }
                            }
                            else if (tmpMeasuredMass != -1 && tmpRetentionTime == -1)
                            {
                                if (arrSyntheticMatchMassInfo[i].MeasuredMass == tmpMeasuredMass)
                                {
                                    found = true;
                                }
                            }
                        }

                        if (found == true)
                        {
                            // do convertion
                            BioMatchHit tempBioMatchHit = ConvertSynMatchMassResultToMatchHit(arrSyntheticMatchMassInfo[i]);
                            // Each paired result is added as a separate hit scored only on mass,
                            // so its combined score equals its mass score.
                            arrMatchIOElement[j].BioMatchHits.Add(tempBioMatchHit);
                        }
                    }
                    // Every element is marked complete after its results are checked, whether or
                    // not it received a hit.
                    arrMatchIOElement[j].MatchComplete = true;
                }

                strCurrentMessage = string.Format(STR_DONE);
                intCurrentPctComplete = 100;
                NotifyAlgorithmProgress(ProgressStage.End, strCurrentMessage, intCurrentPctComplete);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Builds one BioMatchHit from a digest result: copies masses and enzyme, derives the ppm
        /// error, joins modifications, links and locations into display strings, copies the MS/MS
        /// precursor details and computes the mass and combined scores.
        /// ConvertSynMatchResultToMatchHit repeats these steps with its own location rules.
        /// </summary>
        private BioMatchHit ConvertDigestMatchResultToMatchHit(DigestMatchInformation matchInfo, MatchParameters matchParam)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                BioMatchHit bioMatchHit = new BioMatchHit();

                bioMatchHit.TheoreticalMass = matchInfo.TheoreticalMass;
                bioMatchHit.Mass = matchInfo.MeasuredMass;
                bioMatchHit.EnzymeName = matchInfo.EnzymeName;
                // Relative error in ppm. Example: measured 10000.1 against theoretical 10000 gives
                // +10 ppm. A theoretical mass of 0 divides by zero.
                double deltaPpm = (matchInfo.MeasuredMass - matchInfo.TheoreticalMass) / matchInfo.TheoreticalMass * 1e6;
                bioMatchHit.DeltaPPM = deltaPpm;
                bioMatchHit.PredictedModifications = matchInfo.PredictedModification;


                E_MATCH_MASS_SETS[] enumArr = new E_MATCH_MASS_SETS[1];
                enumArr[0] = matchInfo.Description;
                // Description set to 1 or 2 - display as SE
                bioMatchHit.Description = enumArr[0];
                // The description is kept both as the enum value and as its display text from
                // GetEnumString; the predicted-modifications relabel in MatchSequence reads this
                // text.
                bioMatchHit.DescriptionString = BaseUtilities.GetEnumString(enumArr[0], true );

                // Modifications are joined as name(position) with a semicolon and a space between
                // entries. Example: entries named P at 5 and Q at 12 give P(5); Q(12). No
                // modifications leave an empty string.
                string modString = "";
                int modCount = matchInfo.Modifications.Count;
                for (int i = 0; i < modCount; i++)
                {
                    if (modString == "")
                    {
                        modString = matchInfo.Modifications[i].ModificationName
                            + "(" + matchInfo.Modifications[i].ModificationPosition + ")";
                    }
                    else
                    {
                        modString = modString + "; " + matchInfo.Modifications[i].ModificationName
                            + "(" + matchInfo.Modifications[i].ModificationPosition + ")";
                    }
                }
                bioMatchHit.ModificationsString = modString;

                // Links use name(start-end), joined the same way. Example: a single link L from 3
                // to 17 gives L(3-17).
                string linksString = "";
                int linkCount = matchInfo.Links.Count;
                for (int i = 0; i < linkCount; i++)
                {
                    if (linksString == "")
                    {
                        linksString = matchInfo.Links[i].LinkName
                            + "(" + matchInfo.Links[i].LinkStartPosition + "-" + matchInfo.Links[i].LinkEndPosition + ")";
                    }
                    else
                    {
                        linksString = linksString + "; " + matchInfo.Links[i].LinkName
                            + "(" + matchInfo.Links[i].LinkStartPosition + "-" + matchInfo.Links[i].LinkEndPosition + ")";
                    }
                }
                bioMatchHit.LinksString = linksString;


                string locationString = "";
                string sequenceString = "";
                string cleavageString = "";


                // Each location is copied into a new DigestSeqLocation on the hit and also feeds
                // three parallel display strings joined with plus signs. Example: locations on
                // chains Heavy (1-10, sequence ABC, 0 missed) and Light (5-9, sequence DE, 1
                // missed) give H(1-10) + L(5-9), ABC + DE and 0 + 1.
                int locCount = matchInfo.Locations.Count;

                for (int i = 0; i < locCount; i++)
                {
                    DigestSeqLocation matchedSeqLoc = new DigestSeqLocation();
                    matchedSeqLoc.ChainName = matchInfo.Locations[i].ChainName;
                    matchedSeqLoc.SubSequence = matchInfo.Locations[i].SubSequence;
                    matchedSeqLoc.MissCleavage = matchInfo.Locations[i].MissCleavage;
                    matchedSeqLoc.SeqStartPosition = matchInfo.Locations[i].SeqStartPosition;
                    matchedSeqLoc.SeqEndPosition = matchInfo.Locations[i].SeqEndPosition;

                    bioMatchHit.Location.Add(matchedSeqLoc);

                    string matchedLabelName = "";

                    string tmpChainName = matchedSeqLoc.ChainName.Trim();

                    // The label is the first character of the trimmed chain name. An empty or
                    // all-blank chain name makes Substring throw.
                    matchedLabelName = tmpChainName.Substring(0, 1);

                    if (locationString == "")
                    {
                        locationString = matchedLabelName + "(" + matchedSeqLoc.SeqStartPosition + "-"
                            + matchedSeqLoc.SeqEndPosition + ")";
                    }
                    else
                    {
                        locationString = locationString + " + " + matchedLabelName + "(" + matchedSeqLoc.SeqStartPosition + "-"
                            + matchedSeqLoc.SeqEndPosition + ")";
                    }
                    if (sequenceString == "")
                    {
                        sequenceString = matchedSeqLoc.SubSequence;
                    }
                    else
                    {
                        sequenceString = sequenceString + " + " + matchedSeqLoc.SubSequence;
                    }

                    if (cleavageString == "")
                    {
                        // Appending to an empty string turns the int count into text for the first
                        // entry.
                        cleavageString = cleavageString + matchedSeqLoc.MissCleavage;
                    }
                    else
                    {
                        cleavageString = cleavageString + " + " + matchedSeqLoc.MissCleavage;
                    }
                }
                bioMatchHit.LocationString = locationString;
                bioMatchHit.SequenceString = sequenceString;
                bioMatchHit.MissedCleavages = cleavageString;

                // Precursor details are added from the result into the hit's list one by one, in
                // order, as the same objects.
                int precursorCount = matchInfo.BioMatchMsMsDetails.Count;

                for (int i = 0; i < precursorCount; i++)
                {
                    bioMatchHit.BioPrecursorDetails.Add(matchInfo.BioMatchMsMsDetails[i]);
                }

                // MassScore is the probability scaled to 0-100.
                bioMatchHit.MassScore = MassMatchProbability(bioMatchHit.Mass, bioMatchHit.TheoreticalMass, MSLevel.MS) * 100;
                // The combined score is a weighted mean of the MS and MS/MS scores, normalised by
                // the sum of the two weights. If both weights are zero, weightSum is 0 and the
                // division yields NaN.
                double weightSum = matchParam.MSScoreContribution + matchParam.MSMSScoreContribution;
                // Example: MassScore 80, best MS/MS score 60, weights 1 and 3 give 80*1/4 + 60*3/4
                // = 65.
                bioMatchHit.BioCombinedScore = bioMatchHit.MassScore * matchParam.MSScoreContribution / weightSum
                    + bioMatchHit.BioHitBestMSMSScore * matchParam.MSMSScoreContribution / weightSum;

                return bioMatchHit;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Returns a Gaussian similarity between a measured and a reference mass, with tolerance
        /// coefficients from SeqMatchScoring for the given level. Every hit converter multiplies it
        /// by 100 to get MassScore, and in the shown code each passes MSLevel.MS.
        /// </summary>
        public double MassMatchProbability(double measured, double reference, MSLevel msLevel)
        {
            double totalWindow_DA = 0;
            double massCoefficient_Da = 0;
            double massCoefficient_ppm = 0;
            // Only MSMS selects the MS/MS coefficients; MS and any other level use the MS
            // coefficients.
            if (msLevel == MSLevel.MSMS)
            {
                // Coefficients are given in mDa and divided by 1000 to convert to Da; the ppm part
                // scales with the reference mass.
                massCoefficient_Da = SeqMatchScoring.msMsMassCoeffMDa / 1000;
                massCoefficient_ppm = SeqMatchScoring.msMsMassCoeffPpm * reference / 1e6;
            }
            else
            {
                massCoefficient_Da = SeqMatchScoring.msMassCoeffMDa / 1000;
                massCoefficient_ppm = SeqMatchScoring.msMassCoeffPpm * reference / 1e6;
            }
            // The absolute window and the mass-proportional window are added together, so heavy
            // compounds get a wider tolerance than light ones.
            totalWindow_DA = massCoefficient_Da + massCoefficient_ppm;
            // score the similarity <Dmassmass/DA>
            double dd = measured - reference;

            // Gaussian score in the range (0,1]: 1 when measured equals reference, about 0.37 when
            // the difference equals the total window. Example: coefficients of 2 mDa and 10 ppm at
            // a reference of 10000 give a window of 0.002 + 0.1 = 0.102 Da, so a difference of
            // 0.102 Da scores exp(-1), about 0.368. A zero total window divides by zero.
            return Math.Exp(-1 * dd * dd / totalWindow_DA / totalWindow_DA);
        }

        

        /// <summary>
        /// Builds a hit for a synthetic, protein or oligonucleotide result. The definition is
        /// needed to work out the chain length for the location.
        /// </summary>
        private BioMatchHit ConvertSynMatchResultToMatchHit(IPSetSequenceDefinition psetSeqDef, SyntheticMatchInformation matchInfo, MatchParameters matchParam)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                BioMatchHit bioMatchHit = new BioMatchHit();
                bioMatchHit.TheoreticalMass = matchInfo.TheoreticalMass;
                bioMatchHit.Mass = matchInfo.MeasuredMass;
                // The enzyme name is always empty for synthetic hits, unlike digest hits, which
                // copy it from the result.
                bioMatchHit.EnzymeName = "";
                // Same ppm formula as the digest converter. Example: measured 5000.05 against
                // theoretical 5000 gives +10 ppm.
                double deltaPpm = (matchInfo.MeasuredMass - matchInfo.TheoreticalMass) / matchInfo.TheoreticalMass * 1e6;
                bioMatchHit.DeltaPPM = deltaPpm;
                bioMatchHit.PredictedModifications = matchInfo.PredictedModification;

                E_MATCH_MASS_SETS[] enumArr = new E_MATCH_MASS_SETS[1];
                enumArr[0] = matchInfo.Description;
                bioMatchHit.Description = enumArr[0];
                bioMatchHit.DescriptionString = BaseUtilities.GetEnumString(enumArr[0], true);

                // Modification and link strings use the same name(position) and name(start-end)
                // formats as the digest converter.
                string modString = "";
                int modCount = matchInfo.Modifications.Count;
                for (int i = 0; i < modCount; i++)
                {
                    if (modString == "")
                    {
                        modString = matchInfo.Modifications[i].ModificationName
                            + "(" + matchInfo.Modifications[i].ModificationPosition + ")";
                    }
                    else
                    {
                        modString = modString + "; " + matchInfo.Modifications[i].ModificationName
                            + "(" + matchInfo.Modifications[i].ModificationPosition + ")";
                    }
                }
                bioMatchHit.ModificationsString = modString;

                string linksString = "";
                int linkCount = matchInfo.Links.Count;
                for (int i = 0; i < linkCount; i++)
                {
                    if (linksString == "")
                    {
                        linksString = matchInfo.Links[i].LinkName
                            + "(" + matchInfo.Links[i].LinkStartPosition + "-" + matchInfo.Links[i].LinkEndPosition + ")";
                    }
                    else
                    {
                        linksString = linksString + "; " + matchInfo.Links[i].LinkName
                            + "(" + matchInfo.Links[i].LinkStartPosition + "-" + matchInfo.Links[i].LinkEndPosition + ")";
                    }
                }
                bioMatchHit.LinksString = linksString;

                string locationString = "";
                string sequenceString = "";
                string cleavageString = "";

                int locCount = matchInfo.SyntheticLocations.Count;

                for (int i = 0; i < locCount; i++)
                {
                    DigestSeqLocation matchedSeqLoc = new DigestSeqLocation();
                    matchedSeqLoc.ChainName = matchInfo.SyntheticLocations[i].ChainName;
                    matchedSeqLoc.SubSequence = matchInfo.SyntheticLocations[i].SubSequence;
                    // Synthetic matches carry no cleavage information, so the count is fixed at 0.
                    matchedSeqLoc.MissCleavage = 0;
                    matchedSeqLoc.SeqStartPosition = 1;
                    int tmpLen = 0;
                    // The chain is looked up by exact name in the definition; the first equal name
                    // wins and the loop stops.
                    for (int j = 0; j < psetSeqDef.Chains.Count; j++)
                    {
                        if (psetSeqDef.Chains[j] == matchedSeqLoc.ChainName)
                        {
                            if (psetSeqDef.ProteinSequenceType != SequenceType.Oligonucleotide)
                            {
                                string tmpComplientProteinSequence = psetSeqDef.ChainSequences[j];
                                // Example: a 150-residue chain gives SeqEndPosition 1 + 150 - 1 =
                                // 150, so the location reads 1-150; an oligonucleotide subsequence
                                // of 20 gives 1-20.
                                tmpLen = tmpComplientProteinSequence.Length;
                            }
                            else
                            {
                                tmpLen = matchedSeqLoc.SubSequence.Length;
                            }
                            break;
                        }
                    }
                    // Synthetic hits always start at position 1. Non-oligonucleotide hits span the
                    // whole chain, while oligonucleotide hits span only the matched subsequence.
                    // If no chain name matches, tmpLen stays 0 and the end becomes 0.
                    matchedSeqLoc.SeqEndPosition = matchedSeqLoc.SeqStartPosition + tmpLen - 1;

                    bioMatchHit.Location.Add(matchedSeqLoc);

                    string matchedLabelName = "";
                    string tmpChainName = matchedSeqLoc.ChainName.Trim();
                    // Label and joined strings are built as in the digest converter; the
                    // missed-cleavage string holds a 0 per location, such as 0 + 0 for two
                    // locations.
                    matchedLabelName = tmpChainName.Substring(0, 1);

                    if (locationString == "")
                    {
                        locationString = matchedLabelName + "(" + matchedSeqLoc.SeqStartPosition + "-"
                            + matchedSeqLoc.SeqEndPosition + ")";
                    }
                    else
                    {
                        locationString = locationString + " + " + matchedLabelName + "(" + matchedSeqLoc.SeqStartPosition + "-"
                            + matchedSeqLoc.SeqEndPosition + ")";
                    }
                    if (sequenceString == "")
                    {
                        sequenceString = matchedSeqLoc.SubSequence;
                    }
                    else
                    {
                        sequenceString = sequenceString + " + " + matchedSeqLoc.SubSequence;
                    }

                    if (cleavageString == "")
                    {
                        cleavageString = cleavageString + matchedSeqLoc.MissCleavage;
                    }
                    else
                    {
                        cleavageString = cleavageString + " + " + matchedSeqLoc.MissCleavage;
                    }
                }
                bioMatchHit.LocationString = locationString;
                bioMatchHit.SequenceString = sequenceString;
                bioMatchHit.MissedCleavages = cleavageString;

                int precursorCount = matchInfo.BioMatchMsMsDetails.Count;
                for (int i = 0; i < precursorCount; i++)
                {
                    bioMatchHit.BioPrecursorDetails.Add(matchInfo.BioMatchMsMsDetails[i]);
                }

                // Scoring is the same as in the digest converter, so the same weights produce
                // combined scores on one scale for both hit kinds.
                bioMatchHit.MassScore = MassMatchProbability(bioMatchHit.Mass, bioMatchHit.TheoreticalMass, MSLevel.MS) * 100;
                double weightSum = matchParam.MSScoreContribution + matchParam.MSMSScoreContribution;
                bioMatchHit.BioCombinedScore = bioMatchHit.MassScore * matchParam.MSScoreContribution / weightSum
                    + bioMatchHit.BioHitBestMSMSScore * matchParam.MSMSScoreContribution / weightSum;
                return bioMatchHit;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Builds a hit for the single-mass path. Masses, ppm error, description, modifications and
        /// links are filled as in the other converters, but no locations or precursor details are
        /// added.
        /// </summary>
        private BioMatchHit ConvertSynMatchMassResultToMatchHit(SyntheticMatchInformation matchInfo)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                BioMatchHit bioMatchHit = new BioMatchHit();
                bioMatchHit.TheoreticalMass = matchInfo.TheoreticalMass;
                bioMatchHit.Mass = matchInfo.MeasuredMass;
                bioMatchHit.EnzymeName = "";
                double deltaPpm = (matchInfo.MeasuredMass - matchInfo.TheoreticalMass) / matchInfo.TheoreticalMass * 1e6;
                bioMatchHit.DeltaPPM = deltaPpm;
                bioMatchHit.PredictedModifications = matchInfo.PredictedModification;

                E_MATCH_MASS_SETS[] enumArr = new E_MATCH_MASS_SETS[1];
                enumArr[0] = matchInfo.Description;
                bioMatchHit.Description = enumArr[0];
                bioMatchHit.DescriptionString = BaseUtilities.GetEnumString(enumArr[0], true);

                string modString = "";
                int modCount = matchInfo.Modifications.Count;
                for (int i = 0; i < modCount; i++)
                {
                    if (modString == "")
                    {
                        modString = matchInfo.Modifications[i].ModificationName
                            + "(" + matchInfo.Modifications[i].ModificationPosition + ")";
                    }
                    else
                    {
                        modString = modString + "; " + matchInfo.Modifications[i].ModificationName
                            + "(" + matchInfo.Modifications[i].ModificationPosition + ")";
                    }
                }
                bioMatchHit.ModificationsString = modString;

                string linksString = "";
                int linkCount = matchInfo.Links.Count;
                for (int i = 0; i < linkCount; i++)
                {
                    if (linksString == "")
                    {
                        linksString = matchInfo.Links[i].LinkName
                            + "(" + matchInfo.Links[i].LinkStartPosition + "-" + matchInfo.Links[i].LinkEndPosition + ")";
                    }
                    else
                    {
                        linksString = linksString + "; " + matchInfo.Links[i].LinkName
                            + "(" + matchInfo.Links[i].LinkStartPosition + "-" + matchInfo.Links[i].LinkEndPosition + ")";
                    }
                }
                bioMatchHit.LinksString = linksString;

                // All three location strings are set to empty text because a bare mass match has
                // no location data.
                bioMatchHit.LocationString = "";
                bioMatchHit.SequenceString = "";
                bioMatchHit.MissedCleavages = "";

                bioMatchHit.MassScore = MassMatchProbability(bioMatchHit.Mass, bioMatchHit.TheoreticalMass, MSLevel.MS) * 100;
                // Only a mass score is available in the single-mass path, so it is used directly
                // as the combined score.
                bioMatchHit.BioCombinedScore = bioMatchHit.MassScore;
                return bioMatchHit;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        /// <summary>
        /// Adds scored digest hits to each element by the same exact mass and retention time
        /// pairing, then marks every element complete.
        /// </summary>
        private void ConvertArrDigestMatchInfoToArrMatchIOElement(DigestMatchInformationCollection arrDigestMatchInfo, ref IMatchIOElement[] arrMatchIOElement, MatchParameters matchParam)
        {
            // The result count is taken once; each element is then tested against every digest
            // result.
            int numDigestMatches = arrDigestMatchInfo.Count;

            for (int i = 0; i < arrMatchIOElement.Length; i++)
            {
                double MeasuredMass = -1;
                double RetentionTime = -1;
                if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.Mass))
                {
                    MeasuredMass = arrMatchIOElement[i].CpdToMatch.Mass;
                }
                if (arrMatchIOElement[i].CpdToMatch.HasValue(ResultAttribute.RetentionTime))
                {
                    RetentionTime = arrMatchIOElement[i].CpdToMatch.RetentionTime;
                }

                for (int j = 0; j < numDigestMatches; j++)
                {
                    bool found = false;

                    // Only add peptide mass losses - not protein mass losses
                    if (arrDigestMatchInfo[j].Description != E_MATCH_MASS_SETS.MSMassMatching)
                    {
                        // The pairing rule is the same exact-equality test as in MatchSequence and
                        // MatchMass: mass and retention time must both equal the result's when the
                        // element has both, only mass counts when it lacks a retention time, and
                        // nothing matches when it lacks a mass.
                        if (MeasuredMass != -1 && RetentionTime != -1)
                        {
                            if (arrDigestMatchInfo[j].MeasuredMass == MeasuredMass && arrDigestMatchInfo[j].RetentionTime == RetentionTime)
                            {
                                found = true;
                            }
                        }
                        else if (MeasuredMass != -1 && RetentionTime == -1)
                        {
                            if (arrDigestMatchInfo[j].MeasuredMass == MeasuredMass)
                            {
                                found = true;
                            }
                        }
                    }
                    if (found == true)
                    {
                        // do convertion
                        BioMatchHit tempBioMatchHit = ConvertDigestMatchResultToMatchHit(arrDigestMatchInfo[j], matchParam);

                        arrMatchIOElement[i].BioMatchHits.Add(tempBioMatchHit);
                    }
                }

                // In the protein branch this runs before the synthetic pairing loop, which sets
                // the flag again; the peptide branch relies on this line alone.
                arrMatchIOElement[i].MatchComplete = true;
            }
        }

        /// <summary>
        /// Returns the largest reported compound mass for MatchDigest's last argument. Example:
        /// masses 1200.5 and 950 plus one element with no mass give 1200.5. MatchSequence calls
        /// this only after ConvertCpdToCompoundInfo has rejected elements with no CpdToMatch.
        /// </summary>
        private static double GetMaximumCompoundMass(IMatchIOElement[] arrMatchIOElement)
        {
            // Starts at 0, so with no elements or no masses the result is 0. Negative masses never
            // raise the maximum.
            double maxMass = 0.0;

            foreach (IMatchIOElement mio in arrMatchIOElement)
            {
                if (mio.CpdToMatch.HasValue(ResultAttribute.Mass))
                {
                    var mass = mio.CpdToMatch.Mass;
                    if (mass > maxMass)
                        maxMass = mass;
                }
            }
            
            return maxMass;
        }
    }
}
