/*
 * Shows one compound's identification results in a nested Infragistics grid and keeps the chosen
 * collision-energy library hit in step with the rest of the application. LoadNewDataInTable is the
 * entry point. It turns each incoming data action into a few flags, binds the DataSet of the
 * compound's ICombinedIDResultsPlus result, restores saved row positions and nested states, and
 * finally selects one library hit row. The grid selection handlers work in the other direction:
 * when the user picks a child row, they raise formula-selected or fragment-ion-highlight events.
 * m_CELibHitID carries the last hit picked in the grid into the next load, so a repeated selection
 * can be skipped there. The column hide, show and auto-show overrides save the layout through
 * StoreCurrentLayoutToPSet after each change.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using System;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This is the table control for displaying Compound Id Results, a list of compounds
    /// tentatively associated with a group of highly similar compounds (Compound Group).
    /// 
    /// After the data is set through its IUIObject interface, 
    /// it is stored as the m_DataItem protected member.  The information that is refreshed 
    /// at that time is the Resultlist and a DataSet copy of that result list which is 
    /// assigned to this control.
    /// </summary>
    public class CompoundIdTable : ResultListNestedBoundTable, IUICompoundTableNavigation
    {

        #region Event Definitions
        /// <summary>
        /// Explicit interface event whose add and remove forward to the protected
        /// m_FragmentIonChangeHighlightEvent field, so handlers attached through
        /// IUICompoundTableNavigation are the ones FireFragmentIonChangeHighlightEvent invokes.
        /// </summary>
        event UIFragmentIonChangeHighlightEventHandler IUICompoundTableNavigation.FragmentIonChangeHighlight
        {
            add { m_FragmentIonChangeHighlightEvent += value; }
            remove { m_FragmentIonChangeHighlightEvent -= value; }
        }
        protected event UIFragmentIonChangeHighlightEventHandler m_FragmentIonChangeHighlightEvent = null;
        #endregion Event Definitions

        #region Tracing
        /// <summary>
        /// The level of this switch decides whether the start, finish and caught-exception trace
        /// lines written throughout this class appear.
        /// </summary>
        private TraceSwitch ts = new TraceSwitch("CompoundIdTable", "Debugging");
        #endregion Tracing

        #region Constants
        /// <summary>
        /// Band key of the per-collision-energy library hit rows nested under each merged hit.
        /// HighlightCELibHit returns at once when the layout has no band with this key, and
        /// ProcessNextLevel only handles selections inside this band.
        /// </summary>
        protected const string CELibHitBandKey = "MergedIDHitPlus_to_LibHitPerCE";
        /// <summary>
        /// Band key of the merged hit rows that carry the best-hit flag column. GetBestColumn and
        /// Grid_AfterRowExpanded look the band up by this key.
        /// </summary>
        protected const string BestHitBand = "CombinedIDResults_to_MergedIDHitPlus";
        /// <summary>
        /// Band key of the fragment ion rows. Selecting a row in this band raises the fragment ion
        /// highlight event with that row's m/z.
        /// </summary>
        private string m_fragionband = "CombinedIDResults_to_ChromPeakInfoPerFragIon"; 
        #endregion Constants

        #region Member Variables
        protected int m_ScrollRegionFirstBandNumber;
        protected int m_ScrollRegionVisibleBandsCount = 2;
        /// <summary>
        /// Assigned from SetBackgroundColorForFlaggedRows on every load that reaches the formatting
        /// step, both for new data and for refreshes.
        /// </summary>
        protected NestedBoundTable.RememberRow m_highlightedLevel2RowRemembered;
        /// <summary>
        /// When false, both a load and a switch of VShowHiddenItems to false clear the table for an
        /// item whose DisplayPreferences.Exhibit is false.
        /// </summary>
        protected bool m_ShowHiddenItems;

        /// <summary>
        /// ID of the collision-energy library hit last picked in the grid; 0 means none.
        /// ProcessNextLevel sets it, and LoadNewDataInTable compares it with the result's
        /// CollisionEnergyLibraryHitID and then resets it to 0.
        /// </summary>
        protected int m_CELibHitID = 0; 
        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// Wires the grid events and builds the default sort order: fragment ion m/z ascending,
        /// combined score descending, ID ascending, then combined score ascending.
        /// </summary>
        public CompoundIdTable()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Event subscription
                this.m_TableGrid.BeforeCellActivate += new CancelableCellEventHandler(Grid_BeforeCellActivate);
                // Selection changes reach ProcessNextLevel through Grid_BeforeSelectChange, and
                // only when the first new selection lies in a child band.
                this.m_TableGrid.BeforeSelectChange += new BeforeSelectChangeEventHandler(Grid_BeforeSelectChange);
                // Expanding a merged hit row re-runs the library hit highlight for the rows that
                // have just appeared.
                this.m_TableGrid.AfterRowExpanded += new RowEventHandler(Grid_AfterRowExpanded);

                // Initialize default column sorting specification
                //
                // Tell the system which column to use as the primary sort column.
                //
                m_PrimarySortColumn.columnName = ResultAttribute.FragIonMz.ToString();
                m_PrimarySortColumn.ascending = true;

                // Tell the system to use this PrimarySortColumn.
                m_DefaultSortColumnKeys.Add(m_PrimarySortColumn);

                // Initialize a variable that will be used to build this sorting list.
                //
                SortedTableColumns sortColumn;

                #region Assign the Secondary Sort Column
                // Tell the system which column to use as the secondary sort column.
                //
                sortColumn.columnName = ResultAttribute.CombinedScore.ToString();
                // The local is filled field by field without new, so SortedTableColumns is a value
                // type. Each Add therefore stores a copy, which is why the same variable can be
                // reused for every following sort key.
                sortColumn.ascending = false;

                // Tell the system to use this SecondarySortColumn.
                m_DefaultSortColumnKeys.Add(sortColumn);
                #endregion Assign the Secondary Sort Column


                #region Assign the Tertiary Sort Column
                // Tell the system which column to use as the tertiary sort column.
                //
                sortColumn.columnName = ResultAttribute.ID.ToString();
                sortColumn.ascending = true;
                m_DefaultSortColumnKeys.Add(sortColumn);
                #endregion Assign the Tertiary Sort Column
                #region Assign the Quartiary Sort Column
                sortColumn.columnName = ResultAttribute.CombinedScore.ToString();
                sortColumn.ascending = true;
                m_DefaultSortColumnKeys.Add(sortColumn);
                #endregion Assign the Quartiary Sort Column

                // Tell the control this table does not support multiple layouts.
                m_SupportMultipleLayouts = false;

                InitializeUrlDictionary();
            }
            catch (Exception exception)
            {
                // Construction failures are logged and rethrown, so the caller still sees the
                // exception.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion Constructor

        #region Public Methods
       
        /// <summary>
        /// Runs for every data action and decides from it whether to adopt a new item, redraw the
        /// current one, only clear the table, or ignore the call. When the table is rebuilt, the
        /// order is: save nested states and row anchors, bind the new DataSet, restore the layout
        /// and formats, apply the fragment ion pass/fail appearances, expand the rows, and finally
        /// select a library hit row.
        /// </summary>
        protected override void LoadNewDataInTable(IDataItem dataItem, DataAction dataAction)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                base.LoadNewDataInTable(dataItem, dataAction);
                // Label shown whenever the table ends up empty during this load.
                this.NoDataLabel = BaseUtilities.GetEnumString(QualTableStrings.NoIdOnCpd, true);

                // Figure out what to do based on the actions received
                bool hasChangedDataItems = false;
                // True only for the data-change actions. In the new-data branch below it stops the
                // saved nested states from being reloaded.
                bool hasChangedEligibilityForMultipleInheritance = false;
                // Set only for DataAction.Stored, where it makes the final step highlight the best
                // hit.
                bool refreshOnly = false;
                // Set for CELibraryHitSelected. The final step then highlights the hit whose ID
                // the result holds, not the best hit.
                bool updateAfterCELibSet = false;
                // Set by Clear, ClearResultsItemCollectionDone and Open, which pick the best hit
                // or the stored hit depending on whether the result holds a hit ID.
                bool updateCELib = false;
                ICombinedIDResultsPlus mirpRes;
                ICompound compoundItem;

                try
                {
                    switch (dataAction)
                    {
                        // These actions adopt the incoming item unconditionally and mark it as new
                        // data, so the paused row and scroll anchors are discarded rather than
                        // restored.
                        case DataAction.Clear:
                        case DataAction.ClearResultsItemCollectionDone:
                        case DataAction.Open:
                            m_DataItem = dataItem;
                            m_EverHadData = true;
                            hasChangedDataItems = true;
                            hasChangedEligibilityForMultipleInheritance = false;
                            updateCELib = true;
                            break;
                        // Data-change actions only apply to the item already shown. A different
                        // ItemID is ignored, and having no current item just clears the table.
                        case DataAction.ClearResults:
                        case DataAction.ClearResultsDone:
                        case DataAction.DataAvailable:
                        case DataAction.DataChanged:
                        case DataAction.DataChangedCalibration:
                        case DataAction.DataChangedSaveAs:
                        case DataAction.DataChangesUnsaved:
                        case DataAction.DefinitionChanged:
                        case DataAction.Deleted:
                        case DataAction.Inserted:
                        case DataAction.ResultAvailable:
                            if (m_DataItem == null)
                            {
                                ClearDataFromTable();
                                return;
                            }
                            if (m_DataItem.ItemID != dataItem.ItemID)
                            {
                                return;
                            }
                            hasChangedDataItems = true;
                            hasChangedEligibilityForMultipleInheritance = true;
                            break;
                        // These actions keep the current item and redraw it with the saved scroll
                        // anchors. Of them, only Stored also sets refreshOnly.
                        case DataAction.Closed:
                        case DataAction.ClosedDone:
                        case DataAction.Denied:
                        case DataAction.Invalidated:
                        case DataAction.Opening:
                        case DataAction.Restored:
                        case DataAction.ResultChanged:
                        case DataAction.ResultChangesUnsaved:
                        case DataAction.SaveResultsItemCollectionDone:
                        case DataAction.Stored:
                            if (m_DataItem == null)
                            {
                                ClearDataFromTable();
                                return;
                            }
                            if (m_DataItem.ItemID != dataItem.ItemID)
                            {
                                return;
                            }
                            hasChangedEligibilityForMultipleInheritance = false;
                            refreshOnly = dataAction == DataAction.Stored;
                            break;
                        // Definition changes use the same guards as above and redraw with the
                        // saved anchors, but leave refreshOnly false.
                        case DataAction.AfterDefinitionChange:
                        case DataAction.BeforeDefinitionChange:
                            if (m_DataItem == null)
                            {
                                ClearDataFromTable();
                                return;
                            }
                            if (m_DataItem.ItemID != dataItem.ItemID)
                            {
                                return;
                            }
                            hasChangedEligibilityForMultipleInheritance = false;
                            break;
                        // DataItemChanged never reloads anything. It only clears the table when
                        // the shown item has stopped being exhibited.
                        case DataAction.DataItemChanged:
                            if (m_DataItem == null)
                            {
                                ClearDataFromTable();
                                return;
                            }
                            if (m_DataItem.ItemID == dataItem.ItemID)
                            {
                                if (dataItem.DisplayPreferences.Exhibit == false)
                                {
                                    ClearDataFromTable();
                                }
                            }
                            return;
                        // The selected hit may belong to a compound other than the one shown. That
                        // item is then adopted and treated as new data, and in either case the
                        // final highlight uses the result's stored hit ID.
                        case DataAction.CELibraryHitSelected:
                            if (m_DataItem == null || m_DataItem.ItemID != dataItem.ItemID)
                            {
                                hasChangedDataItems = true;
                                m_DataItem = dataItem;
                            }
                            updateAfterCELibSet = true;
                            break;
                        // All of the following have been documented as not having an action that can result in
                        // the updating of this table.
                        case DataAction.AccessGranted:
                        case DataAction.After:
                        case DataAction.BeforeChange:
                        case DataAction.Changed:
                        case DataAction.ClearResultsItemCollection:
                        case DataAction.ColorPaletteSettable:
                        case DataAction.DataReadOnlyChanged:
                        case DataAction.DefinitionSet:
                        case DataAction.DisplayPreferenceExhibitChanged:
                        case DataAction.InvalidatedDone:
                        case DataAction.Loaded:
                        case DataAction.LoadResults:
                        case DataAction.MZOffsetChanged:
                        case DataAction.NotAvailable:
                        case DataAction.OpenDone:
                        case DataAction.Permanent:
                        case DataAction.ReadOnlyChanged:
                        case DataAction.Refresh:
                        case DataAction.SettingsChanged:
                        case DataAction.Unchanged:
                        default:
                            // For the listed actions and any unknown one, the only effect is to
                            // clear a table that has no item.
                            if (m_DataItem == null)
                            {
                                ClearDataFromTable();
                            }
                            return;
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                    throw;
                }

                // Reached only by actions that break out of the switch. An item that is not
                // exhibited is cleared unless hidden items are being shown.
                if (!m_ShowHiddenItems && m_DataItem.DisplayPreferences.Exhibit == false)
                {
                    ClearDataFromTable();
                    return;
                }

                mirpRes = null;
                compoundItem = null;
                try
                {
                    // Reset first so that an early return below leaves no result from the previous
                    // item in m_resultList.
                    m_resultList = null;

                    // Only compound items carry the combined ID result that this table binds. Any
                    // other item type is traced and cleared.
                    if (dataItem.ItemType != ItemType.Compound)
                    {
                        Trace.WriteLineIf(ts.TraceInfo, "CompoundIdTable::LoadNewDataInTable() expected ItemType.Compound, instead received {0}.", dataItem.ItemType.ToString());
                        ClearDataFromTable();
                        return;
                    }

                    compoundItem = dataItem.DataObj as ICompound;
                    // ResultOfType picks the ICombinedIDResultsPlus entry out of the compound's
                    // result list. A missing or empty result leaves the table cleared, showing the
                    // no-ID label.
                    mirpRes = compoundItem.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                    if (mirpRes == null || mirpRes.Count == 0)
                    {
                        ClearDataFromTable();
                        return;
                    }
                    NoDataLabel = BaseUtilities.GetEnumString(QualTableStrings.NoIdOnCpd, true);
                    m_resultList = mirpRes;

                    // if updateAfterCELibSet is true and the CE lib hit ID hasn't changed and the hit passed in on the dataitem
                    // has the same LibrarySpectrumID, we don't need to do anything.
                    if (updateAfterCELibSet && m_CELibHitID != 0 && m_CELibHitID == mirpRes.CollisionEnergyLibraryHitID && m_DataItem.ItemID == dataItem.ItemID)
                        return;

                    // The remembered hit is used for one comparison only, so a later selection of
                    // the same hit is processed again.
                    m_CELibHitID = 0;
                    
                }
                catch (Exception exception)
                {
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                    throw;
                }
                try
                {
                    // Nested expansion states are captured before the DataSource is replaced, and
                    // are reloaded further down on the paths that call LoadNestedStates.
                    SaveNestedStates();
                    NestedBoundTable.RememberRow first = new NestedBoundTable.RememberRow();
                    NestedBoundTable.RememberRow last = new NestedBoundTable.RememberRow();

                    // Reset paused row
                    if (hasChangedDataItems)
                    {
                        // For new data the paused row is dropped. Otherwise the first visible row,
                        // an anchor near the bottom of the view and the active row are remembered,
                        // so the view can be put back after rebinding.
                        m_pausedRowRemembered = null;
                    }
                    else
                    {
                        int cnt = m_TableGrid.DisplayLayout.RowScrollRegions[0].VisibleRows.Count;
                        if (cnt > 0)
                        {
                            // Picks the lower anchor a few rows above the bottom of the view. For
                            // example, 10 visible rows give index 7, 3 rows give index 1, 2 rows
                            // give index 1 and 1 row gives index 0.
                            int last_idx = cnt;
                            if (cnt > 3)
                            {
                                last_idx -= 3;
                            }
                            else if (cnt > 2)
                            {
                                last_idx -= 2;
                            }
                            else
                            {
                                last_idx--;
                            }
                            first = SaveRememberRowInfo(m_TableGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[0].Row);
                            last = SaveRememberRowInfo(m_TableGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[last_idx].Row);
                        }
                        // Reset m_pausedRowRemembered tracking.
                        if (m_TableGrid.ActiveRow != null)
                        {
                            m_pausedRowRemembered = SaveRememberRowInfo(m_TableGrid.ActiveRow);
                        }
                        else
                        {
                            m_pausedRowRemembered = null;
                        }
                    }

                    DataSet local_DataSet = null;
		            local_DataSet = mirpRes.GetDataSet();
                    // Rows of the old binding cannot be reused after this point; the RememberRow
                    // values saved above are how they are found again.
                    m_TableGrid.DataSource = local_DataSet;

                    AssignDynamicPermenentlyHiddenColumnNames(local_DataSet);

                    if (mirpRes != null && mirpRes.Count > 0)
                    {
                        // Restores the stored column layout first, so the captions, formats and
                        // visibility set below are applied on top of it.
                        LoadCurrentLayoutFromPSet();

                        // New data gets fresh captions, optionally auto-shown columns and its
                        // first child row as the paused row. A redraw of the same data instead
                        // reapplies the formats and restores the scroll anchors.
                        if (hasChangedDataItems)
                        {
                            Call_SetColumnHeaderCaptionAndTooltips();

                            // Now show or hide the columns of interest if requested
                            if (VAutoShowColumns)
                            {
                                ShowOrHideColumnsContainingData(true);
                            }

                            if (m_TableGrid.Rows.Count > 0)
                            {
                                // Set background appearances for row data that has been flagged with something of interest
                                m_highlightedLevel2RowRemembered = SetBackgroundColorForFlaggedRows();

                                // Activate row based on TableRowFlagOfInterest flags
                                UltraGridRow row = m_TableGrid.GetRow(ChildRow.First);
                                if (row != null)
                                {
                                    m_pausedRowRemembered = SaveRememberRowInfo(row);
                                }

                                // Nested states are restored after open, clear and library hit
                                // actions. They are skipped after data-change actions, which set
                                // the eligibility flag.
                                if (!hasChangedEligibilityForMultipleInheritance)
                                {
                                    LoadNestedStates();
                                }
                            }
                        }
                        else
                        {
                            #region Format
                            SetColumn_Formats();

                            // Set background appearances for row data that has been flagged with something of interest
                            m_highlightedLevel2RowRemembered = SetBackgroundColorForFlaggedRows();
                            LoadNestedStates();
                            // Activates the lower anchor before the first visible row, so the
                            // first remembered row is the one left active.
                            ActivateRememberedRow(last, false);
                            ActivateRememberedRow(first, false);
                            #endregion
                        }
                    }

                    // Runs after the rows exist, because it sets the appearances of fragment ion
                    // caption cells on the bound grid rows.
                    UpdateTablesWithCustomDisplaySettings(dataItem, ref local_DataSet);

                    // Rows are expanded before the highlight step, which then selects, expands the
                    // ancestors of and activates one library hit row.
                    m_TableGrid.Rows.ExpandAll(false);

                    // A stored refresh highlights the best hit, while a library hit selection
                    // highlights the hit whose ID the result holds. The paused row is then cleared
                    // in both cases.
                    if (updateAfterCELibSet || refreshOnly)
                    {                        
                        HighlightCELibHit(mirpRes, !updateAfterCELibSet);
                        m_pausedRowRemembered = null;
                    }
                    else if (updateAfterCELibSet == false && updateCELib == true)
                    {
                        // After open or clear, the best hit is used only when the result holds no
                        // chosen hit (ID 0). Otherwise the stored hit is used.
                        HighlightCELibHit(mirpRes, mirpRes.CollisionEnergyLibraryHitID == 0);
                        m_pausedRowRemembered = null;
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                    throw;
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Selects and activates one row in the collision-energy library hit band. With useBestHit
        /// it first tries the row matching the result's best hit. When that is off or finds
        /// nothing, it takes the row whose ID equals CollisionEnergyLibraryHitID and whose parent
        /// is flagged best. It does nothing when the band or a matching row is missing.
        /// </summary>
        protected void HighlightCELibHit(ICombinedIDResultsPlus combinedResults, bool useBestHit)
        {
            UltraGridRow bestRow = null;

            if (!m_TableGrid.DisplayLayout.Bands.Exists(CELibHitBandKey))
                return;

            UltraGridBand ceBand = m_TableGrid.DisplayLayout.Bands[CELibHitBandKey];

            if (useBestHit)
                bestRow = GetBestRow(combinedResults, ceBand);

            // no "best" hit, so we need to find the CE library hit passed in
            if (bestRow == null)
            {
                int hitID = combinedResults.CollisionEnergyLibraryHitID;
                 // Only rows whose parent merged hit carries the best-hit flag qualify, which is
                 // the same rule ProcessNextLevel applies to user selections. The casts expect an
                 // int ID cell and a bool flag cell.
                 var rows = ceBand.GetRowEnumerator(GridRowType.DataRow).Cast<UltraGridRow>()
                             .Where((row) => (int)row.Cells[ResultAttribute.ID.ToString()].Value == hitID && (bool)row.ParentRow.Cells[ResultAttribute.CombinedIDResultBestHit.ToString()].Value);
                
                 if (rows.Any())
                 {
                     bestRow = rows.First();
                 }
            }

            if(bestRow == null)
                return;
                
            UltraGridRow parentRow = bestRow;
            
            // Every row in the band is deselected first, so exactly one library hit ends up
            // selected.
            foreach (UltraGridRow row in parentRow.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                row.Selected = false; 
            }

            parentRow.Selected = true;
            
            // Ancestors are expanded so that the row is shown before it becomes the active row.
            parentRow.ExpandAncestors();
            parentRow.Activate(); 
        }

        /// <summary>
        /// Finds the grid row for the result's best hit by compound name, collision energy and the
        /// ID of its parent merged hit. It returns null when there is no best hit, no library
        /// spectrum or no compound name, or when no row matches.
        /// </summary>
        protected static UltraGridRow GetBestRow(ICombinedIDResultsPlus combinedResults, UltraGridBand ceBand)
        {
            MergedIDHitPlus bestHit = combinedResults.GetBest() as MergedIDHitPlus;

            if (bestHit == null)
                return null;

            IResultAttributes resultAttributes = bestHit as IResultAttributes;

            if (bestHit.LibrarySpectrum == null || resultAttributes == null || !resultAttributes.HasValue(DataAnalysis.ResultAttribute.CompoundName))
                return null;

            string compoundName = bestHit.ValueDictionary[ResultAttribute.CompoundName].ToString();
            // Collision energies are compared as hundredths truncated to int. For example, 20.5
            // becomes 2050 on both sides, so values that differ only beyond the second decimal
            // compare equal.
            int collisionEnergyInt = (int)(((MassSpecDescription)(bestHit.LibrarySpectrum.Description)).MSDetails.CollisionEnergy * 100);
            string CompoundNameColumnName = ResultAttribute.CompoundName.ToString();
            string CollisionEnergyColumnName = ResultAttribute.ActualCollisionEnergy.ToString();
            string IDColumnName = ResultAttribute.ID.ToString();

            double value = 0.0;

            // TryParse drops rows whose energy cell is not numeric before the double cast runs,
            // because the conditions are evaluated left to right. The parent row's ID must also
            // equal the best hit's ID.
            var rowIter = ceBand.GetRowEnumerator(GridRowType.DataRow).Cast<UltraGridRow>()
                                    .Where((row) => double.TryParse(row.Cells[CollisionEnergyColumnName].Value.ToString(), out value) &&
                                                    (string)row.Cells[CompoundNameColumnName].Value == compoundName &&
                                                    (int)((double)row.Cells[CollisionEnergyColumnName].Value * 100) == collisionEnergyInt &&
                                                    (int)row.ParentRow.Cells[IDColumnName].Value == bestHit.ID);



            // Returns the first matching row in band order, or null when there is none.
            if (!rowIter.Any())
                return null;

            return rowIter.First();
        }
        #endregion Public Methods

        #region Private and Protected Methods
        /// <summary>
        /// Method to update this table with custom Display Preferences. Examples of what data has to be updated are:
        /// 
        /// 1) Pass of fail flags regarding some inference.
        /// </summary>
        /// <param name="dataItem">A reference to the passed in IDataItem instance.</param>
        private void UpdateTablesWithCustomDisplaySettings(IDataItem dataItem, ref DataSet dataset)
        {

            // The dataset argument is only checked for null here. The fragment ion table below is
            // read from the grid's current DataSource.
            if (dataItem == null || dataset == null)
                return;

            #region Custom Frag Ion Updates

            //
            // Flag frag ions that pass some fragmentation rule.
            //
            DataTable fragIonTable = (m_TableGrid.DataSource as DataSet).Tables[FRAGMENTION_TABLE];
            if (fragIonTable != null && fragIonTable.Rows.Count > 0)
            {
                // Gets the child band, keyed like m_fragionband, of the row that
                // FindGridRowFromValue returns for ID 1. Each of its rows gets pass/fail
                // appearances and then has its position in the current sort refreshed.
                UltraGridChildBand fragChildBand = FindGridRowFromValue(QualTableStrings.ID.ToString(), 1).ChildBands["CombinedIDResults_to_ChromPeakInfoPerFragIon"];
                if (fragChildBand != null)
                {
                    RowsCollection rows = fragChildBand.Rows;
                    foreach(UltraGridRow r in rows)
                    {
                        UpdateFragGridRowFromDataItem(fragIonTable, r, m_KeyTranslator_None);
                       r.RefreshSortPosition();

                    }

                    #region Hide passfail column if exists
                    // First, we need to hide the PassFails columns.
                    string passFailCombinedColKey = m_KeyTranslator_None.CombinedColKey(DataAnalysis.ResultAttribute.ChromPeakInfoPerFragIonPassesFixedAttributes);
                    if (fragChildBand.Band.Columns.Exists(passFailCombinedColKey))
                    {
                        // If the column is not hidden, we need to hide it so it won't try to build a value drop down control.
                        if (fragChildBand.Band.Columns[passFailCombinedColKey].Hidden == false)
                            fragChildBand.Band.Columns[passFailCombinedColKey].Hidden = true;
                    }
                    #endregion

                }
            }            
            #endregion
        }


        /// <summary>
        /// Sets the normal and selected appearance of one fragment ion row's combo caption cell
        /// from its passes-fixed-attributes flag. A null flag leaves the cell unchanged, a non-bool
        /// value returns early, and any other exception is swallowed, so one bad row does not stop
        /// the loop that calls this.
        /// </summary>
        private void UpdateFragGridRowFromDataItem(DataTable dataTable, UltraGridRow row, ColKeyTranslator colTagTranslator)
        {
            string cellCombinedColFBFKey = colTagTranslator.CombinedColKey(ResultAttribute.ChromPeakInfoPerFragIonPassesFixedAttributes);
            string cellCombinedColCaptionKey = colTagTranslator.CombinedColKey(ResultAttribute.ChromPeakInfoPerFragIonComboCaption);
            try
            {
                // Initialize appearances that we'd like to use for the fbf column
                InitializeAppearances();
                if (row.Cells[cellCombinedColFBFKey].Value != null)
                {
                    bool passedFixedAttributes = false;
                    try
                    {
                        passedFixedAttributes = (bool)row.Cells[cellCombinedColFBFKey].Value;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    if (passedFixedAttributes)
                    {
                        row.Cells[cellCombinedColCaptionKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASS];
                        row.Cells[cellCombinedColCaptionKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASSSELECTED];
                    }
                    else
                    {
                        row.Cells[cellCombinedColCaptionKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAIL];
                        row.Cells[cellCombinedColCaptionKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAILSELECTED];
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the column captions and tooltips from the result's ItemAttributeDefinitions, and
        /// sets band formats only when the layout has child bands. Exceptions are swallowed, so a
        /// caption failure does not abort the load that calls this.
        /// </summary>
        protected override void Call_SetColumnHeaderCaptionAndTooltips()
        {
            if (m_resultList != null)
            {
                try
                {
                    SetColumnHeaderCaptionAndTooltips((m_resultList as ICombinedIDResultsPlus).ItemAttributeDefinitions, false);

                    if (m_TableGrid.DisplayLayout.Bands.Count > 1)
                    {
                        SetBand_Formats(true);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Description:
        /// Cancel the cell activation and, when the best hit cell was clicked, send a message
        /// to the owning GUI object that this formula was selected by the user.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="cellEventArgs">The relevant arguments.</param>
        private void Grid_BeforeCellActivate(object sender, CancelableCellEventArgs cellEventArgs)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // On the grid's thread, activation is always cancelled, and only a click in the
                // best-hit column raises an event. From any other thread the handler posts itself
                // through BeginInvoke with the same arguments.
                if (m_TableGrid.InvokeRequired == false)
                {
                    // Events are turned off while the handler runs. The finally block turns them
                    // back on in both branches, including the one that only posts.
                    this.EnableAllEvents(false);
                    cellEventArgs.Cancel = true;
                    
                    if (cellEventArgs.Cell.Column.Key == ResultAttribute.CombinedIDResultBestHit.ToString())
                    {
                        int compoundID = m_DataItem.ItemID;
                        // The event carries the compound's item ID and the ID of the clicked
                        // merged hit row.
                        int idResultID = (int)cellEventArgs.Cell.Row.Cells[ResultAttribute.ID.ToString()].Value;
                        UIFormulaSelectedChangedEventArgs ea = new UIFormulaSelectedChangedEventArgs(m_DataItem, UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.All, new int[] { compoundID, idResultID });
                        FireChangeSelectedFormulaEvent(ea);
                    }
                }
                else
                {
                    CancelableCellEventHandler handler = new CancelableCellEventHandler(Grid_BeforeCellActivate);
                    this.BeginInvoke(handler, new object[] { sender, cellEventArgs});
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                this.EnableAllEvents(true);
            }
        }

        /// <summary>
        /// Handles selections in child bands. A fragment ion selection raises the highlight event.
        /// A single selection in the library hit band is allowed only under a best merged hit, and
        /// then raises a formula-selected event for that hit; a selection under any other merged
        /// hit is cancelled.
        /// </summary>
        protected void ProcessNextLevel(object sender, BeforeSelectChangeEventArgs e)
        {
            int compoundID;
            double fragionmz;

            // Only the first new selection is checked. Its compound ID and fragment m/z go into
            // the highlight event, and processing then goes on to the library hit checks.
            if ((e.NewSelections.Rows.Count > 0) && e.NewSelections.Rows[0].Band.Key == m_fragionband)
            {
                compoundID = m_DataItem.ItemID;
                fragionmz = (double)e.NewSelections.Rows[0].Cells[ResultAttribute.FragIonMz.ToString()].Value;
                UIFragmentIonChangeHighlightEventArgs ea = new UIFragmentIonChangeHighlightEventArgs(compoundID, fragionmz);
                FireFragmentIonChangeHighlightEvent(ea);
            }

            // Library hit handling needs exactly one newly selected row. Multi-row selections pass
            // through without being cancelled.
            if (e.NewSelections.Rows.Count != 1) return;

            UltraGridRow curRow = e.NewSelections.Rows[0];

            if (curRow.Band.Key != CELibHitBandKey)
                return;

            // Only allow the selection of MergedIDHits that are marked as the "best" for this CombinedIDResultsPlus result.
            bool isMergedIDHitPlusBestHit = (bool)curRow.ParentRow.Cells[ResultAttribute.CombinedIDResultBestHit.ToString()].Value;
            if (!isMergedIDHitPlusBestHit)
            {
                // cancel selection
                e.Cancel = true;
                return;
            }


            int compoundId = m_DataItem.ItemID;
            // Remembered so that LoadNewDataInTable can skip reloading when the result's library
            // hit ID already equals it.
            m_CELibHitID = (int)curRow.Cells[ResultAttribute.ID.ToString()].Value;

            // Sent with no data item, the CECompoundMSDescriptors flag, and the compound ID and
            // library hit ID.
            UIFormulaSelectedChangedEventArgs formulaEvent = 
                new UIFormulaSelectedChangedEventArgs(null, UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.CECompoundMSDescriptors, 
                                                        new int[] { compoundId, m_CELibHitID });
            FireChangeSelectedFormulaEvent(formulaEvent);
        }

        protected void Grid_BeforeSelectChange(object sender, BeforeSelectChangeEventArgs e)
        {
            // Selections whose first row is in the top band (index 0) are passed over without any
            // action.
            if ((e.NewSelections.Rows.Count > 0) && (e.NewSelections.Rows[0].Band.Index > 0))
            {

                ProcessNextLevel(sender, e);
            }
        }

        protected void Grid_AfterRowExpanded(object sender, RowEventArgs e)
        {
            // Events are turned off around the highlight and turned back on in finally, even if it
            // throws.
            this.EnableAllEvents(false);
            try
            {
                // Acts only when a merged hit row is expanded and its first child band is the
                // library hit band.
                if ((e.Row.Band.Key == BestHitBand) && (e.Row.ChildBands.FirstRow.Band.Key == CELibHitBandKey))
                {
                    UpdateCELibHits(m_DataItem, e.Row.ChildBands.FirstRow.Band);
                }
            }
            finally
            {
                this.EnableAllEvents(true);
            }
        }

        /// <summary>
        /// Reads the combined result again from the item's InnerDataObject and highlights the best
        /// hit when no hit ID is set (ID 0), otherwise the stored hit. A non-compound item or a
        /// missing result does nothing.
        /// </summary>
        protected void UpdateCELibHits(IDataItem dataItem, UltraGridBand band)
        {
            ICompound compound = dataItem.InnerDataObject as ICompound;

            if (compound == null)
                return;
            
            ICombinedIDResultsPlus combinedResult = compound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            
            if (combinedResult == null)
                return;

            HighlightCELibHit(combinedResult, combinedResult.CollisionEnergyLibraryHitID == 0);
        }

        /// <summary>
        /// Sort requests on the best-hit column are dropped at every child level. Level 0 and all
        /// other columns go to the base class.
        /// </summary>
        protected override void VColumnSortAscending(int level, string column)
        {
            // Don't allow sorting on level 1 LibHits table's CombinedHitFlag links
            if (level > 0 && column.Equals(ResultAttribute.CombinedIDResultBestHit.ToString()))
            {
                return;
            }
            else
            {
                base.VColumnSortAscending(level, column);
            }
        }

        protected override void VColumnSortDescending(int level, string column)
        {
            // Don't allow sorting on level 1 LibHits table's CombinedHitFlag links
            if (level > 0 && column.Equals(ResultAttribute.CombinedIDResultBestHit.ToString()))
            {
                return;
            }
            else
            {
                base.VColumnSortDescending(level, column);
            }
        }

        /// <summary>
        /// After the base formats, the sort indicator on the best-hit column is turned off,
        /// matching the sort overrides that ignore that column.
        /// </summary>
        protected override void SetColumn_Formats()
        {
            base.SetColumn_Formats();

            // Disable the sort indicator on the best hit column
            UltraGridColumn bestColumn = GetBestColumn();
            if (bestColumn != null)
            {
                bestColumn.SortIndicator = SortIndicator.Disabled;
            }
        }

        /// <summary>
        /// Returns null when the best-hit band or its best-hit column does not exist, so callers
        /// must check the result.
        /// </summary>
        private UltraGridColumn GetBestColumn()
        {
            if (!m_TableGrid.DisplayLayout.Bands.Exists(BestHitBand))
                return null;

            UltraGridBand bestHitBand = m_TableGrid.DisplayLayout.Bands[BestHitBand];
            if (!bestHitBand.Columns.Exists(ResultAttribute.CombinedIDResultBestHit.ToString()))
                return null;

            return bestHitBand.Columns[ResultAttribute.CombinedIDResultBestHit.ToString()];
        }

        /// <summary>
        /// Both accessors turn events off and back on in finally. Setting the flag to false clears
        /// the table when the current item is not exhibited. Setting it to true reloads nothing, so
        /// a hidden item appears only on the next LoadNewDataInTable.
        /// </summary>
        protected override bool VShowHiddenItems
        {
            get
            {
                try
                {
                    this.EnableAllEvents(false);
                    return m_ShowHiddenItems;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    this.EnableAllEvents(true);
                }
            }
            set
            {
                try
                {
                    this.EnableAllEvents(false);
                    if (m_ShowHiddenItems != value)
                    {
                        m_ShowHiddenItems = value;

                        if (m_ShowHiddenItems == false)
                        {
                            if (m_DataItem != null && m_DataItem.DisplayPreferences.Exhibit == false)
                            {
                                ClearDataFromTable();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    this.EnableAllEvents(true);
                }
            }
        }

       #region Multiple Layout Section
        /// <summary>
        /// Works only on the DataSet's second table and the grid's band 1, and only when both
        /// exist. A column is hidden when every row holds null or DBNull, since Field&lt;object&gt;
        /// returns null for DBNull. Columns holding data keep their current visibility, and the
        /// layout is stored afterwards.
        /// </summary>
        protected override void VHideEmptyColumns()
        {
            if (m_TableGrid.DataSource != null)
            {
                if ((m_TableGrid.DataSource as DataSet).Tables.Count > 1 && m_TableGrid.DisplayLayout.Bands.Count > 1)
                {                   
                    DataTable dataTable = (m_TableGrid.DataSource as DataSet).Tables[1];
                    if (dataTable == null) return;
                    foreach (DataColumn col in dataTable.Columns)
                    {
                        bool hideCol = !dataTable.AsEnumerable().Where(r => r.Field<object>(col) != null).Any();
                        if (hideCol)
                            m_TableGrid.DisplayLayout.Bands[1].Columns[col.ToString()].Hidden = true;
                    }
                    StoreCurrentLayoutToPSet();
                }
            }
        }

        /// <summary>
        /// Only a switch from off to on does any work. In band 1, permanently hidden columns are
        /// hidden and columns with at least one non-null value are shown, while empty columns keep
        /// their current state. The layout is then stored and the base value updated.
        /// </summary>
        protected override bool VAutoShowColumns
        {
            get
            {
                return base.VAutoShowColumns;
            }
            set
            {
                if (value != base.VAutoShowColumns)
                {
                    if (value)
                    {
                        bool invertHideLogic = true;
                        if (m_TableGrid.DataSource != null)
                        {
                            if ((m_TableGrid.DataSource as DataSet).Tables.Count > 1 && m_TableGrid.DisplayLayout.Bands.Count > 1)
                            {
                                DataTable dataTable = (m_TableGrid.DataSource as DataSet).Tables[1];
                                if (dataTable == null) return;

                                foreach (DataColumn col in dataTable.Columns)
                                {
                                    if (m_PermenentlyHiddenColumnNames.Contains(col.ToString()))
                                        m_TableGrid.DisplayLayout.Bands[1].Columns[col.ToString()].Hidden = true;
                                    else
                                    {
                                        bool hideCol = !dataTable.AsEnumerable().Where(r => r.Field<object>(col.ToString()) != null).Any();
                                        if (hideCol && !invertHideLogic)
                                            m_TableGrid.DisplayLayout.Bands[1].Columns[col.ToString()].Hidden = true;

                                        if (invertHideLogic && !hideCol)
                                            m_TableGrid.DisplayLayout.Bands[1].Columns[col.ToString()].Hidden = false;
                                    }
                                }
                                StoreCurrentLayoutToPSet();
                            }
                        }
                    }
                }
                base.VAutoShowColumns = value;
            }
        }
       
       /// <summary>
       /// helper method, added to simplify the more complex implementation in ReportTable:
       /// is called by ReportTable.VColumnHide( level, column ).
       /// </summary>
       /// <param name="level">nesting depth (aka: "band") of the column to hide</param>
       /// <param name="columns">names of the columns to hide</param>
        protected override void VHideColumns(int level, string[] columns)
        {
            base.VHideColumns(level, columns);
            // Column visibility changes are written to the stored layout straight away, so the
            // next LoadCurrentLayoutFromPSet call brings them back.
            StoreCurrentLayoutToPSet();
        }

        /// <summary>
        /// helper method, added to simplify the more complex implementation in ReportTable:
        /// is called by ReportTable.VColumnShow( level, column ).
        /// </summary>
        /// <param name="level">nesting depth (aka: "band") of the column to show</param>
        /// <param name="columns">names of the columns to show</param>
        protected override void VShowColumns(int level, string[] columns)
        {
            base.VShowColumns(level, columns);
            StoreCurrentLayoutToPSet();
        }
        /// <summary>
        /// method to hide or show all columns in the given group (category)
        /// </summary>
        /// <param name="category">name of the category</param>
        /// <param name="isVisible">boolean indicating whether the column is to be hidden(false) or shown(true)</param>
        protected override void VHideColumnsByCategory(string category, bool isVisible)
        {
            base.VHideColumnsByCategory(category, isVisible);
            StoreCurrentLayoutToPSet();
        }
        #endregion Multiple Layout Section

        #region IUICompoundTableNavigation Members

        /// <summary>
        /// Compound navigation is not available from this table. Every member of this interface
        /// throws NotSupportedException when called.
        /// </summary>
        void IUICompoundTableNavigation.NextCompound()
        {
            throw new System.NotSupportedException();
        }

        void IUICompoundTableNavigation.PreviousCompound()
        {
            throw new System.NotSupportedException();
        }

        bool IUICompoundTableNavigation.IsNextCompoundAvailable
        {
            get { throw new System.NotSupportedException(); }
        }

        bool IUICompoundTableNavigation.IsPreviousCompoundAvailable
        {
            get { throw new System.NotSupportedException(); }
        }

        #endregion

        #region IUIFragIonTableNavigation Members
        /// <summary>
        /// Raises the highlight event synchronously through EventHelper, with this table as sender.
        /// An exception from a handler is traced and rethrown to the caller, ProcessNextLevel.
        /// </summary>
        protected void FireFragmentIonChangeHighlightEvent(UIFragmentIonChangeHighlightEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                EventHelper.FireEventSynchronously(m_FragmentIonChangeHighlightEvent, new object[] { this, e });
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #endregion Private and Protected Methods
    }

}
