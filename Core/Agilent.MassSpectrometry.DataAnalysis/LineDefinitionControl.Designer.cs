namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class LineDefinitionControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineDefinitionControl));
            this.m_GroupBoxDefinedLines = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_BtnDown = new System.Windows.Forms.Button();
            this.m_BtnUp = new System.Windows.Forms.Button();
            this.m_GroupBoxLineDef = new System.Windows.Forms.GroupBox();
            this.m_BtnDelete = new System.Windows.Forms.Button();
            this.m_BtnChange = new System.Windows.Forms.Button();
            this.m_BtnAdd = new System.Windows.Forms.Button();
            this.m_LabelWt = new System.Windows.Forms.Label();
            this.m_LabelPattern = new System.Windows.Forms.Label();
            this.m_LabelCol = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GroupBoxDefinedLines.SuspendLayout();
            this.m_GroupBoxLineDef.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GroupBoxDefinedLines
            // 
            this.m_GroupBoxDefinedLines.Controls.Add(this.panel2);
            this.m_GroupBoxDefinedLines.Controls.Add(this.panel1);
            this.m_GroupBoxDefinedLines.Controls.Add(this.m_BtnDown);
            this.m_GroupBoxDefinedLines.Controls.Add(this.m_BtnUp);
            resources.ApplyResources(this.m_GroupBoxDefinedLines, "m_GroupBoxDefinedLines");
            this.m_GroupBoxDefinedLines.Name = "m_GroupBoxDefinedLines";
            this.m_GroupBoxDefinedLines.TabStop = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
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
            this.m_BtnDown.Click += new System.EventHandler(this.m_BtnDown_Click);
            // 
            // m_BtnUp
            // 
            resources.ApplyResources(this.m_BtnUp, "m_BtnUp");
            this.m_BtnUp.Name = "m_BtnUp";
            this.m_BtnUp.Click += new System.EventHandler(this.m_BtnUp_Click);
            // 
            // m_GroupBoxLineDef
            // 
            this.m_GroupBoxLineDef.Controls.Add(this.m_BtnDelete);
            this.m_GroupBoxLineDef.Controls.Add(this.m_BtnChange);
            this.m_GroupBoxLineDef.Controls.Add(this.m_BtnAdd);
            this.m_GroupBoxLineDef.Controls.Add(this.m_LabelWt);
            this.m_GroupBoxLineDef.Controls.Add(this.m_LabelPattern);
            this.m_GroupBoxLineDef.Controls.Add(this.m_LabelCol);
            resources.ApplyResources(this.m_GroupBoxLineDef, "m_GroupBoxLineDef");
            this.m_GroupBoxLineDef.Name = "m_GroupBoxLineDef";
            this.m_GroupBoxLineDef.TabStop = false;
            // 
            // m_BtnDelete
            // 
            resources.ApplyResources(this.m_BtnDelete, "m_BtnDelete");
            this.m_BtnDelete.Name = "m_BtnDelete";
            this.m_BtnDelete.Click += new System.EventHandler(this.m_BtnDelete_Click);
            // 
            // m_BtnChange
            // 
            resources.ApplyResources(this.m_BtnChange, "m_BtnChange");
            this.m_BtnChange.Name = "m_BtnChange";
            this.m_BtnChange.Click += new System.EventHandler(this.m_BtnChange_Click);
            // 
            // m_BtnAdd
            // 
            resources.ApplyResources(this.m_BtnAdd, "m_BtnAdd");
            this.m_BtnAdd.Name = "m_BtnAdd";
            this.m_BtnAdd.Click += new System.EventHandler(this.m_BtnAdd_Click);
            // 
            // m_LabelWt
            // 
            resources.ApplyResources(this.m_LabelWt, "m_LabelWt");
            this.m_LabelWt.Name = "m_LabelWt";
            // 
            // m_LabelPattern
            // 
            resources.ApplyResources(this.m_LabelPattern, "m_LabelPattern");
            this.m_LabelPattern.Name = "m_LabelPattern";
            // 
            // m_LabelCol
            // 
            resources.ApplyResources(this.m_LabelCol, "m_LabelCol");
            this.m_LabelCol.Name = "m_LabelCol";
            // 
            // LineDefinitionControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GroupBoxLineDef);
            this.Controls.Add(this.m_GroupBoxDefinedLines);
            resources.ApplyResources(this, "$this");
            this.Name = "LineDefinitionControl";
            this.Controls.SetChildIndex(this.m_GroupBoxDefinedLines, 0);
            this.Controls.SetChildIndex(this.m_GroupBoxLineDef, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GroupBoxDefinedLines.ResumeLayout(false);
            this.m_GroupBoxLineDef.ResumeLayout(false);
            this.m_GroupBoxLineDef.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_GroupBoxDefinedLines;
        private System.Windows.Forms.Button m_BtnUp;
        private System.Windows.Forms.Button m_BtnDown;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox m_GroupBoxLineDef;
        private System.Windows.Forms.Label m_LabelCol;
        private System.Windows.Forms.Label m_LabelWt;
        private System.Windows.Forms.Label m_LabelPattern;
        private System.Windows.Forms.Button m_BtnAdd;
        private System.Windows.Forms.Button m_BtnChange;
        private System.Windows.Forms.Button m_BtnDelete;
        private System.Windows.Forms.Panel panel2;
    }
}
