/*
 * Handles the form's menu and toolbar clicks for plot annotations, peak-table editing, starting
 * quantitation, saving the method and opening analysis files. Each handler finds its UI wrapper,
 * either from the tag on the menu that owns the clicked tool or from a wrapper passed in by the
 * caller. It then calls a helper or builds a command object and sends it synchronously to the
 * application layer. Method saving is shared: AskAndSaveMethod asks the user through
 * AskUserAboutMethodSave and then runs DoAppropriteMethodSave, and the open-analysis handler calls
 * it before loading whenever a method is loaded with the data. The save and open paths set
 * m_PLState.AutoShowSettingsEditor to false while their commands run and restore it in finally
 * blocks. File dialogs come from CreateFileDialogAndSetParameters and edit a clone of the
 * file-locations parameter set, which is written back with CmdSetParameters only after the user
 * confirms.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Drawing;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabbedMdi;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.SettingsEditorCommon;
using Agilent.MassSpectrometry.DataAnalysis.CurveFitting;
using Agilent.MassSpectrometry.DataAnalysis.Integration;
using Agilent.MassSpectrometry.DataAnalysis.Layouts;
using Agilent.MassSpectrometry.DataAnalysis.StyleManagers;
using Agilent.MassSpectrometry.DataAnalysis.Plots;
using Agilent.MassSpectrometry.DataAnalysis.Wizards;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;
using Agilent.MassSpectrometry.DataAnalysis.ValidationTable;
using Agilent.MassSpectrometry.DataAnalysis.DatabaseSearchUI;
using Agilent.MassSpectrometry.DataAnalysis.CmpdReporting;
using Agilent.MassSpectrometry.DataAnalysis.Spectroscopy;
using Agilent.MassSpectrometry.DataAnalysis.TimeAlignment;
using Agilent.MassSpectrometry.DataAnalysis.CommonControls;
using Agilent.MassSpectrometry.ErrorReporting;
using Agilent.MassSpectrometry.DataAnalysis.CombineIdentification;
using Agilent.MassSpectrometry.DataAnalysis.BioConfirm.UI;
using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
using Agilent.MassSpectrometry.DataAnalysis.FileDialogControls;
using Agilent.MassSpectrometry.DataAnalysis.Validation;
using Agilent.MassSpectrometry.DataAnalysis.FindByFormula.UI;
using Agilent.MassSpectrometry.DataAnalysis.Plots.Topology;
using Agilent.MassSpectrometry.DataAnalysis.QualWorkflow;
using Agilent.MassSpectrometry.DataAnalysis.TargetLibraryUI;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : Form
    {
        #region Event Handlers to process MenuItem AddAnnotation.Click events

        /// <summary>
        /// Context-menu variant: the wrapper and the target data item both come from the args
        /// stored in the owning menu's tag. It therefore relies on that tag holding
        /// UIDisplayPlotContextMenuEventArgs, so the annotation lands on the data item that was
        /// right-clicked.
        /// </summary>
        void AddAnnotationMenuItem_Clicked(object sender, ToolClickEventArgs e, AnnotationCategory annotationCategory)
        {
            // Retrieve (from the ToolBase.Tag) the original UIDisplayContextMenuEventArgs 
            IUIMenuTag UIMenuTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;

            // Retrieve the UI Wrapper associated with this UIComponentId.
            IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(UIMenuTag.QualAppUIComponents);

            //Because event can be thrown from right click on plot, type of UIDisplayPlotContextMenuEventArgs with DataItem not null
            UIDisplayPlotContextMenuEventArgs context = UIMenuTag.UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

            // Add the annotation.
            AddAnnotation(annotationCategory, wrapper.IUIPlotAnnotations, context.DataItem);
        }

        /// <summary>
        /// Variant for callers that already hold the wrapper. The target data item is the one that
        /// IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true) returns for that component, not
        /// one taken from a right-click context.
        /// </summary>
        void AddAnnotationMenuItem_Clicked(object sender, ToolClickEventArgs e, IUIWrapper wrapper, AnnotationCategory annotationCategory)
        {
            // Add the annotation.
            AddAnnotation(annotationCategory, wrapper.IUIPlotAnnotations, IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true));
        }

        #endregion

        #region Event Handlers to process MenuItem SelectAllAnnotation.Click events

        void SelectAllAnnotationMenuItem_Clicked(object sender, ToolClickEventArgs e)
        {
            // Retrieve (from the ToolBase.Tag) the original UIDisplayContextMenuEventArgs 
            IUIMenuTag UIMenuTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;

            // Retrieve the UI Wrapper associated with this UIComponentId.
            IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(UIMenuTag.QualAppUIComponents);

            // Selecting only changes the plot's annotation state, so unlike delete there is no
            // UpdateAnnotation call afterwards.
            wrapper.IUIPlotAnnotations.SelectAllAnnotations();
        }

        /// <summary>
        /// Same as the tag-based version, but with the wrapper supplied directly by the caller.
        /// </summary>
        void SelectAllAnnotationMenuItem_Clicked(object sender, ToolClickEventArgs e, IUIWrapper wrapper)
        {
            wrapper.IUIPlotAnnotations.SelectAllAnnotations();
        }

        #endregion

        #region Event Handlers to process MenuItem DeleteAnnotation.Click events

        /// <summary>
        /// Deletes the selected annotations and then passes the plot annotations and the
        /// right-clicked data item to UpdateAnnotation. The delete must come first so that
        /// UpdateAnnotation sees the post-delete annotation set.
        /// </summary>
        void DeleteAnnotationMenuItem_Clicked(object sender, ToolClickEventArgs e)
        {
            // Retrieve (from the ToolBase.Tag) the original UIDisplayContextMenuEventArgs 
            IUIMenuTag UIMenuTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;

            // Retrieve the UI Wrapper associated with this UIComponentId.
            IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(UIMenuTag.QualAppUIComponents);

            //Because event can be thrown from right click on plot, type of UIDisplayPlotContextMenuEventArgs with DataItem not null
            UIDisplayPlotContextMenuEventArgs context = UIMenuTag.UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

            // Delete the selected annotation.
            wrapper.IUIPlotAnnotations.DeleteSelectedAnnotations();

            // UpdateAnnotation runs after DeleteSelectedAnnotations on purpose; swapping the two
            // would hand it the annotations as they were before the delete.
            UpdateAnnotation(wrapper.IUIPlotAnnotations, context.DataItem);
        }

        /// <summary>
        /// Wrapper-supplied variant; the data item is the one highlighted in the component rather
        /// than one from a right-click context.
        /// </summary>
        void DeleteAnnotationMenuItem_Clicked(object sender, ToolClickEventArgs e, IUIWrapper wrapper)
        {
            // Delete the selected annotation.
            wrapper.IUIPlotAnnotations.DeleteSelectedAnnotations();
            // Same order as the tag-based handler: delete first, then update the highlighted data
            // item from the remaining annotations.
            UpdateAnnotation(wrapper.IUIPlotAnnotations, IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true));
        }

        #endregion

        #region Event Handlers to process MenuItem DeleteAllAnnotations.Click events

        /// <summary>
        /// Clears every annotation on the plot, not just the selected ones, then updates the
        /// right-clicked data item.
        /// </summary>
        void DeleteAllAnnotationMenuItem_Clicked(object sender, ToolClickEventArgs e)
        {
            // Retrieve (from the ToolBase.Tag) the original UIDisplayContextMenuEventArgs 
            IUIMenuTag UIMenuTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;

            // Retrieve the UI Wrapper associated with this UIComponentId.
            IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(UIMenuTag.QualAppUIComponents);


            //Because event can be thrown from right click on plot, type of UIDisplayPlotContextMenuEventArgs with DataItem not null
            UIDisplayPlotContextMenuEventArgs context = UIMenuTag.UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

            // Delete the all annotations.
            wrapper.IUIPlotAnnotations.DeleteAllAnnotations();

            // Update DataItem's Annotation with everything is deleted.
            UpdateAnnotation(wrapper.IUIPlotAnnotations, context.DataItem);
        }

        /// <summary>
        /// Wrapper-supplied variant of delete-all; the highlighted data item receives the now-empty
        /// annotation state.
        /// </summary>
        void DeleteAllAnnotationMenuItem_Clicked(object sender, ToolClickEventArgs e, IUIWrapper wrapper)
        {
            // Delete the all annotations.
            wrapper.IUIPlotAnnotations.DeleteAllAnnotations();
            // The update follows the delete so the data item is given the cleared annotation set.
            UpdateAnnotation(wrapper.IUIPlotAnnotations, IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true));
        }

        #endregion

        #region Event Handlers to process MenuItem EditAnnotation.Click events

        /// <summary>
        /// Opens annotation editing for the plot belonging to the menu's wrapper, scoped to the
        /// right-clicked data item.
        /// </summary>
        void AnnotationPropertiesMenuItem_Clicked(object sender, ToolClickEventArgs e)
        {
            // Retrieve (from the ToolBase.Tag) the original UIDisplayContextMenuEventArgs 
            IUIMenuTag UIMenuTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;

            // Retrieve the UI Wrapper associated with this UIComponentId.
            IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(UIMenuTag.QualAppUIComponents);

            //Because event can be thrown from right click on plot, type of UIDisplayPlotContextMenuEventArgs with DataItem not null
            UIDisplayPlotContextMenuEventArgs context = UIMenuTag.UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

            // Edit the selected annotation
            EditAnnotation(wrapper.IUIPlotAnnotations, context.DataItem);
        }

        /// <summary>
        /// Wrapper-supplied variant; EditAnnotation gets the data item highlighted in the
        /// component.
        /// </summary>
        void AnnotationPropertiesMenuItem_Clicked(object sender, ToolClickEventArgs e, IUIWrapper wrapper)
        {
            // Edit the selected annotation
            EditAnnotation(wrapper.IUIPlotAnnotations, IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true));
        }

        #endregion

        #region Event Handlers to process the EditTable.Click event

        /// <summary>
        /// Opens the edit-peaks dialog for the row's data item, but only for three tables: MS
        /// peaks, MS results and the integration table. Any other wrapper, or a click whose wrapper
        /// cannot be resolved, does nothing.
        /// </summary>
        void EditTable_Click(object sender, ToolClickEventArgs e)
        {
            IUIWrapper UIWrapper;
            UIDisplayContextMenuEventArgs UIDisplayContextMenuEventArgs;
            FindWrapperFromTagAndOwningMenuKey(e, out UIWrapper,
                out UIDisplayContextMenuEventArgs);

            // A null wrapper means the menu could not be mapped to a UI component, so the click is
            // ignored.
            if (UIWrapper != null)
            {
                // The UIDisplayContextMenuEventArgs.DataItem property returns the DataItem of interest.
                IDataItem ItemToEdit = UIDisplayContextMenuEventArgs.DataItem;

                // UIWrapper identifies the IUIPeakTable in which this event occurred (MS Peaks / Integration Peaks / MS Results).
                // Based on this knowledge, update the Layout and EditedItemType.
                string Layout = string.Empty;
                // Placeholder value only. Both accepted branches overwrite it, and every other
                // case returns before it is used.
                EditedItemType EditItemType = EditedItemType.IntegrationPeak;
                // The MS results table shares the MS peaks handling. Both cases save the MS-peaks
                // wrapper's properties and use PeakTableOneLayout with EditedItemType.MsPeak.
                if (UIWrapper.Id == m_msPeaksOneTableWrapper.Id || UIWrapper.Id == m_msResultsWrapper.Id)
                {
                    // SaveProperties writes into m_PLState, and the layout string is read from
                    // m_PLState on the next line. Keeping this order means the dialog receives the
                    // layout that was just saved.
                    m_msPeaksOneTableWrapper.SaveProperties(m_PLState);
                    Layout = m_PLState.PSetPresentationLayer.QualWindowLayout.PeakTableOneLayout;
                    EditItemType = EditedItemType.MsPeak;
                }
                else if (UIWrapper.Id == m_integrationTableWrapper.Id)
                {
                    // Same save-then-read order for the integration table, so
                    // IntegrationTableLayout reflects the table's current state.
                    m_integrationTableWrapper.SaveProperties(m_PLState);
                    Layout = m_PLState.PSetPresentationLayer.QualWindowLayout.IntegrationTableLayout;
                    EditItemType = EditedItemType.IntegrationPeak;
                }
                else
                {
                    // UIWrapper identifies one of the wrappers we are not interested in.
                    return;
                }

                // Display the dialog box.
                ShowEditTableUIDialog(ItemToEdit, Layout, EditItemType);
            }
        }

        /// <summary>
        /// Runs the edit dialog modally. While it is open, each Apply is committed through
        /// EditTableUIDialog_ApplyTableUpdates, and pressing OK sends one final CmdEditDataItem
        /// built from the dialog's DataObject and ItemType. Cancel sends nothing further, but
        /// updates already applied remain committed.
        /// </summary>
        private void ShowEditTableUIDialog(IDataItem dataItem, string layout, EditedItemType editItemType)
        {
            // Create the dialog box.
            EditTableUIDialog dlg = new EditTableUIDialog(dataItem, layout, editItemType);

            // Setup the editable dialog.
            dlg.ApplyTableUpdates += new EventHandler(EditTableUIDialog_ApplyTableUpdates);

            // Attaches the edit-peaks help topic so F1 inside the dialog opens the matching page.
            InitializeOurHelp(dlg, QualHelpIds.EditPeaksDialog);
            dlg.ShowInTaskbar = false;

            // Display the dialog box.
            DialogResult result = dlg.ShowDialog(this);
            // Only OK commits. The command targets the ItemID of the data item that was passed in,
            // together with the edited object and item type from the dialog.
            if (result == DialogResult.OK)
            {
                // Update the underlying DataObject/layout in the IDataItemObject.
                CmdEditDataItem cmd = new CmdEditDataItem(
                    m_AppManager, dlg.DataItem == null ? dataItem.ItemID : dataItem.ItemID, dlg.DataObject, dlg.ItemType);
                SendSynchronouslyToAppLayer(cmd);
            }
        }

        // Keeps the Edit Dialog up-to-date when the user applies table updates.
        void EditTableUIDialog_ApplyTableUpdates(object sender, EventArgs e)
        {
            // Expects the sender to be the dialog this handler was attached to in
            // ShowEditTableUIDialog.
            EditTableUIDialog dlg = sender as EditTableUIDialog;

            // Update the "master" data item as well
            CmdEditDataItem cmd = new CmdEditDataItem(
                m_AppManager, dlg.DataItem.ItemID, dlg.DataObject, dlg.ItemType);
            // The command is sent synchronously, so it has finished before the item is fetched
            // again on the next lines.
            SendSynchronouslyToAppLayer(cmd);

            // Redraw the dialog's contents from the latest ItemContents
            IDataItem dataItem = ((IAppState)m_AppManager).GetDataItem(dlg.DataItem.ItemID);
            // The dialog is refreshed from the application state's current copy of the item.
            // Fetching before the send would give the dialog the pre-update contents.
            dlg.UpdateItem(dataItem);
        }

        #endregion

        #region Event Handlers to process the InitiateQuantitation.Click event

        /// <summary>
        /// Starts quantitation from the last loaded method. Any exception is traced and shown to
        /// the user instead of being rethrown, unlike the open and save handlers, which rethrow.
        /// </summary>
        void InitiateQuantitation_Click(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {

                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                PSetFileLocations psetFileLocations = m_AppManager[QualAppSettingsMethod.ParamKeyFileLocations]
                    as PSetFileLocations;

                // If the current method may not be overwritten, quantitation is refused with an
                // error naming the last loaded method, and no dialog is shown.
                if (!m_PLState.MethodOverwriteAllowed)
                {
                    string msg = String.Format(Resources.Error_MethodOverwriteNotAllowed_0, psetFileLocations.LastLoadedMethod);
                    MessageBox.Show(this, msg, this.Text, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    return;
                }

                //Ask user what to initiate quantitation with.
                InitiateQuantDialog dlg = new InitiateQuantDialog();
                InitializeOurHelp(dlg, QualHelpIds.InitiateQuantDialog);
                // Pre-fills the dialog with the method path that the command will later receive.
                dlg.Method = psetFileLocations.LastLoadedMethod;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The dialog's four options (all compounds, remove duplicate targets, append
                    // to existing, qualified only) are passed straight to the command along with
                    // the method path.
                    CmdInitiateQuant cmdIQ = new CmdInitiateQuant(m_AppManager, psetFileLocations.LastLoadedMethod,
                        dlg.AllCompounds, dlg.RemoveDuplicateTargets, dlg.AppendExisting, dlg.QualifiedOnly);
                    // The command description is taken from the toolbar tool's resolved tooltip,
                    // the same pattern used for the save and open commands.
                    cmdIQ.Description = this.ultraToolbarsManager1.Tools["Initiate Quantitation"].ToolTipTextResolved;
                    SendSynchronouslyToAppLayer(cmdIQ);
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                Agilent.MassSpectrometry.DataAnalysis.DisplayUserMessage.Show(exception);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        #endregion

        #region Ask user to save method

        /// <summary>
        /// Ask the user if they want to save the method.
        /// </summary>
        /// <returns></returns>
        DialogResult AskUserAboutMethodSave()
        {
            // Returns Yes, No or whatever the dialog returns (including Cancel). No is returned
            // without any UI when m_PLState reports nothing to save. When the user has suppressed
            // the prompt, the stored save preference alone decides between Yes and No.
            DialogResult result;
            bool methodSaveNeeded = m_PLState.MethodSaveNeeded;
            if (methodSaveNeeded)
            {
                PSetMessagePreferences psetMessagePreferences = m_AppManager[QualAppSettingsMethod.ParamKeyMessagePreferences]
                    as PSetMessagePreferences;

                // Suppressed prompt: for example, MethodSaveAsNeeded = true makes every call
                // return Yes silently until the preference is changed.
                if (psetMessagePreferences.MethodSuppressMessage)
                {
                    // Message and checkbox are invisible so skip dialog and use user's stored preferences
                    if (psetMessagePreferences.MethodSaveAsNeeded)
                    {
                        result = DialogResult.Yes;
                    }
                    else
                    {
                        result = DialogResult.No;
                    }
                }
                else
                {
                    // Setup the label displayed in the message box.
                    string preMessage = Resources.String_SaveMethodChanges;

                    // Setup the text of the Yes button.
                    string yesButtonText;
                    // The Yes button reads Save when the method can be overwritten in place and
                    // Save As otherwise, matching the two paths in DoAppropriteMethodSave.
                    if (m_PLState.MethodOverwriteAllowed)
                    {
                        yesButtonText = Resources.String_Save;
                    }
                    else
                    {
                        yesButtonText = Resources.SaveAs;
                    }

                    // Display the Message Box.
                    AskUserDialog dlg =
                        new AskUserDialog(yesButtonText, preMessage, true);
                    // The dialog checkboxes start from the stored preferences, so the comparison
                    // below detects only changes the user actually made.
                    dlg.CheckBoxSuppress = psetMessagePreferences.MethodSuppressMessage;
                    dlg.CheckboxSaveAsNeeded = psetMessagePreferences.MethodSaveAsNeeded;
                    SetRightClickMenu(dlg);
                    dlg.ShowInTaskbar = false;
                    result = dlg.ShowDialog();

                    //save last setting
                    if (result != DialogResult.Cancel &&
                        (psetMessagePreferences.MethodSuppressMessage != dlg.CheckBoxSuppress
                         || psetMessagePreferences.MethodSaveAsNeeded != dlg.CheckboxSaveAsNeeded))
                    {
                        psetMessagePreferences.MethodSuppressMessage = dlg.CheckBoxSuppress;
                        psetMessagePreferences.MethodSaveAsNeeded = dlg.CheckboxSaveAsNeeded;
                        CmdSetParameters cmdSetParameters =
                            new CmdSetParameters(m_AppManager, new IParameterSet[] { psetMessagePreferences });
                        cmdSetParameters.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(psetMessagePreferences);
                        // Sent synchronously so the new preferences are stored before this method
                        // returns its result.
                        SendSynchronouslyToAppLayer(cmdSetParameters);
                    }
                }
            }
            else
            {
                result = DialogResult.No;
            }
            return result;
        }

        /// <summary>
        /// Ask and save method.
        /// </summary>
        DialogResult AskAndSaveMethod()
        {
            // Returns Cancel when the user cancels at the prompt or when the save does not
            // complete, and No when the user declines. After a Yes, it returns whatever
            // DoAppropriteMethodSave returns (OK on success), so Yes itself never reaches the
            // caller.
            DialogResult result = DialogResult.OK;
            result = AskUserAboutMethodSave();
            if (result == DialogResult.Cancel)
                return result;

            // Yes passes alwaysSaveAs = false, so an overwritable method is saved in place with no
            // file dialog.
            if (result == DialogResult.Yes)
                result = DoAppropriteMethodSave(false);

            return result;
        }

        /// <summary>
        /// Do appropriate method save.
        /// </summary>
        DialogResult DoAppropriteMethodSave(bool alwaysSaveAs)
        {
            // Two paths. With overwrite allowed and alwaysSaveAs false, the method is saved to its
            // current location. Otherwise a Save As dialog collects a path first. Success is
            // judged by m_PLState.MethodSaveNeeded after the synchronous command: if it is still
            // set, the result is Cancel.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                DialogResult result = DialogResult.OK;

                bool methodOverwrite = m_PLState.MethodOverwriteAllowed;
                if (methodOverwrite && !alwaysSaveAs)
                {
                    try
                    {
                        // Auto-showing of the settings editor is turned off for the duration of
                        // the save; the finally block turns it back on even if the command throws.
                        m_PLState.AutoShowSettingsEditor = false;       // don't auto-show settings editor
                        // A null path and false are passed for an in-place save.
                        CmdSaveDAMethod cmd = new CmdSaveDAMethod(m_AppManager, null, false);
                        cmd.Description = this.ultraToolbarsManager1.Tools["Save Method"].ToolTipTextResolved;
                        SendSynchronouslyToAppLayer(cmd);
                        // The command ran synchronously, so MethodSaveNeeded already reflects the
                        // outcome. If it is still set, the save did not take and the caller sees
                        // Cancel.
                        if (m_PLState.MethodSaveNeeded)
                        {
                            result = DialogResult.Cancel;
                        }
                    }
                    finally
                    {
                        m_PLState.AutoShowSettingsEditor = true;
                    }
                }
                else
                {
                    PSetFileLocations fileLocations = m_AppManager[QualAppSettingsMethod.ParamKeyFileLocations]
                                                      as PSetFileLocations;

                    // put up the file selection dialog window so user can type in file to save
                    string dir = string.Empty;
                    string file = string.Empty;

                    // The initial folder is the parent of the first remembered method path; for
                    // example, a remembered "C:\Methods\a.m" gives "C:\Methods". With no
                    // remembered path, the default method directory is used.
                    if (fileLocations.MethodFileLocation.Count > 0)
                    {
                        file = fileLocations.MethodFileLocation[0];
                        DirectoryInfo dirInfo = Directory.GetParent(file);
                        dir = dirInfo.FullName;
                    }
                    else
                    {
                        dir = CoreUtilities.GetMethodDirectoryPath();
                    }
                    QualFileDialogSaveMethodControl saveMethodDialogControl =
                        new QualFileDialogSaveMethodControl();

                    // Default file names come from the previously selected files. A null list
                    // falls back to a single empty name.
                    if (fileLocations.SelectedFiles != null)
                    {
                        saveMethodDialogControl.Initialize(
                            Resources.MethodFilterString,            // filter pattern
                            @"*.m",                             // file extension
                            dir,                                // initial directory
                            fileLocations.SelectedFiles.ToArray()                    // default file name
                            );
                    }
                    else
                    {
                        saveMethodDialogControl.Initialize(
                            Resources.MethodFilterString,            // filter pattern
                            @"*.m",                             // file extension
                            dir,                                // initial directory
                            new string[] { string.Empty }                    // default file name
                            );
                    }

                    //Don't allow the saving of the X-file if no QEACQMETH.xml exists.                    
                    fileLocations.MethodSaveAllEnabled = m_AppManager.GetCurrentQualDAMethod().DoesAcqMethodExists();
                    // MethodSaveAllEnabled is set on the live parameter set before it is cloned
                    // below, so the dialog's copy carries it. When it is false, SaveOnlyQual is
                    // forced true, which later makes CmdSaveDAMethod's third argument false.
                    if (!fileLocations.MethodSaveAllEnabled)
                        fileLocations.SaveOnlyQual = true;

                    // The dialog control receives both the original set and a clone, and the
                    // user's edits go into the clone. The clone is read back only after OK, so
                    // cancelling leaves the stored file locations untouched.
                    PSetReferences[] parameterSets = new PSetReferences[1];
                    PSetReferences parametersForSaveDialog = new PSetReferences();
                    parametersForSaveDialog.OriginalPSet = fileLocations;
                    parametersForSaveDialog.CurrentPSet = fileLocations.Clone();
                    parameterSets[0] = parametersForSaveDialog;
                    saveMethodDialogControl.ParameterSets = parameterSets;

                    // Display the save method dialog box
                    ITallalorFileSelectionDialog dlg1 = CreateFileDialogAndSetParameters(true, QualHelpIds.SaveMethodDialog, Resources.SaveMethodTitle,
                        DialogMode.Save, dir, false, saveMethodDialogControl);

                    // Any result other than true, including a dismissed dialog, falls to the else
                    // branch and yields Cancel.
                    if (dlg1.ShowDialog() == true)
                    {
                        // Reads the dialog-edited clone; the original set is not used from here
                        // on.
                        fileLocations = saveMethodDialogControl.ParameterSets[0].CurrentPSet as PSetFileLocations;
                        if (fileLocations.SelectedFiles != null)
                        {
                            // Old paths are cleared before the dialog's selection replaces them.
                            fileLocations.SelectedFiles.Clear();  // Clear out previous paths.
                        }

                        fileLocations.MethodFileLocation.Clear();
                        
                        ICoreList<string> selectedMethodFiles = new CoreList<string>();

                        for (int methodCounter = 0; methodCounter < dlg1.SelectedFilePaths.Length; methodCounter++)
                        {
                            selectedMethodFiles.Add(dlg1.SelectedFilePaths[methodCounter]);
                        }
                        fileLocations.SelectedFiles = selectedMethodFiles;
                        // SelectedFiles and MethodFileLocation are assigned the same list
                        // instance, so both hold exactly the paths chosen in the dialog.
                        fileLocations.MethodFileLocation = selectedMethodFiles;

                        CmdSetParameters cmd = new CmdSetParameters(m_AppManager, new IParameterSet[] { fileLocations });
                        cmd.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(fileLocations);
                        // The updated locations are stored before the save command runs.
                        SendSynchronouslyToAppLayer(cmd);

                        // Finally, we call Save Method with the fully-qualified filename

                        // Save Method
                        if (fileLocations.SelectedFiles != null &&
                            fileLocations.SelectedFiles.Count > 0)
                        {
                            try
                            {
                                m_PLState.AutoShowSettingsEditor = false;      // don't auto-show settings editor
                                // Adds the ".m" extension when the chosen name lacks it, and
                                // writes the result back into the list before the path is passed
                                // to the command.
                                fileLocations.SelectedFiles[0] = AppendMethodFileExtension(fileLocations.SelectedFiles[0]);
                                // The third argument is !SaveOnlyQual, so it is false whenever the
                                // acquisition method is missing or the user chose to save only the
                                // qualitative part.
                                CmdSaveDAMethod cmd1 = new CmdSaveDAMethod(m_AppManager, fileLocations.SelectedFiles[0], !fileLocations.SaveOnlyQual); 
                                cmd1.Description = this.ultraToolbarsManager1.Tools["Save Method"].ToolTipTextResolved;
                                SendSynchronouslyToAppLayer(cmd1);

                                // As in the in-place path, a MethodSaveNeeded flag still set after
                                // the synchronous save turns the result into Cancel.
                                if (m_PLState.MethodSaveNeeded)
                                {
                                    result = DialogResult.Cancel;
                                }
                            }
                            finally
                            {
                                m_PLState.AutoShowSettingsEditor = true;
                            }
                        }
                    }
                    else
                    {
                        // The user dismissed the Save As dialog, so callers such as
                        // AskAndSaveMethod treat the save as cancelled.
                        result = DialogResult.Cancel;
                    }
                }

                return result;
            }
            catch (Exception exception)
            {
                // Exceptions are traced and rethrown to the caller, unlike
                // InitiateQuantitation_Click, which shows them to the user.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private string AppendMethodFileExtension(string fileName)
        {
            // Null or empty names are returned unchanged.
            if (!String.IsNullOrEmpty(fileName))
            {
                string ext = Path.GetExtension(fileName);
                // Appends ".m" whenever the extension is not exactly ".m" under ordinal
                // comparison. For example, "run" becomes "run.m", "run.txt" becomes "run.txt.m",
                // and "run.m" stays as it is.
                if (ext != ".m" || ext == String.Empty)
                    fileName += ".m";
            }

            return fileName;
        }

        #endregion

        #region Event Handler to process the AnalysisOpen.Click/MRUList.Click events

        /// <summary>
        /// Event handler to process the AnalysisOpen.Click event
        /// </summary>
        void AnalysisOpenMenuItem_Click(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // Opens one or more data files through the shared file dialog and stores the
                // selection in the file-locations parameter set. If the selection loads a method,
                // the user is first asked about saving the current one, and only then does
                // CmdOpenAnalysisFile run.
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                SaveCurrentMethodSetttingNode();

                // Get File Locations pset to super-impose in Open Analysis Dialog
                PSetFileLocations fileLocations = m_AppManager[QualAppSettingsMethod.ParamKeyFileLocations]
                    as PSetFileLocations;

                string file = string.Empty;
                string dir = string.Empty;

                // The initial folder is the parent of the first remembered analysis path, or the
                // default data path when there is none.
                if (fileLocations.AnalysisFileLocation.Count > 0)
                {
                    file = fileLocations.AnalysisFileLocation[0];
                    DirectoryInfo dirInfo = Directory.GetParent(file);
                    dir = dirInfo.FullName;
                }
                else
                {
                    dir = CoreUtilities.GetDADefaultDataPath();
                }


                QualFileDialogOptionsControl qualFileDialogControl =
                    new QualFileDialogOptionsControl();

                // Same original-plus-clone arrangement as the Save As path. The clone carries the
                // dialog's options, such as the method and result load choices read later.
                PSetReferences[] parameterSets = new PSetReferences[1];
                PSetReferences parametersForOpenAcqDialog = new PSetReferences();
                parametersForOpenAcqDialog.OriginalPSet = fileLocations;
                parametersForOpenAcqDialog.CurrentPSet = fileLocations.Clone();
                parameterSets[0] = parametersForOpenAcqDialog;
                qualFileDialogControl.ParameterSets = parameterSets;
                // Pre-fills the dialog with the previously selected files, or a single empty name
                // when that list is null.
                if (fileLocations.SelectedFiles != null)
                {
                    qualFileDialogControl.Initialize(
                        Resources.DataFileFilterString,            // filter pattern
                        @"*.d",                             // file extension
                        dir,                                // initial directory
                        fileLocations.SelectedFiles.ToArray()                    // default file name
                        );
                }
                else
                {
                    qualFileDialogControl.Initialize(
                        Resources.DataFileFilterString,            // filter pattern
                        @"*.d",                             // file extension
                        dir,                                // initial directory
                        new string[] { string.Empty }                    // default file name
                        );
                }


                // Display the open acq dialog box
                ITallalorFileSelectionDialog dlg1 = CreateFileDialogAndSetParameters(true, QualHelpIds.OpenDataFileDialog, Resources.OpenDataFileTitle,
                    DialogMode.Open, dir, false, qualFileDialogControl);

                // Only a true result proceeds; cancelling the dialog changes nothing.
                if (dlg1.ShowDialog() == true)
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, "Open file (directory) " + fileLocations.AnalysisFileLocation);
                    // From here on, fileLocations refers to the dialog-edited clone, so the load
                    // options below are the user's new choices.
                    fileLocations = qualFileDialogControl.ParameterSets[0].CurrentPSet as PSetFileLocations;
                    if (fileLocations.SelectedFiles != null)
                    {
                        fileLocations.SelectedFiles.Clear();  // Clear out previous paths.
                    }
                    fileLocations.AnalysisFileLocation.Clear();  // Clear out previous paths.

                    ICoreList<string> selectedFiles = new CoreList<string>();
                    for (int fileCounter = 0; fileCounter < dlg1.SelectedFilePaths.Length; fileCounter++)
                    {
                        selectedFiles.Add(dlg1.SelectedFilePaths[fileCounter]);
                    }
                    fileLocations.SelectedFiles = selectedFiles;
                    // Both properties share one new list holding every path chosen in the dialog.
                    fileLocations.AnalysisFileLocation = selectedFiles;
                    
                    // Save the new options whether the method is loaded or not.
                    CmdSetParameters cmd1 = new CmdSetParameters(m_AppManager, new IParameterSet[] { fileLocations });
                    cmd1.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(fileLocations);
                    // The new selection is persisted before the method prompt, so it is kept even
                    // if the user cancels at that prompt.
                    SendSynchronouslyToAppLayer(cmd1);

                    // Ask about Saving Method
                    if (fileLocations.LoadMethodWithAnalysis !=
                        AnalysisMethodLoadOptions.LoadNone)
                    {
                        // The prompt is skipped with LoadNone. A Cancel from the prompt or from
                        // the save aborts the open without loading anything.
                        DialogResult methodResult = AskAndSaveMethod();
                        if (methodResult == DialogResult.Cancel)
                            return;
                    }
                    
                    // create command to pass to appmanager
                    if (fileLocations.SelectedFiles != null &&
                        fileLocations.SelectedFiles.Count > 0)
                    {
                        // Open Analysis
                        try
                        {
                            m_PLState.AutoShowSettingsEditor = false;       // don't auto-show settings editor
                            // All selected files are opened in one command, together with the
                            // method-load, result-load and load-time-script options from the
                            // dialog.
                            CmdOpenAnalysisFile cmd = new CmdOpenAnalysisFile(m_AppManager,
                                fileLocations.SelectedFiles.ToArray(),
                                fileLocations.LoadMethodWithAnalysis,
                                fileLocations.LoadResultsWithAnalysis,
                                 fileLocations.RunLoadTimeScript);
                            cmd.Description = this.ultraToolbarsManager1.Tools["Open Analysis"].ToolTipTextResolved;
                            SendSynchronouslyToAppLayer(cmd);    
                            // When a method was loaded with the data, the method settings node
                            // named in m_PLState.MethodNodeName is highlighted.
                            if (fileLocations.LoadMethodWithAnalysis !=
                                AnalysisMethodLoadOptions.LoadNone)
                            {
                                this.ChangeHighlightedMethodSettingsNode(m_PLState.MethodNodeName);
                            }
                        }
                        finally
                        {
                            // Restores auto-showing of the settings editor even when the open
                            // command throws.
                            m_PLState.AutoShowSettingsEditor = true;
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                // Exceptions are traced and rethrown to the caller.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Builds the shared file-selection dialog and configures it through its interface. The
        /// IFileFilter plug-in is the options control whose ParameterSets the callers read back
        /// after OK. The dialog is owned by this form and appears in the taskbar.
        /// </summary>
        private ITallalorFileSelectionDialog CreateFileDialogAndSetParameters(bool allowMultiSelect, QualHelpIds qualHelpIds, string dialogTitle, DialogMode dialogMode,
            string initialDirectory, bool showSampleInfo, IFileFilter iFileFilter)
        {
            TallalorDialog dialog = new TallalorDialog();
            ITallalorFileSelectionDialog fileSelectionDialog = dialog;
            fileSelectionDialog.AllowMultiSelect = allowMultiSelect;
            fileSelectionDialog.HelpFile = this.m_helpProvider.HelpNamespace;
            // The help id is the numeric value of the enum, formatted with the invariant culture
            // so the digits never depend on the user's locale.
            fileSelectionDialog.HelpId = ((int)qualHelpIds).ToString(CultureInfo.InvariantCulture);
            fileSelectionDialog.DialogTitle = dialogTitle;
            fileSelectionDialog.OpenOrSave = dialogMode;
            fileSelectionDialog.InitialDirectory = initialDirectory;
            fileSelectionDialog.ShowSampleInformation = showSampleInfo;
            fileSelectionDialog.AppPlugIn = iFileFilter;
            fileSelectionDialog.Initialize(dialogMode);
            dialog.Icon = Resources.qual;
            dialog.Owner = this;
            dialog.ShowIcon = true;
            dialog.ShowInTaskbar = true;
            dialog.BringToFront();
            return fileSelectionDialog;
        }

        #endregion
    }
}
