/*
 * Keeps the main window's toolbars in step with the active mouse tool and opens the peak list and
 * sequence viewer panes. For the chromatogram, spectrum and MS/MS spectrum windows, a SetCheckOn
 * method maps a MouseTool to its state button and enables it. It then shows or hides that window's
 * annotation and caliper toolbars and checks the button while the toolbar manager's events are
 * switched off, turning them back on in finally. Each toolbar change ends in
 * UpdateUIComponentAnnotationCaliperToolbars, which enables annotation and caliper commands from
 * the highlight and annotation state of the plots. The pane Show methods create a wrapper on first
 * show, subscribe its events, force a property and data load, and set the pane title last.
 * LoadOtherSettings_MsMsSpectra copies the pane count setting into the MS/MS window's combo box
 * and plot.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class ApplicationEngine
	{
        #region "MouseTool - SetCheckOn methods"

        /// <summary>
        /// Maps the chromatogram window's tool to its button by key; any tool without its own case,
        /// such as Caliper, falls to the Walk Chromatogram button. Errors are traced and shown to
        /// the user but not rethrown, so callers carry on after a failed switch.
        /// </summary>
        private void SetCheckOn_ChromMouseTool(MouseTool tool)
        {
            try
            {
                StateButtonTool stb = null;
                switch(tool)
                {
                    case MouseTool.ManualIntegration:
                        stb = m_mainWindow.tbMgrChromatogramWindow.Tools[
                            "Manual Integration Mouse Tool - Chrom"] 
                            as StateButtonTool;
                        break;
                    case MouseTool.PeakSelect:
                        stb = m_mainWindow.tbMgrChromatogramWindow.Tools[
                            "Peak Select Mouse Tool - Chrom"] 
                            as StateButtonTool;
                        break;
                    case MouseTool.RangeSelect:
                        stb = m_mainWindow.tbMgrChromatogramWindow.Tools[
                            "Range Select Mouse Tool - Chrom"]
                            as StateButtonTool;
                        break;
                    case MouseTool.Annotation:
                        stb = m_mainWindow.tbMgrChromatogramWindow.Tools[
                            "Annotation Mouse Tool - Chrom"] 
                            as StateButtonTool;
                        break;
                    default:
                        stb = m_mainWindow.tbMgrChromatogramWindow.Tools[
                            "Walk Chromatogram Mouse Tool - Chrom"] 
                            as StateButtonTool;
                        break;
                }

                // The button is enabled before it is checked, and the annotation toolbar is
                // adjusted before the check as well.
                m_PLState.EnableGenericMenuItem(stb);

                // Besides setting toolbar visibility, this call refreshes the enable state of the
                // annotation and caliper commands.
                AdjustAnnotationToolbars_Chrom(tool);

                // design changing
                m_mainWindow.tbMgrChromatogramWindow.EventManager.AllEventsEnabled = false;

                // Setting Checked happens while AllEventsEnabled is false, so this assignment does
                // not raise the toolbar manager's events. If the key lookup returned null, this
                // line throws and the catch below handles it.
                stb.Checked = true;
            }
            catch (Exception ex)
            {
                // The exception is logged and shown in a dialog, and then swallowed.
                Trace.WriteLineIf(traceSwitch.TraceError,Tm.Caught,ex.Message);

                DisplayUserMessage.Show(ex);
            }
            finally
            {
                // Runs on success and on failure, so the chromatogram toolbar manager is never
                // left with its events switched off.
                m_mainWindow.tbMgrChromatogramWindow.EventManager.AllEventsEnabled = true;
            }
        }
        /// <summary>
        /// Spectrum window version: only RangeSelect, Annotation and Caliper have distinct buttons.
        /// Every other tool falls to Range Select, so PeakSelect or ManualIntegration checks "Range
        /// Select Mouse Tool - Spectra". Error handling and event suppression match the
        /// chromatogram method.
        /// </summary>
        private void SetCheckOn_SpectraMouseTool(MouseTool tool)
        {
            try
            {
                StateButtonTool stb = null;
                switch(tool)
                {
                    case MouseTool.RangeSelect:
                        stb = m_mainWindow.tbMgrSpectrumWindow.Tools[
                            "Range Select Mouse Tool - Spectra"] 
                            as StateButtonTool;
                        break;
                    case MouseTool.Annotation:
                        stb = m_mainWindow.tbMgrSpectrumWindow.Tools[
                            "Annotation Mouse Tool - Spectra"] 
                            as StateButtonTool;
                        break;
                    case MouseTool.Caliper:
                        stb = m_mainWindow.tbMgrSpectrumWindow.Tools[
                            "Delta Mass Caliper Mouse Tool - Spectra"] 
                            as StateButtonTool;
                        break;
                    default:
                        stb = m_mainWindow.tbMgrSpectrumWindow.Tools[
                            "Range Select Mouse Tool - Spectra"] 
                            as StateButtonTool;
                        break;
                }

                m_PLState.EnableGenericMenuItem(stb);

                AdjustAnnotationToolbars_Spectra(tool);

                // design changing
                m_mainWindow.tbMgrSpectrumWindow.EventManager.AllEventsEnabled = false;

                // Checked with the spectrum manager's events suppressed; finally restores them.
                stb.Checked = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,Tm.Caught,ex.Message);

                DisplayUserMessage.Show(ex);
            }
            finally
            {
                m_mainWindow.tbMgrSpectrumWindow.EventManager.AllEventsEnabled = true;
            }
        }
        /// <summary>
        /// MS/MS spectrum version, working on its own toolbar manager with the same three buttons
        /// and the same fallback to Range Select for any other tool.
        /// </summary>
        private void SetCheckOn_MsMsSpectraMouseTool(MouseTool tool)
        {
            try
            {
                StateButtonTool stb = null;
                switch(tool)
                {
                    case MouseTool.RangeSelect:
                        stb = m_mainWindow.tbMgrMsMsSpectrumWindow.Tools[
                            "Range Select Mouse Tool - MsMsSpectra"] 
                            as StateButtonTool;
                        break;
                    case MouseTool.Annotation:
                        stb = m_mainWindow.tbMgrMsMsSpectrumWindow.Tools[
                            "Annotation Mouse Tool - MsMsSpectra"] 
                            as StateButtonTool;
                        break;
                    case MouseTool.Caliper:
                        stb = m_mainWindow.tbMgrMsMsSpectrumWindow.Tools[
                            "Delta Mass Caliper Mouse Tool - MsMsSpectra"] 
                            as StateButtonTool;
                        break;
                    default:
                        stb = m_mainWindow.tbMgrMsMsSpectrumWindow.Tools[
                            "Range Select Mouse Tool - MsMsSpectra"] 
                            as StateButtonTool;
                        break;
                }

                m_PLState.EnableGenericMenuItem(stb);

                AdjustAnnotationToolbars_MsMsSpectra(tool);

                // design changing
                m_mainWindow.tbMgrMsMsSpectrumWindow.EventManager.AllEventsEnabled = false;

                // Checked with the MS/MS manager's events suppressed; finally restores them.
                stb.Checked = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError,Tm.Caught,ex.Message);

                DisplayUserMessage.Show(ex);
            }
            finally
            {
                m_mainWindow.tbMgrMsMsSpectrumWindow.EventManager.AllEventsEnabled = true;
            }
        }

        /// <summary>
        /// The chromatogram window has only an annotation toolbar, shown for Annotation and hidden
        /// for every other tool.
        /// </summary>
        private void AdjustAnnotationToolbars_Chrom(MouseTool newMouseTool)
        {
            switch(newMouseTool)
            {
                case MouseTool.Annotation:                
                    m_mainWindow.tbMgrChromatogramWindow.Toolbars[
                        "AnnotationToolbar - Chrom"].Visible = true;
                    break;
                default:                
                    m_mainWindow.tbMgrChromatogramWindow.Toolbars[
                        "AnnotationToolbar - Chrom"].Visible = false;
                    break;
            }

            // Recomputes command enable states now that visibility has changed, because the
            // refresh skips toolbars that are hidden.
            UpdateUIComponentAnnotationCaliperToolbars();
        }

        /// <summary>
        /// The spectrum window has both an annotation and a caliper toolbar. Each branch sets both,
        /// so at most one is visible; for RangeSelect both are hidden.
        /// </summary>
        private void AdjustAnnotationToolbars_Spectra(MouseTool newMouseTool)
        {
            switch(newMouseTool)
            {
                case MouseTool.Annotation:
                    m_mainWindow.tbMgrSpectrumWindow.Toolbars[
                        "AnnotationToolbar - Spectra"].Visible = true;
                    m_mainWindow.tbMgrSpectrumWindow.Toolbars[
                        "CaliperToolbar - Spectra"].Visible = false;
                    break;
                case MouseTool.Caliper:
                    m_mainWindow.tbMgrSpectrumWindow.Toolbars[
                        "AnnotationToolbar - Spectra"].Visible = false;
                    m_mainWindow.tbMgrSpectrumWindow.Toolbars[
                        "CaliperToolbar - Spectra"].Visible = true;
                    break;
                default:                    
                    m_mainWindow.tbMgrSpectrumWindow.Toolbars[
                        "AnnotationToolbar - Spectra"].Visible = false;
                    m_mainWindow.tbMgrSpectrumWindow.Toolbars[
                        "CaliperToolbar - Spectra"].Visible = false;
                    break;
            }

            UpdateUIComponentAnnotationCaliperToolbars();
        }

        /// <summary>
        /// Same visibility rule as the spectrum window, applied to the MS/MS toolbars.
        /// </summary>
        private void AdjustAnnotationToolbars_MsMsSpectra(MouseTool newMouseTool)
        {
            switch (newMouseTool)
            {
                case MouseTool.Annotation:
                    m_mainWindow.tbMgrMsMsSpectrumWindow.Toolbars[
                        "AnnotationToolbar - MsMsSpectra"].Visible = true;
                    m_mainWindow.tbMgrMsMsSpectrumWindow.Toolbars[
                        "CaliperToolbar - MsMsSpectra"].Visible = false;
                    break;
                case MouseTool.Caliper:
                    m_mainWindow.tbMgrMsMsSpectrumWindow.Toolbars[
                        "AnnotationToolbar - MsMsSpectra"].Visible = false;
                    m_mainWindow.tbMgrMsMsSpectrumWindow.Toolbars[
                        "CaliperToolbar - MsMsSpectra"].Visible = true;
                    break;
                default:
                    m_mainWindow.tbMgrMsMsSpectrumWindow.Toolbars[
                        "AnnotationToolbar - MsMsSpectra"].Visible = false;
                    m_mainWindow.tbMgrMsMsSpectrumWindow.Toolbars[
                        "CaliperToolbar - MsMsSpectra"].Visible = false;
                    break;
            }

            // The refresh called here reads only the spectrum and chromatogram toolbars.
            UpdateUIComponentAnnotationCaliperToolbars();
        }

        /// <summary>
        /// Enables commands on visible toolbars only; a hidden toolbar keeps whatever enable states
        /// it last had. Each window is skipped unless its wrapper is non-null and exists. Select
        /// All and Delete All need one highlighted data item plus any annotation. Delete Selected
        /// and Properties need one highlighted item plus a highlighted annotation. Example: one
        /// item highlighted, two annotations, none highlighted gives Select All and Delete All
        /// enabled, and Delete Selected and Properties disabled.
        /// </summary>
        private void UpdateUIComponentAnnotationCaliperToolbars()
        {
            // Annotations, spectra
            UltraToolbar tb = null;

            bool oneItemHighlighted = false;

            try
            {
                if (m_mainWindow.SpectrumWrapper != null && m_mainWindow.SpectrumWrapper.Exists)
                {
                    tb = m_mainWindow.tbMgrSpectrumWindow.Toolbars["AnnotationToolbar - Spectra"];

                    if (tb.Visible)
                    {
                        // Evaluated separately for each visible toolbar, so a toolbar that is not
                        // visible costs no highlight check.
                        oneItemHighlighted = IsOnlyOneDataItemHighlightedInUIComponent(m_mainWindow.SpectrumWrapper);

                        m_PLState.EnableGenericMenuItem(tb.Tools["Select All Annotations - Spectra"],
                            oneItemHighlighted && m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
                        m_PLState.EnableGenericMenuItem(tb.Tools["Delete All Annotations - Spectra"],
                            oneItemHighlighted && m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
                        m_PLState.EnableGenericMenuItem(tb.Tools["Delete Selected Annotations - Spectra"],
                            oneItemHighlighted && m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
                        m_PLState.EnableGenericMenuItem(tb.Tools["Annotation Properties - Spectra"],
                            oneItemHighlighted && m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
                    }

                    tb = m_mainWindow.tbMgrSpectrumWindow.Toolbars["CaliperToolbar - Spectra"];

                    if (tb.Visible)
                    {
                        // Caliper commands use the same annotation flags from IUIPlotAnnotations
                        // as the annotation toolbar.
                        oneItemHighlighted = IsOnlyOneDataItemHighlightedInUIComponent(m_mainWindow.SpectrumWrapper);

                        m_PLState.EnableGenericMenuItem(tb.Tools["Select All Calipers - Spectra"],
                            oneItemHighlighted && m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
                        m_PLState.EnableGenericMenuItem(tb.Tools["Delete All Calipers - Spectra"],
                            oneItemHighlighted && m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
                        m_PLState.EnableGenericMenuItem(tb.Tools["Delete Selected Calipers - Spectra"],
                            oneItemHighlighted && m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
                        m_PLState.EnableGenericMenuItem(tb.Tools["Caliper Properties - Spectra"],
                            oneItemHighlighted && m_mainWindow.SpectrumWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged; a failure in the spectrum part means the chromatogram part
                // below is not reached.
                throw;
            }

            try
            {
                if (m_mainWindow.ChromatogramWrapper != null && m_mainWindow.ChromatogramWrapper.Exists)
                {
                    tb = m_mainWindow.tbMgrChromatogramWindow.Toolbars["AnnotationToolbar - Chrom"];

                    if (tb.Visible)
                    {
                        // The chromatogram window has no caliper toolbar, so only annotation
                        // commands are refreshed here.
                        oneItemHighlighted = IsOnlyOneDataItemHighlightedInUIComponent(m_mainWindow.ChromatogramWrapper);

                        m_PLState.EnableGenericMenuItem(tb.Tools["Select All Annotations - Chrom"],
                            oneItemHighlighted && m_mainWindow.ChromatogramWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
                        m_PLState.EnableGenericMenuItem(tb.Tools["Delete All Annotations - Chrom"],
                            oneItemHighlighted && m_mainWindow.ChromatogramWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
                        m_PLState.EnableGenericMenuItem(tb.Tools["Delete Selected Annotations - Chrom"],
                            oneItemHighlighted && m_mainWindow.ChromatogramWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
                        m_PLState.EnableGenericMenuItem(tb.Tools["Annotation Properties - Chrom"],
                            oneItemHighlighted && m_mainWindow.ChromatogramWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged to the caller.
                throw;
            }
        }

        /// <summary>
        /// Returns true when the two-argument overload, called with true, returns a non-null
        /// result.
        /// </summary>
        private static bool IsOnlyOneDataItemHighlightedInUIComponent(IUIWrapper wrapper)
        {
            return IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true) != null;
        }

        #endregion

        #region "Spectrum Window - Peak List Activation Methods"
        
        /// <summary>
        /// With show false, no pane is adjusted or created; if the wrapper already exists,
        /// properties and data are loaded only as the flags ask. Exceptions are traced and
        /// rethrown, and the finish trace runs in every case.
        /// </summary>
        internal void SpectrumPeakListOneMenuItem_Show(
            bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                // always do trace statement
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

                // Starts from the caller's flag; a first-time Create below forces it to true.
                bool dataLoaded = loadData;

                if (show)
                {
                    this.m_PLMgrUtilities.AdjustOurPane(m_mainWindow.PeakListOneTableWrapper, show, activate);

                    // Handlers are attached only on the branch where Create returns true. If
                    // Create returned true for an already-created wrapper, each show would add
                    // another subscription.
                    if (m_mainWindow.PeakListOneTableWrapper.Create(m_helpProvider))
                    {
                        m_mainWindow.PeakListOneTableWrapper.IUIUpdateDisplay.ChangeHighlightEvent += m_delegateChangeHighlightEvent;
                        m_mainWindow.PeakListOneTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;

                        // make sure to load the properties
                        setProperties = true;

                        // make sure to load data too
                        dataLoaded = true;
                    }
                }

                // Stops here when no pane exists, for example show false before the pane was ever
                // created; the finally trace still runs.
                if (!m_mainWindow.PeakListOneTableWrapper.Exists)
                    return;

                if (setProperties)
                {
                    // Properties are loaded before the data, so the data load runs with the
                    // current settings.
                    m_mainWindow.PeakListOneTableWrapper.LoadProperties(m_PLState);
                }

                if (dataLoaded)
                {
                    // Clears the pane's action items before reloading, so entries from the
                    // previous load are not carried over.
                    m_mainWindow.PeakListOneTableWrapper.ClearActionItemList();

                    DetermineWindowNodes_CompareReferencePeakResults(true);
                    // Reference peak nodes are determined first, then the data is pushed through
                    // ProcessSiblingComponents for this wrapper only.
                    ProcessSiblingComponents(false, false,
                        m_mainWindow.PeakListOneTableWrapper, null);
                }

                // check title of window after the data has been loaded
                this.m_PLMgrUtilities.SetTitleOnWindowPane(m_mainWindow.PeakListOneTableWrapper);
            }
            catch (Exception e)
            {
                // always do trace statement
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, e.Message);

                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Same flow as the first peak list pane, but it determines the compare-sample peak result
        /// nodes before loading data.
        /// </summary>
        internal void SpectrumPeakListTwoMenuItem_Show(
            bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                // always do trace statement
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

                bool dataLoaded = loadData;

                if (show)
                {
                    this.m_PLMgrUtilities.AdjustOurPane(m_mainWindow.PeakListTwoTableWrapper, show, activate);

                    if (m_mainWindow.PeakListTwoTableWrapper.Create(m_helpProvider))
                    {
                        m_mainWindow.PeakListTwoTableWrapper.IUIUpdateDisplay.ChangeHighlightEvent += m_delegateChangeHighlightEvent;
                        m_mainWindow.PeakListTwoTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;

                        // make sure to load the properties
                        setProperties = true;

                        // make sure to load data too
                        dataLoaded = true;
                    }
                }

                if (!m_mainWindow.PeakListTwoTableWrapper.Exists)
                    return;

                if (setProperties)
                {
                    m_mainWindow.PeakListTwoTableWrapper.LoadProperties(m_PLState);
                }

                if (dataLoaded)
                {
                    m_mainWindow.PeakListTwoTableWrapper.ClearActionItemList();

                    // Sample counterpart of the reference node step used by the first peak list.
                    DetermineWindowNodes_CompareSamplePeakResults(true);
                    ProcessSiblingComponents(false, false,
                        m_mainWindow.PeakListTwoTableWrapper, null);
                }

                // check title of window after the data has been loaded
                this.m_PLMgrUtilities.SetTitleOnWindowPane(m_mainWindow.PeakListTwoTableWrapper);
            }
            catch (Exception e)
            {
                // always do trace statement
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, e.Message);

                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Same create, subscribe and load flow as the peak lists. It also subscribes to
        /// ChangeHighlightManyEvent, makes no node determination call, and has a second property
        /// step after the data load.
        /// </summary>
        internal void SequenceViewerMenuItem_Show(
            bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                // always do trace statement
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

                bool dataLoaded = loadData;

                if (show)
                {
                    this.m_PLMgrUtilities.AdjustOurPane(m_mainWindow.SequenceViewerWrapper, show, activate);

                    if (m_mainWindow.SequenceViewerWrapper.Create(m_helpProvider))
                    {
                        m_mainWindow.SequenceViewerWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        m_mainWindow.SequenceViewerWrapper.IUIUpdateDisplay.ChangeHighlightEvent += m_delegateChangeHighlightEvent;
                        // Only this pane subscribes to the many-item highlight event.
                        m_mainWindow.SequenceViewerWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent += m_delegateChangeHighlightManyEvent;

                        // make sure to load the properties
                        setProperties = true;

                        // make sure to load data too
                        dataLoaded = true;
                    }
                }

                if (!m_mainWindow.SequenceViewerWrapper.Exists)
                    return;

                if (setProperties)
                {
                    m_mainWindow.SequenceViewerWrapper.LoadProperties(m_PLState);
                }

                if (dataLoaded)
                {
                    m_mainWindow.SequenceViewerWrapper.ClearActionItemList();

                    // Loads data through the sibling processing step with no node determination
                    // beforehand.
                    ProcessSiblingComponents(false, false,
                        m_mainWindow.SequenceViewerWrapper, null);
                }

                // Runs after the data load, so LoadInMemoryProperties acts on the freshly loaded
                // content; it is forced on first creation along with LoadProperties.
                if (setProperties)
                {
                    m_mainWindow.SequenceViewerWrapper.LoadInMemoryProperties();
                }

                // check title of window after the data has been loaded
                this.m_PLMgrUtilities.SetTitleOnWindowPane(m_mainWindow.SequenceViewerWrapper);
            }
            catch (Exception e)
            {
                // always do trace statement
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, e.Message);

                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }
        #endregion


        #region "MS/MS Window - Load Settings"

        /// <summary>
        /// Applies the pane count setting to the MS/MS spectrum window
        /// when no parameter sets are given or when the pane count
        /// parameter set is among them.
        /// </summary>
        private void LoadOtherSettings_MsMsSpectra(IParameterSet[] psets)
        {
            // An empty array applies all settings. Otherwise only a set whose UsageKey equals the
            // pane count key triggers the update. Example: passing only unrelated sets leaves the
            // combo box and plot untouched.
            try
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

                bool paneSettingChanged = false;

                bool applyAllSettings = psets.Length == 0;

                if (!applyAllSettings)
                {
                    // The loop does not stop at a match; a duplicate pane count set just sets the
                    // flag again.
                    foreach (IParameterSet pset in psets)
                    {
                        if (pset.UsageKey == QualAppSettingsMethod.ParamKeyPaneCount)
                        {
                            paneSettingChanged = true;
                        }
                    }
                }



                // Events are suppressed before the combo box value is written, so the assignment
                // does not raise toolbar events; finally turns them back on even when an exception
                // is rethrown.
                m_mainWindow.tbMgrMsMsSpectrumWindow.EventManager.AllEventsEnabled = false;

                if (applyAllSettings || paneSettingChanged)
                {
                    // Cast with as; if the stored setting is missing or of another type,
                    // argsSetting is null and the next use throws, which is traced and rethrown.
                    IPSetPaneCount argsSetting = m_appLogic[QualAppSettingsMethod.ParamKeyPaneCount] as IPSetPaneCount;
                    ComboBoxTool argsTool = m_mainWindow.tbMgrMsMsSpectrumWindow.Tools[
                        "Pane Count - MsMsSpectra"] as ComboBoxTool;
                    // The combo box is updated even when the MS/MS plot does not exist yet, so it
                    // already shows the setting when the plot is created.
                    argsTool.Value = argsSetting.SpecResultsPlots;
                    if (m_mainWindow.MSMSSpectrumWrapper.Exists)
                    {
                        // Narrowed to short, so a setting of 3 gives 3 rows per page; values above
                        // 32767 would not fit.
                        m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.MaxNumRowsPerPage
                            = (short)argsSetting.SpecResultsPlots;
                    }
                }
            }
            catch (Exception e)
            {
                // always do trace statement
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, e.Message);

                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);

                // Restores the MS/MS manager's events on every exit path.
                m_mainWindow.tbMgrMsMsSpectrumWindow.EventManager.AllEventsEnabled = true;
            }
        }
        #endregion

    }
}
