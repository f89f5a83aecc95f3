namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class AMDISResultsUIControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AMDISResultsUIControl));
            this.m_grpBoxChromatogramsandspectra = new System.Windows.Forms.GroupBox();
            this.m_chkBoxExtractEIC = new System.Windows.Forms.CheckBox();
            this.m_chkBoxExtractECC = new System.Windows.Forms.CheckBox();
            this.m_chkBoxExtractCleanedSpectrum = new System.Windows.Forms.CheckBox();
            this.m_chkBoxExtractRawSpectrum = new System.Windows.Forms.CheckBox();
            this.findCompoundsControl1 = new Agilent.MassSpectrometry.DataAnalysis.FindCompoundsControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxChromatogramsandspectra.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxChromatogramsandspectra
            // 
            this.m_grpBoxChromatogramsandspectra.Controls.Add(this.m_chkBoxExtractEIC);
            this.m_grpBoxChromatogramsandspectra.Controls.Add(this.m_chkBoxExtractECC);
            this.m_grpBoxChromatogramsandspectra.Controls.Add(this.m_chkBoxExtractCleanedSpectrum);
            this.m_grpBoxChromatogramsandspectra.Controls.Add(this.m_chkBoxExtractRawSpectrum);
            resources.ApplyResources(this.m_grpBoxChromatogramsandspectra, "m_grpBoxChromatogramsandspectra");
            this.m_grpBoxChromatogramsandspectra.Name = "m_grpBoxChromatogramsandspectra";
            this.m_grpBoxChromatogramsandspectra.TabStop = false;
            // 
            // m_chkBoxExtractEIC
            // 
            resources.ApplyResources(this.m_chkBoxExtractEIC, "m_chkBoxExtractEIC");
            this.m_chkBoxExtractEIC.Name = "m_chkBoxExtractEIC";
            this.m_chkBoxExtractEIC.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxExtractECC
            // 
            resources.ApplyResources(this.m_chkBoxExtractECC, "m_chkBoxExtractECC");
            this.m_chkBoxExtractECC.Name = "m_chkBoxExtractECC";
            this.m_chkBoxExtractECC.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxExtractCleanedSpectrum
            // 
            resources.ApplyResources(this.m_chkBoxExtractCleanedSpectrum, "m_chkBoxExtractCleanedSpectrum");
            this.m_chkBoxExtractCleanedSpectrum.Name = "m_chkBoxExtractCleanedSpectrum";
            this.m_chkBoxExtractCleanedSpectrum.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxExtractRawSpectrum
            // 
            resources.ApplyResources(this.m_chkBoxExtractRawSpectrum, "m_chkBoxExtractRawSpectrum");
            this.m_chkBoxExtractRawSpectrum.Name = "m_chkBoxExtractRawSpectrum";
            this.m_chkBoxExtractRawSpectrum.UseVisualStyleBackColor = true;
            // 
            // findCompoundsControl1
            // 
            this.findCompoundsControl1.LabelText = "";
            resources.ApplyResources(this.findCompoundsControl1, "findCompoundsControl1");
            this.findCompoundsControl1.Name = "findCompoundsControl1";
            // 
            // AMDISResultsUIControl
            // 
            this.Controls.Add(this.findCompoundsControl1);
            this.Controls.Add(this.m_grpBoxChromatogramsandspectra);
            this.Name = "AMDISResultsUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxChromatogramsandspectra, 0);
            this.Controls.SetChildIndex(this.findCompoundsControl1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxChromatogramsandspectra.ResumeLayout(false);
            this.m_grpBoxChromatogramsandspectra.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpBoxChromatogramsandspectra;
        private System.Windows.Forms.CheckBox m_chkBoxExtractEIC;
        private System.Windows.Forms.CheckBox m_chkBoxExtractECC;
        private System.Windows.Forms.CheckBox m_chkBoxExtractCleanedSpectrum;
        private System.Windows.Forms.CheckBox m_chkBoxExtractRawSpectrum;
        private FindCompoundsControl findCompoundsControl1;
    }
}
