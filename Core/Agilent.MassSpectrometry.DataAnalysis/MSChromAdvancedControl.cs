/*
 * Edits the advanced settings of a chromatogram-extraction parameter set in a WinForms panel:
 * ionization source, fragmentor voltage, collision energy, compensation and dispersion fields, and
 * the single m/z expansion mode with its widths. A caller hands in paired original and current
 * PSetExtractChrom objects through IParamControl.ParameterSets. The control then builds each
 * combo's option list from the current set, writes the set's values into the controls with its own
 * handlers detached, and marks changes against the original set and any validation failures. Edits
 * flow back through Validating and SelectedIndexChanged handlers that parse the text and write the
 * current set. On a bad entry they restore the previous value, show a warning and hold focus until
 * m_Timer ticks. Keystrokes raise PartialDataChangeEvent, and collision-energy changes made
 * elsewhere in the current set are pushed back into its combo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// UI control for the MSChromExtraction Parameter Set - Advanced
    /// </summary>
    public class MSChromAdvancedControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Tooltip text put back on a range combo when the user starts typing over a value that
        /// carries an error or warning icon; it describes the syntax CreateRange accepts.
        /// </summary>
        private const string m_RangeFormatTooltip = "Enter a single min-max range or a value. For example, 10-100 or 150";
        /// <summary>
        /// Baseline set: CheckForChangesAndSetIcon compares against it, and the Validating handlers
        /// read its limit strings for their error messages. It is only assigned from ParameterSets
        /// and is never written through here.
        /// </summary>
        private PSetExtractChrom m_OriginalParamSet = null;
        /// <summary>
        /// Set that the controls edit in place; every handler writes into it without a null check,
        /// so ParameterSets must be assigned before the controls receive user input.
        /// </summary>
        private PSetExtractChrom m_CurrentParamSet = null;
        /// <summary>
        /// Set once the first clean keystroke has raised PartialDataChangeEvent, so later clean
        /// keystrokes do not raise it again; only the ParameterSets setter clears it.
        /// </summary>
        private bool m_EventRaised = false;
        /// <summary>
        /// Backing delegate for PartialDataChangeEvent, replaced only through the compare-exchange
        /// loops in the event accessors.
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeEvent;
        /// <summary>
        /// When false, none of the error, change or warning icons or tooltips are touched, and a
        /// bad entry is reverted without cancelling the focus change.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// All four Any strings come from the same resource. Typed text is matched against them
        /// case-insensitively, and an empty range is displayed as this text.
        /// </summary>
        private readonly string m_AnyFragmentor = Properties.Resources.Any;
        private readonly string m_AnyCollisionEnergy = Properties.Resources.Any;
        /// <summary>
        /// In the ionization combo this single entry covers both NoIonMode and ElectrosprayIon.
        /// </summary>
        private readonly string m_AnyIonSource = Properties.Resources.Any;
        private readonly string m_AnyCompensationDispersionField = Properties.Resources.Any;

        /// <summary>
        /// Order matters: InitializeComponent creates the controls that
        /// AssociateControlsWithParameters tags and EnableEventHandlers subscribes to. m_PSets gets
        /// a single slot that the ParameterSets setter fills, so the control edits at most one
        /// parameter set.
        /// </summary>
        public MSChromAdvancedControl()
        {
            this.InitializeComponent();
            this.AssociateControlsWithParameters();
            this.EnableEventHandlers();

            // The tick only ends the window during which a failed entry holds focus; see
            // m_Timer_Tick.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            m_PSets = new PSetReferences[1];
        }

        #region IParamControl Members
        /// <summary>
        /// Delegates to the base class DoForcedValidation; the finally block writes the closing
        /// trace even if that call throws.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.DoForcedValidation();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Whether original and current sets are equal is decided by the base class
        /// AreAllParameterSetsEqual; no fields are compared here.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The UI is rebuilt only when the base SetParameterSetsToDefault returns true. Option
        /// lists come first because PopulateUIControl selects items and sets texts that must match
        /// them. Change icons follow, then all error icons are cleared so that
        /// ValidateCurrentParameterSet re-marks only what still fails.
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (this.SetParameterSetsToDefault())
                {
                    SetFragmentorVoltages(m_CurrentParamSet);
                    this.SetCollisionEnergy(m_CurrentParamSet);
                    SetCompensationField(m_CurrentParamSet);
                    SetDispersionField(m_CurrentParamSet);
                    SetIonizationModes(m_CurrentParamSet);
                    this.PopulateUIControl(m_CurrentParamSet);
                    this.CheckForChangesAndSetIcon();
                    this.ResetErrorState();
                    this.ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Holds the message of the last parameter that failed in CheckValidation; ResetErrorState
        /// does not clear it.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Validity comes from the base class AreCurrentSetsValid, not from the icons shown here.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return this.AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Runs the same rebuild sequence as Default, gated on the base ResetUIControl returning
        /// true. When a control is added, keep this sequence, Default and the ParameterSets setter
        /// in step.
        /// </summary>
        void IParamControl.Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (this.ResetUIControl())
                {
                    SetFragmentorVoltages(m_CurrentParamSet);
                    this.SetCollisionEnergy(m_CurrentParamSet);
                    SetCompensationField(m_CurrentParamSet);
                    SetDispersionField(m_CurrentParamSet);
                    SetIonizationModes(m_CurrentParamSet);
                    this.PopulateUIControl(m_CurrentParamSet);
                    this.CheckForChangesAndSetIcon();
                    this.ResetErrorState();
                    this.ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Single-set access is not offered: both get and set throw NotSupportedException, so
        /// callers must go through ParameterSets.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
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
        /// As with CurrentParameterSet, the original set can be reached only through ParameterSets.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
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
        /// Returns the one-slot array filled by the setter, so it reflects the last accepted pair.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            // The setter takes the first PSetReferences whose original and current sets are both
            // PSetExtractChrom and ignores the rest. A null array, or one with no such pair,
            // leaves the previous sets and controls untouched. For example, given a pair of
            // another type, then valid pair A, then valid pair B, only A is used.
            set
            {
                if (value != null)
                {
                    PSetExtractChrom originalPSet = null;
                    PSetExtractChrom currentPSet = null;
                    foreach (PSetReferences theSet in value)
                    {
                        originalPSet = theSet.OriginalPSet as PSetExtractChrom;
                        if (originalPSet != null)
                        {
                            currentPSet = theSet.CurrentPSet as PSetExtractChrom;
                            if (currentPSet != null)
                            {
                                m_OriginalParamSet = originalPSet;
                                m_CurrentParamSet = currentPSet;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // Labels are set first; ParamUIControlHelper reads
                                // m_CurrentParamSet, which has just been assigned.
                                this.DisplayLabels();

                                // Option lists are rebuilt before PopulateUIControl because it
                                // selects the ionization and expansion-mode items by their text,
                                // and those items must already be in the lists.
                                SetFragmentorVoltages(m_CurrentParamSet);
                                this.SetCollisionEnergy(m_CurrentParamSet);
                                SetCompensationField(m_CurrentParamSet);
                                SetDispersionField(m_CurrentParamSet);
                                SetIonizationModes(m_CurrentParamSet);
                                this.PopulateUIControl(m_CurrentParamSet);
                                this.CheckForChangesAndSetIcon();
                                this.ValidateCurrentParameterSet(); // need to call since the setting of boxes doesn't cause Validating to fire
                                // Re-arms the one-shot PartialDataChangeEvent for the new set, so
                                // the first keystroke after loading is reported.
                                m_EventRaised = false;

                                // after populating the UI control, attach the event handler
                                m_CurrentParamSet.ParameterChangedEvent -= new ParameterChangedEventHandler(m_CurrentParamSet_ParameterChangedEvent);
                                // Removing before adding keeps a single subscription when the same
                                // current set is assigned twice. Delegate removal matches on
                                // target and method, so the new instance removes the earlier one.
                                m_CurrentParamSet.ParameterChangedEvent += new ParameterChangedEventHandler(m_CurrentParamSet_ParameterChangedEvent);

                                // Stops at the first matching pair.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every icon and tooltip path reads this flag; changing it does not clear icons that are
        /// already shown.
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
        /// The custom accessors replace the delegate without a lock. Each pass combines or removes
        /// against a snapshot and commits only if the field still holds that snapshot; otherwise it
        /// retries with the value CompareExchange returned. Two threads subscribing at the same
        /// moment therefore both end up in the invocation list.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add
            {
                ParamControlPartialDataEventHandler notifier = m_PartialDataChangeEvent;
                ParamControlPartialDataEventHandler initialValue;
                do
                {
                    initialValue = notifier;
                    ParamControlPartialDataEventHandler combinedValue = (ParamControlPartialDataEventHandler)Delegate.Combine(initialValue, value);
                    notifier = System.Threading.Interlocked.CompareExchange(ref m_PartialDataChangeEvent, combinedValue, initialValue);
                } while (notifier != initialValue);    
            }
            remove
            {
                ParamControlPartialDataEventHandler notifier = m_PartialDataChangeEvent;
                ParamControlPartialDataEventHandler initialValue;
                do
                {
                    initialValue = notifier;
                    ParamControlPartialDataEventHandler combinedValue = (ParamControlPartialDataEventHandler)Delegate.Remove(initialValue, value);
                    notifier = System.Threading.Interlocked.CompareExchange(ref m_PartialDataChangeEvent, combinedValue, initialValue);
                } while (notifier != initialValue);    
            }
        }
        #endregion
        #region Private Member Functions
        /// <summary>
        /// Each Tag carries the parameter-set key its control edits; ThrowPartialDataChangeEvent
        /// reads the tags to choose range tooltips. m_ComboSingleWidth is not tagged here because
        /// its key depends on the expansion mode; PopulateUIControl or
        /// m_ComboSingleMzExpMode_SelectedIndexChanged sets it.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            this.m_LabelIonization.Tag = PSetExtractChrom.KeyIonizationMode;
            this.m_LabelFragmentor.Tag = PSetExtractChrom.KeyFragmentorVoltage;
            this.m_ComboFragmentor.Tag = PSetExtractChrom.KeyFragmentorVoltage;
            this.m_ComboIonization.Tag = PSetExtractChrom.KeyIonizationMode;
            this.m_ComboSingleMzExpMode.Tag = PSetExtractChrom.KeySingleMzExpansionMode;
            this.m_TextWidthLow.Tag = PSetExtractChrom.KeyAsymmetricMzWidthLow;
            this.m_TextWidthHigh.Tag = PSetExtractChrom.KeyAsymmetricMzWidthHigh;
            this.m_LabelCollisionEnergy.Tag = PSetExtractChrom.KeyCollisionEnergy;
            this.m_ComboCollisionEnergy.Tag = PSetExtractChrom.KeyCollisionEnergy;
            this.m_LabelCompensation.Tag = PSetExtractChrom.KeyCompensationField;
            this.m_ComboCompensation.Tag = PSetExtractChrom.KeyCompensationField;
            this.m_LabelDispersion.Tag = PSetExtractChrom.KeyDispersionField;
            this.m_ComboDispersion.Tag = PSetExtractChrom.KeyDispersionField;
        }

        /// <summary>
        /// Sets the group title from resources. ParamUIControlHelper sets the other labels from the
        /// current set, so this needs m_CurrentParamSet assigned.
        /// </summary>
        private void DisplayLabels()
        {
            this.m_GroupSingleMz.Text = Properties.Resources.MSChromAdvancedControl_SinglemzExpansion;
            ParamUIControlHelper.SetUIControlLables(this, m_CurrentParamSet);

        }

        /// <summary>
        /// Must mirror DisableEventHandlers line for line. PopulateUIControl calls the pair around
        /// its programmatic writes. An Enable without a matching Disable would subscribe each
        /// handler twice and run it twice per event.
        /// </summary>
        private void EnableEventHandlers()
        {
            this.m_ComboIonization.SelectedIndexChanged += new EventHandler(this.m_ComboIonization_SelectedIndexChanged);
            this.m_ComboFragmentor.Validating += new CancelEventHandler(m_ComboFragmentor_Validating);
            this.m_ComboSingleMzExpMode.SelectedIndexChanged += new EventHandler(this.m_ComboSingleMzExpMode_SelectedIndexChanged);
            this.m_ComboSingleWidth.Validating += new CancelEventHandler(m_ComboSingleWidth_Validating);
            this.m_ComboCollisionEnergy.Validating += new CancelEventHandler(this.m_ComboCollisionEnergy_Validating);
            this.m_ComboCompensation.Validating += new CancelEventHandler(this.m_ComboCompensation_Validating);
            this.m_ComboDispersion.Validating += new CancelEventHandler(this.m_ComboDispersion_Validating);
            // Every editable text control reports keystrokes through the same handler, so a
            // partial edit is signalled before Validating commits it.
            this.m_ComboFragmentor.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboSingleWidth.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_GroupSingleMz.MouseDown +=new MouseEventHandler(OnMouseDownOnGroupBox); 
            this.m_TextWidthLow.Validating += new CancelEventHandler(this.m_TextWidthLow_Validating);
            this.m_TextWidthHigh.Validating += new CancelEventHandler(this.m_TextWidthHigh_Validating);
            this.m_TextWidthLow.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_TextWidthHigh.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboCollisionEnergy.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboCompensation.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboDispersion.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// Removal uses fresh delegate instances, which match the ones added because delegate
        /// equality compares target and method.
        /// </summary>
        private void DisableEventHandlers()
        {
            this.m_ComboIonization.SelectedIndexChanged -= new EventHandler(this.m_ComboIonization_SelectedIndexChanged);
            this.m_ComboFragmentor.Validating -= new CancelEventHandler(m_ComboFragmentor_Validating);
            this.m_ComboSingleMzExpMode.SelectedIndexChanged -= new EventHandler(this.m_ComboSingleMzExpMode_SelectedIndexChanged);
            this.m_ComboSingleWidth.Validating -= new CancelEventHandler(m_ComboSingleWidth_Validating);
            this.m_ComboCollisionEnergy.Validating -= new CancelEventHandler(this.m_ComboCollisionEnergy_Validating);
            this.m_ComboCompensation.Validating -= new CancelEventHandler(this.m_ComboCompensation_Validating);
            this.m_ComboDispersion.Validating -= new CancelEventHandler(this.m_ComboDispersion_Validating);
            this.m_ComboFragmentor.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboSingleWidth.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_GroupSingleMz.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_TextWidthLow.Validating -= new CancelEventHandler(this.m_TextWidthLow_Validating);
            this.m_TextWidthHigh.Validating -= new CancelEventHandler(this.m_TextWidthHigh_Validating);
            this.m_TextWidthLow.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_TextWidthHigh.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboCollisionEnergy.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboCompensation.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboDispersion.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// Rebuilds the fragmentor list. The Any entry is added whether or not the parameter
        /// applies. When it applies, each voltage the set reports follows, formatted with the UI
        /// culture so CreateRange can parse it back. When it does not apply, the combo is disabled
        /// holding only Any, and its icons are cleared.
        /// </summary>
        private void SetFragmentorVoltages(PSetExtractChrom paramSet)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.m_ComboFragmentor.Items.Clear();
                // Precondition: this key maps to a RangeParameter, since Applicable is read right
                // after the cast.
                RangeParameter voltageParam = paramSet[PSetExtractChrom.KeyFragmentorVoltage] as RangeParameter;
                // contains the "any" string as the first entry, see IDE 25197
                m_ComboFragmentor.Items.Add(m_AnyFragmentor);
                // A disabled combo keeps no stale marker, because its icons are cleared here.
                if (!voltageParam.Applicable)
                {
                    m_ComboFragmentor.Enabled = false;
                    ClearIcons(m_ComboFragmentor);
                }
                else
                {
                    m_ComboFragmentor.Enabled = true;
                    // A null list from GetFragmentorVolages leaves an enabled combo holding only
                    // the Any entry, so the user can still type a range.
                    if (null != paramSet.GetFragmentorVolages())
                    {
                        ICoreList<double> fragParams = paramSet.GetFragmentorVolages();
                        for (int x = 0; x < fragParams.Count; ++x)
                        {
                            // Example: 150.5 becomes "150.5" under an English UI culture and
                            // "150,5" under a German one; the same culture is used when the text
                            // is parsed back.
                            string fragmentorValue = fragParams[x].ToString(CultureInfo.CurrentUICulture);
                            this.m_ComboFragmentor.Items.Add(fragmentorValue);
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Same pattern as SetFragmentorVoltages, applied to the compensation field with float
        /// values from GetCompensationFieldValues. Compensation and dispersion share one Any
        /// string.
        /// </summary>
        private void SetCompensationField(PSetExtractChrom paramSet)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.m_ComboCompensation.Items.Clear();
                RangeParameter compensationParam = paramSet[PSetExtractChrom.KeyCompensationField] as RangeParameter;
                // contains the "any" string as the first entry, see IDE 25197
                m_ComboCompensation.Items.Add(m_AnyCompensationDispersionField);
                if (!compensationParam.Applicable)
                {
                    m_ComboCompensation.Enabled = false;
                    ClearIcons(m_ComboCompensation);
                }
                else
                {
                    m_ComboCompensation.Enabled = true;

                    // Fetched once and null-checked; a null list leaves the combo enabled with
                    // only the Any entry.
                    IList<float> fields = paramSet.GetCompensationFieldValues();
                    if (null != fields)
                    {
                        for (int x = 0; x < fields.Count; ++x)
                        {
                            string compensationValue = fields[x].ToString(CultureInfo.CurrentUICulture);
                            this.m_ComboCompensation.Items.Add(compensationValue);
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Mirror of SetCompensationField for the dispersion field; keep the two in step.
        /// </summary>
        private void SetDispersionField(PSetExtractChrom paramSet)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.m_ComboDispersion.Items.Clear();
                RangeParameter dispersionParam = paramSet[PSetExtractChrom.KeyDispersionField] as RangeParameter;
                // contains the "any" string as the first entry, see IDE 25197
                m_ComboDispersion.Items.Add(m_AnyCompensationDispersionField);
                if (!dispersionParam.Applicable)
                {
                    m_ComboDispersion.Enabled = false;
                    ClearIcons(m_ComboDispersion);
                }
                else
                {
                    m_ComboDispersion.Enabled = true;

                    IList<float> fields = paramSet.GetDispersionFieldValues();
                    if (null != fields)
                    {
                        for (int x = 0; x < fields.Count; ++x)
                        {
                            string dispersionValue = fields[x].ToString(CultureInfo.CurrentUICulture);
                            this.m_ComboDispersion.Items.Add(dispersionValue);
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Collision energy is built differently from the other range lists. When it does not
        /// apply, the combo holds only Any and is disabled. When it applies, Any is added after the
        /// energies, but only if GetCollisionEnergies returned a list; a null list leaves the combo
        /// empty yet enabled.
        /// </summary>
        private void SetCollisionEnergy(PSetExtractChrom paramSet)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.m_ComboCollisionEnergy.Items.Clear();
                RangeParameter energyParam = paramSet[PSetExtractChrom.KeyCollisionEnergy] as RangeParameter;
                if (!energyParam.Applicable)
                {
                    this.m_ComboCollisionEnergy.Items.Add(m_AnyCollisionEnergy);
                    m_ComboCollisionEnergy.Enabled = false;
                    ClearIcons(m_ComboCollisionEnergy);
                }
                else
                {
                    m_ComboCollisionEnergy.Enabled = true;

                    if (null != paramSet.GetCollisionEnergies())
                    {
                        ICoreList<double> collisionEnergies = paramSet.GetCollisionEnergies();
                        // Sort runs before the values are formatted, so the dropdown follows the
                        // sorted order rather than the order in which the set returned the
                        // energies.
                        collisionEnergies.Sort();
                        for (int x = 0; x < collisionEnergies.Count; ++x)
                        {
                            string energyValue = collisionEnergies[x].ToString(CultureInfo.CurrentUICulture);
                            this.m_ComboCollisionEnergy.Items.Add(energyValue);
                        }
                        // contains the "any" string as the last entry, see IDE 25197
                        this.m_ComboCollisionEnergy.Items.Add(m_AnyCollisionEnergy);
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Lists ionization sources only when the parameter restricts values to its choices;
        /// otherwise the combo is left empty. NoIonMode and ElectrosprayIon collapse into one Any
        /// entry, placed where the first of them appears in ValueChoices.
        /// </summary>
        private void SetIonizationModes(PSetExtractChrom paramSet)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Guards the single Any entry: when both NoIonMode and ElectrosprayIon appear in
                // ValueChoices, only the first one adds it.
                bool isAnySouceAdded = false;
                this.m_ComboIonization.Items.Clear();
                EnumParameter<IonizationMode> enumParam = paramSet[PSetExtractChrom.KeyIonizationMode] as EnumParameter<IonizationMode>;
                if (enumParam.RestrictValueToChoices == true)
                {
                    // m_ComboIonization_SelectedIndexChanged maps the combo index back to
                    // ValueChoices by this order, so the items must keep the order of ValueChoices.
                    IonizationMode[] enumValues = enumParam.ValueChoices;
                    for (int x = 0; x < enumValues.Length; ++x)
                    {
                        if (enumValues[x] == IonizationMode.NoIonMode || enumValues[x] == IonizationMode.ElectrosprayIon) 
                        {
                            if (!isAnySouceAdded)
                            {
                                this.m_ComboIonization.Items.Add(m_AnyIonSource);
                                isAnySouceAdded = true;
                            }
                        }
                        else if (enumValues[x] == IonizationMode.NanoSpray)
                        {
                            // NanoSpray text is built with the same call as the other modes,
                            // except that the final argument is passed as false.
                            this.m_ComboIonization.Items.Add(BaseUtilities.GetEnumString(enumValues[x], DataValueType.UnknownType, StringType.UILanguage, StringCasing.Upper, false));
                        }
                        else
                        {
                            this.m_ComboIonization.Items.Add(BaseUtilities.GetEnumString(enumValues[x], DataValueType.UnknownType, StringType.UILanguage, StringCasing.Upper, true));
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The item order is a contract with m_ComboSingleMzExpMode_SelectedIndexChanged: index 0
        /// is Symmetric, 1 is Ppm, 2 is Asymmetric. PopulateUIControl selects the item using the
        /// same GetEnumString text, so both places must build that text the same way.
        /// </summary>
        private void FillSingleMzExpansionModes()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                m_ComboSingleMzExpMode.Items.Clear();
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.Symmetric, true));
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.Ppm, true));
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.Asymmetric, true));
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Preset values for the editable width combo. Symmetric gets per-side m/z widths from 0.1
        /// to 1, and Ppm gets ppm widths from 10 to 500. Asymmetric leaves the list empty, because
        /// in that mode the combo is hidden and the two text boxes are used instead.
        /// </summary>
        private void FillSingleMzWidthValues(PSetExtractChrom paramSet)
        {
            m_ComboSingleWidth.Items.Clear();
            if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.Symmetric)
            {
                m_ComboSingleWidth.Items.AddRange(new object[] {0.1, 0.2, 0.5, 1d});
            }
            else if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.Ppm)
            {
                m_ComboSingleWidth.Items.AddRange(new object[] {10, 20, 50, 100, 200, 500});
            }
        }

        /// <summary>
        /// The combo index is mapped to ValueChoices, counting NoIonMode and ElectrosprayIon as the
        /// single "Any" entry.
        /// </summary>
        private void m_ComboIonization_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mapping below inverts the item order SetIonizationModes built, so the two loops
            // must stay in step.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int index = this.m_ComboIonization.SelectedIndex;
                EnumParameter<IonizationMode> enumParam = m_CurrentParamSet[PSetExtractChrom.KeyIonizationMode] as EnumParameter<IonizationMode>;
                // With unrestricted choices the combo is empty and nothing is stored, but icons
                // and validation are still refreshed.
                if (enumParam.RestrictValueToChoices == true)
                {
                    IonizationMode[] enumValues = enumParam.ValueChoices;
                    // item counts combo entries seen so far and starts at -1, so the first counted
                    // choice is entry 0. Example: with ValueChoices NoIonMode, ElectrosprayIon,
                    // NanoSpray, the combo holds Any and the NanoSpray entry. Index 0 matches at
                    // NoIonMode. Index 1 passes ElectrosprayIon without counting it and matches at
                    // NanoSpray.
                    int item = -1;
                    bool isAnySourceCounted = false;
                    for (int x = 0; x < enumValues.Length; ++x)
                    {
                        bool isAnySource = enumValues[x] == IonizationMode.NoIonMode || enumValues[x] == IonizationMode.ElectrosprayIon;
                        // A choice in the Any group advances the counter only the first time,
                        // matching the single Any entry. Picking Any therefore stores whichever of
                        // the two modes comes first in ValueChoices.
                        if (!isAnySource || !isAnySourceCounted)
                        {
                            ++item;
                        }
                        if (isAnySource)
                        {
                            isAnySourceCounted = true;
                        }
                        if (item == index)
                        {
                            m_CurrentParamSet.IonizationMode = enumValues[x];
                            break;
                        }
                    }
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Parses a single value or a min-max range, where '-' serves as both separator and minus
        /// sign. It splits the text into at most four pieces and decides by which pieces are empty.
        /// Traces: "150" gives 150..150; "10-100" gives 10..100; "-5" gives -5..-5; "-5-10" gives
        /// -5..10; "10--5" gives 10..-5; "-10--5" gives -10..-5. Numbers are parsed with the UI
        /// culture, and an unparseable piece throws FormatException, which the Validating handlers
        /// catch.
        /// </summary>
        private IRange CreateRange(string userstring)
        {
            IRange range = null;
            // The limit of four keeps any further dashes in the last piece: "1-2-3-4-5" splits
            // into 1, 2, 3 and "4-5", which is rejected below because its first piece is not
            // empty.
            string[] substrings = userstring.Split(new char[] { '-' }, 4, StringSplitOptions.None);
            double v1;
            if (substrings.Length == 1)
            {
                v1 = System.Convert.ToDouble(substrings[0], CultureInfo.CurrentUICulture);
                range = new MinMaxRange(v1, v1);
            }
            else if (substrings.Length == 2)
            {
                // An empty first piece means the text began with a minus sign, so the single
                // number is negated.
                if (substrings[0] == "")
                {
                    v1 = System.Convert.ToDouble(substrings[1], CultureInfo.CurrentUICulture);
                    range = new MinMaxRange(-v1, -v1);
                }
                else
                {
                    // A trailing dash, as in "10-", leaves an empty second piece, and converting
                    // it throws FormatException.
                    v1 = System.Convert.ToDouble(substrings[0], CultureInfo.CurrentUICulture);
                    double v2 = System.Convert.ToDouble(substrings[1], CultureInfo.CurrentUICulture);
                    range = new MinMaxRange(v1, v2);
                }
            }
            else if (substrings.Length == 3)
            {
                if (substrings[0] == "")
                {
                    v1 = System.Convert.ToDouble(substrings[1], CultureInfo.CurrentUICulture);
                    double v2 = System.Convert.ToDouble(substrings[2], CultureInfo.CurrentUICulture);
                    range = new MinMaxRange(-v1, v2);
                }
                else
                {
                    v1 = System.Convert.ToDouble(substrings[0], CultureInfo.CurrentUICulture);
                    // Three pieces with a non-empty first piece are valid only as a min followed
                    // by a negative max. "10-20-30" has a non-empty middle piece and is rejected.
                    if (substrings[1] == "")
                    {
                        double v2 = System.Convert.ToDouble(substrings[2], CultureInfo.CurrentUICulture);
                        range = new MinMaxRange(v1, -v2);
                    }
                    else
                    {
                        throw new FormatException();
                    }
                }
            }
            else if (substrings.Length == 4)
            {
                // Four pieces are valid only as a negative min and a negative max, as in "-10--5";
                // anything else, such as "1-2-3-4", is rejected.
                if (substrings[0] == "" && substrings[2] == "")
                {
                    v1 = System.Convert.ToDouble(substrings[1], CultureInfo.CurrentUICulture);
                    double v2 = System.Convert.ToDouble(substrings[3], CultureInfo.CurrentUICulture);
                    range = new MinMaxRange(-v1, -v2);
                }
                else
                {
                    throw new FormatException();
                }
            }
            // Split with a limit of four returns one to four pieces, and each count either sets
            // range or throws, so a returned range is never null.
            return range;
        }

        /// <summary>
        /// Empty text, or the Any text in any letter case, yields an empty MinMaxRange, meaning no
        /// restriction, which is displayed as Any. Other text goes through CreateRange. In both
        /// cases the unit, value type and precision of the set's current fragmentor voltage are
        /// copied onto the new range, so a typed value keeps the parameter's formatting.
        /// </summary>
        private IRange CreateFragmentorVoltageRange(string userstring)
        {
            IRange range = null;
            if (userstring == "" || userstring.ToLower(CultureInfo.CurrentUICulture) == m_AnyFragmentor.ToLower(CultureInfo.CurrentUICulture))
            {
                range = new MinMaxRange();
            }
            else
            {
                range = CreateRange(userstring);
            }
            // preserve the original param units, etc. See IDE 22358
            range.DataUnit = m_CurrentParamSet.FragmentorVoltage.DataUnit;
            range.DataValueType = m_CurrentParamSet.FragmentorVoltage.DataValueType;
            range.PrecisionType = m_CurrentParamSet.FragmentorVoltage.PrecisionType;
            range.PrecisionDigits = m_CurrentParamSet.FragmentorVoltage.PrecisionDigits;
            return range;
        }

        /// <summary>
        /// Same as CreateFragmentorVoltageRange, for collision energy. PopulateUIControl and the
        /// parameter-changed handler also call it with the Any text to build an empty range for
        /// MS-level data.
        /// </summary>
        private IRange CreateCollisionEnergyRange(string userstring)
        {
            IRange range = null;
            if (userstring == "" || userstring.ToLower(CultureInfo.CurrentUICulture) == m_AnyCollisionEnergy.ToLower(CultureInfo.CurrentUICulture))
            {
                range = new MinMaxRange();
            }
            else
            {
                range = CreateRange(userstring);
            }
            // preserve the original param units, etc. See IDE 22358
            range.DataUnit = m_CurrentParamSet.CollisionEnergy.DataUnit;
            range.DataValueType = m_CurrentParamSet.CollisionEnergy.DataValueType;
            range.PrecisionType = m_CurrentParamSet.CollisionEnergy.PrecisionType;
            range.PrecisionDigits = m_CurrentParamSet.CollisionEnergy.PrecisionDigits;
            return range;
        }

        /// <summary>
        /// Compensation-field variant; it shares the Any string with the dispersion variant.
        /// </summary>
        private IRange CreateCompensationFieldRange(string userstring)
        {
            IRange range = null;
            if (userstring == "" || userstring.ToLower(CultureInfo.CurrentUICulture) == m_AnyCompensationDispersionField.ToLower(CultureInfo.CurrentUICulture))
            {
                range = new MinMaxRange();
            }
            else
            {
                range = CreateRange(userstring);
            }
            // preserve the original param units, etc. See IDE 22358
            range.DataUnit = m_CurrentParamSet.CompensationField.DataUnit;
            range.DataValueType = m_CurrentParamSet.CompensationField.DataValueType;
            range.PrecisionType = m_CurrentParamSet.CompensationField.PrecisionType;
            range.PrecisionDigits = m_CurrentParamSet.CompensationField.PrecisionDigits;
            return range;
        }

        /// <summary>
        /// Dispersion-field variant; identical except for the parameter whose metadata is copied.
        /// </summary>
        private IRange CreateDispersionFieldRange(string userstring)
        {
            IRange range = null;
            if (userstring == "" || userstring.ToLower(CultureInfo.CurrentUICulture) == m_AnyCompensationDispersionField.ToLower(CultureInfo.CurrentUICulture))
            {
                range = new MinMaxRange();
            }
            else
            {
                range = CreateRange(userstring);
            }
            // preserve the original param units, etc. See IDE 22358
            range.DataUnit = m_CurrentParamSet.DispersionField.DataUnit;
            range.DataValueType = m_CurrentParamSet.DispersionField.DataValueType;
            range.PrecisionType = m_CurrentParamSet.DispersionField.PrecisionType;
            range.PrecisionDigits = m_CurrentParamSet.DispersionField.PrecisionDigits;
            return range;
        }

        /// <summary>
        /// An empty range displays as Any. Otherwise the MinMaxRange text is returned: the extended
        /// form for the original-value tooltip in CheckForChangesAndSetIcon, the plain form for the
        /// combo text. A non-empty value must be a MinMaxRange. The digit count returned through
        /// numPlaces is not used.
        /// </summary>
        private string GetCompensationDispersionString(IRange value, bool extended)
        {
            string rangestring;
            if (value.IsEmpty())
            {
                rangestring = m_AnyCompensationDispersionField;
            }
            else
            {
                MinMaxRange range = value as MinMaxRange;
                int numPlaces;
                if (extended)
                {
                    rangestring = range.ExtendedValueString(false, out numPlaces);
                }
                else
                {
                    rangestring = range.ValueString(false, out numPlaces);
                }
            }
            return rangestring;
        }

        /// <summary>
        /// Commits typed compensation text when the combo loses focus. It remembers the current
        /// value, parses the text and writes the result into the set, where the setter may reject
        /// it with a SystemException. It then refreshes change icons and validation. On failure the
        /// old value and its text are restored, and a warning icon and tooltip explain the rejected
        /// text. With icons shown, focus is also held and m_Timer started.
        /// </summary>
        private void m_ComboCompensation_Validating(object sender, CancelEventArgs e)
        {
            string uservaluestring = m_ComboCompensation.Text;
            IRange originalvalue = m_CurrentParamSet.CompensationField;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                IRange newvalue = CreateCompensationFieldRange(uservaluestring);
                m_CurrentParamSet.CompensationField = newvalue;
                // Empty text or Any produces an empty range, and the text is normalised so an
                // empty entry reads Any.
                if (m_CurrentParamSet.CompensationField.IsEmpty())
                {
                    m_ComboCompensation.Text = m_AnyCompensationDispersionField;
                }
                // Handles a second Validating on the same text while a warning is up. The text
                // equals the display string of the restored value, so the warning came from the
                // last failure. While m_Timer runs, focus stays in place so the user sees the
                // warning. After the tick, the warning is cleared and the value is accepted.
                if (m_ShowErrorProviderIcons && uservaluestring == GetCompensationDispersionString(m_CurrentParamSet.CompensationField, false) && m_WarningProvider.GetError(m_ComboCompensation) != "")
                {
                    if (!m_Timer.Enabled)
                    {
                        m_WarningProvider.SetError(m_ComboCompensation, string.Empty);
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                // FormatException has to be caught before SystemException, from which it derives.
                // This branch appends the allowed limits from the original set to the message,
                // while the general branch shows the exception message instead.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught);
                m_CurrentParamSet.CompensationField = originalvalue;
                // The combo shows the restored value in display form; the rejected text appears
                // only in the warning.
                m_ComboCompensation.Text = GetCompensationDispersionString(originalvalue, false);
                ClearIcons(m_ComboCompensation);
                string limitstring = string.Format(CultureInfo.CurrentUICulture, "{0}{1}", Properties.Resources.MSChromAdvancedControl_ValMustBe, m_OriginalParamSet[PSetExtractChrom.KeyCompensationField].LimitString(true));
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboCompensation, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboCompensation, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    // Opens the timer window: while the timer is enabled, a repeat Validating on
                    // the restored text is cancelled again by the check above.
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
            catch (SystemException systemex)
            {
                // Reached when the setter or the range code rejects the value with any other
                // SystemException, such as an ArgumentException; the exception message replaces
                // the limit text.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, systemex.Message);
                m_CurrentParamSet.CompensationField = originalvalue;
                m_ComboCompensation.Text = GetCompensationDispersionString(originalvalue, false);
                ClearIcons(m_ComboCompensation);
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboCompensation, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboCompensation, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Same commit, restore and focus-holding flow as m_ComboCompensation_Validating, for the
        /// dispersion field; change both together.
        /// </summary>
        private void m_ComboDispersion_Validating(object sender, CancelEventArgs e)
        {
            string uservaluestring = m_ComboDispersion.Text;
            IRange originalvalue = m_CurrentParamSet.DispersionField;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                IRange newvalue = CreateDispersionFieldRange(uservaluestring);
                m_CurrentParamSet.DispersionField = newvalue;
                if (m_CurrentParamSet.DispersionField.IsEmpty())
                {
                    m_ComboDispersion.Text = m_AnyCompensationDispersionField;
                }
                if (m_ShowErrorProviderIcons && uservaluestring == GetCompensationDispersionString(m_CurrentParamSet.DispersionField, false) && m_WarningProvider.GetError(m_ComboDispersion) != "")
                {
                    if (!m_Timer.Enabled)
                    {
                        m_WarningProvider.SetError(m_ComboDispersion, string.Empty);
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught);
                m_CurrentParamSet.DispersionField = originalvalue;
                m_ComboDispersion.Text = GetCompensationDispersionString(originalvalue, false);
                ClearIcons(m_ComboDispersion);
                // Limits are read from the original set, not the current one, so they describe the
                // baseline parameter.
                string limitstring = string.Format(CultureInfo.CurrentUICulture, "{0}{1}", Properties.Resources.MSChromAdvancedControl_ValMustBe, m_OriginalParamSet[PSetExtractChrom.KeyDispersionField].LimitString(true));
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboDispersion, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboDispersion, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
            catch (SystemException systemex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, systemex.Message);
                m_CurrentParamSet.DispersionField = originalvalue;
                m_ComboDispersion.Text = GetCompensationDispersionString(originalvalue, false);
                ClearIcons(m_ComboDispersion);
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboDispersion, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboDispersion, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Display text for a fragmentor range: an empty range shows as Any, and other ranges
        /// follow the same formatting rule as GetCompensationDispersionString.
        /// </summary>
        private string GetFragmentorString(IRange fragmentorVoltage, bool extended)
        {
            string rangestring;
            if (fragmentorVoltage.IsEmpty())
            {
                rangestring = m_AnyFragmentor;
            }
            else
            {
                MinMaxRange range = fragmentorVoltage as MinMaxRange;
                int numPlaces;
                if (extended)
                {
                    rangestring = range.ExtendedValueString(false, out numPlaces);
                }
                else
                {
                    rangestring = range.ValueString(false, out numPlaces);
                }
            }
            return rangestring;
        }

        /// <summary>
        /// Collision-energy counterpart of GetFragmentorString.
        /// </summary>
        private string GetCollisionEnergyString(IRange collisionEnergy, bool extended)
        {
            string rangestring;
            if (collisionEnergy.IsEmpty())
            {
                rangestring = m_AnyCollisionEnergy;
            }
            else
            {
                MinMaxRange range = collisionEnergy as MinMaxRange;
                int numPlaces;
                if (extended)
                {
                    rangestring = range.ExtendedValueString(false, out numPlaces);
                }
                else
                {
                    rangestring = range.ValueString(false, out numPlaces);
                }
            }
            return rangestring;
        }

        /// <summary>
        /// Fragmentor-voltage version of the range Validating flow: parse, write, refresh icons and
        /// validation, or restore and warn.
        /// </summary>
        private void m_ComboFragmentor_Validating(object sender, CancelEventArgs e)
        {
            string uservaluestring = m_ComboFragmentor.Text;
            IRange originalvalue = m_CurrentParamSet.FragmentorVoltage;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                IRange newvalue = CreateFragmentorVoltageRange(uservaluestring);
                m_CurrentParamSet.FragmentorVoltage = newvalue;
                // After an empty or Any entry the text is replaced with the Any string, so
                // lower-case input is redisplayed as the resource text.
                if (m_CurrentParamSet.FragmentorVoltage.IsEmpty())
                {
                    m_ComboFragmentor.Text = m_AnyFragmentor;
                }
                // Example: after "abc" is rejected, the text is reset to the previous value, say
                // "120". Leaving the box again while the timer runs compares "120" with the
                // current value's text, finds the warning and cancels again.
                if (m_ShowErrorProviderIcons && uservaluestring == GetFragmentorString(m_CurrentParamSet.FragmentorVoltage, false) && m_WarningProvider.GetError(m_ComboFragmentor) != "")
                {
                    if (!m_Timer.Enabled)
                    {
                        m_WarningProvider.SetError(m_ComboFragmentor, string.Empty);
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught);
                m_CurrentParamSet.FragmentorVoltage = originalvalue;
                m_ComboFragmentor.Text = GetFragmentorString(originalvalue, false);
                ClearIcons(m_ComboFragmentor);
                // LimitString(true) on the original parameter supplies the allowed range, which is
                // appended to the prefix resource.
                string limitstring = string.Format(CultureInfo.CurrentUICulture, "{0}{1}", Properties.Resources.MSChromAdvancedControl_ValMustBe, m_OriginalParamSet[PSetExtractChrom.KeyFragmentorVoltage].LimitString(true));
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboFragmentor, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboFragmentor, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
            catch (SystemException systemex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, systemex.Message);
                m_CurrentParamSet.FragmentorVoltage = originalvalue;
                m_ComboFragmentor.Text = GetFragmentorString(originalvalue, false);
                ClearIcons(m_ComboFragmentor);
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboFragmentor, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboFragmentor, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Collision-energy version of the flow; m_CurrentParamSet_ParameterChangedEvent detaches
        /// this handler while it rewrites the combo.
        /// </summary>
        private void m_ComboCollisionEnergy_Validating(object sender, CancelEventArgs e)
        {
            string uservaluestring = m_ComboCollisionEnergy.Text;
            IRange originalvalue = m_CurrentParamSet.CollisionEnergy;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                IRange newvalue = CreateCollisionEnergyRange(uservaluestring);
                m_CurrentParamSet.CollisionEnergy = newvalue;
                if (m_CurrentParamSet.CollisionEnergy.IsEmpty())
                {
                    m_ComboCollisionEnergy.Text = m_AnyCollisionEnergy;
                }
                if (m_ShowErrorProviderIcons && uservaluestring == GetCollisionEnergyString(m_CurrentParamSet.CollisionEnergy, false) && m_WarningProvider.GetError(m_ComboCollisionEnergy) != "")
                {
                    if (!m_Timer.Enabled)
                    {
                        m_WarningProvider.SetError(m_ComboCollisionEnergy, string.Empty);
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught);
                m_CurrentParamSet.CollisionEnergy = originalvalue;
                m_ComboCollisionEnergy.Text = GetCollisionEnergyString(originalvalue, false);
                ClearIcons(m_ComboCollisionEnergy);
                string limitstring = string.Format(CultureInfo.CurrentUICulture,"{0}{1}", Properties.Resources.MSChromAdvancedControl_ValMustBe, m_OriginalParamSet[PSetExtractChrom.KeyCollisionEnergy].LimitString(true));
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboCollisionEnergy, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboCollisionEnergy, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
            catch (SystemException systemex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, systemex.Message);
                m_CurrentParamSet.CollisionEnergy = originalvalue;
                m_ComboCollisionEnergy.Text = GetCollisionEnergyString(originalvalue, false);
                ClearIcons(m_ComboCollisionEnergy);
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboCollisionEnergy, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboCollisionEnergy, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Switch indices follow the item order built by FillSingleMzExpansionModes. Symmetric and
        /// Ppm reuse the single width combo: each retags it with the key it now edits and reloads
        /// its presets and text. Asymmetric shows the low and high text boxes instead. Any other
        /// index, such as -1 with nothing selected, changes nothing in the switch but still runs
        /// the updates below.
        /// </summary>
        private void m_ComboSingleMzExpMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = m_ComboSingleMzExpMode.SelectedIndex;
            switch (index)
            {
                case 0:
                    m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.Symmetric;
                    this.FillSingleMzWidthValues(m_CurrentParamSet);
                    m_ComboSingleWidth.Tag = PSetExtractChrom.KeySingleMzWidth;
                    // The Tag is switched before any later Validating on the combo reads it to
                    // find the parameter to write.
                    m_ComboSingleWidth.Text = (m_CurrentParamSet[PSetExtractChrom.KeySingleMzWidth] as DoubleParameter).ValueString;
                    this.ChangeVisible(false);
                    break;

                case 1:
                    m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.Ppm;
                    this.FillSingleMzWidthValues(m_CurrentParamSet);
                    m_ComboSingleWidth.Tag = PSetExtractChrom.KeySinglePpmWidth;
                    m_ComboSingleWidth.Text = (m_CurrentParamSet[PSetExtractChrom.KeySinglePpmWidth] as DoubleParameter).ValueString;
                    this.ChangeVisible(false);
                    break;

                case 2:
                    m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.Asymmetric;
                    m_TextWidthLow.Text = (m_CurrentParamSet[PSetExtractChrom.KeyAsymmetricMzWidthLow] as DoubleParameter).ValueString;
                    m_TextWidthHigh.Text = (m_CurrentParamSet[PSetExtractChrom.KeyAsymmetricMzWidthHigh] as DoubleParameter).ValueString;
                    this.ChangeVisible(true);
                    break;
            }
            // UIControlUtilities receives each range collection together with the new mode and all
            // four width values: first the include-mass ranges, then the m/z-of-interest filter.
            UIControlUtilities.UpdateMassesOnExpansionModeChange(m_CurrentParamSet.IncludeMassRanges, m_CurrentParamSet.SingleMzExpansionMode, m_CurrentParamSet.SingleMzWidth, m_CurrentParamSet.SinglePpmWidth, m_CurrentParamSet.AsymmetricMzWidthHigh, m_CurrentParamSet.AsymmetricMzWidthLow);
            UIControlUtilities.UpdateMassesOnExpansionModeChange(m_CurrentParamSet.MzOfInterestFilter, m_CurrentParamSet.SingleMzExpansionMode, m_CurrentParamSet.SingleMzWidth, m_CurrentParamSet.SinglePpmWidth, m_CurrentParamSet.AsymmetricMzWidthHigh, m_CurrentParamSet.AsymmetricMzWidthLow);
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Commits the high asymmetric width. UIControlUtilities.AssignDoubleParameter writes the
        /// text into the parameter named by the box's Tag, and the asymmetric ranges in both
        /// collections then take the new spans. On failure the old number and text are restored and
        /// the ranges are recomputed from them, so the collections and the box agree again.
        /// </summary>
        private void m_TextWidthHigh_Validating(object sender, CancelEventArgs e)
        {
            string uservaluestring = m_TextWidthHigh.Text;
            double originalout = m_CurrentParamSet.AsymmetricMzWidthHigh;
            // The display string is kept alongside the number so the text can be restored in the
            // parameter's own format.
            string originaltext = (m_CurrentParamSet[PSetExtractChrom.KeyAsymmetricMzWidthHigh] as DoubleParameter).ValueString;
            try
            {
                UIControlUtilities.AssignDoubleParameter(m_CurrentParamSet, m_TextWidthHigh);
                this.UpdateCenterWidthMassRanges();
                // For unchanged text, HandleWarnings decides whether focus may leave. When it
                // returns false, focus stays and the icon and validation refresh is skipped.
                if (m_ShowErrorProviderIcons && uservaluestring == originaltext && !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TextWidthHigh))
                {
                    e.Cancel = true;
                    return;
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                m_CurrentParamSet.AsymmetricMzWidthHigh = originalout;
                // Ranges are recomputed from the restored value, so they match it even if the
                // failure came after they were updated.
                this.UpdateCenterWidthMassRanges();
                m_TextWidthHigh.Text = originaltext;
                if (m_ShowErrorProviderIcons)
                {
                    string limitstring = string.Format(CultureInfo.CurrentUICulture, "{0}{1}", Properties.Resources.MSChromAdvancedControl_ValMustBe, m_OriginalParamSet[PSetExtractChrom.KeyAsymmetricMzWidthHigh].LimitString(true));
                    ClearIcons(m_TextWidthHigh);
                    m_WarningProvider.SetError(m_TextWidthHigh, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthHigh, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
            catch (SystemException systemex)
            {
                m_CurrentParamSet.AsymmetricMzWidthHigh = originalout;
                this.UpdateCenterWidthMassRanges();
                m_TextWidthHigh.Text = originaltext;
                if (m_ShowErrorProviderIcons)
                {
                    ClearIcons(m_TextWidthHigh);
                    m_WarningProvider.SetError(m_TextWidthHigh, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthHigh, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Low-width twin of m_TextWidthHigh_Validating; keep the two in step.
        /// </summary>
        private void m_TextWidthLow_Validating(object sender, CancelEventArgs e)
        {
            string uservaluestring = m_TextWidthLow.Text;
            double originalout = m_CurrentParamSet.AsymmetricMzWidthLow;
            string originaltext = (m_CurrentParamSet[PSetExtractChrom.KeyAsymmetricMzWidthLow] as DoubleParameter).ValueString;
            try
            {
                UIControlUtilities.AssignDoubleParameter(m_CurrentParamSet, m_TextWidthLow);
                this.UpdateCenterWidthMassRanges();
                if (m_ShowErrorProviderIcons && uservaluestring == originaltext && !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TextWidthLow))
                {
                    e.Cancel = true;
                    return;
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                m_CurrentParamSet.AsymmetricMzWidthLow = originalout;
                this.UpdateCenterWidthMassRanges();
                m_TextWidthLow.Text = originaltext;
                if (m_ShowErrorProviderIcons)
                {
                    string limitstring = string.Format(CultureInfo.CurrentUICulture, "{0}{1}", Properties.Resources.MSChromAdvancedControl_ValMustBe, m_OriginalParamSet[PSetExtractChrom.KeyAsymmetricMzWidthLow].LimitString(true));
                    ClearIcons(m_TextWidthLow);
                    m_WarningProvider.SetError(m_TextWidthLow, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthLow, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
            catch (SystemException systemex)
            {
                m_CurrentParamSet.AsymmetricMzWidthLow = originalout;
                this.UpdateCenterWidthMassRanges();
                m_TextWidthLow.Text = originaltext;
                if (m_ShowErrorProviderIcons)
                {
                    ClearIcons(m_TextWidthLow);
                    m_WarningProvider.SetError(m_TextWidthLow, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthLow, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
        }

        // Update the range
        private void CheckUpdateRange(RangeCollection rangeColl, int rangeIndex)
        {
                // Exact type checks, so a subclass of one of these range types is left unchanged,
                // as are all other range types. The set holds symmetric widths per side: a
                // SingleMzWidth of 0.5 gives a CenterWidthRange Width of 1.0, and a SinglePpmWidth
                // of 20 gives a WidthPpm of 40. Asymmetric spans are copied unchanged.
                if (rangeColl[rangeIndex].GetType() == typeof(CenterWidthRange))
                {
                    CenterWidthRange cwMass = rangeColl[rangeIndex] as CenterWidthRange;
                    cwMass.Width = m_CurrentParamSet.SingleMzWidth * 2;  // note center/width uses total width
                }
                else if (rangeColl[rangeIndex].GetType() == typeof(CenterWidthPpmRange))
                {
                    CenterWidthPpmRange cwMass = rangeColl[rangeIndex] as CenterWidthPpmRange;
                    cwMass.WidthPpm = m_CurrentParamSet.SinglePpmWidth * 2;  // note center/width uses total width
                }
                else if (rangeColl[rangeIndex].GetType() == typeof(AsymmetricRange))
                {
                    AsymmetricRange amMass = rangeColl[rangeIndex] as AsymmetricRange;
                    amMass.LowSpan = m_CurrentParamSet.AsymmetricMzWidthLow;
                    amMass.HighSpan = m_CurrentParamSet.AsymmetricMzWidthHigh;
                }
        }

        // Iterate through each IncludeMassRanges and MzOfInterestFilter
        private void UpdateCenterWidthMassRanges()
        {
            // Every range in both collections is updated from the current widths, whatever the
            // active expansion mode, because CheckUpdateRange chooses by each range's own type.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                RangeCollection includeMasses = m_CurrentParamSet.IncludeMassRanges;
                for (int x = 0; x < includeMasses.Count; ++x)
                {
                   CheckUpdateRange(includeMasses, x);
                }
                // The collection is assigned back through the property so the set receives the
                // updated ranges through its setter.
                m_CurrentParamSet.IncludeMassRanges = includeMasses;

                RangeCollection mzOfInterest = m_CurrentParamSet.MzOfInterestFilter;
                for (int x = 0; x < mzOfInterest.Count; ++x)
                {
                    CheckUpdateRange(mzOfInterest, x);
                }
                m_CurrentParamSet.MzOfInterestFilter = mzOfInterest;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Commits the single width combo to whichever parameter its Tag names, KeySingleMzWidth or
        /// KeySinglePpmWidth. PopulateUIControl or the mode handler must set the Tag before this
        /// runs, because it is the key both for reading the original value and for writing the new
        /// one.
        /// </summary>
        private void m_ComboSingleWidth_Validating(object sender, CancelEventArgs e)
        {

            string uservaluestring = m_ComboSingleWidth.Text;
            // Both the number and its display text are read through the same key before parsing,
            // so either can be restored on failure.
            double originalout = (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value;
            string originaltext = (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).ValueString;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Parsed with the UI culture; empty or non-numeric text throws FormatException,
                // which is handled below.
                double width = System.Convert.ToDouble(m_ComboSingleWidth.Text, CultureInfo.CurrentUICulture);
                (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = width;
                this.UpdateCenterWidthMassRanges();
                if (m_ShowErrorProviderIcons && uservaluestring == originaltext && !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_ComboSingleWidth))
                {
                    e.Cancel = true;
                    return;
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught);
                (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = originalout;
                this.UpdateCenterWidthMassRanges();
                m_ComboSingleWidth.Text = originaltext;
                ClearIcons(m_ComboSingleWidth);
                // Limit text is read from the original set under the same Tag key.
                string limitstring = string.Format(CultureInfo.CurrentUICulture, "{0}{1}", Properties.Resources.MSChromAdvancedControl_ValMustBe, m_OriginalParamSet[m_ComboSingleWidth.Tag as string].LimitString(true));
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, limitstring));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
            catch (SystemException systemex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, systemex.Message);
                (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = originalout;
                this.UpdateCenterWidthMassRanges();
                m_ComboSingleWidth.Text = originaltext;
                ClearIcons(m_ComboSingleWidth);
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.MSChromAdvancedControl_NotValidVal, uservaluestring, systemex.Message));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Switches the expansion group between its two layouts. true shows the plus and minus
        /// labels and the low and high boxes; false shows the single width combo and its label.
        /// Because CheckForChangesAndSetIcon and ValidateCurrentParameterSet test Visible, this
        /// also decides which controls receive icons.
        /// </summary>
        private void ChangeVisible(bool showAsymmetricWidths)
        {
            m_LabelPlus.Visible = showAsymmetricWidths;
            m_LabelMinus.Visible = showAsymmetricWidths;
            m_TextWidthLow.Visible = showAsymmetricWidths;
            m_TextWidthHigh.Visible = showAsymmetricWidths;
            m_ComboSingleWidth.Visible = !showAsymmetricWidths;
            m_LabelOp.Visible = !showAsymmetricWidths;
        }

        /// <summary>
        /// Writes every value of the given set into the controls. Handlers are detached first, so
        /// the selections and text assignments here do not trigger SelectedIndexChanged and write
        /// back into the set; they are reattached at the end. A null set only toggles the handlers.
        /// Option lists must already be filled, because items are selected by their text.
        /// </summary>
        private void PopulateUIControl(PSetExtractChrom paramSet)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.DisableEventHandlers();
                if (null != paramSet)
                {
                    string uiIonSource = string.Empty;
                    // Both NoIonMode and ElectrosprayIon display as Any, matching how
                    // SetIonizationModes merged them.
                    if (paramSet.IonizationMode == IonizationMode.NoIonMode || paramSet.IonizationMode == IonizationMode.ElectrosprayIon)
                    {
                        uiIonSource = m_AnyIonSource;
                    }
                    else
                    {
                        uiIonSource = BaseUtilities.GetEnumString(paramSet.IonizationMode, DataValueType.UnknownType, StringType.UILanguage, StringCasing.Upper, true);
                    }
                    m_ComboIonization.SelectedItem = uiIonSource;
                    // For MS-level data the collision energy is forced to an empty range, so the
                    // combo below shows Any. This writes into the passed set, not just the
                    // display.
                    if (paramSet.MSLevelFilter == MSLevel.MS)
                    {
                        (paramSet[PSetExtractChrom.KeyCollisionEnergy] as RangeParameter).Value = CreateCollisionEnergyRange(m_AnyCollisionEnergy);
                    }
                    m_ComboFragmentor.Text = GetFragmentorString(paramSet.FragmentorVoltage, false);
                    m_ComboCollisionEnergy.Text = GetCollisionEnergyString(paramSet.CollisionEnergy, false);
                    m_ComboCompensation.Text = GetCompensationDispersionString(paramSet.CompensationField, false);
                    m_ComboDispersion.Text = GetCompensationDispersionString(paramSet.DispersionField, false);
                    // Single m/z expansion
                    this.FillSingleMzExpansionModes();
                    // Relies on FillSingleMzExpansionModes having just built its items with the
                    // same GetEnumString text.
                    m_ComboSingleMzExpMode.SelectedItem = BaseUtilities.GetEnumString(paramSet.SingleMzExpansionMode, true);
                    this.FillSingleMzWidthValues(paramSet);
                    if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.Symmetric)
                    {
                        // The combo is retagged here as well, because the handlers are detached
                        // and m_ComboSingleMzExpMode_SelectedIndexChanged does not run for this
                        // selection.
                        m_ComboSingleWidth.Tag = PSetExtractChrom.KeySingleMzWidth;
                        m_ComboSingleWidth.Text = (paramSet[PSetExtractChrom.KeySingleMzWidth] as DoubleParameter).ValueString;
                        this.ChangeVisible(false);
                    }
                    else if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.Ppm)
                    {
                        m_ComboSingleWidth.Tag = PSetExtractChrom.KeySinglePpmWidth;
                        m_ComboSingleWidth.Text = (paramSet[PSetExtractChrom.KeySinglePpmWidth] as DoubleParameter).ValueString;
                        this.ChangeVisible(false);
                    }
                    else if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.Asymmetric)
                    {
                        m_TextWidthLow.Text = (paramSet[PSetExtractChrom.KeyAsymmetricMzWidthLow] as DoubleParameter).ValueString;
                        m_TextWidthHigh.Text = (paramSet[PSetExtractChrom.KeyAsymmetricMzWidthHigh] as DoubleParameter).ValueString;
                        this.ChangeVisible(true);
                    }
                }
                // Handlers are reattached only after every write, so from here on user edits
                // commit through them.
                this.EnableEventHandlers();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Sets change, error or warning icons per control by comparing current with original
        /// through UIControlUtilities, passing the original value's text for the tooltip. Disabled
        /// range combos are skipped. The width combo is checked only while visible, and the
        /// asymmetric boxes only in Asymmetric mode. Nothing is done when icons are hidden.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_ShowErrorProviderIcons)
                {
                    string origvaluestring;
                    if (m_ComboFragmentor.Enabled)
                    {
                        // The extended text of the original value feeds the tooltip; an empty
                        // result is replaced by the Empty resource so the tooltip is not blank.
                        origvaluestring = GetFragmentorString(m_OriginalParamSet.FragmentorVoltage, true);
                        if (origvaluestring == "")
                        {
                            origvaluestring = Properties.Resources.Empty;
                        }
                        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboFragmentor, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origvaluestring, m_ToolTip);
                    }
                    if (m_ComboCollisionEnergy.Enabled)
                    {
                        origvaluestring = GetCollisionEnergyString(m_OriginalParamSet.CollisionEnergy, true);
                        if (origvaluestring == "")
                        {
                            origvaluestring = Properties.Resources.Empty;
                        }
                        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboCollisionEnergy, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origvaluestring, m_ToolTip);
                    }
                    if (m_ComboCompensation.Enabled)
                    {
                        origvaluestring = GetCompensationDispersionString(m_OriginalParamSet.CompensationField, true);
                        if (origvaluestring == "")
                        {
                            origvaluestring = Properties.Resources.Empty;
                        }
                        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboCompensation, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origvaluestring, m_ToolTip);
                    }
                    if (m_ComboDispersion.Enabled)
                    {
                        origvaluestring = GetCompensationDispersionString(m_OriginalParamSet.DispersionField, true);
                        if (origvaluestring == "")
                        {
                            origvaluestring = Properties.Resources.Empty;
                        }
                        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboDispersion, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origvaluestring, m_ToolTip);
                    }
                    // ionization mode
                    string uiIonSource = string.Empty;
                    if (m_OriginalParamSet.IonizationMode == IonizationMode.NoIonMode)
                    {
                        uiIonSource = m_AnyIonSource;
                    }
                    else
                    {
                        uiIonSource = BaseUtilities.GetEnumString(m_OriginalParamSet.IonizationMode, DataValueType.UnknownType, StringType.UILanguage, StringCasing.Upper, true);
                    }
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboIonization, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, uiIonSource, m_ToolTip);
                    // single m/z expansion section
                    string single = BaseUtilities.GetEnumString(m_OriginalParamSet.SingleMzExpansionMode, true);
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboSingleMzExpMode, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, single, m_ToolTip);
                    // The Tag picks the symmetric or ppm width from the original set, matching the
                    // parameter the combo currently edits.
                    if (m_ComboSingleWidth.Visible)
                    {
                        string tempo = (m_OriginalParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).ExtendedValueString;
                        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboSingleWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tempo, m_ToolTip);
                    }
                    if (m_CurrentParamSet.SingleMzExpansionMode == SingleMzExpansionMode.Asymmetric)
                    {
                        string tempo = (m_OriginalParamSet[PSetExtractChrom.KeyAsymmetricMzWidthLow] as DoubleParameter).ExtendedValueString;
                        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextWidthLow, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tempo, m_ToolTip);
                        tempo = (m_OriginalParamSet[PSetExtractChrom.KeyAsymmetricMzWidthHigh] as DoubleParameter).ExtendedValueString;
                        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextWidthHigh, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tempo, m_ToolTip);
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Marks one control when its parameter fails: m_ErrorInfo is overwritten with that
        /// parameter's message, existing icons are cleared, and with icons shown the error icon and
        /// tooltip are set. A passing parameter leaves both the control and m_ErrorInfo as they
        /// are.
        /// </summary>
        private void CheckValidation(string key, Control control)
        {
            if (!m_CurrentParamSet[key].IsValid)
            {
                m_ErrorInfo = m_CurrentParamSet[key].ValidationMessage;

                ClearIcons(control);
                if (m_ShowErrorProviderIcons)
                {
                    m_ErrorProvider.SetError(control, m_ErrorInfo);
                    UIControlUtilities.SetToolTip(m_ToolTip, control, m_ErrorInfo);
                }
            }
        }

        /// <summary>
        /// When the whole set validates, all error icons are removed; otherwise each mapped
        /// parameter is checked in a fixed order. Because CheckValidation overwrites m_ErrorInfo,
        /// ErrorMessage ends up holding the last failure in that order. For example, with both
        /// fragmentor and dispersion invalid, it reports the dispersion message.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_CurrentParamSet.Validate())
                {
                    ResetErrorState();
                }
                else
                {
                    CheckValidation(PSetExtractChrom.KeyIonizationMode, m_ComboIonization);
                    CheckValidation(PSetExtractChrom.KeySingleMzExpansionMode, m_ComboSingleMzExpMode);
                    // The key comes from the width combo's Tag, so the symmetric or ppm width is
                    // checked depending on the mode last loaded.
                    CheckValidation((m_ComboSingleWidth.Tag as string), m_ComboSingleWidth);
                    CheckValidation(PSetExtractChrom.KeyFragmentorVoltage, m_ComboFragmentor);
                    CheckValidation(PSetExtractChrom.KeyCollisionEnergy, m_ComboCollisionEnergy);
                    CheckValidation(PSetExtractChrom.KeyCompensationField, m_ComboCompensation);
                    CheckValidation(PSetExtractChrom.KeyDispersionField, m_ComboDispersion);

                    // The asymmetric boxes are checked only while shown, that is, in Asymmetric
                    // mode.
                    if (m_TextWidthLow.Visible)
                    {
                        CheckValidation(PSetExtractChrom.KeyAsymmetricMzWidthLow, m_TextWidthLow);
                    }
                    if (m_TextWidthHigh.Visible)
                    {
                        CheckValidation(PSetExtractChrom.KeyAsymmetricMzWidthHigh, m_TextWidthHigh);
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Clears error icons only; change and warning icons and tooltips stay. Does nothing when
        /// icons are hidden.
        /// </summary>
        private void ResetErrorState()
        {
            if (m_ShowErrorProviderIcons)
            {
                m_ErrorProvider.SetError(m_ComboFragmentor, string.Empty);
                m_ErrorProvider.SetError(m_ComboCollisionEnergy, string.Empty);
                m_ErrorProvider.SetError(m_ComboIonization, string.Empty);
                m_ErrorProvider.SetError(m_ComboSingleMzExpMode, string.Empty);
                m_ErrorProvider.SetError(m_ComboSingleWidth, string.Empty);
                m_ErrorProvider.SetError(m_TextWidthLow, string.Empty);
                m_ErrorProvider.SetError(m_TextWidthHigh, string.Empty);
                m_ErrorProvider.SetError(m_ComboCompensation, string.Empty);
                m_ErrorProvider.SetError(m_ComboDispersion, string.Empty);
            }
        }


        /// <summary>
        /// Clear all icons, including any valid tooltips
        /// </summary>
        /// <param name="control">Control whose icons we want to clear</param>
        private void ClearIcons(Control control)
        {
            // No-op when icons are hidden, so callers need not test the flag.
            if (m_ShowErrorProviderIcons)
            {
                UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }
        }

        /// <summary>
        /// Ends the focus-holding window opened by a failed entry. Once the timer has stopped, the
        /// next Validating on the restored text clears the warning and lets focus go. The timer is
        /// started only where icons are shown and is stopped only under the same flag.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            if (m_ShowErrorProviderIcons)
            {
                m_Timer.Stop();
                m_Timer.Enabled = false;
            }

        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Runs on every keystroke in the editable controls. If the control shows an error or
        /// warning, its icons are cleared, range combos get the format tooltip back, and
        /// PartialDataChangeEvent is raised. Otherwise the event is raised only for the first clean
        /// keystroke since ParameterSets last assigned a set. Example: typing "12" into a clean box
        /// raises the event once; typing into a box marked with a warning raises it for each key.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // sender is one of the controls subscribed in EnableEventHandlers, so the cast yields
            // a control.
            Control s = sender as Control;
            if ((m_ErrorProvider.GetError(s) != "") || (m_WarningProvider.GetError(s) != ""))
            {
                this.ClearIcons(s);
                // Only the four range combos get the format tooltip; the width controls receive no
                // replacement tooltip here.
                if ((s.Tag as string) == PSetExtractChrom.KeyFragmentorVoltage)
                {
                    UIControlUtilities.SetToolTip(m_ToolTip, s, m_RangeFormatTooltip);
                }
                if ((s.Tag as string) == PSetExtractChrom.KeyCollisionEnergy)
                {
                    UIControlUtilities.SetToolTip(m_ToolTip, s, m_RangeFormatTooltip);
                }
                if ((s.Tag as string) == PSetExtractChrom.KeyCompensationField)
                {
                    UIControlUtilities.SetToolTip(m_ToolTip, s, m_RangeFormatTooltip);
                }
                if ((s.Tag as string) == PSetExtractChrom.KeyDispersionField)
                {
                    UIControlUtilities.SetToolTip(m_ToolTip, s, m_RangeFormatTooltip);
                }
                EventHelper.FireEventAsynchronously(m_PartialDataChangeEvent, this, System.EventArgs.Empty);
            }
            else
            {
                if (!m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(m_PartialDataChangeEvent, this, System.EventArgs.Empty);
                    m_EventRaised = true;
                }
            }
        }

        /// <summary>
        /// Passes a mouse-down on the group box to this control's own OnMouseDown, so MouseDown
        /// subscribers on the control see it. The coordinates in e remain relative to the group
        /// box.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Responds only to collision-energy changes raised by the current set. It enables the
        /// combo to match Applicable, forces an empty range for MS-level data, rebuilds the list
        /// and shows the current value. Other keys are ignored.
        /// </summary>
        private void m_CurrentParamSet_ParameterChangedEvent(object sender, ParameterChangedEventArgs args)
        {
            foreach (string key in args.ChangedParameterUsageKeys)
            {
                if (key == PSetExtractChrom.KeyCollisionEnergy)
                {
                    if (m_CurrentParamSet[PSetExtractChrom.KeyCollisionEnergy].Applicable)
                    {
                        m_ComboCollisionEnergy.Enabled = true;
                    }
                    else
                    {
                        m_ComboCollisionEnergy.Enabled = false;
                    }

                    // Validating is detached for the rebuild and reattached afterwards, just as
                    // PopulateUIControl keeps programmatic writes out of the commit path.
                    m_ComboCollisionEnergy.Validating -= new CancelEventHandler(m_ComboCollisionEnergy_Validating);

                    // Same MS-level rule as in PopulateUIControl.
                    if (m_CurrentParamSet.MSLevelFilter == MSLevel.MS)
                    {
                        (m_CurrentParamSet[PSetExtractChrom.KeyCollisionEnergy] as RangeParameter).Value = CreateCollisionEnergyRange(m_AnyCollisionEnergy);
                    }
                    this.SetCollisionEnergy(m_CurrentParamSet);
                    m_ComboCollisionEnergy.Text = GetCollisionEnergyString(m_CurrentParamSet.CollisionEnergy, false);

                    m_ComboCollisionEnergy.Validating += new CancelEventHandler(m_ComboCollisionEnergy_Validating);
                }
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer container; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_LabelIonization;
        private System.Windows.Forms.ComboBox m_ComboIonization;
        private System.Windows.Forms.ComboBox m_ComboFragmentor;
        private System.Windows.Forms.Label m_LabelFragmentor;
        private System.Windows.Forms.GroupBox m_GroupSingleMz;
        private System.Windows.Forms.ComboBox m_ComboSingleMzExpMode;
        private System.Windows.Forms.Label m_LabelOp;
        private System.Windows.Forms.ComboBox m_ComboSingleWidth;
        private System.Windows.Forms.TextBox m_TextWidthLow;
        private System.Windows.Forms.TextBox m_TextWidthHigh;
        private System.Windows.Forms.Label m_LabelMinus;
        private System.Windows.Forms.Label m_LabelPlus;
        private System.Windows.Forms.Label m_LabelCollisionEnergy;
        private System.Windows.Forms.ComboBox m_ComboCollisionEnergy;
        private System.Windows.Forms.Label m_LabelCompensation;
        private System.Windows.Forms.ComboBox m_ComboCompensation;
        private System.Windows.Forms.ComboBox m_ComboDispersion;
        private System.Windows.Forms.Label m_LabelDispersion;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal; base.Dispose runs in
            // every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It creates the child controls, applies localised layout from the
        /// resource file and nests the expansion-mode controls in the group box. It also fixes
        /// combo styles: ionization and expansion mode are DropDownList, so only listed entries can
        /// be chosen, while the range and width combos accept free text. The fragmentor,
        /// compensation and dispersion lists are Sorted.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MSChromAdvancedControl));
            this.m_LabelIonization = new System.Windows.Forms.Label();
            this.m_ComboIonization = new System.Windows.Forms.ComboBox();
            this.m_ComboFragmentor = new System.Windows.Forms.ComboBox();
            this.m_LabelFragmentor = new System.Windows.Forms.Label();
            this.m_GroupSingleMz = new System.Windows.Forms.GroupBox();
            this.m_LabelPlus = new System.Windows.Forms.Label();
            this.m_LabelMinus = new System.Windows.Forms.Label();
            this.m_TextWidthHigh = new System.Windows.Forms.TextBox();
            this.m_TextWidthLow = new System.Windows.Forms.TextBox();
            this.m_ComboSingleWidth = new System.Windows.Forms.ComboBox();
            this.m_LabelOp = new System.Windows.Forms.Label();
            this.m_ComboSingleMzExpMode = new System.Windows.Forms.ComboBox();
            this.m_LabelCollisionEnergy = new System.Windows.Forms.Label();
            this.m_ComboCollisionEnergy = new System.Windows.Forms.ComboBox();
            this.m_LabelCompensation = new System.Windows.Forms.Label();
            this.m_ComboCompensation = new System.Windows.Forms.ComboBox();
            this.m_ComboDispersion = new System.Windows.Forms.ComboBox();
            this.m_LabelDispersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GroupSingleMz.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_LabelIonization
            // 
            resources.ApplyResources(this.m_LabelIonization, "m_LabelIonization");
            this.m_LabelIonization.Name = "m_LabelIonization";
            // 
            // m_ComboIonization
            // 
            this.m_ComboIonization.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboIonization.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboIonization, "m_ComboIonization");
            this.m_ComboIonization.Name = "m_ComboIonization";
            // 
            // m_ComboFragmentor
            // 
            this.m_ComboFragmentor.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboFragmentor, "m_ComboFragmentor");
            this.m_ComboFragmentor.Name = "m_ComboFragmentor";
            this.m_ComboFragmentor.Sorted = true;
            // 
            // m_LabelFragmentor
            // 
            resources.ApplyResources(this.m_LabelFragmentor, "m_LabelFragmentor");
            this.m_LabelFragmentor.Name = "m_LabelFragmentor";
            // 
            // m_GroupSingleMz
            // 
            this.m_GroupSingleMz.Controls.Add(this.m_LabelPlus);
            this.m_GroupSingleMz.Controls.Add(this.m_LabelMinus);
            this.m_GroupSingleMz.Controls.Add(this.m_TextWidthHigh);
            this.m_GroupSingleMz.Controls.Add(this.m_TextWidthLow);
            this.m_GroupSingleMz.Controls.Add(this.m_ComboSingleWidth);
            this.m_GroupSingleMz.Controls.Add(this.m_LabelOp);
            this.m_GroupSingleMz.Controls.Add(this.m_ComboSingleMzExpMode);
            resources.ApplyResources(this.m_GroupSingleMz, "m_GroupSingleMz");
            this.m_GroupSingleMz.Name = "m_GroupSingleMz";
            this.m_GroupSingleMz.TabStop = false;
            // 
            // m_LabelPlus
            // 
            resources.ApplyResources(this.m_LabelPlus, "m_LabelPlus");
            this.m_LabelPlus.Name = "m_LabelPlus";
            // 
            // m_LabelMinus
            // 
            resources.ApplyResources(this.m_LabelMinus, "m_LabelMinus");
            this.m_LabelMinus.Name = "m_LabelMinus";
            // 
            // m_TextWidthHigh
            // 
            this.m_TextWidthHigh.AcceptsTab = true;
            resources.ApplyResources(this.m_TextWidthHigh, "m_TextWidthHigh");
            this.m_TextWidthHigh.Name = "m_TextWidthHigh";
            // 
            // m_TextWidthLow
            // 
            this.m_TextWidthLow.AcceptsTab = true;
            resources.ApplyResources(this.m_TextWidthLow, "m_TextWidthLow");
            this.m_TextWidthLow.Name = "m_TextWidthLow";
            // 
            // m_ComboSingleWidth
            // 
            this.m_ComboSingleWidth.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSingleWidth, "m_ComboSingleWidth");
            this.m_ComboSingleWidth.Name = "m_ComboSingleWidth";
            // 
            // m_LabelOp
            // 
            resources.ApplyResources(this.m_LabelOp, "m_LabelOp");
            this.m_LabelOp.Name = "m_LabelOp";
            // 
            // m_ComboSingleMzExpMode
            // 
            this.m_ComboSingleMzExpMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSingleMzExpMode.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSingleMzExpMode, "m_ComboSingleMzExpMode");
            this.m_ComboSingleMzExpMode.Name = "m_ComboSingleMzExpMode";
            // 
            // m_LabelCollisionEnergy
            // 
            resources.ApplyResources(this.m_LabelCollisionEnergy, "m_LabelCollisionEnergy");
            this.m_LabelCollisionEnergy.Name = "m_LabelCollisionEnergy";
            // 
            // m_ComboCollisionEnergy
            // 
            this.m_ComboCollisionEnergy.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboCollisionEnergy, "m_ComboCollisionEnergy");
            this.m_ComboCollisionEnergy.Name = "m_ComboCollisionEnergy";
            // 
            // m_LabelCompensation
            // 
            resources.ApplyResources(this.m_LabelCompensation, "m_LabelCompensation");
            this.m_LabelCompensation.Name = "m_LabelCompensation";
            // 
            // m_ComboCompensation
            // 
            this.m_ComboCompensation.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboCompensation, "m_ComboCompensation");
            this.m_ComboCompensation.Name = "m_ComboCompensation";
            this.m_ComboCompensation.Sorted = true;
            // 
            // m_ComboDispersion
            // 
            this.m_ComboDispersion.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboDispersion, "m_ComboDispersion");
            this.m_ComboDispersion.Name = "m_ComboDispersion";
            this.m_ComboDispersion.Sorted = true;
            // 
            // m_LabelDispersion
            // 
            resources.ApplyResources(this.m_LabelDispersion, "m_LabelDispersion");
            this.m_LabelDispersion.Name = "m_LabelDispersion";
            // 
            // MSChromAdvancedControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_ComboDispersion);
            this.Controls.Add(this.m_LabelDispersion);
            this.Controls.Add(this.m_ComboCompensation);
            this.Controls.Add(this.m_LabelCompensation);
            this.Controls.Add(this.m_GroupSingleMz);
            this.Controls.Add(this.m_ComboCollisionEnergy);
            this.Controls.Add(this.m_LabelIonization);
            this.Controls.Add(this.m_LabelCollisionEnergy);
            this.Controls.Add(this.m_ComboIonization);
            this.Controls.Add(this.m_ComboFragmentor);
            this.Controls.Add(this.m_LabelFragmentor);
            resources.ApplyResources(this, "$this");
            this.Name = "MSChromAdvancedControl";
            this.Controls.SetChildIndex(this.m_LabelFragmentor, 0);
            this.Controls.SetChildIndex(this.m_ComboFragmentor, 0);
            this.Controls.SetChildIndex(this.m_ComboIonization, 0);
            this.Controls.SetChildIndex(this.m_LabelCollisionEnergy, 0);
            this.Controls.SetChildIndex(this.m_LabelIonization, 0);
            this.Controls.SetChildIndex(this.m_ComboCollisionEnergy, 0);
            this.Controls.SetChildIndex(this.m_GroupSingleMz, 0);
            this.Controls.SetChildIndex(this.m_LabelCompensation, 0);
            this.Controls.SetChildIndex(this.m_ComboCompensation, 0);
            this.Controls.SetChildIndex(this.m_LabelDispersion, 0);
            this.Controls.SetChildIndex(this.m_ComboDispersion, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GroupSingleMz.ResumeLayout(false);
            this.m_GroupSingleMz.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Miscellaneous

        /// <summary>
        /// Controls the Trace.WriteLineIf calls in this class; its level comes from the switch
        /// named MSChromAdvancedControl in the application configuration.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("MSChromAdvancedControl", "MSChromAdvancedControl debugging");
        #endregion
    }
}
