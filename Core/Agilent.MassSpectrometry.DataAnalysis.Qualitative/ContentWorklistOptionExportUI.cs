/*
 * Extends the worklist-or-method export panel with an Export contents group. The group's two radio
 * buttons edit one boolean, ExportEntireDataFile, of a PSetExportContent pair, while the base
 * class keeps handling the PSetExportDestination pair. ParameterSets picks both original/current
 * pairs out of the passed references, stores them in slots 0 and 1 of m_PSets, and then refreshes
 * the view in a fixed order: populate controls, mark changes, validate. Each refresh method hides
 * the base method of the same name and calls it first, so the inherited controls are refreshed
 * before this group. Because the class re-lists IParamControl, calls through that interface reach
 * these members rather than the base ones.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Allows the set of whether to export the entire file or extract spectra, and export extracted spectra as worklist file or method file.
    /// </summary>
    public class ContentWorklistOptionExportUI : WorklistOptionExportUI, IParamControl
    {
        #region Member Variables
        /// <summary>
        /// Destination pair as found by this class's ParameterSets setter; the current set gates
        /// PopulateUIControl and the setter's refresh, while the base class keeps its own private
        /// copies for its controls.
        /// </summary>
        private PSetExportDestination m_OriginalParamSet;
        private PSetExportDestination m_CurrentParamSet;
        /// <summary>
        /// Content pair: the original is the baseline for the change icon, and the current is the
        /// set the radio buttons write to.
        /// </summary>
        private PSetExportContent m_ExportContentsOriginalParamSet;
        private PSetExportContent m_ExportContentsCurrentParamSet;
        /// <summary>
        /// Keys and controls are handed together to SetErrorAndWarningProviderForControls when the
        /// content set validates.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Its TraceInfo level decides whether Default and Reset write their start trace line.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ContentWorklistOptionExportUI", "ContentWorklistOptionExportUI debugging");
        private bool m_ShowErrorProviderIcons = true;
        private IContainer components;
        protected GroupBox m_GrpExportContents;
        protected RadioButton m_OptBtnExtractedSpectra;
        protected RadioButton m_OptBtnEntireDataFile;
        #endregion


        /// <summary>
        /// Creates an instance of the control.
        /// </summary>
        public ContentWorklistOptionExportUI()
        {
            // The base constructor has already run, creating the destination controls and a
            // one-slot m_PSets; this call builds the contents group on top of them.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            // Replaces the base's one-slot array: slot 0 receives the destination pair and slot 1
            // the content pair, as the ParameterSets setter fills them.
            m_PSets = new PSetReferences[2];
            // Localized resource texts replace the designer's fixed labels;
            // CheckForChangesAndSetIcon later reuses these texts in the change tooltip.
            m_GrpExportContents.Text = Agilent.MassSpectrometry.DataAnalysis.Qualitative.Resource1.ExportContents;
            m_OptBtnEntireDataFile.Text = Agilent.MassSpectrometry.DataAnalysis.Qualitative.Resource1.EntireDataFile;
            m_OptBtnExtractedSpectra.Text = Agilent.MassSpectrometry.DataAnalysis.Qualitative.Resource1.ExtractedSpectra;
        }


        /// <summary>
        /// Associates UI controls with their corresponding parameters. This information is used
        /// to configure informatin about the UI control and the control validation delegates. 
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_ListOfControls.Add(this.m_OptBtnEntireDataFile);
            m_ListOfControls.Add(this.m_OptBtnExtractedSpectra);

            m_ListOfKeys.Add(PSetExportContent.m_KeyExportEntireDataFile);

            // Both buttons edit the single ExportEntireDataFile value, so they carry the same key
            // in their Tag.
            m_OptBtnEntireDataFile.Tag = PSetExportContent.m_KeyExportEntireDataFile;
            m_OptBtnExtractedSpectra.Tag = PSetExportContent.m_KeyExportEntireDataFile;
        }

        /// <summary>
        /// Enables event handlers for the UI control.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Group box clicks are forwarded as this control's MouseDown. Only the
            // extracted-spectra button is wired: both buttons sit in one group box, so choosing
            // either one flips its Checked state and raises this single handler.
            this.m_GrpExportContents.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.m_OptBtnExtractedSpectra.CheckedChanged += new System.EventHandler(this.m_OptBtnExtractedSpectra_CheckedChanged);
            this.m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Disables event handlers for the UI control.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Must mirror EnableEventHandlers; removing a new delegate with the same target and
            // method removes the earlier subscription.
            this.m_GrpExportContents.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.m_OptBtnExtractedSpectra.CheckedChanged -= new System.EventHandler(this.m_OptBtnExtractedSpectra_CheckedChanged);
            this.m_Timer.Tick -= new EventHandler(OnTimerTick);
        }

        #region IParamControl Effect Methods

        /// <summary>
        /// Validates the current parameter set
        /// </summary>
        protected void ValidateCurrentParameterSet()
        {
            // Inherited controls and the destination set are validated first, then the content
            // set.
            base.ValidateCurrentParameterSet();

            if (this.m_ExportContentsCurrentParamSet.Validate())
            {
                // The content set is valid, so the keys and controls from
                // AssociateControlsWithParameters go to the shared helper.
                Agilent.MassSpectrometry.DataAnalysis.UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls,
                    m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // The content set is invalid, so the error is reported against the
                // entire-data-file button; m_ErrorInfo is passed by reference so the helper can
                // update it.
                UIControlUtilities.ProcessInvalidParameter(this.m_ExportContentsCurrentParamSet, m_OptBtnEntireDataFile, m_ErrorProvider
                    , m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Displays the parameter values in the UI controls on the control.
        /// </summary>
        protected void PopulateUIControl()
        {
            // Does nothing until the ParameterSets setter has stored both current sets.
            if (this.m_CurrentParamSet != null && this.m_ExportContentsCurrentParamSet != null)
            {
                // Handlers are detached so that setting Checked below does not raise
                // CheckedChanged, write back to the parameter set, and re-run change marking and
                // validation.
                DisableEventHandlers();
                base.PopulateUIControl();
                // The two buttons always take opposite values; ExportEntireDataFile true leaves
                // extracted spectra unchecked and entire data file checked.
                m_OptBtnExtractedSpectra.Checked = !m_ExportContentsCurrentParamSet.ExportEntireDataFile;
                m_OptBtnEntireDataFile.Checked = m_ExportContentsCurrentParamSet.ExportEntireDataFile;
                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Checks controls for changes and sets appropriate icons.
        /// </summary>
        protected void CheckForChangesAndSetIcon()
        {
            base.CheckForChangesAndSetIcon();
            string itemText = string.Empty;

            // The change icon is shown only when the selection differs from the original set.
            if (m_ExportContentsCurrentParamSet.ExportEntireDataFile != m_ExportContentsOriginalParamSet.ExportEntireDataFile)
            {
                // Both icons are cleared first so that an icon left on the previously marked
                // button does not remain.
                ClearIcons(m_OptBtnExtractedSpectra);
                ClearIcons(m_OptBtnEntireDataFile);

                // The tooltip text names the original choice. For example, original true and
                // current false gives the Entire data file label text, shown while extracted
                // spectra is checked.
                if (m_ExportContentsOriginalParamSet.ExportEntireDataFile)
                {
                    itemText = m_OptBtnEntireDataFile.Text;
                }
                else
                {
                    itemText = m_OptBtnExtractedSpectra.Text;
                }
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(
                          new RadioButton[] { this.m_OptBtnExtractedSpectra, this.m_OptBtnEntireDataFile },
                           m_ErrorProvider, m_ChangeProvider, m_WarningProvider, itemText, m_ToolTip);
            }
            else
            {
                ClearIcons(m_OptBtnExtractedSpectra);
                ClearIcons(m_OptBtnEntireDataFile);
            }
        }

        /// <summary>
        /// Resets error state of the control.
        /// </summary>
        protected void ResetErrorState()
        {
            base.ResetErrorState();
            // Clears error state on both buttons of the contents group after the base has cleared
            // its own controls.
            Control[] listOfUIControls = new Control[] { this.m_OptBtnEntireDataFile, this.m_OptBtnExtractedSpectra };
            Agilent.MassSpectrometry.DataAnalysis.UIControlUtilities.ResetErrorState(listOfUIControls, m_ErrorProvider);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Checked change event handler.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="e">The event args.</param>
        protected void m_OptBtnExtractedSpectra_CheckedChanged(object sender, System.EventArgs e)
        {
            // Reached only from the extracted-spectra button, so Checked true means extracted
            // spectra and sets ExportEntireDataFile to false.
            RadioButton rb = sender as RadioButton;
            // Skips events raised before ParameterSets has supplied a content set.
            if (rb != null && m_ExportContentsCurrentParamSet != null)
            {
                m_ExportContentsCurrentParamSet.ExportEntireDataFile = !rb.Checked;

                // Change icons are refreshed before validation, the same order used by the setter,
                // Default and Reset.
                CheckForChangesAndSetIcon();
                // Uses the base class validation, not the content-set check in this class's
                // ValidateCurrentParameterSet.
                base.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Mouse down event handler.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="e">The event args.</param>
        void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Passes the event args unchanged, so the mouse coordinates stay relative to the group
            // box, not to this control.
            this.OnMouseDown(e);
        }

        #endregion

        #region IParamControl Members

        /// <summary>
        /// Gets and sets the referenced parameter sets.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                // Returns the two-slot array filled by the setter.
                return m_PSets;
            }
            set
            {
                // A null value is ignored and the stored sets stay as they were.
                if (value != null)
                {
                    // The base setter runs first and handles its destination pair and base
                    // controls with its own stored sets.
                    base.ParameterSets = value;

                    PSetExportDestination tempSet1 = null;
                    PSetExportDestination tempSet2 = null;
                    PSetExportContent tempSet3 = null;
                    PSetExportContent tempSet4 = null;
                    // Every reference is scanned without stopping, so if several match one type,
                    // the last matching pair of that type is kept. A pair counts only when its
                    // original and current sets are both of that type.
                    foreach (PSetReferences pset in value)
                    {
                        if ((tempSet1 = pset.OriginalPSet as PSetExportDestination) != null
                            && (tempSet2 = pset.CurrentPSet as PSetExportDestination) != null)
                        {
                            m_OriginalParamSet = tempSet1;
                            m_CurrentParamSet = tempSet2;
                            m_PSets[0].OriginalPSet = m_OriginalParamSet;
                            m_PSets[0].CurrentPSet = m_CurrentParamSet;
                        }
                        if ((tempSet3 = pset.OriginalPSet as PSetExportContent) != null
                            && (tempSet4 = pset.CurrentPSet as PSetExportContent) != null)
                        {
                            m_ExportContentsOriginalParamSet = tempSet3;
                            m_ExportContentsCurrentParamSet = tempSet4;
                            m_PSets[1].OriginalPSet = m_ExportContentsOriginalParamSet;
                            m_PSets[1].CurrentPSet = m_ExportContentsCurrentParamSet;
                        }
                    }
                    // Refreshes only when both current sets have been found; if either is missing,
                    // this group keeps its previous state.
                    if ((m_ExportContentsCurrentParamSet != null) && (m_CurrentParamSet != null))
                    {
                        this.PopulateUIControl();
                        this.CheckForChangesAndSetIcon();
                        this.ValidateCurrentParameterSet();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the default parameter for the parameters.
        /// </summary>
        public void Default()
        {
            // Writes the start line only when the switch is at Info level or above.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // When the base reports false, the controls are left untouched.
            if (base.SetParameterSetsToDefault())
            {
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                // Error state is cleared before validation, so only errors for the defaulted
                // values remain shown.
                this.ResetErrorState();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Resets the UI control.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Same refresh sequence as Default, driven by the base reset's result.
            if (base.ResetUIControl())
            {
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ResetErrorState();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets and sets a boolean to toggle the error provider icons.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal; the base class handles
            // the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.m_GrpExportContents = new System.Windows.Forms.GroupBox();
            this.m_OptBtnExtractedSpectra = new System.Windows.Forms.RadioButton();
            this.m_OptBtnEntireDataFile = new System.Windows.Forms.RadioButton();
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
            // m_GrpBoxExportDest
            // 
            this.m_GrpBoxExportDest.Location = new System.Drawing.Point(3, 70);
            this.m_GrpBoxExportDest.Size = new System.Drawing.Size(354, 339);
            // 
            // m_GrpBoxOverwrite
            // 
            this.m_GrpBoxOverwrite.Location = new System.Drawing.Point(7, 189);
            // 
            // panel1
            // 
            this.panel1.Size = new System.Drawing.Size(318, 77);
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(15, 67);
            this.panel2.Size = new System.Drawing.Size(333, 261);
            // 
            // m_GrpExportContents
            // 
            this.m_GrpExportContents.Controls.Add(this.m_OptBtnExtractedSpectra);
            this.m_GrpExportContents.Controls.Add(this.m_OptBtnEntireDataFile);
            this.m_GrpExportContents.Location = new System.Drawing.Point(3, 2);
            this.m_GrpExportContents.Name = "m_GrpExportContents";
            this.m_GrpExportContents.Size = new System.Drawing.Size(354, 66);
            this.m_GrpExportContents.TabIndex = 0;
            this.m_GrpExportContents.TabStop = false;
            this.m_GrpExportContents.Text = "Export contents";
            // 
            // m_OptBtnExtractedSpectra
            // 
            this.m_OptBtnExtractedSpectra.AutoSize = true;
            this.m_OptBtnExtractedSpectra.Location = new System.Drawing.Point(10, 41);
            this.m_OptBtnExtractedSpectra.Name = "m_OptBtnExtractedSpectra";
            this.m_OptBtnExtractedSpectra.Size = new System.Drawing.Size(108, 17);
            this.m_OptBtnExtractedSpectra.TabIndex = 1;
            this.m_OptBtnExtractedSpectra.TabStop = true;
            this.m_OptBtnExtractedSpectra.Text = "Extracted spectra";
            this.m_OptBtnExtractedSpectra.UseVisualStyleBackColor = true;
            // 
            // m_OptBtnEntireDataFile
            // 
            this.m_OptBtnEntireDataFile.AutoSize = true;
            this.m_OptBtnEntireDataFile.Location = new System.Drawing.Point(10, 18);
            this.m_OptBtnEntireDataFile.Name = "m_OptBtnEntireDataFile";
            this.m_OptBtnEntireDataFile.Size = new System.Drawing.Size(92, 17);
            this.m_OptBtnEntireDataFile.TabIndex = 0;
            this.m_OptBtnEntireDataFile.TabStop = true;
            this.m_OptBtnEntireDataFile.Text = "Entire data file";
            this.m_OptBtnEntireDataFile.UseVisualStyleBackColor = true;
            // 
            // ContentWorklistOptionExportUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_GrpExportContents);
            this.Name = "ContentWorklistOptionExportUI";
            this.Size = new System.Drawing.Size(373, 410);
            this.Controls.SetChildIndex(this.m_GrpBoxExportDest, 0);
            this.Controls.SetChildIndex(this.m_GrpExportContents, 0);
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
            this.m_GrpExportContents.ResumeLayout(false);
            this.m_GrpExportContents.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion


    }
}
