/*
 * Saves and restores the main window's presentation state. On close, after an optional exit
 * prompt, the window geometry, dock layout, selected chromatogram and spectrum types and checked
 * mouse tools are gathered into the presentation-layer parameter set, which is sent synchronously
 * to the app layer before the exit command. On load, the dock layout comes from the stored XML
 * string, or failing that from a layout method file, and a user message appears if both fail.
 * Toolbar combo boxes for caliper mode and pane count are filled from saved state and wired to
 * handlers that write changes back and revert the shown value when a change cannot be applied.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Plotting;
using CoreUtils = Agilent.MassSpectrometry.DataAnalysis.CoreUtilities;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ValueListItem = Infragistics.Win.ValueListItem;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
   internal partial class MainFormP1 : Form
   {
      #region ShowPreferencesPanel

      /// <summary>
      /// Handles the form closing: when the engine asks for confirmation, a No answer cancels the
      /// close and nothing is saved. Otherwise settings are saved first, while the form and its
      /// toolbars still hold their current state, and only then is the exit command sent
      /// synchronously to the app layer.
      /// </summary>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Original researcher code")]
      private void FormP1_FormClosing(object sender, FormClosingEventArgs e)
      {
         if (m_applicationEngine.ShowCancelExitDialog)
         {
            DialogResult result = System.Windows.Forms.MessageBox.Show(ASK_ON_EXIT, ASK_ON_EXIT_CAPTION, MessageBoxButtons.YesNo);

            switch (result)
            {
               case DialogResult.Cancel:
                  e.Cancel = true; // cancel the close 
                  return;

               case DialogResult.No:
                  e.Cancel = true; // cancel the close 
                  return;
            }
         }
         SavePresentationLayersAppSettings();

         // send a command to the app layer to shut down
         CmdExitApplication exitCmd = new CmdExitApplication(m_applicationEngine.AppLogic);
         exitCmd.Description = "Exit this program";
         m_applicationEngine.SendSynchronouslyToAppLayer(exitCmd, true);
      }

      /// <summary>
      /// Records which method settings node is highlighted so it can be restored later. The first
      /// highlighted node wins. If none is highlighted, MethodNodeName keeps its previous value. A
      /// node whose DataObj is not an ISettingsEditorItem yields an empty name.
      /// </summary>
      private void SaveCurrentMethodSettingNode()
      {
         try
         {
            IDataItem[] tmp = m_applicationEngine.PLState.MethodSettingsNodes;
            foreach (IDataItem dataItem in tmp)
            {
               if (dataItem.DisplayPreferences.Highlighted)
               {
                  m_applicationEngine.PLState.MethodNodeName = FormatUniqueName_SettingsEditorItem(dataItem.DataObj as ISettingsEditorItem);
                  break;
               }
            }
         }
         catch
         {
            throw;
         }
      }

      /// <summary>
      /// Builds the "TitleName:ParentSettingsEditorKey" key used for MethodNodeName; for example,
      /// title "Peak" with key "Chrom" gives "Peak:Chrom". A null item gives an empty string.
      /// </summary>
      private static string FormatUniqueName_SettingsEditorItem(ISettingsEditorItem editorItem)
      {
         if (editorItem != null)
         {
            return string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0}:{1}", editorItem.TitleName, editorItem.ParentSettingsEditorKey);
         }
         return string.Empty;
      }

      /// <summary>
      /// Loads the QualWindowLayoutSettings from persistence store in Extensible Markup Language (XML) format to change the UI layout.
      /// </summary>
      /// <param name="initializingProgram"></param>
      /// <param name="forceRegisterForToolbarEvents"></param>
      private void LoadQualWindowLayoutSettings(bool initializingProgram, bool forceRegisterForToolbarEvents)
      {
         // Two sources are tried in order, and `loaded` tracks success: first the XML held in the
         // current presentation-layer parameter set, then the layout method file in the window
         // layout directory.
         try
         {
            MemoryStream layoutStream = null;
            PSetQualWindowLayout psetQualWindowLayout = m_applicationEngine.PLState.PSetPresentationLayer.QualWindowLayout;
            bool loaded = false;

            // loads the layout in extensible markup language (XML) format
            try
            {
               layoutStream = CoreUtils.StringToStream(psetQualWindowLayout.WindowLayout);
               // An empty stored layout string gives a zero-length stream, which counts as not
               // loaded, so the file fallback is tried.
               if (layoutStream.Length > 0)
               {
                  this.UltraDockManager.LoadFromXML(layoutStream);
                  loaded = true;
               }
            }
            catch (Exception) { /*no need to catch the exception*/}

            // loading the default.layout.method
            if (!loaded)
            {
               // The fallback path is WindowLayoutDirectory + separator + m_WindowLayoutFilename.
               // Any failure reading or applying that file is swallowed, leaving `loaded` false.
               IPSetFileLocations pSetFileLocations = m_applicationEngine.AppLogic[QualAppSettingsMethod.ParamKeyFileLocations] as IPSetFileLocations;
               StringBuilder pathsb = new StringBuilder(pSetFileLocations.WindowLayoutDirectory);
               pathsb.Append(Path.DirectorySeparatorChar);
               pathsb.Append(m_WindowLayoutFilename);
               QualLayoutMethod method = new QualLayoutMethod();
               try
               {
                  method.ReadMethod(pathsb.ToString());
                  psetQualWindowLayout = method[QualLayoutMethod.ParamKeyQualWindowLayout] as PSetQualWindowLayout;

                  // loads the layout in extensible markup language (XML) format
                  try
                  {
                     layoutStream = CoreUtils.StringToStream(psetQualWindowLayout.WindowLayout);
                     if (layoutStream.Length > 0)
                     {
                        this.UltraDockManager.LoadFromXML(layoutStream);
                        // The parameter set read from the file replaces the stored one only after
                        // the dock manager accepted it, so a later save starts from a layout known
                        // to load.
                        m_applicationEngine.PLState.PSetPresentationLayer.QualWindowLayout = psetQualWindowLayout;
                        loaded = true;
                     }
                  }
                  catch { }

               }
               catch (Exception) { }
            }


            // initializing the layout failed; pop a message to ask the user to report this bug
            if (!loaded)
            {
               // Reached only when both the stored layout and the file fallback failed; the dock
               // manager keeps whatever layout it had before.
               PLUserMessage pm = new PLUserMessage(PLMessage.PL0001);
               MSDAApplicationException e2 = new MSDAApplicationException(pm);
               DisplayUserMessage.Show(e2);
            }

            // Components for open windows are created whether or not a layout was loaded.
            m_applicationEngine.IPLMgrUtilities.CreateComponentsForOpenWindows(true);
         }
         catch
         {
            throw;
         }
      }

      #endregion

      #region Other Methods ended up having to go in here because of circular references, arrgh.

      /// <summary>
      /// Applies the saved size and location, then the window state. A saved Minimized state
      /// becomes Maximized, so the application never starts minimized.
      /// </summary>
      internal void RestoreAppWindowSizeAndLocation()
      {
         try
         {
            this.Size = m_applicationEngine.PLState.ApplicationWindowSize;
            this.SetDesktopLocation(m_applicationEngine.PLState.ApplicationWindowLocation.X, m_applicationEngine.PLState.ApplicationWindowLocation.Y);
            if (m_applicationEngine.PLState.ApplicationWindowState == FormWindowState.Minimized)
            {
               this.WindowState = FormWindowState.Maximized;
            }
            else
            {
               this.WindowState = m_applicationEngine.PLState.ApplicationWindowState;
            }
         }
         catch
         {
            throw;
         }
      }

      /// <summary>
      /// Fills the toolbar combo boxes from saved state. Each tool key must match a ComboBoxTool in
      /// the named toolbar manager.
      /// </summary>
      private void LoadToolbarComboBoxes()
      {
         LoadCaliperComboBoxes(m_applicationEngine.PLState, tbMgrSpectrumWindow, "Caliper Measurement - Spectra");
         LoadCaliperComboBoxes(m_applicationEngine.PLState, tbMgrMsMsSpectrumWindow, "Caliper Measurement - MsMsSpectra");
         LoadPaneCount(m_applicationEngine.AppLogic, m_msMsSpectrumWrapper, tbMgrMsMsSpectrumWindow, "Pane Count - MsMsSpectra");
      }


      /// <summary>
      /// Rebuilds the combo's value list with two items in fixed order: DeltaMass at index 0 and
      /// Mass at index 1. Each item's Tag holds the enum value, which the change handler reads
      /// back. Any other saved mode leaves index at 0; for example, a saved Mass selects index 1.
      /// The handler is attached after SelectedIndex is set, so the initial selection does not
      /// trigger it.
      /// </summary>
      private void LoadCaliperComboBoxes(IPLState state, UltraToolbarsManager tbr, string toolkey)
      {
         ComboBoxTool cmbcaliper = tbr.Tools[toolkey] as ComboBoxTool;

         cmbcaliper.ValueList = new Infragistics.Win.ValueList();

         Infragistics.Win.ValueListItem item0 = new Infragistics.Win.ValueListItem();
         Infragistics.Win.ValueListItem item1 = new Infragistics.Win.ValueListItem();

         int index = 0;
         if (CaliperMeasureMode.DeltaMass == state.PSetPresentationLayer.SpectraPlotCaliperMeasureMode)
         {
            index = 0;
         }

         item0.DisplayText = BaseUtilities.GetEnumString(CaliperMeasureMode.DeltaMass, true);
         item0.DataValue = item0.DisplayText;
         item0.Tag = CaliperMeasureMode.DeltaMass;

         if (state.PSetPresentationLayer.SpectraPlotCaliperMeasureMode == CaliperMeasureMode.Mass)
         {
            index = 1;
         }

         item1.DisplayText = BaseUtilities.GetEnumString(CaliperMeasureMode.Mass, true);
         item1.DataValue = item1.DisplayText;
         item1.Tag = CaliperMeasureMode.Mass;

         cmbcaliper.ValueList.ValueListItems.Add(item0);
         cmbcaliper.ValueList.ValueListItems.Add(item1);
         cmbcaliper.SelectedIndex = index;
         cmbcaliper.ToolValueChanged += new ToolEventHandler(SpectraCaliperMeasureModeComboBox_Clicked);
      }

      /// <summary>
      /// Shows the saved SpecResultsPlots count in the combo. When the plot wrapper already exists,
      /// it is also applied to the plot as the maximum rows per page, narrowed to short. The
      /// handler is attached after the value is set, so this initial assignment does not fire it.
      /// </summary>
      private void LoadPaneCount(AppManager applogic, IUIWrapper wrapper, UltraToolbarsManager tbr, string toolkey)
      {
         ComboBoxTool cmbpanecount = tbr.Tools[toolkey] as ComboBoxTool;
         IPSetPaneCount pParams    = applogic[QualAppSettingsMethod.ParamKeyPaneCount] as IPSetPaneCount;

         cmbpanecount.Value = pParams.SpecResultsPlots;
         if (wrapper.Exists)
         {
            wrapper.IQualPlotControlBase.MaxNumRowsPerPage = (short)pParams.SpecResultsPlots;
         }

         cmbpanecount.ToolValueChanged += new ToolEventHandler(SpectraPaneCountComboBox_Clicked);
      }

      /// <summary>
      /// Parses the combo text as a short using the current number format. A parameter command is
      /// sent asynchronously only when the value differs from the stored count; for example, stored
      /// 4 and entered 6 sends the command, while entered 4 sends nothing.
      /// </summary>
      private void SpectraPaneCountComboBox_Clicked(object sender, ToolEventArgs e)
      {
         try
         {
            ComboBoxTool cmbpanecount = e.Tool as ComboBoxTool;
            PSetPaneCount pPaneCount  = m_applicationEngine.AppLogic[QualAppSettingsMethod.ParamKeyPaneCount] as PSetPaneCount;

            // Starts from the stored count so the comparison below has a baseline even before
            // parsing.
            short newPaneCount = (short)pPaneCount.SpecResultsPlots;

            try
            {
               newPaneCount = short.Parse(cmbpanecount.Value.ToString(), System.Globalization.NumberFormatInfo.CurrentInfo);

               if (newPaneCount != (short)pPaneCount.SpecResultsPlots)
               {
                  pPaneCount.SpecResultsPlots = newPaneCount;
                  CmdSetParameters cmd = new CmdSetParameters(m_applicationEngine.AppLogic, new IParameterSet[] { pPaneCount });
                  cmd.Description      = m_applicationEngine.IPLMgrUtilities.FormatDescription_CmdSetParams(pPaneCount);
                  m_applicationEngine.SendAsyncToAppLayer(cmd, true);
               }
            }
            catch (Exception )
            {
               // On a parse failure, such as non-numeric text or a value beyond the short range
               // like 40000, the combo is reset to the stored count. The handler is detached
               // during the reset so the reset value does not re-enter this method.
               cmbpanecount.ToolValueChanged -= new ToolEventHandler(SpectraPaneCountComboBox_Clicked);
               cmbpanecount.Value = pPaneCount.SpecResultsPlots.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
               cmbpanecount.ToolValueChanged += new ToolEventHandler(SpectraPaneCountComboBox_Clicked);
            }
         }
         catch (Exception)
         {
            throw;
         }
      }

      /// <summary>
      /// Reads the mode from the Tag of the selected item and applies it both to the spectrum
      /// plot's annotations and to the presentation-layer state, which is saved on close.
      /// </summary>
      private void SpectraCaliperMeasureModeComboBox_Clicked(object sender, ToolEventArgs e)
      {
         ComboBoxTool cmbcaliper = e.Tool as ComboBoxTool;

         try
         {
            CaliperMeasureMode caliper = (CaliperMeasureMode)cmbcaliper.ValueList.ValueListItems[cmbcaliper.SelectedIndex].Tag;
            m_SpectrumWrapper.IUIPlotAnnotations.PlotCaliperMeasureMode = caliper;
            m_applicationEngine.PLState.PSetPresentationLayer.SpectraPlotCaliperMeasureMode = caliper;
         }
         catch (Exception)
         {
            // If the mode cannot be read or applied, for example when no item is selected, the
            // combo text is reset to the display string of the saved mode, with the handler
            // detached so the reset does not re-enter.
            cmbcaliper.ToolValueChanged -= new ToolEventHandler(SpectraCaliperMeasureModeComboBox_Clicked);
            cmbcaliper.Value = BaseUtilities.GetEnumString(m_applicationEngine.PLState.PSetPresentationLayer.SpectraPlotCaliperMeasureMode, true);
            cmbcaliper.ToolValueChanged += new ToolEventHandler(SpectraCaliperMeasureModeComboBox_Clicked);
         }
      }

      /// <summary>
      /// Collects all presentation-layer settings into PSetPresentationLayer and sends it
      /// synchronously to the app layer. Every error is shown to the user rather than thrown, so a
      /// failure here does not escape into FormClosing.
      /// </summary>
      private void SavePresentationLayersAppSettings()
      {
         try
         {
            SaveCurrentMethodSettingNode();

            // wrap this save in case we're looking at a vendor file that doesn't have an entry for the current specrow 
            // otherwise exception prevents program from closing and this last information gets lost
            try
            {
               m_applicationEngine.PLState.NavigationMode_Saved = m_applicationEngine.PLState.NavigationMode;
               m_applicationEngine.PLState.TreeviewOrganization_Saved = m_applicationEngine.PLState.TreeviewOrganization;
               m_applicationEngine.PLState.ColorMode_Saved = m_applicationEngine.PLState.ColorMode;
            }
            catch (Exception  e)
            {
               DisplayUserMessage.Show(e);
            }

            //save the dock window state before closing
            SaveQualWindowLayoutSettings();

            // The window state is always stored, but location and size are read directly only in
            // the Normal state.
            m_applicationEngine.PLState.ApplicationWindowState = this.WindowState;
            if (this.WindowState == FormWindowState.Normal)
            {
               m_applicationEngine.PLState.ApplicationWindowLocation = this.Location;
               m_applicationEngine.PLState.ApplicationWindowSize = this.Size;
            }
            else
            {
               // can't obtain the location/size from the form while it is in the maximized or minimized state, so use this alternative
               m_applicationEngine.PLState.ApplicationWindowLocation = this.RestoreBounds.Location;
               m_applicationEngine.PLState.ApplicationWindowSize = this.RestoreBounds.Size;
            }

            // The current chromatogram and spectrum type selections are stored so they can be
            // restored on the next start.
            m_applicationEngine.PLState.PSetPresentationLayer.ChromatogramType = GetSelectedChromType();
            m_applicationEngine.PLState.PSetPresentationLayer.SpectrumType = GetSelectedSpecType();

            // Each saver stores the first checked mouse tool of its toolbar; if none is checked,
            // the previously stored tool is kept.
            SaveChromMouseTool();
            SaveSpectraMouseTool();
            SaveMsMsSpectraraMouseTool();

            // now send the command to ask the app layer to set the parameter on our behalf
            CmdSetParameters cmd = new CmdSetParameters(m_applicationEngine.AppLogic, new IParameterSet[] { this.m_applicationEngine.PLState.PSetPresentationLayer });
            cmd.Description = this.m_applicationEngine.IPLMgrUtilities.FormatDescription_CmdSetParams(this.m_applicationEngine.PLState.PSetPresentationLayer);
            // Sent synchronously so the settings reach the app layer before FormClosing goes on to
            // send the exit command.
            m_applicationEngine.SendSynchronouslyToAppLayer(cmd, true);
         }
         catch (Exception e)
         {
            DisplayUserMessage.Show(e);
         }
      }

      /// <summary>
      /// Chromatogram mouse tool: only Range Select and Annotation are checked here, in that order.
      /// </summary>
      private void SaveChromMouseTool()
      {
         StateButtonTool stateButtonTool;
         UltraToolbarsManager tbMgr = tbMgrChromatogramWindow;
         stateButtonTool = tbMgr.Tools["Range Select Mouse Tool - Chrom"]   as StateButtonTool; if (true == stateButtonTool.Checked) { m_applicationEngine.PLState.PSetPresentationLayer.ChromMouseTool = MouseTool.RangeSelect; return; }
         stateButtonTool = tbMgr.Tools["Annotation Mouse Tool - Chrom"]      as StateButtonTool; if (true == stateButtonTool.Checked) { m_applicationEngine.PLState.PSetPresentationLayer.ChromMouseTool = MouseTool.Annotation;  return; }
      }

      /// <summary>
      /// Spectrum mouse tool: checks Range Select, Annotation and Delta Mass Caliper in that order
      /// and stores the first one that is checked.
      /// </summary>
      private void SaveSpectraMouseTool()
      {
         StateButtonTool stateButtonTool;
         UltraToolbarsManager tbMgr = tbMgrSpectrumWindow;
         stateButtonTool = tbMgr.Tools["Range Select Mouse Tool - Spectra"]               as StateButtonTool; if (true == stateButtonTool.Checked) { m_applicationEngine.PLState.PSetPresentationLayer.SpectraMouseTool = MouseTool.RangeSelect; return;  }
         stateButtonTool = tbMgr.Tools["Annotation Mouse Tool - Spectra"]                 as StateButtonTool; if (true == stateButtonTool.Checked) { m_applicationEngine.PLState.PSetPresentationLayer.SpectraMouseTool = MouseTool.Annotation; return; }
         stateButtonTool = tbMgr.Tools["Delta Mass Caliper Mouse Tool - Spectra"]         as StateButtonTool; if (true == stateButtonTool.Checked) { m_applicationEngine.PLState.PSetPresentationLayer.SpectraMouseTool = MouseTool.PlotCaliper; }
      }

      /// <summary>
      /// MS/MS spectrum mouse tool: same order and rule as the spectrum version, using the
      /// MsMsSpectra tool keys.
      /// </summary>
      private void SaveMsMsSpectraraMouseTool()
      {
         StateButtonTool stateButtonTool;
         UltraToolbarsManager tbMgr = tbMgrMsMsSpectrumWindow;
         stateButtonTool = tbMgr.Tools["Range Select Mouse Tool - MsMsSpectra"]            as StateButtonTool; if (true == stateButtonTool.Checked) { m_applicationEngine.PLState.PSetPresentationLayer.MsMsSpectraMouseTool = MouseTool.RangeSelect; return; }
         stateButtonTool = tbMgr.Tools["Annotation Mouse Tool - MsMsSpectra"]              as StateButtonTool; if (true == stateButtonTool.Checked) { m_applicationEngine.PLState.PSetPresentationLayer.MsMsSpectraMouseTool = MouseTool.Annotation; return; }
         stateButtonTool = tbMgr.Tools["Delta Mass Caliper Mouse Tool - MsMsSpectra"]      as StateButtonTool; if (true == stateButtonTool.Checked) { m_applicationEngine.PLState.PSetPresentationLayer.MsMsSpectraMouseTool = MouseTool.PlotCaliper; }
      }

      /// <summary>
      /// Writes the dock layout as an XML string into the same QualWindowLayout parameter set that
      /// LoadQualWindowLayoutSettings reads. Each step has its own try, so a failure in one step is
      /// shown to the user and the remaining steps still run.
      /// </summary>
      private void SaveQualWindowLayoutSettings()
      {
         try
         {
            IPSetQualWindowLayout psetQualWindowLayout = m_applicationEngine.PLState.PSetPresentationLayer.QualWindowLayout;
            MemoryStream layoutStream = null;

            try
            {
               // The layout is serialized into a fresh in-memory stream, and the stream's contents
               // replace WindowLayout.
               layoutStream = new MemoryStream();
               this.ultraDockManager1.SaveAsXML(layoutStream);
               psetQualWindowLayout.WindowLayout = CoreUtils.StreamToString(layoutStream);
            }
            catch (Exception e)
            {
               DisplayUserMessage.Show(e);
            }

            try
            {
               // Tool Tags are cleared before the UI component properties are saved.
               for (int i = 0; i < this.UltraToolbarsManager.Tools.Count; i++)
               {
                  tbMgrMainWindow.Tools[i].Tag = null;
               }
            }
            catch (Exception e)
            {
               DisplayUserMessage.Show(e);
            }

            // Saves the properties of every UI component through the engine utilities after the
            // dock layout has been captured.
            m_applicationEngine.IPLMgrUtilities.SavePropertiesForAllUIComponents();
         }
         catch (Exception e)
         {
            DisplayUserMessage.Show(e);
         }
      }
      #endregion

      /// <summary>
      /// Disposes the designer components container only when called with disposing true; the base
      /// Form disposal always runs.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
   }
}
