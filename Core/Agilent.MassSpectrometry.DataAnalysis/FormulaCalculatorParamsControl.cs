using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// User control for reading and processing user entered formula scope data
  /// </summary>
  public partial class FormulaCalculatorParamsControl : FormulaGeneratorParamsControl
  {
    #region Events
    /// <summary>
    /// The event handler delegate for when the mass value is changed
    /// </summary>
    public delegate void MassChangeEventHandler(object sender, EventArgs args);

    /// <summary>
    /// The actual handler for when the mass vlaue is changed
    /// </summary>
    public event MassChangeEventHandler MassValueChangeEvent;

    /// <summary>
    /// The event handler for when partial data is entered by the user
    /// </summary>
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

    #endregion

    #region Fields
    /// <summary>
    /// This indicates whether the UI has been changed
    /// </summary>
    private bool m_EventRaised;

    #endregion

    #region Constructors
    /// <summary>
    /// Contructor for FormulaCalculatorParamsControl class that initializes
    /// the UI controls
    /// </summary>
    public FormulaCalculatorParamsControl()
      : base()
    {
      //This call is required by the Windows Form Designer.
      InitializeComponent();

      //Observed M/z
      groupBox5.Text = Properties.Resources.str_MassCharge;
      label5.Text = Properties.Resources.str_MassMz;

      //Charge State
      label6.Text = Properties.Resources.str_Charge;

      // Handlers are hooked after the resource texts are set but before the tags are assigned.
      EnableEventHandlers();

      //Set the tags
      m_ComboMass.Tag = PSetFormulaCalculator.KeyObservedMz;
      // Tags hold parameter keys, which the shared utilities use to tie each combo to its
      // parameter.
      m_ComboCharge.Tag = PSetFormulaCalculator.KeyChargeState;
    }

    #endregion

    #region Properties

    /// <summary>
    /// This property sets the values for the mass combo box in the formula calculator
    /// </summary>
    public double[] MassValues
    {
      set
      {
        // A null array throws here. An empty array leaves the list empty, which means no typed
        // mass can raise MassValueChangeEvent.
        m_ComboMass.Items.Clear();
        for (int x = 0; x < value.Length; x++)
        {
          m_ComboMass.Items.Add(value[x]);
        }
      }
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Wires the event handlers for some controls
    /// </summary>
    private void EnableEventHandlers()
    {

      //Mass Controls
      m_ComboMass.SelectionChangeCommitted += new EventHandler(ObsMassCombo_SelectionChangeCommitted);
      m_ComboMass.Validating += new CancelEventHandler(ObsMassCombo_Validating);
      m_ComboMass.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

      //Charge Controls
      m_ComboCharge.SelectedIndexChanged += new EventHandler(m_comboBoxCharge_SelectedIndexChanged);
      m_ComboCharge.Validating += new CancelEventHandler(m_comboBoxCharge_Validating);
      m_ComboCharge.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_ComboCharge.LostFocus += new EventHandler(m_comboBoxCharge_LostFocus);
      groupBox5.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
    }

    /// <summary>
    /// To unwire the event handlers for some fo the controls
    /// </summary>
    private void DisableEventhandlers()
    {
      m_ComboMass.SelectionChangeCommitted -= new EventHandler(ObsMassCombo_SelectionChangeCommitted);
      m_ComboMass.Validating -= new CancelEventHandler(ObsMassCombo_Validating);
      m_ComboMass.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_ComboCharge.SelectedIndexChanged -= new EventHandler(m_comboBoxCharge_SelectedIndexChanged);
      m_ComboCharge.Validating -= new CancelEventHandler(m_comboBoxCharge_Validating);
      m_ComboCharge.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_ComboCharge.LostFocus -= new EventHandler(m_comboBoxCharge_LostFocus);
      groupBox5.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
    }

    /// <summary>
    /// This method checks to see if the entered mass value is found in the combo box
    /// </summary>
    /// <param name="MassValue">the entered mass value</param>
    /// <returns>true if the mass value is found else false</returns>
    private bool IsInComboList(double MassValue)
    {
      for (int x = 0; x < m_ComboMass.Items.Count; x++)
      {
        // Exact double equality. A typed value matches only if it parses to the same double as the
        // listed item, so "100.10" matches an item of 100.1 but "100.1000001" does not.
        if (Convert.ToDouble(m_ComboMass.Items[x], CultureInfo.CurrentUICulture) == MassValue)
        {
          return true;
        }
      }
      return false;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// This method handles the LostFocus event for the charge carrier combo
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">Event arguments</param>
    private void m_comboBoxCharge_LostFocus(object sender, System.EventArgs e)
    {
      // Focus may leave after typed text without SelectedIndexChanged firing, so the carrier
      // combos are refreshed here as well.
      ChangeChargeCarrierComboState();
    }

    /// <summary>
    /// This method handles the validation of the charge entry
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">Event arguments</param>
    private void m_comboBoxCharge_Validating(object sender, CancelEventArgs e)
    {
      string chargeString = m_ComboCharge.Text;
      string val;

      long oldChargevalue = m_CurrentParamSet.ChargeState;

      string oldstringval = ((ParameterSet)(m_CurrentParamSet)) [PSetFormulaCalculator.KeyChargeState].ValueString;
      
      //This is done to match the key lookup string check validation for neutral range of 0 
      if (chargeString.Equals(Properties.Resources.String_NeutralCharge))
      {
        val = "0";
      }
      else
      {
        val = chargeString;
      }
      try
      {
        // Setting ChargeState may throw when the value is out of range; that case is handled by
        // the SystemException branch below. An empty or non-numeric string throws FormatException
        // instead.
        m_CurrentParamSet.ChargeState = Convert.ToInt64(val, CultureInfo.CurrentUICulture);

        // Only the literal text "0" is swapped for the neutral item; the neutral item's own text
        // already maps to 0 above. SelectedIndexChanged is unhooked around the swap because that
        // handler calls this validator again.
        if (chargeString.Equals("0"))
        {
          // Without the unhook, setting SelectedIndex would re-enter this method while it is still
          // running.
          m_ComboCharge.SelectedIndexChanged -= new EventHandler(m_comboBoxCharge_SelectedIndexChanged);
          m_ComboCharge.SelectedIndex = m_ComboCharge.Items.IndexOf(Properties.Resources.String_NeutralCharge);
          m_ComboCharge.SelectedIndexChanged += new EventHandler(m_comboBoxCharge_SelectedIndexChanged);
        }

        // Text matches the stored string, so nothing changed. HandleWarnings decides whether a
        // pending warning keeps focus here; if it returns false, validation is cancelled and the
        // change and error icons are left alone.
        if (chargeString == oldstringval &&
          !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_ComboCharge))
        {
          e.Cancel = true;
          return;
        }

        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
      catch (FormatException)
      {
        m_CurrentParamSet.ChargeState = oldChargevalue;

        // Restore the previous entry. A stored "0" is shown as the neutral item to match the list,
        // with the handler unhooked for the same reason as above.
        if (oldstringval.Equals("0"))
        {
          m_ComboCharge.SelectedIndexChanged -= new EventHandler(m_comboBoxCharge_SelectedIndexChanged);
          m_ComboCharge.SelectedIndex = m_ComboCharge.Items.IndexOf(Properties.Resources.String_NeutralCharge);
          m_ComboCharge.SelectedIndexChanged += new EventHandler(m_comboBoxCharge_SelectedIndexChanged);
        }
        else
        {
          m_ComboCharge.Text = oldstringval;
        }
        UIControlUtilities.ClearIcons(m_ComboCharge, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

        // An empty entry is replaced with a readable word so the message does not show a blank
        // value.
        if (string.Equals(chargeString, string.Empty))
        {
          chargeString = Properties.Resources.str_Empty;
        }

        // The limits come from the original set, so the range shown in the tooltip is the
        // configured one.
        string limitRange = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.str_ValueMesg, ((ParameterSet)m_OriginalParamSet)[PSetFormulaCalculator.KeyChargeState].LimitString(true));
        string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.mesg_InvalidValue, chargeString);

        m_WarningProvider.SetError(m_ComboCharge, message + limitRange);
        UIControlUtilities.SetToolTip(m_ToolTip, m_ComboCharge, message + limitRange);

        // Starts the warning timer, which UIControlUtilities.HandleWarnings is also given.
        // Cancelling keeps focus in the combo until a valid value is entered.
        m_Timer.Enabled = true;
        m_Timer.Start();

        e.Cancel = true;
      }
      catch (System.SystemException ee)
      {
        //Reset the property
        m_CurrentParamSet.ChargeState = oldChargevalue;
        m_ComboCharge.Text = oldstringval;
        UIControlUtilities.ClearIcons(m_ComboCharge, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

        if (string.Equals(chargeString, string.Empty))
        {
          chargeString = Properties.Resources.str_Empty;
        }

        string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.mesg_InvalidValue, chargeString);

        m_WarningProvider.SetError(m_ComboCharge, message + ee.Message);
        UIControlUtilities.SetToolTip(m_ToolTip, m_ComboCharge, message + ee.Message);

        m_Timer.Enabled = true;
        m_Timer.Start();
        e.Cancel = true;
      }
    }

    /// <summary>
    /// This method handles the enabling of the appropriate charge carrier combo
    /// </summary>
    private void ChangeChargeCarrierComboState()
    {
      // At most one carrier combo is enabled. Both are disabled for a neutral charge of 0.
      m_ComboPosChargeCarrier.Enabled = Convert.ToBoolean(m_CurrentParamSet.ChargeState > 0);
      m_ComboNegChargeCarrier.Enabled = Convert.ToBoolean(m_CurrentParamSet.ChargeState < 0);

    }

    /// <summary>
    /// This method handles the throwing of the partial data events
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">Event arguments</param>
    private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
    {
      Control control = sender as Control;
      // If the control already shows an error or warning, every key press clears it and raises the
      // event. Otherwise the event is raised only once, on the first key press, because
      // m_EventRaised is never reset here.
      if (string.Compare(m_ErrorProvider.GetError(control), string.Empty, StringComparison.CurrentCulture) != 0
            || string.Compare(m_WarningProvider.GetError(control), string.Empty, StringComparison.CurrentCulture) != 0)
      {
        ClearIcons(control);

        //Fire the event
        EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
      }
      else
      {
        if (m_EventRaised == false)
        {
          //Fire the event
          EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
          m_EventRaised = true;
        }
      }
    }

    /// <summary>
    /// This method handles the Seleted change event for the charge carrier combo
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">Event arguments</param>
    private void m_comboBoxCharge_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The cancel result is thrown away. Picking an item never blocks the selection; the
      // validator is called only to store the value and update the icons.
      CancelEventArgs cs = new CancelEventArgs();
      m_comboBoxCharge_Validating(sender, cs);

      //To change the charge carrier accordingly
      ChangeChargeCarrierComboState();
    }

    /// <summary>
    /// Handles the validation of the mass value entry
    /// </summary>
    /// <param name="sender">the sender object</param>
    /// <param name="e">the event arguments</param>
    private void ObsMassCombo_Validating(object sender, CancelEventArgs e)
    {
      string enteredMass = m_ComboMass.Text;
      double currentMz = m_CurrentParamSet.ObservedMz;
      string strMass = m_CurrentParamSet.ObservedMz.ToString(CultureInfo.CurrentUICulture);

      try
      {
        m_CurrentParamSet.ObservedMz = Convert.ToDouble(enteredMass, CultureInfo.CurrentUICulture);

        // Compares raw text against the stored value formatted in the current UI culture. So
        // "100.0" against a stored 100 counts as new text and runs the full check even though the
        // number is the same.
        if (enteredMass == strMass &&
          !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_ComboMass))
        {
          e.Cancel = true;
          return;
        }

        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();

        //Fire an event only when there is a new value entered by the user
        if (m_CurrentParamSet.ObservedMz != m_OriginalParamSet.ObservedMz &&
          IsInComboList(m_CurrentParamSet.ObservedMz))
        {
          EventHelper.FireEventSynchronously(MassValueChangeEvent, sender, e);
        }
      }
      catch (FormatException)
      {
        m_CurrentParamSet.ObservedMz = currentMz;
        m_ComboMass.Text = strMass;
        UIControlUtilities.ClearIcons(m_ComboMass, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

        if (string.Equals(enteredMass, string.Empty))
        {
          enteredMass = Properties.Resources.str_Empty;
        }

        string limitRange = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.str_ValueMesg, ((ParameterSet)m_OriginalParamSet)[PSetFormulaCalculator.KeyObservedMz].LimitString(true));
        string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.mesg_InvalidValue, enteredMass);

        m_WarningProvider.SetError(m_ComboMass, message + limitRange);
        UIControlUtilities.SetToolTip(m_ToolTip, m_ComboMass, message + limitRange);

        m_Timer.Enabled = true;
        m_Timer.Start();

        e.Cancel = true;
      }
      catch (System.SystemException ee)
      {
        //Reset the property
        m_CurrentParamSet.ObservedMz = currentMz;
        m_ComboMass.Text = strMass;
        UIControlUtilities.ClearIcons(m_ComboMass, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

        if (string.Equals(enteredMass, string.Empty))
        {
          enteredMass = Properties.Resources.str_Empty;
        }

        string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.mesg_InvalidValue, enteredMass);

        m_WarningProvider.SetError(m_ComboMass, message + ee.Message);
        UIControlUtilities.SetToolTip(m_ToolTip, m_ComboMass, message + ee.Message);

        m_Timer.Enabled = true;
        m_Timer.Start();
        e.Cancel = true;
      }
    }

    /// <summary>
    /// This method handles the Selection Changed event of the mass combo box
    /// </summary>
    /// <param name="sender">the sender object</param>
    /// <param name="e">event arguments</param>
    private void ObsMassCombo_SelectionChangeCommitted(object sender, EventArgs e)
    {
      ComboBox combo = sender as ComboBox;

      // SelectedItem is non-null after a committed selection. The items are doubles added by
      // MassValues, so this parse round-trips in the current UI culture.
      string strMass = Convert.ToString(combo.SelectedItem, CultureInfo.CurrentUICulture);
      double currentMz = Convert.ToDouble(strMass, CultureInfo.CurrentUICulture);

      // The event is raised only on a real change, so picking the same item again notifies no
      // listeners.
      if (m_CurrentParamSet.ObservedMz != currentMz)
      {
        m_CurrentParamSet.ObservedMz = Convert.ToDouble(strMass, CultureInfo.CurrentUICulture);

        //Fire an event so that the conction plot can be tracked
        EventHelper.FireEventSynchronously(MassValueChangeEvent, sender, e);
      }
    }


    /// <summary>
    /// This method initializes all the changes and for accessing the
    /// paramset data for the UI contrl
    /// </summary>
    /// <param name="paramSet">PSetFormulaCalculator</param>
    protected override void PopulateUIControl(PSetFormulaCalculator paramSet)
    {
      if (paramSet != null)
      {
        base.PopulateUIControl(paramSet);
        // Handlers are unhooked while the combos are refilled. Otherwise setting Text and items
        // would run validation and raise events against a half-loaded parameter set.
        DisableEventhandlers();

        // Observed m/z
        m_ComboMass.Text = paramSet.ObservedMz.ToString(CultureInfo.CurrentUICulture);

        //Charge
        m_ComboCharge.Items.Clear();
        // The list must be rebuilt before Text is set, so the neutral item exists when the stored
        // value string is shown.
        AddDefaultCharges();
        m_ComboCharge.Text = ((ParameterSet)paramSet)[PSetFormulaCalculator.KeyChargeState].ValueString;
        EnableEventHandlers();

        //Pos/Neg Charge Carrier
        ChangeChargeCarrierComboState();
      }
    }

    /// <summary>
    /// This method checks for changes between the orignal parameter and the current
    /// parameter, and set the icons accordingly
    /// </summary>
    protected override void CheckForChangesAndSetIcon()
    {
      base.CheckForChangesAndSetIcon();

      // Observed m/z
      string strOriginalParam = (((ParameterSet)m_OriginalParamSet)[PSetFormulaCalculator.KeyObservedMz] as DoubleParameter).ExtendedValueString;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboMass, m_ErrorProvider,
                                                        m_ChangeProvider, m_WarningProvider, strOriginalParam, m_ToolTip);
      //Charge
      strOriginalParam = (((ParameterSet)m_OriginalParamSet)[PSetFormulaCalculator.KeyChargeState] as LongParameter).ExtendedValueString;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboCharge, m_ErrorProvider,
                                                        m_ChangeProvider, m_WarningProvider, strOriginalParam, m_ToolTip);
    }


    /// <summary>
    /// This method goes through the current paramset and validates each
    /// of the parameters in it, and also gives out error and warning icons
    /// accordingly
    /// </summary>
    protected override void ValidateCurrentParameterSet()
    {
      base.ValidateCurrentParameterSet();
      // When the set is invalid, both combos are processed, since either field may be the one that
      // fails.
      if (m_CurrentParamSet.Validate())
      {
        ResetErrorState();
      }
      else
      {
        // Charge is processed before mass, and both share m_ErrorInfo by reference.
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboCharge, m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboMass, m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
      }
    }

    /// <summary>
    /// This method resets the Error information
    /// </summary>
    protected override void ResetErrorState()
    {
      base.ResetErrorState();
      UIControlUtilities.ResetErrorState(new Control[] { m_ComboMass, m_ComboCharge }, m_ErrorProvider);
    }

    /// <summary>
    /// This method calls the OnMouseDown event on the control
    /// </summary>
    /// <param name="sender">the sender object</param>
    /// <param name="e">Evenet arguments</param>
    private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
    {
      // Sends clicks on the group box to this control's own mouse-down handling, so they are
      // treated like clicks on the panel.
      base.OnMouseDown(e);
    }

    #region Helper Methods
    /// <summary>
    /// Adding the charge states to the combo box
    /// </summary>
    private void AddDefaultCharges()
    {
      // Builds the list as 5 down to 1, then the neutral item, then -1 down to -5, which is 11
      // entries. Validation looks the neutral item up by its text.
      for (int i = 5; i > 0; --i)
      {
        m_ComboCharge.Items.Add(i.ToString(CultureInfo.CurrentUICulture));
      }
      m_ComboCharge.Items.Add(Properties.Resources.String_NeutralCharge);
      for (int i = -1; i >= -5; --i)
      {
        m_ComboCharge.Items.Add(i.ToString(CultureInfo.CurrentUICulture));
      }
    }

    /// <summary>
    /// Clear Icons
    /// </summary>
    /// <param name="control">given control</param>
    private void ClearIcons(Control control)
    {
      UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
    }

    #endregion

    #endregion

    #region IDispose Member

    /// <summary>
    /// cleans up memory
    /// </summary>
    /// <param name="disposing">indicates whether this method is called from the GC or Dispose</param>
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

    #endregion
  }
}
