namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class LibrarySearchLCResultUIControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibrarySearchLCResultUIControl));
            this.m_grpBoxSearchResults = new System.Windows.Forms.GroupBox();
            this.m_lblMaxHit = new System.Windows.Forms.Label();
            this.m_lblHits = new System.Windows.Forms.Label();
            this.m_txtMaxHitCount = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_chkReverse = new System.Windows.Forms.CheckBox();
            this.m_chkForward = new System.Windows.Forms.CheckBox();
            this.m_txtMinReverseMatchScore = new System.Windows.Forms.TextBox();
            this.m_txtMinForwardMatchScore = new System.Windows.Forms.TextBox();
            this.m_grpSearchMethod = new System.Windows.Forms.GroupBox();
            this.m_ExcludePrecursorChkBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxSearchResults.SuspendLayout();
            this.m_grpSearchMethod.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxSearchResults
            // 
            this.m_grpBoxSearchResults.Controls.Add(this.m_lblMaxHit);
            this.m_grpBoxSearchResults.Controls.Add(this.m_lblHits);
            this.m_grpBoxSearchResults.Controls.Add(this.m_txtMaxHitCount);
            resources.ApplyResources(this.m_grpBoxSearchResults, "m_grpBoxSearchResults");
            this.m_grpBoxSearchResults.Name = "m_grpBoxSearchResults";
            this.m_grpBoxSearchResults.TabStop = false;
            // 
            // m_lblMaxHit
            // 
            resources.ApplyResources(this.m_lblMaxHit, "m_lblMaxHit");
            this.m_lblMaxHit.Name = "m_lblMaxHit";
            // 
            // m_lblHits
            // 
            resources.ApplyResources(this.m_lblHits, "m_lblHits");
            this.m_lblHits.Name = "m_lblHits";
            // 
            // m_txtMaxHitCount
            // 
            resources.ApplyResources(this.m_txtMaxHitCount, "m_txtMaxHitCount");
            this.m_txtMaxHitCount.Name = "m_txtMaxHitCount";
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
            // m_chkReverse
            // 
            resources.ApplyResources(this.m_chkReverse, "m_chkReverse");
            this.m_chkReverse.Name = "m_chkReverse";
            this.m_chkReverse.UseVisualStyleBackColor = true;
            // 
            // m_chkForward
            // 
            resources.ApplyResources(this.m_chkForward, "m_chkForward");
            this.m_chkForward.Name = "m_chkForward";
            this.m_chkForward.UseVisualStyleBackColor = true;
            // 
            // m_txtMinReverseMatchScore
            // 
            resources.ApplyResources(this.m_txtMinReverseMatchScore, "m_txtMinReverseMatchScore");
            this.m_txtMinReverseMatchScore.Name = "m_txtMinReverseMatchScore";
            // 
            // m_txtMinForwardMatchScore
            // 
            resources.ApplyResources(this.m_txtMinForwardMatchScore, "m_txtMinForwardMatchScore");
            this.m_txtMinForwardMatchScore.Name = "m_txtMinForwardMatchScore";
            // 
            // m_grpSearchMethod
            // 
            this.m_grpSearchMethod.Controls.Add(this.m_ExcludePrecursorChkBox);
            this.m_grpSearchMethod.Controls.Add(this.label2);
            this.m_grpSearchMethod.Controls.Add(this.m_chkForward);
            this.m_grpSearchMethod.Controls.Add(this.label1);
            this.m_grpSearchMethod.Controls.Add(this.m_txtMinForwardMatchScore);
            this.m_grpSearchMethod.Controls.Add(this.m_chkReverse);
            this.m_grpSearchMethod.Controls.Add(this.m_txtMinReverseMatchScore);
            resources.ApplyResources(this.m_grpSearchMethod, "m_grpSearchMethod");
            this.m_grpSearchMethod.Name = "m_grpSearchMethod";
            this.m_grpSearchMethod.TabStop = false;
            // 
            // m_ExcludePrecursorChkBox
            // 
            resources.ApplyResources(this.m_ExcludePrecursorChkBox, "m_ExcludePrecursorChkBox");
            this.m_ExcludePrecursorChkBox.Name = "m_ExcludePrecursorChkBox";
            this.m_ExcludePrecursorChkBox.UseVisualStyleBackColor = true;
            // 
            // LibrarySearchLCResultUIControl
            // 
            this.Controls.Add(this.m_grpSearchMethod);
            this.Controls.Add(this.m_grpBoxSearchResults);
            this.Name = "LibrarySearchLCResultUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxSearchResults, 0);
            this.Controls.SetChildIndex(this.m_grpSearchMethod, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxSearchResults.ResumeLayout(false);
            this.m_grpBoxSearchResults.PerformLayout();
            this.m_grpSearchMethod.ResumeLayout(false);
            this.m_grpSearchMethod.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpBoxSearchResults;
        private System.Windows.Forms.TextBox m_txtMaxHitCount;
        private System.Windows.Forms.Label m_lblHits;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox m_chkReverse;
        private System.Windows.Forms.CheckBox m_chkForward;
        private System.Windows.Forms.TextBox m_txtMinReverseMatchScore;
        private System.Windows.Forms.TextBox m_txtMinForwardMatchScore;
        private System.Windows.Forms.GroupBox m_grpSearchMethod;
        private System.Windows.Forms.Label m_lblMaxHit;
        private System.Windows.Forms.CheckBox m_ExcludePrecursorChkBox;
    }
}
