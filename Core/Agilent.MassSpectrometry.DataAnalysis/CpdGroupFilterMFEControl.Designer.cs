namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Class that defines a compound group MFE filter control.
    /// </summary>
    public partial class CpdGroupFilterMFEControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Release resources
        /// </summary>
        /// <param name="disposing">
        /// Flag to indicate whether dispose was called
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null ))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Renders the region of the dialog where controls are located 
        /// </summary>
        private void InitializeComponent()
        {
            this.gbMFEFilters = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbScoreMFE = new System.Windows.Forms.CheckBox();
            this.tbHeightAbs = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbScoreMFE = new System.Windows.Forms.TextBox();
            this.cbHeightAbs = new System.Windows.Forms.CheckBox();
            this.m_lblQualityScoreGreaterThanEqual = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbHeightRel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbHeightRel = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbLargestNCpds = new System.Windows.Forms.CheckBox();
            this.tbLargestNCpds = new System.Windows.Forms.TextBox();
            this.gbFrequency = new System.Windows.Forms.GroupBox();
            this.ddlFrequencyMode = new System.Windows.Forms.ComboBox();
            this.lbRequireAtLeast = new System.Windows.Forms.Label();
            this.rbEachSampleGroup = new System.Windows.Forms.RadioButton();
            this.rbAtLeastOneSampleGroup = new System.Windows.Forms.RadioButton();
            this.rbAllSamples = new System.Windows.Forms.RadioButton();
            this.tbFrequency = new System.Windows.Forms.TextBox();
            this.gbGlobal = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.gbMFEFilters.SuspendLayout();
            this.gbFrequency.SuspendLayout();
            this.gbGlobal.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMFEFilters
            // 
            this.gbMFEFilters.Controls.Add(this.label3);
            this.gbMFEFilters.Controls.Add(this.cbScoreMFE);
            this.gbMFEFilters.Controls.Add(this.tbHeightAbs);
            this.gbMFEFilters.Controls.Add(this.label4);
            this.gbMFEFilters.Controls.Add(this.tbScoreMFE);
            this.gbMFEFilters.Controls.Add(this.cbHeightAbs);
            this.gbMFEFilters.Controls.Add(this.m_lblQualityScoreGreaterThanEqual);
            this.gbMFEFilters.Controls.Add(this.label2);
            this.gbMFEFilters.Controls.Add(this.tbHeightRel);
            this.gbMFEFilters.Controls.Add(this.label1);
            this.gbMFEFilters.Controls.Add(this.cbHeightRel);
            this.gbMFEFilters.Location = new System.Drawing.Point(3, 3);
            this.gbMFEFilters.Name = "gbMFEFilters";
            this.gbMFEFilters.Size = new System.Drawing.Size(394, 98);
            this.gbMFEFilters.TabIndex = 21;
            this.gbMFEFilters.TabStop = false;
            this.gbMFEFilters.Text = "MFE filters";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(283, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "counts";
            // 
            // cbScoreMFE
            // 
            this.cbScoreMFE.AutoSize = true;
            this.cbScoreMFE.Checked = true;
            this.cbScoreMFE.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbScoreMFE.Location = new System.Drawing.Point(6, 71);
            this.cbScoreMFE.Name = "cbScoreMFE";
            this.cbScoreMFE.Size = new System.Drawing.Size(85, 17);
            this.cbScoreMFE.TabIndex = 19;
            this.cbScoreMFE.Text = "Score (MFE)";
            this.cbScoreMFE.UseVisualStyleBackColor = true;
            // 
            // tbHeightAbs
            // 
            this.tbHeightAbs.Location = new System.Drawing.Point(188, 43);
            this.tbHeightAbs.Name = "tbHeightAbs";
            this.tbHeightAbs.Size = new System.Drawing.Size(80, 20);
            this.tbHeightAbs.TabIndex = 7;
            this.tbHeightAbs.Text = "20000";
            this.tbHeightAbs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(158, 46);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(19, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = ">=";
            // 
            // tbScoreMFE
            // 
            this.tbScoreMFE.Location = new System.Drawing.Point(188, 69);
            this.tbScoreMFE.Name = "tbScoreMFE";
            this.tbScoreMFE.Size = new System.Drawing.Size(80, 20);
            this.tbScoreMFE.TabIndex = 15;
            this.tbScoreMFE.Text = "80";
            this.tbScoreMFE.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cbHeightAbs
            // 
            this.cbHeightAbs.AutoSize = true;
            this.cbHeightAbs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbHeightAbs.Location = new System.Drawing.Point(6, 45);
            this.cbHeightAbs.Name = "cbHeightAbs";
            this.cbHeightAbs.Size = new System.Drawing.Size(99, 17);
            this.cbHeightAbs.TabIndex = 5;
            this.cbHeightAbs.Text = "Absolute height";
            this.cbHeightAbs.UseVisualStyleBackColor = true;
            // 
            // m_lblQualityScoreGreaterThanEqual
            // 
            this.m_lblQualityScoreGreaterThanEqual.AutoSize = true;
            this.m_lblQualityScoreGreaterThanEqual.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblQualityScoreGreaterThanEqual.Location = new System.Drawing.Point(158, 72);
            this.m_lblQualityScoreGreaterThanEqual.Name = "m_lblQualityScoreGreaterThanEqual";
            this.m_lblQualityScoreGreaterThanEqual.Size = new System.Drawing.Size(19, 13);
            this.m_lblQualityScoreGreaterThanEqual.TabIndex = 14;
            this.m_lblQualityScoreGreaterThanEqual.Text = ">=";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(283, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "%";
            // 
            // tbHeightRel
            // 
            this.tbHeightRel.Location = new System.Drawing.Point(188, 17);
            this.tbHeightRel.Name = "tbHeightRel";
            this.tbHeightRel.Size = new System.Drawing.Size(80, 20);
            this.tbHeightRel.TabIndex = 3;
            this.tbHeightRel.Text = "2.5";
            this.tbHeightRel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(158, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(19, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = ">=";
            // 
            // cbHeightRel
            // 
            this.cbHeightRel.AutoSize = true;
            this.cbHeightRel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbHeightRel.Location = new System.Drawing.Point(6, 19);
            this.cbHeightRel.Name = "cbHeightRel";
            this.cbHeightRel.Size = new System.Drawing.Size(97, 17);
            this.cbHeightRel.TabIndex = 1;
            this.cbHeightRel.Text = "Relative height";
            this.cbHeightRel.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(282, 20);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(98, 13);
            this.label9.TabIndex = 37;
            this.label9.Text = "compound group(s)";
            // 
            // cbLargestNCpds
            // 
            this.cbLargestNCpds.AutoSize = true;
            this.cbLargestNCpds.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbLargestNCpds.Location = new System.Drawing.Point(5, 19);
            this.cbLargestNCpds.Name = "cbLargestNCpds";
            this.cbLargestNCpds.Size = new System.Drawing.Size(111, 17);
            this.cbLargestNCpds.TabIndex = 35;
            this.cbLargestNCpds.Text = "Limit to the largest";
            this.cbLargestNCpds.UseVisualStyleBackColor = true;
            // 
            // tbLargestNCpds
            // 
            this.tbLargestNCpds.Location = new System.Drawing.Point(187, 17);
            this.tbLargestNCpds.Name = "tbLargestNCpds";
            this.tbLargestNCpds.Size = new System.Drawing.Size(80, 20);
            this.tbLargestNCpds.TabIndex = 36;
            this.tbLargestNCpds.Text = "100";
            this.tbLargestNCpds.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // gbFrequency
            // 
            this.gbFrequency.Controls.Add(this.ddlFrequencyMode);
            this.gbFrequency.Controls.Add(this.lbRequireAtLeast);
            this.gbFrequency.Controls.Add(this.rbEachSampleGroup);
            this.gbFrequency.Controls.Add(this.rbAtLeastOneSampleGroup);
            this.gbFrequency.Controls.Add(this.rbAllSamples);
            this.gbFrequency.Controls.Add(this.tbFrequency);
            this.gbFrequency.Location = new System.Drawing.Point(3, 107);
            this.gbFrequency.Name = "gbFrequency";
            this.gbFrequency.Size = new System.Drawing.Size(394, 142);
            this.gbFrequency.TabIndex = 22;
            this.gbFrequency.TabStop = false;
            this.gbFrequency.Text = "Minimum filter matches";
            // 
            // ddlFrequencyMode
            // 
            this.ddlFrequencyMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlFrequencyMode.FormattingEnabled = true;
            this.ddlFrequencyMode.Items.AddRange(new object[] {
            "file(s)",
            "% of file(s)"});
            this.ddlFrequencyMode.Location = new System.Drawing.Point(93, 40);
            this.ddlFrequencyMode.Name = "ddlFrequencyMode";
            this.ddlFrequencyMode.Size = new System.Drawing.Size(78, 21);
            this.ddlFrequencyMode.TabIndex = 9;
            // 
            // lbRequireAtLeast
            // 
            this.lbRequireAtLeast.AutoSize = true;
            this.lbRequireAtLeast.Location = new System.Drawing.Point(6, 21);
            this.lbRequireAtLeast.Name = "lbRequireAtLeast";
            this.lbRequireAtLeast.Size = new System.Drawing.Size(333, 13);
            this.lbRequireAtLeast.TabIndex = 7;
            this.lbRequireAtLeast.Text = "A compound must satisfy the checked MFE filter conditions in at least";
            // 
            // rbEachSampleGroup
            // 
            this.rbEachSampleGroup.AutoSize = true;
            this.rbEachSampleGroup.Location = new System.Drawing.Point(28, 113);
            this.rbEachSampleGroup.Name = "rbEachSampleGroup";
            this.rbEachSampleGroup.Size = new System.Drawing.Size(126, 17);
            this.rbEachSampleGroup.TabIndex = 12;
            this.rbEachSampleGroup.TabStop = true;
            this.rbEachSampleGroup.Text = "in each sample group";
            this.rbEachSampleGroup.UseVisualStyleBackColor = true;
            // 
            // rbAtLeastOneSampleGroup
            // 
            this.rbAtLeastOneSampleGroup.AutoSize = true;
            this.rbAtLeastOneSampleGroup.Checked = true;
            this.rbAtLeastOneSampleGroup.Location = new System.Drawing.Point(28, 90);
            this.rbAtLeastOneSampleGroup.Name = "rbAtLeastOneSampleGroup";
            this.rbAtLeastOneSampleGroup.Size = new System.Drawing.Size(157, 17);
            this.rbAtLeastOneSampleGroup.TabIndex = 11;
            this.rbAtLeastOneSampleGroup.TabStop = true;
            this.rbAtLeastOneSampleGroup.Text = "in at least one sample group";
            this.rbAtLeastOneSampleGroup.UseVisualStyleBackColor = true;
            // 
            // rbAllSamples
            // 
            this.rbAllSamples.AutoSize = true;
            this.rbAllSamples.Location = new System.Drawing.Point(28, 67);
            this.rbAllSamples.Name = "rbAllSamples";
            this.rbAllSamples.Size = new System.Drawing.Size(132, 17);
            this.rbAllSamples.TabIndex = 10;
            this.rbAllSamples.TabStop = true;
            this.rbAllSamples.Text = "across all sample file(s)";
            this.rbAllSamples.UseVisualStyleBackColor = true;
            // 
            // tbFrequency
            // 
            this.tbFrequency.Location = new System.Drawing.Point(28, 40);
            this.tbFrequency.Name = "tbFrequency";
            this.tbFrequency.Size = new System.Drawing.Size(47, 20);
            this.tbFrequency.TabIndex = 8;
            this.tbFrequency.Text = "2";
            this.tbFrequency.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // gbGlobal
            // 
            this.gbGlobal.Controls.Add(this.label9);
            this.gbGlobal.Controls.Add(this.cbLargestNCpds);
            this.gbGlobal.Controls.Add(this.tbLargestNCpds);
            this.gbGlobal.Location = new System.Drawing.Point(3, 255);
            this.gbGlobal.Name = "gbGlobal";
            this.gbGlobal.Size = new System.Drawing.Size(394, 48);
            this.gbGlobal.TabIndex = 23;
            this.gbGlobal.TabStop = false;
            this.gbGlobal.Text = "Global filters";
            // 
            // CpdGroupFilterMFEControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbGlobal);
            this.Controls.Add(this.gbFrequency);
            this.Controls.Add(this.gbMFEFilters);
            this.Name = "CpdGroupFilterMFEControl";
            this.Size = new System.Drawing.Size(400, 400);
            this.Controls.SetChildIndex(this.gbMFEFilters, 0);
            this.Controls.SetChildIndex(this.gbFrequency, 0);
            this.Controls.SetChildIndex(this.gbGlobal, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.gbMFEFilters.ResumeLayout(false);
            this.gbMFEFilters.PerformLayout();
            this.gbFrequency.ResumeLayout(false);
            this.gbFrequency.PerformLayout();
            this.gbGlobal.ResumeLayout(false);
            this.gbGlobal.PerformLayout();
            this.ResumeLayout(false);

        }

        // dialog variables
        // the search constraint UI controls
           // All controls from the MFE tab

           private System.Windows.Forms.GroupBox gbMFEFilters;
           private System.Windows.Forms.Label label3;
           private System.Windows.Forms.CheckBox cbScoreMFE;
           private System.Windows.Forms.TextBox tbHeightAbs;
           private System.Windows.Forms.Label label4;
           private System.Windows.Forms.TextBox tbScoreMFE;
           private System.Windows.Forms.CheckBox cbHeightAbs;
           private System.Windows.Forms.Label m_lblQualityScoreGreaterThanEqual;
           private System.Windows.Forms.Label label2;
           private System.Windows.Forms.TextBox tbHeightRel;
           private System.Windows.Forms.Label label1;
           private System.Windows.Forms.CheckBox cbHeightRel;
           private System.Windows.Forms.Label label9;
           private System.Windows.Forms.CheckBox cbLargestNCpds;
           private System.Windows.Forms.TextBox tbLargestNCpds;
           private System.Windows.Forms.GroupBox gbFrequency;
           private System.Windows.Forms.ComboBox ddlFrequencyMode;
           private System.Windows.Forms.Label lbRequireAtLeast;
           private System.Windows.Forms.RadioButton rbEachSampleGroup;
           private System.Windows.Forms.RadioButton rbAtLeastOneSampleGroup;
           private System.Windows.Forms.RadioButton rbAllSamples;
           private System.Windows.Forms.TextBox tbFrequency;
           private System.Windows.Forms.GroupBox gbGlobal;
    }
}
