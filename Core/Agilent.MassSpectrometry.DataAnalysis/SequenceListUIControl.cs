/*
 * Shows the sequence definitions of a sequence-list parameter set in a grid with a check box, name
 * and icon column, and lets the user add, import, enable or disable, delete and export them. The
 * host passes in an original and a current set through ParameterSets, and the handlers edit the
 * current set's definition list in place, keeping grid row i matched to definition i. After an
 * edit the handlers refresh the rows, buttons and description, then call CheckForChangesAndSetIcon
 * against the original set and then ValidateCurrentParameterSet, so error icons overwrite change
 * icons. Grid events are detached while rows are written by code, so those writes never feed back
 * into the set. Button presses and selection changes are reported to the host through
 * FireButtonPressEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using System.Windows.Forms;
using Agilent.MassSpectrometry.SequenceAndModProfileSelection;
using Agilent.MassSpectrometry.SequenceAndModProfileSelection.UI;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  public class SequenceListUIControl : BaseUIParamControl, IParamControl
  {
    /// <summary>
    /// Controls whether the entry traces in the interface methods are written; they are written
    /// only when the switch level includes Info.
    /// </summary>
    private static TraceSwitch ts = new TraceSwitch("SequenceListUIControl", "SequenceListUIControl debugging");
    
    #region Member Variables

    /// <summary>
    /// Baseline set that CheckForChangesAndSetIcon compares against to decide where change icons
    /// go.
    /// </summary>
    private PSetSequenceList m_OriginalParamSet;
    /// <summary>
    /// Set edited in place by every handler; grid row i always stands for its definition at index
    /// i.
    /// </summary>
    private PSetSequenceList m_CurrentParamSet;
    private bool m_EventRaised;
    private bool m_IsDeleted;
    /// <summary>
    /// Row to reselect after a delete; PopulateUIControl uses it only while m_IsDeleted is true.
    /// </summary>
    private int m_SelectedRowIndex;
    private int m_NoOfDeleted;
    /// <summary>
    /// Set by the New handler so that the next PopulateUIControl call is skipped once, leaving the
    /// appended row and its selection as they are.
    /// </summary>
    private bool newlyAdded;
    private bool m_ShowErrorProviderIcons = true;
    /// <summary>
    /// Parallel to m_ListOfControls: the key at index i belongs to the control at index i, and the
    /// validation utilities read both lists in step.
    /// </summary>
    List<string> m_ListOfKeys = new List<string>();
    List<Control> m_ListOfControls = new List<Control>();
    private Color m_DisbaledTextColor = Color.Gray;
    /// <summary>
    /// Color.Empty makes an enabled row's name take the grid's default fore color instead of a
    /// fixed one.
    /// </summary>
    private Color m_EnabledTextColor = Color.Empty;

    #endregion

    public SequenceListUIControl()
    {
      // The grid and the buttons exist only after InitializeComponent, so the setup calls below
      // must follow it.
      InitializeComponent();
      SetGridProperties();

      this.m_txtDescription.ReadOnly = true;

      this.AssociateControlsWithParameters();
      this.EnableEventHandlers();

      this.m_Timer.Tick += new EventHandler(m_Timer_Tick);

      // Note: This line will need to be changed if we support multiple
      // sequences at one time in this UI
      m_PSets = new PSetReferences[1];
    }

    /// <summary>
    /// Builds the three grid columns whose indexes the rest of the class uses directly: 0 holds the
    /// status check box, 1 the read-only name and 2 the status icon.
    /// </summary>
    private void SetGridProperties()
    {
      this.m_SequenceList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.m_SequenceList.BackgroundColor = Color.White;
      this.m_SequenceList.RowHeadersVisible = false;
      this.m_SequenceList.ColumnHeadersVisible = false;
      this.m_SequenceList.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
      this.m_SequenceList.AllowUserToResizeColumns = false;
      this.m_SequenceList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
      this.m_SequenceList.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
      this.m_SequenceList.AllowUserToAddRows = false;
      this.m_SequenceList.StandardTab = true;

      // The fill weights 10, 90 and 10 split the width by ratio, so the name column gets 90 of 110
      // parts, about 82 percent.
      DataGridViewCheckBoxColumn chkBox = new DataGridViewCheckBoxColumn();
      chkBox.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      chkBox.FillWeight = 10;
      this.m_SequenceList.Columns.Add(chkBox);

      DataGridViewTextBoxColumn seqColumn = new DataGridViewTextBoxColumn();
      seqColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      seqColumn.FillWeight = 90;
      seqColumn.ReadOnly = true;
      this.m_SequenceList.Columns.Add(seqColumn);

      DataGridViewImageColumn imgColumn = new DataGridViewImageColumn();
      imgColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      imgColumn.FillWeight = 10;
      imgColumn.ValuesAreIcons = true;
      this.m_SequenceList.Columns.Add(imgColumn);
      // Mono's image cells show images only: an icon is shown as its bitmap.
      this.m_SequenceList.CellFormatting += delegate(object sender, DataGridViewCellFormattingEventArgs e)
      {
        Icon icon = e.Value as Icon;
        if (icon != null)
        {
          e.Value = icon.ToBitmap();
          e.FormattingApplied = true;
        }
      };

      // Placing the change and error icons at the grid's top right keeps them clear of the per-row
      // icons in column 2.
      this.m_ChangeProvider.SetIconAlignment(m_SequenceList, ErrorIconAlignment.TopRight);
      this.m_ErrorProvider.SetIconAlignment(m_SequenceList, ErrorIconAlignment.TopRight);
    }

    #region IParamControl Members

    #region Methods

    void IParamControl.ForceValidation()
    {
      this.DoForcedValidation();
    }

    bool IParamControl.AreParameterSetsEqual()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return this.AreAllParameterSetsEqual();
    }

    void IParamControl.Default()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      // The grid is rebuilt only when the set was changed to its defaults. The order below
      // matters: change icons are set first, then old errors are cleared, then validation puts
      // back the current ones.
      if (this.SetParameterSetsToDefault())
      {
        this.PopulateUIControl(this.m_CurrentParamSet);
        this.CheckForChangesAndSetIcon();
        this.ResetErrorState();
        this.ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// Filled by reference in ValidateCurrentParameterSet when the current set fails validation.
    /// </summary>
    string IParamControl.ErrorMessage
    {
      get { return this.m_ErrorInfo; }
    }

    bool IParamControl.IsCurrentSetValid()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return this.AreCurrentSetsValid();
    }

    void IParamControl.Reset()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      // Same refresh order as Default, run only when ResetUIControl reports that something was
      // reset.
      if (this.ResetUIControl())
      {
        this.PopulateUIControl(this.m_CurrentParamSet);
        this.CheckForChangesAndSetIcon();
        this.ResetErrorState();
        this.ValidateCurrentParameterSet();
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Both single-set properties throw NotSupportedException; the host must pass sets through
    /// ParameterSets instead.
    /// </summary>
    IParameterSet IParamControl.CurrentParameterSet
    {
      get { throw new NotSupportedException("CurrentParameterSet is unused in this class."); }
      set { throw new NotSupportedException("CurrentParameterSet is unused in this class."); }
    }

    IParameterSet IParamControl.OriginalParameterSet
    {
      get { throw new NotSupportedException("OriginalParameterSet is unused in this class."); }
      set { throw new NotSupportedException("OriginalParameterSet is unused in this class."); }
    }

    PSetReferences[] IParamControl.ParameterSets
    {
      get { return m_PSets; }
      // The first entry whose original and current sets are both PSetSequenceList is taken and
      // stored in the single slot made in the constructor. A null array, or one with no such
      // entry, leaves the control unchanged.
      set
      {
        if (value != null)
        {
          foreach (PSetReferences PSetRef in value)
          {
            PSetSequenceList origPSetSequenceList = PSetRef.OriginalPSet as PSetSequenceList;
            if (origPSetSequenceList != null)
            {
              PSetSequenceList curPSetSequenceList = PSetRef.CurrentPSet as PSetSequenceList;
              if (curPSetSequenceList != null)
              {
                m_OriginalParamSet = origPSetSequenceList;
                m_CurrentParamSet = curPSetSequenceList;
                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                // Labels are set before the grid is populated. Change icons are set before
                // validation, so a row that is both changed and invalid ends with the error icon.
                this.DisplayLabels();
                this.PopulateUIControl(this.m_CurrentParamSet);
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
                return;
              }
            }
          }
          // if we are here then we didn't get any valid parameters to work with
        }
      }
    }

    bool IParamControl.ShowErrorProviderIcons
    {
      get { return m_ShowErrorProviderIcons; }
      set { m_ShowErrorProviderIcons = value; }
    }

    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

    #endregion

    #endregion

    #region BaseUIControl Stuff

    protected override bool VHasHighlightedData()
    {
      DataGridViewSelectedRowCollection dgSelectedRows = m_SequenceList.SelectedRows;
      if (dgSelectedRows.Count > 0)
        return true;

      return false;
    }

    /// <summary>
    /// Maps each selected grid row, by its index, to the definition at the same index and returns
    /// that definition's usage key as an int. The result is null when no row is selected. int.Parse
    /// throws if a usage key is not a decimal integer.
    /// </summary>
    protected override int[] VHighlightedData()
    {
      int[] highlightedData = null;
      DataGridViewSelectedRowCollection dgSelectedRows = m_SequenceList.SelectedRows;
      if (dgSelectedRows.Count > 0)
      {
        int i = 0;
        highlightedData = new int[dgSelectedRows.Count];

        for (int j = 0; j < dgSelectedRows.Count; j++)
        {
          ICoreList<PSetSequenceDefinition> seqDefList = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
          DataGridViewRow row = dgSelectedRows[j];
          int index = row.Index;

          // find the corresponding seqdef in the seqDefList
          PSetSequenceDefinition seqDef = seqDefList[index];
          highlightedData[i] = int.Parse(seqDef.UsageKey);
          i++;
        }
      }

      return highlightedData;
    }

    /// <summary>
    /// Answers the host's button query from the Enabled state of the matching local button; Delete
    /// and any other value report false.
    /// </summary>
    protected override bool VButtonEnabled(ParamControlButtons button)
    {
      switch (button)
      {
        case ParamControlButtons.New:
          if (this.m_btnNew.Enabled)
            return true;
          return false;
        case ParamControlButtons.Open:
          if (this.m_btnImport.Enabled)
            return true;
          return false;
        case ParamControlButtons.SaveAs:
          if (this.m_btnSaveAs.Enabled)
            return true;
          return false;
        case ParamControlButtons.Edit:
          if (this.m_btnEdit.Enabled)
            return true;
          return false;
        default:
          break;
      }
      return false;
    }

    /// <summary>
    /// The import handler runs whatever button is passed, with null sender and arguments, which
    /// that handler does not read.
    /// </summary>
    protected override void VProcessExternalButtonPress(ParamControlButtons button)
    {
      this.m_btnImport_Click(null, null);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Tags the grid with its parameter key and adds the key and the grid at the same index of the
    /// parallel lists used by validation and ResetErrorState.
    /// </summary>
    private void AssociateControlsWithParameters()
    {
      this.m_SequenceList.Tag = PSetSequenceList.KeySequenceList;
      m_ListOfKeys.Add(PSetSequenceList.KeySequenceList);
      m_ListOfControls.Add(m_SequenceList);
    }

    /// <summary>
    /// Must be paired with DisableEventHandlers: calling this twice without a removal in between
    /// attaches every handler twice. Removal works with new delegate instances because delegates
    /// with the same target and method compare equal.
    /// </summary>
    private void EnableEventHandlers()
    {
      this.m_btnNew.Click += new EventHandler(this.m_btnNew_Click);
      this.m_btnEdit.Click += new EventHandler(this.m_btnEdit_Click);
      this.m_btnImport.Click += new EventHandler(this.m_btnImport_Click);
      this.m_btnSaveAs.Click += new EventHandler(this.m_btnSaveAs_Click);
      this.m_btnDelete.Click += new EventHandler(this.m_btnDelete_Click);
      this.m_SequenceList.CellValueChanged += new DataGridViewCellEventHandler(this.m_SequenceList_CellValueChanged);
      this.m_SequenceList.CurrentCellDirtyStateChanged += new EventHandler(this.m_SequenceList_CurrentCellDirtyStateChanged);
      this.m_SequenceList.SelectionChanged += new EventHandler(this.m_SequenceList_SelectionChanged);
      this.groupBox1.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
    }

    private void DisableEventHandlers()
    {
      this.m_btnNew.Click -= new EventHandler(this.m_btnNew_Click);
      this.m_btnEdit.Click -= new EventHandler(this.m_btnEdit_Click);
      this.m_btnImport.Click -= new EventHandler(this.m_btnImport_Click);
      this.m_btnSaveAs.Click -= new EventHandler(this.m_btnSaveAs_Click);
      this.m_btnDelete.Click -= new EventHandler(this.m_btnDelete_Click);
      this.m_SequenceList.CellValueChanged -= new DataGridViewCellEventHandler(this.m_SequenceList_CellValueChanged);
      this.m_SequenceList.CurrentCellDirtyStateChanged -= new EventHandler(this.m_SequenceList_CurrentCellDirtyStateChanged);
      this.m_SequenceList.SelectionChanged -= new EventHandler(this.m_SequenceList_SelectionChanged);
      this.groupBox1.MouseDown -= new MouseEventHandler(this.OnMouseDownOnGroupBox);
    }

    private void DisplayLabels()
    {
      this.label1.Text = Properties.Resources.Label_Sequences;
      this.label2.Text = Properties.Resources.Label_Seq_Description;
      this.m_btnNew.Text = BaseUtilities.GetResourceString("New");
      this.m_btnEdit.Text = BaseUtilities.GetResourceString("EditBtn");
      this.m_btnImport.Text = BaseUtilities.GetResourceString("Import");
      this.m_btnSaveAs.Text = BaseUtilities.GetResourceString("SaveAs");
      this.m_btnDelete.Text = BaseUtilities.GetResourceString("Del");
    }

    /// <summary>
    /// Rebuilds every grid row from the definition list with events detached, so setting the check
    /// box values does not run CellValueChanged and write Status back. It restores the selection
    /// after a delete, then refreshes the description and buttons. While newlyAdded is set, the
    /// call does nothing except clear the flag.
    /// </summary>
    private void PopulateUIControl(PSetSequenceList paramSet)
    {
      if (!newlyAdded)
      {
        DisableEventHandlers();

        // If the grid has focus while we are repopulating we lose the selected row (doesn't highlight on repopulating)
        // So lets set focus to another button if the grid has focus
        if (m_SequenceList.Focused)
          m_btnNew.Focus();

        this.m_SequenceList.Rows.Clear();
        int index = 0;

        ICoreList<PSetSequenceDefinition> seqDefList = paramSet.GetSequenceDefinitions<PSetSequenceDefinition>();
        foreach (PSetSequenceDefinition seqDef in seqDefList)
        {
          DataGridViewRow gridRow = new DataGridViewRow();
          m_SequenceList.Rows.Add(gridRow);
          // Each row is added first and then filled through Rows[index]; index counts in step with
          // the definition list, which keeps row i matched to definition i.
          m_SequenceList.Rows[index].Cells[0].Value = seqDef.Status;
          m_SequenceList.Rows[index].Cells[1].Value = seqDef.CombinedName;

          // if the sequence status is unchecked, then display the name
          // as gray otherwise display it as black
          if (!seqDef.Status)
          {
            m_SequenceList.Rows[index].Cells[1].Style.ForeColor = m_DisbaledTextColor;
          }
          else
          {
            m_SequenceList.Rows[index].Cells[1].Style.ForeColor = m_EnabledTextColor;
          }
          // Each icon starts blank; CheckForChangesAndSetIcon and ValidateCurrentParameterSet set
          // the real icons afterwards.
          m_SequenceList.Rows[index].Cells[2].Value = Properties.Resources.blank;
          index++;
        }
        // Reselects the row chosen by the delete handler, for example row 1 after the last of
        // three rows was deleted.
        if (m_IsDeleted && m_SequenceList.Rows.Count > 0)
        {
          m_SequenceList.ClearSelection();
          m_SequenceList.Rows[this.m_SelectedRowIndex].Selected = true;
        }
        this.PopulateDescription(seqDefList);
        this.EnableDisableButtons();

        EnableEventHandlers();
      }
      else
        newlyAdded = false;
    }

    /// <summary>
    /// A description is shown only when exactly one row is selected; no selection or several
    /// selected rows clear the box. The selected row's index is used directly as an index into the
    /// definition list.
    /// </summary>
    private void PopulateDescription(ICoreList<PSetSequenceDefinition> seqDefList)
    {
      DataGridViewSelectedRowCollection dgSelectedRows = m_SequenceList.SelectedRows;
      if (dgSelectedRows.Count == 1)
      {
        // Get the first selected row to populate the description.
        int index = dgSelectedRows[0].Index;
        PSetSequenceDefinition seqDef = seqDefList[index];
        m_txtDescription.Text = seqDef.Description;
      }
      else
      {
        m_txtDescription.Text = "";
      }
    }

    private void ValidateCurrentParameterSet()
    {
      // If the UI has changed the param set, we need to call Calculate in order 
      // to inform the param set that we are done editing, and perform any cross checking
      // between parameters.
      if (this.m_CurrentParamSet.Validate())
      {
        // because the regular calculate doesn't address control association in each seq def,
        // need to check seq defs separately here
        UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys
                                                                , m_ListOfControls
                                                                , m_ErrorProvider
                                                                , m_WarningProvider);
      }
      else
      {
        // m_ErrorInfo is filled here by reference, and the host reads it through ErrorMessage.
        UIControlUtilities.ProcessInvalidParameter(this.m_CurrentParamSet
                                                  , m_SequenceList
                                                  , this.m_ErrorProvider
                                                  , this.m_ChangeProvider
                                                  , this.m_WarningProvider
                                                  , ref this.m_ErrorInfo
                                                  , this.m_ToolTip);

        // set the appropriate error icons in the grid
        ICoreList<PSetSequenceDefinition> seqDefList = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
        // Indexes grid rows by definition index, so every definition must already have a row; the
        // error icon replaces any change icon set just before.
        for (int i = 0; i < seqDefList.Count; i++)
        {
          if (!seqDefList[i].Validate())
          {
            m_SequenceList.Rows[i].Cells[2].Value = Properties.Resources.erroricon;
          }
        }
      }
    }

    private void ResetErrorState()
    {
      UIControlUtilities.ResetErrorState(this.m_ListOfControls.ToArray(), this.m_ErrorProvider);
    }

    /// <summary>
    /// Two levels of change marking. A different count of definitions puts the change icon on the
    /// whole grid and clears its other icons. Each row then gets a change or blank icon from
    /// comparing its definition with the original definition that has the same usage key.
    /// </summary>
    private void CheckForChangesAndSetIcon()
    {
      ICoreList<PSetSequenceDefinition> origSeqDefList = m_OriginalParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
      ICoreList<PSetSequenceDefinition> curSeqDefList = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();

      int origSeqDefCount = origSeqDefList.Count;
      int curSeqDefCount = curSeqDefList.Count;

      // Set/clear the change icon

      if (!curSeqDefCount.Equals(origSeqDefCount))
      {
        // a change has happened, so clear the other icons out of the control
        // before setting the change icon
        this.ClearIcons(m_SequenceList); // clear the icons out of the control
        m_ChangeProvider.SetError(m_SequenceList, BaseUtilities.GetResourceString("ValueChange"));
      }
      else
      {
        m_ChangeProvider.SetError(m_SequenceList, "");
      }

      // Compare the cells and set/clear the icon accordingly

      // create a list of usage keys from the original param set
      ArrayList usageKeyList = new ArrayList();
      // Usage keys, not positions, pair definitions, so deleting an earlier row does not mark
      // later unchanged rows as changed.
      for (int i = 0; i < origSeqDefCount; i++)
      {
        usageKeyList.Add(origSeqDefList[i].UsageKey);
      }

      for (int index = 0; index < curSeqDefCount; index++)
      {
        // Example: original keys "1" and "2" and current keys "1" and "3". Row 0 is compared with
        // original "1", while row 1 has no partner and is compared with an empty definition that
        // carries only its key and name.
        if (usageKeyList.Contains(curSeqDefList[index].UsageKey))
        {
          // if the usage key is found in the original list, then get the corresponding usage key
          // from the original list, compare the two sequences and update the icon.
          int itemAtIndex = usageKeyList.IndexOf(curSeqDefList[index].UsageKey);
          if (!origSeqDefList[itemAtIndex].Equals(curSeqDefList[index] as IPSetSequenceDefinition))
          {
            m_SequenceList.Rows[index].Cells[2].Value = Properties.Resources.changeicon;
          }
          else
          {
            m_SequenceList.Rows[index].Cells[2].Value = Properties.Resources.blank;
          }
        }
        else
        {
          // If it isn't in both original and current lists, there has to be changes with this sequence def, 
          // so add it as a row.
          PSetSequenceDefinition emptySeqDef = new PSetSequenceDefinition();
          emptySeqDef.UsageKey = curSeqDefList[index].UsageKey;
          emptySeqDef.Name = curSeqDefList[index].Name;
          // A definition without a matching grid row gets a new row here, so the icon write below
          // has a row to hold it.
          if (index == m_SequenceList.Rows.Count)
            m_SequenceList.Rows.Add(new DataGridViewRow());
          if (!emptySeqDef.Equals(curSeqDefList[index] as IPSetSequenceDefinition))
            m_SequenceList.Rows[index].Cells[2].Value = Properties.Resources.changeicon;
          else
            m_SequenceList.Rows[index].Cells[2].Value = Properties.Resources.blank;
        }
      }
    }

    #endregion

    #region Event handlers

    private void m_Timer_Tick(object sender, EventArgs e)
    {
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }

    private void ClearIcons(Control control)
    {
      UIControlUtilities.ClearIcons(control, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
    }

    /// <summary>
    /// When the control shows an error or warning, its icons are cleared and the event fires on
    /// every call. Otherwise the event fires only on the first call, after which m_EventRaised
    /// holds it back.
    /// </summary>
    private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
    {
      Control control = sender as Control;

      if (this.m_ErrorProvider.GetError(control) != string.Empty || this.m_WarningProvider.GetError(control) != string.Empty)
      {
        this.ClearIcons(control);
        // this throws partial data changeEvent to indicate that there is
        // a possibility of data being invalid.
        EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
      }
      else
      {
        if (!this.m_EventRaised)
        {
          // this throws partial data changeEvent to indicate that there is
          // a possibility of data being invalid.
          EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
          this.m_EventRaised = true;
        }
      }
    }

    /// <summary>
    /// Deletes each selected row together with the definition at the same index, then refreshes the
    /// description, buttons, change icons and validation. It does not repopulate the grid.
    /// </summary>
    private void m_btnDelete_Click(object sender, EventArgs e)
    {
      if (this.m_CurrentParamSet != null)
      {
        int rowIndex = -1;
        m_SelectedRowIndex = 0;
        ICoreList<PSetSequenceDefinition> seqDefList = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
        foreach (DataGridViewRow dgRow in m_SequenceList.SelectedRows)
        {
          rowIndex = dgRow.Index;
          if (seqDefList.Count > dgRow.Index)
          {
            // The grid row goes first: removing it moves the selection and fires SelectionChanged,
            // which reads the definition at the new selected index.
            m_SequenceList.Rows.Remove(dgRow);
            seqDefList.RemoveAt(rowIndex);
            m_IsDeleted = true;
            // Picks the row to reselect: the row that now fills the deleted row's position, or the
            // row before it when the last row was deleted. Example with three rows, deleting row
            // 2: the count becomes 2, equal to rowIndex, so row 1 is chosen.
            if (seqDefList.Count > 0 && m_SelectedRowIndex <= rowIndex)
            {
              if (rowIndex == seqDefList.Count || rowIndex > seqDefList.Count)
              {
                m_SelectedRowIndex = rowIndex - 1;
              }
              else if (rowIndex < seqDefList.Count)
              {
                m_SelectedRowIndex = rowIndex;
              }
              else
              {
                m_SelectedRowIndex = 0;
              }
            }
          }
        }

        this.PopulateDescription(seqDefList);

        this.EnableDisableButtons();
        this.CheckForChangesAndSetIcon();
        this.ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// Offers a save dialog for each selected row in grid order and exports that definition with
    /// ExportToPSQ; the first successful save ends the loop. A cancelled dialog moves on to the
    /// next selected row, and an export error is shown in a message box. The SaveAs press is
    /// reported to the host in every case.
    /// </summary>
    private void m_btnSaveAs_Click(object sender, EventArgs e)
    {
      if (this.m_CurrentParamSet != null)
      {
        ICoreList<PSetSequenceDefinition> seqDefList = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
        foreach (DataGridViewRow dgRow in this.m_SequenceList.Rows)
        {
          if (dgRow.Selected)
          {
            PSetSequenceDefinition seqDef = seqDefList[dgRow.Index];
            if (seqDef != null)
            {
              SaveFileDialog saveFileDlg = new SaveFileDialog();
              saveFileDlg.Title = BaseUtilities.GetResourceString("Save_Seq_In_PSQ_File");
              saveFileDlg.DefaultExt = BaseUtilities.GetResourceString("psq");
              saveFileDlg.Filter = BaseUtilities.GetResourceString("Sequence_Files");
              saveFileDlg.RestoreDirectory = true;
              saveFileDlg.InitialDirectory = seqDef.FileLocation;
              try
              {
                if (saveFileDlg.ShowDialog() == DialogResult.OK)
                {
                  seqDef.ExportToPSQ(saveFileDlg.FileName);
                  break;
                }
              }
              catch (Exception ex)
              {
                // Using MessageBox here because UI Layers cannot display a Method 
                // private to them using another UI Layer
                MessageBox.Show(ex.Message);
              }
            }
          }
        }
        this.OnButtonPress(ParamControlButtons.SaveAs);
      }
    }

    /// <summary>
    /// Clearing m_IsDeleted stops a later repopulation from reselecting a row left over from an
    /// earlier delete; the edit itself is left to the host through the button event.
    /// </summary>
    private void m_btnEdit_Click(object sender, EventArgs e)
    {
      m_IsDeleted = false;
      this.OnButtonPress(ParamControlButtons.Edit);
    }

    /// <summary>
    /// Lets the user pick several files and builds one identifier per sequence. A file with more
    /// than one description line opens a selection dialog, and each chosen line becomes an
    /// identifier. If the dialog is cancelled, no identifiers are built and nothing changes.
    /// </summary>
    private void m_btnImport_Click(object sender, EventArgs e)
    {
      if (this.m_CurrentParamSet != null)
      {
        ICoreList<PSetSequenceDefinition> seqDefList = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
        OpenFileDialog opndlg = new OpenFileDialog();

        opndlg.Title = BaseUtilities.GetResourceString("Select_PSQ_File");
        opndlg.InitialDirectory = CoreUtilities.GetProteinSequencePath();
        opndlg.Filter = BaseUtilities.GetResourceString("Protein_Sequence_Files");

        opndlg.RestoreDirectory = true;
        opndlg.Multiselect = true;
        m_IsDeleted = false;

        List<SequenceIdentifier> fastaIdList = new List<SequenceIdentifier>();

        if (opndlg.ShowDialog() == DialogResult.OK)
        {
          foreach (string filename in opndlg.FileNames)
          {
            if (filename != null)
            {
              List<string> descriptionLines;
              descriptionLines = FastaParser.GetDescriptionLines(filename);

              if (descriptionLines.Count > 1)
              {
                // Launch dialog
                SequenceSelectionForm sequenceSelectionDlg = new SequenceSelectionForm { TopMost = true };
                sequenceSelectionDlg.PopulateListBox(descriptionLines);
                if (sequenceSelectionDlg.ShowDialog() == DialogResult.OK)
                {
                  // Add an identifier for each selected description to the identifier list
                  foreach (object obj in sequenceSelectionDlg.GetSelectedItems())
                  {
                    SequenceIdentifier fastaId = new SequenceIdentifier();
                    fastaId.SetByFileNameAndDescriptionLine(filename, obj.ToString());
                    fastaIdList.Add(fastaId);
                  }
                }
              }
              else
              {
                // Not a multiple FASTA, so just use the one filename
                SequenceIdentifier fastaId = new SequenceIdentifier();
                fastaId.SetByFileName(filename);
                fastaIdList.Add(fastaId);
              }
            }
          }
        }

        IPSetSequenceDefinition importedSeqDef = null;
        {
          List<ModificationProfileIdentifier> multiModsId = new List<ModificationProfileIdentifier>();
          foreach (SequenceIdentifier fastaId in fastaIdList)
          {
            IPSetSequenceDefinition newPSetSequenceDef = new PSetSequenceDefinition();

            try
            {
              // The definition is added to the set below even when this import throws; only
              // MSDAApplicationException is shown to the user, and other exceptions are not
              // reported.
              newPSetSequenceDef.ImportSequenceAndModProfile(fastaId, multiModsId);
            }
            catch (Exception ex)
            {
              if (ex is MSDAApplicationException)
              {
                DisplayUserMessage.Show(ex);
              }
            }

            // The returned number is matched against the usage keys as a string to find the
            // definition just added in the live list.
            int newPSetSequenceDefIndex = m_CurrentParamSet.AddNewSequence(newPSetSequenceDef);

            // Get the index of newly added pset sequence within the current paramset
            foreach (PSetSequenceDefinition tmpPSetSequenceDef in seqDefList)
            {
              if (tmpPSetSequenceDef.UsageKey.Equals(newPSetSequenceDefIndex.ToString()))
              {
                importedSeqDef = tmpPSetSequenceDef;
              }
            }
            try
            {
              if (importedSeqDef != null)
              {
                // If filling the row fails with MSDAApplicationException, the definition with the
                // new key is removed from the set and the exception is thrown again, which ends
                // the remaining imports.
                FillSequenceList(importedSeqDef);
              }
            }
            catch (Exception ex)
            {
              if (ex is MSDAApplicationException)
              {
                for (int i = 0; i < seqDefList.Count; i++)
                {
                  if (seqDefList[i].UsageKey.Equals(newPSetSequenceDefIndex.ToString()))
                  {
                    seqDefList.RemoveAt(i);
                    break;
                  }
                }
                throw;
              }
            }
          }
          // importedSeqDef keeps its last found value across iterations, so the refresh runs if
          // any file was added.
          if (importedSeqDef != null)
          {
            HighlightLastNewPSetSeqDef();
            this.EnableDisableButtons();
            this.PopulateDescription(seqDefList);
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
            this.OnButtonPress(ParamControlButtons.Open);
          }
        }
      }
    }

    /// <summary>
    /// Appends a new definition, adds its row and runs the usual refresh. The flag is then set so
    /// the next PopulateUIControl call leaves the grid alone, and finally the new last row is
    /// selected.
    /// </summary>
    private void m_btnNew_Click(object sender, EventArgs e)
    {
      if (this.m_CurrentParamSet != null)
      {
        this.m_CurrentParamSet.AddNewSequence(null);
        m_IsDeleted = false;
        ICoreList<PSetSequenceDefinition> seqDefList = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
        int noOfItemsInSeqList = seqDefList.Count;
        // Get the last item in the list
        PSetSequenceDefinition seqDef = seqDefList[noOfItemsInSeqList - 1];
        FillSequenceList(seqDef);
        this.EnableDisableButtons();
        this.PopulateDescription(seqDefList);
        this.CheckForChangesAndSetIcon();
        this.ValidateCurrentParameterSet();
        this.OnButtonPress(ParamControlButtons.New);
        newlyAdded = true;
        // Highlight the last new PSetSeqDef item in the list 
        HighlightLastNewPSetSeqDef();
      }
    }

    /// <summary>
    /// A check box change stays pending until the cell leaves edit mode. Committing on the
    /// dirty-state change makes the status and color update on the click itself.
    /// </summary>
    private void m_SequenceList_CurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
      if (m_SequenceList.IsCurrentCellDirty)
      {
        // This will raise CellValueChanged event immediately, so that we can check which cell value was changed.
        m_SequenceList.CommitEdit(DataGridViewDataErrorContexts.Commit);
      }
    }

    /// <summary>
    /// Acts only on the check box column: it writes the new check state to the definition at the
    /// same row index and grays or restores the name to match.
    /// </summary>
    private void m_SequenceList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      // We need to keep track of the status changes made already. So this function will take
      // care of changes relating to checkbox and dblclick in the disable condition.
      DataGridViewColumn curColumn = m_SequenceList.Columns[e.ColumnIndex];
      if (curColumn.CellType.Equals(typeof(DataGridViewCheckBoxCell)))
      {
        DataGridViewCheckBoxCell gridStatus = m_SequenceList.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewCheckBoxCell;
        bool checkStatus = (bool)((gridStatus as DataGridViewCheckBoxCell).Value);
        ICoreList<PSetSequenceDefinition> seqDefList = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
        seqDefList[e.RowIndex].Status = checkStatus;

        // if the sequence status is unchecked, then display the name
        // as gray otherwise display it as black
        if (!checkStatus)
        {
          m_SequenceList.Rows[e.RowIndex].Cells[1].Style.ForeColor = m_DisbaledTextColor;
        }
        else
        {
          m_SequenceList.Rows[e.RowIndex].Cells[1].Style.ForeColor = m_EnabledTextColor;
        }        
      }
    }

    /// <summary>
    /// Runs on every user selection change. It refreshes the description and tells the host, which
    /// can query the selection through VHighlightedData.
    /// </summary>
    private void m_SequenceList_SelectionChanged(object sender, EventArgs e)
    {
      ICoreList<PSetSequenceDefinition> seqDefList = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
      this.PopulateDescription(seqDefList);
      this.OnButtonPress(ParamControlButtons.SelectionChanged);
    }

    private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
    {
      this.OnMouseDown(e);
    }

    private void OnButtonPress(ParamControlButtons btn)
    {
      ParamControlButtonPressEventArgs btnArgs = new ParamControlButtonPressEventArgs(btn);
      this.FireButtonPressEvent(btnArgs);
    }

    #endregion

    #region Util methods

    /// <summary>
    /// With no rows only New and Import are enabled. Otherwise every button is enabled, except that
    /// Save As needs exactly one selected row, matching the single-row rule in PopulateDescription.
    /// </summary>
    private void EnableDisableButtons()
    {
      if (this.m_SequenceList.Rows.Count == 0)
      {
        this.m_btnNew.Enabled = true;
        this.m_btnEdit.Enabled = false;
        this.m_btnImport.Enabled = true;
        this.m_btnSaveAs.Enabled = false;
        this.m_btnDelete.Enabled = false;
      }
      else
      {
        this.m_btnNew.Enabled = true;
        this.m_btnEdit.Enabled = true;
        this.m_btnImport.Enabled = true;
        if (this.m_SequenceList.SelectedRows.Count == 1)
          this.m_btnSaveAs.Enabled = true;
        else
          this.m_btnSaveAs.Enabled = false;
        this.m_btnDelete.Enabled = true;
      }
    }

    /// <summary>
    /// Detaches the selection handler while selecting the last row, so the host gets no
    /// SelectionChanged press and the description is not refreshed by the handler.
    /// </summary>
    private void HighlightLastNewPSetSeqDef()
    {
      // Highlight the last new PSetSeqDef item in the list 
      int noOfRows = m_SequenceList.Rows.Count;
      if (noOfRows > 0)
      {
        m_SequenceList.SelectionChanged -= new EventHandler(m_SequenceList_SelectionChanged);
        this.m_SequenceList.ClearSelection();
        m_SequenceList.Rows[noOfRows - 1].Selected = true;
        m_SequenceList.SelectionChanged += new EventHandler(m_SequenceList_SelectionChanged);
      }
    }

    /// <summary>
    /// Appends one row for the given definition with events detached, so setting the check box does
    /// not write Status back. The icon starts blank until the later change and validation passes.
    /// </summary>
    private void FillSequenceList(IPSetSequenceDefinition newPSetSeqDef)
    {
      DisableEventHandlers();
      DataGridViewRow row = new DataGridViewRow();
      m_SequenceList.Rows.Add(row);
      int noOfRows = m_SequenceList.Rows.Count;
      m_SequenceList.Rows[noOfRows - 1].Cells[0].Value = newPSetSeqDef.Status;
      m_SequenceList.Rows[noOfRows - 1].Cells[1].Value = newPSetSeqDef.CombinedName;

      // blank
      m_SequenceList.Rows[noOfRows - 1].Cells[2].Value = Properties.Resources.blank;
      EnableEventHandlers();
    }

    #endregion

    #region Creation
    #endregion

    #region Destruction


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox groupBox1;
    /// <summary>
    /// These buttons are protected, so derived controls can read and change them; VButtonEnabled
    /// reports their Enabled state.
    /// </summary>
    protected System.Windows.Forms.Button m_btnDelete;
    protected System.Windows.Forms.Button m_btnSaveAs;
    protected System.Windows.Forms.Button m_btnEdit;
    protected System.Windows.Forms.Button m_btnImport;
    protected System.Windows.Forms.Button m_btnNew;
    private System.Windows.Forms.Label label1;
    /// <summary>
    /// Row order is meaningful: every handler indexes the current set's definition list by grid row
    /// index.
    /// </summary>
    private System.Windows.Forms.DataGridView m_SequenceList;
    private System.Windows.Forms.TextBox m_txtDescription;
    private System.Windows.Forms.Label label2;
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SequenceListUIControl));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label2 = new System.Windows.Forms.Label();
      this.m_txtDescription = new System.Windows.Forms.TextBox();
      this.m_SequenceList = new System.Windows.Forms.DataGridView();
      this.label1 = new System.Windows.Forms.Label();
      this.m_btnDelete = new System.Windows.Forms.Button();
      this.m_btnSaveAs = new System.Windows.Forms.Button();
      this.m_btnEdit = new System.Windows.Forms.Button();
      this.m_btnImport = new System.Windows.Forms.Button();
      this.m_btnNew = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_SequenceList)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.m_txtDescription);
      this.groupBox1.Controls.Add(this.m_SequenceList);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.m_btnDelete);
      this.groupBox1.Controls.Add(this.m_btnSaveAs);
      this.groupBox1.Controls.Add(this.m_btnEdit);
      this.groupBox1.Controls.Add(this.m_btnImport);
      this.groupBox1.Controls.Add(this.m_btnNew);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // m_txtDescription
      // 
      resources.ApplyResources(this.m_txtDescription, "m_txtDescription");
      this.m_txtDescription.Name = "m_txtDescription";
      this.m_txtDescription.TabStop = false;
      // 
      // m_SequenceList
      // 
      this.m_SequenceList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      resources.ApplyResources(this.m_SequenceList, "m_SequenceList");
      this.m_SequenceList.Name = "m_SequenceList";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // m_btnDelete
      // 
      resources.ApplyResources(this.m_btnDelete, "m_btnDelete");
      this.m_btnDelete.Name = "m_btnDelete";
      this.m_btnDelete.UseVisualStyleBackColor = true;
      // 
      // m_btnSaveAs
      // 
      resources.ApplyResources(this.m_btnSaveAs, "m_btnSaveAs");
      this.m_btnSaveAs.Name = "m_btnSaveAs";
      this.m_btnSaveAs.UseVisualStyleBackColor = true;
      // 
      // m_btnEdit
      // 
      resources.ApplyResources(this.m_btnEdit, "m_btnEdit");
      this.m_btnEdit.Name = "m_btnEdit";
      this.m_btnEdit.UseVisualStyleBackColor = true;
      // 
      // m_btnImport
      // 
      resources.ApplyResources(this.m_btnImport, "m_btnImport");
      this.m_btnImport.Name = "m_btnImport";
      this.m_btnImport.UseVisualStyleBackColor = true;
      // 
      // m_btnNew
      // 
      resources.ApplyResources(this.m_btnNew, "m_btnNew");
      this.m_btnNew.Name = "m_btnNew";
      this.m_btnNew.UseVisualStyleBackColor = true;
      // 
      // SequenceListUIControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.groupBox1);
      this.Name = "SequenceListUIControl";
      resources.ApplyResources(this, "$this");
      this.Controls.SetChildIndex(this.groupBox1, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_SequenceList)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion



    #endregion
  }
}
