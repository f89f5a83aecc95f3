namespace Agilent.MassSpectrometry.DataAnalysis
{
  using System;
  using System.Windows.Forms;
  using System.Diagnostics;
  using System.Collections.Generic;
  using Agilent.MassSpectrometry.DataAnalysis.Properties;

  public class DeconvTimeRangesControl : Agilent.MassSpectrometry.DataAnalysis.BaseUIParamControl, IParamControl
  {
    private static TraceSwitch ts = new TraceSwitch("DeconvTimeRangesControl", "DeconvTimeRangesControl debugging");

    private PSetTimeRangeCollection m_CurrentParamSet;
    private PSetTimeRangeCollection m_OriginalParamSet;
    private PSetExtractChrom m_extractOriginalPSet;
    private PSetExtractChrom m_extractCurrentPSet;


    private bool m_ShowErrorProviderIcons = true;
    private bool m_EventRaised = false;
    private List<string> m_ListOfKeys = new List<string>();
    private List<Control> m_ListOfControls = new List<Control>();

    private System.Windows.Forms.DataGridViewCell m_WarningCellInitialEvent = null;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.DataGridView m_GridRanges;
    private System.Windows.Forms.CheckBox m_checkBoxUseRanges;
    private System.Windows.Forms.DataGridViewTextBoxColumn m_dataGridViewTextBoxColumnStart;
    private System.Windows.Forms.DataGridViewTextBoxColumn m_dataGridViewTextBoxColumnEnd;

    /// <summary>
    /// Constructor. 
    /// </summary>
    public DeconvTimeRangesControl()
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        InitializeComponent();
        AssociateControlsWithParamters();
        m_Timer.Tick += new EventHandler(m_Timer_Tick);
       
        // Two slots are needed, one for the time ranges and one for the chromatogram extraction
        // settings. See the ParameterSets setter.
        m_PSets = new PSetReferences[2];
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }

    }
    
    #region IParamControl Members

    void IParamControl.ForceValidation()
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        DoForcedValidation();
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    /// <summary>
    /// Check if the current parameter sets are equal.
    /// Call before trying to apply parameter sets so we can prevent 
    /// the need to reprocess if the sets are equal.
    /// </summary>
    bool IParamControl.AreParameterSetsEqual()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return AreAllParameterSetsEqual();

    }

    void IParamControl.Default()
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // The UI is refreshed only when defaults were actually applied.
        if (SetParameterSetsToDefault())
        {
          PopulateUIControl(m_CurrentParamSet);
          this.CheckForChangesAndSetIcon();
          this.ResetErrorState();
          ValidateCurrentParameterSet();
        }

      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    string IParamControl.ErrorMessage
    {
      get { return m_ErrorInfo; }
    }

    bool IParamControl.IsCurrentSetValid()
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        return AreCurrentSetsValid();

      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    void IParamControl.Reset()
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // As in Default, the UI is repopulated only on success. Error text is cleared before
        // validation runs again, so only current errors are shown.
        bool result = ResetUIControl();
        if (result == true)
        {
          PopulateUIControl(m_CurrentParamSet);
          this.CheckForChangesAndSetIcon();
          this.ResetErrorState();
          ValidateCurrentParameterSet();
        }

      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    IParameterSet IParamControl.CurrentParameterSet
    {
      // Callers must use ParameterSets. This control works with two sets and has no single current
      // or original set.
      get { throw new NotSupportedException(); }

      set { throw new NotSupportedException(); }
    }

    IParameterSet IParamControl.OriginalParameterSet
    {
      get { throw new NotSupportedException(); }

      set { throw new NotSupportedException(); }
    }

    PSetReferences[] IParamControl.ParameterSets
    {
      get { return m_PSets; }

      set
      {
        if (value == null)
          return;
        foreach(PSetReferences item in value)
        {
          PSetTimeRangeCollection orignalStrip = item.OriginalPSet as PSetTimeRangeCollection;
          if(orignalStrip!=null)
          {
            PSetTimeRangeCollection currentStrip = item.CurrentPSet as PSetTimeRangeCollection;
            if(currentStrip!=null)
            {
              m_OriginalParamSet = orignalStrip;
              m_CurrentParamSet = currentStrip;
              // Slot 0 always holds the time-range sets and slot 1 the extract-chromatogram sets,
              // whatever order the incoming array uses. A pair is taken only when both its
              // original and current sets are of the matching type.
              m_PSets[0].OriginalPSet = m_OriginalParamSet;
              m_PSets[0].CurrentPSet = m_CurrentParamSet;
            }
          }
          PSetExtractChrom originalExtract = item.OriginalPSet as PSetExtractChrom;
          if (originalExtract != null)
          {
            PSetExtractChrom currentExtract = item.CurrentPSet as PSetExtractChrom;
            if (currentExtract != null)
            {
              m_extractOriginalPSet = originalExtract;
              m_extractCurrentPSet = currentExtract;
              m_PSets[1].OriginalPSet = m_extractOriginalPSet;
              m_PSets[1].CurrentPSet = m_extractCurrentPSet;
            }
          }
          
        }
        // If no time-range pair was supplied, m_CurrentParamSet keeps its earlier value.
        // PopulateUIControl then does nothing on null, while the change check would fail on the
        // casts.
        PopulateUIControl(m_CurrentParamSet);
        this.CheckForChangesAndSetIcon();
        this.ValidateCurrentParameterSet();
        // This rearms the one-shot partial-data notification for the newly loaded sets.
        m_EventRaised = false;
      }
    }

    bool IParamControl.ShowErrorProviderIcons
    {
      get
      {
        return m_ShowErrorProviderIcons;
      }
      set
      {
        m_ShowErrorProviderIcons = value;
      }
    }
    /// <summary>
    /// Fires when the values have been changed in a partical state (which
    /// means that the value is not yet acceptable).
    /// </summary>
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
    #endregion

    /// <summary>
    /// method to initialize the parameter collection, needs to add all parameters wkhich can be visible on this page.
    /// </summary>
    private void AssociateControlsWithParamters()
    {
      this.m_checkBoxUseRanges.Tag = PSetTimeRangeCollection.KeyUseRanges;
      this.m_GridRanges.Tag = PSetTimeRangeCollection.KeyRanges;
      

      m_ListOfKeys.Add(PSetTimeRangeCollection.KeyUseRanges);
      m_ListOfKeys.Add(PSetTimeRangeCollection.KeyRanges);

      m_ListOfControls.Add(this.m_checkBoxUseRanges);
      m_ListOfControls.Add(this.m_GridRanges);


    }

    /// <summary>
    /// Add event handlers to the controls on the UI.  
    /// </summary>
    private void EnableEventHandlers()
    {

      this.m_checkBoxUseRanges.CheckedChanged += new EventHandler(m_checkBoxUseRanges_CheckedChanged);
      this.m_GridRanges.UserAddedRow +=new DataGridViewRowEventHandler(m_GridRanges_UserAddedRow);
      this.m_GridRanges.UserDeletingRow +=new DataGridViewRowCancelEventHandler(m_GridRanges_UserDeletingRow);
      this.m_GridRanges.CellValidating +=new DataGridViewCellValidatingEventHandler(m_GridRanges_CellValidating);
      this.m_GridRanges.CellValidated +=new DataGridViewCellEventHandler(m_GridRanges_CellValidated);
      this.m_GridRanges.CellErrorTextChanged +=new DataGridViewCellEventHandler(m_GridRanges_CellErrorTextChanged);
      this.m_GridRanges.SelectionChanged +=new EventHandler(m_GridRanges_SelectionChanged);
    }

    /// <summary>
    /// Remove the event handlers.
    /// </summary>
    private void DisableEventHandlers()
    {
      this.m_checkBoxUseRanges.CheckedChanged -= new EventHandler(m_checkBoxUseRanges_CheckedChanged);
      this.m_GridRanges.UserAddedRow -= new DataGridViewRowEventHandler(m_GridRanges_UserAddedRow);
      this.m_GridRanges.UserDeletingRow -= new DataGridViewRowCancelEventHandler(m_GridRanges_UserDeletingRow);
      this.m_GridRanges.CellValidating -= new DataGridViewCellValidatingEventHandler(m_GridRanges_CellValidating);
      this.m_GridRanges.CellValidated -= new DataGridViewCellEventHandler(m_GridRanges_CellValidated);
      this.m_GridRanges.CellErrorTextChanged -= new DataGridViewCellEventHandler(m_GridRanges_CellErrorTextChanged);
      this.m_GridRanges.SelectionChanged -= new EventHandler(m_GridRanges_SelectionChanged);
    }

    /// <summary>
    /// Populate the UI controls from the input parameter set.
    /// </summary>
    /// <param name="currentPSet">Current parameter set</param>
    private void PopulateUIControl(IPSetRangeCollection currentPSet)
    {

      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      // Handlers are detached while the grid and check box are filled from code. Otherwise Checked
      // and row changes would write back into the set and raise change and validation work midway
      // through.
      DisableEventHandlers();
      try
      {

        if (currentPSet == null)
          return;
         //check box
        m_checkBoxUseRanges.Checked = currentPSet.UseRanges;
        this.m_GridRanges.Enabled = currentPSet.UseRanges;

        //ranges
        this.m_GridRanges.Rows.Clear();
        RangeCollection ranges = currentPSet.Ranges;
        // All rows are added in one call, and the cells are then filled by index. With zero ranges
        // no row is added, because Rows.Add needs a positive count.
        if (ranges.Count > 0)
          this.m_GridRanges.Rows.Add(ranges.Count);

        for (int i = 0; i < ranges.Count; i++)
        {
          IRange range = currentPSet.Ranges[i];
          string start = PrecisionLibrary.Format(
            range.Start, range.DataValueType, range.DataUnit);
          string end = PrecisionLibrary.Format(
            range.End, range.DataValueType, range.DataUnit);
          DataGridViewCellCollection cells = this.m_GridRanges.Rows[i].Cells;
          cells[0].Value = start;
          cells[1].Value = end;
        }

        //if there are no rows, don't select the first and the gridviews want it that way as well
        if (this.m_GridRanges.Rows.Count > 0)
          this.m_GridRanges.Rows[0].Selected = true;
      }
      finally
      {
        // This runs in finally, so handlers are reattached even on the early return for a null
        // set.
        EnableEventHandlers();
      }

    }

    /// <summary>
    /// Enables the control unless the chromatogram is integrated with a type other
    /// than DAD TIC.
    /// </summary>
    protected  override void VRefreshUI()
    {
      if(m_extractCurrentPSet!=null)
      {
        // The control is enabled when integration is off or when the chromatogram type is DAD_TIC.
        // With no extract set the enabled state is left as it is.
        bool isvalue = !m_extractCurrentPSet.Integrate || m_extractCurrentPSet.ChromatogramType == Agilent.MassSpectrometry.DataAnalysis.ChromType.DAD_TIC;
        this.Enabled = isvalue;
      }
      base.VRefreshUI();
    }
    
    /// <summary>
    /// This method validates the current paramter set.  Handles error providers and
    /// calls the change provider update.
    /// </summary>
    private void ValidateCurrentParameterSet()
    {
      try
      {

        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // On an invalid set, both controls go through ProcessInvalidParameter, which is given
        // m_ErrorInfo by ref. That field is what ErrorMessage later returns.
        if (m_CurrentParamSet.Validate())
        {
          CheckForChangesAndSetIcon();
        }
        else
        {
          UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_checkBoxUseRanges,
            this.m_ErrorProvider, this.m_ChangeProvider,
            this.m_WarningProvider, ref m_ErrorInfo, this.m_ToolTip);
          UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_GridRanges,
            this.m_ErrorProvider, this.m_ChangeProvider,
            this.m_WarningProvider, ref m_ErrorInfo, this.m_ToolTip);
        }
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    /// <summary>
    ///Make sure that the text boxes are set back to default colors
    /// </summary>
    private void ResetErrorState()
    {

      //hide the dataGridViews error via the row header
      foreach(DataGridViewRow row in this.m_GridRanges.Rows)
      {
        // Cell error text is cleared directly because the grid shows cell errors itself, apart
        // from the error provider.
        foreach(DataGridViewCell cell in row.Cells)
          cell.ErrorText = string.Empty;
      }
      UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
    }

    /// <summary>
    /// This method is called when an event occurs that might change the
    /// current parameter set.  It compares it to the original.  If different,
    /// an icon is displayed.
    /// </summary>
    private void CheckForChangesAndSetIcon()
    {
      try
      {

        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

        //clear the error icons first, just to make sure
        UIControlUtilities.ClearIcons(m_checkBoxUseRanges, this.m_ErrorProvider,
          this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
        UIControlUtilities.ClearIcons(m_GridRanges, this.m_ErrorProvider,
          this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);

        // These casts require both sets to be assigned first. A null original or current set
        // throws on the property access below.
        IPSetRangeCollection original = (IPSetRangeCollection)m_OriginalParamSet;
        IPSetRangeCollection current = (IPSetRangeCollection)m_CurrentParamSet;

        if (original.UseRanges != current.UseRanges)
        {
          m_ChangeProvider.SetError(this.m_checkBoxUseRanges, Properties.Resources.mesg_ValueChange);
          UIControlUtilities.SetToolTip(m_ToolTip, this.m_checkBoxUseRanges, Properties.Resources.mesg_ValueChange);
        }
        else
        {
          m_ChangeProvider.SetError(this.m_checkBoxUseRanges, string.Empty);
          UIControlUtilities.SetToolTip(m_ToolTip, this.m_checkBoxUseRanges, string.Empty);
        }
        // Changes are detected with RangeCollection.Equals, so the result depends on how that type
        // defines equality.
        if (!original.Ranges.Equals(current.Ranges))
        {
          m_ChangeProvider.SetError(m_GridRanges, Properties.Resources.mesg_ValueChange);
          UIControlUtilities.SetToolTip(m_ToolTip, this.m_GridRanges, Properties.Resources.mesg_ValueChange);
        }
        else
        {
          m_ChangeProvider.SetError(m_GridRanges, string.Empty);
          UIControlUtilities.SetToolTip(m_ToolTip, this.m_GridRanges, string.Empty);
        }
       
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }




    /// <summary>
    /// Handles the timer event for ensuring the tooltip shows and disappears with
    /// the error icon even for disabled controls.  Tick time is set by UIControlUtilities.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void m_Timer_Tick(object sender, EventArgs e)
    {
      // This restores the error text that the cell held before the parse warning in
      // CellValidating, then forgets the cell. The grid-level warning icon is removed as well, so
      // the warning lasts only one timer interval.
      if(this.m_WarningCellInitialEvent!=null)
      {
        this.m_WarningCellInitialEvent.ErrorText = this.m_WarningCellInitialEvent.Tag as string;
        this.m_WarningCellInitialEvent.Tag = string.Empty;
        this.m_WarningCellInitialEvent = null;
        this.m_WarningProvider.SetError(this.m_GridRanges, string.Empty);
      }
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }

    /// <summary>
    /// Wrapper that calls clear icons.
    /// </summary>
    /// <param name="control"></param>
    private void ClearIcons(Control control)
    {
      UIControlUtilities.ClearIcons(control, this.m_ErrorProvider, this.m_ChangeProvider,
        this.m_WarningProvider, this.m_ToolTip);
    }

    /// <summary>
    /// This event handler occurs when the use ranges check box changes state. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_checkBoxUseRanges_CheckedChanged(object sender, EventArgs e)
    {
      if (this.m_CurrentParamSet == null)
        return;
      
      bool value = this.m_checkBoxUseRanges.Checked;
      ((IPSetRangeCollection)m_CurrentParamSet).UseRanges = value;
      // The grid is editable only while ranges are in use.
      this.m_GridRanges.Enabled = value;
      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();

    }

    /// <summary>
    /// This function validates and throws the partial change event.
    /// </summary>
    /// <param name="sender">control that has changed</param>
    /// <param name="e">event args</param>
    private void ThrowPartialDataChangeEvent(object sender, EventArgs e)
    {
      Control currentControl = sender as Control;
      // When the control shows an error or warning, the change icons are cleared and the event
      // fires every time. Otherwise it fires only once, until new sets are loaded.
      if (m_ErrorProvider.GetError(currentControl) != "" || m_WarningProvider.GetError(currentControl) != "")
      {
        //We are not going to process the event due to errors
        //Clear any changes flagged (orange exclamation icon)
        ClearIcons(currentControl);
        EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
      }
      else if (!m_EventRaised)
      {
        EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
        m_EventRaised = true;
      }


    }

    #region DataGrid methods


    /// <summary>
    /// This method is invoked when the user clicks on the new Row.
    /// It adds a new range with the same unit, value type and precision
    /// as the existing range collection.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_GridRanges_UserAddedRow(object sender, DataGridViewRowEventArgs e)
    {
      if(this.m_CurrentParamSet==null)
        return;

      IPSetRangeCollection range = (IPSetRangeCollection)m_CurrentParamSet;
      RangeCollection rangeCollection = range.Ranges;
      // The new range takes its unit, value type and precision from the collection. This lets
      // PrecisionLibrary.Format treat it like the existing rows.
      IRange newRange = new MinMaxRange();
      newRange.DataUnit = rangeCollection.DataUnit;
      newRange.DataValueType = rangeCollection.DataValueType;
      newRange.PrecisionDigits = rangeCollection.PrecisionDigits;
      newRange.PrecisionType = rangeCollection.PrecisionType;
      rangeCollection.Add(newRange);
      // The setter is run again after Add, for the same reason as in CellValidating.
      range.Ranges = rangeCollection;
      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();
    }

    private void m_GridRanges_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
    {
      // The placeholder row has no range behind it, so it is deleted without a prompt or any
      // change to the collection.
      if (e.Row.IsNewRow || this.m_CurrentParamSet == null)
        return;
      DialogResult result = MessageBox.Show(this,
        Properties.Resources.DeleteRTRange,
        Properties.Resources.DeconvTimeRangesCaption,
        MessageBoxButtons.YesNo,
        MessageBoxIcon.Question);
      if(result == DialogResult.Yes)
      {
        DataGridViewRow row = e.Row;
        IPSetRangeCollection ranges = (IPSetRangeCollection)m_CurrentParamSet;
        // The grid row index is used directly as the collection index. This relies on the grid
        // rows staying in the same order as the ranges, which is why both columns are NotSortable.
        ranges.Ranges.RemoveAt(row.Index);
        Agilent.MassSpectrometry.DataAnalysis.RangeCollection collection = ranges.Ranges;
        // Reassigned through the setter after the in-place removal, as in CellValidating.
        ranges.Ranges = collection;
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
      else
      {
        // Answering No cancels the delete, so the grid row and the stored range stay in step.
        e.Cancel = true;
      }
      
    }

    private void m_GridRanges_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      if (this.m_CurrentParamSet == null)
        return;
      IPSetRangeCollection range = (IPSetRangeCollection)m_CurrentParamSet;
      MinMaxRange minMax = null;
      //make sure that the e.RowIndex is inside the size of the ranges, since
      //when a new row is created it validates the parameter set with previous index, 
      //causing a fatal exception.
      if (e.RowIndex < range.Ranges.Count)
        minMax = range.Ranges[e.RowIndex] as MinMaxRange;
      else
        return;

      // Parsing uses the current culture, so the decimal separator follows the user's regional
      // number settings. Text that does not parse leaves the stored range untouched and falls through to
      // the warning path below.
      double result;
      bool value = double.TryParse(e.FormattedValue.ToString(),System.Globalization.NumberStyles.Float ,System.Globalization.CultureInfo.CurrentCulture,out result);
      switch (e.ColumnIndex)
      {
        case 0:
          // minMax is null when the stored range is an IRange other than MinMaxRange. The text is
          // then parsed but not stored, yet the change check still runs.
          if (value && minMax != null)
            minMax.Min = result;
          break;
        case 1:
          if (value && minMax != null)
            minMax.Max = result;
          break;
        
      }
      if (value)
      {
        // The collection is assigned back to its own property so that whatever the Ranges setter
        // does on assignment runs after the in-place edit.
        Agilent.MassSpectrometry.DataAnalysis.RangeCollection collection = range.Ranges;
        range.Ranges = collection;
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
        return;
      }

      string warningStr = Properties.Resources.MustBeValidRT;
      // A failed parse only shows a transient warning. The cell's existing error text is parked in
      // its Tag, the warning text replaces it, and the timer tick puts the old text back and
      // clears the grid's warning icon.
      this.m_WarningCellInitialEvent = m_GridRanges.Rows[e.RowIndex].Cells[e.ColumnIndex];
      m_GridRanges.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = m_GridRanges.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;

      m_GridRanges.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = warningStr;
      this.m_WarningProvider.SetError(this.m_GridRanges, warningStr);
      m_Timer.Enabled = true;
      m_Timer.Start();
     
    }

    /// <summary>
    /// This method is invoked when the cell is validated (in this case when we tab out or click 
    /// out of the cell) and it formats the value based on the ValueType and Unit settings
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_GridRanges_CellValidated(object sender, DataGridViewCellEventArgs e)
    {
      if (this.m_CurrentParamSet == null)
        return;
      IPSetRangeCollection range = (IPSetRangeCollection)m_CurrentParamSet;
      if (e.RowIndex >= range.Ranges.Count)
        return;
      IRange mm = range.Ranges[e.RowIndex];
      // -1 is the marker for a column other than Start or End. Only values of zero or more are
      // reformatted, so a negative stored value keeps the text the user typed.
      double value = -1;
      switch (e.ColumnIndex)
      {
        case 0:
          value = mm.Start;
          break;
        case 1:
          value = mm.End;
          break;
       
       
      }
      if (value >= 0)
        m_GridRanges.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = PrecisionLibrary.Format(value, mm.DataValueType, mm.DataUnit);
    }

    void m_GridRanges_CellErrorTextChanged(object sender, DataGridViewCellEventArgs e)
    {
      // The cell is redrawn so that its error glyph updates at once, and its tooltip mirrors the
      // error text.
      m_GridRanges.InvalidateCell(this.m_GridRanges.Rows[e.RowIndex].Cells[e.ColumnIndex]);
      m_GridRanges.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = m_GridRanges.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
    }

    void m_GridRanges_SelectionChanged(object sender, EventArgs e)
    {
      // With MultiSelect off there is at most one selected row, and it is scrolled to the top of
      // the view.
      if (this.m_GridRanges.SelectedRows.Count > 0)
        this.m_GridRanges.FirstDisplayedScrollingRowIndex = this.m_GridRanges.SelectedRows[0].Index;
    }
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      System.Windows.Forms.DataGridViewCellStyle alternatingCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeconvTimeRangesControl));
      this.m_GridRanges = new System.Windows.Forms.DataGridView();
      this.m_dataGridViewTextBoxColumnStart = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.m_dataGridViewTextBoxColumnEnd = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.m_checkBoxUseRanges = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_GridRanges)).BeginInit();
      this.SuspendLayout();
      // 
      // m_GridRanges
      // 
      alternatingCellStyle.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
      this.m_GridRanges.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
      this.m_GridRanges.BackgroundColor = System.Drawing.SystemColors.Control;
      this.m_GridRanges.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_dataGridViewTextBoxColumnStart,
            this.m_dataGridViewTextBoxColumnEnd});
      this.m_WarningProvider.SetIconAlignment(this.m_GridRanges, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_GridRanges.IconAlignment"))));
      this.m_ErrorProvider.SetIconAlignment(this.m_GridRanges, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_GridRanges.IconAlignment1"))));
      this.m_ChangeProvider.SetIconAlignment(this.m_GridRanges, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_GridRanges.IconAlignment2"))));
      resources.ApplyResources(this.m_GridRanges, "m_GridRanges");
      this.m_GridRanges.MultiSelect = false;
      this.m_GridRanges.Name = "m_GridRanges";
      this.m_GridRanges.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      // 
      // m_dataGridViewTextBoxColumnStart
      // 
      this.m_dataGridViewTextBoxColumnStart.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.m_dataGridViewTextBoxColumnStart.FillWeight = 45F;
      resources.ApplyResources(this.m_dataGridViewTextBoxColumnStart, "m_dataGridViewTextBoxColumnStart");
      this.m_dataGridViewTextBoxColumnStart.Name = "m_dataGridViewTextBoxColumnStart";
      this.m_dataGridViewTextBoxColumnStart.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // m_dataGridViewTextBoxColumnEnd
      // 
      this.m_dataGridViewTextBoxColumnEnd.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.m_dataGridViewTextBoxColumnEnd.FillWeight = 45F;
      resources.ApplyResources(this.m_dataGridViewTextBoxColumnEnd, "m_dataGridViewTextBoxColumnEnd");
      this.m_dataGridViewTextBoxColumnEnd.Name = "m_dataGridViewTextBoxColumnEnd";
      this.m_dataGridViewTextBoxColumnEnd.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // m_checkBoxUseRanges
      // 
      resources.ApplyResources(this.m_checkBoxUseRanges, "m_checkBoxUseRanges");
      this.m_checkBoxUseRanges.Name = "m_checkBoxUseRanges";
      this.m_checkBoxUseRanges.UseVisualStyleBackColor = true;
      // 
      // DeconvTimeRangesControl
      // 
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.m_checkBoxUseRanges);
      this.Controls.Add(this.m_GridRanges);
      resources.ApplyResources(this, "$this");
      this.Name = "DeconvTimeRangesControl";
      this.Controls.SetChildIndex(this.m_GridRanges, 0);
      this.Controls.SetChildIndex(this.m_checkBoxUseRanges, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_GridRanges)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
