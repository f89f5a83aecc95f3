namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class FileSaveOptionsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileSaveOptionsControl));
            this.m_RadioBtnSaveMinimalResults = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnSaveCompleteResults = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_RadioBtnSaveMinimalResults
            // 
            resources.ApplyResources(this.m_RadioBtnSaveMinimalResults, "m_RadioBtnSaveMinimalResults");
            this.m_RadioBtnSaveMinimalResults.Name = "m_RadioBtnSaveMinimalResults";
            // 
            // m_RadioBtnSaveCompleteResults
            // 
            resources.ApplyResources(this.m_RadioBtnSaveCompleteResults, "m_RadioBtnSaveCompleteResults");
            this.m_RadioBtnSaveCompleteResults.Name = "m_RadioBtnSaveCompleteResults";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_RadioBtnSaveCompleteResults);
            this.groupBox1.Controls.Add(this.m_RadioBtnSaveMinimalResults);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // FileSaveOptionsControl
            // 
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "FileSaveOptionsControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton m_RadioBtnSaveMinimalResults;
        private System.Windows.Forms.RadioButton m_RadioBtnSaveCompleteResults;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
