/*
 * Moves compound results between a CEF XML file and a list of LwCpdResult records. Import loads
 * the whole document, takes every Compound element at any depth in document order, strips its XML
 * comments, and fills one LwCpdResult per element from its attributes and its Location,
 * Results/Molecule and Spectrum children, numbering compounds from 1. Export writes a CEF root
 * holding a CompoundList with one Compound per list entry, leaving out every field that still
 * holds its unset default. The compound list and file path are shared state: Import clears and
 * refills the list, and Export reads it, polling the cancel indicator and raising a progress event
 * for each compound. A further set of private writers builds CEF fragments (chromatogram,
 * location, source, molecule, formula scores, accessions, proteomics) from ICompound result
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using Agilent.MassSpectrometry.DataAnalysis.Targeted;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Stores the linearly stored data relating to a Component
    /// from CEF. This class acts as an adapter between the Database
    /// and CEF formats for linear storage and retrieval of Components.
    /// </summary>
    public class LwCpdResult
    {

        #region member variables

        /// <summary>
        /// The database ID for this Component as defined by FE_CpdResult.CpdResultId
        /// </summary>
        public int CompoundId;

        /// <summary>
        /// The Component's name as defined by FE_CpdResult.Name
        /// </summary>
        public string CompoundName;

        /// <summary>
        /// The Component's chemical formula as defined by FE_CpdResult.Formula
        /// </summary>
        public string CompoundFormula;

        /// <summary>
        /// The FindCompounds Component-finding algorithm (AKA MPP) used to detect this Component.
        /// As defined by FE_Cpdresult.AlgoId
        /// </summary>
        public CpdMiningAlgorithm CpdMiningAlgorithm;

        /// <summary>
        /// The polarity of the ESI-MS process.
        /// </summary>
        public IonPolarity IonPolarity;
        /// <summary>
        /// If there is more then 1 MS scan for this compound, will store the plot of all the peaks that together reflect this compound
        /// </summary>	
        public ILwMsPeakList MsPeakList;
        /// <summary>
        /// The neutral mass of the Molecule. As defined by FE_Cpdresult.Mass
        /// </summary>
        public double Mass;

        /// <summary>
        /// The Molecular Play ID as defined by FE_Cpdresult.MppId 
        /// </summary>
        public string Mppid;

        /// <summary>
        /// Defines where in the LC run that the
        /// target was found. Defined by FE_Cpdresult.RetentionTime
        /// </summary>
        public double RetentionTime;

        /// <summary>
        /// Specifies that MS peak for this compound shows signs of detector saturation  
        /// </summary>
        public bool SaturationWarning;

        /// <summary>
        /// Measure of this Component's time domain extent. This can be calculated in different
        /// nonequivalent ways, so take care to make sure that the correct implementation is
        /// being used when comparing this volume determination to another Component's.
        /// Defined by FE_Cpdresult.Volume
        /// </summary>
        public double Volume;

        /// <summary>
        /// Accession or ID for this molecule from the Agilent database
        /// </summary>
        public int AgilentId;

        /// <summary>
        /// Accession or ID for this molecule from the CAS database
        /// </summary>
        public string CasId;

        /// <summary>
        /// Accession or ID for this molecule from the HMP database
        /// </summary>
        public string HmpId;

        /// <summary>
        /// Accession or ID for this molecule from the Lipid database
        /// </summary>
        public string LipidId;

        /// <summary>
        /// Accession or ID for this molecule from the METLIN database
        /// </summary>
        public string MetlinId;

        /// <summary>
        /// Accession or ID for this molecule from the KEGG database
        /// </summary>
        public string KeggId;

        #endregion member variables

        /// <summary>
        /// Constructor
        /// </summary>
        public LwCpdResult()
        {
            // Each unset field gets a sentinel: NaN for the doubles, -1 for the integer ids, None
            // or Unknown for the enums, and null for the strings and the peak list.
            // WriteLwCpdResult tests exactly these values to decide which attributes to leave out,
            // so changing a default changes what Export writes.
            Mppid = null;
            CpdMiningAlgorithm = CpdMiningAlgorithm.None;
            Mass = Double.NaN;
            RetentionTime = Double.NaN;
            Volume = Double.NaN;
            IonPolarity = IonPolarity.Unknown;
            SaturationWarning = false;
            // The -1 survives only for records built in code; ReadCpdResult overwrites it with the
            // compound's 1-based position in the file, and Export never writes it.
            CompoundId = -1;
            MsPeakList = null;
            CompoundName = null;
            CompoundFormula = null;
            // On export an AgilentId of -1 is treated as absent, so that value can never be
            // written as a real accession.
            AgilentId = -1;
            HmpId = null;
            KeggId = null;
            LipidId = null;
            MetlinId = null;
        }
    }


    /// <summary>
    /// Provides data transfer to and from CEF and FECpdResult.
    /// </summary>
    public class LwCefImportExport : IImportExport
    {

        #region member variables
        /// <summary>
        /// Import sets this once the document has loaded, before any compound is parsed, and Export
        /// sets it only after the writer has closed without an exception; neither method reads it.
        /// </summary>
        private string m_filePath;


        /// <summary>
        /// Held by reference. A list passed to the constructor or to the CpdResultList setter is
        /// the same object that Import clears and refills, so the caller's own list is emptied and
        /// rewritten. Import and Export both dereference it, so it must not be null.
        /// </summary>
        private IList<LwCpdResult> m_cpdResultList;
        /// <summary>
        /// Written as the version attribute on the CEF root element; Import does not check it.
        /// </summary>
        private string m_version = "1.0.0.0";
        /// <summary>
        /// Export polls this before each compound. It can be replaced, or set to null through the
        /// CancelIndicator property, and null turns the check off.
        /// </summary>
        private CancelIndicator m_CancelIndicator = new CancelIndicator();
        #endregion member variables

        #region constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LwCefImportExport()
        {
            // Starts with an empty list and an empty path, so calling Export right after
            // construction writes a CEF root with an empty CompoundList.
            m_cpdResultList = new List<LwCpdResult>();
            m_filePath = String.Empty;
        }
        /// <summary>
        /// Constructor which takes a list of Component results from FindCompounds
        /// to export to CEF.
        /// </summary>
        /// <param name="cpdResultList"></param>
        public LwCefImportExport(IList<LwCpdResult> cpdResultList)
            : this()
        {
            // this() runs first, and the empty list it made is then replaced by the caller's list
            // without copying.
            m_cpdResultList = cpdResultList;
        }
        #endregion constructors

        #region public properties
        /// <summary>
        /// Get/set accessor to the list of Compound results
        /// </summary>
        public IList<LwCpdResult> CpdResultList
        {
            get
            {
                return m_cpdResultList;
            }
            set
            {
                // The new list is not copied, so Import's Clear acts on it directly.
                m_cpdResultList = value;
            }
        }
        /// <summary>
        /// Get/set accessor to the file imported/exported.
        /// This is currently filled out by Import.
        /// </summary>
        public string FilePath
        {
            get
            {
                return m_filePath;
            }
            set
            {
                // Only a record of the last file used; Import and Export take the path as an
                // argument and overwrite this value.
                m_filePath = value;
            }
        }
        #endregion public properties

        #region protected and internal methods


        #endregion
        #region public methods

        /// <summary>
        /// Import all Compound Results to file.
        /// </summary>
        /// <param name="filePath">Complete filepath to the file to be import.</param>
        public void Import(String filePath)
        {
            // With XmlResolver set to null, loading does not fetch external DTDs or entities. Load
            // reads the whole file and throws on a missing file or malformed XML before the list
            // or the path has changed.
            XmlDocument xD = new XmlDocument();
            xD.XmlResolver = null;
            xD.Load(filePath);
            // Matches Compound elements at any depth and in document order, so they need not sit
            // under a CompoundList.
            XmlNodeList cE = xD.GetElementsByTagName("Compound");


            m_filePath = filePath;
            // The old results are discarded only after a successful load. An exception while
            // parsing a compound, such as an unknown algo name, leaves the list holding the
            // compounds read before it.
            m_cpdResultList.Clear();

            // The id is the position plus one, so the first Compound in the file gets CompoundId
            // 1; any ids stored in the file are not used.
            for (int i = 0; i < cE.Count; i++)
            {
                XmlNode cpdNode = cE[i];
                // Comments are removed from the loaded document in place, through the whole
                // subtree, so the readers below only meet elements and text.
                StripXMLComments(cpdNode);
                LwCpdResult r = ReadCpdResult(cpdNode, i + 1);
                m_cpdResultList.Add(r);
            }
        }
        /// <summary>
        /// Walks the children from last to first because RemoveChild shifts later indices down.
        /// With children [element, comment, comment], i=2 and then i=1 remove both comments, and
        /// i=0 recurses into the element. A forward walk would remove index 1 and then move past
        /// the comment that slid into that index. Non-comment children are handled recursively, so
        /// comments are removed at any depth.
        /// </summary>
        private static void StripXMLComments(XmlNode node)
        {
            if (node == null || node.ChildNodes == null)
            {
                return;
            }
            for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
            {
                XmlNode child = node.ChildNodes[i];
                if (child.NodeType == XmlNodeType.Comment)
                {
                    node.RemoveChild(child);
                }
                else
                {
                    StripXMLComments(child);
                }
            }
        }
        /// <summary>
        /// Starts from the constructor's sentinels, so anything missing from the element keeps its
        /// default. Only the mppid and algo attributes are read, and algo must exactly name a
        /// CpdMiningAlgorithm member (this Enum.Parse overload is case-sensitive) or the exception
        /// aborts Import. Other attributes and unknown children go to handlers that do nothing.
        /// </summary>
        private static LwCpdResult ReadCpdResult(XmlNode cpdNode, int cpdID)
        {
            LwCpdResult r = new LwCpdResult();
            r.CompoundId = cpdID;

            foreach (XmlAttribute attr in cpdNode.Attributes)
            {
                switch (attr.Name)
                {
                    case "mppid":
                        r.Mppid = attr.Value;
                        break;
                    case "algo":
                        r.CpdMiningAlgorithm = (CpdMiningAlgorithm)Enum.Parse(typeof(CpdMiningAlgorithm), attr.Value);
                        break;
                    default:
                        UnknownAttribute(cpdNode, attr);
                        break;
                }
            }
            // Children are dispatched by name. Chromatogram and Source are skipped, Location
            // supplies mass, retention time and volume, and Results and Spectrum are parsed by the
            // helpers below. A repeated child is read again and overwrites the fields it sets.
            foreach (XmlNode child in cpdNode.ChildNodes)
            {
                switch (child.Name)
                {
                    case "Chromatogram":
                        break;
                    case "Source":
                        break;
                    case "Location":
                        foreach (XmlAttribute attr in child.Attributes)
                        {
                            switch (attr.Name)
                            {
                                case "m":
                                    // Parsed with the en-US culture, so "512.2718" gives the same
                                    // value on any machine locale. Text that is not a number
                                    // throws FormatException and stops the import.
                                    r.Mass = Double.Parse(child.Attributes["m"].Value, US_ENGLISH);
                                    break;
                                case "rt":
                                    r.RetentionTime = Double.Parse(child.Attributes["rt"].Value, US_ENGLISH);
                                    break;
                                case "v":
                                    r.Volume = Double.Parse(child.Attributes["v"].Value, US_ENGLISH);
                                    break;
                                // Accepted and discarded so they are not passed on as unknown;
                                // LwCpdResult has no field for them.
                                case "a":
                                    // Abundance in diff frag
                                    break;
                                case "rtw":
                                    // RT Width in diff frag
                                    break;
                                case "y":
                                    // Spectral Intensity in diff frag
                                    break;
                                default:
                                    UnknownAttribute(child, attr);
                                    break;
                            }
                        }
                        break;
                    case "Results":
                        ParseResultsNode(child, r);
                        break;
                    case "Spectrum":
                        ParseSpectrumNode(child, r);
                        break;
                    default:
                        UnknownNode(cpdNode, child);
                        break;
                }
            }
            return r;
        }
        /// <summary>
        /// Only Molecule children are read; Peptide and Protein are skipped. Each Molecule
        /// overwrites the name, formula and accessions it carries, so when there are several, the
        /// last one's values win for each field it sets.
        /// </summary>
        private static void ParseResultsNode(XmlNode resultsNode, LwCpdResult c)
        {
            if (resultsNode == null)
            {
                return;
            }
            foreach (XmlNode child in resultsNode.ChildNodes)
            {
                switch (child.Name)
                {
                    case "Peptide":
                        break;
                    case "Protein":
                        break;
                    case "Molecule":
                        ParseMoleculeNode(child, c);
                        break;
                    default:
                        UnknownNode(resultsNode, child);
                        break;
                }
            }
        }
        /// <summary>
        /// The adapter parses the spectrum element. Only the conversion to a lightweight peak list
        /// is guarded: if it throws, the method returns and leaves polarity, saturation flag and
        /// peak list unchanged. An exception from ReadFromXml itself still propagates to Import.
        /// </summary>
        private static void ParseSpectrumNode(XmlNode specNode, LwCpdResult c)
        {
            MsExImAdapter adapter = new MsExImAdapter();
            adapter.ReadFromXml(specNode);
            ILwMsPeakList peaks = null;
            try
            {
                peaks = MassSpectrumFactory.MakeLwMsPeakList(adapter.MassSpectrumFactory);
            }
            catch (Exception)
            {
                return;
            }
            // Polarity comes from the spectrum; this is the only place Import sets it.
            c.IonPolarity = adapter.MassSpectrumFactory.IonPolarity;
            if (peaks != null)
            {
                // Stops at the first peak whose warning is saturation, and compares Warning only
                // when the peak reports holding one. The flag is never cleared here, so once one
                // spectrum sets it, it stays set.
                for (int i = 0; i < peaks.Count; i++)
                {
                    ILwMsPeak currentPeak = peaks[i];
                    if (currentPeak.HasValue(LwPeakAttribute.Warning) && currentPeak.Warning == LwPeakWarning.Saturation)
                    {
                        c.SaturationWarning = true;
                        break;
                    }
                }
            }
            // Stored even when null, replacing any list from an earlier Spectrum child.
            c.MsPeakList = peaks;
        }
        /// <summary>
        /// Reads name and formula from the attributes and skips score, best and locked. Of the
        /// children only Database is read: each Accession's db label picks the field its id goes
        /// into, and labels not listed are ignored.
        /// </summary>
        private static void ParseMoleculeNode(XmlNode moleculeNode, LwCpdResult c)
        {
            if (moleculeNode == null)
            {
                return;
            }
            foreach (XmlAttribute attr in moleculeNode.Attributes)
            {
                switch (attr.Name)
                {
                    case "score":
                        break;
                    case "best":
                        break;
                    case "locked":
                        break;
                    case "name":
                        c.CompoundName = attr.Value;
                        break;
                    case "formula":
                        c.CompoundFormula = attr.Value;
                        break;
                    default:
                        UnknownAttribute(moleculeNode, attr);
                        break;
                }
            }
            foreach (XmlNode child in moleculeNode.ChildNodes)
            {
                switch (child.Name)
                {
                    case "MatchScores":
                        break;
                    case "Spectrum":
                        break;
                    case "Database":
                        {
                            // Iterating an XmlNode with foreach enumerates its child nodes, here
                            // the Database element's Accession entries.
                            foreach (XmlNode acc in child)
                            {
                                string childName = acc.Name;
                                if (childName == "Accession")
                                {
                                    // If an Accession lacks a db or id attribute, the indexer
                                    // returns null and this line throws, aborting Import.
                                    string db = acc.Attributes["db"].Value;
                                    string val = acc.Attributes["id"].Value;

                                    switch (db)
                                    {
                                        case "AGILENT ID":
                                            // Convert.ToInt32 throws when the id is not an
                                            // integer, so a non-numeric Agilent id stops the
                                            // import; the other ids are kept as strings.
                                            c.AgilentId = Convert.ToInt32(val);
                                            break;
                                        case "CAS ID":
                                            c.CasId = val;
                                            break;
                                        case "HMP ID":
                                            c.HmpId = val;
                                            break;
                                        case "KEGG ID":
                                            c.KeggId = val;
                                            break;
                                        // Both spellings map to LipidId; Export writes the "Lipid
                                        // ID" form.
                                        case "LIPID ID":
                                        case "Lipid ID":
                                            c.LipidId = val;
                                            break;
                                        case "METLIN ID":
                                            c.MetlinId = val;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    UnknownNode(acc, child);
                                }
                            }
                        }
                        break;
                    default:
                        UnknownNode(moleculeNode, child);
                        break;
                }
            }
        }
        /// <summary>
        /// Export all compound results to a file, as the elements Import reads: Location (mass,
        /// retention time, volume), Results/Molecule (name, formula, database accessions) and the
        /// spectrum of the peak list.
        /// </summary>
        /// <param name="filePath">Complete filepath of the file to write.</param>
        public void Export(String filePath)
        {
            // Creates or overwrites the file as UTF-8 with two-space indentation. The finally
            // block closes the writer even when writing throws, and in that case FilePath is not
            // updated.
            XmlTextWriter W = new XmlTextWriter(filePath, System.Text.Encoding.UTF8);
            try
            {
                W.Formatting = Formatting.Indented;
                W.IndentChar = ' ';
                W.Indentation = 2;
                W.WriteStartElement("CEF");
                W.WriteAttributeString("version", m_version);
                W.WriteStartElement("CompoundList");
                // With an empty list the loop does not run, so there is no division by zero and
                // the file holds an empty CompoundList.
                int count = m_cpdResultList.Count;
                for (int n = 0; n < count; n++)
                {
                    // On cancel the loop stops, but the two end elements below still close the
                    // document. A cancelled export therefore leaves a well-formed file with the
                    // compounds written so far, and it still updates FilePath.
                    if ((m_CancelIndicator != null) && (m_CancelIndicator.Cancel))
                    {
                        break;
                    }
                    // Reported before the compound is written, using integer division: for 3
                    // compounds the values are 33, 66 and 100.
                    NotifyFunctionProgress(ProgressStage.INSPECTING_RESULTS, String.Empty, ((n + 1) * 100 / count));
                    WriteLwCpdResult(m_cpdResultList[n], W);
                }
                W.WriteEndElement(); // CompoundList
                W.WriteEndElement(); // CEF
                W.Flush();
            }
            finally
            {
                W.Close();
            }
            m_filePath = filePath;
        }
        /// <summary>
        /// Writes one Compound in the shape ReadCpdResult reads, omitting every field still at its
        /// constructor default. CompoundId is not written, because Import numbers compounds by
        /// position.
        /// </summary>
        private static void WriteLwCpdResult(LwCpdResult r, XmlTextWriter W)
        {
            W.WriteStartElement("Compound");
            if (r.Mppid != null)
            {
                W.WriteAttributeString("mppid", r.Mppid);
            }
            if (r.CpdMiningAlgorithm != CpdMiningAlgorithm.None)
            {
                W.WriteAttributeString("algo", r.CpdMiningAlgorithm.ToString());
            }
            // Location is always written, even with no attributes, because mass, time and volume
            // may all be NaN.
            W.WriteStartElement("Location");
            // The "R" round-trip format with the en-US culture lets Import's Double.Parse recover
            // the same double; for example, 0.1 is written as "0.1" and parses back exactly.
            if (!Double.IsNaN(r.Mass)) W.WriteAttributeString("m", r.Mass.ToString("R", US_ENGLISH));
            if (!Double.IsNaN(r.RetentionTime)) W.WriteAttributeString("rt", r.RetentionTime.ToString("R", US_ENGLISH));
            if (!Double.IsNaN(r.Volume)) W.WriteAttributeString("v", r.Volume.ToString("R", US_ENGLISH));
            W.WriteEndElement();
            // Results/Molecule is written only when a name or a formula is set, so accession ids
            // on a compound with neither are not written.
            if (r.CompoundName != null || r.CompoundFormula != null)
            {
                W.WriteStartElement("Results");
                W.WriteStartElement("Molecule");
                if (r.CompoundName != null) W.WriteAttributeString("name", r.CompoundName);
                if (r.CompoundFormula != null) W.WriteAttributeString("formula", r.CompoundFormula);
                // The accessions are gathered first so that the Database element is opened only
                // when at least one id is set. Each label written here is one that
                // ParseMoleculeNode reads.
                List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();
                if (r.AgilentId != -1) ids.Add(new KeyValuePair<string, string>("AGILENT ID", r.AgilentId.ToString(US_ENGLISH)));
                if (r.CasId != null) ids.Add(new KeyValuePair<string, string>("CAS ID", r.CasId));
                if (r.HmpId != null) ids.Add(new KeyValuePair<string, string>("HMP ID", r.HmpId));
                if (r.KeggId != null) ids.Add(new KeyValuePair<string, string>("KEGG ID", r.KeggId));
                if (r.LipidId != null) ids.Add(new KeyValuePair<string, string>("Lipid ID", r.LipidId));
                if (r.MetlinId != null) ids.Add(new KeyValuePair<string, string>("METLIN ID", r.MetlinId));
                if (ids.Count > 0)
                {
                    W.WriteStartElement("Database");
                    foreach (KeyValuePair<string, string> id in ids)
                    {
                        W.WriteStartElement("Accession");
                        W.WriteAttributeString("db", id.Key);
                        W.WriteAttributeString("id", id.Value);
                        W.WriteEndElement();
                    }
                    W.WriteEndElement();
                }
                W.WriteEndElement(); // Molecule
                W.WriteEndElement(); // Results
            }
            if (r.MsPeakList != null)
            {
                // Each peak is copied into a new MsPeak that carries only its center, height and
                // saturation flag; no other peak attribute goes into the file. Polarity and
                // algorithm are set on the factory before the adapter writes it.
                MsPeakList<MsPeak> peaks = new MsPeakList<MsPeak>();
                for (int i = 0; i < r.MsPeakList.Count; i++)
                {
                    MsPeak peak = new MsPeak();
                    peak.CenterX = r.MsPeakList[i].CenterX;
                    peak.Height = r.MsPeakList[i].Height;
                    peak.SaturationWarning = r.MsPeakList[i].HasValue(LwPeakAttribute.Warning) && r.MsPeakList[i].Warning == LwPeakWarning.Saturation;
                    peaks.Add(peak);
                }
                MsExImAdapter adapter = new MsExImAdapter();
                adapter.MassSpectrumFactory.Initialize(peaks);
                adapter.MassSpectrumFactory.IonPolarity = r.IonPolarity;
                adapter.MassSpectrumFactory.CpdMiningAlgorithm = r.CpdMiningAlgorithm;
                adapter.WriteToXml(W);
            }
            W.WriteEndElement(); // Compound
        }
        /// <summary>
        /// Returns true for the virtual compound composite, virtual compound ion and cleaned
        /// spectrum types, and false for every other SpecType.
        /// </summary>
        private static bool IsCleanedSpectrum(IMassSpectrum iMS)
        {
            switch (iMS.Description.SpecType)
            {
                case Agilent.MassSpectrometry.DataAnalysis.SpecType.VirtualCompoundCompositeSpectrum:
                case Agilent.MassSpectrometry.DataAnalysis.SpecType.VirtualCompoundIonSpectrum:
                case Agilent.MassSpectrometry.DataAnalysis.SpecType.CleanedSpectrum:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Writes nothing for a null chromatogram or for one that is not an extracted compound
        /// chromatogram, so ChromTypeString only sees that type from here. ChromPeaks appears only
        /// when there is at least one peak.
        /// </summary>
        private static void WriteChromatogram(IChromatogram chrom, XmlTextWriter W)
        {
            if (chrom == null)
            {
                return;
            }
            if (chrom.Description.ChromType != ChromType.ExtractedCompoundChromatogram)
            {
                return;
            }
            W.WriteStartElement("Chromatogram");
            W.WriteAttributeString("type", ChromTypeString(chrom.Description.ChromType));
            W.WriteAttributeString("cpdAlgo", chrom.Description.CpdMiningAlgorithm.ToString());
            if (chrom.PeakList != null && chrom.PeakList.Count > 0)
            {
                W.WriteStartElement("ChromPeaks");
                foreach (IChromPeak peak in chrom.PeakList)
                {
                    // The cast gives null for a peak that does not implement IResultAttributes.
                    // The helper calls then throw inside their own catch and write nothing, which
                    // leaves only rtw on that peak.
                    IResultAttributes attributedPeak = peak as IResultAttributes;

                    W.WriteStartElement("p");
                    WriteResultAttrAsXmlAttr(attributedPeak, ResultAttribute.RetentionTime, W, "rt");
                    // The width is written for every peak and formatted with the en-US culture.
                    W.WriteAttributeString("rtw", peak.WidthInMinutes.ToString(US_ENGLISH));
                    WriteResultAttrAsXmlAttr(attributedPeak, ResultAttribute.Area, W, "a");
                    WriteResultAttrAsXmlAttr(attributedPeak, ResultAttribute.SignalToNoise, W, "sn");
                    WriteResultAttrAsXmlAttr(attributedPeak, ResultAttribute.Purity, W, "purity");
                    WriteResultAttrAsXmlAttr(attributedPeak, ResultAttribute.Symmetry, W, "sym");
                    WriteResultAttrAsXmlAttr(attributedPeak, ResultAttribute.TailingFactor, W, "tail");
                    W.WriteEndElement();
                }
                W.WriteEndElement();
            }
            W.WriteEndElement();
        }
        /// <summary>
        /// Maps the two supported chromatogram types to their short codes; any other type throws
        /// NotImplementedException.
        /// </summary>
        private static String ChromTypeString(ChromType chromType)
        {
            switch (chromType)
            {
                case ChromType.ExtractedCompoundChromatogram:
                    return "ECC";
                case ChromType.ExtractedIonChromatogram:
                    return "EIC";
                default:
                    throw new NotImplementedException("We do not currently support export of ChromType: " + chromType.ToString());
            }
        }

        /// <summary>
        /// Each attribute is written only when the compound holds a value for it. ReadCpdResult
        /// keeps m, rt and v and discards rtw, a and y.
        /// </summary>
        private static void WriteLocation(ICompound compound, XmlTextWriter W)
        {
            W.WriteStartElement("Location");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.Mass, W, "m");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.CompoundRetentionTime, W, "rt");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.RetentionTimeWidth, W, "rtw");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.Area, W, "a");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.Intensity, W, "y");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.Volume, W, "v");
            W.WriteEndElement();
        }
        /// <summary>
        /// Writes a Source element only for names that start with "source:", dropping those seven
        /// characters; "source:ABC" gives a Source element with the text "ABC". Any other name
        /// writes nothing.
        /// </summary>
        private static void WriteSource(ICompound compound, XmlTextWriter W)
        {
            if (!compound.HasValue(ResultAttribute.CompoundName))
            {
                return;
            }
            string name = compound.CompoundName;
            if (name.IndexOf("source:") == 0)
            {
                name = name.Substring(7);
                W.WriteElementString("Source", name);
            }
        }
        private static void WriteBestLibraryHit(ICompound compound, XmlTextWriter W)
        {
            // Only spectral library search results are considered, in list order. The first one
            // whose GetBest returns a hit ends the method, and that hit's library spectrum is
            // written if it is a mass spectrum. A result with no best hit moves on to the next, so
            // at most one spectrum is written.
            foreach (IResult result in compound.ResultList)
            {
                ISpectralLibrarySearchResult libResult = result as ISpectralLibrarySearchResult;
                if (libResult == null)
                {
                    continue;
                }

                if (libResult != null)
                {
                    ISpectralLibrarySearchHit hit = libResult.GetBest();
                    if (hit != null)
                    {
                        ISpectrum spectrum = hit.LibrarySpectrum;
                        if (spectrum as IMassSpectrum != null)
                        {
                            MsExImAdapter adapter = new MsExImAdapter(spectrum as IMassSpectrum);
                            adapter.WriteToXml(W);
                        }
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Export polls this before each compound; setting it to null disables cancellation.
        /// </summary>
        public CancelIndicator CancelIndicator
        {
            get { return m_CancelIndicator; }
	        set { m_CancelIndicator = value; }
        }
        /// <summary>
        /// attrNames gives the CEF algo label for each score attribute, and replacements gives the
        /// neutral formula attribute paired with that score. The method writes a formula attribute
        /// onto the element the caller has open and then, if a score was matched, a MatchScores
        /// element, so the caller must call it before writing any other content into that element.
        /// </summary>
        private static void WriteBestFormula(ICompound compound, XmlTextWriter W)
        {
            Dictionary<ResultAttribute, string> attrNames = new Dictionary<ResultAttribute, string>();
            attrNames.Add(ResultAttribute.OverallScore, "overall");
            attrNames.Add(ResultAttribute.TargetScore, "tgt");
            attrNames.Add(ResultAttribute.DbScore, "db");
            attrNames.Add(ResultAttribute.MfgScore, "mfg");

            Dictionary<ResultAttribute, ResultAttribute> replacements = new Dictionary<ResultAttribute, ResultAttribute>();
            replacements.Add(ResultAttribute.OverallScore, ResultAttribute.NeutralFormulaSortable);
            replacements.Add(ResultAttribute.TargetScore, ResultAttribute.NeutralFormula);
            replacements.Add(ResultAttribute.DbScore, ResultAttribute.NeutralFormulaUIS);
            replacements.Add(ResultAttribute.MfgScore, ResultAttribute.NeutralFormulaMFG);
            bool found = false;
            // The formula attribute is the neutral formula mapped to the first score attribute
            // that is both supported and valued, tried in the order the keys were added: overall,
            // target, database, then formula generation.
            foreach (ResultAttribute attr in attrNames.Keys)
            {
                if (compound.SupportedAttributes.Contains(attr))
                {
                    if (compound.HasValue(attr))
                    {
                        WriteResultAttrAsXmlAttr(compound, replacements[attr], W, "formula");
                        found = true;
                        break;
                    }
                }
            }
            // When no score is both supported and valued, neither a formula attribute nor a
            // MatchScores element is written.
            if (!found)
            {
                return;
            }
            W.WriteStartElement("MatchScores");
            // Writes one Match for each pairing whose formula attribute is supported and valued,
            // labelled with that pairing's algo name.
            foreach (ResultAttribute attr in attrNames.Keys)
            {
                if (compound.SupportedAttributes.Contains(replacements[attr]))
                {
                    if (compound.HasValue(replacements[attr]))
                    {
                        W.WriteStartElement("Match");
                        W.WriteAttributeString("algo", attrNames[attr]);
                        W.WriteAttributeString("score", compound.ValueString(replacements[attr]));
                        W.WriteEndElement();
                    }
                }
            }
            W.WriteEndElement();
        }
        /// <summary>
        /// Writes a Molecule only when at least one of the four listed attributes holds a value.
        /// The order of the calls inside matters: name and formula are XML attributes and must come
        /// before the MatchScores, Database and spectrum child elements, because XmlTextWriter
        /// cannot add an attribute after content.
        /// </summary>
        private static void WriteMoleculeId(ICompound compound, XmlTextWriter W)
        {
            ResultAttribute[] attrs = { ResultAttribute.OverallScore, ResultAttribute.TargetMatchScore, ResultAttribute.DbMatchScore, ResultAttribute.CompoundLabel };
            bool found = false;
            foreach (ResultAttribute attr in attrs)
            {
                if (compound.HasValue(attr))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                return;
            }
            W.WriteStartElement("Molecule");
            WriteResultAttrAsXmlAttr(compound, ResultAttribute.CompoundName, W, "name");
            WriteBestFormula(compound, W);
            WriteAccessionNumbers(compound, W);
            WriteBestLibraryHit(compound, W);
            W.WriteEndElement();
        }
        /// <summary>
        /// Writes a Database element only when one of the eight listed attributes holds a value,
        /// with one Accession for each valued one. The db label is the attribute's display name in
        /// upper case; on import, ParseMoleculeNode ignores any label it does not list.
        /// </summary>
        private static void WriteAccessionNumbers(ICompound compound, XmlTextWriter W)
        {
            ResultAttribute[] attrs = { ResultAttribute.AgilentId, ResultAttribute.CasId,
                                        ResultAttribute.HmpId, ResultAttribute.KeggId,
                                        ResultAttribute.LipidId, ResultAttribute.MadisonId,
                                        ResultAttribute.MetLinId, ResultAttribute.Mpps };
            bool found = false;
            foreach (ResultAttribute attr in attrs)
            {
                if (compound.HasValue(attr))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                return;
            }
            W.WriteStartElement("Database");
            foreach (ResultAttribute attr in attrs)
            {
                if (compound.HasValue(attr))
                {
                    W.WriteStartElement("Accession");
                    W.WriteAttributeString("db", BaseUtilities.GetEnumString(attr, DataValueType.None, StringType.Display, StringCasing.Upper, false));
                    W.WriteAttributeString("id", compound.ValueString(attr));
                    W.WriteEndElement();
                }
            }
            W.WriteEndElement();
        }
        /// <summary>
        /// Returns false and writes nothing when none of the listed fields holds a value, or when
        /// no section type can be chosen. The type comes from the first rule that matches. A valued
        /// PeptideType gives its SequenceType string; otherwise, having no formula, Mpps or MetLin
        /// id gives SyntheticPeptide; otherwise, a formula, coverage or sequence gives
        /// ProteinDigest; otherwise, an MP_MSMS or ProtId algorithm gives Protein. For example, a
        /// compound with only Mpps and the ProtId algorithm becomes Protein.
        /// </summary>
        private static bool WriteProteomicsResults(ICompound compound, XmlTextWriter W)
        {
            // if any of the Protein fields are valued, write a protein.
            ResultAttribute[] proteinAttrs = {ResultAttribute.ProteinName, ResultAttribute.PeptideType,
                                              ResultAttribute.PeptideSequence, ResultAttribute.ProteinId,
                                              ResultAttribute.Mpps, ResultAttribute.CompoundFormula,
                                              ResultAttribute.ProteinDescription, ResultAttribute.ProteinCoverage,
                                              ResultAttribute.ProteinGeneId};
            bool found = false;
            foreach (ResultAttribute attr in proteinAttrs)
            {
                if (compound.HasValue(attr))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                return found;
            }

            string cpdType = String.Empty;
            if (compound.HasValue(ResultAttribute.PeptideType))
            {
                cpdType = compound.SequenceType;
            }
            else if (
              !compound.HasValue(ResultAttribute.CompoundFormula)
              && !compound.HasValue(ResultAttribute.Mpps)
              && !compound.HasValue(ResultAttribute.MetLinId)
            )
            {
                // A compound w/ just a seq# and an algorithm is typically a "synthetic peptide"...
                cpdType = "SyntheticPeptide";
            }
            else if (compound.HasValue(ResultAttribute.CompoundFormula)
                    || compound.HasValue(ResultAttribute.ProteinCoverage)
                    || compound.HasValue(ResultAttribute.PeptideSequence)
                    )
            {
                cpdType = "ProteinDigest";
            }
            else if (compound.CpdMiningAlgorithm == CpdMiningAlgorithm.MP_MSMS
                || compound.CpdMiningAlgorithm == CpdMiningAlgorithm.ProtId)
            {
                cpdType = "Protein";
            }
            else
            {
                return false;
            }
            // A SequenceType string that matches none of these three section names returns false
            // here without writing.
            switch (cpdType)
            {
                case "Protein":
                    W.WriteStartElement("Protein");
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.ProteinId, W);
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.ProteinDescription, W);
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.ProteinGeneId, W);
                    WriteAccessionNumbers(compound, W);
                    break;
                case "SyntheticPeptide":
                    W.WriteStartElement("Peptide");
                    WriteResultAttrAsXmlAttr(compound, ResultAttribute.PeptideType, W, "type");
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.PeptideSequence, W);
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.ProteinDescription, W);
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.ProteinGeneId, W);
                    break;
                case "ProteinDigest":
                    W.WriteStartElement("Peptide");
                    WriteResultAttrAsXmlAttr(compound, ResultAttribute.PeptideType, W, "type");
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.PeptideSequence, W);
                    W.WriteStartElement("ProteinList");
                    W.WriteStartElement("Protein");
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.ProteinId, W);
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.ProteinName, W);
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.ProteinDescription, W);
                    WriteResultAttrAsElement((IResultAttributes)compound, ResultAttribute.ProteinGeneId, W);
                    WriteAccessionNumbers(compound, W);
                    W.WriteEndElement(); // Protein
                    W.WriteEndElement(); // Protein List
                    break;
                default:
                    return false;
            }
            // Closes the Protein or Peptide element opened in the switch; the ProteinDigest case
            // has already closed its inner Protein and ProteinList.
            W.WriteEndElement(); // Protein Section or Peptide Section						
            return true;
        }
        /// <summary>
        /// Uses the attribute enum's own name as the element name.
        /// </summary>
        private static void WriteResultAttrAsElement(IResultAttributes container, ResultAttribute attr, XmlTextWriter W)
        {
            WriteResultAttrAsElement(container, attr, W, attr.ToString());
        }
        /// <summary>
        /// Writes an element named attrName, carrying the value in a val attribute, only when the
        /// container holds a value for the attribute and its formatted text is not empty.
        /// </summary>
        private static void WriteResultAttrAsElement(IResultAttributes container, ResultAttribute attr, XmlTextWriter W, String attrName)
        {
            try
            {
                if (!container.HasValue(attr))
                {
                    return;
                }
                string xVal = String.Empty;
                if (container.Value(attr) is bool)
                {
                    xVal = container.Value(attr).ToString().ToLowerInvariant();
                }
                else if (container.Value(attr) is Enum)
                {
                    xVal = BaseUtilities.GetEnumString(container.Value(attr), false);
                }
                else
                {
                    xVal = container.ValueString(attr);
                }
                if (xVal != String.Empty)
                {
                    W.WriteStartElement(attrName);
                    W.WriteAttributeString("val", container.ValueString(attr));
                    W.WriteEndElement();
                }
            }
            catch
            {
                // The base Result object may try to read the value even if this
                // structure doesn't have it, so failures are ignored here.
            }
        }

        /// <summary>
        /// Formats the value by its runtime type: a bool as lowercase "true" or "false" rather than
        /// bool.ToString's "True", an enum through GetEnumString, and anything else through
        /// ValueString. An empty result writes no attribute. The method must be called while the
        /// element's start tag is still open; otherwise XmlTextWriter throws and the catch drops
        /// the attribute without notice.
        /// </summary>
        private static void WriteResultAttrAsXmlAttr(IResultAttributes container, ResultAttribute attr, XmlTextWriter W, String tag)
        {
            try
            {
                if (!container.HasValue(attr))
                {
                    return;
                }
                string xVal = String.Empty;
                if (container.Value(attr) is bool)
                {
                    xVal = container.Value(attr).ToString().ToLowerInvariant();
                }
                else if (container.Value(attr) is Enum)
                {
                    xVal = BaseUtilities.GetEnumString(container.Value(attr), false);
                }
                else
                {
                    xVal = container.ValueString(attr);
                }
                if (xVal != String.Empty)
                {
                    W.WriteAttributeString(tag, xVal);
                }
            }
            catch
            {
                // The base Result object may try to read the value even if this
                // structure doesn't have it, so failures are ignored here.
            }
        }

        /// <summary>
        /// Functionality for handling unknown XmlNodes.
        /// </summary>
        /// <param name="parent">Parent XmlNode</param>
        /// <param name="child">Unknown XmlNode instance</param>
        private static void UnknownNode(XmlNode parent, XmlNode child)
        {
        }
        /// <summary>
        /// Functionality for handling unknown XmlAttributes
        /// </summary>
        /// <param name="parent">Parent XmlNode</param>
        /// <param name="attr">Unknown XmlAttribute instance</param>
        private static void UnknownAttribute(XmlNode parent, XmlAttribute attr)
        {
        }
        #endregion public methods


        /// <summary>
        /// The Location values Import parses, and the doubles Export and the chromatogram writer
        /// format, all use this fixed culture, so a decimal point is used on any machine locale,
        /// for example 512.27 rather than 512,27.
        /// </summary>
        private static System.Globalization.CultureInfo US_ENGLISH = System.Globalization.CultureInfo.GetCultureInfoByIetfLanguageTag("en-US");

        #region IProgressNotifier Members
        /// <summary>
        /// Export raises this once for each compound it reaches, before writing that compound.
        /// </summary>
        public event ProgressEventHandler ProgressEvent;
        /// <summary>
        /// Export calls this with the INSPECTING_RESULTS stage and an empty message; this instance
        /// is passed as the sender.
        /// </summary>
        internal void NotifyFunctionProgress(ProgressStage stage, string message, int percentComplete)
        {
            ProgressEventArgs args = new ProgressEventArgs(stage, message, percentComplete);
            EventHelper.FireEventSynchronously(ProgressEvent, this, args);
        }
        #endregion
    }
}
