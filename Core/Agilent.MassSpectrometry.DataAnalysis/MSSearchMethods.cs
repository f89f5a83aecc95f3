/*
 * Gathers the code that hands spectra to the NIST MS search program and the table shapes used when
 * adding compounds to a library. NistLauncher is a singleton: its constructor reads the NIST paths
 * from win.ini once, and SendSpectraToNist then writes a chain of text files (AUTOIMP.MSD, a
 * file-spec file, SPECTRA.MSP) before starting NISTMS$.EXE. QualDataSet builds a single "Compound"
 * table, either from a CDBDataSet or from compound data items, with added selection and duplicate
 * columns. AddToLibraryLC is a do-nothing base whose interface members forward to virtual methods,
 * plus helpers that convert between DataSet and CDBDataSet. HitHolder and LibraryHolder are
 * read-only pairs set once in their constructors.
 */
using System;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using CDDataLib = Agilent.MassSpectrometry.DataAnalysis;
using Agilent.AssayDev.Core.CrossCuttingInt;
using Agilent.MassSpectrometry.DataAnalysis;
using DataDictionary = Agilent.MassSpectrometry.DataAnalysis.Compounds.DataDictionary;
using CDBDataSet = Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSet;
using BDA = Agilent.MassSpectrometry.DataAnalysis;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Immutable record tying a search hit to the index of the library it came from, holding both
    /// the candidate hit and its accurate-mass counterpart as given.
    /// </summary>
    internal class HitHolder
    {
        private int m_LibraryIndex;
        private CandidateHit m_Hit;
        private ISpectralLibrarySearchHit m_AccurateMassHit;

        public HitHolder(int libraryIndex, CandidateHit hit, ISpectralLibrarySearchHit accurateMassHit)
        {
            m_LibraryIndex = libraryIndex;
            m_Hit = hit;
            m_AccurateMassHit = accurateMassHit;
        }

        internal int LibraryIndex
        {
            get { return m_LibraryIndex; }
        }

        internal CandidateHit CandidateHit
        {
            get { return m_Hit; }
        }

        internal ISpectralLibrarySearchHit AccurateMassHit
        {
            get { return m_AccurateMassHit; }
        }
    }

    /// <summary>
    /// Immutable pairing of a spectral library path with the search parameter set to use for it.
    /// </summary>
    internal class LibraryHolder
    {
        private string m_SpectralLibPath;
        private IPSetLibrarySearchParameters m_Pset;

        public LibraryHolder(string spectralLibPath, IPSetLibrarySearchParameters pSet)
        {
            m_SpectralLibPath = spectralLibPath;
            m_Pset = pSet;
        }
        internal string SpectralLibraryPath
        {
            get { return m_SpectralLibPath; }
        }

        internal IPSetLibrarySearchParameters PsetLibrarySearchParams
        {
            get { return m_Pset; }
        }
    }
    /// <summary>
    /// This class will manage loading NIST and sending spectra to NIST
    /// </summary>
    public sealed class NistLauncher : INistLauncher
    {
        /// <summary>
        /// Created eagerly when the class is first touched, so win.ini is read exactly once per
        /// process.
        /// </summary>
        private static readonly NistLauncher instance = new NistLauncher();
        /// <summary>
        /// True only when win.ini had a [NISTMS] section giving both paths and NISTMS$.EXE exists
        /// under path32; every failure leaves it false.
        /// </summary>
        private bool _isNistInstalled;
        private string _path32;
        private string _workDir32;

        [DllImport("user32.dll")]
        private static extern int GetForegroundWindow();

        /// <summary>
        /// Hidden constructor
        /// </summary>
        private NistLauncher()
        {
            try
            {
                // Any exception here (no windir, no win.ini, a read error, or a section with fewer
                // than four lines so ReadLine returns null) is swallowed by the catch below and
                // means not installed.
                string windowsDir = System.Environment.GetEnvironmentVariable("windir");
                string winIniPath = windowsDir + Path.DirectorySeparatorChar + "win.ini";
                using (StreamReader rd = new StreamReader(winIniPath))
                {
                    while (rd.Peek() >= 0)
                    {
                        string curLine = rd.ReadLine();
                        // The section header is matched case-insensitively and only the first
                        // [NISTMS] section is used, because the outer loop breaks after handling
                        // it.
                        if (curLine.ToUpper().Equals("[NISTMS]"))
                        {
                            //The next 4 lines should include the paths we need
                            for (int i = 0; i < 4; i++)
                            {
                                curLine = rd.ReadLine();
                                string lineLower = curLine.ToLower();
                                // Keys are matched by prefix, so "Path32=C:\NIST" gives _path32
                                // "C:\NIST"; the text after the first '=' is taken verbatim,
                                // including any spaces.
                                if (lineLower.StartsWith("path32"))
                                {
                                    int index = curLine.IndexOf('=');
                                    _path32 = curLine.Substring(index + 1);
                                }
                                else if (lineLower.StartsWith("workdir32"))
                                {
                                    int index = curLine.IndexOf('=');
                                    _workDir32 = curLine.Substring(index + 1);
                                }
                                //Check to see if we found the paths we need
                                if (_path32 != null && _workDir32 != null)
                                {
                                    string nistPath = _path32 + Path.DirectorySeparatorChar + "NISTMS$.EXE";
                                    if (File.Exists(nistPath))
                                    {
                                        _isNistInstalled = true;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                _isNistInstalled = false;
            }
        }

        /// <summary>
        /// static property to get an instance to this class for communicating with NIST
        /// </summary>
        public static NistLauncher Instance
        {
            get { return instance; }
        }

         bool INistLauncher.IsNistInstalled()
        {
            return _isNistInstalled;
        }

        void INistLauncher.SendSpectraToNist(ISpectrum[] spectra)
        {
            // The work directory may or may not end with a separator, so one is added only when
            // needed before appending AUTOIMP.MSD.
            string autoImpFile = string.Empty;
            if (!_workDir32.EndsWith(Path.DirectorySeparatorChar.ToString()))
                autoImpFile = _workDir32 + Path.DirectorySeparatorChar + "AUTOIMP.MSD";
            else
                autoImpFile = _workDir32 + "AUTOIMP.MSD";
            
            string tempFilePath = Path.GetTempPath();

            string fileSpecFilePath;

            // An existing AUTOIMP.MSD is left alone and its first non-blank trimmed line is taken
            // as the file-spec path to write, so an existing NIST set-up keeps its own file
            // location.
            if (File.Exists(autoImpFile))
            {
                //if the file already exist we don't want to overwrite
                using (StreamReader sr = File.OpenText(autoImpFile))
                {
                    while ((fileSpecFilePath = sr.ReadLine()) != null)
                    {
                        fileSpecFilePath = fileSpecFilePath.Trim();
                        if (!string.IsNullOrEmpty(fileSpecFilePath))
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                // Only this branch makes sure the temp path ends with a separator; the same
                // tempFilePath is also used below to build the SPECTRA.MSP path.
                if (!tempFilePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    tempFilePath = tempFilePath + Path.DirectorySeparatorChar;
                
                fileSpecFilePath = tempFilePath + "FILESPEC.TXT";
                // Clears a read-only flag first because the writer below opens with append false
                // and would otherwise fail to overwrite the file.
                MakeFileWritable(autoImpFile);

                // Open the Nist Auto import file for writing
                TextWriter autoImpLink = new StreamWriter(autoImpFile, false);
                try
                {
                    autoImpLink.WriteLine(fileSpecFilePath);
                }
                finally
                {
                    if (autoImpLink != null)
                        autoImpLink.Dispose();
                }
            }

            // SPECTRA.MSP is always written in the temp directory, whichever file-spec path was
            // chosen above.
            string specFile = tempFilePath + "SPECTRA.MSP";

            // The handle of the window in front at this moment is recorded in the file-spec file
            // as two 16-bit halves.
            int hwnd = NistLauncher.GetForegroundWindow();

            MakeFileWritable(fileSpecFilePath);
            
            // Open the Nist FileSpec for the Auto Import for writing
            TextWriter fileSpecAutoImp = new StreamWriter(fileSpecFilePath, false);
            try
            {
                // The first line names the spectrum file followed by the APPEND keyword; the
                // second line holds the window handle as "high low", e.g. handle 0x00030002 gives
                // "3 2".
                fileSpecAutoImp.WriteLine(specFile + " APPEND");
                fileSpecAutoImp.WriteLine((HiWord(hwnd) + " " + LoWord(hwnd)));
            }
            finally
            {
                if (fileSpecAutoImp != null)
                    fileSpecAutoImp.Dispose();
            }

            // Export Spectra
            ExportSpectra(specFile, spectra);

            // Start Nist
            Process nistProc = new Process();
            // Uses _path32 as read by the constructor; callers are expected to check
            // IsNistInstalled first, since the paths are only known when win.ini was read
            // successfully.
            nistProc.StartInfo.FileName = _path32 + Path.DirectorySeparatorChar + "NISTMS$.EXE";
            nistProc.StartInfo.Arguments = "/instrument";
            nistProc.Start();
        }

        /// <summary>
        /// This method will export the spectra to NIST file (specfile)
        /// </summary>
        /// <param name="specFile"></param>
        /// <param name="spectra"></param>
        private void ExportSpectra(string specFile, ISpectrum[] spectra)
        {
            // Each call overwrites SPECTRA.MSP with just this batch of spectra, one record per
            // spectrum in array order.
            MakeFileWritable(specFile);
            using (TextWriter specFileWriter = new StreamWriter(specFile, false))
            {
                foreach (ISpectrum spectrum in spectra)
                {
                    //Spectrum Title corresponds to 'MSSPEC' in NIST Auto Import Spec.
                    specFileWriter.WriteLine("name:" + ((IXYData)spectrum).Title);

                    //Additional information in IMassSpectrum
                    IMassSpectrum massSpec = spectrum as IMassSpectrum;
                    if (massSpec != null)
                    {
                        IMSDetails msDet = massSpec.Description.MSDetails;
                        // Extra SYNONYM lines are written only for MS2 spectra that implement
                        // IMassSpectrum; other spectra get only name, count and peaks.
                        if (msDet.MSStage == MassSpecStage.MS2)
                        {
                            //Indicate that the spectrum is MS2
                            AcqDataSource acSrc = ((IDescription)massSpec.Description).DataSource as AcqDataSource;
                            // The device line is skipped when the data source is not an
                            // AcqDataSource or its device type is Unknown; the enum is written by
                            // its friendly name.
                            if (acSrc != null && acSrc.DeviceType != DeviceType.Unknown)
                            {
                                string s = CDDataLib.BaseUtilities.GetEnumString(acSrc.DeviceType, false); // Use friendly names                            
                                specFileWriter.WriteLine("SYNONYM:$:06" + s); // Bypass enum limitations of NIST
                            }

                            specFileWriter.WriteLine("SYNONYM:$:00ms2");
                            //Obtain precursor/parent ion mass, if possible
                            RangeCollection precursorMass = msDet.MZOfInterest;
                            // The precursor is written only for product-ion or MRM scans whose m/z
                            // of interest is exactly one single-point range, e.g. one range 250.1
                            // to 250.1 writes "SYNONYM:$:04250.1"; a real range or several ranges
                            // writes nothing.
                            if ((msDet.MSScanType == MSScanType.ProductIon) || (msDet.MSScanType == MSScanType.MultipleReaction))
                            {
                                if ((precursorMass.Count == 1) && (precursorMass[0].Start == precursorMass[0].End))
                                {
                                    specFileWriter.WriteLine("SYNONYM:$:04" + precursorMass[0].Start);
                                }
                            }

                            //Collision Energy that was used to obtain MS/MS spectrum
                            if (false == msDet.CollisionEnergyIsDynamic && msDet.CollisionEnergy != 0)
                            {
                                specFileWriter.WriteLine("SYNONYM:$:05" + msDet.CollisionEnergy + " V");
                            }

                            if (msDet.IonizationMode != IonizationMode.Unspecified)
                            {
                                string s = CDDataLib.BaseUtilities.GetEnumString(msDet.IonizationMode, false); // Use friendly names                            
                                specFileWriter.WriteLine("SYNONYM:$:10" + s); // Bypass enum limitations of NIST
                            }
                        }
                    }

                    //Spectrum number of points corresponds to 'NUM PEAKS' in NIST
                    specFileWriter.WriteLine("num:" + ((IXYData)spectrum).Count);

                    // Peaks are read from the raw X and Y arrays of the spectrum's array store,
                    // with Count limiting how many entries are used.
                    IFXArrayStore spectrumFXStore = ((IFXData)spectrum).XYStore as IFXArrayStore;
                    double[] xArray = spectrumFXStore.GetXArray();
                    float[] yArray = spectrumFXStore.GetYArray();

                    //Iterate through the data points and send them to Nist.
                    for (int i = 0; i < ((IXYData)spectrum).Count; i++)
                        specFileWriter.WriteLine(xArray[i] + " " + yArray[i]);
                }
            }
        }

        /// <summary>
        /// Nonexistent files are left untouched, so this is safe to call before a file is created
        /// for the first time.
        /// </summary>
        private void MakeFileWritable(string filepath)
        {
            if (File.Exists(filepath))
            {
                FileInfo filepathInfo = new FileInfo(filepath);
                if (filepathInfo.IsReadOnly)
                {
                    filepathInfo.IsReadOnly = false;
                }
            }
        }

        /// <summary>
        /// Returns the top 16 bits; when the sign bit is set the arithmetic shift keeps the sign,
        /// e.g. -1 (0xFFFFFFFF) gives -1, while 0x00030002 gives 3.
        /// </summary>
        private int HiWord(int number)
        {
            if ((number & 0x80000000)== 0x80000000)
                return (number >> 16);
            return ((number >> 16) & 0xffff);
        }

        /// <summary>
        /// Returns the low 16 bits as a non-negative value, e.g. -1 gives 65535 and 0x00030002
        /// gives 2.
        /// </summary>
        private int LoWord(int number)
        {
            return (number & 0xffff);
        }
    }

    /// <summary>
    /// This Class inherits from DataSet and holds a single table of compound rows.
    /// </summary>
    public class QualDataSet : DataSet
    {
        private const string ADDTOLIBRARY = "Add To Library";
        private const string COMPOUNDID = "CompoundID";
        private const string COMPOUNDNAME = "CompoundName";
        private const string DESCRIPTION = "Description";
        private const string FORMULA = "Formula";
        private const string CASID = "CASNumber";
        private const string RETENTIONTIME = "RetentionTime";
        private const string MASS = "Mass";
        private const string ISDUPLICATE = "IsDuplicate";
        private const string BEST = "Best";
        private const string SPECTRUMID = "SpectrumID";        

        /// <summary>
        /// Kept only when built from a CDBDataSet; the data-item constructor leaves it null.
        /// </summary>
        private CDBDataSet m_CDBDataSet;
        /// <summary>
        /// Kept only when built from data items; the CDBDataSet constructor leaves it null.
        /// </summary>
        private Agilent.MassSpectrometry.DataAnalysis.IDataItem[] m_dataItem;
        
        
        /// <summary>
        /// Leaves the set with no tables; only the other two constructors add the "Compound" table.
        /// </summary>
        public QualDataSet()
        {
        }

        public QualDataSet(CDBDataSet cdbDataSet)
        {
            m_CDBDataSet = cdbDataSet;

            // Copies schema and rows from the CDBDataSet's Compounds table; in this path the Add
            // To Library and IsDuplicate cells stay DBNull.
            DataTable dt = CreateTable(cdbDataSet);

            this.Tables.Add(dt);
        }

        public QualDataSet(IDataItem[] dataItem)
        {
            m_dataItem = dataItem;

            DataTable dt = CreateTable();

            ICompound cpd;
            DataRow dataRow;

            foreach (IDataItem item in m_dataItem)
            {
                // Items of any other group are skipped, so the table can hold fewer rows than the
                // array has items, or none.
                if (item.ItemGroup == ItemGroup.Compound)
                {
                    cpd = item.InnerDataObject as ICompound;
                    
                    dataRow = dt.NewRow();
                    dataRow[ADDTOLIBRARY] = true;
                    // -1 marks a compound that has no database ID yet; every compound is
                    // preselected for adding and not yet flagged as a duplicate.
                    dataRow[COMPOUNDID] = -1;
                    dataRow[COMPOUNDNAME] = cpd.CompoundName;
                    dataRow[DESCRIPTION] = ((IResultAttributeDefinitions)cpd).Description(ResultAttribute.CompoundDescription);
                    dataRow[FORMULA] = cpd.GeneratedMolecularFormula;
                    // Reading Mass or RetentionTime can throw; the error is swallowed and the cell
                    // stays DBNull so one missing value doesn't drop the row.
                    try
                    {
                        dataRow[MASS] = cpd.Mass;
                    }
                    catch
                    {
                    }
                    try
                    {
                        dataRow[RETENTIONTIME] = cpd.RetentionTime;
                    }
                    catch
                    {
                    }
                    dataRow[CASID] = cpd.CasId;

                    dataRow[ISDUPLICATE] = false;

                    dt.Rows.Add(dataRow);
                }
            }

            this.Tables.Add(dt);
        }

        /// <summary>
        /// Schema for the data-item path: Best and SpectrumID exist but are never filled by that
        /// constructor, and IsDuplicate is typed String here but bool in the CDB path.
        /// </summary>
        private DataTable CreateTable()
        {
            DataTable dt = new DataTable("Compound");

            dt.Columns.Add(QualDataSet.ADDTOLIBRARY, typeof(System.Boolean));
            dt.Columns.Add(QualDataSet.BEST, typeof(System.Boolean));
            dt.Columns.Add(QualDataSet.COMPOUNDID, typeof(System.Int32));
            dt.Columns.Add(QualDataSet.SPECTRUMID, typeof(System.Int32));
            dt.Columns.Add(QualDataSet.COMPOUNDNAME, typeof(System.String));
            dt.Columns.Add(QualDataSet.DESCRIPTION, typeof(System.String));
            dt.Columns.Add(QualDataSet.FORMULA, typeof(System.String));
            dt.Columns.Add(QualDataSet.MASS, typeof(System.Double));
            dt.Columns.Add(QualDataSet.RETENTIONTIME, typeof(System.Double));
            dt.Columns.Add(QualDataSet.CASID, typeof(System.String));
            dt.Columns.Add(QualDataSet.ISDUPLICATE, typeof(System.String));

            return dt;
        }
        
        /// <summary>
        /// Column names come from the Compounds column whose ToString gives its ColumnName, and
        /// types are taken from the typed CDB columns, so values copy over without conversion; this
        /// table has no SpectrumID column.
        /// </summary>
        private DataTable CreateTable(CDBDataSet cdbDs)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add(ADDTOLIBRARY,
                typeof(bool));

            dt.Columns.Add(BEST, 
                typeof(bool));

            dt.Columns.Add(cdbDs.Tables["Compounds"].Columns[COMPOUNDID].ToString(),
                cdbDs.Compounds.CompoundIDColumn.DataType);

            dt.Columns.Add(COMPOUNDNAME, 
                cdbDs.Compounds.CompoundNameColumn.DataType);

            dt.Columns.Add(cdbDs.Tables["Compounds"].Columns[DESCRIPTION].ToString(),
                cdbDs.Compounds.DescriptionColumn.DataType);

            dt.Columns.Add(cdbDs.Tables["Compounds"].Columns[FORMULA].ToString(),
                cdbDs.Compounds.FormulaColumn.DataType);

            dt.Columns.Add(cdbDs.Tables["Compounds"].Columns[MASS].ToString(),
                cdbDs.Compounds.MassColumn.DataType);

            dt.Columns.Add(cdbDs.Tables["Compounds"].Columns[RETENTIONTIME].ToString(),
                cdbDs.Compounds.RetentionTimeColumn.DataType);

            dt.Columns.Add(CASID,
                cdbDs.Compounds.CASNumberColumn.DataType);

            dt.Columns.Add(ISDUPLICATE,
                typeof(bool));

            DataRow dataRow;

            for (int i = 0; i < cdbDs.Compounds.Rows.Count; i++)
            {
                dataRow = dt.NewRow();

                // Best is filled from the source column "BestFit", the one column whose name
                // differs between the two tables.
                dataRow[BEST] = cdbDs.Tables["Compounds"].Rows[i]["BestFit"];
                dataRow[COMPOUNDID] = cdbDs.Tables["Compounds"].Rows[i][COMPOUNDID];
                dataRow[COMPOUNDNAME] = cdbDs.Tables["Compounds"].Rows[i][COMPOUNDNAME];
                dataRow[DESCRIPTION] = cdbDs.Tables["Compounds"].Rows[i][DESCRIPTION];
                dataRow[FORMULA] = cdbDs.Tables["Compounds"].Rows[i][FORMULA];
                dataRow[MASS] = cdbDs.Tables["Compounds"].Rows[i][MASS];
                dataRow[RETENTIONTIME] = cdbDs.Tables["Compounds"].Rows[i][RETENTIONTIME];
                dataRow[CASID] = cdbDs.Tables["Compounds"].Rows[i][CASID];

                dt.Rows.Add(dataRow);
            }

            // Named after filling so both constructors produce a table named "Compound" that
            // callers can look up by name.
            dt.TableName = "Compound";

            return dt;
        }

    }

    /// <summary>
    /// Default implementation that adds nothing and finds nothing; subclasses override the virtual
    /// methods to supply real behaviour.
    /// </summary>
    public class AddToLibraryLC : IAddToLibraryLC
    {
        /// <summary>
        /// Always reports success without writing anything.
        /// </summary>
        public virtual bool AddToLibrary(DataSet ds, ISpectrum[] spec, IPSetAddToLibraryLC pset)
        {
            return true;
        }
        
        /// <summary>
        /// Returns null, so callers of the interface search must handle a missing result.
        /// </summary>
        public virtual DataSet SearchCompoundInLibrary(IPSetAddToLibraryUserSpectraLC cpdParams)
        {
            return null;
        }

        /// <summary>
        /// Returns null instead of a checked data set until overridden.
        /// </summary>
        public virtual DataSet CheckForDuplicates(DataSet ds, IPSetAddToLibraryCompoundLC pset)
        {
            return null;
        }

        #region IAddToLibraryLC Members

        /// <summary>
        /// The bool result of AddToLibrary is discarded because the interface method returns void.
        /// </summary>
        void IAddToLibraryLC.Add(DataSet ds, ISpectrum[] spec, IPSetAddToLibraryLC pset)
        {
            AddToLibrary(ds, spec, pset);
        }

        DataSet IAddToLibraryLC.CheckForDuplicates(DataSet cpds, IPSetAddToLibraryCompoundLC pset)
        {
            return CheckForDuplicates(cpds, pset);
        }

        /// <summary>
        /// Not virtual and always false, so this class and subclasses that don't re-implement the
        /// interface never allow the add.
        /// </summary>
        bool IAddToLibraryLC.IsAllowed(IDataItem[] param)
        {
            return false;
        }

        DataSet IAddToLibraryLC.SearchCompound(IPSetAddToLibraryUserSpectraLC cpdParams)
        {
            return SearchCompoundInLibrary(cpdParams);
        }

        #endregion

        #region overridden methods and auxiliary methods

        /// <summary>
        /// Result holds two tables: index 0 is the empty "Compound" schema with no rows, index 1 is
        /// a full copy of the source Compounds table with its rows.
        /// </summary>
        public DataSet ConvertToDataSetFromCDB(CDBDataSet cdbDs)
        {
            DataTable newTable = new DataTable("Compound");

            this.CreateTable(newTable, cdbDs);

            DataSet ds = new DataSet();

            ds.Tables.Add(newTable);
            ds.Tables.Add(cdbDs.Tables["Compounds"].Copy());

            return ds;
        }

        /// <summary>
        /// Only the first table of the given set is copied, rows included, into a fresh CDBDataSet.
        /// </summary>
        public CDBDataSet ConvertToCDBFromDataSet(DataSet ds)
        {
            CDBDataSet cdbDs = new CDBDataSet();
            cdbDs.Tables.Add(ds.Tables[0].Copy());

            return cdbDs;
        }

        /// <summary>
        /// Builds schema only, in a fixed order starting with CompoundID; the two extra columns are
        /// "AddToLibrary" and "IsDuplicate", spelt differently from QualDataSet's "Add To Library",
        /// so code reading them must use the name of the table it holds.
        /// </summary>
        private void CreateTable(DataTable dt, CDBDataSet cdbDs)
        {
            // Column types here come from the DataType of each source column.
            dt.Columns.Add(
                cdbDs.Tables["Compounds"].Columns["CompoundID"].ToString(),
                cdbDs.Tables["Compounds"].Columns["CompoundID"].DataType);

            dt.Columns.Add(
                cdbDs.Tables["Compounds"].Columns["CompoundName"].ToString(),
                cdbDs.Tables["Compounds"].Columns["CompoundName"].DataType);

            dt.Columns.Add(
                cdbDs.Tables["Compounds"].Columns["Description"].ToString(),
                cdbDs.Tables["Compounds"].Columns["Description"].DataType);

            dt.Columns.Add(
                cdbDs.Tables["Compounds"].Columns["Formula"].ToString(),
                cdbDs.Tables["Compounds"].Columns["Formula"].DataType);

            dt.Columns.Add(
                cdbDs.Tables["Compounds"].Columns["Mass"].ToString(),
                cdbDs.Tables["Compounds"].Columns["Mass"].DataType);

            dt.Columns.Add(
                cdbDs.Tables["Compounds"].Columns["RetentionTime"].ToString(),
                cdbDs.Tables["Compounds"].Columns["RetentionTime"].DataType);

            dt.Columns.Add(
                cdbDs.Tables["Compounds"].Columns["CASNumber"].ToString(),
                cdbDs.Tables["Compounds"].Columns["CASNumber"].DataType);

            dt.Columns.Add(
                cdbDs.Tables["Compounds"].Columns["BestFit"].ToString(),
                cdbDs.Tables["Compounds"].Columns["BestFit"].DataType);

            dt.Columns.Add(
                "AddToLibrary",
                typeof(System.Boolean));

            dt.Columns.Add(
                "IsDuplicate",
                typeof(System.Boolean));
        }

        #endregion
    }

}
