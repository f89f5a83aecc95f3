/*
 * A Windows Forms plot control that maps data items onto panes, lets the user work with them
 * through a stack of event manipulators, and draws extra layers on each pane. Item changes arrive
 * through AddItem, UpdateItem, ChangeHighlight, DeleteItem and ChangeDisplayState and are handed
 * to a DAPlotDataItems map. Between Pause and Resume the map defers pane rebuilding, and the ids
 * of items highlighted meanwhile are queued so Resume can scroll to them. The top manipulator in
 * the event context decides the current MouseTool, and ChangeMouseMode pops back to the bottom
 * entry before pushing a new one. Zoom steps go to ZoomHistory, plus a one-time snapshot of the
 * ranges before the first zoom that UnzoomStep uses once the history is spent. Annotations are
 * edited on a clone of each item's annotation list, through selection decorators and merged
 * summary annotations that use marker values for mixed properties.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using Agilent.MassSpectrometry;
    using Agilent.MassSpectrometry.GUI.Plot;
    using Agilent.MassSpectrometry.GUI.Plot.Events;
    using Agilent.MassSpectrometry.EventManipulating;
    using Agilent.MassSpectrometry.EventManipulating.Model;
    using Agilent.MassSpectrometry.DataAnalysis.DAPlotResources;

    /// <summary>
    /// Base class of UI about plot.
    /// </summary>
    public class UIUpdateDisplayPlotControlBase : DAPlotControl, IUIUpdateDisplay, IUIGraphicsDisplay, IUIPlotAnnotations, Qualitative.IQualPlotControlBase
    {
        private const int SIZE = 6;

        /// <summary>
        /// messages category
        /// </summary> 
        protected const string CatBase = "UIUpdateDisplayPlotControlBase";

        /// <summary>
        /// messages category
        /// </summary> 
        protected const string CatVerbose = "[VERBOSE] UIUpdateDisplayPlotControlBase";
        
        /// <summary>
        /// messages category
        /// </summary>
        protected const string CatEnter = "[ENTER] UIUpdateDisplayPlotControlBase";
        
        /// <summary>
        /// messages category
        /// </summary>
        protected const string CatFinish = "[FINISH] UIUpdateDisplayPlotControlBase";

        /// <summary>
        /// Keys into the Events handler list inherited from Component. Each event's add and remove
        /// accessors use the same object as the matching FireEvent call, so handlers for different
        /// events never mix. The keys are static, so every instance shares the key objects but
        /// keeps its own handler list.
        /// </summary>
        private static object EvtKeyChangeHighlightEvent = new object();
        private static object EvtKeyChangeMarkEvent = new object();
        private static object EvtKeyDeleteEvent = new object();
        private static object EvtKeyHighlightPeaksEvent = new object();
        private static object EvtKeyExtractDefaultEvent = new object();
        private static object EvtKeyChangeZoomRange = new object();
        private static object EvtKeyChangeHighlightManyEvent = new object();
        private static object EvtKeyChangeOverlaidModeEvent = new object();
        private static object EvtKeyShowContextMenuEvent = new object();
        private static object EvtKeyChangeMouseModeEvent = new object();
        private static object EvtKeyManualIntegrationEvent = new object();
        private static object EvtKeyAdjustPeakThresholdEvent = new object();

        /// <summary>
        /// Key for ChangeAnnotationEvent; the accessors and OnChangeAnnotationEvent must use this
        /// same object, or handlers would never be raised.
        /// </summary>
        private static object EvtKeyChangeAnnotationEvent = new object();

        /* plot control */
        private short m_maxNumRowsPerPage = 1;
        /// <summary>
        /// Column limit; CheckMaxNumColumnsPerPage only tests whether it is positive and then shows
        /// every existing column. Together with the row limit it is set through the properties,
        /// which then reinitialize panes.
        /// </summary>
        private short m_maxNumColumnsPerPage = 1;
        /// <summary>
        /// Peak drawing flags cached on the control. InitPane copies them onto each pane, and their
        /// setters call InitAllPanes so panes that already exist pick up a change, not only panes
        /// created later.
        /// </summary>
        private bool m_fillPeaks = true;
        private bool m_drawBaselines = true;
        private bool m_drawBaseRegions = true;
        private bool m_drawBaselineStartEnd = true;
        /// <summary>
        /// Border thickness cached for InitPane and pushed to existing panes by the BorderWidth
        /// setter.
        /// </summary>
        private int m_borderWidth = 1;
        /// <summary>
        /// Color.Empty until a caller sets it. The control only stores it, and nothing in this
        /// class reads it for drawing.
        /// </summary>
        private Color m_peakStartEndTickMarkColor = Color.Empty;

        /// <summary>
        /// Event context that owns the stack of event manipulators handling mouse input. The top
        /// entry decides the MouseTool. Created in the constructor, revoked, unsubscribed and
        /// disposed in Dispose.
        /// </summary>
        private DAUIUpdateDefaultEventContext m_context;
        /// <summary>
        /// Map between data items and panes. Most item operations on this control delegate to it.
        /// It is internal so manipulators and plot data classes in the assembly can reach it; it is
        /// nulled in Dispose.
        /// </summary>
        internal DAPlotDataItems m_dataItemPaneMap;

        /// <summary>
        /// True between Pause and Resume. Its negation is passed as the "update now" argument to
        /// the map, so changes made in a batch wait for the single UpdatePanes call in Resume.
        /// </summary>
        private bool pause;
        /// <summary>
        /// Ids of items that became highlighted during a pause. Pause creates the list and Resume
        /// consumes it and sets it back to null, so it is only touched while paused. The same id
        /// may appear more than once.
        /// </summary>
        private List<int> m_highlightedItemIdsWhilePaused;

        /* display control */
        private bool m_fillPeaksWithTrafficColors;

        /// <summary>
        /// Weak references so the control does not keep a removed pane alive; the getters return
        /// null once the pane has been collected.
        /// </summary>
        private WeakReference m_lastClickedPane;
        private WeakReference m_shiftSelectAnchorPane;

        /* graphics context */
        protected DataUnit m_lastXUnit;
        /// <summary>
        /// When true, CheckMaxNumRowsPerPage adds the map's anchored rows to the rows per page and
        /// sets AnchorRows.
        /// </summary>
        private bool m_anchorPanes;
        // exploded x axis setting to true but unable to apply window width successfully
        private bool m_xzoomed;
        /// <summary>
        /// Box zoom autoscale flag, exposed only through the explicit IUIGraphicsDisplay property;
        /// it is only stored here.
        /// </summary>
        private bool m_boxZoomAutoScaleMode = true;

        /* plot legend */
        private bool m_showLegend;
        /// <summary>
        /// When true, SetPaneTitle writes m_customTitle in m_customTitleColor into every pane and
        /// skips all other title logic.
        /// </summary>
        private bool m_showCustomTitle;
        /// <summary>
        /// Legend rectangle from the most recent OnDrawPane, in the coordinates used for drawing.
        /// OnDrawPane resets it to empty on every draw and sets it only when it actually draws a
        /// legend, so IsLegendClicked fails whenever no legend is on screen.
        /// </summary>
        private Rectangle m_legendPosition;
        private bool m_showPeakLabelsForAllSeries;
        private int m_peakLabelModeParameter;
        private bool m_verticalPeakLabels;
        /// <summary>
        /// Symbol keys whose symbols are drawn for the highlighted item in each pane. Null means no
        /// symbols are drawn.
        /// </summary>
        private List<string> m_visibleSymbolKeys;
        private string m_overridePlotPreferencesKey;

        /// <summary>
        /// Balloon tooltip for the Y axis normalization. The control owns it and disposes it in
        /// Dispose.
        /// </summary>
        private ToolTip m_tooltip = new ToolTip();
        /// <summary>
        /// Item id of the tooltip now shown; -1 means none. It stops OnMouseMove from showing the
        /// same tooltip again on every move.
        /// </summary>
        private int m_lastTooltipItemId = -1;

        /// <summary>
        /// Gridline flag copied into each pane's major gridlines by InitPane and by the
        /// ShowGridlines setter.
        /// </summary>
        private bool m_showGrid = true;
        private Color m_paneBackColor = SystemColors.Window;
        private LinePreference m_linePreference = LinePreference.BGRW;
        /// <summary>
        /// Caliper and annotation settings behind the explicit IUIPlotAnnotations properties at the
        /// end of the class. Only the PlotCaliperType setter checks a value before storing it.
        /// </summary>
        CaliperType m_caliperType;
        CaliperMeasureMode m_caliperMeasureMode;
        IsotopicMassAssignment m_isotopicMassAssignment;
        double m_massTolerance;
        E_MASSWINDOWTYPE  m_caliperMassWindow;
        IPSetMSMSPeakLabel m_PSetMSMSPeakLabel;
        /// <summary>
        /// Cached annotations handed back through IUIPlotAnnotations; this class stores them but
        /// never reads them itself.
        /// </summary>
        private IAnnotation m_textAnnotation;
        private IAnnotation m_imageAnnotation;
        private IAnnotation m_deltaMassCaliper;

        /// <summary>
        /// Initializes a new instance of the UIUpdateDisplayPlotControlBase class
        /// </summary>
        public UIUpdateDisplayPlotControlBase()
        {
            // Sets the pane layout, linked axes and selection color before the context and the map
            // exist.
            InitializeComponent();
            // Caps the undo zoom history at 15 steps.
            ZoomHistory.Capacity = 15;
            m_context = new DAUIUpdateDefaultEventContext();
            // The map must exist before any property setter runs that calls EnsureInitializePanes
            // or UpdatePanes, since those setters use it without a null test.
            m_dataItemPaneMap = new DAPlotDataItems(this);

            // Registering routes this control's input through the context. The two handlers turn
            // manipulator pushes and pops into ChangeMouseModeEvent.
            m_context.RegisterControl(this);
            m_context.ManipulatorStart += this.OnManipulatorStart;
            m_context.ManipulatorEnd += this.OnManipulatorEnd;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed members are released only on explicit disposal. When called from a
            // finalizer, the call goes straight to the base class.
            if (disposing)
            {
                if (m_context != null)
                {
                    // Revoke and unsubscribe before disposing so the context can no longer call
                    // back into this control. Each field is nulled, so a second Dispose skips it.
                    m_context.RevokeControl(this);
                    m_context.ManipulatorStart -= this.OnManipulatorStart;
                    m_context.ManipulatorEnd -= this.OnManipulatorEnd;
                    m_context.Dispose();
                    m_context = null;
                }
                if (m_dataItemPaneMap != null)
                {
                    // The map is disposed and nulled. After this, any property setter that uses
                    // the map would fail.
                    m_dataItemPaneMap.Dispose();
                    m_dataItemPaneMap = null;
                }
                if (m_tooltip != null)
                {
                    // The tooltip is a component owned by this control, so it is disposed here.
                    m_tooltip.Dispose();
                    m_tooltip = null;
                }
            }

            // The base class is disposed last, after this control's own members are released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Panes.SetDimension(0, 0);

            PaneSelectionMode = PaneSelectionMode.Multiple;
            PaneMode = PaneMode.List;

            LinkedAxesX.Visible = true;
            LinkedAxesX.TitlesVisible = true;

            LinkedAxesY.Visible = true;
            LinkedAxesY.TitlesVisible = true;

            LinkedAxesY.Extent = SystemInformation.MenuFont.Height * 2 + 8;

            SelectedPaneBorderColor = System.Drawing.Color.Cyan;

        }

        #region RuntimeDAPlotProperties
        /// <summary>
        /// gets event manipulator context
        /// </summary>
        protected Agilent.MassSpectrometry.EventManipulating.Model.IEventContext EventContext
        {
            get
            {
                // The concrete context is kept private and exposed only through its interface, for
                // use by this class and its subclasses.
                return m_context;
            }
        }
        #endregion


        #region ExtendPlotSetting
        /// <summary>
        /// gets or sets the flag of displaying plot legend
        /// </summary>

        [DefaultValue(false)]
        [Browsable(false)]
        public bool ShowLegend
        {
            get
            {
                return m_showLegend;
            }
            set
            {
                // In overlaid mode, legend visibility also decides whether SetPaneTitle hides pane
                // titles, so panes are reinitialized before the repaint.
                m_showLegend = value;
                m_dataItemPaneMap.EnsureInitializePanes();
                Invalidate();
            }
        }

        /// <summary>
        /// gets or sets the flag to show Custom Title
        /// </summary>
        [Browsable(false)]        
        [DefaultValue(false)]
        public bool ShowCustomTitle
        {
            get
            {
                return m_showCustomTitle;
            }
            set
            {
                // Only repaints. Titles are written into panes by SetPaneTitle, where the custom
                // title takes precedence over every other rule.
                m_showCustomTitle = value;
                Invalidate();
            }
        }

        // customer defined title
        private string m_customTitle = string.Empty;

        /// <summary>
        /// gets or sets the custom title
        /// </summary>
        [Browsable(false)]
        [DefaultValue("")]
        public string CustomTitle
        {
            get
            {
                return m_customTitle;
            }
            set
            {
                // An empty string is a valid custom title and gives blank titles while
                // ShowCustomTitle is on.
                m_customTitle = value;
                Invalidate();
            }
        }

        // color of custom title
        private Color m_customTitleColor = Color.Black;

        /// <summary>
        /// gets or sets the custom title color
        /// </summary>
        [Browsable(false)]
        public Color CustomTitleColor
        {
            get
            {
                return m_customTitleColor;
            }
            set
            {
                m_customTitleColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the maximum row number of panes in DAPlotControl. 
        /// </summary>
        [Browsable(false)]
        public short MaxNumRowsPerPage
        {
            get
            {
                return m_maxNumRowsPerPage;
            }
            set
            {
                // Stored before CheckMaxNumRowsPerPage reads it. A value of zero or less shows
                // every row on one page.
                m_maxNumRowsPerPage = value;
                CheckMaxNumRowsPerPage();
                m_dataItemPaneMap.EnsureInitializePanes();
            }
        }

         /// <summary>
        /// Gets or sets the maximum column number of panes in DAPlotControl.
        /// </summary>
        [Browsable(false)]
        public short MaxNumColumnsPerPage
        {
            get
            {
                return m_maxNumColumnsPerPage;
            }
            set
            {
                // Stored first so CheckMaxNumColumnsPerPage sees the new value, then panes are
                // reinitialized for the new layout.
                m_maxNumColumnsPerPage = value;
                CheckMaxNumColumnsPerPage();
                m_dataItemPaneMap.EnsureInitializePanes();
            }
        }

        /// <summary>
        /// WinForms calls ShouldSerialize methods by name; returning false keeps the designer from
        /// writing this property into generated code. The other ShouldSerialize methods below work
        /// the same way.
        /// </summary>
        private bool ShouldSerializeMaxNumRowsPerPage()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the flag to fill the peak regions displayed with DAPlotControl. 
        /// </summary>
        [Browsable(false)]
        public bool FillPeaks
        {
            get
            {
                return m_fillPeaks;
            }
            set
            {
                // InitAllPanes reruns InitPane on every pane, which recomputes each pane's
                // FillPeaks from this flag and m_drawBaselines.
                m_fillPeaks = value;
                InitAllPanes();
            }
        }

        private bool ShouldSerializeFillPeaks()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the flag to draw the icons of peak baselines displayed with 
        /// DAPlotControl. Enabling DrawBaselines will draw the icons; using triangles 
        /// highlighted with the same color of their corresponding peaks to represent 
        /// their SpecifiedBaselinePlot.
        /// </summary>
        [Browsable(false)]
        public bool DrawBaselines
        {
            get
            {
                return m_drawBaselines;
            }
            set
            {
                // This has no pane flag of its own. In InitPane it is OR-ed with m_fillPeaks into
                // pane.FillPeaks.
                m_drawBaselines = value;
                InitAllPanes();
            }
        }

        private bool ShouldSerializeDrawBaselines()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the flag to draw the region of the peak baselines displayed with 
        /// DAPlotControl. Enabling DrawBaseRegions will draw the regions; using filled 
        /// rectangle with a gray-scaled highlight color.
        /// </summary>
        [Browsable(false)]
        public bool DrawBaseRegions
        {
            get
            {
                return m_drawBaseRegions;
            }
            set
            {
                // OR-ed with m_drawBaselineStartEnd into pane.DrawPeakMarkers by InitPane.
                m_drawBaseRegions = value;
                InitAllPanes();
            }
        }

        private bool ShouldSerializeDrawBaseRegions()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the flag to draw the the start and end time of the peak baselines 
        /// displayed with DAPlotControl. Enabling DrawBaselineStartEnd will draw the timing 
        /// representation icon; using filled squares highlighted with the same color of their 
        /// corresponding peaks to represent the start and end of SpecifiedBaselinePlot.
        /// </summary>
        [Browsable(false)]
        public bool DrawBaselineStartEnd
        {
            get
            {
                return m_drawBaselineStartEnd;
            }
            set
            {
                // Shares pane.DrawPeakMarkers with DrawBaseRegions, so clearing only one of the
                // two leaves the markers drawn.
                m_drawBaselineStartEnd = value;
                InitAllPanes();
            }
        }

        private bool ShouldSerializeDrawBaselineStartEnd()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the border thickness of panes displayed with DAPlotControl. If it is not set in the 
        /// design stage, default setting will be used (1).
        /// </summary>
        [DefaultValue(1)]
        public int BorderWidth
        {
            get
            {
                return m_borderWidth;
            }
            set
            {
                // Stored for InitPane, then pushed to existing panes. Null entries in Panes are
                // skipped here, as they are in every pane loop in this class.
                m_borderWidth = value;

                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        pane.BorderWidth = m_borderWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the tick mark color of selected seleciton ranges on the plot.
        /// </summary>
        [Browsable(false)]
        public Color PeakStartEndTickMarkColor
        {
            get
            {
                return m_peakStartEndTickMarkColor;
            }
            set
            {
                // Only stored; no drawing code in this class reads it.
                m_peakStartEndTickMarkColor = value;
            }
        }

        private bool ShouldSerializePeakStartEndTickMarkColor()
        {
            return false;
        }

        #endregion

        #region IUIDisplay
        /// <summary>
        /// Gets or sets the flag to fill peak with traffic light colors: red, orange and light green
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FillPeaksWithTrafficLightColors
        {
            get
            {
                return m_fillPeaksWithTrafficColors;
            }
            set
            {
                // Only stored and repainted here; other drawing code reads it through the
                // property.
                m_fillPeaksWithTrafficColors = value;
                Invalidate();
            }
        }

        private bool m_drawHighlightedPeakMarker = true;

        /// <summary>
        /// Gets or sets the flag to display the symbols of highlighted peaks
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DrawHighlightedPeakMarker
        {
            get
            {
                return m_drawHighlightedPeakMarker;
            }
            set
            {
                // Stored and repainted only; the marker drawing itself happens outside this class.
                m_drawHighlightedPeakMarker = value;
                Invalidate();
            }
        }

        private bool m_showPeakColor = true;

        /// <summary>
        /// Gets or sets the flag to display the color of the peak.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool DrawPeakColorMarker
        {
            get
            {
                return m_showPeakColor;
            }
            set
            {
                // The property name differs from the field name, but both hold the same flag.
                m_showPeakColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Maps the top manipulator's type to a MouseTool. Any other type, including
        /// DefaultEventManipulator, AdjustPeakThresholdEventManipulator and null, gives None. The
        /// is-tests run in this order, so a type that passed two of them would get the earlier
        /// tool.
        /// </summary>
        private static MouseTool EmToTool(Agilent.MassSpectrometry.EventManipulating.Model.IEventManipulator em)
        {
            if (em is SelectPeakEventManipulator)
            {
                return MouseTool.SelectPeak;
            }
            if (em is WalkSpectraEventManipulator)
            {
                return MouseTool.WalkSpectra;
            }
            if (em is DAPlotManualPeakChangeEventManipulator)
            {
                return MouseTool.ManualPeakIntegrationByChange;
            }
            if (em is DAPlotManuanIntegrationEventManipulator)
            {
                return MouseTool.ManualIntegration;
            }

            if (em is AnnotationEventManipulator)
            {
                return MouseTool.AddAnnotation;
            }

            if (em is CaliperEventManipulator)
            {
                return MouseTool.DeltaMassCaliper;
            }
            
            // default
            return MouseTool.None;
        }

        /// <summary>
        /// Gets or sets the flag of mouse mode
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public MouseTool MouseTool
        {
            get
            {
                // make default event manipulator, if EventContext is empty.
                if (EventContext.StackCount == 0)
                {
                    // The getter has a side effect: on an empty stack it pushes the default
                    // manipulator. That entry becomes the bottom of the stack, which
                    // RemoveAllEvents never pops.
                    DefaultEventManipulator em = new DefaultEventManipulator(EventContext);
                    em.Push();
                }

                // The tool follows whatever manipulator is on top, including one pushed by
                // AdjustPeakThreshold, which reads as None.
                return EmToTool(EventContext.Top);
            }

            set
            {
                // The setter goes through ChangeMouseMode, which clears selection state for the
                // old tool before it pushes the new manipulator.
                ChangeMouseMode(value);
            }

        }
        
        /// <summary>
        /// Gets or sets the flag to show the gridlines
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowGridlines
        {
            get
            {
                return m_showGrid;
            }
            set
            {
                // Stored for InitPane and pushed to the major gridlines of both axes on existing
                // panes; minor gridlines stay off.
                m_showGrid = value;
                
                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        pane.AxisX.MajorGridlines.Visible = m_showGrid;
                        pane.AxisY.MajorGridlines.Visible = m_showGrid;
                    }
                }

                this.Invalidate();

            }
        }

        /// <summary>
        /// Gets or sets the background color of the panes
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color PaneBackColor
        {
            get
            {
                return m_paneBackColor;
            }
            set
            {
                // Both the pane and its plot area get the color, so the area around the axes
                // matches the plotting area.
                m_paneBackColor = value;
                // Set color for all panes
                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        pane.BackColor = m_paneBackColor;
                        pane.PlotArea.BackColor = m_paneBackColor;
                    }
                }
                
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the Line Preference
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public LinePreference LinePreference
        {
            get
            {
                return m_linePreference;
            }
            set
            {
                // Only repaints; the legend drawing in OnDrawPane passes this value to
                // LegendControl.
                m_linePreference = value;
                Invalidate();
            }
        }

        /// <summary>
        /// gets or sets the selected pane which has been last clicked
        /// </summary>
        internal Pane LastClickedPane
        {
            get
            {
                // Returns null when nothing was stored, when the pane has been collected, or when
                // the target is not a Pane.
                if (m_lastClickedPane == null)
                    return null;

                if (m_lastClickedPane.IsAlive == false)
                    return null;

                return m_lastClickedPane.Target as Pane;
            }

            set
            {
                // A new weak reference is created every time, even for null; the getter then
                // returns null through the cast of a null Target.
                m_lastClickedPane = new WeakReference(value);
            }
        }

        /// <summary>
        /// gets and sets the selected pane for Shift+Click multiple selection case.
        /// </summary>
        internal Pane ShiftSelectAnchorPane
        {
            get
            {
                if (m_shiftSelectAnchorPane == null || !m_shiftSelectAnchorPane.IsAlive)
                {
                    return null;
                }

                return m_shiftSelectAnchorPane.Target as Pane;
            }

            set
            {
                // Null clears the anchor instead of wrapping null.
                m_shiftSelectAnchorPane = (value != null) ? new WeakReference(value) : null;
            }
        }

        /// <summary>
        /// gets the data items hosted in this control
        /// </summary>
        internal DAPlotDataItems DataItems
        {
            get
            {
                // The live map, not a copy; callers inside the assembly change the control's state
                // through it.
                return m_dataItemPaneMap;
            }
        }

        // Is manual peak integration mode.
        private bool m_isManualPeakIntegration;

        /// <summary>
        /// Gets the manual peak integration mode.
        /// </summary>
        internal bool IsManualPeakIntegrationModeSelected
        {
            get
            {
                // True while a DAPlotManualPeakChangeEventManipulator sits on the stack:
                // ChangeMouseMode sets it when pushing one, and RemoveAllEvents clears it when
                // popping one.
                return m_isManualPeakIntegration;
            }
        }
        #endregion


        #region IUIGraphicsDisplay Members


        /// <summary>
        /// Gets or sets the flag to anchor or not the baseline of a specified pane.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AnchorPanes
        {
            get
            {
                return m_anchorPanes;
            }
            set
            {
                // UpdatePanes rebuilds the pane layout. Anchored rows also enter the rows-per-page
                // arithmetic in CheckMaxNumRowsPerPage.
                m_anchorPanes = value;
                m_dataItemPaneMap.UpdatePanes();
            }
        }

        /// <summary>
        /// gets or sets the flag to display labels of peaks for all series
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ShowPeakLabelsForAllSeries
        {
            get
            {
                return m_showPeakLabelsForAllSeries;
            }
            set
            {
                // Only repaints; the labels read this flag at draw time outside this class.
                m_showPeakLabelsForAllSeries = value;
                Invalidate();
            }
        }

        // Cache how the peak labels are displayed
        private PeakLabelMode m_peakLabelMode = PeakLabelMode.Threshold;

        /// <summary>
        /// Gets or sets the mode of the peak label this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public PeakLabelMode PeakLabelMode
        {
            get
            {
                return m_peakLabelMode;
            }

            set
            {
                // Cached for InitPane and pushed to each existing pane's peak labels.
                m_peakLabelMode = value;

                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        pane.PeakLabels.Mode = value;
                    }
                }

                Invalidate();
            }
        }

        /// <summary>
        /// gets or sets the parameter for displaying peak label
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PeakLabelModeParameter
        {
            get
            {
                return m_peakLabelModeParameter;
            }
            set
            {
                // The parameter's meaning depends on PeakLabelMode; it is passed to each pane
                // unchanged.
                m_peakLabelModeParameter = value;
                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        pane.PeakLabels.ModeParameter = m_peakLabelModeParameter;
                    }
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the flag to set the vertical displayed peak label.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool VerticalPeakLabels
        {
            get
            {
                return m_verticalPeakLabels;
            }
            set
            {
                // Also raises the top margin in GetAutoScaleRangeY, but that takes effect only at
                // the next autoscale.
                m_verticalPeakLabels = value;
                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        pane.PeakLabels.Vertical = m_verticalPeakLabels;
                    }
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Link or unlink the linear axes
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool LinkAllAxesY
        {
            get
            {
                // Get this property from LinkedAxesY
                return LinkedAxesY.LinkAll;
            }

            set
            {
                // Changing the linkage makes stored ranges meaningless, so both the first-zoom
                // snapshot and the whole zoom history are dropped. Afterwards CanUnzoomStep
                // reports false until the user zooms again.
                LinkedAxesY.LinkAll = value;
                m_firstZoomInfo = null;
                ZoomHistory.Clear();
            }
        }

        /// <summary>
        /// Gets or sets the settings of y/b-ion for all series
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IPSetMSMSPeakLabel BYIonSettings
        {
            get
            {
                return m_PSetMSMSPeakLabel;
            }
            set
            {
                // Stored only; this class never reads the settings back.
                m_PSetMSMSPeakLabel = value;
            }
        }

        // items sorting Key
        private PlotItemSortType m_plotItemSort;

        /// <summary>
        /// gets or sets the plot item sort mode
        /// </summary>
        public PlotItemSortType PlotItemSort
        {
            get
            {
                return m_plotItemSort;
            }
            set
            {
                // Stored only; nothing in this class sorts by it.
                m_plotItemSort = value;
            }
        }

        /// <summary>
        /// Initializes a pane used in DAPlotControl.
        /// </summary>
        public virtual void InitPane(Pane pane)
        {
            // Null panes are ignored, so callers can pass Panes entries directly without testing
            // them.
            if (pane == null)
            {
                return;
            }

            // Linked panes follow the control's linked axes. Each pane's own axes are hidden below
            // because the linked axes are drawn instead.
            pane.Linked = true;

            // Set axes properties
            pane.AxisX.Visible = false;

            // The Y axis is hidden per pane too; LinkedAxesY, set up in InitializeComponent, draws
            // the Y scale.
            pane.AxisY.Visible = false;

            pane.AxisX.MinorGridlines.Visible = false;
            // Minor gridlines are always off; major gridlines follow ShowGridlines.
            pane.AxisX.MajorGridlines.Visible = m_showGrid;

            pane.AxisY.MinorGridlines.Visible = false;
            pane.AxisY.MajorGridlines.Visible = m_showGrid;

            // Set title properties
            pane.Title.Visible = true;
            // Room for one title line: font height plus 2 px spacing plus 8 px margin. For
            // example, a 13 px font gives 23 px. SetPaneTitle resizes this when a second title is
            // shown.
            pane.Title.Extent = pane.Title.Font.Height + 2 + 8;

            // Set peak labels
            pane.PeakLabels.Visible = true;
            // Label settings come from the cached fields so a new pane matches what the property
            // setters pushed to older panes.
            pane.PeakLabels.Mode = m_peakLabelMode;
            pane.PeakLabels.ModeParameter = m_peakLabelModeParameter;
            pane.PeakLabels.Vertical = m_verticalPeakLabels;


            pane.DrawMarkers = true;

            // Fill is on when either flag is set, so clearing FillPeaks alone still leaves peaks
            // filled while DrawBaselines is true.
            pane.FillPeaks = (this.m_fillPeaks || this.m_drawBaselines);
            // DrawPeakMarkers refers to flat with 'Baselines' in its name, but it is really 
            // used for drawing triangles for base regions.
            pane.DrawPeakMarkers = (this.m_drawBaseRegions || this.m_drawBaselineStartEnd);

            // Border and colors close the list of cached settings; every setter that changes them
            // also pushes them to existing panes.
            pane.BorderWidth = this.m_borderWidth;
            pane.BackColor = this.m_paneBackColor;
            pane.PlotArea.BackColor = this.m_paneBackColor;
        }

        /// <summary>
        /// Sets the text information to specified pane according to data item.
        /// </summary>
        internal virtual void SetPaneTitle(DAPlotDataItem dataItem, Pane pane)
        {

            #region Set Custom Title
            // The custom title overrides every other rule, including the overlaid-with-legend case
            // below, and skips the extent calculation.
            if (this.m_showCustomTitle)
            {
                pane.Title.Visible = true;
                pane.Title.Text = this.m_customTitle;
                pane.Title.Color = this.m_customTitleColor;
                return;
            }
            #endregion  

            #region If Overlaid mode and show legend is turned on, then need not diplay title on each plot.

            // Overlaid mode with a legend hides the title, since the legend already names the
            // series.
            if ((this.PaneMode == PaneMode.Overlaid) && this.m_showLegend && !this.m_showCustomTitle)
            {
                pane.Title.Visible = false;
                return;
            }

            #endregion
            
            // From here on the title is visible, even when it ends up empty.
            pane.Title.Visible = true;

            // dataItem may be null, for example the top data of an overlay pane with no series;
            // then the title text is empty and its extent is not changed.
            IPlotPreferences plotPreferences = dataItem == null ? null : dataItem.IPlotPreferences;
            bool showSecondTitle = (plotPreferences == null) ? false : plotPreferences.ShowSecondTitle;

            IFXData fxData = dataItem == null ? null : dataItem.IFXData;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();


            // Without IFX data the extent is left as it was and the text stays empty.
            if (fxData != null)
            {
                sb.Append(fxData.Title);

                if (showSecondTitle)
                {
                    // Room for two lines: for a 13 px font, (13 + 2) * 2 + 8 = 38 px, against 23
                    // px for one line. The extent grows even if the second title turns out empty.
                    pane.Title.Extent = (pane.Title.Font.Height + 2) * 2 + 8;
                    // Any exception from reading Title2 is discarded, so a failing second title
                    // still leaves the first title.
                    try
                    {
                        string title2 = fxData.Title2;
                        if ((title2 != null) && (title2.Length >0))
                        {
                            sb.AppendLine();
                            sb.Append(title2);
                        }

                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // Back to the single-line extent, so turning ShowSecondTitle off shrinks a
                    // previously doubled title.
                    pane.Title.Extent = pane.Title.Font.Height + 2 + 8;
                }
            }

            // A second title, when present, follows the first on a new line inside the same text.
            pane.Title.Text = sb.ToString();

                // In overlaid mode the title takes the line color of the item whose title is
                // shown, so it matches that series' trace; without line settings it falls back to
                // ForeColor.
                if (this.PaneMode== PaneMode.Overlaid)
                {
                    ILineDefinition lineDefinition = (plotPreferences != null) ? plotPreferences.LineDefinition : null;
                    pane.Title.Color = (lineDefinition != null) ?
                        lineDefinition.Color :
                        this.ForeColor;
                }
                else
            {
                pane.Title.Color = ForeColor;
            }
        }

        /// <summary>
        /// Builds one X title from the first visible item and one Y title shared by all visible
        /// items, then writes the combined text to the first linked X axis.
        /// </summary>
        internal virtual void SetAxisTitles()
        {
            // set the tick format to match all of the axes
            // setting the format should show float point numbers as exponential if 
            // the numbers do not look clear enough
            for (int i = 0; i < LinkedAxesY.Count; i++)
            {
                // Every linked Y axis gets the same tick label format, so exponent labels look the
                // same across panes.
                Axis linkedAxisY = LinkedAxesY[i];
                if (linkedAxisY != null)
                {
                    linkedAxisY.TickLabelFormat = "SeparateExponentFormat";
                }
            }

            // True until the first visible item with preferences is reached; only that item
            // supplies the X label and the starting Y label and unit.
            bool xAxisSet = true;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
            string commonYLabel = null;
            string commonYUnitLabel = null;

            // Only visible items take part; hidden items cannot change the shared titles.
            int visibleItemCount = m_dataItemPaneMap.VisibleItemCount;
            for (int i = 0; i < visibleItemCount; i++)
            {
                DAPlotDataItem dataitem = m_dataItemPaneMap.GetVisibleItem(i);
                if (dataitem == null)
                {
                    continue;
                }

                IPlotPreferences plotPreferences = dataitem.IPlotPreferences;
                if (plotPreferences == null)
                {
                    continue;
                }

                // For the first usable item the X label gets its unit in parentheses, for example
                // "Time (min)" when both are set.
                if (xAxisSet)
                {
                    sb.Append(plotPreferences.XAxisLabel);
                    if (!string.IsNullOrEmpty(plotPreferences.XAxisUnitLabel))
                    {
                        sb.AppendFormat(" ({0})", plotPreferences.XAxisUnitLabel);
                    }
                    commonYLabel = plotPreferences.YAxisLabel;
                    commonYUnitLabel = plotPreferences.YAxisUnitLabel;
                    xAxisSet = false;
                    // The first item is never compared with itself; comparison starts with the
                    // second item.
                    continue;
                }

                // Case-sensitive comparison under the UI culture. A differing Y label switches to
                // the generic response label. For example, "Counts" then "Abundance" give the
                // response title, and once switched every later item differs from it, so it stays.
                if (string.Compare(plotPreferences.YAxisLabel, commonYLabel, false,
                    System.Globalization.CultureInfo.CurrentUICulture) != 0)
                {
                    commonYLabel = DAPlotResources.DAPlotResources.AxisTitle_Response;
                }

                // A differing unit empties the shared unit, so no unit is shown. For example,
                // "counts" then "%" leave just the label.
                if (string.Compare(plotPreferences.YAxisUnitLabel, commonYUnitLabel, false,
                    System.Globalization.CultureInfo.CurrentUICulture) != 0)
                {
                    commonYUnitLabel = string.Empty;
                }
            }


            // The shared Y label gets its unit in parentheses only when one unit survived all
            // comparisons.
            sb2.Append(commonYLabel);
            if (!string.IsNullOrEmpty(commonYUnitLabel))
            {
                sb2.AppendFormat(" ({0})", commonYUnitLabel);
            }

            // Only the first linked X axis carries the combined title; no other linked axis gets a
            // title here.
            LinkedAxis axis = LinkedAxesX.Count > 0 ? LinkedAxesX[0] : null;
            if (axis != null)
            {
                StringBuilder sb1 = new StringBuilder();
                // The format string receives the Y text as argument 0 and the X text as argument
                // 1. When one part is empty, the other is used alone, and when both are empty the
                // title is empty.
                if ((0 < sb.Length) && (0 < sb2.Length))
                {
                    sb1.AppendFormat(DAPlotResources.DAPlotResources.AxisTitleFormat, sb2.ToString(), sb.ToString());
                }
                else if (0 < sb.Length)
                {
                    sb1.Append(sb.ToString());
                }
                else if (0 < sb2.Length)
                {
                    sb1.Append(sb2.ToString());
                }
                
                // Centered title with general numeric tick labels on X, unlike the Y axes above.
                axis.Title.Text = sb1.ToString();
                axis.Title.Alignment = StringAlignment.Center;
                axis.TickLabelFormat = "G";
            }
        }

        /// <summary>
        /// Invoked when a new dataItem is added.
        /// </summary>
        /// <param name="dataItem">an instance of IDataItem.</param>
        /// <param name="initiatedHere">flag to show initiation location</param>
        /// <exception cref="ArgumentNullException">if param dataItem is null</exception>
        /// <exception cref="ArgumentException">if param dataItem doesn't satisfy its condition</exception>
        public virtual void AddItem(IDataItem dataItem, bool initiatedHere)
        {
            if (ts.TraceVerbose)
            {
                Trace.WriteLine("AddItem - " + dataItem.ItemID, CatVerbose);
            }
            // The map adds the item and, when not paused, updates panes right away; during a pause
            // the pane work waits for Resume.
            m_dataItemPaneMap.AddItem(dataItem, !pause);

            // Exhibited and highlighted items added during a pause are queued, so Resume can
            // scroll to their pane.
            if (pause && dataItem.DisplayPreferences.Exhibit
                && dataItem.DisplayPreferences.Highlighted)
            {
                m_highlightedItemIdsWhilePaused.Add(dataItem.ItemID);
            }
            
            // Update annotaion list
            IAnnotationList annotationList = (dataItem.DisplayPreferences as IPlotPreferences).AnnotationList;
            
            // The plot item keeps its own clone of the annotation list, so edits made on the plot
            // change the clone, not the list in the item's display preferences.
            DAPlotDataItem dataPlotItem = m_dataItemPaneMap.FindItem(dataItem.ItemID);
            dataPlotItem.DAPlotDataItemPreferences.AnnotationList = annotationList.Clone() as IAnnotationList;            
        }

        /// <summary>
        /// Invoked when an existing data item is being updated.
        /// </summary>
        /// <param name="dataActionItem">an instance of IDataActionItem</param>
        /// <param name="initiatedHere">flag to show initiation location</param>
        public virtual void UpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
            IDataItem dataItem = dataActionItem.DataItem;

            // Subclass hook that runs before any state in this method changes; the base
            // implementation is empty.
            VProcessStructureActions(dataActionItem, initiatedHere);

            // While paused, a highlighted data update is also recorded for scrolling at Resume.
            if ((DataAction.Data == dataActionItem.Action) && pause)
            {
                // The existing note covers highlighted items. For other items in annotation or
                // caliper mode, the else branch below drops their selection state instead.
                if (dataItem.DisplayPreferences.Highlighted)
                {
                    m_highlightedItemIdsWhilePaused.Add(dataItem.ItemID);
                }
                else if ((MouseTool.AddAnnotation == MouseTool) || (MouseTool.DeltaMassCaliper == MouseTool))
                {
                    // Clears decorators, cross lines and the rubber band. The rectangle
                    // (-1,-1,0,0) is the "no rectangle" value DrawAnnotations tests through X ==
                    // -1.
                    DAPlotDataItem d = m_dataItemPaneMap.FindItem(dataItem.ItemID);
                    if (d != null)
                    {
                        d.ListSelectionDecorators.Clear();
                        d.SelectionRectangle = new System.Drawing.Rectangle(-1, -1, 0, 0);
                        d.CrossPoints = null;
                    }      
                }
                
            }

            if(ts.TraceVerbose) Trace.WriteLine("UpdateItem - " + dataItem.ItemID, CatVerbose);
            // Despite the name, this becomes true when either the X or the Y unit stored on the
            // plot item differs from the new data's units.
            bool byXUnit = false;
            DAPlotDataItem dataPlotItem = m_dataItemPaneMap.FindItem(dataItem.ItemID);

            IFXData dataObj = dataItem.DataObj as IFXData;

            // The comparison runs before the map update, while the plot item still holds the old
            // units.
            if (dataPlotItem != null && dataObj != null)
            {
                if (dataPlotItem.UnitX != dataObj.DataUnits.XUnit ||
                    dataPlotItem.UnitY != dataObj.DataUnits.YUnit)
                {
                    byXUnit = true;
                }
            }

            bool bAnnotationListChanged = false;
            // Update annotation list
            IAnnotationList annotationList = (dataActionItem.DataItem.DisplayPreferences as IPlotPreferences).AnnotationList;
            // A new clone is made for Annotation actions, or whenever the stored clone no longer
            // Equals the list in the preferences.
            if (dataActionItem.Action == DataAction.Annotation || !dataPlotItem.DAPlotDataItemPreferences.AnnotationList.Equals(annotationList))
            {
                bAnnotationListChanged = true;
            }

            if (bAnnotationListChanged == true)
            {
                // Replaces the plot item's list with a fresh clone, dropping edits made on the old
                // clone.
                dataPlotItem.DAPlotDataItemPreferences.AnnotationList = annotationList.Clone() as IAnnotationList;
            }
            
            // The map applies the change; the last argument defers pane rebuilding while paused.
            m_dataItemPaneMap.UpdateItem(dataActionItem.Action, dataItem, true, !pause);
                     
            // After a unit change, the zoom ranges stored in preferences are reapplied, Y first
            // and then X. The X call also records the new X unit in m_lastXUnit.
            if (byXUnit)
            {
                this.ChangeZoomRange(false, dataItem);
                this.ChangeZoomRange(true, dataItem);                
            }            
        }

        /// <summary>
        /// Invoked when highlight state is changing.
        /// </summary>
        /// <exception cref="ArgumentNullException">if param dataItem is null</exception>
        /// <exception cref="ArgumentException">if param dataItem doesn't satisfy its condition</exception>
        public virtual void ChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
            if (ts.TraceInfo)
            {
                Trace.WriteLine("Enter - ChangeHighlight - " + dataItem.ItemID, CatEnter);
            }
            // The pane change is immediate unless paused, when the map defers it.
            m_dataItemPaneMap.ChangeHighlight(dataItem, !pause);

            // Queued for the scroll to the highlighted pane in Resume.
            if (pause && dataItem.DisplayPreferences.Highlighted)
            {
                m_highlightedItemIdsWhilePaused.Add(dataItem.ItemID);
            }

            Trace.WriteLineIf(ts.TraceInfo, "Finish - ChangeHighlight", CatFinish);
        }

        /// <summary>
        /// Invoked when a data item is removed from data plot collection.
        /// </summary>
        /// <exception cref="ArgumentException">if param dataItem doesn't satist its own condition</exception>
        /// <exception cref="NullReferenceException">if param dataItem doesn't satist its own condition</exception>
        public virtual void DeleteItem(IDataItem dataItem)
        {
            if(ts.TraceVerbose) Trace.WriteLine("DeleteItem - " + dataItem.ItemID, CatVerbose);
            // Removal is deferred like the other updates while paused.
            m_dataItemPaneMap.DeleteItem(dataItem, !pause);
        }

        /// <summary>
        /// Invoked when exhibit or highlight state is changing.
        /// </summary>
        /// <param name="dataItem">One of data items added to plot collections.</param>
        /// <param name="initiatedHere">a flag to show the initiation location</param>
        /// <exception cref="ArgumentException">if param dataItem doesn't satist its own condition</exception>
        /// <exception cref="NullReferenceException">if param dataItem doesn't satist its own condition</exception>
        public virtual void ChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
            if(ts.TraceVerbose) Trace.WriteLine("ChangeDisplayState - " + dataItem.ItemID, CatVerbose);

            // Display state changes are handled as a Relayout action in the map.
            m_dataItemPaneMap.UpdateItem(DataAction.Relayout, dataItem, false, !pause);

            // When paused, Resume's UpdatePanes rebuilds the layout instead, so only one rebuild
            // happens per batch.
            if (!pause)
            {
                m_dataItemPaneMap.UpdatePanes();
            }
        }

        /// <summary>
        /// Invoked before multiple batched updates will occur.
        /// </summary>
        public virtual void Pause()
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - Pause", CatEnter);
            try
            {
                // Calling Pause again starts a fresh list, dropping ids queued by the earlier
                // call.
                pause = true;
                m_highlightedItemIdsWhilePaused = new List<int>();

                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        DataItemPlotDataBase overlayData = pane.PlotData as DataItemPlotDataBase;
                        if (overlayData != null)
                        {
                            // Records each pane's current X axis range in its plot data before
                            // batched updates can replace panes; false is passed as the last
                            // argument.
                            overlayData.SetXZoomRange(pane.AxisX.MinValue, pane.AxisX.MaxValue, false);

                            DAPlotDataItem item = overlayData.GetHighlightItem();
                            if (item != null)
                            {
                                // Remembers the unit the selections were made in, so Resume can
                                // convert them if the highlighted item's X unit changes during the
                                // batch.
                                overlayData.Selections.Unit = item.UnitX;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, "Finish - Pause", CatFinish);
            }
        }

        /// <summary>
        /// Invoked after a batch of updates.
        /// </summary>
        public virtual void Resume()
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - Resume", CatEnter);
            try
            {
                // Cleared before UpdatePanes, so the single rebuild for the whole batch runs
                // unpaused.
                pause = false;
                // One UpdatePanes for everything deferred by AddItem, UpdateItem, DeleteItem and
                // ChangeDisplayState while paused.
                m_dataItemPaneMap.UpdatePanes();

                if (m_highlightedItemIdsWhilePaused != null)
                {
                    // The map scrolls so a pane of one of the items highlighted during the batch
                    // comes into view.
                    m_dataItemPaneMap.ScrollToHighlightedPane(m_highlightedItemIdsWhilePaused);
                }
                // Back to null, so a Resume without a new Pause has nothing to scroll to.
                m_highlightedItemIdsWhilePaused = null;

                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        DataItemPlotDataBase overlayData = pane.PlotData as DataItemPlotDataBase;
                        if (overlayData != null)
                        {
                            DAPlotDataItem item = overlayData.GetHighlightItem();
                            if (item != null)
                            {
                                // Selections recorded in one unit are converted through the item's
                                // data when the item now plots in another, for example after data
                                // with a different X unit arrived during the batch.
                                if (overlayData.Selections.Unit != item.UnitX)
                                {
                                    overlayData.Selections.Convert(item.IFXData, item.UnitX);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, "Finish - Resume", CatFinish);
            }
        }

        /// <summary>
        /// clears all of data items
        /// </summary>
        public void Reset()
        {
            // Clears the X-zoom flag and every data item; zoom history and the first-zoom snapshot
            // are left as they are.
            m_xzoomed = false;
            m_dataItemPaneMap.Clear();
        }

        /// <summary>
        /// Gets a flag to indicate data plot collection contains more than one data item.
        /// </summary>
        /// <returns>True if data plot collction contains more than one.</returns>
        public bool HasData()
        {
            // Counts all items, visible or not, unlike HasHighlightedData.
            return m_dataItemPaneMap.ItemCount > 0 ? true : false;
        }

        /// <summary>
        /// Gets a flag to indicate data plot collection contains highlighted data item.
        /// </summary>
        /// <returns>True if data plot collection contains highlighted data item.</returns>
        public bool HasHighlightedData()
        {
            // Only visible items count, so a highlighted item that is hidden gives false.
            int itemCount = m_dataItemPaneMap.VisibleItemCount;
            for (int i = 0; i < itemCount; i++)
            {
                DAPlotDataItem item = m_dataItemPaneMap.GetVisibleItem(i);
                if (item != null)
                {
                    IPlotPreferences preferences = item.IPlotPreferences;
                    if (preferences != null)
                    {
                        if (preferences.Highlighted)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// returns an empty string.
        /// </summary>
        /// <returns>[string.Empty]</returns>
        public virtual string GetTitle()
        {
            // Base default; subclasses override it to supply a title.
            return string.Empty;
        }

        #endregion


        #region IUIDisplay Events Handling

        /// <summary>
        /// An event taking ChangeEventArgs to notify that highlight state has been changed.
        /// </summary>
        public event UIUpdateHighlightEventHandler ChangeHighlightEvent
        {
            // Handlers are stored in Component.Events under the key. FireEvent, reached through
            // the matching On method, raises them with this control as sender.
            add { Events.AddHandler(EvtKeyChangeHighlightEvent, value); }
            remove { Events.RemoveHandler(EvtKeyChangeHighlightEvent, value); }
        }

        /// <summary>
        /// An event taking ChangeEventArgs to notify that mark state has been changed.
        /// </summary>
        public event UIUpdateMarkEventHandler ChangeMarkEvent
        {
            add { Events.AddHandler(EvtKeyChangeMarkEvent, value); }
            remove { Events.RemoveHandler(EvtKeyChangeMarkEvent, value); }
        }

        /// <summary>
        /// This event is used to notify that user has change a state from Visible to 
        /// Deleted for some structures.
        /// </summary>
        public event UIUpdateDeleteEventHandler DeleteEvent
        {
            add { Events.AddHandler(EvtKeyDeleteEvent, value); }
            remove { Events.RemoveHandler(EvtKeyDeleteEvent, value); }
        }

        /// <summary>
        /// This event is used to notify that multiple peaks are selected.
        /// </summary>
        public event UIUpdateHighlightPeaksEventHandler HighlightPeaksEvent
        {
            add { Events.AddHandler(EvtKeyHighlightPeaksEvent, value); }
            remove { Events.RemoveHandler(EvtKeyHighlightPeaksEvent, value); }
        }
        #endregion

        /// <summary>
        /// Reorder the panes to match the list of items
        /// </summary>
        public void Reorder(IDataItem[] items)
        {
            // The map reorders its panes to follow the order of the given array.
            m_dataItemPaneMap.Reorder(items);
        }

        #region IUIGraphicsDisplay Members

        /// <summary>
        /// Returns one zoom range pair per data item, taken from what panes show now.
        /// </summary>
        SetXYZoomRangeParam[] IUIGraphicsDisplay.RetrieveZoomRanges()
        {
            foreach (Pane pane in Panes)
            {
                if (pane != null)
                {
                    DataItemPlotDataBase overlayData = pane.PlotData as DataItemPlotDataBase;
                    if (overlayData != null)
                    {
                        int seriesCount = overlayData.GetSeriesCount();
                        for (int i = 0; i < seriesCount; i++)
                        {
                            DAPlotDataItem dataItem = overlayData.GetDataItem(i);
                            // First each series records its pane's current axes as its zoom range,
                            // so the values read below match the screen.
                            dataItem.SetZoomRange(pane.AxisX.MinValue, pane.AxisX.MaxValue, pane.AxisY.MinValue, pane.AxisY.MaxValue, true);
                        }
                    }
                }
            }

            // Keyed by ItemID, so an id seen twice keeps only its last entry.
            Dictionary<int, SetXYZoomRangeParam> dic = new Dictionary<int, SetXYZoomRangeParam>();

            // always work on all data items in the plot
            int itemCount = m_dataItemPaneMap.ItemCount;
            for (int i = 0; i < itemCount; i++)
            {
                DAPlotDataItem dataitem = m_dataItemPaneMap.GetItem(i);
                // Ranges carry the item's unit and value type, so callers can convert them.
                IRange xrange = new MinMaxRange(dataitem.ZoomRangeMinX, dataitem.ZoomRangeMaxX);
                xrange.DataUnit = dataitem.UnitX;
                xrange.DataValueType = dataitem.ValueTypeX;

                IRange yrange = new MinMaxRange(dataitem.ZoomRangeMinY, dataitem.ZoomRangeMaxY);
                yrange.DataUnit = dataitem.UnitY;
                yrange.DataValueType = dataitem.ValueTypeY;

                // Items whose range is empty or inverted on either axis are left out; for example,
                // an X range of 5..5 excludes the item.
                if ((xrange.Start < xrange.End) && (yrange.Start < yrange.End))
                {
                    dic[dataitem.ItemID] = new SetXYZoomRangeParam(dataitem.ItemID, xrange, yrange);
                }
            }
 
            List<SetXYZoomRangeParam> list = new List<SetXYZoomRangeParam>();
            list.AddRange(dic.Values);
            // Order follows the dictionary's values, not the pane order.
            return list.ToArray();
        }


        /// <summary>
        /// Sets the given ranges to the axes of all panes.
        /// </summary>
        public void ChangeZoomRangeForPane(IRange xRange, IRange yRange)
        {
            // The same ranges go to every pane; a null range leaves that axis alone.
            foreach (Pane pane in Panes)
            {
                if (pane != null)
                {
                    if (xRange != null)
                    {
                        pane.AxisX.MinValue = xRange.Start;
                        pane.AxisX.MaxValue = xRange.End;
                    }

                    if (yRange != null)
                    {
                        pane.AxisY.MinValue = yRange.Start;
                        pane.AxisY.MaxValue = yRange.End;
                    }
                }
            }
            // Count taken once; the loops below use it for both axes.
            int itemCount = m_dataItemPaneMap.VisibleItemCount;
            if (xRange != null)
            {
                // Only visible items are flagged as zoomed; hidden items keep their flags.
                for (int i = 0; i < itemCount; i++)
                {
                    DAPlotDataItem dataitem = m_dataItemPaneMap.GetVisibleItem(i);
                    if (dataitem != null)
                    {
                        dataitem.XZoomed = true;
                    }
                }
            }

            if (yRange != null)
            {
                for (int i = 0; i < itemCount; i++)
                {
                    DAPlotDataItem dataitem = m_dataItemPaneMap.GetVisibleItem(i);
                    if (dataitem != null)
                    {
                        dataitem.YZoomed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the range adjustment of the highlighted DataItem
        /// </summary>
        public virtual void ChangeZoomRange(bool xrange, IDataItem dataitem)
        {
            // A null item, missing preferences, data that is not IFXData, or missing normalization
            // info each end the call with no change.
            if (dataitem == null)
            {
                return;
            }
            DAPlotDataItem item = m_dataItemPaneMap.FindItem(dataitem.ItemID);
            IPlotPreferences pref = item.IPlotPreferences;
            if (pref == null)
            {
                return;
            }

            IFXData fxData = dataitem.DataObj as IFXData;
            if (fxData == null)
            {
                return;
            }
            INormalizationInfo norm = fxData.NormalizationInfo;
            if (norm == null)
            {
                return;
            }
            Axis axis = null;
            // MaxValue/MinValue start as an inverted range, which the newMin < newMax test rejects
            // if no branch below set real values.
            double newMin = double.MaxValue;
            double newMax = double.MinValue;
            if (this.PaneMode == PaneMode.Overlaid)
            {
                // Just change this one range globally
                if (xrange)
                {
                    axis = LinkedAxesX.Count > 0 ? LinkedAxesX[0] : null;
                    newMin = pref.XZoomRange.Start;
                    newMax = pref.XZoomRange.End;
                }
                else
                {
                    axis = LinkedAxesY.Count > 0 ? LinkedAxesY[0] : null;
                    // Y preferences are in raw data units and are converted to the normalized axis
                    // as (value - YOffset) * ScaleFactor. For example, 100..1100 with offset 100
                    // and factor 0.1 gives 0..100.
                    newMin = (pref.YZoomRange.Start - norm.YOffset) * norm.ScaleFactor;
                    newMax = (pref.YZoomRange.End - norm.YOffset) * norm.ScaleFactor;
                }
            }
            else if (PaneMode.List == PaneMode)
            {
                // List mode looks for the pane whose ListPlotData belongs to this item and uses
                // that pane's own axes. With no match, axis stays null and only a verbose trace is
                // written.
                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        ListPlotData data = pane.PlotData as ListPlotData;
                        if (data != null && data.ItemID == dataitem.ItemID)
                        {
                            if (xrange)
                            {
                                axis = pane.AxisX;
                                newMin = pref.XZoomRange.Start;
                                newMax = pref.XZoomRange.End;
                            }
                            else
                            {
                                axis = pane.AxisY;
                                newMin = (pref.YZoomRange.Start - norm.YOffset) * norm.ScaleFactor;
                                newMax = (pref.YZoomRange.End - norm.YOffset) * norm.ScaleFactor;
                            }
                            // Stops at the first matching pane; one item has only one list pane.
                            break;
                        }
                    }
                }
            }
            // For X, m_lastXUnit is updated even when the range is later rejected.
            if (axis != null)
            {
                if (xrange)
                {
                    // When the X unit is unchanged since the last call and the axis would move,
                    // the range is widened to cover the X zoom range of every exhibited visible
                    // item. For example, 2..5 joined with another item's 1..4 gives 1..5.
                    if (m_lastXUnit == ((IXYData)fxData).DataUnits.XUnit)
                    {
                        if (axis.MinValue != newMin || axis.MaxValue != newMax)
                        {
                            double min0 = newMin;
                            double max0 = newMax;
                            for (int i = 0; i < m_dataItemPaneMap.VisibleItemCount; i++)
                            {
                                DAPlotDataItem dataItem = m_dataItemPaneMap.GetVisibleItem(i);
                                // Only exhibited items widen the range; hidden ones are skipped.
                                if (dataItem.IPlotPreferences.Exhibit)
                                {
                                    if (min0 > dataItem.IPlotPreferences.XZoomRange.Start)
                                    {
                                        min0 = dataItem.IPlotPreferences.XZoomRange.Start;
                                    }
                                    if (max0 < dataItem.IPlotPreferences.XZoomRange.End)
                                    {
                                        max0 = dataItem.IPlotPreferences.XZoomRange.End;
                                    }
                                }
                            }
                            newMin = min0;
                            newMax = max0;
                        }
                    }
                    // Recorded for the next call. On the first call, or right after a unit change,
                    // this item's range is applied alone.
                    m_lastXUnit = ((IXYData)fxData).DataUnits.XUnit;
                }

                // Empty or inverted results are never applied, and the axis is written only when a
                // bound changes.
                if (newMin < newMax && axis != null)
                {
                    if (axis.MinValue != newMin || axis.MaxValue != newMax)
                    {
                        axis.MinValue = newMin;
                        axis.MaxValue = newMax;
                    }
                }
            }
            else
            {
                // Reached when no axis was found, for example in list mode when the item has no
                // pane.
                Trace.WriteLineIf(ts.TraceVerbose, "ChangeZoomRange: Axis object is null...", CatVerbose);
            }
        }

        /// <summary>
        /// Only stored for IUIGraphicsDisplay callers; nothing in this class reads it.
        /// </summary>
        bool IUIGraphicsDisplay.BoxZoomAutoScaleMode
        {
            get
            {
                return m_boxZoomAutoScaleMode;
            }
            set
            {
                m_boxZoomAutoScaleMode = value;
            }
        }


        /// <summary>
        /// changes mouse mode.
        /// </summary> 
        public void ChangeMouseMode(MouseTool tool)
        {
            // The current tool is read before switching. That read may push the default
            // manipulator if the stack is empty.
            if (MouseTool == MouseTool.None)
            {
                // Leaving the None tool clears the range selections in every pane's marker data,
                // even if None is selected again.
                foreach (Pane pane in Panes)
                {
                    if(pane != null)
                    {  
                        DataItemPlotDataBase markerData = pane.MarkerData as DataItemPlotDataBase;
                        if (markerData != null)
                        {
                            markerData.Selections.Clear();
                        }
                    }
                }
                this.Invalidate();
            }

            // clear annotation rectangle
            if (MouseTool.AddAnnotation == this.MouseTool 
                || MouseTool.DeltaMassCaliper == this.MouseTool)
            {
                // Leaving annotation or caliper mode clears the highlighted item's decorators,
                // rubber band and cross lines in each pane, so no stale guides stay drawn.
                foreach (Pane pane in Panes)                
                {
                    if (pane != null)
                    {
                        DataItemPlotDataBase hikhakPlotData = pane.PlotData as DataItemPlotDataBase;
                        DAPlotDataItem plotItem = (hikhakPlotData != null) ? hikhakPlotData.GetHighlightItem() : null;
                        if (plotItem != null)
                        {
                            plotItem.ListSelectionDecorators.Clear();
                            // (-1,-1,0,0) is the "no rubber band" value that DrawAnnotations tests
                            // through X == -1.
                            plotItem.SelectionRectangle = new System.Drawing.Rectangle(-1, -1, 0, 0);
                            plotItem.CrossPoints = null;
                        }
                    }
                }               
                this.Invalidate();
            }

            // Each case pops everything above the bottom entry and pushes its own manipulator,
            // unless one of that kind is already on top. Choosing the current tool again therefore
            // keeps its state.
            switch (tool)
            {
                case MouseTool.ManualIntegration:
                    if (!(EventContext.Top is DAPlotManuanIntegrationEventManipulator))
                    {
                        RemoveAllEvents();

                        IManualIntegration mi = new DAPlotManualIntegration();
                        DAPlotManuanIntegrationEventManipulator integrationManipulator = new DAPlotManuanIntegrationEventManipulator(
                            EventContext, mi);
                        // The manual integration manipulator gets a fresh DAPlotManualIntegration
                        // each time it is pushed.
                        integrationManipulator.Push();
                        // Only this case repaints right after the push; the others repaint through
                        // OnManipulatorStart.
                        this.Invalidate();
                    }
                    break;

                case MouseTool.WalkSpectra:
                    if (!(EventContext.Top is WalkSpectraEventManipulator))
                    {
                        RemoveAllEvents();
                        WalkSpectraEventManipulator walkSpectraManipulator = new WalkSpectraEventManipulator(EventContext);
                        walkSpectraManipulator.Push();
                    }
                    break;

                case MouseTool.SelectPeak:
                    if (!(EventContext.Top is SelectPeakEventManipulator))
                    {
                        RemoveAllEvents();
                        SelectPeakEventManipulator selectPeakManipulator = new SelectPeakEventManipulator(EventContext);
                        selectPeakManipulator.Push();
                    }
                    break;

                // None only pops, which leaves the bottom default manipulator active, and EmToTool
                // maps it to None.
                case MouseTool.None:
                    RemoveAllEvents();
                    break;
                case MouseTool.AddAnnotation:
                    if (!(EventContext.Top is AnnotationEventManipulator))
                    {
                        RemoveAllEvents();
                        AnnotationEventManipulator annotationEventManipulator = new AnnotationEventManipulator(this.EventContext, this);
                        annotationEventManipulator.Push();
                    }
                    break;
                case MouseTool.DeltaMassCaliper:
                    if (!(EventContext.Top is CaliperEventManipulator))
                    {
                        RemoveAllEvents();
                        CaliperEventManipulator caliperEventManipulator = new CaliperEventManipulator(this.EventContext);
                        caliperEventManipulator.Push();
                    }
                    break;
                case MouseTool.ManualPeakIntegrationByChange:
                    if (!(EventContext.Top is DAPlotManualPeakChangeEventManipulator))
                    {
                        RemoveAllEvents();

                        IManualPeakChange mpc = new DAPlotManualPeakChange();
                        DAPlotManualPeakChangeEventManipulator manualPeakChange = new DAPlotManualPeakChangeEventManipulator(
                            EventContext, mpc);
                        manualPeakChange.Push();
                        // Set only when the manipulator is pushed; RemoveAllEvents clears it when
                        // it pops one.
                        m_isManualPeakIntegration = true; 
                    }
                    break;


                default:
                    break;
            }
        }

        /// <summary>
        /// Pops until one entry remains, so the bottom manipulator survives. Each pop fires
        /// ManipulatorEnd, which may raise ChangeMouseModeEvent.
        /// </summary>
        private void RemoveAllEvents()
        {
            // With an empty or single-entry stack the loop does nothing.
            while (1 < EventContext.StackCount)
            {
                // Checked before the pop, since after it the manipulator is no longer on top.
                if (EventContext.Top is DAPlotManualPeakChangeEventManipulator)
                {
                    m_isManualPeakIntegration = false;
                }
                EventContext.Pop(EventContext.Top);
            }
        }

        /// <summary>
        /// sets walking mode.
        /// </summary> 
        public virtual void ChangeWalkSpectrumMode(bool mode)
        {
            // Always throws in this class; subclasses that support walking override it.
            throw new NotSupportedException();
        }

        /// <summary>
        /// changes the plot mode from overlaid to list
        /// </summary>
        public void DisableOverlaidMode()
        {
            // Setting PaneMode runs OnPaneModeChanged, which rebuilds panes and raises
            // ChangeOverlaidModeEvent.
            PaneMode = PaneMode.List;
        }

        /// <summary>
        /// autoscales all panes
        /// </summary> 
        public void Autoscale(PlotAutoscaleMode scale)
        {
            // Maps the enum to axis flags for OnAutoScaleButtonClick, which records a zoom step.
            switch (scale)
            {
                case PlotAutoscaleMode.X:
                    OnAutoScaleButtonClick(true, false);
                    break;
                case PlotAutoscaleMode.Y:
                    OnAutoScaleButtonClick(false, true);
                    break;
                case PlotAutoscaleMode.XY:
                    OnAutoScaleButtonClick(true, true);
                    break;
                // Any other value returns without autoscaling or recording a zoom step.
                default:
                    return;
            }
        }



        /// <summary>
        /// adjusts the peak threhold
        /// </summary> 
        public void AdjustPeakThreshold(bool enter, int itemId)
        {
            // Entering pushes a threshold manipulator on top of the current tool without
            // RemoveAllEvents, so leaving pops back to that tool.
            if (enter)
            {
                // Entering again while already adjusting is ignored, so only one threshold
                // manipulator is on the stack.
                if (EventContext.Top is AdjustPeakThresholdEventManipulator)
                {
                    return;
                }

                Pane p = m_dataItemPaneMap.FindPane(itemId);
                if (p == null)
                {
                    return;
                }
                DAPlotDataItem dataItem = m_dataItemPaneMap.FindItem(itemId);
                if (dataItem == null)
                {
                    return;
                }
                if (dataItem.IPeakList == null)
                {
                    return;
                }
                // The item needs a pane, a peak list, and a peak list that implements IPeakHiding;
                // any missing piece returns without a push.
                IPeakHiding peakHiding = dataItem.IPeakList as IPeakHiding;
                if (peakHiding == null)
                {
                    return;
                }

                // The adjustment starts from the current display threshold.
                double threshold = peakHiding.DisplayThreshold;
                // The manipulator gets this control, the pane and the item id, so it can report
                // new values through FireAdjustPeakThresholdEvent.
                AdjustPeakThresholdEventManipulator manipulator = new AdjustPeakThresholdEventManipulator(this, EventContext, p, itemId, threshold);
                manipulator.Push();
            }
            else
            {
                // Only pops when the threshold manipulator is still on top; otherwise leaving does
                // nothing.
                if (EventContext.Top is AdjustPeakThresholdEventManipulator)
                {
                    EventContext.Pop(EventContext.Top);
                }
            }
        }

        /// <summary>
        /// An event taking TransitionRangeExtractEventArgs to notify that extract ion window is specified.
        /// </summary>
        public event UIGraphicsExtractDefaultEventHandler ExtractDefaultEvent
        {
            add { Events.AddHandler(EvtKeyExtractDefaultEvent, value); }
            remove { Events.RemoveHandler(EvtKeyExtractDefaultEvent, value); }
        }

        /// <summary>
        /// An event taking ChangeHighlightManyEventArgs to notify that highlight state has been changed.
        /// </summary>
        public event UIUpdateHighlightManyEventHandler ChangeHighlightManyEvent
        {
            add { Events.AddHandler(EvtKeyChangeHighlightManyEvent, value); }
            remove { Events.RemoveHandler(EvtKeyChangeHighlightManyEvent, value); }
        }

        /// <summary>
        /// An event taking ChangeMouseModeEventArgs to notify that mouse mode is changing.
        /// </summary>
        public event UIGraphicsMouseModeEventHandler ChangeMouseModeEvent
        {
            add { Events.AddHandler(EvtKeyChangeMouseModeEvent, value); }
            remove { Events.RemoveHandler(EvtKeyChangeMouseModeEvent, value); }
        }

        /// <summary>
        /// An event taking ChangeOverlaidModeEventArgs to notify that overlaid mode is changing.
        /// </summary>
        public event UIGraphicsOverlaidModeEventHandler ChangeOverlaidModeEvent
        {
            add { Events.AddHandler(EvtKeyChangeOverlaidModeEvent, value); }
            remove { Events.RemoveHandler(EvtKeyChangeOverlaidModeEvent, value); }
        }

        /// <summary>
        /// An event taking AdjustPeakThresholdEventArgs to notify that peak threhold value is changing.
        /// </summary>
        public event UIGraphicsAdjustPeakThresholdEventHandler AdjustPeakThresholdEvent
        {
            add { Events.AddHandler(EvtKeyAdjustPeakThresholdEvent, value); }
            remove { Events.RemoveHandler(EvtKeyAdjustPeakThresholdEvent, value); }
        }
        internal void FireAdjustPeakThresholdEvent(UIGraphicsAdjustPeakThresholdEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - FireAdjustPeakThresholdEvent "
                + "NewThreshold: " + e.NewThreshold, CatEnter);
            // Internal entry used by the threshold adjustment to notify listeners, with trace
            // lines around the event.
            FireEvent(EvtKeyAdjustPeakThresholdEvent, this, e);
            Trace.WriteLineIf(ts.TraceInfo, "Finish - FireAdjustPeakThresholdEvent", CatFinish);
        }

        /// <summary>
        /// An event taking DisplayContextMenuEventArgs to notify that context menu is added.
        /// </summary>
        public event UIUpdateContextMenuEventHandler ShowContextMenuEvent
        {
            add { Events.AddHandler(EvtKeyShowContextMenuEvent, value); }
            remove { Events.RemoveHandler(EvtKeyShowContextMenuEvent, value); }
        }

        /// <summary>
        /// An event taking UIGraphicsManualIntegrationEventArgs to evaluate the area of region 
        /// within the range specified. 
        /// </summary>
        public event UIGraphicsManualIntegrationEventHandler ManualIntegrationEvent
        {
            add { Events.AddHandler(EvtKeyManualIntegrationEvent, value); }
            remove { Events.RemoveHandler(EvtKeyManualIntegrationEvent, value); }
        }

        /// <summary>
        /// this algorithm makes the unzooming step successful.
        /// it can convey a zoomstate all the way back to original zoomstate.
        /// </summary> 
        public void UnzoomStep()
        {
            // The normal path undoes one history step; the snapshot below is used only after the
            // history is exhausted.
            if (ZoomHistory.CanUnzoom)
            {
                ZoomHistory.Unzoom();
                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        // After Unzoom restores the axes, each pane's plot data records the
                        // restored ranges as zoomed.
                        AutoScalePane(pane, true);
                    }
                }
            }
            else if (null != m_firstZoomInfo)
            {
                // With no history left, panes go back to the ranges captured before the first
                // zoom.
                foreach (Pane pane in m_firstZoomInfo.Keys)
                {
                    if (pane != null)
                    {


                        PaneRange panerange = m_firstZoomInfo[pane];
                        PlotRange xrange = panerange.XRange;
                        PlotRange yrange = m_firstZoomInfo[pane].YRange;
                        // Axes are written and panes invalidated only when the range differs, so
                        // an unchanged pane is not repainted.
                        if (pane.AxisX.MinValue != xrange.Min || pane.AxisX.MaxValue != xrange.Max)
                        {
                            pane.AxisX.MinValue = xrange.Min;
                            pane.AxisX.MaxValue = xrange.Max;
                            pane.Invalidate();
                        }
                        if (pane.AxisY.MinValue != yrange.Min || pane.AxisY.MaxValue != yrange.Max)
                        {
                            pane.AxisY.MinValue = yrange.Min;
                            pane.AxisY.MaxValue = yrange.Max;
                            pane.Invalidate();
                        }
                    }
                }
                // The snapshot is used once; CanUnzoomStep then reports false until a new first
                // zoom captures another one.
                m_firstZoomInfo = null;
            }
        }

        /// <summary>
        /// locates a pane inside its range.
        /// </summary>
        public static void AutoScalePane(Pane pane, bool zoomed)
        {
            // Copies the pane's current axis ranges into its plot data together with the zoomed
            // flag. Panes without DataItemPlotDataBase data are skipped.
            DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
            if (plotData == null)
            {
                return;
            }

            PaneAxis axisX = pane.AxisX;
            if (axisX != null)
            {
                // The last argument is passed through unchanged to the plot data for both axes.
                plotData.SetXZoomed(zoomed, axisX.MinValue, axisX.MaxValue, true);
            }

            PaneAxis axisY = pane.AxisY;
            if (axisY != null)
            {
                plotData.SetYZoomed(zoomed, axisY.MinValue, axisY.MaxValue, true);
            }

        }

        /// <summary>
        /// see next top plot
        /// </summary> 
        public void TopPlotNext()
        {
            foreach (Pane pane in Panes)
            {
                if (pane != null)
                {
                    // Only overlay panes react; list panes have no top series.
                    if (pane.PlotData is OverlayPlotData)
                    {
                        OverlayPlotData data = (OverlayPlotData)pane.PlotData;
                        data.NextTopSeries();
                        // The title is refreshed because in overlaid mode it shows the top series'
                        // title in its line color.
                        SetPaneTitle(data.TopData, pane);
                        pane.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// see previous top plot
        /// </summary> 
        public void TopPlotPrevious()
        {
            foreach (Pane pane in Panes)
            {
                if (pane != null)
                {
                    if (pane.PlotData is OverlayPlotData)
                    {
                        // Same as TopPlotNext but stepping the other way.
                        OverlayPlotData data = (OverlayPlotData)pane.PlotData;
                        data.PrevTopSeries();
                        SetPaneTitle(data.TopData, pane);
                        pane.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// gets or sets the item id of the current top data in overlaid mode
        /// </summary>
        public int TopPlot
        {
            get
            {
                // Returns the top item of the first overlay pane that has one.
                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        if (pane.PlotData is OverlayPlotData)
                        {
                            OverlayPlotData data = (OverlayPlotData)pane.PlotData;
                            if (data.TopData != null)
                            {
                                return data.TopData.ItemID;
                            }
                        }
                    }
                }
                // int.MinValue means no overlay pane had a top series.
                return int.MinValue;
            }
            set
            {
                // Every overlay pane gets the same top item id; a pane without that item is left
                // to SetTopSeries to handle.
                foreach (Pane pane in Panes)
                {
                    if (pane != null)
                    {
                        if (pane.PlotData is OverlayPlotData)
                        {
                            OverlayPlotData data = (OverlayPlotData)pane.PlotData;
                            data.SetTopSeries(value);
                            SetPaneTitle(data.TopData, pane);
                            pane.Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the marker selections of each listed item's pane with the given ranges. Missing
        /// items, panes, marker data or range collections are skipped, and a null collection leaves
        /// the existing selections.
        /// </summary>
        void IUIGraphicsDisplay.AdjustDisplayedRanges(IAdjustedExctrationRanges ranges)
        {
            if (ranges == null)
                return;
            int[] itemIds = ranges.GetItemIds();

            if (itemIds == null)
                return;

            for (int i = 0; i < itemIds.Length; i++)
            {
                DAPlotDataItem item =  m_dataItemPaneMap.FindItem(itemIds[i]);
                
                if (item != null)              
                {
                    Pane p = m_dataItemPaneMap.FindPane(itemIds[i]);
                    if (p != null)
                    {
                        // Marker data carries the range overlay, separate from the plot data.
                        DataItemPlotDataBase markplot = p.MarkerData as DataItemPlotDataBase;
                        if (markplot != null)
                        {
                        RangeCollection rangeCollection = ranges.GetAdjustedRanges(itemIds[i]);
                        if (rangeCollection != null)
                        {
                            // Cleared only once new ranges exist for the item, so the old overlay
                            // is fully replaced.
                            markplot.Selections.Clear();
                            for (int j = 0; j < rangeCollection.Count; j++)
                            {
                                IRange range = rangeCollection[j];
                                if (range != null)
                                {
                                    // Dark gray outline with a faint black fill (alpha 32); null
                                    // ranges are skipped.
                                    RangeSelection selection = new RangeSelection(range.Start, range.End, Color.DarkGray, Color.FromArgb(32, Color.Black));
                                    markplot.Selections.Add(selection);
                                }
                            }
                        }      
                    }        
                }        
            }     
     
            }
            // One repaint after all items are processed.
            this.Invalidate();
        }

        /// <summary>
        /// see AddSelectedRange
        /// </summary>
        /// <param name="itemId">An item id</param>
        /// <returns>An IRangeCollection.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Many reference.")]
        public RangeCollection RetrieveSelectedRanges(int itemId)
        {
            // For a known item, returns its pane's plot-data selections tagged with the item's X
            // unit, value type and precision.
            RangeCollection rangeCollection = null;
            Pane p = m_dataItemPaneMap.FindPane(itemId);
            DAPlotDataItem item = m_dataItemPaneMap.FindItem(itemId);
            if (p != null && item != null)
            {
                // Created even when the pane has no plot data, so a known item gives an empty,
                // typed collection.
                rangeCollection = new RangeCollection();
                rangeCollection.DataUnit = item.UnitX;
                rangeCollection.DataValueType = item.ValueTypeX;
                rangeCollection.PrecisionDigits = ((IXYStore)item.IFXStore).PrecisionDigits;
                rangeCollection.PrecisionType = ((IXYStore)item.IFXStore).PrecisionType;
                DataItemPlotDataBase markplot = p.PlotData as DataItemPlotDataBase;
                if (markplot != null)
                {
                    for (int i = 0; i < markplot.Selections.Count; i++)
                    {
                        RangeSelection selection = markplot.Selections[i];
                        IRange range = new MinMaxRange(selection.Min, selection.Max);
                        range.DataUnit = item.UnitX;
                        range.DataValueType = item.ValueTypeX;
                        range.PrecisionDigits = ((IXYStore)item.IFXStore).PrecisionDigits;
                        range.PrecisionType = ((IXYStore)item.IFXStore).PrecisionType;
                        rangeCollection.Add(range);
                    }
                }
            }
            else if (itemId == 0)
            {
                // An id of 0 with no matching item collects selections from every pane's first
                // series instead.
                foreach (Pane p0 in Panes)
                {
                    if (p0 != null)
                    {
                        DataItemPlotDataBase markplot = p0.PlotData as DataItemPlotDataBase;
                        if (markplot != null && markplot.GetSeriesCount() != 0)
                        {
                            item = markplot.GetDataItem(0);
                            if (item != null)
                            {
                                for (int i = 0; i < markplot.Selections.Count; i++)
                                {
                                    // The collection takes its unit, value type and precision from
                                    // the first pane that has selections; later panes must match.
                                    if (rangeCollection == null)
                                    {
                                        rangeCollection = new RangeCollection();
                                        rangeCollection.DataUnit = item.UnitX;
                                        rangeCollection.DataValueType = item.ValueTypeX;
                                        rangeCollection.PrecisionDigits = ((IXYStore)item.IFXStore).PrecisionDigits;
                                        rangeCollection.PrecisionType = ((IXYStore)item.IFXStore).PrecisionType;
                                    }
                                    else if (rangeCollection.DataUnit != item.UnitX
                                        || rangeCollection.DataValueType != item.ValueTypeX
                                        || rangeCollection.PrecisionDigits != ((IXYStore)item.IFXStore).PrecisionDigits
                                        || rangeCollection.PrecisionType != ((IXYStore)item.IFXStore).PrecisionType)
                                    {
                                        // A mismatch stops only this pane's loop; later panes are
                                        // still examined.
                                        break;
                                    }

                                    RangeSelection selection = markplot.Selections[i];
                                    IRange range = new MinMaxRange(selection.Min, selection.Max);
                                    range.DataUnit = item.UnitX;
                                    range.DataValueType = item.ValueTypeX;
                                    range.PrecisionDigits = ((IXYStore)item.IFXStore).PrecisionDigits;
                                    range.PrecisionType = ((IXYStore)item.IFXStore).PrecisionType;
                                    rangeCollection.Add(range);
                                }
                            }
                        }
                    }
                }
            }

            // Never returns null: callers get an empty, untyped collection when nothing matched.
            if (rangeCollection == null)
            {
                rangeCollection = new RangeCollection();
            }

            return rangeCollection;
        }


        /// <summary>
        /// The string key to look up DAPlotPreferences
        /// </summary>
        public string OverridePlotPreferencesKey
        {
            set
            {
                m_overridePlotPreferencesKey = value;
            }
            get
            {
                return m_overridePlotPreferencesKey;
            }
        }

        /// <summary>
        /// Interface adapter that forwards the list to the public IEnumerable overload.
        /// </summary>
        void Qualitative.IQualPlotControlBase.SetVisibleSymbolKeys(List<string> keys)
        {
            SetVisibleSymbolKeys((IEnumerable<string>)keys);
        }

        /// <summary>Copies the page's picture, and the plotted data's XML when asked for, to the clipboard, as the other plot controls do.</summary>
        void Qualitative.IQualPlotControlBase.CopyPageToClipboard(ClipboardDataFlag flag, IDataItem[] dataItems)
        {
            string xml = CoreUtilities.ConvertFXDatatoXMLString(flag, dataItems);
            DataObject dataObject = new DataObject();
            // XML is added only when the conversion returned text, so the clipboard may hold only
            // the picture.
            if (xml.Length > 0) dataObject.SetData(CoreUtilities.ClipboardFormatSpectraXml, xml);
            CopyPageToClipboard(dataObject);
            // Passing true keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject(dataObject, true);
        }

        /// <summary>
        /// SetSymbolKeys
        /// </summary>
        public void SetVisibleSymbolKeys(IEnumerable<string> keys)
        {
            // Copies the keys so later changes to the caller's collection have no effect; null
            // clears all symbols.
            m_visibleSymbolKeys = keys == null ? null : new List<string>(keys);
            Invalidate();
        }

        /// <summary>
        /// GetSymbolKeys
        /// </summary>
        public IEnumerable<string> GetVisibleSymbolKeys()
        {
            // Returns an array copy so callers cannot change the stored list, and an empty array
            // when none are set.
            return (m_visibleSymbolKeys == null) ? new string[0] : m_visibleSymbolKeys.ToArray();
        }
        /// <summary>
        /// Live list for drawing code in the assembly; may be null.
        /// </summary>
        internal List<string> VisibleSymbolKeys
        {
            get
            {
                return m_visibleSymbolKeys;
            }
        }

        /// <summary>
        /// sets top series in overlaid mode
        /// </summary> 
        public void SetTopSeries(int itemId)
        {
            // Same as the TopPlot setter, kept as a method for callers that use a call instead of
            // a property.
            foreach (Pane pane in Panes)
            {
                if (pane != null)
                {
                    if (pane.PlotData is OverlayPlotData)
                    {
                        OverlayPlotData data = (OverlayPlotData)pane.PlotData;
                        data.SetTopSeries(itemId);
                        SetPaneTitle(data.TopData, pane);
                        pane.Invalidate();
                    }
                }
            }
        }

        #endregion

        #region private
        /// <summary>
        /// Read and written by other classes in the assembly; Reset sets it back to false.
        /// </summary>
        internal bool IsXZoomed
        {
            get
            {
                return m_xzoomed;
            }
            set
            {
                m_xzoomed = value;
            }
        }


        #endregion

        #region protected
        /// <summary>
        /// An on-going event invoked on arrange the pane information.
        /// </summary>
        protected override void OnPaneDimensionChanged(EventArgs e)
        {
            base.OnPaneDimensionChanged(e);
            // Make sure we want to obey the new dimension.
            CheckMaxNumRowsPerPage();

            // Reapplied on every dimension change, so each linked axis present afterwards has its
            // minor ticks hidden.
            for (Int32 i = 0; i < LinkedAxesX.Count; i++)
            {
                LinkedAxis la = LinkedAxesX[i];
                if (la != null)
                {
                    la.MinorTickVisible = false;
                }
            }

            for (Int32 i = 0; i < LinkedAxesY.Count; i++)
            {
                // Need custom code to show exponent in a one-thousandth spacing
                if (LinkedAxesY[i] != null)
                {
                    // The exponent label is moved 20 px.
                    LinkedAxesY[i].ExponentLabelOffset = -20;
                }

                if (LinkedAxesY[i] != null)
                {
                    LinkedAxesY[i].MinorTickVisible = false;
                }
            }
        }

        /// <summary>
        /// gets the allowable y range on a specific row and coumn of pane.
        /// </summary>
        public override PlotRange GetPreferredYRangeLimit(int row, int column)
        {
            // Row and column index into Panes; a missing pane falls through to the base limit.
            Pane pane = Panes[row, column];
            if (pane != null)
            {
                if (pane.PlotData is ListPlotData)
                {
                    DAPlotDataItem dataItem = ((ListPlotData)pane.PlotData).DataItem;
                    IPlotPreferences plotPref = (dataItem == null) ? null : dataItem.IPlotPreferences;
                    INormalizationInfo normInfo = (dataItem == null) ? null : dataItem.INormalizationInfo;
                    // A list pane whose item suppresses negatives and has no normalization gets a
                    // floor of 0 and no ceiling.
                    if (plotPref != null && plotPref.SuppressNegative && normInfo != null
                        && normInfo.NormalizationMode == NormalizationModes.NotSet)
                    {
                        return new PlotRange(0, double.MaxValue);
                    }
                }
                else if (pane.PlotData is OverlayPlotData)
                {
                    OverlayPlotData plotData = (OverlayPlotData)pane.PlotData;
                    bool supperssNegative = false;
                    // For overlay panes the floor applies only when every displayed series with
                    // preferences suppresses negatives and none is normalized. For example, A
                    // suppresses but B does not: B ends the loop with false.
                    for (int i = 0, count = pane.PlotData.GetSeriesCount(); i < count; i++)
                    {
                        if (pane.PlotData.DisplaySeries(i))
                        {
                            IPlotPreferences plotPref = plotData.GetDataItem(i).IPlotPreferences;
                            if (plotPref != null)
                            {
                                INormalizationInfo normInfo = plotData.GetDataItem(i).INormalizationInfo;
                                // Any normalized displayed series turns the floor off at once,
                                // whatever the other series say.
                                if (normInfo != null && normInfo.NormalizationMode != NormalizationModes.NotSet)
                                {
                                    supperssNegative = false;
                                    break;
                                }

                                // The first suppressing series sets the flag; later suppressing
                                // series keep it set.
                                if (plotPref.SuppressNegative)
                                {
                                    if (!supperssNegative)
                                    {
                                        //if all of visible series allow suppressing negative, we can use
                                        supperssNegative = true;
                                    }
                                }
                                else
                                {
                                    // A non-suppressing series always ends the loop with the flag
                                    // false.
                                    if (!supperssNegative)
                                    {
                                        break;
                                    }
                                    supperssNegative = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (supperssNegative)
                    {
                        return new PlotRange(0, double.MaxValue);
                    }
                }
            }
            // Everything else gets the base class's limit.
            return base.GetPreferredYRangeLimit(row, column);
        }

        /// <summary>
        /// Invoked on mouse button is pressed down.
        /// </summary>
        /// <param name="e">a context of mouse down event</param>
        protected override void ProcessMouseDown(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Invoked on pane mode is changed.
        /// </summary>
        protected override void OnPaneModeChanged(EventArgs e)
        {
            base.OnPaneModeChanged(e);

            // Make sure that the zoom history gets restored when user switches
            // back to overlaid mode from list mode
            ZoomInfo zoomInfo = new ZoomInfo(this);

            // The map can still be null here if the mode changes during construction or after
            // Dispose.
            if (m_dataItemPaneMap != null)
            {
                // Panes are rebuilt for the new mode. Overlaid mode then picks each pane's top
                // plot, and list mode scrolls selected panes into view.
                m_dataItemPaneMap.UpdatePanes();

                if (PaneMode == PaneMode.Overlaid)
                {
                    m_dataItemPaneMap.UpdateTopPlots();
                }
                else
                {
                    // always need to change on selected pane to visible
                    for (int i = Panes.RowCount - 1; 0 <= i; i--)
                    {
                        // Rows are walked from the bottom up, so EnsureVisible is called on the
                        // topmost selected pane last.
                        Pane p = Panes[i, 0];
                        if (p != null && p.Selected)
                        {
                            p.EnsureVisible();
                        }
                    }
                }
            }

            // The pre-switch snapshot is pushed and the history then cleared, so no zoom steps
            // from before the switch remain.
            ZoomHistory.Push(zoomInfo);
            ZoomHistory.Clear();

            // Listeners receive true for overlaid mode and false for list mode.
            OnChangeOverlaidModeEvent(new UIGraphicsOverlaidModeEventArgs(PaneMode == PaneMode.Overlaid));
        }

        /// <summary>
        /// clean the pane
        /// </summary>
        /// <param name="pane">a pane instance</param>
        protected override void DisposePane(Pane pane)
        {
            if (pane == null)
                return;

            // Plot and marker data may own resources, so they are disposed before the base removes
            // the pane.
            if (pane.PlotData is IDisposable)
            {
                ((IDisposable)pane.PlotData).Dispose();
            }

            if (pane.MarkerData is IDisposable)
            {
                ((IDisposable)pane.MarkerData).Dispose();
            }
            // Called for every pane, so the base cleanup runs after this class's own cleanup.
            base.DisposePane(pane);
        }

        /// <summary>
        /// Invoked on need of update the appearance of a specific pane.
        /// </summary>
        /// <param name="e">a brush instance to draw a pane</param>
        protected override void OnDrawPane(DrawPaneEventArgs e)
        {
            // Draw order on top of the base drawing: time segments, single points, symbols,
            // annotations, custom items and the legend. A later layer paints over an earlier one.
            base.OnDrawPane(e);
            DataItemPlotDataBase plotData = e.Pane.PlotData as DataItemPlotDataBase;

            // Draw additional things based on plot style and data
            if (plotData != null)
            {
                // Time segments come from the plot data and are drawn right after the base pane.
                plotData.DrawTimeSegments(e.Graphics, this, e.Pane, e.PaneRectangle);
            }

            if (plotData != null)
            {
                for (int i = 0; i < plotData.GetSeriesCount(); i++)
                {
                    DAPlotDataItem dataItem = plotData.GetDataItem(i);
                    // A point-plot series with exactly one point is drawn here as a 4x4 square
                    // centered on it, in the series' line color, with Y normalized like the axis.
                    if (DrawingMode.PointPlot == dataItem.IPlotPreferences.DrawingMode
                        && 1 == dataItem.IFXData.Count)
                    {
                        double x = dataItem.IFXStore.GetX(0);
                        double y = dataItem.IFXStore.GetY(0);
                        INormalizationInfo norm = dataItem.INormalizationInfo;
                        if (norm != null && norm.NormalizationMode != NormalizationModes.NotSet)
                        {
                            y = (y - norm.YOffset) * norm.ScaleFactor;
                        }
                        // DataToPoint gives pane coordinates; offsetting by the pane rectangle
                        // moves the point into the coordinates used by e.Graphics.
                        Point p = e.Pane.DataToPoint(x, y);
                        p.Offset(e.PaneRectangle.Location);
                        using (Brush brush = new SolidBrush(plotData.GetLineColor(dataItem)))
                        {
                            // The plot area is converted to control coordinates and used as the
                            // clip, so a point outside the axes is not drawn over labels.
                            Rectangle rt = e.Pane.PlotArea.Bounds;
                            Point q = e.Pane.PanePointToControlPoint(rt.Location);
                            rt.X = q.X;
                            rt.Y = q.Y;
                            // The previous clip is restored in finally, so later layers draw with
                            // the base clip.
                            Region before = e.Graphics.Clip;
                            using (Region region = new Region(rt))
                            {
                                e.Graphics.Clip = region;
                                try
                                {
                                    e.Graphics.FillRectangle(brush, new Rectangle(p.X - 2, p.Y - 2, 4, 4));
                                }
                                finally
                                {
                                    e.Graphics.Clip = before;
                                }
                            }
                        }
                    }
                }
            }


            //Draw isotopes..
            if (plotData != null && m_visibleSymbolKeys != null)
            {
                // Each key's symbols come from the highlighted item's preferences; panes without a
                // highlighted item draw none.
                for (int i = 0; i < m_visibleSymbolKeys.Count; i++)
                {
                    string visibleSymbolKey = m_visibleSymbolKeys[i];
                    DAPlotDataItem data = plotData.GetHighlightItem();
                    if (data != null)
                    {
                        IPlotPreferences preferences = data.IPlotPreferences;
                        List<IPlotSymbol> list = (preferences == null) ? null : preferences.GetPlotSymbolList(visibleSymbolKey);
                        if (list != null)
                        {
                            for (int j = 0; j < list.Count; j++)
                            {
                                DAPlotDrawUtil.DrawSymbol(e.Graphics, e.Pane, e.PaneRectangle, list[j], data.INormalizationInfo);
                            }



                        }
                    }
                }
            }

            //Add annotations
            try
            {
                // Any exception from annotation drawing is discarded, so the rest of the pane,
                // including the legend, still paints.
                DrawAnnotations(e);
            }
            catch { }

            // Draw Custom Items
            try
            {
                // Subclass drawing is guarded the same way.
                DrawCustomItems(e);
            }
            catch { }

            // Draw Legend
            m_legendPosition = new System.Drawing.Rectangle(0, 0, 0, 0);
            // The legend is drawn only in overlaid mode with ShowLegend and plot data. The
            // rectangle was reset just before, so a skipped legend leaves it empty.
            if (this.PaneMode == PaneMode.Overlaid && m_showLegend && plotData != null)
            {
                try
                {
                    // A new LegendControl is built on every draw from the plot data and the line
                    // preference; nothing is cached between draws.
                    LegendControl legendControl = new LegendControl(plotData, this.LinePreference);
                    bool bShowLegend = true;

                    Rectangle plotAreaBounds = e.Pane.PlotArea.Bounds;
                    // Placed 5 px in from the pane's right edge and 5 px below the top of the plot
                    // area.
                    Rectangle location =
                        new Rectangle(
                        e.Pane.Bounds.Right - legendControl.Width - 5,
                        plotAreaBounds.Y + 5,
                        legendControl.Width,
                        legendControl.Height);

                    // Do not show legend if the width of the legend >= to the pane width
                    if ((location.Width >= plotAreaBounds.Width) || (location.X <= 0))
                    {
                        // A legend that is too wide, or whose X would be zero or less, is not
                        // drawn and m_legendPosition stays empty.
                        bShowLegend = false;
                    }


                    // If height of the legend is greater than plot area width, auto adjust it to plot height.
                    if (location.Height >= plotAreaBounds.Height)
                    {
                        location.Height = plotAreaBounds.Height - 5;
                    }


                    if (bShowLegend)
                    {
                        legendControl.Draw(e.Graphics, location);
                        // Stored for IsLegendClicked and for mapping clicks to legend entries.
                        m_legendPosition = location;
                    }

                }
                catch { }
            }
        }

        /// <summary>
        /// to Draw Custom Items
        /// </summary>
        /// <param name="e">a Draw Pane EventArgs</param>
        protected virtual void DrawCustomItems(DrawPaneEventArgs e)
        {

        }

        /// <summary>
        /// gets a preferred range incorported with y range.
        /// </summary>
        public virtual PlotRange GetCorrectedYRange(double minY, double maxY, bool isBoxZoomed)
        {
            // Base default returns the range unchanged; subclasses can adjust it.
            return new PlotRange(minY, maxY);
        }

        /// <summary>
        /// Draw the annotations of the highlighted item
        /// </summary>        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Designed to handle all exceptions")]
        private void DrawAnnotations(DrawPaneEventArgs e)
        {
            // Draw the Point Annotations (x and y based)                        

            Pane p = e.Pane;
            // Uses the highlighted item's annotation list. OnDrawPane wraps this call in a catch
            // that discards any exception, so a failure ends only this layer.
            DataItemPlotDataBase plotData = (p != null) ? p.PlotData as DataItemPlotDataBase : null;

            // Get the appropriate DAPlotAnnotationList factoring the current plot selection
            DAPlotDataItem plotItem = (plotData != null) ? plotData.GetHighlightItem() : null;
            // The list drawn is the plot item's clone, so unsaved edits show up at once.
            IAnnotationList annotationList = plotItem.DAPlotDataItemPreferences.AnnotationList;
            INormalizationInfo norm = plotItem.INormalizationInfo;

            Region before = e.Graphics.Clip;
            Rectangle plotAreaBounds = p.PlotArea.Bounds;
            // Plot area bounds are relative to the pane; adding the pane rectangle's offset gives
            // the coordinates used for clipping.
            plotAreaBounds.X += e.PaneRectangle.Left;
            plotAreaBounds.Y += e.PaneRectangle.Top;
            Region plotAreaClip = new Region(plotAreaBounds);
            e.Graphics.Clip = plotAreaClip;
            try
            {
                foreach (IAnnotation annotation in annotationList.Annotations)
                {
                    // Each annotation gets the item's normalization so its data positions map onto
                    // the normalized axis.
                    annotation.NormalizationInformation = norm;
                    annotation.Draw(e.Graphics, p, e.PaneRectangle);
                }
                if (plotItem.ListSelectionDecorators != null)
                {
                    foreach(ISelectionDecorator selectionDecorator in plotItem.ListSelectionDecorators)
                    {
                        // Decorators receive the annotation list along with the pane; they draw
                        // after the annotations so they appear on top.
                        selectionDecorator.Draw(e.Graphics, p, annotationList);
                    }
                }

                // CrossPoints holds two line segments, points 0 to 1 and points 2 to 3, drawn in 1
                // px gray.
                if (plotItem.CrossPoints != null && plotItem.CrossPoints.Length != 0)
                {
                    Point[] points = plotItem.CrossPoints;
                    using (Brush brush = new SolidBrush(Color.Gray))
                    {
                        using (Pen lp = new Pen(brush, 1))
                        {
                            e.Graphics.DrawLine(lp, points[0], points[1]);
                            e.Graphics.DrawLine(lp, points[2], points[3]);
                        }
                    }
                }

                // Draw Rubber band rectangle
                if (plotItem.SelectionRectangle.X != -1)
                {
                    // X == -1 is the "no rectangle" value set elsewhere as (-1,-1,0,0); any other
                    // X draws the outline.
                    using (Brush b = new SolidBrush(Color.CornflowerBlue))
                    {
                        using (Pen pn = new Pen(b))
                        {
                            e.Graphics.DrawRectangle(pn, plotItem.SelectionRectangle);
                        }
                    }
                    // Alpha 10 gives a very faint slate-blue fill over the outline.
                    using (Brush b = new SolidBrush(Color.FromArgb(10, Color.SlateBlue.R, Color.SlateBlue.G, Color.SlateBlue.B)))
                    {
                        e.Graphics.FillRectangle(b, plotItem.SelectionRectangle);
                    }
                }

            }
            finally
            {
                // The previous clip is restored and the region disposed even if drawing throws.
                e.Graphics.Clip = before;
                plotAreaClip.Dispose();
            }
        }


        /// <summary>
        /// virtual function for vendor-specified control draws.
        /// </summary>
        public virtual void VProcessStructureActions(IDataActionItem dataActionItem, bool initiatedHere)
        {
        }

        /// <summary>
        /// Invoked when on autoscale is clicked.
        /// </summary>
        /// <param name="x">X axis of display.</param>
        /// <param name="y">Y axis of display.</param>
        protected override void OnAutoScaleButtonClick(bool x, bool y)
        {
            // The snapshot is taken before autoscaling and pushed afterwards, so UnzoomStep can
            // return to the earlier view.
            ZoomInfo zoomInfo = new ZoomInfo(this);

            if (x)
            {
                foreach (LinkedAxis axis in from a in LinkedAxesX where a != null select a)
                {
                    axis.AutoScale();
                }
            }

            if (y)
            {
                // With LinkAllAxesY set, the loop stops after the first non-null Y axis.
                foreach (LinkedAxis axis in from a in LinkedAxesY where a != null select a)
                {
                    axis.AutoScale();

                    if (LinkAllAxesY)
                    {
                        break;
                    }
                }
            }
            // Each autoscale, including Autoscale calls, records one history step.
            ZoomHistory.Push(zoomInfo);
        }

        /// <summary>
        /// Pane ranges from before the first zoom step; lets UnzoomStep go back one step further
        /// once the history is empty. Cleared by LinkAllAxesY, by UnzoomStep after use, and when
        /// the history reports no new state.
        /// </summary>
        Dictionary<Pane, PaneRange> m_firstZoomInfo;

        /// <summary>
        /// Invoked on  undo zoom history changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnZoomHistoryChanged(ZoomHistoryEventArgs e)
        {
            base.OnZoomHistoryChanged(e);
            // A null new state clears the snapshot.
            if (e.NewZoomInfo == null)
            {
                m_firstZoomInfo = null;
            }
            else
            {
                // The old state is captured only once, so later zooms keep the original ranges
                // rather than intermediate ones.
                if (m_firstZoomInfo == null && e.OldZoomInfo != null)
                {
                    m_firstZoomInfo = new Dictionary<Pane, PaneRange>();
                    foreach (Pane p in e.OldZoomInfo.Panes)
                    {
                        m_firstZoomInfo.Add(p, new PaneRange(e.OldZoomInfo[p].XRange, e.OldZoomInfo[p].YRange));
                    }
                }
            }
        }

#pragma warning disable 1591
        public bool CanUnzoomStep
        {
            get
            {
                // True while either the history or the first-zoom snapshot can still undo a step.
                return ZoomHistory.CanUnzoom || null != m_firstZoomInfo;
            }
        }
#pragma warning restore 1591
        /// <summary>
        /// Invoked when a context menu is displayed.
        /// </summary>
        protected override void OnDisplayContextMenu(EventArgs e)
        {
            base.OnDisplayContextMenu(e);

            // Ignore when shift or ctrl key is pressed
            Keys modifiers = ModifierKeys;
            // With Shift or Ctrl held, no menu event is raised.
            if ((modifiers & (Keys.Shift | Keys.Control)) != 0)
                return;

            // The position comes from the current mouse position converted to client coordinates,
            // not from an event argument.
            Point location = PointToClient(Control.MousePosition);
            HitTestInfo hti = HitTest(location);

            ContextMenuLocation cml = ContextMenuLocation.Unknown;
            IDataItem dataitem = null;
            // The peak list is always empty in this class.
            int[] peaks = new int[] { };
            List<IDataItem> dataitems = new List<IDataItem>();
            RangeCollection rangecollection = new RangeCollection();
            bool rightClickOnAnnotation = false;

            if (hti != null)
            {
                if (hti.Pane != null)
                {
                    DataItemPlotDataBase plotdata = hti.Pane.PlotData as DataItemPlotDataBase;

                    // Only a pane with series and a highlighted item supplies the data item, its
                    // selections as typed ranges, and every displayed series.
                    if (plotdata != null && 0 < plotdata.GetSeriesCount())
                    {
                        DAPlotDataItem item = plotdata.GetHighlightItem();
                        if (item != null)
                        {
                            dataitem = item.IDataItem;
                            IFXData dataobj = item.IFXData;
                            IFXStore store = item.IFXStore;
                            rangecollection.DataUnit = dataobj.DataUnits.XUnit;
                            rangecollection.DataValueType = dataobj.DataUnits.XValueType;
                            rangecollection.PrecisionDigits = store.PrecisionDigits;
                            rangecollection.PrecisionType = store.PrecisionType;
                            // Each selection becomes a range tagged with the highlighted item's X
                            // unit and precision.
                            foreach (RangeSelection selection in plotdata.Selections)
                            {
                                IRange range = new MinMaxRange(selection.Min, selection.Max);
                                range.DataUnit = item.UnitX;
                                range.DataValueType = item.ValueTypeX;
                                range.PrecisionDigits = store.PrecisionDigits;
                                range.PrecisionType = store.PrecisionType;
                                rangecollection.Add(range);
                            }

                            for (int i = 0; i < plotdata.GetSeriesCount(); i++)
                            {
                                if (((IPlotData)plotdata).DisplaySeries(i))
                                {
                                    item = plotdata.GetDataItem(i);
                                    if (item != null && item.IDataItem != null)
                                    {
                                        dataitems.Add(item.IDataItem);
                                    }
                                }
                            }

                            // In annotation or caliper mode, the top manipulator tells whether the
                            // right click hit an annotation.
                            if (MouseTool.AddAnnotation == this.MouseTool)
                            {
                                AnnotationEventManipulator annotationManipulator
                                    = EventContext.Top as AnnotationEventManipulator;
                                rightClickOnAnnotation = annotationManipulator.RightClickOnAnnotation;
                            }
                            if (MouseTool.DeltaMassCaliper == this.MouseTool)
                            {
                                CaliperEventManipulator caliperManipulator
                                    = EventContext.Top as CaliperEventManipulator;
                                rightClickOnAnnotation = caliperManipulator.RightClickOnAnnotation;
                            }
                        }
                    }

                    // no context menu in overlaid mode without visible plots
                    if ((PaneMode.Overlaid == PaneMode) && 0 == m_dataItemPaneMap.VisibleItemCount)
                    {
                        // In overlaid mode with no visible items, no menu event is raised at all.
                        return;
                    }
                }
                // A legend hit gives Legend; a plot-area click inside the drawn overlaid legend
                // gives LegendItem, with the entry under the pointer as the data item.
                if ((HitTestType.Legend == hti.Type))
                {
                    cml = ContextMenuLocation.Legend;
                }

                else if (HitTestType.PlotArea == hti.Type)
                {
                    cml = ContextMenuLocation.PlotArea;
                    // Same bounds test as the click handling, based on m_legendPosition from the
                    // last draw.
                    if (IsLegendClicked(location))
                    {
                        cml = ContextMenuLocation.LegendItem;

                        // We need to retrieve the data item here
                        DataItemPlotDataBase plotdata = hti.Pane.PlotData as DataItemPlotDataBase;
                        if (plotdata != null)
                        {
                            LegendControl legendControl = new LegendControl(plotdata, this.LinePreference);
                            // The lookup uses coordinates relative to the legend. For example, a
                            // click at (420,60) with the legend at (400,50) tests (20,10).
                            IDataItem legendDataItem = legendControl.GetItemAtLocation(
                                new Point(location.X - m_legendPosition.X, location.Y - m_legendPosition.Y));
                            if (legendDataItem != null)
                            {
                                dataitem = legendDataItem;
                            }
                        }
                    }
                }
            }

            // CanUnzoomStep is passed so the menu can offer unzoom only when a step is left.
            UIDisplayPlotContextMenuEventArgs args = new UIDisplayPlotContextMenuEventArgs(
                cml, dataitem, peaks, dataitems.ToArray(), rangecollection, CanUnzoomStep, rightClickOnAnnotation);
            OnShowContextMenuEvent(args);
        }

#pragma warning disable 1591
        /// <summary>
        /// Adjusts a raw X range before use.
        /// </summary>
        internal virtual PlotRange GetAutoScaleRangeX(double min, double max)
        {
            PlotRange xrange = new PlotRange(min, max);
            // A zero-width nonzero range is widened by 5% each way, so 200..200 becomes 190..210.
            // A range of 0..0 is left as it is, since a percentage of zero cannot widen it.
            if (xrange.Min == xrange.Max && 0.0 != xrange.Min)
            {
                double X = xrange.Min;
                xrange.Min = X * 0.95;
                xrange.Max = X * 1.05;
            }
            return xrange;
        }

        /// <summary>
        /// gets auto scaled range of x axis
        /// </summary>
        public override PlotRange GetAutoScaleRangeX(Pane pane)
        {
            // The base range is passed through the adjustment above.
            PlotRange xrange = base.GetAutoScaleRangeX(pane);
            xrange = GetAutoScaleRangeX(xrange.Min, xrange.Max);
            return xrange;
        }

        /// <summary>
        /// gets auto scaled range of y axis
        /// </summary>
	    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double")]
        public override PlotRange GetAutoScaleRangeY(Pane pane, double minX, double maxX)
        {
            // Adds headroom above and below the base Y range.
            PlotRange yrange = base.GetAutoScaleRangeY(pane, minX, maxX);

#pragma warning restore 1591

            // Incorporate legend in the range
            double percentYTop = 10;
            // Both values divide the range rather than act as percentages: 10 adds a tenth of the
            // range.
            double percentYBottom = 10;

            // Vertical labels use 25, which adds a 25th of the range at the top.
            if (VerticalPeakLabels)
            {
                percentYTop = 25;
            }
            else
            {
                DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
                if (plotData != null && 0 < plotData.DataItemPaneMap.ItemCount
                    && plotData.DataItemPaneMap.GetItem(0).IPlotPreferences.ShowSecondTitle)
                {
                    // A second title on the map's first item uses 20, so the top margin is a 20th
                    // of the range.
                    percentYTop = 20;
                }
            }


            // For example, 0..100 with divisor 10 gives max 110.
            double incrementVertical = (yrange.Max - yrange.Min) / percentYTop;
            if (0 < incrementVertical)
            {
                yrange.Max += incrementVertical;
            }
            // The bottom margin is taken from the already widened range: 110 / 10 = 11, so min
            // becomes -11. A zero or inverted range gets no margin on either side.
            double spaceForBottomLegend = (yrange.Max - yrange.Min) / percentYBottom;
            if (0 < spaceForBottomLegend)
            {
                yrange.Min -= spaceForBottomLegend;
            }
            return yrange;
        }

        /// <summary>
        /// gets a auto scaled y range
        /// </summary>
        /// <param name="pane">a pane instance</param>
        /// <param name="minX">lower bound of X axis</param>
        /// <param name="maxX">upper bound of X axis</param>
        /// <returns>a plot range</returns>
	    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double")]
        public virtual PlotRange GetAutoScaleZoomRangeY(Pane pane, double minX, double maxX)
        {
            // The inverted range MaxValue..MinValue signals nothing to scale: no pane, plot data,
            // highlighted item or points.
            if (pane == null)
                return new PlotRange(double.MaxValue, double.MinValue);
            DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
            if (plotData == null)
                return new PlotRange(double.MaxValue, double.MinValue);
            DAPlotDataItem dataItem = plotData.GetHighlightItem();

            if (dataItem == null)
            {
                return new PlotRange(double.MaxValue, double.MinValue);
            }

            IFXStore store = dataItem.IFXStore;
            // A null store counts as having no points.
            Int32 count = ((store != null) ? store.Limits.Count : 0);
            if (count == 0)
                return new PlotRange(double.MaxValue, double.MinValue);

            // Nearest indexes for the two X bounds; a negative result means no match.
            int indexMin = DAPlotDataItem.FindNearestIndex(store, minX, 0, count - 1);
            int indexMax = DAPlotDataItem.FindNearestIndex(store, maxX, 0, count - 1);

            if ((0 <= indexMin) && (0 <= indexMax))
            {
                // Y at the exact bounds is interpolated, so a bound between samples still
                // contributes; min and max start from these two values.
                double newMin = GetCorrectedY(store, indexMin, minX);
                double newMax = GetCorrectedY(store, indexMax, maxX);
                double min;
                double max;
                // Ordered, since the interpolated value at the left bound can be the higher one.
                if (newMin < newMax)
                {
                    min = newMin;
                    max = newMax;
                }
                else
                {
                    min = newMax;
                    max = newMin;
                }
                // An endpoint sample lying outside the bounds is skipped, because its interpolated
                // value was already used.
                int first = store.GetX(indexMin) < minX ? indexMin + 1 : indexMin;
                int last = store.GetX(indexMax) > maxX ? indexMax - 1 : indexMax;
                // Only samples inside the bounds can extend min or max.
                for (int j = first; j <= last; j++)
                {
                    double newY = store.GetY(j);

                    if (newY < min)
                    {
                        min = newY;
                    }

                    if (newY > max)
                    {
                        max = newY;
                    }
                }

                // Normalized items get the axis transform; for example, raw 500..1500 with offset
                // 500 and factor 0.1 gives 0..100.
                INormalizationInfo norm = dataItem.INormalizationInfo;
                if (norm != null && norm.NormalizationMode != NormalizationModes.NotSet)
                {
                    min = (min - norm.YOffset) * norm.ScaleFactor;
                    max = (max - norm.YOffset) * norm.ScaleFactor;
                }

                return new PlotRange(min, max);
            }
            return new PlotRange(double.MaxValue, double.MinValue);
        }

        /// <summary>
        /// This works to make the include range more accurately.
        /// </summary>
        protected static double GetCorrectedY(IFXStore store, int index, double x)
        {
            // Linear interpolation toward x from the sample at index, using the neighbour on x's
            // side. For example, samples (10,100) and (20,200), index at 20 and x = 15 give 150.
            double curX = store.GetX(index);
            double curY = store.GetY(index);

            // The first sample, the last sample, or two samples with equal X keep the sample's own
            // Y.
            if ((x < curX) && (0 < index))
            {
                double x0 = store.GetX(index - 1);
                double y0 = store.GetY(index - 1);
                double x1 = curX;
                double y1 = curY;
                if (x0 != x1)
                {
                    curY = ((x - x0) / ((x1 - x0))) * (y1 - y0) + y0;
                }
            }
            else if ((x > curX) && (index < (store.Limits.Count - 1)))
            {
                // The right neighbour is used when x lies past the sample, with the same formula
                // as above.
                double x0 = curX;
                double y0 = curY;
                double x1 = store.GetX(index + 1);
                double y1 = store.GetY(index + 1);
                if (x0 != x1)
                {
                    curY = ((x - x0) / ((x1 - x0))) * (y1 - y0) + y0;
                }
            }
            return curY;
        }

        /// <summary>
        /// Invoked when any keymap is down.
        /// </summary>
        /// <param name="e"> a keypress argunment</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (Keys.A == e.KeyCode && 0 != (Keys.Control & e.Modifiers))//select all plots
            {
                // Collects only visible items not yet highlighted. The event asks listeners to
                // highlight them; the highlight state is not changed here.
                List<ItemStateChange> a = new List<ItemStateChange>();
                for (int i = 0; i < m_dataItemPaneMap.VisibleItemCount; i++)
                {
                    DAPlotDataItem item = m_dataItemPaneMap.GetVisibleItem(i);
                    if (item != null && !item.IPlotPreferences.Highlighted)
                    {
                        ItemStateChange state = new ItemStateChange();
                        state.itemId = item.ItemID;
                        state.newState = true;
                        a.Add(state);
                    }
                }
                // Nothing is raised when every visible item is already highlighted.
                if (0 < a.Count)
                {
                    OnChangeHighlightManyEvent(new UIUpdateHighlightManyEventArgs(a.ToArray()));
                }
            }
        }

        /// <summary>
        /// Invoke an event of changing the highlight state
        /// </summary>
        /// <param name="e"></param>
        internal void FireChangeHighlightEvent(UIUpdateHighlightEventArgs e)
        {
            // Internal entry for manipulators; it goes through the virtual On method so subclasses
            // can intercept.
            OnChangeHighlightEvent(e);
        }

        /// <summary>
        /// Invoke the event of change the highlight spectral peaks
        /// in a selected data item.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnChangeHighlightEvent(UIUpdateHighlightEventArgs e)
        {
            // FireEvent raises the handlers stored under the key, with this control as sender.
            FireEvent(EvtKeyChangeHighlightEvent, this, e);
        }


        /// <summary>
        /// Invokes the delete event
        /// </summary>
        /// <param name="e"></param>
        internal void FireDeleteEvent(EventArgs e)
        {
            // Internal entry for manipulators to raise DeleteEvent.
            OnDeleteEvent(e);
        }

        /// <summary>
        /// Fires the delete event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDeleteEvent(EventArgs e)
        {
            // Overridable; subclasses that skip this call stop DeleteEvent.
            FireEvent(EvtKeyDeleteEvent, this, e);
        }

        /// <summary>
        /// Mouse Mode has changed  
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnChangeMouseMode(UIGraphicsMouseModeEventArgs e)
        {
            // Raised from OnManipulatorStart and OnManipulatorEnd only when the tool actually
            // changed.
            Trace.WriteLineIf(ts.TraceVerbose, "OnChangeMouseMode", CatVerbose);
            FireEvent(EvtKeyChangeMouseModeEvent, this, e);
        }

        /// <summary>
        /// Invoke the event of extracting the peak spectrum..
        /// </summary>
        /// <param name="e"></param>
        internal void FireExtractDefaultEvent(UIGraphicsExtractDefaultEventArgs e)
        {
            // Internal entry used when a manipulator wants the default extraction.
            OnExtractDefaultEvent(e);
        }

        /// <summary>
        /// Fire the event of extracting the peak spectrum..
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnExtractDefaultEvent(UIGraphicsExtractDefaultEventArgs e)
        {
            FireEvent(EvtKeyExtractDefaultEvent, this, e);
        }


        /// <summary>
        /// Fire the event of manual integrating...
        /// </summary>
        /// <param name="e"></param>
        internal void FireManualIntegrationEvent(UIGraphicsManualIntegrationEventArgs e)
        {
            // Internal entry for the manual integration manipulator's results.
            OnManualIntegrationEvent(e);
        }

        /// <summary>
        /// Fire the event of manual integrating.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnManualIntegrationEvent(UIGraphicsManualIntegrationEventArgs e)
        {
            FireEvent(EvtKeyManualIntegrationEvent, this, e);
        }


        /// <summary>
        /// Invoke the event of changing the highlight state of many items.
        /// </summary>
        /// <param name="e"></param>
        internal void FireChangeHighlightManyEvent(UIUpdateHighlightManyEventArgs e)
        {
            // Also reached from OnKeyDown for Ctrl+A through the protected method.
            OnChangeHighlightManyEvent(e);
        }

        /// <summary>
        /// Fire the event of changing the highlight state of many items.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnChangeHighlightManyEvent(UIUpdateHighlightManyEventArgs e)
        {
            FireEvent(EvtKeyChangeHighlightManyEvent, this, e);
        }
        
        /// <summary>
        /// Fire the event of selecting multiple peaks.
        /// </summary>
        internal void FireHighlightPeaksEvent(UIDisplayHighlightPeaksEventArgs e)
        {
            // Internal entry for reporting multiple selected peaks.
            OnHighlightPeaksEvent(e);
        }

        /// <summary>
        /// Fire the event of selecting multiple peaks.
        /// </summary>
        protected virtual void OnHighlightPeaksEvent(UIDisplayHighlightPeaksEventArgs e)
        {
            FireEvent(EvtKeyHighlightPeaksEvent, this, e);
        }

        /// <summary>
        /// Invoked on need of showing context menu is needed.
        /// </summary>
        protected virtual void OnShowContextMenuEvent(UIDisplayPlotContextMenuEventArgs e)
        {
            // Trace output only; the event is raised whatever the trace level.
            if (ts.TraceVerbose)
            {
                Trace.WriteLine("================================", CatVerbose);
                Trace.WriteLine("OnShowContextMenuEvent", CatVerbose);
                Trace.WriteLine("Location: " + e.Location, CatVerbose);
                Trace.WriteLine("DataItem: " + e.DataItem.ItemID);
                Trace.WriteLine("");

                Trace.Write("Items: ", CatVerbose);
                foreach (IDataItem item in e.Items)
                {
                    Trace.Write(item.ItemID + ",");
                }
                Trace.WriteLine("");
                Trace.WriteLine("Unzoom: " + e.Unzoom, CatVerbose);
            }
            // Raised even when no item was found, with an Unknown or area location.
            FireEvent(EvtKeyShowContextMenuEvent, this, e);
        }

        /// <summary>
        /// Invoked on change overlaid mode event is needed.
        /// </summary>
        /// <param name="e">a e instance is a pointer of context of showing overlaid mode event.</param>
        protected virtual void OnChangeOverlaidModeEvent(UIGraphicsOverlaidModeEventArgs e)
        {
            // Called at the end of OnPaneModeChanged.
            FireEvent(EvtKeyChangeOverlaidModeEvent, this, e);
        }

        /// <summary>
        /// Lets other classes in the assembly dispose a pane through the overridden DisposePane.
        /// </summary>
        internal void InternalDisposePane(Pane pane)
        {
            DisposePane(pane);
        }


        /// <summary>
        /// Invoked on need of displaying ballon tip of associated peak is needed.
        /// ie. normalization tip for intensity
        /// </summary>
        /// <param name="e">a e instance, which argument hosts with mouse event.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While a legend press is active, moves are not passed to the base control.
            if (m_legendClicked)
            {
                return;
            }
            // The base control handles the move before the tooltip logic below.
            base.OnMouseMove(e);

            bool noTooltip = false;

            // The tooltip appears only with no button down, over the linked Y axis area of a valid
            // row.
            if (MouseButtons.None == e.Button)
            {
                HitTestInfo hti = HitTest(e.Location);
                if (hti != null
                    && hti.Type == HitTestType.LinkedAxisY
                    && 0 <= hti.Row && hti.Row < Panes.RowCount && 0 < Panes.ColumnCount)
                {
                    // The row's pane in column 0 supplies the item, through an overridable lookup.
                    Pane currentPane = Panes[hti.Row, 0];
                    DAPlotDataItem item = OnMouseMoveGetDataSeriesItem(currentPane, e);

                    INormalizationInfo norm = (item != null) ? item.INormalizationInfo : null;
                    // For the same item the tooltip is already shown, so it is kept rather than
                    // shown again on every move.
                    if (item != null && m_lastTooltipItemId == item.ItemID)
                    {
                        noTooltip = true;
                    }
                    else if (norm != null)
                    {
                        // Display string for the mode, falling back to the enum's name.
                        string str = BaseUtilities.GetEnumString(norm.NormalizationMode, true);
                        if (str == null)
                        {
                            str = norm.NormalizationMode.ToString();
                        }
                        StringBuilder sb = new StringBuilder();
                        // The first line names the normalization mode; the next lines appear only
                        // for a mode other than NotSet.
                        sb.AppendFormat(DAPlotResources.DAPlotResources.Tooltip_YAxis_Normalization, str);
                        if (norm.NormalizationMode != NormalizationModes.NotSet)
                        {
                            sb.AppendLine();
                            // 100% maps to raw 100 / ScaleFactor, so a factor of 0.1 gives
                            // 1000.00; 0% maps to YOffset.
                            sb.AppendFormat("100% = {0:F2}", 100 / norm.ScaleFactor);
                            sb.AppendLine();
                            sb.AppendFormat("0% = {0:F2}", norm.YOffset);

                            // Display
                            m_tooltip.IsBalloon = true;
                            // Recorded so the next move over the same item keeps the tooltip.
                            m_lastTooltipItemId = item.ItemID;
                            // Shown below the pointer: a tooltip window under the pointer takes the mouse
                            // (leave hides it, the next move shows it again, without end).
                            m_tooltip.Show(sb.ToString(), this, e.Location + new Size(0, 20));
                            // Only a tooltip actually shown survives the hide below.
                            noTooltip = true;
                        }
                    }
                }
            }
            // Every other case, including an item that is not normalized, hides the tooltip and
            // forgets the item.
            if (!noTooltip)
            {
                m_lastTooltipItemId = -1;
                m_tooltip.Hide(this);
            }
        }

        /// <summary>
        /// Virtual so subclasses can pick another series under the pointer; here it is the
        /// highlighted item.
        /// </summary>
        internal virtual DAPlotDataItem OnMouseMoveGetDataSeriesItem(Pane pane, MouseEventArgs e)
        {
            DataItemPlotDataBase plotData = (pane != null) ? pane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem item = (plotData != null) ? plotData.GetHighlightItem() : null;
            return item;
        }

        /// <summary>
        /// Resets tooltip
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control hides the tooltip and forgets its item, so re-entering shows it
            // again.
            m_lastTooltipItemId = -1;
            m_tooltip.Hide(this);
            IEventManipulator top = EventContext.Top;
            // In annotation mode, the selected pane's item loses its rubber band and cross lines,
            // so no stale guide stays drawn.
            if (top is AnnotationEventManipulator)
            {
                Pane p = GetSelectedPane();
                DataItemPlotDataBase plotdata = (p != null) ? p.PlotData as DataItemPlotDataBase : null;
                DAPlotDataItem item = (plotdata != null) ? plotdata.GetHighlightItem() : null;
                if (item != null)
                {
                    item.SelectionRectangle = new System.Drawing.Rectangle(-1, -1, 0, 0);
                    item.CrossPoints = null;
                    Invalidate();
                }
            }
        }

        private bool IsLegendClicked(Point mouseLocation)
        {
            // Inclusive bounds test against the last drawn legend; false outside overlaid mode,
            // with the legend off, or when no legend was drawn.
            if ((this.PaneMode == PaneMode.Overlaid)
                && m_showLegend
                && m_legendPosition.Width > 0 && m_legendPosition.Height > 0
                && m_legendPosition.Left <= mouseLocation.X 
                && mouseLocation.X <= m_legendPosition.Right
                && m_legendPosition.Top <= mouseLocation.Y 
                && mouseLocation.Y <= m_legendPosition.Bottom)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// annotation for clicking the mouse.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {            
            // Check for highlight
            if (IsLegendClicked(e.Location))
            {

                // A legend click raises a highlight change for the legend entry under the pointer.
                HitTestInfo hti = HitTest(e.Location);
                if (hti.Pane != null)
                {
                    DataItemPlotDataBase plotData = hti.Pane.PlotData as DataItemPlotDataBase;
                    if (plotData != null)
                    {
                        LegendControl legendControl = new LegendControl(plotData, this.LinePreference);
                        IDataItem element = legendControl.GetItemAtLocation(
                            new Point(e.X - m_legendPosition.X, e.Y - m_legendPosition.Y));
                        if (element != null)
                        {
                            // The highlight itself is applied by listeners, not here.
                            FireChangeHighlightEvent(new UIUpdateHighlightEventArgs(element.ItemID));
                        }
                    }
                }
            }

            // Ignore the click. Ignoring the click prevents the legend (if shown) from deselecting 
            // the currently selected plot.
            if (e.Button == MouseButtons.Left && m_legendClicked)
            {
                // Left clicks that started on the legend stop here.
                return;
            }

            // All other clicks reach the base control, including right clicks on the legend.
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Set on mouse down inside the legend and cleared on mouse up; while set, moves and left
        /// presses are not passed to the base control.
        /// </summary>
        private bool m_legendClicked = false;

        /// <summary>
        /// invalidates the legend clicked.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Recomputed on every press, so a press elsewhere clears it.
            m_legendClicked = IsLegendClicked(e.Location);

            // Left presses on the legend do not reach the base control, so pane selection does not
            // change.
            if (e.Button == MouseButtons.Left && m_legendClicked)
            {
                return;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// invalidates the legend
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Up events reach the base control, except a left release that ends a legend press.
            if (e.Button != MouseButtons.Left || !m_legendClicked)
            {
                base.OnMouseUp(e);
            }
            // Reset after every release that followed a legend press, so later moves reach the
            // base again.
            if (m_legendClicked)
            {
                m_legendClicked = false;
            }
        }

        /// <summary>
        /// Reapplies all cached pane settings through InitPane.
        /// </summary>
        private void InitAllPanes()
        {
            foreach (Pane pane in Panes)
            {
                if (pane != null)
                {
                    InitPane(pane);
                }
            }
        }

        private void OnManipulatorStart(object sender, DAUIUpdateEventManipulatorEventArgs e)
        {
            // The tool comes from the manipulator just started.
            MouseTool mouseTool = EmToTool(e.EventManipulator);
            Invalidate();
            // m_lastTool stops ChangeMouseModeEvent from firing when the tool did not change.
            if (m_lastTool != mouseTool)
            {
                m_lastTool = mouseTool;
                OnChangeMouseMode(new UIGraphicsMouseModeEventArgs(mouseTool));
            }
        }

        private MouseTool m_lastTool;

        private void OnManipulatorEnd(object sender, DAUIUpdateEventManipulatorEventArgs e)
        {
            // On end the current top decides the tool, rather than the manipulator that ended.
            MouseTool mouseTool = EmToTool(EventContext.Top);
            Invalidate();
            if (m_lastTool != mouseTool)
            {
                m_lastTool = mouseTool;
                OnChangeMouseMode(new UIGraphicsMouseModeEventArgs(mouseTool));
            }
        }

        internal void CheckMaxNumRowsPerPage()
        {
            // Anchored rows count only when AnchorPanes is on; they are added to the page's row
            // budget.
            int anchoredRows = m_anchorPanes && m_dataItemPaneMap != null ? m_dataItemPaneMap.GetAnchoredRowCount() : 0;
            if (0 < m_maxNumRowsPerPage)
            {
                // For example, max 3 with 1 anchored row and 10 rows gives 4 rows per page; with 2
                // rows it gives 2; with 0 rows it gives 1.
                if (Panes.RowCount <= (m_maxNumRowsPerPage + anchoredRows))
                {
                    if (0 < Panes.RowCount)
                    {
                        NumRowsPerPage = (short)Panes.RowCount;
                    }
                    else
                    {
                        NumRowsPerPage = 1;
                    }
                }
                else
                {
                    NumRowsPerPage = (short)(m_maxNumRowsPerPage + anchoredRows);
                }
            }
            else//all rows
            {
                // A max of zero or less shows every row on one page.
                NumRowsPerPage = (short)Panes.RowCount;
            }

            // Anchoring is kept only if at least one scrolling row remains; for example, 2
            // anchored rows with 2 rows per page set AnchorRows to 0.
            if (anchoredRows < NumRowsPerPage)
            {
                AnchorRows = (short)anchoredRows;
            }
            else
            {
                AnchorRows = 0;
            }
        }

        internal void CheckMaxNumColumnsPerPage()
        {
            // When the max is positive, the page shows every existing column, at least 1; only the
            // sign of the max is used. A max of zero or less leaves the setting unchanged.
            if (0 < m_maxNumColumnsPerPage)
            {
                if (Panes.ColumnCount > 0)
                {
                    NumColumnsPerPage = (short)Panes.ColumnCount;
                }
                else
                {
                    NumColumnsPerPage = 1;
                }
            }
        }

        #endregion

        #region DAPlot IUIGraphicsDisplay.VisiblePlots, IUIGraphicsDisplay.SelectedPlots, IUIGraphicsDisplay.GetUniqueAnnotationID
        /// <summary>
        /// Invoked on need of updating panes for the scroll is needed.
        /// </summary>
        /// <param name="e">an eventArgs instead of e instance</param>
        protected override void OnFirstVisibleRowChanged(EventArgs e)
        {
            base.OnFirstVisibleRowChanged(e);
            // After scrolling, the map is asked to make sure panes are initialized.
            m_dataItemPaneMap.EnsureInitializePanes();
        }

        /// <summary>
        /// Gets a list of plots displayed. 
        /// </summary>
        public int[] VisiblePlots
        {
            get
            {
                List<int> plots = new List<int>();
                // Walks the rows of one page: anchored rows map to themselves, the rest are
                // shifted by FirstVisibleRow. For example, 4 rows per page, 1 anchored and first
                // visible row 5 give rows 0, 6, 7 and 8.
                for (int i = 0; i < NumRowsPerPage; i++)
                {
                    int rowIndex = -1;
                    if (i < AnchorRows)
                    {
                        rowIndex = i;
                    }
                    else
                    {
                        rowIndex = i + FirstVisibleRow;
                    }
                    Pane pane = (rowIndex < Panes.RowCount) ? Panes[rowIndex, 0] : null;
                    if (pane != null)
                    {
                        DataItemPlotDataBase data = pane.PlotData as DataItemPlotDataBase;
                        if (data != null)
                        {
                            // Only displayed series add their item ids, so an overlay pane can add
                            // several ids.
                            for (int index = data.GetSeriesCount(), j = 0; j < index; j++)
                            {
                                if (pane.PlotData.DisplaySeries(j))
                                {
                                    plots.Add(data.GetDataItem(j).ItemID);
                                }
                            }
                        }
                    }
                }
                return plots.ToArray();
            }
        }

        /// <summary>
        /// Gets a list of plots selected via mouse tool. 
        /// </summary>
        public int[] SelectedPlots
        {
            get
            {
                // Every selected pane counts, visible on the page or not.
                List<int> plots = new List<int>();
                foreach (Pane pane in Panes)
                {
                    if (pane != null && pane.Selected)
                    {
                        DataItemPlotDataBase data = pane.PlotData as DataItemPlotDataBase;
                        if (data != null)
                        {
                            for (int index = data.GetSeriesCount(), j = 0; j < index; j++)
                            {
                                if (pane.PlotData.DisplaySeries(j))
                                {
                                    plots.Add(data.GetDataItem(j).ItemID);
                                }
                            }
                        }
                    }
                }
                return plots.ToArray();
            }
        }

        internal int GetUniqueAnnotationID(List<IAnnotation> annotationlist)
        {
            // The first annotation gets 1.
            int maxID = 1;
            if (annotationlist == null || annotationlist.Count == 0) // means this is the first annotation
                return maxID;

            // Otherwise the result is one more than the largest id, never less than 2; for
            // example, ids {2, 5} give 6 and {0} gives 2.
            foreach (IAnnotation temp in annotationlist)
            {
                if (temp.Id > maxID)
                    maxID = temp.Id;
            }
            maxID++;
            return maxID;
        }
        #endregion


        #region public DAPlot Annotation Methods

        /// <summary>
        /// Creates and initiaizes an annotation instance
        /// </summary>
        /// <param name="category"></param>
        /// <param name="iAnnotation"></param>
        /// <returns></returns>
        public IAnnotation CreateAndInit(AnnotationCategory category, IAnnotation iAnnotation)
        {
            // Works only with an annotation manipulator on top and a highlighted item in the
            // selected pane; otherwise it returns null.
            IEventManipulator top = EventContext.Top;
            GenericAnnotation annotation = null;

            if (top is AnnotationEventManipulator)
            {
                AnnotationEventManipulator annotationEventManipulator = top as AnnotationEventManipulator;                
                Pane p = GetSelectedPane();
                DataItemPlotDataBase plotdata = (p != null) ? p.PlotData as DataItemPlotDataBase : null;
                DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;

                if (dataplotitem != null)
                {
                    IAnnotationList annotationList = dataplotitem.DAPlotDataItemPreferences.AnnotationList;
                    // The list creates the annotation; passing an existing one takes its settings.
                    annotation = annotationList.CreateAndInit(category, iAnnotation) as GenericAnnotation;

                    // If this is a new annotation, update properties
                    if (iAnnotation == null)
                    {                        
                        // A new annotation takes the series' line color, pattern and weight, and a
                        // text annotation also its text color.
                        annotation.AnchoredProperties.PointerColor = dataplotitem.IPlotPreferences.LineDefinition.Color;
                        annotation.AnchoredProperties.LinePattern = dataplotitem.IPlotPreferences.LineDefinition.Pattern;
                        annotation.AnchoredProperties.LineWeight = dataplotitem.IPlotPreferences.LineDefinition.Weight;
                        
                        if (annotation is TextAnnotation)
                        {
                            (annotation as TextAnnotation).TextColor = dataplotitem.IPlotPreferences.LineDefinition.Color;
                        }
                    }   
                    
                    // Position comes from the manipulator's last pointer data: body, pointer tip
                    // and relative percentages.
                    annotation.NormalizationInformation = dataplotitem.INormalizationInfo;
                    annotation.BodyXDC = annotationEventManipulator.AnnotationX;
                    annotation.BodyYDC = annotationEventManipulator.AnnotationY;
                    annotation.AnchoredProperties.TipDataX = annotationEventManipulator.PointerTipX;
                    annotation.AnchoredProperties.TipDataY = annotationEventManipulator.PointerTipY;
                    annotation.FloatingProperties.RelPercentageX = annotationEventManipulator.RelativeAnnotationX;
                    annotation.FloatingProperties.RelPercentageY = annotationEventManipulator.RelativeAnnotationY;
                    // Marked as a ghost so CancelAddAnnotation can remove it if the user cancels.
                    annotation.IsGhostAnnotation = true;
                    // Added to the plot item's clone of the list, not to the item's preferences.
                    annotationList.Annotations.Add(annotation);
                    Invalidate();
                }
            }
            return annotation;
        }

        /// <summary>
        /// Deletes all highlighted text or image annotation from the data item
        /// </summary>
        public void DeleteAllAnnotations()
        {

            Pane selectedpane = GetSelectedPane();
            DataItemPlotDataBase plotdata = (selectedpane != null) ? selectedpane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;
            
            if (dataplotitem == null)
                return;
            IAnnotationList annotationList = dataplotitem.DAPlotDataItemPreferences.AnnotationList;

            List<ISelectionDecorator> listSelectionDecorators = dataplotitem.ListSelectionDecorators;

            // Only the kinds that belong to the current tool are removed: text and image in
            // annotation mode, calipers in caliper mode.
            if (listSelectionDecorators != null && annotationList != null)
            {
                // Reverse index loop, so RemoveAt does not skip the next entry.
                for (int i = listSelectionDecorators.Count - 1; i >= 0; i--)
                {
                    ISelectionDecorator selectionDecorator = listSelectionDecorators[i];
                    if (selectionDecorator is TextSelectionDecorator && MouseTool.AddAnnotation == this.MouseTool
                        || selectionDecorator is ImageSelectionDecorator && MouseTool.AddAnnotation == this.MouseTool
                        || selectionDecorator is CaliperSelectionDecorator && MouseTool.DeltaMassCaliper == this.MouseTool)
                    {
                        listSelectionDecorators.RemoveAt(i);
                    }
                }

                // The same tool filter applies to the annotations themselves.
                for (int i = annotationList.Annotations.Count - 1; i >= 0; i--)
                {
                    IAnnotation temp = annotationList.Annotations[i];
                    if (temp is TextAnnotation && MouseTool.AddAnnotation == this.MouseTool
                        || temp is ImageAnnotation && MouseTool.AddAnnotation == this.MouseTool
                        || temp is ICaliper && MouseTool.DeltaMassCaliper == this.MouseTool)
                    {
                        annotationList.Annotations.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes only the selected annotations from the data item
        /// </summary>
        public void DeleteSelectedAnnotations()
        {
            Pane selectedpane = GetSelectedPane();
            DataItemPlotDataBase plotdata = (selectedpane != null) ? selectedpane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;
            if (dataplotitem == null)
                return;
            IAnnotationList annotationList = dataplotitem.DAPlotDataItemPreferences.AnnotationList;
            List<ISelectionDecorator> listSelectionDecorators = dataplotitem.ListSelectionDecorators;
            if (dataplotitem.ListSelectionDecorators != null && annotationList != null)
            {
                // Each decorator's annotation is removed by id; the decorators are then cleared
                // together.
                foreach (ISelectionDecorator selectionDecorator in listSelectionDecorators)
                {
                    IAnnotation temp = annotationList.GetAnnotationWithID(selectionDecorator.AnnotationID);
                    annotationList.Annotations.Remove(temp);
                }

                // With no decorators the list is simply emptied and no annotation removed.
                listSelectionDecorators.Clear();
            }
        }

        /// <summary>
        /// Selects all the available text or image annotations
        /// </summary>
        public void SelectAllAnnotations()
        {
            Pane selectedpane = GetSelectedPane();
            DataItemPlotDataBase plotdata = (selectedpane != null) ? selectedpane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;
            if (dataplotitem == null)
                return;
            IAnnotationList annotationList = dataplotitem.DAPlotDataItemPreferences.AnnotationList;
            if (annotationList != null && annotationList.Annotations.Count > 0)
            {
                List<ISelectionDecorator> listSelectionDecorators = dataplotitem.ListSelectionDecorators;
                // Rebuilds the decorator list from scratch: one decorator per annotation of a kind
                // the current tool handles.
                listSelectionDecorators.Clear();
                foreach (IAnnotation temp in annotationList.Annotations)
                {
                    // The decorator type follows the annotation type, so SelectionDecorator
                    // drawing matches each kind.
                    if (temp is TextAnnotation && MouseTool.AddAnnotation == this.MouseTool)
                    {
                        TextSelectionDecorator textsd = new TextSelectionDecorator();
                        textsd.AnnotationID = temp.Id;
                        listSelectionDecorators.Add(textsd);
                    }
                    else if (temp is ImageAnnotation && MouseTool.AddAnnotation == this.MouseTool)
                    {
                        ImageSelectionDecorator imageSd = new ImageSelectionDecorator();
                        imageSd.AnnotationID = temp.Id;
                        listSelectionDecorators.Add(imageSd);
                    }
                    else if (temp is ICaliper && MouseTool.DeltaMassCaliper == this.MouseTool)
                    {
                        CaliperSelectionDecorator caliperSd = new CaliperSelectionDecorator();
                        caliperSd.AnnotationID = temp.Id;
                        listSelectionDecorators.Add(caliperSd);
                    }
                }
                // Repaint only when there were annotations to consider.
                this.Invalidate();
            }
                
        }
        
        /// <summary>
        /// Return an array of selected annotations
        /// </summary>
        /// <returns></returns>
        public IAnnotation[] GetSelectedAnnotations()
        {
            // Empty array with no highlighted item; null when the item has no decorator list.
            Pane selectedpane = GetSelectedPane();
            DataItemPlotDataBase plotdata = (selectedpane != null) ? selectedpane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;
            if (dataplotitem == null)
                return new IAnnotation[] { };
            IAnnotationList annotationList = dataplotitem.DAPlotDataItemPreferences.AnnotationList;
            List<IAnnotation> listAnnotations = new List<IAnnotation>();
            List<ISelectionDecorator> listSelectionDecorators = dataplotitem.ListSelectionDecorators;
            if (dataplotitem.ListSelectionDecorators != null)
            {
                foreach (ISelectionDecorator selectionDecorator in listSelectionDecorators)
                {
                    // Annotations are returned in decorator order.
                    IAnnotation temp = annotationList.GetAnnotationWithID(selectionDecorator.AnnotationID);
                    listAnnotations.Add(temp);
                }
                return listAnnotations.ToArray();
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Merges the attributes of two or more selected annotations and returns a new annotation
        /// </summary>
        /// <returns></returns>
        public IAnnotation MergeSelectedAnnotations()
        {
            Pane selectedpane = GetSelectedPane();
            DataItemPlotDataBase plotdata = (selectedpane != null) ? selectedpane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;
            if (dataplotitem == null)
                return null;
            IAnnotationList annotationList = dataplotitem.DAPlotDataItemPreferences.AnnotationList;
            List<ISelectionDecorator> listSelectionDecorators = dataplotitem.ListSelectionDecorators;
            IAnnotation mergedAnnotation = null;
            if (dataplotitem.ListSelectionDecorators != null)
            {
                // A single selection returns the stored annotation itself, not a copy.
                if (listSelectionDecorators.Count == 1)
                {
                    ISelectionDecorator selectionDecorator = listSelectionDecorators[0];
                    mergedAnnotation = annotationList.GetAnnotationWithID(selectionDecorator.AnnotationID);
                    return mergedAnnotation;
                }
                else
                {
                    // For several selections a new annotation is built. Each property keeps the
                    // shared value, or a marker value if any two differ: Empty, MaxValue,
                    // PositiveInfinity, Unknown, Regular or false. UpdateSelectedAnnotation skips
                    // most markers.
                    if (MouseTool.AddAnnotation == this.MouseTool)
                    {
                        TextAnnotation textAnnotation = new TextAnnotation();
                        ImageAnnotation imageAnnotation = new ImageAnnotation();
                        List<TextAnnotation> lts = new List<TextAnnotation>();
                        List<ImageAnnotation> lim = new List<ImageAnnotation>();
                        // Text and image annotations are sorted into two lists; other kinds in the
                        // selection are ignored.
                        foreach (ISelectionDecorator selectionDecorator in listSelectionDecorators)
                        {
                            IAnnotation temp = annotationList.GetAnnotationWithID(selectionDecorator.AnnotationID);
                            if (temp is TextAnnotation)
                            {
                                lts.Add(temp as TextAnnotation);
                            }
                            if (temp is ImageAnnotation)
                            {
                                lim.Add(temp as ImageAnnotation);
                            }
                        }
                        // Each block compares neighbours, and any difference sets the flag. For
                        // example, font sizes 10, 10, 12 give float.MaxValue, while 10, 10 give
                        // 10.
                        bool hasUniqueAttribute = false;
                        if (lts.Count > 0)
                        {
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].Text != lts[i].Text)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            // Mixed texts leave an empty text, which UpdateSelectedAnnotation
                            // treats as "keep each text".
                            if (hasUniqueAttribute)
                                textAnnotation.Text = string.Empty;
                            else
                                textAnnotation.Text = lts[0].Text;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].TextColor != lts[i].TextColor)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.TextColor = Color.Empty;
                            else
                                textAnnotation.TextColor = lts[0].TextColor;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].FontStyle != lts[i].FontStyle)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            // Mixed font styles fall back to Regular, which
                            // UpdateSelectedAnnotation always writes back.
                            if (hasUniqueAttribute)
                                textAnnotation.FontStyle = FontStyle.Regular;
                            else
                                textAnnotation.FontStyle = lts[0].FontStyle;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].FontSize != lts[i].FontSize)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            // float.MaxValue marks mixed font sizes.
                            if (hasUniqueAttribute)
                                textAnnotation.FontSize = float.MaxValue;
                            else
                                textAnnotation.FontSize = lts[0].FontSize;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].AnnotationOrientation != lts[i].AnnotationOrientation)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.AnnotationOrientation = Orientation.Unknown;
                            else
                                textAnnotation.AnnotationOrientation = lts[0].AnnotationOrientation;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].Type != lts[i].Type)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.Type = AnnotationType.Unknown;
                            else
                                textAnnotation.Type = lts[0].Type;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].AnchoredProperties.ShowPointer != lts[i].AnchoredProperties.ShowPointer)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            // Mixed pointer visibility falls back to false, which
                            // UpdateSelectedAnnotation always writes back.
                            if (hasUniqueAttribute)
                                textAnnotation.AnchoredProperties.ShowPointer = false;
                            else
                                textAnnotation.AnchoredProperties.ShowPointer = lts[0].AnchoredProperties.ShowPointer;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].AnchoredProperties.PointerColor != lts[i].AnchoredProperties.PointerColor)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.AnchoredProperties.PointerColor = Color.Empty;
                            else
                                textAnnotation.AnchoredProperties.PointerColor = lts[0].AnchoredProperties.PointerColor;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].AnchoredProperties.LinePattern != lts[i].AnchoredProperties.LinePattern)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.AnchoredProperties.LinePattern = LinePattern.Unknown;
                            else
                                textAnnotation.AnchoredProperties.LinePattern = lts[0].AnchoredProperties.LinePattern;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].AnchoredProperties.LineWeight != lts[i].AnchoredProperties.LineWeight)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            // PositiveInfinity marks every mixed numeric field from here on.
                            if (hasUniqueAttribute)
                                textAnnotation.AnchoredProperties.LineWeight = double.PositiveInfinity;
                            else
                                textAnnotation.AnchoredProperties.LineWeight = lts[0].AnchoredProperties.LineWeight;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].AnchoredProperties.TipDataX != lts[i].AnchoredProperties.TipDataX)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.AnchoredProperties.TipDataX = double.PositiveInfinity;
                            else
                                textAnnotation.AnchoredProperties.TipDataX = lts[0].AnchoredProperties.TipDataX;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].AnchoredProperties.TipDataY != lts[i].AnchoredProperties.TipDataY)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.AnchoredProperties.TipDataY = double.PositiveInfinity;
                            else
                                textAnnotation.AnchoredProperties.TipDataY = lts[0].AnchoredProperties.TipDataY;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].AnchoredProperties.PointerTip != lts[i].AnchoredProperties.PointerTip)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.AnchoredProperties.PointerTip = PointerTip.Unknown;
                            else
                                textAnnotation.AnchoredProperties.PointerTip = lts[0].AnchoredProperties.PointerTip;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].BodyXDC != lts[i].BodyXDC)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.BodyXDC = double.PositiveInfinity;
                            else
                                textAnnotation.BodyXDC = lts[0].BodyXDC;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].BodyYDC != lts[i].BodyYDC)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.BodyYDC = double.PositiveInfinity;
                            else
                                textAnnotation.BodyYDC = lts[0].BodyYDC;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].FloatingProperties.RelPercentageX != lts[i].FloatingProperties.RelPercentageX)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.FloatingProperties.RelPercentageX = double.PositiveInfinity;
                            else
                                textAnnotation.FloatingProperties.RelPercentageX = lts[0].FloatingProperties.RelPercentageX;

                            hasUniqueAttribute = false;
                            for (int i = 1; i < lts.Count; i++)
                            {
                                if (lts[i - 1].FloatingProperties.RelPercentageY != lts[i].FloatingProperties.RelPercentageY)
                                {
                                    hasUniqueAttribute = true;
                                    break;
                                }
                            }
                            if (hasUniqueAttribute)
                                textAnnotation.FloatingProperties.RelPercentageY = double.PositiveInfinity;
                            else
                                textAnnotation.FloatingProperties.RelPercentageY = lts[0].FloatingProperties.RelPercentageY;
                            
                            // IsMergedAnnotation marks the result as a summary, not an annotation
                            // stored in the list.
                            textAnnotation.IsMergedAnnotation = true;
                            mergedAnnotation = textAnnotation as TextAnnotation;
                        }
                        else
                        {
                            // Images are merged only when no text annotation is selected; mixed
                            // selections produce a text merge.
                            if (lim.Count > 0)
                            {
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].FilePath != lim[i].FilePath)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.FilePath = string.Empty;
                                else
                                    imageAnnotation.FilePath = lim[0].FilePath;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].LockAspectRatio != lim[i].LockAspectRatio)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.LockAspectRatio = false;
                                else
                                    imageAnnotation.LockAspectRatio = lim[0].LockAspectRatio;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].BodyW != lim[i].BodyW)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.BodyW = double.PositiveInfinity;
                                else
                                    imageAnnotation.BodyW = lim[0].BodyW;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].BodyH != lim[i].BodyH)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.BodyH = double.PositiveInfinity;
                                else
                                    imageAnnotation.BodyH = lim[0].BodyH;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].AnnotationOrientation != lim[i].AnnotationOrientation)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.AnnotationOrientation = Orientation.Unknown;
                                else
                                    imageAnnotation.AnnotationOrientation = lim[0].AnnotationOrientation;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].Type != lim[i].Type)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.Type = AnnotationType.Unknown;
                                else
                                    imageAnnotation.Type = lim[0].Type;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].AnchoredProperties.ShowPointer != lim[i].AnchoredProperties.ShowPointer)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.AnchoredProperties.ShowPointer = false;
                                else
                                    imageAnnotation.AnchoredProperties.ShowPointer = lim[0].AnchoredProperties.ShowPointer;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].AnchoredProperties.PointerColor != lim[i].AnchoredProperties.PointerColor)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.AnchoredProperties.PointerColor = Color.Empty;
                                else
                                    imageAnnotation.AnchoredProperties.PointerColor = lim[0].AnchoredProperties.PointerColor;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].AnchoredProperties.LinePattern != lim[i].AnchoredProperties.LinePattern)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.AnchoredProperties.LinePattern = LinePattern.Unknown;
                                else
                                    imageAnnotation.AnchoredProperties.LinePattern = lim[0].AnchoredProperties.LinePattern;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].AnchoredProperties.LineWeight != lim[i].AnchoredProperties.LineWeight)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.AnchoredProperties.LineWeight = double.PositiveInfinity;
                                else
                                    imageAnnotation.AnchoredProperties.LineWeight = lim[0].AnchoredProperties.LineWeight;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].AnchoredProperties.TipDataX != lim[i].AnchoredProperties.TipDataX)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.AnchoredProperties.TipDataX = double.PositiveInfinity;
                                else
                                    imageAnnotation.AnchoredProperties.TipDataX = lim[0].AnchoredProperties.TipDataX;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].AnchoredProperties.TipDataY != lim[i].AnchoredProperties.TipDataY)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.AnchoredProperties.TipDataY = double.PositiveInfinity;
                                else
                                    imageAnnotation.AnchoredProperties.TipDataY = lim[0].AnchoredProperties.TipDataY;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].AnchoredProperties.PointerTip != lim[i].AnchoredProperties.PointerTip)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.AnchoredProperties.PointerTip = PointerTip.Unknown;
                                else
                                    imageAnnotation.AnchoredProperties.PointerTip = lim[0].AnchoredProperties.PointerTip;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].BodyXDC != lim[i].BodyXDC)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.BodyXDC = double.PositiveInfinity;
                                else
                                    imageAnnotation.BodyXDC = lim[0].BodyXDC;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].BodyYDC != lim[i].BodyYDC)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.BodyYDC = double.PositiveInfinity;
                                else
                                    imageAnnotation.BodyYDC = lim[0].BodyYDC;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].FloatingProperties.RelPercentageX != lim[i].FloatingProperties.RelPercentageX)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.FloatingProperties.RelPercentageX = double.PositiveInfinity;
                                else
                                    imageAnnotation.FloatingProperties.RelPercentageX = lim[0].FloatingProperties.RelPercentageX;

                                hasUniqueAttribute = false;
                                for (int i = 1; i < lim.Count; i++)
                                {
                                    if (lim[i - 1].FloatingProperties.RelPercentageY != lim[i].FloatingProperties.RelPercentageY)
                                    {
                                        hasUniqueAttribute = true;
                                        break;
                                    }
                                }
                                if (hasUniqueAttribute)
                                    imageAnnotation.FloatingProperties.RelPercentageY = double.PositiveInfinity;
                                else
                                    imageAnnotation.FloatingProperties.RelPercentageY = lim[0].FloatingProperties.RelPercentageY;
                                
                                imageAnnotation.IsMergedAnnotation = true;
                                mergedAnnotation = imageAnnotation as ImageAnnotation;
                            }
                        }
                    }
                    else if (MouseTool.DeltaMassCaliper == this.MouseTool)
                    {
                        // Caliper mode merges only the delta mass calipers in the selection.
                        DeltaMassCaliper deltaCaliper = new DeltaMassCaliper();
                        List<DeltaMassCaliper> ldm = new List<DeltaMassCaliper>();
                        foreach (ISelectionDecorator selectionDecorator in listSelectionDecorators)
                        {
                            IAnnotation temp = annotationList.GetAnnotationWithID(selectionDecorator.AnnotationID);
                            if (temp is DeltaMassCaliper)
                            {
                                ldm.Add(temp as DeltaMassCaliper);
                            }
                        }
                        // A selection without calipers returns null.
                        if (ldm.Count == 0)
                            return mergedAnnotation;
                        bool hasUniqueAttribute = false;
                        for (int i = 1; i < ldm.Count; i++)
                        {
                            if (ldm[i - 1].StartDataX != ldm[i].StartDataX)
                            {
                                hasUniqueAttribute = true;
                                break;
                            }
                        }
                                // Mixed start positions give PositiveInfinity, which the update
                                // skips.
                                if (hasUniqueAttribute)
                            deltaCaliper.StartDataX = double.PositiveInfinity;
                        else
                            deltaCaliper.StartDataX = ldm[0].StartDataX;

                        hasUniqueAttribute = false;
                        for (int i = 1; i < ldm.Count; i++)
                        {
                            if (ldm[i - 1].EndDataX != ldm[i].EndDataX)
                            {
                                hasUniqueAttribute = true;
                                break;
                            }
                        }
                        if (hasUniqueAttribute)
                            deltaCaliper.EndDataX = double.PositiveInfinity;
                        else
                            deltaCaliper.EndDataX = ldm[0].EndDataX;

                        hasUniqueAttribute = false;
                        for (int i = 1; i < ldm.Count; i++)
                        {
                            if (ldm[i - 1].TextColor != ldm[i].TextColor)
                            {
                                hasUniqueAttribute = true;
                                break;
                            }
                        }
                        if (hasUniqueAttribute)
                            deltaCaliper.TextColor = Color.Empty;
                        else
                            deltaCaliper.TextColor = ldm[0].TextColor;

                        hasUniqueAttribute = false;
                        for (int i = 1; i < ldm.Count; i++)
                        {
                            if (ldm[i - 1].FontStyle != ldm[i].FontStyle)
                            {
                                hasUniqueAttribute = true;
                                break;
                            }
                        }
                        if (hasUniqueAttribute)
                            deltaCaliper.FontStyle = FontStyle.Regular;
                        else
                            deltaCaliper.FontStyle = ldm[0].FontStyle;

                        hasUniqueAttribute = false;
                        for (int i = 1; i < ldm.Count; i++)
                        {
                            if (ldm[i - 1].FontSize != ldm[i].FontSize)
                            {
                                hasUniqueAttribute = true;
                                break;
                            }
                        }
                        if (hasUniqueAttribute)
                            deltaCaliper.FontSize = float.MaxValue;
                        else
                            deltaCaliper.FontSize = ldm[0].FontSize;

                        hasUniqueAttribute = false;
                        for (int i = 1; i < ldm.Count; i++)
                        {
                            if (ldm[i - 1].TextOrientation != ldm[i].TextOrientation)
                            {
                                hasUniqueAttribute = true;
                                break;
                            }
                        }
                        if (hasUniqueAttribute)
                            deltaCaliper.TextOrientation = Orientation.Unknown;
                        else
                            deltaCaliper.TextOrientation = ldm[0].TextOrientation;

                        // Marked like the other merged results.
                        deltaCaliper.IsMergedAnnotation = true;
                        mergedAnnotation = deltaCaliper as DeltaMassCaliper;
                    }
                }
            }

            // Null for an empty selection, a tool other than annotation or caliper, or a selection
            // without the matching kinds.
            return mergedAnnotation;
        }
        
        /// <summary>
        /// Recomputes the position of an annotation in the given pane according to its type.
        /// </summary>
        /// <param name="selectedPane"></param>
        /// <param name="annotation"></param>
        private void UpdateAnnotationPosition(Pane selectedPane, IAnnotation annotation)
        {
            if (annotation == null || !(annotation is GenericAnnotation))
                return;
            // A null or non-GenericAnnotation annotation is ignored; a null pane falls back to the
            // selected pane.
            if (selectedPane == null)
                selectedPane = GetSelectedPane();
            GenericAnnotation updatedannotation = annotation as GenericAnnotation;

            // Anchored: the relative percentages are recomputed from the body's data point, X
            // against the pane width and Y against the plot area height.
            if (updatedannotation.Type == AnnotationType.Anchored)
            {
                Point newpoint = selectedPane.DataToPoint(updatedannotation.BodyXDC, updatedannotation.BodyYDC);
                // For example, a point at x 150 in a 600 px wide pane gives 25%.
                updatedannotation.FloatingProperties.RelPercentageX = (double)newpoint.X / (double)selectedPane.Bounds.Width * 100.0;
                updatedannotation.FloatingProperties.RelPercentageY = (double)newpoint.Y / (double)selectedPane.PlotArea.Bounds.Height * 100.0;
            }
            else if (updatedannotation.Type == AnnotationType.Floating)
            {
                Rectangle selectedPaneBounds = selectedPane.Bounds;
                // Floating: the percentages give a control point, X across the pane from its left
                // and Y down the plot area from its top. For example, 25% of a 600 px pane at X 0
                // gives 150.
                double newx = selectedPaneBounds.X + ((updatedannotation.FloatingProperties.RelPercentageX * selectedPane.Bounds.Width) / 100.0);

                Rectangle selectedPlotAreaBounds = selectedPane.PlotArea.Bounds;

                double newy = selectedPlotAreaBounds.Top + ((updatedannotation.FloatingProperties.RelPercentageY * selectedPane.PlotArea.Bounds.Height) / 100.0);
                // The control point is converted to pane coordinates and then to data values for
                // the body position.
                Point newPanePoint = selectedPane.ControlPointToPanePoint(new Point((int)newx, (int)newy));
                double pointerTipX;
                double pointerTipY;
                selectedPane.PointToData(newPanePoint, out pointerTipX, out pointerTipY);
                updatedannotation.BodyXDC = pointerTipX;
                updatedannotation.BodyYDC = pointerTipY;
            }
        }
        

        /// <summary>
        /// Update the highlighted annotations with a new merged annotation that has unique properties.
        /// </summary>
        /// <param name="annotation"></param>
        public void UpdateSelectedAnnotation(IAnnotation annotation)
        {
            Pane selectedpane = GetSelectedPane();
            DataItemPlotDataBase plotdata = (selectedpane != null) ? selectedpane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;
            if (dataplotitem == null)
                return;
            IAnnotationList annotationList = dataplotitem.DAPlotDataItemPreferences.AnnotationList;
            List<ISelectionDecorator> listSelectionDecorators = dataplotitem.ListSelectionDecorators;
            // The live list inside the clone, changed in place below.
            List<IAnnotation> listAnnotations = annotationList.Annotations;
            if (listSelectionDecorators != null)
            {
                // The single-selection path needs matching kinds; a different kind leaves the list
                // unchanged.
                if (listSelectionDecorators.Count == 1)
                {
                    ISelectionDecorator selectionDecorator = listSelectionDecorators[0];
                    IAnnotation temp = annotationList.GetAnnotationWithID(selectionDecorator.AnnotationID);
                    if ((annotation is TextAnnotation && temp is TextAnnotation) ||
                        (annotation is ImageAnnotation && temp is ImageAnnotation) ||
                        (annotation is DeltaMassCaliper && temp is DeltaMassCaliper))
                    {
                        // The selected annotation is replaced by a clone of the given one, so the
                        // caller's object is not stored; the clone goes to the end of the list.
                        IAnnotation updatedannotation = annotation.Clone() as IAnnotation;
                        UpdateAnnotationPosition(selectedpane, updatedannotation);
                        listAnnotations.Remove(temp);
                        listAnnotations.Add(updatedannotation);
                    }
                }
                else
                {
                    // For several selections, each field of the merged annotation is copied unless
                    // it holds the marker MergeSelectedAnnotations uses for mixed values.
                    if (annotation is TextAnnotation)
                    {
                        TextAnnotation updatedannotation = annotation as TextAnnotation;
                        foreach (ISelectionDecorator selectionDecorator in listSelectionDecorators)
                        {
                            TextAnnotation temp = annotationList.GetAnnotationWithID(selectionDecorator.AnnotationID) as TextAnnotation;
                            if (temp != null)
                            {
                                // An empty text keeps each annotation's own text.
                                if (!string.IsNullOrEmpty(updatedannotation.Text))
                                    temp.Text = updatedannotation.Text;
                                if (updatedannotation.TextColor != Color.Empty)
                                    temp.TextColor = updatedannotation.TextColor;
                                if (updatedannotation.FontSize != float.MaxValue)
                                    temp.FontSize = updatedannotation.FontSize;
                                // FontStyle, ShowPointer and LinePattern have no marker test and
                                // are always copied.
                                temp.FontStyle = updatedannotation.FontStyle;
                                if (updatedannotation.AnnotationOrientation != Orientation.Unknown)
                                    temp.AnnotationOrientation = updatedannotation.AnnotationOrientation;
                                if (updatedannotation.Type != AnnotationType.Unknown)
                                    temp.Type = updatedannotation.Type;
                                temp.AnchoredProperties.ShowPointer = updatedannotation.AnchoredProperties.ShowPointer;
                                if (updatedannotation.AnchoredProperties.PointerColor != Color.Empty)
                                    temp.AnchoredProperties.PointerColor = updatedannotation.AnchoredProperties.PointerColor;
                                temp.AnchoredProperties.LinePattern = updatedannotation.AnchoredProperties.LinePattern;
                                if (updatedannotation.AnchoredProperties.LineWeight != double.PositiveInfinity)
                                    temp.AnchoredProperties.LineWeight = updatedannotation.AnchoredProperties.LineWeight;
                                if (updatedannotation.AnchoredProperties.TipDataX != double.PositiveInfinity)
                                    temp.AnchoredProperties.TipDataX = updatedannotation.AnchoredProperties.TipDataX;
                                if (updatedannotation.AnchoredProperties.TipDataY != double.PositiveInfinity)
                                    temp.AnchoredProperties.TipDataY = updatedannotation.AnchoredProperties.TipDataY;
                                if (updatedannotation.AnchoredProperties.PointerTip != PointerTip.Unknown)
                                    temp.AnchoredProperties.PointerTip = updatedannotation.AnchoredProperties.PointerTip;
                                if (updatedannotation.BodyXDC != double.PositiveInfinity)
                                    temp.BodyXDC = updatedannotation.BodyXDC;
                                if (updatedannotation.BodyYDC != double.PositiveInfinity)
                                    temp.BodyYDC = updatedannotation.BodyYDC;
                                if (updatedannotation.FloatingProperties.RelPercentageX != double.PositiveInfinity)
                                    temp.FloatingProperties.RelPercentageX = updatedannotation.FloatingProperties.RelPercentageX;
                                if (updatedannotation.FloatingProperties.RelPercentageY != double.PositiveInfinity)
                                    temp.FloatingProperties.RelPercentageY = updatedannotation.FloatingProperties.RelPercentageY;
                                
                                // The position is recomputed after the edit so anchored and
                                // floating placements agree.
                                UpdateAnnotationPosition(selectedpane, temp);
                            }
                        }
                        // Repaints after text updates; the image branch below does not repaint
                        // itself.
                        this.Invalidate();
                    }

                    if (annotation is ImageAnnotation)
                    {
                        ImageAnnotation updatedannotation = annotation as ImageAnnotation;
                        foreach (ISelectionDecorator selectionDecorator in listSelectionDecorators)
                        {
                            ImageAnnotation temp = annotationList.GetAnnotationWithID(selectionDecorator.AnnotationID) as ImageAnnotation;
                            if (temp != null)
                            {
                                // Ratio of the merged width to the merged height.
                                double aspectRatio = (updatedannotation.BodyW / updatedannotation.BodyH);
                                if (!string.IsNullOrEmpty(updatedannotation.FilePath))
                                    temp.FilePath = updatedannotation.FilePath;
                                if (updatedannotation.BodyW != double.PositiveInfinity)
                                {
                                    // With a locked aspect ratio the height scales by the target's
                                    // own ratio; for example, 200x100 given width 100 becomes
                                    // 100x50.
                                    if (updatedannotation.LockAspectRatio)
                                    {
                                        temp.BodyH = updatedannotation.BodyW * temp.BodyH / temp.BodyW;
                                        temp.BodyW = updatedannotation.BodyW;
                                    }
                                    else
                                        temp.BodyW = updatedannotation.BodyW;
                                }
                                if (updatedannotation.BodyH != double.PositiveInfinity)
                                {
                                    if (updatedannotation.LockAspectRatio)
                                        temp.BodyH = updatedannotation.BodyW / aspectRatio;
                                    else
                                        temp.BodyH = updatedannotation.BodyH;
                                }
                                // The lock flag is always copied.
                                temp.LockAspectRatio = updatedannotation.LockAspectRatio;
                                if (updatedannotation.AnnotationOrientation != Orientation.Unknown)
                                    temp.AnnotationOrientation = updatedannotation.AnnotationOrientation;
                                if (updatedannotation.Type != AnnotationType.Unknown)
                                    temp.Type = updatedannotation.Type;
                                temp.AnchoredProperties.ShowPointer = updatedannotation.AnchoredProperties.ShowPointer;
                                if (updatedannotation.AnchoredProperties.PointerColor != Color.Empty)
                                    temp.AnchoredProperties.PointerColor = updatedannotation.AnchoredProperties.PointerColor;
                                temp.AnchoredProperties.LinePattern = updatedannotation.AnchoredProperties.LinePattern;
                                if (updatedannotation.AnchoredProperties.LineWeight != double.PositiveInfinity) 
                                    temp.AnchoredProperties.LineWeight = updatedannotation.AnchoredProperties.LineWeight;
                                if (updatedannotation.AnchoredProperties.TipDataX != double.PositiveInfinity)
                                    temp.AnchoredProperties.TipDataX = updatedannotation.AnchoredProperties.TipDataX;
                                if (updatedannotation.AnchoredProperties.TipDataY != double.PositiveInfinity)
                                    temp.AnchoredProperties.TipDataY = updatedannotation.AnchoredProperties.TipDataY;
                                if (updatedannotation.AnchoredProperties.PointerTip != PointerTip.Unknown)
                                    temp.AnchoredProperties.PointerTip = updatedannotation.AnchoredProperties.PointerTip;
                                if (updatedannotation.BodyXDC != double.PositiveInfinity)
                                    temp.BodyXDC = updatedannotation.BodyXDC;
                                if (updatedannotation.BodyYDC != double.PositiveInfinity)
                                    temp.BodyYDC = updatedannotation.BodyYDC;
                                if (updatedannotation.FloatingProperties.RelPercentageX != double.PositiveInfinity)
                                    temp.FloatingProperties.RelPercentageX = updatedannotation.FloatingProperties.RelPercentageX;
                                if (updatedannotation.FloatingProperties.RelPercentageY != double.PositiveInfinity)
                                    temp.FloatingProperties.RelPercentageY = updatedannotation.FloatingProperties.RelPercentageY;
                                
                                UpdateAnnotationPosition(selectedpane, temp);
                            }
                        }
                    }
                    
                    // Caliper fields follow the same marker rule, except FontStyle, which is
                    // always copied.
                    if (annotation is DeltaMassCaliper)
                    {
                        DeltaMassCaliper updatedannotation = annotation as DeltaMassCaliper;
                        foreach (ISelectionDecorator selectionDecorator in listSelectionDecorators)
                        {
                            DeltaMassCaliper temp = annotationList.GetAnnotationWithID(selectionDecorator.AnnotationID) as DeltaMassCaliper;
                            if (temp != null)
                            {
                                if (updatedannotation.StartDataX != double.PositiveInfinity)
                                {
                                    temp.StartDataX = updatedannotation.StartDataX;
                                }
                                if (updatedannotation.EndDataX != double.PositiveInfinity)
                                {
                                    temp.EndDataX = updatedannotation.EndDataX;
                                }
                                if (updatedannotation.TextColor != Color.Empty)
                                {
                                    temp.TextColor = updatedannotation.TextColor;
                                }
                                if (updatedannotation.FontSize != float.MaxValue)
                                {
                                    temp.FontSize = updatedannotation.FontSize;
                                }
                                // Always copied, so mixed styles reset to Regular.
                                temp.FontStyle = updatedannotation.FontStyle;

                                if (updatedannotation.TextOrientation != Orientation.Unknown)
                                {
                                    temp.TextOrientation = updatedannotation.TextOrientation;
                                }
                            }
                        }
                        // One repaint after all calipers are updated.
                        this.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Raised whenever an annotation changes its property
        /// </summary>
        public event UIUpdateAnnotationEventHandler ChangeAnnotationEvent
        {
            // Uses the Events handler list like the other events.
            add { this.Events.AddHandler(EvtKeyChangeAnnotationEvent, value); }
            remove { this.Events.RemoveHandler(EvtKeyChangeAnnotationEvent, value); }
        }

        /// <summary>
        /// Fire the ChangeAnnotationEvent GUI Event
        /// </summary>
        protected virtual void OnChangeAnnotationEvent(UIUpdateAnnotationEventArgs e)
        {
            // Overridable; subclasses that skip this call stop ChangeAnnotationEvent.
            FireEvent(EvtKeyChangeAnnotationEvent, this, e);
        }

        // DAPlotEventManupulator use this method for firing changename event
        internal void ThrowChangeAnnotationEvent(UIUpdateAnnotationEventArgs e)
        {
            // Forwards to the virtual On method, so subclass overrides apply to manipulator-raised
            // changes too.
            OnChangeAnnotationEvent(e);
        }

        /// <summary>
        /// Checks if any Annotations exist to enable Select, Delete menu items 
        /// on the annotation menu
        /// </summary>
        public bool AnyAnnotationsExist
        {
            get
            {
                // Only annotations of kinds the current tool handles count: text or image for
                // AddAnnotation, delta mass calipers for DeltaMassCaliper.
                bool anyAnnotationExists = false;
                Pane selectedpane = GetSelectedPane();
                DataItemPlotDataBase plotdata = (selectedpane != null) ? selectedpane.PlotData as DataItemPlotDataBase : null;
                DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;
                

                if (dataplotitem != null)
                {
                    IAnnotationList annotationList = dataplotitem.DAPlotDataItemPreferences.AnnotationList;

                    if (annotationList != null)
                    {
                        if (annotationList.Annotations.Count > 0)
                        {
                            foreach (IAnnotation annotation in annotationList.Annotations)
                            {
                                // Stops at the first match.
                                if ((MouseTool.AddAnnotation == this.MouseTool
                                    && (annotation is ImageAnnotation || annotation is TextAnnotation))
                                    || (MouseTool.DeltaMassCaliper == this.MouseTool && (annotation is DeltaMassCaliper)))
                                {
                                    anyAnnotationExists = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                return anyAnnotationExists;
            }
        }



        /// <summary>
        /// Checks if any Highlighted Annotations exist to enable the Delete 
        /// menu item on the annotation menu
        /// </summary>
        public bool AnyHighlightedAnnotationsExist
        {
            get
            {
                // True when any decorator exists on the highlighted item, whatever the current
                // tool.
                bool highlightedAnnotationExist = false;
                Pane selectedpane = GetSelectedPane();
                DataItemPlotDataBase plotdata = (selectedpane != null) ? selectedpane.PlotData as DataItemPlotDataBase : null;
                DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;
                if (dataplotitem != null)
                {
                    List<ISelectionDecorator> listSelectionDecorators = dataplotitem.ListSelectionDecorators;
                    // A null list counts as nothing selected.
                    if (listSelectionDecorators != null && listSelectionDecorators.Count > 0)
                    {
                        highlightedAnnotationExist = true;
                    }
                }
                return highlightedAnnotationExist;
            }
        }



        /// <summary>
        /// Cancel new annotation attributes set in the annotation form
        /// </summary>
        public void CancelAddAnnotation()
        {
            Pane selectedpane = GetSelectedPane();
            DataItemPlotDataBase plotdata = (selectedpane != null) ? selectedpane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;
            
            if (dataplotitem != null)
            {
                IAnnotationList annotationList = dataplotitem.DAPlotDataItemPreferences.AnnotationList;
                if (annotationList != null)
                {
                    if (annotationList.Annotations.Count > 0)
                    {
                        // Remove the ghost annotation
                        foreach (IAnnotation annotation in annotationList.Annotations)
                        {
                            // Removes only the first ghost. The break right after Remove ends the
                            // foreach before it would notice the changed list.
                            if (annotation is GenericAnnotation && (annotation as GenericAnnotation).IsGhostAnnotation)
                            {
                                annotationList.Annotations.Remove(annotation);
                                break;
                            }
                        }
                        this.Invalidate();
                    }
                }
            }            
        }

        /// <summary>
        /// Returns the updated annotation list after user runtime changes.
        /// </summary>
        public IAnnotationList GetUpdatedAnnotationList()
        {
            // Returns the highlighted item's live clone, which edits change directly, or a new
            // empty list when no item is highlighted.
            IAnnotationList annotationList = new AnnotationList();
            Pane selectedpane = GetSelectedPane();
            DataItemPlotDataBase plotdata = (selectedpane != null) ? selectedpane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem dataplotitem = (plotdata != null) ? plotdata.GetHighlightItem() : null;
            if (dataplotitem != null)
            {
                // Callers get the clone kept on the plot item, not the preferences' own list.
                annotationList = dataplotitem.DAPlotDataItemPreferences.AnnotationList;
            }
            return annotationList;
        }

        #endregion

        #region IUIPlotAnnotations Members

        CaliperMeasureMode IUIPlotAnnotations.PlotCaliperMeasureMode
        {
            get
            {
                // Stored only; manipulators read it through the interface.
                return m_caliperMeasureMode;
            }
            set
            {
                m_caliperMeasureMode = value;
            }
        }

        CaliperType IUIPlotAnnotations.PlotCaliperType
        {
            get
            {
                return m_caliperType;
            }
            set
            {
                // Abundance and Chromatographic calipers need the chemistry data dictionary. If
                // loading it throws, a user-message exception is raised and the type is not
                // stored.
                if (value == CaliperType.Abundance || value == CaliperType.Chromatographic)
                {
                    // make sure we can access DD file
                    try
                    {
                        // The dictionary is loaded only to check that it can be loaded; the object
                        // is then discarded.
                        ChemDataDictionary dd = new ChemDataDictionary();
                        dd.GetDataDictionary();
                    }
                    catch (Exception)
                    {
                        // The original exception is replaced by the file-not-found user message.
                        UserMessage message = new UserMessage(ProgramModule.DACore, DACoreUIMessages.Msg_DDFileNotFound);
                        throw new MSDAApplicationException(message);
                    }
                }
                // Reached only when the dictionary loaded or the type needs none.
                m_caliperType = value;
            }
        }

        IsotopicMassAssignment IUIPlotAnnotations.CaliperMassAssignment
        {
            get
            {
                return m_isotopicMassAssignment;
            }
            set
            {
                // Stored only for the caliper manipulator.
                m_isotopicMassAssignment = value;
            }
        }

        double IUIPlotAnnotations.CaliperMassTolerance
        {
            get
            {
                return m_massTolerance;
            }
            set
            {
                m_massTolerance = value;
            }
        }



        IAnnotation IUIPlotAnnotations.CachedTextAnnotation
        {
            get
            {
                // Cached instance kept for callers of IUIPlotAnnotations; this class never creates
                // it.
                return m_textAnnotation;
            }
            set
            {
                m_textAnnotation = value;
            }
        }

        IAnnotation IUIPlotAnnotations.CachedImageAnnotation
        {
            get
            {
                return m_imageAnnotation;
            }
            set
            {
                m_imageAnnotation = value;
            }
        }

        IAnnotation IUIPlotAnnotations.CachedDeltaMassCaliper
        {
            get
            {
                return m_deltaMassCaliper;
            }
            set
            {
                m_deltaMassCaliper = value;
            }
        }

        E_MASSWINDOWTYPE IUIPlotAnnotations.CaliperMassWindowType
        {
            get
            {
                return m_caliperMassWindow;
            }
            set
            {
                m_caliperMassWindow = value;
            }
        }
       
        #endregion

    }
}
