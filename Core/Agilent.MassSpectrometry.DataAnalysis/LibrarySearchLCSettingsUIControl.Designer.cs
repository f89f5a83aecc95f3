namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class LibrarySearchLCSettingsUIControl
    {
        // Visual Studio Designer variables placed here.
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox m_grpboxLibrarySelection;
        private System.Windows.Forms.Button m_btnBrowse;
        private System.Windows.Forms.Label m_lblSpectralLibraryPath;
        private System.Windows.Forms.TextBox m_txtSpectralLibraryPath;
        private System.Windows.Forms.GroupBox m_GroupSingleMz;
        private System.Windows.Forms.Label m_LabelPlus;
        private System.Windows.Forms.TextBox m_txtPrecursorDa;
        private System.Windows.Forms.TextBox m_txtPrecursorPpm;
        private System.Windows.Forms.Label m_lblPrecursorIon;
        private System.Windows.Forms.Label m_lblProductIon;
        private System.Windows.Forms.TextBox m_txtProductDa;
        private System.Windows.Forms.TextBox m_txtProductPpm;
        private System.Windows.Forms.Label m_lblPlus;
        private System.Windows.Forms.Label m_lblProductPpm;
        private System.Windows.Forms.Label m_lblPrecursorMDa;
        private System.Windows.Forms.Label m_lblprecursorPpm;
        private System.Windows.Forms.Label m_lblProductMDa;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox m_chkApplyToDatabase;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibrarySearchLCSettingsUIControl));
            this.m_grpboxLibrarySelection = new System.Windows.Forms.GroupBox();
            this.m_chkApplyToDatabase = new System.Windows.Forms.CheckBox();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.m_lblSpectralLibraryPath = new System.Windows.Forms.Label();
            this.m_txtSpectralLibraryPath = new System.Windows.Forms.TextBox();
            this.m_GroupSingleMz = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_lblProductMDa = new System.Windows.Forms.Label();
            this.m_lblProductPpm = new System.Windows.Forms.Label();
            this.m_lblPrecursorMDa = new System.Windows.Forms.Label();
            this.m_lblprecursorPpm = new System.Windows.Forms.Label();
            this.m_txtProductDa = new System.Windows.Forms.TextBox();
            this.m_txtProductPpm = new System.Windows.Forms.TextBox();
            this.m_lblPlus = new System.Windows.Forms.Label();
            this.m_lblProductIon = new System.Windows.Forms.Label();
            this.m_lblPrecursorIon = new System.Windows.Forms.Label();
            this.m_txtPrecursorDa = new System.Windows.Forms.TextBox();
            this.m_txtPrecursorPpm = new System.Windows.Forms.TextBox();
            this.m_LabelPlus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpboxLibrarySelection.SuspendLayout();
            this.m_GroupSingleMz.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpboxLibrarySelection
            // 
            this.m_grpboxLibrarySelection.Controls.Add(this.m_chkApplyToDatabase);
            this.m_grpboxLibrarySelection.Controls.Add(this.m_btnBrowse);
            this.m_grpboxLibrarySelection.Controls.Add(this.m_lblSpectralLibraryPath);
            this.m_grpboxLibrarySelection.Controls.Add(this.m_txtSpectralLibraryPath);
            resources.ApplyResources(this.m_grpboxLibrarySelection, "m_grpboxLibrarySelection");
            this.m_grpboxLibrarySelection.Name = "m_grpboxLibrarySelection";
            this.m_grpboxLibrarySelection.TabStop = false;
            // 
            // m_chkApplyToDatabase
            // 
            resources.ApplyResources(this.m_chkApplyToDatabase, "m_chkApplyToDatabase");
            this.m_chkApplyToDatabase.Name = "m_chkApplyToDatabase";
            this.m_chkApplyToDatabase.UseVisualStyleBackColor = true;
            // 
            // m_btnBrowse
            // 
            resources.ApplyResources(this.m_btnBrowse, "m_btnBrowse");
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.UseVisualStyleBackColor = true;
            // 
            // m_lblSpectralLibraryPath
            // 
            resources.ApplyResources(this.m_lblSpectralLibraryPath, "m_lblSpectralLibraryPath");
            this.m_lblSpectralLibraryPath.Name = "m_lblSpectralLibraryPath";
            // 
            // m_txtSpectralLibraryPath
            // 
            resources.ApplyResources(this.m_txtSpectralLibraryPath, "m_txtSpectralLibraryPath");
            this.m_txtSpectralLibraryPath.Name = "m_txtSpectralLibraryPath";
            // 
            // m_GroupSingleMz
            // 
            this.m_GroupSingleMz.Controls.Add(this.label6);
            this.m_GroupSingleMz.Controls.Add(this.label5);
            this.m_GroupSingleMz.Controls.Add(this.label3);
            this.m_GroupSingleMz.Controls.Add(this.label2);
            this.m_GroupSingleMz.Controls.Add(this.label1);
            this.m_GroupSingleMz.Controls.Add(this.label4);
            this.m_GroupSingleMz.Controls.Add(this.m_lblProductMDa);
            this.m_GroupSingleMz.Controls.Add(this.m_lblProductPpm);
            this.m_GroupSingleMz.Controls.Add(this.m_lblPrecursorMDa);
            this.m_GroupSingleMz.Controls.Add(this.m_lblprecursorPpm);
            this.m_GroupSingleMz.Controls.Add(this.m_txtProductDa);
            this.m_GroupSingleMz.Controls.Add(this.m_txtProductPpm);
            this.m_GroupSingleMz.Controls.Add(this.m_lblPlus);
            this.m_GroupSingleMz.Controls.Add(this.m_lblProductIon);
            this.m_GroupSingleMz.Controls.Add(this.m_lblPrecursorIon);
            this.m_GroupSingleMz.Controls.Add(this.m_txtPrecursorDa);
            this.m_GroupSingleMz.Controls.Add(this.m_txtPrecursorPpm);
            this.m_GroupSingleMz.Controls.Add(this.m_LabelPlus);
            resources.ApplyResources(this.m_GroupSingleMz, "m_GroupSingleMz");
            this.m_GroupSingleMz.Name = "m_GroupSingleMz";
            this.m_GroupSingleMz.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_lblProductMDa
            // 
            resources.ApplyResources(this.m_lblProductMDa, "m_lblProductMDa");
            this.m_lblProductMDa.Name = "m_lblProductMDa";
            // 
            // m_lblProductPpm
            // 
            resources.ApplyResources(this.m_lblProductPpm, "m_lblProductPpm");
            this.m_lblProductPpm.Name = "m_lblProductPpm";
            // 
            // m_lblPrecursorMDa
            // 
            resources.ApplyResources(this.m_lblPrecursorMDa, "m_lblPrecursorMDa");
            this.m_lblPrecursorMDa.Name = "m_lblPrecursorMDa";
            // 
            // m_lblprecursorPpm
            // 
            resources.ApplyResources(this.m_lblprecursorPpm, "m_lblprecursorPpm");
            this.m_lblprecursorPpm.Name = "m_lblprecursorPpm";
            // 
            // m_txtProductDa
            // 
            this.m_txtProductDa.AcceptsTab = true;
            resources.ApplyResources(this.m_txtProductDa, "m_txtProductDa");
            this.m_txtProductDa.Name = "m_txtProductDa";
            // 
            // m_txtProductPpm
            // 
            this.m_txtProductPpm.AcceptsTab = true;
            resources.ApplyResources(this.m_txtProductPpm, "m_txtProductPpm");
            this.m_txtProductPpm.Name = "m_txtProductPpm";
            // 
            // m_lblPlus
            // 
            resources.ApplyResources(this.m_lblPlus, "m_lblPlus");
            this.m_lblPlus.Name = "m_lblPlus";
            // 
            // m_lblProductIon
            // 
            resources.ApplyResources(this.m_lblProductIon, "m_lblProductIon");
            this.m_lblProductIon.Name = "m_lblProductIon";
            // 
            // m_lblPrecursorIon
            // 
            resources.ApplyResources(this.m_lblPrecursorIon, "m_lblPrecursorIon");
            this.m_lblPrecursorIon.Name = "m_lblPrecursorIon";
            // 
            // m_txtPrecursorDa
            // 
            this.m_txtPrecursorDa.AcceptsTab = true;
            resources.ApplyResources(this.m_txtPrecursorDa, "m_txtPrecursorDa");
            this.m_txtPrecursorDa.Name = "m_txtPrecursorDa";
            // 
            // m_txtPrecursorPpm
            // 
            this.m_txtPrecursorPpm.AcceptsTab = true;
            resources.ApplyResources(this.m_txtPrecursorPpm, "m_txtPrecursorPpm");
            this.m_txtPrecursorPpm.Name = "m_txtPrecursorPpm";
            // 
            // m_LabelPlus
            // 
            resources.ApplyResources(this.m_LabelPlus, "m_LabelPlus");
            this.m_LabelPlus.Name = "m_LabelPlus";
            // 
            // LibrarySearchLCSettingsUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_GroupSingleMz);
            this.Controls.Add(this.m_grpboxLibrarySelection);
            this.Name = "LibrarySearchLCSettingsUIControl";
            this.Controls.SetChildIndex(this.m_grpboxLibrarySelection, 0);
            this.Controls.SetChildIndex(this.m_GroupSingleMz, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpboxLibrarySelection.ResumeLayout(false);
            this.m_grpboxLibrarySelection.PerformLayout();
            this.m_GroupSingleMz.ResumeLayout(false);
            this.m_GroupSingleMz.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
