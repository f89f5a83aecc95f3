/*
 * Binds eleven check boxes to the boolean flags of a PSetAnalysisReportSettings parameter set and
 * keeps the boxes and the flags in step. The ParameterSets setter takes the first reference pair
 * whose original and current sets are both of that type. It then labels, fills, marks changes and
 * validates, in that order. Default and Reset run the same refresh after the base class reports
 * that it restored the values. Each box carries its parameter key in Tag, so one click handler
 * writes the matching flag, carries a parent box's state onto its dependent boxes, and then reruns
 * change marking and validation. The original set supplies labels and the baseline for change
 * marks, and the click handler writes only to the current set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// UI control for PSetAnalysisReportSettings.
    /// </summary>
    public partial class AnalysisReportSettingsUIControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Baseline set supplied by the caller. SetDisplayLabels reads its display names, and
        /// CheckForChangesAndSetIcon compares the current set against it and reads its values for
        /// the Checked or Unchecked tooltip text.
        /// </summary>
        private PSetAnalysisReportSettings m_OriginalParamSet;
        /// <summary>
        /// The set the check boxes edit. Every write made by the click handler goes here, and
        /// PopulateUIControl and ValidateCurrentParameterSet both read from it.
        /// </summary>
        private PSetAnalysisReportSettings m_CurrentParamSet;
        private bool                       m_EventRaised = false;
        private bool                       m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Parameter keys in a fixed order that matches m_ListOfControls entry for entry.
        /// AssociateControlsWithParameters fills both lists once, and ValidateCurrentParameterSet
        /// passes them together to the error and warning provider update after a successful
        /// validation.
        /// </summary>
        private List<string>               m_ListOfKeys = new List<string>();
        /// <summary>
        /// The check boxes in the same order as m_ListOfKeys, so the key at index 0 (user
        /// chromatograms) sits beside m_ChkBoxShowChrom at index 0, and so on through the compound
        /// spectra peak table box at index 10. Keep the two lists in step when adding or moving a
        /// box.
        /// </summary>
        private List<Control>              m_ListOfControls = new List<Control>();

        #region trace switches

        /// <summary>
        /// A single switch shared by every instance. The interface entry points write a start trace
        /// only when its level is Info or more verbose.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("AnalysisReportSettingsUIControl", "AnalysisReportSettingsUIControl debugging");

        #endregion

        #region constructor

        public AnalysisReportSettingsUIControl()
        {
            // Must run first, because it creates the check boxes and group boxes that the next two
            // calls tag and subscribe to.
            InitializeComponent();
            AssociateControlsWithParameters();
            // Handlers are attached here once. PopulateUIControl later detaches and reattaches
            // them as a pair around its own writes.
            EnableEventHandlers();

            // One slot, which the ParameterSets setter fills with the matching original and
            // current sets. The getter returns this same array.
            m_PSets = new PSetReferences[1];
        }

        #endregion

        #region IParamControl methods
        /// <summary>
        /// Force validation 
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Get or set the parameter sets. The current parameter set is stored and restored when the Reset method is called.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get 
            { 
                return m_PSets; 
            }
            set
            {
                // A null array is ignored, and the control stays bound to whatever sets it already
                // had.
                if (value != null)
                {
                    PSetAnalysisReportSettings originalParamSet = null;
                    PSetAnalysisReportSettings currentParamSet = null;

                    // Takes the first element whose original and current sets are both
                    // PSetAnalysisReportSettings and skips elements of other types. If no element
                    // matches, nothing about the control changes. For example, with three
                    // references where only the second holds this type, the first is passed over,
                    // the second binds, and the loop stops before the third.
                    foreach (PSetReferences psets in value)
                    {
                        // Both casts are assigned inside the condition, and && skips the second
                        // cast when the first fails. The next element overwrites both locals, so
                        // an element that matches on only one side has no lasting effect.
                        if ((originalParamSet = psets.OriginalPSet as PSetAnalysisReportSettings) != null &&
                            (currentParamSet = psets.CurrentPSet as PSetAnalysisReportSettings) != null)
                        {
                            // These fields feed every later refresh. Default and Reset reuse them
                            // without assigning them again.
                            m_OriginalParamSet = originalParamSet;
                            m_CurrentParamSet = currentParamSet;
                            m_PSets[0].OriginalPSet = m_OriginalParamSet;
                            m_PSets[0].CurrentPSet = m_CurrentParamSet;
                        
                            // Order matters here. Labels need the original set, and
                            // PopulateUIControl sets each dependent box's Enabled flag.
                            // CheckForChangesAndSetIcon reads those Enabled flags to choose
                            // between comparing a box and clearing its icons, so it has to run
                            // after population. Validation then runs on the newly bound current
                            // set.
                            SetDisplayLabels();
                            PopulateUIControl();
                            CheckForChangesAndSetIcon();
                            ValidateCurrentParameterSet();
                            m_EventRaised = false;

                            break;
                        }
                    }
                }
            }
        }

        bool IParamControl.AreParameterSetsEqual()
        {
            // Writes only when the trace switch is at Info or above. The comparison itself is done
            // by the inherited AreAllParameterSetsEqual.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The inherited method reports whether defaults were applied; on false the boxes and
            // icons are left as they were. On true the boxes are refilled, old errors are cleared,
            // changes are re-marked against the original set, and the set is validated, the same
            // sequence Reset uses.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl();
                ResetErrorState();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets the error message from the ParamControl.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get 
            { 
                // Holds the text that ProcessInvalidParameter calls built during the last failed
                // validation. ValidateCurrentParameterSet passes this field by reference.
                return m_ErrorInfo; 
            }
        }

        /// <summary>
        /// Gets value that indicates if the CurrentParameterSet that the UI control is associated with is in a valid
        /// state.
        /// </summary>
        /// <returns>Returns true if the CurrentPSet is valid; otherwise returns false.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Validity comes from the inherited AreCurrentSetsValid, not from the icons this
            // control shows.
            return AreCurrentSetsValid();
        }

        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // ResetUIControl is inherited. Only when it returns true are the boxes refilled from
            // the current set and the error, change and validation marks rebuilt, in the same
            // order as Default.
            if (ResetUIControl())
            {
                PopulateUIControl();
                ResetErrorState();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Sets and gets the ShowErrorProviderIcons property. This value indicates whether or not error provider
        /// icons should be shown in the UI.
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

        /// <summary>
        /// Occurs when the property that is being edited on the UI has changed.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        #endregion

        #region private methods
        /// <summary>
        /// Sets up the control with it's associated ParameterSet key.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each Tag holds the parameter key string that OnChkBoxValueChanged compares against
            // to learn which flag a clicked box controls. A box whose Tag matches no key changes
            // no flag, but its click still triggers the icon and validation refresh.
            m_ChkBoxShowCpdChroms.Tag = PSetAnalysisReportSettings.KeyShowCpdChromatograms;
            m_ChkBoxShowCpdSpectra.Tag = PSetAnalysisReportSettings.KeyShowCpdSpectra;
            m_ChkBoxShowCpdChromPkTables.Tag = PSetAnalysisReportSettings.KeyShowCpdChromPeakTables;
            m_ChkBoxShowCpdSpectraPkTables.Tag = PSetAnalysisReportSettings.KeyShowCpdSpectraPeakTables;
            m_ChkBoxShowChrom.Tag = PSetAnalysisReportSettings.KeyShowUserChromatograms;
            m_ChkBoxShowSpectra.Tag = PSetAnalysisReportSettings.KeyShowUserSpectra;
            m_ChkBoxShowChromPkTable.Tag = PSetAnalysisReportSettings.KeyShowChromPeakTables;
            m_ChkBoxShowSpecPkTable.Tag = PSetAnalysisReportSettings.KeyShowSpecPeakTables;
            m_ChkBoxShowSigToNoiseTables.Tag = PSetAnalysisReportSettings.KeyShowSignalToNoiseResultTables;
            m_ChkBoxShowDiffSpectrum.Tag = PSetAnalysisReportSettings.KeyShowDifferenceSpectrum;
            m_ChkBoxShowLibSpectrum.Tag = PSetAnalysisReportSettings.KeyShowLibrarySpectrum;

            // Keys are added in the same order as the controls below: the user chromatogram and
            // spectra options first, then the compound options.
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowUserChromatograms);
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowUserSpectra);
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowChromPeakTables);
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowSpecPeakTables);
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowSignalToNoiseResultTables);
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowLibrarySpectrum);
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowDifferenceSpectrum);
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowCpdChromatograms);
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowCpdSpectra);
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowCpdChromPeakTables);
            m_ListOfKeys.Add(PSetAnalysisReportSettings.KeyShowCpdSpectraPeakTables);


            // The same eleven boxes, in the same order as the keys above, so index i here pairs
            // with index i there.
            m_ListOfControls.Add(m_ChkBoxShowChrom);
            m_ListOfControls.Add(m_ChkBoxShowSpectra);
            m_ListOfControls.Add(m_ChkBoxShowChromPkTable);
            m_ListOfControls.Add(m_ChkBoxShowSpecPkTable);
            m_ListOfControls.Add(m_ChkBoxShowSigToNoiseTables);
            m_ListOfControls.Add(m_ChkBoxShowLibSpectrum);
            m_ListOfControls.Add(m_ChkBoxShowDiffSpectrum);
            m_ListOfControls.Add(m_ChkBoxShowCpdChroms);
            m_ListOfControls.Add(m_ChkBoxShowCpdSpectra);
            m_ListOfControls.Add(m_ChkBoxShowCpdChromPkTables);
            m_ListOfControls.Add(m_ChkBoxShowCpdSpectraPkTables);
        }

        /// <summary>
        /// Sets the display labels of the controls.
        /// </summary>
        private void SetDisplayLabels()
        {
            // Nine labels come from the DisplayName of the matching parameter in the original set,
            // so m_OriginalParamSet must already be bound. The ParameterSets setter is the only
            // caller, and it calls this right after assigning that field.
            m_ChkBoxShowChrom.Text = m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowUserChromatograms].DisplayName;
            m_ChkBoxShowSpectra.Text = m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowUserSpectra].DisplayName;
            m_ChkBoxShowSpecPkTable.Text = m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowSpecPeakTables].DisplayName;
            m_ChkBoxShowChromPkTable.Text = m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowChromPeakTables].DisplayName;
            m_ChkBoxShowSigToNoiseTables.Text = m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowSignalToNoiseResultTables].DisplayName;
            // The library and difference spectrum boxes take fixed resource strings instead of a
            // parameter DisplayName.
            m_ChkBoxShowLibSpectrum.Text = Properties.Resources.AnalysisReportSettingsUIControl_ShowLibSpec;
            m_ChkBoxShowDiffSpectrum.Text = Properties.Resources.AnalysisReportSettingsUIControl_ShowDiffSpec;
            m_ChkBoxShowCpdChroms.Text = m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowCpdChromatograms].DisplayName;
            m_ChkBoxShowCpdSpectra.Text = m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowCpdSpectra].DisplayName;
            m_ChkBoxShowCpdSpectraPkTables.Text = m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowCpdSpectraPeakTables].DisplayName;
            m_ChkBoxShowCpdChromPkTables.Text = m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowCpdChromPeakTables].DisplayName;

            // Group box captions also come from resources, not from the parameter set.
            m_GrpBoxChrom.Text = Properties.Resources.AnalysisReportSettingsUICtrl_UserChrom;
            m_GrpBoxSpectra.Text = Properties.Resources.AnalysisReportSettingsUICtrl_UserSpec;
            m_GrpBoxCompounds.Text = Properties.Resources.AnalysisReportSettingsUIControl_Cpds;
        }

        /// <summary>
        /// Enable the event handlers for the control.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Click is used rather than CheckedChanged, so Checked values assigned in code by this
            // control do not reach OnChkBoxValueChanged. When Click fires after a user toggle, the
            // box's Checked value already reflects the new state.
            m_ChkBoxShowLibSpectrum.Click += OnChkBoxValueChanged;
            m_ChkBoxShowDiffSpectrum.Click += OnChkBoxValueChanged;
            m_ChkBoxShowCpdChroms.Click += OnChkBoxValueChanged;
            m_ChkBoxShowCpdSpectra.Click += OnChkBoxValueChanged;
            m_ChkBoxShowCpdChromPkTables.Click += OnChkBoxValueChanged;
            m_ChkBoxShowCpdSpectraPkTables.Click += OnChkBoxValueChanged;
            m_ChkBoxShowCpdChroms.Click += OnChkBoxValueChanged;
            m_ChkBoxShowChromPkTable.Click += OnChkBoxValueChanged;
            m_ChkBoxShowChrom.Click += OnChkBoxValueChanged;
            m_ChkBoxShowSpecPkTable.Click += OnChkBoxValueChanged;
            m_ChkBoxShowSpectra.Click += OnChkBoxValueChanged;
            m_ChkBoxShowSigToNoiseTables.Click += OnChkBoxValueChanged;
            // Ticks of the inherited timer are passed to UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += OnTimerTick;

			// Mouse presses on the three group boxes are forwarded to this control's own
			// mouse-down handling.
			m_GrpBoxCompounds.MouseDown +=new MouseEventHandler(OnMouseDownOnControl);
            m_GrpBoxSpectra.MouseDown +=new MouseEventHandler(OnMouseDownOnControl);
			m_GrpBoxChrom.MouseDown +=new MouseEventHandler(OnMouseDownOnControl);
        }

        /// <summary>
        /// Disable the event handlers for the control. This control may need it's event handlers to be disabled
        /// temporarily when PopulateUIControl() is called because controls may be enabled/disabled with the setting of
        /// field values.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Must remove exactly what EnableEventHandlers added. Adding a delegate with += does
            // not check for an existing subscription, so an Enable call without a preceding
            // Disable would make each click run the handler one more time.
            m_ChkBoxShowLibSpectrum.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowDiffSpectrum.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowCpdChroms.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowCpdSpectra.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowCpdChromPkTables.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowCpdSpectraPkTables.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowCpdChroms.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowChromPkTable.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowChrom.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowSigToNoiseTables.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowSpecPkTable.Click -= OnChkBoxValueChanged;
            m_ChkBoxShowSpectra.Click -= OnChkBoxValueChanged;

            m_GrpBoxCompounds.MouseDown -= OnMouseDownOnControl;
            m_GrpBoxSpectra.MouseDown -= OnMouseDownOnControl;
            m_GrpBoxChrom.MouseDown -= OnMouseDownOnControl;

            m_Timer.Tick -= OnTimerTick;
        }

        /// <summary>
        /// Populate the UI from the CurrentParameterSet
        /// </summary>
        private void PopulateUIControl()
        {
            // Does nothing before a parameter set is bound.
            if (m_CurrentParamSet != null)
            {
                //when we populate the UI, we first remove the eventhandler so that we don't
                //process events from controls that are enabled and/or checked when we set the
                //check-mark or enable property
                DisableEventHandlers();

                // Checked values are copied straight from the current set, and each dependent
                // box's Enabled flag follows its parent flag. The chromatogram peak table and
                // signal-to-noise boxes follow ShowUserChromatograms, and the spectrum peak table,
                // library and difference boxes follow ShowUserSpectra. A dependent box can
                // therefore appear checked but disabled if the set holds it true while its parent
                // is false.
                m_ChkBoxShowLibSpectrum.Checked = m_CurrentParamSet.ShowLibrarySpectrum;
                m_ChkBoxShowDiffSpectrum.Checked = m_CurrentParamSet.ShowDifferenceSpectrum;
                m_ChkBoxShowChromPkTable.Checked = m_CurrentParamSet.ShowChromPeakTables;
                m_ChkBoxShowChromPkTable.Enabled = m_CurrentParamSet.ShowUserChromatograms;
                m_ChkBoxShowChrom.Checked = m_CurrentParamSet.ShowUserChromatograms;
                m_ChkBoxShowSpectra.Checked = m_CurrentParamSet.ShowUserSpectra;
                m_ChkBoxShowSpecPkTable.Checked = m_CurrentParamSet.ShowSpecPeakTables;
                m_ChkBoxShowSigToNoiseTables.Checked = m_CurrentParamSet.ShowSignalToNoiseResultTables;
                m_ChkBoxShowSigToNoiseTables.Enabled = m_CurrentParamSet.ShowUserChromatograms;
                m_ChkBoxShowSpecPkTable.Enabled = m_CurrentParamSet.ShowUserSpectra;
                m_ChkBoxShowLibSpectrum.Enabled = m_CurrentParamSet.ShowUserSpectra;
                m_ChkBoxShowDiffSpectrum.Enabled = m_CurrentParamSet.ShowUserSpectra;
                m_ChkBoxShowCpdSpectra.Checked = m_CurrentParamSet.ShowCpdSpectra;
                // Compound options are filled the same way, but each compound peak table box
                // depends on its own parent rather than on a shared one.
                m_ChkBoxShowCpdChroms.Checked = m_CurrentParamSet.ShowCpdChromatograms;
                m_ChkBoxShowCpdSpectraPkTables.Checked = m_CurrentParamSet.ShowCpdSpectraPeakTables;
                m_ChkBoxShowCpdChromPkTables.Checked = m_CurrentParamSet.ShowCpdChromPeakTables;
                m_ChkBoxShowCpdChromPkTables.Enabled = m_CurrentParamSet.ShowCpdChromatograms;
                m_ChkBoxShowCpdSpectraPkTables.Enabled = m_CurrentParamSet.ShowCpdSpectra;
  
                //back to normal
                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Check for differences between the original parameter set and the current parameter set. Indicate
        /// the changes with a change color and tooltip.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // For every box, the tooltip text is the Checked or Unchecked resource chosen from the
            // original set's value, which gives UIControlUtilities the baseline to show beside a
            // change. The four top-level boxes are compared unconditionally. The seven dependent
            // boxes are compared only while enabled, and a disabled one has all its icons cleared
            // instead, so it shows no change mark.
            string value = string.Empty;

			// Example: the original ShowUserChromatograms is true and the user unchecks the box,
			// so the text passed is the Checked resource while the box now shows unchecked.
			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowUserChromatograms] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                m_OriginalParamSet,
                                                                m_ChkBoxShowChrom,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                value,
                                                                m_ToolTip);

			// Compound spectra is a top-level box here, so it is compared without an Enabled
			// check, like user chromatograms above and compound chromatograms and user spectra
			// below.
			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowCpdSpectra] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                m_OriginalParamSet,
                                                                m_ChkBoxShowCpdSpectra,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                value,
                                                                m_ToolTip);

			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowCpdChromatograms] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                m_OriginalParamSet,
                                                                m_ChkBoxShowCpdChroms,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                value,
                                                                m_ToolTip);

			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowUserSpectra] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                m_OriginalParamSet,
                                                                m_ChkBoxShowSpectra,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                value,
                                                                m_ToolTip);

			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowSpecPeakTables] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            // Enabled was last set either by PopulateUIControl or by the click handler, so this
            // method must run after one of them. Example: the user unchecks user spectra, and the
            // handler disables this box, the library box and the difference box. All three then
            // lose their icons, even though each flag may have gone from true in the original set
            // to false.
            if (m_ChkBoxShowSpecPkTable.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                    m_OriginalParamSet,
                                                                    m_ChkBoxShowSpecPkTable,
                                                                    m_ErrorProvider,
                                                                    m_ChangeProvider,
                                                                    m_WarningProvider,
                                                                    value,
                                                                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_ChkBoxShowSpecPkTable);
            }

			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowLibrarySpectrum] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            if (m_ChkBoxShowLibSpectrum.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                    m_OriginalParamSet,
                                                                    m_ChkBoxShowLibSpectrum,
                                                                    m_ErrorProvider,
                                                                    m_ChangeProvider,
                                                                    m_WarningProvider,
                                                                    value,
                                                                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_ChkBoxShowLibSpectrum);
            }
        
			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowDifferenceSpectrum] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            if (m_ChkBoxShowDiffSpectrum.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                    m_OriginalParamSet,
                                                                    m_ChkBoxShowDiffSpectrum,
                                                                    m_ErrorProvider,
                                                                    m_ChangeProvider,
                                                                    m_WarningProvider,
                                                                    value,
                                                                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_ChkBoxShowDiffSpectrum);
            }
        
			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowChromPeakTables] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            if (m_ChkBoxShowChromPkTable.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                    m_OriginalParamSet,
                                                                    m_ChkBoxShowChromPkTable,
                                                                    m_ErrorProvider,
                                                                    m_ChangeProvider,
                                                                    m_WarningProvider,
                                                                    value,
                                                                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_ChkBoxShowChromPkTable);
            }
        
			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowSignalToNoiseResultTables] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            if (m_ChkBoxShowSigToNoiseTables.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                    m_OriginalParamSet,
                                                                    m_ChkBoxShowSigToNoiseTables,
                                                                    m_ErrorProvider,
                                                                    m_ChangeProvider,
                                                                    m_WarningProvider,
                                                                    value,
                                                                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_ChkBoxShowSigToNoiseTables);
            }

			// The compound peak table boxes follow the same rule, compared while enabled or
			// cleared otherwise, keyed to the compound chromatogram and compound spectra boxes
			// that control their Enabled state.
			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowCpdChromPeakTables] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            if (m_ChkBoxShowCpdChromPkTables.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                    m_OriginalParamSet,
                                                                    m_ChkBoxShowCpdChromPkTables,
                                                                    m_ErrorProvider,
                                                                    m_ChangeProvider,
                                                                    m_WarningProvider,
                                                                    value,
                                                                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_ChkBoxShowCpdChromPkTables);
            }

			if ((m_OriginalParamSet[PSetAnalysisReportSettings.KeyShowCpdSpectraPeakTables] as BoolParameter).Value == true)
            {
                value = Properties.Resources.Checked;
            }
            else
            {
                value = Properties.Resources.Unchecked;
            }
            if (m_ChkBoxShowCpdSpectraPkTables.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                    m_OriginalParamSet,
                                                                    m_ChkBoxShowCpdSpectraPkTables,
                                                                    m_ErrorProvider,
                                                                    m_ChangeProvider,
                                                                    m_WarningProvider,
                                                                    value,
                                                                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_ChkBoxShowCpdSpectraPkTables);
            }
        }

        /// <summary>
        /// Clear all error state indications on the UI controls.
        /// </summary>
        private void ResetErrorState()
        {
            // Covers all eleven boxes, dependent ones included, but touches only the error
            // provider. Change marks are rebuilt by the CheckForChangesAndSetIcon call that
            // follows this one in Default and Reset.
            UIControlUtilities.ResetErrorState(new Control[] { m_ChkBoxShowCpdChroms,
                                                                m_ChkBoxShowChromPkTable,
                                                                m_ChkBoxShowChrom,
                                                                m_ChkBoxShowSpecPkTable,
                                                                m_ChkBoxShowSpectra,
                                                                m_ChkBoxShowSigToNoiseTables,
                                                                m_ChkBoxShowCpdSpectra,
                                                                m_ChkBoxShowCpdSpectraPkTables,
                                                                m_ChkBoxShowCpdChromPkTables,
                                                                m_ChkBoxShowDiffSpectrum,
                                                                m_ChkBoxShowLibSpectrum},
                                                                m_ErrorProvider);
        }

        /// <summary>
        /// Reset icons, tooltips, and change states for the control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            // Passes all three providers and the tooltip so one box can be reset in a single call.
            // It is used for dependent boxes that are disabled.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Validate the current parameter set for this control, showing the error provider
        /// icon if the parameter set is invalid.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Requires m_CurrentParamSet to be bound, since Validate is called on it with no null
            // check. On success, the key and control lists set the providers for all eleven boxes
            // at once.
            if (m_CurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, 
                                                                        m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // On failure, nine boxes are handed one by one to ProcessInvalidParameter, and
                // each call receives m_ErrorInfo by reference, so any of them can change the
                // message read through ErrorMessage. The library and difference spectrum boxes are
                // not part of this sequence.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowCpdChroms, m_ErrorProvider,
                                                            m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowChromPkTable, m_ErrorProvider,
                                                                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowChrom, m_ErrorProvider,
                                                                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowSpecPkTable, m_ErrorProvider,
                                                                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowSpectra, m_ErrorProvider,
                                                                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowSigToNoiseTables, m_ErrorProvider,
                                                                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowCpdChromPkTables, m_ErrorProvider,
                                                                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowCpdSpectraPkTables, m_ErrorProvider,
                                                                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowCpdSpectra, m_ErrorProvider,
                                                                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Handle the OnMouseDown event for various controls on the UI
		/// In this case we don't want any controls to have focus. If the groupboxes are clicked
		/// on, send the focus to the UI itself.
        /// </summary>
        private void OnMouseDownOnControl(Object sender, MouseEventArgs e)
        {
			// Calls this control's inherited OnMouseDown with the group box's arguments, so
			// subscribers to this control's MouseDown see the press. The coordinates in e are
			// relative to the group box, not to this control.
			base.OnMouseDown(e);
        }

        /// <summary>
        /// Event handler for the tick event on the Timer
        /// </summary>
        private void OnTimerTick(Object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Handle the click event on the check box
        /// </summary>
        private void OnChkBoxValueChanged(Object sender, EventArgs e)
        {
            // Only CheckBox senders are handled; any other sender returns without touching the set
            // or the icons.
            CheckBox chkBox = sender as CheckBox;

            if (chkBox != null)
            {
                // The key comes from the Tag set by AssociateControlsWithParameters, and == on two
                // strings compares their contents.
                string key = chkBox.Tag as string;

                // A parent box passes its state to its dependents. Unchecking it forces the
                // dependent flags false in the current set and unchecks and disables their boxes.
                // Checking it again only re-enables the dependents and leaves them unchecked, so
                // their earlier values are not restored. Example: with user chromatograms and its
                // peak table both on, uncheck and then recheck user chromatograms, and the peak
                // table flag ends false with its box enabled but empty.
                if (key == PSetAnalysisReportSettings.KeyShowUserChromatograms)
                {
                    m_CurrentParamSet.ShowUserChromatograms = chkBox.Checked;
                    if (!m_CurrentParamSet.ShowUserChromatograms)
                    {
                        m_CurrentParamSet.ShowChromPeakTables = false;
                        m_CurrentParamSet.ShowSignalToNoiseResultTables = false;
                        m_ChkBoxShowSigToNoiseTables.Enabled = false;
                        // The dependent boxes are updated here directly because no
                        // PopulateUIControl call follows a click. Without these lines the boxes
                        // would keep showing ticks that the set no longer holds.
                        m_ChkBoxShowSigToNoiseTables.Checked = false;
                        m_ChkBoxShowChromPkTable.Enabled = false;
                        m_ChkBoxShowChromPkTable.Checked = false;
                    }
                    else
                    {
                        m_ChkBoxShowChromPkTable.Enabled = true;
                        m_ChkBoxShowSigToNoiseTables.Enabled = true;
                    }
                }
                else if (key == PSetAnalysisReportSettings.KeyShowUserSpectra)
                {
                    // Same pattern for user spectra, which has three dependents: spectrum peak
                    // tables, difference spectrum and library spectrum.
                    m_CurrentParamSet.ShowUserSpectra = chkBox.Checked;
                    if (!m_CurrentParamSet.ShowUserSpectra)
                    {
                        m_CurrentParamSet.ShowSpecPeakTables = false;
                        m_CurrentParamSet.ShowDifferenceSpectrum = false;
                        m_CurrentParamSet.ShowLibrarySpectrum = false;
                        m_ChkBoxShowSpecPkTable.Checked = false;
                        m_ChkBoxShowSpecPkTable.Enabled = false;
                        m_ChkBoxShowDiffSpectrum.Checked = false;
                        m_ChkBoxShowLibSpectrum.Checked = false;
                        m_ChkBoxShowDiffSpectrum.Enabled = false;
                        m_ChkBoxShowLibSpectrum.Enabled = false;
                    }
                    else
                    {
                        m_ChkBoxShowSpecPkTable.Enabled = true;
                        m_ChkBoxShowDiffSpectrum.Enabled = true;
                        m_ChkBoxShowLibSpectrum.Enabled = true;
                    }
                }
                else if (key == PSetAnalysisReportSettings.KeyShowCpdChromatograms)
                {
                    // Compound chromatograms and compound spectra each control a single dependent
                    // peak table box.
                    m_CurrentParamSet.ShowCpdChromatograms = chkBox.Checked;
                    if (!m_CurrentParamSet.ShowCpdChromatograms)
                    {
                        m_CurrentParamSet.ShowCpdChromPeakTables = false;
                        m_ChkBoxShowCpdChromPkTables.Checked = false;
                        m_ChkBoxShowCpdChromPkTables.Enabled = false;
                    }
                    else
                    {
                        m_ChkBoxShowCpdChromPkTables.Enabled = true;
                    }
                }
                else if (key == PSetAnalysisReportSettings.KeyShowCpdSpectra)
                {
                    m_CurrentParamSet.ShowCpdSpectra = chkBox.Checked;
                    if (!m_CurrentParamSet.ShowCpdSpectra)
                    {
                        m_CurrentParamSet.ShowCpdSpectraPeakTables = false;
                        m_ChkBoxShowCpdSpectraPkTables.Checked = false;
                        m_ChkBoxShowCpdSpectraPkTables.Enabled = false;
                    }
                    else
                    {
                        m_ChkBoxShowCpdSpectraPkTables.Enabled = true;
                    }
                }
                else if (key == PSetAnalysisReportSettings.KeyShowChromPeakTables)
                {
                    // Each remaining box copies its Checked value into its one matching flag and
                    // has no effect on other boxes.
                    m_CurrentParamSet.ShowChromPeakTables = chkBox.Checked;
                }
                else if (key == PSetAnalysisReportSettings.KeyShowSpecPeakTables)
                {
                    m_CurrentParamSet.ShowSpecPeakTables = chkBox.Checked;
                }
                else if (key == PSetAnalysisReportSettings.KeyShowLibrarySpectrum)
                {
                    m_CurrentParamSet.ShowLibrarySpectrum = chkBox.Checked;
                }
                else if (key == PSetAnalysisReportSettings.KeyShowDifferenceSpectrum)
                {
                    m_CurrentParamSet.ShowDifferenceSpectrum = chkBox.Checked;
                }
                else if (key == PSetAnalysisReportSettings.KeyShowSignalToNoiseResultTables)
                {
                    m_CurrentParamSet.ShowSignalToNoiseResultTables = chkBox.Checked;
                }
                else if (key == PSetAnalysisReportSettings.KeyShowCpdChromPeakTables)
                {
                    m_CurrentParamSet.ShowCpdChromPeakTables = chkBox.Checked;
                }
                else if (key == PSetAnalysisReportSettings.KeyShowCpdSpectraPeakTables)
                {
                    m_CurrentParamSet.ShowCpdSpectraPeakTables = chkBox.Checked;
                }

                // Runs on every handled click, including one whose Tag matched no key, and
                // re-marks changes for all boxes before re-validating the set just edited. It must
                // come after the updates above because it reads the Enabled flags they set.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }
        #endregion
    }
}
