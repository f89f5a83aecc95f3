/* 
 * File: PeptideMatch.cs
 *
 * Purpose: Call match manager object to calculate a peptide sequence binary match data
 * 
 */

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Agilent.ProteinTools.PeptideServer
{
    #region class PeptideMatch

    /// <summary>
    /// Match Operation class
    /// </summary>
    public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
    {

        #region Private Methods

        /// <summary>Executes a protein sequence match operation for a given protein sequence and MSMS data.
        /// </summary>
        /// <param name="arrDigestMatchList">The LC/MS data collection to match against sequence</param>
        /// <param name="matchParams">match parameters such as mass tolerance</param>
        /// <exception cref="System.ArgumentNullException">The input arguments are null</exception>
        private void DoDigestMSMSMatch(
            ref DigestMatchInformationCollection arrDigestMatchList,
            MatchParameters matchParams)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Both arguments must be non-null. The ArgumentNullException is logged only at
                // verbose level, then rethrown unchanged by the outer catch, and the finally block
                // still writes the finish trace.
                if (arrDigestMatchList == null || matchParams == null)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - DoDigestMSMSMatch input argument is null");
                    throw new ArgumentNullException("Error - DoDigestMSMSMatch input argument is null");
                }

                int iTotalCount = arrDigestMatchList.Count;

                //perform matching

                foreach (DigestMatchInformation digestMatchInfo in arrDigestMatchList)
                {
                    // Matches that carry links are skipped. They keep whatever BioMatchMsMsDetails
                    // they already had, and nothing new is added for them.
                    if (digestMatchInfo.Links.Count > 0)
                    {
                        Trace.WriteLineIf(ts.TraceError, "Error - DoDigestMSMSMatch not support links for MSMS sequence matching.");
                        continue;
                    }

                    // A match without MS/MS spectra has nothing to compare against, so it gets no
                    // MS/MS details from this pass.
                    if (digestMatchInfo.cpdMSMSSpectra == null)
                    {
                        continue;
                    }

                    //Calculate sequence info
                    //
                    SequenceInformation seq = new SequenceInformation();
                    // One chain name and one subsequence are taken per location, and the two
                    // arrays are filled in the same order. Index i in Chains therefore belongs
                    // with index i in Sequences.
                    int count = digestMatchInfo.Locations.Count;

                    seq.Chains = new string[count];
                    seq.Sequences = new string[count];
                    for (int i = 0; i < count; i++)
                    {
                        seq.Chains[i] = digestMatchInfo.Locations[i].ChainName;
                        seq.Sequences[i] = digestMatchInfo.Locations[i].SubSequence;
                    }

                    #region use ms edited modifications for consistency
                    //Add in the Modification Collection to the Sequence
                    foreach (SequenceModification sMod in digestMatchInfo.Modifications)
                    {
                        // A modification already present in the new sequence, as judged by the
                        // collection's Contains, is not added a second time.
                        if (!seq.Modifications.Contains(sMod))
                        {
                            seq.Modifications.Add(sMod);
                        }
                    }
                    #endregion

                    String sSeqFormula;
                    double sMonoMass;
                    double sAvgMass;
                    double sMz;
                    // Only the mono and average masses from this call are used below. The formula
                    // and m/z outputs are not read again in this method.
                    ComputeAllSequenceInfo(seq, out sSeqFormula, out sMonoMass, out sAvgMass, out sMz);

                    //
                    //Compute Sequence with assigned modifications!
                    //
                    IChemDataDictionary dataDict = _dataDictionary;
                    // The predicted modifications are not part of seq.Modifications. Their mass
                    // deltas are summed here and added to the computed masses instead. For
                    // example, two predicted modifications with a mono delta of 15.995 each add
                    // 31.99 to the mono mass.
                    double varModsArtifactMonoMass = 0.0;
                    double varModsArtifactAvgMass = 0.0;
                    foreach (SequenceModification varMod in digestMatchInfo.PredictedModificationCollection)
                    {
                        // Ask for Modification Information to use

                        IModification mod = dataDict.GetModification(varMod.ModificationName);
                        varModsArtifactMonoMass += mod.ModificationDeltaMass;
                        varModsArtifactAvgMass += mod.ModificationDeltaAvgMass;
                    }

                    // The sequence masses stored on seq now include both the listed modifications
                    // and the summed predicted deltas. The precursor m/z below is derived from
                    // this mono mass.
                    seq.SequenceMonoMass = sMonoMass + varModsArtifactMonoMass;
                    seq.SequenceAvgMass = sAvgMass + varModsArtifactAvgMass;

                    //Get MSMS data
                    string sFormula1 = "H";
                    double sAtMass = 0;
                    double sAvgAtMass = 0;
                    double sMonoAtMass = 0;
                    // The mass of the "H" formula is looked up once per match. Its average value
                    // (sAvgAtMass) is the one used as the per-charge adduct in the precursor m/z
                    // below.
                    dataDict.GetFormulaMass(sFormula1, out sAtMass, out sAvgAtMass, out sMonoAtMass);

                    int MSMSSpectraCount = digestMatchInfo.cpdMSMSSpectra.Count;
                    for (int scanIndex = 0; scanIndex < MSMSSpectraCount; scanIndex++)
                    {
                        BioMatchMsMsDetails cpdMSMS = new BioMatchMsMsDetails();

                        //data needed for cpds
                        if (digestMatchInfo.cpdMSMSSpectra[scanIndex] != null)
                        {
                            // The scan's charge state decides how the sequence mass is turned into
                            // a precursor m/z.
                            int scanPrecursorCharge = digestMatchInfo.cpdMSMSSpectra[scanIndex].Description.MSDetails.ChargeState;
                            double scanMzOfSequenceforPrecursor;
                            if (scanPrecursorCharge != 0)
                            {
                                // The m/z is (M + z·H) / |z|. For example, a mono mass of 1000.0
                                // at charge 2 with H = 1.008 gives (1000.0 + 2.016) / 2 = 501.008.
                                scanMzOfSequenceforPrecursor = (seq.SequenceMonoMass + (scanPrecursorCharge * sAvgAtMass)) / (Math.Abs(scanPrecursorCharge));
                            }
                            else
                            {
                                // A charge of 0 means no charge is known. In that case the neutral
                                // mono mass itself is compared against the isolation centers.
                                scanMzOfSequenceforPrecursor = seq.SequenceMonoMass;
                            }

                            double theoPrecursorMatchedMZ;
                            double theoPrecursorMassDelta;
                            theoPrecursorMatchedMZ = 0;
                            theoPrecursorMassDelta = 0;
                            // The delta is seeded from the first m/z of interest. This way the
                            // loop below can only move to an equal or closer center. If the list
                            // is empty, theoPrecursorMatchedMZ stays 0.
                            int scanPrecursorCount = digestMatchInfo.cpdMSMSSpectra[scanIndex].Description.MSDetails.MZOfInterest.Count;
                            if (scanPrecursorCount >= 1)
                            {
                                CenterWidthRange firstRange = digestMatchInfo.cpdMSMSSpectra[scanIndex].Description.MSDetails.MZOfInterest[0] as CenterWidthRange;
                                theoPrecursorMassDelta = Math.Abs(scanMzOfSequenceforPrecursor - firstRange.Center);
                            }

                            RangeCollection rangeMZ = digestMatchInfo.cpdMSMSSpectra[scanIndex].Description.MSDetails.MZOfInterest;
                            // The loop keeps the isolation center closest to the computed
                            // precursor m/z. Because the test uses <=, a tie goes to the later
                            // range, and the first range still matches itself since its delta
                            // equals the seed. Example: with a target of 501.01 and centers 500.5
                            // and 501.0, the second is chosen with delta 0.01.
                            foreach (IRange Ir in rangeMZ)
                            {
                                CenterWidthRange Icwr = Ir as CenterWidthRange;
                                double newDelta = Math.Abs(scanMzOfSequenceforPrecursor - Icwr.Center);
                                if (newDelta <= theoPrecursorMassDelta)
                                {
                                    theoPrecursorMassDelta = newDelta;
                                    theoPrecursorMatchedMZ = Icwr.Center;
                                }
                            }

                            // The tolerance is either an absolute m/z width or a ppm value scaled
                            // by the precursor m/z. For example, 20 ppm at 501.0 gives 20 /
                            // 1,000,000 × 501.0 ≈ 0.010. In ppm mode a precursor m/z of 0 leaves
                            // the window at 0.
                            double deltaMatchWindow = 0;
                            if (matchParams.WindowTypeMSMS == E_MASSWINDOWTYPE.MMWT_ABS_MZ)
                            {
                                deltaMatchWindow = matchParams.WindowMSMS;
                            }
                            else if (scanMzOfSequenceforPrecursor != 0)
                            {
                                deltaMatchWindow = matchParams.WindowMSMS / 1000000 * scanMzOfSequenceforPrecursor;
                            }

                            // A scan whose nearest isolation center lies outside the window around
                            // the computed precursor m/z is skipped, so no details are recorded
                            // for it. This also covers the empty-range case, where the center
                            // stays 0.
                            if (theoPrecursorMatchedMZ < (scanMzOfSequenceforPrecursor - deltaMatchWindow) ||
                               theoPrecursorMatchedMZ > (scanMzOfSequenceforPrecursor + deltaMatchWindow))
                            {
                                //precursor is not in the spectra
                                continue;
                            }

                            // Calculate the mass spec fragments
                            FragmentIonInformationCollection FragmentIonCollection;
                            // Predicted fragment ions for this match are generated for the scan's
                            // precursor charge. Each ion carries one or more charge-specific m/z
                            // details.
                            GetPredictedMSMSFragmentIonsForProteinDigest(digestMatchInfo, scanPrecursorCharge, out FragmentIonCollection);

                            //prepare spectra
                            IPeakList experSpectra = digestMatchInfo.cpdMSMSSpectra[scanIndex].PeakList;
                            IPeakList peakList = experSpectra;
                            List<int> ListTopS = new List<int>();
                            List<int> ListTopPeakIndex = new List<int>();
                            List<int> matchedIndex = new List<int>();

                            // UseTopPeak is cast to int and sets how many peaks, ranked by height
                            // among positive peaks, take part in matching.
                            int compSpectraNum = (int)matchParams.UseTopPeak;
                            ListTopS = peakList.MostSignificantPeaks(
                                    ResultAttribute.Height,
                                    SignificantPeaks.positive,
                                    compSpectraNum);


                            if (ListTopS.Count > 0)
                            {
                                foreach (int ID in ListTopS)
                                {
                                    // The returned peak IDs are converted to indexes in the peak
                                    // list, and duplicate indexes are dropped.
                                    int ind = peakList.IndexFromID(ID);
                                    if (!ListTopPeakIndex.Contains(ind))
                                    {
                                        ListTopPeakIndex.Add(ind);
                                    }
                                }
                            }


                            // The top peaks are collected in spectrum order, not height order, as
                            // cloned peaks. From here on the index i used for matching and for
                            // matchedIndex refers to positions in topPeaks, not in the original
                            // spectrum.
                            IPeakList topPeaks = new MsPeakList<MsPeak>();
                            for (int i = 0; (i) < experSpectra.Count(); i++)
                            {
                                if (ListTopPeakIndex.Contains(i))
                                {
                                    IMsPeak msPeak = experSpectra[i].Clone() as IMsPeak;
                                    if (!topPeaks.Contains(msPeak))
                                    {
                                        topPeaks.Add(msPeak);
                                    }
                                }
                            }

                            // Every charge-specific m/z of every predicted fragment is tested
                            // against every top peak. A single peak can therefore match several
                            // fragments.
                            foreach (FragmentIonInformation Fc in FragmentIonCollection)
                            {
                                foreach (FragmentIonInfoDetails Fdetail in Fc.FragmentIonDetails)
                                {
                                    double newDetltaMatchWindow = 0;

                                    double matchingMass = Fdetail.FragmentIonMZ;
                                    int fragZ = Fdetail.FragmentIonZ;

                                    // The fragment tolerance follows the same rule as the
                                    // precursor window, but it is scaled by the fragment m/z in
                                    // ppm mode. For example, 20 ppm at 800.0 gives 0.016.
                                    if (matchParams.WindowTypeMSMS == E_MASSWINDOWTYPE.MMWT_ABS_MZ)
                                    {
                                        newDetltaMatchWindow = matchParams.WindowMSMS;
                                    }
                                    else if (matchingMass != 0)
                                    {
                                        newDetltaMatchWindow = matchParams.WindowMSMS / 1000000 * matchingMass;
                                    }

                                    for (int i = 0; i < topPeaks.Count(); i++)
                                    {
                                        if (topPeaks[i] == null)
                                        {
                                            continue;
                                        }

                                        IPeak iPeak;
                                        iPeak = topPeaks[i];
                                        IMsPeak msFeature = iPeak as IMsPeak;

                                        // A peak matches when its center lies within ± the window
                                        // of the fragment m/z, with both bounds included.
                                        double peakmz = (double)iPeak.CenterX;
                                        if (peakmz >= matchingMass - newDetltaMatchWindow
                                            && peakmz <= matchingMass + newDetltaMatchWindow)
                                        {
                                            // When the peak has a charge state, it must equal the
                                            // fragment charge. A peak without a charge state is
                                            // accepted on m/z alone by the else branch below.
                                            if (((IResultAttributes)msFeature).HasValue(ResultAttribute.ChargeState))
                                            {
                                                int peakChargeState = msFeature.ChargeState;

                                                if (peakChargeState == fragZ)
                                                {
                                                    // Each product ion starts as a copy built from the
                                                    // _emptyBioMatchProductIon template, then gets the
                                                    // fragment's names and terminal residues, the
                                                    // measured m/z and height, and the theoretical m/z
                                                    // and charge.
                                                    BioMatchProductIon bioMatchProductIon = new BioMatchProductIon(_emptyBioMatchProductIon);

                                                    bioMatchProductIon.ProductIonName = Fc.FragmentIonName;
                                                    bioMatchProductIon.ProductIonSequence = Fc.FragmentIonSequence;

                                                    bioMatchProductIon.AAonCTerm = Fc.AAonCTerm;
                                                    bioMatchProductIon.AAonNTerm = Fc.AAonNTerm;
                                                    bioMatchProductIon.ProductIonSequence = Fc.FragmentIonSequence;

                                                    bioMatchProductIon.ProductIonMeasuredMZ = peakmz;
                                                    bioMatchProductIon.ProductIonMeasuredAbundance = iPeak.Height;
                                                    bioMatchProductIon.ProductIonMZ = matchingMass;
                                                    bioMatchProductIon.ProductIonZ = Fdetail.FragmentIonZ;

                                                    // Every fragment–peak pair adds a product ion.
                                                    // matchedIndex records each topPeaks position once,
                                                    // however many fragments it matched, so the
                                                    // match-rate calculation counts matched peaks rather
                                                    // than pairs.
                                                    cpdMSMS.Fragments.Add(bioMatchProductIon);
                                                    if (!matchedIndex.Contains(i))
                                                    {
                                                        matchedIndex.Add(i);
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                // This is the same product-ion record as the charged
                                                // branch, built for peaks that carry no charge
                                                // state.
                                                BioMatchProductIon bioMatchProductIon = new BioMatchProductIon(_emptyBioMatchProductIon);

                                                bioMatchProductIon.ProductIonName = Fc.FragmentIonName;
                                                bioMatchProductIon.ProductIonSequence = Fc.FragmentIonSequence;

                                                bioMatchProductIon.AAonCTerm = Fc.AAonCTerm;
                                                bioMatchProductIon.AAonNTerm = Fc.AAonNTerm;
                                                bioMatchProductIon.ProductIonSequence = Fc.FragmentIonSequence;

                                                bioMatchProductIon.ProductIonMeasuredMZ = peakmz;
                                                bioMatchProductIon.ProductIonMeasuredAbundance = iPeak.Height;
                                                bioMatchProductIon.ProductIonMZ = matchingMass;
                                                bioMatchProductIon.ProductIonZ = Fdetail.FragmentIonZ;

                                                cpdMSMS.Fragments.Add(bioMatchProductIon);
                                                if (!matchedIndex.Contains(i))
                                                {
                                                    matchedIndex.Add(i);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Only scans with at least one matched fragment are scored and
                            // considered for output.
                            if (cpdMSMS.Fragments.Count > 0)
                            {
                                cpdMSMS.PrecursorZ = scanPrecursorCharge;
                                // PrecursorMZ stores the measured isolation center that was
                                // matched, not the theoretical m/z computed from the sequence.
                                cpdMSMS.PrecursorMZ = theoPrecursorMatchedMZ;
                                cpdMSMS.CollisionEnergy = digestMatchInfo.cpdMSMSSpectra[scanIndex].Description.MSDetails.CollisionEnergy;
                                cpdMSMS.FragmentorVoltage = digestMatchInfo.cpdMSMSSpectra[scanIndex].Description.MSDetails.FragmentorVoltage;

                                //calculate score
                                //
                                double matchedIonScore = 0;
                                double SPI = 0;
                                // The matched-ion score and SPI come from the top-peak list
                                // together with the matched positions in that same list. Both
                                // lists must stay in the same index space.
                                CalculateMSMSMatchRates(topPeaks, matchedIndex, out matchedIonScore, out SPI);
                                cpdMSMS.SPI = SPI;
                                cpdMSMS.MatchedIonScore = matchedIonScore;
                                #region calculate BioMSMS score
                                //For condensed peptide use weights
                                //the sum of the weights should be 1
                                double wsum = matchParams.MSMSScoreMatchedIonContribution +
                                              matchParams.MSMSScoreSPIContribution;
                                // The two contributions are normalised so that the weights sum to
                                // 1. For example, contributions 2 and 1 give weights of about
                                // 0.667 and 0.333; a matched-ion score of 0.6 and an SPI of 0.9
                                // then give 0.4 + 0.3 = 0.7. If both contributions are 0, the
                                // weights and the score become NaN, and the threshold test below
                                // is false.
                                double iw = matchParams.MSMSScoreMatchedIonContribution / wsum;
                                double sw = matchParams.MSMSScoreSPIContribution / wsum;

                                cpdMSMS.BioMSMSScore = matchedIonScore * iw + SPI * sw;
                                #endregion

                                double minMSMSScoreAllowed = matchParams.MSMSScoreThreshold;
                                //we need MSMS score bigger than our given score threshold

                                if (cpdMSMS.BioMSMSScore >= minMSMSScoreAllowed)
                                {
                                    // Only scans scoring at or above the threshold are appended to
                                    // the match's MS/MS details. A match can therefore collect one
                                    // entry per qualifying scan.
                                    digestMatchInfo.BioMatchMsMsDetails.Add(cpdMSMS);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The exception is rethrown as-is so the caller sees the original stack. The
                // finally block still writes the finish trace.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }

        /// <summary>Re-locate predicted modifications for each match based on msms matching
        /// </summary>
        /// <param name="arrArtifactMatchList">The LC/MS data collection to match against sequence</param>
        /// <param name="matchParams">match parameters such as mass tolerance</param>
        /// <param name="seqInfo">sequence information call this</param>
        /// <exception cref="System.ArgumentNullException">The input arguments are null</exception>
        private void LocatePredictModsByMSMSMatch(
            ref DigestMatchInformationCollection arrArtifactMatchList,
            MatchParameters matchParams,
            SequenceInformation seqInfo)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                //Parameter checkings
                //
                if (arrArtifactMatchList == null || matchParams == null)
                {
                    // Both the match list and the parameters must be non-null. seqInfo is not
                    // checked here and is read only when a "$" position is met.
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - LocatePredictModsByMSMSMatch input argument is null");
                    throw new ArgumentNullException("Error - LocatePredictModsByMSMSMatch input argument is null");
                }

                int iTotalCount = arrArtifactMatchList.Count;

                //Initialize collections 
                //
                DigestMatchInformationCollection newDigestMatchCollection = new DigestMatchInformationCollection();
                DigestMatchInformationCollection removedDigestMatchInformation = new DigestMatchInformationCollection();
                IChemDataDictionary dataDict = _dataDictionary;

                //Re-locating mods for each of the matching item
                //
                foreach (DigestMatchInformation digestMatchInfo in arrArtifactMatchList)
                {
                    // Matches without MS/MS spectra are left in the list unchanged.
                    if (digestMatchInfo.cpdMSMSSpectra == null)
                    {
                        continue;
                    }

                    int chainCount = digestMatchInfo.Locations.Count;
                    // Matches with links are not re-located. They stay in the list as they are.
                    if (digestMatchInfo.Links.Count > 0)
                    {
                        Trace.WriteLineIf(ts.TraceError, "Error - LocatePredictModsByMSMSMatch not support links for MSMS sequence matching.");
                        continue;
                    }

                    bool isNTerm = false;
                    bool isCTerm = false;

                    // Only the first location is used to re-locate modifications, so every match
                    // reaching this point must have at least one location.
                    string subSequence = digestMatchInfo.Locations[0].SubSequence;

                    SequenceModificationCollection artifactModCollection = digestMatchInfo.PredictedModificationCollection;

                    int artifactModCount = artifactModCollection.Count;

                    // The size of newDigestMatchCollection is recorded before expansion, so the
                    // test after this block can tell whether this match produced any new variants.
                    int newMatchCountBefore = newDigestMatchCollection.Count;
                    // Only matches with predicted modifications are expanded. A match without any
                    // keeps its place in the list.
                    if (artifactModCount > 0)
                    {
                        MSMSPredictedModification[] predictMods = new MSMSPredictedModification[artifactModCount];
                        for (int modIdx = 0; modIdx < artifactModCount; modIdx++)
                        {
                            SequenceModification predictMod = artifactModCollection[modIdx];
                            // Each predicted modification's specificity string from the dictionary
                            // is turned into a character array. Together with the modification
                            // name, this lets the assigner decide where that modification may sit.
                            char[] modSpecificity = dataDict.GetModification(
                                predictMod.ModificationName).ModificationSpecificity.ToCharArray();

                            predictMods[modIdx] = new MSMSPredictedModification(predictMod.ModificationName, modSpecificity);
                        }

                        // These are 0-based offsets within the peptide of the residues already
                        // carrying a listed modification. They are passed to the assigner together
                        // with the terminal flags.
                        List<short> variablePositions = new List<short>();

                        foreach (SequenceModification varMod in digestMatchInfo.Modifications)
                        {
                            // A chain is identified by the first character of its name, and
                            // modification positions use the same leading character.
                            String chainName = digestMatchInfo.Locations[0].ChainName.Substring(0, 1);

                            #region for either modification collection
                            String varModPosition = varMod.ModificationPosition;
                            // A position string is a chain character followed by a residue number,
                            // or by "^" for the N-terminus or "$" for the C-terminus. For example,
                            // "A15" gives chain "A" and position "15".
                            String modChainName = varModPosition.Substring(0, 1);
                            varModPosition = varModPosition.Substring(1);

                            if (chainName != modChainName)
                            {
                                continue;
                            }

                            if ((varModPosition != "$") && (varModPosition != "^"))
                            {
                                // The residue number is absolute within the chain. Subtracting the
                                // peptide start gives the 0-based offset: "A15" with a start of 12
                                // gives 3. Offsets below 0 are dropped, but offsets past the
                                // peptide end are not filtered here.
                                int vIndex = Convert.ToInt32(varModPosition);
                                short cIndex = (short)(vIndex - digestMatchInfo.Locations[0].SeqStartPosition);

                                if (cIndex >= 0)
                                {
                                    variablePositions.Add(cIndex);
                                }
                            }
                            else if ((varModPosition == "^") && (digestMatchInfo.Locations[0].SeqStartPosition == 1))
                            {
                                //prediction from changing existing mods
                                //can only be in place 
                                isNTerm = true;
                            }
                            else if (varModPosition == "$")
                            {
                                //prediction from changing existing mods only
                                //can only be in its place

                                int seqEndPosition = 0;
                                // The chain length is found from seqInfo by matching the first
                                // character of the chain name. A "$" modification sets isCTerm
                                // only when the peptide ends at that length. If no chain matches,
                                // seqEndPosition stays 0 and the flag is not set.
                                for (int i = 0; i < seqInfo.Chains.Length; i++)
                                {
                                    if (seqInfo.Chains[i].Substring(0, 1) == chainName)
                                    {
                                        seqEndPosition = seqInfo.Sequences[i].Length;
                                        break;
                                    }
                                }

                                if (seqEndPosition != 0
                                    && digestMatchInfo.Locations[0].SeqEndPosition == seqEndPosition)
                                {
                                    isCTerm = true;
                                }
                            }

                            #endregion
                        }

                        // The assigner returns a list of assignments. Each one is a list with one
                        // short per predicted modification, in the same order as predictMods. As
                        // the conversion below shows, -1 means N-terminus, -2 means C-terminus,
                        // and any other value is a 0-based offset within the peptide.
                        ModificationAssigner ma = new ModificationAssigner(predictMods);

                        IList<IList<short>> allAssignments = ma.GetAssignments(
                            subSequence.ToCharArray(),
                            variablePositions,
                            isNTerm,
                            isCTerm);

                        // Each assignment becomes a separate new match built as a copy of the
                        // original. One match with three possible placements yields three new
                        // matches.
                        for (int assignmentsIdx = 0; assignmentsIdx < allAssignments.Count; assignmentsIdx++)
                        {
                            IList<short> modAssignment = allAssignments[assignmentsIdx];
                            DigestMatchInformation newDigestMatchInformation = new DigestMatchInformation();

                            #region building new match from peptide match to artifact match

                            //new DigestMatchInformation
                            //
                            foreach (DigestSeqLocation location in digestMatchInfo.Locations)
                            {
                                // Locations, modifications, links and MS/MS details are rebuilt as
                                // new objects with their values copied. Later changes to a variant
                                // therefore do not reach these parts of the original or of the
                                // other variants.
                                DigestSeqLocation tempLocation = new DigestSeqLocation();
                                tempLocation.ChainName = location.ChainName;
                                tempLocation.MissCleavage = location.MissCleavage;
                                tempLocation.SeqEndPosition = location.SeqEndPosition;
                                tempLocation.SeqStartPosition = location.SeqStartPosition;
                                tempLocation.SubSequence = location.SubSequence;
                                newDigestMatchInformation.Locations.Add(tempLocation);
                            }

                            //
                            //copy fixed mods
                            //
                            foreach (SequenceModification seqMod in digestMatchInfo.Modifications)
                            {
                                SequenceModification modTemp = new SequenceModification();
                                modTemp.ModificationName = seqMod.ModificationName;
                                modTemp.ModificationPosition = seqMod.ModificationPosition;
                                modTemp.IsVariableModification = seqMod.IsVariableModification;
                                newDigestMatchInformation.Modifications.Add(modTemp);
                            }

                            foreach (SequenceLinks cpdLinks in digestMatchInfo.Links)
                            {
                                SequenceLinks cpdLinksTemp = new SequenceLinks();
                                cpdLinksTemp.LinkName = cpdLinks.LinkName;
                                cpdLinksTemp.LinkStartPosition = cpdLinks.LinkStartPosition;
                                cpdLinksTemp.LinkEndPosition = cpdLinks.LinkEndPosition;
                                newDigestMatchInformation.Links.Add(cpdLinksTemp);
                            }

                            // The MS/MS details found by the earlier matching pass are carried
                            // over field by field, including each product ion, which starts from
                            // the same empty template.
                            foreach (BioMatchMsMsDetails detail in digestMatchInfo.BioMatchMsMsDetails)
                            {
                                BioMatchMsMsDetails detailTemp = new BioMatchMsMsDetails();
                                detailTemp.BioMSMSScore = detail.BioMSMSScore;
                                detailTemp.MatchedIonScore = detail.MatchedIonScore;
                                detailTemp.SPI = detail.SPI;
                                detailTemp.BIonCount = detail.BIonCount;
                                detailTemp.CollisionEnergy = detail.CollisionEnergy;
                                detailTemp.FragmentorVoltage = detail.FragmentorVoltage;
                                detailTemp.PrecursorMZ = detail.PrecursorMZ;
                                detailTemp.PrecursorTargetedMZ = detail.PrecursorTargetedMZ;
                                detailTemp.PrecursorZ = detail.PrecursorZ;
                                detailTemp.YIonCount = detail.YIonCount;

                                foreach (BioMatchProductIon newFragment in detail.Fragments)
                                {
                                    BioMatchProductIon productTemp = new BioMatchProductIon(_emptyBioMatchProductIon);

                                    productTemp.AAonCTerm = newFragment.AAonCTerm;
                                    productTemp.AAonNTerm = newFragment.AAonNTerm;
                                    productTemp.ProductIonMeasuredAbundance = newFragment.ProductIonMeasuredAbundance;
                                    productTemp.ProductIonMeasuredMZ = newFragment.ProductIonMeasuredMZ;
                                    productTemp.ProductIonMZ = newFragment.ProductIonMZ;
                                    productTemp.ProductIonName = newFragment.ProductIonName;
                                    productTemp.ProductIonSequence = newFragment.ProductIonSequence;
                                    productTemp.ProductIonZ = newFragment.ProductIonZ;

                                    detailTemp.Fragments.Add(productTemp);
                                }

                                newDigestMatchInformation.BioMatchMsMsDetails.Add(detailTemp);
                            }

                            newDigestMatchInformation.AreaAbundance = digestMatchInfo.AreaAbundance;
                            // The spectra collection is assigned, not rebuilt, so all variants of
                            // a match refer to the same cpdMSMSSpectra instance.
                            newDigestMatchInformation.cpdMSMSSpectra = digestMatchInfo.cpdMSMSSpectra;
                            newDigestMatchInformation.Description = digestMatchInfo.Description;
                            newDigestMatchInformation.DeltaPPM = digestMatchInfo.DeltaPPM;
                            newDigestMatchInformation.EnzymeName = digestMatchInfo.EnzymeName;
                            newDigestMatchInformation.MeasuredMass = digestMatchInfo.MeasuredMass;
                            newDigestMatchInformation.RetentionTime = digestMatchInfo.RetentionTime;
                            newDigestMatchInformation.RetentionTimePeakWidth = digestMatchInfo.RetentionTimePeakWidth;
                            newDigestMatchInformation.TheoreticalMass = digestMatchInfo.TheoreticalMass;
                            // The variant's PredictedModification starts from the original's
                            // value. The line further below then appends each new position string
                            // to it with no separator, e.g. "A^" then "A17" add "A^A17".
                            newDigestMatchInformation.PredictedModification = digestMatchInfo.PredictedModification;

                            //copy the predicted mods, then change the name and pos.
                            newDigestMatchInformation.PredictedModificationCollection = new SequenceModificationCollection();

                            // Names and the variable flag are copied here. Positions are left
                            // unset because they are filled from the assignment below.
                            foreach (SequenceModification seqMod in digestMatchInfo.PredictedModificationCollection)
                            {
                                SequenceModification modTemp = new SequenceModification();
                                modTemp.ModificationName = seqMod.ModificationName;
                                modTemp.IsVariableModification = seqMod.IsVariableModification;
                                newDigestMatchInformation.PredictedModificationCollection.Add(modTemp);
                            }

                            for (int mIdx = 0; mIdx < artifactModCount; mIdx++)
                            {
                                newDigestMatchInformation.PredictedModificationCollection[mIdx].ModificationName
                                    = digestMatchInfo.PredictedModificationCollection[mIdx].ModificationName;

                                //change the new modification position according to the index* --as Position Index
                                String modChainName = newDigestMatchInformation.Locations[0].ChainName.Substring(0, 1);
                                String modPosition = string.Empty;
                                // -1 marks the N-terminus and is written as the chain character
                                // followed by "^".
                                if (modAssignment[mIdx] == -1)
                                {
                                    modPosition = modChainName + "^";
                                }
                                else if (modAssignment[mIdx] == -2)
                                {
                                    // -2 marks the C-terminus and is written as the chain
                                    // character followed by "$".
                                    modPosition = modChainName + "$";
                                }
                                else
                                {
                                    // A plain offset is turned back into an absolute residue
                                    // number, reversing the subtraction done when the existing
                                    // positions were read. Offset 3 with a start of 12 gives
                                    // "A15".
                                    int vIndex = modAssignment[mIdx] + newDigestMatchInformation.Locations[0].SeqStartPosition;
                                    modPosition = modChainName + vIndex.ToString();
                                }

                                newDigestMatchInformation.PredictedModificationCollection[mIdx].ModificationPosition = modPosition;
                                newDigestMatchInformation.PredictedModification +=
                                    newDigestMatchInformation.PredictedModificationCollection[mIdx].ModificationPosition;
                            }

                            // The variant is collected separately instead of being added to
                            // arrArtifactMatchList while that list is being enumerated.
                            newDigestMatchCollection.Add(newDigestMatchInformation);
                            #endregion
                        }
                    }

                    // The original match is scheduled for removal only if it produced at least one
                    // variant. If the assigner returned no assignments, the original stays in the
                    // list.
                    if (newDigestMatchCollection.Count > newMatchCountBefore)
                    {
                        removedDigestMatchInformation.Add(digestMatchInfo);
                    }
                }

                //re-assign old match to new matches
                //
                foreach (DigestMatchInformation deletePeptideMatch in removedDigestMatchInformation)
                {
                    // Removals and additions run only after the enumeration above has finished, so
                    // the caller's list is not changed while it is being iterated. The result is
                    // that each expanded original is replaced by its variants.
                    if (arrArtifactMatchList.Contains(deletePeptideMatch))
                    {
                        arrArtifactMatchList.Remove(deletePeptideMatch);
                    }
                }

                foreach (DigestMatchInformation newPeptideMatch in newDigestMatchCollection)
                {
                    // New matches are appended at the end of the list rather than at the position
                    // of the match they replace.
                    if (!arrArtifactMatchList.Contains(newPeptideMatch))
                    {
                        arrArtifactMatchList.Add(newPeptideMatch);
                    }
                }
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, and the finally block writes the finish
                // trace on every exit.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion
    }

    #endregion
}
