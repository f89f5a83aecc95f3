/*
 * Creates, configures and refreshes three plot panes of the main window: the spectrum, MS/MS
 * spectrum and chromatogram panes. Each *_Show method creates its pane on request and, on first
 * creation, subscribes the engine's shared highlight, context-menu and mouse-mode delegates. It
 * then applies settings read from m_appLogic and m_PLState and, when data was loaded, rebuilds the
 * pane's action items and window nodes. The SetCheckOn_* helpers sync toolbar state buttons with
 * the saved layout while the toolbar's events are switched off, so setting Checked does not act
 * like a user click; some also set the pane's display mode.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinToolbars;

using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class ApplicationEngine
    {
        /// <summary>
        /// Show or refresh the spectrum pane. When show is true, a successful Create counts as
        /// first creation: it wires the events, copies caliper settings, and forces both
        /// setProperties and dataLoaded to true whatever the caller passed. If the pane still does
        /// not exist afterwards, the method returns. Otherwise it applies settings if asked,
        /// rebuilds action items if data was loaded, and always sets the title. Any exception is
        /// traced and rethrown, so the caller must handle it.
        /// </summary>
        internal void SpectrumMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                // The matching finish trace is in the finally block, so it is written on every
                // exit, including the early return and a rethrown exception.
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

                // A local copy, so that first creation can force a reload without the caller
                // asking for one.
                bool dataLoaded = loadData;

                if (show == true) //only for first time create...
                {
                    // The pane is adjusted on every call with show true, even if it already
                    // exists; only Create's return value decides whether the one-time setup below
                    // runs.
                    m_PLMgrUtilities.AdjustOurPane(m_mainWindow.SpectrumWrapper, show, activate);
                    // Handlers are added only when Create returns true, so a later show call on an
                    // existing pane does not subscribe them a second time.
                    if (m_mainWindow.SpectrumWrapper.Create(m_helpProvider))
                    {
                        m_mainWindow.SpectrumWrapper.IUIUpdateDisplay.ChangeHighlightEvent += m_delegateChangeHighlightEvent;
                        m_mainWindow.SpectrumWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent += m_delegateChangeHighlightManyEvent; 
                        m_mainWindow.SpectrumWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu; 
                        m_mainWindow.SpectrumWrapper.IUIGraphicsDisplay.ChangeMouseModeEvent += m_delegateMouseModeEvent;

                        //Anno
                        m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.PlotCaliperMeasureMode = m_PLState.PSetPresentationLayer.SpectraPlotCaliperMeasureMode;
                        // Caliper mode, type and mass assignment are copied as they are from the
                        // presentation-layer settings.
                        m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.PlotCaliperType = m_PLState.PSetPresentationLayer.SpectraPlotPlotCaliperType;
                        m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.CaliperMassAssignment = m_PLState.PSetPresentationLayer.SpectraCaliperMassAssignment;
                        m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.CaliperMassWindowType = m_PLState.PSetPresentationLayer.SpectraCaliperMassWindowType;
                        // The tolerance is read from one of two stored values depending on units.
                        // DaltonAmu takes the DA value, and any other window type takes the PPM
                        // value.
                        if (m_PLState.PSetPresentationLayer.SpectraCaliperMassWindowType == E_MASSWINDOWTYPE.DaltonAmu)
                        {
                            m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.CaliperMassTolerance = m_PLState.PSetPresentationLayer.SpectraCaliperMassToleranceDAValue;
                        }
                        else
                        {
                            m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.CaliperMassTolerance = m_PLState.PSetPresentationLayer.SpectraCaliperMassTolerancePPMValue;
                        }

                        // Overrides the caller's flags, so a fresh pane always gets full
                        // properties and a data reload.
                        setProperties = true; //...and load data too
                        dataLoaded = true;
                    }
                }
                // With show false and no pane ever created, nothing else runs, not even the title
                // update.
                if ( m_mainWindow.SpectrumWrapper.Exists == false)
                    return;

                if (setProperties == true) //set all the properties programatically
                {
                    // This must run before the assignments below. They deliberately replace values
                    // that LoadProperties restored from the saved layout; if the order were
                    // reversed, the saved layout would win.
                    m_mainWindow.SpectrumWrapper.LoadProperties(m_PLState); //set the window size and position

                    //override properties saved with window layout
                    IPSetLineDefinitions lineDefs = m_appLogic[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions;
                    // The settings lookups use an 'as' cast. If the stored object has another
                    // type, lineDefs is null and the next access throws, which is traced and
                    // rethrown.
                    m_mainWindow.SpectrumWrapper.IQualPlotControlBase.SelectedPaneBorderColor = lineDefs.SelectedPaneBorderLineDefinition.Color;
                    m_mainWindow.SpectrumWrapper.IQualPlotControlBase.PeakStartEndTickMarkColor = lineDefs.BaselineLineDefinition.Color;
                    m_mainWindow.SpectrumWrapper.IQualPlotControlBase.ShowGridlines = lineDefs.ShowPlotGrid;
                    m_mainWindow.SpectrumWrapper.IQualPlotControlBase.LinePreference = lineDefs.MsLinePreference;
                    // Only size and style come from settings; the current font family of the
                    // control is kept.
                    m_mainWindow.SpectrumWrapper.IQualPlotControlBase.Font = new Font(m_mainWindow.SpectrumWrapper.IQualPlotControlBase.Font.FontFamily,
                        lineDefs.PlotFontSize, lineDefs.PlotFontStyle);

                    IPSetPeakLabel peakLabels = m_appLogic[QualAppSettingsMethod.ParamKeyMsPeakLabel] as IPSetPeakLabel;
                    m_mainWindow.SpectrumWrapper.IQualPlotControlBase.VerticalPeakLabels = peakLabels.VerticalLabels;
                    // Inverted flag: LabelTopPlotOnly true gives ShowPeakLabelsForAllSeries false,
                    // so only the top plot is labelled.
                    m_mainWindow.SpectrumWrapper.IQualPlotControlBase.ShowPeakLabelsForAllSeries = !(peakLabels.LabelTopPlotOnly);
                    // AllowLabelCollisions true lets labels overlap; false selects the mode that
                    // avoids collisions.
                    if (peakLabels.AllowLabelCollisions)
                        m_mainWindow.SpectrumWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.LabelCollisionsAllowed;
                    else
                        m_mainWindow.SpectrumWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.NoLabelCollisions;


                    //overlaid or list mode
                    SetCheckOn_SpectraMode();
                    // SpectraOverlaid true checks the Overlaid button and sets the pane to
                    // Overlaid; false does the same for List. SetCheckOn_SpectraOverlaidMode sets
                    // both the button and the pane's PaneMode.
                    if (m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraOverlaid == true)
                    {
                        SetCheckOn_SpectraOverlaidMode(PaneMode.Overlaid);
                    }
                    else
                    {
                        SetCheckOn_SpectraOverlaidMode(PaneMode.List);
                    }

                    // Restores the mouse tool saved in the presentation state for spectra.
                    SetCheckOn_SpectraMouseTool(m_PLState.SpectraMouseTool);

                    IPSetMSMSPeakLabel msmsPeakLabel = m_appLogic[QualAppSettingsMethod.ParamKeyMSMSPeakLabel] as IPSetMSMSPeakLabel;
                    // The spectrum pane gets the same MS/MS peak label settings object as the
                    // MS/MS pane.
                    m_mainWindow.SpectrumWrapper.IQualPlotControlBase.BYIonSettings = msmsPeakLabel;
                }

                //If data was reloaded then update the task action for the window node
                if (dataLoaded == true)
                {
                    // Action items are cleared first, then spectrum window nodes are recomputed
                    // and sibling components processed for this wrapper.
                    m_mainWindow.SpectrumWrapper.ClearActionItemList();
                    DetermineWindowNodes_CompareSpectrumResults(true);
                    ProcessSiblingComponents(false, false, m_mainWindow.SpectrumWrapper, null);
                }

                // Runs on every call that reaches this point, even when neither setProperties nor
                // dataLoaded is true.
                m_PLMgrUtilities.SetTitleOnWindowPane(m_mainWindow.SpectrumWrapper);

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                // A bare throw keeps the original stack trace. The toolbar helpers below take the
                // opposite approach: they show the error and swallow it.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Same flow as SpectrumMenuItem_Show, but for the MS/MS spectrum pane. It sets no caliper
        /// annotations and no overlaid/list mode, and otherwise uses the same MS line preference
        /// and MS peak label keys. First creation forces properties and data reload here too.
        /// </summary>
        internal void MsMsSpectrumMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);
                bool dataLoaded = loadData;

                if (show == true) //only for first time create...
                {
                    m_PLMgrUtilities.AdjustOurPane(m_mainWindow.MSMSSpectrumWrapper, show, activate);
                    if (m_mainWindow.MSMSSpectrumWrapper.Create(m_helpProvider))
                    {
                        m_mainWindow.MSMSSpectrumWrapper.IUIUpdateDisplay.ChangeHighlightEvent += m_delegateChangeHighlightEvent;
                        m_mainWindow.MSMSSpectrumWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent += m_delegateChangeHighlightManyEvent; 
                        m_mainWindow.MSMSSpectrumWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu; 
                        m_mainWindow.MSMSSpectrumWrapper.IUIGraphicsDisplay.ChangeMouseModeEvent += m_delegateMouseModeEvent;
                        setProperties = true; //...and load data too
                        dataLoaded = true;
                    }
                }
                // Returns when the MS/MS pane was never created, for example when show is false
                // before the first show.
                if (m_mainWindow.MSMSSpectrumWrapper.Exists == false)
                    return;

                if (setProperties == true) //set all the properties programatically
                {
                    // Restored layout values are then overridden by the application settings
                    // below, as in the spectrum pane.
                    m_mainWindow.MSMSSpectrumWrapper.LoadProperties(m_PLState); //set the window size and position

                    // A null result from either 'as' cast in this block would throw; the exception
                    // is traced and rethrown by the outer catch.
                    IPSetLineDefinitions lineDefs = m_appLogic[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions;
                    m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.SelectedPaneBorderColor = lineDefs.SelectedPaneBorderLineDefinition.Color;
                    m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.PeakStartEndTickMarkColor = lineDefs.BaselineLineDefinition.Color;
                    m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.ShowGridlines = lineDefs.ShowPlotGrid;
                    m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.LinePreference = lineDefs.MsLinePreference;
                    m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.Font = new Font(m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.Font.FontFamily,
                        lineDefs.PlotFontSize, lineDefs.PlotFontStyle);

                    IPSetPeakLabel peakLabels = m_appLogic[QualAppSettingsMethod.ParamKeyMsPeakLabel] as IPSetPeakLabel;
                    m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.VerticalPeakLabels = peakLabels.VerticalLabels;
                    m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.ShowPeakLabelsForAllSeries = !(peakLabels.LabelTopPlotOnly);
                    if (peakLabels.AllowLabelCollisions)
                        m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.LabelCollisionsAllowed;
                    else
                        m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.NoLabelCollisions;

                    // Only the linked Y-axis and autoscale box zoom buttons are synced here; this
                    // method does not set a pane mode.
                    SetCheckOn_MsMsSpectraMode();
                    SetCheckOn_MsMsSpectraMouseTool(m_PLState.MsMsSpectraMouseTool);

                    // BYIonSettings receives the MS/MS peak label settings object taken from the
                    // application logic.
                    IPSetMSMSPeakLabel msmsPeakLabel = m_appLogic[QualAppSettingsMethod.ParamKeyMSMSPeakLabel] as IPSetMSMSPeakLabel;
                    m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.BYIonSettings = msmsPeakLabel;
                }

                //If data was reloaded then update the task action for the window node
                if (dataLoaded == true)
                {
                    m_mainWindow.MSMSSpectrumWrapper.ClearActionItemList();
                    // Uses the MS/MS node comparison, not the spectrum one, before sibling
                    // processing.
                    DetermineWindowNodes_CompareMSMSSpectrumResults(true);
                    ProcessSiblingComponents(false, false, m_mainWindow.MSMSSpectrumWrapper, null);
                }

                m_PLMgrUtilities.SetTitleOnWindowPane(m_mainWindow.MSMSSpectrumWrapper);

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Chromatogram version of the show flow. It uses the chromatogram line preference and the
        /// chromatogram peak label settings, adds peak fill by status from the chromatogram
        /// annotation settings, and leaves the choice of overlaid, mirror or list mode to
        /// SetCheckOn_ChromMode. First creation forces properties and data reload, as for the
        /// spectrum panes.
        /// </summary>
        internal void ChromatogramMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);
                bool dataLoaded = loadData;
                if (show == true) //only for first time create...
                {
                    m_PLMgrUtilities.AdjustOurPane(m_mainWindow.ChromatogramWrapper, show, activate);
                    if (m_mainWindow.ChromatogramWrapper.Create(m_helpProvider))
                    {
                        m_mainWindow.ChromatogramWrapper.IUIUpdateDisplay.ChangeHighlightEvent +=
                            m_delegateChangeHighlightEvent;
                        m_mainWindow.ChromatogramWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent +=
                            m_delegateChangeHighlightManyEvent; 
                        m_mainWindow.ChromatogramWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu; 
                        m_mainWindow.ChromatogramWrapper.IUIGraphicsDisplay.ChangeMouseModeEvent += m_delegateMouseModeEvent;
                        setProperties = true; //...and load data too
                        dataLoaded = true;
                    }
                }

                // Nothing, not even the title, is updated unless the chromatogram pane exists.
                if (m_mainWindow.ChromatogramWrapper.Exists == false)
                    return;

                if (setProperties == true) //set all the properties programatically
                {
                    // Window size and position come from the saved state first; the explicit
                    // settings below then take precedence.
                    m_mainWindow.ChromatogramWrapper.LoadProperties(m_PLState); //set the window size and position

                    IPSetLineDefinitions lineDefs = m_appLogic[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions;
                    m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.SelectedPaneBorderColor = lineDefs.SelectedPaneBorderLineDefinition.Color;
                    m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.PeakStartEndTickMarkColor = lineDefs.BaselineLineDefinition.Color;
                    m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.ShowGridlines = lineDefs.ShowPlotGrid;
                    m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.LinePreference = lineDefs.ChromatogramLinePreference;
                    m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.Font = new Font(m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.Font.FontFamily,
                        lineDefs.PlotFontSize, lineDefs.PlotFontStyle);

                    IPSetChromAnnotation chromAnno = m_appLogic[QualAppSettingsMethod.ParamKeyChromatogramAnnotations] as IPSetChromAnnotation;
                    // PeakFillByStatus decides whether chromatogram peaks are filled with traffic
                    // light colors.
                    m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.FillPeaksWithTrafficLightColors = chromAnno.PeakFillByStatus;

                    IPSetPeakLabel peakLabels = m_appLogic[QualAppSettingsMethod.ParamKeyChromPeakLabel] as IPSetPeakLabel;
                    m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.VerticalPeakLabels = peakLabels.VerticalLabels;
                    m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.ShowPeakLabelsForAllSeries = !(peakLabels.LabelTopPlotOnly);
                    if (peakLabels.AllowLabelCollisions)
                        m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.LabelCollisionsAllowed;
                    else
                        m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.NoLabelCollisions;

                    //overlaid or list mode
                    SetCheckOn_ChromMode(); 
                    // Mouse tool is restored from the chromatogram-specific saved state after the
                    // mode buttons are synced.
                    SetCheckOn_ChromMouseTool(m_PLState.ChromMouseTool);
                }
                //If data was reloaded then update the task action for the window node
                if (dataLoaded == true)
                {
                    m_mainWindow.ChromatogramWrapper.ClearActionItemList();
                    // Chromatogram window nodes are recomputed before sibling components are
                    // processed with this wrapper.
                    DetermineWindowNodes_CompareChromResults(true); 
                    ProcessSiblingComponents(false, false, m_mainWindow.ChromatogramWrapper, null);
                }

                m_PLMgrUtilities.SetTitleOnWindowPane(m_mainWindow.ChromatogramWrapper);

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Syncs the MS/MS linked Y-axis and autoscale box zoom buttons with the saved layout. All
        /// toolbar events are off during the update, and the finally block turns them back on even
        /// after a failure. Errors are traced and shown to the user but not rethrown.
        /// </summary>
        private void SetCheckOn_MsMsSpectraMode()
        {
            try
            {
                m_mainWindow.tbMgrMsMsSpectrumWindow.EventManager.AllEventsEnabled = false;

                // Tools are looked up by key. A missing tool or one of another type gives null,
                // and the following use throws into the catch below.
                StateButtonTool stateButton = m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Linked Y-axis Mode - MsMsSpectra"]
                    as StateButtonTool;
                // Each button is enabled before its Checked state is set from the layout.
                m_PLState.EnableGenericMenuItem(stateButton);
                stateButton.Checked = m_PLState.PSetPresentationLayer.QualWindowLayout.MsMsSpectraLinkedYAxis;

                stateButton = m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Autoscale Box Zoom - MsMsSpectra"]
                    as StateButtonTool;
                m_PLState.EnableGenericMenuItem(stateButton);
                stateButton.Checked = m_PLState.PSetPresentationLayer.QualWindowLayout.MsMsSpectraAutoscaleBoxZoom;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                m_mainWindow.tbMgrMsMsSpectrumWindow.EventManager.AllEventsEnabled = true;
            }
        }

        /// <summary>
        /// Spectrum counterpart of SetCheckOn_MsMsSpectraMode, using the spectrum toolbar and the
        /// Spectra layout flags. It leaves the overlaid/list choice to the caller.
        /// </summary>
        private void SetCheckOn_SpectraMode()
        {
            try
            {
                m_mainWindow.tbMgrSpectrumWindow.EventManager.AllEventsEnabled = false;

                StateButtonTool stateButton = m_mainWindow.tbMgrSpectrumWindow.Tools["Linked Y-axis Mode - Spectra"]
                    as StateButtonTool;
                m_PLState.EnableGenericMenuItem(stateButton);
                stateButton.Checked = m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraLinkedYAxis;

                stateButton = m_mainWindow.tbMgrSpectrumWindow.Tools["Autoscale Box Zoom - Spectra"]
                    as StateButtonTool;
                m_PLState.EnableGenericMenuItem(stateButton);
                stateButton.Checked = m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraAutoscaleBoxZoom;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }

            finally
            {
                m_mainWindow.tbMgrSpectrumWindow.EventManager.AllEventsEnabled = true;
            }

        }

        /// <summary>
        /// Syncs the chromatogram linked Y-axis and autoscale buttons with events suppressed, then
        /// chooses the pane mode. The mode part runs after events are re-enabled and outside the
        /// try, so exceptions there go to the caller.
        /// </summary>
        private void SetCheckOn_ChromMode()
        {
            try
            {
                m_mainWindow.tbMgrChromatogramWindow.EventManager.AllEventsEnabled = false;

                StateButtonTool stateButton = m_mainWindow.tbMgrChromatogramWindow.Tools["Linked Y-axis Mode - Chrom"]
                    as StateButtonTool;
                m_PLState.EnableGenericMenuItem(stateButton);
                stateButton.Checked = m_PLState.PSetPresentationLayer.QualWindowLayout.ChromLinkedYAxis;

                stateButton = m_mainWindow.tbMgrChromatogramWindow.Tools["Autoscale Box Zoom - Chrom"]
                    as StateButtonTool;
                m_PLState.EnableGenericMenuItem(stateButton);
                stateButton.Checked = m_PLState.PSetPresentationLayer.QualWindowLayout.ChromAutoscaleBoxZoom;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                m_mainWindow.tbMgrChromatogramWindow.EventManager.AllEventsEnabled = true;
            }


            // Overlaid takes precedence over Mirror. For example, ChromOverlaid false and
            // ChromMirror true gives Mirror, while both true gives Overlaid. Mirror sets PlotMode
            // on the compare control rather than PaneMode; when neither flag is set, List is used.
            if (m_PLState.PSetPresentationLayer.QualWindowLayout.ChromOverlaid == true)
            {
                m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.PaneMode = PaneMode.Overlaid;
                SetCheckOn_ChromOverlaidMode(PaneMode.Overlaid);
            }
            else if (m_PLState.PSetPresentationLayer.QualWindowLayout.ChromMirror == true)
            {
                m_mainWindow.ChromatogramWrapper.IQualComparePlotControl.PlotMode = ComparePlotMode.Mirror;
                SetCheckOn_ChromMirrorMode(ComparePlotMode.Mirror);
            }
            else
            {
                m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.PaneMode = PaneMode.List;
                SetCheckOn_ChromOverlaidMode(PaneMode.List); 
            }
            // Repaints the panel so the mode change is visible at once.
            m_mainWindow.ChromatogramWrapper.Panel.Refresh(); 
        }

        /// <summary>
        /// Maps a pane mode to its chromatogram toolbar button and checks it. List and NoList both
        /// check the List button, Overlaid checks the Overlaid button, and any other value checks
        /// the Mirror button. This method does not change the pane's own mode; SetCheckOn_ChromMode
        /// sets that before calling.
        /// </summary>
        private void SetCheckOn_ChromOverlaidMode( PaneMode paneMode )
        {
            try
            {
                StateButtonTool stateButton = null;
                switch (paneMode)
                {
                    case PaneMode.List:
                        stateButton = m_mainWindow.tbMgrChromatogramWindow.Tools["List mode - Chrom"]
                            as StateButtonTool;
                        break;
                    case PaneMode.Overlaid:
                        stateButton = m_mainWindow.tbMgrChromatogramWindow.Tools["Overlaid mode – Chrom"]
                            as StateButtonTool;
                        break;
                    case PaneMode.NoList:
                        stateButton = m_mainWindow.tbMgrChromatogramWindow.Tools["List mode - Chrom"]
                            as StateButtonTool;
                        break;
                    default:
                        stateButton = m_mainWindow.tbMgrChromatogramWindow.Tools["Mirror mode – Chrom"]
                            as StateButtonTool;
                        break;
                }
                // Events are switched off only after the lookup, so toggling Checked below does
                // not raise tool events. The finally block re-enables them even if the lookup
                // threw.
                m_mainWindow.tbMgrChromatogramWindow.EventManager.AllEventsEnabled = false;
                // Guards against a key with no matching state button; in that case nothing is
                // checked.
                if (null != stateButton)
                {
                    m_PLState.EnableGenericMenuItem(stateButton);
                    stateButton.Checked = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                m_mainWindow.tbMgrChromatogramWindow.EventManager.AllEventsEnabled = true;
            }
        }

        /// <summary>
        /// Only ComparePlotMode.Mirror selects a button. Any other value leaves stateButton null,
        /// so nothing is checked, although events are still switched off and back on.
        /// </summary>
        private void SetCheckOn_ChromMirrorMode( ComparePlotMode paneMode)
        {
            try
            {
                StateButtonTool stateButton = null;
                switch (paneMode)
                {
                    case ComparePlotMode.Mirror:
                        stateButton = m_mainWindow.tbMgrChromatogramWindow.Tools["Mirror mode – Chrom"]
                            as StateButtonTool;
                        break;
                }
                m_mainWindow.tbMgrChromatogramWindow.EventManager.AllEventsEnabled = false;
                if (null != stateButton)
                {
                    m_PLState.EnableGenericMenuItem(stateButton);
                    stateButton.Checked = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                m_mainWindow.tbMgrChromatogramWindow.EventManager.AllEventsEnabled = true;
            }
        }

        /// <summary>
        /// Sets both the spectrum pane's PaneMode and the matching toolbar button. List gives List,
        /// and any other value, including NoList, gives Overlaid. There is no null check, so a
        /// missing tool throws at EnableGenericMenuItem; the error is traced and shown, and events
        /// are re-enabled in finally.
        /// </summary>
        private void SetCheckOn_SpectraOverlaidMode(PaneMode paneMode)
        {
            try
            {
                StateButtonTool stateButton;

                switch (paneMode)
                {
                    case PaneMode.List:
                        stateButton = m_mainWindow.tbMgrSpectrumWindow.Tools["List mode - Spectra"]
                            as StateButtonTool;
                        m_mainWindow.SpectrumWrapper.IQualPlotControlBase.PaneMode = PaneMode.List;
                        break;
                    default:
                        stateButton = m_mainWindow.tbMgrSpectrumWindow.Tools["Overlaid mode - Spectra"]
                            as StateButtonTool;
                        m_mainWindow.SpectrumWrapper.IQualPlotControlBase.PaneMode = PaneMode.Overlaid;
                        break;
                }
                m_PLState.EnableGenericMenuItem(stateButton);
                // The pane mode and button enabling above run with events on; only the Checked
                // change is made with events suppressed.
                m_mainWindow.tbMgrSpectrumWindow.EventManager.AllEventsEnabled = false;
                stateButton.Checked = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                m_mainWindow.tbMgrSpectrumWindow.EventManager.AllEventsEnabled = true;
            }

        }

        /// <summary>
        /// MS/MS counterpart of SetCheckOn_SpectraOverlaidMode with the same mapping: List gives
        /// List and any other value gives Overlaid. It applies to the MS/MS toolbar and wrapper and
        /// follows the same error and event handling.
        /// </summary>
        private void SetCheckOn_MSMSSpectraOverlaidMode(PaneMode paneMode)
        {
            try
            {
                StateButtonTool stateButton;

                switch (paneMode)
                {
                    case PaneMode.List:
                        stateButton = m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["List mode - MsMsSpectra"]
                            as StateButtonTool;
                        m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.PaneMode = PaneMode.List;
                        break;
                    default:
                        stateButton = m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Overlaid mode - MsMsSpectra"]
                            as StateButtonTool;
                        m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.PaneMode = PaneMode.Overlaid;
                        break;
                }
                m_PLState.EnableGenericMenuItem(stateButton);
                m_mainWindow.tbMgrMsMsSpectrumWindow.EventManager.AllEventsEnabled = false;
                stateButton.Checked = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                m_mainWindow.tbMgrMsMsSpectrumWindow.EventManager.AllEventsEnabled = true;
            }
        }
    }
}
