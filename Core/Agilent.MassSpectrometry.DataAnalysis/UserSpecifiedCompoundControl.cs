using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// UI Control that has UI elements which could be used to change all 
    /// the parameters in the PSetUserSpecifiedCompoundSettings.
    /// </summary>
    public class UserSpecifiedCompoundControl : BaseUIParamControl, IParamControl
    {
        PSetUserSpecifiedCompoundSettings m_OriginalPSetUSerSpecifiedCompoundSettings = null;
        PSetUserSpecifiedCompoundSettings m_CurrentPSetUSerSpecifiedCompoundSettings = null;

        /// <summary>
        /// Trace lines in this class are written only when this switch is set to Info or higher in
        /// the application configuration.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("UserSpecifiedCompoundControl", "UserSpecifiedCompoundControl debugging");

        // Flag set to true to ensure partialDataEvent is sent only once...
        bool       m_EventRaised;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox m_grpBoxUserSpecifiedGroup;
        private System.Windows.Forms.Label m_lblMass;
        private System.Windows.Forms.TextBox m_txtMass;
        private System.Windows.Forms.Label m_lblNeutralMass;
        private System.Windows.Forms.TextBox m_txtNeutralMass;
        private System.Windows.Forms.Label m_lblRetTime;
        private System.Windows.Forms.TextBox m_txtRetTime;
        private System.Windows.Forms.Label m_lblRTStart;
        private System.Windows.Forms.TextBox m_txtRTStart;
        private System.Windows.Forms.Label m_lblRTEnd;
        private System.Windows.Forms.TextBox m_txtRTEnd;
        private System.Windows.Forms.Label m_lblAlgorithm;
        private System.Windows.Forms.Label m_lblChargeState;
        private System.Windows.Forms.TextBox m_txtChargeState;
        private System.Windows.Forms.Label m_lblNotes;
        private System.Windows.Forms.TextBox m_txtNotes;
        private System.Windows.Forms.TextBox m_txtAlgorithm;
        private System.Windows.Forms.Label m_lblAdduct;
        private System.Windows.Forms.ComboBox m_cmbAdduct;

        // Flag indicating whether validation test status is shown or not.
        // throw icon is shown only if this flag is set to true.
        private bool    m_ShowErrorProviderIcons = true;

        // List of keys which are maintained to pair corresponding control.
        List<String> m_ListOfKeys = new List<String>();
        // List of controls which are maintained to validate all the parameters.
        List<Control> m_ListOfControls = new List<Control>();

        public UserSpecifiedCompoundControl()
        {
            // The controls must exist before their Tags are set and handlers attached below.
            InitializeComponent();

            AssociateControlsWithParameters();
            EnableEventHandlers();
            // One slot, matching the single original/current pair this control edits. Nothing is
            // shown until ParameterSets is assigned.
            m_PSets = new PSetReferences[1];
        }

        /// <summary>
        /// OriginalParameterSet has not been used in this control
        /// and hence NotSupportedException is thrown in getter 
        /// and setter.
        /// used ParameterSets get/set method.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            // Callers must go through ParameterSets; these interface members throw whenever they
            // are read or written.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// CurrentParameterSet has not been used in this control
        /// and hence NotSupportedException is thrown in getter 
        /// and setter.
        /// used ParameterSets get/set method.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            // Callers must go through ParameterSets; these interface members throw whenever they
            // are read or written.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// This function checks whether OriginalParameterSet 
        /// and CurrentParameterSet are equal or not.
        /// </summary>
        /// <returns>
        /// true if two sets are different otherwise false.
        /// </returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// This is the default function implemented for BaseUIParamControl
        /// and used to reset the parameters to their default value.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when the sets were actually changed to their defaults; on
            // false the fields and icons stay as they are.
            if (SetParameterSetsToDefault())
            {
                // Populate the current ParameterSet
                PopulateUIControl(m_CurrentPSetUSerSpecifiedCompoundSettings);

                // Because the ParameterSet ui control data is populated in code, events
                // don't get fired and we must explicitly set the provider icons
                // in this case we refresh the UI.
                CheckForChangesAndSetIcon();
                // Error marks are cleared before revalidating, so marks left from earlier invalid
                // entries go away and only errors in the restored values come back.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// ErrorMessage property has been used to check 
        /// valid state of parameters.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            // Holds the text collected by ProcessInvalidParameter during the last failed
            // validation.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Function to validate all the parameters.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Function to check current parameter sets are valid or not.
        /// </summary>
        /// <returns>
        /// true, if correct else ,false.
        /// </returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Property used to set original and current parameter sets.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // Populate ParameterSetReferences with original and current ParameterSets
                if (value != null)
                {
                    // Entries whose original or current set is not a
                    // PSetUserSpecifiedCompoundSettings are skipped. Every matching entry
                    // overwrites the previous one, so with several matches the last one is the
                    // pair this control edits.
                    foreach (PSetReferences pSetReferences in value)
                    {
                        PSetUserSpecifiedCompoundSettings originalPSetSetting = pSetReferences.OriginalPSet as PSetUserSpecifiedCompoundSettings;
                        if (originalPSetSetting != null)
                        {
                            PSetUserSpecifiedCompoundSettings currentPSetSettings = pSetReferences.CurrentPSet as PSetUserSpecifiedCompoundSettings;
                            if (currentPSetSettings != null)
                            {
                                m_OriginalPSetUSerSpecifiedCompoundSettings = originalPSetSetting;
                                m_CurrentPSetUSerSpecifiedCompoundSettings = currentPSetSettings;
                                // Only slot 0 is written, which is the single slot allocated in
                                // the constructor; this control keeps one original/current pair.
                                m_PSets[0].OriginalPSet = m_OriginalPSetUSerSpecifiedCompoundSettings;
                                m_PSets[0].CurrentPSet = m_CurrentPSetUSerSpecifiedCompoundSettings;
                            }
                        }
                    }

                    // Display labels.
                    DisplayLabels();
                    // Populate the User Specified Compound Settings ParameterSet
                    PopulateUIControl(m_CurrentPSetUSerSpecifiedCompoundSettings);

                    // Because we set the icon on the validation, we must set it here
                    // also since the 1st validation was set before it's parent was constructed
                    CheckForChangesAndSetIcon();
                    // Validation follows the change check so its error icons are not wiped by the
                    // ClearIcons calls in CheckForChangesAndSetIcon.
                    ValidateCurrentParameterSet();
                    // Re-arms the one-shot PartialDataChangeEvent for the newly assigned set.
                    // Default and Reset do not clear this flag, so after either the host is not
                    // told again about plain key presses.
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// partialDataChange event.
        /// This event will be raised to notify change in UI elements.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
    
        /// <summary>
        /// Function to reset the parameter UI control.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when the reset took place; on false nothing on screen
            // changes.
            if (ResetUIControl())
            {
                // repopulate ui control with the reset values
                PopulateUIControl(m_CurrentPSetUSerSpecifiedCompoundSettings);

                // Because we set the icon on the validation, we must set it here
                // also since the 1st validation was set before it's parent was constructed
                CheckForChangesAndSetIcon();
                // Error marks are cleared before revalidating, so only errors in the reset values
                // are shown again.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Property indicating whether ToolTip and error provider icons should be displayed in the parent 
        /// param controller usinig this User Specified Compound ParameterSet control.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
    
        /// <summary>
        ///  Function to associate UI controls with parameters.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Populate the Tag fields on the ui controls with the ParameterSet Keys
            m_txtMass.Tag = PSetUserSpecifiedCompoundSettings.KeyMass;
            m_txtNeutralMass.Tag = PSetUserSpecifiedCompoundSettings.KeyNeutralMass;
            m_txtRetTime.Tag = PSetUserSpecifiedCompoundSettings.KeyRetTime;
            m_txtRTStart.Tag = PSetUserSpecifiedCompoundSettings.KeyRTStart;
            m_txtRTEnd.Tag = PSetUserSpecifiedCompoundSettings.KeyRTEnd;
            m_txtAlgorithm.Tag = PSetUserSpecifiedCompoundSettings.KeyAlgorithm;
            m_cmbAdduct.Tag = PSetUserSpecifiedCompoundSettings.KeyAdduct;
            m_txtChargeState.Tag = PSetUserSpecifiedCompoundSettings.KeyChargeState;
            m_txtNotes.Tag = PSetUserSpecifiedCompoundSettings.KeyNotes;

            // Add all keys in List of keys
            m_ListOfKeys.Add(PSetUserSpecifiedCompoundSettings.KeyMass);
            m_ListOfKeys.Add(PSetUserSpecifiedCompoundSettings.KeyNeutralMass);
            // The order here must match m_ListOfControls entry for entry, because the two lists
            // are handed together to UIControlUtilities and are paired by position. Adding a field
            // means adding its key and its control at the same place in both lists.
            m_ListOfKeys.Add(PSetUserSpecifiedCompoundSettings.KeyRetTime);
            m_ListOfKeys.Add(PSetUserSpecifiedCompoundSettings.KeyRTStart);
            m_ListOfKeys.Add(PSetUserSpecifiedCompoundSettings.KeyRTEnd);
            m_ListOfKeys.Add(PSetUserSpecifiedCompoundSettings.KeyAlgorithm);
            m_ListOfKeys.Add(PSetUserSpecifiedCompoundSettings.KeyAdduct);
            m_ListOfKeys.Add(PSetUserSpecifiedCompoundSettings.KeyChargeState);
            m_ListOfKeys.Add(PSetUserSpecifiedCompoundSettings.KeyNotes);
            // Add all controls in List ot controls
            m_ListOfControls.Add(m_txtMass);
            m_ListOfControls.Add(m_txtNeutralMass);
            m_ListOfControls.Add(m_txtRetTime);
            m_ListOfControls.Add(m_txtRTStart);
            m_ListOfControls.Add(m_txtRTEnd);
            m_ListOfControls.Add(m_txtAlgorithm);
            m_ListOfControls.Add(m_cmbAdduct);
            m_ListOfControls.Add(m_txtChargeState);
            m_ListOfControls.Add(m_txtNotes);
        }

        /// <summary>
        /// Function to turn on all event handler.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Event handlers for mass.
            m_txtMass.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMass.Validating += new CancelEventHandler(TextBox_Validating);

            // Event handler for neutral mass.
            m_txtNeutralMass.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtNeutralMass.Validating += new CancelEventHandler(TextBox_Validating);

            // Event handler for retention time.
            m_txtRetTime.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRetTime.Validating += new CancelEventHandler(TextBox_Validating);

            // Event handler for RT start.
            m_txtRTStart.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRTStart.Validating += new CancelEventHandler(TextBox_Validating);

            // Event handler for RT end.
            m_txtRTEnd.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRTEnd.Validating += new CancelEventHandler(TextBox_Validating);

            // Event handler for algorithm.
            m_txtAlgorithm.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtAlgorithm.Validating += new CancelEventHandler(TextBox_Validating);
            
            // Event handlers for adduct.
            m_cmbAdduct.SelectedIndexChanged += new EventHandler(m_cmbAdduct_SelectedIndexChanged);
            // Event handler for charge state.
            m_txtChargeState.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtChargeState.Validating += new CancelEventHandler(TextBox_Validating);

            // Event handler for notes.
            m_txtNotes.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtNotes.Validating += new CancelEventHandler(TextBox_Validating);

            // Event handler for group box
            m_grpBoxUserSpecifiedGroup.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            // event handler for timer to remove error provider icon.
            m_Timer.Tick += new System.EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Get SpeciesDefinition from string [H,K,Na,Proton or Potassium etc.]
        /// </summary>
        /// <param name="str">
        /// string from which definition type to be determined
        /// </param>
        /// <returns>
        /// ISpeciesDefinition of given string
        /// </returns>
        private ISpeciesDefinition GetDefinitionFromString(String str)
        {
            // A null or unknown name yields null, and the caller then leaves the adduct unchanged.
            ISpeciesDefinition definition = null;

            if (str == "Proton")
            {
                definition = new SpeciesDefinition(1, -1, 1, "H", true);
            }
            else if (str == "Potassium")
            {
                definition = new SpeciesDefinition(1, -1, 1, "K", true);
            }
            else if (str == "Sodium")
            {
                definition = new SpeciesDefinition(1, -1, 1, "Na", true);
            }
            else if (str == "Proton Loss")
            {
                // Proton Loss uses the same element as Proton, with the second and third
                // constructor arguments negated.
                definition = new SpeciesDefinition(1, 1, -1, "H", true);
            }
            else
            {
                definition = null;
            }

            return definition;
        }

        /// <summary>
        /// Event handler used to handle SelectedIndexChanged event.
        /// </summary>
        /// <param name="sender">Adduct Combo.</param>
        /// <param name="e">EventArgs.</param>
        void m_cmbAdduct_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string value = m_cmbAdduct.SelectedItem as string;
            // Matching is an exact, case-sensitive comparison against the four literal names in
            // GetDefinitionFromString. Any other text, or no selection, leaves the stored adduct
            // as it is, but the icons below are still refreshed.
            ISpeciesDefinition definition = GetDefinitionFromString(value);
            if (definition != null)
            {
                // Assign the value to adduct
                ICoreList<ISpeciesDefinition> coreListSpecies = m_CurrentPSetUSerSpecifiedCompoundSettings.Adduct;
                // Only the first species is replaced. The list is assigned back through the
                // property so the setter runs and the set sees the change.
                coreListSpecies[0] = definition;
                m_CurrentPSetUSerSpecifiedCompoundSettings.Adduct = coreListSpecies;
            }

            CheckForChangesAndSetIcon();
            // Validation comes after the change check so its icons are not cleared again.
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Function to turn off all event handler.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Event handlers for mass.
            m_txtMass.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtMass.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            // Event handler for neutral mass.
            m_txtNeutralMass.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtNeutralMass.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            // Event handler for retention time.
            m_txtRetTime.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtRetTime.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            // Event handler for RT start.
            m_txtRTStart.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtRTStart.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            // Event handler for RT end.
            m_txtRTEnd.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtRTEnd.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            // Event handler for algorithm.
            m_txtAlgorithm.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtAlgorithm.Validating -= new CancelEventHandler(TextBox_Validating);

            // Event handler for charge state.

            m_txtChargeState.Validating -= new CancelEventHandler(TextBox_Validating);

            // Event handler for adduct.
            m_cmbAdduct.SelectedIndexChanged -= new EventHandler(m_cmbAdduct_SelectedIndexChanged);

            // Event handler for charge state.
            m_txtChargeState.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            // Event handler for notes.
            m_txtNotes.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtNotes.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            // Event handler for group box
            m_grpBoxUserSpecifiedGroup.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);

            // event handler for timer to remove error provider icon.
            m_Timer.Tick -= new System.EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Populates Parameter set settings in UI control.
        /// </summary>
        /// <param name="paramSetUserSpecifiedCompoundSettings">
        /// User Specified Compound ParameterSet
        /// </param>
        private void PopulateUIControl(PSetUserSpecifiedCompoundSettings paramSetUserSpecifiedCompoundSettings)
        {
            if (paramSetUserSpecifiedCompoundSettings != null)
            {
                m_txtMass.Text =
                    paramSetUserSpecifiedCompoundSettings[PSetUserSpecifiedCompoundSettings.KeyMass].ValueString;
                
                m_txtNeutralMass.Text =
                    paramSetUserSpecifiedCompoundSettings[PSetUserSpecifiedCompoundSettings.KeyNeutralMass].ValueString;

                m_txtRetTime.Text =
                    paramSetUserSpecifiedCompoundSettings[PSetUserSpecifiedCompoundSettings.KeyRetTime].ValueString;

                m_txtRTStart.Text =
                    paramSetUserSpecifiedCompoundSettings[PSetUserSpecifiedCompoundSettings.KeyRTStart].ValueString;
            
                m_txtRTEnd.Text =
                    paramSetUserSpecifiedCompoundSettings[PSetUserSpecifiedCompoundSettings.KeyRTEnd].ValueString;
            
                m_txtAlgorithm.Text =
                    paramSetUserSpecifiedCompoundSettings[PSetUserSpecifiedCompoundSettings.KeyAlgorithm].
                        ValueString;
            
                // The items are refilled before selecting, because SelectedItem can only select an
                // object that is already in Items.
                FillAdductCombo();
                // Setting SelectedItem from code raises SelectedIndexChanged when the index
                // changes, so the handler runs here and writes the adduct back into the current
                // set.
                m_cmbAdduct.SelectedItem =
                    GetAdductString(paramSetUserSpecifiedCompoundSettings.Adduct[0]);

                m_txtChargeState.Text =
                    paramSetUserSpecifiedCompoundSettings[PSetUserSpecifiedCompoundSettings.KeyChargeState].ValueString;
            
                m_txtNotes.Text =
                    paramSetUserSpecifiedCompoundSettings[PSetUserSpecifiedCompoundSettings.KeyNotes].ValueString;
            }
        }

        private String GetAdductString(ISpeciesDefinition value)
        {
            ISpeciesDefinition protonAdduct = new SpeciesDefinition(1, -1, 1, "H", true);
            ISpeciesDefinition potAdduct = new SpeciesDefinition(1, -1, 1, "K", true);
            ISpeciesDefinition sodAdduct = new SpeciesDefinition(1, -1, 1, "Na", true);
            ISpeciesDefinition protonLossAdduct = new SpeciesDefinition(1, 1, -1, "H", true);

            // Equals is compared against freshly built instances, so a stored definition is named
            // only if its Equals treats an equal-valued instance as equal.
            if (value.Equals(protonAdduct))
            {
                return Properties.Resources.Proton;
            }
            else if (value.Equals(potAdduct))
            {
                return Properties.Resources.Potassium;
            }
            else if (value.Equals(sodAdduct))
            {
                return Properties.Resources.Sodium;
            }
            else if (value.Equals(protonLossAdduct))
            {
                return Properties.Resources.ProtonLoss;
            }
            // String.Empty is returned when the definition equals none of the four known adducts.
            return String.Empty;

        }

        private void FillAdductCombo()
        {
            // The list is rebuilt on every population, and this is the order shown to the user.
            m_cmbAdduct.Items.Clear();
            m_cmbAdduct.Items.Add(Properties.Resources.Proton);
            m_cmbAdduct.Items.Add(Properties.Resources.Potassium);
            m_cmbAdduct.Items.Add(Properties.Resources.Sodium);
            m_cmbAdduct.Items.Add(Properties.Resources.ProtonLoss);
        }

        private void DisplayLabels()
        {
            m_lblMass.Text = m_CurrentPSetUSerSpecifiedCompoundSettings[
                PSetUserSpecifiedCompoundSettings.KeyMass].DisplayName;
            m_lblNeutralMass.Text = m_CurrentPSetUSerSpecifiedCompoundSettings[
                PSetUserSpecifiedCompoundSettings.KeyNeutralMass].DisplayName;
            m_lblRetTime.Text = m_CurrentPSetUSerSpecifiedCompoundSettings[
                PSetUserSpecifiedCompoundSettings.KeyRetTime].DisplayName;
            m_lblRTStart.Text = m_CurrentPSetUSerSpecifiedCompoundSettings[
                PSetUserSpecifiedCompoundSettings.KeyRTStart].DisplayName;
            m_lblRTEnd.Text = m_CurrentPSetUSerSpecifiedCompoundSettings[
                PSetUserSpecifiedCompoundSettings.KeyRTEnd].DisplayName;
            m_lblAlgorithm.Text = m_CurrentPSetUSerSpecifiedCompoundSettings[
                PSetUserSpecifiedCompoundSettings.KeyAlgorithm].DisplayName;
            m_lblChargeState.Text = m_CurrentPSetUSerSpecifiedCompoundSettings[
                PSetUserSpecifiedCompoundSettings.KeyChargeState].DisplayName;
            m_lblNotes.Text = m_CurrentPSetUSerSpecifiedCompoundSettings[
                PSetUserSpecifiedCompoundSettings.KeyNotes].DisplayName;
        }

        /// <summary>
        /// Seated method to check whether any error occured while validating
        /// current parameter set or not.
        /// If validation failed show throw icon i.e. error provider icon
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Validation runs over the whole set. When it fails, every field is processed, not
            // only the one just edited, so a rule that involves two fields can mark either of
            // them.
            if (!m_CurrentPSetUSerSpecifiedCompoundSettings.Validate())
            {
                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetUSerSpecifiedCompoundSettings,
                    m_txtMass,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip
                    );

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetUSerSpecifiedCompoundSettings,
                    m_txtNeutralMass,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip
                    );

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetUSerSpecifiedCompoundSettings,
                    m_txtRetTime,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip
                    );

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetUSerSpecifiedCompoundSettings,
                    m_txtRTStart,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip
                    );

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetUSerSpecifiedCompoundSettings,
                    m_txtRTEnd,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip
                    );

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetUSerSpecifiedCompoundSettings,
                    m_txtAlgorithm,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip
                    );

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetUSerSpecifiedCompoundSettings,
                    m_cmbAdduct,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip
                    );

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetUSerSpecifiedCompoundSettings,
                    m_txtChargeState,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip
                    );

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetUSerSpecifiedCompoundSettings,
                    m_txtNotes,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip
                    );
            }
            else
            {
                // With a valid set, the error and warning marks are cleared for every listed key
                // and control. Change marks are left alone because the change provider is not
                // passed.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls,
                                                                  m_ErrorProvider, m_WarningProvider);
            }
        }

        /// <summary>
        /// Resets the error state of all controls.
        /// </summary>
        private void ResetErrorState()
        {
            // Only the error provider is passed, so change and warning marks survive this call.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        /// <summary>
        /// Function to check whether any/all parameters have been modified or not
        /// If parameters have been modified show check mark
        /// otherwise uncheck it.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {

            // Reused for every field; each branch sets it before passing it on.
            String originalValue = String.Empty;
            // A field counts as changed only while its value differs from the original, so
            // entering the original value again removes its change mark.
            if (m_CurrentPSetUSerSpecifiedCompoundSettings.Mass != 
                    m_OriginalPSetUSerSpecifiedCompoundSettings.Mass)
            {
                // The original text is passed so the change mark can show what the value was
                // before editing.
                originalValue =
                    ((DoubleParameter)m_OriginalPSetUSerSpecifiedCompoundSettings[
                        PSetUserSpecifiedCompoundSettings.KeyMass]).ValueString;

                UIControlUtilities.CheckForChangedParamAndSetIcon(
                    m_CurrentPSetUSerSpecifiedCompoundSettings,
                    m_OriginalPSetUSerSpecifiedCompoundSettings,
                    m_txtMass,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    originalValue,
                    m_ToolTip
                    );
            }
            else
            {
                ClearIcons(m_txtMass);
            }

            if (m_CurrentPSetUSerSpecifiedCompoundSettings.NeutralMass != 
                    m_OriginalPSetUSerSpecifiedCompoundSettings.NeutralMass)
            {
                originalValue =
                    ((DoubleParameter)m_OriginalPSetUSerSpecifiedCompoundSettings[
                        PSetUserSpecifiedCompoundSettings.KeyNeutralMass]).ValueString;

                UIControlUtilities.CheckForChangedParamAndSetIcon(
                        m_CurrentPSetUSerSpecifiedCompoundSettings,
                        m_OriginalPSetUSerSpecifiedCompoundSettings,
                       m_txtNeutralMass,
                        m_ErrorProvider,
                        m_ChangeProvider,
                        m_WarningProvider,
                       originalValue,
                       m_ToolTip
                       );
            }
            else
            {
                ClearIcons(m_txtNeutralMass);
            }
     
            if (m_CurrentPSetUSerSpecifiedCompoundSettings.RetTime != 
                    m_OriginalPSetUSerSpecifiedCompoundSettings.RetTime)
            {
                originalValue =
                    ((DoubleParameter)m_OriginalPSetUSerSpecifiedCompoundSettings[
                        PSetUserSpecifiedCompoundSettings.KeyRetTime]).ValueString;


                UIControlUtilities.CheckForChangedParamAndSetIcon(
                        m_CurrentPSetUSerSpecifiedCompoundSettings,
                       m_OriginalPSetUSerSpecifiedCompoundSettings,
                       m_txtRetTime,
                       m_ErrorProvider,
                       m_ChangeProvider,
                       m_WarningProvider,
                       originalValue,
                       m_ToolTip
                       );
            }
            else
            {
                ClearIcons(m_txtRetTime);
            }

            if (m_CurrentPSetUSerSpecifiedCompoundSettings.RTStart != 
                    m_OriginalPSetUSerSpecifiedCompoundSettings.RTStart)
            {
                originalValue =
                    ((DoubleParameter)m_OriginalPSetUSerSpecifiedCompoundSettings[
                        PSetUserSpecifiedCompoundSettings.KeyRTStart]).ValueString;


                UIControlUtilities.CheckForChangedParamAndSetIcon(
                        m_CurrentPSetUSerSpecifiedCompoundSettings,
                       m_OriginalPSetUSerSpecifiedCompoundSettings,
                       m_txtRTStart,
                       m_ErrorProvider,
                       m_ChangeProvider,
                       m_WarningProvider,
                       originalValue,
                       m_ToolTip
                       );
            }
            else
            {
                ClearIcons(m_txtRTStart);
            }

            if (m_CurrentPSetUSerSpecifiedCompoundSettings.RTEnd != 
                    m_OriginalPSetUSerSpecifiedCompoundSettings.RTEnd)
            {
                originalValue =
                    ((DoubleParameter)m_OriginalPSetUSerSpecifiedCompoundSettings[
                        PSetUserSpecifiedCompoundSettings.KeyRTEnd]).ValueString;

                UIControlUtilities.CheckForChangedParamAndSetIcon(
                        m_CurrentPSetUSerSpecifiedCompoundSettings,
                       m_OriginalPSetUSerSpecifiedCompoundSettings,
                       m_txtRTEnd,
                       m_ErrorProvider,
                       m_ChangeProvider,
                       m_WarningProvider,
                       originalValue,
                       m_ToolTip
                       );
            }
            else
            {
                ClearIcons(m_txtRTEnd);
            }

            if (m_CurrentPSetUSerSpecifiedCompoundSettings.Algorithm != 
                    m_OriginalPSetUSerSpecifiedCompoundSettings.Algorithm)
            {
                // The algorithm is compared as an enum value, and its original is shown through
                // its enum string rather than a parameter ValueString.
                originalValue =
                    BaseUtilities.GetEnumString(m_OriginalPSetUSerSpecifiedCompoundSettings.Algorithm);

                UIControlUtilities.CheckForChangedParamAndSetIcon(
                        m_CurrentPSetUSerSpecifiedCompoundSettings,
                       m_OriginalPSetUSerSpecifiedCompoundSettings,
                       m_txtAlgorithm,
                       m_ErrorProvider,
                       m_ChangeProvider,
                       m_WarningProvider,
                       originalValue,
                       m_ToolTip
                       );
            }
            else
            {
                ClearIcons(m_txtAlgorithm);
            }

            if (m_CurrentPSetUSerSpecifiedCompoundSettings.Adduct != 
                    m_OriginalPSetUSerSpecifiedCompoundSettings.Adduct)
            {
                // The original adduct is shown by its display name, which is empty if it is none
                // of the four known adducts.
                originalValue =
                    GetAdductString(m_OriginalPSetUSerSpecifiedCompoundSettings.Adduct[0]);

                UIControlUtilities.CheckForChangedParamAndSetIcon(
                        m_CurrentPSetUSerSpecifiedCompoundSettings,
                       m_OriginalPSetUSerSpecifiedCompoundSettings,
                       m_cmbAdduct,
                       m_ErrorProvider,
                       m_ChangeProvider,
                       m_WarningProvider,
                       originalValue,
                       m_ToolTip
                       );
            }
            else
            {
                ClearIcons(m_cmbAdduct);
            }

            if (m_CurrentPSetUSerSpecifiedCompoundSettings.ChargeState != 
                    m_OriginalPSetUSerSpecifiedCompoundSettings.ChargeState)
            {
                originalValue =
                    ((DoubleParameter)m_OriginalPSetUSerSpecifiedCompoundSettings[
                        PSetUserSpecifiedCompoundSettings.KeyChargeState]).ValueString;

                UIControlUtilities.CheckForChangedParamAndSetIcon(
                        m_CurrentPSetUSerSpecifiedCompoundSettings,
                       m_OriginalPSetUSerSpecifiedCompoundSettings,
                       m_txtChargeState,
                       m_ErrorProvider,
                       m_ChangeProvider,
                       m_WarningProvider,
                       originalValue,
                       m_ToolTip
                       );
            }
            else
            {
                ClearIcons(m_txtChargeState);
            }

            if (m_CurrentPSetUSerSpecifiedCompoundSettings.Notes != 
                    m_OriginalPSetUSerSpecifiedCompoundSettings.Notes)
            {
                originalValue =
                    ((StringParameter)m_OriginalPSetUSerSpecifiedCompoundSettings[
                        PSetUserSpecifiedCompoundSettings.KeyNotes]).ValueString;

                UIControlUtilities.CheckForChangedParamAndSetIcon(
                        m_CurrentPSetUSerSpecifiedCompoundSettings,
                       m_OriginalPSetUSerSpecifiedCompoundSettings,
                       m_txtNotes,
                       m_ErrorProvider,
                       m_ChangeProvider,
                       m_WarningProvider,
                       originalValue,
                       m_ToolTip
                       );
            }
            else
            {
                ClearIcons(m_txtNotes);
            }
        }

        /// <summary>
        /// Set notes for the current user specified compound parameter set.
        /// </summary>
        /// <param name="dbFilename">Name of the FDB file name to use.</param>
        /// <param name="e">
        /// A CancelEventArgs used to indicate whether the focus transition should be cancelled (invalid input entered) or not (valid input).
        /// (Can be null if we don't want to stop focus transition.)
        /// </param>
        /// <remarks>
        /// This method sets the parameter m_CurrentPSetUSerSpecifiedCompoundSettings.Notes to the value dbFilename if this is a valid value for the parameter.
        /// If the parameter m_CurrentPSetUSerSpecifiedCompoundSettings.Notes cannot be set to this value, the original value is maintained, the text box is updated
        /// to hold the original value, warning indicator is set, and the CancelEventArgs.Cancel flag is set if the parameter e is not null.
        /// </remarks>
        private void SetNotes(string dbFilename, System.ComponentModel.CancelEventArgs e)
        {
            // Nothing is done before a parameter set has been assigned.
            if (m_CurrentPSetUSerSpecifiedCompoundSettings != null)
            {
                String originalVal = String.Empty;
                try
                {
                    // The old value is captured first so either catch block can put it back into
                    // the text box.
                    originalVal = m_CurrentPSetUSerSpecifiedCompoundSettings.Notes;

                    m_CurrentPSetUSerSpecifiedCompoundSettings.Notes = dbFilename;
                    // The text box is updated only after the setter accepted the value; if the
                    // setter throws, this line is skipped and the catch restores the old text.
                    m_txtNotes.Text = dbFilename;

                    // When the warning check fails and a CancelEventArgs is given, focus stays in
                    // the box and the icons are not refreshed. With e null the method carries on
                    // and refreshes the icons.
                    if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_txtNotes) && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (System.IO.IOException)
                {
                    // restore original value for subsequent entry
                    m_txtNotes.Text = originalVal;

                    // After the text is restored, the set is validated again. If it is still
                    // invalid, the normal icons explain the problem; otherwise the access message
                    // is shown as a warning.
                    bool originalValues = m_CurrentPSetUSerSpecifiedCompoundSettings.Validate();
                    if (!originalValues)
                    {
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }
                    else
                    {
                        if (e != null)
                        {
                            e.Cancel = true;
                        }
                        // The timer clears the warning mark later through OnTimerTick.
                        m_Timer.Enabled = true;
                        m_Timer.Start();

                        String mesg = string.Format(
                            System.Globalization.CultureInfo.CurrentUICulture,
                            Properties.Resources.Msg_DbFile_AccessDenied,
                            dbFilename);

                        // Other marks are cleared first so the access warning and its tooltip are
                        // the only indication on the notes box.
                        ClearIcons(m_txtNotes);
                        m_WarningProvider.SetError(m_txtNotes, mesg);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_txtNotes, mesg);
                    }
                }
                catch (System.Exception)
                {
                    // restore original value for subsequent entry
                    m_txtNotes.Text = originalVal;

                    bool originalValues = m_CurrentPSetUSerSpecifiedCompoundSettings.Validate();
                    if (!originalValues)
                    {
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }
                    else
                    {
                        if (e != null)
                        {
                            e.Cancel = true;
                        }
                        m_Timer.Enabled = true;
                        m_Timer.Start();

                        String mesg;
                        // An empty entry gets the empty-field message rather than the invalid-file
                        // message.
                        if (dbFilename.Equals(String.Empty))
                        {
                            mesg = Properties.Resources.Msg_EmptyFieldValue;
                        }
                        else
                        {
                            mesg = string.Format(
                                    System.Globalization.CultureInfo.CurrentUICulture,
                                    Properties.Resources.Msg_InvalidDbFile,
                                    dbFilename);
                        }

                        // Other marks are cleared first so the warning and its tooltip are the
                        // only indication on the notes box.
                        ClearIcons(m_txtNotes);
                        m_WarningProvider.SetError(m_txtNotes, mesg);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_txtNotes, mesg);
                    }
                }
            }
        }

        /// <summary>
        /// Function to throw partial data change event. 
        /// </summary>
        /// <param name="sender">Contol which generated this event.</param>
        /// <param name="e">KeyPressEventArgs.</param>
        private void ThrowPartialDataChangeEvent(Object sender,
            System.Windows.Forms.KeyPressEventArgs e)
        {
            // Every KeyPress subscription in this class is on a Control, so the cast yields the
            // edited box.
            Control control = sender as Control;

            // If the control shows an error or a warning, clear its icons and
            // raise the event on every key press; otherwise raise it only once.
            if ((m_ErrorProvider.GetError(control) != "") || (m_WarningProvider.GetError(control) != ""))
            {
                ClearIcons(control);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
            }
            else if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// Function to reset parameter according to the UI elements
        /// and validate it.
        /// </summary>
        /// <param name="sender">Contol which generated this event.</param>
        /// <param name="e">CancelEventArgs.</param>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            // Icons are refreshed only when the typed text was assigned to the parameter; on false
            // the marks set by AssignValueToParameter stay, and e may have cancelled the focus
            // change.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetUSerSpecifiedCompoundSettings,
                                                      m_WarningProvider, m_Timer, m_ChangeProvider,
                                                      m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Function to reset parameter according to the UI elements
        /// and validate it.
        /// </summary>
        /// <param name="sender">Contol which generated this event.</param>
        /// <param name="e">CancelEventArgs.</param>
        private void TextBoxRT_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetUSerSpecifiedCompoundSettings,
                                                      m_WarningProvider, m_Timer, m_ChangeProvider,
                                                      m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Event Handler for Timer.This is used to clear 
        /// warning indication.
        /// </summary>
        /// <param name="sender">Contol which generated this event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Clearing the warning is left to UIControlUtilities, which receives the timer.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Function to clear icons.
        /// </summary>
        /// <param name="control">Control on which validation fails.</param>
        private void ClearIcons(Control control)
        {
            // All three providers and the tooltip are passed, so error, change and warning marks
            // are removed together.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Event handler for mouse Mouse Down event.
        /// raises PartialDataChange event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Forwards a mouse press on the group box to this control's own MouseDown handlers,
            // since the group box covers the control and would otherwise receive the press. The
            // coordinates in e are relative to the group box, not to this control.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Function to dispose all resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources or
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserSpecifiedCompoundControl));
            this.m_grpBoxUserSpecifiedGroup = new System.Windows.Forms.GroupBox();
            this.m_lblAdduct = new System.Windows.Forms.Label();
            this.m_cmbAdduct = new System.Windows.Forms.ComboBox();
            this.m_txtAlgorithm = new System.Windows.Forms.TextBox();
            this.m_lblMass = new System.Windows.Forms.Label();
            this.m_txtMass = new System.Windows.Forms.TextBox();
            this.m_lblNeutralMass = new System.Windows.Forms.Label();
            this.m_txtNeutralMass = new System.Windows.Forms.TextBox();
            this.m_lblRetTime = new System.Windows.Forms.Label();
            this.m_txtRetTime = new System.Windows.Forms.TextBox();
            this.m_lblRTStart = new System.Windows.Forms.Label();
            this.m_txtRTStart = new System.Windows.Forms.TextBox();
            this.m_lblRTEnd = new System.Windows.Forms.Label();
            this.m_txtRTEnd = new System.Windows.Forms.TextBox();
            this.m_lblAlgorithm = new System.Windows.Forms.Label();
            this.m_lblChargeState = new System.Windows.Forms.Label();
            this.m_txtChargeState = new System.Windows.Forms.TextBox();
            this.m_lblNotes = new System.Windows.Forms.Label();
            this.m_txtNotes = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxUserSpecifiedGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxUserSpecifiedGroup
            // 
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_lblAdduct);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_cmbAdduct);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_txtAlgorithm);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_lblMass);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_txtMass);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_lblNeutralMass);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_txtNeutralMass);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_lblRetTime);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_txtRetTime);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_lblRTStart);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_txtRTStart);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_lblRTEnd);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_txtRTEnd);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_lblAlgorithm);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_lblChargeState);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_txtChargeState);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_lblNotes);
            this.m_grpBoxUserSpecifiedGroup.Controls.Add(this.m_txtNotes);
            resources.ApplyResources(this.m_grpBoxUserSpecifiedGroup, "m_grpBoxUserSpecifiedGroup");
            this.m_grpBoxUserSpecifiedGroup.Name = "m_grpBoxUserSpecifiedGroup";
            this.m_grpBoxUserSpecifiedGroup.TabStop = false;
            // 
            // m_lblAdduct
            // 
            resources.ApplyResources(this.m_lblAdduct, "m_lblAdduct");
            this.m_lblAdduct.Name = "m_lblAdduct";
            // 
            // m_cmbAdduct
            // 
            this.m_cmbAdduct.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbAdduct, "m_cmbAdduct");
            this.m_cmbAdduct.Name = "m_cmbAdduct";
            // 
            // m_txtAlgorithm
            // 
            resources.ApplyResources(this.m_txtAlgorithm, "m_txtAlgorithm");
            this.m_txtAlgorithm.Name = "m_txtAlgorithm";
            this.m_txtAlgorithm.ReadOnly = true;
            // 
            // m_lblMass
            // 
            resources.ApplyResources(this.m_lblMass, "m_lblMass");
            this.m_lblMass.Name = "m_lblMass";
            // 
            // m_txtMass
            // 
            resources.ApplyResources(this.m_txtMass, "m_txtMass");
            this.m_txtMass.Name = "m_txtMass";
            // 
            // m_lblNeutralMass
            // 
            resources.ApplyResources(this.m_lblNeutralMass, "m_lblNeutralMass");
            this.m_lblNeutralMass.Name = "m_lblNeutralMass";
            // 
            // m_txtNeutralMass
            // 
            resources.ApplyResources(this.m_txtNeutralMass, "m_txtNeutralMass");
            this.m_txtNeutralMass.Name = "m_txtNeutralMass";
            // 
            // m_lblRetTime
            // 
            resources.ApplyResources(this.m_lblRetTime, "m_lblRetTime");
            this.m_lblRetTime.Name = "m_lblRetTime";
            // 
            // m_txtRetTime
            // 
            resources.ApplyResources(this.m_txtRetTime, "m_txtRetTime");
            this.m_txtRetTime.Name = "m_txtRetTime";
            // 
            // m_lblRTStart
            // 
            resources.ApplyResources(this.m_lblRTStart, "m_lblRTStart");
            this.m_lblRTStart.Name = "m_lblRTStart";
            // 
            // m_txtRTStart
            // 
            resources.ApplyResources(this.m_txtRTStart, "m_txtRTStart");
            this.m_txtRTStart.Name = "m_txtRTStart";
            // 
            // m_lblRTEnd
            // 
            resources.ApplyResources(this.m_lblRTEnd, "m_lblRTEnd");
            this.m_lblRTEnd.Name = "m_lblRTEnd";
            // 
            // m_txtRTEnd
            // 
            resources.ApplyResources(this.m_txtRTEnd, "m_txtRTEnd");
            this.m_txtRTEnd.Name = "m_txtRTEnd";
            // 
            // m_lblAlgorithm
            // 
            resources.ApplyResources(this.m_lblAlgorithm, "m_lblAlgorithm");
            this.m_lblAlgorithm.Name = "m_lblAlgorithm";
            // 
            // m_lblChargeState
            // 
            resources.ApplyResources(this.m_lblChargeState, "m_lblChargeState");
            this.m_lblChargeState.Name = "m_lblChargeState";
            // 
            // m_txtChargeState
            // 
            resources.ApplyResources(this.m_txtChargeState, "m_txtChargeState");
            this.m_txtChargeState.Name = "m_txtChargeState";
            // 
            // m_lblNotes
            // 
            resources.ApplyResources(this.m_lblNotes, "m_lblNotes");
            this.m_lblNotes.Name = "m_lblNotes";
            // 
            // m_txtNotes
            // 
            resources.ApplyResources(this.m_txtNotes, "m_txtNotes");
            this.m_txtNotes.Name = "m_txtNotes";
            // 
            // UserSpecifiedCompoundControl
            // 
            this.Controls.Add(this.m_grpBoxUserSpecifiedGroup);
            this.Name = "UserSpecifiedCompoundControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxUserSpecifiedGroup, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxUserSpecifiedGroup.ResumeLayout(false);
            this.m_grpBoxUserSpecifiedGroup.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
