using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
using Infragistics.Win.UltraWinToolTip;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.GUI;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// UVSpectrumDisplayControl allows the user to specify number of panes to be displayed in a report and number of lines that a plot should display in.
  /// </summary>
  public class UVSpectrumDisplayControl : BaseUIParamControl, IParamControl
  {
    #region Private/Protected member variables

    private static TraceSwitch ts = new TraceSwitch("UVSpectrumDisplayControl", "UVSpectrumDisplayControl debugging");

    //The original Pane Count instance if user has selected from PDM.
    private PSetPaneCount m_OriginalPaneCount = null;

    //This instance is a clone of the above parameter set.
    private PSetPaneCount m_CurrentPaneCount = null;

    //Original Line Definition instance
    private PSetLineDefinitions m_OriginalLineDefinition = null;

    //This instance is a clone of the above parameter set.
    private PSetLineDefinitions m_CurrentLineDefinition = null;

    //Tool tip manager for tooltip related to Panes.
    private UltraToolTipManager m_ToolTipPanes = null;

    //Used to see if Event has already been raised.
    private bool m_EventRaised = false;

    //Whether the error provider icons are shown.
    private bool m_ShowErrorProviderIcons = true;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.NumericUpDown m_UpDownPanes;
    private System.Windows.Forms.ComboBox m_ComboPlotLines;
    #endregion

    /// <summary>
    /// Default Constructor
    /// </summary>
    public UVSpectrumDisplayControl()
      : base()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.UVSpectrumDisplayControl");
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();

        AssociateControlsWithParameters();

        //Initialize Tool tip managner
        m_ToolTipPanes = new UltraToolTipManager();
        m_ToolTipPanes.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Default;

        // Set maximum number to long.MaxValue;
        m_UpDownPanes.Maximum = (decimal)long.MaxValue;
        // Widening both limits to the long range overrides the designer's 0 to 10000, so the
        // control doesn't clamp typed values and out-of-range counts reach the parameter's own
        // validation and warning handling instead. This must stay after InitializeComponent, which
        // sets the designer limits.
        m_UpDownPanes.Minimum = (decimal)long.MinValue;

        //  Other initializations...
        EnableEventHandlers();

        //Initialize PSet.
        m_PSets = new PSetReferences[2];

        //Set Lang resource strings
        this.label1.Text = Properties.Resources.MaximumNumberOfPanes;
        this.label2.Text = Properties.Resources.PlotLines;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Exit UVSpectrumDisplayControl.UVSpectrumDisplayControl");
      }
    }

    /// <summary>
    /// Associates control objects with appropriate parameter objects.
    /// </summary>
    private void AssociateControlsWithParameters()
    {
      //The Up/Down's tag holds the Parameter object "Pane count for displaying multiple chromatograms in a single report.
      this.m_UpDownPanes.Tag = PSetPaneCount.KeyUVResultPlots;
      this.m_ComboPlotLines.Tag = PSetLineDefinitions.KeyUvLinePreference;
    }

    /// <summary>
    /// Enables all the event handlers for this class.
    /// </summary>
    private void EnableEventHandlers()
    {
      // Up/Down controls for Panes and MinimumBranchPairs.
      this.m_UpDownPanes.Validating += new System.ComponentModel.CancelEventHandler(this.m_UpDownPanes_Validating);
      this.m_UpDownPanes.ValueChanged += new System.EventHandler(this.m_UpDownPanes_ValueChanged);
      this.m_UpDownPanes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);

      //Combo Box
      this.m_ComboPlotLines.SelectedIndexChanged += new System.EventHandler(m_ComboPlotLines_SelectedIndexChanged);

      //Timer
      m_Timer.Tick += new System.EventHandler(this.m_Timer_Tick);
    }

    /// <summary> 
    /// Disables all the event handlers for this class.
    /// </summary>
    private void DisableEventHandlers()
    {
      this.m_UpDownPanes.Validating -= new System.ComponentModel.CancelEventHandler(this.m_UpDownPanes_Validating);
      this.m_UpDownPanes.ValueChanged -= new System.EventHandler(this.m_UpDownPanes_ValueChanged);
      this.m_UpDownPanes.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
      this.m_ComboPlotLines.SelectedIndexChanged -= new System.EventHandler(this.m_ComboPlotLines_SelectedIndexChanged);
      this.m_Timer.Tick -= new System.EventHandler(this.m_Timer_Tick);
    }

    /// <summary>
    /// Populates the plot lines combo box.
    /// </summary>
    /// <param name="psetLineDefinitions">parameter set line definition.</param>
    private void FillPlotLinesComboBox(PSetLineDefinitions psetLineDefinitions)
    {
      System.Diagnostics.Trace.WriteLine(ts.TraceInfo, "Entering UVSpectrumDisplayControl.FillPlotLinesComboBox");
      // The parameter under this key must be an EnumParameter<LinePreference>; the as-cast gives
      // null otherwise.
      EnumParameter<LinePreference> p = psetLineDefinitions[PSetLineDefinitions.KeyUvLinePreference] as EnumParameter<LinePreference>;
      // Items are only replaced when the choices are restricted; otherwise the combo keeps
      // whatever items it already held.
      if (p.RestrictValueToChoices == true)
      {
        m_ComboPlotLines.Items.Clear();
        foreach (LinePreference val in p.ValueChoices)
        {
          m_ComboPlotLines.Items.Add(val.GetEnumString(DataValueType.EnumString, StringType.UIString, StringCasing.LeadingLetterUpperCase, true));
        }
      }
      System.Diagnostics.Trace.WriteLine(ts.TraceInfo, "Exit UVSpectrumDisplayControl.FillPlotLinesComboBox");
    }

    /// <summary>
    /// Populates the controls with the parameter instances values.
    /// </summary>
    /// <param name="psetPaneCount">Parameter set instance containing pane count details.</param>
    /// <param name="psetLineDefinitions">Parameter set instance containing line definition details.</param>
    private void PopulateUIControl(PSetPaneCount psetPaneCount, PSetLineDefinitions psetLineDefinitions)
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.PopulateUIControl");
        //Check if parameters are not set.
        if (psetPaneCount != null && psetLineDefinitions != null)
        {
          this.FillPlotLinesComboBox(psetLineDefinitions);
          // The string must be built with the same GetEnumString arguments as the items in
          // FillPlotLinesComboBox, otherwise it matches no item. CheckForChangesAndSetIcon formats
          // the original value the same way.
          m_ComboPlotLines.SelectedItem = psetLineDefinitions.UvLinePreference.GetEnumString(DataValueType.EnumString, StringType.UIString, StringCasing.LeadingLetterUpperCase, true);
          this.m_UpDownPanes.Value = psetPaneCount.UVResultPlots;
          // Text is overwritten with the parameter's own ValueString so the box shows the
          // parameter's formatting rather than the decimal's. Setting Value above fires
          // ValueChanged whenever the value differs, because the handlers are already attached.
          this.m_UpDownPanes.Text = ((LongParameter)psetPaneCount[PSetPaneCount.KeyUVResultPlots]).ValueString;
        }
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, "Exception occured in UVSpectrumDisplayControl.PopulateUIControl", e.Message);
        throw;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Exit UVSpectrumDisplayControl.PopulateUIControl");
      }
    }

    /// <summary>
    /// Validates the current parameter set
    /// </summary>
    private void ValidateCurrentParameterSet()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.ValidateCurrentParameterSet");
        //Check if Pane Count is Valid
        if (m_CurrentPaneCount.Validate())
        {
          ResetPaneCountErrorState();
        }
        else
        {
          //Logic to process invalid parameters
          UIControlUtilities.ProcessInvalidParameter(m_CurrentPaneCount, m_UpDownPanes, m_ErrorProvider,
            m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTipPanes);
        }

        //Line Definition
        if (m_CurrentLineDefinition.Validate())
        {
          ResetLineDefinitionErrorState();
        }
        else
        {
          //Logic to process invalid parameters
          UIControlUtilities.ProcessInvalidParameter(m_CurrentLineDefinition, m_ComboPlotLines, m_ErrorProvider,
            m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        }
      }
      catch (Exception e)
      {
        // Exceptions, including those raised while a set is still unassigned, are traced and not
        // rethrown.
        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, "Exception occured in UVSpectrumDisplayControl.ValidateCurrentParameterSet", e.Message);
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Exit UVSpectrumDisplayControl.ValidateCurrentParameterSet");
      }
    }

    /// <summary>
    /// Resets the error state of the pane count parameter.
    /// </summary>
    private void ResetPaneCountErrorState()
    {
      m_ErrorProvider.SetError(this.m_UpDownPanes, string.Empty);
    }

    /// <summary>
    /// Resets the error state of the line definition parameter.
    /// </summary>
    private void ResetLineDefinitionErrorState()
    {
      m_ErrorProvider.SetError(this.m_ComboPlotLines, string.Empty);
    }

    /// <summary>
    /// Clears all the icons of ErroPrivder,WarningProvider and Change provider.
    /// </summary>
    /// <param name="control">A control</param>
    /// <param name="tooltip">The Tool tip.</param>
    private void ClearIcons(Control control, object tooltip)
    {
      UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tooltip);
    }

    /// <summary>
    /// Check changes and Set Icons
    /// </summary>
    private void CheckForChangesAndSetIcon()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.CheckForChangesAndSetIcon");
        //Check for changes in panes
        string oldValue = ((LongParameter)m_OriginalPaneCount[PSetPaneCount.KeyUVResultPlots]).ExtendedValueString;
        // The up/down uses its own m_ToolTipPanes while the combo uses the inherited m_ToolTip;
        // each control must be paired with the same tooltip wherever icons are set or cleared.
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPaneCount, m_OriginalPaneCount,
            m_UpDownPanes, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, oldValue, m_ToolTipPanes);

        //Line definition
        oldValue = m_OriginalLineDefinition.UvLinePreference.GetEnumString(DataValueType.EnumString, StringType.UIString, StringCasing.LeadingLetterUpperCase, true);
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentLineDefinition, m_OriginalLineDefinition,
            m_ComboPlotLines, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, oldValue, m_ToolTip);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, "Exception occured in UVSpectrumDisplayControl.CheckForChangesAndSetIcon", e.Message);
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Exit UVSpectrumDisplayControl.CheckForChangesAndSetIcon");
      }
    }
    #region Events
    /// <summary>
    /// Event handler for timer control.
    /// </summary>
    /// <param name="sender">Timer</param>
    /// <param name="e">Event args</param>
    private void m_Timer_Tick(object sender, EventArgs e)
    {
      // The value-changed handler sets Increment to 0 while a warning tooltip shows, so the arrows
      // can't step the value; each tick restores the normal step of 1.
      UIControlUtilities.HandleTimerEvent(m_Timer);

      //Checking in for the ICR#105314. When the curosr is on the number up down, and the 
      //the mouse hover stays till the tool tip appears, pressing the ESC key doesn't close the
      //tool tip. So prevent the up down key by setting decrement to 1 when tool tip shows.
      m_UpDownPanes.Increment = 1;
    }

    /// <summary>
    /// Event handler for ValueChanged event of Panes.
    /// </summary>
    /// <param name="sender">Up/Down Control</param>
    /// <param name="e">event</param>
    private void m_UpDownPanes_ValueChanged(object sender, System.EventArgs e)
    {
      System.Diagnostics.Trace.WriteLine(ts.TraceInfo, "Entering UVSpectrumDisplayControl.m_UpDownPanes_ValueChanged");
      // Captured before any change and used both for the read-back comparison and in the
      // invalid-value message.
      string s = ((NumericUpDown)sender).Value.ToString(CultureInfo.CurrentUICulture);
      // Kept so the current set and the control can be restored when conversion or assignment
      // throws.
      long oldValue = m_CurrentPaneCount.UVResultPlots;

      //Check if new value is equal to the old value.
      if (UIControlUtilities.HandleMinMaxLongValForUpDownControl(m_CurrentPaneCount, PSetPaneCount.KeyUVResultPlots, oldValue, 1, m_UpDownPanes))
      {
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
        System.Diagnostics.Trace.WriteLine(ts.TraceInfo, "Exit UVSpectrumDisplayControl.m_UpDownPanes_ValueChanged");
        return;
      }

      // Value is converted through its current-culture string, so a fractional value such as 2.5
      // fails with FormatException and takes the first catch. FormatException derives from
      // SystemException, so its catch must stay before the SystemException one.
      try
      {
        //Convert to long
        long newValue = Convert.ToInt64(this.m_UpDownPanes.Value.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);

        //See if we have any valdations/auto fix.
        m_CurrentPaneCount.UVResultPlots = newValue;
        // Assigning UVResultPlots can auto-correct the value, so reading it back and comparing
        // with s shows whether it was kept as entered; for example, 5 read back as "5" matches.
        // When it matches and HandleWarnings returns false, Increment is set to 0 and the icon
        // refresh below is skipped.
        if (s == m_CurrentPaneCount.UVResultPlots.ToString(CultureInfo.CurrentUICulture))
        {
          //No error or warning
          if (!UIControlUtilities.HandleWarnings(this.m_Timer, this.m_WarningProvider, this.m_UpDownPanes))
          {
            ((NumericUpDown)sender).Increment = 0;
            return;
          }
        }
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
      catch (FormatException ex)
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, "FormatException occured in UVSpectrumDisplayControl.m_UpDownPanes_ValueChanged", ex.Message);
        m_CurrentPaneCount.UVResultPlots = oldValue;
        // Assigning Value re-enters this handler when the restored value differs from the
        // displayed one, because ValueChanged is still attached.
        this.m_UpDownPanes.Value = oldValue;

        ClearIcons(m_UpDownPanes, m_ToolTipPanes);

        string invalidEntry = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_must_be,
          this.m_OriginalPaneCount[PSetPaneCount.KeyUVResultPlots].LimitString(true));
        m_WarningProvider.SetError(this.m_UpDownPanes, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, s) + invalidEntry);
        UIControlUtilities.SetToolTip(m_ToolTipPanes, this.m_UpDownPanes, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, s) + invalidEntry);
        // Increment stays 0 until the timer's tick sets it back to 1.
        m_Timer.Enabled = true;
        m_Timer.Start();

        //Don't allow the Up/Down to increment/decrement
        ((NumericUpDown)sender).Increment = 0;
      }
      catch (SystemException ex)
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, "SystemException occured in UVSpectrumDisplayControl.m_UpDownPanes_ValueChanged", ex.Message);
        m_CurrentPaneCount.UVResultPlots = oldValue;
        //Restore old value
        this.m_UpDownPanes.Value = oldValue;

        ClearIcons(m_UpDownPanes, m_ToolTipPanes);

        m_WarningProvider.SetError(this.m_UpDownPanes, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, s) + ex.Message);
        UIControlUtilities.SetToolTip(m_ToolTipPanes, this.m_UpDownPanes, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, s) + ex.Message);
        m_Timer.Enabled = true;
        m_Timer.Start();
        //Don't allow the Up/Down to increment/decrement
        ((NumericUpDown)sender).Increment = 0;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLine(ts.TraceInfo, "Exit UVSpectrumDisplayControl.m_UpDownPanes_ValueChanged");
      }
    }

    /// <summary>
    /// Validating event handler for m_UpDownPanes.
    /// </summary>
    /// <param name="sender">m_UpDownPanes</param>
    /// <param name="e">event args</param>
    private void m_UpDownPanes_Validating(object sender, CancelEventArgs e)
    {
      System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.m_UpDownPanes_Validating");

      //Next check if the value has been changed
      string s = ((NumericUpDown)sender).Text;
      long oldValue = m_CurrentPaneCount.UVResultPlots;
      string previousValue = ((LongParameter)m_CurrentPaneCount[PSetPaneCount.KeyUVResultPlots]).ValueString;

      // Text is parsed rather than Value because typed text may not yet be committed to Value when
      // Validating runs.
      try
      {
        //Change to long
        long newValue = Convert.ToInt64(this.m_UpDownPanes.Text, CultureInfo.CurrentUICulture);
        // previousValue is the parameter's string from before this assignment, so the comparison
        // below holds only when the typed text is unchanged.
        m_CurrentPaneCount.UVResultPlots = newValue;

        //See if we have any valdations/auto fix.
        if (s == previousValue)
        {
          //No error or warning
          if (!UIControlUtilities.HandleWarnings(this.m_Timer, this.m_WarningProvider, this.m_UpDownPanes))
          {
            // Cancelling keeps focus in the up/down control.
            e.Cancel = true;
            return;
          }
        }
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
      catch (System.FormatException ex)
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, "FormatException occured in UVSpectrumDisplayControl.m_UpDownPanes_Validating", ex.Message);

        m_CurrentPaneCount.UVResultPlots = oldValue;
        string invalidEntry = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_must_be,
          this.m_OriginalPaneCount[PSetPaneCount.KeyUVResultPlots].LimitString(true));
        UIControlUtilities.UpdateControlStateOnException(this.m_UpDownPanes, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
          m_Timer, invalidEntry, m_ToolTipPanes);

        //Restore oldValue
        this.m_UpDownPanes.Text = previousValue;
        // The box is first reset to the parameter's previous string; cancelling then keeps focus
        // here until a valid number is entered.
        e.Cancel = true;
      }
      catch (System.SystemException ex)
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, "SystemException occured in UVSpectrumDisplayControl.m_UpDownPanes_Validating", ex.Message);


        //Restore the original 
        m_CurrentPaneCount.UVResultPlots = oldValue;
        UIControlUtilities.UpdateControlStateOnException(this.m_UpDownPanes, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
          m_Timer, ex.Message, m_ToolTipPanes);

        //Restore oldValue
        this.m_UpDownPanes.Text = previousValue;
        e.Cancel = true;
      }
      finally
      {
        System.Diagnostics.Trace.WriteLine(ts.TraceInfo, "Exit UVSpectrumDisplayControl.m_UpDownPanes_Validating");
      }
    }

    /// <summary>
    /// Event handler for Plot Lines Combo Box.
    /// </summary>
    /// <param name="sender">Combo box</param>
    /// <param name="e">event</param>
    private void m_ComboPlotLines_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.m_ComboPlotLines_SelectedIndexChanged");
        int selIndex = m_ComboPlotLines.SelectedIndex;
        EnumParameter<LinePreference> p = this.m_CurrentLineDefinition[PSetLineDefinitions.KeyUvLinePreference] as EnumParameter<LinePreference>;
        if (p.RestrictValueToChoices == true)
        {
          LinePreference[] valChoices = p.ValueChoices;
          // The selected index is used directly as an index into ValueChoices, so the combo items
          // must have been added in ValueChoices order, as FillPlotLinesComboBox does. When the
          // parameter is not restricted to choices, the current set is left as it is, but icons
          // and validation are still refreshed.
          m_CurrentLineDefinition.UvLinePreference = valChoices[selIndex];
        }
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Exit UVSpectrumDisplayControl.m_ComboPlotLines_SelectedIndexChanged");
      }
    }

    /// <summary>
    /// Raises a PartialDataChangeEvent event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
    {
      System.Diagnostics.Trace.WriteLine(ts.TraceInfo, "Entering UVSpectrumDisplayControl.ThrowPartialDataChangeEvent");
      Control theControl = sender as Control;
      // While an error or warning is flagged, every keypress clears the icons and raises the event
      // again; otherwise it is raised once, until the ParameterSets setter resets m_EventRaised.
      // Only m_UpDownPanes is wired to this handler, so it and sender are the same control.
      if (this.m_ErrorProvider.GetError(theControl) != string.Empty || this.m_WarningProvider.GetError(theControl) != string.Empty)
      {
        // Get rid of any errors or changes we may have had.. user is trying
        // to change the path.. stop flagging as error..
        ClearIcons(m_UpDownPanes, m_ToolTipPanes);
        EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
      }
      else if (this.m_EventRaised == false)
      {
        EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
        this.m_EventRaised = true;
      }
      System.Diagnostics.Trace.WriteLine(ts.TraceInfo, "Exit UVSpectrumDisplayControl.ThrowPartialDataChangeEvent");
      return;
    }

    //This event is raised when the user modifies the UI control.
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
    #endregion

    #region IParamControl members
    /// <summary>
    /// Implements IParamControl.ForceValidation.
    /// </summary>
    void IParamControl.ForceValidation()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.IParamControl.ForceValidation");
        //Force Validation
        DoForcedValidation();
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Exit UVSpectrumDisplayControl.IParamControl.ForceValidation");
      }
    }

    /// <summary>
    /// Implementing IParamControl.AreParameterSetsEqual().
    /// </summary>
    /// <returns>true if current parameter sets in the control 
    /// are equal to the original psets, else false /returns>
    bool IParamControl.AreParameterSetsEqual()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.IParamControl.AreParameterSetsEqual");
        return AreAllParameterSetsEqual();
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Exit UVSpectrumDisplayControl.IParamControl.AreParameterSetsEqual");
      }
    }

    /// <summary>
    /// Assigns the UI value back to defaults.
    /// </summary>
    void IParamControl.Default()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.IParamControl.Default");
        if (SetParameterSetsToDefault())
        {
          //Set the UI Control with the values
          PopulateUIControl(m_CurrentPaneCount, m_CurrentLineDefinition);
          CheckForChangesAndSetIcon();
          // Error icons are cleared after the change check and before revalidation, so only errors
          // of the restored values show.
          ResetPaneCountErrorState();
          ResetLineDefinitionErrorState();
          ValidateCurrentParameterSet();
        }
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Exit UVSpectrumDisplayControl.IParamControl.Default");
      }
    }

    /// <summary>
    /// Retrieves the error messages occuring during validation.
    /// </summary>
    string IParamControl.ErrorMessage
    {
      get { return m_ErrorInfo; }
    }
    /// <summary>
    /// Implementing IParamControl.IsCurrentSetValid().
    /// </summary>
    /// <returns>true if current parameter sets in the control 
    /// are valid., else false /returns>
    bool IParamControl.IsCurrentSetValid()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.IParamControl.IsCurrentSetValid");
        return AreCurrentSetsValid();
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Exit UVSpectrumDisplayControl.IParamControl.IsCurrentSetValid");
      }
    }

    /// <summary>
    /// Implements IParamControl.Reset
    /// </summary>
    void IParamControl.Reset()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Entering UVSpectrumDisplayControl.IParamControl.Reset");
        if (ResetUIControl())
        {
          //Set the UI Control with the values
          PopulateUIControl(m_CurrentPaneCount, m_CurrentLineDefinition);
          CheckForChangesAndSetIcon();
          // Same order as in Default.
          ResetPaneCountErrorState();
          ResetLineDefinitionErrorState();
          ValidateCurrentParameterSet();
        }
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, "Exit UVSpectrumDisplayControl.IParamControl.Reset");
      }
    }

    /// <summary>
    /// Current Parameter Set.
    /// </summary>
    IParameterSet IParamControl.CurrentParameterSet
    {
      // This control works with two sets, so single-set access is not supported; use
      // ParameterSets.
      get
      {
        throw new System.NotSupportedException("UVSpectrumDisplayControl.IParamControl.CurrentParameterSet");
      }
      set
      {
        throw new System.NotSupportedException("UVSpectrumDisplayControl.IParamControl.CurrentParameterSet");
      }
    }

    /// <summary>
    /// Original Parameter Set
    /// </summary>
    IParameterSet IParamControl.OriginalParameterSet
    {
      get
      {
        throw new System.NotSupportedException("UVSpectrumDisplayControl.IParamControl.OriginalParameterSet");
      }
      set
      {
        throw new System.NotSupportedException("UVSpectrumDisplayControl.IParamControl.OriginalParameterSet");
      }
    }

    /// <summary>
    /// Implementing IParamControl.ParameterSets
    /// </summary>
    PSetReferences[] IParamControl.ParameterSets
    {
      get
      {
        return m_PSets;
      }
      set
      {
        System.Diagnostics.Trace.WriteLine(ts.TraceInfo, "Entering UVSpectrumDisplayControl.IParamControl.ParameterSets");
        if (value != null)
        {
          //reset original and current parametersets
          PSetPaneCount origPaneCount = null;
          PSetPaneCount currentPaneCount = null;
          PSetLineDefinitions origLineDefinition = null;
          PSetLineDefinitions currentLineDefinition = null;

          //Go thru all the assigned psets and match.
          foreach (PSetReferences pset in value)
          {
            // Sets are matched by type, not by position in the array; a later match of the same
            // type replaces an earlier one, and entries whose current set is of a different type
            // are ignored.
            origPaneCount = pset.OriginalPSet as PSetPaneCount;
            if (origPaneCount != null)
            {
              currentPaneCount = pset.CurrentPSet as PSetPaneCount;
              if (currentPaneCount != null)
              {
                this.m_OriginalPaneCount = origPaneCount;
                this.m_CurrentPaneCount = currentPaneCount;
                // Slot 0 of m_PSets holds the pane count sets and slot 1 the line definitions,
                // matching the two-element array made in the constructor.
                m_PSets[0].OriginalPSet = m_OriginalPaneCount;
                m_PSets[0].CurrentPSet = m_CurrentPaneCount;
              }
            }
            origLineDefinition = pset.OriginalPSet as PSetLineDefinitions;
            if (origLineDefinition != null)
            {
              currentLineDefinition = pset.CurrentPSet as PSetLineDefinitions;
              if (currentLineDefinition != null)
              {
                this.m_OriginalLineDefinition = origLineDefinition;
                this.m_CurrentLineDefinition = currentLineDefinition;
                m_PSets[1].OriginalPSet = m_OriginalLineDefinition;
                m_PSets[1].CurrentPSet = m_CurrentLineDefinition;
              }
            }
          }

          //If we have obtained our parameter sets, populate the UI,
          //so that the UI errors are spotted.
          if (m_OriginalPaneCount != null && m_OriginalLineDefinition != null)
          {
            // Both kinds of set must have been found, possibly in earlier assignments because the
            // fields keep previous matches, before the UI is populated.
            PopulateUIControl(m_CurrentPaneCount, m_CurrentLineDefinition);
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
            // Lets the next keypress raise PartialDataChangeEvent once more.
            m_EventRaised = false;
          }
        }
        System.Diagnostics.Trace.WriteLine(ts.TraceInfo, "Exit UVSpectrumDisplayControl.IParamControl.ParameterSets");
      }
    }

    /// <summary>
    /// ShowErrorIcons
    /// </summary>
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UVSpectrumDisplayControl));
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.m_UpDownPanes = new System.Windows.Forms.NumericUpDown();
      this.m_ComboPlotLines = new System.Windows.Forms.ComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_UpDownPanes)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // m_UpDownPanes
      // 
      resources.ApplyResources(this.m_UpDownPanes, "m_UpDownPanes");
      this.m_UpDownPanes.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
      this.m_UpDownPanes.Name = "m_UpDownPanes";
      this.m_UpDownPanes.Value = new decimal(new int[] { 1, 0, 0, 0 });
      // 
      // m_ComboPlotLines
      // 
      this.m_ComboPlotLines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ComboPlotLines.FormattingEnabled = true;
      resources.ApplyResources(this.m_ComboPlotLines, "m_ComboPlotLines");
      this.m_ComboPlotLines.Name = "m_ComboPlotLines";
      // 
      // UVSpectrumDisplayControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.m_ComboPlotLines);
      this.Controls.Add(this.m_UpDownPanes);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Name = "UVSpectrumDisplayControl";
      resources.ApplyResources(this, "$this");
      this.Controls.SetChildIndex(this.label1, 0);
      this.Controls.SetChildIndex(this.label2, 0);
      this.Controls.SetChildIndex(this.groupBox1, 0);
      this.Controls.SetChildIndex(this.m_UpDownPanes, 0);
      this.Controls.SetChildIndex(this.m_ComboPlotLines, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_UpDownPanes)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
