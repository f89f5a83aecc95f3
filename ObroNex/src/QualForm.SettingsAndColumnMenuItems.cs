/*
 * Handles clicks on the form's popup and context menu items for settings editors, table columns,
 * sorting, filtering, default layouts, column auto-sizing and plot title navigation. Most table
 * handlers call FindWrapperFromTagAndOwningMenuKey to map the clicked tool back to the display
 * wrapper whose popup menu was opened, together with the table context-menu event args stored in
 * the tool's tag. They then forward the action to that wrapper's IUITableDisplay at the table
 * level carried in those args. Settings items forward a button value to the method editor, open a
 * modal settings dialog and save changed parameter sets on OK, or send a highlight command to the
 * app layer. The two auto-size handlers copy the checked state between the main toolbar's button
 * and each table's own toolbar button while muting the target toolbar's events.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using Agilent.MassSpectrometry.DataAnalysis;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinDock;



#endregion

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : System.Windows.Forms.Form
    {
        #region Event Handlers


        /// <summary>
        /// Click handler for all of the settings popup menu items.
        /// The child menu items map directly to the button enum.
        /// </summary>
        /// <param name="sender">Contains the object that sent the event.</param>
        /// <param name="e">Contains event data.</param>
        /// <param name="button">The button was pressed.</param>
        private void SettingsMenuItem_Click(object sender, ToolClickEventArgs e, ParamControlButtons button)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // The button press is forwarded only when the method editor wrapper exists;
                // otherwise the click does nothing. The event args carry a null first argument and
                // the chosen button value.
                if (m_methodEditorWrapper.Exists)
                {
                    UISettingsButtonPressEventArgs ue = new UISettingsButtonPressEventArgs(null, button);
                    m_methodEditorWrapper.IUISettingsDisplay.OnButton_Click(this, ue);
                }
            }
            catch (Exception ex)
            {
                // Using a bare throw after tracing rethrows the same exception with its original
                // stack trace, so callers still see the failure; the finally block still traces
                // the finish line.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }


        /// <summary>
        /// Dispatches on the tool key: three fixed keys map to the Save, Run and Reset button
        /// values, and any other key is treated as a menu entry that stands for a data item to
        /// highlight.
        /// </summary>
        private void SettingsPopupMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                switch (e.Tool.Key)
                {
                    case "Save Settings":
                        this.SettingsMenuItem_Click(sender, e, ParamControlButtons.Save);
                        break;

                    case "Run Settings":
                        this.SettingsMenuItem_Click(sender, e, ParamControlButtons.Run);
                        break;

                    case "Reset Settings":
                        this.SettingsMenuItem_Click(sender, e, ParamControlButtons.Reset);
                        break;

                    default:

                        // Expects the tool's tag to be an IUIMenuTag carrying a data item; when
                        // that item is null an ArgumentNullException is thrown with the tool's
                        // resolved caption as its parameter name.
                        IDataItem theItem = (e.Tool.SharedProps.Tag as IUIMenuTag).IDataItem;
                        if (theItem == null)
                        {
                            throw new ArgumentNullException(e.Tool.CaptionResolved);
                        }

                        // The highlight command carries the selected item's ID and the method
                        // editor wrapper's Id, is labelled with the change-highlight resource
                        // text, and is handed to SendSynchronouslyToAppLayer.
                        CmdHighlightDataItem cmd = 
                            new CmdHighlightDataItem(this.m_AppManager, theItem.ItemID, this.m_methodEditorWrapper.Id);
                        cmd.Description = Properties.Resources.Cmd_ChangeHighlight;
                        this.SendSynchronouslyToAppLayer(cmd);
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }


        private void SetRightClickMenu(Control parentControl)
        {
        }


        private void SetRightClickMenuOnEditBoxes(Control parentControl, ContextMenu rightClickMenu)
        {
        }


        /// <summary>
        /// Opens the settings editor for a dynamic configuration menu entry as a modal dialog. The
        /// editor comes from the tag's data item, or from the first app settings node matched by
        /// settingsEditorKey when the tag no longer holds a data item.
        /// </summary>
        private void DynamicConfigurationPopupMenuItems_Click(Object sender, ToolClickEventArgs e, string settingsEditorKey)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                /// first the menuitem was selected, show the editor...
                /// first grab the settings editor
                IUIMenuTag myTag = e.Tool.SharedProps.Tag as IUIMenuTag;

                // A tag that is missing or is not an IUIMenuTag leads to the ArgumentNullException
                // in the else branch below, whose message is the tool key.
                if (myTag != null)
                {
                    IDataItem menuItemIDataItem = (e.Tool.SharedProps.Tag as IUIMenuTag).IDataItem;

                    /// check the data item to see if there is still linkage to the Settings node
                    /// sometimes data items have been deleted after the menu tag is initialized
                    /// such is the case in the Automate to Excel
                    ISettingsEditorItem settingsEditorItem = null;
                    if (menuItemIDataItem != null)
                    {
                        settingsEditorItem = menuItemIDataItem.DataObj as ISettingsEditorItem;
                    }
                    else
                    {
                        // Fallback when the tag's data item is null: the settingsEditorKey passed
                        // in by the caller is used to look up a settings node, and that node's
                        // DataObj supplies the editor. The lookup result is dereferenced directly,
                        // so a node must be found for this key.
                        menuItemIDataItem = this.m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(settingsEditorKey);
                        settingsEditorItem = menuItemIDataItem.DataObj as ISettingsEditorItem;
                    }

                    // Reached when the data object, from either path, is not an
                    // ISettingsEditorItem; the first argument becomes the parameter name and the
                    // tool key the message.
                    if (settingsEditorItem == null)
                    {
                        throw new ArgumentNullException("menu item.Tag.IDataItem.DataObj as ISettingsEditorItem is null",
                                                        e.Tool.Key);
                    }

                    DialogResult dlgResult = DialogResult.Cancel;
                    // The dialog hosts the editor item with the form's help namespace, copies the
                    // editor's ShowButtons flag, and is kept out of the taskbar before being shown
                    // modally.
                    UIHostDialog dlg = new UIHostDialog(settingsEditorItem, this.m_helpProvider.HelpNamespace);
                    dlg.ShowButtons = settingsEditorItem.ShowButtons;
                    SetRightClickMenu(dlg);
                    dlg.ShowInTaskbar = false;
                    dlgResult = dlg.ShowDialog();
                    // Only an OK result saves: the dialog's ParameterSets are passed to
                    // SaveChangedPSets, while Cancel or closing the dialog leaves the settings
                    // unchanged.
                    if (dlgResult == DialogResult.OK)
                    {
                        this.SaveChangedPSets(dlg.ParameterSets);
                    }
                }
                else
                {
                    throw new ArgumentNullException("menu item.Tag as IDataItem is null",
                                                        e.Tool.Key);
                }


            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }


        /// <summary>
        /// Given e...
        /// If a PLState owned display surface had the focus, then the wrapper has been found.
        /// If not, then we use IUIWrapper.PopupMenuKeys to find the wrapper.
        /// Look in the active state before we check for visibility. The event may have forced 
        /// visibility and may have made the window active.
        /// The tag for of the context menu event may have set the wrapper, if not,
        /// the PopupMenuKeys contains the key.
        /// </summary>
        private void FindWrapperFromTagAndOwningMenuKey(ToolClickEventArgs e, 
                                                         out IUIWrapper foundWrapper,
                                                         out UIDisplayTableContextMenuEventArgs tableEventArgs)
        {
            // Table-specific overload: delegates to the general lookup, then casts the args. If
            // the stored args are not table args, tableEventArgs is null, and callers dereference
            // it once a wrapper has been found.
            UIDisplayContextMenuEventArgs eventArgs;
            this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out eventArgs);
            tableEventArgs = eventArgs as UIDisplayTableContextMenuEventArgs;
        }


        /// <summary>
        /// Given e...
        /// If a PLState owned display surface had the focus, then the wrapper has been found.
        /// If not, then we use IUIWrapper.PopupMenuKeys to find the wrapper.
        /// Look in the active state before we check for visibility. The event may have forced 
        /// visibility and may have made the window active.
        /// The tag for of the context menu event may have set the wrapper, if not,
        /// the PopupMenuKeys contains the key.
        /// </summary>
        private void FindWrapperFromTagAndOwningMenuKey(ToolClickEventArgs e, 
                                                         out IUIWrapper foundWrapper,
                                                         out UIDisplayContextMenuEventArgs contextMenuEventArgs)
        {
            // Stays null unless a matching, existing wrapper that owns this popup menu is found
            // below; callers treat null as "do nothing".
            foundWrapper = null;

            // The clicked tool is fetched again by key from the main toolbar manager and cast to
            // ButtonTool. Its tag's context-menu event args are returned whether or not a wrapper
            // is found.
            ButtonTool me = this.ultraToolbarsManager1.Tools[e.Tool.Key] as ButtonTool;
            contextMenuEventArgs = (me.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs;

            /// first look at the window itself
            QualAppUIComponents tag = 0;
            // The owning menu's tag names the UI component that raised the context menu; without a
            // tag the value stays 0, so only a wrapper whose Id is 0 could match.
            if (e.Tool.OwningMenu.SharedProps.Tag != null)
            {
                tag = (e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag).QualAppUIComponents;
            }

            // The search stops at the first wrapper whose Id equals the tag. That wrapper is
            // accepted only if it both lists the owning menu's key in PopupMenuKeys and Exists;
            // otherwise the loop breaks with no result. For example, a CompoundTable tag whose
            // wrapper lacks this menu key yields null, and no other wrapper is tried.
            foreach (IUIWrapper wrapper in this.m_PLMgrUtilities.IUIWrappers.Values)
            {
                // the tag of the menu may have forced the correct wrapper from the click event
                if (tag == wrapper.Id)
                {
                    if(!wrapper.PopupMenuKeys.Contains(e.Tool.OwningMenu.Key) || !wrapper.Exists )
                    {
                        break;
                    }
                    foundWrapper = wrapper;
                    break;
                }
            }

        }


        /// <summary>
        /// Shows a single column whose name is the clicked item's resolved caption, so a menu item
        /// captioned with a hidden column's name brings back that column at the level from the
        /// context args.
        /// </summary>
        private void AddColumnsMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                IUIWrapper foundWrapper;
                UIDisplayTableContextMenuEventArgs tableEventArgs;
                this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out tableEventArgs);

                if (foundWrapper != null)
                {
                    foundWrapper.IUITableDisplay.ShowColumns(tableEventArgs.Level, new string[] { e.Tool.CaptionResolved });
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }


        /// <summary>
        /// Makes every column visible at the table level recorded when the context menu was opened.
        /// </summary>
        private void AddAllColumnsMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                IUIWrapper foundWrapper;
                UIDisplayTableContextMenuEventArgs tableEventArgs;
                this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out tableEventArgs);

                if (foundWrapper != null)
                {
                    foundWrapper.IUITableDisplay.ShowAllColumns(tableEventArgs.Level);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }


        /// <summary>
        /// Clears all sorting at the recorded table level, restoring the table's unsorted row
        /// order.
        /// </summary>
        private void RestoreSortOrderMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                IUIWrapper foundWrapper;
                UIDisplayTableContextMenuEventArgs tableEventArgs;
                this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out tableEventArgs);

                if (foundWrapper != null)
                {
                    foundWrapper.IUITableDisplay.UnsortAllColumns(tableEventArgs.Level);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }


        /// <summary>
        /// Sorts ascending on IndicatedColumn, the column recorded in the context args when the
        /// menu opened, at the recorded level.
        /// </summary>
        private void SortAscendingMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                IUIWrapper foundWrapper;
                UIDisplayTableContextMenuEventArgs tableEventArgs;
                this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out tableEventArgs);

                if (foundWrapper != null)
                {
                    foundWrapper.IUITableDisplay.ColumnSortAscending(tableEventArgs.Level, tableEventArgs.IndicatedColumn);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }


        /// <summary>
        /// Removes every column filter at the recorded table level of the found wrapper's table.
        /// </summary>
        private void Remove_Column_Filters_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                IUIWrapper foundWrapper;
                UIDisplayTableContextMenuEventArgs tableEventArgs;
                this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out tableEventArgs);

                if (foundWrapper != null)
                {
                    foundWrapper.IUITableDisplay.ClearAllFilters(tableEventArgs.Level);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }


        /// <summary>
        /// Same lookup as the ascending sort, but sorts the indicated column in descending order.
        /// </summary>
        private void SortDescendingMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                IUIWrapper foundWrapper;
                UIDisplayTableContextMenuEventArgs tableEventArgs;
                this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out tableEventArgs);

                if (foundWrapper != null)
                {
                    foundWrapper.IUITableDisplay.ColumnSortDescending(tableEventArgs.Level, tableEventArgs.IndicatedColumn);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }


        /// <summary>
        /// Hides just the column recorded as IndicatedColumn in the context args, passed as a
        /// one-element array.
        /// </summary>
        private void RemoveColumnMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                IUIWrapper foundWrapper;
                UIDisplayTableContextMenuEventArgs tableEventArgs;
                this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out tableEventArgs);

                if (foundWrapper != null)
                {
                    foundWrapper.IUITableDisplay.HideColumns(tableEventArgs.Level, new string[] { tableEventArgs.IndicatedColumn });
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Opens a modal column chooser seeded with the table's current hidden and visible column
        /// lists, then applies the user's choice on OK.
        /// </summary>
        private void AddRemoveColumnsMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                IUIWrapper foundWrapper;
                UIDisplayTableContextMenuEventArgs tableEventArgs;
                this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out tableEventArgs);

                if (foundWrapper != null)
                {
                    DialogResult dlgResult = DialogResult.Cancel;
                    string[] addCols = null;
                    string[] removeCols = null;

                    // The combined compound, spectrum ID and compound ID tables use the compound
                    // column dialog, built from the result attribute definitions and given the
                    // compound-table help topic. Any other table uses the generic add/remove
                    // dialog and the general table help topic.
                    if ((foundWrapper.Id == this.m_combinedCompoundTableWrapper.Id) ||
                        foundWrapper.Id == this.m_spectrumIdTableWrapper.Id ||
                        foundWrapper.Id == this.m_compoundIdTableWrapper.Id)
                    {
                        SelectCompoundColumnDialog dlg = new SelectCompoundColumnDialog(tableEventArgs.ResultAttributeDefinitions);
                        dlg.HiddenColumns = tableEventArgs.HiddenColumns;
                        dlg.VisibleColumns = tableEventArgs.VisibleColumns;
                        this.InitializeOurHelp(dlg, QualHelpIds.CustomizeCompoundTable);
                        dlg.ShowInTaskbar = false;
                        dlgResult = dlg.ShowDialog();
                        if (dlgResult == DialogResult.OK)
                        {
                            // On OK, addCols takes the dialog's HiddenColumns list and removeCols
                            // its VisibleColumns list; both stay null when the dialog is
                            // cancelled.
                            addCols = dlg.HiddenColumns;
                            removeCols = dlg.VisibleColumns;
                        }
                    }
                    else
                    {
                        AddRemoveDialog dlg = new AddRemoveDialog();
                        dlg.HiddenColumns = tableEventArgs.HiddenColumns;
                        dlg.VisibleColumns = tableEventArgs.VisibleColumns;
                        this.InitializeOurHelp(dlg, QualHelpIds.CustomizeTable);
                        dlg.ShowInTaskbar = false;
                        dlgResult = dlg.ShowDialog();
                        if (dlgResult == DialogResult.OK)
                        {
                            addCols = dlg.HiddenColumns;
                            removeCols = dlg.VisibleColumns;
                        }
                    }
                    // removeCols, the dialog's visible list, is passed to ShowColumns, then
                    // addCols, the hidden list, is passed to HideColumns, so the table ends up
                    // matching the dialog's two lists.
                    if (dlgResult == DialogResult.OK)
                    {
                        foundWrapper.IUITableDisplay.ShowColumns(tableEventArgs.Level, removeCols);
                        foundWrapper.IUITableDisplay.HideColumns(tableEventArgs.Level, addCols);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }


        /// <summary>
        /// Works on the combined compound table directly rather than through the wrapper lookup; it
        /// focuses the table first, then selects all rows.
        /// </summary>
        private void SelectAllCompoundsMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                CombinedCompoundTable cct = m_combinedCompoundTableWrapper.IUINestedTableDisplay as CombinedCompoundTable;
                cct.Focus();
                // The boolean passed to SelectAllRows depends on the colour mode: false with the
                // black background, true otherwise.
                if (this.m_PLState.ColorMode == AppColorMode.BlackBackground)
                {
                    cct.SelectAllRows(false);
                }
                else
                {
                    cct.SelectAllRows(true);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Resets the found wrapper's table layout parameter in the window layout parameter set to
        /// its default, then applies that default to the table display.
        /// </summary>
        private void DefaultTableLayoutMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
            try
            {
                IUIWrapper foundWrapper;
                UIDisplayTableContextMenuEventArgs tableEventArgs;
                this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out tableEventArgs);
                
                if (foundWrapper != null)
                {
                    IUITableDisplay tableDisplay = foundWrapper.IUITableDisplay;
                    // The parameter key comes from the wrapper's PSetParamKey_TableLayout.
                    // SetToDefault below changes the stored parameter as well as the display that
                    // receives the resulting stream.
                    IParameter layout = this.m_PLState.PSetPresentationLayer.QualWindowLayout.GetParameter(foundWrapper.PSetParamKey_TableLayout);
                    MemoryStream strm = null;
                    if ((layout != null) && (tableDisplay != null))
                    {
                        layout.SetToDefault();
                        strm = CoreUtilities.StringToStream(layout.ValueString);
                    }
                    // Applied only when a non-empty stream was built. For example, a null
                    // parameter, a null table display or an empty default string all leave strm
                    // null or zero-length, and the unable-to-find-layout message is shown instead.
                    if ((strm != null) && (strm.Length > 0))
                    {
                        tableDisplay.TableLayout = strm;
                    }
                    else
                    {
                        PLUserMessage message = new PLUserMessage(PLMessage.eUnableToFindLayout);
                        MSDAApplicationException exception = new MSDAApplicationException(message);
                        DisplayUserMessage.Show(exception);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// On a per window basis
        /// </summary>
        private void AutoSizeAllColumnsMenuItem_Click(Object sender, ToolClickEventArgs e)
        {
            // Declared outside the try so the finally block knows which table toolbar had its
            // events disabled; it stays 0 when no table wrapper is found, and then finally changes
            // nothing.
            QualAppUIComponents component = 0;
            try
            {
                IUIWrapper foundWrapper;
                UIDisplayTableContextMenuEventArgs tableEventArgs;
                this.FindWrapperFromTagAndOwningMenuKey(e, out foundWrapper, out tableEventArgs);

                if ((foundWrapper != null) && (foundWrapper.IUITableDisplay != null))
                {
                    component = foundWrapper.Id;
                    switch (component)
                    {
                        case QualAppUIComponents.CompoundTable:
                            // Events on the compound table's own toolbar are switched off before
                            // its button's Checked is set to the main menu button's state, so the
                            // change raises none of that toolbar's events.
                            this.compoundTableToolbarMgr.EventManager.AllEventsEnabled = false;
                            (this.compoundTableToolbarMgr.Tools["Auto Size Columns - Combined Compound"] as StateButtonTool).Checked =
                                (this.ultraToolbarsManager1.Tools["Auto Size All Columns"] as StateButtonTool).Checked;
                            break;

                        case QualAppUIComponents.CompoundIdTable:
                            // Same step for the compound ID table's toolbar: disable its events,
                            // then copy the main button's checked state into its auto-size button.
                            this.compoundIdToolbarMgr.EventManager.AllEventsEnabled = false;
                            (this.compoundIdToolbarMgr.Tools["Auto Size Columns - Compound Id"] as StateButtonTool).Checked =
                                (this.ultraToolbarsManager1.Tools["Auto Size All Columns"] as StateButtonTool).Checked;
                            break;

                        case QualAppUIComponents.SpectrumIdTable:
                            // Same step for the spectrum ID table's toolbar, using its own
                            // auto-size button key.
                            this.spectrumIdToolbarMgr.EventManager.AllEventsEnabled = false;
                            (this.spectrumIdToolbarMgr.Tools["Auto Size Columns - Spectrum Id"] as StateButtonTool).Checked =
                                (this.ultraToolbarsManager1.Tools["Auto Size All Columns"] as StateButtonTool).Checked;
                            break;


                        default:
                            break;
                    }
                    // The display's auto-size flag is toggled rather than set from the button, so
                    // it relies on the display and button starting in step. Other table components
                    // are toggled without any toolbar being synced.
                    foundWrapper.IUITableDisplay.AutoSizeColumns = !foundWrapper.IUITableDisplay.AutoSizeColumns;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                // Re-enables events only on the toolbar that was disabled above for the same
                // component, even when an exception was thrown in between.
                switch (component)
                {
                    case QualAppUIComponents.CompoundTable:
                        this.compoundTableToolbarMgr.EventManager.AllEventsEnabled = true;
                        break;

                    case QualAppUIComponents.CompoundIdTable:
                        this.compoundIdToolbarMgr.EventManager.AllEventsEnabled = true;
                        break;

                    case QualAppUIComponents.SpectrumIdTable:
                        this.spectrumIdToolbarMgr.EventManager.AllEventsEnabled = true;
                        break;

                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// From the toolbar.
        /// </summary>
        private void AutoSizeAllColumnsMenuItem_Click(Object sender, ToolClickEventArgs e, IUIWrapper foundWrapper)
        {
            // Toolbar-side counterpart of the menu handler: it copies the table toolbar's button
            // state into the main "Auto Size All Columns" button while the main toolbar's events
            // are off, then toggles the display. For components other than the three tables
            // nothing is toggled.
            try
            {
                if ((foundWrapper != null) && (foundWrapper.IUITableDisplay != null))
                {
                    this.ultraToolbarsManager1.EventManager.AllEventsEnabled = false;
                    switch (foundWrapper.Id)
                    {
                        case QualAppUIComponents.CompoundTable:
                           (this.ultraToolbarsManager1.Tools["Auto Size All Columns"] as StateButtonTool).Checked =
                                (this.compoundTableToolbarMgr.Tools["Auto Size Columns - Combined Compound"] as StateButtonTool).Checked;
                            foundWrapper.IUITableDisplay.AutoSizeColumns = !foundWrapper.IUITableDisplay.AutoSizeColumns;
                            break;

                        case QualAppUIComponents.CompoundIdTable:
                            (this.ultraToolbarsManager1.Tools["Auto Size All Columns"] as StateButtonTool).Checked =
                                (this.compoundIdToolbarMgr.Tools["Auto Size Columns - Compound Id"] as StateButtonTool).Checked;
                            foundWrapper.IUITableDisplay.AutoSizeColumns = !foundWrapper.IUITableDisplay.AutoSizeColumns;
                            break;

                        case QualAppUIComponents.SpectrumIdTable:
                            (this.ultraToolbarsManager1.Tools["Auto Size All Columns"] as StateButtonTool).Checked =
                                (this.spectrumIdToolbarMgr.Tools["Auto Size Columns - Spectrum Id"] as StateButtonTool).Checked;
                            foundWrapper.IUITableDisplay.AutoSizeColumns = !foundWrapper.IUITableDisplay.AutoSizeColumns;
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                // Re-enabled unconditionally; when no wrapper was found and nothing was disabled,
                // this leaves events on as they were.
                this.ultraToolbarsManager1.EventManager.AllEventsEnabled = true;
            }
        }

        private void FileLocationsPopupMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
        }

        private void PlotPopupMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
        }

        /// <summary>
        /// The wrapper is dereferenced without a null check, so callers must pass one; a wrapper
        /// without a graphics display returns early and does nothing.
        /// </summary>
        private void PlotTitlePopupMenuItems_Click(Object sender, ToolClickEventArgs e, IUIWrapper wrapper)
        {
            try
            {
                if (wrapper.IUIGraphicsDisplay == null)
                {
                    return;
                }

                // A value of 0 means no highlight command is sent. Only a positive plot ID read
                // from the display or from the menu item triggers the highlight check below.
                int currentTopPlotId = 0;

                // Handle "Next" or "Previous" plot selection
                if (e.Tool.Key == "Next Top Plot" ||
                    e.Tool.Key == "Next Plot Chrom" ||
                    e.Tool.Key == "Next Plot - View" ||
                    e.Tool.Key == "Next Plot - UV" ||
                    e.Tool.Key == "Next Plot - Decon" ||
                    e.Tool.Key == "Next Plot - Spectra")
                {
                    // The next-plot keys from the different plot windows all advance the display's
                    // top plot. The resulting TopPlot is then read back to decide which node to
                    // highlight.
                    wrapper.IUIGraphicsDisplay.TopPlotNext();

                    // Pull the current Top plot.
                    // Do not use the (IDataItem)e.Tool.SharedProps.Tag since that may be set to the
                    // IDataItem of the Data file and not to the bottom plot -- that may vary when
                    // we are showing Overlays (i.e UV chrom along with TIC chrom)
                    currentTopPlotId = wrapper.IUIGraphicsDisplay.TopPlot;
                }
                else if (e.Tool.Key == "Prev Top Plot" ||
                        e.Tool.Key == "Prev Plot Chrom" ||
                        e.Tool.Key == "Prev Plot - View" ||
                        e.Tool.Key == "Prev Plot - UV" ||
                        e.Tool.Key == "Prev Plot - Decon" ||
                        e.Tool.Key == "Prev Plot - Spectra")
                {
                    // The previous-plot keys step the top plot backwards, then read back the new
                    // TopPlot in the same way as the next-plot branch.
                    wrapper.IUIGraphicsDisplay.TopPlotPrevious();

                    // Pull the current Top plot.
                    // Do not use the (IDataItem)e.Tool.SharedProps.Tag since that may be set to the
                    // IDataItem of the Data file and not to the bottom plot -- that may vary when
                    // we are showing Overlays (i.e UV chrom along with TIC chrom)
                    currentTopPlotId = wrapper.IUIGraphicsDisplay.TopPlot;
                }
                else
                {
                    // Otherwise the menu item represents an actual plot title ID     
                    IDataItem theDI = (e.Tool.SharedProps.Tag as IUIMenuTag).IDataItem;
                    // A plot title entry sets the top plot to its data item's ID directly. The ID
                    // is recorded for highlighting only when that item is not already highlighted,
                    // so selecting an already highlighted title sends no command.
                    wrapper.IUIGraphicsDisplay.TopPlot = theDI.ItemID;

                    // Only send a command to the FA layer if the node is NOT already highlighted
                    if (theDI.DisplayPreferences.Highlighted == false)
                    {
                        currentTopPlotId = theDI.ItemID;
                    }
                }
 
                if (currentTopPlotId > 0)
                {
                    // The node is looked up again by ID and its highlight state checked, which
                    // also covers the next and previous paths that did not check it. The command's
                    // source component is derived from the sender.
                    IDataItem dataItem = this.m_PLState.GetThisNode(currentTopPlotId);

                    // Send command to FA layer to highlight the node unless it's already highlighted
                    // The node is only already highlighted when switching back/forth between cycles (i.e. navigating 700 -> 710 -> 700. 
                    // When the user navigates to new spectrum, the topplotid is unhighlighted.
                    if (dataItem.DisplayPreferences.Highlighted == false)
                    {
                        CmdHighlightDataItem cmdHighlight = 
                            new CmdHighlightDataItem(this.m_AppManager, 
                                                     currentTopPlotId,
                                                     this.m_PLMgrUtilities.FindUIComponentFrom_Sender(sender));
                        cmdHighlight.Description = Properties.Resources.Cmd_ChangeHighlight;
                        this.SendSynchronouslyToAppLayer(cmdHighlight);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        private void TreeviewPopupMenuItems_Click(Object sender, ToolClickEventArgs e)
        {
        }

        #endregion Event Handlers
    }
}
