namespace Agilent.MassSpectrometry.DataAnalysis
{
 partial class CompoundReportSettingsUIControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompoundReportSettingsUIControl));
            this.m_GrpBoxCpdTable = new System.Windows.Forms.GroupBox();
            this.m_ExcludeUndentifiedCpdsDetails = new System.Windows.Forms.CheckBox();
            this.m_ComboSortOrder = new System.Windows.Forms.ComboBox();
            this.m_ComboSortBy = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.m_ChkBoxShowCpdTable = new System.Windows.Forms.CheckBox();
            this.m_GrpBoxChromatograms = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxShowUserChroms = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowCpdChroms = new System.Windows.Forms.CheckBox();
            this.m_GrpBoxMSSpectrum = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_TxtBoxZoomLmtRight = new System.Windows.Forms.TextBox();
            this.m_TxtBoxZoomLmtLeft = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_ChkBoxOverlay = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowMSPkTable = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowZoomedSpec = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowPredIsotopeTable = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowFullMSSpec = new System.Windows.Forms.CheckBox();
            this.m_GrpBoxMSMSSpectrum = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxShowMSMSPkTable = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowFullMSMSSpec = new System.Windows.Forms.CheckBox();
            this.m_GrpBoxLibSearchResultsMS = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxShowDiffSpectrum = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxShowLibSpectrum = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxOverlayCpdChroms = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxCpdTable.SuspendLayout();
            this.m_GrpBoxChromatograms.SuspendLayout();
            this.m_GrpBoxMSSpectrum.SuspendLayout();
            this.m_GrpBoxMSMSSpectrum.SuspendLayout();
            this.m_GrpBoxLibSearchResultsMS.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GrpBoxCpdTable
            // 
            this.m_GrpBoxCpdTable.Controls.Add(this.m_ExcludeUndentifiedCpdsDetails);
            this.m_GrpBoxCpdTable.Controls.Add(this.m_ComboSortOrder);
            this.m_GrpBoxCpdTable.Controls.Add(this.m_ComboSortBy);
            this.m_GrpBoxCpdTable.Controls.Add(this.label5);
            this.m_GrpBoxCpdTable.Controls.Add(this.label6);
            this.m_GrpBoxCpdTable.Controls.Add(this.m_ChkBoxShowCpdTable);
            resources.ApplyResources(this.m_GrpBoxCpdTable, "m_GrpBoxCpdTable");
            this.m_GrpBoxCpdTable.Name = "m_GrpBoxCpdTable";
            this.m_GrpBoxCpdTable.TabStop = false;
            // 
            // m_ExcludeUndentifiedCpdsDetails
            // 
            resources.ApplyResources(this.m_ExcludeUndentifiedCpdsDetails, "m_ExcludeUndentifiedCpdsDetails");
            this.m_ExcludeUndentifiedCpdsDetails.Name = "m_ExcludeUndentifiedCpdsDetails";
            this.m_ExcludeUndentifiedCpdsDetails.UseVisualStyleBackColor = true;
            // 
            // m_ComboSortOrder
            // 
            this.m_ComboSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSortOrder.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSortOrder, "m_ComboSortOrder");
            this.m_ComboSortOrder.Name = "m_ComboSortOrder";
            // 
            // m_ComboSortBy
            // 
            this.m_ComboSortBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSortBy.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSortBy, "m_ComboSortBy");
            this.m_ComboSortBy.Name = "m_ComboSortBy";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // m_ChkBoxShowCpdTable
            // 
            resources.ApplyResources(this.m_ChkBoxShowCpdTable, "m_ChkBoxShowCpdTable");
            this.m_ChkBoxShowCpdTable.Name = "m_ChkBoxShowCpdTable";
            this.m_ChkBoxShowCpdTable.UseVisualStyleBackColor = true;
            // 
            // m_GrpBoxChromatograms
            // 
            this.m_GrpBoxChromatograms.Controls.Add(this.m_ChkBoxOverlayCpdChroms);
            this.m_GrpBoxChromatograms.Controls.Add(this.m_ChkBoxShowUserChroms);
            this.m_GrpBoxChromatograms.Controls.Add(this.m_ChkBoxShowCpdChroms);
            resources.ApplyResources(this.m_GrpBoxChromatograms, "m_GrpBoxChromatograms");
            this.m_GrpBoxChromatograms.Name = "m_GrpBoxChromatograms";
            this.m_GrpBoxChromatograms.TabStop = false;
            // 
            // m_ChkBoxShowUserChroms
            // 
            resources.ApplyResources(this.m_ChkBoxShowUserChroms, "m_ChkBoxShowUserChroms");
            this.m_ChkBoxShowUserChroms.Name = "m_ChkBoxShowUserChroms";
            this.m_ChkBoxShowUserChroms.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowCpdChroms
            // 
            resources.ApplyResources(this.m_ChkBoxShowCpdChroms, "m_ChkBoxShowCpdChroms");
            this.m_ChkBoxShowCpdChroms.Name = "m_ChkBoxShowCpdChroms";
            this.m_ChkBoxShowCpdChroms.UseVisualStyleBackColor = true;
            // 
            // m_GrpBoxMSSpectrum
            // 
            this.m_GrpBoxMSSpectrum.Controls.Add(this.label4);
            this.m_GrpBoxMSSpectrum.Controls.Add(this.label3);
            this.m_GrpBoxMSSpectrum.Controls.Add(this.m_TxtBoxZoomLmtRight);
            this.m_GrpBoxMSSpectrum.Controls.Add(this.m_TxtBoxZoomLmtLeft);
            this.m_GrpBoxMSSpectrum.Controls.Add(this.label2);
            this.m_GrpBoxMSSpectrum.Controls.Add(this.label1);
            this.m_GrpBoxMSSpectrum.Controls.Add(this.m_ChkBoxOverlay);
            this.m_GrpBoxMSSpectrum.Controls.Add(this.m_ChkBoxShowMSPkTable);
            this.m_GrpBoxMSSpectrum.Controls.Add(this.m_ChkBoxShowZoomedSpec);
            this.m_GrpBoxMSSpectrum.Controls.Add(this.m_ChkBoxShowPredIsotopeTable);
            this.m_GrpBoxMSSpectrum.Controls.Add(this.m_ChkBoxShowFullMSSpec);
            resources.ApplyResources(this.m_GrpBoxMSSpectrum, "m_GrpBoxMSSpectrum");
            this.m_GrpBoxMSSpectrum.Name = "m_GrpBoxMSSpectrum";
            this.m_GrpBoxMSSpectrum.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_TxtBoxZoomLmtRight
            // 
            resources.ApplyResources(this.m_TxtBoxZoomLmtRight, "m_TxtBoxZoomLmtRight");
            this.m_TxtBoxZoomLmtRight.Name = "m_TxtBoxZoomLmtRight";
            // 
            // m_TxtBoxZoomLmtLeft
            // 
            resources.ApplyResources(this.m_TxtBoxZoomLmtLeft, "m_TxtBoxZoomLmtLeft");
            this.m_TxtBoxZoomLmtLeft.Name = "m_TxtBoxZoomLmtLeft";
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
            // m_ChkBoxOverlay
            // 
            resources.ApplyResources(this.m_ChkBoxOverlay, "m_ChkBoxOverlay");
            this.m_ChkBoxOverlay.Name = "m_ChkBoxOverlay";
            this.m_ChkBoxOverlay.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowMSPkTable
            // 
            resources.ApplyResources(this.m_ChkBoxShowMSPkTable, "m_ChkBoxShowMSPkTable");
            this.m_ChkBoxShowMSPkTable.Name = "m_ChkBoxShowMSPkTable";
            this.m_ChkBoxShowMSPkTable.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowZoomedSpec
            // 
            resources.ApplyResources(this.m_ChkBoxShowZoomedSpec, "m_ChkBoxShowZoomedSpec");
            this.m_ChkBoxShowZoomedSpec.Name = "m_ChkBoxShowZoomedSpec";
            this.m_ChkBoxShowZoomedSpec.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowPredIsotopeTable
            // 
            resources.ApplyResources(this.m_ChkBoxShowPredIsotopeTable, "m_ChkBoxShowPredIsotopeTable");
            this.m_ChkBoxShowPredIsotopeTable.Name = "m_ChkBoxShowPredIsotopeTable";
            this.m_ChkBoxShowPredIsotopeTable.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowFullMSSpec
            // 
            resources.ApplyResources(this.m_ChkBoxShowFullMSSpec, "m_ChkBoxShowFullMSSpec");
            this.m_ChkBoxShowFullMSSpec.Name = "m_ChkBoxShowFullMSSpec";
            this.m_ChkBoxShowFullMSSpec.UseVisualStyleBackColor = true;
            // 
            // m_GrpBoxMSMSSpectrum
            // 
            this.m_GrpBoxMSMSSpectrum.Controls.Add(this.m_ChkBoxShowMSMSPkTable);
            this.m_GrpBoxMSMSSpectrum.Controls.Add(this.m_ChkBoxShowFullMSMSSpec);
            resources.ApplyResources(this.m_GrpBoxMSMSSpectrum, "m_GrpBoxMSMSSpectrum");
            this.m_GrpBoxMSMSSpectrum.Name = "m_GrpBoxMSMSSpectrum";
            this.m_GrpBoxMSMSSpectrum.TabStop = false;
            // 
            // m_ChkBoxShowMSMSPkTable
            // 
            resources.ApplyResources(this.m_ChkBoxShowMSMSPkTable, "m_ChkBoxShowMSMSPkTable");
            this.m_ChkBoxShowMSMSPkTable.Name = "m_ChkBoxShowMSMSPkTable";
            this.m_ChkBoxShowMSMSPkTable.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowFullMSMSSpec
            // 
            resources.ApplyResources(this.m_ChkBoxShowFullMSMSSpec, "m_ChkBoxShowFullMSMSSpec");
            this.m_ChkBoxShowFullMSMSSpec.Name = "m_ChkBoxShowFullMSMSSpec";
            this.m_ChkBoxShowFullMSMSSpec.UseVisualStyleBackColor = true;
            // 
            // m_GrpBoxLibSearchResultsMS
            // 
            this.m_GrpBoxLibSearchResultsMS.Controls.Add(this.m_ChkBoxShowDiffSpectrum);
            this.m_GrpBoxLibSearchResultsMS.Controls.Add(this.m_ChkBoxShowLibSpectrum);
            resources.ApplyResources(this.m_GrpBoxLibSearchResultsMS, "m_GrpBoxLibSearchResultsMS");
            this.m_GrpBoxLibSearchResultsMS.Name = "m_GrpBoxLibSearchResultsMS";
            this.m_GrpBoxLibSearchResultsMS.TabStop = false;
            // 
            // m_ChkBoxShowDiffSpectrum
            // 
            resources.ApplyResources(this.m_ChkBoxShowDiffSpectrum, "m_ChkBoxShowDiffSpectrum");
            this.m_ChkBoxShowDiffSpectrum.Name = "m_ChkBoxShowDiffSpectrum";
            this.m_ChkBoxShowDiffSpectrum.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxShowLibSpectrum
            // 
            resources.ApplyResources(this.m_ChkBoxShowLibSpectrum, "m_ChkBoxShowLibSpectrum");
            this.m_ChkBoxShowLibSpectrum.Name = "m_ChkBoxShowLibSpectrum";
            this.m_ChkBoxShowLibSpectrum.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxOverlayCpdChroms
            // 
            resources.ApplyResources(this.m_ChkBoxOverlayCpdChroms, "m_ChkBoxOverlayCpdChroms");
            this.m_ChkBoxOverlayCpdChroms.Name = "m_ChkBoxOverlayCpdChroms";
            this.m_ChkBoxOverlayCpdChroms.UseVisualStyleBackColor = true;
            // 
            // CompoundReportSettingsUIControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GrpBoxLibSearchResultsMS);
            this.Controls.Add(this.m_GrpBoxCpdTable);
            this.Controls.Add(this.m_GrpBoxChromatograms);
            this.Controls.Add(this.m_GrpBoxMSSpectrum);
            this.Controls.Add(this.m_GrpBoxMSMSSpectrum);
            this.Name = "CompoundReportSettingsUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_GrpBoxMSMSSpectrum, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxMSSpectrum, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxChromatograms, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxCpdTable, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxLibSearchResultsMS, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxCpdTable.ResumeLayout(false);
            this.m_GrpBoxCpdTable.PerformLayout();
            this.m_GrpBoxChromatograms.ResumeLayout(false);
            this.m_GrpBoxChromatograms.PerformLayout();
            this.m_GrpBoxMSSpectrum.ResumeLayout(false);
            this.m_GrpBoxMSSpectrum.PerformLayout();
            this.m_GrpBoxMSMSSpectrum.ResumeLayout(false);
            this.m_GrpBoxMSMSSpectrum.PerformLayout();
            this.m_GrpBoxLibSearchResultsMS.ResumeLayout(false);
            this.m_GrpBoxLibSearchResultsMS.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_GrpBoxCpdTable;
        private System.Windows.Forms.GroupBox m_GrpBoxChromatograms;
        private System.Windows.Forms.GroupBox m_GrpBoxMSSpectrum;
        private System.Windows.Forms.GroupBox m_GrpBoxMSMSSpectrum;
        private System.Windows.Forms.CheckBox m_ChkBoxShowMSPkTable;
        private System.Windows.Forms.CheckBox m_ChkBoxShowZoomedSpec;
        private System.Windows.Forms.CheckBox m_ChkBoxShowPredIsotopeTable;
        private System.Windows.Forms.CheckBox m_ChkBoxShowFullMSSpec;
        private System.Windows.Forms.CheckBox m_ChkBoxOverlay;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox m_TxtBoxZoomLmtRight;
        private System.Windows.Forms.TextBox m_TxtBoxZoomLmtLeft;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox m_ChkBoxShowMSMSPkTable;
        private System.Windows.Forms.CheckBox m_ChkBoxShowFullMSMSSpec;
        private System.Windows.Forms.CheckBox m_ChkBoxShowCpdTable;
        private System.Windows.Forms.CheckBox m_ChkBoxShowCpdChroms;
        private System.Windows.Forms.ComboBox m_ComboSortOrder;
        private System.Windows.Forms.ComboBox m_ComboSortBy;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox m_ChkBoxShowUserChroms;
        private System.Windows.Forms.CheckBox m_ExcludeUndentifiedCpdsDetails;
        private System.Windows.Forms.GroupBox m_GrpBoxLibSearchResultsMS;
        private System.Windows.Forms.CheckBox m_ChkBoxShowLibSpectrum;
        private System.Windows.Forms.CheckBox m_ChkBoxShowDiffSpectrum;
        private System.Windows.Forms.CheckBox m_ChkBoxOverlayCpdChroms;
    }
}
