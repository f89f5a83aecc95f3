/*
 * Shows and edits the two charge-carrier choices of a PSetRiDeconvolution parameter set through
 * two drop-down lists. The ParameterSets setter takes in an original and a current set, fills the
 * lists from the current set and then refreshes the change and validation icons. Each later
 * selection writes its text back into the current set under the key held in the list's Tag, then
 * runs the same change check and validation. Default and Reset first restore values through
 * base-class helpers, then repopulate the lists, clear error marks and validate again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Control that is used for displaying the PSetRiDeconvolution parameters
  /// </summary>
  public partial class RIDeconvoluteControl : BaseUIParamControl, IParamControl
  {
    #region variables
    /// <summary>
    /// Baseline set that CheckForChangesAndSetIcon compares against to decide which lists get a
    /// change icon.
    /// </summary>
    private PSetRiDeconvolution m_OriginalParamSet = null;
    /// <summary>
    /// Set that receives user edits from the lists; validation always runs on this set, not on the
    /// original.
    /// </summary>
    private PSetRiDeconvolution m_CurrentParamSet = null;
    private bool m_EventRaised = false;
    /// <summary>
    /// Parameter keys and controls handed to the shared error and warning helper when the current
    /// set is valid; both are filled once in AssociateControlsWithParamters.
    /// </summary>
    private List<string> m_ListOfKeys = new List<string>();
    private List<Control> m_ListOfControls = new List<Control>();

    /// <summary>
    /// Trace output from this control is enabled by configuring a switch with this name; methods
    /// log their start at info level.
    /// </summary>
    private static TraceSwitch ts = new TraceSwitch("RIDeconvoluteControl", "RIDeconvoluteControl debugging");
    private bool m_ShowErrorProviderIcons = true;
    #endregion

    /// <summary>
    /// Constructor for the RIDeconvoluteControl
    /// </summary>
    public RIDeconvoluteControl()
    {
      // Designer controls must exist before their Tags are set and handlers are attached in the
      // next two calls.
      InitializeComponent();
      AssociateControlsWithParamters();
      EnableEventHandlers();
      // Holds one entry, slot 0, which the ParameterSets setter fills with the matching original
      // and current sets.
      m_PSets = new PSetReferences[1];

      // Forwards mouse-down on the group box so clicks there raise this control's own MouseDown.
      this.groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
      this.m_Timer.Tick += new System.EventHandler(this.OnTimerTick);
    }
    #region Functions overriden for IUpdateParameterSetInterface
    
    bool IParamControl.AreParameterSetsEqual()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      // Compares the sets through the base class, not through the typed fields held here.
      return this.AreAllParameterSetsEqual();      
    }

    IParameterSet IParamControl.CurrentParameterSet
    {
      get
      {
        // This control exposes its sets only through ParameterSets; either accessor of this
        // property throws.
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// sets the parameter sets to default values
    /// </summary>
    public void Default()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      // The UI is refreshed only when the base helper reports that the sets were set to defaults.
      if (SetParameterSetsToDefault())
      {
        // Repopulating with handlers detached means the new values do not reach
        // ComboBox_SelectedIndexChanged.
        this.PopulateUIControl(m_CurrentParamSet);
        this.CheckForChangesAndSetIcon();
        // Old error marks are cleared before revalidating so that only problems in the restored
        // values remain.
        this.ResetErrorState();
        this.ValidateCurrentParameterSet();
      }
    }

    string IParamControl.ErrorMessage
    {
      // Text filled by ProcessInvalidParameter during the last failed validation.
      get { return m_ErrorInfo; }
    }

    void IParamControl.ForceValidation()
    {
      // Delegates to the base class, which decides how validation is forced.
      DoForcedValidation();
    }

    bool IParamControl.IsCurrentSetValid()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return AreCurrentSetsValid();      
    }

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

    /// <summary>
    /// Gets or sets the parameter sets. 
    /// </summary>
    public PSetReferences[] ParameterSets
    {
      get
      {
        return m_PSets;
      }
      set
      {
        if (value != null)
        {
          PSetRiDeconvolution TempPSetOriginal = null;
          PSetRiDeconvolution TempPSetCurrent = null;
          // Takes the first reference whose original and current sets are both PSetRiDeconvolution
          // and stops at it; references of any other type are skipped, and a null or unmatched
          // array leaves the control unchanged.
          foreach (PSetReferences setReference in value)
          {
            TempPSetOriginal = setReference.OriginalPSet as PSetRiDeconvolution;
            if (TempPSetOriginal != null)
            {
              TempPSetCurrent = setReference.CurrentPSet as PSetRiDeconvolution;
              if (TempPSetCurrent != null)
              {
                m_OriginalParamSet = TempPSetOriginal;
                m_CurrentParamSet = TempPSetCurrent;
                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                // Labels are read from the current set's display names, so they are set only after
                // the fields are assigned.
                DisplayLabels();
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                m_EventRaised = false;
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Occurs when part of the parameter data changes.
    /// </summary>
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

    /// <summary>
    /// sets the parameter sets to their original values
    /// </summary>
    public void Reset()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      // As with Default, nothing is refreshed unless the base helper reports that the reset
      // happened.
      if (this.ResetUIControl())
      {
        this.PopulateUIControl(m_CurrentParamSet);
        this.CheckForChangesAndSetIcon();
        this.ResetErrorState();
        this.ValidateCurrentParameterSet();
      }
    }

    #region IUpdateParameterSetInterface Members

    /// <summary>
    /// sets whether or not to show the icons in the ErrorProvider
    /// </summary>
    public bool ShowErrorProviderIcons
    {
      get
      {
        return m_ShowErrorProviderIcons;
      }
      set
      {
        // Only stored here; setting it does not refresh any icon.
        m_ShowErrorProviderIcons = value;
      }
    }
    #endregion
    #endregion

    #region private functions
    /// <summary>
    /// Sets the tag value on the controls.
    /// </summary>
    private void AssociateControlsWithParamters()
    {
      // ComboBox_SelectedIndexChanged reads these Tags to decide which parameter a selection
      // updates, so each list needs its key before any handler runs.
      m_ComboNegativeIons.Tag = PSetRiDeconvolution.KeyNegativeChargeCarrier;
      m_ComboPositiveIons.Tag = PSetRiDeconvolution.KeyPositiveChargeCarrier;
      // Keys are added negative then positive, while controls are added positive then negative.
      m_ListOfKeys.Add(PSetRiDeconvolution.KeyNegativeChargeCarrier);
      m_ListOfKeys.Add(PSetRiDeconvolution.KeyPositiveChargeCarrier);
      m_ListOfControls.Add(m_ComboPositiveIons);
      m_ListOfControls.Add(m_ComboNegativeIons);
    }

    /// <summary>
    /// Sets the controls labels as per their text in PSetRiDeconvolution
    /// </summary>
    private void DisplayLabels()
    {
      // Throws if called before m_CurrentParamSet is assigned; the ParameterSets setter assigns it
      // first.
      m_LblNegative.Text = m_CurrentParamSet[PSetRiDeconvolution.KeyNegativeChargeCarrier].DisplayName;
      m_LblPositive.Text = m_CurrentParamSet[PSetRiDeconvolution.KeyPositiveChargeCarrier].DisplayName;
      this.groupBox1.Text = Properties.Resources.RIDeconvoluteControl_ChargeCarrier;
    }

    /// <summary>
    /// Enable the event handlers
    /// </summary>
    private void EnableEventHandlers()
    {
      m_ComboPositiveIons.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
      m_ComboNegativeIons.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
    }

    /// <summary>
    /// Disables the event handlers
    /// </summary>
    private void DisableEventHandlers()
    {
      // Removing a new delegate for the same instance method detaches the one added earlier,
      // because delegates compare by target and method.
      m_ComboPositiveIons.SelectedIndexChanged -= new EventHandler(this.ComboBox_SelectedIndexChanged);
      m_ComboNegativeIons.SelectedIndexChanged -= new EventHandler(this.ComboBox_SelectedIndexChanged);
    }

    /// <summary>
    /// Populates the parameters in the control
    /// </summary>
    /// <param name="paramSet">Parameter Set</param>
    private void PopulateUIControl(PSetRiDeconvolution paramSet)
    {
      // A null set leaves the lists as they are.
      if (paramSet != null)
      {
        // Clearing and refilling items and setting Text would otherwise raise SelectedIndexChanged
        // and write back into the set, marking changes that did not come from the user.
        DisableEventHandlers();
        m_ComboNegativeIons.Items.Clear();
        m_ComboNegativeIons.Items.Add("-H");
        m_ComboNegativeIons.Items.Add(Properties.Resources.str_Electron);
        // With DropDownList style, setting Text picks the item whose text matches the stored
        // value.
        m_ComboNegativeIons.Text = (paramSet[PSetRiDeconvolution.KeyNegativeChargeCarrier] as StringParameter).Value;
        
        m_ComboPositiveIons.Items.Clear();
        m_ComboPositiveIons.Items.Add("+H");
        m_ComboPositiveIons.Items.Add("+Na");
        m_ComboPositiveIons.Items.Add("+K");
        m_ComboPositiveIons.Items.Add("+NH4");
        m_ComboPositiveIons.Items.Add(Properties.Resources.str_Electron);
        m_ComboPositiveIons.Text = (paramSet[PSetRiDeconvolution.KeyPositiveChargeCarrier] as StringParameter).Value;

        EnableEventHandlers();
      }
    }

    /// <summary>
    /// Handles the change in index value of the combobox
    /// </summary>
    /// <param name="sender">object sending the event</param>
    /// <param name="e">event arguments</param>
    private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox comboBox = sender as ComboBox;
      // Assumes every sender is one of the two lists wired in EnableEventHandlers, whose Tag holds
      // a parameter key.
      string controlTag = comboBox.Tag.ToString();

      if (controlTag == PSetRiDeconvolution.KeyPositiveChargeCarrier)
      {
        (m_CurrentParamSet[PSetRiDeconvolution.KeyPositiveChargeCarrier] as StringParameter).Value = comboBox.Text;
      }
      if (controlTag == PSetRiDeconvolution.KeyNegativeChargeCarrier)
      {
        (m_CurrentParamSet[PSetRiDeconvolution.KeyNegativeChargeCarrier] as StringParameter).Value = comboBox.Text;

      }
      // Change icons are set before validation, so validation results for the new value are
      // applied after them.
      this.CheckForChangesAndSetIcon();
      this.ValidateCurrentParameterSet();
    }

    private void OnMouseDownOnGroupBox(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      this.OnMouseDown(e);
    }

    private void OnTimerTick(object sender, System.EventArgs e)
    {
      // Tick handling is left to the shared utility, which receives the timer itself.
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }

    /// <summary>
    /// Validates the parameters in the parameter set. If there are any invalid parameters, 
    /// informs the user using an icon in the ErrorProvider, a status string and / or a messagebox
    /// </summary>
    private void ValidateCurrentParameterSet()
    {
      //validation call
      if (m_CurrentParamSet.Validate())
      {
        // On success the shared helper updates every key and control in the two lists.
        UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
      }
      else
      {
        // Each list is handled separately so each can get its own error or warning mark;
        // m_ErrorInfo is passed by reference and later read through ErrorMessage.
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboPositiveIons, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboNegativeIons, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
      }
    }

    /// <summary>
    /// Resets the error state on the controls.
    /// </summary>
    private void ResetErrorState()
    {
      // Clears error marks on both lists; the array copy is what the utility takes.
      UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
    }

    /// <summary>
    /// Checks for modified parameters and sets the icon in the ChangeProvider
    /// </summary>
    protected void CheckForChangesAndSetIcon()
    {
      string origValStr = string.Empty;
      // The original value string is passed for each list so the helper can compare it with the
      // current value and show it in the tooltip.
      origValStr = m_OriginalParamSet[PSetRiDeconvolution.KeyNegativeChargeCarrier].ExtendedValueString;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,      
      m_ComboNegativeIons , m_ErrorProvider, m_ChangeProvider ,m_WarningProvider, origValStr, m_ToolTip);

      origValStr = m_OriginalParamSet[PSetRiDeconvolution.KeyPositiveChargeCarrier].ExtendedValueString;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
      m_ComboPositiveIons, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origValStr, m_ToolTip);

    }
    #endregion
  }
}
