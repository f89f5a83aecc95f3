/*
 * Switches the form between workflows, adds workflow and wizard entries to popup menus, runs
 * wizards, starts a compound command from a typed formula, and rewrites compound results so that
 * mass spectra show their peaks instead of their full XY data. Workflow buttons carry a tag that
 * holds their IWorkflowItem; a click reads that tag and hands the item to ChangeWorkflow, which
 * startup detection also calls without a dialog. ChangeWorkflow updates the workflow configuration
 * parameter set in the settings editor and the feature configuration parameter set in the
 * application manager, then opens the default method and window layout. It ends by clearing stale
 * method popup tools and rebuilding all menus. Commands go to the application layer, synchronously
 * where later steps depend on their result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

using DataDef = Agilent.MassSpectrometry.DataAnalysis;
using QualDef = Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using QualNavUtil = Agilent.MassSpectrometry.DataAnalysis.Qualitative.Navigation.QualNavUtil;
using QualNotifyDef = Agilent.MassSpectrometry.DataAnalysis.Qualitative.INotification;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    partial class QualForm : Form
    {
        /// <summary>
        /// If we receive FileOpen/Query and ImportCef SUCCESSES, Replace the XYData with PeakLists.
        /// Do this because we shouldn't display the XYData if there's a PeakList.
        /// </summary>
        /// <param name="cpdResultList"></param>
        private void ReplaceXyDataWithPeakList(IList<DataDef.ICpdResult> cpdResultList)
        {
            // Locals are declared once and reused for every spectrum in every compound result.
            DataDef.ICoreList<DataDef.IFXData> newDataList;
            DataDef.IFXData clone;
            DataDef.IPeakList peakList;
            DataDef.IFXStore store;
            DataDef.IFXArrayStore arrayStore;
            DataDef.IFXLimits limits;
            double[] peakCenters;
            float[] peakHeights;
            DataDef.IPeak peak;
            DataDef.IMinMaxRange range;
            DataDef.IDataUnits datUnits;
            DataDef.IMassSpectrum massSpec;
            DataDef.IMassSpecDescription msSpecDescr;
            DataDef.IAlgorithmInfo algInfo;

            // Each result's FxDataList is rebuilt into a new list and then assigned back, so items
            // are never removed from the list being enumerated.
            foreach (DataDef.ICpdResult cpdResult in cpdResultList)
            {
                newDataList = new DataDef.CoreList<DataDef.IFXData>();

                foreach (DataDef.IFXData fxData in cpdResult.FxDataList)
                {
                    // Items that are not mass spectra go into the new list unchanged, as the same
                    // references.
                    if (!(fxData is DataDef.IMassSpectrum))
                    {
                        // We don't care about non-mass spectra right now.
                        newDataList.Add(fxData);
                    }
                    else
                    {
                        // Only the clone is changed; it takes the place of the original in the new
                        // list. A spectrum with no peak list is still swapped for its unchanged
                        // clone.
                        clone = fxData.Clone();

                        peakList = clone.PeakList;

                        // Only update the XYdata if the clone has a peaklist
                        if (peakList != null)
                        {
                            store = clone.XYStore;

                            // The sampling type becomes an explicit X list before the store is
                            // checked for array support, so this change applies to any store.
                            store.XSamplingType = DataDef.XSamplingType.XList;
                            arrayStore = store as DataDef.IFXArrayStore;
                            if (arrayStore != null)
                            {
                                limits = store.Limits;

                                // One array slot per peak. For example, three peaks centred at
                                // 100.1, 200.2 and 300.3 give X values {100.1, 200.2, 300.3} and
                                // their heights as the Y values.
                                peakCenters = new double[peakList.Count];
                                peakHeights = new float[peakCenters.Length];

                                for (int ii = 0; ii < peakList.Count; ii++)
                                {
                                    peak = peakList[ii];
                                    peakCenters[ii] = peak.CenterX;
                                    // Heights are narrowed to float to fit the Y array that
                                    // SetData takes.
                                    peakHeights[ii] = (float)peak.Height;
                                }

                                // The range comes from the store's measured X limits, not from the
                                // peak centres, so it keeps the span of the full spectrum.
                                range = new DataDef.MinMaxRange(
                                     limits.MeasuredXMin,
                                     limits.MeasuredXMax);

                                datUnits = store.DataUnits;
                                // The range gets the X value type and unit of the store so the new
                                // data is read in the same units.
                                range.DataValueType = datUnits.XValueType;
                                range.DataUnit = datUnits.XUnit;

                                arrayStore.SetData(
                                    peakCenters,
                                    peakHeights,
                                    -1, // peak search yields non-equally spaced
                                    range);
                            }

                            massSpec = clone as DataDef.IMassSpectrum;

                            // Spectra already marked peak detected keep their description and
                            // history; the others are marked and get an info-only processing
                            // history entry built from this algorithm info.
                            if (massSpec.Description.MSDetails.MSStorageMode != DataDef.MSStorageMode.PeakDetected)
                            {
                                msSpecDescr = massSpec.Description;
                                msSpecDescr.MSDetails.MSStorageMode = DataDef.MSStorageMode.PeakDetected;

                                algInfo = new DataDef.AlgorithmInfo(
                                    "Export",
                                    "SpectrumToCef",
                                    "1.0",
                                    "Agilent Technologies, Inc.",
                                    new List<DataDef.IParameterSet>());
                                DataDef.XYProcessingHistory.CreateAndFillProcessingHistory(
                                    algInfo,
                                    msSpecDescr,
                                    new List<DataDef.IFXData> { clone },
                                    clone);
                                // InfoOnly is set after the history is created, on the history
                                // that now belongs to the clone.
                                clone.XYProcessingHistory.InfoOnly = true;
                            }
                        }
                        newDataList.Add(clone);

                    } // else we have an MS spectrum
                } // for each FX Data item in this CPD result

                // The new list replaces the old one only after every item of this result has been
                // handled.
                cpdResult.FxDataList = newDataList;

            } // for each CPD result
        }

        /// <summary>
        /// Shows the manual formula dialog, seeded with the last formula that parsed, and on OK
        /// sends a compound command for that formula.
        /// </summary>
        void ManualMFG()
        {
            DummyManualMfg dmfg = new DummyManualMfg();
            dmfg.TargetFormula = m_lastManualMfgFormula;
            DialogResult rv = dmfg.ShowDialog();
			// Cancel or any other result does nothing and leaves the stored formula as it was.
			if (rv == DialogResult.OK)
			{
				string mfg = dmfg.TargetFormula;
				bool overrideAssignedSpecies = dmfg.OverrideAssignedSpecies;
				DataDef.Molecule m = null;

				// Parse exceptions are folded into a null result, so bad input and a null return
				// take the same path.
				try
				{
					m = DataDef.Molecule.Parse(mfg);
				}
				catch
				{
					m = null;
				}

                // On a bad formula the user sees a message, and the stored formula is not updated,
                // so the next dialog still shows the last good one.
                if (m == null)
                {
                    MessageBox.Show("Could not parse the formula '" + mfg + "'.");
                    return;
                }
                else
                {
                    // The formula is stored only after it has parsed.
                    m_lastManualMfgFormula = mfg;
                    // The following tricky code works around the CmdMFGCompound constructor by setting
                    // the Description after the command has been constructed.
                    string description = string.Format("XXX{0}XXX", m_lastManualMfgFormula);
                    CmdMFGCompound cmdMfg = new CmdMFGCompound(m_AppManager);
                    cmdMfg.Description = description;
                    // The command is sent asynchronously, so this method returns before the
                    // compound work finishes.
                    SendAsyncToAppLayer(cmdMfg);
                }
            }
        }

        /// <summary>
        /// Menu click handler for workflow buttons; it shows the workflow dialog through
        /// ChangeWorkflow.
        /// </summary>
        void WorkflowMenuItem_Click(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // The tag was set by AddWorkflowsToMenuPopup and carries the workflow item for the
                // clicked button.
                IUIMenuTag tag = e.Tool.SharedProps.Tag as IUIMenuTag;

                IWorkflowItem newItem = tag.WorkflowItem;

                ChangeWorkflow(newItem, true);
            }
            catch (MSDAApplicationException exc)
            {
                // Application exceptions are logged, shown to the user and then swallowed, so the
                // menu click ends normally.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);

                m_AppManager.TraceApplicationLog();
                DataDef.DisplayUserMessage.Show(exc);
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                // Any other exception is rethrown after tracing; the finish trace still runs from
                // the finally block.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Moves the application to a workflow, with an optional confirmation dialog; a null item
        /// only restores a default window layout before the menus are refreshed.
        /// </summary>
        void ChangeWorkflow(IWorkflowItem item, bool showDialog)
        {
            if (item != null)
            {
                DialogResult dlgRes = DialogResult.OK;

                // The workflow configuration parameter set is reached through the settings editor
                // node and its first PSets entry.
                DataDef.IDataItem rootItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.ParamKeyWorkflowConfiguration);

                DataDef.ISettingsEditorItem hostObject = rootItem.DataObj as DataDef.ISettingsEditorItem;
                IPSetWorkflowConfiguration wkflCfg = hostObject.PSets[0].CurrentPSet as IPSetWorkflowConfiguration;

                // The dirty flag is copied in before the dialog or the save check, so both see
                // whether the current method has unsaved changes.
                wkflCfg.IsCurrentMethodDirty = m_PLState.MethodSaveNeeded;

                if (showDialog)
                {
                    DataDef.UIHostDialog dlg = new DataDef.UIHostDialog(hostObject, m_helpProvider.HelpNamespace);
                    dlg.ShowButtons = DataDef.DialogButtons.OK | DataDef.DialogButtons.Cancel;
                    dlg.ShowInTaskbar = false;
                    // The dialog edits the host object's parameter sets; only on OK are the
                    // changes saved through SaveChangedPSets.
                    dlgRes = dlg.ShowDialog();

                    if (dlgRes == DialogResult.OK)
                    {
                        SaveChangedPSets(dlg.ParameterSets);
                    }
                    else
                    {
                        // Cancel leaves the method early, so the tool trimming and menu refresh at
                        // the end are also skipped.
                        return;
                    }
                }
                else
                {
                    // We need to make the Settings Editor Method Items consistent with this 
                    // programatically-loaded workflow.
                    wkflCfg.UseCurrentMethod = false;
                    // With these flags cleared, the default method and layout below are both
                    // loaded and the current method is not saved.
                    wkflCfg.UseCurrentLayout = false;
                    wkflCfg.SaveCurrentMethod = false;
                }

                // Both branches reach this point only with OK: the dialog branch returns on any
                // other result, and the other branch keeps the initial value.
                if (dlgRes == DialogResult.OK)
                {

                    if (wkflCfg.IsCurrentMethodDirty && wkflCfg.SaveCurrentMethod)
                    {
                        // A cancelled save aborts the switch before any workflow setting is
                        // written.
                        DialogResult rv = DoAppropriteMethodSave(false);
                        if (rv == DialogResult.Cancel)
                        {
                            return;
                        }
                    }

                    try
                    {
                        // Important to write the intended workflow so that it will be
                        // the one selected in SBP......
                        QualUtilities.WriteSelectedAppConfigWorflowListName(item.AppConfigMethodExplorerSectionKey);
                    }
                    catch (Exception)
                    {
                    }



                    try
                    {
                        // The cast assumes the stored parameter set is an
                        // IPSetQualFeatureConfiguration; the next line reads from it without a
                        // null check.
                        IPSetQualFeatureConfiguration featConfigPSet = m_AppManager[QualAppSettingsMethod.ParamKeyQualFeatureConfiguration] as IPSetQualFeatureConfiguration;

                        if (featConfigPSet.WorkflowConfigurationKey == item.AppConfigMethodExplorerSectionKey)
                        {
                            // We need to generate a unique workflow configuration key. Do this by tacking a suffix onto 
                            // the name requested in the workflow item.
                            // This is necessary because if we don't do this, the call to OwnedPSetsSucceeded will
                            // reskin the workflow including the method.
                            Random rand = new Random();
                            // The suffix makes the stored key differ from the item's own key.
                            featConfigPSet.WorkflowConfigurationKey = item.AppConfigMethodExplorerSectionKey + " UNIQUE " + rand.ToString();
                        }
                        else
                        {
                            featConfigPSet.WorkflowConfigurationKey = item.AppConfigMethodExplorerSectionKey;
                        }

                        CmdSetParameters cspcmd = new CmdSetParameters(m_AppManager, new DataDef.IParameterSet[] { featConfigPSet });

                        cspcmd.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(featConfigPSet);
                        // Sent synchronously so that the new feature configuration is in place
                        // before the method node is highlighted and the default method is opened.
                        SendSynchronouslyToAppLayer(cspcmd);

                        ChangeHighlightedMethodSettingsNode(m_PLState.MethodNodeName);
                    }
                    catch (Exception)
                    {
                        throw;
                    }


                    if (!wkflCfg.UseCurrentMethod)
                    {
                        // Open the method from the EXE directory....
                        try
                        {
                            // Disable the Settings Editor from opening automatically when the method loads.
                            try
                            {
                                // Auto-show is off only while the method opens; the finally block
                                // turns it back on even when the open throws.
                                m_PLState.AutoShowSettingsEditor = false;

                                // Reads the first informational version attribute of the executing
                                // assembly; indexing the result throws if the attribute is
                                // missing, and that exception is rethrown.
                                System.Reflection.AssemblyInformationalVersionAttribute aiva =
                                    System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyInformationalVersionAttribute), false)[0] as System.Reflection.AssemblyInformationalVersionAttribute;

                                String version = aiva.InformationalVersion;

                                // The path is method directory, then version folder, then the
                                // item's default method file: for method directory D, version V
                                // and file F it becomes D\V\F on Windows.
                                StringBuilder exeDir = new StringBuilder(DataDef.CoreUtilities.GetMethodDirectoryPath());
                                exeDir.Append(System.IO.Path.DirectorySeparatorChar);
                                exeDir.Append(version);
                                exeDir.Append(System.IO.Path.DirectorySeparatorChar);
                                exeDir.Append(item.DefaultMethodFilename);

                                CmdOpenDAMethod cmd = new CmdOpenDAMethod(m_AppManager, exeDir.ToString());
                                // The command description is taken from the Open Method toolbar
                                // tool's tooltip text.
                                cmd.Description = ultraToolbarsManager1.Tools["Open Method"].ToolTipTextResolved;
                                SendSynchronouslyToAppLayer(cmd);
                            }
                            finally
                            {
                                m_PLState.AutoShowSettingsEditor = true;
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }

                    if (!wkflCfg.UseCurrentLayout)
                    {
                        try
                        {
                            StringBuilder fullLayoutPath = new StringBuilder(QualUtilities.GetWindowLayoutPath());
                            fullLayoutPath.Append(System.IO.Path.DirectorySeparatorChar);

                            // Legacy navigation uses the item's DefaultLayoutFilename; any other
                            // navigation type uses CDNDefaultLayoutFilename.
                            if ((m_PLState as PLState).PresentationNavigationType == NavigationType.Legacy)
                            {
                                fullLayoutPath.Append(item.DefaultLayoutFilename);
                            }
                            else
                            {
                                fullLayoutPath.Append(item.CDNDefaultLayoutFilename);
                            }

                            ReadAndLoadNewWindowLayout(fullLayoutPath.ToString());
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }
            }
            else
            {
                // If our settings editor got blown away in a previous instance of the app, 
                // we want to restore it with a sane default.

                try
                {
                    // The null path asks ReadAndLoadNewWindowLayout for its default layout, as the
                    // comment above states.
                    ReadAndLoadNewWindowLayout(null);
                }
                catch (Exception)
                {
                    throw;
                }
            }

            // Trim out the stale tools;

            try
            {
                // This runs after both item paths. The method items popup is emptied so that the
                // menu refresh below starts from no tools.
                Infragistics.Win.UltraWinToolbars.PopupMenuTool popup = settingsEditorToolbarMgr.Tools["Method Items Popup Settings - Settings"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
                popup.Tools.Clear();
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                // Menus are rebuilt last, after the feature configuration and layout have changed.
                OnFeatureConfigurationChanges_AdjustAllMenus();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds a button for each configured workflow to the shared toolbar manager and puts that
        /// button into the given popup once.
        /// </summary>
        void AddWorkflowsToMenuPopup(Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarMgr, Infragistics.Win.UltraWinToolbars.PopupMenuTool popup)
        {
            try
            {
                WorkflowConfig config = new WorkflowConfig();

                IWorkflowItem[] wfItems = config.WorkflowItems;

                foreach (IWorkflowItem wfItem in wfItems)
                {
                    if (wfItem != null)
                    {
                        // The key joins display name and section key with a space using invariant
                        // culture, for example "Name" and "Key" give "Name Key", so the same
                        // workflow gets the same key each time this runs.
                        string key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", wfItem.MenuItemDisplayName, wfItem.AppConfigMethodExplorerSectionKey);

                        Infragistics.Win.UltraWinToolbars.ButtonTool button = new Infragistics.Win.UltraWinToolbars.ButtonTool(key);
                        button.SharedProps.Caption = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.String_Ampersand, wfItem.MenuItemDisplayName);

                        IUIMenuTag tag = new UIMenuTag(button.SharedProps.Caption);
                        // The click handler reads this tag to find the workflow item.
                        tag.WorkflowItem = wfItem;

                        if (wfItem.ConfigTags != null)
                        {
                            // Feature configuration tags are copied only when present, leaving the
                            // tag's default otherwise.
                            tag.FeatureConfigKeyString = wfItem.ConfigTags;
                        }

                        button.SharedProps.Tag = tag;

                        try
                        {
                            // Adding a key that is already there throws; the catch then fetches
                            // the existing button and attaches the new tag, so calling this again
                            // refreshes the tags instead of adding duplicates.
                            ultraToolbarsManager1.Tools.Add(button);
                        }
                        catch (Exception)
                        {
                            string strKey = button.Key;

                            button = ultraToolbarsManager1.Tools[strKey] as Infragistics.Win.UltraWinToolbars.ButtonTool;

                            button.SharedProps.Tag = tag;
                        }

                        try
                        {
                            // The indexer lookup serves as an existence test; when it throws, the
                            // key is added to the popup, so each key appears at most once.
                            Infragistics.Win.UltraWinToolbars.ToolBase tool = popup.Tools[button.Key];
                        }
                        catch (Exception)
                        {
                            popup.Tools.AddTool(button.Key);
                        }

                    } // foreach tool
                }
            }
            catch (Exception exc)
            {
                // Any failure is traced and rethrown to the caller.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Picks a workflow to load at startup, if any, and applies it without a dialog; otherwise
        /// it only sets up the pane tooltips.
        /// </summary>
        private void DetectAndLoadInitialWorkflow()
        {
            try
            {
                WorkflowConfig config = new WorkflowConfig();

                IWorkflowItem[] wfItems = config.WorkflowItems;

                IWorkflowItem initialLoadWorkflow = null;

                // The saved selection name is used only to test whether a workflow has been chosen
                // before; its value is never matched against the items.
                String strSelWorkflowListName = QualUtilities.ReadSelectedAppConfigWorflowListName();
                String strForInitialLoadWorkflow = QualUtilities.ReadForInitialLoadWorkflow();

                if (wfItems.Length > 0)
                {
                    // A non-empty initial-load setting has priority. The loop has no break, so
                    // when several items match, the last one is chosen, and when none matches
                    // nothing is loaded, even if no workflow was selected before.
                    if (strForInitialLoadWorkflow.Length > 0)
                    {
                        // App.config has detected a workflow for initial load.
                        // Pick it (setting remains one-time only).

                        foreach (IWorkflowItem wfItem in wfItems)
                        {
                            if (wfItem.AppConfigWorkflowConfigKey == strForInitialLoadWorkflow)
                            {
                                initialLoadWorkflow = wfItem;
                            }
                        }
                    }
                    else if (strSelWorkflowListName.Length == 0)
                    {
                        // With no initial-load setting and no saved selection, the first
                        // configured workflow is used. An empty item array leaves the choice null.
                        initialLoadWorkflow = wfItems[0];
                    }
                }

                if (initialLoadWorkflow == null)
                {
                    // Tooltips are initialised here only when no workflow is applied.
                    InitializeOurPaneTooltips();
                }
                else
                {
                    // We need to tell the POL this instance's layout selection. Since we
                    // haven't read our POLs UI state yet, when we write the new 
                    // path will be removed as bogus in PLState.ProcessUIState().

                    try
                    {
                        // showDialog is false, so ChangeWorkflow clears the use-current flags and
                        // loads the item's default method and layout.
                        ChangeWorkflow(initialLoadWorkflow, false);
                    }
                    catch (MSDAApplicationException exc)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);

                        m_AppManager.TraceApplicationLog();
                        // Application exceptions from the switch are shown to the user and do not
                        // stop startup; any other exception reaches the outer handler and is
                        // rethrown.
                        DataDef.DisplayUserMessage.Show(exc);
                    }
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Menu click handler for wizard buttons; it runs the wizard named in the button's tag.
        /// </summary>
        void WizardsMenuItem_Click(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                IUIMenuTag tag = e.Tool.SharedProps.Tag as IUIMenuTag;

                // The wizard details come from the tag set in AddWizardsToMenuPopup.
                IWizardDetails wizardDetails = tag.WizardDetails;

                // A new engine, details store, parameter set and script environment are created
                // for each click, so no wizard state carries over between runs.
                WizardEngine wizard = new WizardEngine(m_AppManager, new WizardDetailsStore());

                QualScriptParameters scriptParams = new QualScriptParameters();

                // Script environment sets up back and forward navigation delegates.

                QualScriptEnvironment scriptEnv = new QualScriptEnvironment(m_AppManager, scriptParams);
                
                // Runs the wizard by its ID within the environment built above.
                wizard.Run(wizardDetails.WizardID, scriptEnv);
            }
            catch (MSDAApplicationException exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);

                m_AppManager.TraceApplicationLog();
                // Application exceptions are shown and swallowed; others are traced and rethrown,
                // and the finish trace still runs.
                DataDef.DisplayUserMessage.Show(exc);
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
        /// Adds a button for each known wizard to the shared toolbar manager and to the given
        /// popup, following the same add-or-reuse pattern as the workflow buttons.
        /// </summary>
        void AddWizardsToMenuPopup(Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarMgr, Infragistics.Win.UltraWinToolbars.PopupMenuTool popup)
        {
            try
            {

                // Wizard details come from a static call on WizardDetailsStore, not from an
                // instance.
                WizardDetails[] wizardDetails = WizardDetailsStore.GetAllWizardDetails();

                foreach (WizardDetails detail in wizardDetails)
                {
                    if (detail != null)
                    {
                        // The key joins the menu name and the wizard ID with a space, formatted
                        // with invariant culture.
                        string key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", detail.WizardMenuName , detail.WizardID);

                        Infragistics.Win.UltraWinToolbars.ButtonTool button = new Infragistics.Win.UltraWinToolbars.ButtonTool(key);
                        button.SharedProps.Caption = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.String_Ampersand, detail.WizardMenuName);

                        IUIMenuTag tag = new UIMenuTag(button.SharedProps.Caption);
                        tag.WizardDetails = detail;

                        if (detail.ConfigTag != null)
                        {
                            // The configuration tag is copied only when present.
                            tag.FeatureConfigKeyString = detail.ConfigTag;
                        }

                        button.SharedProps.Tag = tag;

                        try
                        {
                            // A duplicate key throws; the existing button is then fetched and its
                            // tag replaced with the new one.
                            ultraToolbarsManager1.Tools.Add(button);
                        }
                        catch (Exception)
                        {
                            string strKey = button.Key;

                            button = ultraToolbarsManager1.Tools[strKey] as Infragistics.Win.UltraWinToolbars.ButtonTool;

                            button.SharedProps.Tag = tag;
                        }

                        // The popup tool is kept in a variable here because its grouping flag is
                        // set below.
                        Infragistics.Win.UltraWinToolbars.ToolBase tool = null;

                        try
                        {
                            tool = popup.Tools[button.Key];
                        }
                        catch (Exception)
                        {
                            // When the lookup throws, the key is added and the new popup tool is
                            // kept, so the group flag below applies to found and new tools alike.
                            tool = popup.Tools.AddTool(button.Key);
                        }

                        if (detail.BeginGroup)
                        {
                            // IsFirstInGroup is only ever set here, never cleared, so a tool
                            // already marked keeps the mark even if BeginGroup later turns false.
                            tool.InstanceProps.IsFirstInGroup = true;
                        }
                            
                    } // foreach tool
                }
            }
            catch(Exception exc)
            {
                // Any failure is traced and rethrown to the caller.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
        }
    } // class
} // namespace
