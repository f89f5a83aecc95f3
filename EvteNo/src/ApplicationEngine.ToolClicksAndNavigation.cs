/*
 * Routes toolbar and menu clicks from the main, chromatogram and spectrum windows to the matching
 * actions, and steps through the list of sample files given on the command line. Each ToolClick
 * handler switches on the tool's Key string, so a key must match its case label exactly, and a key
 * with no case ends in a message box. Table context-menu commands recover their target window from
 * the tag on the owning popup menu and look it up with FindWrapper. File navigation closes the
 * current data, asks m_commandLineArgs for the neighbouring file and opens it. It then refreshes
 * the Previous/Next tools, their tooltips and the window caption from that object's current index.
 */
#define TRACE

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class ApplicationEngine
    {
        /// <summary>
        /// Handles main window menu items and toolbar.
        /// </summary>
        internal void MainWindow_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Only the tool's Key string decides the action; the tool's caption plays no part in
            // the switch.
            Infragistics.Win.UltraWinToolbars.ToolBase toolBase = e.Tool;
            switch (toolBase.Key)
            {
                case "Exit":
                    // Exiting only closes the main window; this handler closes no document itself.
                    m_mainWindow.Close();
                    break;
                case "Copy to Clipboard":
                    this.CopyToClipboardMenuItem_Click(sender, e);
                    break;
                // Each "State" case reads the state button's Checked value: checked shows the pane
                // through its Show method, unchecked closes that pane's wrapper through
                // MenuItem_Close. The seven pane cases differ only in which Show method and which
                // wrapper they use.
                case "Chromatogram Results State":
                    {
                        // The cast assumes the tool registered under this key is a
                        // StateButtonTool.
                        Infragistics.Win.UltraWinToolbars.StateButtonTool ssbTool = toolBase as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                        bool showSet = ssbTool.Checked;
                        if (showSet == true)
                        {
                            this.ChromatogramMenuItem_Show(true, true, true, false);
                        }
                        else
                        {
                            // Every pane case in this switch passes the same flag pair (true,
                            // false) to MenuItem_Close.
                            this.MenuItem_Close(true, false, m_mainWindow.ChromatogramWrapper);
                        }
                    }
                    break;
                case "Spectrum Results State":
                    {
                        Infragistics.Win.UltraWinToolbars.StateButtonTool ssbTool = toolBase as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                        bool showSet = ssbTool.Checked;
                        if (showSet == true)
                        {
                            this.SpectrumMenuItem_Show(true, true, true, false);
                        }
                        else
                        {
                            this.MenuItem_Close(true, false, m_mainWindow.SpectrumWrapper);
                        }
                    }
                    break;
                case "Compound List State":
                    {
                        Infragistics.Win.UltraWinToolbars.StateButtonTool ssbTool = toolBase as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                        bool showSet = ssbTool.Checked;
                        if (showSet == true)
                        {
                            this.CompoundListMenuItem_Show(true, true, true, false);
                        }
                        else
                        {
                            this.MenuItem_Close(true, false, m_mainWindow.CompoundTableWrapper);
                        }
                    }
                    break;
                case "Sequence Viewer State":
                    {
                        Infragistics.Win.UltraWinToolbars.StateButtonTool ssbTool = toolBase as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                        bool showSet = ssbTool.Checked;
                        if (showSet == true)
                        {
                            this.SequenceViewerMenuItem_Show(true, true, true, false);
                        }
                        else
                        {
                            this.MenuItem_Close(true, false, m_mainWindow.SequenceViewerWrapper);
                        }
                    }
                    break;
                case "Ms Ms Spectrum Results State":
                    {
                        Infragistics.Win.UltraWinToolbars.StateButtonTool ssbTool = toolBase as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                        bool showSet = ssbTool.Checked;
                        if (showSet == true)
                        {
                            this.MsMsSpectrumMenuItem_Show(true, true, true, false);
                        }
                        else
                        {
                            this.MenuItem_Close(true, false, m_mainWindow.MSMSSpectrumWrapper);
                        }
                    }
                    break;
                case "Spectrum Peak List One State":
                    {
                        Infragistics.Win.UltraWinToolbars.StateButtonTool ssbTool = toolBase as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                        bool showSet = ssbTool.Checked;
                        if (showSet == true)
                        {
                            this.SpectrumPeakListOneMenuItem_Show(true, true, true, false);
                        }
                        else
                        {
                            this.MenuItem_Close(true, false, m_mainWindow.PeakListOneTableWrapper);
                        }
                    }
                    break;
                case "Spectrum Peak List Two State":
                    {
                        Infragistics.Win.UltraWinToolbars.StateButtonTool ssbTool = toolBase as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                        bool showSet = ssbTool.Checked;
                        if (showSet == true)
                        {
                            this.SpectrumPeakListTwoMenuItem_Show(true, true, true, false);
                        }
                        else
                        {
                            this.MenuItem_Close(true, false, m_mainWindow.PeakListTwoTableWrapper);
                        }
                    }
                    break;
                // The About box reuses the splash screen with its button shown and displays it
                // modally, so the main window waits until it is dismissed.
                case "About":
                    {
                        DASplashScreen dasplashScreen = ApplicationEngine.ShowSplashScreen(true, true);
                        dasplashScreen.ShowDialog();
                    }
                    break;
                case "Help Contents":
                    HelpContentsMenuItem_Click(sender, e); 
                    break;
                case "Help Index":
                    HelpIndexMenuItem_Click(sender, e); 
                    break;
                case "Help Search":
                    HelpSearchMenuItem_Click(sender, e);
                    break;
                case "Dump Memory Log":
                    DumpMemoryTraceMenuItem_Clicked(sender, e);
                    break;
                // Both navigation keys share one handler, and the key itself is passed on so
                // NextSampleFile can tell which direction to move.
                case "FilePrevious":
                case "FileNext":
                    this.NextSampleFile(toolBase.Key);
                    break;
                case "Add Image Annotation":
                    AddAnnotationMenuItem_Clicked(sender, e,
                        AnnotationCategory.Image);
                    break;
                case "Add Text Annotation":
                    AddAnnotationMenuItem_Clicked(sender, e,
                        AnnotationCategory.Text);
                    break;
                // Annotation and caliper commands from the main menu share handlers; these
                // overloads take no wrapper, unlike the per-window calls in the chromatogram and
                // spectrum handlers.
                case "Select All Annotations":
                case "Select All Calipers":
                    this.SelectAllAnnotationMenuItem_Clicked(sender, e);
                    break;
                case "Delete Selected Annotation":
                case "Delete Selected Caliper":
                    this.DeleteAnnotationMenuItem_Clicked(sender, e);
                    break;
                case "Delete All Annotations":
                case "Delete All Calipers":
                    this.DeleteAllAnnotationMenuItem_Clicked(sender, e);
                    break;
                case "Annotation Properties":
                case "Caliper Properties":
                    this.AnnotationPropertiesMenuItem_Clicked(sender, e);
                    break;
                // Both table context-menu commands find their table window through the tag of the
                // owning popup menu.
                case "Add/Remove Columns":
                    this.AddRemoveColumnsMenuItems_Click(sender, e);
                    break;
                case "Remove All Filters":
                    this.RemoveAllFiltersMenuItems_Click(sender, e);
                    break;
                // A key with no case shows its own name in a message box captioned with the main
                // window title, so a tool that is not wired up is visible at once instead of doing
                // nothing.
                default:
                    MessageBox.Show(toolBase.Key.ToString(), m_mainWindow.Text);
                    break;
            }
        }

        /// <summary>
        /// Remove all the UI filters in the table display
        /// </summary>
        private void RemoveAllFiltersMenuItems_Click(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // get the tool, guaranteed to be there
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool = e.Tool as Infragistics.Win.UltraWinToolbars.ButtonTool;
            // Only a click from a menu has the owning popup menu whose tag names the table; a
            // click that does not come from a menu fails this test and does nothing.
            if ((buttonTool != null) &&
                (buttonTool.OwnerIsMenu == true))
            {
                // Get the owning context menu; don't get the menu itself because it might not be used in all contexts
                Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool = buttonTool.OwningMenu;
                // guaranteed to be there
                IUIMenuTag uiMenuOrButtonTag = popupMenuTool.SharedProps.Tag as IUIMenuTag;
                // The tag's component id selects the table window whose filters are cleared.
                QualAppUIComponents uiType = uiMenuOrButtonTag.QualAppUIComponents;
                // Get the window
                IUIWrapper uiWrapper = FindWrapper(uiType);
                // FindWrapper returns null when no wrapper has this id or the matching one does
                // not exist, and then the click is ignored.
                if (uiWrapper != null)
                {
                    // Clears the filters of the top level
                    uiWrapper.IUITableDisplay.ClearAllFilters(0);
                }
            }
        }

        /// <summary>
        /// Adds the selected columns back into the results.  Actually sets the column views, because the view
        /// is what controls hidden/visible columns.  However, after column 
        /// picking, all ResultAttributeDefinitions are in either the HiddenColumns or the VisibleColumns list.
        /// </summary>
        private void AddRemoveColumnsMenuItems_Click(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Both locals stay null unless the click came from a context menu whose tag carries
            // table event args; the guard below depends on that.
            UIDisplayTableContextMenuEventArgs resultTableEventArg = null;
            IUIWrapper resultWrapper = null;
            // get the tool, guaranteed to be there
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool = e.Tool as Infragistics.Win.UltraWinToolbars.ButtonTool;
            if ((buttonTool != null) &&
                (buttonTool.OwnerIsMenu == true))
            {
                // Get the owning context menu; don't get the menu itself because it might not be used in all contexts
                Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool = buttonTool.OwningMenu;
                // guaranteed to be there
                IUIMenuTag uiMenuOrButtonTag = popupMenuTool.SharedProps.Tag as IUIMenuTag;
                // The event args stored in the menu tag supply the column definitions, the current
                // hidden and visible lists, and the table level.
                UIDisplayContextMenuEventArgs uiDisplayContextMenuEventArgs = uiMenuOrButtonTag.UIDisplayContextMenuEventArgs;
                // Args that are not the table subtype become null here, which ends the method at
                // the guard.
                resultTableEventArg = uiDisplayContextMenuEventArgs as UIDisplayTableContextMenuEventArgs;
                // The same tag supplies the component id used to pick the window.
                QualAppUIComponents uiType = uiMenuOrButtonTag.QualAppUIComponents;
                // Get the window
                resultWrapper = FindWrapper(uiType);
            }


            // get out quietly if no result wrapper or no table event args
            if ((resultWrapper == null) ||
                ((resultTableEventArg == null)))
            {
                return;
            }

            // The dialog lists every ResultAttributeDefinition and is seeded with the table's
            // current hidden/visible split, so the user starts from what the table shows now.
            SelectCompoundColumnDialog selectCompoundColumns = new SelectCompoundColumnDialog(resultTableEventArg.ResultAttributeDefinitions);

            selectCompoundColumns.HiddenColumns = resultTableEventArg.HiddenColumns;
            selectCompoundColumns.VisibleColumns = resultTableEventArg.VisibleColumns;
            // The dialog is not associated with any window and should not be in the taskbar
            selectCompoundColumns.ShowInTaskbar = false;

            // Modal: the table is not changed until the dialog closes.
            DialogResult dialogResult = selectCompoundColumns.ShowDialog();

            // Cancel, or any result other than OK, leaves the columns as they were.
            if (dialogResult == DialogResult.OK)
            {
                // Both lists are applied at the level recorded in the context-menu args, showing
                // the visible columns first and then hiding the hidden ones.
                resultWrapper.IUITableDisplay.ShowColumns(resultTableEventArg.Level, selectCompoundColumns.VisibleColumns);
                resultWrapper.IUITableDisplay.HideColumns(resultTableEventArg.Level, selectCompoundColumns.HiddenColumns);
            }
        }

        /// <summary>
        /// Finds the specified wrapper and returns it if it exists.
        /// </summary>
        private IUIWrapper FindWrapper(QualAppUIComponents qualAppUIComponents)
        {
            // Searches the wrappers held by m_PLMgrUtilities for the one whose Id equals the
            // requested component.
            IUIWrapper foundWrapper = null;
            foreach (IUIWrapper wrapper in m_PLMgrUtilities.IUIWrappers.Values)
            {
                if (qualAppUIComponents == wrapper.Id)
                {
                    // The loop stops at the first Id match either way, so a matching wrapper whose
                    // Exists is not true yields null; no later wrapper is checked. For example, a
                    // request for the compound table returns its wrapper while Exists is true, and
                    // null otherwise.
                    if (wrapper.Exists != true)
                    {
                        break;
                    }
                    foundWrapper = wrapper;
                    break;
                } 
            }
            // Null means either no wrapper with this Id or one whose Exists is not true.
            return foundWrapper;
        }

        /// <summary>
        /// Return a splash screen object.
        /// </summary>
        /// <returns>Splash screen object.</returns>
        static internal DASplashScreen ShowSplashScreen(bool showButton,
            bool showFileVersion)
        {
            // The same showButton value fills both flag arguments of the constructor.
            DASplashScreen dasplashScreen =
                new DASplashScreen(typeof(MainFormP1),
                showButton,
                showButton);

            // The image path is built at run time from the executable's directory, so the image
            // file has to be where the resource path points relative to that folder.
            string exePath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);

            // Resources.SplashScreenPath is used as a format string with the directory as its
            // argument, and the Bitmap constructor reads the file at once.
            Bitmap bitmap =
                new Bitmap(
                String.Format(System.Globalization.CultureInfo.CurrentUICulture,
                    Resources.SplashScreenPath,
                    exePath));

            dasplashScreen.BackgroundImage = bitmap;
            // Sizing the form to the bitmap makes the image fill it exactly.
            dasplashScreen.Size = bitmap.Size;
            dasplashScreen.ShowInTaskbar = false;

            // The caller chooses how to show the returned form; the About case shows it modally.
            return dasplashScreen;
        }

        /// <summary>
        /// Open next/previous sample file from sample-file-list-file.
        /// </summary>
        /// <param name="toolKey">Tool key.</param>
        private void NextSampleFile(string toolKey)
        {
            // Starts empty, so a key that matches neither direction opens nothing.
            string nextSampleFile = string.Empty;
            string filePrevious = "FilePrevious";
            string fileNext = "FileNext";

            // The finally block refreshes the navigation tools even when closing or opening
            // throws, so their enabled state and tooltips follow whatever index m_commandLineArgs
            // holds afterwards.
            try
            {
                // close documents
                this.CloseCurrentDataFile();

                // The current file is closed before the move, so the old data is gone even if no
                // new file is opened.
                if (toolKey.Equals(filePrevious))
                {
                    // The returned name is the file to open; an empty or null result leaves no
                    // file open.
                    nextSampleFile = m_commandLineArgs.MoveToPreviousSampleFile();

                }
                else if (toolKey.Equals(fileNext))
                {
                    nextSampleFile = m_commandLineArgs.MoveToNextSampleFile();
                }

                // Open documents
                if (!string.IsNullOrEmpty(nextSampleFile))
                {
                    // Opening happens only after a non-empty name has come back from the move.
                    this.OpenSampleFile(nextSampleFile);
                }
            }
            finally
            {
                // Turn on/off "File Previous" and "File Next" tools
                this.EnableDisableSampleFileNavigationTools();
            }
        }

        /// <summary>
        /// Enable-disable "File Previous" and "File Next" tools.
        /// </summary>
        internal void EnableDisableSampleFileNavigationTools()
        {
            // These keys must match the navigation cases in MainWindow_ToolClick.
            string filePrevious = "FilePrevious";
            string fileNext = "FileNext";
            string toolTipPrevious = "Previous sample: ";
            string toolTipNext = "Next sample: ";

            // Both tools are enabled first and then disabled at the ends of the list, so a
            // single-file list, which is both first and last, disables both.
            m_mainWindow.tbMgrMainWindow.Tools[filePrevious].SharedProps.Enabled = true;
            m_mainWindow.tbMgrMainWindow.Tools[fileNext].SharedProps.Enabled = true;

            if (m_commandLineArgs.IsFirstSampleFile)
            {
                m_mainWindow.tbMgrMainWindow.Tools[filePrevious].SharedProps.Enabled = false;
            }

            if (m_commandLineArgs.IsLastSampleFile)
            {
                m_mainWindow.tbMgrMainWindow.Tools[fileNext].SharedProps.Enabled = false;
            }

            // Tooltips name the neighbours of the current index: with index 2 they name entries 1
            // and 3. At either end the index passed lies one outside the list, and the text is
            // whatever GetSampleFileName returns for it, while that tool is disabled.
            toolTipPrevious += m_commandLineArgs.GetSampleFileName(m_commandLineArgs.CurrentSampleFileIndex - 1);
            toolTipNext += m_commandLineArgs.GetSampleFileName(m_commandLineArgs.CurrentSampleFileIndex + 1);

            m_mainWindow.tbMgrMainWindow.Tools[filePrevious].SharedProps.ToolTipText = toolTipPrevious;
            m_mainWindow.tbMgrMainWindow.Tools[fileNext].SharedProps.ToolTipText = toolTipNext;

            // set main window caption
            SetMainWindowCaption();

        }

        /// <summary>
        /// Setting main window caption.
        /// </summary>
        internal void SetMainWindowCaption()
        {
            // The caption starts with the product name and the informational version, which is
            // empty when the assembly declares none.
            string title = "Agilent MassHunter Comparative Analysis " + this.GetAssemblyVersion();
            string baseFilePath = string.Empty;
            string controlFilePath = string.Empty;

            // build base file and control file paths
            baseFilePath = m_commandLineArgs.CurrentReferenceFile(m_appLogic);
            // The reference file comes from m_appLogic, and the compared file is the sample at the
            // current index.
            controlFilePath = m_commandLineArgs.GetSampleFileName(m_commandLineArgs.CurrentSampleFileIndex);

            // Only the file names appear in the caption, not their folders.
            baseFilePath = Path.GetFileName(baseFilePath);
            controlFilePath = Path.GetFileName(controlFilePath);

            // build caption
            if (!string.IsNullOrEmpty(baseFilePath) || !string.IsNullOrEmpty(controlFilePath))
            {
                title = title + " : " + baseFilePath + " vs. " + controlFilePath;
            }

            // Put on main window caption
            m_mainWindow.Text = title;
        }

        /// <summary>
        /// Returns assembly version.
        /// </summary>
        private string GetAssemblyVersion()
        {
            // Stays empty when the executing assembly has no
            // AssemblyInformationalVersionAttribute.
            string assemblyVersion = string.Empty;
            // Inherited attributes are not searched, and FirstOrDefault yields the first attribute
            // found, or null when there is none.
            System.Reflection.AssemblyInformationalVersionAttribute attribute =
                System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyInformationalVersionAttribute), false).FirstOrDefault()
                as AssemblyInformationalVersionAttribute;
            if (attribute != null)
            {
                assemblyVersion = attribute.InformationalVersion;
            }
            return assemblyVersion;
        }

        /// <summary>
        /// Handles chrom window menu items and toolbar.
        /// </summary>
        internal void ChromWindow_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Clicks are ignored while the chromatogram wrapper does not exist, so no case below
            // runs against a missing window.
            if (!m_mainWindow.ChromatogramWrapper.Exists)
            {
                return;
            }
            // An exception from any case is traced and reported to the user instead of propagating
            // out of the event handler.
            try
            {
                // Get the pressed button
                switch (e.Tool.Key)
                {
                // The three autoscale cases differ only in the PlotAutoscaleMode axis they pass.
                case "Autoscale X - Chrom":
                       UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e,
                           m_mainWindow.ChromatogramWrapper, PlotAutoscaleMode.X);
                    break;
                case "Autoscale Y - Chrom":
                       UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e,
                           m_mainWindow.ChromatogramWrapper, PlotAutoscaleMode.Y);
                    break;
                case "Autoscale X and Y - Chrom":
                       UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e,
                           m_mainWindow.ChromatogramWrapper, PlotAutoscaleMode.XY);
                    break;
                // Each display mode sets the ChromOverlaid/ChromMirror pair in the window layout
                // before applying the mode: Overlaid is (true, false), List (false, false), Mirror
                // (false, true). This key and the Mirror key contain an en dash, not a hyphen, and
                // must match the tool key character for character.
                case "Overlaid mode – Chrom":
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromOverlaid = true;
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromMirror = false;
                        UIMenuProcessingUtility.OverlaidModeButton_Clicked(m_mainWindow.ChromatogramWrapper, ComparePlotMode.Overlaid);
                    break;
                case "List mode - Chrom":
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromOverlaid = false;
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromMirror = false;
                        UIMenuProcessingUtility.OverlaidModeButton_Clicked(m_mainWindow.ChromatogramWrapper, ComparePlotMode.List);
                    break;
                case "Mirror mode – Chrom":
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromOverlaid = false;
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromMirror = true;
                        UIMenuProcessingUtility.OverlaidModeButton_Clicked(m_mainWindow.ChromatogramWrapper, ComparePlotMode.Mirror);
                    break;
                case "Unzoom - Chrom":
                       UIMenuProcessingUtility.UnzoomMenuItem_Click(m_mainWindow.ChromatogramWrapper);
                    break;
                case "Autoscale Box Zoom - Chrom":
                        // The toggle's Checked state is written to the layout first and then
                        // applied to the chromatogram plot.
                        bool zoomState = (e.Tool as Infragistics.Win.UltraWinToolbars.StateButtonTool).Checked;
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromAutoscaleBoxZoom = zoomState;
                       UIMenuProcessingUtility.AutoscaleBoxZoomMenuItem_Click(m_mainWindow.ChromatogramWrapper,
                           zoomState);
                    break;
                case "Linked Y-axis Mode - Chrom":
                        // Same pattern as box zoom: ChromLinkedYAxis is stored in the layout, then
                        // applied to the plot.
                        bool linked = (e.Tool as Infragistics.Win.UltraWinToolbars.StateButtonTool).Checked;
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromLinkedYAxis = linked;
                       UIMenuProcessingUtility.LinkedYAxisMenuItem_Click(m_mainWindow.ChromatogramWrapper,
                           linked);
                        break;
                    case "Print Visible Plots - Chrom":
                        // The print handler receives the key string, not a wrapper.
                        PrintWindowMenu_Click(e.Tool.Key);
                        break;
                    // Each mouse-tool case passes the clicked state button and the chosen
                    // MouseTool to MouseToolStateButton_Clicked with the chromatogram wrapper.
                    case "Annotation Mouse Tool - Chrom":
                       this.MouseToolStateButton_Clicked(sender, e,
                           m_mainWindow.ChromatogramWrapper, MouseTool.AnnotationTool);
                    break;
                case "Range Select Mouse Tool - Chrom":
                       this.MouseToolStateButton_Clicked(sender, e,
                           m_mainWindow.ChromatogramWrapper, MouseTool.RangeSelectTool);
                       break;
                    case "Peak Select Mouse Tool - Chrom":
                       this.MouseToolStateButton_Clicked(sender, e,
                           m_mainWindow.ChromatogramWrapper, MouseTool.PeakSelectTool);
                       break;
                    case "Select All Annotations - Chrom":
                        // These annotation commands use the overloads that take an explicit
                        // wrapper, so they act on the chromatogram window.
                        this.SelectAllAnnotationMenuItem_Clicked(sender, e, m_mainWindow.ChromatogramWrapper);
                        break;
                    case "Delete Selected Annotations - Chrom":
                        this.DeleteAnnotationMenuItem_Clicked(sender, e, m_mainWindow.ChromatogramWrapper);
                        break;
                    case "Delete All Annotations - Chrom":
                        this.DeleteAllAnnotationMenuItem_Clicked(sender, e, m_mainWindow.ChromatogramWrapper);
                        break;
                    case "Annotation Properties - Chrom":
                        this.AnnotationPropertiesMenuItem_Clicked(sender, e, m_mainWindow.ChromatogramWrapper);
                        break; 
                default:
                       // Unmatched keys report "not implemented" in a message box without a
                       // caption, unlike the main window's default case.
                       MessageBox.Show(e.Tool.Key + " not implemented");
                    break;
                }
            }
            catch (Exception ex)
            {
                // Trace calls are compiled in because TRACE is defined at the top of the file, and
                // this line writes only when traceSwitch enables error tracing.
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
        }

        /// <summary>
        /// Handles spectrum window menu items and toolbar.
        /// </summary>
        internal void SpectrumWindow_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Same guard as the chromatogram handler, checked against the spectrum wrapper.
            if (!m_mainWindow.SpectrumWrapper.Exists)
            {
                return;
            }
            try
            {
                // Get the pressed button
                switch (e.Tool.Key)
                {
                case "Autoscale X - Spectra":
                       UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e,
                           m_mainWindow.SpectrumWrapper, PlotAutoscaleMode.X);
                       break;
                case "Autoscale Y - Spectra":
                       UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e,
                           m_mainWindow.SpectrumWrapper, PlotAutoscaleMode.Y);
                    break;
                case "Autoscale X and Y - Spectra":
                       UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e,
                           m_mainWindow.SpectrumWrapper, PlotAutoscaleMode.XY);
                    break;
                case "Unzoom - Spectra":
                       UIMenuProcessingUtility.UnzoomMenuItem_Click(m_mainWindow.SpectrumWrapper);
                    break;
                // Spectra have only two modes, held in the single SpectraOverlaid flag, and pass
                // PaneMode rather than the ComparePlotMode used for chromatograms.
                case "Overlaid mode - Spectra":
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.SpectraOverlaid = true;
                        UIMenuProcessingUtility.OverlaidModeButton_Clicked(m_mainWindow.SpectrumWrapper, PaneMode.Overlaid);
                       break;
                case "List mode - Spectra":
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.SpectraOverlaid = false;
                        UIMenuProcessingUtility.OverlaidModeButton_Clicked(m_mainWindow.SpectrumWrapper, PaneMode.List);
                       break;
                case "Autoscale Box Zoom - Spectra":
                       // As in the chromatogram handler, the Checked state is stored in
                       // SpectraAutoscaleBoxZoom before it is applied.
                       Infragistics.Win.UltraWinToolbars.StateButtonTool ssbToolABZ =
                           e.Tool as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                        bool zoomState = ssbToolABZ.Checked;
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.SpectraAutoscaleBoxZoom = zoomState;
                        UIMenuProcessingUtility.AutoscaleBoxZoomMenuItem_Click(m_mainWindow.SpectrumWrapper, zoomState);
                    break;
                case "Linked Y-axis Mode - Spectra":
                        // SpectraLinkedYAxis is stored in the layout and then applied to the
                        // spectrum plot.
                        bool linked = (e.Tool as Infragistics.Win.UltraWinToolbars.StateButtonTool).Checked;
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.SpectraLinkedYAxis = linked;
                        UIMenuProcessingUtility.LinkedYAxisMenuItem_Click(m_mainWindow.SpectrumWrapper, linked);
                    break;
                case "Print Visible Plots - Spectra":
                        PrintWindowMenu_Click(e.Tool.Key);
                    break;
                case "Range Select Mouse Tool - Spectra":
                        this.MouseToolStateButton_Clicked(sender, e,
                           m_mainWindow.SpectrumWrapper, MouseTool.RangeSelectTool);
                        break;
                case "Annotation Mouse Tool - Spectra":
                        this.MouseToolStateButton_Clicked(sender, e,
                           m_mainWindow.SpectrumWrapper, MouseTool.AnnotationTool);
                        break;
                // The delta-mass caliper mouse tool is offered only in the spectrum handler.
                case "Delta Mass Caliper Mouse Tool - Spectra":
                        this.MouseToolStateButton_Clicked(sender, e,
                           m_mainWindow.SpectrumWrapper, MouseTool.DeltaMassCaliperTool);
                        break;                    
                case "Select All Annotations - Spectra":
                        this.SelectAllAnnotationMenuItem_Clicked(sender, e, m_mainWindow.SpectrumWrapper);
                    break;
                // Caliper commands reuse the annotation handlers with the spectrum wrapper, so
                // selecting, deleting and editing calipers follow the same path as annotations.
                case "Select All Calipers - Spectra":
                        this.SelectAllAnnotationMenuItem_Clicked(sender, e, m_mainWindow.SpectrumWrapper);
                    break;
                case "Delete Selected Annotations - Spectra":
                        this.DeleteAnnotationMenuItem_Clicked(sender, e, m_mainWindow.SpectrumWrapper);
                    break;
                case "Delete Selected Calipers - Spectra":
                        this.DeleteAnnotationMenuItem_Clicked(sender, e, m_mainWindow.SpectrumWrapper);
                    break;
                case "Delete All Annotations - Spectra":
                        this.DeleteAllAnnotationMenuItem_Clicked(sender, e, m_mainWindow.SpectrumWrapper);
                    break;
                case "Delete All Calipers - Spectra":
                        this.DeleteAllAnnotationMenuItem_Clicked(sender, e, m_mainWindow.SpectrumWrapper);
                        break;
                    case "Annotation Properties - Spectra":
                        this.AnnotationPropertiesMenuItem_Clicked(sender, e, m_mainWindow.SpectrumWrapper);
                        break;
                    case "Caliper Properties - Spectra":
                        this.AnnotationPropertiesMenuItem_Clicked(sender, e, m_mainWindow.SpectrumWrapper);
                        break;
                default:
                    MessageBox.Show(e.Tool.Key + " not implemented");
                    break;
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and shown the same way as in the chromatogram handler.
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
        }
    }
}
