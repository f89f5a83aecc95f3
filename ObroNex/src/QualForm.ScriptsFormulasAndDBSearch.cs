/*
 * Turns toolbar and context-menu clicks into application commands: script runs, deconvolution,
 * formula generation, formula and mass calculation, and database search. Each handler builds a
 * command, copies the clicked tool's resolved tooltip into its Description, and passes it to
 * SendAsyncToAppLayer, or to SendSynchronouslyToAppLayer for scripts that ask for it. The spectrum
 * formula generation and database search handlers first collect m/z values from one of three
 * places: the ranges in a plot context menu, the highlighted peaks of a results table, or the
 * first highlighted spectrum in m_PLState together with the ranges selected in the MS results
 * display. When more than one analysis file is loaded, the script handler asks the user to pick
 * files and passes their item IDs. Exceptions are traced and rethrown, except
 * MSDAApplicationException in the script handler, which is shown to the user.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using static Agilent.MassSpectrometry.DataAnalysis.FormulaCalculator;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : System.Windows.Forms.Form
    {

        #region Event Handlers

        /// <summary>
        /// Has two paths. RunScriptBioConfirm runs the one script whose ID and run mode are stored
        /// in the clicked button's tag. Every other option passes no script ID, can pass
        /// retention-time ranges, and is always sent asynchronously.
        /// </summary>
        private void ScriptsMenuItem_Click(object sender, ToolClickEventArgs e, QualScripts scriptOption, bool useRanges)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                if (scriptOption == QualScripts.RunScriptBioConfirm)
                {
                    ButtonTool bt = ultraToolbarsManager1.Tools[e.Tool.Key] as ButtonTool;
                    QualScriptDetails qualScriptDetails = null;
                    qualScriptDetails = ((bt.SharedProps.Tag as IUIMenuTag).QualScriptDetails);
                    // Only scripts flagged as needing an analysis selection can show the file
                    // dialog; any other script runs at once with empty parameters.
                    if (qualScriptDetails.NeedsAnalysisSelection)
                    {
                        // command stays null when the user cancels the dialog, so nothing is sent.
                        CmdRunScript command = null; ;
                        IDataItem[] analysisFileNodes = m_PLState.AnalysisFileNodes;
                        IDataItem[] exhibitOnNodes = m_PLState.AnalysisFileExhibitOnNodes;
                        // With one analysis file, or none, the dialog is skipped and the
                        // parameters carry no SelectedAnalysis.
                        if (analysisFileNodes.Length > 1)
                        {
                            SelectAnalysisDialog selectAnalysisDialog = new SelectAnalysisDialog();
                            selectAnalysisDialog.AnalysisFiles = analysisFileNodes;
                            selectAnalysisDialog.HighlightFiles = exhibitOnNodes;
                            selectAnalysisDialog.TargetDialog = SelectAnalysisTarget.Analysis_Chromatograms;
                            InitializeOurHelp(selectAnalysisDialog, QualHelpIds.DlgSelectAnalysisChromatograms);
                            selectAnalysisDialog.ShowInTaskbar = false;
                            DialogResult ret = selectAnalysisDialog.ShowDialog();
                            // Only a Yes result with a non-null selection creates a command;
                            // Cancel or any other result leaves command null.
                            if (ret == DialogResult.Yes && selectAnalysisDialog.SelectedFiles != null)
                            {
                                // The selected nodes' ItemIDs are copied in order, so picking
                                // files with IDs 3 and 7 gives { 3, 7 }.
                                int[] fileIDsToProcess = new int[selectAnalysisDialog.SelectedFiles.Length];
                                for (int i = 0; i < selectAnalysisDialog.SelectedFiles.Length; ++i)
                                {
                                    fileIDsToProcess[i] = selectAnalysisDialog.SelectedFiles[i].ItemID;
                                }
                                QualScriptParameters parameters = new QualScriptParameters();
                                parameters.SelectedAnalysis = fileIDsToProcess;
                                // The script is named by a one-element array holding its ID.
                                command = new CmdRunScript(m_AppManager, scriptOption, parameters, new string[] { qualScriptDetails.ScriptID });
                            }
                        }
                        else
                        {
                            QualScriptParameters parameters = new QualScriptParameters();
                            command = new CmdRunScript(m_AppManager, scriptOption, parameters, new string[] { qualScriptDetails.ScriptID });
                        }
                        if (command != null)
                        {
                            command.Description = e.Tool.ToolTipTextResolved;
                            // The script's own details decide whether the caller waits for the
                            // command to finish.
                            if (qualScriptDetails.ExecuteSynchronously)
                            {
                                SendSynchronouslyToAppLayer( command );
                            }
                            else
                            {
                                SendAsyncToAppLayer(command);
                            }
                        }
                    }
                    else
                    {
                        // Without an analysis selection the command is always built, so no null
                        // check is needed before sending.
                        QualScriptParameters parameters = new QualScriptParameters();
                        CmdRunScript command = new CmdRunScript(m_AppManager, scriptOption, parameters, new string[] { qualScriptDetails.ScriptID });
                        command.Description = e.Tool.ToolTipTextResolved;
                        if (qualScriptDetails.ExecuteSynchronously)
                        {
                            SendSynchronouslyToAppLayer(command);
                        }
                        else
                        {
                            SendAsyncToAppLayer(command);
                        }
                    }
                }
                else
                {
                    // Ranges are read from the tool's tag only when useRanges is true; otherwise
                    // SelectedRetentionTimes stays null.
                    CmdRunScript command = null;
                    RangeCollection ranges = null;
                    if (useRanges)
                    {
                        ranges = (((IUIMenuTag)e.Tool.SharedProps.Tag).RangeCollection);
                    }
                    IDataItem[] analysisFileNodes = m_PLState.AnalysisFileNodes;
                    IDataItem[] exhibitOnNodes = m_PLState.AnalysisFileExhibitOnNodes;
                    if (analysisFileNodes.Length > 1)
                    {
                        SelectAnalysisDialog selectAnalysisDialog = new SelectAnalysisDialog();
                        selectAnalysisDialog.AnalysisFiles = analysisFileNodes;
                        selectAnalysisDialog.HighlightFiles = exhibitOnNodes;
                        selectAnalysisDialog.TargetDialog = SelectAnalysisTarget.Analysis_Chromatograms;
                        // The combine option gets its own help topic in the dialog; every other
                        // script option shares a single topic.
                        if (scriptOption == QualScripts.RunScriptCombineNoIdentification)
                        {
                            InitializeOurHelp(selectAnalysisDialog, QualHelpIds.DlgCombineNoIdentification);
                        }
                        else
                        {
                            InitializeOurHelp(selectAnalysisDialog, QualHelpIds.DlgSelectAnalysisScripts);
                        }
                        selectAnalysisDialog.ShowInTaskbar = false;
                        DialogResult ret = selectAnalysisDialog.ShowDialog();
                        if (ret == DialogResult.Yes && selectAnalysisDialog.SelectedFiles != null)
                        {
                            int[] fileIDsToProcess = new int[selectAnalysisDialog.SelectedFiles.Length];
                            for (int i = 0; i < 
                                selectAnalysisDialog.SelectedFiles.Length; ++i)
                            {
                                fileIDsToProcess[i] = selectAnalysisDialog.SelectedFiles[i].ItemID;
                            }
                            QualScriptParameters parameters = new QualScriptParameters();
                            parameters.SelectedRetentionTimes = ranges;
                            parameters.SelectedAnalysis = fileIDsToProcess;
                            // A null script ID list leaves scriptOption alone to choose what runs.
                            command = new CmdRunScript(m_AppManager, scriptOption, parameters, null);
                        }
                    }
                    else
                    {
                        QualScriptParameters parameters = new QualScriptParameters();
                        parameters.SelectedRetentionTimes = ranges;
                        command = new CmdRunScript(m_AppManager, scriptOption, parameters, null);
                    }
                    if (command != null)
                    {
                        command.Description = e.Tool.ToolTipTextResolved;
                        // These options are always sent asynchronously, with no per-script
                        // run-mode check.
                        SendAsyncToAppLayer(command);
                    }
                }
            }
            catch (MSDAApplicationException ex)
            {
                // Application exceptions are shown to the user and not rethrown, so the click ends
                // after the message.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            catch (Exception ex)
            {
                // Any other exception is traced and passed on to the caller.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Sends a protein-finding command that carries nothing but the application manager; the
        /// spectra it works on are not chosen here.
        /// </summary>
        private void DeconvoluteMEMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                CmdFindProteinsFromSpectra command = new CmdFindProteinsFromSpectra(m_AppManager);
                command.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(command);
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
        /// Sends a resolved-isotope deconvolution command that takes no arguments beyond the
        /// application manager.
        /// </summary>
        private void DeconvoluteRIMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                CmdResolvedIsotopeDeconvolute command = new CmdResolvedIsotopeDeconvolute(m_AppManager);
                command.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(command);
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
        /// Chooses the m/z source from the kind of context-menu arguments in the tool's tag. Plot
        /// arguments are tested first and table arguments second; when there are neither, the click
        /// came from the spectrum window.
        /// </summary>
        private void RunSpectrumMFGMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            double[] multipleMasses;
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                // Check Plot Context Menu
                UIDisplayPlotContextMenuEventArgs plotContextEvents =
                   ((IUIMenuTag)e.Tool.SharedProps.Tag).UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

                // Check Results Graphics Display context menu if must
                UIDisplayTableContextMenuEventArgs resultContextEvents =
                   ((IUIMenuTag)e.Tool.SharedProps.Tag).UIDisplayContextMenuEventArgs as UIDisplayTableContextMenuEventArgs;

                // isMultiple starts as true, so the table path, which never changes it, uses the
                // constructor without PeaksInterpretation.Mz.
                multipleMasses = new double[] { };
                bool isMultiple = true;
                if (plotContextEvents != null)
                {
                    // The helper sets isMultiple: true for two or more ranges and false otherwise.
                    multipleMasses = GetAllMzValuesFromMaximaInRanges(plotContextEvents.DataItem, plotContextEvents.Ranges,out isMultiple);
                }
                else if (resultContextEvents != null)
                {
                    multipleMasses = GetMzValuesFromMaximaInPeaklist(resultContextEvents.DataItem);
                }
                // This case is for the Spectrum
                else
                {
                    // The tag's data item can be null, in which case the helper uses the first
                    // highlighted spectrum. If that gives no values, the highlighted peaks of that
                    // spectrum are used instead. isMultiple is then false, so those peaks are sent
                    // as m/z.
                    multipleMasses = GetAllMzValuesFromMaximaInRanges(((IUIMenuTag)e.Tool.SharedProps.Tag).IDataItem, null,out isMultiple);
                    if (multipleMasses == null || multipleMasses.Length == 0)
                    {
                        multipleMasses = GetMzValuesFromMaximaInPeaklist(null);
                    }
                }

                CmdMFGSpectrum command = null;
                // For example, two selected ranges give isMultiple true and the default
                // constructor, while one selected range gives false and the masses are marked
                // explicitly as m/z.
                if (isMultiple)
                {
                    command = new CmdMFGSpectrum(m_AppManager, multipleMasses);
                }
                else
                {
                    command = new CmdMFGSpectrum(m_AppManager, multipleMasses, PeaksInterpretation.Mz);
                }

                command.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(command);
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
        /// Resolves the data item and ranges, then maps the range count to a result. Two or more
        /// ranges give the X of the maximum in each range and set isMultipleRanges. Zero ranges
        /// give every peak center over the whole data. One range gives every peak center inside it.
        /// Returns null when the data item or the ranges cannot be found.
        /// </summary>
        private double[] GetAllMzValuesFromMaximaInRanges(IDataItem dataItem, RangeCollection ranges,out bool isMultipleRanges)
        {
            try
            {
                isMultipleRanges = false;
                if (dataItem == null)
                {
                    // Takes the first highlighted spectrum only; an empty array leaves dataItem
                    // null.
                    IDataItem[] highlightedSpectra = m_PLState.HighlightedSpectraForSpectrumMFG;
                    foreach (IDataItem item in highlightedSpectra)
                    {
                        dataItem = item;
                        break;
                    }
                }

                // With no ranges from the caller, the ranges selected in the results display are
                // used, but only if that display exists.
                if (ranges == null && m_msResultsWrapper.Exists)
                {
                    ranges = m_msResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                }

                double[] mzValues = null;
                if ((dataItem != null) && (ranges != null))
                {
                    IFXData xyData = dataItem.DataObj as IFXData;
                    // Ranges for which XOfMaximumInRange fails are skipped, so three ranges with
                    // one empty one give two values.
                    if (ranges.Count > 1)
                    {
                        isMultipleRanges = true;

                        double mzValue = 0;
                        List<double> mzList = new List<double>();
                        foreach (IRange range in ranges)
                        {
                            if (xyData.XOfMaximumInRange(range, out mzValue))
                            {
                                mzList.Add(mzValue);
                            }
                        }
                        mzValues = mzList.ToArray();
                    }
                    else if (ranges.Count == 0)
                    {
                        // The bool result is ignored; mzValues is null when nothing was found.
                        this.AllXsInRange(null, dataItem,out mzValues);
                        isMultipleRanges = false;

                    }
                    else
                    {
                        this.AllXsInRange(ranges[0], dataItem,out mzValues);
                        isMultipleRanges = false;
                    }
                }

                return mzValues;

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Get the all x values in the spectrum of the time range. If the maxima in the peaks in the plot don't include 
        /// this range, we search the x value based on the max y in the range. Then return the x value(s).
        /// </summary>
        /// <param name="range">For the spectrum, this range places the unit as amu. For the chromatorgram, it changes to unit min.</param>
        /// <param name="dataItem">The data item that we used to anlyze. Now we only focus on spectrum.</param>
        /// <param name="mzValues">The x values that fall into the range.</param>
        /// <returns>Whether the x values can be found at the end.</returns>
        public bool AllXsInRange(IRange range, IDataItem dataItem, out double[] mzValues)
        {
            // Collects the centers of the peaks that fall inside a window. If none fall inside, it
            // falls back to the X of the highest Y in the raw XY data. The window is the range if
            // one is given, otherwise the data limits or the span of the peak list.
            List<double> values = new List<double>();

            mzValues = null;

            // As the Y of all the x values in this method is not used, we removed it here
            bool found = false;

            // We are not trying to get all the x values between the start and end values. Just 
            // searching the x values based on the peaks in the peaklist saved in the file.
            ResultAttribute prefer = ResultAttribute.PeakStart |
                                     ResultAttribute.PeakCenter |
                                     ResultAttribute.PeakEnd;
            //Get foundy the start value and end value of the range
            double min;
            double max;

            IFXData ds = dataItem.DataObj as IFXData;
            IPeakList peakList = ds.PeakList;

            // The scan below stops at the first center past max, so the peak list must be in
            // ascending center order. An unsorted list is sorted by center, and a descending one
            // is reversed.
            if (peakList != null)
            {
                if (!peakList.IsSorted)
                {
                    peakList.Sort(ResultAttribute.PeakCenter);
                }
                else if (peakList.SortDirection == SortDirection.Descending)
                {
                    peakList.Reverse();
                }
            }

            // Used only for a non-empty range whose ends differ. For ordinary magnitudes, adding
            // or subtracting Double.Epsilon does not change the value, so the bounds are
            // effectively range.Start and range.End, inclusive.
            if (range != null && (!range.IsEmpty()) && Math.Abs(range.Start - range.End) > Double.Epsilon)
            {
                min = range.Start - Double.Epsilon;
                max = range.End + Double.Epsilon;
            }
            else if (peakList == null || peakList.Count == 0)
            {
                // we can just use the reported range of the dataset if there are no peaks (e.g. slope/inflection) 
                min = ds.Limits.XMin - Double.Epsilon;
                // The dataset's X limits are used when there is no range and no peaks.
                max = ds.Limits.XMax + Double.Epsilon;
            }
            else
            {
                // Or we can say, we get the range from the peak list.
                min = peakList[0].CenterX - Double.Epsilon;
                // Because the list is now ascending, index 0 and the last index give the lowest
                // and highest centers.
                max = peakList[peakList.Count - 1].CenterX + Double.Epsilon;
            }

            // For the specturm data item, DataObj is IFXData
            if (peakList != null)
            {
                int count = peakList.Count;
                // The outer loop finds the first qualifying peak. The inner loop starts there and
                // collects every qualifying center until a center passes max, and then the outer
                // loop ends. For example, with centers 100, 150, 200 and 250 and a window from 120
                // to 210, it finds 150, collects 150 and 200, and stops at 250.
                for (int i = 0; i < count; ++i)
                {
                    if (peakList[i].CenterX > max)
                    {
                        break;
                    }
                    if ((peakList[i].CenterX >= min) && (peakList[i].CenterX <= max) &&
                        (peakList[i].HasValue(prefer)))
                    {
                        for (int j = i; j < count; ++j)
                        {
                            IPeak curPeak = (IPeak)peakList[j];
                            // A peak inside the window that fails HasValue for the combined start,
                            // center and end flags is skipped, but the scan goes on.
                            if ((curPeak.HasValue(prefer)) &&
                                (curPeak.CenterX >= min) &&
                                (curPeak.CenterX <= max))
                            {
                                values.Add(curPeak.CenterX);
                            }
                            else if (curPeak.CenterX > max)
                            {
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            // When no peak qualifies, the highest Y in the raw XY store is used. A non-null range
            // searches its own ends even when it is empty or zero-width: a range from 300 to 300
            // searches from 300 to 300, not the wider fallback window.
            if (values.Count <= 0)
            {
                double searchStart = (range != null) ? range.Start : min;
                double searchEnd = (range != null) ? range.End : max;
                IFXStore xyStore = ds.XYStore as IFXStore;
                int indexOfMaximum = xyStore.IndexOfMaximumY(searchStart, searchEnd);

                if (indexOfMaximum >= 0)
                {
                    double value = xyStore.GetX(indexOfMaximum);

                    // Another redundancy check.
                    if (value >= searchStart - Double.Epsilon && value <= searchEnd + Double.Epsilon)
                    {
                        values.Add(value);
                    }
                }
            }

            // found is true only when at least one value was collected; otherwise mzValues stays
            // null.
            if (values.Count > 0)
            {
                found = true;
                mzValues = values.ToArray();
            }


            return found;
        }

        /// <summary>
        /// Uses the same data-item and range fallbacks as GetAllMzValuesFromMaximaInRanges, but
        /// always returns the X of the maximum in each range, whatever the number of ranges. It
        /// returns an empty array, not null, when nothing is found. For example, a single range
        /// gives one value here, not every peak center in it.
        /// </summary>
        private double[] GetMzValuesFromMaximaInRanges(IDataItem dataItem, RangeCollection ranges)
        {
            try
            {
                if (dataItem == null)
                {
                    IDataItem[] highlightedSpectra = m_PLState.HighlightedSpectraForSpectrumMFG;
                    foreach (IDataItem item in highlightedSpectra)
                    {
                        dataItem = item;
                        break;
                    }
                }

                if (ranges == null && m_msResultsWrapper.Exists)
                {
                    ranges = m_msResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                }

                List<double> mzValueList = new List<double>();
                if ((dataItem != null) && (ranges != null))
                {
                    IFXData xyData = dataItem.DataObj as IFXData;
                    double mzValue = 0;
                    foreach (IRange range in ranges)
                    {
                        if (xyData.XOfMaximumInRange(range, out mzValue))
                        {
                            mzValueList.Add(mzValue);
                        }
                    }
                }

                return mzValueList.ToArray();

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns the ranges selected in the results display when that display exists, and null
        /// otherwise.
        /// </summary>
        private RangeCollection GetRangesFromDataItem(IDataItem dataItem)
        {
            try
            {
                RangeCollection ranges = null;
                if (dataItem == null)
                {
                    IDataItem[] highlightedSpectra = m_PLState.HighlightedSpectraForSpectrumMFG;
                    foreach (IDataItem item in highlightedSpectra)
                    {
                        dataItem = item;
                        break;
                    }

                }

                if (ranges == null && m_msResultsWrapper.Exists)
                {
                    ranges = m_msResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                }

                return ranges;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns the center X of each highlighted peak, in the order the highlights are reported.
        /// The result is an empty array when there is no data item, no peak list or no highlight.
        /// </summary>
        private double[] GetMzValuesFromMaximaInPeaklist(IDataItem dataItem)
        {
            try
            {
                if (dataItem == null)
                {
                    IDataItem[] highlightedSpectra = m_PLState.HighlightedSpectraForSpectrumMFG;
                    foreach (IDataItem item in highlightedSpectra)
                    {
                        dataItem = item;
                        break;
                    }

                }

                List<double> mzValueList = new List<double>();
                if (dataItem != null)
                {
                    IFXData xyData = dataItem.DataObj as IFXData;
                    IPeakList peakList = xyData.PeakList;
                    if (peakList != null)
                    {
                        // Highlights come back as peak IDs, and IndexFromID maps each to the
                        // peak's current position in the list before CenterX is read.
                        List<int> pIds = ((IItemHighlighting)peakList).GetHighLightedItems();

                        int pIndex = -1;
                        for (int i = 0; i < pIds.Count; i++)
                        {
                            pIndex = peakList.IndexFromID(pIds[i]);

                            mzValueList.Add(((IList<IPeak>)peakList)[pIndex].CenterX);
                        }
                    }
                }

                return mzValueList.ToArray();

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Sends a compound formula-generation command that takes no arguments beyond the
        /// application manager.
        /// </summary>
        private void RunCompoundMFGMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                CmdMFGCompound command = new CmdMFGCompound(m_AppManager);
                command.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(command);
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
        /// Acts only when the formula calculator window exists. It runs Calculate first and then
        /// sends the first parameter set's current values in a CmdSetParameters command, with a
        /// description formatted from that set. Nothing is sent when there are no parameter sets.
        /// </summary>
        private void CalculateFormulasMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                if (m_formulaCalculatorWrapper.Exists)
                {
                    m_formulaCalculatorWrapper.IUIToolDisplay.Calculate();

                    // ParameterSets is read after Calculate, so the command carries the set as it
                    // stands after the calculation.
                    PSetReferences[] psetrefs = m_formulaCalculatorWrapper.IUIToolDisplay.ParameterSets;
                    if (psetrefs.Length > 0)
                    {
                        CmdSetParameters command = new CmdSetParameters(m_AppManager, new IParameterSet[] { psetrefs[0].CurrentPSet });
                        command.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(psetrefs[0].CurrentPSet);
                        SendAsyncToAppLayer(command);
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

        /// <summary>
        /// Works like the formula calculator handler, for the mass calculator window. Nothing is
        /// sent when the window does not exist or has no parameter sets.
        /// </summary>
        private void CalculateMassesMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                if (m_massCalculatorWrapper.Exists)
                {
                    m_massCalculatorWrapper.IUIToolDisplay.Calculate();

                    PSetReferences[] psetrefs = m_massCalculatorWrapper.IUIToolDisplay.ParameterSets;
                    if (psetrefs.Length > 0)
                    {
                        CmdSetParameters command = new CmdSetParameters(m_AppManager, new IParameterSet[] { psetrefs[0].CurrentPSet });
                        command.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(psetrefs[0].CurrentPSet);
                        SendAsyncToAppLayer(command);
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

        /// <summary>
        /// Works like spectrum formula generation, but GetMzValuesFromMaximaInRanges maps each
        /// range to its single maximum. There is no peak-center expansion for a single range and no
        /// peak-list fallback in the spectrum case, so an empty array can be sent.
        /// </summary>
        private void RunSpectrumDBSearchMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // Check Plot Context Menu
                UIDisplayPlotContextMenuEventArgs plotContextEvents =
                   ((IUIMenuTag)e.Tool.SharedProps.Tag).UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

                // Check Results Graphics Display context menu
                UIDisplayTableContextMenuEventArgs resultContextEvents =
                   ((IUIMenuTag)e.Tool.SharedProps.Tag).UIDisplayContextMenuEventArgs as UIDisplayTableContextMenuEventArgs;

                double[] multipleMasses = new double[] { };

                if (plotContextEvents != null)
                {
                    multipleMasses = GetMzValuesFromMaximaInRanges(plotContextEvents.DataItem, plotContextEvents.Ranges);
                }
                else if (resultContextEvents != null)
                {
                    multipleMasses = GetMzValuesFromMaximaInPeaklist(resultContextEvents.DataItem);
                }
                else
                {
                    multipleMasses = GetMzValuesFromMaximaInRanges(((IUIMenuTag)e.Tool.SharedProps.Tag).IDataItem, null);
                }

                // The command is built and sent even when no masses were found.
                CmdDBSearchSpectrum command = new CmdDBSearchSpectrum(m_AppManager, multipleMasses);
                command.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(command);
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
        /// Sends a compound database search command that takes no arguments beyond the application
        /// manager.
        /// </summary>
        private void RunCompoundDBSearchMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                CmdDBSearchCompound command = new CmdDBSearchCompound(m_AppManager);
                command.Description = e.Tool.ToolTipTextResolved;
                SendAsyncToAppLayer(command);;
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
        #endregion
    }
}
