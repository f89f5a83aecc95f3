// Device-layer stand-in: the enums of the instrument data reader that the
// program's parts share (the reader itself is DataFolder.cs). Enum members that callers spell
// several ways are members of the same value, except where one switch of the
// program names two of the spellings: those get values of their own.
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Polarity of the ions of a scan or a filter.</summary>
    public enum IonPolarity
    {
        Positive = 0,
        ipPositive = Positive,
        Negative = 1,
        ipNegative = Negative,
        /// <summary>Both polarities (as a filter: any).</summary>
        Mixed = 2,
        Both = Mixed,
        Bipolar = Mixed,
        Either = Mixed,
        Unspecified = 3,
        Unknown = Unspecified,
        Unassigned = Unspecified,
        NotDefined = Unspecified,
        Undefined = Unspecified,
        IonPolarityUnknown = Unspecified,
        NotApplicable = Unspecified,
        Auto = 4,
        Ambiguous = 5,
        UserConf = 6,
        EibMs = 7,
    }

    /// <summary>MS level of a scan or a filter.</summary>
    public enum MSLevel
    {
        All = 0,
        AllMSLevels = All,
        MS = 1,
        MS1 = MS,
        MSOnly = MS,
        MS1Spectrum = MS,
        MSMS = 2,
        MS2 = MSMS,
        MSn = MSMS,
        MS2NonIsolated = 3,
        // No particular level: all levels (auto MS/MS asks for the file's levels so).
        Undefined = All,
        Unspecified = All,
    }

    /// <summary>Scan types (bit flags: a file's scan types and a filter combine them).</summary>
    [Flags]
    public enum MSScanType
    {
        None = 0,
        UNASSIGNED = None,
        Scan = 0x0001,
        FullScan = Scan,
        MSScan = Scan,
        MSProfile = Scan,
        SIM = 0x0002,
        ProductIon = 0x0004,
        PrecursorIon = 0x0008,
        NeutralLoss = 0x0010,
        NeutralGain = 0x0020,
        MRM = 0x0040,
        SRM = MRM,
        MultipleReaction = MRM,
        SMRM = 0x0080,
        AllIon = 0x0100,
        AnalogScan = 0x0200,
        MIKES = 0x0400,
        CAF = 0x0800,
        MBMS = 0x1000,
        Fragmentor = 0x2000,
        MS_MS_ABU = ProductIon,
        MSQuantitation = 0x8000,
        /// <summary>Every MS1 scan type.</summary>
        AllMS = Scan | SIM,
        MS = AllMS,
        /// <summary>Every MS/MS scan type.</summary>
        AllMSN = ProductIon | PrecursorIon | NeutralLoss | NeutralGain | MRM | SMRM | AllIon,
        All = AllMS | AllMSN,
    }

    /// <summary>Kind of device that recorded a signal.</summary>
    public enum DeviceType
    {
        Unknown = 0,
        Unspecified = Unknown,
        UNASSIGNED = Unknown,
        NA = Unknown,
        NoDevice = Unknown,
        NotFound = Unknown,
        Mass = 1,
        MS = Mass,
        MassSpecDetector = Mass,
        Quadrupole = 2,
        Quad = Quadrupole,
        QUAD = Quadrupole,
        QuadFullScan = Quadrupole,
        MassSelectiveDetector = Quadrupole,
        TimeOfFlight = 3,
        TOF = TimeOfFlight,
        Tof = TimeOfFlight,
        TOFMS = TimeOfFlight,
        /// <summary>Own value: a switch of the program names it beside Tof.</summary>
        ESTof = 26,
        QuadrupoleTimeOfFlight = 4,
        QTOF = QuadrupoleTimeOfFlight,
        QTof = QuadrupoleTimeOfFlight,
        QTofMs = QuadrupoleTimeOfFlight,
        /// <summary>Own value: a switch of the program names it beside QTofMs.</summary>
        QToFMs = 25,
        TandemQuadrupole = 5,
        TripleQuadrupole = TandemQuadrupole,
        QQQ = TandemQuadrupole,
        Qqq = TandemQuadrupole,
        QqqMs = TandemQuadrupole,
        QqqMS = TandemQuadrupole,
        /// <summary>Own value: a switch of the program names it beside QqqMS.</summary>
        QqqScan = 27,
        /// <summary>Own value: a switch of the program names it beside QqqMS.</summary>
        QqqMsHrRaw = 28,
        IonTrap = 6,
        IT = IonTrap,
        IonTrapMs = IonTrap,
        ICR = 7,
        MAGNETIC_SECTOR = 8,
        Dq = 9,
        DiodeArrayDetector = 10,
        DAD = DiodeArrayDetector,
        DAD1 = DiodeArrayDetector,
        DAD_2 = DiodeArrayDetector,
        DadUltraVioletDetector = DiodeArrayDetector,
        UV6000LPDA = DiodeArrayDetector,
        MultiWavelengthDetector = 11,
        MWD = MultiWavelengthDetector,
        VariableWavelengthDetector = 12,
        UltraVioletDetector = 13,
        UVVisible = UltraVioletDetector,
        /// <summary>Own value: a switch of the program names it beside UltraVioletDetector.</summary>
        ChemStationUltraVioletDetector = 29,
        /// <summary>Own value: a switch of the program names it beside UltraVioletDetector.</summary>
        UVDataSource = 30,
        /// <summary>Own value: a switch of the program names it beside UltraVioletDetector.</summary>
        UVDetectorNumber1 = 31,
        UVDetectorNumber2 = 14,
        UVDetectorNumber3 = 15,
        FluorescenceDetector = 16,
        Agilent1200FluorescenceDetector = FluorescenceDetector,
        DADFLD = 17,
        DADCombinedChromatogram = 18,
        CompositeUVDataSource = 19,
        CompositeUVDataSourceNumber2 = 20,
        CompositeUVDataSourceNumber3 = 21,
        CompositeDadDataSourceAndComprehensive = 22,
        ADC = 23,
        Other = 24,
    }

    /// <summary>Kinds of data a device stores (bit flags).</summary>
    [Flags]
    public enum StoredDataType
    {
        DEFAULT = 0,
        MassSpecDevice = 0x0001,
        Ms = MassSpecDevice,
        MSStorage = MassSpecDevice,
        Chromatogram = 0x0002,
        UVData = 0x0004,
        AnalogSignals = 0x0008,
        BDAData = 0x0010,
        PumpChanAbsTime = 0x0020,
        StatusLog = 0x0040,
        TimeWindowContours = 0x0080,
    }

    /// <summary>Ionization mode of the ion source.</summary>
    [Flags]
    public enum IonizationMode
    {
        Unspecified = 0,
        Unassigned = Unspecified,
        NoIonMode = Unspecified,
        Undefined = Unspecified,
        NotSpecified = Unspecified,
        ESI = 0x0001,
        ElectrosprayIon = ESI,
        NSI = 0x0002,
        NanoSpray = NSI,
        EI = 0x0004,
        CI = 0x0008,
        APCI = 0x0010,
        FAB = 0x0020,
        FD = 0x0040,
        FI = 0x0080,
        LDI = 0x0100,
        LSIMS = 0x0200,
        UV = 0x0400,
    }
}

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Categories of a data file's sample information.</summary>
    public enum SampleCategory
    {
        Default = 0,
        Acquisition = 1,
        Analysis = 2,
        InformationText = 3,
    }

    /// <summary>How the sample was separated before the detectors.</summary>
    public enum SeparationTechnique
    {
        None = 0,
        LC = 1,
        GC = 2,
        CE = 3,
    }
}
