/*
 * Edits one deconvolution parameter set through a Windows Forms panel of text boxes, combo boxes
 * and check boxes. Assigning ParameterSets picks an original and a current set, sets the labels,
 * fills the controls with their handlers detached, then marks values that differ from the original
 * and shows validation errors and warnings. Each user edit writes into the current set through a
 * Click, SelectedIndexChanged or Validating handler, then repeats the change-mark and validation
 * passes. Range input that cannot be parsed is reverted, and a warning is shown with a timer
 * running. Keypresses raise PartialDataChangeEvent asynchronously, and Default and Reset reload
 * the controls after the inherited reset calls succeed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.ComponentModel;
using System.Windows.Forms;

using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Settings panel that edits a PSetDeconvolution. The controls write into the current set, and
    /// each change is compared with the original set for change marks and then validated for error
    /// and warning marks.
    /// </summary>
    public class DeconvolutionControl : BaseUIParamControl, IParamControl
    {

#region Private Members


        /// <summary>
        /// Only the TraceInfo and TraceError levels are checked, each guarding a Trace.WriteLineIf
        /// call at method entry or inside a catch.
        /// </summary>
        private static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("DeconvolutionControl", "DeconvolutionControl debugging");

        /// <summary>
        /// Baseline for change marks and for the limit text in range error messages; this class
        /// only reads it.
        /// </summary>
        PSetDeconvolution m_OriginalParamSet;
        /// <summary>
        /// The set the controls edit; every handler writes into it.
        /// </summary>
        PSetDeconvolution m_CurrentParamSet;

        /// <summary>
        /// Set after the first PartialDataChangeEvent from a field without marks; cleared only in
        /// the ParameterSets setter.
        /// </summary>
        bool m_EventRaised = false;
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Prefix for the warning shown when a range box is left empty; OnRangeValidating appends
        /// the allowed-range text to it.
        /// </summary>
        string m_BlankStringErr = Properties.Resources.DeconvolutionCntrl_FeildCanNotBlank;

        /// <summary>
        /// Keys of the parameters shown here, passed with m_ListOfControls to the error and warning
        /// helper.
        /// </summary>
        List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// Filled in the same order as m_ListOfKeys, so each control sits at the same position as
        /// its parameter key; both lists end up with ten entries.
        /// </summary>
        List<Control> m_ListOfControls = new List<Control>();

        #endregion

        #region Constructor

        /// <summary>
        /// Ends with the handlers attached once and no set loaded. The controls stay unfilled until
        /// ParameterSets is assigned, and the handlers read m_CurrentParamSet, so they depend on
        /// that assignment having happened.
        /// </summary>
        public DeconvolutionControl()
        {
            InitializeComponent();
            
            // Tags are set before any handler can run, since OnRangeValidating finds its parameter
            // through the sender's Tag.
            AssociateControlsWithParameters();

            // This attach has no detach before it; every later PopulateUIControl detaches before
            // attaching again, so each handler stays subscribed exactly once.
            EnableEventHandlers();

            // The failure paths in OnRangeValidating start this timer; each tick hands it to
            // UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            //add mousedown event handler to entire groupbox control
            this.groupBox1.MouseDown += new MouseEventHandler(OnMouseDown);
            // Together with groupBox1 above, all three group boxes pass their mouse downs to
            // OnMouseDown.
            this.m_grpBoxDeconAlgo.MouseDown += new MouseEventHandler(OnMouseDown);
            this.m_grpBoxBaseline.MouseDown += new MouseEventHandler(OnMouseDown);
            // Single slot; the ParameterSets setter fills only index 0.
            m_PSets = new PSetReferences[1];
        }

        #endregion

        #region Public Interface

        #region "IParamControl Members"

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The comparison is done by the inherited AreAllParameterSetsEqual; this class adds
            // only the trace line.
            return AreAllParameterSetsEqual();
        }

        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Order matters. ResetErrorState clears the error icons, and
            // ValidateCurrentParameterSet runs last so that errors in the restored values are
            // shown again.
            if (SetParameterSetsToDefault())
            {
                // DisplayLables is not called here, so the labels keep the display names read when
                // ParameterSets was last assigned.
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        string IParamControl.ErrorMessage
        {
            get
            {
                // m_ErrorInfo is passed by ref to ProcessInvalidParameter and
                // AssignValueToParameter, so this returns whatever text the last of those calls
                // left; OnRangeValidating never writes it.
                return m_ErrorInfo;
            }
        }

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Validity comes from the inherited AreCurrentSetsValid; ValidateCurrentParameterSet
            // in this class only updates the icons and m_ErrorInfo.
            return AreCurrentSetsValid();
        }

        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The controls are refreshed only when ResetUIControl returns true; the steps follow
            // the same order as in Default.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Neither accessor updates m_PSets, the controls or the marks. A set assigned here is
        /// shown only after something else repopulates the panel, whereas the ParameterSets setter
        /// does the full refresh.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                return m_CurrentParamSet as IParameterSet;
            }
            set
            {
                // as gives null for any other type, so assigning a different parameter set type
                // clears the current set.
                m_CurrentParamSet = value as PSetDeconvolution;
            }
        }

        /// <summary>
        /// As with CurrentParameterSet, nothing is redrawn on assignment, but the next change pass
        /// compares against whatever set this field then holds.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                return m_OriginalParamSet as IParameterSet;
            }
            set
            {
                // as gives null for any other type, so assigning a different parameter set type
                // clears the original set.
                m_OriginalParamSet = value as PSetDeconvolution;
            }
        }

        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                // Returns the one-slot array whose slot the setter fills with the accepted pair.
                return m_PSets;
            }

            set
            {
                // Takes the first reference whose original and current sets are both
                // PSetDeconvolution and ignores the rest. If none qualifies, nothing changes. A
                // null array also leaves the state as it was.
                if (value != null)
                {
                    PSetDeconvolution originalpset = null;
                    PSetDeconvolution currentpset = null;

                    // A reference whose original set is another type is skipped without its
                    // current set being read. For example, with the entries [other type,
                    // deconvolution pair], the second entry is taken.
                    foreach (PSetReferences psetRef in value)
                    {
                        originalpset = psetRef.OriginalPSet as PSetDeconvolution;
                        if (originalpset != null)
                        {
                            currentpset = psetRef.CurrentPSet as PSetDeconvolution;

                            if (currentpset != null)
                            {
                                m_OriginalParamSet = originalpset;
                                m_CurrentParamSet = currentpset;

                                // The slot mirrors the two fields, so the getter hands back the
                                // same pair that the panel edits.
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // Labels come from the parameters' display names, so the sets must
                                // be in place before they are read.
                                DisplayLables(m_CurrentParamSet);
                                // PopulateUIControl must come before CheckForChangesAndSetIcon,
                                // because the change pass reads the Enabled state of the m/z and
                                // isotope width boxes, which PopulateUIControl sets.
                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                // Cleared after the refresh so that the first keypress on the new
                                // set raises PartialDataChangeEvent again.
                                m_EventRaised = false;
                                // The loop stops at the first qualifying reference; later
                                // references in the array are never examined.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A null array leaves the current and original sets unchanged.
                    return;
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
        #endregion

        /// <summary>
        /// Hides the base class event with new; subscribers attached through a base-typed reference
        /// do not receive events raised here.
        /// </summary>
        public new event ParamControlPartialDataEventHandler PartialDataChangeEvent;


        #endregion

        #region Private Methods

        /// <summary>
        /// Each editable control's Tag holds its parameter key, and the same ten keys are listed
        /// with their controls for the error and warning helper.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_TextMassRange.Tag = PSetDeconvolution.KeyMassRange;
            m_TextMassStep.Tag = PSetDeconvolution.KeyMassStep;
            m_ChkBoxLimitMz.Tag = PSetDeconvolution.KeyLimitMzRange;
            m_TextMzRange.Tag = PSetDeconvolution.KeyMzRange;
            m_ComboIonSpecies.Tag = PSetDeconvolution.KeyIonSpecies;
            m_ComboIsotopeWidthType.Tag = PSetDeconvolution.KeyIsotopeWidthType;
            m_TextIsotopeWidth.Tag = PSetDeconvolution.KeySpecifiedIsotopeWidth;
            m_cmbBoxDeconvolutionAlgorithm.Tag = PSetDeconvolution.KeyDeconvolutionAlgorithm;
            m_chkBoxSubtractBaseline.Tag = PSetDeconvolution.KeySubtractBaseline;
            m_txtBoxBaselineCutoffFactor.Tag = PSetDeconvolution.KeyBaselineCutOffFactor;

            m_ListOfKeys.Add(PSetDeconvolution.KeyIonSpecies);
            m_ListOfKeys.Add(PSetDeconvolution.KeyIsotopeWidthType);
            m_ListOfKeys.Add(PSetDeconvolution.KeyLimitMzRange);
            m_ListOfKeys.Add(PSetDeconvolution.KeyMassRange);
            m_ListOfKeys.Add(PSetDeconvolution.KeyMassStep);
            m_ListOfKeys.Add(PSetDeconvolution.KeyMzRange);
            m_ListOfKeys.Add(PSetDeconvolution.KeySpecifiedIsotopeWidth);
            m_ListOfKeys.Add(PSetDeconvolution.KeyDeconvolutionAlgorithm);
            m_ListOfKeys.Add(PSetDeconvolution.KeySubtractBaseline);
            m_ListOfKeys.Add(PSetDeconvolution.KeyBaselineCutOffFactor);

            m_ListOfControls.Add(m_ComboIonSpecies);
            m_ListOfControls.Add(m_ComboIsotopeWidthType);
            m_ListOfControls.Add(m_ChkBoxLimitMz);
            m_ListOfControls.Add(m_TextMassRange);
            m_ListOfControls.Add(m_TextMassStep);
            m_ListOfControls.Add(m_TextMzRange);
            m_ListOfControls.Add(m_TextIsotopeWidth);
            m_ListOfControls.Add(m_cmbBoxDeconvolutionAlgorithm);
            m_ListOfControls.Add(m_chkBoxSubtractBaseline);
            m_ListOfControls.Add(m_txtBoxBaselineCutoffFactor);
        }


        /// <summary>
        /// Reads each label from the DisplayName of the keyed parameter in the given set, so the
        /// set must contain all nine keys read here. It runs only from the ParameterSets setter.
        /// </summary>
        private void DisplayLables(PSetDeconvolution pset)
        {
            //MassRange
            m_LabelMassRange.Text = pset[PSetDeconvolution.KeyMassRange].DisplayName;

            //MassStep
            m_LabelMassStep.Text = pset[PSetDeconvolution.KeyMassStep].DisplayName;

            //LimitMzRange
            m_ChkBoxLimitMz.Text = pset[PSetDeconvolution.KeyLimitMzRange].DisplayName;

            //MzRange
            m_LabelMZ.Text = pset[PSetDeconvolution.KeyMzRange].DisplayName;

            //IonSpecies
            m_LabelAdduct.Text = pset[PSetDeconvolution.KeyIonSpecies].DisplayName;

            //IsotopeWidthType
            m_LabelIsotopeWidthType.Text = pset[PSetDeconvolution.KeyIsotopeWidthType].DisplayName;
            
            // Molecular Feature Extraction algorithm
            m_lblDeconvolutionAlgorithm.Text = pset[PSetDeconvolution.KeyDeconvolutionAlgorithm].DisplayName;

            // Subtract Baseline
            m_chkBoxSubtractBaseline.Text = pset[PSetDeconvolution.KeySubtractBaseline].DisplayName;

            // Baseline cutoff factor
            m_lblBaselineCutoffFactor.Text = pset[PSetDeconvolution.KeyBaselineCutOffFactor].DisplayName;

            // label2, label4 and label10 show the Daltons resource text rather than a parameter
            // display name.
            label2.Text = Properties.Resources.Daltons;
            label4.Text = Properties.Resources.Daltons;
            // This replaces the display name set for m_LabelMZ above, so the label shows the MZ
            // resource text.
            m_LabelMZ.Text = Properties.Resources.MZ;
            label10.Text = Properties.Resources.Daltons;
        }

        /// <summary>
        /// Turns a species definition back into combo text by calling Equals on it against five
        /// definitions built on each call, so the argument must not be null. The five argument sets
        /// are the same as in GetDefinitionFromString. For example, the Sodium text there builds
        /// (1, -1, 1, "Na", true), and here that definition is compared against one built from the
        /// same arguments. Whether they match rests on the species type's Equals. Changing the
        /// arguments in one method but not the other stops a selection from reading back as the
        /// same text.
        /// </summary>
        private string GetSpeciesString(ISpeciesDefinition value)
        {
            ISpeciesDefinition protonDefinition = new SpeciesDefinition(1, -1, 1, "H", true);
            ISpeciesDefinition ammoniumDefinition = new SpeciesDefinition(1, -1, 1, "NH4", true);
            ISpeciesDefinition potassiumDefinition = new SpeciesDefinition(1, -1, 1, "K", true);
            ISpeciesDefinition sodiumDefinition = new SpeciesDefinition(1, -1, 1, "Na", true);
            // Differs from the proton definition only in the signs of the second and third
            // arguments.
            ISpeciesDefinition protonLossDefinition = new SpeciesDefinition(1, 1, -1, "H", true);

            if (value.Equals(protonDefinition))
            {
                return Properties.Resources.Proton;
            }
            else if (value.Equals(ammoniumDefinition))
            {
                return Properties.Resources.Ammonium;
            }
            else if (value.Equals(potassiumDefinition))
            {
                return Properties.Resources.Potassium;
            }
            else if (value.Equals(sodiumDefinition))
            {
                return Properties.Resources.Sodium;
            }
            else if (value.Equals(protonLossDefinition))
            {
                return Properties.Resources.ProtonLoss;
            }

            // No match gives an empty string, which is used both as the combo selection and as the
            // original value text.
            return string.Empty;
        }

        /// <summary>
        /// Clears first, so repeated calls from PopulateUIControl do not duplicate items. The items
        /// are the same resource strings that GetSpeciesString returns, which is what lets the
        /// selection by string find an item.
        /// </summary>
        private void FillSepciesCombo()
        {
            m_ComboIonSpecies.Items.Clear();
            m_ComboIonSpecies.Items.Add(Properties.Resources.Proton);
            m_ComboIonSpecies.Items.Add(Properties.Resources.Ammonium);
            m_ComboIonSpecies.Items.Add(Properties.Resources.Potassium);
            m_ComboIonSpecies.Items.Add(Properties.Resources.Sodium);
            m_ComboIonSpecies.Items.Add(Properties.Resources.ProtonLoss);
        }

        /// <summary>
        /// The as-cast needs the IsotopeWidthType entry to be an EnumParameter of
        /// DeconvolutionIsotopeWidthType; any other type gives null, and the ValueChoices read then
        /// throws NullReferenceException.
        /// </summary>
        private void FillIsotopeWidthTypeCombo(PSetDeconvolution paramSet)
        {
            m_ComboIsotopeWidthType.Items.Clear();

            EnumParameter<DeconvolutionIsotopeWidthType> isotopeWidthType = (paramSet[PSetDeconvolution.KeyIsotopeWidthType] as EnumParameter<DeconvolutionIsotopeWidthType>);

            // Items are added in ValueChoices order; the SelectedIndexChanged handler indexes
            // ValueChoices with SelectedIndex, so the two must stay aligned.
            for (int j = 0; j < isotopeWidthType.ValueChoices.Length; j++)
            {
                // The item text comes from BaseUtilities.GetEnumString with true, the same call
                // used by EnableIsotopeWidth and CheckForChangesAndSetIcon, so selection by text
                // and the original-value text line up with these items.
                m_ComboIsotopeWidthType.Items.Add(BaseUtilities.GetEnumString(isotopeWidthType.ValueChoices[j],true));
            }
        }

        /// <summary>
        /// Fills the algorithm combo the same way from the DeconvolutionAlgorithm parameter's
        /// ValueChoices; the same type rule applies to the cast.
        /// </summary>
        private void FillDeconvolutionAlgorithmTypes(PSetDeconvolution paramSet)
        {
            m_cmbBoxDeconvolutionAlgorithm.Items.Clear();

            EnumParameter<DeconvolutionAlgorithmType> decnvolutionAlgoTypes = (paramSet[PSetDeconvolution.KeyDeconvolutionAlgorithm] as EnumParameter<DeconvolutionAlgorithmType>);

            // Same order rule as the isotope width combo: item position equals the ValueChoices
            // index.
            for (int j = 0; j < decnvolutionAlgoTypes.ValueChoices.Length; j++)
            {
                m_cmbBoxDeconvolutionAlgorithm.Items.Add(BaseUtilities.GetEnumString(decnvolutionAlgoTypes.ValueChoices[j],true));
            }
        }

        /// <summary>
        /// Maps 25, 50 and 75 to indexes 0, 1 and 2, and any other value to 3.
        /// GetAvgMassValueAtIndex maps index 3 to 90, so a round trip returns the input only for
        /// 25, 50, 75 and 90; 60 comes back as 90.
        /// </summary>
        private int GetAvgMassComboIndex(double value)
        {
            if (value == 25)
            {
                return 0;
            }
            else if (value == 50)
            {
                return 1;
            }
            else if (value == 75)
            {
                return 2;
            }
            else
                return 3;
        }


        /// <summary>
        /// Copies every field of the given set into its control and sets the Enabled state of each
        /// dependent box. A null set leaves the controls as they are, with the handlers still
        /// attached.
        /// </summary>
        private void PopulateUIControl(PSetDeconvolution paramSet)
        {
            if (paramSet != null)
            {
                // Handlers are detached while the controls are filled, so setting Text, Checked
                // and SelectedItem neither writes back into the parameter set nor fires change
                // events. Every EnableEventHandlers call must follow a DisableEventhandlers call,
                // or each handler is attached twice. Removal works with a new delegate because
                // delegates compare by target and method.
                DisableEventhandlers();
                int userPrecision;

                //MassRange
                m_TextMassRange.Text =  paramSet.MassRange.ValueString(false, out userPrecision);

                //MassStep
                m_TextMassStep.Text = (paramSet[PSetDeconvolution.KeyMassStep] as DoubleParameter).ValueString;

                //LimitMzRange
                if (paramSet.LimitMzRange)
                {
                    m_ChkBoxLimitMz.Checked = true;
                    m_TextMzRange.Enabled = true;
                }
                else
                {
                    m_ChkBoxLimitMz.Checked = false;
                    m_TextMzRange.Enabled = false;
                }

                // MzRange
                m_TextMzRange.Text = paramSet.MzRange.ValueString(false, out userPrecision);

                // IonSpecies

                FillSepciesCombo();
                // Only the first ion species is shown and edited. GetSpeciesString returns an
                // empty string for a species not in its list, and that matches no combo item.
                m_ComboIonSpecies.SelectedItem = GetSpeciesString( paramSet.IonSpecies[0]);

                // IsotopeWidthType
                FillIsotopeWidthTypeCombo(paramSet);
                // Must follow FillIsotopeWidthTypeCombo, because it selects by item text.
                EnableIsotopeWidth(paramSet);

                // Molecular Feature algorithm
                FillDeconvolutionAlgorithmTypes(paramSet);
                // Must follow FillDeconvolutionAlgorithmTypes, because it selects by item text.
                m_cmbBoxDeconvolutionAlgorithm.SelectedItem = BaseUtilities.GetEnumString(paramSet.DeconvolutionAlgorithm, true);

                // Baseline Subtraction
                if (paramSet.SubtractBaseline)
                {
                    m_chkBoxSubtractBaseline.Checked = true;
                    m_txtBoxBaselineCutoffFactor.Enabled = true;
                    m_lblBaselineCutoffFactor.Enabled = true;
                }
                else
                {
                    m_chkBoxSubtractBaseline.Checked = false;
                    m_txtBoxBaselineCutoffFactor.Enabled = false;
                    m_lblBaselineCutoffFactor.Enabled = false;
                }
                
                // The text is filled even when the box is disabled, so the stored value stays
                // visible.
                m_txtBoxBaselineCutoffFactor.Text = (paramSet[PSetDeconvolution.KeyBaselineCutOffFactor] as DoubleParameter).ValueString;

                // SpecifiedIsotopeWidth
                if (paramSet.IsotopeWidthType == DeconvolutionIsotopeWidthType.ByUser)
                {
                    // The width box is editable only for ByUser; the isotope width type handler
                    // applies the same rule after a user choice.
                    m_TextIsotopeWidth.Enabled = true;
                }
                else
                {
                    m_TextIsotopeWidth.Enabled = false;
                }
                
                m_TextIsotopeWidth.Text = (paramSet[PSetDeconvolution.KeySpecifiedIsotopeWidth] as DoubleParameter).ValueString;

                // Because the handlers are attached again only here, at the end, none of the
                // programmatic changes above reached a handler.
                EnableEventHandlers();
            }

        }


        /// <summary>
        /// Sets the isotope width type combo from the algorithm: any algorithm other than
        /// FeatureFinding shows the stored type and lets the user choose.
        /// </summary>
        private void EnableIsotopeWidth(PSetDeconvolution paramSet)
        {
            if (paramSet.DeconvolutionAlgorithm != DeconvolutionAlgorithmType.FeatureFinding)
            {
                m_ComboIsotopeWidthType.SelectedItem = BaseUtilities.GetEnumString(paramSet.IsotopeWidthType, true); ;  
                m_ComboIsotopeWidthType.Enabled = true;
                m_LabelIsotopeWidthType.Enabled = true;
            }
            else
            {
                // With FeatureFinding the combo shows ByData and is locked. When handlers are
                // attached, as in the algorithm handler, this selection raises
                // m_ComboIsotopeWidthType_SelectedIndexChanged if the index changes, and that
                // writes ByData into the current set. From PopulateUIControl the handlers are
                // detached, so only the display changes.
                m_ComboIsotopeWidthType.SelectedItem = BaseUtilities.GetEnumString(DeconvolutionIsotopeWidthType.ByData, true); ;                
                m_ComboIsotopeWidthType.Enabled = false;
                m_LabelIsotopeWidthType.Enabled = false;
            }
        }

        /// <summary>
        /// KeyPress on the five text boxes feeds ThrowPartialDataChangeEvent. Validating on the two
        /// range boxes goes to OnRangeValidating, and on the three single-value boxes it goes to
        /// handlers built on AssignValueToParameter.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_TextIsotopeWidth.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextMassRange.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextMassStep.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextMzRange.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_TextMassRange.Validating += new CancelEventHandler(OnRangeValidating);
            m_TextMassStep.Validating += new CancelEventHandler(m_TextMassStep_Validating);
            m_TextMzRange.Validating += new CancelEventHandler(OnRangeValidating);
            m_TextIsotopeWidth.Validating += new CancelEventHandler(m_TextIsotopeWidth_Validating);

            // Click is used rather than CheckedChanged, so setting Checked in code does not
            // trigger it. By the time Click is raised the check box has already toggled, so
            // Checked holds the new state.
            m_ChkBoxLimitMz.Click += new EventHandler(m_ChkBoxLimitMz_Click);
            // SelectedIndexChanged, unlike Click, also fires when code changes the selection while
            // handlers are attached, which is how EnableIsotopeWidth can reach the isotope width
            // handler.
            m_ComboIonSpecies.SelectedIndexChanged += new EventHandler(m_ComboIonSpecies_SelectedIndexChanged);

            m_ComboIsotopeWidthType.SelectedIndexChanged += new EventHandler(m_ComboIsotopeWidthType_SelectedIndexChanged);

            m_cmbBoxDeconvolutionAlgorithm.SelectedIndexChanged += new EventHandler(m_cmbBoxDeconvolutionAlgorithm_SelectedIndexChanged);

            m_chkBoxSubtractBaseline.Click += new EventHandler(m_chkBoxSubBaseline_Click);
            m_txtBoxBaselineCutoffFactor.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtBoxBaselineCutoffFactor.Validating += new CancelEventHandler(m_txtBoxBaselineCutoffFactor_Validating);

        }

        /// <summary>
        /// Must remove exactly the subscriptions that EnableEventHandlers adds; any handler added
        /// there but not removed here gains one more subscription on each PopulateUIControl.
        /// </summary>
        private void DisableEventhandlers()
        {
            m_TextIsotopeWidth.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextMassRange.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextMassStep.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextMzRange.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_TextMassRange.Validating -= new CancelEventHandler(OnRangeValidating);
            m_TextMassStep.Validating -= new CancelEventHandler(m_TextMassStep_Validating);
            m_TextMzRange.Validating -= new CancelEventHandler(OnRangeValidating);
            m_TextIsotopeWidth.Validating -= new CancelEventHandler(m_TextIsotopeWidth_Validating);

            m_ChkBoxLimitMz.Click -= new EventHandler(m_ChkBoxLimitMz_Click);
            m_ComboIonSpecies.SelectedIndexChanged -= new EventHandler(m_ComboIonSpecies_SelectedIndexChanged);

            m_ComboIsotopeWidthType.SelectedIndexChanged -= new EventHandler(m_ComboIsotopeWidthType_SelectedIndexChanged);

            m_cmbBoxDeconvolutionAlgorithm.SelectedIndexChanged -= new EventHandler(m_cmbBoxDeconvolutionAlgorithm_SelectedIndexChanged);

            m_chkBoxSubtractBaseline.Click -= new EventHandler(m_chkBoxSubBaseline_Click);
            m_txtBoxBaselineCutoffFactor.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtBoxBaselineCutoffFactor.Validating -= new CancelEventHandler(m_txtBoxBaselineCutoffFactor_Validating);

        }


        /// <summary>
        /// Forwards mouse downs on the group boxes so they raise this control's own MouseDown.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // e is passed on unchanged, so its coordinates stay relative to the group box that was
            // clicked, not to this control.
            base.OnMouseDown(e);
        }


        /// <summary>
        /// Needs a current set: it calls Validate on that set and then updates the marks for all
        /// ten controls.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            bool isValid;
            
            // For a valid set, the helper updates the providers across m_ListOfKeys and
            // m_ListOfControls in one call. An invalid set is processed control by control, each
            // call writing into m_ErrorInfo.
            isValid = m_CurrentParamSet.Validate();
            if (isValid)
            {
                // In the valid case the helper handles all ten key and control pairs together;
                // m_ErrorInfo is not passed, so it keeps its previous text.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // Each call gets m_ErrorInfo by ref, so the text ErrorMessage returns afterwards
                // depends on these ten calls and their order.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextMassStep, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxLimitMz, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboIonSpecies, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboIsotopeWidthType, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextIsotopeWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextMassRange, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextMzRange, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_cmbBoxDeconvolutionAlgorithm, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_chkBoxSubtractBaseline, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtBoxBaselineCutoffFactor, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        private void ResetErrorState()
        {
            // Clears only the error provider; change and warning marks are left.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }
        /// <summary>
        /// Needs both sets. For each field it formats the original value as text and passes that
        /// text, with both sets and the control, to CheckForChangedParamAndSetIcon, which handles
        /// the marks for that control.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            string paramString;
            int userPrecision;

            // Range and double values use ExtendedValueString for this text, while the boxes
            // display ValueString.
            paramString = m_OriginalParamSet.MassRange.ExtendedValueString(false, out userPrecision);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextMassRange, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramString, m_ToolTip);
                
            paramString = (m_OriginalParamSet[PSetDeconvolution.KeyMassStep] as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextMassStep, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramString, m_ToolTip);

            // The check box state is passed as checked or unchecked text for the change mark.
            if (m_OriginalParamSet.LimitMzRange)
            {
                paramString = Properties.Resources.Radio_Checked;
            }
            else
            {
                paramString = Properties.Resources.Radio_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxLimitMz, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramString, m_ToolTip);
            
            // A disabled field is not compared; its icons are cleared instead, so a differing
            // value there shows no change mark. The baseline cutoff factor below is compared
            // whether or not its box is enabled.
            if (m_TextMzRange.Enabled)
            {
                paramString = m_OriginalParamSet.MzRange.ExtendedValueString(false, out userPrecision); ;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextMzRange, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramString, m_ToolTip);
            }
            else
            {
                ClearIcons(m_TextMzRange);
            }

            
            // The isotope width type is compared even while its combo is disabled under
            // FeatureFinding.
            paramString = BaseUtilities.GetEnumString(m_OriginalParamSet.IsotopeWidthType, true);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboIsotopeWidthType, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramString, m_ToolTip);

            // Uses the same text mapping as the combo, so an original species outside the five
            // known ones is passed as an empty string.
            paramString = GetSpeciesString(m_OriginalParamSet.IonSpecies[0]);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboIonSpecies, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramString, m_ToolTip);
            
            if (m_TextIsotopeWidth.Enabled)
            {
                paramString = (m_OriginalParamSet[PSetDeconvolution.KeySpecifiedIsotopeWidth] as DoubleParameter).ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextIsotopeWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramString, m_ToolTip);
            }
            else
            {
                ClearIcons(m_TextIsotopeWidth);
            }

            //Molecular Feature Algorithm 
            paramString = BaseUtilities.GetEnumString(m_OriginalParamSet.DeconvolutionAlgorithm, true);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_cmbBoxDeconvolutionAlgorithm, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramString, m_ToolTip);

            if (m_OriginalParamSet.SubtractBaseline)
            {
                paramString = Properties.Resources.Radio_Checked;
            }
            else
            {
                paramString = Properties.Resources.Radio_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_chkBoxSubtractBaseline, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramString, m_ToolTip);

            paramString = (m_OriginalParamSet[PSetDeconvolution.KeyBaselineCutOffFactor] as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtBoxBaselineCutoffFactor, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramString, m_ToolTip);

        }

        #region "Event Handler"

        /// <summary>
        /// Runs on each tick of m_Timer, which OnRangeValidating starts after rejecting input.
        /// </summary>
        void m_Timer_Tick(object sender, EventArgs e)
        {
           UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Passes one control, all three providers and the tooltip to the shared helper, so a
        /// single call covers every kind of mark on that control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }


        /// <summary>
        /// Bound to KeyPress, so it runs before the typed character reaches the text and before any
        /// Validating. The event carries EventArgs.Empty and is raised through
        /// EventHelper.FireEventAsynchronously.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control ctrl = sender as Control;
            
            // While an error or warning is shown, every keypress clears it and raises
            // PartialDataChangeEvent. Otherwise the event fires only on the first keypress after
            // ParameterSets was last assigned, which resets m_EventRaised.
            if ((m_ErrorProvider.GetError(ctrl) != "") || (m_WarningProvider.GetError(ctrl) != ""))
            {
                // Any mark on the box is cleared as soon as typing starts, so an old error does
                // not stay beside new text.
                ClearIcons(ctrl);
                // This branch raises the event on every such keypress and leaves m_EventRaised
                // untouched.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
            }
            else if (m_EventRaised == false)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// Copies only the unit, value type and precision settings; the bounds of rangeToAssign are
        /// left as they were.
        /// </summary>
        private void AssignUnitsAndPrecision(IRange rangeToAssign, IRange rangeFromAssign)
        {
           //Copy unit and precsion value
            rangeToAssign.DataUnit = rangeFromAssign.DataUnit;
            rangeToAssign.DataValueType = rangeFromAssign.DataValueType;
            rangeToAssign.PrecisionType = rangeFromAssign.PrecisionType;
            rangeToAssign.PrecisionDigits = rangeFromAssign.PrecisionDigits;
        }

        /// <summary>
        /// Parses box text into a MinMaxRange and gives it the formatting of the value it replaces.
        /// The keyed parameter must be an IRangeParameter. Parse errors surface as exceptions for
        /// the caller to handle.
        /// </summary>
        private IRange CreateRange(string userstring, string paramKey)
        {
            IRange range;


            // An empty string yields an empty MinMaxRange carrying the units of the current value.
            if (userstring == "")
            {
                range = new MinMaxRange();
                // An empty range still takes its units from the value it would replace.
                this.AssignUnitsAndPrecision(range, (m_CurrentParamSet[paramKey] as IRangeParameter).Value);
                
                return range;
            }

            String[] rangeVals = userstring.Split(new char[1] { '-' }, 2);

            if (rangeVals.Length == 1)
            {
                // Parsing uses CurrentUICulture, so the decimal separator follows the UI culture;
                // under a comma culture, "1,5" reads as 1.5.
                Double d = Convert.ToDouble(rangeVals[0], CultureInfo.CurrentUICulture);
                range = new MinMaxRange(d, d);
            }
            else
            {
                // With at most two parts, "10-20-30" leaves "20-30" as the end text, which fails
                // to parse. The order is not checked here, so "200-100" gives start 200 and end
                // 100.
                Double start = Convert.ToDouble(rangeVals[0], CultureInfo.CurrentUICulture);
                Double end = Convert.ToDouble(rangeVals[1], CultureInfo.CurrentUICulture);
                range = new MinMaxRange(start, end);
            }

            // Copies unit, value type and precision from the value being replaced, so the new
            // range formats like the old one.
            this.AssignUnitsAndPrecision(range, (m_CurrentParamSet[paramKey] as IRangeParameter).Value);
            
            return range;
        }





        /// <summary>
        /// Moves the selected isotope width type into the current set by position.
        /// FillIsotopeWidthTypeCombo added the items in ValueChoices order, so choosing the second
        /// item stores ValueChoices[1].
        /// </summary>
        private void m_ComboIsotopeWidthType_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = m_ComboIsotopeWidthType.SelectedIndex;

            // The as-cast needs the parameter to be an EnumParameter of
            // DeconvolutionIsotopeWidthType, as in FillIsotopeWidthTypeCombo.
            EnumParameter<DeconvolutionIsotopeWidthType> isotopeWidthType = (m_CurrentParamSet[PSetDeconvolution.KeyIsotopeWidthType] as EnumParameter<DeconvolutionIsotopeWidthType>);

            if (isotopeWidthType.RestrictValueToChoices)
            {
                DeconvolutionIsotopeWidthType[] choices = isotopeWidthType.ValueChoices;
                // With RestrictValueToChoices false the set is not updated, but change marks and
                // validation still run.
                m_CurrentParamSet.IsotopeWidthType = choices[index];

                if (m_CurrentParamSet.IsotopeWidthType == DeconvolutionIsotopeWidthType.ByUser)
                {
                    m_TextIsotopeWidth.Enabled = true;
                }
                else
                {
                    m_TextIsotopeWidth.Enabled = false;
                    // Disabling clears the width box's marks, and CheckForChangesAndSetIcon keeps
                    // clearing them while the box stays disabled.
                    ClearIcons(m_TextIsotopeWidth);
                }
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }


        //Molecular Feature Algorithm
        private void m_cmbBoxDeconvolutionAlgorithm_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = m_cmbBoxDeconvolutionAlgorithm.SelectedIndex;

            EnumParameter<DeconvolutionAlgorithmType> deconvolutionAlgoType = (m_CurrentParamSet[PSetDeconvolution.KeyDeconvolutionAlgorithm] as EnumParameter<DeconvolutionAlgorithmType>);

            DeconvolutionAlgorithmType[] choices = deconvolutionAlgoType.ValueChoices;
            // SelectedIndex is used directly as an index into ValueChoices.
            m_CurrentParamSet.DeconvolutionAlgorithm = choices[index];

            // The algorithm decides whether the isotope width type can be chosen.
            EnableIsotopeWidth(m_CurrentParamSet);

            // When switching to FeatureFinding changes the isotope selection, the isotope handler
            // has already run these two passes once; they run again here with the new algorithm
            // stored.
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private ISpeciesDefinition GetDefinitionFromString(string str)
        {
            ISpeciesDefinition value = null;

            // Compares against the resource strings shown in the combo.
            // Text that matches none returns null, and the caller then leaves IonSpecies
            // unchanged.
            if (str == Properties.Resources.Proton)
            {
                value = new SpeciesDefinition(1, -1, 1, "H", true);
            }
            else if (str == Properties.Resources.Ammonium)
            {
                value = new SpeciesDefinition(1, -1, 1, "NH4", true);
            }
            else if (str == Properties.Resources.Potassium)
            {
                value = new SpeciesDefinition(1, -1, 1, "K", true);
            }
            else if (str == Properties.Resources.Sodium)
            {
                value = new SpeciesDefinition(1, -1, 1, "Na", true);
            }
            else if (str == Properties.Resources.ProtonLoss)
            {
                value = new SpeciesDefinition(1, 1, -1, "H", true);
            }
            else
            {
                value = null;
            }

            return value;
        }

        private void m_ComboIonSpecies_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null SelectedItem matches none of the resource strings, so def stays null and the
            // set is left unchanged.
            string value = m_ComboIonSpecies.SelectedItem as string;
            ISpeciesDefinition def = this.GetDefinitionFromString(value);
            
            if (def != null)
            {
                // IonSpecies needs at least one entry; only the first is edited, as in
                // PopulateUIControl.
                ICoreList<ISpeciesDefinition> inList = m_CurrentParamSet.IonSpecies;
                // Only element 0 is replaced; the list is assigned back so the property setter
                // sees the change.
                inList[0] = def;
                m_CurrentParamSet.IonSpecies = inList;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Inverse of GetAvgMassComboIndex for indexes 0 to 2 (25, 50, 75); any other index,
        /// including -1, gives 90.
        /// </summary>
        private double GetAvgMassValueAtIndex(int index)
        {
            if (index == 0)
            {
                return 25;
            }
            else if (index == 1)
            {
                return 50;
            }
            else if (index == 2)
            {
                return 75;
            }
            else
                return 90;
        }

        private void m_ChkBoxLimitMz_Click(object sender, EventArgs e)
        {
            // Checked already holds the toggled state when Click is raised.
            m_CurrentParamSet.LimitMzRange = m_ChkBoxLimitMz.Checked;

            // The m/z box is editable only while the check box is ticked, and the change pass
            // skips it while it is disabled.
            if (m_ChkBoxLimitMz.Checked)
            {
                m_TextMzRange.Enabled = true;
            }
            else
            {
                m_TextMzRange.Enabled = false;
                ClearIcons(m_TextMzRange);
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_chkBoxSubBaseline_Click(object sender, EventArgs e)
        {
            // Checked already holds the toggled state when Click is raised.
            m_CurrentParamSet.SubtractBaseline = m_chkBoxSubtractBaseline.Checked;

            // Unlike the m/z handler, disabling the cutoff box leaves its marks in place, and the
            // change pass still compares its value.
            if (m_chkBoxSubtractBaseline.Checked)
            {
                m_txtBoxBaselineCutoffFactor.Enabled = true;
                m_lblBaselineCutoffFactor.Enabled = true;
            }
            else
            {
                m_txtBoxBaselineCutoffFactor.Enabled = false;
                m_lblBaselineCutoffFactor.Enabled = false;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Converting the text, storing it and setting failure marks are left to
        /// AssignValueToParameter, which also receives the CancelEventArgs and m_ErrorInfo.
        /// </summary>
        private void m_TextIsotopeWidth_Validating(object sender, CancelEventArgs e)
        {
            // When the helper returns false, change marks and validation are left as they were.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                      m_WarningProvider, m_Timer, m_ChangeProvider,
                                                      m_ErrorProvider, ref m_ErrorInfo, e, m_ToolTip) == false)
            {
                //Validating failed
                return;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Shared by the mass range and m/z range boxes; the sender's Tag selects which range
        /// parameter is read and written.
        /// </summary>
        private void OnRangeValidating(object sender, CancelEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            String uistring = txtbox.Text;
            String paramKey = (sender as TextBox).Tag as string;
            // Kept so the failure paths can restore the previous value and its text.
            IRange valTorevert = (m_CurrentParamSet[paramKey] as IRangeParameter).Value; //Store in case of warning or rejection
            int  userPrecision;

            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Blank input is sent through the FormatException path so it gets the blank-field
                // message.
                if (uistring == string.Empty)
                    throw new FormatException();

                IRange newvalue = CreateRange(uistring, paramKey);
                (m_CurrentParamSet[paramKey] as IRangeParameter).Value = newvalue;

                // Changed text is accepted at once. Text equal to the previous value is accepted
                // only if HandleWarnings returns true. Otherwise validation is cancelled and focus
                // stays in the box, with the parsed value already stored in the current set.
                if (uistring != valTorevert.ValueString(false , out  userPrecision) || UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, txtbox) == true)
                {
                    //Value is OK
                    CheckForChangesAndSetIcon();
                    // Suppose the stored range shows as "100-1000". Typing "100-2000" differs from
                    // it and is accepted here at once. Retyping "100-1000" reaches this point only
                    // if HandleWarnings returns true.
                    ValidateCurrentParameterSet();
                }
                else
                {
                    //Warning has occured
                    e.Cancel = true;
                }
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");

                (m_CurrentParamSet[paramKey] as IRangeParameter).Value = valTorevert;
                // Both the set and the box go back to the previous value, so the rejected text
                // appears only as a quote in the message.
                txtbox.Text = valTorevert.ValueString(false,out userPrecision);

                // Old marks are cleared first so that only the new warning shows.
                ClearIcons(txtbox);
                
                // The allowed range shown is taken from the original set's limits.
                string description = string.Format(CultureInfo.CurrentUICulture,Properties.Resources.ExcludeMassUIControl_ValMustBe, new string[] {m_OriginalParamSet[paramKey].LimitString(true)});
                // The message goes to the warning provider, not the error provider. An empty box
                // gets the blank-field prefix; other text is quoted through IsNotValidValue. Both
                // forms end with the allowed range.
                if (uistring == string.Empty)
                {
                    m_WarningProvider.SetError(txtbox, m_BlankStringErr + description);
                    UIControlUtilities.SetToolTip(m_ToolTip, txtbox, m_BlankStringErr + description);
                }
                else
                {
                    m_WarningProvider.SetError(txtbox, string.Format(CultureInfo.CurrentUICulture,Properties.Resources.IsNotValidValue, uistring) + description);
                    UIControlUtilities.SetToolTip(m_ToolTip, txtbox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, uistring) + description);
                }
                // The timer drives HandleTimerEvent through m_Timer_Tick.
                m_Timer.Enabled = true;
                m_Timer.Start();
                // Cancelling keeps focus in the box, which already shows the reverted value.
                e.Cancel = true;
            }
            catch (SystemException se)
            {

                // FormatException derives from SystemException, so this second catch receives only
                // other system exceptions from parsing or storing. Its message ends with the
                // exception text instead of the allowed range.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);

                (m_CurrentParamSet[paramKey] as IRangeParameter).Value = valTorevert;
                txtbox.Text = valTorevert.ValueString(false, out userPrecision);

                ClearIcons(txtbox);
                m_WarningProvider.SetError(txtbox, string.Format(CultureInfo.CurrentUICulture,Properties.Resources.IsNotValidValue, uistring) + se.Message);
                UIControlUtilities.SetToolTip(m_ToolTip, txtbox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, uistring) + se.Message);

                m_Timer.Enabled = true;
                m_Timer.Start();
                e.Cancel = true;
            }
        }

        private void m_TextSnrThreshold_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                      m_WarningProvider, m_Timer, m_ChangeProvider,
                                                      m_ErrorProvider, ref m_ErrorInfo, e, m_ToolTip) == false)
            {
                //Validating failed
                return;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Same sequence as the isotope width handler: marks and validation are refreshed only
        /// after the helper accepts the value.
        /// </summary>
        private void m_txtBoxBaselineCutoffFactor_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                      m_WarningProvider, m_Timer, m_ChangeProvider,
                                                      m_ErrorProvider, ref m_ErrorInfo, e, m_ToolTip) == false)
            {
                //Validating failed
                return;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }


        private void m_TextMassStep_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                      m_WarningProvider, m_Timer, m_ChangeProvider,
                                                      m_ErrorProvider, ref m_ErrorInfo, e, m_ToolTip) == false)
            {
                //Validating failed
                return;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_TextMinIonSets_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                      m_WarningProvider, m_Timer, m_ChangeProvider,
                                                      m_ErrorProvider, ref m_ErrorInfo, e, m_ToolTip) == false)
            {
                //Validating failed
                return;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_TextMinFitScore_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                          m_WarningProvider, m_Timer, m_ChangeProvider,
                                          m_ErrorProvider, ref m_ErrorInfo, e, m_ToolTip) == false)
            {
                //Validating failed
                return;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        #endregion


        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Disposes the components container only on an explicit dispose, when disposing is true;
        /// everything else is left to base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Holds the mass, m/z, species and isotope width controls, plus the nested baseline group
        /// box.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox m_TextIsotopeWidth;
        private System.Windows.Forms.ComboBox m_ComboIsotopeWidthType;
        private System.Windows.Forms.Label m_LabelIsotopeWidthType;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label m_LabelAdduct;
        private System.Windows.Forms.ComboBox m_ComboIonSpecies;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox m_TextMassStep;
        private System.Windows.Forms.Label m_LabelMassStep;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_TextMassRange;
        private System.Windows.Forms.Label m_LabelMassRange;
        private System.Windows.Forms.TextBox m_TextMzRange;
        private System.Windows.Forms.Label m_LabelMZ;
        private System.Windows.Forms.CheckBox m_ChkBoxLimitMz;


        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Nested inside groupBox1 rather than added to this control directly.
        /// </summary>
        private System.Windows.Forms.GroupBox m_grpBoxBaseline;
        private System.Windows.Forms.TextBox m_txtBoxBaselineCutoffFactor;
        private System.Windows.Forms.Label m_lblBaselineCutoffFactor;
        private System.Windows.Forms.CheckBox m_chkBoxSubtractBaseline;
        /// <summary>
        /// Sits directly in this control beside groupBox1 and holds only the algorithm label and
        /// combo.
        /// </summary>
        private System.Windows.Forms.GroupBox m_grpBoxDeconAlgo;
        private System.Windows.Forms.Label m_lblDeconvolutionAlgorithm;
        private System.Windows.Forms.ComboBox m_cmbBoxDeconvolutionAlgorithm;

        /// <summary>
        /// Creates the child controls and takes their layout and text from the resources through
        /// ApplyResources; DisplayLables later replaces the label texts when a set is assigned. The
        /// three combos use DropDownList, so their selection can only be one of the added items.
        /// The inherited providers are wrapped in BeginInit and EndInit. Both outer group boxes are
        /// moved to child index 0 in turn, which leaves m_grpBoxDeconAlgo at index 0 and groupBox1
        /// at index 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeconvolutionControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_grpBoxBaseline = new System.Windows.Forms.GroupBox();
            this.m_txtBoxBaselineCutoffFactor = new System.Windows.Forms.TextBox();
            this.m_lblBaselineCutoffFactor = new System.Windows.Forms.Label();
            this.m_chkBoxSubtractBaseline = new System.Windows.Forms.CheckBox();
            this.m_TextIsotopeWidth = new System.Windows.Forms.TextBox();
            this.m_ComboIsotopeWidthType = new System.Windows.Forms.ComboBox();
            this.m_LabelIsotopeWidthType = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.m_LabelAdduct = new System.Windows.Forms.Label();
            this.m_ComboIonSpecies = new System.Windows.Forms.ComboBox();
            this.m_TextMzRange = new System.Windows.Forms.TextBox();
            this.m_LabelMZ = new System.Windows.Forms.Label();
            this.m_ChkBoxLimitMz = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_TextMassStep = new System.Windows.Forms.TextBox();
            this.m_LabelMassStep = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_TextMassRange = new System.Windows.Forms.TextBox();
            this.m_LabelMassRange = new System.Windows.Forms.Label();
            this.m_grpBoxDeconAlgo = new System.Windows.Forms.GroupBox();
            this.m_lblDeconvolutionAlgorithm = new System.Windows.Forms.Label();
            this.m_cmbBoxDeconvolutionAlgorithm = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.m_grpBoxBaseline.SuspendLayout();
            this.m_grpBoxDeconAlgo.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_grpBoxBaseline);
            this.groupBox1.Controls.Add(this.m_TextIsotopeWidth);
            this.groupBox1.Controls.Add(this.m_ComboIsotopeWidthType);
            this.groupBox1.Controls.Add(this.m_LabelIsotopeWidthType);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.m_LabelAdduct);
            this.groupBox1.Controls.Add(this.m_ComboIonSpecies);
            this.groupBox1.Controls.Add(this.m_TextMzRange);
            this.groupBox1.Controls.Add(this.m_LabelMZ);
            this.groupBox1.Controls.Add(this.m_ChkBoxLimitMz);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.m_TextMassStep);
            this.groupBox1.Controls.Add(this.m_LabelMassStep);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.m_TextMassRange);
            this.groupBox1.Controls.Add(this.m_LabelMassRange);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_grpBoxBaseline
            // 
            this.m_grpBoxBaseline.Controls.Add(this.m_txtBoxBaselineCutoffFactor);
            this.m_grpBoxBaseline.Controls.Add(this.m_lblBaselineCutoffFactor);
            this.m_grpBoxBaseline.Controls.Add(this.m_chkBoxSubtractBaseline);
            resources.ApplyResources(this.m_grpBoxBaseline, "m_grpBoxBaseline");
            this.m_grpBoxBaseline.Name = "m_grpBoxBaseline";
            this.m_grpBoxBaseline.TabStop = false;
            // 
            // m_txtBoxBaselineCutoffFactor
            // 
            resources.ApplyResources(this.m_txtBoxBaselineCutoffFactor, "m_txtBoxBaselineCutoffFactor");
            this.m_txtBoxBaselineCutoffFactor.Name = "m_txtBoxBaselineCutoffFactor";
            // 
            // m_lblBaselineCutoffFactor
            // 
            resources.ApplyResources(this.m_lblBaselineCutoffFactor, "m_lblBaselineCutoffFactor");
            this.m_lblBaselineCutoffFactor.Name = "m_lblBaselineCutoffFactor";
            // 
            // m_chkBoxSubtractBaseline
            // 
            resources.ApplyResources(this.m_chkBoxSubtractBaseline, "m_chkBoxSubtractBaseline");
            this.m_chkBoxSubtractBaseline.Name = "m_chkBoxSubtractBaseline";
            this.m_chkBoxSubtractBaseline.UseVisualStyleBackColor = true;
            // 
            // m_TextIsotopeWidth
            // 
            resources.ApplyResources(this.m_TextIsotopeWidth, "m_TextIsotopeWidth");
            this.m_TextIsotopeWidth.Name = "m_TextIsotopeWidth";
            // 
            // m_ComboIsotopeWidthType
            // 
            this.m_ComboIsotopeWidthType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboIsotopeWidthType.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboIsotopeWidthType, "m_ComboIsotopeWidthType");
            this.m_ComboIsotopeWidthType.Name = "m_ComboIsotopeWidthType";
            // 
            // m_LabelIsotopeWidthType
            // 
            resources.ApplyResources(this.m_LabelIsotopeWidthType, "m_LabelIsotopeWidthType");
            this.m_LabelIsotopeWidthType.Name = "m_LabelIsotopeWidthType";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // m_LabelAdduct
            // 
            resources.ApplyResources(this.m_LabelAdduct, "m_LabelAdduct");
            this.m_LabelAdduct.Name = "m_LabelAdduct";
            // 
            // m_ComboIonSpecies
            // 
            this.m_ComboIonSpecies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboIonSpecies.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboIonSpecies, "m_ComboIonSpecies");
            this.m_ComboIonSpecies.Name = "m_ComboIonSpecies";
            // 
            // m_TextMzRange
            // 
            resources.ApplyResources(this.m_TextMzRange, "m_TextMzRange");
            this.m_TextMzRange.Name = "m_TextMzRange";
            // 
            // m_LabelMZ
            // 
            resources.ApplyResources(this.m_LabelMZ, "m_LabelMZ");
            this.m_LabelMZ.Name = "m_LabelMZ";
            // 
            // m_ChkBoxLimitMz
            // 
            resources.ApplyResources(this.m_ChkBoxLimitMz, "m_ChkBoxLimitMz");
            this.m_ChkBoxLimitMz.Name = "m_ChkBoxLimitMz";
            this.m_ChkBoxLimitMz.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_TextMassStep
            // 
            resources.ApplyResources(this.m_TextMassStep, "m_TextMassStep");
            this.m_TextMassStep.Name = "m_TextMassStep";
            // 
            // m_LabelMassStep
            // 
            resources.ApplyResources(this.m_LabelMassStep, "m_LabelMassStep");
            this.m_LabelMassStep.Name = "m_LabelMassStep";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_TextMassRange
            // 
            resources.ApplyResources(this.m_TextMassRange, "m_TextMassRange");
            this.m_TextMassRange.Name = "m_TextMassRange";
            // 
            // m_LabelMassRange
            // 
            resources.ApplyResources(this.m_LabelMassRange, "m_LabelMassRange");
            this.m_LabelMassRange.Name = "m_LabelMassRange";
            // 
            // m_grpBoxDeconAlgo
            // 
            this.m_grpBoxDeconAlgo.Controls.Add(this.m_lblDeconvolutionAlgorithm);
            this.m_grpBoxDeconAlgo.Controls.Add(this.m_cmbBoxDeconvolutionAlgorithm);
            resources.ApplyResources(this.m_grpBoxDeconAlgo, "m_grpBoxDeconAlgo");
            this.m_grpBoxDeconAlgo.Name = "m_grpBoxDeconAlgo";
            this.m_grpBoxDeconAlgo.TabStop = false;
            // 
            // m_lblDeconvolutionAlgorithm
            // 
            resources.ApplyResources(this.m_lblDeconvolutionAlgorithm, "m_lblDeconvolutionAlgorithm");
            this.m_lblDeconvolutionAlgorithm.Name = "m_lblDeconvolutionAlgorithm";
            // 
            // m_cmbBoxDeconvolutionAlgorithm
            // 
            this.m_cmbBoxDeconvolutionAlgorithm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbBoxDeconvolutionAlgorithm.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbBoxDeconvolutionAlgorithm, "m_cmbBoxDeconvolutionAlgorithm");
            this.m_cmbBoxDeconvolutionAlgorithm.Name = "m_cmbBoxDeconvolutionAlgorithm";
            // 
            // DeconvolutionControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_grpBoxDeconAlgo);
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "DeconvolutionControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.m_grpBoxDeconAlgo, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.m_grpBoxBaseline.ResumeLayout(false);
            this.m_grpBoxBaseline.PerformLayout();
            this.m_grpBoxDeconAlgo.ResumeLayout(false);
            this.m_grpBoxDeconAlgo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
