/*
 * Builds the context menus of the qualitative analysis form for the mass calculator table, the
 * structure viewer, the chromatogram plot, the navigation tree and the settings editor. Each
 * handler fetches a shared PopupMenuTool from ultraToolbarsManager1 by key and sets which tools
 * are enabled, mostly through m_PLState and from whether the display holds data. It then returns
 * the popup, or null, for the caller to show. Several handlers store the triggering event args, a
 * range collection or the owning component id in the IUIMenuTag on a tool's SharedProps.Tag, so
 * the later click handling can tell which display and column or range was meant. These tags live
 * on shared tools, so each opening overwrites what the previous one stored. Any exception is
 * traced under traceSwitch and rethrown.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Drawing.Imaging;


    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinStatusBar;
    using Infragistics.Win.UltraWinToolbars;

    using Agilent.MassSpectrometry.DataAnalysis;
    using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
    using Agilent.MassSpectrometry.DataAnalysis.Plotting;
    using Agilent.MassSpectrometry.DataAnalysis.Presentation;
    using Agilent.MassSpectrometry.DataAnalysis.Search;
    using Agilent.MassSpectrometry.DataAnalysis.FileSelection;
    using Agilent.MassSpectrometry.DataAnalysis.Annotation;

    using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;

    internal partial class QualForm : System.Windows.Forms.Form
    {
		#region Context Menus

        /// <summary>
        /// Picks the header popup when the table header was right-clicked and the
        /// MSActualsPopupMenuTool for any other location, then enables its items for the mass
        /// calculator display.
        /// </summary>
        private PopupMenuTool MassCalculatorMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool ultrasMCPopup;
                // Computed once and used to gate nearly every item below, so an empty table gets a
                // menu with most actions disabled.
                bool dataExists = this.m_PLState.HasData(m_massCalculatorWrapper.IUIToolDisplay);

                if (e.Location == ContextMenuLocation.Header)
                {
                    // The header popup is shared, so the mass calculator's component id is written
                    // into its tag on every opening to mark which display the commands act on.
                    ultrasMCPopup = ultraToolbarsManager1.Tools["IntegrationListHeaderPopupMenu"] as PopupMenuTool;
                    (ultrasMCPopup.SharedProps.Tag as IUIMenuTag).QualAppUIComponents = m_massCalculatorWrapper.Id;

                    // Enabled only with data, and its check mark mirrors the table's current
                    // AutoFitHeaders setting, so the menu shows the live state.
                    ultrasMCPopup.Tools["Auto Fit Columns"].SharedProps.Enabled = dataExists;
                    SetCheckOn_MenuStateButton(ultrasMCPopup, "Auto Fit Columns", m_massCalculatorWrapper.IUITableDisplay.AutoFitHeaders);

                    ultrasMCPopup.Tools["Auto Size All Columns"].SharedProps.Enabled = dataExists;
                    SetCheckOn_MenuStateButton(ultrasMCPopup, "Auto Size All Columns", m_massCalculatorWrapper.IUITableDisplay.AutoSizeColumns);


                    ButtonTool button = null;

                    // Each sort and column button gets the current event args in its tag, which
                    // carry the indicated and visible columns the click handling will need.
                    button = ultraToolbarsManager1.Tools["Restore Sort Order"] as ButtonTool;
                    (button.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = e;
                    button.SharedProps.Enabled = dataExists;

                    button = ultraToolbarsManager1.Tools["Sort Ascending"] as ButtonTool;
                    (button.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = e;
                    button.SharedProps.Enabled = dataExists;

                    button = ultraToolbarsManager1.Tools["Sort Descending"] as ButtonTool;
                    (button.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = e;
                    button.SharedProps.Enabled = dataExists;

                    button = ultraToolbarsManager1.Tools["Remove Column"] as ButtonTool;
                    (button.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = e;
                    // Needs more than one visible column, so the last visible column cannot be
                    // removed: with VisibleColumns.Length of 1 the item is disabled.
                    button.SharedProps.Enabled = dataExists && e.VisibleColumns.Length > 1;
                    // The data flag and the column under the mouse are handed on for the
                    // copy-column items.
                    this.SetMenuTag_CopyColumnToClipboard(dataExists, e.IndicatedColumn);

                    button = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
                    (button.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = e;
                    button.SharedProps.Enabled = dataExists;

                    // The wrapper's ToString result is passed as the context string and is
                    // appended to each generated tool key, so hidden columns of different displays
                    // get distinct keys.
                    PopupMenuTool addcols = ultraToolbarsManager1.Tools["Add Integration Columns"] as PopupMenuTool;
                    (addcols.SharedProps.Tag as IUIMenuTag).QualAppUIComponents = m_massCalculatorWrapper.Id;
                    this.AddHeadersToContextMenu(addcols, e, ((IUIWrapper)m_massCalculatorWrapper).ToString());
                    // AddHeadersToContextMenu leaves the submenu empty when no columns are hidden,
                    // so a count of zero disables this entry.
                    ultrasMCPopup.Tools["Add Integration Columns"].SharedProps.Enabled = addcols.Tools.Count > 0;
                    
                    button = ultraToolbarsManager1.Tools["Add All Columns"] as ButtonTool;
                    (button.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = e;
                    // Uses the same hidden-column count as the submenu, so "Add All Columns" is
                    // offered only when there is something to add.
                    button.SharedProps.Enabled = addcols.Tools.Count > 0;

                    // The copy-column popup also gets the event args in its tag, so its items can
                    // see which column was indicated.
                    PopupMenuTool copyTitle = ultraToolbarsManager1.Tools["Copy Column to Clipboard PopupMenu"] as PopupMenuTool;
                    (copyTitle.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = e;
                    copyTitle.SharedProps.Enabled = dataExists;

                    // The three generic items share the same data-only rule in the header menu and
                    // in the body menu below.
                    this.m_PLState.EnableGenericMenuItem(ultrasMCPopup.Tools["Copy to Clipboard"], dataExists);
                    this.m_PLState.EnableGenericMenuItem(ultrasMCPopup.Tools["Print All Rows"], dataExists);
                    this.m_PLState.EnableGenericMenuItem(ultrasMCPopup.Tools["Export Window"], dataExists);
                }
                else    
                {
                    // Any location other than the header, such as a row or an empty area, falls
                    // through to this popup.
                    ultrasMCPopup = ultraToolbarsManager1.Tools["MSActualsPopupMenuTool"] as PopupMenuTool;
                    (ultrasMCPopup.SharedProps.Tag as IUIMenuTag).QualAppUIComponents = m_massCalculatorWrapper.Id;

                    ButtonTool addremovebutton = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
                    (addremovebutton.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = e;
                    // Requires data and at least one known column, hidden or visible; for example
                    // 0 hidden and 0 visible columns disables it even when data exists.
                    addremovebutton.SharedProps.Enabled = dataExists &&
                        e.HiddenColumns.Length + e.VisibleColumns.Length > 0;
                    this.m_PLState.EnableGenericMenuItem(ultrasMCPopup.Tools["Copy to Clipboard"], dataExists);
                    this.m_PLState.EnableGenericMenuItem(ultrasMCPopup.Tools["Print All Rows"], dataExists);
                    this.m_PLState.EnableGenericMenuItem(ultrasMCPopup.Tools["Export Window"], dataExists);
                }
                return ultrasMCPopup;
            }
            catch (Exception exception)
            {	
                // The bare throw keeps the original stack trace for the caller after the message
                // is traced.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns a popup only for a right-click on the structure viewer content; every other
        /// location yields null.
        /// </summary>
        private PopupMenuTool StructureViewerMenu_Opened(UIDisplayContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool ultraspopup = null;
                bool dataExists = this.m_PLState.HasData(m_structureViewerWrapper.IUIUpdateDisplay);
                if ( e.Location == ContextMenuLocation.StructureViewerContent)
                {
                    ultraspopup = ultraToolbarsManager1.Tools["StructureViewerPopupMenu"] as PopupMenuTool;

                    this.m_PLState.EnableGenericMenuItem(ultraspopup.Tools["Copy to Clipboard"], dataExists);
                }
                return ultraspopup;
            }
            catch (Exception exception)
            {	
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns the title popup, an annotation or caliper popup, the full chromatogram popup, or
        /// null when the location is neither title nor content.
        /// </summary>
        private PopupMenuTool ChromPlotMenu_Opened ( UIDisplayPlotContextMenuEventArgs ePlot)
        {
            try
            {
                PopupMenuTool returnPopup = null;

                ContextMenuLocation loc = ePlot.Location;
                // When chromatograms are not overlaid, a click on the main title is treated as a
                // click on the plot content, so the title popup appears only in overlaid layout.
                if (false == m_PLState.PSetPresentationLayer.QualWindowLayout.ChromOverlaid)
                {
                    if (ePlot.Location == ContextMenuLocation.PlotTitleMain)
                    {
                        loc = ContextMenuLocation.PlotContent;
                    }
                }

                if (loc == ContextMenuLocation.PlotTitleMain)
                {
                    returnPopup = ultraToolbarsManager1.Tools["ChromResultsTitlePopupMenu"] as PopupMenuTool;
                    // The title popup is filled from the plot's titles carried in ePlot.
                    this.AddPlotTitlesToContextMenu(returnPopup, ePlot);
                }
                else if ( loc == ContextMenuLocation.PlotContent)
                {
                    // Data presence is checked against the chromatogram results display and gates
                    // only the copy, print and export items.
                    bool dataExists = this.m_PLState.HasData(this.m_chromResultsWrapper.IUIUpdateDisplay);

                   IUIWrapper plotDisplay = this.m_chromResultsWrapper;

                   // Stays null when the chromatogram display does not exist yet, and that null is
                   // what the manual compound item receives below.
                   RangeCollection TICranges = null;
                   // Only query the ranges once the chromatogram display has been instantiated
                   if ( m_chromResultsWrapper.Exists )
                       TICranges = this.m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                
                   /* show annotation context menu if the annotation tool is active */
                   if (plotDisplay.IQualPlotControlBase.MouseTool == MouseTool.Annotation)
                   {
                       // With the annotation mouse tool active, its own menu replaces the whole
                       // chromatogram menu.
                       returnPopup = this.AnnotationContextMenu_Opened(ePlot, plotDisplay);
                   }
                   else if (plotDisplay.IQualPlotControlBase.MouseTool == MouseTool.Caliper)
                   {
                       // Likewise, the caliper mouse tool brings up its own menu instead of the
                       // chromatogram menu.
                       returnPopup = this.CaliperContextMenu_Opened(ePlot, plotDisplay);
                   }
                   else
                   {
                       returnPopup = ultraToolbarsManager1.Tools["ChromResultsPopupMenu"] as PopupMenuTool;
                
                       // Unzoom is enabled from the flag carried by the event, not from data
                       // presence.
                       this.m_PLState.EnableGenericMenuItem(returnPopup.Tools["Unzoom"], ePlot.Unzoom);
                       this.m_PLState.EnableAnchorChromMenuItem(returnPopup.Tools["Anchor Chrom"]);
                       this.m_PLState.EnableCloseAnchorChromMenuItem(returnPopup.Tools["Close Anchor Chrom"]);
                       this.m_PLState.EnableCopyCmpdChromToResultsMenuItem(returnPopup.Tools["Copy Compound Chromatogram to Results"]);
                       this.m_PLState.EnableDeleteMenuItem(returnPopup.Tools["Delete"]);
                       this.m_PLState.EnableDeletePeakMenuItem(returnPopup.Tools["Delete Peak"], m_chromResultsWrapper);
                       this.m_PLState.EnableExtractChromatogramMenuItem(returnPopup.Tools["Extract Chromatogram"]);

                       this.m_PLState.EnableExtractUserDefinedChromsMenuItem(returnPopup.Tools["Extract User Defined Chroms"]);

                       // The peak threshold item is enabled from the clicked item's id and also
                       // keeps the full event args in its tag for the click handling.
                       this.m_PLState.EnablePeakThresholdChromatogramMenuItem(returnPopup.Tools["Graphical Peak Threshold"], ePlot.DataItem.ItemID);
                       (returnPopup.Tools["Graphical Peak Threshold"].SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = ePlot;
                       
                       this.m_PLState.EnableSmoothChromatogramMenuItem(returnPopup.Tools["Smooth Chromatogram"]);
                       this.m_PLState.EnableSubtractAnyChromatogramMenuItem(returnPopup.Tools["Subtract Any Chromatogram"]);
                       this.m_PLState.EnableGenericMenuItem(returnPopup.Tools["Copy to Clipboard"], dataExists);
                       this.m_PLState.EnableGenericMenuItem(returnPopup.Tools["Print All Items"], dataExists);
                       this.m_PLState.EnableGenericMenuItem(returnPopup.Tools["Export Window"], dataExists);
                       this.m_PLState.EnableDefinedColorMenuItem(returnPopup.Tools["Assign Color Definition"]);
                       this.m_PLState.EnableRandomColorMenuItem(returnPopup.Tools["Assign Random Colors"]);
                       // The same TICranges value, possibly null, both decides whether this item
                       // is enabled and is stored on its tag for later use.
                       ToolBase button = returnPopup.Tools["Find by Formula Extract Manual Compound(s)"];
                       this.m_PLState.EnableExtractManualCompoundMenuItem(button, 
                           TICranges);
                       (button.SharedProps.Tag as IUIMenuTag).RangeCollection=TICranges;

                       this.UpdateCopyTimeRangeMenuItems(returnPopup, ePlot);

                       this.UpdateExtractHighlightedChromMenuItems(returnPopup);
                       
                       // Condition some menu items to only be visible if regions exist

                       this.AdjustConditionalMenus_TimeRanges(returnPopup, "Integrate Chromatogram", "Integrate Chromatogram Range Popup", "Integrate Chromatogram Over Ranges", ePlot.Ranges,
                           delegate(object item, bool enable) { this.m_PLState.EnableIntegrateChromatogramMenuItem(item, enable); });
                       // Each call takes the plain item key, its range popup key, its over-ranges
                       // key, the plot's ranges, and a delegate naming which m_PLState enable
                       // method applies to the chosen item.
                       this.AdjustConditionalMenus_TimeRanges(returnPopup, "Integrate and Extract Peak Spectra", "Integrate and Extract Peak Spectra Range Popup", "Integrate and Extract Peak Spectra Over Ranges", ePlot.Ranges,
                           delegate(object item, bool enable) { this.m_PLState.EnableIntegrateAndExtractPeakSpectraMenuItem(item, enable); });
                       this.AdjustConditionalMenus_TimeRanges(returnPopup, "Chrom Signal to Noise", "Chrom Signal to Noise Range Popup", "Chrom Signal to Noise Over Ranges", ePlot.Ranges,
                           delegate(object item, bool enable) { this.m_PLState.EnableSignalToNoiseChromMenuItem(item, enable); });
                       this.AdjustConditionalMenus_TimeRanges(returnPopup, "Integrate and Deconvolute Peak Spectra", "Integrate and Deconvolute Peak Spectra Range Popup", "Integrate and Deconvolute Peak Spectra Over Ranges", ePlot.Ranges,
                           delegate(object item, bool enable) { this.m_PLState.EnableIntegrateAndDeconvolutePeakSpectraMenuItem(item, enable); });

                       this.UpdateChromPeakSpectrumExtractionMenuItem(returnPopup, ePlot.DataItem);
                       this.UpdateChromMSPeakSpectrumFromUVPeaksExtractionMenuItem(returnPopup, ePlot.DataItem);
                       this.UpdateChromMSSpectrumExtractionMenuItems(returnPopup, ePlot.DataItem, ePlot.Ranges);
                       this.UpdateChromUVSpectrumExtractionMenuItems(returnPopup, ePlot.DataItem, ePlot.Ranges);
                       // Takes two keys, each paired with its own enable delegate: one for
                       // clearing the chromatogram results and one for the inclusive popup.
                       this.AdjustConditionalMenus_PeakSpectra(returnPopup, "Clear Chromatogram Results", delegate(object item, bool enable) { this.m_PLState.EnableClearChromatogramResultsMenuItem(item, enable); },
                           "Clear Chromatogram Results Inclusive Popup", delegate(object item, bool enable) { this.m_PLState.EnableClearChromatogramResultsAndPeakSpectraMenuItem(item, enable); });
                       // Paste is always enabled here, whatever data or ranges exist.
                       returnPopup.Tools["Paste"].SharedProps.Enabled = true;
                   }
                }
                return returnPopup;
            }
            catch (Exception exception)
            {	
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// A right-click on the tree control area itself gets the general tree menu; any other
        /// location gets a menu built for the clicked node from e.DataItem.
        /// </summary>
        private PopupMenuTool TreeviewMenu_Opened ( UIDisplayContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool ultraspopup;
                if( e.Location == ContextMenuLocation.TreeControl)
                {
                    ultraspopup = ultraToolbarsManager1.Tools["TreeviewPopupMenu"] as PopupMenuTool;

                    // No node is passed here, so the show and hide items are updated with null for
                    // the whole tree.
                    this.UpdateShowHideMenuItems(ultraspopup, null);
                    this.m_PLState.EnableAnalysisOpenMenuItem(ultraspopup.Tools["Open Analysis"]);
                    this.m_PLState.EnableCloseAllMenuItem(ultraspopup.Tools["Close All"]);
                    // Close Analysis uses the same enabling rule as Close All.
                    this.m_PLState.EnableCloseAllMenuItem(ultraspopup.Tools["Close Analysis"]);
                    this.m_PLState.EnableAnalysisSaveMenuItem(ultraspopup.Tools["Save Analysis"]);
                    this.m_PLState.EnableDeleteMenuItem(ultraspopup.Tools["Delete"]);
                }
                else
                {
                    // The returned popup depends entirely on the node's data item.
                    ultraspopup = this.UpdateTreeviewContextMenuPerNode(e.DataItem);
                }
                return ultraspopup;
            }
            catch (Exception exception)
            {	
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns the same settings popup for any location, with no location check.
        /// </summary>
        private PopupMenuTool SettingsEditorMenu_Opened ( UIDisplayContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool toolPopup = ultraToolbarsManager1.Tools["SettingsEditorPopupMenu"] as PopupMenuTool;

                this.m_PLState.EnableSettingsResetMenuItem(toolPopup.Tools["Reset Settings"], m_methodEditorWrapper);
                
                ToolBase button = toolPopup.Tools["Run Settings"];
                this.m_PLState.EnableSettingsRunMenuItem(button, m_methodEditorWrapper);
                // The Run Settings caption and tooltip are set to the run list box's selected
                // text, so the item shows which entry will run.
                button.SharedProps.Caption = this.runListBox.SelectedItem_String;
                button.SharedProps.ToolTipText = this.runListBox.SelectedItem_String;

                this.m_PLState.EnableMethodSaveMenuItem(toolPopup.Tools["Save Settings"]);
                // Method Explorer State is enabled on every opening.
                toolPopup.Tools["Method Explorer State"].SharedProps.Enabled = true;

                toolPopup.Tools["Undo"].SharedProps.Enabled = m_AppManager.CanUndo;
                toolPopup.Tools["Redo"].SharedProps.Enabled = m_AppManager.CanUndo;
                return toolPopup;
            }
            catch (Exception exception)
            {	
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }

		#endregion
        /// <summary>
        /// Rebuilds columnPopup as one button per hidden column, sorted, each tagged with tableArgs
        /// so a click can restore that column. It does nothing more when no columns are hidden.
        /// </summary>
        private void AddHeadersToContextMenu(PopupMenuTool columnPopup, UIDisplayTableContextMenuEventArgs tableArgs, string context)
        {
            try
            {
                // Clearing first drops entries from earlier openings, so the popup lists only the
                // columns hidden right now.
                columnPopup.Tools.Clear();
                string[] hiddenColumns = null;

                if ((tableArgs.HiddenColumns != null) && (tableArgs.HiddenColumns.Length > 0))
                {
                    // The array is cloned so the sort below does not reorder the caller's
                    // HiddenColumns.
                    hiddenColumns = (string[])tableArgs.HiddenColumns.Clone();
                }
                if (hiddenColumns == null)
                {
                    // The early return leaves the popup empty, and callers read that zero count as
                    // nothing to add.
                    return;
                }
            
                Array.Sort(hiddenColumns);        // Sorts an entire one-dimensional Array using the System.IComparable interface implemented by each element of the Array.

                foreach (string hidden in hiddenColumns)
                {
                    // Null entries are skipped, so they produce no button.
                    if (hidden != null)
                    {
                        string ButtonToolKey=null;
                        // For example, a hidden column "Mass" with context "X" gets the key
                        // "MassX"; the suffix keeps the key unique per display in the shared tool
                        // collection.
                        ButtonToolKey =  hidden + context;
                        ButtonTool tool = new ButtonTool(ButtonToolKey);
                        tool.SharedProps.Caption = hidden;
                        IUIMenuTag rsMcTag = new UIMenuTag(ButtonToolKey);
                        rsMcTag.UIDisplayContextMenuEventArgs = tableArgs;
                        tool.SharedProps.Tag = rsMcTag;

                        // If adding fails, as when a tool with this key is already registered from
                        // an earlier opening, the existing tool is reused and its tag args and
                        // caption are refreshed to the current table.
                        try { ultraToolbarsManager1.Tools.Add(tool);}
                        catch (Exception)
                        {
                            tool = ultraToolbarsManager1.Tools[ButtonToolKey] as ButtonTool;
                            (tool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = tableArgs;
                            tool.SharedProps.Caption = hidden;
                        }
                        // The lookup acts as a presence test: when it throws, the key is added to
                        // this popup as an instance of the registered tool.
                        try { tool = columnPopup.Tools[ButtonToolKey] as ButtonTool; }
                        catch (System.Exception)
                        {
                            columnPopup.Tools.AddTool(ButtonToolKey);
                        }
                    }
                }
            }
            catch (Exception exception)
            {	
                // Failures while building the column list are traced and rethrown to the opening
                // handler.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }        
    }        
}
