namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class TwelveToneIntegratorSettingsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TwelveToneIntegratorSettingsControl));
            this.m_LblTangentSkimMode = new System.Windows.Forms.Label();
            this.m_TxtFrontPeakSkimRatio = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_TxtPeakToValleyRatio = new System.Windows.Forms.TextBox();
            this.m_LblPeakToValleyRatio = new System.Windows.Forms.Label();
            this.m_TxtSkimValleyRatio = new System.Windows.Forms.TextBox();
            this.m_LblSkimValleyRatio = new System.Windows.Forms.Label();
            this.m_TxtTailPeakSkimRatio = new System.Windows.Forms.TextBox();
            this.m_LblTailPeakSkimRatio = new System.Windows.Forms.Label();
            this.m_LblFrontPeakSkimRatio = new System.Windows.Forms.Label();
            this.m_LblBaselineCorrection = new System.Windows.Forms.Label();
            this.m_CmbBoxBaselineCorrection = new System.Windows.Forms.ComboBox();
            this.m_CmbBoxTangentSkimMode = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_LblTangentSkimMode
            // 
            resources.ApplyResources(this.m_LblTangentSkimMode, "m_LblTangentSkimMode");
            this.m_LblTangentSkimMode.Name = "m_LblTangentSkimMode";
            // 
            // m_TxtFrontPeakSkimRatio
            // 
            resources.ApplyResources(this.m_TxtFrontPeakSkimRatio, "m_TxtFrontPeakSkimRatio");
            this.m_TxtFrontPeakSkimRatio.Name = "m_TxtFrontPeakSkimRatio";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_TxtPeakToValleyRatio);
            this.groupBox1.Controls.Add(this.m_LblPeakToValleyRatio);
            this.groupBox1.Controls.Add(this.m_TxtSkimValleyRatio);
            this.groupBox1.Controls.Add(this.m_LblSkimValleyRatio);
            this.groupBox1.Controls.Add(this.m_TxtTailPeakSkimRatio);
            this.groupBox1.Controls.Add(this.m_LblTailPeakSkimRatio);
            this.groupBox1.Controls.Add(this.m_LblFrontPeakSkimRatio);
            this.groupBox1.Controls.Add(this.m_LblBaselineCorrection);
            this.groupBox1.Controls.Add(this.m_CmbBoxBaselineCorrection);
            this.groupBox1.Controls.Add(this.m_CmbBoxTangentSkimMode);
            this.groupBox1.Controls.Add(this.m_TxtFrontPeakSkimRatio);
            this.groupBox1.Controls.Add(this.m_LblTangentSkimMode);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_TxtPeakToValleyRatio
            // 
            resources.ApplyResources(this.m_TxtPeakToValleyRatio, "m_TxtPeakToValleyRatio");
            this.m_TxtPeakToValleyRatio.Name = "m_TxtPeakToValleyRatio";
            // 
            // m_LblPeakToValleyRatio
            // 
            resources.ApplyResources(this.m_LblPeakToValleyRatio, "m_LblPeakToValleyRatio");
            this.m_LblPeakToValleyRatio.Name = "m_LblPeakToValleyRatio";
            // 
            // m_TxtSkimValleyRatio
            // 
            resources.ApplyResources(this.m_TxtSkimValleyRatio, "m_TxtSkimValleyRatio");
            this.m_TxtSkimValleyRatio.Name = "m_TxtSkimValleyRatio";
            // 
            // m_LblSkimValleyRatio
            // 
            resources.ApplyResources(this.m_LblSkimValleyRatio, "m_LblSkimValleyRatio");
            this.m_LblSkimValleyRatio.Name = "m_LblSkimValleyRatio";
            // 
            // m_TxtTailPeakSkimRatio
            // 
            resources.ApplyResources(this.m_TxtTailPeakSkimRatio, "m_TxtTailPeakSkimRatio");
            this.m_TxtTailPeakSkimRatio.Name = "m_TxtTailPeakSkimRatio";
            // 
            // m_LblTailPeakSkimRatio
            // 
            resources.ApplyResources(this.m_LblTailPeakSkimRatio, "m_LblTailPeakSkimRatio");
            this.m_LblTailPeakSkimRatio.Name = "m_LblTailPeakSkimRatio";
            // 
            // m_LblFrontPeakSkimRatio
            // 
            resources.ApplyResources(this.m_LblFrontPeakSkimRatio, "m_LblFrontPeakSkimRatio");
            this.m_LblFrontPeakSkimRatio.Name = "m_LblFrontPeakSkimRatio";
            // 
            // m_LblBaselineCorrection
            // 
            resources.ApplyResources(this.m_LblBaselineCorrection, "m_LblBaselineCorrection");
            this.m_LblBaselineCorrection.Name = "m_LblBaselineCorrection";
            // 
            // m_CmbBoxBaselineCorrection
            // 
            this.m_CmbBoxBaselineCorrection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CmbBoxBaselineCorrection.FormattingEnabled = true;
            resources.ApplyResources(this.m_CmbBoxBaselineCorrection, "m_CmbBoxBaselineCorrection");
            this.m_CmbBoxBaselineCorrection.Name = "m_CmbBoxBaselineCorrection";
            // 
            // m_CmbBoxTangentSkimMode
            // 
            this.m_CmbBoxTangentSkimMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CmbBoxTangentSkimMode.FormattingEnabled = true;
            resources.ApplyResources(this.m_CmbBoxTangentSkimMode, "m_CmbBoxTangentSkimMode");
            this.m_CmbBoxTangentSkimMode.Name = "m_CmbBoxTangentSkimMode";
            // 
            // TwelveToneIntegratorSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "TwelveToneIntegratorSettingsControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label m_LblTangentSkimMode;
        private System.Windows.Forms.TextBox m_TxtFrontPeakSkimRatio;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox m_CmbBoxTangentSkimMode;
        private System.Windows.Forms.Label m_LblBaselineCorrection;
        private System.Windows.Forms.ComboBox m_CmbBoxBaselineCorrection;
        private System.Windows.Forms.Label m_LblFrontPeakSkimRatio;
        private System.Windows.Forms.Label m_LblSkimValleyRatio;
        private System.Windows.Forms.TextBox m_TxtTailPeakSkimRatio;
        private System.Windows.Forms.Label m_LblTailPeakSkimRatio;
        private System.Windows.Forms.TextBox m_TxtPeakToValleyRatio;
        private System.Windows.Forms.Label m_LblPeakToValleyRatio;
        private System.Windows.Forms.TextBox m_TxtSkimValleyRatio;
    }
}
