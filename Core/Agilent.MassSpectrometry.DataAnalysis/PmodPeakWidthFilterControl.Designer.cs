namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class PmodPeakWidthFilterControl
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
                DisableEventHandlers();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PmodPeakWidthFilterControl));
            this.m_grpBoxPeakWidth = new System.Windows.Forms.GroupBox();
            this.m_rdBtnHalfTheoreticalWidth = new System.Windows.Forms.RadioButton();
            this.m_rdBtnUncertainty = new System.Windows.Forms.RadioButton();
            this.m_rdBtnTheoreticalWidth = new System.Windows.Forms.RadioButton();
            this.m_grpBoxPeakIntensity = new System.Windows.Forms.GroupBox();
            this.m_grpBoxMaxNumOfPeaks = new System.Windows.Forms.GroupBox();
            this.m_txtBoxMaxNumOfPeaks = new System.Windows.Forms.TextBox();
            this.m_chkBoxMaxNumOfPeaks = new System.Windows.Forms.CheckBox();
            this.m_grpBoxIntensityFilters = new System.Windows.Forms.GroupBox();
            this.m_lblPctOfLargestPeak = new System.Windows.Forms.Label();
            this.m_lblCounts = new System.Windows.Forms.Label();
            this.m_txtBoxRelIntensity = new System.Windows.Forms.TextBox();
            this.m_txtBoxAbsIntensity = new System.Windows.Forms.TextBox();
            this.m_lblRelIntensityGreaterThan = new System.Windows.Forms.Label();
            this.m_lblAbsIntensityGreaterThan = new System.Windows.Forms.Label();
            this.m_chkBoxRelIntensity = new System.Windows.Forms.CheckBox();
            this.m_chkBoxAbsIntensity = new System.Windows.Forms.CheckBox();
            this.m_rdBtnPeakHeigth = new System.Windows.Forms.RadioButton();
            this.m_rdBtnPeakArea = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxPeakWidth.SuspendLayout();
            this.m_grpBoxPeakIntensity.SuspendLayout();
            this.m_grpBoxMaxNumOfPeaks.SuspendLayout();
            this.m_grpBoxIntensityFilters.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxPeakWidth
            // 
            this.m_grpBoxPeakWidth.Controls.Add(this.m_rdBtnHalfTheoreticalWidth);
            this.m_grpBoxPeakWidth.Controls.Add(this.m_rdBtnUncertainty);
            this.m_grpBoxPeakWidth.Controls.Add(this.m_rdBtnTheoreticalWidth);
            resources.ApplyResources(this.m_grpBoxPeakWidth, "m_grpBoxPeakWidth");
            this.m_grpBoxPeakWidth.Name = "m_grpBoxPeakWidth";
            this.m_grpBoxPeakWidth.TabStop = false;
            // 
            // m_rdBtnHalfTheoreticalWidth
            // 
            resources.ApplyResources(this.m_rdBtnHalfTheoreticalWidth, "m_rdBtnHalfTheoreticalWidth");
            this.m_rdBtnHalfTheoreticalWidth.Name = "m_rdBtnHalfTheoreticalWidth";
            this.m_rdBtnHalfTheoreticalWidth.TabStop = true;
            this.m_rdBtnHalfTheoreticalWidth.UseVisualStyleBackColor = true;
            // 
            // m_rdBtnUncertainty
            // 
            resources.ApplyResources(this.m_rdBtnUncertainty, "m_rdBtnUncertainty");
            this.m_rdBtnUncertainty.Name = "m_rdBtnUncertainty";
            this.m_rdBtnUncertainty.TabStop = true;
            this.m_rdBtnUncertainty.UseVisualStyleBackColor = true;
            // 
            // m_rdBtnTheoreticalWidth
            // 
            resources.ApplyResources(this.m_rdBtnTheoreticalWidth, "m_rdBtnTheoreticalWidth");
            this.m_rdBtnTheoreticalWidth.Name = "m_rdBtnTheoreticalWidth";
            this.m_rdBtnTheoreticalWidth.TabStop = true;
            this.m_rdBtnTheoreticalWidth.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxPeakIntensity
            // 
            this.m_grpBoxPeakIntensity.Controls.Add(this.m_grpBoxMaxNumOfPeaks);
            this.m_grpBoxPeakIntensity.Controls.Add(this.m_grpBoxIntensityFilters);
            resources.ApplyResources(this.m_grpBoxPeakIntensity, "m_grpBoxPeakIntensity");
            this.m_grpBoxPeakIntensity.Name = "m_grpBoxPeakIntensity";
            this.m_grpBoxPeakIntensity.TabStop = false;
            // 
            // m_grpBoxMaxNumOfPeaks
            // 
            this.m_grpBoxMaxNumOfPeaks.Controls.Add(this.m_txtBoxMaxNumOfPeaks);
            this.m_grpBoxMaxNumOfPeaks.Controls.Add(this.m_chkBoxMaxNumOfPeaks);
            resources.ApplyResources(this.m_grpBoxMaxNumOfPeaks, "m_grpBoxMaxNumOfPeaks");
            this.m_grpBoxMaxNumOfPeaks.Name = "m_grpBoxMaxNumOfPeaks";
            this.m_grpBoxMaxNumOfPeaks.TabStop = false;
            // 
            // m_txtBoxMaxNumOfPeaks
            // 
            resources.ApplyResources(this.m_txtBoxMaxNumOfPeaks, "m_txtBoxMaxNumOfPeaks");
            this.m_txtBoxMaxNumOfPeaks.Name = "m_txtBoxMaxNumOfPeaks";
            // 
            // m_chkBoxMaxNumOfPeaks
            // 
            resources.ApplyResources(this.m_chkBoxMaxNumOfPeaks, "m_chkBoxMaxNumOfPeaks");
            this.m_chkBoxMaxNumOfPeaks.Name = "m_chkBoxMaxNumOfPeaks";
            this.m_chkBoxMaxNumOfPeaks.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxIntensityFilters
            // 
            this.m_grpBoxIntensityFilters.Controls.Add(this.m_lblPctOfLargestPeak);
            this.m_grpBoxIntensityFilters.Controls.Add(this.m_lblCounts);
            this.m_grpBoxIntensityFilters.Controls.Add(this.m_txtBoxRelIntensity);
            this.m_grpBoxIntensityFilters.Controls.Add(this.m_txtBoxAbsIntensity);
            this.m_grpBoxIntensityFilters.Controls.Add(this.m_lblRelIntensityGreaterThan);
            this.m_grpBoxIntensityFilters.Controls.Add(this.m_lblAbsIntensityGreaterThan);
            this.m_grpBoxIntensityFilters.Controls.Add(this.m_chkBoxRelIntensity);
            this.m_grpBoxIntensityFilters.Controls.Add(this.m_chkBoxAbsIntensity);
            resources.ApplyResources(this.m_grpBoxIntensityFilters, "m_grpBoxIntensityFilters");
            this.m_grpBoxIntensityFilters.Name = "m_grpBoxIntensityFilters";
            this.m_grpBoxIntensityFilters.TabStop = false;
            // 
            // m_lblPctOfLargestPeak
            // 
            resources.ApplyResources(this.m_lblPctOfLargestPeak, "m_lblPctOfLargestPeak");
            this.m_lblPctOfLargestPeak.Name = "m_lblPctOfLargestPeak";
            // 
            // m_lblCounts
            // 
            resources.ApplyResources(this.m_lblCounts, "m_lblCounts");
            this.m_lblCounts.Name = "m_lblCounts";
            // 
            // m_txtBoxRelIntensity
            // 
            resources.ApplyResources(this.m_txtBoxRelIntensity, "m_txtBoxRelIntensity");
            this.m_txtBoxRelIntensity.Name = "m_txtBoxRelIntensity";
            // 
            // m_txtBoxAbsIntensity
            // 
            resources.ApplyResources(this.m_txtBoxAbsIntensity, "m_txtBoxAbsIntensity");
            this.m_txtBoxAbsIntensity.Name = "m_txtBoxAbsIntensity";
            // 
            // m_lblRelIntensityGreaterThan
            // 
            resources.ApplyResources(this.m_lblRelIntensityGreaterThan, "m_lblRelIntensityGreaterThan");
            this.m_lblRelIntensityGreaterThan.Name = "m_lblRelIntensityGreaterThan";
            // 
            // m_lblAbsIntensityGreaterThan
            // 
            resources.ApplyResources(this.m_lblAbsIntensityGreaterThan, "m_lblAbsIntensityGreaterThan");
            this.m_lblAbsIntensityGreaterThan.Name = "m_lblAbsIntensityGreaterThan";
            // 
            // m_chkBoxRelIntensity
            // 
            resources.ApplyResources(this.m_chkBoxRelIntensity, "m_chkBoxRelIntensity");
            this.m_chkBoxRelIntensity.Name = "m_chkBoxRelIntensity";
            this.m_chkBoxRelIntensity.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxAbsIntensity
            // 
            resources.ApplyResources(this.m_chkBoxAbsIntensity, "m_chkBoxAbsIntensity");
            this.m_chkBoxAbsIntensity.Name = "m_chkBoxAbsIntensity";
            this.m_chkBoxAbsIntensity.UseVisualStyleBackColor = true;
            // 
            // m_rdBtnPeakHeigth
            // 
            resources.ApplyResources(this.m_rdBtnPeakHeigth, "m_rdBtnPeakHeigth");
            this.m_rdBtnPeakHeigth.Name = "m_rdBtnPeakHeigth";
            this.m_rdBtnPeakHeigth.TabStop = true;
            this.m_rdBtnPeakHeigth.UseVisualStyleBackColor = true;
            // 
            // m_rdBtnPeakArea
            // 
            resources.ApplyResources(this.m_rdBtnPeakArea, "m_rdBtnPeakArea");
            this.m_rdBtnPeakArea.Name = "m_rdBtnPeakArea";
            this.m_rdBtnPeakArea.TabStop = true;
            this.m_rdBtnPeakArea.UseVisualStyleBackColor = true;
            // 
            // PmodPeakWidthFilterControl
            // 
            this.Controls.Add(this.m_rdBtnPeakHeigth);
            this.Controls.Add(this.m_rdBtnPeakArea);
            this.Controls.Add(this.m_grpBoxPeakIntensity);
            this.Controls.Add(this.m_grpBoxPeakWidth);
            this.Name = "PmodPeakWidthFilterControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxPeakWidth, 0);
            this.Controls.SetChildIndex(this.m_grpBoxPeakIntensity, 0);
            this.Controls.SetChildIndex(this.m_rdBtnPeakArea, 0);
            this.Controls.SetChildIndex(this.m_rdBtnPeakHeigth, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxPeakWidth.ResumeLayout(false);
            this.m_grpBoxPeakWidth.PerformLayout();
            this.m_grpBoxPeakIntensity.ResumeLayout(false);
            this.m_grpBoxPeakIntensity.PerformLayout();
            this.m_grpBoxMaxNumOfPeaks.ResumeLayout(false);
            this.m_grpBoxMaxNumOfPeaks.PerformLayout();
            this.m_grpBoxIntensityFilters.ResumeLayout(false);
            this.m_grpBoxIntensityFilters.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpBoxPeakWidth;
        private System.Windows.Forms.RadioButton m_rdBtnUncertainty;
        private System.Windows.Forms.RadioButton m_rdBtnTheoreticalWidth;
        private System.Windows.Forms.GroupBox m_grpBoxPeakIntensity;
        private System.Windows.Forms.GroupBox m_grpBoxIntensityFilters;
        private System.Windows.Forms.Label m_lblPctOfLargestPeak;
        private System.Windows.Forms.Label m_lblCounts;
        private System.Windows.Forms.TextBox m_txtBoxRelIntensity;
        private System.Windows.Forms.TextBox m_txtBoxAbsIntensity;
        private System.Windows.Forms.Label m_lblRelIntensityGreaterThan;
        private System.Windows.Forms.Label m_lblAbsIntensityGreaterThan;
        private System.Windows.Forms.CheckBox m_chkBoxRelIntensity;
        private System.Windows.Forms.CheckBox m_chkBoxAbsIntensity;
        private System.Windows.Forms.GroupBox m_grpBoxMaxNumOfPeaks;
        private System.Windows.Forms.TextBox m_txtBoxMaxNumOfPeaks;
        private System.Windows.Forms.CheckBox m_chkBoxMaxNumOfPeaks;
        private System.Windows.Forms.RadioButton m_rdBtnHalfTheoreticalWidth;
        private System.Windows.Forms.RadioButton m_rdBtnPeakHeigth;
        private System.Windows.Forms.RadioButton m_rdBtnPeakArea;
    }
}
