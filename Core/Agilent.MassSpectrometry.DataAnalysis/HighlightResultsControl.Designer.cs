namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class HighlightResultsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HighlightResultsControl));
            this.m_GroupBoxNewResults = new System.Windows.Forms.GroupBox();
            this.m_rbtnHighlightallcomps = new System.Windows.Forms.RadioButton();
            this.m_rbtnHighlightfirstcomp = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GroupBoxNewResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GroupBoxNewResults
            // 
            this.m_GroupBoxNewResults.Controls.Add(this.m_rbtnHighlightallcomps);
            this.m_GroupBoxNewResults.Controls.Add(this.m_rbtnHighlightfirstcomp);
            resources.ApplyResources(this.m_GroupBoxNewResults, "m_GroupBoxNewResults");
            this.m_GroupBoxNewResults.Name = "m_GroupBoxNewResults";
            this.m_GroupBoxNewResults.TabStop = false;
            // 
            // m_rbtnHighlightallcomps
            // 
            resources.ApplyResources(this.m_rbtnHighlightallcomps, "m_rbtnHighlightallcomps");
            this.m_rbtnHighlightallcomps.Name = "m_rbtnHighlightallcomps";
            this.m_rbtnHighlightallcomps.TabStop = true;
            this.m_rbtnHighlightallcomps.UseVisualStyleBackColor = true;
            // 
            // m_rbtnHighlightfirstcomp
            // 
            resources.ApplyResources(this.m_rbtnHighlightfirstcomp, "m_rbtnHighlightfirstcomp");
            this.m_rbtnHighlightfirstcomp.Name = "m_rbtnHighlightfirstcomp";
            this.m_rbtnHighlightfirstcomp.TabStop = true;
            this.m_rbtnHighlightfirstcomp.UseVisualStyleBackColor = true;
            // 
            // HighlightResultsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_GroupBoxNewResults);
            this.Name = "HighlightResultsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_GroupBoxNewResults, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GroupBoxNewResults.ResumeLayout(false);
            this.m_GroupBoxNewResults.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        private System.Windows.Forms.GroupBox m_GroupBoxNewResults;
        private System.Windows.Forms.RadioButton m_rbtnHighlightallcomps;
        private System.Windows.Forms.RadioButton m_rbtnHighlightfirstcomp;

    }
}
