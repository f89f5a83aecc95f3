/*
 * Shows comparison compounds in a grid whose columns fall into three groups: comparison, reference
 * and sample. Each group is pinned to its own column scroll region, and the user cannot split or
 * remove those regions. Comparison columns are filled by the base table. Reference and sample
 * columns come from the differential compound's referenced and sample compounds, each through its
 * own key translator, so the same attribute gets a different column key in each group. After each
 * grid row update, cells are tinted from the match-results text: "R" marks a reference match, "S"
 * a sample match, and both together mark a match in both. The right-click column menu lists only
 * the columns in the region under the mouse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolTip;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  #region class CompareCompoundTable

  /// <summary> CompareCompoundTable, table for showing Comparison Compound data </summary>
  public class CompareCompoundTable : UnboundTable
  {

    #region Static const definitions

    /// <summary>
    /// Keys into the grid layout's Appearances collection; InitializeAppearances creates these
    /// entries and SetRowCellColors looks them up by the same strings.
    /// </summary>
    protected const string APPEARANCE_CELL_MATCHED_BOTH = "APPEARANCE_CELL_MATCHED_BOTH";
    protected const string APPEARANCE_CELL_MATCHED_REFERENCE = "APPEARANCE_CELL_MATCHED_REFERENCE";
    protected const string APPEARANCE_CELL_MATCHED_SAMPLE = "APPEARANCE_CELL_MATCHED_SAMPLE";

    #endregion Static const definitions

    #region constructor(s)

    /// <summary>
    /// Constructor: First chains to Base Classes Constructor
    /// then locks the grid to three column scroll regions
    /// </summary>
    public CompareCompoundTable() : base()
    {
      // Both handlers cancel the event, so the three regions built by
      // CreateAndAssignColumnSplitterRegions stay as laid out.
      m_TableGrid.BeforeColRegionRemoved += new BeforeColRegionRemovedEventHandler(m_TableGrid_BeforeColRegionRemoved);
      m_TableGrid.BeforeColRegionSplit += new BeforeColRegionSplitEventHandler(m_TableGrid_BeforeColRegionSplit);

      // Three regions, one per column group (comparison, reference, sample), matching the indices
      // 0, 1 and 2 used in CreateAndAssignColumnSplitterRegions.
      m_TableGrid.DisplayLayout.MaxColScrollRegions = 3;
    }

    #endregion constructor(s)

    #region Initialize Table COntrol

    /// <summary> InitializeAppearances, overload base InitializeAppearances </summary>
    override protected void InitializeAppearances()
    {
      try
      {
        base.InitializeAppearances();

        // SetRowCellColors calls this method for every row update, so the scan stops early once
        // the three keys exist. Only the first call adds and configures them, while
        // base.InitializeAppearances still runs on every call.
        for (int i = m_TableGrid.DisplayLayout.Appearances.Count - 1; i >= 0; i--)
        {
          Infragistics.Win.Appearance appearance = m_TableGrid.DisplayLayout.Appearances[i];
          if (appearance.Key == APPEARANCE_CELL_MATCHED_BOTH) return;
        }
        m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_MATCHED_BOTH);
        m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_MATCHED_REFERENCE);
        m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_MATCHED_SAMPLE);

        //Initialize the appearance
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_REFERENCE].AlphaLevel = (short)40;
        // The reference tint is a red-to-white vertical gradient at alpha level 40. Sample uses
        // cornflower blue and "both" uses blue, each at 75. All three keep opaque, right-aligned,
        // word-trimmed text.
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_REFERENCE].BackColor = Color.Red;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_REFERENCE].BackColor2 = Color.White;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_REFERENCE].BackColorAlpha = Alpha.UseAlphaLevel;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_REFERENCE].BackGradientStyle = GradientStyle.Vertical;

        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_REFERENCE].ForegroundAlpha = Alpha.Opaque;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_REFERENCE].TextHAlign = Infragistics.Win.HAlign.Right;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_REFERENCE].TextTrimming = Infragistics.Win.TextTrimming.Word;

        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_SAMPLE].AlphaLevel = (short)75;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_SAMPLE].BackColor = Color.CornflowerBlue;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_SAMPLE].BackColor2 = Color.White;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_SAMPLE].BackColorAlpha = Alpha.UseAlphaLevel;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_SAMPLE].BackGradientStyle = GradientStyle.Vertical;

        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_SAMPLE].ForegroundAlpha = Alpha.Opaque;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_SAMPLE].TextHAlign = Infragistics.Win.HAlign.Right;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_SAMPLE].TextTrimming = Infragistics.Win.TextTrimming.Word;

        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_BOTH].AlphaLevel = (short)75;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_BOTH].BackColor = Color.Blue;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_BOTH].BackColor2 = Color.White;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_BOTH].BackColorAlpha = Alpha.UseAlphaLevel;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_BOTH].BackGradientStyle = GradientStyle.Vertical;

        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_BOTH].ForegroundAlpha = Alpha.Opaque;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_BOTH].TextHAlign = Infragistics.Win.HAlign.Right;
        m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_BOTH].TextTrimming = Infragistics.Win.TextTrimming.Word;
      }
      catch
      {
        throw;
      }
    }

    #endregion Initialize Table COntrol

    #region Changes to base Table

    /// <summary>prevents user from creating splitter regions</summary>
    /// <param name="sender">the sender of this event</param>
    /// <param name="e">contains information about the splitter region being split</param>
    void m_TableGrid_BeforeColRegionSplit(object sender, BeforeColRegionSplitEventArgs e)
    {
      e.Cancel = true;
    }

    /// <summary>prevents user from removing splitter regions</summary>
    /// <param name="sender">the sender of this event</param>
    /// <param name="e">contains information about the column region being removed</param>
    void m_TableGrid_BeforeColRegionRemoved(object sender, BeforeColRegionRemovedEventArgs e)
    {
      e.Cancel = true;
    }

    #endregion Changes to base Table

    #region Table data table overrides

    /// <summary> CreateTable </summary>
    protected override void CreateTable(IDataItem dataItem)
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

        // The base builds the comparison columns and row structure with the comparison translator
        // before this class adds the other two groups.
        base.CreateTable(dataItem, m_KeyTranslator_Compar);

        // Only differential compounds get reference and sample columns. The same attribute
        // definitions are added twice, once per translator, so each group gets its own set of
        // column keys.
        IDifferentialCompound iDifferentialCompound = dataItem.DataObj as IDifferentialCompound;
        if (iDifferentialCompound != null)
        {
          IResultAttributeDefinitions iResultAttributeDefinitions = Compound.ResultAttributeDefinitions;
          if (iResultAttributeDefinitions != null)
          {
            AddAllColumnsToTable(m_DataSet.Tables[m_TableName_Compound], iResultAttributeDefinitions, m_KeyTranslator_Ref);
            AddAllColumnsToTable(m_DataSet.Tables[m_TableName_Compound], iResultAttributeDefinitions, m_KeyTranslator_Samp);
          }
        }

        // Runs after every column exists, because region assignment reads each column's
        // translator.
        CreateAndAssignColumnSplitterRegions();
      }
      catch (Exception e)
      {
        Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
        throw;
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    /// <summary> FillInDataRowFrom_DataItem </summary>
    protected override void FillInDataRowFrom_DataItem(DataTable dataTable, DataRow row, IDataItem dataItem)
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

        // Populate the comparison section of the row
        base.FillInDataRowFrom_DataItem(dataTable, row, dataItem, m_KeyTranslator_Compar);

        // For data items that are not differential compounds, only the comparison section is
        // filled.
        IDifferentialCompound iDifferentialCompound = dataItem.DataObj as IDifferentialCompound;
        if (iDifferentialCompound != null)
        {
          // REFERENCE SECTION
          m_KeyTranslator_Compar.ResultAttributeDefinitions = iDifferentialCompound;
          // Storing the definitions on each translator is what later lets
          // Call_SetColumnHeaderCaptionAndTooltips caption the matching column group. A missing
          // referenced or sample compound leaves that translator unchanged.
          IResultAttributes iResultAttributesRef = iDifferentialCompound.ReferencedCompound;
          if (iResultAttributesRef != null)
          {
            m_KeyTranslator_Ref.ResultAttributeDefinitions = iDifferentialCompound.ReferencedCompound;
            FillInCompareDataRowFrom_IResultAttributes(dataTable, row, iResultAttributesRef, m_KeyTranslator_Ref);
          }

          // SAMPLE SECTION
          IResultAttributes iResultAttributesSam = iDifferentialCompound.SampleCompound;
          if (iResultAttributesSam != null)
          {
            m_KeyTranslator_Samp.ResultAttributeDefinitions = iDifferentialCompound.SampleCompound;
            FillInCompareDataRowFrom_IResultAttributes(dataTable, row, iResultAttributesSam, m_KeyTranslator_Samp);
          }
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
      }
    }

    /// <summary> FillInCompareDataRowFrom_IResultAttributes </summary>
    private void FillInCompareDataRowFrom_IResultAttributes(DataTable dataTable, DataRow row, IResultAttributes resultAttributes, ColKeyTranslator colTagTranslator)
    {
      // The same object serves as both the value source and the attribute definitions for its
      // section.
      IResultAttributeDefinitions iResultAttributeDefinitions = resultAttributes as IResultAttributeDefinitions;
      bool suitableForTable = false;
      bool valueFound = false;
      string renamedResultAttribute = null;

      // Walks every supported attribute, so columns can appear here that CreateTable did not add.
      foreach (ResultAttribute resultAttribute in iResultAttributeDefinitions.SupportedAttributes)
      {
        // Any exception for one attribute is swallowed, and that cell keeps what it held; the loop
        // then moves on to the next attribute.
        try
        {
          // The translator's combined key makes the column name unique to its section, so
          // reference and sample values for one attribute land in different columns.
          renamedResultAttribute = colTagTranslator.CombinedColKey(resultAttribute);
          suitableForTable = iResultAttributeDefinitions.SuitableForTable(resultAttribute);
          valueFound = resultAttributes.HasValue(resultAttribute);

          // Only attributes that are table-suitable and actually carry a value are written.
          // Otherwise an existing cell is cleared to DBNull rather than keeping its earlier
          // contents.
          if (suitableForTable && valueFound)
          {
            // The column is created on demand the first time a compound carries this attribute.
            if (!dataTable.Columns.Contains(renamedResultAttribute))
            {
              AddNewColumnToTable(dataTable, iResultAttributeDefinitions, resultAttribute, colTagTranslator);
            }

            // Doubles are rounded to the precision of their value type's units. For example,
            // 123.45678 with PrecisionDigits 2 is stored as 123.46.
            if (typeof(double) == iResultAttributeDefinitions.Type(resultAttribute))
            {
              DataValueType valueType = iResultAttributeDefinitions.DataValueType(resultAttribute);
              IUnitsAndPrecision precision = resultAttributes.UnitsAndPrecision(valueType);
              double valueToSet = (double)resultAttributes.Value(resultAttribute);
              row[renamedResultAttribute] = Math.Round(valueToSet, precision.PrecisionDigits);
            }
            else if (typeof(float) == iResultAttributeDefinitions.Type(resultAttribute))
            {
              DataValueType valueType = iResultAttributeDefinitions.DataValueType(resultAttribute);
              IUnitsAndPrecision precision = resultAttributes.UnitsAndPrecision(valueType);
              // The float is widened for Math.Round and cast back, so the column keeps a float
              // value.
              float valueToSet = (float)resultAttributes.Value(resultAttribute);
              row[renamedResultAttribute] = (float)Math.Round(valueToSet, precision.PrecisionDigits);
            }
            else if (typeof(int) == iResultAttributeDefinitions.Type(resultAttribute))
            {
              int valueToSet = (int)resultAttributes.Value(resultAttribute);
              row[renamedResultAttribute] = valueToSet;
            }
            else
            {
              // Types other than double, float and int are stored as their display string.
              row[renamedResultAttribute] = resultAttributes.ValueString(resultAttribute);
            }
          }
          else
          {
            if (dataTable.Columns.Contains(renamedResultAttribute))
            {
              row[renamedResultAttribute] = DBNull.Value;
            }
          }
        }
        catch
        {
          //ignore
        }
      }
    }

    /// <summary> UpdateGridRowFromDataItem </summary>
    protected override void UpdateGridRowFromDataItem(DataTable dataTable, UltraGridRow gridRow, IDataItem dataItem, bool showHiddenItems, ColKeyTranslator colTagTranslator)
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

        // The base refreshes the row first; colouring then uses the refreshed match-results cell
        // value.
        base.UpdateGridRowFromDataItem(dataTable, gridRow, dataItem, showHiddenItems, colTagTranslator);

        // Do my thing for cell colors
        SetRowCellColors(gridRow);
      }
      catch (Exception e)
      {
        Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
        throw;
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    /// <summary>Call_SetColumnHeaderCaptionAndTooltips</summary>
    protected override void Call_SetColumnHeaderCaptionAndTooltips()
    {
      // Runs only after a layout change is flagged, and clears the flag at the end, so captions
      // are rebuilt once per change.
      if (m_TableLayoutChanged != null)
      {
        // Regions are reassigned first, since the layout change may have added columns that have
        // no region yet.
        CreateAndAssignColumnSplitterRegions();
        if (m_KeyTranslator_Compar.ResultAttributeDefinitions != null)
        {
          // Each group gets captions only when its translator has received definitions from
          // FillInDataRowFrom_DataItem.
          SetColumnHeaderCaptionAndTooltips(m_KeyTranslator_Compar.ResultAttributeDefinitions, 0, m_KeyTranslator_Compar);
        }
        if (m_KeyTranslator_Ref.ResultAttributeDefinitions != null)
        {
          SetColumnHeaderCaptionAndTooltips(m_KeyTranslator_Ref.ResultAttributeDefinitions, 0, m_KeyTranslator_Ref);
        }
        if (m_KeyTranslator_Samp.ResultAttributeDefinitions != null)
        {
          SetColumnHeaderCaptionAndTooltips(m_KeyTranslator_Samp.ResultAttributeDefinitions, 0, m_KeyTranslator_Samp);
        }
        m_TableLayoutChanged = null;
      }
    }

    #endregion Table data table overrides

    #region Dynamic Column Visibility

    /// <summary> VResume </summary>
    /// Wire in auto-show columns
    /// by default - auto show is running
    protected override void VResume()
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

        // Event handling is switched off after the base resume so that showing or hiding columns
        // does not re-enter this logic.
        base.VResume();

        // Prevent us from Re-entering
        EnableAllEvents(false);

        if (VAutoShowColumns)
        {
          ShowOrHideColumnsContainingData(true);
        }

        // After Hiding Columns, update the row filtering of the second column
        if (m_TableGrid.DisplayLayout.Bands[0].Columns.Count > 0)
        {
          // Turns off row filtering on the second column of band 0 once column visibility has been
          // settled.
          m_TableGrid.DisplayLayout.Bands[0].Columns[1].AllowRowFiltering = DefaultableBoolean.False;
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
        // Re-enabled in finally, so events come back on even when the work above throws.
        EnableAllEvents(true);
      }
    }

    #endregion Dynamic Column Visibility

    /// <summary>
    /// Restricts the table context menu columns to those in the splitter region under the mouse
    /// </summary>
    /// <returns>completed table context menu event</returns>
    override protected UIDisplayTableContextMenuEventArgs BuildTableContextMenuEventArgs(
                                                            MouseEventArgs e, List<string> neverShownHeaders, IDataItem dataItem,
                                                            int[] peakNums, IResultAttributeDefinitions resultAttributeDefintions)
    {
      // The base result is built first and is returned unchanged if anything below throws.
      UIDisplayTableContextMenuEventArgs menuArgs = base.BuildTableContextMenuEventArgs(e, neverShownHeaders, dataItem,
                                                                                            peakNums, resultAttributeDefintions);
      try
      {

        QualColumnTag tag = null;
        int splitterRegion = 0;

        // Hit-tests the mouse point to find the column under it; that column's translator gives
        // the region to restrict the menu to.
        UIElement uiElement = m_TableGrid.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
        if (uiElement != null)
        {
          UltraGridColumn col = (UltraGridColumn)uiElement.GetContext(typeof(UltraGridColumn));
          if (col != null)
          {
            tag = col.Tag as QualColumnTag;
            splitterRegion = tag.ColKeyTranslator.SplitterRegion;
          }
        }

        // When no column is under the mouse, splitterRegion is still 0. The first column pinned to
        // region 0 then supplies the attribute definitions.
        if (tag == null)
        {
          foreach (UltraGridColumn gridColumn in m_TableGrid.DisplayLayout.Bands[0].Columns)
          {
            if (gridColumn.Header.ExclusiveColScrollRegion != null && gridColumn.Header.ExclusiveColScrollRegion.Index == splitterRegion)
            {
              tag = gridColumn.Tag as QualColumnTag;
              break;
            }
          }
        }

        IResultAttributeDefinitions results = null;

        if (tag != null)
        {
          results = tag.ColKeyTranslator.ResultAttributeDefinitions;
        }

        // return what the base thinks it is, but with seperator region updated
        List<string> HiddenColumns = new List<string>(menuArgs.HiddenColumns);
        List<string> VisibleColumns = new List<string>(menuArgs.VisibleColumns);

        List<string> newHiddenColumns = new List<string>();
        List<string> newVisibleColumns = new List<string>();

        // only display columns in the same view
        foreach (UltraGridColumn gridColumn in m_TableGrid.DisplayLayout.Bands[0].Columns)
        {
          // Columns with no exclusive region, such as those with ColEntity.None, never appear in
          // the restricted menu.
          if (gridColumn.Header.ExclusiveColScrollRegion != null)
          {
            int region = gridColumn.Header.ExclusiveColScrollRegion.Index;
            if (region == splitterRegion)
            {
              // Matches by header caption against the base lists. A column in the region that is
              // in neither list is dropped, so each list is a subset of the base one.
              if (HiddenColumns.Contains(gridColumn.Header.Caption))
              {
                newHiddenColumns.Add(gridColumn.Header.Caption);
              }
              else if (VisibleColumns.Contains(gridColumn.Header.Caption))
              {
                newVisibleColumns.Add(gridColumn.Header.Caption);
              }
            }
          }
        }

        // Rebuilt rather than edited, keeping the base location, item, peak numbers and indicated
        // column but using the filtered lists and this region's definitions.
        menuArgs = new UIDisplayTableContextMenuEventArgs(menuArgs.Location, menuArgs.DataItem, menuArgs.PeakNumbers,
                                                          0, newHiddenColumns.ToArray(), newVisibleColumns.ToArray(),
                                                          menuArgs.IndicatedColumn, results);
      }
      catch
      {
        //ignore.
      }

      return menuArgs;
    }

    #region Private Functions

    /// <summary> CreateAndAssignColumnSplitterRegions </summary>
    private void CreateAndAssignColumnSplitterRegions()
    {
      // Splits region 0 until there are three regions, leaving existing regions in place; at most
      // three are allowed by the constructor's limit.
      while (m_TableGrid.DisplayLayout.ColScrollRegions.Count < 3)
      {
        m_TableGrid.DisplayLayout.ColScrollRegions[0].Split();
      }

      // Pins each column to its group's region. ColEntity.None columns are left without an
      // exclusive region.
      foreach (UltraGridColumn column in m_TableGrid.DisplayLayout.Bands[0].Columns)
      {
        QualColumnTag tag = column.Tag as QualColumnTag;
        ColKeyTranslator colTagTranslator = tag.ColKeyTranslator;
        switch (colTagTranslator.ColEntity)
        {
          case ColEntity.Comparison:
            column.Header.ExclusiveColScrollRegion = m_TableGrid.DisplayLayout.ColScrollRegions[0];
            break;
          case ColEntity.Reference:
            column.Header.ExclusiveColScrollRegion = m_TableGrid.DisplayLayout.ColScrollRegions[1];
            break;
          case ColEntity.Sample:
            column.Header.ExclusiveColScrollRegion = m_TableGrid.DisplayLayout.ColScrollRegions[2];
            break;
          case ColEntity.None:
          default:
            break;
        }


      }
    }

    /// <summary> SetRowCellColors </summary>
    private void SetRowCellColors(UltraGridRow row)
    {
      try
      {
        // The match-results column of the comparison section drives the colours for the whole row.
        string Key_CmpdMatchResults = m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.CompoundMatchResults);

        // Makes sure the three match appearances exist before they are looked up by key.
        InitializeAppearances();
        bool referenceMatchFound = false;
        bool sampleMatchFound = false;

        UltraGridCell cell = row.Cells[Key_CmpdMatchResults];

        string matchString = cell.Value as string;
        // string.Contains is ordinal and case-sensitive. For example, "RS" sets both flags, "R"
        // only the reference flag, and null or empty sets neither, so the cell gets the none
        // appearance.
        if (!string.IsNullOrEmpty(matchString))
        {
          if (matchString.Contains("R"))
          {
            referenceMatchFound = true;
          }
          if (matchString.Contains("S"))
          {
            sampleMatchFound = true;
          }
        }

        if (referenceMatchFound && sampleMatchFound)
        {
          cell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_BOTH];
        }
        else if (referenceMatchFound)
        {
          cell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_REFERENCE];
        }
        else if (sampleMatchFound)
        {
          cell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_SAMPLE];
        }
        else
        {
          cell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA];
        }

        // Every other cell is tinted by its group. Comparison cells are tinted only when both
        // matches are found, reference cells on "R" and sample cells on "S"; otherwise they get
        // the none appearance.
        foreach (UltraGridCell gridCell in row.Cells)
        {
          // The match-results cell already got its colour above, from both flags together, and
          // must not be replaced by the comparison-group rule.
          if (gridCell.Column.Key == Key_CmpdMatchResults) // dont overwrite the UPPER section formatting
          {
            continue;
          }

          QualColumnTag tag = gridCell.Column.Tag as QualColumnTag;
          ColKeyTranslator colTagTranslator = tag.ColKeyTranslator;

          // A tag without a translator gets the none appearance. ColEntity.None and unknown
          // entities leave the cell's appearance as it was.
          if (null == colTagTranslator)
          {
            gridCell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA];
          }
          else
          {
            switch (colTagTranslator.ColEntity)
            {
              case ColEntity.None:
                continue;

              case ColEntity.Comparison:
                if (referenceMatchFound && sampleMatchFound)
                {
                  gridCell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_BOTH];
                }
                else
                {
                  gridCell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA];
                }
                break;
              case ColEntity.Reference:
                if (referenceMatchFound)
                {
                  gridCell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_REFERENCE];
                }
                else
                {
                  gridCell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA];
                }
                break;
              case ColEntity.Sample:
                if (sampleMatchFound)
                {
                  gridCell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_SAMPLE];
                }
                else
                {
                  gridCell.Appearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA];
                }
                break;
              default:
                continue;
            }
          }
        }

      }
      catch
      {
        throw;
      }
    }

    #endregion Private Functions


  }
  #endregion class CompareCompoundTable
}
