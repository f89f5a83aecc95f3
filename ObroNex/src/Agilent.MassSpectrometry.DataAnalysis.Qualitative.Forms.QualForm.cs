/*
 * Dispatches clicks from the tree view, settings editor, recalibration, calculator and
 * results-table toolbars to the form's menu-item handlers, and re-syncs enabled, checked and
 * caption states across the form's toolbars after action items run. Every ToolClick handler first
 * calls FlushUserDataFromEditors with the event, then switches on the clicked tool's Key string,
 * and a key with no case does nothing beyond that flush. The click handlers trace any exception
 * through traceSwitch and show it with DisplayUserMessage, so a failing command is reported rather
 * than propagated. The state refresh instead traces and rethrows. Every tool key written here must
 * match the key defined on its toolbar manager exactly.
 */
using System.Diagnostics;
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using ctrl = Agilent.MassSpectrometry.DataAnalysis.Controls;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Shared;

using Infragistics.Win.UltraWinTabs;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Service;

using db = Agilent.MassSpectrometry.DataAnalysis.DbSearchUI;
using bconfirm = Agilent.MassSpectrometry.DataAnalysis.BioconfirmUI;
using cfig = Agilent.MassSpectrometry.DataAnalysis.CombineIdentificationUI;

using Agilent.MassSpectrometry.DataAnalysis.QualWizardEngine;
using Agilent.MassSpectrometry.DataAnalysis.QualWizards;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : System.Windows.Forms.Form
    {
        #region Methods

        /// <summary>
        /// Switches the tree between its two organizations by passing the matching DataView value
        /// to AnalysisCentricToolbarItem_Click; the state refresh further down then enables only
        /// the button for the organization not currently shown.
        /// </summary>
        private void treeviewToolbarMgr_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // The flush runs before the key is examined, so even a click on a tool with no
                // case here still flushes editor data.
                this.FlushUserDataFromEditors(e);

                // C# string switches compare ordinally and case-sensitively, so a key renamed or
                // re-cased in the toolbar definition falls through to default without any error.
                switch (e.Tool.Key)
                {
                    case "Data Organization Tree":
                        {
                            AnalysisCentricToolbarItem_Click(sender, DataView.TopLevelData);
                            break;
                        }
                    // Both tree buttons go through the same handler; only the DataView value
                    // differs, TopLevelAnalyses here against TopLevelData above.
                    case "Analysis Organization Tree":
                        {
                            AnalysisCentricToolbarItem_Click(sender, DataView.TopLevelAnalyses);
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                // The trace line is written only when the switch's level includes errors, but the
                // user message is shown in every case.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
        }

        /// <summary>
        /// Flushes editor data for any click on this toolbar and reports failures the same way as
        /// the other handlers.
        /// </summary>
        private void methodExplorerToolbarMgr_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.FlushUserDataFromEditors(e);

                switch (e.Tool.Key)
                {
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
        }
        /// <summary>
        /// Maps the settings editor's buttons onto existing form commands: opening reuses the
        /// method-open menu handler, while save, run and reset all go through
        /// SettingsMenuItem_Click with a ParamControlButtons value choosing the action.
        /// </summary>
        private void settingsEditorToolbarMgr_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.FlushUserDataFromEditors(e);

                switch (e.Tool.Key)
                {
                    case "Open Settings - Settings":
                        {
                            // The ToolClickEventArgs is passed on as the event argument, so the
                            // menu handler receives the toolbar's own event data.
                            this.MethodOpenMenuItem_Click(sender, e); break;
                        }
                    case "Save Settings - Settings":
                        {
                            this.SettingsMenuItem_Click(sender, e, ParamControlButtons.Save); break;
                        }
                    case "Run Operations Settings - Settings":
                        {
                            this.SettingsMenuItem_Click(sender, e, ParamControlButtons.RunOperations); break;
                        }
                    case "Reset Settings - Settings":
                        {
                            this.SettingsMenuItem_Click(sender, e, ParamControlButtons.Reset); break;
                        }
                    // Undo and redo share the main menu's handlers; the state refresh fills this
                    // toolbar's undo and redo containers and the main toolbar's from the same
                    // m_AppManager description lists, so both show one history.
                    case "Undo Container Settings - Settings":
                        {
                            UndoMenuItem_Click(sender, e); break;
                        }
                    case "Redo Container Settings - Settings":
                        {
                            RedoMenuItem_Click(sender, e); break;
                        }
                    // Tools with no case of their own are routed by the menu that holds them: an
                    // item inside the "Method Items Popup Settings - Settings" popup reaches
                    // SettingsPopupMenuItems_Click, while a tool with no owning menu, or in any
                    // other menu, does nothing.
                    default:
                        {
                            // OwningMenu is null for a tool not placed in a menu, so it is checked
                            // before its Key is read.
                            if (e.Tool.OwningMenu != null)
                            {
                                string key = e.Tool.OwningMenu.Key;

                                switch (key)
                                {
                                    case "Method Items Popup Settings - Settings":
                                        {
                                            this.SettingsPopupMenuItems_Click(sender, e); break;
                                        }
                                }
                            }

                            break;
                        }
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
        }

        /// <summary>
        /// Each recalibration key maps one to one to a menu handler, which receives the original
        /// sender and event arguments unchanged.
        /// </summary>
        private void recalibrationToolbarMgr_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.FlushUserDataFromEditors(e);

                switch (e.Tool.Key)
                {
                    case "CalcApply":
                        {
                            // Calculate-and-apply and apply-only are separate handlers; the key
                            // alone decides which one runs.
                            this.CalcApplyRecalibrationMenuItem_Click(sender, e);
                            break;
                        }
                    case "Apply":
                        {
                            this.ApplyRecalibrationMenuItem_Click(sender, e);
                            break;
                        }
                    case "Save To Spectra":
                        {
                            this.SaveRecalibrationToSpectraMenuItem_Click(sender, e);
                            break;
                        }
                    case "Save To Analysis":
                        {
                            this.SaveRecalibrationToAnalysisMenuItem_Click(sender, e);
                            break;
                        }
                    // The key carries a " - Recalib" suffix, unlike the other recalibration keys,
                    // and must be matched with that suffix.
                    case "Clear Calibration - Recalib":
                        {
                            this.RecalibrateClearMenuItem_Click(sender, e);
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
        }

        /// <summary>
        /// The mass calculator toolbar has one command; a click on any other of its tools only
        /// flushes editor data.
        /// </summary>
        private void massCalculatorToolbarMgr_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.FlushUserDataFromEditors(e);

                switch (e.Tool.Key)
                {
                    case "Run - MassCalc":
                        {
                            this.CalculateMassesMenuItem_Click(sender, e);
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
        }

        /// <summary>
        /// Same shape as the mass calculator handler: the single run key starts the formula
        /// calculation, and every other key only flushes.
        /// </summary>
        private void formulaCalculatorToolbarMgr_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.FlushUserDataFromEditors(e);

                switch (e.Tool.Key)
                {
                    case "Run - FormulaCalc":
                        {
                            this.CalculateFormulasMenuItem_Click(sender, e);
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
        }

        /// <summary>
        /// The three table handlers share one set of column commands and differ only in the table
        /// wrapper passed and the suffix on each key, here " - Spectrum Id"; a column command added
        /// to one table needs its own suffixed case in each handler that should offer it.
        /// </summary>
        private void spectrumIdToolbarMgr_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.FlushUserDataFromEditors(e);

                bool checkedState = GetToolState(e.Tool);
                checkedState = !checkedState;

                switch (e.Tool.Key)
                {
                    case "Auto Show Columns - Spectrum Id":
                        {
                            // The wrapper field passed selects which results table the command
                            // works on, here the spectrum identification table.
                            this.AutoShowColumnsMenuItem_Click(sender, e, this.m_spectrumIdTableWrapper);
                            break;
                        }
                    case "Hide Empty Columns - Spectrum Id":
                        {
                            this.HideEmptyColumnsMenuItem_Clicked(sender, e, this.m_spectrumIdTableWrapper);
                            break;
                        }
                    case "Show MFG Columns - Spectrum Id":
                        {
                            // Show and hide for a column group are one call differing only in the
                            // final flag: true shows the group's columns, false hides them, and
                            // the ColumnsGroup value picks MFG, DB, Library or Sequence.
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_spectrumIdTableWrapper, ColumnsGroup.MFG, true);
                            break;
                        }
                    case "Hide MFG Columns - Spectrum Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_spectrumIdTableWrapper, ColumnsGroup.MFG, false);
                            break;
                        }
                    case "Show DB Columns - Spectrum Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_spectrumIdTableWrapper, ColumnsGroup.DB, true);
                            break;
                        }
                    case "Hide DB Columns - Spectrum Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_spectrumIdTableWrapper, ColumnsGroup.DB, false);
                            break;
                        }
                    case "Show Lib Columns - Spectrum Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_spectrumIdTableWrapper, ColumnsGroup.Library, true);
                            break;
                        }
                    case "Hide Lib Columns - Spectrum Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_spectrumIdTableWrapper, ColumnsGroup.Library, false);
                            break;
                        }
                    case "Show Seq Columns - Spectrum Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_spectrumIdTableWrapper, ColumnsGroup.Sequence, true);
                            break;
                        }
                    case "Hide Seq Columns - Spectrum Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_spectrumIdTableWrapper, ColumnsGroup.Sequence, false);
                            break;
                        }
                    case "Auto Size Columns - Spectrum Id":
                        {
                            // Auto-size takes the same wrapper as the other column commands, so it
                            // acts on the spectrum identification table only.
                            this.AutoSizeAllColumnsMenuItem_Click(sender, e, this.m_spectrumIdTableWrapper);
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
        }
        /// <summary>
        /// Same column commands as the spectrum table handler, acting on
        /// m_combinedCompoundTableWrapper with keys ending in " - Combined Compound", plus two
        /// compound navigation commands.
        /// </summary>
        private void compoundTableToolbarMgr_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.FlushUserDataFromEditors(e);

                bool checkedState = GetToolState(e.Tool);
                checkedState = !checkedState;

                switch (e.Tool.Key)
                {
                    case "Auto Show Columns - Combined Compound":
                        {
                            this.AutoShowColumnsMenuItem_Click(sender, e, this.m_combinedCompoundTableWrapper);
                            break;
                        }
                    case "Hide Empty Columns - Combined Compound":
                        {
                            this.HideEmptyColumnsMenuItem_Clicked(sender, e, this.m_combinedCompoundTableWrapper);
                            break;
                        }
                    case "Show MFG Columns - Combined Compound":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_combinedCompoundTableWrapper, ColumnsGroup.MFG, true);
                            break;
                        }
                    case "Hide MFG Columns - Combined Compound":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_combinedCompoundTableWrapper, ColumnsGroup.MFG, false);
                            break;
                        }
                    case "Show DB Columns - Combined Compound":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_combinedCompoundTableWrapper, ColumnsGroup.DB, true);
                            break;
                        }
                    case "Hide DB Columns - Combined Compound":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_combinedCompoundTableWrapper, ColumnsGroup.DB, false);
                            break;
                        }
                    case "Show Lib Columns - Combined Compound":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_combinedCompoundTableWrapper, ColumnsGroup.Library, true);
                            break;
                        }
                    case "Hide Lib Columns - Combined Compound":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_combinedCompoundTableWrapper, ColumnsGroup.Library, false);
                            break;
                        }
                    case "Show Seq Columns - Combined Compound":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_combinedCompoundTableWrapper, ColumnsGroup.Sequence, true);
                            break;
                        }
                    case "Hide Seq Columns - Combined Compound":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_combinedCompoundTableWrapper, ColumnsGroup.Sequence, false);
                            break;
                        }
                    // The wrapper passed must stay the combined compound one; passing another
                    // field would size a different table from the one whose toolbar was clicked.
                    case "Auto Size Columns - Combined Compound":
                        {
                            this.AutoSizeAllColumnsMenuItem_Click(sender, e, this.m_combinedCompoundTableWrapper);
                            break;
                        }
                    // Previous and next compound take no table wrapper, unlike the column commands
                    // above them.
                    case "Previous Compound - Combined Compound":
                        {
                            this.PreviousCpdMenuItem_Click(sender, e);
                            break;
                        }
                    case "Next Compound - Combined Compound":
                        {
                            this.NextCpdMenuItem_Click(sender, e);
                            break;
                        }

                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }

        }
        /// <summary>
        /// The column commands once more, acting on m_compoundIdTableWrapper; keys end in " -
        /// Compound Id" and there are no navigation commands here.
        /// </summary>
        private void compoundIdToolbarMgr_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.FlushUserDataFromEditors(e);

                bool checkedState = GetToolState(e.Tool);
                checkedState = !checkedState;

                switch (e.Tool.Key)
                {
                    // A key from another table's toolbar, such as "Auto Show Columns - Spectrum
                    // Id", matches no case here and is ignored, because each key's suffix ties it
                    // to one table.
                    case "Auto Show Columns - Compound Id":
                        {
                            this.AutoShowColumnsMenuItem_Click(sender, e, this.m_compoundIdTableWrapper);
                            break;
                        }
                    case "Hide Empty Columns - Compound Id":
                        {
                            this.HideEmptyColumnsMenuItem_Clicked(sender, e, this.m_compoundIdTableWrapper);
                            break;
                        }
                    case "Show MFG Columns - Compound Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_compoundIdTableWrapper, ColumnsGroup.MFG, true);
                            break;
                        }
                    case "Hide MFG Columns - Compound Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_compoundIdTableWrapper, ColumnsGroup.MFG, false);
                            break;
                        }
                    case "Show DB Columns - Compound Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_compoundIdTableWrapper, ColumnsGroup.DB, true);
                            break;
                        }
                    case "Hide DB Columns - Compound Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_compoundIdTableWrapper, ColumnsGroup.DB, false);
                            break;
                        }
                    case "Show Lib Columns - Compound Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_compoundIdTableWrapper, ColumnsGroup.Library, true);
                            break;
                        }
                    case "Hide Lib Columns - Compound Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_compoundIdTableWrapper, ColumnsGroup.Library, false);
                            break;
                        }
                    case "Show Seq Columns - Compound Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_compoundIdTableWrapper, ColumnsGroup.Sequence, true);
                            break;
                        }
                    case "Hide Seq Columns - Compound Id":
                        {
                            this.DisplayGroupOfColumns_Clicked(sender, e, this.m_compoundIdTableWrapper, ColumnsGroup.Sequence, false);
                            break;
                        }
                    case "Auto Size Columns - Compound Id":
                        {
                            this.AutoSizeAllColumnsMenuItem_Click(sender, e, this.m_compoundIdTableWrapper);
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }

        }
        /// <summary>
        /// Recomputes the enabled, checked and caption states of tools across the main, tree view,
        /// settings, spectra, chromatogram and view toolbars from m_PLState and the undo and redo
        /// lists in m_AppManager. Tools are looked up by key on every call, so each refresh
        /// reflects whatever state the just-processed action item left.
        /// </summary>
        private void ToolbarStateUpdate_AfterActionItemProcessing(object sender, System.EventArgs e)
        {
            // Unlike the click handlers, a failure here is traced and then rethrown, so the code
            // that raised the event receives it and no message is shown from this method.
            try
            {
                // MainToolbar
                UltraToolbar mainToolbar = this.ultraToolbarsManager1.Toolbars["MainToolbarUltraToolbar"];
                /// Open Analysis...
                this.m_PLState.EnableAnalysisOpenMenuItem(mainToolbar.Tools["Open Analysis"]);

                /// Close Analysis
                this.m_PLState.EnableCloseAllMenuItem(mainToolbar.Tools["Close Analysis"]);

                /// Save Analysis
                this.m_PLState.EnableAnalysisSaveMenuItem(mainToolbar.Tools["Save Analysis"]);

                /// Show Highlighted
                this.m_PLState.EnableCheckmarkHighlightedMenuItem(mainToolbar.Tools["Show Highlighted"]);

                /// Show All Items
                this.m_PLState.EnableShowAllItemsMenuItem(mainToolbar.Tools["Show All Items"]);

                /// Show Only Highlighted
                this.m_PLState.EnableCheckmarkHighlightedMenuItem(mainToolbar.Tools["Show Only Highlighted"]);

                /// Print Analysis Report
                this.m_PLState.EnablePrintAnalysisReportMenuItem(mainToolbar.Tools["Print Analysis Report"]);

                /// Assign Color
                this.m_PLState.EnableDefinedColorMenuItem(mainToolbar.Tools["Assign Color Definition"]);

                /// Undo Container
                this.m_PLState.EnableUndoMenuItem(mainToolbar.Tools["Undo Container"], m_AppManager.GetUndoDescriptionList());

                /// Redo Container
                this.m_PLState.EnableRedoMenuItem(mainToolbar.Tools["Redo Container"], m_AppManager.GetRedoDescriptionList());
                /// Navigate by Association
                SetCheckOn_ToolbarStateButton(this.ultraToolbarsManager1, "Navigate by Association", this.m_PLState.NavigationMode == AppNavigationMode.Association);
                /// Subtract and Add modes (a refused entry keeps the mode, not the check its click set)
                SetCheckOn_ToolbarStateButton(this.ultraToolbarsManager1, "Subtract Any Spectrum", this.m_PLState.CurrentAppLogicMode == AppMode.SubtractSpectrum);
                // Each mode button's check is set from one comparison with CurrentAppLogicMode, so
                // the checks follow the current mode instead of toggling on their own.
                SetCheckOn_ToolbarStateButton(this.ultraToolbarsManager1, "Subtract Any (Deconvoluted) Spectrum", this.m_PLState.CurrentAppLogicMode == AppMode.SubtractSpectrumDecon);
                SetCheckOn_ToolbarStateButton(this.ultraToolbarsManager1, "Add Any Spectrum", this.m_PLState.CurrentAppLogicMode == AppMode.AddSpectrum);
                SetCheckOn_ToolbarStateButton(this.ultraToolbarsManager1, "Subtract Any Chromatogram", this.m_PLState.CurrentAppLogicMode == AppMode.SubtractChrom);

                /// General Form Update
                IDataItem[] nodes = this.m_PLState.MethodCategoryNode;
                // The window title is rebuilt on every refresh from the fixed product name, the
                // version from QualUtilities.GetQualVersion and the method category nodes, so a
                // change of method shows in the title after the next action item.
                this.Text = FormatWithMethodName("Agilent MassHunter Qualitative Analysis " + QualUtilities.GetQualVersion(), nodes);


                // Treeview
                UltraToolbar trvzr = this.treeviewToolbarMgr.Toolbars["treeviewToolbar"];
                // Only the button for the other organization is enabled: with TopLevelAnalyses
                // shown, "Data Organization Tree" is on and "Analysis Organization Tree" off; any
                // other TreeviewOrganization value, TopLevelData included, gives the reverse.
                if(this.m_PLState.TreeviewOrganization == DataView.TopLevelAnalyses)
                {
                    this.m_PLState.EnableGenericMenuItem(trvzr.Tools["Data Organization Tree"], true);
                    this.m_PLState.EnableGenericMenuItem(trvzr.Tools["Analysis Organization Tree"], false);
                }
                else
                {
                    this.m_PLState.EnableGenericMenuItem(trvzr.Tools["Data Organization Tree"], false);
                    this.m_PLState.EnableGenericMenuItem(trvzr.Tools["Analysis Organization Tree"], true);
                }

                // Settings Editor Toolbar
                UltraToolbar appSettingsToolbar = this.settingsEditorToolbarMgr.Toolbars["settingsEditorToolbar"];
                // The save button's caption comes from a resource string passed through the same
                // FormatWithMethodName call as the window title, with the same nodes.
                string resourceStr;
                // The resource key is used as it stands and must match the resource entry exactly.
                resourceStr = BaseUtilities.GetResourceString("SaveMethodTollTip", true);

                ((ButtonToolBase)appSettingsToolbar.Tools["Save Settings - Settings"]).InstanceProps.Caption = FormatWithMethodName(resourceStr, nodes);
                /// Undo Container
                this.m_PLState.EnableUndoMenuItem(appSettingsToolbar.Tools["Undo Container Settings - Settings"],
                                                m_AppManager.GetUndoDescriptionList());

                /// Redo Container
                this.m_PLState.EnableRedoMenuItem(appSettingsToolbar.Tools["Redo Container Settings - Settings"],
                                                m_AppManager.GetRedoDescriptionList());

                // Spectra Toolbar
                UltraToolbar spectraToolbar = spectraToolbarMgr.Toolbars["spectraToolbar"];
                // The anchor button's enabled state comes from its own m_PLState method, separate
                // from the generic enabling used for the tree view buttons.
                this.m_PLState.EnableAnchorSpectrumMenuItem(spectraToolbar.Tools["Anchor Spectrum - Spectra"]);

                // Chromatogram Toolbar
                UltraToolbar chromToolbar = chromToolbarMgr.Toolbars["chromToolbar"];
                // The chromatogram toolbar's tool key ends in " - chrom" in lower case, and must
                // be matched with that exact case.
                this.m_PLState.EnableAnchorChromMenuItem(chromToolbar.Tools["Anchor Chrom - chrom"]);

                // View Toolbar
                UltraToolbar viewToolbar = this.viewToolbarMgr.Toolbars["viewToolbar"];
                // The copy button on the view toolbar is enabled or disabled by a dedicated
                // m_PLState method, like the anchor buttons above.
                this.m_PLState.EnableCopyToUserSpectraMenuItem(viewToolbar.Tools["Copy to User Spectra - View"]);

                // Annotation and caliper toolbars are refreshed by a separate method, after all
                // the fixed toolbars above have been updated.
                UpdateUIComponentAnnotationCaliperToolbars();

                // The cursor update runs last, after every toolbar state has been set.
                m_PLState.UpdateCursor();
            }
            catch (Exception exc)
            {
                // Only the exception's message is traced; the bare rethrow keeps the original
                // exception and its stack trace for the caller.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
        }
        #endregion Methods
    }

}
