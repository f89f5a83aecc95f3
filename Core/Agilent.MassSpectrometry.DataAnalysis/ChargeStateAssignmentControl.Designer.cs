namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class ChargeStateAssignmentControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Label m_LabelAbsTolerance;
        private System.Windows.Forms.TextBox m_TextAbsTolerance;
        private System.Windows.Forms.Label m_LabelMz;
        private System.Windows.Forms.TextBox m_TextRelTolerance;
        private System.Windows.Forms.Label m_LabelRelTolerance;
        private System.Windows.Forms.GroupBox m_GrpBoxIsotope;
        private System.Windows.Forms.GroupBox m_GrpBoxChargeState;
        private System.Windows.Forms.CheckBox m_ChkBoxLimitChargeState;
        private System.Windows.Forms.TextBox m_TxtBoxMaxChargeState;
        private System.Windows.Forms.CheckBox m_ChkBoxTreatUnknownSinglyCharged;
        private System.Windows.Forms.Label m_IsotopeModel;
        private System.Windows.Forms.ComboBox m_ComboIsotopeModel;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChargeStateAssignmentControl));
            this.m_LabelAbsTolerance = new System.Windows.Forms.Label();
            this.m_TextAbsTolerance = new System.Windows.Forms.TextBox();
            this.m_LabelMz = new System.Windows.Forms.Label();
            this.m_TextRelTolerance = new System.Windows.Forms.TextBox();
            this.m_LabelRelTolerance = new System.Windows.Forms.Label();
            this.m_GrpBoxIsotope = new System.Windows.Forms.GroupBox();
            this.m_ComboIsotopeModel = new System.Windows.Forms.ComboBox();
            this.m_IsotopeModel = new System.Windows.Forms.Label();
            this.m_GrpBoxChargeState = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxTreatUnknownSinglyCharged = new System.Windows.Forms.CheckBox();
            this.m_TxtBoxMaxChargeState = new System.Windows.Forms.TextBox();
            this.m_ChkBoxLimitChargeState = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxIsotope.SuspendLayout();
            this.m_GrpBoxChargeState.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_LabelAbsTolerance
            // 
            resources.ApplyResources(this.m_LabelAbsTolerance, "m_LabelAbsTolerance");
            this.m_LabelAbsTolerance.Name = "m_LabelAbsTolerance";
            // 
            // m_TextAbsTolerance
            // 
            resources.ApplyResources(this.m_TextAbsTolerance, "m_TextAbsTolerance");
            this.m_TextAbsTolerance.Name = "m_TextAbsTolerance";
            // 
            // m_LabelMz
            // 
            resources.ApplyResources(this.m_LabelMz, "m_LabelMz");
            this.m_LabelMz.Name = "m_LabelMz";
            // 
            // m_TextRelTolerance
            // 
            resources.ApplyResources(this.m_TextRelTolerance, "m_TextRelTolerance");
            this.m_TextRelTolerance.Name = "m_TextRelTolerance";
            // 
            // m_LabelRelTolerance
            // 
            resources.ApplyResources(this.m_LabelRelTolerance, "m_LabelRelTolerance");
            this.m_LabelRelTolerance.Name = "m_LabelRelTolerance";
            // 
            // m_GrpBoxIsotope
            // 
            this.m_GrpBoxIsotope.Controls.Add(this.m_ComboIsotopeModel);
            this.m_GrpBoxIsotope.Controls.Add(this.m_IsotopeModel);
            this.m_GrpBoxIsotope.Controls.Add(this.m_LabelRelTolerance);
            this.m_GrpBoxIsotope.Controls.Add(this.m_TextRelTolerance);
            this.m_GrpBoxIsotope.Controls.Add(this.m_LabelMz);
            this.m_GrpBoxIsotope.Controls.Add(this.m_TextAbsTolerance);
            this.m_GrpBoxIsotope.Controls.Add(this.m_LabelAbsTolerance);
            resources.ApplyResources(this.m_GrpBoxIsotope, "m_GrpBoxIsotope");
            this.m_GrpBoxIsotope.Name = "m_GrpBoxIsotope";
            this.m_GrpBoxIsotope.TabStop = false;
            // 
            // m_ComboIsotopeModel
            // 
            this.m_ComboIsotopeModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboIsotopeModel.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboIsotopeModel, "m_ComboIsotopeModel");
            this.m_ComboIsotopeModel.Name = "m_ComboIsotopeModel";
            // 
            // m_IsotopeModel
            // 
            resources.ApplyResources(this.m_IsotopeModel, "m_IsotopeModel");
            this.m_IsotopeModel.Name = "m_IsotopeModel";
            // 
            // m_GrpBoxChargeState
            // 
            this.m_GrpBoxChargeState.Controls.Add(this.m_ChkBoxTreatUnknownSinglyCharged);
            this.m_GrpBoxChargeState.Controls.Add(this.m_TxtBoxMaxChargeState);
            this.m_GrpBoxChargeState.Controls.Add(this.m_ChkBoxLimitChargeState);
            resources.ApplyResources(this.m_GrpBoxChargeState, "m_GrpBoxChargeState");
            this.m_GrpBoxChargeState.Name = "m_GrpBoxChargeState";
            this.m_GrpBoxChargeState.TabStop = false;
            // 
            // m_ChkBoxTreatUnknownSinglyCharged
            // 
            resources.ApplyResources(this.m_ChkBoxTreatUnknownSinglyCharged, "m_ChkBoxTreatUnknownSinglyCharged");
            this.m_ChkBoxTreatUnknownSinglyCharged.Name = "m_ChkBoxTreatUnknownSinglyCharged";
            this.m_ChkBoxTreatUnknownSinglyCharged.UseVisualStyleBackColor = true;
            // 
            // m_TxtBoxMaxChargeState
            // 
            resources.ApplyResources(this.m_TxtBoxMaxChargeState, "m_TxtBoxMaxChargeState");
            this.m_TxtBoxMaxChargeState.Name = "m_TxtBoxMaxChargeState";
            // 
            // m_ChkBoxLimitChargeState
            // 
            resources.ApplyResources(this.m_ChkBoxLimitChargeState, "m_ChkBoxLimitChargeState");
            this.m_ChkBoxLimitChargeState.Name = "m_ChkBoxLimitChargeState";
            this.m_ChkBoxLimitChargeState.UseVisualStyleBackColor = true;
            // 
            // ChargeStateAssignmentControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GrpBoxChargeState);
            this.Controls.Add(this.m_GrpBoxIsotope);
            resources.ApplyResources(this, "$this");
            this.Name = "ChargeStateAssignmentControl";
            this.Controls.SetChildIndex(this.m_GrpBoxIsotope, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxChargeState, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxIsotope.ResumeLayout(false);
            this.m_GrpBoxIsotope.PerformLayout();
            this.m_GrpBoxChargeState.ResumeLayout(false);
            this.m_GrpBoxChargeState.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
