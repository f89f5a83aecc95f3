namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class SystemSuitabilityUIControl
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
            if( disposing && (components != null) )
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemSuitabilityUIControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_labelColLengthUnit = new System.Windows.Forms.Label();
            this.m_labelTimeUnit = new System.Windows.Forms.Label();
            this.m_textBoxColLength = new System.Windows.Forms.TextBox();
            this.m_textBoxTime = new System.Windows.Forms.TextBox();
            this.m_comboBoxPharmacopoeia = new System.Windows.Forms.ComboBox();
            this.m_labelColLength = new System.Windows.Forms.Label();
            this.m_labelTime = new System.Windows.Forms.Label();
            this.m_labelPharmacopoeia = new System.Windows.Forms.Label();
            this.m_checkBoxEnableCalculation = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize) (this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_labelColLengthUnit);
            this.groupBox1.Controls.Add(this.m_labelTimeUnit);
            this.groupBox1.Controls.Add(this.m_textBoxColLength);
            this.groupBox1.Controls.Add(this.m_textBoxTime);
            this.groupBox1.Controls.Add(this.m_comboBoxPharmacopoeia);
            this.groupBox1.Controls.Add(this.m_labelColLength);
            this.groupBox1.Controls.Add(this.m_labelTime);
            this.groupBox1.Controls.Add(this.m_labelPharmacopoeia);
            this.groupBox1.Controls.Add(this.m_checkBoxEnableCalculation);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_labelColLengthUnit
            // 
            resources.ApplyResources(this.m_labelColLengthUnit, "m_labelColLengthUnit");
            this.m_labelColLengthUnit.Name = "m_labelColLengthUnit";
            // 
            // m_labelTimeUnit
            // 
            resources.ApplyResources(this.m_labelTimeUnit, "m_labelTimeUnit");
            this.m_labelTimeUnit.Name = "m_labelTimeUnit";
            // 
            // m_textBoxColLength
            // 
            resources.ApplyResources(this.m_textBoxColLength, "m_textBoxColLength");
            this.m_textBoxColLength.Name = "m_textBoxColLength";
            // 
            // m_textBoxTime
            // 
            resources.ApplyResources(this.m_textBoxTime, "m_textBoxTime");
            this.m_textBoxTime.Name = "m_textBoxTime";
            // 
            // m_comboBoxPharmacopoeia
            // 
            this.m_comboBoxPharmacopoeia.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxPharmacopoeia.FormattingEnabled = true;
            resources.ApplyResources(this.m_comboBoxPharmacopoeia, "m_comboBoxPharmacopoeia");
            this.m_comboBoxPharmacopoeia.Name = "m_comboBoxPharmacopoeia";
            // 
            // m_labelColLength
            // 
            resources.ApplyResources(this.m_labelColLength, "m_labelColLength");
            this.m_labelColLength.Name = "m_labelColLength";
            // 
            // m_labelTime
            // 
            resources.ApplyResources(this.m_labelTime, "m_labelTime");
            this.m_labelTime.Name = "m_labelTime";
            // 
            // m_labelPharmacopoeia
            // 
            resources.ApplyResources(this.m_labelPharmacopoeia, "m_labelPharmacopoeia");
            this.m_labelPharmacopoeia.Name = "m_labelPharmacopoeia";
            // 
            // m_checkBoxEnableCalculation
            // 
            resources.ApplyResources(this.m_checkBoxEnableCalculation, "m_checkBoxEnableCalculation");
            this.m_checkBoxEnableCalculation.Name = "m_checkBoxEnableCalculation";
            this.m_checkBoxEnableCalculation.UseVisualStyleBackColor = true;
            // 
            // SystemSuitabilityUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "SystemSuitabilityUIControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize) (this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox m_checkBoxEnableCalculation;
        private System.Windows.Forms.Label m_labelPharmacopoeia;
        private System.Windows.Forms.Label m_labelColLengthUnit;
        private System.Windows.Forms.Label m_labelTimeUnit;
        private System.Windows.Forms.TextBox m_textBoxColLength;
        private System.Windows.Forms.TextBox m_textBoxTime;
        private System.Windows.Forms.ComboBox m_comboBoxPharmacopoeia;
        private System.Windows.Forms.Label m_labelColLength;
        private System.Windows.Forms.Label m_labelTime;
    }
}
