// ********************************************************************
// LibraryEditingAddSpectraUIControl.cs
// Description: 
//   This is the subUIA control for Add Spectra to Library.
//   This provides a group of controls, with which the user can 
//   specify various settings for Add Spectra to Library.
// ********************************************************************

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Data;

using Agilent.MassSpectrometry.DataAnalysis.ActionableMessageMapper;
using Agilent.MassSpectrometry.DataAnalysis.CommonUIs;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using Agilent.MassSpectrometry.DataAnalysis.FileDialogControls;
using Agilent.MassSpectrometry.DataAnalysis.SpectralLibSearch;
using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;


namespace Agilent.MassSpectrometry.DataAnalysis
{
#region Public class LibraryEditingAddSpectraUIControl

    /// <summary>
    /// This is the UI control for adding spectra to library.
    /// This provides a group of controls, with which the user can set the parameters
    /// for adding spectra to library.
    /// </summary>
    public partial class LibraryEditingAddSpectraUIControl : BaseUIParamControl, IParamControl, ILibraryEdit
    {
        #region Private Members
        /// <summary>
        /// Static switch shared by every instance of this control; the Tm.Start trace lines in
        /// Default, Reset, AreParameterSetsEqual and IsCurrentSetValid are written only when its
        /// level includes Info.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("LibraryEditingAddSpectraUIControl", "LibraryEditingAddSpectraUIControl debugging");

        /// <summary>
        /// The baseline set. CheckForChangesAndSetIcon compares the current set against it to
        /// decide which controls get a change icon. The ParameterSets setter is the only shown code
        /// that assigns it.
        /// </summary>
        private PSetAddToLibraryUserSpectraLC m_OriginalPSetAddToLibraryUserSpectraLC;
        /// <summary>
        /// The set that the handlers write into as the user edits, validates and clicks.
        /// PopulateUIControl, DisplayLabels and ValidateCurrentParameterSet all read it, so it must
        /// be assigned through ParameterSets before any of them runs.
        /// </summary>
        private PSetAddToLibraryUserSpectraLC m_CurrentPSetAddToLibraryUserSpectraLC;
        /// <summary>
        /// Limits ThrowPartialDataChangeEvent to one notification while the edited control shows no
        /// error or warning icon. The ParameterSets setter clears it again.
        /// </summary>
        private bool m_EventRaised;
        private const string ADDTOLIBRARY = "Add To Library";
        /// <summary>
        /// These column-name constants address grid cells and build the Compound table in
        /// CreateDataTable. A renamed column would have to change here and in that table together.
        /// </summary>
        private const string COMPOUNDID = "CompoundID";
        private const string CMPNAME = "CompoundName";
        private const string DESCRIPTION = "Description";
        private const string BEST = "Best";
        private const string FORMULA = "Formula";
        private const string CASID = "CASNumber";
        private const string MASS = "Mass";
        private const string RETENTIONTIME = "RetentionTime";
        private const string ISDUPLICATE = "IsDuplicate";
        /// <summary>
        /// Set to true by AddNewRow and by a successful SearchEvent. ClearRowsEvent asks its
        /// question only when this is true.
        /// </summary>
        bool isChanged = false;
        /// <summary>
        /// Boxed bool that is written into Best cells. AddNewRow and the CellClick handler share it
        /// as a scratch value only.
        /// </summary>
        private object m_Value;

        #endregion

        #region Partial Change Event
        /// <summary>
        /// Backing delegate for PartialDataChangeEvent. The custom add and remove accessors replace
        /// it with compare-and-swap loops, and ThrowPartialDataChangeEvent reads it into a local
        /// before firing.
        /// </summary>
        ParamControlPartialDataEventHandler m_PartialDataChangeEvent =null;
        #endregion

        #region Constructors

