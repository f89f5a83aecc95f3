/*
 * Predicts the MS/MS fragment ions of a synthetic peptide from its first sequence string and a
 * precursor charge. It first computes the precursor's neutral mass and m/z. It then builds b ions
 * as a running sum of residue masses, adding per-position modification masses, and builds y ions
 * as the precursor mass minus the complementary b mass. The b and y list is passed to the
 * neutral-loss and detail steps, and charge-1 immonium ions, one per distinct residue, are
 * appended last. Every formula, amino acid and modification mass comes from `_dataDictionary`, and
 * the b loop must run before the y loop because the y loop reads its masses.
 */
namespace Agilent.ProteinTools.PeptideServer {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Linq;
    using Agilent.MassSpectrometry.DataAnalysis;
    using Agilent.ProteinTools.DataDictionary_Sequence;
    using Agilent.ProteinTools.DataDictionary_Identification;
    
    /// <summary>
    /// Set up MSMS Fragment ion algorithm for peptides
    /// </summary>
    public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm  {

		#region "Public Methods"
        /// <summary>
        /// Get all predicted fragment ions information for input synthetic peptide sequence.
        /// </summary>
        /// <param name="precursorSeqInfo">Synthetic peptide sequence information containing form, characters, atoms, etc. along with modification.</param>
        /// <param name="precursorCharge">Charge state of the precursor ion</param>
        /// <param name="arrFragmentIonInfo">Collection of predicted fragment ions information for peptide sequence.</param>
        /// <remarks>Due to performance consideration, don't trim the out parameters.</remarks>
        public void GetPredictedMSMSFragmentIonsForSyntheticPeptide(SequenceInformation precursorSeqInfo, int precursorCharge, out FragmentIonInformationCollection arrFragmentIonInfo) {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // initialize out parameters
            arrFragmentIonInfo = new FragmentIonInformationCollection();

            // A null input throws at once, before any mass is computed and before the caller's
            // object is touched.
            if (precursorSeqInfo == null) {
                Trace.WriteLineIf(ts.TraceVerbose, "precursorSeqInfo is null");
                throw new System.ArgumentNullException("GetPredictedMSMSFragmentIons input object is null or empty");
            }

            try {
                double adductMonoMass = 0;

                PrecursorIonInformation precursorIon = new PrecursorIonInformation();
                precursorIon.PrecursorZ = precursorCharge;

                precursorIon.SequenceName = precursorSeqInfo.SequenceName;
                // Only the first entry of `Sequences` is used, and every fragment substring and
                // position below indexes into this string.
                precursorIon.Sequence = precursorSeqInfo.Sequences[0];
                string sequenceFormula;
                double sequenceMonoMass;
                double sequenceAvgMass;
                double precursorMonoMassExcludingModification;

                this.ComputeAllSequenceInfo(precursorSeqInfo, out sequenceFormula, out sequenceMonoMass, out sequenceAvgMass, out precursorMonoMassExcludingModification);

                // The computed formula and masses are written back onto the caller's
                // `SequenceInformation`, so the caller sees them updated after the call returns.
                precursorSeqInfo.SequenceMonoMass = sequenceMonoMass;
                precursorSeqInfo.SequenceAvgMass = sequenceAvgMass;
                precursorSeqInfo.SequenceFormula = sequenceFormula;

                // Need to wait until after sequenceMonoMass is calculated to set this
                precursorIon.PrecursorMonoMass = precursorSeqInfo.SequenceMonoMass;

                string adductPrecursorFormula = "H";
                double hydrogenMonoMass = 0;
                double hydrogenAvgMass = 0;
                double hydrogenNom = 0;
                _dataDictionary.GetFormulaMass(adductPrecursorFormula, out hydrogenMonoMass, out hydrogenAvgMass, out hydrogenNom);
                // The hydrogen atom mass minus the electron mass gives the per-charge adduct (a
                // proton). It is later passed to the detail and immonium steps.
                adductMonoMass = hydrogenMonoMass - ELECTRONMASS;

                // For a nonzero charge, m/z = (M + z·H) / |z|. For example, M = 1000 and z = 2
                // with H ≈ 1.0078 gives (1000 + 2.0157) / 2 ≈ 501.008. A negative z subtracts, so
                // z = -2 gives (1000 − 2.0157) / 2 ≈ 498.99.
                if (precursorCharge != 0)
                {
                    precursorIon.PrecursorMZ = (precursorIon.PrecursorMonoMass + (double)precursorCharge * hydrogenMonoMass) / System.Math.Abs(precursorCharge);
                }
                else
                {
                    // A zero charge leaves the m/z equal to the neutral monoisotopic mass, which
                    // avoids a division by zero.
                    precursorIon.PrecursorMZ = precursorIon.PrecursorMonoMass;
                }
                FragmentIonInformationCollection arrTermFragmentIons = new FragmentIonInformationCollection();
                string fragmentName = "b";
                string seq = precursorIon.Sequence;
                Int32 seqLength = seq.Length;
                // `currentMass[i]` holds the cumulative neutral mass of b(i+1), so there are n−1
                // entries for a sequence of length n. A one-residue sequence yields no b or y
                // ions, only immonium ions. An empty sequence makes the array size negative, which
                // throws.
                double[] currentMass = new double[seqLength - 1];
                // b fragments
                for (int i = 0; i < (seqLength - 1); i++) // we skip full length b fragment
                {
                    FragmentIonInformation fragment = new FragmentIonInformation();
                    // For example, with "PEPTK" and i = 1 the name is b2, the sequence is "PE",
                    // `AAonNTerm` is "E" (the last residue kept) and `AAonCTerm` is "P" (the first
                    // residue after the cleavage).
                    fragment.FragmentIonName = fragmentName + (i + 1).ToString();
                    fragment.FragmentIonSequence = seq.Substring(0, i + 1);
                    fragment.AAonNTerm = seq.Substring(i, 1);
                    fragment.AAonCTerm = seq.Substring(i + 1, 1);

                    // monoisotopic mass of the N-terminal amino acid 
                    string key = fragment.AAonNTerm;

                    AminoAcid aa = (AminoAcid)_dataDictionary.GetAminoAcid(key);
                    
                    double aaMonoisotopicMass;
                    double aaAvgMass;
                    double aaNom;
                    _dataDictionary.GetFormulaMass(aa.AminoAcidFormula, out aaMonoisotopicMass, out aaAvgMass, out aaNom);

                    // common base modifications
                    double modMass = 0;
                    string sSeqPos;
                    // The site key is the first character of the first chain entry followed by the
                    // 1-based residue position. Each modification's position is compared against
                    // this key.
                    sSeqPos = precursorSeqInfo.Chains[0].Substring(0, 1) + (i + 1).ToString();
                    string modName = "";
                    foreach (SequenceModification mod in precursorSeqInfo.Modifications) {
                        string modAAPos;
                        string modPos;
                        // `ModificationPosition` is split into its first character and the
                        // remainder. A remainder of "^" or "$" leaves `mPos` at 0, which never
                        // equals i+1 (always at least 1), so terminal modifications never match
                        // here. Any other non-numeric remainder makes `Convert.ToInt32` throw and
                        // aborts the whole call.
                        modAAPos = mod.ModificationPosition.Substring(0, 1);
                        modPos = mod.ModificationPosition.Substring(1);
                        int mPos = 0;
                        if (modPos != "^" && modPos != "$") {
                            mPos = System.Convert.ToInt32(modPos);
                        }
                        // The first modification matching the site wins. Any later modification at
                        // the same site is ignored.
                        if (modAAPos == sSeqPos.Substring(0, 1) && mPos.ToString() == sSeqPos.Substring(1)) {
                            modName = mod.ModificationName;
                            break;
                        }
                    }
                    // With no match, `modName` stays empty and the residue contributes no
                    // modification mass.
                    if (modName != "") {
                        Modification mod2 = (Modification)_dataDictionary.GetModification(modName);
                        modMass = mod2.ModificationDeltaMass;
                    }
                    
                    // Only b1 receives the N-terminal group, and every later b mass inherits it
                    // through the running sum.
                    if (i == 0) // first N-term AA
                    {
                        // The N-terminus is looked up as an amino-acid entry keyed "^", and its
                        // formula supplies the terminal group mass.
                        string key2 = "^";
                        AminoAcid aa2 = (AminoAcid)_dataDictionary.GetAminoAcid(key2);
                        double aaMonoisotopicMass2 = 0;
                        double aaAvgMass2 = 0;
                        double aaNom2 = 0;
                        _dataDictionary.GetFormulaMass(aa2.AminoAcidFormula, out aaMonoisotopicMass2, out aaAvgMass2, out aaNom2);
                        // common base modifications for N ^
                        double modMass2 = 0;
                        string modName2 = "";
                        string sSeqPos2 = key2;
                        foreach (SequenceModification mod in precursorSeqInfo.Modifications) {
                            string modAAPos;
                            // This comparison ignores the first character, so any modification
                            // whose position ends in exactly "^" counts as the N-terminal
                            // modification. Again, only the first one found is used.
                            modAAPos = mod.ModificationPosition.Substring(1);
                            if (modAAPos == sSeqPos2) {
                                modName2 = mod.ModificationName;
                                break;
                            }
                        }
                        if (modName2 != "") {
                            Modification mod2 = (Modification)_dataDictionary.GetModification(modName2);
                            modMass2 = mod2.ModificationDeltaMass;
                        }

                        string formula = "H";
                        double hMonoMass = 0;
                        double hAvgMass = 0;
                        double hNom = 0;

                        _dataDictionary.GetFormulaMass(formula, out hMonoMass, out hAvgMass, out hNom);

                        // b1 = residue + its modification + N-terminal group + its modification −
                        // one H mass. For example, if the residue is 97.05, the group is 1.01 and
                        // H is 1.01 (both unmodified), then b1 = 97.05.
                        currentMass[i] = aaMonoisotopicMass + modMass + aaMonoisotopicMass2 + modMass2 - hMonoMass;
                    }
                    else {
                        // Each later b mass extends the previous one: b(i+1) = b(i) + residue mass
                        // + modification mass at position i+1.
                        currentMass[i] = (currentMass[i - 1] + aaMonoisotopicMass) + modMass;
                    }
                    fragment.FragmentIonMass = currentMass[i];
                    // The precursor values are copied field by field into the fragment's own
                    // `precursorIon` object. Immonium ions, by contrast, share one reference.
                    fragment.precursorIon.SequenceName = precursorIon.SequenceName;
                    fragment.precursorIon.Sequence = precursorIon.Sequence;
                    fragment.precursorIon.PrecursorMonoMass = precursorIon.PrecursorMonoMass;
                    fragment.precursorIon.PrecursorZ = precursorIon.PrecursorZ;
                    fragment.precursorIon.PrecursorMZ = precursorIon.PrecursorMZ;
                    
                    arrTermFragmentIons.Add(fragment);
                }

                // y fragments
                for (int i = 0; i < seqLength - 1; i++) {
                    FragmentIonInformation fragment = new FragmentIonInformation();
                    fragment.FragmentIonName = "y" + (i + 1).ToString();
                    // For y(i+1), the sequence is the last i+1 residues. `AAonNTerm` is the
                    // residue just before the cleavage and `AAonCTerm` is the first residue of the
                    // y fragment. For example, with "PEPTK" and i = 1, y2 is "TK" with N-term "P"
                    // and C-term "T".
                    fragment.FragmentIonSequence = seq.Substring(seqLength - (i + 1));
                    fragment.AAonNTerm = seq.Substring(seqLength - (i + 2), 1);
                    fragment.AAonCTerm = seq.Substring(seqLength - (i + 1), 1);
                    
                    // y(i+1) = M − b(n−i−1), taken as the complement of the matching b ion. With n
                    // = 5: for i = 0 this reads `currentMass[3]` (b4), so y1 = M − b4; for i = 3
                    // it reads `currentMass[0]` (b1), so y4 = M − b1.
                    fragment.FragmentIonMass = precursorIon.PrecursorMonoMass - currentMass[seqLength - i - 2];

                    fragment.precursorIon.SequenceName = precursorIon.SequenceName;
                    fragment.precursorIon.Sequence = precursorIon.Sequence;
                    fragment.precursorIon.PrecursorMonoMass = precursorIon.PrecursorMonoMass;
                    fragment.precursorIon.PrecursorZ = precursorIon.PrecursorZ;
                    fragment.precursorIon.PrecursorMZ = precursorIon.PrecursorMZ;

                    arrTermFragmentIons.Add(fragment);
                }

                // append the b and y fragments
                foreach (FragmentIonInformation fragment in arrTermFragmentIons)
                {
                    // Every b ion is added before every y ion, and an entry is skipped when the
                    // output collection's `Contains` already reports it.
                    if (!arrFragmentIonInfo.Contains(fragment))
                        arrFragmentIonInfo.Add(fragment);
                }

                // The neutral-loss and detail steps run on the b/y list only, using
                // `adductMonoMass` for the details. The immonium ions are appended afterwards, so
                // those steps never see them; they carry their own charge-1 details instead.
                this.GetFragmentIonNeutralLoss(ref arrFragmentIonInfo);
                this.GetFragmentIonInfoDetails(adductMonoMass, ref arrFragmentIonInfo);
                this.GetFragmentImmoniumIons(precursorIon, adductMonoMass, ref arrFragmentIonInfo);
            } catch {
                // A bare `throw` rethrows the original exception with its stack intact. The
                // `finally` traces the finish on both success and failure.
                throw;
            } finally {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #region " Private functions "
        /// <summary>
        /// Calculate specific immonium ion for specific AA
        /// http://www.matrixscience.com/search_form_select.html
        /// </summary>
        private FragmentIonInformationCollection GetFragmentImmoniumIonsForSeqAA(string seqAA, double[] immoniumIonMasses, PrecursorIonInformation precursorIon) {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try {
                FragmentIonInformationCollection arrFragmentIonInfo = new FragmentIonInformationCollection();
                // One ion is built per supplied mass, and an empty array returns an empty
                // collection. The value is used directly as the charge-1 m/z without adding any
                // adduct, and `FragmentIonMass` is left unset.
                foreach (double d in immoniumIonMasses) {
                    double fragmentIonMass = (double)d;
                    // assume +1
                    FragmentIonInformation fragmentIonInfo = new FragmentIonInformation();
                    fragmentIonInfo.AAonCTerm = "";
                    fragmentIonInfo.AAonNTerm = "";
                    fragmentIonInfo.FragmentIonName = seqAA;
                    fragmentIonInfo.FragmentIonSequence = "";
                    // reference object
                    fragmentIonInfo.precursorIon = precursorIon;
                    FragmentIonInfoDetails intensityInfo = new FragmentIonInfoDetails();
                    intensityInfo.FragmentIonZ = 1;
                    intensityInfo.Comments = "";
                    intensityInfo.FragmentIonMZ = fragmentIonMass;
                    fragmentIonInfo.FragmentIonDetails.Add(intensityInfo);

                    arrFragmentIonInfo.Add(fragmentIonInfo);
                }

                return arrFragmentIonInfo;
            } catch {
                throw;
            } finally {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Calculate specific immonium ion for specific AA
        /// http://www.matrixscience.com/search_form_select.html
        /// </summary>
        private FragmentIonInformationCollection GetFragmentImmoniumIonsForSeqAAByFormula(string immoniumIonAA, PrecursorIonInformation precursorIon, double adductMonoMass) {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try {
                FragmentIonInformationCollection arrFragmentIonInfo = new FragmentIonInformationCollection();
                // minus carbonmonixide formula
                string formula = "";
                // Gets the elemental formula of the single residue letter, treated as a
                // one-residue FASTA sequence.
                _dataDictionary.GetSequenceFormula(E_SEQUENCE_TYPE.FASTA, new string[] { immoniumIonAA }, false, out formula);
                string coFormula = "CO";

                double coMonoisotopicMass;
                double coAvgMass;
                double coNom;
                _dataDictionary.GetFormulaMass(coFormula, out coMonoisotopicMass, out coAvgMass, out coNom);

                double monoisotopicMass;
                double avgMass;
                double nom;
                _dataDictionary.GetFormulaMass(formula, out monoisotopicMass, out avgMass, out nom);
                // The immonium neutral mass is the residue formula mass minus the CO mass.
                double d = monoisotopicMass - coMonoisotopicMass;

                // assume +1
                FragmentIonInformation fragmentIonInfo = new FragmentIonInformation();
                fragmentIonInfo.AAonCTerm = "";
                fragmentIonInfo.AAonNTerm = "";
                fragmentIonInfo.FragmentIonName = immoniumIonAA;
                fragmentIonInfo.FragmentIonSequence = "";
                // reference object
                fragmentIonInfo.precursorIon = precursorIon;

                FragmentIonInfoDetails intensityInfo = new FragmentIonInfoDetails();
                intensityInfo.FragmentIonZ = 1;
                intensityInfo.Comments = "";
                
                fragmentIonInfo.FragmentIonMass = d;
                // With z fixed at 1 this reduces to d + `adductMonoMass`. For example, 113.08 −
                // 27.99 = 85.09, and adding 1.007 gives about 86.10.
                intensityInfo.FragmentIonMZ = (fragmentIonInfo.FragmentIonMass + intensityInfo.FragmentIonZ * adductMonoMass) / intensityInfo.FragmentIonZ;
                fragmentIonInfo.FragmentIonDetails.Add(intensityInfo);

                // Each call returns exactly one ion, named by the residue letter, with empty
                // sequence and terminus fields.
                arrFragmentIonInfo.Add(fragmentIonInfo);

                return arrFragmentIonInfo;
            } catch {
                throw;
            } finally {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Called by Get Predicted
        /// </summary>
        private void GetFragmentImmoniumIons(PrecursorIonInformation precursorIon, double adductMonoMass, ref FragmentIonInformationCollection arrFragmentIonInfo) {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Both the precursor and the target collection must be non-null, because residues are
            // read from one and results appended to the other.
            if (precursorIon == null || arrFragmentIonInfo == null) {
                Trace.WriteLineIf(ts.TraceVerbose, "precursorIon or arrFragmentIonInfo is null");
                throw new System.ArgumentNullException("GetFragmentImmoniumIons input object is null or empty");
            }

            try {
                // charge state is assumed to be 1 here
                FragmentIonInformationCollection arrFragmentIonInfoList = new FragmentIonInformationCollection();

                char[] charArray = precursorIon.Sequence.ToCharArray();

                // This collects distinct residues in order of first appearance, so a repeated
                // residue yields only one immonium ion. For example, "PEPTK" gives P, E, T, K.
                List<string> uniqSeqAAList = new List<string>();

                // get the unique list
                foreach (char seqAA in charArray) {
                    string seqAAString = seqAA.ToString();
                    if (!uniqSeqAAList.Contains(seqAAString)) {
                        uniqSeqAAList.Add(seqAAString);
                    }
                }

                // using the unique list, compute the immonium ions
                foreach (string seqAA in uniqSeqAAList) {
                    // cysteine
                    FragmentIonInformationCollection arrFragmentIonInfoAA = new FragmentIonInformationCollection();
                    // Each letter matches at most one branch. Every branch builds its single ion
                    // from the residue formula through `GetFragmentImmoniumIonsForSeqAAByFormula`.
                    if (seqAA == "C") {
                        double[] immoniumIonMasses = { 76.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }
                    
                    // aspartic acid
                    if (seqAA == "D") {
                        double[] immoniumIonMasses = { 88.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // glutamic acid
                    if (seqAA == "E") {
                        double[] immoniumIonMasses = { 84.0, 102.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // glycine
                    if (seqAA == "G") {
                        double[] immoniumIonMasses = { 120.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // histidine
                    if (seqAA == "H") {
                        double[] immoniumIonMasses = { 110.0, 138.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // isoleucine
                    if (seqAA == "I") {
                        double[] immoniumIonMasses = { 86.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // leucine
                    if (seqAA == "L") {
                        double[] immoniumIonMasses = { 86.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // lysine
                    if (seqAA == "K") {
                        double[] immoniumIonMasses = { 84.0, 101.0, 129.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // glutamine
                    if (seqAA == "Q") {
                        double[] immoniumIonMasses = { 84.0, 101.0, 129.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // arginine
                    if (seqAA == "R") {
                        double[] immoniumIonMasses = { 129.0, 87.0, 42.0, 60.0, 70.0, 73.0, 100.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // methionine
                    if (seqAA == "M") {
                        double[] immoniumIonMasses = { 104.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // asparagine
                    if (seqAA == "N") {
                        double[] immoniumIonMasses = { 87.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // proline
                    if (seqAA == "P") {
                        double[] immoniumIonMasses = { 70.0, 126.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // serine
                    if (seqAA == "S") {
                        double[] immoniumIonMasses = { 60.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    // Threonine
                    if (seqAA == "T") {
                        double[] immoniumIonMasses = { 74.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }
                    // valine
                    if (seqAA == "V") {
                        double[] immoniumIonMasses = { 72.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }
                    // tryptophan
                    if (seqAA == "W") {
                        double[] immoniumIonMasses = { 130.0, 159.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }

                    if (seqAA == "Y") {
                        double[] immoniumIonMasses = { 136.0 };
                        arrFragmentIonInfoAA = this.GetFragmentImmoniumIonsForSeqAAByFormula(seqAA, precursorIon, adductMonoMass);
                    }
                    // Ions are gathered into a local list first, skipping any the list's
                    // `Contains` already reports.
                    foreach (FragmentIonInformation fragment in arrFragmentIonInfoAA)
                    {
                        if (!arrFragmentIonInfoList.Contains(fragment))
                            arrFragmentIonInfoList.Add(fragment);
                    }
                }

                // append the two arrayLists
                foreach (FragmentIonInformation fragment in arrFragmentIonInfoList)
                {
                    // Immonium ions go after all the b and y entries, again skipping any that the
                    // output's `Contains` already reports.
                    if (!arrFragmentIonInfo.Contains(fragment))
                        arrFragmentIonInfo.Add(fragment);
                }
            } catch {
                throw;
            } finally {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion  //Private Functions
	}
}
