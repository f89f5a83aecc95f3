namespace IsotopeDistributionCalculator
{
	using System;
	using System.Windows.Forms;
	using ZedGraph;
	

	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	partial class Form1 : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button btnUnzoomAll;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.DataGridView m_grid;
		private System.Windows.Forms.RadioButton rbIsotopeGaussian;
		private System.Windows.Forms.RadioButton rbIsotopeCentroid;
		private System.Windows.Forms.TextBox txtResolvingPower;
		private System.Windows.Forms.TextBox txtFWHM;
		private System.Windows.Forms.RadioButton rbResolvingPower;
		private System.Windows.Forms.RadioButton rbFWHM;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox txtAbundDigits;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtMzDigits;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cboIons;
		private System.Windows.Forms.ComboBox cboCharge;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtFormula;
		private System.Windows.Forms.Button btnCalculate;
		private ZedGraph.ZedGraphControl GraphControl;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.Label label7;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
      this.GraphControl = new ZedGraph.ZedGraphControl();
      this.btnCalculate = new System.Windows.Forms.Button();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.label7 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.cboIons = new System.Windows.Forms.ComboBox();
      this.cboCharge = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.txtFormula = new System.Windows.Forms.TextBox();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.txtAbundDigits = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.txtMzDigits = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.txtResolvingPower = new System.Windows.Forms.TextBox();
      this.txtFWHM = new System.Windows.Forms.TextBox();
      this.rbResolvingPower = new System.Windows.Forms.RadioButton();
      this.rbFWHM = new System.Windows.Forms.RadioButton();
      this.rbIsotopeCentroid = new System.Windows.Forms.RadioButton();
      this.rbIsotopeGaussian = new System.Windows.Forms.RadioButton();
      this.m_grid = new System.Windows.Forms.DataGridView();
      this.btnUnzoomAll = new System.Windows.Forms.Button();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.groupBox5 = new System.Windows.Forms.GroupBox();
      this.splitContainer2 = new System.Windows.Forms.SplitContainer();
      this.splitContainer3 = new System.Windows.Forms.SplitContainer();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.groupBox2.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_grid)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.groupBox5.SuspendLayout();
      this.splitContainer2.Panel1.SuspendLayout();
      this.splitContainer2.Panel2.SuspendLayout();
      this.splitContainer2.SuspendLayout();
      this.splitContainer3.Panel1.SuspendLayout();
      this.splitContainer3.Panel2.SuspendLayout();
      this.splitContainer3.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // GraphControl
      // 
      resources.ApplyResources(this.GraphControl, "GraphControl");
      this.GraphControl.EditButtons = System.Windows.Forms.MouseButtons.Left;
      this.GraphControl.EditModifierKeys = System.Windows.Forms.Keys.Alt;
      this.GraphControl.IsAutoScrollRange = false;
      this.GraphControl.IsEnableHEdit = false;
      this.GraphControl.IsEnableHPan = true;
      this.GraphControl.IsEnableHZoom = true;
      this.GraphControl.IsEnableVEdit = false;
      this.GraphControl.IsEnableVPan = true;
      this.GraphControl.IsEnableVZoom = true;
      this.GraphControl.IsPrintFillPage = true;
      this.GraphControl.IsPrintKeepAspectRatio = true;
      this.GraphControl.IsScrollY2 = false;
      this.GraphControl.IsShowContextMenu = true;
      this.GraphControl.IsShowCopyMessage = true;
      this.GraphControl.IsShowCursorValues = false;
      this.GraphControl.IsShowHScrollBar = false;
      this.GraphControl.IsShowPointValues = false;
      this.GraphControl.IsShowVScrollBar = false;
      this.GraphControl.IsSynchronizeXAxes = false;
      this.GraphControl.IsSynchronizeYAxes = false;
      this.GraphControl.IsZoomOnMouseCenter = false;
      this.GraphControl.LinkButtons = System.Windows.Forms.MouseButtons.Left;
      this.GraphControl.LinkModifierKeys = System.Windows.Forms.Keys.Alt;
      this.GraphControl.Name = "GraphControl";
      this.GraphControl.PanButtons = System.Windows.Forms.MouseButtons.Left;
      this.GraphControl.PanButtons2 = System.Windows.Forms.MouseButtons.Middle;
      this.GraphControl.PanModifierKeys = System.Windows.Forms.Keys.Shift;
      this.GraphControl.PanModifierKeys2 = System.Windows.Forms.Keys.None;
      this.GraphControl.PointDateFormat = "g";
      this.GraphControl.PointValueFormat = "G";
      this.GraphControl.ScrollMaxX = 0D;
      this.GraphControl.ScrollMaxY = 0D;
      this.GraphControl.ScrollMaxY2 = 0D;
      this.GraphControl.ScrollMinX = 0D;
      this.GraphControl.ScrollMinY = 0D;
      this.GraphControl.ScrollMinY2 = 0D;
      this.GraphControl.ZoomButtons = System.Windows.Forms.MouseButtons.Left;
      this.GraphControl.ZoomButtons2 = System.Windows.Forms.MouseButtons.None;
      this.GraphControl.ZoomModifierKeys = System.Windows.Forms.Keys.None;
      this.GraphControl.ZoomModifierKeys2 = System.Windows.Forms.Keys.None;
      this.GraphControl.ZoomStepFraction = 0.1D;
      // 
      // btnCalculate
      // 
      resources.ApplyResources(this.btnCalculate, "btnCalculate");
      this.btnCalculate.Name = "btnCalculate";
      this.btnCalculate.UseVisualStyleBackColor = true;
      this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.label7);
      this.groupBox2.Controls.Add(this.label5);
      this.groupBox2.Controls.Add(this.cboIons);
      this.groupBox2.Controls.Add(this.cboCharge);
      this.groupBox2.Controls.Add(this.label4);
      this.groupBox2.Controls.Add(this.label1);
      this.groupBox2.Controls.Add(this.txtFormula);
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // cboIons
      // 
      this.cboIons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboIons.FormattingEnabled = true;
      resources.ApplyResources(this.cboIons, "cboIons");
      this.cboIons.Name = "cboIons";
      // 
      // cboCharge
      // 
      this.cboCharge.FormattingEnabled = true;
      this.cboCharge.Items.AddRange(new object[] {
            resources.GetString("cboCharge.Items"),
            resources.GetString("cboCharge.Items1"),
            resources.GetString("cboCharge.Items2"),
            resources.GetString("cboCharge.Items3"),
            resources.GetString("cboCharge.Items4"),
            resources.GetString("cboCharge.Items5"),
            resources.GetString("cboCharge.Items6"),
            resources.GetString("cboCharge.Items7"),
            resources.GetString("cboCharge.Items8"),
            resources.GetString("cboCharge.Items9"),
            resources.GetString("cboCharge.Items10")});
      resources.ApplyResources(this.cboCharge, "cboCharge");
      this.cboCharge.Name = "cboCharge";
      this.cboCharge.Validating += new System.ComponentModel.CancelEventHandler(this.cboCharge_Validating);
      this.cboCharge.LostFocus += new System.EventHandler(this.cboCharge_Changed);
      this.cboCharge.SelectedIndexChanged += new System.EventHandler(this.cboCharge_Changed);
      this.cboCharge.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboCharge_KeyPress);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // txtFormula
      // 
      resources.ApplyResources(this.txtFormula, "txtFormula");
      this.txtFormula.Name = "txtFormula";
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.txtAbundDigits);
      this.groupBox3.Controls.Add(this.label2);
      this.groupBox3.Controls.Add(this.txtMzDigits);
      this.groupBox3.Controls.Add(this.label3);
      resources.ApplyResources(this.groupBox3, "groupBox3");
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.TabStop = false;
      // 
      // txtAbundDigits
      // 
      resources.ApplyResources(this.txtAbundDigits, "txtAbundDigits");
      this.txtAbundDigits.Name = "txtAbundDigits";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // txtMzDigits
      // 
      resources.ApplyResources(this.txtMzDigits, "txtMzDigits");
      this.txtMzDigits.Name = "txtMzDigits";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.txtResolvingPower);
      this.groupBox1.Controls.Add(this.txtFWHM);
      this.groupBox1.Controls.Add(this.rbResolvingPower);
      this.groupBox1.Controls.Add(this.rbFWHM);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // txtResolvingPower
      // 
      resources.ApplyResources(this.txtResolvingPower, "txtResolvingPower");
      this.txtResolvingPower.Name = "txtResolvingPower";
      // 
      // txtFWHM
      // 
      resources.ApplyResources(this.txtFWHM, "txtFWHM");
      this.txtFWHM.Name = "txtFWHM";
      // 
      // rbResolvingPower
      // 
      resources.ApplyResources(this.rbResolvingPower, "rbResolvingPower");
      this.rbResolvingPower.Name = "rbResolvingPower";
      this.rbResolvingPower.UseVisualStyleBackColor = true;
      // 
      // rbFWHM
      // 
      resources.ApplyResources(this.rbFWHM, "rbFWHM");
      this.rbFWHM.Checked = true;
      this.rbFWHM.Name = "rbFWHM";
      this.rbFWHM.TabStop = true;
      this.rbFWHM.UseVisualStyleBackColor = true;
      // 
      // rbIsotopeCentroid
      // 
      resources.ApplyResources(this.rbIsotopeCentroid, "rbIsotopeCentroid");
      this.rbIsotopeCentroid.Checked = true;
      this.rbIsotopeCentroid.Name = "rbIsotopeCentroid";
      this.rbIsotopeCentroid.TabStop = true;
      this.rbIsotopeCentroid.UseVisualStyleBackColor = true;
      // 
      // rbIsotopeGaussian
      // 
      resources.ApplyResources(this.rbIsotopeGaussian, "rbIsotopeGaussian");
      this.rbIsotopeGaussian.Name = "rbIsotopeGaussian";
      this.rbIsotopeGaussian.UseVisualStyleBackColor = true;
      // 
      // m_grid
      // 
      this.m_grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      resources.ApplyResources(this.m_grid, "m_grid");
      this.m_grid.Name = "m_grid";
      // 
      // btnUnzoomAll
      // 
      resources.ApplyResources(this.btnUnzoomAll, "btnUnzoomAll");
      this.btnUnzoomAll.Name = "btnUnzoomAll";
      this.btnUnzoomAll.UseVisualStyleBackColor = true;
      this.btnUnzoomAll.Click += new System.EventHandler(this.btnUnzoomAll_Click);
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.groupBox5);
      this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
      this.splitContainer1.Panel1.Controls.Add(this.groupBox3);
      this.splitContainer1.Panel1.Controls.Add(this.btnUnzoomAll);
      this.splitContainer1.Panel1.Controls.Add(this.btnCalculate);
      this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
      // 
      // groupBox5
      // 
      this.groupBox5.Controls.Add(this.rbIsotopeGaussian);
      this.groupBox5.Controls.Add(this.rbIsotopeCentroid);
      resources.ApplyResources(this.groupBox5, "groupBox5");
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.TabStop = false;
      // 
      // splitContainer2
      // 
      resources.ApplyResources(this.splitContainer2, "splitContainer2");
      this.splitContainer2.Name = "splitContainer2";
      // 
      // splitContainer2.Panel1
      // 
      this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
      // 
      // splitContainer2.Panel2
      // 
      this.splitContainer2.Panel2.Controls.Add(this.m_grid);
      // 
      // splitContainer3
      // 
      resources.ApplyResources(this.splitContainer3, "splitContainer3");
      this.splitContainer3.Name = "splitContainer3";
      // 
      // splitContainer3.Panel1
      // 
      this.splitContainer3.Panel1.Controls.Add(this.GraphControl);
      // 
      // splitContainer3.Panel2
      // 
      this.splitContainer3.Panel2.Controls.Add(this.statusStrip1);
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
      resources.ApplyResources(this.statusStrip1, "statusStrip1");
      this.statusStrip1.Name = "statusStrip1";
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // Form1
      // 
      this.AcceptButton = this.btnCalculate;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer1);
      this.Name = "Form1";
      this.Load += new System.EventHandler(this.Form1_Load);
      this.Resize += new System.EventHandler(this.Form1_Resize);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_grid)).EndInit();
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.groupBox5.ResumeLayout(false);
      this.groupBox5.PerformLayout();
      this.splitContainer2.Panel1.ResumeLayout(false);
      this.splitContainer2.Panel2.ResumeLayout(false);
      this.splitContainer2.ResumeLayout(false);
      this.splitContainer3.Panel1.ResumeLayout(false);
      this.splitContainer3.Panel1.PerformLayout();
      this.splitContainer3.Panel2.ResumeLayout(false);
      this.splitContainer3.Panel2.PerformLayout();
      this.splitContainer3.ResumeLayout(false);
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.ResumeLayout(false);

    }
		#endregion
	}
}
