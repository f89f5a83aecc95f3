namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class MFEExtractionParamsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MFEExtractionParamsControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_TextMz = new System.Windows.Forms.TextBox();
            this.m_CheckBoxRestrictMz = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_TextRT = new System.Windows.Forms.TextBox();
            this.m_CheckBoxRestrictRT = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_lblProfileAndCentroid = new System.Windows.Forms.Label();
            this.m_lblProfileSpectraOnly = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.m_TextHt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_RadioBtnHt = new System.Windows.Forms.RadioButton();
            this.m_TextSnr = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_RadioBtnSnr = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.m_TextMz);
            this.groupBox1.Controls.Add(this.m_CheckBoxRestrictMz);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_TextRT);
            this.groupBox1.Controls.Add(this.m_CheckBoxRestrictRT);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_TextMz
            // 
            resources.ApplyResources(this.m_TextMz, "m_TextMz");
            this.m_TextMz.Name = "m_TextMz";
            // 
            // m_CheckBoxRestrictMz
            // 
            resources.ApplyResources(this.m_CheckBoxRestrictMz, "m_CheckBoxRestrictMz");
            this.m_CheckBoxRestrictMz.Name = "m_CheckBoxRestrictMz";
            this.m_CheckBoxRestrictMz.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_TextRT
            // 
            resources.ApplyResources(this.m_TextRT, "m_TextRT");
            this.m_TextRT.Name = "m_TextRT";
            // 
            // m_CheckBoxRestrictRT
            // 
            resources.ApplyResources(this.m_CheckBoxRestrictRT, "m_CheckBoxRestrictRT");
            this.m_CheckBoxRestrictRT.Name = "m_CheckBoxRestrictRT";
            this.m_CheckBoxRestrictRT.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_lblProfileAndCentroid);
            this.groupBox2.Controls.Add(this.m_lblProfileSpectraOnly);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.m_TextHt);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.m_RadioBtnHt);
            this.groupBox2.Controls.Add(this.m_TextSnr);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.m_RadioBtnSnr);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_lblProfileAndCentroid
            // 
            resources.ApplyResources(this.m_lblProfileAndCentroid, "m_lblProfileAndCentroid");
            this.m_lblProfileAndCentroid.Name = "m_lblProfileAndCentroid";
            // 
            // m_lblProfileSpectraOnly
            // 
            resources.ApplyResources(this.m_lblProfileSpectraOnly, "m_lblProfileSpectraOnly");
            this.m_lblProfileSpectraOnly.Name = "m_lblProfileSpectraOnly";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // m_TextHt
            // 
            resources.ApplyResources(this.m_TextHt, "m_TextHt");
            this.m_TextHt.Name = "m_TextHt";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_RadioBtnHt
            // 
            resources.ApplyResources(this.m_RadioBtnHt, "m_RadioBtnHt");
            this.m_RadioBtnHt.Name = "m_RadioBtnHt";
            this.m_RadioBtnHt.TabStop = true;
            this.m_RadioBtnHt.UseVisualStyleBackColor = true;
            // 
            // m_TextSnr
            // 
            resources.ApplyResources(this.m_TextSnr, "m_TextSnr");
            this.m_TextSnr.Name = "m_TextSnr";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_RadioBtnSnr
            // 
            resources.ApplyResources(this.m_RadioBtnSnr, "m_RadioBtnSnr");
            this.m_RadioBtnSnr.Name = "m_RadioBtnSnr";
            this.m_RadioBtnSnr.TabStop = true;
            this.m_RadioBtnSnr.UseVisualStyleBackColor = true;
            // 
            // MFEExtractionParamsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "MFEExtractionParamsControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_TextMz;
        private System.Windows.Forms.CheckBox m_CheckBoxRestrictMz;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_TextRT;
        private System.Windows.Forms.CheckBox m_CheckBoxRestrictRT;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton m_RadioBtnSnr;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox m_TextHt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton m_RadioBtnHt;
        private System.Windows.Forms.TextBox m_TextSnr;
        private System.Windows.Forms.Label m_lblProfileAndCentroid;
        private System.Windows.Forms.Label m_lblProfileSpectraOnly;
    }
}
