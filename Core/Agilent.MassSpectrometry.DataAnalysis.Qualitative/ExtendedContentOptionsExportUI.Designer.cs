namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    partial class ExtendedContentOptionsExportUI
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
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedContentOptionsExportUI));
            this.panel3 = new System.Windows.Forms.Panel();
            this.m_OptnBtnAllSpec = new System.Windows.Forms.RadioButton();
            this.m_OptnBtnHighSpectra = new System.Windows.Forms.RadioButton();
            this.m_GrpExportContents.SuspendLayout();
            this.m_GrpBoxExportDest.SuspendLayout();
            this.m_GrpBoxOverwrite.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_OptBtnExtractedSpectra
            // 
            resources.ApplyResources(this.m_OptBtnExtractedSpectra, "m_OptBtnExtractedSpectra");
            // 
            // m_OptBtnEntireDataFile
            // 
            resources.ApplyResources(this.m_OptBtnEntireDataFile, "m_OptBtnEntireDataFile");
            // 
            // m_GrpExportContents
            // 
            this.m_GrpExportContents.Controls.Add(this.panel3);
            resources.ApplyResources(this.m_GrpExportContents, "m_GrpExportContents");
            this.m_GrpExportContents.Controls.SetChildIndex(this.panel3, 0);
            this.m_GrpExportContents.Controls.SetChildIndex(this.m_OptBtnEntireDataFile, 0);
            this.m_GrpExportContents.Controls.SetChildIndex(this.m_OptBtnExtractedSpectra, 0);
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
            // panel3
            // 
            this.panel3.Controls.Add(this.m_OptnBtnAllSpec);
            this.panel3.Controls.Add(this.m_OptnBtnHighSpectra);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // m_OptnBtnAllSpec
            // 
            resources.ApplyResources(this.m_OptnBtnAllSpec, "m_OptnBtnAllSpec");
            this.m_OptnBtnAllSpec.Name = "m_OptnBtnAllSpec";
            this.m_OptnBtnAllSpec.TabStop = true;
            this.m_OptnBtnAllSpec.UseVisualStyleBackColor = true;
            // 
            // m_OptnBtnHighSpectra
            // 
            resources.ApplyResources(this.m_OptnBtnHighSpectra, "m_OptnBtnHighSpectra");
            this.m_OptnBtnHighSpectra.Name = "m_OptnBtnHighSpectra";
            this.m_OptnBtnHighSpectra.TabStop = true;
            this.m_OptnBtnHighSpectra.UseVisualStyleBackColor = true;
            // 
            // ExtendedContentOptionsExportUI
            // 
            this.Name = "ExtendedContentOptionsExportUI";
            resources.ApplyResources(this, "$this");
            this.m_GrpExportContents.ResumeLayout(false);
            this.m_GrpExportContents.PerformLayout();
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
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.RadioButton m_OptnBtnAllSpec;
        private System.Windows.Forms.RadioButton m_OptnBtnHighSpectra;
    }
}
