namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class LibrarySearchUIControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibrarySearchUIControl));
            this.m_grpBoxLibrarySelection = new System.Windows.Forms.GroupBox();
            this.m_btnRemoveLibrary = new System.Windows.Forms.Button();
            this.m_btnAddLibrary = new System.Windows.Forms.Button();
            this.m_btnMoveDown = new System.Windows.Forms.Button();
            this.m_btnMoveUp = new System.Windows.Forms.Button();
            this.m_lstBoxLibrarySelection = new System.Windows.Forms.ListBox();
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.m_tabPageSettings = new System.Windows.Forms.TabPage();
            this.m_tabPageScoring = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxLibrarySelection.SuspendLayout();
            this.m_tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxLibrarySelection
            // 
            this.m_grpBoxLibrarySelection.Controls.Add(this.m_btnRemoveLibrary);
            this.m_grpBoxLibrarySelection.Controls.Add(this.m_btnAddLibrary);
            this.m_grpBoxLibrarySelection.Controls.Add(this.m_btnMoveDown);
            this.m_grpBoxLibrarySelection.Controls.Add(this.m_btnMoveUp);
            this.m_grpBoxLibrarySelection.Controls.Add(this.m_lstBoxLibrarySelection);
            resources.ApplyResources(this.m_grpBoxLibrarySelection, "m_grpBoxLibrarySelection");
            this.m_grpBoxLibrarySelection.Name = "m_grpBoxLibrarySelection";
            this.m_grpBoxLibrarySelection.TabStop = false;
            // 
            // m_btnRemoveLibrary
            // 
            resources.ApplyResources(this.m_btnRemoveLibrary, "m_btnRemoveLibrary");
            this.m_btnRemoveLibrary.Name = "m_btnRemoveLibrary";
            this.m_btnRemoveLibrary.UseVisualStyleBackColor = true;
            this.m_btnRemoveLibrary.Click += new System.EventHandler(this.m_btnRemoveLibrary_Click);
            // 
            // m_btnAddLibrary
            // 
            resources.ApplyResources(this.m_btnAddLibrary, "m_btnAddLibrary");
            this.m_btnAddLibrary.Name = "m_btnAddLibrary";
            this.m_btnAddLibrary.UseVisualStyleBackColor = true;
            this.m_btnAddLibrary.Click += new System.EventHandler(this.m_btnAddLibrary_Click);
            // 
            // m_btnMoveDown
            // 
            resources.ApplyResources(this.m_btnMoveDown, "m_btnMoveDown");
            this.m_btnMoveDown.Name = "m_btnMoveDown";
            this.m_btnMoveDown.UseVisualStyleBackColor = true;
            this.m_btnMoveDown.Click += new System.EventHandler(this.m_btnMoveDown_Click);
            // 
            // m_btnMoveUp
            // 
            resources.ApplyResources(this.m_btnMoveUp, "m_btnMoveUp");
            this.m_btnMoveUp.Name = "m_btnMoveUp";
            this.m_btnMoveUp.UseVisualStyleBackColor = true;
            this.m_btnMoveUp.Click += new System.EventHandler(this.m_btnMoveUp_Click);
            // 
            // m_lstBoxLibrarySelection
            // 
            this.m_lstBoxLibrarySelection.FormattingEnabled = true;
            resources.ApplyResources(this.m_lstBoxLibrarySelection, "m_lstBoxLibrarySelection");
            this.m_lstBoxLibrarySelection.Name = "m_lstBoxLibrarySelection";
            this.m_lstBoxLibrarySelection.SelectedIndexChanged += new System.EventHandler(this.m_lstBoxLibrarySelection_SelectedIndexChanged);
            // 
            // m_tabControl
            // 
            this.m_tabControl.Controls.Add(this.m_tabPageSettings);
            this.m_tabControl.Controls.Add(this.m_tabPageScoring);
            resources.ApplyResources(this.m_tabControl, "m_tabControl");
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            // 
            // m_tabPageSettings
            // 
            resources.ApplyResources(this.m_tabPageSettings, "m_tabPageSettings");
            this.m_tabPageSettings.Name = "m_tabPageSettings";
            this.m_tabPageSettings.UseVisualStyleBackColor = true;
            // 
            // m_tabPageScoring
            // 
            resources.ApplyResources(this.m_tabPageScoring, "m_tabPageScoring");
            this.m_tabPageScoring.Name = "m_tabPageScoring";
            this.m_tabPageScoring.UseVisualStyleBackColor = true;
            // 
            // LibrarySearchUIControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_grpBoxLibrarySelection);
            this.Controls.Add(this.m_tabControl);
            this.Name = "LibrarySearchUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_tabControl, 0);
            this.Controls.SetChildIndex(this.m_grpBoxLibrarySelection, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxLibrarySelection.ResumeLayout(false);
            this.m_tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpBoxLibrarySelection;
        private System.Windows.Forms.Button m_btnRemoveLibrary;
        private System.Windows.Forms.Button m_btnAddLibrary;
        private System.Windows.Forms.Button m_btnMoveDown;
        private System.Windows.Forms.Button m_btnMoveUp;
        private System.Windows.Forms.ListBox m_lstBoxLibrarySelection;
        private System.Windows.Forms.TabControl m_tabControl;
        private System.Windows.Forms.TabPage m_tabPageSettings;
        private System.Windows.Forms.TabPage m_tabPageScoring;
    }
}
