/*
 * Holds how one data item is shown, in two parts. The tree-side display state covers highlight,
 * exhibit, line, validation and icon status, and a per-view text and check mark. The plot state
 * covers zoom ranges, annotations, keyed marker lists, axis labels, precision, and drawing and
 * annotation choices. The per-view text and check mark live in dictionaries keyed by DataView and
 * are read and written through whichever view ActiveDataView names. Copying is split too:
 * CopyDisplayPreferences takes the tree-side state and CopyOnlyPlotPreferences the plot state, and
 * both the copy constructor and Clone run the two, display first, so a copy gets its own
 * dictionaries, ranges and lists instead of sharing the source's. The normalization mode is stored
 * only to switch the Y unit label to a percent sign.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How a data item (a chromatogram or spectrum) is plotted: its zoom ranges, annotations,
    /// markers, axis labels, drawing mode and the chromatogram and spectrum annotation choices.
    /// </summary>
    public interface IPlotPreferences : IDisplayPreferences
    {
        /// <summary>The X range the item is zoomed to (null: all of it).</summary>
        IRange XZoomRange { get; set; }

        /// <summary>The Y range the item is zoomed to (null: all of it).</summary>
        IRange YZoomRange { get; set; }

        /// <summary>The item's plot stays in place when others are added (anchored).</summary>
        bool Anchored { get; set; }

        /// <summary>The annotations the user put on the item's plot.</summary>
        IAnnotationList AnnotationList { get; set; }

        /// <summary>The markers shown under the key (e.g. KeyPlotSymbol_IsotopeAbundance); null when none.</summary>
        List<IPlotSymbol> GetPlotSymbolList(string key);

        /// <summary>Sets (or with null, removes) the markers shown under the key.</summary>
        void SetPlotSymbolList(string key, List<IPlotSymbol> symbols);

        DrawingMode DrawingMode { get; set; }

        /// <summary>The colour the item's line is drawn in.</summary>
        Color LineColor { get; }

        string XAxisLabel { get; set; }

        string XAxisUnitLabel { get; set; }

        string YAxisLabel { get; set; }

        /// <summary>The Y unit label ("%" while the item is normalized).</summary>
        string YAxisUnitLabel { get; set; }

        DisplayPrecisionType PrecisionType { get; set; }

        int PrecisionDigits { get; set; }

        /// <summary>Negative values are not drawn.</summary>
        bool SuppressNegative { get; set; }

        bool ShowSecondTitle { get; set; }

        /// <summary>X regions drawn in bold (e.g. the noise regions of a signal-to-noise result).</summary>
        RangeCollection BoldXRegions { get; set; }

        bool ShowStructure { get; set; }

        bool UsePlotColorForStrcture { get; set; }

        Color StructureColor { get; set; }

        bool FillPeaks { get; set; }

        PeakFillStyle PeakFillStyle { get; set; }

        bool DrawBaseline { get; set; }

        bool IdentifyBaselineCalcPoints { get; set; }

        bool IdentifyPeakStartEnd { get; set; }

        TimeSegmentAnnotations TimeSegmentAnnotations { get; set; }

        Color TimeSegmentAnnotationColor { get; set; }

        PeakHighlightAnnotations PeakHighlightAnnotations { get; set; }

        Color PeakHighlightColor { get; set; }

        /// <summary>The normalization the item is shown with.</summary>
        void ChangeNormalization(NormalizationModes normalizationMode);

        /// <summary>
        /// Takes the plot preferences of the other (zoom, annotations, markers, labels, drawing and
        /// annotation choices), not its display preferences.
        /// </summary>
        void CopyOnlyPlotPreferences(IPlotPreferences plotPreferences);
    }

    /// <summary>
    /// A data item's plot preferences (and display preferences), with the text and check mark it
    /// shows in each arrangement (view) of the tree.
    /// </summary>
    [Serializable]
    public class PlotPreferences : IPlotPreferences, IDataViewDependent
    {
        /// <summary>Key of the isotope pattern markers of a spectrum.</summary>
        public const string KeyPlotSymbol_IsotopeAbundance = "IsotopeAbundance";

        /// <summary>Key of the precursor markers of a spectrum.</summary>
        public const string KeyPlotSymbol_Precursors = "Precursors";

        private bool m_highlighted;
        /// <summary>
        /// An item is exhibited by default; every other flag starts false.
        /// </summary>
        private bool m_exhibit = true;
        /// <summary>
        /// This is the view whose entries Description and CheckMarkStatus use; it starts at
        /// Analysis and stays there when the copy constructor is given a source that is not a
        /// PlotPreferences.
        /// </summary>
        private DataView m_activeDataView = DataView.Analysis;
        /// <summary>
        /// The copy code replaces these dictionaries with new ones and never sets them to null, so
        /// the fallback lookups in Description and CheckMarkStatus can rely on them being present,
        /// though they may be empty.
        /// </summary>
        private Dictionary<DataView, string> m_descriptions = new Dictionary<DataView, string>();
        private Dictionary<DataView, CheckMarkStatus> m_checkMarks = new Dictionary<DataView, CheckMarkStatus>();
        private ILineDefinition m_lineDefinition = new LineDefinition();
        private ValidationStatus m_validationStatus = ValidationStatus.Valid;
        private IconStatus m_iconStatus = IconStatus.Normal;
        private int m_displayGroup;

        /// <summary>
        /// Null means no zoom, that is, the whole range; copies clone a non-null range.
        /// </summary>
        private IRange m_xZoomRange;
        private IRange m_yZoomRange;
        private bool m_anchored;
        private IAnnotationList m_annotationList = new AnnotationList();
        /// <summary>
        /// A key is either absent or maps to a non-null list, because SetPlotSymbolList removes the
        /// key instead of storing null.
        /// </summary>
        private Dictionary<string, List<IPlotSymbol>> m_plotSymbols = new Dictionary<string, List<IPlotSymbol>>();
        private DrawingMode m_drawingMode = DrawingMode.Line;
        private string m_xAxisLabel = string.Empty;
        private string m_xAxisUnitLabel = string.Empty;
        private string m_yAxisLabel = string.Empty;
        private string m_yAxisUnitLabel = string.Empty;
        /// <summary>
        /// Precision defaults to 2 decimal digits.
        /// </summary>
        private DisplayPrecisionType m_precisionType = DisplayPrecisionType.DecimalDigits;
        private int m_precisionDigits = 2;
        private bool m_suppressNegative;
        private bool m_showSecondTitle;
        /// <summary>
        /// Null means no bold regions.
        /// </summary>
        private RangeCollection m_boldXRegions;
        private bool m_showStructure;
        private bool m_usePlotColorForStructure;
        private Color m_structureColor = Color.Black;
        private bool m_fillPeaks;
        private PeakFillStyle m_peakFillStyle;
        private bool m_drawBaseline;
        private bool m_identifyBaselineCalcPoints;
        private bool m_identifyPeakStartEnd;
        private TimeSegmentAnnotations m_timeSegmentAnnotations;
        private Color m_timeSegmentAnnotationColor = Color.Gray;
        private PeakHighlightAnnotations m_peakHighlightAnnotations;
        private Color m_peakHighlightColor = Color.Red;
        /// <summary>
        /// Only YAxisUnitLabel reads this; any mode other than None makes it report "%".
        /// </summary>
        private NormalizationModes m_normalizationMode = NormalizationModes.None;

        public PlotPreferences()
        {
        }

        /// <summary>Plot preferences that start from a data item's display preferences (copied).</summary>
        public PlotPreferences(IDisplayPreferences displayPreferences)
        {
            // A null source leaves an object with only the field defaults.
            if (displayPreferences != null)
            {
                // The field initializers have already set every default, so a source that is only
                // an IDisplayPreferences keeps the default plot state; only a PlotPreferences
                // source also hands over its plot state.
                CopyDisplayPreferences(displayPreferences);
                PlotPreferences plotPreferences = displayPreferences as PlotPreferences;
                if (plotPreferences != null)
                {
                    CopyOnlyPlotPreferences(plotPreferences);
                }
            }
        }

        #region IDisplayPreferences
        public virtual bool Highlighted
        {
            get { return m_highlighted; }
            set { m_highlighted = value; }
        }

        public virtual bool Exhibit
        {
            get { return m_exhibit; }
            set { m_exhibit = value; }
        }

        /// <summary>The view whose text and check mark Description and CheckMarkStatus read and write.</summary>
        public DataView ActiveDataView
        {
            get { return m_activeDataView; }
            set { m_activeDataView = value; }
        }

        /// <summary>The item's text in the active view (the text of another view when it has none).</summary>
        public virtual string Description
        {
            get
            {
                string description;
                // For example, if text was set only under Analysis and the active view is then
                // changed, TryGetValue misses and the loop returns the Analysis text; with no
                // entries at all the result is an empty string, and with several the fallback is
                // whichever entry the dictionary enumerates first.
                if (m_descriptions.TryGetValue(m_activeDataView, out description))
                {
                    return description;
                }
                foreach (string other in m_descriptions.Values)
                {
                    return other;
                }
                return string.Empty;
            }
            // Only the active view's entry is written; other views keep their text.
            set { m_descriptions[m_activeDataView] = value; }
        }

        public ILineDefinition LineDefinition
        {
            get { return m_lineDefinition; }
            set { m_lineDefinition = value; }
        }

        public Color PrimaryColor
        {
            // Black is used when there is no line definition, so neither PrimaryColor nor
            // LineColor ever dereferences null.
            get { return m_lineDefinition == null ? Color.Black : m_lineDefinition.Color; }
        }

        /// <summary>The item's check mark in the active view (that of another view when it has none).</summary>
        public virtual CheckMarkStatus CheckMarkStatus
        {
            get
            {
                CheckMarkStatus status;
                // The fallback matches Description: the active view's entry, else the first entry
                // enumerated, else None.
                if (m_checkMarks.TryGetValue(m_activeDataView, out status))
                {
                    return status;
                }
                foreach (CheckMarkStatus other in m_checkMarks.Values)
                {
                    return other;
                }
                return CheckMarkStatus.None;
            }
            set { m_checkMarks[m_activeDataView] = value; }
        }

        public ValidationStatus ValidationStatus
        {
            get { return m_validationStatus; }
            set { m_validationStatus = value; }
        }

        public IconStatus IconStatus
        {
            get { return m_iconStatus; }
            set { m_iconStatus = value; }
        }

        public int DisplayGroup
        {
            get { return m_displayGroup; }
            set { m_displayGroup = value; }
        }

        /// <summary>A deep copy (lines, ranges, annotations and markers copied).</summary>
        public virtual IDisplayPreferences Clone()
        {
            // MemberwiseClone alone would leave the copy sharing the source's dictionaries, line
            // definition, ranges, annotations and marker lists; the two copy calls replace each of
            // those references with a new object, while value fields are already copied.
            PlotPreferences copy = (PlotPreferences)MemberwiseClone();
            copy.CopyDisplayPreferences(this);
            copy.CopyOnlyPlotPreferences(this);
            return copy;
        }
        #endregion

        #region IPlotPreferences
        public IRange XZoomRange
        {
            get { return m_xZoomRange; }
            set { m_xZoomRange = value; }
        }

        public IRange YZoomRange
        {
            get { return m_yZoomRange; }
            set { m_yZoomRange = value; }
        }

        public bool Anchored
        {
            get { return m_anchored; }
            set { m_anchored = value; }
        }

        public IAnnotationList AnnotationList
        {
            get { return m_annotationList; }
            set { m_annotationList = value; }
        }

        public List<IPlotSymbol> GetPlotSymbolList(string key)
        {
            List<IPlotSymbol> symbols;
            // The stored list itself is returned, not a copy, so adding to or removing from it
            // changes these preferences; an unknown key gives null, and a null key throws
            // ArgumentNullException from the dictionary.
            return m_plotSymbols.TryGetValue(key, out symbols) ? symbols : null;
        }

        public void SetPlotSymbolList(string key, List<IPlotSymbol> symbols)
        {
            // Null removes the key, so GetPlotSymbolList returns null for it afterwards; a
            // non-null list is stored by reference, not copied.
            if (symbols == null)
            {
                m_plotSymbols.Remove(key);
            }
            else
            {
                m_plotSymbols[key] = symbols;
            }
        }

        public DrawingMode DrawingMode
        {
            get { return m_drawingMode; }
            set { m_drawingMode = value; }
        }

        public Color LineColor
        {
            get { return PrimaryColor; }
        }

        public string XAxisLabel
        {
            get { return m_xAxisLabel; }
            set { m_xAxisLabel = value; }
        }

        public string XAxisUnitLabel
        {
            get { return m_xAxisUnitLabel; }
            set { m_xAxisUnitLabel = value; }
        }

        public string YAxisLabel
        {
            get { return m_yAxisLabel; }
            set { m_yAxisLabel = value; }
        }

        public string YAxisUnitLabel
        {
            // While any normalization is set the getter reports "%", but the stored label is kept,
            // so switching back to None restores it and copies take the stored label rather than
            // the percent sign.
            get { return m_normalizationMode != NormalizationModes.None ? "%" : m_yAxisUnitLabel; }
            set { m_yAxisUnitLabel = value; }
        }

        public DisplayPrecisionType PrecisionType
        {
            get { return m_precisionType; }
            set { m_precisionType = value; }
        }

        public int PrecisionDigits
        {
            get { return m_precisionDigits; }
            set { m_precisionDigits = value; }
        }

        public bool SuppressNegative
        {
            get { return m_suppressNegative; }
            set { m_suppressNegative = value; }
        }

        public bool ShowSecondTitle
        {
            get { return m_showSecondTitle; }
            set { m_showSecondTitle = value; }
        }

        public RangeCollection BoldXRegions
        {
            get { return m_boldXRegions; }
            set { m_boldXRegions = value; }
        }

        public bool ShowStructure
        {
            get { return m_showStructure; }
            set { m_showStructure = value; }
        }

        public bool UsePlotColorForStrcture
        {
            get { return m_usePlotColorForStructure; }
            set { m_usePlotColorForStructure = value; }
        }

        public Color StructureColor
        {
            get { return m_structureColor; }
            set { m_structureColor = value; }
        }

        public bool FillPeaks
        {
            get { return m_fillPeaks; }
            set { m_fillPeaks = value; }
        }

        public PeakFillStyle PeakFillStyle
        {
            get { return m_peakFillStyle; }
            set { m_peakFillStyle = value; }
        }

        public bool DrawBaseline
        {
            get { return m_drawBaseline; }
            set { m_drawBaseline = value; }
        }

        public bool IdentifyBaselineCalcPoints
        {
            get { return m_identifyBaselineCalcPoints; }
            set { m_identifyBaselineCalcPoints = value; }
        }

        public bool IdentifyPeakStartEnd
        {
            get { return m_identifyPeakStartEnd; }
            set { m_identifyPeakStartEnd = value; }
        }

        public TimeSegmentAnnotations TimeSegmentAnnotations
        {
            get { return m_timeSegmentAnnotations; }
            set { m_timeSegmentAnnotations = value; }
        }

        public Color TimeSegmentAnnotationColor
        {
            get { return m_timeSegmentAnnotationColor; }
            set { m_timeSegmentAnnotationColor = value; }
        }

        public PeakHighlightAnnotations PeakHighlightAnnotations
        {
            get { return m_peakHighlightAnnotations; }
            set { m_peakHighlightAnnotations = value; }
        }

        public Color PeakHighlightColor
        {
            get { return m_peakHighlightColor; }
            set { m_peakHighlightColor = value; }
        }

        public void ChangeNormalization(NormalizationModes normalizationMode)
        {
            // The mode is only stored; within this class its one effect is on YAxisUnitLabel.
            m_normalizationMode = normalizationMode;
        }
        #endregion

        /// <summary>
        /// Takes the plot preferences of the other (zoom, annotations, markers, labels, drawing and
        /// annotation choices), not its display preferences (highlight, exhibit, text, line, marks).
        /// Null takes nothing.
        /// </summary>
        public void CopyOnlyPlotPreferences(IPlotPreferences plotPreferences)
        {
            // Null leaves every field as it is.
            if (plotPreferences == null)
            {
                return;
            }
            PlotPreferences other = plotPreferences as PlotPreferences;
            if (other == null)
            {
                // Other IPlotPreferences implementations are rejected because the copy below reads
                // the other object's private fields directly.
                throw new ArgumentException("Plot preferences of another kind: " + plotPreferences.GetType(), "plotPreferences");
            }
            // A non-null range is copied with its own Clone; if that returns something that is not
            // an IRange, the as cast stores null. The annotation list below is copied the same
            // way.
            m_xZoomRange = other.m_xZoomRange == null ? null : other.m_xZoomRange.Clone() as IRange;
            m_yZoomRange = other.m_yZoomRange == null ? null : other.m_yZoomRange.Clone() as IRange;
            m_anchored = other.m_anchored;
            m_annotationList = other.m_annotationList == null ? null : other.m_annotationList.Clone() as IAnnotationList;
            // A new dictionary with new lists is built, so adding or removing markers on one
            // object does not affect the other; the IPlotSymbol objects inside the lists are the
            // same instances in both.
            m_plotSymbols = new Dictionary<string, List<IPlotSymbol>>();
            foreach (KeyValuePair<string, List<IPlotSymbol>> pair in other.m_plotSymbols)
            {
                m_plotSymbols[pair.Key] = new List<IPlotSymbol>(pair.Value);
            }
            m_drawingMode = other.m_drawingMode;
            m_xAxisLabel = other.m_xAxisLabel;
            m_xAxisUnitLabel = other.m_xAxisUnitLabel;
            m_yAxisLabel = other.m_yAxisLabel;
            m_yAxisUnitLabel = other.m_yAxisUnitLabel;
            m_precisionType = other.m_precisionType;
            m_precisionDigits = other.m_precisionDigits;
            m_suppressNegative = other.m_suppressNegative;
            m_showSecondTitle = other.m_showSecondTitle;
            // Bold regions are copied through RangeCollection's copy constructor; null stays null.
            m_boldXRegions = other.m_boldXRegions == null ? null : new RangeCollection(other.m_boldXRegions);
            m_showStructure = other.m_showStructure;
            m_usePlotColorForStructure = other.m_usePlotColorForStructure;
            m_structureColor = other.m_structureColor;
            m_fillPeaks = other.m_fillPeaks;
            m_peakFillStyle = other.m_peakFillStyle;
            m_drawBaseline = other.m_drawBaseline;
            m_identifyBaselineCalcPoints = other.m_identifyBaselineCalcPoints;
            m_identifyPeakStartEnd = other.m_identifyPeakStartEnd;
            m_timeSegmentAnnotations = other.m_timeSegmentAnnotations;
            m_timeSegmentAnnotationColor = other.m_timeSegmentAnnotationColor;
            m_peakHighlightAnnotations = other.m_peakHighlightAnnotations;
            m_peakHighlightColor = other.m_peakHighlightColor;
            // Normalization is copied too, so the copy's YAxisUnitLabel reports "%" exactly when
            // the source's does.
            m_normalizationMode = other.m_normalizationMode;
        }

        /// <summary>
        /// The source must not be null: the constructor checks for null before calling this, and
        /// Clone passes the object being cloned.
        /// </summary>
        private void CopyDisplayPreferences(IDisplayPreferences other)
        {
            m_highlighted = other.Highlighted;
            m_exhibit = other.Exhibit;
            // A PlotPreferences source hands over its active view and every view's text and check
            // mark in new dictionaries; any other source has only one text and one check mark,
            // which are stored under this object's current active view.
            PlotPreferences plotPreferences = other as PlotPreferences;
            if (plotPreferences != null)
            {
                m_activeDataView = plotPreferences.m_activeDataView;
                m_descriptions = new Dictionary<DataView, string>(plotPreferences.m_descriptions);
                m_checkMarks = new Dictionary<DataView, CheckMarkStatus>(plotPreferences.m_checkMarks);
            }
            else
            {
                // The dictionaries are replaced before the two property writes, so the entries
                // come only from the source and do not mix with earlier ones.
                m_descriptions = new Dictionary<DataView, string>();
                m_checkMarks = new Dictionary<DataView, CheckMarkStatus>();
                Description = other.Description;
                CheckMarkStatus = other.CheckMarkStatus;
            }
            // The copy gets the result of the line definition's own Clone rather than the source's
            // object; null stays null, and PrimaryColor turns that into black.
            m_lineDefinition = other.LineDefinition == null ? null : other.LineDefinition.Clone();
            m_validationStatus = other.ValidationStatus;
            m_iconStatus = other.IconStatus;
            m_displayGroup = other.DisplayGroup;
        }
    }

    /// <summary>
    /// The display preferences a data item of the tree carries: plot preferences, with the text
    /// and check mark it shows in each arrangement (view) of the tree.
    /// </summary>
    [Serializable]
    public class DisplayPreferences : PlotPreferences
    {
        /// <summary>
        /// This type adds nothing to PlotPreferences, so it starts with the same defaults:
        /// exhibited, Analysis view, line drawing mode, 2 decimal digits and no zoom.
        /// </summary>
        public DisplayPreferences()
        {
        }
    }
}
