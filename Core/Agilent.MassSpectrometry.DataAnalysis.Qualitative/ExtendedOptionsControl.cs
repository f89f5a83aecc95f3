/*
 * Hosts the export options for two parameter sets: the export destination, which the BaseExportUI
 * base class edits, and the inclusion-list settings, which this control edits through two combo
 * boxes and three radio buttons. The ParameterSets setter sorts the incoming sets by type into two
 * slots and keeps the inclusion-list pair in fields. It then fills the controls, marks changed
 * values and validates. Each user edit writes into the current inclusion-list set and then reruns
 * the change-icon and validation passes. Default and Reset run the same refresh sequence after the
 * base class has replaced the values.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class ExtendedOptionsControl : BaseExportUI, IParamControl
    {
        #region Member Variables

        // Local Instances of our Parameter Sets
        private PSetExportDestination m_OriginalParamSet;
        /// <summary>
        /// Current export-destination set; it also fills slot 0 of m_PSets once ParameterSets has
        /// matched it.
        /// </summary>
        private PSetExportDestination m_CurrentParamSet;
        /// <summary>
        /// Snapshot of the inclusion-list values as supplied; CheckForChangesAndSetIcon compares
        /// against it and shows its values in the change tooltips.
        /// </summary>
        private PSetExportInclusionList m_OriginalPSetExportInclusionList;
        /// <summary>
        /// Working inclusion-list set that the event handlers write into; it must be non-null
        /// before validation or change checks run.
        /// </summary>
        private PSetExportInclusionList m_CurrentPSetExportInclusionList;
        /// <summary>
        /// Only stored and returned by the ShowErrorProviderIcons property.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        private bool m_EventRaised = false;

        // The list of keys that the Error and Change Providers use to associate Controls with 
        // Parameter objects within the Parameter Sets.
        private List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// Passed together with m_ListOfKeys to the validation helper when the inclusion-list set
        /// validates; it holds five controls against three keys because three radio buttons share
        /// one key.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first, because the tagging and handler wiring below use the
        /// controls it creates. The two-slot array holds the destination pair in slot 0 and the
        /// inclusion-list pair in slot 1, and the ParameterSets setter fills it.
        /// </summary>
        public ExtendedOptionsControl()
        {
            this.InitializeComponent();

            this.AssociateControlsWithParameters();
            this.EnableEventHandlers();

            //
            // Load the Parameter Sets
            // 
            this.m_PSets = new PSetReferences[2];

        }

        #endregion Constructors

        #region DataMembers

        /// <summary>
        /// Trace output is written only when this switch's level, set through the configuration by
        /// the name "ExtendedOptionsControl", is at least Info.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ExtendedOptionsControl", "ExtendedOptionsControl debugging");

        #endregion DataMembers

        #region IParamControl Members

        /// <summary>
        /// Delegates the original-versus-current comparison of every set to the base class.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// This control exposes its sets through ParameterSets instead of this single-set property,
        /// so the getter yields null and assignments are discarded.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// The UI is refreshed only when the base reports that defaults were applied. Errors are
        /// cleared before validation, so stale error icons go away and are then rebuilt from the
        /// default values.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (base.SetParameterSetsToDefault())
            {
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ResetErrorState();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Text that ValidateCurrentParameterSet collects through the ref argument passed to
        /// ProcessInvalidParameter.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        void IParamControl.ForceValidation()
        {
            base.DoForcedValidation();
        }

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreCurrentSetsValid();
        }

        IParameterSet IParamControl.OriginalParameterSet
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// The getter returns this control's own two-slot array, not the array that was assigned.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null assignment is ignored, and the earlier sets stay in place.
                if (value != null)
                {
                    base.ParameterSets = value;
                    PSetExportDestination originalPSetExportDestination = null;
                    PSetExportDestination currentPSetExportDestination = null;
                    PSetExportInclusionList originalPSetExportInclusionList = null;
                    PSetExportInclusionList currentPSetExportInclusionList = null;

                    // Each entry is classified by the type of its original set and is accepted
                    // only when its current set has the same type. For example, [{destOrig,
                    // destCur}, {inclOrig, inclCur}] fills slot 0 and then slot 1. If several
                    // entries share a type, the last one wins.
                    foreach (PSetReferences set in value)
                    {
                        originalPSetExportDestination = set.OriginalPSet as PSetExportDestination;
                        originalPSetExportInclusionList = set.OriginalPSet as PSetExportInclusionList;
                        if (originalPSetExportDestination != null)
                        {
                            currentPSetExportDestination = set.CurrentPSet as PSetExportDestination;
                            if (currentPSetExportDestination != null)
                            {
                                this.m_OriginalParamSet = originalPSetExportDestination;
                                this.m_CurrentParamSet = currentPSetExportDestination;
                                this.m_PSets[0].OriginalPSet = this.m_OriginalParamSet;
                                this.m_PSets[0].CurrentPSet = this.m_CurrentParamSet;
                            }
                        }
                        if (originalPSetExportInclusionList != null)
                        {
                            currentPSetExportInclusionList = set.CurrentPSet as PSetExportInclusionList;
                            if (currentPSetExportInclusionList != null)
                            {
                                m_OriginalPSetExportInclusionList = originalPSetExportInclusionList;
                                m_CurrentPSetExportInclusionList = currentPSetExportInclusionList;
                                m_PSets[1].OriginalPSet = m_OriginalPSetExportInclusionList;
                                m_PSets[1].CurrentPSet = m_CurrentPSetExportInclusionList;
                            }
                        }
                    }
                    // The fields are not cleared first, so a type missing from the new array keeps
                    // its earlier set. The refresh waits until both current sets are known,
                    // because every step below reads both.
                    if (m_CurrentPSetExportInclusionList != null && m_CurrentParamSet != null)
                    {
                        this.PopulateUIControl();
                        this.CheckForChangesAndSetIcon();
                        this.ValidateCurrentParameterSet();
                        this.m_EventRaised = false;
                    }
                }
            }
        }

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// The same refresh sequence as Default, run only when the base reports that it restored
        /// the original values.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (base.ResetUIControl())
            {
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ResetErrorState();
                this.ValidateCurrentParameterSet();
            }
        }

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
        #endregion IParamControl Members

        #region Private Methods

        /// <summary>
        /// Each control's Tag holds the parameter key it edits. All three radio buttons carry the
        /// format key because together they choose one enum value.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_cmbBoxSortExclusionListBy.Tag = PSetExportInclusionList.KeySortExclusionListBy;
            m_cmbBoxSortOrder.Tag = PSetExportInclusionList.KeySortAscending;
            m_radioBtnAutoMsMsPreferred.Tag = PSetExportInclusionList.KeyExpInclusionListFormat;
            m_radioBtnAutoMsMsExclusion.Tag = PSetExportInclusionList.KeyExpInclusionListFormat;
            m_radioBtnTargetedMsMsInclusion.Tag = PSetExportInclusionList.KeyExpInclusionListFormat;

            m_ListOfKeys.Add(PSetExportInclusionList.KeySortExclusionListBy);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyExpInclusionListFormat);
            m_ListOfKeys.Add(PSetExportInclusionList.KeySortAscending);
            
            m_ListOfControls.Add(m_cmbBoxSortExclusionListBy);
            m_ListOfControls.Add(m_radioBtnAutoMsMsPreferred);
            m_ListOfControls.Add(m_radioBtnAutoMsMsExclusion);
            m_ListOfControls.Add(m_radioBtnTargetedMsMsInclusion);
            m_ListOfControls.Add(m_cmbBoxSortOrder);
        }

        /// <summary>
        /// Each handler pushes a user edit into the current inclusion-list set. The group-box
        /// MouseDown handlers forward clicks to this control.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_cmbBoxSortExclusionListBy.SelectedIndexChanged += new EventHandler(m_cmbBoxSortExclusionListBy_SelectedIndexChanged);
            m_cmbBoxSortOrder.SelectedIndexChanged += new EventHandler(m_cmbBoxSortOrder_SelectedIndexChanged);
            m_radioBtnAutoMsMsPreferred.Click += new EventHandler(m_radioBtnAutoMsMsPreferred_Click);
            m_radioBtnAutoMsMsExclusion.Click += new EventHandler(m_radioBtnAutoMsMsExclusion_Click);
            m_radioBtnTargetedMsMsInclusion.Click += new EventHandler(m_radioBtnTargetedMsMsInclusion_Click);
            m_grpBoxInclusionListFormat.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxPrecursorSortOrder.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegates compare equal when they have
        /// the same target and method.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_cmbBoxSortExclusionListBy.SelectedIndexChanged -= new EventHandler(m_cmbBoxSortExclusionListBy_SelectedIndexChanged);
            m_cmbBoxSortOrder.SelectedIndexChanged -= new EventHandler(m_cmbBoxSortOrder_SelectedIndexChanged);
            m_radioBtnAutoMsMsPreferred.Click -= new EventHandler(m_radioBtnAutoMsMsPreferred_Click);
            m_radioBtnAutoMsMsExclusion.Click -= new EventHandler(m_radioBtnAutoMsMsExclusion_Click);
            m_radioBtnTargetedMsMsInclusion.Click -= new EventHandler(m_radioBtnTargetedMsMsInclusion_Click);
            m_grpBoxInclusionListFormat.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxPrecursorSortOrder.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_Timer.Tick -= new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Expects both current sets to be loaded. The base first validates the destination set. If
        /// the inclusion-list set passes, the helper updates the providers for the listed controls.
        /// Otherwise each of the five controls is checked in turn, and any messages are appended to
        /// m_ErrorInfo.
        /// </summary>
        protected void ValidateCurrentParameterSet()
        {
            base.ValidateCurrentParameterSet();
            if (m_CurrentPSetExportInclusionList.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_cmbBoxSortExclusionListBy, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_radioBtnAutoMsMsPreferred, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_radioBtnAutoMsMsExclusion, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_radioBtnTargetedMsMsInclusion, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_cmbBoxSortOrder, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            }
        }

        /// <summary>
        /// Handlers are detached while the controls are filled, so that programmatic changes to the
        /// selection do not write back into the set or trigger icon and validation passes halfway
        /// through. They are reattached at the end.
        /// </summary>
        protected void PopulateUIControl()
        {
            if (m_CurrentParamSet != null && m_CurrentPSetExportInclusionList != null)
            {
                DisableEventHandlers();
                base.PopulateUIControl();
                m_cmbBoxSortExclusionListBy.Items.Clear();
                EnumParameter<ResultAttribute> sortByAttribute =
                    m_CurrentPSetExportInclusionList[PSetExportInclusionList.KeySortExclusionListBy] 
                    as EnumParameter<ResultAttribute>;
                // Items are added in ValueChoices order, so combo index i corresponds to
                // ValueChoices[i]. The SelectedIndexChanged handler relies on this order.
                for (int i = 0; i < sortByAttribute.ValueChoices.Length; ++i)
                {
                    m_cmbBoxSortExclusionListBy.Items.Add(
                        BaseUtilities.GetEnumString
                        (sortByAttribute.ValueChoices[i], true));
                }
                // In a DropDownList combo, setting Text selects the item with matching text, so
                // the current enum value becomes the selection.
                m_cmbBoxSortExclusionListBy.Text =
                      BaseUtilities.GetEnumString
                      (m_CurrentPSetExportInclusionList.SortExclusionListBy, true);

                m_cmbBoxSortOrder.Items.Clear();
                m_cmbBoxSortOrder.Items.Add(Resource1.ExtendedOptionsControl_Ascending);
                m_cmbBoxSortOrder.Items.Add(Resource1.ExtendedOptionsControl_Descending);
                // Index 0 is Ascending and index 1 is Descending, matching the order of the items
                // added just above.
                if (m_CurrentPSetExportInclusionList.SortAscending)
                {
                    m_cmbBoxSortOrder.SelectedIndex = 0;
                }
                else
                {
                    m_cmbBoxSortOrder.SelectedIndex = 1;
                }
                EnumParameter<ExportInclusionListFormat> exportFormat =
                    m_CurrentPSetExportInclusionList[PSetExportInclusionList.KeyExpInclusionListFormat] as
                    EnumParameter<ExportInclusionListFormat>;
                // A format value with no matching case leaves the radio buttons as they were.
                switch (exportFormat.Value)
                {
                    case ExportInclusionListFormat.AutoMsMsPreferred:
                        m_radioBtnAutoMsMsPreferred.Checked = true;
                        break;
                    case ExportInclusionListFormat.AutoMsMsExclusion:
                        m_radioBtnAutoMsMsExclusion.Checked = true;
                        break;
                    case ExportInclusionListFormat.TargetedMsMsInclusion:
                        m_radioBtnTargetedMsMsInclusion.Checked = true;
                        break;
                }
                EnableEventHandlers();
            }
        }

        /// <summary>
        /// For each of the three inclusion-list values, a difference from the original puts a
        /// change icon on the control, with the original value as the message. If SortAscending was
        /// originally true and is now false, the Ascending text becomes the message on
        /// m_cmbBoxSortOrder. An unchanged value clears the icons.
        /// </summary>
        protected void CheckForChangesAndSetIcon()
        {
            base.CheckForChangesAndSetIcon();
            string message = String.Empty;
            if (m_CurrentPSetExportInclusionList.SortExclusionListBy != m_OriginalPSetExportInclusionList.SortExclusionListBy)
            {
                message = BaseUtilities.GetEnumString
                    (m_OriginalPSetExportInclusionList.SortExclusionListBy, DataValueType.Either, StringType.Normal, StringCasing.Upper, true);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetExportInclusionList, m_OriginalPSetExportInclusionList, m_cmbBoxSortExclusionListBy, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, message, m_ToolTip);
            }
            else
            {
                ClearIcons(m_cmbBoxSortExclusionListBy);
            }
            if (m_CurrentPSetExportInclusionList.ExpInclusionListFormat != m_OriginalPSetExportInclusionList.ExpInclusionListFormat)
            {
                message = BaseUtilities.GetEnumString
                (m_OriginalPSetExportInclusionList.ExpInclusionListFormat, DataValueType.Either, StringType.Normal, StringCasing.Upper, true);
                // All three buttons are cleared first so that no icon stays on a button that was
                // checked earlier. The helper then receives all three buttons with the
                // original-format message.
                ClearIcons(m_radioBtnAutoMsMsPreferred);
                ClearIcons(m_radioBtnAutoMsMsExclusion);
                ClearIcons(m_radioBtnTargetedMsMsInclusion);
                RadioButton[] checkedBoxes = { m_radioBtnAutoMsMsPreferred, m_radioBtnAutoMsMsExclusion, m_radioBtnTargetedMsMsInclusion };
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(checkedBoxes, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, message, m_ToolTip);
            }
            else
            {
                ClearIcons(m_radioBtnAutoMsMsPreferred);
                ClearIcons(m_radioBtnAutoMsMsExclusion);
                ClearIcons(m_radioBtnTargetedMsMsInclusion);
            }
            if (m_CurrentPSetExportInclusionList.SortAscending != m_OriginalPSetExportInclusionList.SortAscending)
            {
                if (m_OriginalPSetExportInclusionList.SortAscending)
                {
                    message = Resource1.ExtendedOptionsControl_Ascending;
                }
                else
                {
                    message = Resource1.ExtendedOptionsControl_Descending;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetExportInclusionList, m_OriginalPSetExportInclusionList, m_cmbBoxSortOrder, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, message, m_ToolTip);
            }
            else
            {
                ClearIcons(m_cmbBoxSortOrder);

            }
        }

        /// <summary>
        /// The base clears the destination controls, and then the error provider is cleared on the
        /// five inclusion-list controls.
        /// </summary>
        private void ResetErrorState()
        {
            base.ResetErrorState();
            Control[] controlsToReset ={m_cmbBoxSortExclusionListBy, 
                                        m_cmbBoxSortOrder,
                                        m_radioBtnAutoMsMsExclusion,
                                        m_radioBtnAutoMsMsPreferred, 
                                        m_radioBtnTargetedMsMsInclusion};
            UIControlUtilities.ResetErrorState(controlsToReset, m_ErrorProvider);
        }

        #endregion Private Methods

        #region Event Handlers

        /// <summary>
        /// Maps the selected index back to the enum through ValueChoices, which relies on the item
        /// order built in PopulateUIControl.
        /// </summary>
        private void m_cmbBoxSortExclusionListBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnumParameter<ResultAttribute> precursorSortByAttribute =
                    m_CurrentPSetExportInclusionList[PSetExportInclusionList.KeySortExclusionListBy] as EnumParameter<ResultAttribute>;
            m_CurrentPSetExportInclusionList.SortExclusionListBy = precursorSortByAttribute.ValueChoices[m_cmbBoxSortExclusionListBy.SelectedIndex];
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// The choice is matched by the displayed resource text. If neither string matches,
        /// SortAscending is left unchanged, but icons and validation are still recomputed.
        /// </summary>
        private void m_cmbBoxSortOrder_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_cmbBoxSortOrder.Text.Equals(Resource1.ExtendedOptionsControl_Ascending))
            {
                m_CurrentPSetExportInclusionList.SortAscending = true;
            }
            else if (m_cmbBoxSortOrder.Text.Equals(Resource1.ExtendedOptionsControl_Descending))
            {
                m_CurrentPSetExportInclusionList.SortAscending = false;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Click fires only on user action here, so the chosen format is written directly and the
        /// icons and validation are refreshed.
        /// </summary>
        private void m_radioBtnAutoMsMsPreferred_Click(object sender, EventArgs e)
        {
            m_CurrentPSetExportInclusionList.ExpInclusionListFormat = ExportInclusionListFormat.AutoMsMsPreferred;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_radioBtnAutoMsMsExclusion_Click(object sender, EventArgs e)
        {
            m_CurrentPSetExportInclusionList.ExpInclusionListFormat = ExportInclusionListFormat.AutoMsMsExclusion;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_radioBtnTargetedMsMsInclusion_Click(object sender, EventArgs e)
        {
            m_CurrentPSetExportInclusionList.ExpInclusionListFormat = ExportInclusionListFormat.TargetedMsMsInclusion;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        #endregion Event Handlers

        #region Forwarding Event

        /// <summary>
        /// Raises this control's own MouseDown for clicks that land on either group box, so
        /// listeners attached to the control also see those clicks.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        #endregion Forwarding Event

        #region Dispose

        /// <summary>
        /// Releases the designer component container, if present, before the base disposes the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the two inclusion-list group boxes and their controls, and reapplies localized
        /// resources to the base-class destination controls. Layout is suspended on every container
        /// until all properties are set, then resumed, and the SetChildIndex calls fix the z-order
        /// of the group boxes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedOptionsControl));
            this.m_grpBoxInclusionListFormat = new System.Windows.Forms.GroupBox();
            this.m_radioBtnAutoMsMsPreferred = new System.Windows.Forms.RadioButton();
            this.m_radioBtnAutoMsMsExclusion = new System.Windows.Forms.RadioButton();
            this.m_radioBtnTargetedMsMsInclusion = new System.Windows.Forms.RadioButton();
            this.m_grpBoxPrecursorSortOrder = new System.Windows.Forms.GroupBox();
            this.m_cmbBoxSortOrder = new System.Windows.Forms.ComboBox();
            this.m_lblSortOrder = new System.Windows.Forms.Label();
            this.m_lblSortBy = new System.Windows.Forms.Label();
            this.m_lblSortExclusionListBy = new System.Windows.Forms.Label();
            this.m_cmbBoxSortExclusionListBy = new System.Windows.Forms.ComboBox();
            this.m_GrpBoxExportDest.SuspendLayout();
            this.m_GrpBoxOverwrite.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxInclusionListFormat.SuspendLayout();
            this.m_grpBoxPrecursorSortOrder.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_LblOneExportFile
            // 
            resources.ApplyResources(this.m_LblOneExportFile, "m_LblOneExportFile");
            // 
            // m_GrpBoxExportDest
            // 
            resources.ApplyResources(this.m_GrpBoxExportDest, "m_GrpBoxExportDest");
            // 
            // m_GrpBoxOverwrite
            // 
            resources.ApplyResources(this.m_GrpBoxOverwrite, "m_GrpBoxOverwrite");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            // 
            // m_grpBoxInclusionListFormat
            // 
            this.m_grpBoxInclusionListFormat.Controls.Add(this.m_radioBtnAutoMsMsPreferred);
            this.m_grpBoxInclusionListFormat.Controls.Add(this.m_radioBtnAutoMsMsExclusion);
            this.m_grpBoxInclusionListFormat.Controls.Add(this.m_radioBtnTargetedMsMsInclusion);
            resources.ApplyResources(this.m_grpBoxInclusionListFormat, "m_grpBoxInclusionListFormat");
            this.m_grpBoxInclusionListFormat.Name = "m_grpBoxInclusionListFormat";
            this.m_grpBoxInclusionListFormat.TabStop = false;
            // 
            // m_radioBtnAutoMsMsPreferred
            // 
            resources.ApplyResources(this.m_radioBtnAutoMsMsPreferred, "m_radioBtnAutoMsMsPreferred");
            this.m_radioBtnAutoMsMsPreferred.Name = "m_radioBtnAutoMsMsPreferred";
            this.m_radioBtnAutoMsMsPreferred.TabStop = true;
            this.m_radioBtnAutoMsMsPreferred.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnAutoMsMsExclusion
            // 
            resources.ApplyResources(this.m_radioBtnAutoMsMsExclusion, "m_radioBtnAutoMsMsExclusion");
            this.m_radioBtnAutoMsMsExclusion.Name = "m_radioBtnAutoMsMsExclusion";
            this.m_radioBtnAutoMsMsExclusion.TabStop = true;
            this.m_radioBtnAutoMsMsExclusion.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnTargetedMsMsInclusion
            // 
            resources.ApplyResources(this.m_radioBtnTargetedMsMsInclusion, "m_radioBtnTargetedMsMsInclusion");
            this.m_radioBtnTargetedMsMsInclusion.Name = "m_radioBtnTargetedMsMsInclusion";
            this.m_radioBtnTargetedMsMsInclusion.TabStop = true;
            this.m_radioBtnTargetedMsMsInclusion.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxPrecursorSortOrder
            // 
            this.m_grpBoxPrecursorSortOrder.Controls.Add(this.m_cmbBoxSortOrder);
            this.m_grpBoxPrecursorSortOrder.Controls.Add(this.m_lblSortOrder);
            this.m_grpBoxPrecursorSortOrder.Controls.Add(this.m_lblSortBy);
            this.m_grpBoxPrecursorSortOrder.Controls.Add(this.m_lblSortExclusionListBy);
            this.m_grpBoxPrecursorSortOrder.Controls.Add(this.m_cmbBoxSortExclusionListBy);
            resources.ApplyResources(this.m_grpBoxPrecursorSortOrder, "m_grpBoxPrecursorSortOrder");
            this.m_grpBoxPrecursorSortOrder.Name = "m_grpBoxPrecursorSortOrder";
            this.m_grpBoxPrecursorSortOrder.TabStop = false;
            // 
            // m_cmbBoxSortOrder
            // 
            this.m_cmbBoxSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbBoxSortOrder.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbBoxSortOrder, "m_cmbBoxSortOrder");
            this.m_cmbBoxSortOrder.Name = "m_cmbBoxSortOrder";
            // 
            // m_lblSortOrder
            // 
            resources.ApplyResources(this.m_lblSortOrder, "m_lblSortOrder");
            this.m_lblSortOrder.Name = "m_lblSortOrder";
            // 
            // m_lblSortBy
            // 
            resources.ApplyResources(this.m_lblSortBy, "m_lblSortBy");
            this.m_lblSortBy.Name = "m_lblSortBy";
            // 
            // m_lblSortExclusionListBy
            // 
            resources.ApplyResources(this.m_lblSortExclusionListBy, "m_lblSortExclusionListBy");
            this.m_lblSortExclusionListBy.Name = "m_lblSortExclusionListBy";
            // 
            // m_cmbBoxSortExclusionListBy
            // 
            this.m_cmbBoxSortExclusionListBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbBoxSortExclusionListBy.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbBoxSortExclusionListBy, "m_cmbBoxSortExclusionListBy");
            this.m_cmbBoxSortExclusionListBy.Name = "m_cmbBoxSortExclusionListBy";
            // 
            // ExtendedOptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_grpBoxInclusionListFormat);
            this.Controls.Add(this.m_grpBoxPrecursorSortOrder);
            this.Name = "ExtendedOptionsControl";
            this.Controls.SetChildIndex(this.m_grpBoxPrecursorSortOrder, 0);
            this.Controls.SetChildIndex(this.m_grpBoxInclusionListFormat, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxExportDest, 0);
            this.m_GrpBoxExportDest.ResumeLayout(false);
            this.m_GrpBoxOverwrite.ResumeLayout(false);
            this.m_GrpBoxOverwrite.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxInclusionListFormat.ResumeLayout(false);
            this.m_grpBoxInclusionListFormat.PerformLayout();
            this.m_grpBoxPrecursorSortOrder.ResumeLayout(false);
            this.m_grpBoxPrecursorSortOrder.PerformLayout();
            this.ResumeLayout(false);

        }

        #region Member Variables

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_grpBoxInclusionListFormat;
        private System.Windows.Forms.RadioButton m_radioBtnAutoMsMsPreferred;
        private System.Windows.Forms.RadioButton m_radioBtnAutoMsMsExclusion;
        private System.Windows.Forms.RadioButton m_radioBtnTargetedMsMsInclusion;
        private System.Windows.Forms.GroupBox m_grpBoxPrecursorSortOrder;
        private System.Windows.Forms.ComboBox m_cmbBoxSortOrder;
        private System.Windows.Forms.Label m_lblSortOrder;
        private System.Windows.Forms.Label m_lblSortBy;
        private System.Windows.Forms.Label m_lblSortExclusionListBy;
        private System.Windows.Forms.ComboBox m_cmbBoxSortExclusionListBy;

        #endregion Member Variables



        #endregion
    }
}
