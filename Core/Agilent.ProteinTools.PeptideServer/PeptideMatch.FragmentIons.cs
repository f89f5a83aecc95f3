/*
 * Predicts MS/MS fragment ions for a peptide: it builds prefix (b) and suffix (y) ions with their
 * neutral masses, adds water and ammonia losses, then expands each ion into charge states with m/z
 * values. The digest entry point takes one digest match and also asks for immonium ions; the other
 * entry point loops over sequences and precursor charges and can write the result to a CSV file.
 * Both entry points fill a working SequenceInformation, get the precursor mass from
 * ComputeAllSequenceInfo, compute the b masses as a running sum, and derive each y mass as the
 * precursor mass minus the complementary b mass. The data dictionary supplies every formula, amino
 * acid and modification mass, and all helpers edit the shared output collection through ref.
 */
namespace Agilent.ProteinTools.PeptideServer
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Agilent.MassSpectrometry.DataAnalysis;
    using Agilent.ProteinTools.DataDictionary_Sequence;

    public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
    {
        /// <summary>
        /// Get Predicted fragment ions
        /// </summary>
        /// <param name="digestMatchInfo">DigestMatchInformation</param>
        /// <param name="precursorCharge">
        /// int arrPrecursorCharge
        /// </param>
        /// <param name="arrFragmentIonInfo">
        /// ref int[] arrFragmentIonInfo
        /// </param>
        public void GetPredictedMSMSFragmentIonsForProteinDigest(DigestMatchInformation digestMatchInfo,
                                                                 int precursorCharge,
                                                                 out FragmentIonInformationCollection arrFragmentIonInfo)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The out collection is created before the null check, so it is already assigned when
            // the exception is thrown.
            arrFragmentIonInfo = new FragmentIonInformationCollection();
            if (digestMatchInfo == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "digestMatchInfo is null");
                throw new ArgumentNullException("GetPredictedMSMSFragmentIonsForProteinDigest input object is null or empty");
            }

            try
            {
                // Set below to the hydrogen monoisotopic mass minus ELECTRONMASS, and passed to
                // the charge and immonium helpers as the adduct mass.
                double dProtonMass = 0;

                PrecursorIonInformation precursorIon = new PrecursorIonInformation();
                precursorIon.PrecursorZ = precursorCharge;

                // Each digest location becomes one chain name and one subsequence in the working
                // sequence, with both arrays in the same order.
                int iChainCount = digestMatchInfo.Locations.Count;
                SequenceInformation seqTmpSeqInfo = new SequenceInformation();
                seqTmpSeqInfo.Chains = new string[iChainCount];
                seqTmpSeqInfo.Sequences = new string[iChainCount];

                for (int i = 0; i < iChainCount; i++)
                {
                    seqTmpSeqInfo.Chains[i] = digestMatchInfo.Locations[i].ChainName;
                    seqTmpSeqInfo.Sequences[i] = digestMatchInfo.Locations[i].SubSequence;
                }

                // Observed and predicted modifications are merged into one list, so the position
                // searches below see both kinds; where two share a position, the first one added
                // wins.
                foreach (SequenceModification modification in digestMatchInfo.Modifications)
                {
                    seqTmpSeqInfo.Modifications.Add(modification);
                }

                foreach (SequenceModification modification in digestMatchInfo.PredictedModificationCollection)
                {
                    seqTmpSeqInfo.Modifications.Add(modification);
                }

                // Only the first location's subsequence is fragmented. With no locations, this
                // array index throws.
                precursorIon.Sequence = seqTmpSeqInfo.Sequences[0];

                string seqFormula;
                double seqMonoMass;
                double seqAvgMass;
                double semiSeqMonoMass;
                // Only the monoisotopic mass is used further on; it becomes the precursor neutral
                // mass that every y ion is measured against.
                ComputeAllSequenceInfo(seqTmpSeqInfo, out seqFormula, out seqMonoMass, out seqAvgMass, out semiSeqMonoMass);
                seqTmpSeqInfo.SequenceMonoMass = seqMonoMass;
                seqTmpSeqInfo.SequenceAvgMass = seqAvgMass;
                seqTmpSeqInfo.SequenceFormula = seqFormula;
                
                precursorIon.PrecursorMonoMass = seqTmpSeqInfo.SequenceMonoMass;

                string chProtonFormula = "H";
                double protonMonoMass;
                double protonAvgMass;
                double protonIonMonoMass;

                _dataDictionary.GetFormulaMass(chProtonFormula, out protonMonoMass, out protonAvgMass, out protonIonMonoMass); // Get properties from data dictionary
                // The precursor m/z below is computed with the full hydrogen mass, while this
                // electron-corrected value is used only by the later helpers.
                dProtonMass = protonMonoMass - ELECTRONMASS;

                //compute the mz on precursor
                if (precursorCharge != 0)
                {
                    // The m/z is (M + z·H)/|z|. For example, M = 1000.0 and z = 2 gives (1000.0 +
                    // 2·1.0078)/2 ≈ 501.01. A negative z subtracts hydrogens and still divides by
                    // a positive number.
                    precursorIon.PrecursorMZ = ((precursorIon.PrecursorMonoMass + precursorCharge * protonMonoMass) / (Math.Abs(precursorCharge)));
                }
                else
                {
                    // A charge of zero leaves the m/z equal to the neutral mass, and
                    // GetFragmentIonInfoDetails later adds no charge states for such ions.
                    precursorIon.PrecursorMZ = precursorIon.PrecursorMonoMass;
                }

                FragmentIonInformationCollection fragmentIonInfoColllect = new FragmentIonInformationCollection();
                string strbIons = "b";
                string stryIons = "y";

                string strPeptideSequence = precursorIon.Sequence;
                int length = strPeptideSequence.Length;
                // Entry k holds the neutral mass of ion b(k+1), so a sequence of length n gives
                // n−1 cleavage sites. A one-residue sequence yields no ions, and an empty one
                // makes the array size negative, which throws.
                double[] dfragmentMass = new double[length - 1];

                #region b- ions

                // Ion b(i+1) covers residues 0..i. Its mass grows by one residue per step, and the
                // last residue is never added here.
                for (int i = 0; i < length - 1; i++)
                {
                    FragmentIonInformation fii = new FragmentIonInformation();
                    int x1 = i + 1;
                    fii.FragmentIonName = strbIons + x1.ToString();
                    fii.FragmentIonSequence = strPeptideSequence.Substring(0, i + 1);
                    // AAonNTerm and AAonCTerm are the two residues on either side of the cleavage
                    // bond: the last residue of the b fragment and the one after it.
                    fii.AAonNTerm = strPeptideSequence.Substring(i, 1);
                    fii.AAonCTerm = strPeptideSequence.Substring(i + 1, 1);

                    string aaChar = fii.AAonNTerm;
                    AminoAcid aa = (AminoAcid)_dataDictionary.GetAminoAcid(aaChar);
                    double aaMonoMass = 0;
                    double aaAvgMass = 0;
                    double aaMonoMassis = 0;
                    _dataDictionary.GetFormulaMass(aa.AminoAcidFormula, out aaMonoMass, out aaAvgMass, out aaMonoMassis); // Get properties from data dictionary

                    double deltaM = 0;
                    string modificationMomen = "";

                    int moPostion = i + 1;
                    string positionM = moPostion.ToString();

                    // Only the first character of the first location's chain name is compared, so
                    // modifications placed on other chains never add mass here.
                    string chainId = digestMatchInfo.Locations[0].ChainName.Substring(0, 1);
                    foreach (SequenceModification modification in seqTmpSeqInfo.Modifications)
                    {
                        // ModificationPosition is read as one chain character followed by either a
                        // 1-based residue number or the terminal markers "^" or "$". A suffix that
                        // is none of these makes Convert.ToInt32 throw.
                        string chainTem = modification.ModificationPosition.Substring(0, 1);
                        string modificationPosition = modification.ModificationPosition.Substring(1);
                        int modificationPositonInt = 0;
                        // Terminal markers keep the position at 0, so they cannot match any
                        // residue step unless the digest starts at position 1 or below.
                        if (modificationPosition != "^" && modificationPosition != "$")
                        {
                            modificationPositonInt = Convert.ToInt32(modificationPosition);
                        }

                        int startPostion = digestMatchInfo.Locations[0].SeqStartPosition;
                        // Turns the protein position into a 1-based position inside the digest.
                        // For example, "A25" on a digest starting at 23 gives 25 − 23 + 1 = 3,
                        // which matches the b3 step (i = 2).
                        int seqPostion = modificationPositonInt - startPostion + 1;

                        // The comparison is made on the decimal strings. The first modification
                        // that matches supplies the only delta mass for this residue.
                        if (chainTem == chainId && seqPostion.ToString() == positionM)
                        {
                            modificationMomen = modification.ModificationName;
                            break;
                        }
                    }

                    if (modificationMomen != "")
                    {
                        Modification mo = (Modification)_dataDictionary.GetModification(modificationMomen);
                        deltaM = mo.ModificationDeltaMass;
                    }

                    // Only b1 carries the terminal terms. These are the formula mass of the "^"
                    // entry, any "^" modification, and minus one hydrogen.
                    if (i == 0)
                    {
                        string ntermChar = "^";
                        AminoAcid ntermAa = (AminoAcid)_dataDictionary.GetAminoAcid(ntermChar);
                        double ntermMonoMass = 0;
                        double ntermAvgMass = 0;
                        double ntermMonoMassis = 0;
                        _dataDictionary.GetFormulaMass(ntermAa.AminoAcidFormula, out ntermMonoMass, out ntermAvgMass, out ntermMonoMassis); // Get properties from data dictionary

                        double modM = 0;
                        string modiMomen = "";
                        string strP = ntermChar;
                        // This terminal search does not check the chain; the first modification
                        // with a "^" suffix on any chain is used.
                        foreach (SequenceModification modification in seqTmpSeqInfo.Modifications)
                        {
                            string mpStr = modification.ModificationPosition.Substring(1);
                            if (mpStr == strP)
                            {
                                modiMomen = modification.ModificationName;
                                break;
                            }
                        }

                        if (modiMomen != "")
                        {
                            Modification mo = (Modification)_dataDictionary.GetModification(modiMomen);
                            modM = mo.ModificationDeltaMass;
                        }

                        string chH = "H";
                        double chHMonoMass = 0;
                        double chHAvgMass = 0;
                        double chHMonoMassis = 0;
                        _dataDictionary.GetFormulaMass(chH, out chHMonoMass, out chHAvgMass, out chHMonoMassis); // Get properties from data dictionary

                        // b1 mass = residue + residue modification + N-terminal group + N-terminal
                        // modification − H.
                        dfragmentMass[i] = aaMonoMass + deltaM + ntermMonoMass + modM - chHMonoMass;
                    }
                    else
                    {
                        // Running sum: b(i+1) = b(i) + residue i + its modification delta.
                        dfragmentMass[i] = dfragmentMass[i - 1] + aaMonoMass + deltaM;
                    }

                    // Each ion gets its own copy of the precursor fields rather than a shared
                    // object.
                    fii.FragmentIonMass = dfragmentMass[i];

                    fii.precursorIon.SequenceName = precursorIon.SequenceName;
                    fii.precursorIon.Sequence = precursorIon.Sequence;
                    fii.precursorIon.PrecursorMonoMass = precursorIon.PrecursorMonoMass;
                    fii.precursorIon.PrecursorZ = precursorIon.PrecursorZ;
                    fii.precursorIon.PrecursorMZ = precursorIon.PrecursorMZ;
                    fragmentIonInfoColllect.Add(fii);
                }

                #endregion

                #region y- ions

                // Ion y(i+1) is the suffix of the last i+1 residues, paired with the b ion that
                // covers the rest of the sequence.
                for (int i = 0; i < length - 1; i++)
                {
                    FragmentIonInformation fii = new FragmentIonInformation();
                    int x1 = i + 1;
                    fii.FragmentIonName = stryIons + x1.ToString();
                    // Substring with a single argument runs to the end of the string, so this is
                    // the last x1 residues.
                    fii.FragmentIonSequence = strPeptideSequence.Substring(length - x1); // substr(strt position of occurance,length)
                    // Again the residues on either side of the bond: the one just before the
                    // suffix, then the first residue of the suffix.
                    fii.AAonNTerm = strPeptideSequence.Substring(length - x1 - 1, 1);
                    fii.AAonCTerm = strPeptideSequence.Substring(length - x1, 1);
                    // y(i+1) = precursor mass − b(n−i−1), where index n−i−2 picks that b ion. For
                    // "PEPTK" (n = 5), y1 uses dfragmentMass[3] (b4) and y4 uses dfragmentMass[0]
                    // (b1).
                    fii.FragmentIonMass = precursorIon.PrecursorMonoMass - dfragmentMass[length - i - 1 - 1];

                    fii.precursorIon.SequenceName = precursorIon.SequenceName;
                    fii.precursorIon.Sequence = precursorIon.Sequence;
                    fii.precursorIon.PrecursorMonoMass = precursorIon.PrecursorMonoMass;
                    fii.precursorIon.PrecursorZ = precursorIon.PrecursorZ;
                    fii.precursorIon.PrecursorMZ = precursorIon.PrecursorMZ;

                    fragmentIonInfoColllect.Add(fii);
                }

                #endregion

                // All b ions come first and then all y ions. Any ion that Contains reports as
                // already present is skipped.
                foreach (FragmentIonInformation fii in fragmentIonInfoColllect)
                {
                    if (!arrFragmentIonInfo.Contains(fii))
                    {
                        arrFragmentIonInfo.Add(fii);
                    }
                }

                // Neutral losses are added before charge expansion, so the loss copies also pass
                // through GetFragmentIonInfoDetails and get their own charge states.
                GetFragmentIonNeutralLoss(ref arrFragmentIonInfo);
                GetFragmentIonInfoDetails(dProtonMass, ref arrFragmentIonInfo);
                // The immonium step is only in this digest entry point, and it receives the
                // precursor and the adduct mass.
                GetFragmentImmoniumIons(precursorIon, dProtonMass, ref arrFragmentIonInfo);
            }
            catch
            {
                // Rethrows unchanged; the finally block writes the finish trace on both the normal
                // and the failing path.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Get Predicted fragment ions
        /// </summary>
        /// <param name="arrSeqInfo">
        /// SequenceInformationCollection
        /// </param>
        /// <param name="arrPrecursorCharge">
        /// int arrPrecursorCharge
        /// </param>
        /// <param name="fragmentIonExportFileLocation">
        /// FragmentIon Save File Location
        /// </param>
        /// <param name="arrFragmentIonInfo">
        /// ref int[] arrFragmentIonInfo
        /// </param>
        public void GetPredictedFragmentIons(SequenceInformationCollection arrSeqInfo, int[] arrPrecursorCharge, string fragmentIonExportFileLocation, out FragmentIonInformationCollection arrFragmentIonInfo)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            arrFragmentIonInfo = new FragmentIonInformationCollection();

            // All three arguments must be non-null. An empty export path is allowed and only skips
            // the CSV export.
            if (arrSeqInfo == null || arrPrecursorCharge == null || fragmentIonExportFileLocation == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "arrSeqInfo or arrPrecursorCharge or fragmentIonExportFileLocation is null");
                throw new ArgumentNullException("GetPredictedFragmentIons input object is null or empty");
            }

            try
            {
                double dProtonMass = 0;
                // Each pair of sequence and charge is fragmented separately. Ions from every pair
                // are merged into one output, with Contains skipping repeats.
                foreach (SequenceInformation seqInfo in arrSeqInfo)
                {
                    foreach (int precursoCharge in arrPrecursorCharge)
                    {
                        PrecursorIonInformation precursorIon = new PrecursorIonInformation();
                        precursorIon.PrecursorZ = precursoCharge;

                        SequenceInformation seqTmpSeqInfo = new SequenceInformation();
                        seqTmpSeqInfo.SequenceName = seqInfo.SequenceName;

                        // Every sequence is treated as a single chain named "A:Chain A", and only
                        // its first sequence string is fragmented.
                        seqTmpSeqInfo.Chains = new string[1];
                        seqTmpSeqInfo.Chains[0] = "A:Chain A";
                        seqTmpSeqInfo.SequenceType = E_SEQUENCE_TYPE.EST_PROTEIN;

                        seqTmpSeqInfo.Sequences = new string[1];
                        seqTmpSeqInfo.Sequences[0] = seqInfo.Sequences[0];

                        // Only modifications whose position starts with 'A' are kept, which
                        // matches the single chain built above.
                        foreach (SequenceModification modification in seqInfo.Modifications)
                        {
                            string chainId = modification.ModificationPosition.Substring(0, 1);

                            if (chainId == "A")
                            {
                                seqTmpSeqInfo.Modifications.Add(modification);
                            }
                        }

                        precursorIon.SequenceName = seqTmpSeqInfo.SequenceName;
                        precursorIon.Sequence = seqTmpSeqInfo.Sequences[0];

                        string seqFormula;
                        double seqMonoMass;
                        double seqAvgMass;
                        double semiSeqMonoMass;
                        ComputeAllSequenceInfo(seqTmpSeqInfo, out seqFormula, out seqMonoMass, out seqAvgMass, out semiSeqMonoMass);
                        seqTmpSeqInfo.SequenceMonoMass = seqMonoMass;
                        seqTmpSeqInfo.SequenceAvgMass = seqAvgMass;
                        seqTmpSeqInfo.SequenceFormula = seqFormula;

                        precursorIon.PrecursorMonoMass = seqTmpSeqInfo.SequenceMonoMass;

                        string chProtonFormula = "H";
                        double protonMonoMass;
                        double protonAvgMass;
                        double protonIonMonoMass;

                        _dataDictionary.GetFormulaMass(chProtonFormula, out protonMonoMass, out protonAvgMass, out protonIonMonoMass); // Get properties from data dictionary
                        // This value is the same on every pass. The one left after the loops is
                        // passed to the charge step; with no sequences or charges it stays 0.
                        dProtonMass = protonMonoMass - ELECTRONMASS;

                        //compute the mz on precursor
                        precursorIon.PrecursorMZ = ((precursorIon.PrecursorMonoMass + precursoCharge * protonMonoMass) / (Math.Abs(precursoCharge)));

                        FragmentIonInformationCollection fragmentIonInfoColllect = new FragmentIonInformationCollection();
                        string strbIons = "b";
                        string stryIons = "y";

                        string strPeptideSequence = precursorIon.Sequence;
                        int length = strPeptideSequence.Length;
                        // Same layout as in the digest method: entry k is the neutral mass of
                        // b(k+1), and the sequence needs at least two residues to give any ion.
                        double[] dfragmentMass = new double[length - 1];

                        #region b- ions

                        for (int i = 0; i < length - 1; i++)
                        {
                            FragmentIonInformation fii = new FragmentIonInformation();
                            int x1 = i + 1;
                            fii.FragmentIonName = strbIons + x1.ToString();
                            fii.FragmentIonSequence = strPeptideSequence.Substring(0, i + 1);
                            fii.AAonNTerm = strPeptideSequence.Substring(i, 1);
                            fii.AAonCTerm = strPeptideSequence.Substring(i + 1, 1);

                            string aaChar = fii.AAonNTerm;
                            AminoAcid aa = (AminoAcid)_dataDictionary.GetAminoAcid(aaChar);
                            double aaMonoMass = 0;
                            double aaAvgMass = 0;
                            double aaMonoMassis = 0;
                            _dataDictionary.GetFormulaMass(aa.AminoAcidFormula, out aaMonoMass, out aaAvgMass, out aaMonoMassis); // Get properties from data dictionary

                            double deltaM = 0;
                            string modificationMomen = "";

                            int moPostion = i + 1;
                            string positionM = moPostion.ToString();
                            // Positions here are compared directly as 1-based residue numbers in
                            // the sequence, with no start offset. For example, "A3" matches the b3
                            // step (i = 2).
                            foreach (SequenceModification modification in seqTmpSeqInfo.Modifications)
                            {
                                string mpStr = modification.ModificationPosition.Substring(1);
                                // A "^" suffix never equals a number string, so N-terminal
                                // modifications are picked up only in the b1 block below.
                                if (mpStr == positionM)
                                {
                                    modificationMomen = modification.ModificationName;
                                    break;
                                }
                            }

                            if (modificationMomen != "")
                            {
                                Modification mo = (Modification)_dataDictionary.GetModification(modificationMomen);
                                deltaM = mo.ModificationDeltaMass;
                            }

                            if (i == 0)
                            {
                                string ntermChar = "^";
                                AminoAcid ntermAa = (AminoAcid)_dataDictionary.GetAminoAcid(ntermChar);
                                double ntermMonoMass = 0;
                                double ntermAvgMass = 0;
                                double ntermMonoMassis = 0;
                                _dataDictionary.GetFormulaMass(ntermAa.AminoAcidFormula, out ntermMonoMass, out ntermAvgMass, out ntermMonoMassis); // Get properties from data dictionary

                                double modM = 0;
                                string modiMomen = "";
                                string strP = ntermChar;
                                foreach (SequenceModification modification in seqTmpSeqInfo.Modifications)
                                {
                                    string mpStr = modification.ModificationPosition.Substring(1);
                                    if (mpStr == strP)
                                    {
                                        modiMomen = modification.ModificationName;
                                        break;
                                    }
                                }

                                if (modiMomen != "")
                                {
                                    Modification mo = (Modification)_dataDictionary.GetModification(modiMomen);
                                    modM = mo.ModificationDeltaMass;
                                }

                                string chH = "H";
                                double chHMonoMass = 0;
                                double chHAvgMass = 0;
                                double chHMonoMassis = 0;
                                _dataDictionary.GetFormulaMass(chH, out chHMonoMass, out chHAvgMass, out chHMonoMassis); // Get properties from data dictionary

                                // b1 mass = residue + residue modification + N-terminal group +
                                // N-terminal modification − H, the same as in the digest method.
                                dfragmentMass[i] = aaMonoMass + deltaM + ntermMonoMass + modM - chHMonoMass;
                            }
                            else
                            {
                                // Running sum of residue and modification masses, so each b mass
                                // includes every earlier residue.
                                dfragmentMass[i] = dfragmentMass[i - 1] + aaMonoMass + deltaM;
                            }

                            fii.FragmentIonMass = dfragmentMass[i];

                            fii.precursorIon.SequenceName = precursorIon.SequenceName;
                            fii.precursorIon.Sequence = precursorIon.Sequence;
                            fii.precursorIon.PrecursorMonoMass = precursorIon.PrecursorMonoMass;
                            fii.precursorIon.PrecursorZ = precursorIon.PrecursorZ;
                            fii.precursorIon.PrecursorMZ = precursorIon.PrecursorMZ;

                            fragmentIonInfoColllect.Add(fii);
                        }

                        #endregion

                        #region y- ions

                        for (int i = 0; i < length - 1; i++)
                        {
                            FragmentIonInformation fii = new FragmentIonInformation();
                            int x1 = i + 1;
                            fii.FragmentIonName = stryIons + x1.ToString();
                            fii.FragmentIonSequence = strPeptideSequence.Substring(length - x1); // substr(strt position of occurance,length)
                            fii.AAonNTerm = strPeptideSequence.Substring(length - x1 - 1, 1);
                            fii.AAonCTerm = strPeptideSequence.Substring(length - x1, 1);
                            // y mass = precursor mass − complementary b mass, with the same
                            // indexing as in the digest method.
                            fii.FragmentIonMass = precursorIon.PrecursorMonoMass - dfragmentMass[length - i - 1 - 1];

                            fii.precursorIon.SequenceName = precursorIon.SequenceName;
                            fii.precursorIon.Sequence = precursorIon.Sequence;
                            fii.precursorIon.PrecursorMonoMass = precursorIon.PrecursorMonoMass;
                            fii.precursorIon.PrecursorZ = precursorIon.PrecursorZ;
                            fii.precursorIon.PrecursorMZ = precursorIon.PrecursorMZ;

                            fragmentIonInfoColllect.Add(fii);
                        }

                        #endregion
                        // Merges this pair's b and y ions into the shared output, skipping those
                        // Contains already finds.
                        foreach (FragmentIonInformation fii in fragmentIonInfoColllect)
                        {
                            if (!arrFragmentIonInfo.Contains(fii))
                            {
                                arrFragmentIonInfo.Add(fii);
                            }
                        }
                    }
                }
                // Charge expansion runs once, after all pairs. No neutral-loss or immonium step is
                // applied in this entry point.
                GetFragmentIonInfoDetails(dProtonMass, ref arrFragmentIonInfo);
                // Null was rejected earlier, so only an empty string skips the export.
                if (fragmentIonExportFileLocation != "")
                {
                    ExportToCSVFile(fragmentIonExportFileLocation, arrFragmentIonInfo);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Get fragment ion detail information
        /// </summary>
        /// <param name="adductMonoM">Ajoust Virtual Mass</param>
        /// <param name="arrFragmentIonInfo">FragmentIonInformationCollection</param>
        private void GetFragmentIonInfoDetails(double adductMonoM, ref FragmentIonInformationCollection arrFragmentIonInfo)
        {
            // Adds charge-state entries (charge and m/z) to each ion's FragmentIonDetails, using
            // adductMonoM as the mass added per charge.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (arrFragmentIonInfo == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "arrFragmentIonInfo is null");
                throw new ArgumentNullException("GetFragmentIonInfoDetails input object is null or empty");
            }

            try
            {
                // Basic residues (K, H, R) limit positive charges, and acidic residues (D, E)
                // limit negative charges.
                char[] chbarr = { 'K', 'H', 'R' };
                char[] charr = { 'D', 'E' };
                foreach (FragmentIonInformation fii in arrFragmentIonInfo)
                {
                    int iCountForPisitive = 0;
                    int iCountForNegative = 0;

                    string strSeq = fii.FragmentIonSequence;
                    char[] strSeqArray = strSeq.ToCharArray();
                    int precursorZ = fii.precursorIon.PrecursorZ;

                    // Ions whose precursor is uncharged get no charge states.
                    if (precursorZ == 0)
                    {
                        continue;
                    }
                    else if (precursorZ >= 0)
                    {
                        // Counts the basic residues in the fragment sequence; each residue is
                        // counted at most once because of the break.
                        foreach (char ch in strSeqArray)
                        {
                            foreach (char ch1 in chbarr)
                            {
                                if (ch == ch1)
                                {
                                    iCountForPisitive++;
                                    break;
                                }
                            }
                        }
                        // One extra positive site is added for the N terminus.
                        iCountForPisitive++; // with N terminal H
                    }
                    else
                    {
                        // Counts the acidic residues in the fragment sequence for negative
                        // precursors.
                        foreach (char ch in strSeqArray)
                        {
                            foreach (char ch1 in charr)
                            {
                                if (ch == ch1)
                                {
                                    iCountForNegative++;
                                    break;
                                }
                            }
                        }
                        // One extra site is added to the negative count as well.
                        iCountForNegative++;
                    }

                    int ikeep = 0;
                    int[] ar;
                    // This increment runs for every ion, so for positive precursors the limit is
                    // the basic residue count plus 2.
                    iCountForPisitive++;
                    if (precursorZ >= 0)
                    {
                        // The number of charge states is the smaller of the site count and
                        // |precursor charge|. For example, "PE" at z = 2 gives sites 0 + 2 = 2, so
                        // charges 1 and 2.
                        if (iCountForPisitive > Math.Abs(precursorZ))
                        {
                            ikeep = Math.Abs(precursorZ);
                        }
                        else
                        {
                            ikeep = iCountForPisitive;
                        }
                        // Positive charges are listed as 1..ikeep.
                        ar = new int[ikeep];
                        for (int i = 0; i < ikeep; i++)
                        {
                            ar[i] = i + 1;
                        }
                    }
                    else if (precursorZ < 0)
                    {
                        if (iCountForNegative > Math.Abs(precursorZ))
                        {
                            ikeep = Math.Abs(precursorZ);
                        }
                        else
                        {
                            ikeep = iCountForNegative;
                        }
                        ar = new int[ikeep];
                        // i counts down from 0, and ar[|i|] = i − 1 fills the array with −1, −2,
                        // …, −ikeep. For example, "DE" at z = −3 gives 3 sites and the charges −1,
                        // −2 and −3.
                        for (int i = 0; Math.Abs(i) < ikeep; --i)
                        {
                            ar[Math.Abs(i)] = i - 1;
                        }
                    }
                    else
                    {
                        ar = null;
                    }

                    if (ar != null)
                    {
                        foreach (int strd in ar)
                        {
                            // m/z = (M + z·adduct)/|z|. For example, M = 227.10 at z = 2 gives
                            // (227.10 + 2·1.0073)/2 ≈ 114.56, and at z = −2 gives (227.10 −
                            // 2.0146)/2 ≈ 112.54.
                            double fragind = (fii.FragmentIonMass + strd * adductMonoM) / Math.Abs(strd);
                            FragmentIonInfoDetails fiin = new FragmentIonInfoDetails();
                            fiin.FragmentIonZ = strd;
                            fiin.FragmentIonMZ = fragind;

                            // A detail entry that Contains reports as already present is not added
                            // again.
                            if (!fii.FragmentIonDetails.Contains(fiin))
                            {
                                fii.FragmentIonDetails.Add(fiin);
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Get neural loss fragment ion
        /// </summary>
        /// <param name="arrFragmentIonInfo">FragmentIonInformationCollection</param>
        private void GetFragmentIonNeutralLoss(ref FragmentIonInformationCollection arrFragmentIonInfo)
        {
            // Adds one water-loss and one ammonia-loss copy for each ion whose mass is larger than
            // the mass lost.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (arrFragmentIonInfo == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "arrFragmentIonInfo is null");
                throw new ArgumentNullException("GetFragmentIonInfoDetails input object is null or empty");
            }

            try
            {
                // Only single losses are made: the copies go to a separate collection and are
                // appended after the loop, so no copy is itself processed for a second loss.
                string[] vara = { "H2O", "NH3" };
                FragmentIonInformationCollection fragmentIonNeutralColllection = new FragmentIonInformationCollection();
                IChemDataDictionary chdic = _dataDictionary;
                foreach (FragmentIonInformation fii in arrFragmentIonInfo)
                {
                    double varMonoMass = 0;
                    double varAvgMass = 0;
                    double varMonoMassis = 0;
                    foreach (string var in vara)
                    {
                        if (var != string.Empty)
                        {
                            chdic.GetFormulaMass(var, out varMonoMass, out varAvgMass, out varMonoMassis);// Get properties from data dictionary
                        }
                        // For example, b1 at 98.06 minus H2O (18.011) gives 80.05, which is kept.
                        // Any ion not heavier than the loss mass gets no copy.
                        if (fii.FragmentIonMass - varMonoMass > 0)
                        {
                            FragmentIonInformation fiin = new FragmentIonInformation();
                            fiin.AAonCTerm = fii.AAonCTerm;
                            fiin.AAonNTerm = fii.AAonNTerm;
                            fiin.FragmentIonMass = fii.FragmentIonMass - varMonoMass;
                            // The loss is added to the name, as in "b3-H2O" or "y2-NH3".
                            fiin.FragmentIonName = fii.FragmentIonName + "-" + var;
                            fiin.FragmentIonSequence = fii.FragmentIonSequence;
                            // The copy shares the same precursor object as its source ion; it is
                            // not duplicated.
                            fiin.precursorIon = fii.precursorIon;
                            // Copies whatever detail entries the source ion holds at this point.
                            // In the digest method this step runs before charge expansion.
                            foreach (FragmentIonInfoDetails fiid in fii.FragmentIonDetails)// contruct fragment ion details
                            {
                                fiin.FragmentIonDetails.Add(fiid);
                            }
                            fragmentIonNeutralColllection.Add(fiin);
                        }
                    }
                }
                // Appending only after the scan keeps the collection being scanned unchanged
                // during the loop. Any copy that Contains reports as already present is skipped.
                foreach (FragmentIonInformation fii in fragmentIonNeutralColllection)
                {
                    if (!arrFragmentIonInfo.Contains(fii))
                    {
                        arrFragmentIonInfo.Add(fii);
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
    }
}
