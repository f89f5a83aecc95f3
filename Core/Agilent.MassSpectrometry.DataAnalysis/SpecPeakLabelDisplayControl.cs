/*
 * Provides a Windows Forms panel that edits two label parameter sets at once: MS peak labels and
 * MS/MS product-ion labels. Each has a primary and a secondary combo box and a few checkboxes. A
 * caller assigns ParameterSets with original/current pairs. The setter sorts the pairs by type,
 * then captions, fills and selects the widgets from the current sets, marks differences from the
 * originals with change icons, and validates. Each widget handler writes its new value straight
 * into the current set and repeats the change check and validation, so the originals stay the
 * untouched baseline. The product-ion checkboxes are enabled or disabled whenever an MS/MS label
 * choice changes, depending on whether either label is ProductIon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// UI for peak label selection.
    /// It contains four combo boxes (primary and secondary peak labels for
    /// MS peaks and for MS/MS peaks) and several checkboxes.
    /// In this control for Spectrum display, two kinds of parameter 
    /// sets are bound. Each control is bound to one of them.
    /// </summary>
    [CLSCompliant(false)]
    public class SpecPeakLabelDisplayControl : BaseUIParamControl, IParamControl
    {

        #region Fields
        /// <summary>
        /// TraceSwitch for debugging MSMS peak label check box.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("MSMSPeakLabel",
            "MSMSPeakLabel debugging");

        #endregion

        #region Private Data Members

        /// <summary>
        /// The original sets are only read here, as the baseline for change icons; the current sets
        /// receive every edit from the widgets. All four are assigned only through ParameterSets.
        /// Most methods below dereference them without null checks, so they must be set before any
        /// refresh or user edit.
        /// </summary>
        private PSetMSMSPeakLabel m_OriginalPSetMSMSPeakLabel;
        private PSetMSMSPeakLabel m_CurrentPSetMSMSPeakLabel;
        private PSetMsPeakLabel m_OriginalPSetMsPeakLabel;
        private PSetMsPeakLabel m_CurrentPSetMsPeakLabel;
        private bool m_ShowErrorProviderIcons = true; // By default, showing error provider icons.
        /// <summary>
        /// This flag is cleared at the end of each accepted ParameterSets assignment.
        /// </summary>
        private bool m_EventRaised = false;

        /// <summary>
        /// Holds keys for all 21 parameters across both sets, including the thirteen that have no
        /// widget on this panel. The list is passed to SetErrorAndWarningProviderForControls when
        /// both sets validate.
        /// </summary>
        private List<String> m_ListOfKeys = new List<String>();

        /// <summary>
        /// Holds the ten bound widgets: four combo boxes and six checkboxes. ResetErrorState passes
        /// them as an array, and the validation path passes the list as is.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        #endregion

        #region Event Handlers

        /// <summary>
        /// Part of IParamControl interface.
        /// Specifies an event triggered when the user makes changes.
        /// </summary>
        private ParamControlPartialDataEventHandler paramControlPartialDataChangeEventHandler;

        /// <summary>
        /// Part of IParamControl interface.
        /// Specifies an event triggered when the user makes changes.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            // Subscribes without locking. The loop reads the current delegate, builds a new
            // combined one, and publishes it with CompareExchange only if the field still holds
            // what was read. If another thread changed the field in the meantime, the loop retries
            // with the fresh value, so no concurrent subscription is lost.
            add
            {
                ParamControlPartialDataEventHandler partialDataChangeEventHandler;
                ParamControlPartialDataEventHandler combinedEventHandler;

                do
                {
                    partialDataChangeEventHandler = this.paramControlPartialDataChangeEventHandler;
                    combinedEventHandler = (ParamControlPartialDataEventHandler)Delegate.Combine(
                        partialDataChangeEventHandler, value);
                } while (Interlocked.CompareExchange(
                    ref this.paramControlPartialDataChangeEventHandler,
                    combinedEventHandler, partialDataChangeEventHandler)
                    != partialDataChangeEventHandler);
            }
            // Uses the same retry loop with Delegate.Remove. Removing a handler that is not
            // subscribed returns the unchanged delegate, so the exchange succeeds on the first
            // pass and nothing changes.
            remove
            {
                ParamControlPartialDataEventHandler partialDataChangeEventHandler;
                ParamControlPartialDataEventHandler combinedEventHandler;

                do
                {
                    partialDataChangeEventHandler = this.paramControlPartialDataChangeEventHandler;
                    combinedEventHandler = (ParamControlPartialDataEventHandler)Delegate.Remove(
                        partialDataChangeEventHandler, value);
                } while (Interlocked.CompareExchange(
                    ref this.paramControlPartialDataChangeEventHandler,
                    combinedEventHandler, partialDataChangeEventHandler)
                    != partialDataChangeEventHandler);
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// The order matters: InitializeComponent creates the widgets that
        /// AssociateControlsWithParameters tags and that EnableEventHandlers subscribes to. m_PSets
        /// gets two slots: the ParameterSets setter puts the MS/MS pair in slot 0 and the MS pair
        /// in slot 1.
        /// </summary>
        public SpecPeakLabelDisplayControl()
        {
            // This call is required by the Designer.
            InitializeComponent();

            // Associate controlas with parameters.
            AssociateControlsWithParameters();

            // Enable event handlers.
            EnableEventHandlers();

            // Instantiate array of parameter sets
            m_PSets = new PSetReferences[2];
        }
        #endregion

        #region Overridden Methods & Properties

        /// <summary>
        /// Implement the abstract method. It is to see if the current PSet is
        /// equal to the original PSet.
        /// </summary>
        /// <returns></returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// This control edits two sets at once, so both single-set accessors throw
        /// NotSupportedException on get and set. Callers must use ParameterSets instead.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// Runs the same steps as the public Default below, but the finally block ensures the
        /// finish trace is written even if one of the steps throws.
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The refresh runs only when the inherited SetParameterSetsToDefault returns true.
                // Error state is reset before validation, so old error icons are cleared before
                // validation marks any problem in the defaulted values.
                if (SetParameterSetsToDefault() == true)
                {
                    PopulateUIControl(m_CurrentPSetMSMSPeakLabel, m_CurrentPSetMsPeakLabel);
                    CheckForChangesAndSetIcon();
                    ResetErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Restores all parameters to the defaults and refreshes the controls.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Unlike the interface version above, this has no try/finally and traces only the
            // start. The refresh order is the same: populate, change icons, reset errors,
            // validate.
            if (SetParameterSetsToDefault() == true)
            {
                PopulateUIControl(m_CurrentPSetMSMSPeakLabel, m_CurrentPSetMsPeakLabel);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Implement the abstract property. It is to carry error information
        /// if any.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // ValidateCurrentParameterSet fills m_ErrorInfo by passing it by ref to
                // ProcessInvalidParameter whenever either set fails validation.
                return m_ErrorInfo;
            }
        }

        // Carrys out validation for every parameter in the set.
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Implement the method. It is to see if the current PSet are
        /// all valid.
        /// </summary>
        /// <returns></returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }

        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// Assign PSets to user control.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            // Returns the two-slot array created in the constructor, holding the pairs accepted so
            // far.
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored; the sets and the widgets stay as they were.
                if ( value != null)
                {
                    PSetMSMSPeakLabel origPSetMSMSPeakLabel = null;
                    PSetMSMSPeakLabel curPSetMSMSPeakLabel = null;
                    PSetMsPeakLabel origPSetMsPeakLabel = null;
                    PSetMsPeakLabel curPSetMsPeakLabel = null;

                    // Each reference is classified by the type of its original set, and its
                    // current set must be the same type or the pair is skipped. A reference whose
                    // original is neither type is ignored, and if two references carry the same
                    // type, the later one wins. For example, passing only an MS pair leaves the
                    // MS/MS fields and slot 0 holding whatever an earlier assignment put there.
                    foreach (PSetReferences psetReference in value)
                    {
                        origPSetMSMSPeakLabel = psetReference.OriginalPSet as PSetMSMSPeakLabel;
                        origPSetMsPeakLabel = psetReference.OriginalPSet as PSetMsPeakLabel;

                        if (origPSetMSMSPeakLabel != null)
                        {
                            curPSetMSMSPeakLabel = psetReference.CurrentPSet as PSetMSMSPeakLabel;

                            if (curPSetMSMSPeakLabel != null)
                            {
                                m_OriginalPSetMSMSPeakLabel = origPSetMSMSPeakLabel;
                                m_CurrentPSetMSMSPeakLabel = curPSetMSMSPeakLabel;

                                // Slot 0 receives the MS/MS pair, the same objects just stored in
                                // the two MS/MS fields.
                                m_PSets[0].OriginalPSet = m_OriginalPSetMSMSPeakLabel;
                                m_PSets[0].CurrentPSet = m_CurrentPSetMSMSPeakLabel;
                            }
                        }
                        else if (origPSetMsPeakLabel != null)
                        {
                            curPSetMsPeakLabel = psetReference.CurrentPSet as PSetMsPeakLabel;

                            if (curPSetMsPeakLabel != null)
                            {
                                m_OriginalPSetMsPeakLabel = origPSetMsPeakLabel;
                                m_CurrentPSetMsPeakLabel = curPSetMsPeakLabel;

                                // Slot 1 receives the MS pair.
                                m_PSets[1].OriginalPSet = m_OriginalPSetMsPeakLabel;
                                m_PSets[1].CurrentPSet = m_CurrentPSetMsPeakLabel;
                            }
                        }
                    }

                    // Display labels and current values.
                    DisplayLabels();
                    // DisplayLabels, called just above, reads both current sets without a null
                    // check, so both types must have been supplied in this assignment or an
                    // earlier one. PopulateUIControl then fills and selects the widgets. The
                    // change check runs next so icons compare against the newly assigned
                    // originals, and validation runs last.
                    PopulateUIControl(m_CurrentPSetMSMSPeakLabel, m_CurrentPSetMsPeakLabel);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();

                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Reset the control.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // ResetUIControl is inherited. The panel is refreshed only when it returns true, in
            // the same order Default uses.
            if (this.ResetUIControl() == true)
            {
                PopulateUIControl(m_CurrentPSetMSMSPeakLabel, m_CurrentPSetMsPeakLabel);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This property controls whether to show error provider icons.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Associate each control's Tag property with the corresponding parameter
        /// key (e.g. m_cmbBoxPrimaryPeakLabel.Tag = PSetMsPeakLabel.KeyPrimaryPeakLabel)
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Peak Label Controls
            m_cmbBoxPrimaryPeakLabel2.Tag = PSetMSMSPeakLabel.KeyMSMSPrimaryPeakLabel;
            m_cmbBoxSecondaryPeakLabel2.Tag = PSetMSMSPeakLabel.KeyMSMSSecondaryPeakLabel;

            // Only the b, y and immonium switches of the MS/MS set get checkboxes. The other ten
            // switches stay in the set and in m_ListOfKeys but cannot be edited here.
            m_chkBoxbyionB.Tag = PSetMSMSPeakLabel.KeybyionB;
            m_chkBoxbyionY.Tag = PSetMSMSPeakLabel.KeybyionY;
            m_chkBoxbyionImmoniumIon.Tag = PSetMSMSPeakLabel.KeybyionImmoniumIon;
            
            // MsPeakLabel Controls
            m_cmbBoxPrimaryPeakLabel.Tag = PSetMsPeakLabel.KeyPrimaryPeakLabel;
            m_cmbBoxSecondaryPeakLabel.Tag = PSetMsPeakLabel.KeySecondaryPeakLabel;

            // The MS set's AllowLabelOverlapWithPeak switch likewise has no checkbox and no Tag on
            // this panel.
            m_chkBoxLabelTopPlotOnly.Tag = PSetMsPeakLabel.KeyLabelTopPlotOnly;
            m_chkBoxAllowLabelCollisions.Tag = PSetMsPeakLabel.KeyAllowLabelCollisions;
            m_chkBoxVerticalLabels.Tag = PSetMsPeakLabel.KeyVerticalLabels;


            // Fill list of keys.
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeyMSMSPrimaryPeakLabel);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeyMSMSSecondaryPeakLabel);

            // The keys cover every parameter of both sets, not just the ones that have widgets, so
            // this list is longer than m_ListOfControls.
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionB);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionY);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionBH2O);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionYH2O);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionBNH3);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionYNH3);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionB2);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionB3);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionY2);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionY3);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionImmoniumIon);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionShowNTermLadder);
            m_ListOfKeys.Add(PSetMSMSPeakLabel.KeybyionShowCTermLadder);

            m_ListOfKeys.Add(PSetMsPeakLabel.KeyPrimaryPeakLabel);
            m_ListOfKeys.Add(PSetMsPeakLabel.KeySecondaryPeakLabel);
            m_ListOfKeys.Add(PSetMsPeakLabel.KeyLabelTopPlotOnly);
            m_ListOfKeys.Add(PSetMsPeakLabel.KeyAllowOverlapWithPeak);
            m_ListOfKeys.Add(PSetMsPeakLabel.KeyAllowLabelCollisions);
            m_ListOfKeys.Add(PSetMsPeakLabel.KeyVerticalLabels);

            // Fill list of controls.

            m_ListOfControls.Add(m_cmbBoxPrimaryPeakLabel2);
            m_ListOfControls.Add(m_cmbBoxSecondaryPeakLabel2);

            // The controls are listed in the same grouping as their Tags above: MS/MS combos,
            // MS/MS checkboxes, MS combos, MS checkboxes.
            m_ListOfControls.Add(m_chkBoxbyionB);
            m_ListOfControls.Add(m_chkBoxbyionY);
            m_ListOfControls.Add(m_chkBoxbyionImmoniumIon);

            m_ListOfControls.Add(m_cmbBoxPrimaryPeakLabel);
            m_ListOfControls.Add(m_cmbBoxSecondaryPeakLabel);

            m_ListOfControls.Add(m_chkBoxLabelTopPlotOnly);
            m_ListOfControls.Add(m_chkBoxAllowLabelCollisions);
            m_ListOfControls.Add(m_chkBoxVerticalLabels);
        }

        /// <summary>
        /// Enable Event Handlers that are required for this user control.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Hook up event handlers.
            this.m_cmbBoxPrimaryPeakLabel2.SelectedIndexChanged +=
                new EventHandler(this.m_cmbBoxPrimaryPeakLabel2_SelectedIndexChanged);
            this.m_cmbBoxSecondaryPeakLabel2.SelectedIndexChanged +=
                new EventHandler(this.m_cmbBoxSecondaryPeakLabel2_SelectedIndexChanged);

            // Checkboxes are hooked on Click, not CheckedChanged, so setting Checked from code in
            // PopulateUIControl writes nothing back to the sets. Combo boxes use
            // SelectedIndexChanged, which does fire when code changes the selection.
            this.m_chkBoxbyionB.Click +=
                new EventHandler(this.m_chkBoxbyionB_Click);
            this.m_chkBoxbyionY.Click +=
                new EventHandler(this.m_chkBoxbyionY_Click);
            this.m_chkBoxbyionImmoniumIon.Click +=
                new EventHandler(this.m_chkBoxbyionImmoniumIon_Click);

            this.m_cmbBoxPrimaryPeakLabel.SelectedIndexChanged +=
                new EventHandler(this.m_cmbBoxPrimaryPeakLabel_SelectedIndexChanged);
            this.m_cmbBoxSecondaryPeakLabel.SelectedIndexChanged +=
                new EventHandler(this.m_cmbBoxSecondaryPeakLabel_SelectedIndexChanged);

            this.m_chkBoxLabelTopPlotOnly.Click +=
                new EventHandler(this.m_chkBoxLabelTopPlotOnly_Click);
            this.m_chkBoxAllowLabelCollisions.Click +=
                new EventHandler(this.m_chkBoxAllowLabelCollisions_Click);
            this.m_chkBoxVerticalLabels.Click +=
                new EventHandler(this.m_chkBoxVerticalLabels_Click);

            // For entire control:
            this.m_grpBoxGrpPeakLabel.MouseDown +=
                new MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.m_grpBoxGrpProductIon.MouseDown +=
                new MouseEventHandler(this.OnMouseDownOnGroupBox);

            // For icons.
            this.m_Timer.Tick +=
                new EventHandler(this.OnTimerTick);
        }

        /// <summary>
        /// Disable Event Handlers that are required for this user control.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Unhook event handlers.
            this.m_cmbBoxPrimaryPeakLabel2.SelectedIndexChanged -=
                new EventHandler(this.m_cmbBoxPrimaryPeakLabel2_SelectedIndexChanged);
            // Each removal builds a new delegate, yet it still detaches the earlier subscription,
            // because delegates compare equal when they point to the same method on the same
            // instance. This list must mirror EnableEventHandlers exactly, or a handler stays
            // attached.
            this.m_cmbBoxSecondaryPeakLabel2.SelectedIndexChanged -=
                new EventHandler(this.m_cmbBoxSecondaryPeakLabel2_SelectedIndexChanged);

            this.m_chkBoxbyionB.Click -=
                new EventHandler(this.m_chkBoxbyionB_Click);
            this.m_chkBoxbyionY.Click -=
                new EventHandler(this.m_chkBoxbyionY_Click);
            this.m_chkBoxbyionImmoniumIon.Click -=
                new EventHandler(this.m_chkBoxbyionImmoniumIon_Click);
            
            this.m_cmbBoxPrimaryPeakLabel.SelectedIndexChanged -=
               new EventHandler(this.m_cmbBoxPrimaryPeakLabel_SelectedIndexChanged);
            this.m_cmbBoxSecondaryPeakLabel.SelectedIndexChanged -=
                new EventHandler(this.m_cmbBoxSecondaryPeakLabel_SelectedIndexChanged);

            this.m_chkBoxLabelTopPlotOnly.Click -=
                new EventHandler(this.m_chkBoxLabelTopPlotOnly_Click);
            this.m_chkBoxAllowLabelCollisions.Click -=
                new EventHandler(this.m_chkBoxAllowLabelCollisions_Click);
            this.m_chkBoxVerticalLabels.Click -=
                new EventHandler(this.m_chkBoxVerticalLabels_Click);

            // For entire control:
            this.m_grpBoxGrpPeakLabel.MouseDown -=
                new MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.m_grpBoxGrpProductIon.MouseDown -=
                new MouseEventHandler(this.OnMouseDownOnGroupBox);

            // For icons.
            this.m_Timer.Tick -=
                new EventHandler(this.OnTimerTick);
        }

        /// <summary>
        /// Enable MS/MS peak label settings when either primary or secondary product
        /// ion label is set to ProductIon control.
        /// </summary>
        private void EnableProductIonLabelSettings()
        {
            // For example, a primary of ProductIon and a secondary of Empty gives true: the
            // product-ion group is enabled and the hint label is hidden. With neither set to
            // ProductIon, the group is disabled and the hint is shown. Only the two MS/MS combo
            // handlers call this method; the ParameterSets setter, Default and Reset do not.
            bool isEnabled = ( (m_CurrentPSetMSMSPeakLabel.MSMSPrimaryPeakLabel == ResultAttribute.ProductIon) ||
                (m_CurrentPSetMSMSPeakLabel.MSMSSecondaryPeakLabel == ResultAttribute.ProductIon) );

            m_grpBoxGrpProductIon.Enabled = isEnabled;
            lbProductIonMessage.Visible = !isEnabled;
        }

        /// <summary>
        /// Fill PeakLabel Combo Box
        /// </summary>
        private void FillPeakLabelCombo(PSetMSMSPeakLabel paramSetMSMSPeakLabel, PSetMsPeakLabel paramSetMsPeakLabel)
        {
            // Assumes the set holds an EnumParameter<ResultAttribute> under this key, because the
            // as-cast gives null for anything else. The same assumption applies to the other three
            // lookups below.
            EnumParameter<ResultAttribute> primaryLabelParam =
                paramSetMsPeakLabel[PSetMsPeakLabel.KeyPrimaryPeakLabel] as EnumParameter<ResultAttribute>;

            // All four combo boxes take their display text from MsPeak.PeakAttributeDefs,
            // including the two MS/MS ones.
            IResultAttributeDefinitions propDefs = MsPeak.PeakAttributeDefs;

            // Items are rebuilt only for parameters restricted to choices, and they are added in
            // ValueChoices order. The selection handlers rely on this order, because they map
            // SelectedIndex straight back into the same array. For example, if ValueChoices is {X,
            // Y}, item 1 shows Y's display name and selecting it stores Y.
            if (primaryLabelParam.RestrictValueToChoices == true)
            {
                // Clearing first stops repeated refreshes from appending duplicate entries.
                m_cmbBoxPrimaryPeakLabel.Items.Clear();
                ResultAttribute[] choices = primaryLabelParam.ValueChoices;
                for (int i = 0; i < choices.Length; ++i)
                {
                    m_cmbBoxPrimaryPeakLabel.Items.Add(
                        propDefs.DisplayName(choices[i], StringCasing.TitleCase));
                }
            }

            EnumParameter<ResultAttribute> secondaryLabelParam =
                paramSetMsPeakLabel[PSetMsPeakLabel.KeySecondaryPeakLabel] as EnumParameter<ResultAttribute>;

            if (secondaryLabelParam.RestrictValueToChoices == true)
            {
                m_cmbBoxSecondaryPeakLabel.Items.Clear();
                ResultAttribute[] choices = secondaryLabelParam.ValueChoices;
                for (int i = 0; i < choices.Length; ++i)
                {
                    m_cmbBoxSecondaryPeakLabel.Items.Add(
                        propDefs.DisplayName(choices[i], StringCasing.TitleCase));
                }
            }

            EnumParameter<ResultAttribute> primaryLabelParamMSMS =
                paramSetMSMSPeakLabel[PSetMSMSPeakLabel.KeyMSMSPrimaryPeakLabel] as EnumParameter<ResultAttribute>;

            // The MS/MS combos follow the same rule, with their own choice lists read from the
            // MS/MS set.
            if (primaryLabelParamMSMS.RestrictValueToChoices == true)
            {
                m_cmbBoxPrimaryPeakLabel2.Items.Clear();
                ResultAttribute[] choices = primaryLabelParamMSMS.ValueChoices;
                for (int i = 0; i < choices.Length; ++i)
                {
                    m_cmbBoxPrimaryPeakLabel2.Items.Add(
                        propDefs.DisplayName(choices[i], StringCasing.TitleCase));
                }
            }

            EnumParameter<ResultAttribute> secondaryLabelParamMSMS =
                paramSetMSMSPeakLabel[PSetMSMSPeakLabel.KeyMSMSSecondaryPeakLabel] as EnumParameter<ResultAttribute>;

            if (secondaryLabelParamMSMS.RestrictValueToChoices == true)
            {
                m_cmbBoxSecondaryPeakLabel2.Items.Clear();
                ResultAttribute[] choices = secondaryLabelParamMSMS.ValueChoices;
                for (int i = 0; i < choices.Length; ++i)
                {
                    m_cmbBoxSecondaryPeakLabel2.Items.Add(
                        propDefs.DisplayName(choices[i], StringCasing.TitleCase));
                }
            }
        }


        /// <summary>
        /// Populate user controls for MsPeakLabel.
        /// </summary>
        /// <param name="paramSetMsPeakLabel"></param>
        private void PopulateUIControl(PSetMSMSPeakLabel paramSetMSMSPeakLabel, PSetMsPeakLabel paramSetMsPeakLabel)
        {
            // Does nothing unless both sets are present, so a call made before both are assigned
            // leaves every widget unchanged.
            if ( (paramSetMSMSPeakLabel != null) && (paramSetMsPeakLabel != null) )
            {
                FillPeakLabelCombo(paramSetMSMSPeakLabel, paramSetMsPeakLabel);
                // Selection is made by display string: SelectedItem is matched against the text
                // FillPeakLabelCombo has just added. The same DisplayName call with TitleCase must
                // therefore be used in both places.
                IResultAttributeDefinitions propDefs = MsPeak.PeakAttributeDefs;

                // Show the selected peak labels
                m_cmbBoxPrimaryPeakLabel.SelectedItem =
                    propDefs.DisplayName(paramSetMsPeakLabel.PrimaryPeakLabel, StringCasing.TitleCase);
                // The combo handlers stay hooked while this runs, so a selection change made here
                // raises SelectedIndexChanged. That handler writes the chosen value back into the
                // current set and reruns the icon and validation checks.
                m_cmbBoxSecondaryPeakLabel.SelectedItem =
                    propDefs.DisplayName(paramSetMsPeakLabel.SecondaryPeakLabel, StringCasing.TitleCase);

                m_cmbBoxPrimaryPeakLabel2.SelectedItem =
                    propDefs.DisplayName(paramSetMSMSPeakLabel.MSMSPrimaryPeakLabel, StringCasing.TitleCase);
                m_cmbBoxSecondaryPeakLabel2.SelectedItem =
                    propDefs.DisplayName(paramSetMSMSPeakLabel.MSMSSecondaryPeakLabel, StringCasing.TitleCase);

                // These Checked assignments do not raise the Click handlers, so the sets are not
                // touched.
                m_chkBoxbyionB.Checked = paramSetMSMSPeakLabel.byionB;
                m_chkBoxbyionY.Checked = paramSetMSMSPeakLabel.byionY;
                m_chkBoxbyionImmoniumIon.Checked = paramSetMSMSPeakLabel.byionImmoniumIon;

                m_chkBoxLabelTopPlotOnly.Checked = paramSetMsPeakLabel.LabelTopPlotOnly;
                m_chkBoxAllowLabelCollisions.Checked = paramSetMsPeakLabel.AllowLabelCollisions;
                m_chkBoxVerticalLabels.Checked = paramSetMsPeakLabel.VerticalLabels;
            }
        }

        /// <summary>
        /// Display checkbox labels
        /// </summary>
        private void DisplayLabels()
        {
            // Checkbox captions come from each parameter's DisplayName in the current sets, not
            // from resources. Both current sets must therefore be assigned before this runs.
            m_chkBoxbyionB.Text = m_CurrentPSetMSMSPeakLabel[PSetMSMSPeakLabel.KeybyionB].DisplayName;
            m_chkBoxbyionY.Text = m_CurrentPSetMSMSPeakLabel[PSetMSMSPeakLabel.KeybyionY].DisplayName;
            m_chkBoxbyionImmoniumIon.Text = m_CurrentPSetMSMSPeakLabel[PSetMSMSPeakLabel.KeybyionImmoniumIon].DisplayName;

            m_chkBoxLabelTopPlotOnly.Text = m_CurrentPSetMsPeakLabel[PSetMsPeakLabel.KeyLabelTopPlotOnly].DisplayName;
            m_chkBoxAllowLabelCollisions.Text = m_CurrentPSetMsPeakLabel[PSetMsPeakLabel.KeyAllowLabelCollisions].DisplayName;
            m_chkBoxVerticalLabels.Text = m_CurrentPSetMsPeakLabel[PSetMsPeakLabel.KeyVerticalLabels].DisplayName;

        }

        
        /// <summary>
        /// Validates the current values being shown in the UI controls.
        /// If any value is invalid it displays an appropriate error and/or
        /// warning icon(s).
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            bool bMsMS = false;
            bool bMS = false;

            // Both sets are validated before either result is used, so each set's Validate runs on
            // every call.
            bMsMS = m_CurrentPSetMSMSPeakLabel.Validate();
            bMS = m_CurrentPSetMsPeakLabel.Validate();

            // When both sets pass, one call updates the error and warning providers across all
            // keys and widgets. Otherwise each of the ten widgets is processed against its own
            // set, and the calls write m_ErrorInfo by ref. Each of those calls passes the set and
            // the widget but no key; the widget's Tag carries the key.
            if (bMS == true && bMsMS == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(
                    m_ListOfKeys,
                    m_ListOfControls,
                    m_ErrorProvider,
                    m_WarningProvider);

            }
            else
            {
                // Primary Peak Label
                UIControlUtilities.ProcessInvalidParameter(
                    (IParameterSet)m_CurrentPSetMSMSPeakLabel,
                    m_cmbBoxPrimaryPeakLabel2,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip);

                // Secondary Peak Label
                UIControlUtilities.ProcessInvalidParameter(
                    (IParameterSet)m_CurrentPSetMSMSPeakLabel,
                    m_cmbBoxSecondaryPeakLabel2,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip);

                // By b ions
                UIControlUtilities.ProcessInvalidParameter(
                    (IParameterSet)m_CurrentPSetMSMSPeakLabel,
                    m_chkBoxbyionB,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip);

                // By y ions
                UIControlUtilities.ProcessInvalidParameter(
                    (IParameterSet)m_CurrentPSetMSMSPeakLabel,
                    m_chkBoxbyionY,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip);

                // By immonium ions
                UIControlUtilities.ProcessInvalidParameter(
                    (IParameterSet)m_CurrentPSetMSMSPeakLabel,
                    m_chkBoxbyionImmoniumIon,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip);

                // Primary Peak Label
                UIControlUtilities.ProcessInvalidParameter(
                    (IParameterSet)m_CurrentPSetMsPeakLabel,
                    m_cmbBoxPrimaryPeakLabel,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip);

                // Secondary Peak Label
                UIControlUtilities.ProcessInvalidParameter(
                    (IParameterSet)m_CurrentPSetMsPeakLabel,
                    m_cmbBoxSecondaryPeakLabel,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip);

                // Label Top
                UIControlUtilities.ProcessInvalidParameter(
                    (IParameterSet)m_CurrentPSetMsPeakLabel,
                    m_chkBoxLabelTopPlotOnly,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip);

                // Label collisions
                UIControlUtilities.ProcessInvalidParameter(
                    (IParameterSet)m_CurrentPSetMsPeakLabel,
                    m_chkBoxAllowLabelCollisions,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip);

                // Vertical labels
                UIControlUtilities.ProcessInvalidParameter(
                    (IParameterSet)m_CurrentPSetMsPeakLabel,
                    m_chkBoxVerticalLabels,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ref m_ErrorInfo,
                    m_ToolTip);
            }
        }

        /// <summary>
        /// Resets the error state for the parameter set.
        /// </summary>
        private void ResetErrorState()
        {
            // Only the error provider is passed here, unlike ClearIcons, which also passes the
            // change and warning providers and the tooltip.
            UIControlUtilities.ResetErrorState(
                m_ListOfControls.ToArray(),
                m_ErrorProvider);
        }

        /// <summary>
        /// Checks to see if the value in the control is different from the value in the
        /// original parameter set, and if so, sets the change icon; otherwise clears
        /// the icon.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Each widget's value is compared between the current and the original set. On a
            // difference, the text describing the original value is passed with the widget to
            // CheckForChangedParamAndSetIcon; otherwise the widget's icons are cleared. This reads
            // both original sets, so they must be assigned before it runs.
            String changedParameterLabel = String.Empty;

            // Product ion peak labels:
            if (m_CurrentPSetMSMSPeakLabel.MSMSPrimaryPeakLabel != m_OriginalPSetMSMSPeakLabel.MSMSPrimaryPeakLabel)
            {
                // The label is the original enum value as a full TitleCase string from
                // BaseUtilities.GetEnumString, not the current selection.
                changedParameterLabel = BaseUtilities.GetEnumString(
                    m_OriginalPSetMSMSPeakLabel.MSMSPrimaryPeakLabel,
                    DataValueType.NA, StringType.Full, StringCasing.TitleCase ,true);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMSMSPeakLabel,
                    m_OriginalPSetMSMSPeakLabel,
                    m_cmbBoxPrimaryPeakLabel2,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    changedParameterLabel,
                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_cmbBoxPrimaryPeakLabel2);
            }

            if (m_CurrentPSetMSMSPeakLabel.MSMSSecondaryPeakLabel != m_OriginalPSetMSMSPeakLabel.MSMSSecondaryPeakLabel)
            {
                changedParameterLabel = BaseUtilities.GetEnumString(
                    m_OriginalPSetMSMSPeakLabel.MSMSSecondaryPeakLabel,
                    DataValueType.NA, StringType.Full, StringCasing.TitleCase, true);

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMSMSPeakLabel,
                    m_OriginalPSetMSMSPeakLabel,
                    m_cmbBoxSecondaryPeakLabel2,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    changedParameterLabel,
                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_cmbBoxSecondaryPeakLabel2);
            }



            // The ion checkboxes are compared only while their group is enabled, and that state
            // comes from EnableProductIonLabelSettings. While the group is disabled their icons
            // are cleared, even when the values differ from the originals.
            if (m_grpBoxGrpProductIon.Enabled == true)
            {
                if (m_CurrentPSetMSMSPeakLabel.byionB != m_OriginalPSetMSMSPeakLabel.byionB)
                {
                    // For example, if the original is true and the user unchecks the box, the
                    // current value is false. The values differ and the original is true, so the
                    // label is Resources.Checked, which describes the state before the edit.
                    if (m_OriginalPSetMSMSPeakLabel.byionB == true)
                    {
                        changedParameterLabel = Properties.Resources.Checked;
                    }
                    else
                    {
                        changedParameterLabel = Properties.Resources.Unchecked;
                    }
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMSMSPeakLabel,
                        m_OriginalPSetMSMSPeakLabel,
                        m_chkBoxbyionB,
                        m_ErrorProvider,
                        m_ChangeProvider,
                        m_WarningProvider,
                        changedParameterLabel,
                        m_ToolTip);
                }
                else
                {
                    ClearIcons(m_chkBoxbyionB);
                }

                if (m_CurrentPSetMSMSPeakLabel.byionY != m_OriginalPSetMSMSPeakLabel.byionY)
                {
                    if (m_OriginalPSetMSMSPeakLabel.byionY == true)
                    {
                        changedParameterLabel = Properties.Resources.Checked;
                    }
                    else
                    {
                        changedParameterLabel = Properties.Resources.Unchecked;
                    }
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMSMSPeakLabel,
                        m_OriginalPSetMSMSPeakLabel,
                        m_chkBoxbyionY,
                        m_ErrorProvider,
                        m_ChangeProvider,
                        m_WarningProvider,
                        changedParameterLabel,
                        m_ToolTip);
                }
                else
                {
                    ClearIcons(m_chkBoxbyionY);
                }

                if (m_CurrentPSetMSMSPeakLabel.byionImmoniumIon != m_OriginalPSetMSMSPeakLabel.byionImmoniumIon)
                {
                    if (m_OriginalPSetMSMSPeakLabel.byionImmoniumIon == true)
                    {
                        changedParameterLabel = Properties.Resources.Checked;
                    }
                    else
                    {
                        changedParameterLabel = Properties.Resources.Unchecked;
                    }
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMSMSPeakLabel,
                        m_OriginalPSetMSMSPeakLabel,
                        m_chkBoxbyionImmoniumIon,
                        m_ErrorProvider,
                        m_ChangeProvider,
                        m_WarningProvider,
                        changedParameterLabel,
                        m_ToolTip);
                }
                else
                {
                    ClearIcons(m_chkBoxbyionImmoniumIon);
                }
            }
            else
            {
                ClearIcons(m_chkBoxbyionB);
                ClearIcons(m_chkBoxbyionY);
                ClearIcons(m_chkBoxbyionImmoniumIon);
            }

            // MS Peak Labels:
            if (m_CurrentPSetMsPeakLabel.PrimaryPeakLabel != m_OriginalPSetMsPeakLabel.PrimaryPeakLabel)
            {
                changedParameterLabel = BaseUtilities.GetEnumString(
                    m_OriginalPSetMsPeakLabel.PrimaryPeakLabel,
                    DataValueType.NA, StringType.Full, StringCasing.TitleCase, true);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMsPeakLabel,
                    m_OriginalPSetMsPeakLabel,
                    m_cmbBoxPrimaryPeakLabel,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    changedParameterLabel,
                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_cmbBoxPrimaryPeakLabel);
            }

            if (m_CurrentPSetMsPeakLabel.SecondaryPeakLabel != m_OriginalPSetMsPeakLabel.SecondaryPeakLabel)
            {
                changedParameterLabel = BaseUtilities.GetEnumString(
                    m_OriginalPSetMsPeakLabel.SecondaryPeakLabel,
                    DataValueType.NA, StringType.Full, StringCasing.TitleCase, true);

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMsPeakLabel,
                    m_OriginalPSetMsPeakLabel,
                    m_cmbBoxSecondaryPeakLabel,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    changedParameterLabel,
                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_cmbBoxSecondaryPeakLabel);
            }

            if (m_CurrentPSetMsPeakLabel.LabelTopPlotOnly != m_OriginalPSetMsPeakLabel.LabelTopPlotOnly)
            {
                if (m_OriginalPSetMsPeakLabel.LabelTopPlotOnly == true)
                {
                    changedParameterLabel = Properties.Resources.Checked;
                }
                else
                {
                    changedParameterLabel = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMsPeakLabel,
                    m_OriginalPSetMsPeakLabel,
                    m_chkBoxLabelTopPlotOnly,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    changedParameterLabel,
                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxLabelTopPlotOnly);
            }

            if (m_CurrentPSetMsPeakLabel.AllowLabelCollisions != m_OriginalPSetMsPeakLabel.AllowLabelCollisions)
            {
                if (m_OriginalPSetMsPeakLabel.AllowLabelCollisions == true)
                {
                    changedParameterLabel = Properties.Resources.Checked;
                }
                else
                {
                    changedParameterLabel = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMsPeakLabel,
                    m_OriginalPSetMsPeakLabel,
                    m_chkBoxAllowLabelCollisions,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    changedParameterLabel,
                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxAllowLabelCollisions);
            }

            if (m_CurrentPSetMsPeakLabel.VerticalLabels != m_OriginalPSetMsPeakLabel.VerticalLabels)
            {
                if (m_OriginalPSetMsPeakLabel.VerticalLabels == true)
                {
                    changedParameterLabel = Properties.Resources.Checked;
                }
                else
                {
                    changedParameterLabel = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMsPeakLabel,
                    m_OriginalPSetMsPeakLabel,
                    m_chkBoxVerticalLabels,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    changedParameterLabel,
                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxVerticalLabels);
            }
        }
        #endregion

        #region Private Methods: Event Handlers

        /// <summary>
        /// This method handles change event on m_cmbBoxPrimaryPeakLabel.
        /// It is to save change to current PSet and validate the change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_cmbBoxPrimaryPeakLabel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Update parameter value.
                int index = m_cmbBoxPrimaryPeakLabel.SelectedIndex;

                // SelectedIndex is treated as a position in ValueChoices, which relies on
                // FillPeakLabelCombo having added the items in that same order.
                EnumParameter<ResultAttribute> primaryPeakLabelParam =
                    m_CurrentPSetMsPeakLabel[PSetMsPeakLabel.KeyPrimaryPeakLabel]
                    as EnumParameter<ResultAttribute>;

                // If the parameter is not restricted to choices, the combo was never filled and
                // the selection is not written back. The icon check and validation still run.
                if (primaryPeakLabelParam.RestrictValueToChoices == true)
                {
                    ResultAttribute[] choices = primaryPeakLabelParam.ValueChoices;

                    m_CurrentPSetMsPeakLabel.PrimaryPeakLabel = choices[index];
                }
                

                //Change the icon as needed.
                CheckForChangesAndSetIcon();

                //Validate the user-input value.
                ValidateCurrentParameterSet();

            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// This method handles change event on m_cmbBoxSecondaryPeakLabel.
        /// It is to save change to current PSet and validate the change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_cmbBoxSecondaryPeakLabel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Update parameter value.
                int index = m_cmbBoxSecondaryPeakLabel.SelectedIndex;

                // This works like the primary MS handler: the index maps into the secondary
                // parameter's own ValueChoices.
                EnumParameter<ResultAttribute> secondaryPeakLabelParam =
                    m_CurrentPSetMsPeakLabel[PSetMsPeakLabel.KeySecondaryPeakLabel]
                    as EnumParameter<ResultAttribute>;

                if (secondaryPeakLabelParam.RestrictValueToChoices == true)
                {
                    ResultAttribute[] choices = secondaryPeakLabelParam.ValueChoices;

                    m_CurrentPSetMsPeakLabel.SecondaryPeakLabel = choices[index];
                }

                //Change the icon as needed.
                CheckForChangesAndSetIcon();

                //Validate the user-input value.
                ValidateCurrentParameterSet();

            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Click fires after the checkbox has toggled, so Checked already holds the new state that
        /// is copied into the current set.
        /// </summary>
        private void m_chkBoxbyionB_Click(object sender, EventArgs e)
        {
            m_CurrentPSetMSMSPeakLabel.byionB = m_chkBoxbyionB.Checked;

            //Change the icon as needed.
            CheckForChangesAndSetIcon();

            //Validate the user-input value.
            ValidateCurrentParameterSet();
       }

        private void m_chkBoxbyionY_Click(object sender, EventArgs e)
        {

            // Follows the same order as the b-ion handler: write the value, update the change
            // icon, then validate.
            m_CurrentPSetMSMSPeakLabel.byionY = m_chkBoxbyionY.Checked;
            
            //Change the icon as needed.
            CheckForChangesAndSetIcon();

            //Validate the user-input value.
            ValidateCurrentParameterSet();
        }

        private void m_chkBoxbyionImmoniumIon_Click(object sender, EventArgs e)
        {
            // The three ion checkboxes can only be clicked while their group is enabled, and only
            // then does the change check compare them.
            m_CurrentPSetMSMSPeakLabel.byionImmoniumIon = m_chkBoxbyionImmoniumIon.Checked;

            //Change the icon as needed.
            CheckForChangesAndSetIcon();

            //Validate the user-input value.
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// This method handles change event on m_cmbBoxPrimaryPeakLabel2.
        /// It is to save change to current PSet and validate the change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_cmbBoxPrimaryPeakLabel2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Update parameter value.
                int index = m_cmbBoxPrimaryPeakLabel2.SelectedIndex;

                EnumParameter<ResultAttribute> mSMSPrimaryPeakLabelParam =
                    m_CurrentPSetMSMSPeakLabel[PSetMSMSPeakLabel.KeyMSMSPrimaryPeakLabel]
                    as EnumParameter<ResultAttribute>;

                if (mSMSPrimaryPeakLabelParam.RestrictValueToChoices == true)
                {
                    ResultAttribute[] choices = mSMSPrimaryPeakLabelParam.ValueChoices;

                    m_CurrentPSetMSMSPeakLabel.MSMSPrimaryPeakLabel = choices[index];
                    // Enabling depends on the value just stored, so this call must follow the
                    // assignment and come before CheckForChangesAndSetIcon, which reads the
                    // group's Enabled state.
                    EnableProductIonLabelSettings();
                }

                //Change the icon as needed.
                CheckForChangesAndSetIcon();

                //Validate the user-input value.
                ValidateCurrentParameterSet();

            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// This method handles change event on m_cmbBoxSecondaryPeakLabel2.
        /// It is to save a change to the current PSet and validate the change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_cmbBoxSecondaryPeakLabel2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Update parameter value.
                int index = m_cmbBoxSecondaryPeakLabel2.SelectedIndex;

                EnumParameter<ResultAttribute> mSMSSecondaryPeakLabelParam =
                    m_CurrentPSetMSMSPeakLabel[PSetMSMSPeakLabel.KeyMSMSSecondaryPeakLabel]
                    as EnumParameter<ResultAttribute>;

                if (mSMSSecondaryPeakLabelParam.RestrictValueToChoices == true)
                {
                    ResultAttribute[] choices = mSMSSecondaryPeakLabelParam.ValueChoices;

                    m_CurrentPSetMSMSPeakLabel.MSMSSecondaryPeakLabel = choices[index];
                    // Same order as the primary MS/MS handler, so a ProductIon choice in either
                    // combo enables the ion checkboxes.
                    EnableProductIonLabelSettings();
                }

                //Change the icon as needed.
                CheckForChangesAndSetIcon();

                //Validate the user-input value.
                ValidateCurrentParameterSet();

            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// This method handles change event on m_chkBoxLabelTopPlotOnly.
        /// It is to save a change to the current PSet and validate the change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chkBoxLabelTopPlotOnly_Click(object sender, EventArgs e)
        {
            // The MS-set checkbox handlers follow the same write, check, validate order as the
            // MS/MS ones.
            m_CurrentPSetMsPeakLabel.LabelTopPlotOnly = m_chkBoxLabelTopPlotOnly.Checked;

            //Change the icon as needed.
            CheckForChangesAndSetIcon();

            //Validate the user-input value.
            ValidateCurrentParameterSet();
        }

        private void m_chkBoxAllowLabelCollisions_Click(object sender, EventArgs e)
        {
            // This checkbox writes only AllowLabelCollisions; AllowLabelOverlapWithPeak has no
            // widget here.
            m_CurrentPSetMsPeakLabel.AllowLabelCollisions = m_chkBoxAllowLabelCollisions.Checked;

            //Change the icon as needed.
            CheckForChangesAndSetIcon();

            //Validate the user-input value.
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// This method handles change event on m_chkBoxVerticalLabels.
        /// It is to save a change to the current PSet and validate the change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chkBoxVerticalLabels_Click(object sender, EventArgs e)
        {
            m_CurrentPSetMsPeakLabel.VerticalLabels = m_chkBoxVerticalLabels.Checked;

            //Change the icon as needed.
            CheckForChangesAndSetIcon();

            //Validate the user-input value.
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Handles this user control's timer tick event and toggles the visibility
        /// of the error and/or warning icons as needed.
        /// </summary>
        /// <param name="sender">The timer control.</param>
        /// <param name="e">An empty field initialized to EventArgs.Empty.</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Clears the error and/or warning icons (if shown) of the parameter
        /// corresponding to the control passed in.
        /// </summary>
        /// <param name="control">The control whose parameter's error/warning icons
        /// should be cleared. Note that the corresponding parameter is saved in this
        /// control's "Tag" property.</param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control,
                m_ErrorProvider,
                m_ChangeProvider,
                m_WarningProvider,
                m_ToolTip);
        }

        /// <summary>
        /// Passes a mouse-down on either group box to the control's own OnMouseDown, as if the bare
        /// control had been clicked.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Forward mouse-downs on the group boxes to the base class handling.
            base.OnMouseDown(e);
        }
        #endregion

        /// <summary>
        /// This shared DropDown handler is attached to all four combo boxes in InitializeComponent.
        /// It widens the list to fit the longest item text, measured in the combo's font, and it
        /// never narrows the list. For example, a DropDownWidth of 120 with items measuring 90 and
        /// 150 becomes 150; if every item measures under 120, it stays 120.
        /// </summary>
        private void m_cmbBoxPrimaryPeakLabel_DropDown(object sender, System.EventArgs e)
        {
            ComboBox senderComboBox = (ComboBox)sender;

            int maxWidth = senderComboBox.DropDownWidth;
            Graphics graphics = senderComboBox.CreateGraphics();
            Font font = senderComboBox.Font;

            // Each item must be a string, or the foreach cast throws.
            foreach (string str in ((ComboBox)sender).Items)
            {
                // MeasureString returns a float width, which is truncated to int here.
                int temp = (int)graphics.MeasureString(str, font).Width;
                if (maxWidth < temp)
                    maxWidth = temp;
            }
            senderComboBox.DropDownWidth = maxWidth;
        }

        #region Visual Studio designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not on the finalizer path.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpecPeakLabelDisplayControl));
            this.m_grpBoxGrpPeakLabel = new System.Windows.Forms.GroupBox();
            this.lbProductIonMessage = new System.Windows.Forms.Label();
            this.m_grpBoxGrpProductIon = new System.Windows.Forms.GroupBox();
            this.m_chkBoxbyionB = new System.Windows.Forms.CheckBox();
            this.m_chkBoxbyionY = new System.Windows.Forms.CheckBox();
            this.m_chkBoxbyionImmoniumIon = new System.Windows.Forms.CheckBox();
            this.m_cmbBoxPrimaryPeakLabel = new System.Windows.Forms.ComboBox();
            this.m_lblMsPeakLabel = new System.Windows.Forms.Label();
            this.m_cmbBoxSecondaryPeakLabel = new System.Windows.Forms.ComboBox();
            this.m_cmbBoxPrimaryPeakLabel2 = new System.Windows.Forms.ComboBox();
            this.m_lblMSMSPeakLabel = new System.Windows.Forms.Label();
            this.m_cmbBoxSecondaryPeakLabel2 = new System.Windows.Forms.ComboBox();
            this.m_chkBoxLabelTopPlotOnly = new System.Windows.Forms.CheckBox();
            this.m_chkBoxAllowLabelCollisions = new System.Windows.Forms.CheckBox();
            this.m_chkBoxVerticalLabels = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxGrpPeakLabel.SuspendLayout();
            this.m_grpBoxGrpProductIon.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxGrpPeakLabel
            // 
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.lbProductIonMessage);
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.m_grpBoxGrpProductIon);
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.m_cmbBoxPrimaryPeakLabel);
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.m_lblMsPeakLabel);
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.m_cmbBoxSecondaryPeakLabel);
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.m_cmbBoxPrimaryPeakLabel2);
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.m_lblMSMSPeakLabel);
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.m_cmbBoxSecondaryPeakLabel2);
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.m_chkBoxLabelTopPlotOnly);
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.m_chkBoxAllowLabelCollisions);
            this.m_grpBoxGrpPeakLabel.Controls.Add(this.m_chkBoxVerticalLabels);
            resources.ApplyResources(this.m_grpBoxGrpPeakLabel, "m_grpBoxGrpPeakLabel");
            this.m_grpBoxGrpPeakLabel.Name = "m_grpBoxGrpPeakLabel";
            this.m_grpBoxGrpPeakLabel.TabStop = false;
            // 
            // lbProductIonMessage
            // 
            resources.ApplyResources(this.lbProductIonMessage, "lbProductIonMessage");
            this.lbProductIonMessage.Name = "lbProductIonMessage";
            // 
            // m_grpBoxGrpProductIon
            // 
            this.m_grpBoxGrpProductIon.Controls.Add(this.m_chkBoxbyionB);
            this.m_grpBoxGrpProductIon.Controls.Add(this.m_chkBoxbyionY);
            this.m_grpBoxGrpProductIon.Controls.Add(this.m_chkBoxbyionImmoniumIon);
            resources.ApplyResources(this.m_grpBoxGrpProductIon, "m_grpBoxGrpProductIon");
            this.m_grpBoxGrpProductIon.Name = "m_grpBoxGrpProductIon";
            this.m_grpBoxGrpProductIon.TabStop = false;
            // 
            // m_chkBoxbyionB
            // 
            resources.ApplyResources(this.m_chkBoxbyionB, "m_chkBoxbyionB");
            this.m_chkBoxbyionB.Name = "m_chkBoxbyionB";
            this.m_chkBoxbyionB.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxbyionY
            // 
            resources.ApplyResources(this.m_chkBoxbyionY, "m_chkBoxbyionY");
            this.m_chkBoxbyionY.Name = "m_chkBoxbyionY";
            this.m_chkBoxbyionY.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxbyionImmoniumIon
            // 
            resources.ApplyResources(this.m_chkBoxbyionImmoniumIon, "m_chkBoxbyionImmoniumIon");
            this.m_chkBoxbyionImmoniumIon.Name = "m_chkBoxbyionImmoniumIon";
            this.m_chkBoxbyionImmoniumIon.UseVisualStyleBackColor = true;
            // 
            // m_cmbBoxPrimaryPeakLabel
            // 
            this.m_cmbBoxPrimaryPeakLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbBoxPrimaryPeakLabel.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbBoxPrimaryPeakLabel, "m_cmbBoxPrimaryPeakLabel");
            this.m_cmbBoxPrimaryPeakLabel.Name = "m_cmbBoxPrimaryPeakLabel";
            this.m_cmbBoxPrimaryPeakLabel.DropDown += new System.EventHandler(this.m_cmbBoxPrimaryPeakLabel_DropDown);
            // 
            // m_lblMsPeakLabel
            // 
            resources.ApplyResources(this.m_lblMsPeakLabel, "m_lblMsPeakLabel");
            this.m_lblMsPeakLabel.Name = "m_lblMsPeakLabel";
            // 
            // m_cmbBoxSecondaryPeakLabel
            // 
            this.m_cmbBoxSecondaryPeakLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbBoxSecondaryPeakLabel.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbBoxSecondaryPeakLabel, "m_cmbBoxSecondaryPeakLabel");
            this.m_cmbBoxSecondaryPeakLabel.Name = "m_cmbBoxSecondaryPeakLabel";
            this.m_cmbBoxSecondaryPeakLabel.DropDown += new System.EventHandler(this.m_cmbBoxPrimaryPeakLabel_DropDown);
            // 
            // m_cmbBoxPrimaryPeakLabel2
            // 
            this.m_cmbBoxPrimaryPeakLabel2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbBoxPrimaryPeakLabel2.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbBoxPrimaryPeakLabel2, "m_cmbBoxPrimaryPeakLabel2");
            this.m_cmbBoxPrimaryPeakLabel2.Name = "m_cmbBoxPrimaryPeakLabel2";
            this.m_cmbBoxPrimaryPeakLabel2.DropDown += new System.EventHandler(this.m_cmbBoxPrimaryPeakLabel_DropDown);
            // 
            // m_lblMSMSPeakLabel
            // 
            resources.ApplyResources(this.m_lblMSMSPeakLabel, "m_lblMSMSPeakLabel");
            this.m_lblMSMSPeakLabel.Name = "m_lblMSMSPeakLabel";
            // 
            // m_cmbBoxSecondaryPeakLabel2
            // 
            this.m_cmbBoxSecondaryPeakLabel2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbBoxSecondaryPeakLabel2.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbBoxSecondaryPeakLabel2, "m_cmbBoxSecondaryPeakLabel2");
            this.m_cmbBoxSecondaryPeakLabel2.Name = "m_cmbBoxSecondaryPeakLabel2";
            this.m_cmbBoxSecondaryPeakLabel2.DropDown += new System.EventHandler(this.m_cmbBoxPrimaryPeakLabel_DropDown);
            // 
            // m_chkBoxLabelTopPlotOnly
            // 
            resources.ApplyResources(this.m_chkBoxLabelTopPlotOnly, "m_chkBoxLabelTopPlotOnly");
            this.m_chkBoxLabelTopPlotOnly.Name = "m_chkBoxLabelTopPlotOnly";
            this.m_chkBoxLabelTopPlotOnly.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxAllowLabelCollisions
            // 
            resources.ApplyResources(this.m_chkBoxAllowLabelCollisions, "m_chkBoxAllowLabelCollisions");
            this.m_chkBoxAllowLabelCollisions.Name = "m_chkBoxAllowLabelCollisions";
            this.m_chkBoxAllowLabelCollisions.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxVerticalLabels
            // 
            resources.ApplyResources(this.m_chkBoxVerticalLabels, "m_chkBoxVerticalLabels");
            this.m_chkBoxVerticalLabels.Name = "m_chkBoxVerticalLabels";
            this.m_chkBoxVerticalLabels.UseVisualStyleBackColor = true;
            // 
            // SpecPeakLabelDisplayControl
            // 
            this.Controls.Add(this.m_grpBoxGrpPeakLabel);
            this.Name = "SpecPeakLabelDisplayControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxGrpPeakLabel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxGrpPeakLabel.ResumeLayout(false);
            this.m_grpBoxGrpPeakLabel.PerformLayout();
            this.m_grpBoxGrpProductIon.ResumeLayout(false);
            this.m_grpBoxGrpProductIon.PerformLayout();
            this.ResumeLayout(false);

        }


        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Container for designer components; Dispose disposes it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_grpBoxGrpPeakLabel;
        /// <summary>
        /// Holds the b, y and immonium checkboxes. Its Enabled state, set by
        /// EnableProductIonLabelSettings, decides whether those checkboxes take part in change-icon
        /// checks.
        /// </summary>
        private System.Windows.Forms.GroupBox m_grpBoxGrpProductIon;
        private System.Windows.Forms.ComboBox m_cmbBoxPrimaryPeakLabel;
        private System.Windows.Forms.Label m_lblMsPeakLabel;
        private System.Windows.Forms.CheckBox m_chkBoxbyionB;
        private System.Windows.Forms.CheckBox m_chkBoxbyionY;
        private System.Windows.Forms.CheckBox m_chkBoxbyionImmoniumIon;
        /// <summary>
        /// The combo boxes ending in 2 edit the MS/MS set; the ones without the suffix edit the MS
        /// set.
        /// </summary>
        private System.Windows.Forms.ComboBox m_cmbBoxPrimaryPeakLabel2;
        private System.Windows.Forms.Label m_lblMSMSPeakLabel;
        private System.Windows.Forms.ComboBox m_cmbBoxSecondaryPeakLabel2;
        private System.Windows.Forms.CheckBox m_chkBoxLabelTopPlotOnly;
        private System.Windows.Forms.CheckBox m_chkBoxAllowLabelCollisions;
        private System.Windows.Forms.CheckBox m_chkBoxVerticalLabels;
        private System.Windows.Forms.ComboBox m_cmbBoxSecondaryPeakLabel;
        /// <summary>
        /// Hint label shown while the product-ion group is disabled and hidden while it is enabled.
        /// </summary>
        private System.Windows.Forms.Label lbProductIonMessage;
        #endregion

    }
}
