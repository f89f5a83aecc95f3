namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class DelayTimeUIControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DelayTimeUIControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_CalculateButton = new System.Windows.Forms.Button();
            this.m_UseDelayLabel = new System.Windows.Forms.Label();
            this.m_DetectorLabel = new System.Windows.Forms.Label();
            this.m_RTLabel = new System.Windows.Forms.Label();
            this.m_TimeDelayLabel = new System.Windows.Forms.Label();
            this.m_DeleteLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // m_CalculateButton
            // 
            resources.ApplyResources(this.m_CalculateButton, "m_CalculateButton");
            this.m_CalculateButton.Name = "m_CalculateButton";
            this.m_CalculateButton.UseVisualStyleBackColor = true;
            // 
            // m_UseDelayLabel
            // 
            resources.ApplyResources(this.m_UseDelayLabel, "m_UseDelayLabel");
            this.m_UseDelayLabel.Name = "m_UseDelayLabel";
            // 
            // m_DetectorLabel
            // 
            resources.ApplyResources(this.m_DetectorLabel, "m_DetectorLabel");
            this.m_DetectorLabel.Name = "m_DetectorLabel";
            // 
            // m_RTLabel
            // 
            resources.ApplyResources(this.m_RTLabel, "m_RTLabel");
            this.m_RTLabel.Name = "m_RTLabel";
            // 
            // m_TimeDelayLabel
            // 
            resources.ApplyResources(this.m_TimeDelayLabel, "m_TimeDelayLabel");
            this.m_TimeDelayLabel.Name = "m_TimeDelayLabel";
            // 
            // m_DeleteLabel
            // 
            resources.ApplyResources(this.m_DeleteLabel, "m_DeleteLabel");
            this.m_DeleteLabel.Name = "m_DeleteLabel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.groupBox2);
            this.groupBox3.Controls.Add(this.groupBox1);
            this.groupBox3.Controls.Add(this.m_DeleteLabel);
            this.groupBox3.Controls.Add(this.m_TimeDelayLabel);
            this.groupBox3.Controls.Add(this.m_RTLabel);
            this.groupBox3.Controls.Add(this.m_DetectorLabel);
            this.groupBox3.Controls.Add(this.m_UseDelayLabel);
            this.groupBox3.Controls.Add(this.m_CalculateButton);
            this.groupBox3.Controls.Add(this.panel1);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // DelayTimeUIControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBox3);
            resources.ApplyResources(this, "$this");
            this.Name = "DelayTimeUIControl";
            this.Controls.SetChildIndex(this.groupBox3, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button m_CalculateButton;
        private System.Windows.Forms.Label m_UseDelayLabel;
        private System.Windows.Forms.Label m_DetectorLabel;
        private System.Windows.Forms.Label m_RTLabel;
        private System.Windows.Forms.Label m_TimeDelayLabel;
        private System.Windows.Forms.Label m_DeleteLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
    }
}
