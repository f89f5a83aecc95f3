namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    partial class EditTableUIDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditTableUIDialog));
            this.m_grpGrid = new System.Windows.Forms.GroupBox();
            this.m_editableQualTable = new EditSpectrumPeakListTable();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.m_grpGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpGrid
            // 
            this.m_grpGrid.Controls.Add(this.m_editableQualTable);
            resources.ApplyResources(this.m_grpGrid, "m_grpGrid");
            this.m_grpGrid.Name = "m_grpGrid";
            this.m_grpGrid.TabStop = false;
            // 
            // m_editableQualTable
            // 
            resources.ApplyResources(this.m_editableQualTable, "m_editableQualTable");
            this.m_editableQualTable.Name = "m_editableQualTable";
            this.m_editableQualTable.ParameterSets = null;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnOK
            // 
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnApply
            // 
            resources.ApplyResources(this.m_btnApply, "m_btnApply");
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.UseVisualStyleBackColor = true;
            this.m_btnApply.Click += new System.EventHandler(this.m_btnApply_Click);
            // 
            // EditTableUIDialog
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.m_btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_btnApply);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_grpGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditTableUIDialog";
            this.Load += new System.EventHandler(this.EditTableUIDialog_Load);
            this.m_grpGrid.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpGrid;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnApply;
        private EditSpectrumPeakListTable m_editableQualTable;
    }
}
