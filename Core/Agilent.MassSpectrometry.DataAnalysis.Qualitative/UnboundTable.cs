/*
 * Shows compound result items as rows of a DataSet-bound UltraGrid and turns the user's grid
 * selections into highlight and mark events. VAddItem and VUpdateItem build the DataSet on first
 * use from one item's attribute definitions, fill a DataRow from the item's attributes, then find
 * the bound grid row by Item ID, store the item in its Tag and apply highlight, gray or hidden
 * state and purity and target-flag cell colours. VPause and VResume bracket a batch: painting is
 * held by BeginUpdate, and header captions, row activation and column autosizing are deferred to
 * VResume.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Summary description for UnboundTable.
    /// </summary>
    public class UnboundTable : Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable
    {
        /// <summary>
        /// Every Trace.WriteLineIf in this class tests this switch's TraceInfo or TraceError level,
        /// so how much start, finish and caught-exception logging appears depends on the level
        /// configured for the "UnboundTable" switch.
        /// </summary>
        protected System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("UnboundTable", "Debugging");

        #region protected fields
        /// <summary>
        /// Field/variable identifying table name
        /// </summary>
        protected static string QUALTABLE_ITEMID = QualTableStrings.ItemID.ToString();
        /// <summary>
        /// These keys are enum member names from ToString, not localized text. They serve as both
        /// the DataTable column names and the grid column keys, while the visible header captions
        /// are set separately from localized strings in AddIdColumnsToTable.
        /// </summary>
        protected static string QUALTABLE_SHOWHIDE = QualTableStrings.ShowHide.ToString();// "Show/Hide";
        protected static string QUALTABLE_FILEID = QualTableStrings.FileID.ToString(); //"File ID";

        /// <summary>
        /// A null value means no table has been built yet. VAddItem and VUpdateItem call
        /// CreateTable when it is null, and ResetTable sets it back to null after unbinding the
        /// grid.
        /// </summary>
        protected System.Data.DataSet m_DataSet;
        /// <summary>
        /// This is the name of the only DataTable that CreateDataSet adds to m_DataSet. Every
        /// lookup of the compound table, in adds, updates, deletes and highlight changes, goes
        /// through this name.
        /// </summary>
        protected string m_TableName_Compound = "Table-Compound";

        /// <summary>
        /// This holds the attribute definitions whose columns were most recently added. A non-null
        /// value means header captions and tooltips still have to be reapplied.
        /// Call_SetColumnHeaderCaptionAndTooltips does that once and then clears the field.
        /// </summary>
        protected Agilent.MassSpectrometry.DataAnalysis.IResultAttributeDefinitions m_TableLayoutChanged = null;
        protected Dictionary<IDataItem, bool> m_updatedDataItems = new Dictionary<IDataItem, bool>();
        /// <summary>
        /// This maps Item IDs to a selected flag. When it has entries, Grid_BeforeSelectChange
        /// reports the full on/off state of every key on each row selection, and it rebuilds the
        /// map from the grid rows whenever the two counts differ.
        /// </summary>
        protected Dictionary<int, bool> m_cmpdTableDataItems = new Dictionary<int, bool>();
        /// <summary>
        /// When this is true, every data row is visible. When it is false, rows of items that are
        /// not exhibited are hidden. The value is changed through VShowHiddenItems, which
        /// re-evaluates all rows.
        /// </summary>
        protected bool m_ShowHiddenItems;
        /// <summary>
        /// While paused, this remembers the first row that became highlighted through a change made
        /// elsewhere. VResume activates that row once and clears the field, and VPause also clears
        /// it when a new batch starts.
        /// </summary>
        protected UltraGridRow m_pausedFirstRowActivated = null;

        // Tracking of gridhighlightUpdated - used because the setting of selected row in the grid (all other code
        // blocks) cause grid rows to be deselected - changing of selected cell in the grid doesn't affect other grid rows.
        protected bool m_gridHighlightUpdated = false;
        /// <summary>
        /// VAddItem sets this flag after each successful add. VResume reads it to decide whether
        /// columns are autosized, then clears it, so the resize runs once per batch and only when
        /// rows were added.
        /// </summary>
        protected bool m_itemAdded = false;

        /// <summary>
        /// This maps each supported attribute to its DataColumn. AddAllColumnsToTable recreates the
        /// map for every new table. A null value stands for an attribute that is suitable for
        /// display but has no column yet. FillInDataRowFrom_IResultAttributes creates that column
        /// the first time an item has a value for it.
        /// </summary>
        protected Dictionary<ResultAttribute, DataColumn> m_columns;
        protected List<ResultAttribute> m_supportedAttributes;

        #endregion

        #region constructor
        /// <summary>
        /// InitializeComponent must run first because it creates m_GridCompound. The grid events
        /// are hooked through m_TableGrid, so they can only be attached after m_TableGrid has been
        /// pointed at that grid a few lines below.
        /// </summary>
        public UnboundTable()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                InitializeComponent();

                m_NoDataLabel.Text = BaseUtilities.GetEnumString(QualTableStrings.NoData, true);

                // The base-class grid reference is aliased to the grid created by the designer,
                // and the row-dictionary flag is set for the base class. ResetTable and
                // VDeleteItem keep m_GridRowDictionary in step when rows go away.
                m_TableGrid = m_GridCompound;
                m_MaintainGridRowDictionary = true;

                InitializeAppearances();

                // Set call back function for grid resizes:
                this.m_TableGrid.AfterColPosChanged += new AfterColPosChangedEventHandler(Grid_AfterResize);
                this.m_TableGrid.AfterColRegionSize += new ColScrollRegionEventHandler(Grid_AfterResize);
                this.m_TableGrid.AfterRowRegionSize += new RowScrollRegionEventHandler(Grid_AfterResize);
                this.m_TableGrid.AfterRowResize += new RowEventHandler(Grid_AfterResize);

                this.m_TableGrid.AfterSortChange += new BandEventHandler(Grid_AfterSortChange);

                // These two handlers are where clicks become highlight and mark events. Both can
                // cancel the grid's own change, so the grid's selection and activation reflect
                // what was reported rather than what the user clicked directly.
                this.m_TableGrid.BeforeCellActivate += new CancelableCellEventHandler(Grid_BeforeCellActivate);
                this.m_TableGrid.BeforeSelectChange += new BeforeSelectChangeEventHandler(Grid_BeforeSelectChange);

                this.m_TableGrid.KeyDown += new KeyEventHandler(OnKeyDown);
                this.m_TableGrid.MouseDown += new MouseEventHandler(Grid_MouseDown);

                // The Item ID, File ID and sample purity result columns are registered as
                // permanently hidden. The purity result is added under its plain enum string and
                // under the combined key of each translator, because the same attribute can appear
                // under a different column key for each translator.
                this.m_PermenentlyHiddenColumnNames.Add(QUALTABLE_ITEMID);
                this.m_PermenentlyHiddenColumnNames.Add(QUALTABLE_FILEID);
                this.m_PermenentlyHiddenColumnNames.Add(BaseUtilities.GetEnumString(ResultAttribute.SamplePurityResult, true));

                this.m_PermenentlyHiddenColumnNames.Add(m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.SamplePurityResult));
                this.m_PermenentlyHiddenColumnNames.Add(m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.SamplePurityResult));
                this.m_PermenentlyHiddenColumnNames.Add(m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.SamplePurityResult));

                // The row selectors take the same style as the column headers, so both use the
                // WindowsXPCommand look.
                this.m_TableGrid.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;
                this.m_TableGrid.DisplayLayout.Override.RowSelectorStyle = this.m_TableGrid.DisplayLayout.Override.HeaderStyle;

                // Initialize the table's search strings:
                this.InitializeUrlDictionary();
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// This overload passes m_KeyTranslator_None, so the column keys it works on are the plain
        /// combined keys with no translator-specific form.
        /// </summary>
        protected void SetColumnHeaderCaptionAndTooltips(IResultAttributeDefinitions attributeDefinitions, int level)
        {
            this.SetColumnHeaderCaptionAndTooltips(attributeDefinitions, level, m_KeyTranslator_None);
        }

        protected void SetColumnHeaderCaptionAndTooltips(IResultAttributeDefinitions attributeDefinitions, int level, 
                                                         Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable.ColKeyTranslator colTagTranslator)
        {
            try
            {
                // Exceptions from either pass are traced and not rethrown. If the
                // attribute-definitions pass throws, the QualTableStrings pass is skipped for that
                // call, and callers see no error.
                this.SetColumn_HeaderCaptionAndTooltips_AttributeDefinitions(attributeDefinitions, level, colTagTranslator); // Order matters, pay attention
                this.SetColumn_HeaderCaptionAndTooltips_QualTableStrings(colTagTranslator);                                  // Order matters, pay attention
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                 // Eat trapped exceptions
            }
        }

        protected virtual void CreateTable(Agilent.MassSpectrometry.DataAnalysis.IDataItem dataItem)
        {
            // This overload builds the table with m_KeyTranslator_None. VAddItem and VUpdateItem
            // use it when m_DataSet is still null.
            this.CreateTable(dataItem, m_KeyTranslator_None);
        }

        /// <summary>
        /// The order of steps matters here. The DataSet with its ID columns is created and bound to
        /// the grid before any headers or attribute columns are touched. AddIdColumnsToTable and
        /// the column setup both look up grid columns by key, and those grid columns exist only
        /// once the bound table has them.
        /// </summary>
        protected virtual void CreateTable(Agilent.MassSpectrometry.DataAnalysis.IDataItem dataItem,
                                           Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable.ColKeyTranslator colTagTranslator)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Create the basic ID columns for the dependent grid:
                this.CreateDataSet();
                m_TableGrid.DataSource = m_DataSet;
                m_NoDataLabel.Visible = false;
                this.AddIdColumnsToTable();

                // Create the table of compounds:
                IResultAttributeDefinitions attributeDefinitions = dataItem.DataObj as IResultAttributeDefinitions;
                // The column set comes from the definitions of the item that triggered table
                // creation. If its DataObj is not an IResultAttributeDefinitions, the 'as' cast
                // yields null, AddAllColumnsToTable throws, and the exception is traced and
                // rethrown.
                this.AddAllColumnsToTable(m_DataSet.Tables[m_TableName_Compound], attributeDefinitions, colTagTranslator);


                // Set some generic grid options:
                this.m_TableGrid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;

                // Set filter UI type to show filter icons in the grid column headers
                this.m_TableGrid.DisplayLayout.Override.FilterUIType = FilterUIType.HeaderIcons;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The new DataTable is keyed on Item ID through AddIDColumnsToDataset. Setting Locale to
        /// the current UI culture makes the DataSet's string comparisons follow that culture.
        /// </summary>
        protected virtual void CreateDataSet()
        {
            // Create the dataset:
            m_DataSet = new System.Data.DataSet();
            m_DataSet.Tables.Add(m_TableName_Compound);
            m_DataSet.Locale = CultureInfo.CurrentUICulture;

            this.AddIDColumnsToDataset(m_DataSet.Tables[m_TableName_Compound]);
        }

        /// <summary>
        /// The grid layout is saved as XML into m_LastLayout only while data is shown, so resetting
        /// an empty table keeps the last layout that was captured with real data. m_columns and
        /// m_supportedAttributes are left as they are; CreateTable rebuilds m_columns for the next
        /// table.
        /// </summary>
        protected virtual void ResetTable()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (this.VHasData())
                {
                    MemoryStream thisLayout = new MemoryStream();
                    this.m_TableGrid.DisplayLayout.SaveAsXml(thisLayout, PropertyCategories.All);
                    this.m_LastLayout = thisLayout;
                }

                m_TableGrid.DataSource = null;
                this.m_DataSet = null;
                m_NoDataLabel.Visible = true;

                // Cached grid rows belong to the unbound data source, so they are dropped together
                // with the DataSet.
                m_GridRowDictionary.Clear();
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Each ID column found in band 0 gets a localized caption and tooltip, a QualColumnTag
        /// with the none translator, and its non-localized name recorded through CoreColumnTag. A
        /// column that is not present is skipped.
        /// </summary>
        protected void AddIdColumnsToTable()
        {
            // Get the Item ID and File ID grid columns to change their header values:

            QualTable.QualColumnTag colTag;

            UltraGridColumn column = m_TableGrid.DisplayLayout.Bands[0].Columns[UnboundTable.QUALTABLE_ITEMID];
            if (column != null)
            {
                column.Header.Caption = BaseUtilities.GetEnumString(QualTableStrings.ItemID, true); //"Item ID";
                column.Header.ToolTipText = BaseUtilities.GetEnumString(QualTableStrings.ItemID, true); //"Item ID";
                column.SortIndicator = SortIndicator.Ascending;

                colTag = new QualTable.QualColumnTag();
                colTag.ColKeyTranslator = this.m_KeyTranslator_None;
                column.Tag = colTag;

                CoreColumnTag coreColumnTag = colTag;
                // GetEnumString with false gives the invariant-culture form of the name, while the
                // caption above uses the localized form.
                coreColumnTag.ColumnName_InvariantCulture = BaseUtilities.GetEnumString(QualTableStrings.ItemID, false); //"Item ID";

                // Item ID becomes the recorded primary sort, ascending, matching the sort
                // indicator set above. VAddItem relies on this sort when it calls
                // RefreshSortPosition on each new row.
                m_PrimarySortColumn.columnName = column.Key;
                m_PrimarySortColumn.ascending = true;
            }

            // The Show/Hide column exists only when VShowCheckMarkStatusColumn is true. This is
            // the same condition AddIDColumnsToDataset uses to create it.
            if (this.VShowCheckMarkStatusColumn)
            {
                column = m_TableGrid.DisplayLayout.Bands[0].Columns[UnboundTable.QUALTABLE_SHOWHIDE];
                if (column != null)
                {
                    column.Header.Caption = BaseUtilities.GetEnumString(QualTableStrings.ShowHide, true); //"Show/Hide";
                    column.Header.ToolTipText = BaseUtilities.GetEnumString(QualTableStrings.ShowHide, true); //"Show/Hide";

                    colTag = new QualTable.QualColumnTag();
                    colTag.ColKeyTranslator = this.m_KeyTranslator_None;
                    column.Tag = colTag;

                    CoreColumnTag coreColumnTag = colTag;
                    coreColumnTag.ColumnName_InvariantCulture = BaseUtilities.GetEnumString(QualTableStrings.ShowHide, false); //"Show/Hide";
                }
            }

            column = m_TableGrid.DisplayLayout.Bands[0].Columns[UnboundTable.QUALTABLE_FILEID];
            if (column != null)
            {
                column.Header.Caption = BaseUtilities.GetEnumString(QualTableStrings.FileID, true); //"File ID";
                column.Header.ToolTipText = BaseUtilities.GetEnumString(QualTableStrings.FileID, true); //"File ID";

                colTag = new QualTable.QualColumnTag();
                colTag.ColKeyTranslator = this.m_KeyTranslator_None;
                column.Tag = colTag;

                CoreColumnTag coreColumnTag = colTag;
                coreColumnTag.ColumnName_InvariantCulture = BaseUtilities.GetEnumString(QualTableStrings.FileID, false); //"File ID";
            }
        }

        /// <summary>
        /// Columns are added in this order: Item ID as Int32, Show/Hide as Boolean when the
        /// check-mark column is shown, then File ID as Int32.
        /// </summary>
        private void AddIDColumnsToDataset(System.Data.DataTable dataTable)
        {
            // Add the ID columns to the table:
            System.Data.DataColumn column = new System.Data.DataColumn(QUALTABLE_ITEMID, typeof(System.Int32));
            dataTable.Columns.Add(column);

            // Add the primary key constraints to the table:
            dataTable.PrimaryKey = new DataColumn[] { column };

            if (this.VShowCheckMarkStatusColumn)
            {
                column = new System.Data.DataColumn(QUALTABLE_SHOWHIDE, typeof(System.Boolean));
                dataTable.Columns.Add(column);
            }

            column = new System.Data.DataColumn(QUALTABLE_FILEID, typeof(System.Int32));
            dataTable.Columns.Add(column);
        }

        protected virtual System.Data.DataColumn AddNewColumnToTable(System.Data.DataTable dataTable, IResultAttributeDefinitions attributeDefintions,
                                                                     ResultAttribute attribute)
        {
            // This overload uses m_KeyTranslator_None, so the new column's key is the plain
            // combined key for the attribute.
            return this.AddNewColumnToTable(dataTable, attributeDefintions, attribute, m_KeyTranslator_None);
        }

        /// <summary>
        /// The column type follows attributeDefintions.Type: Double, Single, Int32 and Int64 keep
        /// their types, and any other type, for example bool, becomes a String column. The caller
        /// must make sure the key is not already in the table, because adding a duplicate column
        /// name throws DuplicateNameException.
        /// </summary>
        protected virtual System.Data.DataColumn AddNewColumnToTable(System.Data.DataTable dataTable, IResultAttributeDefinitions attributeDefintions,
                                                                     ResultAttribute attribute, Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable.ColKeyTranslator colTagTranslator)
        {
            System.Data.DataColumn newColumn;
            QualTable.QualColumnTag newColumnTag = new QualTable.QualColumnTag();
            newColumnTag.ColKeyTranslator = colTagTranslator;

            // The combined key depends on the translator, so the same attribute can have a
            // different column name under each translator.
            string combinedColKey = colTagTranslator.CombinedColKey(attribute);
            if (typeof(System.Double) == attributeDefintions.Type(attribute))
            {
                newColumn = new System.Data.DataColumn(combinedColKey, typeof(System.Double));
            }
            else
                if (typeof(System.Single) == attributeDefintions.Type(attribute))
                {
                    newColumn = new System.Data.DataColumn(combinedColKey, typeof(System.Single));
                }
                else
                    if (typeof(System.Int32) == attributeDefintions.Type(attribute))
                    {
                        newColumn = new System.Data.DataColumn(combinedColKey, typeof(System.Int32));
                    }
                    else
                        if (typeof(System.Int64) == attributeDefintions.Type(attribute))
                        {
                            newColumn = new System.Data.DataColumn(combinedColKey, typeof(System.Int64));
                        }
                        else
                        {
                            newColumn = new System.Data.DataColumn(combinedColKey, typeof(System.String));
                        }

            dataTable.Columns.Add(newColumn);

            // Any existing entry is overwritten, which replaces a null placeholder from
            // AddAllColumnsToTable with the real column.
            if (!m_columns.ContainsKey(attribute))
            {
                m_columns.Add(attribute, newColumn);
            }
            else
            {
                m_columns[attribute] = newColumn;
            }

            // Get the grid columns and set the header string and additional info:
            UltraGridColumn gridColumn = m_TableGrid.DisplayLayout.Bands[0].Columns[combinedColKey];
            // The grid column can be found right after Add because the grid is bound to m_DataSet
            // and picks up the new DataColumn.
            gridColumn.Tag = newColumnTag;
            newColumnTag.Category = attributeDefintions.Category(attribute);

            if (ResultAttribute.SequenceLocation == attribute)
            {
                // SequenceLocation cells are sorted with SequenceLocationColumnComparer rather
                // than by the grid's default comparison of their values.
                gridColumn.SortComparer = new SequenceLocationColumnComparer();
            }

            // Marking the layout as changed defers the header captions and tooltips until
            // Call_SetColumnHeaderCaptionAndTooltips runs, from VResume or the VTableLayout
            // setter. ReapplyAutoFit then runs for each column added this way.
            m_TableLayoutChanged = attributeDefintions;
            this.ReapplyAutoFit();

            return newColumn;
        }
    
        protected virtual void AddAllColumnsToTable(System.Data.DataTable dataTable, IResultAttributeDefinitions attributeDefinitions)
        {
            // This overload uses m_KeyTranslator_None.
            this.AddAllColumnsToTable(dataTable, attributeDefinitions, m_KeyTranslator_None);
        }
        
        protected virtual void AddAllColumnsToTable(System.Data.DataTable dataTable, IResultAttributeDefinitions attributeDefinitions,
                                                    Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable.ColKeyTranslator colTagTranslator)
        {
            // This overload configures the columns on m_TableGrid.
            this.AddAllColumnsToTable(dataTable, attributeDefinitions, colTagTranslator, m_TableGrid);
        }

        /// <summary>
        /// Only attributes that are not suitable for the table get a column right away, with a tag,
        /// a category and a comparer. Suitable attributes only get an m_columns entry, which is the
        /// existing column if there is one and otherwise a null placeholder. For example, a
        /// suitable attribute that no item ever has a value for never gets a column.
        /// </summary>
        protected virtual void AddAllColumnsToTable(System.Data.DataTable dataTable, IResultAttributeDefinitions attributeDefinitions,
                                                    Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable.ColKeyTranslator colTagTranslator, UltraGrid tableGrid)
        {
            // A fresh map drops any DataColumn references left from a previous DataSet.
            m_columns = new Dictionary<ResultAttribute, DataColumn>();
            // Add attributes from supported attributes list:
            foreach (ResultAttribute attribute in attributeDefinitions.SupportedAttributes)
            {
                // if attribute not suitable for table,
                // add it to the data source table, but don't
                // display in table (cleaner display)
                if (!attributeDefinitions.SuitableForTable(attribute))
                {
                    QualTable.QualColumnTag newColumnTag = new QualTable.QualColumnTag();
                    newColumnTag.ColKeyTranslator = colTagTranslator;
                    System.Data.DataColumn newColumn;

                    string combinedColKey = colTagTranslator.CombinedColKey(attribute);
                    if (typeof(System.Double) == attributeDefinitions.Type(attribute))
                    {
                        newColumn = new System.Data.DataColumn(combinedColKey, typeof(System.Double));
                    }
                    else
                        if (typeof(System.Single) == attributeDefinitions.Type(attribute))
                        {
                            newColumn = new System.Data.DataColumn(combinedColKey, typeof(System.Single));
                        }
                        else
                            if (typeof(System.Int32) == attributeDefinitions.Type(attribute))
                            {
                                newColumn = new System.Data.DataColumn(combinedColKey, typeof(System.Int32));
                            }
                            else
                                if (typeof(System.Int64) == attributeDefinitions.Type(attribute))
                                {
                                    newColumn = new System.Data.DataColumn(combinedColKey, typeof(System.Int64));
                                }
                                else
                                {
                                    newColumn = new System.Data.DataColumn(combinedColKey, typeof(System.String));
                                }

                    // The Contains check stops a second Add of a column that is already in the
                    // table, which would throw DuplicateNameException.
                    if (!dataTable.Columns.Contains(combinedColKey))
                    {
                        dataTable.Columns.Add(newColumn);
                    }

                    if (!m_columns.ContainsKey(attribute))
                    {
                        m_columns.Add(attribute, newColumn);
                    }

                    // Get the grid columns and set the header string and additional info:
                    UltraGridColumn gridColumn = tableGrid.DisplayLayout.Bands[0].Columns[combinedColKey];
                    gridColumn.Tag = newColumnTag;
                    newColumnTag.Category = attributeDefinitions.Category(attribute);

                    if (ResultAttribute.SequenceLocation == attribute)
                    {
                        gridColumn.SortComparer = new SequenceLocationColumnComparer();
                    }

                    // Unlike AddNewColumnToTable, no ReapplyAutoFit runs here for each column;
                    // only the captions are marked as pending.
                    m_TableLayoutChanged = attributeDefinitions;
                }
                else if (!m_columns.ContainsKey(attribute))
                {
                    string combinedColKey = colTagTranslator.CombinedColKey(attribute);
                    DataColumn newColumn = null;

                    if (dataTable.Columns.Contains(combinedColKey))
                    {
                        newColumn = dataTable.Columns[combinedColKey];
                    }
                    // A null value here is the placeholder that
                    // FillInDataRowFrom_IResultAttributes later swaps for a real column.
                    m_columns.Add(attribute, newColumn);
                }
            }
        }

        protected virtual void FillInDataRowFrom_DataItem(System.Data.DataTable dataTable, System.Data.DataRow row, IDataItem dataItem)
        {
            // This overload fills the row with m_KeyTranslator_None.
            this.FillInDataRowFrom_DataItem(dataTable, row, dataItem, m_KeyTranslator_None);
        }

        /// <summary>
        /// The three ID cells are written first, then every attribute. Show/Hide is true only for
        /// MarkedForExport. File ID takes DataSourceID, and the print and export filters below
        /// compare against that value. Exceptions from the attribute step are traced and rethrown.
        /// </summary>
        protected virtual void FillInDataRowFrom_DataItem(System.Data.DataTable dataTable, System.Data.DataRow row, 
                                                          IDataItem dataItem, Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable.ColKeyTranslator colTagTranslator)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                row[QUALTABLE_ITEMID] = dataItem.ItemID;
                if (this.VShowCheckMarkStatusColumn)
                {
                    row[QUALTABLE_SHOWHIDE] = (dataItem.DisplayPreferences.CheckMarkStatus == CheckMarkStatus.MarkedForExport);
                }
                row[QUALTABLE_FILEID] = dataItem.DataSourceID;

                FillInDataRowFrom_IResultAttributes(dataTable, row, dataItem.DataObj as IResultAttributes, colTagTranslator);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The same object has to serve as both IResultAttributes and IResultAttributeDefinitions.
        /// For each attribute there are three cases. If it is suitable and has a value, the value
        /// is written. Otherwise, if it has an m_columns entry, the cell is set to DBNull.
        /// Otherwise the cell is set to DBNull by key. An unsuitable attribute always falls into
        /// one of the DBNull cases, so its cells are never filled by this method.
        /// </summary>
        protected void FillInDataRowFrom_IResultAttributes(System.Data.DataTable dataTable, System.Data.DataRow row,
                                                           IResultAttributes resultAttributes, 
                                                           Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable.ColKeyTranslator colTagTranslator)
        {
            // Fill in the rest of the table:
            IResultAttributeDefinitions attributeDefinitions = resultAttributes as IResultAttributeDefinitions;

            // Each item's own supported-attribute list is walked. The list from the first item
            // filled is still kept in m_supportedAttributes, and ResetTable does not clear it.
            if (m_supportedAttributes == null)
            {
                m_supportedAttributes = attributeDefinitions.SupportedAttributes;
            }

            foreach (ResultAttribute attribute in attributeDefinitions.SupportedAttributes)
            {
                // Each attribute has its own try block, so one failing attribute is skipped and
                // the loop continues. The exception is discarded without tracing, and that cell
                // keeps whatever value it had before.
                try
                {
                    bool suitable = attributeDefinitions.SuitableForTable(attribute);
                    bool attributeExists = resultAttributes.HasValue(attribute);

                    if (suitable && attributeExists)
                    {
                        DataColumn dataColumn = null;
                        // A missing entry or a null placeholder leads to a lookup by key. If the
                        // column is absent, AddNewColumnToTable creates it, records it in
                        // m_columns and marks the layout as changed. If it is present, the
                        // existing column is reused and recorded.
                        if (m_columns.ContainsKey(attribute))
                        {
                            dataColumn = m_columns[attribute];
                        }

                        if (dataColumn == null)
                        {
                            string combinedColKey = colTagTranslator.CombinedColKey(attribute);
                            if (!dataTable.Columns.Contains(combinedColKey))
                            {
                                dataColumn = this.AddNewColumnToTable(dataTable, attributeDefinitions, attribute, colTagTranslator);
                            }
                            else
                            {
                                dataColumn = dataTable.Columns[combinedColKey];
                                m_columns[attribute] = dataColumn;
                            }
                        }

                        if (typeof(System.Double) == attributeDefinitions.Type(attribute))
                        {
                            // Double and Single cells both receive RoundedValue rather than the
                            // raw value, so sorting and filtering in the grid work on the rounded
                            // numbers.
                            row[dataColumn] = resultAttributes.RoundedValue(attribute);
                        }
                        else
                            if (typeof(System.Single) == attributeDefinitions.Type(attribute))
                            {
                                row[dataColumn] = resultAttributes.RoundedValue(attribute);
                            }
                            else
                                if (typeof(System.Int32) == attributeDefinitions.Type(attribute))
                                {
                                    // The boxed value is cast directly to int. If it is boxed as
                                    // some other type, InvalidCastException is caught by the
                                    // per-attribute catch, and the cell is left unchanged.
                                    int intValue = (int)resultAttributes.Value(attribute);
                                    row[dataColumn] = intValue;
                                }
                                else
                                    if (typeof(System.Int64) == attributeDefinitions.Type(attribute))
                                    {
                                        // Int64 values are parsed from ValueString. If parsing
                                        // fails, for example on "n/a", nothing is written, so a
                                        // row being refilled by VUpdateItem keeps its previous
                                        // number in that cell.
                                        string longStr = resultAttributes.ValueString(attribute);
                                        long longValue;
                                        if (Int64.TryParse(longStr, out longValue))
                                        {
                                            row[dataColumn] = longValue;
                                        }
                                    }
                                    else
                                    {
                                        // All other types are stored as their display string,
                                        // which matches the String column type chosen in
                                        // AddNewColumnToTable.
                                        row[dataColumn] = resultAttributes.ValueString(attribute);
                                    }
                    }
                    else if (m_columns.ContainsKey(attribute))
                    {
                          DataColumn dataColumn = m_columns[attribute];
                                              
                          if(dataColumn != null)
                          {
                              // VUpdateItem refills the same DataRow, so a value from an earlier
                              // fill has to be cleared here when the item no longer has it.
                              row[dataColumn] = DBNull.Value;
                          }
                    }
                    else
                    {
                         // had issue getting value back from table for peakWidth. IN this case, the value of the attribute does not exist in the data source
                         // but exists in the table -> do this based on what the other case is.
                         string combinedColKey = colTagTranslator.CombinedColKey(attribute);
                         // If the table has no column under this key, the DataRow indexer throws
                         // ArgumentException, and the per-attribute catch below skips the
                         // attribute.
                         row[combinedColKey] = DBNull.Value;
                    }
                }
                catch (Exception ex)
                {
                    ex.GetType();
                }
            }
        }

        protected void UpdateGridRowFromDataItem(System.Data.DataTable dataTable, UltraGridRow gridRow, 
                                                 Agilent.MassSpectrometry.DataAnalysis.IDataItem dataItem, bool showHiddenItems)
        {
            // This overload uses m_KeyTranslator_None for the purity and target-flag column keys.
            this.UpdateGridRowFromDataItem(dataTable, gridRow, dataItem, showHiddenItems, m_KeyTranslator_None);
        }

        /// <summary>
        /// The text turns gray when the item is not exhibited and is reset otherwise. The row is
        /// hidden only when hidden items are not shown and the item is not exhibited. For example,
        /// with showHiddenItems false and Exhibit false, the row is gray and hidden; with
        /// showHiddenItems true it is gray and visible. After that, the purity and target-flag
        /// cells are recoloured.
        /// </summary>
        protected virtual void UpdateGridRowFromDataItem(System.Data.DataTable dataTable, UltraGridRow gridRow, 
                                                         Agilent.MassSpectrometry.DataAnalysis.IDataItem dataItem, bool showHiddenItems, 
                                                         Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable.ColKeyTranslator colTagTranslator)
        {
            // Determine if the row should be hidden or set in another color (for italics)
            if (!dataItem.DisplayPreferences.Exhibit)
            {
                // Item doesn't pass the exhibit limits, mark it with gray (and not to be confused with the gray purity fail result)
                gridRow.CellAppearance.ForeColor = SystemColors.GrayText;
                // Both appearances are changed together. ShowHideAllRows later decides hiding from
                // Appearance.ForeColor alone, so that value must stay GrayText for every
                // non-exhibited row.
                gridRow.Appearance.ForeColor = SystemColors.GrayText;
            }
            else
            {
                // Item meets criteria, mark it back to normal:
                gridRow.CellAppearance.ResetForeColor();
                gridRow.Appearance.ResetForeColor();
            }

            // Have it hide or show in the table based on the settings:
            if (showHiddenItems)
            {
                gridRow.Hidden = false;
            }
            else
            {
                gridRow.Hidden = !dataItem.DisplayPreferences.Exhibit;
            }

            // Set the color for the 'purity' columns of the table:
            this.FillSamplePurityColor(dataTable, gridRow, colTagTranslator);

            // Set the color for the TargetWarnings/TargetFlag columns of the table::
            this.SetTgtFlagCellColors(dataTable, gridRow, colTagTranslator);
        }

        /// <summary>
        /// Hidden state is recomputed for top-band data rows from the stored gray colour, not from
        /// the data items. If there is no check-mark column, or hidden items are shown, every row
        /// is made visible. Otherwise only gray rows are hidden. For example, with the column
        /// shown, m_ShowHiddenItems false and a gray row, that row is hidden.
        /// </summary>
        protected void ShowHideAllRows()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                foreach (UltraGridRow gridRow in m_TableGrid.DisplayLayout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
                {
                    if (!this.VShowCheckMarkStatusColumn)
                    {
                        gridRow.Hidden = false;
                    }
                        // check for whether we are showing hidden items
                    else if (m_ShowHiddenItems)
                    {
                        gridRow.Hidden = false;
                    }
                        // check for whether a gray text color means hidden
                    else if (gridRow.Appearance.ForeColor == SystemColors.GrayText)
                    {
                        gridRow.Hidden = true;
                    }
                    else
                    {
                        gridRow.Hidden = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// The text of the SamplePurityResult cell is compared with the database strings for Pass,
        /// Fail and CannotMeasure, and the matching normal and selected appearances are applied to
        /// the SamplePurity cell. Any other text, including an empty string, leaves that cell's
        /// appearance as it was. Any exception is swallowed and the row goes on without purity
        /// colouring.
        /// </summary>
        private void FillSamplePurityColor(System.Data.DataTable dataTable, UltraGridRow row, 
                                           Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable.ColKeyTranslator colTagTranslator)
        {
            string samplePurityResultColumnKey = colTagTranslator.CombinedColKey(ResultAttribute.SamplePurityResult);
            string samplePurityColumnKey = colTagTranslator.CombinedColKey(ResultAttribute.SamplePurity);
            try
            {
                // Get the appearances defined for the grid and display it with an appearance that represents the 
                // purity flag:
                this.InitializeAppearances();
                // DBNull is not null, so an empty cell gets past this check. DBNull.ToString
                // returns an empty string, and the length test below then skips it.
                if (row.Cells[samplePurityResultColumnKey].Value != null)
                {
                    try
                    {
                        string purityResult = row.Cells[samplePurityResultColumnKey].Value.ToString();
                        if (purityResult.Length > 0)
                        {
                            if (purityResult == BaseUtilities.GetEnumString(SamplePurityResult.Pass, DataValueType.DatabaseValue, StringType.DatabaseString, StringCasing.Sentence, true)) //"Pass")
                            {
                                row.Cells[samplePurityColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYPASS];
                                row.Cells[samplePurityColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYPASSSELECTED];
                            }
                            else if (purityResult == BaseUtilities.GetEnumString(SamplePurityResult.Fail, DataValueType.DatabaseValue, StringType.DatabaseString, StringCasing.Sentence, true))// "Fail")
                            {
                                row.Cells[samplePurityColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYFAIL];
                                row.Cells[samplePurityColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYFAILSELECTED];
                            }
                            else if (purityResult == BaseUtilities.GetEnumString(SamplePurityResult.CannotMeasure, DataValueType.DatabaseValue, StringType.DatabaseString, StringCasing.Sentence, true))// "Cannot Measure")
                            {
                                row.Cells[samplePurityColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYCANTMEASURE];
                                row.Cells[samplePurityColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYCANTMEASURESELECTED];
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Error setting the cell color, log it:
                        ex.GetType();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.GetType();
            }
        }

        /// <summary>
        /// The TargetFlagSeverity cell selects one appearance pair, which is applied to both the
        /// TargetWarningsPass cell and the TargetDetailsStatus cell. Critical maps to fail, Warning
        /// to warn, Information to info, and any other severity to pass. A null or DBNull severity
        /// leaves both cells unchanged, and all exceptions are swallowed.
        /// </summary>
        private void SetTgtFlagCellColors(System.Data.DataTable dataTable, UltraGridRow row,
                                           Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualTable.ColKeyTranslator colTagTranslator)
        {
            string tgtWarnPassColumnKey = colTagTranslator.CombinedColKey(ResultAttribute.TargetWarningsPass);
            string tgtFlagColumnKey =     colTagTranslator.CombinedColKey(ResultAttribute.TargetFlagSeverity);
            string statusColumnKey =      colTagTranslator.CombinedColKey(ResultAttribute.TargetDetailsStatus);
            try
            {
                // Get the appearances defined for the grid and display it with an appearance that represents the 
                // target flag severity:
                this.InitializeAppearances();

                object severityValue = row.Cells[tgtFlagColumnKey].Value;
                if(severityValue != null && severityValue != DBNull.Value)
                {
                    try
                    {
                        // This cast unboxes the cell value. A value boxed as some incompatible
                        // type throws InvalidCastException, which the inner catch absorbs, so
                        // neither cell is recoloured.
                        TgtFlagSeverity sev = (TgtFlagSeverity)row.Cells[tgtFlagColumnKey].Value;
                        switch(sev)
                        {
                            case TgtFlagSeverity.Critical:
                              row.Cells[tgtWarnPassColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAIL];
                              row.Cells[tgtWarnPassColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAILSELECTED];
                              row.Cells[statusColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAIL];
                              row.Cells[statusColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAILSELECTED];
                              break;
                            case TgtFlagSeverity.Warning:
                              row.Cells[tgtWarnPassColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_WARN];
                              row.Cells[tgtWarnPassColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_WARNSELECTED];
                              row.Cells[statusColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_WARN];
                              row.Cells[statusColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_WARNSELECTED];
                              break;
                            case TgtFlagSeverity.Information:
                              row.Cells[tgtWarnPassColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_INFO];
                              row.Cells[tgtWarnPassColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_INFOSELECTED];
                              row.Cells[statusColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_INFO];
                              row.Cells[statusColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_INFOSELECTED];
                              break;
                            default:
                              row.Cells[tgtWarnPassColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASS];
                              row.Cells[tgtWarnPassColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASSSELECTED];
                              row.Cells[statusColumnKey].Appearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASS];
                              row.Cells[statusColumnKey].SelectedAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASSSELECTED];
                              break;

                        }
                    }
                    catch (Exception ex)
                    {
                       string exVal = ex.Message;
                        // Error setting the cell color, log it:
                    }
                }
            }
            catch (Exception )
            {
            }
        }
        
        #endregion

        #region protected overridable methods
        /// <summary>
        /// VAddItem - indication to add an item to the table
        /// </summary>
        /// <param name="dataItem">item to add a row for</param>
        /// <param name="initiatedHere">indirect/external call - initiated here</param>
        protected override void VAddItem(IDataItem dataItem, bool initiatedHere)
        {
            // Only these items are accepted: ResultFile group with TargetCompoundResult3 type,
            // QualitativeResultFile group with PrimaryResultData type, or Compound or
            // DifferentialCompound type in any group. For example, a PrimaryResultData item in the
            // ResultFile group is rejected. The early returns still pass through the finally
            // block, which turns events back on.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Turn off events for the table locally while adding items. Will turn it on again when done. 
                EnableAllEvents(false);

                // Only compounds (and differential compounds) are processed:
                if ((dataItem.ItemGroup != ItemGroup.ResultFile || dataItem.ItemType != ItemType.TargetCompoundResult3) &&
                    (dataItem.ItemGroup != ItemGroup.QualitativeResultFile || dataItem.ItemType != ItemType.PrimaryResultData) &&
                    dataItem.ItemType != ItemType.Compound && dataItem.ItemType != ItemType.DifferentialCompound)
                {
                    // Rejection happens before CreateTable, so a rejected item never creates the
                    // DataSet or fixes its columns.
                    return;
                }

                if (m_DataSet == null)
                {
                    // The first accepted item decides which columns the table starts with.
                    this.CreateTable(dataItem);
                }

                if (!m_TableGrid.IsUpdating)
                {
                    // BeginUpdate is called only if the grid is not already updating, and nothing
                    // in this method ends it. The only EndUpdate in this class is in the finally
                    // block of VResume.
                    m_TableGrid.BeginUpdate();
                }

                // Fill in the dependent table:
                System.Data.DataTable dataTable = m_DataSet.Tables[m_TableName_Compound];
                // The row is filled completely before Rows.Add, so the grid receives it with all
                // its values. A duplicate Item ID throws ConstraintException at Add, and that
                // exception is traced and rethrown.
                System.Data.DataRow row = dataTable.NewRow();
                this.FillInDataRowFrom_DataItem(dataTable, row, dataItem);
                dataTable.Rows.Add(row);

                // Find the grid row, add the result object to it as well as the calculate color of it, for later reference:
                UltraGridRow gridRow = base.FindGridRowFromValue(QUALTABLE_ITEMID, dataItem.ItemID);
                // If no grid row matches the Item ID, the method returns without tagging the row,
                // setting highlight or setting m_itemAdded.
                if (gridRow == null)
                {
                    return;
                }
                // The Tag holds the data item. The VTableLayout setter reads the first row's Tag
                // to get the attribute definitions back.
                gridRow.Tag = dataItem;

                // While paused, the third argument is always false, and the first highlighted row
                // coming from elsewhere is remembered so VResume can activate it. When not paused,
                // the third argument is true only when the change was not initiated here.
                if (m_paused)
                {
                    if (!initiatedHere && dataItem.DisplayPreferences.Highlighted && m_pausedFirstRowActivated == null)
                    {
                        m_pausedFirstRowActivated = gridRow;
                    }
                    this.ChangeGridRowHighlight(gridRow, dataItem.DisplayPreferences.Highlighted, false);
                }
                else
                {
                    this.ChangeGridRowHighlight(gridRow, dataItem.DisplayPreferences.Highlighted, !initiatedHere);
                }

                this.UpdateGridRowFromDataItem(dataTable, gridRow, dataItem, m_ShowHiddenItems);
                // This moves the new row to its place under the current sort, which starts on Item
                // ID ascending.
                gridRow.RefreshSortPosition();
                m_EverHadData = true;
                
                m_itemAdded = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// VDeleteItem - indication to delete an item from the table
        /// </summary>
        /// <param name="dataItem">item to delete the row for</param>
        protected override void VDeleteItem(IDataItem dataItem)
        {
            // Deleting does nothing when no table exists or no row has the Item ID. DataRow.Delete
            // removes a row still in the Added state and marks any other row as Deleted.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Turn off events for the table locally while adding / updating items. Will turn it on again when done. 
                EnableAllEvents(false);

                if (m_DataSet == null)
                {
                    return;
                }

                DataRow dataRow = FindDataRowFromKey(m_DataSet.Tables[this.m_TableName_Compound], dataItem.ItemID);
                if (dataRow == null)
                {
                    return;
                }
                dataRow.Delete();

                // The cached grid row for this Item ID is removed as well, so the dictionary holds
                // no entry for a row that is gone.
                if (m_GridRowDictionary.ContainsKey(dataItem.ItemID))
                {
                    m_GridRowDictionary.Remove(dataItem.ItemID);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        protected override void VPause()
        {
            // Pausing clears any pending activation and holds grid painting with BeginUpdate until
            // the EndUpdate in VResume. The current layout is stored to the PSet so VResume can
            // load it back.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
 
                m_paused = true;
                m_pausedFirstRowActivated = null;

                m_TableGrid.BeginUpdate();
                StoreCurrentLayoutToPSet();

                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// VResume
        /// </summary>
        protected override void VResume()
        {
            // Events stay off while the stored layout is loaded back, pending captions are
            // reapplied, the remembered row is activated and, if rows were added, columns are
            // autosized. m_paused is cleared last. EndUpdate and turning events back on are in the
            // finally block, so they run even when a step throws.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                
                // To setup our table colors:
                EnableAllEvents(false);
                LoadCurrentLayoutFromPSet();
                
                // This call does nothing unless columns were added, or a layout was set, since the
                // last caption refresh.
                this.Call_SetColumnHeaderCaptionAndTooltips();
               
                if (m_pausedFirstRowActivated != null)
                {
                    m_pausedFirstRowActivated.Activate();
                    m_pausedFirstRowActivated = null;
                }

                // Columns are autosized only when AutoSizeColumns is set through IUITableDisplay
                // and at least one row was added during the batch.
                if (m_itemAdded)
                {
                    if (this != null)
                    {
                        if (((IUITableDisplay)this).AutoSizeColumns)
                        {
                            ResizeColumnToLargestContent();
                         }
                    }
                    m_itemAdded = false;
                }


                m_paused = false;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                m_TableGrid.EndUpdate();
                EnableAllEvents(true);
            }
        }
        /// <summary>
        /// This is the overridable step that VResume calls for autosizing. By default it calls the
        /// base ResizeColumToLargestContent.
        /// </summary>
        protected virtual void ResizeColumnToLargestContent()
        {
            this.ResizeColumToLargestContent();        
        }

        /// <summary>
        /// Captions are set at level 0 from the pending definitions, and the field is cleared
        /// afterwards. Calling it again without new columns does nothing.
        /// </summary>
        protected virtual void Call_SetColumnHeaderCaptionAndTooltips()
        {
            if (m_TableLayoutChanged != null)
            {
                this.SetColumnHeaderCaptionAndTooltips(m_TableLayoutChanged, 0);
                m_TableLayoutChanged = null;
            }
        }

        /// <summary>
        /// VReset - reset all the items
        /// </summary>
        protected override void VReset()
        {
            // Events are off while ResetTable saves the layout and unbinds the DataSet.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Turn off events for the table locally while adding / updating items. Will turn it on again when done. 
                EnableAllEvents(false);

                this.ResetTable();
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// If no table exists yet, one is built from the updated item. Unlike VAddItem, there is no
        /// item-type filter here. Exhibit changes highlight, MarkForExport and Unmark change the
        /// Show/Hide state, the listed edit and analysis actions refill the whole row, and any
        /// other action is ignored.
        /// </summary>
        protected override void VUpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Turn off events for the table locally while adding / updating items. Will turn it on again when done. 
                EnableAllEvents(false);

                if (m_DataSet == null)
                {
                    this.CreateTable(dataActionItem.DataItem);
                }

                switch (dataActionItem.Action)
                {
                    case DataAction.Exhibit:
                        {
                            // Indication that needs a highlight change:
                            this.ChangeOurHighlight(dataActionItem.DataItem, initiatedHere);
                        }
                        break;

                    case DataAction.MarkForExport:
                    case DataAction.Unmark:
                        {
                            this.ChangeOurDisplayState(dataActionItem.DataItem, initiatedHere);
                        }
                        break;

                    case DataAction.Delete:
                    case DataAction.AddedToTIC:
                    case DataAction.EditEditCompoundTarget:
                    case DataAction.EditLoadCompoundsFromFile:
                    case DataAction.EditCommentsAndFlags:
                    case DataAction.EditReintegrate:
                    case DataAction.EditBaselineSubtract:
                    case DataAction.Editapexok:
                    case DataAction.EditCalculated:
                    case DataAction.EditEdited:
                    case DataAction.EditEdgeOK:
                    case DataAction.EditLowWidth:
                    case DataAction.EditReintegratedWarn:
                    case DataAction.EditShouldNotBeasPeak:
                    case DataAction.EditShouldHaveBeenFoundAsPeak:
                    case DataAction.EditChecked:
                    case DataAction.MSLibraryAnalyzed:
                    case DataAction.ForwardSearchAnalyzed:
                        {
                            // Got an update for the data:
                            DataTable dataTable = m_DataSet.Tables[m_TableName_Compound];
                            // Both the data row and the grid row must exist. An update for an item
                            // that was never added to this table returns without effect.
                            DataRow row = FindDataRowFromKey(dataTable, dataActionItem.DataItem.ItemID);
                            UltraGridRow gridRow = base.FindGridRowFromValue(QUALTABLE_ITEMID, dataActionItem.DataItem.ItemID);

                            if (gridRow == null || row == null)
                            {
                                return;
                            }
                            gridRow.Tag = dataActionItem.DataItem;

                            // The row is refilled in place. Attributes the item no longer has are
                            // set to DBNull by the fill method.
                            this.FillInDataRowFrom_DataItem(dataTable, row, dataActionItem.DataItem);

                            if (m_paused)
                            {
                                if (!initiatedHere && dataActionItem.DataItem.DisplayPreferences.Highlighted && m_pausedFirstRowActivated == null)
                                {
                                    m_pausedFirstRowActivated = gridRow;
                                }
                                this.ChangeGridRowHighlight(gridRow, dataActionItem.DataItem.DisplayPreferences.Highlighted, false);
                            }
                            else
                            {
                                this.ChangeGridRowHighlight(gridRow, dataActionItem.DataItem.DisplayPreferences.Highlighted, !initiatedHere);
                            }

                            this.UpdateGridRowFromDataItem(dataTable, gridRow, dataActionItem.DataItem, m_ShowHiddenItems);

                            // Child tables are refreshed only while the row is expanded.
                            // UpdateChildTables does nothing in this class.
                            if (gridRow.Expanded)
                            {
                                this.UpdateChildTables(dataActionItem.DataItem);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// This is an empty hook that VUpdateItem calls for expanded rows.
        /// </summary>
        protected virtual void UpdateChildTables(IDataItem dataItem)
        {
            // default does nothing, needs override
        }

        #endregion

        #region GridRow highlighting
        /// <summary>
        /// The paused and unpaused highlight logic is the same as in VAddItem.
        /// UpdateGridRowFromDataItem then reapplies the gray and hidden state, which depends on the
        /// item's Exhibit setting.
        /// </summary>
        protected void ChangeOurHighlight(IDataItem dataItem, bool initiatedHere)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                UltraGridRow gridRow = base.FindGridRowFromValue(QUALTABLE_ITEMID, dataItem.ItemID);
                if (gridRow == null)
                {
                    // Not our data item:
                    return;
                }

                if (m_paused)
                {
                    if (!initiatedHere && dataItem.DisplayPreferences.Highlighted && m_pausedFirstRowActivated == null)
                    {
                        m_pausedFirstRowActivated = gridRow;
                    }
                    this.ChangeGridRowHighlight(gridRow, dataItem.DisplayPreferences.Highlighted, false);
                }
                else
                {
                    this.ChangeGridRowHighlight(gridRow, dataItem.DisplayPreferences.Highlighted, !initiatedHere);
                }

                this.UpdateGridRowFromDataItem(m_DataSet.Tables[this.m_TableName_Compound], gridRow, dataItem, m_ShowHiddenItems);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Only the Show/Hide cell and the row's gray, hidden and colour state change here. The
        /// other attribute cells keep their values.
        /// </summary>
        protected void ChangeOurDisplayState(IDataItem dataItem, bool initiatedHere)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Get the data rows to adjust:
                DataTable dataTable = m_DataSet.Tables[this.m_TableName_Compound];
                DataRow dataRow = FindDataRowFromKey(dataTable, dataItem.ItemID);

                UltraGridRow gridRow = base.FindGridRowFromValue(QUALTABLE_ITEMID, dataItem.ItemID);

                if (gridRow == null || dataRow == null)
                {
                    // Not our data item:
                    return;
                }

                if (this.VShowCheckMarkStatusColumn)
                {
                    dataRow[QUALTABLE_SHOWHIDE] = (dataItem.DisplayPreferences.CheckMarkStatus == CheckMarkStatus.MarkedForExport);
                }

                this.UpdateGridRowFromDataItem(dataTable, gridRow, dataItem, m_ShowHiddenItems);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
         }

        #endregion

        /// <summary>
        /// The default returns false. A true result becomes bottomUpSort in
        /// Grid_BeforeSelectChange, which then cancels the grid's selection change.
        /// </summary>
        protected virtual bool ProcessNextLevel(object sender, BeforeSelectChangeEventArgs e)
          {
          return false;
          }

        // Event handlers:
        protected virtual void Grid_BeforeSelectChange(object sender, Infragistics.Win.UltraWinGrid.BeforeSelectChangeEventArgs e)
        {
            // On a thread other than the grid's, the handler is queued with BeginInvoke on the
            // control's thread. On the grid's thread, row, cell, column and group-by selections
            // are handled separately. Rows are passed on as highlight events, cells are mostly
            // cancelled after reporting their rows, and column and group-by selections are always
            // cancelled.
            try
            {
                if (!m_TableGrid.InvokeRequired)
                {
                    Trace.WriteLineIf(ts.TraceInfo, "QualForm::UnboundTable::GridCompound_BeforeSelectChange() started - InvokeRequired = true");

                    // Turn off events for the table locally while adding items. Will turn it on again when done. 
                    EnableAllEvents(false);

                    if (typeof(Infragistics.Win.UltraWinGrid.UltraGridRow) == e.Type)
                    {
                        // We are selecting rows - the deselected or selected or both????

                        bool bottomUpSort = false;
						                    
                        // When the number of new row selections is zero, every currently selected
                        // top-band row is reported as deselected in one event. If the current
                        // selection is in a child band, the change is handed to ProcessNextLevel
                        // instead.
                        int selected = e.NewSelections.Rows.Count;
                        if (selected == 0)
                        {
                            // Nothing is selected, get the items that were deselected:
                            int rowCount = m_TableGrid.Selected.Rows.Count;
                            ItemStateChange[] states = new ItemStateChange[rowCount];
                            int cnt = 0;

                            if (rowCount > 0)
                            {
								// handle ALT-A
                                if (m_TableGrid.Selected.Rows[0].Band.Index > 0)
                                {
                                    bottomUpSort = this.ProcessNextLevel(sender, e);
                                }
                                else
                                {
                                    foreach (UltraGridRow row in m_TableGrid.Selected.Rows)
                                    {
                                        // The cast to int relies on the Item ID column being
                                        // Int32, as AddIDColumnsToDataset creates it.
                                        states[cnt].itemId = (int)row.Cells[QUALTABLE_ITEMID].Value;
                                        states[cnt].newState = false;
                                        ++cnt;
                                    }
                                    UIUpdateHighlightManyEventArgs changeEvent = new UIUpdateHighlightManyEventArgs(states);
                                    if (changeEvent != null)
                                    {
                                        OnChangeHighlightManyEvent(changeEvent);
                                    }
                                }
                            }
                        }
                        else
                        {
    						// handle ALT-A
                            if (e.NewSelections.Rows[0].Band.Index > 0)
                        	{
                                bottomUpSort = this.ProcessNextLevel(sender, e);
                            }
                            else
                            {
                                // One or more Rows selected, put out the correct message with the proper arguments based upon the number
                                // of rows selected:

                                int cmpdItemsForSelect = this.m_cmpdTableDataItems.Keys.Count;
                                // Trigger mass highlight updates
                                if (cmpdItemsForSelect > 0)
                                {
                                    int[] cmpdItemsForSelectArray = new int[this.m_cmpdTableDataItems.Keys.Count];
                                    // Start with the same number of cmpd table items that key to data items then refresh
                                    // as needed if incorrect
                                    this.m_cmpdTableDataItems.Keys.CopyTo(cmpdItemsForSelectArray, 0);

                                    if (this.m_TableGrid.Rows.Count != cmpdItemsForSelectArray.Length)
                                    {
                                        this.m_cmpdTableDataItems.Clear();
                                        foreach (UltraGridRow row in m_TableGrid.Rows)
                                        {
                                            this.m_cmpdTableDataItems.Add((int)row.Cells[QUALTABLE_ITEMID].Value, false);
                                        }

                                        cmpdItemsForSelectArray = new int[this.m_cmpdTableDataItems.Keys.Count];
                                        // Start with the same number of cmpd table items that key to data items then refresh
                                        // as needed if incorrect
                                        this.m_cmpdTableDataItems.Keys.CopyTo(cmpdItemsForSelectArray, 0);
                                    }               

                                    foreach (int cmpdItem in cmpdItemsForSelectArray)
                                    {
                                        this.m_cmpdTableDataItems[cmpdItem] = false;
                                    }                 

                                    foreach (UltraGridRow row in e.NewSelections.Rows)                             
                                    {
                                        if (row != null)
                                        {
                                            if (selected == 1)
                                            {
                                                // When only one row is selected, it is also made the
                                                // active row.
                                                row.Activated = true; // activate if only row selected
                                            }
                                            int cmpdItemKey = (int)row.Cells[QUALTABLE_ITEMID].Value;
                                            if (this.m_cmpdTableDataItems.ContainsKey(cmpdItemKey))
                                            {                                     
                                                this.m_cmpdTableDataItems[cmpdItemKey] = true;
                                            }   
                                        }
                                    }

                                    UIUpdateHighlightManyEventArgs changeManyEvent = new UIUpdateHighlightManyEventArgs(this.ConvertDictionaryToItemStateArray(this.m_cmpdTableDataItems));
                                    if (changeManyEvent != null)
                                    {
                                        m_gridHighlightUpdated = true;
                                        OnChangeHighlightManyEvent(changeManyEvent);
                                    }
                                }
                                else if (selected == 1)
                                {
                                    // Only one row is selected, send a "Changed Highlight" event:
                                    UIUpdateHighlightEventArgs changeEvent = null;
                                    UltraGridRow row = e.NewSelections.Rows[0];
                                    if (row != null)
                                    {
                                        changeEvent = new UIUpdateHighlightEventArgs((int)row.Cells[QUALTABLE_ITEMID].Value);
                                    }
                                    if (changeEvent != null)
                                    {
                                        OnChangeHighlightEvent(changeEvent);
                                    }
                                }
                                else
                                {
                                    // Multiple rows have been selected. First find the rows that were "unselected":
                                    
                                    Dictionary<int, bool> selectedMap = new Dictionary<int, bool>();

                                    foreach (UltraGridRow row in m_TableGrid.Selected.Rows)
                                    {
                                        selectedMap.Add((int)row.Cells[QUALTABLE_ITEMID].Value, false);
                                    }

                                    foreach (UltraGridRow row in e.NewSelections.Rows)
                                    {
                                        int itemId = (int)row.Cells[QUALTABLE_ITEMID].Value;

                                        if (selectedMap.ContainsKey(itemId))
                                        {
                                            selectedMap[itemId] = true;
                                        }
                                        else
                                        {
                                            selectedMap.Add(itemId, true);
                                        }
                                    }
                                    UIUpdateHighlightManyEventArgs changeEvent = new UIUpdateHighlightManyEventArgs(this.ConvertDictionaryToItemStateArray(selectedMap));
                                    if (changeEvent != null)
                                    {
                                        OnChangeHighlightManyEvent(changeEvent);
                                    }
                                }
                            }
                          }
                        // This cancels the grid's own selection change when ProcessNextLevel
                        // returned true.
                        if(bottomUpSort)
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (typeof(UltraGridCell) == e.Type)
                    {
                        // we are selectingcells - not rows - the const e.Selections.Rows.Count == BeforeSelectChangeEventArgs.NULL_ROW_CELL_COL
                        bool cancel = true;
                        int selected = e.NewSelections.Cells.Count;
                        if (selected == 0)
                        {
                            // Nothing is selected, get the items that were deselected:
                            int rowCount = m_TableGrid.Selected.Rows.Count;
                            // When no cells are selected, every selected top-band row is reported
                            // as deselected, the same as for rows.
                            UIUpdateHighlightManyEventArgs changeEvent = null;
                            ItemStateChange[] states = new ItemStateChange[rowCount];
                            int cnt = 0;

                            if (rowCount > 0)
                            {
								// handle ALT-A
                                if (m_TableGrid.Selected.Rows[0].Band.Index > 0)
                                {
                                    cancel = false;
                                }
                                else
                                {
                                    foreach (UltraGridRow row in m_TableGrid.Selected.Rows)
                                    {
                                        states[cnt].itemId = (int)row.Cells[QUALTABLE_ITEMID].Value;
                                        states[cnt].newState = false;
                                        ++cnt;
                                    }
                                    changeEvent = new UIUpdateHighlightManyEventArgs(states);
                                    if (changeEvent != null)
                                    {
                                        OnChangeHighlightManyEvent(changeEvent);
                                    }
                                }
                            }
                        }
                        else if (e.NewSelections.Cells[0].Band.Index > 0)
                        {
                            cancel = false;
                        }
                        else if (selected == 1)
                        {
                            // One cell is selected - 
                            UIUpdateHighlightEventArgs changeEvent = null;
                            // A single cell highlights the row it belongs to.
                            UltraGridRow row = e.NewSelections.Cells[0].Row;
                            if (row != null)
                            {
                                changeEvent = new UIUpdateHighlightEventArgs((int)row.Cells[QUALTABLE_ITEMID].Value);
                            }
                            if (changeEvent != null)
                            {
                                OnChangeHighlightEvent(changeEvent);
                            }                                                       
                        }
                        else
                        {
                            // More than one row is selected.
                            int rowCount = m_TableGrid.Selected.Rows.Count;
 
                            UIUpdateHighlightManyEventArgs changeEvent = null;
                            // Deselect the previously selected rows, then select the rows of the new cells:
                            ItemStateChange[] states = new ItemStateChange[selected + rowCount];
                            int cnt = 0;

                            foreach (UltraGridRow row in m_TableGrid.Selected.Rows)
                            {
                                states[cnt].itemId = (int)row.Cells[QUALTABLE_ITEMID].Value;
                                states[cnt].newState = false;
                                ++cnt;
                            }

                            foreach (UltraGridCell cell in e.NewSelections.Cells)
                            {
                                states[cnt].itemId = (int)cell.Row.Cells[QUALTABLE_ITEMID].Value;
                                states[cnt].newState = true;
                                ++cnt;
                            }

                            changeEvent = new UIUpdateHighlightManyEventArgs(states);
                            if (changeEvent != null)
                            {
                                OnChangeHighlightManyEvent(changeEvent);
                            }
                        }
                        if ( cancel)
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (typeof(UltraGridColumn) == e.Type)
                    {
                        // Always cancel column selections
                        e.Cancel = true;
                    }
                    else if (typeof(UltraGridGroupByRow) == e.Type)
                    {
                        // Cancel groupby rows
                        e.Cancel = true;
                    }
                }
                else
                {
                    // If our calling thread is a seperate thread than our executing thread, we need to block until 
                    // whatever operation UI wanted to do right now.

                    // Call the same message on the UI thread.
                    Infragistics.Win.UltraWinGrid.BeforeSelectChangeEventHandler d =
                        new Infragistics.Win.UltraWinGrid.BeforeSelectChangeEventHandler(
                        this.Grid_BeforeSelectChange);
                    base.BeginInvoke(d, new object[] { sender, e });
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        protected virtual void Grid_BeforeCellActivate(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs cellEventArgs)
        {
            try
            {
                // The event carries every selected top-band row as false, with the activated
                // cell's row as true last. For example, with rows 3 and 4 selected, a click in row
                // 9 gives 3 false, 4 false and 9 true. No event is sent when the existing
                // selection or the clicked cell is in a child band.
                if (!m_TableGrid.InvokeRequired)
                {
                    // Turn off events for the table locally while adding items. Will turn it on again when done. 
                    EnableAllEvents(false);

                    int number = 1;
                    int rowCount = m_TableGrid.Selected.Rows.Count;
                    // The array is sized for all selected rows plus the activated row.
                    ItemStateChange[] states = new ItemStateChange[number + rowCount];
                    UIUpdateHighlightManyEventArgs changeEvent = null;
                    int cnt = 0;

                    if ((rowCount > 0)  && (m_TableGrid.Selected.Rows[0].Band.Index > 0))
                    {   
                        // Band check - especially to take care of ALT-A selections
                        return;
                    }
                    else
                    {
                        foreach (UltraGridRow row in m_TableGrid.Selected.Rows)
                        {
                            states[cnt].itemId = (int)row.Cells[QUALTABLE_ITEMID].Value;
                            states[cnt].newState = false;
                            ++cnt;
                        }
                    }

                    // One cell is selected - 
                    if (cellEventArgs.Cell.Row.Band.Index > 0)
                    {
                        // We return normally since there is no need send a changeHighlight/ChangeMark event for subrow/subrow:
                        return;
                    }
                    else
                    {
                        states[cnt].itemId = (int)cellEventArgs.Cell.Row.Cells[QUALTABLE_ITEMID].Value;
                        states[cnt].newState = true;
                        changeEvent = new UIUpdateHighlightManyEventArgs(states);
                    }

                    // This is required since we are not sure whether BeforeSelectChange is fired before/after BeforeCellActivate (bottomUpSortChange is handled in BeforeSelectChange)
                    // Causing the activation changes to not show up in the other tables (Cmpd/SampDetails).
                    if (changeEvent != null)
                    {
                        // m_gridHighlightUpdated is false while the highlight event is sent. It
                        // becomes true only when the Show/Hide cell was clicked and a mark event
                        // follows.
                        m_gridHighlightUpdated = false;
                        OnChangeHighlightManyEvent(changeEvent);                                                             
                    }
                    
                    // The column key is passed through SimplifiedColKey before it is compared with
                    // QUALTABLE_SHOWHIDE.
                    string colKey = QualTable.ColKeyTranslator.SimplifiedColKey(cellEventArgs.Cell.Column.Key);
                    
                    // check if the marking column is currently the col key
                    if (this.VShowCheckMarkStatusColumn && (colKey == QUALTABLE_SHOWHIDE))
                    {
                        m_gridHighlightUpdated = true;
                        UIUpdateMarkEventArgs clickCmpdMarkEvent = new UIUpdateMarkEventArgs((int)cellEventArgs.Cell.Row.Cells[QUALTABLE_ITEMID].Value);
                        OnChangeMarkEvent(clickCmpdMarkEvent);
                    }                            
                    // cancel any other actions on the cell so that we dont switch into edit mode
                    cellEventArgs.Cancel = true;                     
                }
                else
                {
                    // If our calling thread is a seperate thread than our executing thread, we need to block until 
                    // whatever operation UI wanted to do right now.

                    // Call the same message on the UI thread.
                    Infragistics.Win.UltraWinGrid.CancelableCellEventHandler d = new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(Grid_BeforeCellActivate);
                    base.BeginInvoke(d, new object[] { sender, cellEventArgs });
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        /// <summary>
        /// A right click shows a context menu only when data is present, and passes along the
        /// permanently hidden column names. A left click hit-tests the current mouse position,
        /// climbs from the hit element to its cell element and cell, and passes that cell to
        /// LaunchUrlFromCellClick. It returns early if any step finds nothing. Calls from another
        /// thread are queued with BeginInvoke.
        /// </summary>
        protected virtual void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (!m_TableGrid.InvokeRequired)
                {
                    // Turn off events for the table locally until we are done:
                    EnableAllEvents(false);

                    if (e.Button == MouseButtons.Right)
                    {
                        if (this.VHasData())
                        {
                            OnShowContextMenuEvent(BuildTableContextMenuEventArgs(e, this.m_PermenentlyHiddenColumnNames, null, null, null));
                        }
                    }
                    else if (e.Button == MouseButtons.Left)
                    { 
                        // Allow user to click the link on the table:
                        UIElement element = m_TableGrid.DisplayLayout.UIElement.ElementFromPoint(m_TableGrid.PointToClient(MousePosition));
                        if (element == null)
                        {
                            return;
                        }
                        CellUIElement cellElement = (CellUIElement)element.GetAncestor(typeof(CellUIElement));
                        if (cellElement == null)
                        {
                            return;
                        }
                        UltraGridCell cell =  (UltraGridCell)cellElement.GetContext(typeof(UltraGridCell));
                        if (cell == null)
                        {
                            return;
                        }

                        this.LaunchUrlFromCellClick(cell);                      
                    }
                }
                else
                {
                    // If our calling thread is a seperate thread than our executing thread, we need to block until 
                    // whatever operation we just got notice of has been completed (dispatched)  in the UI thread
                    // to preserver sequencing of operation.

                    // Call the correct method (same one) on the main UI thread.
                   MouseEventHandler d = new MouseEventHandler(Grid_MouseDown);
                    base.BeginInvoke(d, new object[] { sender, e });
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                EnableAllEvents(true);
            }

        }

        #region Properties
        protected override bool VShowHiddenItems
        {
            // The getter returns the stored flag and also turns events off and back on around the
            // read.
            get
            {
                try
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                    EnableAllEvents(false);

                    return m_ShowHiddenItems;
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                    EnableAllEvents(true);
                }
            }
            set
            {
                try
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                    EnableAllEvents(false);

                    // Rows are re-evaluated only on an actual change. Setting the same value again
                    // skips ShowHideAllRows.
                    if (m_ShowHiddenItems != value)
                    {
                        m_ShowHiddenItems = value;
                        this.ShowHideAllRows();
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                    EnableAllEvents(true);
                }
            }
        }

        protected override System.IO.MemoryStream VTableLayout
        {
            // After the base class applies the layout, header captions are reapplied from the
            // attribute definitions of the item tagged on grid row 0. If there is no first row,
            // nothing more is done. If the Tag is not an IDataItem, the 'as' cast gives null, the
            // next line throws, and the exception is rethrown.
            set
            {
                try
                {
                    base.VTableLayout = value;

                    if (VHasData())
                    {
                        // Get the first data object in the table:
                        UltraGridRow firstRow = m_TableGrid.GetRow(0);
                        if (firstRow == null)
                        {
                            return;
                        }

                        IDataItem firstItem = firstRow.Tag as IDataItem;
                        m_TableLayoutChanged = firstItem.DataObj as Agilent.MassSpectrometry.DataAnalysis.IResultAttributeDefinitions;
                        this.Call_SetColumnHeaderCaptionAndTooltips();
                    }
                }
                catch (Exception)
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Caught);
                    throw;
                }
            }
        }

        #endregion

        #region Printing and Exporting
        /// <summary>
        /// The print copy of band 0 is filtered, not the grid itself. Each print row is mapped back
        /// to its grid row, and the print row is hidden when its File ID differs from id. For
        /// example, with id 2, rows with File ID 1 or 3 are hidden.
        /// </summary>
        protected override void HidePrintLayoutRowsBasedOn_Id(UltraGridLayout layout, int id)
        {
            try
            {
                if (layout.Bands.Count != 0)
                {
                    foreach (UltraGridRow row in layout.Bands[0].GetRowEnumerator( GridRowType.DataRow))
                    {
                        UltraGridRow gridRow = m_TableGrid.GetRowFromPrintRow(row);

                        int rowFileGroupID = (int)gridRow.Cells[QUALTABLE_FILEID].Value;
                        if (rowFileGroupID != id)
                        {
                            row.Hidden = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when the row's File ID equals id. If reading or casting the cell throws,
        /// for example on a DBNull value, the exception is swallowed and the default of true is
        /// kept.
        /// </summary>
        protected override bool ExportRowContains_Id(UltraGridRow gridRow, int id)
        {
            bool returnedBool = true; // Returns true by default

            try
            {
                int rowFileGroupID = (int)gridRow.Cells[QUALTABLE_FILEID].Value;
                if (rowFileGroupID == id)
                {
                    returnedBool = true;
                }
                else
                {
                    returnedBool = false;
                }
            }
            catch (Exception)
            {
                // Eat trapped exceptions
            }

            return returnedBool;
        }

        /// <summary>
        /// In each band, the purity result column takes the Hidden setting of its purity column for
        /// the first translator whose pair of columns exists, so it is exported only when purity is
        /// shown. The finally block hides the result column again for the first translator key
        /// found, even if the export throws.
        /// </summary>
        protected override void VExportTable(IPSetReportCommand psetReportCommand)
        {
            try
            {
                m_TableGrid.SuspendLayout();

                foreach (UltraGridBand band in m_TableGrid.DisplayLayout.Bands)
                {
                    if (band.Columns.Exists(m_KeyTranslator_None.CombinedColKey(ResultAttribute.SamplePurityResult)) &&
                        band.Columns.Exists(m_KeyTranslator_None.CombinedColKey(ResultAttribute.SamplePurity)))
                    {
                        band.Columns[m_KeyTranslator_None.CombinedColKey(ResultAttribute.SamplePurityResult)].Hidden = band.Columns[m_KeyTranslator_None.CombinedColKey(ResultAttribute.SamplePurity)].Hidden;
                    }
                    else if (band.Columns.Exists(m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.SamplePurityResult)) &&
                             band.Columns.Exists(m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.SamplePurity)))
                    {
                        band.Columns[m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.SamplePurityResult)].Hidden = band.Columns[m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.SamplePurity)].Hidden;
                    }
                    else if (band.Columns.Exists(m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.SamplePurityResult)) &&
                             band.Columns.Exists(m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.SamplePurity)))
                    {
                        band.Columns[m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.SamplePurityResult)].Hidden = band.Columns[m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.SamplePurity)].Hidden;
                    }
                    else if (band.Columns.Exists(m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.SamplePurityResult)) &&
                             band.Columns.Exists(m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.SamplePurity)))
                    {
                        band.Columns[m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.SamplePurityResult)].Hidden = band.Columns[m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.SamplePurity)].Hidden;
                    }
                }

                base.VExportTable(psetReportCommand);
            }
            finally
            {
                foreach (UltraGridBand band in m_TableGrid.DisplayLayout.Bands)
                {
                    if (band.Columns.Exists(m_KeyTranslator_None.CombinedColKey(ResultAttribute.SamplePurityResult)))
                    {
                        band.Columns[m_KeyTranslator_None.CombinedColKey(ResultAttribute.SamplePurityResult)].Hidden = true;
                    }
                    else if (band.Columns.Exists(m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.SamplePurityResult)))
                    {
                        band.Columns[m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.SamplePurityResult)].Hidden = true;
                    }
                    else if (band.Columns.Exists(m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.SamplePurityResult)))
                    {
                        band.Columns[m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.SamplePurityResult)].Hidden = true;
                    }
                    else if (band.Columns.Exists(m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.SamplePurityResult)))
                    {
                        band.Columns[m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.SamplePurityResult)].Hidden = true;
                    }
                }

                m_TableGrid.ResumeLayout();

            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// This is the grid that the constructor assigns to m_TableGrid. All binding and event
        /// handling in this class go through it.
        /// </summary>
        private UltraGrid m_GridCompound;
        /// <summary>
        /// This label's visibility is the reverse of binding. ResetTable shows it, and CreateTable
        /// hides it once a DataSet is bound.
        /// </summary>
        protected Label m_NoDataLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here. Everything else is left to
            // base.Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnboundTable));
            this.m_GridCompound = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_NoDataLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridCompound)).BeginInit();
            this.SuspendLayout();
            // 
            // m_GridCompound
            // 
            this.m_GridCompound.Cursor = System.Windows.Forms.Cursors.Default;
            appearance.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.m_GridCompound.DisplayLayout.Appearance = appearance;
            this.m_GridCompound.DisplayLayout.GroupByBox.Hidden = true;
            this.m_GridCompound.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.m_GridCompound.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.m_GridCompound.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.m_GridCompound.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
            this.m_GridCompound.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.m_GridCompound.DisplayLayout.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.Default;
            this.m_GridCompound.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.ExternalSortSingle;
            this.m_GridCompound.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.m_GridCompound.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.m_GridCompound.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            resources.ApplyResources(this.m_GridCompound, "m_GridCompound");
            this.m_GridCompound.Name = "m_GridCompound";
            // 
            // m_NoDataLabel
            // 
            resources.ApplyResources(this.m_NoDataLabel, "m_NoDataLabel");
            this.m_NoDataLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_NoDataLabel.Name = "m_NoDataLabel";
            // 
            // UnboundTable
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_NoDataLabel);
            this.Controls.Add(this.m_GridCompound);
            this.Name = "UnboundTable";
            ((System.ComponentModel.ISupportInitialize)(this.m_GridCompound)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion
   }
}
