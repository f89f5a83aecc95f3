using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Infragistics.Win.UltraWinTree;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.UI;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Parameter control for the limits of the formula generator.
    /// </summary>
    public class FormulaGeneratorLimitsControl : BaseUIParamControl, IParamControl
    {
        #region local variables
        // store original parameter in a local variables
        private PSetFormulaCalculator m_OriginalParamSet;

        // store current parameter in a local vaiable
        private PSetFormulaCalculator  m_CurrentParamSet;

		
		/// <summary>
		/// Set after the first key press announces a change. Only the ParameterSets setter clears
		/// it; Default and Reset leave it as it is.
		/// </summary>
		private bool m_EventRaised ;

        // bool, setting this to false will assure icons will not get set
        private bool m_ShowErrorProviderIcons = true;

        // Collections to associate controls, parametes, and keys. Needed for efficiency when
        // validating
        // Ordering of enrties in each collection must be in the same order
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        // Trace switch for this UI
        private static TraceSwitch ts = new TraceSwitch("PSetFormulaCalculator", "PSetFormulaCalculator debugging");
        #endregion

		#region constructor/destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public FormulaGeneratorLimitsControl() 
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Tags and the paired lists are set up before any handler is attached, so handlers
            // never see an untagged control.
            AssociateControlsWithParameters();

            EnableEventHandlers();

			// add event handler for tick event
			m_Timer.Tick +=new EventHandler(m_Timer_Tick);

			// A single slot. The ParameterSets setter fills only index 0, and the getter returns
			// this array.
			m_PSets = new PSetReferences[1];
		}

		#endregion

		#region IParamControl Public Methods

		// Summary:
		//     Forces validation on controls that have this capability.
		void IParamControl.ForceValidation()
		{
			// do forced validation
			DoForcedValidation();
		}

		// Summary:
		//     Returns true if the parameter sets are equal, false otherwise.
		bool IParamControl.AreParameterSetsEqual()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			return AreAllParameterSetsEqual();
		}

		// Summary:
		//     Sets the parameter values of the UI controls to the
        //     default parameter set values.
		void IParamControl.Default()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			// The UI is repopulated only when the reset to defaults reports success. Icons are
			// set, errors cleared, then validation runs again, so any error that is still real
			// reappears.
			if (SetParameterSetsToDefault() == true)
			{
				PopulateUIControl(m_CurrentParamSet);
				CheckForChangesAndSetIcon();
				// Only the error provider is reset here. Change and warning icons were already
				// recomputed by the line above.
				ResetErrorState();
                ValidateCurrentParameterSet();
			}
		}

		// Summary:
		//     Error Message returned when parameter validation fails.
		string IParamControl.ErrorMessage
		{
            // Holds whatever the last validation pass left in m_ErrorInfo.
            get { return m_ErrorInfo; }
		}

		// Summary:
		//     Validates the controls on the screen.
		bool IParamControl.IsCurrentSetValid()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			return AreCurrentSetsValid();
		}

		// Summary:
		//     Sets the UI control back to the original parameter set values that
		//	   the UI was loaded with.
		void IParamControl.Reset()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			// Same sequence as Default. Populating first lets the icon check see the restored
			// Enabled states.
			if (ResetUIControl() == true)
			{
				PopulateUIControl(m_CurrentParamSet);
				CheckForChangesAndSetIcon();
				ResetErrorState();
                ValidateCurrentParameterSet();
			}
		}

		// Summary:
		//     Not supported by this control, use ParameterSets instead.
		IParameterSet IParamControl.CurrentParameterSet
		{
			// Always throws. This control exposes its sets only through ParameterSets.
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		// Summary:
		//     Not supported by this control, use ParameterSets instead.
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

		// Summary:
		//     Used to initialize and retrieve the parameter sets that are associated to this UI.
		PSetReferences[] IParamControl.ParameterSets
		{
			get
			{
				return m_PSets;
			}
			set
			{
                // A null array, or one with no entry whose original and current sets are both
                // PSetFormulaCalculator, leaves the control untouched.
                if (value != null)
                {
                    foreach (PSetReferences psetref in value)
                    {
                        PSetFormulaCalculator originalPSet = psetref.OriginalPSet as PSetFormulaCalculator;
                        if (originalPSet != null)
                        {
                            PSetFormulaCalculator currentPSet = psetref.CurrentPSet as PSetFormulaCalculator;
                            if (currentPSet != null)
                            {
                                m_OriginalParamSet = originalPSet;
                                m_CurrentParamSet = currentPSet;

                                // These are written into the shared slot so the getter hands back
                                // the same sets that were accepted here.
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // Display the labels for each item according to the Dictionary
                                DisplayLabels();

                                // DisplayLabels and PopulateUIControl read m_CurrentParamSet, so
                                // the fields must be assigned before them. PopulateUIControl must
                                // also run before CheckForChangesAndSetIcon, which depends on the
                                // Enabled states it sets.
                                PopulateUIControl(m_CurrentParamSet);

                                // As this is the parent control, just validate case--
                                // set all icons (red/yellow/caution) etc for controls
                                CheckForChangesAndSetIcon();

                                // once icons are set it's OK to reset, as CheckForChangesAndSetIcon
                                // will Set the check icon (if indeed the icon is to be shown)
                                ValidateCurrentParameterSet();

                                // reset event raised
                                m_EventRaised = false;

                                // Only the first matching entry is used; any later entries are
                                // ignored.
                                return;
                            }
                        }
                    }
                }
            }
		}

		// Summary:
		//     Used to initialize and retrieve the parameter sets associated to this
		//     UI.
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
		/// Sent to a parent UI if any changes are made on this UI.
		/// </summary>
		public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
		#endregion

		#region Protected/Private Methods

        /// <summary>
        /// Associates each control with its corresponding parameter name
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            //
            // Tag the controls with each parameter name   (tag in this context
            //  is a string representation that states which KEY a particular 
            //  parameter is assigned to)
            //
            m_txtMaxNeutralMass.Tag = PSetFormulaCalculator.KeyMaximumMass;
            m_txtMinScore.Tag = PSetFormulaCalculator.KeyMinimumScore;
            m_txtMaxMSMass.Tag = PSetFormulaCalculator.KeyMaximumMzError;
            m_ComboMzErrUnits.Tag = PSetFormulaCalculator.KeyMzErrorUnits;
            m_txtMinDBE.Tag = PSetFormulaCalculator.KeyMinimumDBE;
            m_txtMaxDBE.Tag = PSetFormulaCalculator.KeyMaximumDBE;
            m_txtMaxHits.Tag = PSetFormulaCalculator.KeyMaxHits;
            m_chkScore.Tag = PSetFormulaCalculator.KeyFilterOnScore;
            m_chkMaxMSMass.Tag = PSetFormulaCalculator.KeyFilterOnMassError;
            m_chkRequireDBE.Tag = PSetFormulaCalculator.KeyFilterOnDBE;
            m_chkMaxHits.Tag = PSetFormulaCalculator.KeyLimitNumberOfHits;
            // The units combo keeps the same tag it was given above.
            m_ComboMzErrUnits.Tag = PSetFormulaCalculator.KeyMzErrorUnits;

            //
            // Store parameter keys to keep track which parameters are valid di
            // and set their icons accordingly. This will also improve performance
            // in the ValidateCurrentParameterSet(). MIN SCORE, MAX DBES
            //
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyMaximumMass);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyMinimumScore);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyMaximumMzError);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyMzErrorUnits);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyMinimumDBE);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyMaximumDBE);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyMaxHits);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyFilterOnScore);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyFilterOnMassError);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyFilterOnDBE);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyLimitNumberOfHits);
            // KeyMzErrorUnits appears here at the same positions as m_ComboMzErrUnits in the
            // control list, so the pairs stay aligned.
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyMzErrorUnits);

            // Assosciate each parameter key with its corresponding control, enable event handlers -- As soon as we've populated the Controls and parameters, hook up
            // the control for Validating and KeyPress
            m_ListOfControls.Add(m_txtMaxNeutralMass);
            m_ListOfControls.Add(m_txtMinScore);
            m_ListOfControls.Add(m_txtMaxMSMass);
            m_ListOfControls.Add(m_ComboMzErrUnits);
            m_ListOfControls.Add(m_txtMinDBE);
            m_ListOfControls.Add(m_txtMaxDBE);
            m_ListOfControls.Add(m_txtMaxHits);
            m_ListOfControls.Add(m_chkScore);
            m_ListOfControls.Add(m_chkMaxMSMass);
            m_ListOfControls.Add(m_chkRequireDBE);
            m_ListOfControls.Add(m_chkMaxHits);
            m_ListOfControls.Add(m_ComboMzErrUnits);
        }

        /// <summary>
        /// Enables event handlers once the controls and parameters have been populate
        /// </summary>
        private void EnableEventHandlers()
        {
            // Only text boxes go through Validating. The checkboxes and units combo write to the
            // parameter set in their own handlers.
            m_txtMaxNeutralMass.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextValidating);
            m_txtMinScore.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextValidating);
            m_txtMaxMSMass.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextValidating);
            m_txtMinDBE.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextValidating);
            m_txtMaxDBE.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextValidating);
            m_txtMaxHits.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextValidating);

            // Only typing in a text box raises PartialDataChangeEvent. Checkbox clicks and unit
            // changes do not go through this path.
            m_txtMaxNeutralMass.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMinScore.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMaxMSMass.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMinDBE.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMaxDBE.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMaxHits.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_ComboMzErrUnits.SelectedIndexChanged += new EventHandler(this.m_ComboMzErrUnits_SelectedIndexChanged);

            m_chkScore.Click += new EventHandler(this.OnCheckBoxClick);
            m_chkMaxMSMass.Click += new EventHandler(this.OnCheckBoxClick);
            m_chkRequireDBE.Click += new EventHandler(this.OnCheckBoxClick);
            m_chkMaxHits.Click += new EventHandler(this.OnCheckBoxClick);

            // spurrious TextChanged events being raised. Using this workaround
			this.groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
			this.groupBox3.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// Disable event handlers before populating the controls, disable important and required parameters checks
        /// </summary>
        private void DisableEventHandlers()
        {
            m_txtMaxNeutralMass.Validating -= new System.ComponentModel.CancelEventHandler(this.OnTextValidating);
            m_txtMinScore.Validating -= new System.ComponentModel.CancelEventHandler(this.OnTextValidating);
            m_txtMaxMSMass.Validating -= new System.ComponentModel.CancelEventHandler(this.OnTextValidating);
            m_txtMinDBE.Validating -= new System.ComponentModel.CancelEventHandler(this.OnTextValidating);
            m_txtMaxDBE.Validating -= new System.ComponentModel.CancelEventHandler(this.OnTextValidating);
            m_txtMaxHits.Validating -= new System.ComponentModel.CancelEventHandler(this.OnTextValidating);

            m_txtMaxNeutralMass.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMinScore.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMaxMSMass.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMinDBE.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMaxDBE.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMaxHits.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_ComboMzErrUnits.SelectedIndexChanged -= new EventHandler(this.m_ComboMzErrUnits_SelectedIndexChanged);

            m_chkScore.Click -= new EventHandler(this.OnCheckBoxClick);
            m_chkMaxMSMass.Click -= new EventHandler(this.OnCheckBoxClick);
            m_chkRequireDBE.Click -= new EventHandler(this.OnCheckBoxClick);
            m_chkMaxHits.Click -= new EventHandler(this.OnCheckBoxClick);
            this.groupBox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            this.groupBox3.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// Obtain labels from the Dictionary to have unit consitency
        /// </summary>
        private void DisplayLabels()
        {
            // Assign the corresponding numbers to the definition (grouped togeher)
            m_chkScore.Text = m_CurrentParamSet[PSetFormulaCalculator.KeyFilterOnScore].DisplayName;
            m_chkMaxMSMass.Text = m_CurrentParamSet[PSetFormulaCalculator.KeyFilterOnMassError].DisplayName;
            m_chkRequireDBE.Text = m_CurrentParamSet[PSetFormulaCalculator.KeyFilterOnDBE].DisplayName;
            m_chkMaxHits.Text = m_CurrentParamSet[PSetFormulaCalculator.KeyLimitNumberOfHits].DisplayName;
            // The max mass label takes its text from the parameter's display name, as the
            // checkboxes do.
            label12.Text = m_CurrentParamSet[PSetFormulaCalculator.KeyMaximumMass].DisplayName;

            // Groups come from localized resources
            groupBox3.Text = Properties.Resources.FormulaGeneratorLimitsControl_LimitsOnInputMasses;
            groupBox1.Text = Properties.Resources.FormulaGeneratorLimitsControl_LimitsOnResults;

            label10.Text = Properties.Resources.FormulaGeneratorLimitsControl_To;
        }

        /// <summary>
        /// Populates UI control from the parameter set
        /// </summary>
        /// <param name="paramSet">The current parameter set</param>
        protected virtual void PopulateUIControl(PSetFormulaCalculator paramSet)
        {
            // Handlers are detached while values are pushed into the controls. Clearing and
            // reselecting the units combo raises SelectedIndexChanged, and its handler would write
            // back into the parameter set and redo icons partway through populating. Right after
            // Items.Clear it would also index ValueChoices with a SelectedIndex of -1.
            DisableEventHandlers();

            if (paramSet != null)
            {
                // Each `as` cast needs the key to hold a DoubleParameter (a LongParameter for max
                // hits). A different type yields null here and throws on ValueString.
                m_txtMaxNeutralMass.Text = (paramSet[PSetFormulaCalculator.KeyMaximumMass] as DoubleParameter).ValueString;
				m_txtMinScore.Text = (paramSet[PSetFormulaCalculator.KeyMinimumScore] as DoubleParameter).ValueString;
				m_txtMaxMSMass.Text = (paramSet[PSetFormulaCalculator.KeyMaximumMzError] as DoubleParameter).ValueString;
				m_txtMinDBE.Text = (paramSet[PSetFormulaCalculator.KeyMinimumDBE] as DoubleParameter).ValueString;
				m_txtMaxDBE.Text = (paramSet[PSetFormulaCalculator.KeyMaximumDBE] as DoubleParameter).ValueString;
				m_txtMaxHits.Text = (paramSet[PSetFormulaCalculator.KeyMaxHits] as LongParameter).ValueString;

				// Check Boxes
				m_chkScore.Checked = paramSet.FilterOnScore;
				m_chkMaxMSMass.Checked = paramSet.FilterOnMassError;
				m_chkRequireDBE.Checked = paramSet.FilterOnDBE;
				m_chkMaxHits.Checked = paramSet.LimitNumberOfHits;

                // MZErrorUnits
                FillMzErrorUnitsCombo(paramSet);
				// The combo holds plain strings, so the stored unit is found by text. The
				// GetEnumString arguments here must match the ones in FillMzErrorUnitsCombo, or
				// the stored unit matches no item.
				m_ComboMzErrUnits.SelectedItem = BaseUtilities.GetEnumString(paramSet.MzErrorUnits,
					                                 DataValueType.Value,
					                                 StringType.Description,
					                                 StringCasing.Sentence,
					                                 true);
				// Enable Text and Combo Boxes
				// Enable the textboxes
				m_txtMinScore.Enabled = m_chkScore.Checked;
				m_txtMaxMSMass.Enabled = m_chkMaxMSMass.Checked;
				m_ComboMzErrUnits.Enabled = m_chkMaxMSMass.Checked;
				m_txtMinDBE.Enabled = m_chkRequireDBE.Checked;
				m_txtMaxDBE.Enabled = m_chkRequireDBE.Checked;
				m_txtMaxHits.Enabled = m_chkMaxHits.Checked;
            }

            // Runs even when paramSet is null. EnableEventHandlers uses +=, so after the
            // constructor every call must follow a DisableEventHandlers call, or the text, combo
            // and checkbox handlers would each run twice per event.
            EnableEventHandlers();
        }

        /// <summary>
        /// Fill combo box for m/z error units
        /// </summary>
        private void FillMzErrorUnitsCombo(PSetFormulaCalculator paramSet)
        {
            m_ComboMzErrUnits.Items.Clear();

            // Items are added in ValueChoices order, so combo index i stands for ValueChoices[i].
            // m_ComboMzErrUnits_SelectedIndexChanged relies on that mapping to write the unit
            // back, so sorting the combo or skipping a choice would store the wrong unit.
            EnumParameter<DataUnit> units = paramSet[PSetFormulaCalculator.KeyMzErrorUnits] as EnumParameter<DataUnit>;
            DataUnit[] valuechoices = units.ValueChoices;

            for (int i = 0; i < valuechoices.Length; i++)
            {
                m_ComboMzErrUnits.Items.Add( BaseUtilities.GetEnumString (valuechoices[i], 
                                                                           DataValueType.Value, 
                                                                           StringType.Description, 
                                                                           StringCasing.Sentence, 
                                                                           true)    );
            }
        }

        /// <summary>
        /// Does a forced validation on the current parameter set. All error checking is done here
        /// on each control.
        /// </summary>
		protected virtual void ValidateCurrentParameterSet()
		{
			// This will find errors some errors will not be found
			// So please check each error manually. This will set
			// the tool bar to be correct after all fields are populated.

            if ( m_CurrentParamSet.Validate() )
            {
	            UIControlUtilities.
                    SetErrorAndWarningProviderForControls(m_ListOfKeys, 
                                                          m_ListOfControls, 
                                                          m_ErrorProvider, 
                                                          m_WarningProvider);

                return;
            }

            // Otherwise each control is processed on its own. m_ErrorInfo is passed by ref, so
            // whatever these calls leave in it is what IParamControl.ErrorMessage returns.
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                m_txtMaxNeutralMass,
                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

			UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
				m_txtMinScore,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

			UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
				m_txtMaxMSMass,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

			UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
				m_txtMinDBE,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

			UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
				m_txtMaxDBE,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

			UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
				m_txtMaxHits,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
			UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
				m_chkScore,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
			UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
				m_chkMaxMSMass,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
			UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
				m_chkRequireDBE,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
			UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
				m_chkMaxHits,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
			UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
				m_ComboMzErrUnits,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        }

        /// <summary>
        /// Reset all error conditions, should be called by the derived class
        /// </summary>
        protected virtual void ResetErrorState()
        {
            // list of controls to reset the error for
            Control[] controls = new Control[]
                                    {
                                        m_txtMaxNeutralMass,
                                        m_txtMinScore,
                                        m_txtMaxMSMass,
                                        m_txtMinDBE,
                                        m_txtMaxDBE,
                                        m_txtMaxHits,
                                        m_ComboMzErrUnits,
                                        m_chkScore,
                                        m_chkMaxMSMass,
                                        m_chkRequireDBE,
                                        m_chkMaxHits
                                    };

            // Reset all errors
            UIControlUtilities.ResetErrorState(controls, m_ErrorProvider);
        }

        /// <summary>
        /// Check for icon changes and set them accordingly, called after the UI has been populated
        /// </summary>
        protected virtual void CheckForChangesAndSetIcon()
        {
            // check for changed parameters and set the icon
            string valueString = "";

			// Max mass has no enabling checkbox, so it is always compared against its original
			// value.
			valueString = ((m_OriginalParamSet[PSetFormulaCalculator.KeyMaximumMass] as DoubleParameter).ExtendedValueString);
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
				m_txtMaxNeutralMass,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
				valueString, m_ToolTip);

			// checkboxes don't have text, have to use Checked prop to print the value
            // instead of text which would be string.empty
            ClearIcons(m_txtMinScore);
            // Icons are cleared before the Enabled test. A changed value behind an unchecked box
            // then shows no icon, and its stale icon does not linger.
            if (m_txtMinScore.Enabled)
            {
				valueString = ((m_OriginalParamSet[PSetFormulaCalculator.KeyMinimumScore] as DoubleParameter).ExtendedValueString);
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                    m_txtMinScore,
					m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
					valueString, m_ToolTip);
            }

            ClearIcons(m_txtMaxMSMass);
			if (m_txtMaxMSMass.Enabled)
			{
				valueString = ((m_OriginalParamSet[PSetFormulaCalculator.KeyMaximumMzError] as DoubleParameter).ExtendedValueString);
				UIControlUtilities.CheckForChangedParamAndSetIcon( m_CurrentParamSet, m_OriginalParamSet,
                    m_txtMaxMSMass,
					m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
					valueString, m_ToolTip);
			}

            ClearIcons(m_txtMinDBE);
			if (m_txtMinDBE.Enabled)
			{
				valueString = ((m_OriginalParamSet[PSetFormulaCalculator.KeyMinimumDBE] as DoubleParameter).ExtendedValueString);
				UIControlUtilities.CheckForChangedParamAndSetIcon( m_CurrentParamSet, m_OriginalParamSet,
                    m_txtMinDBE,
					m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
					valueString, m_ToolTip);
			}

            ClearIcons(m_txtMaxDBE);
			if (m_txtMaxDBE.Enabled)
			{
				valueString = ((m_OriginalParamSet[PSetFormulaCalculator.KeyMaximumDBE] as DoubleParameter).ExtendedValueString);
				UIControlUtilities.CheckForChangedParamAndSetIcon( m_CurrentParamSet, m_OriginalParamSet,
                    m_txtMaxDBE,
					m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
					valueString, m_ToolTip);
			}

            ClearIcons(m_txtMaxHits);
			if (m_txtMaxHits.Enabled)
			{
                valueString = ((m_OriginalParamSet[PSetFormulaCalculator.KeyMaxHits] as LongParameter).ExtendedValueString);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                    m_txtMaxHits,
					m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
					valueString, m_ToolTip);
			} 
		
			
			// The original checkbox state is turned into the Radio_Checked or Radio_Unchecked
			// resource text, which the helper shows as the original value.
			if (m_OriginalParamSet.FilterOnScore)
			{
				valueString = Properties.Resources.Radio_Checked;
			}
			else
			{
				valueString = Properties.Resources.Radio_Unchecked;
			}
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
				m_chkScore,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
				valueString, m_ToolTip);

			if (m_OriginalParamSet.FilterOnMassError)
			{
				valueString = Properties.Resources.Radio_Checked;
			}
			else
			{
				valueString = Properties.Resources.Radio_Unchecked;
			}
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
				m_chkMaxMSMass,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
				valueString, m_ToolTip);

			if (m_OriginalParamSet.FilterOnDBE)
			{
				valueString = Properties.Resources.Radio_Checked;
			}
			else
			{
				valueString = Properties.Resources.Radio_Unchecked;
			}
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
				m_chkRequireDBE,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
				valueString, m_ToolTip);

			if (m_OriginalParamSet.LimitNumberOfHits)
			{
				valueString = Properties.Resources.Radio_Checked;
			}
			else
			{
				valueString = Properties.Resources.Radio_Unchecked;
			}
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
				m_chkMaxHits,
				m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
				valueString, m_ToolTip);

            ClearIcons(m_ComboMzErrUnits);
            // The units combo follows the mass error checkbox's Enabled state, as the gated text
            // boxes do.
            if (m_ComboMzErrUnits.Enabled)
            {
                // The original unit is formatted with the same GetEnumString arguments used to
                // fill the combo.
                valueString = (BaseUtilities.GetEnumString(m_OriginalParamSet.MzErrorUnits,
                    DataValueType.Value,
                    StringType.Description,
                    StringCasing.Sentence,
                    true));
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                    m_ComboMzErrUnits,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                    valueString, m_ToolTip);
            }
        }

		/// <summary>
		/// On timer tick event hide the tool tip.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_Timer_Tick(object sender, EventArgs e)
		{
			// Hides the tool tip shown by the validation helpers.
			UIControlUtilities.HandleTimerEvent(m_Timer);
		}

        /// <summary>
        /// Clears the error, change and warning icons of a control
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, 
                                          m_WarningProvider, m_ToolTip);
        }

		#endregion

		#region UI Events

		/// <summary>
		/// Parameter type validation will be handled here, as will validation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnTextValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Icons and validation are refreshed only when the value was assigned to the
            // parameter. On a false return, nothing is updated here.
            if ( UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                            m_WarningProvider, m_Timer,
                                                            m_ChangeProvider, m_ErrorProvider,
                                                            m_ErrorInfo, e, m_ToolTip) == true)
            {
                CheckForChangesAndSetIcon();

                ValidateCurrentParameterSet(); // for those parameters that have associations
                                               // such as on/off with actual numbers --
                                               // 2 batches of 2 parameters.
            }
		}

        /// <summary>
        /// Throws  partial data change event when a key is hit for textboxes.
        /// 
        /// The only time we reset the UI is when all required changes have 
        /// been satisfied.  Don't throw event for false and empty strings.  
        /// If we go from true to false we will throw event.  if we
        /// go from false to true then we raise the event.  if current state
        /// has an error then we should not try raising the event, an error
        /// needs to be resolved before any more initialization is done.
        /// 
        /// Of course if the user modifies a value of a resolved validate
        /// checkbox from true to false back to true without filling in
        /// required values we should not reraise the event.
        /// 
        /// Finally if a parameter on the UI has been modified and the error 
        /// or warning provider icon is set we need to clear this flag so 
        /// the user can resolve all errors before any partial data can 
        /// be set.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
		{
			// While the control shows an error or warning, every key press clears its icons and
			// fires the event. Otherwise the event fires only on the first key press after the
			// parameter sets were assigned.
			Control control = sender as Control;

			// Announce that we are making a change.
			// We are announcing a partial data change, even if this current control ain't valid
			// Only announce it once, then reset it onces it is set again

            if (m_ErrorProvider.GetError(control) != "" || 
                m_WarningProvider.GetError(control) != "")
            {
                // we need to clear our errors content after erro has been read
                // since we clear all our IPC errors after each read we need the 
                // errors to disappear after a user has interacted with the control
                ClearIcons(control);

                // Send event
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, 
                    new object[] { this, EventArgs.Empty });

                return;
            }

            // Key presses on a field without an icon announce the change only once, so typing does
            // not flood the parent.
            if (!m_EventRaised)
			{
				// Send event
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, 
                    new object[] { this, EventArgs.Empty });

                // set parameter event raised to true, ensures we at least raise the event once
				m_EventRaised = true;
			}
		}

		/// <summary>
		/// Updates the parameter set and enables/disables the edit fields on click of checkboxes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCheckBoxClick(object sender, EventArgs e)
		{
            // Clicks can arrive before ParameterSets has assigned a set, and the null check
            // ignores them. With AutoCheck, Checked already holds the new state when Click is
            // raised.
            if (m_CurrentParamSet != null)
            {
                CheckBox checkbox = sender as CheckBox;
                if (checkbox == m_chkScore)
                {
                    m_CurrentParamSet.FilterOnScore = checkbox.Checked;
                    m_txtMinScore.Enabled = checkbox.Checked;
                }
                else if (checkbox == m_chkMaxMSMass)
                {
                    m_CurrentParamSet.FilterOnMassError = checkbox.Checked;
                    m_txtMaxMSMass.Enabled = checkbox.Checked;
                    m_ComboMzErrUnits.Enabled = checkbox.Checked;
                }
                else if (checkbox == m_chkRequireDBE)
                {
                    m_CurrentParamSet.FilterOnDBE = checkbox.Checked;
                    m_txtMinDBE.Enabled = checkbox.Checked;
                    m_txtMaxDBE.Enabled = checkbox.Checked;
                }
                else if (checkbox == m_chkMaxHits)
                {
                    m_CurrentParamSet.LimitNumberOfHits = checkbox.Checked;
                    m_txtMaxHits.Enabled = checkbox.Checked;
                }

                // Enabled is updated above first, so fields that have just been disabled get their
                // icons cleared and fields that have just been enabled get compared.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet(); // for those parameters that have associations
                                               // such as on/off with actual numbers --
                                               // 2 batches of 2 parameters.
            }
		}

        /// <summary>
        /// Event handler for changing the Mz error units via the combobox
        /// </summary>
        private void m_ComboMzErrUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the selection back through ValueChoices. This is valid because the combo was
            // filled in the same order.
            int index = m_ComboMzErrUnits.SelectedIndex;

            EnumParameter<DataUnit> units = m_CurrentParamSet[PSetFormulaCalculator.KeyMzErrorUnits] as EnumParameter<DataUnit>;
            m_CurrentParamSet.MzErrorUnits = units.ValueChoices[index];
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet(); // for those parameters that have associations
                                           // such as on/off with actual numbers --
                                           // 2 batches of 2 parameters.
        }

        /// <summary>
        /// Handles mouse down on group boxes so no spurious events are raised
        /// </summary>
		private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
		{
			// Passes the group box's mouse-down to this control's own OnMouseDown. The coordinates
			// in e are relative to the group box, not to this control.
			base.OnMouseDown(e);
		}

		#endregion

		#region InitializeComponents

		// Summary:
		//	Free the components used by this UI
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
		/// This is generated by the .NET Form designer.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormulaGeneratorLimitsControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.m_txtMaxDBE = new System.Windows.Forms.TextBox();
            this.m_ComboMzErrUnits = new System.Windows.Forms.ComboBox();
            this.m_txtMaxHits = new System.Windows.Forms.TextBox();
            this.m_txtMinDBE = new System.Windows.Forms.TextBox();
            this.m_txtMaxMSMass = new System.Windows.Forms.TextBox();
            this.m_txtMinScore = new System.Windows.Forms.TextBox();
            this.m_chkScore = new System.Windows.Forms.CheckBox();
            this.m_chkMaxMSMass = new System.Windows.Forms.CheckBox();
            this.m_chkRequireDBE = new System.Windows.Forms.CheckBox();
            this.m_chkMaxHits = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_txtMaxNeutralMass = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.m_txtMaxDBE);
            this.groupBox1.Controls.Add(this.m_ComboMzErrUnits);
            this.groupBox1.Controls.Add(this.m_txtMaxHits);
            this.groupBox1.Controls.Add(this.m_txtMinDBE);
            this.groupBox1.Controls.Add(this.m_txtMaxMSMass);
            this.groupBox1.Controls.Add(this.m_txtMinScore);
            this.groupBox1.Controls.Add(this.m_chkScore);
            this.groupBox1.Controls.Add(this.m_chkMaxMSMass);
            this.groupBox1.Controls.Add(this.m_chkRequireDBE);
            this.groupBox1.Controls.Add(this.m_chkMaxHits);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // m_txtMaxDBE
            // 
            resources.ApplyResources(this.m_txtMaxDBE, "m_txtMaxDBE");
            this.m_txtMaxDBE.Name = "m_txtMaxDBE";
            // 
            // m_ComboMzErrUnits
            // 
            this.m_ComboMzErrUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboMzErrUnits.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboMzErrUnits, "m_ComboMzErrUnits");
            this.m_ComboMzErrUnits.Name = "m_ComboMzErrUnits";
            // 
            // m_txtMaxHits
            // 
            resources.ApplyResources(this.m_txtMaxHits, "m_txtMaxHits");
            this.m_txtMaxHits.Name = "m_txtMaxHits";
            // 
            // m_txtMinDBE
            // 
            resources.ApplyResources(this.m_txtMinDBE, "m_txtMinDBE");
            this.m_txtMinDBE.Name = "m_txtMinDBE";
            // 
            // m_txtMaxMSMass
            // 
            resources.ApplyResources(this.m_txtMaxMSMass, "m_txtMaxMSMass");
            this.m_txtMaxMSMass.Name = "m_txtMaxMSMass";
            // 
            // m_txtMinScore
            // 
            resources.ApplyResources(this.m_txtMinScore, "m_txtMinScore");
            this.m_txtMinScore.Name = "m_txtMinScore";
            // 
            // m_chkScore
            // 
            resources.ApplyResources(this.m_chkScore, "m_chkScore");
            this.m_chkScore.Name = "m_chkScore";
            this.m_chkScore.UseVisualStyleBackColor = true;
            // 
            // m_chkMaxMSMass
            // 
            resources.ApplyResources(this.m_chkMaxMSMass, "m_chkMaxMSMass");
            this.m_chkMaxMSMass.Name = "m_chkMaxMSMass";
            this.m_chkMaxMSMass.UseVisualStyleBackColor = true;
            // 
            // m_chkRequireDBE
            // 
            resources.ApplyResources(this.m_chkRequireDBE, "m_chkRequireDBE");
            this.m_chkRequireDBE.Name = "m_chkRequireDBE";
            this.m_chkRequireDBE.UseVisualStyleBackColor = true;
            // 
            // m_chkMaxHits
            // 
            resources.ApplyResources(this.m_chkMaxHits, "m_chkMaxHits");
            this.m_chkMaxHits.Name = "m_chkMaxHits";
            this.m_chkMaxHits.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_txtMaxNeutralMass);
            this.groupBox3.Controls.Add(this.label12);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // m_txtMaxNeutralMass
            // 
            resources.ApplyResources(this.m_txtMaxNeutralMass, "m_txtMaxNeutralMass");
            this.m_txtMaxNeutralMass.Name = "m_txtMaxNeutralMass";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // FormulaGeneratorLimitsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Name = "FormulaGeneratorLimitsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion InitializeComponents

		#region Public Members

        // Container component
        private System.ComponentModel.IContainer components;

        // Input Masses
        protected internal System.Windows.Forms.TextBox m_txtMaxHits;
        protected internal System.Windows.Forms.TextBox m_txtMinDBE;

        protected internal System.Windows.Forms.TextBox m_txtMaxMSMass;
        protected internal System.Windows.Forms.TextBox m_txtMinScore;

        protected internal System.Windows.Forms.CheckBox m_chkScore;
        protected internal System.Windows.Forms.CheckBox m_chkMaxMSMass;

        protected internal System.Windows.Forms.CheckBox m_chkRequireDBE;
        protected internal System.Windows.Forms.CheckBox m_chkMaxHits;

        protected internal System.Windows.Forms.Label label10;
        protected internal System.Windows.Forms.TextBox m_txtMaxDBE;
        protected internal System.Windows.Forms.ComboBox m_ComboMzErrUnits;

        protected internal System.Windows.Forms.TextBox m_txtMaxNeutralMass;
        protected internal System.Windows.Forms.Label label12;

        protected internal System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.GroupBox groupBox3;

		#endregion

	}
}
