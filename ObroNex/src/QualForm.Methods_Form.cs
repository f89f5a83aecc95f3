/*
 * Shows, refreshes and prints the docked tool windows of QualForm. Each `*_Show` method follows
 * the same steps. When `show` is true it adjusts the wrapper's pane, and if `Create` returns true
 * it hooks the form's shared delegates and forces both property loading and filling. If the
 * wrapper then exists, it loads properties from `m_PLState` and sets the pane title. The digest
 * table takes its sequence from the sequence editor, so the editor is opened before it on the
 * digest click. `PrintWindowMenu_Click` routes a clicked key to plot, table, sequence or structure
 * printing. Plot printing fills the plot report settings from the window's visible plots, can show
 * a settings dialog, saves changed parameter sets, and sends a print command asynchronously;
 * errors are traced and rethrown.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security;
using System.Runtime.Remoting;
using System.Security.Permissions;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    partial class QualForm
    {
        #region FormulaCalculatorMenuItem_Show
        /// <summary>
        /// `show` and `activate` go to the pane adjustment, `setProperties` asks for saved
        /// properties to be reloaded, and `initializingProgram` suppresses the user message box
        /// while the program starts up. A failure while reading the tool window's parameter sets
        /// ends the method early, before the pane title is set; the `finally` block still traces
        /// Finish.
        /// </summary>
        private void FormulaCalculatorMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties, bool initializingProgram)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // Starts as the caller's `loadData` and is forced to true below when a new control
                // is built.
                bool fillNewControl = loadData;

                if (show)
                {
                    // The pane is adjusted before `Create`, with `show` and `activate` passed
                    // straight through.
                    m_PLMgrUtilities.AdjustOurPane(m_formulaCalculatorWrapper, show, activate);

                    // Handlers are attached only on the branch where `Create` returns true.
                    // Forcing `setProperties` here means a newly built control always receives its
                    // saved properties, whatever the caller passed.
                    if (m_formulaCalculatorWrapper.Create(m_helpProvider))
                    {
                        m_formulaCalculatorWrapper.IUITableDisplay.AutoFitHeaders = false;
                        m_formulaCalculatorWrapper.IUIToolDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        setProperties = true;
                        fillNewControl = true;
                    }
                }

                // Runs whether or not `show` was true, so a call with `show` false still reloads
                // properties and refreshes the title of a window that already exists.
                if (m_formulaCalculatorWrapper.Exists)
                {
                    if (setProperties)
                    {
                        m_formulaCalculatorWrapper.LoadProperties(m_PLState);

                        try
                        {
                            // Only a non-empty array replaces the display's parameter sets; an
                            // empty result leaves whatever sets the display already had.
                            PSetReferences[] pSetRefs = m_PLState.GetPSetFromToolWindowNode(QualAppSettingsMethod.ParamKeyFormulaCalculatorInfoAndResults);
                            if (pSetRefs.Length > 0)
                            {
                                m_formulaCalculatorWrapper.IUIToolDisplay.ParameterSets = pSetRefs;
                            }
                        }
                        catch (Exception e)
                        {
                            // An exception here is caught and not rethrown, unlike the outer
                            // handler; the user sees it only outside program start-up, where a
                            // message box could interrupt initialization.
                            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);

                            if (!initializingProgram)
                            {
                                DisplayUserMessage.Show(e);
                            }
                            return;
                        }
                    }

                    m_PLMgrUtilities.SetTitleOnWindowPane(m_formulaCalculatorWrapper);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                // A bare `throw` rethrows the same exception with its original stack trace after
                // it has been traced.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        #endregion

        #region MassCalculatorMenuItem_Show
        /// <summary>
        /// Convenience overload for normal use: `initializingProgram` is false, so parameter-set
        /// errors are shown to the user.
        /// </summary>
        private void MassCalculatorMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            MassCalculatorMenuItem_Show(show, activate, loadData, setProperties, false);
        }

        /// <summary>
        /// Same sequence as the formula calculator, but reading the mass calculator's tool window
        /// parameter key. Errors while reading parameter sets are traced, shown only when not
        /// initializing, and end the method before the title is set.
        /// </summary>
        private void MassCalculatorMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties, bool initializingProgram)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool fillNewControl = loadData;

                if (show)
                {
                    m_PLMgrUtilities.AdjustOurPane(m_massCalculatorWrapper, show, activate);

                    // A true result means a control was just built, so the context-menu delegate
                    // is attached and properties are forced to load below.
                    if (m_massCalculatorWrapper.Create(m_helpProvider))
                    {
                        m_massCalculatorWrapper.IUITableDisplay.AutoFitHeaders = false;
                        m_massCalculatorWrapper.IUIToolDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        setProperties = true;
                        fillNewControl = true;
                    }
                }

                if (m_massCalculatorWrapper.Exists)
                {
                    if (setProperties) 
                    {
                        m_massCalculatorWrapper.LoadProperties(m_PLState);

                        try
                        {
                            // A non-empty result replaces the display's parameter sets; an empty
                            // array keeps the current ones.
                            PSetReferences[] pSetRefs = m_PLState.GetPSetFromToolWindowNode(QualAppSettingsMethod.ParamKeyMassCalculatorInfoAndResults);
                            if (pSetRefs.Length > 0)
                            {
                                m_massCalculatorWrapper.IUIToolDisplay.ParameterSets = pSetRefs;
                            }
                        }
                        catch (Exception e) 
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);

                            if (!initializingProgram)
                            {
                                DisplayUserMessage.Show(e);
                            }
                            return;
                        }
                    }

                    m_PLMgrUtilities.SetTitleOnWindowPane(m_massCalculatorWrapper);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        #endregion

        #region StatusBarMenuItem_Show
        /// <summary>
        /// Only the `show` flag is read. `true` makes the status bar visible and `false` does
        /// nothing here, since hiding goes through `StatusBarMenuItem_Close`. The other three flags
        /// are not used.
        /// </summary>
        private void StatusBarMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                if (show) 
                {
                    m_statusBar.Visible = true;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
        }
        #endregion

        #region StatusBarMenuItem_Close
        /// <summary>
        /// The wrapper argument is not used; the call forwards to the two-argument form.
        /// </summary>
        private void StatusBarMenuItem_Close(bool close, bool saveProperties, IUIWrapper wrapper )
        {
            StatusBarMenuItem_Close(close, saveProperties);
        }

        /// <summary>
        /// `close` set to true hides the status bar; `saveProperties` is not read.
        /// </summary>
        private void StatusBarMenuItem_Close(bool close, bool saveProperties)
        {
            try
            {
                if (close)
                {
                    m_statusBar.Visible = false;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
        }
        #endregion

        #region SequenceEditorMenuItem_Show
        /// <summary>
        /// Same create-then-configure sequence as the other tool windows. The sequence editor also
        /// subscribes to delete, selected-sequence-definition and link-dialog events. Property
        /// loading is split around the fill: saved state first, then `FillNewControl`, then
        /// `LoadInMemoryProperties`, so the in-memory properties are applied to a control that
        /// already has its content.
        /// </summary>
        private void SequenceEditorMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool fillNewControl = loadData;

                if (show)
                {
                    m_PLMgrUtilities.AdjustOurPane(m_sequenceEditorWrapper, show, activate);

                    if (m_sequenceEditorWrapper.Create(m_helpProvider))
                    {
                        // These four subscriptions happen only when `Create` reports a new
                        // control, alongside forcing `setProperties` and `fillNewControl`.
                        m_sequenceEditorWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        m_sequenceEditorWrapper.IUIUpdateDisplay.DeleteEvent += m_delegateDeleteEvent;
                        m_sequenceEditorWrapper.IUISequenceDisplay.ChangeSelectedSequenceDefintionEvent += m_delegateSelectedSequenceDefintionChangedEvent;
                        m_sequenceEditorWrapper.IUISequenceDisplay.ShowLinkDialogEvent += m_delegateShowLinksDialogEvent;

                        setProperties = true;
                        fillNewControl = true;
                    }
                }

                if (m_sequenceEditorWrapper.Exists)
                {
                    if (setProperties)
                    {
                        m_sequenceEditorWrapper.LoadProperties(m_PLState);
                    }

                    // True when the caller passed `loadData` or the control was just created. For
                    // example, `show` true and `loadData` false on an existing editor skips the
                    // fill, while the same call that creates the editor fills it.
                    if (fillNewControl)
                    {
                        m_sequenceEditorWrapper.FillNewControl();
                    }

                    // Runs after `FillNewControl` in the same call and under the same
                    // `setProperties` condition as the earlier load.
                    if (setProperties)
                    {
                        m_sequenceEditorWrapper.LoadInMemoryProperties();
                    }

                    m_PLMgrUtilities.SetTitleOnWindowPane(m_sequenceEditorWrapper);
                }                
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        #endregion

        #region SequenceViewerMenuItem_Show
        /// <summary>
        /// Mirrors the sequence editor's sequence, but subscribes to the single and multiple
        /// highlight-change events instead of the sequence-definition and link events. The same
        /// order applies: saved properties, fill, then in-memory properties.
        /// </summary>
        private void SequenceViewerMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool fillNewControl = loadData;

                if (show)
                {
                    m_PLMgrUtilities.AdjustOurPane(m_sequenceViewerWrapper, show, activate);

                    if (m_sequenceViewerWrapper.Create(m_helpProvider))
                    {
                        m_sequenceViewerWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        m_sequenceViewerWrapper.IUIUpdateDisplay.DeleteEvent += m_delegateDeleteEvent;
                        m_sequenceViewerWrapper.IUIUpdateDisplay.ChangeHighlightEvent += m_delegateChangeHighlightEvent;
                        m_sequenceViewerWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent += m_delegateChangeHighlightManyEvent;

                        setProperties = true;
                        fillNewControl = true;
                    }
                }

                if (m_sequenceViewerWrapper.Exists)
                {
                    if (setProperties)
                    {
                        m_sequenceViewerWrapper.LoadProperties(m_PLState);
                    }

                    if (fillNewControl)
                    {
                        m_sequenceViewerWrapper.FillNewControl();
                    }

                    if (setProperties)
                    {
                        m_sequenceViewerWrapper.LoadInMemoryProperties();
                    }

                    m_PLMgrUtilities.SetTitleOnWindowPane(m_sequenceViewerWrapper);
                }                
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        #endregion

        #region OtherViewerMenuItem_Show
        /// <summary>
        /// Unlike the other viewers, this one loads no properties and fills nothing. It only
        /// positions the pane, attaches the context-menu and delete handlers on creation, and sets
        /// the title when the wrapper exists.
        /// </summary>
        private void OtherViewerMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                if (show)
                {
                    m_PLMgrUtilities.AdjustOurPane(m_otherViewerWrapper, show, activate);

                    if (m_otherViewerWrapper.Create(m_helpProvider))
                    {
                        m_otherViewerWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        m_otherViewerWrapper.IUIUpdateDisplay.DeleteEvent += m_delegateDeleteEvent;

                        setProperties = true;
                    }
                }

                if (m_otherViewerWrapper.Exists)
                {
                    m_PLMgrUtilities.SetTitleOnWindowPane(m_otherViewerWrapper);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        #endregion

        #region DigestTableMenuItem_Show
        /// <summary>
        /// The digest list's content depends on the sequence editor. It is filled and given the
        /// editor's current sequence only when the editor exists and exposes a sequence display;
        /// otherwise the list is reset through an empty key.
        /// </summary>
        void DigestTableMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool fillNewControl = loadData;

                if (show)
                {
                    m_PLMgrUtilities.AdjustOurPane(m_digestListWrapper, show, activate);

                    if (m_digestListWrapper.Create(m_helpProvider))
                    {
                        m_digestListWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        m_digestListWrapper.IUIUpdateDisplay.DeleteEvent += m_delegateDeleteEvent;

                        setProperties = true;
                        fillNewControl = true;
                    }
                }

                if (m_digestListWrapper.Exists)
                {
                    if (setProperties)
                    {
                        m_digestListWrapper.LoadProperties(m_PLState);
                    }

                    if (fillNewControl)
                    {
                        // Both checks are needed: the editor must exist and its sequence display
                        // must be non-null before `CurrentSequence` can be read.
                        if ( m_sequenceEditorWrapper.Exists &&  m_sequenceEditorWrapper.IUISequenceDisplay != null)
                        {
                            m_digestListWrapper.FillNewControl();
                            UpdateDigestListSequence(m_sequenceEditorWrapper.IUISequenceDisplay.CurrentSequence);
                        }
                        else
                        {
                            // An empty key makes `UpdateDigestListSequence` reset the display
                            // instead of setting a sequence; `FillNewControl` is not called on
                            // this branch.
                            UpdateDigestListSequence(string.Empty);
                        }
                    }
                    m_PLMgrUtilities.SetTitleOnWindowPane(m_digestListWrapper);
                }                
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        #endregion

        #region DigestCurrentSequenceMenuItem_Clicked
        /// <summary>
        /// Opens the sequence editor first if its pane is not open, with data loading on and saved
        /// properties not forced. This ordering matters: `DigestTableMenuItem_Show` reads the
        /// editor's current sequence, and without an editor the digest list would be reset to
        /// empty. The digest table is then shown with every flag true, so it is reloaded and
        /// refilled.
        /// </summary>
        private void DigestCurrentSequenceMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            if (!m_PLMgrUtilities.IsOurPaneOpen(m_sequenceEditorWrapper))
            {
                SequenceEditorMenuItem_Show(true, true, true, false);
            }
            
            DigestTableMenuItem_Show(true, true, true, true);
        }
        #endregion

        #region UpdateDigestListSequence
        /// <summary>
        /// A non-empty `usageKey` becomes the table's current sequence and an empty one resets the
        /// display. The key must not be null, because its `Length` is read. Nothing happens, not
        /// even a title update, unless the digest wrapper exists and exposes a sequence table
        /// display.
        /// </summary>
        void UpdateDigestListSequence(string usageKey)
        {
            if (m_digestListWrapper.Exists && m_digestListWrapper.IUISequenceTableDisplay != null )
            {
                if (usageKey.Length > 0)
                {
                    m_digestListWrapper.IUISequenceTableDisplay.CurrentSequence = usageKey;
                }
                else
                {
                    m_digestListWrapper.IUIUpdateDisplay.Reset();
                }
                m_PLMgrUtilities.SetTitleOnWindowPane(m_digestListWrapper);
            }
        }
        #endregion

        #region SequenceMatchTableMenuItem_Show
        /// <summary>
        /// Shows the table held in `m_obsoleteTableWrapper`. Besides the shared context-menu and
        /// delete handlers, a new control subscribes to the selected-formula-change event.
        /// </summary>
        void SequenceMatchTableMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool fillNewControl = loadData;

                if (show)
                {
                    m_PLMgrUtilities.AdjustOurPane(m_obsoleteTableWrapper, show, activate);

                    if (m_obsoleteTableWrapper.Create(m_helpProvider))
                    {
                        m_obsoleteTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        m_obsoleteTableWrapper.IUIUpdateDisplay.DeleteEvent += m_delegateDeleteEvent;

                        m_obsoleteTableWrapper.IUIFormulaResultsDisplay.ChangeSelectedFormulaEvent += m_delegateSelectedFormulaChangedEvent;

                        setProperties = true;
                        fillNewControl = true;
                    }
                }

                if (m_obsoleteTableWrapper.Exists)
                {
                    if (setProperties)
                    {
                        m_obsoleteTableWrapper.LoadProperties(m_PLState);
                    }

                    if (fillNewControl)
                    {
                        // The action item list is cleared before `ProcessSiblingComponents` is
                        // called with this wrapper, so whatever that call adds starts from an
                        // empty list.
                        m_obsoleteTableWrapper.ClearActionItemList();
                        ProcessSiblingComponents(false, false, m_obsoleteTableWrapper, null);
                    }

                    m_PLMgrUtilities.SetTitleOnWindowPane(m_obsoleteTableWrapper);
                }                
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        #endregion

        #region SetSpectraAnnotationMode
        /// <summary>
        /// The precursor symbol key is always included, and the isotope-abundance key is added only
        /// when `showIsotopePattern` is true. For example, true gives two visible keys and false
        /// gives one. Nothing is applied if the wrapper does not exist.
        /// </summary>
        void SetSpectraAnnotationMode(IUIWrapper wrapper, bool showIsotopePattern)
        {
            List<string> annotateSymbols = new List<string> { PlotPreferences.KeyPlotSymbol_Precursors };
            if (showIsotopePattern)
            {
                annotateSymbols.Add(PlotPreferences.KeyPlotSymbol_IsotopeAbundance);
            }
            
            if (wrapper.Exists)
            {
                wrapper.IQualPlotControlBase.SetVisibleSymbolKeys(annotateSymbols);
            }
        }

        /// <summary>
        /// Replaces the visible symbol keys with a list holding only the precursor key, and does so
        /// only when the wrapper exists.
        /// </summary>
        void SetChromAnnotationMode(IUIWrapper wrapper)
        {
            if (wrapper.Exists)
            {
                // This AnnotationMode should only let this one Symbol show at a time.
                wrapper.IQualPlotControlBase.SetVisibleSymbolKeys(new string[] { PlotPreferences.KeyPlotSymbol_Precursors }.ToList());
            }
        }
        #endregion

        #region PrintWindowMenu_Click
        /// <summary>
        /// Resolves the clicked tool's key and menu tag, then dispatches on the key. The tag is
        /// dereferenced right away, so it must be non-null. Keys not listed in the switch do
        /// nothing.
        /// </summary>
        void PrintWindowMenu_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                string key;
                IUIMenuTag tag;
                // Both values come back through out parameters: `key` drives the switch and `tag`
                // supplies the UI component id passed to the print methods.
                FindKeyAndTagFromToolClickEventArgs(e, out key, out tag);

                QualAppUIComponents uiComponent = tag.QualAppUIComponents;
                switch (key)
                {
                    // Chrom & Spectra Window Print buttons
                    case QualAppUICompKeys.spectraToolbar:
                    case QualAppUICompKeys.chromToolbar:
                    case QualAppUICompKeys.viewToolbar:
                    case QualAppUICompKeys.uvToolbar:
                    case QualAppUICompKeys.deconToolbar:
                    case QualAppUICompKeys.deconMirrorToolbar:
                    // Toolbar buttons pass `false`, so the plot is printed with its stored
                    // settings and no dialog.
                    case QualAppUICompKeys.differenceToolbar:        WindowPrint_Plot(key, uiComponent, e.Tool.ToolTipTextResolved, false);  break;

                    // Other Plot Window Print buttons
                    case QualAppUICompKeys.ChromResultsPopupMenu:
                    case QualAppUICompKeys.SpectrumViewMenuTool:
                    case QualAppUICompKeys.SpectrumResultsPopupMenuTool:
                    case QualAppUICompKeys.UVResultsPopupMenuTool:
                    case QualAppUICompKeys.DifferenceResultsPopupMenuTool:
                    // Popup-menu entries pass `true`, so a settings dialog is shown before
                    // printing.
                    case QualAppUICompKeys.DeconMirrorPopupMenuTool:   WindowPrint_Plot(key, uiComponent, e.Tool.ToolTipTextResolved, true);   break;

                    // Most Table Window Print buttons
                    case QualAppUICompKeys.CompoundListPopupMenuTool:
                    case QualAppUICompKeys.IntegrationListHeaderPopupMenu:
                    case QualAppUICompKeys.IntegrationListPopupMenuTool:
                    case QualAppUICompKeys.PeakListPopupMenuTool:
                    case QualAppUICompKeys.SampleInfoHeaderPopupMenuTool:
                    case QualAppUICompKeys.SampleInfoPopupMenuTool:
                    // Table keys go to `WindowPrint_Table` with only the key and component id; no
                    // tooltip or dialog flag is passed.
                    case QualAppUICompKeys.MSActualsPopupMenuTool:        WindowPrint_Table(key, uiComponent);          break;

                    // Sequence Window Print buttons
                    case QualAppUICompKeys.SequenceEditorPopupMenuTool:
                    // Both sequence popups share one handler, which chooses the editor or viewer
                    // from the component id.
                    case QualAppUICompKeys.SequenceViewerPopupMenuTool: WindowPrint_Sequence(key, uiComponent);          break;

                    // Others
                    case QualAppUICompKeys.StructurePopupMenuTool:      WindowPrint_Structure(key, uiComponent);          break;
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exp.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        #endregion

        #region WindowPrint_Plot
        /// <summary>
        /// Reads the plot report options node and the plot report settings inside it, then picks
        /// the window to print from `menuKey`. Each window's overlay flag comes from the current
        /// window layout. A result of Cancel, whether from a missing window or an unknown key,
        /// stops before any dialog or command.
        /// </summary>
        void WindowPrint_Plot(string menuKey, QualAppUIComponents tag, string tooltip, bool showDialogBox)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                IDataItem pset = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyPlotWindowReportOptions);
                // This settings object is modified in place by the fill methods below, and the
                // same node's settings item is what the dialog edits or what supplies the
                // parameter sets.
                IPSetPlotReportSettings plotReportPSet = PLMgrUtilities.PullOutPSetPlotReport(pset, QualAppSettingsMethod.ParamKeyASPlotReportSettings);

                IUIWrapper wrapper = null;
                DialogResult result = DialogResult.OK;

                switch (menuKey)
                {
                    #region Chromatogram
                    case QualAppUICompKeys.ChromResultsPopupMenu:
                    case QualAppUICompKeys.chromToolbar:
                        wrapper = m_chromResultsWrapper;
                        result = FillInPSetPlotReportSettings(plotReportPSet, wrapper, ReportContents.Chromatogram, m_PLState.PSetPresentationLayer.QualWindowLayout.ChromOverlaid);
                        break;
                    #endregion

                    #region Spectra View
                    case QualAppUICompKeys.SpectrumViewMenuTool:
                    case QualAppUICompKeys.viewToolbar:
                        wrapper = m_msPreviewWrapper;
                        result = FillInPSetPlotReportSettings(plotReportPSet, wrapper, ReportContents.SpectrumView, m_PLState.PSetPresentationLayer.QualWindowLayout.ViewOverlaid);
                        break;
                    #endregion

                    #region Spectra Results
                    case QualAppUICompKeys.SpectrumResultsPopupMenuTool:
                    case QualAppUICompKeys.spectraToolbar:
                        wrapper = m_msResultsWrapper;
                        result = FillInPSetPlotReportSettings(plotReportPSet, wrapper, ReportContents.SpectrumResults, m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraOverlaid);
                        break;
                    #endregion

                    #region UV & Decon
                    case QualAppUICompKeys.UVResultsPopupMenuTool:
                    case QualAppUICompKeys.uvToolbar:
                    case QualAppUICompKeys.deconToolbar:
                        // The UV and deconvolution toolbars share this case, so the component id
                        // in `tag` decides which of the two windows is printed.
                        if (tag == m_uvResultsWrapper.Id)
                        {
                            wrapper = m_uvResultsWrapper;
                            result = FillInPSetPlotReportSettings(plotReportPSet, wrapper, ReportContents.UVChromatogram, m_PLState.PSetPresentationLayer.QualWindowLayout.UVOverlaid);
                        }
                        else if (tag == m_deconvolutionResultsWrapper.Id)
                        {
                            wrapper = m_deconvolutionResultsWrapper;
                            result = FillInPSetPlotReportSettings(plotReportPSet, wrapper, ReportContents.DeconvolutionChromatogram, m_PLState.PSetPresentationLayer.QualWindowLayout.DeconOverlaid);
                        }
                        break;
                    #endregion

                    #region Decon & Sequence Mirror
                    case QualAppUICompKeys.DeconMirrorPopupMenuTool:
                    case QualAppUICompKeys.deconMirrorToolbar:
                        wrapper = m_deconvolutionMirrorWrapper;
                        // The mirror plot uses its own fill method, which ignores the layout's
                        // overlay flags.
                        result = FillInPSetMirrorPlotReportSettings(plotReportPSet);
                        break;
                    #endregion

                    // Any other key cancels, so nothing further is done.
                    default: result = DialogResult.Cancel; break;
                }

                if (result != DialogResult.Cancel)
                {
                    // Cleared before the dialog and the command so the print does not run as a
                    // blocking call.
                    plotReportPSet.UseBlockingCall = false;

                    PSetReferences[] paramSets = null;
                    // With a dialog, the parameter sets are read from it after it closes and only
                    // OK continues. Without one, `result` keeps its OK value from the fill step
                    // and the settings item's stored sets are used as they are.
                    if (showDialogBox)
                    {
                        UIHostDialog dlg = new UIHostDialog(pset.DataObj as ISettingsEditorItem, m_helpProvider.HelpNamespace);
                        dlg.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
                        SetRightClickMenu(dlg);
                        dlg.ShowInTaskbar = false;

                        result = dlg.ShowDialog();
                        paramSets = dlg.ParameterSets;
                    }
                    else
                    {
                        paramSets = (pset.DataObj as ISettingsEditorItem).PSets;
                    }

                    if (result == DialogResult.OK)
                    {
                        // Changed parameter sets are saved before the command is built, so the
                        // print sees the edited settings.
                        SaveChangedPSets(paramSets);

                        CmdPrintPlotWindowReport cmd = new CmdPrintPlotWindowReport(m_AppManager);
                        // The description is the tooltip and window title joined by a space; for
                        // example "Print" and "Chromatogram Results" give "Print Chromatogram
                        // Results".
                        cmd.Description = string.Format(CultureInfo.CurrentUICulture, "{0} {1}", tooltip, wrapper.Title);

                        // Sent asynchronously, so this method returns without waiting for printing
                        // to finish.
                        SendAsyncToAppLayer(cmd);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Writes the report contents and overlay flag into the settings, then returns Cancel if
        /// the window does not exist. When overlaid, only the top plot is printed; otherwise all
        /// visible plots are. For example, visible plots {0, 2, 3} with top plot 3 give {3} when
        /// overlaid and {0, 2, 3} when not.
        /// </summary>
        DialogResult FillInPSetPlotReportSettings(IPSetPlotReportSettings plotReportPSet, IUIWrapper wrapper, ReportContents reportContents, bool showOverlayedSignals)
        {
            DialogResult result = DialogResult.OK;

            plotReportPSet.SelectedContents = reportContents;
            plotReportPSet.ShowOverlayedSignals = showOverlayedSignals;

            if (!wrapper.Exists) 
            { 
                result = DialogResult.Cancel; 
            }
            else if (plotReportPSet.ShowOverlayedSignals)
            {
                plotReportPSet.VisibleDataItems = new int[] { wrapper.IUIGraphicsDisplay.TopPlot };
            }
            else
            {
                plotReportPSet.VisibleDataItems = wrapper.IUIGraphicsDisplay.VisiblePlots;
            }

            // The window's current zoom ranges are refreshed before the result is returned.
            UpdateCurrentZoomRanges(wrapper);
            return result;
        }

        /// <summary>
        /// The mirror report is always overlaid, combines results, and uses the deconvolution
        /// mirror contents. The result is Cancel only when the mirror window does not exist.
        /// </summary>
        DialogResult FillInPSetMirrorPlotReportSettings(IPSetPlotReportSettings plotReportPSet)
        {
            DialogResult result = DialogResult.OK;

            plotReportPSet.ShowOverlayedSignals = true;
            plotReportPSet.ResultsToInclude = ContentToInclude.Combine;
            plotReportPSet.SelectedContents = ReportContents.DeconvolutionMirror;
            if (!m_deconvolutionMirrorWrapper.Exists)
            {
                result = DialogResult.Cancel;
            }

            plotReportPSet.VisibleDataItems = m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.VisiblePlots;
            UpdateCurrentZoomRanges(m_deconvolutionMirrorWrapper);
            return result;
        }
        #endregion

        #region WindowPrint_Sequence
        /// <summary>
        /// Prints the sequence editor or viewer using the table window report options. The editor
        /// is chosen when the tag matches its id and it exists; otherwise the viewer is chosen
        /// under the same conditions, and anything else cancels without a dialog. Unlike plot
        /// printing, the dialog is always shown and only OK continues.
        /// </summary>
        void WindowPrint_Sequence(string menuKey, QualAppUIComponents tag)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                IDataItem pset = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyTableWindowReportOptions);
                IPSetReportCommand printSetting = PLMgrUtilities.PullOutPSetReportCommand(pset, QualAppSettingsMethod.ParamKeyASWindowPrintReportCommand);

                IUIWrapper wrapper = null;
                DialogResult result = DialogResult.OK;
                bool FindMatches = false;

                // Both the id match and `Exists` are required; an id that matches a closed window
                // falls through to the next test or to Cancel.
                if (tag == m_sequenceEditorWrapper.Id && m_sequenceEditorWrapper.Exists)
                {
                    wrapper = m_sequenceEditorWrapper;
                }
                else if (tag == m_sequenceViewerWrapper.Id && m_sequenceViewerWrapper.Exists)
                {
                    wrapper = m_sequenceViewerWrapper;
                }
                else
                {
                    result = DialogResult.Cancel;
                }
                
                if (result != DialogResult.Cancel)
                {
                    printSetting.UseBlockingCall = false;

                    UIHostDialog dlg = new UIHostDialog(pset.DataObj as ISettingsEditorItem, m_helpProvider.HelpNamespace);
                    dlg.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
                    SetRightClickMenu(dlg);
                    dlg.ShowInTaskbar = false;

                    result = dlg.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        // Saved before the report command is read back from `m_AppManager`, so it
                        // holds the values just edited in the dialog.
                        SaveChangedPSets(dlg.ParameterSets);

                        IPSetReportCommand printSettingTable = m_AppManager[QualAppSettingsMethod.ParamKeyASWindowPrintReportCommand] as IPSetReportCommand;
                        StringBuilder tableTitle = new StringBuilder();

                        // The title starts as the docked pane's caption. With `FindMatches` left
                        // false in this method, the data-source suffix below is not added.
                        tableTitle.Append(ultraDockManager1.PaneFromControl(wrapper.Panel).Text);
                        if (FindMatches && wrapper.IUIBoundTableDisplay != null)
                        {
                            IDataItem dnode = m_PLState.GetThisNode(wrapper.IUIBoundTableDisplay.DataItem.DataSourceID);
                            if (dnode != null)
                            {
                                tableTitle.Append(string.Format(CultureInfo.CurrentUICulture, " ({0})", dnode.DisplayPreferences.Description));
                            }
                        }
                        printSettingTable.TableTitle = tableTitle.ToString();

                        // The spectral peak limit stays enabled only when the selected contents
                        // are the filtered sample info; every other content type has it switched
                        // off.
                        if (printSettingTable.SelectedContents != ReportContents.FilteredSampleInfo)
                        {
                            printSettingTable.EnableSpectralPeakLimit = false;
                        }

                        object tableReportOptions = m_AppManager[QualAppSettingsMethod.ParamKeyTableReportOptions];
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        #endregion
    }
}
