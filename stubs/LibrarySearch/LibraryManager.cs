// Stand-in for the spectral library library: opens .L and XML spectral libraries.
//
// An XML library is a plain XML file whose root holds <Compound> and <Spectrum> elements, one
// child element per column (any column may be left out):
//   <Library>
//     <Compound><CompoundID>1</CompoundID><CompoundName>Caffeine</CompoundName>
//       <Formula>C8H10N4O2</Formula><CASNumber>58-08-2</CASNumber><MolecularWeight>194.0804</MolecularWeight>
//       <RetentionIndex>90</RetentionIndex><Description>...</Description><MolFile>...</MolFile></Compound>
//     <Spectrum><SpectrumID>1</SpectrumID><CompoundID>1</CompoundID><IonPolarity>Positive</IonPolarity>
//       <ScanType>ProductIon</ScanType><SelectedMZ>195.0877</SelectedMZ><CollisionEnergy>20</CollisionEnergy>
//       <MzValues>138.0662 195.0877</MzValues><AbundanceValues>100 40</AbundanceValues></Spectrum>
//   </Library>
// RetentionIndex is in seconds; MzValues and AbundanceValues are space-separated numbers with "."
// as the decimal separator. A .L library is a folder holding the same XML as Library.xml.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The kinds of spectral library file.</summary>
    public enum MSLibraryFormat
    {
        Unknown,
        Xml,
        DotL,
        NaProdlib,
    }

    /// <summary>Opens spectral libraries.</summary>
    public interface ILibraryManager
    {
        /// <summary>The library of a file or folder, null when it cannot be read.</summary>
        ILibrary OpenLibrary(string path);
    }

    /// <summary>A spectral library: its compounds and their spectra.</summary>
    public interface ILibrary
    {
        LibraryDataSet.CompoundRow[] GetCompounds();

        LibraryDataSet.SpectrumRow[] GetSpectra();

        /// <summary>The compounds a DataTable.Select filter gives, with their spectra.</summary>
        LibraryDataSet SelectCompounds(string filter);

        LibraryDataSet.CompoundRow FindCompoundByCASNumber(string casNumber);

        LibraryDataSet.SpectrumRow GetSpectrumById(int spectrumId);
    }

    /// <summary>Opens .L and XML libraries.</summary>
    public class LibraryManager : ILibraryManager
    {
        private static readonly LibraryManager s_instance = new LibraryManager();

        public static ILibraryManager GetInstance()
        {
            return s_instance;
        }

        /// <summary>The format a library path names, by its extension.</summary>
        public static MSLibraryFormat InferLibraryFormat(string path)
        {
            string extension = Path.GetExtension(path ?? string.Empty).ToLowerInvariant();
            if (extension == ".l")
            {
                return MSLibraryFormat.DotL;
            }
            if (extension == ".xml")
            {
                return MSLibraryFormat.Xml;
            }
            return MSLibraryFormat.Unknown;
        }

        public ILibrary OpenLibrary(string path)
        {
            string file = path;
            if (InferLibraryFormat(path) == MSLibraryFormat.DotL)
            {
                file = Path.Combine(path, "Library.xml");
            }
            if (!File.Exists(file))
            {
                return null;
            }
            LibraryDataSet data = new LibraryDataSet();
            try
            {
                data.ReadXml(file, XmlReadMode.IgnoreSchema);
            }
            catch (XmlException)
            {
                return null;
            }
            return new Library(path, data);
        }
    }

    /// <summary>A library read into memory.</summary>
    public class Library : ILibrary
    {
        private readonly LibraryDataSet m_Data;

        public Library(string path, LibraryDataSet data)
        {
            Path = path;
            m_Data = data;
        }

        public string Path { get; private set; }

        public LibraryDataSet Data
        {
            get { return m_Data; }
        }

        public LibraryDataSet.CompoundRow[] GetCompounds()
        {
            return (LibraryDataSet.CompoundRow[])m_Data.Compound.Select();
        }

        public LibraryDataSet.SpectrumRow[] GetSpectra()
        {
            return (LibraryDataSet.SpectrumRow[])m_Data.Spectrum.Select();
        }

        public LibraryDataSet SelectCompounds(string filter)
        {
            LibraryDataSet selection = new LibraryDataSet();
            foreach (DataRow compound in m_Data.Compound.Select(filter))
            {
                selection.Compound.ImportRow(compound);
                foreach (DataRow spectrum in m_Data.Spectrum.Select("CompoundID = " + Convert.ToString(compound["CompoundID"], CultureInfo.InvariantCulture)))
                {
                    selection.Spectrum.ImportRow(spectrum);
                }
            }
            return selection;
        }

        public LibraryDataSet.CompoundRow FindCompoundByCASNumber(string casNumber)
        {
            foreach (LibraryDataSet.CompoundRow row in m_Data.Compound.Rows)
            {
                if (!row.IsCASNumberNull() && row.CASNumber == casNumber)
                {
                    return row;
                }
            }
            return null;
        }

        public LibraryDataSet.SpectrumRow GetSpectrumById(int spectrumId)
        {
            foreach (LibraryDataSet.SpectrumRow row in m_Data.Spectrum.Rows)
            {
                if (row.SpectrumID == spectrumId)
                {
                    return row;
                }
            }
            return null;
        }
    }

    /// <summary>The tables of a spectral library: Compound and Spectrum.</summary>
    public class LibraryDataSet : DataSet
    {
        private readonly CompoundDataTable m_Compound = new CompoundDataTable();
        private readonly SpectrumDataTable m_Spectrum = new SpectrumDataTable();

        public LibraryDataSet()
        {
            DataSetName = "Library";
            Locale = CultureInfo.InvariantCulture;
            Tables.Add(m_Compound);
            Tables.Add(m_Spectrum);
        }

        public CompoundDataTable Compound
        {
            get { return m_Compound; }
        }

        public SpectrumDataTable Spectrum
        {
            get { return m_Spectrum; }
        }

        public class CompoundDataTable : DataTable
        {
            public CompoundDataTable()
                : base("Compound")
            {
                Columns.Add("CompoundID", typeof(int));
                Columns.Add("CompoundName", typeof(string));
                Columns.Add("Description", typeof(string));
                Columns.Add("Formula", typeof(string));
                Columns.Add("CASNumber", typeof(string));
                Columns.Add("MolecularWeight", typeof(double));
                Columns.Add("RetentionIndex", typeof(double));
                Columns.Add("MolFile", typeof(string));
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public CompoundRow this[int index]
            {
                get { return (CompoundRow)Rows[index]; }
            }

            protected override DataTable CreateInstance()
            {
                return new CompoundDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CompoundRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(CompoundRow);
            }
        }

        public class SpectrumDataTable : DataTable
        {
            public SpectrumDataTable()
                : base("Spectrum")
            {
                Columns.Add("SpectrumID", typeof(int));
                Columns.Add("CompoundID", typeof(int));
                Columns.Add("IonPolarity", typeof(string));
                Columns.Add("ScanType", typeof(string));
                Columns.Add("SelectedMZ", typeof(double));
                Columns.Add("CollisionEnergy", typeof(double));
                Columns.Add("MzValues", typeof(string));
                Columns.Add("AbundanceValues", typeof(string));
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public SpectrumRow this[int index]
            {
                get { return (SpectrumRow)Rows[index]; }
            }

            protected override DataTable CreateInstance()
            {
                return new SpectrumDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SpectrumRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(SpectrumRow);
            }
        }

        public class CompoundRow : DataRow
        {
            internal CompoundRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int CompoundID { get { return (int)this["CompoundID"]; } }
            public string CompoundName { get { return (string)this["CompoundName"]; } }
            public string Description { get { return (string)this["Description"]; } }
            public string Formula { get { return (string)this["Formula"]; } }
            public string CASNumber { get { return (string)this["CASNumber"]; } }
            public double MolecularWeight { get { return (double)this["MolecularWeight"]; } }
            public double RetentionIndex { get { return (double)this["RetentionIndex"]; } }
            public string MolFile { get { return (string)this["MolFile"]; } }

            public bool IsCompoundNameNull() { return IsNull("CompoundName"); }
            public bool IsDescriptionNull() { return IsNull("Description"); }
            public bool IsFormulaNull() { return IsNull("Formula"); }
            public bool IsCASNumberNull() { return IsNull("CASNumber"); }
            public bool IsMolecularWeightNull() { return IsNull("MolecularWeight"); }
            public bool IsRetentionIndexNull() { return IsNull("RetentionIndex"); }
            public bool IsMolFileNull() { return IsNull("MolFile"); }
        }

        public class SpectrumRow : DataRow
        {
            internal SpectrumRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int SpectrumID { get { return (int)this["SpectrumID"]; } }
            public int CompoundID { get { return (int)this["CompoundID"]; } }
            public string IonPolarity { get { return (string)this["IonPolarity"]; } }
            public string ScanType { get { return (string)this["ScanType"]; } }
            public double SelectedMZ { get { return (double)this["SelectedMZ"]; } }
            public double CollisionEnergy { get { return (double)this["CollisionEnergy"]; } }
            public string MzValues { get { return (string)this["MzValues"]; } }
            public string AbundanceValues { get { return (string)this["AbundanceValues"]; } }

            public bool IsIonPolarityNull() { return IsNull("IonPolarity"); }
            public bool IsScanTypeNull() { return IsNull("ScanType"); }
            public bool IsSelectedMZNull() { return IsNull("SelectedMZ"); }
            public bool IsCollisionEnergyNull() { return IsNull("CollisionEnergy"); }
            public bool IsMzValuesNull() { return IsNull("MzValues"); }
            public bool IsAbundanceValuesNull() { return IsNull("AbundanceValues"); }

            /// <summary>The m/z values of the spectrum.</summary>
            public double[] GetMZs()
            {
                return Numbers(MzValues);
            }

            /// <summary>The abundances of the spectrum.</summary>
            public double[] GetAbundances()
            {
                return Numbers(AbundanceValues);
            }

            private static double[] Numbers(string text)
            {
                List<double> values = new List<double>();
                foreach (string item in text.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    values.Add(double.Parse(item, CultureInfo.InvariantCulture));
                }
                return values.ToArray();
            }
        }
    }
}
