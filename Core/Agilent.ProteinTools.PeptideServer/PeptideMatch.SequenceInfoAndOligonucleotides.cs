using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.PeptideServer
{

    public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
    {

        /// <summary>
        /// Validate the input peptide sequence and (optional) chemical modifications and links, and then compute
        /// its chemical formula and mass values.
        /// </summary>
        /// <param name="seqInfo">Peptide sequence with N- and C-terminus settings and (optional) chemical modifications and links.</param>
        /// <param name="strFormula">Output sequence chemical formula.</param>
        /// <param name="dMonoMass">Output monoisotopic mass of the sequence.</param>
        /// <param name="dAvgMass">Output average mass of the sequence.</param>
        /// <param name="dApexMass">Output most abundant (apex) mass of the sequence.</param>
        public void ComputeAllSequenceInfo(SequenceInformation seqInfo, out string strFormula,
            out double dMonoMass, out double dAvgMass, out double dApexMass)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            strFormula = "";
            dMonoMass = 0.0;
            dAvgMass = 0.0;
            dApexMass = 0.0;
            if (seqInfo == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "seqInfo is null");
                throw new ArgumentNullException("seqInfo object is null or empty");
            }

            try
            {
                // Compute sequence (without modifications or links) chemical formula & monoisotopic, avg & apex mass
                string sFormulaSeq = "";
                double dMonoMassSeq = 0.0;
                double dAvgMassSeq = 0.0;
                double dApexMassSeq = 0.0;
                var dataDictionary = _dataDictionary;
                dataDictionary.GetSequenceFormula(seqInfo.SequenceType, seqInfo.Sequences, true, out sFormulaSeq);
                sFormulaSeq = sFormulaSeq.Trim();
                // An empty sequence formula leaves the sequence masses at zero, so the result is
                // only the modification and link offsets.
                if (sFormulaSeq != string.Empty)
                    dataDictionary.GetFormulaMass(sFormulaSeq, out dMonoMassSeq, out dAvgMassSeq, out dApexMassSeq);

                // Compute modification mass offsets
                double monoModSum = 0.0;
                double avgModSum = 0.0;
                double apexModSum = 0.0;
                SequenceModificationCollection vColMods = seqInfo.Modifications;
                // The count is read once before the loop, so the collection must not change while
                // the offsets are summed.
                for (int i = 0, iEnd = vColMods.Count; i < iEnd; i++)
                {
                    double monoMod = 0.0;
                    double avgMod = 0.0;
                    double apexMod = 0.0;
                    string lossFormula = "";
                    string gainFormula = "";
                    string modName = vColMods[i].ModificationName;
                    if (seqInfo.SequenceType == E_SEQUENCE_TYPE.OligoNucleotide)
                    {
                        // For oligonucleotides every modification entry counts as the loss of one
                        // HPO3, whatever its name. The ModificationTable is not consulted on this
                        // branch, so an unknown name never throws here.
                        lossFormula = "HPO3";
                        gainFormula = "";
                        dataDictionary.ComputeDeltaMass(lossFormula, gainFormula, out monoMod, out avgMod, out apexMod);
                        monoModSum += monoMod;
                        avgModSum += avgMod;
                        apexModSum += apexMod;
                    }
                    else
                    {
                        // Rows.Find searches the ModificationTable primary key, so modName must
                        // match a key value exactly. A name that is not found stops the whole
                        // computation with the exception below.
                        DataRow dataRow = _dataDictionary.GetDataDictionary().Tables["ModificationTable"].Rows.Find((object)modName);
                        if (dataRow != null)
                        {
                            lossFormula = (string)dataRow["LossFormula"];
                            gainFormula = (string)dataRow["GainFormula"];
                            dataDictionary.ComputeDeltaMass(lossFormula, gainFormula, out monoMod, out avgMod, out apexMod);
                            monoModSum += monoMod;
                            avgModSum += avgMod;
                            apexModSum += apexMod;
                        }
                        else
                        {
                            string sErrMsg = string.Format(BaseUtilities.GetResourceString("Modification_Not_Exist", true), modName);
                            Trace.WriteLineIf(ts.TraceVerbose, sErrMsg);
                            throw new ArgumentOutOfRangeException(sErrMsg);
                        }
                    }
                }

                // Compute link mass offsets
                double monoLinkMod = 0.0;
                double avgLinkMod = 0.0;
                double apexLinkMod = 0.0;
                SequenceLinkCollection linkColl = seqInfo.Links;
                for (int i = 0, iEnd = linkColl.Count; i < iEnd; i++)
                {
                    string linkName = linkColl[i].LinkName;
                    // Links are looked up in the LinkTable for every sequence type, including
                    // oligonucleotides. An unknown link name throws.
                    DataRow dataRow = _dataDictionary.GetDataDictionary().Tables["LinkTable"].Rows.Find((object)linkName);
                    if (dataRow != null)
                    {
                        string lossFormula = (string)dataRow["LossFormula"];
                        string gainFormula = (string)dataRow["GainFormula"];
                        double monoMod = 0.0;
                        double avgMod = 0.0;
                        double apexMod = 0.0;
                        dataDictionary.ComputeDeltaMass(lossFormula, gainFormula, out monoMod, out avgMod, out apexMod);
                        monoLinkMod += monoMod;
                        avgLinkMod += avgMod;
                        apexLinkMod += apexMod;
                    }
                    else
                    {
                        string sErrMsg = string.Format(BaseUtilities.GetResourceString("Link_Not_Exist", true), linkName);
                        Trace.WriteLineIf(ts.TraceVerbose, sErrMsg);
                        throw new ArgumentOutOfRangeException(sErrMsg);
                    }
                }

                // Create string of chemical formula of the sequence inclusive of chemical modifcations
                // by constructing a list of each chemical element and number of atoms and then converting
                // to string representation (e.g. H2O1, etc.)
                SortedList elementList = new SortedList();
                // The formula string is built from element counts that are computed separately
                // from the mass offsets above. A change to how modifications or links are applied
                // must be made in both places, or the formula and the masses will disagree.
                GetSeqInfoElementList(seqInfo, out elementList);
                if (elementList != null)
                {
                    // SortedList orders the element keys by string comparison, so the formula is
                    // written in that order (for example C, H, N, O, P) rather than in Hill order.
                    if (seqInfo.SequenceType != E_SEQUENCE_TYPE.OligoNucleotide)
                    {
                        for (int i = 0; i < elementList.Count; i++)
                        {
                            int elementValue = (int)elementList.GetByIndex(i);
                            string elementKey = (string)elementList.GetKey(i);
                            string usedElementValue;
                            // A count of 1 is written as the bare symbol, so H1 becomes H.
                            if (elementValue == 1)
                            {
                                usedElementValue = elementKey;
                            }
                            else
                            {
                                usedElementValue = elementKey + elementValue;
                            }
                            strFormula = strFormula + usedElementValue;
                        }
                    }
                    else
                    {   //subtract 1 hydrogen, 1 phosphorous and 3 oxygen
                        // Exactly one H, one P and three O are removed in total, however many
                        // modifications the oligo carries. The mass path instead subtracts HPO3
                        // once per modification, so the two match only when there is a single
                        // modification, which is what MatchOligonucleotide supplies. For example,
                        // C10H14N5O7P is written as C10H13N5O4.
                        for (int i = 0; i < elementList.Count; i++)
                        {
                            int elementValue = (int)elementList.GetByIndex(i);
                            string elementKey = (string)elementList.GetKey(i);
                            if (elementKey == "H" || elementKey == "P")
                            {
                                // A count is reduced only when enough atoms are present, so a
                                // count never goes negative. An element that lacks enough atoms
                                // keeps its full count.
                                if (elementValue >= 1)
                                    elementValue = elementValue - 1;
                            }
                            else if (elementKey == "O")
                            {
                                if (elementValue >= 3)
                                    elementValue = elementValue - 3;
                            }
                            string usedElementValue;
                            if (elementValue == 1)
                            {
                                usedElementValue = elementKey;
                            }
                            else if (elementValue == 0)
                            {
                                usedElementValue = "";
                            }
                            else
                            {
                                usedElementValue = elementKey + elementValue;
                            }
                            strFormula = strFormula + usedElementValue;
                        }
                    }
                }

                // Add mass offsets to sequence masses 
                dMonoMass = dMonoMassSeq + monoModSum + monoLinkMod;
                dAvgMass = dAvgMassSeq + avgModSum + avgLinkMod;
                dApexMass = dApexMassSeq + apexModSum + apexLinkMod;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// Validate the input peptide sequence and (optional) chemical modifications and links,
        /// and then compute list of each chemical element and number of atoms
        /// </summary>
        /// <param name="seqInfo">Peptide sequence with N- and C-terminus settings and (optional) chemical modifications and links.</param>
        /// <param name="elementList">Output sequence sorted list of chemical elements</param>
        public void GetSeqInfoElementList(SequenceInformation seqInfo, out SortedList elementList)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            elementList = null;
            if (seqInfo == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "seqInfo is null");
                throw new ArgumentNullException("seqInfo object is null or empty");
            }
            try
            {
                // Compute sequence (without modifications or links) chemical formula
                string sFormulaSeq = "";
                var dataDictionary = _dataDictionary;
                // This uses the same sequence formula call as ComputeAllSequenceInfo, so the
                // element counts start from the same base as the masses.
                dataDictionary.GetSequenceFormula(seqInfo.SequenceType, seqInfo.Sequences, true, out sFormulaSeq);
                sFormulaSeq = sFormulaSeq.Trim();
                if (sFormulaSeq != string.Empty)
                {
                    SortedList elementsList;
                    dataDictionary.GetElementCountsList(sFormulaSeq, out elementsList);
                    // elementList stays null when the sequence formula is empty. The add and
                    // subtract calls below receive it by ref and are left to create or fill it.
                    elementList = elementsList;
                }

                // Create sorted list of element key, counts pairs
                SortedList tempMonoModSumList;
                SequenceModificationCollection vColMods = seqInfo.Modifications;
                for (int i = 0, iEnd = vColMods.Count; i < iEnd; i++)
                {
                    string modName = vColMods[i].ModificationName;
                    // Unlike ComputeAllSequenceInfo, a modification that is not found is skipped
                    // here rather than thrown. For oligonucleotides the name is still looked up in
                    // the ModificationTable, whereas the mass path uses a fixed HPO3.
                    DataRow dataRow = _dataDictionary.GetDataDictionary().Tables["ModificationTable"].Rows.Find((object)modName);
                    if (dataRow != null)
                    {
                        string gainFormula = (string)dataRow["GainFormula"];
                        gainFormula = gainFormula.Trim();
                        if (gainFormula != string.Empty)
                        {
                            dataDictionary.GetElementCountsList(gainFormula, out tempMonoModSumList);
                            dataDictionary.AddElementCountsList(ref elementList, tempMonoModSumList);
                        }

                        string lossFormula = (string)dataRow["LossFormula"];
                        lossFormula = lossFormula.Trim();
                        if (lossFormula != string.Empty)
                        {
                            dataDictionary.GetElementCountsList(lossFormula, out tempMonoModSumList);
                            dataDictionary.SubtractElementCountsList(ref elementList, tempMonoModSumList);
                        }
                    }
                }

                // Create list of element counts for links
                SortedList tempMonoLinkSumList;
                SequenceLinkCollection linkColl = seqInfo.Links;
                for (int i = 0, iEnd = linkColl.Count; i < iEnd; i++)
                {
                    string linkName = linkColl[i].LinkName;
                    // A link that is not found is skipped silently, in the same way as
                    // modifications above.
                    DataRow dataRow = _dataDictionary.GetDataDictionary().Tables["LinkTable"].Rows.Find((object)linkName);
                    if (dataRow != null)
                    {
                        string gainFormula = (string)dataRow["GainFormula"];
                        gainFormula = gainFormula.Trim();
                        if (gainFormula != string.Empty)
                        {
                            dataDictionary.GetElementCountsList(gainFormula, out tempMonoLinkSumList);
                            dataDictionary.AddElementCountsList(ref elementList, tempMonoLinkSumList);
                        }

                        string lossFormula = (string)dataRow["LossFormula"];
                        lossFormula = lossFormula.Trim();
                        if (lossFormula != string.Empty)
                        {
                            dataDictionary.GetElementCountsList(lossFormula, out tempMonoLinkSumList);
                            dataDictionary.SubtractElementCountsList(ref elementList, tempMonoLinkSumList);
                        }
                    }
                }
            }

            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// Export fragment ion match results to CSV file
        /// </summary>
        /// <param name="fileLocation">String path (optional, use blank in which case location defaults to C:\temp)</param>
        /// <param name="arrFragmentIonInfo"></param>
        private void ExportToCSVFile(string fileLocation, FragmentIonInformationCollection arrFragmentIonInfo)
        {
            System.IO.FileStream fs = null;
            System.IO.StreamWriter sw = null;
            string delimiter = ",";

            // Only an empty string selects the default path. A null path goes on to the FileStream
            // constructor.
            if (fileLocation == "")
            {
                fileLocation = "C:\\temp\\PeptideServerExportFile.csv";
            }

            // open file for writing
            fs = new System.IO.FileStream(fileLocation, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            sw = new System.IO.StreamWriter(fs);

            // write header line
            string strWriteLine = "";
            strWriteLine = "Compound Name" + delimiter
                + "Formula" + delimiter
                + "Nominal Mass" + delimiter
                + "Precursor Ion" + delimiter
                + "Precursor Ion Charge" + delimiter
                + "Product Ion" + delimiter
                + "Product Ion Charge" + delimiter
                + "Product Ion Name" + delimiter
                + "AA N-term" + delimiter
                + "AA C-term" + delimiter
                + "Comment";
            sw.WriteLine(strWriteLine);

            // loop through rows and write to file
            string strDetailsWriteLine = "";
            FragmentIonInformation compoundInfo;
            string compoundDetails;
            FragmentIonInfoDetailsCollection fragmentIonDetails;
            foreach (FragmentIonInformation tempFragmentIonInfo in arrFragmentIonInfo)
            {
                // write summary
                compoundInfo = tempFragmentIonInfo;
                // These five summary fields end with a delimiter. Together with the six detail
                // fields below they make the eleven columns of the header.
                compoundDetails = compoundInfo.precursorIon.SequenceName + delimiter
                    + compoundInfo.precursorIon.Sequence + delimiter
                    + Convert.ToString(compoundInfo.precursorIon.PrecursorMonoMass) + delimiter
                    + Convert.ToString(compoundInfo.precursorIon.PrecursorMZ) + delimiter
                    + Convert.ToString(compoundInfo.precursorIon.PrecursorZ) + delimiter;
                fragmentIonDetails = compoundInfo.FragmentIonDetails;

                // loop through details and write details to file
                foreach (FragmentIonInfoDetails tempFragmentIonDetails in fragmentIonDetails)
                {
                    strDetailsWriteLine = Convert.ToString(tempFragmentIonDetails.FragmentIonMZ) + delimiter
                        + Convert.ToString(tempFragmentIonDetails.FragmentIonZ) + delimiter
                        + compoundInfo.FragmentIonName + delimiter
                        + compoundInfo.AAonNTerm + delimiter
                        + compoundInfo.AAonCTerm + delimiter
                        + tempFragmentIonDetails.Comments;
                    strWriteLine = compoundDetails + strDetailsWriteLine;
                    sw.WriteLine(strWriteLine);
                }
            }
            // close file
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
        /// Export top 25 peaks to CSV file
        /// </summary>
        /// <param name="fileLocation">String path (optional, use blank in which case location defaults to C:\temp)</param>
        /// <param name="top25Peaks"></param>
        private void ExportTop25PeaksToCSVFile(string fileLocation, List<IMsPeak> top25Peaks)
        {
            System.IO.FileStream fs = null;
            System.IO.StreamWriter sw = null;
            string delimiter = ",";

            if (fileLocation == "")
            {
                fileLocation = "C:\\temp\\top25Peaks.csv";
            }

            // open file for writing
            fs = new System.IO.FileStream(fileLocation, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            sw = new System.IO.StreamWriter(fs);

            // write header line
            string strWriteLine = "";
            strWriteLine = "PeakMZ" + delimiter
                + "Height";
            sw.WriteLine(strWriteLine);

            // loop through rows and write to file
            string strDetailsWriteLine = "";
            // Peaks are written in the list's order. The method does not sort or limit them to 25.
            foreach (IMsPeak peak in top25Peaks)
            {
                // Each row ends with a delimiter after Height, so it holds one more field than the
                // header.
                strDetailsWriteLine = Convert.ToString(peak.CenterX) + delimiter
                + Convert.ToString(peak.Height) + delimiter;
                sw.WriteLine(strDetailsWriteLine);
            }
            // close file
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
        /// Export top 25 peaks to CSV file
        /// </summary>
        /// <param name="fileLocation">String path (optional, use blank in which case location defaults to C:\temp)</param>
        /// <param name="top25Peaks"></param>
        private void ExportTop25PeaksToCSVFile(string fileLocation, IPeakList top25Peaks)
        {
            System.IO.FileStream fs = null;
            System.IO.StreamWriter sw = null;
            string delimiter = ",";

            if (fileLocation == "")
            {
                fileLocation = "C:\\temp\\top25Peaks.csv";
            }

            // open file for writing
            fs = new System.IO.FileStream(fileLocation, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            sw = new System.IO.StreamWriter(fs);

            // write header line
            string strWriteLine = "";
            strWriteLine = "PeakMZ" + delimiter
                + "Height";
            sw.WriteLine(strWriteLine);

            // loop through rows and write to file
            string strDetailsWriteLine = "";
            // The IPeakList is enumerated as IMsPeak, so each of its elements must be an IMsPeak
            // or the cast fails.
            foreach (IMsPeak peak in top25Peaks)
            {
                strDetailsWriteLine = Convert.ToString(peak.CenterX) + delimiter
                + Convert.ToString(peak.Height) + delimiter;
                sw.WriteLine(strDetailsWriteLine);
            }
            // close file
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
        /// matches provided oligo information to databases of formulae (unknown oligos)
        /// </summary>
        /// <param name="seqInfo">oligo mass object</param>
        /// <param name="arrCompList">The compounds to match against</param>
        /// <param name="matchParams"></param>
        /// <param name="arrEnumMassMatchSets"></param>
        /// <returns>list of match results</returns>
        public SyntheticMatchInformationCollection MatchOligonucleotide(SequenceInformation seqInfo, CompoundInformation[] arrCompList, MatchParameters matchParams, MatchSetCollection arrEnumMassMatchSets)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            SyntheticMatchInformationCollection tempSynMatches = new SyntheticMatchInformationCollection();
            try
            {
                if (seqInfo == null || arrCompList == null)
                {
                    tempSynMatches = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - seqInfo or arrCompList is null");
                    throw new ArgumentNullException("seqInfo or arrCompList object is null");
                }

                //add this mod to oligonucleotide - not provided by user
                seqInfo.Modifications = new SequenceModificationCollection();
                SequenceModification modification5Prime = new SequenceModification("5'-OH", "^", true);
                seqInfo.Modifications.Add(modification5Prime);

                // Compute sequence info (chemical formula; monoisotopic, average and apex masses)
                string sFormula = "";
                double dMonoMass = 0;
                double dAvgMass = 0;
                double dApexMass = 0;

                ComputeAllSequenceInfo(seqInfo, out sFormula, out dMonoMass, out dAvgMass, out dApexMass);
                // Only the monoisotopic mass is stored on seqInfo. The average and apex masses
                // computed here are not kept.
                seqInfo.SequenceMonoMass = dMonoMass;

                // put values in collection - convert to type CompoundInformationCollection
                CompoundInformationCollection compList = new CompoundInformationCollection();
                // The array is copied into a collection because DoSyntheticMatch takes the list by
                // ref and may modify it. Every match set shares this same list.
                foreach (CompoundInformation compound in arrCompList)
                {
                    compList.Add(compound);
                }

                // Intact Oligonucleotide
                SyntheticInformationCollection arrOligoMatchKeys;
                // The intact match keys are computed once and reused by both match sets, so
                // truncations are derived from the intact keys, including any variable
                // modifications.
                GetIntactOligoInfo(seqInfo, out arrOligoMatchKeys);

                // Process each requested match set
                foreach (E_MATCH_MASS_SETS matchSet in arrEnumMassMatchSets)
                {
                    // Only intact oligonucleotides
                    if (matchSet == E_MATCH_MASS_SETS.MatchIntactOligo)
                    {
                        Trace.WriteLineIf(ts.TraceVerbose, "Match intact oligonucleotide.");
                        bool modificationSearch = true;
                        // Each match is tagged with the set that produced it, so callers can
                        // separate intact results from truncation results in the combined list.
                        SyntheticMatchInformationCollection matches = DoSyntheticMatch(arrOligoMatchKeys, ref compList, matchParams, modificationSearch);
                        foreach (SyntheticMatchInformation sm in matches)
                        {
                            sm.Description = E_MATCH_MASS_SETS.MatchIntactOligo;
                            tempSynMatches.Add(sm);
                        }
                    }

                    // Oligonucleotide truncations
                    if (matchSet == E_MATCH_MASS_SETS.MatchOligoTruncations)
                    {
                        Trace.WriteLineIf(ts.TraceVerbose, "Match predicted protein modifications.");
                        // Loop through oligo match key masses - generate truncations for each key
                        SyntheticInformationCollection arrOligoTruncationStrings = new SyntheticInformationCollection();
                        foreach (SyntheticInformation synInfo in arrOligoMatchKeys)
                        {
                            //Generate truncations for each key
                            SyntheticInformationCollection arrOligoTerminalTruncations;
                            GetOligoTruncations(seqInfo, synInfo, out arrOligoTerminalTruncations);

                            // Add each new entry only once   
                            foreach (SyntheticInformation synInfo2 in arrOligoTerminalTruncations)
                            {
                                if (!arrOligoTruncationStrings.Contains(synInfo2))
                                {
                                    arrOligoTruncationStrings.Add(synInfo2);
                                }
                            }
                        }

                        bool modificationSearch = true;
                        SyntheticMatchInformationCollection matches = DoSyntheticMatch(arrOligoTruncationStrings, ref compList, matchParams, modificationSearch);
                        foreach (SyntheticMatchInformation sm in matches)
                        {
                            sm.Description = E_MATCH_MASS_SETS.MatchOligoTruncations;
                            tempSynMatches.Add(sm);
                        }
                    }
                }//for matchSet


            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

            return tempSynMatches;
        } // MatchOligonucleotide


        /// <summary>
        /// Accepts an oligonucleotide as a formula object and computes the intact oligo match strings
        /// Intact includes variable chemical modifications
        /// </summary>
        /// <param name="seqInfo">Oligonucleotide sequence with 5'- and 3'- terminal phosphate settings and (optional) chemical modifications.</param>
        /// <param name="arrOligoMatchList">sorted list of matched chemical strings and corresponding match items with which we will match compound metabolite database </param>
        public void GetIntactOligoInfo(SequenceInformation seqInfo, out SyntheticInformationCollection arrOligoMatchList)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            arrOligoMatchList = new SyntheticInformationCollection();
            try
            {
                if (seqInfo == null)
                {
                    arrOligoMatchList = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "seqInfo is null");
                    throw new ArgumentNullException("seqInfo object is null");
                }

                GetIntactInfoWithVariableModifications(seqInfo, ref arrOligoMatchList);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        } // GetIntactOligoInfo

        /// <summary>
        /// Returns terminal truncations of the given oligo match information
        /// </summary>
        /// <param name="seqInfo">Oligonucleotide sequence with 5'- and 3'- terminal phosphate settings and (optional) chemical modifications.</param>
        /// <param name="synInfo">oligo match information</param>
        ///<param name="arrOligoTruncationList">output of oligo truncations matched counterparts</param>
        public void GetOligoTruncations(SequenceInformation seqInfo, SyntheticInformation synInfo, out SyntheticInformationCollection arrOligoTruncationList)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            arrOligoTruncationList = new SyntheticInformationCollection();
            try
            {

                if (synInfo == null)
                {
                    arrOligoTruncationList = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "synInfo is null");
                    throw new ArgumentNullException("synInfo object is null");
                }

                // i holds the location count and n is the index, so every chain location of the
                // key is truncated in turn.
                for (int i = synInfo.SyntheticLocations.Count, n = 0; n < i; n++)
                {
                    string strSytheticID = synInfo.SyntheticLocations[n].SubSequence;
                    int intSyntheticIDLength = strSytheticID.Length;

                    // A single-nucleotide subsequence yields no truncations.
                    if (intSyntheticIDLength > 1)// if we have more than one nt
                    {
                        // curPosition runs from 1 to one less than the full length, so the last pass
                        // leaves a single nucleotide. For "ACG" the passes
                        // remove "A" and "AC", leaving "CG" and "G".
                        for (int k = 0; k < intSyntheticIDLength - 1; k++)
                        {
                            SyntheticInformation newSynInfo = new SyntheticInformation();   // create new oligomatch-obj, which is subest of orginal one.

                            // Masses start from the parent's full-length values and are reduced by
                            // the removed nucleotides. The apex mass is not carried over.
                            newSynInfo.TheoreticalMass = synInfo.TheoreticalMass; // take over already caluclate theoretical mass from the "parent" oligomatch-obj (full length)
                            newSynInfo.TheoreticalAvgMass = synInfo.TheoreticalAvgMass;

                            newSynInfo.Description = E_MATCH_MASS_SETS.MatchOligoTruncations; // classification of our new oligomatch-obj to truncations (shorter than full length)

                            // set object of synthetic locations -  > nucleotide
                            foreach (SyntheticSeqLocation seqloc in synInfo.SyntheticLocations)
                            {
                                SyntheticSeqLocation s = new SyntheticSeqLocation();
                                s.ChainName = seqloc.ChainName;
                                s.SubSequence = seqloc.SubSequence;
                                newSynInfo.SyntheticLocations.Add(s);
                            }

                            // re-register original mod objects - > nucleotide (e.g. phosphate groups)
                            newSynInfo.Modifications = new SequenceModificationCollection();
                            // The modifications are copied unchanged, so a truncation keeps every
                            // modification of the parent even when its position lies in the
                            // removed part.
                            foreach (SequenceModification M0 in synInfo.Modifications)
                            {
                                SequenceModification modCopy = new SequenceModification();
                                modCopy.ModificationPosition = M0.ModificationPosition;
                                modCopy.ModificationName = M0.ModificationName;
                                modCopy.IsVariableModification = M0.IsVariableModification;
                                newSynInfo.Modifications.Add(modCopy);
                            }

                            double monoMassTruncated = 0;
                            double avgMassTruncated = 0;

                            string tempStr;
                            string[] nmpArr;
                            int curPosition = k + 1;

                            //Truncations (take the first curPosition nucleotides)
                            tempStr = strSytheticID.Substring(0, curPosition);

                            newSynInfo.PredictedModification = "";

                            nmpArr = new string[curPosition];

                            // sum up the masses of the truncated nucleotides
                            for (int j = 0; j < curPosition; j++)
                            {
                                IChemDataDictionary dataDictionary = _dataDictionary;

                                nmpArr[j] = tempStr.Substring(j, 1);
                                // Each character is looked up as a DNA nucleotide, one character
                                // per residue. A multi-character residue code would be split into
                                // separate characters.
                                IDNANucleotide dnaNucleotide = dataDictionary.GetDNANucleotide(nmpArr[j]);

                                double monoMassFormula_N = 0.0;
                                double avgMassFormula_N = 0.0;
                                double apexMassFormula_N = 0.0;

                                string nmpFormula = dnaNucleotide.DNANucleotideFormula.Trim();
                                // A nucleotide with an empty formula contributes zero mass.
                                if (nmpFormula != string.Empty)
                                    dataDictionary.GetFormulaMass(nmpFormula, out monoMassFormula_N, out avgMassFormula_N, out apexMassFormula_N);//returns the mono, avg and apex mass of this i.e. NMP formula string

                                monoMassTruncated += monoMassFormula_N;
                                avgMassTruncated += avgMassFormula_N;
                            }

                            newSynInfo.TheoreticalMass = newSynInfo.TheoreticalMass - monoMassTruncated;
                            newSynInfo.TheoreticalAvgMass = newSynInfo.TheoreticalAvgMass - avgMassTruncated;

                            // set subsequence
                            newSynInfo.SyntheticLocations[n].SubSequence = newSynInfo.SyntheticLocations[n].SubSequence.Substring(curPosition);

                            // Uniqueness again relies on SyntheticInformation equality, so equal
                            // truncations from different passes are kept only once.
                            if (!arrOligoTruncationList.Contains(newSynInfo))// Add only unique values
                            {
                                arrOligoTruncationList.Add(newSynInfo);
                            }
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        } // GetOligoTruncations

    } // class
} // namespace
