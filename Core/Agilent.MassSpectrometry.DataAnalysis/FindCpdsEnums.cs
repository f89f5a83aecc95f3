namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Where the targets of find by formula come from. The spellings that several callers use for
    /// one source are members of the same value.
    /// </summary>
    public enum FormulaSource
    {
        /// <summary>
        /// No source
        /// </summary>
        [DisplayTextResource("FormulaSource_None")]
        None = 0,

        /// <summary>
        /// A compound database (a CSV file or a compound library)
        /// </summary>
        [DisplayTextResource("FormulaSource_Database")]
        Database = 1,

        /// <summary>
        /// The formulas listed in the method
        /// </summary>
        [DisplayTextResource("FormulaSource_Formulas")]
        Formulas = 2,

        /// <summary>
        /// The formula column of the worklist
        /// </summary>
        [DisplayTextResource("FormulaSource_Worklist")]
        Worklist = 3,

        /// <summary>
        /// A compound exchange format (CEF) file
        /// </summary>
        Cef = 4,

        /// <summary>
        /// An existing compound (a compound entered by hand)
        /// </summary>
        Compound = 5,

        /// <summary>
        /// The compound groups of the analyses
        /// </summary>
        CompoundGroup = 6,

        /// <summary>
        /// The results of the formula calculator
        /// </summary>
        MfgCalculator = 7,

        /// <summary>
        /// Confirmation of exact biological species
        /// </summary>
        ExactBiologicalSpeciesConfirm = 8,

        /// <summary>
        /// Targets from a database (same as Database)
        /// </summary>
        Tgt = Database,

        /// <summary>
        /// Same as Database
        /// </summary>
        LocalCompoundDatabaseASCII = Database,

        /// <summary>
        /// Same as Database
        /// </summary>
        UserDB = Database,

        /// <summary>
        /// Confirmation of the formulas the method lists (same as Formulas)
        /// </summary>
        Confirm = Formulas,

        /// <summary>
        /// Same as Formulas
        /// </summary>
        Method = Formulas,

        /// <summary>
        /// Same as Formulas
        /// </summary>
        TextBox = Formulas,

        /// <summary>
        /// Reconciliation with the formulas of the worklist (same as Worklist)
        /// </summary>
        Reconsile = Worklist,

        /// <summary>
        /// Same as Worklist
        /// </summary>
        ChemFormulaColumn = Worklist,

        /// <summary>
        /// Same as Cef
        /// </summary>
        CEF = Cef,

        /// <summary>
        /// Same as Cef
        /// </summary>
        CompoundExchangeFormat = Cef,

        /// <summary>
        /// Same as Compound
        /// </summary>
        ManualEntry = Compound
    }

    /// <summary>
    /// How the retention time window of an extraction is laid around the target's retention time.
    /// </summary>
    public enum RtExpansionMode
    {
        /// <summary>
        /// The same width on both sides
        /// </summary>
        Symmetric = 0,

        /// <summary>
        /// Own widths below and above
        /// </summary>
        Asymmetric = 1,

        /// <summary>
        /// Same as Symmetric
        /// </summary>
        Center = Symmetric,

        /// <summary>
        /// Same as Symmetric
        /// </summary>
        PLUSorMINUSsymmetried = Symmetric,

        /// <summary>
        /// Same as Asymmetric
        /// </summary>
        PLUSorMINUSasymmetric = Asymmetric
    }

    /// <summary>
    /// The unit of a mass tolerance window.
    /// </summary>
    public enum ToleranceWindowMzPpm
    {
        /// <summary>
        /// Width in m/z
        /// </summary>
        MassWindowMz = 0,

        /// <summary>
        /// Width in ppm
        /// </summary>
        MassWindowPpm = 1
    }

    /// <summary>
    /// How the spectra an algorithm made were extracted across the scan segments.
    /// </summary>
    public enum SpectrumExtractDetails
    {
        /// <summary>
        /// Per scan segment (nothing averaged)
        /// </summary>
        None = 0,

        /// <summary>
        /// Averaged across all collision energies
        /// </summary>
        AvgCe = 1,

        /// <summary>
        /// Same as AvgCe
        /// </summary>
        AcrossAllCollisionEnergy = AvgCe,

        /// <summary>
        /// Same as AvgCe
        /// </summary>
        AverageCE = AvgCe,

        /// <summary>
        /// Averaged across all fragmentor voltages
        /// </summary>
        AvgFv = 2
    }
}
