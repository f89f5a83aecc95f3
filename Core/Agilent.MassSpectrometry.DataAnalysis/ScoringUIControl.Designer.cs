namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class ScoringUIControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ScoringUIControl ) );
            this.m_grpBoxgbContributionOverAllScore = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_lblPeaks = new System.Windows.Forms.Label();
            this.m_grpBoxContributionToMSMSScore = new System.Windows.Forms.GroupBox();
            this.m_lblMSMSScoredPeakIntensity = new System.Windows.Forms.Label();
            this.m_txtMSMSScoredPeakIntensity = new System.Windows.Forms.TextBox();
            this.m_lblMSMSMatchedIonScore = new System.Windows.Forms.Label();
            this.m_txtMSMSMatchedIonScore = new System.Windows.Forms.TextBox();
            this.m_lblUseTopPeak = new System.Windows.Forms.Label();
            this.m_txtMSMSScore = new System.Windows.Forms.TextBox();
            this.m_lblMSMSScore = new System.Windows.Forms.Label();
            this.m_txtUseTopPeak = new System.Windows.Forms.TextBox();
            this.m_lblMSMSScoreThreshold = new System.Windows.Forms.Label();
            this.m_txtMSMSScoreTreshold = new System.Windows.Forms.TextBox();
            this.m_lblMSScore = new System.Windows.Forms.Label();
            this.m_txtMSScore = new System.Windows.Forms.TextBox();
            ( (System.ComponentModel.ISupportInitialize)( this.m_ChangeProvider ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.m_ErrorProvider ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.m_WarningProvider ) ).BeginInit();
            this.m_grpBoxgbContributionOverAllScore.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.m_grpBoxContributionToMSMSScore.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxgbContributionOverAllScore
            // 
            this.m_grpBoxgbContributionOverAllScore.Controls.Add( this.groupBox1 );
            this.m_grpBoxgbContributionOverAllScore.Controls.Add( this.m_lblMSScore );
            this.m_grpBoxgbContributionOverAllScore.Controls.Add( this.m_txtMSScore );
            resources.ApplyResources( this.m_grpBoxgbContributionOverAllScore, "m_grpBoxgbContributionOverAllScore" );
            this.m_grpBoxgbContributionOverAllScore.Name = "m_grpBoxgbContributionOverAllScore";
            this.m_grpBoxgbContributionOverAllScore.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.m_lblPeaks );
            this.groupBox1.Controls.Add( this.m_grpBoxContributionToMSMSScore );
            this.groupBox1.Controls.Add( this.m_lblUseTopPeak );
            this.groupBox1.Controls.Add( this.m_txtMSMSScore );
            this.groupBox1.Controls.Add( this.m_lblMSMSScore );
            this.groupBox1.Controls.Add( this.m_txtUseTopPeak );
            this.groupBox1.Controls.Add( this.m_lblMSMSScoreThreshold );
            this.groupBox1.Controls.Add( this.m_txtMSMSScoreTreshold );
            resources.ApplyResources( this.groupBox1, "groupBox1" );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_lblPeaks
            // 
            resources.ApplyResources( this.m_lblPeaks, "m_lblPeaks" );
            this.m_lblPeaks.Name = "m_lblPeaks";
            // 
            // m_grpBoxContributionToMSMSScore
            // 
            this.m_grpBoxContributionToMSMSScore.Controls.Add( this.m_lblMSMSScoredPeakIntensity );
            this.m_grpBoxContributionToMSMSScore.Controls.Add( this.m_txtMSMSScoredPeakIntensity );
            this.m_grpBoxContributionToMSMSScore.Controls.Add( this.m_lblMSMSMatchedIonScore );
            this.m_grpBoxContributionToMSMSScore.Controls.Add( this.m_txtMSMSMatchedIonScore );
            resources.ApplyResources( this.m_grpBoxContributionToMSMSScore, "m_grpBoxContributionToMSMSScore" );
            this.m_grpBoxContributionToMSMSScore.Name = "m_grpBoxContributionToMSMSScore";
            this.m_grpBoxContributionToMSMSScore.TabStop = false;
            // 
            // m_lblMSMSScoredPeakIntensity
            // 
            resources.ApplyResources( this.m_lblMSMSScoredPeakIntensity, "m_lblMSMSScoredPeakIntensity" );
            this.m_lblMSMSScoredPeakIntensity.Name = "m_lblMSMSScoredPeakIntensity";
            // 
            // m_txtMSMSScoredPeakIntensity
            // 
            resources.ApplyResources( this.m_txtMSMSScoredPeakIntensity, "m_txtMSMSScoredPeakIntensity" );
            this.m_txtMSMSScoredPeakIntensity.Name = "m_txtMSMSScoredPeakIntensity";
            // 
            // m_lblMSMSMatchedIonScore
            // 
            resources.ApplyResources( this.m_lblMSMSMatchedIonScore, "m_lblMSMSMatchedIonScore" );
            this.m_lblMSMSMatchedIonScore.Name = "m_lblMSMSMatchedIonScore";
            // 
            // m_txtMSMSMatchedIonScore
            // 
            resources.ApplyResources( this.m_txtMSMSMatchedIonScore, "m_txtMSMSMatchedIonScore" );
            this.m_txtMSMSMatchedIonScore.Name = "m_txtMSMSMatchedIonScore";
            // 
            // m_lblUseTopPeak
            // 
            resources.ApplyResources( this.m_lblUseTopPeak, "m_lblUseTopPeak" );
            this.m_lblUseTopPeak.Name = "m_lblUseTopPeak";
            // 
            // m_txtMSMSScore
            // 
            resources.ApplyResources( this.m_txtMSMSScore, "m_txtMSMSScore" );
            this.m_txtMSMSScore.Name = "m_txtMSMSScore";
            // 
            // m_lblMSMSScore
            // 
            resources.ApplyResources( this.m_lblMSMSScore, "m_lblMSMSScore" );
            this.m_lblMSMSScore.Name = "m_lblMSMSScore";
            // 
            // m_txtUseTopPeak
            // 
            resources.ApplyResources( this.m_txtUseTopPeak, "m_txtUseTopPeak" );
            this.m_txtUseTopPeak.Name = "m_txtUseTopPeak";
            // 
            // m_lblMSMSScoreThreshold
            // 
            resources.ApplyResources( this.m_lblMSMSScoreThreshold, "m_lblMSMSScoreThreshold" );
            this.m_lblMSMSScoreThreshold.Name = "m_lblMSMSScoreThreshold";
            // 
            // m_txtMSMSScoreTreshold
            // 
            resources.ApplyResources( this.m_txtMSMSScoreTreshold, "m_txtMSMSScoreTreshold" );
            this.m_txtMSMSScoreTreshold.Name = "m_txtMSMSScoreTreshold";
            // 
            // m_lblMSScore
            // 
            resources.ApplyResources( this.m_lblMSScore, "m_lblMSScore" );
            this.m_lblMSScore.Name = "m_lblMSScore";
            // 
            // m_txtMSScore
            // 
            resources.ApplyResources( this.m_txtMSScore, "m_txtMSScore" );
            this.m_txtMSScore.Name = "m_txtMSScore";
            // 
            // ScoringUIControl
            // 
            this.Controls.Add( this.m_grpBoxgbContributionOverAllScore );
            this.Name = "ScoringUIControl";
            resources.ApplyResources( this, "$this" );
            this.Controls.SetChildIndex( this.m_grpBoxgbContributionOverAllScore, 0 );
            ( (System.ComponentModel.ISupportInitialize)( this.m_ChangeProvider ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.m_ErrorProvider ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.m_WarningProvider ) ).EndInit();
            this.m_grpBoxgbContributionOverAllScore.ResumeLayout( false );
            this.m_grpBoxgbContributionOverAllScore.PerformLayout();
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.m_grpBoxContributionToMSMSScore.ResumeLayout( false );
            this.m_grpBoxContributionToMSMSScore.PerformLayout();
            this.ResumeLayout( false );

        }

        #endregion

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox m_grpBoxgbContributionOverAllScore;
        private System.Windows.Forms.Label m_lblMSScore;
        private System.Windows.Forms.TextBox m_txtMSScore;
        private System.Windows.Forms.Label m_lblMSMSScore;
        private System.Windows.Forms.TextBox m_txtMSMSScore;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label m_lblMSMSScoredPeakIntensity;
        private System.Windows.Forms.TextBox m_txtMSMSScoredPeakIntensity;
        private System.Windows.Forms.Label m_lblMSMSMatchedIonScore;
        private System.Windows.Forms.TextBox m_txtMSMSMatchedIonScore;
        private System.Windows.Forms.Label m_lblUseTopPeak;
        private System.Windows.Forms.TextBox m_txtUseTopPeak;
        private System.Windows.Forms.Label m_lblMSMSScoreThreshold;
        private System.Windows.Forms.TextBox m_txtMSMSScoreTreshold;
        private System.Windows.Forms.GroupBox m_grpBoxContributionToMSMSScore;
        private System.Windows.Forms.Label m_lblPeaks;
    }
}
