using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	public partial class LibrarySearchLCAdvancedCriteriaUIControl : BaseUIParamControl, IParamControl
    {
        #region DataMember Declarations
        private PSetLibrarySearchLC m_OriginalPSetLibrarySearchLC;
        private PSetLibrarySearchLC m_CurrentPSetLibrarySearchLC;
        private static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("LibrarySearchAdvancedCriteria", "LibrarySearchAdvancedCriteria debugging");

        private bool m_ShowErrorProviderIcons = true;

        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        private bool m_EventRaised;
        #endregion // DataMember Declarations
        #region Construction

        public LibrarySearchLCAdvancedCriteriaUIControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
           
            AssociateControlsWithParameters();
            EnableEventHandlers();
            // Check box captions come from the enum display strings rather than from the designer
            // resources, so they always match the SearchCriteria names used elsewhere.
            m_chkBoxCollisonEnergy.Text = BaseUtilities.GetEnumString(SearchCriteria.ByCollisionEnergy, true);
            m_chkBoxIonisationMode.Text = BaseUtilities.GetEnumString(SearchCriteria.ByIonizationMode, true);
            m_chkBoxInstrumentType.Text = BaseUtilities.GetEnumString(SearchCriteria.ByInstrumentType, true);

            m_LabelOp.Text = Properties.Resource.PlusOrMinus;
            m_ceToleranceUnit.Text = Properties.Resource.Volt;
            // The array holds a single reference pair. ParameterSets writes into slot 0, but the
            // PSetReferences in that slot is not created here.
            m_PSets = new PSetReferences[1];
            // The timer tick is handled by the shared helper. Its Tick handler is not removed in
            // DisableEventHandlers.
            m_Timer.Tick += OnTimerTick;
        }
        #endregion


        #region IParamControl Members

        /// <summary>
        /// Not supporting this read/write property for a composite UI control.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // The composite control exposes its sets through ParameterSets instead, so any
                // caller using this interface member gets an exception.
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException(); // Not supporting this read/write property for a composite UI control
            }
        }

        /// <summary>
        /// Not supporting this read/write property for a composite UI control.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotImplementedException(); // Not supporting this read/write property for a composite UI control
            }
            set
            {
                throw new NotImplementedException(); // Not supporting this read/write property for a composite UI control
            }
        }

        /// <summary>
        /// This method is specific to parameter controls that must mark individual parameters as errors and 
        /// apply the configured icon patterns. This method does that. 
        /// It adds the error message (from the call to Validate()) 
        /// to the m_ErrorInfo field and populates the error provider with the icons of the configured appearance
        /// so that the user gets valuable feedback when the parameter doesn't validate.
        /// </summary>
		void IParamControl.ForceValidation()
		{
			DoForcedValidation();
		}


        /// <summary>
        /// Delegates to the code Validate the visibles parameters of every parameter set of the control.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Checks for changes.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

		public void Default()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			// Repopulating the UI happens only when the defaults were actually applied. The order
			// matters: populate, mark changes, clear old errors, then validate, so the fresh error
			// marks are not wiped out.
			if (SetParameterSetsToDefault())
			{
				PopulateUIControl(m_CurrentPSetLibrarySearchLC);
				CheckForChangesAndSetIcon();
				ResetErrorState();
                ValidateCurrentParameterSet();
			}
		}


        /// <summary>
        /// Fired when a partial information should be passed.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        #endregion // IParamControl Members

        #region IPSetControl Members

        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // This follows the same order as Default(). The error state is reset before validation
            // so that only the current problems stay marked.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetLibrarySearchLC);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                PSetReferences[] psetRefs = value;
                if (psetRefs != null)
                {
                    PSetLibrarySearchLC originalPSetLibrarySearchLC = null;
                    PSetLibrarySearchLC currentPSetLibrarySearchLC = null;

                    foreach (PSetReferences psRef in psetRefs)
                    {
                        originalPSetLibrarySearchLC = psRef.OriginalPSet as PSetLibrarySearchLC;
                        if (originalPSetLibrarySearchLC != null)
                        {
                            currentPSetLibrarySearchLC = psRef.CurrentPSet as PSetLibrarySearchLC;
                            if (currentPSetLibrarySearchLC != null)
                            {
                                m_OriginalPSetLibrarySearchLC = originalPSetLibrarySearchLC;
                                m_CurrentPSetLibrarySearchLC = currentPSetLibrarySearchLC;
                                // Only m_PSets[0] is written, so when several references hold a
                                // library search pair, the last matching one wins. The constructor
                                // allocates the array with one slot, so index 0 always exists.
                                m_PSets[0].OriginalPSet = m_OriginalPSetLibrarySearchLC;
                                m_PSets[0].CurrentPSet = m_CurrentPSetLibrarySearchLC;
                            }
                        }
                    }

                    DisplayLabels();

                    // PopulateUIControl and ValidateCurrentParameterSet use
                    // m_CurrentPSetLibrarySearchLC. If no reference held a matching original and
                    // current pair, that field keeps its earlier value, or stays null on first
                    // assignment.
                    PopulateUIControl(m_CurrentPSetLibrarySearchLC);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();

                    // Clearing this flag lets the next key press in the tolerance box raise
                    // PartialDataChangeEvent again for the newly loaded parameter set.
                    m_EventRaised = false;
                }
            }
        }

        #endregion // IPSetControl Members

        #region Public Properties

        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        #endregion // Public Properties

        #region Main Region
        /// <summary>
        /// This method Associates each Control to the parameter for error proveding
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // All three check boxes share the SearchCriteria key, so an error on that key is shown
            // against each of them.
            m_chkBoxCollisonEnergy.Tag = PSetLibrarySearchLC.KeySearchCriteria;
            m_chkBoxInstrumentType.Tag = PSetLibrarySearchLC.KeySearchCriteria;
            m_chkBoxIonisationMode.Tag = PSetLibrarySearchLC.KeySearchCriteria;
            m_ceTolerance.Tag = PSetLibrarySearchLC.KeyCeTolerance;

            // Keys and controls are kept in separate lists. The helper receives both, so each
            // control's Tag must name one of these keys for the validation marks to reach it.
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeySearchCriteria);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyCeTolerance);

            m_ListOfControls.Add(m_chkBoxCollisonEnergy);
            m_ListOfControls.Add(m_chkBoxIonisationMode);
            m_ListOfControls.Add(m_chkBoxInstrumentType);
            m_ListOfControls.Add(m_ceTolerance);

        }

        /// <summary>
        /// This method enables the Event Handler Subscription
        /// </summary>
        private void EnableEventHandlers()
        {
            m_grpBoxgroupbox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_chkBoxCollisonEnergy.Click += new EventHandler(m_checkBox_Click);
            m_chkBoxIonisationMode.Click += new EventHandler(m_checkBox_Click);
            m_chkBoxInstrumentType.Click += new EventHandler(m_checkBox_Click);
            m_ceTolerance.Validating += new System.ComponentModel.CancelEventHandler(m_ceTolerance_Validating);
            m_ceTolerance.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// This method disables the Event Handler Subscription
        /// </summary>
        private void DisableEventHandlers()
        {
            // Each "-=" creates a new delegate, but it still removes the matching handler, because
            // delegates are compared by target and method.
            m_grpBoxgroupbox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_chkBoxCollisonEnergy.Click -= new EventHandler(m_checkBox_Click);
            m_chkBoxIonisationMode.Click -= new EventHandler(m_checkBox_Click);
            m_chkBoxInstrumentType.Click -= new EventHandler(m_checkBox_Click);
            m_ceTolerance.Validating -= new System.ComponentModel.CancelEventHandler(m_ceTolerance_Validating);
            m_ceTolerance.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// This method Updates the Check Box checked Property.
        /// </summary>
        private void UpdateCheckBox(SearchCriteria valEnum, CheckBox chBox)
        {
            //Set the check box
            if ((m_CurrentPSetLibrarySearchLC.SearchCriteria & valEnum) == valEnum)
            {
                chBox.Checked = true;
            }
            else
            {
                chBox.Checked = false;
                // This clears every bit of valEnum from the current set. For a multi-bit flag that
                // was only partly set, the stored criteria change even though the user did
                // nothing, and the change icon then reflects that.
                m_CurrentPSetLibrarySearchLC.SearchCriteria = m_CurrentPSetLibrarySearchLC.SearchCriteria  & ~valEnum;
            }
            CheckForChangesAndSetIcon();
        }
        /// <summary>
        /// This method shows the parameter set in the controls; the event handlers are detached
        /// meanwhile so that showing the values writes nothing back.
        /// </summary>
        private void PopulateUIControl(PSetLibrarySearchLC paramSet)
        {
            DisableEventHandlers();
            if (paramSet != null)
            {
                UpdateCheckBox(SearchCriteria.ByCollisionEnergy, m_chkBoxCollisonEnergy);
                UpdateCheckBox(SearchCriteria.ByIonizationMode, m_chkBoxIonisationMode);
                UpdateCheckBox(SearchCriteria.ByInstrumentType, m_chkBoxInstrumentType);
                m_ceTolerance.Text = paramSet[PSetLibrarySearchLC.KeyCeTolerance].ValueString;
            }
            EnableEventHandlers();
        }

        /// <summary>
        /// This method marks each criterion and the tolerance that differ from the original set
        /// with the change icon.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            if (m_ShowErrorProviderIcons && m_OriginalPSetLibrarySearchLC != null)
            {
                CheckForChangesInEnum(SearchCriteria.ByCollisionEnergy, m_chkBoxCollisonEnergy);
                CheckForChangesInEnum(SearchCriteria.ByIonizationMode, m_chkBoxIonisationMode);
                CheckForChangesInEnum(SearchCriteria.ByInstrumentType, m_chkBoxInstrumentType);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetLibrarySearchLC, m_OriginalPSetLibrarySearchLC, m_ceTolerance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                    m_OriginalPSetLibrarySearchLC[PSetLibrarySearchLC.KeyCeTolerance].ValueString, m_ToolTip);
            }
        }

        /// <summary>
        /// This method assigns the collision energy tolerance typed and, when accepted, marks the
        /// change and validates.
        /// </summary>
        private void m_ceTolerance_Validating(object sender, CancelEventArgs e)
        {
            if (m_CurrentPSetLibrarySearchLC != null && UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetLibrarySearchLC, m_WarningProvider, m_Timer,
                m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This method displays all labels.
        /// </summary>
        private void DisplayLabels()
        {
            m_lblSearchCriteria.Text = Properties.Resource.RestrictComparision;
            m_grpBoxgroupbox1.Text = Properties.Resource.SearchFilter;
        }

        /// <summary>
        /// This method validates current parameter set
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentPSetLibrarySearchLC.Validate())
            {
                // When the set validates, the providers are refreshed from the key and control
                // lists. This clears marks left by an earlier failure.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else 
            {
                // Each control is processed on its own, and all of them share m_ErrorInfo by
                // reference. That field is what IParamControl.ErrorMessage returns afterwards.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_chkBoxCollisonEnergy, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_chkBoxIonisationMode, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_chkBoxInstrumentType, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_ceTolerance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            }
        }

         /// <summary>
        /// This method resetting the error state.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        /// <summary>
        /// This method is used for Checking for Value Changes.
        /// </summary>
        private void CheckForChangesInEnum(SearchCriteria val, CheckBox valControl)
        {
            string orginalValue = SetParameterStr(m_OriginalPSetLibrarySearchLC, val);
            string currentValue = SetParameterStr(m_CurrentPSetLibrarySearchLC, val);
            // Equality is checked on the displayed text ("Checked" or "Unchecked" resources), not
            // on the raw flags, so only this one criterion's state is compared.
            if (currentValue.Equals(orginalValue))
            {
                m_ChangeProvider.SetError(valControl, string.Empty);
                UIControlUtilities.SetToolTip(m_ToolTip, valControl, string.Empty);
            }
            else
            {
                // The change provider tooltip shows the original state, so the user can see what a
                // reset would bring back.
                m_ChangeProvider.SetError(valControl,
                                                    string.Format(CultureInfo.CurrentUICulture,
                                                                           Properties.Resource.ValueChangedOriginalValue_0,
                                                                           orginalValue));
                UIControlUtilities.SetToolTip(m_ToolTip, valControl,
                                              string.Format(CultureInfo.CurrentUICulture, Properties.Resource.ValueChangedOriginalValue_0, orginalValue));
            }
        }


        /// <summary>
        /// Code to Fire the custom partial data changed event
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;

            // If the box is showing an error or warning icon, typing clears the icon and raises
            // the event on every key press. Otherwise the event is raised only once until
            // m_EventRaised is cleared.
            if (m_ErrorProvider.GetError(control) != string.Empty || m_WarningProvider.GetError(control) != string.Empty)
            {
                ClearIcons(control);
                // The event is raised asynchronously, so listeners run after this key press
                // handler has returned.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent,
                                                    this,
                                                    EventArgs.Empty);
            }
            else
            {
                if (!m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent,
                                                        this,
                                                        EventArgs.Empty);
                    m_EventRaised = true;
                }
            }

        }
        /// <summary>
        /// This method sets the Original value as str.
        /// </summary>
        private string SetParameterStr(PSetLibrarySearchLC pSet, SearchCriteria val)
        {
            // This uses the same all-bits test as UpdateCheckBox, so the change text agrees with
            // what the check box shows.
            if ((pSet.SearchCriteria & val) == val)
            {
                return Properties.Resource.Checked;
            }
            else
            {
                return Properties.Resource.Unchecked;
            }
        }

        /// <summary>
        /// This method updates the UI control when Timer Event is called
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// This method clears up the error settings on the specific control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,m_ToolTip);
        }

        /// <summary>
        /// This method Handles the mouse down for Control
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // A mouse down on the group box is forwarded as this control's own MouseDown, so a
            // click on the panel's body reaches the control's MouseDown subscribers.
            OnMouseDown(e);
        }

        /// <summary>
        /// This method handles the check box checked events.
        /// </summary>
        private void m_checkBox_Click(object sender, EventArgs e)
        {
            CheckBox chbox = sender as CheckBox;
            // Dispatch uses the designer Name strings, so renaming a check box in the designer
            // without changing these cases makes a click throw ArgumentException.
            switch(chbox.Name)
            {
                case "m_chkBoxCollisonEnergy":
                   CheckBoxClick(m_chkBoxCollisonEnergy, SearchCriteria.ByCollisionEnergy);
                   break;

                case "m_chkBoxIonisationMode":
                    CheckBoxClick(m_chkBoxIonisationMode, SearchCriteria.ByIonizationMode);
                    break;

                case "m_chkBoxInstrumentType":
                    CheckBoxClick(m_chkBoxInstrumentType, SearchCriteria.ByInstrumentType);
                    break;

                default:
                    throw new ArgumentException("Not a valid Search criteria check box");
            }
        }

        /// <summary>
        /// This method handles CheckBoxClick which Update Current Parameter set based on check box check 
        /// and update Change provider Icon.
        /// </summary>
        private void CheckBoxClick(CheckBox chBox, SearchCriteria valEnum)
        {
            // A click can arrive before ParameterSets has been assigned. In that case the check
            // box changes but no parameter set is updated.
            if (m_CurrentPSetLibrarySearchLC != null)
            {
                if (chBox.Checked)
                {
                    // OR sets the criterion's bits and AND with the complement clears them. The
                    // other criteria bits are left untouched.
                    m_CurrentPSetLibrarySearchLC.SearchCriteria = m_CurrentPSetLibrarySearchLC.SearchCriteria | valEnum;
                }
                else
                {
                    m_CurrentPSetLibrarySearchLC.SearchCriteria = m_CurrentPSetLibrarySearchLC.SearchCriteria & ~valEnum;
                }
                CheckForChangesAndSetIcon();
            }
        }
        #endregion

    }


}
