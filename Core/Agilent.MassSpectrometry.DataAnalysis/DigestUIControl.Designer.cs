namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class DigestUIControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigestUIControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_listBoxAvailable = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_listBoxSelected = new System.Windows.Forms.ListBox();
            this.m_buttonDown = new System.Windows.Forms.Button();
            this.m_lblSelected = new System.Windows.Forms.Label();
            this.m_btnDeselect = new System.Windows.Forms.Button();
            this.m_buttonUp = new System.Windows.Forms.Button();
            this.m_btnSelect = new System.Windows.Forms.Button();
            this.m_textMissedCleavages = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_listBoxAvailable);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.m_listBoxSelected);
            this.groupBox1.Controls.Add(this.m_buttonDown);
            this.groupBox1.Controls.Add(this.m_lblSelected);
            this.groupBox1.Controls.Add(this.m_btnDeselect);
            this.groupBox1.Controls.Add(this.m_buttonUp);
            this.groupBox1.Controls.Add(this.m_btnSelect);
            this.groupBox1.Controls.Add(this.m_textMissedCleavages);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_listBoxAvailable
            // 
            this.m_listBoxAvailable.FormattingEnabled = true;
            resources.ApplyResources(this.m_listBoxAvailable, "m_listBoxAvailable");
            this.m_listBoxAvailable.Name = "m_listBoxAvailable";
            this.m_listBoxAvailable.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.m_listBoxAvailable.Sorted = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_listBoxSelected
            // 
            this.m_listBoxSelected.FormattingEnabled = true;
            resources.ApplyResources(this.m_listBoxSelected, "m_listBoxSelected");
            this.m_listBoxSelected.Name = "m_listBoxSelected";
            this.m_listBoxSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // m_buttonDown
            // 
            resources.ApplyResources(this.m_buttonDown, "m_buttonDown");
            this.m_buttonDown.Name = "m_buttonDown";
            this.m_buttonDown.UseVisualStyleBackColor = true;
            // 
            // m_lblSelected
            // 
            resources.ApplyResources(this.m_lblSelected, "m_lblSelected");
            this.m_lblSelected.Name = "m_lblSelected";
            // 
            // m_btnDeselect
            // 
            resources.ApplyResources(this.m_btnDeselect, "m_btnDeselect");
            this.m_btnDeselect.Name = "m_btnDeselect";
            this.m_btnDeselect.UseVisualStyleBackColor = true;
            // 
            // m_buttonUp
            // 
            resources.ApplyResources(this.m_buttonUp, "m_buttonUp");
            this.m_buttonUp.Name = "m_buttonUp";
            this.m_buttonUp.UseVisualStyleBackColor = true;
            // 
            // m_btnSelect
            // 
            resources.ApplyResources(this.m_btnSelect, "m_btnSelect");
            this.m_btnSelect.Name = "m_btnSelect";
            this.m_btnSelect.UseVisualStyleBackColor = true;
            // 
            // m_textMissedCleavages
            // 
            resources.ApplyResources(this.m_textMissedCleavages, "m_textMissedCleavages");
            this.m_textMissedCleavages.Name = "m_textMissedCleavages";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // DigestUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "DigestUIControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox m_textMissedCleavages;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox m_listBoxSelected;
        private System.Windows.Forms.Button m_buttonDown;
        private System.Windows.Forms.Label m_lblSelected;
        private System.Windows.Forms.Button m_btnDeselect;
        private System.Windows.Forms.Button m_buttonUp;
        private System.Windows.Forms.Button m_btnSelect;
        private System.Windows.Forms.ListBox m_listBoxAvailable;
    }
}
