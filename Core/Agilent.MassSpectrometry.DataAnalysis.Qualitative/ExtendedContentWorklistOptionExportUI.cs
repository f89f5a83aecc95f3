/*
 * Extends the content-and-worklist export panel with two radio buttons that choose between all
 * spectra and highlighted spectra only, bound to the ExportOnlyHighlighted flag of a
 * PSetExportContent. The ParameterSets setter finds the export-destination and export-content sets
 * among the references and stores an original and a current copy of each. It then fills the
 * controls, sets change icons and validates. User clicks go back through the CheckedChanged
 * handlers, which write the flag into the current content set and refresh icons. Handlers are
 * detached around every programmatic update so that setting Checked or Enabled is not written back
 * into the parameter set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Each populate, icon, reset and validate method here calls the base class version first and
    /// then handles only the two spectra buttons that this class adds.
    /// </summary>
    public class ExtendedContentWorklistOptionExportUI : ContentWorklistOptionExportUI, IParamControl
    {
        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        public ExtendedContentWorklistOptionExportUI()
        {
            // NOTE: It is essential that the next line, "InitializeComponent();", is not moved or removed since
            // this is the way VS will provide WYSIWYG in the designer. This line must remain the first line in
            // this constructor.
            InitializeComponent();

            // Handlers are attached once here. Every later refresh runs DisableEventHandlers
            // before EnableEventHandlers, so each handler stays subscribed at most once.
            AssociateControlsWithParameters();
            EnableEventHandlers();

            // The setter puts the export-destination pair in slot 0 and the export-content pair in
            // slot 1. Until ParameterSets is assigned, the getter returns the array with those
            // slots unset.
            m_PSets = new PSetReferences[2];

            // These captions replace the designer resource text, and CheckForChangesAndSetIcon
            // later uses them as tooltip text.
            m_OptnBtnHighSpectra.Text = Resource1.HighSpectra;
            m_OptnBtnAllSpec.Text = Resource1.AllSpec;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Fills the parallel key and control lists that ValidateCurrentParameterSet passes to the
        /// error/warning utility. Entry i of one list goes with entry i of the other, so keep them
        /// the same length and order.
        /// </summary>
        void AssociateControlsWithParameters()
        {
            this.m_ListOfControls.Add(m_OptnBtnHighSpectra);
            this.m_ListOfControls.Add(m_OptnBtnAllSpec);

            this.m_ListOfKeys.Add(PSetExportContent.m_KeyExportEntireDataFile);
            this.m_ListOfKeys.Add(PSetExportContent.m_KeyExportOnlyHighlighted);

            // Both buttons carry the same key because together they edit one boolean parameter.
            this.m_OptnBtnHighSpectra.Tag = PSetExportContent.m_KeyExportOnlyHighlighted;
            this.m_OptnBtnAllSpec.Tag = PSetExportContent.m_KeyExportOnlyHighlighted;
        }

        /// <summary>
        /// Only the All Spectra button is watched. Both buttons sit in m_panelOptBtn, so checking
        /// Highlighted unchecks All Spectra and raises its CheckedChanged event as well.
        /// </summary>
        void EnableEventHandlers()
        {
            this.panel1.MouseDown += new MouseEventHandler(panel1_MouseDown);
            this.m_OptBtnExtractedSpectra.CheckedChanged += new EventHandler(this.m_OptBtnExtractedSpectra_CheckedChanged);
            this.m_OptnBtnAllSpec.CheckedChanged += new EventHandler(m_OptnBtnAllSpec_CheckedChanged);
            this.m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Removes exactly the delegates that EnableEventHandlers adds. Removing a delegate that is
        /// not subscribed has no effect, so back-to-back calls are harmless.
        /// </summary>
        void DisableEventHandlers()
        {
            this.panel1.MouseDown -= new MouseEventHandler(panel1_MouseDown);
            this.m_OptBtnExtractedSpectra.CheckedChanged -= new EventHandler(this.m_OptBtnExtractedSpectra_CheckedChanged);
            this.m_OptnBtnAllSpec.CheckedChanged -= new EventHandler(m_OptnBtnAllSpec_CheckedChanged);
            this.m_Timer.Tick -= new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Copies the current content set into the buttons: ExportOnlyHighlighted true checks
        /// Highlighted and unchecks All Spectra. Does nothing until both the destination set and
        /// the content set are assigned.
        /// </summary>
        protected void PopulateUIControl()
        {
            if ((this.m_CurrentParamSet != null) && (this.m_ExportContentsCurrentParamSet != null))
            {
                // With handlers detached, the Checked writes below do not flow back into the
                // parameter set or trigger icon updates halfway through population.
                DisableEventHandlers();
                base.PopulateUIControl();
                this.m_OptnBtnAllSpec.Checked = !this.m_ExportContentsCurrentParamSet.ExportOnlyHighlighted;
                this.m_OptnBtnHighSpectra.Checked = this.m_ExportContentsCurrentParamSet.ExportOnlyHighlighted;

                // When ExportEntireDataFile is true, both buttons are disabled but keep their
                // checked state.
                this.m_OptnBtnHighSpectra.Enabled = !this.m_ExportContentsCurrentParamSet.ExportEntireDataFile;
                this.m_OptnBtnAllSpec.Enabled = !this.m_ExportContentsCurrentParamSet.ExportEntireDataFile;

                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Shows a change icon on the spectra pair when ExportOnlyHighlighted differs from the
        /// original set, and clears their icons otherwise. It reads both content sets without a
        /// null check, so both must be assigned first.
        /// </summary>
        protected void CheckForChangesAndSetIcon()
        {
            base.CheckForChangesAndSetIcon();

            string iconToolTipText = string.Empty;

            // A change is marked only while both buttons are enabled; when ExportEntireDataFile is
            // true, a changed flag just clears the icons. Example: original true, current false,
            // both enabled gives a change icon with the Highlighted caption as tooltip.
            if ((this.m_ExportContentsCurrentParamSet.ExportOnlyHighlighted != this.m_ExportContentsOriginalParamSet.ExportOnlyHighlighted) && 
                this.m_OptnBtnAllSpec.Enabled && this.m_OptnBtnHighSpectra.Enabled)
            {
                // Icons are cleared first so the utility starts from a blank state on both
                // buttons.
                ClearIcons(this.m_OptnBtnAllSpec);
                ClearIcons(this.m_OptnBtnHighSpectra);

                RadioButton[] radioBtns = new RadioButton[] { this.m_OptnBtnAllSpec, this.m_OptnBtnHighSpectra };
                
                // The tooltip names the previously selected option, taken from the original set.
                if (this.m_ExportContentsOriginalParamSet.ExportOnlyHighlighted)
                {
                    // Warning - Content Selected changed from
                    // Highlighted Spectra only to all spectra
                    iconToolTipText = this.m_OptnBtnHighSpectra.Text;
                }
                else
                {
                    // Warning - Content Selected changed from
                    // All Spectra to highlighted spectra only
                    iconToolTipText = this.m_OptnBtnAllSpec.Text;
                }
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioBtns, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, iconToolTipText, m_ToolTip);
            }
            else
            {
                ClearIcons(this.m_OptnBtnAllSpec);
                ClearIcons(this.m_OptnBtnHighSpectra);
            }
        }

        #region Validate Control and Resets

        /// <summary>
        /// Clears error icons on the base controls and then on the two spectra buttons.
        /// </summary>
        protected void ResetErrorState()
        {
            base.ResetErrorState();
            UIControlUtilities.ResetErrorState(new Control[] { this.m_OptnBtnHighSpectra, this.m_OptnBtnAllSpec }, this.m_ErrorProvider);
        }

        /// <summary>
        /// Runs the base validation, then validates the content set. On success, the key and
        /// control lists decide each button's error or warning icon. On failure, the problem is
        /// reported against the Extracted Spectra button and recorded in m_ErrorInfo.
        /// </summary>
        protected void ValidateCurrentParameterSet()
        {
            // Validate Parameter for each control
            base.ValidateCurrentParameterSet();

            if (this.m_ExportContentsCurrentParamSet.Validate() == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys,
                                                                         m_ListOfControls,
                                                                         this.m_ErrorProvider,
                                                                         this.m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(this.m_ExportContentsCurrentParamSet,
                                                           this.m_OptBtnExtractedSpectra,
                                                           this.m_ErrorProvider,
                                                           this.m_ChangeProvider,
                                                           this.m_WarningProvider,
                                                           ref this.m_ErrorInfo, this.m_ToolTip);
            }
        }

        #endregion

        #endregion
        #region EventHandlers

        /// <summary>
        /// Fires on both check and uncheck. All Spectra checked sets ExportOnlyHighlighted to
        /// false, and choosing Highlighted unchecks All Spectra, which sets it to true.
        /// </summary>
        void m_OptnBtnAllSpec_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioBtns = sender as RadioButton;
            if ((radioBtns != null) && (this.m_ExportContentsCurrentParamSet != null))
            {
                this.m_ExportContentsCurrentParamSet.ExportOnlyHighlighted = !radioBtns.Checked;

                CheckForChangesAndSetIcon();
                // Calls the base class validation directly rather than this class's
                // ValidateCurrentParameterSet.
                base.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Lets the base handler process the Extracted Spectra toggle, then reads
        /// ExportEntireDataFile to enable or disable the spectra pair. CheckForChangesAndSetIcon
        /// must come after this because it checks those Enabled values.
        /// </summary>
        protected void m_OptBtnExtractedSpectra_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioBtns = sender as RadioButton;
            if ((radioBtns != null) &&
                (this.m_ExportContentsCurrentParamSet != null))
            {
                base.m_OptBtnExtractedSpectra_CheckedChanged(radioBtns, e);
                this.m_OptnBtnAllSpec.Enabled = !this.m_ExportContentsCurrentParamSet.ExportEntireDataFile;
                this.m_OptnBtnHighSpectra.Enabled = !this.m_ExportContentsCurrentParamSet.ExportEntireDataFile;
                CheckForChangesAndSetIcon();
            }
        }

        void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        /// <summary>
        /// Forwards presses on panel1 to this control's own MouseDown, so listeners on the control
        /// receive them.
        /// </summary>
        void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }
        #endregion

        #region Interface Impl: IParameterControl

        #region Properties

        /// <summary>
        /// The setter ignores null. Otherwise it hands the references to the base, then scans them
        /// for destination and content pairs whose original and current entries both cast to the
        /// same type.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            set
            {
                if (value != null)
                {
                    DisableEventHandlers();
                    base.ParameterSets = value;
                    PSetExportDestination originalPSet = null;
                    PSetExportDestination currentPSet = null;
                    PSetExportContent expCntOriginalPSet = null;
                    PSetExportContent expCntCurrentPSet = null;

                    // An entry is classified by the type of its OriginalPSet. If its CurrentPSet
                    // has a different type, the entry is skipped and earlier stored sets remain; a
                    // later matching entry overwrites an earlier one.
                    foreach (PSetReferences psetReference in value) // null checked
                    {
                        originalPSet = psetReference.OriginalPSet as PSetExportDestination;
                        expCntOriginalPSet = psetReference.OriginalPSet as PSetExportContent;

                        if (originalPSet != null)
                        {
                            currentPSet = psetReference.CurrentPSet as PSetExportDestination;
                            if (currentPSet != null)
                            {
                                this.m_OriginalParamSet = originalPSet;
                                this.m_CurrentParamSet = currentPSet;
                                m_PSets[0].OriginalPSet = this.m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = this.m_CurrentParamSet; // null checked
                            }
                        }

                        if (expCntOriginalPSet != null)
                        {
                            expCntCurrentPSet = psetReference.CurrentPSet as PSetExportContent;
                            if (expCntCurrentPSet != null)
                            {
                                this.m_ExportContentsOriginalParamSet = expCntOriginalPSet;
                                this.m_ExportContentsCurrentParamSet = expCntCurrentPSet;
                                m_PSets[1].OriginalPSet = this.m_ExportContentsOriginalParamSet;
                                m_PSets[1].CurrentPSet = this.m_ExportContentsCurrentParamSet; // null checked
                            }
                        }
                    }

                    // If both Param sets are valid, populate controls and reset error

                    if ((m_ExportContentsCurrentParamSet != null) && (m_CurrentParamSet != null))
                    {
                        // PopulateUIControl re-attaches handlers on exit, so they are detached
                        // again before icon and validation updates. If either set is missing, the
                        // controls keep their previous state.
                        PopulateUIControl();
                        DisableEventHandlers();
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }

                    // Re-attaches handlers whether or not population ran, balancing the detach at
                    // the top of the setter.
                    EnableEventHandlers();
                }
            } 
        }

        /// <summary>
        /// Resets to defaults through the base and refreshes only if that returns true.
        /// ResetErrorState runs before ValidateCurrentParameterSet so that fresh validation icons
        /// are not cleared afterwards.
        /// </summary>
        public void Default()
        {
            // Writes a trace line when the static switch is at Info level or higher.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (base.SetParameterSetsToDefault())
            {
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Uses the same refresh sequence as Default, after the base restores its state through
        /// ResetUIControl.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (base.ResetUIControl())
            {
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        #endregion
        #endregion
        #region Private Data
        /// <summary>
        /// The switch level is read from application configuration under this name.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ExtendedContentWorklistOptionExportUI", "ExtendedContentWorklistOptionExportUI debugging");

        /// <summary>
        /// The original sets are the baseline for change icons, and the current sets receive the
        /// user's edits. All four are assigned only by the ParameterSets setter.
        /// </summary>
        PSetExportDestination m_OriginalParamSet;
        PSetExportDestination m_CurrentParamSet;
        PSetExportContent m_ExportContentsOriginalParamSet;
        PSetExportContent m_ExportContentsCurrentParamSet;

        /// <summary>
        /// Parallel lists, filled once in the constructor and used for mapping errors and warnings
        /// to controls.
        /// </summary>
        List<string> m_ListOfKeys = new List<string>();
        List<Control> m_ListOfControls = new List<Control>();

        // Error indicator shows or not.
        bool m_ShowErrorProviderIcons = true;

        #endregion

        #region Windows Form Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedContentWorklistOptionExportUI));
            this.m_panelOptBtn = new System.Windows.Forms.Panel();
            this.m_OptnBtnAllSpec = new System.Windows.Forms.RadioButton();
            this.m_OptnBtnHighSpectra = new System.Windows.Forms.RadioButton();
            this.m_GrpExportContents.SuspendLayout();
            this.m_GrpBoxExportDest.SuspendLayout();
            this.m_GrpBoxOverwrite.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_panelOptBtn.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GrpExportContents
            // 
            this.m_GrpExportContents.Controls.Add(this.m_panelOptBtn);
            resources.ApplyResources(this.m_GrpExportContents, "m_GrpExportContents");
            this.m_GrpExportContents.Controls.SetChildIndex(this.m_panelOptBtn, 0);
            this.m_GrpExportContents.Controls.SetChildIndex(this.m_OptBtnEntireDataFile, 0);
            this.m_GrpExportContents.Controls.SetChildIndex(this.m_OptBtnExtractedSpectra, 0);
            // 
            // m_OptBtnExtractedSpectra
            // 
            resources.ApplyResources(this.m_OptBtnExtractedSpectra, "m_OptBtnExtractedSpectra");
            // 
            // m_OptBtnEntireDataFile
            // 
            resources.ApplyResources(this.m_OptBtnEntireDataFile, "m_OptBtnEntireDataFile");
            // 
            // m_GrpBoxExportDest
            // 
            resources.ApplyResources(this.m_GrpBoxExportDest, "m_GrpBoxExportDest");
            // 
            // m_panelOptBtn
            // 
            this.m_panelOptBtn.Controls.Add(this.m_OptnBtnAllSpec);
            this.m_panelOptBtn.Controls.Add(this.m_OptnBtnHighSpectra);
            resources.ApplyResources(this.m_panelOptBtn, "m_panelOptBtn");
            this.m_panelOptBtn.Name = "m_panelOptBtn";
            // 
            // m_OptnBtnAllSpec
            // 
            resources.ApplyResources(this.m_OptnBtnAllSpec, "m_OptnBtnAllSpec");
            this.m_OptnBtnAllSpec.Name = "m_OptnBtnAllSpec";
            this.m_OptnBtnAllSpec.TabStop = true;
            this.m_OptnBtnAllSpec.UseVisualStyleBackColor = true;
            // 
            // m_OptnBtnHighSpectra
            // 
            resources.ApplyResources(this.m_OptnBtnHighSpectra, "m_OptnBtnHighSpectra");
            this.m_OptnBtnHighSpectra.Name = "m_OptnBtnHighSpectra";
            this.m_OptnBtnHighSpectra.TabStop = true;
            this.m_OptnBtnHighSpectra.UseVisualStyleBackColor = true;
            // 
            // ExtendedContentWorklistOptionExportUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ExtendedContentWorklistOptionExportUI";
            this.m_GrpExportContents.ResumeLayout(false);
            this.m_GrpExportContents.PerformLayout();
            this.m_GrpBoxExportDest.ResumeLayout(false);
            this.m_GrpBoxExportDest.PerformLayout();
            this.m_GrpBoxOverwrite.ResumeLayout(false);
            this.m_GrpBoxOverwrite.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_panelOptBtn.ResumeLayout(false);
            this.m_panelOptBtn.PerformLayout();
            this.ResumeLayout(false);
        } 

        #endregion

        /// <summary>
        /// Disposes the designer components only on an explicit Dispose, then lets the base release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required designer variable.
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the two spectra buttons, so WinForms treats them as one mutually exclusive radio
        /// group.
        /// </summary>
        private Panel m_panelOptBtn;
        private RadioButton m_OptnBtnAllSpec;
        private RadioButton m_OptnBtnHighSpectra;
    }
}
