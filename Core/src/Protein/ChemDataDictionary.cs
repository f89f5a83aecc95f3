/*
 * Loads a chemistry dictionary into one DataSet of string-keyed tables and answers lookups and
 * edits against it. The tables hold amino acids, nucleotides, mutations, modifications, links,
 * reagents, profiles, categories and limits. Most reads go through EnsureCache, which turns every
 * row into item objects once and keeps them until an edit calls Changed (or Rename) to drop the
 * cache; a few queries read the tables directly instead. Every edit removes or adds rows and then
 * calls Changed, which also rebuilds the derived ModAATable. Formula strings are parsed into
 * Molecule values through a cache shared by the mass, sequence and element-count methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The chemistry data dictionary, held as a data set of keyed tables. It is read from the
    /// preset file that ships with the program (Configuration/ChemDataDictionary.xml beside this
    /// library), then from the user's custom file (Configuration/ChemDataDictionaryCustom.xml)
    /// whose rows add to or replace the preset ones; <see cref="SaveCustomDataDictionary"/> writes
    /// the custom items back there. Masses of formulas come from the element table
    /// (<see cref="Molecule"/>).
    /// </summary>
    public class ChemDataDictionary : IChemDataDictionary
    {
        #region Constants
        public const string PresetFileName = "ChemDataDictionary.xml";
        public const string CustomFileName = "ChemDataDictionaryCustom.xml";

        /// <summary>
        /// Table names used by CreateDataSet; the XML elements in both dictionary files must carry
        /// these names for ReadXml to fill the matching tables.
        /// </summary>
        public const string AminoAcidTable = "AminoAcidTable";
        public const string DNANucleotideTable = "DNANucleotideTable";
        public const string DNAMutationTable = "DNAMutationTable";
        public const string ModificationTable = "ModificationTable";
        public const string ModAATable = "ModAATable";
        public const string LinkTable = "LinkTable";
        public const string ReagentTable = "ReagentTable";
        public const string ModificationProfileTable = "ModificationProfileTable";
        public const string ModificationProfileModTable = "ModificationProfileModTable";
        public const string ModificationCategoryTable = "ModificationCategoryTable";
        public const string ModificationCategoryModTable = "ModificationCategoryModTable";
        public const string IntactProteinModificationTable = "IntactProteinModificationTable";
        public const string PredictedModificationMaxLimitTable = "PredictedModificationMaxLimitTable";

        /// <summary>Categories whose modifications the peptide matcher asks for by kind.</summary>
        public const string SampleArtifactsCategory = "Sample Artifacts";
        public const string FmocCategory = "Fmoc";
        public const string TbocCategory = "t-Boc";

        /// <summary>The variable modification every oligonucleotide chain gets at its 5' end.</summary>
        public const string OligoNTermVariableModification = "Dephosphorylation (5')";

        /// <summary>
        /// Rows with these symbols sit in the amino acid and nucleotide tables; the "all" lists
        /// filter them out, and GetSequenceFormula adds their formulas once per chain.
        /// </summary>
        public const string NTerminusSymbol = "^";
        public const string CTerminusSymbol = "$";

        /// <summary>
        /// Exact text of the Type column; AddTable makes Preset the default, so a row read without
        /// a Type counts as preset.
        /// </summary>
        private const string PresetType = "Preset";
        private const string CustomType = "Custom";
        #endregion

        #region Fields
        /// <summary>
        /// The live tables; CopyFrom replaces this whole set, so a reference to one of its tables
        /// held across that call points at the discarded set.
        /// </summary>
        private DataSet m_dataSet;
        /// <summary>
        /// False until EnsureCache has filled the item collections below, and reset by every edit;
        /// the private constructor leaves it false, so a copy builds its own items on first use.
        /// </summary>
        private bool m_cacheValid;
        private Dictionary<string, AminoAcid> m_aminoAcids;
        private Dictionary<string, DNANucleotide> m_nucleotides;
        private Dictionary<string, Modification> m_modifications;
        private Dictionary<string, Link> m_links;
        private Dictionary<string, Reagent> m_reagents;
        private List<ModificationProfile> m_profiles;
        private List<ModificationCategory> m_categories;
        /// <summary>
        /// Parsed formulas keyed by exact trimmed text with ordinal comparison; it is never
        /// cleared, not even by CopyFrom, because a parse depends only on the text.
        /// </summary>
        private readonly Dictionary<string, Molecule> m_formulaCache = new Dictionary<string, Molecule>(StringComparer.Ordinal);
        #endregion

        #region Constructors
        /// <summary>
        /// Reads the preset dictionary file (FileNotFoundException when it is missing) and the
        /// user's custom file when there is one.
        /// </summary>
        public ChemDataDictionary()
        {
            // The schema must exist before ReadXml so that IgnoreSchema reads the file into these
            // typed, keyed tables; elements and columns the schema lacks are dropped.
            m_dataSet = CreateDataSet();
            string preset = PresetFilePath;
            if (!File.Exists(preset))
            {
                throw new FileNotFoundException("The chemistry data dictionary file is missing.", preset);
            }
            m_dataSet.ReadXml(preset, XmlReadMode.IgnoreSchema);
            string custom = CustomFilePath;
            if (File.Exists(custom))
            {
                // The custom file is read into its own set with the same schema, so Merge can copy
                // its rows by position and replace preset rows that share a key.
                DataSet customSet = CreateDataSet();
                customSet.ReadXml(custom, XmlReadMode.IgnoreSchema);
                Merge(customSet);
            }
            // ModAATable is derived, so it is rebuilt from the merged modifications rather than
            // taken from either file; AcceptChanges then marks every loaded row unchanged.
            UpdateModAATable();
            m_dataSet.AcceptChanges();
        }

        /// <summary>
        /// Used by CopyTo with a set that is already a copy; nothing is read from disk and the
        /// copied set already carries its ModAATable.
        /// </summary>
        private ChemDataDictionary(DataSet dataSet)
        {
            m_dataSet = dataSet;
        }
        #endregion

        #region Files
        /// <summary>The preset dictionary file, in the Configuration folder beside this library.</summary>
        public static string PresetFilePath
        {
            get { return Path.Combine(ConfigurationFolder, PresetFileName); }
        }

        /// <summary>The user's custom dictionary file, next to the preset one.</summary>
        public static string CustomFilePath
        {
            get { return Path.Combine(ConfigurationFolder, CustomFileName); }
        }

        private static string ConfigurationFolder
        {
            // Based on this library's Assembly.Location, so the files are found beside the binary
            // whatever the working directory is.
            get { return Path.Combine(Path.GetDirectoryName(typeof(ChemDataDictionary).Assembly.Location), "Configuration"); }
        }

        /// <summary>
        /// Writes only rows whose Type is Custom from the modification, link, reagent and profile
        /// tables, plus the members of those profiles and the category memberships of custom
        /// modifications. Preset rows and the other tables are left out, so the file the
        /// constructor reads back only adds or replaces items. The set comes from CreateDataSet so
        /// that Merge can read it back by column position.
        /// </summary>
        public void SaveCustomDataDictionary()
        {
            DataSet custom = CreateDataSet();
            HashSet<string> customMods = new HashSet<string>(StringComparer.Ordinal);
            foreach (DataRow row in CustomRows(ModificationTable))
            {
                custom.Tables[ModificationTable].ImportRow(row);
                customMods.Add((string)row["Name"]);
            }
            foreach (DataRow row in CustomRows(LinkTable))
            {
                custom.Tables[LinkTable].ImportRow(row);
            }
            foreach (DataRow row in CustomRows(ReagentTable))
            {
                custom.Tables[ReagentTable].ImportRow(row);
            }
            foreach (DataRow row in CustomRows(ModificationProfileTable))
            {
                custom.Tables[ModificationProfileTable].ImportRow(row);
                // The profile ID is quoted in the Select filter; the set is case sensitive, so
                // only exact ID text matches.
                foreach (DataRow member in m_dataSet.Tables[ModificationProfileModTable].Select(string.Format(CultureInfo.InvariantCulture, "ProfileID = '{0}'", row["ID"])))
                {
                    custom.Tables[ModificationProfileModTable].ImportRow(member);
                }
            }
            foreach (DataRow member in m_dataSet.Tables[ModificationCategoryModTable].Rows)
            {
                if (customMods.Contains((string)member["ModName"]))
                {
                    custom.Tables[ModificationCategoryModTable].ImportRow(member);
                }
            }
            // CreateDirectory does nothing when the folder exists; WriteXml then overwrites the
            // whole custom file.
            Directory.CreateDirectory(Path.GetDirectoryName(CustomFilePath));
            custom.WriteXml(CustomFilePath, XmlWriteMode.IgnoreSchema);
        }

        private IEnumerable<DataRow> CustomRows(string table)
        {
            // Uses ItemType rather than a text compare, so a Type written as "custom" in any
            // letter case also counts.
            return m_dataSet.Tables[table].Rows.Cast<DataRow>().Where(row => ItemType((string)row["Type"]) == E_ITEMTYPE.Custom);
        }

        /// <summary>Adds the rows of the other set, replacing those of the same key.</summary>
        private void Merge(DataSet other)
        {
            // Rows are copied by ItemArray position, which works because both sets come from
            // CreateDataSet with the same column order. LoadDataRow finds an existing row by
            // primary key and overwrites it, otherwise it adds the row.
            // PredictedModificationMaxLimitTable has no key, so its custom rows are appended after
            // the preset ones, and only the first row is ever read.
            foreach (DataTable table in other.Tables)
            {
                DataTable target = m_dataSet.Tables[table.TableName];
                foreach (DataRow row in table.Rows)
                {
                    target.LoadDataRow(row.ItemArray, false);
                }
            }
        }
        #endregion

        #region Schema
        private static DataSet CreateDataSet()
        {
            DataSet set = new DataSet("ChemDataDictionary");
            // Case-sensitive comparison keeps keys such as "m" and "M" distinct, and it applies to
            // Find and Select on every table.
            set.CaseSensitive = true;
            AddTable(set, AminoAcidTable, new[] { "SymbolSingleLetter" }, "Name", "SymbolSingleLetter", "SymbolThreeLetter", "ResFormula", "Type");
            AddTable(set, DNANucleotideTable, new[] { "Symbol" }, "Name", "Symbol", "Formula", "Type");
            AddTable(set, DNAMutationTable, new[] { "FromAA", "ToAA" }, "FromAA", "ToAA", "Type");
            // NGlycoConsensus and the int columns are added after AddTable, so they come last in
            // each row; every Rows.Add call and Merge depend on this column order.
            DataTable mods = AddTable(set, ModificationTable, new[] { "Name" }, "Name", "LossFormula", "GainFormula", "Specificity", "Type", "ConsensusRegex");
            mods.Columns.Add(new DataColumn("NGlycoConsensus", typeof(bool)) { AllowDBNull = false, DefaultValue = false });
            AddTable(set, ModAATable, new[] { "ModName", "AASymbolSingleLetter" }, "ModName", "AASymbolSingleLetter");
            AddTable(set, LinkTable, new[] { "Name" }, "Name", "LossFormula", "GainFormula", "Specificity", "Type");
            AddTable(set, ReagentTable, new[] { "Name" }, "Name", "CleaveRule", "NGainFormula", "CGainFormula", "NLossFormula", "CLossFormula", "Type");
            AddTable(set, ModificationProfileTable, new[] { "ID" }, "ID", "Name", "Type");
            AddTable(set, ModificationProfileModTable, new[] { "ProfileID", "ModName" }, "ProfileID", "ModName");
            DataTable categories = AddTable(set, ModificationCategoryTable, new[] { "Name" }, "Name");
            categories.Columns.Add(new DataColumn("DisplayOrder", typeof(int)) { AllowDBNull = false, DefaultValue = 0 });
            AddTable(set, ModificationCategoryModTable, new[] { "CategoryName", "ModName" }, "CategoryName", "ModName");
            DataTable intact = AddTable(set, IntactProteinModificationTable, new[] { "ModName" }, "ModName");
            intact.Columns.Add(new DataColumn("MaxLimit", typeof(int)) { AllowDBNull = false, DefaultValue = 0 });
            // No key, so Merge never replaces a row here; GetPredictedModificationMaxLimit reads
            // only the row at position 0.
            DataTable limits = AddTable(set, PredictedModificationMaxLimitTable, null);
            limits.Columns.Add(new DataColumn("ProteinMaxLimit", typeof(int)) { AllowDBNull = false, DefaultValue = 0 });
            limits.Columns.Add(new DataColumn("ProteinDigestMaxLimit", typeof(int)) { AllowDBNull = false, DefaultValue = 0 });
            return set;
        }

        /// <summary>A table of string columns (empty by default, "Preset" for Type) keyed by the given ones.</summary>
        private static DataTable AddTable(DataSet set, string name, string[] key, params string[] columns)
        {
            DataTable table = set.Tables.Add(name);
            foreach (string column in columns)
            {
                // AllowDBNull false with a default lets a row read from XML leave out a column: it
                // gets an empty string, or Preset for Type.
                table.Columns.Add(new DataColumn(column, typeof(string)) { AllowDBNull = false, DefaultValue = column == "Type" ? PresetType : string.Empty });
            }
            if (key != null)
            {
                table.PrimaryKey = key.Select(column => table.Columns[column]).ToArray();
            }
            return table;
        }

        /// <summary>
        /// The two exact texts are checked first. Anything else goes to a case-insensitive
        /// Enum.TryParse, which also accepts other member names and numeric text; unknown text maps
        /// to E_ITEMTYPE_UNKNOWN instead of throwing.
        /// </summary>
        private static E_ITEMTYPE ItemType(string text)
        {
            if (text == PresetType)
            {
                return E_ITEMTYPE.Preset;
            }
            if (text == CustomType)
            {
                return E_ITEMTYPE.Custom;
            }
            E_ITEMTYPE type;
            return Enum.TryParse(text, true, out type) ? type : E_ITEMTYPE.E_ITEMTYPE_UNKNOWN;
        }

        /// <summary>
        /// Inverse of ItemType for the two known kinds; any other value is written as its enum
        /// name, which ItemType parses back.
        /// </summary>
        private static string ItemTypeText(E_ITEMTYPE type)
        {
            switch (type)
            {
                case E_ITEMTYPE.Preset:
                    return PresetType;
                case E_ITEMTYPE.Custom:
                    return CustomType;
                default:
                    return type.ToString();
            }
        }

        /// <summary>ModAATable lists one row per modification and residue of its specificity.</summary>
        private void UpdateModAATable()
        {
            // Rebuilt in full from the specificity strings, so "STY" gives rows for S, T and Y.
            // Distinct is needed because the key is ModName plus AASymbolSingleLetter, and a
            // specificity such as "KK" would otherwise add a duplicate row and throw. An empty
            // specificity adds no rows.
            DataTable modAA = m_dataSet.Tables[ModAATable];
            modAA.Clear();
            foreach (DataRow row in m_dataSet.Tables[ModificationTable].Rows)
            {
                foreach (char site in ((string)row["Specificity"]).Distinct())
                {
                    modAA.Rows.Add((string)row["Name"], site.ToString());
                }
            }
        }

        /// <summary>
        /// Every edit that touches ModificationTable or a membership table must end here, so that
        /// ModAATable and the cached items match the rows again.
        /// </summary>
        private void Changed()
        {
            UpdateModAATable();
            m_cacheValid = false;
        }
        #endregion

        #region Items
        /// <summary>
        /// Rebuilds every item collection at once from the current rows; the primary keys keep
        /// names and symbols unique, so the indexer assignments below only ever add.
        /// </summary>
        private void EnsureCache()
        {
            if (m_cacheValid)
            {
                return;
            }
            m_aminoAcids = new Dictionary<string, AminoAcid>(StringComparer.Ordinal);
            foreach (DataRow row in m_dataSet.Tables[AminoAcidTable].Rows)
            {
                m_aminoAcids[(string)row["SymbolSingleLetter"]] = new AminoAcid((string)row["Name"], (string)row["SymbolSingleLetter"],
                    (string)row["SymbolThreeLetter"], (string)row["ResFormula"], ItemType((string)row["Type"]));
            }
            m_nucleotides = new Dictionary<string, DNANucleotide>(StringComparer.Ordinal);
            foreach (DataRow row in m_dataSet.Tables[DNANucleotideTable].Rows)
            {
                m_nucleotides[(string)row["Symbol"]] = new DNANucleotide((string)row["Name"], (string)row["Symbol"], (string)row["Formula"], ItemType((string)row["Type"]));
            }
            m_modifications = new Dictionary<string, Modification>(StringComparer.Ordinal);
            foreach (DataRow row in m_dataSet.Tables[ModificationTable].Rows)
            {
                double mono, avg, apex;
                // Each mass is gain minus loss; the success flag is not checked, so a formula that
                // fails to parse yields a modification whose delta masses are zero.
                ComputeDeltaMass((string)row["LossFormula"], (string)row["GainFormula"], out mono, out avg, out apex);
                m_modifications[(string)row["Name"]] = new Modification((string)row["Name"], (string)row["LossFormula"], (string)row["GainFormula"],
                    (string)row["Specificity"], mono, avg, ItemType((string)row["Type"]), (bool)row["NGlycoConsensus"], (string)row["ConsensusRegex"]);
            }
            m_links = new Dictionary<string, Link>(StringComparer.Ordinal);
            foreach (DataRow row in m_dataSet.Tables[LinkTable].Rows)
            {
                double mono, avg, apex;
                ComputeDeltaMass((string)row["LossFormula"], (string)row["GainFormula"], out mono, out avg, out apex);
                m_links[(string)row["Name"]] = new Link((string)row["Name"], (string)row["LossFormula"], (string)row["GainFormula"],
                    (string)row["Specificity"], mono, avg, ItemType((string)row["Type"]));
            }
            m_reagents = new Dictionary<string, Reagent>(StringComparer.Ordinal);
            foreach (DataRow row in m_dataSet.Tables[ReagentTable].Rows)
            {
                m_reagents[(string)row["Name"]] = new Reagent((string)row["Name"], (string)row["CleaveRule"], (string)row["NGainFormula"],
                    (string)row["CGainFormula"], (string)row["NLossFormula"], (string)row["CLossFormula"], ItemType((string)row["Type"]));
            }
            m_profiles = new List<ModificationProfile>();
            foreach (DataRow row in m_dataSet.Tables[ModificationProfileTable].Rows)
            {
                string id = (string)row["ID"];
                // new Guid throws FormatException for ID text that is not a GUID, and that stops
                // the whole cache build.
                m_profiles.Add(new ModificationProfile(new Guid(id), (string)row["Name"], Members(ModificationProfileModTable, "ProfileID", id), ItemType((string)row["Type"])));
            }
            m_categories = new List<ModificationCategory>();
            foreach (DataRow row in m_dataSet.Tables[ModificationCategoryTable].Rows)
            {
                string name = (string)row["Name"];
                // Members come from the membership table, so a category may list names that have
                // no row in ModificationTable.
                m_categories.Add(new ModificationCategory(name, (int)row["DisplayOrder"], Members(ModificationCategoryModTable, "CategoryName", name)));
            }
            m_cacheValid = true;
        }

        private string[] Members(string table, string keyColumn, string key)
        {
            // Linear scan with an exact string match on the key column; returns an empty array
            // when nothing matches.
            return m_dataSet.Tables[table].Rows.Cast<DataRow>().Where(row => (string)row[keyColumn] == key).Select(row => (string)row["ModName"]).ToArray();
        }

        public DataSet GetDataDictionary()
        {
            // The live set, not a copy. Rows edited through it bypass Changed, so the cached items
            // and ModAATable keep their old contents until the next edit made through this class.
            return m_dataSet;
        }

        public IAminoAcid GetAminoAcid(string symbol)
        {
            EnsureCache();
            AminoAcid aminoAcid;
            // A null symbol returns null instead of reaching the dictionary, which would throw;
            // lookups are ordinal and case sensitive.
            return symbol != null && m_aminoAcids.TryGetValue(symbol, out aminoAcid) ? aminoAcid : null;
        }

        public IAminoAcid[] GetAllAminoAcid()
        {
            // The same cached items with the "^" and "$" terminus rows removed.
            return GetAllAminoAcidNCTerm().Where(aa => !IsTerminus(aa.AminoAcidSingleLetterSymbol)).ToArray();
        }

        public IAminoAcid[] GetAllAminoAcidNCTerm()
        {
            EnsureCache();
            return m_aminoAcids.Values.ToArray<IAminoAcid>();
        }

        public IDNANucleotide GetDNANucleotide(string symbol)
        {
            EnsureCache();
            DNANucleotide nucleotide;
            return symbol != null && m_nucleotides.TryGetValue(symbol, out nucleotide) ? nucleotide : null;
        }

        public IDNANucleotide[] GetAllDNANucleotideNoNCTerm()
        {
            EnsureCache();
            return m_nucleotides.Values.Where(n => !IsTerminus(n.DNANucleotideSymbol)).ToArray<IDNANucleotide>();
        }

        private static bool IsTerminus(string symbol)
        {
            return symbol == NTerminusSymbol || symbol == CTerminusSymbol;
        }

        public IDNAPointMutation[] GetAllDNAMutation()
        {
            // Built from the table on each call, not from the cache, so it always shows the
            // current rows.
            return m_dataSet.Tables[DNAMutationTable].Rows.Cast<DataRow>()
                .Select(row => (IDNAPointMutation)new DNAPointMutation((string)row["FromAA"], (string)row["ToAA"], ItemType((string)row["Type"]))).ToArray();
        }

        public IModification GetModification(string name)
        {
            EnsureCache();
            Modification modification;
            return name != null && m_modifications.TryGetValue(name, out modification) ? modification : null;
        }

        public IModification[] GetAllModification()
        {
            EnsureCache();
            return m_modifications.Values.ToArray<IModification>();
        }

        public IEnumerable<IModification> GetAllUncategorizedModifications()
        {
            // A modification counts as categorized when any membership row names it, even when
            // that category has no row of its own.
            HashSet<string> categorized = new HashSet<string>(m_dataSet.Tables[ModificationCategoryModTable].Rows.Cast<DataRow>().Select(row => (string)row["ModName"]), StringComparer.Ordinal);
            return GetAllModification().Where(mod => !categorized.Contains(mod.ModificationName)).ToArray();
        }

        public string[] GetModsOfAA(string symbol)
        {
            // Reads the derived ModAATable, so the result is current only once Changed has run
            // after the last modification edit.
            return m_dataSet.Tables[ModAATable].Rows.Cast<DataRow>().Where(row => (string)row["AASymbolSingleLetter"] == symbol)
                .Select(row => (string)row["ModName"]).ToArray();
        }

        public void AddModification(IModification modification)
        {
            CheckNew(ModificationTable, modification.ModificationName);
            // Values follow the column order of CreateDataSet: Name, LossFormula, GainFormula,
            // Specificity, Type, ConsensusRegex, NGlycoConsensus. A null specificity or regex is
            // stored as empty text because those columns refuse DBNull.
            m_dataSet.Tables[ModificationTable].Rows.Add(modification.ModificationName, modification.ModificationLossFormula, modification.ModificationGainFormula,
                modification.ModificationSpecificity ?? string.Empty, ItemTypeText(modification.ModificationType), modification.ConsensusSequenceRegularExpression ?? string.Empty,
                modification.ModificationNGlycoConsensus);
            Changed();
        }

        public void ModifyModification(string name, IModification modification)
        {
            // Removing and then adding lets the name change; Rename then points profile and
            // category memberships at the new name. Rename runs after the Changed call inside
            // AddModification, so it drops the cache again itself.
            RemoveRow(ModificationTable, name);
            AddModification(modification);
            Rename(ModificationProfileModTable, name, modification.ModificationName);
            Rename(ModificationCategoryModTable, name, modification.ModificationName);
        }

        public void DeleteModification(string name)
        {
            RemoveRow(ModificationTable, name);
            // Memberships are removed as well, so no profile or category keeps naming a
            // modification that is gone.
            RemoveMembers(ModificationProfileModTable, "ModName", name);
            RemoveMembers(ModificationCategoryModTable, "ModName", name);
            Changed();
        }

        public ILink GetLink(string name)
        {
            EnsureCache();
            Link link;
            return name != null && m_links.TryGetValue(name, out link) ? link : null;
        }

        public ILink[] GetAllLink()
        {
            EnsureCache();
            return m_links.Values.ToArray<ILink>();
        }

        public void AddLink(ILink link)
        {
            CheckNew(LinkTable, link.LinkName);
            m_dataSet.Tables[LinkTable].Rows.Add(link.LinkName, link.LinkLossFormula, link.LinkGainFormula, link.LinkSpecificity ?? string.Empty, ItemTypeText(link.LinkType));
            Changed();
        }

        public void ModifyLink(string name, ILink link)
        {
            // Links have no membership tables, so a rename needs only removal and re-adding;
            // AddLink calls Changed.
            RemoveRow(LinkTable, name);
            AddLink(link);
        }

        public void DeleteLink(string name)
        {
            RemoveRow(LinkTable, name);
            Changed();
        }

        public IReagent GetReagent(string name)
        {
            EnsureCache();
            Reagent reagent;
            return name != null && m_reagents.TryGetValue(name, out reagent) ? reagent : null;
        }

        public IReagent[] GetAllReagent()
        {
            EnsureCache();
            return m_reagents.Values.ToArray<IReagent>();
        }

        public void AddReagent(IReagent reagent)
        {
            CheckNew(ReagentTable, reagent.ReagentName);
            m_dataSet.Tables[ReagentTable].Rows.Add(reagent.ReagentName, reagent.ReagentCleavageRule, reagent.ReagentNGainFormula, reagent.ReagentCGainFormula,
                reagent.ReagentNLossFormula, reagent.ReagentCLossFormula, ItemTypeText(reagent.ReagentType));
            Changed();
        }

        public void ModifyReagent(string name, IReagent reagent)
        {
            RemoveRow(ReagentTable, name);
            AddReagent(reagent);
        }

        public void DeleteReagent(string name)
        {
            RemoveRow(ReagentTable, name);
            Changed();
        }

        public IModificationProfile GetModificationProfile(Guid id)
        {
            EnsureCache();
            // Linear search over the cached profiles; returns null when no ID matches.
            return m_profiles.FirstOrDefault(profile => profile.ModificationProfileID == id);
        }

        public IModificationProfile GetModificationProfile(string name)
        {
            EnsureCache();
            // Profile names are not a key, so when two profiles share a name the first in table
            // order is returned.
            return m_profiles.FirstOrDefault(profile => profile.ModificationProfileName == name);
        }

        public IModificationProfile[] GetAllModificationProfiles()
        {
            EnsureCache();
            return m_profiles.ToArray<IModificationProfile>();
        }

        public void AddModificationProfile(IModificationProfile profile)
        {
            // Profiles are keyed by the GUID's default text form, the same form EnsureCache parses
            // back with new Guid.
            string id = profile.ModificationProfileID.ToString();
            CheckNew(ModificationProfileTable, id);
            m_dataSet.Tables[ModificationProfileTable].Rows.Add(id, profile.ModificationProfileName, ItemTypeText(profile.ModificationProfileType));
            AddMembers(ModificationProfileModTable, id, profile.ModificationNames);
            Changed();
        }

        public void ModifyModificationProfile(IModificationProfile profile)
        {
            // Deleting first removes the row and its whole member list, so CheckNew in
            // AddModificationProfile cannot fire for the same ID.
            DeleteModificationProfile(profile.ModificationProfileID);
            AddModificationProfile(profile);
        }

        public void DeleteModificationProfile(Guid id)
        {
            RemoveRow(ModificationProfileTable, id.ToString());
            RemoveMembers(ModificationProfileModTable, "ProfileID", id.ToString());
            Changed();
        }

        public IModificationCategory GetModificationCategory(string name)
        {
            EnsureCache();
            return m_categories.FirstOrDefault(category => category.ModificationCategoryName == name);
        }

        public IModificationCategory[] GetAllModificationCategories()
        {
            EnsureCache();
            return m_categories.ToArray<IModificationCategory>();
        }

        public void ModifyModificationCategory(IModificationCategory category)
        {
            // Replaces the category row and all its members. A category that is not yet present is
            // created, because RemoveRow and RemoveMembers do nothing when nothing matches.
            string name = category.ModificationCategoryName;
            RemoveRow(ModificationCategoryTable, name);
            RemoveMembers(ModificationCategoryModTable, "CategoryName", name);
            m_dataSet.Tables[ModificationCategoryTable].Rows.Add(name, category.DisplayOrder);
            AddMembers(ModificationCategoryModTable, name, category.ModificationNames);
            Changed();
        }

        public IEnumerable<string> GetAllCategoriesForModification(string modificationName)
        {
            // Read from the table, so names changed by ModifyModification show here at once.
            return m_dataSet.Tables[ModificationCategoryModTable].Rows.Cast<DataRow>().Where(row => (string)row["ModName"] == modificationName)
                .Select(row => (string)row["CategoryName"]).ToArray();
        }

        public void UncategorizeModification(string modificationName)
        {
            RemoveMembers(ModificationCategoryModTable, "ModName", modificationName);
            Changed();
        }

        public IIntactProteinModification[] GetAllIntactProteinModification()
        {
            // Read directly from the table on each call rather than from the cache.
            return m_dataSet.Tables[IntactProteinModificationTable].Rows.Cast<DataRow>()
                .Select(row => (IIntactProteinModification)new IntactProteinModification((string)row["ModName"], (int)row["MaxLimit"])).ToArray();
        }

        public string[] GetAllSampleArtifacts()
        {
            // Reads membership rows only, so the list holds the names filed under that category
            // whether or not each modification still has a row.
            return Members(ModificationCategoryModTable, "CategoryName", SampleArtifactsCategory);
        }

        public string[] GetAllFmoc()
        {
            return Members(ModificationCategoryModTable, "CategoryName", FmocCategory);
        }

        public string[] GetAllTboc()
        {
            return Members(ModificationCategoryModTable, "CategoryName", TbocCategory);
        }

        public IPredictedModificationMaxLimit GetPredictedModificationMaxLimit()
        {
            DataRowCollection rows = m_dataSet.Tables[PredictedModificationMaxLimitTable].Rows;
            // Only the first row is used; with no row the parameterless
            // PredictedModificationMaxLimit is returned.
            return rows.Count == 0 ? new PredictedModificationMaxLimit()
                : new PredictedModificationMaxLimit((int)rows[0]["ProteinMaxLimit"], (int)rows[0]["ProteinDigestMaxLimit"]);
        }

        /// <summary>The variable modification of an oligonucleotide chain's 5' end.</summary>
        public IModification GetVarModForOligoNTerm()
        {
            return GetModification(OligoNTermVariableModification);
        }

        /// <summary>The mass tests an oligonucleotide is matched with.</summary>
        public E_MATCH_MASS_SETS[] GetMatchSetsForOligoNucleotide()
        {
            // A new array on every call, so a caller may change it without affecting later calls.
            return new E_MATCH_MASS_SETS[] { E_MATCH_MASS_SETS.MatchIntactOligo, E_MATCH_MASS_SETS.MatchOligoTruncations };
        }

        private void CheckNew(string table, string key)
        {
            // Find uses the table's single-column primary key with case-sensitive comparison;
            // duplicates get an ArgumentException before any row is added.
            if (m_dataSet.Tables[table].Rows.Find(key) != null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "The chemistry data dictionary already holds '{0}'.", key));
            }
        }

        private void RemoveRow(string table, string key)
        {
            // A missing key is ignored, so callers may remove without checking first.
            DataRow row = m_dataSet.Tables[table].Rows.Find(key);
            if (row != null)
            {
                m_dataSet.Tables[table].Rows.Remove(row);
            }
        }

        private void RemoveMembers(string table, string column, string value)
        {
            DataTable members = m_dataSet.Tables[table];
            // ToArray takes all matches before any removal, because removing rows while
            // enumerating the collection would throw.
            foreach (DataRow row in members.Rows.Cast<DataRow>().Where(r => (string)r[column] == value).ToArray())
            {
                members.Rows.Remove(row);
            }
        }

        private void AddMembers(string table, string key, IEnumerable<string> modNames)
        {
            DataTable members = m_dataSet.Tables[table];
            // Distinct keeps repeated names in the input from breaking the two-column key of the
            // member table; a null list adds nothing.
            foreach (string modName in (modNames ?? new string[0]).Distinct())
            {
                members.Rows.Add(key, modName);
            }
        }

        private void Rename(string table, string oldName, string newName)
        {
            // An unchanged name needs nothing. Otherwise every membership row is repointed, and
            // the cache is dropped because the items built from these rows still hold the old
            // name.
            if (oldName == newName)
            {
                return;
            }
            foreach (DataRow row in m_dataSet.Tables[table].Rows.Cast<DataRow>().Where(r => (string)r["ModName"] == oldName).ToArray())
            {
                row["ModName"] = newName;
            }
            m_cacheValid = false;
        }
        #endregion

        #region Masses and formulas
        private Molecule ParseFormula(string formula)
        {
            Molecule molecule;
            // Molecule.Parse may throw ArgumentException; nothing is cached then, and the public
            // callers catch it.
            if (!m_formulaCache.TryGetValue(formula, out molecule))
            {
                molecule = Molecule.Parse(formula);
                m_formulaCache[formula] = molecule;
            }
            return molecule;
        }

        public bool GetFormulaMass(string formula, out double monoisotopicMass, out double averageMass, out double mostAbundantMass)
        {
            // Outputs are zeroed first so every return path leaves them set. A null or blank
            // formula is a valid empty formula with zero mass and returns true; only a parse
            // failure returns false.
            monoisotopicMass = averageMass = mostAbundantMass = 0;
            if (formula == null || formula.Trim().Length == 0)
            {
                return true;
            }
            try
            {
                Molecule molecule = ParseFormula(formula.Trim());
                monoisotopicMass = molecule.MonoisotopicMass;
                averageMass = molecule.AverageMass;
                mostAbundantMass = molecule.MonoisotopicMass;
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public bool ComputeDeltaMass(string lossFormula, string gainFormula, out double monoisotopicMass, out double averageMass, out double mostAbundantMass)
        {
            double lossMono, lossAvg, lossApex, gainMono, gainAvg, gainApex;
            // The non-short-circuit & evaluates both formulas, so both sets of outputs are filled.
            // Example: loss "H2O" with an empty gain gives 0 minus the masses of H2O, a negative
            // delta. If either formula fails to parse, all three results are 0 and false is
            // returned.
            bool ok = GetFormulaMass(lossFormula, out lossMono, out lossAvg, out lossApex) & GetFormulaMass(gainFormula, out gainMono, out gainAvg, out gainApex);
            monoisotopicMass = ok ? gainMono - lossMono : 0;
            averageMass = ok ? gainAvg - lossAvg : 0;
            mostAbundantMass = ok ? gainApex - lossApex : 0;
            return ok;
        }

        /// <summary>
        /// Sums the residue formulas of every sequence into one Hill-order formula. Null or empty
        /// sequences and whitespace inside a sequence are skipped, and an unknown symbol returns
        /// false with the formula left empty. With includeTermini the "^" and "$" formulas are
        /// added once per sequence, so two chains get two sets of termini.
        /// </summary>
        public bool GetSequenceFormula(SequenceType sequenceType, string[] sequences, bool includeTermini, out string formula)
        {
            formula = string.Empty;
            Molecule sum = new Molecule();
            Func<string, string> residueFormula;
            if (sequenceType == SequenceType.OLIGONUCLEOTIDE)
            {
                // Oligonucleotides look residues up in the nucleotide table and every other
                // sequence type in the amino acid table; either lookup gives null for an unknown
                // symbol.
                residueFormula = symbol => { IDNANucleotide n = GetDNANucleotide(symbol); return n == null ? null : n.DNANucleotideFormula; };
            }
            else
            {
                residueFormula = symbol => { IAminoAcid aa = GetAminoAcid(symbol); return aa == null ? null : aa.AminoAcidFormula; };
            }
            try
            {
                foreach (string sequence in sequences ?? new string[0])
                {
                    if (string.IsNullOrEmpty(sequence))
                    {
                        continue;
                    }
                    foreach (char residue in sequence)
                    {
                        if (char.IsWhiteSpace(residue))
                        {
                            continue;
                        }
                        string residueText = residueFormula(residue.ToString());
                        if (residueText == null)
                        {
                            return false;
                        }
                        // An empty residue formula is a known symbol that adds nothing.
                        if (residueText.Length > 0)
                        {
                            sum.Add(ParseFormula(residueText), 1);
                        }
                    }
                    if (includeTermini)
                    {
                        foreach (string terminus in new[] { NTerminusSymbol, CTerminusSymbol })
                        {
                            string terminusText = residueFormula(terminus);
                            if (!string.IsNullOrEmpty(terminusText))
                            {
                                sum.Add(ParseFormula(terminusText), 1);
                            }
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
            // No input, or only empty formulas, gives an empty string rather than a Hill formula
            // of nothing.
            formula = sum.IsEmpty ? string.Empty : sum.HillFormula;
            return true;
        }

        /// <summary>
        /// Scans the text token by token without building a molecule and records each bad token
        /// with its start index. Digits and whitespace are skipped anywhere. It returns true only
        /// when no token is bad and the text is not blank, so an empty formula fails here although
        /// GetFormulaMass accepts it.
        /// </summary>
        public bool ValidateParseFormula(string formula, out string[] invalidElements, out int[] invalidElementIndexes)
        {
            List<string> invalid = new List<string>();
            List<int> indexes = new List<int>();
            string text = formula ?? string.Empty;
            int pos = 0;
            while (pos < text.Length)
            {
                char c = text[pos];
                if (char.IsWhiteSpace(c) || char.IsDigit(c))
                {
                    pos++;
                    continue;
                }
                int start = pos;
                string symbol = null;
                // A bracket holds leading digits and then a symbol, as in "[13C]". It is bad when
                // the symbol is unknown, when nothing follows the digits ("[13]"), or when there
                // are no digits ("[C]"). An unclosed bracket takes the rest of the text as one
                // token.
                if (c == '[')
                {
                    int close = text.IndexOf(']', pos);
                    string inner = close < 0 ? text.Substring(pos + 1) : text.Substring(pos + 1, close - pos - 1);
                    symbol = inner.TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
                    pos = close < 0 ? text.Length : close + 1;
                    if (symbol.Length == 0 || ElementTable.Find(symbol) == null || symbol.Length == inner.Length)
                    {
                        invalid.Add(text.Substring(start, pos - start));
                        indexes.Add(start);
                    }
                    continue;
                }
                if (char.IsUpper(c))
                {
                    // A two-letter symbol is tried before a single letter, so an uppercase letter
                    // followed by a lowercase one is looked up as a pair first; "D" is accepted as
                    // one letter even when the element table has no such entry.
                    if (pos + 1 < text.Length && char.IsLower(text[pos + 1]) && ElementTable.Find(text.Substring(pos, 2)) != null)
                    {
                        symbol = text.Substring(pos, 2);
                    }
                    else if (ElementTable.Find(c.ToString()) != null || c == 'D')
                    {
                        symbol = c.ToString();
                    }
                }
                if (symbol == null)
                {
                    // A bad token runs over the lowercase letters that follow it, so text starting
                    // with "ab" reports "ab" once at index 0.
                    int end = pos + 1;
                    while (end < text.Length && char.IsLower(text[end]))
                    {
                        end++;
                    }
                    invalid.Add(text.Substring(pos, end - pos));
                    indexes.Add(pos);
                    pos = end;
                }
                else
                {
                    pos += symbol.Length;
                }
            }
            invalidElements = invalid.ToArray();
            invalidElementIndexes = indexes.ToArray();
            return invalid.Count == 0 && text.Trim().Length > 0;
        }

        public void GetElementCountsList(string formula, out SortedList elementCounts)
        {
            // Keys are bare element symbols, or "[number symbol]" in the bracket form when the
            // atom's first number is not zero, so the keys read like formula text; values are int
            // counts. A null or blank formula gives an empty list, and an unparsable one throws
            // ArgumentException from the parser.
            elementCounts = new SortedList(StringComparer.Ordinal);
            if (formula == null || formula.Trim().Length == 0)
            {
                return;
            }
            foreach (KeyValuePair<ElementData, KeyValuePair<int, int>> atom in ParseFormula(formula.Trim()).Atoms)
            {
                string key = atom.Value.Key == 0 ? atom.Key.Symbol
                    : string.Format(CultureInfo.InvariantCulture, "[{0}{1}]", atom.Value.Key, atom.Key.Symbol);
                elementCounts[key] = atom.Value.Value;
            }
        }

        public void AddElementCountsList(ref SortedList elementCounts, SortedList addedCounts)
        {
            AddCounts(ref elementCounts, addedCounts, 1);
        }

        public void SubtractElementCountsList(ref SortedList elementCounts, SortedList subtractedCounts)
        {
            AddCounts(ref elementCounts, subtractedCounts, -1);
        }

        private static void AddCounts(ref SortedList elementCounts, SortedList other, int sign)
        {
            // A null target is replaced by a new ordinal list, so callers can start from nothing.
            if (elementCounts == null)
            {
                elementCounts = new SortedList(StringComparer.Ordinal);
            }
            if (other == null)
            {
                return;
            }
            foreach (DictionaryEntry entry in other)
            {
                int held = elementCounts.ContainsKey(entry.Key) ? (int)elementCounts[entry.Key] : 0;
                int now = held + sign * (int)entry.Value;
                // Entries that reach zero are removed: {C:2, H:6} minus {H:6} leaves {C:2}.
                // Negative counts stay, and every value must be a boxed int, as
                // GetElementCountsList makes them.
                if (now == 0)
                {
                    elementCounts.Remove(entry.Key);
                }
                else
                {
                    elementCounts[entry.Key] = now;
                }
            }
        }
        #endregion

        #region Copies
        public void CopyTo(ref IChemDataDictionary target)
        {
            // A null target gets a new dictionary over a deep copy of the set, so later edits on
            // either side stay apart; an existing target copies from this one instead.
            if (target == null)
            {
                target = new ChemDataDictionary(m_dataSet.Copy());
            }
            else
            {
                target.CopyFrom(this);
            }
        }

        public void CopyFrom(IChemDataDictionary source)
        {
            // Copying from itself is skipped. Otherwise the source's set is deep copied, so the
            // source keeps its own rows; the cache is dropped and rebuilt on the next read, while
            // the formula cache stays valid because it depends only on formula text.
            if (!ReferenceEquals(source, this))
            {
                m_dataSet = source.GetDataDictionary().Copy();
                m_cacheValid = false;
            }
        }
        #endregion
    }
}
