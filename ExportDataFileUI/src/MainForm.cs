using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Agilent.MassSpectrometry.MassSpecDataReader;
using Agilent.MassSpectrometry;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	public class MainForm : System.Windows.Forms.Form
	{
		#region constants

		//File browser toolbar and context menu
		private const int m_ADDFILE_KEY = 0;
		private const int m_EXPORT_KEY = 1;
		private const int m_REFRESH_KEY = 1;

		//Export file list toolbar and context menu
		private const int m_RUN_KEY = 0;
		private const int m_STOP_KEY = 1;
		private const int m_DELETEROWS_KEY = 2;
		private const int m_CLEARTABLE_KEY = 3;
		/// <summary>
		/// m_EXPORTDETAILS_KEY indexes only the toolbar, where index 4 is the status-details state
		/// button. m_CHECKFILES_KEY indexes only the context menu, where index 4 is the check-mark
		/// item.
		/// </summary>
		private const int m_EXPORTDETAILS_KEY = 4;
		private const int m_CHECKFILES_KEY = 4;
		private const int m_UNCHECKFILES_KEY = 5;

		//Export status details context menu
		private const int m_COPY_KEY = 0;
		private const int m_SELECTALL_KEY = 1;

		//Export parameters toolbar
		private const int m_RESTOREDEFAULTS_KEY = 0;

		#endregion

		#region fields

		private System.Windows.Forms.ContextMenuStrip m_FileBrowserContextMenu;
		private System.Windows.Forms.ContextMenuStrip m_ExportFileListContextMenu;
		private System.Windows.Forms.ContextMenuStrip m_ExportStatusDetailsContextMenu;
		/// <summary>
		/// This keeps the last row-selection state so that Delete Rows and the check items can be
		/// restored after an export, which disables them.
		/// </summary>
		private bool m_DeleteRowsOptionState;
		private System.ComponentModel.BackgroundWorker m_WorkerThread;
		private ExportDataFileUIAppSettings m_AppSettings;
		private bool m_IsAnyNodeSelectedInTreeview;
		/// <summary>
		/// This is set only while the worker runs an export object that supports interruption, and
		/// it is null otherwise. The Stop handlers test it for null.
		/// </summary>
		private IInterruptAlgorithm m_InterruptEvent;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinDock.UltraDockManager m_DockManager;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _Form1UnpinnedTabAreaLeft;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _Form1UnpinnedTabAreaRight;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _Form1UnpinnedTabAreaTop;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _Form1UnpinnedTabAreaBottom;
		private Infragistics.Win.UltraWinDock.AutoHideControl _Form1AutoHideControl;
		private FileBrowserControl m_ControlFileBrowser;
		private CSVUserOptionsControl m_ControlUserOptions;
		private ExportFileListControl m_ControlExportFileList;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager m_ToolbarsManager_FileBrowser;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow3;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FileBrowserControl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FileBrowserControl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FileBrowserControl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FileBrowserControl_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager m_ToolbarsManager_ExportFileList;
		private System.Windows.Forms.Panel ExportFileListControl_Fill_Panel;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ExportFileListControl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ExportFileListControl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ExportFileListControl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ExportFileListControl_Toolbars_Dock_Area_Bottom;
		private System.Windows.Forms.HelpProvider m_ExportHelpProvider;
		private System.Windows.Forms.RichTextBox m_TextExportStatus;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea5;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow5;
		private System.Windows.Forms.Panel CSVUserOptionsControl_Fill_Panel;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CSVUserOptionsControl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager m_ToolbarsManager_ExportParameters;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CSVUserOptionsControl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CSVUserOptionsControl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CSVUserOptionsControl_Toolbars_Dock_Area_Bottom;
		/// <summary>
		/// The current type is reread from the options control before each validation and export.
		/// The value here applies only until the first such read.
		/// </summary>
		private ExportFileTypes m_CurrentFileType = ExportFileTypes.TOF;

		#endregion

		#region constructor

		/// <summary>
		/// constructor
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//background worker thread
			m_WorkerThread = new System.ComponentModel.BackgroundWorker();
			// Progress reports carry the per-file ExportStatus in UserState, and Stop relies on
			// cancellation being supported.
			m_WorkerThread.WorkerReportsProgress = true;
			m_WorkerThread.WorkerSupportsCancellation = true;

			// Create context menus
			CreateAndInitializeContextMenus();

			// Enable events
			EnableEventHandlers();

			// Every list action starts disabled until files are added and the parameters validate.
			DisableFileListToolbarButtons();

			m_ToolbarsManager_FileBrowser.Tools[m_ADDFILE_KEY].SharedProps.Enabled = false;

			SetHelp();
			SetImages();

			//To ensure that both export framework objects and browser objectcontrols are instantiated
			m_ControlFileBrowser.Active = true;
			m_ControlExportFileList.Active = true;
			m_ControlUserOptions.Active = true;
			m_ControlFileBrowser.FileType = m_CurrentFileType;
			m_ControlExportFileList.FileType = m_CurrentFileType;

			m_IsAnyNodeSelectedInTreeview = false;
		}

		#endregion

		#region SetImages
		private void SetImages()
		{
			this.Icon = ExportDataFileUI.Resources.Resource.ExportDataFileUI_Icon;
			m_ToolbarsManager_ExportFileList.Tools[m_RUN_KEY].SharedProps.AppearancesSmall.Appearance.Image = ExportDataFileUI.Resources.Resource.RUN;
			m_ToolbarsManager_ExportFileList.Tools[m_DELETEROWS_KEY].SharedProps.AppearancesSmall.Appearance.Image = ExportDataFileUI.Resources.Resource.DELETE;
			m_ToolbarsManager_ExportFileList.Tools[m_CLEARTABLE_KEY].SharedProps.AppearancesSmall.Appearance.Image = ExportDataFileUI.Resources.Resource.ClearFindResults;
			m_ToolbarsManager_ExportFileList.Tools[m_STOP_KEY].SharedProps.AppearancesSmall.Appearance.Image = ExportDataFileUI.Resources.Resource.stop;
			m_ToolbarsManager_FileBrowser.Tools[m_ADDFILE_KEY].SharedProps.AppearancesSmall.Appearance.Image = ExportDataFileUI.Resources.Resource.AddFile;
			m_ToolbarsManager_FileBrowser.Tools[m_REFRESH_KEY].SharedProps.AppearancesSmall.Appearance.Image = ExportDataFileUI.Resources.Resource.Refresh;
			m_ToolbarsManager_ExportFileList.Tools[m_EXPORTDETAILS_KEY].SharedProps.AppearancesSmall.Appearance.Image = ExportDataFileUI.Resources.Resource.MethodEditor;
			m_ToolbarsManager_ExportParameters.Tools[0].SharedProps.AppearancesSmall.Appearance.Image = ExportDataFileUI.Resources.Resource.Restore;
		}
		#endregion

		#region MainFormEventHandler
		/// <summary>
		/// Method updates the export button state when the export parameters change
		/// </summary>
		/// <param name="sender">CSVUserOptionsControl object</param>
		/// <param name="args">EventArgs but not used in this method</param>
		private void OnExportParamsChange(object sender, System.EventArgs args)
		{
			SetFileListExportBtnState();
		}

		/// <summary>
		/// Method will disable/enable the file list tool bar buttons corresponding to delete rows button
		/// </summary>
		/// <param name="sender">ControlExportFileList object</param>
		/// <param name="e">RowSelectionChangeEventArguments object contains number rows selected</param>
		private void OnFileListRowsSelectionChange(object sender, System.EventArgs e)
		{
			//Downcasting the EventArgs object to RowSelectionChangeEventArguments 
			RowSelectionChangeEventArguments rowSelectionChangEventArgs = ((RowSelectionChangeEventArguments)e);

			//read the state of the deletefamily
			//Note: we have decided to disable the deleterows functionality onExport start. However, we need to restore the state of delete row button after the 
			//completion of export.
			m_DeleteRowsOptionState = rowSelectionChangEventArgs.AnyRowSelected;

			if (m_ControlExportFileList.Active)
			{
				//Enable/Disbale the delete rows toolbar button
				m_ToolbarsManager_ExportFileList.Tools[m_DELETEROWS_KEY].SharedProps.Enabled = rowSelectionChangEventArgs.AnyRowSelected;

				//Enable/Disbale the delete rows context menu
				m_ExportFileListContextMenu.Items[m_DELETEROWS_KEY].Enabled = rowSelectionChangEventArgs.AnyRowSelected;

				m_ExportFileListContextMenu.Items[m_CHECKFILES_KEY].Enabled = rowSelectionChangEventArgs.AnyRowSelected;

				m_ExportFileListContextMenu.Items[m_UNCHECKFILES_KEY].Enabled = rowSelectionChangEventArgs.AnyRowSelected;
			}

			//If no row is selected the update the export status panel with empty details
			if (rowSelectionChangEventArgs.ExportStatusDetails != null)
			{
				UpdateExportStatusDetailsTxtBox(rowSelectionChangEventArgs.ExportStatusDetails);
			}
			else
			{
				m_TextExportStatus.Clear();
			}
		}

		private void OnNodesSelection(object sender, System.EventArgs e)
		{
			//Downcasting the EventArgs object to NodesSelectionEventArguments 
			NodesSelectionEventArguments nodesSelectionEventArgs = (NodesSelectionEventArguments)e;

			//read the state Enable/Disable the confirm changes toolbar button 
			if (nodesSelectionEventArgs.AnyNodeSelected)
			{
				//Set the flag to indicate atleast one node is selected in file browsr tree view
				m_IsAnyNodeSelectedInTreeview = true;
				m_ToolbarsManager_FileBrowser.Tools[0].SharedProps.Enabled = true;

				//Enable context menu
				m_FileBrowserContextMenu.Items[m_ADDFILE_KEY].Enabled = true;
			}
			else
			{
				m_ToolbarsManager_FileBrowser.Tools[0].SharedProps.Enabled = false;
				m_FileBrowserContextMenu.Items[m_ADDFILE_KEY].Enabled = false;

				//Set the flag to indicate no node is selected in file browsr tree view
				m_IsAnyNodeSelectedInTreeview = false;
			}
			return;
		}


		/// <summary>
		/// Methos sets the last session options to the main form controls
		/// </summary>
		/// <param name="sender">MainForm object</param>
		/// <param name="e">Mainform object as we are inside it.</param>
		private void OnFormLoad(object sender, System.EventArgs e)
		{
			//Task 1. Load the Application settings file first. If that fails then not to load anything into the main form window
			m_AppSettings = new ExportDataFileUIAppSettings();
			string ErrorDetails = string.Empty;

			//Read the application settings file
			bool isAppSettingsLoaded = m_AppSettings.LoadAppSettings(out ErrorDetails);
			if (!isAppSettingsLoaded)
			{
				//Application settings file is not read properly. Destroy the object and return as we donot want to load the last session options
				m_AppSettings = null;
				return;
			}

			//Task 2.The application settings could be loaded properly, so set the export param values accordingly
			try
			{

				//Task 3.Set the previously selected file type to form
				m_CurrentFileType = m_AppSettings.m_AppSettings_Common.CurrentFileType;

				//Task 4.Set the previously expanded folder in file browser to browser control
				if (m_AppSettings.m_AppSettings_Export.FileLocations.Count != 0)
					m_ControlFileBrowser.CurrentlyExpandedFolders = m_AppSettings.m_AppSettings_Export.FileLocations;

				//Task 5.Set export parameters to respective controls in CSVUserOptionsControl
				//absolute or relative path
				m_ControlUserOptions.IsAbsolutePath = m_AppSettings.m_AppSettings_Export.IsAbsolutePath;
				
				//Previously selected import folder location
				m_ControlUserOptions.CurrentDestinationPath = m_AppSettings.m_AppSettings_Export.DestinationPath;
				
				//Export file type (from the settings: the handlers of the options set above have reread
				//m_CurrentFileType from the control, which still shows its default)
				m_ControlUserOptions.ExportFileType = m_AppSettings.m_AppSettings_Common.CurrentFileType;

				//Text delimiter type
				m_ControlUserOptions.TextDelimiter = m_AppSettings.m_AppSettings_Export.TextDelimiter;

				//Should ui overwrite
				m_ControlUserOptions.Overwrite = m_AppSettings.m_AppSettings_Export.Overwrite;

				//Percentage threshold
				m_ControlUserOptions.IsPercentageThresholdApplicable = m_AppSettings.m_AppSettings_Export.IsPercentageThresholdApplicable;
				
				//Absolute threshold
				m_ControlUserOptions.IsAbsoluteThresholdApplicable = m_AppSettings.m_AppSettings_Export.IsAbsoluteThresholdApplicable;
				
				//Previously entered percentage threshold value
				m_ControlUserOptions.CurrentPercentageThreshold = m_AppSettings.m_AppSettings_Export.PercentageThresholdValueString;
				
				//Previously entered absolute threshold value
				m_ControlUserOptions.CurrentAbsoluteThreshold = m_AppSettings.m_AppSettings_Export.AbsoluteThresholdValueString;

				//Profile absolute threshold	
				m_ControlUserOptions.IsProfileAbsoluteThresholdApplicable = m_AppSettings.m_AppSettings_Export.IsProfileAbsoluteThresholdApplicable;

				//Previously entered profile absolute threshold value
				m_ControlUserOptions.CurrentProfileAbsoluteThreshold = m_AppSettings.m_AppSettings_Export.ProfileAbsoluteThresholdValueString;
				
				//MS level
				m_ControlUserOptions.MSLevelValue = m_AppSettings.m_AppSettings_Export.MSLevelValue;

				//RT filter
				m_ControlUserOptions.IsRTFilterApplicable = m_AppSettings.m_AppSettings_Export.IsRTFilterApplicable;

				//Previsouly entered RT filter
				m_ControlUserOptions.CurrentRTFilter = m_AppSettings.m_AppSettings_Export.RTFilterString;

				//MZ filter
				m_ControlUserOptions.IsMZFilterApplicable = m_AppSettings.m_AppSettings_Export.IsMZFilterApplicable;

				//Previously entered MZ filter
				m_ControlUserOptions.CurrentMZFilter = m_AppSettings.m_AppSettings_Export.MZFilterString;

				//Max peak count
				m_ControlUserOptions.IsMaxPeakCountApplicable = m_AppSettings.m_AppSettings_Export.IsMaxPeakCountApplicable;

				//Previously entered max peak count
				m_ControlUserOptions.CurrentMaxPeakCount = m_AppSettings.m_AppSettings_Export.MaxPeakCountValueString;

				//Profile data export mode
				m_ControlUserOptions.ProfileDataExportMode = m_AppSettings.m_AppSettings_Export.ProfileDataExportMode;

			}
			catch (Exception)
			{
			}
			finally
			{
				// The settings object is dropped after use. SaveAppSettings builds a fresh one on
				// exit.
				m_AppSettings = null;
			}
		}

		/// <summary>
		/// Method will show the context menu and will disable it if there is no data files are
		/// present in the file explorer or not selected any data file
		/// </summary>
		/// <param name="sender">ControlFileBrowser object</param>
		/// <param name="e">ShowContextMenuEventArguments containing the mouse pointer's clicked location</param>
		private void OnFileBrowserShowContextMenu(object sender, System.EventArgs e)
		{
			// The event carries a screen location, which is converted to the browser's client
			// coordinates for Show.
			ShowFileBrowserContextMenuEventArguments showContextMenueArgs = (ShowFileBrowserContextMenuEventArguments)e;
			Point point = m_ControlFileBrowser.PointToClient(showContextMenueArgs.location);

			// The Export item's state is recomputed on every open, because parameter validity may
			// have changed since the last selection.
			SetFileBrowserExportMenuState();
			m_FileBrowserContextMenu.Show(m_ControlFileBrowser, point);
		}

		/// <summary>
		/// Method will show the context menu and will disable it if there are no files present in the
		/// file list or no rows are selected
		/// </summary>
		/// <param name="sender">ControlExportFileList object</param>
		/// <param name="e">ShowContextMenuEventArguments containing the mouse pointer's clicked point</param>
		private void OnFileListShowContextMenuEvent(object sender, System.EventArgs e)
		{
			ShowFileListContextMenuEventArguments showContextMenueArgs = (ShowFileListContextMenuEventArguments)e;
			Point point = m_ControlExportFileList.PointToClient(showContextMenueArgs.location);
			m_ExportFileListContextMenu.Show(m_ControlExportFileList, point);

		}

		/// <summary>
		/// Method will call the same method that is called by respective tool bar item of file browser
		/// foe activating alert context menu acordingly
		/// </summary> 
		/// <param name="sender">Control file list's context menu object</param>
		/// <param name="e">ToolStripItemClickedEventArgs object</param>
		private void OnFileBrowserContextMenuClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			if (m_FileBrowserContextMenu.Items[m_ADDFILE_KEY].Equals(e.ClickedItem))
			{
				ProcessAddFilesToolClick();
			}

			if (m_FileBrowserContextMenu.Items[m_EXPORT_KEY].Equals(e.ClickedItem))
			{
				// The menu is hidden before the export starts, because ProcessExportClick may show
				// a message box.
				m_FileBrowserContextMenu.Hide();
				ProcessExportMenuClick();
			}
		}

		/// <summary>
		/// Method will call corresponding methods that get invoked by respective file list control's
		/// toolbar tools
		/// </summary> 
		/// <param name="sender">Export file list's toolbars manager object</param>
		/// <param name="e">ToolClickEventArgs object</param>
		private void OnExportFileListToolClicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{

			//Clear the whole table
			if (e.Tool.Index.Equals(m_CLEARTABLE_KEY))
			{
				ProcessClearTableToolClick();
			}

			//Delete the selected item's only
			if (e.Tool.Index.Equals(m_DELETEROWS_KEY))
			{
				ProcessDeleteRowsToolClick();
			}

			//Invoke export process for the respective tool index
			if (e.Tool.Index.Equals(m_RUN_KEY))
			{
				ProcessExportClick();
			}

			//Expand or collapse status detailspanel corresponding to the tool index
			if (e.Tool.Index.Equals(m_EXPORTDETAILS_KEY))
			{
				// The status pane toggles between closed and shown on each click of the details
				// tool.
				if (m_DockManager.PaneFromControl(m_TextExportStatus).IsVisible)
				{
					m_DockManager.PaneFromControl(m_TextExportStatus).Close();
				}
				else if (!m_DockManager.PaneFromControl(m_TextExportStatus).IsVisible)
				{
					m_DockManager.PaneFromControl(m_TextExportStatus).Show();
				}
			}

			//Cancel export
			if (e.Tool.Index.Equals(m_STOP_KEY))
			{
				if (m_InterruptEvent != null)
				{
					// The toolbar Stop sets only the interrupt flag. The context-menu Stop also
					// calls CancelAsync.
					m_InterruptEvent.CancelIndicator.Cancel = true;
				}
			}

		}

		/// <summary>
		/// Method will call corresponding methods that get invoked by respective file list control's
		/// context menu items
		/// </summary> 
		/// <param name="sender">Control file list's context menu object</param>
		/// <param name="e">ToolStripItemClickedEventArgs object</param>
		private void OnExportFileListContextMenuClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{

			if (m_ExportFileListContextMenu.Items[m_DELETEROWS_KEY].Equals(e.ClickedItem))
			{
				ProcessDeleteRowsToolClick();
			}

			if (m_ExportFileListContextMenu.Items[m_CLEARTABLE_KEY].Equals(e.ClickedItem))
			{
				ProcessClearTableToolClick();
			}

			if (m_ExportFileListContextMenu.Items[m_RUN_KEY].Equals(e.ClickedItem))
			{
				m_ExportFileListContextMenu.Hide();
				ProcessExportClick();
			}

			if (m_ExportFileListContextMenu.Items[m_STOP_KEY].Equals(e.ClickedItem))
			{
				// CancelAsync only raises CancellationPending, which the export loop does not
				// read. The interrupt flag below is what stops the export.
				m_WorkerThread.CancelAsync();

				//Cancel export
				if (m_InterruptEvent != null)
				{
					m_InterruptEvent.CancelIndicator.Cancel = true;
				}
			}

			if (m_ExportFileListContextMenu.Items[m_CHECKFILES_KEY].Equals(e.ClickedItem))
			{
				ProcessCheckFilesContextMenuClick();
			}

			if (m_ExportFileListContextMenu.Items[m_UNCHECKFILES_KEY].Equals(e.ClickedItem))
			{
				ProcessUnCheckFilesContextMenuClick();
			}
		}

		/// <summary>
		/// Method will listen to the event raised by file list object when user removes one more
		/// data files from the list using Delete key
		/// </summary>
		/// <param name="sender">ControlFileList object</param>
		/// <param name="args">EvenArgs but not used in this method</param>
		private void OnDataFilesRemovalByDeleteKeyPress(object sender, System.EventArgs args)
		{
			// After Delete-key removal no rows stay selected, so the row-dependent items are
			// turned off whether or not files remain.
			if (m_ControlExportFileList.GetNoOfFilesPresentInFileList() == 0)
				DisableFileListToolbarButtons();

			//Disable/Enable the delete rows toolbar button and context menu
			m_ExportFileListContextMenu.Items[m_DELETEROWS_KEY].Enabled = false;
			m_ToolbarsManager_ExportFileList.Tools[m_DELETEROWS_KEY].SharedProps.Enabled = false;

			m_ExportFileListContextMenu.Items[m_CHECKFILES_KEY].Enabled = false;

			m_ExportFileListContextMenu.Items[m_UNCHECKFILES_KEY].Enabled = false;
		}

		/// <summary>
		/// Method will call corresponding methods that get invoked by tool clicks 
		/// </summary> 
		/// <param name="sender">File browser's toolbars manager object</param>
		/// <param name="e">ToolClickEventArgs object</param>
		private void OnFileBrowserToolClicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{

			//Add the selected file/files to file list
			if (e.Tool.Index.Equals(m_ADDFILE_KEY))
			{
				ProcessAddFilesToolClick();
			}

			//Refresh the files in the file browser
			if (e.Tool.Index.Equals(m_REFRESH_KEY))
			{
				m_ControlFileBrowser.RefreshFiles();
			}
		}

		private void OnExportParametersToolClicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (e.Tool.Index.Equals(m_RESTOREDEFAULTS_KEY))
			{
				m_ControlUserOptions.RestoreDefaultCSVTransParams();
			}
		}

		/// <summary>
		/// Method asks for confirmation if an export is in progress and saves the application settings
		/// </summary>
		/// <param name="sender">Form and not used here</param> 
		/// <param name="e">FormClosingEventArgs used to cancel the closing</param>
		private void OnMainFormExit(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Check if export is in progress and optionally show alert
			DialogResult userChoice = DialogResult.None;
			// While an export runs, closing must be confirmed.
			if (m_WorkerThread.IsBusy)
			{
				userChoice = MessageBox.Show("Export is in progress. Do you want to exit anyway?", "Export In Progress", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (userChoice.Equals(DialogResult.Yes))
				{
					// The handler is detached before Application.Exit, so the exit's own close
					// does not ask again.
					this.FormClosing -= new System.Windows.Forms.FormClosingEventHandler(this.OnMainFormExit);
					this.SaveAppSettings();
					Application.Exit();
				}
				else
				{
					// Cancelling the close still saves the settings below.
					e.Cancel = true;
				}
			}

			// The running worker keeps its interrupt reference when the close is cancelled.
			bool isClosing = !e.Cancel;

			//Save app settings, even if export is in progress
			try
			{
				// Settings are saved on every close attempt, including one the user cancels.
				// SaveAppSettings swallows errors of its own, so the IOException catch adds a
				// second guard.
				this.SaveAppSettings();
			}
			catch (IOException)
			{
				//problem saving app settings......this is not a critical error and should not stop our exiting
			}
			if (isClosing)
				m_InterruptEvent = null;
		}


		private void OnFileNodeDoubleClicked(object sender, System.EventArgs args)
		{
			// A double-click adds only the clicked file, and only when the browser reports at
			// least one selected file.
			if (m_ControlFileBrowser.GetSelectedFiles().Count != 0)
			{
				// Process the user choice
				ArrayList selectedFileList = new ArrayList();

				FileDoubleClickEventArguments fileDoubleClickEventArgs = (FileDoubleClickEventArguments)args;
				selectedFileList.Add(fileDoubleClickEventArgs.filePath);

				//method to get the extention as per selected file type
				m_ControlExportFileList.FileExtention = GetOutputFileExtention();

				//Add selected files in file browser tree to file explorer list
				m_ControlExportFileList.AddFile(selectedFileList);

				//Enable the export tool bar button
				SetFileListExportBtnState();

				//Enable file list tool bar buttons
				m_ToolbarsManager_ExportFileList.Tools[m_CLEARTABLE_KEY].SharedProps.Enabled = true;
				m_ExportFileListContextMenu.Items[m_CLEARTABLE_KEY].Enabled = true;
			}
		}

		/// <summary>
		/// Worker event handler will be called when the export process starts.
		/// </summary>
		/// <param name="sender">Worker object</param>
		/// <param name="e">DoWorkEventArgs containing the files selected to export and user defined settings</param>
		private void OnWorkerThreadStarted(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				// Only an ExportUserSettings argument starts an export. Any other argument returns
				// without work, and RunWorkerCompleted still fires.
				if (e.Argument.GetType().Equals(typeof(ExportUserSettings)))
				{
					ExportDataFiles(e.Argument as ExportUserSettings);
				}
			}
			finally
			{
				// The cancel flag is cleared and the reference dropped on every exit path, so the
				// next run does not start already cancelled and Stop does nothing while idle.
				if (m_InterruptEvent != null)
					m_InterruptEvent.CancelIndicator.Cancel = false;

				//Release the reference to the interrupt event as the export is completed
				m_InterruptEvent = null;
			}
		}

		/// <summary>
		/// Worker event handler will be called everytime the export thread reports its progress
		/// </summary>
		/// <param name="sender">Worker object</param>
		/// <param name="e">ProgressChangedEventArgs containing the progress percentage </param>
		private void OnExportProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			//Update the export status details for each file
			this.m_ControlExportFileList.UpdateExportStatus((ExportStatus)e.UserState);

			//Get the overall export status and come up with a formatted string to display.
			List<ExportStatus> statusDetails = m_ControlExportFileList.FillExportStatusDetails();

			//Update the export status panel
			UpdateExportStatusDetailsTxtBox(statusDetails);
		}

		/// <summary>
		/// Worker event handler will be called when the export thread is completed
		/// </summary>
		/// <param name="sender">Worker object</param>
		/// <param name="e">RunWorkerCompletedEventArgs </param>
		private void OnExportCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Controls are re-enabled whether the run completed, stopped or threw.
			ProcessPostExportActivities();
		}

		/// <summary>
		/// Handles when the user presses a mouse button over the export status details textbox.
		/// </summary>
		/// <param name="sender">Source is the export status text box object</param>
		/// <param name="e">EventArgs object containing the mouse event state </param>
		private void OnExportStatusDetailsRightClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// If the right mouse button is clicked, show the context menu.
			if (e.Button.Equals(System.Windows.Forms.MouseButtons.Right))
			{
				// Show the shortcut menu.
				m_ExportStatusDetailsContextMenu.Show(m_TextExportStatus, new System.Drawing.Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Methodwill be called when there are any text selection changes in export status details text box
		/// </summary>
		/// <param name="sender">text box in which text selection is changed</param>
		/// <param name="e">EventArgs but not used in this method</param>
		private void OnTextSelectionChange(object sender, System.EventArgs e)
		{
			// Copy is enabled only while text is selected.
			if (m_TextExportStatus.SelectionLength.Equals(0))
			{
				//disable copy contect menu
				m_ExportStatusDetailsContextMenu.Items[m_COPY_KEY].Enabled = false;
			}
			else if (m_TextExportStatus.SelectionLength > 0)
			{
				//enable copy context menu
				m_ExportStatusDetailsContextMenu.Items[m_COPY_KEY].Enabled = true;
			}
		}

		/// <summary>
		/// Method will read the ToolStripItemClicked event and calls corresponding methods accordingly
		/// </summary>
		/// <param name="sender">ContextMenu object</param>
		/// <param name="e">ToolStripItemClicked object</param>
		private void OnExportStatusDetailsContextMenuClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			if (m_ExportStatusDetailsContextMenu.Items[m_COPY_KEY].Equals(e.ClickedItem))
			{
				m_TextExportStatus.Copy();
			}

			if (m_ExportStatusDetailsContextMenu.Items[m_SELECTALL_KEY].Equals(e.ClickedItem))
			{
				// Focus comes first, so the selection is shown highlighted.
				m_TextExportStatus.Focus();
				m_TextExportStatus.SelectAll();
				m_TextExportStatus.Refresh();
			}
		}

		/// <summary>
		/// Method will enable the select all for export status text box.
		/// </summary>
		/// <param name="sender">Export status texct box object</param>
		/// <param name="e">EventArgs but not used in this method</param>
		private void OnTextChanged(object sender, System.EventArgs e)
		{
			// Select All is enabled only when the box has text.
			if (m_TextExportStatus.TextLength > 0)
			{
				//enable select all option in context menu
				m_ExportStatusDetailsContextMenu.Items[m_SELECTALL_KEY].Enabled = true;
			}
			else if (m_TextExportStatus.TextLength <= 0)
			{
				//disable select all option in context menu
				m_ExportStatusDetailsContextMenu.Items[m_SELECTALL_KEY].Enabled = false;
			}
		}
		#endregion

		#region GetExportFile_ResponseEventHandler
		/// <summary>
		/// Method updates the export stattus details in the expandable textbox with the provided status details
		/// </summary>
		/// <param name="statusDetails">Status details list</param>
		private void UpdateExportStatusDetailsTxtBox(List<ExportStatus> statusDetails)
		{
			// This builds a separator of 101 '=' characters followed by a blank line between file
			// blocks.
			string StarString = "";
			for (int i = 0; i < 101; i++)
			{
				StarString = StarString + "=";
			}
			StarString = StarString + System.Environment.NewLine + System.Environment.NewLine;

			//Clear the status details text box
			m_TextExportStatus.Clear();

			//For each file update the export status details string
			foreach (ExportStatus expStatus in statusDetails)
			{
				//Update the file name
				string fileName = "File: " + expStatus.FileName + System.Environment.NewLine + System.Environment.NewLine;

				//Update export status string. Immediately after export status, set the export time also
				string exportState = string.Empty;

				if (expStatus.ExportState == FileExportState.COMPLETEDWITHWARNING)
				{
					exportState = "Export Status: " + expStatus.ExportStateString + " with warning" + System.Environment.NewLine + System.Environment.NewLine;
				}
				else if (expStatus.ExportState == FileExportState.COMPLETEDWITHINFO)
				{
					exportState = "Export Status: " + expStatus.ExportStateString + " with information" + System.Environment.NewLine + System.Environment.NewLine;
				}
				else
				{
					exportState = "Export Status: " + expStatus.ExportStateString + System.Environment.NewLine + System.Environment.NewLine;
				}
				// The time is written as h:m:s:ms with no padding. For example, 1 minute 5.25
				// seconds shows as "0:1:5:250".
				string ExportTime = Convert.ToString(expStatus.ExportTime.Hours) + ":" + Convert.ToString(expStatus.ExportTime.Minutes) + ":" + Convert.ToString(expStatus.ExportTime.Seconds) + ":" + Convert.ToString(expStatus.ExportTime.Milliseconds);
				ExportTime = "Export Time: " + ExportTime + System.Environment.NewLine + System.Environment.NewLine;

				//Indicate if there are any error messages
				string errMessage;
				if (!(string.IsNullOrEmpty(expStatus.ErrMessage)))
				{
					errMessage = "Message: " + expStatus.ErrMessage + System.Environment.NewLine + System.Environment.NewLine;
				}
				else
				{
					errMessage = "Message: " + "None" + System.Environment.NewLine + System.Environment.NewLine;
				}

				//Indicate if there were any error details
				string errDetails;
				if (!(string.IsNullOrEmpty(expStatus.ErrDetails)))
				{
					errDetails = "Error Details:  " + System.Environment.NewLine + expStatus.ErrDetails + System.Environment.NewLine;
				}
				else
				{
					errDetails = "Error Details:  " + "None" + System.Environment.NewLine;
				}

				//Add all the export status properties of each file to the textbox
				this.m_TextExportStatus.Text = this.m_TextExportStatus.Text + fileName + exportState + ExportTime + errMessage + errDetails + StarString;
			}
			// This repeats the OnTextChanged rule so the menu stays correct even when Clear and no
			// additions leave the text unchanged.
			if (m_TextExportStatus.TextLength > 0)
			{
				//enable select all option in context menu
				m_ExportStatusDetailsContextMenu.Items[m_SELECTALL_KEY].Enabled = true;
			}
			else if (m_TextExportStatus.TextLength <= 0)
			{
				//disable select all option in context menu
				m_ExportStatusDetailsContextMenu.Items[m_SELECTALL_KEY].Enabled = false;
			}

			return;
		}
		#endregion


		#region helper methods
		private void SaveAppSettings()
		{
			string ErrorDetails = string.Empty;

			//Instantiate app settings
			m_AppSettings = new ExportDataFileUIAppSettings();

			try
			{
				//Task 1.Set export type to app settings
				m_AppSettings.m_AppSettings_Common.CurrentFileType = m_CurrentFileType;

				//Text delimiter
				m_AppSettings.m_AppSettings_Export.TextDelimiter = m_ControlUserOptions.TextDelimiter;

				//Should ui overwrite
				m_AppSettings.m_AppSettings_Export.Overwrite = m_ControlUserOptions.Overwrite;

				//Absolute or relative path
				m_AppSettings.m_AppSettings_Export.IsAbsolutePath = m_ControlUserOptions.IsAbsolutePath;

				//User output folder
				m_AppSettings.m_AppSettings_Export.DestinationPath = m_ControlUserOptions.CurrentDestinationPath;

				//Profile data export mode
				m_AppSettings.m_AppSettings_Export.ProfileDataExportMode = m_ControlUserOptions.ProfileDataExportMode;

				//Max peak count
				m_AppSettings.m_AppSettings_Export.MaxPeakCountValueString = m_ControlUserOptions.CurrentMaxPeakCount;

				//Absolute threshold
				m_AppSettings.m_AppSettings_Export.AbsoluteThresholdValueString = m_ControlUserOptions.CurrentAbsoluteThreshold;

				//Percentage threshold
				m_AppSettings.m_AppSettings_Export.PercentageThresholdValueString = m_ControlUserOptions.CurrentPercentageThreshold;

				//Selected checkboxes
				m_AppSettings.m_AppSettings_Export.IsAbsoluteThresholdApplicable = m_ControlUserOptions.IsAbsoluteThresholdApplicable;
				m_AppSettings.m_AppSettings_Export.IsPercentageThresholdApplicable = m_ControlUserOptions.IsPercentageThresholdApplicable;
				m_AppSettings.m_AppSettings_Export.IsMaxPeakCountApplicable = m_ControlUserOptions.IsMaxPeakCountApplicable;
				m_AppSettings.m_AppSettings_Export.ProfileAbsoluteThresholdValueString = m_ControlUserOptions.CurrentProfileAbsoluteThreshold;
				m_AppSettings.m_AppSettings_Export.IsProfileAbsoluteThresholdApplicable = m_ControlUserOptions.IsProfileAbsoluteThresholdApplicable;

				//MS Level
				m_AppSettings.m_AppSettings_Export.MSLevelValue = m_ControlUserOptions.MSLevelValue;

				//RT filter
				m_AppSettings.m_AppSettings_Export.RTFilterString = m_ControlUserOptions.CurrentRTFilter;
				m_AppSettings.m_AppSettings_Export.IsRTFilterApplicable = m_ControlUserOptions.IsRTFilterApplicable;

				//MZ filter
				m_AppSettings.m_AppSettings_Export.MZFilterString = m_ControlUserOptions.CurrentMZFilter;
				m_AppSettings.m_AppSettings_Export.IsMZFilterApplicable = m_ControlUserOptions.IsMZFilterApplicable;

				//Set recent lists to app settings.
				m_AppSettings.m_AppSettings_Export.FileLocations = this.m_ControlFileBrowser.CurrentlyExpandedFolders;

				//Save the app settings
				m_AppSettings.SaveAppSettings(out ErrorDetails);
			}
			catch (Exception)
			{
				//Problems in saving application settings are not reported to the end user
			}
			finally
			{
				m_AppSettings = null;
			}
		}

		/// <summary>
		/// Method creates and initializes all the context menus used by the export data file UI
		/// </summary>
		private void CreateAndInitializeContextMenus()
		{
			//#Main file browser tree view 
			//Instatiate the context menu strip object
			m_FileBrowserContextMenu = new System.Windows.Forms.ContextMenuStrip();

			//Add context menu items
			m_FileBrowserContextMenu.Items.Add("Add Data File(s)");
			// Magenta marks the transparent colour in the menu images.
			m_FileBrowserContextMenu.Items[0].ImageTransparentColor = System.Drawing.Color.Magenta;
			m_FileBrowserContextMenu.Items[0].Image = ExportDataFileUI.Resources.Resource.AddFile;

			//Make the menu disabled.
			m_FileBrowserContextMenu.Items[0].Enabled = false;

			m_FileBrowserContextMenu.Items.Add("Export");
			m_FileBrowserContextMenu.Items[1].ImageTransparentColor = System.Drawing.Color.Magenta;
			m_FileBrowserContextMenu.Items[1].Image = ExportDataFileUI.Resources.Resource.RUN;

			//Make the menu disabled.
			m_FileBrowserContextMenu.Items[1].Enabled = false;

			//#Export file list
			//Instatiate the context menu strip object
			m_ExportFileListContextMenu = new System.Windows.Forms.ContextMenuStrip();

			m_ExportFileListContextMenu.Items.Add("Export");
			m_ExportFileListContextMenu.Items[0].ImageTransparentColor = System.Drawing.Color.Magenta;
			m_ExportFileListContextMenu.Items[0].Image = ExportDataFileUI.Resources.Resource.RUN;

			//Make the menu disabled.
			m_ExportFileListContextMenu.Items[0].Enabled = false;

			m_ExportFileListContextMenu.Items.Add("Stop");
			m_ExportFileListContextMenu.Items[1].ImageTransparentColor = System.Drawing.Color.Magenta;
			m_ExportFileListContextMenu.Items[1].Image = ExportDataFileUI.Resources.Resource.stop;

			//Make the menu disabled.
			m_ExportFileListContextMenu.Items[1].Enabled = false;

			m_ExportFileListContextMenu.Items.Add("Delete Rows");
			m_ExportFileListContextMenu.Items[2].ImageTransparentColor = System.Drawing.Color.Magenta;
			m_ExportFileListContextMenu.Items[2].Image = ExportDataFileUI.Resources.Resource.DELETE;

			//Make the menu disabled.
			m_ExportFileListContextMenu.Items[2].Enabled = false;

			m_ExportFileListContextMenu.Items.Add("Clear Table");
			m_ExportFileListContextMenu.Items[3].ImageTransparentColor = System.Drawing.Color.Magenta;
			m_ExportFileListContextMenu.Items[3].Image = ExportDataFileUI.Resources.Resource.ClearFindResults;

			//Make the menu disabled.
			m_ExportFileListContextMenu.Items[3].Enabled = false;

			// The check items have no image. Their positions 4 and 5 must match m_CHECKFILES_KEY
			// and m_UNCHECKFILES_KEY.
			m_ExportFileListContextMenu.Items.Add("Set check mark on highlighted files");
			//Make the menu disabled.
			m_ExportFileListContextMenu.Items[4].Enabled = false;

			m_ExportFileListContextMenu.Items.Add("Remove check mark on highlighted files");
			//Make the menu disabled.
			m_ExportFileListContextMenu.Items[5].Enabled = false;

			//Export status details contect menu
			m_ExportStatusDetailsContextMenu = new System.Windows.Forms.ContextMenuStrip();

			// Both items are added before they are configured, because they are set by index.
			m_ExportStatusDetailsContextMenu.Items.Add("Copy");
			m_ExportStatusDetailsContextMenu.Items.Add("Select All");
			m_ExportStatusDetailsContextMenu.Items[0].ImageTransparentColor = System.Drawing.Color.Magenta;
			m_ExportStatusDetailsContextMenu.Items[0].Image = ExportDataFileUI.Resources.Resource.COPY;
			m_ExportStatusDetailsContextMenu.Items[0].Enabled = false;
			m_ExportStatusDetailsContextMenu.Items[1].Enabled = false;
		}

		/// <summary>
		/// Method diasbles the toolbar buttons of file list control
		/// </summary>
		private void DisableFileListToolbarButtons()
		{
			m_ExportFileListContextMenu.Items[m_DELETEROWS_KEY].Enabled = false;
			m_ToolbarsManager_ExportFileList.Tools[m_DELETEROWS_KEY].SharedProps.Enabled = false;

			m_ExportFileListContextMenu.Items[m_CLEARTABLE_KEY].Enabled = false;
			m_ToolbarsManager_ExportFileList.Tools[m_CLEARTABLE_KEY].SharedProps.Enabled = false;

			m_ExportFileListContextMenu.Items[m_RUN_KEY].Enabled = false;
			m_ToolbarsManager_ExportFileList.Tools[m_RUN_KEY].SharedProps.Enabled = false;

			m_ExportFileListContextMenu.Items[m_STOP_KEY].Enabled = false;
			m_ToolbarsManager_ExportFileList.Tools[m_STOP_KEY].SharedProps.Enabled = false;

			m_ExportFileListContextMenu.Items[m_UNCHECKFILES_KEY].Enabled = false;

			m_ExportFileListContextMenu.Items[m_CHECKFILES_KEY].Enabled = false;
		}

		/// <summary>
		/// Method enables the toolbar buttons of file list control
		/// </summary>
		private void EnableFileListToolbarButtons()
		{
			//Enable clear list button
			if (m_ControlExportFileList.GetNoOfFilesPresentInFileList() != 0)
			{
				m_ToolbarsManager_ExportFileList.Tools[m_CLEARTABLE_KEY].SharedProps.Enabled = true;
				m_ExportFileListContextMenu.Items[m_CLEARTABLE_KEY].Enabled = true;

				//Enable export button based on the export options
				this.SetFileListExportBtnState();
			}
		}

		/// <summary>
		/// Method will enable event handlers for all the controls
		/// </summary>
		private void EnableEventHandlers()
		{
			//load event handler
			this.Load += new System.EventHandler(this.OnFormLoad);

			//tool click event handlers
			this.m_ToolbarsManager_ExportFileList.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(OnExportFileListToolClicked);
			this.m_ToolbarsManager_FileBrowser.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(OnFileBrowserToolClicked);
			this.m_ToolbarsManager_ExportParameters.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(OnExportParametersToolClicked);

			//context menu invoking event handlers
			this.m_ControlFileBrowser.ShowContextMenuEvent += new FileBrowserControl.ShowContextMenuEventDelegate(OnFileBrowserShowContextMenu);
			this.m_ControlExportFileList.ShowContextMenuEvent += new ExportFileListControl.ShowContextMenuEventDelegate(OnFileListShowContextMenuEvent);
			this.m_TextExportStatus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnExportStatusDetailsRightClick);

			//Context menu item click event handlers
			this.m_FileBrowserContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(OnFileBrowserContextMenuClicked);
			this.m_ExportFileListContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(OnExportFileListContextMenuClicked);
			this.m_ExportStatusDetailsContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(OnExportStatusDetailsContextMenuClicked);

			//Selection and double click event handlers
			this.m_ControlFileBrowser.NodesSelectionEvent += new FileBrowserControl.NodesSelectionEventDelegate(OnNodesSelection);
			this.m_ControlExportFileList.RowsSelectionChangeEvent += new ExportFileListControl.RowsSelectionChangeEventDelegate(OnFileListRowsSelectionChange);
			this.m_ControlFileBrowser.FileDoubleClickEvent += new FileBrowserControl.FileDoubleClickEventDelegate(OnFileNodeDoubleClicked);
			//Delegate to cater if a user deletes data files by pressing delete key
			m_ControlExportFileList.DataFilesRemovalByDeleteKeyPressEvent += new ExportFileListControl.Delegate_DataFilesRemovalByDeleteKeyPress(OnDataFilesRemovalByDeleteKeyPress);

			//Delegates that get triggered wen the user changes export file type.
			m_ControlUserOptions.ExportParamsChangeEvent += new CSVUserOptionsControl.DelegateExportParamsChangeEvent(OnExportParamsChange);

			//Background worker thread event handlers
			this.m_WorkerThread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnWorkerThreadStarted);
			this.m_WorkerThread.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.OnExportProgressChanged);
			this.m_WorkerThread.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnExportCompleted);

			//Close event handler
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainFormExit);

			//text box text selection event handler
			this.m_TextExportStatus.SelectionChanged += new System.EventHandler(OnTextSelectionChange);

			//text box text change event handler
			this.m_TextExportStatus.TextChanged += new System.EventHandler(this.OnTextChanged);
		}

		/// <summary>
		/// Call corresponding methods that get invoked by respective file list control's
		/// context menu items
		/// </summary> 
		private void ProcessClearTableToolClick()
		{
			// The status text is cleared along with the table, so no details of removed files
			// remain.
			m_ControlExportFileList.ClearTable();
			DisableFileListToolbarButtons();
			m_TextExportStatus.Clear();
		}

		/// <summary>
		/// Call corresponding methods that get invoked by respective file list control's
		/// context menu items
		/// </summary> 
		private void ProcessDeleteRowsToolClick()
		{
			//Delete the selected item's only
			m_ControlExportFileList.DeleteSelectedRows();

			// Row-dependent items are left alone here. The list's selection event updates them.
			if (m_ControlExportFileList.GetNoOfFilesPresentInFileList() == 0)
				DisableFileListToolbarButtons();

		}

		/// <summary>
		/// Method initiate the thread for exporting the data after getting validated the MZ range and rtrange
		/// </summary>
		private void ProcessExportClick()
		{
			//Task : To export the selected file's based on selected export options
			m_CurrentFileType = m_ControlUserOptions.ExportFileType;

			string[] fileList = m_ControlExportFileList.GetFileList();

			//method to get the extention as per selected file type
			m_ControlExportFileList.FileExtention = GetOutputFileExtention();

			// Output names are read after the extension is set, so they carry the new extension.
			// The index of each name matches the index in fileList.
			string[] ExportedFileNames = m_ControlExportFileList.GetOutputFileList();
			// A null or empty list shows a message, and the controls stay enabled.
			if (fileList != null && fileList.Length > 0)
			{
				//Task 1.Disable browser frame, browser tool bar, add file context menu and file list context menu and disable user options frame components.
				ProcessPreExportActivities();

				//Invoke background thread to export
				{
					switch (m_CurrentFileType)
					{
						case ExportFileTypes.CSV:
						case ExportFileTypes.TOF:
						case ExportFileTypes.MzXML:
						case ExportFileTypes.MzML:
							{
								ExportUserSettings exportUserSettings = new ExportUserSettings();
								//Get file list
								exportUserSettings.DataFilesToExport = fileList;
								//Get exported file list
								exportUserSettings.ExportedFileNames = ExportedFileNames;
								//get destination file location
								exportUserSettings.DestinationPath = m_ControlUserOptions.DestinationPath;
								//get absolute location flag
								exportUserSettings.IsAbsoluteLocation = m_ControlUserOptions.IsAbsolutePath;
								//get overwrite flag
								exportUserSettings.OverwriteFiles = m_ControlUserOptions.Overwrite;
								//Get profile data export mode
								exportUserSettings.ProfileDataExportMode = m_ControlUserOptions.ProfileDataExportMode;

								//If absolute threshold check box is selected, then get it else uset it to zero
								if (m_ControlUserOptions.IsAbsoluteThresholdApplicable)
								{
									exportUserSettings.AbsThreshold = m_ControlUserOptions.AbsoluteThreshold;
								}
								else
								{
									exportUserSettings.AbsThreshold = 0;
								}

								//If percentage threshold checkbox is checked, then get it else uset it to zero
								if (m_ControlUserOptions.IsPercentageThresholdApplicable)
								{
									exportUserSettings.PctThreshold = m_ControlUserOptions.PercentageThreshold;
								}
								else
								{
									exportUserSettings.PctThreshold = 0;
								}

								//If MaxPeakCount threshold check box is selected, then get it else uset it to zero
								if (m_ControlUserOptions.IsMaxPeakCountApplicable)
								{
									exportUserSettings.MaxPeakCount = m_ControlUserOptions.MaxPeakCount;
								}
								else
								{
									exportUserSettings.MaxPeakCount = 0;
								}

								//If profile absolute threshold check box is selected, then get it else uset it to zero
								if (m_ControlUserOptions.IsProfileAbsoluteThresholdApplicable)
								{
									exportUserSettings.ProfileAbsThreshold = m_ControlUserOptions.ProfileAbsoluteThreshold;
								}
								else
								{
									exportUserSettings.ProfileAbsThreshold = 0;
								}

								//RT and MZ filter. If they are selcted, then pass RT  
								if (m_ControlUserOptions.IsRTFilterApplicable)
								{
									exportUserSettings.RTFilterValue = m_ControlUserOptions.RTFilterValueRange as IRange;
								}
								else
								{
									// if the rt filter options are unchecked, if the range is set to valid values then the datareader returns spectrum that are filtered.
									// if the rt filter options are unchecked, if the range is set to invalid values then the datareader returns no spectra.
									exportUserSettings.RTFilterValue = new MinMaxRange() as IRange;
								}

								//If MZ RANGE check box is selected in CSV user options control, then set out m_UserSettings.MZFilterValue. else make the MZFilterValue to an empty range
								if (m_ControlUserOptions.IsMZFilterApplicable)
								{
									exportUserSettings.MZFilterValue = m_ControlUserOptions.MZFilterValueRange as IRange;
								}
								else
								{
									// if the mz filter options are unchecked, if the range is set to valid values then the datareader returns spectrum that are filtered.
									// if the mz filter options are unchecked, if the range is set to invalid values then the datareader returns no spectra.
									exportUserSettings.MZFilterValue = new MinMaxRange() as IRange;
								}

								//Get the ms Level value
								exportUserSettings.MSLevelValue = m_ControlUserOptions.MSLevelValue;

								//Get the export file type
								exportUserSettings.ExportFileType = m_ControlUserOptions.ExportFileType;

								//Get trasnpose and delimiter settings
								exportUserSettings.TextDelimiter = m_ControlUserOptions.TextDelimiter;
								//User settings set, all done,now suppply it to background thread.
								m_WorkerThread.RunWorkerAsync(exportUserSettings);
							}
							break;
						default:

							// A type with no case reaches here after the pre-export lock, so the
							// controls stay disabled.
							throw new System.InvalidOperationException("Unsupported file type to Export");
					}
				}
			}
			else
			{
				string noFilesOnFileList = "No files are selected for Export." + System.Environment.NewLine + "Please select one or more files.";
				System.Windows.Forms.MessageBox.Show(noFilesOnFileList, "No Files Selected", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Method exports the data files one by one with the export object for the current file type
		/// and reports the export status of each file
		/// </summary>
		/// <param name="exportUserSettings">files to export and user defined export settings</param>

		private void ExportDataFiles(ExportUserSettings exportUserSettings)
		{
			//Create a local variable for the exportUserSettings as we want to reset certain attributes of export user settings for 
			//each file. Initialise a  new local variable with exportUserSettings object, all export parameters are accessible by exportParamsObject
			ExportUserSettings exportParamsObject = new ExportUserSettings(exportUserSettings);

			//Set default values for ui flags
			bool isCancellationOpComplete = false;
			// res holds the remembered Overwrite All or Skip All answer. It is read only while
			// isCancellationOpComplete is true.
			bool res = false;

			//Create export object for current file type
			IExportDataFile exportObject = CreateExportObject();

			//If all parameters required for an exertiong object could not be initialised properly then do not proceed with export to CSV
			bool isInitilised = exportObject.Initialize();
			if (!isInitilised)
			{
				ExportStatus exportStatus = new ExportStatus();

				//Update the export status to Failed
				exportStatus.ExportState = FileExportState.FAILED;

				//Update the progress bar and progress panel after set of 'RecordProgressCount' records are processed
				exportStatus.PerOfExportCompleted = -1;
				// When initialisation fails, only the first queued file gets a FAILED row.
				// DataFilesToExport must hold at least one entry, which ProcessExportClick checks
				// before it starts the worker.
				exportStatus.FileName = exportParamsObject.DataFilesToExport[0];
				exportStatus.ErrMessage = "Export Type is not supported";
				exportStatus.ErrDetails = "Export Type is not supported";
				//progress changed event will invoke the progress bar.
				m_WorkerThread.ReportProgress(exportStatus.PerOfExportCompleted, exportStatus);

				return;
			}

			//Instantiate the interrupt algorithm object only if the object supports IInterruptAlgorithm
			m_InterruptEvent = exportObject as IInterruptAlgorithm;
			IInterruptAlgorithm interruptEvent = m_InterruptEvent;
			if (interruptEvent != null)
				interruptEvent.CancelIndicator.Cancel = false;

			// Initialise the progress bar and panel initially with all the file details as not started
			for (int fileCount = 0; fileCount < exportParamsObject.DataFilesToExport.Length; fileCount++)
			{
				ExportStatus exportStatus = new ExportStatus();

				//assign an initial state in order to update progress panel with all the files to be exported now.
				exportStatus.ExportState = FileExportState.NOTSTARTED;
				exportStatus.FileName = exportParamsObject.DataFilesToExport[fileCount];
				//Update all the output file panel's with default state
				//progress changed event will invoke the progress bar.
				m_WorkerThread.ReportProgress(exportStatus.PerOfExportCompleted, exportStatus);
			}

			//Begin exporting for all the files one by one
			for (int fileCount = 0; fileCount < exportParamsObject.DataFilesToExport.Length; fileCount++)
			{
				ExportStatus exportStatus = new ExportStatus();
				//allocate filename to export status object
				exportStatus.FileName = exportParamsObject.DataFilesToExport[fileCount];


				// The source name is read from the caller's settings, not from the per-file copy,
				// so the original list stays the reference for each pass. FileName feeds the
				// relative-destination branch below.
				exportParamsObject.FileName = exportUserSettings.DataFilesToExport[fileCount];

				//Get the destination file path first. If export process is invoked from file explorer's migrate menu then destinationFilePath  is 
				//same as source files path. If export process is invoked from export files frame then destinationFilePath field will be set to null as it is from user. In that case
				//move the file to SourceFilePath mentioned in the list.Strings cannot assigned to null
				string destinationFilePath = string.Empty;
				//Check the output file name here. If output file name has path add to destination path and clear output file name

				if (!string.IsNullOrEmpty(Path.GetDirectoryName(exportParamsObject.ExportedFileNames[fileCount])))
				{
					destinationFilePath = Directory.GetParent(exportParamsObject.ExportedFileNames[fileCount]).ToString();
				}
				else if (!exportUserSettings.IsAbsoluteLocation)
				{
					destinationFilePath = Directory.GetParent(exportParamsObject.FileName).ToString();
				}
				else
				{
					destinationFilePath = exportUserSettings.DestinationPath;
				}

				//Now get the output file path and file name for current item in for loop
				string outputDestinationPath = string.Empty;
				string outputDestnationFileName = string.Empty;

				// The output name is rebuilt from the typed name with the extension for the
				// current type. For example, an output name of "run1.d" with a comma delimiter
				// becomes "run1.csv".
				GetOutputFileDetails(destinationFilePath, exportParamsObject.ExportedFileNames[fileCount], exportParamsObject.DataFilesToExport[fileCount], out outputDestinationPath, out outputDestnationFileName);

				//When all for all the files "Overwrite Files" CheckBox is checked by the user.
				{
					//Prepare file details for the file to be exported.
					exportParamsObject.DestinationPath = outputDestinationPath;
					exportParamsObject.OutputFileName = outputDestnationFileName;

					//Set overwrite variable
					if (exportParamsObject.OverwriteFiles)
					{
						//If overwrite all files UI flag is set then regardless of concurrency of the file, if overwrite flag is set , then set that flag no directly
						//to reflect from user settings
						exportParamsObject.Overwrite = true;
					}
					else
					{
						//Check for destination file availability 
						string destinationFile = exportParamsObject.DestinationPath + System.IO.Path.DirectorySeparatorChar + exportParamsObject.OutputFileName;
						if (File.Exists(destinationFile))
						{
							//Check if user has already clicked the overwiritable check box in last overwrite operation or not. If so
							//we need not query overwriteable again
							if (isCancellationOpComplete == true)
							{
								exportParamsObject.Overwrite = res;
							}
							else
							{
								// The dialog is shown from inside the DoWork handler with this
								// form as its owner, so the export loop waits until the user
								// answers.
								OverWriteDialogBox dlg = null;
								this.Invoke((MethodInvoker)delegate
								{
									dlg = new OverWriteDialogBox(exportParamsObject.OutputFileName);
									dlg.ShowDialog(this);
								});
								switch ((ClickResult)dlg.Result)
								{
									//overwrite the output file
									case ClickResult.ClickResultOverWrite:
										// A single Overwrite or Skip answers only the current
										// file. The next conflict asks again.
										isCancellationOpComplete = false;
										exportParamsObject.Overwrite = true;
										break;
									//Overwrite all the remaining data files that are already present in the destination path
									case ClickResult.ClickResultOverWriteAll:
										isCancellationOpComplete = true;
										res = true;
										exportParamsObject.Overwrite = true;
										break;
									//Skip current file 
									case ClickResult.ClickResultSkip:
										isCancellationOpComplete = false;
										exportParamsObject.Overwrite = false;
										break;

									//skip all the remaining data files that are already present in the destination path
									case ClickResult.ClickResultSkipAll:
										isCancellationOpComplete = true;
										res = false;
										exportParamsObject.Overwrite = false;
										break;
								};
							}
						}
						else
						{
							// When no file exists at the target, export goes ahead even though the
							// overwrite option is off.
							exportParamsObject.Overwrite = true;
						}

					}

					//Initiate the export operation if there is no conflict of files and if user selects "Overwrite" from export conflict dialog box
					if (exportParamsObject.Overwrite)
					{
						// Both times start as now, so the catch block can still compute a
						// duration.
						DateTime tstart = DateTime.Now;
						DateTime tend = DateTime.Now;

						//Update the export status to inprogress
						exportStatus.ExportState = FileExportState.INPROGRESS;

						//Update the progress bar and progress panel after set of 'RecordProgressCount' records are processed
						exportStatus.PerOfExportCompleted = 1;

						//Update all the output file panel's with default state
						//progress changed event will invoke the progress bar.
						m_WorkerThread.ReportProgress(exportStatus.PerOfExportCompleted, exportStatus);

						try
						{
							tstart = DateTime.Now;
							exportObject.DoExportDataFile(exportParamsObject as IExportParams);
							tend = DateTime.Now;
							TimeSpan ts = tend.Subtract(tstart);
							exportStatus.ExportTime = ts;

							// The cancel flag is checked after the call returns. A run stopped
							// part way through is reported as STOPPED, not COMPLETED, and keeps
							// percentage 1.
							if (interruptEvent != null && interruptEvent.CancelIndicator.Cancel)
							{
								exportStatus.ExportState = FileExportState.STOPPED;
							}
							else
							{
								//Update the export status to completed
								exportStatus.ExportState = FileExportState.COMPLETED;

								//Update the progress bar and progress panel after set of 'RecordProgressCount' records are processed
								exportStatus.PerOfExportCompleted = 100;
							}

							//Update all the output file panel's with result state
							//progress changed event will invoke the progress bar.
							m_WorkerThread.ReportProgress(exportStatus.PerOfExportCompleted, exportStatus);
						}
						catch (Exception ex)
						{
							tend = DateTime.Now;
							TimeSpan ts = tend.Subtract(tstart);
							exportStatus.ExportTime = ts;


							//Update the export status to Failed
							//Update status appropriately based on the exception code passed in.
							exportStatus.PerOfExportCompleted = -1;
							// A percentage of -1 marks a failure for the progress handler.
							exportStatus.ErrMessage = ex.Message;

							// Only an inner exception of exactly type MSDAApplicationException is
							// mapped by its message type. A derived type, or an exception with no
							// inner exception, counts as FAILED.
							if (ex.InnerException != null && ex.InnerException.GetType().Equals(typeof(MSDAApplicationException)))
							{
								MSDAApplicationException msdaEx = (ex.InnerException as MSDAApplicationException);
								if (msdaEx.UserMessages != null)
								{
									// Only the first user message decides the state. For example,
									// an INFORMATION message marks the file COMPLETEDWITHINFO even
									// though the call threw.
									switch (msdaEx.UserMessages[0].UserMessageType)
									{
										case UserMessageType.INFORMATION:
											//Placeholder to process differently for information message types if there is a need.
											exportStatus.ExportState = FileExportState.COMPLETEDWITHINFO;
											break;

										case UserMessageType.ERROR:
											//Placeholder to process differently for error message types if there is a need.
											exportStatus.ExportState = FileExportState.FAILED;
											break;

										case UserMessageType.WARNING:
											//Placeholder to process differently for warning message types if there is a need.
											exportStatus.ExportState = FileExportState.COMPLETEDWITHWARNING;
											break;
									}
								}
							}
							else
							{
								exportStatus.ExportState = FileExportState.FAILED;
							}

							// The stack trace is taken from the inner exception when there is one,
							// to match where the message type came from.
							if ((ex.InnerException != null))
							{
								//save callstack for the exception
								exportStatus.ErrDetails = ex.InnerException.StackTrace;
							}
							else
							{
								//save callstack for the exception
								exportStatus.ErrDetails = ex.StackTrace;
							}

							//If export is failed then save the exception message box into advance section of UI textbox
							m_WorkerThread.ReportProgress(exportStatus.PerOfExportCompleted, exportStatus);
						}
					}
				}

				//Break if cancel export is pressed
				if (interruptEvent != null && interruptEvent.CancelIndicator.Cancel)
					break;

			}
		}


		/// <summary>
		/// Method will create respective export object based on the export file type
		/// </summary>
		/// <returns>Export object</returns>
		private IExportDataFile CreateExportObject()
		{
			IExportDataFile exportObject = null;
			// The type must be one of the four handled here. ProcessExportClick checks the same
			// set before the worker starts.
			switch (m_CurrentFileType)
			{
				case ExportFileTypes.TOF:
					exportObject = new TOFCSVExport();
					break;
				case ExportFileTypes.CSV:
					exportObject = new CSVExport();
					break;
				case ExportFileTypes.MzXML:
					exportObject = new MzXMLExport();
					break;
				case ExportFileTypes.MzML:
					exportObject = new MzMLExport();
					break;
				default:
					throw new System.InvalidOperationException("Unsupported file type to Export");
			}

			return exportObject;
		}

		/// <summary>
		/// Method toggles the opertions of export,clear,remove,import tool buttons of file list control and disable the browse controls operational
		/// activity 
		/// </summary>
		private void ProcessPreExportActivities()
		{
			//Enable buttons on File List
			m_ExportFileListContextMenu.Items[m_STOP_KEY].Enabled = true;
			DisableFileListToolbarButtons();
			m_ToolbarsManager_ExportFileList.Tools[m_STOP_KEY].SharedProps.Enabled = true;
			m_ExportFileListContextMenu.Items[m_STOP_KEY].Enabled = true;
			//Disable buttons on UserOptions
			m_ToolbarsManager_ExportParameters.Tools[m_RESTOREDEFAULTS_KEY].SharedProps.Enabled = false;

			// Deactivating the three panes blocks browsing, option edits and list edits for the
			// whole run.
			m_ControlFileBrowser.Active = false;
			m_ControlUserOptions.Active = false;
			m_ControlExportFileList.Active = false;
			//set progress panelID
			m_ControlExportFileList.SetFileListState(true);

			m_ExportFileListContextMenu.Items[m_CHECKFILES_KEY].Enabled = false;
			m_ExportFileListContextMenu.Items[m_UNCHECKFILES_KEY].Enabled = false;
		}

		/// <summary>
		/// Method toggles the opertions of export,clear,remove,import tool buttons of file list control and enable the browse controls operational
		/// activity
		/// </summary>
		private void ProcessPostExportActivities()
		{
			m_ControlExportFileList.SetFileListState(false);
			m_ControlFileBrowser.Active = true;
			m_ControlUserOptions.Active = true;
			m_ControlExportFileList.Active = true;

			//Export can be performed on the  selected  and  checked file list rows.. 


			m_ExportFileListContextMenu.Items[m_CLEARTABLE_KEY].Enabled = true;
			
			m_ExportFileListContextMenu.Items[m_STOP_KEY].Enabled = false;
			// Export is enabled after every run without revalidating the parameters.
			m_ExportFileListContextMenu.Items[m_RUN_KEY].Enabled = true;

			m_ToolbarsManager_ExportParameters.Tools[m_RESTOREDEFAULTS_KEY].SharedProps.Enabled = true;


			m_ToolbarsManager_ExportFileList.Tools[m_CLEARTABLE_KEY].SharedProps.Enabled = true;
			m_ToolbarsManager_ExportFileList.Tools[m_STOP_KEY].SharedProps.Enabled = false;
			m_ToolbarsManager_ExportFileList.Tools[m_RUN_KEY].SharedProps.Enabled = true;

			// Row-dependent items go back to the selection state saved in m_DeleteRowsOptionState
			// before the export.
			m_ToolbarsManager_ExportFileList.Tools[m_DELETEROWS_KEY].SharedProps.Enabled = this.m_DeleteRowsOptionState;
			m_ExportFileListContextMenu.Items[m_DELETEROWS_KEY].Enabled = this.m_DeleteRowsOptionState;

			//Upon completion of Export the check should be enabled based on if the rows are selected for pre-export activities.
			m_ExportFileListContextMenu.Items[m_CHECKFILES_KEY].Enabled = this.m_DeleteRowsOptionState;
			m_ExportFileListContextMenu.Items[m_UNCHECKFILES_KEY].Enabled = this.m_DeleteRowsOptionState;
			
			//Refresh the form onExit of Export.
			this.Refresh();
		}

		/// <summary>
		/// Method returns the file path and file name accordin to the output destination path and file name that are passed in
		/// </summary>
		/// <param name="ipDestinationPath">user provided destination path</param>
		/// <param name="outputFileName">user provided output file name</param>
		/// <param name="sourceFileName">selected file item's file name to get the source file path</param>
		/// <param name="outputDestinationPath">file destination path with out file name</param>
		/// <param name="outputDestnationFileName">output file name with the extention for the selected file type</param>
		private void GetOutputFileDetails(string ipDestinationPath, string outputFileName, string sourceFileName, out string outputDestinationPath, out string outputDestnationFileName)
		{
			outputDestinationPath = string.Empty;
			outputDestnationFileName = string.Empty;
			string outputFileExtention = string.Empty;

			//Check destination file path is absolute or relative. If relative, then take the destination path as source file's path
			if (string.IsNullOrEmpty(ipDestinationPath))
			{
				// Appending a separator before GetDirectoryName returns the whole source path as
				// the folder. For example, "C:\a\b.d" gives "C:\a\b.d".
				outputDestinationPath = Path.GetDirectoryName(sourceFileName + System.IO.Path.DirectorySeparatorChar);
			}
			else
			{
				outputDestinationPath = ipDestinationPath;
			}

			//If filename has valid name, then take the output file name with the extention for the selected file type
			if (!string.IsNullOrEmpty(outputFileName))
			{
				//Get the file name 
				outputDestnationFileName = Path.GetFileName(outputFileName);

				//Take input file name. Remove the extension from user entered file name
				outputDestnationFileName = Path.GetFileNameWithoutExtension(outputDestnationFileName);

				//Method to find the extention as per selected file type
				outputFileExtention = GetOutputFileExtention();
			}

			// The extension is added only when a name was given, so the result is either name plus
			// extension or empty.
			outputDestnationFileName = outputDestnationFileName + outputFileExtention;
			return;
		}

		/// <summary>
		/// Method invokes when user select "ADD FILE" option from new toolbar or context menu item
		/// </summary>
		private void ProcessAddFilesToolClick()
		{
			// The Clear items are enabled only when files were added. The export state is
			// recomputed in either case.
			if (m_ControlFileBrowser.GetSelectedFiles().Count != 0)
			{
				//method to get the extention as per selected file type
				m_ControlExportFileList.FileExtention = GetOutputFileExtention();

				//Add selected files in file browser tree to file explorer list
				m_ControlExportFileList.AddFile(m_ControlFileBrowser.GetSelectedFiles());

				//Enable file list tool bar buttons
				m_ToolbarsManager_ExportFileList.Tools[m_CLEARTABLE_KEY].SharedProps.Enabled = true;
				m_ExportFileListContextMenu.Items[m_CLEARTABLE_KEY].Enabled = true;
			}
			SetFileListExportBtnState();
		}
        
		private void ProcessExportMenuClick()
		{

			//Set the checked state to false for all the items, uncheck
			m_ControlExportFileList.SetCheckedState(false, false);
			
			// clear the existing row content in the CSVFinderUserOptionsControl and refresh with the Browser contents
			ProcessAddFilesToolClick();

			//Process the in-progress export
			ProcessExportClick();			
		}

		private void ProcessCheckFilesContextMenuClick()
		{
			// The first argument is the check state. The second limits the change to highlighted
			// rows, unlike the call in ProcessExportMenuClick.
			m_ControlExportFileList.SetCheckedState(true, true);
		}

		private void ProcessUnCheckFilesContextMenuClick()
		{
			m_ControlExportFileList.SetCheckedState(false, true);
		}


		/// <summary>
		/// Method sets the help providers.
		/// </summary>
		private void SetHelp()
		{

		}

		/// <summary>
		/// Method sets the state of the export button in file list 
		/// The button is disabled if valid user input is not provided or there are no files in the list.
		/// </summary>
		private void SetFileListExportBtnState()
		{
			bool retVal = true;
			// This also refreshes m_CurrentFileType, which GetOutputFileExtention and
			// CreateExportObject read.
			m_CurrentFileType = m_ControlUserOptions.ExportFileType;

			// For the supported file types the user input is validated. For others, it defaults to true
			switch (m_CurrentFileType)
			{
				case ExportFileTypes.CSV:
				case ExportFileTypes.TOF:
				case ExportFileTypes.MzXML:
				case ExportFileTypes.MzML:
					// An unhandled type keeps retVal true and skips validation.
					retVal = m_ControlUserOptions.ValidateParameters();
					break;
				default:
					break;
			}

			if (retVal)
			{
				//Enable the export tool bar button
				//If there are no files then disable the export button
				if (m_ControlExportFileList.GetNoOfFilesPresentInFileList() != 0)
				{
					//Enable export tool bar button
					m_ExportFileListContextMenu.Items[m_RUN_KEY].Enabled = true;
					m_ToolbarsManager_ExportFileList.Tools[m_RUN_KEY].SharedProps.Enabled = true;

					//method to get the extention as per selected file type
					m_ControlExportFileList.FileExtention = GetOutputFileExtention();
				}
				else
				{
					//Disbale eport tool bar since there are no file's in the list.to sbe export
					m_ExportFileListContextMenu.Items[m_RUN_KEY].Enabled = false;
					m_ToolbarsManager_ExportFileList.Tools[m_RUN_KEY].SharedProps.Enabled = false;
				}

			}
			else
			{
				//Disbale eport tool bar since the export parameters are not valid
				m_ExportFileListContextMenu.Items[m_RUN_KEY].Enabled = false;
				m_ToolbarsManager_ExportFileList.Tools[m_RUN_KEY].SharedProps.Enabled = false;
			}


		}

		private void SetFileBrowserExportMenuState()
		{
			//Enable context menue item only when atlease one node is file explorer tree is selected
			if (m_IsAnyNodeSelectedInTreeview)
			{
				//Based on the file type enable the export menu if the export parameters are valid

				switch (m_ControlFileBrowser.FileType)
				{
					case ExportFileTypes.CSV:
					case ExportFileTypes.TOF:
					case ExportFileTypes.MzXML:
					case ExportFileTypes.MzML:
						m_FileBrowserContextMenu.Items[m_EXPORT_KEY].Enabled = m_ControlUserOptions.ValidateParameters();
						break;
					default:
						break;
				}
			}
			else
			{
				//Disbale export menu since no node is selected in the file browser
				m_FileBrowserContextMenu.Items[m_EXPORT_KEY].Enabled = false;
			}
		}

		/// <summary>
		/// Method returns the extention for the output file based on the selected file type
		/// </summary>
		/// <returns>output file extention</returns>
		private string GetOutputFileExtention()
		{
			//method to get the extention as per selected file type
			string outputFileExtention = string.Empty;	

			switch (m_CurrentFileType)
			{
				case ExportFileTypes.CSV:
				case ExportFileTypes.TOF:
					// CSV and TOF share text output. A comma delimiter gives ".csv" and any other
					// delimiter gives ".txt".
					if (m_ControlUserOptions.TextDelimiter == TextDelimiterTypes.COMMA)
					{
						outputFileExtention = ".csv";
					}
					else
					{
						outputFileExtention = ".txt";
					}
					break;

				case ExportFileTypes.MzXML:
					outputFileExtention = ".mzxml";
					break;
				
				case ExportFileTypes.MzML:
					outputFileExtention = ".mzml";
					break;
				default:
					// An unknown type gives an empty extension, so output names have none.
					outputFileExtention = string.Empty;
					break;
			}
			return outputFileExtention;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only designer components are disposed. The context menus and the worker created in
			// the constructor are not added to components.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("911b243a-e60e-4f7e-b308-f52fbb74087c"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("272fa6cd-a0c1-453c-a498-368664121dc1"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("911b243a-e60e-4f7e-b308-f52fbb74087c"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedTop, new System.Guid("22009eea-4475-41de-ad21-a6ef02fa5b69"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("15e1305f-20a6-45a0-ac44-9626f66154e3"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("22009eea-4475-41de-ad21-a6ef02fa5b69"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedTop, new System.Guid("79a3dc21-f1ce-42bc-9ae2-beea906efac7"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane3 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("8d1fc94b-a9cf-489e-a6d5-1c1df9423ddf"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("79a3dc21-f1ce-42bc-9ae2-beea906efac7"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane4 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("b64c3a11-4963-4ed0-925c-203d85ecb70d"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane4 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("de35eddd-3625-420e-affc-bb95309e4f15"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("b64c3a11-4963-4ed0-925c-203d85ecb70d"), -1);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Add Data File(s)");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add Data File(s)");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Refresh");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add Data File(s)");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Refresh");
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("m_Toolbar_ExportParameters");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Defaults");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Defaults");
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar3 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("toolbar_FileList");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Run");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Stop");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Rows");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Clear Table");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("View Export status details", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Run");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Stop");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Rows");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Clear Table");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("View Export status details", "");
			this.m_TextExportStatus = new System.Windows.Forms.RichTextBox();
			this.m_DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
			this._Form1UnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._Form1UnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._Form1UnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._Form1UnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._Form1AutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			this.m_ExportHelpProvider = new System.Windows.Forms.HelpProvider();
			this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.m_ControlFileBrowser = new FileBrowserControl();
			this._FileBrowserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ToolbarsManager_FileBrowser = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._FileBrowserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FileBrowserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FileBrowserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ControlUserOptions = new CSVUserOptionsControl();
			this.CSVUserOptionsControl_Fill_Panel = new System.Windows.Forms.Panel();
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ToolbarsManager_ExportParameters = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ControlExportFileList = new ExportFileListControl();
			this.ExportFileListControl_Fill_Panel = new System.Windows.Forms.Panel();
			this._ExportFileListControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.m_ToolbarsManager_ExportFileList = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._ExportFileListControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ExportFileListControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ExportFileListControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea5 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow3 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow5 = new Infragistics.Win.UltraWinDock.DockableWindow();
			((System.ComponentModel.ISupportInitialize)(this.m_DockManager)).BeginInit();
			this.dockableWindow1.SuspendLayout();
			this.windowDockingArea2.SuspendLayout();
			this.m_ControlFileBrowser.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager_FileBrowser)).BeginInit();
			this.m_ControlUserOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager_ExportParameters)).BeginInit();
			this.m_ControlExportFileList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager_ExportFileList)).BeginInit();
			this.windowDockingArea3.SuspendLayout();
			this.dockableWindow2.SuspendLayout();
			this.windowDockingArea5.SuspendLayout();
			this.dockableWindow3.SuspendLayout();
			this.windowDockingArea1.SuspendLayout();
			this.dockableWindow5.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_TextExportStatus
			// 
			this.m_TextExportStatus.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_TextExportStatus.Location = new System.Drawing.Point(0, 23);
			this.m_TextExportStatus.Name = "m_TextExportStatus";
			this.m_TextExportStatus.ReadOnly = true;
			this.m_TextExportStatus.Size = new System.Drawing.Size(747, 0);
			this.m_TextExportStatus.TabIndex = 22;
			this.m_TextExportStatus.Text = "";
			// 
			// m_DockManager
			// 
			this.m_DockManager.AllowDrop = false;
			this.m_DockManager.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.VisualStudio2005;
			this.m_DockManager.DefaultPaneSettings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
			dockAreaPane1.DefaultPaneSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane1.DockedBefore = new System.Guid("22009eea-4475-41de-ad21-a6ef02fa5b69");
			dockableControlPane1.Control = this.m_ControlFileBrowser;
			dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(25, 29, 303, 940);
			dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.AllowDragging = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Settings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
			dockableControlPane1.Size = new System.Drawing.Size(100, 100);
			dockableControlPane1.Text = "Data File Browser";
			dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
			dockableControlPane1});
			dockAreaPane1.Size = new System.Drawing.Size(238, 743);
			dockAreaPane2.DockedBefore = new System.Guid("79a3dc21-f1ce-42bc-9ae2-beea906efac7");
			dockableControlPane2.Control = this.m_ControlUserOptions;
			dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(279, 0, 737, 151);
			dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.AllowDragging = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Settings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
			dockableControlPane2.Size = new System.Drawing.Size(100, 100);
			dockableControlPane2.Text = "Export Parameters";
			dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
			dockableControlPane2});
			dockAreaPane2.Size = new System.Drawing.Size(747, 271);
			dockAreaPane3.DockedBefore = new System.Guid("b64c3a11-4963-4ed0-925c-203d85ecb70d");
			dockableControlPane3.Control = this.m_ControlExportFileList;
			dockableControlPane3.OriginalControlBounds = new System.Drawing.Rectangle(237, 178, 772, 339);
			dockableControlPane3.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.AllowDragging = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Settings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
			dockableControlPane3.Size = new System.Drawing.Size(100, 100);
			dockableControlPane3.Text = "Export Data File List";
			dockAreaPane3.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
			dockableControlPane3});
			dockAreaPane3.Size = new System.Drawing.Size(747, 467);
			dockAreaPane3.UnfilledSize = new System.Drawing.Size(747, 433);
			dockAreaPane4.Closed = true;
			dockAreaPane4.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.DefaultPaneSettings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.DefaultPaneSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.DefaultPaneSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.DefaultPaneSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.DefaultPaneSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.DefaultPaneSettings.AllowDragging = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.DefaultPaneSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.DefaultPaneSettings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.DefaultPaneSettings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.DefaultPaneSettings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane4.Control = this.m_TextExportStatus;
			dockableControlPane4.OriginalControlBounds = new System.Drawing.Rectangle(263, 535, 189, 142);
			dockableControlPane4.Size = new System.Drawing.Size(100, 100);
			dockableControlPane4.Text = "Export Status Details";
			dockAreaPane4.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
			dockableControlPane4});
			dockAreaPane4.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.AllowDragging = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
			dockAreaPane4.Settings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
			dockAreaPane4.Size = new System.Drawing.Size(90, 453);
			this.m_DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
			dockAreaPane1,
			dockAreaPane2,
			dockAreaPane3,
			dockAreaPane4});
			this.m_DockManager.HostControl = this;
			this.m_DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
			this.m_DockManager.ShowCloseButton = false;
			this.m_DockManager.ShowDisabledButtons = false;
			this.m_DockManager.ShowMenuButton = Infragistics.Win.DefaultableBoolean.False;
			this.m_DockManager.ShowPinButton = false;
			this.m_DockManager.UseDefaultContextMenus = false;
			this.m_DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2005;
			// 
			// _Form1UnpinnedTabAreaLeft
			// 
			this._Form1UnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this._Form1UnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this._Form1UnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
			this._Form1UnpinnedTabAreaLeft.Name = "_Form1UnpinnedTabAreaLeft";
			this._Form1UnpinnedTabAreaLeft.Owner = this.m_DockManager;
			this._Form1UnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 710);
			this._Form1UnpinnedTabAreaLeft.TabIndex = 0;
			// 
			// _Form1UnpinnedTabAreaRight
			// 
			this._Form1UnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
			this._Form1UnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this._Form1UnpinnedTabAreaRight.Location = new System.Drawing.Point(1042, 0);
			this._Form1UnpinnedTabAreaRight.Name = "_Form1UnpinnedTabAreaRight";
			this._Form1UnpinnedTabAreaRight.Owner = this.m_DockManager;
			this._Form1UnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 710);
			this._Form1UnpinnedTabAreaRight.TabIndex = 1;
			// 
			// _Form1UnpinnedTabAreaTop
			// 
			this._Form1UnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._Form1UnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this._Form1UnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
			this._Form1UnpinnedTabAreaTop.Name = "_Form1UnpinnedTabAreaTop";
			this._Form1UnpinnedTabAreaTop.Owner = this.m_DockManager;
			this._Form1UnpinnedTabAreaTop.Size = new System.Drawing.Size(1042, 0);
			this._Form1UnpinnedTabAreaTop.TabIndex = 2;
			// 
			// _Form1UnpinnedTabAreaBottom
			// 
			this._Form1UnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._Form1UnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this._Form1UnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 710);
			this._Form1UnpinnedTabAreaBottom.Name = "_Form1UnpinnedTabAreaBottom";
			this._Form1UnpinnedTabAreaBottom.Owner = this.m_DockManager;
			this._Form1UnpinnedTabAreaBottom.Size = new System.Drawing.Size(1042, 0);
			this._Form1UnpinnedTabAreaBottom.TabIndex = 3;
			// 
			// _Form1AutoHideControl
			// 
			this._Form1AutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this._Form1AutoHideControl.Location = new System.Drawing.Point(0, 0);
			this._Form1AutoHideControl.Name = "_Form1AutoHideControl";
			this._Form1AutoHideControl.Owner = this.m_DockManager;
			this._Form1AutoHideControl.Size = new System.Drawing.Size(0, 0);
			this._Form1AutoHideControl.TabIndex = 4;
			// 
			// dockableWindow1
			// 
			this.dockableWindow1.Controls.Add(this.m_TextExportStatus);
			this.dockableWindow1.Location = new System.Drawing.Point(-10000, 0);
			this.dockableWindow1.Name = "dockableWindow1";
			this.dockableWindow1.Owner = this.m_DockManager;
			this.dockableWindow1.Size = new System.Drawing.Size(747, 20);
			this.dockableWindow1.TabIndex = 27;
			// 
			// windowDockingArea2
			// 
			this.windowDockingArea2.Controls.Add(this.dockableWindow2);
			this.windowDockingArea2.Dock = System.Windows.Forms.DockStyle.Left;
			this.windowDockingArea2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.windowDockingArea2.Location = new System.Drawing.Point(0, 0);
			this.windowDockingArea2.Name = "windowDockingArea2";
			this.windowDockingArea2.Owner = this.m_DockManager;
			this.windowDockingArea2.Size = new System.Drawing.Size(243, 743);
			this.windowDockingArea2.TabIndex = 18;
			// 
			// m_ControlFileBrowser
			// 
			this.m_ControlFileBrowser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.m_ControlFileBrowser.AutoScroll = true;
			this.m_ControlFileBrowser.Controls.Add(this._FileBrowserControl_Toolbars_Dock_Area_Left);
			this.m_ControlFileBrowser.Controls.Add(this._FileBrowserControl_Toolbars_Dock_Area_Right);
			this.m_ControlFileBrowser.Controls.Add(this._FileBrowserControl_Toolbars_Dock_Area_Top);
			this.m_ControlFileBrowser.Controls.Add(this._FileBrowserControl_Toolbars_Dock_Area_Bottom);
			this.m_ControlFileBrowser.Location = new System.Drawing.Point(0, 20);
			this.m_ControlFileBrowser.Name = "m_ControlFileBrowser";
			this.m_ControlFileBrowser.Size = new System.Drawing.Size(238, 723);
			this.m_ControlFileBrowser.TabIndex = 0;
			// 
			// _FileBrowserControl_Toolbars_Dock_Area_Left
			// 
			this._FileBrowserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FileBrowserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._FileBrowserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FileBrowserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FileBrowserControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
			this._FileBrowserControl_Toolbars_Dock_Area_Left.Name = "_FileBrowserControl_Toolbars_Dock_Area_Left";
			this._FileBrowserControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 697);
			this._FileBrowserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.m_ToolbarsManager_FileBrowser;
			// 
			// m_ToolbarsManager_FileBrowser
			// 
			this.m_ToolbarsManager_FileBrowser.DesignerFlags = 1;
			this.m_ToolbarsManager_FileBrowser.DockWithinContainer = this.m_ControlFileBrowser;
			this.m_ToolbarsManager_FileBrowser.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ToolbarsManager_FileBrowser.LockToolbars = true;
			this.m_ToolbarsManager_FileBrowser.MdiMergeable = false;
			this.m_ToolbarsManager_FileBrowser.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.m_ToolbarsManager_FileBrowser.ShowQuickCustomizeButton = false;
			this.m_ToolbarsManager_FileBrowser.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.OfficeXP;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool1,
			buttonTool2});
			ultraToolbar1.ShowInToolbarList = false;
			ultraToolbar1.Text = "Add Data File(s)";
			this.m_ToolbarsManager_FileBrowser.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
			ultraToolbar1});
			this.m_ToolbarsManager_FileBrowser.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			this.m_ToolbarsManager_FileBrowser.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			this.m_ToolbarsManager_FileBrowser.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			this.m_ToolbarsManager_FileBrowser.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			this.m_ToolbarsManager_FileBrowser.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			this.m_ToolbarsManager_FileBrowser.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			this.m_ToolbarsManager_FileBrowser.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			buttonTool3.SharedProps.Caption = "Add Data File(s)";
			buttonTool4.SharedProps.Caption = "Refresh";
			this.m_ToolbarsManager_FileBrowser.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool3,
			buttonTool4});
			// 
			// _FileBrowserControl_Toolbars_Dock_Area_Right
			// 
			this._FileBrowserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FileBrowserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._FileBrowserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FileBrowserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FileBrowserControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(238, 26);
			this._FileBrowserControl_Toolbars_Dock_Area_Right.Name = "_FileBrowserControl_Toolbars_Dock_Area_Right";
			this._FileBrowserControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 697);
			this._FileBrowserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.m_ToolbarsManager_FileBrowser;
			// 
			// _FileBrowserControl_Toolbars_Dock_Area_Top
			// 
			this._FileBrowserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FileBrowserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._FileBrowserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FileBrowserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FileBrowserControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FileBrowserControl_Toolbars_Dock_Area_Top.Name = "_FileBrowserControl_Toolbars_Dock_Area_Top";
			this._FileBrowserControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(238, 26);
			this._FileBrowserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.m_ToolbarsManager_FileBrowser;
			// 
			// _FileBrowserControl_Toolbars_Dock_Area_Bottom
			// 
			this._FileBrowserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FileBrowserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._FileBrowserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FileBrowserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FileBrowserControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 723);
			this._FileBrowserControl_Toolbars_Dock_Area_Bottom.Name = "_FileBrowserControl_Toolbars_Dock_Area_Bottom";
			this._FileBrowserControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(238, 0);
			this._FileBrowserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.m_ToolbarsManager_FileBrowser;
			// 
			// m_ControlUserOptions
			// 
			this.m_ControlUserOptions.AbsoluteThreshold = 200D;
			this.m_ControlUserOptions.Active = false;
			this.m_ControlUserOptions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.m_ControlUserOptions.AutoScroll = true;
			this.m_ControlUserOptions.Controls.Add(this.CSVUserOptionsControl_Fill_Panel);
			this.m_ControlUserOptions.Controls.Add(this._CSVUserOptionsControl_Toolbars_Dock_Area_Left);
			this.m_ControlUserOptions.Controls.Add(this._CSVUserOptionsControl_Toolbars_Dock_Area_Right);
			this.m_ControlUserOptions.Controls.Add(this._CSVUserOptionsControl_Toolbars_Dock_Area_Top);
			this.m_ControlUserOptions.Controls.Add(this._CSVUserOptionsControl_Toolbars_Dock_Area_Bottom);
			this.m_ControlUserOptions.Location = new System.Drawing.Point(0, 20);
			this.m_ControlUserOptions.Size = new System.Drawing.Size(747, 251);
			this.m_ControlUserOptions.TabIndex = 1;
			// 
			// CSVUserOptionsControl_Fill_Panel
			// 
			this.CSVUserOptionsControl_Fill_Panel.AutoScroll = true;
			this.CSVUserOptionsControl_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.CSVUserOptionsControl_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CSVUserOptionsControl_Fill_Panel.Location = new System.Drawing.Point(0, 26);
			this.CSVUserOptionsControl_Fill_Panel.Name = "CSVUserOptionsControl_Fill_Panel";
			this.CSVUserOptionsControl_Fill_Panel.Size = new System.Drawing.Size(1035, 208);
			this.CSVUserOptionsControl_Fill_Panel.TabIndex = 0;
			// 
			// _CSVUserOptionsControl_Toolbars_Dock_Area_Left
			// 
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Left.Name = "_CSVUserOptionsControl_Toolbars_Dock_Area_Left";
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 208);
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.m_ToolbarsManager_ExportParameters;
			// 
			// m_ToolbarsManager_ExportParameters
			// 
			this.m_ToolbarsManager_ExportParameters.DesignerFlags = 1;
			this.m_ToolbarsManager_ExportParameters.DockWithinContainer = this.m_ControlUserOptions;
			this.m_ToolbarsManager_ExportParameters.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ToolbarsManager_ExportParameters.LockToolbars = true;
			this.m_ToolbarsManager_ExportParameters.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.m_ToolbarsManager_ExportParameters.ShowQuickCustomizeButton = false;
			this.m_ToolbarsManager_ExportParameters.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.OfficeXP;
			ultraToolbar2.DockedColumn = 0;
			ultraToolbar2.DockedRow = 0;
			ultraToolbar2.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool5});
			ultraToolbar2.Text = "m_Toolbar_ExportParameters";
			this.m_ToolbarsManager_ExportParameters.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
			ultraToolbar2});
			buttonTool6.SharedProps.Caption = "Restore Default Export Parameters";
			this.m_ToolbarsManager_ExportParameters.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool6});
			// 
			// _CSVUserOptionsControl_Toolbars_Dock_Area_Right
			// 
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1035, 26);
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Right.Name = "_CSVUserOptionsControl_Toolbars_Dock_Area_Right";
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 208);
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.m_ToolbarsManager_ExportParameters;
			// 
			// _CSVUserOptionsControl_Toolbars_Dock_Area_Top
			// 
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Top.Name = "_CSVUserOptionsControl_Toolbars_Dock_Area_Top";
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1035, 26);
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.m_ToolbarsManager_ExportParameters;
			// 
			// _CSVUserOptionsControl_Toolbars_Dock_Area_Bottom
			// 
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 234);
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Bottom.Name = "_CSVUserOptionsControl_Toolbars_Dock_Area_Bottom";
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1035, 0);
			this._CSVUserOptionsControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.m_ToolbarsManager_ExportParameters;
			// 
			// m_ControlExportFileList
			// 
			this.m_ControlExportFileList.Active = true;
			this.m_ControlExportFileList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.m_ControlExportFileList.Controls.Add(this.ExportFileListControl_Fill_Panel);
			this.m_ControlExportFileList.Controls.Add(this._ExportFileListControl_Toolbars_Dock_Area_Left);
			this.m_ControlExportFileList.Controls.Add(this._ExportFileListControl_Toolbars_Dock_Area_Right);
			this.m_ControlExportFileList.Controls.Add(this._ExportFileListControl_Toolbars_Dock_Area_Top);
			this.m_ControlExportFileList.Controls.Add(this._ExportFileListControl_Toolbars_Dock_Area_Bottom);
			this.m_ControlExportFileList.Location = new System.Drawing.Point(0, 20);
			this.m_ControlExportFileList.Name = "m_ControlExportFileList";
			this.m_ControlExportFileList.Size = new System.Drawing.Size(747, 447);
			this.m_ControlExportFileList.TabIndex = 2;
			// 
			// ExportFileListControl_Fill_Panel
			// 
			this.ExportFileListControl_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.ExportFileListControl_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ExportFileListControl_Fill_Panel.Location = new System.Drawing.Point(0, 26);
			this.ExportFileListControl_Fill_Panel.Name = "ExportFileListControl_Fill_Panel";
			this.ExportFileListControl_Fill_Panel.Size = new System.Drawing.Size(747, 421);
			this.ExportFileListControl_Fill_Panel.TabIndex = 0;
			// 
			// _ExportFileListControl_Toolbars_Dock_Area_Left
			// 
			this._ExportFileListControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ExportFileListControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._ExportFileListControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._ExportFileListControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ExportFileListControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
			this._ExportFileListControl_Toolbars_Dock_Area_Left.Name = "_ExportFileListControl_Toolbars_Dock_Area_Left";
			this._ExportFileListControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 421);
			this._ExportFileListControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.m_ToolbarsManager_ExportFileList;
			// 
			// m_ToolbarsManager_ExportFileList
			// 
			this.m_ToolbarsManager_ExportFileList.DesignerFlags = 1;
			this.m_ToolbarsManager_ExportFileList.DockWithinContainer = this.m_ControlExportFileList;
			this.m_ToolbarsManager_ExportFileList.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ToolbarsManager_ExportFileList.LockToolbars = true;
			this.m_ToolbarsManager_ExportFileList.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.m_ToolbarsManager_ExportFileList.ShowFullMenusDelay = 500;
			this.m_ToolbarsManager_ExportFileList.ShowQuickCustomizeButton = false;
			this.m_ToolbarsManager_ExportFileList.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.OfficeXP;
			ultraToolbar3.DockedColumn = 0;
			ultraToolbar3.DockedRow = 0;
			ultraToolbar3.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool7,
			buttonTool8,
			buttonTool9,
			buttonTool10,
			stateButtonTool1});
			ultraToolbar3.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar3.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar3.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar3.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar3.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar3.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar3.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar3.ShowInToolbarList = false;
			ultraToolbar3.Text = "m_toolbar_FileList";
			this.m_ToolbarsManager_ExportFileList.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
			ultraToolbar3});
			buttonTool11.SharedProps.Caption = "Export";
			buttonTool11.SharedProps.Enabled = false;
			buttonTool12.SharedProps.Caption = "Stop";
			buttonTool12.SharedProps.Enabled = false;
			buttonTool13.SharedProps.Caption = "Delete Rows";
			buttonTool13.SharedProps.Enabled = false;
			buttonTool14.SharedProps.Caption = "Clear Table";
			buttonTool14.SharedProps.Enabled = false;
			stateButtonTool2.SharedProps.Caption = "Export Status Details";
			this.m_ToolbarsManager_ExportFileList.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool11,
			buttonTool12,
			buttonTool13,
			buttonTool14,
			stateButtonTool2});
			// 
			// _ExportFileListControl_Toolbars_Dock_Area_Right
			// 
			this._ExportFileListControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ExportFileListControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._ExportFileListControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._ExportFileListControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ExportFileListControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(747, 26);
			this._ExportFileListControl_Toolbars_Dock_Area_Right.Name = "_ExportFileListControl_Toolbars_Dock_Area_Right";
			this._ExportFileListControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 421);
			this._ExportFileListControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.m_ToolbarsManager_ExportFileList;
			// 
			// _ExportFileListControl_Toolbars_Dock_Area_Top
			// 
			this._ExportFileListControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ExportFileListControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._ExportFileListControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._ExportFileListControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ExportFileListControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._ExportFileListControl_Toolbars_Dock_Area_Top.Name = "_ExportFileListControl_Toolbars_Dock_Area_Top";
			this._ExportFileListControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(747, 26);
			this._ExportFileListControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.m_ToolbarsManager_ExportFileList;
			// 
			// _ExportFileListControl_Toolbars_Dock_Area_Bottom
			// 
			this._ExportFileListControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ExportFileListControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._ExportFileListControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._ExportFileListControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ExportFileListControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 447);
			this._ExportFileListControl_Toolbars_Dock_Area_Bottom.Name = "_ExportFileListControl_Toolbars_Dock_Area_Bottom";
			this._ExportFileListControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(747, 0);
			this._ExportFileListControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.m_ToolbarsManager_ExportFileList;
			// 
			// windowDockingArea3
			// 
			this.windowDockingArea3.Controls.Add(this.dockableWindow3);
			this.windowDockingArea3.Dock = System.Windows.Forms.DockStyle.Top;
			this.windowDockingArea3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.windowDockingArea3.Location = new System.Drawing.Point(243, 0);
			this.windowDockingArea3.Name = "windowDockingArea3";
			this.windowDockingArea3.Owner = this.m_DockManager;
			this.windowDockingArea3.Size = new System.Drawing.Size(747, 276);
			this.windowDockingArea3.TabIndex = 19;
			// 
			// dockableWindow2
			// 
			this.dockableWindow2.Controls.Add(this.m_ControlFileBrowser);
			this.dockableWindow2.Location = new System.Drawing.Point(0, 0);
			this.dockableWindow2.Name = "dockableWindow2";
			this.dockableWindow2.Owner = this.m_DockManager;
			this.dockableWindow2.Size = new System.Drawing.Size(238, 743);
			this.dockableWindow2.TabIndex = 24;
			// 
			// windowDockingArea5
			// 
			this.windowDockingArea5.Controls.Add(this.dockableWindow5);
			this.windowDockingArea5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.windowDockingArea5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.windowDockingArea5.Location = new System.Drawing.Point(243, 276);
			this.windowDockingArea5.Name = "windowDockingArea5";
			this.windowDockingArea5.Owner = this.m_DockManager;
			this.windowDockingArea5.Size = new System.Drawing.Size(747, 467);
			this.windowDockingArea5.TabIndex = 23;
			// 
			// dockableWindow3
			// 
			this.dockableWindow3.Controls.Add(this.m_ControlUserOptions);
			this.dockableWindow3.Location = new System.Drawing.Point(0, 0);
			this.dockableWindow3.Name = "dockableWindow3";
			this.dockableWindow3.Owner = this.m_DockManager;
			this.dockableWindow3.Size = new System.Drawing.Size(747, 271);
			this.dockableWindow3.TabIndex = 25;
			// 
			// windowDockingArea1
			// 
			this.windowDockingArea1.Controls.Add(this.dockableWindow1);
			this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Left;
			this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.windowDockingArea1.Location = new System.Drawing.Point(0, 0);
			this.windowDockingArea1.Name = "windowDockingArea1";
			this.windowDockingArea1.Owner = this.m_DockManager;
			this.windowDockingArea1.Size = new System.Drawing.Size(95, 453);
			this.windowDockingArea1.TabIndex = 17;
			// 
			// dockableWindow5
			// 
			this.dockableWindow5.Controls.Add(this.m_ControlExportFileList);
			this.dockableWindow5.Location = new System.Drawing.Point(0, 0);
			this.dockableWindow5.Name = "dockableWindow5";
			this.dockableWindow5.Owner = this.m_DockManager;
			this.dockableWindow5.Size = new System.Drawing.Size(747, 467);
			this.dockableWindow5.TabIndex = 26;
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(990, 743);
			this.Controls.Add(this._Form1AutoHideControl);
			this.Controls.Add(this.windowDockingArea1);
			this.Controls.Add(this.windowDockingArea5);
			this.Controls.Add(this.windowDockingArea3);
			this.Controls.Add(this.windowDockingArea2);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MassHunter Export";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			((System.ComponentModel.ISupportInitialize)(this.m_DockManager)).EndInit();
			this.dockableWindow1.ResumeLayout(false);
			this.windowDockingArea2.ResumeLayout(false);
			this.m_ControlFileBrowser.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager_FileBrowser)).EndInit();
			this.m_ControlUserOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager_ExportParameters)).EndInit();
			this.m_ControlExportFileList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_ToolbarsManager_ExportFileList)).EndInit();
			this.windowDockingArea3.ResumeLayout(false);
			this.dockableWindow2.ResumeLayout(false);
			this.windowDockingArea5.ResumeLayout(false);
			this.dockableWindow3.ResumeLayout(false);
			this.windowDockingArea1.ResumeLayout(false);
			this.dockableWindow5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
