/*
 * Keeps the report settings that all reports share, as a keyed parameter set: page orientation and
 * size, whether sample information and empty columns are shown, caps on the number of chromatogram
 * and spectrum peaks, and axis ranges for six kinds of plot. Each cap and each range is paired
 * with its own boolean flag, and the two are separate parameters. Code reading a limit therefore
 * has to consult both the flag and the value. The constructor registers every parameter with its
 * default, the properties read and write them by key through PSetParameters, and cloning goes
 * through the copy constructor.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Settings all reports share: page, sample information, peak limits and plot limits.</summary>
    public interface IPSetCommonReportSettings : IParameterSet
    {
        ReportOrientationType Orientation { get; set; }

        ReportPageSize PageSize { get; set; }

        bool ShowSampleInformation { get; set; }

        bool HideEmptyColumns { get; set; }

        bool LimitChromPeaks { get; set; }

        long MaxChromPeaks { get; set; }

        bool LimitSpectrumPeaks { get; set; }

        long MaxSpectrumPeaks { get; set; }

        bool UseUserChromPlotLimits { get; set; }

        IRange UserChromPlotLimits { get; set; }

        bool UseCpdChromPlotLimits { get; set; }

        IRange CpdChromPlotLimits { get; set; }

        bool UseMsSpectrumPlotLimits { get; set; }

        IRange MsSpectrumPlotLimits { get; set; }

        bool UseMsMsSpectrumPlotLimits { get; set; }

        IRange MsMsSpectrumPlotLimits { get; set; }

        bool UseDeconvolutedSpectrumPlotLimits { get; set; }

        IRange DeconvolutedSpectrumPlotLimits { get; set; }

        bool UseUvSpectrumPlotLimits { get; set; }

        IRange UvSpectrumPlotLimits { get; set; }
    }

    /// <summary>Settings all reports share: page, sample information, peak limits and plot limits.</summary>
    [Serializable]
    public class PSetCommonReportSettings : ParameterSet, IPSetCommonReportSettings
    {
        /// <summary>
        /// Every getter and setter below looks its value up by one of these keys. A new setting
        /// therefore needs a key here, a Put in the constructor and a property, all using the same
        /// string field.
        /// </summary>
        public static readonly string KeyOrientation = "Orientation";
        public static readonly string KeyPageSize = "PageSize";
        public static readonly string KeyShowSampleInformation = "ShowSampleInformation";
        public static readonly string KeyHideEmptyColumns = "HideEmptyColumns";
        public static readonly string KeyLimitChromPeaks = "LimitChromPeaks";
        public static readonly string KeyMaxChromPeaks = "MaxChromPeaks";
        public static readonly string KeyLimitSpectrumPeaks = "LimitSpectrumPeaks";
        public static readonly string KeyMaxSpectrumPeaks = "MaxSpectrumPeaks";
        public static readonly string KeyUseUserChromPlotLimits = "UseUserChromPlotLimits";
        public static readonly string KeyUserChromPlotLimits = "UserChromPlotLimits";
        public static readonly string KeyUseCpdChromPlotLimits = "UseCpdChromPlotLimits";
        public static readonly string KeyCpdChromPlotLimits = "CpdChromPlotLimits";
        public static readonly string KeyUseMsSpectrumPlotLimits = "UseMsSpectrumPlotLimits";
        public static readonly string KeyMsSpectrumPlotLimits = "MsSpectrumPlotLimits";
        public static readonly string KeyUseMsMsSpectrumPlotLimits = "UseMsMsSpectrumPlotLimits";
        public static readonly string KeyMsMsSpectrumPlotLimits = "MsMsSpectrumPlotLimits";
        public static readonly string KeyUseDeconvolutedSpectrumPlotLimits = "UseDeconvolutedSpectrumPlotLimits";
        public static readonly string KeyDeconvolutedSpectrumPlotLimits = "DeconvolutedSpectrumPlotLimits";
        public static readonly string KeyUseUvSpectrumPlotLimits = "UseUvSpectrumPlotLimits";
        public static readonly string KeyUvSpectrumPlotLimits = "UvSpectrumPlotLimits";

        /// <summary>
        /// Registers each parameter under its key with a default value and a display text. The
        /// properties only read and write by key, so this is the one place where defaults, units
        /// and display precision are decided. Each parameter is built by a PSetParameters factory
        /// suited to its type: Enum, Bool, LongAtLeast or Range.
        /// </summary>
        public PSetCommonReportSettings()
        {
            PSetParameters.Put(this, KeyOrientation, PSetParameters.Enum<ReportOrientationType>(ReportOrientationType.Portrait), "Orientation");
            PSetParameters.Put(this, KeyPageSize, PSetParameters.Enum<ReportPageSize>(ReportPageSize.Letter), "Page size");
            PSetParameters.Put(this, KeyShowSampleInformation, PSetParameters.Bool(true), "Show sample information");
            PSetParameters.Put(this, KeyHideEmptyColumns, PSetParameters.Bool(true), "Hide empty columns");
            PSetParameters.Put(this, KeyLimitChromPeaks, PSetParameters.Bool(false), "Limit chromatogram peaks");
            // Both peak caps are built the same way, from 20 and 1. By default spectra are capped,
            // because LimitSpectrumPeaks starts true, while chromatograms are not, because
            // LimitChromPeaks starts false.
            PSetParameters.Put(this, KeyMaxChromPeaks, PSetParameters.LongAtLeast(20, 1), "Maximum chromatogram peaks");
            PSetParameters.Put(this, KeyLimitSpectrumPeaks, PSetParameters.Bool(true), "Limit spectral peaks");
            PSetParameters.Put(this, KeyMaxSpectrumPeaks, PSetParameters.LongAtLeast(20, 1), "Maximum spectral peaks");
            // Every Use flag in this group starts false, so by default none of the six plot ranges
            // below is switched on, even though each has a value.
            PSetParameters.Put(this, KeyUseUserChromPlotLimits, PSetParameters.Bool(false), "User chromatograms");
            // The user chromatogram range and the compound chromatogram range both start at 0 to
            // 10 minutes of retention time. They are independent parameters, so changing one
            // leaves the other as it is.
            PSetParameters.Put(this, KeyUserChromPlotLimits, PSetParameters.Range(0, 10, DataValueType.RetentionTime, DataUnit.Minutes, 2, 0), "User chromatogram range (min)");
            PSetParameters.Put(this, KeyUseCpdChromPlotLimits, PSetParameters.Bool(false), "Compound chromatograms");
            PSetParameters.Put(this, KeyCpdChromPlotLimits, PSetParameters.Range(0, 10, DataValueType.RetentionTime, DataUnit.Minutes, 2, 0), "Compound chromatogram range (min)");
            PSetParameters.Put(this, KeyUseMsSpectrumPlotLimits, PSetParameters.Bool(false), "MS spectra");
            // The MS range starts at 100 to 1000 m/z. The MS/MS range below starts lower, at 50 to
            // 1000 m/z. Both are typed as Mz with the Mz unit.
            PSetParameters.Put(this, KeyMsSpectrumPlotLimits, PSetParameters.Range(100, 1000, DataValueType.Mz, DataUnit.Mz, 2, 0), "MS spectrum range (m/z)");
            PSetParameters.Put(this, KeyUseMsMsSpectrumPlotLimits, PSetParameters.Bool(false), "MS/MS spectra");
            PSetParameters.Put(this, KeyMsMsSpectrumPlotLimits, PSetParameters.Range(50, 1000, DataValueType.Mz, DataUnit.Mz, 2, 0), "MS/MS spectrum range (m/z)");
            PSetParameters.Put(this, KeyUseDeconvolutedSpectrumPlotLimits, PSetParameters.Bool(false), "Deconvoluted spectra");
            // The deconvoluted range is typed as Mass in daltons rather than as Mz, and starts far
            // wider, at 1000 to 100000.
            PSetParameters.Put(this, KeyDeconvolutedSpectrumPlotLimits, PSetParameters.Range(1000, 100000, DataValueType.Mass, DataUnit.Daltons, 2, 0), "Deconvoluted spectrum range (Da)");
            PSetParameters.Put(this, KeyUseUvSpectrumPlotLimits, PSetParameters.Bool(false), "UV spectra");
            // The UV range, 190 to 600, is typed as a plain Double with no unit, and passes 0
            // where the other ranges pass 2. The nanometre unit appears only in its display text.
            PSetParameters.Put(this, KeyUvSpectrumPlotLimits, PSetParameters.Range(190, 600, DataValueType.Double, DataUnit.Dimensionless, 0, 0), "UV spectrum range (nm)");
        }

        /// <summary>
        /// Adds no parameters of its own; every setting in the copy comes from what the base
        /// constructor takes from source.
        /// </summary>
        public PSetCommonReportSettings(PSetCommonReportSettings source)
            : base(source)
        {
        }

        /// <summary>
        /// Builds the clone through the copy constructor, so it has the concrete type
        /// PSetCommonReportSettings and all twenty keys.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetCommonReportSettings(this);
        }

        public ReportOrientationType Orientation
        {
            get { return PSetParameters.Get<ReportOrientationType>(this, KeyOrientation); }
            set { PSetParameters.Set<ReportOrientationType>(this, KeyOrientation, value); }
        }

        public ReportPageSize PageSize
        {
            get { return PSetParameters.Get<ReportPageSize>(this, KeyPageSize); }
            set { PSetParameters.Set<ReportPageSize>(this, KeyPageSize, value); }
        }

        public bool ShowSampleInformation
        {
            get { return PSetParameters.Get<bool>(this, KeyShowSampleInformation); }
            set { PSetParameters.Set<bool>(this, KeyShowSampleInformation, value); }
        }

        public bool HideEmptyColumns
        {
            get { return PSetParameters.Get<bool>(this, KeyHideEmptyColumns); }
            set { PSetParameters.Set<bool>(this, KeyHideEmptyColumns, value); }
        }

        public bool LimitChromPeaks
        {
            get { return PSetParameters.Get<bool>(this, KeyLimitChromPeaks); }
            set { PSetParameters.Set<bool>(this, KeyLimitChromPeaks, value); }
        }

        /// <summary>
        /// Passes the value straight to PSetParameters.Set without any check of its own. Any bound
        /// belongs to the parameter registered in the constructor. Setting the cap does not turn on
        /// LimitChromPeaks.
        /// </summary>
        public long MaxChromPeaks
        {
            get { return PSetParameters.Get<long>(this, KeyMaxChromPeaks); }
            set { PSetParameters.Set<long>(this, KeyMaxChromPeaks, value); }
        }

        public bool LimitSpectrumPeaks
        {
            get { return PSetParameters.Get<bool>(this, KeyLimitSpectrumPeaks); }
            set { PSetParameters.Set<bool>(this, KeyLimitSpectrumPeaks, value); }
        }

        /// <summary>
        /// Like MaxChromPeaks, this cap is stored separately from its flag, LimitSpectrumPeaks, and
        /// setting one leaves the other unchanged.
        /// </summary>
        public long MaxSpectrumPeaks
        {
            get { return PSetParameters.Get<long>(this, KeyMaxSpectrumPeaks); }
            set { PSetParameters.Set<long>(this, KeyMaxSpectrumPeaks, value); }
        }

        public bool UseUserChromPlotLimits
        {
            get { return PSetParameters.Get<bool>(this, KeyUseUserChromPlotLimits); }
            set { PSetParameters.Set<bool>(this, KeyUseUserChromPlotLimits, value); }
        }

        /// <summary>
        /// Reads or replaces the IRange stored under the key. The matching UseUserChromPlotLimits
        /// flag is a separate parameter, so assigning a range does not switch it on.
        /// </summary>
        public IRange UserChromPlotLimits
        {
            get { return PSetParameters.Get<IRange>(this, KeyUserChromPlotLimits); }
            set { PSetParameters.Set<IRange>(this, KeyUserChromPlotLimits, value); }
        }

        public bool UseCpdChromPlotLimits
        {
            get { return PSetParameters.Get<bool>(this, KeyUseCpdChromPlotLimits); }
            set { PSetParameters.Set<bool>(this, KeyUseCpdChromPlotLimits, value); }
        }

        public IRange CpdChromPlotLimits
        {
            get { return PSetParameters.Get<IRange>(this, KeyCpdChromPlotLimits); }
            set { PSetParameters.Set<IRange>(this, KeyCpdChromPlotLimits, value); }
        }

        public bool UseMsSpectrumPlotLimits
        {
            get { return PSetParameters.Get<bool>(this, KeyUseMsSpectrumPlotLimits); }
            set { PSetParameters.Set<bool>(this, KeyUseMsSpectrumPlotLimits, value); }
        }

        /// <summary>
        /// Same pattern as the chromatogram ranges: this value and UseMsSpectrumPlotLimits are set
        /// independently.
        /// </summary>
        public IRange MsSpectrumPlotLimits
        {
            get { return PSetParameters.Get<IRange>(this, KeyMsSpectrumPlotLimits); }
            set { PSetParameters.Set<IRange>(this, KeyMsSpectrumPlotLimits, value); }
        }

        public bool UseMsMsSpectrumPlotLimits
        {
            get { return PSetParameters.Get<bool>(this, KeyUseMsMsSpectrumPlotLimits); }
            set { PSetParameters.Set<bool>(this, KeyUseMsMsSpectrumPlotLimits, value); }
        }

        public IRange MsMsSpectrumPlotLimits
        {
            get { return PSetParameters.Get<IRange>(this, KeyMsMsSpectrumPlotLimits); }
            set { PSetParameters.Set<IRange>(this, KeyMsMsSpectrumPlotLimits, value); }
        }

        public bool UseDeconvolutedSpectrumPlotLimits
        {
            get { return PSetParameters.Get<bool>(this, KeyUseDeconvolutedSpectrumPlotLimits); }
            set { PSetParameters.Set<bool>(this, KeyUseDeconvolutedSpectrumPlotLimits, value); }
        }

        public IRange DeconvolutedSpectrumPlotLimits
        {
            get { return PSetParameters.Get<IRange>(this, KeyDeconvolutedSpectrumPlotLimits); }
            set { PSetParameters.Set<IRange>(this, KeyDeconvolutedSpectrumPlotLimits, value); }
        }

        public bool UseUvSpectrumPlotLimits
        {
            get { return PSetParameters.Get<bool>(this, KeyUseUvSpectrumPlotLimits); }
            set { PSetParameters.Set<bool>(this, KeyUseUvSpectrumPlotLimits, value); }
        }

        /// <summary>
        /// The range is stored without a unit, as registered in the constructor, so any value
        /// assigned here carries no unit check from this property.
        /// </summary>
        public IRange UvSpectrumPlotLimits
        {
            get { return PSetParameters.Get<IRange>(this, KeyUvSpectrumPlotLimits); }
            set { PSetParameters.Set<IRange>(this, KeyUvSpectrumPlotLimits, value); }
        }
    }
}
