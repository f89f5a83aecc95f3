namespace Agilent.MassSpectrometry.DataAnalysis
{
  partial class TextAnnotationPropertiesControl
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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextAnnotationPropertiesControl));
      this.m_grpBoxProperties = new System.Windows.Forms.GroupBox();
      this.lblPressEnter = new System.Windows.Forms.Label();
      this.lblTextColor = new System.Windows.Forms.Label();
      this.lblFontSize = new System.Windows.Forms.Label();
      this.cmbFontSize = new System.Windows.Forms.ComboBox();
      this.cmbFontStyle = new System.Windows.Forms.ComboBox();
      this.lblFontStyle = new System.Windows.Forms.Label();
      this.lblDegrees = new System.Windows.Forms.Label();
      this.cmbOrientation = new System.Windows.Forms.ComboBox();
      this.lblOrientation = new System.Windows.Forms.Label();
      this.lblText = new System.Windows.Forms.Label();
      this.txtText = new System.Windows.Forms.TextBox();
      this.annotationTypeControl1 = new AnnotationTypeControl();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.m_grpBoxProperties.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_grpBoxProperties
      // 
      this.m_grpBoxProperties.Controls.Add(this.lblPressEnter);
      this.m_grpBoxProperties.Controls.Add(this.lblTextColor);
      this.m_grpBoxProperties.Controls.Add(this.lblFontSize);
      this.m_grpBoxProperties.Controls.Add(this.cmbFontSize);
      this.m_grpBoxProperties.Controls.Add(this.cmbFontStyle);
      this.m_grpBoxProperties.Controls.Add(this.lblFontStyle);
      this.m_grpBoxProperties.Controls.Add(this.lblDegrees);
      this.m_grpBoxProperties.Controls.Add(this.cmbOrientation);
      this.m_grpBoxProperties.Controls.Add(this.lblOrientation);
      this.m_grpBoxProperties.Controls.Add(this.lblText);
      this.m_grpBoxProperties.Controls.Add(this.txtText);
      this.m_grpBoxProperties.Controls.Add(this.annotationTypeControl1);
      resources.ApplyResources(this.m_grpBoxProperties, "m_grpBoxProperties");
      this.m_grpBoxProperties.Name = "m_grpBoxProperties";
      this.m_grpBoxProperties.TabStop = false;
      // 
      // lblPressEnter
      // 
      resources.ApplyResources(this.lblPressEnter, "lblPressEnter");
      this.lblPressEnter.Name = "lblPressEnter";
      // 
      // lblTextColor
      // 
      resources.ApplyResources(this.lblTextColor, "lblTextColor");
      this.lblTextColor.Name = "lblTextColor";
      // 
      // lblFontSize
      // 
      resources.ApplyResources(this.lblFontSize, "lblFontSize");
      this.lblFontSize.Name = "lblFontSize";
      // 
      // cmbFontSize
      // 
      this.cmbFontSize.FormattingEnabled = true;
      resources.ApplyResources(this.cmbFontSize, "cmbFontSize");
      this.cmbFontSize.Name = "cmbFontSize";
      // 
      // cmbFontStyle
      // 
      this.cmbFontStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbFontStyle.FormattingEnabled = true;
      resources.ApplyResources(this.cmbFontStyle, "cmbFontStyle");
      this.cmbFontStyle.Name = "cmbFontStyle";
      // 
      // lblFontStyle
      // 
      resources.ApplyResources(this.lblFontStyle, "lblFontStyle");
      this.lblFontStyle.Name = "lblFontStyle";
      // 
      // lblDegrees
      // 
      resources.ApplyResources(this.lblDegrees, "lblDegrees");
      this.lblDegrees.Name = "lblDegrees";
      // 
      // cmbOrientation
      // 
      this.cmbOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbOrientation.FormattingEnabled = true;
      resources.ApplyResources(this.cmbOrientation, "cmbOrientation");
      this.cmbOrientation.Name = "cmbOrientation";
      // 
      // lblOrientation
      // 
      resources.ApplyResources(this.lblOrientation, "lblOrientation");
      this.lblOrientation.Name = "lblOrientation";
      // 
      // lblText
      // 
      resources.ApplyResources(this.lblText, "lblText");
      this.lblText.Name = "lblText";
      // 
      // txtText
      // 
      this.m_WarningProvider.SetIconAlignment(this.txtText, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtText.IconAlignment"))));
      this.m_ErrorProvider.SetIconAlignment(this.txtText, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtText.IconAlignment1"))));
      this.m_ChangeProvider.SetIconAlignment(this.txtText, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtText.IconAlignment2"))));
      resources.ApplyResources(this.txtText, "txtText");
      this.txtText.Name = "txtText";
      // 
      // annotationTypeControl1
      // 
      this.annotationTypeControl1.CurrentAnnotation = null;
      resources.ApplyResources(this.annotationTypeControl1, "annotationTypeControl1");
      this.annotationTypeControl1.Name = "annotationTypeControl1";
      this.annotationTypeControl1.OriginalAnnotation = null;
      this.annotationTypeControl1.XDataUnit = default(DataUnit);
      // 
      // TextAnnotationPropertiesControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_grpBoxProperties);
      this.Name = "TextAnnotationPropertiesControl";
      this.Controls.SetChildIndex(this.m_grpBoxProperties, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.m_grpBoxProperties.ResumeLayout(false);
      this.m_grpBoxProperties.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox m_grpBoxProperties;
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.TextBox txtText;
    private System.Windows.Forms.ComboBox cmbOrientation;
    private System.Windows.Forms.Label lblOrientation;
    private System.Windows.Forms.Label lblDegrees;
    private System.Windows.Forms.ComboBox cmbFontSize;
    private System.Windows.Forms.ComboBox cmbFontStyle;
    private System.Windows.Forms.Label lblFontStyle;
    private System.Windows.Forms.Label lblFontSize;
    private AnnotationTypeControl annotationTypeControl1;
    private System.Windows.Forms.Label lblTextColor;
    private System.Windows.Forms.Label lblPressEnter;
  }
}
