namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class LMFEControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LMFEControl));
            this.m_grpboxSpectrumFiltering = new System.Windows.Forms.GroupBox();
            this.m_lblTmPkWd = new System.Windows.Forms.Label();
            this.m_txtBxSpecSmPkWdMul = new System.Windows.Forms.TextBox();
            this.m_chkBxSmthPeak = new System.Windows.Forms.CheckBox();
            this.m_lblMinPkWd = new System.Windows.Forms.Label();
            this.m_lblMaxSpkWd = new System.Windows.Forms.Label();
            this.m_lblLeng = new System.Windows.Forms.Label();
            this.m_txtBxMinPkWid = new System.Windows.Forms.TextBox();
            this.m_txtBxMaxSpkWdh = new System.Windows.Forms.TextBox();
            this.m_txtBxBaseLnLng = new System.Windows.Forms.TextBox();
            this.m_chkBxRmvWdPks = new System.Windows.Forms.CheckBox();
            this.m_chkBxRmvSpikes = new System.Windows.Forms.CheckBox();
            this.m_chkbxRmvBaseLn = new System.Windows.Forms.CheckBox();
            this.m_grpBoxChrogramFiltering = new System.Windows.Forms.GroupBox();
            this.m_lblTimesPkWd = new System.Windows.Forms.Label();
            this.m_lblMin = new System.Windows.Forms.Label();
            this.m_txtBoxChrSmthPkWdMul = new System.Windows.Forms.TextBox();
            this.m_txtBoxChromRTPeakWid = new System.Windows.Forms.TextBox();
            this.m_checkBoxSmoothing = new System.Windows.Forms.CheckBox();
            this.m_checkBoxTypRTPeakWd = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpboxSpectrumFiltering.SuspendLayout();
            this.m_grpBoxChrogramFiltering.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpboxSpectrumFiltering
            // 
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_lblTmPkWd);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_txtBxSpecSmPkWdMul);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_chkBxSmthPeak);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_lblMinPkWd);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_lblMaxSpkWd);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_lblLeng);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_txtBxMinPkWid);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_txtBxMaxSpkWdh);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_txtBxBaseLnLng);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_chkBxRmvWdPks);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_chkBxRmvSpikes);
            this.m_grpboxSpectrumFiltering.Controls.Add(this.m_chkbxRmvBaseLn);
            resources.ApplyResources(this.m_grpboxSpectrumFiltering, "m_grpboxSpectrumFiltering");
            this.m_grpboxSpectrumFiltering.Name = "m_grpboxSpectrumFiltering";
            this.m_grpboxSpectrumFiltering.TabStop = false;
            // 
            // m_lblTmPkWd
            // 
            resources.ApplyResources(this.m_lblTmPkWd, "m_lblTmPkWd");
            this.m_lblTmPkWd.Name = "m_lblTmPkWd";
            // 
            // m_txtBxSpecSmPkWdMul
            // 
            resources.ApplyResources(this.m_txtBxSpecSmPkWdMul, "m_txtBxSpecSmPkWdMul");
            this.m_txtBxSpecSmPkWdMul.Name = "m_txtBxSpecSmPkWdMul";
            // 
            // m_chkBxSmthPeak
            // 
            resources.ApplyResources(this.m_chkBxSmthPeak, "m_chkBxSmthPeak");
            this.m_chkBxSmthPeak.Name = "m_chkBxSmthPeak";
            this.m_chkBxSmthPeak.UseVisualStyleBackColor = true;
            // 
            // m_lblMinPkWd
            // 
            resources.ApplyResources(this.m_lblMinPkWd, "m_lblMinPkWd");
            this.m_lblMinPkWd.Name = "m_lblMinPkWd";
            // 
            // m_lblMaxSpkWd
            // 
            resources.ApplyResources(this.m_lblMaxSpkWd, "m_lblMaxSpkWd");
            this.m_lblMaxSpkWd.Name = "m_lblMaxSpkWd";
            // 
            // m_lblLeng
            // 
            resources.ApplyResources(this.m_lblLeng, "m_lblLeng");
            this.m_lblLeng.Name = "m_lblLeng";
            // 
            // m_txtBxMinPkWid
            // 
            resources.ApplyResources(this.m_txtBxMinPkWid, "m_txtBxMinPkWid");
            this.m_txtBxMinPkWid.Name = "m_txtBxMinPkWid";
            // 
            // m_txtBxMaxSpkWdh
            // 
            resources.ApplyResources(this.m_txtBxMaxSpkWdh, "m_txtBxMaxSpkWdh");
            this.m_txtBxMaxSpkWdh.Name = "m_txtBxMaxSpkWdh";
            // 
            // m_txtBxBaseLnLng
            // 
            resources.ApplyResources(this.m_txtBxBaseLnLng, "m_txtBxBaseLnLng");
            this.m_txtBxBaseLnLng.Name = "m_txtBxBaseLnLng";
            // 
            // m_chkBxRmvWdPks
            // 
            resources.ApplyResources(this.m_chkBxRmvWdPks, "m_chkBxRmvWdPks");
            this.m_chkBxRmvWdPks.Name = "m_chkBxRmvWdPks";
            this.m_chkBxRmvWdPks.UseVisualStyleBackColor = true;
            // 
            // m_chkBxRmvSpikes
            // 
            resources.ApplyResources(this.m_chkBxRmvSpikes, "m_chkBxRmvSpikes");
            this.m_chkBxRmvSpikes.Name = "m_chkBxRmvSpikes";
            this.m_chkBxRmvSpikes.UseVisualStyleBackColor = true;
            // 
            // m_chkbxRmvBaseLn
            // 
            resources.ApplyResources(this.m_chkbxRmvBaseLn, "m_chkbxRmvBaseLn");
            this.m_chkbxRmvBaseLn.Name = "m_chkbxRmvBaseLn";
            this.m_chkbxRmvBaseLn.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxChrogramFiltering
            // 
            this.m_grpBoxChrogramFiltering.Controls.Add(this.m_lblTimesPkWd);
            this.m_grpBoxChrogramFiltering.Controls.Add(this.m_lblMin);
            this.m_grpBoxChrogramFiltering.Controls.Add(this.m_txtBoxChrSmthPkWdMul);
            this.m_grpBoxChrogramFiltering.Controls.Add(this.m_txtBoxChromRTPeakWid);
            this.m_grpBoxChrogramFiltering.Controls.Add(this.m_checkBoxSmoothing);
            this.m_grpBoxChrogramFiltering.Controls.Add(this.m_checkBoxTypRTPeakWd);
            resources.ApplyResources(this.m_grpBoxChrogramFiltering, "m_grpBoxChrogramFiltering");
            this.m_grpBoxChrogramFiltering.Name = "m_grpBoxChrogramFiltering";
            this.m_grpBoxChrogramFiltering.TabStop = false;
            // 
            // m_lblTimesPkWd
            // 
            resources.ApplyResources(this.m_lblTimesPkWd, "m_lblTimesPkWd");
            this.m_lblTimesPkWd.Name = "m_lblTimesPkWd";
            // 
            // m_lblMin
            // 
            resources.ApplyResources(this.m_lblMin, "m_lblMin");
            this.m_lblMin.Name = "m_lblMin";
            // 
            // m_txtBoxChrSmthPkWdMul
            // 
            resources.ApplyResources(this.m_txtBoxChrSmthPkWdMul, "m_txtBoxChrSmthPkWdMul");
            this.m_txtBoxChrSmthPkWdMul.Name = "m_txtBoxChrSmthPkWdMul";
            // 
            // m_txtBoxChromRTPeakWid
            // 
            resources.ApplyResources(this.m_txtBoxChromRTPeakWid, "m_txtBoxChromRTPeakWid");
            this.m_txtBoxChromRTPeakWid.Name = "m_txtBoxChromRTPeakWid";
            // 
            // m_checkBoxSmoothing
            // 
            resources.ApplyResources(this.m_checkBoxSmoothing, "m_checkBoxSmoothing");
            this.m_checkBoxSmoothing.Name = "m_checkBoxSmoothing";
            this.m_checkBoxSmoothing.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxTypRTPeakWd
            // 
            resources.ApplyResources(this.m_checkBoxTypRTPeakWd, "m_checkBoxTypRTPeakWd");
            this.m_checkBoxTypRTPeakWd.Name = "m_checkBoxTypRTPeakWd";
            this.m_checkBoxTypRTPeakWd.UseVisualStyleBackColor = true;
            // 
            // LMFEControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_grpboxSpectrumFiltering);
            this.Controls.Add(this.m_grpBoxChrogramFiltering);
            this.Name = "LMFEControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxChrogramFiltering, 0);
            this.Controls.SetChildIndex(this.m_grpboxSpectrumFiltering, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpboxSpectrumFiltering.ResumeLayout(false);
            this.m_grpboxSpectrumFiltering.PerformLayout();
            this.m_grpBoxChrogramFiltering.ResumeLayout(false);
            this.m_grpBoxChrogramFiltering.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpboxSpectrumFiltering;
        private System.Windows.Forms.Label m_lblMinPkWd;
        private System.Windows.Forms.Label m_lblMaxSpkWd;
        private System.Windows.Forms.Label m_lblLeng;
        private System.Windows.Forms.TextBox m_txtBxMinPkWid;
        private System.Windows.Forms.TextBox m_txtBxMaxSpkWdh;
        private System.Windows.Forms.TextBox m_txtBxBaseLnLng;
        private System.Windows.Forms.CheckBox m_chkBxRmvWdPks;
        private System.Windows.Forms.CheckBox m_chkBxRmvSpikes;
        private System.Windows.Forms.CheckBox m_chkbxRmvBaseLn;
        private System.Windows.Forms.GroupBox m_grpBoxChrogramFiltering;
        private System.Windows.Forms.Label m_lblTimesPkWd;
        private System.Windows.Forms.Label m_lblMin;
        private System.Windows.Forms.TextBox m_txtBoxChrSmthPkWdMul;
        private System.Windows.Forms.TextBox m_txtBoxChromRTPeakWid;
        private System.Windows.Forms.CheckBox m_checkBoxSmoothing;
        private System.Windows.Forms.CheckBox m_checkBoxTypRTPeakWd;
        private System.Windows.Forms.Label m_lblTmPkWd;
        private System.Windows.Forms.TextBox m_txtBxSpecSmPkWdMul;
        private System.Windows.Forms.CheckBox m_chkBxSmthPeak;
    }
}
