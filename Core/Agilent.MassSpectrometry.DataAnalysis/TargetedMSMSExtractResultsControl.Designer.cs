namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class TargetedMSMSExtractResultsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetedMSMSExtractResultsControl));
            this.m_GrpBoxChromSpec = new System.Windows.Forms.GroupBox();
            this.m_radioBtnExtractMsMsSpectrumPerCE1 = new System.Windows.Forms.RadioButton();
            this.m_radioBtnExtractMsMsSpectrumPerCE2 = new System.Windows.Forms.RadioButton();
            this.m_ChkBoxExtractMsSpectra = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxExtractMsMsSpectra = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxExtractMsMsChrom = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxChromSpec.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GrpBoxChromSpec
            // 
            this.m_GrpBoxChromSpec.Controls.Add(this.m_radioBtnExtractMsMsSpectrumPerCE1);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_radioBtnExtractMsMsSpectrumPerCE2);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_ChkBoxExtractMsSpectra);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_ChkBoxExtractMsMsSpectra);
            this.m_GrpBoxChromSpec.Controls.Add(this.m_ChkBoxExtractMsMsChrom);
            resources.ApplyResources(this.m_GrpBoxChromSpec, "m_GrpBoxChromSpec");
            this.m_GrpBoxChromSpec.Name = "m_GrpBoxChromSpec";
            this.m_GrpBoxChromSpec.TabStop = false;
            // 
            // m_radioBtnExtractMsMsSpectrumPerCE1
            // 
            resources.ApplyResources(this.m_radioBtnExtractMsMsSpectrumPerCE1, "m_radioBtnExtractMsMsSpectrumPerCE1");
            this.m_radioBtnExtractMsMsSpectrumPerCE1.Name = "m_radioBtnExtractMsMsSpectrumPerCE1";
            this.m_radioBtnExtractMsMsSpectrumPerCE1.TabStop = true;
            this.m_radioBtnExtractMsMsSpectrumPerCE1.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnExtractMsMsSpectrumPerCE2
            // 
            resources.ApplyResources(this.m_radioBtnExtractMsMsSpectrumPerCE2, "m_radioBtnExtractMsMsSpectrumPerCE2");
            this.m_radioBtnExtractMsMsSpectrumPerCE2.Name = "m_radioBtnExtractMsMsSpectrumPerCE2";
            this.m_radioBtnExtractMsMsSpectrumPerCE2.TabStop = true;
            this.m_radioBtnExtractMsMsSpectrumPerCE2.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxExtractMsSpectra
            // 
            resources.ApplyResources(this.m_ChkBoxExtractMsSpectra, "m_ChkBoxExtractMsSpectra");
            this.m_ChkBoxExtractMsSpectra.Name = "m_ChkBoxExtractMsSpectra";
            this.m_ChkBoxExtractMsSpectra.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxExtractMsMsSpectra
            // 
            resources.ApplyResources(this.m_ChkBoxExtractMsMsSpectra, "m_ChkBoxExtractMsMsSpectra");
            this.m_ChkBoxExtractMsMsSpectra.Name = "m_ChkBoxExtractMsMsSpectra";
            this.m_ChkBoxExtractMsMsSpectra.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxExtractMsMsChrom
            // 
            resources.ApplyResources(this.m_ChkBoxExtractMsMsChrom, "m_ChkBoxExtractMsMsChrom");
            this.m_ChkBoxExtractMsMsChrom.Name = "m_ChkBoxExtractMsMsChrom";
            this.m_ChkBoxExtractMsMsChrom.UseVisualStyleBackColor = true;
            // 
            // TargetedMSMSExtractResultsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_GrpBoxChromSpec);
            resources.ApplyResources(this, "$this");
            this.Name = "TargetedMSMSExtractResultsControl";
            this.Controls.SetChildIndex(this.m_GrpBoxChromSpec, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxChromSpec.ResumeLayout(false);
            this.m_GrpBoxChromSpec.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_GrpBoxChromSpec;
        private System.Windows.Forms.CheckBox m_ChkBoxExtractMsSpectra;
        private System.Windows.Forms.CheckBox m_ChkBoxExtractMsMsSpectra;
        private System.Windows.Forms.CheckBox m_ChkBoxExtractMsMsChrom;
        private System.Windows.Forms.RadioButton m_radioBtnExtractMsMsSpectrumPerCE1;
        private System.Windows.Forms.RadioButton m_radioBtnExtractMsMsSpectrumPerCE2;
    }
}
