using System;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Type of the user message
    /// </summary>
    public enum UserMessageType
    {
        /// <summary>
        /// Error. Computed data normally NOT available after this error. 
        /// For example there is nothing wrong to continue, but data is not computed. 
        /// Exception is situation when you are trying to open something 
        /// and data is not determined for this file. 
        /// </summary>
        Error,

        /// <summary>
        /// Warning. User should be informed but data is normally available.
        /// For example edit table has failure in one row.
        /// </summary>
        Warning,

        /// <summary>
        /// Information. For example operation canceled.
        /// </summary>
        Information,
        Info = Information,

        /// <summary>
        /// Internal error: a fault of the program rather than of the user's data.
        /// </summary>
        InternalError,

        // The spellings of the data file export program.
        ERROR = Error,
        WARNING = Warning,
        INFORMATION = Information,
    }

    /// <summary>
    /// Defines user message for data analysis related component 
    /// </summary>
    public interface IUserMessage : ISerializable
    {
        /// <summary>
        /// User message type
        /// </summary>
        UserMessageType UserMessageType { get; }

        /// <summary>
        /// User message
        /// </summary>
        string Message { get; }

        /// <summary>
        /// User message details
        /// </summary>
        string Details { get; }

        /// <summary>
        /// User message help file topic
        /// </summary>
        int HelpId { get; }

        /// <summary>
        /// Locaized help file for user messages
        /// </summary>
        string HelpFile { get; }

        /// <summary>
        /// Origin of the message 
        /// </summary>
        ProgramModule MessageOrigin { get; }

        /// <summary>
        /// Id of the message
        /// </summary>
        Enum MessageId { get; }
    }

    /// <summary>
    /// Program execution module
    /// </summary>
    public enum ProgramModule
    {
        /// <summary>
        /// Base Common module
        /// </summary>
        BaseCommon,

        /// <summary>
        /// Base MsUtils module
        /// </summary>
        BaseMsUtils,

        /// <summary>
        /// Base DataAccess module
        /// </summary>
        BaseDataAccess,

        /// <summary>
        /// Base DataWriter module
        /// </summary>
        BaseDataWriter,

        /// <summary>
        /// Export/Report services
        /// </summary>
        BaseExport,

        /// <summary>
        /// Compound correlation engine
        /// </summary>
        CompoundCorrelationEngine,

        /// <summary>
        /// Database search module
        /// </summary>
        CoreDbSearch,

        /// <summary>
        /// Deconvolution module
        /// </summary>
        CoreDeconvolute,

        /// <summary>
        /// DataSet facades. Presents data from translator in user friendly format
        /// </summary>
        CoreFacades,

        /// <summary>
        /// SCDA module
        /// </summary>
        CoreScda,

        /// <summary>
        /// Spectral library search module
        /// </summary>
        CoreSpectralLibrarySearch,

        /// <summary>
        /// Common data types
        /// </summary>
        CoreTypes,

        /// <summary>
        /// Mass Profiler compound correlation UI module
        /// </summary>
        CoreUI,

        /// <summary>
        /// Axix IMS reader
        /// </summary>
        MassSpecDataReader,

        /// <summary>
        /// Reports module
        /// </summary>
        Reports,

        /// <summary>
        /// Translator Service
        /// </summary>
        Translators,

        /// <summary>
        /// Wiff translator module
        /// </summary>
        WiffTranslator,

        /// <summary>
        /// ChemStation MS translator module
        /// </summary>
        ChemstationTranslator,

        /// <summary>
        /// MFE Base components
        /// </summary>
        MfeBase,

        /// <summary>
        /// MFE Engine components
        /// </summary>
        MfeEngine,

        /// <summary>
        /// Composition calculator engine
        /// </summary>
        CompositionCalculatorEngine,

        /// <summary>
        /// Application module
        /// </summary>
        Application,

        /// <summary>
        /// Parameter editor (the name the presentation layer's messages use)
        /// </summary>
        ParameterEditor,

        /// <summary>
        /// Data analysis core UI module
        /// </summary>
        DACore,

        /// <summary>
        /// Sequence and mass matching (bio-confirm) module
        /// </summary>
        BioConfirm,

        /// <summary>
        /// Find compounds (by formula, by MS/MS, by MRM)
        /// </summary>
        CoreFindCompounds,

        /// <summary>
        /// Tables that show data sets (result and peak tables)
        /// </summary>
        CoreDataAdaptors,

        /// <summary>
        /// Formula and sample information editing in the tables
        /// </summary>
        FormulaEditor,

        /// <summary>
        /// Spectral library search (the name library search messages use)
        /// </summary>
        MassSpectralSearch = CoreSpectralLibrarySearch,

        /// <summary>
        /// Common utilities (the name library search messages use)
        /// </summary>
        Utilities = BaseCommon,

        /// <summary>
        /// Reading of data and database files (the name the CSV database reader uses)
        /// </summary>
        VendorFileDataAccess = BaseDataAccess,

        /// <summary>
        /// No module named (the database search's own messages)
        /// </summary>
        NotSet = -1,

        /// <summary>
        /// Core controls (the name find by formula's messages use)
        /// </summary>
        CCCoreCtrls = CoreUI,

        /// <summary>
        /// Common UI (the name the compound table's messages use)
        /// </summary>
        Common_UI = CoreUI,

        /// <summary>
        /// Mass spectral library access (the name the library read messages use)
        /// </summary>
        MSLib = CoreSpectralLibrarySearch,

        /// <summary>
        /// The qualitative analysis application (the name the logic's messages use)
        /// </summary>
        MassHunterQualitativeAnalysis = Application,
    }
}
