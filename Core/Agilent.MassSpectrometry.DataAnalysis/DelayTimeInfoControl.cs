/*
 * Edits one device's delay settings through a use-delay checkbox, a retention time box, a delay
 * time box and a delete button. The DeviceDelayInfo setter takes an original and a current
 * parameter. The current one is shown in the controls and receives every edit; the original is
 * only compared against. Each edit writes into the current parameter, then
 * CheckForChangesAndSetIcon marks fields that differ from the original and ValidateParameter shows
 * the parameter's own validation message. PartialDataChangeEvent tells the host about edits, and
 * m_EventRaised limits how often keystrokes raise it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
/// <summary>
/// The timer, tooltip and the change, error and warning providers used below are not declared here,
/// so they come from BaseUIParamControl.
/// </summary>
public class DelayTimeInfoControl : 
    BaseUIParamControl
{
  /// <summary>
  /// Gates the Tm.Start and Tm.Finish trace lines written at info level around the main methods.
  /// </summary>
  private static TraceSwitch ts = 
	  new TraceSwitch("DelayTimeInfoControl", "DelayTimeInfoControl");


	private System.Windows.Forms.CheckBox		m_UseDelayCheckBox;
	private System.Windows.Forms.Label			m_DetectorNameLabel;
	private System.Windows.Forms.TextBox		m_RTTextBox;
	private System.Windows.Forms.TextBox		m_DelayTimeTextBox;
	private System.Windows.Forms.Button			m_DelButton;

  /// <summary>
  /// Baseline for change icons; may be null, which CheckForChangesAndSetIcon reports as a new
  /// detector instead of comparing fields.
  /// </summary>
  private DeviceDelayInfoParameter	m_OriginalDeviceDelayInfo;
  /// <summary>
  /// Receives every accepted edit from the checkbox and both text boxes, so the host sees changes
  /// in this object.
  /// </summary>
  private DeviceDelayInfoParameter	m_CurrentDeviceDelayInfo;

  /// <summary>
  /// Carries the UsageKey of the current parameter when the delete button is clicked.
  /// </summary>
  public delegate void DeleteEventDeletegate(string usageKey);
  public event DeleteEventDeletegate DeleteEvent;

  public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

	/// <summary>
	/// Reset to false each time a parameter pair is loaded. It is set true after the checkbox, the
	/// delete button or the first plain keystroke raises PartialDataChangeEvent.
	/// </summary>
	private bool m_EventRaised = false;

  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.IContainer components = null;

	/// <summary>
	/// The timer tick and delete click are wired once here. They are not part of the
	/// Enable/DisableEventHandlers pair, so repopulating never detaches them.
	/// </summary>
	public DelayTimeInfoControl()
	{
    try
    {

      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      InitializeComponent();
      
      m_Timer.Tick += new EventHandler(m_Timer_Tick);

      m_DelButton.Click += new System.EventHandler(this.m_DelButton_Click);

      // Placeholder text only; PopulateUIControl replaces it with the parameter's UsageKey.
      m_DetectorNameLabel.Text = Properties.Resources.MS;
    }
    finally
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
    }
	}

  public DeviceDelayInfoParameter[] DeviceDelayInfo
  {
    set
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

        // Only a two-element array is accepted, as original then current. Null or any other
        // length, for example a single element, is ignored and the previous state stays.
        if (value != null  && value.GetLength(0) == 2)
        {
          m_OriginalDeviceDelayInfo = value[0];
          m_CurrentDeviceDelayInfo  = value[1];

          PopulateUIControl(m_CurrentDeviceDelayInfo);

          // Cleared after populating so the next user keystroke raises PartialDataChangeEvent
          // again.
          m_EventRaised = false;
        }
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }
  }

  // U s e r    I n t e r f a c e

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose( bool disposing )
  {
      if( disposing )
      {
          if(components != null)
          {
              components.Dispose();
          }
      }
      base.Dispose( disposing );
  }

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DelayTimeInfoControl));
      this.m_UseDelayCheckBox = new System.Windows.Forms.CheckBox();
      this.m_DetectorNameLabel = new System.Windows.Forms.Label();
      this.m_RTTextBox = new System.Windows.Forms.TextBox();
      this.m_DelayTimeTextBox = new System.Windows.Forms.TextBox();
      this.m_DelButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // m_UseDelayCheckBox
      // 
      resources.ApplyResources(this.m_UseDelayCheckBox, "m_UseDelayCheckBox");
      this.m_UseDelayCheckBox.Name = "m_UseDelayCheckBox";
      this.m_UseDelayCheckBox.UseVisualStyleBackColor = true;
      // 
      // m_DetectorNameLabel
      // 
      resources.ApplyResources(this.m_DetectorNameLabel, "m_DetectorNameLabel");
      this.m_DetectorNameLabel.Name = "m_DetectorNameLabel";
      // 
      // m_RTTextBox
      // 
      resources.ApplyResources(this.m_RTTextBox, "m_RTTextBox");
      this.m_RTTextBox.Name = "m_RTTextBox";
      // 
      // m_DelayTimeTextBox
      // 
      resources.ApplyResources(this.m_DelayTimeTextBox, "m_DelayTimeTextBox");
      this.m_DelayTimeTextBox.Name = "m_DelayTimeTextBox";
      // 
      // m_DelButton
      // 
      resources.ApplyResources(this.m_DelButton, "m_DelButton");
      this.m_DelButton.Name = "m_DelButton";
      this.m_DelButton.UseVisualStyleBackColor = true;
      // 
      // DelayTimeInfoControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.m_DelButton);
      this.Controls.Add(this.m_DelayTimeTextBox);
      this.Controls.Add(this.m_RTTextBox);
      this.Controls.Add(this.m_DetectorNameLabel);
      this.Controls.Add(this.m_UseDelayCheckBox);
      resources.ApplyResources(this, "$this");
      this.Name = "DelayTimeInfoControl";
      this.Controls.SetChildIndex(this.m_UseDelayCheckBox, 0);
      this.Controls.SetChildIndex(this.m_DetectorNameLabel, 0);
      this.Controls.SetChildIndex(this.m_RTTextBox, 0);
      this.Controls.SetChildIndex(this.m_DelayTimeTextBox, 0);
      this.Controls.SetChildIndex(this.m_DelButton, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

	}
	#endregion

  /// <summary>
  /// When false, CheckForChangesAndSetIcon does nothing, but ValidateParameter still sets error
  /// icons.
  /// </summary>
  private bool m_ShowErrorProviderIcons = true;
  public bool ShowErrorProviderIcons
  {
    get { return m_ShowErrorProviderIcons; }
    set { m_ShowErrorProviderIcons = value; }
  }

  /// <summary>
  /// Clears only the error provider; change and warning icons are left as they are.
  /// </summary>
  public void ResetErrorState()
  {
    m_ErrorProvider.SetError(m_RTTextBox,     String.Empty);
    m_ErrorProvider.SetError(m_DelayTimeTextBox,     String.Empty);
    m_ErrorProvider.SetError(m_UseDelayCheckBox,     String.Empty);
  }


  public void ValidateParameter()
  {
    // The validation message always goes on the checkbox, whichever value is at fault. Success
    // clears the error icon on all three inputs.
    if (m_CurrentDeviceDelayInfo.Validate())
    {
      ResetErrorState();
    }
    else
    {
      m_ErrorProvider.SetError(m_UseDelayCheckBox, m_CurrentDeviceDelayInfo.ValidationMessage);
    }
  }

  // U s e r   I n t e r a c t i o n   M a n a g e m e n t

  public void CheckForChangesAndSetIcon()
  {
    try
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
          
      // Each field is compared on its own. Retention time and delay are flagged only while Used is
      // true, so unchecking clears their change icons even if the values differ.
      if (m_ShowErrorProviderIcons)
      {
        if (m_OriginalDeviceDelayInfo != null)
        {
          if (m_OriginalDeviceDelayInfo.Used != m_CurrentDeviceDelayInfo.Used)
          {
            string errorMessage = Properties.Resources.ErrorMessage;

            // The message names the original state. For example, original Used false and current
            // true appends Radio_Unchecked.
            if (m_OriginalDeviceDelayInfo.Used)
            {
              errorMessage += Properties.Resources.Radio_Checked;
            }
            else
            {
              errorMessage += Properties.Resources.Radio_Unchecked;
            }

            m_ChangeProvider.SetError(m_UseDelayCheckBox, errorMessage);
            UIControlUtilities.SetToolTip(m_ToolTip, m_UseDelayCheckBox, errorMessage);
          }
          else
          {
            m_ChangeProvider.SetError(m_UseDelayCheckBox, String.Empty);
            UIControlUtilities.SetToolTip(m_ToolTip, m_UseDelayCheckBox, String.Empty);
          }

          if (m_CurrentDeviceDelayInfo.Used && m_OriginalDeviceDelayInfo.RetentionTime != m_CurrentDeviceDelayInfo.RetentionTime)
          {
            // The tooltip shows the original value formatted by RTValueString, so the user can see
            // what to restore.
            string errorMessage = String.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, m_OriginalDeviceDelayInfo.RTValueString());

            m_ChangeProvider.SetError(m_RTTextBox, errorMessage);
            UIControlUtilities.SetToolTip(m_ToolTip, m_RTTextBox, errorMessage);
          }
          else
          {
            m_ChangeProvider.SetError(m_RTTextBox, String.Empty);
            UIControlUtilities.SetToolTip(m_ToolTip, m_RTTextBox, String.Empty);
          }

          if (m_CurrentDeviceDelayInfo.Used && m_OriginalDeviceDelayInfo.Delay != m_CurrentDeviceDelayInfo.Delay)
          {
            string errorMessage = String.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, m_OriginalDeviceDelayInfo.DelayValueString());

            m_ChangeProvider.SetError(m_DelayTimeTextBox, errorMessage);
            UIControlUtilities.SetToolTip(m_ToolTip, m_DelayTimeTextBox, errorMessage);
          }
          else
          {
            m_ChangeProvider.SetError(m_DelayTimeTextBox, String.Empty);
            UIControlUtilities.SetToolTip(m_ToolTip, m_DelayTimeTextBox, String.Empty);
          }
        }
        else
        {
          // With no original there is nothing to compare, so one message is set on the whole
          // control and the field icons are not touched.
          string errorMessage = Properties.Resources.msg_NewDetector;

          m_ChangeProvider.SetError(this, errorMessage);
        }
      }
    }
    finally
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
    }
  }

  /// <summary>
  /// Must be paired with DisableEventHandlers. Calling it twice without a disable in between would
  /// subscribe each handler twice.
  /// </summary>
  private void EnableEventHandlers()
  {
    m_UseDelayCheckBox.Click    += new System.EventHandler(this.m_UseDelayCheckBox_Click);

    m_RTTextBox.Validating   += new System.ComponentModel.CancelEventHandler(this.m_RTTextBox_Validating);
    m_DelayTimeTextBox.Validating   += new System.ComponentModel.CancelEventHandler(this.m_DelayTimeTextBox_Validating);

    m_RTTextBox.KeyPress   += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
    m_DelayTimeTextBox.KeyPress   += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
  }

  private void DisableEventHandlers()
  {
    // Removing a newly built delegate works because delegates with the same target and method
    // compare equal.
    m_UseDelayCheckBox.Click    -= new System.EventHandler(this.m_UseDelayCheckBox_Click);

    m_RTTextBox.Validating   -= new System.ComponentModel.CancelEventHandler(this.m_RTTextBox_Validating);
    m_DelayTimeTextBox.Validating   -= new System.ComponentModel.CancelEventHandler(this.m_DelayTimeTextBox_Validating);

    m_RTTextBox.KeyPress   -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
    m_DelayTimeTextBox.KeyPress   -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
  }

  private void PopulateUIControl(DeviceDelayInfoParameter DeviceDelayParameter)
  {
    try
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      // Handlers are detached while the fields are filled. The EnableEventHandlers call at the end
      // then leaves exactly one subscription of each.
      DisableEventHandlers();
          
      // A null parameter leaves the controls unchanged but still re-attaches the handlers.
      if (DeviceDelayParameter != null)
      {
        m_UseDelayCheckBox.Checked    = DeviceDelayParameter.Used;
        m_DetectorNameLabel.Text      = DeviceDelayParameter.UsageKey;

        m_RTTextBox.Text                = DeviceDelayParameter.RTValueString();
        m_DelayTimeTextBox.Text               = DeviceDelayParameter.DelayValueString();

        bool isMsDevice;
        bool isChromDevice;
        BaseUtilities.GetDeviceTypeFlags(DeviceDelayParameter.Value.DeviceType, out isMsDevice, out isChromDevice);

        // The delete button is disabled for MS devices. Nothing here re-enables it for other
        // devices.
        if (isMsDevice)
        {
          m_DelButton.Enabled = false;
        }

        if (DeviceDelayParameter.Used)
        {
          m_RTTextBox.Enabled  = true;
          m_DelayTimeTextBox.Enabled = true;
        }
        else
        {
          m_RTTextBox.Enabled  = false;
          m_DelayTimeTextBox.Enabled = false;
        }
      }

      EnableEventHandlers();
    }
    finally
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
    }
  }

  /// <summary>
  /// Order matters. The new Used state is stored first so CheckForChangesAndSetIcon compares it.
  /// Icons on boxes that were just disabled are cleared after that call so they show nothing.
  /// Validation runs last, before the host is told.
  /// </summary>
  private void m_UseDelayCheckBox_Click(object sender, System.EventArgs e)
  {
    m_CurrentDeviceDelayInfo.Used = m_UseDelayCheckBox.Checked;
        
    if (m_CurrentDeviceDelayInfo.Used)
    {
      m_RTTextBox.Enabled  = true;
      m_DelayTimeTextBox.Enabled = true;
    }
    else
    {
      m_RTTextBox.Enabled  = false;
      m_DelayTimeTextBox.Enabled = false;
    }

    CheckForChangesAndSetIcon();

    if (!m_RTTextBox.Enabled)
    {
      UIControlUtilities.ClearIcons(m_RTTextBox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
    }

    if (!m_DelayTimeTextBox.Enabled)
    {
      UIControlUtilities.ClearIcons(m_DelayTimeTextBox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
    }

    ValidateParameter();

    PartialDataChangeEvent(sender, e);
    m_EventRaised = true;
  }

  private void m_RTTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
  {
    string EnteredText       = m_RTTextBox.Text.ToString();
    // The old value and its text are captured before parsing so either catch block can restore
    // both.
    double ExistingDouble    = m_CurrentDeviceDelayInfo.RetentionTime;
    string ExistingString    = m_CurrentDeviceDelayInfo.RTValueString();
    
    try
    {
      // Parsed with the current UI culture and written to the parameter at once. If the parse
      // throws, the catch blocks put the old value back.
      m_CurrentDeviceDelayInfo.RetentionTime = Convert.ToDouble(m_RTTextBox.Text, System.Globalization.CultureInfo.CurrentUICulture);

      // The text matches the formatted existing value, so nothing changed. HandleWarnings decides
      // whether focus may leave; if it returns false, leaving is cancelled and no icons are
      // updated.
      if (EnteredText == ExistingString)
      {
        if(!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_RTTextBox))
        {
          e.Cancel = true;
          return;
        }
      }

      CheckForChangesAndSetIcon();
      ValidateParameter();
    }
    catch( System.FormatException)
    {
      m_CurrentDeviceDelayInfo.RetentionTime = ExistingDouble;
      string messageString = String.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, EnteredText);

      UIControlUtilities.UpdateControlStateOnException (m_RTTextBox, messageString, m_ChangeProvider, m_ErrorProvider, m_WarningProvider, messageString);
      UIControlUtilities.SetToolTip(m_ToolTip, m_RTTextBox, messageString);

      // The timer's Tick goes to m_Timer_Tick, which passes the timer to HandleTimerEvent.
      m_Timer.Enabled = true;
      m_Timer.Start();

      m_RTTextBox.Text  = ExistingString;
      e.Cancel = true;
      return;
    }
    catch( System.SystemException exc)
    {
      m_CurrentDeviceDelayInfo.RetentionTime = ExistingDouble;
      string messageString = String.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, EnteredText, exc.Message);

      UIControlUtilities.UpdateControlStateOnException (m_RTTextBox, messageString, m_ChangeProvider, m_ErrorProvider, m_WarningProvider, messageString);
      UIControlUtilities.SetToolTip(m_ToolTip, m_RTTextBox, messageString);

      m_Timer.Enabled = true;
      m_Timer.Start();

      m_RTTextBox.Text  = ExistingString;
      e.Cancel = true;
      return;
    }
  }

  /// <summary>
  /// Same flow as the retention time box, applied to Delay and DelayValueString.
  /// </summary>
  private void m_DelayTimeTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
  {
    string EnteredText       = m_DelayTimeTextBox.Text.ToString();
    double ExistingDouble    = m_CurrentDeviceDelayInfo.Delay;
    string ExistingString    = m_CurrentDeviceDelayInfo.DelayValueString();
    
    
    try
    {
      // A failed parse leaves Delay at ExistingDouble, because the catch blocks restore it.
      m_CurrentDeviceDelayInfo.Delay = Convert.ToDouble(m_DelayTimeTextBox.Text, System.Globalization.CultureInfo.CurrentUICulture);

      if (EnteredText == ExistingString)
      {
        if(!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_DelayTimeTextBox))
        {
          e.Cancel = true;
          return;
        }
      }

      CheckForChangesAndSetIcon();
      ValidateParameter();
    }
    catch( System.FormatException)
    {
      m_CurrentDeviceDelayInfo.Delay = ExistingDouble;
      string messageString = String.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, EnteredText);

      UIControlUtilities.UpdateControlStateOnException (m_DelayTimeTextBox, messageString, m_ChangeProvider, m_ErrorProvider, m_WarningProvider, messageString);
      UIControlUtilities.SetToolTip(m_ToolTip, m_DelayTimeTextBox, messageString);

      m_Timer.Enabled = true;
      m_Timer.Start();

      m_DelayTimeTextBox.Text  = ExistingString;
      e.Cancel = true;
      return;
    }
    catch( System.SystemException exc)
    {
      m_CurrentDeviceDelayInfo.Delay = ExistingDouble;
      string messageString = String.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, EnteredText, exc.Message);

      UIControlUtilities.UpdateControlStateOnException (m_DelayTimeTextBox, messageString, m_ChangeProvider, m_ErrorProvider, m_WarningProvider, messageString);
      UIControlUtilities.SetToolTip(m_ToolTip, m_DelayTimeTextBox, messageString);

      m_Timer.Enabled = true;
      m_Timer.Start();

      m_DelayTimeTextBox.Text  = ExistingString;
      e.Cancel = true;
      return;
    }
  }

  private void m_Timer_Tick(object sender, System.EventArgs e)	
  {
    UIControlUtilities.HandleTimerEvent(m_Timer);
  }

  /// <summary>
  /// The host gets DeleteEvent first, then PartialDataChangeEvent.
  /// </summary>
  private void m_DelButton_Click(object sender, System.EventArgs e)
  {
    DeleteEvent(m_CurrentDeviceDelayInfo.UsageKey);

    PartialDataChangeEvent(sender, e);
    m_EventRaised = true;
  }

  private void ThrowPartialDataChangeEvent(object sender, System.Windows.Forms.KeyPressEventArgs e)
  {
    // GetError returns an empty string when no icon is set, so a non-empty result means the field
    // currently shows an error or warning.
    Control senderControl = sender as Control;

    if (this.m_ErrorProvider.GetError(senderControl) != String.Empty ||
      this.m_WarningProvider.GetError(senderControl) != String.Empty)
    {
      // Typing into a flagged field clears its icons and raises the event on every key. Otherwise
      // the event is raised only on the first keystroke after a load.
      UIControlUtilities.ClearIcons(senderControl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

      PartialDataChangeEvent(sender, e);
    }
    else
    {
      if (!m_EventRaised)
      {
        PartialDataChangeEvent(sender, e);
        m_EventRaised = true;
      }
    }
  }
}
} // namespace Agilent.MassSpectrometry.DataAnalysis
