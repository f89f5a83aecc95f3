using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Parameter control for configuring the labels shown for compounds.
  /// </summary>
  [ToolboxItem(false)]
  public partial class LabelConfigurationControl : BaseUIParamControl, IParamControl
  {
    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    public LabelConfigurationControl()
    {
      InitializeComponent();

      // Enable multi selection in selected list box
      m_ListSelected.SelectionMode = SelectionMode.MultiExtended;

      AssociateControlsWithParameters();

      // PopulateUIControl detaches and re-attaches these handlers. Any handler added in
      // EnableEventHandlers must also be removed in DisableEventHandlers, or each populate adds
      // another subscription.
      EnableEventHandlers();

      m_Timer.Tick += m_Timer_Tick;
      m_PSets = new PSetReferences[1] ;
    }


    #endregion

    #region IParamControl members
    
    void IParamControl.ForceValidation()
    {
      DoForcedValidation();
    }

    bool IParamControl.AreParameterSetsEqual()
    {
      if (ts.TraceInfo) Trace.WriteLine(Tm.Start);
      bool paramSetIsEqual = AreAllParameterSetsEqual();
      return paramSetIsEqual;
    }

    void IParamControl.Default()
    {
      if (ts.TraceInfo) Trace.WriteLine(Tm.Start);
      // The display is left alone if resetting to defaults reports failure.
      if (SetParameterSetsToDefault())
      {
        // Display
        PopulateUIControl(m_CurrentParamSet);
        // Change icons are set, old errors are cleared, and then validation sets fresh errors.
        // Validating before the reset would lose the new errors.
        CheckForChangesAndSetIcon();
        ResetErrorState();
        // Error check
        ValidateCurrentParameterSet();
      }
    }

    string IParamControl.ErrorMessage
    {
      get { return m_ErrorInfo; }
    }

    bool IParamControl.IsCurrentSetValid()
    {
      if (ts.TraceInfo) Trace.WriteLine(Tm.Start);
      bool paramSetIsValid = AreCurrentSetsValid();
      return paramSetIsValid;
    }

    void IParamControl.Reset()
    {
      if (ts.TraceInfo) Trace.WriteLine(Tm.Start);
      // This repopulates only when the reset reports success, in the same order as Default.
      if (ResetUIControl())
      {
        // Display
        PopulateUIControl(m_CurrentParamSet);
        CheckForChangesAndSetIcon();
        ResetErrorState();
        // Error check
        ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// This control exposes its sets only through ParameterSets; both accessors here always throw.
    /// </summary>
    IParameterSet IParamControl.CurrentParameterSet
    {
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
        if (value != null)
        {
          PSetLabelConfiguration origParamSet = null;
          PSetLabelConfiguration currentParamSet = null;
          foreach (PSetReferences paramSet in value)
          {
            origParamSet = paramSet.OriginalPSet as PSetLabelConfiguration;
            if (origParamSet != null)
            {
              currentParamSet = paramSet.CurrentPSet as PSetLabelConfiguration;
              if (currentParamSet != null)
              {
                m_OriginalParamSet = origParamSet;
                m_CurrentParamSet = currentParamSet;

                // m_PSets holds exactly one slot, and slot 0 always mirrors the pair in use.
                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                
                // This needs m_CurrentParamSet assigned first, because the check box and label
                // captions are read from its parameters.
                DisplayLabels();

                // Populate
                PopulateUIControl(m_CurrentParamSet);

                CheckForChangesAndSetIcon();
                  
                // Error check
                ValidateCurrentParameterSet();

                // Only the first pair whose original and current sets are both
                // PSetLabelConfiguration is used. A null array, or one with no such pair, leaves
                // the control unchanged.
                break;
              }
            }
          }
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

    #region Private methods
  
    /// <summary>
    /// Associate controls with parameters
    /// </summary>
    private void AssociateControlsWithParameters()
    {
      // Each control's Tag holds the key of the parameter it edits. Both radio buttons share one
      // key because together they set a single boolean.
      m_ListSelected.Tag = PSetLabelConfiguration.KeySelectedLabels;
      m_ChkCompoundNumber.Tag = PSetLabelConfiguration.KeyIncludeItemID;
      m_RdFirst.Tag = PSetLabelConfiguration.KeyUseAllAvailableLabels;
      m_RdAll.Tag = PSetLabelConfiguration.KeyUseAllAvailableLabels;

      // Keys and controls are passed together to SetErrorAndWarningProviderForControls when the
      // set validates.
      m_ListOfKeys.Add(PSetLabelConfiguration.KeySelectedLabels);
      m_ListOfKeys.Add(PSetLabelConfiguration.KeyIncludeItemID);
      m_ListOfKeys.Add(PSetLabelConfiguration.KeyUseAllAvailableLabels);

      m_ListOfControls.Add(m_ListSelected);
      m_ListOfControls.Add(m_ChkCompoundNumber);
      m_ListOfControls.Add(m_RdFirst);
      m_ListOfControls.Add(m_RdAll);
    }

    /// <summary>
    /// Enable Event Handlers
    /// </summary>
    private void EnableEventHandlers()
    {
      m_BtnUp.Click += m_BtnUp_Click;
      m_BtnDown.Click += m_BtnDown_Click;
      m_BtnRight.Click += m_BtnRight_Click;
      m_BtnLeft.Click += m_BtnLeft_Click;
      m_BtnRemoveAll.Click += m_BtnRemoveAll_Click;
      m_BtnAddAll.Click +=new EventHandler(m_BtnAddAll_Click);
      m_ListAvailable.DoubleClick += m_ListAvailable_DoubleClick;
      m_ListSelected.DoubleClick += m_ListSelected_DoubleClick;
      m_ListSelected.SelectedIndexChanged += m_ListSelected_SelectedIndexChanged;
      m_ChkCompoundNumber.Click += m_ChkCompoundNumber_Click;
      m_RdFirst.Click += OnRadioButtonClick;
      m_RdAll.Click += OnRadioButtonClick;
    }

    /// <summary>
    /// Disable Event Handlers
    /// </summary>
    private void DisableEventHandlers()
    {
      m_BtnUp.Click -= m_BtnUp_Click;
      m_BtnDown.Click -= m_BtnDown_Click;
      m_BtnRight.Click -= m_BtnRight_Click;
      m_BtnLeft.Click -= m_BtnLeft_Click;
      m_BtnRemoveAll.Click -= m_BtnRemoveAll_Click;
      // Removing a newly created delegate works because delegates compare equal by target and
      // method.
      m_BtnAddAll.Click -= new EventHandler(m_BtnAddAll_Click);
      m_ListAvailable.DoubleClick -= m_ListAvailable_DoubleClick;
      m_ListSelected.DoubleClick -= m_ListSelected_DoubleClick;
      m_ListSelected.SelectedIndexChanged -= m_ListSelected_SelectedIndexChanged;
      m_ChkCompoundNumber.Click -= m_ChkCompoundNumber_Click;
      m_RdFirst.Click -= OnRadioButtonClick;
      m_RdAll.Click -= OnRadioButtonClick;
    }

    /// <summary>
    /// Display Labels
    /// </summary>
    private void DisplayLabels()
    {
      this.m_ChkCompoundNumber.Text = m_CurrentParamSet[PSetLabelConfiguration.KeyIncludeItemID].DisplayName;
      this.label2.Text = m_CurrentParamSet[PSetLabelConfiguration.KeySelectedLabels].DisplayName;
      m_RdFirst.Text = m_strShowFirst;
      m_RdAll.Text = m_strShowAll;

      groupBox1.Text = Properties.Resources.LabelConfigurationControl_CompoundAttributes;
      label1.Text = Properties.Resources.LabelConfigurationControl_Available;
      groupBox3.Text = Properties.Resources.LabelConfigurationControl_LabelPriority;
      m_BtnUp.Image = Properties.Resources.uparrow;
      m_BtnDown.Image = Properties.Resources.downarrow;
      m_BtnLeft.Image = Properties.Resources.leftarrow;
      m_BtnRight.Image = Properties.Resources.rightarrow;
      m_BtnRemoveAll.Image = Properties.Resources.removeallarrow;
      m_BtnAddAll.Image = Properties.Resources.addallarrow;
    }

    /// <summary>
    /// Add Items In Available ListBox
    /// </summary>
    private void AddItemsInAvailableListBox()
    {
      m_ListAvailable.Items.Clear();
      IResultAttributeDefinitions resultAttributeDefinitions = Compound.ResultAttributeDefinitions;
      foreach (ResultAttribute resultAttribute in resultAttributeDefinitions.SupportedAttributes)
      {
        if (resultAttributeDefinitions.SuitableForObjectLabel(resultAttribute))
        {
          // Attributes already selected are left out, so each suitable attribute appears in
          // exactly one of the two lists.
          if (!m_CurrentParamSet.SelectedLabels.Contains(resultAttribute))
            m_ListAvailable.Items.Add(resultAttributeDefinitions.DisplayName(resultAttribute, StringCasing.Proper));
        }
      }
    }

    /// <summary>
    /// Add Items In Selected ListBox
    /// </summary>
    /// <param name="paramSet"></param>
    private void AddItemsInSelectedListBox(PSetLabelConfiguration paramSet)
    {
      m_ListSelected.Items.Clear();

      foreach (var item in paramSet.SelectedLabels)
      {
        var displayName = Compound.ResultAttributeDefinitions.DisplayName(item, StringCasing.Proper);
        m_ListSelected.Items.Add(displayName);
      }
    }

    /// <summary>
    /// Get Total Result Attributes Available
    /// </summary>
    /// <returns></returns>
    private int GetTotalResultAttributesAvailable()
    {
      // This counts every attribute suitable for a label, whether it is selected or not.
      int totalResultAttributes = 0;
      IResultAttributeDefinitions resultAttributeDefinitions = Compound.ResultAttributeDefinitions;
      foreach (ResultAttribute resultAttribute in resultAttributeDefinitions.SupportedAttributes)
      {
        if (resultAttributeDefinitions.SuitableForObjectLabel(resultAttribute))
        {
          ++totalResultAttributes;
        }
      }
      return totalResultAttributes;
    }

    /// <summary>
    /// Populate UI Control
    /// </summary>
    /// <param name="paramSet"></param>
    private void PopulateUIControl(PSetLabelConfiguration paramSet)
    {
      // Disable event handlers to set selection indexes while populating
      DisableEventHandlers();

      // Populate available labels
      AddItemsInAvailableListBox();
      // With a null set, only the Available list is refilled. Selected items, buttons and check
      // states keep their previous values.
      if (paramSet != null)
      {  
        // Populated selected labels
        AddItemsInSelectedListBox(paramSet);

        // The selected list was just cleared, so SelectedIndex is -1 here and Up/Down end up
        // disabled.
        EnableMoveBtns();
        EnableRemoveBtns();

        // Tool settings
        if (paramSet.IncludeItemID)
        {
          m_ChkCompoundNumber.Checked = true;
        }
        else
        {
          m_ChkCompoundNumber.Checked = false;
        }
        
        if (paramSet.UseAllAvailableLabels)
        {
          // Both radio buttons are set explicitly. Event handlers are detached at this point, so
          // nothing writes back to the set.
          m_RdAll.Checked = true;
          m_RdFirst.Checked = false;
        }
        else
        {
          m_RdFirst.Checked = true;
          m_RdAll.Checked = false;
        }
      }

      EnableEventHandlers();
    }

    /// <summary>
    /// Validate Current Parameter Set
    /// </summary>
    private void ValidateCurrentParameterSet()
    {
      if (m_CurrentParamSet.Validate())
      {
            UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
      }
      else
      {
        // Check the errors and update UI user appropriately
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ListSelected, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        // Each control is processed separately. Error text collects in m_ErrorInfo, which
        // ErrorMessage returns.
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkCompoundNumber, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RdFirst, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RdAll, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
      }
    }

    /// <summary>
    /// Reset ErrorProvider state
    /// </summary>
    private void ResetErrorState()
    {
      UIControlUtilities.ResetErrorState(new Control[] { m_ListSelected, m_ChkCompoundNumber, m_RdFirst, m_RdAll }, m_ErrorProvider);
    }

    /// <summary>
    /// Check For Changes And Set Icon
    /// </summary>
    private void CheckForChangesAndSetIcon()
    {
      // Check for result attributes change
      string iconStr=Properties.Resources.ValueChanged;
      // The whole selected list is one parameter, so a single change icon on panel1 stands for it.
      // Other icons on panel1 are cleared first so the change icon replaces them.
      if (!m_CurrentParamSet[PSetLabelConfiguration.KeySelectedLabels].Equals(m_OriginalParamSet[PSetLabelConfiguration.KeySelectedLabels]))
      {
        UIControlUtilities.ClearIcons(panel1, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        m_ChangeProvider.SetError(panel1, Properties.Resources.ValueChanged);
        UIControlUtilities.SetToolTip(m_ToolTip, panel1, Properties.Resources.ValueChanged);
      }
      else
      {
        // An empty string removes the provider's icon from panel1.
        m_ChangeProvider.SetError(panel1, string.Empty);
        UIControlUtilities.SetToolTip(m_ToolTip, panel1, string.Empty);
      }

      // Check for IncludeItemID change
      if (m_OriginalParamSet.IncludeItemID)
      {
        // iconStr is picked from the original value and is passed along with the change check for
        // IncludeItemID.
        iconStr = Properties.Resources.Radio_Checked;
      }
      else
      {
        iconStr = Properties.Resources.Radio_Unchecked;
      }
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkCompoundNumber, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, iconStr, m_ToolTip);

      // Check for UseAllAvailableLabels change
      if (m_OriginalParamSet.UseAllAvailableLabels)
      {
        iconStr = m_strShowAll;
      }
      else
      {
        iconStr = m_strShowFirst;
      }
      // Both buttons are cleared first, so toggling does not leave a stale icon on the button that
      // is no longer checked. Only the checked one is then evaluated.
      ClearIcons(m_RdFirst);
      ClearIcons(m_RdAll);
      if (m_RdFirst.Checked)
      {
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RdFirst, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, iconStr, m_ToolTip);
      }
      else
      {
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RdAll, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, iconStr, m_ToolTip);
      }
    }

    /// <summary>
    /// M_ Timer_Tick
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void m_Timer_Tick(object sender, EventArgs e)
    {
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }

    /// <summary>
    /// Clear Icons
    /// </summary>
    /// <param name="control"></param>
    private void ClearIcons(Control control)
    {
      UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
    }

    /// <summary>
    /// Remove Items In List Box
    /// </summary>
    private void RemoveItemsFromListBox()
    {
      try
      {
        if (ts.TraceInfo) Trace.WriteLine(Tm.Start);
        // Only do anything if we have items to remove
        if (m_ListSelected.SelectedIndices.Count != 0)
        {
          // Place all selected items back in available list first...
          foreach (int index in m_ListSelected.SelectedIndices)
          {
            // Items are copied to Available while they still exist in Selected. Available is
            // sorted, so they take their alphabetical place rather than going to the end.
            m_ListAvailable.Items.Add(m_ListSelected.Items[index]);
          }

          // Remove the selected items from the list and notify the PSet to remove them.
          // NOTE: When removing items from the listbox, remove from the bottom up...
          ListBox.SelectedIndexCollection indexes = m_ListSelected.SelectedIndices;
          // Taken before anything is removed, because removal changes the live SelectedIndices
          // collection.
          int firstSelection = indexes[0];
          // Removal walks from the bottom up, so removing item i never shifts the indices of lower
          // items still waiting to be checked. RemoveByIndex gets the same index as the list box,
          // which relies on the parameter set's list and this list box holding the same items in
          // the same order.
          for (int i = m_ListSelected.Items.Count - 1; i >= 0; i--)
          {
            if (indexes.Contains(i))
            {
              // Ask the paramSet to remove the item, and if it does remove that 
              // item from the list...
              if (m_CurrentParamSet.RemoveByIndex(i))
                m_ListSelected.Items.RemoveAt(i);
            }
          }

          // Handle selection state where the removed item was in the middle of the list...
          m_ListSelected.SelectedIndex = -1;
          // Reselects at the position of the first removed item. If everything from there to the
          // end was removed, the count now equals firstSelection, so the previous item is chosen.
          // For example, removing {2,3} from 4 items leaves 2 and selects index 1. Removing every
          // item leaves 0 and sets -1, which clears the selection.
          if (firstSelection < m_ListSelected.Items.Count)
          {
            m_ListSelected.SelectedIndex = firstSelection;
          }
          else if (firstSelection >= m_ListSelected.Items.Count)
          {
            m_ListSelected.SelectedIndex = firstSelection - 1;
          }

          // Update
          EnableMoveBtns();
          EnableRemoveBtns();
          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
        }
      }
      finally
      {
        if (ts.TraceInfo) Trace.WriteLine(Tm.Finish);
      }
    }

    /// <summary>
    /// Add Item In ListBox
    /// </summary>
    private void AddItemInListBox()
    {
      try
      {
        if (ts.TraceInfo) Trace.WriteLine(Tm.Start);
        // If there is a selected item...
        if (m_ListAvailable.SelectedItem != null)
        {
          // Get index
          int itemIndex = m_ListAvailable.SelectedIndices[0];

          // Move selected item to the selected Listbox
          string strItem = m_ListAvailable.SelectedItem.ToString();

          // The item is added to Selected before it is removed from Available, because
          // SelectedItem reads from Available.
          m_ListSelected.Items.Add(m_ListAvailable.SelectedItem);
          m_ListAvailable.Items.RemoveAt(m_ListAvailable.SelectedIndex);

          // Add to the current param set.
          ResultAttribute selectedLabel = Compound.ResultAttributeDefinitions.AttributeFromDisplayName(strItem);
          // The attribute was looked up by its proper-cased display name. This relies on that name
          // mapping back to exactly one attribute, the same form AddItemsInAvailableListBox uses
          // to fill the list.
          m_CurrentParamSet.Append(selectedLabel);

          // Handle selection state
          m_ListAvailable.SelectedIndex = -1;


          // If there are items to select, do that in the list box
          if (itemIndex < m_ListAvailable.Items.Count)
          {
            // After the removal, the old index points at the next item. If the removed item was
            // last, the previous one is chosen instead, or -1 once the list is empty.
            m_ListAvailable.SelectedIndex = itemIndex;
          }
          else if (itemIndex >= m_ListAvailable.Items.Count)
          {
            m_ListAvailable.SelectedIndex = itemIndex - 1;
          }

          // Update
          EnableMoveBtns();
          EnableRemoveBtns();
          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
        }
      }
      finally
      {
        if (ts.TraceInfo) Trace.WriteLine(Tm.Finish);
      }
    }

    /// <summary>
    /// Enable/Disable Add/Remove Button
    /// </summary>
    private void EnableRemoveBtns()
    {
      // Right and Add All need something in Available. Left and Remove All need something in
      // Selected.
      if (m_ListAvailable.Items.Count == 0)
      {
        m_BtnRight.Enabled = false;
        m_BtnAddAll.Enabled = false;
      }
      else
      {
        m_BtnRight.Enabled = true;
        m_BtnAddAll.Enabled = true;
      }

      if (m_ListSelected.Items.Count == 0)
      {
        m_BtnLeft.Enabled = false;
        m_BtnRemoveAll.Enabled = false;
      }
      else
      {
        m_BtnLeft.Enabled = true;
        m_BtnRemoveAll.Enabled = true;
      }
    }

    /// <summary>
    /// Enable/Disable Move Button
    /// </summary>
    private void EnableMoveBtns()
    {
      // Up is disabled on the first item and Down on the last. With a single item, both are off
      // because index 0 is also the last index.
      if (m_ListSelected.SelectedIndex != -1)
      {
        if (m_ListSelected.SelectedIndex != 0)
        {
          m_BtnUp.Enabled = true;
        }
        else
        {
          m_BtnUp.Enabled = false;
        }


        if (m_ListSelected.SelectedIndex != m_ListSelected.Items.Count - 1)
        {
          m_BtnDown.Enabled = true;
        }
        else
        {
          m_BtnDown.Enabled = false;
        }

      }
      else
      {
        m_BtnUp.Enabled = false;
        m_BtnDown.Enabled = false;
      }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// M_ Btn Right_ Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_BtnRight_Click(object sender, EventArgs e)
    {
      AddItemInListBox();
    }

    /// <summary>
    /// M_ Btn Left_ Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_BtnLeft_Click(object sender, EventArgs e)
    {
      RemoveItemsFromListBox();
    }

    /// <summary>
    /// M_ Btn Remove All_ Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_BtnRemoveAll_Click(object sender, EventArgs e)
    {
      try
      {
        // Remove items from Selected and add to Available
        while (m_ListSelected.Items.Count > 0)
        {
          // Index 0 is taken every time because each RemoveAt shifts the rest up. Available is
          // sorted, so the moved items are re-sorted there.
          m_ListAvailable.Items.Add(m_ListSelected.Items[0]);
          m_ListSelected.Items.RemoveAt(0);
        }

        // Remove items from the paramSet
        m_CurrentParamSet.ClearList();

        // Update
        EnableMoveBtns();
        EnableRemoveBtns();
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
      finally
      {
        if (ts.TraceInfo) Trace.WriteLine(Tm.Finish);
      }
    }

    /// <summary>
    /// M_ Btn Up_ Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_BtnUp_Click(object sender, EventArgs e)
    {
      try
      {
        // Get current selected item
        int itemToMoveIndex = m_ListSelected.SelectedIndex;

        // Only if there is room to move up
        if (itemToMoveIndex > 0)
        {
          // Tell the paramSet to MoveUp in the list
          m_CurrentParamSet.MoveUp(itemToMoveIndex);

          // Move them in the current UI list...
          object switchItem = m_ListSelected.Items[itemToMoveIndex - 1];
          m_ListSelected.Items[itemToMoveIndex - 1] = m_ListSelected.Items[itemToMoveIndex];
          m_ListSelected.Items[itemToMoveIndex] = switchItem;

          // Handle selection state
          m_ListSelected.SelectedIndex = -1;
          // Setting -1 first clears the whole multi-selection, so only the moved item stays
          // selected. Only the item SelectedIndex reports is moved, even when several are
          // selected.
          m_ListSelected.SelectedIndex = itemToMoveIndex - 1;

          // Update
          EnableMoveBtns();
          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
        }
      }
      finally
      {
        if (ts.TraceInfo) Trace.WriteLine(Tm.Finish);
      }
    }

    /// <summary>
    /// M_ Btn Add All_ Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_BtnAddAll_Click(object sender, EventArgs e)
    {
      try
      {
        // Move all items
        while (m_ListAvailable.Items.Count > 0)
        {
          // The text is read before RemoveAt, because index 0 then refers to the next item. Labels
          // are appended in the sorted order of the Available list.
          string strItem = m_ListAvailable.Items[0].ToString();
          m_ListSelected.Items.Add(m_ListAvailable.Items[0]);
          m_ListAvailable.Items.RemoveAt(0);
          // Add to the current param set.
          ResultAttribute selectedLabel = Compound.ResultAttributeDefinitions.AttributeFromDisplayName(strItem);
          m_CurrentParamSet.Append(selectedLabel);
        }

        // Update
        EnableMoveBtns();
        EnableRemoveBtns();
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
      finally
      {
        if (ts.TraceInfo) Trace.WriteLine(Tm.Finish);
      }
    }

    /// <summary>
    /// M_ Btn Down_ Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_BtnDown_Click(object sender, EventArgs e)
    {
      try
      {
        // Get current selected item
        int itemToMoveIndex = m_ListSelected.SelectedIndex;

        // Move in paramSet
        m_CurrentParamSet.MoveDown(itemToMoveIndex);

        // If there is room to move things down...
        if (m_ListSelected.Items.Count > itemToMoveIndex + 1)
        {
          // Move them in the current UI list...
          object switchItem = m_ListSelected.Items[itemToMoveIndex + 1];
          m_ListSelected.Items[itemToMoveIndex + 1] = m_ListSelected.Items[itemToMoveIndex];
          m_ListSelected.Items[itemToMoveIndex] = switchItem;

          // Handle selection state
          m_ListSelected.SelectedIndex = -1;
          // Setting -1 first clears the multi-selection so that only the moved item ends up
          // selected.
          m_ListSelected.SelectedIndex = itemToMoveIndex + 1;

          EnableMoveBtns();
          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
        }
      }
      finally
      {
        if (ts.TraceInfo) Trace.WriteLine(Tm.Finish);
      }
    }

    /// <summary>
    /// M_ List Available_ Double Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_ListAvailable_DoubleClick(object sender, EventArgs e)
    {
      AddItemInListBox();
    }

    /// <summary>
    /// M_ List Selected_ Double Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_ListSelected_DoubleClick(object sender, EventArgs e)
    {
      RemoveItemsFromListBox();
    }

    /// <summary>
    /// M_ List Selected_ Selected Index Changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_ListSelected_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Only Up/Down depend on the selection. The add and remove buttons depend on item counts
      // alone.
      EnableMoveBtns();
    }

    /// <summary>
    /// M_ Chk Compound Number_ Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_ChkCompoundNumber_Click(object sender, EventArgs e)
    {
      // Clicks can arrive before ParameterSets has supplied a set, so nothing is written until one
      // exists.
      if (m_CurrentParamSet != null)
      {
        // Click is raised after the check box has toggled, so Checked already holds the new state.
        if (m_ChkCompoundNumber.Checked)
        {
          m_CurrentParamSet.IncludeItemID = true;
        }
        else
        {
          m_CurrentParamSet.IncludeItemID = false;
        }
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// On Radio Button Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnRadioButtonClick(object sender, EventArgs e)
    {
      if (m_CurrentParamSet != null)
      {
        RadioButton radioButton = sender as RadioButton;
        // Both radio buttons share this handler, and the sender tells which value to store.
        if (radioButton == m_RdFirst)
        {
          m_CurrentParamSet.UseAllAvailableLabels = false;
        }
        else if (radioButton == m_RdAll)
        {
          m_CurrentParamSet.UseAllAvailableLabels = true;
        }
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// OnMouseDownOnGroupBox.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
    {
      base.OnMouseDown(e);
    }

    #endregion

    #region Private Fields
    private PSetLabelConfiguration m_OriginalParamSet;
    private PSetLabelConfiguration m_CurrentParamSet;
    /// <summary>
    /// This is static, so one switch is shared by every instance of the control.
    /// </summary>
    static TraceSwitch ts = new TraceSwitch("LabelConfigurationControl", "LabelConfigurationControl debugging");
    private bool m_ShowErrorProviderIcons = true;

    private List<string> m_ListOfKeys = new List<string>();
    private List<Control> m_ListOfControls = new List<Control>();

    /// <summary>
    /// Field initializers run before the constructor body, so these strings are read once per
    /// instance. They serve both as radio captions and as the original-value text in
    /// CheckForChangesAndSetIcon.
    /// </summary>
    private string m_strShowFirst = Properties.Resources.IncludeFirstAttr;
    private string m_strShowAll = Properties.Resources.IncludeAllAttr;

    #endregion
  }
}
