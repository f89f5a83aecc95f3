namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class TofPeakFinderControl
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

        /// <summary>
        /// This method renders the UI control
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TofPeakFinderControl));
            this.groupBox_PeakLocation = new System.Windows.Forms.GroupBox();
            this.textboxRequiredValley = new System.Windows.Forms.TextBox();
            this.labelRequiredValley = new System.Windows.Forms.Label();
            this.textboxMaxSpikeWidth = new System.Windows.Forms.TextBox();
            this.labelMaxSpikeWidth = new System.Windows.Forms.Label();
            this.groupBoxBaseLineCalc = new System.Windows.Forms.GroupBox();
            this.textBoxMinChunks = new System.Windows.Forms.TextBox();
            this.labelMinChunks = new System.Windows.Forms.Label();
            this.textBoxTolerance = new System.Windows.Forms.TextBox();
            this.labelTolerance = new System.Windows.Forms.Label();
            this.textBoxFractiontoUse = new System.Windows.Forms.TextBox();
            this.labelFractiontoUse = new System.Windows.Forms.Label();
            this.textBoxFractiontoSkip = new System.Windows.Forms.TextBox();
            this.labelFractiontoSkip = new System.Windows.Forms.Label();
            this.textBoxChunkSize = new System.Windows.Forms.TextBox();
            this.labelChunkSize = new System.Windows.Forms.Label();

            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox_PeakLocation.SuspendLayout();
            this.groupBoxBaseLineCalc.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_PeakLocation
            // 
            this.groupBox_PeakLocation.Controls.Add(this.textboxRequiredValley);
            this.groupBox_PeakLocation.Controls.Add(this.labelRequiredValley);
            this.groupBox_PeakLocation.Controls.Add(this.textboxMaxSpikeWidth);
            this.groupBox_PeakLocation.Controls.Add(this.labelMaxSpikeWidth);
            resources.ApplyResources(this.groupBox_PeakLocation, "groupBox_PeakLocation");
            this.groupBox_PeakLocation.Name = "groupBox_PeakLocation";
            this.groupBox_PeakLocation.TabStop = false;
            // 
            // textboxRequiredValley
            // 
            resources.ApplyResources(this.textboxRequiredValley, "textboxRequiredValley");
            this.textboxRequiredValley.Name = "textboxRequiredValley";
            // 
            // labelRequiredValley
            // 
            resources.ApplyResources(this.labelRequiredValley, "labelRequiredValley");
            this.labelRequiredValley.Name = "labelRequiredValley";
            // 
            // textboxMaxSpikeWidth
            // 
            resources.ApplyResources(this.textboxMaxSpikeWidth, "textboxMaxSpikeWidth");
            this.textboxMaxSpikeWidth.Name = "textboxMaxSpikeWidth";
            // 
            // labelMaxSpikeWidth
            // 
            resources.ApplyResources(this.labelMaxSpikeWidth, "labelMaxSpikeWidth");
            this.labelMaxSpikeWidth.Name = "labelMaxSpikeWidth";
            // 
            // groupBoxBaseLineCalc
            // 
            this.groupBoxBaseLineCalc.Controls.Add(this.textBoxMinChunks);
            this.groupBoxBaseLineCalc.Controls.Add(this.labelMinChunks);
            this.groupBoxBaseLineCalc.Controls.Add(this.textBoxTolerance);
            this.groupBoxBaseLineCalc.Controls.Add(this.labelTolerance);
            this.groupBoxBaseLineCalc.Controls.Add(this.textBoxFractiontoUse);
            this.groupBoxBaseLineCalc.Controls.Add(this.labelFractiontoUse);
            this.groupBoxBaseLineCalc.Controls.Add(this.textBoxFractiontoSkip);
            this.groupBoxBaseLineCalc.Controls.Add(this.labelFractiontoSkip);
            this.groupBoxBaseLineCalc.Controls.Add(this.textBoxChunkSize);
            this.groupBoxBaseLineCalc.Controls.Add(this.labelChunkSize);
            resources.ApplyResources(this.groupBoxBaseLineCalc, "groupBoxBaseLineCalc");
            this.groupBoxBaseLineCalc.Name = "groupBoxBaseLineCalc";
            this.groupBoxBaseLineCalc.TabStop = false;
            // 
            // textBoxMinChunks
            // 
            resources.ApplyResources(this.textBoxMinChunks, "textBoxMinChunks");
            this.textBoxMinChunks.Name = "textBoxMinChunks";
            // 
            // labelMinChunks
            // 
            resources.ApplyResources(this.labelMinChunks, "labelMinChunks");
            this.labelMinChunks.Name = "labelMinChunks";
            // 
            // textBoxTolerance
            // 
            resources.ApplyResources(this.textBoxTolerance, "textBoxTolerance");
            this.textBoxTolerance.Name = "textBoxTolerance";
            // 
            // labelTolerance
            // 
            resources.ApplyResources(this.labelTolerance, "labelTolerance");
            this.labelTolerance.Name = "labelTolerance";
            // 
            // textBoxFractiontoUse
            // 
            resources.ApplyResources(this.textBoxFractiontoUse, "textBoxFractiontoUse");
            this.textBoxFractiontoUse.Name = "textBoxFractiontoUse";
            // 
            // labelFractiontoUse
            // 
            resources.ApplyResources(this.labelFractiontoUse, "labelFractiontoUse");
            this.labelFractiontoUse.Name = "labelFractiontoUse";
            // 
            // textBoxFractiontoSkip
            // 
            resources.ApplyResources(this.textBoxFractiontoSkip, "textBoxFractiontoSkip");
            this.textBoxFractiontoSkip.Name = "textBoxFractiontoSkip";
            // 
            // labelFractiontoSkip
            // 
            resources.ApplyResources(this.labelFractiontoSkip, "labelFractiontoSkip");
            this.labelFractiontoSkip.Name = "labelFractiontoSkip";
            // 
            // textBoxChunkSize
            // 
            resources.ApplyResources(this.textBoxChunkSize, "textBoxChunkSize");
            this.textBoxChunkSize.Name = "textBoxChunkSize";
            // 
            // labelChunkSize
            // 
            resources.ApplyResources(this.labelChunkSize, "labelChunkSize");
            this.labelChunkSize.Name = "labelChunkSize";
            // 
            // TofPeakFinderControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBoxBaseLineCalc);
            this.Controls.Add(this.groupBox_PeakLocation);
            this.Name = "TofPeakFinderControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.groupBox_PeakLocation, 0);
            this.Controls.SetChildIndex(this.groupBoxBaseLineCalc, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox_PeakLocation.ResumeLayout(false);
            this.groupBox_PeakLocation.PerformLayout();
            this.groupBoxBaseLineCalc.ResumeLayout(false);
            this.groupBoxBaseLineCalc.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox_PeakLocation;
        private System.Windows.Forms.Label labelMaxSpikeWidth;
        private System.Windows.Forms.TextBox textboxRequiredValley;
        private System.Windows.Forms.Label labelRequiredValley;
        private System.Windows.Forms.TextBox textboxMaxSpikeWidth;
        private System.Windows.Forms.GroupBox groupBoxBaseLineCalc;
        private System.Windows.Forms.TextBox textBoxMinChunks;
        private System.Windows.Forms.Label labelMinChunks;
        private System.Windows.Forms.TextBox textBoxTolerance;
        private System.Windows.Forms.Label labelTolerance;
        private System.Windows.Forms.TextBox textBoxFractiontoUse;
        private System.Windows.Forms.Label labelFractiontoUse;
        private System.Windows.Forms.TextBox textBoxFractiontoSkip;
        private System.Windows.Forms.Label labelFractiontoSkip;
        private System.Windows.Forms.TextBox textBoxChunkSize;
        private System.Windows.Forms.Label labelChunkSize;

    }
}
