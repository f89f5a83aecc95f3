namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class ChromatogramDeconvolutionUIControl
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChromatogramDeconvolutionUIControl));
            this.Resolution = new System.Windows.Forms.GroupBox();
            this.m_lblWindowSizeFactorGC = new System.Windows.Forms.Label();
            this.m_txtWindowSizeFactorGC = new System.Windows.Forms.TextBox();
            this.ResolutionPeakfilter = new System.Windows.Forms.GroupBox();
            this.m_lblSNRPercentage = new System.Windows.Forms.Label();
            this.m_lblExcludedMZs = new System.Windows.Forms.Label();
            this.m_txtExcludedMZs = new System.Windows.Forms.TextBox();
            this.m_lblSNRThreshold = new System.Windows.Forms.Label();
            this.m_txtSNRThreshold = new System.Windows.Forms.TextBox();
            this.m_txtSpectrumPeakThreshold = new System.Windows.Forms.TextBox();
            this.m_lblSpectrumPeakThreshold = new System.Windows.Forms.Label();
            this.m_lblExample = new System.Windows.Forms.Label();
            this.ResolutionPeakfilterExtractionwindow = new System.Windows.Forms.GroupBox();
            this.m_lblLeftMZDelta = new System.Windows.Forms.Label();
            this.m_txtLeftMZDelta = new System.Windows.Forms.TextBox();
            this.m_lblRightMZDelta = new System.Windows.Forms.Label();
            this.m_txtRightMZDelta = new System.Windows.Forms.TextBox();
            this.m_lblMzDeltaUnits = new System.Windows.Forms.Label();
            this.m_cmbBoxMzDeltaUnits = new System.Windows.Forms.ComboBox();
            this.ResolutionPeakfilterExtractionwindowComponentshape = new System.Windows.Forms.GroupBox();
            this.m_STPercentage = new System.Windows.Forms.Label();
            this.m_chkBoxUseLargestPeakShape = new System.Windows.Forms.CheckBox();
            this.m_lblModelShapePercentile = new System.Windows.Forms.Label();
            this.m_txtModelShapePercentile = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.Resolution.SuspendLayout();
            this.ResolutionPeakfilter.SuspendLayout();
            this.ResolutionPeakfilterExtractionwindow.SuspendLayout();
            this.ResolutionPeakfilterExtractionwindowComponentshape.SuspendLayout();
            this.SuspendLayout();
            // 
            // Resolution
            // 
            this.Resolution.Controls.Add(this.m_lblWindowSizeFactorGC);
            this.Resolution.Controls.Add(this.m_txtWindowSizeFactorGC);
            resources.ApplyResources(this.Resolution, "Resolution");
            this.Resolution.Name = "Resolution";
            this.Resolution.TabStop = false;
            // 
            // m_lblWindowSizeFactorGC
            // 
            resources.ApplyResources(this.m_lblWindowSizeFactorGC, "m_lblWindowSizeFactorGC");
            this.m_lblWindowSizeFactorGC.Name = "m_lblWindowSizeFactorGC";
            // 
            // m_txtWindowSizeFactorGC
            // 
            resources.ApplyResources(this.m_txtWindowSizeFactorGC, "m_txtWindowSizeFactorGC");
            this.m_txtWindowSizeFactorGC.Name = "m_txtWindowSizeFactorGC";
            // 
            // ResolutionPeakfilter
            // 
            this.ResolutionPeakfilter.Controls.Add(this.m_lblSNRPercentage);
            this.ResolutionPeakfilter.Controls.Add(this.m_lblExcludedMZs);
            this.ResolutionPeakfilter.Controls.Add(this.m_txtExcludedMZs);
            this.ResolutionPeakfilter.Controls.Add(this.m_lblSNRThreshold);
            this.ResolutionPeakfilter.Controls.Add(this.m_txtSNRThreshold);
            this.ResolutionPeakfilter.Controls.Add(this.m_txtSpectrumPeakThreshold);
            this.ResolutionPeakfilter.Controls.Add(this.m_lblSpectrumPeakThreshold);
            this.ResolutionPeakfilter.Controls.Add(this.m_lblExample);
            resources.ApplyResources(this.ResolutionPeakfilter, "ResolutionPeakfilter");
            this.ResolutionPeakfilter.Name = "ResolutionPeakfilter";
            this.ResolutionPeakfilter.TabStop = false;
            // 
            // m_lblSNRPercentage
            // 
            resources.ApplyResources(this.m_lblSNRPercentage, "m_lblSNRPercentage");
            this.m_lblSNRPercentage.Name = "m_lblSNRPercentage";
            // 
            // m_lblExcludedMZs
            // 
            resources.ApplyResources(this.m_lblExcludedMZs, "m_lblExcludedMZs");
            this.m_lblExcludedMZs.Name = "m_lblExcludedMZs";
            // 
            // m_txtExcludedMZs
            // 
            resources.ApplyResources(this.m_txtExcludedMZs, "m_txtExcludedMZs");
            this.m_txtExcludedMZs.Name = "m_txtExcludedMZs";
            // 
            // m_lblSNRThreshold
            // 
            resources.ApplyResources(this.m_lblSNRThreshold, "m_lblSNRThreshold");
            this.m_lblSNRThreshold.Name = "m_lblSNRThreshold";
            // 
            // m_txtSNRThreshold
            // 
            resources.ApplyResources(this.m_txtSNRThreshold, "m_txtSNRThreshold");
            this.m_txtSNRThreshold.Name = "m_txtSNRThreshold";
            // 
            // m_txtSpectrumPeakThreshold
            // 
            resources.ApplyResources(this.m_txtSpectrumPeakThreshold, "m_txtSpectrumPeakThreshold");
            this.m_txtSpectrumPeakThreshold.Name = "m_txtSpectrumPeakThreshold";
            // 
            // m_lblSpectrumPeakThreshold
            // 
            resources.ApplyResources(this.m_lblSpectrumPeakThreshold, "m_lblSpectrumPeakThreshold");
            this.m_lblSpectrumPeakThreshold.Name = "m_lblSpectrumPeakThreshold";
            // 
            // m_lblExample
            // 
            resources.ApplyResources(this.m_lblExample, "m_lblExample");
            this.m_lblExample.Name = "m_lblExample";
            // 
            // ResolutionPeakfilterExtractionwindow
            // 
            this.ResolutionPeakfilterExtractionwindow.Controls.Add(this.m_lblLeftMZDelta);
            this.ResolutionPeakfilterExtractionwindow.Controls.Add(this.m_txtLeftMZDelta);
            this.ResolutionPeakfilterExtractionwindow.Controls.Add(this.m_lblRightMZDelta);
            this.ResolutionPeakfilterExtractionwindow.Controls.Add(this.m_txtRightMZDelta);
            this.ResolutionPeakfilterExtractionwindow.Controls.Add(this.m_lblMzDeltaUnits);
            this.ResolutionPeakfilterExtractionwindow.Controls.Add(this.m_cmbBoxMzDeltaUnits);
            resources.ApplyResources(this.ResolutionPeakfilterExtractionwindow, "ResolutionPeakfilterExtractionwindow");
            this.ResolutionPeakfilterExtractionwindow.Name = "ResolutionPeakfilterExtractionwindow";
            this.ResolutionPeakfilterExtractionwindow.TabStop = false;
            // 
            // m_lblLeftMZDelta
            // 
            resources.ApplyResources(this.m_lblLeftMZDelta, "m_lblLeftMZDelta");
            this.m_lblLeftMZDelta.Name = "m_lblLeftMZDelta";
            // 
            // m_txtLeftMZDelta
            // 
            resources.ApplyResources(this.m_txtLeftMZDelta, "m_txtLeftMZDelta");
            this.m_txtLeftMZDelta.Name = "m_txtLeftMZDelta";
            // 
            // m_lblRightMZDelta
            // 
            resources.ApplyResources(this.m_lblRightMZDelta, "m_lblRightMZDelta");
            this.m_lblRightMZDelta.Name = "m_lblRightMZDelta";
            // 
            // m_txtRightMZDelta
            // 
            resources.ApplyResources(this.m_txtRightMZDelta, "m_txtRightMZDelta");
            this.m_txtRightMZDelta.Name = "m_txtRightMZDelta";
            // 
            // m_lblMzDeltaUnits
            // 
            resources.ApplyResources(this.m_lblMzDeltaUnits, "m_lblMzDeltaUnits");
            this.m_lblMzDeltaUnits.Name = "m_lblMzDeltaUnits";
            // 
            // m_cmbBoxMzDeltaUnits
            // 
            this.m_cmbBoxMzDeltaUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbBoxMzDeltaUnits.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbBoxMzDeltaUnits, "m_cmbBoxMzDeltaUnits");
            this.m_cmbBoxMzDeltaUnits.Name = "m_cmbBoxMzDeltaUnits";
            // 
            // ResolutionPeakfilterExtractionwindowComponentshape
            // 
            this.ResolutionPeakfilterExtractionwindowComponentshape.Controls.Add(this.m_STPercentage);
            this.ResolutionPeakfilterExtractionwindowComponentshape.Controls.Add(this.m_chkBoxUseLargestPeakShape);
            this.ResolutionPeakfilterExtractionwindowComponentshape.Controls.Add(this.m_lblModelShapePercentile);
            this.ResolutionPeakfilterExtractionwindowComponentshape.Controls.Add(this.m_txtModelShapePercentile);
            resources.ApplyResources(this.ResolutionPeakfilterExtractionwindowComponentshape, "ResolutionPeakfilterExtractionwindowComponentshape");
            this.ResolutionPeakfilterExtractionwindowComponentshape.Name = "ResolutionPeakfilterExtractionwindowComponentshape";
            this.ResolutionPeakfilterExtractionwindowComponentshape.TabStop = false;
            // 
            // m_STPercentage
            // 
            resources.ApplyResources(this.m_STPercentage, "m_STPercentage");
            this.m_STPercentage.Name = "m_STPercentage";
            // 
            // m_chkBoxUseLargestPeakShape
            // 
            resources.ApplyResources(this.m_chkBoxUseLargestPeakShape, "m_chkBoxUseLargestPeakShape");
            this.m_chkBoxUseLargestPeakShape.Name = "m_chkBoxUseLargestPeakShape";
            this.m_chkBoxUseLargestPeakShape.UseVisualStyleBackColor = true;
            // 
            // m_lblModelShapePercentile
            // 
            resources.ApplyResources(this.m_lblModelShapePercentile, "m_lblModelShapePercentile");
            this.m_lblModelShapePercentile.Name = "m_lblModelShapePercentile";
            // 
            // m_txtModelShapePercentile
            // 
            resources.ApplyResources(this.m_txtModelShapePercentile, "m_txtModelShapePercentile");
            this.m_txtModelShapePercentile.Name = "m_txtModelShapePercentile";
            // 
            // ChromatogramDeconvolutionUIControl
            // 
            this.Controls.Add(this.Resolution);
            this.Controls.Add(this.ResolutionPeakfilterExtractionwindow);
            this.Controls.Add(this.ResolutionPeakfilter);
            this.Controls.Add(this.ResolutionPeakfilterExtractionwindowComponentshape);
            this.Name = "ChromatogramDeconvolutionUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.ResolutionPeakfilterExtractionwindowComponentshape, 0);
            this.Controls.SetChildIndex(this.ResolutionPeakfilter, 0);
            this.Controls.SetChildIndex(this.ResolutionPeakfilterExtractionwindow, 0);
            this.Controls.SetChildIndex(this.Resolution, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.Resolution.ResumeLayout(false);
            this.Resolution.PerformLayout();
            this.ResolutionPeakfilter.ResumeLayout(false);
            this.ResolutionPeakfilter.PerformLayout();
            this.ResolutionPeakfilterExtractionwindow.ResumeLayout(false);
            this.ResolutionPeakfilterExtractionwindow.PerformLayout();
            this.ResolutionPeakfilterExtractionwindowComponentshape.ResumeLayout(false);
            this.ResolutionPeakfilterExtractionwindowComponentshape.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox Resolution;
        private System.Windows.Forms.GroupBox ResolutionPeakfilter;
        private System.Windows.Forms.GroupBox ResolutionPeakfilterExtractionwindow;
        private System.Windows.Forms.GroupBox ResolutionPeakfilterExtractionwindowComponentshape;
        private System.Windows.Forms.Label m_lblSNRThreshold;
        private System.Windows.Forms.TextBox m_txtSNRThreshold;
        private System.Windows.Forms.Label m_lblSpectrumPeakThreshold;
        private System.Windows.Forms.TextBox m_txtSpectrumPeakThreshold;
        private System.Windows.Forms.Label m_lblWindowSizeFactorGC;
        private System.Windows.Forms.TextBox m_txtWindowSizeFactorGC;
        private System.Windows.Forms.Label m_lblLeftMZDelta;
        private System.Windows.Forms.TextBox m_txtLeftMZDelta;
        private System.Windows.Forms.Label m_lblRightMZDelta;
        private System.Windows.Forms.TextBox m_txtRightMZDelta;
        private System.Windows.Forms.Label m_lblMzDeltaUnits;
        private System.Windows.Forms.ComboBox m_cmbBoxMzDeltaUnits;
        private System.Windows.Forms.CheckBox m_chkBoxUseLargestPeakShape;
        private System.Windows.Forms.Label m_lblModelShapePercentile;
        private System.Windows.Forms.TextBox m_txtModelShapePercentile;
        private System.Windows.Forms.Label m_lblExcludedMZs;
        private System.Windows.Forms.TextBox m_txtExcludedMZs;
        private System.Windows.Forms.Label m_lblSNRPercentage;
        private System.Windows.Forms.Label m_lblExample;
        private System.Windows.Forms.Label m_STPercentage;
    }
}
