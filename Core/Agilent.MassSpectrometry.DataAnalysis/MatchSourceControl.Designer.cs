namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class MatchSourceControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatchSourceControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_LabelMassesInfo = new System.Windows.Forms.Label();
            this.m_TxtBoxMasses = new System.Windows.Forms.TextBox();
            this.m_ChkBoxUseMasses = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxUseSequences = new System.Windows.Forms.CheckBox();
            this.m_RadioButtonWorklist = new System.Windows.Forms.RadioButton();
            this.m_RadioButtonSequenceMass = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_LabelMassesInfo);
            this.groupBox1.Controls.Add(this.m_TxtBoxMasses);
            this.groupBox1.Controls.Add(this.m_ChkBoxUseMasses);
            this.groupBox1.Controls.Add(this.m_ChkBoxUseSequences);
            this.groupBox1.Controls.Add(this.m_RadioButtonWorklist);
            this.groupBox1.Controls.Add(this.m_RadioButtonSequenceMass);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_LabelMassesInfo
            // 
            resources.ApplyResources(this.m_LabelMassesInfo, "m_LabelMassesInfo");
            this.m_LabelMassesInfo.Name = "m_LabelMassesInfo";
            // 
            // m_TxtBoxMasses
            // 
            resources.ApplyResources(this.m_TxtBoxMasses, "m_TxtBoxMasses");
            this.m_TxtBoxMasses.Name = "m_TxtBoxMasses";
            // 
            // m_ChkBoxUseMasses
            // 
            resources.ApplyResources(this.m_ChkBoxUseMasses, "m_ChkBoxUseMasses");
            this.m_ChkBoxUseMasses.Name = "m_ChkBoxUseMasses";
            this.m_ChkBoxUseMasses.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxUseSequences
            // 
            resources.ApplyResources(this.m_ChkBoxUseSequences, "m_ChkBoxUseSequences");
            this.m_ChkBoxUseSequences.Name = "m_ChkBoxUseSequences";
            this.m_ChkBoxUseSequences.UseVisualStyleBackColor = true;
            // 
            // m_RadioButtonWorklist
            // 
            resources.ApplyResources(this.m_RadioButtonWorklist, "m_RadioButtonWorklist");
            this.m_RadioButtonWorklist.Name = "m_RadioButtonWorklist";
            this.m_RadioButtonWorklist.TabStop = true;
            this.m_RadioButtonWorklist.UseVisualStyleBackColor = true;
            // 
            // m_RadioButtonSequenceMass
            // 
            resources.ApplyResources(this.m_RadioButtonSequenceMass, "m_RadioButtonSequenceMass");
            this.m_RadioButtonSequenceMass.Name = "m_RadioButtonSequenceMass";
            this.m_RadioButtonSequenceMass.TabStop = true;
            this.m_RadioButtonSequenceMass.UseVisualStyleBackColor = true;
            // 
            // MatchSourceControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBox1);
            this.Name = "MatchSourceControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label m_LabelMassesInfo;
        private System.Windows.Forms.TextBox m_TxtBoxMasses;
        private System.Windows.Forms.CheckBox m_ChkBoxUseMasses;
        private System.Windows.Forms.CheckBox m_ChkBoxUseSequences;
        private System.Windows.Forms.RadioButton m_RadioButtonWorklist;
        private System.Windows.Forms.RadioButton m_RadioButtonSequenceMass;
    }
}
