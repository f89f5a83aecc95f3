using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Control class for the stored data parameter page.
    /// </summary>
    public partial class StoredDataControl : BaseUIParamControl, IParamControl
    {
        #region Constructor, fields, properties, methods and events

        /// <summary>
        /// StoredDataControl constructor.
        /// </summary>
        public StoredDataControl()
            : base()
        {
            // The designer must create the buttons and group boxes before the tags and handlers
            // that refer to them are attached.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();

            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // One slot, because this page keeps a single original/current pair.
            m_PSets = new PSetReferences[1];
        }

        #region IParamControl Implementation
        /// <summary>
        /// Forces a control to perform the validation routine on all its controls.
        /// Is called, for example, by the control OnActivated() procedure.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Checks to see if the control's original parameter set object matches its current parameter set object.
        /// Generally this method defers the work of checking the matching of the parameters in these parameter
        /// sets to the Parameter.ContentsAreEqual() method.
        /// </summary>
        /// <remarks>Is called by some code to check if a parameter control has changed anything</remarks>
        /// <returns>True if both parameter sets contain identical data, false otherwise.</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Causes the control to reset its controls back to their default values.
        /// Note that this just changes the various control input fields - it does
        /// not set the control's parameter property to the default values.  The user
        /// would need to edit a control field in order for the event handler to get
        /// triggered, in which case the default value would be stored in the parameter
        /// set.
        /// </summary>
        /// <remarks>Is called by some code (eg the administrator UI) to make a parameter control set
        /// its controls to their default values.</remarks>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Controls are refreshed only when the sets were actually changed to defaults.
            // Population comes before the icon check because the check reads the buttons' Checked
            // state.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                // Errors are cleared before validation, so only the current set's problems remain
                // flagged afterwards.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets the last error mesage.
        /// </summary>
        /// <remarks>Is called by some code after a call to ForceValidation() fails (causes the control to revert to its
        /// current version of the set) in order to retrieve the error message.</remarks>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Checks whether the current parameter sets are valid.
        /// </summary>
        /// <returns>True if it is valid, false otherwise.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Causes the control to reset its controls back to their pre-edit values.
        /// Note that this just changes the various control input fields - it does
        /// not set the control's parameter property to the previous values.  The user
        /// would need to edit a control field in order for the event handler to get
        /// triggered, in which case the stored value would be stored in the parameter
        /// set.
        /// </summary>
        /// <remarks>Is called by some code (eg the B.04 administrator UI) to make a parameter control set
        /// its controls to their original values.</remarks>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The same refresh sequence as Default, run only when ResetUIControl reports success.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets the current parameter set.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the original parameter set.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Sets the internal parameter sets ie the current and orginal sets.
        /// </summary>
        /// <remarks>
        /// Is called by some code to Initialize the paramter control with parameter sets
        /// </remarks>
        PSetReferences[] IParamControl.ParameterSets
        {
            get { return m_PSets; }
            // Takes the first entry whose original and current sets are both PSetStoredDataOptions
            // and ignores the rest. A null array, or one with no such entry, leaves the existing
            // sets and display unchanged.
            set
            {
                if (value != null)
                {
                    PSetStoredDataOptions origPSet = null;
                    PSetStoredDataOptions currPSet = null;

                    foreach (PSetReferences setRef in value)
                    {
                        origPSet = setRef.OriginalPSet as PSetStoredDataOptions;

                        if (origPSet != null)
                        {
                            currPSet = setRef.CurrentPSet as PSetStoredDataOptions;

                            if (currPSet != null)
                            {
                                // Both fields must be assigned before CheckForChangesAndSetIcon,
                                // which reads the original set, and before
                                // ValidateCurrentParameterSet, which reads the current one.
                                m_OriginalParamSet = origPSet;
                                m_CurrentParamSet = currPSet;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                                // Labels are set before the buttons are checked, so the text and
                                // the selection come from the same set.
                                DisplayLabels();
                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();

                                // Once we've sucessfully initialized set, return
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If set to true, icons are displayed when a UI control is edited by the user (ie hasn't been
        /// set to its original state.  For example, in B.04, the method editor UI (which is just an 
        /// enhanced version of the acquisition config UI), turns off the error provider icons in some
        /// cases (for example, when it sets the UI to default and doesn't want messy icons left from the
        /// previous state).
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        #endregion

        #region Private fields and methods

        private void AssociateControlsWithParameters()
        {
            // Associate controls with the keys that we'll use for validation or other parameter operations.
            m_RdPeakElseProfile.Tag = PSetStoredDataOptions.KeyExtractionMode;
            m_RdProfileElsePeak.Tag = PSetStoredDataOptions.KeyExtractionMode;
            m_RdPeak.Tag = PSetStoredDataOptions.KeyExtractionMode;
            m_RdProfile.Tag = PSetStoredDataOptions.KeyExtractionMode;
            m_RdChromPeakElseProfile.Tag = PSetStoredDataOptions.KeyChromExtractionMode;
            m_RdChromProfileElsePeak.Tag = PSetStoredDataOptions.KeyChromExtractionMode;
            m_RdChromPeak.Tag = PSetStoredDataOptions.KeyChromExtractionMode;
            m_RdChromProfile.Tag = PSetStoredDataOptions.KeyChromExtractionMode;

            // Create lists out of the keys and controls for validation
            m_ListOfKeys.Add(PSetStoredDataOptions.KeyExtractionMode);
            m_ListOfKeys.Add(PSetStoredDataOptions.KeyChromExtractionMode);

            // Create lists out of the controls and controls for validation
            m_ListOfControls.Add(m_RdPeakElseProfile);
            m_ListOfControls.Add(m_RdProfileElsePeak);
            m_ListOfControls.Add(m_RdPeak);
            m_ListOfControls.Add(m_RdProfile);
            m_ListOfControls.Add(m_RdChromPeakElseProfile);
            m_ListOfControls.Add(m_RdChromProfileElsePeak);
            m_ListOfControls.Add(m_RdChromPeak);
            m_ListOfControls.Add(m_RdChromProfile);
        }

        /// <summary>
        /// Each handler is added with a new delegate. Removal in DisableEventHandlers still
        /// matches, because delegates with the same target and method compare equal.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_RdPeakElseProfile.Click += new EventHandler(OnRadioButtonClick);
            m_RdProfileElsePeak.Click += new EventHandler(OnRadioButtonClick);
            m_RdPeak.Click += new EventHandler(OnRadioButtonClick);
            m_RdProfile.Click += new EventHandler(OnRadioButtonClick);

            m_RdChromPeakElseProfile.Click += new EventHandler(OnRadioButtonClick);
            m_RdChromProfileElsePeak.Click += new EventHandler(OnRadioButtonClick);
            m_RdChromPeak.Click += new EventHandler(OnRadioButtonClick);
            m_RdChromProfile.Click += new EventHandler(OnRadioButtonClick);

            groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            groupBox2.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        private void DisableEventHandlers()
        {
            m_RdPeakElseProfile.Click -= new EventHandler(OnRadioButtonClick);
            m_RdProfileElsePeak.Click -= new EventHandler(OnRadioButtonClick);
            m_RdPeak.Click -= new EventHandler(OnRadioButtonClick);
            m_RdProfile.Click -= new EventHandler(OnRadioButtonClick);

            m_RdChromPeakElseProfile.Click -= new EventHandler(OnRadioButtonClick);
            m_RdChromProfileElsePeak.Click -= new EventHandler(OnRadioButtonClick);
            m_RdChromPeak.Click -= new EventHandler(OnRadioButtonClick);
            m_RdChromProfile.Click -= new EventHandler(OnRadioButtonClick);

            groupBox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            groupBox2.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        private void DisplayLabels()
        {
            // Both groups show the same four labels, taken from the enum's display strings.
            m_RdPeakElseProfile.Text = BaseUtilities.GetEnumString(DesiredMSStorageType.PreferPeakFormatThenProfileFormat, true);
            m_RdProfileElsePeak.Text = BaseUtilities.GetEnumString(DesiredMSStorageType.PreferProfileFormatThenPeakFormat, true);
            m_RdPeak.Text = BaseUtilities.GetEnumString(DesiredMSStorageType.PreferPeakFormatOrNoMassSpec, true);
            m_RdProfile.Text = BaseUtilities.GetEnumString(DesiredMSStorageType.PreferProfileFormatOrNoMassSpec, true);

            m_RdChromPeakElseProfile.Text = BaseUtilities.GetEnumString(DesiredMSStorageType.PreferPeakFormatThenProfileFormat, true);
            m_RdChromProfileElsePeak.Text = BaseUtilities.GetEnumString(DesiredMSStorageType.PreferProfileFormatThenPeakFormat, true);
            m_RdChromPeak.Text = BaseUtilities.GetEnumString(DesiredMSStorageType.PreferPeakFormatOrNoMassSpec, true);
            m_RdChromProfile.Text = BaseUtilities.GetEnumString(DesiredMSStorageType.PreferProfileFormatOrNoMassSpec, true);

            // groupBox2 holds the chromatogram format and groupBox1 the mass spectrum format.
            groupBox2.Text = Properties.Resources.StoredDataControl_ChromDataFormat;
            groupBox1.Text = Properties.Resources.StoredDataControl_MassSpecDataFormat;
        }

        /// <summary>
        /// Setting Checked from here must not feed back into the current set, so the click handlers
        /// are detached first and reattached at the end. Disable and Enable must stay paired: the
        /// constructor has already subscribed once, and an extra Enable would subscribe each
        /// handler twice.
        /// </summary>
        private void PopulateUIControl(PSetStoredDataOptions paramSet)
        {
            DisableEventHandlers();

            if (paramSet != null)
            {
                DesiredMSStorageType extractionMode = paramSet.ExtractionMode;

                // A mode that matches no case leaves the buttons of this group as they were, so
                // the display can go on showing an earlier set's choice.
                switch (extractionMode)
                {
                    case DesiredMSStorageType.PreferPeakFormatThenProfileFormat: m_RdPeakElseProfile.Checked = true; break;
                    case DesiredMSStorageType.PreferProfileFormatThenPeakFormat: m_RdProfileElsePeak.Checked = true; break;
                    case DesiredMSStorageType.PreferPeakFormatOrNoMassSpec: m_RdPeak.Checked = true; break;
                    case DesiredMSStorageType.PreferProfileFormatOrNoMassSpec: m_RdProfile.Checked = true; break;
                }

                // Both groups use the same DesiredMSStorageType values. The two group boxes exist
                // because radio buttons in one container are mutually exclusive, and the spectrum
                // and chromatogram choices must be independent.
                switch (paramSet.ChromExtractionMode)
                {
                    case DesiredMSStorageType.PreferPeakFormatThenProfileFormat: m_RdChromPeakElseProfile.Checked = true; break;
                    case DesiredMSStorageType.PreferProfileFormatThenPeakFormat: m_RdChromProfileElsePeak.Checked = true; break;
                    case DesiredMSStorageType.PreferPeakFormatOrNoMassSpec: m_RdChromPeak.Checked = true; break;
                    case DesiredMSStorageType.PreferProfileFormatOrNoMassSpec: m_RdChromProfile.Checked = true; break;
                }
            }

            EnableEventHandlers();
        }

        /// <summary>
        /// Performs validation of the current parameter set, and if it fails, outputs an error message
        /// via the control labels and an error provider icon.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RdPeakElseProfile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RdProfileElsePeak, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RdPeak, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RdProfile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RdChromPeakElseProfile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RdChromProfileElsePeak, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RdChromPeak, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RdChromProfile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        private void ResetErrorState()
        {
            // Only m_ErrorProvider is passed here. Change and warning icons are handled by
            // ClearIcons.
            UIControlUtilities.ResetErrorState(new Control[] { m_RdPeakElseProfile, m_RdProfileElsePeak, m_RdPeak, m_RdProfile,
                m_RdChromPeakElseProfile, m_RdChromProfileElsePeak, m_RdChromPeak, m_RdChromProfile }, m_ErrorProvider);
        }

        /// <summary>
        /// Needs both m_OriginalParamSet and m_CurrentParamSet to be assigned. It reads the
        /// buttons' Checked state, so it must run after PopulateUIControl has set them.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Clearing all eight first leaves a change icon only on the checked button of each
            // group, never on a button that was checked earlier.
            ClearIcons(m_RdPeakElseProfile);
            ClearIcons(m_RdProfileElsePeak);
            ClearIcons(m_RdPeak);
            ClearIcons(m_RdProfile);

            ClearIcons(m_RdChromPeakElseProfile);
            ClearIcons(m_RdChromProfileElsePeak);
            ClearIcons(m_RdChromPeak);
            ClearIcons(m_RdChromProfile);

            string origVal = "";

            // The original mode's display string is passed with the change check. If no button in
            // a group is checked, that group gets no icon.
            origVal = BaseUtilities.GetEnumString(m_OriginalParamSet.ExtractionMode, true);

            if (m_RdPeakElseProfile.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RdPeakElseProfile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origVal, m_ToolTip);
            }
            else if (m_RdProfileElsePeak.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RdProfileElsePeak, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origVal, m_ToolTip);
            }
            else if (m_RdPeak.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RdPeak, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origVal, m_ToolTip);
            }
            else if (m_RdProfile.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RdProfile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origVal, m_ToolTip);
            }

            origVal = BaseUtilities.GetEnumString(m_OriginalParamSet.ChromExtractionMode, true);

            if (m_RdChromPeakElseProfile.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RdChromPeakElseProfile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origVal, m_ToolTip);

            }
            else if (m_RdChromProfileElsePeak.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RdChromProfileElsePeak, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origVal, m_ToolTip);
            }
            else if (m_RdChromPeak.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RdChromPeak, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origVal, m_ToolTip);
            }
            else if (m_RdChromProfile.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RdChromProfile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origVal, m_ToolTip);
            }
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// A null current set means no sets have been assigned yet, so a click changes nothing and
        /// leaves the icons alone.
        /// </summary>
        private void OnRadioButtonClick(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                RadioButton rb = sender as RadioButton;

                // Each button belongs to one group only, so at most one branch across the two
                // chains matches, and a click never alters the other group's mode.
                if (rb == m_RdPeakElseProfile)
                {
                    m_CurrentParamSet.ExtractionMode = DesiredMSStorageType.PreferPeakFormatThenProfileFormat;
                }
                else if (rb == m_RdProfileElsePeak)
                {
                    m_CurrentParamSet.ExtractionMode = DesiredMSStorageType.PreferProfileFormatThenPeakFormat;
                }
                else if (rb == m_RdPeak)
                {
                    m_CurrentParamSet.ExtractionMode = DesiredMSStorageType.PreferPeakFormatOrNoMassSpec;
                }
                else if (rb == m_RdProfile)
                {
                    m_CurrentParamSet.ExtractionMode = DesiredMSStorageType.PreferProfileFormatOrNoMassSpec;
                }

                if (rb == m_RdChromPeakElseProfile)
                {
                    m_CurrentParamSet.ChromExtractionMode = DesiredMSStorageType.PreferPeakFormatThenProfileFormat;
                }
                else if (rb == m_RdChromProfileElsePeak)
                {
                    m_CurrentParamSet.ChromExtractionMode = DesiredMSStorageType.PreferProfileFormatThenPeakFormat;
                }
                else if (rb == m_RdChromPeak)
                {
                    m_CurrentParamSet.ChromExtractionMode = DesiredMSStorageType.PreferPeakFormatOrNoMassSpec;
                }
                else if (rb == m_RdChromProfile)
                {
                    m_CurrentParamSet.ChromExtractionMode = DesiredMSStorageType.PreferProfileFormatOrNoMassSpec;
                }

                // Icons are refreshed before validation, the same order used by Default, Reset and
                // the ParameterSets setter.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        // Passes mouse-down on a group box on to this control - needed if it's a container type control
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Call the base class
            base.OnMouseDown(e);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StoredDataControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_RdProfile = new System.Windows.Forms.RadioButton();
            this.m_RdPeak = new System.Windows.Forms.RadioButton();
            this.m_RdProfileElsePeak = new System.Windows.Forms.RadioButton();
            this.m_RdPeakElseProfile = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_RdChromProfile = new System.Windows.Forms.RadioButton();
            this.m_RdChromPeak = new System.Windows.Forms.RadioButton();
            this.m_RdChromProfileElsePeak = new System.Windows.Forms.RadioButton();
            this.m_RdChromPeakElseProfile = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_RdProfile);
            this.groupBox1.Controls.Add(this.m_RdPeak);
            this.groupBox1.Controls.Add(this.m_RdProfileElsePeak);
            this.groupBox1.Controls.Add(this.m_RdPeakElseProfile);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_RdProfile
            // 
            resources.ApplyResources(this.m_RdProfile, "m_RdProfile");
            this.m_RdProfile.Name = "m_RdProfile";
            this.m_RdProfile.TabStop = true;
            this.m_RdProfile.UseVisualStyleBackColor = true;
            // 
            // m_RdPeak
            // 
            resources.ApplyResources(this.m_RdPeak, "m_RdPeak");
            this.m_RdPeak.Name = "m_RdPeak";
            this.m_RdPeak.TabStop = true;
            this.m_RdPeak.UseVisualStyleBackColor = true;
            // 
            // m_RdProfileElsePeak
            // 
            resources.ApplyResources(this.m_RdProfileElsePeak, "m_RdProfileElsePeak");
            this.m_RdProfileElsePeak.Name = "m_RdProfileElsePeak";
            this.m_RdProfileElsePeak.TabStop = true;
            this.m_RdProfileElsePeak.UseVisualStyleBackColor = true;
            // 
            // m_RdPeakElseProfile
            // 
            resources.ApplyResources(this.m_RdPeakElseProfile, "m_RdPeakElseProfile");
            this.m_RdPeakElseProfile.Name = "m_RdPeakElseProfile";
            this.m_RdPeakElseProfile.TabStop = true;
            this.m_RdPeakElseProfile.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_RdChromProfile);
            this.groupBox2.Controls.Add(this.m_RdChromPeak);
            this.groupBox2.Controls.Add(this.m_RdChromProfileElsePeak);
            this.groupBox2.Controls.Add(this.m_RdChromPeakElseProfile);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_RdChromProfile
            // 
            resources.ApplyResources(this.m_RdChromProfile, "m_RdChromProfile");
            this.m_RdChromProfile.Name = "m_RdChromProfile";
            this.m_RdChromProfile.TabStop = true;
            this.m_RdChromProfile.UseVisualStyleBackColor = true;
            // 
            // m_RdChromPeak
            // 
            resources.ApplyResources(this.m_RdChromPeak, "m_RdChromPeak");
            this.m_RdChromPeak.Name = "m_RdChromPeak";
            this.m_RdChromPeak.TabStop = true;
            this.m_RdChromPeak.UseVisualStyleBackColor = true;
            // 
            // m_RdChromProfileElsePeak
            // 
            resources.ApplyResources(this.m_RdChromProfileElsePeak, "m_RdChromProfileElsePeak");
            this.m_RdChromProfileElsePeak.Name = "m_RdChromProfileElsePeak";
            this.m_RdChromProfileElsePeak.TabStop = true;
            this.m_RdChromProfileElsePeak.UseVisualStyleBackColor = true;
            // 
            // m_RdChromPeakElseProfile
            // 
            resources.ApplyResources(this.m_RdChromPeakElseProfile, "m_RdChromPeakElseProfile");
            this.m_RdChromPeakElseProfile.Name = "m_RdChromPeakElseProfile";
            this.m_RdChromPeakElseProfile.TabStop = true;
            this.m_RdChromPeakElseProfile.UseVisualStyleBackColor = true;
            // 
            // StoredDataControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "StoredDataControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region Private data

        private PSetStoredDataOptions m_OriginalParamSet;
        private PSetStoredDataOptions m_CurrentParamSet;
        /// <summary>
        /// Defaults to true, so icons show until a caller turns them off through
        /// ShowErrorProviderIcons.
        /// </summary>
        private Boolean m_ShowErrorProviderIcons = true;
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        #endregion

        /// <summary>
        /// Controls the entry traces written by the interface methods.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("StoredDataControl", "StoredDataControl debugging");

    }
}
