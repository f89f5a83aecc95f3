/*
 * Shows one data item in an editable peak-list table and lets the user commit the edits. The
 * constructor only stores the item, a serialized table layout and the edit kind. On load the
 * layout is applied first, then the item is added to the table. Apply commits the table and raises
 * ApplyTableUpdates while the dialog stays open. OK commits without raising the event, then closes
 * with DialogResult.OK. Callers read the table's updated object through DataObject.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.DataAnalysis.CoreUI;
using Agilent.MassSpectrometry.DataAnalysis;

#endregion

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public partial class EditTableUIDialog : Form
    {
        /// <summary>
        /// Item currently shown; UpdateItem replaces it only when the incoming ItemID matches.
        /// </summary>
        private IDataItem m_dataItem = null;
        /// <summary>
        /// Serialized grid layout; an empty string leaves the table's layout untouched.
        /// </summary>
        private string m_tableLayout = "";

        private EditedItemType m_editItemType;

        /// <summary>Event handler</summary>
        public event EventHandler ApplyTableUpdates;

        public EditTableUIDialog(IDataItem dataitem, string layout, EditedItemType editItemType)
        {
            InitializeComponent();

            m_dataItem = dataitem;
            m_tableLayout = layout;

            m_editItemType = editItemType;
        }

        public IDataItem DataItem
        {
            get { return m_dataItem; }
        }

        public object DataObject
        {
            get
            {
                return m_editableQualTable.UpdatedDataObject;
            }
        }


        public EditedItemType ItemType
        {
            get { return m_editItemType; }
        }

        /// <summary>
        /// Refreshes the table only for the same ItemID; an update for item 7 while item 3 is shown
        /// does nothing.
        /// </summary>
        public void UpdateItem(IDataItem dataItem)
        {
            if (dataItem.ItemID == this.m_dataItem.ItemID)
            {
                this.m_dataItem = dataItem;
                this.AddDataItem();
            }
        }

        #region EventHandlers

        /// <summary>
        /// The layout is applied before the item is added, so the item lands in a table that
        /// already has the restored layout.
        /// </summary>
        private void EditTableUIDialog_Load(object sender, EventArgs e)
        {
            UpdateLayout();
            AddDataItem();
        }

        private void m_btnApply_Click(object sender, EventArgs e)
        {
            // Keeps the dialog above other windows while the commit and the ApplyTableUpdates
            // handlers run; the finally block lowers it again even when the commit throws.
            TopMost = true;
            try
            {
                CommitChanges(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK);
            }
            finally
            {
                TopMost = false;
            }
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // If the commit throws, the message is shown and the dialog stays open with its
                // DialogResult unchanged.
                CommitChanges(false);

                this.DialogResult = DialogResult.OK;
                this.Close();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK);
            }
        }

        #endregion

        #region Routines

        /// <summary>
        /// Pushes the grid edits into the table first, so ApplyTableUpdates handlers can already
        /// read them through DataObject.
        /// </summary>
        private void CommitChanges(bool raiseEvent)
        {
            m_editableQualTable.UpdateTable();
            if (raiseEvent)
            {
                OnApplyChanges();
            }
        }

        private void OnApplyChanges()
        {
            EventHelper.FireEventSynchronously(ApplyTableUpdates, new object[] { this, new EventArgs() });
        }

        private void UpdateLayout()
        {
            try
            {
                IUITableDisplay uiTableDisplay = (IUITableDisplay)m_editableQualTable;

                // Empty layout strings are skipped, and so are strings that convert to an empty
                // stream.
                if (m_tableLayout.Length > 0)
                {
                    System.IO.MemoryStream ms = CoreUtilities.StringToStream(m_tableLayout);
                    if (ms.Length > 0)
                    {
                        uiTableDisplay.TableLayout = ms;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void AddDataItem()
        {
            IUIUpdateDisplay uiUpdateDisplay = (IUIUpdateDisplay)m_editableQualTable;
            try
            {
                // Resume sits in a finally block, so the table is not left paused if AddItem
                // throws.
                uiUpdateDisplay.Pause();
                uiUpdateDisplay.AddItem(m_dataItem, true);
            }
            finally
            {
                uiUpdateDisplay.Resume();
            }
        }

        #endregion
    }
}
