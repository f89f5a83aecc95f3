/*
 * Shows every link from a chemistry data dictionary as one row in a six-column details list.
 * Clicking a header re-sorts the rows, and Ctrl+C copies the whole table to the clipboard.
 * LoadList fills the rows and installs the shared column sorter, which the header-click handler
 * then reconfigures before calling Sort.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis {
    public partial class LinksSummary : UserControl {

        PSetSequenceDefinition m_OriginalSeqDef;
        PSetSequenceDefinition m_CurrentSeqDef;

        public LinksSummary() {
            InitializeComponent();
        }

        private ListViewColumnSorter lvwColumnSorter = new ListViewColumnSorter();

        public void LoadList(IChemDataDictionary m_currDD) {

            // Clearing first makes a repeated call replace the rows rather than append to them.
            m_lstViewLink.Items.Clear();

            ILink[] links = m_currDD.GetAllLink();

            ListViewItem subitem = new ListViewItem();
            foreach (ILink link in links) {
                // Each row gets exactly six cells, one per designer column; the clipboard copy
                // relies on this when it indexes SubItems by column position.
                subitem = new ListViewItem(link.LinkName);
                subitem.SubItems.Add(link.LinkLossFormula);
                subitem.SubItems.Add(link.LinkGainFormula);
                // F6 always gives six decimals in the current culture, so a mass of 1.5 shows as
                // "1.500000".
                subitem.SubItems.Add(String.Format("{0:F6}", link.LinkDeltaMass));
                subitem.SubItems.Add(String.Format("{0:F6}", link.LinkDeltaAvgMass));
                subitem.SubItems.Add(link.LinkSpecificity);
                m_lstViewLink.Items.Add(subitem);
            }

            // The sorter is attached only after all rows are added.
            m_lstViewLink.ListViewItemSorter = lvwColumnSorter;
        }

        private void m_lstViewMod_ColumnClick(object sender, ColumnClickEventArgs e) {
            // A second click on the current column flips the direction. A click on another column
            // restarts at ascending, so clicking column 3 twice gives ascending, then descending.
            if (e.Column == lvwColumnSorter.SortColumn) {
                if (lvwColumnSorter.Order == SortOrder.Ascending) {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            m_lstViewLink.Sort();
            m_lstViewLink.Refresh();
        }

        // Allow the user to press Control-C and the clipboard details listview 
        // to the Clipboard thereby enabling text editors, etc to make use of it.
        private void m_lstViewLink_KeyDown(object sender, KeyEventArgs e) {
            // The Control modifier must be held, so a plain C key press copies nothing.
            if ((e.KeyCode == Keys.C) && (e.Control)) {
                CopyListViewToClipboard(m_lstViewLink);
            }
        }

        // Copy Clipboard details out on the clipboard
        public void CopyListViewToClipboard(ListView lv) {
            StringBuilder sb = new StringBuilder();

            // Columns
            for (int i = 0; i < lv.Columns.Count; i++) {
                sb.Append(lv.Columns[i].Text);
                // Every header and cell is followed by a tab, so each line ends with a trailing
                // tab before its "\n".
                sb.Append("\t");
            }

            sb.Append("\n");

            // Rows
            for (int x = 0; x < lv.Items.Count; x++) {
                for (int y = 0; y < lv.Columns.Count; y++) {
                    sb.Append(lv.Items[x].SubItems[y].Text);
                    sb.Append("\t");
                }

                sb.Append("\n");
            }

            // Send to KeyPressed to Clipboard
            Clipboard.SetText(sb.ToString());
        }
    }

    #region ILink Comparer

    /// <summary>
    /// Orders links by LinkName using string's culture-aware CompareTo.
    /// </summary>
    public class LInksNameComparer : IComparer<ILink> {
        public int Compare(ILink x, ILink y) {
            return x.LinkName.CompareTo(y.LinkName);
        }
    }

    #endregion
}
