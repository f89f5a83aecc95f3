namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class ExtractChromControl
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtractChromControl));
            this.m_CheckBoxIntegrate = new System.Windows.Forms.CheckBox();
            this.m_LabelChromType = new System.Windows.Forms.Label();
            this.m_ComboChromType = new System.Windows.Forms.ComboBox();
            this.m_TabControl = new System.Windows.Forms.TabControl();
            this.m_MSChromTab = new System.Windows.Forms.TabPage();
            this.m_OtherChromTab = new System.Windows.Forms.TabPage();
            this.m_InstCurveTab = new System.Windows.Forms.TabPage();
            this.m_AdvancedTab = new System.Windows.Forms.TabPage();
            this.m_ExcludeMassTab = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_TabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_CheckBoxIntegrate
            // 
            resources.ApplyResources(this.m_CheckBoxIntegrate, "m_CheckBoxIntegrate");
            this.m_CheckBoxIntegrate.Name = "m_CheckBoxIntegrate";
            // 
            // m_LabelChromType
            // 
            resources.ApplyResources(this.m_LabelChromType, "m_LabelChromType");
            this.m_LabelChromType.Name = "m_LabelChromType";
            // 
            // m_ComboChromType
            // 
            this.m_ComboChromType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboChromType.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboChromType, "m_ComboChromType");
            this.m_ComboChromType.Name = "m_ComboChromType";
            // 
            // m_TabControl
            // 
            this.m_TabControl.Controls.Add(this.m_MSChromTab);
            this.m_TabControl.Controls.Add(this.m_OtherChromTab);
            this.m_TabControl.Controls.Add(this.m_InstCurveTab);
            this.m_TabControl.Controls.Add(this.m_AdvancedTab);
            this.m_TabControl.Controls.Add(this.m_ExcludeMassTab);
            resources.ApplyResources(this.m_TabControl, "m_TabControl");
            this.m_TabControl.Name = "m_TabControl";
            this.m_TabControl.SelectedIndex = 0;
            // 
            // m_MSChromTab
            // 
            resources.ApplyResources(this.m_MSChromTab, "m_MSChromTab");
            this.m_MSChromTab.Name = "m_MSChromTab";
            // 
            // m_OtherChromTab
            // 
            resources.ApplyResources(this.m_OtherChromTab, "m_OtherChromTab");
            this.m_OtherChromTab.Name = "m_OtherChromTab";
            this.m_OtherChromTab.UseVisualStyleBackColor = true;
            // 
            // m_InstCurveTab
            // 
            resources.ApplyResources(this.m_InstCurveTab, "m_InstCurveTab");
            this.m_InstCurveTab.Name = "m_InstCurveTab";
            this.m_InstCurveTab.UseVisualStyleBackColor = true;
            // 
            // m_AdvancedTab
            // 
            resources.ApplyResources(this.m_AdvancedTab, "m_AdvancedTab");
            this.m_AdvancedTab.Name = "m_AdvancedTab";
            // 
            // m_ExcludeMassTab
            // 
            resources.ApplyResources(this.m_ExcludeMassTab, "m_ExcludeMassTab");
            this.m_ExcludeMassTab.Name = "m_ExcludeMassTab";
            // 
            // ExtractChromControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_TabControl);
            this.Controls.Add(this.m_CheckBoxIntegrate);
            this.Controls.Add(this.m_LabelChromType);
            this.Controls.Add(this.m_ComboChromType);
            resources.ApplyResources(this, "$this");
            this.Name = "ExtractChromControl";
            this.Controls.SetChildIndex(this.m_ComboChromType, 0);
            this.Controls.SetChildIndex(this.m_LabelChromType, 0);
            this.Controls.SetChildIndex(this.m_CheckBoxIntegrate, 0);
            this.Controls.SetChildIndex(this.m_TabControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_TabControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox m_CheckBoxIntegrate;
        private System.Windows.Forms.Label m_LabelChromType;
        private System.Windows.Forms.ComboBox m_ComboChromType;
        private System.Windows.Forms.TabControl m_TabControl;
        private System.Windows.Forms.TabPage m_MSChromTab;
        private System.Windows.Forms.TabPage m_AdvancedTab;
        private System.Windows.Forms.TabPage m_ExcludeMassTab;
        private System.Windows.Forms.TabPage m_OtherChromTab;
        private System.Windows.Forms.TabPage m_InstCurveTab;
    }
}
