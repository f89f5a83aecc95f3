namespace Agilent.MassSpectrometry.DataAnalysis
{
  partial class FormulaCalculatorParamsControl
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.ComboBox m_ComboMass;
    private System.Windows.Forms.ComboBox m_ComboCharge;

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormulaCalculatorParamsControl));
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
      this.groupBox5 = new System.Windows.Forms.GroupBox();
      this.m_ComboCharge = new System.Windows.Forms.ComboBox();
      this.label6 = new System.Windows.Forms.Label();
      this.m_ComboMass = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.groupBox1.SuspendLayout();
      this.groupBox3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_TableElementLimits)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.groupBox5.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      // 
      // m_ComboNegChargeCarrier
      // 
      resources.ApplyResources(this.m_ComboNegChargeCarrier, "m_ComboNegChargeCarrier");
      // 
      // m_ComboPosChargeCarrier
      // 
      resources.ApplyResources(this.m_ComboPosChargeCarrier, "m_ComboPosChargeCarrier");
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      // 
      // m_ComboNitrogenRule
      // 
      resources.ApplyResources(this.m_ComboNitrogenRule, "m_ComboNitrogenRule");
      // 
      // groupBox3
      // 
      resources.ApplyResources(this.groupBox3, "groupBox3");
      this.groupBox3.Controls.SetChildIndex(this.m_TableElementLimits, 0);
      this.groupBox3.Controls.SetChildIndex(this.m_BtnAdd, 0);
      this.groupBox3.Controls.SetChildIndex(this.m_BtnDelete, 0);
      this.groupBox3.Controls.SetChildIndex(this.m_TextElement, 0);
      // 
      // m_BtnAdd
      // 
      resources.ApplyResources(this.m_BtnAdd, "m_BtnAdd");
      // 
      // m_BtnDelete
      // 
      resources.ApplyResources(this.m_BtnDelete, "m_BtnDelete");
      // 
      // m_TextElement
      // 
      resources.ApplyResources(this.m_TextElement, "m_TextElement");
      // 
      // m_TableElementLimits
      // 
      appearance1.BackColor = System.Drawing.SystemColors.Window;
      appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
      this.m_TableElementLimits.DisplayLayout.Appearance = appearance1;
      this.m_TableElementLimits.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
      this.m_TableElementLimits.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
      this.m_TableElementLimits.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
      this.m_TableElementLimits.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
      this.m_TableElementLimits.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.ExtendFirstCell;
      appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
      appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
      appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      appearance2.BorderColor = System.Drawing.SystemColors.Window;
      this.m_TableElementLimits.DisplayLayout.GroupByBox.Appearance = appearance2;
      appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
      this.m_TableElementLimits.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
      this.m_TableElementLimits.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
      this.m_TableElementLimits.DisplayLayout.GroupByBox.Hidden = true;
      appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
      appearance4.BackColor2 = System.Drawing.SystemColors.Control;
      appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
      appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
      this.m_TableElementLimits.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
      this.m_TableElementLimits.DisplayLayout.MaxColScrollRegions = 1;
      this.m_TableElementLimits.DisplayLayout.MaxRowScrollRegions = 1;
      this.m_TableElementLimits.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
      this.m_TableElementLimits.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
      this.m_TableElementLimits.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
      appearance5.BackColor = System.Drawing.SystemColors.Window;
      this.m_TableElementLimits.DisplayLayout.Override.CardAreaAppearance = appearance5;
      appearance6.BorderColor = System.Drawing.Color.Silver;
      appearance6.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
      this.m_TableElementLimits.DisplayLayout.Override.CellAppearance = appearance6;
      this.m_TableElementLimits.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
      this.m_TableElementLimits.DisplayLayout.Override.CellPadding = 0;
      appearance7.BackColor = System.Drawing.SystemColors.Control;
      appearance7.BackColor2 = System.Drawing.SystemColors.ControlDark;
      appearance7.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
      appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
      appearance7.BorderColor = System.Drawing.SystemColors.Window;
      this.m_TableElementLimits.DisplayLayout.Override.GroupByRowAppearance = appearance7;
      resources.ApplyResources(appearance8, "appearance8");
      this.m_TableElementLimits.DisplayLayout.Override.HeaderAppearance = appearance8;
      this.m_TableElementLimits.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
      appearance9.BackColor = System.Drawing.SystemColors.Window;
      appearance9.BorderColor = System.Drawing.Color.Silver;
      this.m_TableElementLimits.DisplayLayout.Override.RowAppearance = appearance9;
      this.m_TableElementLimits.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
      this.m_TableElementLimits.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
      this.m_TableElementLimits.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
      appearance10.BackColor = System.Drawing.SystemColors.ControlLight;
      this.m_TableElementLimits.DisplayLayout.Override.TemplateAddRowAppearance = appearance10;
      this.m_TableElementLimits.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
      this.m_TableElementLimits.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
      this.m_TableElementLimits.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
      this.m_ChangeProvider.SetIconAlignment(this.m_TableElementLimits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_TableElementLimits.IconAlignment"))));
      this.m_WarningProvider.SetIconAlignment(this.m_TableElementLimits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_TableElementLimits.IconAlignment1"))));
      this.m_ErrorProvider.SetIconAlignment(this.m_TableElementLimits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_TableElementLimits.IconAlignment2"))));
      resources.ApplyResources(this.m_TableElementLimits, "m_TableElementLimits");
      this.m_TableElementLimits.Name = "m_TableElementLimits";
      this.m_TableElementLimits.Tag = "ElementLimits";
      // 
      // groupBox5
      // 
      this.groupBox5.Controls.Add(this.m_ComboCharge);
      this.groupBox5.Controls.Add(this.label6);
      this.groupBox5.Controls.Add(this.m_ComboMass);
      this.groupBox5.Controls.Add(this.label5);
      resources.ApplyResources(this.groupBox5, "groupBox5");
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.TabStop = false;
      // 
      // m_ComboCharge
      // 
      this.m_ComboCharge.FormattingEnabled = true;
      resources.ApplyResources(this.m_ComboCharge, "m_ComboCharge");
      this.m_ComboCharge.Name = "m_ComboCharge";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // m_ComboMass
      // 
      this.m_ComboMass.FormattingEnabled = true;
      resources.ApplyResources(this.m_ComboMass, "m_ComboMass");
      this.m_ComboMass.Name = "m_ComboMass";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // FormulaCalculatorParamsControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.groupBox5);
      resources.ApplyResources(this, "$this");
      this.Name = "FormulaCalculatorParamsControl";
      this.Controls.SetChildIndex(this.groupBox2, 0);
      this.Controls.SetChildIndex(this.groupBox3, 0);
      this.Controls.SetChildIndex(this.groupBox5, 0);
      this.Controls.SetChildIndex(this.groupBox1, 0);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_TableElementLimits)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.groupBox5.ResumeLayout(false);
      this.groupBox5.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
