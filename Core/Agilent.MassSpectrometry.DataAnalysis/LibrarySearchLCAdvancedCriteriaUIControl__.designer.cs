using System.Windows.Forms;
using System.ComponentModel;
namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class LibrarySearchLCAdvancedCriteriaUIControl
    {

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Agilent.MassSpectrometry.DataAnalysis.LibrarySearchLCAdvancedCriteriaUIControl));
            this.m_grpBoxgroupbox1 = new System.Windows.Forms.GroupBox();
            this.m_ceToleranceUnit = new System.Windows.Forms.Label();
            this.m_ceTolerance = new System.Windows.Forms.TextBox();
            this.m_LabelOp = new System.Windows.Forms.Label();
            this.m_lblSearchCriteria = new System.Windows.Forms.Label();
            this.m_chkBoxInstrumentType = new System.Windows.Forms.CheckBox();
            this.m_chkBoxIonisationMode = new System.Windows.Forms.CheckBox();
            this.m_chkBoxCollisonEnergy = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxgroupbox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxgroupbox1
            // 
            this.m_grpBoxgroupbox1.Controls.Add(this.m_ceToleranceUnit);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_ceTolerance);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_LabelOp);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblSearchCriteria);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_chkBoxInstrumentType);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_chkBoxIonisationMode);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_chkBoxCollisonEnergy);
            resources.ApplyResources(this.m_grpBoxgroupbox1, "m_grpBoxgroupbox1");
            this.m_grpBoxgroupbox1.Name = "m_grpBoxgroupbox1";
            this.m_grpBoxgroupbox1.TabStop = false;
            // 
            // m_ceToleranceUnit
            // 
            resources.ApplyResources(this.m_ceToleranceUnit, "m_ceToleranceUnit");
            this.m_ceToleranceUnit.Name = "m_ceToleranceUnit";
            // 
            // m_ceTolerance
            // 
            resources.ApplyResources(this.m_ceTolerance, "m_ceTolerance");
            this.m_ceTolerance.Name = "m_ceTolerance";
            // 
            // m_LabelOp
            // 
            resources.ApplyResources(this.m_LabelOp, "m_LabelOp");
            this.m_LabelOp.Name = "m_LabelOp";
            // 
            // m_lblSearchCriteria
            // 
            resources.ApplyResources(this.m_lblSearchCriteria, "m_lblSearchCriteria");
            this.m_lblSearchCriteria.Name = "m_lblSearchCriteria";
            // 
            // m_chkBoxInstrumentType
            // 
            resources.ApplyResources(this.m_chkBoxInstrumentType, "m_chkBoxInstrumentType");
            this.m_chkBoxInstrumentType.Name = "m_chkBoxInstrumentType";
            this.m_chkBoxInstrumentType.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxIonisationMode
            // 
            resources.ApplyResources(this.m_chkBoxIonisationMode, "m_chkBoxIonisationMode");
            this.m_chkBoxIonisationMode.Name = "m_chkBoxIonisationMode";
            this.m_chkBoxIonisationMode.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxCollisonEnergy
            // 
            resources.ApplyResources(this.m_chkBoxCollisonEnergy, "m_chkBoxCollisonEnergy");
            this.m_chkBoxCollisonEnergy.Name = "m_chkBoxCollisonEnergy";
            this.m_chkBoxCollisonEnergy.UseVisualStyleBackColor = true;
            // 
            // LibrarySearchLCAdvancedCriteriaUIControl
            // 
            this.Controls.Add(this.m_grpBoxgroupbox1);
            this.Name = "LibrarySearchLCAdvancedCriteriaUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxgroupbox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxgroupbox1.ResumeLayout(false);
            this.m_grpBoxgroupbox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Datamembers
        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_grpBoxgroupbox1;
        private System.Windows.Forms.CheckBox m_chkBoxInstrumentType;
        private System.Windows.Forms.CheckBox m_chkBoxIonisationMode;
        private System.Windows.Forms.CheckBox m_chkBoxCollisonEnergy;
        private System.Windows.Forms.Label m_lblSearchCriteria;
        private System.Windows.Forms.Label m_LabelOp;
        private TextBox m_ceTolerance;
        private System.Windows.Forms.Label m_ceToleranceUnit;
       
        #endregion
    }
}
