namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class SpectralPeakFilterControl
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectralPeakFilterControl));
            this.m_grpBoxSpectralPeakFilterControl = new System.Windows.Forms.GroupBox();
            this.m_CheckBoxRel = new System.Windows.Forms.CheckBox();
            this.m_LabelOp3 = new System.Windows.Forms.Label();
            this.m_TextRel = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_CheckBoxAbs = new System.Windows.Forms.CheckBox();
            this.m_LabelOp2 = new System.Windows.Forms.Label();
            this.m_TextAbs = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxSpectralPeakFilterControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxSpectralPeakFilterControl
            // 
            this.m_grpBoxSpectralPeakFilterControl.Controls.Add(this.m_CheckBoxRel);
            this.m_grpBoxSpectralPeakFilterControl.Controls.Add(this.m_LabelOp3);
            this.m_grpBoxSpectralPeakFilterControl.Controls.Add(this.m_TextRel);
            this.m_grpBoxSpectralPeakFilterControl.Controls.Add(this.label3);
            this.m_grpBoxSpectralPeakFilterControl.Controls.Add(this.m_CheckBoxAbs);
            this.m_grpBoxSpectralPeakFilterControl.Controls.Add(this.m_LabelOp2);
            this.m_grpBoxSpectralPeakFilterControl.Controls.Add(this.m_TextAbs);
            this.m_grpBoxSpectralPeakFilterControl.Controls.Add(this.label2);
            resources.ApplyResources(this.m_grpBoxSpectralPeakFilterControl, "m_grpBoxSpectralPeakFilterControl");
            this.m_grpBoxSpectralPeakFilterControl.Name = "m_grpBoxSpectralPeakFilterControl";
            this.m_grpBoxSpectralPeakFilterControl.TabStop = false;
            // 
            // m_CheckBoxRel
            // 
            resources.ApplyResources(this.m_CheckBoxRel, "m_CheckBoxRel");
            this.m_CheckBoxRel.Name = "m_CheckBoxRel";
            // 
            // m_LabelOp3
            // 
            resources.ApplyResources(this.m_LabelOp3, "m_LabelOp3");
            this.m_LabelOp3.Name = "m_LabelOp3";
            // 
            // m_TextRel
            // 
            resources.ApplyResources(this.m_TextRel, "m_TextRel");
            this.m_TextRel.Name = "m_TextRel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_CheckBoxAbs
            // 
            resources.ApplyResources(this.m_CheckBoxAbs, "m_CheckBoxAbs");
            this.m_CheckBoxAbs.Name = "m_CheckBoxAbs";
            // 
            // m_LabelOp2
            // 
            resources.ApplyResources(this.m_LabelOp2, "m_LabelOp2");
            this.m_LabelOp2.Name = "m_LabelOp2";
            // 
            // m_TextAbs
            // 
            resources.ApplyResources(this.m_TextAbs, "m_TextAbs");
            this.m_TextAbs.Name = "m_TextAbs";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // SpectralPeakFilterControl
            // 
            this.Controls.Add(this.m_grpBoxSpectralPeakFilterControl);
            this.Name = "SpectralPeakFilterControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxSpectralPeakFilterControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxSpectralPeakFilterControl.ResumeLayout(false);
            this.m_grpBoxSpectralPeakFilterControl.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpBoxSpectralPeakFilterControl;
        private System.Windows.Forms.CheckBox m_CheckBoxRel;
        private System.Windows.Forms.Label m_LabelOp3;
        private System.Windows.Forms.TextBox m_TextRel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox m_CheckBoxAbs;
        private System.Windows.Forms.Label m_LabelOp2;
        private System.Windows.Forms.TextBox m_TextAbs;
        private System.Windows.Forms.Label label2;
    }
}
