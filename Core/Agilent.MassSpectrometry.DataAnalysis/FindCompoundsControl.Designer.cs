namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class FindCompoundsControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindCompoundsControl));
            this.m_CheckBoxClearOldResults = new System.Windows.Forms.CheckBox();
            this.m_GrpBoxPreviousResults = new System.Windows.Forms.GroupBox();
            this.m_LabelIntegrate = new System.Windows.Forms.Label();
            this.highlightResultsControl1 = new HighlightResultsControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxPreviousResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_CheckBoxClearOldResults
            // 
            resources.ApplyResources(this.m_CheckBoxClearOldResults, "m_CheckBoxClearOldResults");
            this.m_CheckBoxClearOldResults.Name = "m_CheckBoxClearOldResults";
            // 
            // m_GrpBoxPreviousResults
            // 
            this.m_GrpBoxPreviousResults.Controls.Add(this.m_LabelIntegrate);
            this.m_GrpBoxPreviousResults.Controls.Add(this.m_CheckBoxClearOldResults);
            resources.ApplyResources(this.m_GrpBoxPreviousResults, "m_GrpBoxPreviousResults");
            this.m_GrpBoxPreviousResults.Name = "m_GrpBoxPreviousResults";
            this.m_GrpBoxPreviousResults.TabStop = false;
            // 
            // m_LabelIntegrate
            // 
            resources.ApplyResources(this.m_LabelIntegrate, "m_LabelIntegrate");
            this.m_LabelIntegrate.Name = "m_LabelIntegrate";
            // 
            // highlightResultsControl1
            // 
            resources.ApplyResources(this.highlightResultsControl1, "highlightResultsControl1");
            this.highlightResultsControl1.Name = "highlightResultsControl1";
            // 
            // FindCompoundsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.highlightResultsControl1);
            this.Controls.Add(this.m_GrpBoxPreviousResults);
            resources.ApplyResources(this, "$this");
            this.Name = "FindCompoundsControl";
            this.Controls.SetChildIndex(this.m_GrpBoxPreviousResults, 0);
            this.Controls.SetChildIndex(this.highlightResultsControl1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxPreviousResults.ResumeLayout(false);
            this.m_GrpBoxPreviousResults.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.GroupBox m_GrpBoxPreviousResults;
        private System.Windows.Forms.CheckBox m_CheckBoxClearOldResults;
        private System.Windows.Forms.Label m_LabelIntegrate;
        private HighlightResultsControl highlightResultsControl1;

    }
}
