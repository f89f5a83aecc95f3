#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

#endregion

namespace Agilent.MassSpectrometry.DataAnalysis
  {
  #region LibrarySearchResultUIControl class

  /// <summary>
  /// The panel edits one library search parameter set: minimum match score, maximum hit count,
  /// minimum m/z, ratio uncertainty and the multiple library search type. It marks errors, warnings
  /// and changes on each control.
  /// </summary>
  public class LibrarySearchResultUIControl : BaseUIParamControl, IParamControl
    {
    /// <summary>
    /// The control is built first, then the keys are bound, then the handlers are attached, so no
    /// handler runs against a control without a key.
    /// </summary>
    public LibrarySearchResultUIControl()
      {
        InitializeComponent();
        AssociateControlsWithParamters();
        EnableEventHandlers();
        m_lblHits.Text = Properties.Resource.Hits;
        m_grpBoxSearchResults.Text = Properties.Resource.SearchResults;

        // Holds exactly one entry, which the ParameterSets setter fills with the library search
        // original and current sets.
        m_PSets = new PSetReferences[1];
        // Timer ticks are handed to UIControlUtilities.HandleTimerEvent; the designer code starts
        // this timer enabled.
        m_Timer.Tick += OnTimerTick;

      }

    #region Private Methods

    /// <summary>
    /// Mapping of parameter sets with UI controls
    /// </summary>
    void AssociateControlsWithParamters()
      {
        // Each control's Tag carries its parameter key, so the shared handlers can find which
        // parameter the sender edits. The Tags must be set before EnableEventHandlers lets
        // Validating run.
        m_txtMinMatchScore.Tag = PSetLibrarySearch.KeyMinMatchScore;
        m_txtMaxHitCount.Tag = PSetLibrarySearch.KeyMaxHitCount;
        m_txtMinMZ.Tag = PSetLibrarySearch.KeyMinMZ;
        m_txtBoxRatioPercentUncertainty.Tag = PSetLibrarySearch.KeyRatioPercentUncertainty;
        m_cmbBoxLibSearchType.Tag = PSetLibrarySearch.KeyMultipleLibSearchType;

        // KeyUseMaxHitCount is listed here but no control is bound to it.
        m_ListOfKeys.Add(PSetLibrarySearch.KeyMinMatchScore);
        m_ListOfKeys.Add(PSetLibrarySearch.KeyMaxHitCount);
        m_ListOfKeys.Add(PSetLibrarySearch.KeyUseMaxHitCount);
        m_ListOfKeys.Add(PSetLibrarySearch.KeyMinMZ);
        m_ListOfKeys.Add(PSetLibrarySearch.KeyRatioPercentUncertainty);
        m_ListOfKeys.Add(PSetLibrarySearch.KeyMultipleLibSearchType);

        m_ListOfControls.Add(m_txtMinMatchScore);
        m_ListOfControls.Add(m_txtMaxHitCount);
        m_ListOfControls.Add(m_txtMinMZ);
        m_ListOfControls.Add(m_txtBoxRatioPercentUncertainty);
        m_ListOfControls.Add(m_cmbBoxLibSearchType);
      }

    /// <summary>
    /// Adds the event handler for all controls
    /// </summary>
    private void EnableEventHandlers()
      {
        m_txtMinMZ.KeyPress += ThrowPartialDataChangeEvent;
        m_txtMinMZ.Validating += TextBox_Validating;

        m_txtMinMatchScore.KeyPress += ThrowPartialDataChangeEvent;
        m_txtMinMatchScore.Validating += TextBox_Validating;

        m_txtMaxHitCount.KeyPress += ThrowPartialDataChangeEvent;
        m_txtMaxHitCount.Validating += TextBox_Validating;

        m_grpBoxSearchResults.MouseDown += OnMouseDownOnGroupBox;

        m_txtBoxRatioPercentUncertainty.KeyPress += ThrowPartialDataChangeEvent;
        m_txtBoxRatioPercentUncertainty.Validating += TextBox_Validating;

        m_cmbBoxLibSearchType.SelectedIndexChanged += m_cmbBoxLibSearchType_SelectedIndexChanged;
      }

    /// <summary>
    /// Remove the event handlers from the UI controls
    /// </summary>
    private void DisableEventHandlers()
      {
        m_txtMinMZ.KeyPress -= ThrowPartialDataChangeEvent;
        m_txtMinMZ.Validating -= TextBox_Validating;

        m_txtMinMatchScore.KeyPress -= ThrowPartialDataChangeEvent;
        m_txtMinMatchScore.Validating -= TextBox_Validating;

        m_txtMaxHitCount.KeyPress -= ThrowPartialDataChangeEvent;
        m_txtMaxHitCount.Validating -= TextBox_Validating;

        m_grpBoxSearchResults.MouseDown -= OnMouseDownOnGroupBox;

        m_txtBoxRatioPercentUncertainty.KeyPress -= ThrowPartialDataChangeEvent;
        m_txtBoxRatioPercentUncertainty.Validating -= TextBox_Validating;

        m_cmbBoxLibSearchType.SelectedIndexChanged -= m_cmbBoxLibSearchType_SelectedIndexChanged;
      }

    /// <summary>
    /// Combo box selected index change event
    /// </summary>
    /// <param name="sender">Sender control</param>
    /// <param name="e">Event object</param>
    void m_cmbBoxLibSearchType_SelectedIndexChanged(object sender, System.EventArgs e)
      {
        // The index order must match the order in which FillMultipleLibrarySearchType adds the
        // items. Any other index, such as -1 when nothing is selected, leaves the search type
        // unchanged but still refreshes the change and validation icons.
        int index = m_cmbBoxLibSearchType.SelectedIndex;
        switch (index)
          {
          case 0:
            {
              m_CurrentParamSet.MultipleLibSearchType = MultipleLibrarySearchType.AbundanceWeightedMinimumOfAll;
              break;
            }
          case 1:
            {
              m_CurrentParamSet.MultipleLibSearchType = MultipleLibrarySearchType.AbundanceWeightedMeanOfAll;
              break;
            }
          default:
            {
              break;
            }
          }
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }

    /// <summary>
    /// Sets the values in UI controls to the values in parameter set passed
    /// </summary>
    /// <param name="paramSet">Parameter set</param>
    private void PopulateUIControl(PSetLibrarySearch paramSet)
      {
        // A null set is ignored and the controls keep their text.
        if (paramSet != null)
          {
            m_txtMinMatchScore.Text = paramSet[PSetLibrarySearch.KeyMinMatchScore].ValueString;
            m_txtMaxHitCount.Text = paramSet[PSetLibrarySearch.KeyMaxHitCount].ValueString;
            m_txtMinMZ.Text = paramSet[PSetLibrarySearch.KeyMinMZ].ValueString;

            m_txtBoxRatioPercentUncertainty.Text = paramSet[PSetLibrarySearch.KeyRatioPercentUncertainty].ValueString;

            // The list is refilled before selecting, so the item strings here match what
            // GetEnumString returns for the stored value. The selection compares those strings, so
            // both calls must pass the same second argument. Setting SelectedItem raises
            // SelectedIndexChanged, which writes the same type back and revalidates.
            FillMultipleLibrarySearchType();

            m_cmbBoxLibSearchType.SelectedItem = BaseUtilities.GetEnumString(paramSet.MultipleLibSearchType, true);
          }
      }

    /// <summary>
    /// Multiple library search type is an enum. We need to fill its values to combo box
    /// </summary>
    void FillMultipleLibrarySearchType()
      {
        // Clearing first stops the two entries from being added again each time the control is
        // repopulated.
        m_cmbBoxLibSearchType.Items.Clear();
        m_cmbBoxLibSearchType.Items.Add(BaseUtilities.GetEnumString(MultipleLibrarySearchType.AbundanceWeightedMinimumOfAll, true));
        m_cmbBoxLibSearchType.Items.Add(BaseUtilities.GetEnumString(MultipleLibrarySearchType.AbundanceWeightedMeanOfAll, true));
      }

    /// <summary>
    /// Show the display names of parameters
    /// </summary>
    private void DisplayLabels()
      {
        // Requires m_CurrentParamSet to be assigned; it is called only from the ParameterSets
        // setter after assignment.
        m_lblMaxHits.Text = m_CurrentParamSet[PSetLibrarySearch.KeyMaxHitCount].DisplayName;
        m_lblMinMatchScore.Text = m_CurrentParamSet[PSetLibrarySearch.KeyMinMatchScore].DisplayName;
        m_lblMinMZ.Text = m_CurrentParamSet[PSetLibrarySearch.KeyMinMZ].DisplayName;
        m_lblRatioPercentUncertainty.Text = m_CurrentParamSet[PSetLibrarySearch.KeyRatioPercentUncertainty].DisplayName;
        m_lblLibSearchType.Text = m_CurrentParamSet[PSetLibrarySearch.KeyMultipleLibSearchType].DisplayName;
      }



    /// <summary>
    /// Validates the current parameter set and sets the error and warning message for uicontrols
    /// </summary>
    private void ValidateCurrentParameterSet()
      {
        // A valid set lets the key and control lists drive the providers. An invalid set is
        // processed control by control, and each call may append to m_ErrorInfo through the ref
        // argument.
        if (m_CurrentParamSet.Validate())
          {
            UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            return;
          }
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtMinMatchScore, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtMaxHitCount, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtMinMZ, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtBoxRatioPercentUncertainty, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_cmbBoxLibSearchType, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
      }



    /// <summary>
    /// Restores the UI control state to the state that existed before the contol was loaded.
    /// In other words the error provider will have no errors
    /// </summary>
    private void ResetErrorState()
      {
        // Only the controls in m_ListOfControls are cleared, and only on the error provider.
        UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
      }

    /// <summary>
    /// Throws the partial event handler when a key is pressed in the UI control
    /// </summary>
    /// <param name="sender">Sender control</param>
    /// <param name="e">Event object</param>
    private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
      {
        //If an error icon is visible, clear the error and tool tip information
        //so that the correct drop down will be displayed.
        Control senderControl = sender as Control;
        // When an error or warning icon is shown, the event fires on every key press and the flag
        // is not set. Clearing the icons first lets the correct drop down appear while the user
        // corrects the value.
        if (m_ErrorProvider.GetError(senderControl) != string.Empty || m_WarningProvider.GetError(senderControl) != string.Empty)
          {
            ClearIcons(senderControl);
            EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            return;
          }

        //Fire the event only if no event is raised. i.e. prevent multiple event from firing.
        if (!m_EventRaised)
          {
            EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            m_EventRaised = true;
          }
      }

    /// <summary>
    /// Validating event of textboxes
    /// </summary>
    /// <param name="sender">Sender control</param>
    /// <param name="e">Event object</param>
    private void TextBox_Validating(object sender, CancelEventArgs e)
      {
        // The icons are refreshed and the whole set revalidated only when the typed text was
        // assigned to the parameter. Cross-field rules can mark controls other than the sender.
        bool assigned = UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip);
        if (assigned)
          {
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
          }
      }

    /// <summary>
    /// Timer tick event
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="e">Event object</param>
    private void OnTimerTick(object sender, EventArgs e)
      {
        UIControlUtilities.HandleTimerEvent(m_Timer);
      }

    /// <summary>
    /// Clears UI control error icons
    /// </summary>
    private void ClearIcons(Control control)
      {
        UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
      }

    /// <summary>
    /// OnMouseDown event of group box handler
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="e">Event object</param>
    private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
      {
        //Raise OnMouseDown event so that it propagates further to UI control containing it
        base.OnMouseDown(e);
      }

    #endregion


    #region IParamControl Members

    /// <summary>
    /// Compares the equality of original set with the current set
    /// </summary>
    /// <returns>Returns the value after comparison</returns>
    bool IParamControl.AreParameterSetsEqual()
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // The comparison covers every set held by the base class, not just this control's fields.
        return base.AreAllParameterSetsEqual();
      }

    /// <summary>
    /// Sets only the values of current set of parameter set to default values
    /// </summary>
    public void Default()
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        if (base.SetParameterSetsToDefault())
          {
            // The order is: show the values, mark changes against the original, clear old errors,
            // then compute errors for the new values. If the reset came after validation, the
            // fresh errors would be wiped.
            PopulateUIControl(m_CurrentParamSet);
            CheckForChangesAndSetIcon();
            ResetErrorState();
            ValidateCurrentParameterSet();
          }
      }

    /// <summary>
    /// Returns the error message
    /// </summary>
    string IParamControl.ErrorMessage
      {
      get { return m_ErrorInfo; }
      }

    /// <summary>
    /// Validates the current parameter sets
    /// </summary>
    void IParamControl.ForceValidation()
      {
        DoForcedValidation();
      }

    /// <summary>
    /// Checks whether the current set is valid
    /// </summary>
    /// <returns>Retuns the value after checking</returns>
    bool IParamControl.IsCurrentSetValid()
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        return base.AreCurrentSetsValid();
      }

    /// <summary>
    /// Gets or sets ParamControl's CurrentParamSet as IParameterSet
    /// </summary>
    IParameterSet IParamControl.CurrentParameterSet
      {
      // This control exposes its sets only through ParameterSets; both explicit accessors always
      // throw.
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
      }

    /// <summary>
    /// Gets or sets ParamControl's OriginalParamSet as IParameterSet
    /// </summary>
    IParameterSet IParamControl.OriginalParameterSet
      {
      // Use ParameterSets instead; both explicit accessors always throw.
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
      }

    /// <summary>
    /// Sets either or all original or current param sets
    /// </summary>
    public PSetReferences[] ParameterSets
      {
      get { return m_PSets; }
      set
        {
          // A null array or one with no matching entry leaves the current state unchanged.
          if (value != null)
            {
              PSetLibrarySearch originalParamSet = null;
              PSetLibrarySearch currentParamSet = null;
              // The first entry whose original and current sets are both PSetLibrarySearch is
              // used; later entries are ignored.
              foreach (PSetReferences pSet in value)
                {
                  originalParamSet = pSet.OriginalPSet as PSetLibrarySearch;
                  if (originalParamSet != null)
                    {
                      currentParamSet = pSet.CurrentPSet as PSetLibrarySearch;
                      if (currentParamSet != null)
                        {
                          m_OriginalParamSet = originalParamSet;
                          m_CurrentParamSet = currentParamSet;
                          m_PSets[0].OriginalPSet = m_OriginalParamSet;
                          m_PSets[0].CurrentPSet = m_CurrentParamSet;
                          // Labels come from the parameter display names, so they must be set
                          // after m_CurrentParamSet is assigned.
                          DisplayLabels();
                          PopulateUIControl(m_CurrentParamSet);
                          CheckForChangesAndSetIcon();
                          ValidateCurrentParameterSet();
                          // Cleared last, so the next key press after loading a new set raises
                          // PartialDataChangeEvent again.
                          m_EventRaised = false;
                          break;
                        }
                    }
                }
            }
        }
      }

    /// <summary>
    /// Event raised when partial data changes
    /// </summary>
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

    /// <summary>
    /// Restores the UI control state to the state that existed before the contol was loaded.
    /// In other words the error provider will have no errors
    /// </summary>
    public void Reset()
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        if (base.ResetUIControl())
          {
            // This uses the same sequence as Default: populate, mark changes, clear errors,
            // revalidate. The UI is refreshed only when the base class reports that it reset the
            // sets.
            PopulateUIControl(m_CurrentParamSet);
            CheckForChangesAndSetIcon();
            ResetErrorState();
            ValidateCurrentParameterSet();
          }
      }

    /// <summary>
    /// Gets or sets ShowErrorProviderIcons option
    /// </summary>
    public bool ShowErrorProviderIcons
      {
      get { return m_ShowErrorProviderIcons; }
      set { m_ShowErrorProviderIcons = value; }
      }

    #endregion

    #region Members

    /// <summary>
    /// Original parameter set
    /// </summary>
    PSetLibrarySearch m_OriginalParamSet;

    /// <summary>
    /// Current parameter set
    /// </summary>
    PSetLibrarySearch m_CurrentParamSet;

    /// <summary>
    /// Flag is used to sent event only once
    /// </summary>
    bool m_EventRaised = false;


    /// <summary>
    /// Show error provider icons option
    /// </summary>
    bool m_ShowErrorProviderIcons = true;

    /// <summary>
    /// Collection of all keys used in the form
    /// </summary>
    List<string> m_ListOfKeys = new List<string>();

    /// <summary>
    /// Collection of all controls used in the form
    /// </summary>
    List<Control> m_ListOfControls = new List<Control>();
    #endregion

    #region Tracing

    /// <summary>
    /// LibrarySearchResultUI trace switch
    /// </summary>
    static TraceSwitch ts = new TraceSwitch("LibrarySearchResultUI", "LibrarySearchResultUI debugging");

    #endregion
    #region Component Designer generated code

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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
      {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibrarySearchResultUIControl));
        this.m_grpBoxSearchResults = new System.Windows.Forms.GroupBox();
        this.m_cmbBoxLibSearchType = new System.Windows.Forms.ComboBox();
        this.m_lblLibSearchType = new System.Windows.Forms.Label();
        this.m_txtBoxRatioPercentUncertainty = new System.Windows.Forms.TextBox();
        this.m_lblRatioPercentUncertainty = new System.Windows.Forms.Label();
        this.m_txtMinMZ = new System.Windows.Forms.TextBox();
        this.m_lblMinMZ = new System.Windows.Forms.Label();
        this.m_lblMaxHits = new System.Windows.Forms.Label();
        this.m_lblHits = new System.Windows.Forms.Label();
        this.m_txtMinMatchScore = new System.Windows.Forms.TextBox();
        this.m_lblMinMatchScore = new System.Windows.Forms.Label();
        this.m_txtMaxHitCount = new System.Windows.Forms.TextBox();
        ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
        this.m_grpBoxSearchResults.SuspendLayout();
        this.SuspendLayout();
        // 
        // m_Timer
        // 
        this.m_Timer.Enabled = true;
        // 
        // m_grpBoxSearchResults
        // 
        this.m_grpBoxSearchResults.Controls.Add(this.m_cmbBoxLibSearchType);
        this.m_grpBoxSearchResults.Controls.Add(this.m_lblLibSearchType);
        this.m_grpBoxSearchResults.Controls.Add(this.m_txtBoxRatioPercentUncertainty);
        this.m_grpBoxSearchResults.Controls.Add(this.m_lblRatioPercentUncertainty);
        this.m_grpBoxSearchResults.Controls.Add(this.m_txtMinMZ);
        this.m_grpBoxSearchResults.Controls.Add(this.m_lblMinMZ);
        this.m_grpBoxSearchResults.Controls.Add(this.m_lblMaxHits);
        this.m_grpBoxSearchResults.Controls.Add(this.m_lblHits);
        this.m_grpBoxSearchResults.Controls.Add(this.m_txtMinMatchScore);
        this.m_grpBoxSearchResults.Controls.Add(this.m_lblMinMatchScore);
        this.m_grpBoxSearchResults.Controls.Add(this.m_txtMaxHitCount);
        resources.ApplyResources(this.m_grpBoxSearchResults, "m_grpBoxSearchResults");
        this.m_grpBoxSearchResults.Name = "m_grpBoxSearchResults";
        this.m_grpBoxSearchResults.TabStop = false;
        // 
        // m_cmbBoxLibSearchType
        // 
        this.m_cmbBoxLibSearchType.FormattingEnabled = true;
        resources.ApplyResources(this.m_cmbBoxLibSearchType, "m_cmbBoxLibSearchType");
        this.m_cmbBoxLibSearchType.Name = "m_cmbBoxLibSearchType";
        // 
        // m_lblLibSearchType
        // 
        resources.ApplyResources(this.m_lblLibSearchType, "m_lblLibSearchType");
        this.m_lblLibSearchType.Name = "m_lblLibSearchType";
        // 
        // m_txtBoxRatioPercentUncertainty
        // 
        resources.ApplyResources(this.m_txtBoxRatioPercentUncertainty, "m_txtBoxRatioPercentUncertainty");
        this.m_txtBoxRatioPercentUncertainty.Name = "m_txtBoxRatioPercentUncertainty";
        // 
        // m_lblRatioPercentUncertainty
        // 
        resources.ApplyResources(this.m_lblRatioPercentUncertainty, "m_lblRatioPercentUncertainty");
        this.m_lblRatioPercentUncertainty.Name = "m_lblRatioPercentUncertainty";
        // 
        // m_txtMinMZ
        // 
        resources.ApplyResources(this.m_txtMinMZ, "m_txtMinMZ");
        this.m_txtMinMZ.Name = "m_txtMinMZ";
        // 
        // m_lblMinMZ
        // 
        resources.ApplyResources(this.m_lblMinMZ, "m_lblMinMZ");
        this.m_lblMinMZ.Name = "m_lblMinMZ";
        // 
        // m_lblMaxHits
        // 
        resources.ApplyResources(this.m_lblMaxHits, "m_lblMaxHits");
        this.m_lblMaxHits.Name = "m_lblMaxHits";
        // 
        // m_lblHits
        // 
        resources.ApplyResources(this.m_lblHits, "m_lblHits");
        this.m_lblHits.Name = "m_lblHits";
        // 
        // m_txtMinMatchScore
        // 
        resources.ApplyResources(this.m_txtMinMatchScore, "m_txtMinMatchScore");
        this.m_txtMinMatchScore.Name = "m_txtMinMatchScore";
        // 
        // m_lblMinMatchScore
        // 
        resources.ApplyResources(this.m_lblMinMatchScore, "m_lblMinMatchScore");
        this.m_lblMinMatchScore.Name = "m_lblMinMatchScore";
        // 
        // m_txtMaxHitCount
        // 
        resources.ApplyResources(this.m_txtMaxHitCount, "m_txtMaxHitCount");
        this.m_txtMaxHitCount.Name = "m_txtMaxHitCount";
        // 
        // LibrarySearchResultUIControl
        // 
        this.Controls.Add(this.m_grpBoxSearchResults);
        this.Name = "LibrarySearchResultUIControl";
        resources.ApplyResources(this, "$this");
        this.Controls.SetChildIndex(this.m_grpBoxSearchResults, 0);
        ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
        this.m_grpBoxSearchResults.ResumeLayout(false);
        this.m_grpBoxSearchResults.PerformLayout();
        this.ResumeLayout(false);

      }
    private System.ComponentModel.IContainer components;
    private GroupBox m_grpBoxSearchResults;
    private TextBox m_txtMinMatchScore;
    private Label m_lblMinMatchScore;
    private TextBox m_txtMaxHitCount;
    private Label m_lblHits;
    private Label m_lblMaxHits;
    private Label m_lblLibSearchType;
    private TextBox m_txtBoxRatioPercentUncertainty;
    private Label m_lblRatioPercentUncertainty;
    private TextBox m_txtMinMZ;
    private Label m_lblMinMZ;
    private ComboBox m_cmbBoxLibSearchType;
    #endregion

        /// <summary>
        /// Marks each control whose parameter differs from the original set with the change icon,
        /// showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            if (m_ShowErrorProviderIcons)
            {
                ParamChangeIcons.SetChangeIcons(this, m_CurrentParamSet, m_OriginalParamSet, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }
        }
    }
#endregion
  }
