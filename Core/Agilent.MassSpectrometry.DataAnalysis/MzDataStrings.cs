/*
 * Holds the fixed strings for mzData export: progress messages, the schema file name, and the
 * element, attribute and value names of the mzData XML format. They are grouped by the part of the
 * document they belong to: header, admin, instrument and processing, spectrum description,
 * precursors and binary peak arrays. Every member is a compile-time constant, so each use of one
 * is fixed when the code is built.
 */
using System;
namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Strings used by mz data export
  
    /// <summary>
    /// Sealed, internal and given only a private constructor, the class cannot be created or
    /// derived from and serves only as a holder for its constants.
    /// </summary>
    sealed internal class MzDataStrings
    {

        #region stuff

        /// <summary>
        /// Progress text for the export. STR_EXPORTSPECTRUM ends in a space, so text appended to it
        /// stays separated from the last word.
        /// </summary>
        public const string STR_START = "Starting";
        public const string STR_DONE_INITFILE = "Initializing file";

        public const string STR_DONE_EXPORTINGFILE = "Done exporting file";

        public const string STR_EXPORTSPECTRUM = "Exporting spectrum information ";

        //sections of the header
        public const string MzData_SchemaFileName = "mzdata.xsd";
        /// <summary>
        /// A cvParam names a controlled-vocabulary term through cvLabel, accession, name and value.
        /// A userParam is the free-form form of the same name and value pair.
        /// </summary>
        public const string CVParam = "cvParam";
        public const string CVLabel = "cvLabel";
        public const string Accession = "accession";
        public const string Name = "name";
        public const string Value = "value";
        public const string UserParam = "userParam";

        //section tags
        public const string MZData = "mzData";
        /// <summary>
        /// Version goes with the mzData root name above. The strings after it are the names used
        /// for controlled-vocabulary lookups and the header's descriptive fields.
        /// </summary>
        public const string Version = "version";
         


        public const string AccessionNumber = "accessionNumber";
        public const string CVLookup = "cvLookup";
        public const string FullName = "fullName";
        public const string Address = "address";
        public const string Description = "description";
        #region Admin segment of header
        public const string Admin = "admin";
        public const string SampleName = "sampleName";
        public const string SampleDescription = "sampleDescription";
		public const string Comment = "comment";
        public const string SourceFile = "sourceFile";
        public const string NameOfFile = "nameOfFile";
		public const string PathToFile = "pathToFile";
        public const string FileType = "fileType";
        public const string Contact = "contact";
        public const string Institution = "institution";
        public const string ContactInfo = "contactInfo";
        public const string Instrument = "instrument";
        public const string InstrumentName = "instrumentName";
        #endregion

        #region Instrument and processing nodes
        public const string Source = "source";
        public const string AnalyzerList = "analyzerList";
        public const string Count = "count";
        public const string Analyzer = "analyzer";
        public const string Detector = "detector";
        public const string Additional = "additional";
        public const string DataProcessing = "dataProcessing";
        public const string Software = "software";
        public const string Comments = "comments";
        public const string CompletionTime = "completionTime";
        public const string ProcessingMethod = "processingMethod";
        #endregion

        #region General Spectrum Stuff

        public const string SpectrumList = "spectrumList";
        public const string Spectrum = "spectrum";
        public const string Id = "id";
        public const string SpectrumDesc = "spectrumDesc";
        public const string SpectrumSettings = "spectrumSettings";
        public const string AcqSpecification = "acqSpecification";
        public const string SpectrumType = "spectrumType";
        /// <summary>
        /// Discrete and continuous are values of spectrumType rather than names of elements. Sum
        /// and average likewise are values of methodOfCombination.
        /// </summary>
        public const string Discrete = "discrete";
        public const string Continuous_Spectra = "continuous";
        public const string MethodOfCombination = "methodOfCombination";
        public const string Sum = "sum";
        public const string Average = "average";
        public const string Acquisition = "acquisition";
        public const string AcqNumber = "acqNumber";
        #endregion


        #region Spectrum instrument
        public const string SpectrumInstrument = "spectrumInstrument";
        public const string MSLevel = "msLevel";
        //mz range
        public const string MzRangeStart = "mzRangeStart";
        /// <summary>
        /// The start and stop names together give the m/z bounds recorded for a spectrum.
        /// </summary>
        public const string MzRangeStop = "mzRangeStop";
		#endregion
		
        #region Precursor details
        public const string PrecursorList = "precursorList";
        public const string Precursor = "precursor";
        /// <summary>
        /// SpectrumRef points a precursor back at the id of another spectrum. IonSelection and
        /// activation hold that precursor's details.
        /// </summary>
        public const string SpectrumRef = "spectrumRef";
        public const string IonSelection = "ionSelection";
        public const string Activation = "activation";
        #endregion

        #region Binary data details
        /// <summary>
        /// Each of the two binary arrays, for m/z and for intensity, carries a data item that is
        /// described by precision, endian and length.
        /// </summary>
        public const string MzArrayBinary = "mzArrayBinary";
        public const string IntenArrayBinary = "intenArrayBinary";
        public const string Data = "data";
        public const string Precision = "precision";
        public const string Endian = "endian";
        public const string Length = "length";
		#endregion

        #endregion
		
		
        private MzDataStrings() { }

    }
    #endregion
}
