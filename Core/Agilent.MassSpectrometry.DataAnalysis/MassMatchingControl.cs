using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Agilent.MassSpectrometry.UI;
using Agilent.PCDataAnalysis.BioConfirmUI;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Control that contains the UI elements related to the delta mass window matching tolerances
  /// </summary>
  public class MassMatchingControl : BaseUIParamControl, IParamControl
  {
    #region Instance Variables

    private PSetSequenceMatching m_OriginalParamSet;
    private PSetSequenceMatching m_CurrentParamSet;

    private bool m_EventRaised;
    private bool m_ShowErrorProviderIcons = true;
    private List<string> m_ListOfKeys = new List<string>();
    private List<System.Windows.Forms.Control> m_ListOfControls = new List<Control>();

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox m_GrpBoxMassMatch;
    private System.Windows.Forms.ComboBox m_ComboAccuracyUnit;
    private System.Windows.Forms.TextBox m_TxtBoxAccuracy;
    private System.Windows.Forms.Label m_LabelOpMass;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.GroupBox m_GrpBoxMSMSMatch;
    private System.Windows.Forms.ComboBox m_ComboMSMSToleranceUnit;
    private System.Windows.Forms.TextBox m_TxtBoxMSMSTolerance;
    private System.Windows.Forms.Label m_LabelOpMSMS;
    private System.Windows.Forms.Label label2;

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public MassMatchingControl()
    {
      InitializeComponent();

      // Runs after InitializeComponent so the parameter keys written here replace the designer's
      // placeholder Tag of "1" on both unit combos; the SelectedIndexChanged handlers compare the
      // Tag against these keys.
      AssociateControlsWithParameters();

      EnableEventHandlers();

      // Tick is handed to the shared utility. The same timer is passed to AssignValueToParameter
      // during validation.
      m_Timer.Tick += new EventHandler(m_Timer_Tick);

      // One slot only: the ParameterSets setter fills index 0 and nothing else.
      m_PSets = new PSetReferences[1];
    }

    #endregion

    #region Methods

    #region IParamControl Overriden Methods none

    void IParamControl.ForceValidation()
    {
      DoForcedValidation();
    }

    bool IParamControl.AreParameterSetsEqual()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      // Obtain the values of the current parameter sets for the control
      return AreAllParameterSetsEqual();
    }

    void IParamControl.Default()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      // The UI is refreshed only when the sets were actually defaulted. On a false return the
      // panel keeps showing the old values.
      if (SetParameterSetsToDefault())
      {
        // Make the association of the value of the parameter set with the UI elements
        // and display on page
        PopulateUIControl(m_CurrentParamSet);

        // Check values of current and original parameter sets
        // Set the icon if they differ
        CheckForChangesAndSetIcon();

        // Old error icons are cleared first so that validation below shows only the errors of the
        // defaulted values.
        ResetErrorState();

        ValidateCurrentParameterSet();
      }
    }

    string IParamControl.ErrorMessage
    {
      get { return m_ErrorInfo; }
    }

    bool IParamControl.IsCurrentSetValid()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      return AreCurrentSetsValid();
    }

    void IParamControl.Reset()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      // Same order as Default: repopulate, mark changes, clear old errors, then validate again.
      if (ResetUIControl())
      {
        // Assuming that the parameter sets have already been set, and '
        // the contol has been populated.
        // Or the parameter values have been set using (IParamControl)this.ParameterSets = As[] 
        PopulateUIControl(m_CurrentParamSet);

        // Check values of current and original parameter sets
        // Set the icon if they differ
        CheckForChangesAndSetIcon();
        ResetErrorState();
        ValidateCurrentParameterSet();
      }

    }
    #endregion

    #region IParamControl Members

    IParameterSet IParamControl.CurrentParameterSet
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    IParameterSet IParamControl.OriginalParameterSet
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    PSetReferences[] IParamControl.ParameterSets
    {
      get
      {
        return m_PSets;
      }
      set
      {
        // For Sequence and Mod Profile selection, Original and Current parameter sets have been
        // designated as type 'IParameterSet'
        // This parameter has two instances - original and current parameter sets, which are arrays of type 'IParameterSet'.
        // The function in GPS.cs is restricted to only one set of the parameters.
        // Hence we have to manually traverse the array for the specific instance of the set, iteratively.

        if (value != null)
        {
          PSetSequenceMatching Ori = null;
          PSetSequenceMatching Cur = null;

          // Takes the first entry whose original and current sets are both PSetSequenceMatching
          // and stops there. Later matching entries are ignored. If no entry matches, or value is
          // null, the previous sets and UI stay as they were.
          foreach (PSetReferences P in value)
          {
            Ori = P.OriginalPSet as PSetSequenceMatching;

            if (Ori != null)
            {
              Cur = P.CurrentPSet as PSetSequenceMatching;

              if (Cur != null)
              {
                m_OriginalParamSet = Ori;
                m_CurrentParamSet = Cur;


                // The PSetResourceInfos (Parameters) in the two parameter sets should point to the right parameter set, to
                // ensure that the methods of the parameter class apply to the right set (original and current)
                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                m_PSets[0].CurrentPSet = m_CurrentParamSet;


                // Set the delta mass window labels to the appropriate values from the resource.
                DisplayLabels();

                // Make the association of the value of the parameter set with the UI elements
                // and display them on page
                PopulateUIControl(m_CurrentParamSet);

                // Validate the fields of a parameter set based on the range validation of the parameters
                // associated with them.
                CheckForChangesAndSetIcon();

                ValidateCurrentParameterSet();
                break;
              }
            }
          }
        }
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

    #endregion

    #region IParamControl Events
    /// <summary>
    /// This event is raised when the user change some of the values for the parameters associated with controls.
    /// </summary>
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
    #endregion

    #region Private Methods

    /// <summary>
    /// Attaches each control to the corresponding parameter it represents
    /// </summary>
    private void AssociateControlsWithParameters()
    {
      m_TxtBoxAccuracy.Tag = PSetSequenceMatching.KeyDeltaWindowSizePpm;
      m_ComboAccuracyUnit.Tag = PSetSequenceMatching.KeyMassWindow;

      m_TxtBoxMSMSTolerance.Tag = PSetSequenceMatching.KeyMSMSDeltaWindowSizePpm;
      m_ComboMSMSToleranceUnit.Tag = PSetSequenceMatching.KeyMSMSMassWindow;

      // Populate the List of keys.
      m_ListOfKeys.Add(PSetSequenceMatching.KeyMassWindow);
      m_ListOfKeys.Add(PSetSequenceMatching.KeyDeltaWindowSizeDa);
      m_ListOfKeys.Add(PSetSequenceMatching.KeyDeltaWindowSizePpm);

      m_ListOfKeys.Add(PSetSequenceMatching.KeyMSMSMassWindow);
      m_ListOfKeys.Add(PSetSequenceMatching.KeyMSMSDeltaWindowSizePpm);
      m_ListOfKeys.Add(PSetSequenceMatching.KeyMSMSDeltaWindowSizeDa);

      // Populate the List of controls.
      m_ListOfControls.Add(m_TxtBoxAccuracy);
      m_ListOfControls.Add(m_ComboAccuracyUnit);

      m_ListOfControls.Add(m_TxtBoxMSMSTolerance);
      m_ListOfControls.Add(m_ComboMSMSToleranceUnit);

    }

    /// <summary>
    /// Enables all the event handlers of the controls on the page
    /// </summary>
    private void EnableEventHandlers()
    {
      // Mass Match Group
      m_TxtBoxAccuracy.Validating += m_TxtBoxAccuracy_Validating;
      m_TxtBoxAccuracy.KeyPress += ThrowPartialDataChangeEvent;
      m_ComboAccuracyUnit.SelectedIndexChanged += OnComboSelectedIndexChanged;

      m_GrpBoxMassMatch.MouseDown += OnMouseDownOnGroupBox;

      // MSMS Match Group
      m_TxtBoxMSMSTolerance.Validating += m_TxtBoxAccuracy_Validating;
      m_TxtBoxMSMSTolerance.KeyPress += ThrowPartialDataChangeEvent;
      m_ComboMSMSToleranceUnit.SelectedIndexChanged += OnComboMSMSSelectedIndexChanged;

      m_GrpBoxMSMSMatch.MouseDown += OnMouseDownOnGroupBox;

    }

    /// <summary>
    /// Disables all the event handlers of the UI controls on the page
    /// </summary>
    private void DisableEventHandlers()
    {
      // Mass Match Group
      m_TxtBoxAccuracy.Validating -= m_TxtBoxAccuracy_Validating;
      m_TxtBoxAccuracy.KeyPress -= ThrowPartialDataChangeEvent;
      m_ComboAccuracyUnit.SelectedIndexChanged -= OnComboSelectedIndexChanged;

      m_GrpBoxMassMatch.MouseDown -= OnMouseDownOnGroupBox;

      // MSMS Match Group
      m_TxtBoxMSMSTolerance.Validating -= m_TxtBoxAccuracy_Validating;
      m_TxtBoxMSMSTolerance.KeyPress -= ThrowPartialDataChangeEvent;
      m_ComboMSMSToleranceUnit.SelectedIndexChanged -= OnComboMSMSSelectedIndexChanged;

      m_GrpBoxMSMSMatch.MouseDown -= OnMouseDownOnGroupBox;

    }

    /// <summary>
    /// Sets the labels for the group boxes to the appropriate values from the resource file.
    /// </summary>
    private void DisplayLabels()
    {
      m_GrpBoxMassMatch.Text = DataAnalysis.Properties.Resources.MassMatchingControl_MassMatch;

      m_GrpBoxMSMSMatch.Text = DataAnalysis.Properties.Resources.MassMatchingControl_MSMSMatch;
    }

    /// <summary>
    /// Sets the UI controls to the values in the given parameter set
    /// </summary>
    private void PopulateUIControl(PSetSequenceMatching paramSet)
    {
      // Disable Event Handlers first before assginging values to the UI controls.
      // This is to prevent unnecessary firing of events when this method is called.
      DisableEventHandlers();

      // Obtain the ENUM string for the Delta Mass Window from the UI Strings resource.
      FillAccuracyUnitCombo();

      // MS/MS Delta Mass Window
      FillMSMSToleranceUnitCombo();

      // Assign appropriate values from the Current Parameter Set to the UI controls.
      if (paramSet != null)
      {
        // Delta Window 
        if (paramSet.DeltaWindowType == MassWindowType.Daltons)
        {
          // SelectedItem is matched against the strings added by FillAccuracyUnitCombo, so both
          // must come from GetEnumString on the same enum value.
          m_ComboAccuracyUnit.SelectedItem = paramSet.DeltaWindowType.GetEnumString();
          // The text box Tag names the parameter it edits. Switching it with the unit means the
          // shared Validating handler, which receives the text box as sender, writes the typed
          // value to the Daltons key rather than the ppm key.
          m_TxtBoxAccuracy.Tag = PSetSequenceMatching.KeyDeltaWindowSizeDa;
          m_TxtBoxAccuracy.Text = paramSet[PSetSequenceMatching.KeyDeltaWindowSizeDa].ValueString;
        }
        else if (paramSet.DeltaWindowType == MassWindowType.ppm)
        {
          m_ComboAccuracyUnit.SelectedItem = paramSet.DeltaWindowType.GetEnumString();
          // Same rule for ppm: Tag and Text must name the same key, or an edit would be stored
          // under the other unit.
          m_TxtBoxAccuracy.Tag = PSetSequenceMatching.KeyDeltaWindowSizePpm;
          m_TxtBoxAccuracy.Text = paramSet[PSetSequenceMatching.KeyDeltaWindowSizePpm].ValueString;
        }

        // MS/MS Delta Window.
        if (paramSet.MSMSDeltaWindowType == MassWindowType.Daltons)
        {
          m_ComboMSMSToleranceUnit.SelectedItem = paramSet.MSMSDeltaWindowType.GetEnumString();
          // MS/MS text box follows the same rule: its Tag must match the unit shown in its combo.
          m_TxtBoxMSMSTolerance.Tag = PSetSequenceMatching.KeyMSMSDeltaWindowSizeDa;
          m_TxtBoxMSMSTolerance.Text = paramSet[PSetSequenceMatching.KeyMSMSDeltaWindowSizeDa].ValueString;
        }
        else if (paramSet.MSMSDeltaWindowType == MassWindowType.ppm)
        {
          m_ComboMSMSToleranceUnit.SelectedItem = paramSet.MSMSDeltaWindowType.GetEnumString();
          m_TxtBoxMSMSTolerance.Tag = PSetSequenceMatching.KeyMSMSDeltaWindowSizePpm;
          m_TxtBoxMSMSTolerance.Text = paramSet[PSetSequenceMatching.KeyMSMSDeltaWindowSizePpm].ValueString;
        }
      }

      // Re-enable event handlers.
      EnableEventHandlers();
    }

    /// <summary>
    /// Marks each control whose parameter (named by the control's tag) differs from the original
    /// set with the change icon, showing the original value.
    /// </summary>
    private void CheckForChangesAndSetIcon()
    {
        foreach (Control control in m_ListOfControls)
        {
            string key = control.Tag as string;
            if (key != null && m_CurrentParamSet.ContainsKey(key))
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[key].ValueString, m_ToolTip);
            }
        }
    }

    /// <summary>
    /// Validates all the parameters in the current set, but does not validate the UI values.
    /// This method is called when the controls are loaded the first time around.
    /// It pops up an Error provider for each parameter controls that failed validation.
    /// </summary>
    private void ValidateCurrentParameterSet()
    {
      // Validates the whole current set, not the text typed in the boxes. A value that failed to
      // parse never reached the set.
      if (m_CurrentParamSet.Validate())
      {
        UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
      }
      else
      {
        // The MS and MS/MS text boxes and unit combos are passed to ProcessInvalidParameter here.
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxAccuracy, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboAccuracyUnit, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxMSMSTolerance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboMSMSToleranceUnit, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
      }
    }

    /// <summary>
    /// Clears the error state of the UI controls
    /// </summary>
    private void ResetErrorState()
    {
      // Covers all four editable controls of both groups so no stale error icon survives a reset
      // or default.
      var controls = new Control[] { m_TxtBoxAccuracy, m_ComboAccuracyUnit, 
                                     m_TxtBoxMSMSTolerance, m_ComboMSMSToleranceUnit
                                   };

      UIControlUtilities.ResetErrorState(controls, m_ErrorProvider);
    }

    private void m_Timer_Tick(object sender, EventArgs e)
    {
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }

    private void ClearIcons(Control control)
    {
      UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
    }

    private void m_TxtBoxAccuracy_Validating(object sender, CancelEventArgs e)
    {
      if (m_CurrentParamSet != null)
      {
        // Only when the value is accepted into the current set are the change icon and set
        // validation refreshed. Otherwise the utility is left to report the problem through the
        // providers passed in.
        if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
        {
          // Check values of current and original parameter sets
          // Set the icon if they differ
          CheckForChangesAndSetIcon();

          ValidateCurrentParameterSet();
        }
      }
    }

    private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
    {
      Control ctrl = sender as Control;

      // While the control shows an error or warning icon, every key press clears the icons and
      // notifies listeners again. Without an icon, only the first key press ever raises the event,
      // because m_EventRaised is set once and is not reset here.
      if (m_ErrorProvider.GetError(ctrl) != string.Empty || m_WarningProvider.GetError(ctrl) != string.Empty)
      {
        ClearIcons(ctrl);

        // Fired asynchronously so listeners run after the key press handler has returned.
        EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
      }
      else
      {
        if (!m_EventRaised)
        {
          EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
          m_EventRaised = true;
        }
      }
    }

    /// <summary>
    ///  Event Handler for Absolute/Relative Selection Index Change for the Mass Match Selection combo box
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnComboSelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox comboBoxControl = sender as ComboBox;

      if (comboBoxControl != null)
      {
        string strTag = Convert.ToString(comboBoxControl.Tag);
        // The Tag guard keeps this handler acting only for the MS combo whose Tag was set to
        // KeyMassWindow.
        if (strTag == PSetSequenceMatching.KeyMassWindow)
        {
          // Any selection other than the Daltons string is treated as ppm. The combo only holds
          // those two items, since it is a DropDownList filled by FillAccuracyUnitCombo.
          if (m_ComboAccuracyUnit.SelectedItem.Equals(MassWindowType.Daltons.GetEnumString()))
          {
            // Assign the respective value for absolute or relative mass match. 
            // Please note that there is no parameter associated with this combo. 
            m_CurrentParamSet.DeltaWindowType = MassWindowType.Daltons;
            // Reset the value in the text field to reflect the value of the currently
            // selected unit
            m_TxtBoxAccuracy.Tag = PSetSequenceMatching.KeyDeltaWindowSizeDa;
            // Assigning Text does not raise KeyPress or Validating, so this refresh does not count
            // as a user edit.
            m_TxtBoxAccuracy.Text = m_CurrentParamSet[PSetSequenceMatching.KeyDeltaWindowSizeDa].ValueString;
          }
          else
          {
            m_CurrentParamSet.DeltaWindowType = MassWindowType.ppm;
            // Reset the value in the text field to reflect the value of the currently
            // selected unit
            m_TxtBoxAccuracy.Tag = PSetSequenceMatching.KeyDeltaWindowSizePpm;
            m_TxtBoxAccuracy.Text = m_CurrentParamSet[PSetSequenceMatching.KeyDeltaWindowSizePpm].ValueString;
          }
        }

        // Check values of current and original parameter sets
        // Set the icon if they differ
        CheckForChangesAndSetIcon();

        ValidateCurrentParameterSet();
      }
    }

    private void OnComboMSMSSelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox comboBoxControl = sender as ComboBox;

      if (comboBoxControl != null)
      {
        string strTag = Convert.ToString(comboBoxControl.Tag);
        if (strTag == PSetSequenceMatching.KeyMSMSMassWindow)
        {
          // MS/MS counterpart of the unit switch: anything other than Daltons is stored as ppm,
          // and the text box Tag and Text follow.
          if (m_ComboMSMSToleranceUnit.SelectedItem.Equals(MassWindowType.Daltons.GetEnumString()))
          {
            // Assign the respective value for absolute or relative mass match. 
            // Please note that there is no parameter associated with this combo. 
            m_CurrentParamSet.MSMSDeltaWindowType = MassWindowType.Daltons;
            // Reset the value in the text field to reflect the value of the currently
            // selected unit
            m_TxtBoxMSMSTolerance.Tag = PSetSequenceMatching.KeyMSMSDeltaWindowSizeDa;
            m_TxtBoxMSMSTolerance.Text = m_CurrentParamSet[PSetSequenceMatching.KeyMSMSDeltaWindowSizeDa].ValueString;
          }
          else
          {
            m_CurrentParamSet.MSMSDeltaWindowType = MassWindowType.ppm;
            // Reset the value in the text field to reflect the value of the currently
            // selected unit
            m_TxtBoxMSMSTolerance.Tag = PSetSequenceMatching.KeyMSMSDeltaWindowSizePpm;
            m_TxtBoxMSMSTolerance.Text = m_CurrentParamSet[PSetSequenceMatching.KeyMSMSDeltaWindowSizePpm].ValueString;
          }
        }

        // Check values of current and original parameter sets
        // Set the icon if they differ
        CheckForChangesAndSetIcon();

        ValidateCurrentParameterSet();
      }
    }


    /// <summary>
    ///  Event Handler to set the control to visible whenever there is a mouse down on the GroupBox
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
    {
      // Group box clicks are forwarded as a mouse down on this control itself, so the base class
      // handles them as clicks on the panel.
      base.OnMouseDown(e);
    }

    private void FillAccuracyUnitCombo()
    {
      // Clearing first keeps the list at exactly two items however often PopulateUIControl runs.
      m_ComboAccuracyUnit.Items.Clear();
      m_ComboAccuracyUnit.Items.Add(MassWindowType.ppm.GetEnumString());
      m_ComboAccuracyUnit.Items.Add(MassWindowType.Daltons.GetEnumString());
    }

    private void FillMSMSToleranceUnitCombo()
    {
      m_ComboMSMSToleranceUnit.Items.Clear();
      m_ComboMSMSToleranceUnit.Items.Add(MassWindowType.ppm.GetEnumString());
      m_ComboMSMSToleranceUnit.Items.Add(MassWindowType.Daltons.GetEnumString());
    }
    #endregion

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
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MassMatchingControl));
      this.m_GrpBoxMassMatch = new System.Windows.Forms.GroupBox();
      this.m_ComboAccuracyUnit = new System.Windows.Forms.ComboBox();
      this.m_TxtBoxAccuracy = new System.Windows.Forms.TextBox();
      this.m_LabelOpMass = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.m_GrpBoxMSMSMatch = new System.Windows.Forms.GroupBox();
      this.m_ComboMSMSToleranceUnit = new System.Windows.Forms.ComboBox();
      this.m_TxtBoxMSMSTolerance = new System.Windows.Forms.TextBox();
      this.m_LabelOpMSMS = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.m_GrpBoxMassMatch.SuspendLayout();
      this.m_GrpBoxMSMSMatch.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_GrpBoxMassMatch
      // 
      this.m_GrpBoxMassMatch.Controls.Add(this.m_ComboAccuracyUnit);
      this.m_GrpBoxMassMatch.Controls.Add(this.m_TxtBoxAccuracy);
      this.m_GrpBoxMassMatch.Controls.Add(this.m_LabelOpMass);
      this.m_GrpBoxMassMatch.Controls.Add(this.label6);
      resources.ApplyResources(this.m_GrpBoxMassMatch, "m_GrpBoxMassMatch");
      this.m_GrpBoxMassMatch.Name = "m_GrpBoxMassMatch";
      this.m_GrpBoxMassMatch.TabStop = false;
      // 
      // m_ComboAccuracyUnit
      // 
      this.m_ComboAccuracyUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.m_ComboAccuracyUnit, "m_ComboAccuracyUnit");
      this.m_ComboAccuracyUnit.Name = "m_ComboAccuracyUnit";
      this.m_ComboAccuracyUnit.Tag = "1";
      // 
      // m_TxtBoxAccuracy
      // 
      this.m_TxtBoxAccuracy.AcceptsTab = true;
      resources.ApplyResources(this.m_TxtBoxAccuracy, "m_TxtBoxAccuracy");
      this.m_TxtBoxAccuracy.Name = "m_TxtBoxAccuracy";
      // 
      // m_LabelOpMass
      // 
      resources.ApplyResources(this.m_LabelOpMass, "m_LabelOpMass");
      this.m_LabelOpMass.Name = "m_LabelOpMass";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // m_GrpBoxMSMSMatch
      // 
      this.m_GrpBoxMSMSMatch.Controls.Add(this.m_ComboMSMSToleranceUnit);
      this.m_GrpBoxMSMSMatch.Controls.Add(this.m_TxtBoxMSMSTolerance);
      this.m_GrpBoxMSMSMatch.Controls.Add(this.m_LabelOpMSMS);
      this.m_GrpBoxMSMSMatch.Controls.Add(this.label2);
      resources.ApplyResources(this.m_GrpBoxMSMSMatch, "m_GrpBoxMSMSMatch");
      this.m_GrpBoxMSMSMatch.Name = "m_GrpBoxMSMSMatch";
      this.m_GrpBoxMSMSMatch.TabStop = false;
      // 
      // m_ComboMSMSToleranceUnit
      // 
      this.m_ComboMSMSToleranceUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.m_ComboMSMSToleranceUnit, "m_ComboMSMSToleranceUnit");
      this.m_ComboMSMSToleranceUnit.Name = "m_ComboMSMSToleranceUnit";
      this.m_ComboMSMSToleranceUnit.Tag = "1";
      // 
      // m_TxtBoxMSMSTolerance
      // 
      this.m_TxtBoxMSMSTolerance.AcceptsTab = true;
      resources.ApplyResources(this.m_TxtBoxMSMSTolerance, "m_TxtBoxMSMSTolerance");
      this.m_TxtBoxMSMSTolerance.Name = "m_TxtBoxMSMSTolerance";
      // 
      // m_LabelOpMSMS
      // 
      resources.ApplyResources(this.m_LabelOpMSMS, "m_LabelOpMSMS");
      this.m_LabelOpMSMS.Name = "m_LabelOpMSMS";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // MassMatchingControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.m_GrpBoxMSMSMatch);
      this.Controls.Add(this.m_GrpBoxMassMatch);
      this.Name = "MassMatchingControl";
      resources.ApplyResources(this, "$this");
      this.Controls.SetChildIndex(this.m_GrpBoxMassMatch, 0);
      this.Controls.SetChildIndex(this.m_GrpBoxMSMSMatch, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.m_GrpBoxMassMatch.ResumeLayout(false);
      this.m_GrpBoxMassMatch.PerformLayout();
      this.m_GrpBoxMSMSMatch.ResumeLayout(false);
      this.m_GrpBoxMSMSMatch.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Trace output at Info level marks entry to the IParamControl methods.
    /// </summary>
    private static readonly TraceSwitch ts =
      new TraceSwitch("MassMatchingControl", "MassMatchingControl debugging");
  }
}
