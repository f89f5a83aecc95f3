namespace Agilent.MassSpectrometry.DataAnalysis.FileDialogControls
{
    partial class QualFileDialogSaveMethodControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected System.Windows.Forms.RadioButton m_radioBtnSaveBoth;
        protected System.Windows.Forms.RadioButton m_radioBtnSaveOnlyQual;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QualFileDialogSaveMethodControl));
            this.m_radioBtnSaveBoth = new System.Windows.Forms.RadioButton();
            this.m_radioBtnSaveOnlyQual = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_radioBtnSaveBoth
            // 
            resources.ApplyResources(this.m_radioBtnSaveBoth, "m_radioBtnSaveBoth");
            this.m_radioBtnSaveBoth.Name = "m_radioBtnSaveBoth";
            this.m_radioBtnSaveBoth.TabStop = true;
            this.m_radioBtnSaveBoth.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnSaveOnlyQual
            // 
            resources.ApplyResources(this.m_radioBtnSaveOnlyQual, "m_radioBtnSaveOnlyQual");
            this.m_radioBtnSaveOnlyQual.Name = "m_radioBtnSaveOnlyQual";
            this.m_radioBtnSaveOnlyQual.TabStop = true;
            this.m_radioBtnSaveOnlyQual.UseVisualStyleBackColor = true;
            // 
            // QualFileDialogSaveMethodControl
            // 
            this.Controls.Add(this.m_radioBtnSaveBoth);
            this.Controls.Add(this.m_radioBtnSaveOnlyQual);
            this.Name = "QualFileDialogSaveMethodControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_radioBtnSaveOnlyQual, 0);
            this.Controls.SetChildIndex(this.m_radioBtnSaveBoth, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
