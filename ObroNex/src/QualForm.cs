/*
 * Main window of the qualitative analysis application. The constructor runs in three traced
 * stages. It shows a splash screen, creates the designer controls, the AppManager and the progress
 * bar, and collects the toolbar managers into the PLState. It initializes the application layer
 * synchronously and then restores the saved window geometry. The load handler loads settings and
 * tool windows, wires the toolbar and dock events, detects the initial workflow, and then opens a
 * command-line analysis file, runs a command-line script, or shows the open-analysis dialog. The
 * remaining helpers pick the startup workflow and match panes, the compound table and the menus to
 * a navigation type. HideUnsupportedWindows relies on PLState already holding the new navigation
 * type.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Threading;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;

using Agilent.MassSpectrometry.DataAnalysis.BaseCommon;
using Agilent.MassSpectrometry.DataAnalysis.Core;
using Agilent.MassSpectrometry.DataAnalysis.Core.Filters;
using Agilent.MassSpectrometry.DataAnalysis.Processing;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis.UI;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class QualForm : Form
	{
		#region Presentation Layout
		/// <summary>
		/// Starts empty and is replaced in the constructor by the 17 toolbar managers; the same
		/// list goes to PLState and to the caption and tooltip update.
		/// </summary>
		private List<UltraToolbarsManager> m_toolbars = new List<UltraToolbarsManager>();
		#endregion

		#region Variables
        /// <summary>
        /// Keeps this empty default unless the constructor receives non-empty arguments;
        /// QualForm_OnLoad reads it to decide between opening a file, running a script or showing
        /// the open dialog.
        /// </summary>
        private QualArgs m_qualArgs = new QualArgs();
        /// <summary>
        /// Filled in QualForm_OnLoad from the assembly's title attribute.
        /// </summary>
        private string m_AssemblyTitle = string.Empty;
        private string m_OutstandingError = Properties.Resources.String_ProgramIsBusy;
        private string m_IgnoreRequest = "Ignore request, m_PLState.MessageOutstanding = true.";
        private string m_cmdOutstanding = string.Empty;
        private string m_lastManualMfgFormula = string.Empty;
		#endregion

        #region Construction
		/// <summary>
		/// Constructor
		/// </summary>
		public QualForm(QualArgs qualArgs)
		{
			// Each of the three inner stages traces and rethrows its own exception, and the outer
			// catch traces it a second time, so a failure is logged twice and then reaches the
			// caller. The finally block logs Finish on success and on failure alike.
			try
			{
				try
				{
					try
					{
						Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

						#region Fusion
						// Names whichever thread constructs the form, which is the thread running
						// this UI.
						System.Threading.Thread.CurrentThread.Name = "Presentation Layer";
						m_SplashScreen = new DASplashScreen(typeof(QualForm), false, false);
						#endregion

						// Get patch level information to put installed patch version on splash screen
						AssemblyInformationalVersionAttribute informationalVersion = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false)[0] as AssemblyInformationalVersionAttribute;
						// Builds the patch registry key from the informational version so the
						// splash screen can show the installed patch. If the attribute is absent,
						// indexing [0] throws and the first stage's catch rethrows.
						string patchKey = DASplashScreen.PatchRootRegistryKey + String.Format(Properties.Resources.PatchRegistryKey_QualPathSuffix, informationalVersion.InformationalVersion);
						m_SplashScreen.PatchRegistryKey = patchKey;

						// The splash screen is shown before the heavy initialization below and is
						// closed in QualForm_OnLoad.
						m_SplashScreen.Show();

						// These delegates are created once and kept in fields, so the same
						// instances exist for as long as the form does.
						m_OnAsyncCallback = new AsyncCallback(OnAsyncCallBack);
						m_delegateChangeHighlightEvent = new UIUpdateHighlightEventHandler(UIComponent_ChangeHighlightEvent);
						m_delegateChangeHighlightManyEvent = new UIUpdateHighlightManyEventHandler(UIComponent_ChangeHighlightManyEvent);
						m_delegateChangeMarkEvent = new UIUpdateMarkEventHandler(UIComponent_ChangeMarkEvent);
						m_delegateDeleteEvent = new UIUpdateDeleteEventHandler(UIComponent_DeleteEvent);
						m_delegateShowContextMenu = new UIUpdateContextMenuEventHandler(UIComponent_ShowContextMenu);
						m_delegateHighlightPeaks = new UIUpdateHighlightPeaksEventHandler(UIComponent_HighlightPeaks);
						m_delegateExtractDefaultEvent = new UIGraphicsExtractDefaultEventHandler(UIComponent_ExtractDefaultEvent);
						m_delegateOverlaidModeEvent = new UIGraphicsOverlaidModeEventHandler(UIComponent_OverlaidModeEvent);
						m_delegateMouseModeEvent = new UIGraphicsMouseModeEventHandler(UIComponent_MouseModeEvent);
						m_delegateManualIntegrationEvent = new UIGraphicsManualIntegrationEventHandler(UIComponent_ManualIntegrationEvent);
						m_delegateAdjustPeakThresholdEvent = new UIGraphicsAdjustPeakThresholdEventHandler(UIComponent_AdjustPeakThresholdEvent);
						m_delegateSettingsButtonPressed = new UISettingsButtonPressEventHandler(UIComponent_SettingsButtonPressed);
						m_delegateOrgainzationChangedEvent = new UIViewOrganizationChangedEventHandler(UIComponent_OrganizationChangedEvent);
						m_delegateSelectedFormulaChangedEvent = new UIFormulaSelectedChangedEventHandler(UIComponent_SelectedFormulaChangeEvent);
						m_delegateSelectedSequenceDefintionChangedEvent = new UISelectedSequenceDefintionChangedEventHandler(UIComponent_SelectedSequenceDefintionChangeEvent);
						m_delegateFragmentIonHighlightChange = new UIFragmentIonChangeHighlightEventHandler(UIComponent_FragmentIonChangeHighlightEvent);
						m_delegateShowLinksDialogEvent = new UIShowLinkDialogEventHandler(UIComponent_ShowLinksDialogEvent);
						m_delegateUpdateAnnotationEvent = new UIUpdateAnnotationEventHandler(UIComponent_UpdateAnnotationEvent);

						// Creates the designer controls, including ultraDockManager1,
						// m_helpProvider and every toolbar manager. The lines below use them, so
						// they must run after this call.
						InitializeComponent();

						ultraDockManager1.UseDefaultContextMenus = true;

						m_helpProvider.HelpNamespace = HelpUtilities.GetHelpFile("QualDA.chm", "help");

						this.Icon = Properties.Resources.qual;

						// Routes unhandled exceptions on Windows Forms threads to the form's
						// handler.
						Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnQualFormThreadExceptionEvent);

						// An Empty argument leaves the default QualArgs, which QualForm_OnLoad
						// then treats as "no command-line file or script".
						if (!qualArgs.Empty)
							this.m_qualArgs = qualArgs;
					}
					catch (Exception e)
					{
						Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
						throw;
					}

					try 
					{
						// do not show until we can center it
						this.m_statusBar.Visible = false;

						// Initialize control specific things here, (i.e. AppManager)
						m_AppManager = new AppManager();
						// Subscribes before any command is sent, so data-item updates raised by
						// CmdInitializeApplication below already reach the form.
						m_AppManager.UpdatedDataItems += new UpdatedDataItemsEventHandler(OnAppMgrEventHandler);
						((IAppState)m_AppManager).ThreadErrorReporter = new DisplayUserMessage();

						// Create a custom Progress Bar
						m_ProgressBar = new DualProgressBar(this.Icon);
						// The progress bar points at the same help file as the form; this needs
						// m_helpProvider to be set, which happened in the first stage.
						m_ProgressBar.HelpNamespace = m_helpProvider.HelpNamespace;
						m_ProgressBar.CancelButtonEvent += new DualProgressBar.DualProgressBarEventHandler(OnProgressBar_CancelButtonClick);
 
						// Connect AppManager progress bars to our UI version (DualProgressBar).
						m_AppManager.AppProgressEvent += new AppProgressEventHandler(OnAppProgressEvent);
						m_AppManager.MemoryStatusEvent += new MemoryStatusEventHandler(OnAppMemoryStatusEvent);

						// Puts the main manager and the 16 panel-specific managers in one list.
						// PLState and the caption update both receive this list, so a new toolbar
						// manager must be added here.
						m_toolbars = new List<UltraToolbarsManager>(new UltraToolbarsManager[]{ultraToolbarsManager1, chromToolbarMgr, spectraToolbarMgr, viewToolbarMgr, 
							treeviewToolbarMgr, settingsEditorToolbarMgr, methodExplorerToolbarMgr, recalibrationToolbarMgr, formulaCalculatorToolbarMgr, massCalculatorToolbarMgr, 
							deconToolbarMgr, deconMirrorToolbarMgr, uvToolbarMgr, differenceToolbarMgr, spectrumIdToolbarMgr, compoundTableToolbarMgr, compoundIdToolbarMgr});

						// Create IPLState for use by IPLMgrUtilities methods.
						m_PLState = new PLState(this, m_AppManager, m_toolbars, this.ultraDockManager1);
				
						// Create IPLMgrUtilities for the UI to call methods for
						// toolbars, windows, panels, menus.
						m_PLMgrUtilities = new PLMgrUtilities(this.ultraToolbarsManager1, this.ultraDockManager1);

						// Initialize the [5]UI Presentation Layers.
						this.InitializeOurWrappers();

						CmdInitializeApplication cmd = new CmdInitializeApplication(m_AppManager);
						// Runs synchronously, so the application layer is initialized before the
						// feature configuration is read and the configuration tags are assigned.
						SendSynchronouslyToAppLayer(cmd);
						QualFeatureConfig.InitRegistryFromAppConfig();
						// After the registry is loaded from the app config, the
						// differential-compare key is forced off whatever the configuration said.
						AppFeatureConfig.Configuration.SetKeyState(QualFeatureConfig.Key_ShowDifferentialCompare, false);
				
						AssignAllConfigurationTags();

						ResourceManager resMgr = new ResourceManager("Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.QualToolbars.xml", Assembly.GetExecutingAssembly());
						// Replaces tool captions and tooltips on all 17 managers from the embedded
						// QualToolbars.xml resource.
						QualToolbarManager.UpdateCaptionsAndTooltips(m_toolbars.ToArray(), resMgr);						
					}

					catch (Exception e)
					{
						Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
						throw;
					}

					// Restores the window from the application-layout parameter set.
					// PSetPresentationLayer must be assigned first, because the size, location and
					// state below are read from PLState.
					try
					{
						// Show a QualForm in our preferred location and size.
						m_PLState.PSetPresentationLayer = m_AppManager[QualAppSettingsMethod.ParamKeyApplicationLayout] as IPSetPresentationLayer;
						this.Size = m_PLState.ApplicationWindowSize;

						this.SetDesktopLocation(m_PLState.ApplicationWindowLocation.X, m_PLState.ApplicationWindowLocation.Y);

						// Window state: Normal, Maximized, and Minimize.
						// Chose 'switch' over 'if' for easy readability.
						switch (m_PLState.ApplicationWindowState)
						{
							// A saved Minimized state opens the window Maximized, so startup never
							// leaves the form hidden; Normal and Maximized are restored as saved.
							case FormWindowState.Minimized:
								this.WindowState = FormWindowState.Maximized;
								break;
							default:
								this.WindowState = m_PLState.ApplicationWindowState;
								break;
						}

						// These six controls are constructed and discarded at once, so only their
						// constructors' effects remain.
						new SearchCriteriaControl();
						new SequenceListUIControl();
						new ReportTemplateSelectionControl();
						new LibrarySearchResultUIControl();
						new MergeIDSettingsResultsControl();
						new ColorDefinitionControl();
					}
					catch (Exception e)
					{
						Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
						throw;
					}
				}
				catch (Exception e)
				{
					Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
					throw;
				}
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		#endregion

        /// <summary>
        /// Initializes the tooltips for panes
        /// </summary>
        private void InitializeOurPaneTooltips()
        {
            // Gives every wrapper's pane the wrapper's Title as its caption, tab text and both
            // tooltips. A wrapper whose panel has no pane, or whose lookup throws, is skipped.
            DockableControlPane ourPane = null;
            foreach (IUIWrapper wrapper in m_PLMgrUtilities.IUIWrappers.Values)
            {
                try
                {
                    ourPane = this.ultraDockManager1.PaneFromControl(wrapper.Panel);
                }
                catch (Exception)
                {
                    ourPane = null;
                }

                if (ourPane != null)
                {
                    ourPane.Text = wrapper.Title;
                    ourPane.TextTab = ourPane.Text;
                    ourPane.ToolTipCaption = ourPane.Text;
                    ourPane.ToolTipTab = ourPane.Text;
                }

            }
        }
		#region Events
		/// <summary>
		/// Runs two try blocks in sequence. An error in the first is traced and shown to the user,
		/// but the second still runs, so the workflow detection and splash cleanup happen even
		/// after a failed setup.
		/// </summary>
		private void QualForm_OnLoad(object sender, EventArgs e)
		{
			try
			{
                // The title is read here rather than in the constructor; it comes from the
                // assembly's AssemblyTitleAttribute.
                m_AssemblyTitle = GetAssemblyTitle();

				// Part of IPLState and UserPreferences
				LoadPresentationLayersAppSettings();

				// Inform IUIEventMgr and all UserInterface (UIxxx) instances that our components
				// are being loaded, 
				// This must be done before IPLMgrUtilities methods calls, such as:
				// m_PLMgrUtilities.Bookmarks state gathering, database searcher tool.
                CmdLoadSettingsDataItems cmdLoadSettingsDataItems = new CmdLoadSettingsDataItems(m_AppManager);
                // Synchronous, so settings data items exist before the tool windows load and
                // before the method node is highlighted.
                SendSynchronouslyToAppLayer(cmdLoadSettingsDataItems);

				// Initialize Tool windows.
				LoadToolWindows();

                try
                {
                    // Keeps the settings editor from popping up while the saved method node is
                    // highlighted. The finally block restores it to true even if highlighting
                    // throws.
                    m_PLState.AutoShowSettingsEditor = false;

                    // Force display of the node from state machine,
                    ChangeHighlightedMethodSettingsNode(m_PLState.MethodNodeName);
                }
                finally{ m_PLState.AutoShowSettingsEditor = true; }

				// Attaches help to the form and then to each wrapper's panel, using that wrapper's
				// own help ID.
				InitializeOurHelp(this, QualHelpIds.HelpApplicationLink);

				foreach(IUIWrapper wrapper in m_PLMgrUtilities.IUIWrappers.Values)
				{
						InitializeOurHelp(wrapper.Panel, wrapper.QualHelpIds);								
				}

				// Process All Form Messages
				Application.Idle += new EventHandler(OnQualFormIdleEvent);

				// Form Closing.
				this.FormClosing += new FormClosingEventHandler(ExitMenuItem_Click);

				// Notify pane retoggled
				ultraDockManager1.PropertyChanged += new Infragistics.Win.PropertyChangedEventHandler(UltraDockManager1_PropertyChanged);

                // Cancel before any toggle, if we are busy processing messages.
                ultraDockManager1.BeforeToggleDockState += new CancelablePaneEventHandler(UltraDockManager1_BeforeToggleDockState);
                                                                
				// Configure ultraToolbarsMANAGER1, to handle some events sent from UltraWinToolbars components.
				ultraToolbarsManager1.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(UltraToolbarsManager1_BeforeToolDropdown);
                // Each panel's toolbar manager gets its own ToolClick handler; only the main and
                // settings-editor managers also handle BeforeToolDropdown.
                ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(UltraToolbarsManager1_ToolClick);
                treeviewToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(treeviewToolbarMgr_ToolClick);
                viewToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(viewToolbarMgr_ToolClick);
                recalibrationToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(recalibrationToolbarMgr_ToolClick);
                formulaCalculatorToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(formulaCalculatorToolbarMgr_ToolClick);
                massCalculatorToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(massCalculatorToolbarMgr_ToolClick);
                deconToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(deconToolbarMgr_ToolClick);
                deconMirrorToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(deconMirrorToolbarMgr_ToolClick);
                uvToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(uvToolbarMgr_ToolClick);
                differenceToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(differenceToolbarMgr_ToolClick);
                spectrumIdToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(spectrumIdToolbarMgr_ToolClick);
                compoundTableToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(compoundTableToolbarMgr_ToolClick);
                compoundIdToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(compoundIdToolbarMgr_ToolClick);
                spectraToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(spectraToolbarMgr_ToolClick);
                chromToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(chromToolbarMgr_ToolClick);
                methodExplorerToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(methodExplorerToolbarMgr_ToolClick);
                settingsEditorToolbarMgr.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(settingsEditorToolbarMgr_ToolClick);
                settingsEditorToolbarMgr.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(SettingsEditorToolbarMgr_BeforeToolDropdown);

                // Empties the undo stacks after the startup commands above, so those commands
                // cannot be undone by the user.
                m_AppManager.ClearUndoStacks();


                // Refreshes toolbar enabled states once, with null arguments, after all handlers
                // are wired.
                ToolbarStateUpdate_AfterActionItemProcessing(this, null);

            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                DisplayUserMessage.Show(exception);
            }
            // *** IMPORTANT *** QualForm will not display until after DetectAndLoadInitialWorkflow 
            //                   method is called. Don't remove this call.
				
				try
				{
					// Runs before any command-line file or script is opened, so the workflow
					// layout is in place first.
					DetectAndLoadInitialWorkflow();

					// Stays true only when no command-line analysis file or script is given. In
					// that case the open-analysis dialog is shown instead.
					bool showExportSummaryDialog = true;

                    try
					{
						m_PLState.AutoShowSettingsEditor = false;

						// A little defensive.  There are certain things that we do not want to do until after the UI is fully loaded.
						// The MS Review menu is created lazily as soon as a navigation type is choosen. In the old code
						// we required the user to choose a particular navigation to delay some initialization of the MS Review
						// tool window.  Their may still be some cases where and analysis file load might occur called before the 
						// main form is fully loaded. 'showExportSummaryDialog' is a very simple way of holding off an analysis file load
						// until after the main form has completely loaded and all the menu items are configured to handle a file load.
						
						// Optional: Load an analysis file from the command line.
						if (!m_qualArgs.Empty)
						{
							// The analysis file wins: if both a file and a script are given, only
							// the file is opened and the script is ignored.
							if (m_qualArgs.AnalysisFile.Length > 0)
							{
								showExportSummaryDialog = false;

								CmdOpenAnalysisFile openAnalysisCmd;

								openAnalysisCmd = new CmdOpenAnalysisFile(m_AppManager, 
									new string[] {m_qualArgs.AnalysisFile}, m_qualArgs.MethodLoadOptions,
									m_qualArgs.OpenResults, m_qualArgs.RunMethodScripts);

								// The command's description is the Open Analysis tooltip followed
								// directly by the file path, with no separator.
								openAnalysisCmd.Description = this.ultraToolbarsManager1.Tools["Open Analysis"].ToolTipTextResolved + m_qualArgs.AnalysisFile;

								// Open it
								SendSynchronouslyToAppLayer(openAnalysisCmd);
							}
							else if (m_qualArgs.ScriptFile.Length > 0)
							{
								showExportSummaryDialog = false;

								// The script gets fresh parameters with an empty retention-time
								// collection, so SelectedRetentionTimes is never null.
								QualScriptParameters scriptParams = new QualScriptParameters();				
								// Guarantee this one to be not null as well
								scriptParams.SelectedRetentionTimes = new RangeCollection();

								// Open it
								// For now we will just pass the one scriping file to be run
								string[] scriptFiles = new string[]{m_qualArgs.ScriptFile};

								// Exactly one script file is run, in the QualScripts.RunSpace
								// runspace, and the call blocks until the application layer
								// returns.
								CmdRunScript cmdRunScript = new CmdRunScript(m_AppManager, QualScripts.RunSpace, scriptParams, scriptFiles);
                                cmdRunScript.Description = String.Format(CultureInfo.CurrentUICulture, Properties.Resources.String_RunSpace, m_qualArgs.ScriptFile);
								SendSynchronouslyToAppLayer(cmdRunScript);
							}
						}

						// Swtich the workspace screen support
						if (showExportSummaryDialog)
						{
							// Hide the splash screen now
							if (m_SplashScreen != null && this.WindowState == FormWindowState.Maximized)
							{
							   // The splash screen is closed early only when the window is
							   // maximized, before the open dialog appears. Otherwise it stays
							   // until the finally block below.
							   m_SplashScreen.Close();
							   m_SplashScreen = null;
							}

							// Shows the open-analysis dialog with null event arguments, the same
							// as a menu click.
							AnalysisOpenMenuItem_Click(this, null);
						}
					}
					finally
					{
						// Restores automatic settings-editor display whether the file open, the
						// script or the dialog succeeded or threw.
						m_PLState.AutoShowSettingsEditor = true;
					}
				}
				catch (Exception exception)
				{
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                    DisplayUserMessage.Show(exception);
				}
				finally
				{
					// Closes the splash screen on every path, including exceptions. The null check
					// skips it when the early close above already ran and cleared the field.
					if (m_SplashScreen != null)
					{
						m_SplashScreen.Close();
						m_SplashScreen = null;
					}
				}

		}

		#endregion Events

        /// <summary>
        /// Get the assembly title
        /// </summary>
        /// <returns></returns>
        private string GetAssemblyTitle()
        {
            // Takes the first AssemblyTitleAttribute; if the assembly has none, indexing [0]
            // throws.
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];

            string assemblyTitle = titleAttribute.Title;

            return assemblyTitle;
        }

		/// <summary>
		/// Reads two workflow names and returns the first workflow item whose
		/// AppConfigWorkflowConfigKey equals the chosen name.
		/// </summary>
		private IWorkflowItem GetCurrentWorkflow()
		{
			WorkflowConfig workflowConfig = new WorkflowConfig();
			IWorkflowItem[] wfItems = workflowConfig.WorkflowItems;
			IWorkflowItem currentWorkflow = null;
			string savedWfListName = QualUtilities.ReadSelectedAppConfigWorflowListName();
			string startupWfListName = QualUtilities.ReadForInitialLoadWorkflow();
			// The saved name has priority. The startup name is checked only when the saved name is
			// empty. For example, a saved name "X" that matches nothing falls straight to
			// wfItems[0] without trying the startup name.
			if (savedWfListName.Length > 0)
			{
				foreach (IWorkflowItem wf in wfItems)
				{
					if (wf.AppConfigWorkflowConfigKey == savedWfListName)
					{ 
						currentWorkflow = wf;
						break;
					}
				}
			}
			else
			if (startupWfListName.Length > 0)
			{
				foreach (IWorkflowItem wf in wfItems)
				{
					if (wf.AppConfigWorkflowConfigKey == startupWfListName)
					{ 
						currentWorkflow = wf;
						break;
					}
				}
			}

			// Falls back to the first configured workflow; an empty WorkflowItems array would make
			// this index throw.
			if (currentWorkflow == null)
				currentWorkflow = wfItems[0];

			return currentWorkflow;
		}

		/// <summary>
		/// In ChromSpectraReview mode every wrapper is supported except the four compound-details
		/// and compound-ID panes listed. In any other mode only the 15 listed IDs are supported. A
		/// wrapper with any other ID returns false and will be closed by HideUnsupportedWindows.
		/// </summary>
		private bool IsWrapperSupportInNavigationMode(IUIWrapper wrapper)
		{

            bool supported = true;
			if ((m_PLState as PLState).PresentationNavigationType == NavigationType.ChromSpectraReview)
			{
				if (wrapper.Id == QualAppUIComponents.QWrp_CDVCompoundTable ||
					wrapper.Id == QualAppUIComponents.QWrp_CDVProcessSummary ||
					wrapper.Id == QualAppUIComponents.QWrp_CDVOutlier ||
					wrapper.Id == QualAppUIComponents.QWrp_CpdIdSpectralGraph) 
				{
					supported = false;
				}
			}
			else
			{
				if (wrapper.Id != QualAppUIComponents.QWrp_ProcessSummary &&
					wrapper.Id != QualAppUIComponents.QWrp_MSReview &&
					wrapper.Id != QualAppUIComponents.QWrp_OverlaidChromatograms &&
					wrapper.Id != QualAppUIComponents.QWrp_CompoundTable &&
					wrapper.Id != QualAppUIComponents.QWrp_ChromatogramGraph &&
					wrapper.Id != QualAppUIComponents.QWrp_CDVCompoundTable &&
					wrapper.Id != QualAppUIComponents.QWrp_SpectraGraph &&
					wrapper.Id != QualAppUIComponents.QWrp_OutlierReview &&
					wrapper.Id != QualAppUIComponents.QWrp_MethodExplorer &&
					wrapper.Id != QualAppUIComponents.QWrp_UVSpectra &&
					wrapper.Id != QualAppUIComponents.QWrp_InfoPanel &&
					wrapper.Id != QualAppUIComponents.QWrp_DifferenceView &&
					wrapper.Id != QualAppUIComponents.QWrp_CDVProcessSummary &&
					wrapper.Id != QualAppUIComponents.QWrp_CDVOutlier &&
					wrapper.Id != QualAppUIComponents.QWrp_CpdIdSpectralGraph) 
				{
					supported = false;
				}
			}


			return supported;
		}
			
		/// <summary>
		/// Prepares the combined compound table for a navigation type; if the wrapper's nested
		/// display is not a CombinedCompoundTable, nothing happens.
		/// </summary>
		private void UpdateCpdTableSchemaPerNavigation(NavigationType navType)
		{
			IUIWrapper wrapper = m_PLMgrUtilities.IUIWrappers[QualAppUIComponents.QWrp_CompoundTable];
			CombinedCompoundTable ccpt = wrapper.IUINestedTableDisplay as CombinedCompoundTable;
			// Chromatogram/spectra review turns the compound-details column layout off. Any
			// exception is swallowed so the navigation change continues.
			if (navType == NavigationType.ChromSpectraReview)
			{
				try
				{
			        if (ccpt != null)
					{
                        ccpt.Focus();
						ccpt.AdjustColumnsForCompoundDetailsView(false);
					}
				}
                // Swallow.
                catch
                {
                }
			}
            else
			{
				// Outside ChromSpectraReview, makes sure a row is usable before the columns are
				// switched to the compound-details layout.
				IUIUpdateDisplay display = wrapper.IUIUpdateDisplay;
                if (ccpt != null)
                {
                    ccpt.Focus();

                    // Select a compound or retrieve missing information before resize and move
                    try
    				{
	    				// Select something in the table, if there are no highlighted rows
		    			// Else we need to retrieve information is missing.
			    		if (!display.HasHighlightedData())
				    	{
					    	ccpt.SelectRow(0); // first row is fine			
                        }
                        else
                        {
                            // Will first determine if we have missing information and retrieve it
                            ccpt.RetrieveMissingDataForSelectedRow();
                        }
                        ccpt.AdjustColumnsForCompoundDetailsView(true);
                    }
                    // Swallow.
                    catch
                    {

                    }
                }
            }
		}

		/// <summary>
		/// Only ChromSpectraReview and CompoundDetailsView change anything; any other navigation
		/// type leaves every tool and toolbar as it is.
		/// </summary>
		private void UpdateToolsPerNavigation(NavigationType navType)
		{
			if (navType == NavigationType.ChromSpectraReview)
			{
                ultraToolbarsManager1.Tools["Chromatograms"].SharedProps.Visible = true;
                ToolBase tool = ultraToolbarsManager1.Tools["Spectra"];
                // Unlike the Chromatograms and Scripts tools, Spectra is turned back on through
                // PLState rather than by setting its visibility directly.
                this.m_PLState.EnableGenericMenuItem(tool);
                
				ultraToolbarsManager1.Tools["Scripts"].SharedProps.Visible = true;
				compoundTableToolbarMgr.Tools["Auto Show Columns - Combined Compound"].SharedProps.Enabled = true;
				ultraToolbarsManager1.Tools["View"].SharedProps.Visible = true;
				ultraToolbarsManager1.Tools["CDV_ViewPopUp"].SharedProps.Visible = false;
				PopupMenuTool viewPopup = ultraToolbarsManager1.Tools["View"] as PopupMenuTool;
				// Rebuilds the contents of whichever View menu was just made visible: the standard
				// one here, and the CDV menu in the other branch.
				ViewMenuItem_Popup(viewPopup);
				ultraToolbarsManager1.Toolbars["MainToolbarUltraToolbar"].Visible = true;
				ultraToolbarsManager1.Toolbars["MainCpdToolbarUltraToolbar"].Visible = false;
			}
			else if (navType == NavigationType.CompoundDetailsView)
			{
                ultraToolbarsManager1.Tools["Chromatograms"].SharedProps.Visible = false;
                ultraToolbarsManager1.Tools["Spectra"].SharedProps.Visible = false;
                ultraToolbarsManager1.Tools["Scripts"].SharedProps.Visible = false;

                compoundTableToolbarMgr.Tools["Auto Show Columns - Combined Compound"].SharedProps.Enabled = false;
                // Besides being disabled, the auto-show state button is unchecked, so re-enabling
                // it in ChromSpectraReview leaves it off until the user turns it on.
                StateButtonTool cdv_Auto = compoundTableToolbarMgr.Tools["Auto Show Columns - Combined Compound"] as StateButtonTool;
                cdv_Auto.Checked = false;

                ultraToolbarsManager1.Tools["View"].SharedProps.Visible = false;
				ultraToolbarsManager1.Tools["CDV_ViewPopUp"].SharedProps.Visible = true;
				PopupMenuTool cdvViewPopup = ultraToolbarsManager1.Tools["CDV_ViewPopUp"] as PopupMenuTool;
				ViewMenuItem_Popup(cdvViewPopup);
				ultraToolbarsManager1.Toolbars["MainToolbarUltraToolbar"].Visible = false;
				ultraToolbarsManager1.Toolbars["MainCpdToolbarUltraToolbar"].Visible = true;
			}

		}
		
		/// <summary>
		/// Closes every open pane whose wrapper is not supported by the current navigation type.
		/// Closed panes are left closed.
		/// </summary>
		private void HideUnsupportedWindows()
		{
			
			foreach (IUIWrapper wrapper in m_PLMgrUtilities.IUIWrappers.Values)
			{
				// The check reads PresentationNavigationType from PLState, so the new navigation
				// type must be stored there before this method is called.
				if (m_PLMgrUtilities.IsOurPaneOpen(wrapper) && !IsWrapperSupportInNavigationMode(wrapper))
				{
					MenuItem_Close(true, true, wrapper);
				}
			}
		}
	}
}
