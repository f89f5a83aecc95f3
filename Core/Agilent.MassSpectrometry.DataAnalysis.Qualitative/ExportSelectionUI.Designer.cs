namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    partial class ExportSelectionUI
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
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSelectionUI));
            this.label1 = new System.Windows.Forms.Label();
            this.m_ListBoxExportFormats = new System.Windows.Forms.CheckedListBox();
            this.m_GrpBoxExportSelection = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxExportSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_ListBoxExportFormats
            // 
            this.m_ListBoxExportFormats.CheckOnClick = true;
            this.m_ListBoxExportFormats.FormattingEnabled = true;
            resources.ApplyResources(this.m_ListBoxExportFormats, "m_ListBoxExportFormats");
            this.m_ListBoxExportFormats.Name = "m_ListBoxExportFormats";
            this.m_ListBoxExportFormats.Sorted = true;
            this.m_ListBoxExportFormats.ThreeDCheckBoxes = true;
            // 
            // m_GrpBoxExportSelection
            // 
            this.m_GrpBoxExportSelection.Controls.Add(this.m_ListBoxExportFormats);
            resources.ApplyResources(this.m_GrpBoxExportSelection, "m_GrpBoxExportSelection");
            this.m_GrpBoxExportSelection.Name = "m_GrpBoxExportSelection";
            this.m_GrpBoxExportSelection.TabStop = false;
            // 
            // ExportSelectionUI
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GrpBoxExportSelection);
            this.Controls.Add(this.label1);
            this.Name = "ExportSelectionUI";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxExportSelection, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxExportSelection.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox m_ListBoxExportFormats;
        private System.Windows.Forms.GroupBox m_GrpBoxExportSelection;
    }
}
