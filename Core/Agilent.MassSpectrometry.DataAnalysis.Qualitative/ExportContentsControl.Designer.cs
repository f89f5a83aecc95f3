namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public partial class ExportContentsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes resources that are no longer in use.
        /// </summary>
        /// <param name="disposing">true to dispose managed resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated components

        /// <summary>
        /// Initializes the components on the UI form in the designer
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportContentsControl));
            //
            // m_grpBoxExportContents
            //
            m_grpBoxExportContents = new System.Windows.Forms.GroupBox();
            m_radioBtnHighlightedCpds = new System.Windows.Forms.RadioButton();
            m_radioBtnAllCpds = new System.Windows.Forms.RadioButton();

            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxExportContents.SuspendLayout();
            this.SuspendLayout();

            this.m_grpBoxExportContents.Controls.Add(this.m_radioBtnHighlightedCpds);
            this.m_grpBoxExportContents.Controls.Add(this.m_radioBtnAllCpds);

            resources.ApplyResources(this.m_grpBoxExportContents, "m_grpBoxExportContents");
            this.m_grpBoxExportContents.Name = "m_grpBoxExportContents";
            this.m_grpBoxExportContents.TabStop = false;

            resources.ApplyResources(this.m_radioBtnHighlightedCpds, "m_radioBtnHighlightedCpds");
            this.m_radioBtnHighlightedCpds.Name = "m_radioBtnHighlightedCpds";
            this.m_radioBtnHighlightedCpds.TabStop = true;
            this.m_radioBtnHighlightedCpds.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.m_radioBtnAllCpds, "m_radioBtnAllCpds");
            this.m_radioBtnAllCpds.Name = "m_radioBtnAllCpds";
            this.m_radioBtnAllCpds.TabStop = true;
            this.m_radioBtnAllCpds.UseVisualStyleBackColor = true;

            //
            // ExportContentsControl
            //
            this.Controls.Add(this.m_grpBoxExportContents);
            this.Name = "ExportContentsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxExportContents, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxExportContents.ResumeLayout(false);
            this.m_grpBoxExportContents.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpBoxExportContents;
        private System.Windows.Forms.RadioButton m_radioBtnHighlightedCpds;
        private System.Windows.Forms.RadioButton m_radioBtnAllCpds;
    }
}
