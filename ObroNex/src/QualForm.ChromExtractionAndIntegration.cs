/*
 * Turns toolbar and context-menu clicks on the main form into application-layer commands for
 * chromatogram extraction, spectrum extraction, smoothing and integration. Each handler gathers
 * its inputs from the clicked tool's tag, the shared extraction parameter set held by
 * m_AppManager, m_PLState or a file-selection dialog. It then builds one command, sets the
 * command's Description from the tool's tooltip text and passes it to SendAsyncToAppLayer. The two
 * range-based chromatogram paths first write the user's ranges into the shared PSetExtractChrom
 * and then build a one-item request from it with a FilterPropagator, so those two steps must stay
 * in that order. Handlers that catch MSDAApplicationException separately trace it and show it to
 * the user; any other exception is traced and rethrown, and every handler traces a finish message
 * in its finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Win32;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class QualForm : Form
	{
		#region Extract Chromatogram

		/// <summary>
		/// Builds and sends one chromatogram extraction for a single data item from the user's
		/// ranges. An item under a CEF analysis returns at once with nothing sent. A wavelength
		/// chromatogram uses only the first range, clamped to the signal-wavelength limits; every
		/// other type goes through the include-mass-range path. An empty collection throws in both
		/// paths, and that exception reaches the general catch, so it is traced and rethrown rather
		/// than shown.
		/// </summary>
		private void ExtractChromOverRanges_Click(ChromType chromatogramType,
		  RangeCollection ranges, IDataItem item, string description)
		  {
			  try
			  {
				  if (ParentIsCEF(item))
				  {
					  return; //CEF Data is read only
				  }

				  // Values written to this shared parameter set below are read back from it when
				  // the request is built, so they also stay there for later extractions.
				  PSetExtractChrom extractParameters = m_AppManager[QualInMemoryMethod.ParamKeyExtractChromatogram]
					  as PSetExtractChrom;

				  // The incoming ranges take the precision settings of the ranges already held in
				  // the parameter set before they are assigned or read.
				  ranges.PrecisionDigits = extractParameters.IncludeMassRanges.PrecisionDigits;
				  ranges.PrecisionType = extractParameters.IncludeMassRanges.PrecisionType;

				  if (chromatogramType == ChromType.Wavelength)
				  {
					  // Get the ranges from the temporary range collection and move them over
					  // to the signal wavelength.
					  if (ranges.Count >= 1)
					  {
						  // Get the Start and End of the range. These may be adjusted
						  // to reflect the signal wave length limits.
						  IRange range = ranges[0];
						  double start = range.Start;
						  double end = range.End;

						  // Clamping happens only when a signal wavelength is already set. Start
						  // and end are each pulled into the Minimum to Maximum span of the first
						  // limit pair. For example, with limits 190 to 400, a range of 180 to 450
						  // becomes 190 to 400, and a range of 420 to 450 collapses to 400 to 400.
						  if (extractParameters.SignalWavelength != null)
						  {
							  // Get the limits on the Signal Wavelength.
							  IRangeParameter hardLimits =
								  extractParameters.GetParameter(PSetExtractChrom.KeySignalWavelength) as
								  IRangeParameter;
							  RangeParameterLimit limits = hardLimits.Limits;
							  DoubleParameterLimit absoluteMaxMinLimits = limits.First;

							  // If the start or end is outside the range, adjust them.
							  if (start < absoluteMaxMinLimits.Minimum)
							  {
								  start = absoluteMaxMinLimits.Minimum;
							  }
							  else if (start > absoluteMaxMinLimits.Maximum)
							  {
								  start = absoluteMaxMinLimits.Maximum;
							  }
							  if (end > absoluteMaxMinLimits.Maximum)
							  {
								  end = absoluteMaxMinLimits.Maximum;
							  }
							  else if (end < absoluteMaxMinLimits.Minimum)
							  {
								  end = absoluteMaxMinLimits.Minimum;
							  }
						  }

						  // Create a new range.
						  IRange signalWavelengthRange = null;
						  // A zero-width range, whether picked as a single point or produced by
						  // clamping, becomes a center/width range at that point with 4.0 as its
						  // second argument.
						  if (start == end)
						  {
							  signalWavelengthRange = new CenterWidthRange(start, 4.0);
						  }
						  else if (range is IMinMaxRange)
						  {
							  // For a min/max input the midpoint becomes the center; for example
							  // 190 to 400 gives halfWidth 105 and CenterWidthRange(295, 105).
							  double halfWidth = (end - start) / 2.0;
							  signalWavelengthRange = new CenterWidthRange(start + halfWidth, halfWidth);
						  }
						  else if (range is ICenterWidthRange)
						  {
							  ICenterWidthRange inputRange = range as ICenterWidthRange;
							  // A center/width input keeps its own width. The center is the
							  // midpoint of start and end, after any clamping.
							  signalWavelengthRange = new CenterWidthRange((start + end) / 2.0, inputRange.Width);
						  }
						  else
						  {
							  // Only min/max and center/width ranges are converted; any other
							  // range type stops the extraction here.
							  throw new NullReferenceException("Unusable range defined");
						  }
						  if (signalWavelengthRange != null)
						  {
							  signalWavelengthRange.DataUnit = range.DataUnit;
							  signalWavelengthRange.DataValueType = range.DataValueType;

							  signalWavelengthRange.CopyFrom(range);
							  try
							  {
								  // Assigning the signal wavelength can throw. Any failure is
								  // rewrapped as an MSDAApplicationException carrying a
								  // numeric-range message, so the outer handler shows it to the
								  // user instead of rethrowing it.
								  extractParameters.SignalWavelength = signalWavelengthRange;
							  }
							  catch (Exception exc)
							  {
								  IUserMessage msg =
									  new PLUserMessage(PLMessage.MSG_CHECK_RESULT_NUMERIC_RANGE, exc.Message);

								  MSDAApplicationException throwMe = new MSDAApplicationException(msg);
								  throw throwMe;
							  }
						  }
					  }
					  else
					  {
						  throw new NullReferenceException("No range defined");
					  }

					  // Create an extract chromatogram parameter set for one mass at a time.
					  IFilterPropagator propagator = new FilterPropagator();
					  // The request is built from the SignalWavelength just assigned, with the
					  // item's inner object as the only spectrum. The command targets only the
					  // item's data source.
					  PSetExtractChrom extractChromOneRange = propagator.CreateChromatogramRequest(
						  extractParameters.SignalWavelength, new ISpectrum [] {item.InnerDataObject as ISpectrum}) as
						  PSetExtractChrom;
					  CmdExtractChromatogram cmdExtChr =
						  new CmdExtractChromatogram(m_AppManager, new int[] {item.DataSourceID}, extractChromOneRange);
					  cmdExtChr.Description = description;
					  SendAsyncToAppLayer(cmdExtChr);
				  }
				  else
				  {
					  // When m_PLState accepts the ranges, the whole collection replaces the
					  // include mass ranges. Otherwise only the start of the first range is kept
					  // as a single mass, so a range of 300.1 to 300.5 becomes the single mass
					  // 300.1.
					  if (m_PLState.UseRangeForConditionalPopup(ranges))
					  {
						  extractParameters.IncludeMassRanges = ranges;
					  }
					  else if (ranges.Count > 0)
					  {
						  List<double> singleMass = new List<double>();
                          singleMass.Add(ranges[0].Start);
						  extractParameters.SetIncludeMassRanges(singleMass);
					  }
					  else
					  {
						  throw new NullReferenceException("No range defined");
					  }

					  // Create an extract chromatogram parameter set for one mass at a time.
					  IFilterPropagator propagator = new FilterPropagator();

					  // The request reads IncludeMassRanges back from the parameter set, so it
					  // reflects whichever of the two assignments above ran.
					  PSetExtractChrom extractChromOneRange =
						  propagator.CreateChromatogramRequest(chromatogramType, extractParameters.IncludeMassRanges,
																new ISpectrum[] {item.InnerDataObject as ISpectrum}) as
						  PSetExtractChrom;

					  CmdExtractChromatogram cmdExtChr =
						  new CmdExtractChromatogram(m_AppManager, new int[] { item.DataSourceID }, extractChromOneRange);
					  cmdExtChr.Description = description;
					  SendAsyncToAppLayer(cmdExtChr);
				  }
			  }
			  catch (MSDAApplicationException exc)
			  {
                // Application exceptions, including the rewrapped wavelength failure, end here and
                // are shown to the user; everything else is traced and rethrown to the caller.
                Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				DisplayUserMessage.Show(exc);
			  }
			  catch (Exception exc)
			  {
                Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			  }
			  finally
			  {
                Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			  }
		  }

		  /// <summary>
		  /// Walks up the data hierarchy by ParentID, starting from the item itself, until it
		  /// reaches an item whose inner object is an IAnalysis. It then reports whether that
		  /// analysis is a CefAnalysis.
		  /// </summary>
		  private bool ParentIsCEF(IDataItem item)
		  {
			  IDataItem analysisItem = item;
			  // for each 'drop' into a parent folder.
			  while (analysisItem != null && !(analysisItem.InnerDataObject is IAnalysis))
			  {
				  // get the parent
				  analysisItem =
					  m_AppManager.DataHeirarchy.GetDataItem(analysisItem.ParentID);
			  }

			  CefAnalysis cefAnalysis =
				  analysisItem.InnerDataObject as CefAnalysis;
			  return cefAnalysis != null; // CEF
		  }

      /// <summary>
      /// Toolbar entry point. It takes the ranges and data item from the context-menu event args
      /// stored in the tool's tag and hands them, with the tooltip text as description, to the
      /// overload below.
      /// </summary>
      private void ExtractEICAtMaxima_Click(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
      {
          Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Start, null);
          try
          {
              UIDisplayPlotContextMenuEventArgs ce = (((IUIMenuTag)e.Tool.SharedProps.Tag).UIDisplayContextMenuEventArgs) as UIDisplayPlotContextMenuEventArgs;
              
              ExtractEICAtMaxima_Click(ce.Ranges, ce.DataItem, e.Tool.ToolTipTextResolved);
          }
          catch (MSDAApplicationException exc)
          {
              Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
              DisplayUserMessage.Show(exc);
          }
          catch (Exception exc)
          {
              Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
              throw;
          }
          finally
          {
              Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
          }
      }

      /// <summary>
      /// Find the MaxY in the given ranges and extract chromatogram over that range.
      /// </summary>
      /// <param name="ranges">Collection of ranges over which to obtain EIC</param>
      /// <param name="description">Description given to the extraction command</param>
      /// <param name="item">Data item holding the spectrum</param>
      private void ExtractEICAtMaxima_Click(RangeCollection ranges, IDataItem item,
          string description)
      {
          try
          {
              PSetExtractChrom extractParameters = m_AppManager[QualInMemoryMethod.ParamKeyExtractChromatogram]
                  as PSetExtractChrom;

              try
              {
                  // Each range contributes the x position of its maximum in the item's data, and a
                  // range for which XOfMaximumInRange returns false adds nothing. For ranges 100
                  // to 110 and 200 to 210, with a maximum found only at 105.3 in the first, the
                  // list is {105.3}.
                  IFXData fxData = item.DataObj as IFXData;
                  List<double> massList = new List<double>();
                  double maxX = 0;
                  foreach (IRange r in ranges)
                  {
                      if (fxData.XOfMaximumInRange(r, out maxX))
                      {
                          massList.Add(maxX);
                      }
                  }
                  // The found positions replace the shared include mass ranges, which the request
                  // below then reads.
                  extractParameters.SetIncludeMassRanges(massList);
              }
              catch (MSDAApplicationException exc)
              {

                  Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                  DisplayUserMessage.Show(exc);
              }
              catch (Exception exc)
              {
                  Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                  throw;
              }

              // Create an extract chromatogram parameter set for one mass at a time.
              IFilterPropagator propagator = new FilterPropagator();

              // Unlike the range path above, the chromatogram type is fixed to ExtractedMassRange
              // and the item's inner object is passed as an IMassSpectrum.
              PSetExtractChrom extractChromOneRange =
                  propagator.CreateChromatogramRequest(ChromType.ExtractedMassRange, extractParameters.IncludeMassRanges,
                                                       new IMassSpectrum[] { item.InnerDataObject as IMassSpectrum}) as
                  PSetExtractChrom;
              CmdExtractChromatogram cmdExtChr =
                  new CmdExtractChromatogram(m_AppManager, new int[] { item.DataSourceID }, extractChromOneRange);
              cmdExtChr.Description = description;
              SendAsyncToAppLayer(cmdExtChr);
          }
          catch (MSDAApplicationException exc)
          {
              Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
              DisplayUserMessage.Show(exc);
          }
          catch (Exception exc)
          {
              Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
              throw;
          }
          finally
          {
              Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
          }
      }

		#endregion
		#region Extract Missing Chromatogram points
		/// <summary>
		/// The command is built from m_AppManager alone and takes no selection or ranges from the
		/// click.
		/// </summary>
		private void ExtractMissingDataMenuItem_Clicked(object sender, ToolClickEventArgs e)
		{
			try
			{
				CmdExtractMissingCpdObjects extractMissingCpdObjects
				  = new CmdExtractMissingCpdObjects(m_AppManager);
				extractMissingCpdObjects.Description = e.Tool.ToolTipTextResolved;

				SendAsyncToAppLayer(extractMissingCpdObjects);
			}
			catch (MSDAApplicationException exc)
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				DisplayUserMessage.Show(exc);
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion
		#region Extract user defined chromatogram
		private void ExtractUserDefinedChrom_Click(object sender, ToolClickEventArgs e)
		{
			Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Start, null);
			try
			{
				// Stays null when the dialog is dismissed or returns no selection, and in that
				// case nothing is sent.
				CmdExtractAllChromatograms extractChrom = null;

				// Are there multiple analysis results?
				// if yes then show a dialog
				IDataItem[] analysisFiles = m_PLState.AnalysisFileNodes;
				IDataItem[] analysisExhibitOnFiles = m_PLState.AnalysisFileExhibitOnNodes;
				// With more than one analysis file the user picks the files, and their IDs go to
				// the command. With one file or none, null IDs are passed instead.
				if (analysisFiles.Length > 1)
				{
					SelectAnalysisDialog frm = new SelectAnalysisDialog();
					frm.AnalysisFiles = analysisFiles;
					frm.HighlightFiles = analysisExhibitOnFiles;
					frm.TargetDialog = SelectAnalysisTarget.ExtractUserDefinedChr;
                    InitializeOurHelp(frm, QualHelpIds.ChromatogramExtractUserDefined);
					frm.ShowInTaskbar = false;

					frm.ShowInTaskbar = false;
					// FR QUAL-2325 - Allow multiple selection of analysis dialog
					DialogResult result = frm.ShowDialog();
					if(result == DialogResult.Yes && frm.SelectedFiles !=null)
					{
						// Collects the ItemID of each selected file, in dialog order.
						int[] selectedIDs = new int[frm.SelectedFiles.Length];
						for(int i = 0; i < frm.SelectedFiles.Length; i++)
						{
							selectedIDs[i] = frm.SelectedFiles[i].ItemID;
						}
						extractChrom = new CmdExtractAllChromatograms(m_AppManager,
							selectedIDs);
					}
				}
				else // else get data and process, no need for dialog
				{
					extractChrom = new CmdExtractAllChromatograms(m_AppManager,
						null);
				}

				if (extractChrom != null)
				{
					extractChrom.Description = e.Tool.ToolTipTextResolved;
					SendAsyncToAppLayer(extractChrom);
				}
			}
			catch (MSDAApplicationException exc)
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				DisplayUserMessage.Show(exc);
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		#endregion

		#region Extract Clicked chromatograms to method
		private void ExtractChromAddToMethod_Click(object sender, ToolClickEventArgs e)
		{
			Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Start, null);
			try
			{
				// Built from m_AppManager alone, with the tooltip text as its description.
				CmdAddChromDefinitionsToMethod extractChromAddToMethod =
				  new CmdAddChromDefinitionsToMethod(m_AppManager);
				extractChromAddToMethod.Description = e.Tool.ToolTipTextResolved;
				SendAsyncToAppLayer(extractChromAddToMethod);
			}
			catch (MSDAApplicationException exc)
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				DisplayUserMessage.Show(exc);
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		#endregion

		#region Extract Selected Chromatograms from analysis results
		/// <summary>
		/// Follows the same file-selection flow as ExtractUserDefinedChrom_Click, including its
		/// dialog target and help topic, but sends a selected-chromatogram extraction command
		/// instead.
		/// </summary>
		private void ExtractChromFromFiles_Click(object sender, ToolClickEventArgs e)
		{
			Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Start, null);
			try
			{
				CmdExtractSelectedChromFromFiles extractChrom = null;

				// Are there multiple analysis results?
				// if yes then show a dialog
				IDataItem[] analysisFiles = m_PLState.AnalysisFileNodes;
				IDataItem[] analysisExhibitOnFiles = m_PLState.AnalysisFileExhibitOnNodes;
				if (analysisFiles.Length > 1)
				{
					SelectAnalysisDialog frm = new SelectAnalysisDialog();
					frm.AnalysisFiles = analysisFiles;
					frm.HighlightFiles = analysisExhibitOnFiles;
                    frm.TargetDialog = SelectAnalysisTarget.ExtractUserDefinedChr;
                    InitializeOurHelp(frm, QualHelpIds.ChromatogramExtractUserDefined);
					frm.ShowInTaskbar = false;
					// FR QUAL-2325 - Allow multiple selection of analysis dialog
					DialogResult result = frm.ShowDialog();
					if(result == DialogResult.Yes && frm.SelectedFiles != null)
					{
						int[] selectedIDs = new int[frm.SelectedFiles.Length];
						for(int i = 0; i < frm.SelectedFiles.Length; i++)
						{
							selectedIDs[i] = frm.SelectedFiles[i].ItemID;
						}
						extractChrom = new CmdExtractSelectedChromFromFiles(m_AppManager,
							selectedIDs);
					}
				}
				else // get the data and process, no need for dialog
				{
					extractChrom = new CmdExtractSelectedChromFromFiles(m_AppManager,
						null);
				}

				if (extractChrom != null)
				{
					extractChrom.Description = e.Tool.ToolTipTextResolved;
					SendAsyncToAppLayer(extractChrom);
				}
			}
			catch (MSDAApplicationException exc)
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				DisplayUserMessage.Show(exc);
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		#endregion

		#region Extract Spectrum at the UV Peak
		/// <summary>
		/// Extract the MS spectra at the maximum/peak points of found compounds.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ChromPeakSpectrumExtractionMenuItem_Click(object sender, ToolClickEventArgs e)
		{
			Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Start, null);
			try
			{
				// Built from m_AppManager alone, so the compounds it works on are not taken from
				// the click.
				CmdExtractChromPeakSpectra extractChromSpectra =
                    new CmdExtractChromPeakSpectra(m_AppManager);
				extractChromSpectra.Description = e.Tool.ToolTipTextResolved;
				SendAsyncToAppLayer(extractChromSpectra);
			}
            catch (Exception exc)
            {
                // Only general exceptions are caught here, so any failure while building or
                // sending the command is traced and rethrown without a user message.
                Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
			finally
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		#region Extract MS Spectrum from UV Peak

		private void ChromUVPeakMSSpectrumExtractionMenuItem_Click(object sender, ToolClickEventArgs e)
		{
			Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Start, null);
			try
			{
				// Built from m_AppManager with true as its second argument; no ranges or files
				// come from the click.
				CmdExtractMSSpectraFromUVPeak extractMsFromUVCmd
					= new CmdExtractMSSpectraFromUVPeak(m_AppManager, true);
				extractMsFromUVCmd.Description = e.Tool.ToolTipTextResolved;
				SendAsyncToAppLayer(extractMsFromUVCmd);
			}
            catch (Exception exc)
            {
                Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		#region Extract Chrom or UV Spectrum from scan tools menu
		/// <summary>
		/// Extracts a spectrum from a selected range on a spectrum or chromatogram.
		/// If no range is selected, defaults to full range.
		/// </summary>
		/// <param name="sender">typically a Toolbar command</param>
		/// <param name="e">the clicked tool, whose tag holds the data item</param>
		private void ChromSpectrumExtractionMenuItem_Click(object sender, ToolClickEventArgs e,
			bool toBackground, SpecType specType)
		{
			// When toBackground is true, the spectrum goes to the data tree; otherwise it goes to
			// the preview panel. specType is passed unchanged to the command in both cases.
			Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Start, null);
			try
			{
				//
				// This routine is only called from the UI thread
				//
				RangeCollection ranges = new RangeCollection();
				// The tag must be an IUIMenuTag. Its data item may be null, and then ID 0 is used
				// both for the range lookup and for the command.
				IDataItem spectraItem = (e.Tool.SharedProps.Tag as IUIMenuTag).IDataItem;
				// Support no ID when we're called. Primarily when (as in the case of UV
				// Spectra currently) we're only allowing a single spectrum
				if ((spectraItem != null) && m_chromResultsWrapper.Exists)
				{
					// Ranges come from the chromatogram results display only when that pane
					// exists; otherwise the empty collection created above is passed on.
					ranges = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(spectraItem.ItemID);
				}
				else if ((spectraItem == null) && m_chromResultsWrapper.Exists)
				{
					ranges = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
				}
				int spectraItemID = (spectraItem != null) ? spectraItem.ItemID : 0;

				// At this moment we don't care about specifications of the data
				// like: count of analysis-files: 1 or more, one MS or multiple MS data in file.
				// SpectraExtractionService will consider all possible permutations of data.
				// Only to take care if user click file-independent commands
				// (e.g. drug screen, or data bank search (if search not runned for particular analysis file) )
				int[] analysisFileIDs = null; // for all analysis files
				// Default the "files to look at" to the whole collection
				IDataItem[] analysisFiles = m_PLState.AnalysisFileNodes;
				// Don't recalc the array...the filtering methods (now and later) dynamically
				// create the correct list. Generates slight amounts of garbage, but cleaner.
				IDataItem[] highlightedFiles = m_PLState.AnalysisFilesAssociatedWithAllHighlightedData;

				// Starts as Yes, so that with a single analysis file the extraction goes ahead
				// without a dialog.
				DialogResult diagResult = DialogResult.Yes;
				if (analysisFiles.Length > 1)
				{
					SelectAnalysisDialog frm = new SelectAnalysisDialog();
					frm.AnalysisFiles = analysisFiles;
					frm.HighlightFiles = highlightedFiles;
					frm.TargetDialog = SelectAnalysisTarget.ExtractSpectrum;
                    InitializeOurHelp(frm, QualHelpIds.ChromatogramExtractSpectrum);
					frm.ShowInTaskbar = false;

					diagResult = frm.ShowDialog();
					if (diagResult == DialogResult.Yes)
					{
						// A Yes with no selection is turned into Cancel, so nothing is sent.
						// analysisFileIDs is filled only when the selection is smaller than the
						// full list. For example, picking 2 of 3 files gives two IDs, while
						// picking all 3 leaves it null.
						if (frm.SelectedFiles == null)
						{
							diagResult = DialogResult.Cancel;
						}
						else if (frm.SelectedFiles.Length != analysisFiles.Length)
						{
							analysisFileIDs = new int[frm.SelectedFiles.Length];

							for (int i = 0; i < frm.SelectedFiles.Length; i++)
							{
								analysisFileIDs[i] = frm.SelectedFiles[i].ItemID;
							}
						}
					}
				}

				if (diagResult == DialogResult.Yes)
				{
					// Extract spectra command should initialize on suitable data.
					// The analysis-file's ID-s are only an identifiers for suitable data.
					// Extract spectra command cannot initialize on not suitable data.
					if (toBackground)
					{
                        // Always extract in to background
						CmdExtractSpectrum extractMsSpectrumCmd =
                            new CmdExtractSpectrum(m_AppManager, ranges, ExtractedSpectrumDestination.DataTree, spectraItemID,
                                                  analysisFileIDs,
                                                   specType);
						extractMsSpectrumCmd.Description = e.Tool.ToolTipTextResolved;
						SendAsyncToAppLayer(extractMsSpectrumCmd);
					}
					else
					{
						// Extract a single MS spectrum.
						ExtractedSpectrumDestination dest = ExtractedSpectrumDestination.PanelNoClear;

						// If the panel is open but not on top, display it first and then extract.
						if (m_PLMgrUtilities.IsOurPaneOpen(m_msPreviewWrapper))
						{
							dest = ExtractedSpectrumDestination.Panel;
							if (!m_PLMgrUtilities.IsOurPaneOnTop(m_msPreviewWrapper))
							{
								SpectrumPreviewMenuItem_Show(true, false, false, false);
							}
						}
						// dest is Panel when the preview pane is open and PanelNoClear otherwise.
						// The same ranges, item ID, file IDs and specType go to the command as in
						// the background branch.
						CmdExtractSpectrum extractMsSpectrumCmd =
                            new CmdExtractSpectrum(m_AppManager, ranges, dest, spectraItemID, analysisFileIDs,
                                                 specType);
						extractMsSpectrumCmd.Description = e.Tool.ToolTipTextResolved;
						SendAsyncToAppLayer(extractMsSpectrumCmd);
					}
				}
			}
            catch (Exception exc)
            {
                Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
			finally
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		#endregion
		#region Smooth


		private void SmoothChromatogram_Click(object sender, ToolClickEventArgs e)
		{
			Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Start, null);
			try
			{
				// Built from m_AppManager alone; which chromatograms get smoothed is not taken
				// from the click.
				CmdSmoothSelectedChromatograms smoothChromsCmd =
				  new CmdSmoothSelectedChromatograms(m_AppManager);

				smoothChromsCmd.Description = e.Tool.ToolTipTextResolved;
				SendAsyncToAppLayer(smoothChromsCmd);
			}
            catch (Exception exc)
            {
                Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}


		private void SmoothMassSpectrum_Click(object sender, ToolClickEventArgs e)
		{
			Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Start, null);
			try
			{
				// Built from m_AppManager alone; which spectra get smoothed is not taken from the
				// click.
				CmdSmoothSelectedSpectra smoothSpectraCmd = new
				  CmdSmoothSelectedSpectra(m_AppManager);

				smoothSpectraCmd.Description = e.Tool.ToolTipTextResolved;
				SendAsyncToAppLayer(smoothSpectraCmd);
			}
            catch (Exception exc)
            {
                Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion
		#region Integration


		/// <summary>
		/// useRanges decides whether the ranges stored in the tool's tag go to the command; when it
		/// is false, null is passed in their place. The second constructor argument is always false
		/// here.
		/// </summary>
		private void IntegrationChrom_Click(object sender, ToolClickEventArgs e, bool useRanges)
		{
			Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Start, null);
			try
			{
				RangeCollection ranges = null;
				if (useRanges)
				{
					ranges = (e.Tool.SharedProps.Tag as IUIMenuTag).RangeCollection;
				}
				CmdIntegrateSelectedChromatograms intChromsCmd =
				  new CmdIntegrateSelectedChromatograms(m_AppManager, false, ranges);

				intChromsCmd.Description = e.Tool.ToolTipTextResolved;
				SendAsyncToAppLayer(intChromsCmd);
			}
            catch (Exception exc)
            {
                Trace.WriteLineIf(QualForm.traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
			{
				Trace.WriteLineIf(QualForm.traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		#endregion
	}
} // namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
