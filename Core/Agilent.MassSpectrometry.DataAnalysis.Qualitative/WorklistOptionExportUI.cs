/*
 * Extends the multiple-files export panel with worklist and method radio buttons, placed inside
 * the inherited destination group and bound to the Worklist flag of a PSetExportDestination pair.
 * While Worklist is true, the inherited overwrite, one-file/combine, file-name and location
 * controls are all disabled. Otherwise their enabled state follows SeparateExportPerDataFile and
 * ExportToDataFileLocation. The ParameterSets setter takes the first destination pair, then
 * populates, marks changes and validates. Default, Reset and the worklist handler keep the same
 * order of showing values before validating. Refresh methods hide their base versions and call
 * them first, and re-listing IParamControl routes interface calls to this class's members.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// WorklistOptionExportUI is the UI control that allows the setting for saving as a worklist file or as method file in the export
    /// operation.
    /// </summary>
    public class WorklistOptionExportUI : MultipleFilesExportUI, IParamControl
    {
        #region Member Variables
        /// <summary>
        /// Destination pair picked by the ParameterSets setter: the original is the baseline for
        /// the Worklist change icon, and the current is what the buttons write.
        /// </summary>
        private PSetExportDestination m_OriginalParamSet;
        private PSetExportDestination m_CurrentParamSet;
        /// <summary>
        /// Matched with m_ListOfControls by position; both buttons map to the Worklist key because
        /// they edit one flag.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Its TraceInfo level decides whether Default and Reset write their start trace line.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("WorklistOptionExportUI", "WorklistOptionExportUI debugging");
        private bool m_ShowErrorProviderIcons = true;
        private IContainer components;
        protected RadioButton m_OptBtnWorklist;
        protected RadioButton m_OptBtnMethod;
        #endregion


        /// <summary>
        /// Creates an instance of the control.
        /// </summary>
        public WorklistOptionExportUI()
        {
            // Builds the two buttons on top of the controls created by the base constructor.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            // One slot, holding the destination pair; ContentWorklistOptionExportUI replaces it
            // with a two-slot array.
            m_PSets = new PSetReferences[1];
        }


        /// <summary>
        /// Associates UI controls with their corresponding parameters. This information is used
        /// to configure informatin about the UI control and the control validation delegates. 
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_ListOfControls.Add(this.m_OptBtnWorklist);
            m_ListOfControls.Add(this.m_OptBtnMethod);

            // One key per control, at the same position as its control.
            m_ListOfKeys.Add(PSetExportDestination.m_KeyWorklist);
            m_ListOfKeys.Add(PSetExportDestination.m_KeyWorklist);

            // The shared Tag reflects that both buttons edit the single Worklist flag.
            m_OptBtnWorklist.Tag = PSetExportDestination.m_KeyWorklist;
            m_OptBtnMethod.Tag = PSetExportDestination.m_KeyWorklist;
        }

        /// <summary>
        /// Enables event handlers for the UI control.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Only the worklist button is wired: both buttons sit in the destination group, so
            // choosing method unchecks worklist and raises this handler too.
            this.m_OptBtnWorklist.CheckedChanged += new System.EventHandler(m_OptBtnWorklist_CheckedChanged);
            this.m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Disables event handlers for the UI control.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Must mirror EnableEventHandlers; removing a new delegate with the same target and
            // method removes the earlier subscription.
            this.m_OptBtnWorklist.CheckedChanged -= new System.EventHandler(m_OptBtnWorklist_CheckedChanged);
            this.m_Timer.Tick -= new EventHandler(OnTimerTick);

        }

        #region IParamControl Effect Methods

        /// <summary>
        /// Validates the current parameter set.
        /// </summary>
        protected void ValidateCurrentParameterSet()
        {
            // Inherited controls are validated first, then the destination set.
            base.ValidateCurrentParameterSet();

            if (this.m_CurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // The destination set is invalid, so the error is shown on the method button;
                // m_ErrorInfo is passed by reference so the helper can update it.
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentParamSet, m_OptBtnMethod, m_ErrorProvider
                    , m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Displays the parameter values in the UI controls on the control.
        /// </summary>
        protected void PopulateUIControl()
        {
            // Does nothing until the setter has stored a current set.
            if (this.m_CurrentParamSet != null)
            {
                // Handlers are detached so that setting Checked below does not write back to the
                // parameter set.
                DisableEventHandlers();
                base.PopulateUIControl();
                m_OptBtnWorklist.Checked = m_CurrentParamSet.Worklist;
                m_OptBtnMethod.Checked = !m_CurrentParamSet.Worklist;

                // Worklist output disables overwrite, auto-generate and the one-file/combine
                // choice.
                m_OptBtnOverwrite.Enabled = !m_CurrentParamSet.Worklist;
                m_OptBtnAutoGenerate.Enabled = !m_CurrentParamSet.Worklist;
                m_GrpBoxOverwrite.Enabled = !m_CurrentParamSet.Worklist;
                m_OptBtnOneExportFile.Enabled = !m_CurrentParamSet.Worklist;
                m_OptBtnCombineFiles.Enabled = !m_CurrentParamSet.Worklist;

                // Single-file name controls are enabled only for one combined export that is not a
                // worklist.
                m_TxtSpecFile.Enabled = !m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.Worklist;
                m_BtnFileBrowse.Enabled = !m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.Worklist;
                m_LblExtension.Enabled = !m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.Worklist;

                // Location controls need separate exports per data file and no worklist; the
                // location text box and its browse button also need ExportToDataFileLocation
                // false. For example, Separate true, ToDataFileLocation false and Worklist false
                // enables all four controls, while Worklist true disables them all.
                m_TxtSpecLoc.Enabled = m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.ExportToDataFileLocation && !m_CurrentParamSet.Worklist;
                m_OptBtnAtDataFileLoc.Enabled = m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.Worklist;
                m_OptBtnAtSpecLoc.Enabled = m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.Worklist;
                m_BtnBrowse.Enabled = m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.ExportToDataFileLocation && !m_CurrentParamSet.Worklist;
                // Reattached only after every control is set, so no handler sees a half-updated
                // view.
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

            // The change icon is shown only when the Worklist choice differs from the original.
            if (m_CurrentParamSet.Worklist != m_OriginalParamSet.Worklist)
            {
                ClearIcons(m_OptBtnWorklist);
                ClearIcons(m_OptBtnMethod);

                // The tooltip names the original choice; original Worklist true gives the worklist
                // button's text.
                if (m_OriginalParamSet.Worklist)
                {
                    itemText = m_OptBtnWorklist.Text;
                }
                else
                {
                    itemText = m_OptBtnMethod.Text;
                }
                Agilent.MassSpectrometry.DataAnalysis.UIControlUtilities.SetChangeIconForCheckedRadioBtns(
                                new RadioButton[] { this.m_OptBtnMethod, this.m_OptBtnWorklist },
                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider, itemText, m_ToolTip);
            }
            else
            {
                ClearIcons(m_OptBtnMethod);
                ClearIcons(m_OptBtnWorklist);
            }

            // While worklist output is on, overwrite and auto-generate are disabled, so any change
            // icons the base call set on them are removed.
            if (m_CurrentParamSet.Worklist)
            {
                ClearIcons(m_OptBtnAutoGenerate);
                ClearIcons(m_OptBtnOverwrite);
            }

        }

        /// <summary>
        /// Resets error state of the control.
        /// </summary>
        protected void ResetErrorState()
        {
            base.ResetErrorState();
            // Clears error state on the two new buttons after the base has cleared its own
            // controls.
            Control[] listOfUIControls = new Control[] { this.m_OptBtnWorklist, this.m_OptBtnMethod };
            Agilent.MassSpectrometry.DataAnalysis.UIControlUtilities.ResetErrorState(listOfUIControls, m_ErrorProvider);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Checked change event handler.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="e">The event args.</param>
        private void m_OptBtnWorklist_CheckedChanged(object sender, System.EventArgs e)
        {
            // The sender is the worklist button, because it is the only one wired.
            RadioButton rb = sender as RadioButton;
            if ((rb != null) && (m_CurrentParamSet != null))
            {
                // The worklist button's Checked state decides the flag, so a click on method also
                // ends up here with Checked false.
                m_CurrentParamSet.Worklist = rb.Checked;

                // These run while the handler is still attached. The worklist button already holds
                // this value, and RadioButton raises CheckedChanged only on an actual change, so
                // the handler is not re-entered.
                m_OptBtnWorklist.Checked = m_CurrentParamSet.Worklist;
                m_OptBtnMethod.Checked = !m_CurrentParamSet.Worklist;

                // Same enabling rules as PopulateUIControl; both places must be kept in step.
                m_OptBtnOverwrite.Enabled = !m_CurrentParamSet.Worklist;
                m_OptBtnAutoGenerate.Enabled = !m_CurrentParamSet.Worklist;
                m_GrpBoxOverwrite.Enabled = !m_CurrentParamSet.Worklist;
                m_OptBtnOneExportFile.Enabled = !m_CurrentParamSet.Worklist;
                m_OptBtnCombineFiles.Enabled = !m_CurrentParamSet.Worklist;

                m_TxtSpecFile.Enabled = !m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.Worklist;
                m_BtnFileBrowse.Enabled = !m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.Worklist;
                m_LblExtension.Enabled = !m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.Worklist;

                m_TxtSpecLoc.Enabled = m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.ExportToDataFileLocation && !m_CurrentParamSet.Worklist;
                m_OptBtnAtDataFileLoc.Enabled = m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.Worklist;
                m_OptBtnAtSpecLoc.Enabled = m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.Worklist;
                m_BtnBrowse.Enabled = m_CurrentParamSet.SeparateExportPerDataFile && !m_CurrentParamSet.ExportToDataFileLocation && !m_CurrentParamSet.Worklist;

                // Marks changes first, then validates the new value.
                CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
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
                // This array may have been replaced by a derived class with more slots.
                return m_PSets;
            }
            set
            {
                // A null value is ignored and the stored sets stay as they were.
                if (value != null)
                {
                    // The base class stores and shows its own sets first.
                    base.ParameterSets = value;

                    PSetExportDestination originalDestination = null;
                    PSetExportDestination currentDestination = null;

                    foreach (PSetReferences pset in value)
                    {
                        // Stops at the first reference whose original and current sets are both
                        // destination sets; later references are not examined.
                        if ((originalDestination = pset.OriginalPSet as PSetExportDestination) != null && (currentDestination = pset.CurrentPSet as PSetExportDestination) != null)
                        {
                            m_OriginalParamSet = originalDestination;
                            m_CurrentParamSet = currentDestination;
                            m_PSets[0].OriginalPSet = m_OriginalParamSet;
                            m_PSets[0].CurrentPSet = m_CurrentParamSet;
                            // Controls are filled before change marking and validation, so icons
                            // are set against the values just shown.
                            this.PopulateUIControl();
                            this.CheckForChangesAndSetIcon();
                            this.ValidateCurrentParameterSet();
                            break;
                        }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorklistOptionExportUI));
            m_OptBtnWorklist = new System.Windows.Forms.RadioButton();
            m_OptBtnMethod = new System.Windows.Forms.RadioButton();
            m_GrpBoxExportDest.SuspendLayout();
            m_GrpBoxOverwrite.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_WarningProvider)).BeginInit();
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
            this.m_GrpBoxExportDest.Controls.Add(this.m_OptBtnMethod);
            this.m_GrpBoxExportDest.Controls.Add(this.m_OptBtnWorklist);
            resources.ApplyResources(this.m_GrpBoxExportDest, "m_GrpBoxExportDest");
            this.m_GrpBoxExportDest.Controls.SetChildIndex(this.m_OptBtnWorklist, 0);
            this.m_GrpBoxExportDest.Controls.SetChildIndex(this.m_OptBtnMethod, 0);
            this.m_GrpBoxExportDest.Controls.SetChildIndex(this.panel2, 0);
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
            // m_OptBtnWorklist
            // 
            resources.ApplyResources(this.m_OptBtnWorklist, "m_OptBtnWorklist");
            this.m_OptBtnWorklist.Name = "m_OptBtnWorklist";
            this.m_OptBtnWorklist.TabStop = true;
            this.m_OptBtnWorklist.UseVisualStyleBackColor = true;
            // 
            // m_OptBtnMethod
            // 
            resources.ApplyResources(this.m_OptBtnMethod, "m_OptBtnMethod");
            this.m_OptBtnMethod.Name = "m_OptBtnMethod";
            this.m_OptBtnMethod.TabStop = true;
            this.m_OptBtnMethod.UseVisualStyleBackColor = true;
            // 
            // WorklistOptionExportUI
            // 
            this.Name = "WorklistOptionExportUI";
            resources.ApplyResources(this, "$this");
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
            this.ResumeLayout(false);

        }

        #endregion
        #endregion


    }
}
