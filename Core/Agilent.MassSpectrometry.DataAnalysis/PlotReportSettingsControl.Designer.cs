namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class PlotReportSettingsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlotReportSettingsControl));
            this.m_contentsGroupBox = new System.Windows.Forms.GroupBox();
            this.m_radioBtnOnlyVisible = new System.Windows.Forms.RadioButton();
            this.m_RadioButtonAllResults = new System.Windows.Forms.RadioButton();
            this.m_RadioButtonHighlightedResults = new System.Windows.Forms.RadioButton();
            this.m_destinationGroupBox = new System.Windows.Forms.GroupBox();
            this.m_PrintPreviewChkBox = new System.Windows.Forms.CheckBox();
            this.m_ReportDestPathCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_chkBoxOneChrom = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_contentsGroupBox.SuspendLayout();
            this.m_destinationGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_contentsGroupBox
            // 
            this.m_contentsGroupBox.Controls.Add(this.m_radioBtnOnlyVisible);
            this.m_contentsGroupBox.Controls.Add(this.m_RadioButtonAllResults);
            this.m_contentsGroupBox.Controls.Add(this.m_RadioButtonHighlightedResults);
            resources.ApplyResources(this.m_contentsGroupBox, "m_contentsGroupBox");
            this.m_contentsGroupBox.Name = "m_contentsGroupBox";
            this.m_contentsGroupBox.TabStop = false;
            // 
            // m_radioBtnOnlyVisible
            // 
            resources.ApplyResources(this.m_radioBtnOnlyVisible, "m_radioBtnOnlyVisible");
            this.m_radioBtnOnlyVisible.Name = "m_radioBtnOnlyVisible";
            this.m_radioBtnOnlyVisible.TabStop = true;
            this.m_radioBtnOnlyVisible.UseVisualStyleBackColor = true;
            // 
            // m_RadioButtonAllResults
            // 
            resources.ApplyResources(this.m_RadioButtonAllResults, "m_RadioButtonAllResults");
            this.m_RadioButtonAllResults.Name = "m_RadioButtonAllResults";
            this.m_RadioButtonAllResults.TabStop = true;
            this.m_RadioButtonAllResults.UseVisualStyleBackColor = true;
            // 
            // m_RadioButtonHighlightedResults
            // 
            resources.ApplyResources(this.m_RadioButtonHighlightedResults, "m_RadioButtonHighlightedResults");
            this.m_RadioButtonHighlightedResults.Name = "m_RadioButtonHighlightedResults";
            this.m_RadioButtonHighlightedResults.TabStop = true;
            this.m_RadioButtonHighlightedResults.UseVisualStyleBackColor = true;
            // 
            // m_destinationGroupBox
            // 
            this.m_destinationGroupBox.Controls.Add(this.m_PrintPreviewChkBox);
            this.m_destinationGroupBox.Controls.Add(this.m_ReportDestPathCombo);
            this.m_destinationGroupBox.Controls.Add(this.label1);
            resources.ApplyResources(this.m_destinationGroupBox, "m_destinationGroupBox");
            this.m_destinationGroupBox.Name = "m_destinationGroupBox";
            this.m_destinationGroupBox.TabStop = false;
            // 
            // m_PrintPreviewChkBox
            // 
            resources.ApplyResources(this.m_PrintPreviewChkBox, "m_PrintPreviewChkBox");
            this.m_PrintPreviewChkBox.Name = "m_PrintPreviewChkBox";
            this.m_PrintPreviewChkBox.UseVisualStyleBackColor = true;
            // 
            // m_ReportDestPathCombo
            // 
            this.m_ReportDestPathCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ReportDestPathCombo.FormattingEnabled = true;
            resources.ApplyResources(this.m_ReportDestPathCombo, "m_ReportDestPathCombo");
            this.m_ReportDestPathCombo.Name = "m_ReportDestPathCombo";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_chkBoxOneChrom);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_chkBoxOneChrom
            // 
            resources.ApplyResources(this.m_chkBoxOneChrom, "m_chkBoxOneChrom");
            this.m_chkBoxOneChrom.Name = "m_chkBoxOneChrom";
            this.m_chkBoxOneChrom.UseVisualStyleBackColor = true;
            // 
            // PlotReportSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_contentsGroupBox);
            this.Controls.Add(this.m_destinationGroupBox);
            this.Name = "PlotReportSettingsControl";
            this.Controls.SetChildIndex(this.m_destinationGroupBox, 0);
            this.Controls.SetChildIndex(this.m_contentsGroupBox, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_contentsGroupBox.ResumeLayout(false);
            this.m_contentsGroupBox.PerformLayout();
            this.m_destinationGroupBox.ResumeLayout(false);
            this.m_destinationGroupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox m_contentsGroupBox;
        private System.Windows.Forms.RadioButton m_radioBtnOnlyVisible;
        private System.Windows.Forms.RadioButton m_RadioButtonAllResults;
        private System.Windows.Forms.RadioButton m_RadioButtonHighlightedResults;
        private System.Windows.Forms.GroupBox m_destinationGroupBox;
        private System.Windows.Forms.CheckBox m_PrintPreviewChkBox;
        private System.Windows.Forms.ComboBox m_ReportDestPathCombo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox m_chkBoxOneChrom;
    }
}
