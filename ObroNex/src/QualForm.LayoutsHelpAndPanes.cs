/*
 * Handles the form's window-layout, help, zoom-range, navigation-mode and pane commands. Layout
 * files are read into, or written from, the layout set held at
 * m_PLState.PSetPresentationLayer.QualWindowLayout, and loading one rebuilds every pane from that
 * set. File-location, zoom-range and navigation-mode changes are wrapped in command objects and
 * sent through SendSynchronouslyToAppLayer instead of being written into the application settings
 * here. The pane Show methods share one sequence: adjust the dock pane, let the wrapper create its
 * control, hook events on a fresh creation, then load properties and fill data. Most handlers
 * trace Start and Finish and rethrow any exception after tracing its message.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Qualitative Form
    /// </summary>
    internal partial class QualForm : Form
    {
        //---------------------------------------------------------
        /// <summary>
        /// LoadLayoutMenuItems_Click - load a window layout chosen by the user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void LoadLayoutMenuItems_Click(object sender, ToolClickEventArgs e)
        {
            // Any exception is traced with its message and rethrown unchanged, so the caller still
            // sees it, and the finally block logs Finish on both paths; the other traced handlers
            // below follow the same pattern.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // The file-locations set supplies the dialog's starting folder and file name and
                // later records the choice; if the stored entry is not an IPSetFileLocations the
                // cast gives null, and the property reads below throw into the catch.
                IPSetFileLocations fileLocationSet = m_AppManager[QualAppSettingsMethod.ParamKeyFileLocations] as IPSetFileLocations;

                //-------------------------------------------------
                // display system templates and user defined
                OpenFileDialog openFileDialog = new OpenFileDialog();

                // With CheckFileExists the dialog accepts only files that exist, so
                // ReadAndLoadNewWindowLayout is not handed a missing path from this handler.
                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;
                // The xml extension is appended when the user types a name without one.
                openFileDialog.DefaultExt = "xml";
                // The filter text comes from a resource format string with the assembly title
                // placed into it.
                openFileDialog.Filter = string.Format(Resources.String_LayoutFiles, m_AssemblyTitle);
                // The dialog opens on the folder and file remembered from the last load or save of
                // a layout.
                openFileDialog.InitialDirectory = fileLocationSet.WindowLayoutDirectory;
                openFileDialog.FileName = fileLocationSet.WindowLayoutFilename;
                openFileDialog.Multiselect = false;
                // The HelpRequest handler only fires if ShowHelp is true, which the next line
                // sets; it opens the Load Window Layout help topic.
                openFileDialog.HelpRequest += new EventHandler(LoadLayout_HelpRequest);
                openFileDialog.ShowHelp = true;

                // ShowDialog blocks until the dialog closes; any result other than OK leaves both
                // the stored location and the current layout untouched.
                DialogResult result = openFileDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    //-------------------------------------------------
                    // update parameter set for the user
                    fileLocationSet.WindowLayoutDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                    // The chosen path is split so the next dialog opens in the same place; for
                    // example C:\Layouts\mine.xml stores directory C:\Layouts and file name
                    // mine.xml.
                    fileLocationSet.WindowLayoutFilename = Path.GetFileName(openFileDialog.FileName);

                    // The command takes an array of parameter sets, so the single file-locations
                    // set is wrapped as a one-element array.
                    IParameterSet[] setList = new IParameterSet[] { fileLocationSet } as IParameterSet[];
                    CmdSetParameters cmdSet = new CmdSetParameters(m_AppManager, setList);
                    // The command description is built from the set being changed.
                    cmdSet.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(fileLocationSet);

                    // The location is sent before the file is read, so if reading the layout then
                    // throws, the new folder and name have still been recorded.
                    SendSynchronouslyToAppLayer(cmdSet);

                    // The full path from the dialog is passed, not the split parts stored above.
                    ReadAndLoadNewWindowLayout(openFileDialog.FileName);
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
        /// Read the layout method and send to the PLState
        /// </summary>
        /// <param name="filename"></param>
        private void ReadAndLoadNewWindowLayout(string filename)
        {
            // All UI components are closed first, so every pane is rebuilt from the layout that
            // follows, even when filename is null and the layout already in state is simply
            // reapplied.
            m_PLMgrUtilities.CloseAllUIComponents();

            // A null filename skips reading entirely and falls through to reapplying the current
            // layout.
            if (filename != null)
            {
                QualLayoutMethod method = new QualLayoutMethod();
                // Reading errors propagate out of this method, by which point all UI components
                // have already been closed.
                method.ReadMethod(filename);
                // The as-cast gives null both when the file has no entry under this key and when
                // the entry is of another type.
                PSetQualWindowLayout layoutSet = method[QualLayoutMethod.ParamKeyQualWindowLayout] as PSetQualWindowLayout;
                // This replaces the presentation layout wholesale. If the file has no
                // window-layout entry, the layout the state already holds is kept.
                if (layoutSet != null)
                {
                    m_PLState.PSetPresentationLayer.QualWindowLayout = layoutSet;
                }

                // Only drops the local reference; the layout set already assigned to the state is
                // kept.
                method = null;
            }

            //-------------------------------------------------
            // RE-structure the tool pane properties
            LoadQualWindowLayoutSettings(false, false);
            // After the layout settings are reapplied, the steps run in order: pane tooltips, tool
            // enabling for the current navigation type, then hiding unsupported windows.
            InitializeOurPaneTooltips();

            // -------------------------------------------
            // set the tools for the current navigation type
            // this method decides whether tool choices are greyed out or not
            UpdateToolsPerNavigation(((PLState)m_PLState).PresentationNavigationType);

            // -------------------------------------------
            // hide what we don't support in this PLM
            HideUnsupportedWindows();
        }

        /// <summary>
        /// SaveLayoutMenuItems_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void SaveLayoutMenuItems_Click(object sender, ToolClickEventArgs e)
        {
            // Same tracing and rethrow pattern as the load handler.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                //-------------------------------------------------
                // display system templates and user defined
                IPSetFileLocations fileLocationSet = m_AppManager[QualAppSettingsMethod.ParamKeyFileLocations] as IPSetFileLocations;

                // The save dialog is seeded from the same stored folder and file name as the load
                // dialog.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // CheckFileExists is false so the user can type a new file name; the folder must
                // still exist.
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.DefaultExt = "xml";
                // Here the assembly title is prefixed to the resource text with a space, rather
                // than formatted into it as in the load dialog.
                saveFileDialog.Filter = m_AssemblyTitle + " " + Qualitative.Properties.Resources.String_LayoutFiles;
                saveFileDialog.InitialDirectory = fileLocationSet.WindowLayoutDirectory;
                saveFileDialog.FileName = fileLocationSet.WindowLayoutFilename;
                // Help button opens the Save Window Layout topic through SaveLayout_HelpRequest.
                saveFileDialog.HelpRequest += new EventHandler(SaveLayout_HelpRequest);
                saveFileDialog.ShowHelp = true;

                // Only OK continues; cancelling records no location and writes nothing.
                DialogResult result = saveFileDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    //-------------------------------------------------
                    // update parameter set for the user
                    fileLocationSet.WindowLayoutDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
                    // Same split as on load: directory and file name are stored separately in the
                    // file-locations set.
                    fileLocationSet.WindowLayoutFilename = Path.GetFileName(saveFileDialog.FileName);

                    //-------------------------------------------------
                    // issue the command
                    IParameterSet[] setList = new IParameterSet[] { fileLocationSet };
                    // The one-element array is the form the command takes for the sets it changes.
                    CmdSetParameters cmdSet = new CmdSetParameters(m_AppManager, setList);
                    cmdSet.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(fileLocationSet);

                    // The location command is sent before the layout is written, so the new path
                    // is recorded even if WriteMethod later fails.
                    SendSynchronouslyToAppLayer(cmdSet);

                    //-------------------------------------------------
                    // get what is displayed
                    SaveQualWindowLayoutSettings();
                    // SaveQualWindowLayoutSettings runs just before this read so the state's
                    // layout set reflects the panes as they are displayed; reading it earlier
                    // would write the last loaded layout instead.
                    PSetQualWindowLayout layoutSet = m_PLState.PSetPresentationLayer.QualWindowLayout;

                    //-------------------------------------------------
                    // now save it
                    QualLayoutMethod method = new QualLayoutMethod();
                    // A new layout method holds only this one layout set, stored under the same
                    // key that ReadAndLoadNewWindowLayout reads back.
                    method[QualLayoutMethod.ParamKeyQualWindowLayout] = (IParameterSet)layoutSet;
                    // Written to the full path the user chose.
                    method.WriteMethod(saveFileDialog.FileName);

                    method = null;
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
        /// Opens the Load Window Layout topic in the form's help file by numeric topic id, and
        /// swallows any exception so a help failure does not propagate out of the open dialog.
        /// </summary>
        private void LoadLayout_HelpRequest(object sender, EventArgs e)
        {
            try
            {
                int helpId = (int)QualHelpIds.Help_FileMenuLoadWindowLayout;
                // The id is formatted with the invariant culture's number format so the topic
                // string is plain digits whatever the user's locale.
                Help.ShowHelp(this, m_helpProvider.HelpNamespace, HelpNavigator.TopicId, helpId.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the load help handler but for the Save Window Layout topic; exceptions are
        /// swallowed likewise.
        /// </summary>
        private void SaveLayout_HelpRequest(object sender, EventArgs e)
        {
            try
            {
                int helpId = (int)QualHelpIds.Help_FileMenuSaveWindowLayout;
                Help.ShowHelp(this, m_helpProvider.HelpNamespace, HelpNavigator.TopicId, helpId.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Show the About box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void AboutMenuItem_Click(object sender, EventArgs e)
        {
            // Builds and shows the About box modally, with a patch registry key derived from this
            // assembly's informational version.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                DASplashScreen splashScreen = new DASplashScreen(typeof(QualForm), true, true);
                // Indexing [0] needs the assembly to carry an
                // AssemblyInformationalVersionAttribute; without one the array is empty, the index
                // throws, and the catch traces and rethrows.
                AssemblyInformationalVersionAttribute infVersion = Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(AssemblyInformationalVersionAttribute), false)[0] as AssemblyInformationalVersionAttribute;

                // The key is the splash screen's patch root key plus a resource suffix formatted
                // with the informational version, so each version string yields a different key.
                string patchRegistryKey = DASplashScreen.PatchRootRegistryKey +
                    string.Format(Qualitative.Properties.Resources.PatchRegistryKey_QualPathSuffix, infVersion.InformationalVersion);
                splashScreen.PatchRegistryKey = patchRegistryKey;

                // The About dialog gets the form's help wired to the File menu About topic and the
                // same right-click menu setup as other windows.
                InitializeOurHelp(splashScreen, QualHelpIds.Help_FileMenuAbout);
                SetRightClickMenu(splashScreen);
                splashScreen.ShowInTaskbar = false;
                // ShowInTaskbar is turned off before ShowDialog, so the modal About box shows no
                // taskbar entry of its own.
                splashScreen.ShowDialog();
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
        /// Opens the help file on its search page with no keyword filled in.
        /// </summary>
        private void HelpSearchMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            // invoked by user
            Help.ShowHelp(this, m_helpProvider.HelpNamespace, HelpNavigator.Find, string.Empty);
        }

        /// <summary>
        /// Opens the help file on its index.
        /// </summary>
        private void HelpIndexMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            // invoked by user
            Help.ShowHelp(this, m_helpProvider.HelpNamespace, HelpNavigator.Index);
        }

        /// <summary>
        /// Opens the help file on its table of contents.
        /// </summary>
        private void HelpContentsMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            // invoked by user
            Help.ShowHelp(this, m_helpProvider.HelpNamespace, HelpNavigator.TableOfContents);
        }

        /// <summary>
        /// UpdateCurrentZoomRanges
        /// </summary>
        private void UpdateCurrentZoomRanges()
        {
            // Passing null makes the overload push zoom ranges for every results pane that exists.
            UpdateCurrentZoomRanges(null);
        }

        /// <summary>
        /// UpdateCurrentZoomRanges of arg wrapper.  null indicates all.
        /// </summary>
        private void UpdateCurrentZoomRanges(IUIWrapper wrapper)
        {
            // For each pane handled, its current zoom ranges are read from the graphics display
            // and sent as a CmdSetXYZoomRanges; nothing is sent for a pane with no ranges.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                CmdSetXYZoomRanges cmdSetXYZoomRanges;
                // With a specific wrapper, only that pane is handled, and only if it has been
                // created.
                if (wrapper != null)
                {
                    if (wrapper.Exists)
                    {
                        SetXYZoomRangeParam[] parameters = wrapper.IUIGraphicsDisplay.RetrieveZoomRanges();
                        // This branch reads Length directly, so it relies on RetrieveZoomRanges
                        // returning an array rather than null; an empty array sends nothing.
                        if (parameters.Length > 0)
                        {
                            cmdSetXYZoomRanges = new CmdSetXYZoomRanges(m_AppManager, parameters);
                            cmdSetXYZoomRanges.Description = Resources.Cmd_SetZoomRanges;

                            SendSynchronouslyToAppLayer(cmdSetXYZoomRanges);
                        }
                    }
                }
                else
                {
                    // Each existing pane sends its own command in a fixed order: chromatogram, MS
                    // results, preview, UV, deconvolution, deconvolution mirror, difference; for
                    // example, if only the chromatogram and preview panes exist and the preview
                    // returns no ranges, exactly one command is sent.
                    SetXYZoomRangeParam[] parameters = null;

                    if (m_chromResultsWrapper.Exists)
                    {
                        parameters = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveZoomRanges();
                        // The broadcast branch checks for null as well as an empty array before
                        // building a command.
                        if (parameters != null && parameters.Length > 0)
                        {
                            cmdSetXYZoomRanges = new CmdSetXYZoomRanges(m_AppManager, parameters);
                            cmdSetXYZoomRanges.Description = Resources.Cmd_SetZoomRanges;

                            SendSynchronouslyToAppLayer(cmdSetXYZoomRanges);
                        }
                    }

                    // MS results pane: same check-read-send steps as the chromatogram pane, using
                    // its own ranges.
                    if (m_msResultsWrapper.Exists)
                    {
                        parameters = null;
                        parameters = m_msResultsWrapper.IUIGraphicsDisplay.RetrieveZoomRanges();
                        if (parameters != null && parameters.Length > 0)
                        {
                            cmdSetXYZoomRanges = new CmdSetXYZoomRanges(m_AppManager, parameters);
                            cmdSetXYZoomRanges.Description = Resources.Cmd_SetZoomRanges;

                            SendSynchronouslyToAppLayer(cmdSetXYZoomRanges);
                        }
                    }

                    // Spectrum preview pane, same steps.
                    if (m_msPreviewWrapper.Exists)
                    {
                        parameters = null;
                        parameters = m_msPreviewWrapper.IUIGraphicsDisplay.RetrieveZoomRanges();
                        if (parameters != null && parameters.Length > 0)
                        {
                            cmdSetXYZoomRanges = new CmdSetXYZoomRanges(m_AppManager, parameters);
                            cmdSetXYZoomRanges.Description = Resources.Cmd_SetZoomRanges;

                            SendSynchronouslyToAppLayer(cmdSetXYZoomRanges);
                        }
                    }

                    // UV results pane, same steps.
                    if (m_uvResultsWrapper.Exists)
                    {
                        parameters = null;
                        parameters = m_uvResultsWrapper.IUIGraphicsDisplay.RetrieveZoomRanges();
                        if (parameters != null && parameters.Length > 0)
                        {
                            cmdSetXYZoomRanges = new CmdSetXYZoomRanges(m_AppManager, parameters);
                            cmdSetXYZoomRanges.Description = Resources.Cmd_SetZoomRanges;

                            SendSynchronouslyToAppLayer(cmdSetXYZoomRanges);
                        }
                    }

                    // Deconvolution results and mirror panes each send separately, so both may
                    // produce a command in one call.
                    if (m_deconvolutionResultsWrapper.Exists)
                    {
                        parameters = null;
                        parameters = m_deconvolutionResultsWrapper.IUIGraphicsDisplay.RetrieveZoomRanges();
                        if (parameters != null && parameters.Length > 0)
                        {
                            cmdSetXYZoomRanges = new CmdSetXYZoomRanges(m_AppManager, parameters);
                            cmdSetXYZoomRanges.Description = Resources.Cmd_SetZoomRanges;

                            SendSynchronouslyToAppLayer(cmdSetXYZoomRanges);
                        }
                    }

                    if (m_deconvolutionMirrorWrapper.Exists)
                    {
                        parameters = null;
                        parameters = m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.RetrieveZoomRanges();
                        if (parameters != null && parameters.Length > 0)
                        {
                            cmdSetXYZoomRanges = new CmdSetXYZoomRanges(m_AppManager, parameters);
                            cmdSetXYZoomRanges.Description = Resources.Cmd_SetZoomRanges;

                            SendSynchronouslyToAppLayer(cmdSetXYZoomRanges);
                        }
                    }

                    // Difference results pane, last in the sequence.
                    if (m_differenceResultsWrapper.Exists)
                    {
                        parameters = null;
                        parameters = m_differenceResultsWrapper.IUIGraphicsDisplay.RetrieveZoomRanges();
                        if (parameters != null && parameters.Length > 0)
                        {
                            cmdSetXYZoomRanges = new CmdSetXYZoomRanges(m_AppManager, parameters);
                            cmdSetXYZoomRanges.Description = Resources.Cmd_SetZoomRanges;

                            SendSynchronouslyToAppLayer(cmdSetXYZoomRanges);
                        }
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
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        //-------------------------------------
        // configuration Panes Section

        private void NavigateByAssociationMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            // Switches navigation mode to match the toolbar toggle and sends the change as a
            // command.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // The tool is looked up by its key string; if no tool has that key, or it is not a
                // StateButtonTool, buttonTool is null and reading Checked throws into the catch.
                StateButtonTool buttonTool = ultraToolbarsManager1.Tools["Navigate by Association"] as StateButtonTool;
                AppNavigationMode quantAppMode;
                // The state read here is the one after the click: checked maps to Dependent
                // navigation, unchecked to Independent.
                if (buttonTool.Checked)
                {
                    quantAppMode = AppNavigationMode.Dependent;
                }
                else
                {
                    quantAppMode = AppNavigationMode.Independent;
                }

                CmdChangeNavigationMode cmd = new CmdChangeNavigationMode(m_AppManager, quantAppMode);
                // The description is built from the tool's resolved tooltip text and whether the
                // mode saved in state is Dependent.
                cmd.Description = m_PLMgrUtilities.FormatDescription_ChangingMode(
                    ultraToolbarsManager1.Tools["Navigate by Association"].ToolTipTextResolved,
                    m_PLState.NavigationMode_Saved == AppNavigationMode.Dependent);

                SendSynchronouslyToAppLayer(cmd);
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
        /// MenuItem_Close
        /// </summary>
        /// <param name="close"></param>
        /// <param name="saveProperties"></param>
        /// <param name="wrapper"></param>
        private void MenuItem_Close(bool close, bool saveProperties, IUIWrapper wrapper)
        {
            // Saves a pane's properties into state and, when close is true, also hides and
            // destroys it; wrapper must not be null.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // Closing implies saving: properties are saved when either flag is set, so close
                // false with saveProperties true stores them and leaves the pane open.
                if (close || saveProperties)
                {
                    wrapper.SaveProperties(m_PLState);
                }

                if (close)
                {
                    // Teardown order: the pane is adjusted to not shown and not active, in-memory
                    // properties are saved, and Destroy runs last.
                    m_PLMgrUtilities.AdjustOurPane(wrapper, false, false);
                    wrapper.SaveInMemoryProperties();
                    wrapper.Destroy();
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
        /// TreeviewMenuItem_Show
        /// </summary>
        /// <param name="show"></param>
        /// <param name="activate"></param>
        /// <param name="loadData"></param>
        /// <param name="setProperties"></param>
        /// 
        private void TreeviewMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // A local copy is used so a fresh creation can force filling regardless of the
                // loadData argument; setProperties is overwritten directly for the same reason.
                bool localLoadData = loadData;
                if (show)
                {
                    // The dock pane is adjusted to shown, and activated if requested, before the
                    // wrapper is asked to create its control.
                    m_PLMgrUtilities.AdjustOurPane(m_treeviewWrapper, show, activate);

                    // When Create reports true, the form's handlers are attached and both property
                    // loading and filling are forced, so a new tree is populated even if the
                    // caller passed false for both.
                    if (m_treeviewWrapper.Create(m_helpProvider))
                    {
                        m_treeviewWrapper.IUIUpdateDisplay.ChangeHighlightEvent += m_delegateChangeHighlightEvent;
                        m_treeviewWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent += m_delegateChangeHighlightManyEvent;
                        m_treeviewWrapper.IUIUpdateDisplay.ChangeMarkEvent += m_delegateChangeMarkEvent;
                        m_treeviewWrapper.IUIUpdateDisplay.DeleteEvent += m_delegateDeleteEvent;
                        m_treeviewWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        m_treeviewWrapper.IUIViewDisplay.OrganizationChangedEvent += m_delegateOrgainzationChangedEvent;

                        setProperties = true;
                        localLoadData = true;
                    }
                }

                // If the tree does not exist, because show was false and it was never created or
                // creation did not produce it, return before touching it; the finally block still
                // runs.
                if (!m_treeviewWrapper.Exists)
                {
                    return;
                }

                if (setProperties)
                {
                    // Properties are loaded from state before the data fill so the fill uses the
                    // restored settings.
                    m_treeviewWrapper.LoadProperties(m_PLState);
                }

                if (localLoadData)
                {
                    m_treeviewWrapper.FillNewControl();
                }

                // The pane title is refreshed on every call where the tree exists, whether or not
                // anything was loaded.
                m_PLMgrUtilities.SetTitleOnWindowPane(m_treeviewWrapper);

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                // Runs on every exit, including after an exception, and gives the tree focus
                // whenever it exists; the cast requires the tree's update display to be a
                // TreeViewUIControl.
                if (m_treeviewWrapper.Exists)
                {
                    ((TreeViewUIControl)m_treeviewWrapper.IUIUpdateDisplay).Focus();
                }

                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// MethodExplorerMenuItem_Show
        /// </summary>
        /// <param name="show"></param>
        /// <param name="activate"></param>
        /// <param name="loadData"></param>
        /// <param name="setProperties"></param>
        private void MethodExplorerMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            // Same create-load-fill sequence as the tree view, but a newly created explorer hooks
            // only the highlight-change event.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool localLoadData = loadData;
                if (show)
                {
                    m_PLMgrUtilities.AdjustOurPane(m_methodExplorerWrapper, show, activate);

                    if (m_methodExplorerWrapper.Create(m_helpProvider))
                    {
                        m_methodExplorerWrapper.IUIUpdateDisplay.ChangeHighlightEvent += m_delegateChangeHighlightEvent;

                        setProperties = true;
                        localLoadData = true;
                    }
                }

                // Nothing more is done when the explorer was never created.
                if (!m_methodExplorerWrapper.Exists)
                {
                    return;
                }

                if (setProperties)
                {
                    m_methodExplorerWrapper.LoadProperties(m_PLState);
                }

                if (localLoadData)
                {
                    m_methodExplorerWrapper.FillNewControl();
                }


                // Title refresh happens on every call where the explorer exists.
                m_PLMgrUtilities.SetTitleOnWindowPane(m_methodExplorerWrapper);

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
        /// AppSettingsEditorMenuItem_Show
        /// </summary>
        /// <param name="show"></param>
        /// <param name="activate"></param>
        /// <param name="loadData"></param>
        /// <param name="setProperties"></param>
        private void AppSettingsEditorMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            // Shows the settings editor pane backed by m_methodEditorWrapper, using the same
            // create-load-fill sequence.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool localLoadData = loadData;

                if (show)
                {
                    m_PLMgrUtilities.AdjustOurPane(m_methodEditorWrapper, show, activate);

                    if (m_methodEditorWrapper.Create(m_helpProvider))
                    {
                        // A new editor hooks the context-menu event and the settings
                        // button-pressed event only.
                        m_methodEditorWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        m_methodEditorWrapper.IUISettingsDisplay.ButtonPressedEvent += m_delegateSettingsButtonPressed;

                        setProperties = true;
                        localLoadData = true;
                    }
                }

                if (!m_methodEditorWrapper.Exists)
                {
                    return;
                }

                if (setProperties)
                {
                    m_methodEditorWrapper.LoadProperties(m_PLState);
                }

                if (localLoadData)
                {
                    m_methodEditorWrapper.FillNewControl();
                }

                // Run menu items are refreshed on every call where the editor exists, after any
                // property load or fill, even when neither step ran.
                UpdateRunMenuItem_Popup();

                m_PLMgrUtilities.SetTitleOnWindowPane(m_methodEditorWrapper);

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
        /// ChromatogramResultsMenuItem_Show
        /// </summary>
        /// <param name="show"></param>
        /// <param name="activate"></param>
        /// <param name="loadData"></param>
        /// <param name="setProperties"></param>
        private void ChromatogramResultsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            // Shows the chromatogram results pane; a new one hooks the widest set of handlers, and
            // property loading also syncs the related menu checks.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool localLoadData = loadData;

                if (show)
                {
                    m_PLMgrUtilities.AdjustOurPane(m_chromResultsWrapper, show, activate);

                    if (m_chromResultsWrapper.Create(m_helpProvider))
                    {
                        // Events are attached only when Create reports true, so a pane that
                        // already exists does not get them a second time from this call.
                        m_chromResultsWrapper.IUIUpdateDisplay.ChangeHighlightEvent += m_delegateChangeHighlightEvent;
                        m_chromResultsWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent += m_delegateChangeHighlightManyEvent;
                        m_chromResultsWrapper.IUIUpdateDisplay.ChangeMarkEvent += m_delegateChangeMarkEvent;
                        m_chromResultsWrapper.IUIUpdateDisplay.DeleteEvent += m_delegateDeleteEvent;
                        m_chromResultsWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        m_chromResultsWrapper.IUIUpdateDisplay.HighlightPeaksEvent += m_delegateHighlightPeaks;
                        m_chromResultsWrapper.IUIGraphicsDisplay.ExtractDefaultEvent += m_delegateExtractDefaultEvent;
                        m_chromResultsWrapper.IUIGraphicsDisplay.ChangeOverlaidModeEvent += m_delegateOverlaidModeEvent;
                        m_chromResultsWrapper.IUIGraphicsDisplay.ChangeMouseModeEvent += m_delegateMouseModeEvent;
                        m_chromResultsWrapper.IUIGraphicsDisplay.ManualIntegrationEvent += m_delegateManualIntegrationEvent;
                        m_chromResultsWrapper.IUIGraphicsDisplay.AdjustPeakThresholdEvent += m_delegateAdjustPeakThresholdEvent;
                        m_chromResultsWrapper.IUIPlotAnnotations.ChangeAnnotationEvent += m_delegateUpdateAnnotationEvent;

                        setProperties = true;
                        localLoadData = true;
                    }
                }

                if (!m_chromResultsWrapper.Exists)
                {
                    return;
                }

                if (setProperties)
                {
                    // Properties from state are applied first, then the chromatogram annotation
                    // mode for this pane.
                    m_chromResultsWrapper.LoadProperties(m_PLState);
                    SetChromAnnotationMode(m_chromResultsWrapper);

                    // load up all the options for this particular form
                    if (m_PLState.PSetPresentationLayer.QualWindowLayout.ChromOverlaid)
                    {
                        // An overlaid chromatogram layout checks TraditionalView and a
                        // non-overlaid one checks DoubleView, so the menu follows the layout held
                        // in state.
                        SetCheckOn_ChromOverlaidMode(PaneMode.TraditionalView);
                    }
                    else
                    {
                        SetCheckOn_ChromOverlaidMode(PaneMode.DoubleView);
                    }
                    // The mouse-tool check is taken from the tool saved in state.
                    SetCheckOn_ChromMouseTool(m_PLState.ChromMouseTool);
                    // Runs only on the property-load path, after the menu checks, with no
                    // parameter sets supplied.
                    LoadOtherSettings_Chrom(new IParameterSet[] { });
                }

                if (localLoadData)
                {
                    // Filling happens after all properties and menu checks are set.
                    m_chromResultsWrapper.FillNewControl();
                }

                m_PLMgrUtilities.SetTitleOnWindowPane(m_chromResultsWrapper);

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
        /// SpectrumPreviewMenuItem_Show
        /// </summary>
        /// <param name="show"></param>
        /// <param name="activate"></param>
        /// <param name="loadData"></param>
        /// <param name="setProperties"></param>
        private void SpectrumPreviewMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            // Shows the spectrum preview pane; it follows the chromatogram pattern with a smaller
            // event set and a reset before filling.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool localLoadData = loadData;
                if (show)
                {
                    m_PLMgrUtilities.AdjustOurPane(m_msPreviewWrapper, show, activate);

                    if (m_msPreviewWrapper.Create(m_helpProvider))
                    {
                        // A new preview hooks no mark-change, mouse-mode, manual-integration or
                        // annotation handlers.
                        m_msPreviewWrapper.IUIUpdateDisplay.ChangeHighlightEvent += m_delegateChangeHighlightEvent;
                        m_msPreviewWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent += m_delegateChangeHighlightManyEvent;
                        m_msPreviewWrapper.IUIUpdateDisplay.DeleteEvent += m_delegateDeleteEvent;
                        m_msPreviewWrapper.IUIUpdateDisplay.ShowContextMenuEvent += m_delegateShowContextMenu;
                        m_msPreviewWrapper.IUIUpdateDisplay.HighlightPeaksEvent += m_delegateHighlightPeaks;
                        m_msPreviewWrapper.IUIGraphicsDisplay.ExtractDefaultEvent += m_delegateExtractDefaultEvent;
                        m_msPreviewWrapper.IUIGraphicsDisplay.ChangeOverlaidModeEvent += m_delegateOverlaidModeEvent;

                        setProperties = true;
                        localLoadData = true;
                    }
                }

                if (!m_msPreviewWrapper.Exists)
                {
                    return;
                }

                if (setProperties)
                {
                    m_msPreviewWrapper.LoadProperties(m_PLState);
                    // Annotation mode is set with the false flag for the preview pane.
                    SetSpectraAnnotationMode(m_msPreviewWrapper, false);

                    // load up all the options for this particular form
                    if (m_PLState.PSetPresentationLayer.QualWindowLayout.ViewOverlaid)
                    {
                        // The preview's menu check follows ViewOverlaid in the layout, not
                        // ChromOverlaid: true checks TraditionalView, false checks DoubleView.
                        SetCheckOn_ViewOverlaidMode(PaneMode.TraditionalView);
                    }
                    else
                    {
                        SetCheckOn_ViewOverlaidMode(PaneMode.DoubleView);
                    }
                    LoadOtherSettings_Preview(new IParameterSet[] { });
                }

                if (localLoadData)
                {
                    // Unlike the other panes, the preview display is Reset before it is filled, so
                    // each fill starts from a reset display.
                    m_msPreviewWrapper.IUIUpdateDisplay.Reset();
                    m_msPreviewWrapper.FillNewControl();
                }

                // Title refreshed on every call where the preview exists.
                m_PLMgrUtilities.SetTitleOnWindowPane(m_msPreviewWrapper);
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
    }
}
