/*
 * Edits six integrator settings held in a pair of PSetChemStationIntegratorSettings objects: two
 * drop-down lists for enumerated modes and four text boxes for ratio values. The host assigns
 * ParameterSets, which picks the first reference holding an original and a current set of that
 * type, labels the fields from the set's display names, loads the controls and validates. Combo
 * selections write straight into the current set, while text boxes commit on Validating through
 * UIControlUtilities.AssignValueToParameter. Every commit re-checks change icons against the
 * original set and re-validates. Loading always runs with the handlers detached, so values written
 * by code are not taken for user edits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class TwelveToneIntegratorSettingsControl : BaseUIParamControl, IParamControl
    {
        #region Private Variables
        /// <summary>
        /// Trace switch that gates the Trace.WriteLineIf calls at the start of the public methods.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("TwelveToneIntegratorSettings", "TwelveToneIntegratorSettings debugging");

        /// <summary>
        /// Baseline for the change icons; edits never go here. Both sets stay null until
        /// ParameterSets is assigned, so Default, Reset and validation depend on that assignment
        /// having happened first.
        /// </summary>
        private PSetChemStationIntegratorSettings m_OriginalParamSet;
        /// <summary>
        /// Receives every edit from the combo handlers and from AssignValueToParameter.
        /// </summary>
        private PSetChemStationIntegratorSettings m_CurrentParamSet;

        /// <summary>
        /// Only stored and returned by ShowErrorProviderIcons within this class.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Parallel to m_ListOfControls: the key at index i belongs to the control at index i, so
        /// both lists must keep the same order.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Set after the first keypress that finds no icons and never cleared here, so later clean
        /// keypresses raise no further PartialDataChangeEvent.
        /// </summary>
        private bool m_EventRaised = false;
        #endregion

        #region Constructor

        /// <summary>
        /// The order matters: the controls exist only after InitializeComponent, the Tag and list
        /// wiring need them, and the handlers are attached last.
        /// </summary>
        public TwelveToneIntegratorSettingsControl()
            : base()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            AssociateControlsWithParameters();

            EnableEventHandlers();

            // The same timer is passed to AssignValueToParameter; each tick is handed back to
            // UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // The group box covers the control's surface, so its mouse-down is forwarded to this
            // control's own OnMouseDown.
            groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            // One slot, because this control edits a single original/current pair; the
            // ParameterSets setter fills slot 0.
            m_PSets = new PSetReferences[1];
        }

        #endregion

        #region Public Methods/Properties

        #region IParamControl Interface

        /// <summary>
        /// Comparison is left to the inherited AreAllParameterSetsEqual over m_PSets.
        /// </summary>
        public bool AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// The single-set properties are not supported; sets arrive only through ParameterSets.
        /// </summary>
        public IParameterSet CurrentParameterSet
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
        /// Runs only when SetParameterSetsToDefault reports success. Errors are reset before
        /// re-validating, so only errors for the defaulted values remain shown.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);

                CheckForChangesAndSetIcon();

                ResetErrorState();

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Text collected by ProcessInvalidParameter during ValidateCurrentParameterSet.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        public void ForceValidation()
        {
            DoForcedValidation();
        }

        public bool IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }

        public IParameterSet OriginalParameterSet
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
        /// The setter ignores null and stops at the first element whose original and current sets
        /// are both PSetChemStationIntegratorSettings. If no element matches, the control keeps its
        /// previous sets and display. A match is mirrored into m_PSets[0], so the inherited
        /// comparison and validation use the same objects. Labels are set before population because
        /// both read the current set.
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
                    PSetChemStationIntegratorSettings orig;
                    PSetChemStationIntegratorSettings current;

                    foreach (PSetReferences pSetRef in value)
                    {
                        orig = pSetRef.OriginalPSet as PSetChemStationIntegratorSettings;

                        if (orig != null)
                        {
                            current = pSetRef.CurrentPSet as PSetChemStationIntegratorSettings;

                            if (current != null)
                            {
                                m_OriginalParamSet = orig;
                                m_CurrentParamSet = current;

                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                DisplayLabels();
                                PopulateUIControl(m_CurrentParamSet);

                                CheckForChangesAndSetIcon();

                                ValidateCurrentParameterSet();

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised asynchronously from the text boxes' KeyPress handler with this control as sender
        /// and EventArgs.Empty.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Same sequence as Default, but gated by ResetUIControl.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);

                CheckForChangesAndSetIcon();

                ResetErrorState();

                ValidateCurrentParameterSet();
            }
        }

        public bool ShowErrorProviderIcons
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

        #endregion

        #region Private Methods

        /// <summary>
        /// Each control's Tag carries its parameter key, and the two lists pair keys with controls
        /// by position for the UIControlUtilities helpers. A new field needs its Tag and both list
        /// entries, added in matching order.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_CmbBoxTangentSkimMode.Tag = PSetChemStationIntegratorSettings.KeyTangentSkimMode;
            m_CmbBoxBaselineCorrection.Tag = PSetChemStationIntegratorSettings.KeyBaselineCorrection;
            m_TxtFrontPeakSkimRatio.Tag = PSetChemStationIntegratorSettings.KeyFrontSkimHeightRatio;
            m_TxtPeakToValleyRatio.Tag = PSetChemStationIntegratorSettings.KeyPeakToValleyRatio;
            m_TxtSkimValleyRatio.Tag = PSetChemStationIntegratorSettings.KeySkimValleyRatio;
            m_TxtTailPeakSkimRatio.Tag = PSetChemStationIntegratorSettings.KeyTailSkimHeightRatio;

            m_ListOfKeys.Add(PSetChemStationIntegratorSettings.KeyTangentSkimMode);
            m_ListOfKeys.Add(PSetChemStationIntegratorSettings.KeyBaselineCorrection);
            m_ListOfKeys.Add(PSetChemStationIntegratorSettings.KeyFrontSkimHeightRatio);
            m_ListOfKeys.Add(PSetChemStationIntegratorSettings.KeyPeakToValleyRatio);
            m_ListOfKeys.Add(PSetChemStationIntegratorSettings.KeySkimValleyRatio);
            m_ListOfKeys.Add(PSetChemStationIntegratorSettings.KeyTailSkimHeightRatio);
            
            m_ListOfControls.Add(m_CmbBoxTangentSkimMode);
            m_ListOfControls.Add(m_CmbBoxBaselineCorrection);
            m_ListOfControls.Add(m_TxtFrontPeakSkimRatio);
            m_ListOfControls.Add(m_TxtPeakToValleyRatio);
            m_ListOfControls.Add(m_TxtSkimValleyRatio);
            m_ListOfControls.Add(m_TxtTailPeakSkimRatio);
        }

        /// <summary>
        /// Label texts come from the current set's DisplayName for each key, so this needs
        /// m_CurrentParamSet to be set.
        /// </summary>
        private void DisplayLabels()
        {
            m_LblTangentSkimMode.Text = m_CurrentParamSet[PSetChemStationIntegratorSettings.KeyTangentSkimMode].DisplayName;
            m_LblFrontPeakSkimRatio.Text = m_CurrentParamSet[PSetChemStationIntegratorSettings.KeyFrontSkimHeightRatio].DisplayName;
            m_LblPeakToValleyRatio.Text = m_CurrentParamSet[PSetChemStationIntegratorSettings.KeyPeakToValleyRatio].DisplayName;
            m_LblSkimValleyRatio.Text = m_CurrentParamSet[PSetChemStationIntegratorSettings.KeySkimValleyRatio].DisplayName;
            m_LblTailPeakSkimRatio.Text = m_CurrentParamSet[PSetChemStationIntegratorSettings.KeyTailSkimHeightRatio].DisplayName;
            m_LblBaselineCorrection.Text = m_CurrentParamSet[PSetChemStationIntegratorSettings.KeyBaselineCorrection].DisplayName;
        }

        /// <summary>
        /// Item order fixes the index mapping in the SelectedIndexChanged switches; for example,
        /// Horizontal is added second, so index 1 maps to BaselineCorrectionType.Horizontal there.
        /// Reordering items means changing the switches too. The lists are cleared first, so
        /// repeated population never duplicates items.
        /// </summary>
        private void FillComboValues(PSetChemStationIntegratorSettings paramSet)
        {
            m_CmbBoxTangentSkimMode.Items.Clear();
            m_CmbBoxTangentSkimMode.Items.Add(BaseUtilities.GetEnumString(TangentSkimModeType.Manual, true));
            m_CmbBoxTangentSkimMode.Items.Add(BaseUtilities.GetEnumString(TangentSkimModeType.Normal, true));
            m_CmbBoxTangentSkimMode.Items.Add(BaseUtilities.GetEnumString(TangentSkimModeType.RatioToMaximum, true));
            m_CmbBoxTangentSkimMode.Items.Add(BaseUtilities.GetEnumString(TangentSkimModeType.ValleyTangent, true));

            m_CmbBoxBaselineCorrection.Items.Clear();
            m_CmbBoxBaselineCorrection.Items.Add(BaseUtilities.GetEnumString(BaselineCorrectionType.Drop, true));
            m_CmbBoxBaselineCorrection.Items.Add(BaseUtilities.GetEnumString(BaselineCorrectionType.Horizontal, true));
            m_CmbBoxBaselineCorrection.Items.Add(BaseUtilities.GetEnumString(BaselineCorrectionType.Valley, true));
        }

        /// <summary>
        /// Validating commits text-box values; KeyPress only signals that editing has started.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_CmbBoxTangentSkimMode.SelectedIndexChanged += new System.EventHandler(m_CmbBoxTangentSkimMode_SelectedIndexChanged);
            m_CmbBoxBaselineCorrection.SelectedIndexChanged += new System.EventHandler(m_CmbBoxBaselineCorrection_SelectedIndexChanged);

            m_TxtFrontPeakSkimRatio.Validating += new System.ComponentModel.CancelEventHandler(OnTextValidating);
            m_TxtPeakToValleyRatio.Validating += new System.ComponentModel.CancelEventHandler(OnTextValidating);
            m_TxtSkimValleyRatio.Validating += new System.ComponentModel.CancelEventHandler(OnTextValidating);
            m_TxtTailPeakSkimRatio.Validating += new System.ComponentModel.CancelEventHandler(OnTextValidating);

            m_TxtFrontPeakSkimRatio.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TxtPeakToValleyRatio.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TxtSkimValleyRatio.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TxtTailPeakSkimRatio.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// Fires on each keypress in a ratio text box. If the box shows an error or warning, its
        /// icons are cleared and the event fires every time. Otherwise it fires only once per
        /// control lifetime. For example, the first clean keypress fires and sets m_EventRaised, a
        /// second clean keypress fires nothing, and a keypress in a box showing an error clears it
        /// and fires again.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control ctrl = sender as Control;
            if ((m_ErrorProvider.GetError(ctrl) != string.Empty) || (m_WarningProvider.GetError(ctrl) != string.Empty))
            {
                ClearIcons(ctrl);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                if (m_EventRaised == false)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }
        }

        /// <summary>
        /// Removing a freshly built delegate works because C# delegate equality compares target and
        /// method, so each line detaches the handler added in EnableEventHandlers.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_CmbBoxTangentSkimMode.SelectedIndexChanged -= new System.EventHandler(m_CmbBoxTangentSkimMode_SelectedIndexChanged);
            m_CmbBoxBaselineCorrection.SelectedIndexChanged -= new System.EventHandler(m_CmbBoxBaselineCorrection_SelectedIndexChanged);

            m_TxtFrontPeakSkimRatio.Validating -= new System.ComponentModel.CancelEventHandler(OnTextValidating);
            m_TxtPeakToValleyRatio.Validating -= new System.ComponentModel.CancelEventHandler(OnTextValidating);
            m_TxtSkimValleyRatio.Validating -= new System.ComponentModel.CancelEventHandler(OnTextValidating);
            m_TxtTailPeakSkimRatio.Validating -= new System.ComponentModel.CancelEventHandler(OnTextValidating);

            m_TxtFrontPeakSkimRatio.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TxtPeakToValleyRatio.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TxtSkimValleyRatio.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TxtTailPeakSkimRatio.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// When the whole set validates, the key and control lists are used to update every
        /// control's providers at once. Otherwise each control is processed on its own, and
        /// m_ErrorInfo is passed by ref so that ErrorMessage can expose it.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_CmbBoxTangentSkimMode, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_CmbBoxBaselineCorrection, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtFrontPeakSkimRatio, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtPeakToValleyRatio, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtSkimValleyRatio, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtTailPeakSkimRatio, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Clears error state for the six controls in m_ListOfControls.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        /// <summary>
        /// The helper writes the sender's text into the current set and receives the
        /// CancelEventArgs. Icons and validation are refreshed only when it reports that the stored
        /// value changed, so leaving a box without editing does no further work.
        /// </summary>
        private void OnTextValidating(object sender, CancelEventArgs e)
        {
            bool parameterValueChanged = UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                                                   m_WarningProvider, m_Timer,
                                                                                   m_ChangeProvider, m_ErrorProvider,
                                                                                   m_ErrorInfo, e, m_ToolTip);
            if (parameterValueChanged)
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Index -1, meaning no selection, matches no case and leaves the setting unchanged, but
        /// icons and validation are still refreshed.
        /// </summary>
        private void m_CmbBoxBaselineCorrection_SelectedIndexChanged(object sender, EventArgs e)
        {
            int baselineCorrectionIndex = m_CmbBoxBaselineCorrection.SelectedIndex;
            switch (baselineCorrectionIndex)
            {
                case 0:
                    m_CurrentParamSet.BaselineCorrection = BaselineCorrectionType.Drop;
                    break;
                case 1:
                    m_CurrentParamSet.BaselineCorrection = BaselineCorrectionType.Horizontal;
                    break;
                case 2:
                    m_CurrentParamSet.BaselineCorrection = BaselineCorrectionType.Valley;
                    break;
            }

            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Indices follow the item order in FillComboValues: 0 Manual, 1 Normal, 2 RatioToMaximum,
        /// 3 ValleyTangent.
        /// </summary>
        private void m_CmbBoxTangentSkimMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            int tangentSkimMode = m_CmbBoxTangentSkimMode.SelectedIndex;
            switch (tangentSkimMode)
            {
                case 0:
                    m_CurrentParamSet.TangentSkimMode = TangentSkimModeType.Manual;
                    break;
                case 1:
                    m_CurrentParamSet.TangentSkimMode = TangentSkimModeType.Normal;
                    break;
                case 2:
                    m_CurrentParamSet.TangentSkimMode = TangentSkimModeType.RatioToMaximum;
                    break;
                case 3:
                    m_CurrentParamSet.TangentSkimMode = TangentSkimModeType.ValleyTangent;
                    break;
            }

            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }

        private void m_Timer_Tick(object sender, System.EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Each ratio's original value string becomes the reference text for its change icon. An
        /// empty string is replaced by a resource text, so the comparison text is never blank. The
        /// enum originals are formatted with GetEnumString(…, true), the same form used for the
        /// combo items. Both sets must be non-null.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            string original = string.Empty;

            original = ((m_OriginalParamSet[PSetChemStationIntegratorSettings.KeyFrontSkimHeightRatio]) as DoubleParameter).ValueString;
            if (original == string.Empty)
            {
                original = Properties.Resources.TwelveToneIntegrator_Empty;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtFrontPeakSkimRatio, m_ErrorProvider,
                                                              m_ChangeProvider, m_WarningProvider, original, m_ToolTip);

            original = ((m_OriginalParamSet[PSetChemStationIntegratorSettings.KeyPeakToValleyRatio]) as DoubleParameter).ValueString;
            if (original == string.Empty)
            {
                original = Properties.Resources.TwelveToneIntegrator_Empty;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtPeakToValleyRatio, m_ErrorProvider,
                                                              m_ChangeProvider, m_WarningProvider, original, m_ToolTip);

            original = ((m_OriginalParamSet[PSetChemStationIntegratorSettings.KeySkimValleyRatio]) as DoubleParameter).ValueString;
            if (original == string.Empty)
            {
                original = Properties.Resources.TwelveToneIntegrator_Empty;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtSkimValleyRatio, m_ErrorProvider,
                                                              m_ChangeProvider, m_WarningProvider, original, m_ToolTip);

            original = ((m_OriginalParamSet[PSetChemStationIntegratorSettings.KeyTailSkimHeightRatio]) as DoubleParameter).ValueString;
            if (original == string.Empty)
            {
                original = Properties.Resources.TwelveToneIntegrator_Empty;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtTailPeakSkimRatio, m_ErrorProvider,
                                                              m_ChangeProvider, m_WarningProvider, original, m_ToolTip);

            original = BaseUtilities.GetEnumString((object)m_OriginalParamSet.BaselineCorrection, true);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_CmbBoxBaselineCorrection, m_ErrorProvider,
                                                              m_ChangeProvider, m_WarningProvider, original, m_ToolTip);

            original = BaseUtilities.GetEnumString((object)m_OriginalParamSet.TangentSkimMode, true);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_CmbBoxTangentSkimMode, m_ErrorProvider,
                                                              m_ChangeProvider, m_WarningProvider, original, m_ToolTip);
        }

        /// <summary>
        /// Clears the error, change and warning icons and the tooltip for one control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// A null set is ignored. Handlers are detached first, so setting SelectedItem does not run
        /// the combo handlers, which would write back into the set and re-validate. Combos are
        /// matched by display string, so these strings must use the same GetEnumString form as
        /// FillComboValues.
        /// </summary>
        private void PopulateUIControl(PSetChemStationIntegratorSettings paramSet)
        {
            if (paramSet != null)
            {
                DisableEventHandlers();

                FillComboValues(paramSet);

                m_CmbBoxTangentSkimMode.SelectedItem = BaseUtilities.GetEnumString(paramSet.TangentSkimMode, true);
                m_CmbBoxBaselineCorrection.SelectedItem = BaseUtilities.GetEnumString(paramSet.BaselineCorrection, true);

                m_TxtFrontPeakSkimRatio.Text = paramSet[PSetChemStationIntegratorSettings.KeyFrontSkimHeightRatio].ValueString;
                m_TxtPeakToValleyRatio.Text = paramSet[PSetChemStationIntegratorSettings.KeyPeakToValleyRatio].ValueString;
                m_TxtSkimValleyRatio.Text = paramSet[PSetChemStationIntegratorSettings.KeySkimValleyRatio].ValueString;
                m_TxtTailPeakSkimRatio.Text = paramSet[PSetChemStationIntegratorSettings.KeyTailSkimHeightRatio].ValueString;

                // Reattaching is balanced by the detach above, so handlers are never added twice.
                EnableEventHandlers();
            }
        }

        #endregion
    }
}
