namespace Agilent.MassSpectrometry.DataAnalysis
{
  partial class RIDeconvoluteControl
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RIDeconvoluteControl));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.m_ComboNegativeIons = new System.Windows.Forms.ComboBox();
      this.m_LblNegative = new System.Windows.Forms.Label();
      this.m_ComboPositiveIons = new System.Windows.Forms.ComboBox();
      this.m_LblPositive = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.m_ComboNegativeIons);
      this.groupBox1.Controls.Add(this.m_LblNegative);
      this.groupBox1.Controls.Add(this.m_ComboPositiveIons);
      this.groupBox1.Controls.Add(this.m_LblPositive);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // m_ComboNegativeIons
      // 
      this.m_ComboNegativeIons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ComboNegativeIons.FormattingEnabled = true;
      resources.ApplyResources(this.m_ComboNegativeIons, "m_ComboNegativeIons");
      this.m_ComboNegativeIons.Name = "m_ComboNegativeIons";
      // 
      // m_LblNegative
      // 
      resources.ApplyResources(this.m_LblNegative, "m_LblNegative");
      this.m_LblNegative.Name = "m_LblNegative";
      // 
      // m_ComboPositiveIons
      // 
      this.m_ComboPositiveIons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ComboPositiveIons.FormattingEnabled = true;
      resources.ApplyResources(this.m_ComboPositiveIons, "m_ComboPositiveIons");
      this.m_ComboPositiveIons.Name = "m_ComboPositiveIons";
      // 
      // m_LblPositive
      // 
      resources.ApplyResources(this.m_LblPositive, "m_LblPositive");
      this.m_LblPositive.Name = "m_LblPositive";
      // 
      // RIDeconvoluteControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox1);
      this.Name = "RIDeconvoluteControl";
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
    private System.Windows.Forms.Label m_LblPositive;
    private System.Windows.Forms.ComboBox m_ComboPositiveIons;
    private System.Windows.Forms.ComboBox m_ComboNegativeIons;
    private System.Windows.Forms.Label m_LblNegative;
  }
}
