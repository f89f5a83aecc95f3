/*
 * Adds an export-contents choice, entire data file or extracted spectra, to the export destination
 * panel it inherits, and binds the two radio buttons to one boolean of a content parameter set.
 * Parameter sets arrive through ParameterSets, which picks out a destination pair and a content
 * pair and stores them in the two slots of m_PSets. It then fills the buttons, marks changes and
 * validates. Default and Reset run that same sequence after the base class restores values. Each
 * programmatic update of the buttons detaches the event handlers first, so filling the UI does not
 * write back into the current parameter set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class ContentOptionsExportUI : BaseExportUI, IParamControl
    {
        /// <summary>
        /// Original and current destination sets: the current one is edited, and the original is
        /// only compared against it to decide change icons.
        /// </summary>
        private PSetExportDestination m_OriginalParamSet;
        private PSetExportDestination m_CurrentParamSet;
        /// <summary>
        /// Original and current content sets: ExportEntireDataFile in the current set follows the
        /// radio buttons, and the original is only compared against it.
        /// </summary>
        private PSetExportContent m_ExportContentsOriginalParamSet;
        private PSetExportContent m_ExportContentsCurrentParamSet;
        
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Parallel lists of parameter keys and controls that are handed to the error and warning
        /// provider helper after a successful validation.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        
        protected System.Windows.Forms.RadioButton m_OptBtnExtractedSpectra;
        protected System.Windows.Forms.RadioButton m_OptBtnEntireDataFile;
        protected System.Windows.Forms.GroupBox m_GrpExportContents;
        private bool m_ShowErrorProviderIcons = true;
        private static TraceSwitch ts = new TraceSwitch("ContentOptionsExportUI",
             "ContentOptionsExportUI debugging");
        
        /// <summary>
        /// Handlers are attached only after the controls exist, and the captions are set last so
        /// the resource strings replace whatever the designer resources applied.
        /// </summary>
        public ContentOptionsExportUI()
        {
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            // Two slots: index 0 holds the destination pair and index 1 the content pair, both
            // filled by the ParameterSets setter.
            m_PSets = new PSetReferences[2];
            m_GrpExportContents.Text = Resource1.ExportContents;
            m_OptBtnEntireDataFile.Text = Resource1.EntireDataFile;
            m_OptBtnExtractedSpectra.Text = Resource1.ExtractedSpectra;
        }


        private void AssociateControlsWithParameters()
        {
            m_ListOfControls.Add(m_OptBtnEntireDataFile);
            m_ListOfControls.Add(m_OptBtnExtractedSpectra);
            
            m_ListOfKeys.Add(PSetExportContent.m_KeyExportEntireDataFile);
            // Both buttons carry the same key because together they express the single
            // ExportEntireDataFile value.
            m_OptBtnEntireDataFile.Tag = PSetExportContent.m_KeyExportEntireDataFile;           
            m_OptBtnExtractedSpectra.Tag = PSetExportContent.m_KeyExportEntireDataFile;
        }

        /// <summary>
        /// This method will attach all the necessary event handlers with the controls
        /// </summary>
        private void EnableEventHandlers()
        {            
            // Attach the mouse down event handler to the groupbox to detect the mouse click
            // on the groupbox. This was done to detect whether a user clicked a
            // disabled windows control
            m_GrpExportContents.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            // Only the extracted spectra button is watched; radio buttons in one group box uncheck
            // each other, so its CheckedChanged fires on every switch in either direction.
            m_OptBtnExtractedSpectra.CheckedChanged += new EventHandler(m_OptBtnExtractedSpectra_CheckedChanged);
            m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// This method will remove all the necessary event handlers from the controls
        /// </summary>
        private void DisableEventHandlers()
        {
            m_GrpExportContents.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_OptBtnExtractedSpectra.CheckedChanged -= new EventHandler(m_OptBtnExtractedSpectra_CheckedChanged);
            m_Timer.Tick -= new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Runs base validation, then validates the content set; on success the provider helper
        /// updates the marks on the listed controls, otherwise the invalid parameter is reported on
        /// the entire data file button and m_ErrorInfo is updated by reference.
        /// </summary>
        protected void ValidateCurrentParameterSet()
        {           
            base.ValidateCurrentParameterSet();
            if (m_ExportContentsCurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_ExportContentsCurrentParamSet, m_OptBtnEntireDataFile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                    ref m_ErrorInfo, m_ToolTip);
            }
        }

        protected void PopulateUIControl()
        {
            // Does nothing until both current sets are known, because the base part reads the
            // destination set and the buttons read the content set.
            if (m_CurrentParamSet != null && m_ExportContentsCurrentParamSet != null)
            {
                // Handlers are detached so setting Checked below does not run the handler, which
                // would change the parameter set and redo the icons partway through filling.
                DisableEventHandlers();
                base.PopulateUIControl();
                // Example: ExportEntireDataFile true leaves extracted spectra unchecked and entire
                // data file checked.
                m_OptBtnExtractedSpectra.Checked = !(m_ExportContentsCurrentParamSet.ExportEntireDataFile);
                m_OptBtnEntireDataFile.Checked = m_ExportContentsCurrentParamSet.ExportEntireDataFile;                
                EnableEventHandlers();
            }
        }

        protected void CheckForChangesAndSetIcon()
        {          
            base.CheckForChangesAndSetIcon();
            // Caption of the originally selected button, passed to the helper that puts the change
            // icon on the checked buttons; for example, original true and current false gives the
            // entire data file caption.
            string buttonLocation = string.Empty;
            if (m_ExportContentsCurrentParamSet.ExportEntireDataFile != m_ExportContentsOriginalParamSet.ExportEntireDataFile)
            {
                // Both icons are cleared first so a mark from an earlier state does not linger on
                // the other button.
                ClearIcons(m_OptBtnExtractedSpectra);
                ClearIcons(m_OptBtnEntireDataFile);
                RadioButton[] radioBtns = new RadioButton[2];
                radioBtns[0] = m_OptBtnExtractedSpectra;
                radioBtns[1] = m_OptBtnEntireDataFile;
                if (m_ExportContentsOriginalParamSet.ExportEntireDataFile)
                {
                    buttonLocation = m_OptBtnEntireDataFile.Text;
                }
                else
                {
                    buttonLocation = m_OptBtnExtractedSpectra.Text;
                }

                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioBtns, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, buttonLocation, m_ToolTip);
            }
            else
            {
                ClearIcons(m_OptBtnExtractedSpectra);
                ClearIcons(m_OptBtnEntireDataFile);
            }
        }

        protected void ResetErrorState()
        {
            base.ResetErrorState();
            // Clears error marks from both buttons after the base has cleared its own controls.
            UIControlUtilities.ResetErrorState(new Control[] { m_OptBtnEntireDataFile, m_OptBtnExtractedSpectra }, m_ErrorProvider);
        }

      


        protected void m_OptBtnExtractedSpectra_CheckedChanged(object sender, EventArgs e)
        {
            // Set the data in the PSetExportContent parameter set
            RadioButton currentObject = sender as RadioButton;
            if (currentObject != null && m_ExportContentsCurrentParamSet != null)
            {
                // A checked extracted spectra button means not the entire file, so the stored
                // value is the inverse of Checked.
                m_ExportContentsCurrentParamSet.ExportEntireDataFile = !(currentObject.Checked);
                CheckForChangesAndSetIcon();
                // Only the base sets are validated here, after the change icons are recomputed.
                base.ValidateCurrentParameterSet();
            }
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Forwards the click by raising this control's own MouseDown, so a click on the group
            // box, such as over a disabled button, reaches this control's MouseDown handling.
            OnMouseDown(e);
        }


        #region IParamControl Members


        /// <summary>
        /// The parameter sets containing the Original and Current parameter sets.
        /// </summary>
        public Agilent.MassSpectrometry.DataAnalysis.PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null assignment is ignored and leaves the existing sets in place.
                if (value != null)
                {
                    base.ParameterSets = value;
                    PSetExportDestination OriginalPSetExportDestination = null;
                    PSetExportDestination CurrentPSetExportDestination = null;

                    PSetExportContent OriginalPSetExportContent = null;
                    PSetExportContent CurrentPSetExportContent = null;

                    // Each entry is tested against both types. A later entry of the same type
                    // replaces an earlier one, and an entry whose current set differs in type from
                    // its original is skipped.
                    foreach (PSetReferences psets in value)
                    {
                        OriginalPSetExportDestination = psets.OriginalPSet as PSetExportDestination;
                        OriginalPSetExportContent = psets.OriginalPSet as PSetExportContent;
                        if (OriginalPSetExportDestination != null)
                        {
                            CurrentPSetExportDestination = psets.CurrentPSet as PSetExportDestination;
                            if (CurrentPSetExportDestination != null)
                            {
                                m_OriginalParamSet = OriginalPSetExportDestination;
                                m_CurrentParamSet = CurrentPSetExportDestination;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;                                
                            }
                        }
                        if (OriginalPSetExportContent != null)
                        {
                            CurrentPSetExportContent = psets.CurrentPSet as PSetExportContent;
                            if (CurrentPSetExportContent != null)
                            {
                                m_ExportContentsOriginalParamSet = OriginalPSetExportContent;
                                m_ExportContentsCurrentParamSet = CurrentPSetExportContent;
                                m_PSets[1].OriginalPSet = m_ExportContentsOriginalParamSet;
                                m_PSets[1].CurrentPSet = m_ExportContentsCurrentParamSet;
                            }
                        }
                    }
                    // Filling, marking and validating need both current sets, so a value lacking
                    // either one leaves the UI untouched.
                    if (m_ExportContentsCurrentParamSet != null && m_CurrentParamSet != null)
                    {
                        PopulateUIControl();
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the UI control with the default parameter sets.
        /// </summary>
        public void Default()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Proceeds only when SetParameterSetsToDefault returns true; ResetErrorState comes
            // before validation so stale error marks are cleared before validation sets fresh
            // ones.
            if (SetParameterSetsToDefault())
            {               
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Reset the UI with the original parameter set.
        /// </summary>
        public void Reset()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Same sequence as Default, but runs only when ResetUIControl returns true after
            // restoring the original sets.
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

        /// <summary>
        /// Disposes the designer component container only on explicit disposal, then lets the base
        /// release its own resources.
        /// </summary>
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
        /// Builds the content group with its two buttons and applies localized resources to the
        /// inherited destination controls too. It resumes layout on every suspended container at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentOptionsExportUI));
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
            this.m_GrpExportContents.Controls.Add(this.m_OptBtnExtractedSpectra);
            this.m_GrpExportContents.Controls.Add(this.m_OptBtnEntireDataFile);
            resources.ApplyResources(this.m_GrpExportContents, "m_GrpExportContents");
            this.m_GrpExportContents.Name = "m_GrpExportContents";
            this.m_GrpExportContents.TabStop = false;
            // 
            // m_OptBtnExtractedSpectra
            // 
            resources.ApplyResources(this.m_OptBtnExtractedSpectra, "m_OptBtnExtractedSpectra");
            this.m_OptBtnExtractedSpectra.Name = "m_OptBtnExtractedSpectra";
            this.m_OptBtnExtractedSpectra.TabStop = true;
            this.m_OptBtnExtractedSpectra.UseVisualStyleBackColor = true;
            // 
            // m_OptBtnEntireDataFile
            // 
            resources.ApplyResources(this.m_OptBtnEntireDataFile, "m_OptBtnEntireDataFile");
            this.m_OptBtnEntireDataFile.Name = "m_OptBtnEntireDataFile";
            this.m_OptBtnEntireDataFile.TabStop = true;
            this.m_OptBtnEntireDataFile.UseVisualStyleBackColor = true;
            // 
            // ContentOptionsExportUI
            // 
            this.Controls.Add(this.m_GrpExportContents);
            this.Name = "ContentOptionsExportUI";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_GrpExportContents, 0);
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
            this.m_GrpExportContents.ResumeLayout(false);
            this.m_GrpExportContents.PerformLayout();
            this.ResumeLayout(false);

        }


    }
}
