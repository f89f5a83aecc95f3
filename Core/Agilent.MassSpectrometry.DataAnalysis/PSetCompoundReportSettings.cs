/*
 * Keeps the choices for what a compound report shows: the compound table and its sort order, user
 * and compound chromatograms, MS and MS/MS spectra with their peak tables, isotope predictions,
 * library and difference spectra, and the m/z padding around the zoomed MS spectrum. The
 * constructor registers every parameter with its default and limits the sort attribute to six
 * result attributes, and the properties read and write by key through PSetParameters. Three preset
 * methods overwrite all of the show flags in one call, each built on the private SetAll. The
 * standard preset runs the simple one first and then adds to it.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>What the compound report shows for each compound.</summary>
    public interface IPSetCompoundReportSettings : IParameterSet
    {
        bool ShowCompoundTable { get; set; }

        ResultAttribute SortCpdTableBy { get; set; }

        bool SortIncreasing { get; set; }

        bool ExcludeUnIdentifiedCompoundsDetails { get; set; }

        bool ShowUserChromatograms { get; set; }

        bool ShowCpdChroms { get; set; }

        bool OverlayCpdChroms { get; set; }

        bool ShowFullMSSpectrum { get; set; }

        bool ShowZoomedInMSSpectrum { get; set; }

        double LeftZoomPadding { get; set; }

        double RightZoomPadding { get; set; }

        bool OverlayIsotopePredictions { get; set; }

        bool ShowMSPeakTable { get; set; }

        bool ShowPredictedIsotopeTable { get; set; }

        bool ShowFullMSMSSpectrum { get; set; }

        bool ShowMSMSPeakTable { get; set; }

        bool ShowLibrarySpectrum { get; set; }

        bool ShowDifferenceSpectrum { get; set; }

        void PresetSimpleSelections();

        void PresetStandardSelections();

        void PresetDetailedSelections();
    }

    /// <summary>What the compound report shows for each compound.</summary>
    [Serializable]
    public class PSetCompoundReportSettings : ParameterSet, IPSetCompoundReportSettings
    {
        /// <summary>
        /// These keys are shared by the constructor's Put calls and by the properties. The presets
        /// reach the parameters only through the properties, so they use these keys as well.
        /// </summary>
        public static readonly string KeyShowCompoundTable = "ShowCompoundTable";
        public static readonly string KeySortCpdTableBy = "SortCpdTableBy";
        public static readonly string KeySortIncreasing = "SortIncreasing";
        public static readonly string KeyExcludeUnIdentifiedCompoundsDetails = "ExcludeUnIdentifiedCompoundsDetails";
        public static readonly string KeyShowUserChromatograms = "ShowUserChromatograms";
        public static readonly string KeyShowCpdChroms = "ShowCpdChroms";
        public static readonly string KeyOverlayCpdChroms = "OverlayCpdChroms";
        public static readonly string KeyShowFullMSSpectrum = "ShowFullMSSpectrum";
        public static readonly string KeyShowZoomedInMSSpectrum = "ShowZoomedInMSSpectrum";
        public static readonly string KeyLeftZoomPadding = "LeftZoomPadding";
        public static readonly string KeyRightZoomPadding = "RightZoomPadding";
        public static readonly string KeyOverlayIsotopePredictions = "OverlayIsotopePredictions";
        public static readonly string KeyShowMSPeakTable = "ShowMSPeakTable";
        public static readonly string KeyShowPredictedIsotopeTable = "ShowPredictedIsotopeTable";
        public static readonly string KeyShowFullMSMSSpectrum = "ShowFullMSMSSpectrum";
        public static readonly string KeyShowMSMSPeakTable = "ShowMSMSPeakTable";
        public static readonly string KeyShowLibrarySpectrum = "ShowLibrarySpectrum";
        public static readonly string KeyShowDifferenceSpectrum = "ShowDifferenceSpectrum";

        /// <summary>
        /// The default flags equal exactly what PresetStandardSelections produces. The compound
        /// table, user and compound chromatograms, full and zoomed MS spectrum, isotope overlay, MS
        /// peak table and full MS/MS spectrum start true, and every other flag starts false.
        /// </summary>
        public PSetCompoundReportSettings()
        {
            PSetParameters.Put(this, KeyShowCompoundTable, PSetParameters.Bool(true), "Compound table");
            PSetParameters.Put(this, KeySortCpdTableBy, PSetParameters.Enum<ResultAttribute>(ResultAttribute.RetentionTime), "Sort compound table by");
            PSetParameters.Put(this, KeySortIncreasing, PSetParameters.Bool(true), "Increasing");
            PSetParameters.Put(this, KeyExcludeUnIdentifiedCompoundsDetails, PSetParameters.Bool(false), "Exclude details of unidentified compounds");
            PSetParameters.Put(this, KeyShowUserChromatograms, PSetParameters.Bool(true), "User chromatograms");
            PSetParameters.Put(this, KeyShowCpdChroms, PSetParameters.Bool(true), "Compound chromatograms");
            PSetParameters.Put(this, KeyOverlayCpdChroms, PSetParameters.Bool(false), "Overlay compound chromatograms");
            PSetParameters.Put(this, KeyShowFullMSSpectrum, PSetParameters.Bool(true), "Full MS spectrum");
            PSetParameters.Put(this, KeyShowZoomedInMSSpectrum, PSetParameters.Bool(true), "Zoomed MS spectrum");
            // Left padding defaults to 5 m/z and right padding to 10 m/z. Both are built with
            // DoubleAbove and LimitType.Inclusive, and no preset changes them.
            PSetParameters.Put(this, KeyLeftZoomPadding, PSetParameters.DoubleAbove(5.0, DataValueType.Mz, DataUnit.Mz, 2, 0, LimitType.Inclusive), "Zoom left (m/z)");
            PSetParameters.Put(this, KeyRightZoomPadding, PSetParameters.DoubleAbove(10.0, DataValueType.Mz, DataUnit.Mz, 2, 0, LimitType.Inclusive), "Zoom right (m/z)");
            PSetParameters.Put(this, KeyOverlayIsotopePredictions, PSetParameters.Bool(true), "Overlay predicted isotopes");
            PSetParameters.Put(this, KeyShowMSPeakTable, PSetParameters.Bool(true), "MS peak table");
            PSetParameters.Put(this, KeyShowPredictedIsotopeTable, PSetParameters.Bool(false), "Predicted isotope table");
            PSetParameters.Put(this, KeyShowFullMSMSSpectrum, PSetParameters.Bool(true), "Full MS/MS spectrum");
            PSetParameters.Put(this, KeyShowMSMSPeakTable, PSetParameters.Bool(false), "MS/MS peak table");
            PSetParameters.Put(this, KeyShowLibrarySpectrum, PSetParameters.Bool(false), "Library spectrum");
            PSetParameters.Put(this, KeyShowDifferenceSpectrum, PSetParameters.Bool(false), "Difference spectrum");
            // Sorting is limited to retention time, mass, compound name, formula, height and area,
            // using the same restricting helper as the peak label choices. The default,
            // RetentionTime, is in that list.
            PeakLabelChoices.RestrictChoices(this, KeySortCpdTableBy, new ResultAttribute[] { ResultAttribute.RetentionTime, ResultAttribute.Mass, ResultAttribute.CompoundName, ResultAttribute.Formula, ResultAttribute.Height, ResultAttribute.Area });
        }

        /// <summary>
        /// Adds no parameters of its own; the copy gets them all from the base constructor's
        /// handling of source.
        /// </summary>
        public PSetCompoundReportSettings(PSetCompoundReportSettings source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetCompoundReportSettings(this);
        }

        public bool ShowCompoundTable
        {
            get { return PSetParameters.Get<bool>(this, KeyShowCompoundTable); }
            set { PSetParameters.Set<bool>(this, KeyShowCompoundTable, value); }
        }

        /// <summary>
        /// None of the presets touches the sort attribute or the sort direction, so both survive a
        /// preset change.
        /// </summary>
        public ResultAttribute SortCpdTableBy
        {
            get { return PSetParameters.Get<ResultAttribute>(this, KeySortCpdTableBy); }
            set { PSetParameters.Set<ResultAttribute>(this, KeySortCpdTableBy, value); }
        }

        public bool SortIncreasing
        {
            get { return PSetParameters.Get<bool>(this, KeySortIncreasing); }
            set { PSetParameters.Set<bool>(this, KeySortIncreasing, value); }
        }

        public bool ExcludeUnIdentifiedCompoundsDetails
        {
            get { return PSetParameters.Get<bool>(this, KeyExcludeUnIdentifiedCompoundsDetails); }
            set { PSetParameters.Set<bool>(this, KeyExcludeUnIdentifiedCompoundsDetails, value); }
        }

        public bool ShowUserChromatograms
        {
            get { return PSetParameters.Get<bool>(this, KeyShowUserChromatograms); }
            set { PSetParameters.Set<bool>(this, KeyShowUserChromatograms, value); }
        }

        public bool ShowCpdChroms
        {
            get { return PSetParameters.Get<bool>(this, KeyShowCpdChroms); }
            set { PSetParameters.Set<bool>(this, KeyShowCpdChroms, value); }
        }

        public bool OverlayCpdChroms
        {
            get { return PSetParameters.Get<bool>(this, KeyOverlayCpdChroms); }
            set { PSetParameters.Set<bool>(this, KeyOverlayCpdChroms, value); }
        }

        public bool ShowFullMSSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyShowFullMSSpectrum); }
            set { PSetParameters.Set<bool>(this, KeyShowFullMSSpectrum, value); }
        }

        public bool ShowZoomedInMSSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyShowZoomedInMSSpectrum); }
            set { PSetParameters.Set<bool>(this, KeyShowZoomedInMSSpectrum, value); }
        }

        /// <summary>
        /// The padding is kept in m/z. The zoom paddings are the only double settings in this
        /// class, and SetAll leaves them alone.
        /// </summary>
        public double LeftZoomPadding
        {
            get { return PSetParameters.Get<double>(this, KeyLeftZoomPadding); }
            set { PSetParameters.Set<double>(this, KeyLeftZoomPadding, value); }
        }

        public double RightZoomPadding
        {
            get { return PSetParameters.Get<double>(this, KeyRightZoomPadding); }
            set { PSetParameters.Set<double>(this, KeyRightZoomPadding, value); }
        }

        public bool OverlayIsotopePredictions
        {
            get { return PSetParameters.Get<bool>(this, KeyOverlayIsotopePredictions); }
            set { PSetParameters.Set<bool>(this, KeyOverlayIsotopePredictions, value); }
        }

        public bool ShowMSPeakTable
        {
            get { return PSetParameters.Get<bool>(this, KeyShowMSPeakTable); }
            set { PSetParameters.Set<bool>(this, KeyShowMSPeakTable, value); }
        }

        public bool ShowPredictedIsotopeTable
        {
            get { return PSetParameters.Get<bool>(this, KeyShowPredictedIsotopeTable); }
            set { PSetParameters.Set<bool>(this, KeyShowPredictedIsotopeTable, value); }
        }

        public bool ShowFullMSMSSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyShowFullMSMSSpectrum); }
            set { PSetParameters.Set<bool>(this, KeyShowFullMSMSSpectrum, value); }
        }

        public bool ShowMSMSPeakTable
        {
            get { return PSetParameters.Get<bool>(this, KeyShowMSMSPeakTable); }
            set { PSetParameters.Set<bool>(this, KeyShowMSMSPeakTable, value); }
        }

        public bool ShowLibrarySpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyShowLibrarySpectrum); }
            set { PSetParameters.Set<bool>(this, KeyShowLibrarySpectrum, value); }
        }

        public bool ShowDifferenceSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyShowDifferenceSpectrum); }
            set { PSetParameters.Set<bool>(this, KeyShowDifferenceSpectrum, value); }
        }

        /// <summary>Shows the compound table, the compound chromatograms and the MS spectrum only.</summary>
        public void PresetSimpleSelections()
        {
            // Clearing everything first makes the result independent of earlier settings,
            // including ExcludeUnIdentifiedCompoundsDetails and OverlayCpdChroms. After that only
            // three views are turned back on.
            SetAll(false);
            ShowCompoundTable = true;
            ShowCpdChroms = true;
            ShowFullMSSpectrum = true;
        }

        /// <summary>Adds the zoomed spectrum, the MS peak table and the MS/MS spectrum to the simple selections.</summary>
        public void PresetStandardSelections()
        {
            // Starting from the simple preset leaves three views on and every other flag false,
            // and five more views are then switched on. The MS/MS peak table, predicted isotope
            // table, library and difference spectra, overlaid chromatograms and the exclude flag
            // end up false.
            PresetSimpleSelections();
            ShowUserChromatograms = true;
            ShowZoomedInMSSpectrum = true;
            OverlayIsotopePredictions = true;
            ShowMSPeakTable = true;
            ShowFullMSMSSpectrum = true;
        }

        /// <summary>Shows everything a compound has.</summary>
        public void PresetDetailedSelections()
        {
            // SetAll(true) also sets OverlayCpdChroms and ExcludeUnIdentifiedCompoundsDetails, so
            // the next two lines put both back to false. Without them, the chromatograms would be
            // overlaid and the details of unidentified compounds left out.
            SetAll(true);
            OverlayCpdChroms = false;
            ExcludeUnIdentifiedCompoundsDetails = false;
        }

        /// <summary>
        /// Writes one value to all fourteen boolean flags, but not to the sort attribute, the sort
        /// direction or the zoom paddings. A flag added to the class needs a line here, or every
        /// preset will leave it as it was. Each assignment is a separate Set call through its
        /// property.
        /// </summary>
        private void SetAll(bool value)
        {
            ShowCompoundTable = value;
            ShowUserChromatograms = value;
            ShowCpdChroms = value;
            OverlayCpdChroms = value;
            ShowFullMSSpectrum = value;
            ShowZoomedInMSSpectrum = value;
            OverlayIsotopePredictions = value;
            ShowMSPeakTable = value;
            ShowPredictedIsotopeTable = value;
            ShowFullMSMSSpectrum = value;
            ShowMSMSPeakTable = value;
            ShowLibrarySpectrum = value;
            ShowDifferenceSpectrum = value;
            ExcludeUnIdentifiedCompoundsDetails = value;
        }
    }
}
