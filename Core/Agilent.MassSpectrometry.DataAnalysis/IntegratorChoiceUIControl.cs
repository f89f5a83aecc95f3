/*
 * Lets the user pick a peak integrator algorithm from a drop-down list and shows the settings tabs
 * that belong to the chosen algorithm. The ParameterSets setter sorts incoming original/current
 * set pairs into four fixed slots by the type of each original set. It then fills the list with
 * the allowed algorithms, selects the current one, and hands each hosted child control its own
 * slot as a one-element array. Validation, equality, reset and error-message calls combine this
 * control's own result with the results of the four children. Picking an entry writes that
 * algorithm into the current selection set, rebuilds the tab pages and shows a change marker when
 * it differs from the original. Children's indicator-icon events are routed back to the UI thread
 * to refresh the icons on the tab headers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Hosts four child parameter controls on tab pages: an RTE control, two ChemStation controls
    /// (options and events) and a Genie control. Only the tabs for the currently selected algorithm
    /// are shown.
    /// </summary>
    public class IntegratorChoiceUIControl : BaseUIParamControl, IParamControl
    #region Constructor, Dispose etc

    {
        /// <summary>
        /// Gates the Tm.Start and Tm.Finish trace lines at info level, and gates the logging of
        /// caught exceptions at error level.
        /// </summary>
        static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("IntegratorChoiceUIControl", "IntegratorChoiceUIControl debugging");
        /// <summary>
        /// Selection set pair, kept in slot 0 of m_PSets; its IntegratorAlgorithm value drives the
        /// list selection and which tabs are shown.
        /// </summary>
        private PSetIntegratorSelection m_IntSelCurrentPSet;
        private PSetIntegratorSelection m_IntSelOriginalPSet;
        /// <summary>
        /// RTE set pair, kept in slot 1 of m_PSets and passed to m_RTEIntegratorUIControl2.
        /// </summary>
        private PSetRTEIntegrator m_CurrentRTEParamSet;
        private PSetRTEIntegrator m_OriginalRTEParamSet;
        /// <summary>
        /// ChemStation set pair, kept in slot 2 of m_PSets and shared by the ChemStation events and
        /// settings controls.
        /// </summary>
        private PSetChemStationIntegratorSettings m_Current12ToneParamSet;
        private PSetChemStationIntegratorSettings m_Original12ToneParamSet;
        private RTEIntegratorUIControl2 m_RTEIntegratorUIControl2;
        private TwelveToneIntegratorControl m_12ToneEventsControl;
        private TwelveToneIntegratorSettingsControl m_12ToneSettingControl;
        /// <summary>
        /// Genie set pair, kept in slot 3 of m_PSets and passed to m_GenieIntegratorControl.
        /// </summary>
        private PSetGenieIntegratorSettings m_GenieIntegratorOriginalPset;
        private PSetGenieIntegratorSettings m_GenieIntegratorCurrentPset;
        private GenieIntegratorUIControl m_GenieIntegratorControl;
        private bool m_EventRaised;
        /// <summary>
        /// Holds the error, warning and change icons under resource string keys; tab pages pick one
        /// of them through ImageKey.
        /// </summary>
        private ImageList m_imageList;
        /// <summary>
        /// Entry i of this array is the algorithm behind item i of m_cmbIntegrator, so the list and
        /// this array must keep the same order. It is only assigned when a selection set arrives
        /// through ParameterSets.
        /// </summary>
        IntegratorAlgorithm[] m_AllowedAlgorithms;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox m_cmbIntegrator;
        private System.Windows.Forms.TabControl m_TabControl;
        private System.Windows.Forms.TabPage m_GeneralIntegratorTab;
        private System.Windows.Forms.TabPage m_EventsTab;
        private System.Windows.Forms.TabPage m_12ToneOptions;
        private System.Windows.Forms.TabPage m_EmptyTab;
        private System.Windows.Forms.Label m_lblEmpty;
        private System.Windows.Forms.TabPage m_GenieTab;
        List<string> m_ListOfKeys = new List<string>();
        List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Starts as true, and is copied onto a child control when that child's algorithm is
        /// selected or when the control is repopulated.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// The order of steps matters here. InitializeComponent creates the tab pages, Init parents
        /// the children onto them, and the image list must exist before UpdateTabIconDisplay
        /// assigns image keys to those pages.
        /// </summary>
        public IntegratorChoiceUIControl()
        {
            InitializeComponent();
            Init();
            if (m_imageList == null)
            {
                m_imageList = new ImageList();
                m_imageList.Images.Add(Properties.Resources.String_erroricon, Properties.Resources.erroricon);
                m_imageList.Images.Add(Properties.Resources.String_warningicon, Properties.Resources.warningicon);
                m_imageList.Images.Add(Properties.Resources.String_changeicon, Properties.Resources.changeicon);
            }
            m_TabControl.ImageList = m_imageList;
            UpdateTabIconDisplay();

            AssociateTagAndEvents();

            // Four slots: 0 for the selection set, 1 for RTE, 2 for ChemStation and 3 for Genie.
            // The slots are filled field by field by the set* methods below without any element
            // being constructed first.
            m_PSets = new PSetReferences[4];

            groupBox1.Text = Properties.Resources.IntegratorSelection;
            groupBox1.Text = Properties.Resources.IntegratorSelection;
            m_GeneralIntegratorTab.Text = Properties.Resources.Options;
            m_12ToneOptions.Text = Properties.Resources.Options;
            m_EventsTab.Text = Properties.Resources.Events;
            m_GenieTab.Text = Properties.Resources.Options;
            m_EmptyTab.Text = Properties.Resources.Options;
            m_lblEmpty.Text = Properties.Resources.ParamLessInt;
        }

        #endregion Constructor, Dispose etc

        #region IParamControl Members
        /// <summary>
        /// Runs this control's own forced validation first, then the forced validation of every
        /// child, whichever algorithm is selected.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            DoForcedValidation();
            ((IParamControl)m_RTEIntegratorUIControl2).ForceValidation();
            ((IParamControl)m_12ToneEventsControl).ForceValidation();
            ((IParamControl)m_12ToneSettingControl).ForceValidation();
            ((IParamControl)m_GenieIntegratorControl).ForceValidation();
        }

        /// <summary>
        /// True only when this control and all four children report their sets as equal. The
        /// &amp;&amp; chain stops asking the remaining children at the first one that reports a
        /// difference.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (AreAllParameterSetsEqual() && ((IParamControl)m_RTEIntegratorUIControl2).AreParameterSetsEqual() && ((IParamControl)m_12ToneEventsControl).AreParameterSetsEqual() && ((IParamControl)m_12ToneSettingControl).AreParameterSetsEqual() && ((IParamControl)m_GenieIntegratorControl).AreParameterSetsEqual())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The UI is repopulated and reselected only when SetParameterSetsToDefault reports
        /// success; otherwise the display is left as it was.
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (SetParameterSetsToDefault())
                {
                    PopulateUIControl();
                    SetIntegratorSelectionUI();
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Returns the first non-empty message, in this order: this control's own message, then
        /// RTE, ChemStation events, ChemStation settings and Genie. When none of them has a
        /// message, it returns an empty string.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                if (!String.IsNullOrEmpty(this.m_ErrorInfo))
                {
                    // This control does validation. Return this message first.
                    return this.m_ErrorInfo;
                }
                if (((IParamControl)m_RTEIntegratorUIControl2).ErrorMessage != "" && ((IParamControl)m_RTEIntegratorUIControl2).ErrorMessage != null)
                {
                    return ((IParamControl)m_RTEIntegratorUIControl2).ErrorMessage;
                }

                if (((IParamControl)m_12ToneEventsControl).ErrorMessage != "" && ((IParamControl)m_12ToneEventsControl).ErrorMessage != null)
                {
                    return ((IParamControl)m_12ToneEventsControl).ErrorMessage;
                }

                if (((IParamControl)m_12ToneSettingControl).ErrorMessage != "" && ((IParamControl)m_12ToneSettingControl).ErrorMessage != null)
                {
                    return ((IParamControl)m_12ToneSettingControl).ErrorMessage;
                }

                if (((IParamControl)m_GenieIntegratorControl).ErrorMessage != "" && ((IParamControl)m_GenieIntegratorControl).ErrorMessage != null)
                {
                    return ((IParamControl)m_GenieIntegratorControl).ErrorMessage;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Valid only when this control's own check and all four children's checks pass; evaluation
        /// stops at the first failure.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (AreCurrentSetsValid() && ((IParamControl)m_RTEIntegratorUIControl2).IsCurrentSetValid() && ((IParamControl)m_12ToneEventsControl).IsCurrentSetValid() && ((IParamControl)m_12ToneSettingControl).IsCurrentSetValid() && ((IParamControl)m_GenieIntegratorControl).IsCurrentSetValid())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The children are reset even when ResetUIControl returns false. When it returns true,
        /// PopulateUIControl reassigns the children's sets before their own Reset runs.
        /// </summary>
        void IParamControl.Reset()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (ResetUIControl())
            {
                PopulateUIControl();
                SetIntegratorSelectionUI();
                CheckForChangesAndSetIcon();
            }
            ((IParamControl)m_RTEIntegratorUIControl2).Reset();
            ((IParamControl)m_12ToneEventsControl).Reset();
            ((IParamControl)m_12ToneSettingControl).Reset();
            ((IParamControl)m_GenieIntegratorControl).Reset();
        }

        /// <summary>
        /// The getter returns the same four-slot array that the setter fills.
        /// </summary>
        Agilent.MassSpectrometry.DataAnalysis.PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored completely and the previous sets stay in place.
                if (value != null)
                {

                    PSetRTEIntegrator originalRTEPset = null;
                    PSetIntegratorSelection originalIntSelectPset = null;
                    PSetChemStationIntegratorSettings original12TonePset = null;
                    PSetGenieIntegratorSettings genieIntegratorSettings = null;
                    EnumParameter<IntegratorAlgorithm> pSetIntegratorAlgEnumParam;

                    // Each reference is classified by the type of its OriginalPSet; a reference
                    // that matches none of the four types is skipped. A later reference of the
                    // same type overwrites the earlier one in its slot.
                    foreach (PSetReferences pRef in value)
                    {
                        originalRTEPset = pRef.OriginalPSet as PSetRTEIntegrator;
                        if (originalRTEPset != null)
                        {
                            setRTEParameterSets(pRef);
                        }

                        originalIntSelectPset = pRef.OriginalPSet as PSetIntegratorSelection;
                        if (originalIntSelectPset != null)
                        {
                            setIntSelectParameterSets(pRef);
                            pSetIntegratorAlgEnumParam = originalIntSelectPset[PSetIntegratorSelection.KeyIntegratorAlgorithm] as EnumParameter<IntegratorAlgorithm>;
                            // When the enum parameter restricts its values, the list offers
                            // exactly those choices in their given order; otherwise it offers the
                            // fixed list below.
                            if (pSetIntegratorAlgEnumParam.RestrictValueToChoices)
                            {
                                m_AllowedAlgorithms = pSetIntegratorAlgEnumParam.ValueChoices;
                            }
                            else
                            {
                                // Twelve algorithms, with ChemStation at index 1. That position is
                                // the fallback that SetIntegratorSelectionUI picks for an
                                // algorithm missing from the list.
                                m_AllowedAlgorithms = new IntegratorAlgorithm[]{IntegratorAlgorithm.RTE, 
                                                        IntegratorAlgorithm.ChemStation, 
                                                        IntegratorAlgorithm.Advanced, 
                                                        IntegratorAlgorithm.PrepHelper, 
                                                        IntegratorAlgorithm.Inverting, 
                                                        IntegratorAlgorithm.ReportList,
                                                        IntegratorAlgorithm.NewQualMethReportList,
                                                        IntegratorAlgorithm.Genie,
                                                        IntegratorAlgorithm.ValleyForge,
                                                        IntegratorAlgorithm.SystemSuitability, 
                                                        IntegratorAlgorithm.MSRefinery, 
                                                        IntegratorAlgorithm.GreenBean};
                            }
                        }

                        original12TonePset = pRef.OriginalPSet as PSetChemStationIntegratorSettings;
                        if (original12TonePset != null)
                        {
                            set12ToneParameterSets(pRef);
                        }
                        genieIntegratorSettings = pRef.OriginalPSet as PSetGenieIntegratorSettings;
                        if (genieIntegratorSettings != null)
                        {
                            setGenieParameterSets(pRef);
                        }
                    }

                    // The change handler is detached while the list is refilled and selected. This
                    // keeps the clearing and filling of items from writing an index back into the
                    // current selection set.
                    DisableEventHandlers();
                    PopulateIntegratorCombo();
                    SetIntegratorSelectionUI();
                    PopulateUIControl();
                    EnableEventHandlers();
                    m_EventRaised = false;
                }
            }
        }

        bool IParamControl.ShowErrorProviderIcons
        {
            get { return this.m_ShowErrorProviderIcons; }
            set { this.m_ShowErrorProviderIcons = value; }
        }

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Both selection sets must be non-null. A differing algorithm gets the change-provider
        /// icon and a tooltip naming the original value; a matching one has both cleared.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            if (m_IntSelCurrentPSet.IntegratorAlgorithm != m_IntSelOriginalPSet.IntegratorAlgorithm)
            {
                string origValue = BaseUtilities.GetEnumString(m_IntSelOriginalPSet.IntegratorAlgorithm, true);
                m_ChangeProvider.SetError(m_cmbIntegrator, string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, origValue));
                UIControlUtilities.SetToolTip(m_ToolTip, m_cmbIntegrator, string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, origValue));
            }
            else
            {
                UIControlUtilities.ClearProvider(m_cmbIntegrator, m_ChangeProvider);
                UIControlUtilities.SetToolTip(m_ToolTip, m_cmbIntegrator, String.Empty);
            }
        }
        #endregion IParamControl Members

        #region Private methods
        /// <summary>
        /// Timer ticks go to m_Timer_Tick, and mouse presses on the group box are re-raised as this
        /// control's own MouseDown.
        /// </summary>
        private void AssociateTagAndEvents()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                m_Timer.Tick += new EventHandler(m_Timer_Tick);
                groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void EnableEventHandlers()
        {
            this.m_cmbIntegrator.SelectedIndexChanged += new EventHandler(m_cmbIntegrator_SelectedIndexChanged);
        }

        private void DisableEventHandlers()
        {
            this.m_cmbIntegrator.SelectedIndexChanged -= new EventHandler(m_cmbIntegrator_SelectedIndexChanged);
        }

        /// <summary>
        /// Item i shows the display string of m_AllowedAlgorithms[i], which keeps the list index
        /// and the array index in step.
        /// </summary>
        private void PopulateIntegratorCombo()
        {
            m_cmbIntegrator.Items.Clear();
            foreach (IntegratorAlgorithm thisAlg in m_AllowedAlgorithms)
            {
                m_cmbIntegrator.Items.Add(BaseUtilities.GetEnumString(thisAlg, true));
            }
        }

        /// <summary>
        /// Does nothing until a current selection set exists. Otherwise it looks up the current
        /// algorithm's index in the allowed list and selects it.
        /// </summary>
        private void SetIntegratorSelectionUI()
        {
            if (m_IntSelCurrentPSet != null)
            {
                IntegratorAlgorithm selIntegrator = m_IntSelCurrentPSet.IntegratorAlgorithm;

                int index = -1;
                for (int i = 0; i < m_AllowedAlgorithms.Length; i++)
                {
                    if (selIntegrator == m_AllowedAlgorithms[i])
                    {
                        index = i;
                        break;
                    }
                }
                // An algorithm that is not among the allowed ones falls back to the second entry, or
                // the last one when fewer than two are allowed.
                // With the unrestricted list, that is ChemStation. If the handler is attached at
                // this point, as when called from Default, the change event also writes the
                // fallback into the current set.
                if (index < 0)
                {
                    // Worked example: with allowed [RTE, Genie, MSRefinery] and a current value of
                    // ChemStation, the index is -1, so Min(1, 2) = 1 selects Genie. With [RTE]
                    // alone, Min(1, 0) = 0, and with an empty list, Min(1, -1) = -1.
                    index = Math.Min(1, m_AllowedAlgorithms.Length - 1);
                }

                // Setting SelectedIndex raises SelectedIndexChanged whenever the index changes and
                // the handler is attached.
                m_cmbIntegrator.SelectedIndex = index;
                SetIntegratorStateBasedOnSelection();
                CheckForChangesAndSetIcon();
            }
        }

        /// <summary>
        /// Selects the display string of the current algorithm and passes the error-icon setting
        /// only to the children of that algorithm. Any algorithm other than the five named here
        /// selects the string for None. The tab pages are then rebuilt.
        /// </summary>
        private void SetIntegratorStateBasedOnSelection()
        {
            if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.RTE)
            {
                m_cmbIntegrator.SelectedItem = BaseUtilities.GetEnumString(IntegratorAlgorithm.RTE, true);
                ((IParamControl)m_RTEIntegratorUIControl2).ShowErrorProviderIcons = this.m_ShowErrorProviderIcons;
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.ChemStation)
            {
                m_cmbIntegrator.SelectedItem = BaseUtilities.GetEnumString(IntegratorAlgorithm.ChemStation, true);
                ((IParamControl)m_12ToneEventsControl).ShowErrorProviderIcons = this.m_ShowErrorProviderIcons;
                ((IParamControl)m_12ToneSettingControl).ShowErrorProviderIcons = this.m_ShowErrorProviderIcons;
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.Genie)
            {
                m_cmbIntegrator.SelectedItem = BaseUtilities.GetEnumString(IntegratorAlgorithm.Genie, true);
                ((IParamControl)m_GenieIntegratorControl).ShowErrorProviderIcons = this.m_ShowErrorProviderIcons;
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.MSRefinery)
            {
                m_cmbIntegrator.SelectedItem = BaseUtilities.GetEnumString(IntegratorAlgorithm.MSRefinery, true);
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.GreenBean)
            {
                m_cmbIntegrator.SelectedItem = BaseUtilities.GetEnumString(IntegratorAlgorithm.GreenBean, true);
            }
            else
            {
                m_cmbIntegrator.SelectedItem = BaseUtilities.GetEnumString(IntegratorAlgorithm.None, true);
            }

            UpdateTabPages();
        }

        /// <summary>
        /// Fills slot 0 only when the original set really is a selection set. The current set is
        /// cast with as, so a current set of another type leaves null in the slot.
        /// </summary>
        private void setIntSelectParameterSets(PSetReferences pRef)
        {
            m_IntSelOriginalPSet = pRef.OriginalPSet as PSetIntegratorSelection;
            if (m_IntSelOriginalPSet != null)
            {
                m_IntSelCurrentPSet = pRef.CurrentPSet as PSetIntegratorSelection;
                m_PSets[0].CurrentPSet = m_IntSelCurrentPSet;
                m_PSets[0].OriginalPSet = m_IntSelOriginalPSet;
            }
        }

        /// <summary>
        /// Same pattern as the selection set, for slot 1 and the RTE sets.
        /// </summary>
        private void setRTEParameterSets(PSetReferences pRef)
        {
            m_OriginalRTEParamSet = pRef.OriginalPSet as PSetRTEIntegrator;
            if (m_OriginalRTEParamSet != null)
            {
                m_CurrentRTEParamSet = pRef.CurrentPSet as PSetRTEIntegrator;
                m_PSets[1].CurrentPSet = m_CurrentRTEParamSet;
                m_PSets[1].OriginalPSet = m_OriginalRTEParamSet;
            }
        }

        /// <summary>
        /// Same pattern, for slot 2 and the ChemStation sets.
        /// </summary>
        private void set12ToneParameterSets(PSetReferences pRef)
        {
            m_Original12ToneParamSet = pRef.OriginalPSet as PSetChemStationIntegratorSettings;
            if (m_Original12ToneParamSet != null)
            {
                m_Current12ToneParamSet = pRef.CurrentPSet as PSetChemStationIntegratorSettings;
                m_PSets[2].CurrentPSet = m_Current12ToneParamSet;
                m_PSets[2].OriginalPSet = m_Original12ToneParamSet;
            }
        }

        /// <summary>
        /// Same pattern, for slot 3 and the Genie sets.
        /// </summary>
        private void setGenieParameterSets(PSetReferences pRef)
        {
            m_GenieIntegratorOriginalPset = pRef.OriginalPSet as PSetGenieIntegratorSettings;
            if (m_GenieIntegratorOriginalPset != null)
            {
                m_GenieIntegratorCurrentPset = pRef.CurrentPSet as PSetGenieIntegratorSettings;
                m_PSets[3].CurrentPSet = m_GenieIntegratorCurrentPset;
                m_PSets[3].OriginalPSet = m_GenieIntegratorOriginalPset;
            }
        }

        /// <summary>
        /// Each child fills its own tab page. UpdateTabPageIcon later relies on this Parent link to
        /// find the tab header belonging to a child.
        /// </summary>
        private void Init()
        {
            m_RTEIntegratorUIControl2 = new RTEIntegratorUIControl2();
            m_RTEIntegratorUIControl2.Parent = m_GeneralIntegratorTab;
            m_RTEIntegratorUIControl2.Dock = DockStyle.Fill;
            m_RTEIntegratorUIControl2.BorderStyle = BorderStyle.None;
            AddUIParamControlsToList(m_RTEIntegratorUIControl2);

            m_12ToneEventsControl = new TwelveToneIntegratorControl();
            m_12ToneEventsControl.Parent = m_EventsTab;
            m_12ToneEventsControl.Dock = DockStyle.Fill;
            m_12ToneEventsControl.BorderStyle = BorderStyle.None;
            AddUIParamControlsToList(m_12ToneEventsControl);

            m_12ToneSettingControl = new TwelveToneIntegratorSettingsControl();
            m_12ToneSettingControl.Parent = m_12ToneOptions;
            m_12ToneSettingControl.Dock = DockStyle.Fill;
            m_12ToneSettingControl.BorderStyle = BorderStyle.None;
            AddUIParamControlsToList(m_12ToneSettingControl);

            m_GenieIntegratorControl = new GenieIntegratorUIControl();
            m_GenieIntegratorControl.Parent = m_GenieTab;
            m_GenieIntegratorControl.Dock = DockStyle.Fill;
            m_GenieIntegratorControl.BorderStyle = BorderStyle.None;
            AddUIParamControlsToList(m_GenieIntegratorControl);
        }

        /// <summary>
        /// Registers the child with the base class and, when the child implements IIndicatorIcon,
        /// subscribes to its icon-change event so the tab icons stay current.
        /// </summary>
        private void AddUIParamControlsToList(BaseUIParamControl paramControl)
        {
            AddChildUIParamControl(paramControl);
            IIndicatorIcon iIndicatorIcon = paramControl as IIndicatorIcon;
            if (iIndicatorIcon != null)
            {
                iIndicatorIcon.IndicatorIconChangeEvent += new EventHandler(OnParamControl_IndicatorIconChangeEvent);
            }
        }

        /// <summary>
        /// The handler is detached only around the RTE selection, so that this assignment does not
        /// write into the current set. Each child then gets a fresh one-element array copied from
        /// its slot, and both ChemStation children receive the same array instance.
        /// </summary>
        private void PopulateUIControl()
        {
            DisableEventHandlers();
            if (m_IntSelCurrentPSet != null && m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.RTE)
            {
                m_cmbIntegrator.SelectedItem = BaseUtilities.GetEnumString(IntegratorAlgorithm.RTE, true);
            }

            EnableEventHandlers();
            ((IParamControl)m_RTEIntegratorUIControl2).ShowErrorProviderIcons = this.m_ShowErrorProviderIcons;

            if (m_PSets != null)
            {
                // Set the RTE Parameter Sets
                PSetReferences[] rtePSets = new PSetReferences[1];
                rtePSets[0].OriginalPSet = m_PSets[1].OriginalPSet;
                rtePSets[0].CurrentPSet = m_PSets[1].CurrentPSet;
                ((IParamControl)m_RTEIntegratorUIControl2).ParameterSets = rtePSets;

                ((IParamControl)m_12ToneEventsControl).ShowErrorProviderIcons = this.m_ShowErrorProviderIcons;
                ((IParamControl)m_12ToneSettingControl).ShowErrorProviderIcons = this.m_ShowErrorProviderIcons;
                // Set the 12Tone Parameter Sets
                PSetReferences[] tonePSets;
                tonePSets = new PSetReferences[1];
                tonePSets[0].OriginalPSet = m_PSets[2].OriginalPSet;
                tonePSets[0].CurrentPSet = m_PSets[2].CurrentPSet;
                ((IParamControl)m_12ToneEventsControl).ParameterSets = tonePSets;
                ((IParamControl)m_12ToneSettingControl).ParameterSets = tonePSets;

                // Set the Genie Parameter Sets
                PSetReferences[] generalGeniePSets;
                generalGeniePSets = new PSetReferences[1];
                generalGeniePSets[0].OriginalPSet = m_PSets[3].OriginalPSet;
                generalGeniePSets[0].CurrentPSet = m_PSets[3].CurrentPSet;
                ((IParamControl)m_GenieIntegratorControl).ParameterSets = generalGeniePSets;
            }
            UpdateTabPages();
        }

        /// <summary>
        /// Clears every page first, then adds the pages for the current algorithm. RTE gets one
        /// Options tab, ChemStation gets Options and Events, and Genie gets its own Options tab.
        /// MSRefinery and GreenBean hide the whole tab control, and any other algorithm ends with
        /// no pages.
        /// </summary>
        private void UpdateTabPages()
        {
            m_TabControl.TabPages.Clear();

            if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.RTE)
            {
                m_TabControl.Visible = true;
                if (!m_TabControl.TabPages.Contains(m_GeneralIntegratorTab))
                {
                    m_TabControl.TabPages.Add(m_GeneralIntegratorTab);
                }
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.ChemStation)
            {
                m_TabControl.Visible = true;
                if (!m_TabControl.TabPages.Contains(m_12ToneOptions))
                {
                    m_TabControl.TabPages.Add(m_12ToneOptions);
                }

                if (!m_TabControl.TabPages.Contains(m_EventsTab))
                {
                    m_TabControl.TabPages.Add(m_EventsTab);
                }
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.Genie)
            {
                m_TabControl.Visible = true;
                if (!m_TabControl.TabPages.Contains(m_GenieTab))
                {
                    m_TabControl.TabPages.Add(m_GenieTab);
                }
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.MSRefinery || m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.GreenBean)
            {
                // Do not display tabs for these types.
                m_TabControl.Visible = false;
            }
            else
            {
                m_TabControl.Visible = true;
                if (m_TabControl.TabPages.Contains(m_GeneralIntegratorTab))
                {
                    m_TabControl.TabPages.Remove(m_GeneralIntegratorTab);
                }
            }
            // Focus is moved back to the list, so the user stays on the selector after the tabs
            // are rebuilt.
            if (!m_cmbIntegrator.Focused)
            {
                m_cmbIntegrator.Focus();
            }
            // When no page was added, the empty tab with its parameterless-integrator label is
            // shown. This also happens while the tab control is hidden.
            if (m_TabControl.TabCount == 0)
            {
                m_TabControl.TabPages.Add(this.m_EmptyTab);
            }
            // Tab pages take on this control's background colour.
            foreach (TabPage tabPage in m_TabControl.TabPages)
            {
                tabPage.BackColor = this.BackColor;
            }
        }

        /// <summary>
        /// The icons of all four children's pages are refreshed, including pages that are not
        /// currently shown. The null guard covers a call made before the tab control exists.
        /// </summary>
        private void UpdateTabIconDisplay()
        {
            if (m_TabControl == null)
            {
                return;
            }
            UpdateTabPageIcon(m_12ToneEventsControl);
            UpdateTabPageIcon(m_12ToneSettingControl);
            UpdateTabPageIcon(m_RTEIntegratorUIControl2);
            UpdateTabPageIcon(m_GenieIntegratorControl);
        }

        /// <summary>
        /// An error takes priority over a warning, and a warning over a change. For example, a
        /// child with both an error and a change message shows the error icon and the error text.
        /// With no message at all, both the icon and the tooltip are cleared.
        /// </summary>
        private void UpdateTabPageIcon(Control paramControl)
        {
            TabPage page = paramControl.Parent as TabPage;
            if (page != null)
            {
                IIndicatorIcon iIndicatorIcon = paramControl as IIndicatorIcon;
                // set error icon
                if (iIndicatorIcon.ErrorMessage.Length > 0)
                {
                    page.ImageKey = Properties.Resources.String_erroricon;
                    page.ToolTipText = iIndicatorIcon.ErrorMessage;
                    return;
                }
                // set warning icon
                else if (iIndicatorIcon.WarningMessage.Length > 0)
                {
                    page.ImageKey = Properties.Resources.String_warningicon;
                    page.ToolTipText = iIndicatorIcon.WarningMessage;
                    return;
                }
                // set change icon
                else if (iIndicatorIcon.ChangeMessage.Length > 0)
                {
                    page.ImageKey = Properties.Resources.String_changeicon;
                    page.ToolTipText = iIndicatorIcon.ChangeMessage;
                    return;
                }
                page.ImageKey = string.Empty;
                page.ToolTipText = string.Empty;
            }
        }

        #endregion Private methods

        #region Event Handlers
        /// <summary>
        /// Re-raises the group box's mouse press as this control's MouseDown event.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        /// <summary>
        /// Maps the list index straight into m_AllowedAlgorithms, writes that algorithm into the
        /// current selection set, rebuilds the tabs and updates the change marker.
        /// </summary>
        private void m_cmbIntegrator_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_IntSelCurrentPSet != null)
            {
                int index = m_cmbIntegrator.SelectedIndex;
                m_IntSelCurrentPSet.IntegratorAlgorithm = m_AllowedAlgorithms[index];
                SetIntegratorStateBasedOnSelection();
                CheckForChangesAndSetIcon();
            }
        }

        /// <summary>
        /// The base class's timer is stopped and disabled at its first tick, so it fires only once
        /// per start.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            m_Timer.Stop();
            m_Timer.Enabled = false;
        }

        // Subscribed to the IndicationIconChangeEvent fired by each of the controls that can
        // have an error, warning or change icon.
        private void OnParamControl_IndicatorIconChangeEvent(object sender, EventArgs e)
        {
            try
            {
                if (m_TabControl == null)
                {
                    return;
                }
                // Children can raise this event off the UI thread. In that case BeginInvoke queues
                // the same handler on this control's thread, and the tab icons are only touched
                // there. Exceptions are traced and rethrown.
                if (m_TabControl.InvokeRequired)
                {
                    EventHandler d = new EventHandler(OnParamControl_IndicatorIconChangeEvent);
                    try
                    {
                        this.BeginInvoke(d, new object[] { sender, e });
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                        throw;
                    }
                }
                else
                {
                    UpdateTabIconDisplay();
                }
            }
            catch (Exception ex2)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex2.Message);
                throw;
            }
        }

        // Passes the event on to the subscriber.
        private void OnPartialDataChangeEvent(object sender, EventArgs e)
        {
            // The event is raised asynchronously with this control as the sender and
            // EventArgs.Empty, so the original sender and arguments are not passed on.
            EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components, and it is disposed only on an
            // explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Event Handlers

        #region Component Designer generated code

        /// <summary>
        /// Layout and text come from the resource file. All five tab pages are added here, and
        /// UpdateTabPages replaces them with the set for the selected algorithm once sets arrive.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntegratorChoiceUIControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_cmbIntegrator = new System.Windows.Forms.ComboBox();
            this.m_TabControl = new System.Windows.Forms.TabControl();
            this.m_GeneralIntegratorTab = new System.Windows.Forms.TabPage();
            this.m_12ToneOptions = new System.Windows.Forms.TabPage();
            this.m_EventsTab = new System.Windows.Forms.TabPage();
            this.m_EmptyTab = new System.Windows.Forms.TabPage();
            this.m_lblEmpty = new System.Windows.Forms.Label();
            this.m_GenieTab = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.m_TabControl.SuspendLayout();
            this.m_EmptyTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_cmbIntegrator);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_cmbIntegrator
            // 
            this.m_cmbIntegrator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbIntegrator.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbIntegrator, "m_cmbIntegrator");
            this.m_cmbIntegrator.Name = "m_cmbIntegrator";
            // 
            // m_TabControl
            // 
            this.m_TabControl.Controls.Add(this.m_GeneralIntegratorTab);
            this.m_TabControl.Controls.Add(this.m_12ToneOptions);
            this.m_TabControl.Controls.Add(this.m_EventsTab);
            this.m_TabControl.Controls.Add(this.m_EmptyTab);
            this.m_TabControl.Controls.Add(this.m_GenieTab);
            resources.ApplyResources(this.m_TabControl, "m_TabControl");
            this.m_TabControl.Name = "m_TabControl";
            this.m_TabControl.SelectedIndex = 0;
            // 
            // m_GeneralIntegratorTab
            // 
            resources.ApplyResources(this.m_GeneralIntegratorTab, "m_GeneralIntegratorTab");
            this.m_ErrorProvider.SetIconAlignment(this.m_GeneralIntegratorTab, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_GeneralIntegratorTab.IconAlignment"))));
            this.m_GeneralIntegratorTab.Name = "m_GeneralIntegratorTab";
            this.m_GeneralIntegratorTab.UseVisualStyleBackColor = true;
            // 
            // m_12ToneOptions
            // 
            resources.ApplyResources(this.m_12ToneOptions, "m_12ToneOptions");
            this.m_12ToneOptions.Name = "m_12ToneOptions";
            this.m_12ToneOptions.UseVisualStyleBackColor = true;
            // 
            // m_EventsTab
            // 
            resources.ApplyResources(this.m_EventsTab, "m_EventsTab");
            this.m_EventsTab.Name = "m_EventsTab";
            this.m_EventsTab.UseVisualStyleBackColor = true;
            // 
            // m_EmptyTab
            // 
            this.m_EmptyTab.Controls.Add(this.m_lblEmpty);
            resources.ApplyResources(this.m_EmptyTab, "m_EmptyTab");
            this.m_EmptyTab.Name = "m_EmptyTab";
            this.m_EmptyTab.UseVisualStyleBackColor = true;
            // 
            // m_lblEmpty
            // 
            resources.ApplyResources(this.m_lblEmpty, "m_lblEmpty");
            this.m_lblEmpty.Name = "m_lblEmpty";
            // 
            // m_GenieTab
            // 
            this.m_ErrorProvider.SetIconAlignment(this.m_GenieTab, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_GenieTab.IconAlignment"))));
            resources.ApplyResources(this.m_GenieTab, "m_GenieTab");
            this.m_GenieTab.Name = "m_GenieTab";
            this.m_GenieTab.UseVisualStyleBackColor = true;
            // 
            // IntegratorChoiceUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_TabControl);
            this.Controls.Add(this.groupBox1);
            this.Name = "IntegratorChoiceUIControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.m_TabControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.m_TabControl.ResumeLayout(false);
            this.m_EmptyTab.ResumeLayout(false);
            this.m_EmptyTab.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
