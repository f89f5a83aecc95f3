using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

#pragma warning disable 1591

namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class AdvancedMaxEntControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedMaxEntControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_LblMZ = new System.Windows.Forms.Label();
            this.m_TxtBoxResolution = new System.Windows.Forms.TextBox();
            this.m_TxtBoxPeakWidth = new System.Windows.Forms.TextBox();
            this.m_RadioBtnResolution = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnPeakWidth = new System.Windows.Forms.RadioButton();
            this.m_ComboBoxSingletWidth = new System.Windows.Forms.ComboBox();
            this.m_LblSingletWidth = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_TxtBoxNoOfIterations = new System.Windows.Forms.TextBox();
            this.m_LblNoOfIterations = new System.Windows.Forms.Label();
            this.m_grpBoxPeakModelling = new System.Windows.Forms.GroupBox();
            this.m_txtBoxPeakSignificance = new System.Windows.Forms.TextBox();
            this.m_lblPeakSignificance = new System.Windows.Forms.Label();
            this.m_txtBoxUncertaintyMultiplier = new System.Windows.Forms.TextBox();
            this.m_lblUncertaintyMultiplier = new System.Windows.Forms.Label();
            this.m_lblPeakSignificanceGreaterThanEqual = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.m_grpBoxPeakModelling.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_LblMZ);
            this.groupBox1.Controls.Add(this.m_TxtBoxResolution);
            this.groupBox1.Controls.Add(this.m_TxtBoxPeakWidth);
            this.groupBox1.Controls.Add(this.m_RadioBtnResolution);
            this.groupBox1.Controls.Add(this.m_RadioBtnPeakWidth);
            this.groupBox1.Controls.Add(this.m_ComboBoxSingletWidth);
            this.groupBox1.Controls.Add(this.m_LblSingletWidth);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_LblMZ
            // 
            resources.ApplyResources(this.m_LblMZ, "m_LblMZ");
            this.m_LblMZ.Name = "m_LblMZ";
            // 
            // m_TxtBoxResolution
            // 
            resources.ApplyResources(this.m_TxtBoxResolution, "m_TxtBoxResolution");
            this.m_TxtBoxResolution.Name = "m_TxtBoxResolution";
            // 
            // m_TxtBoxPeakWidth
            // 
            resources.ApplyResources(this.m_TxtBoxPeakWidth, "m_TxtBoxPeakWidth");
            this.m_TxtBoxPeakWidth.Name = "m_TxtBoxPeakWidth";
            // 
            // m_RadioBtnResolution
            // 
            resources.ApplyResources(this.m_RadioBtnResolution, "m_RadioBtnResolution");
            this.m_RadioBtnResolution.Name = "m_RadioBtnResolution";
            this.m_RadioBtnResolution.TabStop = true;
            this.m_RadioBtnResolution.UseVisualStyleBackColor = true;
            // 
            // m_RadioBtnPeakWidth
            // 
            resources.ApplyResources(this.m_RadioBtnPeakWidth, "m_RadioBtnPeakWidth");
            this.m_RadioBtnPeakWidth.Name = "m_RadioBtnPeakWidth";
            this.m_RadioBtnPeakWidth.TabStop = true;
            this.m_RadioBtnPeakWidth.UseVisualStyleBackColor = true;
            // 
            // m_ComboBoxSingletWidth
            // 
            this.m_ComboBoxSingletWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboBoxSingletWidth.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxSingletWidth, "m_ComboBoxSingletWidth");
            this.m_ComboBoxSingletWidth.Name = "m_ComboBoxSingletWidth";
            // 
            // m_LblSingletWidth
            // 
            resources.ApplyResources(this.m_LblSingletWidth, "m_LblSingletWidth");
            this.m_LblSingletWidth.Name = "m_LblSingletWidth";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_TxtBoxNoOfIterations);
            this.groupBox2.Controls.Add(this.m_LblNoOfIterations);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_TxtBoxNoOfIterations
            // 
            resources.ApplyResources(this.m_TxtBoxNoOfIterations, "m_TxtBoxNoOfIterations");
            this.m_TxtBoxNoOfIterations.Name = "m_TxtBoxNoOfIterations";
            // 
            // m_LblNoOfIterations
            // 
            resources.ApplyResources(this.m_LblNoOfIterations, "m_LblNoOfIterations");
            this.m_LblNoOfIterations.Name = "m_LblNoOfIterations";
            // 
            // m_grpBoxPeakModelling
            // 
            this.m_grpBoxPeakModelling.Controls.Add(this.m_lblPeakSignificanceGreaterThanEqual);
            this.m_grpBoxPeakModelling.Controls.Add(this.m_txtBoxPeakSignificance);
            this.m_grpBoxPeakModelling.Controls.Add(this.m_lblPeakSignificance);
            this.m_grpBoxPeakModelling.Controls.Add(this.m_txtBoxUncertaintyMultiplier);
            this.m_grpBoxPeakModelling.Controls.Add(this.m_lblUncertaintyMultiplier);
            resources.ApplyResources(this.m_grpBoxPeakModelling, "m_grpBoxPeakModelling");
            this.m_grpBoxPeakModelling.Name = "m_grpBoxPeakModelling";
            this.m_grpBoxPeakModelling.TabStop = false;
            // 
            // m_txtBoxPeakSignificance
            // 
            resources.ApplyResources(this.m_txtBoxPeakSignificance, "m_txtBoxPeakSignificance");
            this.m_txtBoxPeakSignificance.Name = "m_txtBoxPeakSignificance";
            // 
            // m_lblPeakSignificance
            // 
            resources.ApplyResources(this.m_lblPeakSignificance, "m_lblPeakSignificance");
            this.m_lblPeakSignificance.Name = "m_lblPeakSignificance";
            // 
            // m_txtBoxUncertaintyMultiplier
            // 
            resources.ApplyResources(this.m_txtBoxUncertaintyMultiplier, "m_txtBoxUncertaintyMultiplier");
            this.m_txtBoxUncertaintyMultiplier.Name = "m_txtBoxUncertaintyMultiplier";
            // 
            // m_lblUncertaintyMultiplier
            // 
            resources.ApplyResources(this.m_lblUncertaintyMultiplier, "m_lblUncertaintyMultiplier");
            this.m_lblUncertaintyMultiplier.Name = "m_lblUncertaintyMultiplier";
            // 
            // m_lblPeakSignificanceGreaterThanEqual
            // 
            resources.ApplyResources(this.m_lblPeakSignificanceGreaterThanEqual, "m_lblPeakSignificanceGreaterThanEqual");
            this.m_lblPeakSignificanceGreaterThanEqual.Name = "m_lblPeakSignificanceGreaterThanEqual";
            // 
            // AdvancedMaxEntControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_grpBoxPeakModelling);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "AdvancedMaxEntControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.m_grpBoxPeakModelling, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.m_grpBoxPeakModelling.ResumeLayout(false);
            this.m_grpBoxPeakModelling.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Private fields
        
        private static TraceSwitch ts = new TraceSwitch("AdvancedMaxEntControl", "AdvancedMaxEntControl debugging");
        private GroupBox groupBox1;
        private TextBox m_TxtBoxResolution;
        private TextBox m_TxtBoxPeakWidth;
        private RadioButton m_RadioBtnResolution;
        private RadioButton m_RadioBtnPeakWidth;
        private ComboBox m_ComboBoxSingletWidth;
        private Label m_LblSingletWidth;
        private GroupBox groupBox2;
        private TextBox m_TxtBoxNoOfIterations;
        private Label m_LblNoOfIterations;
        private Label m_LblMZ;
        private GroupBox m_grpBoxPeakModelling;
        private TextBox m_txtBoxUncertaintyMultiplier;
        private Label m_lblUncertaintyMultiplier;
        private TextBox m_txtBoxPeakSignificance;
        private Label m_lblPeakSignificance;
        private Label m_lblPeakSignificanceGreaterThanEqual;

        #endregion
    }
}

#pragma warning restore 1591
