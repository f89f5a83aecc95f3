namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class CpdGroupFilterTargetedControl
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
            this.rbEachSampleGroup = new System.Windows.Forms.RadioButton();
            this.rbAllSamples = new System.Windows.Forms.RadioButton();
            this.rbAtLeastOneSampleGroup = new System.Windows.Forms.RadioButton();
            this.gbFrequency = new System.Windows.Forms.GroupBox();
            this.ddlFrequencyMode = new System.Windows.Forms.ComboBox();
            this.lbRequireAtLeast = new System.Windows.Forms.Label();
            this.tbFrequency = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.gbFbFFilters = new System.Windows.Forms.GroupBox();
            this.tbHeightAbs = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cbHeightAbs = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbHeightRel = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cbHeightRel = new System.Windows.Forms.CheckBox();
            this.cbScoreTgt = new System.Windows.Forms.CheckBox();
            this.tbScoreTgt = new System.Windows.Forms.TextBox();
            this.gbGlobal = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbLargestNCpds = new System.Windows.Forms.CheckBox();
            this.tbLargestNCpds = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.gbFrequency.SuspendLayout();
            this.gbFbFFilters.SuspendLayout();
            this.gbGlobal.SuspendLayout();
            this.SuspendLayout();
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
            this.gbFrequency.TabIndex = 19;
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
            this.lbRequireAtLeast.Size = new System.Drawing.Size(385, 13);
            this.lbRequireAtLeast.TabIndex = 7;
            this.lbRequireAtLeast.Text = "A compound must satisfy the checked Find by Formula filter conditions in at least" +
                "";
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
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(158, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(19, 13);
            this.label7.TabIndex = 17;
            this.label7.Text = ">=";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label10.Location = new System.Drawing.Point(283, 46);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(39, 13);
            this.label10.TabIndex = 31;
            this.label10.Text = "counts";
            // 
            // gbFbFFilters
            // 
            this.gbFbFFilters.Controls.Add(this.label10);
            this.gbFbFFilters.Controls.Add(this.tbHeightAbs);
            this.gbFbFFilters.Controls.Add(this.label11);
            this.gbFbFFilters.Controls.Add(this.cbHeightAbs);
            this.gbFbFFilters.Controls.Add(this.label12);
            this.gbFbFFilters.Controls.Add(this.tbHeightRel);
            this.gbFbFFilters.Controls.Add(this.label13);
            this.gbFbFFilters.Controls.Add(this.cbHeightRel);
            this.gbFbFFilters.Controls.Add(this.cbScoreTgt);
            this.gbFbFFilters.Controls.Add(this.tbScoreTgt);
            this.gbFbFFilters.Controls.Add(this.label7);
            this.gbFbFFilters.Location = new System.Drawing.Point(3, 3);
            this.gbFbFFilters.Name = "gbFbFFilters";
            this.gbFbFFilters.Size = new System.Drawing.Size(394, 98);
            this.gbFbFFilters.TabIndex = 18;
            this.gbFbFFilters.TabStop = false;
            this.gbFbFFilters.Text = "Find by Formula filters";
            // 
            // tbHeightAbs
            // 
            this.tbHeightAbs.Location = new System.Drawing.Point(188, 43);
            this.tbHeightAbs.Name = "tbHeightAbs";
            this.tbHeightAbs.Size = new System.Drawing.Size(80, 20);
            this.tbHeightAbs.TabIndex = 3;
            this.tbHeightAbs.Text = "1000";
            this.tbHeightAbs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(158, 46);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(19, 13);
            this.label11.TabIndex = 29;
            this.label11.Text = ">=";
            // 
            // cbHeightAbs
            // 
            this.cbHeightAbs.AutoSize = true;
            this.cbHeightAbs.Checked = true;
            this.cbHeightAbs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbHeightAbs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbHeightAbs.Location = new System.Drawing.Point(6, 45);
            this.cbHeightAbs.Name = "cbHeightAbs";
            this.cbHeightAbs.Size = new System.Drawing.Size(99, 17);
            this.cbHeightAbs.TabIndex = 2;
            this.cbHeightAbs.Text = "Absolute height";
            this.cbHeightAbs.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label12.Location = new System.Drawing.Point(283, 20);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(15, 13);
            this.label12.TabIndex = 27;
            this.label12.Text = "%";
            // 
            // tbHeightRel
            // 
            this.tbHeightRel.Location = new System.Drawing.Point(188, 17);
            this.tbHeightRel.Name = "tbHeightRel";
            this.tbHeightRel.Size = new System.Drawing.Size(80, 20);
            this.tbHeightRel.TabIndex = 1;
            this.tbHeightRel.Text = "2.5";
            this.tbHeightRel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label13.Location = new System.Drawing.Point(158, 20);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(19, 13);
            this.label13.TabIndex = 25;
            this.label13.Text = ">=";
            // 
            // cbHeightRel
            // 
            this.cbHeightRel.AutoSize = true;
            this.cbHeightRel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbHeightRel.Location = new System.Drawing.Point(6, 19);
            this.cbHeightRel.Name = "cbHeightRel";
            this.cbHeightRel.Size = new System.Drawing.Size(97, 17);
            this.cbHeightRel.TabIndex = 0;
            this.cbHeightRel.Text = "Relative height";
            this.cbHeightRel.UseVisualStyleBackColor = true;
            // 
            // cbScoreTgt
            // 
            this.cbScoreTgt.AutoSize = true;
            this.cbScoreTgt.Checked = true;
            this.cbScoreTgt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbScoreTgt.Location = new System.Drawing.Point(6, 71);
            this.cbScoreTgt.Name = "cbScoreTgt";
            this.cbScoreTgt.Size = new System.Drawing.Size(79, 17);
            this.cbScoreTgt.TabIndex = 4;
            this.cbScoreTgt.Text = "Score (Tgt)";
            this.cbScoreTgt.UseVisualStyleBackColor = true;
            // 
            // tbScoreTgt
            // 
            this.tbScoreTgt.Location = new System.Drawing.Point(188, 69);
            this.tbScoreTgt.Name = "tbScoreTgt";
            this.tbScoreTgt.Size = new System.Drawing.Size(80, 20);
            this.tbScoreTgt.TabIndex = 5;
            this.tbScoreTgt.Text = "75";
            this.tbScoreTgt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // gbGlobal
            // 
            this.gbGlobal.Controls.Add(this.label9);
            this.gbGlobal.Controls.Add(this.cbLargestNCpds);
            this.gbGlobal.Controls.Add(this.tbLargestNCpds);
            this.gbGlobal.Location = new System.Drawing.Point(3, 255);
            this.gbGlobal.Name = "gbGlobal";
            this.gbGlobal.Size = new System.Drawing.Size(394, 48);
            this.gbGlobal.TabIndex = 24;
            this.gbGlobal.TabStop = false;
            this.gbGlobal.Text = "Global filters";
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
            // CpdGroupFilterTargetedControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbGlobal);
            this.Controls.Add(this.gbFrequency);
            this.Controls.Add(this.gbFbFFilters);
            this.Name = "CpdGroupFilterTargetedControl";
            this.Size = new System.Drawing.Size(400, 400);
            this.Controls.SetChildIndex(this.gbFbFFilters, 0);
            this.Controls.SetChildIndex(this.gbFrequency, 0);
            this.Controls.SetChildIndex(this.gbGlobal, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.gbFrequency.ResumeLayout(false);
            this.gbFrequency.PerformLayout();
            this.gbFbFFilters.ResumeLayout(false);
            this.gbFbFFilters.PerformLayout();
            this.gbGlobal.ResumeLayout(false);
            this.gbGlobal.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton rbEachSampleGroup;
        private System.Windows.Forms.RadioButton rbAllSamples;
        private System.Windows.Forms.RadioButton rbAtLeastOneSampleGroup;
        private System.Windows.Forms.GroupBox gbFrequency;
        private System.Windows.Forms.TextBox tbFrequency;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.GroupBox gbFbFFilters;
        private System.Windows.Forms.TextBox tbHeightAbs;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox cbHeightAbs;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbHeightRel;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox cbHeightRel;
        private System.Windows.Forms.CheckBox cbScoreTgt;
        private System.Windows.Forms.TextBox tbScoreTgt;
        private System.Windows.Forms.Label lbRequireAtLeast;
        private System.Windows.Forms.ComboBox ddlFrequencyMode;
        private System.Windows.Forms.GroupBox gbGlobal;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox cbLargestNCpds;
        private System.Windows.Forms.TextBox tbLargestNCpds;
 
    }
}
