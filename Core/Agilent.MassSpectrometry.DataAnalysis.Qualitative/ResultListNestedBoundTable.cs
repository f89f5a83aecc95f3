/*
 * Extends the nested grid with a result list held beside the bound DataSet, plus a
 * formula-selection event. ClearDataFromTable drops m_resultList along with the base data, and
 * VHasData reports data if either is present. AssignDynamicPermenentlyHiddenColumnNames hides the
 * highlight flag column, relation names and relation key columns, and it records the first parent
 * key column as m_TopLevel_IdKey. FireChangeSelectedFormulaEvent raises the event synchronously.
 * HighlightedMassData returns the Id values of selected top-level rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class ResultListNestedBoundTable : NestedBoundTable, IUIFormulaResultsDisplay
    {
        /// <summary>
        /// Result list bound alongside the base table; set to null by ClearDataFromTable.
        /// </summary>
        protected IResult m_resultList;

        protected event UIFormulaSelectedChangedEventHandler m_ChangeSelectedFormulaEvent;

        protected override void ClearDataFromTable()
        {
            try
            {
                Trace.WriteLineIf(QualUIGeneral.TraceInfo, Tm.Start);

                base.ClearDataFromTable();

                m_resultList = null;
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

        /// <summary>
        /// True when either the base table or m_resultList holds data; any exception is traced and
        /// treated as no data.
        /// </summary>
        protected override bool VHasData()
        {
            try
            {
                Trace.WriteLineIf(QualUIGeneral.TraceInfo, Tm.Start);

                if (base.VHasData() || m_resultList != null)
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(QualUIGeneral.TraceError, Tm.Caught, ex.Message);
                return false;
            }
            finally
            {
                Trace.WriteLineIf(QualUIGeneral.TraceInfo, Tm.Finish);
            }
        }

        protected override string VDetermineLayoutUsageKey()
        {
            // The spectrum key is the default, so a null data item or a non-compound item both use
            // "SpectrumMS".
            string usageKey = m_UsageKeySpectrumMS;
            if (m_DataItem != null &&
                m_DataItem.ItemType == ItemType.Compound)
            {
                usageKey = m_UsageKeyCompoundMS;
            }

            return usageKey;
        }

        protected static string m_UsageKeyCompoundMS = "CompoundMS";
        protected static string m_UsageKeySpectrumMS = "SpectrumMS";

        protected void SetColumnHeaderCaptionAndTooltips(IResultAttributeDefinitions attributeDefinitions, bool skipFirstLevelOfAttributeDefinitions)
        {
            try
            {
                // Skipping the first level moves to NextLevel before captions are applied; with
                // null definitions nothing is skipped and null is passed on.
                if (skipFirstLevelOfAttributeDefinitions &&
                    attributeDefinitions != null)
                {
                    attributeDefinitions = attributeDefinitions.NextLevel;
                }
                SetColumn_HeaderCaptionAndTooltips_AttributeDefinitions(attributeDefinitions);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(QualUIGeneral.TraceError, Tm.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Adds each name at most once, so repeated calls don't create duplicates. A null DataSet
        /// changes nothing.
        /// </summary>
        internal virtual void AssignDynamicPermenentlyHiddenColumnNames(DataSet dataSet)
        {
            try
            {
                if (dataSet == null)
                    return;

                Boolean firstKey = true;

                // Make sure RowHiliteColumn is added.
                if (!m_PermenentlyHiddenColumnNames.Contains(Formula.HilightedColName))
                    m_PermenentlyHiddenColumnNames.Add(Formula.HilightedColName);

                // Dynamic hiding of table relations and relational columns.
                // Search for column names in the data which match Id, Parent_Key or
                // other column names used for database relationships, with the goal
                // of preventing those column names from being displayed in UI grid.
                foreach (DataRelation relation in dataSet.Relations)
                {
                    if (!m_PermenentlyHiddenColumnNames.Contains(relation.RelationName))
                        m_PermenentlyHiddenColumnNames.Add(relation.RelationName);

                    // Remember the first key in the first relation defined for display.
                    // Here we set it as the initial sorting key.
                    foreach (DataColumn column in relation.ParentColumns)
                    {
                        if (!m_PermenentlyHiddenColumnNames.Contains(column.ColumnName))
                            m_PermenentlyHiddenColumnNames.Add(column.ColumnName);

                        // Only the first parent column of the first relation becomes
                        // m_TopLevel_IdKey. A DataSet with no relations leaves the previous value
                        // in place.
                        if (firstKey)
                        {
                            m_TopLevel_IdKey = column.ColumnName; // is used in Sort() (as it knows Id column here)
                            firstKey = false;
                        }
                    }

                    foreach (DataColumn column in relation.ChildColumns)
                    {
                        if (!m_PermenentlyHiddenColumnNames.Contains(column.ColumnName))
                            m_PermenentlyHiddenColumnNames.Add(column.ColumnName);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected string m_TopLevel_IdKey = string.Empty;



        #region IUIFormulaResultsDisplay Members

        event UIFormulaSelectedChangedEventHandler IUIFormulaResultsDisplay.ChangeSelectedFormulaEvent
        {
            add
            {
                m_ChangeSelectedFormulaEvent += value;
            }
            remove
            {
                m_ChangeSelectedFormulaEvent -= value;
            }
        }

        protected void FireChangeSelectedFormulaEvent(UIFormulaSelectedChangedEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(QualUIGeneral.TraceInfo, Tm.Start);

                // Handlers run on the calling thread before this returns; an exception from them
                // is traced and rethrown.
                EventHelper.FireEventSynchronously(m_ChangeSelectedFormulaEvent, this, e);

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

        /// <summary>
        /// Walks the sibling chain from the grid's first row, so only top-level rows are checked
        /// and selected child rows are not reached. Ids are returned in row order.
        /// </summary>
        int[] IUIFormulaResultsDisplay.HighlightedMassData
        {
            get
            {
                List<int> IdList = new List<int>();
                for (UltraGridRow row = m_TableGrid.GetRow(ChildRow.First); row != null; row = row.GetSibling(SiblingRow.Next, false))
                {
                    if (row.Selected == true)
                        IdList.Add((int)row.Cells[ResultAttribute.Id.ToString()].Value);
                }

                return IdList.ToArray();
            }
        }


        #endregion
    }
}
