/*
 * Holds the settings of a print, report or export command as keyed parameters, plus three run-time
 * values kept as plain fields. The constructor registers each parameter under its Key string with
 * a starting value and a display label. Every property then reads or writes through PSetParameters
 * with that same key, so a key must be put before its property is used. The copy constructor
 * leaves the keyed parameters to the base set and assigns the plain fields itself. Subclasses
 * choose any defaults that differ and supply MakeClone.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>What a print, report or export command makes and where it puts it.</summary>
    public interface IPSetReportCommand : IParameterSet
    {
        ReportContents SelectedContents { get; set; }

        ReportDestination SelectedDestination { get; set; }

        string DestinationPath { get; set; }

        bool UseDefaultFilename { get; set; }

        bool OverwriteExistingData { get; set; }

        ContentToInclude ResultsToInclude { get; set; }

        string TableTitle { get; set; }

        string Delimiter { get; set; }

        bool EnableSpectralPeakLimit { get; set; }

        long SpectralPeakLimit { get; set; }

        bool ShowOverlayedSignals { get; set; }

        bool IsFilteredRowRequired { get; set; }

        /// <summary>
        /// DataItemID, TopPlotID and UseBlockingCall sit on the interface like the others, but
        /// PSetReportCommandBase backs them with plain fields, not keyed parameters.
        /// </summary>
        int DataItemID { get; set; }

        long TopPlotID { get; set; }

        bool UseBlockingCall { get; set; }
    }

    /// <summary>What a print, report or export command makes and where it puts it.</summary>
    [Serializable]
    public abstract class PSetReportCommandBase : ParameterSet, IPSetReportCommand
    {
        /// <summary>
        /// Key strings are the names values are stored under, and some differ from the property
        /// names (KeyReportDestination backs SelectedDestination). Changing a string here changes
        /// where the value lives, not just a label.
        /// </summary>
        public static readonly string KeySelectedContents = "SelectedContents";
        public static readonly string KeyReportDestination = "ReportDestination";
        public static readonly string KeyDestinationPath = "DestinationPath";
        public static readonly string KeyUseDefaultFilename = "UseDefaultFilename";
        public static readonly string KeyOverwriteExistingData = "OverwriteExistingData";
        public static readonly string KeyResultsToInclude = "ResultsToInclude";
        public static readonly string KeyTableTitle = "TableTitle";
        public static readonly string KeyDelimiter = "Delimiter";
        public static readonly string KeyEnableSpectralPeakLimit = "EnableSpectralPeakLimit";
        public static readonly string KeySpectralPeakLimit = "SpectralPeakLimit";
        public static readonly string KeyShowOverlayedSignals = "ShowOverlayedSignals";
        public static readonly string KeyIsFilteredRowRequired = "IsFilteredRowRequired";

        public PSetReportCommandBase()
        {
            // The first argument of each factory is the starting value, as Bool(true) and Str(",")
            // show, and the last string is the label shown for the parameter. A new command makes
            // the software default report, sends it to the printer, includes all results and uses
            // a comma delimiter.
            PSetParameters.Put(this, KeySelectedContents, PSetParameters.Enum<ReportContents>(ReportContents.SoftwareDefaultReport), "Contents");
            PSetParameters.Put(this, KeyReportDestination, PSetParameters.Enum<ReportDestination>(ReportDestination.Printer), "Destination");
            PSetParameters.Put(this, KeyDestinationPath, PSetParameters.Str(string.Empty), "Destination file");
            PSetParameters.Put(this, KeyUseDefaultFilename, PSetParameters.Bool(true), "Use default file name");
            PSetParameters.Put(this, KeyOverwriteExistingData, PSetParameters.Bool(true), "Overwrite existing file");
            PSetParameters.Put(this, KeyResultsToInclude, PSetParameters.Enum<ContentToInclude>(ContentToInclude.AllResults), "Results to include");
            PSetParameters.Put(this, KeyTableTitle, PSetParameters.Str(string.Empty), "Title");
            PSetParameters.Put(this, KeyDelimiter, PSetParameters.Str(","), "Delimiter");
            // The peak limit and its switch are separate parameters. Turning the switch off leaves
            // the number (50 at start) in place, so re-enabling it gets the same number back.
            PSetParameters.Put(this, KeyEnableSpectralPeakLimit, PSetParameters.Bool(false), "Limit spectral peaks");
            PSetParameters.Put(this, KeySpectralPeakLimit, PSetParameters.LongAtLeast(50, 1), "Spectral peaks");
            PSetParameters.Put(this, KeyShowOverlayedSignals, PSetParameters.Bool(false), "Overlay signals");
            PSetParameters.Put(this, KeyIsFilteredRowRequired, PSetParameters.Bool(false), "Only filtered rows");
        }

        /// <summary>
        /// Copies the three plain fields by hand because they are not among the keyed parameters. A
        /// new plain field must be assigned here too, or copies and clones will reset it.
        /// </summary>
        public PSetReportCommandBase(PSetReportCommandBase source)
            : base(source)
        {
            m_dataItemID = source.m_dataItemID;
            m_topPlotID = source.m_topPlotID;
            m_useBlockingCall = source.m_useBlockingCall;
        }

        /// <summary>
        /// Each property is a typed view of one keyed parameter; the type argument of Get and Set
        /// must match the type the parameter was put with in the constructor.
        /// </summary>
        public ReportContents SelectedContents
        {
            get { return PSetParameters.Get<ReportContents>(this, KeySelectedContents); }
            set { PSetParameters.Set<ReportContents>(this, KeySelectedContents, value); }
        }

        public ReportDestination SelectedDestination
        {
            get { return PSetParameters.Get<ReportDestination>(this, KeyReportDestination); }
            set { PSetParameters.Set<ReportDestination>(this, KeyReportDestination, value); }
        }

        public string DestinationPath
        {
            get { return PSetParameters.Get<string>(this, KeyDestinationPath); }
            set { PSetParameters.Set<string>(this, KeyDestinationPath, value); }
        }

        public bool UseDefaultFilename
        {
            get { return PSetParameters.Get<bool>(this, KeyUseDefaultFilename); }
            set { PSetParameters.Set<bool>(this, KeyUseDefaultFilename, value); }
        }

        public bool OverwriteExistingData
        {
            get { return PSetParameters.Get<bool>(this, KeyOverwriteExistingData); }
            set { PSetParameters.Set<bool>(this, KeyOverwriteExistingData, value); }
        }

        public ContentToInclude ResultsToInclude
        {
            get { return PSetParameters.Get<ContentToInclude>(this, KeyResultsToInclude); }
            set { PSetParameters.Set<ContentToInclude>(this, KeyResultsToInclude, value); }
        }

        public string TableTitle
        {
            get { return PSetParameters.Get<string>(this, KeyTableTitle); }
            set { PSetParameters.Set<string>(this, KeyTableTitle, value); }
        }

        public string Delimiter
        {
            get { return PSetParameters.Get<string>(this, KeyDelimiter); }
            set { PSetParameters.Set<string>(this, KeyDelimiter, value); }
        }

        public bool EnableSpectralPeakLimit
        {
            get { return PSetParameters.Get<bool>(this, KeyEnableSpectralPeakLimit); }
            set { PSetParameters.Set<bool>(this, KeyEnableSpectralPeakLimit, value); }
        }

        public long SpectralPeakLimit
        {
            get { return PSetParameters.Get<long>(this, KeySpectralPeakLimit); }
            set { PSetParameters.Set<long>(this, KeySpectralPeakLimit, value); }
        }

        public bool ShowOverlayedSignals
        {
            get { return PSetParameters.Get<bool>(this, KeyShowOverlayedSignals); }
            set { PSetParameters.Set<bool>(this, KeyShowOverlayedSignals, value); }
        }

        public bool IsFilteredRowRequired
        {
            get { return PSetParameters.Get<bool>(this, KeyIsFilteredRowRequired); }
            set { PSetParameters.Set<bool>(this, KeyIsFilteredRowRequired, value); }
        }

        /// <summary>
        /// These fields are [NonSerialized], so they are left out of a serialized set. Binary
        /// deserialization runs no field initializers, so they come back as 0 and false rather than
        /// -1.
        /// </summary>
        [NonSerialized]
        private int m_dataItemID = -1;
        [NonSerialized]
        private long m_topPlotID = -1;
        [NonSerialized]
        private bool m_useBlockingCall;

        /// <summary>Id of the data item the command reports (not saved).</summary>
        public int DataItemID
        {
            // Plain get and set with no range check; any int is accepted, including negative
            // values other than -1.
            get { return m_dataItemID; }
            set { m_dataItemID = value; }
        }

        /// <summary>Id of the item of the top pane (not saved).</summary>
        public long TopPlotID
        {
            get { return m_topPlotID; }
            set { m_topPlotID = value; }
        }

        /// <summary>Whether the caller waits until the report is made (not saved).</summary>
        public bool UseBlockingCall
        {
            get { return m_useBlockingCall; }
            set { m_useBlockingCall = value; }
        }
    }
}
