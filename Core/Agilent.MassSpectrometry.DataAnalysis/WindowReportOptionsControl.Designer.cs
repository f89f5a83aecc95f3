namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Parameter Editor control to handle the Window report options control 
    /// </summary>
    /// <remarks>Parameter Editor control to handle the Window report options control </remarks>
    partial class WindowReportOptionsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowReportOptionsControl));
            this.m_GrpBoxOrientation = new System.Windows.Forms.GroupBox();
            this.m_RadioBtnLandscape = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnPortrait = new System.Windows.Forms.RadioButton();
            this.m_GrpBoxFooter = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_TxtRightCustFooter = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_TxtCenterCustFooter = new System.Windows.Forms.TextBox();
            this.m_TxtLeftCustFooter = new System.Windows.Forms.TextBox();
            this.m_RadioBtnCustFooter = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnPgNoInFooter = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnNoFooter = new System.Windows.Forms.RadioButton();
            this.m_ChkBoxFitToOnePgWide = new System.Windows.Forms.CheckBox();
            this.m_GrpBoxScaling = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxOrientation.SuspendLayout();
            this.m_GrpBoxFooter.SuspendLayout();
            this.m_GrpBoxScaling.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GrpBoxOrientation
            // 
            this.m_GrpBoxOrientation.Controls.Add(this.m_RadioBtnLandscape);
            this.m_GrpBoxOrientation.Controls.Add(this.m_RadioBtnPortrait);
            resources.ApplyResources(this.m_GrpBoxOrientation, "m_GrpBoxOrientation");
            this.m_GrpBoxOrientation.Name = "m_GrpBoxOrientation";
            this.m_GrpBoxOrientation.TabStop = false;
            // 
            // m_RadioBtnLandscape
            // 
            resources.ApplyResources(this.m_RadioBtnLandscape, "m_RadioBtnLandscape");
            this.m_RadioBtnLandscape.Name = "m_RadioBtnLandscape";
            // 
            // m_RadioBtnPortrait
            // 
            resources.ApplyResources(this.m_RadioBtnPortrait, "m_RadioBtnPortrait");
            this.m_RadioBtnPortrait.Name = "m_RadioBtnPortrait";
            // 
            // m_GrpBoxFooter
            // 
            this.m_GrpBoxFooter.Controls.Add(this.label3);
            this.m_GrpBoxFooter.Controls.Add(this.m_TxtRightCustFooter);
            this.m_GrpBoxFooter.Controls.Add(this.label2);
            this.m_GrpBoxFooter.Controls.Add(this.label1);
            this.m_GrpBoxFooter.Controls.Add(this.m_TxtCenterCustFooter);
            this.m_GrpBoxFooter.Controls.Add(this.m_TxtLeftCustFooter);
            this.m_GrpBoxFooter.Controls.Add(this.m_RadioBtnCustFooter);
            this.m_GrpBoxFooter.Controls.Add(this.m_RadioBtnPgNoInFooter);
            this.m_GrpBoxFooter.Controls.Add(this.m_RadioBtnNoFooter);
            resources.ApplyResources(this.m_GrpBoxFooter, "m_GrpBoxFooter");
            this.m_GrpBoxFooter.Name = "m_GrpBoxFooter";
            this.m_GrpBoxFooter.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_TxtRightCustFooter
            // 
            resources.ApplyResources(this.m_TxtRightCustFooter, "m_TxtRightCustFooter");
            this.m_TxtRightCustFooter.Name = "m_TxtRightCustFooter";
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
            // m_TxtCenterCustFooter
            // 
            resources.ApplyResources(this.m_TxtCenterCustFooter, "m_TxtCenterCustFooter");
            this.m_TxtCenterCustFooter.Name = "m_TxtCenterCustFooter";
            // 
            // m_TxtLeftCustFooter
            // 
            resources.ApplyResources(this.m_TxtLeftCustFooter, "m_TxtLeftCustFooter");
            this.m_TxtLeftCustFooter.Name = "m_TxtLeftCustFooter";
            // 
            // m_RadioBtnCustFooter
            // 
            resources.ApplyResources(this.m_RadioBtnCustFooter, "m_RadioBtnCustFooter");
            this.m_RadioBtnCustFooter.Name = "m_RadioBtnCustFooter";
            // 
            // m_RadioBtnPgNoInFooter
            // 
            resources.ApplyResources(this.m_RadioBtnPgNoInFooter, "m_RadioBtnPgNoInFooter");
            this.m_RadioBtnPgNoInFooter.Name = "m_RadioBtnPgNoInFooter";
            // 
            // m_RadioBtnNoFooter
            // 
            resources.ApplyResources(this.m_RadioBtnNoFooter, "m_RadioBtnNoFooter");
            this.m_RadioBtnNoFooter.Name = "m_RadioBtnNoFooter";
            // 
            // m_ChkBoxFitToOnePgWide
            // 
            resources.ApplyResources(this.m_ChkBoxFitToOnePgWide, "m_ChkBoxFitToOnePgWide");
            this.m_ChkBoxFitToOnePgWide.Name = "m_ChkBoxFitToOnePgWide";
            this.m_ChkBoxFitToOnePgWide.UseVisualStyleBackColor = true;
            // 
            // m_GrpBoxScaling
            // 
            this.m_GrpBoxScaling.Controls.Add(this.m_ChkBoxFitToOnePgWide);
            resources.ApplyResources(this.m_GrpBoxScaling, "m_GrpBoxScaling");
            this.m_GrpBoxScaling.Name = "m_GrpBoxScaling";
            this.m_GrpBoxScaling.TabStop = false;
            // 
            // WindowReportOptionsControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GrpBoxScaling);
            this.Controls.Add(this.m_GrpBoxOrientation);
            this.Controls.Add(this.m_GrpBoxFooter);
            this.Name = "WindowReportOptionsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_GrpBoxFooter, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxOrientation, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxScaling, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxOrientation.ResumeLayout(false);
            this.m_GrpBoxOrientation.PerformLayout();
            this.m_GrpBoxFooter.ResumeLayout(false);
            this.m_GrpBoxFooter.PerformLayout();
            this.m_GrpBoxScaling.ResumeLayout(false);
            this.m_GrpBoxScaling.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Variables
        private System.Windows.Forms.GroupBox m_GrpBoxOrientation;
        private System.Windows.Forms.RadioButton m_RadioBtnLandscape;
        private System.Windows.Forms.RadioButton m_RadioBtnPortrait;
        private System.Windows.Forms.GroupBox m_GrpBoxFooter;
        private System.Windows.Forms.RadioButton m_RadioBtnCustFooter;
        private System.Windows.Forms.RadioButton m_RadioBtnPgNoInFooter;
        private System.Windows.Forms.RadioButton m_RadioBtnNoFooter;
        private System.Windows.Forms.TextBox m_TxtLeftCustFooter;
        private System.Windows.Forms.CheckBox m_ChkBoxFitToOnePgWide;
        private System.Windows.Forms.GroupBox m_GrpBoxScaling;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox m_TxtRightCustFooter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_TxtCenterCustFooter;
        #endregion
    }
}
