/*
 * Edits a sub-sequence search parameter set in a Windows Forms control that holds an original and
 * a current copy. Setting ParameterSets picks the two copies out of the given references, fills
 * the controls from the current copy, marks changed values and validates. After that, each edit
 * handler writes the control's value into the current copy and then runs CheckForChangesAndSetIcon
 * and ValidateCurrentParameterSet. Each control is linked to its parameter by a key string in its
 * Tag, and the same control and key lists drive the change, error and warning icons. Some handlers
 * read the current copy without a null check, so ParameterSets must be set before the user edits
 * anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Infragistics.Win.UltraWinTree;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.TargetedMassList;
using Agilent.MassSpectrometry.DataAnalysis.Shared;
using Agilent.MassSpectrometry.DataAnalysis.DataImport;
using Agilent.MassSpectrometry.DataAnalysis.Shared.Container;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The IParamControl current and original parameter set members throw here, so hosts pass data
    /// through ParameterSets. Slot 0 of m_PSets carries the sequence-definition pair and slot 1
    /// carries the sub-sequence search pair.
    /// </summary>
    public class MassSubsequenceSearchUIControl : BioBaseUIParamControl ,IParamControl
    {
        #region Data
        /// <summary>
        /// The sequence-definition pair is stored only so ParameterSets can return it in slot 0; no
        /// control on this form shows or edits it.
        /// </summary>
        private IPSetSequenceDefinition m_OriginalSeqDef;
        private IPSetSequenceDefinition m_CurrentSeqDef;
        /// <summary>
        /// Baseline for the change icons; this class only reads it.
        /// </summary>
        private PSetSubSequenceSearch m_OriginalPSetSubSequenceSearch;
        /// <summary>
        /// Working copy that every edit handler writes into; PopulateUIControl reads it to fill the
        /// controls.
        /// </summary>
        private PSetSubSequenceSearch m_CurrentPSetSubSequenceSearch;

        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// True once the partial-data event has fired after the last ParameterSets assignment; it
        /// limits that event to one per assignment while no icon is shown.
        /// </summary>
        private bool m_EventRaised;

        /// <summary>
        /// Backing delegate for the custom PartialDataChangeEvent accessors.
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeEvent;

        /// <summary>
        ///  List of Keys for error provider
        /// </summary>
        List<string> m_ListOfKeys =new List<string>();

        /// <summary>
        ///  List of Controls for required error provider 
        /// </summary>
        List<Control> m_ListOfControls= new List<Control>();
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because the later steps tag, list and hook controls
        /// it creates.
        /// </summary>
        public MassSubsequenceSearchUIControl()
        {

            InitializeComponent();
            // This runs after InitializeComponent, so it replaces the designer's Tag "1" on the
            // accuracy combo with the window-type key.
            AssociateControlsWithParameters();
            // Handlers are attached before any parameter set arrives, so the programmatic changes
            // made later by PopulateUIControl also raise them.
            EnableEventHandlers();
            m_txtmassToSearch.Focus();

            // These lines detach the group-box MouseDown handlers that EnableEventHandlers has
            // just attached, so once construction finishes OnMouseDownOnGroupBox is no longer
            // called.
            m_grpBoxgroupbox1.MouseDown -= OnMouseDownOnGroupBox;
            m_grpIonType.MouseDown -= OnMouseDownOnGroupBox;
            m_grpMassType.MouseDown -= OnMouseDownOnGroupBox;

            // Two slots are used: index 0 for the sequence definition and index 1 for the
            // sub-sequence search, as filled by the ParameterSets setter.
            m_PSets = new PSetReferences[2];

        }
        #endregion

        #region IParamControl members
        /// <summary>
        /// Not supported by this control
        /// </summary>
        IParameterSet  IParamControl.CurrentParameterSet
        {
            get{throw new NotSupportedException();}
            set{throw new NotSupportedException();}
        }

        /// <summary>
        /// Not supported by this control
        /// </summary>
        IParameterSet  IParamControl.OriginalParameterSet
        {
            get{throw new NotSupportedException();}
            set{throw new NotSupportedException();}
        }

        /// <summary>
        /// Set the parameter sets to display
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // A null array is ignored entirely, and the previously assigned sets stay in
                // place.
                if (value != null)
                {
                    PSetSequenceDefinition originalPSetSeqDef = null;
                    PSetSequenceDefinition currentPSetSeqDef = null;
                    PSetSubSequenceSearch originalPSetSubSequenceSearch = null;
                    PSetSubSequenceSearch currentPSetSubSequenceSearch = null;

                    // Each reference is tested against both set types. A pair is taken only when
                    // its original and current are both of that type, a later match replaces an
                    // earlier one, and references of any other type are skipped.
                    foreach (PSetReferences pset in value)
                    {
                        originalPSetSeqDef = pset.OriginalPSet as PSetSequenceDefinition;
                        if (originalPSetSeqDef != null)
                        {
                            currentPSetSeqDef = pset.CurrentPSet as PSetSequenceDefinition;
                            if (currentPSetSeqDef != null)
                            {
                                this.m_OriginalSeqDef = originalPSetSeqDef;
                                this.m_CurrentSeqDef = currentPSetSeqDef;
                                this.m_PSets[0].OriginalPSet = this.m_OriginalSeqDef;
                                this.m_PSets[0].CurrentPSet = this.m_CurrentSeqDef;
                            }
                        }
                        originalPSetSubSequenceSearch = pset.OriginalPSet as PSetSubSequenceSearch;
                        if (originalPSetSubSequenceSearch != null)
                        {
                            currentPSetSubSequenceSearch = pset.CurrentPSet as PSetSubSequenceSearch;
                            if (currentPSetSubSequenceSearch!= null)
                            {
                                this.m_OriginalPSetSubSequenceSearch = originalPSetSubSequenceSearch;
                                this.m_CurrentPSetSubSequenceSearch = currentPSetSubSequenceSearch;
                                this.m_PSets[1].OriginalPSet = this.m_OriginalPSetSubSequenceSearch;
                                this.m_PSets[1].CurrentPSet = this.m_CurrentPSetSubSequenceSearch;
                            }
                        }
                    }
                    // Order matters: labels and controls are filled first, and only then do the
                    // change check and validation read the current set and mark icons.
                    DisplayLabels();
                    // If no sub-sequence pair was found, the controls keep whatever they showed
                    // before.
                    if (this.m_CurrentPSetSubSequenceSearch != null)
                    {
                        PopulateUIControl(this.m_CurrentPSetSubSequenceSearch);
                    }
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    // Cleared so that the next keypress in an icon-free box raises the
                    // partial-data event again.
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Partial data change event
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add { m_PartialDataChangeEvent += value; }
            remove { m_PartialDataChangeEvent -= value; }
        }

        /// <summary>
        /// Default Function
        /// </summary>
        public void Default()
        {
            // Writes the trace only when the switch is set to Info or Verbose.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            
            // The inherited SetParameterSetsToDefault reports through its result whether there is
            // anything to redisplay; on false the controls are left as they are.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(this.m_CurrentPSetSubSequenceSearch);
                CheckForChangesAndSetIcon();
                // Old error state is cleared before validation, so the indicators left afterwards
                // come only from the new values.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        ///Is Parameter Sets Equal
        /// </summary>
        /// <returns></returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Delegates to the inherited comparison of the original and current sets.
            return AreAllParameterSetsEqual(); 
        }

        /// <summary>
        ///  ForceValidation
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

 

        /// <summary>
        /// IsCurrentSetValid
        /// </summary>
        /// <returns></returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }


        /// <summary>
        /// Reset Function
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Uses the same redisplay sequence as Default, but only when the inherited
            // ResetUIControl returns true.
            if (ResetUIControl())
            {
                PopulateUIControl(this.m_CurrentPSetSubSequenceSearch);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Error message
        /// </summary>
        string IParamControl.ErrorMessage
        {
            // m_ErrorInfo is filled by ProcessInvalidParameter, which ValidateCurrentParameterSet
            // passes it to by ref.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Show Error Provider Icons Property
        /// </summary>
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

        

        #region Private functions

        /// <summary>
        /// Method to associate tag with individual controls
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Both search-mode radios carry the same key, so a change to the search mode is marked
            // on both buttons.
            m_radioBtnMass.Tag = PSetSubSequenceSearch.KeySearchMass;
            m_radioBtnSubsequence.Tag = PSetSubSequenceSearch.KeySearchMass;
            // Starts as the ppm key. PopulateUIControl and OnComboSelectedIndexChanged switch this
            // tag between the ppm and Da keys to match the window type.
            m_txtmassTolerance.Tag = PSetSubSequenceSearch.KeymassTolerance;
            m_txtmassToSearch.Tag = PSetSubSequenceSearch.KeyMassToSearch;
            m_txtSequenceToSearch.Tag = PSetSubSequenceSearch.KeySubSequenceToSearch;

            // All three ion-type radios share one key, and both mass-type radios share another.
            m_rdbIonType1.Tag = PSetSubSequenceSearch.KeyIonType;
            m_rdbIonType2.Tag = PSetSubSequenceSearch.KeyIonType;
            m_rdbIonType3.Tag = PSetSubSequenceSearch.KeyIonType;

            m_rdbMassType1.Tag = PSetSubSequenceSearch.KeyMassType;
            m_rdbMassType2.Tag = PSetSubSequenceSearch.KeyMassType;
            m_txtChargeState.Tag = PSetSubSequenceSearch.KeyChargeState;
            m_ComboAccuracyUnit.Tag = PSetSubSequenceSearch.KeywindowType; 


            // Build List for validation
            m_ListOfKeys.Add(PSetSubSequenceSearch.KeySearchMass);
            // KeymassToleranceDa is listed as well as KeymassTolerance because the tolerance box's
            // tag moves between the two.
            m_ListOfKeys.Add(PSetSubSequenceSearch.KeyMultipleCharge);
            m_ListOfKeys.Add(PSetSubSequenceSearch.KeySubSequenceToSearch);
            m_ListOfKeys.Add(PSetSubSequenceSearch.KeymassTolerance);
            m_ListOfKeys.Add(PSetSubSequenceSearch.KeyMassToSearch);
            m_ListOfKeys.Add(PSetSubSequenceSearch.KeyMassType);
            m_ListOfKeys.Add(PSetSubSequenceSearch.KeyIonType);
            m_ListOfKeys.Add(PSetSubSequenceSearch.KeyChargeState);
            m_ListOfKeys.Add(PSetSubSequenceSearch.KeywindowType);
            m_ListOfKeys.Add(PSetSubSequenceSearch.KeymassToleranceDa); 

            // Build List for validation
            m_ListOfControls.Add(m_radioBtnMass);
            m_ListOfControls.Add(m_radioBtnSubsequence);
            m_ListOfControls.Add(m_txtmassTolerance);
            m_ListOfControls.Add(m_txtmassToSearch);
            m_ListOfControls.Add(m_txtSequenceToSearch);
            m_ListOfControls.Add(m_rdbIonType1);
            m_ListOfControls.Add(m_rdbIonType2);
            m_ListOfControls.Add(m_rdbIonType3);
            m_ListOfControls.Add(m_rdbMassType1);
            m_ListOfControls.Add(m_rdbMassType2);
            m_ListOfControls.Add(m_txtChargeState);
            m_ListOfControls.Add(m_ComboAccuracyUnit); 

        }

        /// <summary>
        /// Binds event handlers to actions on individual controls
        /// </summary>
        private void EnableEventHandlers()
        {
            // Search mode reacts to Click rather than CheckedChanged. Setting Checked in code does
            // not raise Click, which is why PopulateUIControl sets the group enablement itself.
            m_radioBtnMass.Click += new EventHandler(m_radioBtnSearchMass1_Click);
            m_radioBtnSubsequence.Click += new EventHandler(m_radioBtnSearchMass2_Click);

            // KeyPress drives the partial-data notification, while Validating writes the value
            // into the set when focus leaves the box.
            m_txtmassTolerance.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtmassTolerance.Validating += new CancelEventHandler(m_txtmassTolerance_Validating);

            m_txtmassToSearch.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            // The mass box and the sequence box share one Validating handler, which chooses what
            // to store from the search mode and not from the sender.
            m_txtmassToSearch.Validating += new CancelEventHandler(m_txtmassSubSequenceToSearch_Validating);

            m_txtSequenceToSearch.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtSequenceToSearch.Validating += new CancelEventHandler(m_txtmassSubSequenceToSearch_Validating);

            m_grpBoxgroupbox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpIonType.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpMassType.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            // CheckedChanged also fires when code sets Checked, so PopulateUIControl ends up
            // writing the ion and mass types back through these handlers.
            m_rdbIonType1.CheckedChanged += new EventHandler(RdbIonType);
            m_rdbIonType2.CheckedChanged += new EventHandler(RdbIonType);
            m_rdbIonType3.CheckedChanged += new EventHandler(RdbIonType);

            m_rdbMassType1.CheckedChanged += new EventHandler(RdbMassType);
            m_rdbMassType2.CheckedChanged += new EventHandler(RdbMassType);

            m_txtChargeState.Validating += new CancelEventHandler(m_txtChargeState_Validating);

            m_ComboAccuracyUnit.SelectedIndexChanged += new EventHandler(OnComboSelectedIndexChanged);

            m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Unbind existing event handlers before reattaching them
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing with a new delegate works because delegates to the same method on the same
            // instance compare equal.
            m_radioBtnMass.Click -= new EventHandler(m_radioBtnSearchMass1_Click);
            m_radioBtnSubsequence.Click -= new EventHandler(m_radioBtnSearchMass2_Click);

            m_txtmassTolerance.Validating -= new CancelEventHandler(m_txtmassSubSequenceToSearch_Validating);
            m_txtmassTolerance.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtmassToSearch.Validating -= new CancelEventHandler(m_txtmassSubSequenceToSearch_Validating);
            m_txtmassToSearch.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtSequenceToSearch.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtSequenceToSearch.Validating -= new CancelEventHandler(m_txtmassSubSequenceToSearch_Validating);

            m_rdbIonType1.CheckedChanged -= new EventHandler(RdbIonType);
            m_rdbIonType2.CheckedChanged -= new EventHandler(RdbIonType);
            m_rdbIonType3.CheckedChanged -= new EventHandler(RdbIonType);

            m_rdbMassType1.CheckedChanged -= new EventHandler(RdbMassType);
            m_rdbMassType2.CheckedChanged -= new EventHandler(RdbMassType);

            m_txtChargeState.Validating -= new CancelEventHandler(m_txtChargeState_Validating);
            m_ComboAccuracyUnit.SelectedIndexChanged -= new EventHandler(OnComboSelectedIndexChanged);
        }

        /// <summary>
        ///  Switches the mass tolerance between ppm and absolute mass when the accuracy unit changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnComboSelectedIndexChanged(object sender, EventArgs e)
        {
            // The null check on the cast stops the handler from running for a sender that is not a
            // ComboBox.
            ComboBox selectCombo = sender as ComboBox;

            if (selectCombo != null)
            {
                string tagValue = Convert.ToString(selectCombo.Tag);
                // Only the combo tagged with the window-type key switches units; for any other
                // combo the handler just refreshes the icons and validation below.
                if (tagValue == PSetSubSequenceSearch.KeywindowType)
                {

                    //if absolute mass is selected
                    if (m_ComboAccuracyUnit.SelectedItem.Equals(BaseUtilities.GetEnumString(MassWindowType.AbsoluteMass, DataValueType.Default, StringType.Abbreviated, StringCasing.AsIs, true)))
                    {
                        // One textbox edits two stored tolerances, and each unit keeps its own
                        // value with no conversion. For example, if the ppm key holds 10 and the
                        // Da key holds 0.01, choosing absolute mass shows 0.01, and switching back
                        // shows 10 again.
                        m_CurrentPSetSubSequenceSearch.WindowType = E_MASSWINDOWTYPE.AbsoluteMass;
                        m_txtmassTolerance.Tag = PSetSubSequenceSearch.KeymassToleranceDa;
                        m_txtmassTolerance.Text = m_CurrentPSetSubSequenceSearch[PSetSubSequenceSearch.KeymassToleranceDa].ValueString;
                    }
                    else
                    {
                        m_CurrentPSetSubSequenceSearch.WindowType = E_MASSWINDOWTYPE.PPM; 
                        m_txtmassTolerance.Tag = PSetSubSequenceSearch.KeymassTolerance;
                        m_txtmassTolerance.Text = m_CurrentPSetSubSequenceSearch[PSetSubSequenceSearch.KeymassTolerance].ValueString; 
                    }
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Fills the controls from the given parameter set
        /// </summary>
        /// <param name="paramSetSubSequenceSearch">parameter set to display</param>
        private void PopulateUIControl(PSetSubSequenceSearch paramSetSubSequenceSearch)
        {

            // The list is refilled on every population. Clearing it drops the selection, and the
            // window-type branch at the end then selects an item again.
            FillAccuracyUnitCombo();
            if (paramSetSubSequenceSearch != null)
            {
                // The mode is read from the current set rather than the argument; every call in
                // this class passes the current set.
                if (m_CurrentPSetSubSequenceSearch.SearchMass == true)
                {
                    // Setting Checked does not raise Click, so the group boxes are enabled and
                    // disabled here directly.
                    m_radioBtnMass.Checked = true;
                    m_grpboxMass.Enabled = true;
                    m_grpboxSubSequence.Enabled = false;
                }
                else
                {
                    m_radioBtnSubsequence.Checked = true;
                    m_grpboxMass.Enabled = false;
                    m_grpboxSubSequence.Enabled = true;
                }

                m_txtSequenceToSearch.Text = paramSetSubSequenceSearch.SubSequenceToSearch;

                // An empty list shows as empty text, which the validation handler in turn reads
                // back as an empty list.
                if (paramSetSubSequenceSearch.MassToSearch.Count == 0)
                    m_txtmassToSearch.Text = "";
                else
                {
                    StringBuilder massToSearch = new StringBuilder();

                    // The masses are joined with commas and no spaces. For example, [1, 569.4, 47]
                    // becomes "1,569.4,47", which m_txtmassSubSequenceToSearch_Validating splits
                    // back into the same values.
                    for (int index = 0; index < paramSetSubSequenceSearch.MassToSearch.Count; index++)
                    {
                        if (index != 0)
                        {
                            massToSearch = massToSearch.Append(",");
                            massToSearch = massToSearch.Append(paramSetSubSequenceSearch.MassToSearch[index].ToString());
                        }
                        else
                        {
                            massToSearch = massToSearch.Append(paramSetSubSequenceSearch.MassToSearch[index].ToString());

                        }
                    }
                    m_txtmassToSearch.Text = massToSearch.ToString();
                }

                // This ppm text is provisional: both window-type branches below overwrite it, and
                // it stays only if WindowType is neither value.
                m_txtmassTolerance.Text = paramSetSubSequenceSearch[PSetSubSequenceSearch.KeymassTolerance].ValueString;        

                EnumParameter<MassType> massType = paramSetSubSequenceSearch[PSetSubSequenceSearch.KeyMassType] as EnumParameter<MassType>;
                // Setting Checked raises RdbMassType whenever the state changes, and that handler
                // writes the same mass type back and revalidates.
                switch (massType.Value)
                {
                    case MassType.Monoisotopic:
                        m_rdbMassType1.Checked = true;
                        break;
                    case MassType.Average:
                        m_rdbMassType2.Checked = true;
                        break;
                }

                EnumParameter<IonType> ionType = paramSetSubSequenceSearch[PSetSubSequenceSearch.KeyIonType] as EnumParameter<IonType>;
                switch (ionType.Value)
                {
                    case IonType.PositiveMultipleCharge:
                        m_rdbIonType1.Checked = true;
                        // The charge state text is loaded only for the two multiple-charge types;
                        // for a single positive ion the box keeps its earlier text.
                        m_txtChargeState.Text = paramSetSubSequenceSearch[PSetSubSequenceSearch.KeyChargeState].ValueString;
                        break;
                    case IonType.SinglePositive:
                        m_rdbIonType2.Checked = true;
                        break;
                    case IonType.NegativeMultipleCharge:
                        m_rdbIonType3.Checked = true;
                        m_txtChargeState.Text = paramSetSubSequenceSearch[PSetSubSequenceSearch.KeyChargeState].ValueString;
                        break;
                }
                if (paramSetSubSequenceSearch.WindowType == E_MASSWINDOWTYPE.AbsoluteMass)
                {
                    // The combo was just cleared, so selecting an item changes its index and
                    // raises OnComboSelectedIndexChanged, which applies the same unit and tag.
                    m_ComboAccuracyUnit.SelectedItem = BaseUtilities.GetEnumString(MassWindowType.AbsoluteMass, DataValueType.Default, StringType.Abbreviated, StringCasing.AsIs, true);
                    m_txtmassTolerance.Tag = PSetSubSequenceSearch.KeymassToleranceDa;
                    m_txtmassTolerance.Text = paramSetSubSequenceSearch[PSetSubSequenceSearch.KeymassToleranceDa].ValueString;
                }
                else if (paramSetSubSequenceSearch.WindowType == E_MASSWINDOWTYPE.PPM)
                {
                    m_ComboAccuracyUnit.SelectedItem = BaseUtilities.GetEnumString(MassWindowType.PPM, DataValueType.Default, StringType.Abbreviated, StringCasing.AsIs, true);
                    m_txtmassTolerance.Tag = PSetSubSequenceSearch.KeymassTolerance;
                    m_txtmassTolerance.Text = paramSetSubSequenceSearch[PSetSubSequenceSearch.KeymassTolerance].ValueString;
                }
            }     
        }

        /// <summary>
        /// Function to populate accuracy unit in case windowType 
        /// </summary>
        private void FillAccuracyUnitCombo()
        {
            // Two items are added: ppm first, then absolute mass.
            m_ComboAccuracyUnit.Items.Clear();
            m_ComboAccuracyUnit.Items.Add(BaseUtilities.GetEnumString(E_MASSWINDOWTYPE.PPM, DataValueType.Default, StringType.Abbreviated, StringCasing.AsIs, true));
            m_ComboAccuracyUnit.Items.Add(BaseUtilities.GetEnumString(E_MASSWINDOWTYPE.AbsoluteMass, DataValueType.Default, StringType.Abbreviated, StringCasing.AsIs, true));

        }

        /// <summary>
        /// DisplayLabels
        /// </summary>
        private void DisplayLabels()
        {
            // Only ion radios 1 and 3 and the two mass-type radios get their text here.
            // m_rdbIonType2 keeps its designer resource text.
            m_rdbIonType1.Text = BaseUtilities.GetEnumString(IonType.PositiveMultipleCharge, true);
            m_rdbIonType3.Text = BaseUtilities.GetEnumString(IonType.NegativeMultipleCharge, true);
            m_rdbMassType1.Text = BaseUtilities.GetEnumString(MassType.Monoisotopic, true);
            m_rdbMassType2.Text = BaseUtilities.GetEnumString(MassType.Average, true);
            m_lblChargeState.Text = DataAnalysis.Properties.Resources.ChargeState;
        }
        /// <summary>
        /// Marks each control whose parameter (named by the control's tag) differs from the original
        /// set with the change icon, showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            foreach (Control control in m_ListOfControls)
            {
                // Controls without a string tag, or whose key is not in the current set, get no
                // change icon.
                string key = control.Tag as string;
                if (key != null && m_CurrentPSetSubSequenceSearch.ContainsKey(key))
                {
                    // The original value string is passed along so the helper can show the user
                    // what the value was before.
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetSubSequenceSearch, m_OriginalPSetSubSequenceSearch, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalPSetSubSequenceSearch[key].ValueString, m_ToolTip);
                }
            }
        }

        /// <summary>
        /// Reports any invalid parameters
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Validates the whole set. The valid branch passes the key and control lists to the
            // shared helper, and the invalid branch processes controls one at a time.
            if (m_CurrentPSetSubSequenceSearch.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // Only these six controls are processed when the set is invalid; the ion-type and
                // mass-type radios and the accuracy combo are not passed. m_ErrorInfo is passed by
                // ref so the helper can update the message that ErrorMessage returns.
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetSubSequenceSearch, m_radioBtnMass, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetSubSequenceSearch, m_radioBtnSubsequence, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetSubSequenceSearch, m_txtmassTolerance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetSubSequenceSearch, m_txtmassToSearch, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetSubSequenceSearch, m_txtSequenceToSearch, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetSubSequenceSearch, m_txtChargeState, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }     
            
            
        }
        /// <summary>
        /// Clear error/warning status
        /// </summary>
        private void ResetErrorState()
        {

            // The helper receives an array copied from the control list.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        /// <summary>
        /// This event if fired when focus leaves from the mass tolerance control
        /// Validate text and set user modified flag
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">arguments</param>
        private void m_txtmassTolerance_Validating(object sender, CancelEventArgs e)
        {
            if (m_CurrentPSetSubSequenceSearch != null)
            {
                // The box that lost focus is passed as sender, together with the validating event
                // args. Icons and validation are refreshed only when the helper returns true.
                if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetSubSequenceSearch, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
                {
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet(); 
                }
            }
        }

        /// <summary>
        /// This event if fired when any of these three radiobuttons are selected
        /// Validate text and set user modified flag
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">arguments</param>
        private void RdbIonType(object sender, EventArgs e)
        {
            if (m_CurrentPSetSubSequenceSearch != null)
            {
                // The handler reads the Checked states and ignores sender. CheckedChanged fires
                // for the button losing the check as well as the one gaining it, and both runs
                // produce the same result.
                if (m_rdbIonType1.Checked == true)
                {
                    m_CurrentPSetSubSequenceSearch.IonType = IonType.PositiveMultipleCharge;
                    m_txtChargeState.Enabled = true;
                }
                else if (m_rdbIonType2.Checked == true)
                {
                    m_CurrentPSetSubSequenceSearch.IonType = IonType.SinglePositive;
                    // A single positive ion has no charge to enter, so the charge state box is
                    // disabled.
                    m_txtChargeState.Enabled = false;
                }
                else
                {
                    // This branch also runs when no ion radio is checked, and it selects negative
                    // multiple charge.
                    m_CurrentPSetSubSequenceSearch.IonType = IonType.NegativeMultipleCharge;
                    m_txtChargeState.Enabled = true;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet(); 
            }
        }

        /// <summary>
        /// This event if fired when any of these two radiobuttons are selected
        /// Validate text and set user modified flag
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">arguments</param>
        private void RdbMassType(object sender, EventArgs e)
        {
            if (m_CurrentPSetSubSequenceSearch != null)
            {
                if (m_rdbMassType1.Checked == true)
                {
                    // Any state other than radio 1 checked, including neither radio checked,
                    // stores Average.
                    m_CurrentPSetSubSequenceSearch.MassType = MassType.Monoisotopic;
                }
                else
                {


                    m_CurrentPSetSubSequenceSearch.MassType = MassType.Average;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This event if fired when any of these keypress in case of controls associated with partial data change event
        /// Validate text and set user modified flag
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">arguments</param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;
            // ErrorProvider.GetError returns an empty string when no message is set, so this tests
            // whether an error or warning is showing on the control.
            if (this.m_ErrorProvider.GetError(control) != "" || this.m_WarningProvider.GetError(control) != "")
            {
                // While an icon is showing, each keypress clears it and raises the event.
                // Otherwise the event fires only once per ParameterSets assignment. For example,
                // typing "12" into a clean box raises it on "1" only.
                ClearIcons(control);
                EventHelper.FireEventAsynchronously(m_PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(m_PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// This event if fired when any of these two radiobuttons are fired
        /// Validate text and set user modified flag
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">arguments</param>
        private void m_radioBtnSearchMass1_Click(object sender, EventArgs e)
        {
            // The set and the group boxes change only when the mode actually switches, but icons
            // and validation are refreshed on every click.
            if (m_CurrentPSetSubSequenceSearch.SearchMass == false)
            {
                m_CurrentPSetSubSequenceSearch.SearchMass = true;
                m_grpboxMass.Enabled = true;
                m_grpboxSubSequence.Enabled = false;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// This event if fired when any of these two radiobuttons are fired
        /// Validate text and set user modified flag
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">arguments</param>
        private void m_radioBtnSearchMass2_Click(object sender, EventArgs e)
        {
            // This mirrors the mass-mode click handler: the mode flips to sub-sequence and the
            // enabled group box swaps.
            if (m_CurrentPSetSubSequenceSearch.SearchMass == true)
            {
                m_CurrentPSetSubSequenceSearch.SearchMass = false;
                m_grpboxMass.Enabled = false;
                m_grpboxSubSequence.Enabled = true;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();

        }

        /// <summary>
        /// This event if fired when this textbox lose focus and checks for the valid input
        /// the valid inputs are comma seperated double vlaues like 1,569.4,47
        /// Validate text and set user modified flag
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">arguments</param>
        private void m_txtmassSubSequenceToSearch_Validating(object sender, CancelEventArgs e)
        {
            // The branch follows the current search mode rather than sender, so in mass mode the
            // mass box is parsed whichever of the two boxes raised the event.
            if (m_CurrentPSetSubSequenceSearch.SearchMass == true)
            {
                ICoreList<double> massToSearchList = new CoreList<double>();
                string oldMassToSearch = m_CurrentPSetSubSequenceSearch[PSetSubSequenceSearch.KeyMassToSearch].ValueString;
                string newMassToSearch = m_txtmassToSearch.Text; 
                // Empty pieces are dropped. For example, "1,,569.4, 47" splits into "1", "569.4"
                // and " 47", and the surrounding spaces in " 47" are accepted by the conversion.
                string[] words = m_txtmassToSearch.Text.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (words.Length > 0)
                {
                    try
                    {
                        // All pieces are converted before the stored list is touched, so a bad
                        // piece leaves the stored masses unchanged.
                        foreach (string word in words)
                        {
                            double massToSearch = Convert.ToDouble(word);
                            massToSearchList.Add(massToSearch);
                        }

                        // The stored list is cleared and refilled in place rather than replaced.
                        m_CurrentPSetSubSequenceSearch.MassToSearch.Clear();
                        foreach (double massToSearch in massToSearchList)
                        {
                            m_CurrentPSetSubSequenceSearch.MassToSearch.Add(massToSearch);
                        }

                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }
                    catch (FormatException)
                    {
                        // On "1,abc" the conversion of "abc" fails. The box then goes back to the
                        // stored value's text and shows a warning that quotes the rejected input.
                        m_txtmassToSearch.Text = oldMassToSearch;
                        this.ClearIcons(m_txtmassToSearch);
                        m_WarningProvider.SetError(m_txtmassToSearch, String.Format(BaseUtilities.GetResourceString("msg_OnlyCommaSeparatedValues", true), newMassToSearch));
                        UIControlUtilities.SetToolTip(m_ToolTip, m_txtmassToSearch, String.Format(BaseUtilities.GetResourceString("msg_OnlyCommaSeparatedValues", true), newMassToSearch));
                        
                        // The timer tick is passed to UIControlUtilities.HandleTimerEvent.
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        // Cancelling the Validating event keeps focus in the mass box.
                        e.Cancel = true;
                    }
                }
                else
                {
                    // Empty text, or text made only of commas, clears the mass list.
                    m_CurrentPSetSubSequenceSearch.MassToSearch.Clear();
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet(); 
                }
            }
            else
            {
                // The sub-sequence text is stored as typed, with no checks made in this handler.
                m_CurrentPSetSubSequenceSearch.SubSequenceToSearch = this.m_txtSequenceToSearch.Text;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Event handler for error and warning provider timer
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">arguments</param>
        void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(Control control)
        {
            // Passes the control, all three providers and the tooltip to the shared helper.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Event handler for mouse click
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">arguments</param>
       private void OnMouseDownOnGroupBox(object sender,MouseEventArgs e)
        {
            // OnMouseDown raises this control's own MouseDown. Because the constructor detaches
            // this handler from the group boxes, it runs only if it is attached again.
            OnMouseDown(e);     
        }  

       /// <summary>
       /// This event if fired when m_txtChargeState lose focus and checks for the valid input
       /// </summary>
       /// <param name="sender">caller</param>
       /// <param name="e">arguments</param>
       private void m_txtChargeState_Validating(object sender, CancelEventArgs e)
       {
           if (m_CurrentPSetSubSequenceSearch != null)
           {
               // Stores the charge state the same way as the tolerance box: the helper gets sender
               // and the event args, and icons are refreshed only when it returns true.
               if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetSubSequenceSearch, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
               {
                   CheckForChangesAndSetIcon();
                   ValidateCurrentParameterSet();
                    
               }
           }
       }

        #endregion
        /// <summary>
        /// Named "MassSubsequenceSearch"; its level decides whether the trace lines in Default,
        /// Reset and the interface methods are written.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("MassSubsequenceSearch", "MassSubsequenceSearch debugging");
        #region Class methods
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when disposing is true, and then only if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

   
        /// <summary>
        /// Component Designer generated code  
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MassSubsequenceSearchUIControl));
            this.m_grpBoxgroupbox1 = new System.Windows.Forms.GroupBox();
            this.m_grpboxSubSequence = new System.Windows.Forms.GroupBox();
            this.m_lblSubsequence = new System.Windows.Forms.Label();
            this.m_txtSequenceToSearch = new System.Windows.Forms.TextBox();
            this.m_grpboxMass = new System.Windows.Forms.GroupBox();
            this.m_ComboAccuracyUnit = new System.Windows.Forms.ComboBox();
            this.m_txtmassTolerance = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_lblTolerance = new System.Windows.Forms.Label();
            this.m_lblMass = new System.Windows.Forms.Label();
            this.m_grpMassType = new System.Windows.Forms.GroupBox();
            this.m_rdbMassType2 = new System.Windows.Forms.RadioButton();
            this.m_rdbMassType1 = new System.Windows.Forms.RadioButton();
            this.m_grpIonType = new System.Windows.Forms.GroupBox();
            this.m_txtChargeState = new System.Windows.Forms.TextBox();
            this.m_lblChargeState = new System.Windows.Forms.Label();
            this.m_rdbIonType3 = new System.Windows.Forms.RadioButton();
            this.m_rdbIonType2 = new System.Windows.Forms.RadioButton();
            this.m_rdbIonType1 = new System.Windows.Forms.RadioButton();
            this.m_txtmassToSearch = new System.Windows.Forms.TextBox();
            this.m_lblSearchFor = new System.Windows.Forms.Label();
            this.m_radioBtnMass = new System.Windows.Forms.RadioButton();
            this.m_radioBtnSubsequence = new System.Windows.Forms.RadioButton();
            this.m_lblSubSequenceToSearch = new System.Windows.Forms.Label();
            this.m_lblmassTolerance = new System.Windows.Forms.Label();
            this.m_lblmassToSearch = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxgroupbox1.SuspendLayout();
            this.m_grpboxSubSequence.SuspendLayout();
            this.m_grpboxMass.SuspendLayout();
            this.m_grpMassType.SuspendLayout();
            this.m_grpIonType.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxgroupbox1
            // 
            this.m_grpBoxgroupbox1.Controls.Add(this.m_grpboxSubSequence);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_grpboxMass);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblSearchFor);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_radioBtnMass);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_radioBtnSubsequence);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblSubSequenceToSearch);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblmassTolerance);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblmassToSearch);
            resources.ApplyResources(this.m_grpBoxgroupbox1, "m_grpBoxgroupbox1");
            this.m_grpBoxgroupbox1.Name = "m_grpBoxgroupbox1";
            this.m_grpBoxgroupbox1.TabStop = false;
            // 
            // m_grpboxSubSequence
            // 
            this.m_grpboxSubSequence.Controls.Add(this.m_lblSubsequence);
            this.m_grpboxSubSequence.Controls.Add(this.m_txtSequenceToSearch);
            resources.ApplyResources(this.m_grpboxSubSequence, "m_grpboxSubSequence");
            this.m_grpboxSubSequence.Name = "m_grpboxSubSequence";
            this.m_grpboxSubSequence.TabStop = false;
            // 
            // m_lblSubsequence
            // 
            resources.ApplyResources(this.m_lblSubsequence, "m_lblSubsequence");
            this.m_lblSubsequence.Name = "m_lblSubsequence";
            // 
            // m_txtSequenceToSearch
            // 
            resources.ApplyResources(this.m_txtSequenceToSearch, "m_txtSequenceToSearch");
            this.m_txtSequenceToSearch.Name = "m_txtSequenceToSearch";
            // 
            // m_grpboxMass
            // 
            this.m_grpboxMass.Controls.Add(this.m_ComboAccuracyUnit);
            this.m_grpboxMass.Controls.Add(this.m_txtmassTolerance);
            this.m_grpboxMass.Controls.Add(this.label1);
            this.m_grpboxMass.Controls.Add(this.m_lblTolerance);
            this.m_grpboxMass.Controls.Add(this.m_lblMass);
            this.m_grpboxMass.Controls.Add(this.m_grpMassType);
            this.m_grpboxMass.Controls.Add(this.m_grpIonType);
            this.m_grpboxMass.Controls.Add(this.m_txtmassToSearch);
            resources.ApplyResources(this.m_grpboxMass, "m_grpboxMass");
            this.m_grpboxMass.Name = "m_grpboxMass";
            this.m_grpboxMass.TabStop = false;
            // 
            // m_ComboAccuracyUnit
            // 
            this.m_ComboAccuracyUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.m_ComboAccuracyUnit, "m_ComboAccuracyUnit");
            this.m_ComboAccuracyUnit.Name = "m_ComboAccuracyUnit";
            this.m_ComboAccuracyUnit.Tag = "1";
            // 
            // m_txtmassTolerance
            // 
            resources.ApplyResources(this.m_txtmassTolerance, "m_txtmassTolerance");
            this.m_txtmassTolerance.Name = "m_txtmassTolerance";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_lblTolerance
            // 
            resources.ApplyResources(this.m_lblTolerance, "m_lblTolerance");
            this.m_lblTolerance.Name = "m_lblTolerance";
            // 
            // m_lblMass
            // 
            resources.ApplyResources(this.m_lblMass, "m_lblMass");
            this.m_lblMass.Name = "m_lblMass";
            // 
            // m_grpMassType
            // 
            this.m_grpMassType.Controls.Add(this.m_rdbMassType2);
            this.m_grpMassType.Controls.Add(this.m_rdbMassType1);
            resources.ApplyResources(this.m_grpMassType, "m_grpMassType");
            this.m_grpMassType.Name = "m_grpMassType";
            this.m_grpMassType.TabStop = false;
            // 
            // m_rdbMassType2
            // 
            resources.ApplyResources(this.m_rdbMassType2, "m_rdbMassType2");
            this.m_rdbMassType2.Name = "m_rdbMassType2";
            this.m_rdbMassType2.TabStop = true;
            this.m_rdbMassType2.UseVisualStyleBackColor = true;
            // 
            // m_rdbMassType1
            // 
            resources.ApplyResources(this.m_rdbMassType1, "m_rdbMassType1");
            this.m_rdbMassType1.Name = "m_rdbMassType1";
            this.m_rdbMassType1.TabStop = true;
            this.m_rdbMassType1.UseVisualStyleBackColor = true;
            // 
            // m_grpIonType
            // 
            this.m_grpIonType.Controls.Add(this.m_txtChargeState);
            this.m_grpIonType.Controls.Add(this.m_lblChargeState);
            this.m_grpIonType.Controls.Add(this.m_rdbIonType3);
            this.m_grpIonType.Controls.Add(this.m_rdbIonType2);
            this.m_grpIonType.Controls.Add(this.m_rdbIonType1);
            resources.ApplyResources(this.m_grpIonType, "m_grpIonType");
            this.m_grpIonType.Name = "m_grpIonType";
            this.m_grpIonType.TabStop = false;
            // 
            // m_txtChargeState
            // 
            resources.ApplyResources(this.m_txtChargeState, "m_txtChargeState");
            this.m_txtChargeState.Name = "m_txtChargeState";
            // 
            // m_lblChargeState
            // 
            resources.ApplyResources(this.m_lblChargeState, "m_lblChargeState");
            this.m_lblChargeState.Name = "m_lblChargeState";
            // 
            // m_rdbIonType3
            // 
            resources.ApplyResources(this.m_rdbIonType3, "m_rdbIonType3");
            this.m_rdbIonType3.Name = "m_rdbIonType3";
            this.m_rdbIonType3.TabStop = true;
            this.m_rdbIonType3.UseVisualStyleBackColor = true;
            // 
            // m_rdbIonType2
            // 
            resources.ApplyResources(this.m_rdbIonType2, "m_rdbIonType2");
            this.m_rdbIonType2.Name = "m_rdbIonType2";
            this.m_rdbIonType2.TabStop = true;
            this.m_rdbIonType2.UseVisualStyleBackColor = true;
            // 
            // m_rdbIonType1
            // 
            resources.ApplyResources(this.m_rdbIonType1, "m_rdbIonType1");
            this.m_rdbIonType1.Name = "m_rdbIonType1";
            this.m_rdbIonType1.TabStop = true;
            this.m_rdbIonType1.UseVisualStyleBackColor = true;
            // 
            // m_txtmassToSearch
            // 
            resources.ApplyResources(this.m_txtmassToSearch, "m_txtmassToSearch");
            this.m_txtmassToSearch.Name = "m_txtmassToSearch";
            // 
            // m_lblSearchFor
            // 
            resources.ApplyResources(this.m_lblSearchFor, "m_lblSearchFor");
            this.m_lblSearchFor.Name = "m_lblSearchFor";
            // 
            // m_radioBtnMass
            // 
            resources.ApplyResources(this.m_radioBtnMass, "m_radioBtnMass");
            this.m_radioBtnMass.Name = "m_radioBtnMass";
            this.m_radioBtnMass.TabStop = true;
            this.m_radioBtnMass.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnSubsequence
            // 
            resources.ApplyResources(this.m_radioBtnSubsequence, "m_radioBtnSubsequence");
            this.m_radioBtnSubsequence.Name = "m_radioBtnSubsequence";
            this.m_radioBtnSubsequence.TabStop = true;
            this.m_radioBtnSubsequence.UseVisualStyleBackColor = true;
            // 
            // m_lblSubSequenceToSearch
            // 
            resources.ApplyResources(this.m_lblSubSequenceToSearch, "m_lblSubSequenceToSearch");
            this.m_lblSubSequenceToSearch.Name = "m_lblSubSequenceToSearch";
            // 
            // m_lblmassTolerance
            // 
            resources.ApplyResources(this.m_lblmassTolerance, "m_lblmassTolerance");
            this.m_lblmassTolerance.Name = "m_lblmassTolerance";
            // 
            // m_lblmassToSearch
            // 
            resources.ApplyResources(this.m_lblmassToSearch, "m_lblmassToSearch");
            this.m_lblmassToSearch.Name = "m_lblmassToSearch";
            // 
            // MassSubsequenceSearchUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_grpBoxgroupbox1);
            this.Name = "MassSubsequenceSearchUIControl";
            this.Controls.SetChildIndex(this.m_grpBoxgroupbox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxgroupbox1.ResumeLayout(false);
            this.m_grpBoxgroupbox1.PerformLayout();
            this.m_grpboxSubSequence.ResumeLayout(false);
            this.m_grpboxSubSequence.PerformLayout();
            this.m_grpboxMass.ResumeLayout(false);
            this.m_grpboxMass.PerformLayout();
            this.m_grpMassType.ResumeLayout(false);
            this.m_grpMassType.PerformLayout();
            this.m_grpIonType.ResumeLayout(false);
            this.m_grpIonType.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Class data
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Outer box holding the search-mode radios and both mode group boxes.
        /// </summary>
        private System.Windows.Forms.GroupBox m_grpBoxgroupbox1;
        private System.Windows.Forms.RadioButton m_radioBtnMass;
        private System.Windows.Forms.RadioButton m_radioBtnSubsequence;
        private System.Windows.Forms.Label m_lblSubSequenceToSearch;
        private System.Windows.Forms.Label m_lblmassTolerance;
        private System.Windows.Forms.Label m_lblmassToSearch;
        private System.Windows.Forms.Label m_lblSearchFor;
        /// <summary>
        /// Enabled only in mass-search mode; it holds the masses, tolerance, unit combo, ion type
        /// and mass type.
        /// </summary>
        private System.Windows.Forms.GroupBox m_grpboxMass;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_lblTolerance;
        private System.Windows.Forms.Label m_lblMass;
        private System.Windows.Forms.GroupBox m_grpMassType;
        private System.Windows.Forms.RadioButton m_rdbMassType2;
        private System.Windows.Forms.RadioButton m_rdbMassType1;
        private System.Windows.Forms.GroupBox m_grpIonType;
        private System.Windows.Forms.RadioButton m_rdbIonType3;
        private System.Windows.Forms.RadioButton m_rdbIonType2;
        private System.Windows.Forms.RadioButton m_rdbIonType1;
        private System.Windows.Forms.TextBox m_txtmassToSearch;
        /// <summary>
        /// Enabled only in sub-sequence mode.
        /// </summary>
        private System.Windows.Forms.GroupBox m_grpboxSubSequence;
        private System.Windows.Forms.Label m_lblSubsequence;
        private System.Windows.Forms.TextBox m_txtSequenceToSearch;
        /// <summary>
        /// Edits the ppm tolerance or the Da tolerance, whichever key its Tag holds at the time.
        /// </summary>
        private TextBox m_txtmassTolerance;
        private Label m_lblChargeState;
        /// <summary>
        /// Enabled by RdbIonType only for the two multiple-charge ion types.
        /// </summary>
        private TextBox m_txtChargeState;
        /// <summary>
        /// Set to DropDownList in the designer, so only the two listed units can be chosen.
        /// </summary>
        private System.Windows.Forms.ComboBox m_ComboAccuracyUnit;
        #endregion
    }
}
