namespace Agilent.MassSpectrometry.DataAnalysis
{
  partial class SendToPCDLControl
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

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendToPCDLControl));
      this.m_annotFilterGrp = new System.Windows.Forms.GroupBox();
      this.m_formulaAnnotRadioBtn = new System.Windows.Forms.RadioButton();
      this.m_allPeaksRadioBtn = new System.Windows.Forms.RadioButton();
      this.m_mzSelectionGrp = new System.Windows.Forms.GroupBox();
      this.m_calcMzRadioBtn = new System.Windows.Forms.RadioButton();
      this.m_obsMzRadioBtn = new System.Windows.Forms.RadioButton();
      this.m_libSelGrp = new System.Windows.Forms.GroupBox();
      this.m_browseBtn = new System.Windows.Forms.Button();
      this.m_libraryText = new System.Windows.Forms.TextBox();
      this.m_libPathLabel = new System.Windows.Forms.Label();
      this.m_conflictResGrp = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.m_replaceRadioBtn = new System.Windows.Forms.RadioButton();
      this.m_skipRadioBtn = new System.Windows.Forms.RadioButton();
      this.m_groupBoxSpectrumFilter = new System.Windows.Forms.GroupBox();
      this.m_checkBoxBasePeakAbundanceFilter = new System.Windows.Forms.CheckBox();
      this.m_labelMinimumBasePeakAbundance = new System.Windows.Forms.Label();
      this.m_textBoxMinimumBasePeakAbundance = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.m_annotFilterGrp.SuspendLayout();
      this.m_mzSelectionGrp.SuspendLayout();
      this.m_libSelGrp.SuspendLayout();
      this.m_conflictResGrp.SuspendLayout();
      this.m_groupBoxSpectrumFilter.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_annotFilterGrp
      // 
      this.m_annotFilterGrp.Controls.Add(this.m_formulaAnnotRadioBtn);
      this.m_annotFilterGrp.Controls.Add(this.m_allPeaksRadioBtn);
      resources.ApplyResources(this.m_annotFilterGrp, "m_annotFilterGrp");
      this.m_annotFilterGrp.Name = "m_annotFilterGrp";
      this.m_annotFilterGrp.TabStop = false;
      // 
      // m_formulaAnnotRadioBtn
      // 
      resources.ApplyResources(this.m_formulaAnnotRadioBtn, "m_formulaAnnotRadioBtn");
      this.m_formulaAnnotRadioBtn.Name = "m_formulaAnnotRadioBtn";
      this.m_formulaAnnotRadioBtn.TabStop = true;
      this.m_formulaAnnotRadioBtn.UseVisualStyleBackColor = true;
      // 
      // m_allPeaksRadioBtn
      // 
      resources.ApplyResources(this.m_allPeaksRadioBtn, "m_allPeaksRadioBtn");
      this.m_allPeaksRadioBtn.Checked = true;
      this.m_allPeaksRadioBtn.Name = "m_allPeaksRadioBtn";
      this.m_allPeaksRadioBtn.TabStop = true;
      this.m_allPeaksRadioBtn.UseVisualStyleBackColor = true;
      // 
      // m_mzSelectionGrp
      // 
      this.m_mzSelectionGrp.Controls.Add(this.m_calcMzRadioBtn);
      this.m_mzSelectionGrp.Controls.Add(this.m_obsMzRadioBtn);
      resources.ApplyResources(this.m_mzSelectionGrp, "m_mzSelectionGrp");
      this.m_mzSelectionGrp.Name = "m_mzSelectionGrp";
      this.m_mzSelectionGrp.TabStop = false;
      // 
      // m_calcMzRadioBtn
      // 
      resources.ApplyResources(this.m_calcMzRadioBtn, "m_calcMzRadioBtn");
      this.m_calcMzRadioBtn.Name = "m_calcMzRadioBtn";
      this.m_calcMzRadioBtn.UseVisualStyleBackColor = true;
      // 
      // m_obsMzRadioBtn
      // 
      resources.ApplyResources(this.m_obsMzRadioBtn, "m_obsMzRadioBtn");
      this.m_obsMzRadioBtn.Checked = true;
      this.m_obsMzRadioBtn.Name = "m_obsMzRadioBtn";
      this.m_obsMzRadioBtn.TabStop = true;
      this.m_obsMzRadioBtn.UseVisualStyleBackColor = true;
      // 
      // m_libSelGrp
      // 
      this.m_libSelGrp.Controls.Add(this.m_browseBtn);
      this.m_libSelGrp.Controls.Add(this.m_libraryText);
      this.m_libSelGrp.Controls.Add(this.m_libPathLabel);
      resources.ApplyResources(this.m_libSelGrp, "m_libSelGrp");
      this.m_libSelGrp.Name = "m_libSelGrp";
      this.m_libSelGrp.TabStop = false;
      // 
      // m_browseBtn
      // 
      resources.ApplyResources(this.m_browseBtn, "m_browseBtn");
      this.m_browseBtn.Name = "m_browseBtn";
      this.m_browseBtn.UseVisualStyleBackColor = true;
      // 
      // m_libraryText
      // 
      resources.ApplyResources(this.m_libraryText, "m_libraryText");
      this.m_libraryText.Name = "m_libraryText";
      // 
      // m_libPathLabel
      // 
      resources.ApplyResources(this.m_libPathLabel, "m_libPathLabel");
      this.m_libPathLabel.Name = "m_libPathLabel";
      // 
      // m_conflictResGrp
      // 
      this.m_conflictResGrp.Controls.Add(this.label1);
      this.m_conflictResGrp.Controls.Add(this.m_replaceRadioBtn);
      this.m_conflictResGrp.Controls.Add(this.m_skipRadioBtn);
      resources.ApplyResources(this.m_conflictResGrp, "m_conflictResGrp");
      this.m_conflictResGrp.Name = "m_conflictResGrp";
      this.m_conflictResGrp.TabStop = false;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // m_replaceRadioBtn
      // 
      resources.ApplyResources(this.m_replaceRadioBtn, "m_replaceRadioBtn");
      this.m_replaceRadioBtn.Checked = true;
      this.m_replaceRadioBtn.Name = "m_replaceRadioBtn";
      this.m_replaceRadioBtn.TabStop = true;
      this.m_replaceRadioBtn.UseVisualStyleBackColor = true;
      // 
      // m_skipRadioBtn
      // 
      resources.ApplyResources(this.m_skipRadioBtn, "m_skipRadioBtn");
      this.m_skipRadioBtn.Name = "m_skipRadioBtn";
      this.m_skipRadioBtn.UseVisualStyleBackColor = true;
      // 
      // m_groupBoxSpectrumFilter
      // 
      this.m_groupBoxSpectrumFilter.Controls.Add(this.m_checkBoxBasePeakAbundanceFilter);
      this.m_groupBoxSpectrumFilter.Controls.Add(this.m_labelMinimumBasePeakAbundance);
      this.m_groupBoxSpectrumFilter.Controls.Add(this.m_textBoxMinimumBasePeakAbundance);
      resources.ApplyResources(this.m_groupBoxSpectrumFilter, "m_groupBoxSpectrumFilter");
      this.m_groupBoxSpectrumFilter.Name = "m_groupBoxSpectrumFilter";
      this.m_groupBoxSpectrumFilter.TabStop = false;
      // 
      // m_checkBoxBasePeakAbundanceFilter
      // 
      resources.ApplyResources(this.m_checkBoxBasePeakAbundanceFilter, "m_checkBoxBasePeakAbundanceFilter");
      this.m_checkBoxBasePeakAbundanceFilter.Name = "m_checkBoxBasePeakAbundanceFilter";
      this.m_checkBoxBasePeakAbundanceFilter.UseVisualStyleBackColor = true;
      // 
      // m_labelMinimumBasePeakAbundance
      // 
      resources.ApplyResources(this.m_labelMinimumBasePeakAbundance, "m_labelMinimumBasePeakAbundance");
      this.m_labelMinimumBasePeakAbundance.Name = "m_labelMinimumBasePeakAbundance";
      // 
      // m_textBoxMinimumBasePeakAbundance
      // 
      resources.ApplyResources(this.m_textBoxMinimumBasePeakAbundance, "m_textBoxMinimumBasePeakAbundance");
      this.m_textBoxMinimumBasePeakAbundance.Name = "m_textBoxMinimumBasePeakAbundance";
      // 
      // SendToPCDLControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_groupBoxSpectrumFilter);
      this.Controls.Add(this.m_conflictResGrp);
      this.Controls.Add(this.m_libSelGrp);
      this.Controls.Add(this.m_annotFilterGrp);
      this.Controls.Add(this.m_mzSelectionGrp);
      this.Name = "SendToPCDLControl";
      this.Controls.SetChildIndex(this.m_mzSelectionGrp, 0);
      this.Controls.SetChildIndex(this.m_annotFilterGrp, 0);
      this.Controls.SetChildIndex(this.m_libSelGrp, 0);
      this.Controls.SetChildIndex(this.m_conflictResGrp, 0);
      this.Controls.SetChildIndex(this.m_groupBoxSpectrumFilter, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.m_annotFilterGrp.ResumeLayout(false);
      this.m_annotFilterGrp.PerformLayout();
      this.m_mzSelectionGrp.ResumeLayout(false);
      this.m_mzSelectionGrp.PerformLayout();
      this.m_libSelGrp.ResumeLayout(false);
      this.m_libSelGrp.PerformLayout();
      this.m_conflictResGrp.ResumeLayout(false);
      this.m_conflictResGrp.PerformLayout();
      this.m_groupBoxSpectrumFilter.ResumeLayout(false);
      this.m_groupBoxSpectrumFilter.PerformLayout();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.RadioButton m_allPeaksRadioBtn;
    private System.Windows.Forms.RadioButton m_formulaAnnotRadioBtn;
    private System.Windows.Forms.GroupBox m_annotFilterGrp;
    private System.Windows.Forms.GroupBox m_mzSelectionGrp;
    private System.Windows.Forms.RadioButton m_calcMzRadioBtn;
    private System.Windows.Forms.RadioButton m_obsMzRadioBtn;
    private System.Windows.Forms.GroupBox m_libSelGrp;
    private System.Windows.Forms.Button m_browseBtn;
    private System.Windows.Forms.TextBox m_libraryText;
    private System.Windows.Forms.Label m_libPathLabel;
    private System.Windows.Forms.GroupBox m_conflictResGrp;
    private System.Windows.Forms.RadioButton m_replaceRadioBtn;
    private System.Windows.Forms.RadioButton m_skipRadioBtn;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.GroupBox m_groupBoxSpectrumFilter;
    private System.Windows.Forms.CheckBox m_checkBoxBasePeakAbundanceFilter;
    private System.Windows.Forms.Label m_labelMinimumBasePeakAbundance;
    private System.Windows.Forms.TextBox m_textBoxMinimumBasePeakAbundance;
  }
}
