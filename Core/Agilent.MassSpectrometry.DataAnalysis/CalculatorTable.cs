using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Chromatography;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.DataAnalysis.InformationSource;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The table that displays the results of the MC and MFC calculations
    /// </summary>
    /// <remarks>
    /// Other classes include this control inside of TableSplitPane 
    /// for view purposes
    /// </remarks>
    public partial class CalculatorTable : CoreDATable, ICalculatorTable
    {
        //
        // Static members
        //

        // Trace switch
        static protected TraceSwitch ts = new TraceSwitch("CalculatorTable", "Debugging");

        //
        // member variables
        //

        // Results displayed in the table
        private ICalculatorResults m_CalculatorResult;

        #region Events
        /// <summary>
        /// This is kept private and exposed only through the explicit ICalculatorTable event
        /// accessors, so handlers attach through the interface.
        /// </summary>
        private event UIUpdateContextMenuEventHandler m_ShowContextMenuEvent;

        #endregion Events

        //
        // Construction
        //

        /// <summary>
        /// Constructor
        /// </summary>
        public CalculatorTable()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // InitializeComponent must run first, because it creates ultraGrid1, which the
                // base-class grid reference and the mouse handler depend on.
                InitializeComponent();

                m_TableGrid = ultraGrid1;
                m_TableGrid.MouseDown += OnMouseDown;
            }
            catch (System.Exception TheException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, TheException.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Fill the table with the results of the calculation.
        /// </summary>
        void ICalculatorTable.Display(ICalculatorResults results)
        {
            // The interface call goes through the virtual VDisplay so derived tables can change
            // how results are shown.
            VDisplay(results);
        }

        protected virtual void VDisplay(ICalculatorResults results)
        {
            if (results == null)
            {
                // Null results clear the grid instead of binding, and the current layout is kept
                // for the next result set.
                ClearDataFromTable();
                return;
            }
            m_CalculatorResult = results;
            LoadNewDataInTable();
        }

        event UIUpdateContextMenuEventHandler ICalculatorTable.ShowContextMenuEvent
        {
            add
            {
                m_ShowContextMenuEvent += value;
            }
            remove
            {
                m_ShowContextMenuEvent -= value;
            }
        }

        protected void OnShowContextMenuEvent(UIDisplayContextMenuEventArgs e)
        {
            // Handlers run synchronously, before the mouse-down handling returns.
            EventHelper.FireEventSynchronously(m_ShowContextMenuEvent, this, e);
        }

        /// <summary>
        /// Clears the table of all data
        /// </summary>
        protected void ClearDataFromTable()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The layout is saved only while rows are showing, so clearing an already empty
                // grid does not overwrite the last useful layout.
                if (m_TableGrid.Rows.Count > 0)
                {
                    MemoryStream t_Layout = new MemoryStream();

                    m_TableGrid.DisplayLayout.SaveAsXml(t_Layout, PropertyCategories.All);

                    m_LastLayout = t_Layout;
                }

                // The grid is unbound before the results are dropped, so it never stays bound to
                // data that is no longer held.
                m_TableGrid.DataSource = null;
                m_CalculatorResult = null;
            }
            catch (System.Exception TheException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, TheException.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Inserts new results formatted as a data set into the table.
        /// </summary>
        protected void LoadNewDataInTable()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                MemoryStream layoutStream;
                // Save the layout
                if (m_TableGrid.Rows.Count > 0)
                {
                    try
                    {
                        // A new stream is made each time, so m_LastLayout holds exactly one saved
                        // layout and never accumulates several.
                        layoutStream = new MemoryStream();
                        m_TableGrid.DisplayLayout.SaveAsXml(layoutStream, PropertyCategories.All);
                        m_LastLayout = layoutStream;
                    }
                    catch
                    {
                        throw;
                    }
                }

                // Fill new items
                DataSet dataSet = m_CalculatorResult.DataSet;

                // Assign the permenent hidden column names
                AssignDynamicPermenentlyHiddenColumnNames(dataSet);

                //If more then one table then do special things.
                if (dataSet.Tables.Count > 1 && dataSet.Tables[0].Rows.Count == 1)
                {
                    //Removed any relations, this will cause the secound table to be
                    //removed.
                    dataSet.Relations.Clear();

                    //Set the second table as the primary.
                    m_TableGrid.DataSource = dataSet.Tables[1];
                }
                else
                {
                    // With a single table, or a parent table with more than one row, the whole
                    // DataSet is bound, and its relations show up as child bands.
                    m_TableGrid.DataSource = dataSet;
                }

                m_EverHadData = true;

                // The saved layout is reapplied only after the new DataSource is bound, because
                // binding rebuilds the bands and columns it applies to.
                LoadFromXml(m_LastLayout);

                // Captions and tooltips are set after the layout is restored, so they always come
                // from the current attribute definitions.
                this.SetColumnHeaderCaptionAndTooltips();


                // Expand all
                if (m_TableGrid.Rows.Count > 0)
                {
                    // ExpandAll opens only the first top-level row and its descendants. The other
                    // rows keep their expansion state.
                    UltraGridRow row1 = m_TableGrid.GetRow(ChildRow.First);
                    row1.ExpandAll();
                }
            }
            catch (System.Exception TheException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, TheException.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        protected void SetColumnHeaderCaptionAndTooltips()
        {
            try
            {
                // This is null when the results are neither mass nor formula results.
                // AbbreviatedName then throws inside the per-column try, and that column keeps its
                // default caption.
                IResultAttributeDefinitions iar = RetrieveResultAttributeDefintion();

                // This one Appearance object is shared by every column in every band, rather than
                // each column getting its own.
                Infragistics.Win.Appearance aap = new Infragistics.Win.Appearance();
                aap.TextHAlign = HAlign.Right;

                // Clicking a cell selects the whole row. Cell and column selection are turned off
                // in the designer.
                m_TableGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;

                foreach (UltraGridBand band in m_TableGrid.DisplayLayout.Bands)
                {
                    foreach (UltraGridColumn column in band.Columns)
                    {
                        // Each column has its own try so that one failing column does not stop
                        // captions on the rest. Errors here are only traced, never rethrown.
                        try
                        {
                            column.CellAppearance = aap;
                            if (column.DataType == typeof(string))
                            {
                                column.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.Word;
                            }

                            // Enum.IsDefined matches names exactly, so only keys spelled exactly
                            // like a ResultAttribute name get a caption and tooltip, even though
                            // Parse ignores case.
                            if (Enum.IsDefined(typeof(ResultAttribute), column.Key))
                            {
                                ResultAttribute resAtt = (ResultAttribute)Enum.Parse(typeof(ResultAttribute), column.Key, true);
                                column.Header.Caption = iar.AbbreviatedName(resAtt);
                                //Format Tool tip  (Note column key format is like "Formula" should be "Formula: The molecular formula for a molecule or region of a molecule")
                                column.Header.ToolTipText = FormatResultAttributeTooltip(resAtt, iar);
                            }
                        }
                        catch(System.Exception TheException)
                        {
                            Trace.WriteLineIf(ts.TraceError, Tm.Caught, TheException.Message);
                        }
                    }
                }
            }
            catch (System.Exception TheException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, TheException.Message);
            }
        }

        private IResultAttributeDefinitions RetrieveResultAttributeDefintion()
        {
            IResultAttributeDefinitions retVal = null;
            IMassCalculatorResults massCalcResult = m_CalculatorResult as IMassCalculatorResults;
            IFormulaCalculatorResults formCalcResult = m_CalculatorResult as IFormulaCalculatorResults;
            if (massCalcResult != null)
            {
                retVal = massCalcResult.ItemAttributeDefinitions;
            }
            else if (formCalcResult != null)
            {
                retVal = formCalcResult.ItemAttributeDefinitions;
                if (retVal != null)
                {
                    // Formula results describe their displayed columns one level down, so the
                    // tooltip text comes from NextLevel. Mass results use the top level.
                    retVal = retVal.NextLevel;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Formats decription of column tool tip, Note the attribute must be defined.
        /// </summary>
        /// <param name="key">The result attribute.</param>
        /// <param name="attrDefs">Contains attribute description.</param>
        /// <returns>Description</returns>
        protected string FormatResultAttributeTooltip(ResultAttribute key, IResultAttributeDefinitions attrDefs)
        {
            StringBuilder sb = new System.Text.StringBuilder(string.Empty);

            // Column name.
            sb.Append(attrDefs.DisplayName(key, StringCasing.Title));

            // This gives "DisplayName: Description". The attribute must be defined in attrDefs.
            sb.Append(": ");
            sb.Append(attrDefs.Description(key));
            return sb.ToString();
        }

        /// <summary>
        /// Format column tool tip, description not known.
        /// </summary>
        /// <param name="columnName">Column name.</param>
        /// <param name="columnDescription">Column description.</param>
        /// <returns></returns>
        protected string FormatResultAttributeTooltip(string columnName, string columnDescription)
        {
            // This gives "columnName: columnDescription", with nothing between the two but the
            // separator.
            StringBuilder sb = new System.Text.StringBuilder(columnName);
            sb.Append(": ");
            sb.Append(columnDescription);
            return sb.ToString();
        }


        #region Display Context Menu
        /// <summary>
        /// Assigns any column names to the list of permenently hidden of
        /// column names in the grid.
        /// </summary>
        /// <remarks>
        /// The mass calculator uses a dataset with aggregate relations to 
        /// create hierarchal data for the MCResult and the MCItemResult data 
        /// tables. The dataset has a DataRelation that relates the MCResult 
        /// column to the ResultId column in the MCItemResult.
        /// </remarks>
        private void AssignDynamicPermenentlyHiddenColumnNames(DataSet dataSet)
        {
            // If the dynimic permenently hidden column string is empty,
            // setup the values now.
            if (m_PermenentlyHiddenColumnNames.Count == 0 && dataSet != null)
            {
                // Add the Formula middle name.
                m_PermenentlyHiddenColumnNames.Add(Formula.HilightedColName);

                // Add the ResultSequence ResultAttribute id string.
                m_PermenentlyHiddenColumnNames.Add(ResultAttribute.ResultSequence.ToString());

                // The list is filled only while it is empty, so it keeps the names from the first
                // result set for every later one. Both the abbreviated name and the enum name are
                // hidden, because a column key may use either form.
                IFormulaCalculatorResults formSpecCalcResults = m_CalculatorResult as IFormulaCalculatorResults;
                IResultAttributeDefinitions levelTwoAttrs = null;
                if (formSpecCalcResults != null)
                {
                    levelTwoAttrs = formSpecCalcResults.ItemAttributeDefinitions;
                    if (levelTwoAttrs != null)
                    {
                        levelTwoAttrs = levelTwoAttrs.NextLevel;

                        m_PermenentlyHiddenColumnNames.Add(levelTwoAttrs.AbbreviatedName(ResultAttribute.SpeciesCharge));
                        m_PermenentlyHiddenColumnNames.Add(ResultAttribute.SpeciesCharge.ToString());

                        m_PermenentlyHiddenColumnNames.Add(levelTwoAttrs.AbbreviatedName(ResultAttribute.SpeciesMG));
                        m_PermenentlyHiddenColumnNames.Add(ResultAttribute.SpeciesMG.ToString());

                        m_PermenentlyHiddenColumnNames.Add(levelTwoAttrs.AbbreviatedName(ResultAttribute.ProtonationState));
                        m_PermenentlyHiddenColumnNames.Add(ResultAttribute.ProtonationState.ToString());

                        m_PermenentlyHiddenColumnNames.Add(levelTwoAttrs.AbbreviatedName(ResultAttribute.Name));
                        m_PermenentlyHiddenColumnNames.Add(ResultAttribute.Name.ToString());
                    }
                }

                bool firstRelation = true;

                // Add all the relations
                foreach (DataRelation relation in dataSet.Relations)
                {
                    // Relation name
                    if (!m_PermenentlyHiddenColumnNames.Contains(relation.RelationName))
                    {
                        // Contains checks keep relation and key column names from being added
                        // twice when several relations share them.
                        m_PermenentlyHiddenColumnNames.Add(relation.RelationName);
                    }

                    // Parent column names
                    foreach (DataColumn parentColumn in
                                relation.ParentColumns)
                    {
                        if (!m_PermenentlyHiddenColumnNames.Contains(parentColumn.ColumnName))
                        {
                            m_PermenentlyHiddenColumnNames.Add(parentColumn.ColumnName);
                        }

                        if (firstRelation)
                        {
                            firstRelation = false;
                        }
                    }

                    // Child column names
                    foreach (DataColumn childColumn in
                                relation.ChildColumns)
                    {
                        if (!m_PermenentlyHiddenColumnNames.Contains(childColumn.ColumnName))
                        {
                            m_PermenentlyHiddenColumnNames.Add(childColumn.ColumnName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the mouse down event for the 
        /// table this is used to display the table context menu
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Only the right button asks for a context menu. Other buttons leave the normal grid
            // behavior alone.
            if (e.Button == MouseButtons.Right)
            {
                // The permanently hidden names go with the menu request so the menu can leave
                // those columns out. Without definitions, for example with no results loaded, null
                // is passed.
                OnShowContextMenuEvent(BuildTableContextMenuEventArgs(e, m_PermenentlyHiddenColumnNames, null,
                                                                        new int[0], RetrieveResultAttributeDefintion()));
            }
        }

        #endregion

        #region Table Export Data
        /// <summary>
        /// Exports Chromatography Table.
        /// </summary>
        /// <param name="psetReportCommand"></param>
        protected override void VExportTable(IPSetReportCommand psetReportCommand)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                foreach (UltraGridBand band in m_TableGrid.DisplayLayout.Bands)
                {
                    foreach (UltraGridColumn column in band.Columns)
                    {
                        // Set up the column tag, if needed.
                        CoreColumnTag columnTag = column.Tag as CoreColumnTag;
                        // The tag is created once per column and reused, so the invariant name
                        // worked out below is computed only on the first export.
                        if (columnTag == null)
                        {
                            columnTag = new CoreColumnTag();
                            column.Tag = columnTag;
                        }

                        // Get invariant column names, if not already set.
                        if (String.IsNullOrEmpty(columnTag.ColumnName_InvariantCulture))
                        {
                            string keyString = column.Key;
                            if (Enum.IsDefined(typeof(ResultAttribute), keyString))
                            {
                                ResultAttribute resAttr = (ResultAttribute)Enum.Parse(typeof(ResultAttribute), keyString, true);
                                try
                                {
                                    // Names are tried in this order: long and abbreviated title
                                    // name, then the enum long name, then the key through
                                    // GetEnumString, then the raw key. The empty catches let a
                                    // failed step fall through to the next one.
                                    columnTag.ColumnName_InvariantCulture =
                                        BaseUtilities.GetEnumString(resAttr, DataValueType.Long, StringType.LongAndAbbreviatedName, StringCasing.Title, false);
                                }
                                catch
                                {
                                }

                                // If sting is still empty, use ResultAttribute GetEnumString
                                // to get the long name.
                                if (String.IsNullOrEmpty(columnTag.ColumnName_InvariantCulture))
                                {
                                    try
                                    {
                                        columnTag.ColumnName_InvariantCulture =
                                            BaseUtilities.GetEnumString(resAttr, false);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                            // If column name is still empty, fall back to the key.
                            if (String.IsNullOrEmpty(columnTag.ColumnName_InvariantCulture))
                            {
                                // Try GetEnumString with the string.
                                try
                                {
                                    columnTag.ColumnName_InvariantCulture =
                                        BaseUtilities.GetEnumString(keyString, false);
                                }
                                catch
                                {
                                }
                                if (String.IsNullOrEmpty(columnTag.ColumnName_InvariantCulture))
                                {
                                    // No joy.  Just use the key.
                                    try
                                    {
                                        // This is the last fallback, so every column reaches the
                                        // base export with a non-empty invariant name.
                                        columnTag.ColumnName_InvariantCulture = keyString.ToString();
                                    }
                                    catch
                                    {
                                    }
                                }
                            }


                        }
                    }
                }

                // The base export runs only after every column has its tag and invariant name
                // filled in.
                base.VExportTable(psetReportCommand);
            }
            catch (System.Exception)
            {
                // Rethrow
                throw;
            }
        }
        #endregion Table Export Data

    }
}
