/*
 * Keeps one sequence definition as keyed parameters in a parameter set: chains, their residue
 * strings, modifications, cross-links, digestion reagents, missed cleavages and mass match sets.
 * The computed formula, monoisotopic mass, average mass and a cached digest list sit in plain
 * fields beside those parameters. The constructor registers the keys; typed properties read and
 * write the parameters through the indexer, and several setters that change the chemistry drop the
 * digest list. Validate checks names, chain labels, residues, positions and reagents against the
 * shared chemistry dictionary. Import reads either a versioned PSQ file through ReadXml or an
 * older attribute layout, pruning entries the dictionary lacks; export writes the versioned form.
 */
using Agilent.ProteinTools.DataDictionary_Sequence;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

using Agilent.MassSpectrometry.SequenceAndModProfileSelection;
using System.Diagnostics.CodeAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The settings are keyed parameters of the base set, so the base copy, default, XML and
    /// validation logic covers them. Formula, masses and digest list are plain fields instead, and
    /// the copy constructor, VCopyFrom, SetToDefault, Equals and the sub-class XML methods each
    /// handle them by hand. A new plain field needs the same handling in those places, or it is
    /// lost on clone, copy, reset or save. The digest list is copied and compared, but it is not
    /// written to XML.
    /// </summary>
    [Serializable]
    public class PSetSequenceDefinition : ParameterSet, IPSetSequenceDefinition
    {
        /// <summary>
        /// Binary deserialization calls this after the object graph is rebuilt; the body is empty,
        /// so no field is recomputed or checked here. The suppression attribute covers the unused
        /// context argument that the callback signature requires.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1802:ReviewUnusedParameters", MessageId = "context", Justification = "This is a callback method")]
        [OnDeserialized]
        void OnDeserialised(StreamingContext context)
        {
        }

        #region Miscellaneous implementations
        /// <summary>
        /// The base cloning path calls this, and it goes through the copy constructor. The clone
        /// therefore gets the base copy of every keyed parameter plus this object's formula, masses
        /// and digest list field, and its reportable flags are recomputed from the copied sequence
        /// type.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetSequenceDefinition(this);
        }

        /// <summary>
        /// This class's MakeClone builds a new PSetSequenceDefinition, which implements
        /// IPSetSequenceDefinition, so with it the as cast returns the clone rather than null.
        /// </summary>
        public IPSetSequenceDefinition Clone()
        {
            return MakeClone() as IPSetSequenceDefinition;
        }

        /// <summary>
        /// The masses are compared with exact double equality, so two definitions match only when
        /// their stored masses are the same numbers, not merely close ones. The digest list is
        /// compared with ==, so unless the collection type overloads it, both sides must hold the
        /// same list object or both be null. The keyed parameters are compared last, by the base
        /// set.
        /// </summary>
        public bool Equals(IPSetSequenceDefinition other)
        {
            return DigestList == other.DigestList &&
                AverageMass == other.AverageMass &&
                MonoisotopicMass == other.MonoisotopicMass &&
                ProteinFormula == other.ProteinFormula &&
                base.Equals((IParameterSet)other);
        }
        #endregion

        # region PSetSequenceDefinition keys

        /// <summary>
        /// The constructor registers each parameter under one of these strings. The typed
        /// properties, Validate, VGetParameter and UpdateReportableFlags all look parameters up by
        /// the same strings, so a key and every lookup of it must change together.
        /// </summary>
        public static readonly string KeyFileLocation = "FileLocation";
        public static readonly string KeyStatus = "Status";
        public static readonly string KeySequenceName = "SequenceName";
        public static readonly string KeyType = "Type";
        public static readonly string KeyChains = "Chains";
        public static readonly string KeyChainSequences = "ChainSequences";
        public static readonly string KeyModification = "Modification";
        public static readonly string KeyLinks = "Links";
        public static readonly string KeyDigestSeparately = "DigestSeparately";
        public static readonly string KeyReagents = "Reagents";
        public static readonly string KeyMissedCleavage = "MissedCleavage";
        public static readonly string KeyMatchSets = "MatchSets";
        public static readonly string KeyDescription = "Description";
        /// <summary>
        /// These four keys are also created on demand in VGetParameter when the set lacks them. A
        /// lookup through that path therefore finds a parameter even on a set that was filled
        /// without them.
        /// </summary>
        public static readonly string KeyVariableModificationsProtein = "VariableModificationsProtein";
        public static readonly string KeyVariableModificationProfilesProtein = "VariableModificationProfilesProtein";
        public static readonly string KeyVariableModificationsProteinDigest = "VariableModificationsProteinDigest";
        public static readonly string KeyVariableModificationProfilesProteinDigest = "VariableModificationProfilesProteinDigest";

        #endregion

        #region private member variables
        /// <summary>
        /// ExportToPSQ writes this as the Version element. ImportFromPSQ converts the file's
        /// Version to an integer and rejects it when it is larger than this value. For example, a
        /// file with Version 2 is refused with the incompatible-version message, while 0 or 1 goes
        /// on to ReadXml.
        /// </summary>
        private const string m_FileVersion = "1";
        /// <summary>
        /// The formula is filled by CalculateMassAndFormula, by ReadSubClassXml from the Formula
        /// element, or through ProteinFormula. SetToDefault returns it to the empty string.
        /// </summary>
        private string m_formula = string.Empty;
        /// <summary>
        /// Starts at int.MinValue and is only stored and returned through ActiveChainIndex. No
        /// range check is made against the number of chains, and the copy constructor does not
        /// carry it over, so a clone starts again at int.MinValue.
        /// </summary>
        private int m_currentChainIndex = int.MinValue;
        /// <summary>
        /// WriteSubClassXml writes these element names and ReadSubClassXml matches them by local
        /// name. Changing one on only one side makes saved values stop loading, and the field then
        /// keeps its previous value.
        /// </summary>
        private const string XML_KEY_FORMULA = "Formula";
        private const string XML_KEY_MONO_ISOTOPIC_MASS = "MonoisotopicMass";
        private const string XML_KEY_AVG_MASS = "AvgMass";
        /// <summary>
        /// The cached digest list is set through DigestList. ClearDigestList sets it to null
        /// whenever a setter changes sequences, modifications, links, reagents, missed cleavages,
        /// digest mode or sequence type. It is not part of the XML written by this class.
        /// </summary>
        private DigestInformationCollection m_digestList;
        private readonly int m_version;
        #endregion

        #region private fields
        /// <summary>
        /// Both masses come from CalculateMassAndFormula, from the MonoisotopicMass and AvgMass
        /// elements, or from the property setters. Validate range-checks only the monoisotopic
        /// value, through ValidateMW.
        /// </summary>
        private double m_monoIsotopicMass;
        private double m_avgMass;
        /// <summary>
        /// ReadXml clears this flag and then sets it when it drops a modification that the
        /// chemistry dictionary does not know. ImportFromPSQ checks it once the import is complete
        /// and throws the custom-modification message, so the caller sees the error after the
        /// pruned data is already in place.
        /// </summary>
        private bool bModNotInDD;
        #endregion

        # region public properties

        /// <summary>
        /// A plain accessor for the chain index field, with no side effects and no check against
        /// the chain list.
        /// </summary>
        public int ActiveChainIndex
        {
            get
            {
                return m_currentChainIndex;
            }
            set
            {
                m_currentChainIndex = value;
            }
        }


        #endregion

        #region Construction
        /// <summary>
        /// Each block follows the same pattern: create a parameter, register it under its key,
        /// fetch the registered one back, then set value, default and display name. The order
        /// matters. CreateMatchSetParameter reads ProteinSequenceType, so Type must already be
        /// registered with a value. UpdateReportableFlags at the end needs MissedCleavage, Reagents
        /// and DigestSeparately to exist.
        /// </summary>
        public PSetSequenceDefinition()
        {
            // Formatting with no placeholders gives back the literal, which serves as the prefix
            // of the resource keys for display names.
            string typeName = string.Format(CultureInfo.InvariantCulture, "PSetSequenceDefinition");
            string key = string.Empty;

            // FileLocation
            StringParameter fileLocation = new StringParameter();
            SetParameter(KeyFileLocation, fileLocation);
            // From here on the code works on the instance the set returns for the key, so the
            // following settings land on the stored parameter rather than only on the local
            // object.
            fileLocation = GetParameter(KeyFileLocation) as StringParameter;
            fileLocation.Value = string.Empty;
            fileLocation.DefaultValue = string.Empty;
            // The display name key is made by filling the resource format string with the type
            // name and the parameter key. The second argument to GetResourceString is the same
            // true flag used for the other resource lookups.
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyFileLocation);
            fileLocation.DisplayName = BaseUtilities.GetResourceString(key, true);

            // Status
            BoolParameter status = new BoolParameter(true);
            SetParameter(KeyStatus, status);
            status = GetParameter(KeyStatus) as BoolParameter;
            status.Value = true;
            status.DefaultValue = true;
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyStatus);
            status.DisplayName = BaseUtilities.GetResourceString(key, true);

            // SequenceName
            StringParameter seqName = new StringParameter();
            SetParameter(KeySequenceName, seqName);
            seqName = GetParameter(KeySequenceName) as StringParameter;
            seqName.Value = string.Empty;
            seqName.DefaultValue = string.Empty;
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeySequenceName);
            // Unlike most parameters here, the name's display text comes directly from a resource
            // property rather than from the formatted key lookup.
            seqName.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.PSetSequenceDefinition_SequenceName;

            // Type
            EnumParameter<SequenceType> typeParameter = new EnumParameter<SequenceType>();
            SetParameter(KeyType, typeParameter);
            typeParameter = GetParameter(KeyType) as EnumParameter<SequenceType>;
            // INTACTPROTEIN is the starting type. It decides which match sets
            // CreateMatchSetParameter creates below, and it makes UpdateReportableFlags mark the
            // digestion parameters as not reportable.
            typeParameter.Value = SequenceType.INTACTPROTEIN;
            typeParameter.DefaultValue = SequenceType.INTACTPROTEIN;
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyType);
            typeParameter.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.PSetSequenceDefinition_Type;

            // Chains
            StringCollectionParameter chainsParameter = new StringCollectionParameter();
            SetParameter(KeyChains, chainsParameter);
            chainsParameter = GetParameter(KeyChains) as StringCollectionParameter;
            // Chains and ChainSequences are parallel lists: entry i of ChainSequences holds the
            // residues of chain i, and ValidatingPositions relies on that pairing. A new object
            // starts with one chain and one empty sequence, so ValidateCount passes (1 equals 1),
            // but CheckAllEmptyChainSequences reports an error until a sequence is entered.
            ICoreList<String> chains = new CoreList<string>();
            chains.Add(Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Default_Chain_Name);
            chainsParameter.Value = chains;
            // The default receives the result of Clone rather than the same list object that
            // became the value.
            chainsParameter.DefaultValue = chains.Clone();
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyChains);
            chainsParameter.DisplayName = BaseUtilities.GetResourceString(key, true);

            // ChainSequences
            StringCollectionParameter chainSeqParameter = new StringCollectionParameter();
            SetParameter(KeyChainSequences, chainSeqParameter);
            chainSeqParameter = GetParameter(KeyChainSequences) as StringCollectionParameter;
            ICoreList<string> sequences = new CoreList<string>();
            // The single empty string keeps the count equal to the one default chain. Every entry
            // is null or empty at this point, which is exactly the case Validate reports as all
            // sequences empty.
            sequences.Add(string.Empty);
            chainSeqParameter.Value = sequences;
            chainSeqParameter.DefaultValue = sequences.Clone();
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyChainSequences);
            chainSeqParameter.DisplayName = BaseUtilities.GetResourceString(key, true);

            // Modifications
            CollectionParameter<PSetSequenceModification> modParameter = new CollectionParameter<PSetSequenceModification>();
            SetParameter(KeyModification, modParameter);
            modParameter = GetParameter(KeyModification) as CollectionParameter<PSetSequenceModification>;
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyModification);
            modParameter.DisplayName = BaseUtilities.GetResourceString(key, true);

            // Links
            CollectionParameter<PSetSequenceLinks> linkParameter = new CollectionParameter<PSetSequenceLinks>();
            SetParameter(KeyLinks, linkParameter);
            linkParameter = GetParameter(KeyLinks) as CollectionParameter<PSetSequenceLinks>;
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyLinks);
            linkParameter.DisplayName = BaseUtilities.GetResourceString(key, true);

            // DigestSeparately
            BoolParameter digestSepParameter = new BoolParameter(false);
            SetParameter(KeyDigestSeparately, digestSepParameter);
            digestSepParameter = GetParameter(KeyDigestSeparately) as BoolParameter;
            digestSepParameter.Value = false;
            digestSepParameter.DefaultValue = false;
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyDigestSeparately);
            digestSepParameter.DisplayName = BaseUtilities.GetResourceString(key, true);

            // Reagents
            StringCollectionParameter reagentParameter = new StringCollectionParameter();
            SetParameter(KeyReagents, reagentParameter);
            reagentParameter = GetParameter(KeyReagents) as StringCollectionParameter;
            ICoreList<string> reagents = new CoreList<string>();
            // "Trypsin" is the starting reagent. ValidateReagents and ReadXml look each reagent
            // name up in the chemistry dictionary, and ReadXml removes names the dictionary does
            // not return.
            reagents.Add("Trypsin");
            reagentParameter.Value = reagents;
            reagentParameter.DefaultValue = reagents.Clone();
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyReagents);
            reagentParameter.DisplayName = BaseUtilities.GetResourceString(key, true);

            // Allowed Missed Cleavages
            LongParameter missedparameter = new LongParameter(2, 2);
            SetParameter(KeyMissedCleavage, missedparameter);
            missedparameter = GetParameter(KeyMissedCleavage) as LongParameter;
            // The limit object is attached to the missed-cleavage parameter, with the lower limit
            // type STANDARD and the upper type NO_UPPER_LIMIT, as passed here.
            LongParameterLimit longParameterLimit = new LongParameterLimit(0, 0, LimitType.STANDARD, LimitType.NO_UPPER_LIMIT);
            missedparameter.SetLimits(longParameterLimit);
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyMissedCleavage);
            missedparameter.DisplayName = BaseUtilities.GetResourceString(key, true);

            //MatchSets
            CreateMatchSetParameter();

            // Description
            StringParameter seqDesc = new StringParameter();
            SetParameter(KeyDescription, seqDesc);
            seqDesc = GetParameter(KeyDescription) as StringParameter;
            seqDesc.Value = string.Empty;
            seqDesc.DefaultValue = string.Empty;
            key = string.Format(CultureInfo.InvariantCulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.StringFormat_0_1, typeName, KeyDescription);
            seqDesc.DisplayName = BaseUtilities.GetResourceString(key, true);

            // Of the four variable-modification parameters, the two modification lists get their
            // defaults from the dictionary, and the two profile lists start empty with empty
            // defaults.
            CreateVariableModificationsProteinParameter();
            CreateVariableModificationProfilesProteinParameter();
            CreateVariableModificationsProteinDigestParameter();
            CreateVariableModificationProfilesProteinDigestParameter();

            // Run last so the reportable flags match the starting type. For INTACTPROTEIN the
            // three digestion parameters end up not reportable.
            UpdateReportableFlags();
        }

        /// <summary>
        /// The base constructor copies the keyed parameters. The plain fields are then copied by
        /// hand, and the digest list field is assigned as is. The flags are recomputed from the
        /// copied type rather than taken from the source.
        /// </summary>
        public PSetSequenceDefinition(PSetSequenceDefinition source)
            : base(source)
        {
            m_formula = source.m_formula;
            m_monoIsotopicMass = source.m_monoIsotopicMass;
            m_avgMass = source.m_avgMass;
            m_digestList = source.m_digestList;
            UpdateReportableFlags();
        }

        #endregion

        # region public methods and properties

        /// <summary>
        /// The digestion parameters are reportable only for INTACT_PROTEIN_WITH_DISULFIDE. For
        /// example, SYNTHETIC_PEPTIDE marks MissedCleavage, Reagents and DigestSeparately not
        /// reportable, and switching to the disulfide type marks all three reportable. This runs
        /// from the constructors only.
        /// </summary>
        void UpdateReportableFlags()
        {
            if (ProteinSequenceType != SequenceType.INTACT_PROTEIN_WITH_DISULFIDE)
            {
                this[KeyMissedCleavage].IsReportable = false;
                this[KeyReagents].IsReportable = false;
                this[KeyDigestSeparately].IsReportable = false;
            }
            else
            {
                this[KeyMissedCleavage].IsReportable = true;
                this[KeyReagents].IsReportable = true;
                this[KeyDigestSeparately].IsReportable = true;
            }

        }

        /// <summary>
        /// The base resets the keyed parameters to their defaults; the plain fields are then
        /// cleared here, because the base does not know about them. Masses become 0 and the formula
        /// becomes empty, so ValidateMW would fail until CalculateMassAndFormula runs again.
        /// </summary>
        public override void SetToDefault()
        {
            base.SetToDefault();
            ProteinFormula = string.Empty;
            MonoisotopicMass = 0;
            AverageMass = 0;
            m_digestList = null;
        }

        /// <summary>
        /// Accepts only another PSetSequenceDefinition. Any other set type, or null, ends in an
        /// ArgumentException naming this type. The plain fields are assigned before base.VCopyFrom
        /// copies the keyed parameters, so any change event the base raises for fireChangedEvent
        /// fires after the formula, masses and digest list are already in place.
        /// </summary>
        protected override void VCopyFrom(IParameterSet source, bool fireChangedEvent)
        {
            PSetSequenceDefinition src = source as PSetSequenceDefinition;
            if (src == null)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_InvalidSourceParameter, this.GetType().ToString());
                throw new ArgumentException(sb.ToString());
            }

            m_formula = src.m_formula;
            m_monoIsotopicMass = src.m_monoIsotopicMass;
            m_avgMass = src.m_avgMass;
            m_digestList = src.DigestList;

            base.VCopyFrom(source, fireChangedEvent);
        }

        #endregion

        #region private fields
        #region IXmlPersistable implementations

        /// <summary>
        /// Writes out the ParameterSet in XML format
        /// </summary>
        /// <param name="writer">Xml writer to write the XML data to</param>
        public override void WriteXml(XmlWriter writer)
        {
            // The ParameterSet element carries the usage key, the display name, an empty assembly
            // attribute and the full class name. A Parameters element holding each parameter
            // follows, and after that the sub-class elements. ExportToPSQ wraps this output in
            // Sequence_Info after the Version element.
            writer.WriteStartElement("ParameterSet");
            writer.WriteAttributeString("usagekey", m_usageKey);
            writer.WriteAttributeString("displayName", m_displayName);
            writer.WriteAttributeString("assembly", "");
            writer.WriteAttributeString("class", this.GetType().ToString());

            writer.WriteStartElement("Parameters");
            foreach (Parameter param in this)
            {
                // The test is on the exact runtime type, so only plain StringCollectionParameter
                // instances use the local writer. A derived collection type falls through to its
                // own WriteXml.
                if (param.GetType().Equals(typeof(StringCollectionParameter)))
                {
                    WriteStringCollectionParameter(writer, param);
                }
                else
                {
                    param.WriteXml(writer);
                }
            }
            writer.WriteEndElement(); // Parameters

            // Writing the sub-class elements after the Parameters element places formula and
            // masses as later children of ParameterSet.
            WriteSubClassXml(writer);

            writer.WriteEndElement(); // ParameterSet
        }

        /// <summary>
        /// Writes sub-class-specific XML
        /// </summary>
        /// <param name="writer">XML writer to write the XML data to</param>
        protected override void WriteSubClassXml(XmlWriter writer)
        {
            // The base elements come first, then Formula, MonoisotopicMass and AvgMass. XmlConvert
            // formats the doubles independently of the current culture, so 1234.5 is written as
            // "1234.5" even where the locale uses a decimal comma.
            base.WriteSubClassXml(writer);
            writer.WriteElementString(XML_KEY_FORMULA, m_formula);
            writer.WriteElementString(XML_KEY_MONO_ISOTOPIC_MASS, XmlConvert.ToString(m_monoIsotopicMass));
            writer.WriteElementString(XML_KEY_AVG_MASS, XmlConvert.ToString(m_avgMass));
        }

        /// <summary>
        /// Reads in sub-class-specific XML from a file or string
        /// </summary>
        /// <param name="reader">Xml reader to read the data from
        /// </param>
        protected override void ReadSubClassXml(XmlReader reader)
        {
            base.ReadSubClassXml(reader);
            if (reader.NodeType == XmlNodeType.Element && reader.IsStartElement())
            {
                switch (reader.LocalName)
                {
                    case XML_KEY_FORMULA:
                        m_formula = reader.ReadString();
                        break;

                    case XML_KEY_MONO_ISOTOPIC_MASS:
                        m_monoIsotopicMass = XmlConvert.ToDouble(reader.ReadString());
                        break;

                    case XML_KEY_AVG_MASS:
                        m_avgMass = XmlConvert.ToDouble(reader.ReadString());
                        break;
                }
            }
        }

        #endregion

        #region Parameters Callbacks

        /// <summary>
        /// Check whether each parameter is valid
        /// </summary>
        /// <returns>is Valid</returns>
        public override bool Validate()
        {
            // The whole check runs under a lock on this object. The sub-class checks run only when
            // base.Validate passes; otherwise the set is simply marked invalid. Each failing check
            // marks its own parameter invalid and stores a message. A later failure on the same
            // parameter overwrites the earlier message, so only the last one remains visible.
            lock (this)
            {
                bool isValid = base.Validate();

                StringCollectionParameter chainsParameter = this[KeyChains] as StringCollectionParameter;
                StringCollectionParameter chainSeqParameter = this[KeyChainSequences] as StringCollectionParameter;
                StringParameter seqNameParameter = this[KeySequenceName] as StringParameter;
                StringCollectionParameter reagentParameter = this[KeyReagents] as StringCollectionParameter;
                if (isValid)
                {
                    // see if seq name is valid
                    string error_msg;
                    // An empty name passes; otherwise the first character must be a letter or
                    // digit.
                    if (!ValidateSequenceName(seqNameParameter, out error_msg))
                    {
                        isValid = false;
                        this[KeySequenceName].IsValid = false;
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(error_msg);
                        this[KeySequenceName].ValidationMessage = sb.ToString();
                    }

                    // see if chainseqs are valid
                    ICoreList<String> local_chainSeqParameter = ChainSequences;
                    bool allChainSeqsValid = true;
                    bool allMwValid = true;
                    bool allChainsValid = true;
                    bool checkEmptyChainSeq = true;

                    // The sense here is the reverse of the other checks: true means every sequence
                    // is null or empty, which is an error. That result also clears
                    // checkEmptyChainSeq, which later stops ChainSequences from being marked valid
                    // again.
                    if (CheckAllEmptyChainSequences(out error_msg))
                    {
                        isValid = false;
                        this[KeyChainSequences].IsValid = false;
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(error_msg);
                        this[KeyChainSequences].ValidationMessage = sb.ToString();
                        checkEmptyChainSeq = false;
                    }

                    // The mass range check runs only in the branch where every chain sequence was
                    // empty. With at least one non-empty sequence, MonoisotopicMass is not
                    // range-checked here.
                    if (!checkEmptyChainSeq && !ValidateMW(out error_msg))
                    {
                        isValid = false;
                        this[KeyChainSequences].IsValid = false;
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(error_msg);
                        this[KeyChainSequences].ValidationMessage = sb.ToString();
                        allMwValid = false;
                    }

                    // Each sequence is checked on its own, and the message from the last failing
                    // sequence is the one kept. The list of invalid residues is not used by
                    // Validate; ImportFromOldPSQ uses it to strip residues.
                    foreach (String chainSeq in local_chainSeqParameter)
                    {
                        ICoreList<string> invalidSeq;
                        if (!ValidateChainSequences(local_chainSeqParameter, chainSeq, out error_msg, out invalidSeq))
                        {
                            isValid = false;
                            this[KeyChainSequences].IsValid = false;
                            StringBuilder sb = new StringBuilder();
                            sb.AppendFormat(error_msg);
                            this[KeyChainSequences].ValidationMessage = sb.ToString();
                            allChainSeqsValid = false;
                        }
                    }

                    bool chainLenEqualColChainsLen = true;
                    bool validchains = true;
                    bool validatelinks = true;

                    if (!ValidateChains(chainsParameter, out error_msg))
                    {
                        isValid = false;
                        this[KeyChains].IsValid = false;
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(error_msg);
                        this[KeyChains].ValidationMessage = sb.ToString();
                        validchains = false;
                    }
                    //validate chains are all linked
                    if ((ProteinSequenceType != SequenceType.INTACT_PROTEIN_WITH_DISULFIDE) && (ProteinSequenceType != SequenceType.OLIGONUCLEOTIDE))
                    {
                        if (!ValidateChainLinks(chainsParameter, out error_msg))
                        {
                            isValid = false;
                            this[KeyChains].IsValid = false;
                            StringBuilder sb = new StringBuilder();
                            sb.AppendFormat(error_msg);
                            this[KeyChains].ValidationMessage = sb.ToString();
                            validatelinks = false;
                        }
                    }

                    // A count mismatch marks both ChainSequences and Chains invalid with the same
                    // message. It also clears allChainsValid, which stops Chains from being reset
                    // to valid below.
                    if (!ValidateCount(chainsParameter, chainSeqParameter, out error_msg))
                    {
                        isValid = false;
                        this[KeyChainSequences].IsValid = false;
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(error_msg);
                        this[KeyChainSequences].ValidationMessage = sb.ToString();
                        chainLenEqualColChainsLen = false;

                        this[KeyChains].IsValid = false;
                        this[KeyChains].ValidationMessage = sb.ToString();
                        allChainsValid = false;
                    }

                    // These resets clear an invalid state and message left on the parameter by an
                    // earlier Validate call. They happen only when every check for that parameter
                    // passed in this call.
                    if (allMwValid && allChainSeqsValid && chainLenEqualColChainsLen && checkEmptyChainSeq)
                    {
                        this[KeyChainSequences].IsValid = true;
                        this[KeyChainSequences].ValidationMessage = "";
                    }

                    if (validchains && validatelinks && allChainsValid)
                    {
                        this[KeyChains].IsValid = true;
                        this[KeyChains].ValidationMessage = "";
                    }

                    // Modifications are checked against the current chain labels and their
                    // parallel sequences. The list of failing entries is discarded here, and only
                    // the general message is stored.
                    ICoreList<PSetSequenceModification> modificationsPSet = this.GetSequenceModifications<PSetSequenceModification>();
                    ICoreList<PSetSequenceModification> invalidModificationList;
                    if (!ValidateModificationCollectionPSet(modificationsPSet, chainsParameter.Value, chainSeqParameter.Value, out error_msg, out invalidModificationList))
                    {
                        isValid = false;
                        this[KeyModification].IsValid = false;
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(error_msg);
                        this[KeyModification].ValidationMessage = sb.ToString();
                    }

                    ICoreList<PSetSequenceLinks> linksPSet = this.GetSequenceLinks<PSetSequenceLinks>();
                    ICoreList<PSetSequenceLinks> invalidLinkList;
                    if (!ValidateSequenceLinkPSet(linksPSet, chainsParameter.Value, chainSeqParameter.Value, out error_msg, out invalidLinkList))
                    {
                        isValid = false;
                        this[KeyLinks].IsValid = false;
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(error_msg);
                        this[KeyLinks].ValidationMessage = sb.ToString();
                    }

                    // Reagents are looked up whatever the sequence type, even when they are not
                    // reportable for it.
                    ICoreList<string> retrievedReagent = Reagents;
                    ICoreList<string> invalidReagentList;
                    if (!ValidateReagents(retrievedReagent, out error_msg, out invalidReagentList))
                    {
                        isValid = false;
                        this[KeyReagents].IsValid = false;
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(error_msg);
                        this[KeyReagents].ValidationMessage = sb.ToString();
                    }
                }

                // The set-level flag mirrors the returned value. When base.Validate fails it is
                // false, and no sub-class message is set.
                IsValid = isValid;
                return isValid;
            }
        }

        /// <summary>
        /// Returns true, with the empty-sequences message, when no entry has text. An empty list
        /// also returns true. For example, {"", ""} returns true and {"", "ACD"} returns false with
        /// an empty message.
        /// </summary>
        private bool CheckAllEmptyChainSequences(out string errorMsg)
        {
            errorMsg = string.Empty;

            bool valid = true;
            foreach (String chainSeq in ChainSequences)
            {
                if (!string.IsNullOrEmpty(chainSeq))
                {
                    valid = false;
                    break;
                }
            }

            if (valid)
            {
                errorMsg = BaseUtilities.GetResourceString("Err_Empty_Chain_Sequences", true);
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// After the base reader fills the parameters, the sequence type that was loaded decides
        /// the allowed match-set choices. FORMULA and MONOISOTOPIC_FORMULA entries are replaced by
        /// MONOISOTOPIC_AVERAGE. Links, modifications and reagents that the chemistry dictionary
        /// cannot return are then removed, and only dropped modifications are reported, through
        /// bModNotInDD.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);

            // The Match-Masses parameter's value choices need to be set correctly for varying sequence types
            CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>> matchSets = new CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>>();
            matchSets = GetParameter(PSetSequenceDefinition.KeyMatchSets) as CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>>;
            // The value choices are applied before the replacement loop. SetMatchSets below
            // applies them again to the edited list.
            this.SetValueChoicesForMassMatchSets(matchSets, ProteinSequenceType);

            ICoreList<EnumParameter<E_MATCH_MASS_SETS>> matchSetList = this.GetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>();
            // For example, a loaded {FORMULA, DIGEST_AVERAGE} becomes {MONOISOTOPIC_AVERAGE,
            // DIGEST_AVERAGE}.
            foreach (EnumParameter<E_MATCH_MASS_SETS> set in matchSetList)
            {
                if (set.Value == E_MATCH_MASS_SETS.FORMULA || set.Value == E_MATCH_MASS_SETS.MONOISOTOPIC_FORMULA)
                {
                    set.Value = E_MATCH_MASS_SETS.MONOISOTOPIC_AVERAGE;
                }
            }
            this.SetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>(matchSetList);

            IChemDataDictionary chemDB = ChemDataDictionaryStore.Dictionary;
            ICoreList<PSetSequenceLinks> seqLinks = GetSequenceLinks<PSetSequenceLinks>();
            // Walking from the end keeps the indexes that have not been visited yet valid as
            // entries are removed. The removals go to the list object returned by
            // GetSequenceLinks.
            for (int l = seqLinks.Count - 1; l >= 0; l--)
                if (chemDB.GetLink(seqLinks[l].LinkName) == null)
                    seqLinks.Remove(seqLinks[l]);
            ICoreList<PSetSequenceModification> seqMods = GetSequenceModifications<PSetSequenceModification>();
            // The flag is cleared before the scan, so it reflects only the modifications dropped
            // during this read.
            bModNotInDD = false;
            for (int m = seqMods.Count - 1; m >= 0;m--)
            { 
                if (chemDB.GetModification(seqMods[m].ModificationName) == null)
                {
                    seqMods.Remove(seqMods[m]);
                    bModNotInDD = true;
                }
            }

            // Unknown reagents are removed without setting any flag or message.
            ICoreList<string> reagents = Reagents;
            for (int r = reagents.Count - 1; r >= 0;r--)
                if ( chemDB.GetReagent(reagents[r])==null)
                    reagents.Remove(reagents[r]);
           
        }
        
        /// <summary>
        /// Keys added to this class after files were already written are created here when the set
        /// lacks them. On every lookup of an existing MatchSets parameter, its default is rebuilt
        /// and its value choices are restricted for the current sequence type. In all cases the
        /// base lookup then returns the parameter.
        /// </summary>
        protected override IParameter VGetParameter(string key)
        {
            if (key == KeyVariableModificationsProtein)
            {
                if (!ContainsKey(key))
                    CreateVariableModificationsProteinParameter();
            }
            else if (key == KeyVariableModificationProfilesProtein)
            {
                if (!ContainsKey(key))
                    CreateVariableModificationProfilesProteinParameter();
            }
            else if(key == KeyVariableModificationsProteinDigest)
            {
                if (!ContainsKey(key))
                    CreateVariableModificationsProteinDigestParameter();
            }
            else if (key == KeyVariableModificationProfilesProteinDigest)
            {
                if (!ContainsKey(key))
                    CreateVariableModificationProfilesProteinDigestParameter();
            }
            else if (key == KeyMatchSets)
            {
                if (!ContainsKey(KeyMatchSets))
                    this.CreateMatchSetParameter();
                else
                {
                    CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>> matchSets = GetParameter(KeyMatchSets) as CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>>;
                    ICoreList<EnumParameter<E_MATCH_MASS_SETS>> enumMatchSetList = new CoreList<EnumParameter<E_MATCH_MASS_SETS>>();
                    enumMatchSetList = CreateEnumParamsBasedOnSeqType(enumMatchSetList, ProteinSequenceType);
                    matchSets.DefaultValue = enumMatchSetList;
                    SetValueChoicesForMassMatchSets(matchSets, ProteinSequenceType);
                }
            }

            return base.VGetParameter(key);
        }

        #endregion

        #region help functions

        /// <summary>
        /// Sets the match-set display name for three of the four types. OLIGONUCLEOTIDE, or any
        /// other value, leaves the existing display name unchanged.
        /// </summary>
        private void SetDisplayName(ICollectionParameter<EnumParameter<E_MATCH_MASS_SETS>> matchSets, SequenceType proteinSeqType)
        {
            if (proteinSeqType == SequenceType.INTACTPROTEIN)                       // if protein is checked
            {
                matchSets.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.PSetSequenceDefinition_Intact_Protein_Tests;
            }
            else if (proteinSeqType == SequenceType.INTACT_PROTEIN_WITH_DISULFIDE)  // if protein w/ disulfide is checked
            {
                matchSets.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.PSetSequenceDefinition_Protein_Digests_Tests;
            }
            else if (proteinSeqType == SequenceType.SYNTHETIC_PEPTIDE)                 // if synth. peptide is checked)
            {
                matchSets.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.PSetSequenceDefinition_Synthetic_Peptide_Tests;
            }
        }

        /// <summary>
        /// Picks the default match sets for the type, one EnumParameter per entry with value and
        /// default equal. For example, INTACT_PROTEIN_WITH_DISULFIDE gives DIGEST_MONOISOTOPIC,
        /// DIGEST_AVERAGE and MONOISOTOPIC_AVERAGE. The dictionary is built with all four entries
        /// and indexed at once, so a type outside the four keys throws KeyNotFoundException. The
        /// oligonucleotide list is fetched from the chemistry dictionary on every call.
        /// </summary>
        private ICoreList<EnumParameter<E_MATCH_MASS_SETS>> CreateEnumParamsBasedOnSeqType(ICoreList<EnumParameter<E_MATCH_MASS_SETS>> list, SequenceType seqType)
        {
            // These defaults are narrower than the value choices in
            // SetValueChoicesForMassMatchSets. The intact protein choices add MONOISOTOPIC_COMP,
            // and the digest choices add DIGEST_FORMULA.
            E_MATCH_MASS_SETS[] defaultmatchSetsUnknown = new E_MATCH_MASS_SETS[2] { E_MATCH_MASS_SETS.MONOISOTOPIC, E_MATCH_MASS_SETS.MONOISOTOPIC_AVERAGE };
            
            E_MATCH_MASS_SETS[] defaultMatchSetsProtDigests = new E_MATCH_MASS_SETS[3] { E_MATCH_MASS_SETS.DIGEST_MONOISOTOPIC, E_MATCH_MASS_SETS.DIGEST_AVERAGE, E_MATCH_MASS_SETS.MONOISOTOPIC_AVERAGE };

            E_MATCH_MASS_SETS[] defaultmatchSetsSynthPep = new E_MATCH_MASS_SETS[] {
                                                            E_MATCH_MASS_SETS.AVERAGE,
                                                            E_MATCH_MASS_SETS.PEPTIDE_MONOISOTOPIC,
                                                            E_MATCH_MASS_SETS.PEPTIDE_AVERAGE,
                                                            E_MATCH_MASS_SETS.PEPTIDE_FORMULA,
                                                            E_MATCH_MASS_SETS.MONOISOTOPIC_AVERAGE_INTACT_DISULFIDE
                                                        };

            ChemDataDictionary chemDB = ChemDataDictionaryStore.Dictionary as ChemDataDictionary;

            E_MATCH_MASS_SETS[] localMatchSets = new Dictionary<SequenceType, E_MATCH_MASS_SETS[]>
                                                        {
                                                         {SequenceType.INTACTPROTEIN, defaultmatchSetsUnknown},
                                                         {SequenceType.INTACT_PROTEIN_WITH_DISULFIDE, defaultMatchSetsProtDigests},
                                                         {SequenceType.SYNTHETIC_PEPTIDE, defaultmatchSetsSynthPep},
                                                         {SequenceType.OLIGONUCLEOTIDE, chemDB.GetMatchSetsForOligoNucleotide()}
                                                        }[seqType];      
        
            // Added the following line in case CreateEnumParamsBasedOnSeqType() is being 
            // called from the PSetSequenceDefinition constructor (and thus the list is empty)
            list.Clear();

            // The incoming list is cleared first, so the result holds only this type's defaults,
            // in array order.
            for (int index = 0; index < localMatchSets.Length; index++)
            {
                EnumParameter<E_MATCH_MASS_SETS> param = new EnumParameter<E_MATCH_MASS_SETS>();
                param.Value = localMatchSets[index];
                param.DefaultValue = localMatchSets[index];
                list.Add(param);
            }
            return list;
        }

        /// <summary>
        /// The parameter is fetched again through the indexer by its usage key, and it is written
        /// as a Parameter element. That element carries an id attribute, an optional DisplayName,
        /// and Default and Value lists with one String element per entry. For example, default
        /// {"Trypsin"} and value {"Trypsin", "Lys-C"} give one String under Default and two under
        /// Value.
        /// </summary>
        private void WriteStringCollectionParameter(XmlWriter writer, Parameter param)
        {
            StringCollectionParameter stringParam = this[param.UsageKey] as StringCollectionParameter;
            ICoreList<string> defaultMods = stringParam.DefaultValue;
            ICoreList<string> mods = stringParam.Value;

            writer.WriteStartElement("Parameter");

            // WriteAttributeString for key
            if (stringParam.UsageKey != null && stringParam.UsageKey.Length > 0)
            {
                writer.WriteAttributeString("id", stringParam.UsageKey);
            }
            // WriteElementString for DisplayName
            if (stringParam.DisplayName != null && stringParam.DisplayName.Length > 0)
            {
                writer.WriteElementString("DisplayName", stringParam.DisplayName);
            }

            writer.WriteStartElement("Default");
            for (int j = 0; j < defaultMods.Count; j++)
            {
                writer.WriteElementString("String", defaultMods[j]);
            }
            writer.WriteEndElement(); // "Default"

            writer.WriteStartElement("Value");
            for (int q = 0; q < mods.Count; q++)
            {
                writer.WriteElementString("String", mods[q]);
            }
            writer.WriteEndElement(); // "Value"

            writer.WriteEndElement(); // "Parameter"  

        }

        /// <summary>
        /// Every entry currently in the match-set list is limited to the choices for the type. Each
        /// entry receives its own copy of the choice array, so the entries never share one array
        /// object. Entries added to the list later get no choices until this runs again, which
        /// SetMatchSets and ReadXml do. For example, INTACTPROTEIN gives every entry the choices
        /// MONOISOTOPIC, MONOISOTOPIC_AVERAGE and MONOISOTOPIC_COMP.
        /// </summary>
        private void SetValueChoicesForMassMatchSets(ICollectionParameter<EnumParameter<E_MATCH_MASS_SETS>> matchSets, SequenceType seqType)
        {
            E_MATCH_MASS_SETS[] defaultmatchSetsUnknown = new E_MATCH_MASS_SETS[3] { E_MATCH_MASS_SETS.MONOISOTOPIC, E_MATCH_MASS_SETS.MONOISOTOPIC_AVERAGE, E_MATCH_MASS_SETS.MONOISOTOPIC_COMP };

            E_MATCH_MASS_SETS[] defaultMatchSetsProtDigests = new E_MATCH_MASS_SETS[4] { E_MATCH_MASS_SETS.DIGEST_MONOISOTOPIC, E_MATCH_MASS_SETS.DIGEST_AVERAGE, E_MATCH_MASS_SETS.DIGEST_FORMULA, E_MATCH_MASS_SETS.MONOISOTOPIC_AVERAGE };

            E_MATCH_MASS_SETS[] defaultmatchSetsSynthPep = new E_MATCH_MASS_SETS[] {
                                                            E_MATCH_MASS_SETS.AVERAGE,
                                                            E_MATCH_MASS_SETS.PEPTIDE_MONOISOTOPIC,
                                                            E_MATCH_MASS_SETS.PEPTIDE_AVERAGE,
                                                            E_MATCH_MASS_SETS.PEPTIDE_FORMULA,
                                                            E_MATCH_MASS_SETS.MONOISOTOPIC_AVERAGE_INTACT_DISULFIDE
                                                        };

            Dictionary<SequenceType, E_MATCH_MASS_SETS[]> valueChoices = new Dictionary<SequenceType, E_MATCH_MASS_SETS[]>();
            ChemDataDictionary chemDB = ChemDataDictionaryStore.Dictionary as ChemDataDictionary;
            valueChoices.Add(SequenceType.INTACTPROTEIN, defaultmatchSetsUnknown);
            valueChoices.Add(SequenceType.INTACT_PROTEIN_WITH_DISULFIDE, defaultMatchSetsProtDigests);
            valueChoices.Add(SequenceType.SYNTHETIC_PEPTIDE, defaultmatchSetsSynthPep);
            valueChoices.Add(SequenceType.OLIGONUCLEOTIDE, chemDB.GetMatchSetsForOligoNucleotide());

            // Indexing throws KeyNotFoundException for a type outside the four entries added
            // above.
            E_MATCH_MASS_SETS[] choices = valueChoices[seqType];
          
            foreach (EnumParameter<E_MATCH_MASS_SETS> param in matchSets.Value)
            {
                param.RestrictValueToChoices = true;
                E_MATCH_MASS_SETS[] newChoices = new E_MATCH_MASS_SETS[choices.Length];
                for(int index = 0;index < choices.Length;index++)
                    newChoices[index] = choices[index];
                param.ValueChoices = newChoices;
            }
        }
        
        /// <summary>
        /// For example, "" and "1abc" pass, while "-abc" fails with the
        /// alphanumeric-first-character message.
        /// </summary>
        private bool ValidateSequenceName(StringParameter nameParameter, out string errorMessage)
        {
            bool retVal = true;
            errorMessage = "";
            string name = nameParameter.Value;
            if (!name.Equals(string.Empty) && !char.IsLetterOrDigit(name[0]))
            {
                errorMessage = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_First_Char_Must_Be_Alphanumeric);
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Each name must have a letter, then a colon, and no two names may share the first letter.
        /// The check stops at the first fault and keeps only that message. Examples: {"A:Heavy",
        /// "B:Light"} passes, {"A:Heavy", "A:Light"} fails as repeated, "AB" fails on the colon,
        /// and "1:x" fails on the letter.
        /// </summary>
        private bool ValidateChains(StringCollectionParameter chainsParameter, out string errorMessage)
        {
            bool retVal = true;
            errorMessage = "";
            ICoreList<String> chains = chainsParameter.Value;
            ArrayList firstcharlist = new ArrayList();
            if ((chains.Count < 1 || chains.Count > 10)) // chain list can not be empty and can not greater than 10
            {
                errorMessage = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_Chain_Collection_Parameter_Out_Of_Limits);
                retVal = false;
            }
            else
            {
                foreach (string chain in chains)
                {
                    // An empty name is treated as having no leading letter. Chain names are expected
                    // in the form "<letter>:<text>", for example "A:Heavy".
                    char first_char = chain.Length > 0 ? chain[0] : '\0';  //get the first char of chain
                    if (!char.IsLetter(first_char)) // check the first char must be a letter
                    {
                        errorMessage = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_First_Char_Must_Be_Alphabet);
                        retVal = false;
                        break;
                    }
                    else if (chain.Length < 2 || !chain[1].Equals(':')) // since checked first char is a letter, the second index char must be ':'
                    {
                        errorMessage = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_Second_Char_Must_Be_Colon);
                        retVal = false;
                        break;
                    }
                    else // while all the first letters of chain list are a letter and following a colon(:)
                    {
                        // The ArrayList stores boxed characters and Contains compares them by
                        // value, so the test is case-sensitive: "a:x" and "A:y" may both appear.
                        if (!firstcharlist.Contains(first_char)) // if the first char is not repeated with others
                        {
                            firstcharlist.Add(first_char);
                        }
                        else // if the first char is repeated, then stop the validation.
                        {
                            errorMessage = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_First_Char_Cannot_Be_Repeated_In_Chain_List);
                            retVal = false;
                            break;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Both bounds are exclusive, so 0 and 750000 fail while 749999.9 passes. The message is a
        /// fixed resource string.
        /// </summary>
        private bool ValidateMW(out string errorMessage)
        {
            errorMessage = "";
            if (MonoisotopicMass > 0 && MonoisotopicMass < 750000)
            {
                errorMessage = "";
                return true;
            }
            else
            {
                errorMessage = BaseUtilities.GetResourceString("Monoisotopic_MW_Between_Range", true);
                return false;
            }
        }

        /// <summary>
        /// Each character of the trimmed sequence is looked up in the dictionary: as a DNA
        /// nucleotide for oligonucleotides, otherwise as an amino acid. Every failing character is
        /// added, so duplicates repeat; "AXXB" with X unknown gives {"X", "X"}. The message names
        /// the last failing character. When the list count is outside 1 to 10, no characters are
        /// checked and the invalid list stays empty.
        /// </summary>
        private bool ValidateChainSequences(ICoreList<String> chainSeqList, string chainSeq, out string errorMessage, out ICoreList<string> invalidSeqList)
        {
            bool isValid = true;
            errorMessage = "";
            invalidSeqList = new CoreList<string>();

            // for sequence validation
            IChemDataDictionary chemDB = ChemDataDictionaryStore.Dictionary;

            if (chainSeqList.Count < 1 || chainSeqList.Count > 10)
            {
                errorMessage = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_Chain_Seq_Parameter_Out_Of_Limit);
                isValid = false;
            }
            else
            {
   
                    // Only leading and trailing white space is removed; a space inside the
                    // sequence is looked up like any other character.
                    string cSeq = chainSeq.Trim(); // remove the spaces at both ends
                    for (int i = 0, size = cSeq.Length; i < size; ++i)
                    {
                        char aminoAcidName = cSeq[i];

                        if (ProteinSequenceType == SequenceType.OLIGONUCLEOTIDE)
                        {
                            IDNANucleotide found = chemDB.GetDNANucleotide(aminoAcidName.ToString());
                            if (found == null)
                            {
                                invalidSeqList.Add(aminoAcidName.ToString());
                                errorMessage = string.Format(CultureInfo.CurrentUICulture, "{0}{1}", BaseUtilities.GetResourceString("Invalid_Amino_Acid", true), aminoAcidName);
                                isValid = false;
                            }
                        }
                        else
                        {
                            IAminoAcid found = chemDB.GetAminoAcid(aminoAcidName.ToString());
                            if (found == null)
                            {
                                invalidSeqList.Add(aminoAcidName.ToString());
                                errorMessage = string.Format(CultureInfo.CurrentUICulture, "{0}{1}", BaseUtilities.GetResourceString("Invalid_Amino_Acid", true), aminoAcidName);
                                isValid = false;
                            }
                        }
                }
            }

            return isValid;
        }

        /// <summary>
        /// With one chain or none, the check passes without reading the links. With more than one
        /// chain, at least one link must exist, and every chain's first letter must equal the first
        /// character of some link's start or end position. For example, chains A, B and C with a
        /// single link from A12 to B30 fail on C.
        /// </summary>
        private bool ValidateChainLinks(StringCollectionParameter chainListParameter, out string errorMessage)
        {
            bool isValid = true;
            errorMessage = "";
            ICoreList<String> chainList = chainListParameter.Value;

            if (chainList.Count > 1) // the chain count must be greater than one
            {
                ICoreList<PSetSequenceLinks> linkList = GetSequenceLinks<PSetSequenceLinks>();
                if (linkList.Count > 0) // if link number is zero, then the validation failed.
                {
                    foreach (string chain in chainList)
                    {
                        char chainFirstChar = chain.Length > 0 ? chain[0] : '\0';
                        bool result = false;
                        for (int i = 0; i < linkList.Count; i++)
                        {
                            char linkStartFirstChar = linkList[i].StartPosition[0];
                            if (linkStartFirstChar.Equals(chainFirstChar))
                            {
                                result = true;
                                break;
                            }
                            else
                            {
                                char linkEndFirstChar = linkList[i].EndPosition[0];
                                if (linkEndFirstChar.Equals(chainFirstChar))
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                        if (result == false) // if non of the link start or link end position first char are equal to chain 
                        {
                            isValid = false;
                            errorMessage = BaseUtilities.GetResourceString("Chain_Must_Be_Linked", true);
                            break; // if at least one chain is not linked then the validation can stop.
                        }
                        else // if at least one link start or link end position first char are equal to chain, then continue the validation
                        {
                            // The flag is set back to true after each linked chain, but the loop
                            // stops at the first unlinked chain, so the final value is true only
                            // if every chain was matched.
                            isValid = true;
                            errorMessage = string.Empty;
                            continue; //if current chain also validates then the loop will go to the next chain
                        }

                    }
                }
                else  // if link number is zero, then the chain list can not be validated  and the loop can stop regardless it gets to the last chain
                {
                    isValid = false;
                    errorMessage = BaseUtilities.GetResourceString("Chain_Must_Be_Linked", true);
                }
            }
            return isValid;
        }

        /// <summary>
        /// Compares only the two counts; the names and sequences themselves are not examined here.
        /// </summary>
        private bool ValidateCount(StringCollectionParameter chainsParameter, StringCollectionParameter chainSeqParameter, out string errorMessage)
        {
            errorMessage = "";
            ICoreList<String> chains = chainsParameter.Value;
            ICoreList<string> chainSeqs = chainSeqParameter.Value;
            if (chainSeqs.Count != chains.Count)
            {
                errorMessage = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_ChainCount_Not_Equal_To_Chain_Seq_Count);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each modification must first pass its own parameter validation, then its position must
        /// fit the chains. Failing entries are gathered, and one general message is returned. The
        /// per-entry flag is overwritten on each pass, so the result depends only on whether
        /// anything was gathered; an empty collection passes.
        /// </summary>
        private bool ValidateModificationCollectionPSet(ICoreList<PSetSequenceModification> modifcationsPSet, ICoreList<string> chainsList, ICoreList<string> chainSeqList, out string errorMessage, out ICoreList<PSetSequenceModification> invalidList)
        {
            bool isValid = true;
            errorMessage = "";
            invalidList = new CoreList<PSetSequenceModification>();

            foreach (PSetSequenceModification modification in modifcationsPSet)
            {
                isValid = ((IParameter)modification).Validate();
                if (!isValid)
                {
                    invalidList.Add(modification);

                }
                else
                {
                    isValid = ValidatingPositions(chainsList, chainSeqList, modification.Position, true);
                    if (!isValid)
                    {
                        invalidList.Add(modification);
                    }
                }
            }

            if (invalidList.Count > 0)
            {
                errorMessage = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_One_Of_PSetSequenceModification_Is_Not_Valid);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The first character picks the chain by its first letter, and the rest is the position
        /// within that chain's sequence. For example, with chains {"A:H", "B:L"} and sequences
        /// {"ACDE", "FG"}: "A4" passes, "B3" and "A0" fail, and "A^" passes only for modifications.
        /// A letter that matches no chain passes unchecked.
        /// </summary>
        private bool ValidatingPositions(ICoreList<string> chainsList, ICoreList<string> chainSeqList, string pos, bool fromModification)
        {
            bool isValid = true;
            if (pos.Length == 0) // an empty position names no residue
            {
                return false;
            }
            char chain_id = pos[0]; 
            string position = pos.Substring(1, pos.Length - 1); // remove the chain_id
            int index = 0;
            foreach (string chain in chainsList)
            {
                int chainIndex = index++;
                if (chain.Length > 0 && chain[0].Equals(chain_id))
                {
                        // The sequence is taken at the same index as the chain, so this depends on
                        // Chains and ChainSequences being aligned, with the second list at least
                        // as long as the first.
                        string currChainSeq = chainSeqList[chainIndex];
                        if (fromModification)
                        {
                            if (position.Equals("^") || position.Equals("$")) //  "^" or "$" is valid
                            {
                                isValid = true;
                                break;
                            }
                        }
                        // A remainder that is not an integer, such as "^" for a link or an empty
                        // remainder from a one-character position, makes int.Parse throw a
                        // FormatException.
                        if (int.Parse(position) > 0) //  if position is greater than 0
                        {
                            if (currChainSeq.Length >= int.Parse(position)) // position can not be greater than the length of chainSeq
                            {
                                continue; // go to next linkseq and validate it.
                            }
                            else // position is greater than the length of chainSeq
                            {
                                isValid = false;
                                break;
                            }
                        }
                        else // position is not greater than 0
                        {
                            isValid = false;
                            break;
                        }
                    
                }
            }
            return isValid;
        }

        /// <summary>
        /// Start and end positions are checked with fromModification false, so "^" and "$" are not
        /// accepted for links. The end is checked only when the start passed.
        /// </summary>
        private bool ValidateLinkPositions(ICoreList<string> chainsList, ICoreList<string> chainSeqList, string startPosition, string endPosition)
        {
            bool isValid = true;

            isValid = ValidatingPositions(chainsList, chainSeqList, startPosition, false);
            if (!isValid)
            {
                return isValid;
            }
            isValid = ValidatingPositions(chainsList, chainSeqList, endPosition, false);
                return isValid;
        }

        /// <summary>
        /// Each link must pass its own parameter validation, then both of its positions are
        /// checked. Every failing link is gathered, and one general message is returned. An empty
        /// collection passes.
        /// </summary>
        private bool ValidateSequenceLinkPSet(ICoreList<PSetSequenceLinks> linksPSet, ICoreList<string> chainsList, ICoreList<string> chainSeqList, out string errorMessage, out ICoreList<PSetSequenceLinks> invalidList)
        {
            bool isValid = true;
            errorMessage = "";
            invalidList = new CoreList<PSetSequenceLinks>();

            foreach (PSetSequenceLinks modification in linksPSet)
            {
                isValid = ((IParameter)modification).Validate();
                if (!isValid)
                {
                    invalidList.Add(modification);

                }
                else
                {
                    isValid = ValidateLinkPositions(chainsList, chainSeqList, modification.StartPosition, modification.EndPosition);
                    if (!isValid)
                    {
                        invalidList.Add(modification);
                    }
                }
            }

            if (invalidList.Count > 0)
            {
                errorMessage = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_One_Of_PSetSequenceLink_Is_Not_Valid);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every name the dictionary cannot return is gathered, so a name listed twice appears
        /// twice. An empty reagent list passes, and the message does not name the reagents.
        /// </summary>
        private bool ValidateReagents(ICoreList<String> reagentList, out string errorMessage, out ICoreList<String> invalidList)
        {
            errorMessage = "";
            invalidList = new CoreList<String>();

            int numReagents = reagentList.Count;
            for (int i = 0; i < numReagents; i++)
            {
                string reagentName = reagentList[i];
                IChemDataDictionary chemDB = ChemDataDictionaryStore.Dictionary;
                IReagent reagent = chemDB.GetReagent(reagentName);
                if (reagent == null)
                {
                    invalidList.Add(reagentName);
                }
            }

            if (invalidList.Count > 0)
            {
                errorMessage = string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("Reagent_Is_Invalid", true));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the older layout, in which most values are attributes under Sequence_Info. Type
        /// and chains are required; the other parts are optional. Residues, links, modifications
        /// and reagents that fail validation are then stripped, and formula and masses are
        /// recomputed at the end. With XmlResolver set to null, the document load does not fetch
        /// external resources.
        /// </summary>
        private void ImportFromOldPSQ(string psqFileName)
        {
            ICoreList<PSetSequenceLinks> invalidLinks = new CoreList<PSetSequenceLinks>();
            ICoreList<PSetSequenceModification> invalidMods = new CoreList<PSetSequenceModification>();
            ICoreList<string> invalidRea = new CoreList<string>();
            ICoreList<string> invalidAA = new CoreList<string>();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(psqFileName);

            // Sequence Type
            XmlNode typenode = doc.SelectSingleNode("/Sequence_Info/Sequence_Type");
            // A missing type node ends the import with an ArgumentNullException carrying the
            // resource message.
            if (typenode != null)
            {
                string seqType = typenode.InnerText;
                try
                {
                    E_SEQUENCE_TYPE seq_type = (E_SEQUENCE_TYPE)Enum.Parse(typeof(E_SEQUENCE_TYPE), seqType, true);
                    // Setting ProteinSequenceType replaces the match sets with that type's
                    // defaults and clears the digest list; a match-set list read later replaces
                    // those defaults again.
                    switch (seq_type)
                    {
                        case E_SEQUENCE_TYPE.PROTEIN:
                            ProteinSequenceType = SequenceType.INTACTPROTEIN;
                            break;
                        case E_SEQUENCE_TYPE.PROTEIN_WITH_DISULFIDES:
                            ProteinSequenceType = SequenceType.INTACT_PROTEIN_WITH_DISULFIDE;
                            break;
                        case E_SEQUENCE_TYPE.SYNTHETIC_PEPTIDE:
                            ProteinSequenceType = SequenceType.SYNTHETIC_PEPTIDE;
                            break;
                        case E_SEQUENCE_TYPE.OLIGONUCLEOTIDE:
                            ProteinSequenceType = SequenceType.OLIGONUCLEOTIDE;
                            break;
                    }
                }
                catch (Exception) // if the seqType is not valid, then an exception occurs and stop importing file
                {
                    // Any parse failure, such as an unknown type name, becomes an
                    // ArgumentException with the resource message. Parsing ignores case.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_Invalid_Seq_Type));
                }
            }
            else
            {
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_Cant_Get_Seq_Type));
            }

            //Sequence Name
            XmlNode namenode = doc.SelectSingleNode("/Sequence_Info/Sequence_Name");
            if (namenode != null)
            {
                Name = namenode.InnerText;
            }

            // Sequence Description
            XmlNode descriptionnode = doc.SelectSingleNode("/Sequence_Info/Description");
            if (descriptionnode != null)
            {
                Description = descriptionnode.InnerText;
            }

            // Chains and ChainSequences
            XmlNodeList chainNodes = doc.SelectNodes("/Sequence_Info/Chains/Chain");
            if (chainNodes != null)
            {
                ICoreList<string> chain_s = new CoreList<string>();
                ICoreList<string> chainseq_s = new CoreList<string>();

                foreach (XmlNode chainNode in chainNodes)
                {
                    // Chain_Name and Sequence are appended to separate lists, so both attributes
                    // are needed on each Chain node to keep the two lists the same length and in
                    // the same order.
                    foreach (XmlAttribute at in chainNode.Attributes)
                    {
                        if (at.Name == "Chain_Name")
                        {
                            chain_s.Add(at.Value);
                        }
                        else if (at.Name == "Sequence")
                        {
                            chainseq_s.Add(at.Value);
                        }
                    }
                }
                // Chains and ChainSequences are both replaced by the lists read from the file, and
                // the ChainSequences setter clears the digest list.
                Chains = chain_s;
                ChainSequences = chainseq_s;
            }
            else
            {
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_Cant_Get_Seq_Chain_Node));
            }

            //Modification
            XmlNodeList modNodes = doc.SelectNodes("/Sequence_Info/Sequence_Modifications/Sequence_Modification");
            if (modNodes != null)
            {
                ICoreList<PSetSequenceModification> modCollection = new CoreList<PSetSequenceModification>();


                foreach (XmlNode modNode in modNodes)
                {
                    PSetSequenceModification seqMod = new PSetSequenceModification();
                    foreach (XmlAttribute at in modNode.Attributes)                           
                    {
                        if (at.Name == "Name")
                        {
                            seqMod.ModificationName = at.Value;
                        }
                        else if (at.Name == "Positions")
                        {
                            seqMod.Position = at.Value;
                        }
                    }
                    modCollection.Add(seqMod);
                }
                // Each modification node becomes one entry, even when it lacks a Name or Positions
                // attribute. Invalid entries are pruned further down.
                this.SetSequenceModifications<PSetSequenceModification>(modCollection);
            }

            //link parameter
            XmlNodeList linkNodes = doc.SelectNodes("/Sequence_Info/Sequence_Links/Sequence_Link");
            if ( linkNodes != null)
            {
                ICoreList<PSetSequenceLinks> linkCollection = new CoreList<PSetSequenceLinks>();
                foreach (XmlNode linkNode in linkNodes)
                {
                    PSetSequenceLinks seqLink = new PSetSequenceLinks();
                    foreach (XmlAttribute at in linkNode.Attributes)
                    {
                        if (at.Name == "Name")
                        {
                            seqLink.LinkName = at.Value;
                        }
                        else if (at.Name == "StartPositions")
                        {
                            seqLink.StartPosition = at.Value;
                        } else if (at.Name == "EndPositions")
                        {
                            seqLink.EndPosition = at.Value;
                        }
                    }
                    linkCollection.Add(seqLink);
                }
                this.SetSequenceLinks<PSetSequenceLinks>(linkCollection);
            }

            //Reagent
           
            if (ProteinSequenceType == SequenceType.INTACT_PROTEIN_WITH_DISULFIDE)
            {
                XmlNodeList reagentNodes = doc.SelectNodes("/Sequence_Info/Reagents/Reagent");
                if (reagentNodes != null)
                {
                    ICoreList<string> reagentsStrCollection = new CoreList<string>();
                    foreach (XmlNode reagent in reagentNodes)
                    {
                        foreach (XmlAttribute at in reagent.Attributes)
                        {
                            if (at.Name == "Reagent_Name")
                            {
                                reagentsStrCollection.Add(at.Value);
                            }
                        }
                    }
                    this.Reagents = reagentsStrCollection;
                }


                // MissedCleavage
                XmlNode missednode = doc.SelectSingleNode("/Sequence_Info/MissedCleavage");
                if (missednode != null)
                {
                    // XmlConvert.ToInt64 throws on text that is not an integer, which ends the
                    // import at this point.
                    this.MissedCleavage = XmlConvert.ToInt64(missednode.InnerText);
                }
            }

            //MassMatchSets
            if (ProteinSequenceType != SequenceType.INTACTPROTEIN)
            {
                XmlNodeList massNodes = doc.SelectNodes("/Sequence_Info/MassMatchSets/MassMatchSet");
                if (massNodes != null)
                {
                    ICoreList<EnumParameter<E_MATCH_MASS_SETS>> massSetCollection = new CoreList<EnumParameter<E_MATCH_MASS_SETS>>();
                    foreach (XmlNode massNode in massNodes)
                    {
                        foreach (XmlAttribute at in massNode.Attributes)
                        {
                            if (at.Name == "Name")
                            {
                                // Enum.Parse ignores case and throws an ArgumentException for a
                                // name outside the enumeration. As in ReadXml, FORMULA and
                                // MONOISOTOPIC_FORMULA are replaced by MONOISOTOPIC_AVERAGE.
                                E_MATCH_MASS_SETS massSet = (E_MATCH_MASS_SETS)Enum.Parse(typeof(E_MATCH_MASS_SETS), at.Value, true);
                                EnumParameter<E_MATCH_MASS_SETS> param = new EnumParameter<E_MATCH_MASS_SETS>();
                                param.Value = massSet;
                                if ((param.Value == E_MATCH_MASS_SETS.FORMULA) || (param.Value == E_MATCH_MASS_SETS.MONOISOTOPIC_FORMULA))
                                {
                                    param.Value = E_MATCH_MASS_SETS.MONOISOTOPIC_AVERAGE;
                                }
                                massSetCollection.Add(param);
                            }
                        }
                    }
                    this.SetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>(massSetCollection);
                }
            }

            // chainsequence validation is for "invalid okay or ok" amino acids, i.e. present, but not valid amino acids
            ICoreList<String> chainSeqList = ChainSequences;
            // Each invalid character is removed once, by its first occurrence, working through the
            // invalid list backwards. For example, "AXBX" with X unknown gives {"X", "X"}, and
            // removing the first X twice leaves "AB". With more than 10 sequences, no characters
            // are gathered and nothing is removed.
            for (int index = 0, numSeqs = chainSeqList.Count; index < numSeqs; index++)
            {
                String chainSeq = chainSeqList[index]; // get correct chainseq
                string errorMessageSeq;
                ValidateChainSequences(chainSeqList, chainSeq, out errorMessageSeq, out invalidAA);            // validate seq        
                int invalidCount = invalidAA.Count; // number of invalid amino acids
                for (int i = invalidCount - 1; i >= 0; i--) // separate sequence into individual amino acids and remove invalid amino acids
                {
                    char tmp = char.Parse(invalidAA[i]);
                    chainSeqList[index] = chainSeqList[index].Remove(chainSeqList[index].IndexOf(tmp), 1);
                }
            }

            // Link validation
            ICoreList<PSetSequenceLinks> linksPSet = this.GetSequenceLinks<PSetSequenceLinks>();
            string error;
            ValidateSequenceLinkPSet(linksPSet, Chains, ChainSequences, out error, out invalidLinks);
            int count = invalidLinks.Count;
            for (int i = 0; i < count; i++) // remove invalid links
            {
                PSetSequenceLinks pset = invalidLinks[i];
                // Each invalid link removes the first stored link with the same name, start and
                // end. Two identical invalid links are both listed, so both copies are removed.
                if (linksPSet.Exists(delegate(PSetSequenceLinks pset2) { return ((pset2.LinkName == pset.LinkName && pset2.StartPosition == pset.StartPosition && pset2.EndPosition == pset.EndPosition)); }))
                {
                    PSetSequenceLinks invalidval = linksPSet.Find(delegate(PSetSequenceLinks pset3) { return ((pset3.LinkName == pset.LinkName && pset3.StartPosition== pset.StartPosition && pset3.EndPosition == pset.EndPosition)); });
                    linksPSet.Remove(invalidval);
                }
            }

            // Modification validation
            ICoreList<PSetSequenceModification> modificationsPSet = this.GetSequenceModifications<PSetSequenceModification>();
            // Modifications are pruned the same way, matched by name and position.
            ValidateModificationCollectionPSet(modificationsPSet, Chains, ChainSequences, out error, out invalidMods);
            count = invalidMods.Count;
            for (int i = 0; i < count; i++) // remove invalid modifications
            {
                PSetSequenceModification pset = invalidMods[i];
                if (modificationsPSet.Exists(delegate(PSetSequenceModification pset2) { return ((pset2.ModificationName == pset.ModificationName && pset2.Position == pset.Position)); }))
                {
                    PSetSequenceModification invalidval = modificationsPSet.Find(delegate(PSetSequenceModification pset3) { return ((pset3.ModificationName == pset.ModificationName && pset3.Position == pset.Position)); });
                    modificationsPSet.Remove(invalidval);
                }
            }

            // Reagent validation
            ICoreList<string> reagentsPSet = this.Reagents;

            ValidateReagents(reagentsPSet, out error, out invalidRea);
            count = invalidRea.Count;
            for (int i = 0; i < count; i++) // remove invalid reagents
            {
                string invalidReagent = invalidRea[i];
                if (reagentsPSet.Exists(str2 => str2 == invalidReagent))
                {
                    string invalidval = reagentsPSet.Find(str3 => str3 == invalidReagent);
                    reagentsPSet.Remove(invalidval);
                }

            }

            // Formula and masses are recomputed from the pruned definition.
            CalculateMassAndFormula();

        }

        /// <summary>
        /// Only the default is filled, with the name of every intact-protein modification in the
        /// dictionary; the value is left as the new parameter has it.
        /// </summary>
        private void CreateVariableModificationsProteinParameter()
        {
            StringCollectionParameter variableModsParameter = new StringCollectionParameter();
            SetParameter(KeyVariableModificationsProtein, variableModsParameter);
            variableModsParameter = GetParameter(KeyVariableModificationsProtein) as StringCollectionParameter;
            ICoreList<String> variableMods = new CoreList<string>();
            IChemDataDictionary dict = ChemDataDictionaryStore.Dictionary;
            IIntactProteinModification[] vmods = dict.GetAllIntactProteinModification();
            foreach (IIntactProteinModification vmod in vmods)
                variableMods.Add(vmod.ModName);

            variableModsParameter.DefaultValue = variableMods.Clone();
            variableModsParameter.DisplayName = BaseUtilities.GetResourceString("PSetSequenceDefinition_VariableModificationsProtein", true);
        }

        /// <summary>
        /// Both the value and the default start as empty lists. UseModificationProfiles appends
        /// profile IDs to the value.
        /// </summary>
        private void CreateVariableModificationProfilesProteinParameter()
        {
            StringCollectionParameter variableMPProfilesParameter = new StringCollectionParameter();
            SetParameter(KeyVariableModificationProfilesProtein, variableMPProfilesParameter);
            variableMPProfilesParameter = GetParameter(KeyVariableModificationProfilesProtein) as StringCollectionParameter;
            ICoreList<String> variableMPProfiles = new CoreList<string>();
            variableMPProfilesParameter.Value = variableMPProfiles;
            variableMPProfilesParameter.DefaultValue = variableMPProfiles.Clone();
            variableMPProfilesParameter.DisplayName = BaseUtilities.GetResourceString("PSetSequenceDefinition_VariableModificationProfilesProtein", true);
        }

        /// <summary>
        /// The default lists every sample artifact name from the dictionary; as above, the value is
        /// not assigned here.
        /// </summary>
        private void CreateVariableModificationsProteinDigestParameter()
        {
            StringCollectionParameter variableModsForDigestParameter = new StringCollectionParameter();
            SetParameter(KeyVariableModificationsProteinDigest, variableModsForDigestParameter);
            variableModsForDigestParameter = GetParameter(KeyVariableModificationsProteinDigest) as StringCollectionParameter;
            ICoreList<String> variableModsForDigest = new CoreList<string>();
            
            IChemDataDictionary dict = ChemDataDictionaryStore.Dictionary;
            string[] names = dict.GetAllSampleArtifacts();
            foreach (string name in names)
                variableModsForDigest.Add(name);

            variableModsForDigestParameter.DefaultValue = variableModsForDigest.Clone();
            variableModsForDigestParameter.DisplayName = BaseUtilities.GetResourceString("PSetSequenceDefinition_VariableModificationsProteinDigest", true);
        }

        private void CreateVariableModificationProfilesProteinDigestParameter()
        {
            StringCollectionParameter variableMPProfilesForDigestParameter = new StringCollectionParameter();
            SetParameter(KeyVariableModificationProfilesProteinDigest, variableMPProfilesForDigestParameter);
            variableMPProfilesForDigestParameter = GetParameter(KeyVariableModificationProfilesProteinDigest) as StringCollectionParameter;
            ICoreList<String> variableMPProfilesForDigest = new CoreList<string>();
            variableMPProfilesForDigestParameter.Value = variableMPProfilesForDigest;
            variableMPProfilesForDigestParameter.DefaultValue = variableMPProfilesForDigest.Clone();
            variableMPProfilesForDigestParameter.DisplayName = BaseUtilities.GetResourceString("PSetSequenceDefinition_VariableModificationProfilesProteinDigest", true);
        }

        /// <summary>
        /// Value and DefaultValue are assigned the same list object. The display name and the
        /// allowed choices then follow the current sequence type.
        /// </summary>
        private void CreateMatchSetParameter()
        {
            // MatchSets
            CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>> matchSets = new CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>>();
            SetParameter(KeyMatchSets, matchSets);
            matchSets = GetParameter(KeyMatchSets) as CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>>;
            SequenceType proteinSeqType = ProteinSequenceType;
            ICoreList<EnumParameter<E_MATCH_MASS_SETS>> enumMatchSetList = new CoreList<EnumParameter<E_MATCH_MASS_SETS>>();
            enumMatchSetList = CreateEnumParamsBasedOnSeqType(enumMatchSetList, proteinSeqType);
            matchSets.Value = enumMatchSetList;
            matchSets.DefaultValue = enumMatchSetList;
            SetDisplayName(matchSets, proteinSeqType);
            SetValueChoicesForMassMatchSets(matchSets, proteinSeqType);
        }

        /// <summary>
        /// Only for oligonucleotides: each chain gets the dictionary's N-terminal variable
        /// modification at position "&lt;letter&gt;^" unless one is already present. For example,
        /// chains "A:x" and "B:y" give positions "A^" and "B^". The entries are added to the list
        /// returned by the getter, so the modification setter is not called.
        /// </summary>
        public void SetVarModForOligoNTerm()
        {
            if (ProteinSequenceType == SequenceType.OLIGONUCLEOTIDE)
            {
                ICoreList<PSetSequenceModification> seqMods = this.GetSequenceModifications<PSetSequenceModification>();
                ChemDataDictionary chemDB = ChemDataDictionaryStore.Dictionary as ChemDataDictionary;
                IModification varMod = chemDB.GetVarModForOligoNTerm();
                foreach (string chain in Chains)
                {
                    if (!IsOligoNtermVarModPresent(chain))
                    {
                        PSetSequenceModification seqMod = new PSetSequenceModification();
                        seqMod.ModificationName = varMod.ModificationName;
                        seqMod.Position = chain.Substring(0, 1) + "^";
                        seqMod.IsVariableModification = true;
                        seqMods.Add(seqMod);
                    }
                }
            }
        }

        /// <summary>
        /// A match needs the same name and position and the variable flag set, so a fixed
        /// modification with the same name and position does not count as present.
        /// </summary>
        private bool IsOligoNtermVarModPresent(string chainName)
        {
            bool retVal = false;
            ICoreList<PSetSequenceModification> seqMods = this.GetSequenceModifications<PSetSequenceModification>();
            ChemDataDictionary chemDB = ChemDataDictionaryStore.Dictionary as ChemDataDictionary;
            IModification varMod = chemDB.GetVarModForOligoNTerm();
            string position = chainName.Substring(0, 1) + "^";
            foreach (PSetSequenceModification mod in seqMods)
            {
                if (mod.ModificationName == varMod.ModificationName && mod.Position == position && mod.IsVariableModification)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// The usage key is saved first and restored after the import, so the object keeps its key
        /// whatever the file contains. A file with a Version element goes through ReadXml; a file
        /// without one is treated as the older layout. The file is opened with FileShare.None, and
        /// it is closed in the finally block before the older layout reopens it by name.
        /// </summary>
        public void ImportFromPSQ(string psqFileName)
        {
            FileStream fs = null;
            XmlReader xr = null;
            string usageKey = UsageKey;

            if (null == psqFileName || string.Empty == psqFileName)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_PSQ_FilePath_Is_Null_Or_Empty));
            }

            bool hasVersion;
            try
            {
                fs = new FileStream(psqFileName, FileMode.Open, FileAccess.Read, FileShare.None);
                xr = CoreUtilities.XmlStreamReader(fs, ConformanceLevel.Fragment);

                // ReadToFollowing moves to the first Version element anywhere in the stream and
                // returns false if there is none.
                hasVersion = xr.ReadToFollowing("Version");
                if (hasVersion)
                {
                    int version = Convert.ToInt32(xr.ReadInnerXml());
                    if (version > Convert.ToInt32(m_FileVersion))
                    {
                        throw new MSDAApplicationException(new UserMessage(0, "", ProgramModule.BioConfirm, BioConfirmMessages.Incompatible_PSQ_Version));
                    }

                    // The reader skips forward past the version element until it reaches the
                    // ParameterSet start element, because ReadXml expects to start there. If the
                    // file has a Version but no ParameterSet, the import stops with an
                    // XmlException at the end of the stream.
                    while (xr.LocalName != "ParameterSet")
                    {
                        if (!xr.Read())
                        {
                            throw new XmlException("The file has no ParameterSet element.");
                        }
                    }
                    // ReadXml starts on the ParameterSet element. It also prunes unknown links,
                    // modifications and reagents, and it sets bModNotInDD for the check below.
                    ReadXml(xr);
                }
            }
            finally
            {
                if (null != xr)
                {
                    xr.Close();
                    xr = null;
                }
                if (null != fs)
                {
                    fs.Close();
                    fs = null;
                }
            }

            if (!hasVersion)
            {
                // This runs after the stream is closed, because XmlDocument.Load opens the file
                // again, and the earlier exclusive share would block that.
                ImportFromOldPSQ(psqFileName);
            }

            // The file location is recorded only after a successful import of either layout.
            FileLocation = psqFileName;
            UsageKey = usageKey;

            if (bModNotInDD)
            {
                throw new MSDAApplicationException(new UserMessage(0, "", ProgramModule.BioConfirm, BioConfirmMessages.Custom_Modification_Not_In_Dictionary));
            }
        }

        /// <summary>
        /// A name ending in ".psq", in any case, is read as a PSQ file; anything else is read as a
        /// FASTA or text file with the given description line. The modification profiles are
        /// applied after either import.
        /// </summary>
        public void ImportSequenceAndModProfile(SequenceIdentifier sequenceIdentifier, List<ModificationProfileIdentifier> modificationProfileIdentifiers)
        {
            string fullPathFilename = sequenceIdentifier.GetFullFileName();
            if (fullPathFilename.ToLower().EndsWith(".psq"))
                ImportFromPSQ(fullPathFilename);
            else
                ImportNakedSequenceFromFastaFormatFile(fullPathFilename, sequenceIdentifier.GetDescriptionLine());

            UseModificationProfiles(modificationProfileIdentifiers);

        }
        public void ApplyModificationProfiles(List<ModificationProfileIdentifier> modificationProfileIdentifiers)
        {
            UseModificationProfiles(modificationProfileIdentifiers);
        }

        /// <summary>
        /// Only the first chain sequence is replaced, through the list indexer. The name becomes
        /// the identifier parsed from the description line, or the file name without extension when
        /// the line is empty, so "myseq.fasta" gives "myseq". The protein variable modifications
        /// are reset to an empty list, so the profiles applied afterwards start from nothing.
        /// </summary>
        public void ImportNakedSequenceFromFastaFormatFile(string filename, string descriptionLine)
        {
            ChainSequences[0] = FastaParser.GetSequenceFromFastaFormatFileOrTextFile(filename, descriptionLine);
            Name = string.IsNullOrEmpty(descriptionLine) ? System.IO.Path.GetFileNameWithoutExtension(filename) : FastaParser.ParseIdentifierFromDescriptionLine(descriptionLine);
            VariableModificationsProtein = new CoreList<string>();
            
        }

        /// <summary>
        /// A null argument does nothing. For a group identifier, the profile's modification names
        /// are added unless already present, and the profile ID is appended; a group the dictionary
        /// cannot find is skipped. Any other identifier is added as a single modification name. For
        /// example, {"Oxidation"} merged with a group of {"Oxidation", "Deamidation"} gives both
        /// names once.
        /// </summary>
        protected void UseModificationProfiles(IEnumerable<ModificationProfileIdentifier> profileIDs)
        {
            if (profileIDs== null)
                return;

            IChemDataDictionary dict = ChemDataDictionaryStore.Dictionary;
            
            foreach (ModificationProfileIdentifier profileID in profileIDs)
            {
                if(profileID.IdType == IdentifierType.Group)
                {
                    IModificationProfile profile = dict.GetModificationProfile(profileID.Name);
                    if (profile != null)
                    {
                        foreach (string modName in profile.ModificationNames)
                        {
                            if (!VariableModificationsProtein.Contains(modName))
                                VariableModificationsProtein.Add(modName);
                        }
                        VariableModificationProfilesProtein.Add(profile.ModificationProfileID.ToString());
                    }
                }
                else
                {
                    if (!VariableModificationsProtein.Contains(profileID.Name))
                        VariableModificationsProtein.Add(profileID.Name);
                }
            }
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file. The output is an indented fragment with no
        /// XML declaration: Sequence_Info, holding Version and then the parameter set. This is the
        /// layout ImportFromPSQ recognises by its Version element. The trace line is written in the
        /// finally block whether or not an exception occurred.
        /// </summary>
        public void ExportToPSQ(string psqFileName)
        {
            FileStream fs = null;
            XmlWriter xw = null;

            try
            {
                if (null == psqFileName || string.Empty == psqFileName)
                {
                    throw new ArgumentNullException(string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Err_Seq_FilePath_Is_Null_Or_Empty));
                }

                fs = new FileStream(psqFileName, FileMode.Create, FileAccess.Write, FileShare.None);
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.IndentChars = "    ";
                settings.OmitXmlDeclaration = true;
                settings.Indent = true;

                xw = XmlWriter.Create(fs, settings);

                xw.WriteStartElement("Sequence_Info");
                xw.WriteElementString("Version", m_FileVersion);
                WriteXml(xw);
                xw.WriteEndElement();

            }
            finally
            {
                if (null != xw)
                {
                    xw.Close();
                    xw = null;
                }
                if (null != fs)
                {
                    fs.Close();
                    fs = null;
                }
                Trace.WriteLine("Out SaveSequenceInfo");
            }
        }

        /// <summary>
        /// These four properties use keys that VGetParameter creates on demand when the set lacks
        /// them.
        /// </summary>
        public ICoreList<string> VariableModificationsProtein
        {
            get
            {
                IStringCollectionParameter variableModsParameter = this[KeyVariableModificationsProtein] as IStringCollectionParameter;
                return variableModsParameter.Value;
            }
            set
            {
                IStringCollectionParameter variableModsParameter = this[KeyVariableModificationsProtein] as IStringCollectionParameter;
                variableModsParameter.Value = value;
            }
        }

        public ICoreList<string> VariableModificationProfilesProtein
        {
            get
            {
                IStringCollectionParameter variableMPProfilesParameter = this[KeyVariableModificationProfilesProtein] as IStringCollectionParameter;
                return variableMPProfilesParameter.Value;
            }
            set
            {
                IStringCollectionParameter variableMPProfilesParameter = this[KeyVariableModificationProfilesProtein] as IStringCollectionParameter;
                variableMPProfilesParameter.Value = value;
            }
        }

        public ICoreList<string> VariableModificationsProteinDigest
        {
            get
            {
                IStringCollectionParameter variableModsForDigestParameter = this[KeyVariableModificationsProteinDigest] as IStringCollectionParameter;
                return variableModsForDigestParameter.Value;
            }
            set
            {
                IStringCollectionParameter variableModsForDigestParameter = this[KeyVariableModificationsProteinDigest] as IStringCollectionParameter;
                variableModsForDigestParameter.Value = value;
            }
        }

        public ICoreList<string> VariableModificationProfilesProteinDigest
        {
            get
            {
                IStringCollectionParameter variableMPProfilesForDigestParameter = this[KeyVariableModificationProfilesProteinDigest] as IStringCollectionParameter;
                return variableMPProfilesForDigestParameter.Value;
            }
            set
            {
                IStringCollectionParameter variableMPProfilesForDigestParameter = this[KeyVariableModificationProfilesProteinDigest] as IStringCollectionParameter;
                variableMPProfilesForDigestParameter.Value = value;
            }
        }

        #endregion

        #region public fields
        /// <summary>
        /// The result has the form "&lt;Name&gt; (&lt;type text&gt;)", where the type text is the
        /// resource string for the current sequence type.
        /// </summary>
        public String CombinedName
        {
            get
            {
                return Name + " (" + BaseUtilities.GetEnumString(ProteinSequenceType, true) + ")";
            }
        }

        public string FileLocation
        {
            get
            {
                StringParameter fileLocation = this[KeyFileLocation] as StringParameter;
                return fileLocation.Value;
            }
            set
            {
                StringParameter fileLocation = this[KeyFileLocation] as StringParameter;
                fileLocation.Value = value;
            }
        }

        public bool Status
        {
            get
            {
                BoolParameter status = this[KeyStatus] as BoolParameter;
                return status.Value;
            }
            set
            {
                BoolParameter status = this[KeyStatus] as BoolParameter;
                status.Value = value;
            }
        }

        public string Name
        {
            get
            {
                StringParameter seqName = this[KeySequenceName] as StringParameter;
                return seqName.Value;
            }
            set
            {
                StringParameter seqName = this[KeySequenceName] as StringParameter;
                seqName.Value = value;
            }
        }

        /// <summary>
        /// Assigning a type, even the current one, replaces the match sets with that type's
        /// defaults, so earlier match-set choices are lost, and it clears the digest list. For
        /// example, SYNTHETIC_PEPTIDE gives five entries, starting with AVERAGE.
        /// </summary>
        public SequenceType ProteinSequenceType
        {
            get
            {
                EnumParameter<SequenceType> typeParameter = this[KeyType] as EnumParameter<SequenceType>;
                return typeParameter.Value;
            }
            set
            {
                EnumParameter<SequenceType> typeParameter = this[KeyType] as EnumParameter<SequenceType>;
                typeParameter.Value = value;

                ICoreList<EnumParameter<E_MATCH_MASS_SETS>> enumMatchSetList = new CoreList<EnumParameter<E_MATCH_MASS_SETS>>();
                enumMatchSetList = CreateEnumParamsBasedOnSeqType(enumMatchSetList, value);
                SetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>(enumMatchSetList);
                ClearDigestList();
            }
        }

        /// <summary>
        /// The formula and both masses are plain fields: setting them clears no cache and triggers
        /// no recalculation.
        /// </summary>
        public string ProteinFormula
        {
            get { return m_formula; }
            set { m_formula = value; }
        }

        public double MonoisotopicMass
        {
            get { return m_monoIsotopicMass; }
            set { m_monoIsotopicMass = value; }
        }

        public double AverageMass
        {
            get { return m_avgMass; }
            set { m_avgMass = value; }
        }

        /// <summary>
        /// Names take the form "&lt;letter&gt;:&lt;text&gt;" and are index-aligned with
        /// ChainSequences; Validate checks both the format and the alignment.
        /// </summary>
        public ICoreList<string> Chains
        {
            get
            {
                IStringCollectionParameter chainsParameter = this[KeyChains] as IStringCollectionParameter;
                return chainsParameter.Value;
            }
            set
            {
                IStringCollectionParameter chainsParameter = this[KeyChains] as IStringCollectionParameter;
                chainsParameter.Value = value;
            }
        }

        /// <summary>
        /// Only assigning a new list clears the digest list; editing entries of the list returned
        /// by the getter does not.
        /// </summary>
        public ICoreList<string> ChainSequences
        {
            get
            {
                IStringCollectionParameter chainseqParameter = this[KeyChainSequences] as IStringCollectionParameter;
                return chainseqParameter.Value;
            }
            set
            {
                IStringCollectionParameter chainseqParameter = this[KeyChainSequences] as IStringCollectionParameter;
                chainseqParameter.Value = value;
                ClearDigestList();
            }
        }

        /// <summary>
        /// Every call in this class passes PSetSequenceModification, which matches the stored
        /// element type. The as cast yields null when the stored list is not an ICoreList&lt;T&gt;.
        /// </summary>
        public ICoreList<T> GetSequenceModifications<T> () where T : IPSetSequenceModification
        {
            CollectionParameter<PSetSequenceModification> variableModsParameter = this[KeyModification] as CollectionParameter<PSetSequenceModification>;
            return variableModsParameter.Value as ICoreList<T>;
        }

        /// <summary>
        /// A list that does not cast to ICoreList&lt;PSetSequenceModification&gt; is stored as
        /// null. Any assignment clears the digest list.
        /// </summary>
        public void SetSequenceModifications<T>(ICoreList<T> seqModList) where T : IPSetSequenceModification
        {
            CollectionParameter<PSetSequenceModification> variableModsParameter = this[KeyModification] as CollectionParameter<PSetSequenceModification>;
            variableModsParameter.Value = seqModList as ICoreList<PSetSequenceModification>;
            ClearDigestList();
        }

        /// <summary>
        /// Like the modification accessors, this relies on the stored element type,
        /// PSetSequenceLinks; another T can yield null from the as cast.
        /// </summary>
        public ICoreList<T> GetSequenceLinks<T>() where T : IPSetSequenceLinks
        {
            CollectionParameter<PSetSequenceLinks> linkParameter = this[KeyLinks] as CollectionParameter<PSetSequenceLinks>;
            return linkParameter.Value as ICoreList<T>;
        }

        public void SetSequenceLinks<T>(ICoreList<T> seqLinkList) where T : IPSetSequenceLinks
        {
            CollectionParameter<PSetSequenceLinks> linkParameter = this[KeyLinks] as CollectionParameter<PSetSequenceLinks>;
            linkParameter.Value = seqLinkList as ICoreList<PSetSequenceLinks>;
            ClearDigestList();
        }


        /// <summary>
        /// Changing the digest mode, the reagents or the missed-cleavage count clears the cached
        /// digest list, because each of these feeds the digestion.
        /// </summary>
        public bool DigestSeparately
        {
            get
            {
                BoolParameter digestSepParameter = this[KeyDigestSeparately] as BoolParameter;
                return digestSepParameter.Value;
            }
            set
            {
                BoolParameter digestSepParameter = this[KeyDigestSeparately] as BoolParameter;
                digestSepParameter.Value = value;
                ClearDigestList();
            }
        }

        public ICoreList<string> Reagents
        {
            get
            {
                IStringCollectionParameter reagentParameter = this[KeyReagents] as IStringCollectionParameter;
                return reagentParameter.Value;
            }
            set
            {
                IStringCollectionParameter reagentParameter = this[KeyReagents] as IStringCollectionParameter;
                reagentParameter.Value = value;
                ClearDigestList();
            }
        }

        public long MissedCleavage
        {
            get
            {
                LongParameter missedParameter = this[KeyMissedCleavage] as LongParameter;
                return missedParameter.Value;
            }
            set
            {
                LongParameter missedParameter = this[KeyMissedCleavage] as LongParameter;
                missedParameter.Value = value;
                ClearDigestList();
            }
        }

        public ICoreList<T> GetMatchSets<T>() where T : EnumParameter<E_MATCH_MASS_SETS>
        {
            CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>> matchSets = this[KeyMatchSets] as CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>>;
            return matchSets.Value as ICoreList<T>;
        }

        /// <summary>
        /// The value choices for the current type are applied again to the assigned list, which
        /// restricts entries added by the caller. The digest list is left as it is.
        /// </summary>
        public void SetMatchSets<T>(ICoreList<T> matchMassList) where T : EnumParameter<E_MATCH_MASS_SETS>
        {
            CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>> matchSets = this[KeyMatchSets] as CollectionParameter<EnumParameter<E_MATCH_MASS_SETS>>;
            matchSets.Value = matchMassList as ICoreList<EnumParameter<E_MATCH_MASS_SETS>>;
            SetValueChoicesForMassMatchSets(matchSets, ProteinSequenceType);
        }

        public string Description
        {
            get
            {
                StringParameter seqDesc = this[KeyDescription] as StringParameter;
                return seqDesc.Value;
            }
            set
            {
                StringParameter seqDesc = this[KeyDescription] as StringParameter;
                seqDesc.Value = value;
            }
        }
        #endregion
        
        /// <summary>
        /// Assigning raises the value-change event. ClearDigestList, which the setters use, sets
        /// the field directly without raising it.
        /// </summary>
        public DigestInformationCollection DigestList
        {
            get
            {
                return m_digestList;
            }
            set
            {
                m_digestList = value;
                RaiseValueChangeEvent();
            }
        }


        public void ClearDigestList()
        {
            m_digestList = null;
        }


        /// <summary>
        /// The calculator reads this whole definition and returns formula, masses and charge. The
        /// charge is not kept, and the three results overwrite the fields. ImportFromOldPSQ calls
        /// this after pruning; other import paths take formula and masses from the file instead.
        /// </summary>
        public void CalculateMassAndFormula()
        {
            SequenceInfoCalculator seqInfoCalculator = new SequenceInfoCalculator();
            string formulaTemp;
            double monoTemp, avgTemp;
            double charge = 0.0;

            seqInfoCalculator.ComputeAllSequenceInfo(this, out formulaTemp, out monoTemp, out avgTemp, out charge);
            m_formula = formulaTemp;
            m_monoIsotopicMass = monoTemp;
            m_avgMass = avgTemp;
        }
    }
}
