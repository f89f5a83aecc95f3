/*
 * Builds mass targets and matches measured compounds against them. GetSampleArtifactTargetList
 * expands each digested peptide into variants that carry one or more copies of each predicted
 * modification. It counts the eligible sites from the peptide's residues and termini, minus those
 * already taken by constant modifications or links. MatchSyntheticMWs compares theoretical masses
 * with deconvoluted compounds inside a ppm or absolute window, reports the most abundant match's
 * share of the total area as purity, and appends the compounds that matched nothing. MatchProtein
 * expands a sequence into intact forms and, for each requested match set, sends them to
 * DoSyntheticMatch, to a per-compound MixMatchModificationsEnumerator search or to the legacy
 * single-modification path. Each public method writes a start trace line on entry.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.PeptideServer
{
    public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
    {
        #region Match
        /// <summary>
        /// Return Sample Artifacts that matches arrSampleArtifactMods
        /// </summary>
        /// <param name="arrDigestList"></param>
        /// <param name="arrPredictedMods"></param>
        /// <param name="arrSampleArtifacts"></param>
        public void GetSampleArtifactTargetList(DigestInformationCollection arrDigestList, string[] arrPredictedMods, out DigestInformationCollection arrSampleArtifacts)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The result starts empty, so an empty digest list, or modifications with no eligible
            // sites, gives an empty collection rather than null.
            arrSampleArtifacts = new DigestInformationCollection();

            try
            {
                // A null digest list sets the out value to null and throws. The finally block
                // still writes the finish trace.
                if (arrDigestList == null)
                {
                    arrSampleArtifacts = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "arrDigestList is null");
                    throw new ArgumentNullException("arrDigestList object is null");
                }

                // The predicted modification names are used as given. A null array fails at the
                // first foreach below.
                string[] arrSampleArtifactMods = arrPredictedMods;

                // Each requested name is checked against the dictionary's modification list only
                // to write a verbose warning. An unknown name is not dropped and still reaches the
                // lookups below.
                IModification[] dictionaryArtifacts = _dataDictionary.GetAllModification();
                bool found;
                foreach (string modName in arrSampleArtifactMods)
                {
                    found = false;
                    foreach (Modification modification in dictionaryArtifacts)
                    {
                        if (modName == modification.ModificationName)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        Trace.WriteLineIf(ts.TraceVerbose, "Warning - Sample artifact modification does not exist.");
                    }
                }


                // Caches, per modification name, the residue symbols it may sit on plus its mono
                // and average delta masses, so the per-digest loop below only does dictionary
                // lookups. Dictionary.Add throws ArgumentException if the same name appears twice
                // in arrPredictedMods.
                Dictionary<string, ModificationInfo> dicAA = new Dictionary<string, ModificationInfo>();
                foreach (string s in arrSampleArtifactMods)
                {
                    ModificationInfo info = new ModificationInfo();
                    info.AminoAcids = new ArrayList();
                    // Every ModAATable row is scanned for each name. Symbols may be ordinary
                    // residue letters or the terminal markers "^" and "$", which the site counting
                    // below treats separately.
                    foreach (DataRow modificationRow in _dataDictionary.GetDataDictionary().Tables["ModAATable"].Rows)
                    {
                        if ((string)modificationRow["ModName"] == s)
                        {
                            info.AminoAcids.Add(modificationRow["AASymbolSingleLetter"]);
                        }
                    }
                    info.DeltaMass = _dataDictionary.GetModification(s).ModificationDeltaMass;
                    info.DeltaAvgMass =_dataDictionary.GetModification(s).ModificationDeltaAvgMass;
                    dicAA.Add(s, info);
                }

                // Read once. Its ProteinDigestMaxLimit caps how many stacked copies of one
                // modification are generated for each digest.
                IPredictedModificationMaxLimit maxLimit = _dataDictionary.GetPredictedModificationMaxLimit();

                foreach (DigestInformation digest in arrDigestList)
                {
                    foreach (string modName in arrSampleArtifactMods)
                    {
                        // iLimit adds up, over every symbol the modification allows, the number of
                        // free sites in this digest. It becomes the highest copy count generated.
                        ArrayList AAs = dicAA[modName].AminoAcids;
                        int iLimit = 0;
                        if (AAs != null)
                        {
                            foreach (string modSymbol in AAs)
                            {
                                // Each location of the digest offers its own terminus, so the
                                // terminal cases start from the location count.
                                int locNumber = digest.Locations.Count;
                                // N-terminal case: one N-terminus per location, minus those
                                // counted as unavailable in x.
                                if (modSymbol == "^")
                                {
                                    int x = 0;
                                    // For the MODIFICATION_PYROGLU_STRING modification, a location
                                    // only qualifies when its subsequence starts with Q; x counts
                                    // the locations that do not.
                                    if (modName == MODIFICATION_PYROGLU_STRING)
                                    {
                                        //change delta mass
                                        for (int i = 0; i < locNumber; i++)
                                        {
                                            // Substring(0, 1) throws ArgumentOutOfRangeException
                                            // if a location has an empty subsequence.
                                            string firstChar = digest.Locations[i].SubSequence.Substring(0, 1);
                                            if (firstChar != "Q")
                                            {
                                                x++;
                                            }
                                            else
                                            {
                                                // induced artifacts conflict with Const modifications only for Pyroglu.
                                                // e.g. Pyroglu at Q; ExpectedMod QPyroglu Q12pyroglu QPyroglu Q1,2pyroglu [QPyroglu]
                                                // Q12pyroglu and [QPyroglu] -> double count and leading to incorrect prediction bug
                                                SequenceModificationCollection CM = digest.Modifications;
                                                // Position strings are one chain character followed
                                                // by a position or terminal marker. For a Q-starting
                                                // location, each modification at this chain's "^"
                                                // also counts as occupied. Example: three locations,
                                                // two starting with Q, one of them on chain A, and a
                                                // constant modification at "A^" give x = 1 + 1 = 2,
                                                // so this adds 3 − 2 = 1 site.
                                                foreach (SequenceModification CMr in CM)
                                                {
                                                    string s = CMr.ModificationPosition;
                                                    string chainName = s.Substring(0, 1);
                                                    s = s.Substring(1);
                                                    if (s == modSymbol && chainName == digest.Locations[i].ChainName)
                                                    {
                                                        x++;
                                                    }
                                                }

                                                // Links are checked at both ends in the same way, so
                                                // a link anchored at this chain's N-terminus also
                                                // removes the site.
                                                SequenceLinkCollection SCL = digest.Links;
                                                foreach (SequenceLinks SCLr in SCL)
                                                {
                                                    string startLink = SCLr.LinkStartPosition;
                                                    string endLink = SCLr.LinkEndPosition;
                                                    string startLinkChainName = startLink.Substring(0, 1);
                                                    string endLinkChainName = endLink.Substring(0, 1);
                                                    startLink = startLink.Substring(1);
                                                    endLink = endLink.Substring(1);
                                                    if ((startLink == modSymbol && startLinkChainName == digest.Locations[i].ChainName) || (endLink == modSymbol && endLinkChainName == digest.Locations[i].ChainName))
                                                    {
                                                        x++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {

                                        //change delta mass

                                        //avoid duplicate induced artifacts
                                        //negative terminal mod QGLGDPIAQR with 1, 2, & 3 missed cleavage peptides including GLGDPIAQR & LGDPIAQR
                                        //ExpectedMod QInducedArtifact Q1gln->pyro-glu QInducedArtifact [QInducedArtifact]

                                        SequenceModificationCollection CM = digest.Modifications;
                                        // Other N-terminal modifications drop only the chain
                                        // character and compare the rest. Every terminal
                                        // modification or link end on any chain subtracts one,
                                        // once per digest rather than once per location.
                                        foreach (SequenceModification CMr in CM)
                                        {
                                            string s = CMr.ModificationPosition;
                                            s = s.Substring(1);
                                            if (s == modSymbol)
                                            {
                                                x++;
                                            }
                                        }

                                        SequenceLinkCollection SCL = digest.Links;
                                        foreach (SequenceLinks SCLr in SCL)
                                        {
                                            string startLink = SCLr.LinkStartPosition;
                                            string endLink = SCLr.LinkEndPosition;
                                            startLink = startLink.Substring(1);
                                            endLink = endLink.Substring(1);
                                            if (startLink == modSymbol || endLink == modSymbol)
                                            {
                                                x++;
                                            }
                                        }
                                    }
                                    // x may exceed locNumber. The contribution is then negative
                                    // and can cancel sites counted for other symbols, and a total
                                    // at or below zero produces no artifacts.
                                    iLimit = iLimit + (locNumber - x);

                                }
                                else if (modSymbol == "$")
                                {
                                    // C-terminal case mirrors the non-pyroglutamate N-terminal
                                    // branch: one C-terminus per location, less every modification
                                    // or link end at "$" on any chain.
                                    int y = 0;

                                    //change delta mass

                                    //avoid duplicate induced artifacts
                                    //negative terminal mod QGLGDPIAQR with 1, 2, & 3 missed cleavage peptides including GLGDPIAQR & LGDPIAQR
                                    //ExpectedMod QInducedArtifact Q1gln->pyro-glu QInducedArtifact [QInducedArtifact]

                                    SequenceModificationCollection CM = digest.Modifications;
                                    foreach (SequenceModification CMr in CM)
                                    {
                                        string s = CMr.ModificationPosition;
                                        s = s.Substring(1);
                                        if (s == modSymbol)
                                        {
                                            y++;
                                        }
                                    }

                                    SequenceLinkCollection SCL = digest.Links;
                                    foreach (SequenceLinks SCLr in SCL)
                                    {
                                        string startLink = SCLr.LinkStartPosition;
                                        string endLink = SCLr.LinkEndPosition;
                                        startLink = startLink.Substring(1);
                                        endLink = endLink.Substring(1);
                                        if (startLink == modSymbol || endLink == modSymbol)
                                        {
                                            y++;
                                        }
                                    }


                                    // Example: two locations and one constant C-terminal
                                    // modification give 2 − 1 = 1 site.
                                    iLimit = iLimit + (locNumber - y);
                                }
                                else
                                {
                                    //change delta mass
                                    int x = 0; // to avoid induced artifacts match problem
                                    // e.g. ztide search for HIAXR where X is unknown AA, then AArtifact (G) should not induce artifact on terminal, otherwise, the SearchResult doesn't have this nODE shown up at all
                                    int z = 0;
                                    // Residue case: x counts every occurrence of the residue
                                    // letter across all locations. z counts the occurrences
                                    // already covered by a constant modification or a link, giving
                                    // x − z free sites.
                                    for (int ii = 0; ii < locNumber; ii++)
                                    {
                                        //change delta mass
                                        string c = digest.Locations[ii].ChainName;

                                        //avoid duplicate induced artifacts
                                        //negative terminal mod QGLGDPIAQR with 1, 2, & 3 missed cleavage peptides including 
                                        //GLGDPIAQR & LGDPIAQR
                                        //ExpectedMod QInducedArtifact Q1gln->pyro-glu QInducedArtifact [QInducedArtifact]

                                        int start = digest.Locations[ii].SeqStartPosition;
                                        // The checks below treat SeqStartPosition as the chain
                                        // position of offset 0, so an absolute position p matches
                                        // offset i when p − start equals i.
                                        string subSeq = digest.Locations[ii].SubSequence;
                                        int subSeqLen = subSeq.Length;
                                        for (int i = 0; i < subSeqLen; i++)
                                        {
                                            string a = subSeq[i].ToString();
                                            if (a == modSymbol)
                                            {
                                                //avoid induced artifacts conflict with Const modifications with same AA
                                                //e.g. ExpectedMod SR S luciferin
                                                //Const Modification LucifH
                                                x++;
                                                // At most one modification is counted per occurrence
                                                // because of the break. Terminal markers are skipped
                                                // before Convert.ToInt32, and any other non-numeric
                                                // position throws FormatException. Example: start
                                                // 10, subsequence "SRSK", residue S at offsets 0 and
                                                // 2, and a constant modification at "A12" on chain
                                                // A: 12 − 10 = 2, so z becomes 1 and S adds 2 − 1 =
                                                // 1 site.
                                                SequenceModificationCollection CM = digest.Modifications;
                                                SequenceLinkCollection CSR = null;

                                                foreach (SequenceModification CMr in CM)
                                                {
                                                    string s = CMr.ModificationPosition;
                                                    string chainName = s.Substring(0, 1);
                                                    s = s.Substring(1);

                                                    if (s != "^" && s != "$")
                                                    {
                                                        int pos = Convert.ToInt32(s);
                                                        if (chainName == c && pos - start == i)
                                                        {
                                                            z++;
                                                            break;
                                                        }
                                                    }
                                                }

                                                // Links are checked after the modification loop, so
                                                // an occurrence that carries both a modification and
                                                // a link raises z twice. Links with either end at a
                                                // terminus are ignored here.
                                                CSR = digest.Links;
                                                //avoid induced artifacts conflict with Const modification Link e.g. Cys
                                                foreach (SequenceLinks CSRr in CSR)
                                                {
                                                    string startLink = CSRr.LinkStartPosition;
                                                    string endLink = CSRr.LinkEndPosition;
                                                    string startLinkChainName = startLink.Substring(0, 1);
                                                    string endLinkChainName = endLink.Substring(0, 1);

                                                    startLink = startLink.Substring(1);
                                                    endLink = endLink.Substring(1);

                                                    if (startLink != "$" && startLink != "^" && endLink != "$" && endLink != "^")
                                                    {
                                                        int startPos = Convert.ToInt32(startLink);
                                                        int endPos = Convert.ToInt32(endLink);
                                                        // Here chain names match by StartsWith on the
                                                        // location's chain name, whereas the modification
                                                        // check above uses equality.
                                                        if ((c.StartsWith(startLinkChainName) && startPos - start == i) || (c.StartsWith(endLinkChainName) && endPos - start == i))
                                                        {
                                                            z++;
                                                            break;
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    // Added once after all locations are scanned. As in the
                                    // terminal cases, a negative result reduces the total.
                                    iLimit = iLimit + (x - z);
                                }
                            }
                        }

                        // Delta masses come from the cached entry, so the dictionary was consulted
                        // once per name rather than once per digest.
                        double deltaMass = dicAA[modName].DeltaMass;
                        double deltaAvgMass = dicAA[modName].DeltaAvgMass;

                        // A limit of 0 means no cap. Otherwise the count is clipped; for example,
                        // 7 free sites with a limit of 3 produce only the 1-, 2- and 3-copy
                        // variants.
                        if (maxLimit.ProteinDigestMaxLimit != 0 && iLimit > maxLimit.ProteinDigestMaxLimit)
                        {
                            iLimit = maxLimit.ProteinDigestMaxLimit;
                        }

                        // One artifact per copy count from 1 to iLimit. Each stands for the same
                        // peptide carrying index + 1 copies of the modification.
                        for (int index = 0; index < iLimit; index++)
                        {
                            DigestInformation artifact = new DigestInformation();

                            artifact.EnzymeName = digest.EnzymeName;
                            // The label has the form count*name(delta). "+" is added only for
                            // positive deltas, since a negative formatted value already has its
                            // minus sign and a zero delta gets no sign. Example: index 1 with
                            // delta 0.984 gives "2*name(+0.9840)".
                            string s = deltaMass.ToString("0.0000");
                            if (deltaMass > 0)
                            {
                                artifact.PredictedModification = (index + 1) + "*" + modName + "(+" + s + ")";
                            }
                            else
                            {
                                artifact.PredictedModification = (index + 1) + "*" + modName + "(" + s + ")";
                            }
                            // Both masses shift linearly with the copy count. A digest at 1000.0
                            // with delta 0.984 and index 1 gets 1000.0 + 2 × 0.984 = 1001.968.
                            artifact.TargetMass = digest.TargetMass + (index + 1) * deltaMass;
                            artifact.TargetAvgMass = digest.TargetAvgMass + (index + 1) * deltaAvgMass;

                            //change delta mass
                            IModification tempModification = _dataDictionary.GetModification(modName);

                            // The same modification object is added index + 1 times, so the
                            // collection's length matches the copy count. A null lookup leaves the
                            // collection empty, while the label and masses still include the
                            // copies.
                            if (tempModification != null)
                            {
                                for (int x = 0; x < (index + 1); x++)
                                {
                                    artifact.PredictedModificationCollection.Add((Modification)tempModification);
                                }
                            }

                            // The digest's existing modifications and links are carried onto every
                            // artifact, so the sites that were counted as occupied stay recorded
                            // on the variants.
                            foreach (SequenceModification modification in digest.Modifications)
                            {
                                artifact.Modifications.Add(modification);
                            }

                            foreach (SequenceLinks link in digest.Links)
                            {
                                artifact.Links.Add(link);
                            }

                            // Locations are rebuilt as new DigestSeqLocation objects field by
                            // field, so changing an artifact's locations leaves the source
                            // digest's location objects untouched.
                            artifact.Locations = new DigestLocationCollection();
                            for (int j = 0; j < digest.Locations.Count; j++)
                            {
                                DigestSeqLocation loc = new DigestSeqLocation();

                                loc.ChainName = digest.Locations[j].ChainName;
                                loc.SubSequence = digest.Locations[j].SubSequence;
                                loc.SeqStartPosition = digest.Locations[j].SeqStartPosition;
                                loc.SeqEndPosition = digest.Locations[j].SeqEndPosition;
                                loc.MissCleavage = digest.Locations[j].MissCleavage;
                                artifact.Locations.Add(loc);
                            }
                            arrSampleArtifacts.Add(artifact);
                        }
                    }
                }
            }
            finally
            {
                // Runs on normal exit and also when the null-argument exception is thrown.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Search method for the intact masses.
        /// </summary>
        /// <param name="arrMWs"></param>
        /// <param name="arrCompList"></param>
        /// <param name="matchParams"></param>
        /// <param name="arrEnumMassMatchSets"></param>
        /// <param name="intactPepPurity"></param>
        /// <param name="intactPepRTPeakWidth"></param>
        /// <param name="arrIsotopeClusters"></param>
        /// <returns></returns>
        public SyntheticMatchInformationCollection MatchSyntheticMWs(double[] arrMWs, CompoundInformation[] arrCompList, MatchParameters matchParams, MatchSetCollection arrEnumMassMatchSets, out double intactPepPurity, out double intactPepRTPeakWidth, out CompIsotopeClusterInfo[] arrIsotopeClusters)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The outputs start at zero and null so they have defined values when nothing matches.
            // The isotope array stays null unless the chosen match carries clusters.
            intactPepPurity = 0;
            intactPepRTPeakWidth = 0;
            arrIsotopeClusters = null;
            SyntheticMatchInformationCollection arrSyntheticMatchList = new SyntheticMatchInformationCollection();

            try
            {
                // Either array being null throws ArgumentNullException after a verbose trace.
                if (arrMWs == null || arrCompList == null)
                {
                    arrSyntheticMatchList = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - arrMWs is null");
                    throw new ArgumentNullException("arrMWs object is null");
                }

                // dblSumAreas is the total area of every compound, matched or not, and is the
                // denominator of the purity figure.
                double dblSumAreas = 0;
                // totalComponentCollection starts as a copy of all compounds. Matched ones are
                // removed later so the rest can be reported as unmatched.
                CompoundInformationCollection totalComponentCollection = new CompoundInformationCollection();
                foreach (CompoundInformation compound in arrCompList)
                {
                    totalComponentCollection.Add(compound);
                    dblSumAreas += compound.CompoundArea;
                }

                double areaSum = 0;
                CompoundInformationCollection totalComponentMatchedCollection = new CompoundInformationCollection();

                // For each item in the list of input masses
                foreach (double theoMW in arrMWs)
                {
                    // The window is a half-width around theoMW. Absolute uses Window directly,
                    // while PPM scales it by the mass: 10 ppm at 2000.0 gives 0.02, so compounds
                    // in [1999.98, 2000.02] match. A zero mass in PPM mode keeps a zero window.
                    double massWindow = 0;

                    if (matchParams.WindowType == E_MASSWINDOWTYPE.Absolute)
                    {
                        massWindow = matchParams.Window;
                    }
                    else
                    {
                        if (theoMW != 0)
                        {
                            massWindow = (matchParams.Window / 1.0E+06) * theoMW;
                        }
                    }

                    bool found = false;
                    CompoundInformationCollection tempComponentMatchedCollection = new CompoundInformationCollection();
                    // Every compound is tested against every mass, so one compound can match
                    // several masses and then appears more than once in the results.
                    for (int i = 0; i < arrCompList.Length; i++)
                    {
                        //when it's a large molecule like intact mass, if it's from MFE/MaxEnt (charge multiple ratio), check avg mass range; otherwise, check monomass range
                        if (arrCompList[i].AlgorithmName != MAXENT_DECONVOLUTION && arrCompList[i].AlgorithmName != PMOD_DECONVOLUTION && arrCompList[i].AlgorithmName != MAXENT_DECONVOLUTION_OLDNAME && arrCompList[i].AlgorithmName != LARGE_MFE)
                        {
                            // Both bounds are inclusive, here and in the average-mass test below.
                            if (arrCompList[i].CompoundMonoMass >= theoMW - massWindow && arrCompList[i].CompoundMonoMass <= theoMW + massWindow)
                            {
                                tempComponentMatchedCollection.Add(arrCompList[i]);
                                found = true;
                            }
                        }
                        else if (arrCompList[i].CompoundAvgMass >= theoMW - massWindow && arrCompList[i].CompoundAvgMass <= theoMW + massWindow)
                        {
                            tempComponentMatchedCollection.Add(arrCompList[i]);
                            found = true;
                        }
                    }

                    // Matched compounds are recorded for later removal from the unmatched set,
                    // then each one becomes an Intact_Peptide result.
                    if (found)
                    {
                        foreach (CompoundInformation matchedComponent in tempComponentMatchedCollection)
                        {
                            totalComponentMatchedCollection.Add(matchedComponent);
                        }

                        for (int i = 0; i < tempComponentMatchedCollection.Count; i++)
                        {
                            CompoundInformation component_ = tempComponentMatchedCollection[i];
                            SyntheticMatchInformation smi = new SyntheticMatchInformation();
                            smi.RetentionTime = component_.CompoundRetentionTime;
                            smi.RetentionTimePeakWidth = component_.CompoundRetentionTimePeakWidth;
                            smi.AreaAbundance = component_.CompoundArea;

                            // Clusters are copied into new CompIsotopeClusterInfo objects, three
                            // fields each, so the result does not share cluster objects with the
                            // input compound.
                            if (component_.CompIsotopeClusters != null)
                            {
                                int compIsotopeNumber = component_.CompIsotopeClusters.Length;
                                smi.IsotopeClusters = new CompIsotopeClusterInfo[compIsotopeNumber];
                                for (int j = 0; j < compIsotopeNumber; j++)
                                {
                                    smi.IsotopeClusters[j] = new CompIsotopeClusterInfo();
                                    smi.IsotopeClusters[j].CompIsotopeClusterZ = component_.CompIsotopeClusters[j].CompIsotopeClusterZ;
                                    smi.IsotopeClusters[j].CompIsotopeClusterMonoMass = component_.CompIsotopeClusters[j].CompIsotopeClusterMonoMass;
                                    smi.IsotopeClusters[j].CompIsotopeClusterSpecies = component_.CompIsotopeClusters[j].CompIsotopeClusterSpecies;
                                }
                            }

                            //when it's a large molecule like intact mass, if it's from MFE/MaxEnt (charge multiple ratio), check avg mass range; otherwise, check monomass range
                            if (component_.AlgorithmName != MAXENT_DECONVOLUTION && component_.AlgorithmName != MAXENT_DECONVOLUTION_OLDNAME && component_.AlgorithmName != PMOD_DECONVOLUTION && component_.AlgorithmName != LARGE_MFE)
                            {
                                // DeltaPPM holds a ppm error for PPM windows but a plain mass
                                // difference for Absolute windows. Example: measured 2000.01
                                // against 2000.0 gives 5 ppm or 0.01.
                                smi.MeasuredMass = component_.CompoundMonoMass;
                                smi.TheoreticalMass = theoMW;
                                if (matchParams.WindowType == E_MASSWINDOWTYPE.PPM)
                                {
                                    smi.DeltaPPM = ((component_.CompoundMonoMass - theoMW) / theoMW) * 1.0E+06;
                                }
                                else if (matchParams.WindowType == E_MASSWINDOWTYPE.Absolute)
                                {
                                    smi.DeltaPPM = component_.CompoundMonoMass - theoMW;
                                }
                            }
                            else
                            {
                                // Components from the average-mass algorithms report their average
                                // mass as MeasuredMass, matching how they were compared above.
                                smi.MeasuredMass = component_.CompoundAvgMass;
                                smi.TheoreticalMass = theoMW;
                                if (matchParams.WindowType == E_MASSWINDOWTYPE.PPM)
                                {
                                    smi.DeltaPPM = ((component_.CompoundAvgMass - theoMW) / theoMW) * 1.0E+06;
                                }
                                else if (matchParams.WindowType == E_MASSWINDOWTYPE.Absolute)
                                {
                                    smi.DeltaPPM = component_.CompoundAvgMass - theoMW;
                                }
                            }

                            smi.Description = E_MATCH_MASS_SETS.Intact_Peptide;
                            arrSyntheticMatchList.Add(smi);
                        }
                    }
                }

                // The first match seeds the most-abundant pick. The loop below replaces it only on
                // a strictly larger area, so ties keep the earliest match. Only Intact_Peptide
                // entries exist at this point, because unmatched compounds are appended
                // afterwards.
                if (arrSyntheticMatchList.Count > 0)
                {
                    areaSum = arrSyntheticMatchList[0].AreaAbundance;
                    intactPepRTPeakWidth = arrSyntheticMatchList[0].RetentionTimePeakWidth;

                    if (arrSyntheticMatchList[0].IsotopeClusters != null)
                    {
                        int compIsotopeNumber = arrSyntheticMatchList[0].IsotopeClusters.Length;
                        arrIsotopeClusters = new CompIsotopeClusterInfo[compIsotopeNumber];
                        for (int i = 0; i < compIsotopeNumber; i++)
                        {
                            arrIsotopeClusters[i] = new CompIsotopeClusterInfo();
                            arrIsotopeClusters[i].CompIsotopeClusterZ = arrSyntheticMatchList[0].IsotopeClusters[i].CompIsotopeClusterZ;
                            arrIsotopeClusters[i].CompIsotopeClusterMonoMass = arrSyntheticMatchList[0].IsotopeClusters[i].CompIsotopeClusterMonoMass;
                            arrIsotopeClusters[i].CompIsotopeClusterSpecies = arrSyntheticMatchList[0].IsotopeClusters[i].CompIsotopeClusterSpecies;
                        }
                    }
                }

                foreach (SyntheticMatchInformation tempSyntheticMatchList in arrSyntheticMatchList)
                {
                    if (areaSum < tempSyntheticMatchList.AreaAbundance)
                    {
                        areaSum = tempSyntheticMatchList.AreaAbundance;
                        // The peak width and isotope clusters always come from the same match
                        // whose area is kept in areaSum.
                        intactPepRTPeakWidth = tempSyntheticMatchList.RetentionTimePeakWidth;

                        if (tempSyntheticMatchList.IsotopeClusters != null)
                        {
                            int compIsotopeNumber = tempSyntheticMatchList.IsotopeClusters.Length;
                            arrIsotopeClusters = new CompIsotopeClusterInfo[compIsotopeNumber];
                            for (int i = 0; i < compIsotopeNumber; i++)
                            {
                                arrIsotopeClusters[i] = new CompIsotopeClusterInfo();
                                arrIsotopeClusters[i].CompIsotopeClusterZ = tempSyntheticMatchList.IsotopeClusters[i].CompIsotopeClusterZ;
                                arrIsotopeClusters[i].CompIsotopeClusterMonoMass = tempSyntheticMatchList.IsotopeClusters[i].CompIsotopeClusterMonoMass;
                                arrIsotopeClusters[i].CompIsotopeClusterSpecies = tempSyntheticMatchList.IsotopeClusters[i].CompIsotopeClusterSpecies;
                            }
                        }
                    }
                }

                // Purity is the top matched area as a percentage of all compound area. Example:
                // areas 30, 50 and 20, with matches at 30 and 50, give 50 / 100 × 100 = 50. With
                // no matches areaSum stays 0, and a zero total also yields 0 rather than a
                // division by zero.
                if (dblSumAreas != 0)
                {
                    intactPepPurity = (areaSum / dblSumAreas) * 100;
                }
                else
                {
                    intactPepPurity = 0;
                }

                // The Contains check lets a compound that matched several masses be removed once,
                // with no repeated Remove.
                foreach (CompoundInformation matchedComponent in totalComponentMatchedCollection)
                {
                    if (totalComponentCollection.Contains(matchedComponent))
                    {
                        totalComponentCollection.Remove(matchedComponent);
                    }
                }

                // Leftover compounds are reported with mono mass only, even for average-mass
                // algorithms, and carry no theoretical mass or delta.
                foreach (CompoundInformation remainedComponent in totalComponentCollection)
                {
                    SyntheticMatchInformation smi = new SyntheticMatchInformation();
                    smi.Description = E_MATCH_MASS_SETS.Intact_no_match_no_expected;
                    smi.RetentionTime = remainedComponent.CompoundRetentionTime;
                    smi.RetentionTimePeakWidth = remainedComponent.CompoundRetentionTimePeakWidth;
                    smi.MeasuredMass = remainedComponent.CompoundMonoMass;
                    smi.AreaAbundance = remainedComponent.CompoundArea;
                    arrSyntheticMatchList.Add(smi);
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

            return arrSyntheticMatchList;
        }

        /// <summary>
        /// match synthetic protein from peptides.
        /// </summary>
        /// <param name="seqInfo"></param>
        /// <param name="arrCompList"></param>
        /// <param name="matchParams"></param>
        /// <returns></returns>
        public SyntheticMatchInformationCollection MatchProtein(SequenceInformation seqInfo, CompoundInformation[] arrCompList, MatchParameters matchParams, MatchSetCollection arrEnumMassMatchSets, string[] arrProteinPredictedMods)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            SyntheticMatchInformationCollection syntheticMatchResults = new SyntheticMatchInformationCollection();
            // Null inputs return an empty collection instead of throwing, unlike the two methods
            // above.
            if (seqInfo == null || arrCompList == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "Error - seqInfo or arrCompList is null");
                return syntheticMatchResults;
            }
            // totalList is passed by reference to the matchers, so later match sets in the loop
            // work with whatever list the earlier calls leave.
            CompoundInformationCollection totalList = CastIntoSyntheticInformationCollection(arrCompList);
            SyntheticInformationCollection proteinSequencesInfo = new SyntheticInformationCollection();
            // proteinSequencesInfo is filled with the intact forms of the sequence, and every
            // match set below works from it.
            GetIntactInfoWithVariableModifications(seqInfo, ref proteinSequencesInfo);

            // Requested sets are handled in list order, and their results accumulate in one
            // collection.
            foreach (E_MATCH_MASS_SETS massMatchType in arrEnumMassMatchSets)
            {
                if (massMatchType == E_MATCH_MASS_SETS.Intact_Protein)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "Match intact protein.");
                    // Requests minimal pair matches, then relabels each returned match as
                    // Intact_Protein.
                    SyntheticMatchInformationCollection tempSet = DoSyntheticMatch(proteinSequencesInfo, ref totalList, matchParams, true);
                    foreach (SyntheticMatchInformation match in tempSet)
                    {
                        match.Description = E_MATCH_MASS_SETS.Intact_Protein;
                        syntheticMatchResults.Add(match);
                    }
                }
                // Either single-modification value triggers a full pass, so a set list holding
                // both runs the search twice and adds both result groups.
                if (massMatchType == E_MATCH_MASS_SETS.Intact_single_match_mods || massMatchType == E_MATCH_MASS_SETS.Intact_single_match_mods_unknown_modification)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "Match predicted modifications.");
                    // Read from app config on each pass, defaulting to true. False selects the
                    // legacy path.
                    bool useMixMatchModifications = BaseUtilities.GetAppConfigSetting<bool>("UseMixMatchModificationsForIntactProtein", true);
                    NotifyFunctionProgress(ProgressStage.StagePatternComparison, "Matching sequences", 0);
                    if (useMixMatchModifications == true)
                    {                        
                        // Caps the modifications the enumerator may combine per chain, with a
                        // default of 10.
                        int maximumPredictedModificationsPerChain = BaseUtilities.GetAppConfigSetting<int>("MaxIndividualMixMatchModificationsForIntactProtein", 10);
                        
                        foreach (SyntheticInformation seqLoc in proteinSequencesInfo)
                        {
                            // index counts compounds within the current sequence, so it resets and
                            // progress restarts from 0 for each sequence.
                            int index = 0;
                            foreach (CompoundInformation compound in totalList)
                            {
                                // One enumerator per pair of sequence and compound, seeded with
                                // the sequence's theoretical average mass.
                                MixMatchModificationsEnumerator mixMatchEnum = new MixMatchModificationsEnumerator((double)seqLoc.TheoreticalAvgMass, compound, matchParams, arrProteinPredictedMods, seqLoc, _reScaling, index, maximumPredictedModificationsPerChain);
                                // Cancellation is checked before each pair. It returns the matches
                                // collected so far and skips the finish trace.
                                if (cancellIndicator_ != null && cancellIndicator_.Cancel == true)
                                {
                                    return syntheticMatchResults;
                                }
                                // Progress is index over the compound count; compound 5 of 20
                                // reports 25.
                                NotifyFunctionProgress(ProgressStage.StageImportantHit, "Processing compound " + index, (int)(100.0 * ((double)index / (double)totalList.Count)));
                                mixMatchEnum.CancelIndicator = CancelIndicator;
                                SyntheticMatchInformationCollection matches = mixMatchEnum.GetMatches();
                                foreach (SyntheticMatchInformation match in matches)
                                {
                                    syntheticMatchResults.Add(match);
                                }
                                index++;
                            }
                        }                        
                    }
                    else //revert to the legacy method of pure-individual modifications (for protein level only)
                    {
                        DoLegacySingleMatchModification(matchParams, arrProteinPredictedMods, proteinSequencesInfo, ref totalList, ref syntheticMatchResults);
                    }

                }
            }
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            return syntheticMatchResults;
        }

        /// <summary>
        /// old, less inclusive method of producing single mods only... only valid for protein level.
        /// </summary>
        /// <param name="matchParams"></param>
        /// <param name="arrProteinPredictedMods"></param>
        /// <param name="proteinSequencesInfo"></param>
        /// <param name="arrCompMatchList"></param>
        /// <param name="results"></param>
        private void DoLegacySingleMatchModification(MatchParameters matchParams, string[] arrProteinPredictedMods, SyntheticInformationCollection proteinSequencesInfo, ref CompoundInformationCollection arrCompMatchList, ref SyntheticMatchInformationCollection results)
        {
            // Collects the variable-modification targets of every sequence into one collection
            // first, so DoSyntheticMatch runs a single time over all of them instead of once per
            // sequence.
            SyntheticInformationCollection proteinPredictedMods = new SyntheticInformationCollection();
            // The predicted modifications of every sequence are collected before DoSyntheticMatch.
            foreach (SyntheticInformation sequenceLocationInformation in proteinSequencesInfo)
            {
                SyntheticInformationCollection sequencePredictedMods;
                GetIntactProteinVariableModificationTargetList(sequenceLocationInformation, arrProteinPredictedMods, out sequencePredictedMods);
                foreach (SyntheticInformation predictedMod in sequencePredictedMods)
                {
                    proteinPredictedMods.Add(predictedMod);
                }
            }

            // Minimal pair matching is requested, as in the intact-protein pass. The braces below
            // only scope tempSet.
            bool getMinimalPairMatches = true;
            {
                SyntheticMatchInformationCollection tempSet = DoSyntheticMatch(proteinPredictedMods, ref arrCompMatchList, matchParams, getMinimalPairMatches);
                foreach (SyntheticMatchInformation match in tempSet)
                {
                    // Every result is labelled Intact_single_match_mods, including when
                    // MatchProtein reached this path through the unknown-modification set.
                    match.Description = E_MATCH_MASS_SETS.Intact_single_match_mods;
                    results.Add(match);
                }
            }
        }
        #endregion Match
    }
}
