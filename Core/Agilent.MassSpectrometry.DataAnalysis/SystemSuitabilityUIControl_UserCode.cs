/*
 * Binds a pair of system-suitability parameter sets to a group box holding an enable check box,
 * column length and void time text boxes and a pharmacopoeia drop-down. The host assigns
 * ParameterSets, which keeps the first reference whose original and current sets are both
 * PSetSystemSuitability, fills the controls, marks fields that differ from the original and
 * validates. User edits go back through handlers that write into the current set and then repeat
 * the change-icon and validation pass. Handlers are detached while controls are filled, so values
 * written by code are not written back. The enable flag gates the other three fields: it enables
 * them and decides whether their change icons are checked or cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using BaseCommon;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class SystemSuitabilityUIControl : BaseUIParamControl, IParamControl
    {
        // Members
        private readonly static TraceSwitch ts = new TraceSwitch("SystemSuitabilityUIControl",
                                                       "SystemSuitabilityUIControl debugging");

        /// <summary>
        /// Hides the base event; raised asynchronously from ThrowPartialDataChangeEvent when the
        /// user types into a text box that currently shows an error or warning.
        /// </summary>
        new public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// The set being edited; every handler writes into it. Stays null until ParameterSets is
        /// assigned a matching reference.
        /// </summary>
        private PSetSystemSuitability m_CurrentPSet;
        /// <summary>
        /// Baseline that CheckForChangesAndSetIcon compares against to decide which fields get a
        /// change icon.
        /// </summary>
        private PSetSystemSuitability m_OriginalPSet;

        /// <summary>
        /// Read and written only through IParamControl.ShowErrorProviderIcons.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Parallel to m_ListOfControls: the key at index i belongs to the control at index i, and
        /// both lists are passed together to the error and warning helper, so their order must
        /// match.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Constructor
        /// </summary>
        public SystemSuitabilityUIControl()
        {
            // Must run first, since the next two calls use the controls it creates.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEvents();

            m_Timer.Tick += new System.EventHandler(m_Timer_Tick);
            // Single slot; the ParameterSets setter stores the accepted original and current sets
            // in slot 0.
            m_PSets = new PSetReferences[1];
        }

        private void AssociateControlsWithParameters()
        {
            // Each editable control's Tag is set to the key of the parameter it edits, the same
            // keys listed below in the same order.
            m_checkBoxEnableCalculation.Tag = PSetSystemSuitability.KeyEnableSuitabilityCalculation;
            m_textBoxColLength.Tag = PSetSystemSuitability.KeyColumnLength;
            m_textBoxTime.Tag = PSetSystemSuitability.KeyColumnVoidTime;
            m_comboBoxPharmacopoeia.Tag = PSetSystemSuitability.KeyPharmacopoeiaType;

            m_ListOfKeys.Add(PSetSystemSuitability.KeyEnableSuitabilityCalculation);
            m_ListOfKeys.Add(PSetSystemSuitability.KeyColumnLength);
            m_ListOfKeys.Add(PSetSystemSuitability.KeyColumnVoidTime);
            m_ListOfKeys.Add(PSetSystemSuitability.KeyPharmacopoeiaType);

            m_ListOfControls.Add(m_checkBoxEnableCalculation);
            m_ListOfControls.Add(m_textBoxColLength);
            m_ListOfControls.Add(m_textBoxTime);
            m_ListOfControls.Add(m_comboBoxPharmacopoeia);

            // Mouse-downs inside the group box are passed on to this control's own OnMouseDown.
            groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        private void DisplayLabels(PSetSystemSuitability pset)
        {
            m_checkBoxEnableCalculation.Text = pset[PSetSystemSuitability.KeyEnableSuitabilityCalculation].DisplayName;
            m_labelColLength.Text = pset[PSetSystemSuitability.KeyColumnLength].DisplayName;
            m_labelTime.Text = pset[PSetSystemSuitability.KeyColumnVoidTime].DisplayName;
            m_labelPharmacopoeia.Text = pset[PSetSystemSuitability.KeyPharmacopoeiaType].DisplayName;
            // The length unit comes from the set as an abbreviation, while the time unit label is
            // a fixed resource string.
            m_labelColLengthUnit.Text = BaseUtilities.GetEnumString(pset.ColumnLengthUnit, DataValueType.Default, StringType.Abbreviated, StringCasing.Default, true);
            m_labelTimeUnit.Text = Properties.Resources.SystemSuitabilityUIControl_Min;
            groupBox1.Text = Properties.Resources.SystemSuitabilityUIControl_Grpbox;
        }

        private void FillComboValues(PSetSystemSuitability pset)
        {
            // The choices are listed in ValueChoices order, which the selection handler relies on:
            // item i maps to choices[i]. If the parameter is not restricted, the combo keeps
            // whatever items it already has.
            EnumParameter<Pharmacopoeia> param = pset[PSetSystemSuitability.KeyPharmacopoeiaType] as EnumParameter<Pharmacopoeia>;
            if (param.RestrictValueToChoices)
            {
                m_comboBoxPharmacopoeia.Items.Clear();
                Pharmacopoeia[] choices = param.ValueChoices;
                foreach (Pharmacopoeia choice in choices)
                {
                    m_comboBoxPharmacopoeia.Items.Add(BaseUtilities.GetEnumString(choice, true));
                }
            }
        }

        private void PopulateUIControl(PSetSystemSuitability pset)
        {
            // Detaching first stops the Checked, Text and SelectedItem assignments below from
            // firing handlers that would write the same values back. With a null set only the
            // detach and reattach happen.
            DisbaleEvents();
            if (pset != null)
            {
                DisplayLabels(pset);
                FillComboValues(pset);
                m_checkBoxEnableCalculation.Checked = pset.EnableSuitabilityCalculation;
                m_textBoxColLength.Text = pset[PSetSystemSuitability.KeyColumnLength].ValueString;
                m_textBoxTime.Text = pset[PSetSystemSuitability.KeyColumnVoidTime].ValueString;
                // Selection is matched by display string, built with the same GetEnumString call
                // used to fill the items.
                m_comboBoxPharmacopoeia.SelectedItem = BaseUtilities.GetEnumString(pset.PharmacopoeiaType, true);
                // Reads m_CurrentPSet rather than the argument; every caller passes m_CurrentPSet.
                EnableDisableUI();
            }
            EnableEvents();
        }

        private void ValidateCurrentParameterSet()
        {
            // A valid set lets the helper refresh the providers for all four controls from the
            // parallel lists. Otherwise each control is processed on its own and the message is
            // collected through ref into m_ErrorInfo, which ErrorMessage returns.
            if (m_CurrentPSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
                return;
            }
            UIControlUtilities.ProcessInvalidParameter(m_CurrentPSet, m_checkBoxEnableCalculation, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentPSet, m_textBoxColLength, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentPSet, m_textBoxTime, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentPSet, m_comboBoxPharmacopoeia, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        }

        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        /// <summary>
        /// Must stay symmetric with DisbaleEvents. Removing with a new delegate works because
        /// delegates with the same target and method compare equal, and each PopulateUIControl
        /// pairs one removal with one addition, so each handler stays subscribed once.
        /// </summary>
        private void EnableEvents()
        {
            m_comboBoxPharmacopoeia.SelectedValueChanged += new EventHandler(m_comboBoxPharmacopoeia_SelectedValueChanged);
            m_textBoxTime.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_textBoxTime.Validating += new CancelEventHandler(m_textBoxTime_Validating);
            m_textBoxColLength.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_textBoxColLength.Validating += new CancelEventHandler(m_textBoxColLength_Validating);
            m_checkBoxEnableCalculation.Click += new EventHandler(m_checkBoxEnableCalculation_Click);
        }

        private void DisbaleEvents()
        {
            m_comboBoxPharmacopoeia.SelectedValueChanged -= new EventHandler(m_comboBoxPharmacopoeia_SelectedValueChanged);
            m_textBoxTime.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_textBoxTime.Validating -= new CancelEventHandler(m_textBoxTime_Validating);
            m_textBoxColLength.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_textBoxColLength.Validating -= new CancelEventHandler(m_textBoxColLength_Validating);
            m_checkBoxEnableCalculation.Click -= new EventHandler(m_checkBoxEnableCalculation_Click);
        }

        private void CheckForChangesAndSetIcon()
        {
            string originalValue;
            // The original value is passed as display text; for the check box it is a checked or
            // unchecked resource string.
            if (m_OriginalPSet.EnableSuitabilityCalculation)
                originalValue = Properties.Resources.Radio_Checked;
            else
                originalValue = Properties.Resources.Radio_Unchecked;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_checkBoxEnableCalculation, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

            // The dependent fields are only compared while the current set has calculation
            // enabled; otherwise their icons are cleared. Example: original enabled with a length
            // that differs from the current one, user unchecks the box, so the check box gets a
            // change icon and the length, time and pharmacopoeia icons are removed.
            if (m_CurrentPSet.EnableSuitabilityCalculation)
            {
                originalValue = BaseUtilities.GetEnumString(m_OriginalPSet.PharmacopoeiaType, true);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_comboBoxPharmacopoeia, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
                originalValue = (m_OriginalPSet[PSetSystemSuitability.KeyColumnLength] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_textBoxColLength, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
                originalValue = (m_OriginalPSet[PSetSystemSuitability.KeyColumnVoidTime] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_textBoxTime, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
                return;
            }
            UIControlUtilities.ClearIcons(m_comboBoxPharmacopoeia, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            UIControlUtilities.ClearIcons(m_textBoxColLength, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            UIControlUtilities.ClearIcons(m_textBoxTime, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        private void EnableDisableUI()
        {
            // The flag drives the inputs and their labels; the check box itself is never disabled
            // here.
            bool enabled = m_CurrentPSet.EnableSuitabilityCalculation;
            m_comboBoxPharmacopoeia.Enabled = enabled;
            m_textBoxTime.Enabled = enabled;
            m_textBoxColLength.Enabled = enabled;
            m_labelColLength.Enabled = enabled;
            m_labelColLengthUnit.Enabled = enabled;
            m_labelPharmacopoeia.Enabled = enabled;
            m_labelTime.Enabled = enabled;
            m_labelTimeUnit.Enabled = enabled;
        }

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }
        
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI is refreshed only when the helper reports that it changed the sets. Error
            // state is reset before validating, so stale icons are cleared and only current errors
            // are shown.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Same refresh order as Default: populate, change icons, clear errors, then validate.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Untyped access is refused; callers must go through ParameterSets.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null value is ignored and the previous sets stay in place. The loop accepts
                // the first reference whose original and current sets are both
                // PSetSystemSuitability and stops; if none match nothing changes. Unlike Default
                // and Reset, this path does not reset error state before validating.
                if (value != null)
                {
                    PSetSystemSuitability originalPSet = null;
                    PSetSystemSuitability currentPSet = null;
                    foreach (PSetReferences set in value)
                    {
                        originalPSet = set.OriginalPSet as PSetSystemSuitability;
                        if (originalPSet != null)
                        {
                            currentPSet = set.CurrentPSet as PSetSystemSuitability;
                            if (currentPSet != null)
                            {
                                m_OriginalPSet = originalPSet;
                                m_CurrentPSet = currentPSet;
                                m_PSets[0].OriginalPSet = m_OriginalPSet;
                                m_PSets[0].CurrentPSet = m_CurrentPSet;
                                PopulateUIControl(m_CurrentPSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                return;
                            }
                        }
                    }
                }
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

        private void m_checkBoxEnableCalculation_Click(object sender, EventArgs e)
        {
            // Copies the box state into the set before EnableDisableUI, which reads the flag from
            // the set.
            if (m_checkBoxEnableCalculation.Checked)
                m_CurrentPSet.EnableSuitabilityCalculation = true;
            else
                m_CurrentPSet.EnableSuitabilityCalculation = false;
            EnableDisableUI();
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_textBoxColLength_Validating(object sender, CancelEventArgs e)
        {
            // The helper reports whether a value was assigned from the sender; only then are icons
            // and validation refreshed.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void m_textBoxTime_Validating(object sender, CancelEventArgs e)
        {
            // Same logic as the column length handler; the sender identifies which text box is
            // being validated.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void m_comboBoxPharmacopoeia_SelectedValueChanged(object sender, EventArgs e)
        {
            // SelectedIndex indexes ValueChoices directly, relying on FillComboValues having added
            // the items in that order.
            int selectedIndex = m_comboBoxPharmacopoeia.SelectedIndex;
            EnumParameter<Pharmacopoeia> param = m_CurrentPSet[PSetSystemSuitability.KeyPharmacopoeiaType] as EnumParameter<Pharmacopoeia>;
            // With an unrestricted parameter the set is not updated, though icons and validation
            // still rerun.
            if (param.RestrictValueToChoices)
            {
                Pharmacopoeia[] choices = param.ValueChoices;
                m_CurrentPSet.PharmacopoeiaType = choices[selectedIndex];
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Tick handling is left to the shared helper.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;
            // Acts only while the control shows an error or warning. Because the icons are cleared
            // here, only the first keystroke after such a flag raises the event; later keystrokes
            // do nothing until validation sets a flag again.
            if (m_ErrorProvider.GetError(control) != "" || m_WarningProvider.GetError(control) != "")
            {
                UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
        }
    }
}
