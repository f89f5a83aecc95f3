namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using BiomarkerPrefiltersR2;
    using AutoScreenerR2;

    partial class TabbedBioHostDialog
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabbedBioHostDialog));
            this.m_HostPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabbedBioHostDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TabbedBioHostDialog";
            this.m_HostPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
