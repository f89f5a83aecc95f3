/*
 * Runs a protein digest over a sequence definition and returns it either as the raw digest
 * collection or as a DataSet table. Both public methods convert the definition with
 * SequenceMatcher, digest it with ProteinDigest.DigestForDisplayInUI, and write "In Digest"/"Out
 * Digest" trace lines around the work. DigestList also flattens each digest entry into a
 * BioProteinDigest row through ConvertDigestInfoToDigestListItem, numbers the rows and builds a
 * table named "BioProteinDigestTable".
 */
using System;
using System.Diagnostics;
using System.Data;
using Agilent.ProteinTools.PeptideServer;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class BioProteinDigestUtil
    {

        /// <summary>
        /// Throws ArgumentNullException for a null definition; other exceptions propagate
        /// unchanged.
        /// </summary>
        public static DigestInformationCollection DigestCollection(IPSetSequenceDefinition seqDef)
        {
            Trace.WriteLine("In Digest");

            try
            {
                if (seqDef == null)
                {
                    Trace.WriteLine("Error - seqInfo is null");
                    throw new ArgumentNullException("Input parameter is null");
                }

                SequenceInformation seqInfo = SequenceMatcher.ConvertPSetSeqDefToSeqInfo(seqDef);
                DigestInformationCollection digestInfoCollection = new DigestInformationCollection();

                // Instantiating a ProteinDigest Object and passing the seqInfo to the Constructor
                // then calling DigestForDisplayInUI Method on it
                ProteinDigest proteinDigest = new ProteinDigest(seqInfo);
                digestInfoCollection = proteinDigest.DigestForDisplayInUI();

                return digestInfoCollection;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Trace.WriteLine("Out Digest");
            }
        }

        /// <summary>
        /// The first BioProteinDigest is only a template: each row is copied from its empty value
        /// dictionary before it is filled.
        /// </summary>
        public static DataSet DigestList(IPSetSequenceDefinition seqDef)
        {
            Trace.WriteLine("In Digest");

            try
            {
                BioProteinDigest bioProteinDigest = new BioProteinDigest();

                if (seqDef == null)
                {
                    Trace.WriteLine("Error - seqInfo is null");
                    throw new ArgumentNullException("Input parameter is null");
                }

                DigestInformationCollection digestInfoCollection = new DigestInformationCollection();

                SequenceInformation seqInfo = SequenceMatcher.ConvertPSetSeqDefToSeqInfo(seqDef);
                // Instantiating a ProteinDigest Object and passing the seqInfo to the Constructor
                // then calling DigestForDisplayInUI Method on it
                ProteinDigest proteinDigest = new ProteinDigest(seqInfo);
                digestInfoCollection = proteinDigest.DigestForDisplayInUI();

                string strTableName = "BioProteinDigestTable";
                BioProteinDigestList bioProteinDigestList = new BioProteinDigestList();

                long lID = 0;

                // Rows keep the order of the digest collection.
                foreach (DigestInformation digestInfo in digestInfoCollection)
                {
                    BioProteinDigest bioProteinDigestItem = new BioProteinDigest(bioProteinDigest);
                    //Converting the returned DigestInfo to table
                    ConvertDigestInfoToDigestListItem(digestInfo, ref bioProteinDigestItem);
                    // IDs start at 0 and rise by one per row, so the key attribute is unique
                    // within this table.
                    bioProteinDigestItem.ValueDictionary[ResultAttribute.BioProteinDigestID] = lID++;
                    bioProteinDigestList.Add(bioProteinDigestItem);
                }

                // An empty digest collection still produces a table, with no rows.
                return CoreUtilities.CreateDataSet(strTableName, bioProteinDigestList);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Trace.WriteLine("Out Digest");
            }
        }


        /// <summary>
        /// Joins each repeated part of a digest entry into one display string per column, and
        /// leaves an empty string when a collection has no items. Modifications become "Name(pos)"
        /// joined by "; ". Links become "Name(start-end)". Locations, subsequences and missed
        /// cleavages are joined by " + ".
        /// </summary>
        private static void ConvertDigestInfoToDigestListItem(DigestInformation digestInfo, ref BioProteinDigest bioProteinDigest)
        {
            try
            {
                // The target mass is stored under the monoisotopic attribute, which the static
                // unit dictionary maps to Dalton.
                bioProteinDigest.ValueDictionary[ResultAttribute.BioProteinDigest_MonoisotopicMass] = digestInfo.TargetMass;
                bioProteinDigest.ValueDictionary[ResultAttribute.BioProteinDigest_EnzymeName] = digestInfo.EnzymeName;

                //Append the mods
                string strMods = "";
                int iC = digestInfo.Modifications.Count;
                for (int iC2 = 0; iC2 < iC; iC2++)
                {
                    if (strMods == "")
                        strMods = digestInfo.Modifications[iC2].ModificationName + "(" +
                                    digestInfo.Modifications[iC2].ModificationPosition + ")";
                    else
                        strMods += ("; " + digestInfo.Modifications[iC2].ModificationName + "(" +
                                    digestInfo.Modifications[iC2].ModificationPosition + ")");
                }
                bioProteinDigest.ValueDictionary[ResultAttribute.BioProteinDigest_Modification] = strMods;

                //Append the links
                string strLinks = "";
                int iD = digestInfo.Links.Count;
                for (int iD2 = 0; iD2 < iD; iD2++)
                {
                    // Two links print as, for example, "L1(3-8); L2(10-15)".
                    if (strLinks == "")
                        strLinks = digestInfo.Links[iD2].LinkName + "(" + digestInfo.Links[iD2].LinkStartPosition + "-" + digestInfo.Links[iD2].LinkEndPosition + ")";
                    else
                        strLinks += ("; " + digestInfo.Links[iD2].LinkName + "(" + digestInfo.Links[iD2].LinkStartPosition + "-" + digestInfo.Links[iD2].LinkEndPosition + ")");
                }
                bioProteinDigest.ValueDictionary[ResultAttribute.BioProteinDigest_Link] = strLinks;

                //Append the location information
                string strLoc = "";
                string strSeq = "";
                string strMissCleavage = "";

                int iA = digestInfo.Locations.Count;
                for (int iA2 = 0; iA2 < iA; iA2++)
                {
                    string strChainName = "";
                    // A chain name that is empty after trimming makes Substring(0, 1) throw
                    // ArgumentOutOfRangeException.
                    string chainName = digestInfo.Locations[iA2].ChainName.Trim();
                    //This function returns Alphabetic character indicating the chain (Example: A, B).
                    strChainName = chainName.Substring(0, 1);

                    if (strLoc == "")
                    {
                        // Two locations give "A(1-10) + B(5-20)", the format that
                        // BioConfirmUtilities.GetSequenceLocationInfoNew parses back into names
                        // and positions.
                        strLoc = strChainName + "(" + digestInfo.Locations[iA2].SeqStartPosition + "-" + digestInfo.Locations[iA2].SeqEndPosition + ")";
                    }
                    else
                    {
                        strLoc += (" + " + strChainName + "(" + digestInfo.Locations[iA2].SeqStartPosition + "-" + digestInfo.Locations[iA2].SeqEndPosition + ")");
                    }

                    // Subsequences and missed-cleavage counts use the same " + " order as the
                    // positions, so the nth part of each column refers to the same location.
                    if (strSeq == "")
                    {
                        strSeq = digestInfo.Locations[iA2].SubSequence;
                    }
                    else
                    {
                        strSeq += (" + " + digestInfo.Locations[iA2].SubSequence);
                    }

                    if (strMissCleavage == "")
                    {
                        strMissCleavage = digestInfo.Locations[iA2].MissCleavage.ToString();
                    }
                    else
                    {
                        strMissCleavage += (" + " + digestInfo.Locations[iA2].MissCleavage.ToString());
                    }
                }

                bioProteinDigest.ValueDictionary[ResultAttribute.BioProteinDigest_Position] = strLoc;
                bioProteinDigest.ValueDictionary[ResultAttribute.BioProteinDigest_DigestSequence] = strSeq;
                bioProteinDigest.ValueDictionary[ResultAttribute.BioProteinDigest_MissCleavage] =
                    strMissCleavage;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
