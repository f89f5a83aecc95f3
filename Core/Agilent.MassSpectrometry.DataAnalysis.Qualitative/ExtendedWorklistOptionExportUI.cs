/*
 * Adds an export-contents choice, all results or only the highlighted ones, to the inherited
 * worklist export options panel. Two radio buttons are bound to the ExportOnlyHighlighted flag of
 * a PSetExportContent. The ParameterSets setter picks the destination pair and the content pair
 * out of the supplied references and keeps them in a two-slot array. It then fills the buttons,
 * marks changes and validates. A user click goes from the CheckedChanged handler into the current
 * content set, then to change marking and base validation. Default and Reset repeat the fill,
 * mark, clear-errors and validate sequence after the base restores values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using Agilent.MassSpectrometry.GlobalError;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Worklist export options extended with the choice of exporting all or only highlighted results.
    /// </summary>
    public class ExtendedWorklistOptionExportUI : WorklistOptionExportUI, IParamControl
    {
        /// <summary>
        /// Switch that gates the entry traces written by Default and Reset.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ExtendedWorklistOptionExportUI", "ExtendedWorklistOptionExportUI debugging");
        /// <summary>
        /// Destination pair from the last ParameterSets assignment, mirrored into slot 0 of
        /// m_PSets.
        /// </summary>
        private PSetExportDestination m_OriginalParamSet;
        private PSetExportDestination m_CurrentParamSet;
        /// <summary>
        /// Content pair holding ExportOnlyHighlighted. The original value is the baseline that
        /// CheckForChangesAndSetIcon compares against, and the current one is what the radio
        /// buttons edit. It is mirrored into slot 1.
        /// </summary>
        private PSetExportContent m_ExportContentsOriginalParamSet;
        private PSetExportContent m_ExportContentsCurrentParamSet;
        /// <summary>
        /// Parallel to m_ListOfControls, so entry i is the parameter key for control i. Both
        /// buttons map to the same key because they edit one boolean.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        private bool m_ShowErrorProviderIcons = true;
        private System.Windows.Forms.GroupBox m_GrpExportContents;
        private System.Windows.Forms.RadioButton m_OptBtnAllRes;
        private System.Windows.Forms.RadioButton m_OptBtnHighlightedRes;
        private IContainer components;

        public ExtendedWorklistOptionExportUI()
        {
            // The designer controls must exist before they are tagged, wired and captioned below.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();

            // Slot 0 holds the destination pair and slot 1 the export-content pair, both filled by
            // the ParameterSets setter.
            m_PSets = new PSetReferences[2];
            // Captions are set after InitializeComponent so they replace any text applied from the
            // designer resources.
            m_GrpExportContents.Text = Resource1.ExportContents;
            m_OptBtnHighlightedRes.Text = Resource1.HighlightedRes;
            m_OptBtnAllRes.Text = Resource1.AllRes;
        }

        private void AssociateControlsWithParameters()
        {
            m_ListOfControls.Add(m_OptBtnHighlightedRes);
            m_ListOfControls.Add(m_OptBtnAllRes);

            m_ListOfKeys.Add(PSetExportContent.m_KeyExportOnlyHighlighted);
            m_ListOfKeys.Add(PSetExportContent.m_KeyExportOnlyHighlighted);

            // Each button is tagged with the same key it is paired with in m_ListOfKeys.
            m_OptBtnHighlightedRes.Tag = PSetExportContent.m_KeyExportOnlyHighlighted;
            m_OptBtnAllRes.Tag = PSetExportContent.m_KeyExportOnlyHighlighted;
        }

        private void EnableEventHandlers()
        {
            m_GrpExportContents.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            // Only the All button is watched. Both buttons sit in one group box, so switching
            // between them always toggles this one too, and a single handler sees every change.
            m_OptBtnAllRes.CheckedChanged += new EventHandler(m_OptBtnAllRes_CheckedChanged);
            m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        private void DisableEventHandlers()
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method.
            m_GrpExportContents.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_OptBtnAllRes.CheckedChanged -= new EventHandler(m_OptBtnAllRes_CheckedChanged);
            m_Timer.Tick -= new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// This hides the base method instead of overriding it, so base-class code calling
        /// ValidateCurrentParameterSet runs only the base version. Base validation runs first, and
        /// m_ExportContentsCurrentParamSet must be non-null here.
        /// </summary>
        new protected void ValidateCurrentParameterSet()
        {
            base.ValidateCurrentParameterSet();

            if (m_ExportContentsCurrentParamSet.Validate())
            {
                // When the set is valid, the error and warning providers for both buttons are
                // refreshed from their keys.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // When it is invalid, the problem is reported on the Highlighted button alone.
                UIControlUtilities.ProcessInvalidParameter(m_ExportContentsCurrentParamSet, m_OptBtnHighlightedRes,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        new protected void PopulateUIControl()
        {
            // Does nothing until both current sets are known.
            if (m_CurrentParamSet != null && m_ExportContentsCurrentParamSet != null)
            {
                // Handlers are detached while Checked is set, so the programmatic change is not
                // written back into the set or marked as a user edit.
                DisableEventHandlers();
                base.PopulateUIControl();

                // Both buttons are set explicitly. For example, ExportOnlyHighlighted true leaves
                // All unchecked and Highlighted checked.
                m_OptBtnAllRes.Checked = !m_ExportContentsCurrentParamSet.ExportOnlyHighlighted;
                m_OptBtnHighlightedRes.Checked = m_ExportContentsCurrentParamSet.ExportOnlyHighlighted;

                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Both content sets must be non-null before this runs.
        /// </summary>
        new protected void CheckForChangesAndSetIcon()
        {
            base.CheckForChangesAndSetIcon();

            string highlightedResClosedCaption = string.Empty;

            // A change is marked only when the flag differs from its original value.
            if (m_ExportContentsCurrentParamSet.ExportOnlyHighlighted 
                != m_ExportContentsOriginalParamSet.ExportOnlyHighlighted)
            {
                ClearIcons(m_OptBtnAllRes);
                ClearIcons(m_OptBtnHighlightedRes);
                RadioButton[] radioBtns = new RadioButton[] { m_OptBtnAllRes, m_OptBtnHighlightedRes };

                // The caption passed on names the original choice. An original value of true gives
                // the Highlighted caption, and false gives the All caption, even though the other
                // button is now checked.
                if (m_ExportContentsOriginalParamSet.ExportOnlyHighlighted)
                {
                    highlightedResClosedCaption = m_OptBtnHighlightedRes.Text;
                }
                else
                {
                    highlightedResClosedCaption = m_OptBtnAllRes.Text;
                }

                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioBtns, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, highlightedResClosedCaption, m_ToolTip);
            }
            else
            {
                // When nothing has changed, both buttons lose any icon, including one left from an
                // earlier edit.
                ClearIcons(m_OptBtnAllRes);
                ClearIcons(m_OptBtnHighlightedRes);
            }
        }

        new protected void ResetErrorState()
        {
            base.ResetErrorState();

            // Clears error marks on the two buttons in addition to the base controls.
            UIControlUtilities.ResetErrorState(new Control[]
                                                   {
                                                       m_OptBtnHighlightedRes,
                                                       m_OptBtnAllRes
                                                   },
                                               m_ErrorProvider);
        }

        /// <summary>
        /// Receives only the All button's events. For example, picking Highlighted unchecks All, so
        /// rb.Checked is false and ExportOnlyHighlighted becomes true.
        /// </summary>
        private void m_OptBtnAllRes_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;

            // Events that arrive before a content set is assigned are ignored.
            if (rb != null && m_ExportContentsCurrentParamSet != null)
            {
                m_ExportContentsCurrentParamSet.ExportOnlyHighlighted = !rb.Checked;

                CheckForChangesAndSetIcon();
                // Only the base validation runs here, so the content set is not re-validated after
                // a click.
                base.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Forwards a mouse down on the "Export Contents" group to the control.
        /// </summary>
        /// <param name="sender">groupbox</param>
        /// <param name="e"></param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Raises this control's own MouseDown for clicks on the group box background.
            this.OnMouseDown(e);
        }

        #region IParamControl Members

        /// <summary>
        /// The getter returns the two-slot array built by the setter, not the array that was passed
        /// in.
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
                    // The base setter receives the full array before this class picks out its own
                    // pairs.
                    base.ParameterSets = value;

                    // Each entry is classified by the type of its original set, and its current
                    // set must have the same type or the entry is skipped. A later entry of the
                    // same type replaces an earlier one.
                    foreach (PSetReferences curPSet in value)
                    {
                        PSetExportDestination origPS = curPSet.OriginalPSet as PSetExportDestination;
                        PSetExportContent origPSExpContent = curPSet.OriginalPSet as PSetExportContent;

                        if (origPS != null)
                        {
                            PSetExportDestination curPS = curPSet.CurrentPSet as PSetExportDestination;
                            if (curPS != null)
                            {
                                m_OriginalParamSet = origPS;
                                m_CurrentParamSet = curPS;
                                this.m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                this.m_PSets[0].CurrentPSet = m_CurrentParamSet;
                            }
                        }

                        if (origPSExpContent != null)
                        {
                            PSetExportContent m_CurPSExpContent = curPSet.CurrentPSet as PSetExportContent;

                            if (m_CurPSExpContent != null)
                            {
                                m_ExportContentsOriginalParamSet = origPSExpContent;
                                m_ExportContentsCurrentParamSet = m_CurPSExpContent;
                                this.m_PSets[1].OriginalPSet = m_ExportContentsOriginalParamSet;
                                this.m_PSets[1].CurrentPSet = m_ExportContentsCurrentParamSet;
                            }
                        }
                    }


                    // The refresh runs only once both kinds of set are found. Populating comes
                    // first so that change marking and validation see the new values.
                    if (m_ExportContentsCurrentParamSet != null && m_CurrentParamSet != null)
                    {
                        PopulateUIControl();
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }
                }
            }
        }

        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The refresh runs only when the base reports that defaults were applied.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                // Old errors are cleared before validation, so afterwards only current problems
                // are marked.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The base restores the values, and the refresh runs only when it returns true.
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
            get
            {
                return m_ShowErrorProviderIcons;
            }
            set
            {
                m_ShowErrorProviderIcons = value;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, while the base cleanup
            // runs in every case.
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedWorklistOptionExportUI));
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
            // m_OptBtnWorklist
            // 
            resources.ApplyResources(this.m_OptBtnWorklist, "m_OptBtnWorklist");
            // 
            // m_OptBtnMethod
            // 
            resources.ApplyResources(this.m_OptBtnMethod, "m_OptBtnMethod");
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
            // m_LblExtension
            // 
            resources.ApplyResources(this.m_LblExtension, "m_LblExtension");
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
            // ExtendedWorklistOptionExportUI
            // 
            this.Controls.Add(this.m_GrpExportContents);
            this.Name = "ExtendedWorklistOptionExportUI";
            resources.ApplyResources(this, "$this");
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
    }
}
