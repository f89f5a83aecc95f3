/*
 * Keeps the expand/collapse state and the active row of a hierarchical Infragistics grid stable
 * across rebuilds, and implements the nested-table display commands. A remembered row is stored as
 * the chain of Id cell values from its top-level ancestor down to itself. It is found again by
 * matching the top-level Id, then walking child and sibling rows level by level. Expansion state
 * lives in m_nestedStates, keyed by Id paths joined with underscores, so SaveNestedStates has to
 * run before the grid is repopulated and LoadNestedStates after it. Each interface member forwards
 * to a protected virtual method that subclasses may override.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class NestedBoundTable : BoundTable, IUINestedTableDisplay
    {
        /// <summary>
        /// Row waiting to be activated; VResume activates it with events suppressed and then sets
        /// this back to null.
        /// </summary>
        protected RememberRow m_pausedRowRemembered;
        /// <summary>
        /// Builds the Id path by starting at the row and inserting each ancestor's Id at the front,
        /// so RowIds[0] is the top-level row. For example, a row with Id 7 under parent 3 under top
        /// row 1 yields {1, 3, 7}. A null row gives null, and a row whose Id cell isn't an int
        /// throws out of this method.
        /// </summary>
        protected RememberRow SaveRememberRowInfo(UltraGridRow row)
        {
            try
            {
                if (row == null)
                    return null;

                RememberRow rememberedRow = new RememberRow();
                List<int> rowIds = new List<int>();

                // Captured so ActivateRememberedRow can restore the row's selection state when it
                // is not told to force selection.
                rememberedRow.RowHighlighted = row.Selected;
                rowIds.Add((int)row.Cells[ResultAttribute.Id.ToString()].Value);

                for (UltraGridRow currentRow = row.ParentRow; currentRow != null; currentRow = currentRow.ParentRow)
                    rowIds.Insert(0, (int)currentRow.Cells[ResultAttribute.Id.ToString()].Value);

                rememberedRow.RowIds = rowIds.ToArray();
                return rememberedRow;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Finds the top-level row by its Id, then for each later Id scans that row's children
        /// through next-sibling links until the Id matches. An exception along the way, such as a
        /// path that is no longer in the grid, is swallowed by the empty catch, and the grid keeps
        /// its current activation.
        /// </summary>
        protected void ActivateRememberedRow(RememberRow rememberedRow, bool overrideSelect)
        {
            try
            {
                if (rememberedRow != null)
                {
                    UltraGridRow gridRow = FindGridRowFromValue(ResultAttribute.Id.ToString(), rememberedRow.RowIds[0]);

                    for (int i = 1; i < rememberedRow.RowIds.Length; ++i)
                    {
                        UltraGridRow tempRow = gridRow.GetChild(ChildRow.First);
                        while ((int)tempRow.Cells[ResultAttribute.Id.ToString()].Value != rememberedRow.RowIds[i])
                            tempRow = tempRow.GetSibling(SiblingRow.Next);

                        gridRow = tempRow;
                    }

                    // When overrideSelect is true the row is selected whatever state was saved;
                    // VResume always passes true.
                    if (overrideSelect)
                        gridRow.Selected = true;
                    else
                        gridRow.Selected = rememberedRow.RowHighlighted;

                    gridRow.Activated = true;
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Starts at the first top-level row with an empty key, so top-level keys are the bare Id
        /// strings.
        /// </summary>
        protected void SaveNestedStates()
        {
            UltraGridRow topRow = m_TableGrid.GetRow(ChildRow.First);
            SaveNestedStates(topRow, string.Empty);
        }

        /// <summary>
        /// Walks one level of siblings. Each expanded row records its path key and recurses into
        /// its children with that key as prefix, so Id 5 under Id 12 gets the key "12_5". Collapsed
        /// rows have their key removed so an earlier save can't re-expand them. Children of a
        /// collapsed row are not visited, so their old entries stay in the dictionary.
        /// </summary>
        private void SaveNestedStates(UltraGridRow row, String key)
        {
            while (row != null)
            {
                string id = row.Cells[ResultAttribute.Id.ToString()].Value.ToString();
                if (!string.IsNullOrEmpty(key))
                {
                    id = key + "_" + id;
                }

                if (row.Expanded)
                {
                    // The stored value is always true; LoadNestedStates only checks whether the
                    // key is present.
                    m_nestedStates[id] = true;
                    UltraGridRow childRow = row.GetChild(ChildRow.First);

                    SaveNestedStates(childRow, id);
                }
                else
                {
                    m_nestedStates.Remove(id);
                }

                row = row.GetSibling(SiblingRow.Next);
            }
        }

        protected void LoadNestedStates()
        {
            UltraGridRow topRow = m_TableGrid.GetRow(ChildRow.First);
            LoadNestedStates(topRow, string.Empty);
        }

        /// <summary>
        /// Mirror of the save walk: a row whose path key is present is expanded and its children
        /// are visited, and any other visited row is collapsed. Path keys match only if the rebuilt
        /// rows carry the same Id values and nesting as when they were saved.
        /// </summary>
        private void LoadNestedStates(UltraGridRow row, String key)
        {
            while (row != null)
            {
                string id = row.Cells[ResultAttribute.Id.ToString()].Value.ToString();
                if (!string.IsNullOrEmpty(key))
                {
                    id = key + "_" + id;
                }

                if (m_nestedStates.ContainsKey(id))
                {
                    row.Expanded = true;
                    UltraGridRow childRow = row.GetChild(ChildRow.First);

                    LoadNestedStates(childRow, id);
                }
                else
                {
                    row.Expanded = false;
                }

                row = row.GetSibling(SiblingRow.Next);
            }
        }

        /// <summary>
        /// Gives rows whose "hilighted" column is set to "TRUE" (by the calling routine)
        /// a highlight background and returns the remembered info of the first such row.
        /// </summary>
        /// <returns></returns>
        protected RememberRow SetBackgroundColorForFlaggedRows()
        {
            try
            {
                // One Appearance instance is shared by every highlighted row.
                Appearance appearance = new Appearance();
                appearance.BackColor = Color.LightBlue;

                RememberRow rememberedRow = null;

                // There should be only one table, but go through all just in case.
                foreach (UltraGridBand band in m_TableGrid.DisplayLayout.Bands)
                {
                    foreach (UltraGridRow row in band.GetRowEnumerator(GridRowType.DataRow))
                    {
                        try
                        {
                            // The cast throws if the row has no such column or its value is not a
                            // bool; the catch then skips the rest of that band's rows.
                            bool highlight = (bool)row.Cells[Formula.HilightedColName].Value;
                            if (highlight)
                            {
                                // Row has been hilighted - change color, and, if this is the first,
                                // remember its data for rebuilding.
                                row.Appearance = appearance;
                                // Only the first highlighted row in enumeration order is
                                // remembered; later ones are only recolored.
                                if (rememberedRow == null)
                                    rememberedRow = SaveRememberRowInfo(row); // won't activate now (paused), but do later
                            }
                        }
                        catch (Exception)
                        {   // not an exception - means it doesn't have formula info.
                            break; // move to next band
                        }
                    }
                }

                return rememberedRow;
            }
            catch (Exception)
            {
                throw;
            }
        }


        #region IUINestedTableDisplay Members

        bool IUINestedTableDisplay.NestHorizontally
        {
            get
            {
                return this.VNestHorizontally;
            }
            set
            {
                this.VNestHorizontally = value;
            }
        }

        /// <summary>
        /// True only when the layout uses the Horizontal band style; setting false switches to
        /// Vertical.
        /// </summary>
        protected virtual bool VNestHorizontally
        {
            get
            {
                // "Nest horizontally" maps to the Horizontal band style, and the vertical
                // style is the alternative.
                return m_TableGrid.DisplayLayout.ViewStyleBand == ViewStyleBand.Horizontal;
            }
            set
            {
                if (value)
                    m_TableGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.Horizontal;
                else
                    m_TableGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
            }
        }

        void IUINestedTableDisplay.ExpandRows(bool allRows)
        {
            this.VExpandRows(allRows);
        }

        /// <summary>
        /// True expands every row recursively; false expands each selected row together with all of
        /// its descendants.
        /// </summary>
        protected virtual void VExpandRows(bool allRows)
        {
            if (allRows)
            {
                m_TableGrid.Rows.ExpandAll(true);
            }
            else
            {
                foreach (UltraGridRow row in m_TableGrid.Selected.Rows)
                    row.ExpandAll();
            }
        }

        void IUINestedTableDisplay.ShowLevel(int level)
        {
            this.VShowLevel(level);
        }

        /// <summary>
        /// Rows in bands whose index is below level are expanded, and the rest are collapsed. For
        /// example, level 1 expands the top-level rows and collapses deeper ones, so top rows and
        /// their direct children show; level 0 collapses everything.
        /// </summary>
        protected virtual void VShowLevel(int level)
        {
            for (int bandIndex = 0; bandIndex < m_TableGrid.DisplayLayout.Bands.Count; ++bandIndex)
            {
                foreach (UltraGridRow row in m_TableGrid.DisplayLayout.Bands[bandIndex].GetRowEnumerator(GridRowType.DataRow))
                {
                    if (bandIndex >= level)
                        row.Expanded = false;
                    else
                        row.Expanded = true;
                }
            }
        }

        void IUINestedTableDisplay.CollapseRows(bool allRows)
        {
            this.VCollapseRows(allRows);
        }

        /// <summary>
        /// With allRows false this makes two passes: it collapses unselected rows band by band,
        /// then re-expands the ancestors of every selected row so the selection stays visible.
        /// </summary>
        protected virtual void VCollapseRows(bool allRows)
        {
            if (allRows)
            {
                m_TableGrid.Rows.CollapseAll(false);
            }
            else
            {
                bool hasSelectedRow = false;

                // collapse everything except selected rows after
                foreach (UltraGridBand group in m_TableGrid.DisplayLayout.Bands)
                {
                    foreach (UltraGridRow row in group.GetRowEnumerator(GridRowType.DataRow))
                    {
                        if (row.Selected)
                        {
                            hasSelectedRow = true;
                        }
                        else
                        {
                            row.Expanded = false;
                        }
                    }

                    // Stops once a band containing a selected row is finished. Rows in deeper
                    // bands keep their expansion state; with a selection in band 0, band 1 rows
                    // are left as they were.
                    if (hasSelectedRow)
                    {
                        break;
                    }
                }

                // expand everything on the path to selected rows after
                foreach (UltraGridRow row in m_TableGrid.Selected.Rows)
                {
                    // Starts at the parent, so the selected row's own expansion is left unchanged.
                    UltraGridRow r = row.ParentRow;
                    while (null != r)
                    {
                        r.Expanded = true;
                        r = r.ParentRow;
                    }
                }
            }
        }

        String[][] IUINestedTableDisplay.VisibleNestedColumns()
        {
            return VVisibleNestedColumns();
        }

        /// <summary>
        /// Returns 2D array of columns which are visable in table starting from parent group
        /// </summary>
        /// <returns></returns>
        protected virtual String[][] VVisibleNestedColumns()
        {
            // The outer array is indexed by band.Index. On any exception the error is traced and
            // null is returned, so callers must handle null.
            try
            {
                String[][] columns = new String[m_TableGrid.DisplayLayout.Bands.Count][];

                foreach (UltraGridBand band in m_TableGrid.DisplayLayout.Bands)
                    columns[band.Index] = this.GetVisibleColumns(band.Index);

                return columns;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(QualUIGeneral.TraceError, Tm.Caught, ex.Message);
                return null;
            }
        }

        SortedTableColumns[][] IUINestedTableDisplay.SortedNestedColumns()
        {
            return this.VSortedNestedColumns();
        }

        /// <summary>
        /// Returns 2D array of columns which are currently sorted with their sorting order.
        /// </summary>
        /// <returns></returns>
        protected virtual SortedTableColumns[][] VSortedNestedColumns()
        {
            try
            {
                // Indexed by band.Index like VVisibleNestedColumns; returns null after tracing if
                // anything throws.
                SortedTableColumns[][] columns = new SortedTableColumns[m_TableGrid.DisplayLayout.Bands.Count][];

                foreach (UltraGridBand band in m_TableGrid.DisplayLayout.Bands)
                    columns[band.Index] = this.GetSortedColumns(band.Index);

                return columns;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(QualUIGeneral.TraceError, Tm.Caught, ex.Message);
                return null;
            }
        }


        void IUINestedTableDisplay.UpdateRows()
        {
            VUpdateRows();
        }

        /// <summary>
        /// Intentionally empty hook for subclasses.
        /// </summary>
        protected virtual void VUpdateRows()
        {
            // Nothing to do in this class.
        }

        #endregion


        /// <summary>
        /// The base resume runs first. The pending row is then activated and force-selected with
        /// events disabled, and events are re-enabled in the finally block even if activation
        /// throws.
        /// </summary>
        protected override void VResume()
        {
            try
            {
                base.VResume();

                if (m_pausedRowRemembered != null)
                {
                    try
                    {
                        this.EnableAllEvents(false);
                        // Do deferred activation of saved row data within
                        // context that suppresses unwanted events.
                        ActivateRememberedRow(m_pausedRowRemembered, true);
                        m_pausedRowRemembered = null;
                    }
                    finally
                    {
                        this.EnableAllEvents(true);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }


        protected override void VReset()
        {
            try
            {
                base.VReset();

                // After the base reset, the text shown for an empty table comes from
                // QualTableStrings.NoData.
                this.NoDataLabel = BaseUtilities.GetEnumString(QualTableStrings.NoData, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(QualUIGeneral.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(QualUIGeneral.TraceInfo, Tm.Finish);
            }
        }

        protected override void VUnsortAllColumns(int level)
        {
            // m_DefaultSortColumnKeys supplies the default sort order; it starts empty.
            UnsortAllColumns_Utility(level, m_DefaultSortColumnKeys);
        }

        protected List<SortedTableColumns> m_DefaultSortColumnKeys = new List<SortedTableColumns>();
        /// <summary>
        /// Path key to flag; only the presence of a key means the row is expanded.
        /// </summary>
        protected Dictionary<string, bool> m_nestedStates = new Dictionary<String, bool>();

        #region helper class RememberRow
        protected class RememberRow
        {
            private int[] m_rowIds;
            public int[] RowIds { get { return m_rowIds; } set { m_rowIds = value; } }
            /// <summary>
            /// Defaults to true, so an instance whose flag was never set activates its row as
            /// selected.
            /// </summary>
            private bool m_rowHighlighted = true;
            public bool RowHighlighted { get { return m_rowHighlighted; } set { m_rowHighlighted = value; } }
        }
        #endregion


    }
}
