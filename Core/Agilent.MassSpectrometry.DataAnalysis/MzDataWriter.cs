/*
 * Writes mass spectra to an XML file that follows the mzData schema, and checks finished files
 * against that schema. BeginDataWriting stores run settings and the sample table, creates the
 * file, writes the header and description, and leaves a spectrumList element open with a declared
 * count. Each WriteToMzDataFormat call then appends one spectrum element, built either from
 * parallel m/z and intensity arrays or from a peak list, with m/z stored as base64 64-bit doubles
 * and intensities as base64 32-bit floats. EndDataWriting closes spectrumList and the writer; if
 * the number of spectra written differs from the declared count, it reloads the file and rewrites
 * that count. ValidateFile is separate: it reads a file through reader settings built in the
 * constructor from mzdata.xsd in the application's base directory.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Xml;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using Agilent.MassSpectrometry.GeneratedFiles;

    /// <summary>
    /// This interface supports access to spectrum data sets in a PSI defined MzData format.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [GuidAttribute("D32A51E9-3CD8-46aa-AEA1-37EEC37F73B5")]
    [ComVisible(true)]
    public class MzDataWriter : IMzDataWriter
    {
        /// <summary>
        /// ClassId attribute 
        /// </summary>
        internal const string ClassId = "D32A51E9-3CD8-46aa-AEA1-37EEC37F73B5";
        /// <summary>
        /// Reader settings built once by the constructor and used only by ValidateMzdataFile;
        /// schema validation problems surface as exceptions through MzDataValidationEventHandler.
        /// </summary>
        private XmlReaderSettings m_xmlReaderSettings = null;
        /// <summary>
        /// The one open output writer. It is null before BeginDataWriting and after EndDataWriting,
        /// and every Write method below dereferences it without checking, so they may only run
        /// between those two calls.
        /// </summary>
        private XmlTextWriter m_MzDataWriter;
        /// <summary>
        /// Kept so UpdateSpectrumCount can reopen the same file from disk after the writer has been
        /// closed.
        /// </summary>
        private string m_MzDataXmlFileName;
        /// <summary>
        /// Full path of the source data file; WriteDescription keeps only the part after the last
        /// directory separator.
        /// </summary>
        private string m_DataFileName = "";
        private string m_AssemblyName = "";
        private string m_AssemblyVersion = "";
        private string m_DataFileVersion = "";
        /// <summary>
        /// Written as the version attribute of the root mzData element.
        /// </summary>
        private string m_MzDataFileVersion = "1.05";
        /// <summary>
        /// Prefix of the fileType text; the trailing space separates it from the assembly version
        /// that WriteDescription appends directly after it.
        /// </summary>
        private string m_FileType = "Agilent Technologies ";
        /// <summary>
        /// Sample table looked up by its InternalName column, reading DisplayValue or DataValue
        /// from the matching row; while null, every lookup yields an empty string or null.
        /// </summary>
        private DataTable m_SampleTable = null;
        private bool m_IsDeisotoped = false;
        private bool m_IsChargeStateAssigned = false;
        private int m_PeakProcessingThreshold;
        private MSStorageMode m_StorageMode;
        /// <summary>
        /// The spectrum count declared in the spectrumList element. EndDataWriting compares it with
        /// m_SpectrumIter to decide whether the file must be patched.
        /// </summary>
        private long m_TotSpectrumCountToWrite = 0;
        /// <summary>
        /// Number of spectra started since BeginDataWriting, incremented once per spectrum after
        /// its input checks pass.
        /// </summary>
        private long m_SpectrumIter = 0;
        /// <summary>
        /// Controls precursor spectrumRef values: parent spectra are looked up in the id map only
        /// in EntireDataFile mode, otherwise "-1" is written.
        /// </summary>
        private MzDataExportMode m_exportMode = MzDataExportMode.EntireDataFile;

        /// <summary>
        /// Builds the reader settings at construction. Schemas.Add reads mzdata.xsd at once, so a
        /// missing or invalid schema file makes the constructor throw.
        /// </summary>
        public MzDataWriter()
        {
            SetXmlReaderSettings();
        }

        /// <summary>
        /// Private function to retrieve acquisition sample table value of an internal name
        /// </summary>
        /// <param name="internalName">table colume internal name</param>
        /// <returns>string value</returns>
        private string GetSampleValue(string internalName)
        {
            // Defaults to an empty string, which is returned when there is no sample table or no
            // matching row.
            string strRetVal = "";
            try
            {
                if (this.m_SampleTable == null)
                {
                    return (strRetVal);
                }
                // Builds a DataTable filter expression; for internalName "Sample Name" the text is
                // "(InternalName='Sample Name')". Single quotes are doubled so a name such as
                // O'Hare becomes 'O''Hare' inside the literal, and a null name appends nothing,
                // giving InternalName=''.
                StringBuilder filter = new StringBuilder();
                filter.Append("(");
                filter.Append("InternalName");
                filter.Append("='");
                filter.Append(internalName == null ? null : internalName.Replace("'", "''"));
                filter.Append("')");
                System.Data.DataRow[] foundrow = this.m_SampleTable.Select(filter.ToString());
                // With duplicate InternalName rows only the first match is used.
                if (foundrow.Length >= 1)
                {
                    // DisplayValue is converted with the invariant culture; a DBNull cell converts
                    // to an empty string.
                    strRetVal = Convert.ToString(foundrow[0]["DisplayValue"], CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                // Select errors, such as a table without an InternalName column, are traced and
                // then rethrown unchanged.
                BUF.DumpTrace(ex);
                throw;
            }
            return (strRetVal);
        }
        /// <summary>
        /// Same lookup as GetSampleValue, but it returns the raw DataValue cell, which may be
        /// DBNull. It returns null when there is no table or no row, so callers test the runtime
        /// type before using the value.
        /// </summary>
        private object GetTypedSampleValue(string internalName)
        {
            object retVal = null;
            try
            {
                if (this.m_SampleTable == null)
                {
                    return (retVal);
                }
                StringBuilder filter = new StringBuilder();
                filter.Append("(");
                filter.Append("InternalName");
                filter.Append("='");
                filter.Append(internalName == null ? null : internalName.Replace("'", "''"));
                filter.Append("')");
                System.Data.DataRow[] foundrow = this.m_SampleTable.Select(filter.ToString());
                if (foundrow.Length >= 1)
                {
                    retVal = foundrow[0]["DataValue"];
                }
            }
            catch (Exception ex)
            {
                BUF.DumpTrace(ex);
                throw;
            }
            return (retVal);
        }

        /// <summary>
        /// Rejects a null or empty name, deletes any existing file at that path, and closes a
        /// writer left open by an earlier BeginDataWriting that was not ended.
        /// </summary>
        private void CreateXmlFile(string strXmlFileName)
        {
            if (string.IsNullOrEmpty(strXmlFileName))
            {
                throw new ArgumentNullException("xmlfilename");
            }
            if (System.IO.File.Exists(strXmlFileName) == true)
            {
                System.IO.File.Delete(strXmlFileName);
            }
            if (this.m_MzDataWriter != null)
            {
                this.m_MzDataWriter.Close();
                this.m_MzDataWriter = null;
            }
            // The stream overwrites (append is false) and uses UTF-8 without a byte order mark;
            // the XmlTextWriter takes ownership of it and closes it with itself.
            StreamWriter stream = new StreamWriter(strXmlFileName, false, new UTF8Encoding(false));
            this.m_MzDataWriter = new XmlTextWriter(stream);
            // Indented output only affects layout; UpdateSpectrumCount later reloads the file
            // through XmlDocument, which accepts either layout.
            this.m_MzDataWriter.Formatting = Formatting.Indented;
            this.m_MzDataXmlFileName = strXmlFileName;
        }
        /// <summary>
        /// Rethrows each reported validation problem, so XmlDocument.Load in ValidateMzdataFile
        /// stops at the first schema error instead of collecting them.
        /// </summary>
        private static void MzDataValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {

            throw e.Exception;
        }
        private void SetXmlReaderSettings()
        {
            if (this.m_xmlReaderSettings == null)
            {
                this.m_xmlReaderSettings = new XmlReaderSettings();
                // Fragment conformance relaxes document-level checks on the reader, while
                // whitespace and comments are skipped so they are not handed to the document.
                this.m_xmlReaderSettings.ConformanceLevel = ConformanceLevel.Fragment;
                this.m_xmlReaderSettings.IgnoreWhitespace = true;
                this.m_xmlReaderSettings.IgnoreComments = true;
                // The schema path is the application base directory with a backslash added when
                // missing, for example an app folder plus "mzdata.xsd".
                string strpath = AppDomain.CurrentDomain.BaseDirectory;
                if (!strpath.EndsWith(@"\"))
                {
                    strpath = strpath + @"\";
                }
                string strschemafile = strpath + "mzdata.xsd";
                this.m_xmlReaderSettings.Schemas.Add(null, strschemafile);
                this.m_xmlReaderSettings.ValidationType = ValidationType.Schema;
                this.m_xmlReaderSettings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(MzDataValidationEventHandler);
            }
        }
        /// <summary>
        /// Validation succeeds when the whole file loads through the schema-validating reader
        /// without an exception. The loaded document is discarded, and the reader is closed in the
        /// finally block even when validation throws.
        /// </summary>
        private void ValidateMzdataFile(string mzDataFile)
        {
            if (string.IsNullOrEmpty(mzDataFile))
            {
                throw new ArgumentNullException();
            }
            XmlDocument xDoc = null;
            XmlReader xmlReader = null;
            try
            {
                xDoc = new XmlDocument();
                xmlReader = XmlReader.Create(mzDataFile, this.m_xmlReaderSettings);
                xDoc.Load(xmlReader);
            }
            finally
            {
                xDoc = null;
                if (xmlReader != null)
                {
                    xmlReader.Close();
                }
                xmlReader = null;
            }
        }

        /// <summary>
        /// Writes one empty cvParam element carrying the four given strings as attributes, in the
        /// order cvLabel, accession, name, value.
        /// </summary>
        private void WriteCVParam(string strCvLabel, string strAccession, string strName, string strValue)
        {

            this.m_MzDataWriter.WriteStartElement("cvParam");
            this.m_MzDataWriter.WriteAttributeString("cvLabel", strCvLabel);
            this.m_MzDataWriter.WriteAttributeString("accession", strAccession);
            this.m_MzDataWriter.WriteAttributeString("name", strName);
            this.m_MzDataWriter.WriteAttributeString("value", strValue);
            this.m_MzDataWriter.WriteEndElement();
        }
        /// <summary>
        /// Writes one empty userParam element with a name and value attribute; it is used for
        /// values that have no accession in this writer.
        /// </summary>
        private void WriteUserParam(string strName, string strValue)
        {

            this.m_MzDataWriter.WriteStartElement("userParam");
            this.m_MzDataWriter.WriteAttributeString("name", strName);
            this.m_MzDataWriter.WriteAttributeString("value", strValue);
            this.m_MzDataWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the XML declaration and opens the root mzData element, which stays open so the
        /// description and spectrumList become its children; EndDataWriting later ends only one
        /// element before closing the writer.
        /// </summary>
        private void InitializeMzDataFile()
        {
            this.m_MzDataWriter.WriteStartDocument();
            this.m_MzDataWriter.WriteStartElement("mzData");
            this.m_MzDataWriter.WriteAttributeString("version", m_MzDataFileVersion);
            this.m_MzDataWriter.WriteAttributeString("accessionNumber", "psi-ms:100");
            // The xsi namespace declaration is written as an ordinary attribute, so no
            // schemaLocation or prefix handling happens here.
            this.m_MzDataWriter.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            // cvLookup is opened and closed immediately, leaving only the root element open when
            // this method returns.
            this.m_MzDataWriter.WriteStartElement("cvLookup");
            this.m_MzDataWriter.WriteAttributeString("cvLabel", "psi");
            this.m_MzDataWriter.WriteAttributeString("fullName", "The PSI Ontology");
            this.m_MzDataWriter.WriteAttributeString("version", "1.00");
            this.m_MzDataWriter.WriteAttributeString("address", "http://psidev.sourceforge.net/ontology");
            this.m_MzDataWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the description element with admin, instrument and dataProcessing children. Its
        /// text comes from the sample table (empty when absent), from msdetails and devType, and
        /// from fields that BeginDataWriting must set before calling it. The null check runs before
        /// any element is started, so a null msdetails leaves no half-written description.
        /// </summary>
        private void WriteDescription(IMSDetails msdetails, double samplingPeriod, DeviceType devType)
        {
            string strTemp = "";
            if (msdetails == null)
            {
                throw new ArgumentNullException("msdetails");
            }
            this.m_MzDataWriter.WriteStartElement("description");
            this.m_MzDataWriter.WriteStartElement("admin");
            this.m_MzDataWriter.WriteStartElement("sampleName");
            strTemp = GetSampleValue("Sample Name");
            this.m_MzDataWriter.WriteString(strTemp);
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteStartElement("sampleDescription");
            strTemp = GetSampleValue("Comment");
            // The sample comment is written as an attribute of an empty sampleDescription element,
            // not as element text.
            this.m_MzDataWriter.WriteAttributeString("comment", strTemp);
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteStartElement("sourceFile");
            string analysisPath;
            // Only the file name part is kept, and pathToFile is written empty; on Windows,
            // C:\data\run1.d gives the name run1.d.
            string fileName = SplitAnalysisPathAndName(m_DataFileName, out analysisPath);
            this.m_MzDataWriter.WriteElementString("nameOfFile", fileName);
            this.m_MzDataWriter.WriteElementString("pathToFile", "");
            // The fileType text is m_FileType followed directly by the assembly version; the
            // separate file type version field is not used here.
            strTemp = m_FileType + this.m_AssemblyVersion;
            this.m_MzDataWriter.WriteElementString("fileType", strTemp);
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteStartElement("contact");
            strTemp = GetSampleValue("OperatorName");
            this.m_MzDataWriter.WriteElementString("name", strTemp);
            this.m_MzDataWriter.WriteElementString("institution", "Agilent Technologies, Inc.");
            this.m_MzDataWriter.WriteElementString("contactInfo", "");
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteStartElement("instrument");
            strTemp = GetSampleValue("InstrumentName");
            this.m_MzDataWriter.WriteElementString("instrumentName", strTemp);
            this.m_MzDataWriter.WriteStartElement("source");
            // The cast gives the enum member's name, or the plain number when the value has no
            // named member.
            string strV = ((IonizationMode)msdetails.IonizationMode).ToString();
            WriteCVParam("psi", "PSI:1000008", "IonizationType", strV);
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteStartElement("analyzerList");
            // The count is fixed at 1 because exactly one analyzer element follows.
            this.m_MzDataWriter.WriteAttributeString("count", "1");
            this.m_MzDataWriter.WriteStartElement("analyzer");
            WriteCVParam("psi", "PSI:1000010", "AnalyzerType", ((DeviceType)devType).ToString());
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteStartElement("detector");
            WriteCVParam("psi", "PSI:1000026", "DetectorType", "ElectronMultiplier");
            // The sampling period is written unchanged under the SamplingFrequency name, formatted
            // with the invariant culture so the decimal point is always a dot.
            WriteCVParam("psi", "PSI:1000029", "SamplingFrequency", (samplingPeriod.ToString(CultureInfo.InvariantCulture)));
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteStartElement("additional");
            strTemp = GetSampleValue("Method");
            WriteUserParam("acquisitionMethod", strTemp);
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteStartElement("dataProcessing");
            this.m_MzDataWriter.WriteStartElement("software");
            // The AcqTime value is written only when it holds a DateTime. A missing table or row,
            // or a DBNull value, leaves completionTime out.
            object acqTimeValue = GetTypedSampleValue("AcqTime");
            // The "s" format yields a sortable local time of the form yyyy-MM-ddTHH:mm:ss, with no
            // time zone.
            string strformat = "s";
            if (acqTimeValue is System.DateTime)
            {
                strTemp = ((System.DateTime)acqTimeValue).ToString(strformat, CultureInfo.InvariantCulture);
                // The optional attribute must be written before the name, version and comments
                // children, because XmlTextWriter rejects attributes once element content has
                // started.
                this.m_MzDataWriter.WriteAttributeString("completionTime", strTemp);
            }
            this.m_MzDataWriter.WriteElementString("name", this.m_AssemblyName);
            this.m_MzDataWriter.WriteElementString("version", this.m_AssemblyVersion);
            this.m_MzDataWriter.WriteElementString("comments", "");
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteStartElement("processingMethod");
            // Boolean flags are written with bool.ToString, so the values are "True" or "False".
            WriteCVParam("psi", "PSI:1000033", "deisotoped", this.m_IsDeisotoped.ToString());
            WriteCVParam("psi", "PSI:1000034", "chargeDeconvolved", this.m_IsChargeStateAssigned.ToString());
            WriteUserParam("peakThreshold", this.m_PeakProcessingThreshold.ToString(CultureInfo.InvariantCulture));
            // The storage mode enum name is written as the peakProcessing value.
            strTemp = ((MSStorageMode)this.m_StorageMode).ToString();
            WriteCVParam("psi", "PSI:1000035", "peakProcessing", strTemp);
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes one spectrum from parallel arrays: x holds m/z values and y holds intensities at
        /// the same index. scanIdToSpecIdMap maps scan ids to spectrum ids; it supplies this
        /// spectrum's id and its precursors' spectrumRef and is only read here. The spectrum is
        /// counted in m_SpectrumIter once the input checks pass, before any element is written.
        /// </summary>
        private void WriteSpectrumList(XSamplingType samplingType, IRange specTimeRange, IMSDetails msDetails, double[] xArray, float[] yArray, ref System.Collections.Hashtable scanIdToSpecIdMap)
        {
            int length;
            string strTemp;
            int specScanId, msStage;
            String strMsStage;
            String rangeStart, rangeEnd;

            try
            {
                if (msDetails == null)
                {
                    throw new ArgumentNullException("msdetail");
                }
                if (xArray == null || yArray == null)
                {
                    throw new ArgumentNullException("array");
                }
                // Both arrays must have the same length; an empty pair is allowed and produces a
                // spectrum with zero-length data.
                length = xArray.Length;
                if (length != yArray.Length)
                {
                    throw new ArgumentOutOfRangeException("array length is not same");
                }

                m_SpectrumIter += 1;
                this.m_MzDataWriter.WriteStartElement("spectrum");

                // The id comes from the map when ScanID is a key, otherwise ScanID itself is used;
                // a ScanID of 57 mapped to 3 gives id="3". Hashtable matches boxed keys by type
                // and value, so the map's keys must have ScanID's type, and the cast requires the
                // stored values to be boxed ints.
                if (scanIdToSpecIdMap.Contains(msDetails.ScanID) == true)
                {
                    specScanId = (int)scanIdToSpecIdMap[msDetails.ScanID];
                    this.m_MzDataWriter.WriteAttributeString("id", specScanId.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    this.m_MzDataWriter.WriteAttributeString("id", msDetails.ScanID.ToString(CultureInfo.InvariantCulture));
                }


                msStage = msDetails.MSStage;
                strMsStage = msStage.ToString(CultureInfo.InvariantCulture);
                this.m_MzDataWriter.WriteStartElement("spectrumDesc");
                this.m_MzDataWriter.WriteStartElement("spectrumSettings");
                this.m_MzDataWriter.WriteStartElement("acqSpecification");

                // The spectrum is marked continuous only in profile storage mode when samplingType
                // lacks at least one of the SULH, SULh or SUlH bits; a samplingType holding all
                // three, or any non-profile mode, stays discrete.
                strTemp = "discrete";
                if (m_StorageMode == MSStorageMode.ProfileStorageMode)
                {
                    if (((samplingType & XSamplingType.SULH) == 0) || ((samplingType & XSamplingType.SULh) == 0) || ((samplingType & XSamplingType.SUlH) == 0))
                    {
                        strTemp = "continuous";
                    }
                }
                this.m_MzDataWriter.WriteAttributeString("spectrumType", strTemp);
                this.m_MzDataWriter.WriteAttributeString("methodOfCombination", "average");
                this.m_MzDataWriter.WriteAttributeString("count", "1");
                // acqNumber is always the raw ScanID, even when the spectrum id above was
                // remapped.
                this.m_MzDataWriter.WriteStartElement("acquisition");
                this.m_MzDataWriter.WriteAttributeString("acqNumber", msDetails.ScanID.ToString(CultureInfo.InvariantCulture));
                this.m_MzDataWriter.WriteEndElement();
                this.m_MzDataWriter.WriteEndElement();
                this.m_MzDataWriter.WriteStartElement("spectrumInstrument");

                this.m_MzDataWriter.WriteAttributeString("msLevel", strMsStage);
                // With no points both range ends are "0". Otherwise the first and last x values
                // are used as given, so the range is meaningful only when the array is ordered by
                // m/z.
                if (length <= 0)
                {
                    rangeStart = rangeEnd = "0";
                }
                else
                {
                    rangeStart = ((xArray[0])).ToString(CultureInfo.InvariantCulture);
                    rangeEnd = ((xArray[length - 1])).ToString(CultureInfo.InvariantCulture);
                }
                this.m_MzDataWriter.WriteAttributeString("mzRangeStart", rangeStart);
                this.m_MzDataWriter.WriteAttributeString("mzRangeStop", rangeEnd);
                WriteCVParam("psi", "PSI:1000036", "ScanMode", ((MSScanType)msDetails.MSScanType).ToString());
                WriteCVParam("psi", "PSI:1000037", "Polarity", ((SpectralPolarity)msDetails.IonPolarity).ToString());
                int decimalPlaces = 0;
                // The retention time is the text form of the given time range; specTimeRange is
                // not null-checked and must be supplied.
                strTemp = specTimeRange.ValueString(false, out decimalPlaces);
                WriteCVParam("psi", "PSI:1000038", "TimeInMinutes", strTemp);
                this.m_MzDataWriter.WriteEndElement(); // spectrumInstrument end
                this.m_MzDataWriter.WriteEndElement(); // spectrumSettings end
                // Precursor information is written only for MS stage 2 or higher with a Fragmentor
                // scan type, and only when MZOfInterest holds at least one range.
                if (msStage > 1 && ((MSScanType)msDetails.MSScanType) == MSScanType.Fragmentor)
                {
                    RangeCollection mzOfInterest;
                    int count;
                    int i;
                    IRange precursorMass;

                    mzOfInterest = msDetails.MZOfInterest;
                    count = mzOfInterest.Count;
                    if (count > 0)
                    {
                        this.m_MzDataWriter.WriteStartElement("precursorList");
                        this.m_MzDataWriter.WriteAttributeString("count", count.ToString(CultureInfo.InvariantCulture));
                        for (i = 0; i < count; i++)
                        {
                            this.m_MzDataWriter.WriteStartElement("precursor");
                            this.m_MzDataWriter.WriteAttributeString("msLevel", strMsStage);

                            // spectrumRef defaults to "-1". It becomes the parent's mapped
                            // spectrum id only when ParentScanID is positive, the export mode is
                            // EntireDataFile, and the map holds the parent; a parent scan 12
                            // mapped to 5 gives "5".
                            strTemp = "-1";
                            if (msDetails.ParentScanID > 0)
                            {
                                if (this.WhichExportMode == MzDataExportMode.EntireDataFile)
                                {
                                    if (scanIdToSpecIdMap.ContainsKey(msDetails.ParentScanID))
                                    {
                                        strTemp = scanIdToSpecIdMap[msDetails.ParentScanID].ToString();
                                    }
                                }
                            }
                            this.m_MzDataWriter.WriteAttributeString("spectrumRef", strTemp);
                            this.m_MzDataWriter.WriteStartElement("ionSelection");
                            precursorMass = mzOfInterest[i];
                            strTemp = precursorMass.ValueString(false, out decimalPlaces);
                            WriteCVParam("psi", "PSI:1000040", "MassToChargeRatio", strTemp);
                            // Charge state is written only for values 1 through 8; zero, negative
                            // and larger values omit the cvParam.
                            if (msDetails.ChargeState > 0 && msDetails.ChargeState < 9)
                            {
                                WriteCVParam("psi", "PSI:1000041", "ChargeState", (msDetails.ChargeState.ToString(CultureInfo.InvariantCulture)));
                            }
                            this.m_MzDataWriter.WriteEndElement(); // ionSelection end
                            // Activation settings come from msDetails as a whole, so every
                            // precursor in the list repeats the same mode, energy and voltage, and
                            // only the selected m/z varies.
                            this.m_MzDataWriter.WriteStartElement("activation");
                            WriteCVParam("psi", "PSI:1000044", "FragmentationMode", ((FragmentationMode)msDetails.FragmentationMode).ToString());
                            WriteCVParam("psi", "PSI:1000045", "CollisionEnergy", (msDetails.CollisionEnergy.ToString(CultureInfo.InvariantCulture)));
                            WriteCVParam("psi", "PSI:1000046", "EnergyUnits", "V");
                            WriteUserParam("Fragmentor", msDetails.FragmentorVoltage.ToString(CultureInfo.InvariantCulture));
                            this.m_MzDataWriter.WriteEndElement(); // activation end
                            this.m_MzDataWriter.WriteEndElement(); // precursor end
                        }
                        this.m_MzDataWriter.WriteEndElement(); // precursorList end
                    }
                }
                this.m_MzDataWriter.WriteEndElement(); // spectrumDesc end
                this.m_MzDataWriter.WriteStartElement("mzArrayBinary");
                this.m_MzDataWriter.WriteStartElement("data"); // mz array data

                this.m_MzDataWriter.WriteAttributeString("precision", "64");
                this.m_MzDataWriter.WriteAttributeString("endian", "little");

                // Buffers hold 8 bytes per m/z double and 4 bytes per intensity float; three
                // points take 24 and 12 bytes, which encode to 32 and 16 base64 characters.
                int oneDoubleDataSize = 8;
                byte[] mzDataBytes = new byte[oneDoubleDataSize * length];
                int oneFloatDataSize = 4;
                byte[] yDataBytes = new byte[oneFloatDataSize * length];

                byte[] bufMz;
                byte[] bufY;
                int mzStart = 0;
                int yStart = 0;
                int loop;
                for (loop = 0; loop < length; loop++)
                {
                    // BitConverter emits bytes in the host's byte order, which matches the
                    // endian="little" attribute on little-endian machines.
                    bufMz = BitConverter.GetBytes(xArray[loop]);
                    Array.Copy(bufMz, 0, mzDataBytes, mzStart, oneDoubleDataSize);
                    bufY = BitConverter.GetBytes(yArray[loop]);
                    Array.Copy(bufY, 0, yDataBytes, yStart, oneFloatDataSize);
                    mzStart += oneDoubleDataSize;
                    yStart += oneFloatDataSize;
                }

                // Both arrays are encoded before either data element is finished, so each base64
                // string is complete when written.
                string strmzDataBits = Convert.ToBase64String(mzDataBytes);
                string strDataBits = Convert.ToBase64String(yDataBytes);
                
                // The length attribute counts values, not bytes or characters.
                this.m_MzDataWriter.WriteAttributeString("length", length.ToString(CultureInfo.InvariantCulture));
                this.m_MzDataWriter.WriteString(strmzDataBits);
                this.m_MzDataWriter.WriteEndElement(); // mz array data end
                this.m_MzDataWriter.WriteEndElement(); // mz array end
                this.m_MzDataWriter.WriteStartElement("intenArrayBinary");
                this.m_MzDataWriter.WriteStartElement("data"); // Y array data

                this.m_MzDataWriter.WriteAttributeString("precision", "32");
                this.m_MzDataWriter.WriteAttributeString("endian", "little");
                this.m_MzDataWriter.WriteAttributeString("length", length.ToString(CultureInfo.InvariantCulture));
                this.m_MzDataWriter.WriteString(strDataBits);
                this.m_MzDataWriter.WriteEndElement(); // Y array data end
                this.m_MzDataWriter.WriteEndElement(); // Y array end



                mzDataBytes = null;
                yDataBytes = null;
                this.m_MzDataWriter.WriteEndElement();  // spectrum end
            }
            catch 
            {
                throw;
            }
        }


        /// <summary>
        /// Writes one spectrum from a peak list, with the same element layout as the array
        /// overload: each peak's CenterX becomes an m/z double and its Height becomes an intensity
        /// float. No length comparison is needed because both values come from the same list, and
        /// an empty list writes a zero-length spectrum.
        /// </summary>
        private void WriteSpectrumList(XSamplingType samplingType, IRange specTimeRange, IMSDetails msDetails, IPeakList peakList, ref System.Collections.Hashtable scanIdToSpecIdMap)
        {
            int length;
            string strTemp;
            int specScanId, msStage;
            String strMsStage;
            String rangeStart, rangeEnd;

            try
            {
                if (msDetails == null)
                {
                    throw new ArgumentNullException("msdetail");
                }
                if (peakList == null)
                {
                    throw new ArgumentNullException("peakList");
                }
                length = peakList.Count;
                

                m_SpectrumIter += 1;
                this.m_MzDataWriter.WriteStartElement("spectrum");

                // The id uses the same map lookup and key type rules as the array overload.
                if (scanIdToSpecIdMap.Contains(msDetails.ScanID) == true)
                {
                    specScanId = (int)scanIdToSpecIdMap[msDetails.ScanID];
                    this.m_MzDataWriter.WriteAttributeString("id", specScanId.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    this.m_MzDataWriter.WriteAttributeString("id", msDetails.ScanID.ToString(CultureInfo.InvariantCulture));
                }


                msStage = msDetails.MSStage;
                strMsStage = msStage.ToString(CultureInfo.InvariantCulture);
                this.m_MzDataWriter.WriteStartElement("spectrumDesc");
                this.m_MzDataWriter.WriteStartElement("spectrumSettings");
                this.m_MzDataWriter.WriteStartElement("acqSpecification");

                // Uses the same discrete or continuous rule as the array overload, based on
                // storage mode and the three sampling bits.
                strTemp = "discrete";
                if (m_StorageMode == MSStorageMode.ProfileStorageMode)
                {
                    if (((samplingType & XSamplingType.SULH) == 0) || ((samplingType & XSamplingType.SULh) == 0) || ((samplingType & XSamplingType.SUlH) == 0))
                    {
                        strTemp = "continuous";
                    }
                }
                this.m_MzDataWriter.WriteAttributeString("spectrumType", strTemp);
                this.m_MzDataWriter.WriteAttributeString("methodOfCombination", "average");
                this.m_MzDataWriter.WriteAttributeString("count", "1");
                this.m_MzDataWriter.WriteStartElement("acquisition");
                this.m_MzDataWriter.WriteAttributeString("acqNumber", msDetails.ScanID.ToString(CultureInfo.InvariantCulture));
                this.m_MzDataWriter.WriteEndElement();
                this.m_MzDataWriter.WriteEndElement();
                this.m_MzDataWriter.WriteStartElement("spectrumInstrument");

                this.m_MzDataWriter.WriteAttributeString("msLevel", strMsStage);
                // With no peaks both range ends are "0"; otherwise the first and last peaks'
                // CenterX values are used in list order.
                if (length <= 0)
                {
                    rangeStart = rangeEnd = "0";
                }
                else
                {

                    rangeStart = ((peakList[0].CenterX)).ToString(CultureInfo.InvariantCulture);
                    rangeEnd = ((peakList[length - 1].CenterX)).ToString(CultureInfo.InvariantCulture);
                    
                }
                this.m_MzDataWriter.WriteAttributeString("mzRangeStart", rangeStart);
                this.m_MzDataWriter.WriteAttributeString("mzRangeStop", rangeEnd);
                WriteCVParam("psi", "PSI:1000036", "ScanMode", ((MSScanType)msDetails.MSScanType).ToString());
                WriteCVParam("psi", "PSI:1000037", "Polarity", ((SpectralPolarity)msDetails.IonPolarity).ToString());
                int decimalPlaces = 0;
                strTemp = specTimeRange.ValueString(false, out decimalPlaces);
                WriteCVParam("psi", "PSI:1000038", "TimeInMinutes", strTemp);
                this.m_MzDataWriter.WriteEndElement(); // spectrumInstrument end
                this.m_MzDataWriter.WriteEndElement(); // spectrumSettings end
                if (msStage > 1 && ((MSScanType)msDetails.MSScanType) == MSScanType.Fragmentor)
                {
                    RangeCollection mzOfInterest;
                    int count;
                    int i;
                    IRange precursorMass;

                    mzOfInterest = msDetails.MZOfInterest;
                    count = mzOfInterest.Count;
                    if (count > 0)
                    {
                        this.m_MzDataWriter.WriteStartElement("precursorList");
                        this.m_MzDataWriter.WriteAttributeString("count", count.ToString(CultureInfo.InvariantCulture));
                        for (i = 0; i < count; i++)
                        {
                            this.m_MzDataWriter.WriteStartElement("precursor");
                            this.m_MzDataWriter.WriteAttributeString("msLevel", strMsStage);

                            // Uses the same spectrumRef rule as the array overload: "-1" unless a
                            // positive parent id is mapped in EntireDataFile mode.
                            strTemp = "-1";
                            if (msDetails.ParentScanID > 0)
                            {
                                if (this.WhichExportMode == MzDataExportMode.EntireDataFile)
                                {
                                    if (scanIdToSpecIdMap.ContainsKey(msDetails.ParentScanID))
                                    {
                                        strTemp = scanIdToSpecIdMap[msDetails.ParentScanID].ToString();
                                    }
                                }
                            }
                            this.m_MzDataWriter.WriteAttributeString("spectrumRef", strTemp);
                            this.m_MzDataWriter.WriteStartElement("ionSelection");
                            precursorMass = mzOfInterest[i];
                            strTemp = precursorMass.ValueString(false, out decimalPlaces);
                            WriteCVParam("psi", "PSI:1000040", "MassToChargeRatio", strTemp);
                            if (msDetails.ChargeState > 0 && msDetails.ChargeState < 9)
                            {
                                WriteCVParam("psi", "PSI:1000041", "ChargeState", (msDetails.ChargeState.ToString(CultureInfo.InvariantCulture)));
                            }
                            this.m_MzDataWriter.WriteEndElement(); //ionSelection end
                            this.m_MzDataWriter.WriteStartElement("activation");
                            WriteCVParam("psi", "PSI:1000044", "FragmentationMode", ((FragmentationMode)msDetails.FragmentationMode).ToString());
                            WriteCVParam("psi", "PSI:1000045", "CollisionEnergy", (msDetails.CollisionEnergy.ToString(CultureInfo.InvariantCulture)));
                            WriteCVParam("psi", "PSI:1000046", "EnergyUnits", "V");
                            WriteUserParam("Fragementor", msDetails.FragmentorVoltage.ToString(CultureInfo.InvariantCulture));
                            this.m_MzDataWriter.WriteEndElement(); // activation end
                            this.m_MzDataWriter.WriteEndElement(); // precursor end
                        }
                        this.m_MzDataWriter.WriteEndElement(); //precursorList end
                    }
                }

                this.m_MzDataWriter.WriteEndElement(); // spectrumDesc end
                this.m_MzDataWriter.WriteStartElement("mzArrayBinary");
                this.m_MzDataWriter.WriteStartElement("data"); // mz array data

                this.m_MzDataWriter.WriteAttributeString("precision", "64");
                this.m_MzDataWriter.WriteAttributeString("endian", "little");

                // Buffer sizes follow the same 8- and 4-byte layout as the array overload; ten
                // peaks take 80 and 40 bytes.
                int oneDoubleDataSize = 8;
                byte[] mzDataBytes = new byte[oneDoubleDataSize * length];
                int oneFloatDataSize = 4;
                byte[] yDataBytes = new byte[oneFloatDataSize * length];

                byte[] bufMz;
                byte[] bufY;
                int mzStart = 0;
                int yStart = 0;
                int loop;
                float height = 0f;
                for (loop = 0; loop < length; loop++)
                {
                    bufMz = BitConverter.GetBytes(peakList[loop].CenterX);
                    Array.Copy(bufMz, 0, mzDataBytes, mzStart, oneDoubleDataSize);
                    // Height is narrowed to float to match the 32-bit intensity precision declared
                    // above, so digits beyond float precision are dropped.
                    height = (float) peakList[loop].Height;
                    
                    bufY = BitConverter.GetBytes(height);
                    Array.Copy(bufY, 0, yDataBytes, yStart, oneFloatDataSize);
                    mzStart += oneDoubleDataSize;
                    yStart += oneFloatDataSize;
                }

                string strmzDataBits = Convert.ToBase64String(mzDataBytes);
                string strDataBits = Convert.ToBase64String(yDataBytes);
                
                this.m_MzDataWriter.WriteAttributeString("length", length.ToString(CultureInfo.InvariantCulture));
                this.m_MzDataWriter.WriteString(strmzDataBits);
                this.m_MzDataWriter.WriteEndElement(); // mz array data end
                this.m_MzDataWriter.WriteEndElement(); // mz array end
                this.m_MzDataWriter.WriteStartElement("intenArrayBinary");
                this.m_MzDataWriter.WriteStartElement("data"); // Y array data

                this.m_MzDataWriter.WriteAttributeString("precision", "32");
                this.m_MzDataWriter.WriteAttributeString("endian", "little");
                this.m_MzDataWriter.WriteAttributeString("length", length.ToString(CultureInfo.InvariantCulture));
                this.m_MzDataWriter.WriteString(strDataBits);
                this.m_MzDataWriter.WriteEndElement(); // Y array data end
                this.m_MzDataWriter.WriteEndElement(); // Y array end
                mzDataBytes = null;
                yDataBytes = null;
                this.m_MzDataWriter.WriteEndElement();  // spectrum end
            }
            catch 
            {
                throw;
            }
        }
        
        /// <summary>
        /// Splits a path at the last platform directory separator and returns the part after it,
        /// with everything up to and including the separator in analysisPath. On Windows,
        /// C:\data\run1.d returns run1.d with path C:\data\; a string with no separator returns the
        /// whole string and an empty path. A null argument throws when its Length is read.
        /// </summary>
        public static string SplitAnalysisPathAndName(
                                        string  analysisFullPath,
                                    out string  analysisPath
                                ) 
        {
            analysisPath = "";
            string analysisName = "";
            string fullClrString = analysisFullPath;
            int fullClrStrLen = fullClrString.Length;
            // The lowercased copy is used only to locate the separator; both substrings are cut
            // from the unchanged original, so the returned name keeps its case.
            analysisFullPath = analysisFullPath.ToLower(CultureInfo.InvariantCulture);
            int lastIndexOfSep = analysisFullPath.LastIndexOf(Path.DirectorySeparatorChar);
            analysisName = fullClrString.Substring(lastIndexOfSep + 1);
            int nameLength = fullClrStrLen - analysisName.Length;
            analysisPath = fullClrString.Substring(0,nameLength);
            return analysisName;
        }

        /// <summary>
        /// Method to begin the data writing the MzData format
        /// </summary>
        /// <param name="strXmlFileName"> mzdata file name</param>
        /// <param name="dataFileName"> input data file path</param>
        /// <param name="assemblyName"> assembly name of the observer</param>
        /// <param name="assemblyVersion"> version of the assembly</param>
        /// <param name="fileTypeVersion"> version of the file type</param>
        /// <param name="sampleDataTable"> sample table values</param>
        /// <param name="isDeisotoped"> is the data peak deisotoped</param>
        /// <param name="isChargeStateAssigned"> is the charge state assigned</param>
        /// <param name="peakThreshold"> threshold that is used for processing</param>
        /// <param name="storageMode"> storage mode of the data</param>
        /// <param name="msdetails"> MS details</param>
        /// <param name="samplingPeriod"> sampling period</param>
        /// <param name="spectrumCount"> spectrum count of the data</param>
        /// <param name="devType"> device type</param>
        public void BeginDataWriting(string strXmlFileName, string dataFileName, string assemblyName, string assemblyVersion,
                                     string fileTypeVersion, DataTable sampleDataTable,
                                    bool isDeisotoped, bool isChargeStateAssigned, int peakThreshold, MSStorageMode storageMode,
                                     IMSDetails msdetails, double samplingPeriod, long spectrumCount, DeviceType devType)
        {
            // The order matters: the fields are stored first because WriteDescription reads them,
            // and CreateXmlFile must run before any element is written. Any existing file at
            // strXmlFileName is deleted. The method returns with spectrumList open, ready for
            // WriteToMzDataFormat calls.
            this.m_TotSpectrumCountToWrite = 0;
            this.m_DataFileName = dataFileName;
            this.m_AssemblyName = assemblyName;
            this.m_AssemblyVersion = assemblyVersion;
            this.m_DataFileVersion = fileTypeVersion;
            this.m_SampleTable = sampleDataTable;
            this.m_IsDeisotoped = isDeisotoped;
            this.m_IsChargeStateAssigned = isChargeStateAssigned;
            this.m_PeakProcessingThreshold = peakThreshold;
            this.m_StorageMode = storageMode;
            this.CreateXmlFile(strXmlFileName);
            this.InitializeMzDataFile();
            this.WriteDescription(msdetails, samplingPeriod, devType);
            this.m_MzDataWriter.WriteStartElement("spectrumList");
            // The declared count is written now; if a different number of spectra is written,
            // EndDataWriting rewrites this attribute afterwards.
            this.m_MzDataWriter.WriteAttributeString("count", spectrumCount.ToString(CultureInfo.InvariantCulture));
            m_SpectrumIter = 0;
            this.m_TotSpectrumCountToWrite = spectrumCount;
        }
        /// <summary>
        /// Write the individual spectrum
        /// </summary>
        /// <param name="samplingType">spectrum sampling type</param>
        /// <param name="specTimeRange">spectrum time range</param>
        /// <param name="msDetails">spectrum's ms details</param>
        /// <param name="xArray">spectrum X-array</param>
        /// <param name="yArray">spectrum y-array</param>
        public void WriteToMzDataFormat(XSamplingType samplingType, IRange specTimeRange, IMSDetails msDetails, double[] xArray, float[] yArray, ref System.Collections.Hashtable scanIdToSpecIdMap)
        {
            // Valid only between BeginDataWriting and EndDataWriting, while the writer is open;
            // each call appends exactly one spectrum element.
            WriteSpectrumList(samplingType, specTimeRange, msDetails, xArray, yArray, ref  scanIdToSpecIdMap);

        }

        public void WriteToMzDataFormat(XSamplingType samplingType, IRange specTimeRange, IMSDetails msDetails, IPeakList  peakList, ref System.Collections.Hashtable scanIdToSpecIdMap)
        {
            // Peak-list form of the call above, with the same open-writer requirement.
            WriteSpectrumList(samplingType, specTimeRange, msDetails, peakList, ref  scanIdToSpecIdMap);

        }

        /// <summary>
        /// Method to close the mzdata file 
        /// </summary>
        public void EndDataWriting()
        {
            // Returns at once when writing never began or has already ended, so a repeated call
            // does nothing.
            if (m_MzDataWriter == null)
            {
                return;
            }
            // Ends the spectrumList element opened by BeginDataWriting; closing the writer then
            // flushes and releases the file.
            this.m_MzDataWriter.WriteEndElement();
            this.m_MzDataWriter.Close();
            this.m_MzDataWriter = null;
            // The count check runs after the writer is closed because UpdateSpectrumCount reloads
            // the file from disk; for example, 100 declared and 98 written rewrites count to 98.
            if (this.m_TotSpectrumCountToWrite != this.m_SpectrumIter)
            {
                UpdateSpectrumCount();
            }
        }
        /// <summary>
        /// update the spectrum count of mzdata file
        /// </summary>
        private void UpdateSpectrumCount()
        {
            // Loads the whole finished file into memory, sets the count of the first spectrumList
            // element to m_SpectrumIter, and saves the document back over the same path.
            // XmlResolver is null so no external resources are fetched during the load.
            XmlDocument doc = null;
            try
            {
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(this.m_MzDataXmlFileName);
                // The "//spectrumList" query matches anywhere in the document and returns the
                // first match; a missing element is reported as an InvalidProgramException.
                XmlNode root = doc.SelectSingleNode("//spectrumList");
                if (root == null)
                {
                    throw new System.InvalidProgramException("spectrumlist node not found");
                }
                XmlElement elem = root as System.Xml.XmlElement;
                string count = elem.GetAttribute("count");
                elem.SetAttribute("count", m_SpectrumIter.ToString(CultureInfo.InvariantCulture));
                doc.Save(this.m_MzDataXmlFileName);
            }
            catch (System.OutOfMemoryException)
            {
                BUF.ThrowUserMessageError(BaseDataAccessMessages.InsufficientMemory);
            }
            finally
            {
                doc = null;
            }
        }
        /// <summary>
        ///  method to validate the given mzdata file
        /// </summary>
        /// <param name="mzDataFile">mzdata file with full path</param>
        public void ValidateFile(string mzDataFile)
        {
            // Throws on the first schema violation through the validation handler, and throws
            // ArgumentNullException for a null or empty file name.
            ValidateMzdataFile(mzDataFile);
        }

        /// <summary>
        /// Internal switch that defaults to EntireDataFile; only precursor spectrumRef resolution
        /// reads it.
        /// </summary>
        internal MzDataExportMode WhichExportMode
        {
            get { return m_exportMode; }
            set { m_exportMode = value; }
        }
    }
}
