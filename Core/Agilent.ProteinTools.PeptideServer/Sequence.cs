/*
 * Reads and writes a sequence description as an XML document and works out its chemical formula
 * and masses from a shared chemistry data dictionary. SaveSequenceInfo builds a Sequence_Info tree
 * from a SequenceInformation object. LoadSequenceInfo reads the same element paths back, then
 * calls ComputeAllSequenceInfo to fill in the formula and masses. ComputeAllSequenceInfo adds the
 * loss/gain deltas of each modification and link to the mass of the base sequence formula, then
 * calls GetSeqInfoElementList to rebuild the element counts that become the formula text.
 * ComputeSelectedSubSequenceInfo prices one fragment of a chain and picks which terminal groups to
 * add from where the fragment sits in its chain. All chemistry lookups go through
 * ChemDataDictionaryStore.Dictionary and its DataSet tables, and tracing goes through the static
 * TraceSwitch.
 */
using System;
using System.Collections;
using System.Xml;
using System.Diagnostics;
using System.Globalization;

using System.Data;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Enzyme;
using Agilent.ProteinTools.DataDictionary_Match;
using Agilent.ProteinTools.DataDictionary_Peptide;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.PeptideServer
{
    /// <summary>
    /// This class is to manipulate sequence 
    /// </summary>
	public class Sequence : ISequenceMgr
    {
        /// <summary>
        /// Define a new TraceSwitch that will be used for the tracing
        /// </summary>
        protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

        DataSet DDDataSet;

        /// <summary>
        /// Constuctor function of Sequence class.
        /// </summary>
        public Sequence()
        {
            IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
            DDDataSet = objChemDataDict.GetDataDictionary();
        }

        /// <summary>
        /// The method is to save all sequence information into a xml file.
        /// </summary>
        /// <param name="strFilePath">Sequence file path</param>
        /// <param name="seqInfo">Sequence information object</param>
        public void SaveSequenceInfo(string strFilePath, SequenceInformation seqInfo)
        {
            // The start trace is paired with the finish trace in the finally block, so the finish
            // line is written whether the save succeeds, fails validation or fails while writing
            // to disk.
            Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceInfo, Tm.Start);

            try
            {
                // The path is checked first. Null and empty string are both rejected with
                // ArgumentNullException before any XML is built.
                if (strFilePath == null || strFilePath == string.Empty)
                {
                    seqInfo = null;
                    Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, "Error - Sequence file path is null");
                    throw new ArgumentNullException("Error - Sequence file path is null or empty");
                }

                // A null information object is rejected with the same exception type as a bad
                // path, so callers can tell the two failures apart only by the message text.
                if (seqInfo == null)
                {
                    Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, "Error - seqInfo is null");
                    throw new ArgumentNullException("Error - seqInfo object is null or empty");
                }

                string s = string.Format("Save sequence to file: {0}.", strFilePath);
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, s);

                // The whole document is built in memory and written only by the single Save call
                // at the end, so an exception thrown while reading seqInfo leaves any existing
                // file at strFilePath as it was.
                XmlDocument doc = new XmlDocument();
                // The declaration carries version 1.0 only. Passing null for encoding and
                // standalone leaves those attributes out.
                XmlNode newNode = doc.CreateXmlDeclaration("1.0", null, null);
                doc.AppendChild(newNode);

                // The element and attribute names written below are the same strings
                // LoadSequenceInfo uses in its XPath queries and attribute comparisons. Renaming
                // one side without the other makes that part load as empty or default without any
                // error.
                XmlNode mainNode = doc.CreateElement("Sequence_Info");
                doc.AppendChild(mainNode);

                // Sequence type node
                XmlElement seqTypeNode = doc.CreateElement("Sequence_Type");
                // The type is stored as the enum member name produced by ToString, for example
                // protein. Loading accepts it only when Enum.IsDefined finds that exact name.
                string seqType = seqInfo.SequenceType.ToString();
                seqTypeNode.AppendChild(doc.CreateTextNode(seqType));
                mainNode.AppendChild(seqTypeNode);

                // Sequence name node
                XmlElement seqNameNode = doc.CreateElement("Sequence_Name");
                string seqName = seqInfo.SequenceName;
                seqNameNode.AppendChild(doc.CreateTextNode(seqName));
                mainNode.AppendChild(seqNameNode);

                // Sequence description node
                XmlElement seqDescNode = doc.CreateElement("Description");
                string seqDesc = seqInfo.SequenceDescription;
                seqDescNode.AppendChild(doc.CreateTextNode(seqDesc));
                mainNode.AppendChild(seqDescNode);

                // The Chains container is appended even when there are no chains, so every saved
                // document has the same top-level shape and the load side simply finds zero Chain
                // children.
                XmlElement seqChainMainNode = doc.CreateElement("Chains");
                mainNode.AppendChild(seqChainMainNode);
                // Chains and Sequences are parallel arrays: the loop runs over the Chains length
                // and reads Sequences at the same index, so Sequences needs at least as many
                // entries as Chains. For Chains {"A","B"} and Sequences {"MKT","GLV"} the result
                // is two Chain elements, A with MKT and B with GLV. When either array is null, no
                // Chain element is written.
                if (seqInfo.Chains != null && seqInfo.Sequences != null)
                {
                    int chainCount = seqInfo.Chains.Length;
                    string[] seqChain = seqInfo.Chains;
                    string[] seqS = seqInfo.Sequences;
                    for (int i = 0; i < chainCount; i++)
                    {
                        string strChain = seqChain[i];
                        // Add Chain node
                        XmlElement seqChainNode = doc.CreateElement("Chain");

                        // Add Chain name attribute
                        XmlAttribute sequenceChainAttr = doc.CreateAttribute("Chain_Name");
                        // Chain names are stored unchanged. ComputeSelectedSubSequenceInfo later
                        // picks a chain by whether its name starts with the first character of a
                        // position string, so the first character of each name is the one that
                        // matters there.
                        sequenceChainAttr.Value = strChain;
                        seqChainNode.Attributes.Append(sequenceChainAttr);

                        // Add Sequence attribute
                        XmlAttribute haarseqAttr = doc.CreateAttribute("Sequence");
                        haarseqAttr.Value = seqS[i];
                        seqChainNode.Attributes.Append(haarseqAttr);

                        // Add A Chain Node
                        seqChainMainNode.AppendChild(seqChainNode);
                    }
                }

                // Modifications
                XmlElement sequenceModMainNode = doc.CreateElement("Sequence_Modifications");
                // As with Chains, the modification container is written even when the collection
                // is null or empty.
                mainNode.AppendChild(sequenceModMainNode);
                if (seqInfo.Modifications != null)
                {
                    // Each modification becomes one Sequence_Modification element with Name and
                    // Positions attributes, in collection order. The position text is written as
                    // given and never parsed here. The sub-sequence code reads its first character
                    // as a chain id and the remainder as a location, with "^" and "$" marking the
                    // chain ends, as in "A^".
                    int seqmoCount = seqInfo.Modifications.Count;
                    SequenceModificationCollection arrSeqMod = seqInfo.Modifications;
                    for (int i = 0; i < seqmoCount; i++)
                    {
                        // Add Sequence Modification Node
                        XmlElement sequenceModNode = doc.CreateElement("Sequence_Modification");

                        // Add Sequence Modification name attribute
                        XmlAttribute sequenceMoAttr = doc.CreateAttribute("Name");
                        // This name is the key later used to find the modification's LossFormula
                        // and GainFormula in ModificationTable, so it must match a row there for
                        // the mass computation to succeed.
                        string strSeqModName = arrSeqMod[i].ModificationName;
                        sequenceMoAttr.Value = strSeqModName;
                        sequenceModNode.Attributes.Append(sequenceMoAttr);

                        // Add Sequence Modification Position attribute
                        XmlAttribute sequenceModPosAttr = doc.CreateAttribute("Positions");
                        string strSeqModPos = arrSeqMod[i].ModificationPosition;
                        sequenceModPosAttr.Value = strSeqModPos;
                        sequenceModNode.Attributes.Append(sequenceModPosAttr);

                        // Add A Sequence Modification Node
                        sequenceModMainNode.AppendChild(sequenceModNode);
                    }
                }

                // Links
                XmlElement sequenceLinkMainNode = doc.CreateElement("Sequence_Links");
                // Links follow the same pattern as modifications, with start and end positions
                // stored as raw strings. Only the link name is used when masses are computed.
                mainNode.AppendChild(sequenceLinkMainNode);
                if (seqInfo.Links != null)
                {
                    int seqlrCount = seqInfo.Links.Count;
                    SequenceLinkCollection arrSeqLink = seqInfo.Links;
                    for (int i = 0; i < seqlrCount; i++)
                    {
                        // Add Sequence Link Node
                        XmlElement sequenceLinkNode = doc.CreateElement("Sequence_Link");

                        // Add Sequence Link name attribute
                        XmlAttribute sequenceLinkAttr = doc.CreateAttribute("Name");
                        // This name is looked up in LinkTable during mass computation, and an
                        // unknown name makes ComputeAllSequenceInfo throw.
                        string strSeqLinkName = arrSeqLink[i].LinkName;
                        sequenceLinkAttr.Value = strSeqLinkName;
                        sequenceLinkNode.Attributes.Append(sequenceLinkAttr);

                        // Add Sequence Link Start Position attribute
                        XmlAttribute sequenceLinkStartPosAttr = doc.CreateAttribute("StartPositions");
                        string strSeqLinkStartPos = arrSeqLink[i].LinkStartPosition;
                        sequenceLinkStartPosAttr.Value = strSeqLinkStartPos;
                        sequenceLinkNode.Attributes.Append(sequenceLinkStartPosAttr);

                        // Add Sequence Link End Position attribute
                        XmlAttribute sequenceLinkEndPosAttr = doc.CreateAttribute("EndPositions");
                        string strSeqLinkEndPos = arrSeqLink[i].LinkEndPosition;
                        sequenceLinkEndPosAttr.Value = strSeqLinkEndPos;
                        sequenceLinkNode.Attributes.Append(sequenceLinkEndPosAttr);

                        // Add A Sequence Link Node
                        sequenceLinkMainNode.AppendChild(sequenceLinkNode);
                    }
                }


                // Reagents, only for protein type
                if (seqInfo.SequenceType == E_SEQUENCE_TYPE.protein)
                {
                    // Reagents and MissedCleavage are written only for protein sequences. This
                    // matches the load side, which reads them only when the loaded type is
                    // protein.
                    XmlElement sequenceReagentMainNode = doc.CreateElement("Reagents");
                    mainNode.AppendChild(sequenceReagentMainNode);
                    if (seqInfo.Reagents != null)
                    {
                        // Reagent names are written in array order. ComputeSelectedSubSequenceInfo
                        // uses only the first entry, so this order decides which reagent sets the
                        // terminal groups for protein fragments.
                        int reagCount = seqInfo.Reagents.Length;
                        string[] arrReag = seqInfo.Reagents;
                        for (int i = 0; i < reagCount; i++)
                        {
                            string strReagName = arrReag[i];
                            // Add Reagent Node
                            XmlElement sequenceReagNode = doc.CreateElement("Reagent");

                            // Add Reagent name attribute
                            XmlAttribute sequenceReagAttr = doc.CreateAttribute("Reagent_Name");
                            sequenceReagAttr.Value = strReagName;
                            sequenceReagNode.Attributes.Append(sequenceReagAttr);

                            // Add A Reagent Node
                            sequenceReagentMainNode.AppendChild(sequenceReagNode);
                        }
                    }

                    // Missed Cleavage node
                    XmlElement sequenceMissedCNode = doc.CreateElement("MissedCleavage");
                    // The missed-cleavage value is written with the default ToString, and
                    // LoadSequenceInfo reads it back with XmlConvert.ToInt64, so the round trip
                    // works for whole-number values such as 2.
                    double dMissedC = seqInfo.SequenceMissedCleavage;
                    string strMissedC = dMissedC.ToString();
                    sequenceMissedCNode.AppendChild(doc.CreateTextNode(strMissedC));
                    mainNode.AppendChild(sequenceMissedCNode);
                }

                // The mass match window type, the window value and the match sets are written for
                // every sequence type other than PrimarySequence. For protein documents they
                // follow the Reagents and MissedCleavage elements.
                if (seqInfo.SequenceType != E_SEQUENCE_TYPE.PrimarySequence)
                {
                    // Mass Match Window Type node
                    XmlElement massWinTypeNode = doc.CreateElement("MassMatchWindowType");
                    // Stored as the enum member name and read back through the same exact-name
                    // Enum.IsDefined check as the sequence type.
                    E_MASSWINDOWTYPE enumMassWinType = seqInfo.MassMatchWindowType;
                    string strMassWinType = enumMassWinType.ToString();
                    massWinTypeNode.AppendChild(doc.CreateTextNode(strMassWinType));
                    mainNode.AppendChild(massWinTypeNode);


                    // Mass Match Window 
                    XmlElement massWinNode = doc.CreateElement("MassMatchWindow");
                    double dMassWin = seqInfo.MassMatchWindow;
                    // Written in the current culture; loading reads it back as a double in the
                    // current culture or, failing that, as invariant text.
                    string strMassWin = dMassWin.ToString();
                    massWinNode.AppendChild(doc.CreateTextNode(strMassWin));
                    mainNode.AppendChild(massWinNode);

                    // Mass Match Sets
                    XmlElement massMatchSetsNode = doc.CreateElement("MassMatchSets");
                    mainNode.AppendChild(massMatchSetsNode);

                    // Each entry of EnumMassMatchSets becomes a MassMatchSet element whose Name
                    // attribute is the enum member name. An empty array yields an empty
                    // MassMatchSets container.
                    int massSetsCount = seqInfo.EnumMassMatchSets.Length;
                    E_MATCH_MASS_SETS[] massSets = seqInfo.EnumMassMatchSets;
                    for (int i = 0; i < massSetsCount; i++)
                    {
                        // Add mass match set node
                        XmlElement massSetNode = doc.CreateElement("MassMatchSet");

                        // Add mass match set name attribute
                        XmlAttribute massSetNameAttr = doc.CreateAttribute("Name");
                        string strMassSetName = massSets[i].ToString();
                        massSetNameAttr.Value = strMassSetName;
                        massSetNode.Attributes.Append(massSetNameAttr);

                        // Add A Mass Match Set Node
                        massMatchSetsNode.AppendChild(massSetNode);
                    }
                }

                // XmlDocument.Save creates the file or overwrites an existing one at the path, so
                // an earlier save is replaced, not merged.
                doc.Save(strFilePath);
            }

            finally
            {
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Loads all sequence information from a xml file and computes
        /// the sequence formula and masses.
        /// </summary>
        public SequenceInformation LoadSequenceInfo(string strFilePath, out bool bIsValid,
            out SequenceModificationCollection arrInvalidSeqMod, out SequenceLinkCollection arrInvalidSeqLink)
        {
            // As in SaveSequenceInfo, the finish trace in the finally block is written even when
            // loading throws.
            Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceInfo, Tm.Start);

            // Initialize the out valiables
            bIsValid = true;
            arrInvalidSeqMod = new SequenceModificationCollection();
            arrInvalidSeqLink = new SequenceLinkCollection();

            // Loading starts from a freshly constructed SequenceInformation. Any optional element
            // missing from the document, and any enum text that is not recognised, leaves the
            // matching property at the value that constructor gives it.
            SequenceInformation seqInfo = new SequenceInformation();

            try
            {
                // Same path check as the save side. The object created above is discarded when
                // this throws.
                if (strFilePath == null || strFilePath == string.Empty)
                {
                    seqInfo = null;
                    Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, "Error - Sequence file path is null");
                    throw new ArgumentNullException("Error - Sequence file path is null or empty");
                }

                string s = string.Format("Load sequence file: {0}.", strFilePath);
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, s);

                XmlDocument doc = new XmlDocument();
                // Load reads and parses the whole document. A missing file or malformed XML throws
                // from here, before any property of seqInfo is set, and the exception reaches the
                // caller after the finish trace.
                doc.Load(strFilePath);

                // Sequence type
                XmlNode seqTypeNode = doc.SelectSingleNode("/Sequence_Info/Sequence_Type");
                // Sequence_Type is the one element the loader insists on: without it the load
                // throws. When it is present, Enum.IsDefined is case-sensitive even though Parse
                // is called with ignoreCase, so text whose case differs from every member name
                // leaves the type at its default.
                if (seqTypeNode != null)
                {
                    string strSeqType = seqTypeNode.InnerText;
                    if (Enum.IsDefined(typeof(E_SEQUENCE_TYPE), strSeqType) == true)
                    {
                        seqInfo.SequenceType = (E_SEQUENCE_TYPE)Enum.Parse(typeof(E_SEQUENCE_TYPE), strSeqType, true);
                    }
                }
                else
                {
                    Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, "Error - Can't get sequence type.");
                    throw new ArgumentNullException("Error - Can't get sequence type");
                }

                // Sequence name
                XmlNode seqNameNode = doc.SelectSingleNode("/Sequence_Info/Sequence_Name");
                // Name and description are optional. When present, their InnerText is taken as it
                // stands, including any surrounding whitespace.
                if (seqNameNode != null)
                {
                    seqInfo.SequenceName = seqNameNode.InnerText;
                }

                // Sequence description
                XmlNode seqDescNode = doc.SelectSingleNode("/Sequence_Info/Description");
                if (seqDescNode != null)
                {
                    seqInfo.SequenceDescription = seqDescNode.InnerText;
                }

                // Sequence chains
                XmlNodeList seqChainNodeList = doc.SelectNodes("/Sequence_Info/Chains/Chain");
                if (seqChainNodeList != null)
                {
                    // Both arrays are sized to the number of Chain elements and filled in document
                    // order, one slot per element. A Chain element missing the Chain_Name or
                    // Sequence attribute leaves that slot null.
                    int nChain = seqChainNodeList.Count;
                    string[] chains = new string[nChain];
                    string[] sequences = new string[nChain];
                    int nIndex = 0;
                    foreach (XmlNode node in seqChainNodeList)
                    {
                        // Attributes are matched by exact, case-sensitive name. Any other
                        // attribute on the element is ignored.
                        foreach (XmlAttribute attr in node.Attributes)
                        {
                            if (attr.Name == "Chain_Name")
                            {
                                chains[nIndex] = attr.Value;
                            }
                            else if (attr.Name == "Sequence")
                            {
                                sequences[nIndex] = attr.Value;
                            }
                        }
                        // The index advances once per Chain element, not once per attribute. This
                        // keeps chains[i] and sequences[i] describing the same chain, mirroring
                        // the parallel arrays the save side writes.
                        nIndex++;
                    }
                    seqInfo.Chains = chains;
                    seqInfo.Sequences = sequences;
                }
                else
                {
                    Trace.WriteLineIf(Sequence.ts.TraceVerbose, "Error - Can't get sequence chain node.");
                    throw new ArgumentNullException("Error - Can't get sequence chain node.");
                }

                // Modifications are rebuilt as a new collection even when no element matches, so
                // after a successful load Modifications is an empty collection, not null.
                // ComputeAllSequenceInfo relies on that because it reads Count without a null
                // check.
                XmlNodeList seqMoNodeList = doc.SelectNodes("/Sequence_Info/Sequence_Modifications/Sequence_Modification");
                {
                    if (seqMoNodeList != null)
                    {
                        SequenceModificationCollection sequenceModCollection = new SequenceModificationCollection();
                        foreach (XmlNode node in seqMoNodeList)
                        {
                            // A fresh object is made for each element so entries stay independent.
                            // An element without Name or Positions leaves that property at the
                            // object's default.
                            SequenceModification newSeqMod = new SequenceModification();
                            foreach (XmlAttribute attr in node.Attributes)
                            {
                                if (attr.Name == "Name")
                                {
                                    newSeqMod.ModificationName = attr.Value;
                                }
                                else if (attr.Name == "Positions")
                                {
                                    newSeqMod.ModificationPosition = attr.Value;
                                }
                            }

                            // Collection order follows document order, which is the order the save
                            // side wrote.
                            sequenceModCollection.Add(newSeqMod);
                        }
                        seqInfo.Modifications = sequenceModCollection;
                    }

                    {
                        // Links are read like modifications: the three attributes are matched by
                        // name, and Links likewise ends up as a collection that may be empty.
                        XmlNodeList seqLinkNodeList = doc.SelectNodes("/Sequence_Info/Sequence_Links/Sequence_Link");
                        {
                            if (seqLinkNodeList != null)
                            {
                                SequenceLinkCollection sequenceLinkCollection = new SequenceLinkCollection();
                                foreach (XmlNode node in seqLinkNodeList)
                                {
                                    SequenceLinks newSeqLink= new SequenceLinks();
                                    foreach (XmlAttribute attr in node.Attributes)
                                    {
                                        if(attr.Name=="Name")
                                        {
                                            newSeqLink.LinkName= attr.Value;
                                        }
                                        else if(attr.Name=="StartPositions")
                                        {
                                            newSeqLink.LinkStartPosition = attr.Value;
                                        }
                                        else if(attr.Name=="EndPositions")
                                        {
                                            newSeqLink.LinkEndPosition = attr.Value;
                                        }
                                    }

                                    sequenceLinkCollection.Add(newSeqLink);
                                }
                                seqInfo.Links = sequenceLinkCollection;
                            }
                        }

                        // Only for protein type
                        {
                            // The check uses the type just parsed from the document, so reagents
                            // and missed cleavage are read only when Sequence_Type held the
                            // protein name.
                            if (seqInfo.SequenceType == E_SEQUENCE_TYPE.protein)
                            {
                                // Sequence reagent
                                XmlNodeList seqReagNodeList = doc.SelectNodes("/Sequence_Info/Reagents/Reagent");
                                if (seqReagNodeList != null)
                                {
                                    // Same pattern as the chains: one array slot per Reagent
                                    // element in document order, and an element without
                                    // Reagent_Name leaves its slot null.
                                    int nReag = seqReagNodeList.Count;
                                    string[] reagents = new string[nReag];
                                    int nIndex = 0;
                                    foreach (XmlNode node in seqReagNodeList)
                                    {
                                        foreach (XmlAttribute attr in node.Attributes)
                                        {
                                            if (attr.Name == "Reagent_Name")
                                            {
                                                reagents[nIndex] = attr.Value;
                                            }
                                        }
                                        nIndex++;
                                    }
                                    seqInfo.Reagents = reagents;
                                }

                                // Sequence missed cleavage
                                XmlNode seqMissedCNode = doc.SelectSingleNode("/Sequence_Info/MissedCleavage");
                                if (seqMissedCNode != null)
                                {
                                    // XmlConvert.ToInt64 parses culture-independent integer text,
                                    // so the element must hold a whole number such as 2. Text like
                                    // 2.5 throws FormatException and aborts the load.
                                    seqInfo.SequenceMissedCleavage = XmlConvert.ToInt64(seqMissedCNode.InnerText);
                                }
                            }

                            // Only for peptide or protein type
                            {
                                // The mass match settings are read for every type except
                                // PrimarySequence, the same condition the save side uses when
                                // writing them.
                                if (seqInfo.SequenceType != E_SEQUENCE_TYPE.PrimarySequence)
                                {
                                    XmlNode seqMassWinTypeNode = doc.SelectSingleNode("/Sequence_Info/MassMatchWindowType");
                                    if (seqMassWinTypeNode != null)
                                    {
                                        string strMassWinType = seqMassWinTypeNode.InnerText;
                                        // Same exact-name rule as the sequence type: unrecognised
                                        // text leaves MassMatchWindowType at its default.
                                        if (Enum.IsDefined(typeof(E_MASSWINDOWTYPE), strMassWinType) == true)
                                        {
                                            seqInfo.MassMatchWindowType = (E_MASSWINDOWTYPE)Enum.Parse(typeof(E_MASSWINDOWTYPE), strMassWinType, true);
                                        }
                                    }

                                    XmlNode seqMassWinNode = doc.SelectSingleNode("/Sequence_Info/MassMatchWindow");
                                    if (seqMassWinNode != null)
                                    {
                                        // Read as a double in the current culture, falling back to
                                        // invariant text.
                                        double dMassWin;
                                        if (!double.TryParse(seqMassWinNode.InnerText, NumberStyles.Float, CultureInfo.CurrentCulture, out dMassWin))
                                        {
                                            dMassWin = XmlConvert.ToDouble(seqMassWinNode.InnerText);
                                        }
                                        seqInfo.MassMatchWindow = dMassWin;
                                    }

                                    // Mass Match Sets
                                    XmlNodeList seqMassSetsNodeList = doc.SelectNodes("/Sequence_Info/MassMatchSets/MassMatchSet");
                                    if (seqMassSetsNodeList != null)
                                    {
                                        // The array has one slot per MassMatchSet element. A Name
                                        // that is not an exact member name leaves its slot at the
                                        // enum's zero value instead of shrinking the array, so the
                                        // array length always equals the element count.
                                        int nMassSets = seqMassSetsNodeList.Count;
                                        E_MATCH_MASS_SETS[] arrMassSets = new E_MATCH_MASS_SETS[nMassSets];
                                        int nIndex = 0;
                                        foreach (XmlNode node in seqMassSetsNodeList)
                                        {
                                            foreach (XmlAttribute attr in node.Attributes)
                                            {
                                                if (attr.Name == "Name")
                                                {
                                                    string strMassSetName = attr.Value;
                                                    if (Enum.IsDefined(typeof(E_MATCH_MASS_SETS), strMassSetName) == true)
                                                    {
                                                        arrMassSets[nIndex] = (E_MATCH_MASS_SETS)Enum.Parse(typeof(E_MATCH_MASS_SETS), strMassSetName, true);
                                                    }
                                                }
                                            }
                                            nIndex++;
                                        }
                                        seqInfo.EnumMassMatchSets = arrMassSets;
                                    }
                                }

                                {
                                    // Set the bIsValid out variable
                                    bIsValid = true;

                                    // compute all sequence information
                                    {
                                        string strFormula_;
                                        double dMonoMass_, dAvgMass_, dApexMass_;
                                        // This runs for every sequence type once the fields are
                                        // loaded. A document whose modification or link names are
                                        // missing from the dictionary therefore throws
                                        // ArgumentOutOfRangeException here instead of returning a
                                        // partly filled object. The formula and the monoisotopic
                                        // and average masses are then copied onto seqInfo.
                                        ComputeAllSequenceInfo(seqInfo, out strFormula_, out dMonoMass_, out dAvgMass_, out dApexMass_);
                                        seqInfo.SequenceFormula = strFormula_;
                                        seqInfo.SequenceMonoMass = dMonoMass_;
                                        seqInfo.SequenceAvgMass = dAvgMass_;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceInfo, Tm.Finish);
            }

            // The returned object is always the new instance built by this method, never one
            // supplied by the caller.
            return seqInfo;
        }

        /// <summary>
        /// The mothod is delta mass computed from two chemical formula, one is loss 
        /// group formula, another is gain group formula.
        /// </summary>
        /// <param name="strLossFormula">Loss group chemical formula</param>
        /// <param name="strGainFormula">Gain group chemical formula</param>
        /// <param name="dDeltaMonoM">Out parameter, for delta monoisotopic mass</param>
        /// <param name="dDeltaAvgM">Out parameter, for delta average mass</param>
        /// <param name="dDeltaApexM">Out parameter, for delta apex mass</param>
        public void ComputeDeltaMass(string strLossFormula, string strGainFormula,
            out double dDeltaMonoM, out double dDeltaAvgM, out double dDeltaApexM)
        {
            Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceInfo, Tm.Start);
            Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, "In ComputeDeltaMass");

            // The outs are zeroed so they are definitely assigned for the compiler; the dictionary
            // call below then assigns all three on a normal return.
            dDeltaMonoM = 0;
            dDeltaAvgM = 0;
            dDeltaApexM = 0;

            try
            {
                // The work is delegated to the shared dictionary. Callers in this class pass an
                // empty loss with a gain of "H" or "OH" where they add those groups. They pass a
                // modification's LossFormula and GainFormula as stored in ModificationTable.
                IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                objChemDataDict.ComputeDeltaMass(strLossFormula, strGainFormula, out dDeltaMonoM, out dDeltaAvgM, out dDeltaApexM);
            }
            finally
            {
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Compute sequence formula, monoisotopic mass, average mass,
        /// through sequence, chain and residue modification information.
        /// </summary>
        /// <param name="seqInfo">Sequence information</param>
        /// <param name="strFormula">Out parameter, formula</param>
        /// <param name="dMonoMass">Out parameter, monoisotopic mass</param>
        /// <param name="dAvgMass">Out parameter, average mass</param>
        /// <param name="dApexMass">Out parameter, apex mass</param>
        public void ComputeAllSequenceInfo(SequenceInformation seqInfo,
            out string strFormula, out double dMonoMass, out double
            dAvgMass, out double dApexMass)
        {
            Trace.WriteLineIf(Sequence.ts.TraceInfo, Tm.Start);
            // Outputs start as an empty formula and zero masses. The formula string is built up by
            // concatenation further down.
            strFormula = "";
            dMonoMass = 0.0;
            dAvgMass = 0.0;
            dApexMass = 0.0;

            // The null check sits outside the try, so this exception is thrown without the finish
            // trace line.
            if (seqInfo == null)
            {
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, "seqInfo is null");
                throw new ArgumentNullException("seqInfo object is null or empty");
            }

            try
            {
                // compute primary sequence chemical formula
                string strSeqFormula;

                double dMonoM1 = 0, dAvgM1 = 0, dApexM1 = 0;
                {
                    IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                    // Builds one formula for the sequences of all chains at once, passing true for
                    // the flag where ComputeSelectedSubSequenceInfo passes false for a single
                    // fragment. GetSeqInfoElementList repeats this exact call, so the masses and
                    // the formula text start from the same base.
                    objChemDataDict.GetSequenceFormula(seqInfo.SequenceType, seqInfo.Sequences, true, out strSeqFormula);
                    strSeqFormula = strSeqFormula.Trim();
                    // An empty formula after trimming skips the mass lookup and leaves the base
                    // masses at zero. The totals then consist of the modification and link deltas
                    // alone.
                    if (strSeqFormula != string.Empty)
                    {
                        objChemDataDict.GetFormulaMass(strSeqFormula, out dMonoM1, out dAvgM1, out dApexM1);
                    }
                }

                // then all sequence modification
                double dMoMonoDelta = 0;
                double dMoAvgDelta = 0;
                double dMoApexDelta = 0;

                {
                    // Modifications must be non-null here because Count is read directly.
                    // LoadSequenceInfo always sets it to a collection.
                    SequenceModificationCollection arrSeqMod = seqInfo.Modifications;
                    int seqMoCount = arrSeqMod.Count;
                    for (int i = 0; i < seqMoCount; i++)
                    {
                        string strMoName = arrSeqMod[i].ModificationName;
                        // Rows.Find looks the name up by the table's primary key. A name with no
                        // row aborts the whole computation with ArgumentOutOfRangeException
                        // carrying the localized Modification_Not_Exist message, so no partial
                        // totals reach the caller.
                        DataRow mod = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables["ModificationTable"].Rows.Find(strMoName);
                        if (mod != null)
                        {
                            string strLoss = (string)mod["LossFormula"];
                            string strGain = (string)mod["GainFormula"];

                            double dMonoM, dAvgM, dApexM;

                            IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                            objChemDataDict.ComputeDeltaMass(strLoss, strGain, out dMonoM, out dAvgM, out dApexM);
                            // Each listed modification contributes its own delta, so the same name
                            // listed at two positions is counted twice. For example, two entries
                            // of a modification whose delta is +16.0 add +32.0 to the monoisotopic
                            // total.
                            dMoMonoDelta += dMonoM;
                            dMoAvgDelta += dAvgM;
                            dMoApexDelta += dApexM;
                        }
                        else
                        {
                            string strError =
                                string.Format(BaseUtilities.GetResourceString("Modification_Not_Exist", true), strMoName);
                            Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, strError);
                            throw new ArgumentOutOfRangeException(strError);
                        }
                    }
                }

                // then all sequence links.
                double dLinkMonoDelta = 0;
                double dLinkAvgDelta = 0;
                double dLinkApexDelta = 0;
                {
                    // Links are summed exactly like modifications, from LinkTable rows found by
                    // name. An unknown name throws with the Link_Not_Exist message.
                    SequenceLinkCollection arrSeqLink = seqInfo.Links;
                    int seqLinkCount = arrSeqLink.Count;
                    for (int i = 0; i < seqLinkCount; i++)
                    {
                        string strLinkName = arrSeqLink[i].LinkName;
                        DataRow link = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables["LinkTable"].Rows.Find(strLinkName);
                        if (link != null)
                        {
                            string strLoss = (string)link["LossFormula"];
                            string strGain = (string)link["GainFormula"];
                            double dMonoM, dAvgM, dApexM;

                            IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                            objChemDataDict.ComputeDeltaMass(strLoss, strGain, out dMonoM, out dAvgM, out dApexM);
                            dLinkMonoDelta += dMonoM;
                            dLinkAvgDelta += dAvgM;
                            dLinkApexDelta += dApexM;
                        }
                        else
                        {
                            string strError =
                                string.Format(BaseUtilities.GetResourceString("Link_Not_Exist", true), strLinkName);
                            Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, strError);
                            throw new ArgumentOutOfRangeException(strError);
                        }
                    }
                }

                // At last, compute more exact overall chemical formula.
                SortedList elementList;
                // The formula text is worked out separately from the masses: GetSeqInfoElementList
                // recounts elements from the base formula plus each modification and link gain and
                // loss. The loops above have already thrown for any unknown name, so every name
                // reaching that method has a row.
                GetSeqInfoElementList(seqInfo, out elementList);

                // Use "elementList" to compute overall formula.
                if (elementList != null)
                {
                    // SortedList yields its entries in key order, so elements appear sorted by
                    // name, and a count of 1 is written without a digit. For example, counts {C:5,
                    // H:9, N:1, O:2} produce "C5H9NO2". When elementList is null the formula stays
                    // empty.
                    for (int i = 0; i < elementList.Count; i++)
                    {
                        int nCount = (int)elementList.GetByIndex(i);
                        string strName = (string)elementList.GetKey(i);
                        string strTemp;
                        if (nCount == 1)
                        {
                            strTemp = strName;
                        }
                        else
                        {
                            strTemp = strName + nCount;
                        }
                        strFormula = strFormula + strTemp;
                    }
                }

                // finally, we can compute sequence monoisotopic mass, average mass and apex mass.
                dMonoMass = dMonoM1 + dMoMonoDelta + dLinkMonoDelta;
                dAvgMass = dAvgM1 + dMoAvgDelta + dLinkAvgDelta;
                dApexMass = dApexM1 + dMoApexDelta + dLinkApexDelta;
            }
            finally
            {
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Compute selected sub-sequence formula, monoisotopic mass, average mass,
        /// throuth sequence and chains information.
        /// </summary>
        /// <param name="seqInfo">Sequence information</param>
        /// <param name="strSeqStartPosition">Start position of sub-sequence</param>
        /// <param name="strSeq">Sub-sequence</param>
        /// <param name="arrSeqMod">Modifications of the sub-sequence</param>
        /// <param name="dMonoMass">Out parameter, monoisotopic mass</param>
        /// <param name="dAvgMass">Out parameter, average mass</param>
        /// <param name="dApexMass">Out parameter, apex mass</param>
        public void ComputeSelectedSubSequenceInfo(SequenceInformation seqInfo, string strSeqStartPosition,
            string strSeq, SequenceModificationCollection arrSeqMod,
            out double dMonoMass, out double dAvgMass, out double dApexMass)
        {
            Trace.WriteLineIf(Sequence.ts.TraceInfo, Tm.Start);
            dMonoMass = 0.0;
            dAvgMass = 0.0;
            dApexMass = 0.0;

            // Only the fragment text is validated. seqInfo, strSeqStartPosition and arrSeqMod are
            // dereferenced below and must be non-null too. For protein sequences, seqInfo.Reagents
            // must also hold at least one entry.
            if (strSeq == null || strSeq == string.Empty)
            {
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, "strSeq is null");
                throw new ArgumentNullException("strSeq object is null or empty");
            }

            try
            {
                // compute primary sequence chemical formula
                string strSeqFormula;

                double dMonoM1 = 0, dAvgM1 = 0, dApexM1 = 0;
                {
                    IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                    // Only the fragment is turned into a formula here, with false for the flag
                    // that ComputeAllSequenceInfo sets to true. Terminal groups are added
                    // separately below, according to where the fragment sits.
                    objChemDataDict.GetSequenceFormula(seqInfo.SequenceType, new string[] { strSeq }, false, out strSeqFormula);
                    strSeqFormula = strSeqFormula.Trim();
                    if (strSeqFormula != string.Empty)
                    {
                        objChemDataDict.GetFormulaMass(strSeqFormula, out dMonoM1, out dAvgM1, out dApexM1);
                    }
                }

                // then all sequence modification
                double dMoMonoDelta = 0;
                double dMoAvgDelta = 0;
                double dMoApexDelta = 0;

                {
                    // The base modification delta uses arrSeqMod, the fragment's own list supplied
                    // by the caller, not seqInfo.Modifications. The whole-sequence list is
                    // consulted only for terminus modifications further down.
                    int seqMoCount = arrSeqMod.Count;
                    for (int i = 0; i < seqMoCount; i++)
                    {
                        string strMoName = arrSeqMod[i].ModificationName;
                        // Lookup and failure behave as in ComputeAllSequenceInfo: an unknown name
                        // throws with the Modification_Not_Exist message.
                        DataRow mod = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables["ModificationTable"].Rows.Find(strMoName);
                        if (mod != null)
                        {
                            string strLoss = (string)mod["LossFormula"];
                            string strGain = (string)mod["GainFormula"];

                            double dMonoM, dAvgM, dApexM;
                            IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                            objChemDataDict.ComputeDeltaMass(strLoss, strGain, out dMonoM, out dAvgM, out dApexM);
                            dMoMonoDelta += dMonoM;
                            dMoAvgDelta += dAvgM;
                            dMoApexDelta += dApexM;
                        }
                        else
                        {
                            string strError =
                                string.Format(BaseUtilities.GetResourceString("Modification_Not_Exist", true), strMoName);
                            Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, strError);
                            throw new ArgumentOutOfRangeException(strError);
                        }
                    }
                }

                // These accumulators all start at zero, and each branch below fills only the ones
                // it needs, so a group that does not apply contributes nothing to the final sums.
                // The hydrogen and hydroxy pairs hold the N-side and C-side terminal groups
                // respectively.
                double dHydrogenMonoDelta = 0;
                double dHydrogenAvgDelta = 0;
                double dHydrogenApexDelta = 0;

                double dHydroxyMonoDelta = 0;
                double dHydroxyAvgDelta = 0;
                double dHydroxyApexDelta = 0;

                double dProManN = 0;
                double dProManAvgN = 0;
                double dProManApexN = 0;

                double dProManC = 0;
                double dProManAvgC = 0;
                double dProManApexC = 0;

                double dResModDelta = 0;
                double dResModAvgDelta = 0;
                double dResModApexDelta = 0;

                #region if subsequence position information is valid, we can calute more exactly.
                //* valid position is like "A2", "B298".
                bool bStartAA = false;
                bool bEndAA = false;

                // The position is trimmed and split into a one-character chain id and, after it, a
                // 1-based residue number. For example "B298" gives chain B and residue 298. A bare
                // letter such as "A" leaves strStart empty; both terminus checks are then skipped
                // and the fragment is treated as internal.
                string strDeltaSeqPos = strSeqStartPosition.Trim();
                string strStart = strDeltaSeqPos.Substring(1);
                int nStart;

                if (strStart != "")
                {
                    // Convert.ToInt32 throws FormatException when the text after the chain letter
                    // is not an integer, for example "Ax".
                    nStart = Convert.ToInt32(strStart);
                    // Residue 1 means the fragment begins at the chain's N-terminus.
                    if (nStart == 1)
                    {
                        bStartAA = true;
                    }
                }

                string strChainId = strDeltaSeqPos.Substring(0, 1);
                string strSeqOriginal = "";

                {
                    // The chain is found by prefix: the first chain whose name starts with the id
                    // is used, and the loop stops there. When no chain matches, strSeqOriginal
                    // stays empty with length 0, and the end check below cannot succeed for a
                    // non-empty fragment at a positive start.
                    int chainCount = seqInfo.Chains.Length;

                    for (int i = 0; i < chainCount; i++)
                    {
                        string strChain = seqInfo.Chains[i];
                        if (strChain.StartsWith(strChainId))
                        {
                            strSeqOriginal = seqInfo.Sequences[i];
                            break;
                        }
                    }
                }

                int nSeqOriginalLen = strSeqOriginal.Length;
                int nSubSeqLen = strSeq.Length;

                if (strStart != "")
                {
                    int nStart2 = Convert.ToInt32(strStart);
                    // The fragment reaches the C-terminus when its last residue is the chain's
                    // last. For example, at "A298" a three-residue fragment in a 300-residue chain
                    // ends at 298 + 3 - 1 = 300, so bEndAA is true.
                    if (nStart2 + nSubSeqLen - 1 == nSeqOriginalLen)
                    {
                        bEndAA = true;
                    }
                }

                #endregion if subsequence position information is valid, we can calute more exactly.

                #region Compute more exact monositopic mass, average mass, etc. information for selected sub sequence
                // Neither flag set means an internal fragment. Its two open ends are closed with
                // terminal groups chosen by sequence type.
                if (bStartAA == false && bEndAA == false)
                {
                    //Now we determine if it is a peptide (Hydrogen atom on one side)
                    //or a protein (Hydrogen & Hydroxy)

                    #region for peptide type, compute monoisotopic information for peptide type.
                    // for E_SEQUENCE_TYPE.PrimarySequence, using the same way to compute mono info
                    if (seqInfo.SequenceType == E_SEQUENCE_TYPE.PrimarySequence || seqInfo.SequenceType == E_SEQUENCE_TYPE.peptide)
                    {
                        // For peptide and PrimarySequence types, a fragment gets one H on the N
                        // side and one OH on the C side. For example, "GLV" at "A2" in a
                        // ten-residue chain sets neither flag and takes this path.
                        IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;

                        // add hydrogen
                        objChemDataDict.ComputeDeltaMass("", "H",
                            out dHydrogenMonoDelta, out dHydrogenAvgDelta, out dHydrogenApexDelta);

                        // add hydroxy
                        objChemDataDict.ComputeDeltaMass("", "OH",
                            out dHydroxyMonoDelta, out dHydroxyAvgDelta, out dHydroxyApexDelta);
                    }
                    #endregion for peptide type, compute monoisotopic information for peptide type.

                    #region for protein type, compute monoisotopic information for protein type.
                    else if (seqInfo.SequenceType == E_SEQUENCE_TYPE.protein)
                    {
                        // For proteins the first reagent decides both ends: its N loss and gain
                        // formulas go into the hydrogen accumulators and its C ones into the
                        // hydroxy accumulators. A reagent name absent from ReagentTable throws
                        // with the Invalid_Reagent_Name message followed by the name. When the
                        // type matches neither branch, no terminal group is added.
                        string strReag = seqInfo.Reagents[0];
                        DataRow reag = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables["ReagentTable"].Rows.Find(strReag);
                        if (reag == null)
                        {
                            string strErr = BaseUtilities.GetResourceString("Invalid_Reagent_Name", true) + strReag;
                            Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, strErr);
                            throw new ArgumentOutOfRangeException(strErr);
                        }
                        string dNGain = (string)reag["NGainFormula"];
                        string dNLoss = (string)reag["NLossFormula"];
                        string dCGain = (string)reag["CGainFormula"];
                        string dCLoss = (string)reag["CLossFormula"];

                        IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                        objChemDataDict.ComputeDeltaMass(dNLoss, dNGain,
                            out dHydrogenMonoDelta, out dHydrogenAvgDelta, out dHydrogenApexDelta);
                        objChemDataDict.ComputeDeltaMass(dCLoss, dCGain,
                            out dHydroxyMonoDelta, out dHydroxyAvgDelta, out dHydroxyApexDelta);

                    }
                    #endregion for protein type, compute monoisotopic information for protein type.
                }
                #endregion

                #region compute more exactly infomation if possible
                else
                {
                    // When the fragment spans the whole chain, both flags are true and both
                    // terminal branches run, adding the '^' and '$' residues and their modifications.
                    if (bStartAA == true)
                    {
                        // add hydroxy
                        if (bEndAA == false)
                        {
                            // A fragment that starts at residue 1 but ends inside the chain has an
                            // open C side, so only OH is added there. When it also ends at the
                            // chain end, the '$' path below covers that side instead.
                            IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                            objChemDataDict.ComputeDeltaMass("", "OH",
                                out dHydroxyMonoDelta, out dHydroxyAvgDelta, out dHydroxyApexDelta);
                        }

                        // add start Protein N Terminus '^'
                        {
                            // The protein N-terminus is modelled as the '^' row of AminoAcidTable,
                            // and its ResFormula is added as a pure gain with an empty loss. A
                            // dictionary without that row throws with the Invalid_Amino_Acid
                            // message.
                            string strProManNTerMod = "^";
                            DataRow pro = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables["AminoAcidTable"].Rows.Find(strProManNTerMod);
                            if (pro == null)
                            {
                                string strErr = BaseUtilities.GetResourceString("Invalid_Amino_Acid", true) + strProManNTerMod;
                                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, strErr);
                                throw new ArgumentOutOfRangeException(strErr);
                            }
                            string strResForm = (string)pro["ResFormula"];

                            {
                                IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                                objChemDataDict.ComputeDeltaMass("", strResForm,
                                    out dProManN, out dProManAvgN, out dProManApexN);
                            }
                        }

                        // get modification delta '^'
                        foreach (SequenceModification tmpSeqMod in seqInfo.Modifications)
                        {
                            // Scans the whole sequence's modifications, not arrSeqMod, for one
                            // placed on this chain's N-terminus, meaning a position such as "A^"
                            // when the chain id is A. Only the first match is used because of the
                            // break.
                            string strModPos = tmpSeqMod.ModificationPosition;
                            string strPos = strModPos.Substring(0, 1);
                            if (strChainId == strPos)
                            {
                                strModPos = strModPos.Substring(1);
                                if (strModPos == "^")
                                {
                                    // The modification is fetched by name as a Modification
                                    // object. A null from the dictionary and an object of another
                                    // type both throw with the Cant_Get_Modification message.
                                    Modification mod = ChemDataDictionaryStore.Dictionary.GetModification(tmpSeqMod.ModificationName) as Modification;
                                    if (mod == null)
                                    {
                                        string strErr =
                                           string.Format(BaseUtilities.GetResourceString("Cant_Get_Modification", true), tmpSeqMod.ModificationName);
                                        Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, strErr);
                                        throw new ArgumentOutOfRangeException(strErr);
                                    }

                                    // Plain assignment is equivalent to adding here, because
                                    // dResModDelta starts at zero and this branch runs before the
                                    // '$' branch, which then adds its own delta on top.
                                    dResModDelta = mod.ModificationDeltaMass;
                                    dResModAvgDelta = mod.ModificationDeltaAvgMass;
                                    break;
                                }
                            }
                        }
                    }
                    if (bEndAA == true)
                    {
                        // add hydrogen
                        if (bStartAA == false)
                        {
                            // Mirror of the start case: a fragment that ends at the chain's last
                            // residue but starts inside the chain has an open N side, so only H is
                            // added.
                            IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                            objChemDataDict.ComputeDeltaMass("", "H",
                                out dHydrogenMonoDelta, out dHydrogenAvgDelta, out dHydrogenApexDelta);
                        }

                        // add end Protein C Terminus '$'
                        {
                            // The '$' row of AminoAcidTable supplies the C-terminus residue
                            // formula, added as a pure gain like '^'.
                            string strProManCTerMod = "$";
                            DataRow pro = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables["AminoAcidTable"].Rows.Find(strProManCTerMod);
                            if (pro == null)
                            {
                                string strErr = BaseUtilities.GetResourceString("Invalid_Amino_Acid", true) + strProManCTerMod;
                                Trace.WriteLineIf(Sequence.ts.TraceVerbose, strErr);
                                throw new ArgumentOutOfRangeException(strErr);
                            }
                            string strResForm = (string)pro["ResFormula"];

                            {
                                IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                                objChemDataDict.ComputeDeltaMass("", strResForm,
                                    out dProManC, out dProManAvgC, out dProManApexC);
                            }
                        }

                        // get modification delta '$'
                        foreach (SequenceModification tmpSeqMod in seqInfo.Modifications)
                        {
                            // Looks for a modification on this chain's C-terminus, such as "A$",
                            // again taking only the first match.
                            string strModPos = tmpSeqMod.ModificationPosition;
                            string strPos = strModPos.Substring(0, 1);
                            if (strChainId == strPos)
                            {
                                strModPos = strModPos.Substring(1);
                                if (strModPos == "$")
                                {
                                    Modification mod = ChemDataDictionaryStore.Dictionary.GetModification(tmpSeqMod.ModificationName) as Modification;
                                    if (mod == null)
                                    {
                                        string strErr =
                                           string.Format(BaseUtilities.GetResourceString("Cant_Get_Modification", true), tmpSeqMod.ModificationName);
                                        Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, strErr);
                                        throw new ArgumentOutOfRangeException(strErr);
                                    }
                                    // Added to any '^' delta already held, so a fragment spanning
                                    // the whole chain carries both terminus modifications.
                                    dResModDelta += mod.ModificationDeltaMass;
                                    dResModAvgDelta += mod.ModificationDeltaAvgMass;
                                    break;
                                }
                            }
                        }
                    }
                }
                #endregion compute more exactly infomation if possible

                #region At last, compute more exactly monoisotopic information

                // Each mass is the fragment formula plus its own modifications plus whichever
                // terminal terms were filled. For an internal peptide fragment the '^' and '$'
                // terms are zero, so the result is base + modifications + H + OH.
                dMonoMass = dMonoM1 + dMoMonoDelta + dHydrogenMonoDelta + dHydroxyMonoDelta + dProManN + dProManC + dResModDelta;
                dAvgMass = dAvgM1 + dMoAvgDelta + dHydrogenAvgDelta + dHydroxyAvgDelta + dProManAvgN + dProManAvgC + dResModAvgDelta;
                dApexMass = dApexM1 + dMoApexDelta + dHydrogenApexDelta + dHydroxyApexDelta + dProManApexN + dProManApexC + dResModApexDelta;

                #endregion
            }
            finally
            {
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Gets theoretical complete chemical formula of the sequence.
        /// it will compute peptide type and protein type, as the method 
        /// ComputeAllSequenceInfo() does.
        /// </summary>
        /// <param name="seqInfo">Sequence information</param>
        /// <param name="elementList">Out parameter, element list</param>
        public void GetSeqInfoElementList(SequenceInformation seqInfo, out SortedList elementList)
        {
            Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceInfo, Tm.Start);

            // elementList starts null and stays null if the base formula is empty. The
            // modification and link steps then pass it by ref to the add and subtract calls.
            elementList = null;

            if (seqInfo == null)
            {
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceVerbose, "seqInfo is null");
                throw new ArgumentNullException("seqInfo object is null or empty");
            }

            try
            {
                string sFormula;

                {
                    SortedList sortedList;
                    IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                    // Same call and flag as in ComputeAllSequenceInfo, so the element counts start
                    // from the same base formula that gave the base masses.
                    objChemDataDict.GetSequenceFormula(seqInfo.SequenceType, seqInfo.Sequences, true, out sFormula);
                    sFormula = sFormula.Trim();

                    if (sFormula != string.Empty)
                    {
                        // The dictionary parses the formula into a SortedList mapping each element
                        // name to its count, which becomes the running tally.
                        objChemDataDict.GetElementCountsList(sFormula, out sortedList);
                        elementList = sortedList;
                    }
                }

                // Each modification's gain formula is added to the running counts and its loss
                // formula subtracted. For example, a modification with gain "O" and an empty loss
                // turns O2 into O3.
                SequenceModificationCollection arSequenceMod = seqInfo.Modifications;
                int seqMoCount = arSequenceMod.Count;

                for (int i = 0; i < seqMoCount; i++)
                {
                    string strMoName = arSequenceMod[i].ModificationName;

                    // Unlike the mass code, a modification name with no row is skipped here
                    // without error. When this method is called from ComputeAllSequenceInfo,
                    // unknown names have already thrown before this point.
                    DataRow mod = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables["ModificationTable"].Rows.Find(strMoName);

                    if (mod != null)
                    {
                        {
                            // if a modification gain atom, we use add.
                            string strGain = (string)mod["GainFormula"];
                            // Trimming means a whitespace-only formula counts as empty and changes
                            // nothing.
                            strGain = strGain.Trim();
                            if (strGain != string.Empty)
                            {
                                IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                                SortedList local_GainarrElegainntList;
                                objChemDataDict.GetElementCountsList(strGain, out local_GainarrElegainntList);
                                objChemDataDict.AddElementCountsList(ref elementList, local_GainarrElegainntList);
                            }

                            // if a modification atoms go away, we use subtraction.
                            string strLoss = (string)mod["LossFormula"];
                            strLoss = strLoss.Trim();
                            if (strLoss != string.Empty)
                            {
                                IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                                SortedList local_LossarrElelossntList;
                                objChemDataDict.GetElementCountsList(strLoss, out local_LossarrElelossntList);
                                objChemDataDict.SubtractElementCountsList(ref elementList, local_LossarrElelossntList);
                            }
                        }
                    }

                }

                // Links adjust the counts the same way, and Links must be non-null for the Count
                // read.
                SequenceLinkCollection arrSeqLinks = seqInfo.Links;
                int seqLinkCount = arrSeqLinks.Count;

                for (int i = 0; i < seqLinkCount; i++)
                {
                    string strLinkName = arrSeqLinks[i].LinkName;

                    // As with modifications, a link name with no LinkTable row is skipped here
                    // without error.
                    DataRow link = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables["LinkTable"].Rows.Find(strLinkName);

                    if (link != null)
                    {
                        {
                            string strGain = (string)link["GainFormula"];
                            strGain = strGain.Trim();
                            if (strGain != string.Empty)
                            {
                                IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                                SortedList local_GainarrElegainntList;
                                objChemDataDict.GetElementCountsList(strGain, out local_GainarrElegainntList);
                                objChemDataDict.AddElementCountsList(ref elementList, local_GainarrElegainntList);
                            }

                            string strLoss = (string)link["LossFormula"];
                            strLoss = strLoss.Trim();
                            if (strLoss != string.Empty)
                            {
                                IChemDataDictionary objChemDataDict = ChemDataDictionaryStore.Dictionary;
                                SortedList local_LossarrElelossntList;
                                objChemDataDict.GetElementCountsList(strLoss, out local_LossarrElelossntList);
                                objChemDataDict.SubtractElementCountsList(ref elementList, local_LossarrElelossntList);
                            }
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(PeptideServer.Sequence.ts.TraceInfo, Tm.Finish);
            }
        }
	}
}
