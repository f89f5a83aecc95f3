/*
 * Refreshes the main window's Infragistics drop-down menus each time one opens. The handlers look
 * up menu tools by key in the opening popup and pass them to the shared m_PLState object, which
 * sets each tool's enabled state from the current application state. Some handlers also build menu
 * content on demand: the Scripts, Wizards and Workflow popups are filled when they hold few or no
 * tools, and the color, undo, redo and run list boxes are refilled from the application manager.
 * The list-box handlers detach their selection-changed handlers before refilling and reattach them
 * in a finally block, so refilling does not count as a user choice. Every handler with a body
 * traces a caught exception's message when error tracing is on and then rethrows it.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Windows.Forms;

    using Infragistics.Win.UltraWinToolbars;

    using Agilent.MassSpectrometry.DataAnalysis;


    internal partial class QualForm : Form
    {
        #region event handlers for Infragistics controls

        #region Spectrum Menu

        /// <summary>
        /// Enables or disables each Spectrum menu entry in turn. The keys must match tools in this
        /// popup, because the Scripts handler below relies on the Tools indexer throwing for an
        /// unknown key. Such an exception is traced and rethrown by the catch, so any entries after
        /// the failing key are not refreshed on that opening.
        /// </summary>
        private void SpectrumMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                m_PLState.EnableAddAnySpectrumMenuItem(popup.Tools["Add Any Spectrum"]);
                m_PLState.EnableAnchorSpectrumMenuItem(popup.Tools["Anchor Spectrum"]);
                m_PLState.EnableCloseAnchorSpectrumMenuItem(popup.Tools["Close Anchor Spectrum"]);
                m_PLState.EnableClearSpectrumResultsMenuItem(popup.Tools["Clear Spectrum Results"]);
                m_PLState.EnableCopyToUserSpectraMenuItem(popup.Tools["Copy to User Spectra"]);
                m_PLState.EnableFindSpectrumPeaksMenuItem(popup.Tools["Find Spectrum Peaks"]);
                m_PLState.EnableCreateCompoundfromSpectraMenuItem(popup.Tools["Create Compound from Spectra"]);

                // The recalibrate entry goes through this form's own method with a null argument
                // instead of a direct m_PLState call, placed in the middle of the sequence.
                UpdateRecalibrateMenuItem(null);

                m_PLState.EnableRecalibrateClearMenuItem(popup.Tools["Recalibrate Clear"]);
                m_PLState.EnableCopyToBackgroundSpectrumMenuItem(popup.Tools["Copy to Background Spectrum"]);
                m_PLState.EnableSubtractAnySpectrumMenuItem(popup.Tools["Subtract Any Spectrum"]);
                m_PLState.EnableSubtractBackgroundSpectrumMenuItem(popup.Tools["Subtract Background Spectrum"]);
                m_PLState.EnableSubtractAnyDeconvolutedSpectrumMenuItem(popup.Tools["Subtract Any (Deconvoluted) Spectrum"]);

                // The spectrum MFG entry is refreshed by a form method that receives the popup
                // itself plus two null arguments; the Compound Identification popup makes the same
                // call.
                UpdateSpectrumMFGMenuItem(popup, null, null);

                m_PLState.EnableSpectrumDBSearchMenuItem(popup.Tools["Run Spectrum DB Search"]);
                m_PLState.EnableLibrarySearchForSpectrumMenuItem(popup.Tools["Library Search for Spectrum"]);
                m_PLState.EnableLibrarySearchUsingNISTMenuItem(popup.Tools["Library Search Using NIST"]);
                m_PLState.EnableAddEditManualIdentificationMenuItem(popup.Tools["Add/Edit Manual Identification"]);
                m_PLState.EnableSendToPCDLMenuItem(popup.Tools["Add Spectrum to Library"]);
                m_PLState.EnableClearManualIdentificationMenuItem(popup.Tools["Clear Manual Identification"]);
                // Both deconvolution entries go through the same enabling method, each with its
                // own tool.
                m_PLState.EnableDeconvolutionMenuItem(popup.Tools["Deconvolute ME"]);
                m_PLState.EnableDeconvolutionMenuItem(popup.Tools["Deconvolute RI"]);
            }
            catch (Exception ex)
            {
                // WriteLineIf writes only when the switch's error level is active. The bare throw
                // rethrows the original exception with its stack trace unchanged, so the menu code
                // reports errors without swallowing them.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        #endregion Spectrum Menu

        #region Compound-->Find Menu

        /// <summary>
        /// Refreshes the Compound Find popup. The chromatogram selection is read once and shared by
        /// every Find variant, each of which has a plain entry, a range sub-popup and an
        /// over-ranges entry. The highlighted-range entry is then set by its own check.
        /// </summary>
        private void CompoundFindMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                m_PLState.EnableClearFindCompoundResultsMenuItem(popup.Tools["Clear Find Results"]);
                m_PLState.EnableExtractMissingDataMenuItem(popup.Tools["Extract Missing Data"]);


                // Stays null when no chromatogram results window exists, and each
                // AdjustConditionalMenus_TimeRanges call below then receives null.
                RangeCollection selectedRange = null;

                // Retrieve the ranges that are selected.  There is no need to
                // check if these should contained a selected method, since only in
                // this case the menu item can be enabled.

                if (m_chromResultsWrapper.Exists)
                {
                    // Index 0 is passed to RetrieveSelectedRanges, and the resulting collection is
                    // reused for all eight Find variants, so the selection is read only once per
                    // opening.
                    selectedRange = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                }

                // Each call names a base entry, its range sub-popup and its over-ranges entry, and
                // passes the matching m_PLState enabling method as a delegate. Adding a Find
                // variant means adding another call with its three keys and its enabler.
                this.AdjustConditionalMenus_TimeRanges(popup, "Find Manual MSMS",
                                                       "Find Manual MSMS Range Popup",
                                                       "Find Manual MSMS Over Ranges",
                                                       selectedRange,
                                                       m_PLState.EnableFindCompoundsManualMenuItem);



                this.AdjustConditionalMenus_TimeRanges(popup, "Find by Auto MSMS",
                                                       "Find by Auto MSMS Range Popup",
                                                       "Find by Auto MSMS Over Ranges",
                                                       selectedRange,
                                                       m_PLState.EnableFindCompoundsAutoMSMSMenuItem);

                this.AdjustConditionalMenus_TimeRanges(popup, "Find Mass Hunter",
                                                       "Find Mass Hunter Range Popup",
                                                       "Find Mass Hunter Over Ranges",
                                                       selectedRange,
                                                       m_PLState.EnableFindCompoundsMassHunterMenuItem);

                this.AdjustConditionalMenus_TimeRanges(popup, "Find by Formula",
                                                       "Find by Formula Range Popup",
                                                       "Find by Formula Over Ranges",
                                                       selectedRange,
                                                       m_PLState.EnableFindCompoundsFormulaMenuItem);

                this.AdjustConditionalMenus_TimeRanges(popup, "Find by Chromatogram Deconvolution",
                                                       "Find by Chromatogram Deconvolution Range Popup",
                                                       "Find by Chromatogram Deconvolution Over Ranges",
                                                       selectedRange,
                                                       m_PLState.EnableFindCompoundsChromatogramDeconvolutionMenuItem);

                this.AdjustConditionalMenus_TimeRanges(popup, "Find by Maximum Entropy",
                                                       "Find by Maximum Entropy Range Popup",
                                                       "Find by Maximum Entropy Over Ranges",
                                                       selectedRange,
                                                       m_PLState.EnableFindCompoundsMaximumEntropyMenuItem);

                this.AdjustConditionalMenus_TimeRanges(popup, "Find by MRM",
                                                       "Find by MRM Range Popup",
                                                       "Find by MRM Over Ranges",
                                                       selectedRange,
                                                       m_PLState.EnableFindCompoundsMRMMenuItem);

                this.AdjustConditionalMenus_TimeRanges(popup, "Find by Integration",
                                                       "Find by Integration Range Popup",
                                                       "Find by Integration Over Ranges",
                                                       selectedRange,
                                                       m_PLState.EnableFindCompoundsIntegrationMenuItem);

                // m_PLState sets this entry first, with a null second argument. The Enabled
                // assignment two lines down then overwrites that result, so the final state comes
                // only from IsCommand_CreateCompoundFromHighlightedPeaks_Allowed. Swapping the
                // order would change which check wins.
                m_PLState.EnableCreateManualCpdFromDeconvolutedSpectrumPeaksMenuItem(popup.Tools["Create Compound from Highlighted Range"], null);
                selectedRange = null;
                int Dummy = 0;
                // Both out values, a range collection and an integer, are discarded; only the
                // returned flag is used.
                popup.Tools["Create Compound from Highlighted Range"].SharedProps.Enabled
                    = this.IsCommand_CreateCompoundFromHighlightedPeaks_Allowed(out selectedRange, out Dummy);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }


        #endregion Compound-->Find Menu


        #region Compound-->Identification Menu

        /// <summary>
        /// Refreshes the Compound Identification popup. Several of its keys also appear in the
        /// Spectrum and Sequence menus, so the same enabling calls are repeated here and the
        /// entries are current whichever menu is opened.
        /// </summary>
        private void CompoundIdentificationMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                m_PLState.EnableCompoundDBSearchMenuItem(popup.Tools["Run Compound DB Search"]);
                m_PLState.EnableCompoundMFGMenuItem(popup.Tools["Run Compound MFG"]);
                m_PLState.EnableLibrarySearchForCompoundMenuItem(popup.Tools["Library Search for Compounds"]);
                m_PLState.EnableLibrarySearchUsingNISTMenuItem(popup.Tools["Library Search Using NIST"]);
                // This menu entry is available from both the Spectrum menu and the Compound Identification
                m_PLState.EnableSpectrumDBSearchMenuItem(popup.Tools["Run Spectrum DB Search"]);
                // The same form method and null arguments as in the Spectrum popup, here given
                // this popup.
                UpdateSpectrumMFGMenuItem(popup, null, null);
                m_PLState.EnableLibrarySearchForSpectrumMenuItem(popup.Tools["Library Search for Spectrum"]);

                m_PLState.EnableMatchSequenceMenuItem(popup.Tools["Match Sequences"]);  // available also from the Sequence menu
                m_PLState.EnableAddEditManualIdentificationMenuItem(popup.Tools["Add/Edit Manual Identification"]);
                m_PLState.EnableClearManualIdentificationMenuItem(popup.Tools["Clear Manual Identification"]);
                m_PLState.EnableClearCompoundIdentificationResultsMenuItem(popup.Tools["Clear Identification Results"]);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }


        #endregion Compound-->Identification Menu


        #region Sequence Menu

        /// <summary>
        /// Refreshes the Sequence popup. General entries use m_PLState alone. The editing entries
        /// also receive the sequence editor wrapper, and the applied-settings entries receive the
        /// sequence viewer wrapper, so their state depends on that window.
        /// </summary>
        private void SequenceMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                m_PLState.EnableNewSequenceMenuItem(popup.Tools["New Sequence"]);
                m_PLState.EnableImportSequenceMenuItem(popup.Tools["Import Sequence"]);

                m_PLState.EnableMatchSequenceMenuItem(popup.Tools["Match Sequences"]);     // available also from Compound Identification menu
                m_PLState.EnableOpenChemicalDataDictionaryEditorMenuItem(popup.Tools["Open Chemical Data Dictionary Editor"]);

                // Available only if Seq-Editor is displayed

                m_PLState.EnableEditModificationsMenuItem(popup.Tools["Edit Modifications"], m_sequenceEditorWrapper);
                m_PLState.EnableEditLinksMenuItem(popup.Tools["Edit Links"], m_sequenceEditorWrapper);
                m_PLState.EnableEditChainsMenuItem(popup.Tools["Edit Chains"], m_sequenceEditorWrapper);
                m_PLState.EnableEditDigestReagentsMenuItem(popup.Tools["Edit Digest Reagents"], m_sequenceEditorWrapper);
                m_PLState.EnableEditPeptideMatchingRulesMenuItem(popup.Tools["Edit Matching Rules"], m_sequenceEditorWrapper);
                m_PLState.EnableEditSequenceDescriptionMenuItem(popup.Tools["Edit Sequence Description"], m_sequenceEditorWrapper);
                m_PLState.EnableDigestCurrentSequenceMenuItem(popup.Tools["Digest Current Sequence"], m_sequenceEditorWrapper);

                // Available only if Seq-Viewer is displayed

                m_PLState.EnableAppliedModificationsMenuItem(popup.Tools["Applied Modifications"], m_sequenceViewerWrapper);
                m_PLState.EnableAppliedLinksMenuItem(popup.Tools["Applied Links"], m_sequenceViewerWrapper);
                m_PLState.EnableAppliedDigestReagentsMenuItem(popup.Tools["Applied Digest Reagents"], m_sequenceViewerWrapper);
                m_PLState.EnableAppliedPeptideMatchingRulesMenuItem(popup.Tools["Applied Matching Rules"], m_sequenceViewerWrapper);
                m_PLState.EnableAppliedSequenceDescriptionMenuItem(popup.Tools["Applied Sequence Description"], m_sequenceViewerWrapper);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        #endregion Sequence Menu


        #region View Menu

        /// <summary>
        /// Refreshes the View popup: the Factory Menus entry, plus one entry per UI wrapper that
        /// declares a display menu key.
        /// </summary>
        private void ViewMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                m_PLState.EnableGenericMenuItem(popup.Tools["Factory Menus"]);

                IUIWrapper wrapper;

                // IUIWrappers.Values is enumerated as object, and each value is cast to IUIWrapper
                // on every pass.
                foreach (object entries in m_PLMgrUtilities.IUIWrappers.Values)
                {
                    wrapper = (IUIWrapper)entries;

                    string key = wrapper.DisplayMenuKey;
                    // Wrappers with a null or empty display menu key have no View entry and are
                    // skipped.
                    if (!(String.IsNullOrEmpty(key)))
                    {
                        // The tool is looked up in the toolbars manager's root collection rather
                        // than in this popup. The result of IsWrapperSupportInNavigationMode is
                        // passed as the extra argument to the generic enabler.
                        m_PLState.EnableGenericMenuItem(ultraToolbarsManager1.Tools[key], IsWrapperSupportInNavigationMode(wrapper));
                    }
                }


            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        #endregion View Menu

        #region WindowLayout Menu

        /// <summary>
        /// Refreshes the four window-layout entries through the generic enabling check.
        /// </summary>
        private void WindowLayoutMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                m_PLState.EnableGenericMenuItem(popup.Tools["Default Layout"]);
                m_PLState.EnableGenericMenuItem(popup.Tools["Load Layout"]);
                m_PLState.EnableGenericMenuItem(popup.Tools["Lock Layout"]);
                m_PLState.EnableGenericMenuItem(popup.Tools["Save Layout"]);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        #endregion WindowLayout Menu

        #region Method Menu

        /// <summary>
        /// Refreshes the Method popup's open, print and save entries, each through its own
        /// m_PLState check.
        /// </summary>
        private void MethodMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                m_PLState.EnableMethodOpenMenuItem(popup.Tools["Open Method"]);
                m_PLState.EnablePrintDAMethodReportMenuItem(popup.Tools["Print Analysis Method Method"]);
                m_PLState.EnablePrintAcquisitionReportMenuItem(popup.Tools["Print Acquisition Parameters Method"]);
                m_PLState.EnableMethodSaveMenuItem(popup.Tools["Save Method"]);
                m_PLState.EnableMethodSaveAsMenuItem(popup.Tools["Save As Method"]);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        #endregion Method Menu

        #region Scripts Menu

        /// <summary>
        /// Adds the script entries on demand, then refreshes the whole Scripts popup. Scripts are
        /// read only while the popup holds at most MaxFactoryEntrees tools. For example, a popup of
        /// 10 tools that gains 3 scripts has 13 and is processed again on the next opening, but the
        /// get-or-add lookups below find the existing tools and add no duplicates. Once the count
        /// passes 18, the script list is no longer read.
        /// </summary>
        private void ScriptsMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                const int MaxFactoryEntrees = 18;
                if (popup.Tools.Count <= MaxFactoryEntrees)
                {
                    // QualScriptStore supplies the script descriptions; a null element ends the
                    // loop with an error message.
                    QualScriptDetails[] details = QualScriptStore.GetAvailableScripts();
                    foreach (QualScriptDetails detail in details)
                    {
                        if (detail != null)
                        {
                            string KeyString = detail.ScriptID;
                            // The new button is keyed by the script ID and given the menu name as
                            // its caption, but it is kept only if the manager has no tool with
                            // that key yet.
                            ButtonTool menuItem = new ButtonTool(KeyString);

                            menuItem.SharedProps.Caption = detail.MenuName;
                            try
                            {
                                // When a tool with this key already exists, the manager's tool
                                // replaces the new button, so an existing entry keeps its current
                                // caption.
                                menuItem = ultraToolbarsManager1.Tools[KeyString] as ButtonTool;
                            }
                            catch (Exception) // The exeption is triggert, because there is no tool, so we can create one
                            {
                                // The button is added at manager level and fetched again by key,
                                // so menuItem refers to the instance the manager holds.
                                ultraToolbarsManager1.Tools.Add(menuItem);
                                menuItem = ultraToolbarsManager1.Tools[KeyString] as ButtonTool;
                            }

                            // The tag is built from the caption of whichever tool the manager now
                            // holds, and it links that tool to its script details.
                            UIMenuTag Tag = new UIMenuTag(menuItem.SharedProps.Caption);
                            Tag.DeleteOnFeatureConfigChange = true;
                            Tag.IncludeInDumpToXML = false;
                            Tag.QualScriptDetails = detail;
                            // FeatureConfigKeyString is set only when the script has a config tag;
                            // otherwise the tag keeps its default.
                            if (detail.ConfigTag != null)
                            {
                                Tag.FeatureConfigKeyString = detail.ConfigTag;
                            }
                            menuItem.SharedProps.Tag = Tag;


                            ToolBase menuTool = null;
                            try
                            {
                                // The popup keeps its own tool list. The script is looked up there
                                // and added by key if absent, which places an instance of the
                                // manager tool with that key into the popup.
                                menuTool = popup.Tools[KeyString];
                            }
                            catch (Exception)
                            {
                                menuTool = popup.Tools.AddTool(KeyString);
                            }

                            // We only need to group the frtst in a row
                            if (detail.BeginGroup)
                            {
                                // IsFirstInGroup is only ever set here, never cleared, so a flag
                                // set once stays set on later openings.
                                menuTool.InstanceProps.IsFirstInGroup = true;
                            }

                        }
                        else
                        {
                            // A null script entry writes the application trace log, shows the
                            // scripts error message to the user, and breaks out of the loop.
                            // Scripts handled before it stay in the menu.
                            string messageToUser = Properties.Resources.String_ErrorInScripts;
                            PLUserMessage m = new PLUserMessage(PLMessage.AnySingleString, messageToUser);
                            var ex = new MSDAApplicationException(m);
                            this.m_AppManager.TraceApplicationLog();
                            DisplayUserMessage.Show(ex);
                            break;
                        }
                    }
                }

                {
                    // This block runs on every opening, whether or not scripts were added. Every
                    // tool in the popup, scripts included, goes through the generic enabling
                    // check.
                    foreach (var tool in popup.Tools)
                    {
                        this.m_PLState.EnableGenericMenuItem(tool);
                    }

                    // Adjust enabling / disabling of time range popup menu entries
                    RangeCollection selectedRange = null;

                    // Retrieve the ranges that are selected.  There is no need to
                    // check if these should contained a selected method, since only in
                    // this case the menu item can be enabled.

                    if (m_chromResultsWrapper.Exists)
                    {
                        // Reads the chromatogram selection with index 0; it stays null when the
                        // results window does not exist.
                        selectedRange = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                    }

                    // Load-time and automation-time script entries each have a range sub-popup and
                    // an over-ranges entry, adjusted the same way as the Find variants of the
                    // Compound menu.
                    this.AdjustConditionalMenus_TimeRanges(popup, "Load time scripts",
                                                           "Load time scripts Range Popup",
                                                           "Load time scripts Over Ranges",
                                                           selectedRange,
                                                           m_PLState.EnableRunLoadScriptsMenuItem);

                    this.AdjustConditionalMenus_TimeRanges(popup, "Automation time scripts",
                                                           "Automation time scripts Range Popup",
                                                           "Automation time scripts Over Ranges",
                                                           selectedRange,
                                                           m_PLState.EnableRunAutoScriptsMenuItem);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }
        #endregion Scripts Menu

        #region Wizards Menu

        /// <summary>
        /// Fills the wizard entries only when the popup is empty, so they are built on the first
        /// opening and reused afterwards. Each entry is then refreshed, and one wizard is hidden in
        /// COMBI color mode.
        /// </summary>
        private void WizardsMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                if (popup.Tools.Count <= 0)
                {
                    this.AddWizardsToMenuPopup(this.ultraToolbarsManager1, popup);
                }
                foreach (var tool in popup.Tools)
                {
                    this.m_PLState.EnableGenericMenuItem(tool);
                }

                // Update the ChromPeakSurvey  Wizard entry for COMBI
                if (this.m_PLState.ColorMode == AppColorMode.COMBI)
                {
                    // This hides the entry rather than disabling it, and nothing here makes it
                    // visible again in another color mode. The key must exist in the popup, or the
                    // indexer throws and the error is traced and rethrown.
                    popup.Tools["Identify Chromatogram Peaks ChromPeakSurvey_WizardDefinition"].SharedProps.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        #endregion Wizards Menu

        #region Tools Menu

        /// <summary>
        /// Refreshes the four Tools popup entries, each through its own m_PLState check.
        /// </summary>
        private void ToolsMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                m_PLState.EnableCalculateFormulasMenuItem(popup.Tools["Calculate Formulas"]);
                m_PLState.EnableCalculateMassesMenuItem(popup.Tools["Calculate Masses"]);
                m_PLState.EnableOpenChemicalDataDictionaryEditorMenuItem(popup.Tools["Open Chemical Data Dictionary Editor"]);
                m_PLState.EnableOpenReportTemplateEditorMenuItem(popup.Tools["Open Report Template Editor"]);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }

        }


        #endregion Tools Menu

        /// <summary>
        /// Has no body; the Factory Menus entry itself is enabled by the View popup handler through
        /// EnableGenericMenuItem.
        /// </summary>
        private void FactoryMenusMenuItem_Popup(PopupMenuTool popup)
        {
            // Do nothing, as we mark the menu itself as enabled
        }

        /// <summary>
        /// Refills lineDefinitionListBox1 with the current line definitions each time the color
        /// popup opens. Afterwards only the caller-supplied handler is attached, so the caller
        /// chooses which selection handler, such as the top, bottom or difference variant, is
        /// active.
        /// </summary>
        private void AssignColorDefinitionMenuItem_Popup(PopupMenuTool popup, System.EventHandler handler)
        {
            try
            {
                // Make sure there is no re-entry when we update the settings editor
                // to reflect the current values.

                this.lineDefinitionListBox1.SelectedIndexChanged -= LineDefinitionListBox_SelectedIndexChanged;
                // Removing a handler that is not attached does nothing in C#, so all four variants
                // can be detached unconditionally, whichever one the previous opening attached.
                this.lineDefinitionListBox1.SelectedIndexChanged -= LineDefinitionListBox_SelectedIndexChangedTop;
                this.lineDefinitionListBox1.SelectedIndexChanged -= LineDefinitionListBox_SelectedIndexChangedDifference;
                this.lineDefinitionListBox1.SelectedIndexChanged -= LineDefinitionListBox_SelectedIndexChangedBottom;

                // The line definitions come from the application manager's settings under the
                // line-definitions key.
                PSetLineDefinitions lineDefinitions = this.m_AppManager[CommonAppSettingsMethod.ParamKeyLineDefinitions] as PSetLineDefinitions;


                this.lineDefinitionListBox1.Items.Clear();
                // Fill all color entries into the "menu"
                for (int index = 0; index < lineDefinitions.ListCount; index++)
                {
                    // Items are added in index order 0 to ListCount - 1 after the list was
                    // cleared, so list position equals definition index; with ListCount 0 the list
                    // stays empty.
                    this.lineDefinitionListBox1.Items.Add(lineDefinitions.GetLineDefinition(index));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                // Runs even after an exception, so the passed handler is always reattached.
                // Because all four variants were removed above, the chosen one is not attached
                // twice if it is one of them.
                this.lineDefinitionListBox1.SelectedIndexChanged += handler;
            }
        }

        /// <summary>
        /// Rebuilds undoListBox from the application manager's undo descriptions whenever the Undo
        /// popup opens.
        /// </summary>
        private void UndoMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                // Detached first, so clearing and refilling cannot fire the handler as if the user
                // had picked an entry.
                undoListBox.SelectedIndexChanged -= UndoListBox_SelectedIndexChanged;

                undoListBox.RemoveAll();
                List<string> undoList = m_AppManager.GetUndoDescriptionList();
                undoListBox.AddList(undoList);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                // Reattached in finally, so the handler is restored even if fetching or adding the
                // list throws.
                undoListBox.SelectedIndexChanged += UndoListBox_SelectedIndexChanged;
            }
        }

        // Redo List Event Handler for Infragistics entry: runs when Redo menu opens.
        private void RedoMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                // Detached for the same reason as in the undo handler, and restored in the finally
                // block below.
                redoListBox.SelectedIndexChanged -= RedoListBox_SelectedIndexChanged;

                redoListBox.RemoveAll();

                // Set to true before AddList on every opening; the undo handler sets no such flag
                // on undoListBox.
                redoListBox.Redo = true;
                List<string> redoList = m_AppManager.GetRedoDescriptionList();
                redoListBox.AddList(redoList);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                redoListBox.SelectedIndexChanged += RedoListBox_SelectedIndexChanged;
            }
        }

        // PSetRunOperations List Event Handler for Infragistics entry: runs when Run menu opens.
        private void UpdateRunMenuItem_Popup()
        {
            try
            {
                // The run list uses SelectedIndexChangedEvent rather than SelectedIndexChanged. It
                // is detached while the list's item is replaced and reattached in finally.
                runListBox.SelectedIndexChangedEvent -= RunListBox_SelectedIndexChanged;

                // When the method editor window does not exist, nothing happens apart from
                // detaching and reattaching the handler.
                if (m_methodEditorWrapper.Exists)
                {
                    if (m_methodEditorWrapper.IUISettingsDisplay.DataItem == null)
                    {
                        runListBox.SettingsEditorItem = null;
                    }
                    else
                    {
                        // The as cast leaves SettingsEditorItem null when the data object does not
                        // implement ISettingsEditorItem, the same result as a null data item.
                        runListBox.SettingsEditorItem = m_methodEditorWrapper.IUISettingsDisplay.DataItem.DataObj as ISettingsEditorItem;
                    }
                    // update the toolbarmenu button
                    ToolBase tool = settingsEditorToolbarMgr.Toolbars["settingsEditorToolbar"].Tools["Run Operations Settings - Settings"];
                    // The button lives in the settings editor's own toolbars manager, not in
                    // ultraToolbarsManager1. Its caption and tooltip are copied from the list box
                    // after the list box's item was set above, so this must stay after that
                    // assignment.
                    this.m_PLState.EnableSettingsRunMenuItem(tool, this.m_methodEditorWrapper);
                    tool.SharedProps.Caption = runListBox.SelectedItem_String;
                    tool.SharedProps.ToolTipText = runListBox.SelectedItem_String;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                runListBox.SelectedIndexChangedEvent += RunListBox_SelectedIndexChanged;
            }
        }
        #region Help Menu

        /// <summary>
        /// Refreshes the two Help entries through the generic enabling check.
        /// </summary>
        private void HelpMenuItem_Popup(PopupMenuTool popup)
        {
            try
            {
                m_PLState.EnableGenericMenuItem(popup.Tools["Dump Memory Log"]);
                m_PLState.EnableGenericMenuItem(popup.Tools["Help Report Designer"]);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }

        }
        #endregion Help Menu

        /// <summary>
        /// Follows the Wizards pattern: the workflow entries are added only while the popup is
        /// empty, then every entry in the popup goes through the generic enabling check.
        /// </summary>
        private void WorkflowMenu_Popup(PopupMenuTool popup)
        {
            try
            {
                if (popup.Tools.Count <= 0)
                {
                    this.AddWorkflowsToMenuPopup(this.ultraToolbarsManager1, popup);
                }
                foreach (var tool in popup.Tools)
                {
                    this.m_PLState.EnableGenericMenuItem(tool);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        #endregion event handlers for Infragistics controls
    }
}
