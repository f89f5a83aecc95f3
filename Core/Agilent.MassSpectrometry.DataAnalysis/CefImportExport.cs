/*
 * Converts compound results to and from an XML format whose root element is CEF, with one Compound
 * element per result under CompoundList. Export walks the instance's result list, reporting
 * progress and checking for cancellation before each item. It hands each result to a chain of
 * static writers for location, source, identification results, spectra and chromatograms. Import
 * loads a file, removes comments from each Compound element and rebuilds the list through static
 * parsers, numbering compounds from 1 in document order. The result list is the state both
 * directions share, and a static retention-time override flag, copied from the instance at the
 * start of Export, steers how the location is written.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Globalization;

using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.ExIm;
using Agilent.MassSpectrometry.DataAccess.Acquisition;

using Agilent.MassSpectrometry.DataAnalysis.Proteomics;
using Agilent.MassSpectrometry.CompoundIdentiTof;

#endregion // Using

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class CefImportExport : IImportExport
    {
        #region Private
  
        /// <summary>
        /// Path of the last imported file; Import sets it, while Export takes its path as a
        /// parameter and leaves this field unchanged.
        /// </summary>
        private string m_filePath;
        /// <summary>
        /// Results that Export writes and Import refills; it is not null after construction,
        /// because the default constructor creates it before any other constructor body runs.
        /// </summary>
        private IList<ICpdResult> m_cpdResultList;
        /// <summary>
        /// Lazily builds one metadata object kept in a static field, so every instance and every
        /// call after the first gets that same object.
        /// </summary>
        private static IAcqMetaData HacqMetaData()
        {
            if (m_hackMetaData == null)
            {
                // With size 999 the arrays get size + 1 = 1000 entries, indexes 0 through 999.
                int size = 999;

                m_hackMetaData = new AcqMetaData();
                double[] masses = new double[size + 1];
                double[] abundance = new double[size + 1];

                // Each mass equals its index and every abundance is 100.0, so the pairs run 0.0 →
                // 100.0, 1.0 → 100.0, up to 999.0 → 100.0.
                for (int i = 0; i < masses.Length; i++) { masses[i] = (double)i; abundance[i] = 100.0; }
                // The count passed is the full array length, 1000.
                m_hackMetaData.SetData(masses, abundance, masses.Length);
            }

            return m_hackMetaData;
        }

        #endregion // Private

        #region Public Constructors

        /// <summary>
        /// Starts with an empty result list and an empty path; the other constructors chain here
        /// first so the list exists before they touch it.
        /// </summary>
        public CefImportExport()
        {
            m_cpdResultList = new List<ICpdResult>();
            m_filePath = string.Empty;
        }

        /// <summary>
        /// Wraps each compound in a result with an empty data list; the RT override choice is only
        /// stored here and takes effect when Export copies it to the static flag.
        /// </summary>
        public CefImportExport(IList<ICompound> compoundList, bool bRTOverride = false)
            : this()
        {
            // Goes through the private property setter, which clears the list built by this() and
            // adds one result per compound, keeping the input order.
            CompoundList = compoundList;
            m_bRTOverrideRequested = bRTOverride;
        }

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so Import's Clear and Add calls change the
        /// same list the caller holds.
        /// </summary>
        public CefImportExport(IList<ICpdResult> cpdResultList)
            : this()
        {
            m_cpdResultList = cpdResultList;
        }

        #endregion // Public Constructors

        #region Public Properties

        /// <summary>
        /// The getter builds a fresh list on each call, so adding to or removing from what it
        /// returns leaves the results unchanged; the setter replaces all current results.
        /// </summary>
        private IList<ICompound> CompoundList
        {
            get
            {
                IList<ICompound> compoundList = new List<ICompound>();
                foreach (ICpdResult c in m_cpdResultList)
                {
                    compoundList.Add(c.Compound);
                }

                return compoundList;
            }
            set
            {
                // Clears first so that assigning twice does not accumulate results from both
                // lists.
                m_cpdResultList.Clear();

                ICpdResult ResultToBeAdded;
                foreach (ICompound compound in value)
                {
                    // Each compound gets its own result object with an empty spectrum list, so
                    // WriteCpdResult finds no spectra there and may fall back to virtual spectra
                    // from compound details.
                    ResultToBeAdded = new CpdResult();
                    ResultToBeAdded.Compound = compound;
                    ResultToBeAdded.FxDataList = new CoreList<IFXData>();

                    m_cpdResultList.Add(ResultToBeAdded);
                }
            }
        }
        /// <summary>
        /// Returns the live list, so callers see Import's results and can add results for Export.
        /// </summary>
        public IList<ICpdResult> CpdResultList { get { return m_cpdResultList; } }
        /// <summary>
        /// Import stores the file it loaded here; Export neither reads nor writes it.
        /// </summary>
        public string FilePath
        {
            get
            {
                return m_filePath;
            }
            set
            {
                m_filePath = value;
            }
        }

        #endregion // Public Properties

        #region Public Members

        // Export the contents of the compounds class to an Xml file
        public void Export(string filePath)
        {
            // Creates the target folder, including missing parent folders, when it is absent, so
            // the writer below can create the file.
            if (!Directory.Exists(Path.GetDirectoryName(filePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            }

            // WriteLocation is static and cannot see this instance, so the instance's choice is
            // copied into the static flag before any compound is written.
            m_bRTOverride = m_bRTOverrideRequested;
            // Opens the file as UTF-8, replacing any existing content; the finally block closes it
            // whether writing completes, is cancelled or throws.
            XmlTextWriter W = new XmlTextWriter(filePath, Encoding.UTF8);
            try
            {
                // Two-space indentation; Import loads through XmlDocument, which by default drops
                // this insignificant whitespace, so layout does not change what is read back.
                W.Formatting = Formatting.Indented;
                W.IndentChar = ' ';
                W.Indentation = 2;

                // The root element carries the format version held in m_version.
                W.WriteStartElement("CEF");
                W.WriteAttributeString("version", m_version);

                W.WriteStartElement("CompoundList");
                // The count is read once, so the loop relies on the list keeping its size while
                // the export runs.
                int compoundCount = m_cpdResultList.Count;
                for (int n = 0; n < compoundCount; n++)
                {
                    // On cancel, the method returns early; the writer is closed below, which
                    // also ends any open elements.
                    if ((m_CancelIndicator != null) && (m_CancelIndicator.Cancel)) return;
                    // Reports the share done after this compound using integer division: with 3
                    // compounds the values are 33, 66 and 100; with 1 compound, 100. The count
                    // cannot be zero here, because the loop body runs only when n < compoundCount.
                    NotifyFunctionProgress(ProgressStage.INSPECTING_RESULTS, string.Empty, ((n + 1) * 100 / compoundCount));

                    // A result that WriteCpdResult finds not worth writing produces no element, so
                    // the file can hold fewer Compound elements than the list has results.
                    WriteCpdResult(m_cpdResultList[n], W);
                }
                // Both end calls run only when the loop finishes without cancellation.
                W.WriteEndElement(); // CompoundList

                W.WriteEndElement(); // CEF

                // Flush pushes buffered output before Close runs in the finally block.
                W.Flush();
            }
            finally
            {
                W.Close();
            }
        }

        /// <summary>
        /// Replaces the current results with the compounds found in the file. A load error leaves
        /// the list as it was, because Clear comes after Load; an error while reading a compound
        /// leaves the list partly filled.
        /// </summary>
        public void Import(string filePath)
        {
            XmlDocument cefDoc = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external DTDs or entities that the file
            // refers to.
            cefDoc.XmlResolver = null;
            cefDoc.Load(filePath);
            // Comments are currently ignored
            XmlNodeList compoundList = cefDoc.GetElementsByTagName("Compound");

            // The path is stored after a successful load and before any compound is parsed.
            m_filePath = filePath;
            m_cpdResultList.Clear();
            // Compound elements are matched by tag name at any depth, in document order; position
            // plus one becomes the compound number, so the first is 1.
            for (int n = 0; n < compoundList.Count; n++)
            {
                XmlNode Compound = compoundList[n];
                // Strips comments from this element and its descendants in the loaded document, so
                // each parser's switch sees only real child nodes; comments elsewhere in the
                // document remain.
                StripXMLComments(Compound);
                // ReadCpdResult throws on malformed numbers or unknown algorithm names, which
                // stops the import at that compound.
                ICpdResult cpdResult = ReadCpdResult(Compound, (n + 1));
                // Only the file name, without folders, is kept on each compound.
                cpdResult.Compound.DataFileName = Path.GetFileName(filePath);
                m_cpdResultList.Add(cpdResult);
            }
        }

        #endregion // Public Members

        #region Private Members.

        /// <summary>
        /// Remove comments embedded between xml tags.
        /// Comments after all data has been read are not stripped.
        /// </summary>
        static void StripXMLComments(XmlNode node)
        {
            // Null-checks both the node and its child collection before walking.
            if (node != null && node.ChildNodes != null)
            {
                // Walks from the last child to the first, so removing a child does not shift the
                // index of any child still to be visited: for children [A, comment, B], i runs 2,
                // 1, 0, and removing index 1 leaves A at index 0.
                for (int i = (node.ChildNodes.Count - 1); 0 <= i; i--)
                {
                    XmlNode child = node.ChildNodes[i];
                    if (child.NodeType == XmlNodeType.Comment)
                    {
                        node.RemoveChild(child);
                    }
                    else
                    {
                        // Non-comment children are descended into, so comments at any depth under
                        // the node are removed.
                        StripXMLComments(child);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one Compound element: its mppid and algorithm, the Location values (mass,
        /// retention time and width, area, height, volume), the identification Results and the
        /// spectra, which go to the FX data list.
        /// </summary>
        private static ICpdResult ReadCpdResult(XmlNode cpdNode, int cpdID)
        {
            // Numbers the compound from the caller's 1-based position and pairs it with a result
            // whose spectrum list starts empty.
            ICompound c = new Compound();
            c.CompoundNumber = cpdID;
            ICpdResult r = new CpdResult();
            r.Compound = c;
            r.FxDataList = new CoreList<IFXData>();
            // Attributes other than mppid and algo go to UnknownAttribute, which does nothing, so
            // they are dropped.
            foreach (XmlAttribute attr in cpdNode.Attributes)
            {
                switch (attr.Name)
                {
                    case "mppid":
                        // The sequence number the writer takes it from is not a compound value.
                        break;
                    case "algo":
                        // Enum.Parse matches the text against member names (case-sensitive) or a
                        // numeric value; any other text throws ArgumentException, which propagates
                        // out of Import.
                        c.CpdMiningAlgorithm = (CpdMiningAlgorithm)Enum.Parse(typeof(CpdMiningAlgorithm), attr.Value);
                        break;
                    default:
                        UnknownAttribute(cpdNode, attr);
                        break;
                }
            }
            // Children are handled in document order, and that order matters: a Spectrum reads the
            // compound's retention time and width, so it uses them only when Location came
            // earlier, which is the order Export writes.
            foreach (XmlNode child in cpdNode.ChildNodes)
            {
                switch (child.Name)
                {
                    case "Location":
                        foreach (XmlAttribute attr in child.Attributes)
                        {
                            // Every Location attribute must be a number in en-US format, such as
                            // "123.4567"; a non-number throws FormatException, even for an
                            // attribute name that the switch below does not know.
                            double value = double.Parse(attr.Value, US_ENGLISH);
                            switch (attr.Name)
                            {
                                case "m": c.Mass = value; break;
                                case "rt": c.RetentionTime = value; break;
                                case "rtw": c.Width = value; break;
                                case "a": c.Area = value; break;
                                case "y": c.Height = value; break;
                                case "v": c.Volume = value; break;
                                default: UnknownAttribute(child, attr); break;
                            }
                        }
                        break;
                    case "Results":
                        ParseResultsNode(child, c);
                        break;
                    // A spectrum that fails to build is skipped, and the device type and ion mode
                    // out values are not used here.
                    case "Spectrum":
                        DeviceType deviceType;
                        IonizationMode ionMode;
                        IMassSpectrum spectrum = ParseSpectrumNode(child, c, out deviceType, out ionMode);
                        if (spectrum != null)
                        {
                            r.FxDataList.Add(spectrum);
                        }
                        break;
                    // These elements are accepted and dropped on import, so source and
                    // fragment-ion data are not read back.
                    case "Chromatogram":
                    case "Source":
                    case "FragmentIonPeaks":
                        break;
                    default:
                        UnknownNode(cpdNode, child);
                        break;
                }
            }
            return r;
        }

        /// <summary>
        /// Reads a spectrum element through the adapter, limits it to a retention-time window taken
        /// from the compound, and copies polarity and saturation back onto the compound; returns
        /// null when the factory cannot build a spectrum.
        /// </summary>
        private static IMassSpectrum ParseSpectrumNode(
            XmlNode specNode,
            ICompound c,
            out DeviceType deviceType,
            out IonizationMode ionMode)
        {
            MsExImAdapter adapter = new MsExImAdapter();
            adapter.ReadFromXml(specNode);

            // A missing retention time or width leaves the window centered at 0.0 with width 0.0.
            double compoundRT = 0.0;
            double compoundWidth = 0.0;
            if (c.HasValue(ResultAttribute.RetentionTime)) compoundRT = c.RetentionTime;
            if (c.HasValue(ResultAttribute.WIDTH)) compoundWidth = c.Width;
            // The window is built from the center and the width; its Start and End become the
            // factory's minimum and maximum retention time.
            CenterWidthRange digestRT = new CenterWidthRange(compoundRT, compoundWidth);

            adapter.MassSpectrumFactory.MinRtInMinutes = digestRT.Start;
            adapter.MassSpectrumFactory.MaxRtInMinutes = digestRT.End;

            // The out values are set before building, so callers get them even when null is
            // returned.
            deviceType = adapter.MassSpectrumFactory.DeviceType;
            ionMode = adapter.MassSpectrumFactory.IonizationMode;

            IMassSpectrum massSpec = null;
            // Any exception while building becomes a null return, and the compound's polarity and
            // saturation flag stay unchanged.
            try
            {
                massSpec = adapter.MassSpectrumFactory.CreateMassSpectrum();
            }
            catch (Exception)
            {
                return null;
            }

            // From the mass spectrum we should be able to get the Ion Polarity;
            c.IonPolarity = massSpec.Description.MSDetails.IonPolarity;

            // Stops at the first peak with a saturation warning; the flag is only ever set to true
            // here, so a warning from an earlier spectrum of the same compound stays.
            if ((massSpec.PeakList != null) && (massSpec.PeakList.Count > 0))
            {
                foreach (IMsPeak peak in massSpec.PeakList)
                {
                    if (peak.HasValue(ResultAttribute.SATURATIONWARNING) && peak.SaturationWarning)
                    {
                        c.SaturationWarning = true;
                        break;
                    }
                }
            }

            // Copies the compound's number onto the spectrum description, so the spectrum carries
            // the number of the compound it was read under.
            massSpec.Description.CompoundNumber = c.CompoundNumber;
            return massSpec;
        }

        /// <summary>
        /// Dispatches each child of Results by name; several children write into the same compound,
        /// so a later child replaces an earlier one's value for the same property.
        /// </summary>
        private static void ParseResultsNode(XmlNode resultsNode, ICompound c)
        {
            if (resultsNode == null)
            {
                return;
            }

            foreach (XmlNode result in resultsNode.ChildNodes)
            {
                switch (result.Name)
                {
                    case "Molecule":
                        ParseMoleculeNode(result, c);
                        break;
                    case "Peptide":
                        ParsePeptideNode(result, c);
                        break;
                    case "Protein":
                        ParseProteinNode(result, c);
                        break;
                    default:
                        UnknownNode(resultsNode, result);
                        break;
                }
            }
        }

        /// <summary>
        /// Attributes are read before child elements, so name and formula are on the compound by
        /// the time ParseMatchScores captures the formula.
        /// </summary>
        private static void ParseMoleculeNode(XmlNode moleculeNode, ICompound c)
        {
            if (moleculeNode == null)
            {
                return;
            }

            // score, best and locked are recognised but not stored.
            foreach (XmlAttribute attribute in moleculeNode.Attributes)
            {
                switch (attribute.Name)
                {
                    case "score":
                        break;
                    case "best":
                        break;
                    case "locked":
                        break;
                    case "name":
                        c.CompoundName = attribute.Value;
                        break;
                    case "formula":
                        c.SummaryMolecularFormula = attribute.Value;
                        break;
                    default:
                        UnknownAttribute(moleculeNode, attribute);
                        break;
                }
            }

            foreach (XmlNode node in moleculeNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "MatchScores":
                        ParseMatchScores(node, c);
                        break;
                    case "Database":
                        // Each Accession child maps its db label to one compound property; an
                        // unlisted label is ignored.
                        foreach (XmlNode accession in node)
                        {
                            switch (accession.Name)
                            {
                                case "Accession":
                                    // A missing db or id attribute makes the indexer return null,
                                    // and the Value access then throws; nothing here catches it.
                                    string database = accession.Attributes["db"].Value;
                                    string accessionValue = accession.Attributes["id"].Value;
                                    switch (database)
                                    {
                                        case "AGILENT ID":
                                            // Convert.ToInt32 needs an integer string; anything
                                            // else throws FormatException out of Import.
                                            c.AgilentId = Convert.ToInt32(accessionValue);
                                            break;
                                        case "CAS ID":
                                            c.CasId = accessionValue;
                                            break;
                                        case "HMP ID":
                                            c.HmpId = accessionValue;
                                            break;
                                        case "KEGG ID":
                                            c.KeggId = accessionValue;
                                            break;
                                        case "Lipid ID":
                                            c.LipidId = accessionValue;
                                            break;
                                        case "METLIN ID":
                                            c.MetlinId = accessionValue;
                                            break;
                                        case "Swiss-Prot":
                                            c.SwissProtID = accessionValue;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                default:
                                    UnknownNode(accession, node);
                                    break;
                            }
                        }
                        break;
                    // The spectrum is parsed for its effects on the compound (polarity,
                    // saturation) and then dropped; it is not added to the result's data list.
                    case "Spectrum":
                        DeviceType deviceType = DeviceType.Unspecified;
                        IonizationMode ionMode = IonizationMode.Unspecified;
                        ParseSpectrumNode(node, c, out deviceType, out ionMode);
                        break;
                    default:
                        UnknownNode(moleculeNode, node);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads each Match child and routes its score, together with the compound's summary
        /// formula, into the properties for the match's algorithm label.
        /// </summary>
        private static void ParseMatchScores(XmlNode matchNode, ICompound c)
        {
            // Declared outside the loop, so resultType and score keep their last values across
            // children: a Match without a score reuses the previous Match's score, and the first
            // one falls back to NaN.
            string resultType = string.Empty;
            double score = double.NaN;
            // Captured once at the start, so every formula routed below is this same value.
            string formula = c.HasValue(ResultAttribute.SummaryMolecularFormula) ?
                c.SummaryMolecularFormula :
                string.Empty;

            foreach (XmlNode match in matchNode.ChildNodes)
            {
                switch (match.Name)
                {
                    case "Match":
                        // The algo attribute is required; without it the indexer returns null and
                        // this line throws.
                        resultType = match.Attributes["algo"].Value;

                        // The score is parsed with en-US rules, so "85.5" is 85.5.
                        if (match.Attributes["score"] != null)
                        {
                            score = double.Parse(match.Attributes["score"].Value, CefImportExport.US_ENGLISH );
                        }

                        // Flags are set here for any algorithm, and again in the tgt case below.
                        if (match.Attributes["tgtFlagsString"] != null)
                            c.TgtFlagString = match.Attributes["tgtFlagsString"].Value;

                        if (match.Attributes["tgtFlagsSeverity"] != null)
                            c.TgtFlagSeverity = (TgtFlagSeverity) int.Parse(match.Attributes["tgtFlagsSeverity"].Value);

                        break;
                    default:
                        UnknownNode(matchNode, match);
                        break;
                } // switch (match.Name)
                // Runs for every child, after the first switch; for a Match with algo "db" and
                // score "90", DbMatchScore becomes 90 and the formula is stored as the reference
                // formula.
                switch (resultType)
                {
                    case "overall":
                        c.SummaryMolecularFormula = formula;
                        c.MergedHitOverallScore = score;
                        break;
                    case "tgt":
                        c.TargetMolecularFormula = formula;
                        // Appends this technique's label to any existing ones with a hyphen: a
                        // "tgt" match followed by a "db" match gives "FBF-DBSearch".
                        c.IdentificationTechniques = (string.IsNullOrEmpty(c.IdentificationTechniques)) ? "FBF" : c.IdentificationTechniques + "-" + "FBF";
                        // A NaN score means no score has been seen yet, and the target score is
                        // left as it was.
                        if (!Double.IsNaN(score))
                        {
                            c.TgtMatchScore = score;
                        }
                        if (match.Attributes["tgtFlagsString"] != null)
                        {
                            c.TgtFlagString = match.Attributes["tgtFlagsString"].Value;
                        }
                        // Without a severity attribute the tgt case sets the severity to Unknown.
                        if (match.Attributes["tgtFlagsSeverity"] != null)
                        {
                            c.TgtFlagSeverity = (TgtFlagSeverity)int.Parse(match.Attributes["tgtFlagsSeverity"].Value, CefImportExport.US_ENGLISH );
                        }
                        else
                        {
                            c.TgtFlagSeverity = TgtFlagSeverity.Unknown;
                        }
                        break;
                    // db and lib both store the formula as the reference formula; they differ in
                    // which score property and technique label they set.
                    case "db":
                        c.ReferenceMolecularFormula = formula;
                        c.DbMatchScore = score;
                        c.IdentificationTechniques = (string.IsNullOrEmpty(c.IdentificationTechniques)) ? "DBSearch" : c.IdentificationTechniques + "-" + "DBSearch"; ;
                        break;
                    case "mfg":
                        c.GeneratedMolecularFormula = formula;
                        c.GeneratedFormulaScore = score;
                        c.IdentificationTechniques = (string.IsNullOrEmpty(c.IdentificationTechniques)) ? "MFG" : c.IdentificationTechniques + "-" + "MFG"; ;
                        break;
                    case "lib":
                        c.ReferenceMolecularFormula = formula;
                        c.LibSearchScore = score;
                        c.IdentificationTechniques = (string.IsNullOrEmpty(c.IdentificationTechniques)) ? "LibSearch" : c.IdentificationTechniques + "-" + "LibSearch"; ;
                        break;
                    // Unknown labels, and the empty label before any Match has been read, change
                    // nothing.
                    default:
                        break;
                } // end switch (result_type)
            } // end foreach (XmlNode match in matchNode.ChildNodes)
        }

        /// <summary>
        /// Reads the optional peptide type, then the sequence, the modification elements and the
        /// proteins the peptide came from; each child's value comes from its val attribute.
        /// </summary>
        private static void ParsePeptideNode(XmlNode peptideNode, ICompound c)
        {
            if (peptideNode == null)
            {
                return;
            }

            // The type attribute is optional; when it is absent, SequenceType keeps its earlier
            // value.
            if (peptideNode.Attributes["type"] != null)
            {
                c.SequenceType = peptideNode.Attributes["type"].Value;
            }

            foreach (XmlNode node in peptideNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Sequence":
                        // A child without a val attribute throws NullReferenceException, which
                        // nothing here catches.
                        c.Sequence = node.Attributes["val"].Value;
                        break;
                    case "Modifications":
                        c.Modifications = node.Attributes["val"].Value;
                        break;
                    case "PredictedModifications":
                        c.PredictedModifications = node.Attributes["val"].Value;
                        break;
                    case "ProteinList":
                        // Every protein in the list writes to the same compound properties, so the
                        // last protein's values win.
                        foreach (XmlNode proteinNode in node)
                        {
                            foreach (XmlNode proteinChildNode in proteinNode)
                            {
                                switch (proteinChildNode.Name)
                                {
                                    case "SequenceName":
                                        c.SequenceName = proteinChildNode.Attributes["val"].Value;
                                        break;
                                    case "Location":
                                        c.Location = proteinChildNode.Attributes["val"].Value;
                                        break;
                                    // Protein-level modifications replace any peptide-level value
                                    // read before them.
                                    case "Modifications":
                                        c.Modifications = proteinChildNode.Attributes["val"].Value;
                                        break;
                                    case "PredictedModifications":
                                        c.PredictedModifications = proteinChildNode.Attributes["val"].Value;
                                        break;
                                    case "Database":
                                        ParseAccessionNumbers(proteinChildNode, c);
                                        break;
                                    default:
                                        UnknownNode(proteinNode, proteinChildNode);
                                        break;
                                }
                            }
                        }
                        break;
                    default:
                        UnknownNode(peptideNode, node);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the same child elements as a protein inside a peptide's ProteinList, except
        /// Location.
        /// </summary>
        private static void ParseProteinNode(XmlNode proteinNode, ICompound c)
        {
            if (proteinNode == null)
            {
                return;
            }

            // Enumerating the node directly walks its child nodes.
            foreach (XmlNode node in proteinNode)
            {
                switch (node.Name)
                {
                    case "SequenceName":
                        c.SequenceName = node.Attributes["val"].Value;
                        break;
                    case "Modifications":
                        c.Modifications = node.Attributes["val"].Value;
                        break;
                    case "PredictedModifications":
                        c.PredictedModifications = node.Attributes["val"].Value;
                        break;
                    case "Database":
                        ParseAccessionNumbers(node, c);
                        break;
                    default:
                        UnknownNode(proteinNode, node);
                        break;
                }
            }
        }

        /// <summary>
        /// Maps each Accession child of a Database element to a compound identifier property;
        /// elements with other names are ignored, and a failing accession is skipped without
        /// stopping the others.
        /// </summary>
        private static void ParseAccessionNumbers(XmlNode accNode, ICompound c)
        {
            // Only a node named Database is read; anything else returns with no change.
            if ((accNode == null) || accNode.Name != "Database")
            {
                return;
            }

            foreach (XmlNode accession in accNode.ChildNodes)
            {
                if (accession.Name != "Accession")
                {
                    UnknownNode(accNode, accession);
                    continue;
                }

                try
                {
                    ResultAttribute attribute = ResultAttribute.Unspecified;
                    // "Swiss-Prot" is matched by name because its hyphen cannot appear in an enum
                    // member name for Enum.Parse to match.
                    if (accession.Attributes["db"].Value == "Swiss-Prot")
                    {
                        attribute = ResultAttribute.SWISSPROT;
                    }
                    else
                    {
                        // Any other label must match a ResultAttribute member name exactly
                        // (case-sensitive); an unmatched label throws, and the catch below skips
                        // that accession.
                        attribute = (ResultAttribute)Enum.Parse(typeof(ResultAttribute), accession.Attributes["db"].Value);
                    }

                    string id = accession.Attributes["id"].Value;
                    switch (attribute)
                    {
                        case ResultAttribute.CAS:
                            c.CasId = id;
                            break;
                        case ResultAttribute.HMP:
                            c.HmpId = id;
                            break;
                        case ResultAttribute.KEGG:
                            c.KeggId = id;
                            break;
                        case ResultAttribute.SWISSPROT:
                            c.SwissProtID = id;
                            break;
                        case ResultAttribute.GNPS:
                            // A non-integer id throws here, and the catch skips the accession.
                            c.AgilentId = Convert.ToInt32(id);
                            break;
                        case ResultAttribute.LIPID:
                            c.LipidId = id;
                            break;
                        case ResultAttribute.METLIN:
                            c.MetlinId = id;
                            break;
                        case ResultAttribute.NCBI:
                            c.NCBIID = id;
                            break;
                        // Parsed attributes without a case here leave the compound unchanged.
                        default:
                            break;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Writes one Compound element: the mppid and algo attributes, Location, Source, the
        /// identification Results, spectra and chromatograms from the data list, then virtual
        /// spectra from compound details when needed. Nothing is written for a null compound or for
        /// one whose only values are names, numbers, scores, status or notes.
        /// </summary>
        private static void WriteCpdResult(ICpdResult cpdResult, XmlTextWriter W)
        {
            ICompound c = cpdResult.Compound;
            if (c == null)
            {
                return;
            }

            // Scans the valued attributes for one outside the listed set: a compound valued only
            // in CompoundName and CompoundNumber yields no element, while one that also has a Mass
            // is written.
            bool worthWriting = false;
            foreach (ResultAttribute attr in c.ValuedAttributes)
            {
                switch (attr)
                {
                    case ResultAttribute.CompoundGroup:
                    case ResultAttribute.CompoundName:
                    case ResultAttribute.CompoundNumber:
                    case ResultAttribute.CompoundDescription:
                    case ResultAttribute.Score:
                    case ResultAttribute.IdentificationStatus:
                    case ResultAttribute.TargetMatchScore:
                    case ResultAttribute.TargetScore:
                    case ResultAttribute.Notes:
                        break;
                    default:
                        worthWriting = true;
                        break;
                }
                // Stops at the first qualifying attribute, since one is enough.
                if (worthWriting)
                {
                    break;
                }
            }
            if (!worthWriting)
            {
                return;
            }
            //Write Tag <Compound>
            W.WriteStartElement("Compound");
            // Attributes are written before any child element, because XmlWriter accepts
            // attributes only directly after their start element.
            if (c.HasValue(ResultAttribute.SequenceNumber))
            {
                // The sequence number is written as mppid; ReadCpdResult skips it on import.
                WriteResultAttrAsXmlAttr(c, ResultAttribute.SequenceNumber, W, "mppid");
            }
            // With None the algo attribute is left out, and on import the compound then keeps its
            // default algorithm.
            CpdMiningAlgorithm algo = c.CpdMiningAlgorithm;
            if (algo != CpdMiningAlgorithm.None)
            {
                W.WriteAttributeString("algo", c.CpdMiningAlgorithm.ToString());
            }

            // Location 
            // May be Composite spectrum or Ext. EIC 
            WriteLocation(c, W);

            // Writes a Source element only for names that start with "source:".
            WriteSource(c, W); // Source

            // Find matching spectra; we first query the spectra in the data list, but if
            // no cleaned spectrum is there, go for the virtual MS from the compound details.
            if (c.IsIdentified)
            {
                // Proteomics output takes precedence; WriteMoleculeId runs only when
                // WriteProteomicsResults reports that it wrote nothing, and both write inside this
                // Results element.
                W.WriteStartElement("Results");
                if (!WriteProteomicsResults(c, W))
                {
                    WriteMoleculeId(c, W);
                }
                W.WriteEndElement();
            }
            // Records whether the data list held a cleaned spectrum; it takes the result for the
            // last mass spectrum in the list.
            bool wroteCleaned = false;
            foreach (IFXData fxData in cpdResult.FxDataList)
            {
                // Each mass spectrum in the data list gets its own adapter and factory, configured
                // from the spectrum and the compound's algorithm.
                if (fxData as IMassSpectrum != null)
                {
                    MsExImAdapter MsAdapter = new MsExImAdapter();
                    IMassSpectrumFactory msFactory = MsAdapter.MassSpectrumFactory;
                    // Initialize loads the spectrum; the algorithm, spectrum type and device type
                    // are then set on the factory before writing.
                    msFactory.Initialize(fxData);
                    msFactory.CpdMiningAlgorithm = algo;
                    msFactory.SpecType = (fxData.Description as IMassSpecDescription).SpecType;
                    // Algorithms not listed keep the device type that Initialize left on the
                    // factory.
                    switch (algo)
                    {
                        case CpdMiningAlgorithm.Find_Compound:
                            msFactory.DeviceType = DeviceType.QuadFullScan;
                            break;
                        case CpdMiningAlgorithm.Find_By_Ion_3:
                        case CpdMiningAlgorithm.AutoMsFind:
                        case CpdMiningAlgorithm.MP_MS:
                        case CpdMiningAlgorithm.MP_MSMS:
                            msFactory.DeviceType = DeviceType.QTOF;
                            break;
                        case CpdMiningAlgorithm.None:
                            msFactory.DeviceType = DeviceType.Unspecified;
                            break;
                    }
                    // The adapter writes the spectrum element as a child of Compound.
                    MsAdapter.WriteToXml(W);

                    wroteCleaned = IsCleanedSpectrum(fxData as IMassSpectrum);
                }

                // Exporting chromatograms (+ peaks)
                if (fxData as IChromatogram != null)
                {
                    IChromatogram chrom = fxData as IChromatogram;
                    // Only extracted compound and extracted ion chromatograms go on to
                    // WriteChromatogram; continue skips every other type.
                    switch (chrom.Description.ChromType)
                    {
                        case ChromType.ExtractedCompoundChromatogram:
                        case ChromType.ExtractedIonChromatogram:
                            break;
                        default:
                            continue;
                    }
                    WriteChromatogram(chrom, W);
                }
            }
            // now we'll export a converted (virtual) MS spectrum from the legacy CpdDetails, if one is there.
            // only if we did not find an actual spectrum in the fxData list...
            if (!wroteCleaned)
            {
                // Falls back to peak lists kept in the compound details; each detail with a peak
                // list becomes its own spectrum element, except under the two Find_By_Ion variants
                // named below.
                foreach (ICpdDetails detail in c.CpdDetailsList)
                {
                    if ((detail as IImportExportDetails) != null && (detail as IImportExportDetails).MsPeakList != null && c.CpdMiningAlgorithm != CpdMiningAlgorithm.Find_By_Ion_2
                       && c.CpdMiningAlgorithm != CpdMiningAlgorithm.Find_By_Ion_1)
                    {
                        MsExImAdapter MsAdapter = new MsExImAdapter();
                        MsAdapter.MassSpectrumFactory.CpdMiningAlgorithm = c.CpdMiningAlgorithm;
                        // The factory is built from the detail's peak list, and the compound's
                        // polarity is copied onto it.
                        MsAdapter.MassSpectrumFactory.Initialize((detail as IImportExportDetails).MsPeakList);
                        MsAdapter.MassSpectrumFactory.IonPolarity = c.IonPolarity;
                        // Algorithms without a case keep the spectrum and device types that
                        // Initialize set.
                        switch (c.CpdMiningAlgorithm)
                        {
                            case CpdMiningAlgorithm.Find_Compound:
                                MsAdapter.MassSpectrumFactory.SpecType = SpecType.VirtualCompoundCompositeSpectrum;
                                MsAdapter.MassSpectrumFactory.DeviceType = DeviceType.QuadFullScan;
                                break;
                            case CpdMiningAlgorithm.Find_By_Ion_3:
                            case CpdMiningAlgorithm.MP_MS:
                            case CpdMiningAlgorithm.MP_MSMS:
                                MsAdapter.MassSpectrumFactory.SpecType = SpecType.CleanedSpectrum;
                                MsAdapter.MassSpectrumFactory.DeviceType = DeviceType.QTOF;
                                break;
                            case CpdMiningAlgorithm.AutoMsFind:
                                MsAdapter.MassSpectrumFactory.SpecType = SpecType.VirtualCompoundIonSpectrum;
                                MsAdapter.MassSpectrumFactory.DeviceType = DeviceType.QTOF;
                                break;
                        }
                        MsAdapter.WriteToXml(W);
                    }
                }
            }

            // Closes the Compound element opened above.
            W.WriteEndElement();
        }
        /// <summary>
        /// True for three spectrum types; WriteCpdResult uses the answer to decide whether virtual
        /// spectra from details are still needed.
        /// </summary>
        private static bool IsCleanedSpectrum(IMassSpectrum iMS)
        {
            switch (iMS.Description.SpecType)
            {
                case SpecType.ClSpectrum:
                case SpecType.CrSpecContamRemov:
                case SpecType.CleanedSpectrumNormaled:
                    return true;
                default:
                    return false;
            }
        }

        #region Writing Xml

        /// <summary>
        /// Writes a Chromatogram element with its type, its mining algorithm and a ChromPeaks list
        /// of one p element per peak; only a Scanned chromatogram is written, so ChromTypeString
        /// gets that type here.
        /// </summary>
        private static void WriteChromatogram(IChromatogram chrom, XmlTextWriter W)
        {
            if (chrom == null || chrom.Description.ChromType != ChromType.Scanned) return;
            W.WriteStartElement("Chromatogram");
            W.WriteAttributeString("type", ChromTypeString(chrom.Description.ChromType));
            W.WriteAttributeString("cpdAlgo", chrom.Description.CpdMiningAlgorithm.ToString());
            // write peaks
            if ((chrom.PeakList != null) && (chrom.PeakList.Count > 0))
            {
                W.WriteStartElement("ChromPeaks");
                // Each peak attribute is written only when the peak has that value, except rtw,
                // which is always written.
                foreach (IChromPeak p in chrom.PeakList)
                {
                    // If a peak does not implement IResultAttributes, the cast gives null and
                    // WriteResultAttrAsXmlAttr swallows the resulting error, so those attributes
                    // are left out.
                    IResultAttributes peak = (p as IResultAttributes);
                    W.WriteStartElement("p");
                    WriteResultAttrAsXmlAttr(peak, ResultAttribute.RETENTIONTIME, W, "rt");
                    WriteResultAttrAsXmlAttr(peak, ResultAttribute.PEAKSTARTTIME, W, "rts");
                    WriteResultAttrAsXmlAttr(peak, ResultAttribute.PEAKENDTIME, W, "rte");
                    // Width is written with the invariant culture's number format.
                    W.WriteAttributeString("rtw", p.WidthInMinutes.ToString(CultureInfo.InvariantCulture));
                    WriteResultAttrAsXmlAttr(peak, ResultAttribute.A, W, "a");
                    WriteResultAttrAsXmlAttr(peak, ResultAttribute.SNRATIO, W, "sn");
                    WriteResultAttrAsXmlAttr(peak, ResultAttribute.PURITY, W, "purity");
                    WriteResultAttrAsXmlAttr(peak, ResultAttribute.PEAKSYMMETRY, W, "sym");
                    WriteResultAttrAsXmlAttr(peak, ResultAttribute.TAILFACTOR, W, "tail");
                    W.WriteEndElement();
                }
                W.WriteEndElement();
            }
            W.WriteEndElement();
        }
        /// <summary>
        /// Scanned maps to ECC, MassExtracted to EIC and Mrm to MRM; any other type throws
        /// NotImplementedException.
        /// </summary>
        private static string ChromTypeString(ChromType chromType)
        {
            switch (chromType)
            {
                case ChromType.Scanned: return "ECC";
                case ChromType.MassExtracted: return "EIC";
                case ChromType.Mrm: return "MRM";
                default:
                    throw new NotImplementedException("We do not currently support export of ChromType: " + chromType.ToString());
            }
        }
        /// <summary>
        /// Writes the Location element; each attribute is left out when the compound has no value
        /// for it.
        /// </summary>
        private static void WriteLocation(ICompound compound, XmlTextWriter W)
        {
            W.WriteStartElement("Location");
            // m_bRTOverride is static; Export sets it from the exporting instance before writing.
            if (m_bRTOverride)
            {
                WriteResultAttrAsXmlAttr(compound, ResultAttribute.MonoisotopicMass, W, "m");
                WriteResultAttrAsXmlAttr(compound, ResultAttribute.RETENTIONTIMEBESTMATCH, W, "rt");
            }
            else  // Normally we just grab mass and rt as defined.
            {
                WriteResultAttrAsXmlAttr(compound, ResultAttribute.Mass, W, "m");
                WriteResultAttrAsXmlAttr(compound, ResultAttribute.RetentionTime, W, "rt");
            }
            // Width, area, height and volume are written the same way in both modes, under the
            // names ReadCpdResult reads back (rtw, a, y, v).
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.Width, W, "rtw");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.Area, W, "a");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.Height, W, "y");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.Volume, W, "v");
            W.WriteEndElement();
        }

        /// <summary>
        /// Emits a Source element with the compound name minus the "source:" prefix; names without
        /// that prefix at the very start produce nothing.
        /// </summary>
        private static void WriteSource(ICompound compound, XmlTextWriter W)
        {
            if (!compound.HasValue(ResultAttribute.COMPOUNDNAME))
            {
                return;
            }

            string compoundName = compound.CompoundName;
            if (compoundName.IndexOf("source:") == 0)
            {
                // For the name "source:plasma" the element text is "plasma".
                compoundName = compoundName.Substring("source:".Length);
                W.WriteElementString("Source", compoundName);
            }
        }

        /// <summary>
        /// Writes the library spectrum of the first best hit found among the compound's library
        /// search results; once a result has a best hit the method returns, even if that hit's
        /// spectrum is not a mass spectrum.
        /// </summary>
        private static void WriteBestLibraryHit(ICompound compound, XmlTextWriter W)
        {
            foreach (IResult result in compound.ResultList)
            {
                ISpectralLibrarySearchResult spectraLibSearchResults = result as ISpectralLibrarySearchResult;
                if (spectraLibSearchResults != null)
                {
                    ISpectralLibrarySearchHit bestHit = spectraLibSearchResults.GetBest();
                    if (bestHit != null)
                    {
                        ISpectrum libSpectrum = bestHit.LibrarySpectrum;
                        IMassSpectrum libSpectrumMS = libSpectrum as IMassSpectrum;
                        if (libSpectrumMS != null)
                        {
                            // The adapter is given the spectrum's Clone() rather than the hit's
                            // spectrum object.
                            MsExImAdapter adapter = new MsExImAdapter((IFXData)libSpectrumMS.Clone());
                            adapter.WriteToXml(W);
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a FragmentIonPeaks element from the all-ions result when its parent compound is
        /// confirmed, otherwise from the FBF result list; nothing is written when neither applies.
        /// </summary>
        private static void WriteFragmentIonInfo(ICompound compound, XmlTextWriter W)
        {
            IFragAllIonsResultList fragAllIonResultList = compound.ResultList.ResultOfType(typeof(IFragAllIonsResultList)) as IFragAllIonsResultList;
            if (fragAllIonResultList != null && fragAllIonResultList.ParentCpdConfirmed)
            {
                List<IFragmentIonInfo> fragmentIonList = new List<IFragmentIonInfo>(fragAllIonResultList);
                W.WriteStartElement("FragmentIonPeaks");
                WriteDetailedAllIonsResult(W, fragmentIonList);
            }
            else
            {
                IFbfResultList fbfResultList = compound.ResultList.ResultOfType(typeof(IFbfResultList)) as IFbfResultList;
                // The FBF branch needs a list with at least one entry and a non-empty best hit;
                // otherwise it returns before opening the element, so the end call below is not
                // reached.
                if (fbfResultList == null || fbfResultList.BestHit.Count == 0 || fbfResultList.Count == 0)
                {
                    return;
                }
                W.WriteStartElement("FragmentIonPeaks");
                // The as-cast to the concrete list type gives null for any other implementation,
                // and the next line would then throw.
                FbfResultList fbfResults = fbfResultList as FbfResultList;
                WriteDetailedAllIonsResult(W, fbfResults.FragmentIonInfoList.ToList<IFragmentIonInfo>());
            }
            // Closes the FragmentIonPeaks element opened by whichever branch ran.
            W.WriteEndElement();
        }

        /// <summary>
        /// Writes one fp element per confirmed fragment ion that has a value for
        /// ResultAttribute.All; other entries are skipped.
        /// </summary>
        private static void WriteDetailedAllIonsResult(XmlTextWriter W, List<IFragmentIonInfo> fragmentIonList)
        {
            foreach (IFragmentIonInfo fff in fragmentIonList)
            {
                // The cast to FragmentIonInfo gives null for other implementations, and the check
                // below would then throw.
                FragmentIonInfo f = fff as FragmentIonInfo;
                IResultAttributes rattrs = f;
                if (rattrs.HasValue(ResultAttribute.All) && fff.IonConfirmed)
                {
                    W.WriteStartElement("fp");
                    WriteResultAttrAsXmlAttr(f, ResultAttribute.MZTHEORETICAL, W, "x");
                    WriteResultAttrAsXmlAttr(f, ResultAttribute.Y, W, "y");
                    WriteResultAttrAsXmlAttr(f, ResultAttribute.SNRATIO, W, "sn");
                    WriteResultAttrAsXmlAttr(f, ResultAttribute.COELUTIONSCORE, W, "coelutionscore");
                    WriteResultAttrAsXmlAttr(f, ResultAttribute.FRAGMENTORVOLTAGE, W, "fv");
                    WriteResultAttrAsXmlAttr(f, ResultAttribute.COLLISIONENERGY, W, "ce");
                    WriteResultAttrAsXmlAttr(f, ResultAttribute.FragmentIonPeakAssignmentMethod, W, "source");
                    W.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Writes the formula attribute on the open Molecule element from the first of four
        /// attributes that has a value; nothing is written when none has one.
        /// </summary>
        private static void WriteBestFormula(ICompound compound, XmlTextWriter W)
        {
            ResultAttribute[] attrArray = new ResultAttribute[]
            {
                ResultAttribute.SummaryMolecularFormula,
                ResultAttribute.MF,
                ResultAttribute.FORMULA,
                ResultAttribute.MFG_SCORE
            };
            // Where keeps array order, so SummaryMolecularFormula wins over MF when both have
            // values.
            ResultAttribute attr = attrArray.Where(a => compound.HasValue(a)).FirstOrDefault();
            if (attr == ResultAttribute.Unspecified)
            {
                return;
            }
            WriteResultAttrAsXmlAttr(compound, attr, W, "formula");
        }

        /// <summary>
        /// Writes a MatchScores element with one Match per known score: overall, db and mfg from
        /// the tables, tgt when the compound was mined by FindByFormula, and lib when a library
        /// score exists.
        /// </summary>
        private static void WriteMatchScores(ICompound compound, XmlTextWriter W)
        {
            // The keys are formula attributes used only to link the two tables; the first table
            // gives the algo label, the second the score attribute whose value is written.
            Dictionary<ResultAttribute, string> resultTypeToAttrMatchScoreValue = new Dictionary<ResultAttribute, string>();
            resultTypeToAttrMatchScoreValue.Add(ResultAttribute.SummaryMolecularFormula, "overall");
            resultTypeToAttrMatchScoreValue.Add(ResultAttribute.FORMULA, "db");
            resultTypeToAttrMatchScoreValue.Add(ResultAttribute.MFG_SCORE, "mfg");

            Dictionary<ResultAttribute, ResultAttribute> resultTypeToAttrMatchScore = new Dictionary<ResultAttribute, ResultAttribute>();
            resultTypeToAttrMatchScore.Add(ResultAttribute.SummaryMolecularFormula, ResultAttribute.MergedHitOverallScore);
            resultTypeToAttrMatchScore.Add(ResultAttribute.FORMULA, ResultAttribute.DbMatchScore);
            resultTypeToAttrMatchScore.Add(ResultAttribute.MFG_SCORE, ResultAttribute.GeneratedFormulaScore);

            // FindByFormula mining counts as having target data even when no target score is set.
            bool bHasTargetFF = (compound.CpdMiningAlgorithm == CpdMiningAlgorithm.FindByFormula);

            // Without FindByFormula and without any of the three table scores, no MatchScores
            // element is written, even when a library score exists.
            if (!bHasTargetFF &&
                !resultTypeToAttrMatchScore.Any(s => compound.HasValue(s.Value)))
            {
                return;
            }

            // ParseMatchScores reads this element back, routing each Match by its algo label.
            W.WriteStartElement("MatchScores");

            // Write formula match scores that aren't sample specific
            foreach (ResultAttribute resultType in resultTypeToAttrMatchScoreValue.Keys)
            {
                // A table entry is written only when its score attribute has a value; the formula
                // attribute used as the key is not checked.
                if (compound.HasValue(resultTypeToAttrMatchScore[resultType]))
                {
                    W.WriteStartElement("Match");
                    W.WriteAttributeString("algo", resultTypeToAttrMatchScoreValue[resultType]);
                    W.WriteAttributeString("score", compound.ValueString(resultTypeToAttrMatchScore[resultType]));
                    W.WriteEndElement();
                }
            }
            if (bHasTargetFF)   // Target FF/FBF data exists
            {
                W.WriteStartElement("Match");
                W.WriteAttributeString("algo", "tgt");
                // Each of the three tgt attributes is left out when absent, and the severity is
                // also left out when no flag string exists.
                WriteResultAttrAsXmlAttr(compound, ResultAttribute.TgtMatchScore, W, "score");
                WriteResultAttrAsXmlAttr(compound, ResultAttribute.TgtFlagString, W, "tgtFlagsString");
                WriteResultAttrAsXmlAttr(compound, ResultAttribute.TgtFlagSeverity, W, "tgtFlagsSeverity");
                W.WriteEndElement();
            }
            // The library score is written last, under the label lib.
            if (compound.HasValue(ResultAttribute.LibSearchScore))      // write lib match score
            {
                W.WriteStartElement("Match");
                W.WriteAttributeString("algo", "lib");
                W.WriteAttributeString("score", compound.ValueString(ResultAttribute.LibSearchScore));
                W.WriteEndElement();
            }
            
            W.WriteEndElement();
        }

        //No formula identified for this hit, write a 100 match score.
        private static void WriteNoFormula(XmlTextWriter W)
        {
            // ParseMatchScores reads the fixed "100.00" back as an overall score of 100.
            W.WriteStartElement("MatchScores");
            W.WriteStartElement("Match");
            W.WriteAttributeString("algo", "overall");
            W.WriteAttributeString("score", "100.00");
            W.WriteEndElement();
            W.WriteEndElement();
        }
        /// <summary>
        /// Writes the Molecule element: the name attribute, then either the best formula with its
        /// match scores or a fixed overall score, then the accession numbers and the best library
        /// spectrum.
        /// </summary>
        private static void WriteMoleculeId(ICompound compound, XmlTextWriter W)
        {
            ResultAttribute[] idAttrArray = new ResultAttribute[]
            {
                ResultAttribute.SummaryMolecularFormula,
                ResultAttribute.MonoisotopicMass,
                ResultAttribute.GeneratedMolecularFormula,
                ResultAttribute.ReferenceMolecularFormula
            };

            // True when mining used FindByFormula or any of four formula or mass attributes has a
            // value; it selects the branch below.
            bool bWroteAMatchScore = (compound.CpdMiningAlgorithm == CpdMiningAlgorithm.FindByFormula);
            foreach (ResultAttribute attr in idAttrArray)
            {
                if (compound.HasValue(attr))
                {
                    bWroteAMatchScore = true;
                    break;
                }
            }

            W.WriteStartElement("Molecule");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.COMPOUNDNAME, W, "name");

            // WriteBestFormula writes an attribute, so it must run before WriteMatchScores opens a
            // child element; in the other order the writer would throw, since attributes cannot
            // follow child content.
            if (bWroteAMatchScore)
            {
                WriteBestFormula(compound, W);
                WriteMatchScores(compound, W);
            }
            else
            {
                WriteNoFormula(W);
            }

            // The Database element and the library spectrum come last, both as children of
            // Molecule.
            WriteAccessionNumbers(compound, W);
            WriteBestLibraryHit(compound, W);
            W.WriteEndElement();
        }

        /// <summary>
        /// Writes a Database element with one Accession per identifier the compound has, in the
        /// array's order; nothing when it has none.
        /// </summary>
        private static void WriteAccessionNumbers(ICompound compound, XmlTextWriter W)
        {
            ResultAttribute[] attrArray = new ResultAttribute[]
            {
                ResultAttribute.GNPS,
                ResultAttribute.CAS,
                ResultAttribute.HMP,
                ResultAttribute.KEGG,
                ResultAttribute.LIPID,
                ResultAttribute.METLIN,
                ResultAttribute.NCBI,
                ResultAttribute.SWISSPROT
            };
            // A first pass decides whether any identifier exists, so an empty Database element is
            // not written.
            bool bHasInfo = false;
            foreach (ResultAttribute attr in attrArray)
            {
                if (compound.HasValue(attr))
                {
                    bHasInfo = true;
                    break;
                }
            }
            if (!bHasInfo)
            {
                return;
            }
            W.WriteStartElement("Database");

            foreach (ResultAttribute attr in attrArray)
            {
                if (compound.HasValue(attr))
                {
                    W.WriteStartElement("Accession");
                    // The db label is the attribute's display string from GetEnumString, and the
                    // id is the value's string form.
                    W.WriteAttributeString("db", BaseUtilities.GetEnumString(attr, DataValueType.ResultAttribute, StringType.Default, StringCasing.Default, false));
                    W.WriteAttributeString("id", compound.ValueString(attr));
                    W.WriteEndElement();
                }
            }

            W.WriteEndElement();
        }

        /// <summary>
        /// Writes a Protein or Peptide element and returns true when the compound carries
        /// proteomics data; returns false without writing when it has none of nine proteomics
        /// attributes or no layout applies.
        /// </summary>
        private static bool WriteProteomicsResults(ICompound compound, XmlTextWriter W)
        {
            ResultAttribute[] attrArray = new ResultAttribute[]
            {
                ResultAttribute.PROTEINACCESSION,
                ResultAttribute.SequenceType,
                ResultAttribute.PEPTIDESEQUENCE,
                ResultAttribute.DIGESTLOCATION,
                ResultAttribute.SWISSPROT,
                ResultAttribute.Modifications,
                ResultAttribute.PredictedModifications,
                ResultAttribute.PROTEINDESCRIPTION,
                ResultAttribute.SEQUENCE
            };
            bool bHasInfo = false;
            foreach (ResultAttribute attr in attrArray)
            {
                if (compound.HasValue(attr))
                {
                    bHasInfo = true;
                    break;
                }
            }
            if (!bHasInfo)
            {
                return bHasInfo;
            }
            // The layout is picked in order: an explicit SequenceType; then SyntheticPeptide when
            // there are no modifications, Swiss-Prot or NCBI values; then ProteinDigest when there
            // are modifications or a peptide sequence; then Protein for the two peptide mining
            // algorithms.
            string ProteinOrPeptide = string.Empty;
            if (compound.HasValue(ResultAttribute.SequenceType))
            {
                ProteinOrPeptide = compound.SequenceType;
            }
            else if (!compound.HasValue(ResultAttribute.Modifications) &&
                !compound.HasValue(ResultAttribute.SWISSPROT) &&
                !compound.HasValue(ResultAttribute.NCBI))
            {
                ProteinOrPeptide = "SyntheticPeptide";
            }
            else if (compound.HasValue(ResultAttribute.Modifications) ||
                compound.HasValue(ResultAttribute.PredictedModifications) ||
                compound.HasValue(ResultAttribute.PEPTIDESEQUENCE))
            {
                // A compound with a Swiss-Prot id and a peptide sequence but no SequenceType fails
                // the previous test and lands here.
                ProteinOrPeptide = "ProteinDigest";
            }
            else if ((compound.CpdMiningAlgorithm == CpdMiningAlgorithm.PeptideAnalysisII) ||
                (compound.CpdMiningAlgorithm == CpdMiningAlgorithm.PeptideMassHunter))
            {
                ProteinOrPeptide = "Protein";
            }
            else
            {
                // A SequenceType value other than the three recognised ones is handled by the
                // default case of the switch below, which writes nothing.
                return false;
            }

            // When SequenceType supplies the value, it must be exactly one of these three strings
            // for anything to be written.
            switch (ProteinOrPeptide)
            {
                case "Protein":
                    W.WriteStartElement("Protein");
                    WriteResultAttrAsElement(compound, ResultAttribute.PROTEINACCESSION, W);
                    WriteResultAttrAsElement(compound, ResultAttribute.PROTEINDESCRIPTION, W);
                    WriteResultAttrAsElement(compound, ResultAttribute.SEQUENCE, W);
                    WriteAccessionNumbers(compound, W);
                    break;
                case "SyntheticPeptide":
                    // SyntheticPeptide and ProteinDigest both write a Peptide element; only
                    // ProteinDigest nests a ProteinList inside it.
                    W.WriteStartElement("Peptide");
                    WriteResultAttrAsXmlAttr(compound, ResultAttribute.SequenceType, W, "type");
                    WriteResultAttrAsElement(compound, ResultAttribute.PEPTIDESEQUENCE, W);
                    WriteResultAttrAsElement(compound, ResultAttribute.PROTEINDESCRIPTION, W);
                    WriteResultAttrAsElement(compound, ResultAttribute.SEQUENCE, W);
                    break;
                // The protein details sit two levels deeper, in ProteinList and Protein, which
                // this case closes itself before the shared end call.
                case "ProteinDigest":
                    W.WriteStartElement("Peptide");
                    WriteResultAttrAsXmlAttr(compound, ResultAttribute.SequenceType, W, "type");
                    WriteResultAttrAsElement(compound, ResultAttribute.PEPTIDESEQUENCE, W);
                    W.WriteStartElement("ProteinList");
                    W.WriteStartElement("Protein");
                    WriteResultAttrAsElement(compound, ResultAttribute.PROTEINACCESSION, W);
                    WriteResultAttrAsElement(compound, ResultAttribute.DIGESTLOCATION, W);
                    WriteResultAttrAsElement(compound, ResultAttribute.PROTEINDESCRIPTION, W);
                    WriteResultAttrAsElement(compound, ResultAttribute.SEQUENCE, W);
                    WriteAccessionNumbers(compound, W);
                    W.WriteEndElement(); // protein
                    W.WriteEndElement(); // protein list
                    break;
                default:
                    return false;
            }                        
            // Closes the outer Protein or Peptide element opened in the switch.
            W.WriteEndElement();
            return true;
        }

        /// <summary>
        /// Uses the enum member's name as the element name.
        /// </summary>
        static void WriteResultAttrAsElement(IResultAttributes container, ResultAttribute attr, XmlTextWriter W)
        {
            WriteResultAttrAsElement(container, attr, W, attr.ToString());      // String isn't null unless enum is null.
        }

        /// <summary>
        /// Writes an element named attrName with the value in its val attribute; nothing is written
        /// when the value is missing or its text is empty, and any exception is swallowed.
        /// </summary>
        static void WriteResultAttrAsElement(IResultAttributes container, ResultAttribute attr, XmlTextWriter W, string attrName)
        {
            try
            {
                if (!container.HasValue(attr))
                {
                    return;
                }

                string valueAsString = string.Empty;
                // Booleans become "true" or "false", enums use their display string, and other
                // values use ValueString.
                if (container.Value(attr) is bool)  // context sensitive for bool-  always output lower case.
                {
                    valueAsString = container.Value(attr).ToString().ToLowerInvariant();
                }
                else if (container.Value(attr) is System.Enum)   // context sensistive for enums - use its own string func.
                {
                    valueAsString = BaseUtilities.GetEnumString(container.Value(attr), false);
                }
                else
                {
                    valueAsString = container.ValueString(attr);    // in general use the SDK-supplied toString.
                }
                if (valueAsString != string.Empty)
                {
                    W.WriteStartElement(attrName);        // Name = attr without xml attr encoding
                    W.WriteAttributeString("val", valueAsString);
                    W.WriteEndElement();
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes one XML attribute named tag from a result attribute; a missing value or empty
        /// text writes nothing, and any exception, such as the writer refusing an attribute, is
        /// swallowed so the caller continues.
        /// </summary>
        private static void WriteResultAttrAsXmlAttr(IResultAttributes container, ResultAttribute attr, XmlTextWriter W, string tag)
        {
            try
            {
                // When the flag severity is above 2, requests for EXACTMASS or RT are answered
                // from fallbacks and the method returns; all other attributes take the normal path
                // below.
                if (container.HasValue(ResultAttribute.TgtFlagSeverity) &&
                    ((int)container.Value(ResultAttribute.TgtFlagSeverity)) > 2)
                {
                    // Exact mass falls back to the monoisotopic mass, then to a mass computed from
                    // the MF formula.
                    if (attr == ResultAttribute.EXACTMASS)
                    {
                        if (container.HasValue(ResultAttribute.EXACTMASS))
                        {
                            W.WriteAttributeString(tag, container.ValueString(ResultAttribute.EXACTMASS));
                        }
                        else if (container.HasValue(ResultAttribute.MonoisotopicMass))
                        {
                            W.WriteAttributeString(tag, container.ValueString(ResultAttribute.MonoisotopicMass));
                        }
                        else
                        {
                            string formula = container.ValueString(ResultAttribute.MF);
                            // Four decimals are kept, so 180.06339 becomes "180.0634";
                            // string.Format without a provider uses the current culture's decimal
                            // separator.
                            string mz = string.Format("{0:#.0000}", Molecule.Parse(formula).MonoisotopicMass);
                            W.WriteAttributeString(tag, mz);
                        }
                        return;
                    }
                    else if (attr == ResultAttribute.RT)
                    {
                        // RT falls back to the best-match retention time.
                        if (container.HasValue(ResultAttribute.RT))
                        {
                            W.WriteAttributeString(tag, container.ValueString(ResultAttribute.RT));
                        }
                        else
                        {
                            W.WriteAttributeString(tag, container.ValueString(ResultAttribute.RETENTIONTIMEBESTMATCH));
                        }
                        return;
                    }
                }
                if (!container.HasValue(attr))
                {
                    return;
                }
                // Severity is written only together with a flag string.
                if (attr == ResultAttribute.TgtFlagSeverity && !container.HasValue(ResultAttribute.TgtFlagString))
                {
                    return;
                }

                string valueAsString = string.Empty;
                if (container.Value(attr) is bool)  // context sensitive for bool-  always output lower case.
                {
                    valueAsString = container.Value(attr).ToString().ToLowerInvariant();
                }
                else if (container.Value(attr) is System.Enum)   // context sensistive for enums - use its own string func.
                {
                    valueAsString = BaseUtilities.GetEnumString(container.Value(attr), false);
                }
                else if (attr == ResultAttribute.COMPOUNDNAME)
                {
                    // Compound names lose angle brackets and surrounding whitespace: " <ATP> "
                    // becomes "ATP".
                    valueAsString = System.Text.RegularExpressions.Regex.Replace(container.ValueString(attr), @"[<>]", string.Empty).Trim();
                }
                else
                {
                    valueAsString = container.ValueString(attr);    // in general use the SDK-supplied toString.
                }
                // An empty result writes no attribute, so on reading the attribute is simply
                // absent.
                if (valueAsString != string.Empty)
                {
                    W.WriteAttributeString(tag, valueAsString);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Error messages

        /// <summary>
        /// Parsers pass elements they do not recognise here; with the empty body, such elements are
        /// skipped and parsing continues.
        /// </summary>
        static void UnknownNode(XmlNode parent, XmlNode child)
        {
            // just slurping these up, continuing to end of data
        }

        /// <summary>
        /// Unrecognised attributes are likewise passed here and skipped.
        /// </summary>
        static void UnknownAttribute(XmlNode parent, XmlAttribute attr)
        {
            // just slurping these up, continuing to end of data
        }

        #endregion //error messages

        #endregion // Private Members

        #region IImportExport Members

        /// <summary>
        /// CancelIndicator
        /// </summary>
        private CancelIndicator m_CancelIndicator = new CancelIndicator();
        /// <summary>
        /// The setter accepts null; Export checks for null before reading Cancel.
        /// </summary>
        public CancelIndicator CancelIndicator
        {
            get { return m_CancelIndicator; }
            set { m_CancelIndicator = value; }
        }

        /// <summary>
        /// Event gets fired as each compound is exported.
        /// Each time this event fires, it fires synchronously (the thread doesn't return until we get a response).
        /// </summary>
        public event ProgressEventHandler ProgressEvent;

        /// <summary>
        /// Export calls this once per compound before writing it, passing the percentage done after
        /// that compound.
        /// </summary>
        internal void NotifyFunctionProgress(ProgressStage stage, string message, int percentComplete)
        {
            ProgressEventArgs e = new ProgressEventArgs(stage, message, percentComplete);
            EventHelper.FireEventSynchronously(ProgressEvent, this, e);
        }


        #endregion

        #region Private Data
        /// <summary>
        /// Written as the version attribute of the root element; Import does not check it.
        /// </summary>
        private string m_version = "1.0.0.0";
        /// <summary>
        /// Culture used when parsing numbers on import, so "." is the decimal separator.
        /// </summary>
        private static CultureInfo US_ENGLISH = CultureInfo.GetCultureInfoByIetfLanguageTag("en-US");
        private static string FINDBYFORMULA = BaseUtilities.GetEnumString(CpdMiningAlgorithm.FindByFormula, true);
        /// <summary>
        /// Backing store for HacqMetaData, filled on its first call.
        /// </summary>
        private static IAcqMetaData m_hackMetaData = null;
        /// <summary>
        /// Static, so all instances share it; Export overwrites it with its own instance's choice
        /// at the start of each export.
        /// </summary>
        private static bool m_bRTOverride = false;
        /// <summary>
        /// Per-instance choice from the compound-list constructor; false for instances built by the
        /// other constructors.
        /// </summary>
        private bool m_bRTOverrideRequested = false;
        #endregion
    }
}
