/*
 * Turns menu and toolbar clicks on the main form into application-layer commands for finding
 * compounds, creating a manual compound from highlighted deconvolution peaks, integrating and
 * deconvoluting, finding spectrum peaks, clearing several kinds of results and extracting
 * chromatograms. Most handlers build a command, copy the clicked tool's resolved tooltip text into
 * its Description and pass it to SendAsyncToAppLayer; the manual-compound and parameter-setting
 * steps use SendSynchronouslyToAppLayer. When several analyses could be processed, a modal
 * SelectAnalysisDialog asks which ones, and the chosen item IDs go to the command; otherwise null
 * is passed for the IDs. Target ranges, when the caller asks for them, come from the IUIMenuTag
 * held in the tool's SharedProps.Tag. Most handlers show MSDAApplicationException to the user and
 * trace and rethrow every other exception.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;


using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  /// <summary>
  /// The main UI for the Qualitative application.
  /// It displays menus and toolbars and manages a user control
  /// wrapper object for each QualAppUIComponent
  /// (PeakListView, DataBrowser, AnalysisHeader, etc).
  /// </summary>
  internal partial class QualForm : Form
  {
    #region Menu Item Clicked Methods

    /// <summary>
    /// Figure out what the menu item click is, and perform the correct action. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FindCompounds_Click( object sender, ToolClickEventArgs e, bool useRanges )
    {
      // The Start trace pairs with the Finish trace in the finally block, so Finish is written on
      // every exit, including when an exception is rethrown.
      System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Start );
      try
      {
        // Stays null unless one of the two command-building paths below runs.
        QualCommandBase appCommand = null;
        // The "Find Mass Hunter" keys never assign this, so they keep NoOperation. A key that
        // matches no branch also keeps it.
        AppOperations appOperation = AppOperations.NoOperation;

        // Starting empty means an unmatched key reaches the else branch with zero analyses and
        // builds a command with null IDs.
        IDataItem[] analysisFiles = new IDataItem[ 0 ];
        // All analysis files in the state, not only applicable ones. They are used only in the
        // count test that decides whether to show the dialog.
        IDataItem[] analysisFilesInProteinAnalysis = m_PLState.AnalysisFileNodes;
        // The dialog target is the same for every operation; only the help topic changes per
        // branch.
        SelectAnalysisTarget target = SelectAnalysisTarget.Qualitative_FindCompounds;

        // Default help topic, kept by the Mass Hunter keys and by unmatched keys.
        QualHelpIds myHelpTopic = QualHelpIds.DFC_Find_Compounds_Dlg;

        // Each operation has three tool keys: plain, Over Ranges and Entire Chromatogram. All
        // three map to the same operation, and whether ranges are used comes from the useRanges
        // argument, not from the key.
        if ( e.Tool.Key == "Find Manual MSMS" ||
             e.Tool.Key == "Find Manual MSMS Over Ranges" ||
             e.Tool.Key == "Find Manual MSMS Entire Chromatogram" )
        {
          appOperation = AppOperations.MsMsManual;
          analysisFiles = CmdFindCompounds.GetApplicableAnalyses( m_AppManager, appOperation );
          myHelpTopic = QualHelpIds.DFC_Find_MsMs_Manual_Dlg;
        }
        else if ( e.Tool.Key == "Find Mass Hunter" ||
                  e.Tool.Key == "Find Mass Hunter Over Ranges" ||
                  e.Tool.Key == "Find Mass Hunter Entire Chromatogram" )
        {
          // appOperation is still NoOperation at this point, so applicability is queried for that
          // value.
          analysisFiles = CmdFindCompounds.GetApplicableAnalyses( m_AppManager, appOperation );
        }
        else if ( e.Tool.Key == "Find by Auto MSMS" ||
                  e.Tool.Key == "Find by Auto MSMS Over Ranges" ||
                  e.Tool.Key == "Find by Auto MSMS Entire Chromatogram" )
        {
          appOperation = AppOperations.Automated;
          analysisFiles = CmdFindCompounds.GetApplicableAnalyses( m_AppManager, appOperation );
          myHelpTopic = QualHelpIds.DFC_Find_Auto_MSMS_Dlg;
        }
        else if ( e.Tool.Key == "Find by Formula" ||
                  e.Tool.Key == "Find by Formula Over Ranges" ||
                  e.Tool.Key == "Find by Formula Entire Chromatogram" )
        {
          appOperation = AppOperations.FormulaManual;
          analysisFiles = CmdFindCompounds.GetApplicableAnalyses( m_AppManager, appOperation );
          myHelpTopic = QualHelpIds.DFC_Find_By_Formula;
        }
        else if ( e.Tool.Key == "Find by Formula Extract Manual Compound(s)" )
        {
          // This operation has a single tool key, with no range variants, but it shares the
          // formula help topic.
          appOperation = AppOperations.FormulaExtractedManual;
          analysisFiles = CmdFindCompounds.GetApplicableAnalyses( m_AppManager, appOperation );
          myHelpTopic = QualHelpIds.DFC_Find_By_Formula;
        }
        else if ( e.Tool.Key == "Find by Chromatogram Deconvolution" ||
                  e.Tool.Key == "Find by Chromatogram Deconvolution Over Ranges" ||
                  e.Tool.Key == "Find by Chromatogram Deconvolution Entire Chromatogram" )
        {
          appOperation = AppOperations.LcChromDeconv;
          analysisFiles = CmdFindCompounds.GetApplicableAnalyses( m_AppManager, appOperation );
          myHelpTopic = QualHelpIds.DFC_Find_By_LC_Chrom_Deconv;
        }
        else if ( e.Tool.Key == "Find by Maximum Entropy"  ||
                  e.Tool.Key == "Find by Maximum Entropy Over Ranges" ||
                  e.Tool.Key == "Find by Maximum Entropy Entire Chromatogram" )
        {
          appOperation = AppOperations.MaxEntropy;
          analysisFiles = CmdFindCompounds.GetApplicableAnalyses( m_AppManager, appOperation );
          myHelpTopic = QualHelpIds.DFC_Find_By_Max_Entropy;
        }
        else if ( e.Tool.Key == "Find by MRM" ||
                  e.Tool.Key == "Find by MRM Over Ranges" ||
                  e.Tool.Key == "Find by MRM Entire Chromatogram" )
        {
          appOperation = AppOperations.MrmFramework;
          analysisFiles = CmdFindCompounds.GetApplicableAnalyses( m_AppManager, appOperation );
          myHelpTopic = QualHelpIds.DFC_Find_By_MRM_Settings;
        }
        else if ( e.Tool.Key == "Find by Integration" ||
                  e.Tool.Key == "Find by Integration Over Ranges" ||
                  e.Tool.Key == "Find by Integration Entire Chromatogram" )
        {
          appOperation = AppOperations.Integrator;
          // Integration uses a separate applicability query that takes no operation argument.
          analysisFiles = CmdFindCompoundsByIntegration.GetApplicableAnalyses( m_AppManager );
          myHelpTopic = QualHelpIds.DFC_Find_By_Integration;
        }

        // Stays null when useRanges is false, and null is then passed to the command.
        RangeCollection targetRanges = null;
        if (useRanges)
        {
          // The 'as' cast yields null if the Tag is not an IUIMenuTag. Reading RangeCollection
          // then throws, and the general catch traces and rethrows it.
          targetRanges = ( e.Tool.SharedProps.Tag as IUIMenuTag ).RangeCollection;
        }

        // The dialog opens when more than one analysis is applicable, or when exactly one is
        // applicable while the state holds several files. For example, 1 applicable of 3 loaded
        // shows the dialog; 1 of 1 skips it; 0 applicable goes to the else branch.
        if ( (analysisFiles.Length > 1) || 
             ((analysisFiles.Length > 0) && (analysisFilesInProteinAnalysis.Length > 1)) )
        {
          int cnt = 0;
          // Sort the analyses from low to high application order.
          IDataItem[] sortedAnalyses = DataItem.SortByApplicationOrder( analysisFiles );
          // Determine which of these may need to be highlighted in the dialog.
          IDataItem[] itemsToHighlight = new IDataItem[ sortedAnalyses.Length ];
          foreach ( IDataItem analysisFile in sortedAnalyses )
          {
            if ( analysisFile.DisplayPreferences.Exhibit )
            {
              itemsToHighlight[ cnt ] = analysisFile;
              cnt++;
            }
          }
          // Show the dialog.
          SelectAnalysisDialog analysisDialog = new SelectAnalysisDialog();
          analysisDialog.AnalysisFiles = sortedAnalyses;
          analysisDialog.HighlightFiles = itemsToHighlight;
          // Tells the shared dialog which kind of request it is serving.
          analysisDialog.TargetDialog = target;

          // Set help related information
          InitializeOurHelp( analysisDialog, myHelpTopic );
          
          // Keeps the modal dialog from getting its own taskbar button.
          analysisDialog.ShowInTaskbar = false;
          // Blocks until the user closes the dialog.
          DialogResult dr = analysisDialog.ShowDialog();
          // Create the command.
          if ( (dr == DialogResult.Yes) && (analysisDialog.SelectedFiles != null) )
          {
            // IDs keep the order of SelectedFiles.
            int[] analysisFileItemIds = new int[ analysisDialog.SelectedFiles.Length ];
            cnt = 0;
            foreach ( IDataItem analysisFile in analysisDialog.SelectedFiles )
            {
              analysisFileItemIds[ cnt++ ] = analysisFile.ItemID;
            }
            appCommand = new CmdFindCompounds( m_AppManager, appOperation, analysisFileItemIds
              , targetRanges);

            // The command's description is the tool's resolved tooltip text.
            appCommand.Description = e.Tool.ToolTipTextResolved;
            SendAsyncToAppLayer( appCommand );
          }
        }
        else
        {
          // Passes null IDs instead of a one-element list when there is at most one applicable
          // analysis, or the single applicable one is the only file loaded.
          appCommand = new CmdFindCompounds( m_AppManager, appOperation, null, targetRanges );
          appCommand.Description = e.Tool.ToolTipTextResolved;
          SendAsyncToAppLayer( appCommand );
        }
      }
      catch ( MSDAApplicationException appEx )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, appEx.Message );
        DisplayUserMessage.Show( appEx );
      }
      catch ( Exception ex )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }

    /// <summary>
    /// Callers of this method will have selected an ROI on a Graph.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FindManualFbFCompounds_Click( object sender, ToolClickEventArgs e, bool useRanges)
    {
      // Same Start/Finish tracing and exception handling as FindCompounds_Click.
      System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Start );
      try
      {
        RangeCollection targetRanges = null;
        if (useRanges)
        {
          // Same 'as' cast as in FindCompounds_Click: a Tag that is not an IUIMenuTag causes an
          // exception that is traced and rethrown.
          targetRanges = ( e.Tool.SharedProps.Tag as IUIMenuTag ).RangeCollection;
        }

        // A CmdManualFbFCpd held as CmdFindCompounds, built with null analysis IDs; no selection
        // dialog is shown here.
        CmdFindCompounds appCommand = new CmdManualFbFCpd(m_AppManager, null, targetRanges );
        // The description is a fixed string, not the tool's tooltip text as in the other handlers.
        appCommand.Description = "Manual FbF Compound Extraction";
        SendAsyncToAppLayer( appCommand );
      }
      catch ( MSDAApplicationException appEx )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, appEx.Message );
        DisplayUserMessage.Show( appEx );
      }
      catch ( Exception ex )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }

    /// <summary>
    /// Callers of this method will have peak(s) highlighted on the Graph (from deconvolution processing).
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CreateCompoundFromHighlightedPeaks_Click( object sender, ToolClickEventArgs e )
    {
      // This handler writes no Start/Finish trace and has no MSDAApplicationException catch, so
      // every exception is traced and rethrown.
      try
      {
        RangeCollection ranges;
        int itemId;

        // When the guard fails, the handler returns silently and no command is built.
        bool isOK = IsCommand_CreateCompoundFromHighlightedPeaks_Allowed( out ranges, out itemId );
        if ( ! isOK )
        {
          return;
        }

        // The initial value is also the result for any key other than the two tested below.
        AppOperations ao = AppOperations.ManualCompoundAverageMass;
        if ( e.Tool.Key == "Manual Add Average Mass" )
        {
          ao = AppOperations.ManualCompoundAverageMass;
        }
        else if ( e.Tool.Key == "Manual Add Highest Peak" )
        {
          ao = AppOperations.ManualCompoundMaxIntensity;
        }

        CmdCreateManualCpdFromDeconvolutedSpectrum cmd;
        cmd = new CmdCreateManualCpdFromDeconvolutedSpectrum( m_AppManager,itemId,ranges,ao );

        cmd.Description = e.Tool.ToolTipTextResolved;
        // Sent synchronously, unlike the find and clear commands, so the call returns only after
        // the app layer has handled it.
        SendSynchronouslyToAppLayer( cmd );
      }
      catch (System.Exception ex)
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
    }
    
    /// <summary>
    /// Checks that the deconvolution results view is active and has a highlighted item with a real
    /// drag selection. It returns that item's ID and ranges for
    /// CreateCompoundFromHighlightedPeaks_Click.
    /// </summary>
    private bool IsCommand_CreateCompoundFromHighlightedPeaks_Allowed( out RangeCollection ranges, out int itemId )
    {
        // The out values are reset first, so every false return leaves ranges null and itemId 0.
        ranges = null;
        itemId = 0;

        // No active docked pane means there is no view to take peaks from.
        DockableControlPane activePane = ultraDockManager1.ActivePane;
        if ( activePane == null )
        {
          return false;
        }

        // The pane's Tag is read directly as a QualAppUIComponents value. This cast throws if the
        // Tag holds something else.
        QualAppUIComponents activeUIComponent = ( QualAppUIComponents )( activePane.Tag );
        // Determine active user control wrapper object
        IUIWrapper activeWrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId( activeUIComponent );

        // Only the deconvolution results wrapper qualifies; any other active view returns false.
        if ( activeWrapper == m_deconvolutionResultsWrapper )
        {
          IDataItem[] items = m_deconvolutionResultsWrapper.DataItemQueryRunDelegate();
          // The first highlighted item wins, and later highlighted items are ignored.
          foreach( IDataItem item in items )
          {
            if (item.DisplayPreferences.Highlighted == true)
            {
                itemId = item.ItemID;
                break;
            }
          }

          // An ID of 0 is used as the "nothing highlighted" marker.
          if ( itemId == 0 )
          {
            return false;
          }

          // Selected ranges are taken from the graphics display for that one item.
          ranges = m_deconvolutionResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges( itemId );
          if ( ranges == null )
          {
            return false;
          }

          // A single range whose Start equals its End comes from a click, not a drag. For example,
          // [5.2, 5.2] is rejected and [5.0, 5.4] is accepted. With two or more ranges, no check
          // is made.
          if ( ranges.Count == 1 )
          {
            IRange r = ranges[0];
            if ( r.Start == r.End )
            {
              // We don't support clicking, only rubber band selection.
              // Condition occurs when the user has not dragged his mouse, only clicked-n-released.
              return false;
            }
          }

          return true;
        }

        return false;
    }
    
    /// <summary>
    /// Figure out what the menu item click is, and perform the correct action.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void IntegrateAndDeconvolutePeakSpectra_Click( object sender, ToolClickEventArgs e, bool useRanges )
    {
      // Same Start/Finish tracing as the other handlers.
      System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Start );
      try
      {
        RangeCollection targetRanges = null;
        if (useRanges)
        {
          targetRanges = ( e.Tool.SharedProps.Tag as IUIMenuTag ).RangeCollection;
        }

        // Only the optional ranges are passed; no analysis dialog is shown. With just the general
        // catch, an MSDAApplicationException here is rethrown rather than shown to the user.
        CmdFindProteinsFromChromatograms appCommand = new CmdFindProteinsFromChromatograms( m_AppManager,
          targetRanges);
        appCommand.Description = e.Tool.ToolTipTextResolved;
        SendAsyncToAppLayer( appCommand );
      }
      catch ( Exception ex )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }

    /// <summary>
    /// Figure out what the menu item click is, and perform the correct action:
    /// Find peaks in spectra.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FindSpectrumPeaksMenuItem_Click( object sender, ToolClickEventArgs e )
    {
      System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Start );
      try
      {
        // Takes only the app manager, with no selection or ranges, and uses the same rethrow-only
        // exception handling.
        CmdFindPeaksInSpectra appCommand = new CmdFindPeaksInSpectra( m_AppManager );
        appCommand.Description = e.Tool.ToolTipTextResolved;
        SendAsyncToAppLayer( appCommand );
      }
      catch ( Exception ex )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }


    /// <summary>
    /// Figure out what the menu item click is, and perform the correct action:
    /// Clear Find Compounds results.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ClearFindCompoundsResults_Click( object sender, ToolClickEventArgs e )
    {
      System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Start );
      try
      {
        // Stays null if the user cancels the dialog, and the null check below then sends nothing.
        CmdClearFindCompoundResults cmd = null;

        IDataItem[] analysisFiles = m_PLState.AnalysisFileNodes;
        IDataItem[] analysisFilesExhibitOn = m_PLState.AnalysisFileExhibitOnNodes;
        // Unlike FindCompounds_Click, this counts every loaded analysis, not just applicable ones.
        if ( analysisFiles.Length > 1 )
        {
          // Prompt user for which analyses contain find compounds results to be cleared.
          SelectAnalysisDialog analysisDialog = new SelectAnalysisDialog();
          analysisDialog.AnalysisFiles = analysisFiles;
          // Analyses with Exhibit turned on are highlighted in the dialog.
          analysisDialog.HighlightFiles = analysisFilesExhibitOn;
          analysisDialog.TargetDialog = SelectAnalysisTarget.Qualitative_ClearFindCompoundsResults;

          // Set help related information
          InitializeOurHelp( analysisDialog, QualHelpIds.DFC_Clear_Find_Compounds_Results );

          analysisDialog.ShowInTaskbar = false;
          // Blocks until the user closes the dialog; only Yes with a selection creates a command.
          DialogResult dr = analysisDialog.ShowDialog();

          // Create the command.
          if ( (dr == DialogResult.Yes) && (analysisDialog.SelectedFiles != null) )
          {
            int[] analysisFileItemIds = new int[ analysisDialog.SelectedFiles.Length ];
            for ( int i = 0; i < analysisDialog.SelectedFiles.Length; i++ )
            {
              // IDs keep the order of SelectedFiles.
              analysisFileItemIds[ i ] = analysisDialog.SelectedFiles[ i ].ItemID;
            }

            cmd = new CmdClearFindCompoundResults( m_AppManager, analysisFileItemIds );
          }
        }
        else
        {
          // With zero or one analysis loaded, null IDs are passed and no prompt is shown.
          cmd = new CmdClearFindCompoundResults( m_AppManager, null );
        }

        if ( cmd != null )
        {
          cmd.Description = e.Tool.ToolTipTextResolved;
          SendAsyncToAppLayer( cmd );
        }
      }
      catch ( MSDAApplicationException appEx )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, appEx.Message );
        DisplayUserMessage.Show( appEx );
      }
		  catch (System.Exception ex)
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }
    
    /// <summary>
    /// Figure out what the menu item click is, and perform the correct action:
    /// Clear identification compounds results.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ClearIdentificationCompoundsResults_Click( object sender, ToolClickEventArgs e )
    {
      System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Start );
      try
      {
        // No prompt is shown; only the app manager is passed.
        CmdClearCpdProcessingResults cmd = new CmdClearCpdProcessingResults( m_AppManager );
        cmd.Description = e.Tool.ToolTipTextResolved;
        SendAsyncToAppLayer( cmd );
      }
      catch ( MSDAApplicationException appEx )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, appEx.Message );
        DisplayUserMessage.Show( appEx );
      }
		  catch (System.Exception ex)
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }
    
    /// <summary>
    /// Figure out what the menu item click is, and perform the correct action:
    /// Clear chrom processing results.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ClearChromResultsMenuItem_Click(object sender, ToolClickEventArgs e)
    {
      System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Start );
      try
      {
        // This handler and the next differ only in this flag: false here, true for the "chrom and
        // peak spectra" variant.
        CmdClearChromProcessingResults cmd = new CmdClearChromProcessingResults( m_AppManager, false );
        cmd.Description = e.Tool.ToolTipTextResolved;
        SendAsyncToAppLayer( cmd );
      }
      catch ( System.Exception ex )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }

    /// <summary>
    /// Figure out what the menu item click is, and perform the correct action:
    /// Clear chrom and spectra processing results.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ClearChromAndPeakSpectraResultsMenuItem_Click( object sender, ToolClickEventArgs e )
    {
      System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Start );
      try
      {
        // True selects the variant that also covers peak spectra, per the handler's summary.
        CmdClearChromProcessingResults cmd = new CmdClearChromProcessingResults( m_AppManager, true );
        cmd.Description = e.Tool.ToolTipTextResolved;
        SendAsyncToAppLayer( cmd );
      }
      catch ( System.Exception ex )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }

    /// <summary>
    /// Figure out what the menu item click is, and perform the correct action:
    /// Clear deconvolution spectra results.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ClearSpectrumResultsMenuItem_Click( object sender, ToolClickEventArgs e )
    {
      System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Start );
      try
      {
        // No prompt is shown, and any exception is traced and rethrown.
        CmdClearSpectraProcessingResults cmd = new CmdClearSpectraProcessingResults( m_AppManager );
        cmd.Description = e.Tool.ToolTipTextResolved;
        SendAsyncToAppLayer( cmd );
      }
      catch ( System.Exception ex )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }

    #endregion // Menu Item Clicked Methods

    /// <summary>
    /// Figure out what the menu item click is, and perform the correct action:
    /// Extract Chrom.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ExtractChrom_Click( object sender, ToolClickEventArgs e )
    {
      System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Start );
      try
      {
        //PSetExtractChrom has users' last used settings stored and used as default
        PSetExtractChrom tmpPSetExtractChrom = m_AppManager[QualInMemoryMethod.ParamKeyExtractChromatogram]
                                                 as PSetExtractChrom;
        PSetExcludeMass tmpPSetExcludeMass = m_AppManager[QualDAMethod.ParamKeyMassExclusionRange] 
                                                 as PSetExcludeMass;
  
        // The elements are assigned without 'new', which works only because PSetReferences is a
        // value type. Slot 0 must hold the extract-chromatogram set, because the code after the
        // dialog reads ParaSets[0] as PSetExtractChrom.
        PSetReferences[] msmsPSets = new PSetReferences[2];
        msmsPSets[0].OriginalPSet = tmpPSetExtractChrom;
        // The dialog edits the clone in CurrentPSet, so the stored settings change only when
        // CmdSetParameters is sent below.
        msmsPSets[0].CurrentPSet = (PSetExtractChrom)tmpPSetExtractChrom.Clone();
        msmsPSets[1].OriginalPSet = tmpPSetExcludeMass;
        msmsPSets[1].CurrentPSet = (PSetExcludeMass)tmpPSetExcludeMass.Clone();

        ExtractChromFromAnalysisDlg analysisDialog = new ExtractChromFromAnalysisDlg();

        analysisDialog.AnalysisFiles = m_PLState.AnalysisFileNodes;
        // Analyses tied to any highlighted data are preselected as highlights.
        analysisDialog.HighlightFiles = m_PLState.AnalysisFilesAssociatedWithAllHighlightedData;
        analysisDialog.ParaSets = msmsPSets;

        // Set help related information
        InitializeOurHelp( analysisDialog, QualHelpIds.CLM_Dialog );

        // Attaches a right-click menu to the dialog before it is shown.
        SetRightClickMenu(analysisDialog);        
        analysisDialog.ShowInTaskbar = false;
        DialogResult dr = analysisDialog.ShowDialog();
        // This dialog confirms with OK, unlike SelectAnalysisDialog's Yes.
        if ( (dr == DialogResult.OK) && (analysisDialog.SelectedFiles != null) )
        {
          int cnt = 0;
          int[] analysisFileItemIds = new int[ analysisDialog.SelectedFiles.Length ];
          foreach ( IDataItem item in analysisDialog.SelectedFiles )
          {
            analysisFileItemIds[ cnt ] = item.ItemID;
            cnt++;
          }

          // An empty selection sends neither the parameter command nor the extraction.
          if ( cnt > 0)
          {
            // set psets
            try
            {
              // The settings editor's auto-show is turned off while the parameters are applied.
              // The finally block turns it back on even if the send throws.
              m_PLState.AutoShowSettingsEditor = false;
              IParameterSet[] psets = new IParameterSet[2] {
                analysisDialog.ParaSets[0].CurrentPSet,
                analysisDialog.ParaSets[1].CurrentPSet
              };
              // Both edited sets are applied synchronously, so they are stored before the
              // extraction command is queued.
              CmdSetParameters cmds = new CmdSetParameters( m_AppManager, psets );
              cmds.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams( psets );
              SendSynchronouslyToAppLayer( cmds );
            }
            finally
            {
              m_PLState.AutoShowSettingsEditor = true;
            }

            // Extract Chrom
            {
              // The same edited set is also passed directly to the extraction command.
              PSetExtractChrom selectedPSetExtractChrom = analysisDialog.ParaSets[0].CurrentPSet as 
                                              PSetExtractChrom;
              CmdExtractChromatogram cmd = new CmdExtractChromatogram(
                m_AppManager, 
                analysisFileItemIds,
                selectedPSetExtractChrom);

              cmd.Description = e.Tool.ToolTipTextResolved;
              // Only the extraction is asynchronous; the parameter update above has already
              // finished.
              SendAsyncToAppLayer( cmd );
            }
          }
        }
      }
      catch ( MSDAApplicationException appEx )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, appEx.Message );
        DisplayUserMessage.Show( appEx );
      }
      catch ( Exception ex )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }


    /// <summary>
    /// There is no Start trace here, but the finally block still writes Finish.
    /// </summary>
    private void ExtractEICOverRanges_Click( object sender, ToolClickEventArgs e )
    {
      try
      {
        // The context-menu arguments travel on the tool's IUIMenuTag. Both 'as' casts yield null
        // on a type mismatch, and reading ePlot.Ranges then throws, which is traced and rethrown.
        UIDisplayContextMenuEventArgs eInput = ( e.Tool.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs;
         UIDisplayPlotContextMenuEventArgs ePlot = eInput as UIDisplayPlotContextMenuEventArgs;

         // Delegates with the EIC type, the plot's ranges and data item, and the tooltip text as
         // the description.
         ExtractChromOverRanges_Click( ChromType.Eic, 
                                       ePlot.Ranges, 
                                       ePlot.DataItem, 
                                       e.Tool.ToolTipTextResolved );
      }
      catch ( MSDAApplicationException appEx )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, appEx.Message );
        DisplayUserMessage.Show( appEx );
      }
      catch ( Exception ex )
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf( traceSwitch.TraceInfo, TraceMessages.Finish );
      }
    }

  }
}
