namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class AnalysisReportSettingsUIControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisReportSettingsUIControl));
            this.m_GrpBoxCompounds = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxShowCpdSpectraPkTables = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowCpdSpectra = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowCpdChromPkTables = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowCpdChroms = new System.Windows.Forms.CheckBox();
            this.m_GrpBoxChrom = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxShowChrom = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowSigToNoiseTables = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowChromPkTable = new System.Windows.Forms.CheckBox();
            this.m_GrpBoxSpectra = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxShowDiffSpectrum = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowLibSpectrum = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowSpecPkTable = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowSpectra = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxCompounds.SuspendLayout();
            this.m_GrpBoxChrom.SuspendLayout();
            this.m_GrpBoxSpectra.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GrpBoxCompounds
            // 
            this.m_GrpBoxCompounds.Controls.Add(this.m_ChkBoxShowCpdSpectraPkTables);
            this.m_GrpBoxCompounds.Controls.Add(this.m_ChkBoxShowCpdSpectra);
            this.m_GrpBoxCompounds.Controls.Add(this.m_ChkBoxShowCpdChromPkTables);
            this.m_GrpBoxCompounds.Controls.Add(this.m_ChkBoxShowCpdChroms);
            resources.ApplyResources(this.m_GrpBoxCompounds, "m_GrpBoxCompounds");
            this.m_GrpBoxCompounds.Name = "m_GrpBoxCompounds";
            this.m_GrpBoxCompounds.TabStop = false;
            // 
            // m_ChkBoxShowCpdSpectraPkTables
            // 
            resources.ApplyResources(this.m_ChkBoxShowCpdSpectraPkTables, "m_ChkBoxShowCpdSpectraPkTables");
            this.m_ChkBoxShowCpdSpectraPkTables.Name = "m_ChkBoxShowCpdSpectraPkTables";
            this.m_ChkBoxShowCpdSpectraPkTables.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowCpdSpectra
            // 
            resources.ApplyResources(this.m_ChkBoxShowCpdSpectra, "m_ChkBoxShowCpdSpectra");
            this.m_ChkBoxShowCpdSpectra.Name = "m_ChkBoxShowCpdSpectra";
            this.m_ChkBoxShowCpdSpectra.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowCpdChromPkTables
            // 
            resources.ApplyResources(this.m_ChkBoxShowCpdChromPkTables, "m_ChkBoxShowCpdChromPkTables");
            this.m_ChkBoxShowCpdChromPkTables.Name = "m_ChkBoxShowCpdChromPkTables";
            this.m_ChkBoxShowCpdChromPkTables.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowCpdChroms
            // 
            resources.ApplyResources(this.m_ChkBoxShowCpdChroms, "m_ChkBoxShowCpdChroms");
            this.m_ChkBoxShowCpdChroms.Name = "m_ChkBoxShowCpdChroms";
            this.m_ChkBoxShowCpdChroms.UseVisualStyleBackColor = true;
            // 
            // m_GrpBoxChrom
            // 
            this.m_GrpBoxChrom.Controls.Add(this.m_ChkBoxShowChrom);
            this.m_GrpBoxChrom.Controls.Add(this.m_ChkBoxShowSigToNoiseTables);
            this.m_GrpBoxChrom.Controls.Add(this.m_ChkBoxShowChromPkTable);
            resources.ApplyResources(this.m_GrpBoxChrom, "m_GrpBoxChrom");
            this.m_GrpBoxChrom.Name = "m_GrpBoxChrom";
            this.m_GrpBoxChrom.TabStop = false;
            // 
            // m_ChkBoxShowChrom
            // 
            resources.ApplyResources(this.m_ChkBoxShowChrom, "m_ChkBoxShowChrom");
            this.m_ChkBoxShowChrom.Name = "m_ChkBoxShowChrom";
            this.m_ChkBoxShowChrom.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowSigToNoiseTables
            // 
            resources.ApplyResources(this.m_ChkBoxShowSigToNoiseTables, "m_ChkBoxShowSigToNoiseTables");
            this.m_ChkBoxShowSigToNoiseTables.Name = "m_ChkBoxShowSigToNoiseTables";
            this.m_ChkBoxShowSigToNoiseTables.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowChromPkTable
            // 
            resources.ApplyResources(this.m_ChkBoxShowChromPkTable, "m_ChkBoxShowChromPkTable");
            this.m_ChkBoxShowChromPkTable.Name = "m_ChkBoxShowChromPkTable";
            this.m_ChkBoxShowChromPkTable.UseVisualStyleBackColor = true;
            // 
            // m_GrpBoxSpectra
            // 
            this.m_GrpBoxSpectra.Controls.Add(this.m_ChkBoxShowDiffSpectrum);
            this.m_GrpBoxSpectra.Controls.Add(this.m_ChkBoxShowLibSpectrum);
            this.m_GrpBoxSpectra.Controls.Add(this.m_ChkBoxShowSpecPkTable);
            this.m_GrpBoxSpectra.Controls.Add(this.m_ChkBoxShowSpectra);
            resources.ApplyResources(this.m_GrpBoxSpectra, "m_GrpBoxSpectra");
            this.m_GrpBoxSpectra.Name = "m_GrpBoxSpectra";
            this.m_GrpBoxSpectra.TabStop = false;
            // 
            // m_ChkBoxShowDiffSpectrum
            // 
            resources.ApplyResources(this.m_ChkBoxShowDiffSpectrum, "m_ChkBoxShowDiffSpectrum");
            this.m_ChkBoxShowDiffSpectrum.Name = "m_ChkBoxShowDiffSpectrum";
            this.m_ChkBoxShowDiffSpectrum.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowLibSpectrum
            // 
            resources.ApplyResources(this.m_ChkBoxShowLibSpectrum, "m_ChkBoxShowLibSpectrum");
            this.m_ChkBoxShowLibSpectrum.Name = "m_ChkBoxShowLibSpectrum";
            this.m_ChkBoxShowLibSpectrum.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowSpecPkTable
            // 
            resources.ApplyResources(this.m_ChkBoxShowSpecPkTable, "m_ChkBoxShowSpecPkTable");
            this.m_ChkBoxShowSpecPkTable.Name = "m_ChkBoxShowSpecPkTable";
            this.m_ChkBoxShowSpecPkTable.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowSpectra
            // 
            resources.ApplyResources(this.m_ChkBoxShowSpectra, "m_ChkBoxShowSpectra");
            this.m_ChkBoxShowSpectra.Name = "m_ChkBoxShowSpectra";
            this.m_ChkBoxShowSpectra.UseVisualStyleBackColor = true;
            // 
            // AnalysisReportSettingsUIControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GrpBoxCompounds);
            this.Controls.Add(this.m_GrpBoxChrom);
            this.Controls.Add(this.m_GrpBoxSpectra);
            this.Name = "AnalysisReportSettingsUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_GrpBoxSpectra, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxChrom, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxCompounds, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxCompounds.ResumeLayout(false);
            this.m_GrpBoxCompounds.PerformLayout();
            this.m_GrpBoxChrom.ResumeLayout(false);
            this.m_GrpBoxChrom.PerformLayout();
            this.m_GrpBoxSpectra.ResumeLayout(false);
            this.m_GrpBoxSpectra.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.CheckBox m_ChkBoxShowSpectra;
        private System.Windows.Forms.CheckBox m_ChkBoxShowCpdChroms;
        private System.Windows.Forms.CheckBox m_ChkBoxShowSpecPkTable;
        private System.Windows.Forms.CheckBox m_ChkBoxShowChromPkTable;
        private System.Windows.Forms.CheckBox m_ChkBoxShowChrom;
        private System.Windows.Forms.GroupBox m_GrpBoxCompounds;
        private System.Windows.Forms.GroupBox m_GrpBoxChrom;
        private System.Windows.Forms.GroupBox m_GrpBoxSpectra;
        private System.Windows.Forms.CheckBox m_ChkBoxShowSigToNoiseTables;
        private System.Windows.Forms.CheckBox m_ChkBoxShowCpdSpectraPkTables;
        private System.Windows.Forms.CheckBox m_ChkBoxShowCpdSpectra;
        private System.Windows.Forms.CheckBox m_ChkBoxShowCpdChromPkTables;
        private System.Windows.Forms.CheckBox m_ChkBoxShowDiffSpectrum;
        private System.Windows.Forms.CheckBox m_ChkBoxShowLibSpectrum;
    }
}
