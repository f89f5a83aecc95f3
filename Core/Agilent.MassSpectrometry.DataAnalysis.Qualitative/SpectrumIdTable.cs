/*
 * Shows the combined identification results of a spectrum in a nested, filterable grid bound to a
 * DataSet built from those results. LoadNewDataInTable drives the work: it turns the incoming data
 * action into refresh flags, looks up the results on the spectrum's FX data, binds the grid to the
 * data set's top-level table, then restores layout, nested expansion states and the scroll
 * position and active row. Lighter actions patch only the result-type description column of a
 * cached data set instead of rebuilding it. Activating a result-type description cell raises a
 * formula-selection event carrying the row's id and scan record.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Table of Spectrum results
    /// </summary>
    public class SpectrumIdTable : ResultListNestedBoundTable
    {
        // Debugging
        private System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("SpectrumIdTable", "Debugging");

        #region Member Variables
        protected int m_ScrollRegionFirstBandNumber;
        protected int m_ScrollRegionVisibleBandsCount = 2;
        /// <summary>
        /// Set from the return value of SetBackgroundColorForFlaggedRows each time
        /// LoadNewDataInTable reapplies flagged-row colouring.
        /// </summary>
        protected NestedBoundTable.RememberRow m_highlightedLevel2RowRemembered;
        /// <summary>
        /// Data set bound on the last full build; data-only refreshes reuse it and patch it in
        /// place instead of asking the results for a new one.
        /// </summary>
        private DataSet m_LastDataSet;
        #endregion

        #region CTor

        /// <summary>
        /// CTor.
        /// </summary>
        public SpectrumIdTable()
            : base()
        {
            // Tracing control START
            System.Diagnostics.Trace.WriteLineIf(
                ts.TraceInfo, Tm.Start);
            try
            {
                // Activation of any grid cell goes through Grid_BeforeCellActivate, which cancels
                // it and may turn it into a formula-selection event.
                m_TableGrid.BeforeCellActivate += new CancelableCellEventHandler(Grid_BeforeCellActivate);

                // Set the default Sorting key criteria
                m_PrimarySortColumn.columnName = ResultAttribute.CompMass.ToString();
                // Primary default sort is compound mass ascending; it is added to the default key
                // list ahead of the keys below.
                m_PrimarySortColumn.ascending = true;
                m_DefaultSortColumnKeys.Add(m_PrimarySortColumn);

                // One SortedTableColumns variable is reused to append the remaining default keys
                // in this order: compound class descending, scan record ascending, then compound
                // class ascending.
                SortedTableColumns sc = new SortedTableColumns();
                sc.columnName = ResultAttribute.CompoundClass.ToString();
                sc.ascending = false;
                m_DefaultSortColumnKeys.Add(sc);

                sc.columnName = ResultAttribute.ScanRecord.ToString();
                sc.ascending = true;
                m_DefaultSortColumnKeys.Add(sc);


                sc.columnName = ResultAttribute.CompoundClass.ToString();
                sc.ascending = true;
                m_DefaultSortColumnKeys.Add(sc);


                // This table keeps a single layout rather than one per data kind.
                m_SupportMultipleLayouts = false;

                InitializeUrlDictionary();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(
                            ts.TraceError,
                            Tm.Caught,
                            ex.Message);
                // A bare throw keeps the original stack trace once the error has been traced.
                throw;
            }
            finally
            {
                // Tracing control EXIT
                System.Diagnostics.Trace.WriteLineIf(
                    ts.TraceInfo, Tm.Finish);
            }
        }

        #endregion



        #region Data Functions

        /// <summary>
        /// Handles every data notification for the table. It returns early, sometimes after
        /// clearing the table, when the action does not concern the item now shown; otherwise it
        /// fetches results, rebinds the grid and restores view state. ApplyDataItem and the
        /// reset-type actions rebuild the data set and make the first row active. Added or changed
        /// results rebuild the data set but put back the previous scroll position and active row.
        /// Light actions reuse the cached set and also restore scroll and active row.
        /// </summary>
        protected override void LoadNewDataInTable(IDataItem dataItem, DataAction dataAction)
        {
            // Tracing control START
            System.Diagnostics.Trace.WriteLineIf(
                ts.TraceInfo, Tm.Start);
            try
            {
                base.LoadNewDataInTable(dataItem, dataAction);
                // The no-data caption is set before any of the early returns below, so every exit
                // path leaves it set.
                NoDataLabel = BaseUtilities.GetEnumString(QualTableStrings.NoData, true);

                // The layout is stored before the grid content changes further down; the step is
                // skipped when the grid has no rows.
                if (m_TableGrid.Rows.Count > 0)
                {
                    try
                    {
                        StoreCurrentLayoutToPSet();
                    }
                    catch
                    {
                        throw;
                    }
                }

                // flags used for improving performance by doing redundant code only when necessary
                bool bRefreshResults = false;
                // bRefreshResults (declared just above) selects the full reload, which redoes
                // captions and resets the active row to the first row. bRefreshDataOnly makes a
                // Spectrum refresh patch the cached data set instead of building a new one.
                bool bRefreshNestedStates = false;
                bool bRefreshDataOnly = false;

                #region Get DataAction type and decide whether to clear or not and whether to refresh
                try
                {
                    // Every action except ApplyDataItem first clears the table and returns when no
                    // item has been loaded yet. Apart from the remove and default groups, it then
                    // returns without change when the notification carries a different item ID
                    // from the one shown.
                    switch (dataAction)
                    {
                        // Data was just loaded
                        case DataAction.ApplyDataItem:
                            // Only this action replaces m_DataItem; the other actions are compared
                            // against it.
                            m_DataItem = dataItem;
                            m_EverHadData = true;    // remember this is true no matter what
                            bRefreshResults = true;// add results to table
                            bRefreshNestedStates = true;
                            break;

                        // Change to data has been made
                        case DataAction.ExhibitAction:
                        case DataAction.HidingAction:
                        case DataAction.AppearanceAction:
                        case DataAction.ResetAction:
                        case DataAction.SelectedRowsAction:
                        case DataAction.TableRefreshAllAction:
                        case DataAction.NothingSelectedAction:
                            if (m_DataItem == null)
                            {
                                // Not even a NoData message, just clear things out and return
                                ClearDataFromTable();
                                return;
                            }
                            // Data sent is for another page view
                            if (m_DataItem.ItemID != dataItem.ItemID)
                            {
                                return;
                            }

                            // Structural changes such as reset, hiding or exhibit get a full
                            // reload with the first row active.
                            bRefreshResults = true;
                            bRefreshNestedStates = true;
                            break;
                        case DataAction.ExhibitOffAction:
                        case DataAction.ExhibitOnAction:
                        case DataAction.SimpleSelectedAction:
                        case DataAction.TableRowSelectionChangedAction:
                        case DataAction.SimpleConditionAction:
                        case DataAction.HidingOnAction:
                        case DataAction.HidingOffAction:
                            if (m_DataItem == null)
                            {
                                // Not even a NoData message, just clear things out and return
                                ClearDataFromTable();
                                return;
                            }
                            // Data sent is for another page view
                            if (m_DataItem.ItemID != dataItem.ItemID)
                            {
                                return;
                            }

                            // Light actions (exhibit or hide toggles, simple selection,
                            // row-selection changes) reuse the cached data set and restore the
                            // scroll position and active row.
                            bRefreshNestedStates = false;
                            bRefreshDataOnly = true;
                            break;

                        case DataAction.AddedItemAction:
                        case DataAction.NewResultsAction:
                        case DataAction.NewlyChangedResultsAction:
                            if (m_DataItem == null)
                            {
                                // Not even a NoData message, just clear things out and return
                                ClearDataFromTable();
                                return;
                            }
                            // Data sent is for another page view
                            if (m_DataItem.ItemID != dataItem.ItemID)
                            {
                                return;
                            }

                            // New or changed results rebuild the data set from the results.
                            // bRefreshResults stays false, so the previous scroll position and
                            // active row are restored instead of jumping to the first row.
                            bRefreshNestedStates = false;
                            break;

                        case DataAction.RemoveItemAction:
                        case DataAction.RemoveAllItemsAction:
                            if (m_DataItem == null)
                            {
                                // Not even a NoData message, just clear things out and return
                                ClearDataFromTable();
                                return;
                            }
                            // Data sent is for another page view
                            if (m_DataItem.ItemID == dataItem.ItemID && !dataItem.DisplayPreferences.Exhibit)
                            {
                                // Reached only when the removal concerns the item shown and that
                                // item is no longer exhibited; in every other case a remove action
                                // leaves the table as it is. Either way nothing is reloaded.
                                ClearDataFromTable();
                            }
                            return;

                        case DataAction.SelectionChangedAction:
                        case DataAction.ExpandAllAction:
                        case DataAction.CollapseAllAction:
                        case DataAction.UnselectAllAction:
                        case DataAction.SelectAllAction:
                        default:
                            // Selection, expand, collapse and unlisted actions never reload; they
                            // only clear the table when no item has been loaded.
                            if (m_DataItem == null)
                            {
                                // Not even a NoData message, just clear things out and return
                                ClearDataFromTable();
                            }
                            return;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLineIf(
                        ts.TraceError,
                        Tm.Caught,
                        ex.Message);
                    throw;
                }
                #endregion  

                #region Code to check the ItemType and query for results
                ICombinedIDResultsPlus result = null;
                try
                {
                    // Reset first, so that a non-Spectrum item or an exception below leaves
                    // m_resultList null, which makes Call_SetColumnHeaderCaptionAndTooltips skip
                    // its work.
                    m_resultList = null;
                    // Only Spectrum items are looked up; for any other item type result stays null
                    // and nothing is bound further down.
                    if (dataItem.ItemType == ItemType.Spectrum)
                    {
                        IFXData fxdata = dataItem.DataObj as IFXData;
                        if (fxdata == null)
                        {
                            ClearDataFromTable();
                            System.Diagnostics.Trace.WriteLineIf(
                            ts.TraceInfo, "SpectrumIdTable::LoadNewDataInTable() this Spectrum dataObject does not contain an FXData.");
                            // A Spectrum item without FX data clears the table and ends the load.
                            return;
                        }
                        NoDataLabel = BaseUtilities.GetEnumString(QualTableStrings.NoData, true);
                        // The as-cast yields null when no matching result exists or it is not an
                        // ICombinedIDResultsPlus. A null result for a Spectrum item later clears
                        // the table, even on a data-only action.
                        result = fxdata.ResultList.ResultOfType(typeof(Agilent.MassSpectrometry.DataAnalysis.ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                    }
                    m_resultList = result;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLineIf(
                        ts.TraceError,
                        Tm.Caught,
                        ex.Message);
                    throw;
                }
                #endregion

                #region Prepare for Refresh
                try
                {

                    // get any nested states now before we clear it
                    SaveNestedStates();

                    // get scroll and active row info to use for switching the item in this tab, new
                    // since each main tab has its own Item ID
                    int scrollRegionVisibleRowsCount;
                    // These stay default-constructed on a full reload or when no rows are visible.
                    NestedBoundTable.RememberRow savedFirstRow = new NestedBoundTable.RememberRow();
                    NestedBoundTable.RememberRow savedLastRow = new NestedBoundTable.RememberRow();

                    if (result != null)
                    {
                        // A full reload forgets the previously active row; the first row is chosen
                        // further down instead.
                        if (bRefreshResults)
                        {
                            // on activation, paused rows
                            m_pausedRowRemembered = null;
                        }
                        else
                        {
                            // get first and last scroll visible rows
                            scrollRegionVisibleRowsCount = m_TableGrid.DisplayLayout.RowScrollRegions[0].VisibleRows.Count;
                            // Saves the first visible row and a row near the bottom. The offset
                            // from the end is 1 for up to two visible rows, 2 for three and 3 for
                            // more. With 10 visible rows the saved indexes are 0 and 7; with 3
                            // they are 0 and 1; with 1 both are index 0.
                            if (scrollRegionVisibleRowsCount > 0)
                            {
                                int lastOffset = 1;
                                if (scrollRegionVisibleRowsCount > 3)
                                {
                                    lastOffset = 3;
                                }
                                else if (scrollRegionVisibleRowsCount > 2)
                                {
                                    lastOffset = 2;
                                }

                                savedFirstRow = SaveRememberRowInfo(m_TableGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[0].Row);
                                UltraGridRow lastRow = m_TableGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[scrollRegionVisibleRowsCount - 1].Row;
                                savedLastRow = SaveRememberRowInfo(m_TableGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[scrollRegionVisibleRowsCount - lastOffset].Row);
                            }

                            // get highlighted row
                            if (m_TableGrid.ActiveRow != null)
                            {
                                // The grid's active row is remembered so the refresh can keep it;
                                // null when no row is active.
                                m_pausedRowRemembered = SaveRememberRowInfo(m_TableGrid.ActiveRow);
                            }
                            else
                            {
                                m_pausedRowRemembered = null;
                            }
                        }
                    }

                    DataSet ds = null;

                    if (dataItem.ItemType == ItemType.Spectrum)
                    {
                        // A new data set is built unless this is a data-only refresh that has
                        // results. A missing or empty result clears the table and ends the load.
                        if (!bRefreshDataOnly || result == null)
                        {
                            // no identification results found, there is no data to be displayed
                            if (result == null || result.Count == 0)
                            {
                                ClearDataFromTable();
                                return;
                            }

                            // The new data set is also cached for later data-only refreshes.
                            ds = result.GetDataSet();
                            m_LastDataSet = ds;
                        }
                        else
                        {
                            // The first data-only refresh with nothing cached falls back to
                            // fetching a full data set.
                            if (m_LastDataSet == null)
                            {
                                 m_LastDataSet = result.GetDataSet();
                            }
                            else
                            {
                                // update the MergedIDHitPlus table of the last data set
                                ITableDefinition rarTableSC = result as ITableDefinition;
                                // k counts only MergedIDHitPlus entries, so the nth such entry in
                                // RowValues updates row n of the cached table. For entries
                                // MergedIDHitPlus, other, MergedIDHitPlus the writes go to rows 0
                                // and 1. This requires the results to list those rows in the
                                // cached table's order and count. Only ResultType_Description is
                                // refreshed.
                                int k = 0;
                                foreach (IResultAttributes dr in rarTableSC.RowValues)
                                {
                                    ITableDefinition outerTable = dr as ITableDefinition;
                                    if (outerTable.TableName == "MergedIDHitPlus")
                                    {
                                        DataTable dataTableSC = m_LastDataSet.Tables[outerTable.TableName];
                                        dataTableSC.Rows[k++][ResultAttribute.ResultType_Description.ToString()] = dr.ValueString(ResultAttribute.ResultType_Description);
                                    }
                                    
                                }
                            }

                            // Data-only refreshes bind the cached, patched set.
                            ds = m_LastDataSet;
                        }

                        // set data source
                        DataTable topLevelTable = null;
                        // The grid is bound to the child table of the first relation that has a
                        // single parent column. If no relation has one, DataSource becomes null.
                        foreach (DataRelation dr in ds.Relations)
                        {
                            if (dr.ParentColumns.Length == 1)
                            {
                                topLevelTable = dr.ChildColumns[0].Table as DataTable;
                                break;
                            }
                        }

                        m_TableGrid.DataSource = topLevelTable;

                        AssignDynamicPermenentlyHiddenColumnNames(ds);
                    }


                    // Add results to result list
                    if (result != null && result.Count > 0)
                    {
                        // load persistent layout on every add to table, reset, selection change
                        LoadCurrentLayoutFromPSet();

                        // Full reload: captions and tooltips are redone, columns are optionally
                        // auto-shown, flagged rows are coloured and the first row becomes the
                        // remembered active row.
                        if (bRefreshResults)
                        {
                            // this does not have to run for every new data
                            Call_SetColumnHeaderCaptionAndTooltips();

                            if ((bool)VAutoShowColumns)
                            {
                                ShowOrHideColumnsContainingData(true);
                            }

                            if (m_TableGrid.Rows.Count > 0)
                            {
                                // Colouring the flagged rows also returns the row kept in
                                // m_highlightedLevel2RowRemembered.
                                m_highlightedLevel2RowRemembered = SetBackgroundColorForFlaggedRows();

                                // on activation, default active row
                                UltraGridRow row = m_TableGrid.GetRow(ChildRow.First);

                                // When GetRow gives null, m_pausedRowRemembered keeps the null set
                                // earlier in this full reload.
                                if (row != null)
                                {
                                    m_pausedRowRemembered = SaveRememberRowInfo(row);
                                }

                                if (!bRefreshNestedStates)
                                {
                                    LoadNestedStates();
                                }
                            }
                        }
                        else
                        {
                            SetColumn_Formats();            // this needs to be early
                            m_highlightedLevel2RowRemembered = SetBackgroundColorForFlaggedRows();

                            // Nested states saved before the rebind are put back. The saved bottom
                            // row is activated first and the first visible row last, so the top
                            // one ends up activated.
                            LoadNestedStates();
                            // show nested states list and make highlighted row active
                            ActivateRememberedRow(savedLastRow, false);
                            ActivateRememberedRow(savedFirstRow, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLineIf(
                        ts.TraceError,
                        Tm.Caught,
                        ex.Message);
                    throw;
                }
                #endregion
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(
                        ts.TraceError,
                        Tm.Caught,
                        ex.Message);
                throw;
            }
            finally
            {
                // Tracing control EXIT
                System.Diagnostics.Trace.WriteLineIf(
                    ts.TraceInfo, Tm.Finish);
            }
        }



        #endregion
        #region Call Functions
        /// <summary>
        /// Applies captions and tooltips from the item attribute definitions of m_resultList, which
        /// LoadNewDataInTable sets. It does nothing when m_resultList is null. Exceptions from
        /// either step are caught and discarded, so the load continues.
        /// </summary>
        protected override void Call_SetColumnHeaderCaptionAndTooltips()
        {
            if (m_resultList != null)
            {
                try
                {
                    SetColumnHeaderCaptionAndTooltips((m_resultList as ICombinedIDResultsPlus).ItemAttributeDefinitions, true);

                    // If there are nested tables, set interactivity and formats
                    if (m_TableGrid.DisplayLayout.Bands.Count > 1)
                    {
                        // Band formats are applied only when the grid has nested bands.
                        SetBand_Formats(true);
                    }
                }
                catch (Exception)
                {

                }
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// After the base resume, row filtering is switched on with filter icons in the column
        /// headers.
        /// </summary>
        protected override void VResume()
        {
            base.VResume();

            // Enable filtering
            m_TableGrid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            m_TableGrid.DisplayLayout.Override.FilterUIType = FilterUIType.HeaderIcons;
        }
        #endregion

        #region Virtual Methods

        /// <summary>
        /// Hides the columns of the bound table that contain no values
        /// </summary>
        protected override void VHideEmptyColumns()
        {
            // Nothing is done when the grid is not bound to a DataTable.
            DataTable boundTable = m_TableGrid.DataSource as DataTable;
            if (boundTable == null) return;

            bool isEmptyColumn;
            foreach (DataColumn col in boundTable.Columns)
            {
                // Field<object> returns null for DBNull, so a column whose cells are all null or
                // DBNull counts as empty. In a table with no rows, every column counts as empty.
                isEmptyColumn = (!boundTable.AsEnumerable().Where(r => r.Field<object>(col) != null).Any());
                // The grid column is reached through the root rows' column filters, keyed by the
                // data column's string form. Columns are only hidden here; a column that later
                // gains data is not shown again by this method.
                if (isEmptyColumn)
                {
                    // Hide column
                    m_TableGrid.Rows.ColumnFilters[col.ToString()].Column.Hidden = true;
                }
            }
        }

        #endregion

        #region UI Events
        /// <summary>
        /// On the UI thread, every activation is cancelled so no cell becomes active, and grid
        /// events are off while the handler runs. For a ResultType_Description cell, the row's
        /// top-level id and scan record are sent with a formula-changed event. When called from
        /// another thread, the handler is posted to the UI thread with BeginInvoke and runs again
        /// there.
        /// </summary>
        private void Grid_BeforeCellActivate(object sender,
                                CancelableCellEventArgs cellEventArgs)
        {
            // Tracing control START
            System.Diagnostics.Trace.WriteLineIf(
                ts.TraceInfo, Tm.Start);
            try
            {
                if (m_TableGrid.InvokeRequired == false)
                {
                    this.EnableAllEvents(false);
                    cellEventArgs.Cancel = true;

                    // respond to cell activation by showing results
                    if (cellEventArgs.Cell.Column.Key == ResultAttribute.ResultType_Description.ToString())
                    {
                        // Both casts need the cells to hold boxed ints; any other value, such as
                        // an empty cell, throws, and the exception is traced and rethrown.
                        int id = (int)cellEventArgs.Cell.Row.Cells[m_TopLevel_IdKey].Value;
                        int cc = (int)cellEventArgs.Cell.Row.Cells[ResultAttribute.ScanRecord.ToString()].Value;

                        // The array order is fixed: id first, scan record second.
                        UIFormulaSelectedChangedEventArgs args = new UIFormulaSelectedChangedEventArgs(
                            m_DataItem,
                            UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.FormulaChanged,
                            new int[] { id, cc });
                        FireChangeSelectedFormulaEvent(args);
                    }
                }
                else
                {
                    CancelableCellEventHandler ch = new CancelableCellEventHandler(Grid_BeforeCellActivate);

                    // BeginInvoke returns without waiting, so this path does not itself cancel the
                    // activation.
                    BeginInvoke(ch, new object[] { sender, cellEventArgs });
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    ts.TraceError,
                    Tm.Caught,
                    ex.Message);
                throw;
            }
            finally
            {
                // Tracing control EXIT
                System.Diagnostics.Trace.WriteLineIf(
                    ts.TraceInfo, Tm.Finish);
                // Because this is in finally, events are re-enabled on the BeginInvoke path and
                // after an exception as well.
                this.EnableAllEvents(true);
            }
        }

        #endregion
    }
}
