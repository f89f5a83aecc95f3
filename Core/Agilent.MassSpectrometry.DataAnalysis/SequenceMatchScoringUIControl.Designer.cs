namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class SequenceMatchScoringUIControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        // Required group of controls including textboxes
        private GroupBox m_grpBoxgroupbox1;

        private TextBox m_txtmsMassCoeffMDa;
        private TextBox m_txtmsMassCoeffPpm;
        private TextBox m_txtmsMsMassCoeffMDa;
        private TextBox m_txtmsMsMassCoeffPpm;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SequenceMatchScoringUIControl));
            this.m_grpBoxgroupbox1 = new System.Windows.Forms.GroupBox();
            this.m_txtmsMassCoeffMDa = new System.Windows.Forms.TextBox();
            this.m_txtmsMassCoeffPpm = new System.Windows.Forms.TextBox();
            this.m_txtmsMsMassCoeffMDa = new System.Windows.Forms.TextBox();
            this.m_txtmsMsMassCoeffPpm = new System.Windows.Forms.TextBox();
            this.m_lblMsMsPpm = new System.Windows.Forms.Label();
            this.m_lblMsMsMda = new System.Windows.Forms.Label();
            this.m_lblMsMsPlus = new System.Windows.Forms.Label();
            this.m_lblMsPpm = new System.Windows.Forms.Label();
            this.m_lblMsPlus = new System.Windows.Forms.Label();
            this.m_lblMsMda = new System.Windows.Forms.Label();
            this.m_lblMass = new System.Windows.Forms.Label();
            this.m_lblMsMsMass = new System.Windows.Forms.Label();
            this.m_grpBoxgroupbox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grpBoxgroupbox1
            // 
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblMsMsPpm);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblMsMsMda);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblMsMsPlus);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblMsPpm);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblMsPlus);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblMsMda);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblMass);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblMsMsMass);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_txtmsMassCoeffMDa);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_txtmsMassCoeffPpm);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_txtmsMsMassCoeffMDa);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_txtmsMsMassCoeffPpm);
            resources.ApplyResources(this.m_grpBoxgroupbox1, "m_grpBoxgroupbox1");
            this.m_grpBoxgroupbox1.Name = "m_grpBoxgroupbox1";
            this.m_grpBoxgroupbox1.TabStop = false;
            // 
            // m_txtmsMassCoeffMDa
            // 
            resources.ApplyResources(this.m_txtmsMassCoeffMDa, "m_txtmsMassCoeffMDa");
            this.m_txtmsMassCoeffMDa.Name = "m_txtmsMassCoeffMDa";
            // 
            // m_txtmsMassCoeffPpm
            // 
            resources.ApplyResources(this.m_txtmsMassCoeffPpm, "m_txtmsMassCoeffPpm");
            this.m_txtmsMassCoeffPpm.Name = "m_txtmsMassCoeffPpm";
            // 
            // m_txtmsMsMassCoeffMDa
            // 
            resources.ApplyResources(this.m_txtmsMsMassCoeffMDa, "m_txtmsMsMassCoeffMDa");
            this.m_txtmsMsMassCoeffMDa.Name = "m_txtmsMsMassCoeffMDa";
            // 
            // m_txtmsMsMassCoeffPpm
            // 
            resources.ApplyResources(this.m_txtmsMsMassCoeffPpm, "m_txtmsMsMassCoeffPpm");
            this.m_txtmsMsMassCoeffPpm.Name = "m_txtmsMsMassCoeffPpm";
            // 
            // m_lblMsMsPpm
            // 
            resources.ApplyResources(this.m_lblMsMsPpm, "m_lblMsMsPpm");
            this.m_lblMsMsPpm.Name = "m_lblMsMsPpm";
            // 
            // m_lblMsMsMda
            // 
            resources.ApplyResources(this.m_lblMsMsMda, "m_lblMsMsMda");
            this.m_lblMsMsMda.Name = "m_lblMsMsMda";
            // 
            // m_lblMsMsPlus
            // 
            resources.ApplyResources(this.m_lblMsMsPlus, "m_lblMsMsPlus");
            this.m_lblMsMsPlus.Name = "m_lblMsMsPlus";
            // 
            // m_lblMsPpm
            // 
            resources.ApplyResources(this.m_lblMsPpm, "m_lblMsPpm");
            this.m_lblMsPpm.Name = "m_lblMsPpm";
            // 
            // m_lblMsPlus
            // 
            resources.ApplyResources(this.m_lblMsPlus, "m_lblMsPlus");
            this.m_lblMsPlus.Name = "m_lblMsPlus";
            // 
            // m_lblMsMda
            // 
            resources.ApplyResources(this.m_lblMsMda, "m_lblMsMda");
            this.m_lblMsMda.Name = "m_lblMsMda";
            // 
            // m_lblMass
            // 
            resources.ApplyResources(this.m_lblMass, "m_lblMass");
            this.m_lblMass.Name = "m_lblMass";
            // 
            // m_lblMsMsMass
            // 
            resources.ApplyResources(this.m_lblMsMsMass, "m_lblMsMsMass");
            this.m_lblMsMsMass.Name = "m_lblMsMsMass";
            // 
            // SequenceMatchScoringUIControl
            // 
            this.Controls.Add(this.m_grpBoxgroupbox1);
            this.Name = "SequenceMatchScoringUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxgroupbox1, 0);
            this.m_grpBoxgroupbox1.ResumeLayout(false);
            this.m_grpBoxgroupbox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected internal Label m_lblMsMsPpm;
        protected internal Label m_lblMsMsMda;
        protected internal Label m_lblMsMsPlus;
        protected internal Label m_lblMsPpm;
        protected internal Label m_lblMsPlus;
        protected internal Label m_lblMsMda;
        protected internal Label m_lblMass;
        protected internal Label m_lblMsMsMass;
    }
}
