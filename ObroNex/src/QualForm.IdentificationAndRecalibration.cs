namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    #region Using Directives

    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinStatusBar;

    #endregion Using Directives

    partial class QualForm
    {
        #region Event Handlers

        #region Menu Events

        #region Tool Menu Events



        private void RunCreateCompoundFromSpectraMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                CmdCreateCompound cmd = new CmdCreateCompound(m_AppManager, null, null);
                SendAsyncToAppLayer(cmd);
                
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void RunLibrarySearchForSpectraMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                CmdLibaraySearchSpectrum cmd = new CmdLibaraySearchSpectrum(m_AppManager);
                cmd.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(cmd);
                
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void RunLibrarySearchForCompoundsMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                CmdLibaraySearchCompound cmd = new CmdLibaraySearchCompound(m_AppManager);
                cmd.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(cmd);
                
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void RunLibrarySearchUsingNISTMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                 CmdNISTLauncher cmd = new CmdNISTLauncher(m_AppManager);
                 cmd.Description = e.Tool.ToolTipTextResolved;
                 SendAsyncToAppLayer(cmd);
                
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Opens the settings editor for a manual identification on the first difference-result
        /// node, then runs CmdManuallyIdentify synchronously if the user presses OK. An empty node
        /// array throws at the index below.
        /// </summary>
        private void AddEditManualIdentificationMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                //We only enable this menu item when either:
                //	1)  There is no identification,    or
                //	2)  There is a manual identification.

                IDataItem[] dataItems = m_PLState.WindowNodes_DifferenceResults();
                IDataItem dataItem = dataItems[0];

                // See if there is an identification on the target data object.
                IManualIdResultPlus manualIdResult = null;
                // Only compounds and spectra can carry a manual identification result. Any other
                // item type leaves without showing anything.
                switch (dataItem.ItemType)
                {
                    case ItemType.Compound :
                        ICompound compound = dataItem.DataObj as ICompound;
                        manualIdResult = compound.ResultList.ResultOfType(typeof(IManualIdResultPlus)) as IManualIdResultPlus;
                        break;

                    case ItemType.Spectrum :
                        ISpectrum spectrum = dataItem.InnerDataObject as ISpectrum;
                        manualIdResult = spectrum.ResultList.ResultOfType(typeof(IManualIdResultPlus)) as IManualIdResultPlus;
                        break;

                    default :
                        return;     // This shouldn't happen.  Fail quietly
                }

                //Get the first app settings node under the node:
                //		Spectra -> Manual Identification
                //Just getting the first maybe all that is necessary for this dialog.
                IDataItem settingsDataItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyAddEditManualIdentification);
                ISettingsEditorItem settingsEditorItem = settingsDataItem.DataObj as ISettingsEditorItem;

                // Fill in the parameter set to be displayed on the settings editor.
                if (manualIdResult != null)
                {
                    PSetReferences[] PSetRef = new PSetReferences[1];
                    PSetRef[0] = new PSetReferences();
                    PSetManualIDResult psetManualIDResult = manualIdResult.ManualIdPSet as PSetManualIDResult;
                    // A result PSet saved without a usage key takes the key of the editor's
                    // default PSet, so it is saved under the same usage.
                    if (string.IsNullOrEmpty(psetManualIDResult.UsageKey))
                    {
                        psetManualIDResult.UsageKey = settingsEditorItem.PSets[0].CurrentPSet.UsageKey;
                    }
                    PSetRef[0].CurrentPSet = psetManualIDResult;
                    ((PSetManualIDResult)PSetRef[0].CurrentPSet).InEditMode = true;

                    // The original PSet is a clone taken after InEditMode is set, so the editor
                    // has an unchanged copy to compare against or to revert to.
                    PSetRef[0].OriginalPSet = PSetRef[0].CurrentPSet.Clone() as IParameterSet;

                    ((SettingsEditorItem)settingsEditorItem).SetPSets = PSetRef;
                }
                else
                {
                    ((PSetManualIDResult)settingsEditorItem.PSets[0].CurrentPSet).InEditMode = false;
                }


                // Create the dialog that will become the Settings Editor.
                UIHostDialog settingsEditorDialog = new UIHostDialog(settingsEditorItem, m_helpProvider.HelpNamespace);
                settingsEditorDialog.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
                settingsEditorDialog.ShowInTaskbar = false;

                // Allow the user to provide parameters on the Settings Editor.
                DialogResult settingsEditorResult = settingsEditorDialog.ShowDialog();

                // If the result is OK...
                if (settingsEditorResult == DialogResult.OK)
                {
                    // First save the parameters so that the user can retrieve them at a later time.
                    SaveChangedPSets(settingsEditorItem.PSets);

                    // This is read after SaveChangedPSets, so the command receives the PSet as the
                    // user edited it.
                    PSetManualIDResult psetResult = settingsEditorItem.PSets[0].CurrentPSet as PSetManualIDResult;

                    // Next run the Manually Identify command.
                    CmdManuallyIdentify cmd = new CmdManuallyIdentify(m_AppManager, psetResult, dataItem.ItemID);
                    cmd.Description = e.Tool.ToolTipTextResolved;

                    // Sent synchronously, unlike the other commands here, so the identification is
                    // finished before the handler returns.
                    SendSynchronouslyToAppLayer(cmd, true);
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        private void ClearManualIdentificationMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                throw new System.NotImplementedException("The Clear Manual Identification operation is not implemented yet.");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Showing the pane runs the same path as a menu click that has no event args, so the data
        /// item comes from the calibratable-item query.
        /// </summary>
        private void RecalibrateMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            this.RecalibrateMenuItem_Click(null, null);
        }

        /// <summary>
        /// Only hides the pane. Any exception thrown while adjusting it is swallowed, so closing
        /// never fails.
        /// </summary>
        private void RecalibrateMenuItem_Close(bool close, bool saveProperties, IUIWrapper wrapper)
        {
            try
            {
                this.m_PLMgrUtilities.AdjustOurPane(this.m_recalibrationWrapper, false, false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the recalibration pane and fills it for one TOF spectrum. The spectrum comes from
        /// the menu tag when there are event args, otherwise from a query that must return exactly
        /// one calibratable item. A null sender and null event args are allowed, because
        /// RecalibrateMenuItem_Show calls this method that way.
        /// </summary>
        private void RecalibrateMenuItem_Click(object sender, ToolClickEventArgs eventArgs)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // This property is used to show-or-not-show the Recalibrate dialog
                m_PLMgrUtilities.AdjustOurPane( this.m_recalibrationWrapper, true, true );

                PSetReferences[] psetReference = null;
                IPSetLastCalibrationInfo toolWindowCalibrationInfo = null;

                // Create returning true means the pane was just built, so the calibration PSet is
                // read from the tool window node. Returning false means it already existed, so the
                // PSet is taken from the parameter sets the pane already holds.
                if (m_recalibrationWrapper.Create(m_helpProvider))
                {
                    // We are creating the Recalibrate eDP (via Wrapper.Create),
                    // the eDP framework passes our saved PSets exclusively in this
                    // call.  The same PSets (restored from bookmark or from saved
                    // tool settings)) show up in Wrapper.Tag RecalibrationUI.OnSetData.

                    psetReference = m_PLState.GetPSetFromToolWindowNode(QualAppSettingsMethod.ParamKeyLastCalibrationInfo);
                    // An empty array leaves toolWindowCalibrationInfo null, and the SelectedRanges
                    // access further down then throws.
                    if (psetReference.Length > 0)
                    {
                        toolWindowCalibrationInfo = psetReference[0].CurrentPSet as IPSetLastCalibrationInfo;
                    }
                }
                else
                {
                    // The Recalibrate eDP already exists, we got here from the
                    // Window menu or a readissue was detected.  PSets are
                    // saved in WrapperRecalibration.IUIToolDisplay.Parameters

                    psetReference = m_recalibrationWrapper.IUIToolDisplay.ParameterSets;

                    // Keeps only the first last-calibration PSet and narrows psetReference to that
                    // single entry. If none is found, psetReference keeps the full list and
                    // toolWindowCalibrationInfo stays null.
                    foreach (PSetReferences psetRef in psetReference)
                    {
                        toolWindowCalibrationInfo = psetRef.CurrentPSet as IPSetLastCalibrationInfo;
                        if (toolWindowCalibrationInfo != null)
                        {
                            psetReference = new PSetReferences[1];
                            psetReference[0] = psetRef;
                            break;
                        }
                    }
                }

                // We have edit-state data in two places: in the tool eDP, and
                // in the PSet, toolWindowCalibrationInfo we just pulled out of
                // the framework.  These should always be in sync, because the
                // first time the PLMgr saved them, which we have shadowed and
                // not allowed them to be saved to the DataObject in SetData().

                if (toolWindowCalibrationInfo.SelectedRanges != null)
                {
                    // Old selected ranges are dropped first, so a spectrum without an MSResults
                    // selection starts with no calibration points.
                    toolWindowCalibrationInfo.SelectedRanges.Clear();
                }

                ITofSpectrum targetSpectrum = null;
                IDataItem dataItem = null;

                // An Edit Message was sent by PMManager describing the selected
                // spectrum.  In QualForm.UaEditMessage, we saved the dataItem on
                // the Tool eDP and sent RunCommand("Recalibrate").  When we arrive
                // here we also have the DataItem in EventArgs.
                if (eventArgs != null)
                {
                    // The clicked tool is looked up again by key in the toolbar manager, because
                    // the data item rides on that tool's shared Tag and not on eventArgs itself.
                    ButtonTool targetTool = this.ultraToolbarsManager1.Tools[eventArgs.Tool.Key] as ButtonTool;
                    IUIMenuTag menuTag = targetTool.SharedProps.Tag as IUIMenuTag;
                    dataItem = menuTag.IDataItem;
                }

                if (dataItem != null)
                {
                    targetSpectrum = dataItem.InnerDataObject as ITofSpectrum;

                    // If the MSResults window is open, use it's selected x-axis points
                    // to select calibration peaks in the spectrum.
                    // Otherwise our selection point list has already been cleared.
                    if (m_msResultsWrapper.Exists)
                    {
                        toolWindowCalibrationInfo.SelectedRanges = m_msResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(dataItem.ItemID);
                    }

                    // Set the title of our pane to reflect the job settings file name + spectrum name
                    m_PLMgrUtilities.SetTitleOnWindowPane( this.m_recalibrationWrapper );
                }
                else
                {
                    // It is definately the case that not every selectable item in any project type
                    // is calibratable.  The following query will report how many side spectra are
                    // capable of calibration with the given settings.

                    IDataItem[] data = m_recalibrationWrapper.DataItemQueryRunDelegate();

                    // Any count other than one, including zero, shows the invalid range selection
                    // message and leaves without changing the pane's PSets or Tag.
                    if (data.Length == 1)
                    {
                        // We give the dataItem to the Tool's Tag property here
                        // so that the RecalibrationUI object (see setEventHandlers() in
                        // QualForm_Recalibrate.cs) can find the initial m/z range.
                        dataItem = data[0];
                        targetSpectrum = dataItem.InnerDataObject as ITofSpectrum;

                        // If the MSResults window is open, use it's selected x-axis points
                        // to select calibration peaks in the spectrum.
                        // Otherwise our selection point list has already been cleared.
                        if (m_msResultsWrapper.Exists)
                        {
                            toolWindowCalibrationInfo.SelectedRanges = m_msResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(dataItem.ItemID);
                        }

                        // Set the title of our pane to reflect the job settings file name + spectrum name
                        m_PLMgrUtilities.SetTitleOnWindowPane( this.m_recalibrationWrapper );
                     }
                    else 
                    {
                        PLUserMessage plMessage = new PLUserMessage(PLMessage.qual_00090_QualFormInvalidRangeSelection);
                        MSDAApplicationException msdaException = new MSDAApplicationException (plMessage);
                        DisplayUserMessage.Show (msdaException);
                        return;
                    }
                }

                // Ranges that UseRangeForConditionalPopup rejects are cleared rather than passed
                // to the pane. SelectedRanges must be non-null here, or Clear throws.
                if (m_PLState.UseRangeForConditionalPopup(toolWindowCalibrationInfo.SelectedRanges) == false)
                {
                    toolWindowCalibrationInfo.SelectedRanges.Clear();
                }

                // Opening our tool window with the TOF Recalibration toolbar command
                // does not use peak highlighting.  There is a peak selection toolbar
                // button to the right of the toolbar we need to observe.
                if (eventArgs == null || eventArgs.Tool.OwningMenu == null)
                {
                    toolWindowCalibrationInfo.UseHighlightedPeaks = false;
                }
                else
                {
                    switch (eventArgs.Tool.OwningMenu.Key)
                    {
                        case "Spectra":
                        case "TreeviewUserSpectraPopup":
                        case "TreeviewCompoundSpectraPopup":
                        case "SpectrumResultsPopupMenuTool":
                        {
                            toolWindowCalibrationInfo.UseHighlightedPeaks = false;
                            break;
                        }

                        // From the peak list popup, the highlighted peak takes the place of the
                        // range selection, so ranges picked earlier are cleared.
                        case "PeakListPopupMenuTool":
                        {
                                // Only one peak highlighted at a time.
                                toolWindowCalibrationInfo.UseHighlightedPeaks = true;

                                // Set the current points on our status object to the highlighted peak.
                                if (toolWindowCalibrationInfo.SelectedRanges != null)
                                {
                                    toolWindowCalibrationInfo.SelectedRanges.Clear();
                                }
                            break;
                        }
                    }
                }

                // Assigned only after all edits to toolWindowCalibrationInfo are done. Tag must be
                // set before Initialize, because the recalibration UI reads the initial m/z range
                // from the data item held in Tag.
                m_recalibrationWrapper.IUIToolDisplay.ParameterSets = psetReference;
                m_recalibrationWrapper.Tag = dataItem;
                m_recalibrationWrapper.IRecalibrationUI.Initialize (targetSpectrum);
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// With more than one analysis, clears only the analyses picked in the dialog. With one
        /// analysis or fewer, null ids are passed for the whole project.
        /// </summary>
        private void RecalibrateClearMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // If there are more than one analyses in the project, then prompt the
                // user: "Select the analysis for which to clear recalibrations."  Clear

                //     All Recalibrations (title)
                //     Analyses    [list of analyses)
                //     Clear Recalibrations for
                //     (•) Spectrum Selected
                //     ( ) Highlighted Analyses
                //     ( ) All Analyses
                //     [  OK  ] [ Cancel ] [  Help  ]
                IDataItem[] thefiles = m_PLState.AnalysisFileNodes;
                IDataItem[] highlightedFiles = m_PLState.AnalysisFileExhibitOnNodes;

                if (thefiles.Length > 1)
                {
                    SelectAnalysisDialog sad = new SelectAnalysisDialog();
                    sad.AnalysisFiles = thefiles;
                    sad.HighlightFiles = highlightedFiles;
                    sad.TargetDialog = SelectAnalysisTarget.ClearRecal;
                    InitializeOurHelp(sad, QualHelpIds.ClearRecalibrationSelectAnalysisMenuItem);

                    sad.ShowInTaskbar = false;
                    DialogResult drCalOption = sad.ShowDialog();

                    // Only Yes counts as acceptance. Cancel, or a null selection, leaves without
                    // sending anything.
                    if (drCalOption == DialogResult.Yes && sad.SelectedFiles != null)
                    {
                        int[] arrayOfItemIds = new int[sad.SelectedFiles.Length];                    
                        for (int i = 0; i < sad.SelectedFiles.Length; i++)
                        {
                            arrayOfItemIds[i] = sad.SelectedFiles[i].ItemID;
                        }

                        CmdClearRecalibrationInAnalysis recalibrationClear = new CmdClearRecalibrationInAnalysis(this.m_AppManager, arrayOfItemIds);
                        recalibrationClear.Description = e.Tool.ToolTipTextResolved;

                        SendAsyncToAppLayer (recalibrationClear);
                    }
                }
                else
                {
                    CmdClearRecalibrationInAnalysis recalibrationClear = new CmdClearRecalibrationInAnalysis(this.m_AppManager, null);
                    recalibrationClear.Description = e.Tool.ToolTipTextResolved;

                    SendAsyncToAppLayer (recalibrationClear);
                }
                
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Calculate has to finish before Apply, because Apply sends the PSet that the calculation
        /// just filled in.
        /// </summary>
        private void CalcApplyRecalibrationMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                m_recalibrationWrapper.IUIToolDisplay.Calculate();
                this.ApplyRecalibrationMenuItem_Click(sender, e);
                
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void ApplyRecalibrationMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                m_recalibrationWrapper.IRecalibrationUI.Apply ();

                IPSetTofCalibration pSetTofCalibration = null;
                // Uses the first TOF calibration PSet. If there is none, the command receives
                // null.
                foreach( PSetReferences psetRef in m_recalibrationWrapper.IUIToolDisplay.ParameterSets)
                {
                    pSetTofCalibration = psetRef.CurrentPSet as IPSetTofCalibration;
                    if (pSetTofCalibration != null)
                        break;
                }

                CmdApplyRecalibration cmd = new CmdApplyRecalibration(m_AppManager, pSetTofCalibration);
                cmd.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(cmd);
                
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void SaveRecalibrationToSpectraMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                IPSetTofCalibration pSetTofCalibration = null;
                foreach( PSetReferences psetRef in m_recalibrationWrapper.IUIToolDisplay.ParameterSets)
                {
                    pSetTofCalibration = psetRef.CurrentPSet as IPSetTofCalibration;
                    if (pSetTofCalibration != null)
                        break;
                }

                CmdSaveRecalibrationToSpectra cmd = new CmdSaveRecalibrationToSpectra(m_AppManager, pSetTofCalibration);
                cmd.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(cmd);
                
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void SaveRecalibrationToAnalysisMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                IPSetTofCalibration pSetTofCalibration = null;
                foreach( PSetReferences psetRef in m_recalibrationWrapper.IUIToolDisplay.ParameterSets)
                {
                    pSetTofCalibration = psetRef.CurrentPSet as IPSetTofCalibration;
                    if (pSetTofCalibration != null)
                        break;
                }

                // If there are more than one analyses in the project, then prompt the
                // user: "Select the analysis where recalibrations should be stored"  Save Recalibration To

                //     Analysis (title)
                //     Analyses    [list of analyses)
                //     Store Recalibrations in
                //     (•) Spectrum Selected
                //     ( ) Highlighted Analyses
                //     ( ) All Analyses
                //     [  OK  ] [ Cancel ] [  Help  ]

                IDataItem[] thefiles = m_PLState.AnalysisFileNodes;
                IDataItem[] highlightedFiles = m_PLState.AnalysisFileExhibitOnNodes;

                // With a single analysis, null ids are passed and the command picks the target on
                // its own. The same PSet is used in both branches.
                if (thefiles.Length > 1)
                {
                    SelectAnalysisDialog sad = new SelectAnalysisDialog();
                    sad.AnalysisFiles = thefiles;
                    sad.HighlightFiles = highlightedFiles;
                    sad.TargetDialog = SelectAnalysisTarget.SaveCal;
                    InitializeOurHelp(sad, QualHelpIds.SaveRecalibrationToAnalysisSelectAnalysisMenuItem);

                    sad.ShowInTaskbar = false;
                    DialogResult drCalOption = sad.ShowDialog();

                    if (drCalOption == DialogResult.Yes && sad.SelectedFiles != null)
                    {
                        int[] arrayOfItemIds = new int[sad.SelectedFiles.Length];                    
                        for (int i = 0; i < sad.SelectedFiles.Length; i++)
                        {
                            arrayOfItemIds[i] = sad.SelectedFiles[i].ItemID;
                        }

                        CmdSaveRecalibrationToAnalysis cmd = new CmdSaveRecalibrationToAnalysis (m_AppManager, pSetTofCalibration , arrayOfItemIds);
                        cmd.Description = e.Tool.ToolTipTextResolved;
                        SendAsyncToAppLayer(cmd);
                    }
                }
                else
                {
                    CmdSaveRecalibrationToAnalysis cmd = new CmdSaveRecalibrationToAnalysis (m_AppManager, pSetTofCalibration , null );
                    cmd.Description = e.Tool.ToolTipTextResolved;
                    SendAsyncToAppLayer(cmd);
                }
                
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void ClearRecalibrationMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // If there are more than one analyses in the project, then prompt the
                // user: "Select the analysis for which to clear recalibrations."  Clear

                //     All Recalibrations (title)
                //     Analyses    [list of analyses)
                //     Clear Recalibrations for
                //     (•) Spectrum Selected
                //     ( ) Highlighted Analyses
                //     ( ) All Analyses
                //     [  OK  ] [ Cancel ] [  Help  ]
                IDataItem[] thefiles = m_PLState.AnalysisFileNodes;
                IDataItem[] highlightedFiles = m_PLState.AnalysisFileExhibitOnNodes;

                // As in RecalibrateClearMenuItem_Click, a project with a single analysis passes
                // null ids for the whole project.
                if (thefiles.Length > 1)
                {
                    SelectAnalysisDialog sad = new SelectAnalysisDialog();
                    sad.AnalysisFiles = thefiles;
                    sad.HighlightFiles = highlightedFiles;
                    sad.TargetDialog = SelectAnalysisTarget.ClearRecal;
                    InitializeOurHelp(sad, QualHelpIds.ClearRecalibrationSelectAnalysisMenuItem);

                    sad.ShowInTaskbar = false;
                    DialogResult drCalOption = sad.ShowDialog();

                    if (drCalOption == DialogResult.Yes && sad.SelectedFiles != null)
                    {
                        int[] arrayOfItemIds = new int[sad.SelectedFiles.Length];                    
                        for (int i = 0; i < sad.SelectedFiles.Length; i++)
                        {
                            arrayOfItemIds[i] = sad.SelectedFiles[i].ItemID;
                        }

                        CmdClearRecalibrationInAnalysis recalibrationClear = new CmdClearRecalibrationInAnalysis(this.m_AppManager, arrayOfItemIds);
                        recalibrationClear.Description = e.Tool.ToolTipTextResolved;

                        SendAsyncToAppLayer (recalibrationClear);
                    }
                }
                else
                {
                    CmdClearRecalibrationInAnalysis recalibrationClear = new CmdClearRecalibrationInAnalysis(this.m_AppManager, null);
                    recalibrationClear.Description = e.Tool.ToolTipTextResolved;

                    SendAsyncToAppLayer (recalibrationClear);
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        
        // Match Sequences
        // Run our bio sequence matching command
        private void MatchSequencesMenuItem_Clicked(object sender, ToolClickEventArgs e)
        {
            // Get the available Analysis files
            IDataItem[] thefiles = m_PLState.AnalysisFileNodes;
            int count = thefiles.Length;

            DialogResult dialogResult = DialogResult.Yes;

            // Any link definition in progress is ended before matching, so the editor is not left
            // in link mode.
            if (m_sequenceEditorWrapper.Exists)
            {
                if (m_sequenceEditorWrapper.IUISequenceDisplay.DefineLinkMode)
                {
                    m_sequenceEditorWrapper.IUISequenceDisplay.DefineLinkMode = false;
                }
            }

            // Select Analysis Dialog
            if (count > 1)
            {
                SelectAnalysisDialog sad = new SelectAnalysisDialog();
                sad.AnalysisFiles = thefiles;
                sad.HighlightFiles = m_PLState.AnalysisFileExhibitOnNodes;
                sad.TargetDialog = SelectAnalysisTarget.MatchSequences;
                InitializeOurHelp(sad, QualHelpIds.MatchSequencesOnAnalysisDialog);

                sad.ShowInTaskbar = false;
                dialogResult = sad.ShowDialog();

                // A null selection counts as Cancel, and no command is sent.
                if (dialogResult == DialogResult.Cancel || sad.SelectedFiles == null)
                {
                    // We can't match sequences
                    dialogResult = DialogResult.Cancel;
                }
                else
                {
                    thefiles = sad.SelectedFiles;
                }

            }
            if (dialogResult == DialogResult.Yes)
            {
                // No item ids are passed when all analysis files are used.
                int[] analysisIds = null;
                // Ids are passed only when the selection is a subset of all analyses. For example,
                // 2 of 3 files gives an array of two ids, and all 3 of 3 gives null.
                if (thefiles.Length != count)
                {
                    analysisIds = new int[thefiles.Length];
                    for (int i = 0; i < thefiles.Length; i++)
                    {
                        analysisIds[i] = thefiles[i].ItemID;
                    }

                }
                CmdBioMatch cmd = new CmdBioMatch(m_AppManager, analysisIds);
                cmd.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(cmd);
            }
        }

        private void EditModificationsMenuItem_Clicked(object sender, ToolClickEventArgs e)
        {
            this.ModificationsMenuItem_Clicked(m_sequenceEditorWrapper, PLState.KeySequenceWindowModifications);
        }

        private void AppliedModificationsMenuItem_Clicked(object sender, ToolClickEventArgs e)
        {
            this.ModificationsMenuItem_Clicked(m_sequenceViewerWrapper, PLState.KeySequenceWindowModificationsApplied);
        }

        /// <summary>
        /// Chemist will get the modifications dialog with input that emulates 
        /// using the Assign\Modifications\ on the plate editor user interface.
        /// </summary>
        private void ModificationsMenuItem_Clicked(IUIWrapper wrapper, string editorKey)
        {
            if (wrapper == null)
            {
                return;
            }

            if (wrapper.Exists)
            {
                wrapper.IUISequenceDisplay.DialogSettingsDataItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(editorKey);
                wrapper.IUISequenceDisplay.Modifications(BioAnnotationAction.Normal);
            }
        }

        // Links
        private void NewLinkMenuItem_Clicked(object sender, ToolClickEventArgs e)
        {
            if (m_sequenceEditorWrapper.Exists)
            {
                StateButtonTool tool = e.Tool as StateButtonTool;
                // Link mode follows the toggle state of the state button. This assumes the clicked
                // tool is a StateButtonTool.
                m_sequenceEditorWrapper.IUISequenceDisplay.DefineLinkMode = tool.Checked;
            }
        }

        #endregion Tool Menu Events

        #endregion Menu Events
        #endregion
    }
}
