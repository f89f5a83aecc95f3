/*
 * Routes every click on a toolbar or menu-bar tool to the method that does the work. One switch on
 * the clicked tool's key maps each known key to a handler, often passing a YES/NO flag or an enum
 * value that picks a variant of the same action. Before any dispatch, pending edits are flushed
 * from open editors, so handlers work on committed values. State-button keys show or close
 * dockable panes based on the button's Checked value, and a few pane pairs are kept linked in both
 * directions. Keys that match no case fall through to a second switch on the owning menu's key,
 * then to the item group of a data item carried in the tool's tag, and any exception from a
 * handler is traced and shown to the user rather than leaving the event.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Plot;
using Agilent.MassSpectrometry.DataAnalysis.UI;
using Agilent.MassSpectrometry.DataAnalysis.DAUI;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.DefaultWorkflows;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
   internal partial class QualForm : Form
   {
      /// <summary>
      /// Use the ToolClick event to handle all tools clicked on either the toolbars or the menu bar
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void UltraToolbarsManager1_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
      {
         // Everything below, including the flush, runs inside this try, so an exception thrown by
         // any handler ends the click quietly in the catch at the bottom, and individual handlers
         // need not guard their own failures to keep the UI event from faulting.
         try
         {
            // Address race condition if user clicks a non-data toolbar menu item before closing an editor
            FlushUserDataFromEditors(e);

            // Matching is exact and case-sensitive on e.Tool.Key. A tool whose key differs from
            // these strings by a single character falls to the default branch and is handled only
            // if its owning menu or tag is recognised there. Stacked case labels let a plain menu
            // item and its submenu twin, such as the "Entire Chromatogram" form, share one
            // handler.
            switch (e.Tool.Key)
            {
               //************************
               // File menu
               //************************

               case "Open Analysis":
                  // Handlers in this switch are given the original sender and ToolClickEventArgs,
                  // so any handler that needs the clicked tool, its owning menu or its tag reads
                  // it from e rather than from extra arguments.
                  AnalysisOpenMenuItem_Click(sender, e);
                  break;

               // Reloading the analysis has its own handler, separate from opening one.
               case "Reload Analysis":
                  AnalysisReloadMenuItem_Click(sender, e);
                  break;

               case "Save Analysis":
                  AnalysisSaveMenuItem_Click(sender, e);
                  break;

               // Showing, hiding and showing-only the highlighted items each use a separate
               // handler; the two keys on the "Show Only" case both reach the same one.
               case "Show Highlighted":
                  ShowHighlightedMenuItem_Click(sender, e);
                  break;

               case "Hide Highlighted":
                  HideHighlightedMenuItem_Click(sender, e);
                  break;

               // Two differently worded tools produce the same action here, so changing this
               // handler changes both menu entries.
               case "Show Only Highlighted":
               case "Hide All Except Highlighted":
                  ShowOnlyHighlightedMenuItem_Click(sender, e);
                  break;

               case "Show All Items":
                  ShowAllItemsMenuItem_Click(sender, e);
                  break;

               // Displaying hidden compounds goes to a handler named for hidden items in general,
               // not only compounds.
               case "Display Hidden Compounds":
                  ShowHiddenItemsMenuItem_Click(sender, e);
                  break;

               case "Display Tables Vertically":
                  DisplayTablesVerticallyItemsMenuItem_Click(sender, e);
                  break;

               case "Show Items Below":
                  ShowItemsBelowMenuItem_Click(sender, e);
                  break;

               case "Expand Items Below":
                  ExpandItemsBelowMenuItem_Clicked(sender, e);
                  break;

               // The number passed to ExpandLevelMenuItem_Clicked is one less than the level in
               // the tool's label: "Expand Level 1" passes 0 and "Expand Level 2" passes 1.
               case "Expand Level 1":
                  ExpandLevelMenuItem_Clicked(sender, e, 0);
                  break;

               case "Expand Level 2":
                  ExpandLevelMenuItem_Clicked(sender, e, 1);
                  break;

               // ExpandRowsMenuItem_Clicked uses its boolean to choose scope: true for every row,
               // false for only the highlighted rows (see the "Expand Highlighted Rows" case).
               case "Expand All Rows":
                  ExpandRowsMenuItem_Clicked(sender, e, true);
                  break;

               case "Expand All Levels":
                  // "Expand All Levels" reuses the level handler with the value 10 instead of
                  // calling a separate all-levels method, so it expands only as far as that value
                  // reaches in the handler.
                  ExpandLevelMenuItem_Clicked(sender, e, 10);
                  break;

               case "Expand Highlighted Rows":
                  ExpandRowsMenuItem_Clicked(sender, e, false);
                  break;

               // CollapseRowsMenuItem_Clicked follows the same convention as expanding: true
               // collapses every row, false collapses all rows except the highlighted ones.
               case "Collapse All Rows":
                  CollapseRowsMenuItem_Clicked(sender, e, true);
                  break;

               case "Collapse All Except Highlighted Rows":
                  CollapseRowsMenuItem_Clicked(sender, e, false);
                  break;

               // Closing everything and closing only the analysis are separate handlers.
               case "Close All":
                  CloseAllFiles_Click(sender, e);
                  break;

               case "Close Analysis":
                  CloseAnalysisFiles_Click(sender, e);
                  break;

               // The three report kinds share PrintReport_Click and differ only in the PLState key
               // under which their print options are stored and in the ReportStyleType they
               // request; a new report kind needs both values.
               case "Print Analysis Report":
                  PrintReport_Click(sender, e, PLState.KeyPrintQualAnalysisReportOptions, ReportStyleType.Analysis);
                  break;

               case "Print Compound Report":
                  PrintReport_Click(sender, e, PLState.KeyPrintQualCompoundReportOptions, ReportStyleType.Compound);
                  break;

               // Method printing uses its own handler and passes no options key or style, unlike
               // the other report cases.
               case "Print Analysis Method":
               case "Print Analysis Method Method":
                  PrintMethodReport_Click(sender, e);
                  break;

               // Both acquisition-parameter keys print through the shared report handler with the
               // acquisition options key and style.
               case "Print Acquisition Parameters":
               case "Print Acquisition Parameters Method":
                  PrintReport_Click(sender, e, PLState.KeyPrintQualAcquisitionReportOptions, ReportStyleType.Acquisition);
                  break;

               // Printing all items and printing all rows are the same action, the window print
               // handler.
               case "Print All Items":
               case "Print All Rows":
                  PrintWindowMenu_Click(sender, e);
                  break;

               // Exit goes through a handler like any other tool, so the flush at the top has
               // already run before the application starts closing.
               case "Exit":
                  ExitMenuItem_Click(sender, e);
                  break;

               //************************
               // Tools menu
               //************************

               case "Copy to User Spectra":
                  // Copying to user spectra is handled from the tools section of this switch.
                  CopyToUserSpectraMenuItem_Click(sender, e);
                  break;

               // The generic "Delete" and the more specific delete keys below each go to different
               // handlers, so the clicked key alone decides what kind of item is removed.
               case "Delete":
                  DeleteMenuItem_Click(sender, e);
                  break;

               case "Delete Mass Formula":
                  DeleteMassFormula_Click(sender, e);
                  break;

               case "Delete Peak":
                  DeletePeak_Click(sender, e);
                  break;

               // "Edit Peaks" opens table editing through EditTable_Click.
               case "Edit Peaks":
                  EditTable_Click(sender, e);
                  break;

               //************************
               // View menu
               //************************

               // State buttons

               case "Data Navigator State":
                  // For every "... State" key, e.Tool is cast to StateButtonTool and its Checked
                  // value decides the branch: checked shows the pane with YES, YES, YES, false,
                  // unchecked closes it, usually by passing the pane's wrapper to the shared
                  // MenuItem_Close.
                  if ((e.Tool as StateButtonTool).Checked)
                     TreeviewMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_treeviewWrapper);
                  break;

               // The method explorer pane follows the same show/close toggle pattern with its own
               // wrapper.
               case "Method Explorer State":
                  if ((e.Tool as StateButtonTool).Checked)
                     MethodExplorerMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_methodExplorerWrapper);
                  break;

               // The settings editor pane is toggled like the others; its close branch passes
               // m_methodEditorWrapper.
               case "Application Settings State":
                  if ((e.Tool as StateButtonTool).Checked)
                     AppSettingsEditorMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_methodEditorWrapper);
                  break;

               // Chromatogram results pane toggle; the close branch passes m_chromResultsWrapper,
               // the same wrapper the chromatogram title popup uses further down.
               case "Chromatogram Results State":
                  if ((e.Tool as StateButtonTool).Checked)
                     ChromatogramResultsMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_chromResultsWrapper);
                  break;

               // Spectrum results pane toggle, tied to m_msResultsWrapper, which the spectrum
               // results title popup also uses.
               case "Spectrum Results State":
                  if ((e.Tool as StateButtonTool).Checked)
                     SpectrumResultsMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_msResultsWrapper);
                  break;

               // Spectrum view toggle; m_msPreviewWrapper is also the target of the spectrum view
               // title popup below.
               case "Spectrum View State":
                  if ((e.Tool as StateButtonTool).Checked)
                     SpectrumPreviewMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_msPreviewWrapper);
                  break;

               // The compound list pane is closed through m_combinedCompoundTableWrapper.
               case "Compound List State":
                  if ((e.Tool as StateButtonTool).Checked)
                     CompoundListMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_combinedCompoundTableWrapper);
                  break;

               case "Integration Peak List State":
                  if ((e.Tool as StateButtonTool).Checked)
                     IntegrationListMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_integrationTableWrapper);
                  break;

               case "Sample Information State":
                  if ((e.Tool as StateButtonTool).Checked)
                     SampleInfoMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_sampleInfoTableWrapper);
                  break;

               // MS Actuals does not go through the wrapper-based MenuItem_Close; it has its own
               // close method taking only the two leading arguments.
               case "MS Actuals State":
                  if ((e.Tool as StateButtonTool).Checked)
                     MSActualsMenuItem_Show(YES, YES, YES, false);
                  else
                     MSActualsMenuItem_Close(YES, false);
                  break;

               // Spectrum peak lists one and two are linked: closing list one also closes list
               // two, and opening list two first opens list one, so list two is never left open
               // alone through these toggles.
               case "Spectrum Peak List One State":
                  if ((e.Tool as StateButtonTool).Checked)
                     SpectrumPeakListOneMenuItem_Show(YES, YES, YES, false);
                  else
                  {
                     // List one is closed first; list two is then closed only if IsOurPaneOpen
                     // reports it open, so closing list one while list two is already closed makes
                     // no extra close call.
                     MenuItem_Close(YES, false, m_msPeaksOneTableWrapper);

                     // u.dd.112 Spectrum List 2 was tied to 1, so if user closes 1, need to close 2
                     if (m_PLMgrUtilities.IsOurPaneOpen(m_msPeaksTwoTableWrapper))
                        MenuItem_Close(YES, false, m_msPeaksTwoTableWrapper);
                  }
                  break;

               // When list two is switched on, the open check on list one comes before showing
               // list two, so list one is already in place when list two appears.
               case "Spectrum Peak List Two State":
                  if ((e.Tool as StateButtonTool).Checked)
                  {
                     // u.dd.112 2 tied to 1, so need to open 1 if 2 open, but 1 closed
                     if (!m_PLMgrUtilities.IsOurPaneOpen(m_msPeaksOneTableWrapper))
                        SpectrumPeakListOneMenuItem_Show(YES, YES, YES, false);
                     // List two is shown whether or not list one had to be opened first.
                     SpectrumPeakListTwoMenuItem_Show(YES, YES, YES, false);
                  }
                  else
                     MenuItem_Close(YES, false, m_msPeaksTwoTableWrapper);
                  break;

               // Spectrum identification and MSMS detail panes use the ordinary toggle with their
               // own wrappers.
               case "Spectrum Id State":
                  if ((e.Tool as StateButtonTool).Checked)
                     SpectrumIdListMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_spectrumIdTableWrapper);
                  break;

               case "MSMS Details State":
                  if ((e.Tool as StateButtonTool).Checked)
                     MSMSDetailsMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_msmsDetailsTableWrapper);
                  break;

               // UV results, deconvolution results and difference results are separate panes here,
               // though they share one title popup menu in the default branch.
               case "UV Results State":
                  if ((e.Tool as StateButtonTool).Checked)
                     UVResultsMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_uvResultsWrapper);
                  break;

               case "Deconvolution Results State":
                  if ((e.Tool as StateButtonTool).Checked)
                     DeconvolutionResultsMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_deconvolutionResultsWrapper);
                  break;

               // The mirror results pane needs ShowMirrorPlotPane to run before its own show call;
               // unchecking closes only m_deconvolutionMirrorWrapper.
               case "Deconvolution Mirror Results State":
                  if ((e.Tool as StateButtonTool).Checked)
                  {
                     // Called before DeconvolutionMirrorResultsMenuItem_Show; the two calls keep
                     // this order.
                     ShowMirrorPlotPane();    // Weird code. sorry.
                     DeconvolutionMirrorResultsMenuItem_Show(YES, YES, YES, false);
                  }
                  else
                     MenuItem_Close(YES, false, m_deconvolutionMirrorWrapper);
                  break;

               // Heatmap, structure viewer, difference results, compound identification and other
               // viewer panes all follow the plain show/close toggle.
               case "Heatmap State":
                  if ((e.Tool as StateButtonTool).Checked)
                     HeatmapMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_heatmapWrapper);
                  break;

               case "Structure Viewer State":
                  if ((e.Tool as StateButtonTool).Checked)
                     StructureViewerMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_structureViewerWrapper);
                  break;

               case "Difference Results State":
                  if ((e.Tool as StateButtonTool).Checked)
                     DifferenceResultsMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_differenceResultsWrapper);
                  break;

               case "Compound Id State":
                  if ((e.Tool as StateButtonTool).Checked)
                     CompoundIdTableMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_compoundIdTableWrapper);
                  break;

               case "Other Viewer State":
                  if ((e.Tool as StateButtonTool).Checked)
                     OtherViewerMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_otherViewerWrapper);
                  break;

               // The sequence editor and the digest table are linked the same way as the two peak
               // lists: the editor is the parent pane and the digest table depends on it.
               case "Sequence Editor State":
                  if ((e.Tool as StateButtonTool).Checked)
                     SequenceEditorMenuItem_Show(YES, YES, YES, false);
                  else
                  {
                     // The editor closes first; the digest table is closed afterwards only if it
                     // is open, so the digest table does not stay up without its editor.
                     MenuItem_Close(YES, false, m_sequenceEditorWrapper);

                     // u.dd.112 Digest was tied to Sequence, so if user closes sequence, need to close digetst
                     if (m_PLMgrUtilities.IsOurPaneOpen(m_digestListWrapper))
                        MenuItem_Close(YES, false, m_digestListWrapper);
                  }
                  break;

               case "Sequence Viewer State":
                  if ((e.Tool as StateButtonTool).Checked)
                     SequenceViewerMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_sequenceViewerWrapper);
                  break;

               // The sequence match results toggle closes m_obsoleteTableWrapper when unchecked.
               case "Sequence Match Results State":
                  if ((e.Tool as StateButtonTool).Checked)
                     SequenceMatchTableMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_obsoleteTableWrapper);
                  break;

               // Opening the digest table opens the sequence editor first when IsOurPaneOpen says
               // it is closed, then shows the digest table, keeping the parent-before-child order
               // used for the peak lists.
               case "Digest Table State":
                  if ((e.Tool as StateButtonTool).Checked)
                  {
                     // u.dd.112 Digest is tied to Sequence, so if user opens Digest,
                     // need to open Sequence Editor, if closed.
                     if (!m_PLMgrUtilities.IsOurPaneOpen(m_sequenceEditorWrapper))
                        SequenceEditorMenuItem_Show(YES, YES, YES, false);

                     // Shown after the editor check, so the sequence editor is already open when
                     // the digest table appears.
                     DigestTableMenuItem_Show(YES, YES, YES, false);
                  }
                  else
                     MenuItem_Close(YES, false, m_digestListWrapper);
                  break;

               // The status bar is not a wrapper pane; it has dedicated show and close methods,
               // like MS Actuals.
               case "Status Bar State":
                  if ((e.Tool as StateButtonTool).Checked)
                     StatusBarMenuItem_Show(YES, YES, YES, false);
                  else
                     StatusBarMenuItem_Close(YES, false);
                  break;

               // Shows every pane registered in m_PLMgrUtilities.IUIWrappers, whatever its current
               // state, instead of naming panes one by one; a pane added to that collection is
               // included here with no further change.
               case "Show All Windows":
                  foreach (IUIWrapper wrapper in m_PLMgrUtilities.IUIWrappers.Values)
                  {
                     // Each wrapper gets its own try with an empty catch, so an exception from one
                     // pane's show is swallowed and the loop continues with the remaining
                     // wrappers; these exceptions never reach the outer catch or the user.
                     try
                     {
                        // A wrapper may supply a four-argument show delegate, a five-argument tool
                        // show delegate, both or neither; each is called only when set. Both calls
                        // pass NO in the second position, where the single-pane toggles above pass
                        // YES.
                        if (wrapper.MenuItemShowDelegate != null)
                           wrapper.MenuItemShowDelegate(YES, NO, YES, false);
                        if (wrapper.MenuItemShowToolDelegate != null)
                           wrapper.MenuItemShowToolDelegate(YES, NO, YES, false, false);
                     }
                     catch (Exception)
                     {
                     }
                  }

                  // The status bar is shown after the loop and outside the per-wrapper try, with
                  // the same NO in the second position, so an exception here goes to the outer
                  // catch and is shown to the user.
                  StatusBarMenuItem_Show(YES, NO, YES, false);
                  break;

               // Data window pops

               case "Compound Chromatogram Result State":
                  // The compound result panes reached from data windows use the same Checked
                  // toggle, each with its own compound wrapper.
                  if ((e.Tool as StateButtonTool).Checked)
                     CpdChromatogramResultsMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_cpdchromResultsWrapper);
                  break;

               case "Compound MS Spectrum Result State":
                  if ((e.Tool as StateButtonTool).Checked)
                     CpdMSResultsMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_cpdMSResultsWrapper);
                  break;

               case "Compound MSMS Spectrum Result State":
                  if ((e.Tool as StateButtonTool).Checked)
                     CpdMSMSResultsMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_cpdMSMSResultsWrapper);
                  break;

               // The "Over All" chromatogram key shows the compound "other" chromatogram pane and
               // closes m_cpdotherchromResultsWrapper.
               case "Over All Chromatogram Result State":
                  if ((e.Tool as StateButtonTool).Checked)
                     CpdOtherChromatogramResultsMenuItem_Show(YES, YES, YES, false);
                  else
                     MenuItem_Close(YES, false, m_cpdotherchromResultsWrapper);
                  break;

               // State buttons with no children don't get Popups

               case "ScriptLog":
                  // The script log is opened through a click handler, not the Checked toggle used
                  // by the panes above.
                  ScriptLogMenuItem_Click(sender, e);
                  break;

               //************************
               // Method menu
               //************************

               case "Open Method":
               // Both method-opening keys share one handler.
               case "Open This Method":
                  MethodOpenMenuItem_Click(sender, e);
                  break;

               case "Save Method":
                  MethodSaveMenuItem_Click(sender, e);
                  break;

               // Save and Save As are separate handlers; only the latter is reached from "Save As
               // Method".
               case "Save As Method":
                  MethodSaveAsMenuItem_Click(sender, e);
                  break;

               // Processing commands come in pairs: the plain key and its "Entire Chromatogram"
               // form pass NO, the "Over Ranges" form passes YES. For example, "Integrate and
               // Extract Peak Spectra Over Ranges" reaches the same handler as the plain key with
               // YES in place of NO.
               case "Integrate and Extract Peak Spectra":
               case "Integrate and Extract Peak Spectra Entire Chromatogram":
                  IntegrateAndExtractPeakSpectra_Click(sender, e, NO);
                  break;

               // The ranged variant of peak spectrum extraction passes YES.
               case "Integrate and Extract Peak Spectra Over Ranges":
                  IntegrateAndExtractPeakSpectra_Click(sender, e, YES);
                  break;

               // Deconvolution of peak spectra uses the same NO/YES range convention as
               // extraction.
               case "Integrate and Deconvolute Peak Spectra":
               case "Integrate and Deconvolute Peak Spectra Entire Chromatogram":
                  IntegrateAndDeconvolutePeakSpectra_Click(sender, e, NO);
                  break;

               case "Integrate and Deconvolute Peak Spectra Over Ranges":
                  IntegrateAndDeconvolutePeakSpectra_Click(sender, e, YES);
                  break;

               // Every "Find by ..." key goes to the single FindCompounds_Click with only the
               // range flag, so the choice between auto MSMS, formula, manual MSMS, integration
               // and the other find methods has to be taken from sender or e inside that handler,
               // not from these arguments.
               case "Find by Auto MSMS":
               case "Find by Auto MSMS Entire Chromatogram":
                  FindCompounds_Click(sender, e, NO);
                  break;

               case "Find by Auto MSMS Over Ranges":
                  FindCompounds_Click(sender, e, YES);
                  break;

               case "Find by Formula":
               case "Find by Formula Entire Chromatogram":
                  FindCompounds_Click(sender, e, NO);
                  break;

               case "Find by Formula Over Ranges":
                  FindCompounds_Click(sender, e, YES);
                  break;

               // Extracting manual compounds by formula uses its own handler and always passes
               // YES.
               case "Find by Formula Extract Manual Compound(s)":
                  FindManualFbFCompounds_Click(sender, e, YES);
                  break;

               // Manual MSMS finding shares FindCompounds_Click with the other find methods.
               case "Find Manual MSMS":
               case "Find Manual MSMS Entire Chromatogram":
                  FindCompounds_Click(sender, e, NO);
                  break;

               case "Find Manual MSMS Over Ranges":
                  FindCompounds_Click(sender, e, YES);
                  break;

               case "Find Mass Hunter":
               case "Find Mass Hunter Entire Chromatogram":
                  FindCompounds_Click(sender, e, NO);
                  break;

               case "Find Mass Hunter Over Ranges":
                  FindCompounds_Click(sender, e, YES);
                  break;

               // Chromatogram deconvolution finding follows the same plain/Entire NO and Over
               // Ranges YES mapping.
               case "Find by Chromatogram Deconvolution":
               case "Find by Chromatogram Deconvolution Entire Chromatogram":
                  FindCompounds_Click(sender, e, NO);
                  break;

               case "Find by Chromatogram Deconvolution Over Ranges":
                  FindCompounds_Click(sender, e, YES);
                  break;

               case "Find by Maximum Entropy":
               case "Find by Maximum Entropy Entire Chromatogram":
                  FindCompounds_Click(sender, e, NO);
                  break;

               case "Find by Maximum Entropy Over Ranges":
                  FindCompounds_Click(sender, e, YES);
                  break;

               // MRM finding uses the same NO/YES range mapping as the other find methods.
               case "Find by MRM":
               case "Find by MRM Entire Chromatogram":
                  FindCompounds_Click(sender, e, NO);
                  break;

               case "Find by MRM Over Ranges":
                  FindCompounds_Click(sender, e, YES);
                  break;

               // Integration-based finding is also routed to FindCompounds_Click.
               case "Find by Integration":
               case "Find by Integration Entire Chromatogram":
                  FindCompounds_Click(sender, e, NO);
                  break;

               case "Find by Integration Over Ranges":
                  FindCompounds_Click(sender, e, YES);
                  break;

               // Both manual add keys call the same handler with no extra argument, so whether the
               // highest peak or the average mass is used must be read from e inside that handler.
               case "Manual Add Highest Peak":
                  CreateCompoundFromHighlightedPeaks_Click(sender, e);
                  break;

               case "Manual Add Average Mass":
                  CreateCompoundFromHighlightedPeaks_Click(sender, e);
                  break;

               // Clearing find results and clearing identification results are separate handlers,
               // so one can be cleared without the other.
               case "Clear Find Results":
                  ClearFindCompoundsResults_Click(sender, e);
                  break;

               case "Clear Identification Results":
                  ClearIdentificationCompoundsResults_Click(sender, e);
                  break;

               // The extraction keys each have their own handler, with no range flag passed.
               case "Extract User Defined Chroms":
                  ExtractUserDefinedChrom_Click(sender, e);
                  break;

               case "Extract EIC Over Ranges":
                  ExtractEICOverRanges_Click(sender, e);
                  break;

               case "Extract EIC At Maxima":
                  ExtractEICAtMaxima_Click(sender, e);
                  break;

               case "Extract Chromatogram":
                  ExtractChrom_Click(sender, e);
                  break;

               // Adding highlighted chromatograms to the method and extracting them from files are
               // separate actions.
               case "Extract Highlighted Chromatograms Add to Method":
                  ExtractChromAddToMethod_Click(sender, e);
                  break;

               case "Extract Highlighted Chromatograms From Files":
                  ExtractChromFromFiles_Click(sender, e);
                  break;

               // Chromatogram integration uses the NO/YES range mapping: NO for the plain and
               // Entire keys, YES for Over Ranges.
               case "Integrate Chromatogram":
               case "Integrate Chromatogram Entire Chromatogram":
                  IntegrationChrom_Click(sender, e, NO);
                  break;

               case "Integrate Chromatogram Over Ranges":
                  IntegrationChrom_Click(sender, e, YES);
                  break;

               case "Smooth Chromatogram":
                  SmoothChromatogram_Click(sender, e);
                  break;

               case "Subtract Any Chromatogram":
                  SelectAndSubtractChromatogramMenuItem_Click(sender, e);
                  break;

               // Signal-to-noise on chromatograms follows the same NO/YES range mapping.
               case "Chrom Signal to Noise":
               case "Chrom Signal to Noise Entire Chromatogram":
                  SignalToNoiseChromMenuItem_Click(sender, e, NO);
                  break;

               case "Chrom Signal to Noise Over Ranges":
                  SignalToNoiseChromMenuItem_Click(sender, e, YES);
                  break;

               // Subtracting a spectrum and subtracting a deconvoluted spectrum use different
               // handlers.
               case "Subtract Any Spectrum":
                  SelectAndSubtractSpectrumMenuItem_Click(sender, e);
                  break;

               case "Subtract Any (Deconvoluted) Spectrum":
                  SelectAndSubtractDeconvolutedSpectrumMenuItem_Click(sender, e);
                  break;

               // Copies the current deconvolution settings into the method.
               case "Copy Deconvolution Settings To Method":
                  CopyDeconvolutionSettingsToMethodMenuItem_Click(sender, e);
                  break;

               case "Refresh_coverage_map":
                  Refresh_coverage_map_Click(sender, e);
                  break;

               case "Add Any Spectrum":
                  SelectAndAddMenuItem_Click(sender, e);
                  break;

               // Copying to the background spectrum and subtracting it are two separate steps,
               // each with its own handler.
               case "Copy to Background Spectrum":
                  CopyToBackgroundSpectrumMenuItem_Click(sender, e);
                  break;

               case "Subtract Background Spectrum":
                  BackgroundSubtractMenuItem_Click(sender, e);
                  break;

               // "Copy to Clipboard" copies through its own handler; copying a single column uses
               // the separator pair below.
               case "Copy to Clipboard":
                  CopyToClipboardMenuItem_Click(sender, e);
                  break;

               // CopyColumnToClipboardMenuItems_Click picks its separator from the flag: NO for
               // commas, YES for newlines.
               case "With Comma Separators":
                  CopyColumnToClipboardMenuItems_Click(sender, e, NO);
                  break;

               case "With Newline Separators":
                  CopyColumnToClipboardMenuItems_Click(sender, e, YES);
                  break;

               // Exporting the window's data and importing a compound each have their own handler.
               case "Export Window":
                  ExportWindowDataMenu_Click(sender, e);
                  break;

               case "Import Compound":
                  ImportCompoundMenu_Click(sender, e);
                  break;

               // The column-layout commands each map to one handler with no extra arguments; they
               // act on whichever table the handler resolves from sender or e.
               case "Auto Fit Columns":
                  AutoFitColumnsMenuItem_Click(sender, e);
                  break;

               case "Hide Empty Columns":
                  HideEmptyColumnsMenuItem_Click(sender, e);
                  break;

               case "Show Peaklist Header":
                  ShowPeaklistHeaderMenuItem_Click(sender, e);
                  break;

               case "Auto Size All Columns":
                  AutoSizeAllColumnsMenuItem_Click(sender, e);
                  break;

               case "Add All Columns":
                  AddAllColumnsMenuItems_Click(sender, e);
                  break;

               case "Remove Column":
                  RemoveColumnMenuItems_Click(sender, e);
                  break;

               case "Add/Remove Columns":
                  AddRemoveColumnsMenuItems_Click(sender, e);
                  break;

               // The two sort directions use separate handlers rather than one handler with a
               // flag, as does restoring the original order.
               case "Sort Ascending":
                  SortAscendingMenuItems_Click(sender, e);
                  break;

               // Column filters are removed through their own handler.
               case "Remove Column Filters (at this Level)":
                  Remove_Column_Filters_Click(sender, e);
                  break;

               case "Sort Descending":
                  SortDescendingMenuItems_Click(sender, e);
                  break;

               case "Restore Sort Order":
                  RestoreSortOrderMenuItems_Click(sender, e);
                  break;

               // "Default Table Layout" resets table layout, while "Default Layout" below goes to
               // a different handler.
               case "Default Table Layout":
                  DefaultTableLayoutMenuItems_Click(sender, e);
                  break;

               case "Default Layout":
                  DefaultLayoutMenuItem_Click(sender, e);
                  break;

               // Unzoom has its own handler.
               case "Unzoom":
                  UnzoomMenuItem_Click(sender, e);
                  break;

               //************************
               // Window menu
               //************************

               // State buttons

               case "Analysis Centric State":
                  // Both view modes share AnalysisCentricMenuItem_Click; the DataView value
                  // passed, AnalysisCentric or DataCentric, selects the mode.
                  AnalysisCentricMenuItem_Click(sender, e, DataView.AnalysisCentric);
                  break;

               case "Data Centric State":
                  AnalysisCentricMenuItem_Click(sender, e, DataView.DataCentric);
                  break;

               // Locking, loading and saving the window layout each have their own handler.
               case "Lock Layout":
                  LockLayoutMenuItems_Click(sender, e);
                  break;

               case "Load Layout":
                  LoadLayoutMenuItems_Click(sender, e);
                  break;

               case "Save Layout":
                  SaveLayoutMenuItems_Click(sender, e);
                  break;

               //************************
               // Tools menu
               //************************

               case "Find Spectrum Peaks":
                  // Spectrum peak finding is dispatched from this later tools section.
                  FindSpectrumPeaksMenuItem_Click(sender, e);
                  break;


               //************************
               // Help Menu items
               //************************

               case "About":
                  // The help keys map one to one onto separate help handlers.
                  AboutMenuItem_Click(sender, e);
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

               case "Help Report Designer":
                  HelpReportDesignerMenuItem_Click(sender, e);
                  break;

               // Checking and unchecking analysis data share one handler; YES checks and NO
               // unchecks.
               case "Check Mark Analysis Data":
                  CheckmarkAnalysisDataMenuItem_Click(sender, e, YES);
                  break;

               case "UnCheck Mark Analysis Data":
                  CheckmarkAnalysisDataMenuItem_Click(sender, e, NO);
                  break;

               // Both colour modes share one handler; the AppColorMode value picks analysis or
               // cycle colouring, and both pass YES as the last argument.
               case "Color Mode By Analysis":
                  ColorModeMenuItem_Click(sender, e, AppColorMode.ByAnalysis, YES);
                  break;

               case "Color Mode By Cycle":
                  ColorModeMenuItem_Click(sender, e, AppColorMode.ByCycle, YES);
                  break;

               case "Assign Random Colors":
                  AssignRandomColorMenuItem_Click(sender, e);    // Forces redo of default colors
                  break;
               // The difference mirror has its own random-colour handler, separate from the
               // general one above.
               case "Assign Random Colors Difference Mirror":
                  AssignRandomColorDifferenceMenuItem_Click(sender, e);
                  break;

               // Script runs share ScriptsMenuItem_Click: the QualScripts value picks the script
               // set and the last argument is the same NO/YES range flag used by the processing
               // commands.
               case "Load time scripts":
               case "Load time scripts Entire Chromatogram":
                  ScriptsMenuItem_Click(sender, e, QualScripts.Load, NO);
                  break;

               // Load-time scripts run over ranges pass YES.
               case "Load time scripts Over Ranges":
                  ScriptsMenuItem_Click(sender, e, QualScripts.Load, YES);
                  break;

               // Automation-time scripts follow the same mapping with QualScripts.Automation.
               case "Automation time scripts":
               case "Automation time scripts Entire Chromatogram":
                  ScriptsMenuItem_Click(sender, e, QualScripts.Automation, NO);
                  break;

               case "Automation time scripts Over Ranges":
                  ScriptsMenuItem_Click(sender, e, QualScripts.Automation, YES);
                  break;

               // Navigation by association is a single handler call.
               case "Navigate by Association":
                     NavigateByAssociationMenuItem_Click(sender, e);
                     break;

               // Copies the compound chromatogram into the results.
               case "Copy Compound Chromatogram to Results":
                  CopyCmpdChromToResultsMenuItem_Click(sender, e);
                  break;

               // ChromSpectrumExtractionMenuItem_Click takes a flag and a SpecType: the "to
               // Background" key passes YES, the others NO; the UV key passes SpecType.UV with NO.
               case "Chrom Spectrum Extraction":
                  ChromSpectrumExtractionMenuItem_Click(sender, e, NO, SpecType.Mass);
                  break;

               case "Chrom Spectrum Extraction to Background":
                  ChromSpectrumExtractionMenuItem_Click(sender, e, YES, SpecType.Mass);
                  break;

               case "Chrom UV Spectrum Extraction":
                  ChromSpectrumExtractionMenuItem_Click(sender, e, NO, SpecType.UV);
                  break;

               // Peak spectrum extraction and MS spectra from UV peaks each use separate handlers.
               case "Chrom Peak Spectrum Extraction":
                  ChromPeakSpectrumExtractionMenuItem_Click(sender, e);
                  break;

               case "Chrom MS Peak Spectrum from UV Peaks Extraction":
                  ChromUVPeakMSSpectrumExtractionMenuItem_Click(sender, e);
                  break;

               // Clearing chromatogram results comes in two forms: chromatograms only, which also
               // serves the plain key, and chromatograms with peak spectra, a separate handler.
               case "Clear Chromatogram Results":
               case "Clear Chromatogram Results Only Chromatograms":
                  ClearChromResultsMenuItem_Click(sender, e);
                  break;

               case "Clear Chromatogram Results Include Spectra":
                  ClearChromAndPeakSpectraResultsMenuItem_Click(sender, e);
                  break;

               // Spectrum results are cleared through their own handler.
               case "Clear Spectrum Results":
                  ClearSpectrumResultsMenuItem_Click(sender, e);
                  break;

               // Undo and Redo each accept both the plain tool and its container tool key.
               case "Undo":
               case "Undo Container":
                  UndoMenuItem_Click(sender, e);
                  break;

               case "Redo":
               case "Redo Container":
                  RedoMenuItem_Click(sender, e);
                  break;

               // Anchoring and closing the anchor for chromatograms and spectra are four separate
               // handlers.
               case "Anchor Chrom":
                  AnchorChromMenuItem_Click(sender, e);
                  break;

               case "Close Anchor Chrom":
                  CloseAnchorChromMenuItem_Click(sender, e);
                  break;

               case "Anchor Spectrum":
                  AnchorSpectrumMenuItem_Click(sender, e);
                  break;

               case "Close Anchor Spectrum":
                  CloseAnchorSpectrumMenuItem_Click(sender, e);
                  break;

               // The two deconvolution commands, ME and RI, have distinct handlers.
               case "Deconvolute ME":
                  DeconvoluteMEMenuItem_Click(sender, e);
                  break;

               case "Deconvolute RI":
                  DeconvoluteRIMenuItem_Click(sender, e);
                  break;

               // Spectrum and compound variants of the formula generation and database search
               // commands use separate handlers.
               case "Run Spectrum MFG":
                  RunSpectrumMFGMenuItem_Click(sender, e);
                  break;

               case "Run Compound MFG":
                  RunCompoundMFGMenuItem_Click(sender, e);
                  break;

               case "Run Spectrum DB Search":
                  RunSpectrumDBSearchMenuItem_Click(sender, e);
                  break;

               case "Run Compound DB Search":
                  RunCompoundDBSearchMenuItem_Click(sender, e);
                  break;

               // Library searching for compounds and for spectra are separate, as is building a
               // compound from spectra.
               case "Library Search for Compounds":
                  RunLibrarySearchForCompoundsMenuItem_Click(sender, e);
                  break;

               case "Library Search for Spectrum":
                  RunLibrarySearchForSpectraMenuItem_Click(sender, e);
                  break;

               case "Create Compound from Spectra":
                  RunCreateCompoundFromSpectraMenuItem_Click(sender, e);
                  break;

               // The NIST library search has its own handler.
               case "Library Search Using NIST":
                  RunLibrarySearchUsingNISTMenuItem_Click(sender, e);
                  break;

               case "Add Compound to Library":
                  AddCompoundToLibraryMenuItem_Click(sender, e);
                  break;

               // Adding a spectrum to the library calls SendSpectraToPCDL, which does not follow
               // the _Click naming of the other handlers.
               case "Add Spectrum to Library":
                  SendSpectraToPCDL(sender, e);
                  break;

               // Manual identification can be added or edited, or cleared, through separate
               // handlers.
               case "Add/Edit Manual Identification":
                  AddEditManualIdentificationMenuItem_Click(sender, e);
                  break;

               case "Clear Manual Identification":
                  ClearManualIdentificationMenuItem_Click(sender, e);
                  break;

               // Opening the data dictionary editor and the report template editor each use their
               // own handler.
               case "Open Chemical Data Dictionary Editor":
                  OpenChemicalDataDictionaryEditorMenuItem_Click(sender, e);
                  break;

               case "Open Report Template Editor":
                  OpenReportTemplateEditorMenuItem_Click(sender, e);
                  break;

               // The formula and mass calculators open directly through their show methods with
               // YES, YES, YES, false; this switch has no matching close case for either.
               case "Calculate Formulas":
                  FormulaCalculatorMenuItem_Show(YES, YES, YES, false);
                  break;

               case "Calculate Masses":
                  MassCalculatorMenuItem_Show(YES, YES, YES, false);
                  break;

               // Recalibration and clearing recalibration use separate handlers.
               case "Recalibrate":
                  RecalibrateMenuItem_Click(sender, e);
                  break;

               case "Recalibrate Clear":
                  RecalibrateClearMenuItem_Click(sender, e);
                  break;

               case "Delete Deconvoluted Peak":
                  DeleteDeconPeak_Click(sender, e);
                  break;

               // Converting to centroid and converting with replacement are separate handlers.
               case "Convert to Centroid":
                  ConvertToCentroidMenuItem_Click(sender, e);
                  break;

               case "Convert to Centroid and Replace":
                  ConvertToCentroidAndReplaceMenuItem_Click(sender, e);
                  break;

               // The graphical peak threshold has its own handler.
               case "Graphical Peak Threshold":
                  GraphicalPeakThresholdMenuItem_Click(sender, e);
                  break;

               //-- Right click popups

               case "Copy Time to Noise Region":
                  // The right-click copy commands each copy a highlighted range into one method
                  // setting: time to the noise region or MFE, mass to MFE, excluded masses or
                  // deconvolution.
                  CopyTimeRangeToNoiseMenuItem_Click(sender, e);
                  break;

               case "Copy Time to MFE":
                  CopyTimeRangeToMFEMenuItem_Click(sender, e);
                  break;

               case "Copy Mass to MFE":
                  CopyMassRangeToMFEMenuItem_Click(sender, e);
                  break;

               case "Copy Mass to ExcludeMasses":
                  CopyMassRangeToExcludeMassesMenuItem_Click(sender, e);
                  break;

               case "Copy Mass to Deconvolution":
                  CopyMassRangeToDeconvolutionMenuItem_Click(sender, e);
                  break;

               // The memory log dump and the undo log display have their own handlers.
               case "Dump Memory Log":
                  DumpMemoryTraceMenuItem_Clicked(sender, e);
                  break;

               case "Show Undo Log":
                  ShowUndoLogMenuItem_Clicked(sender, e);
                  break;

               // Spectrum reconstruction goes to its own handler.
               case "Reconstruct Spectra":
                  ReconstructSpectraMenuItem_Clicked(sender, e);
                  break;

               // The four factory keys share one handler, and the integer passed matches the digit
               // at the end of the key, 1 to 4.
               case "Factory Menu 1":
                  FactoryTemporaryMenuItem_Clicked(sender, e, 1);
                  break;

               case "Factory Menu 2":
                  FactoryTemporaryMenuItem_Clicked(sender, e, 2);
                  break;

               case "Factory Menu 3":
                  FactoryTemporaryMenuItem_Clicked(sender, e, 3);
                  break;

               case "Factory Menu 4":
                  FactoryTemporaryMenuItem_Clicked(sender, e, 4);
                  break;

               // Missing data extraction, cut and paste each call their own handler.
               case "Extract Missing Data":
                  ExtractMissingDataMenuItem_Clicked(sender, e);
                  break;

               case "Cut":
                  CutMenuItem_Clicked(sender, e);
                  break;

               case "Paste":
                  PasteMenuItem_Clicked(sender, e);
                  break;

               // The sequence annotation commands, for modifications, links, chains, digest
               // reagents, matching rules and descriptions, each map to an edit or clear handler
               // of their own.
               case "Edit Modifications":
                  EditModificationsMenuItem_Clicked(sender, e);
                  break;

               case "Clear Modifications":
                  ClearModificationsMenuItem_Clicked(sender, e);
                  break;

               case "Clear All Sequence Annotations":
                  ClearAllSequenceAnnotationsMenuItem_Clicked(sender, e);
                  break;

               case "Edit Links":
                  EditLinksMenuItem_Clicked(sender, e);
                  break;

               case "New Link":
                  NewLinkMenuItem_Clicked(sender, e);
                  break;

               case "Clear Links":
                  ClearLinksMenuItem_Clicked(sender, e);
                  break;

               case "Edit Chains":
                  EditChainsMenuItem_Clicked(sender, e);
                  break;

               case "Edit Digest Reagents":
                  EditDigestReagentsMenuItem_Clicked(sender, e);
                  break;

               case "Edit Matching Rules":
                  EditPeptideMatchingRulesMenuItem_Clicked(sender, e);
                  break;

               case "Edit Sequence Description":
                  EditSequenceDescriptionMenuItem_Clicked(sender, e);
                  break;

               // Mass/subsequence search and sequence matching are single handler calls.
               case "Search for Mass/Subsequence":
                  SearchForMassSubsequenceMenuItem_Clicked(sender, e);
                  break;

               case "Match Sequences":
                  MatchSequencesMenuItem_Clicked(sender, e);
                  break;

               // New and imported sequences have separate handlers.
               case "New Sequence":
                  NewSequenceMenuItem_Clicked(sender, e);
                  break;

               case "Import Sequence":
                  ImportSequenceMenuItem_Clicked(sender, e);
                  break;

               // Digesting needs the sequence editor pane: it is shown first when IsOurPaneOpen
               // reports it closed, the same parent-first rule the Digest Table toggle keeps.
               case "Digest Current Sequence":
                  if (!m_PLMgrUtilities.IsOurPaneOpen(m_sequenceEditorWrapper))
                     SequenceEditorMenuItem_Show(YES, YES, YES, false);
                  // Runs after the editor check, so the editor is already open whichever branch
                  // was taken.
                  DigestCurrentSequenceMenuItem_Clicked(sender, e);
                  break;

               // The "Applied ..." keys each call a handler named for the applied set.
               case "Applied Modifications":
                  AppliedModificationsMenuItem_Clicked(sender, e);
                  break;

               case "Applied Links":
                  AppliedLinksMenuItem_Clicked(sender, e);
                  break;

               case "Applied Digest Reagents":
                  AppliedDigestReagentsMenuItem_Clicked(sender, e);
                  break;

               case "Applied Matching Rules":
                  AppliedPeptideMatchingRulesMenuItem_Clicked(sender, e);
                  break;

               case "Applied Sequence Description":
                  AppliedSequenceDescriptionMenuItem_Clicked(sender, e);
                  break;

               // Copies the result sequence into the method.
               case "Copy Result Sequence to Method":
                  CopyResultSequencetoMethodMenuItem_Clicked(sender, e);
                  break;

               // Image and text annotations are added through separate handlers.
               case "Add Image Annotation":
                  AddImageAnnotationMenuItem_Clicked(sender, e);
                  break;

               case "Add Text Annotation":
                  AddTextAnnotationMenuItem_Clicked(sender, e);
                  break;

               // Annotation and caliper keys share the select, delete, delete-all and properties
               // handlers, so each handler must read the clicked key from e to tell them apart.
               case "Select All Annotations":
               case "Select All Calipers":
                  SelectAllAnnotationMenuItem_Clicked(sender, e);
                  break;

               case "Delete Selected Annotation":
               case "Delete Selected Caliper":
                  DeleteAnnotationMenuItem_Clicked(sender, e);
                  break;

               case "Delete All Annotations":
               case "Delete All Calipers":
                  DeleteAllAnnotationMenuItem_Clicked(sender, e);
                  break;

               case "Annotation Properties":
               case "Caliper Properties":
                  AnnotationPropertiesMenuItem_Clicked(sender, e);
                  break;

               // Both navigation keys use CompoundDetailsNavigation_Clicked; the NavigationType
               // value chooses graphical view or navigator.
               case "Compound Details Navigation":
                  CompoundDetailsNavigation_Clicked(sender, e, NavigationType.GraphicalView);
                  break;

               case "Navigator View":
                  CompoundDetailsNavigation_Clicked(sender, e, NavigationType.Navigator);
                  break;

               // Selecting all compounds and starting quantitation each call one handler.
               case "Select All Compounds":
                  SelectAllCompoundsMenuItems_Click(sender, e);
                  break;
               case "Initiate Quantitation":
                  InitiateQuantitation_Click(sender, e);
                  break;
               //----------- Context menus

               default:
                  // Keys not listed above land here. Only tools that belong to a menu are
                  // dispatched further; a tool with a null OwningMenu ends the click with no
                  // action.
                  if (e.Tool.OwningMenu != null)
                  {
                     // This switch groups the remaining tools by the key of the popup or menu that
                     // owns them, so the owning menu's key picks the handler whatever the tool's
                     // own key is.
                     switch (e.Tool.OwningMenu.Key)
                     {
                        case "SettingsEditorPopupMenu":
                           SettingsPopupMenuItems_Click(sender, e);
                           break;

                        case "ConfigurationPopupMenu":
                           // Configuration popup items go to the dynamic configuration handler
                           // with string.Empty as the third argument, the same call used for
                           // script formula items further down.
                           DynamicConfigurationPopupMenuItems_Click(sender, e, string.Empty);
                           break;

                        // Both column popups share AddColumnsMenuItems_Click.
                        case "Add Integration Columns":
                        case "Add SampleInfo Columns":
                           AddColumnsMenuItems_Click(sender, e);
                           break;

                        // The plot title popups share PlotTitlePopupMenuItems_Click and pass the
                        // wrapper of the pane whose title was used, so one handler serves each
                        // plot.
                        case "ChromResultsTitlePopupMenu":
                           PlotTitlePopupMenuItems_Click(sender, e, m_chromResultsWrapper);
                           break;

                        case "SpectrumResultsTitlePopupMenu":
                           PlotTitlePopupMenuItems_Click(sender, e, m_msResultsWrapper);
                           break;

                        case "SpectrumViewTitlePopupMenu":
                           PlotTitlePopupMenuItems_Click(sender, e, m_msPreviewWrapper);
                           break;

                        case "UVResultsTitlePopupMenu":
                           // The UV title popup serves three panes. The owning menu's
                           // SharedProps.Tag, read as IUIMenuTag, names the pane through its
                           // QualAppUIComponents; with no tag, uiComponent keeps the enum's
                           // default value.
                           QualAppUIComponents uiComponent = default(QualAppUIComponents);
                           if (e.Tool.OwningMenu.SharedProps.Tag != null)
                              uiComponent = (e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag).QualAppUIComponents;
                           // The id is compared against UV, deconvolution and difference results
                           // in that order and the first match picks the wrapper; a value equal to
                           // none of the three Ids calls no handler.
                           if (uiComponent == m_uvResultsWrapper.Id)
                              PlotTitlePopupMenuItems_Click(sender, e, m_uvResultsWrapper);
                           else if (uiComponent == m_deconvolutionResultsWrapper.Id)
                              PlotTitlePopupMenuItems_Click(sender, e, m_deconvolutionResultsWrapper);
                           else if (uiComponent == m_differenceResultsWrapper.Id)
                              PlotTitlePopupMenuItems_Click(sender, e, m_differenceResultsWrapper);
                           break;

                        // Tools from these popups, and from File, Method and Assign Color
                        // Definition below, end here with no action when their keys did not match
                        // a case above.
                        case "ChromResultsPopupMenu":
                        case "SpectrumResultsPopupMenuTool":
                        case "SpectrumViewMenuTool":
                        case "TreeviewPopupMenu":
                           break;

                        case "File":
                           break;

                        case "Method":
                           break;

                        // Items of the Scripts menu run through ScriptsMenuItem_Click with
                        // QualScripts.Settings and YES.
                        case "Scripts":
                           ScriptsMenuItem_Click(sender, e, QualScripts.Settings, YES);
                           break;

                        case "Assign Color Definition":
                           break;

                        // Workflow, wizard and export items each go to one handler that works out
                        // the chosen item from e.
                        case "WorkflowPopupMenu":
                           WorkflowMenuItem_Click(sender, e);
                           break;

                        case "WizardsPopupMenu":
                           WizardsMenuItem_Click(sender, e);
                           break;

                        case "Export":
                           Export_Click(sender, e);
                           break;

                        default:
                           // For any other owning menu, the tool's own SharedProps.Tag is read as
                           // IUIMenuTag and its IDataItem decides the handler. A null IDataItem,
                           // or an ItemGroup other than the two tested, ends with no action.
                           IDataItem pwt = (e.Tool.SharedProps.Tag as IUIMenuTag).IDataItem;
                           if (pwt != null)
                           {
                              if (pwt.ItemGroup == ItemGroup.SettingFormulaItem)
                              {  // Displays combo popup in the command bar
                                 // Setting formula items go to the settings popup handler, the
                                 // same one used for SettingsEditorPopupMenu above.
                                 SettingsPopupMenuItems_Click(sender, e);
                              }
                              else if (pwt.ItemGroup == ItemGroup.ScriptFormulaItem)
                              {
                                 // Script formula items reuse the dynamic configuration handler
                                 // with string.Empty, as ConfigurationPopupMenu does.
                                 DynamicConfigurationPopupMenuItems_Click(sender, e, string.Empty);
                              }
                           }
                           break;
                     }
                  }
                  // Closes the default branch; the click is finished whether or not any inner case
                  // called a handler.
                  break;
            }
         }
         catch (Exception ex)
         {
            // The trace line is written only when traceSwitch.TraceError is on, using the
            // TraceMessages.Caught format with the exception message.
            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
            // The exception is shown to the user in every case and is not rethrown, so the
            // ToolClick event returns normally and the toolbar stays usable after a failing
            // handler.
            DisplayUserMessage.Show(ex);
         }
      }
   }
}
