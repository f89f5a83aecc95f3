using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
   public partial class ModificationSummary : UserControl
   {
      #region Constructor
      public ModificationSummary()
      {
         InitializeComponent();
      }
      #endregion

      #region Members
      private PSetSequenceDefinition m_OriginalSeqDef;
      private PSetSequenceDefinition m_CurrentSeqDef;

      const string NTerminusSymbol = "^";
      const string CTerminusSymbol = "$";
      #endregion

      #region Methods
      public void LoadList(IChemDataDictionary m_currDD)
      {
         // Reloading replaces the whole list. Items are not merged with a previous load.
         m_lstViewMod.Items.Clear();
         IModification[] mods = m_currDD.GetAllModification();
         ListViewItem lsi = new ListViewItem();
         // Set the view of m_lstViewMod to "Details".
         m_lstViewMod.View = View.Details;
         for (int i = 0; i < mods.Length; i++)
         {
            string ModSiteSpecificity = "";
            lsi = new ListViewItem(mods[i].ModificationName);
            lsi.SubItems.Add(mods[i].ModificationLossFormula);
            lsi.SubItems.Add(mods[i].ModificationGainFormula);
            // Both masses are written with six decimals. The column sorter parses these strings
            // back, so the number formatting and the sorting must stay compatible.
            lsi.SubItems.Add(String.Format("{0:F6}", mods[i].ModificationDeltaMass));
            lsi.SubItems.Add(String.Format("{0:F6}", mods[i].ModificationDeltaAvgMass));
            for (int j = 0; j < mods[i].ModificationSpecificity.Length; j++)
            {
               // Sites are comma-separated with no trailing comma. A modification with no
               // specificity gets an empty cell.
               if (j != 0)
                  ModSiteSpecificity += ",";
               // Specificity characters are compared as one-character strings. Terminus markers
               // are shown by the name the dictionary stores for them, and every other residue is
               // shown as its own symbol.
               if (mods[i].ModificationSpecificity[j].ToString() == NTerminusSymbol)
               {
                  ModSiteSpecificity += m_currDD.GetAminoAcid(NTerminusSymbol).AminoAcidName;
               }
               else if (mods[i].ModificationSpecificity[j].ToString() == CTerminusSymbol)
               {
                  ModSiteSpecificity += m_currDD.GetAminoAcid(CTerminusSymbol).AminoAcidName;
               }
               else
               {
                  ModSiteSpecificity += mods[i].ModificationSpecificity[j].ToString();
               }
            }
            lsi.SubItems.Add(ModSiteSpecificity);
            m_lstViewMod.Items.Add(lsi);
         }
         // The sorter is attached after all items are added, so the list is not re-sorted once per
         // insertion. Until a header is clicked it sorts column 0 ascending.
         m_lstViewMod.ListViewItemSorter = lvwColumnSorter;
      }
      #endregion

      /// <summary>
      /// Clicking the column that is already sorted flips its direction. Clicking a different
      /// column always starts ascending.
      /// </summary>
      private void m_lstViewMod_ColumnClick(object sender, ColumnClickEventArgs e)
      {
         // Determine if clicked column is already the column that is being sorted.
         if (e.Column == lvwColumnSorter.SortColumn)
         {
            // Reverse the current sort direction for this column.
            if (lvwColumnSorter.Order == SortOrder.Ascending)
            {
               lvwColumnSorter.Order = SortOrder.Descending;
            }
            else
            {
               lvwColumnSorter.Order = SortOrder.Ascending;
            }
         }
         else
         {
            // First ime clicked on this column
            lvwColumnSorter.SortColumn = e.Column;
            lvwColumnSorter.Order = SortOrder.Ascending;
         }
         
         // Perform the sort with these new sort options.
         m_lstViewMod.Sort();
         m_lstViewMod.Refresh();
         
      }

      ListViewColumnSorter lvwColumnSorter = new ListViewColumnSorter();
     
      private void m_lstViewMod_KeyDown(object sender, KeyEventArgs e)
      {
         // Only Ctrl+C is handled here, and other keys pass through unchanged.
         if((e.KeyCode == Keys.C) && (e.Control))
         {
            CopyListViewToClipboard(m_lstViewMod);
         }
      }

      /// <summary>
      /// Copies the header row and then every item, in current display order, as tab-separated
      /// text. Each cell is followed by a tab, including the last one, and each row ends with "\n".
      /// </summary>
      public void CopyListViewToClipboard(ListView lv)
      {
         System.Text.StringBuilder sb = new System.Text.StringBuilder();

         for (int i = 0; i < lv.Columns.Count; i++)
         {
            sb.Append(lv.Columns[i].Text);
            sb.Append("\t");
         }
         sb.Append("\n");

         for (int i = 0; i < lv.Items.Count; i++)
         {
            for (int j = 0; j < lv.Columns.Count; j++)
            {
               // This assumes every item has at least as many subitems as the list has columns.
               // LoadList always adds five subitems, giving six cells in total.
               sb.Append(lv.Items[i].SubItems[j].Text);
               sb.Append("\t");
            }
            sb.Append("\n");
         }
         // Clipboard.SetText needs a single-threaded apartment thread and throws on an empty
         // string. The header row means the text is never empty.
         Clipboard.SetText(sb.ToString());
      }
   }

   /// <summary>
   /// This class is an implementation of the 'IComparer' interface.
   /// </summary>
   public class ListViewColumnSorter : System.Collections.IComparer
   {
      /// <summary>
      /// Specifies the order in which to sort (i.e. 'Ascending').
      /// </summary>
      private SortOrder OrderOfSort;
      /// <summary>
      /// Specifies the column to be sorted
      /// </summary>
      private int ColumnToSort;
      /// <summary>
      /// Case insensitive comparer object
      /// </summary>
      private System.Collections.CaseInsensitiveComparer ObjectCompare;

      private bool bAscending = true;
      /// <summary>
      /// Class constructor.  Initializes various elements
      /// </summary>
      public ListViewColumnSorter()
      {
         // Initialize the column to '0'
         ColumnToSort = 0;

         // Initialize the sort order to 'ascending'
         OrderOfSort = SortOrder.Ascending;

         // Initialize the CaseInsensitiveComparer object
         ObjectCompare = new System.Collections.CaseInsensitiveComparer();

      }
      /// <summary>
      /// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
      /// </summary>
      /// <param name="x">First object to be compared</param>
      /// <param name="y">Second object to be compared</param>
      /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
      public int Compare(object x, object y)
      {
         int compareResult = 0;

         ListViewItem listviewX, listviewY;

         // Cast the objects to be compared to ListViewItem objects
         listviewX = (ListViewItem)x;
         listviewY = (ListViewItem)y;

         // Compare the two items
         if(ColumnToSort != 3 && ColumnToSort != 4)
         {
            compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

            // Calculate correct return value based on object comparison
            if(OrderOfSort == SortOrder.Ascending)
            {
               // Ascending sort is selected, return normal result of compare operation
               return compareResult;
            }
            else
            {
               // Otherwise return negative result of compare operation
               return (-compareResult);
            }
         }
         else
         {
            // ListViewSubItem.ToString() yields the text wrapped as "ListViewSubItem: {text}", so
            // the number is recovered from inside the braces rather than from Text. For
            // "ListViewSubItem: {12.345678}" this gives 12.345678.
            double fX = ParseListItemString(listviewX.SubItems[ColumnToSort].ToString());
            double fY = ParseListItemString(listviewY.SubItems[ColumnToSort].ToString());

            // Compare the two items
            if(OrderOfSort == SortOrder.Ascending)
            {
               if (fX < fY)
                  return (-1);
               else if(fX == fY)
                  return 0;
               return 1;
            }
            else
            {
               if(fX > fY)
                  return (-1);
               else if(fX == fY)
                  return 0;
               return 1;
            }
         }
      }

      /// <summary>
      /// Expects a string ending in '}' with a number between the last '{' and that '}'. It scans
      /// backwards so braces earlier in the string do not matter.
      /// </summary>
      private double ParseListItemString(string psTheString)
      {
         // Find the location of '{' in the string. 
         // This routine would fail if the string is null.
         int iCount = 0;
         int ii;
         for (ii = psTheString.Length - 1; ii >= 0; ii--)
         {
            if (psTheString[ii] == '{')
               break;
            iCount++;
         }

         // Pick up the characters after the '{' and convert them to a number
         // Remove the last character because its a '}'
         return Double.Parse(psTheString.Substring(psTheString.Length - iCount, iCount - 1));
      }

      /// <summary>
      /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
      /// </summary>
      public int SortColumn
      {
         set
         {
            ColumnToSort = value;
         }
         get
         {
            return ColumnToSort;
         }
      }
      /// <summary>
      /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
      /// </summary>
      public SortOrder Order
      {
         set
         {
            OrderOfSort = value;
         }
         get
         {
            return OrderOfSort;
         }
      }
   }
}
