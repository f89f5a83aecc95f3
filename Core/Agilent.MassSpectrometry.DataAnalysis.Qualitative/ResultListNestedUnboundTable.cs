namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

using Infragistics.Win.UltraWinGrid;



  /// <summary>
  /// An abstract class for nested unbound tables
  /// </summary>
  public abstract partial class ResultListNestedUnboundTable : UnboundTable, IUINestedTableDisplay, IUIFormulaResultsDisplay
  {
      #region Constants

      /// <summary>
      /// Key of the identifier column at the top level.
      /// </summary>
      protected const string TopLevel_IdKey = "ExternalKey";

      #endregion

      #region Construction

      /// <summary>
      /// Creates an instance of ResultListNestedUnboundTable.
      /// </summary>
      protected ResultListNestedUnboundTable()
      { }

      #endregion

      #region Protected Event

      /// <summary>
      /// Event occurring when the Selected Formula has changed
      /// </summary>
      protected event UIFormulaSelectedChangedEventHandler m_ChangeSelectedFormulaEvent;

      #endregion

      #region Protected Fields

      /// <summary>
      /// List of nested columns that are sorted by default.
      /// </summary>
      protected List<SortedTableColumns> m_DefaultSortColumnKeys = new List<SortedTableColumns>();

      /// <summary>
      /// Expanded rows of dataitems
      /// </summary>
      protected List<int> m_expandedDataItemIds = new List<int>();

      #endregion

      #region Event Handling methods

      /// <summary>
      /// Remove the data item corresponding to the collapsed row from the list of expanded rows
      /// </summary>
      /// <param name="sender"> The object where the event originated</param>
      /// <param name="e"> The event arguments </param>
      protected void Grid_BeforeRowCollapsed(object sender, CancelableRowEventArgs e)
      {
          // Rows whose Tag is not an IDataItem are not tracked in the expanded list.
          IDataItem item = e.Row.Tag as IDataItem;
          if (item != null)
          {
              DeleteDataItemReferenceFromExpandedList(item);
          }
      }

      /// <summary>
      /// Delete Dataitem reference from the list of expanded rows
      /// </summary>
      /// <param name="dataitem"> the <see cref="IDataItem"/> to be deleted</param>
      protected void DeleteDataItemReferenceFromExpandedList(IDataItem dataitem)
      {
          try
          {
              // List.Remove returns false when the ID is absent and removes only the first match,
              // so collapsing a row that was never recorded changes nothing.
              m_expandedDataItemIds.Remove(dataitem.ItemID);
          }
          catch (Exception)
          { }
      }

      #endregion

      #region Protected Methods

      /// <summary>
      /// Gets or sets whether the check mark status column is shown.
      /// When hidden, the column is kept in the list of permanently hidden columns.
      /// </summary>
      protected override bool VShowCheckMarkStatusColumn
      {
          get
          {
              return base.VShowCheckMarkStatusColumn;
          }
          set
          {
              string enumString = BaseUtilities.GetEnumString(QualTableStrings.ShowHide, true);
              // The show/hide column is tracked by its enum string in the permanently hidden list.
              // Showing it removes the entry and hiding it adds the entry, without duplicating it.
              if (value)
              {
                  if (m_PermenentlyHiddenColumnNames.Contains(enumString))
                  {
                      m_PermenentlyHiddenColumnNames.Remove(enumString);
                  }
              }
              else
              {
                  if (!m_PermenentlyHiddenColumnNames.Contains(enumString))
                  {
                      m_PermenentlyHiddenColumnNames.Add(enumString);
                  }
              }  
              // The base setter is called only before a dataset is loaded. Once a dataset exists,
              // the column's visibility follows the hidden list instead.
              if (m_DataSet == null)
              {
                  base.VShowCheckMarkStatusColumn = value;
              }
          }
      }


      /// <summary>
      /// Assigns permentlyHiddenColumns based on the active relations and chaptered columns
      /// </summary>
      /// <param name="dataSet">active dataset.</param>
      protected void AssignDynamicPermenentlyHiddenColumnNames(DataSet dataSet)
      {
          try
          {
              // The relation name is hidden too because the grid shows each relation as a
              // chaptered column keyed by that name. The parent and child key columns are hidden
              // because they only link the levels.
              foreach (DataRelation rel in dataSet.Relations)
              {
                  if (!m_PermenentlyHiddenColumnNames.Contains(rel.RelationName))
                  {
                      m_PermenentlyHiddenColumnNames.Add(rel.RelationName);
                  }

                  foreach (DataColumn col in rel.ParentColumns)
                  {
                      if (!m_PermenentlyHiddenColumnNames.Contains(col.ColumnName))
                      {
                          m_PermenentlyHiddenColumnNames.Add(col.ColumnName);
                      }
                  }
                  foreach (DataColumn col in rel.ChildColumns)
                  {
                      if (!m_PermenentlyHiddenColumnNames.Contains(col.ColumnName))
                      {
                          m_PermenentlyHiddenColumnNames.Add(col.ColumnName);
                      }
                  }
              }

              // Chaptered columns that are not named by a relation are also added to the list, so
              // every nested-band column stays hidden.
              foreach (UltraGridBand band in m_TableGrid.DisplayLayout.Bands)
              {
                  foreach (UltraGridColumn col in band.Columns)
                  {
                      if (col.IsChaptered)
                      {
                          if (!m_PermenentlyHiddenColumnNames.Contains(col.Key))
                          {
                              m_PermenentlyHiddenColumnNames.Add(col.Key);
                          }
                      }
                  }
              }
              // This pass runs only after the list is complete, so a name collected from any
              // relation hides its column in every band that has a column with that key. Bands
              // without that column are skipped.
              foreach (UltraGridBand band in m_TableGrid.DisplayLayout.Bands)
              {
                  foreach (string colName in m_PermenentlyHiddenColumnNames)
                  {
                      if (band.Columns.Exists(colName))
                      {
                          // Columns are only ever hidden here, never unhidden. Names already in
                          // the list stay hidden through later calls, and duplicates are never
                          // added.
                          if (!band.Columns[colName].Hidden)
                          {
                              band.Columns[colName].Hidden = true;
                          }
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
      /// Gets Column Headers and tooltip.
      /// </summary>
      protected override void Call_SetColumnHeaderCaptionAndTooltips()
      {
          if (m_TableLayoutChanged != null)
          {
              ICompound compound = m_TableLayoutChanged as ICompound;
              // The base captions are set before any level-1 work, so a layout that is not an
              // ICompound still gets its top-level headers.
              base.Call_SetColumnHeaderCaptionAndTooltips();
              if (compound == null)
              {
                  return;
              }

              IResultAttributeDefinitions combinedIdDef = compound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as IResultAttributeDefinitions;
              if (combinedIdDef == null)
              {
                  return;
              }

              // The combined-ID definitions for the nested band come from the next level, which is
              // why they are applied to band 1.
              combinedIdDef = combinedIdDef.NextLevel;
              if (combinedIdDef == null)
              {
                  return;
              }

              SetColumnHeaderCaptionAndTooltips(combinedIdDef, 1);
              SetBand_Formats(false);
              // The pending layout is cleared only after band 1 is formatted. Each early return
              // above leaves it set, so the next call retries.
              m_TableLayoutChanged = null;
          }
      }

      /// <summary>
      /// Reset is always called.
      /// </summary>
      protected override void VReset()
      {
          try
          {
              Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
              base.VReset();
              // The expanded IDs are cleared after the base reset, so no row is reopened from the
              // previous data.
              this.m_expandedDataItemIds.Clear();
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
      /// Unsort all columns.
      /// </summary>
      /// <param name="level">
      /// level to unsort.
      /// </param>
      protected override void VUnsortAllColumns(int level)
      {
          // Unsorting restores the default sort columns rather than leaving the level unsorted.
          this.UnsortAllColumns_Utility(level, this.m_DefaultSortColumnKeys);
      }

      #endregion

       #region IUINestedTableDisplay Members

      /// <summary>
      /// Gets or sets if view style should be horizontal?
      /// </summary>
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
      /// Gets or sets if view style should be horizontal
      /// </summary>
      protected virtual bool VNestHorizontally
      {
          get
          {
              // Any view style other than Horizontal reads as false.
              return this.m_TableGrid.DisplayLayout.ViewStyleBand == ViewStyleBand.Horizontal;
          }

          set
          {
              if (value)
              {
                  this.m_TableGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Horizontal;
              }
              else
              {
                  this.m_TableGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;
              }
          }
      }

      /// <summary>
      /// Expand Rows
      /// </summary>
      /// <param name="allRows">
      /// Should all rows be expanded?
      /// </param>
      void IUINestedTableDisplay.ExpandRows(bool allRows)
      {
          this.VExpandRows(allRows);
      }

      /// <summary>
      /// Expand Rows
      /// </summary>
      /// <param name="allRows">
      /// Should all rows be expanded?
      /// </param>
      protected virtual void VExpandRows(bool allRows)
      {
          if (allRows)
          {
              // This expands every row in every band. The other branch expands only the selected
              // rows and their descendants.
              this.m_TableGrid.Rows.ExpandAll(true);
          }
          else
          {
              foreach (UltraGridRow row in this.m_TableGrid.Selected.Rows)
              {
                  row.ExpandAll();
              }
          }
      }

      /// <summary>
      /// Show level
      /// </summary>
      /// <param name="level">
      /// level at which to show.
      /// </param>
      void IUINestedTableDisplay.ShowLevel(int level)
      {
          this.VShowLevel(level);
      }

      /// <summary>
      /// Expand all rows until a specified level
      /// </summary>
      /// <param name="level">
      /// until which to expand
      /// </param>
      protected virtual void VShowLevel(int level)
      {
          for (int i = 0; i < this.m_TableGrid.DisplayLayout.Bands.Count; i++)
          {
              // Only data rows are visited, so group-by and other non-data rows keep their state.
              var rowEnumerator = this.m_TableGrid.DisplayLayout.Bands[i].GetRowEnumerator(GridRowType.DataRow);
              foreach (UltraGridRow row in rowEnumerator)
              {
                  if (i >= level)
                  {
                      row.Expanded = false;
                  }
                  else
                  {
                      // Rows in bands above the requested level are expanded and rows in that band
                      // and deeper are collapsed, so level 0 collapses everything and level 1
                      // opens only the top rows. For example, with three bands and level 2, bands
                      // 0 and 1 are expanded and band 2 is collapsed.
                      row.Expanded = true;
                  }
              }
          }
      }

      /// <summary>
      /// Collapse Rows
      /// </summary>
      /// <param name="allRows">
      /// Should all rows be collapsed?
      /// </param>
      void IUINestedTableDisplay.CollapseRows(bool allRows)
      {
          this.VCollapseRows(allRows);
      }

      /// <summary>
      /// Collapse Rows
      /// </summary>
      /// <param name="allRows">
      /// Should all rows be collapsed?
      /// </param>
      protected virtual void VCollapseRows(bool allRows)
      {
          if (allRows)
          {
              // Passing false collapses the rows without the recursive flag used in VExpandRows,
              // which passes true.
              this.m_TableGrid.Rows.CollapseAll(false);
          }
          else
          {
              // Collapse everything but the selected rows
              bool recursively = false;
              // Bands are walked from the top down, collapsing every unselected row. Once a band
              // has held a selected row, the loop stops after that band, so deeper bands keep
              // their state and the expanded children of the selection stay open.
              foreach (UltraGridBand band in this.m_TableGrid.DisplayLayout.Bands)
              {
                  var bandRowEnumerator = band.GetRowEnumerator(GridRowType.DataRow);
                  foreach (UltraGridRow row in bandRowEnumerator)
                  {
                      if (row.Selected)
                      {
                          // if any child rows are selected they should already be expanded
                          // and we don't want to disturb them, so we need to set a flag
                          // and exit the loops
                          recursively = true;
                      }
                      else
                      {
                          row.Expanded = false;
                      }
                  }

                  if (recursively)
                  {
                      break;
                  }
              }

              // This runs after the collapse pass because that pass may have closed the parents of
              // selected rows. Walking up ParentRow reopens every ancestor so each selected row
              // stays visible.
              foreach (UltraGridRow rowBeingSelected in this.m_TableGrid.Selected.Rows)
              {
                  UltraGridRow parentRow = rowBeingSelected.ParentRow;
                  while (parentRow != null)
                  {
                      parentRow.Expanded = true;
                      parentRow = parentRow.ParentRow;
                  }
              }
          }
      }

      /// <summary>
      /// Visible Nested Columns
      /// </summary>
      /// <returns>
      /// Visible nested columns
      /// </returns>
      string[][] IUINestedTableDisplay.VisibleNestedColumns()
      {
          return this.VVisibleNestedColumns();
      }

      /// <summary>
      /// Visible Nested Column
      /// </summary>
      /// <returns>
      /// Visible nested columns
      /// </returns>
      protected virtual string[][] VVisibleNestedColumns()
      {
          try
          {
              // The array has one slot per band, filled by band.Index, so level n of the result
              // describes band n. Any exception yields null rather than a partial array.
              string[][] visibleCols = new string[this.m_TableGrid.DisplayLayout.Bands.Count][];
              foreach (UltraGridBand band in this.m_TableGrid.DisplayLayout.Bands)
              {
                  visibleCols[band.Index] = this.GetVisibleColumns(band.Index);
              }

              return visibleCols;
          }
          catch (Exception ex)
          {
              Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
              return null;
          }
      }

      /// <summary>
      /// Sorted Nested columns
      /// </summary>
      /// <returns>
      /// Sorted Nested columns
      /// </returns>
      SortedTableColumns[][] IUINestedTableDisplay.SortedNestedColumns()
      {
          return this.VSortedNestedColumns();
      }

      /// <summary>
      /// Sorted nested columns
      /// </summary>
      /// <returns>
      /// Sorted nested columns
      /// </returns>
      protected virtual SortedTableColumns[][] VSortedNestedColumns()
      {
          try
          {
              // This is laid out like the visible columns, one entry per band by band.Index. Any
              // exception returns null.
              SortedTableColumns[][] sortedCols = new SortedTableColumns[this.m_TableGrid.DisplayLayout.Bands.Count][];
              foreach (UltraGridBand band in this.m_TableGrid.DisplayLayout.Bands)
              {
                  sortedCols[band.Index] = this.GetSortedColumns(band.Index);
              }

              return sortedCols;
          }
          catch (Exception ex)
          {
              Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
              return null;
          }
      }

      /// <summary>
      /// Update rows.
      /// </summary>
      void IUINestedTableDisplay.UpdateRows()
      {
          this.VUpdateRows();
      }

      /// <summary>
      /// Update rows; nothing to do in this class.
      /// </summary>
      protected virtual void VUpdateRows()
      {
      }

      #endregion

      #region IUIFormulaResultsDisplay Methods

      /// <summary>
      /// Event occurring when the Selected Formula is changed
      /// </summary>
      event UIFormulaSelectedChangedEventHandler IUIFormulaResultsDisplay.ChangeSelectedFormulaEvent
      {
          add
          {
              this.m_ChangeSelectedFormulaEvent += value;
          }

          remove
          {
              this.m_ChangeSelectedFormulaEvent -= value;
          }
      }

      /// <summary>
      /// Fires the event occurring when the Selected Formula is changed
      /// </summary>
      /// <param name="e">
      /// Event arguments.
      /// </param>
      protected void FireChangeSelectedFormulaEvent(UIFormulaSelectedChangedEventArgs e)
      {
          try
          {
              Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
              // Handlers run synchronously on the caller's thread before this method returns.
              // Exceptions are traced and rethrown to the caller.
              EventHelper.FireEventSynchronously(this.m_ChangeSelectedFormulaEvent, this, e);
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
      /// Gets the parent level data for builders to be shown highlighted.
      /// </summary>
      int[] IUIFormulaResultsDisplay.HighlightedMassData
      {
          get
          {
              // This always returns an empty array, so no parent-level mass is highlighted.
              return new List<int>().ToArray();
          }
      }

      #endregion

      private DataSet MakeFakeDataSet_3Levels()
      {
          DataSet fds = new DataSet("Test data for different tables at 2nd level");
          // The locale is set to the UI culture, so sorting and comparisons in the sample data
          // follow that culture.
          fds.Locale = CultureInfo.CurrentUICulture;
          fds.Tables.Add("MassTable");
          fds.Tables.Add("FormulaTable");
          fds.Tables.Add("Sequence");
          fds.Tables.Add("ProductIon");
          // Create columns and primary key of the table
          DataColumn keyCol = new DataColumn("ID", typeof(int));
          fds.Tables["MassTable"].Columns.Add(keyCol);
          fds.Tables["MassTable"].PrimaryKey = new DataColumn[] { keyCol };
          keyCol = new DataColumn("Mass", typeof(int));
          fds.Tables["MassTable"].Columns.Add(keyCol);

          // Create columns and primary key of the table
          keyCol = new DataColumn("ID_Mass", typeof(int));
          fds.Tables["FormulaTable"].Columns.Add(keyCol);
          keyCol = new DataColumn("ID", typeof(int));
          fds.Tables["FormulaTable"].Columns.Add(keyCol);
          keyCol = new DataColumn("Formula", typeof(string));
          fds.Tables["FormulaTable"].Columns.Add(keyCol);
          keyCol = new DataColumn("Best", typeof(bool));
          fds.Tables["FormulaTable"].Columns.Add(keyCol);
          fds.Tables["FormulaTable"].PrimaryKey = new DataColumn[]
          {
              fds.Tables["FormulaTable"].Columns["ID_Mass"],
              fds.Tables["FormulaTable"].Columns["ID"]
          };
          // Create columns and primary key of the table
          keyCol = new DataColumn("ID_Mass", typeof(int));
          fds.Tables["Sequence"].Columns.Add(keyCol);
          keyCol = new DataColumn("ID", typeof(int));
          fds.Tables["Sequence"].Columns.Add(keyCol);
          keyCol = new DataColumn("Sequence", typeof(string));
          fds.Tables["Sequence"].Columns.Add(keyCol);
          keyCol = new DataColumn("Precursor", typeof(int));
          fds.Tables["Sequence"].Columns.Add(keyCol);
          keyCol = new DataColumn("Product", typeof(int));
          fds.Tables["Sequence"].Columns.Add(keyCol);
          fds.Tables["Sequence"].PrimaryKey = new DataColumn[] { fds.Tables["Sequence"].Columns["ID_Mass"], fds.Tables["Sequence"].Columns["ID"] };
          // Create columns and primary key of the table
          keyCol = new DataColumn("ID_Mass", typeof(int));
          fds.Tables["ProductIon"].Columns.Add(keyCol);
          keyCol = new DataColumn("ID_Sequence", typeof(int));
          fds.Tables["ProductIon"].Columns.Add(keyCol);
          keyCol = new DataColumn("ID", typeof(int));
          fds.Tables["ProductIon"].Columns.Add(keyCol);
          keyCol = new DataColumn("Ion", typeof(string));
          fds.Tables["ProductIon"].Columns.Add(keyCol);
          fds.Tables["ProductIon"].PrimaryKey = new DataColumn[] { fds.Tables["ProductIon"].Columns["ID_Mass"], fds.Tables["ProductIon"].Columns["ID_Sequence"], fds.Tables["ProductIon"].Columns["ID"] };

          // Index 0 is skipped because f starts at 1, so the masses 113, 217 and 319 get IDs 1 to
          // 3.
          int[] masses = new int[4] { 0, 113, 217, 319 };
          int f = 1;
          string[] formulas = new string[11] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K" };
          int grandchild = 1;
          int forms = 10;
          bool bestformula = true;

          int seqs = 100;
          string[] seqss = new string[10] { "Z", "Y", "X", "W", "V", "U", "T", "S", "R", "Q" };
          int grandgrandchild = 1;
          Random rand = new Random();
          int production = 1000;


          for (; f < masses.Length; f++)
          {
              fds.Tables["MassTable"].Rows.Add(new object[] { f, masses[f] });
              bestformula = true;
              int forms_3 = 3;
              while (forms_3 > 0)
              {
                  // Each mass gets three formulas with IDs going up by 10 across the whole table
                  // (10 to 90), and only the first formula of each mass has Best set to true. The
                  // formula letter advances from index 1 for all nine rows.
                  fds.Tables["FormulaTable"].Rows.Add(new object[] { f, forms, formulas[grandchild], bestformula });
                  forms_3--;
                  grandchild++;
                  forms += 10;
                  bestformula = false;
              }
              int seqs_3 = 3;
              while (seqs_3 > 0)
              {
                  // Sequence IDs run 100 to 180 in steps of 10, one label per row from index 1.
                  // Each sequence gets two product ions whose IDs keep rising from 1000 to 1017.
                  fds.Tables["Sequence"].Rows.Add(new object[] { f, seqs, seqss[grandgrandchild], rand.Next(), rand.Next() });
                  fds.Tables["ProductIon"].Rows.Add(new object[] { f, seqs, production++, rand.Next() });
                  fds.Tables["ProductIon"].Rows.Add(new object[] { f, seqs, production++, rand.Next() });
                  seqs_3--;
                  grandgrandchild++;
                  seqs += 10;
              }
          }
          try
          {
              // create mass to formula relation..
              DataRelation fdr = new DataRelation("MassToFormula",
                  fds.Tables["MassTable"].Columns["ID"],
                  fds.Tables["FormulaTable"].Columns["ID_Mass"]);
              // add it to the dataset.
              fds.Relations.Add(fdr);
              // create mass to sequence relation..
              fdr = new DataRelation("MassToSequence",
                  fds.Tables["MassTable"].Columns["ID"],
                  fds.Tables["Sequence"].Columns["ID_Mass"]);
              // add it to the dataset.
              fds.Relations.Add(fdr);
              // create sequence to product ion relation..
              fdr = new DataRelation("SequenceToProductIon",
                  new DataColumn[] { fds.Tables["Sequence"].Columns["ID"], fds.Tables["Sequence"].Columns["ID_Mass"] },
                  new DataColumn[] { fds.Tables["ProductIon"].Columns["ID_Sequence"], fds.Tables["ProductIon"].Columns["ID_Mass"] });
              // add it to the dataset.
              fds.Relations.Add(fdr);
          }
          catch
          {
              throw;
          }
          return fds;
      }

      private DataSet MakeFakeDataSet_2AtSecondLevel()
      {
          DataSet fds = new DataSet("Test data for NestedBoundTable");
          fds.Locale = CultureInfo.CurrentUICulture;
          fds.Tables.Add("MassTable");
          fds.Tables.Add("FormulaTable");
          fds.Tables.Add("MSDetailsTable");
          // Create columns and primary key of the table
          DataColumn fCol = new DataColumn("ID", typeof(int));
          fds.Tables["MassTable"].Columns.Add(fCol);
          fds.Tables["MassTable"].PrimaryKey = new DataColumn[] { fCol };
          fCol = new DataColumn("Mass", typeof(int));
          fds.Tables["MassTable"].Columns.Add(fCol);

          // Create columns and primary key of the table
          fCol = new DataColumn("ID_Mass", typeof(int));
          fds.Tables["FormulaTable"].Columns.Add(fCol);
          fCol = new DataColumn("ID", typeof(int));
          fds.Tables["FormulaTable"].Columns.Add(fCol);
          fCol = new DataColumn("Formula", typeof(string));
          fds.Tables["FormulaTable"].Columns.Add(fCol);
          fCol = new DataColumn("Best", typeof(bool));
          fds.Tables["FormulaTable"].Columns.Add(fCol);
          fds.Tables["FormulaTable"].PrimaryKey = new DataColumn[] { fds.Tables["FormulaTable"].Columns["ID_Mass"],
                      fds.Tables["FormulaTable"].Columns["ID"]};
          // Create columns and primary key of the table
          fCol = new DataColumn("ID_Mass", typeof(int));
          fds.Tables["MSDetailsTable"].Columns.Add(fCol);
          fCol = new DataColumn("ID", typeof(int));
          fds.Tables["MSDetailsTable"].Columns.Add(fCol);
          fCol = new DataColumn("Cluster", typeof(int));
          fds.Tables["MSDetailsTable"].Columns.Add(fCol);
          fCol = new DataColumn("Abundance", typeof(int));
          fds.Tables["MSDetailsTable"].Columns.Add(fCol);
          fds.Tables["MSDetailsTable"].PrimaryKey = new DataColumn[] { fds.Tables["MSDetailsTable"].Columns["ID_Mass"], 
                                                                         fds.Tables["MSDetailsTable"].Columns["ID"]};

          int[] masses = new int[4] { 0, 113, 217, 319 };
          int f = 1;
          // Index 0 is never used because grandchild starts at 1, so the nine formulas get the
          // letters from index 1 onward.
          string[] formulas = new string[10] { "z", "A", "B", "C", "D", "E", "F", "G", "H", "I" };
          int grandchild = 1;
          int forms = 10;
          int msdetails = 100;
          bool bestformula = true;
          int clusternum = 1;
          Random rand = new Random();
          int abund = 2;

          for (; f < masses.Length; f++)
          {
              fds.Tables["MassTable"].Rows.Add(new object[] { f, masses[f] });
              bestformula = true;
              int forms_3 = 3;
              while (forms_3 > 0)
              {
                  fds.Tables["FormulaTable"].Rows.Add(new object[] { f, forms, formulas[grandchild], bestformula });
                  forms_3--;
                  grandchild++;
                  forms += 10;
                  bestformula = false;
              }
              int msdetail_3 = 3;
              while (msdetail_3 > 0)
              {
                  abund = rand.Next();
                  // The MS detail IDs run 100 to 900 in steps of 100. The cluster number goes up
                  // only after an even random abundance, so consecutive rows can share a cluster.
                  fds.Tables["MSDetailsTable"].Rows.Add(new object[] { f, msdetails, clusternum, abund });
                  if (abund % 2 == 0)
                  {
                      clusternum++;
                  }
                  msdetail_3--;
                  msdetails += 100;
              }
          }
          try
          {
              DataRelation fdr = new DataRelation("MassToFormula",
                  fds.Tables["MassTable"].Columns["ID"],
                  fds.Tables["FormulaTable"].Columns["ID_Mass"]);
              // add it to the dataset.
              fds.Relations.Add(fdr);
              // create mass to MS details relation..
              fdr = new DataRelation("MassToMSDetails",
                  fds.Tables["MassTable"].Columns["ID"],
                  fds.Tables["MSDetailsTable"].Columns["ID_Mass"]);
              // add it to the dataset.
              fds.Relations.Add(fdr);
          }
          catch
          {
              throw;
          }
          return fds;
      }
  }
}
