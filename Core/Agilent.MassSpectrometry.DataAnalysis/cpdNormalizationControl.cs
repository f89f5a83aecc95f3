using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis.Properties;


namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// The UI Control for the PSetCpdCorrelation parameters, used by Cpd Correlation algorithm.
  /// </summary>
  public class cpdNormalizationControl : BaseUIParamControl, IParamControl
  {
    #region Private Member Variables
    /// <summary>
    /// The Trace Switch for this Module.
    /// </summary>
    private static TraceSwitch ts = new TraceSwitch("cpdNormalization", "cpdNormalization debugging");

    /// <summary>
    /// Original is the baseline for the change icons. Current is edited in place by the handlers.
    /// </summary>
    private PSetCpdCorrelation m_OriginalPSetCpdCorrelation;
    private PSetCpdCorrelation m_CurrentPSetCpdCorrelation;

    #endregion

    public cpdNormalizationControl()
    {
      InitializeComponent();

      AssociateControlsWithParameters();
      m_Timer.Tick -= OnTimerTick;
      EnableEventHandlers();

      m_grpBoxAbundanceNormalisation.MouseDown -= OnMouseDownOnGroupBox;

      // One slot, filled by the ParameterSets setter.
      m_PSets = new PSetReferences[1];
    }

    #region Private Member Variables

    /// <summary>
    /// List of Keys used.
    /// </summary>
    List<string> m_ListOfKeys = new List<string>();

    /// <summary>
    /// List of all the controls in this panel.
    /// </summary>
    List<Control> m_ListOfControls = new List<Control>();

    private bool m_ShowErrorProviderIcons = true;

    #endregion

    #region Interface IParamControl
    /// <summary>
    /// Determines whether the current and original parameter Sets are equal.
    /// </summary>
    /// <returns>True if they are equal, False otherwise.</returns>
    bool IParamControl.AreParameterSetsEqual()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return AreAllParameterSetsEqual();
    }

    /// <summary>
    /// Gets or Sets the Current Parameter Set. Not supported by this control.
    /// </summary>
    IParameterSet IParamControl.CurrentParameterSet
    {
      get
      {
        // Parameters are exchanged only through ParameterSets.
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Sets all the Current Parameter Sets to their respective Default values.
    /// </summary>
    public void Default()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      // Set all the Parameter Sets to their default values.
      if (SetParameterSetsToDefault())
      {
        // Populate the controls with values.
        PopulateUIControl(m_CurrentPSetCpdCorrelation);

        // Change icons are set before ResetErrorState clears the error provider. Validation runs
        // last, so errors in the default values are shown again after the clear.
        CheckForChangesAndSetIcon();
        ResetErrorState();
        ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// Gets the Error message(s).
    /// </summary>
    string IParamControl.ErrorMessage
    {
      get
      {
        // Filled by ValidateCurrentParameterSet through the ProcessInvalidParameter calls.
        return m_ErrorInfo;
      }
    }

    /// <summary>
    /// Validates the Current Parameter Set.
    /// </summary>
    void IParamControl.ForceValidation()
    {
      DoForcedValidation();
    }

    /// <summary>
    /// Checks if the Current Parameter Sets are valid.
    /// </summary>
    /// <returns>True if it is valid, False otherwise.</returns>
    bool IParamControl.IsCurrentSetValid()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return AreCurrentSetsValid();
    }

    /// <summary>
    /// Gets or Sets the Original Parameter Set. Not supported by this control.
    /// </summary>
    IParameterSet IParamControl.OriginalParameterSet
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    public PSetReferences[] ParameterSets
    {
      get
      {
        return m_PSets;
      }
      set
      {
        // A null array is ignored, so labels, values and icons stay as they were.
        if (value != null)
        {
          PSetCpdCorrelation originalParamSet = null;
          PSetCpdCorrelation currentParamSet = null;
          // References whose original or current set is not a PSetCpdCorrelation are skipped. If
          // several references match, the last one wins.
          foreach (PSetReferences refer in value)
          {
            // Take the Parameter Sets of the matching type.
            originalParamSet = refer.OriginalPSet as PSetCpdCorrelation;
            if (originalParamSet != null)
            {
              currentParamSet = refer.CurrentPSet as PSetCpdCorrelation;
              if (currentParamSet != null)
              {
                this.m_OriginalPSetCpdCorrelation = originalParamSet;
                this.m_CurrentPSetCpdCorrelation = currentParamSet;

                // m_PSets has length one, so only slot 0 is written.
                m_PSets[0].OriginalPSet = m_OriginalPSetCpdCorrelation;
                m_PSets[0].CurrentPSet = m_CurrentPSetCpdCorrelation;
              }
            }
          }
          // Set the Text for the labels.
          DisplayLabels();

          // Populate the values based on the Values in the Parameter Sets.
          PopulateUIControl(m_CurrentPSetCpdCorrelation);

          // Change icons first, then validation, the same order the edit handlers use.
          CheckForChangesAndSetIcon();

          // Validate the parameter set.
          ValidateCurrentParameterSet();
          // Lets the next key press in either text box fire PartialDataChangeEvent again. This
          // setter is the only place the flag is cleared.
          m_EventRaised = false;
        }
      }
    }

    /// <summary>
    /// The Event that is fired when the values for the parameters change.
    /// </summary>
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

    /// <summary>
    /// Resets the Current Parameter Sets to the original parameter sets.
    /// </summary>
    public void Reset()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      // Reset all the Controls in the Panel to the "Original" Parameters.
      if (ResetUIControl())
      {
        // Populate the controls with values.
        PopulateUIControl(m_CurrentPSetCpdCorrelation);

        // Same order as in Default: mark changes, clear old errors, then validate the restored
        // values.
        CheckForChangesAndSetIcon();
        ResetErrorState();
        ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// Common Interface method to support set and get for ShowErrorProviderIcons property.
    /// </summary>
    public bool ShowErrorProviderIcons
    {
      get { return m_ShowErrorProviderIcons; }
      set { m_ShowErrorProviderIcons = value; }
    }
    #endregion
    #region Private Methods

    // Link input text box to associated parameter
    // Also setup associated parameter error message
    //
    private void AssociateControlsWithParameters()
    {
      // Each control's Tag holds its parameter key, and the UIControlUtilities helpers receive the
      // control itself.
      m_chkBoxDoAbundNormalization.Tag = PSetCpdCorrelation.KeyDoAbundNormalization;
      m_chkBoxUseStdsForNormalization.Tag = PSetCpdCorrelation.KeyUseStdsForNormalization;
      m_txtNormStdMass.Tag = PSetCpdCorrelation.KeyNormStdMass;
      m_txtNormStdRT.Tag = PSetCpdCorrelation.KeyNormStdRT;

      //Add to the List of Keys.
      m_ListOfKeys.Add(PSetCpdCorrelation.KeyDoAbundNormalization);
      m_ListOfKeys.Add(PSetCpdCorrelation.KeyUseStdsForNormalization);
      m_ListOfKeys.Add(PSetCpdCorrelation.KeyNormStdMass);
      m_ListOfKeys.Add(PSetCpdCorrelation.KeyNormStdRT);

      //Add to the List of Controls.
      m_ListOfControls.Add(m_chkBoxDoAbundNormalization);
      // Same order as m_ListOfKeys. Both lists are handed to UIControlUtilities together, so keep
      // a control and its key at the same position.
      m_ListOfControls.Add(m_chkBoxUseStdsForNormalization);
      m_ListOfControls.Add(m_txtNormStdMass);
      m_ListOfControls.Add(m_txtNormStdRT);

    }

    // Now that all the controls and their handlers are setup we can enable the handlers
    //
    private void EnableEventHandlers()
    {
      // OnClick event handler for the CheckBoxes.
      m_chkBoxDoAbundNormalization.Click += new EventHandler(m_chkBoxDoAbundNormalization_Click);
      // Click is used instead of CheckedChanged. A CheckBox toggles Checked before raising Click,
      // so the handlers read the new state. Setting Checked in PopulateUIControl raises no Click,
      // so populating the panel never writes back into the parameter set.
      m_chkBoxUseStdsForNormalization.Click += new EventHandler(m_chkBoxUseStdsForNormalization_Click);

      // KeyPress and OnValidating event handlers for the TextBoxes.
      m_txtNormStdMass.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      // Text reaches the parameter set only in Validating, so typing alone changes no parameter
      // and the Text assignments in PopulateUIControl are not written back. KeyPress only signals
      // that data is being edited.
      m_txtNormStdMass.Validating += new CancelEventHandler(TextBox_Validating);

      m_txtNormStdRT.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_txtNormStdRT.Validating += new CancelEventHandler(TextBox_Validating);

      m_grpBoxAbundanceNormalisation.MouseDown += OnMouseDownOnGroupBox;

      m_Timer.Tick += new EventHandler(OnTimerTick);
    }

    // Disable the event handlers
    //
    private void DisableEventHandlers()
    {
      // OnClick event , OnValidating event handler for the CheckBoxes.
      m_chkBoxDoAbundNormalization.Click -= new EventHandler(m_chkBoxDoAbundNormalization_Click);
      m_chkBoxUseStdsForNormalization.Click -= new EventHandler(m_chkBoxUseStdsForNormalization_Click);

      // KeyPress and OnValidating event handlers for the TextBoxes.
      m_txtNormStdMass.Validating -= new CancelEventHandler(TextBox_Validating);
      m_txtNormStdMass.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

      m_txtNormStdRT.Validating -= new CancelEventHandler(TextBox_Validating);
      m_txtNormStdRT.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
    }

    // Populate UI object with values from the parameter set
    //
    private void PopulateUIControl(PSetCpdCorrelation paramSetCpdCorrelation)
    {
      // If the parameter set is not null populate the controls based on the values.
      if (paramSetCpdCorrelation != null)
      {
        m_chkBoxDoAbundNormalization.Checked = paramSetCpdCorrelation.DoAbundNormalization;
        m_chkBoxUseStdsForNormalization.Checked = paramSetCpdCorrelation.UseStdsForNormalization;
        // ValueString keeps the text in the same form used for the original value when the change
        // icon is set.
        m_txtNormStdMass.Text = paramSetCpdCorrelation[PSetCpdCorrelation.KeyNormStdMass].ValueString;
        m_txtNormStdRT.Text = paramSetCpdCorrelation[PSetCpdCorrelation.KeyNormStdRT].ValueString;
      }
    }

    // Set labels from parameter
    //
    private void DisplayLabels()
    {
      m_chkBoxDoAbundNormalization.Text = m_CurrentPSetCpdCorrelation[PSetCpdCorrelation.KeyDoAbundNormalization].DisplayName;
      m_chkBoxUseStdsForNormalization.Text = m_CurrentPSetCpdCorrelation[PSetCpdCorrelation.KeyUseStdsForNormalization].DisplayName;
      m_lblNormStdMass.Text = m_CurrentPSetCpdCorrelation[PSetCpdCorrelation.KeyNormStdMass].DisplayName;
      m_lblNormStdRT.Text = m_CurrentPSetCpdCorrelation[PSetCpdCorrelation.KeyNormStdRT].DisplayName;

      // Resource strings replace the designer texts "AbundanceNormalisation", "DA" and "min".
      m_grpBoxAbundanceNormalisation.Text = Properties.Resources.AbundanceNormalisation;
      m_lblDA.Text = Properties.Resources.Da;
      m_lblMin1.Text = Properties.Resources.min;


    }

    // Validate the values in the Current Parameter Set.
    //
    private void ValidateCurrentParameterSet()
    {
      // If parameter set is valid then just clear error state (we know that clearing will be need because of our else caluse)
      // Otherwise then update all the invalid UI controls
      //
      if (m_CurrentPSetCpdCorrelation.Validate())
      {
        // Valid: clear the error and warning icons on every control in m_ListOfControls.
        UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
      }
      else 
      {
        // Get Errors and warnings that are stored in the parameter and set them appropriately.
        UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation, m_chkBoxDoAbundNormalization, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        // Each call gets m_ErrorInfo by ref, so messages from all four controls can collect in the
        // text IParamControl.ErrorMessage returns.
        UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation, m_chkBoxUseStdsForNormalization, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation, m_txtNormStdMass, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation, m_txtNormStdRT, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
      }
    }

    // Clear all ErrorProvider and WarningProvider state
    //
    private void ResetErrorState()
    {
      UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
    }

    // Check if the values have Changed.
    //
    private void CheckForChangesAndSetIcon()
    {
      // Both the current and the original set must be assigned here. Each of the four controls
      // either gets a change icon or has its icons cleared.
      string originalValueString = string.Empty;

      //Get the original value of DoAbundNormalization and check the Change the icon if they are different.
      if (m_CurrentPSetCpdCorrelation.DoAbundNormalization != m_OriginalPSetCpdCorrelation.DoAbundNormalization)
      {
        // For the check boxes the original value goes to the helper as the text "Checked" or
        // "Unchecked". The text boxes pass the original parameter's ValueString.
        if (m_OriginalPSetCpdCorrelation.DoAbundNormalization)
          originalValueString = "Checked";
        else
          originalValueString = "Unchecked";
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation, m_OriginalPSetCpdCorrelation, m_chkBoxDoAbundNormalization, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValueString, m_ToolTip);
      }
      else
      {
        ClearIcons(m_chkBoxDoAbundNormalization);
      }

      //Get the original value of UseStdsForNormalization and check the Change the icon if they are different.
      if (m_CurrentPSetCpdCorrelation.UseStdsForNormalization != m_OriginalPSetCpdCorrelation.UseStdsForNormalization)
      {
        if (m_OriginalPSetCpdCorrelation.UseStdsForNormalization)
          originalValueString = "Checked";
        else
          originalValueString = "Unchecked";
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation, m_OriginalPSetCpdCorrelation, m_chkBoxUseStdsForNormalization, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValueString, m_ToolTip);
      }
      else
      {
        ClearIcons(m_chkBoxUseStdsForNormalization);
      }

      //Get the original value of NormStdMass and check the Change the icon if they are different.
      if (m_CurrentPSetCpdCorrelation.NormStdMass != m_OriginalPSetCpdCorrelation.NormStdMass)
      {
        originalValueString = (m_OriginalPSetCpdCorrelation[PSetCpdCorrelation.KeyNormStdMass] as DoubleParameter).ValueString;
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation, m_OriginalPSetCpdCorrelation, m_txtNormStdMass, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValueString, m_ToolTip);
      }
      else
      {
        ClearIcons(m_txtNormStdMass);
      }

      //Get the original value of NormStdRT and check the Change the icon if they are different.
      if (m_CurrentPSetCpdCorrelation.NormStdRT != m_OriginalPSetCpdCorrelation.NormStdRT)
      {
        originalValueString = (m_OriginalPSetCpdCorrelation[PSetCpdCorrelation.KeyNormStdRT] as DoubleParameter).ValueString;
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation, m_OriginalPSetCpdCorrelation, m_txtNormStdRT, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValueString, m_ToolTip);
      }
      else
      {
        ClearIcons(m_txtNormStdRT);
      }
    }


    // Throws PartialDataChangeEvent
    //
    private void ThrowPartialDataChangeEvent(Object sender, KeyPressEventArgs e)
    {
      // Clear icons and display msg if incase on control has error other wise throw the event
      //
      Control currentControl = sender as Control;
      // If the control is showing an error or warning icon, clear it and fire on every key press
      // without touching m_EventRaised. Otherwise fire only on the first key press since
      // ParameterSets was last assigned, because only that setter clears m_EventRaised.
      if (m_ErrorProvider.GetError(currentControl) != string.Empty ||
        m_WarningProvider.GetError(currentControl) != string.Empty)
      {
        ClearIcons(currentControl);

        // Throw a custom event for a control that has a Data Change Event.
        Agilent.MassSpectrometry.DataAnalysis.EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
      }
      else
      {
        // Throw the event just once.
        if (!m_EventRaised)
        {
          // Throw a custom event for a control that has a Data Change Event.
          Agilent.MassSpectrometry.DataAnalysis.EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });

          m_EventRaised = true;
        }
      }
    }
    #endregion

    #region Event Handlers and Callbacks
    /// <summary>
    /// The OnValidating method for the various controls.
    /// TextBox -> Validates the value in the TextBox and give appropriate error/warning icons.
    /// </summary>
    /// <param name="sender">The TextBox being validated.</param>
    /// <param name="e">The validation event arguments.</param>
    private void TextBox_Validating(object sender, CancelEventArgs e)
    {
      // Only if the value needs to be updated we will check for change and validate the current parameter.
      if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetCpdCorrelation, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
      {
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }


    /// <summary>
    /// OnClick event handler for Checkboxes.
    /// </summary>
    /// <param name="sender">The DoAbundNormalization check box.</param>
    /// <param name="e">The event arguments.</param>
    private void m_chkBoxDoAbundNormalization_Click(object sender, EventArgs e)
    {
      // Set the value of DoAbundNormalization in the Current Parameter Set.
      m_CurrentPSetCpdCorrelation.DoAbundNormalization = m_chkBoxDoAbundNormalization.Checked;

      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();
    }

    /// <summary>
    /// OnClick event handler for Checkboxes.
    /// </summary>
    /// <param name="sender">The UseStdsForNormalization check box.</param>
    /// <param name="e">The event arguments.</param>
    private void m_chkBoxUseStdsForNormalization_Click(object sender, EventArgs e)
    {
      // Set the value of UseStdsForNormalization in the Current Parameter Set.
      m_CurrentPSetCpdCorrelation.UseStdsForNormalization = m_chkBoxUseStdsForNormalization.Checked;

      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();
    }

    // Callback method for the timer delay.
    private void OnTimerTick(object sender, EventArgs e)
    {
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }

    /// <summary>
    /// Clears all icons.
    /// </summary>
    /// <param name="control"></param>
    private void ClearIcons(Control control)
    {
      UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
    }

    // Forwards a mouse down on the group box to this control.
    private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
    {
      // Raises this control's own MouseDown for clicks on the group box, which would otherwise
      // take them itself. e is passed unchanged, so its coordinates are relative to the group box,
      // which sits at (4, 4) in this control.
      base.OnMouseDown(e);
    }

    #endregion

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support 
    /// Do not change the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_grpBoxAbundanceNormalisation = new System.Windows.Forms.GroupBox();
      this.m_chkBoxDoAbundNormalization = new System.Windows.Forms.CheckBox();
      this.m_chkBoxUseStdsForNormalization = new System.Windows.Forms.CheckBox();
      this.m_lblNormStdMass = new System.Windows.Forms.Label();
      this.m_txtNormStdMass = new System.Windows.Forms.TextBox();
      this.m_lblNormStdRT = new System.Windows.Forms.Label();
      this.m_txtNormStdRT = new System.Windows.Forms.TextBox();
      this.m_lblMin1 = new System.Windows.Forms.Label();
      this.m_lblDA = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.m_grpBoxAbundanceNormalisation.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_grpBoxAbundanceNormalisation
      // 
      this.m_grpBoxAbundanceNormalisation.Controls.Add(this.m_lblDA);
      this.m_grpBoxAbundanceNormalisation.Controls.Add(this.m_lblMin1);
      this.m_grpBoxAbundanceNormalisation.Controls.Add(this.m_chkBoxDoAbundNormalization);
      this.m_grpBoxAbundanceNormalisation.Controls.Add(this.m_chkBoxUseStdsForNormalization);
      this.m_grpBoxAbundanceNormalisation.Controls.Add(this.m_lblNormStdMass);
      this.m_grpBoxAbundanceNormalisation.Controls.Add(this.m_txtNormStdMass);
      this.m_grpBoxAbundanceNormalisation.Controls.Add(this.m_lblNormStdRT);
      this.m_grpBoxAbundanceNormalisation.Controls.Add(this.m_txtNormStdRT);
      this.m_grpBoxAbundanceNormalisation.Location = new System.Drawing.Point(4, 4);
      this.m_grpBoxAbundanceNormalisation.Name = "m_grpBoxAbundanceNormalisation";
      this.m_grpBoxAbundanceNormalisation.Size = new System.Drawing.Size(350, 131);
      this.m_grpBoxAbundanceNormalisation.TabIndex = 0;
      this.m_grpBoxAbundanceNormalisation.TabStop = false;
      this.m_grpBoxAbundanceNormalisation.Text = "AbundanceNormalisation";
      // 
      // m_chkBoxDoAbundNormalization
      // 
      this.m_chkBoxDoAbundNormalization.AutoSize = true;
      this.m_chkBoxDoAbundNormalization.Location = new System.Drawing.Point(10, 25);
      this.m_chkBoxDoAbundNormalization.Name = "m_chkBoxDoAbundNormalization";
      this.m_chkBoxDoAbundNormalization.Size = new System.Drawing.Size(186, 17);
      this.m_chkBoxDoAbundNormalization.TabIndex = 0;
      this.m_chkBoxDoAbundNormalization.Text = "Perform Abundance Normalization";
      this.m_chkBoxDoAbundNormalization.UseVisualStyleBackColor = true;
      // 
      // m_chkBoxUseStdsForNormalization
      // 
      this.m_chkBoxUseStdsForNormalization.AutoSize = true;
      this.m_chkBoxUseStdsForNormalization.Location = new System.Drawing.Point(10, 55);
      this.m_chkBoxUseStdsForNormalization.Name = "m_chkBoxUseStdsForNormalization";
      this.m_chkBoxUseStdsForNormalization.Size = new System.Drawing.Size(210, 17);
      this.m_chkBoxUseStdsForNormalization.TabIndex = 1;
      this.m_chkBoxUseStdsForNormalization.Text = "Use Internal Standard for Normalization";
      this.m_chkBoxUseStdsForNormalization.UseVisualStyleBackColor = true;
      // 
      // m_lblNormStdMass
      // 
      this.m_lblNormStdMass.AutoSize = true;
      this.m_lblNormStdMass.Location = new System.Drawing.Point(10, 88);
      this.m_lblNormStdMass.Name = "m_lblNormStdMass";
      this.m_lblNormStdMass.Size = new System.Drawing.Size(35, 13);
      this.m_lblNormStdMass.TabIndex = 2;
      this.m_lblNormStdMass.Text = "Mass:";
      // 
      // m_txtNormStdMass
      // 
      this.m_txtNormStdMass.Location = new System.Drawing.Point(51, 85);
      this.m_txtNormStdMass.Name = "m_txtNormStdMass";
      this.m_txtNormStdMass.Size = new System.Drawing.Size(69, 20);
      this.m_txtNormStdMass.TabIndex = 2;
      this.m_txtNormStdMass.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // m_lblNormStdRT
      // 
      this.m_lblNormStdRT.AutoSize = true;
      this.m_lblNormStdRT.Location = new System.Drawing.Point(192, 88);
      this.m_lblNormStdRT.Name = "m_lblNormStdRT";
      this.m_lblNormStdRT.Size = new System.Drawing.Size(25, 13);
      this.m_lblNormStdRT.TabIndex = 3;
      this.m_lblNormStdRT.Text = "RT:";
      // 
      // m_txtNormStdRT
      // 
      this.m_txtNormStdRT.Location = new System.Drawing.Point(213, 85);
      this.m_txtNormStdRT.Name = "m_txtNormStdRT";
      this.m_txtNormStdRT.Size = new System.Drawing.Size(78, 20);
      this.m_txtNormStdRT.TabIndex = 3;
      this.m_txtNormStdRT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // m_lblMin1
      // 
      this.m_lblMin1.AutoSize = true;
      this.m_lblMin1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_lblMin1.Location = new System.Drawing.Point(312, 88);
      this.m_lblMin1.Name = "m_lblMin1";
      this.m_lblMin1.Size = new System.Drawing.Size(23, 13);
      this.m_lblMin1.TabIndex = 27;
      this.m_lblMin1.Text = "min";
      // 
      // m_lblDA
      // 
      this.m_lblDA.AutoSize = true;
      this.m_lblDA.Location = new System.Drawing.Point(123, 88);
      this.m_lblDA.Name = "m_lblDA";
      this.m_lblDA.Size = new System.Drawing.Size(22, 13);
      this.m_lblDA.TabIndex = 28;
      this.m_lblDA.Text = "DA";
      // 
      // cpdNormalization
      // 
      this.Controls.Add(this.m_grpBoxAbundanceNormalisation);
      this.Name = "cpdNormalization";
      this.Size = new System.Drawing.Size(360, 139);
      this.Controls.SetChildIndex(this.m_grpBoxAbundanceNormalisation, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.m_grpBoxAbundanceNormalisation.ResumeLayout(false);
      this.m_grpBoxAbundanceNormalisation.PerformLayout();
      this.ResumeLayout(false);

    }


    // Control declarations.
    private IContainer components;

    private System.Windows.Forms.GroupBox m_grpBoxAbundanceNormalisation;
    private System.Windows.Forms.CheckBox m_chkBoxDoAbundNormalization;
    private System.Windows.Forms.CheckBox m_chkBoxUseStdsForNormalization;
    private System.Windows.Forms.Label m_lblNormStdMass;
    private System.Windows.Forms.TextBox m_txtNormStdMass;
    private System.Windows.Forms.Label m_lblNormStdRT;
    private System.Windows.Forms.TextBox m_txtNormStdRT;
    private Label m_lblMin1;
    private Label m_lblDA;
    #endregion
    /// <summary>
    /// True once PartialDataChangeEvent has fired since the last ParameterSets assignment.
    /// </summary>
    bool m_EventRaised = false; 
  }

  /// <summary>
  /// This is the UI control for FbF extraction
  /// </summary>
  public class FbFPeakSpectrumExtractControl : PeakSpectrumExtractControl
  {
    /// <summary>
    /// FbFPeakSpectrumExtractControl constructor
    /// </summary>
    public FbFPeakSpectrumExtractControl() : base()
    {
      // Shows the base control's check box in this control.
      base.ShowCheckBox = true;
    }
  }
}
