/*
 * Edits a send-to-PCDL parameter set through a WinForms user control. The host assigns an original
 * and a current set through ParameterSets, and the control copies the current values into its
 * controls while their handlers are detached. Most user actions then write one value back into the
 * current set. They call CheckForChangesAndSetIcon to mark controls whose value differs from the
 * original set, then ValidateCurrentParameterSet to flag invalid parameters. m_KeyControlList ties
 * each parameter key to its controls and drives both validation and error clearing. Keystrokes in
 * the text boxes raise PartialDataChangeEvent asynchronously, so the host hears of edits before
 * they are validated.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using System.Windows.Forms;
using System.ComponentModel;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// User control for send to PCDL settings.
  /// </summary>
  public partial class SendToPCDLControl : BaseUIParamControl, IParamControl
  {
    /// <summary>
    /// Set being edited; every handler writes into it, and most handlers do nothing while it is
    /// still null before ParameterSets is assigned.
    /// </summary>
    private PSetSendToPCDL m_CurrentParamSet;
    /// <summary>
    /// Reference set that edits are compared against when change icons are chosen; the browse
    /// dialog also starts from its library path.
    /// </summary>
    private PSetSendToPCDL m_OriginalParamSet;
    /// <summary>
    /// Limits the plain keystroke notification to one PartialDataChangeEvent; only the
    /// ParameterSets setter clears it again.
    /// </summary>
    private bool m_EventRaised=false;
    /// <summary>
    /// When false, no change, warning or error icons are drawn, but values are still written and
    /// validated.
    /// </summary>
    private bool m_ShowErrorProviderIcons = true;
    /// <summary>
    /// Key-to-control pairs in a fixed order; radio pairs appear twice under the same key, so both
    /// buttons of a pair receive that key's error.
    /// </summary>
    private List<KeyValuePair<string, Control>> m_KeyControlList = new List<KeyValuePair<string, Control>>();
    /// <summary>
    /// Controls whether the Start and Finish trace lines written by the methods below are emitted,
    /// at the TraceInfo level.
    /// </summary>
    private static TraceSwitch ts = new TraceSwitch("SendToPCDLControl", "SendToPCDLControl debugging");

    /// <summary>
    /// Initializes a new instance of the SendToPCDLControl class.
    /// </summary>
    public SendToPCDLControl()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

        // Controls must exist before tags and handlers can be attached, so this call comes first.
        InitializeComponent();
        AssociateControlsWithParamters();
        EnableEventHandlers();
        m_Timer.Tick += new System.EventHandler(m_Timer_Tick);
        // Holds a single slot, which the ParameterSets setter fills with the matching original and
        // current sets.
        m_PSets = new PSetReferences[1];
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    void IParamControl.ForceValidation()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // Delegates to the shared base validation so the host can demand a check without any user
        // action.
        DoForcedValidation();
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }
    public bool AreParameterSetsEqual()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // Result comes from the base comparison across m_PSets, not from this control's widgets.
        return AreAllParameterSetsEqual();
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    public void Default()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // The UI is refreshed only when the base reports that defaults were applied; otherwise the
        // controls are left as they are.
        if (this.SetParameterSetsToDefault())
        {
          PopulateUIControl(m_CurrentParamSet);
          CheckForChangesAndSetIcon();
          // Stale error icons are cleared before revalidating, so only the errors of the new
          // values remain.
          ResetErrorState();
          ValidateCurrentParameterSet();
        }
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    public string ErrorMessage
    {
      // Holds the message of the most recent invalid parameter met by CheckValidation, and keeps
      // it after the set becomes valid again.
      get { return m_ErrorInfo; }
    }

    public bool IsCurrentSetValid()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // Delegates to the base check across all parameter sets in m_PSets.
        return this.AreCurrentSetsValid();
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    public void Reset()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // Same refresh sequence as Default, run only when the base reset reports success.
        if (this.ResetUIControl())
        {
          PopulateUIControl(m_CurrentParamSet);
          CheckForChangesAndSetIcon();
          ResetErrorState();
          ValidateCurrentParameterSet();
        }
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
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
        // A null array is ignored and leaves the previous sets in place.
        if (value != null)
        {
          PSetSendToPCDL original;
          PSetSendToPCDL current;
          foreach (PSetReferences inPSetRef in value) // this is a bit of overkill...
          {
            // The first entry whose original and current sets are both PSetSendToPCDL is used;
            // entries of other types are skipped, and if none match nothing changes.
            original = inPSetRef.OriginalPSet as PSetSendToPCDL;

            if (original != null)
            {
              current = inPSetRef.CurrentPSet as PSetSendToPCDL;
              if (current != null)
              {
                m_OriginalParamSet = original;
                m_CurrentParamSet = current;
                // Slot 0 is kept in step with the fields so the base methods that read m_PSets see
                // the same sets.
                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                DisplayLables();
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                // Rearms the keystroke notification, so the first keypress after a new set is
                // assigned raises PartialDataChangeEvent again.
                m_EventRaised = false;
                break;
              }
            }
          }
        }
      }
    }
    private void DisplayLables()
    {
      // Replaces the resource-applied captions with the localized strings; the checkbox, its label
      // and text box and label1 keep their designer text.
      m_libSelGrp.Text =  Properties.Resources.SendToPCDLControl_LibrarySelection;
      m_libPathLabel.Text = Properties.Resources.SendToPCDLControl_LibraryPath;
      m_formulaAnnotRadioBtn.Text = Properties.Resources.SendToPCDLControl_AnnotatedPeaks;
      m_allPeaksRadioBtn.Text = Properties.Resources.SendToPCDLControl_AllPeaks;
      m_annotFilterGrp.Text = Properties.Resources.SendToPCDLControl_AnnotFilter;
      m_calcMzRadioBtn.Text = Properties.Resources.SendToPCDLControl_CalcMz;
      m_obsMzRadioBtn.Text = Properties.Resources.SendToPCDLControl_ObsMz;
      m_mzSelectionGrp.Text = Properties.Resources.SendToPCDLControl_MzSelOption;
      m_replaceRadioBtn.Text = Properties.Resources.SendToPCDLControl_Replace;
      m_skipRadioBtn.Text = Properties.Resources.SendToPCDLControl_Skip;
    }
    private void EnableEventHandlers()
    {
      // Click rather than CheckedChanged is used, so programmatic Checked changes in
      // PopulateUIControl do not write back into the parameter set.
      m_formulaAnnotRadioBtn.Click += new System.EventHandler(m_formulaAnnotRadioBtn_Click);
      m_allPeaksRadioBtn.Click += new System.EventHandler(m_allPeaksRadioBtn_Click);
      m_calcMzRadioBtn.Click += new System.EventHandler(m_calcMzRadioBtn_Click);
      m_obsMzRadioBtn.Click += new System.EventHandler(m_obsMzRadioBtn_Click);
      m_libraryText.Validating += new System.ComponentModel.CancelEventHandler(m_libraryText_Validating);
      // Text boxes commit their value only on Validating; KeyPress serves only to notify the host
      // that an edit is in progress.
      m_libraryText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_replaceRadioBtn.Click += new System.EventHandler(m_replaceRadioBtn_Click);
      m_skipRadioBtn.Click += new System.EventHandler(m_skipRadioBtn_Click);
      m_browseBtn.Click += new System.EventHandler(m_browseBtn_Click);
      m_textBoxMinimumBasePeakAbundance.Validating += new CancelEventHandler(m_textBoxMinimumBasePeakAbundance_Validating);
      m_textBoxMinimumBasePeakAbundance.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_checkBoxBasePeakAbundanceFilter.Click += new EventHandler(m_checkBoxBasePeakAbundanceFilter_Clicked);
      // The constructor also attaches this handler before calling this method, so the timer may
      // have more than one subscription.
      m_Timer.Tick += new System.EventHandler(m_Timer_Tick);
    }
    private void DisableEventHandlers()
    {
      // Mirrors EnableEventHandlers line for line, so each handler is attached once per enable and
      // disable pair.
      m_formulaAnnotRadioBtn.Click -= new System.EventHandler(m_formulaAnnotRadioBtn_Click);
      m_allPeaksRadioBtn.Click -= new System.EventHandler(m_allPeaksRadioBtn_Click);
      m_calcMzRadioBtn.Click -= new System.EventHandler(m_calcMzRadioBtn_Click);
      m_obsMzRadioBtn.Click -= new System.EventHandler(m_obsMzRadioBtn_Click);
      m_libraryText.Validating -= new System.ComponentModel.CancelEventHandler(m_libraryText_Validating);
      m_libraryText.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_replaceRadioBtn.Click -= new System.EventHandler(m_replaceRadioBtn_Click);
      m_skipRadioBtn.Click -= new System.EventHandler(m_skipRadioBtn_Click);
      m_browseBtn.Click -= new System.EventHandler(m_browseBtn_Click);
      m_textBoxMinimumBasePeakAbundance.Validating -= new CancelEventHandler(m_textBoxMinimumBasePeakAbundance_Validating);
      m_textBoxMinimumBasePeakAbundance.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_checkBoxBasePeakAbundanceFilter.Click -= new EventHandler(m_checkBoxBasePeakAbundanceFilter_Clicked);
      m_Timer.Tick -= new System.EventHandler(m_Timer_Tick);
    }
    private void AssociateControlsWithParamters()
    {
      // Tags carry the parameter key of each control; both buttons of a radio pair share one key
      // because they edit a single value.
      m_libraryText.Tag = PSetSendToPCDL.KeyCdbFileName;
      m_formulaAnnotRadioBtn.Tag = PSetSendToPCDL.KeyFormulaAnnotationPeaks;
      m_allPeaksRadioBtn.Tag = PSetSendToPCDL.KeyFormulaAnnotationPeaks;
      m_calcMzRadioBtn.Tag = PSetSendToPCDL.KeyUseCalculatedMzIfPresent;
      m_obsMzRadioBtn.Tag = PSetSendToPCDL.KeyUseCalculatedMzIfPresent;
      m_replaceRadioBtn.Tag = PSetSendToPCDL.KeyConflictResolution;
      m_skipRadioBtn.Tag = PSetSendToPCDL.KeyConflictResolution;
      // These two keys are string literals rather than PSetSendToPCDL constants, and they must
      // match the parameter names of the set.
      m_textBoxMinimumBasePeakAbundance.Tag = "MinimumBasePeakAbundance";
      m_checkBoxBasePeakAbundanceFilter.Tag = "UseBasePeakAbundanceFilter";

      // List order sets the order in which CheckValidation visits the controls, so the last
      // invalid key in this order ends up in m_ErrorInfo.
      m_KeyControlList.Add(new KeyValuePair<string, Control>(PSetSendToPCDL.KeyCdbFileName, m_libraryText));
      m_KeyControlList.Add(new KeyValuePair<string, Control>(PSetSendToPCDL.KeyFormulaAnnotationPeaks, m_formulaAnnotRadioBtn));
      m_KeyControlList.Add(new KeyValuePair<string, Control>(PSetSendToPCDL.KeyFormulaAnnotationPeaks, m_allPeaksRadioBtn));
      m_KeyControlList.Add(new KeyValuePair<string, Control>(PSetSendToPCDL.KeyUseCalculatedMzIfPresent, m_calcMzRadioBtn));
      m_KeyControlList.Add(new KeyValuePair<string, Control>(PSetSendToPCDL.KeyUseCalculatedMzIfPresent, m_obsMzRadioBtn));
      m_KeyControlList.Add(new KeyValuePair<string, Control>(PSetSendToPCDL.KeyConflictResolution, m_replaceRadioBtn));
      m_KeyControlList.Add(new KeyValuePair<string, Control>(PSetSendToPCDL.KeyConflictResolution, m_skipRadioBtn));
      m_KeyControlList.Add(new KeyValuePair<string, Control>("MinimumBasePeakAbundance", m_textBoxMinimumBasePeakAbundance));
      m_KeyControlList.Add(new KeyValuePair<string, Control>("UseBasePeakAbundanceFilter", m_checkBoxBasePeakAbundanceFilter));
    }
    private void PopulateUIControl(PSetSendToPCDL paramSet)
    {

      // Handlers are detached while values are copied in, so filling the controls cannot re-enter
      // the write-back and icon logic.
      DisableEventHandlers();

      if (paramSet != null)
      {
        m_libraryText.Text = paramSet.CdbFilename;
        m_formulaAnnotRadioBtn.Checked = paramSet.FormulaAnnotationPeaks;
        // Both buttons of each pair are set explicitly rather than relying on radio grouping,
        // which keeps the pair consistent with the boolean.
        m_allPeaksRadioBtn.Checked = !paramSet.FormulaAnnotationPeaks;
        m_calcMzRadioBtn.Checked = paramSet.UseCalculatedMzIfPresent;
        m_obsMzRadioBtn.Checked = !paramSet.UseCalculatedMzIfPresent;
        // A resolution other than Overwrite or Skip leaves both buttons unchecked.
        m_replaceRadioBtn.Checked = paramSet.ConflictResolution == SendToPCDLConflictResolution.Overwrite ? true : false;
        m_skipRadioBtn.Checked = paramSet.ConflictResolution == SendToPCDLConflictResolution.Skip ? true : false;

        m_checkBoxBasePeakAbundanceFilter.Checked = paramSet.UseBasePeakAbundanceFilter;
        // The threshold box is editable only while the filter is on; its text is still filled so
        // the stored value stays visible.
        this.m_textBoxMinimumBasePeakAbundance.Enabled = paramSet.UseBasePeakAbundanceFilter;
        m_textBoxMinimumBasePeakAbundance.Text = paramSet["MinimumBasePeakAbundance"].ValueString;
      }

      EnableEventHandlers();
    }
    /// <summary>
    /// Raises the partial data change event when a key is pressed in a text box.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
    {
      Control control = sender as Control;
      // A control already showing an error or warning has its icons cleared and the event raised
      // on every such keypress, without setting m_EventRaised.
      if ((m_ErrorProvider.GetError(control) != "") || (m_WarningProvider.GetError(control) != ""))
      {
        ClearIcons(control);
        EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
        return;
      }
      // Otherwise only the first keypress raises the event; for example, typing three characters
      // raises it once until ParameterSets is assigned again.
      if (!m_EventRaised)
      {
        EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
        m_EventRaised = true;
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
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

    private void SetDatabasePath(string dbFilename, CancelEventArgs e)
    {
      // Kept so that a failed assignment can restore both the parameter and the text box.
      string origPath = m_CurrentParamSet.CdbFilename;
      try
      {
        // The setter can throw; IOException and every other exception are handled separately
        // below.
        m_CurrentParamSet.CdbFilename = dbFilename;
        m_libraryText.Text = dbFilename;
        if(m_ShowErrorProviderIcons)
        {
          // A warning is checked only when the path is unchanged; if the helper rejects it,
          // validation is cancelled and change icons are not refreshed.
          if (dbFilename == origPath)
          {
            if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_libraryText))
            {
              e.Cancel = true; // Don't want to move the focus to next control for some reason, so just cancel here. 
              return;
            }
          }
        }
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
      catch (IOException)
      {
        // On an access failure the old path is restored and an access-denied message that includes
        // the rejected name is shown.
        m_CurrentParamSet.CdbFilename = origPath;
        if (m_ShowErrorProviderIcons)
        {
          string errorMsg = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Msg_DbFile_AccessDenied, dbFilename);
          UIControlUtilities.UpdateControlStateOnException(m_libraryText, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, errorMsg, this.m_ToolTip);
          e.Cancel = true; // Don't want to move the focus to next control for some reason, so just cancel here. 
          
        }
        // The text is restored even when icons are hidden, so the box never shows a path the
        // parameter set rejected.
        m_libraryText.Text = origPath;
      }
      catch (Exception ex)
      {
        // Any other failure shows the exception's own message instead of a formatted one, and
        // still restores the old path.
        m_CurrentParamSet.CdbFilename = origPath;
        if (m_ShowErrorProviderIcons)
        {
          string errorMsg = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Msg_InvalidDbFile, dbFilename);
          UIControlUtilities.UpdateControlStateOnException(m_libraryText, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, ex.Message, this.m_ToolTip);
          e.Cancel = true;
          
        }
        m_libraryText.Text = origPath;
      }
    }

    /// <summary>
    /// Event method for library path validation
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_libraryText_Validating(object sender, CancelEventArgs e)
    {
      // The path is committed only when the box loses focus; setting e.Cancel in SetDatabasePath
      // keeps the focus in the box.
      SetDatabasePath(m_libraryText.Text, e);
    }

    private void m_obsMzRadioBtn_Click(object sender, EventArgs e)
    {
      // Each radio handler sets one value, then refreshes change icons and validation in that
      // order, so the validation icons win when both apply.
      if (m_CurrentParamSet != null)
      {
        m_CurrentParamSet.UseCalculatedMzIfPresent = false;
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }

    private void m_calcMzRadioBtn_Click(object sender, EventArgs e)
    {
      if (m_CurrentParamSet != null)
      {
        m_CurrentParamSet.UseCalculatedMzIfPresent = true;
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }

    private void m_allPeaksRadioBtn_Click(object sender, EventArgs e)
    {
      if (m_CurrentParamSet != null)
      {
        m_CurrentParamSet.FormulaAnnotationPeaks = false;
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }

    private void m_formulaAnnotRadioBtn_Click(object sender, EventArgs e)
    {
      if (m_CurrentParamSet != null)
      {
        m_CurrentParamSet.FormulaAnnotationPeaks = true;
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }

    private void m_browseBtn_Click(object sender, EventArgs e)
    {
      // OpenFileDialog is used as the picker; the chosen file passes through the same
      // SetDatabasePath logic as typed text.
      System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
      dialog.Title = Properties.Resources.RecalibrationFileDialog;
      // Start with the original library path.
      string fileNameStr = m_OriginalParamSet.CdbFilename;
      // The dialog opens at the original set's library path, not the path currently being edited.
      dialog.InitialDirectory = fileNameStr;
      dialog.Filter = Properties.Resources.SendToPCDLControl_FileFilter;
      dialog.FilterIndex = 0;
      // RestoreDirectory makes the dialog restore the process's current directory after it closes.
      dialog.RestoreDirectory = true;

      if (dialog.ShowDialog() == DialogResult.OK)
      {
        // A throwaway CancelEventArgs is passed because no focus change is pending, so a cancel
        // here has no effect.
        SetDatabasePath(dialog.FileName, new CancelEventArgs());
      }
    }

    private void m_skipRadioBtn_Click(object sender, EventArgs e)
    {
      if (m_CurrentParamSet != null)
      {
        m_CurrentParamSet.ConflictResolution = SendToPCDLConflictResolution.Skip;
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }

    private void m_replaceRadioBtn_Click(object sender, EventArgs e)
    {
      if (m_CurrentParamSet != null)
      {
        m_CurrentParamSet.ConflictResolution = SendToPCDLConflictResolution.Overwrite;
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }

    /// <summary>
		/// Event handler for base peak abundance filter check box.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_checkBoxBasePeakAbundanceFilter_Clicked(object sender, EventArgs e)
		{
			// The filter flag and the text box's enabled state follow the checkbox together, so
			// the threshold is editable only while the filter is on.
			if (m_CurrentParamSet == null)
				return;
      m_CurrentParamSet.UseBasePeakAbundanceFilter = m_checkBoxBasePeakAbundanceFilter.Checked;

			m_textBoxMinimumBasePeakAbundance.Enabled = m_checkBoxBasePeakAbundanceFilter.Checked;

			CheckForChangesAndSetIcon();
			ValidateCurrentParameterSet();
		}

    /// <summary>
    /// Event handler for Minimum BasePeakAbundance box
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void m_textBoxMinimumBasePeakAbundance_Validating(object sender, CancelEventArgs e)
    {
      if (m_CurrentParamSet == null)
        return;

      // When the helper rejects the text it handles the icons itself, so change marking and
      // validation are skipped here.
      if (!UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, this.m_ToolTip))
      {
        return;
      }

      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();
    }

    private void CheckValidation(string key, Control control)
    {
      // Only failing parameters are touched; a valid key leaves any existing icon on its control
      // alone.
      if (!m_CurrentParamSet[key].IsValid)
      {
        // m_ErrorInfo is updated even when icons are hidden, so ErrorMessage still reports the
        // failure.
        m_ErrorInfo = m_CurrentParamSet[key].ValidationMessage;
        // Change and warning icons are cleared first, so the error icon is the only one left on
        // the control.
        ClearIcons(control);
        if (m_ShowErrorProviderIcons)
        {
          m_ErrorProvider.SetError(control, m_ErrorInfo);
          UIControlUtilities.SetToolTip(this.m_ToolTip, control, m_ErrorInfo);
        }
      }
    }

    private void ValidateCurrentParameterSet()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // A valid set clears every error icon at once; an invalid one is checked key by key so
        // that each failing control is marked.
        if (m_CurrentParamSet.Validate())
        {
          ResetErrorState();
        }
        else
        {
          foreach (KeyValuePair<string, Control> pair in m_KeyControlList)
          {
            CheckValidation(pair.Key, pair.Value);
          }
        }
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }
    private void ResetErrorState()
    {
      foreach (KeyValuePair<string, Control> pair in m_KeyControlList)
      {
        // Only error text is cleared; change and warning icons set elsewhere stay in place.
        m_ErrorProvider.SetError(pair.Value, string.Empty);
      }
    }
    /// <summary>
    /// Method to check for changed params and set icon accordingly
    /// </summary>
    private void CheckForChangesAndSetIcon()
    {
      try
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // With icons hidden no comparison is made at all, so nothing else in this method runs.
        if (m_ShowErrorProviderIcons)
        {
          // DataBaseName
          ClearIcons(m_libraryText);
          string defaultValueAsstring;
          // The original path is passed as the text describing the previous value.
          defaultValueAsstring = (m_OriginalParamSet[PSetSendToPCDL.KeyCdbFileName] as StringParameter).ValueString;
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_libraryText, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValueAsstring, this.m_ToolTip);

          // Clear Icons
          ClearIcons(m_formulaAnnotRadioBtn);
          ClearIcons(m_allPeaksRadioBtn);

          // In each radio pair only the button currently checked and opposite to the original gets
          // a change icon, with the original choice's caption as its text; for example, original
          // annotated peaks and current all peaks marks the all-peaks button.
          if (m_OriginalParamSet.FormulaAnnotationPeaks == true)
          {
            defaultValueAsstring = Properties.Resources.SendToPCDLControl_AnnotatedPeaks;
            if (m_allPeaksRadioBtn.Checked)
              UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_allPeaksRadioBtn, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValueAsstring, this.m_ToolTip);
          }
          else
          {
            defaultValueAsstring = Properties.Resources.SendToPCDLControl_AllPeaks;
            if (m_formulaAnnotRadioBtn.Checked)
              UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_formulaAnnotRadioBtn, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValueAsstring, this.m_ToolTip);
          }

          // Clear Icons
          ClearIcons(m_calcMzRadioBtn);
          ClearIcons(m_obsMzRadioBtn);

          // Originally calculated mz used..
          if (m_OriginalParamSet.UseCalculatedMzIfPresent == true)
          {
            defaultValueAsstring = Properties.Resources.SendToPCDLControl_CalcMz;
            if (m_obsMzRadioBtn.Checked)
              UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_obsMzRadioBtn, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValueAsstring, this.m_ToolTip);
          }
          else
          {
            defaultValueAsstring = Properties.Resources.SendToPCDLControl_ObsMz;
            if (m_calcMzRadioBtn.Checked)
              UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_calcMzRadioBtn, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValueAsstring, this.m_ToolTip);
          }

          // Clear Icons
          ClearIcons(m_replaceRadioBtn);
          // check for replace change
          if ((m_replaceRadioBtn.Checked) && (m_OriginalParamSet.ConflictResolution == SendToPCDLConflictResolution.Skip))
          {
            defaultValueAsstring = Properties.Resources.SendToPCDLControl_Skip;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_replaceRadioBtn, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValueAsstring, this.m_ToolTip);
          }

          // Clear Icons
          ClearIcons(m_skipRadioBtn);
          // check for skip change
          if ((m_skipRadioBtn.Checked) && (m_OriginalParamSet.ConflictResolution == SendToPCDLConflictResolution.Overwrite))
          {
            defaultValueAsstring = Properties.Resources.SendToPCDLControl_Replace;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_skipRadioBtn, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValueAsstring, this.m_ToolTip);
          }

          // Clear Icons
          ClearIcons(this.m_textBoxMinimumBasePeakAbundance);
          // The original threshold is formatted with the UI culture so it matches how the text box
          // shows numbers.
          string defaultValueAsString = m_OriginalParamSet.MinimumBasePeakAbundance.ToString(CultureInfo.CurrentUICulture);
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, this.m_textBoxMinimumBasePeakAbundance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValueAsString, this.m_ToolTip);

          // CheckBox for base peak abundance filter
          ClearIcons(this.m_checkBoxBasePeakAbundanceFilter);
          // The checkbox is marked only when its state differs from the original, with a Checked
          // or Unchecked caption describing the previous state.
          if (m_checkBoxBasePeakAbundanceFilter.Checked != m_OriginalParamSet.UseBasePeakAbundanceFilter)
          {
            defaultValueAsString = m_OriginalParamSet.UseBasePeakAbundanceFilter ? Properties.Resources.Checked : Properties.Resources.Unchecked;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, this.m_checkBoxBasePeakAbundanceFilter, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValueAsString, this.m_ToolTip);
          }
        }
      }
      finally
      {
        System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }
    void m_Timer_Tick(object sender, EventArgs e)
    {
      // Delegates to the shared timer helper used for the warning display.
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }
    private void ClearIcons(Control control)
    {
      // Passes all three icon providers and the tooltip to the shared helper, so one call resets
      // every indicator on the control.
      UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, this.m_ToolTip);
    }
  }
}
