using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Control to handle the result parameters of the Integration function
    /// </summary>
    public class IntegrationResultsControl : FindCompoundsControl
    {
        /// <summary>
        /// Initializes an instance
        /// </summary>
        public IntegrationResultsControl()
        {
            // The base FindCompoundsControl constructor has already run, so only this class's
            // resources are applied here.
            InitializeComponent();
            // Set after the resources are applied, so the integration result text replaces any
            // label they set.
            LabelText = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ResultString_Integrate;
        }

        /// <summary>
        /// Disposes this class's components first, then lets the base class dispose its own.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntegrationResultsControl));
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // IntegrationResultsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this, "$this");
            this.Name = "IntegrationResultsControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion
    }  // End of IntegrationResultsControl
}
