using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  partial class LabelConfigurationControl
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelConfigurationControl));
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.m_BtnAddAll = new System.Windows.Forms.Button();
        this.panel1 = new System.Windows.Forms.Panel();
        this.m_BtnDown = new System.Windows.Forms.Button();
        this.m_BtnUp = new System.Windows.Forms.Button();
        this.m_BtnRemoveAll = new System.Windows.Forms.Button();
        this.m_BtnLeft = new System.Windows.Forms.Button();
        this.m_BtnRight = new System.Windows.Forms.Button();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.m_ListAvailable = new System.Windows.Forms.ListBox();
        this.m_ListSelected = new System.Windows.Forms.ListBox();
        this.m_RdFirst = new System.Windows.Forms.RadioButton();
        this.m_RdAll = new System.Windows.Forms.RadioButton();
        this.groupBox3 = new System.Windows.Forms.GroupBox();
        this.m_ChkCompoundNumber = new System.Windows.Forms.CheckBox();
        ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
        this.groupBox1.SuspendLayout();
        this.groupBox3.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.m_BtnAddAll);
        this.groupBox1.Controls.Add(this.panel1);
        this.groupBox1.Controls.Add(this.m_BtnDown);
        this.groupBox1.Controls.Add(this.m_BtnUp);
        this.groupBox1.Controls.Add(this.m_BtnRemoveAll);
        this.groupBox1.Controls.Add(this.m_BtnLeft);
        this.groupBox1.Controls.Add(this.m_BtnRight);
        this.groupBox1.Controls.Add(this.label1);
        this.groupBox1.Controls.Add(this.label2);
        this.groupBox1.Controls.Add(this.m_ListAvailable);
        this.groupBox1.Controls.Add(this.m_ListSelected);
        resources.ApplyResources(this.groupBox1, "groupBox1");
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.TabStop = false;
        // 
        // m_BtnAddAll
        // 
        resources.ApplyResources(this.m_BtnAddAll, "m_BtnAddAll");
        this.m_BtnAddAll.Name = "m_BtnAddAll";
        this.m_BtnAddAll.UseVisualStyleBackColor = true;
        // 
        // panel1
        // 
        resources.ApplyResources(this.panel1, "panel1");
        this.panel1.Name = "panel1";
        // 
        // m_BtnDown
        // 
        resources.ApplyResources(this.m_BtnDown, "m_BtnDown");
        this.m_BtnDown.Name = "m_BtnDown";
        this.m_BtnDown.UseVisualStyleBackColor = true;
        // 
        // m_BtnUp
        // 
        resources.ApplyResources(this.m_BtnUp, "m_BtnUp");
        this.m_BtnUp.Name = "m_BtnUp";
        this.m_BtnUp.UseVisualStyleBackColor = true;
        // 
        // m_BtnRemoveAll
        // 
        resources.ApplyResources(this.m_BtnRemoveAll, "m_BtnRemoveAll");
        this.m_BtnRemoveAll.Name = "m_BtnRemoveAll";
        this.m_BtnRemoveAll.UseVisualStyleBackColor = true;
        // 
        // m_BtnLeft
        // 
        resources.ApplyResources(this.m_BtnLeft, "m_BtnLeft");
        this.m_BtnLeft.Name = "m_BtnLeft";
        this.m_BtnLeft.UseVisualStyleBackColor = true;
        // 
        // m_BtnRight
        // 
        resources.ApplyResources(this.m_BtnRight, "m_BtnRight");
        this.m_BtnRight.Name = "m_BtnRight";
        this.m_BtnRight.UseVisualStyleBackColor = true;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // m_ListAvailable
        // 
        this.m_ListAvailable.FormattingEnabled = true;
        resources.ApplyResources(this.m_ListAvailable, "m_ListAvailable");
        this.m_ListAvailable.Name = "m_ListAvailable";
        this.m_ListAvailable.Sorted = true;
        // 
        // m_ListSelected
        // 
        this.m_ListSelected.FormattingEnabled = true;
        resources.ApplyResources(this.m_ListSelected, "m_ListSelected");
        this.m_ListSelected.Name = "m_ListSelected";
        // 
        // m_RdFirst
        // 
        resources.ApplyResources(this.m_RdFirst, "m_RdFirst");
        this.m_RdFirst.Name = "m_RdFirst";
        this.m_RdFirst.TabStop = true;
        this.m_RdFirst.UseVisualStyleBackColor = true;
        // 
        // m_RdAll
        // 
        resources.ApplyResources(this.m_RdAll, "m_RdAll");
        this.m_RdAll.Name = "m_RdAll";
        this.m_RdAll.TabStop = true;
        this.m_RdAll.UseVisualStyleBackColor = true;
        // 
        // groupBox3
        // 
        this.groupBox3.Controls.Add(this.m_RdAll);
        this.groupBox3.Controls.Add(this.m_RdFirst);
        this.groupBox3.Controls.Add(this.m_ChkCompoundNumber);
        resources.ApplyResources(this.groupBox3, "groupBox3");
        this.groupBox3.Name = "groupBox3";
        this.groupBox3.TabStop = false;
        // 
        // m_ChkCompoundNumber
        // 
        resources.ApplyResources(this.m_ChkCompoundNumber, "m_ChkCompoundNumber");
        this.m_ChkCompoundNumber.Name = "m_ChkCompoundNumber";
        this.m_ChkCompoundNumber.UseVisualStyleBackColor = true;
        // 
        // LabelConfigurationControl
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.Controls.Add(this.groupBox3);
        this.Controls.Add(this.groupBox1);
        this.Name = "LabelConfigurationControl";
        resources.ApplyResources(this, "$this");
        this.Controls.SetChildIndex(this.groupBox1, 0);
        this.Controls.SetChildIndex(this.groupBox3, 0);
        ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.groupBox3.ResumeLayout(false);
        this.groupBox3.PerformLayout();
        this.ResumeLayout(false);

    }
    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ListBox m_ListAvailable;
    private System.Windows.Forms.ListBox m_ListSelected;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Button m_BtnDown;
    private System.Windows.Forms.Button m_BtnUp;
    private System.Windows.Forms.Button m_BtnRemoveAll;
    private System.Windows.Forms.Button m_BtnLeft;
    private System.Windows.Forms.Button m_BtnRight;
    private System.Windows.Forms.RadioButton m_RdFirst;
    private System.Windows.Forms.RadioButton m_RdAll;
    private System.Windows.Forms.CheckBox m_ChkCompoundNumber;
    private Panel panel1;
      private Button m_BtnAddAll;
  }
}
