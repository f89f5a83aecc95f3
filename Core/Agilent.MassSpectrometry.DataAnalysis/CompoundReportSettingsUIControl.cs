/*
 * Lets a user edit a compound report settings parameter set through checkboxes, two sort combo
 * boxes and two zoom-padding text boxes, keeping an original set as a baseline and writing edits
 * into a current set. The ParameterSets setter binds both sets, captions the controls, fills them
 * through PopulateUIControl, then marks changed values and shows validation results. Default and
 * Reset repeat that refresh after SetParameterSetsToDefault or ResetUIControl returns true. Each
 * user action goes through one shared handler per control kind, which reads the parameter key from
 * the control's Tag, updates the current set, enables or disables dependent controls, and then
 * reruns CheckForChangesAndSetIcon and ValidateCurrentParameterSet. Typing in a padding box raises
 * PartialDataChangeEvent right away, while the typed value is only committed when the box
 * validates.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  public partial class CompoundReportSettingsUIControl : BaseUIParamControl, IParamControl
  {
    /// <summary>
    /// Controls the trace lines written on entry to the IParamControl members. It is static, so
    /// every instance of this control shares it.
    /// </summary>
    private static TraceSwitch ts = new TraceSwitch("CompoundReportSettingsUIControl", "CompoundReportSettingsUIControl debugging");
    /// <summary>
    /// Baseline that the current values are compared against. It supplies the checkbox captions in
    /// SetDisplayLabels and the original values passed to each change-icon check. It stays null
    /// until ParameterSets is assigned a matching reference.
    /// </summary>
    private PSetCompoundReportSettings m_OriginalParamSet;
    /// <summary>
    /// Set that the controls edit: every click, combo selection and validated text box writes into
    /// it, and validation runs on it. It stays null until ParameterSets finds a matching reference,
    /// and PopulateUIControl does nothing while it is null.
    /// </summary>
    private PSetCompoundReportSettings m_CurrentParamSet;
    /// <summary>
    /// Stored and returned by IParamControl.ShowErrorProviderIcons; defaults to true.
    /// </summary>
    private bool m_ShowErrorProviderIcons = true;
    /// <summary>
    /// Latch for ThrowPartialDataChangeEvent. Once a key press in an icon-free zoom box has raised
    /// PartialDataChangeEvent, further such key presses raise nothing until the ParameterSets
    /// setter clears it.
    /// </summary>
    private bool m_EventRaised = false;
    /// <summary>
    /// Parameter keys passed, together with m_ListOfControls, to
    /// UIControlUtilities.SetErrorAndWarningProviderForControls when the current set validates.
    /// Filled once by AssociateControlsWithParameters.
    /// </summary>
    System.Collections.Generic.List<string> m_ListOfKeys = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Controls passed together with m_ListOfKeys to that same call. Both lists hold 18 entries.
    /// </summary>
    System.Collections.Generic.List<Control> m_ListOfControls = new System.Collections.Generic.List<Control>();

  

    #region Constructor
    /// <summary>
    /// Default constructor. 
    /// </summary>
    public CompoundReportSettingsUIControl()
    {
      // Creates the child controls. Every step after it dereferences them, so it must run first.
      InitializeComponent();
      // Tags each editable control with its parameter key, so the shared click and selection
      // handlers can tell which setting changed.
      AssociateControlsWithParameters();
      // Subscribes the handlers once. PopulateUIControl later removes and re-adds them, so the
      // count stays at one per event only while every Disable is paired with an Enable.
      EnableEventHandlers();
      // Single slot that the ParameterSets setter fills with the chosen original/current pair by
      // writing into m_PSets[0].
      m_PSets = new PSetReferences[1];
    }
    #endregion

    #region IParamControl members

    /// <summary>
    /// Forwards to DoForcedValidation; this control adds nothing of its own.
    /// </summary>
    void IParamControl.ForceValidation()
    {
      DoForcedValidation();
    }

    /// <summary>
    /// The getter returns the one-slot array. The setter binds this control to the first reference
    /// whose original and current sets are both PSetCompoundReportSettings.
    /// </summary>
    PSetReferences[] IParamControl.ParameterSets
    {
      get
      {
        return m_PSets;
      }
      set
      {
        // A null array, or one with no matching reference, leaves the previous binding and UI
        // untouched.
        if (value != null)
        {
          // First ensure that the parameter objects are of the correct type.
          PSetCompoundReportSettings origParamSetPSetCompoundReportSettings = null;
          PSetCompoundReportSettings curParamSetPSetCompoundReportSettings = null;

          // Scans in order. A reference whose original matches but whose current is of another
          // type is skipped, and the scan moves on.
          foreach (PSetReferences pRef in value)
          {
            origParamSetPSetCompoundReportSettings = pRef.OriginalPSet as PSetCompoundReportSettings;

            if (origParamSetPSetCompoundReportSettings != null)
            {
              curParamSetPSetCompoundReportSettings = pRef.CurrentPSet as PSetCompoundReportSettings;

              if (curParamSetPSetCompoundReportSettings != null)
              {
                // The sets are reference types held by reference, so later edits in the UI go
                // straight into the caller's current set object.
                m_OriginalParamSet = origParamSetPSetCompoundReportSettings;
                m_CurrentParamSet = curParamSetPSetCompoundReportSettings;
                // Mirrors the pair into the slot that the getter returns.
                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                // The steps after this must keep their order. Captions read the original set,
                // PopulateUIControl sets the Enabled state of dependent controls, and
                // CheckForChangesAndSetIcon skips disabled controls, so it has to run after
                // population.
                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                // Pull display test from UI and set the display text.
                SetDisplayLabels();
                // Populate the UI.
                PopulateUIControl();
                // Check for changes and set the icons.
                CheckForChangesAndSetIcon();
                // Validate the current parameter.
                ValidateCurrentParameterSet();
                // Cleared so the first key press in a zoom box after a rebind raises
                // PartialDataChangeEvent again.
                m_EventRaised = false;
                // Only the first matching reference is used; any later ones are ignored.
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// The result comes entirely from AreAllParameterSetsEqual.
    /// </summary>
    bool IParamControl.AreParameterSetsEqual()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return (AreAllParameterSetsEqual());
    }

    /// <summary>
    /// Restores defaults and refreshes the whole UI only when SetParameterSetsToDefault returns
    /// true. On false, the controls and icons stay as they are.
    /// </summary>
    void IParamControl.Default()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

      // ResetErrorState runs after population and before the change check, so earlier error icons
      // are reset before change and validation icons are drawn again.
      if (SetParameterSetsToDefault())
      {
        // Populate the UI.
        PopulateUIControl();
        // Reset the error, warning, change icons.
        ResetErrorState();
        // Check for changes and set the icons.
        CheckForChangesAndSetIcon();
        // Validate the current parameter.
        ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// Holds the text that ValidateCurrentParameterSet leaves in m_ErrorInfo through its ref calls
    /// when the current set fails validation.
    /// </summary>
    string IParamControl.ErrorMessage
    {
      get
      {
        return m_ErrorInfo;
      }
    }
    /// <summary>
    /// The result comes entirely from AreCurrentSetsValid.
    /// </summary>
    bool IParamControl.IsCurrentSetValid()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return (AreCurrentSetsValid());
    }
    /// <summary>
    /// Uses the same refresh sequence as Default, gated on ResetUIControl. When that returns false,
    /// nothing is repopulated.
    /// </summary>
    void IParamControl.Reset()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      if (ResetUIControl())
      {
        // Populate the UI.
        PopulateUIControl();
        // Reset the error, warning, change icons.
        ResetErrorState();
        // Check for changes and set the icons.
        CheckForChangesAndSetIcon();
        // Validate the current parameter.
        ValidateCurrentParameterSet();
      }
    }

    /// <summary>
    /// Plain flag backed by m_ShowErrorProviderIcons.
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
    #region IParamControlEvents Members

    /// <summary>
    /// Raised through EventHelper.FireEventAsynchronously by ThrowPartialDataChangeEvent when the
    /// user types in a zoom padding box, before the typed value is committed on Validating. The
    /// sender is this control and the args are EventArgs.Empty.
    /// </summary>
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

    #endregion
    
    #region Helpers
    /// <summary>
    /// Builds the mapping between controls and parameter keys. Each Tag holds a key that
    /// OnChkBoxClicked and OnComboBoxValueChanged compare against, and the two lists feed the
    /// validation display. It is called once from the constructor; calling it again would append a
    /// second copy of every entry to both lists.
    /// </summary>
    private void AssociateControlsWithParameters()
    {
      m_ChkBoxShowCpdTable.Tag = PSetCompoundReportSettings.KeyShowCompoundTable;
      m_ComboSortBy.Tag = PSetCompoundReportSettings.KeySortCpdTableBy;
      m_ComboSortOrder.Tag = PSetCompoundReportSettings.KeySortIncreasing;
	  m_ChkBoxShowDiffSpectrum.Tag = PSetCompoundReportSettings.KeyShowDifferenceSpectrum;
      m_ChkBoxShowLibSpectrum.Tag = PSetCompoundReportSettings.KeyShowLibrarySpectrum;
      m_ChkBoxShowCpdChroms.Tag = PSetCompoundReportSettings.KeyShowCpdChroms;
      m_ChkBoxOverlayCpdChroms.Tag = PSetCompoundReportSettings.KeyOverlayCpdChroms;
      m_ChkBoxShowFullMSSpec.Tag = PSetCompoundReportSettings.KeyShowFullMSSpectrum;
      m_ChkBoxShowMSPkTable.Tag = PSetCompoundReportSettings.KeyShowMSPeakTable;
      m_ChkBoxShowPredIsotopeTable.Tag = PSetCompoundReportSettings.KeyShowPredictedIsotopeTable;
      m_ChkBoxShowZoomedSpec.Tag = PSetCompoundReportSettings.KeyShowZoomedInMSSpectrum;
      // The padding text boxes get keys too, although the handlers in this file only dispatch on
      // checkbox and combo box tags.
      m_TxtBoxZoomLmtLeft.Tag = PSetCompoundReportSettings.KeyLeftZoomPadding;
      m_TxtBoxZoomLmtRight.Tag = PSetCompoundReportSettings.KeyRightZoomPadding;
      m_ChkBoxOverlay.Tag = PSetCompoundReportSettings.KeyOverlayIsotopePredictions;
      m_ChkBoxShowFullMSMSSpec.Tag = PSetCompoundReportSettings.KeyShowFullMSMSSpectrum;
      m_ChkBoxShowMSMSPkTable.Tag = PSetCompoundReportSettings.KeyShowMSMSPeakTable;
      m_ChkBoxShowUserChroms.Tag = PSetCompoundReportSettings.KeyShowUserChromatograms;
      m_ExcludeUndentifiedCpdsDetails.Tag = PSetCompoundReportSettings.KeyExcludeUnIdentifiedCompoundsDetails;

      // Keys in the order they are passed to SetErrorAndWarningProviderForControls.
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowCompoundTable);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeySortCpdTableBy);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeySortIncreasing);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowCpdChroms);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyOverlayCpdChroms);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowFullMSSpectrum);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowMSPeakTable);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowZoomedInMSSpectrum);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowPredictedIsotopeTable);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyLeftZoomPadding);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyRightZoomPadding);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyOverlayIsotopePredictions);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowFullMSMSSpectrum);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowMSMSPeakTable);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowUserChromatograms);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyExcludeUnIdentifiedCompoundsDetails);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowLibrarySpectrum);
      m_ListOfKeys.Add(PSetCompoundReportSettings.KeyShowDifferenceSpectrum);

      // Controls passed alongside m_ListOfKeys. Adding a parameter means adding its key and its
      // control to both lists.
      m_ListOfControls.Add(m_ChkBoxShowCpdTable);
      m_ListOfControls.Add(m_ComboSortBy);
      m_ListOfControls.Add(m_ComboSortOrder);
      m_ListOfControls.Add(m_ChkBoxShowCpdChroms);
      m_ListOfControls.Add(m_ChkBoxOverlayCpdChroms);
      m_ListOfControls.Add(m_ChkBoxShowFullMSSpec);
      m_ListOfControls.Add(m_ChkBoxShowMSPkTable);
      m_ListOfControls.Add(m_ChkBoxShowPredIsotopeTable);
      m_ListOfControls.Add(m_ChkBoxShowZoomedSpec);
      m_ListOfControls.Add(m_TxtBoxZoomLmtLeft);
      m_ListOfControls.Add(m_TxtBoxZoomLmtRight);
      m_ListOfControls.Add(m_ChkBoxOverlay);
      m_ListOfControls.Add(m_ChkBoxShowFullMSMSSpec);
      m_ListOfControls.Add(m_ChkBoxShowMSMSPkTable);
      m_ListOfControls.Add(m_ChkBoxShowUserChroms);
      m_ListOfControls.Add(m_ExcludeUndentifiedCpdsDetails);
      m_ListOfControls.Add(m_ChkBoxShowLibSpectrum);
      m_ListOfControls.Add(m_ChkBoxShowDiffSpectrum);
    }

    /// <summary>
    /// Sets the captions. Checkbox texts come from each parameter's DisplayName in the original
    /// set, so m_OriginalParamSet must be bound before this runs. Group boxes and plain labels take
    /// localized strings from the resources.
    /// </summary>
    private void SetDisplayLabels()
    {
	  m_ChkBoxShowDiffSpectrum.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowDifferenceSpectrum]).DisplayName;
      m_ChkBoxShowLibSpectrum.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowLibrarySpectrum]).DisplayName;
      m_ChkBoxShowCpdTable.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowCompoundTable]).DisplayName;
      m_ChkBoxShowCpdChroms.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowCpdChroms]).DisplayName;
      m_ChkBoxOverlayCpdChroms.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyOverlayCpdChroms]).DisplayName;
      m_ChkBoxShowFullMSSpec.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowFullMSSpectrum]).DisplayName;
      m_ChkBoxShowMSPkTable.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowMSPeakTable]).DisplayName;
      m_ChkBoxShowPredIsotopeTable.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowPredictedIsotopeTable]).DisplayName;
      m_ChkBoxShowZoomedSpec.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowZoomedInMSSpectrum]).DisplayName;
      m_ChkBoxOverlay.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyOverlayIsotopePredictions]).DisplayName;
      m_ChkBoxShowFullMSMSSpec.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowFullMSMSSpectrum]).DisplayName;
      m_ChkBoxShowMSMSPkTable.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowMSMSPeakTable]).DisplayName;
      m_ChkBoxShowUserChroms.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyShowUserChromatograms]).DisplayName;
      m_ExcludeUndentifiedCpdsDetails.Text = (m_OriginalParamSet[PSetCompoundReportSettings.KeyExcludeUnIdentifiedCompoundsDetails]).DisplayName;
      
      // Labels beside the sort combos and the zoom boxes come from resources rather than from
      // parameter display names.
      label6.Text = Properties.Resources.CommonReportSettingsUIControl_SortBy;
      label5.Text = Properties.Resources.CommonReportSettingsUIControl_SortOrder;
      label1.Text = Properties.Resources.CommonReportSettingsUIControl_ZoomPad;
      label4.Text = Properties.Resources.mByz;
      m_GrpBoxCpdTable.Text = Properties.Resources.AnalysisReportSettingsUIControl_Cpds;
      m_GrpBoxChromatograms.Text = Properties.Resources.Chromatograms;
      m_GrpBoxMSSpectrum.Text = Properties.Resources.CommonReportSettingsUIControl_CpdSpec;
      m_GrpBoxMSMSSpectrum.Text = Properties.Resources.CommonReportSettingsUIControl_CpdSpecMSMS;
      m_GrpBoxLibSearchResultsMS.Text = Properties.Resources.CompoundReportSettingsUIControl_GrpBoxShowLibSearchResults;
    }
    
    /// <summary>
    /// Wires each control to its shared handler: checkboxes on Click, the zoom boxes on KeyPress
    /// and Validating, the combos on SelectedIndexChanged, and the combos and zoom boxes also on
    /// EnabledChanged. Click does not fire when Checked is set in code, so filling the checkboxes
    /// never writes back into the set.
    /// </summary>
    private void EnableEventHandlers()
    {
      m_ChkBoxShowLibSpectrum.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowDiffSpectrum.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowCpdTable.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowCpdChroms.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxOverlayCpdChroms.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowFullMSSpec.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowMSPkTable.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowPredIsotopeTable.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowZoomedSpec.Click += new EventHandler(OnChkBoxClicked);
      // Key presses only announce that editing has started; the value is parsed and stored on
      // Validating.
      m_TxtBoxZoomLmtLeft.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_TxtBoxZoomLmtRight.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_TxtBoxZoomLmtLeft.Validating += new CancelEventHandler(OnTxtBoxValidating);
      m_TxtBoxZoomLmtRight.Validating += new CancelEventHandler(OnTxtBoxValidating);
      m_ChkBoxOverlay.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowFullMSMSSpec.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowUserChroms.Click += new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowMSMSPkTable.Click += new EventHandler(OnChkBoxClicked);
      m_ComboSortBy.SelectedIndexChanged += new EventHandler(OnComboBoxValueChanged);
      m_ComboSortOrder.SelectedIndexChanged += new EventHandler(OnComboBoxValueChanged);
      // Both sort combos and both zoom boxes have their icons cleared through
      // OnControlEnableChanged when they become disabled.
      m_ComboSortOrder.EnabledChanged += new EventHandler(OnControlEnableChanged);
      m_ComboSortBy.EnabledChanged += new EventHandler(OnControlEnableChanged);
      m_TxtBoxZoomLmtLeft.EnabledChanged += new EventHandler(OnControlEnableChanged);
      m_TxtBoxZoomLmtRight.EnabledChanged += new EventHandler(OnControlEnableChanged);
      m_ExcludeUndentifiedCpdsDetails.Click += new EventHandler(OnChkBoxClicked);

      // Associate an event handler with the timer.
      m_Timer.Tick += new EventHandler(OnTimerTick);
      // Mouse-downs on the group boxes are forwarded, so clicks on their blank areas reach this
      // control's own mouse-down handling.
      m_GrpBoxChromatograms.MouseDown += new MouseEventHandler(OnMouseDownOnControl);
      m_GrpBoxCpdTable.MouseDown += new MouseEventHandler(OnMouseDownOnControl);
      m_GrpBoxMSMSSpectrum.MouseDown += new MouseEventHandler(OnMouseDownOnControl);
      m_GrpBoxMSSpectrum.MouseDown += new MouseEventHandler(OnMouseDownOnControl);
      m_GrpBoxLibSearchResultsMS.MouseDown += new MouseEventHandler(OnMouseDownOnControl);
    }

    /// <summary>
    /// Mirrors EnableEventHandlers exactly. Removing with a new delegate works because delegates to
    /// the same method on the same instance compare equal. An event left out here would gain an
    /// extra subscription on every PopulateUIControl.
    /// </summary>
    private void DisableEventHandlers()
    {
      m_ChkBoxShowLibSpectrum.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowDiffSpectrum.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowCpdTable.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowCpdChroms.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxOverlayCpdChroms.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowFullMSSpec.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowMSPkTable.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowUserChroms.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowPredIsotopeTable.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowZoomedSpec.Click -= new EventHandler(OnChkBoxClicked);
      m_TxtBoxZoomLmtLeft.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_TxtBoxZoomLmtRight.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      m_TxtBoxZoomLmtLeft.Validating -= new CancelEventHandler(OnTxtBoxValidating);
      m_TxtBoxZoomLmtRight.Validating -= new CancelEventHandler(OnTxtBoxValidating);
      m_ChkBoxOverlay.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowFullMSMSSpec.Click -= new EventHandler(OnChkBoxClicked);
      m_ChkBoxShowMSMSPkTable.Click -= new EventHandler(OnChkBoxClicked);
      m_ComboSortBy.SelectedIndexChanged -= new EventHandler(OnComboBoxValueChanged);
      m_ComboSortOrder.SelectedIndexChanged -= new EventHandler(OnComboBoxValueChanged);
      m_ComboSortOrder.EnabledChanged -= new EventHandler(OnControlEnableChanged);
      m_ComboSortBy.EnabledChanged -= new EventHandler(OnControlEnableChanged);
      m_TxtBoxZoomLmtLeft.EnabledChanged -= new EventHandler(OnControlEnableChanged);
      m_TxtBoxZoomLmtRight.EnabledChanged -= new EventHandler(OnControlEnableChanged);
      m_ExcludeUndentifiedCpdsDetails.Click -= new EventHandler(OnChkBoxClicked);

      // Dis-associate an event handler from the timer.
      m_Timer.Tick -= new EventHandler(OnTimerTick);
      m_GrpBoxChromatograms.MouseDown -= new MouseEventHandler(OnMouseDownOnControl);
      m_GrpBoxCpdTable.MouseDown -= new MouseEventHandler(OnMouseDownOnControl);
      m_GrpBoxMSMSSpectrum.MouseDown -= new MouseEventHandler(OnMouseDownOnControl);
      m_GrpBoxMSSpectrum.MouseDown -= new MouseEventHandler(OnMouseDownOnControl);
      m_GrpBoxLibSearchResultsMS.MouseDown -= new MouseEventHandler(OnMouseDownOnControl);
    }

    /// <summary>
    /// Copies every value of the current set into its control while the handlers are detached. It
    /// then re-attaches them and sets the Enabled state of the dependent controls.
    /// </summary>
    private void PopulateUIControl()
    {
      // Populate the UI.
      if (m_CurrentParamSet != null)
      {
        // Detached so the SelectedItem and SelectedIndex assignments below do not run
        // OnComboBoxValueChanged, which would write back into the set and redraw icons midway
        // through population.
        DisableEventHandlers();
        m_ChkBoxShowCpdTable.Checked = m_CurrentParamSet.ShowCompoundTable;
        
        // Refers to the same object as m_CurrentParamSet; it is not a copy.
        PSetCompoundReportSettings copyOfParamSet = m_CurrentParamSet;
        EnumParameter<DataAnalysis.ResultAttribute> compoundListSortParameter = copyOfParamSet[PSetCompoundReportSettings.KeySortCpdTableBy] as EnumParameter<DataAnalysis.ResultAttribute>;
  
        // The Sort By items are rebuilt only when the parameter restricts its value to a choice
        // list. Otherwise the existing items are kept.
        if (compoundListSortParameter.RestrictValueToChoices)
        {
          DataAnalysis.ResultAttribute[] cpdAttributeChoices =compoundListSortParameter.ValueChoices;
          m_ComboSortBy.Items.Clear();
          // Each choice is shown in the title-cased, space-separated form that
          // OnComboBoxValueChanged compares against, so both places must call GetEnumString with
          // identical arguments.
          for (int i = 0; i < cpdAttributeChoices.Length; i++)
          {
            // Convert enum attribute to string.
            string strVal = BaseUtilities.GetEnumString(cpdAttributeChoices[i], DataValueType.None, StringType.NoBracketsWithSpace, StringCasing.Title, true); 
            m_ComboSortBy.Items.Add(strVal);
          }
        }
        // The selection is made by display string, so it relies on the current value's string
        // being one of the items.
        m_ComboSortBy.SelectedItem = BaseUtilities.GetEnumString(m_CurrentParamSet.SortCpdTableBy, DataValueType.None, StringType.NoBracketsWithSpace, StringCasing.Title, true); 
        
        // Items are rebuilt in a fixed order: index 0 is Increasing and index 1 is Decreasing. The
        // index mapping below and the one in OnBtnClicked depend on that order.
        m_ComboSortOrder.Items.Clear();
        m_ComboSortOrder.Items.Add(Properties.Resources.Increasing);
        m_ComboSortOrder.Items.Add(Properties.Resources.Decreasing);
        if (m_CurrentParamSet.SortIncreasing)
        {
          m_ComboSortOrder.SelectedIndex = 0;
        }
        else
        {
          m_ComboSortOrder.SelectedIndex = 1;
        }
        
        // Checkbox states are copied straight from the matching properties of the current set.
        m_ChkBoxShowCpdChroms.Checked = m_CurrentParamSet.ShowCpdChroms;
        m_ChkBoxOverlayCpdChroms.Checked = m_CurrentParamSet.OverlayCpdChroms;

        // Overlaying compound chromatograms can only be edited while compound chromatograms are
        // shown.
        m_ChkBoxOverlayCpdChroms.Enabled = m_ChkBoxShowCpdChroms.Checked;

        m_ChkBoxShowFullMSSpec.Checked = m_CurrentParamSet.ShowFullMSSpectrum;
        m_ChkBoxShowMSPkTable.Checked = m_CurrentParamSet.ShowMSPeakTable;
        m_ChkBoxShowPredIsotopeTable.Checked = m_CurrentParamSet.ShowPredictedIsotopeTable;
        m_ChkBoxShowZoomedSpec.Checked = m_CurrentParamSet.ShowZoomedInMSSpectrum;
        // Padding values are shown as the parameter's ValueString, the same form
        // CheckForChangesAndSetIcon uses for the original value.
        m_TxtBoxZoomLmtLeft.Text = m_CurrentParamSet[PSetCompoundReportSettings.KeyLeftZoomPadding].ValueString;
        m_TxtBoxZoomLmtRight.Text = m_CurrentParamSet[PSetCompoundReportSettings.KeyRightZoomPadding].ValueString;
        m_ChkBoxOverlay.Checked = m_CurrentParamSet.OverlayIsotopePredictions;
        m_ChkBoxShowMSMSPkTable.Checked = m_CurrentParamSet.ShowMSMSPeakTable;
        m_ChkBoxShowFullMSMSSpec.Checked = m_CurrentParamSet.ShowFullMSMSSpectrum;
        m_ChkBoxShowUserChroms.Checked = m_CurrentParamSet.ShowUserChromatograms;
        m_ExcludeUndentifiedCpdsDetails.Checked = m_CurrentParamSet.ExcludeUnIdentifiedCompoundsDetails;
		m_ChkBoxShowDiffSpectrum.Checked = m_CurrentParamSet.ShowDifferenceSpectrum;
        m_ChkBoxShowLibSpectrum.Checked = m_CurrentParamSet.ShowLibrarySpectrum;
        // Handlers are re-attached before the Enabled assignments, so disabling a combo or zoom
        // box triggers OnControlEnableChanged and clears its icons.
        EnableEventHandlers();
        m_ComboSortOrder.Enabled = m_CurrentParamSet.ShowCompoundTable;
        m_ComboSortBy.Enabled = m_CurrentParamSet.ShowCompoundTable;
        // The padding boxes and the isotope overlay follow the zoomed-spectrum option. For
        // example, with ShowZoomedInMSSpectrum false all three are disabled, and
        // CheckForChangesAndSetIcon then skips both text boxes.
        m_TxtBoxZoomLmtLeft.Enabled = m_CurrentParamSet.ShowZoomedInMSSpectrum;
        m_TxtBoxZoomLmtRight.Enabled = m_CurrentParamSet.ShowZoomedInMSSpectrum;
        m_ChkBoxOverlay.Enabled = m_CurrentParamSet.ShowZoomedInMSSpectrum;
      }
    }

    /// <summary>
    /// For each parameter, builds the display text of its original value and passes it, with both
    /// sets and the control, to UIControlUtilities.CheckForChangedParamAndSetIcon. Booleans use the
    /// Radio_Checked or Radio_Unchecked resource, the combos use the enum or sort-order string, and
    /// the paddings use ValueString. It reads the controls' current Enabled state, so it must run
    /// after anything that changes that state.
    /// </summary>
    private void CheckForChangesAndSetIcon()
    {
      string value = string.Empty;
      // The cast assumes this key holds a BoolParameter; the same assumption applies to each
      // Boolean key below.
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowCompoundTable]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      // Each call receives both sets, the control, the original's display text, the three
      // providers and the tooltip.
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowCpdTable, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, value, m_ToolTip);

      // show Results from User defined Compounds only
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowUserChromatograms]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowUserChroms, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, value, m_ToolTip);

      // SortCpdTableBy
      value = BaseUtilities.GetEnumString(m_OriginalParamSet.SortCpdTableBy, DataValueType.None, StringType.NoBracketsWithSpace, StringCasing.Title, true); 
      // A disabled combo is skipped and keeps whatever state OnControlEnableChanged left it in,
      // which is no icons.
      if (m_ComboSortBy.Enabled)
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboSortBy, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, value, m_ToolTip);
      // SortIncreasing
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeySortIncreasing]).Value)
        value = Properties.Resources.Increasing;
      else
        value = Properties.Resources.Decreasing;
      if (m_ComboSortOrder.Enabled)
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboSortOrder, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, value, m_ToolTip);
      // Chrom Stuff
      // ShowCpdChroms
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowCpdChroms]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowCpdChroms, 
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                 value, m_ToolTip);
      // OverlayCpdChroms
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyOverlayCpdChroms]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;

      // When compound chromatograms are hidden, the overlay box is disabled and its icons are
      // cleared here, because no EnabledChanged handler is attached to this checkbox.
      if (m_ChkBoxOverlayCpdChroms.Enabled)
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxOverlayCpdChroms, 
                                                       m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                       value, m_ToolTip);
      else
        ClearIcons(m_ChkBoxOverlayCpdChroms);


      // FullMSSpec Stuff
      //ShowFullMSSpectrum
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowFullMSSpectrum]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowFullMSSpec, 
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                 value, m_ToolTip);
      // PeakTables Stuff
      //ShowMSPeakTable
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowMSPeakTable]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowMSPkTable, 
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                 value, m_ToolTip);
      // ShowPredictedIsotopeTable
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowPredictedIsotopeTable]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowPredIsotopeTable, 
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                 value, m_ToolTip);
      // ShowZoomedInMSSpectrum
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowZoomedInMSSpectrum]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowZoomedSpec, 
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                 value, m_ToolTip);
      // LeftZoomPadding
      value = ((DoubleParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyLeftZoomPadding]).ValueString;
      // The padding boxes are checked only while they are enabled, that is, while the zoomed
      // spectrum is shown.
      if (m_TxtBoxZoomLmtLeft.Enabled)
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxZoomLmtLeft, 
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                 value, m_ToolTip);
      //RightZoomPadding
      value = ((DoubleParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyRightZoomPadding]).ValueString;
      if (m_TxtBoxZoomLmtRight.Enabled)
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxZoomLmtRight, 
                                                   m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                   value, m_ToolTip);
      // OverlayIsotopePredictions
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyOverlayIsotopePredictions]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;

      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxOverlay, 
                                                   m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                   value, m_ToolTip);

      // FullMSMSSpec Stuff
      //ShowFullMSMSSpectrum
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowFullMSMSSpectrum]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;

      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowFullMSMSSpec, 
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                 value, m_ToolTip);

      // PeakTables Stuff
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowMSMSPeakTable]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowMSMSPkTable, 
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                 value, m_ToolTip);

      //ShowDifferenceSpectrum
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowDifferenceSpectrum]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowDiffSpectrum,
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                  value, m_ToolTip);
      //ShowLibrarySpectrum
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyShowLibrarySpectrum]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowLibSpectrum,
                                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                 value, m_ToolTip);
      if (((BoolParameter)m_OriginalParamSet[PSetCompoundReportSettings.KeyExcludeUnIdentifiedCompoundsDetails]).Value)
        value = Properties.Resources.Radio_Checked;
      else
        value = Properties.Resources.Radio_Unchecked;
      UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ExcludeUndentifiedCpdsDetails,
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                 value, m_ToolTip);
    }
   
    /// <summary>
    /// Passes every editable control and the error provider to UIControlUtilities.ResetErrorState.
    /// Default and Reset call it before the icons are recomputed.
    /// </summary>
    private void ResetErrorState()
    {
      UIControlUtilities.ResetErrorState(new System.Windows.Forms.Control[] {m_ChkBoxShowCpdTable,
                                                                    m_ChkBoxShowCpdChroms,
                                                                    m_ChkBoxShowFullMSSpec,
                                                                    m_ChkBoxShowMSPkTable,
                                                                    m_ChkBoxShowPredIsotopeTable,
                                                                    m_ChkBoxShowZoomedSpec,
                                                                    m_TxtBoxZoomLmtRight,
                                                                    m_TxtBoxZoomLmtLeft,
                                                                    m_ChkBoxOverlay,
                                                                    m_ChkBoxShowFullMSMSSpec,
                                                                    m_ChkBoxShowMSMSPkTable,
                                                                    m_ComboSortBy,
                                                                    m_ComboSortOrder,                                                                    
                                                                    m_ChkBoxShowUserChroms,
                                                                    m_ExcludeUndentifiedCpdsDetails,
                                                                    m_ChkBoxShowLibSpectrum,
                                                                    m_ChkBoxShowDiffSpectrum,
                                                                    m_ChkBoxOverlayCpdChroms}, m_ErrorProvider);
    }
    /// <summary>
    /// Hands one control, all three providers and the tooltip to UIControlUtilities.ClearIcons.
    /// </summary>
    private void ClearIcons(Control control)
    {
      UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider,
                                 m_WarningProvider, m_ToolTip);
    }

    /// <summary>
    /// Runs Validate on the current set. On success, the key and control lists go to
    /// SetErrorAndWarningProviderForControls in one call. On failure, each control is processed
    /// separately by ProcessInvalidParameter.
    /// </summary>
    private void ValidateCurrentParameterSet()
    {
      if (m_CurrentParamSet.Validate())
      {
        UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
      }
      else
      {
        // m_ErrorInfo is passed by ref to each call in turn, so IParamControl.ErrorMessage returns
        // whatever the sequence of calls leaves in it.
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowCpdTable,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboSortBy,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboSortOrder,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowCpdChroms,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxOverlayCpdChroms,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowFullMSSpec,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowMSPkTable,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowPredIsotopeTable,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowZoomedSpec,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxZoomLmtLeft,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxZoomLmtRight,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxOverlay,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowFullMSMSSpec,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowMSMSPkTable,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowUserChroms,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ExcludeUndentifiedCpdsDetails,
                                                   m_ErrorProvider, m_ChangeProvider,
                                                   m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
      }
    }
    #endregion
    #region Event handlers

    /// <summary>
    /// Clears icons only when a control becomes disabled. On re-enable nothing happens here, and
    /// the next CheckForChangesAndSetIcon draws them again.
    /// </summary>
    private void OnControlEnableChanged(object sender, EventArgs e)
    {
      Control control = sender as Control;
      if (control != null)
      {
        if (control.Enabled == false)
        {
          ClearIcons(control);
        }
      }
    }

    /// <summary>
    /// Commits a typed padding value. AssignValueToParameter receives the sender, the current set,
    /// the providers, the timer and the cancel args, and icons and validation are refreshed only
    /// when it returns true.
    /// </summary>
    private void OnTxtBoxValidating(object sender, CancelEventArgs e)
    {
      if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                    m_WarningProvider, m_Timer,
                                                    m_ChangeProvider, m_ErrorProvider,
                                                    m_ErrorInfo, e, m_ToolTip))
      {
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }
    /// <summary>
    /// Shared Click handler. It reads the parameter key from the checkbox Tag, copies Checked into
    /// the matching property of the current set, and updates the Enabled state of controls that
    /// depend on that option.
    /// </summary>
    private void OnChkBoxClicked(object sender, EventArgs e)
    {
      CheckBox chkBox = sender as CheckBox;
      if (chkBox != null)
      {
        // Convert.ToString turns a null Tag into an empty string, so an untagged checkbox matches
        // no branch and only the refresh at the end runs.
        string keyName = Convert.ToString(chkBox.Tag, CultureInfo.InvariantCulture);
        if (keyName.Equals(PSetCompoundReportSettings.KeyShowCompoundTable))
        {
          m_CurrentParamSet.ShowCompoundTable = chkBox.Checked;
          // Hiding the compound table disables both sort combos, which fires
          // OnControlEnableChanged and clears their icons.
          m_ComboSortBy.Enabled = m_CurrentParamSet.ShowCompoundTable;
          m_ComboSortOrder.Enabled = m_CurrentParamSet.ShowCompoundTable;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyShowCpdChroms))
        {
          m_CurrentParamSet.ShowCpdChroms = chkBox.Checked;

          // For example, unticking the compound chromatogram option disables the overlay box, and
          // CheckForChangesAndSetIcon below then clears its icons.
          m_ChkBoxOverlayCpdChroms.Enabled = m_CurrentParamSet.ShowCpdChroms;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyOverlayCpdChroms))
        {
          m_CurrentParamSet.OverlayCpdChroms = chkBox.Checked;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyShowFullMSSpectrum))
        {
          m_CurrentParamSet.ShowFullMSSpectrum = chkBox.Checked;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyShowMSPeakTable))
        {
          m_CurrentParamSet.ShowMSPeakTable = chkBox.Checked;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyShowPredictedIsotopeTable))
        {
          m_CurrentParamSet.ShowPredictedIsotopeTable = chkBox.Checked;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyShowZoomedInMSSpectrum))
        {
          m_CurrentParamSet.ShowZoomedInMSSpectrum = chkBox.Checked;
          // The zoomed-spectrum option gates both padding boxes and the isotope overlay, matching
          // PopulateUIControl.
          m_TxtBoxZoomLmtLeft.Enabled = m_CurrentParamSet.ShowZoomedInMSSpectrum;
          m_TxtBoxZoomLmtRight.Enabled = m_CurrentParamSet.ShowZoomedInMSSpectrum;
          m_ChkBoxOverlay.Enabled = m_CurrentParamSet.ShowZoomedInMSSpectrum;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyOverlayIsotopePredictions))
        {
          m_CurrentParamSet.OverlayIsotopePredictions = chkBox.Checked;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyShowFullMSMSSpectrum))
        {
          m_CurrentParamSet.ShowFullMSMSSpectrum = chkBox.Checked;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyShowMSMSPeakTable))
        {
          m_CurrentParamSet.ShowMSMSPeakTable = chkBox.Checked;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyShowLibrarySpectrum))
        {
          m_CurrentParamSet.ShowLibrarySpectrum = chkBox.Checked;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyShowDifferenceSpectrum))
        {
          m_CurrentParamSet.ShowDifferenceSpectrum = chkBox.Checked;
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeyShowUserChromatograms))
        {
          m_CurrentParamSet.ShowUserChromatograms = chkBox.Checked;
        }
		else if (keyName.Equals(PSetCompoundReportSettings.KeyExcludeUnIdentifiedCompoundsDetails))
        {
          m_CurrentParamSet.ExcludeUnIdentifiedCompoundsDetails = chkBox.Checked;
        }
      }
      // Runs for every sender, after the Enabled changes above, so skipped and cleared controls
      // reflect the new state.
      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();
    }
    
    /// <summary>
    /// Forwards mouse-downs from the group boxes to this control's OnMouseDown. The args are passed
    /// unchanged, so their coordinates are relative to the group box that was clicked.
    /// </summary>
    private void OnMouseDownOnControl(object sender, MouseEventArgs e)
    {
      // call the base class
      base.OnMouseDown(e);
    }

    /// <summary>
    /// Applies one of three presets, chosen by the button Tag (Simple, Standard or Detailed), to
    /// the current set and pushes the new values into the controls. Any other Tag leaves the set
    /// unchanged but still refreshes the controls from it.
    /// </summary>
    private void OnBtnClicked(object sender, EventArgs e)
    {
      Button btn = sender as Button;
      string keyName = Convert.ToString(btn.Tag, CultureInfo.InvariantCulture);
      if (keyName.Equals("Simple"))
      {
        m_CurrentParamSet.PresetSimpleSelections();
      }
      else if (keyName.Equals("Standard"))
      {
        m_CurrentParamSet.PresetStandardSelections();
      }
      else if (keyName.Equals("Detailed"))
      {
        m_CurrentParamSet.PresetDetailedSelections();
      }

      // Handlers stay attached here. The SelectedItem and SelectedIndex changes below therefore
      // run OnComboBoxValueChanged, which writes the same values back and refreshes icons, while
      // setting Checked raises no Click.
      m_ChkBoxShowCpdTable.Checked = m_CurrentParamSet.ShowCompoundTable;
      m_ComboSortBy.SelectedItem = BaseUtilities.GetEnumString(m_CurrentParamSet.SortCpdTableBy, DataValueType.None, StringType.NoBracketsWithSpace, StringCasing.Title, true);
      // Index 0 is Increasing and index 1 is Decreasing, as built in PopulateUIControl.
      if (m_CurrentParamSet.SortIncreasing)
      {
        m_ComboSortOrder.SelectedIndex = 0;
      }
      else
      {
        m_ComboSortOrder.SelectedIndex = 1;
      }
      
      m_ChkBoxShowCpdChroms.Checked = m_CurrentParamSet.ShowCpdChroms;
      m_ChkBoxOverlayCpdChroms.Checked = m_CurrentParamSet.OverlayCpdChroms;
      m_ChkBoxOverlayCpdChroms.Enabled = m_CurrentParamSet.ShowCpdChroms;
      m_ChkBoxShowFullMSSpec.Checked = m_CurrentParamSet.ShowFullMSSpectrum;
      m_ChkBoxShowMSPkTable.Checked = m_CurrentParamSet.ShowMSPeakTable;
      m_ChkBoxShowPredIsotopeTable.Checked = m_CurrentParamSet.ShowPredictedIsotopeTable;
      m_ChkBoxShowZoomedSpec.Checked = m_CurrentParamSet.ShowZoomedInMSSpectrum;
      m_TxtBoxZoomLmtLeft.Text = m_CurrentParamSet[PSetCompoundReportSettings.KeyLeftZoomPadding].ValueString;
      m_TxtBoxZoomLmtRight.Text = m_CurrentParamSet[PSetCompoundReportSettings.KeyRightZoomPadding].ValueString;
      m_ChkBoxOverlay.Checked = m_CurrentParamSet.OverlayIsotopePredictions;
      m_ChkBoxShowMSMSPkTable.Checked = m_CurrentParamSet.ShowMSMSPeakTable;
      m_ChkBoxShowFullMSMSSpec.Checked = m_CurrentParamSet.ShowFullMSMSSpectrum;
      m_ChkBoxShowUserChroms.Checked = m_CurrentParamSet.ShowUserChromatograms;
      m_ComboSortOrder.Enabled = m_CurrentParamSet.ShowCompoundTable;
      m_ComboSortBy.Enabled = m_CurrentParamSet.ShowCompoundTable;
      m_TxtBoxZoomLmtLeft.Enabled = m_CurrentParamSet.ShowZoomedInMSSpectrum;
      m_TxtBoxZoomLmtRight.Enabled = m_CurrentParamSet.ShowZoomedInMSSpectrum;
      m_ChkBoxOverlay.Enabled = m_CurrentParamSet.ShowZoomedInMSSpectrum;
      // Final refresh, run after all Enabled states are set.
      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();
    }

    /// <summary>
    /// Passes each tick of the shared timer to UIControlUtilities.HandleTimerEvent. The same timer
    /// is handed to AssignValueToParameter on validation.
    /// </summary>
    private void OnTimerTick(object sender, EventArgs e)
    {
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }

    /// <summary>
    /// KeyPress handler of the padding boxes. If the box shows an error or warning, the icons are
    /// cleared and PartialDataChangeEvent is raised. Otherwise it is raised only while
    /// m_EventRaised is false. For example, typing 2 then 5 into a clean box raises it on 2 only;
    /// in a box showing an error, the first press always raises it and clears the icons, and later
    /// presses follow the once-only rule.
    /// </summary>
    private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
    {
      Control txtBox = sender as Control;
      
      // ErrorProvider.GetError returns an empty string for a control with no error set, so a
      // non-empty result means an icon is showing.
      if (m_ErrorProvider.GetError(txtBox) != string.Empty ||
        m_WarningProvider.GetError(txtBox) != string.Empty)
      {
        ClearIcons(txtBox);
        EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
      }
      else
      {
        if (!m_EventRaised)
        {
          EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
          // Set after firing, so later key presses in a clean box stay silent until a rebind
          // clears it.
          m_EventRaised = true;
        }
      }
    }

    /// <summary>
    /// Shared SelectedIndexChanged handler. It maps the selected display string back to a value,
    /// stores that value in the current set, then refreshes icons and validation.
    /// </summary>
    private void OnComboBoxValueChanged(object sender, EventArgs e)
    {
      ComboBox comboBox = sender as ComboBox;
      // When nothing is selected, this yields an empty string rather than null.
      string value = Convert.ToString(comboBox.SelectedItem, CultureInfo.InvariantCulture);
      if (comboBox != null)
      {
        string keyName = Convert.ToString(comboBox.Tag, CultureInfo.InvariantCulture);
        if (keyName.Equals(PSetCompoundReportSettings.KeySortCpdTableBy))
        {
          string attributeValue;

          // Tries five attributes in turn, building each display string with the same arguments as
          // PopulateUIControl. For example, if the selection equals RetentionTime's string,
          // SortCpdTableBy becomes RetentionTime. A string matching none of the five leaves
          // SortCpdTableBy unchanged.
          attributeValue = BaseUtilities.GetEnumString(DataAnalysis.ResultAttribute.CompoundID, DataValueType.None, StringType.NoBracketsWithSpace, StringCasing.Title, true);
          if (value == attributeValue)
          {
            m_CurrentParamSet.SortCpdTableBy = DataAnalysis.ResultAttribute.CompoundID;
          }
          else
          {
            attributeValue = BaseUtilities.GetEnumString(DataAnalysis.ResultAttribute.RetentionTime, DataValueType.None, StringType.NoBracketsWithSpace, StringCasing.Title, true);
            if (value == attributeValue)
            {
              m_CurrentParamSet.SortCpdTableBy = DataAnalysis.ResultAttribute.RetentionTime;
            }
            else
            {
              attributeValue = BaseUtilities.GetEnumString(DataAnalysis.ResultAttribute.MassProton, DataValueType.None, StringType.NoBracketsWithSpace, StringCasing.Title, true);
              if (value == attributeValue)
              {
                m_CurrentParamSet.SortCpdTableBy = DataAnalysis.ResultAttribute.MassProton;
              }
              else
              {
                attributeValue = BaseUtilities.GetEnumString(DataAnalysis.ResultAttribute.MolecularFormula, DataValueType.None, StringType.NoBracketsWithSpace, StringCasing.Title, true);
                if (value == attributeValue)
                {
                  m_CurrentParamSet.SortCpdTableBy = DataAnalysis.ResultAttribute.MolecularFormula;
                }
                else
                {
                  attributeValue = BaseUtilities.GetEnumString(DataAnalysis.ResultAttribute.PeakArea, DataValueType.None, StringType.NoBracketsWithSpace, StringCasing.Title, true);
                  if (value == attributeValue)
                  {
                    m_CurrentParamSet.SortCpdTableBy = DataAnalysis.ResultAttribute.PeakArea;
                  }
                }
              }
            }
          }
        }
        else if (keyName.Equals(PSetCompoundReportSettings.KeySortIncreasing))
        {
          // Compares against the same resource strings PopulateUIControl put in the list; any
          // other text leaves SortIncreasing unchanged.
          if (value.Equals(Properties.Resources.Increasing))
            m_CurrentParamSet.SortIncreasing = true;
          else if (value.Equals(Properties.Resources.Decreasing))
            m_CurrentParamSet.SortIncreasing = false;
        }

        // The refresh runs only when the sender is a ComboBox.
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
      }
    }
    #endregion

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer's components container only on an explicit Dispose, then lets the
      // base control release the rest.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }



    #endregion

  }
}