        // --------------------------------------------------------------------
        /// <summary>
        /// This is the constructor for LibraryEditingAddSpectraUIControl
        /// </summary>
        public LibraryEditingAddSpectraUIControl()
        {
            // InitializeComponent must run first because the following calls set Tags and attach
            // handlers on the controls it creates.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            // Search stays disabled until a library path is known. PopulateUIControl and the
            // browse button enable it.
            m_btnSearch.Enabled = false;
            // A single slot that the ParameterSets setter fills with the matching original and
            // current sets.
            m_PSets = new PSetReferences[1];
            
            // Timer ticks are passed to UIControlUtilities.HandleTimerEvent.
            // SetSpectralLibraryPath starts this timer when it shows a path warning.
            m_Timer.Tick += new EventHandler(OnTimerTick);
        }
        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Equality of the original and current sets is decided entirely by the base class
        /// comparison.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Sets control to show widgets with default values. You can then apply 
        /// this value to the parameter set by calling Current().
        /// </summary>
        public void Default()
        {
            // The UI is repopulated and revalidated only when the base class reports that it
            // defaulted the sets. A false result leaves the controls as they were.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Default the option control
            if (base.SetParameterSetsToDefault()) // This method calls Parameter.Default() on all PSet parameters.
            {
                // Populate the entire user interface control from the ParameterSet.
                this.PopulateUIControl(m_CurrentPSetAddToLibraryUserSpectraLC);

                // Refresh the ErrorProvider and ChangeProvider icons to indicate changes and invalidity
                this.CheckForChangesAndSetIcon();
                // Stale error icons are cleared before revalidation so that only problems in the
                // defaulted values are shown.
                this.ResetErrorState();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Returns the text that ValidateCurrentParameterSet builds through the ref argument of
        /// ProcessInvalidParameter. It is empty or stale until a validation has run.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        void IParamControl.ForceValidation()
        {
            base.DoForcedValidation();
        }

        /// <summary>
        /// Validity is judged by the base class over its current sets, not by re-running
        /// ValidateCurrentParameterSet.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreCurrentSetsValid();
        }

        /// <summary>
        /// Accept a parameter set including the Original and Current psets.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null assignment is ignored and keeps the previously held sets.
                if (value != null)
                {
                    PSetAddToLibraryUserSpectraLC originalPSetAddToLibraryUserSpectraLC = null;
                    PSetAddToLibraryUserSpectraLC currentPSetAddToLibraryUserSpectraLC = null;

                    // Only a pair whose original and current sets are both
                    // PSetAddToLibraryUserSpectraLC is taken. If several pairs qualify, the last
                    // one wins because each match overwrites the fields. If none qualify, the
                    // earlier fields stay in place, so the first assignment must contain a
                    // matching pair; otherwise DisplayLabels reads a null set.
                    foreach (PSetReferences psetRef in value)
                    {
                        originalPSetAddToLibraryUserSpectraLC = psetRef.OriginalPSet as PSetAddToLibraryUserSpectraLC;
                        if (originalPSetAddToLibraryUserSpectraLC != null)
                        {
                            currentPSetAddToLibraryUserSpectraLC = psetRef.CurrentPSet as PSetAddToLibraryUserSpectraLC;
                            if (currentPSetAddToLibraryUserSpectraLC != null)
                            {
                                this.m_OriginalPSetAddToLibraryUserSpectraLC = originalPSetAddToLibraryUserSpectraLC;
                                this.m_CurrentPSetAddToLibraryUserSpectraLC = currentPSetAddToLibraryUserSpectraLC;
                                this.m_PSets[0].OriginalPSet = this.m_OriginalPSetAddToLibraryUserSpectraLC;
                                this.m_PSets[0].CurrentPSet = this.m_CurrentPSetAddToLibraryUserSpectraLC;
                            }
                        }
                    }

                    // Assign Pset to associated string table
                    DisplayLabels();

                    // Populate the entire user interface control from the ParameterSet.
                    PopulateUIControl(m_CurrentPSetAddToLibraryUserSpectraLC);

                    // Refresh the ErrorProvider and ChangeProvider icons to indicate changes and invalidity
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    // Re-arms the one-shot partial-data notification for the new sets.
                    m_EventRaised = false;
                }
            }
        }
        // The derived UserControl should have an event PartialDataChangeEvent.
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            // The loop reads the delegate, combines in the new handler and swaps it in only if the
            // field still holds what was read. If another thread changed the field in between,
            // CompareExchange returns that newer value, and the loop retries with it so no
            // subscription is lost.
            add
            {
                // Hide the Event Accessors to obtain thread-safety.
                ParamControlPartialDataEventHandler originalHandler;
                ParamControlPartialDataEventHandler currentHandler = m_PartialDataChangeEvent;
                ParamControlPartialDataEventHandler newHandler;
                do
                {
                    originalHandler = currentHandler;
                    newHandler = (ParamControlPartialDataEventHandler)Delegate.Combine(originalHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref m_PartialDataChangeEvent, newHandler, originalHandler);
                } while (currentHandler != originalHandler);
            }
            // Mirrors the add accessor with Delegate.Remove. Removing a handler that is not
            // subscribed yields the same list, so the swap succeeds without a change.
            remove
            {
                // Hide the Event Accessors to obtain thread-safety.
                ParamControlPartialDataEventHandler originalHandler;
                ParamControlPartialDataEventHandler currentHandler = m_PartialDataChangeEvent;
                ParamControlPartialDataEventHandler newHandler;
                do
                {
                    originalHandler = currentHandler;
                    newHandler = (ParamControlPartialDataEventHandler)Delegate.Remove(originalHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref m_PartialDataChangeEvent, newHandler, originalHandler);
                } while (currentHandler != originalHandler);
            }
        }
        /// <summary>
        /// Standard pattern for the Dispose Method
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Clean up any resources being used.
            if (disposing && (components != null))
            {
                // Disposes the designer container's components before the base class releases its
                // own resources.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resets the User Interface Control to values as of the last call of this method or the
        /// initial setting of the ParameterSet property.
        /// </summary>
        public void Reset()
        {
            // Repopulation and revalidation run only when ResetUIControl reports success.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Reset the option control
            if (this.ResetUIControl())
            {
                // Populate the entire user interface control from the ParameterSet
                this.PopulateUIControl(m_CurrentPSetAddToLibraryUserSpectraLC);

                // Refresh the ErrorProvider and ChangeProvider icons to indicate changes and invalidity
                this.CheckForChangesAndSetIcon();
                this.ResetErrorState();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// When false, CheckForChangesAndSetIcon skips setting change icons. Error validation still
        /// runs.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
        #endregion

        #region Windows Forms Designer Private Methods and properties

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_grpBoxgroupbox1;
        private System.Windows.Forms.GroupBox m_grpBoxgroupbox2;
        private System.Windows.Forms.GroupBox m_grpBoxgroupbox5;
        private System.Windows.Forms.Label m_lblSpectralLibraryPath;
        private System.Windows.Forms.TextBox m_txtSpectralLibraryPath;
        private System.Windows.Forms.Button m_btnSpectralLibraryPath;
        private System.Windows.Forms.RadioButton m_radioBtnDoNotAdd;
        private System.Windows.Forms.RadioButton m_radioBtnDuplicate;
        private System.Windows.Forms.RadioButton m_radioBtnReplace;
        private System.Windows.Forms.GroupBox m_grpBoxgroupbox3;
        private System.Windows.Forms.Label m_lblCompoundName;
        private System.Windows.Forms.TextBox m_txtCompoundName;
        private System.Windows.Forms.Label m_lblFormula;
        private System.Windows.Forms.TextBox m_txtFormula;
        private System.Windows.Forms.Label m_lblCasId;
        private System.Windows.Forms.TextBox m_txtCasId;
        private System.Windows.Forms.Label m_lblDescription;
        private System.Windows.Forms.TextBox m_txtDescription;
        private System.Windows.Forms.Label m_lblRetentionTime;
        private System.Windows.Forms.TextBox m_txtRetentionTime;
        private System.Windows.Forms.Label m_lblMass;
        private System.Windows.Forms.TextBox m_txtMass;
        private System.Windows.Forms.GroupBox m_grpBoxgroupbox4;
        private System.Windows.Forms.Button m_btnAddNewRow;
        private System.Windows.Forms.Button m_btnSearch;
        private System.Windows.Forms.Label m_lblCheckConflict;
        private System.Windows.Forms.Button m_btnClear;
        private System.Windows.Forms.Label m_lblPlusMinus1;
        private System.Windows.Forms.Label m_lblPlusMinus2;
        private System.Windows.Forms.TextBox m_txtMassTolerance;
        private System.Windows.Forms.TextBox m_txtRetentionTolerance;
        private System.Windows.Forms.Label m_lblTimeUnit;
        private System.Windows.Forms.ComboBox m_cmbDataUnit;
        private System.Data.DataSet dataSet1;
        private System.Data.DataTable dataTable1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Data.DataColumn dataColumn3;
        private System.Data.DataColumn dataColumn4;
        private System.Data.DataColumn dataColumn5;
        private System.Data.DataColumn dataColumn6;
        private System.Data.DataColumn dataColumn7;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox m_chkBoxShowDetailedLog;

        /// <summary>
        /// Designer layout. It builds dataTable1 with a Best column that defaults to true, but it
        /// does not bind the grid. The grid's DataSource is set later by the LibraryDataSet setter
        /// or by SearchEvent, and AddNewRow, ClearRowsEvent and SearchEvent cast that DataSource to
        /// DataTable.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_grpBoxgroupbox1 = new System.Windows.Forms.GroupBox();
            this.m_lblSpectralLibraryPath = new System.Windows.Forms.Label();
            this.m_txtSpectralLibraryPath = new System.Windows.Forms.TextBox();
            this.m_btnSpectralLibraryPath = new System.Windows.Forms.Button();
            this.m_grpBoxgroupbox2 = new System.Windows.Forms.GroupBox();
            this.m_grpBoxgroupbox4 = new System.Windows.Forms.GroupBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.m_btnClear = new System.Windows.Forms.Button();
            this.m_btnAddNewRow = new System.Windows.Forms.Button();
            this.m_btnSearch = new System.Windows.Forms.Button();
            this.m_grpBoxgroupbox3 = new System.Windows.Forms.GroupBox();
            this.m_cmbDataUnit = new System.Windows.Forms.ComboBox();
            this.m_lblTimeUnit = new System.Windows.Forms.Label();
            this.m_txtRetentionTolerance = new System.Windows.Forms.TextBox();
            this.m_txtMassTolerance = new System.Windows.Forms.TextBox();
            this.m_lblPlusMinus2 = new System.Windows.Forms.Label();
            this.m_lblPlusMinus1 = new System.Windows.Forms.Label();
            this.m_lblCompoundName = new System.Windows.Forms.Label();
            this.m_txtCompoundName = new System.Windows.Forms.TextBox();
            this.m_lblFormula = new System.Windows.Forms.Label();
            this.m_txtFormula = new System.Windows.Forms.TextBox();
            this.m_lblCasId = new System.Windows.Forms.Label();
            this.m_txtCasId = new System.Windows.Forms.TextBox();
            this.m_lblDescription = new System.Windows.Forms.Label();
            this.m_txtDescription = new System.Windows.Forms.TextBox();
            this.m_lblRetentionTime = new System.Windows.Forms.Label();
            this.m_txtRetentionTime = new System.Windows.Forms.TextBox();
            this.m_lblMass = new System.Windows.Forms.Label();
            this.m_txtMass = new System.Windows.Forms.TextBox();
            this.m_grpBoxgroupbox5 = new System.Windows.Forms.GroupBox();
            this.m_lblCheckConflict = new System.Windows.Forms.Label();
            this.m_radioBtnDoNotAdd = new System.Windows.Forms.RadioButton();
            this.m_radioBtnDuplicate = new System.Windows.Forms.RadioButton();
            this.m_radioBtnReplace = new System.Windows.Forms.RadioButton();
            this.dataSet1 = new System.Data.DataSet();
            this.dataTable1 = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.dataColumn7 = new System.Data.DataColumn();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_chkBoxShowDetailedLog = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxgroupbox1.SuspendLayout();
            this.m_grpBoxgroupbox2.SuspendLayout();
            this.m_grpBoxgroupbox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.m_grpBoxgroupbox3.SuspendLayout();
            this.m_grpBoxgroupbox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxgroupbox1
            // 
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblSpectralLibraryPath);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_txtSpectralLibraryPath);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_btnSpectralLibraryPath);
            this.m_grpBoxgroupbox1.Location = new System.Drawing.Point(4, 4);
            this.m_grpBoxgroupbox1.Name = "m_grpBoxgroupbox1";
            this.m_grpBoxgroupbox1.Size = new System.Drawing.Size(423, 50);
            this.m_grpBoxgroupbox1.TabIndex = 0;
            this.m_grpBoxgroupbox1.TabStop = false;
            this.m_grpBoxgroupbox1.Text = "Library selection";
            // 
            // m_lblSpectralLibraryPath
            // 
            this.m_lblSpectralLibraryPath.AutoSize = true;
            this.m_lblSpectralLibraryPath.Location = new System.Drawing.Point(10, 22);
            this.m_lblSpectralLibraryPath.Name = "m_lblSpectralLibraryPath";
            this.m_lblSpectralLibraryPath.Size = new System.Drawing.Size(103, 13);
            this.m_lblSpectralLibraryPath.TabIndex = 0;
            this.m_lblSpectralLibraryPath.Text = "Spectral library path:";
            // 
            // m_txtSpectralLibraryPath
            // 
            this.m_txtSpectralLibraryPath.Location = new System.Drawing.Point(124, 19);
            this.m_txtSpectralLibraryPath.Name = "m_txtSpectralLibraryPath";
            this.m_txtSpectralLibraryPath.Size = new System.Drawing.Size(246, 20);
            this.m_txtSpectralLibraryPath.TabIndex = 0;
            // 
            // m_btnSpectralLibraryPath
            // 
            this.m_btnSpectralLibraryPath.Location = new System.Drawing.Point(387, 17);
            this.m_btnSpectralLibraryPath.Name = "m_btnSpectralLibraryPath";
            this.m_btnSpectralLibraryPath.Size = new System.Drawing.Size(30, 22);
            this.m_btnSpectralLibraryPath.TabIndex = 1;
            this.m_btnSpectralLibraryPath.Text = "...";
            this.m_btnSpectralLibraryPath.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxgroupbox2
            // 
            this.m_grpBoxgroupbox2.Controls.Add(this.m_grpBoxgroupbox4);
            this.m_grpBoxgroupbox2.Controls.Add(this.m_grpBoxgroupbox3);
            this.m_grpBoxgroupbox2.Location = new System.Drawing.Point(4, 60);
            this.m_grpBoxgroupbox2.Name = "m_grpBoxgroupbox2";
            this.m_grpBoxgroupbox2.Size = new System.Drawing.Size(422, 439);
            this.m_grpBoxgroupbox2.TabIndex = 0;
            this.m_grpBoxgroupbox2.TabStop = false;
            this.m_grpBoxgroupbox2.Text = "Compound";
            // 
            // m_grpBoxgroupbox4
            // 
            this.m_grpBoxgroupbox4.Controls.Add(this.dataGridView1);
            this.m_grpBoxgroupbox4.Controls.Add(this.m_btnClear);
            this.m_grpBoxgroupbox4.Controls.Add(this.m_btnAddNewRow);
            this.m_grpBoxgroupbox4.Controls.Add(this.m_btnSearch);
            this.m_grpBoxgroupbox4.Location = new System.Drawing.Point(6, 202);
            this.m_grpBoxgroupbox4.Name = "m_grpBoxgroupbox4";
            this.m_grpBoxgroupbox4.Size = new System.Drawing.Size(411, 231);
            this.m_grpBoxgroupbox4.TabIndex = 10;
            this.m_grpBoxgroupbox4.TabStop = false;
            this.m_grpBoxgroupbox4.Text = "Search for compounds in library";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(0, 48);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 5;
            this.dataGridView1.Size = new System.Drawing.Size(405, 148);
            this.dataGridView1.TabIndex = 13;
            // 
            // m_btnClear
            // 
            this.m_btnClear.Location = new System.Drawing.Point(7, 202);
            this.m_btnClear.Name = "m_btnClear";
            this.m_btnClear.Size = new System.Drawing.Size(62, 23);
            this.m_btnClear.TabIndex = 12;
            this.m_btnClear.Text = "Clear";
            this.m_btnClear.UseVisualStyleBackColor = true;
            // 
            // m_btnAddNewRow
            // 
            this.m_btnAddNewRow.Location = new System.Drawing.Point(78, 19);
            this.m_btnAddNewRow.Name = "m_btnAddNewRow";
            this.m_btnAddNewRow.Size = new System.Drawing.Size(82, 23);
            this.m_btnAddNewRow.TabIndex = 11;
            this.m_btnAddNewRow.Text = "Add new row";
            this.m_btnAddNewRow.UseVisualStyleBackColor = true;
            // 
            // m_btnSearch
            // 
            this.m_btnSearch.Location = new System.Drawing.Point(7, 19);
            this.m_btnSearch.Name = "m_btnSearch";
            this.m_btnSearch.Size = new System.Drawing.Size(62, 23);
            this.m_btnSearch.TabIndex = 10;
            this.m_btnSearch.Text = "Search...";
            this.m_btnSearch.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxgroupbox3
            // 
            this.m_grpBoxgroupbox3.Controls.Add(this.m_cmbDataUnit);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblTimeUnit);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_txtRetentionTolerance);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_txtMassTolerance);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblPlusMinus2);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblPlusMinus1);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblCompoundName);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_txtCompoundName);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblFormula);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_txtFormula);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblCasId);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_txtCasId);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblDescription);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_txtDescription);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblRetentionTime);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_txtRetentionTime);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblMass);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_txtMass);
            this.m_grpBoxgroupbox3.Location = new System.Drawing.Point(5, 19);
            this.m_grpBoxgroupbox3.Name = "m_grpBoxgroupbox3";
            this.m_grpBoxgroupbox3.Size = new System.Drawing.Size(412, 177);
            this.m_grpBoxgroupbox3.TabIndex = 1;
            this.m_grpBoxgroupbox3.TabStop = false;
            this.m_grpBoxgroupbox3.Text = "Compound search fields";
            // 
            // m_cmbDataUnit
            // 
            this.m_cmbDataUnit.FormattingEnabled = true;
            this.m_cmbDataUnit.Items.AddRange(new object[] {
            "ppm",
            "mDa"});
            this.m_cmbDataUnit.Location = new System.Drawing.Point(279, 74);
            this.m_cmbDataUnit.Name = "m_cmbDataUnit";
            this.m_cmbDataUnit.Size = new System.Drawing.Size(48, 21);
            this.m_cmbDataUnit.TabIndex = 6;
            // 
            // m_lblTimeUnit
            // 
            this.m_lblTimeUnit.AutoSize = true;
            this.m_lblTimeUnit.Location = new System.Drawing.Point(276, 102);
            this.m_lblTimeUnit.Name = "m_lblTimeUnit";
            this.m_lblTimeUnit.Size = new System.Drawing.Size(43, 13);
            this.m_lblTimeUnit.TabIndex = 11;
            this.m_lblTimeUnit.Text = "minutes";
            // 
            // m_txtRetentionTolerance
            // 
            this.m_txtRetentionTolerance.Location = new System.Drawing.Point(220, 102);
            this.m_txtRetentionTolerance.Name = "m_txtRetentionTolerance";
            this.m_txtRetentionTolerance.Size = new System.Drawing.Size(40, 20);
            this.m_txtRetentionTolerance.TabIndex = 8;
            // 
            // m_txtMassTolerance
            // 
            this.m_txtMassTolerance.Location = new System.Drawing.Point(220, 74);
            this.m_txtMassTolerance.Name = "m_txtMassTolerance";
            this.m_txtMassTolerance.Size = new System.Drawing.Size(40, 20);
            this.m_txtMassTolerance.TabIndex = 5;
            // 
            // m_lblPlusMinus2
            // 
            this.m_lblPlusMinus2.AutoSize = true;
            this.m_lblPlusMinus2.Location = new System.Drawing.Point(193, 102);
            this.m_lblPlusMinus2.Name = "m_lblPlusMinus2";
            this.m_lblPlusMinus2.Size = new System.Drawing.Size(21, 13);
            this.m_lblPlusMinus2.TabIndex = 8;
            this.m_lblPlusMinus2.Text = "+/-";
            // 
            // m_lblPlusMinus1
            // 
            this.m_lblPlusMinus1.AutoSize = true;
            this.m_lblPlusMinus1.Location = new System.Drawing.Point(193, 77);
            this.m_lblPlusMinus1.Name = "m_lblPlusMinus1";
            this.m_lblPlusMinus1.Size = new System.Drawing.Size(21, 13);
            this.m_lblPlusMinus1.TabIndex = 7;
            this.m_lblPlusMinus1.Text = "+/-";
            // 
            // m_lblCompoundName
            // 
            this.m_lblCompoundName.AutoSize = true;
            this.m_lblCompoundName.Location = new System.Drawing.Point(10, 23);
            this.m_lblCompoundName.Name = "m_lblCompoundName";
            this.m_lblCompoundName.Size = new System.Drawing.Size(87, 13);
            this.m_lblCompoundName.TabIndex = 1;
            this.m_lblCompoundName.Text = "Compound name";
            // 
            // m_txtCompoundName
            // 
            this.m_txtCompoundName.Location = new System.Drawing.Point(119, 22);
            this.m_txtCompoundName.Name = "m_txtCompoundName";
            this.m_txtCompoundName.Size = new System.Drawing.Size(180, 20);
            this.m_txtCompoundName.TabIndex = 2;
            // 
            // m_lblFormula
            // 
            this.m_lblFormula.AutoSize = true;
            this.m_lblFormula.Location = new System.Drawing.Point(10, 50);
            this.m_lblFormula.Name = "m_lblFormula";
            this.m_lblFormula.Size = new System.Drawing.Size(44, 13);
            this.m_lblFormula.TabIndex = 2;
            this.m_lblFormula.Text = "Formula";
            // 
            // m_txtFormula
            // 
            this.m_txtFormula.Location = new System.Drawing.Point(119, 47);
            this.m_txtFormula.Name = "m_txtFormula";
            this.m_txtFormula.Size = new System.Drawing.Size(180, 20);
            this.m_txtFormula.TabIndex = 3;
            // 
            // m_lblCasId
            // 
            this.m_lblCasId.AutoSize = true;
            this.m_lblCasId.Location = new System.Drawing.Point(10, 128);
            this.m_lblCasId.Name = "m_lblCasId";
            this.m_lblCasId.Size = new System.Drawing.Size(38, 13);
            this.m_lblCasId.TabIndex = 3;
            this.m_lblCasId.Text = "CASNumber #";
            // 
            // m_txtCasId
            // 
            this.m_txtCasId.Location = new System.Drawing.Point(119, 125);
            this.m_txtCasId.Name = "m_txtCasId";
            this.m_txtCasId.Size = new System.Drawing.Size(49, 20);
            this.m_txtCasId.TabIndex = 9;
            // 
            // m_lblDescription
            // 
            this.m_lblDescription.AutoSize = true;
            this.m_lblDescription.Location = new System.Drawing.Point(10, 154);
            this.m_lblDescription.Name = "m_lblDescription";
            this.m_lblDescription.Size = new System.Drawing.Size(60, 13);
            this.m_lblDescription.TabIndex = 4;
            this.m_lblDescription.Text = "Description";
            // 
            // m_txtDescription
            // 
            this.m_txtDescription.Location = new System.Drawing.Point(119, 151);
            this.m_txtDescription.Name = "m_txtDescription";
            this.m_txtDescription.Size = new System.Drawing.Size(180, 20);
            this.m_txtDescription.TabIndex = 10;
            // 
            // m_lblRetentionTime
            // 
            this.m_lblRetentionTime.AutoSize = true;
            this.m_lblRetentionTime.Location = new System.Drawing.Point(10, 102);
            this.m_lblRetentionTime.Name = "m_lblRetentionTime";
            this.m_lblRetentionTime.Size = new System.Drawing.Size(75, 13);
            this.m_lblRetentionTime.TabIndex = 5;
            this.m_lblRetentionTime.Text = "RetentionTime";
            // 
            // m_txtRetentionTime
            // 
            this.m_txtRetentionTime.Location = new System.Drawing.Point(119, 99);
            this.m_txtRetentionTime.Name = "m_txtRetentionTime";
            this.m_txtRetentionTime.Size = new System.Drawing.Size(49, 20);
            this.m_txtRetentionTime.TabIndex = 7;
            // 
            // m_lblMass
            // 
            this.m_lblMass.AutoSize = true;
            this.m_lblMass.Location = new System.Drawing.Point(10, 77);
            this.m_lblMass.Name = "m_lblMass";
            this.m_lblMass.Size = new System.Drawing.Size(32, 13);
            this.m_lblMass.TabIndex = 6;
            this.m_lblMass.Text = "Mass";
            // 
            // m_txtMass
            // 
            this.m_txtMass.Location = new System.Drawing.Point(119, 74);
            this.m_txtMass.Name = "m_txtMass";
            this.m_txtMass.Size = new System.Drawing.Size(49, 20);
            this.m_txtMass.TabIndex = 4;
            // 
            // m_grpBoxgroupbox5
            // 
            this.m_grpBoxgroupbox5.Controls.Add(this.m_lblCheckConflict);
            this.m_grpBoxgroupbox5.Controls.Add(this.m_radioBtnDoNotAdd);
            this.m_grpBoxgroupbox5.Controls.Add(this.m_radioBtnDuplicate);
            this.m_grpBoxgroupbox5.Controls.Add(this.m_radioBtnReplace);
            this.m_grpBoxgroupbox5.Location = new System.Drawing.Point(3, 505);
            this.m_grpBoxgroupbox5.Name = "m_grpBoxgroupbox5";
            this.m_grpBoxgroupbox5.Size = new System.Drawing.Size(423, 103);
            this.m_grpBoxgroupbox5.TabIndex = 0;
            this.m_grpBoxgroupbox5.TabStop = false;
            this.m_grpBoxgroupbox5.Text = "Spectra";
            // 
            // m_lblCheckConflict
            // 
            this.m_lblCheckConflict.AutoSize = true;
            this.m_lblCheckConflict.Location = new System.Drawing.Point(14, 19);
            this.m_lblCheckConflict.Name = "m_lblCheckConflict";
            this.m_lblCheckConflict.Size = new System.Drawing.Size(239, 13);
            this.m_lblCheckConflict.TabIndex = 16;
            this.m_lblCheckConflict.Text = "In case of any conflict with existing library spectra";
            // 
            // m_radioBtnDoNotAdd
            // 
            this.m_radioBtnDoNotAdd.AutoSize = true;
            this.m_radioBtnDoNotAdd.Location = new System.Drawing.Point(29, 35);
            this.m_radioBtnDoNotAdd.Name = "m_radioBtnDoNotAdd";
            this.m_radioBtnDoNotAdd.Size = new System.Drawing.Size(205, 17);
            this.m_radioBtnDoNotAdd.TabIndex = 13;
            this.m_radioBtnDoNotAdd.Text = "Spectra will not be added to the library";
            this.m_radioBtnDoNotAdd.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnDuplicate
            // 
            this.m_radioBtnDuplicate.AutoSize = true;
            this.m_radioBtnDuplicate.Location = new System.Drawing.Point(29, 58);
            this.m_radioBtnDuplicate.Name = "m_radioBtnDuplicate";
            this.m_radioBtnDuplicate.Size = new System.Drawing.Size(281, 17);
            this.m_radioBtnDuplicate.TabIndex = 14;
            this.m_radioBtnDuplicate.Text = "Spectra will be added to the library as duplicate entries";
            this.m_radioBtnDuplicate.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnReplace
            // 
            this.m_radioBtnReplace.AutoSize = true;
            this.m_radioBtnReplace.Location = new System.Drawing.Point(29, 81);
            this.m_radioBtnReplace.Name = "m_radioBtnReplace";
            this.m_radioBtnReplace.Size = new System.Drawing.Size(274, 17);
            this.m_radioBtnReplace.TabIndex = 15;
            this.m_radioBtnReplace.Text = "Spectra will overwrite the existing entries in the library";
            this.m_radioBtnReplace.UseVisualStyleBackColor = true;
            // 
            // dataSet1
            // 
            this.dataSet1.DataSetName = "NewDataSet";
            this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
            this.dataTable1});
            // 
            // dataTable1
            // 
            this.dataTable1.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3,
            this.dataColumn4,
            this.dataColumn5,
            this.dataColumn6,
            this.dataColumn7});
            this.dataTable1.TableName = "Compound";
            // 
            // dataColumn1
            // 
            this.dataColumn1.ColumnName = "Best";
            this.dataColumn1.DataType = typeof(bool);
            this.dataColumn1.DefaultValue = true;
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "CompoundName";
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "Formula";
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "Description";
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "Mass";
            this.dataColumn5.DataType = typeof(double);
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "RetentionTime";
            this.dataColumn6.DataType = typeof(double);
            // 
            // dataColumn7
            // 
            this.dataColumn7.ColumnName = "CASNumber";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_chkBoxShowDetailedLog);
            this.groupBox1.Location = new System.Drawing.Point(1, 608);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(425, 42);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            // 
            // m_chkBoxShowDetailedLog
            // 
            this.m_chkBoxShowDetailedLog.AutoSize = true;
            this.m_chkBoxShowDetailedLog.Location = new System.Drawing.Point(14, 17);
            this.m_chkBoxShowDetailedLog.Name = "m_chkBoxShowDetailedLog";
            this.m_chkBoxShowDetailedLog.Size = new System.Drawing.Size(110, 17);
            this.m_chkBoxShowDetailedLog.TabIndex = 17;
            this.m_chkBoxShowDetailedLog.Text = "Show detailed log";
            this.m_chkBoxShowDetailedLog.UseVisualStyleBackColor = true;
            // 
            // LibraryEditingAddSpectraUIControl
            // 
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_grpBoxgroupbox1);
            this.Controls.Add(this.m_grpBoxgroupbox2);
            this.Controls.Add(this.m_grpBoxgroupbox5);
            this.Name = "LibraryEditingAddSpectraUIControl";
            this.Size = new System.Drawing.Size(431, 651);
            this.Controls.SetChildIndex(this.m_grpBoxgroupbox5, 0);
            this.Controls.SetChildIndex(this.m_grpBoxgroupbox2, 0);
            this.Controls.SetChildIndex(this.m_grpBoxgroupbox1, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxgroupbox1.ResumeLayout(false);
            this.m_grpBoxgroupbox1.PerformLayout();
            this.m_grpBoxgroupbox2.ResumeLayout(false);
            this.m_grpBoxgroupbox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.m_grpBoxgroupbox3.ResumeLayout(false);
            this.m_grpBoxgroupbox3.PerformLayout();
            this.m_grpBoxgroupbox5.ResumeLayout(false);
            this.m_grpBoxgroupbox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Private Methods and Properties
        /// <summary>
        /// This method associates the controls with the corresponding keys in ParamSet
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each Tag holds the parameter key its control edits. TextBox_Validating and
            // OnComboSelectedIndexChanged read these Tags back, so a control without the right key
            // writes to the wrong parameter.
            m_txtCompoundName.Tag = PSetAddToLibraryUserSpectraLC.KeyCompoundName;
            m_txtFormula.Tag = PSetAddToLibraryUserSpectraLC.KeyFormula;
            m_txtCasId.Tag = PSetAddToLibraryUserSpectraLC.KeyCasId;
            m_txtDescription.Tag = PSetAddToLibraryUserSpectraLC.KeyDescription;
            m_txtRetentionTime.Tag = PSetAddToLibraryUserSpectraLC.KeyRetentionTime;
            m_txtMass.Tag = PSetAddToLibraryUserSpectraLC.KeyMass;
            m_chkBoxShowDetailedLog.Tag = PSetAddToLibraryUserSpectraLC.KeyShowDetailedLog;
            // All three radio buttons share the spectrum-conflict key. Their checked state is
            // turned into one enum value by RadioButtonClicked.
            m_radioBtnDoNotAdd.Tag = PSetAddToLibraryUserSpectraLC.KeySpectrumConflict;
            m_radioBtnDuplicate.Tag = PSetAddToLibraryUserSpectraLC.KeySpectrumConflict;
            m_radioBtnReplace.Tag = PSetAddToLibraryUserSpectraLC.KeySpectrumConflict;
            m_cmbDataUnit.Tag = PSetAddToLibraryUserSpectraLC.KeyUseAbsoluteMassTolerance;
            // This is only the starting key. PopulateUIControl and OnComboSelectedIndexChanged
            // switch the tolerance box's Tag between the absolute and relative keys to match the
            // unit combo.
            m_txtMassTolerance.Tag = PSetAddToLibraryUserSpectraLC.KeyRelativeMassTolerance;
            m_txtRetentionTolerance.Tag = PSetAddToLibraryUserSpectraLC.KeyRetentionTimeTolerance;
            m_txtSpectralLibraryPath.Tag = PSetAddToLibraryUserSpectraLC.KeySpectralLibraryPath;
            // Together with m_ListOfControls, these keys are handed to
            // SetErrorAndWarningProviderForControls when the set validates. ResetErrorState uses
            // only the control list.
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyCompoundName);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyFormula);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyCasId);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyDescription);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyRetentionTime);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyRetentionTimeTolerance);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyMass);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyAbsoluteMassTolerance);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyRelativeMassTolerance);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyUseAbsoluteMassTolerance);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyShowDetailedLog);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeySpectralLibraryPath);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeySpectrumConflict);
            // The library path box is not in this list, so ResetErrorState does not touch its
            // error icon.
            m_ListOfControls.Add(m_txtCompoundName);
            m_ListOfControls.Add(m_txtFormula);
            m_ListOfControls.Add(m_txtCasId);
            m_ListOfControls.Add(m_txtDescription);
            m_ListOfControls.Add(m_txtRetentionTime);
            m_ListOfControls.Add(m_txtMass);
            m_ListOfControls.Add(m_chkBoxShowDetailedLog);
            m_ListOfControls.Add(m_radioBtnDoNotAdd);
            m_ListOfControls.Add(m_radioBtnDuplicate);
            m_ListOfControls.Add(m_radioBtnReplace);
            m_ListOfControls.Add(m_cmbDataUnit);
            m_ListOfControls.Add(m_txtMassTolerance);
            m_ListOfControls.Add(m_txtRetentionTolerance);
        }

        /// <summary>
        /// This method enables all the event handlers
        /// </summary>
        private void EnableEventHandlers()
        {
            // Every text box raises the partial-change event on each key press and commits its
            // text on Validating. The numeric fields commit through TextBoxInteger_Validating, and
            // the formula uses its own handler.
            m_txtCompoundName.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtCompoundName.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtDescription.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtDescription.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtFormula.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtFormula.Validating += new CancelEventHandler(m_TxtBoxFormulas_Validating);
            m_txtCasId.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtCasId.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtRetentionTime.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRetentionTime.Validating += new CancelEventHandler(this.TextBoxInteger_Validating);
            m_txtRetentionTolerance.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRetentionTolerance.Validating += new CancelEventHandler(this.TextBoxInteger_Validating);
            m_txtMass.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMass.Validating += new CancelEventHandler(this.TextBoxInteger_Validating);
            m_txtMassTolerance.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent); 
            m_txtMassTolerance.Validating += new CancelEventHandler(this.TextBoxInteger_Validating);
            m_cmbDataUnit.SelectedIndexChanged += new System.EventHandler(OnComboSelectedIndexChanged);
            m_chkBoxShowDetailedLog.Click += new System.EventHandler(CheckBoxEvent_Click);
            m_txtSpectralLibraryPath.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtSpectralLibraryPath.Validating += new CancelEventHandler(TxtSpectralLibraryPath_Validating);
            // The browse button opens the .cdb file dialog and then passes the chosen path through
            // SetSpectralLibraryPath.
            m_btnSpectralLibraryPath.Click += new System.EventHandler(BtnSpectralLibraryPath_Click);
            m_radioBtnDoNotAdd.Click += new System.EventHandler(RadioButtonClicked);
            m_radioBtnDuplicate.Click += new System.EventHandler(RadioButtonClicked);
            m_radioBtnReplace.Click += new System.EventHandler(RadioButtonClicked);
            m_grpBoxgroupbox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox2.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox3.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox4.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox5.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            // Grid clicks keep at most one Best row. Add new row, Clear and Search drive the
            // compound grid.
            dataGridView1.CellClick += new DataGridViewCellEventHandler(dataGridView1_CellClick);
            m_btnAddNewRow.Click += new EventHandler(AddNewRowEvent);
            m_btnClear.Click += new EventHandler(ClearRowsEvent);
            m_btnSearch.Click += new EventHandler(SearchEvent);

        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 0 is Best in tables built by CreateDataTable. When a Best cell is clicked,
            // every other row whose Best is true is set to false. The clicked row's own value is
            // left to the grid. Example: three rows with Best on row 0, and the user clicks row 2
            // → row 0 becomes false.
            if (e.ColumnIndex == 0)
            {
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    // DBNull converts to an empty string, so rows with no Best value are skipped
                    // before Convert.ToBoolean.
                    if (dataGridView1.Rows[i].Cells[BEST].Value.ToString() != "")
                    {
                        if (Convert.ToBoolean(dataGridView1.Rows[i].Cells[BEST].Value))
                        {
                            bool bVal = Convert.ToBoolean(dataGridView1.Rows[i].Cells[BEST].Value);
                            if (bVal && i != e.RowIndex)
                            {
                                m_Value = false;
                                dataGridView1.Rows[i].Cells[BEST].Value = m_Value;
                            }
                        }
                    }

                }

            }

        }

        /// <summary>
        /// This method disables all the event handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            // Undoes the subscriptions made in EnableEventHandlers. A new delegate for the same
            // method and target compares equal, so the -= calls remove the earlier handlers.
            m_txtCompoundName.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtCompoundName.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtFormula.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtFormula.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtCasId.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtCasId.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtDescription.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtDescription.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRetentionTime.Validating -= new CancelEventHandler(this.TextBoxInteger_Validating);
            m_txtRetentionTime.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRetentionTolerance.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRetentionTolerance.Validating -= new CancelEventHandler(this.TextBoxInteger_Validating);
            m_txtMass.Validating -= new CancelEventHandler(this.TextBoxInteger_Validating);
            m_txtMass.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMassTolerance.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMassTolerance.Validating -= new CancelEventHandler(this.TextBoxInteger_Validating);
            m_chkBoxShowDetailedLog.Click -= new System.EventHandler(CheckBoxEvent_Click);
            m_txtSpectralLibraryPath.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtSpectralLibraryPath.Validating -= new CancelEventHandler(TxtSpectralLibraryPath_Validating);
            m_btnSpectralLibraryPath.Click -= new System.EventHandler(BtnSpectralLibraryPath_Click);
            m_radioBtnDoNotAdd.Click -= new EventHandler(RadioButtonClicked);
            m_radioBtnDuplicate.Click -= new EventHandler(RadioButtonClicked);
            m_radioBtnReplace.Click -= new EventHandler(RadioButtonClicked);
            m_grpBoxgroupbox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox2.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox3.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox4.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox5.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_btnSearch.Click -= new System.EventHandler(SearchEvent);
            dataGridView1.CellClick -= new DataGridViewCellEventHandler(dataGridView1_CellClick);

        }

        /// <summary>
        /// This method populates the UI control with values from the corresponding parameter set
        /// </summary>
        /// <param name="paramSetAddToLibraryUserSpectraLC"></param>
        private void PopulateUIControl(PSetAddToLibraryUserSpectraLC paramSetAddToLibraryUserSpectraLC)
        {
            // A null set is ignored. Otherwise every control is overwritten from the set, which
            // can fire their change handlers.
            if (paramSetAddToLibraryUserSpectraLC != null)
            {
                m_txtCompoundName.Text = paramSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyCompoundName].ValueString;
                m_txtFormula.Text = paramSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyFormula].ValueString;
                m_txtCasId.Text = paramSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyCasId].ValueString;
                m_txtDescription.Text = paramSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyDescription].ValueString;
                m_txtRetentionTime.Text = paramSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyRetentionTime].ValueString;
                m_txtRetentionTolerance.Text = paramSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyRetentionTimeTolerance].ValueString;
                m_txtMass.Text = paramSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyMass].ValueString;
                m_chkBoxShowDetailedLog.Checked = paramSetAddToLibraryUserSpectraLC.ShowDetailedLog;
                m_txtSpectralLibraryPath.Text = paramSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeySpectralLibraryPath].ValueString;
                // Search needs a library to query, so it is enabled only when the stored path is
                // non-empty.
                if (m_txtSpectralLibraryPath.Text != string.Empty)
                {
                    m_btnSearch.Enabled = true;
                }
                else
                {
                    m_btnSearch.Enabled = false;
                }
                // The unit combo follows the current set's UseAbsoluteMassTolerance. mDa means
                // absolute and the relative-mass string means ppm. Selection is by string equality
                // with the combo's items.
                if (m_CurrentPSetAddToLibraryUserSpectraLC.UseAbsoluteMassTolerance == true)
                {
                    m_cmbDataUnit.SelectedItem = BaseUtilities.GetEnumString(DataUnit.mDa, DataValueType.None, StringType.Abbreviation, StringCasing.AsIs, true);
                }
                else
                {
                    m_cmbDataUnit.SelectedItem = BaseUtilities.GetEnumString(DataUnit.RelativeMass, DataValueType.None, StringType.LanguageSpecific, StringCasing.AsIs, true);
                }
                // The Tag is swapped along with the text so that TextBoxInteger_Validating writes
                // the tolerance back to the key being shown.
                if (m_CurrentPSetAddToLibraryUserSpectraLC.UseAbsoluteMassTolerance == true)
                {
                    m_txtMassTolerance.Tag = PSetAddToLibraryUserSpectraLC.KeyAbsoluteMassTolerance;
                    m_txtMassTolerance.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyAbsoluteMassTolerance].ValueString;
                }
                else
                {
                    m_txtMassTolerance.Tag = PSetAddToLibraryUserSpectraLC.KeyRelativeMassTolerance;
                    m_txtMassTolerance.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyRelativeMassTolerance].ValueString;
                }
                // Maps Never to do-not-add, Yes to duplicate and No to replace. Any other value
                // leaves the radio buttons unchanged.
                EnumParameter<ConflictResolution> conflictResolution = paramSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeySpectrumConflict] as EnumParameter<ConflictResolution>;
                switch (conflictResolution.Value)
                {
                    case ConflictResolution.Never:
                        m_radioBtnDoNotAdd.Checked = true;
                        break;
                    case ConflictResolution.Yes:
                        m_radioBtnDuplicate.Checked = true;
                        break;
                    case ConflictResolution.No:
                        m_radioBtnReplace.Checked = true;
                        break;
                    default:
                        break;
                }

                // Rows are cleared from the bound DataTable itself, so any DataSet holding that
                // table loses them too. If the grid is unbound, this step is skipped.
                DataTable table = (DataTable)dataGridView1.DataSource;
                if (table != null)
                {
                    table.Rows.Clear();
                    dataGridView1.DataSource = table;
                    dataGridView1.Refresh();
                }
            }
        }

        /// <summary>
        /// This method displays the label of the control taking the display name from
        /// corresponding parameter set
        /// </summary>
        private void DisplayLabels()
        {
            // Replaces the designer texts with display names from the current set and with
            // localized enum and resource strings. It therefore requires
            // m_CurrentPSetAddToLibraryUserSpectraLC to be assigned.
            this.m_lblCompoundName.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyCompoundName].DisplayName;
            this.m_lblFormula.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyFormula].DisplayName;
            this.m_lblCasId.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyCasId].DisplayName;
            this.m_lblDescription.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyDescription].DisplayName;
            this.m_lblRetentionTime.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyRetentionTime].DisplayName;
            this.m_lblMass.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyMass].DisplayName;
            this.m_chkBoxShowDetailedLog.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyShowDetailedLog].DisplayName;
            this.m_radioBtnDoNotAdd.Text = BaseUtilities.GetEnumString(ConflictResolution.Never, true);
            this.m_radioBtnDuplicate.Text = BaseUtilities.GetEnumString(ConflictResolution.Yes, true);
            this.m_radioBtnReplace.Text = BaseUtilities.GetEnumString(ConflictResolution.No, true);
            this.m_btnAddNewRow.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.AddNewRow;
            this.m_btnClear.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Clear;
            this.m_btnSearch.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Search;
            this.m_lblCheckConflict.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.CheckConflict;
        }

        /// <summary>
        /// This method validates the current parameter set
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // A valid set lets the utility refresh error and warning icons across the key and
            // control lists. An invalid set is processed control by control for eleven controls,
            // and each call may append to m_ErrorInfo through its ref argument.
            if (m_CurrentPSetAddToLibraryUserSpectraLC.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_txtCompoundName, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_txtFormula, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_txtCasId, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_txtDescription, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_txtRetentionTime, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_txtMass, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_chkBoxShowDetailedLog, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_txtSpectralLibraryPath, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_radioBtnDoNotAdd, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_radioBtnDuplicate, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAddToLibraryUserSpectraLC, m_radioBtnReplace, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// This method resets the error state
        /// </summary>
        private void ResetErrorState()
        {
            // Clears error icons only on controls in m_ListOfControls.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        /// <summary>
        /// This method creates a data table
        /// </summary>
        private DataTable CreateDataTable()
        {
            // Create new table  
            DataTable table = new DataTable("Compound");

            // Add Columns  
            table.Columns.Add(BEST, typeof(bool));
            // Best is the first column, so it is column 0, which the CellClick handler relies on.
            // The int CompoundID column is hidden in the grid after each binding.
            table.Columns.Add(COMPOUNDID, typeof(int));
            table.Columns.Add(CMPNAME, typeof(string));
            table.Columns.Add(DESCRIPTION, typeof(string));
            table.Columns.Add(FORMULA, typeof(string));
            table.Columns.Add(MASS, typeof(Double));
            table.Columns.Add(RETENTIONTIME, typeof(Double));
            // The table is named Compound because SearchEvent and the LibraryDataSet setter look
            // it up, and DataSet.Merge matches it, by that name.
            table.Columns.Add(CASID, typeof(string));
            return table;
        }

        /// <summary>
        /// This method adds a new row
        /// </summary>
        private void AddNewRow()
        {
                // Requires the grid to be bound to a DataTable. The new row takes the search-field
                // texts and CompoundID -1 instead of a library id.
                string val = string.Empty;
                DataRow newRow = ((DataTable)dataGridView1.DataSource).NewRow();

                newRow[COMPOUNDID] = -1;
                newRow[CMPNAME] = m_txtCompoundName.Text;
                newRow[DESCRIPTION] = m_txtDescription.Text;
                val = m_txtMass.Text;
                if (String.IsNullOrEmpty(val))
                {
                    val = "0";
                }
                newRow[MASS] = Convert.ToDouble(val);
                val = m_txtRetentionTime.Text;
                if (String.IsNullOrEmpty(val))
                {
                    val = "0";
                }
                newRow[RETENTIONTIME] = Convert.ToDouble(val);
                newRow[FORMULA] = m_txtFormula.Text;
                newRow[CASID] = m_txtCasId.Text;
                ((DataTable)dataGridView1.DataSource).Rows.Add(newRow);

                
                dataGridView1.Refresh();
                // Clears every Best flag and then sets Best on the last grid row, taken to be the
                // one just added, so the new row is the only Best. Example: rows 0–1 with Best on
                // row 1, after adding → rows 0 and 1 false, row 2 true.
                for (int i = 0; i <= dataGridView1.Rows.Count - 1; i++)
                {
                    if (dataGridView1.Rows[i].Cells[BEST].Value != null)
                    {
                        if (dataGridView1.Rows[i].Cells[BEST].Value.ToString() != string.Empty)
                        {
                            bool bVal = Convert.ToBoolean(dataGridView1.Rows[i].Cells[BEST].Value);
                            if (bVal)
                            {
                                m_Value = false;
                                dataGridView1.Rows[i].Cells[BEST].Value = m_Value;
                            }
                        }

                    }

                }
                m_Value = true;
                dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[BEST].Value = m_Value;
                this.isChanged = true;

        }
        /// <summary>
        /// This method sets the library path
        /// </summary>
        /// <param name="dbFilename"></param>
        /// <param name="e"></param>
        private void SetSpectralLibraryPath(string dbFilename, CancelEventArgs e)
        {
            // The new path is written to the set and the box first. Each failure path restores
            // prevDbPath in both places.
            if (m_CurrentPSetAddToLibraryUserSpectraLC != null)
            {
                string prevDbPath = string.Empty;
                try
                {
                    prevDbPath = m_CurrentPSetAddToLibraryUserSpectraLC.SpectralLibraryPath;
                    m_CurrentPSetAddToLibraryUserSpectraLC.SpectralLibraryPath = dbFilename;
                    m_txtSpectralLibraryPath.Text = dbFilename;

                    // Check if the database file is read-only
                    if (dbFilename.ToString() != string.Empty)
                    {
                        // A missing file or folder makes File.GetAttributes throw an IOException
                        // subclass, handled below. An empty path skips the file check entirely.
                        if ((File.GetAttributes(dbFilename) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                        {
                            // When the utility rejects the path and a Validating event is present,
                            // focus is held and the icon refresh below is skipped. The browse
                            // button passes null, so it can't cancel.
                            if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_txtSpectralLibraryPath) && e != null)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                        else
                        {
                            // Read-only libraries are refused with a message box, and the previous
                            // path is restored.
                            MessageBox.Show(Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.LibReadOnly, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.ReadOnlyCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            m_txtSpectralLibraryPath.Text = prevDbPath;
                            m_CurrentPSetAddToLibraryUserSpectraLC.SpectralLibraryPath = prevDbPath;
                        }

                    }

                    this.CheckForChangesAndSetIcon();
                    this.ValidateCurrentParameterSet();
                }
                catch (IOException)
                {
                    m_txtSpectralLibraryPath.Text = prevDbPath;
                    m_CurrentPSetAddToLibraryUserSpectraLC.SpectralLibraryPath = prevDbPath;

                    // If the restored set is invalid, normal error icons are shown. Otherwise
                    // validation is cancelled and the access-denied text is put on the warning
                    // provider and tooltip, with the timer started.
                    bool isValid = m_CurrentPSetAddToLibraryUserSpectraLC.Validate();
                    if (!isValid)
                    {
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }
                    else
                    {
                        if (e != null)
                            e.Cancel = true;
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        string message = String.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Msg_DbFile_AccessDenied, dbFilename);
                        ClearIcons(m_txtSpectralLibraryPath);
                        m_WarningProvider.SetError(m_txtSpectralLibraryPath, message);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_txtSpectralLibraryPath, message);
                    }
                }
                catch (Exception)
                {
                    //Reset text box to previous value
                    m_txtSpectralLibraryPath.Text = prevDbPath;
                    m_CurrentPSetAddToLibraryUserSpectraLC.SpectralLibraryPath = prevDbPath;

                    // Handles other failures such as malformed paths in the same way. The message
                    // is the empty-field text for an empty name and the invalid-library text
                    // otherwise.
                    bool isValid = m_CurrentPSetAddToLibraryUserSpectraLC.Validate();
                    if (!isValid)
                    {
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }
                    else
                    {
                        if (e != null)
                            e.Cancel = true;
                        m_Timer.Enabled = true;
                        m_Timer.Start();

                        String message;
                        if (dbFilename.Equals(string.Empty))
                        {
                            message = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Msg_EmptyFieldValue;
                        }
                        else
                        {
                            message = String.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.Msg_InvalidDbFile, dbFilename);
                        }
                        ClearIcons(m_txtSpectralLibraryPath);
                        m_WarningProvider.SetError(m_txtSpectralLibraryPath, message);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_txtSpectralLibraryPath, message);
                    }
                }
            }
        }

        /// <summary>
        /// This method gets the parameter set
        /// </summary>
        /// <returns></returns>
        private PSetAddToLibraryLC LibPset()
        {
            // Builds a separate PSetAddToLibraryLC from the controls without touching the current
            // set. The mass tolerance is read only when a mass is entered, and the retention
            // tolerance only when a retention time is entered.
            PSetAddToLibraryLC PSet = new PSetAddToLibraryLC();

            if (m_txtMass.Text != string.Empty)
            {
                // The combo text is compared with the displayed mass unit text to choose absolute (mDa)
                // or relative (ppm) tolerance.
                if (m_cmbDataUnit.SelectedItem.ToString() == BaseUtilities.GetEnumString(DataUnit.mDa, DataValueType.None, StringType.Abbreviation, StringCasing.AsIs, true))
                {
                    PSet.UseAbsoluteMassTolerance = true;
                    PSet.AbsoluteMassTolerance = Convert.ToDouble(m_txtMassTolerance.Text);
                }
                else
                {
                    PSet.UseAbsoluteMassTolerance = false;
                    PSet.RelativeMassTolerance = Convert.ToDouble(m_txtMassTolerance.Text);
                }
            }
            if (m_txtRetentionTime.Text != string.Empty)
            {
                PSet.RetentionTimeTolerance = Convert.ToDouble(m_txtRetentionTolerance.Text);
            }
            // Neither of the first two radios checked maps to No, the replace choice.
            if (m_radioBtnDoNotAdd.Checked)
            {
                PSet.SpectrumConflict = ConflictResolution.Never;
            }
            else if (m_radioBtnDuplicate.Checked)
            {
                PSet.SpectrumConflict = ConflictResolution.Yes;
            }
            else
            {
                PSet.SpectrumConflict = ConflictResolution.No;
            }
            // An empty path leaves the new set's default library path.
            if (m_txtSpectralLibraryPath.Text != string.Empty)
            {
                PSet.SpectralLibraryPath = m_txtSpectralLibraryPath.Text;
            }
            return PSet;

        }
        /// <summary>
        /// This method binds the values to the parameter set
        /// </summary>
        private IPSetAddToLibraryUserSpectraLC AddToPset()
        {

            // Copies only non-empty search fields into the current set and returns that same
            // instance. A cleared field keeps its earlier value, and no change icons are refreshed
            // here.
            if (m_txtCompoundName.Text != string.Empty)
            {
                m_CurrentPSetAddToLibraryUserSpectraLC.CompoundName = m_txtCompoundName.Text;
            }
            if (m_txtFormula.Text != string.Empty)
            {
                m_CurrentPSetAddToLibraryUserSpectraLC.Formula = m_txtFormula.Text;
            }
            if (m_txtDescription.Text != string.Empty)
            {
                m_CurrentPSetAddToLibraryUserSpectraLC.Description = m_txtDescription.Text;
            }
            if (m_txtMass.Text != string.Empty)
            {
                m_CurrentPSetAddToLibraryUserSpectraLC.Mass = Convert.ToDouble(m_txtMass.Text);
                if (m_cmbDataUnit.SelectedItem.ToString() == BaseUtilities.GetEnumString(DataUnit.mDa, DataValueType.None, StringType.Abbreviation, StringCasing.AsIs, true))
                {
                    m_CurrentPSetAddToLibraryUserSpectraLC.UseAbsoluteMassTolerance = true;
                    m_CurrentPSetAddToLibraryUserSpectraLC.AbsoluteMassTolerance = Convert.ToDouble(m_txtMassTolerance.Text);
                }
                else
                {
                    m_CurrentPSetAddToLibraryUserSpectraLC.UseAbsoluteMassTolerance = false;
                    m_CurrentPSetAddToLibraryUserSpectraLC.RelativeMassTolerance = Convert.ToDouble(m_txtMassTolerance.Text);
                }
            }
            if (m_txtRetentionTime.Text != string.Empty)
            {
                m_CurrentPSetAddToLibraryUserSpectraLC.RetentionTime = Convert.ToDouble(m_txtRetentionTime.Text);
                m_CurrentPSetAddToLibraryUserSpectraLC.RetentionTimeTolerance = Convert.ToDouble(m_txtRetentionTolerance.Text);
            }

            return m_CurrentPSetAddToLibraryUserSpectraLC;
        }

        #endregion

        #region Events
        /// <summary>
        /// This method throws the partial data event.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // A clean control fires the partial-change notification once until m_EventRaised is
            // reset. A control showing an error or warning has its icons cleared and fires on
            // every key press, because its parameter is not updated until Validating.
            Control tmpControl = sender as Control;
            if (m_ErrorProvider.GetError(tmpControl) == String.Empty && m_WarningProvider.GetError(tmpControl) == String.Empty)
            {
                if (!m_EventRaised)
                {
                    // The delegate is copied into a local so that a concurrent add or remove can't
                    // change the handler list being passed on.
                    ParamControlPartialDataEventHandler handler = m_PartialDataChangeEvent;
                    EventHelper.FireEventAsynchronously(handler, this, EventArgs.Empty);
                    m_EventRaised = true;
                }
            }
            else
            {
                // Any time the event is fired the error/warning icons will be wiped,
                // but the parameter value isn't updated so remove tooltip text
                // and restore automatically on the Validating event
                ClearIcons(tmpControl);
                ParamControlPartialDataEventHandler handler = m_PartialDataChangeEvent;
                EventHelper.FireEventAsynchronously(handler, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This method validates the formula text
        /// </summary>
        private void m_TxtBoxFormulas_Validating(object sender, CancelEventArgs e)
        {
            // Unlike AddToPset, this writes the formula even when empty, then refreshes change
            // icons and validation.
            if (m_CurrentPSetAddToLibraryUserSpectraLC != null)
            {
                m_CurrentPSetAddToLibraryUserSpectraLC.Formula = m_txtFormula.Text;
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }

        }

        /// <summary>
        /// The control's Tag must name a StringParameter in the current set. Only validation is
        /// refreshed here, not change icons.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            Control tmpControl = sender as Control;
            StringParameter param = m_CurrentPSetAddToLibraryUserSpectraLC[tmpControl.Tag as string] as StringParameter;

            param.Value = tmpControl.Text;
            ValidateCurrentParameterSet();

        }

        private void TextBoxInteger_Validating(object sender, CancelEventArgs e)
        {
            // The utility parses the text into the parameter named by the sender's Tag. Icons and
            // validation are refreshed only when it reports success.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetAddToLibraryUserSpectraLC, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider,
                                          m_ErrorInfo, e, m_ToolTip))
            {
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        private void CheckBoxEvent_Click(object sender, EventArgs e)
        {
            // Click fires after the box toggles, so Checked already holds the new state.
            m_CurrentPSetAddToLibraryUserSpectraLC.ShowDetailedLog = m_chkBoxShowDetailedLog.Checked;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void TxtSpectralLibraryPath_Validating(object sender, CancelEventArgs e)
        {
            // The trimmed text is used, and icons and validation are refreshed again even if
            // SetSpectralLibraryPath returned early.
            SetSpectralLibraryPath(m_txtSpectralLibraryPath.Text.Trim(), e);
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void BtnSpectralLibraryPath_Click(object sender, EventArgs e)
        {
            string dbFilename;
            dbFilename = m_CurrentPSetAddToLibraryUserSpectraLC.SpectralLibraryPath;
            // Splits the stored path at its last separator. Example: a path ending in a folder
            // Libs and a file a.cdb gives folder …\Libs and initial file a.cdb. With no separator,
            // neither the folder nor the file name is used.
            int lastIndex = dbFilename.LastIndexOf(Path.DirectorySeparatorChar);
            String initialLibraryFolder = String.Empty;
            String initialLibraryFile = String.Empty;
            String[] strFilesInitial;

            if (lastIndex != -1)
            {
                //absolute file specified
                initialLibraryFolder = dbFilename.Substring(0, lastIndex);
                initialLibraryFile = dbFilename.Substring(lastIndex + 1, dbFilename.Length - lastIndex - 1);
                strFilesInitial = new string[] { initialLibraryFile };
            }
            else
            {
                //just file name has been given
                strFilesInitial = new string[] { string.Empty };
            }

            // With no folder from the stored path, the dialog opens in the default spectral
            // library folder if it exists, or else in the customer home path.
            if (initialLibraryFolder == String.Empty)
            {
                string HPLCMSDefaultLib;
                HPLCMSDefaultLib = CoreUtilities.MhSpecLibraryPath();
                if (Directory.Exists(HPLCMSDefaultLib))
                {
                    initialLibraryFolder = HPLCMSDefaultLib;
                }
                else
                {
                    initialLibraryFolder = CoreUtilities.GetCustomerHomePath();
                }
            }

            // The dialog is limited to .cdb library files and preselects the file taken from the
            // stored path.
            LibraryFileDialogMethodOpenControl libraryFileDialogMethodOpenControl = new LibraryFileDialogMethodOpenControl();
            libraryFileDialogMethodOpenControl.Initialize(Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.LibraryFilesCDB,
                                                          "*.cdb",
                                                          initialLibraryFolder,
                                                          strFilesInitial);

            ITallalorFileSelectionDialog fileDlg;

            fileDlg = QualFileDialogHelper.CreateFileDialogAndSetParameters(true,
                                                                            String.Empty,
                                                                            String.Empty,
                                                                            Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.DialogTitle,
                                                                            DialogMode.Open,
                                                                            initialLibraryFolder,
                                                                            false,
                                                                            libraryFileDialogMethodOpenControl);

            // Only the first selected path is used. Search is enabled before the path is checked,
            // and SetSpectralLibraryPath gets a null event so it can't cancel.
            if (fileDlg.ShowDialog() == true)
            {
                string[] strFiles = fileDlg.SelectedFilePaths;
                string fileName = strFiles[0];
                FileInfo fileInformation = new FileInfo(fileName);
                m_txtSpectralLibraryPath.Text = fileName;
                m_btnSearch.Enabled = true;

                SetSpectralLibraryPath(m_txtSpectralLibraryPath.Text.Trim(), null);
            }
            // Icons and validation are refreshed whether or not the dialog was accepted.
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// This method add the new row
        /// </summary>
        void AddNewRowEvent(object sender, EventArgs e)
        {
            AddNewRow();
        }

        void ClearRowsEvent(object sender, EventArgs e)
        {
            // The question is asked only after rows have been added or searched. Answering Yes
            // removes every row from the bound table. isChanged stays true afterwards.
            if (this.isChanged)
            {
                DialogResult result = MessageBox.Show(Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.SaveChanges, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    DataTable table = (DataTable)dataGridView1.DataSource;
                    table.Rows.Clear();
                    dataGridView1.DataSource = table;
                    dataGridView1.Refresh();
                }
            }
        }

        private void SearchEvent(object sender, EventArgs e)
        {           
            // Pushes the search fields into the current set and asks AddToCDBLibrary for matches.
            // The result is kept in m_ds, and its first table decides whether anything was found.
            DataSet dsCompound = new DataSet();
            IPSetAddToLibraryUserSpectraLC paramset = new PSetAddToLibraryUserSpectraLC();
            AddToCDBLibrary addLib = new AddToCDBLibrary();
            paramset = AddToPset();
            m_ds = addLib.SearchCompoundInLibrary(paramset);
            if (m_ds.Tables[0].Rows.Count > 0)
            {
                    DataSet newDS = new DataSet();
                    DataTable newTb = new DataTable("Compound");
                    newTb = (DataTable)dataGridView1.DataSource;
                    // The grid's table is copied so that deleting placeholder rows does not touch
                    // the bound table until the merged copy is rebound.
                    newDS.Tables.Add(newTb.Copy());

                    if (newDS.Tables.Count > 0)
                    {

                        int count = newDS.Tables["Compound"].Rows.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // A row with no name, no formula and mass 0, such as one added with
                            // blank fields, is deleted. Both the index and the count are reduced
                            // by one after a delete, so the loop revisits index i against a
                            // shorter bound. Example: rows [blank, Aspirin] → the blank row is
                            // deleted and count becomes 1.
                            if (newDS.Tables["Compound"].Rows[i][CMPNAME].ToString() == String.Empty && newDS.Tables["Compound"].Rows[i][FORMULA].ToString() == String.Empty && Convert.ToDouble(newDS.Tables["Compound"].Rows[i][MASS]) == 0)
                            {
                                newDS.Tables[0].Rows[i].Delete();
                                count -= 1;
                                i -= 1;
                            }
                        }

                        if (newDS.Tables["Compound"].Rows.Count > 0)
                        {
                            // Both branches merge the same way. Search rows are added to the kept
                            // rows through the shared Compound table name, preserving existing
                            // changes and ignoring columns the copy lacks.
                            newDS.Merge(m_ds, true, MissingSchemaAction.Ignore);
                            dataGridView1.DataSource = newDS.Tables["Compound"];
                        }
                        else
                        {
                            newDS.Merge(m_ds, true, MissingSchemaAction.Ignore);
                            dataGridView1.DataSource = newDS.Tables["Compound"];
                        }
                        isChanged = true;
                        dataGridView1.Columns[COMPOUNDID].Visible = false;
                        // When no user rows survived, the first search result is marked Best.
                        if (count == 0)
                        {
                            dataGridView1.Rows[0].Cells[BEST].Value = true;
                        }
                        dataGridView1.Refresh();

                    }
                    else
                    {
                        // newDS always holds the copied table, so this branch is not expected to run

                        DataTable tbl = new DataTable("Compound");
                        tbl = CreateDataTable();
                        dsCompound.Tables.Add(tbl);
                        dsCompound = m_ds;
                        dataGridView1.DataSource = dsCompound.Tables["Compound"];
                        dataGridView1.Columns[COMPOUNDID].Visible = false;
                        dataGridView1.Refresh();
                    }
                }
            else
            {
                // Shown when the search table comes back with no rows. The grid is left unchanged.
                MessageBox.Show(Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.NoCmdFound);
            }
        }

        /// <summary>
        /// This method sets the value for the parameter "SpectrumConflict"
        /// based on the radio button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButtonClicked(object sender, EventArgs e)
        {

            // Reads all three radios instead of the sender, so the same mapping as
            // PopulateUIControl is kept. Replace, or no checked radio, maps to No.
            if (m_radioBtnDoNotAdd.Checked)
            {
                m_CurrentPSetAddToLibraryUserSpectraLC.SpectrumConflict = ConflictResolution.Never;
            }
            else if (m_radioBtnDuplicate.Checked)
            {
                m_CurrentPSetAddToLibraryUserSpectraLC.SpectrumConflict = ConflictResolution.Yes;
            }
            else
            {
                m_CurrentPSetAddToLibraryUserSpectraLC.SpectrumConflict = ConflictResolution.No;
            }
            CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();

        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Timer ticks are fully delegated to UIControlUtilities.HandleTimerEvent.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(Control control)
        {
            // Removes the error, change and warning icons and the tooltip text from one control.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Raises this control's MouseDown for clicks on any of the group boxes. The
            // coordinates in e are relative to the group box, not to this control.
            base.OnMouseDown(e);
        }

       
        private void OnComboSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox tmpControl = sender as ComboBox;
            if (tmpControl != null)
            {
                string strValue;
                strValue = Convert.ToString(tmpControl.Tag);
                // Acts only for the unit combo, whose Tag is the absolute-tolerance flag key. mDa
                // selects absolute tolerance and anything else selects relative.
                if (strValue == PSetAddToLibraryUserSpectraLC.KeyUseAbsoluteMassTolerance)
                {
                    if (m_cmbDataUnit.SelectedItem.Equals(BaseUtilities.GetEnumString(DataUnit.mDa, DataValueType.None, StringType.Abbreviation, StringCasing.AsIs, true)))
                    {
                        m_CurrentPSetAddToLibraryUserSpectraLC.UseAbsoluteMassTolerance = true;

                        m_txtMassTolerance.Tag = PSetAddToLibraryUserSpectraLC.KeyAbsoluteMassTolerance;
                        // The box shows whichever tolerance is stored for the chosen mode, without
                        // converting the value. Example: absolute 5 and relative 10 stored,
                        // switching to ppm → the box shows 10 and its Tag becomes the relative
                        // key.
                        m_txtMassTolerance.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyAbsoluteMassTolerance].ValueString;
                    }
                    else
                    {
                        m_CurrentPSetAddToLibraryUserSpectraLC.UseAbsoluteMassTolerance = false;

                        m_txtMassTolerance.Tag = PSetAddToLibraryUserSpectraLC.KeyRelativeMassTolerance;
                        m_txtMassTolerance.Text = m_CurrentPSetAddToLibraryUserSpectraLC[PSetAddToLibraryUserSpectraLC.KeyRelativeMassTolerance].ValueString;
                    }

                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        #endregion

        #region ILibraryEdit Members

        public QualDataSet LibraryDataSet
        {
            get
            {
                // Builds a fresh Compound table and imports only the first grid row whose Best
                // converts to true. Cells that can't be converted count as false.
                QualDataSet returnDS = new QualDataSet();
                DataTable newTable = new DataTable("Compound");
                newTable = CreateDataTable();
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    bool val = false;
                    try
                    {
                        val = Convert.ToBoolean(dataGridView1.Rows[i].Cells[BEST].Value);
                    }
                    catch
                    {
                        val = false;
                    }
                    if (val)
                    {
                        // DataBoundItem is a DataRowView only while the grid is bound to a
                        // DataTable or DataView, so the grid must be bound before this getter
                        // runs.
                        newTable.ImportRow(((DataRowView)dataGridView1.Rows[i].DataBoundItem).Row);
                        break;
                    }
                }

                if (newTable.Rows.Count > 0)
                {
                    returnDS.Tables.Add(newTable);
                    return returnDS;
                }
                else
                {
                    // Null, not an empty set, signals that no row is marked Best.
                    return null;
                }

            }
            set
            {
                // A null value is replaced by a new QualDataSet. The set must not already hold a
                // table named Compound, since DataTableCollection.Add rejects a duplicate name.
                m_qualDS = value;
                if(m_qualDS == null)
                    m_qualDS = new QualDataSet();
                // Create new table  
                DataTable tbl = CreateDataTable();
                m_qualDS.Tables.Add(tbl);
                // Binding here gives AddNewRow and the Best logic their DataTable, and CompoundID
                // is then hidden.
                dataGridView1.DataSource = m_qualDS.Tables["Compound"];
                dataGridView1.Columns[COMPOUNDID].Visible = false;

            }
        }

        #endregion

        #region Private Members
        /// <summary>
        /// Defaults to showing change icons until ShowErrorProviderIcons is set.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        QualDataSet m_qualDS = new QualDataSet();
        List<string> m_ListOfKeys = new List<string>();
        List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Latest search result, replaced by each SearchEvent before it is merged into the grid.
        /// </summary>
        DataSet m_ds = new DataSet();
        public readonly string m_databaseFolderName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.libraries;

        #endregion

        /// <summary>
        /// Marks each control whose parameter differs from the original set with the change icon,
        /// showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Skipped entirely when ShowErrorProviderIcons is false, so no change icons appear
            // even though the sets differ.
            if (m_ShowErrorProviderIcons)
            {
                ParamChangeIcons.SetChangeIcons(this, m_CurrentPSetAddToLibraryUserSpectraLC, m_OriginalPSetAddToLibraryUserSpectraLC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }
        }
    }

#endregion
}
