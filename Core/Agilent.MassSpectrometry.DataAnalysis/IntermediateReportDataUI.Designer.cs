namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class IntermediateReportDataUI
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntermediateReportDataUI));
            this.m_GrpBoxKeepData = new System.Windows.Forms.GroupBox();
            this.m_LabelPath = new System.Windows.Forms.Label();
            this.m_ChkBoxKeepData = new System.Windows.Forms.CheckBox();
            this.m_BtnBrowse = new System.Windows.Forms.Button();
            this.m_TxtBoxDataPath = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxKeepData.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GrpBoxKeepData
            // 
            this.m_GrpBoxKeepData.Controls.Add(this.m_LabelPath);
            this.m_GrpBoxKeepData.Controls.Add(this.m_ChkBoxKeepData);
            this.m_GrpBoxKeepData.Controls.Add(this.m_BtnBrowse);
            this.m_GrpBoxKeepData.Controls.Add(this.m_TxtBoxDataPath);
            resources.ApplyResources(this.m_GrpBoxKeepData, "m_GrpBoxKeepData");
            this.m_GrpBoxKeepData.Name = "m_GrpBoxKeepData";
            this.m_GrpBoxKeepData.TabStop = false;
            // 
            // m_LabelPath
            // 
            resources.ApplyResources(this.m_LabelPath, "m_LabelPath");
            this.m_LabelPath.Name = "m_LabelPath";
            // 
            // m_ChkBoxKeepData
            // 
            resources.ApplyResources(this.m_ChkBoxKeepData, "m_ChkBoxKeepData");
            this.m_ChkBoxKeepData.Name = "m_ChkBoxKeepData";
            this.m_ChkBoxKeepData.UseVisualStyleBackColor = true;
            // 
            // m_BtnBrowse
            // 
            resources.ApplyResources(this.m_BtnBrowse, "m_BtnBrowse");
            this.m_BtnBrowse.Name = "m_BtnBrowse";
            this.m_BtnBrowse.UseVisualStyleBackColor = true;
            // 
            // m_TxtBoxDataPath
            // 
            resources.ApplyResources(this.m_TxtBoxDataPath, "m_TxtBoxDataPath");
            this.m_TxtBoxDataPath.Name = "m_TxtBoxDataPath";
            // 
            // IntermediateReportDataUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GrpBoxKeepData);
            this.Name = "IntermediateReportDataUI";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_GrpBoxKeepData, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxKeepData.ResumeLayout(false);
            this.m_GrpBoxKeepData.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_GrpBoxKeepData;
        private System.Windows.Forms.Button m_BtnBrowse;
        private System.Windows.Forms.TextBox m_TxtBoxDataPath;
        private System.Windows.Forms.CheckBox m_ChkBoxKeepData;
        private System.Windows.Forms.Label m_LabelPath;
    }
}
