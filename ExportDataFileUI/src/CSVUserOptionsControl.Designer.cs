namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class CSVUserOptionsControl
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
            this.m_GrpOverwriteFiles = new System.Windows.Forms.GroupBox();
            this.m_OptionAlwaysOverwrite = new System.Windows.Forms.RadioButton();
            this.m_OptionAskToOverwrite = new System.Windows.Forms.RadioButton();
            this.m_GrpDataFileCreation = new System.Windows.Forms.GroupBox();
            this.m_ButtonBrowse = new System.Windows.Forms.Button();
            this.m_TxtLocation = new System.Windows.Forms.TextBox();
            this.m_OptionDifferentLocation = new System.Windows.Forms.RadioButton();
            this.m_OptionSameLocation = new System.Windows.Forms.RadioButton();
            this.m_TxtMaxPkCount = new System.Windows.Forms.TextBox();
            this.m_FolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.m_GrpBoxExportDataFormat = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_ChkBoxProfileAbsThreshold = new System.Windows.Forms.CheckBox();
            this.m_TxtProfileAbsThreshold = new System.Windows.Forms.TextBox();
            this.m_OptionPeakOnly = new System.Windows.Forms.RadioButton();
            this.m_OptionProfileOnly = new System.Windows.Forms.RadioButton();
            this.m_GrpProfileToPeak = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxAbsThreshold = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_ChkBoxPctThreshold = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_ChkBoxLimitPeakCount = new System.Windows.Forms.CheckBox();
            this.m_TxtPctThreshold = new System.Windows.Forms.TextBox();
            this.m_TxtAbsThreshold = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_MSLevelCombo = new System.Windows.Forms.ComboBox();
            this.m_MSLbl = new System.Windows.Forms.Label();
            this.m_ChkBoxMZFilter = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.m_TxtMZFilter = new System.Windows.Forms.TextBox();
            this.m_ChkBoxRTFilter = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_TxtRTFilter = new System.Windows.Forms.TextBox();
            this.m_ExportTypeLbl = new System.Windows.Forms.Label();
            this.m_DelimiterCombo = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_FileTypeCombo = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_GrpOverwriteFiles.SuspendLayout();
            this.m_GrpDataFileCreation.SuspendLayout();
            this.m_GrpBoxExportDataFormat.SuspendLayout();
            this.m_GrpProfileToPeak.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GrpOverwriteFiles
            // 
            this.m_GrpOverwriteFiles.Controls.Add(this.m_OptionAlwaysOverwrite);
            this.m_GrpOverwriteFiles.Controls.Add(this.m_OptionAskToOverwrite);
            this.m_GrpOverwriteFiles.Location = new System.Drawing.Point(3, 119);
            this.m_GrpOverwriteFiles.Name = "m_GrpOverwriteFiles";
            this.m_GrpOverwriteFiles.Size = new System.Drawing.Size(395, 111);
            this.m_GrpOverwriteFiles.TabIndex = 5;
            this.m_GrpOverwriteFiles.TabStop = false;
            this.m_GrpOverwriteFiles.Text = "Overwrite files";
            // 
            // m_OptionAlwaysOverwrite
            // 
            this.m_OptionAlwaysOverwrite.AutoSize = true;
            this.m_OptionAlwaysOverwrite.Location = new System.Drawing.Point(9, 50);
            this.m_OptionAlwaysOverwrite.Name = "m_OptionAlwaysOverwrite";
            this.m_OptionAlwaysOverwrite.Size = new System.Drawing.Size(104, 17);
            this.m_OptionAlwaysOverwrite.TabIndex = 7;
            this.m_OptionAlwaysOverwrite.TabStop = true;
            this.m_OptionAlwaysOverwrite.Text = "Always overwrite";
            this.m_OptionAlwaysOverwrite.UseVisualStyleBackColor = true;
            // 
            // m_OptionAskToOverwrite
            // 
            this.m_OptionAskToOverwrite.AutoSize = true;
            this.m_OptionAskToOverwrite.Location = new System.Drawing.Point(9, 21);
            this.m_OptionAskToOverwrite.Name = "m_OptionAskToOverwrite";
            this.m_OptionAskToOverwrite.Size = new System.Drawing.Size(145, 17);
            this.m_OptionAskToOverwrite.TabIndex = 6;
            this.m_OptionAskToOverwrite.TabStop = true;
            this.m_OptionAskToOverwrite.Text = "Prompt before overwriting";
            this.m_OptionAskToOverwrite.UseVisualStyleBackColor = true;
            // 
            // m_GrpDataFileCreation
            // 
            this.m_GrpDataFileCreation.Controls.Add(this.m_ButtonBrowse);
            this.m_GrpDataFileCreation.Controls.Add(this.m_TxtLocation);
            this.m_GrpDataFileCreation.Controls.Add(this.m_OptionDifferentLocation);
            this.m_GrpDataFileCreation.Controls.Add(this.m_OptionSameLocation);
            this.m_GrpDataFileCreation.Location = new System.Drawing.Point(3, 29);
            this.m_GrpDataFileCreation.Name = "m_GrpDataFileCreation";
            this.m_GrpDataFileCreation.Size = new System.Drawing.Size(395, 89);
            this.m_GrpDataFileCreation.TabIndex = 0;
            this.m_GrpDataFileCreation.TabStop = false;
            this.m_GrpDataFileCreation.Text = "Output file creation";
            // 
            // m_ButtonBrowse
            // 
            this.m_ButtonBrowse.Enabled = false;
            this.m_ButtonBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ButtonBrowse.Location = new System.Drawing.Point(355, 50);
            this.m_ButtonBrowse.Name = "m_ButtonBrowse";
            this.m_ButtonBrowse.Size = new System.Drawing.Size(33, 25);
            this.m_ButtonBrowse.TabIndex = 4;
            this.m_ButtonBrowse.Text = "...";
            this.m_ButtonBrowse.UseVisualStyleBackColor = true;
            // 
            // m_TxtLocation
            // 
            this.m_TxtLocation.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_TxtLocation.Enabled = false;
            this.m_TxtLocation.Location = new System.Drawing.Point(90, 52);
            this.m_TxtLocation.Name = "m_TxtLocation";
            this.m_TxtLocation.Size = new System.Drawing.Size(247, 20);
            this.m_TxtLocation.TabIndex = 3;
            // 
            // m_OptionDifferentLocation
            // 
            this.m_OptionDifferentLocation.AutoSize = true;
            this.m_OptionDifferentLocation.Location = new System.Drawing.Point(9, 54);
            this.m_OptionDifferentLocation.Name = "m_OptionDifferentLocation";
            this.m_OptionDifferentLocation.Size = new System.Drawing.Size(78, 17);
            this.m_OptionDifferentLocation.TabIndex = 2;
            this.m_OptionDifferentLocation.TabStop = true;
            this.m_OptionDifferentLocation.Text = "At location:";
            this.m_OptionDifferentLocation.UseVisualStyleBackColor = true;
            // 
            // m_OptionSameLocation
            // 
            this.m_OptionSameLocation.AutoSize = true;
            this.m_OptionSameLocation.Location = new System.Drawing.Point(9, 21);
            this.m_OptionSameLocation.Name = "m_OptionSameLocation";
            this.m_OptionSameLocation.Size = new System.Drawing.Size(172, 17);
            this.m_OptionSameLocation.TabIndex = 1;
            this.m_OptionSameLocation.TabStop = true;
            this.m_OptionSameLocation.Text = "Same location as input data file";
            this.m_OptionSameLocation.UseVisualStyleBackColor = true;
            // 
            // m_TxtMaxPkCount
            // 
            this.m_TxtMaxPkCount.Location = new System.Drawing.Point(184, 76);
            this.m_TxtMaxPkCount.Name = "m_TxtMaxPkCount";
            this.m_TxtMaxPkCount.Size = new System.Drawing.Size(59, 20);
            this.m_TxtMaxPkCount.TabIndex = 27;
            this.m_TxtMaxPkCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_GrpBoxExportDataFormat
            // 
            this.m_GrpBoxExportDataFormat.Controls.Add(this.label3);
            this.m_GrpBoxExportDataFormat.Controls.Add(this.m_ChkBoxProfileAbsThreshold);
            this.m_GrpBoxExportDataFormat.Controls.Add(this.m_TxtProfileAbsThreshold);
            this.m_GrpBoxExportDataFormat.Controls.Add(this.m_OptionPeakOnly);
            this.m_GrpBoxExportDataFormat.Controls.Add(this.m_OptionProfileOnly);
            this.m_GrpBoxExportDataFormat.Location = new System.Drawing.Point(698, 29);
            this.m_GrpBoxExportDataFormat.Name = "m_GrpBoxExportDataFormat";
            this.m_GrpBoxExportDataFormat.Size = new System.Drawing.Size(337, 89);
            this.m_GrpBoxExportDataFormat.TabIndex = 17;
            this.m_GrpBoxExportDataFormat.TabStop = false;
            this.m_GrpBoxExportDataFormat.Text = "Profile mode data storage";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(256, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 13);
            this.label3.TabIndex = 25;
            this.label3.Text = "counts";
            // 
            // m_ChkBoxProfileAbsThreshold
            // 
            this.m_ChkBoxProfileAbsThreshold.AutoSize = true;
            this.m_ChkBoxProfileAbsThreshold.Location = new System.Drawing.Point(33, 40);
            this.m_ChkBoxProfileAbsThreshold.Name = "m_ChkBoxProfileAbsThreshold";
            this.m_ChkBoxProfileAbsThreshold.Size = new System.Drawing.Size(121, 17);
            this.m_ChkBoxProfileAbsThreshold.TabIndex = 19;
            this.m_ChkBoxProfileAbsThreshold.Text = "Above threshold >= ";
            this.m_ChkBoxProfileAbsThreshold.UseVisualStyleBackColor = true;
            // 
            // m_TxtProfileAbsThreshold
            // 
            this.m_TxtProfileAbsThreshold.Location = new System.Drawing.Point(184, 38);
            this.m_TxtProfileAbsThreshold.Name = "m_TxtProfileAbsThreshold";
            this.m_TxtProfileAbsThreshold.Size = new System.Drawing.Size(59, 20);
            this.m_TxtProfileAbsThreshold.TabIndex = 20;
            this.m_TxtProfileAbsThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_OptionPeakOnly
            // 
            this.m_OptionPeakOnly.AutoSize = true;
            this.m_OptionPeakOnly.Location = new System.Drawing.Point(9, 62);
            this.m_OptionPeakOnly.Name = "m_OptionPeakOnly";
            this.m_OptionPeakOnly.Size = new System.Drawing.Size(119, 17);
            this.m_OptionPeakOnly.TabIndex = 20;
            this.m_OptionPeakOnly.TabStop = true;
            this.m_OptionPeakOnly.Text = "Peak detected data";
            this.m_OptionPeakOnly.UseVisualStyleBackColor = true;
            // 
            // m_OptionProfileOnly
            // 
            this.m_OptionProfileOnly.AutoSize = true;
            this.m_OptionProfileOnly.Location = new System.Drawing.Point(9, 19);
            this.m_OptionProfileOnly.Name = "m_OptionProfileOnly";
            this.m_OptionProfileOnly.Size = new System.Drawing.Size(78, 17);
            this.m_OptionProfileOnly.TabIndex = 18;
            this.m_OptionProfileOnly.TabStop = true;
            this.m_OptionProfileOnly.Text = "Profile data";
            this.m_OptionProfileOnly.UseVisualStyleBackColor = true;
            // 
            // m_GrpProfileToPeak
            // 
            this.m_GrpProfileToPeak.Controls.Add(this.m_ChkBoxAbsThreshold);
            this.m_GrpProfileToPeak.Controls.Add(this.label1);
            this.m_GrpProfileToPeak.Controls.Add(this.m_ChkBoxPctThreshold);
            this.m_GrpProfileToPeak.Controls.Add(this.label2);
            this.m_GrpProfileToPeak.Controls.Add(this.m_ChkBoxLimitPeakCount);
            this.m_GrpProfileToPeak.Controls.Add(this.m_TxtPctThreshold);
            this.m_GrpProfileToPeak.Controls.Add(this.m_TxtAbsThreshold);
            this.m_GrpProfileToPeak.Controls.Add(this.m_TxtMaxPkCount);
            this.m_GrpProfileToPeak.Location = new System.Drawing.Point(698, 119);
            this.m_GrpProfileToPeak.Name = "m_GrpProfileToPeak";
            this.m_GrpProfileToPeak.Size = new System.Drawing.Size(337, 111);
            this.m_GrpProfileToPeak.TabIndex = 21;
            this.m_GrpProfileToPeak.TabStop = false;
            this.m_GrpProfileToPeak.Text = "Peak filter parameters";
            // 
            // m_ChkBoxAbsThreshold
            // 
            this.m_ChkBoxAbsThreshold.AutoSize = true;
            this.m_ChkBoxAbsThreshold.Location = new System.Drawing.Point(9, 22);
            this.m_ChkBoxAbsThreshold.Name = "m_ChkBoxAbsThreshold";
            this.m_ChkBoxAbsThreshold.Size = new System.Drawing.Size(172, 17);
            this.m_ChkBoxAbsThreshold.TabIndex = 22;
            this.m_ChkBoxAbsThreshold.Text = "Absolute peak filter height    >=";
            this.m_ChkBoxAbsThreshold.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(256, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "counts";
            // 
            // m_ChkBoxPctThreshold
            // 
            this.m_ChkBoxPctThreshold.AutoSize = true;
            this.m_ChkBoxPctThreshold.Location = new System.Drawing.Point(9, 50);
            this.m_ChkBoxPctThreshold.Name = "m_ChkBoxPctThreshold";
            this.m_ChkBoxPctThreshold.Size = new System.Drawing.Size(173, 17);
            this.m_ChkBoxPctThreshold.TabIndex = 24;
            this.m_ChkBoxPctThreshold.Text = "Relative peak filter height     >=";
            this.m_ChkBoxPctThreshold.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(256, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "% of base peak";
            // 
            // m_ChkBoxLimitPeakCount
            // 
            this.m_ChkBoxLimitPeakCount.AutoSize = true;
            this.m_ChkBoxLimitPeakCount.Location = new System.Drawing.Point(9, 78);
            this.m_ChkBoxLimitPeakCount.Name = "m_ChkBoxLimitPeakCount";
            this.m_ChkBoxLimitPeakCount.Size = new System.Drawing.Size(152, 17);
            this.m_ChkBoxLimitPeakCount.TabIndex = 26;
            this.m_ChkBoxLimitPeakCount.Text = "Maximum number of peaks";
            this.m_ChkBoxLimitPeakCount.UseVisualStyleBackColor = true;
            // 
            // m_TxtPctThreshold
            // 
            this.m_TxtPctThreshold.Location = new System.Drawing.Point(184, 48);
            this.m_TxtPctThreshold.Name = "m_TxtPctThreshold";
            this.m_TxtPctThreshold.Size = new System.Drawing.Size(59, 20);
            this.m_TxtPctThreshold.TabIndex = 25;
            this.m_TxtPctThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_TxtAbsThreshold
            // 
            this.m_TxtAbsThreshold.Location = new System.Drawing.Point(184, 20);
            this.m_TxtAbsThreshold.Name = "m_TxtAbsThreshold";
            this.m_TxtAbsThreshold.Size = new System.Drawing.Size(59, 20);
            this.m_TxtAbsThreshold.TabIndex = 23;
            this.m_TxtAbsThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_MSLevelCombo);
            this.groupBox1.Controls.Add(this.m_MSLbl);
            this.groupBox1.Controls.Add(this.m_ChkBoxMZFilter);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.m_TxtMZFilter);
            this.groupBox1.Controls.Add(this.m_ChkBoxRTFilter);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.m_TxtRTFilter);
            this.groupBox1.Location = new System.Drawing.Point(405, 119);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(286, 111);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Data filters";
            // 
            // m_MSLevelCombo
            // 
            this.m_MSLevelCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_MSLevelCombo.FormattingEnabled = true;
            this.m_MSLevelCombo.Location = new System.Drawing.Point(85, 20);
            this.m_MSLevelCombo.Name = "m_MSLevelCombo";
            this.m_MSLevelCombo.Size = new System.Drawing.Size(77, 21);
            this.m_MSLevelCombo.TabIndex = 12;
            // 
            // m_MSLbl
            // 
            this.m_MSLbl.AutoSize = true;
            this.m_MSLbl.Location = new System.Drawing.Point(6, 23);
            this.m_MSLbl.Name = "m_MSLbl";
            this.m_MSLbl.Size = new System.Drawing.Size(55, 13);
            this.m_MSLbl.TabIndex = 24;
            this.m_MSLbl.Text = "MS Level:";
            // 
            // m_ChkBoxMZFilter
            // 
            this.m_ChkBoxMZFilter.AutoSize = true;
            this.m_ChkBoxMZFilter.Location = new System.Drawing.Point(9, 50);
            this.m_ChkBoxMZFilter.Name = "m_ChkBoxMZFilter";
            this.m_ChkBoxMZFilter.Size = new System.Drawing.Size(95, 17);
            this.m_ChkBoxMZFilter.TabIndex = 13;
            this.m_ChkBoxMZFilter.Text = "Restrict m/z to";
            this.m_ChkBoxMZFilter.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(238, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(25, 13);
            this.label5.TabIndex = 17;
            this.label5.Text = "m/z";
            // 
            // m_TxtMZFilter
            // 
            this.m_TxtMZFilter.Location = new System.Drawing.Point(165, 48);
            this.m_TxtMZFilter.Name = "m_TxtMZFilter";
            this.m_TxtMZFilter.Size = new System.Drawing.Size(59, 20);
            this.m_TxtMZFilter.TabIndex = 14;
            this.m_TxtMZFilter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_ChkBoxRTFilter
            // 
            this.m_ChkBoxRTFilter.AutoSize = true;
            this.m_ChkBoxRTFilter.Location = new System.Drawing.Point(9, 78);
            this.m_ChkBoxRTFilter.Name = "m_ChkBoxRTFilter";
            this.m_ChkBoxRTFilter.Size = new System.Drawing.Size(140, 17);
            this.m_ChkBoxRTFilter.TabIndex = 15;
            this.m_ChkBoxRTFilter.Text = "Restrict retention time to";
            this.m_ChkBoxRTFilter.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(238, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "minutes";
            // 
            // m_TxtRTFilter
            // 
            this.m_TxtRTFilter.Location = new System.Drawing.Point(165, 76);
            this.m_TxtRTFilter.Name = "m_TxtRTFilter";
            this.m_TxtRTFilter.Size = new System.Drawing.Size(59, 20);
            this.m_TxtRTFilter.TabIndex = 16;
            this.m_TxtRTFilter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_ExportTypeLbl
            // 
            this.m_ExportTypeLbl.AutoSize = true;
            this.m_ExportTypeLbl.Location = new System.Drawing.Point(6, 56);
            this.m_ExportTypeLbl.Name = "m_ExportTypeLbl";
            this.m_ExportTypeLbl.Size = new System.Drawing.Size(73, 13);
            this.m_ExportTypeLbl.TabIndex = 24;
            this.m_ExportTypeLbl.Text = "With delimiter:";
            // 
            // m_DelimiterCombo
            // 
            this.m_DelimiterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_DelimiterCombo.FormattingEnabled = true;
            this.m_DelimiterCombo.Location = new System.Drawing.Point(85, 52);
            this.m_DelimiterCombo.Name = "m_DelimiterCombo";
            this.m_DelimiterCombo.Size = new System.Drawing.Size(77, 21);
            this.m_DelimiterCombo.TabIndex = 10;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_FileTypeCombo);
            this.groupBox2.Controls.Add(this.m_DelimiterCombo);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.m_ExportTypeLbl);
            this.groupBox2.Location = new System.Drawing.Point(405, 29);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(286, 89);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Export type";
            // 
            // m_FileTypeCombo
            // 
            this.m_FileTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_FileTypeCombo.FormattingEnabled = true;
            this.m_FileTypeCombo.Location = new System.Drawing.Point(85, 20);
            this.m_FileTypeCombo.Name = "m_FileTypeCombo";
            this.m_FileTypeCombo.Size = new System.Drawing.Size(195, 21);
            this.m_FileTypeCombo.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 13);
            this.label6.TabIndex = 24;
            this.label6.Text = "File type:";
            // 
            // CSVUserOptionsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_GrpBoxExportDataFormat);
            this.Controls.Add(this.m_GrpDataFileCreation);
            this.Controls.Add(this.m_GrpProfileToPeak);
            this.Controls.Add(this.m_GrpOverwriteFiles);
            this.Name = "CSVUserOptionsControl";
            this.Size = new System.Drawing.Size(1037, 233);
            this.m_GrpOverwriteFiles.ResumeLayout(false);
            this.m_GrpOverwriteFiles.PerformLayout();
            this.m_GrpDataFileCreation.ResumeLayout(false);
            this.m_GrpDataFileCreation.PerformLayout();
            this.m_GrpBoxExportDataFormat.ResumeLayout(false);
            this.m_GrpBoxExportDataFormat.PerformLayout();
            this.m_GrpProfileToPeak.ResumeLayout(false);
            this.m_GrpProfileToPeak.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_GrpDataFileCreation;
        private System.Windows.Forms.GroupBox m_GrpOverwriteFiles;
        private System.Windows.Forms.RadioButton m_OptionSameLocation;
        private System.Windows.Forms.RadioButton m_OptionDifferentLocation;
        private System.Windows.Forms.RadioButton m_OptionAlwaysOverwrite;
        private System.Windows.Forms.RadioButton m_OptionAskToOverwrite;
        private System.Windows.Forms.TextBox m_TxtLocation;
        private System.Windows.Forms.Button m_ButtonBrowse;
        private System.Windows.Forms.FolderBrowserDialog m_FolderBrowserDialog;
        private System.Windows.Forms.TextBox m_TxtMaxPkCount;
        private System.Windows.Forms.GroupBox m_GrpBoxExportDataFormat;
        private System.Windows.Forms.TextBox m_TxtPctThreshold;
        private System.Windows.Forms.TextBox m_TxtAbsThreshold;
        private System.Windows.Forms.CheckBox m_ChkBoxAbsThreshold;
        private System.Windows.Forms.CheckBox m_ChkBoxPctThreshold;
        private System.Windows.Forms.CheckBox m_ChkBoxLimitPeakCount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton m_OptionPeakOnly;
        private System.Windows.Forms.RadioButton m_OptionProfileOnly;
        private System.Windows.Forms.GroupBox m_GrpProfileToPeak;
        private System.Windows.Forms.CheckBox m_ChkBoxProfileAbsThreshold;
        private System.Windows.Forms.TextBox m_TxtProfileAbsThreshold;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox m_ChkBoxRTFilter;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox m_TxtRTFilter;
        private System.Windows.Forms.CheckBox m_ChkBoxMZFilter;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox m_TxtMZFilter;
        private System.Windows.Forms.Label m_MSLbl;
        private System.Windows.Forms.ComboBox m_MSLevelCombo;
        private System.Windows.Forms.Label m_ExportTypeLbl;
        private System.Windows.Forms.ComboBox m_DelimiterCombo;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox m_FileTypeCombo;
        private System.Windows.Forms.Label label6;
    }
}
