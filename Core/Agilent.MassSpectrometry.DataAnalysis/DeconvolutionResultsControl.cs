using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Control to handle parameters needed for Deconvolution function
    /// </summary>
    public class DeconvolutionResultsControl : BaseUIParamControl, IParamControl
    {

        private PSetResultsOption m_OriginalResultsOption = null;
        private PSetResultsOption m_CurrentResultsOption = null;
        private PSetDeconvolution m_CurrentDeconvolution = null;
        private PSetDeconvolution m_OriginalDeconvolution = null;
        
        // for debugging purposes only - defines a debug switch
        private static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("DeconvolutionResultsControl", "DeconvolutionResultsControl debugging");

        List<string> m_ListOfKeys = new List<string>();
        List<Control> m_ListOfControls = new List<Control>();
        
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Initializes an instance
        /// </summary>
        public DeconvolutionResultsControl()
        {
            // The child control must exist before it is registered and before its MouseDown
            // handler is attached.
            InitializeComponent();
            AssociateControlsWithParamters();
            AddChildUIParamControl(findCompoundsControl1);
            EnableEventHandlers();

            // Two slots: index 0 holds the results-option pair and index 1 holds the deconvolution
            // pair.
            m_PSets = new PSetReferences[2];    // Initialize the array for two object
        }

        void IParamControl.ForceValidation()
        {
            // Validation is forced on this control and on the child control.
            DoForcedValidation();
            ((IParamControl)findCompoundsControl1).ForceValidation();
        }

        /// <summary>
        /// Determines whether the current and original parameter sets are equal, including those of the child control.
        /// </summary>
        public bool AreParameterSetsEqual()
        {
            // Equal only when this control's sets and the child control's sets are both unchanged.
            if (AreAllParameterSetsEqual())
            {
                if (((IParamControl)findCompoundsControl1).AreParameterSetsEqual())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

       
        }

        /// <summary>
        /// To reset all the parameters of the parameterset to the deafult set, which can also be called as hard reset
        /// </summary>
        public void Default()
        {

            // This control's UI is refreshed only when the base class reports that defaults were
            // applied, but the child control is always set to default.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentResultsOption, m_CurrentDeconvolution);
                CheckForChangesAndSetIcon();
                ResetErrorState(m_ErrorProvider);
                ValidateCurrentParameterSet(m_CurrentResultsOption, m_CurrentDeconvolution);

            }

            ((IParamControl)findCompoundsControl1).Default();

        }

        /// <summary>
        /// Gets the error message incase the parameter validation fails. 
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// To determine if the current paramset is valid or not,
        /// </summary>
        /// <returns>
        /// Returns true or false based on whether the paramset is valid or not
        /// </returns>
        public bool IsCurrentSetValid()
        {
            // Valid only when this control's sets and the child control's sets are both valid.
            if (AreCurrentSetsValid())
            {
                if (((IParamControl)findCompoundsControl1).IsCurrentSetValid())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// The method to reset all the parameters of the paramset to the default originalset or a soft reset
        /// </summary>
        public void Reset()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentResultsOption, m_CurrentDeconvolution);
                CheckForChangesAndSetIcon();
                ResetErrorState(m_ErrorProvider);
                ValidateCurrentParameterSet(m_CurrentResultsOption, m_CurrentDeconvolution);
            }

            ((IParamControl)findCompoundsControl1).Reset();

        }

        /// <summary>
        /// Interface property to get and set the paramsets
        /// </summary>
        /// <remarks>
        /// The value argument to the ParameterSets contains a list of ParamSet references where you have original paramset and current paramset.
        /// </remarks>
        PSetReferences[] IParamControl.ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // avoid the Runtime errors
                if (value != null)
                {

                    // Every entry is tested against both types, with no break. A later entry of
                    // the same type replaces an earlier one, and one array can fill both slots.
                    foreach (PSetReferences psets in value)
                    {
                        // Get a ref to inpidual paramsets
                        PSetResultsOption originalDisplay = psets.OriginalPSet as PSetResultsOption;
                        if (originalDisplay != null)
                        {
                            PSetResultsOption currentParamSet = psets.CurrentPSet as PSetResultsOption;
                            if (currentParamSet != null)
                            {
                                m_OriginalResultsOption = originalDisplay;
                                m_CurrentResultsOption = currentParamSet;
                                // populate the return object 
                                m_PSets[0].OriginalPSet = m_OriginalResultsOption;
                                m_PSets[0].CurrentPSet = m_CurrentResultsOption;
                            }
                            
                        }
                        
                        PSetDeconvolution originalDecon = psets.OriginalPSet as PSetDeconvolution;
                        if (originalDecon != null)
                        {
                            PSetDeconvolution currentDecon = psets.CurrentPSet as PSetDeconvolution;
                            if (currentDecon != null)
                            {
                                m_OriginalDeconvolution = originalDecon;
                                m_CurrentDeconvolution = currentDecon;
                                // populate the return object 
                                m_PSets[1].OriginalPSet = m_OriginalDeconvolution;
                                m_PSets[1].CurrentPSet = m_CurrentDeconvolution;
                            }

                     
                        }
                    }

               
                    // Hping that we will get both the original and current paramsets at the same time
                    if (m_OriginalDeconvolution != null && m_OriginalResultsOption != null )
                    {
                        PopulateUIControl(m_CurrentResultsOption, m_CurrentDeconvolution);
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet(m_CurrentResultsOption, m_CurrentDeconvolution);
                    }

                    ((IParamControl)findCompoundsControl1).ParameterSets = value;
                }
            }
        } // End of ParameterSets implementation

        /// <summary>
        /// Property to show the red icons on the UI when validation fails
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        /// <summary>
        /// Event handler to sent an update notification during partial paramset updates
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #region Private Methods

        private void AssociateControlsWithParamters()
        {
            // Both radio buttons edit the same chromatogram-type parameter, so they share one key.
            m_rdbChromTypeBPC.Tag = PSetDeconvolution.KeyChromatogramType;
            m_rdbChromTypeTIC.Tag = PSetDeconvolution.KeyChromatogramType;
            m_chkBoxExtractEIC.Tag = PSetDeconvolution.KeyExtractEIC;
            m_ListOfKeys.Add(PSetDeconvolution.KeyChromatogramType);
            m_ListOfKeys.Add(PSetDeconvolution.KeyExtractEIC);
            m_ListOfControls.Add(m_rdbChromTypeTIC);
            m_ListOfControls.Add(m_rdbChromTypeBPC);
            m_ListOfControls.Add(m_chkBoxExtractEIC);
        }

       
        private void EnableEventHandlers()
        {
            this.findCompoundsControl1.MouseDown += new MouseEventHandler(OnMouseDownOnControl);
            // Click is not raised when Checked is set from code, so PopulateUIControl does not
            // need to detach these handlers.
            m_rdbChromTypeTIC.Click += new EventHandler(ChromatogramTypeTIC_Click);
            m_rdbChromTypeBPC.Click += new EventHandler(ChromatogramTypeBPC_Click);
            m_chkBoxExtractEIC.Click += new EventHandler(m_chkBoxExtractEIC_Click);
        }

        /// <summary>
        /// Method to update the UI with the latest parameter set values
        /// </summary>
        private void PopulateUIControl(PSetResultsOption resultsOption, PSetDeconvolution deconvolution)
        {
            // Any chromatogram type other than base peak selects the TIC button. Checking one
            // button clears the other, because both sit in groupBox1.
            if (m_CurrentDeconvolution.ChromTypes == ChromType.BasePeakChrom)
            {
                m_rdbChromTypeBPC.Checked = true;
            }
            else
            {
                m_rdbChromTypeTIC.Checked = true;
            }
            m_chkBoxExtractEIC.Checked = deconvolution.ExtractEIC;
            PopulateUIControl(resultsOption);
        }

        /// <summary>
        /// Method to update the UI with the latest parameter set values
        /// </summary>
        private void PopulateUIControl(PSetResultsOption resultsOption)
        {

        }

        /// <summary>
        /// Event for the clicking
        /// </summary>
        private void ChromatogramTypeTIC_Click(object sender, EventArgs e)
        {
            // Clicks made before the deconvolution set is assigned change nothing.
            if (m_CurrentDeconvolution != null)
            {
                m_CurrentDeconvolution.ChromTypes = ChromType.TotalIonChrom;
                CheckForChangesAndSetIcon();
            }
        }
        /// <summary>
        /// Event for the clicking
        /// </summary>
        private void ChromatogramTypeBPC_Click(object sender, EventArgs e)
        {
            if (m_CurrentDeconvolution != null)
            {
                m_CurrentDeconvolution.ChromTypes = ChromType.BasePeakChrom;
                CheckForChangesAndSetIcon();
            }

        }

        /// <summary>
        /// Method to do the parameter validation for both ResultsOption, Deconvolution paramsets
        /// </summary>
        /// <param name="resultsOption"></param>
        /// <param name="deconvolution"></param>
        private void ValidateCurrentParameterSet(PSetResultsOption resultsOption, PSetDeconvolution deconvolution)
        {
            // The results-option set is validated first, then the deconvolution set.
            ValidateCurrentParameterSet(resultsOption);
            ValidateCurrentParameterSet(deconvolution);
        }

        /// <summary>
        /// Parameter validation for ResultsOption paramset
        /// </summary>
        private void ValidateCurrentParameterSet(PSetResultsOption resultsOption)
        {
            resultsOption.Validate();
        }

        /// <summary>
        /// Parameter validation for Deconvolution paramset
        /// </summary>
        private void ValidateCurrentParameterSet(PSetDeconvolution deconvolution)
        {
            deconvolution.Validate();
        }

        /// <summary>
        /// Method to reset all the error contols while expanding or resetting
        /// </summary>
        private void ResetErrorState(CoreUIErrorProvider eProvider)
        {
            // Clears the error state of every control listed in AssociateControlsWithParamters.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), eProvider);
        }

        /// <summary>
        /// Method to check for min pun change and to set/clear the icons
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Both buttons are cleared first because only the checked one gets the change icon.
            // Without this, the button the user moved away from would keep an old icon.
            ClearIcons(m_rdbChromTypeTIC);
            ClearIcons(m_rdbChromTypeBPC);
            string toolTipValue = "";
            // The tooltip shows the original chromatogram type as its enum string.
            toolTipValue = Agilent.MassSpectrometry.DataAnalysis.BaseUtilities.GetEnumString(m_OriginalDeconvolution.ChromTypes);
            if (m_rdbChromTypeTIC.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentDeconvolution, m_OriginalDeconvolution, m_rdbChromTypeTIC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTipValue, m_ToolTip);
            }
            else
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentDeconvolution, m_OriginalDeconvolution, m_rdbChromTypeBPC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTipValue, m_ToolTip);
                
            }
            // The checkbox gets a change icon only when ExtractEIC differs from the original.
            // Otherwise its icons are cleared.
            if (m_CurrentDeconvolution.ExtractEIC != m_OriginalDeconvolution.ExtractEIC)
            {
                if (m_OriginalDeconvolution.ExtractEIC)
                {
                    toolTipValue = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Checked;
                }
                else
                {
                    toolTipValue = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentDeconvolution, m_OriginalDeconvolution, m_chkBoxExtractEIC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTipValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxExtractEIC);
            }

        }

        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Event handler for the user control mouse down event
        /// </summary>
        private void OnMouseDownOnControl(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Writes through the BoolParameter stored under the key, then refreshes the change icons
        /// before validating the deconvolution set again.
        /// </summary>
        private void m_chkBoxExtractEIC_Click(object sender, EventArgs e)
        {
            ((m_CurrentDeconvolution[PSetDeconvolution.KeyExtractEIC]) as BoolParameter).Value= m_chkBoxExtractEIC.Checked;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet(m_CurrentDeconvolution);
        }
        #endregion
        // End of Private Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
      
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeconvolutionResultsControl));
            this.findCompoundsControl1 = new Agilent.MassSpectrometry.DataAnalysis.FindCompoundsControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_rdbChromTypeBPC = new System.Windows.Forms.RadioButton();
            this.m_rdbChromTypeTIC = new System.Windows.Forms.RadioButton();
            this.m_chkBoxExtractEIC = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // findCompoundsControl1
            // 
            this.findCompoundsControl1.LabelText = "";
            resources.ApplyResources(this.findCompoundsControl1, "findCompoundsControl1");
            this.findCompoundsControl1.Name = "findCompoundsControl1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_rdbChromTypeBPC);
            this.groupBox1.Controls.Add(this.m_rdbChromTypeTIC);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_rdbChromTypeBPC
            // 
            resources.ApplyResources(this.m_rdbChromTypeBPC, "m_rdbChromTypeBPC");
            this.m_rdbChromTypeBPC.Name = "m_rdbChromTypeBPC";
            this.m_rdbChromTypeBPC.TabStop = true;
            this.m_rdbChromTypeBPC.UseVisualStyleBackColor = true;
            // 
            // m_rdbChromTypeTIC
            // 
            resources.ApplyResources(this.m_rdbChromTypeTIC, "m_rdbChromTypeTIC");
            this.m_rdbChromTypeTIC.Name = "m_rdbChromTypeTIC";
            this.m_rdbChromTypeTIC.TabStop = true;
            this.m_rdbChromTypeTIC.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxExtractEIC
            // 
            resources.ApplyResources(this.m_chkBoxExtractEIC, "m_chkBoxExtractEIC");
            this.m_chkBoxExtractEIC.Name = "m_chkBoxExtractEIC";
            this.m_chkBoxExtractEIC.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_chkBoxExtractEIC);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // DeconvolutionResultsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.findCompoundsControl1);
            this.Name = "DeconvolutionResultsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.findCompoundsControl1, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        public FindCompoundsControl findCompoundsControl1;
        public GroupBox groupBox1;
        private RadioButton m_rdbChromTypeBPC;
        private RadioButton m_rdbChromTypeTIC;
        private CheckBox m_chkBoxExtractEIC;
        public GroupBox groupBox2;
        #endregion
    }  // End of DeconvolutionResultsControl
}
