namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class FindByMRMResultsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindByMRMResultsControl));
            this.m_grpBoxPreviousResults = new System.Windows.Forms.GroupBox();
            this.m_chkBoxClearOldResults = new System.Windows.Forms.CheckBox();
            this.m_grpBoxNewResults = new System.Windows.Forms.GroupBox();
            this.m_radioBtnHighlightAll1 = new System.Windows.Forms.RadioButton();
            this.m_radioBtnHighlightAll2 = new System.Windows.Forms.RadioButton();
            this.m_grpBoxChromatogramsAndSpectra = new System.Windows.Forms.GroupBox();
            this.m_chkBoxExtractMRMChromatogram = new System.Windows.Forms.CheckBox();
            this.m_chkBoxExtractMRMSpectrum = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxPreviousResults.SuspendLayout();
            this.m_grpBoxNewResults.SuspendLayout();
            this.m_grpBoxChromatogramsAndSpectra.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxPreviousResults
            // 
            this.m_grpBoxPreviousResults.Controls.Add(this.m_chkBoxClearOldResults);
            resources.ApplyResources(this.m_grpBoxPreviousResults, "m_grpBoxPreviousResults");
            this.m_grpBoxPreviousResults.Name = "m_grpBoxPreviousResults";
            this.m_grpBoxPreviousResults.TabStop = false;
            // 
            // m_chkBoxClearOldResults
            // 
            resources.ApplyResources(this.m_chkBoxClearOldResults, "m_chkBoxClearOldResults");
            this.m_chkBoxClearOldResults.Name = "m_chkBoxClearOldResults";
            this.m_chkBoxClearOldResults.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxNewResults
            // 
            this.m_grpBoxNewResults.Controls.Add(this.m_radioBtnHighlightAll1);
            this.m_grpBoxNewResults.Controls.Add(this.m_radioBtnHighlightAll2);
            resources.ApplyResources(this.m_grpBoxNewResults, "m_grpBoxNewResults");
            this.m_grpBoxNewResults.Name = "m_grpBoxNewResults";
            this.m_grpBoxNewResults.TabStop = false;
            // 
            // m_radioBtnHighlightAll1
            // 
            resources.ApplyResources(this.m_radioBtnHighlightAll1, "m_radioBtnHighlightAll1");
            this.m_radioBtnHighlightAll1.Name = "m_radioBtnHighlightAll1";
            this.m_radioBtnHighlightAll1.TabStop = true;
            this.m_radioBtnHighlightAll1.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnHighlightAll2
            // 
            resources.ApplyResources(this.m_radioBtnHighlightAll2, "m_radioBtnHighlightAll2");
            this.m_radioBtnHighlightAll2.Name = "m_radioBtnHighlightAll2";
            this.m_radioBtnHighlightAll2.TabStop = true;
            this.m_radioBtnHighlightAll2.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxChromatogramsAndSpectra
            // 
            this.m_grpBoxChromatogramsAndSpectra.Controls.Add(this.m_chkBoxExtractMRMChromatogram);
            this.m_grpBoxChromatogramsAndSpectra.Controls.Add(this.m_chkBoxExtractMRMSpectrum);
            resources.ApplyResources(this.m_grpBoxChromatogramsAndSpectra, "m_grpBoxChromatogramsAndSpectra");
            this.m_grpBoxChromatogramsAndSpectra.Name = "m_grpBoxChromatogramsAndSpectra";
            this.m_grpBoxChromatogramsAndSpectra.TabStop = false;
            // 
            // m_chkBoxExtractMRMChromatogram
            // 
            resources.ApplyResources(this.m_chkBoxExtractMRMChromatogram, "m_chkBoxExtractMRMChromatogram");
            this.m_chkBoxExtractMRMChromatogram.Name = "m_chkBoxExtractMRMChromatogram";
            this.m_chkBoxExtractMRMChromatogram.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxExtractMRMSpectrum
            // 
            resources.ApplyResources(this.m_chkBoxExtractMRMSpectrum, "m_chkBoxExtractMRMSpectrum");
            this.m_chkBoxExtractMRMSpectrum.Name = "m_chkBoxExtractMRMSpectrum";
            this.m_chkBoxExtractMRMSpectrum.UseVisualStyleBackColor = true;
            // 
            // FindByMRMResultsControl
            // 
            this.Controls.Add(this.m_grpBoxPreviousResults);
            this.Controls.Add(this.m_grpBoxNewResults);
            this.Controls.Add(this.m_grpBoxChromatogramsAndSpectra);
            this.Name = "FindByMRMResultsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxChromatogramsAndSpectra, 0);
            this.Controls.SetChildIndex(this.m_grpBoxNewResults, 0);
            this.Controls.SetChildIndex(this.m_grpBoxPreviousResults, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxPreviousResults.ResumeLayout(false);
            this.m_grpBoxPreviousResults.PerformLayout();
            this.m_grpBoxNewResults.ResumeLayout(false);
            this.m_grpBoxNewResults.PerformLayout();
            this.m_grpBoxChromatogramsAndSpectra.ResumeLayout(false);
            this.m_grpBoxChromatogramsAndSpectra.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpBoxPreviousResults;
        private System.Windows.Forms.GroupBox m_grpBoxNewResults;
        private System.Windows.Forms.GroupBox m_grpBoxChromatogramsAndSpectra;
        private System.Windows.Forms.CheckBox m_chkBoxExtractMRMChromatogram;
        private System.Windows.Forms.CheckBox m_chkBoxExtractMRMSpectrum;
        private System.Windows.Forms.CheckBox m_chkBoxClearOldResults;
        private System.Windows.Forms.RadioButton m_radioBtnHighlightAll1;
        private System.Windows.Forms.RadioButton m_radioBtnHighlightAll2;
    }
}
