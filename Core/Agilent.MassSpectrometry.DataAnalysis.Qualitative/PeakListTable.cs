/*
 * Shows the peak list of a spectrum or chromatogram in a grid and keeps that grid in step with
 * data actions, highlights and scrolling. LoadNewDataInTable is the entry point: a NewData action
 * adopts the data item, while later actions for that same item rebind, reselect or clear the grid,
 * and actions for other items are ignored. m_PreviousCenterX is shared by the load path and the
 * scroll handler: the scroll handler records the CenterX of the top visible row, and after a
 * rebind ScrollToClosestCenterX uses it to bring a matching row back into view. Row and cell
 * selection in the grid is never applied directly: Grid_BeforeSelectChange turns it into highlight
 * events and cancels it, and the grid is reselected only when a Highlight action for the loaded
 * item comes back through LoadNewDataInTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Grid view of one peak list; the base table supplies the grid, the layout storage and the
    /// data item state used here.
    /// </summary>
    public class PeakListTable : BoundTable
    {
        // members
        protected IPeakList m_peaklist;
        /// <summary>
        /// CenterX of the row that was last at the top of the visible region; 0 is read as "no
        /// saved position", so the scroll helpers then fall back to the first or the highlighted
        /// peak.
        /// </summary>
        protected double m_PreviousCenterX;

        // scroll window management
        protected int m_ScrollRegionSize = 3;

        // debugging support
        protected System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("PeakListTable", "Debugging");

        /// <summary>
        /// Sets up the fixed behaviour of every peak list grid: a hidden PeakID column, the scroll
        /// and selection hooks, ascending CenterX order, and a separate layout per peak list type.
        /// </summary>
        public PeakListTable()
        {
            // debugging support
            try
            {
                // ts is the "PeakListTable" trace switch, so these entry and exit lines appear
                // only when that switch is at Info level or higher.
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // columns we always need hidden
                m_PermenentlyHiddenColumnNames.Add(ResultAttribute.PeakID.ToString());
                // Keeps m_PreviousCenterX and m_ScrollRegionSize current as the user scrolls, so
                // that a later reload can return to the same place.
                m_TableGrid.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(Grid_AfterRowRegionScroll);
                // Intercepts every selection so that it can be routed through highlight events
                // rather than applied by the grid.
                m_TableGrid.BeforeSelectChange += new BeforeSelectChangeEventHandler(Grid_BeforeSelectChange);

                // Rows are ordered by CenterX, lowest first, so a nearest-CenterX lookup in
                // ScrollToClosestCenterX lands near the old view.
                m_PrimarySortColumn.columnName = ResultAttribute.CenterX.ToString();
                m_PrimarySortColumn.ascending = true;

                // allow different tables to have their own UI Layout
                m_SupportMultipleLayouts = true;
            }
            catch (Exception ex)
            {
                // The error is traced and then rethrown, so construction still fails for the
                // caller.
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                // debugging support
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// Reacts to one data action. The base handles the action first; then the current scroll
        /// position and layout are saved, the action decides whether this view cares, the peak list
        /// is read from the item, and the grid is either reselected (Highlight) or rebound and
        /// scrolled.
        /// </summary>
        protected override void LoadNewDataInTable(IDataItem dataItem, DataAction dataAction)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // base behaviour (base handles all DataActions)
                base.LoadNewDataInTable(dataItem, dataAction);

                // save current position
                if (m_TableGrid.Rows.Count > 0)
                {
                    try
                    {
                        // Reads how many rows are visible in the first scroll region, and the top
                        // row's CenterX, from the grid as it stands after the base call and before
                        // the new data source is attached.
                        m_ScrollRegionSize = m_TableGrid.DisplayLayout.RowScrollRegions[0].VisibleRows.Count;
                        if (m_ScrollRegionSize > 0)
                        {
                            // The CenterX cell value is cast straight to double; if the cast
                            // fails, the exception reaches the outer catch, is traced and is
                            // rethrown.
                            m_PreviousCenterX = (double)m_TableGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[0].Row.Cells[ResultAttribute.CenterX.ToString()].Value;
                        }
                        // Saves the layout of the grid as it is now, before the data source
                        // changes; LoadCurrentLayoutFromPSet below puts a layout back after the
                        // rebind.
                        StoreCurrentLayoutToPSet();
                    }
                    catch
                    {
                        throw;
                    }
                }

                // specialized behaviour
                bool isNewData = false;
                bool isHighlighted = false;
                switch (dataAction)
                {
                    // NewData always adopts the incoming item, whatever was loaded before, and
                    // marks that this view has had data at least once.
                    case DataAction.NewData:
                        isNewData = true;
                        m_DataItem = dataItem;
                        m_EverHadData = true;
                        break;
                    // This group of peak-list changes refreshes the grid only when it concerns the
                    // item already loaded; for any other item, or when nothing was ever loaded,
                    // the method returns with the grid untouched.
                    case DataAction.NewPeakList:
                    case DataAction.DataUpdate:
                    case DataAction.AutomaticPeakFind:
                    case DataAction.ManualPeakFitFLR:
                    case DataAction.ManualPeakDetectV1:
                    case DataAction.ManualPeakDetectSimple:
                    case DataAction.ManualPeakDetectTPS:
                    case DataAction.LibrarySearchPeakList:
                    case DataAction.BatchPeakFind:
                    case DataAction.BatchPeakIntegrate:
                    case DataAction.BatchLibrarySearch:
                    case DataAction.PeakDelete:
                    case DataAction.PeakModify:
                    case DataAction.PeakWidthScale:
                    case DataAction.PeakListSetConversion:
                        // are we actually updating this data view?
                        if (null == m_DataItem)
                        {
                            return;

                        }
                        // Items are matched by ItemID, not by reference, so a new object carrying
                        // the same ID still counts as the loaded item.
                        if (m_DataItem.ItemID != dataItem.ItemID)
                        {
                            return;
                        }
                        break; // refresh the view
                    // Highlight passes the same ItemID check, but it sets isHighlighted so that
                    // only the row selection changes below and the data source is not rebound.
                    case DataAction.Highlight:
                        // Is this item already loaded in the table
                        if (m_DataItem == null)
                        {
                            return;
                        }
                        if (m_DataItem.ItemID != dataItem.ItemID)
                        {
                            return;
                        }
                        isHighlighted = true;
                        break;
                    // Visible and Invisible never rebind the grid. The grid is cleared only when
                    // the loaded item is no longer exhibited; m_DataItem is kept even then.
                    case DataAction.Visible:
                    case DataAction.Invisible:

                        if (null == m_DataItem)
                        {
                            return;
                        }
                        // clear table, but keep m_DataItem (so we know which object realease table when we change back to it)
                        if ((m_DataItem.ItemID == dataItem.ItemID) && (!dataItem.DisplayPreferences.Exhibit))
                        {
                            this.ClearDataFromTable();
                        }
                        return;  // we either undisplayed a scan, or undisplayed ourself
                    // Any other action ends here, after the base handling and the position save
                    // above have already run.
                    default:
                        // NOTE: we really don't care about most data actions
                        return;

                }

                // get data
                m_peaklist = null;
                // The peak list is taken from the item's data object; the cast used depends on
                // ItemType, and any other type clears the grid.
                if (ItemType.Spectrum == dataItem.ItemType)
                {
                    IFXData msSpec = dataItem.DataObj as IFXData;
                    // A spectrum without a peak list is not treated as an error: the grid is
                    // cleared and the method returns.
                    m_peaklist = msSpec.PeakList; // could be null (no peaklist in this spectrum)
                    if (null == m_peaklist)
                    {
                        // not an error, just no data to show
                        this.ClearDataFromTable();
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "PeakListTable::LoadNewDataInTable() this spectrum does not contain a peaklist.");
                        return;
                    }
                }
                else if (ItemType.Chromatogram == dataItem.ItemType)
                {
                    IChromatogram chrom = dataItem.DataObj as IChromatogram;
                    // The same rule applies to a chromatogram without a peak list.
                    m_peaklist = chrom.PeakList; // could be null (no peaklist in this chrom)
                    if (null == m_peaklist)
                    {
                        // not an error, just no data to show
                        this.ClearDataFromTable();
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "PeakListTable::LoadNewDataInTable() this chromatogram does not contain a peaklist.");
                        return;
                    }
                }
                else
                {
                    // Item types other than Spectrum and Chromatogram have no peak list to show,
                    // so the grid is emptied.
                    this.ClearDataFromTable();
                    return;
                }

                // show data
                if (isHighlighted)
                {
                    // On the Highlight path the old selection is cleared first, so only the peaks
                    // now highlighted in the peak list stay selected. If none are, 0 comes back
                    // and ScrollToPeakId(0) shows the first peak.
                    int firstPeakHighlighted = HighlightThePeaks(true);
                    ScrollToPeakId(firstPeakHighlighted);
                }
                else
                {
                    // attach data set to grid table
                    System.Data.DataSet bds = m_peaklist.DataSet;
                    // The grid is bound to the table named "Peak" in the peak list's DataSet, so
                    // the columns come from that table.
                    DataTable dt = bds.Tables["Peak"];
                    m_TableGrid.DataSource = dt;

                    // Refresh the UI 
                    LoadCurrentLayoutFromPSet();
                    // Captions and tooltips are set only on NewData; other refreshes keep the ones
                    // already on the grid.
                    if (isNewData) Call_SetColumnHeaderCaptionAndTooltips();

                    // scroll to position
                    if (m_TableGrid.Rows.Count > 0)
                    {
                        // highlight peak if necessary
                        int firstPeakHighlighted = HighlightThePeaks(false);

                        // make last row active for painting scroll position
                        m_TableGrid.Rows[m_TableGrid.Rows.Count - 1].Activate();

                        // scroll down to our previous location
                        if (isNewData)
                        {
                            // On NewData a highlighted peak wins; with none highlighted (0), the
                            // view goes back to the saved CenterX, which for a first load is still
                            // 0 and so gives the first peak.
                            if (firstPeakHighlighted == 0)
                            {
                                ScrollToClosestCenterX(m_PreviousCenterX);
                            }
                            else
                            {
                                ScrollToPeakId(firstPeakHighlighted);
                            }
                        }
                        else
                        {
                            // On a refresh of the same item the saved position wins, unless it is
                            // 0. Example: with 512.3 saved, the row nearest CenterX 512.3 is
                            // activated; with 0 saved, the first highlighted peak is activated, or
                            // the first peak if none is highlighted.
                            if (0 == m_PreviousCenterX)
                            {
                                ScrollToPeakId(firstPeakHighlighted);
                            }
                            else
                            {
                                ScrollToClosestCenterX(m_PreviousCenterX);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// Takes column captions and tooltips from the peak attribute definitions of the bound
        /// list; with no list bound it does nothing.
        /// </summary>
        protected override void Call_SetColumnHeaderCaptionAndTooltips()
        {
            if (null != m_peaklist)
            {
                SetColumn_HeaderCaptionAndTooltips_AttributeDefinitions(m_peaklist.PeakAttributeDefinitions);
            }
        }


        /// <summary>
        /// Empties the grid through the base and forgets the peak list, so VHasData, the header
        /// view and the print view all see no data afterward.
        /// </summary>
        protected override void ClearDataFromTable()
        {

            // debugging support
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Base clearing runs before the reference is dropped; m_DataItem is not touched
                // here, so ItemID checks in LoadNewDataInTable keep working after a clear.
                base.ClearDataFromTable();
                m_peaklist = null;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                // debugging support
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        // get the peaks with the largest sum height
        protected override List<int> VRetreiveLimitedRowsForPrint(int maxRows)
        {
            try
            {
                // Grid row indices for printing a limited number of rows; the result is empty when
                // no peak list is bound.
                List<int> rowIndexes = new List<int> { };
                if (null == m_peaklist)
                {
                    return rowIndexes;
                }

                // Asks the peak list for up to maxRows peak IDs ranked by AreaSum; the rows come
                // back in the order the peak list returns them, not in grid order.
                List<int> topPeakIds = m_peaklist.PeaksWithLargestValue(ResultAttribute.AreaSum, maxRows);
                foreach (int peakId in topPeakIds)
                {
                    // Each peak ID is mapped to its grid row through the hidden PeakID column, and
                    // that row's index is what is added to the result.
                    UltraGridRow gridRow = FindGridRowFromValue(ResultAttribute.PeakID.ToString(), peakId);
                    rowIndexes.Add(gridRow.Index);
                }

                return rowIndexes;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Layout key used to store and restore grid layouts. With a list bound it is the peak
        /// list's runtime type name, so each kind of peak list keeps its own layout; otherwise it
        /// is this table's ToString().
        /// </summary>
        protected override string VDetermineLayoutUsageKey()
        {
            string tableKey = this.ToString();
            if (null != m_peaklist)
            {
                tableKey = m_peaklist.GetType().ToString();
            }
            return tableKey;
        }

        /// <summary>
        /// Reports data when either the base has data or a peak list is bound.
        /// </summary>
        protected override bool VHasData()
        {

            // debugging support
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if ((base.VHasData()) || (null != m_peaklist))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                // Unlike the other methods, a failure here is traced and reported as "no data"
                // instead of being rethrown.
                return false;
            }
            finally
            {
                // debugging support
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// Builds a text summary of the bound peak list and shows it in a message box; it does
        /// nothing when no list is bound.
        /// </summary>
        protected override void VShowPeakHeaders()
        {
            // add scan header information

            // debugging support
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The peak list is also read as ILastOperation, which supplies the last error code
                // and message.
                ILastOperation iPeakFindResultSummary = m_peaklist as ILastOperation;
                if (null != m_peaklist)
                {
                    bool hasContent = false;

                    // Three spaces separate each label from its value; the two-space split below
                    // cuts inside this gap and leaves one space in front of the value, which Trim
                    // removes before the number test.
                    string padding = Convert.ToString("   ", System.Globalization.NumberFormatInfo.CurrentInfo);
                    System.Text.StringBuilder peakListHeader = new System.Text.StringBuilder();

                    // put up last error message if there is one (first in list)
                    if (iPeakFindResultSummary.LastError != (int)PeakFindError.None)
                    {
                        // With a last error set, only the error text goes in, and the noise and
                        // attribute lines are left out.
                        peakListHeader.AppendFormat(
                            BaseUtilities.GetEnumString(QualTableStrings.LastError, true),
                            iPeakFindResultSummary.LastErrorMessage, Environment.NewLine, padding);
                        hasContent = true;
                    }
                    else // only show this information if the peak find was a success
                    {
                        // add noise value to header
                        INoiseResult iNoiseResult = m_peaklist.NoiseResults as INoiseResult;
                        // Units and precision of DataValue are passed along with the noise signal
                        // type when its display name is looked up.
                        IUnitsAndPrecision iUnitsAndPrecision = m_peaklist.UnitsAndPrecision(DataValueType.DataValue);
                        // The noise line is written only when a noise result exists and its signal
                        // type is not None.
                        if ((null != iNoiseResult) && (NoiseType.None != iNoiseResult.SignalType))
                        {
                            peakListHeader.AppendFormat(
                                BaseUtilities.GetEnumString(QualTableStrings.Noise, true),
                                BaseUtilities.GetEnumString(iNoiseResult.SignalType, iUnitsAndPrecision.DataValueType, StringType.Display, StringCasing.LowerCase, true),
                                padding, iNoiseResult.NoiseValue, Environment.NewLine);
                            hasContent = true;
                        }

                        // Every supported peak-list attribute that has a value is added as a
                        // "name, padding, value" line, except Message.
                        IResultAttributeDefinitions iAttrDef = m_peaklist.PeakListAttributeDefinitions;
                        IResultAttributes iAttrSet = m_peaklist as IResultAttributes;
                        List<ResultAttribute> allAttributeType = iAttrDef.SupportedAttributes;

                        foreach (ResultAttribute attrType in allAttributeType)
                        {
                            // HasValue filters out attributes that are supported but not set on
                            // this list.
                            if ((attrType != ResultAttribute.Message) && (iAttrSet.HasValue(attrType)))
                            {
                                peakListHeader.AppendFormat("{0}{1}{2}{3}",
                                            iAttrDef.AbbreviatedName(attrType),
                                            padding,
                                           iAttrSet.ValueString(attrType), Environment.NewLine);
                                hasContent = true;
                            }
                        }


                        // Even when the operation succeeded, a non-empty last message is still
                        // added at the end of the summary.
                        string message = iPeakFindResultSummary.LastErrorMessage;
                        if (message.Length > 0)
                        {
                            peakListHeader.Append(Environment.NewLine);
                            peakListHeader.Append(message);
                            hasContent = true;
                        }
                    }

                    if (hasContent)
                    {
                        // split the header into blocks
                        char[] nlChars = Environment.NewLine.ToCharArray();
                        string splitPadding = Convert.ToString("  ", System.Globalization.NumberFormatInfo.CurrentInfo);
                        // Despite its name, newlinex2 ends up holding exactly one copy of
                        // Environment.NewLine, built character by character.
                        string newlinex2 = string.Empty;
                        foreach (Char n in nlChars)
                        {
                            newlinex2 += n;
                        }
                        string[] delim = new string[] { newlinex2, splitPadding };
                        // Example: "Noise   12.5" followed by a newline splits into "Noise" and "
                        // 12.5".
                        string[] blocks = peakListHeader.ToString().Split(delim, StringSplitOptions.RemoveEmptyEntries);

                        // find longest description
                        int[] blockTypes = new int[blocks.Length];
                        // The width of the longest non-numeric block, used as the column width for
                        // all labels.
                        int maxDescLength = 0;
                        // A block that parses as a double with the current culture is a value
                        // (type 0); any other block is a label, typed by its length. Blank blocks
                        // cannot occur because empty entries were removed.
                        for (int i = 0; i < blocks.Length; ++i)
                        {
                            try
                            {
                                // assume this block is a number
                                System.Convert.ToDouble(blocks[i].Trim());
                                blockTypes[i] = 0;
                            }
                            catch (FormatException) // oh..it must have been a description line
                            {
                                // Any value text that is not a number is also counted here as a
                                // label, so it affects the width and starts a line of its own.
                                blockTypes[i] = blocks[i].Length;
                                if (blockTypes[i] > maxDescLength)
                                {
                                    maxDescLength = blockTypes[i];
                                }
                            }
                        }

                        // align columns
                        for (int i = 0; i < blocks.Length; ++i)
                        {
                            if (blockTypes[i] != 0)
                            {
                                // pad this line
                                char padChar = System.Convert.ToChar(' ', System.Globalization.NumberFormatInfo.CurrentInfo);
                                int paddingLength = maxDescLength - blockTypes[i];
                                // Labels are right-padded to the longest label width plus 3.
                                // Example: with a widest label of 10, "Noise" (5) becomes 13
                                // characters long.
                                blocks[i] = blocks[i].PadRight(blockTypes[i] + paddingLength + 3, padChar);
                            }
                        }

                        // rebuild peakListHeader
                        peakListHeader.Remove(0, peakListHeader.Length);
                        // Rebuilds the text with a newline before every label except the first;
                        // values follow their padded label directly, so each label and its value
                        // share one line.
                        for (int i = 0; i < blocks.Length; ++i)
                        {
                            // add new lines if necessary
                            if (i != 0)
                            {
                                try
                                {
                                    // This parse only decides whether a newline is needed: a
                                    // numeric block is appended on the current line with no
                                    // newline.
                                    double val = System.Convert.ToDouble(blocks[i].Trim());
                                }
                                catch (FormatException) // oh..it must have been a description line
                                {
                                    peakListHeader.Append(newlinex2);
                                }
                            }
                            peakListHeader.Append(blocks[i]);
                        }

                        // The aligned summary is shown in a modal information box titled with the
                        // peak list header text.
                        MessageBox.Show(peakListHeader.ToString(),
                            BaseUtilities.GetEnumString(QualTableStrings.PeakListHeader, true),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk,
                            MessageBoxDefaultButton.Button1);
                    }
                    else // no attributes
                    {
                        // With nothing to show, the message chosen depends on the item type; any
                        // type other than Spectrum gets the chromatogram message.
                        if (ItemType.Spectrum == m_DataItem.ItemType)
                        {
                            MessageBox.Show(
                                BaseUtilities.GetEnumString(QualTableStrings.NoHeaderInformationSpectra, true),
                                BaseUtilities.GetEnumString(QualTableStrings.PeakListHeader, true),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand,
                                MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            MessageBox.Show(
                                BaseUtilities.GetEnumString(QualTableStrings.NoHeaderInformationChrom, true),
                                BaseUtilities.GetEnumString(QualTableStrings.PeakListHeader, true),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand,
                                MessageBoxDefaultButton.Button1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                // debugging support
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Records the top visible row's CenterX and the number of visible rows as the user
        /// scrolls; calls from another thread are posted back to the control's thread.
        /// </summary>
        protected void Grid_AfterRowRegionScroll(object sender, Infragistics.Win.UltraWinGrid.RowScrollRegionEventArgs e)
        {
            try
            {
                if (!(m_TableGrid.InvokeRequired))
                {
                    // Grid events are turned off while the row is read, and the finally block
                    // turns them back on along every path, including the BeginInvoke path.
                    EnableAllEvents(false);
                    if (e.RowScrollRegion.VisibleRows.Count > 0)
                    {
                        UltraGridRow firstVisibleRow = e.RowScrollRegion.VisibleRows[0].Row;
                        m_ScrollRegionSize = e.RowScrollRegion.VisibleRows.Count;
                        if (null != firstVisibleRow)
                        {
                            // CenterX is taken only when the first row has a UI element in this
                            // scroll region.
                            Infragistics.Win.UIElement rowUIElement = firstVisibleRow.GetUIElement(e.RowScrollRegion);
                            if (null != rowUIElement)
                            {
                                m_PreviousCenterX = ((double)firstVisibleRow.Cells[ResultAttribute.CenterX.ToString()].Value);
                            }
                        }
                    }
                }
                else
                {
                    Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler del = new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(Grid_AfterRowRegionScroll);
                    // BeginInvoke queues the same handler with the same arguments on the UI thread
                    // and returns right away.
                    this.BeginInvoke(del, new object[] { sender, e });
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// Turns a pending row or cell selection into a peak-ID to on/off map, raises highlight
        /// events with it, and then cancels the grid's own change. The grid selection is redrawn
        /// later by the Highlight path of LoadNewDataInTable.
        /// </summary>
        protected void Grid_BeforeSelectChange(object sender, Infragistics.Win.UltraWinGrid.BeforeSelectChangeEventArgs changeEventArgs)
        {
            // debugging support
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (!(m_TableGrid.InvokeRequired))
                {
                    EnableAllEvents(false);

                    // For rows, every currently selected peak starts as off and each newly
                    // selected peak is set on. Example: selected {3, 5} and new {5, 7} give {3:
                    // off, 5: on, 7: on}.
                    if (typeof(Infragistics.Win.UltraWinGrid.UltraGridRow) == changeEventArgs.Type)
                    {
                        // build state dictionary
                        Dictionary<int, bool> stateDictionary = new Dictionary<int, bool>();
                        int selectedRowsCount = changeEventArgs.NewSelections.Rows.Count;
                        // An empty new selection means that every currently selected peak is
                        // switched off.
                        if (0 == selectedRowsCount)
                        {
                            // turn off this row
                            foreach (UltraGridRow rw in m_TableGrid.Selected.Rows)
                            {
                                // Peak IDs come from the hidden PeakID column and are cast to int.
                                stateDictionary.Add((int)rw.Cells[ResultAttribute.PeakID.ToString()].Value, false);
                            }
                            SendHighlightAndHighlightPeakEvents(stateDictionary);
                        }
                        else
                        {
                            // update state dictionary
                            foreach (UltraGridRow rw in m_TableGrid.Selected.Rows)
                            {
                                stateDictionary.Add((int)rw.Cells[ResultAttribute.PeakID.ToString()].Value, false);
                            }
                            foreach (UltraGridRow rw in changeEventArgs.NewSelections.Rows)
                            {
                                int peakId = (int)rw.Cells[ResultAttribute.PeakID.ToString()].Value;
                                // ContainsKey guards against a duplicate key when a peak is both
                                // currently selected and newly selected.
                                if (stateDictionary.ContainsKey(peakId))
                                {
                                    stateDictionary[peakId] = true;
                                }
                                else
                                {
                                    stateDictionary.Add(peakId, true);
                                }
                            }
                            // send to highlight/
                            SendHighlightAndHighlightPeakEvents(stateDictionary);
                        }
                        // Cancelling stops the grid from selecting anything itself, so the
                        // selection shown always follows the highlight state.
                        changeEventArgs.Cancel = true; // this view will respond to UIUpdateHighlightEvent by itself
                    }
                    else if (typeof(Infragistics.Win.UltraWinGrid.UltraGridCell) == changeEventArgs.Type)
                    {
                        // build state dictionary
                        Dictionary<int, bool> stateDictionary = new Dictionary<int, bool>();
                        // Cells follow the same rules as rows, with each cell standing for its
                        // row's peak. Several cells in one row collapse into a single entry; the
                        // off entries still come from the selected rows.
                        int selectedCellsCount = changeEventArgs.NewSelections.Cells.Count;
                        if (0 == selectedCellsCount)
                        {
                            // turn off this row
                            foreach (UltraGridRow rw in m_TableGrid.Selected.Rows)
                            {
                                stateDictionary.Add((int)rw.Cells[ResultAttribute.PeakID.ToString()].Value, false);
                            }
                            SendHighlightAndHighlightPeakEvents(stateDictionary);
                        }
                        else
                        {
                            // update state dictionary
                            foreach (UltraGridRow rw in m_TableGrid.Selected.Rows)
                            {
                                stateDictionary.Add((int)rw.Cells[ResultAttribute.PeakID.ToString()].Value, false);
                            }
                            foreach (UltraGridCell cell in changeEventArgs.NewSelections.Cells)
                            {
                                int peakId = (int)cell.Row.Cells[ResultAttribute.PeakID.ToString()].Value;
                                if (stateDictionary.ContainsKey(peakId))
                                {
                                    stateDictionary[peakId] = true;
                                }
                                else
                                {
                                    stateDictionary.Add(peakId, true);
                                }
                            }
                            // send to highlight/
                            SendHighlightAndHighlightPeakEvents(stateDictionary);
                        }
                        changeEventArgs.Cancel = true; // this view will respond to UIUpdateHighlightEvent by itself
                    }
                    else if (typeof(Infragistics.Win.UltraWinGrid.UltraGridColumn) == changeEventArgs.Type)
                    {
                        // Column selection is always cancelled.
                        changeEventArgs.Cancel = true; //  No Column Select.
                    }
                    else if (typeof(Infragistics.Win.UltraWinGrid.UltraGridGroupByRow) == changeEventArgs.Type)
                    {
                        // Group-by row selection is always cancelled.
                        changeEventArgs.Cancel = true; //  No Group Select.
                    }
                }
                else
                {
                    System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "PeakListTable::Grid_BeforeSelectChange() - InvokeRequired = true");
                    BeforeSelectChangeEventHandler del = new BeforeSelectChangeEventHandler(Grid_BeforeSelectChange);
                    // Off the UI thread, the handler is queued again with the same arguments
                    // instead of running here.
                    this.BeginInvoke(del, new object[] { sender, changeEventArgs });
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                // debugging support
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// Highlights the loaded item itself first if it is not highlighted yet, and then raises
        /// the peak highlight event for that item with the on/off map.
        /// </summary>
        private void SendHighlightAndHighlightPeakEvents(Dictionary<int, bool> stateDictionary)
        {
            // if this peaklist not highlighted then highlight it.
            if (!m_DataItem.DisplayPreferences.Highlighted)
            {
                UIUpdateHighlightEventArgs uiUpdateHighlightEvent = new UIUpdateHighlightEventArgs(m_DataItem.ItemID);
                OnChangeHighlightEvent(uiUpdateHighlightEvent);
            }

            // send highlight peaks event
            UIDisplayHighlightPeaksEventArgs eHighlight = new UIDisplayHighlightPeaksEventArgs(m_DataItem.ItemID, ConvertDictionaryToItemStateArray(stateDictionary));
            // The map is converted to an item state array before it is raised; m_DataItem must be
            // set, since its ItemID is read here.
            OnHighlightPeaksEvent(eHighlight);
        }

        /// <summary>
        /// Optionally deselects every row, then selects the row of each peak that the peak list
        /// reports as highlighted. It returns the first such peak ID found in the grid, with 0
        /// doubling as "none found".
        /// </summary>
        protected int HighlightThePeaks(bool clearPreviousHighlights)
        {
            int firstHighlightedPeakNumber = 0;
            try
            {
                if (clearPreviousHighlights)
                {
                    if (m_TableGrid.Selected.Rows.Count > 0) // turn off previous selections
                    {
                        // Selected rows are copied into a list before they are deselected, so the
                        // Selected collection is not changed while it is being enumerated.
                        List<UltraGridRow> rowsToClear = new List<UltraGridRow>();
                        foreach (UltraGridRow gridRow in m_TableGrid.Selected.Rows)
                        {
                            rowsToClear.Add(gridRow);
                        }
                        foreach (UltraGridRow gridRow in rowsToClear)
                        {
                            gridRow.Selected = false;
                        }
                    }
                }

                // The highlighted IDs come from the peak list through IItemHighlighting, not from
                // the grid, so the selection follows the shared highlight state.
                List<int> highlightIDs = ((IItemHighlighting)m_peaklist).GetHighLightedItems();
                foreach (int peakId in highlightIDs)
                {
                    UltraGridRow gridRow = FindGridRowFromValue(ResultAttribute.PeakID.ToString(), peakId);
                    // IDs that have no grid row are skipped and cannot become the returned ID.
                    if (null != gridRow)
                    {
                        ChangeGridRowHighlight(gridRow, true, false);
                        if (0 == firstHighlightedPeakNumber) 
                            firstHighlightedPeakNumber = peakId;
                    }
                }
                return firstHighlightedPeakNumber;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, "problem with firstHighlightedPeakNumber: " + firstHighlightedPeakNumber.ToString() + " " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Activates the grid row of a peak: ID 0 means the first peak in the peak list, and any
        /// other ID is looked up with PeakWithID. Nothing happens when no list is bound or the list
        /// is empty.
        /// </summary>
        protected void ScrollToPeakId(int peakId)
        {
            try
            {
                // scroll to peak
                if ((null != m_peaklist) && (m_peaklist.Count > 0))
                {
                    IPeak peak = null;
                    if (0 == peakId)
                    {
                        peak = m_peaklist[0];
                    }
                    else
                    {
                        peak = m_peaklist.PeakWithID(peakId);
                    }
                    // When no peak matches the ID, the first grid row is activated instead; when
                    // the peak exists but has no grid row, nothing is activated.
                    if (null != peak)
                    {
                        UltraGridRow gridRow = FindGridRowFromValue(ResultAttribute.PeakID.ToString(), peak.ID);
                        if (null != gridRow)
                        {
                            gridRow.Activate();
                        }
                    }
                    else
                    {
                        if (m_TableGrid.Rows.Count > 0)
                        {
                            m_TableGrid.Rows[0].Activate();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, "problem with peakId: " + peakId.ToString() + " " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Activates the row of the peak whose CenterX is nearest to the given value; 0 selects the
        /// first peak in the peak list. Nothing happens when no list is bound or the list is empty.
        /// </summary>
        protected void ScrollToClosestCenterX(double centerX)
        {
            try
            {
                // scroll to peak
                if ((null != m_peaklist) && (m_peaklist.Count > 0))
                {
                    IPeak peak = null;
                    if (0 == centerX)
                    {
                        peak = m_peaklist[0];
                    }
                    else
                    {
                        // NearestPeak returns an index into the peak list, or -1 when nothing
                        // matches; -1 leaves peak null, which falls back to the first grid row.
                        int peakIndex = m_peaklist.NearestPeak(ResultAttribute.CenterX, centerX, ClosestType.InstrumentalBestMatch);
                        if (peakIndex != -1)
                        {
                            peak = m_peaklist[peakIndex];
                        }
                    }
                    if (null != peak)
                    {
                        // The peak is mapped back to its grid row by ID, because the grid is
                        // sorted by CenterX and its row order can differ from the peak list's
                        // index order.
                        UltraGridRow gridRow = FindGridRowFromValue(ResultAttribute.PeakID.ToString(), peak.ID);
                        if (null != gridRow)
                        {
                            gridRow.Activate();
                        }
                    }
                    else
                    {
                        if (m_TableGrid.Rows.Count > 0)
                        {
                            m_TableGrid.Rows[0].Activate();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, "problem with centerX: " + centerX.ToString() + " " + ex.Message);
                throw;
            }
        }

    }
}
