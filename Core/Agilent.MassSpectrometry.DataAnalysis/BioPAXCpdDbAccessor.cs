/*
 * Reads a BioPAX level 2 OWL/XML file of small molecules and serves it as a compound database
 * through a single-table DataSet. OpenDatabase loads the XML and registers the namespace prefixes
 * that every later XPath query relies on. GetAllDBEntries walks each bp:smallMolecule element
 * through GetMoleculeList, which takes the formula from the structure data and CAS or KEGG numbers
 * from the cross-references, and then copies those values into rows whose columns come from a
 * static attribute dictionary shared by all instances. The formula, mass and mass-and-time
 * searches each rebuild that full table and then delete non-matching rows in place. Attribute
 * metadata queries are forwarded to the same dictionary.
 */
#region Namespaces

using System;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

#endregion Namespaces

namespace Agilent.MassSpectrometry.DataAnalysis
    {
    /// <summary>
    /// This DB acessor implementation reads BioPax-formatted files (.owl).
    /// </summary>
    public class BioPAXCpdDbAccessor : DisposableBase, ICpdDbAccessor, IResultAttributeDefinitions, ICloneable
        {
        /// <summary>
        /// Name of the one table in every DataSet built here; the search methods use it to find
        /// that table again.
        /// </summary>
        const string TABLE_NAME = "SearchResults";

        /// <summary>
        /// Static, so the first constructed instance builds it and every later instance reuses the
        /// same definitions.
        /// </summary>
        static AttributeDefinitions m_attrDict;
        /// <summary>
        /// Null means no usable file is loaded; CheckForOpenFile tests this, and a failed
        /// OpenDatabase resets it to null.
        /// </summary>
        XmlDocument m_xmlDoc;
        /// <summary>
        /// Holds the rdf, bp, owl and cpath prefixes; every SelectNodes and SelectSingleNode call
        /// passes it so prefixed XPath can resolve.
        /// </summary>
        XmlNamespaceManager m_xmlNSMgr;

        /// <summary>
        /// Set only after the XML has loaded, so it can keep the path even when a later step of
        /// OpenDatabase fails.
        /// </summary>
        string m_dbName; // File path
        string m_dbVersion;


        public BioPAXCpdDbAccessor ()
            {
            // Makes sure the shared attribute dictionary exists before any column or metadata
            // query needs it.
            InitializeAttributeDefinitions();
            }


        static void InitializeAttributeDefinitions ()
            {
            // Returns early when an earlier instance has already built the dictionary, so the
            // attributes are added only once.
            if (m_attrDict != null)
                return;

            m_attrDict = new AttributeDefinitions("CsvCpdDbAccessor");

            // The Type argument is what later decides each DataTable column type; CompoundId
            // becomes an int column while its DataValueType is String.
            m_attrDict.Add(ResultAttribute.CompoundId, typeof (int), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.EXACT_MASS, typeof (double), DataValueType.Float64, false, false);
            m_attrDict.Add(ResultAttribute.PROTEIN_NAME, typeof (string) /*string*/, DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.FORMULA, typeof (string), DataValueType.String, false, false);
            // The RT column is created as double from typeof(double), even though the value type
            // listed here is Float32.
            m_attrDict.Add(ResultAttribute.RT, typeof (double), DataValueType.Float32, false, false);
            m_attrDict.Add(ResultAttribute.NOTES, typeof (string), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.CAS_ID, typeof (string), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.KEGG_ID, typeof (string), DataValueType.String, false, false);

            // These attributes get columns, but GetMoleculeList never sets them, so their cells
            // depend only on CsvRowData's defaults.
            m_attrDict.Add(ResultAttribute.LipidId, typeof (string), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.HMP_ID, typeof (string), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.Structure, typeof (string), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.Location, typeof (string), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.Sequence, typeof (string), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.Modification, typeof (string), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.Link, typeof (string), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.DigestEnzyme, typeof (string), DataValueType.String, false, false);
            m_attrDict.Add(ResultAttribute.Predicted_Modification, typeof (string), DataValueType.String, false, false);
            }


        /// <summary>
        /// Used as a Regex MatchEvaluator: each run of capital letters is lowercased and
        /// title-cased, so "CL" becomes "Cl" while a single "C" or "O" stays as it is.
        /// </summary>
        static string SentenceCaseFormula (Match m)
            {
            TextInfo textInfo = System.Globalization.CultureInfo.InvariantCulture.TextInfo;
            return textInfo.ToTitleCase(m.Groups["formula"].Value.ToLowerInvariant());
            }


        #region ICpdDbAccessor Members
        string ICpdDbAccessor.DatabaseName
            {
            get { return m_dbName; }
            }


        string ICpdDbAccessor.DatabaseVersion
            {
            get { return m_dbVersion; }
            }

        #endregion

        #region Utility methods
        /// <summary>
        /// Builds the empty table that GetAllDBEntries fills, with one nullable column for each
        /// attribute in the shared dictionary.
        /// </summary>
        static DataSet CreateEmptyDataSet ()
            {
            // Start from an empty DataSet(), which has none of the columns that our attribute dictionary has.
            var ds = new DataSet();
            // Uses the current UI culture for both the DataSet and the table.
            ds.Locale = System.Globalization.CultureInfo.CurrentUICulture;

            var dt = new DataTable(TABLE_NAME);
            dt.Locale = System.Globalization.CultureInfo.CurrentUICulture;
            ds.Tables.Add(dt);

            // For each supported attribute in the xml, add a column to the data table - which gets a column
            // for each supported attribute. A dataset will have a single table.
            foreach (var kv in m_attrDict.Dictionary)
                {
                var attribute = kv.Key;
                var attributeInfo = kv.Value;
                // The column type comes from the Type registered in
                // InitializeAttributeDefinitions.
                Type type = attributeInfo.Type;

                // Treat unrecognized types as being string types.
                if (type != typeof (int) && type != typeof (long) && type != typeof (double) && type != typeof (bool)) // Not L10N
                    type = typeof (string);

                // Otherwise, simply set the column type in the data table.
                var column = new DataColumn(attribute.ToString(), type);
                // Nullable, because GetAllDBEntries leaves a cell as DBNull whenever the source
                // value is null, empty or NaN.
                column.AllowDBNull = true;
                dt.Columns.Add(column);
                }
            return ds;
            }
        #endregion

        #region Public methods
        /// <summary>
        /// Throws InvalidOperationException if the object has been disposed or no file is loaded;
        /// otherwise it builds one row for each molecule that GetMoleculeList accepted, in document
        /// order.
        /// </summary>
        DataSet ICpdDbAccessor.GetAllDBEntries ()
            {
            CheckForOpOnDisposedObject();
            CheckForOpenFile();

            DataSet ds = CreateEmptyDataSet();
            var dt = ds.Tables[TABLE_NAME];

            // The list is parsed from the loaded XML on every call, so each search works from a
            // fresh copy.
            List<CsvRowData> sml = GetMoleculeList();
            foreach (var serializer in sml)
                {
                DataRow dataRow = dt.NewRow();

                // For each supported value in the file/xml, add column in the table - which gets a column
                // for each supported attribute. Each row will correspond to a single structure.
                // The xml file may not have the value at all, need to filter null values to avoid obscure datagrid InvalidCast error
                foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> kv in m_attrDict.Dictionary)
                    {
                    var resultAttribute = kv.Key;
                    var cn = resultAttribute.ToString();
                    // Read here but not used in any branch below.
                    var type = dt.Columns[cn].DataType;

                    // Categorize the attribute
                    var attribute = kv.Key;

                    if (attribute == ResultAttribute.CompoundId)
                        {
                        // IDs are 1-based and consecutive over accepted molecules only, so they
                        // match the row order.
                        dataRow[cn] = serializer.ID;
                        continue;
                        }
                    // The molecule's bp:NAME text is stored under the PROTEIN_NAME column.
                    if (attribute == ResultAttribute.PROTEIN_NAME)
                        {
                        if (serializer.Name != null && serializer.Name != string.Empty)
                            dataRow[cn] = serializer.Name;
                        continue;
                        }
                    if (attribute == ResultAttribute.KEGG_ID)
                        {
                        if (serializer.KeggId != null && serializer.KeggId != string.Empty)
                            dataRow[cn] = serializer.KeggId;
                        continue;
                        }
                    if (attribute == ResultAttribute.CAS_ID)
                        {
                        if (serializer.CasId != null && serializer.CasId != string.Empty)
                            dataRow[cn] = serializer.CasId;
                        continue;
                        }
                    if (attribute == ResultAttribute.HMP_ID)
                        {
                        if (serializer.HmpId != null && serializer.HmpId != string.Empty)
                            dataRow[cn] = serializer.HmpId;
                        continue;
                        }
                    if (attribute == ResultAttribute.FORMULA)
                        {
                        // Holds the Hill formula that ParseMolecularFormula produced, not the raw
                        // text from the file.
                        if (serializer.Formula != null && serializer.Formula != string.Empty)
                            dataRow[cn] = serializer.Formula;
                        continue;
                        }
                    if (attribute == ResultAttribute.EXACT_MASS)
                        {
                        // Previously stored as string now stored as double
                        if (!double.IsNaN(serializer.Mass))
                            dataRow[cn] = serializer.Mass;
                        continue;
                        }
                    if (attribute == ResultAttribute.RT)
                        {
                        // GetMoleculeList sets RT to 0.0 for every molecule, and 0.0 is not NaN,
                        // so this column is always filled with 0 for this reader.
                        if (!double.IsNaN(serializer.RT))
                            dataRow[cn] = serializer.RT;
                        continue;
                        }
                    if (attribute == ResultAttribute.NOTES)
                        {
                        if (serializer.Notes != null && serializer.Notes != string.Empty)
                            dataRow[cn] = serializer.Notes;
                        continue;
                        }
                    // new fields
                    if (attribute == ResultAttribute.LipidId)
                        {
                        if (serializer.LipidId != null && serializer.LipidId != string.Empty)
                            dataRow[cn] = serializer.LipidId;
                        continue;
                        }
                    if (attribute == ResultAttribute.Structure)
                        {
                        if (serializer.Structure != null && serializer.Structure != string.Empty)
                            dataRow[cn] = serializer.Structure;
                        continue;
                        }
                    if (attribute == ResultAttribute.Location)
                        {
                        if (serializer.Location != null && serializer.Location != string.Empty)
                            dataRow[cn] = serializer.Location;
                        continue;
                        }
                    if (attribute == ResultAttribute.Sequence)
                        {
                        if (serializer.Sequence != null && serializer.Sequence != string.Empty)
                            dataRow[cn] = serializer.Sequence;
                        continue;
                        }
                    if (attribute == ResultAttribute.Modification)
                        {
                        if (serializer.Modifications != null && serializer.Modifications != string.Empty)
                            dataRow[cn] = serializer.Modifications;
                        continue;
                        }
                    if (attribute == ResultAttribute.Link)
                        {
                        if (serializer.Links != null && serializer.Links != string.Empty)
                            dataRow[cn] = serializer.Links;
                        continue;
                        }
                    if (attribute == ResultAttribute.DigestEnzyme)
                        {
                        if (serializer.DigestEnzyme != null && serializer.DigestEnzyme != string.Empty)
                            dataRow[cn] = serializer.DigestEnzyme;
                        continue;
                        }
                    if (attribute == ResultAttribute.Predicted_Modification)
                        {
                        if (serializer.PredictedModifications != null && serializer.PredictedModifications != string.Empty)
                            dataRow[cn] = serializer.PredictedModifications;
                        continue;
                        }
                    }
                // A new row's cells start as DBNull, so any attribute that was skipped above stays
                // null in the table.
                dt.Rows.Add(dataRow);
                }
            return ds;
            }


        /// <summary>
        /// Returns true only when the file loads, the ontology imports node is found and its
        /// rdf:resource contains "level2"; any exception from loading or lookup is caught and
        /// reported as false.
        /// </summary>
        bool ICpdDbAccessor.OpenDatabase (string fullPath)
            {
            try
                {
                CheckForOpOnDisposedObject();

                // Load the XML.
                m_xmlDoc = new XmlDocument();
                // With no resolver, Load does not fetch external resources that the file refers
                // to.
                m_xmlDoc.XmlResolver = null;
                m_xmlDoc.Load(fullPath);
                m_dbName = fullPath;
                m_xmlNSMgr = new XmlNamespaceManager(m_xmlDoc.NameTable);
                // Add the namespace with prefix
                m_xmlNSMgr.AddNamespace("rdf", "http://www.w3.org/1999/02/22-rdf-syntax-ns#");
                m_xmlNSMgr.AddNamespace("bp", "http://www.biopax.org/release/biopax-level2.owl#");
                m_xmlNSMgr.AddNamespace("owl", "http://www.w3.org/2002/07/owl#");
                // Maps the empty prefix to the cpath namespace as the default namespace.
                m_xmlNSMgr.AddNamespace("", "http://cbio.mskcc.org/cpath#");
                m_xmlNSMgr.AddNamespace("base", "http://cbio.mskcc.org/cpath");

                // Read namespace
                var work = m_xmlDoc.SelectSingleNode("//rdf:RDF/owl:Ontology/owl:imports", m_xmlNSMgr);
                // Stores the imports node's Value in the version field.
                m_dbVersion = work.Value;

                // If the resource is not level 2, the method returns false but m_xmlDoc stays
                // loaded, so later queries still read this document.
                return work.Attributes["rdf:resource"].Value.Contains("level2");
                }
            catch
                {
                // Clearing the document makes CheckForOpenFile reject later queries until a
                // successful open.
                m_xmlDoc = null;
                return false;
                }
            }


        /// <summary>
        /// Keeps only rows whose stored formula, parsed by Molecule.Parse, compares equal to the
        /// parsed query formula; for example, a query of "C6H12O6" keeps every row whose Hill
        /// formula parses to the same molecule.
        /// </summary>
        DataSet ICpdDbAccessor.SearchByFormula (RadicalSearchMode dbFilter, string formulaToMatch)
            {
			// Throws through GetAllDBEntries if the object is disposed or no file is open.
			var ds = ((ICpdDbAccessor)this).GetAllDBEntries();
            if (ds == null)
                return null;

            var dt = ds.Tables[TABLE_NAME];
            if (dt == null)
                return null;

            // Walks backwards so that removing a row does not shift the index of any row not yet
            // visited.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
                {
                DataRow row = dt.Rows[i];
                var molecule = Molecule.Parse(formulaToMatch);
                // A DBNull formula cell becomes null through the "as" cast before it is parsed.
                var rowMolecule = Molecule.Parse(row[ResultAttribute.FORMULA.ToString()] as string);
                if (rowMolecule != molecule)
                    dt.Rows.Remove(row);
                }

            return ds;
            }


        /// <summary>
        /// Filters the full table down to rows whose exact mass lies within the tolerance range
        /// around the query mass.
        /// </summary>
        DataSet ICpdDbAccessor.SearchByMass (RadicalSearchMode dbFilter, double massToMatch, double massTolerance)
            {
            var ds = ((ICpdDbAccessor)this).GetAllDBEntries();
            if (ds == null)
                return null;

            var dt = ds.Tables[TABLE_NAME];
            if (dt == null)
                return null;

            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = dt.Rows[i];
                // Each row's mass becomes the center of a range whose width is twice the
                // tolerance; for example, a tolerance of 0.005 gives a range 0.01 wide around that
                // mass.
                var massValue = (double)row[ResultAttribute.EXACT_MASS.ToString()];
                var massRange = new CenterWidthRange(massValue, massTolerance * 2);
                if (massToMatch < massRange.Start || massToMatch > massRange.End )
                    dt.Rows.RemoveAt(i);
            }

            return ds;
            }


        DataSet ICpdDbAccessor.SearchByMassAndTime(RadicalSearchMode dbFilter, double massToMatch, double massTolerance,
                                                   bool allowEntriesWithoutTimes, double retentionTimeToMatch,
                                                   double retentionTimeTolerance)
            {
            // The mass filter runs first, so only rows that already match the mass are checked
            // against the retention time.
            var ds = ((ICpdDbAccessor) this).SearchByMass(dbFilter, massToMatch, massTolerance);
            if (ds == null)
                return null;

            var dt = ds.Tables[TABLE_NAME];
            if (dt == null)
                return null;

            // Iterates backwards for the same reason as the other filters, because rows are
            // removed with RemoveAt(i).
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
                {
                DataRow row = dt.Rows[i];

                // Entries without retention time.
                double timeIn = double.NaN;

                // A DBNull cell makes the cast throw; the empty catch leaves timeIn as NaN so the
                // row is treated as having no time.
                try
                    {
                    timeIn = (double) row[ResultAttribute.RT.ToString()];
                    }
                catch
                    {
                    }

                // A time of 0 counts as missing, just like NaN; because every row from this reader
                // has RT 0, all of them take this branch and survive only when
                // allowEntriesWithoutTimes is true.
                var invalidValue = double.IsNaN(timeIn) || timeIn == 0;
                if (invalidValue)
                    {
                    if (allowEntriesWithoutTimes)
                        continue;

                    dt.Rows.RemoveAt(i);
                    continue;
                    }

                // Other entries match if they are within tolerance plus or minus of specified retention time.
                var timeRange = new CenterWidthRange(timeIn, retentionTimeTolerance * 2);
                if (retentionTimeToMatch < timeRange.Start || retentionTimeToMatch > timeRange.End)
                    dt.Rows.RemoveAt(i);
                }

            return ds;
            }


        /// <summary>
        /// Spectra are not read from BioPAX files, so any call throws NotSupportedException.
        /// </summary>
        List<LibSpectrumInfo> ICpdDbAccessor.SearchSpectrumByID (int Id)
            {
            throw new NotSupportedException();
            }
        #endregion

        #region Private Methods
        /// <summary>
        /// Adds nothing beyond the base cleanup; the loaded XML document is simply left to be
        /// collected.
        /// </summary>
        protected override void Cleanup ()
            {
            // This function is called from Dispose(). Write all clean-up code here.
            base.Cleanup();
            }


        // This method throws an exception if the object is closed
        void CheckForOpOnDisposedObject ()
            {
            // Disposed comes from DisposableBase; each public query runs this check first.
            if (Disposed)
                throw new InvalidOperationException ("Attempt to use an object after it was disposed.");
            }
        #endregion

        // ReSharper disable UnassignedReadonlyField
        string IResultAttributeDefinitions.AbbreviatedName (ResultAttribute attribute)
            {
            // This and each of the following IResultAttributeDefinitions members forward the call
            // unchanged to the shared static dictionary, so every instance reports the same
            // metadata.
            return ((IResultAttributeDefinitions) m_attrDict).AbbreviatedName(attribute);
            }


        ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName (string name)
            {
            return ((IResultAttributeDefinitions) m_attrDict).AttributeFromAbbreviatedName(name);
            }


        ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName (string name)
            {
            return ((IResultAttributeDefinitions) m_attrDict).AttributeFromDisplayName(name);
            }


        string IResultAttributeDefinitions.Category (ResultAttribute attribute)
            {
            return ((IResultAttributeDefinitions) m_attrDict).Category(attribute);
            }


        DataValueType IResultAttributeDefinitions.DataValueType (ResultAttribute attribute)
            {
            return ((IResultAttributeDefinitions) m_attrDict).DataValueType(attribute);
            }


        string IResultAttributeDefinitions.Description (ResultAttribute attribute)
            {
            return ((IResultAttributeDefinitions) m_attrDict).Description(attribute);
            }


        string IResultAttributeDefinitions.DisplayName (ResultAttribute attribute, StringCasing casing)
            {
            return ((IResultAttributeDefinitions) m_attrDict).DisplayName(attribute, casing);
            }


        bool IResultAttributeDefinitions.IsSupported (ResultAttribute attribute)
            {
            // Reports support only for attributes registered in InitializeAttributeDefinitions.
            return ((IResultAttributeDefinitions) m_attrDict).IsSupported(attribute);
            }


        IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
            {
            get { return ((IResultAttributeDefinitions) m_attrDict).NextLevel; }
            }


        bool IResultAttributeDefinitions.SuitableForObjectLabel (ResultAttribute attribute)
            {
            return ((IResultAttributeDefinitions) m_attrDict).SuitableForObjectLabel(attribute);
            }


        bool IResultAttributeDefinitions.SuitableForTable (ResultAttribute attribute)
            {
            return ((IResultAttributeDefinitions) m_attrDict).SuitableForTable(attribute);
            }


        List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
            {
            // Returns whatever list the shared dictionary exposes for its registered attributes.
            get { return ((IResultAttributeDefinitions) m_attrDict).SupportedAttributes; }
            }


        Type IResultAttributeDefinitions.Type (ResultAttribute attribute)
            {
            return ((IResultAttributeDefinitions) m_attrDict).Type(attribute);
            }


        string IResultAttributeDefinitions.ResourceAssembly (ResultAttribute attribute, StringType stringType)
            {
            return ((IResultAttributeDefinitions) m_attrDict).ResourceAssembly(attribute, stringType);
            }
        // ReSharper restore UnassignedReadonlyField


        object ICloneable.Clone ()
            {
            // Cloning is not available; any call throws.
            throw new Exception (Resources .Method_Or_Operation_Is_Not_Implemented );
            }


        // Private method to throw an exception if the class does not have an open file
        // when an operation requires it.
        void CheckForOpenFile ()
            {
            // Called after the dispose check in GetAllDBEntries, so every search that rebuilds the
            // table fails here when no file is loaded.
            if (m_xmlDoc == null)
                throw new InvalidOperationException ("Must open a BioPAX file before checking ColumnName.");
            }


        /// <summary>
        /// CpdList: cpdId, name, Alias
        /// </summary>
        /// <returns></returns>
        List<CsvRowData> GetMoleculeList ()
            {
            // Builds one CsvRowData for each bp:smallMolecule directly under rdf:RDF and keeps
            // only those with a usable formula.
            var molecules = new List<CsvRowData>();

            XmlNodeList nl = m_xmlDoc.SelectNodes("/rdf:RDF/bp:smallMolecule", m_xmlNSMgr);

            foreach (XmlNode sm in nl)
                {
                var data = new CsvRowData();

                // Only direct children are inspected; other element names fall through the switch
                // and are ignored.
                foreach (XmlNode subNode in sm.ChildNodes)
                    {
                    switch (subNode.Name)
                        {
                        case "bp:STRUCTURE":
                            ParseMolecularFormula(subNode, ref data);
                            break;
                        case "bp:NAME":
                            // If a molecule has more than one bp:NAME, the last one read wins.
                            data.Name = subNode.InnerText;
                            break;
                        case "bp:XREF":
                            {
                            ParseAccessionNumbers(subNode, ref data);
                            break;
                            }
                        }
                    }

                // Molecules with an empty or invalid formula are dropped and use up no ID, so the
                // third kept molecule gets ID 3 even if earlier elements were skipped.
                if (data.Formula != string.Empty && MSCalculator.FormulaIsValid(data.Formula))
                    {
                    data.RT = 0.0;
                    data.ID = molecules.Count + 1;
                    molecules.Add(data);
                    }
                }

            return molecules;
            }


        void ParseMolecularFormula (XmlNode structure, ref CsvRowData cpdData)
            {
            // Guards against being called with any node other than bp:STRUCTURE.
            if (structure.Name != "bp:STRUCTURE")
                return;

            // The formula is read from the text of the nested STRUCTURE-DATA node, not from an
            // attribute.
            var attrib = structure.SelectSingleNode("bp:chemicalStructure/bp:STRUCTURE-DATA", m_xmlNSMgr);

            if (attrib == null)
                return;

            // Captures the quoted value after "formula concise =", which may contain letters,
            // digits and whitespace.
            Match m = Regex.Match(attrib.InnerText, "formula concise\\s*=\\s*\"([\\w\\s]+)\"");
            if (m.Groups.Count > 1)
                {
                var evaluator = new MatchEvaluator((m1) => SentenceCaseFormula(m1));
                // Normalizes each run of capital letters before parsing; for example, "NA 1 CL 1"
                // becomes "Na 1 Cl 1".
                string formula = Regex.Replace(m.Groups[1].Value, "(?<formula>[A-Z]+)", evaluator);
                Molecule mk = Molecule.Parse(formula);
                // When the formula cannot be parsed, Formula and Mass are left as they were, so
                // GetMoleculeList may later reject the molecule.
                if (mk == null)
                    return;

                // Stores the Hill formula so that the formula search compares against one
                // consistent form, and the lowest-isotope mass becomes the EXACT_MASS value.
                cpdData.Formula = mk.HillFormula;
                cpdData.Mass = mk.LowestIsotopeMass;
                }
            }


        /// <summary>
        /// Reads a CAS or KEGG accession number from the first child of an XREF, but only when that
        /// child is a bp:unificationXref.
        /// </summary>
        void ParseAccessionNumbers (XmlNode xref, ref CsvRowData cpdData)
            {
            if (xref.Name != "bp:XREF" || xref.ChildNodes.Count == 0 || xref.ChildNodes[0].Name != "bp:unificationXref")
                return;

            XmlNode child = xref.ChildNodes[0];
            // Holds the database named by the most recent bp:DB element until the next bp:ID
            // consumes it.
            ResultAttribute workBase = default(ResultAttribute);

            foreach (XmlNode childNode in child.ChildNodes)
                {
                switch (childNode.Name)
                    {
                    case "bp:DB":
                        // This continue moves on to the next child node, leaving CAS as the
                        // pending database.
                        if (childNode.InnerText.Contains("CAS"))
                            {
                            workBase = ResultAttribute.CAS_ID;
                            continue;
                            }

                        // Text that mentions neither CAS nor KEGG leaves the pending database
                        // unchanged.
                        if (childNode.InnerText.Contains("KEGG"))
                            workBase = ResultAttribute.KEGG_ID;
                        break;
                    case "bp:ID":
                        {
                        var work = childNode.InnerText;

                        // The ID is stored only when the pending database is CAS or KEGG; any
                        // other accession number is dropped.
                        switch (workBase)
                            {
                            case ResultAttribute.CAS_ID:
                                cpdData.CasId = work;
                                break;
                            case ResultAttribute.KEGG_ID:
                                cpdData.KeggId = work;
                                break;
                            }
                        // Clears the pending database so each ID pairs only with the bp:DB element
                        // read before it.
                        workBase = default(ResultAttribute);
                        break;
                        }
                    }
                }
            }
        }
    }
