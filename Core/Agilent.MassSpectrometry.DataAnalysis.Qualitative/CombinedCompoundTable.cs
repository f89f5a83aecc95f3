/*
 * Shows compounds in a nested UltraGrid bound to a DataSet, where a compound row can open into
 * merged identification hits, per-collision-energy library hits and fragment-ion rows. A compound
 * with combined results first gets only a placeholder row in a side table. That table is joined to
 * the compound table by a relation, which is enough for the grid to show an expander. The real
 * child rows are written into the shared m_DataSet only when the row is expanded, and the item ID
 * is then kept in m_expandedDataItemIds so later updates refill it. Updates that arrive while
 * paused are queued in m_updatedDataItems and replayed by VResume. Selection handlers turn grid
 * clicks into formula, library-hit and fragment-ion events, and the export code writes rows as
 * delimited text, XML or an Excel workbook.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Shows CombinedCompoundResults in the CompoundTable which uses Infragistics UltraGrid
    /// and corresponding DataSet
    /// </summary>
    public class CombinedCompoundTable : ResultListNestedUnboundTable, IUICompoundTableNavigation
    {
        #region Constructor
        /// <summary>
        /// Constructor - initializes the grid
        /// </summary>
        public CombinedCompoundTable()
            : base()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                //To expand the resulek and MergedidHitPlus
                m_TableGrid.BeforeRowExpanded += Grid_BeforeRowExpanded;
                m_TableGrid.BeforeRowCollapsed += Grid_BeforeRowCollapsed;
                // This runs after the expansion rather than before it, because the
                // per-collision-energy child rows it searches only exist once the expanding row
                // has been filled.
                m_TableGrid.AfterRowExpanded += Grid_AfterRowExpanded;

                //Only Show the Expansion Indicator, if a child band exists for the row.  Enhances performance for large data sets.
                m_TableGrid.DisplayLayout.Override.ExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay;

                //Set Sort order
                m_PrimarySortColumn.columnName = UnboundTable.QUALTABLE_ITEMID;
                // The default order is item ID ascending, then score descending, then
                // identification result ID ascending, so within one compound the highest-scoring
                // hits come first.
                m_PrimarySortColumn.ascending = true;
                m_DefaultSortColumnKeys.Add(m_PrimarySortColumn);
                // This local is declared without new and its fields are assigned directly, so
                // SortedTableColumns is a value type. Each Add therefore stores its own copy, and
                // changing the fields afterwards leaves the entries already added unchanged.
                SortedTableColumns sortedColumn;
                sortedColumn.columnName = ResultAttribute.Score.ToString();
                sortedColumn.ascending = false;
                m_DefaultSortColumnKeys.Add(sortedColumn);
                sortedColumn.columnName = ResultAttribute.IdentificationResult_ID.ToString();
                sortedColumn.ascending = true;
                m_DefaultSortColumnKeys.Add(sortedColumn);
                sortedColumn.columnName = ResultAttribute.IdentificationResult_ID.ToString();
                sortedColumn.ascending = true;
                m_DefaultSortColumnKeys.Add(sortedColumn);
            }
            catch (Exception e)
            {
                // A bare throw rethrows after tracing and keeps the original stack trace for the
                // caller.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally { Trace.WriteLineIf(ts.TraceInfo, Tm.Finish); }
        }
        #endregion

        #region Procedures used when a row is expanded
        /// <summary>
        /// Updates child tables after compoundin ResultList is updated
        /// </summary>
        /// <param name="dataItem">base data item</param>
        void UpdateChildTablesWithCustomDisplaySettings(IDataItem dataItem)
        {
            // Recolours the pass/fail cells of the fragment-ion rows under this item's compound
            // row and hides the boolean column that drives the colour. The callers run it right
            // after GetDataSet has refilled the child tables, so the new rows are coloured.
            if (dataItem == null) return;

            DataTable dataTable = null;
            dataTable = m_DataSet.Tables[FRAGMENTION_TABLE];
            // Nothing is coloured when the fragment-ion table is missing or has no rows.
            if ((dataTable != null) && (dataTable.Rows.Count > 0))
            {
                // The compound row is found by its item ID, and its fragment-ion child band is
                // picked by the relationship key held in m_fragionband.
                UltraGridChildBand childBand = FindGridRowFromValue(UnboundTable.QUALTABLE_ITEMID, dataItem.ItemID).ChildBands[m_fragionband];
                if (childBand != null)
                {
                    RowsCollection rc = childBand.Rows;
                    foreach (UltraGridRow row in rc)
                    {
                        UpdateFragGridRowFromDataItem(dataTable, row, m_KeyTranslator_None);
                    }
                    foreach (UltraGridRow row in rc)
                    {
                        // Writing appearances or values into rows does not move them within a
                        // sorted band by itself; RefreshSortPosition puts each row back where the
                        // current sort says it belongs.
                        row.RefreshSortPosition();
                    }

                    // PassedAllFilters only feeds the PassFail colour, so it is hidden when it
                    // exists and is still visible; the check avoids setting Hidden again on every
                    // refresh.
                    string hiddenColumnKey = m_KeyTranslator_None.CombinedColKey(ResultAttribute.PassedAllFilters);
                    if (childBand.Band.Columns.Exists(hiddenColumnKey) &&
                        !childBand.Band.Columns[hiddenColumnKey].Hidden)
                    {
                        childBand.Band.Columns[hiddenColumnKey].Hidden = true;
                    }
                }
            }
        }

        /// <summary>
        /// updates compoundin grid
        /// </summary>
        /// <param name="dataTable">dataTable</param>
        /// <param name="row">row</param>
        /// <param name="colTagTranslator">column key translator</param>
        private void UpdateFragGridRowFromDataItem(DataTable dataTable, UltraGridRow row, QualTable.ColKeyTranslator colTagTranslator)
        {
            // Colours one row's PassFail cell from its PassedAllFilters value: true gives the pass
            // appearance and its selected variant, and false gives the fail pair. Both keys are
            // translated through the caller's column key translator.
            string colKeyPassBool = colTagTranslator.CombinedColKey(ResultAttribute.PassedAllFilters);
            string colKeyColor = colTagTranslator.CombinedColKey(ResultAttribute.PassFail);

            try
            {
                InitializeAppearances();

                // A null value leaves the colour unchanged. A value that is not a boolean, such as
                // DBNull, fails the cast, and the method returns without colouring that row.
                if (row.Cells[colKeyPassBool].Value != null)
                {
                    bool passes = false;
                    try
                    {
                        passes = (bool)row.Cells[colKeyPassBool].Value;
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    if (passes)
                    {
                        row.Cells[colKeyColor].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASS];
                        row.Cells[colKeyColor].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASSSELECTED];
                    }
                    else
                    {
                        row.Cells[colKeyColor].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAIL];
                        row.Cells[colKeyColor].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAILSELECTED];
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// fills compoundresult set with TargetOutputSpecies Analysis results
        /// </summary>
        /// <param name="dataItem">dataItem</param>
        private void Add_CombinedCompoundResults(IDataItem dataItem, bool addRealRows, bool updatingIDResult = false)
        {
            // Brings one compound's combined identification results into the data set. It adds
            // real child rows when the caller asks for them or the compound is already expanded;
            // otherwise it adds only a placeholder row so the grid can offer an expander. When the
            // compound has no hits and updatingIDResult is set, the compound's existing child rows
            // and placeholder are removed instead.
            try
            {
                // Without a data set there is nowhere to add rows, so the call does nothing.
                if (m_DataSet == null)
                {
                    return;
                }
                // If DataObj is not an ICompound, cmpd is null, and the ResultList access below
                // throws, which the outer handlers rethrow.
                ICompound cmpd = dataItem.DataObj as ICompound;

                UltraGridRow cpdRow = null;
                try
                {
                    // This lookup may fail; cpdRow then stays null, and that only affects the
                    // row-clearing branch below.
                    cpdRow = FindGridRowFromValue(ResultAttribute.IdentificationResult_ID.ToString(), dataItem.ItemID);
                }
                catch { }

                ICombinedIDResultsPlus combinedResults = cmpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                // A result with zero merged hits is handled the same as having no combined result
                // at all.
                if (combinedResults == null || combinedResults.MergedIDHitsPlus.Count == 0)
                {
                    if (cpdRow != null)
                    {
                        // Child rows are cleared only on an ID-result update: VResume passes true,
                        // and VUpdateItem passes true for UpdateResultPreferences. A plain add
                        // never deletes rows.
                        if (updatingIDResult && cpdRow.HasChild())
                        {
                            ChildBandsCollection childBands = cpdRow.ChildBands;
                            if (childBands != null)
                            {
                                UltraGridRow firstChildRow = childBands.FirstRow;
                                if (firstChildRow != null)
                                {
                                    // Every sibling after the first child is deleted, one at a
                                    // time and without a prompt, and then the first child itself.
                                    // Example: with children A, B and C, the deletions are B, then
                                    // C, then A.
                                    while (firstChildRow.HasNextSibling())
                                    {
                                        UltraGridRow rowToDelete = firstChildRow.GetSibling(SiblingRow.Next);
                                        rowToDelete.Delete(false);
                                    }

                                    firstChildRow.Delete(false);
                                }
                                // The placeholder rows go too, so a compound that lost all its
                                // hits no longer has a child row behind its expander.
                                RemoveFakeRow(dataItem.ItemID, m_DataSet);
                            }
                        }
                    }
                    return;
                }

                try
                {
                    // Real rows are fetched when requested or when this compound is already open,
                    // so an update keeps an expanded compound filled. A collapsed one gets a
                    // placeholder until the user expands it.
                    if (addRealRows || m_expandedDataItemIds.Contains(dataItem.ItemID))
                    {
                        // m_DataSet is passed by ref, so GetDataSet can both fill this item's
                        // child tables and replace the data set reference itself.
                        combinedResults.GetDataSet(dataItem.ItemID, -1, ref m_DataSet);
                        UpdateChildTablesWithCustomDisplaySettings(dataItem);
                    }
                    else
                    {
                        AttachFakeRow(dataItem.ItemID, m_DataSet);
                    }
                }
                catch (Exception) { throw; }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Create a relationship to the compound table with a single
        /// table containing one row with a foreign key field containing the actual compound
        /// table ID.  This allows the expansion button column to show up in the actual grid 
        /// for rows which has combined results table.  Speeds up the load process.
        /// </summary>
        /// <param name="compoundID">compound ID</param>
        /// <param name="ds">dataset</param>
        protected void AttachFakeRow(int compoundID, DataSet ds)
        {
            // Adds one placeholder row whose CompoundID column holds the compound's ID. The
            // placeholder table and its relation to the compound table are created on the first
            // call, so later calls only append rows.
            DataTable table;
            if (ds.Tables.Contains(FakeTableName.ToString()))
            {
                table = ds.Tables[FakeTableName.ToString()];
            }
            else
            {
                table = new DataTable(FakeTableName.ToString());
                // The current UI culture is used, the same as the data set read from a schema in
                // CreateDataSet, so the locale agrees with the compound table that the relation
                // below joins it to.
                table.Locale = CultureInfo.CurrentUICulture;
                DataColumn pKeyColumn = new DataColumn(FakeID.ToString());
                pKeyColumn.AllowDBNull = false;
                pKeyColumn.DataType = typeof(int);
                // FakeID numbers rows 1, 2, 3 and so on as they are added, which gives the primary
                // key without the caller supplying one.
                pKeyColumn.AutoIncrement = true;
                pKeyColumn.AutoIncrementSeed = 1;
                table.Columns.Add(pKeyColumn);

                // The child side of the placeholder relation is a non-null int column named
                // CompoundID.
                DataColumn foreignKeyColumn = new DataColumn(FakeForeignKey.ToString());
                foreignKeyColumn.AllowDBNull = false;
                foreignKeyColumn.DataType = typeof(int);
                table.Columns.Add(foreignKeyColumn);

                table.PrimaryKey = new DataColumn[] { pKeyColumn };
                ds.Tables.Add(table);
            }

            // The relation is created once. It needs the compound table to exist already, and that
            // table's primary key must be a single int column so it can pair with the CompoundID
            // column.
            if (!ds.Relations.Contains(FakeRelation.ToString()))
            {
                DataTable parentTable = ds.Tables[m_TableName_Compound];
                // Add a new relation.
                DataRelation relation = new DataRelation(FakeRelation.ToString(), parentTable.PrimaryKey, new DataColumn[] { table.Columns[FakeForeignKey.ToString()] });
                ds.Relations.Add(relation);

                AssignDynamicPermenentlyHiddenColumnNames(m_DataSet);
            }

            // Each call appends a row even when one already exists for this compound;
            // RemoveFakeRow deletes all rows for an ID, so repeats are cleared together.
            DataRow newRow = table.NewRow();
            newRow[FakeForeignKey.ToString()] = compoundID;
            table.Rows.Add(newRow);
        }

        /// <summary>
        /// removes a fake row
        /// </summary>
        /// <param name="compoundID">compoundID</param>
        /// <param name="ds">ds</param>
        protected static void RemoveFakeRow(int compoundID, DataSet ds)
        {
            // Removes every placeholder row for the compound; if the placeholder table was never
            // created, nothing happens.
            if (ds.Tables.Contains(FakeTableName.ToString()))
            {
                DataTable table = ds.Tables[FakeTableName.ToString()];
                // The CompoundID column does not allow nulls, so the typed Field<int> read never
                // meets DBNull here.
                var rows = from row in table.AsEnumerable()
                           where row.Field<int>(FakeForeignKey.ToString()) == compoundID
                           select row;

                if (rows.Any())
                {
                    // ToArray collects the matches first, because removing rows while the deferred
                    // query is still walking the table's rows would change the collection being
                    // enumerated.
                    foreach (DataRow row in rows.ToArray())
                    {
                        table.Rows.Remove(row);
                    }
                }
            }
        }

        /// <summary>
        /// Updates child table information when cells in the table row
        /// are expanded
        /// </summary>
        /// <param name="dataItem">base data item</param>
        protected override void UpdateChildTables(IDataItem dataItem)
        {
            // Base work runs first. After that, only a compound that is already expanded and has
            // at least one merged hit is refilled from GetDataSet; collapsed compounds keep their
            // placeholder.
            base.UpdateChildTables(dataItem);

            // update detail tables, assume dataItem.innerObject is ICompound
            ICompound compound = dataItem.DataObj as ICompound;
            UltraGridRow currRow = FindGridRowFromValue(ResultAttribute.IdentificationResult_ID.ToString(), dataItem.ItemID);

            // compound is used without a null check, so this path relies on DataObj being an
            // ICompound.
            ICombinedIDResultsPlus combinedResults = compound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            if ((combinedResults != null) && combinedResults.MergedIDHitsPlus.Count > 0)
            {
                if (m_expandedDataItemIds.Contains(dataItem.ItemID))
                {
                    combinedResults.GetDataSet(dataItem.ItemID, -1, ref m_DataSet);
                    UpdateChildTablesWithCustomDisplaySettings(dataItem);
                }
            }
        }

        /// <summary>
        /// Puts the relationship into the dataset if there are 
        /// matching results
        /// </summary>
        private void InitializeCombinedResultsRelationship()
        {
            // Adds the Compound_to_MergedIdHit relation only once, and only after GetDataSet has
            // created the MergedIdHitPlus table; until then the call does nothing. This is why
            // each caller invokes it after adding results.
            if (!m_DataSet.Relations.Contains(m_RelationshipName_Compound) &&
                m_DataSet.Tables.Contains(m_TableName_MergedIdHit))
            {
                // The relation joins the compound's item ID to each hit's top-level ID column,
                // which gives the grid the compound-to-hit child band.
                DataRelation result = new DataRelation(m_RelationshipName_Compound,
                    m_DataSet.Tables[m_TableName_Compound].Columns[QUALTABLE_ITEMID],
                    m_DataSet.Tables[m_TableName_MergedIdHit].Columns[TopLevel_IdKey]);
                m_DataSet.Relations.Add(result);

                AssignDynamicPermenentlyHiddenColumnNames(m_DataSet);
                // The data set now holds the compound and hit tables and their relation.
                WriteCpdTableSchemaFile();
            }
        }
        #endregion Procedures used when a row is expanded

        #region Event handlers

        /// <summary>
        /// Event occuring when a row is expanding.  Need to wait until here to do the actual work
        /// for performance.  Expanding this function slows down the initial load process.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">row event arguments</param>
        private void Grid_BeforeRowExpanded(Object sender, CancelableRowEventArgs e)
        {
            // Events are switched off and grid painting is suspended while the results load. The
            // finally block restores both even if loading fails, and the outer catch swallows any
            // error, so a failure does not cancel the expansion.
            try
            {
                EnableAllEvents(false);
                m_TableGrid.BeginUpdate();
                // Only rows whose Tag holds an IDataItem load results; any other row expands
                // without loading anything.
                IDataItem dataItem = e.Row.Tag as IDataItem;

                if (dataItem != null)
                {
                    try
                    {
                        // add results to the dataset
                        Add_CombinedCompoundResults(dataItem, true);

                        // show the expanded result and add result to the dictionary list
                        m_expandedDataItemIds.Add(dataItem.ItemID);

                        // remove the fake row so when we query to find when a row has any results we
                        // return the correct answer
                        RemoveFakeRow(dataItem.ItemID, m_DataSet);

                        // apply changes
                        m_TableLayoutChanged = dataItem.DataObj as IResultAttributeDefinitions;
                        // m_TableLayoutChanged is set just before this refresh, and VResume later
                        // checks it to decide whether to reapply band formats.
                        Call_SetColumnHeaderCaptionAndTooltips();
                    }
                    catch (Exception) { throw; }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_TableGrid.EndUpdate();
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// Grid After row expanded event
        /// highlights the CE best value.
        /// </summary>
        /// <remarks>currently will only highlight rows with the llibrary CE hit
        /// if that library hit was from a already expanded table.
        /// if a new hit is found during this expansion it will not be highlighted as the
        /// band expansion for the best results type has in this process already occured
        /// and would have to occur again before we could then highlight the appropriate row</remarks>
        /// <param name="sender">sender</param>
        /// <param name="e"></param>
        protected void Grid_AfterRowExpanded(object sender, RowEventArgs e)
        {
            // Acts only when a row in the compound-to-hit band is expanded and its first child
            // belongs to the per-collision-energy library-hit band. Events are switched off while
            // the selection changes and switched back on in finally.
            EnableAllEvents(false);

            try
            {
                if (e.Row.Band.Key == m_RelationshipName_Compound
                    && e.Row.ChildBands.FirstRow.Band.Key == CELibHitBandKey)
                {
                    // The expanded row is a hit row, so its parent is the compound row, whose Tag
                    // holds the IDataItem.
                    IDataItem dataItem = e.Row.ParentRow.Tag as IDataItem;
                    UpdateCELibHits(dataItem, e.Row.ChildBands.FirstRow.Band);
                }
            }
            finally
            {
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// Selects and activates the library-hit row that matches the compound's collision-energy
        /// hit, and expands the rows above it. When CollisionEnergyLibraryHitID is zero, GetBestRow
        /// first matches the best merged hit by name and collision energy. With any other ID, or
        /// when GetBestRow finds nothing, rows are matched by hit ID, owning compound and a parent
        /// marked BestLibraryResult.
        /// </summary>
        protected static void UpdateCELibHits(IDataItem dataItem, UltraGridBand band)
        {
            ICompound compound = dataItem.InnerDataObject as ICompound;
            // Items that are not compounds, or that have no combined results, leave the selection
            // unchanged.
            if (compound == null) return;

            // get best library hit for this item.
            ICombinedIDResultsPlus combinedResults = compound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            if (combinedResults == null)
            {
                return;
            }
            UltraGridRow bestRow = null;

            if (combinedResults.CollisionEnergyLibraryHitID == 0)
            {
                bestRow = GetBestRow(combinedResults, band);
            }

            if (bestRow == null)
            {
                var hitID = combinedResults.CollisionEnergyLibraryHitID ;
                string HitIDColumnName = ResultAttribute.IdentificationResult_ID.ToString();
                string BestColumnName = ResultAttribute.BestLibraryResult.ToString();
                // used to only look at rows where the compound was the best.
                IEnumerable<UltraGridRow> rows = band.GetRowEnumerator(GridRowType.DataRow).Cast<UltraGridRow>().Where(row =>
                    (int)row.Cells[HitIDColumnName].Value == hitID
                    && (int)row.Cells[TopLevel_IdKey].Value == dataItem.ItemID
                    && (bool)row.ParentRow.Cells[BestColumnName].Value);
                // When several rows match, the first one in the band's enumeration order is used.
                if (rows.Any())
                {
                    bestRow = rows.First();
                }
            }

            if (bestRow != null)
            {
                // Every data row in the band is deselected first, so the best row ends up as the
                // only selected row in that band.
                foreach (UltraGridRow row in bestRow.Band.GetRowEnumerator(GridRowType.DataRow))
                {
                    row.Selected = false;
                }
                bestRow.Selected = true;

                // ExpandAncestors opens each parent row so the row is visible before Activate
                // makes it the active row.
                bestRow.ExpandAncestors();
                bestRow.Activate();
            }
        }

        /// <summary>
        /// Gets the proper highlighting row depending on the collision energy library hit ID.  found by identification result, library name, collision energy, and confirmed id
        /// </summary>
        /// <param name="combinedResults"></param>
        /// <param name="ceBand"></param>
        /// <returns></returns>
        protected static UltraGridRow GetBestRow(ICombinedIDResultsPlus combinedResults, UltraGridBand ceBand)
        {
            // Returns null when GetBest yields nothing or yields something that is not a
            // MergedIDHitPlus.
            MergedIDHitPlus bestHit = combinedResults.GetBest() as MergedIDHitPlus;
            if (bestHit == null)
            {
                return null;
            }

            IResultAttributes bestAttributes = bestHit as IResultAttributes;
            // Matching against the grid needs a library spectrum for the collision energy and an
            // IdentifyingName value for the compound name.
            if (bestHit.LibrarySpectrum == null
                || bestAttributes == null
                || !bestAttributes.HasValue(ResultAttribute.IdentifyingName)
                )
            {
                return null;
            }

            string compoundName = bestHit.ValueDictionary[ResultAttribute.IdentifyingName].ToString();
            // Collision energy is multiplied by 100 and truncated to an int so grid and library
            // values are compared in whole hundredths. For example, 20.456 becomes 2045, and a
            // grid value of 20.4599 also gives 2045, so the two match.
            var collisionEnergyInt = (int)(((MassSpecDescription)bestHit.LibrarySpectrum.Description).MSDetails.CollisionEnergy * 100);

            string CompoundNameColumnName = ResultAttribute.IdentifyingName.ToString();
            string CollisionEnergyColumnName = ResultAttribute.CollisionEnergy.ToString();
            string IDColumnName = ResultAttribute.IdentificationResult_ID.ToString();
            double ceVal = 0;
            // TryParse on the cell's text screens out rows whose collision energy does not read as
            // a number before the value is cast to double. Comparing the parent hit row's ID with
            // the best hit's ID stops a same-named compound under another hit from being chosen.
            IEnumerable<UltraGridRow> rows = ceBand.GetRowEnumerator(GridRowType.DataRow).Cast<UltraGridRow>().Where(row =>
                double.TryParse(row.Cells[CollisionEnergyColumnName].Value.ToString(), out ceVal) &&
                    (string)row.Cells[CompoundNameColumnName].Value == compoundName
                    && ((int)((double)row.Cells[CollisionEnergyColumnName].Value * 100)) == collisionEnergyInt
                    && (int)row.ParentRow.Cells[IDColumnName].Value == bestHit.ID
                );

            // An empty match returns null, and the caller then falls back to searching by hit ID.
            if (!rows.Any())
            {
                return null;
            }

            return rows.First();
        }

        /// <summary>
        /// Grid beforeCellActivate event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        protected override void Grid_BeforeCellActivate(Object sender, CancelableCellEventArgs cellEventArgs)
        {
            // On the UI thread, cell activation is cancelled in both branches. Clicking a
            // BestLibraryResult cell raises a formula-selected event instead, carrying the
            // compound's top-level ID and the row's identification result ID.
            try
            {
                // only run this code on the main UI thread.
                if (!m_TableGrid.InvokeRequired)
                {
                    // m_HighlightEventIsThrown is set around the base call, so any selection
                    // change it triggers skips the base handling in Grid_BeforeSelectChange.
                    m_HighlightEventIsThrown = true;

                    base.Grid_BeforeCellActivate(sender, cellEventArgs);

                    m_HighlightEventIsThrown = false;
                    // Events are switched off only after the base handler has run; the finally
                    // block switches them back on in every path, including the BeginInvoke path.
                    EnableAllEvents(false);

                    if (cellEventArgs.Cell.Column.Key ==
                        ResultAttribute.BestLibraryResult.ToString())
                    {
                        // Both IDs come from the clicked row: TopLevel_IdKey is its compound and
                        // IdentificationResult_ID is the hit, and together they form the
                        // two-element array the event carries.
                        int topLevelID = (int)cellEventArgs.Cell.Row.Cells[TopLevel_IdKey].Value;
                        int formulaID = (int)cellEventArgs.Cell.Row.Cells[ResultAttribute.IdentificationResult_ID.ToString()].Value;
                        UIFormulaSelectedChangedEventArgs eargs = new UIFormulaSelectedChangedEventArgs(null,
                            UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.None,
                            new int[2] { topLevelID, formulaID });

                        m_gridHighlightUpdated = true;
                        FireChangeSelectedFormulaEvent((UIFormulaSelectedChangedEventArgs)eargs);

                        // code to activate results for selected row
                        cellEventArgs.Cancel = true;
                    }
                    else
                    {
                        cellEventArgs.Cancel = true;
                    }

                }
                else
                {
                    // Off the UI thread, the same handler is queued with BeginInvoke to run again
                    // on the UI thread; this call returns without cancelling the original
                    // activation.
                    CancelableCellEventHandler cceh = new CancelableCellEventHandler(Grid_BeforeCellActivate);
                    BeginInvoke(cceh, new object[2] { sender, cellEventArgs });
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// While m_HighlightEventIsThrown is set, the base selection handling is skipped. The rest
        /// runs only when exactly one row is newly selected: that row is activated and scrolled
        /// into view.
        /// </summary>
        protected override void Grid_BeforeSelectChange(Object sender, BeforeSelectChangeEventArgs e)
        {
            if (!m_HighlightEventIsThrown)
            {
                base.Grid_BeforeSelectChange(sender, e);
            }
            if (e.NewSelections.Rows.Count != 1) return;

            UltraGridRow newRow = e.NewSelections.Rows[0];
            e.NewSelections.Rows[0].Activated = true;
            m_TableGrid.DisplayLayout.RowScrollRegions[0].ScrollRowIntoView(newRow);

            //If a new best is chosen, also update the corresponding CE hit
            if (newRow.Band.Key == CELibHitBandKey)
            {
                // can change the best row only if it is best row of the compound results
                if ((bool)newRow.ParentRow.Cells[ResultAttribute.BestLibraryResult.ToString()].Value)
                {
                    // The event sends the compound's ID and this hit's identification result ID,
                    // flagged as a LibraryHitRow change, so the chosen CE hit becomes the
                    // compound's selection.
                    int topLevelID = (int)newRow.Cells[TopLevel_IdKey].Value;
                    int formulaID = (int)newRow.Cells[ResultAttribute.IdentificationResult_ID.ToString()].Value;
                    UIFormulaSelectedChangedEventArgs eargs = new UIFormulaSelectedChangedEventArgs(null,
                        UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.LibraryHitRow,
                        new int[2] { topLevelID, formulaID });
                    FireChangeSelectedFormulaEvent((UIFormulaSelectedChangedEventArgs)eargs);

                }
                else
                {
                    // A CE row under a parent not marked as best cannot be selected; cancelling
                    // keeps the previous selection, although the row was already activated and
                    // scrolled into view above.
                    e.Cancel = true;
                }
            }
        }
        #endregion

        #region Grid related methods

        /// <summary>
        /// create data set and html folder
        /// </summary>
        protected override void CreateDataSet()
        {
            // The table layout is read from an XSD in the application's startup folder when it
            // exists. The base builds the layout in code instead when the file is missing, when
            // the create_tbl_schema setting is "true" (so WriteCpdTableSchemaFile can write a
            // fresh file), or when reading the schema fails.
            var schemaFile = Application.StartupPath + m_schemaFileName;
            // This code gets the dataset from a schema file.  Currently needed so that when
            // we display the compound table it is in the same order as BioConfirm

            if (!File.Exists(schemaFile) || ConfigurationManager.AppSettings[m_schemaCreateKey] == "true")
            {
                base.CreateDataSet();
            }
            else
            {
                try
                {
                    m_DataSet = new DataSet();
                    m_DataSet.ReadXmlSchema(schemaFile);
                    // The locale is set after the schema is read, so placeholder tables created
                    // later with the same culture can be related to these tables.
                    m_DataSet.Locale = CultureInfo.CurrentUICulture;
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Exception in CreateTable :" + e.Message);

                    base.CreateDataSet();
                }
            }
        }

        /// <summary>
        /// update data
        /// </summary>
        protected override void VResume()
        {
            // Replays the items collected while paused. Each item is re-added with
            // updatingIDResult true, so a compound that lost its hits drops its stale child rows,
            // and the hit relation is attached once the hit table exists. The queue is cleared
            // before the base resume runs.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The items whose results changed while paused get their result rows again.
                EnableAllEvents(false);
                // Each item's expanded state decides whether it gets real rows again or only a
                // placeholder.
                foreach (IDataItem updatedItem in m_updatedDataItems.Keys)
                {
                    Add_CombinedCompoundResults(updatedItem, m_expandedDataItemIds.Contains(updatedItem.ItemID), true);
                    InitializeCombinedResultsRelationship();
                }
                m_updatedDataItems.Clear();

                base.VResume();
                // Events are switched off again after the base resume for the layout changes
                // below; the finally block switches them back on.
                EnableAllEvents(false);

                if (VAutoShowColumns)
                {
                    ShowOrHideColumnsContainingData(true);
                }

                // A non-null m_TableLayoutChanged, which is set when a compound is expanded or its
                // CE hit is highlighted, triggers reapplying the band formats.
                if (m_TableLayoutChanged != null)
                {
                    SetBand_Formats(false);
                }

                // Filtering through header icons is turned on for the whole grid and then turned
                // off for the column at index 1 of the top band.
                m_TableGrid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
                m_TableGrid.DisplayLayout.Override.FilterUIType = FilterUIType.HeaderIcons;

                if (m_TableGrid.DisplayLayout.Bands[0].Columns.Count > 0)
                {
                    m_TableGrid.DisplayLayout.Bands[0].Columns[1].AllowRowFiltering = DefaultableBoolean.False;
                }

                // Set again so only rows that actually have child rows, including rows that only
                // have a placeholder, show an expander.
                m_TableGrid.DisplayLayout.Override.ExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay;
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// Override base method so we can call it with a 
        /// wait cursor. This will improve performance when expanding the grid
        /// which currently can take some time
        /// </summary>
        protected override void ResizeColumToLargestContent()
        {
            // The grid's own cursor is saved and restored in finally, so a resize that fails does
            // not leave the wait cursor showing.
            Cursor saveCursor = m_TableGrid.Cursor;
            try
            {
                m_TableGrid.Cursor = Cursors.WaitCursor;
                base.ResizeColumToLargestContent();
            }
            finally
            {
                m_TableGrid.Cursor = saveCursor;
            }
        }

        /// <summary>
        /// override base class so that it sizes every band to show the widest value.
        /// </summary>
        protected override void ResizeColumnToLargestContent()
        {
            try
            {
                // Free column sizing lets columns in different bands take different widths; each
                // band, including the child bands, is then auto-sized in turn.
                m_TableGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;

                BandsCollection bands = m_TableGrid.DisplayLayout.Bands;
                int countOfBands = m_TableGrid.DisplayLayout.Bands.Count;
                for (int i = 0; i < countOfBands; i++)
                {
                    bands[i].PerformAutoResizeColumns(false, PerformAutoSizeType.None, true);
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Handles the VAddItem call
        /// </summary>
        /// <param name="dataItem">dataItem</param>
        /// <param name="initiatedHere">boolean flag for if the item was updated in this table</param>
        protected override void VAddItem(IDataItem dataItem, bool initiatedHere)
        {
            // The base adds the compound row first, because the placeholder and the hit relation
            // both hang off the compound table's key. The combined results are then attached with
            // addRealRows false: a placeholder, or real rows if the compound is already expanded.
            try
            {
                base.VAddItem(dataItem, initiatedHere);
            }
            catch (Exception) { throw; }

            try
            {
                EnableAllEvents(false);
                Add_CombinedCompoundResults(dataItem, false);

                //add non-zero CompoundResult IDItems
                bool prior;
                // Each compound is recorded once in m_cmpdTableDataItems with a false flag;
                // TryGetValue avoids a duplicate-key exception on a second add.
                // RetrieveMissingDataForSelectedRow later sets the active row's flag to true.
                if (dataItem.ItemType == ItemType.Compound
                    && !m_cmpdTableDataItems.TryGetValue(dataItem.ItemID, out prior))
                {
                    m_cmpdTableDataItems.Add(dataItem.ItemID, false);
                }

                // The hit relation is added here only if GetDataSet has already created the hit
                // table.
                InitializeCombinedResultsRelationship();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// Deletes the item from the grid
        /// </summary>
        /// <param name="dataItem">dataItem</param>
        protected override void VDeleteItem(IDataItem dataItem)
        {
            // Removes the item from the expanded list and the compound dictionary, then lets the
            // base remove the row. The base call sits in finally, so it also runs after the early
            // return for an item that has no compound row.
            try
            {

                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                EnableAllEvents(false);

                // The compound table is searched by the item's ID; with no match the local
                // bookkeeping is left as it is.
                DataRow row = FindDataRowFromKey(m_DataSet.Tables[m_TableName_Compound], dataItem.ItemID);
                if (row == null) return;

                DeleteDataItemReferenceFromExpandedList(dataItem);
                m_cmpdTableDataItems.Remove(dataItem.ItemID);
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                EnableAllEvents(true);

                try
                {
                    base.VDeleteItem(dataItem);
                }
                catch (Exception) { throw; }
            }
        }

        /// <summary>
        /// This is just a method for writing a xsd for the dataset.  Subsequently
        /// all load functions our faster if we load the dataset from this xsd and then
        /// add the data in.  This is being used instead of creating the dataset from scratch
        /// for each load.  Added the ability to write this so if future devs need to
        /// update the dataset contents they can just writer a new xsd file with the dataset
        /// and the app setting defined
        /// </summary>
        private void WriteCpdTableSchemaFile()
        {
            // Writes the schema only when the create_tbl_schema setting is exactly "true"; on
            // later loads without that setting, CreateDataSet reads this file.
            if (ConfigurationManager.AppSettings[m_schemaCreateKey] == "true")
            {
                m_DataSet.WriteXmlSchema(Application.StartupPath + m_schemaFileName);
            }
        }

        /// <summary>
        /// Handles the VPause call
        /// </summary>
        protected override void VPause()
        {
            // Starts an empty queue: VUpdateItem fills it with ItemUpdate actions while paused,
            // and VResume drains it.
            base.VPause();
            m_updatedDataItems.Clear();
        }

        /// <summary>
        /// Handles the VUpdateItem call
        /// </summary>
        protected override void VUpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
            // I Set my firstrowactivated to null in here - actually now I need to make sure it stays null
            // when the data set has been updated.  Leaving this comment here because of other exceptions I
            // have dealt with introduced by changes made here.  notes dated Wed 03/04/2009
            if (dataActionItem.Action != DataAction.ItemUpdate)
            {
                // Every action except ItemUpdate goes through the base first; ItemUpdate is only
                // queued further down.
                base.VUpdateItem(dataActionItem, initiatedHere);

                if (dataActionItem.Action == DataAction.ClearAllResults || dataActionItem.Action == DataAction.ClearSelectedResults)
                {
                    // After results are cleared, the remembered first activated row is dropped.
                    m_pausedFirstRowActivated = null;
                }
            }

            try
            {

                  EnableAllEvents(false);

                // If no data set exists yet, one is built from this item before the action is
                // handled.
                if (m_DataSet == null) CreateTable(dataActionItem.DataItem);

                switch (dataActionItem.Action)
                {
                    // ItemUpdate stores the item and its initiatedHere flag once, and a repeated
                    // update keeps the first flag. The rows are refreshed later by VResume; the
                    // return still runs the finally block that re-enables events.
                    case DataAction.ItemUpdate:
                        if (!m_updatedDataItems.ContainsKey(dataActionItem.DataItem))
                        { m_updatedDataItems[dataActionItem.DataItem] = initiatedHere; }
                        return;
                    case DataAction.ActivateResult:
                        // ActivateResult selects the compound's CE library hit and loads its
                        // results first if needed.
                        this.HighlightCELibHit(dataActionItem.DataItem);
                        return;
                    case DataAction.ClearAllResults:
                    case DataAction.ClearSelectedResults:
                    case DataAction.UpdateResultPreferences:
                        // This problem of taking a really long time goes away with a new
                        // data set, probably wont help actually.  this is the bug that gets reported
                        // when you run ID with no PSet, then delete the first compound.  This 
                        // drives a ClearSelectedResults event and have never resolved it, this approach
                        // fixes it
                       bool outputFormulaTable = m_expandedDataItemIds.Contains(dataActionItem.DataItem.ItemID);
                        // Real rows are rebuilt only for compounds that are already expanded. A
                        // compound without hits has its child rows cleared only for
                        // UpdateResultPreferences.
                        Add_CombinedCompoundResults(dataActionItem.DataItem, outputFormulaTable, dataActionItem.Action == DataAction.UpdateResultPreferences);
                        InitializeCombinedResultsRelationship();
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                EnableAllEvents(true);
            }
        }

        protected void HighlightCELibHit(IDataItem dataItem)
        {
            // Works like UpdateCELibHits but always searches by the stored collision-energy hit
            // ID. When the compound has not been expanded yet, it first runs the same load steps
            // as a row expansion, although without suspending events or grid painting.
            ICompound compound = dataItem.InnerDataObject as ICompound;
            if (compound == null) return;

            ICombinedIDResultsPlus cres = compound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            if (cres == null) return;

            if (!m_expandedDataItemIds.Contains(dataItem.ItemID))
            {
                // add results to the dataset
                Add_CombinedCompoundResults(dataItem, true);

                // show the expanded result and add result to the dictionary list
                m_expandedDataItemIds.Add(dataItem.ItemID);

                // remove the fake row so when we query to find when a row has any results we
                // return the correct answer
                RemoveFakeRow(dataItem.ItemID, m_DataSet);

                // apply changes
                m_TableLayoutChanged = dataItem.DataObj as IResultAttributeDefinitions;
                Call_SetColumnHeaderCaptionAndTooltips();
            }

            // The search runs over the whole CE library-hit band and is narrowed to this compound
            // by the TopLevel_IdKey test below.
            int hitID = cres.CollisionEnergyLibraryHitID;
            UltraGridBand band = m_TableGrid.DisplayLayout.Bands[CELibHitBandKey];

            // Not supported with multiple mass species per file because the GeneralIdentificationAnalysisState may be higher than just the first Id Result.
            string HitIDColumnName = ResultAttribute.IdentificationResult_ID.ToString();
            string BestColumnName = ResultAttribute.BestLibraryResult.ToString();
            // used to only look at rows where the compound was the best.
            IEnumerable<UltraGridRow> rows = band.GetRowEnumerator(GridRowType.DataRow).Cast<UltraGridRow>().Where(row =>
                (int)row.Cells[HitIDColumnName].Value == hitID
                && (int)row.Cells[TopLevel_IdKey].Value == dataItem.ItemID
                && (bool)row.ParentRow.Cells[BestColumnName].Value);
            // When no row matches, the selection is left unchanged.
            if (rows.Any())
            {
                UltraGridRow bestRow = rows.First();
                foreach (UltraGridRow row in bestRow.Band.GetRowEnumerator(GridRowType.DataRow))
                {
                    row.Selected = false;
                }
                bestRow.Selected = true;

                bestRow.ExpandAncestors();
                bestRow.Activate();
            }
        }

        /// <summary>
        /// Allows us to preserve the highlighting appearance of the
        /// best row in the compound Table
        /// </summary>
        protected override void VUpdateRows()
        {
            // While the flag is set, Grid_BeforeSelectChange skips its base selection logic for
            // any selection change the row refresh triggers.
            m_HighlightEventIsThrown = true;
            base.VUpdateRows();
            m_HighlightEventIsThrown = false;
        }

        protected override void VColumnSortAscending(int level, string column)
        {
            // A BestLibraryResult sort is ignored in child bands (level above 0) and passed to the
            // base only at the top level.
            if (level > 0 && column.Equals(ResultAttribute.BestLibraryResult.ToString()))
            {
                //we need for this column to only sort at level 0
                return;
            }
            base.VColumnSortAscending(level, column);
        }

        protected override void VColumnSortDescending(int level, string column)
        {
            // Same rule as the ascending sort: BestLibraryResult sorts only at level 0.
            if (level > 0 && column.Equals(ResultAttribute.BestLibraryResult.ToString()))
            {
                //we need for this column to only sort at level 0 
                //however we need to allow the ascending to occur in order to find the first one easily and turn off the sortindicator
                return;
            }
            base.VColumnSortDescending(level, column);
        }

        protected override void SetColumn_Formats()
        {
            // After the base formats, the BestLibraryResult column in the compound-to-hit band
            // gets a disabled sort indicator, so clicking its header does not sort it.
            base.SetColumn_Formats();
            UltraGridColumn bestColumn = this.GetBestColumn();
            if (bestColumn != null)
            {
                bestColumn.SortIndicator = SortIndicator.Disabled;
            }
        }
        #endregion Grid related stuff

        #region Appearance Layout

        protected override void LoadCurrentLayoutFromPSet()
        {
            // After the stored layout loads, the column formats are reapplied if the
            // BestLibraryResult column exists but has no EditorControl. The top band's ShowHide
            // column is hidden when its display string is among the permanently hidden names.
            base.LoadCurrentLayoutFromPSet();

            InitializeAppearances();

            UltraGridColumn bestColumn = this.GetBestColumn();
            if (bestColumn != null && bestColumn.EditorControl == null)
            {
                this.SetColumn_Formats();
            }

            if (m_TableGrid.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                string HideString = BaseUtilities.GetEnumString(QualTableStrings.ShowHide, true);
                if (m_PermenentlyHiddenColumnNames.Contains(HideString))
                {
                    m_TableGrid.DisplayLayout.Bands[0].Columns[QualTableStrings.ShowHide.ToString()].Hidden = true;
                }
            }
        }

        private UltraGridColumn GetBestColumn()
        {
            // Returns null unless the compound-to-hit band exists and contains a BestLibraryResult
            // column, so callers can test the result before changing the column.
            if (!m_TableGrid.DisplayLayout.Bands.Exists(m_RelationshipName_Compound))
            {
                return null;
            }
            var ceBand = m_TableGrid.DisplayLayout.Bands[m_RelationshipName_Compound];

            if (!ceBand.Columns.Exists(ResultAttribute.BestLibraryResult.ToString()))
            {
                return null;
            }
            return ceBand.Columns[ResultAttribute.BestLibraryResult.ToString()];
        }

        #endregion Appearance Layout

        #region LayoutKey Methods
        protected override string VDetermineLayoutUsageKey()
        {
            return this.ToString();
        }

        #endregion LayoutKey Methods

        #region The body of the fragionband chromatograms and selected fragnions
        /// <summary>
        /// Process next level
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        protected override bool ProcessNextLevel(Object sender, BeforeSelectChangeEventArgs e)
        {
            //This is the body of the fragions - The compundid must be sent to the Compound Chromatogram.
            if (e.NewSelections.Rows.Count > 0
                && e.NewSelections.Rows[0].Band.Key == m_fragionband)
            {
                // For a fragment-ion row, the parent row's ItemID and this row's FragmentIonMass
                // are sent in a fragment-ion highlight event before the base handling. Only the
                // first newly selected row is looked at; rows in other bands go straight to the
                // base.
                int compoundid = (int)e.NewSelections.Rows[0].ParentRow.Cells[CompoundID].Value;
                double ionMass = (double)e.NewSelections.Rows[0].Cells[ResultAttribute.FragmentIonMass.ToString()].Value;
                UIFragmentIonChangeHighlightEventArgs eargs = new UIFragmentIonChangeHighlightEventArgs(compoundid, ionMass);
                this.FireFragmentIonChangeHighlightEvent(eargs);
            }

            return base.ProcessNextLevel(sender, e);
        }

        #endregion The body of the fragionband chromatograms and selected fragnions

        #region Export Report
        /// <summary>
        /// Exports the table
        /// </summary>
        /// <param name="psetReportCommand"></param>
        protected override void VExportTable(IPSetReportCommand psetReportCommand)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Before any export, each column's tag gets an invariant-culture name, filled in
                // once. The sources are tried in order: the ResultAttribute's column-header
                // caption, the attribute's plain enum string, the key's enum string, and finally
                // the simplified key itself.
                CoreDATable.CoreColumnTag columnTag;
                // A trick I did with the time class.  Changed column.Tag from a string to a class called 
                // columnTag.  This is needed so to write out the column names we use the enum strings
                // instead of the column.header.caption.text
                foreach (UltraGridBand band in m_TableGrid.DisplayLayout.Bands)
                {
                    foreach (UltraGridColumn column in band.Columns)
                    {
                        columnTag = column.Tag as CoreDATable.CoreColumnTag;
                        if (columnTag == null)
                        {
                            // A column without a tag gets a new QualColumnTag so that a name can
                            // be stored on it.
                            column.Tag = new QualTable.QualColumnTag();
                            columnTag = column.Tag as CoreDATable.CoreColumnTag;
                        }

                        // A name already filled in by an earlier export is kept.
                        if (!string.IsNullOrEmpty(columnTag.ColumnName_InvariantCulture)) continue;

                        string colKey = QualTable.ColKeyTranslator.SimplifiedColKey(column.Key);
                        
                        // Enum.IsDefined with a string is case-sensitive, so only exact attribute
                        // names reach the Parse below, even though Parse itself ignores case.
                        if (Enum.IsDefined(typeof(ResultAttribute), colKey))
                        {
                            ResultAttribute resultattribute = (ResultAttribute)Enum.Parse(typeof(ResultAttribute), colKey, true);
                            try
                            {
                            columnTag.ColumnName_InvariantCulture = BaseUtilities.GetEnumString(resultattribute, DataValueType.ColumnHeader, StringType.UserInterfaceCaption, StringCasing.Sentence, false);
                        }
                            catch { }
                            // Each lookup may throw; an empty catch ignores the failure and the
                            // next source is tried.
                            if (string.IsNullOrEmpty(columnTag.ColumnName_InvariantCulture))
                            {
                                try
                                {
                                    columnTag.ColumnName_InvariantCulture =
                                        BaseUtilities.GetEnumString(resultattribute, false);
                                }
                                catch { }
                            }
                        }
                        if (string.IsNullOrEmpty(columnTag.ColumnName_InvariantCulture))
                        {
                            try
                            {
                            columnTag.ColumnName_InvariantCulture = BaseUtilities.GetEnumString(colKey, false);
                        }
                            catch { }
                        }
                        if (string.IsNullOrEmpty(columnTag.ColumnName_InvariantCulture))
                        {
                            try
                            {
                            columnTag.ColumnName_InvariantCulture = colKey.ToString();
                        }
                            catch { }
                        }
                    }
                }

                // Only exports that require filtered rows are handled in this class; every other
                // export goes to the base.
                if (!psetReportCommand.IsFilteredRowRequired)
                {
                    base.VExportTable(psetReportCommand);
                    return;
                }

                // Alwayls go through the textdelimiter in this class
                // Initialize variables.
                this.m_psetReportOptions = null;
                // The command is kept in a field because OnBeginExport and
                // CreateOrTruncateAndTestOurDestinationFile read it later.
                this.m_psetReportCommand = psetReportCommand;
                if (psetReportCommand == null)
                {
                    throw new ArgumentNullException("IPSetReportCommand");
                }
                if (this.m_psetReportCommand.DestinationPath == null)
                {
                    throw new ArgumentNullException("Destination path is not defined");
                }
                if (this.m_psetReportCommand.DestinationPath.Length == 0)
                {
                    throw new ArgumentException(Resource1.DestPathIsEmpty);
                }
                // Exporting only highlighted rows (ResultsToInclude is None) while nothing is
                // selected is reported as an empty collection.
                if ((this.m_psetReportCommand.ResultsToInclude == ContentToInclude.None) &&
                    (m_TableGrid.Selected.Rows.Count == 0))
                {

                    UserMessage userMessage = new UserMessage(0, string.Empty, ProgramModule.Common_UI,
                         DACoreUIMessages.CollectionIsEmpty);
                    MSDAApplicationException msdaEx = new MSDAApplicationException(userMessage);
                    throw msdaEx;
                }

                // Create or truncate the destination file.
                FileInfo outputFile = CreateOrTruncateAndTestOurDestinationFile();

                // If export option is Best, the selection row(s) are written,
                // otherwise the entire row set of the table is exported.
                if (this.m_psetReportCommand.SelectedDestination == ReportDestination.File ||
                    this.m_psetReportCommand.SelectedDestination == ReportDestination.Html)
                {
                    string outputData = string.Empty;
                    // The Html destination is written as delimited text and the File destination
                    // as XML, and both append to the file that was just emptied. For text,
                    // highlighted rows are used when ResultsToInclude is None, and rows are
                    // limited to DataItemID when the contents are Id.
                    if (this.m_psetReportCommand.SelectedDestination == ReportDestination.Html)
                    {
                        outputData = this.VWriteTableToString_Text(this.m_psetReportCommand.TableTitle,
                            this.m_psetReportCommand.ResultsToInclude == ContentToInclude.None, true,
                            this.m_psetReportCommand.Delimiter, this.m_psetReportCommand.SelectedContents == ReportContents.Id, (int)this.m_psetReportCommand.DataItemID);
                    }
                    else //XML Handling
                    {
                        outputData = this.VWriteTableToString_XML(this.m_psetReportCommand.TableTitle,
                            this.m_psetReportCommand.ResultsToInclude == ContentToInclude.None,
                            this.m_psetReportCommand.SelectedContents == ReportContents.Id, (int)this.m_psetReportCommand.DataItemID);
                    }
                    StreamWriter sw = null;
                    try
                    {
                        // AppendText writes to the freshly emptied file; finally flushes and
                        // closes the writer even when the write fails.
                        sw = outputFile.AppendText();
                        sw.Write(outputData);
                    }
                    catch (Exception) { throw; }
                    finally
                    {
                        if (sw != null)
                        {
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
                else if (this.m_psetReportCommand.SelectedDestination == ReportDestination.Excel)
                {
                    try
                    {
                        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);


                        // The Excel exporter is created once and reused, and its BeginExport hook
                        // hides rows on the layout that is exported.
                        if (m_gridExcelExporter == null)
                        {
                            components = new System.ComponentModel.Container();
                            m_gridExcelExporter = new UltraGridExcelExporter(components);
                            m_gridExcelExporter.BeginExport += OnBeginExport;
                        }

                        m_gridExcelExporter.Export(m_TableGrid, m_psetReportCommand.DestinationPath);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                        throw;
                    }
                }
                else
                {
                    // Any destination other than File, Html or Excel is rejected with an argument
                    // error naming the destination.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentUICulture,
                        Resource1.InvalidRptDest, this.m_psetReportCommand.SelectedDestination.ToString()));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
        }


        /// <summary>
        /// create text file for report
        /// </summary>
        /// <returns>FileInfo object</returns>
        private FileInfo CreateOrTruncateAndTestOurDestinationFile()
        {
            // Create the file and test it for permissions.
            FileInfo outputFile = null;
            // Builds the FileInfo, makes sure the parent folder exists, and opens the path with
            // FileMode.Create, which creates the file or empties an existing one. The stream is
            // closed at once, so only the FileInfo is returned and the write test leaves an empty
            // file behind.
            FileStream writeStream = null;

            try
            {
                //Create the file and test it for permissions and security
                try { outputFile = new FileInfo(m_psetReportCommand.DestinationPath); }
                catch (Exception ea)
                {
                    UserMessage userMessage = new UserMessage(0, string.Empty,
                            ProgramModule.Common_UI, DACoreUIMessages.DACoreInvalidDestinationPath,
                            m_psetReportCommand.DestinationPath, ea.Message);
                    MSDAApplicationException msdaEx = new MSDAApplicationException(userMessage, ea);
                    throw msdaEx; ;
                }
                // Directory.Exists on a file path is false, so the parent folder from
                // GetDirectoryName is created, and CreateDirectory does nothing when the folder
                // already exists. A bare file name gives an empty folder name, and CreateDirectory
                // throws, which is reported as an unusable path.
                if (!(Directory.Exists(m_psetReportCommand.DestinationPath)))
                {
                    string folder = string.Empty;
                    folder = Path.GetDirectoryName(m_psetReportCommand.DestinationPath);
                    Directory.CreateDirectory(folder);
                }
                writeStream = outputFile.Open(FileMode.Create, FileAccess.ReadWrite);
            }
            catch (MSDAApplicationException) { throw; }
            catch (System.Exception es)
            {
                // Any other failure, such as creating the folder, permissions or opening the file,
                // becomes a destination-unusable message. The invalid-path message from above
                // passes through the previous catch unchanged.
                UserMessage userMessage = new UserMessage(0, string.Empty, ProgramModule.Common_UI,
                        DACoreUIMessages.DACoreDestPathIsUnusable, m_psetReportCommand.DestinationPath, es.Message);
                MSDAApplicationException msdaEx = new MSDAApplicationException(userMessage, es);
                throw msdaEx; ;
            }
            finally
            {
                if (writeStream != null)
                {
                    writeStream.Flush();
                    writeStream.Close();
                }
            }
            return outputFile;
        }

        private void OnBeginExport(object sender, BeginExportEventArgs e)
        {
            // Rows are hidden on the layout handed to the exporter: unhighlighted rows when only
            // highlighted results are wanted, and rows for other IDs when the contents are limited
            // to one ID.
            if (m_psetReportCommand.ResultsToInclude == ContentToInclude.None)
            {
                HidePrintLayoutRowsBasedOn_RowHighlightState(e.Layout);
            }

            if (m_psetReportCommand.SelectedContents == ReportContents.Id)
            {
                HidePrintLayoutRowsBasedOn_Id(e.Layout, (int)m_psetReportCommand.DataItemID);
            }
        }

        protected virtual string VWriteTableToString_Text(string fileHeader, bool useHighlightedRows,
            bool onlyHighlightedRows, string delimiter, bool limitById, int id)
        {
            try
            {
                // Builds the text export: an optional two-line "#" title, then headers and rows.
                // When highlighted rows are wanted and some are selected, the headers come from
                // the band of the first selected row. With none selected but onlyHighlightedRows
                // set, the multi-band headers are written and the rows part is empty. Otherwise
                // every top-level row is walked recursively.
                StringBuilder fileData = new StringBuilder();

                if (fileHeader.Length > 0)
                {
                    // The title is passed through the delimiter quoting, so a title that contains
                    // the delimiter is wrapped by the quoting format.
                    fileData.AppendLine(FormatStringValue_Text("#" + fileHeader, delimiter));
                    fileData.AppendLine(FormatStringValue_Text("#", delimiter));
                }

                if (useHighlightedRows && (m_TableGrid.Selected.Rows.Count > 0 || onlyHighlightedRows))
                {
                    if (m_TableGrid.Selected.Rows.Count > 0)
                    {
                        fileData.AppendLine(WriteColumnHeaders_Text(delimiter,
                            m_TableGrid.Selected.Rows[0].Band.Index));
                    }
                    else
                    {
                        fileData.AppendLine(WriteColumnHeaders_Text(delimiter));
                    }
                    fileData.AppendLine(
                        WriteHighlightedRows_Text(delimiter, limitById, id));
                }
                else
                {
                    fileData.AppendLine(WriteColumnHeaders_Text(delimiter));
                    fileData.AppendLine(
                        this.ProcessSubRows_Text(m_TableGrid.GetRow(ChildRow.First),
                        string.Empty, delimiter, limitById, id));
                }

                return fileData.ToString();
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// this function returns the value passed to it, except in the case 
        /// of a string value in which case it encapsulates the string in 
        /// quotes
        /// </summary>
        /// <param name="value">the value we want to parse</param>
        /// <returns>the value passed in encapsulated in quotes</returns>
        private string FormatStringValue_Text(string value, string delimiter)
        {
            // Only non-empty text that contains the delimiter is wrapped. Example: with delimiter
            // ",", the text "a,b" is wrapped and "ab" is returned unchanged.
            if (value.Length > 0 && value.Contains(delimiter))
            {
                return string.Format(CultureInfo.InvariantCulture,
                    Resource1.String_FormatTextInQuotes, value);
            }
            return value;
        }

        protected string WriteColumnHeaders_Text(string delimiter)
        {
            try
            {
                // Starts with the top band's headers. For each top-level row it then walks down
                // through the first children, appending the next band's headers after a delimiter
                // when it meets an expanded row in the band it expects. rowCountAtLevel counts the
                // extra bands already written, so each band's headers are added at most once, and
                // the loop stops when the count equals the number of bands.
                StringBuilder outputHeader = new StringBuilder();
                UltraGridBand currBand = m_TableGrid.DisplayLayout.Bands[0];
                outputHeader.Append(this.WriteColumnHeaders_Text(delimiter, currBand.Index));

                int rowCountAtLevel = 0;
                foreach (UltraGridRow row in m_TableGrid.Rows)
                {
                    currBand = m_TableGrid.DisplayLayout.Bands[0];
                    UltraGridRow tempRow = row;

                    while (tempRow != null)
                    {
                        if (tempRow.Band == currBand && tempRow.Expanded && rowCountAtLevel <= currBand.Index)
                        {
                            outputHeader.Append(delimiter);
                            outputHeader.Append(this.WriteColumnHeaders_Text(delimiter, tempRow.Band.Index + 1));
                            rowCountAtLevel += 1;
                        }

                        // currBand only advances while it is below the last band, so deeper rows
                        // are compared against the last band.
                        tempRow = tempRow.GetChild(ChildRow.First);
                        if (currBand.Index < m_TableGrid.DisplayLayout.Bands.Count - 1)
                        {
                            currBand = m_TableGrid.DisplayLayout.Bands[currBand.Index + 1];
                        }
                    }

                    if (rowCountAtLevel == m_TableGrid.DisplayLayout.Bands.Count)
                    {
                        break;
                    }
                }

                return outputHeader.ToString();
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
        }

        protected string WriteColumnHeaders_Text(string delimiter, int indexBand)
        {
            try
            {
                StringBuilder outputHeader = new StringBuilder();
                // Writes the band's visible headers in on-screen order. For each VisiblePosition
                // from 0 upward it scans the columns for the one at that position; a hidden column
                // there is skipped, and a position that no column holds writes nothing.
                UltraGridBand currBand = m_TableGrid.DisplayLayout.Bands[indexBand];

                for (int visiblePosition = 0; visiblePosition < currBand.Columns.Count; visiblePosition++)
                {
                    foreach (UltraGridColumn column in currBand.Columns)
                    {
                        if (column.Header.VisiblePosition == visiblePosition)
                        {
                            if (column.Hidden) break;

                            // The delimiter goes before every header except the first, so the
                            // header line has no leading or trailing delimiter.
                            if (outputHeader.Length > 0)
                            {
                                outputHeader.Append(delimiter);
                            }

                            // if there is a ColumnName_InvariantCulture then use it to set the output column title 
                            // otherwise use column header as column title
                            string columnName = string.Empty;
                            // An invariant-culture name set by VExportTable takes priority over
                            // the on-screen caption.
                            CoreDATable.CoreColumnTag columnTag = column.Tag as CoreDATable.CoreColumnTag;
                            if (columnTag == null)
                            {
                                columnName = column.Header.Caption;
                            }
                            else if (string.IsNullOrEmpty(columnTag.ColumnName_InvariantCulture))
                            {
                                columnName = column.Header.Caption;
                            }
                            else
                            {
                                columnName = columnTag.ColumnName_InvariantCulture;
                            }

                            outputHeader.Append(this.FormatStringValue_Text(columnName, delimiter));
                            break;
                        }
                    }
                }

                return outputHeader.ToString();
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
        }

        protected string WriteHighlightedRows_Text(string delimiter, bool limitById, int id)
        {
            try
            {
                // Writes each selected row that passes the ID limit and is not filtered out, one
                // line per row, with cells in visible order and hidden columns left out. newLine
                // marks the first cell written for a row; a line break goes before it whenever the
                // row's index in the selection is above zero.
                StringBuilder outputRows = new StringBuilder();
                bool newLine = true;
                UltraGridRow row = null;

                for (int rowCount = 0; rowCount < m_TableGrid.Selected.Rows.Count; rowCount++)
                {
                    row = m_TableGrid.Selected.Rows[rowCount];
                    if (!limitById || (limitById && this.ExportRowContains_Id(row, id)))
                    {
                        if (!row.IsFilteredOut)
                        {
                            // row.Cells.Count bounds the positions tried, and each position is
                            // looked up among the columns of the row's own band.
                            for (int visiblePosition = 0; visiblePosition < row.Cells.Count; visiblePosition++)
                            {
                                foreach (UltraGridColumn column in m_TableGrid.DisplayLayout.Bands[row.Band.Index].Columns)
                                {
                                    if (column.Header.VisiblePosition == visiblePosition)
                                    {
                                        if (column.Hidden) break;

                                        if (newLine)
                                        {
                                            newLine = false;

                                            if (rowCount > 0)
                                            {
                                                outputRows.AppendLine(string.Empty);
                                            }
                                        }
                                        else
                                        {
                                            outputRows.Append(delimiter);
                                        }

                                        // String values go through the delimiter quoting, and
                                        // other types are written with ToString; a null cell value
                                        // throws here, and the error is traced and rethrown.
                                        if (column.DataType == typeof(string))
                                        {
                                            outputRows.Append(this.FormatStringValue_Text(row.Cells[column.Index].Value.ToString(), delimiter));
                                        }
                                        else
                                        {
                                            outputRows.Append(row.Cells[column.Index].Value.ToString());
                                        }
                                        break;
                                    }
                                }
                            }
                        }

                    }
                    newLine = true;
                }

                return outputRows.ToString();
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
        }

        protected string AppendRow_Text(UltraGridRow row, string prefixText, string delimiter)
        {
            // Writes the prefix, which is the ancestors' text, followed by this row's visible
            // cells, each followed by the delimiter; then exactly one trailing character is
            // removed. Example: with prefix "" and cells 1 and "x" and delimiter ",", the text
            // "1,x," becomes "1,x".
            StringBuilder rowStringB = new StringBuilder(prefixText);

            for (int visiblePosition = 0; visiblePosition < row.Cells.Count; visiblePosition++)
            {
                foreach (UltraGridColumn column in m_TableGrid.DisplayLayout.Bands[row.Band.Index].Columns)
                {
                    if (column.Header.VisiblePosition == visiblePosition)
                    {
                        if (column.Hidden) break;

                        if (column.DataType == typeof(string))
                        {
                            rowStringB.Append(this.FormatStringValue_Text(row.Cells[column.Index].Value.ToString(), delimiter));
                            rowStringB.Append(delimiter);
                            break;
                        }
                        rowStringB.Append(row.Cells[column.Index].Value.ToString());
                        rowStringB.Append(delimiter);
                        break;
                    }
                }
            }

            // Only one character is removed, which matches a one-character delimiter; with no
            // visible cells it is the last character of the prefix that goes.
            if (rowStringB.Length > 0)
            {
                rowStringB.Remove(rowStringB.Length - 1, 1);
            }

            return rowStringB.ToString();
        }

        protected string ProcessSubRows_Text(UltraGridRow row, string parentPrefixText, string delimiter, bool limitById, int id)
        {
            // Walks the sibling rows starting from the given row and writes one line for each
            // leaf. An expanded row with children passes its own text plus a delimiter down as the
            // prefix, so each line repeats all ancestor cells. Example: compound C with expanded
            // hits H1 and H2 writes "C,H1," and "C,H2,".
            StringBuilder rowStrings = new StringBuilder(string.Empty);

            // Loop through the rows in the table
            for (; row != null; row = row.GetSibling(SiblingRow.Next, false))
            {
                if (!limitById || (limitById && this.ExportRowContains_Id(row, id)))
                {
                    if (!row.IsFilteredOut)
                    {
                        StringBuilder builder = new StringBuilder(AppendRow_Text(row,
                            parentPrefixText, delimiter));

                        // Append a string at the table row to differentiate it from the 
                        // subrows
                        if (builder.Length > 0)
                        {
                            // The trailing delimiter separates the parent's cells from the child's
                            // cells on the same line; for a leaf row it stays at the end of the
                            // line.
                            builder.Append(delimiter);
                        }

                        //If the row has children and the row is expanded then it must be processed
                        if (row.HasChild(false) && row.Expanded)
                        {
                            // Children are written only while their parent is expanded; a
                            // collapsed row is written as a single line of its own cells.
                            rowStrings.Append(this.ProcessSubRows_Text(row.GetChild(ChildRow.First),
                                    builder.ToString(), delimiter, limitById, id));
                        }
                        else //If it doesnt have children or it is collapsed, process in Aggregated Mode which shows the vales in the selected contents
                        {
                            rowStrings.Append(builder);
                            rowStrings.Append(Environment.NewLine);
                        }
                    }
                }
            }

            return rowStrings.ToString();
        }

        protected virtual string VWriteTableToString_XML(string fileHeader, bool useHighlightedRows, bool limitById, int id)
        {
            try
            {
                // Writes the XML first line and, when a title is given, a table element holding
                // the title around the rows. Without a title, no table element wraps the rows.
                // Rows come either from the selection or from a recursive walk of all rows.
                StringBuilder fileData = new StringBuilder();

                fileData.AppendLine(string.Format(CultureInfo.InvariantCulture,
                    Resource1.XML_FirstLine));

                if (fileHeader.Length > 0)
                {
                    fileData.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        Resource1.XML_Element, Resource1.XMLString_Table));
                }

                if (fileHeader.Length > 0)
                {
                    fileData.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        Resource1.XML_TitleValueTerminator, fileHeader));
                }

                if (useHighlightedRows)
                {
                    fileData.AppendLine(this.WriteHighlightedRows_XML(limitById, id));
                }
                else
                {
                    fileData.AppendLine(
                        ProcessSubRows_XML(m_TableGrid.GetRow(ChildRow.First),
                            limitById, id));
                }

                if (fileHeader.Length > 0)
                {
                    fileData.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        Resource1.XML_ElementTerminator, Resource1.XMLString_Table));
                }

                return fileData.ToString();
            }
            catch (Exception) { throw; }
        }

        protected string WriteHighlightedRows_XML(bool limitById, int id)
        {
            try
            {
                // Each selected, unfiltered row that passes the ID limit becomes one row element
                // holding its cells; the row's children are not included.
                StringBuilder xmlOutput = new StringBuilder();

                foreach (UltraGridRow row in m_TableGrid.Selected.Rows)
                {
                    if (!limitById || (limitById && this.ExportRowContains_Id(row, id)))
                    {
                        if (!row.IsFilteredOut)
                        {
                            xmlOutput.AppendLine(string.Format(CultureInfo.InvariantCulture,
                                Resource1.XML_Element, Resource1.XMLString_Row));
                            xmlOutput.AppendLine(this.AppendRow_XML(row));
                            xmlOutput.AppendLine(string.Format(CultureInfo.InvariantCulture,
                                Resource1.XML_ElementTerminator, Resource1.XMLString_Row));
                        }
                    }
                }

                return xmlOutput.ToString();
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
        }

        protected string AppendRow_XML(UltraGridRow row)
        {
            // Each visible cell becomes a cell element with the header caption as its column name
            // and the cell value as its data.
            StringBuilder rowString = new StringBuilder();

            for (int visiblePosition = 0; visiblePosition < row.Cells.Count; visiblePosition++)
            {
                foreach (UltraGridColumn column in m_TableGrid.DisplayLayout.Bands[row.Band.Index].Columns)
                {
                    if (column.Header.VisiblePosition == visiblePosition)
                    {
                        if (column.Hidden) break;

                        rowString.AppendLine(string.Format(CultureInfo.InvariantCulture,
                            Resource1.XML_Element, Resource1.XMLString_Cell));
                        rowString.AppendLine(string.Format(CultureInfo.InvariantCulture,
                            Resource1.XML_ColumnNameTerminator, row.Cells[column.Index].Column.Header.Caption));

                        string rowValue = string.Empty;
                        // String values are always quoted here, unlike the text export, which
                        // quotes only values that contain the delimiter.
                        if (column.DataType == typeof(string))
                        {
                            rowValue = string.Format(CultureInfo.InvariantCulture,
                                Resource1.String_FormatTextInQuotes,
                                row.Cells[column.Index].Value.ToString());
                        }
                        else
                        {
                            rowValue = row.Cells[column.Index].Value.ToString();
                        }
                        rowString.AppendLine(string.Format(CultureInfo.InvariantCulture,
                            Resource1.XML_ColumnDataTerminator, rowValue));

                        rowString.AppendLine(string.Format(CultureInfo.InvariantCulture,
                            Resource1.XML_ElementTerminator, Resource1.XMLString_Cell));
                        break;
                    }
                }
            }

            return rowString.ToString();
        }

        protected string ProcessSubRows_XML(UltraGridRow row, bool limitById, int id)
        {
            // Writes each qualifying row as a row element, with its child rows nested inside
            // before the closing tag.
            StringBuilder rowStrings = new StringBuilder();

            for (; row != null; row = row.GetSibling(SiblingRow.Next, false))
            {
                if (!limitById || (limitById && this.ExportRowContains_Id(row, id)))
                {
                    if (!row.IsFilteredOut)
                    {
                        rowStrings.AppendLine(string.Format(CultureInfo.InvariantCulture,
                            Resource1.XML_Element, Resource1.XMLString_Row));

                        rowStrings.Append(this.AppendRow_XML(row));

                        // Unlike the text walk, child rows are written without checking whether
                        // the parent is expanded.
                        if (row.HasChild(false))
                        {
                            rowStrings.Append(this.ProcessSubRows_XML(row.GetChild(ChildRow.First), limitById, id));
                        }

                        rowStrings.AppendLine(string.Format(CultureInfo.InvariantCulture,
                            Resource1.XML_ElementTerminator, Resource1.XMLString_Row));
                    }
                }
            }
            return rowStrings.ToString();
        }

        #endregion Export Report

        #region Retrieve missing data, navigation by compound
        private void ExtractMissingData()
        {
            // Sends every known compound ID with its flag in one highlight-many event. The flags
            // are not reset here, so compounds marked true earlier are sent as true again.
            UIUpdateHighlightManyEventArgs eventArgs =
                new UIUpdateHighlightManyEventArgs(ConvertDictionaryToItemStateArray(m_cmpdTableDataItems));
            if (eventArgs != null)
            {
                m_gridHighlightUpdated = true;
                OnChangeHighlightManyEvent(eventArgs);
            }
        }

        /// <summary>
        /// Implements IUIResultsTableNavigation
        /// </summary>
        /// <param name="index">index</param>
        public void SelectRow(int index)
        {
            // Only the upper bound is checked: an index at or beyond the top-level row count is
            // ignored.
            if (m_TableGrid.Rows.Count > index)
            {
                m_TableGrid.Rows[index].Selected = true;
            }
        }
        /// <summary>
        /// select all
        /// </summary>
        /// <param name="highlightItemsInEveryWindow">need to tell view to highlight or not</param>
        public void SelectAllRows(bool highlightItemsInEveryWindow)
        {
            // When highlighting is not wanted in other windows, m_HighlightEventIsThrown makes
            // Grid_BeforeSelectChange skip its base selection handling while all top-level rows
            // are added.
            if (highlightItemsInEveryWindow)
            {
                m_TableGrid.Selected.Rows.AddRange(m_TableGrid.Rows.ToArray());
            }
            else
            {
                m_HighlightEventIsThrown = true;
                m_TableGrid.Selected.Rows.AddRange(m_TableGrid.Rows.ToArray());
                m_HighlightEventIsThrown = false;
            }
        }

        public void RetrieveMissingDataForSelectedRow()
        {
            //extract highlighted compounds
            UltraGridRow row = m_TableGrid.ActiveRow;
            // The active row's ItemID is set to true in m_cmpdTableDataItems, and the indexer adds
            // it if it is missing; then all flags are sent through ExtractMissingData.
            if ((m_TableGrid.Rows.Count > 0) && (row != null))
            {
                m_cmpdTableDataItems[(int)row.Cells[UnboundTable.QUALTABLE_ITEMID].Value] = true;
                ExtractMissingData();
            }
            
        }

        public void AdjustColumnsForCompoundDetailsView(bool compoundDetailsView)
        {
            // In details view, the ShowHide column is hidden and the name column is fixed and
            // shown, so it stays in place while scrolling sideways. Leaving the view unfixes the
            // name but leaves its visibility and the fixed-header indicator as they were.
            if (m_TableGrid.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                if (compoundDetailsView)
                {
                    //Hides the HideColumn for on the compound table
                    m_TableGrid.DisplayLayout.Bands[0].Columns[QualTableStrings.ShowHide.ToString()].Hidden = true;
                    m_TableGrid.DisplayLayout.Bands[0].Override.FixedHeaderIndicator = FixedHeaderIndicator.Default;
                    m_TableGrid.DisplayLayout.Bands[0].Columns[ResultAttribute.PrimaryNameDescription.ToString()].Header.Fixed = true;
                    m_TableGrid.DisplayLayout.Bands[0].Columns[ResultAttribute.PrimaryNameDescription.ToString()].Hidden = false;
                }
                else
                {
                    //Shows the HideColumn for on the compound table
                    m_TableGrid.DisplayLayout.Bands[0].Columns[QualTableStrings.ShowHide.ToString()].Hidden = false;
                    m_TableGrid.DisplayLayout.Bands[0].Columns[ResultAttribute.PrimaryNameDescription.ToString()].Header.Fixed = false;
                }
            }
        }

        #endregion

        #region Constant member fields
        /// <summary>
        /// Names of the placeholder table, relation and columns used by AttachFakeRow and
        /// RemoveFakeRow.
        /// </summary>
        protected const string FakeTableName = "FakeTable";
        protected const string FakeRelation = "FakeRelation";
        protected const string FakeID = "FakeID";
        /// <summary>
        /// The placeholder's foreign-key column is named CompoundID, while the CompoundID constant
        /// below holds the key of the compound's ItemID column; the two are different names.
        /// </summary>
        protected const string FakeForeignKey = "CompoundID";
        /// <summary>
        /// Band key of the per-collision-energy library hits, compared against row band keys in the
        /// expansion and selection handlers.
        /// </summary>
        protected const string CELibHitBandKey = "MergedIDHitPlus_to_LibHitPerCE";
        protected const string CompoundID = "ItemID";
        /// <summary>
        /// Appended to Application.StartupPath, so the leading backslash supplies the path
        /// separator.
        /// </summary>
        private const string m_schemaFileName = "\\cpdtbl_dataset_schema.xsd";
        /// <summary>
        /// App setting that, when set to "true", makes CreateDataSet build the data set in code and
        /// makes WriteCpdTableSchemaFile save it.
        /// </summary>
        private const string m_schemaCreateKey = "create_tbl_schema";
        #endregion Constant member fields

        #region Member fields
        /// <summary>
        /// IUICompoundTableNavigation implementation
        /// </summary>
        protected event UIFragmentIonChangeHighlightEventHandler m_FragmentIonChangeHighlightEvent;
        /// <summary>
        /// The explicit interface event forwards subscriptions to the protected field, so
        /// FireFragmentIonChangeHighlightEvent can raise the stored delegate directly.
        /// </summary>
        event UIFragmentIonChangeHighlightEventHandler IUICompoundTableNavigation.FragmentIonChangeHighlight
        {
            add { m_FragmentIonChangeHighlightEvent += value; }
            remove { m_FragmentIonChangeHighlightEvent -= value; }
        }
        /// <summary>
        /// fire the changeHighlightEvent for compounds table
        /// </summary>
        /// <param name="eventArgs">eventArgs for the event</param>
        protected void FireFragmentIonChangeHighlightEvent(UIFragmentIonChangeHighlightEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                EventHelper.FireEventSynchronously(m_FragmentIonChangeHighlightEvent, new object[2] { this, e });
            }
            catch (Exception ea)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ea.Message);
                throw;
            }
            finally { Trace.WriteLineIf(ts.TraceInfo, Tm.Finish); }
        }

        /// <summary>
        /// The grid uses a relation's name as the key of its child band, so this name is also
        /// compared with Band.Key to recognise merged-hit rows.
        /// </summary>
        protected string m_RelationshipName_Compound = "Compound_to_MergedIdHit";
        protected string m_TableName_MergedIdHit = "MergedIdHitPlus";
        protected string m_TableName_ResultHitSpecies = "IonSpeciesPlus";
        /// <summary>
        /// Key of the fragment-ion band, used to find child bands and to recognise fragment-ion
        /// selections.
        /// </summary>
        private string m_fragionband = "Compound_to_ChromPeakInfoPerFragIon";
        /// <summary>
        /// True while this class changes the selection itself; Grid_BeforeSelectChange then skips
        /// its base handling.
        /// </summary>
        protected bool m_HighlightEventIsThrown = false;

        private UltraGridExcelExporter m_gridExcelExporter;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// IUICompoundTableNavigation implementation
        /// </summary>
        bool IUICompoundTableNavigation.IsNextCompoundAvailable
        {
            get
            {
                // Answers only when the active row is a top-level row. The index one past it is
                // probed, and an out-of-range lookup means there is no next compound. Filtering is
                // not checked, so a filtered-out next row still counts as available.
                bool isAvailable = false;
                if (m_TableGrid.DisplayLayout.ActiveRow != null &&
                    m_TableGrid.DisplayLayout.ActiveRow.Band.Index == 0)
                {
                    // we are at the top level of compound table here
                    int nextRowIndex = m_TableGrid.DisplayLayout.ActiveRow.Index;
                    nextRowIndex += 1;
                    try
                    {
                        UltraGridRow nextRow = m_TableGrid.DisplayLayout.Rows[nextRowIndex];
                        isAvailable = true;
                    }
                    catch
                    {
                        isAvailable = false;
                    }
                }
                return isAvailable;
            }
        }

        bool IUICompoundTableNavigation.IsPreviousCompoundAvailable
        {
            get
            {
                // The same probe one row back; for the first row, index -1 fails the lookup and
                // the result is false.
                bool isAvailable = false;
                if (m_TableGrid.DisplayLayout.ActiveRow != null &&
                    m_TableGrid.DisplayLayout.ActiveRow.Band.Index == 0)
                {
                    // we are at the top level of compound table here
                    int nextRowIndex = m_TableGrid.DisplayLayout.ActiveRow.Index;
                    nextRowIndex -= 1;
                    try
                    {
                        UltraGridRow nextRow = m_TableGrid.DisplayLayout.Rows[nextRowIndex];
                        isAvailable = true;
                    }
                    catch
                    {
                        isAvailable = false;
                    }
                }
                return isAvailable;
            }
        }

        void IUICompoundTableNavigation.NextCompound()
        {
            // Moves to the next top-level row that is not filtered out. Running past the end
            // throws, and the empty catch leaves the active row unchanged. Example: with row 2
            // active and rows 3 and 4 filtered out, row 5 is activated.
            if (m_TableGrid.DisplayLayout.ActiveRow != null &&
                m_TableGrid.DisplayLayout.ActiveRow.Band.Index == 0)
            {
                // we are at the top level of compound table here
                int nextRowIndex = m_TableGrid.DisplayLayout.ActiveRow.Index;
                nextRowIndex += 1;
                try
                {
                    UltraGridRow nextRow = m_TableGrid.DisplayLayout.Rows[nextRowIndex];
                    while (nextRow.IsFilteredOut)
                    {
                        nextRowIndex += 1;
                        nextRow = m_TableGrid.DisplayLayout.Rows[nextRowIndex];
                    }
                    nextRow.Activate();
                    ActivateRow(nextRow);
                }
                catch
                {
                }

            }

        }

        void IUICompoundTableNavigation.PreviousCompound()
        {
            // Mirror of NextCompound going backward: filtered-out rows are skipped, and stepping
            // below index 0 throws into the empty catch, so the active row stays where it was.
            if (m_TableGrid.DisplayLayout.ActiveRow != null &&
                m_TableGrid.DisplayLayout.ActiveRow.Band.Index == 0)
            {
                // we are at the top level of compound table here
                int nextRowIndex = m_TableGrid.DisplayLayout.ActiveRow.Index;
                nextRowIndex -= 1;
                try
                {
                    UltraGridRow nextRow = m_TableGrid.DisplayLayout.Rows[nextRowIndex];
                    while (nextRow.IsFilteredOut)
                    {
                        nextRowIndex -= 1;
                        nextRow = m_TableGrid.DisplayLayout.Rows[nextRowIndex];
                    }
                    nextRow.Activate();
                    ActivateRow(nextRow);
                }
                catch
                {
                }

            }

        }

        private void ActivateRow(UltraGridRow rowtobeSelected)
        {
            // Sends one highlight-many event in which every currently selected row's item is false
            // and the newly activated row's item is true, so the event marks only the new compound
            // as highlighted.
            Dictionary<int, bool> itemStates = new Dictionary<int, bool>();
            // reset item states
            foreach (UltraGridRow row in m_TableGrid.Selected.Rows)
            {
                itemStates.Add((int)row.Cells[UnboundTable.QUALTABLE_ITEMID].Value, false);
            }

            int itemid = (int)(rowtobeSelected.Cells[UnboundTable.QUALTABLE_ITEMID].Value);
            if (itemStates.ContainsKey(itemid))
            {
                itemStates[itemid] = true;
            }
            else
            {
                itemStates.Add(itemid, true);
            }

            UIUpdateHighlightManyEventArgs updateEvent =
                new UIUpdateHighlightManyEventArgs(ConvertDictionaryToItemStateArray(itemStates));
            if (updateEvent != null)
            {
                OnChangeHighlightManyEvent(updateEvent);
            }
        }
        #endregion Member fields

    }
}
