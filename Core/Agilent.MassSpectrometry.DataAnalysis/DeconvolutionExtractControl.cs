using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Control to handle parameters needed for Deconvolution function
    /// </summary>
    public class DeconvolutionExtractControl : BaseUIParamControl, IParamControl
    {
        private PSetDeconvolution m_CurrentParamSet = null;
        private PSetDeconvolution m_OriginalParamSet = null;

   
        private bool m_ShowErrorProviderIcons = true;
        private bool m_EventRaised = false;

        /// <summary>
        /// Initializes an instance
        /// </summary>
        public DeconvolutionExtractControl()
        {
            // The checkbox must exist before it is tagged and before handlers are attached, so
            // InitializeComponent runs first.
            InitializeComponent();
            AssociateControlsWithParamters();
            EnableEVentHandlers();

            // One slot only, because the ParameterSets setter fills index 0 with the single
            // deconvolution pair.
            m_PSets = new PSetReferences[1];    // Initialize the array for one object type
        }

        // for debugging purposes only - defines a debug switch
        private static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("DeconvolutionExtractControl", "DeconvolutionExtractControl debugging");

        List<string> m_ListOfKeys = new List<string>();
        List<Control> m_ListOfControls = new List<Control>();


        /// <summary>
        /// Runs the base class's forced validation; this control has no child controls to pass it
        /// on to.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Determines whether the current and original parameter sets are equal.
        /// </summary>
        public bool AreParameterSetsEqual()
        {
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// To reset all the parameters of the parameterset to the deafult set, which can also be called as hard reset
        /// </summary>
        public void Default()
        {
            // The UI is refreshed only when the base class reports that the sets were set to
            // default. Change icons and error state are cleared before validation runs again, so
            // errors appear only for values that are still invalid.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState(m_ErrorProvider);
                ValidateCurrentParameterSet();
                m_EventRaised = false;
            }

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
            return AreCurrentSetsValid();
        }


        /// <summary>
        /// The method to reset all the parameters of the paramset to the default originalset or a soft reset
        /// </summary>
        public void Reset()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Same refresh order as Default, but the current set goes back to the original values
            // instead of the defaults.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState(m_ErrorProvider);
                ValidateCurrentParameterSet();
                m_EventRaised = false;
            }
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
                    // Only the first entry whose original and current sets are both
                    // PSetDeconvolution is used, and the break stops the search there. Other
                    // entries are ignored. If nothing matches, or the value is null, the previous
                    // sets stay in place.
                    foreach (PSetReferences psets in value)
                    {
                        // Get a ref to inpidual paramsets
                        PSetDeconvolution originalEnhance = psets.OriginalPSet as PSetDeconvolution;
                        if (originalEnhance != null)
                        {
                            PSetDeconvolution currentParamSet = psets.CurrentPSet as PSetDeconvolution;
                            if (currentParamSet != null)
                            {
                                m_OriginalParamSet = originalEnhance;
                                m_CurrentParamSet = currentParamSet;
                                // populate the return object 
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                                // DisplayLabels reads the current set, so it can only run after
                                // the fields above are assigned.
                                DisplayLabels();
                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                // Validation runs after the change icons are set, so its error
                                // icons are applied on top of them.
                                ValidateCurrentParameterSet();
                                break;
                            }
                        }

                    }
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

        /// <summary>
        /// The Tag holds the parameter key. The key and its control are added to the two lists at
        /// the same position, and both lists go to the error and warning helper together.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            m_ChkBoxExtractEIC.Tag = PSetDeconvolution.KeyExtractEIC;
            m_ListOfKeys.Add(PSetDeconvolution.KeyExtractEIC);
            m_ListOfControls.Add(m_ChkBoxExtractEIC);
        }


        private void DisplayLabels()
        {
            // The caption comes from the parameter's display name, not from resources, so it needs
            // a current set.
            m_ChkBoxExtractEIC.Text = m_CurrentParamSet[PSetDeconvolution.KeyExtractEIC].DisplayName;
            this.groupBox1.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.DeconvolutionExtractControl_Chrom;

        }

        private void EnableEVentHandlers()
        {
            // With AutoCheck on, the box has already toggled when Click fires, so Checked holds
            // the new value.
            m_ChkBoxExtractEIC.Click += new EventHandler(OnCheckBoxClick);
            groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        private void DisableEventHandlers()
        {
            // Removing with a new delegate works, because delegates with the same target and
            // method compare equal.
            m_ChkBoxExtractEIC.Click -= new EventHandler(OnCheckBoxClick);
            groupBox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        private void OnCheckBoxClick(object sender, EventArgs e)
        {
            // Clicks made before any parameter set is assigned change nothing.
            if (m_CurrentParamSet != null)
            {
                m_CurrentParamSet.ExtractEIC = (m_ChkBoxExtractEIC.Checked);
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

   


        /// <summary>
        /// Event handler for the user control mouse down event
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Raises this control's MouseDown for clicks inside the group box, so handlers on the
            // user control also see them.
            base.OnMouseDown(e);
        }


        /// <summary>
        /// Method to update the UI with the latest parameter set values
        /// </summary>
        private void PopulateUIControl(PSetDeconvolution paramSet)
        {
            // Handlers are detached while Checked is set from the parameter set, so the change is
            // not written back and does not trigger the change or validation logic. They are
            // attached again afterwards. A null set leaves the box as it is.
            DisableEventHandlers();

            if (paramSet != null)
            {
                m_ChkBoxExtractEIC.Checked = paramSet.ExtractEIC;
            }
            EnableEVentHandlers();

        }


        private void ValidateCurrentParameterSet()
        {
            // Requires a current set. When the set is valid, all listed controls get their
            // providers set together. Otherwise the invalid parameter's message is written to
            // m_ErrorInfo, which ErrorMessage returns.
            if (m_CurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // loop through each invalid parameter and set the controls as per the settings
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxExtractEIC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            }
        }

        private void ResetErrorState(CoreUIErrorProvider eProvider)
        {
            Control[] allCntrols = {m_ChkBoxExtractEIC};
            UIControlUtilities.ResetErrorState(allCntrols, eProvider);
        }

        private void CheckForChangesAndSetIcon()
        {
            string toolTipValue = string.Empty;
            // The tooltip shows the original value as "Checked" or "Unchecked", so the change icon
            // tells the user what the value was before.
            if (m_OriginalParamSet.ExtractEIC)
            {
                toolTipValue = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Checked;
            }
            else
            {
                toolTipValue = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Unchecked;
            }
            // check for min pun no changes & set/ clear the icon
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxExtractEIC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTipValue, m_ToolTip);

        }

        #endregion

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeconvolutionExtractControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxExtractEIC = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_ChkBoxExtractEIC);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_ChkBoxExtractEIC
            // 
            resources.ApplyResources(this.m_ChkBoxExtractEIC, "m_ChkBoxExtractEIC");
            this.m_ChkBoxExtractEIC.Name = "m_ChkBoxExtractEIC";
            this.m_ChkBoxExtractEIC.UseVisualStyleBackColor = true;
            // 
            // DeconvolutionExtractControl
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "DeconvolutionExtractControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }


        private GroupBox groupBox1;
        private CheckBox m_ChkBoxExtractEIC;
        #endregion
    }  // End of DeconvolutionExtractControl
}
