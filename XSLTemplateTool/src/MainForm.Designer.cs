namespace Agilent.MassSpectrometry.DataAnalysis.XSLTemplateTool
{
    partial class MainForm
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
            this.labelTemplatePath = new System.Windows.Forms.Label();
            this.textBoxTemplatePath = new System.Windows.Forms.TextBox();
            this.buttonBrowseTemplate = new System.Windows.Forms.Button();
            this.labelReportPath = new System.Windows.Forms.Label();
            this.buttonGeneratePDF = new System.Windows.Forms.Button();
            this.buttonTranslateOnly = new System.Windows.Forms.Button();
            this.labelTranslatePath = new System.Windows.Forms.Label();
            this.textBoxReportPath = new System.Windows.Forms.TextBox();
            this.buttonBrowseReport = new System.Windows.Forms.Button();
            this.buttonBrowseTranslatePath = new System.Windows.Forms.Button();
            this.textBoxTranslatePath = new System.Windows.Forms.TextBox();
            this.checkBoxLandscape = new System.Windows.Forms.CheckBox();
            this.checkBoxExcludeHeader = new System.Windows.Forms.CheckBox();
            this.checkBoxExcludeFooter = new System.Windows.Forms.CheckBox();
            this.comboBoxPageSize = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelTemplatePath
            // 
            this.labelTemplatePath.AutoSize = true;
            this.labelTemplatePath.Location = new System.Drawing.Point(23, 23);
            this.labelTemplatePath.Name = "labelTemplatePath";
            this.labelTemplatePath.Size = new System.Drawing.Size(75, 13);
            this.labelTemplatePath.TabIndex = 0;
            this.labelTemplatePath.Text = "&Template path";
            // 
            // textBoxTemplatePath
            // 
            this.textBoxTemplatePath.Location = new System.Drawing.Point(26, 40);
            this.textBoxTemplatePath.Name = "textBoxTemplatePath";
            this.textBoxTemplatePath.Size = new System.Drawing.Size(340, 20);
            this.textBoxTemplatePath.TabIndex = 1;
            // 
            // buttonBrowseTemplate
            // 
            this.buttonBrowseTemplate.Location = new System.Drawing.Point(387, 38);
            this.buttonBrowseTemplate.Name = "buttonBrowseTemplate";
            this.buttonBrowseTemplate.Size = new System.Drawing.Size(27, 23);
            this.buttonBrowseTemplate.TabIndex = 2;
            this.buttonBrowseTemplate.Text = "..";
            this.buttonBrowseTemplate.UseVisualStyleBackColor = true;
            this.buttonBrowseTemplate.Click += new System.EventHandler(this.buttonBrowseTemplate_Click);
            // 
            // labelReportPath
            // 
            this.labelReportPath.AutoSize = true;
            this.labelReportPath.Location = new System.Drawing.Point(23, 77);
            this.labelReportPath.Name = "labelReportPath";
            this.labelReportPath.Size = new System.Drawing.Size(128, 13);
            this.labelReportPath.TabIndex = 3;
            this.labelReportPath.Text = "&Report intermediate folder";
            // 
            // buttonGeneratePDF
            // 
            this.buttonGeneratePDF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonGeneratePDF.Location = new System.Drawing.Point(26, 263);
            this.buttonGeneratePDF.Name = "buttonGeneratePDF";
            this.buttonGeneratePDF.Size = new System.Drawing.Size(97, 23);
            this.buttonGeneratePDF.TabIndex = 14;
            this.buttonGeneratePDF.Text = "&Generate PDF";
            this.buttonGeneratePDF.UseVisualStyleBackColor = true;
            this.buttonGeneratePDF.Click += new System.EventHandler(this.buttonGeneratePDF_Click);
            // 
            // buttonTranslateOnly
            // 
            this.buttonTranslateOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonTranslateOnly.Location = new System.Drawing.Point(147, 263);
            this.buttonTranslateOnly.Name = "buttonTranslateOnly";
            this.buttonTranslateOnly.Size = new System.Drawing.Size(93, 23);
            this.buttonTranslateOnly.TabIndex = 15;
            this.buttonTranslateOnly.Text = "T&ranslate Only";
            this.buttonTranslateOnly.UseVisualStyleBackColor = true;
            this.buttonTranslateOnly.Click += new System.EventHandler(this.buttonTranslateOnly_Click);
            // 
            // labelTranslatePath
            // 
            this.labelTranslatePath.AutoSize = true;
            this.labelTranslatePath.Location = new System.Drawing.Point(26, 133);
            this.labelTranslatePath.Name = "labelTranslatePath";
            this.labelTranslatePath.Size = new System.Drawing.Size(130, 13);
            this.labelTranslatePath.TabIndex = 6;
            this.labelTranslatePath.Text = "Translate-only &output path";
            // 
            // textBoxReportPath
            // 
            this.textBoxReportPath.Location = new System.Drawing.Point(26, 94);
            this.textBoxReportPath.Name = "textBoxReportPath";
            this.textBoxReportPath.Size = new System.Drawing.Size(340, 20);
            this.textBoxReportPath.TabIndex = 4;
            // 
            // buttonBrowseReport
            // 
            this.buttonBrowseReport.Location = new System.Drawing.Point(387, 92);
            this.buttonBrowseReport.Name = "buttonBrowseReport";
            this.buttonBrowseReport.Size = new System.Drawing.Size(27, 23);
            this.buttonBrowseReport.TabIndex = 5;
            this.buttonBrowseReport.Text = "..";
            this.buttonBrowseReport.UseVisualStyleBackColor = true;
            this.buttonBrowseReport.Click += new System.EventHandler(this.buttonBrowseReport_Click);
            // 
            // buttonBrowseTranslatePath
            // 
            this.buttonBrowseTranslatePath.Location = new System.Drawing.Point(387, 147);
            this.buttonBrowseTranslatePath.Name = "buttonBrowseTranslatePath";
            this.buttonBrowseTranslatePath.Size = new System.Drawing.Size(27, 23);
            this.buttonBrowseTranslatePath.TabIndex = 8;
            this.buttonBrowseTranslatePath.Text = "..";
            this.buttonBrowseTranslatePath.UseVisualStyleBackColor = true;
            this.buttonBrowseTranslatePath.Click += new System.EventHandler(this.buttonBrowseTranslatePath_Click);
            // 
            // textBoxTranslatePath
            // 
            this.textBoxTranslatePath.Location = new System.Drawing.Point(26, 149);
            this.textBoxTranslatePath.Name = "textBoxTranslatePath";
            this.textBoxTranslatePath.Size = new System.Drawing.Size(340, 20);
            this.textBoxTranslatePath.TabIndex = 7;
            // 
            // checkBoxLandscape
            // 
            this.checkBoxLandscape.AutoSize = true;
            this.checkBoxLandscape.Location = new System.Drawing.Point(26, 184);
            this.checkBoxLandscape.Name = "checkBoxLandscape";
            this.checkBoxLandscape.Size = new System.Drawing.Size(79, 17);
            this.checkBoxLandscape.TabIndex = 9;
            this.checkBoxLandscape.Text = "&Landscape";
            this.checkBoxLandscape.UseVisualStyleBackColor = true;
            // 
            // checkBoxExcludeHeader
            // 
            this.checkBoxExcludeHeader.AutoSize = true;
            this.checkBoxExcludeHeader.Location = new System.Drawing.Point(26, 207);
            this.checkBoxExcludeHeader.Name = "checkBoxExcludeHeader";
            this.checkBoxExcludeHeader.Size = new System.Drawing.Size(102, 17);
            this.checkBoxExcludeHeader.TabIndex = 10;
            this.checkBoxExcludeHeader.Text = "Exclude &Header";
            this.checkBoxExcludeHeader.UseVisualStyleBackColor = true;
            // 
            // checkBoxExcludeFooter
            // 
            this.checkBoxExcludeFooter.AutoSize = true;
            this.checkBoxExcludeFooter.Location = new System.Drawing.Point(26, 230);
            this.checkBoxExcludeFooter.Name = "checkBoxExcludeFooter";
            this.checkBoxExcludeFooter.Size = new System.Drawing.Size(97, 17);
            this.checkBoxExcludeFooter.TabIndex = 11;
            this.checkBoxExcludeFooter.Text = "Exclude &Footer";
            this.checkBoxExcludeFooter.UseVisualStyleBackColor = true;
            // 
            // comboBoxPageSize
            // 
            this.comboBoxPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPageSize.FormattingEnabled = true;
            this.comboBoxPageSize.Location = new System.Drawing.Point(293, 203);
            this.comboBoxPageSize.Name = "comboBoxPageSize";
            this.comboBoxPageSize.Size = new System.Drawing.Size(121, 21);
            this.comboBoxPageSize.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(290, 188);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Page size";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 298);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxPageSize);
            this.Controls.Add(this.checkBoxExcludeFooter);
            this.Controls.Add(this.checkBoxExcludeHeader);
            this.Controls.Add(this.checkBoxLandscape);
            this.Controls.Add(this.buttonBrowseTranslatePath);
            this.Controls.Add(this.textBoxTranslatePath);
            this.Controls.Add(this.labelTranslatePath);
            this.Controls.Add(this.buttonTranslateOnly);
            this.Controls.Add(this.buttonGeneratePDF);
            this.Controls.Add(this.buttonBrowseReport);
            this.Controls.Add(this.textBoxReportPath);
            this.Controls.Add(this.labelReportPath);
            this.Controls.Add(this.buttonBrowseTemplate);
            this.Controls.Add(this.textBoxTemplatePath);
            this.Controls.Add(this.labelTemplatePath);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "XSL Template Tool";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelTemplatePath;
        private System.Windows.Forms.TextBox textBoxTemplatePath;
        private System.Windows.Forms.Button buttonBrowseTemplate;
        private System.Windows.Forms.Label labelReportPath;
        private System.Windows.Forms.Button buttonGeneratePDF;
        private System.Windows.Forms.Button buttonTranslateOnly;
        private System.Windows.Forms.Label labelTranslatePath;
        private System.Windows.Forms.TextBox textBoxReportPath;
        private System.Windows.Forms.Button buttonBrowseReport;
        private System.Windows.Forms.Button buttonBrowseTranslatePath;
        private System.Windows.Forms.TextBox textBoxTranslatePath;
        private System.Windows.Forms.CheckBox checkBoxLandscape;
        private System.Windows.Forms.CheckBox checkBoxExcludeHeader;
        private System.Windows.Forms.CheckBox checkBoxExcludeFooter;
        private System.Windows.Forms.ComboBox comboBoxPageSize;
        private System.Windows.Forms.Label label1;
    }
}
