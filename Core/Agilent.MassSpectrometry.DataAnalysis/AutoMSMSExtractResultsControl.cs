/*
 * Hosts the AutoMS/MS extract-results parameters in a WinForms control and keeps each control in
 * two-way sync with a working PSetFindCpdsAutoMsMs, which is compared against an original copy.
 * The ParameterSets setter receives both sets and fills the controls with its event handlers
 * detached. From then on, each click, selection or validated text entry writes the new value into
 * the working set. After every write, CheckForChangesAndSetIcon marks the values that differ from
 * the original, and ValidateCurrentParameterSet shows any errors. Default and Reset rebuild the
 * working set, then run the same refresh sequence.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis.Parameters;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Agilent.MassSpectrometry.DataAnalysis.TraceListeners;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Summary description for AutoMSMSExtractResultsControl.
	/// It is the User Interface for AutoMS/MS Extract Results Parameters
	/// </summary>
	public class AutoMSMSExtractResultsControl : BaseUIParamControl, IParamControl
	{
        /// <summary>
        /// Working set that every handler writes into. It is null until ParameterSets is assigned a
        /// matching pair.
        /// </summary>
        private PSetFindCpdsAutoMsMs		m_CurrentParamSet;
		/// <summary>
		/// Baseline for change marking. Its values supply the original value shown for each changed
		/// control.
		/// </summary>
		private PSetFindCpdsAutoMsMs		m_OriginalParamSet;

        /// <summary>
        /// Ensures PartialDataChangeEvent fires only once per editing pass. Default and Reset clear
        /// it.
        /// </summary>
        private bool m_EventRaised;

        /// <summary>
        /// Maps combo-box item positions to background source types. PopulateBackgroundTypes fills
        /// it in the same order as the combo items.
        /// </summary>
        private BackgroundSourceType[] m_BackgroundTypes;

        #region Local Data Members

        private System.Windows.Forms.ComboBox m_CmbBackground;
        private System.Windows.Forms.GroupBox m_GrpBoxChromSpec;
        private System.Windows.Forms.CheckBox m_ChkBoxExtractMsMsChrom;
        private System.Windows.Forms.CheckBox m_ChkBoxExtractMsChrom;
        private System.Windows.Forms.CheckBox m_ChkBoxExtractMsMsSpectra;
        private System.Windows.Forms.CheckBox m_ChkBoxExtractMsSpectra;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox m_TextEICMzExp;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.RadioButton m_RbtnAvgSpecPerCE;
        private System.Windows.Forms.RadioButton m_RbtnSepSpecPerCE;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Exposed through IParamControl.ShowErrorProviderIcons. Nothing else in this class reads
        /// it.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        #endregion

		/// <summary>
		/// Constructor for this UI control
		/// </summary>
		public AutoMSMSExtractResultsControl()
		{
			// The controls must exist before their tags, texts and handlers can be set, so this
			// call comes first.
			InitializeComponent();
            // Gives each control the parameter key that the shared handlers look up. It also loads
            // the background list before any parameter set arrives.
            AssociateControlsWithParamters();
            // Handlers are attached before any parameter set exists. The combo handler therefore
            // checks for a null working set.
            EnableEVentHandlers();

            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // Holds one original/current pair. The ParameterSets setter fills slot 0.
            m_PSets = new PSetReferences[1];

            // Control captions come from localized resources instead of designer text.
            m_GrpBoxChromSpec.Text = Properties.Resources.ChromatogramsSpectra;
            m_ChkBoxExtractMsChrom.Text = Properties.Resources.ExtractEIC;
            m_ChkBoxExtractMsMsChrom.Text = Properties.Resources.ExtractECC;
            m_ChkBoxExtractMsSpectra.Text = Properties.Resources.AutoMSMSExtractResultsControl_ExtractMS;
            m_ChkBoxExtractMsMsSpectra.Text = Properties.Resources.AutoMSMSExtractResultsControl_ExtractMSMS;
            label6.Text = Properties.Resources.AutoMSMSExtractResultsControl_SingleMZExpansion;
            label10.Text = Properties.Resources.AutoMSMSExtractResultsControl_Subtract;
            label5.Text = Properties.Resources.Ppm;
            m_RbtnSepSpecPerCE.Text = Properties.Resources.ExtractSepSpectrum;
            m_RbtnAvgSpecPerCE.Text = Properties.Resources.ExtractAvgSpectrum;
		}

        #region Implementation of the IParamControl interface
        /// <summary>
        /// This method is added to enforce an early validation upon IParamControl.ParameterSets being set.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Validation is run through the base class as soon as the parameter sets are supplied,
            // instead of waiting for user input.
            DoForcedValidation();
        }

        /// <summary>
        /// Checks if the current (working) parameter set differs from the original.
        /// </summary>
        /// <returns></returns>
        public bool AreParameterSetsEqual ()
        {
            return AreAllParameterSetsEqual();
        }
        
        /// <summary>
        /// Get/Set the Current Parameter Set (not supported by this control)
        /// </summary>
        public IParameterSet CurrentParameterSet 
        {
            // Parameter sets are exchanged only through IParamControl.ParameterSets. Both
            // accessors of this property throw.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        
        /// <summary>
        /// Restore the Current Parameter Set to default
        /// </summary>
        public void Default ()
        {
            // The controls are refreshed only when the base call returns true. Otherwise the UI
            // stays as it is.
            if (SetParameterSetsToDefault ())
            {
				// refresh controls with current values
				PopulateUIControl(m_CurrentParamSet);
				
				// refresh error icons
				CheckForChangesAndSetIcon();
				// Change icons are placed first. Error icons are then cleared so that validation
				// can re-add only the current errors.
				ResetErrorState(m_ErrorProvider);
				ValidateCurrentParameterSet();

                // Clears the flag so that the next keystroke raises PartialDataChangeEvent again.
                m_EventRaised = false;
            }			
        }
        
        /// <summary>
        /// Get the Error Message
        /// </summary>
        public string	ErrorMessage 
        { 
            // Filled by ValidateCurrentParameterSet through the ref argument when validation
            // fails.
            get { return m_ErrorInfo; }
        }
        
        /// <summary>
        /// Check if the current parameter sets are still valid
        /// </summary>
        /// <returns></returns>
        public bool	IsCurrentSetValid ()
        {
            return AreCurrentSetsValid();
        }
        
        /// <summary>
        /// Get/Set the Original Parameter Set (not supported by this control)
        /// </summary>
        public IParameterSet OriginalParameterSet 
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Revert the Current Parameter Set to Original
        /// </summary>
        public void Reset ()
        {
            // Logged only when the switch below is set to Info or higher.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Mirrors Default, but the working set is rebuilt from the original values instead of
            // the defaults.
            if (ResetUIControl ())
            {
				// refresh controls with current values
				PopulateUIControl(m_CurrentParamSet);
				
				// refresh error icons
				CheckForChangesAndSetIcon();
				ResetErrorState(m_ErrorProvider);
				ValidateCurrentParameterSet();

                m_EventRaised = false;
            }
        }

        /// <summary>
        /// Named switch that controls the trace output in Reset.
        /// </summary>
        private static TraceSwitch ts =
            new TraceSwitch("AutoMSMSExtractResultsControl",
                "AutoMSMSExtractResultsControl debugging");

        /// <summary>
        /// Get/Set the Parameter Sets
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // A null array is ignored and leaves the previous sets and UI unchanged.
                if (value != null)
                {
                    PSetFindCpdsAutoMsMs originalPSet = null;
                    PSetFindCpdsAutoMsMs currentPSet = null;

                    // Only the first entry whose original and current sets are both
                    // PSetFindCpdsAutoMsMs is used. Any later entries are ignored, and so are
                    // arrays with no such entry.
                    foreach (PSetReferences pSet in value)
                    {
                        originalPSet = pSet.OriginalPSet as PSetFindCpdsAutoMsMs;

                        if (originalPSet != null)
                        {
                            currentPSet = pSet.CurrentPSet as PSetFindCpdsAutoMsMs;

                            if (currentPSet != null)
                            {
                                m_OriginalParamSet = originalPSet;
                                m_CurrentParamSet = currentPSet;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // With handlers detached, setting SelectedIndex and Checked below
                                // cannot feed back into the working set or raise change logic in
                                // the middle of the fill.
                                DisableEventHandlers();

                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();

                                EnableEVentHandlers();

                                // Returns on the first match so that a later matching entry cannot
                                // replace it.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get/Set whether the error provider icons are shown
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        /// <summary>
        /// Event is raised whenever partial data has been entered on a page
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        /// <summary>
        /// Each Tag holds a PSetFindCpdsAutoMsMs key. OnCheckBoxClick and the radio handlers use it
        /// to find the BoolParameter to update.
        /// </summary>
        void AssociateControlsWithParamters()
        {
            m_ChkBoxExtractMsMsChrom.Tag = PSetFindCpdsAutoMsMs.KeyGenerateMsMsChrom;
            m_ChkBoxExtractMsChrom.Tag = PSetFindCpdsAutoMsMs.KeyGenerateMsChrom;
            m_ChkBoxExtractMsMsSpectra.Tag = PSetFindCpdsAutoMsMs.KeyGenerateMsMsSpectra;
            m_ChkBoxExtractMsSpectra.Tag = PSetFindCpdsAutoMsMs.KeyGenerateMsSpectra;
            m_TextEICMzExp.Tag = PSetFindCpdsAutoMsMs.KeyEicMzExpansion;
            m_CmbBackground.Tag = PSetFindCpdsAutoMsMs.KeyBackgroundSource;
            // Both radio buttons share one key, because together they set a single boolean. Each
            // click handler sets it to a different polarity.
            m_RbtnSepSpecPerCE.Tag = PSetFindCpdsAutoMsMs.KeyExtractMsMsSpectrumPerCE;
            m_RbtnAvgSpecPerCE.Tag = PSetFindCpdsAutoMsMs.KeyExtractMsMsSpectrumPerCE;
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            PopulateBackgroundTypes();
        }

        /// <summary>
        /// Every subscription here must have a matching unsubscription in DisableEventHandlers. If
        /// one is missing, handlers pile up after each ParameterSets assignment.
        /// </summary>
        void EnableEVentHandlers()
        {
            m_CmbBackground.SelectedIndexChanged += new EventHandler(m_CmbBackground_SelectedIndexChanged);
            m_ChkBoxExtractMsChrom.Click += new EventHandler(OnCheckBoxClick);
            m_ChkBoxExtractMsMsChrom.Click += new EventHandler(OnCheckBoxClick);
            m_ChkBoxExtractMsSpectra.Click += new EventHandler(OnCheckBoxClick);
            m_ChkBoxExtractMsMsSpectra.Click += new EventHandler(OnCheckBoxClick);
            m_TextEICMzExp.Validating += new System.ComponentModel.CancelEventHandler(OnDoubleValueValidating);
            m_TextEICMzExp.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_GrpBoxChromSpec.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_RbtnAvgSpecPerCE.Click += new System.EventHandler(m_RbtnAvgSpecPerCE_Click);
            m_RbtnSepSpecPerCE.Click += new System.EventHandler(m_RbtnSepSpecPerCE_Click);
        }

        void DisableEventHandlers()
        {
            // Removing a new delegate works because delegates for the same method and target
            // compare equal.
            m_CmbBackground.SelectedIndexChanged -= new EventHandler(m_CmbBackground_SelectedIndexChanged);
            m_ChkBoxExtractMsChrom.Click -= new EventHandler(OnCheckBoxClick);
            m_ChkBoxExtractMsMsChrom.Click -= new EventHandler(OnCheckBoxClick);
            m_ChkBoxExtractMsSpectra.Click -= new EventHandler(OnCheckBoxClick);
            m_ChkBoxExtractMsMsSpectra.Click -= new EventHandler(OnCheckBoxClick);
            m_TextEICMzExp.Validating -= new System.ComponentModel.CancelEventHandler(OnDoubleValueValidating);
            m_TextEICMzExp.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_GrpBoxChromSpec.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_RbtnSepSpecPerCE.Click -= new System.EventHandler(m_RbtnSepSpecPerCE_Click);
            m_RbtnAvgSpecPerCE.Click -= new System.EventHandler(m_RbtnAvgSpecPerCE_Click);
        }

        void m_CmbBackground_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Guards against SelectedIndexChanged firing before a parameter set has been assigned.
            if (m_CurrentParamSet != null)
            {
                // The selected index is converted through m_BackgroundTypes. For example, index 1
                // stores BackgroundSourceType.MSMS.
                m_CurrentParamSet.BackgroundSource = FromIndexToBackgroundType(m_CmbBackground.SelectedIndex);

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void OnDoubleValueValidating(object sender,
            System.ComponentModel.CancelEventArgs e)
        {
            // Icons are refreshed only when the helper reports that the text was assigned to the
            // parameter.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider,
                m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void HandleEnableDisableEIC()
        {
            // When a disabled text box is cleared of icons, no change marker is left behind;
            // CheckForChangesAndSetIcon also skips the m/z expansion while the box is disabled.
            if (m_ChkBoxExtractMsChrom.Checked == false)
            {
                m_TextEICMzExp.Enabled = false;
                ClearIcons(m_TextEICMzExp);
            }
            else
            {
                m_TextEICMzExp.Enabled = true;

            }
        }



        // Check box handler
        void OnCheckBoxClick(object sender, EventArgs e)
        {
            // Every check box handled here carries a key Tag that names a BoolParameter in the
            // working set.
            CheckBox control = sender as CheckBox;
            string key = control.Tag.ToString();

            BoolParameter param = m_CurrentParamSet[key] as BoolParameter;
            // Checked already holds the state after the click, so the parameter takes the new
            // value directly.
            param.Value = control.Checked;

            if (key == PSetFindCpdsAutoMsMs.KeyGenerateMsChrom)
            {
                HandleEnableDisableEIC();
            }    
            // The background combo applies only while MS spectra are extracted. When it is
            // disabled, its icons are cleared so no stale marker remains.
            if (key == PSetFindCpdsAutoMsMs.KeyGenerateMsSpectra)
            {
                if (m_CurrentParamSet.GenerateMsSpectra == false)
                {
                    m_CmbBackground.Enabled = false;
                    ClearIcons(m_CmbBackground);
                }
                else
                {
                    m_CmbBackground.Enabled = true;

                }
            }
            // The averaged/separate radio choice applies only to MS/MS spectra, so those buttons
            // follow this check box.
            if (key == PSetFindCpdsAutoMsMs.KeyGenerateMsMsSpectra)
            {
                HandleEnableDisableButtons(m_CurrentParamSet.GenerateMsMsSpectra);

            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {

            System.Windows.Forms.Control uiControl = sender as System.Windows.Forms.Control;

            // A non-empty error or warning message means the control is flagged. The icons are
            // then cleared, and the event is raised on every keystroke without setting
            // m_EventRaised.
            if (m_ErrorProvider.GetError(uiControl) != "" || m_WarningProvider.GetError(uiControl) != "")
            {
                UIControlUtilities.ClearIcons(uiControl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                    m_ToolTip);

                EventHelper.FireEventAsynchronously(
                    PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                return;
            }

            // Without a flagged control, the event fires only on the first keystroke after a load,
            // Default or Reset.
            if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
        }
		private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
		{
			// Passes group-box clicks on to this control's own MouseDown, so that listeners on the
			// control still see them.
			OnMouseDown(e);
		}


        private void PopulateUIControl(PSetFindCpdsAutoMsMs paramSet)
        {
            // A null set leaves every control as it is.
            if (paramSet != null)
            {
                // Shows the parameter's own ValueString, so the text matches the parameter's
                // formatting rather than a local double format.
                m_TextEICMzExp.Text = ((IParameter)(((ParameterSet)paramSet)[PSetFindCpdsAutoMsMs.KeyEicMzExpansion] as IDoubleParameter)).ValueString;
                // Throws ArgumentException if the stored source is neither MS nor MSMS.
                m_CmbBackground.SelectedIndex = FromBackgroundTypeToIndex(paramSet.BackgroundSource);
                m_ChkBoxExtractMsChrom.Checked = paramSet.GenerateMsChrom;
                // Runs after the MS chromatogram box is set, so the m/z text box is enabled to
                // match that box.
                HandleEnableDisableEIC();
                m_ChkBoxExtractMsMsChrom.Checked = paramSet.GenerateMsMsChrom;
                m_ChkBoxExtractMsSpectra.Checked = paramSet.GenerateMsSpectra;

                if (paramSet.GenerateMsSpectra == false)
                {
                    m_CmbBackground.Enabled = false;
                    ClearIcons(m_CmbBackground);
                }
                else
                {
                    m_CmbBackground.Enabled = true;

                }
                if (paramSet.GenerateMsMsSpectra == true)
                {
                    m_ChkBoxExtractMsMsSpectra.Checked = true;
                    m_RbtnAvgSpecPerCE.Enabled = true;
                    m_RbtnSepSpecPerCE.Enabled = true;
                }
                else
                {
                    m_ChkBoxExtractMsMsSpectra.Checked = false;
                    m_RbtnAvgSpecPerCE.Enabled = false;
                    m_RbtnSepSpecPerCE.Enabled = false;

                }
                // True selects the separate-per-CE button and false selects the averaged one,
                // matching the values the two click handlers write.
                if (paramSet.ExtractMsMsSpectrumPerCE == true)
                {
                    m_RbtnAvgSpecPerCE.Checked = false;
                    m_RbtnSepSpecPerCE.Checked = true;
                }
                else
                {
                    m_RbtnAvgSpecPerCE.Checked = true;
                    m_RbtnSepSpecPerCE.Checked = false;
                }
            }
        }

        /// <summary>
        /// The array order and the combo item order must stay identical, because index conversion
        /// in both directions relies on it: MS is 0 and MSMS is 1.
        /// </summary>
        private void PopulateBackgroundTypes()
        {
            // Initialize background source control
            m_BackgroundTypes = new BackgroundSourceType[2];
            m_BackgroundTypes[0] = BackgroundSourceType.MS;
            m_BackgroundTypes[1] = BackgroundSourceType.MSMS;
            
            m_CmbBackground.Items.Clear();

            // Populate background source control with strings
            for (int i = 0; i < m_BackgroundTypes.Length; i++)
            {
                // Items are display strings only. The selected type is always found through
                // m_BackgroundTypes.
                m_CmbBackground.Items.Add(BaseUtilities.GetEnumString(m_BackgroundTypes[i],
                    DataValueType.String, StringType.ProgSpecific, StringCasing.Sentence, true));
            }
        }

        /// <summary>
        /// Linear search over the two entries. For example, MSMS returns 1.
        /// </summary>
        private int FromBackgroundTypeToIndex(
            BackgroundSourceType bkgrSourceType)
        {
            for (int i = 0; i < m_BackgroundTypes.Length; i++)
            {
                if (m_BackgroundTypes[i] == bkgrSourceType)
                {
                    // Convert background source type to index
                    return i;
                }
            }
            // Reached only for a type that is not listed in m_BackgroundTypes.
            throw new ArgumentException();
        }

        /// <summary>
        /// No range check is made. The index is expected to come from the combo box, whose items
        /// match the array.
        /// </summary>
        private BackgroundSourceType FromIndexToBackgroundType(int index)
        {
            // Convert index to background source type
            return (m_BackgroundTypes[index]);
        }
        void m_RbtnSepSpecPerCE_Click(object sender, System.EventArgs e)
    {
        RadioButton control = sender as RadioButton;
        string key = control.Tag.ToString();
        BoolParameter param = m_CurrentParamSet[key] as BoolParameter;
        // Clicking "separate" stores Checked, which is true, so ExtractMsMsSpectrumPerCE becomes
        // true.
        param.Value = control.Checked;

        // Clears old icons before change marking decides whether to re-add one.
        ClearIcons(control);
        
        CheckForChangesAndSetIcon();
        ValidateCurrentParameterSet();
    }

        void m_RbtnAvgSpecPerCE_Click(object sender, System.EventArgs e)
        {
            RadioButton control = sender as RadioButton;
            string key = control.Tag.ToString();
            BoolParameter param = m_CurrentParamSet[key] as BoolParameter;
            // The value is inverted: clicking "average" makes Checked true and stores false. Both
            // buttons therefore write the same key with opposite meanings.
            param.Value = !control.Checked;

            ClearIcons(control);

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        /// <summary>
        /// Icons are cleared in both directions. When enabling, CheckForChangesAndSetIcon re-adds
        /// them if they still apply.
        /// </summary>
        void HandleEnableDisableButtons(bool isEnabled)
        {
                m_RbtnAvgSpecPerCE.Enabled = isEnabled;
                m_RbtnSepSpecPerCE.Enabled = isEnabled;
                ClearIcons(m_RbtnSepSpecPerCE);
                ClearIcons(m_RbtnAvgSpecPerCE);
            
        }

        /// <summary>
        /// Parameter Validatation
        /// </summary>
        private void ValidateCurrentParameterSet()
        {

            // Validity is decided by the parameter set itself, not by this control.
            if (m_CurrentParamSet.Validate())
            {
                ResetErrorState(m_ErrorProvider);
            }
            else
            {
                // Invalid-parameter feedback is tied to the m/z expansion text box, and the
                // message is written back into m_ErrorInfo.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                    m_TextEICMzExp, m_ErrorProvider, m_ChangeProvider,
                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        // Handler to reset the error state on UI controls
        private void ResetErrorState(CoreUIErrorProvider eProvider)
        {
            // This list must name every input control, or stale error icons can remain after
            // Default, Reset or a valid edit.
            UIControlUtilities.ResetErrorState(new Control[]{
                m_ChkBoxExtractMsChrom,
                m_ChkBoxExtractMsMsChrom,                
                m_CmbBackground,
                m_ChkBoxExtractMsSpectra,
                m_ChkBoxExtractMsMsSpectra,
                m_TextEICMzExp,
                m_RbtnSepSpecPerCE,
                m_RbtnAvgSpecPerCE }, eProvider);
        }

        /// <summary>
        /// Set Icons
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // If the whole working set equals the original, the per-control checks below are
            // skipped and every icon of all three providers is cleared.
            if (!m_CurrentParamSet.Equals((IPSetFindCpdsAutoMsMs)m_OriginalParamSet))
            {
                string displayValue; 

                // Disabled controls are skipped, because their values are not in effect.
                if (m_TextEICMzExp.Enabled)
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_TextEICMzExp, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        ((ParameterSet)m_OriginalParamSet)[PSetFindCpdsAutoMsMs.KeyEicMzExpansion].ExtendedValueString,
						m_ToolTip);
                }    
                if (m_CmbBackground.Enabled)
                {
                    // The original source is turned into the same display string the combo shows,
                    // for use in the change marker.
                    displayValue = BaseUtilities.GetEnumString(m_OriginalParamSet.BackgroundSource,
                     DataValueType.String, StringType.ProgSpecific, StringCasing.Sentence, true);
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_CmbBackground, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
						displayValue, m_ToolTip);
                }
                if (m_OriginalParamSet.GenerateMsChrom == true)
                    displayValue = Properties.Resources.Checked;
                else
                    displayValue = Properties.Resources.Radio_Unchecked;

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                    m_ChkBoxExtractMsChrom, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, displayValue,
					m_ToolTip);

                if (m_OriginalParamSet.GenerateMsMsChrom == true)
                    displayValue = Properties.Resources.Radio_Checked;
                else
                    displayValue = Properties.Resources.Radio_Unchecked;

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                    m_ChkBoxExtractMsMsChrom, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, displayValue,
					m_ToolTip);

                if (m_OriginalParamSet.GenerateMsSpectra == true)
                    displayValue = Properties.Resources.Radio_Checked;
                else
                    displayValue = Properties.Resources.Radio_Unchecked;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                    m_ChkBoxExtractMsSpectra, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, displayValue,
					m_ToolTip);

                // The radio choice is compared only while MS/MS spectra are selected. Otherwise
                // both buttons have their icons cleared.
                if (m_ChkBoxExtractMsMsSpectra.Checked == true)
                {
                    if (m_CurrentParamSet.ExtractMsMsSpectrumPerCE != m_OriginalParamSet.ExtractMsMsSpectrumPerCE)
                    {
                        // If the original was per-CE, the parameter's DisplayName serves as the
                        // original value shown. Otherwise the averaged-spectrum caption is used.
                        if (m_OriginalParamSet.ExtractMsMsSpectrumPerCE)
                            displayValue = m_CurrentParamSet[PSetFindCpdsAutoMsMs.KeyExtractMsMsSpectrumPerCE].DisplayName;
                        else
                            displayValue = Properties.Resources.ExtractAvgSpectrum;
                        ClearIcons(m_RbtnAvgSpecPerCE);
                        ClearIcons(m_RbtnSepSpecPerCE);
                        // Both buttons are handed over together, so the marker can land on
                        // whichever one is checked.
                        UIControlUtilities.SetChangeIconForCheckedRadioBtns(new RadioButton[] { m_RbtnAvgSpecPerCE, m_RbtnSepSpecPerCE },
							m_ErrorProvider, m_ChangeProvider, m_WarningProvider, displayValue, m_ToolTip);
                    }
                    else
                    {
                        ClearIcons(m_RbtnAvgSpecPerCE);
                        ClearIcons(m_RbtnSepSpecPerCE);
                    }

                }
                else
                {
                    ClearIcons(m_RbtnAvgSpecPerCE);
                    ClearIcons(m_RbtnSepSpecPerCE);
                }


                if (m_OriginalParamSet.GenerateMsMsSpectra == true)
                    displayValue = Properties.Resources.Radio_Checked;
                else
                    displayValue = Properties.Resources.Radio_Unchecked;

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                    m_ChkBoxExtractMsMsSpectra, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, displayValue,
					m_ToolTip);
                                
            }
            else
            {
                // Clears the error, warning and change providers in turn, because nothing differs
                // from the original.
                ResetErrorState(m_ErrorProvider);
                ResetErrorState(m_WarningProvider);
                ResetErrorState(m_ChangeProvider);
            }
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // The shared helper handles the timer that was passed to the validation helper.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }
        
        //clears the error providers and tool tips
        private void ClearIcons(Control control)
        {
            // Clears all three providers and the tooltip for the one control.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                m_ToolTip);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose, not from a finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoMSMSExtractResultsControl));
            this.m_CmbBackground = new System.Windows.Forms.ComboBox();
            this.m_GrpBoxChromSpec = new System.Windows.Forms.GroupBox();
            this.m_RbtnAvgSpecPerCE = new System.Windows.Forms.RadioButton();
            this.m_RbtnSepSpecPerCE = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.m_ChkBoxExtractMsSpectra = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxExtractMsMsSpectra = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_TextEICMzExp = new System.Windows.Forms.TextBox();
            this.m_ChkBoxExtractMsMsChrom = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxExtractMsChrom = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxChromSpec.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_CmbBackground
            // 
            this.m_CmbBackground.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CmbBackground.FormattingEnabled = true;
            resources.ApplyResources(this.m_CmbBackground, "m_CmbBackground");
            this.m_CmbBackground.Name = "m_CmbBackground";
            // 
            // m_GrpBoxChromSpec
            // 
            this.m_GrpBoxChromSpec.Controls.Add(this.m_RbtnAvgSpecPerCE);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_RbtnSepSpecPerCE);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_CmbBackground);
            this.m_GrpBoxChromSpec.Controls.Add(this.label10);
            this.m_GrpBoxChromSpec.Controls.Add(this.label5);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_ChkBoxExtractMsSpectra);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_ChkBoxExtractMsMsSpectra);
            this.m_GrpBoxChromSpec.Controls.Add(this.label6);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_TextEICMzExp);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_ChkBoxExtractMsMsChrom);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_ChkBoxExtractMsChrom);
            resources.ApplyResources(this.m_GrpBoxChromSpec, "m_GrpBoxChromSpec");
            this.m_GrpBoxChromSpec.Name = "m_GrpBoxChromSpec";
            this.m_GrpBoxChromSpec.TabStop = false;
            // 
            // m_RbtnAvgSpecPerCE
            // 
            resources.ApplyResources(this.m_RbtnAvgSpecPerCE, "m_RbtnAvgSpecPerCE");
            this.m_RbtnAvgSpecPerCE.Name = "m_RbtnAvgSpecPerCE";
            this.m_RbtnAvgSpecPerCE.TabStop = true;
            this.m_RbtnAvgSpecPerCE.UseVisualStyleBackColor = true;
            // 
            // m_RbtnSepSpecPerCE
            // 
            resources.ApplyResources(this.m_RbtnSepSpecPerCE, "m_RbtnSepSpecPerCE");
            this.m_RbtnSepSpecPerCE.Name = "m_RbtnSepSpecPerCE";
            this.m_RbtnSepSpecPerCE.TabStop = true;
            this.m_RbtnSepSpecPerCE.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // m_ChkBoxExtractMsSpectra
            // 
            resources.ApplyResources(this.m_ChkBoxExtractMsSpectra, "m_ChkBoxExtractMsSpectra");
            this.m_ChkBoxExtractMsSpectra.Name = "m_ChkBoxExtractMsSpectra";
            this.m_ChkBoxExtractMsSpectra.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxExtractMsMsSpectra
            // 
            resources.ApplyResources(this.m_ChkBoxExtractMsMsSpectra, "m_ChkBoxExtractMsMsSpectra");
            this.m_ChkBoxExtractMsMsSpectra.Name = "m_ChkBoxExtractMsMsSpectra";
            this.m_ChkBoxExtractMsMsSpectra.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // m_TextEICMzExp
            // 
            resources.ApplyResources(this.m_TextEICMzExp, "m_TextEICMzExp");
            this.m_TextEICMzExp.Name = "m_TextEICMzExp";
            // 
            // m_ChkBoxExtractMsMsChrom
            // 
            resources.ApplyResources(this.m_ChkBoxExtractMsMsChrom, "m_ChkBoxExtractMsMsChrom");
            this.m_ChkBoxExtractMsMsChrom.Name = "m_ChkBoxExtractMsMsChrom";
            this.m_ChkBoxExtractMsMsChrom.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxExtractMsChrom
            // 
            resources.ApplyResources(this.m_ChkBoxExtractMsChrom, "m_ChkBoxExtractMsChrom");
            this.m_ChkBoxExtractMsChrom.Name = "m_ChkBoxExtractMsChrom";
            this.m_ChkBoxExtractMsChrom.UseVisualStyleBackColor = true;
            // 
            // AutoMSMSExtractResultsControl
            // 
            this.Controls.Add(this.m_GrpBoxChromSpec);
            resources.ApplyResources(this, "$this");
            this.Name = "AutoMSMSExtractResultsControl";
            this.Controls.SetChildIndex(this.m_GrpBoxChromSpec, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxChromSpec.ResumeLayout(false);
            this.m_GrpBoxChromSpec.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

	} //	class AutoMSMSExtractResultsControl
} //	namespace Agilent.MassSpectrometry.DataAnalysis 	
