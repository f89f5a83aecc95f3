using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Chromatographic Peak filters control allows the user to enter different criteria for filtering peaks in a 
  /// chromatogram. This control is used in 2 different places : (1) Process Assistant/Specify Algorithms Parameters 
  /// Step, (2) a tab control in ChromatogramWindow/Analysis menu. This control gets its data from 
  /// and sets its data into the PSet Chromatographic Peak Filters 2.
  /// </summary>
  public class ChromPeakFiltersControl2 : BaseUIParamControl, IParamControl
  {
    #region Private Constants
    /// <summary>
    /// Trace lines at Info level are written only when this switch is set to Info or higher in
    /// configuration.
    /// </summary>
    private static TraceSwitch ts =
      new TraceSwitch("ChromPeakFiltersControl2", "ChromPeakFiltersControl2 debugging");

    #endregion constants

    #region private data
    // ParamSet (PSetChromPeakFilter 2) which is used to populate this control the first
    // time when used in the Process Assisatnt. This is sepearte from the ParamSet in the base class
    // which is the parameter set that is sent to the MassHunter client at the end of the user entering 
    // all the data in the Process Assistant. In the tab control in the ChromatogramWindow, 
    // the base class paramset is the same at the OriginalParameterSet. So we don't need the 
    // m_oParamSetForPopulatingUIControl.
    private PSetChromPeakFilter2 m_OriginalParamSet;

    // Current param set which holds the new value set by the user.
    private PSetChromPeakFilter2 m_CurrentParamSet;
    private bool m_EventRaised;
    private bool m_ShowErrorProviderIcons = true;
    #endregion

    #region designer data
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton m_RadioBtnArea;
    private System.Windows.Forms.RadioButton m_RadioBtnHeight;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox m_CheckBoxAbs;
    private System.Windows.Forms.Label m_LabelOp2;
    private System.Windows.Forms.TextBox m_TextAbs;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.CheckBox m_CheckBoxRel;
    private System.Windows.Forms.Label m_LabelOp3;
    private System.Windows.Forms.TextBox m_TextRel;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.GroupBox m_GroupBoxPeakNumber;
    private System.Windows.Forms.CheckBox m_CheckBoxLimitMaxPeaks;
    private System.Windows.Forms.TextBox m_TextMaxPeaks;
    #endregion

    #region methods
    /// <summary>
    /// Creates the ChromPeakFilters Control 2.
    /// </summary>
    public ChromPeakFiltersControl2()
    {
      // This must run first because every call below uses the controls it creates. The designer
      // texts are then replaced by resource strings.
      InitializeComponent();

      // associate the controls with the parameter to make it easier for reading and writing
      AssociateControlsWithParameters();

      // Force validation if any of the fields are modified
      EnableEventHandlers();

      // Each timer tick is handed to HandleTimerEvent. The same timer is passed to
      // AssignValueToParameter on validation.
      m_Timer.Tick += new EventHandler(m_Timer_Tick);

      // This array has one slot, which the ParameterSets setter fills with the first matching
      // pair.
      m_PSets = new PSetReferences[1];

      // Localization
      this.groupBox1.Text = Properties.Resources.PeakFilters;
      this.label1.Text = Properties.Resources.FilterPeaksOn;
      this.m_RadioBtnHeight.Text = Properties.Resources.Height;
      this.m_RadioBtnArea.Text = Properties.Resources.Area;
      this.m_CheckBoxAbs.Text = Properties.Resources.AbsolutePeakHeight;
      this.m_CheckBoxRel.Text = Properties.Resources.RelativePeakHeight;
      this.m_LabelOp2.Text = Properties.Resources.GreaterThanOrEqual;
      this.m_LabelOp3.Text = Properties.Resources.GreaterThanOrEqual;
      this.label3.Text = Properties.Resources.PercentOfLargestPeak;
      this.label2.Text = Properties.Resources.Counts;
      this.m_GroupBoxPeakNumber.Text = Properties.Resources.MaxPeaks;
      this.m_GroupBoxPeakNumber.Text = Properties.Resources.LimitToTheLargest;
    }
    #endregion  constructors

    #region Implementation of IParamControl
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

    #region Implementation of IParamControl

    void IParamControl.ForceValidation()
    {
      DoForcedValidation();
    }

    bool IParamControl.AreParameterSetsEqual()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      return AreAllParameterSetsEqual();
    }

    void Agilent.MassSpectrometry.DataAnalysis.IParamControl.Default()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      // The controls are refreshed only when SetParameterSetsToDefault returns true. Error icons
      // are cleared before revalidating so none from the previous values survive a now-valid set.
      if (SetParameterSetsToDefault())
      {
        PopulateUIControl(m_CurrentParamSet);
        CheckForChangesAndSetIcon();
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

      // The controls are refreshed only when ResetUIControl returns true. Error icons are cleared
      // before revalidating so none from the previous values survive.
      if (ResetUIControl())
      {
        PopulateUIControl(m_CurrentParamSet);
        CheckForChangesAndSetIcon();
        ResetErrorState();
        ValidateCurrentParameterSet();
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
        if (value != null)
        {
          PSetChromPeakFilter2 psetOriginal = null;
          PSetChromPeakFilter2 psetCurrent = null;

          // Only the first entry whose original and current sets are both PSetChromPeakFilter2 is
          // taken. Later entries, and a null array, leave the control as it was.
          foreach (PSetReferences si in value)
          {
            psetOriginal = si.OriginalPSet as PSetChromPeakFilter2;
            if (psetOriginal != null)
            {
              psetCurrent = si.CurrentPSet as PSetChromPeakFilter2;
              if (psetCurrent != null)
              {
                // Make copies.
                m_OriginalParamSet = psetOriginal;
                // These are stored as references, not copies. The click handlers below change
                // PeakFilter, LastPeakFilter and PeakFilterHeight directly on the caller's
                // CurrentPSet.
                m_CurrentParamSet = psetCurrent;
                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                // This rearms ThrowPartialDataChangeEvent so the first key press on the new sets
                // notifies the caller again.
                m_EventRaised = false;
                break;
              }
            }
          }
        }
      }
    }

    #endregion

    #region Implementation of IParamControl
    /// <summary>
    /// Caller needs this event
    /// </summary>
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
    #endregion

    #region private methods
    // Associate controls with parameters to make it easier to refer to them later form event
    // handlers and to read and write them
    private void AssociateControlsWithParameters()
    {
      // associate filter controls
      m_RadioBtnHeight.Tag = PSetChromPeakFilter2.KeyPeakFilter;
      // All check boxes and radio buttons share the KeyPeakFilter key because they edit one flags
      // value. Only the text boxes map to keys of their own.
      m_RadioBtnArea.Tag = PSetChromPeakFilter2.KeyPeakFilter;
      m_CheckBoxAbs.Tag = PSetChromPeakFilter2.KeyPeakFilter;
      m_CheckBoxRel.Tag = PSetChromPeakFilter2.KeyPeakFilter;

      m_CheckBoxLimitMaxPeaks.Tag = PSetChromPeakFilter2.KeyPeakFilter;

      // associate value control
      m_TextAbs.Tag = PSetChromPeakFilter2.KeyPeakHeightAbsThreshold;
      // The two threshold boxes start on the height keys, and the mode handlers and UpdateUIOn
      // methods reassign these Tags.
      m_TextRel.Tag = PSetChromPeakFilter2.KeyPeakHeightPctThreshold;
      m_TextMaxPeaks.Tag = PSetChromPeakFilter2.KeyMaximumPeakCount;
    }

    /// <summary>
    /// this function is called when some of the settings are modified. 
    /// as a result we need to send a message saying that the data has changed
    /// </summary>
    private void EnableEventHandlers()
    {
      this.m_RadioBtnArea.Click += new EventHandler(m_RadioBtnArea_Click);
      this.m_RadioBtnHeight.Click += new EventHandler(m_RadioBtnHeight_Click);
      this.m_CheckBoxAbs.Click += new EventHandler(m_CheckBoxAbs_Click);
      this.m_CheckBoxRel.Click += new EventHandler(m_CheckBoxRel_Click);
      this.m_CheckBoxLimitMaxPeaks.Click += new EventHandler(m_CheckBoxLimitMaxPeaks_Click);
      this.m_TextAbs.Validating += new System.ComponentModel.CancelEventHandler(OnTextValueValidating);
      this.m_TextRel.Validating += new System.ComponentModel.CancelEventHandler(OnTextValueValidating);
      this.m_TextMaxPeaks.Validating += new System.ComponentModel.CancelEventHandler(OnTextValueValidating);
      this.m_TextRel.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      this.m_TextAbs.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      this.m_TextMaxPeaks.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      this.groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
      this.m_GroupBoxPeakNumber.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
    }

    /// <summary>
    /// turn off the event handlers
    /// </summary>
    private void DisableEventHandlers()
    {

      this.m_RadioBtnArea.Click -= new EventHandler(m_RadioBtnArea_Click);
      this.m_RadioBtnHeight.Click -= new EventHandler(m_RadioBtnHeight_Click);
      this.m_CheckBoxAbs.Click -= new EventHandler(m_CheckBoxAbs_Click);
      this.m_CheckBoxRel.Click -= new EventHandler(m_CheckBoxRel_Click);
      this.m_CheckBoxLimitMaxPeaks.Click -= new EventHandler(m_CheckBoxLimitMaxPeaks_Click);
      this.m_TextAbs.Validating -= new System.ComponentModel.CancelEventHandler(OnTextValueValidating);
      this.m_TextRel.Validating -= new System.ComponentModel.CancelEventHandler(OnTextValueValidating);
      this.m_TextMaxPeaks.Validating -= new System.ComponentModel.CancelEventHandler(OnTextValueValidating);
      this.m_TextRel.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      this.m_TextAbs.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      this.m_TextMaxPeaks.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      this.groupBox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
      this.m_GroupBoxPeakNumber.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
    }

    /// <summary>
    /// Re-raising the group box's mouse down as this control's own MouseDown lets the parent
    /// respond to clicks on the group frames.
    /// </summary>
    void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
    {
      // Bubble up the event to make the control parent respond to it.
      OnMouseDown(e);
    }

    /// <summary>
    /// Raise an event whenever the user changes value in any of the enabled MaxPeak or filters. 
    /// This event will enable the Process Assisatnt to update the instructions to the user.
    /// </summary>
    /// <param name="sender">who fired the event</param>
    /// <param name="e">Key Press event args</param>
    private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
    {
      Control c = sender as Control;

      // This is because, if there are errors shown before the user modifies
      // any data, the data won't be updated in the parameter set. The first time 
      // when the use changes the value, the new value will not be updated in  the 
      // parameter set, even though the icon will be cleared out. This new value will
      // be pickd up only after the icon is cleared out and the value is modified second time.
      // Hence notify Process Assisatnt not to show any instructions in the error line.

      if ((m_ErrorProvider.GetError(c) != "") || (m_WarningProvider.GetError(c) != ""))
      {
        ClearIcons(c);
        EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
      }
      else if (m_EventRaised == false)
      {
        EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
        m_EventRaised = true;
      }

    }

    /// <summary>
    /// As we discussed earlier, all the peak filters which are checkboxes are mutually exclusive
    /// Hence we select a radio button. This enables only one ot sthese to be trueu at any one time.
    /// </summary>
    private void PopulatePeakFilterRow(PeakFilterType filterFromPSet, PeakFilterType pkFilterType, CheckBox chkBox, TextBox textBox)
    {
      // A row is checked only when every bit of pkFilterType is set in filterFromPSet. An
      // unchecked row disables its text box and clears its icons, while the text and the stored
      // threshold are left as they are.
      if ((filterFromPSet & pkFilterType) == pkFilterType)
      {
        chkBox.Checked = true;
        textBox.Enabled = true;
      }
      else
      {
        chkBox.Checked = false;
        textBox.Enabled = false;
        ClearIcons(textBox);
      }
    }

    /// <summary>
    /// When user clicks on the Filter Height Radio Button, then check whether to show only
    /// height peak filters enabled. Also, clear out  Area Radio button error icon, if any.
    /// Set the Least Peak Filter peak filter type checked or unchecked depending on what is there
    /// in current param set.
    /// </summary>
    /// <param name="paramSet">Paramset to draw data from.</param>
    private void UpdateUIOnHtSelection(PSetChromPeakFilter2 paramSet)
    {
      m_RadioBtnHeight.Checked = true;
      m_RadioBtnArea.Checked = false;
      ClearIcons(m_RadioBtnArea);

      // Update label and other infomration.
      m_CheckBoxAbs.Text = Properties.Resources.AbsolutePeakHeight;
      m_CheckBoxRel.Text = Properties.Resources.RelativePeakHeight;
      m_TextAbs.Tag = PSetChromPeakFilter2.KeyPeakHeightAbsThreshold;
      m_TextRel.Tag = PSetChromPeakFilter2.KeyPeakHeightPctThreshold;

      // Another situation where we need not populate data in control's parameter set.
      m_TextAbs.Text = paramSet[PSetChromPeakFilter2.KeyPeakHeightAbsThreshold].ValueString;
      m_TextRel.Text = paramSet[PSetChromPeakFilter2.KeyPeakHeightPctThreshold].ValueString;

      PopulatePeakFilterRow(paramSet.PeakFilter, PeakFilterType.AbsolutePeakHeight, m_CheckBoxAbs, m_TextAbs);
      PopulatePeakFilterRow(paramSet.PeakFilter, PeakFilterType.RelativePeakHeight, m_CheckBoxRel, m_TextRel);
    }

    /// <summary>
    /// When user clicks on the Filter Area Radio Button, then check whether to show only
    /// Area filters enabled. Also, clear out  Height Radio Button
    /// error icon, if any. Set the Least Peak Filter peak filter type checked or 
    /// unchecked depending on what is there in current param set.
    /// </summary>
    /// <param name="paramSet">Paramset to draw data from.</param>
    private void UpdateUIOnAreaSelection(PSetChromPeakFilter2 paramSet)
    {
      m_RadioBtnHeight.Checked = false;
      ClearIcons(m_RadioBtnHeight);
      m_RadioBtnArea.Checked = true;

      // Update label and other infomration.
      m_CheckBoxAbs.Text = Properties.Resources.AbsolutePeakHeight;
      m_CheckBoxRel.Text = Properties.Resources.RelativePeakHeight;
      m_TextAbs.Tag = PSetChromPeakFilter2.KeyPeakAreaAbsThreshold;
      m_TextRel.Tag = PSetChromPeakFilter2.KeyPeakAreaPctThreshold;

      // The area thresholds are shown from paramSet, and the boxes are enabled by the area bits of
      // PeakFilter.
      m_TextAbs.Text = paramSet[PSetChromPeakFilter2.KeyPeakAreaAbsThreshold].ValueString;
      m_TextRel.Text = paramSet[PSetChromPeakFilter2.KeyPeakAreaPctThreshold].ValueString;

      PopulatePeakFilterRow(paramSet.PeakFilter, PeakFilterType.AbsolutePeakArea, m_CheckBoxAbs, m_TextAbs);
      PopulatePeakFilterRow(paramSet.PeakFilter, PeakFilterType.RelativePeakArea, m_CheckBoxRel, m_TextRel);
    }

    /// <summary>
    /// Use the method to populate the controls.
    /// </summary>
    /// <param name="paramSet">Paramset to draw data from.</param>
    private void PopulateUIControl(PSetChromPeakFilter2 paramSet)
    {
      // The handlers attached in the constructor are detached while the controls are filled and
      // attached again at the end, even when paramSet is null, so each control keeps one
      // subscription. An early return between the two calls would leave the panel ignoring user
      // input.
      DisableEventHandlers();
      if (paramSet != null)
      {
        // Populate filters group.
        if (paramSet.PeakFilterHeight)
        {
          UpdateUIOnHtSelection(paramSet);
        }
        else
        {
          UpdateUIOnAreaSelection(paramSet);
        }

        PopulatePeakFilterRow(paramSet.PeakFilter, PeakFilterType.LeastPeaksFound, m_CheckBoxLimitMaxPeaks, m_TextMaxPeaks);
        // The maximum peak count text is filled whether or not the limit box is checked, so
        // checking it later shows the stored count.
        m_TextMaxPeaks.Text = paramSet[PSetChromPeakFilter2.KeyMaximumPeakCount].ValueString;
      }

      EnableEventHandlers();
    }

    // Clear any icons set on this  control and any related ones.
    private void ClearIcons(Control control)
    {
      UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
    }

    /// <summary>
    /// Ensures that the currentMethod is valid.  If it isn't, it gets an error from the current method
    /// and puts a flag next to the control.  If the method is valid, then it resets all the error flags.
    /// </summary>
    private void ValidateCurrentParameterSet()
    {
      if (((Parameter)m_CurrentParamSet).Validate())
      {
        ResetErrorState();
      }
      else
      {
        Control c;

        // An invalid set puts its error on whichever radio button is checked, then on each of the
        // three text boxes. m_ErrorInfo, passed by ref, is what IParamControl.ErrorMessage
        // returns.
        if (m_RadioBtnHeight.Checked)
        {
          c = m_RadioBtnHeight;
        }
        else
        {
          c = m_RadioBtnArea;
        }

        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, c, m_ErrorProvider, m_ChangeProvider,
          m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextAbs, m_ErrorProvider, m_ChangeProvider,
          m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextRel, m_ErrorProvider, m_ChangeProvider,
          m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextMaxPeaks, m_ErrorProvider, m_ChangeProvider,
          m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
      }
    }

    // Clear all the errors on the control.
    private void ResetErrorState()
    {
      // Only error icons are cleared here; change and warning icons stay.
      m_ErrorProvider.SetError(m_TextAbs, String.Empty);
      m_ErrorProvider.SetError(m_TextRel, String.Empty);
      m_ErrorProvider.SetError(m_TextMaxPeaks, String.Empty);
      m_ErrorProvider.SetError(m_RadioBtnArea, String.Empty);
      m_ErrorProvider.SetError(m_RadioBtnHeight, String.Empty);
    }

    /// <summary>
    /// Geting peak filter in PSet based on flags set on it.
    /// </summary>
    /// <param name="paramSet">PSetChromPeakfilter from which we need to retrive the peak filter</param>
    /// <returns>Peak filter as string</returns>
    private string GetPeakFilter(PSetChromPeakFilter paramSet)
    {
      string peakFilter = null;
      if ((paramSet.PeakFilter & PeakFilterType.AbsolutePeakHeight) == PeakFilterType.AbsolutePeakHeight)
      {
        peakFilter = BaseUtilities.GetEnumString(PeakFilterType.AbsolutePeakHeight, true);
      }
      else if ((paramSet.PeakFilter & PeakFilterType.RelativePeakHeight) == PeakFilterType.RelativePeakHeight)
      {
        peakFilter = BaseUtilities.GetEnumString(PeakFilterType.RelativePeakHeight, true);
      }
      else if ((paramSet.PeakFilter & PeakFilterType.AbsolutePeakArea) == PeakFilterType.AbsolutePeakArea)
      {
        peakFilter = BaseUtilities.GetEnumString(PeakFilterType.AbsolutePeakArea, true);
      }
      else if ((paramSet.PeakFilter & PeakFilterType.RelativePeakArea) == PeakFilterType.RelativePeakArea)
      {
        peakFilter = BaseUtilities.GetEnumString(PeakFilterType.RelativePeakArea, true);
      }

      return peakFilter;
    }

    private bool IsPeakFilterChanged(PSetChromPeakFilter original, PSetChromPeakFilter current)
    {
      if ((current.PeakFilter & PeakFilterType.AbsolutePeakHeight) == PeakFilterType.AbsolutePeakHeight)
      {
        if ((original.PeakFilter & PeakFilterType.AbsolutePeakHeight) != PeakFilterType.AbsolutePeakHeight)
        {
          return true;
        }
      }
      else if ((current.PeakFilter & PeakFilterType.RelativePeakHeight) == PeakFilterType.RelativePeakHeight)
      {
        if ((original.PeakFilter & PeakFilterType.RelativePeakHeight) != PeakFilterType.RelativePeakHeight)
        {
          return true;
        }
      }
      else if ((current.PeakFilter & PeakFilterType.AbsolutePeakArea) == PeakFilterType.AbsolutePeakArea)
      {
        if ((original.PeakFilter & PeakFilterType.AbsolutePeakArea) != PeakFilterType.AbsolutePeakArea)
        {
          return true;
        }
      }
      else
      {
        if ((original.PeakFilter & PeakFilterType.RelativePeakArea) != PeakFilterType.RelativePeakArea)
        {
          return true;
        }
      }

      return false;
    }

    private void ProcessChangeForCheckBox(PeakFilterType pkFilterType, CheckBox checkBox)
    {
      string checkedUnCheckedstring = string.Empty;
      // The tooltip names the original state of the box. A box checked now but not originally
      // reads as originally unchecked, and the reverse reads as originally checked. When current
      // and original agree, the change icon and tooltip are cleared.
      if ((m_CurrentParamSet.PeakFilter & pkFilterType) == pkFilterType)
      {
        checkedUnCheckedstring = Properties.Resources.Radio_Unchecked;
        if ((m_OriginalParamSet.PeakFilter & pkFilterType) != pkFilterType)
        {
          // Other icons are cleared first so the change icon is the only one shown on the box.
          UIControlUtilities.ClearIcons(checkBox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
          m_ChangeProvider.SetError(checkBox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, checkedUnCheckedstring));
          UIControlUtilities.SetToolTip(m_ToolTip, checkBox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, checkedUnCheckedstring));
        }
        else
        {
          m_ChangeProvider.SetError(checkBox, string.Empty);
          UIControlUtilities.SetToolTip(m_ToolTip, checkBox, string.Empty);
        }
      }
      else
      {
        if ((m_OriginalParamSet.PeakFilter & pkFilterType) == pkFilterType)
        {
          checkedUnCheckedstring = Properties.Resources.Radio_Checked;
          UIControlUtilities.ClearIcons(checkBox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
          m_ChangeProvider.SetError(checkBox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, checkedUnCheckedstring));
          UIControlUtilities.SetToolTip(m_ToolTip, checkBox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, checkedUnCheckedstring));
        }
        else
        {
          m_ChangeProvider.SetError(checkBox, string.Empty);
          UIControlUtilities.SetToolTip(m_ToolTip, checkBox, string.Empty);
        }
      }
    }

    /// <summary>
    /// On Load we'll validate against the last valid method.  Once changes are made, then we need to check.
    /// </summary>
    private void CheckForChangesAndSetIcon()
    {
      // This requires m_OriginalParamSet to be assigned. A radio icon is set only when the mode
      // differs from the original, so both are cleared first to drop an icon left from an earlier
      // mode.
      ClearIcons(m_RadioBtnHeight);
      ClearIcons(m_RadioBtnArea);

      // Load the original param.
      string checkedUnCheckedstring = string.Empty;
      // show the icons for changes
      if (m_RadioBtnArea.Checked)
      {
        if (m_OriginalParamSet.PeakFilterHeight == true)
        {
          // The message names the original mode, which here is Height.
          checkedUnCheckedstring = Properties.Resources.Height;
          m_ChangeProvider.SetError(m_RadioBtnArea, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, checkedUnCheckedstring));
          UIControlUtilities.SetToolTip(m_ToolTip, m_RadioBtnArea, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, checkedUnCheckedstring));
        }
      }
      else
      {
        if (m_RadioBtnHeight.Checked && m_OriginalParamSet.PeakFilterHeight != true)
        {
          checkedUnCheckedstring = Properties.Resources.Area;
          m_ChangeProvider.SetError(m_RadioBtnHeight, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, checkedUnCheckedstring));
          UIControlUtilities.SetToolTip(m_ToolTip, m_RadioBtnHeight, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, checkedUnCheckedstring));
        }
      }

      // Check for height/area CheckBoxes & radio button changes.
      if (m_RadioBtnHeight.Checked)
      {
        ProcessChangeForCheckBox(PeakFilterType.AbsolutePeakHeight, m_CheckBoxAbs);
        ProcessChangeForCheckBox(PeakFilterType.RelativePeakHeight, m_CheckBoxRel);
        ProcessChangeForCheckBox(PeakFilterType.LeastPeaksFound, m_CheckBoxLimitMaxPeaks);
      }
      else
      {
        ProcessChangeForCheckBox(PeakFilterType.AbsolutePeakArea, m_CheckBoxAbs);
        ProcessChangeForCheckBox(PeakFilterType.RelativePeakArea, m_CheckBoxRel);
        ProcessChangeForCheckBox(PeakFilterType.LeastPeaksFound, m_CheckBoxLimitMaxPeaks);
      }

      // Disabled text boxes get no change icon. The original value is looked up by Tag, so it
      // follows the selected mode.
      if (m_TextAbs.Enabled)
      {
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextAbs,
          m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[m_TextAbs.Tag.ToString()].ExtendedValueString, m_ToolTip);
      }
      if (m_TextRel.Enabled)
      {
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextRel,
          m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[m_TextRel.Tag.ToString()].ExtendedValueString, m_ToolTip);
      }
      if (m_TextMaxPeaks.Enabled)
      {
        // The maximum peak count uses its fixed key and reads the original through ILongParameter.
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextMaxPeaks, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
          (m_OriginalParamSet[PSetChromPeakFilter2.KeyMaximumPeakCount] as ILongParameter).ExtendedValueString, m_ToolTip);
      }
    }

    /// <summary>
    /// Handle the timer event here.
    /// </summary>
    /// <param name="sender">object invoking the stop timer event</param>
    /// <param name="e">EventArgs</param>
    private void m_Timer_Tick(object sender, EventArgs e)
    {
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }

    /// <summary>
    /// Handle the text value validating event here, as this
    /// is a generic event. Any control that has this has a non-string 
    /// value that has to be validated.
    /// </summary>
    /// <param name="sender">object invoking the stop timer event</param>
    /// <param name="e">CancelEventArgs</param>
    private void OnTextValueValidating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Change icons and validation are refreshed only when AssignValueToParameter returns true.
      if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
      {
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// The user clicks on the limit to the largets peak check box.
    /// </summary>
    /// <param name="sender">object invoking the stop timer event</param>
    /// <param name="e">EventArgs</param>
    private void m_CheckBoxLimitMaxPeaks_Click(object sender, EventArgs e)
    {
      // For a CheckBox, Checked already holds the new state when Click is raised, so the bit
      // follows the box. Unchecking only disables the text box; its text and stored count stay, so
      // checking again restores the previous limit.
      if (m_CheckBoxLimitMaxPeaks.Checked)
      {
        // Turn on the bit
        m_CurrentParamSet.PeakFilter |= PeakFilterType.LeastPeaksFound;
        m_TextMaxPeaks.Enabled = true;

        // No need to populate text area as it is already populated.
      }
      else
      {
        // Turn off the bit
        m_CurrentParamSet.PeakFilter &= ~PeakFilterType.LeastPeaksFound;
        m_TextMaxPeaks.Enabled = false;
        ClearIcons(m_TextMaxPeaks);
      }

      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();
    }

    /// <summary>
    /// The user clicks on the text box corresponding to the relative peak area or height
    /// check box
    /// </summary>
    /// <param name="sender">object invoking the stop timer event</param>
    /// <param name="e">EventArgs</param>
    private void m_CheckBoxRel_Click(object sender, EventArgs e)
    {
      // The bit toggled depends on the selected mode: RelativePeakHeight under Height,
      // RelativePeakArea under Area. This handler requires m_CurrentParamSet to be assigned.
      if (m_RadioBtnHeight.Checked)
      {
        if (m_CheckBoxRel.Checked)
        {
          // Turn on the bit for the Relative Peak height.
          m_CurrentParamSet.PeakFilter |= PeakFilterType.RelativePeakHeight;
          m_TextRel.Enabled = true;

          // No need to populate text area as it is already populated.
        }
        else
        {
          // Turn off the bit for relative peak height
          m_CurrentParamSet.PeakFilter &= ~PeakFilterType.RelativePeakHeight;
          m_TextRel.Enabled = false;
          ClearIcons(m_TextRel);
        }
      }
      else
      {
        if (m_CheckBoxRel.Checked)
        {
          // Turn on the bit for the Relative Peak Area
          m_CurrentParamSet.PeakFilter |= PeakFilterType.RelativePeakArea;
          m_TextRel.Enabled = true;

          // No need to populate text area as it is already populated.
        }
        else
        {
          // Turn off the bit for relative peak area
          m_CurrentParamSet.PeakFilter &= ~PeakFilterType.RelativePeakArea;
          m_TextRel.Enabled = false;
          ClearIcons(m_TextRel);
        }
      }

      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();
    }

    /// <summary>
    /// The user clicks on the text box corresponding to the  absolute peak area or height
    /// check box
    /// </summary>
    /// <param name="sender">object invoking the stop timer event</param>
    /// <param name="e">EventArgs</param>
    private void m_CheckBoxAbs_Click(object sender, EventArgs e)
    {
      // The bit toggled depends on the selected mode: AbsolutePeakHeight under Height,
      // AbsolutePeakArea under Area. This handler requires m_CurrentParamSet to be assigned.
      if (m_RadioBtnHeight.Checked)
      {
        if (m_CheckBoxAbs.Checked)
        {
          // Turn on the bit for the Absolute Peak height.
          m_CurrentParamSet.PeakFilter |= PeakFilterType.AbsolutePeakHeight;
          m_TextAbs.Enabled = true;

          // No need to populate text area as it is already populated.
        }
        else
        {
          // Turn off the bit for absolute peak height
          m_CurrentParamSet.PeakFilter &= ~PeakFilterType.AbsolutePeakHeight;
          m_TextAbs.Enabled = false;
          ClearIcons(m_TextAbs);
        }
      }
      else
      {
        if (m_CheckBoxAbs.Checked)
        {
          // Turn on the bit for the absolute peak area.
          m_CurrentParamSet.PeakFilter |= PeakFilterType.AbsolutePeakArea;
          m_TextAbs.Enabled = true;

          // No need to populate text area as it is already populated.
        }
        else
        {
          // Turn off the bit for absolute peak area
          m_CurrentParamSet.PeakFilter &= ~PeakFilterType.AbsolutePeakArea;
          m_TextAbs.Enabled = false;
          ClearIcons(m_TextAbs);
        }
      }

      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();
    }

    /// <summary>
    /// Whenever user click on "height" radio button
    /// </summary>
    /// <param name="sender">object invoking</param>
    /// <param name="e">EventArgs</param>
    private void m_RadioBtnHeight_Click(object sender, EventArgs e)
    {
      // Switching to height swaps two flag sets. PeakFilter becomes the saved LastPeakFilter
      // without the area bits, and the area selection being left is kept in LastPeakFilter for the
      // next switch. Example: in area mode with PeakFilter = RelativePeakArea and LastPeakFilter =
      // AbsolutePeakHeight, this click gives PeakFilter = AbsolutePeakHeight and LastPeakFilter =
      // RelativePeakArea.
      if (m_CurrentParamSet != null)
      {
        // Update label and other information.
        m_CheckBoxAbs.Text = Properties.Resources.AbsolutePeakHeight;
        m_CheckBoxRel.Text = Properties.Resources.RelativePeakHeight;
        // The Tags must switch to the height keys before CheckForChangesAndSetIcon runs, because
        // it looks up the original value by the text boxes' Tags.
        m_TextAbs.Tag = PSetChromPeakFilter2.KeyPeakHeightAbsThreshold;
        m_TextRel.Tag = PSetChromPeakFilter2.KeyPeakHeightPctThreshold;

        m_TextAbs.Text = m_CurrentParamSet[PSetChromPeakFilter2.KeyPeakHeightAbsThreshold].ValueString;
        m_TextRel.Text = m_CurrentParamSet[PSetChromPeakFilter2.KeyPeakHeightPctThreshold].ValueString;

        // Based on the last peak filter, we should enable or disable the peak filters.
        PopulatePeakFilterRow(m_CurrentParamSet.LastPeakFilter, PeakFilterType.AbsolutePeakHeight, m_CheckBoxAbs, m_TextAbs);
        PopulatePeakFilterRow(m_CurrentParamSet.LastPeakFilter, PeakFilterType.RelativePeakHeight, m_CheckBoxRel, m_TextRel);

        // remove areas peak filters if they have been populateed inadvertendtly by the above UI operations.
        const PeakFilterType leastPeakFilterBits = PeakFilterType.AbsolutePeakArea | PeakFilterType.RelativePeakArea | PeakFilterType.LeastPeaksFound;
        // Keeps the bits of PeakFilter outside the area bits and LeastPeaksFound, and merges them
        // into LastPeakFilter so they survive the swap below.
        PeakFilterType newLastPeakFilter = m_CurrentParamSet.PeakFilter & ~(leastPeakFilterBits);

        // if there are updates, update the last peak filter accordingly.
        m_CurrentParamSet.LastPeakFilter |= newLastPeakFilter;
        PeakFilterType temp = m_CurrentParamSet.PeakFilter;

        // Clear out  Area Filters in case the user has chosen ht.
        const PeakFilterType areaParams = PeakFilterType.AbsolutePeakArea | PeakFilterType.RelativePeakArea;
        m_CurrentParamSet.PeakFilter = (m_CurrentParamSet.LastPeakFilter & ~(areaParams | PeakFilterType.LeastPeaksFound)) | (temp & PeakFilterType.LeastPeaksFound);

        // temp holds PeakFilter from before the reassignment. Storing it last is what lets a later
        // area click restore it.
        m_CurrentParamSet.LastPeakFilter = temp;
        m_CurrentParamSet.PeakFilterHeight = true;

        // Show the value changed icon next to the height radio button  and area radio button.
        CheckForChangesAndSetIcon();

        // validate current param.
        ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// Whenever user click on "Area" radio button
    /// </summary>
    /// <param name="sender">object invoking</param>
    /// <param name="e">EventArgs</param>
    private void m_RadioBtnArea_Click(object sender, EventArgs e)
    {
      // This mirrors the height click. Example: in height mode with PeakFilter =
      // AbsolutePeakHeight and LastPeakFilter = RelativePeakArea, this click gives PeakFilter =
      // RelativePeakArea and LastPeakFilter = AbsolutePeakHeight.
      if (m_CurrentParamSet != null)
      {
        // Update label and other information.
        m_CheckBoxAbs.Text = Properties.Resources.AbsolutePeakHeight;
        m_CheckBoxRel.Text = Properties.Resources.RelativePeakHeight;
        // The Tags must switch to the area keys before CheckForChangesAndSetIcon runs, because it
        // looks up the original value by these Tags.
        m_TextAbs.Tag = PSetChromPeakFilter2.KeyPeakAreaAbsThreshold;
        m_TextRel.Tag = PSetChromPeakFilter2.KeyPeakAreaPctThreshold;

        m_TextAbs.Text = m_CurrentParamSet[PSetChromPeakFilter2.KeyPeakAreaAbsThreshold].ValueString;
        m_TextRel.Text = m_CurrentParamSet[PSetChromPeakFilter2.KeyPeakAreaPctThreshold].ValueString;

        // Based on the last peak filter, we should enable or disable the peak filters.
        PopulatePeakFilterRow(m_CurrentParamSet.LastPeakFilter, 
          PeakFilterType.AbsolutePeakArea, m_CheckBoxAbs, m_TextAbs);
        PopulatePeakFilterRow(m_CurrentParamSet.LastPeakFilter, 
          PeakFilterType.RelativePeakArea, m_CheckBoxRel, m_TextRel);

        // remove height peak filters if they have been populateed inadvertendtly by the above UI operations.
        const PeakFilterType leastPeakFilterBits = PeakFilterType.AbsolutePeakHeight | PeakFilterType.RelativePeakHeight | PeakFilterType.LeastPeaksFound;
        PeakFilterType newLastPeakFilter = m_CurrentParamSet.PeakFilter & ~(leastPeakFilterBits);

        // if there are updates, update the last peak filter accordingly.
        m_CurrentParamSet.LastPeakFilter |= newLastPeakFilter;

        PeakFilterType temp = m_CurrentParamSet.PeakFilter;

        // Clear out ht filters in case the user has chosen area.
        const PeakFilterType htParams = PeakFilterType.AbsolutePeakHeight | PeakFilterType.RelativePeakHeight;
        m_CurrentParamSet.PeakFilter = (m_CurrentParamSet.LastPeakFilter & ~(htParams | PeakFilterType.LeastPeaksFound)) | (temp & PeakFilterType.LeastPeaksFound);

        // temp is the pre-swap PeakFilter, so a later height click restores it.
        m_CurrentParamSet.LastPeakFilter = temp;
        m_CurrentParamSet.PeakFilterHeight = false;

        // Show the value changed icon next to the height radio button  and area radio button.
        CheckForChangesAndSetIcon();

        // validate current param.
        ValidateCurrentParameterSet();
      }
    }
    #endregion

    #region designer
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.m_CheckBoxRel = new System.Windows.Forms.CheckBox();
      this.m_LabelOp3 = new System.Windows.Forms.Label();
      this.m_TextRel = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.m_CheckBoxAbs = new System.Windows.Forms.CheckBox();
      this.m_LabelOp2 = new System.Windows.Forms.Label();
      this.m_TextAbs = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.m_RadioBtnArea = new System.Windows.Forms.RadioButton();
      this.m_RadioBtnHeight = new System.Windows.Forms.RadioButton();
      this.label1 = new System.Windows.Forms.Label();
      this.m_GroupBoxPeakNumber = new System.Windows.Forms.GroupBox();
      this.m_CheckBoxLimitMaxPeaks = new System.Windows.Forms.CheckBox();
      this.m_TextMaxPeaks = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.m_GroupBoxPeakNumber.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.m_CheckBoxRel);
      this.groupBox1.Controls.Add(this.m_LabelOp3);
      this.groupBox1.Controls.Add(this.m_TextRel);
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.m_CheckBoxAbs);
      this.groupBox1.Controls.Add(this.m_LabelOp2);
      this.groupBox1.Controls.Add(this.m_TextAbs);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.m_RadioBtnArea);
      this.groupBox1.Controls.Add(this.m_RadioBtnHeight);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Location = new System.Drawing.Point(3, 1);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(410, 100);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Peak filters";
      // 
      // m_CheckBoxRel
      // 
      this.m_CheckBoxRel.AutoSize = true;
      this.m_CheckBoxRel.Location = new System.Drawing.Point(6, 70);
      this.m_CheckBoxRel.Name = "m_CheckBoxRel";
      this.m_CheckBoxRel.Size = new System.Drawing.Size(159, 21);
      this.m_CheckBoxRel.TabIndex = 28;
      this.m_CheckBoxRel.Text = "Relative peak height";
      // 
      // m_LabelOp3
      // 
      this.m_LabelOp3.AutoSize = true;
      this.m_LabelOp3.Location = new System.Drawing.Point(171, 71);
      this.m_LabelOp3.Name = "m_LabelOp3";
      this.m_LabelOp3.Size = new System.Drawing.Size(24, 17);
      this.m_LabelOp3.TabIndex = 30;
      this.m_LabelOp3.Text = ">=";
      // 
      // m_TextRel
      // 
      this.m_TextRel.Location = new System.Drawing.Point(195, 68);
      this.m_TextRel.Name = "m_TextRel";
      this.m_TextRel.Size = new System.Drawing.Size(80, 22);
      this.m_TextRel.TabIndex = 29;
      this.m_TextRel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(291, 71);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(118, 17);
      this.label3.TabIndex = 31;
      this.label3.Text = "% of largest peak";
      // 
      // m_CheckBoxAbs
      // 
      this.m_CheckBoxAbs.AutoSize = true;
      this.m_CheckBoxAbs.Location = new System.Drawing.Point(6, 43);
      this.m_CheckBoxAbs.Name = "m_CheckBoxAbs";
      this.m_CheckBoxAbs.Size = new System.Drawing.Size(163, 21);
      this.m_CheckBoxAbs.TabIndex = 24;
      this.m_CheckBoxAbs.Text = "Absolute peak height";
      // 
      // m_LabelOp2
      // 
      this.m_LabelOp2.AutoSize = true;
      this.m_LabelOp2.Location = new System.Drawing.Point(171, 44);
      this.m_LabelOp2.Name = "m_LabelOp2";
      this.m_LabelOp2.Size = new System.Drawing.Size(24, 17);
      this.m_LabelOp2.TabIndex = 26;
      this.m_LabelOp2.Text = ">=";
      // 
      // m_TextAbs
      // 
      this.m_TextAbs.Location = new System.Drawing.Point(195, 41);
      this.m_TextAbs.Name = "m_TextAbs";
      this.m_TextAbs.Size = new System.Drawing.Size(80, 22);
      this.m_TextAbs.TabIndex = 25;
      this.m_TextAbs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(291, 44);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(50, 17);
      this.label2.TabIndex = 27;
      this.label2.Text = "counts";
      // 
      // m_RadioBtnArea
      // 
      this.m_RadioBtnArea.AutoSize = true;
      this.m_RadioBtnArea.Location = new System.Drawing.Point(203, 16);
      this.m_RadioBtnArea.Name = "m_RadioBtnArea";
      this.m_RadioBtnArea.Size = new System.Drawing.Size(59, 21);
      this.m_RadioBtnArea.TabIndex = 2;
      this.m_RadioBtnArea.TabStop = true;
      this.m_RadioBtnArea.Text = "Area";
      this.m_RadioBtnArea.UseVisualStyleBackColor = true;
      // 
      // m_RadioBtnHeight
      // 
      this.m_RadioBtnHeight.AutoSize = true;
      this.m_RadioBtnHeight.Location = new System.Drawing.Point(117, 16);
      this.m_RadioBtnHeight.Name = "m_RadioBtnHeight";
      this.m_RadioBtnHeight.Size = new System.Drawing.Size(70, 21);
      this.m_RadioBtnHeight.TabIndex = 1;
      this.m_RadioBtnHeight.TabStop = true;
      this.m_RadioBtnHeight.Text = "Height";
      this.m_RadioBtnHeight.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 18);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(105, 17);
      this.label1.TabIndex = 0;
      this.label1.Text = "Filter peaks on:";
      // 
      // m_GroupBoxPeakNumber
      // 
      this.m_GroupBoxPeakNumber.Controls.Add(this.m_CheckBoxLimitMaxPeaks);
      this.m_GroupBoxPeakNumber.Controls.Add(this.m_TextMaxPeaks);
      this.m_GroupBoxPeakNumber.Location = new System.Drawing.Point(3, 104);
      this.m_GroupBoxPeakNumber.Name = "m_GroupBoxPeakNumber";
      this.m_GroupBoxPeakNumber.Size = new System.Drawing.Size(409, 48);
      this.m_GroupBoxPeakNumber.TabIndex = 2;
      this.m_GroupBoxPeakNumber.TabStop = false;
      this.m_GroupBoxPeakNumber.Text = "Maximum number of peaks";
      // 
      // m_CheckBoxLimitMaxPeaks
      // 
      this.m_CheckBoxLimitMaxPeaks.AutoSize = true;
      this.m_CheckBoxLimitMaxPeaks.Location = new System.Drawing.Point(6, 19);
      this.m_CheckBoxLimitMaxPeaks.Name = "m_CheckBoxLimitMaxPeaks";
      this.m_CheckBoxLimitMaxPeaks.Size = new System.Drawing.Size(146, 21);
      this.m_CheckBoxLimitMaxPeaks.TabIndex = 6;
      this.m_CheckBoxLimitMaxPeaks.Text = "Limit to the largest";
      // 
      // m_TextMaxPeaks
      // 
      this.m_TextMaxPeaks.Location = new System.Drawing.Point(174, 17);
      this.m_TextMaxPeaks.Name = "m_TextMaxPeaks";
      this.m_TextMaxPeaks.Size = new System.Drawing.Size(67, 22);
      this.m_TextMaxPeaks.TabIndex = 7;
      this.m_TextMaxPeaks.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // ChromPeakFiltersControl2
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.m_GroupBoxPeakNumber);
      this.Controls.Add(this.groupBox1);
      this.Location = new System.Drawing.Point(4, 4);
      this.Name = "ChromPeakFiltersControl2";
      this.Size = new System.Drawing.Size(416, 157);
      this.Controls.SetChildIndex(this.groupBox1, 0);
      this.Controls.SetChildIndex(this.m_GroupBoxPeakNumber, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.m_GroupBoxPeakNumber.ResumeLayout(false);
      this.m_GroupBoxPeakNumber.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
