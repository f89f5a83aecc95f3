namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class LibrarySearchLCScoringUIControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibrarySearchLCScoringUIControl));
            this.m_grpBoxSearchMethod = new System.Windows.Forms.GroupBox();
            this.m_lblReverse = new System.Windows.Forms.Label();
            this.m_lblForward = new System.Windows.Forms.Label();
            this.m_radioBtnForward = new System.Windows.Forms.RadioButton();
            this.m_radioBtnReverse = new System.Windows.Forms.RadioButton();
            this.m_lblMinFwdScore = new System.Windows.Forms.Label();
            this.m_txtFwdScore = new System.Windows.Forms.TextBox();
            this.m_txtRevScore = new System.Windows.Forms.TextBox();
            this.m_lblMinRevScore = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxSearchMethod.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxSearchMethod
            // 
            this.m_grpBoxSearchMethod.Controls.Add(this.m_txtRevScore);
            this.m_grpBoxSearchMethod.Controls.Add(this.m_lblMinRevScore);
            this.m_grpBoxSearchMethod.Controls.Add(this.m_txtFwdScore);
            this.m_grpBoxSearchMethod.Controls.Add(this.m_lblMinFwdScore);
            this.m_grpBoxSearchMethod.Controls.Add(this.m_lblReverse);
            this.m_grpBoxSearchMethod.Controls.Add(this.m_lblForward);
            this.m_grpBoxSearchMethod.Controls.Add(this.m_radioBtnForward);
            this.m_grpBoxSearchMethod.Controls.Add(this.m_radioBtnReverse);
            resources.ApplyResources(this.m_grpBoxSearchMethod, "m_grpBoxSearchMethod");
            this.m_grpBoxSearchMethod.Name = "m_grpBoxSearchMethod";
            this.m_grpBoxSearchMethod.TabStop = false;
            // 
            // m_lblReverse
            // 
            resources.ApplyResources(this.m_lblReverse, "m_lblReverse");
            this.m_lblReverse.Name = "m_lblReverse";
            // 
            // m_lblForward
            // 
            resources.ApplyResources(this.m_lblForward, "m_lblForward");
            this.m_lblForward.Name = "m_lblForward";
            // 
            // m_radioBtnForward
            // 
            resources.ApplyResources(this.m_radioBtnForward, "m_radioBtnForward");
            this.m_radioBtnForward.Name = "m_radioBtnForward";
            this.m_radioBtnForward.TabStop = true;
            this.m_radioBtnForward.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnReverse
            // 
            resources.ApplyResources(this.m_radioBtnReverse, "m_radioBtnReverse");
            this.m_radioBtnReverse.Name = "m_radioBtnReverse";
            this.m_radioBtnReverse.TabStop = true;
            this.m_radioBtnReverse.UseVisualStyleBackColor = true;
            // 
            // m_lblMinFwdScore
            // 
            resources.ApplyResources(this.m_lblMinFwdScore, "m_lblMinFwdScore");
            this.m_lblMinFwdScore.Name = "m_lblMinFwdScore";
            // 
            // m_txtFwdScore
            // 
            resources.ApplyResources(this.m_txtFwdScore, "m_txtFwdScore");
            this.m_txtFwdScore.Name = "m_txtFwdScore";
            // 
            // m_txtRevScore
            // 
            resources.ApplyResources(this.m_txtRevScore, "m_txtRevScore");
            this.m_txtRevScore.Name = "m_txtRevScore";
            // 
            // m_lblMinRevScore
            // 
            resources.ApplyResources(this.m_lblMinRevScore, "m_lblMinRevScore");
            this.m_lblMinRevScore.Name = "m_lblMinRevScore";
            // 
            // LibrarySearchLCScoringUIControl
            // 
            this.Controls.Add(this.m_grpBoxSearchMethod);
            this.Name = "LibrarySearchLCScoringUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxSearchMethod, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxSearchMethod.ResumeLayout(false);
            this.m_grpBoxSearchMethod.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.GroupBox m_grpBoxSearchMethod;
        private System.Windows.Forms.RadioButton m_radioBtnForward;
        private System.Windows.Forms.RadioButton m_radioBtnReverse;
        private System.Windows.Forms.Label m_lblReverse;
        private System.Windows.Forms.Label m_lblForward;
        private System.Windows.Forms.TextBox m_txtRevScore;
        private System.Windows.Forms.Label m_lblMinRevScore;
        private System.Windows.Forms.TextBox m_txtFwdScore;
        private System.Windows.Forms.Label m_lblMinFwdScore;
    }
}
