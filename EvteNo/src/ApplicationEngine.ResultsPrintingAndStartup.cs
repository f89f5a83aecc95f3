/*
 * Finds existing comparison chromatogram and spectrum items under the presentation state's window
 * nodes, and sends synchronous commands that extract compound comparison results. It also drives
 * printing of plot and table windows through a settings dialog, pushes changed parameter sets and
 * zoom ranges to the app layer, and builds the engine itself. The constructor wires delegates,
 * creates the AppManager, PLState and utilities, sets up the progress bar and help, loads the
 * settings data items, and only then reads the layout parameter set that the print menu relies on.
 * Async command completions are routed back onto the main window's thread before their results are
 * ended.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.Remoting.Messaging;
using System.Drawing;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	#region Application Main
	/// <summary>
	/// App logic controller and Command Dispatcher for the Qualitative Data Analysis Application
	/// </summary>
    internal partial class ApplicationEngine
	{
		/// <summary>
		/// Collects TIC- and XIC-group items of the primary chromatogram type under the primary
		/// parent, then fills in any group still missing from the backup parent and type.
		/// found_primary needs both groups; found_backup is true if the backup pass added anything.
		/// Example: the primary pass finds only TIC items, so the backup pass adds only XIC items,
		/// and found_primary is false while found_backup is true.
		/// </summary>
		private void RetreiveExistingChromDataItems(ChromType chromType_primary,
			ChromType chromType_backup,
			int parentId_primary,
			int parentId_backup,
			out List<IDataItem> returnItems,
			out bool found_primary,
			out bool found_backup)
		{
			found_primary = false;
			found_backup = false;

			returnItems = new List<IDataItem>();

			IDataItem[] compareItems = m_PLState.WindowNodes_CompareChromResults(parentId_primary);

			bool found_XIC = false;
			bool found_TIC = false;

			foreach (IDataItem item in compareItems)
			{
				// Relies on every compared item carrying an IFXData whose Description is an
				// IChromDescription; this loop has no null checks.
				IChromDescription chromDesc = ((item.DataObj as IFXData)
					.Description) as IChromDescription;

				if (chromDesc.ChromType == chromType_primary)
				{
					if (item.ItemGroup == ItemGroup.TIC)
					{
						found_TIC = true;

						// Every matching item is added, so a group can contribute several items;
						// the flag only records that at least one was seen.
						returnItems.Add(item);
					}
					else if (item.ItemGroup == ItemGroup.XIC)
					{
						found_XIC = true;

						returnItems.Add(item);
					}
				}
			}

			// Both groups must come from the primary type for the primary result to count as
			// complete.
			found_primary = (found_TIC && found_XIC);

			if (!found_primary)
			{
				// A zero backup parent id or an Undefined backup type means there is no backup to
				// search.
				if (parentId_backup != 0 && chromType_backup != ChromType.Undefined)
				{
					// look for backup chrom type 

					bool foundLocal_XIC = false;
					bool foundLocal_TIC = false;

					IDataItem[] compareItems_backup = m_PLState.WindowNodes_CompareChromResults(
						parentId_backup);

					foreach (IDataItem item in compareItems_backup)
					{
						IChromDescription chromDesc = ((item.DataObj as IFXData)
							.Description) as IChromDescription;

						if (chromDesc.ChromType == chromType_backup)
						{
							// The tests use the primary-pass flags, not the local ones, so every
							// backup item in a missing group is added, not just the first.
							if (!found_TIC && item.ItemGroup == ItemGroup.TIC)
							{
								foundLocal_TIC = true;

								returnItems.Add(item);
							}
							else if (!found_XIC && item.ItemGroup == ItemGroup.XIC)
							{
								foundLocal_XIC = true;

								returnItems.Add(item);
							}
						}
					}

					// Either group is enough, so found_backup can be true while one group is still
					// absent from returnItems.
					found_backup = (foundLocal_TIC || foundLocal_XIC);
				}
			}
		}

		/// <summary>
		/// Spectrum counterpart of the chromatogram lookup. Both passes scan one array from the
		/// primary parent, keep only items with a MassSpecDescription at MS stage 1, and treat
		/// Combined as a match when the requested type is Centroid. TIC items set found_centroid
		/// and XIC items set found_profile; the backup pass fills only the groups the primary pass
		/// left empty.
		/// </summary>
		private void RetreiveExistingSpecDataItems(SpecType specTypePrimary, 
			SpecType specTypeBackup, 
			int parentId_primary,
			out List<IDataItem> returnItems,
			out bool found_primary,
			out bool found_backup)
		{
			found_primary = false;
			found_backup = false;

			returnItems = new List<IDataItem>();

			// Fetched once and reused by the backup pass below.
			IDataItem[] compareSpectrumResults = m_PLState.WindowNodes_CompareSpectrumResults(
				parentId_primary);

			bool found_profile = false;
			bool found_centroid = false;

			IFXData fxData = null;
			MassSpecDescription massSpecDesc = null;
			ISpecDescription specDescription = null;

			foreach (IDataItem item in compareSpectrumResults)
			{
				fxData = item.DataObj as IFXData;

				if (fxData == null)
				{
					continue;
				}

				massSpecDesc = fxData.Description as MassSpecDescription;

				if (massSpecDesc == null)
				{
					continue;
				}

				if (massSpecDesc.MSDetails.MSStage != 1)
				{
					continue;
				}

				// Reads the same Description again, now as ISpecDescription, to test the spectrum
				// type.
				specDescription = (item.DataObj as IFXData).Description as ISpecDescription;

				// Example: a primary type of Centroid accepts both Centroid and Combined items,
				// while a primary type of Profile accepts only Profile.
				if (specDescription.SpecType == specTypePrimary || 
					(specTypePrimary == SpecType.Centroid && specDescription.SpecType == SpecType.Combined))
				{
					if (item.ItemGroup == ItemGroup.TIC)
					{
						found_centroid = true;

						returnItems.Add(item);
					}
					else if (item.ItemGroup == ItemGroup.XIC)
					{
						found_profile = true;

						returnItems.Add(item);
					}
				}
			}

			found_primary = (found_centroid && found_profile);

			if (found_primary)
			{
				// A complete primary result returns here with found_backup still false.
				return;
			}
			
			bool found_profile_local = false;
			bool found_centroid_local = false;

			// With an Undefined backup type the loop is skipped and found_backup ends false.
			if (specTypeBackup != SpecType.Undefined)
			{
				foreach (IDataItem item in compareSpectrumResults)
				{
					fxData = item.DataObj as IFXData;

					if (fxData == null)
					{
						continue;
					}

					massSpecDesc = fxData.Description as MassSpecDescription;

					if (massSpecDesc == null)
					{
						continue;
					}

					if (massSpecDesc.MSDetails.MSStage != 1)
					{
						continue;
					}

					specDescription = (item.DataObj as IFXData).Description as ISpecDescription;

					if (specDescription.SpecType == specTypeBackup || 
						(specTypeBackup == SpecType.Centroid && specDescription.SpecType == SpecType.Combined))
					{
						if (item.ItemGroup == ItemGroup.TIC && !found_centroid)
						{
							found_centroid_local = true;

							returnItems.Add(item);
						}
						else if (item.ItemGroup == ItemGroup.XIC && !found_profile)
						{
							found_profile_local = true;

							returnItems.Add(item);
						}
					}
				}
			}

			// True if the backup pass added an item to either group, even if the other group is
			// still missing.
			found_backup =  (found_centroid_local || found_profile_local);
		}

		/// <summary>
		/// Adds every item under the given parent whose mass spec description is at MS stage 2,
		/// with no type or group filter; found_1 is true as soon as one is added.
		/// </summary>
		private void RetreiveExistingMsMsSpecDataItems(int parentId_1,
			out List<IDataItem> returnItems,
			out bool found_1)
		{
			found_1 = false;

			returnItems = new List<IDataItem>();

			IDataItem[] compareSpectrumResults = m_PLState.WindowNodes_CompareSpectrumResults(
				parentId_1);

			IFXData fxData = null;
			MassSpecDescription massSpecDesc = null;

			foreach (IDataItem item in compareSpectrumResults)
			{
				fxData = item.DataObj as IFXData;

				if (fxData == null)
				{
					continue;
				}

				massSpecDesc = fxData.Description as MassSpecDescription;

				if (massSpecDesc == null)
				{
					continue;
				}

				if (massSpecDesc.MSDetails.MSStage != 2)
				{
					continue;
				}

				returnItems.Add(item);

				found_1 = true;
			}
		}

		/// <summary>
		/// Maps the chromatogram type to compound data kind flags and sends one
		/// CmdExtractDifferentialCpdResults synchronously. Any exception raised while building or
		/// sending it is caught and discarded, so the caller carries on with no signal.
		/// </summary>
		private void ExtractCompoundCompareResults_Chrom(ChromType chromType)
		{
			try
			{
				CpdDataObjectType cpdDataType = CpdDataObjectType.Undefined;

				// BasePeak asks for both the BPC and SIC compound data kinds by OR-ing the flags;
				// any type other than BasePeak, TotalIon or the compound EIC sends no command.
				switch (chromType)
				{
					case ChromType.BasePeak:
					{
						cpdDataType = cpdDataType | CpdDataObjectType.Compound_BPC;
						cpdDataType = cpdDataType | CpdDataObjectType.Compound_SIC;
					}
					break;

					case ChromType.TotalIon:
					{
						cpdDataType = cpdDataType | CpdDataObjectType.Compound_TIC;
					}
					break;

					// The compound EIC the lookup takes: the compound's EIC of each side.
					case ChromType.ComparisonSampleCompoundEic:
					{
						cpdDataType = CpdDataObjectType.EIC;
					}
					break;

					default:
						return;
				}

				CmdExtractDifferentialCpdResults extractCommand = 
					new CmdExtractDifferentialCpdResults(m_appLogic, cpdDataType);

				this.SendSynchronouslyToAppLayer(extractCommand, true);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Average spectra ask for Compound_MIAA, and both Centroid and Combined ask for
		/// Compound_MIA; any other type returns without sending a command. Exceptions are discarded
		/// as in the chromatogram variant.
		/// </summary>
		private void ExtractCompoundCompareResults_Spec(SpecType specType)
		{
			try
			{
				CpdDataObjectType cpdDataType = CpdDataObjectType.Undefined;

				switch (specType)
				{
					case SpecType.Average:
					{
						cpdDataType = cpdDataType | CpdDataObjectType.Compound_MIAA;
					}
					break;

					case SpecType.Centroid:
					case SpecType.Combined:
					{
						cpdDataType = cpdDataType | CpdDataObjectType.Compound_MIA;
					}
					break;

					default:
						return;
				}

				CmdExtractDifferentialCpdResults extractCommand = 
					new CmdExtractDifferentialCpdResults(m_appLogic, cpdDataType);

				this.SendSynchronouslyToAppLayer(extractCommand, true);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Always requests Compound_MSResult, with no type switch; exceptions are discarded.
		/// </summary>
		private void ExtractCompoundCompareResults_MsMsSpec()
		{
			try
			{
				{
					CpdDataObjectType cpdDataType = CpdDataObjectType.Undefined;
					cpdDataType = cpdDataType | CpdDataObjectType.Compound_MSResult;

					CmdExtractDifferentialCpdResults extractCommand = 
						new CmdExtractDifferentialCpdResults(m_appLogic, cpdDataType);

					this.SendSynchronouslyToAppLayer(extractCommand, true);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Dispatches a print request by its exact tool key string; any key not listed does
		/// nothing. Chromatogram and spectrum plots show the settings dialog only when their window
		/// is not overlaid and pass the overlay state through, MS/MS spectra always show it without
		/// overlay, and the table print always shows it.
		/// </summary>
		private void PrintWindowMenu_Click(string toolKey)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

				switch (toolKey)
				{
					case "Print Visible Plots - Chrom":
					{
						// When chromatograms are overlaid, showDialogBox is false, so the stored
						// report settings are used without asking the user.
						this.PrintWindow_Plot(m_mainWindow.ChromatogramWrapper, 
							ReportContents.VisiblePlots, 
							!(m_PLState.PSetPresentationLayer.QualWindowLayout.ChromOverlaid),
							m_PLState.PSetPresentationLayer.QualWindowLayout.ChromOverlaid);

						break;
					}
					case "Print Visible Plots - Spectra":
					{
						this.PrintWindow_Plot(m_mainWindow.SpectrumWrapper, 
							ReportContents.Spectrum, 
							!(m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraOverlaid),
							m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraOverlaid);

						break;
					}
					case "Print Visible Plots - MsMsSpectra":
					{
						this.PrintWindow_Plot(m_mainWindow.MSMSSpectrumWrapper, 
							ReportContents.Spectrum, true, false);

						break;
					}
					case "Print - Table":
					{
						this.PrintWindow_Table(m_mainWindow.CompoundTableWrapper, 
							ReportContents.AllCompoundSpectra, true);

						break;
					}
					default:
						break;
				}
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
			}
		}

		/// <summary>
		/// Prints the table shown by wrapper and returns at once if wrapper is null. It fills in
		/// the table report command, shows the settings dialog, and stops on anything but OK. It
		/// then saves the edited sets, re-reads the report command and page options from
		/// m_appLogic, builds the title and hands both to the table display.
		/// </summary>
		private void PrintWindow_Table(IUIWrapper wrapper,
			ReportContents reportContents,
			bool showDialogBox)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

                if (wrapper == null) { return; }

				bool includeTableTitle = true;

				IDataItem settingsEditorItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(
					Qualitative.PLState.KeyTableWindowReportOptions);

				IPSetReportCommand reportCommandPSet =
					(IPSetReportCommand)PLMgrUtilities.PullOutPSetReportCommand(settingsEditorItem,
						QualAppSettingsMethod.ParamKeyASWindowPrintReportCommand);

				// Set on the pulled-out parameter set before the dialog opens, so the dialog
				// starts from these values.
				reportCommandPSet.SelectedContents = reportContents;
				reportCommandPSet.UseBlockingCall = false;

				UIHostDialog hostDlg = new UIHostDialog(settingsEditorItem.DataObj as ISettingsEditorItem,
					this.m_helpProvider.HelpNamespace);

				hostDlg.ShowButtons = DialogButtons.Ok | DialogButtons.Cancel;
				hostDlg.ShowInTaskbar = false;

				DialogResult result = hostDlg.ShowDialog();

				if (result != DialogResult.OK)
				{
					return;
				}

				// Must run before the re-reads below so that the edits made in the dialog reach
				// m_appLogic first.
				this.SaveChangedPSets(hostDlg.ParameterSets, wrapper);

				// Read back from m_appLogic instead of reusing reportCommandPSet, so printing uses
				// the values that were just saved.
				IPSetReportCommand reportCommandPSetUpdatedPage =
					m_appLogic[QualAppSettingsMethod.ParamKeyASWindowPrintReportCommand] as IPSetReportCommand;

				IPSetWindowReportOptions ReportPageOptionsPSet
					= m_appLogic[QualAppSettingsMethod.ParamKeyTableReportOptions] as IPSetWindowReportOptions;


				// change the table title	

				StringBuilder tableTitle = new StringBuilder();
                // Title example: pane text "Compound List" with a bound node described as "Sample
                // A" gives "Compound List (Sample A)"; with no bound display or no node, only the
                // pane text is used.
                tableTitle.Append(m_mainWindow.UltraDockManager.PaneFromControl(wrapper.Panel).Text);

				if (includeTableTitle && wrapper.IUIBoundTableDisplay != null)
				{
					IDataItem currentNode = m_PLState.GetThisNode(wrapper.IUIBoundTableDisplay.DataItem.DataSourceID);

					if (currentNode != null)
					{
						tableTitle.Append(String.Format(System.Globalization.CultureInfo.CurrentUICulture, " ({0})",
							currentNode.DisplayPreferences.Description));
					}
				}


				reportCommandPSetUpdatedPage.TableTitle = tableTitle.ToString();

				wrapper.IUITableDisplay.Print(ReportPageOptionsPSet, reportCommandPSetUpdatedPage);
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
			}
		}

		/// <summary>
		/// Prints the plot window shown by wrapper as a non-blocking report.
		/// FillInPSetPlotReportSettings returns Cancel when the window does not exist, which ends
		/// the call. With showDialogBox the dialog's result and edited sets are used; without it
		/// the result stays OK and the editor item's stored sets are used. Errors are traced and
		/// rethrown.
		/// </summary>
		private void PrintWindow_Plot(IUIWrapper wrapper,
			ReportContents reportContents,
			bool showDialogBox, 
			bool showOverLaidSignal)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

				IDataItem settingsEditorItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(
					Qualitative.PLState.KeyPlotWindowReportOptions);

				IPSetPlotReportSettings plotReportPSet =
					(IPSetPlotReportSettings)PLMgrUtilities.PullOutPSetPlotReport(settingsEditorItem,
						QualAppSettingsMethod.ParamKeyASPlotReportSettings);

				// Writes contents, overlay flag and visible plots into the parameter set before
				// any dialog shows it.
				DialogResult dlgResult = this.FillInPSetPlotReportSettings(plotReportPSet, 
					wrapper, 
					reportContents, 
					showOverLaidSignal);

				if (dlgResult == DialogResult.Cancel)
				{
					return;
				}

				// print is now a all async
				plotReportPSet.UseBlockingCall = false;

				PSetReferences[] psetReferences = null;

				if (showDialogBox)
				{
					UIHostDialog hostDlg = new UIHostDialog(settingsEditorItem.DataObj as ISettingsEditorItem,
						this.m_helpProvider.HelpNamespace);

					hostDlg.ShowButtons = DialogButtons.Ok | DialogButtons.Cancel;
					hostDlg.ShowInTaskbar = false;

					dlgResult = hostDlg.ShowDialog();

					psetReferences = hostDlg.ParameterSets;
				}
				else
				{
					// Without a dialog, no set has been edited, so SaveChangedPSets will normally
					// find nothing to send.
					psetReferences = ((settingsEditorItem.DataObj) as ISettingsEditorItem).PSets;
				}

				if (dlgResult == DialogResult.OK)
				{
					// update psets first
					this.SaveChangedPSets(psetReferences, wrapper);

					// The print command is built with only m_appLogic, so the saved settings must
					// already be there when it is sent.
					CmdPrintPlotWindowReport commandPrintPlot = new CmdPrintPlotWindowReport(m_appLogic);

					// The empty first argument leaves a leading space: a title "Spectra" gives "
					// Spectra".
					commandPrintPlot.Description = String.Format(System.Globalization.CultureInfo.CurrentUICulture,
						"{0} {1}", String.Empty, wrapper.Title);

					this.SendAsyncToAppLayer(commandPrintPlot, true);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, e.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
			}
		}

		/// <summary>
		/// Always writes the contents, overlay flag and the display's visible plots into
		/// plotReportPSet. It returns Cancel only when the wrapper's window does not exist, and OK
		/// otherwise.
		/// </summary>
		private DialogResult FillInPSetPlotReportSettings(IPSetPlotReportSettings plotReportPSet,
			IUIWrapper wrapper, 
			ReportContents reportContents, 
			bool showOverlayedSignals)
		{
			DialogResult dlgResult = DialogResult.OK;

			plotReportPSet.SelectedContents = reportContents;
			plotReportPSet.ShowOverlayedSignals = showOverlayedSignals;

			if (!wrapper.Exists)
			{
				dlgResult = DialogResult.Cancel;
			}

			plotReportPSet.VisibleDataItems = wrapper.IUIGraphicsDisplay.VisiblePlots;

			return dlgResult;
		}

		/// <summary>
		/// Gathers each parameter set whose current value differs from its original by Equals and
		/// sends them all in one synchronous CmdSetParameters; when nothing changed, nothing is
		/// sent. If any changed set is the X-units or numeric-precision set, the current zoom
		/// ranges are stored first.
		/// </summary>
		private void SaveChangedPSets(PSetReferences[] psetReferences,
			IUIWrapper wrapper)
		{
			// create array out of changed psets 
			bool bresetYZoomRanges = false;
			List<IParameterSet> paramSetList = new List<IParameterSet>();

			foreach (PSetReferences psetRef in psetReferences)
			{
				if (!psetRef.CurrentPSet.Equals(psetRef.OriginalPSet))
				{
					paramSetList.Add(psetRef.CurrentPSet);

					if (psetRef.CurrentPSet.UsageKey == CommonAppSettingsMethod.ParamKeyXUnits
						|| psetRef.CurrentPSet.UsageKey == CommonAppSettingsMethod.ParamKeyNumericPrecision)
					{
						bresetYZoomRanges = true;
					}
				}
			}
			if (paramSetList.Count > 0)
			{
				if(bresetYZoomRanges)
				{
					// Runs before the parameter command, so the ranges stored are the ones in
					// effect before the units or precision change.
					this.UpdateCurrentZoomRanges(wrapper);
				}

				CmdSetParameters commandReports = new CmdSetParameters(m_appLogic, paramSetList.ToArray());

				// Built from the same changed sets that the command carries.
				commandReports.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(paramSetList.ToArray());

				// Send command to update report changed psets
				this.SendSynchronouslyToAppLayer(commandReports, false);  // Pset change flow into our event handler
			}
		}

		/// <summary>
		/// Reads the display's current zoom ranges and sends them synchronously as
		/// CmdSetXYZoomRanges; an empty result sends nothing. A null or non-existent window returns
		/// before the try block, so no Finish trace is written in that case. Errors are traced and
		/// rethrown.
		/// </summary>
		private void UpdateCurrentZoomRanges(IUIWrapper wrapper)
		{
			Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

			if (wrapper == null || !wrapper.Exists)
				return;

			SetXYZoomRangeParam[] newZoomRanges;

			try
			{
				newZoomRanges = wrapper.IUIGraphicsDisplay.RetrieveZoomRanges();

				if (newZoomRanges.Length > 0)
				{
					CmdSetXYZoomRanges commandSetZoomRanges = new CmdSetXYZoomRanges(this.m_appLogic, newZoomRanges);

					commandSetZoomRanges.Description = Tm.Start;

					this.SendSynchronouslyToAppLayer(commandSetZoomRanges, false);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, e.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
			}
		}

		#region properties

		internal AppManager AppLogic
		{
			get { return m_appLogic; }
		}

		internal IPLState PLState
		{
			get
			{
				return this.m_PLState;
			}
		}

		/// <summary>
		/// The constructor creates m_PLMgrUtilities; this setter lets callers replace it
		/// afterwards.
		/// </summary>
		internal IPLMgrUtilities IPLMgrUtilities
		{
			get { return m_PLMgrUtilities; }
			set { m_PLMgrUtilities = value; }
		}

		internal HelpProvider HelpProvider
		{
			get { return m_helpProvider; }
			set { m_helpProvider = value; }
		}

		#endregion

		#region constructor and initialization functions
		/// <summary>
		/// Creates the UI event delegates first, then the AppManager, subscribes to its
		/// UpdatedDataItems event and puts it in Silent mode. PLState needs both m_appLogic and the
		/// main window, and InitApplogic needs the AppManager, so these steps keep their order. The
		/// settings data items are loaded synchronously before PSetPresentationLayer is read from
		/// m_appLogic, and PrintWindowMenu_Click dereferences that layout set.
		/// </summary>
		internal ApplicationEngine(ApplicationArgs args, MainFormP1 mainWindow)
		{
			this.m_delegateChangeHighlightEvent = new UIUpdateHighlightEventHandler(
				this.UIComponent_ChangeHighlightEvent);

            this.m_delegateChangeHighlightManyEvent = new UIUpdateHighlightManyEventHandler(
                this.UIComponent_ChangeHighlightManyEvent);

			this.m_delegateShowContextMenu = new UIUpdateContextMenuEventHandler(
				this.UIComponent_ShowContextMenu);

			this.m_delegateMouseModeEvent = new UIGraphicsMouseModeEventHandler(
				this.UIComponent_MouseModeEvent);

			//  initialize fields and properties with passed in values
			m_commandLineArgs = args;
			this.m_mainWindow = mainWindow;

			// instantiate the App Logic
			m_appLogic = new AppManager(new ApplicationAppSettingsMethod());

			// hook interfaces and delegates
			m_appLogic.UpdatedDataItems += new UpdatedDataItemsEventHandler(
				this.OnAppMgrEventHandler);

			// Set app logic to no busy dialog operational mode
			m_appLogic.AppExecutionMode = AppExecutionMode.Silent;

			// setup AsyncCallback Handler
			m_OnAsyncCallback = new AsyncCallback(OnAsyncCallBack);

			// initialize the application resource manager
			m_resourceManager = new ResourceManager("Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.QualToolbars.xml",
				Assembly.GetExecutingAssembly());

			// setup the presentation logic & utilities
			m_PLState = new PLState(m_mainWindow, m_appLogic,
                m_mainWindow.Toolbars, m_mainWindow.UltraDockManager);

			m_PLMgrUtilities = new PLMgrUtilities(m_mainWindow.UltraToolbarsManager, m_mainWindow.UltraDockManager);

			// setup progress bar
			this.SetupProgressBar();

			// now initialize the applogic variables
			this.InitApplogic();

			// setup the help provider for the app
			this.InitHelpProvider();

			// initialize UI controls - WHY do this?  
			// It solves a Designer bug since not all UI cotnrols are used in this release.  
			// It prevents the problem were MagSens.exe.config can't be found!
			new SearchCriteriaControl();
			new LibrarySearchResultUIControl();
			new MergeIDSettingsResultsControl();

			// synchronous call to create the persistent settings editor items
			this.SendSynchronouslyToAppLayer(new CmdLoadSettingsDataItems(this.m_appLogic), true);	// CmdLoadAppSettingsDataItems sent to load app settings data items

			// The as-cast yields null if the stored value is not an IPSetPresentationLayer.
			m_PLState.PSetPresentationLayer = this.m_appLogic[QualAppSettingsMethod.ParamKeyApplicationLayout] as IPSetPresentationLayer;

			m_showCancelExitDialog = false;
		}

		/// <summary>
		/// Initialize the AppLogic 
		/// </summary>
		private void InitApplogic()
		{
			// Sends the initialize command, then switches navigation to Compare mode, both
			// synchronously. Feature flags are then loaded from the app config, and the
			// differential-compare key is set to true after that load.
			this.SendSynchronouslyToAppLayer(new CmdInitializeApplication(this.m_appLogic), true);

			// Specify the navigation mode
			this.SendSynchronouslyToAppLayer(new CmdChangeNavigationMode(this.m_appLogic, AppNavigationMode.Compare), true);

			QualFeatureConfig.InitRegistryFromAppConfig();

			AppFeatureConfig.Configuration.SetKeyState(QualFeatureConfig.Key_ShowDifferentialCompare, true);
		}

		/// <summary>
		/// Sets up member variables and other things for the progress bar
		/// </summary>
		private void SetupProgressBar()
		{
			// setup progress bar
			m_ProgressBar = new DualProgressBar(m_mainWindow.Icon);

			// Hooks the progress bar's cancel button to OnProgressBar_CancelButtonClick.
			this.m_ProgressBar.CancelButtonEvent += new DualProgressBar.DualProgressBarEventHandler(
				this.OnProgressBar_CancelButtonClick);
		}

		/// <summary>
		/// Sets up and configure the help provider used to download user guide and help
		/// </summary>
		private void InitHelpProvider()
		{
			m_helpProvider = new HelpProvider();

			// Points the help provider at the QualDA.chm file found by HelpUtilities under "help".
			m_helpProvider.HelpNamespace = HelpUtilities.GetHelpFile("QualDA.chm", "help");
		}
		#endregion constructor and initialization functions


		#region AsyncCallBack to AppLayer

		/// <summary>
		/// Completion callback for async app-layer commands. On a worker thread it re-posts itself
		/// to the main window with BeginInvoke and the same asyncResult, so the real work always
		/// runs on the UI thread. There it clears MessageOutstanding, tracing if the flag was
		/// already false, ends the command held in AsyncState, shows any error, and refreshes the
		/// toolbar state. The cast needs a System.Runtime.Remoting.Messaging.AsyncResult whose
		/// AsyncState is the command.
		/// </summary>
		private void OnAsyncCallBack(IAsyncResult asyncResult)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start, "AsyncCallBack");

				if (!m_mainWindow.InvokeRequired)
				{
					AsyncResult ar = (AsyncResult)asyncResult;
					Trace.WriteLineIf(traceSwitch.TraceInfo, "InvokeRequired = false", ar.AsyncState.GetType().ToString());

					if (!m_PLState.MessageOutstanding)
					{
						Trace.WriteLineIf(traceSwitch.TraceError, "UNEXPECTED m_MessageOutstanding is false in AsyncCallback. Command type = ",
							ar.AsyncState.GetType().ToString());
					}

					// Cleared before EndExecute, so the flag is reset even when ending the command
					// throws.
					m_PLState.MessageOutstanding = false;

					QualCommandBase command = ar.AsyncState as QualCommandBase;

					try
					{
						command.EndExecute(asyncResult);
					}
					catch (Exception e)
					{
						Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, e.Message);

						DisplayUserMessage.Show(e);
					}

					// update the visual state of this toolbar to show updated item visible state
					this.ToolbarStateUpdate_AfterActionItemProcessing(this.m_mainWindow, null);
				}
				else
				{
					Trace.WriteLineIf(traceSwitch.TraceInfo, "InvokeRequired = true", ((AsyncResult)asyncResult).AsyncState.GetType().ToString());

					try
					{
						// Returns at once; this worker-thread call also writes its own Finish
						// trace before the UI-thread call runs.
						m_mainWindow.BeginInvoke(m_OnAsyncCallback, new object[] { asyncResult });
					}
					catch (Exception e)
					{
						Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, e.Message);

						DisplayUserMessage.Show(e);
					}
				}
			}
			catch (Exception e)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, e.Message);

				DisplayUserMessage.Show(e);
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish, "AsyncCallBack");
			}
		}

		#endregion AsyncCallBack to AppLayer

	}
	#endregion Application Main
}
