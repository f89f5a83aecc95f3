/*
 * Extends the multiple-files export panel with an Export Contents group holding two radio buttons,
 * All Results and Highlighted Results, bound to the ExportOnlyHighlighted flag of a
 * PSetExportContent. Assigning ParameterSets finds the export-destination and export-content sets
 * among the references and stores an original and a current copy of each. It then fills the
 * buttons, sets change icons and validates. Toggling a button writes the flag back into the
 * current content set, refreshes icons and revalidates both sets. Handlers are detached while the
 * buttons are filled programmatically so that those writes are not fed back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Each populate, icon, reset and validate method calls the base version first and then handles
    /// the Export Contents buttons that this class adds.
    /// </summary>
    public class ExtendedMutipleFilesExportUI : MultipleFilesExportUI, IParamControl
    {
        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        public ExtendedMutipleFilesExportUI()
        {
            // NOTE: It is essential that the next line, "InitializeComponent();", is not moved or removed since
            // this is the way VS will provide WYSIWYG in the designer. This line must remain the first line in
            // this constructor.
            InitializeComponent();

            // Handlers are attached once here. Later Disable/Enable pairs remove before adding, so
            // each delegate stays subscribed at most once.
            AssociateControlsWithParameters();
            EnableEventHandlers();

            // The ParameterSets setter puts the export-destination pair in slot 0 and the
            // export-content pair in slot 1.
            m_PSets = new PSetReferences[2];

            // Resource strings replace the designer text for the group box and both buttons, and
            // CheckForChangesAndSetIcon uses the button captions as tooltip text.
            this.m_GrpExportContents.Text = Resource1.ExportContents;
            this.m_OptBtnHighlightedRes.Text = Resource1.HighlightedRes;
            this.m_OptBtnAllRes.Text = Resource1.AllRes;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Fills the parallel lists used by ValidateCurrentParameterSet. Entry i in the keys list
        /// is reported on entry i in the controls list.
        /// </summary>
        void AssociateControlsWithParameters()
        {
            this.m_ListOfControls.Add(m_OptBtnHighlightedRes);
            this.m_ListOfControls.Add(m_OptBtnAllRes);

            this.m_ListOfKeys.Add(PSetExportContent.m_KeyExportOnlyHighlighted);
            // The key is added twice, once per button, because both buttons edit the same boolean
            // parameter.
            this.m_ListOfKeys.Add(PSetExportContent.m_KeyExportOnlyHighlighted);

            this.m_OptBtnHighlightedRes.Tag = PSetExportContent.m_KeyExportOnlyHighlighted;
            this.m_OptBtnAllRes.Tag = PSetExportContent.m_KeyExportOnlyHighlighted;
        }

        /// <summary>
        /// Only All Results is watched. Both buttons share m_GrpExportContents, so choosing
        /// Highlighted unchecks All Results and raises this same event.
        /// </summary>
        void EnableEventHandlers()
        {
            this.m_GrpExportContents.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_OptBtnAllRes.CheckedChanged += new EventHandler(m_OptBtnAllRes_CheckedChanged);
            this.m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Removes exactly what EnableEventHandlers adds. Removing a delegate that is not
        /// subscribed has no effect.
        /// </summary>
        void DisableEventHandlers()
        {
            this.m_GrpExportContents.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_OptBtnAllRes.CheckedChanged -= new EventHandler(m_OptBtnAllRes_CheckedChanged);
            this.m_Timer.Tick -= new EventHandler(OnTimerTick);
        }

        #region Validate Control and Resets

        /// <summary>
        /// Runs the base validation, then validates the content set. On success, per-control error
        /// and warning icons come from the key and control lists. On failure, the problem is
        /// reported against the Highlighted button and recorded in m_ErrorInfo.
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
                                                           this.m_OptBtnHighlightedRes,
                                                           this.m_ErrorProvider,
                                                           this.m_ChangeProvider,
                                                           this.m_WarningProvider,
                                                           ref this.m_ErrorInfo, this.m_ToolTip);
            }
        }

        /// <summary>
        /// Does nothing until both the destination set and the content set are assigned.
        /// ExportOnlyHighlighted true checks Highlighted and unchecks All Results.
        /// </summary>
        protected void PopulateUIControl()
        {
            if ((this.m_CurrentParamSet != null) && (this.m_ExportContentsCurrentParamSet != null))
            {
                // Detached so that the Checked writes below do not run the handler and write back
                // into the parameter set.
                DisableEventHandlers();
                base.PopulateUIControl();
                this.m_OptBtnAllRes.Checked = !this.m_ExportContentsCurrentParamSet.ExportOnlyHighlighted;
                this.m_OptBtnHighlightedRes.Checked = this.m_ExportContentsCurrentParamSet.ExportOnlyHighlighted;

                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Shows a change icon on the pair when ExportOnlyHighlighted differs from the original
        /// set, and clears their icons otherwise. It reads both content sets without null checks,
        /// so both must be assigned first.
        /// </summary>
        protected void CheckForChangesAndSetIcon()
        {
            base.CheckForChangesAndSetIcon();

            string iconToolTipText = string.Empty;

            // Example: original false, current true gives a change icon with the All Results
            // caption as tooltip. Equal values only clear the icons.
            if (this.m_ExportContentsCurrentParamSet.ExportOnlyHighlighted != this.m_ExportContentsOriginalParamSet.ExportOnlyHighlighted)
            {
                // Cleared first so the utility starts from a blank state on both buttons.
                ClearIcons(this.m_OptBtnHighlightedRes);
                ClearIcons(this.m_OptBtnAllRes);

                RadioButton[] radioBtns = new RadioButton[] { this.m_OptBtnHighlightedRes, this.m_OptBtnAllRes };
                
                // The tooltip names the option that was originally selected.
                if (this.m_ExportContentsOriginalParamSet.ExportOnlyHighlighted)
                {
                    // Warning - Content Selected changed from
                    // Highlighted Spectra only to all spectra
                    iconToolTipText = this.m_OptBtnHighlightedRes.Text;
                }
                else
                {
                    // Warning - Content Selected changed from
                    // All Spectra to highlighted spectra only
                    iconToolTipText = this.m_OptBtnAllRes.Text;
                }
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioBtns, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, iconToolTipText, m_ToolTip);
            }
            else
            {
                ClearIcons(this.m_OptBtnHighlightedRes);
                ClearIcons(this.m_OptBtnAllRes);
            }
        }

        /// <summary>
        /// Clears error icons on the base controls and then on the two Export Contents buttons.
        /// </summary>
        protected void ResetErrorState()
        {
            base.ResetErrorState();
            UIControlUtilities.ResetErrorState(new Control[] { this.m_OptBtnAllRes, this.m_OptBtnHighlightedRes }, this.m_ErrorProvider);
        }
        #endregion

        #endregion

        #region EventHandlers
        /// <summary>
        /// Fires on both check and uncheck. All Results checked sets ExportOnlyHighlighted to
        /// false, and selecting Highlighted unchecks All Results, which sets it to true.
        /// </summary>
        void m_OptBtnAllRes_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioBtns = sender as RadioButton;
            if ((radioBtns != null) && (m_ExportContentsCurrentParamSet != null))
            {
                m_ExportContentsCurrentParamSet.ExportOnlyHighlighted = !radioBtns.Checked;

                CheckForChangesAndSetIcon();
                // Validates the destination set and the export-content set.
                ValidateCurrentParameterSet();
            }
        } 

        /// <summary>
        /// Forwards presses on the group box to this control's own MouseDown, so listeners on the
        /// control receive them.
        /// </summary>
        void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        #endregion

        #region Interface Impl: IParameterControl

        #region Properties

        /// <summary>
        /// The setter ignores null. Otherwise it passes the references to the base, then scans them
        /// for a destination pair and a content pair whose original and current entries both cast.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {

                if (value != null)
                {
                    // Handlers stay attached during the scan; PopulateUIControl detaches them
                    // itself around its writes to the buttons.
                    base.ParameterSets = value;
                    PSetExportDestination originalPSet = null;
                    PSetExportDestination currentPSet = null;
                    PSetExportContent expCntOriginalPSet = null;
                    PSetExportContent expCntCurrentPSet = null;

                    // Entries are classified by the type of OriginalPSet. A CurrentPSet of another
                    // type skips the entry, and a later match overwrites an earlier one.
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
                        // Runs only once both sets are known; otherwise the buttons keep their
                        // previous state.
                        PopulateUIControl();
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }
                }
            }
        }

        /// <summary>
        /// See comments on the base class
        /// </summary>
        public void Default()
        {
            // Writes a trace line when the static switch is at Info level or higher.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Refreshes only when the base reports that defaults were applied. ResetErrorState
            // runs before validation so that new error icons survive.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// See comments on the base class
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Same refresh sequence as Default, run after the base ResetUIControl succeeds.
            if (ResetUIControl())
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
        private static TraceSwitch ts = new TraceSwitch("ExtendedMutipleFilesExportUI", "MutipleFilesExportUI debugging");
        /// <summary>
        /// The original sets are the baseline for change icons, and the current sets hold the
        /// edits. All four are assigned only by the ParameterSets setter.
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

        #region Managed by VS
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only on an explicit Dispose, then lets the base
            // release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedMutipleFilesExportUI));
            this.m_GrpExportContents = new System.Windows.Forms.GroupBox();
            this.m_OptBtnAllRes = new System.Windows.Forms.RadioButton();
            this.m_OptBtnHighlightedRes = new System.Windows.Forms.RadioButton();
            this.m_GrpBoxExportDest.SuspendLayout();
            this.m_GrpBoxOverwrite.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpExportContents.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_BtnFileBrowse
            // 
            resources.ApplyResources(this.m_BtnFileBrowse, "m_BtnFileBrowse");
            // 
            // m_TxtSpecFile
            // 
            resources.ApplyResources(this.m_TxtSpecFile, "m_TxtSpecFile");
            // 
            // m_OptBtnCombineFiles
            // 
            resources.ApplyResources(this.m_OptBtnCombineFiles, "m_OptBtnCombineFiles");
            // 
            // m_OptBtnOneExportFile
            // 
            resources.ApplyResources(this.m_OptBtnOneExportFile, "m_OptBtnOneExportFile");
            // 
            // m_GrpBoxExportDest
            // 
            resources.ApplyResources(this.m_GrpBoxExportDest, "m_GrpBoxExportDest");
            // 
            // m_GrpBoxOverwrite
            // 
            resources.ApplyResources(this.m_GrpBoxOverwrite, "m_GrpBoxOverwrite");
            // 
            // m_OptBtnAutoGenerate
            // 
            resources.ApplyResources(this.m_OptBtnAutoGenerate, "m_OptBtnAutoGenerate");
            // 
            // m_OptBtnOverwrite
            // 
            resources.ApplyResources(this.m_OptBtnOverwrite, "m_OptBtnOverwrite");
            // 
            // m_BtnBrowse
            // 
            resources.ApplyResources(this.m_BtnBrowse, "m_BtnBrowse");
            // 
            // m_TxtSpecLoc
            // 
            resources.ApplyResources(this.m_TxtSpecLoc, "m_TxtSpecLoc");
            // 
            // m_OptBtnAtSpecLoc
            // 
            resources.ApplyResources(this.m_OptBtnAtSpecLoc, "m_OptBtnAtSpecLoc");
            // 
            // m_OptBtnAtDataFileLoc
            // 
            resources.ApplyResources(this.m_OptBtnAtDataFileLoc, "m_OptBtnAtDataFileLoc");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            // 
            // m_GrpExportContents
            // 
            this.m_GrpExportContents.Controls.Add(this.m_OptBtnAllRes);
            this.m_GrpExportContents.Controls.Add(this.m_OptBtnHighlightedRes);
            resources.ApplyResources(this.m_GrpExportContents, "m_GrpExportContents");
            this.m_GrpExportContents.Name = "m_GrpExportContents";
            this.m_GrpExportContents.TabStop = false;
            // 
            // m_OptBtnAllRes
            // 
            resources.ApplyResources(this.m_OptBtnAllRes, "m_OptBtnAllRes");
            this.m_OptBtnAllRes.Name = "m_OptBtnAllRes";
            this.m_OptBtnAllRes.TabStop = true;
            this.m_OptBtnAllRes.UseVisualStyleBackColor = true;
            // 
            // m_OptBtnHighlightedRes
            // 
            resources.ApplyResources(this.m_OptBtnHighlightedRes, "m_OptBtnHighlightedRes");
            this.m_OptBtnHighlightedRes.Name = "m_OptBtnHighlightedRes";
            this.m_OptBtnHighlightedRes.TabStop = true;
            this.m_OptBtnHighlightedRes.UseVisualStyleBackColor = true;
            // 
            // ExtendedMutipleFilesExportUI
            // 
            this.Controls.Add(this.m_GrpExportContents);
            this.Name = "ExtendedMutipleFilesExportUI";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_GrpBoxExportDest, 0);
            this.Controls.SetChildIndex(this.m_GrpExportContents, 0);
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
            this.m_GrpExportContents.ResumeLayout(false);
            this.m_GrpExportContents.PerformLayout();
            this.ResumeLayout(false);

        } 
        #endregion

        // Required designer variable.
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// This group box is created and added to the control in this class's InitializeComponent,
        /// and it holds the two result buttons as one radio group.
        /// </summary>
        private System.Windows.Forms.GroupBox m_GrpExportContents;
        private System.Windows.Forms.RadioButton m_OptBtnAllRes;
        private System.Windows.Forms.RadioButton m_OptBtnHighlightedRes;
        #endregion
    }
}
