/*
 * A modal dialog that lets the user choose which compound columns are shown. The caller fills it
 * by setting VisibleColumns and HiddenColumns. Each name becomes one row of a four-column data
 * source whose Selected flag is the only editable cell. The caller then reads the same properties
 * back after OK. The four buttons set or clear that flag for every row or for the highlighted
 * rows. Both getters rebuild their arrays from the data source on each read, so they reflect the
 * user's edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Dialog for selecting Compound Columns
    /// </summary>
    public partial class SelectCompoundColumnDialog : Form
    {
        /// <summary>
        /// Maps a column's abbreviated name to its attribute, category and description; the
        /// constructor makes sure it is not null.
        /// </summary>
        private IResultAttributeDefinitions m_definition;
        private string[] m_HiddenColumns;
        private string[] m_VisibleColumns;
        /// <summary>
        /// The grid's bound data; rows are added only by the two property setters.
        /// </summary>
        UltraDataSource m_DataSource = new UltraDataSource();

        /// <summary>
        /// SelectCompoundColumnDialog constructor.  Initializes grid with all registered columns. 
        /// </summary>
        /// <param name="definition">The definitions of the attributes the user will want choose to display.</param>
        public SelectCompoundColumnDialog(IResultAttributeDefinitions definition)
        {
            InitializeComponent();

            // The check comes after InitializeComponent, so the form's controls already exist when
            // this throws.
            if (definition == null)
            {
                throw new NullReferenceException();
            }

            this.m_definition = definition;

            this.Text = Resource1.Title_CompoundColumns;

            // Column order matters: the setters add rows as four-element arrays in this same order
            // of Selected, Category, ColumnName and Description.
            m_DataSource.Band.Columns.Add(Resource1.Column_Selected, typeof(bool));
            m_DataSource.Band.Columns.Add(Resource1.Column_Category, typeof(string));
            m_DataSource.Band.Columns.Add(Resource1.Column_ColumnName, typeof(string));
            m_DataSource.Band.Columns.Add(Resource1.Column_Description, typeof(string));

            compoundColumnGrid.SetDataBinding(m_DataSource, null);

            compoundColumnGrid.DisplayLayout.Bands[0].Columns[
                Resource1.Column_Description].Width = 400;
            // Both columns are flagged as sorted ascending, so the grid lists rows by category and
            // then by name. The getters still read data-source order.
            compoundColumnGrid.DisplayLayout.Bands[0].Columns[
                Resource1.Column_Category].SortIndicator =
                SortIndicator.Ascending;
            compoundColumnGrid.DisplayLayout.Bands[0].Columns[
                Resource1.Column_ColumnName].SortIndicator =
                SortIndicator.Ascending;

            compoundColumnGrid.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            compoundColumnGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            compoundColumnGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;

            // Only the check box can be edited; the three text columns can be activated but not
            // changed, and rows can be neither added nor deleted.
            compoundColumnGrid.DisplayLayout.Bands[0].Columns[Resource1.Column_Selected].CellClickAction =
                CellClickAction.Edit;
            compoundColumnGrid.DisplayLayout.Bands[0].Columns[Resource1.Column_Category].CellActivation =
                Activation.ActivateOnly;
            compoundColumnGrid.DisplayLayout.Bands[0].Columns[Resource1.Column_ColumnName].CellActivation =
                Activation.ActivateOnly;
            compoundColumnGrid.DisplayLayout.Bands[0].Columns[Resource1.Column_Description].CellActivation =
                Activation.ActivateOnly;
        }

        /// <summary>
        /// Indicate which columns should not be displayed.
        /// </summary>
        public string[] HiddenColumns
        {
            get
            {
                List<string> hiddenList = new List<string>();

                // Reads rows in the order they were added, not the grid's sort order. For example,
                // if VisibleColumns is set to A, B and HiddenColumns to C, and the user unchecks
                // B, this returns B, C.
                foreach (UltraDataRow dataRow in this.m_DataSource.Rows)
                {
                    if ((bool)dataRow[Resource1.Column_Selected] == false)
                    {
                        hiddenList.Add(dataRow[Resource1.Column_ColumnName].ToString());
                    }
                }

                m_HiddenColumns = new string[hiddenList.Count];
                for (int i = 0; i < hiddenList.Count; i++)
                {
                    m_HiddenColumns[i] = hiddenList[i];
                }

                return m_HiddenColumns;
            }
            set
            {
                m_HiddenColumns = value;

                List<string> supportedColumns = new List<string>();
                foreach (ResultAttribute ra in this.m_definition.SupportedAttributes)
                {
                    supportedColumns.Add(this.m_definition.AbbreviatedName(ra));
                }

                // Rows are appended without clearing, so the grid holds every name passed to both
                // setters, and a repeated name gets a second row.
                foreach (string hiddenColumn in m_HiddenColumns)
                {
                    UltraDataRow dataRow = m_DataSource.Rows.Add(
                        new object[] { false, null, hiddenColumn, null });
                    // A name not among the supported attributes is still listed, with empty
                    // category and description.
                    if (supportedColumns.Contains(hiddenColumn))
                    {
                        ResultAttribute definedAttribute =
                            m_definition.AttributeFromAbbreviatedName(
                            hiddenColumn);

                        dataRow[Resource1.Column_Category] =
                            m_definition.Category(definedAttribute);
                        dataRow[Resource1.Column_Description] =
                            m_definition.Description(definedAttribute);
                    }
                }
            }
        }

        /// <summary>
        /// Indicate which columns should be visible.  
        /// </summary>
        public string[] VisibleColumns
        {
            get
            {
                List<string> visibleList = new List<string>();

                foreach (UltraDataRow dataRow in this.m_DataSource.Rows)
                {
                    if ((bool)dataRow[Resource1.Column_Selected] == true)
                    {
                        visibleList.Add(dataRow[Resource1.Column_ColumnName].ToString());
                    }
                }

                m_VisibleColumns = new string[visibleList.Count];
                for (int i = 0; i < visibleList.Count; i++)
                {
                    m_VisibleColumns[i] = visibleList[i];
                }

                return m_VisibleColumns;
            }
            set
            {
                m_VisibleColumns = value;

                List<string> supportedColumns = new List<string>();
                foreach (ResultAttribute ra in this.m_definition.SupportedAttributes)
                {
                    supportedColumns.Add(this.m_definition.AbbreviatedName(ra));
                }

                foreach (string visibleColumn in m_VisibleColumns)
                {
                    UltraDataRow dataRow = m_DataSource.Rows.Add(
                        new object[] { true, null, visibleColumn, null });
                    // Same rules as the HiddenColumns setter, except that these rows start
                    // checked.
                    if (supportedColumns.Contains(visibleColumn))
                    {
                        ResultAttribute definedAttribute =
                            m_definition.AttributeFromAbbreviatedName(
                            visibleColumn);

                        dataRow[Resource1.Column_Category] =
                            m_definition.Category(definedAttribute);
                        dataRow[Resource1.Column_Description] =
                            m_definition.Description(definedAttribute);
                    }
                }
            }
        }

        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            foreach (UltraGridRow row in this.compoundColumnGrid.Rows)
            {
                row.Cells[Resource1.Column_Selected].Value = true;
                // Update commits the edited cell to the bound data row, which is what the
                // VisibleColumns and HiddenColumns getters read.
                row.Update();
            }
        }

        private void buttonDeselectAll_Click(object sender, EventArgs e)
        {
            foreach (UltraGridRow row in this.compoundColumnGrid.Rows)
            {
                row.Cells[Resource1.Column_Selected].Value = false;
                row.Update();
            }
        }

        private void buttonSelectHighlighted_Click(object sender, EventArgs e)
        {
            foreach (UltraGridRow row in this.compoundColumnGrid.Rows)
            {
                // A row counts as highlighted if the whole row is selected or just its Selected
                // cell is, so cell selection in the check-box column also works.
                if (row.Selected || row.Cells[Resource1.Column_Selected].Selected)
                {
                    row.Cells[Resource1.Column_Selected].Value = true;
                    row.Update();
                }
            }
        }

        private void buttonDeselectHighlighted_Click(object sender, EventArgs e)
        {
            foreach (UltraGridRow row in this.compoundColumnGrid.Rows)
            {
                if (row.Selected || row.Cells[Resource1.Column_Selected].Selected)
                {
                    row.Cells[Resource1.Column_Selected].Value = false;
                    row.Update();
                }
            }
        }
    }

}
