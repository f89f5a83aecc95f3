namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    partial class SelectCompareDataFiles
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectCompareDataFiles));
            this.m_listBoxOpenedFiles = new System.Windows.Forms.ListBox();
            this.m_btnSelectRefFile = new System.Windows.Forms.Button();
            this.m_btnSelectSampleFile = new System.Windows.Forms.Button();
            this.m_btnRemove = new System.Windows.Forms.Button();
            this.m_listBoxReferenceFile = new System.Windows.Forms.ListBox();
            this.m_listBoxSampleFiles = new System.Windows.Forms.ListBox();
            this.m_grpBoxMain = new System.Windows.Forms.GroupBox();
            this.m_btnOpenFile = new System.Windows.Forms.Button();
            this.m_btnRemoveAll = new System.Windows.Forms.Button();
            this.m_btnMoveUp = new System.Windows.Forms.Button();
            this.m_btnMoveDown = new System.Windows.Forms.Button();
            this.m_lblSampleFiles = new System.Windows.Forms.Label();
            this.m_lblReferenceFile = new System.Windows.Forms.Label();
            this.m_lblOpenedFiles = new System.Windows.Forms.Label();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_listBoxOpenedFiles
            // 
            this.m_listBoxOpenedFiles.FormattingEnabled = true;
            resources.ApplyResources(this.m_listBoxOpenedFiles, "m_listBoxOpenedFiles");
            this.m_listBoxOpenedFiles.Name = "m_listBoxOpenedFiles";
            this.m_listBoxOpenedFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.m_listBoxOpenedFiles.Sorted = true;
            this.m_listBoxOpenedFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_listBoxOpenedFiles_MouseDoubleClick);
            // 
            // m_btnSelectRefFile
            // 
            resources.ApplyResources(this.m_btnSelectRefFile, "m_btnSelectRefFile");
            this.m_btnSelectRefFile.Name = "m_btnSelectRefFile";
            this.m_btnSelectRefFile.UseVisualStyleBackColor = true;
            this.m_btnSelectRefFile.Click += new System.EventHandler(this.m_btnSelectRefFile_Click);
            // 
            // m_btnSelectSampleFile
            // 
            resources.ApplyResources(this.m_btnSelectSampleFile, "m_btnSelectSampleFile");
            this.m_btnSelectSampleFile.Name = "m_btnSelectSampleFile";
            this.m_btnSelectSampleFile.UseVisualStyleBackColor = true;
            this.m_btnSelectSampleFile.Click += new System.EventHandler(this.m_btnSelectSampleFile_Click);
            // 
            // m_btnRemove
            // 
            resources.ApplyResources(this.m_btnRemove, "m_btnRemove");
            this.m_btnRemove.Name = "m_btnRemove";
            this.m_btnRemove.UseVisualStyleBackColor = true;
            this.m_btnRemove.Click += new System.EventHandler(this.m_btnRemove_Click);
            // 
            // m_listBoxReferenceFile
            // 
            this.m_listBoxReferenceFile.FormattingEnabled = true;
            this.m_ErrorProvider.SetIconAlignment(this.m_listBoxReferenceFile, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_listBoxReferenceFile.IconAlignment"))));
            this.m_ChangeProvider.SetIconAlignment(this.m_listBoxReferenceFile, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_listBoxReferenceFile.IconAlignment1"))));
            this.m_WarningProvider.SetIconAlignment(this.m_listBoxReferenceFile, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_listBoxReferenceFile.IconAlignment2"))));
            resources.ApplyResources(this.m_listBoxReferenceFile, "m_listBoxReferenceFile");
            this.m_listBoxReferenceFile.Name = "m_listBoxReferenceFile";
            this.m_listBoxReferenceFile.DoubleClick += new System.EventHandler(this.m_listBoxReferenceFile_DoubleClick);
            // 
            // m_listBoxSampleFiles
            // 
            resources.ApplyResources(this.m_listBoxSampleFiles, "m_listBoxSampleFiles");
            this.m_listBoxSampleFiles.FormattingEnabled = true;
            this.m_ErrorProvider.SetIconAlignment(this.m_listBoxSampleFiles, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_listBoxSampleFiles.IconAlignment"))));
            this.m_ChangeProvider.SetIconAlignment(this.m_listBoxSampleFiles, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_listBoxSampleFiles.IconAlignment1"))));
            this.m_WarningProvider.SetIconAlignment(this.m_listBoxSampleFiles, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_listBoxSampleFiles.IconAlignment2"))));
            this.m_listBoxSampleFiles.Name = "m_listBoxSampleFiles";
            this.m_listBoxSampleFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.m_listBoxSampleFiles.Sorted = true;
            this.m_listBoxSampleFiles.DoubleClick += new System.EventHandler(this.m_listBoxSampleFiles_DoubleClick);
            // 
            // m_grpBoxMain
            // 
            this.m_grpBoxMain.Controls.Add(this.m_btnOpenFile);
            this.m_grpBoxMain.Controls.Add(this.m_btnRemoveAll);
            this.m_grpBoxMain.Controls.Add(this.m_btnMoveUp);
            this.m_grpBoxMain.Controls.Add(this.m_btnMoveDown);
            this.m_grpBoxMain.Controls.Add(this.m_listBoxSampleFiles);
            this.m_grpBoxMain.Controls.Add(this.m_lblSampleFiles);
            this.m_grpBoxMain.Controls.Add(this.m_lblReferenceFile);
            this.m_grpBoxMain.Controls.Add(this.m_listBoxReferenceFile);
            this.m_grpBoxMain.Controls.Add(this.m_lblOpenedFiles);
            this.m_grpBoxMain.Controls.Add(this.m_listBoxOpenedFiles);
            this.m_grpBoxMain.Controls.Add(this.m_btnSelectRefFile);
            this.m_grpBoxMain.Controls.Add(this.m_btnSelectSampleFile);
            this.m_grpBoxMain.Controls.Add(this.m_btnRemove);
            resources.ApplyResources(this.m_grpBoxMain, "m_grpBoxMain");
            this.m_grpBoxMain.Name = "m_grpBoxMain";
            this.m_grpBoxMain.TabStop = false;
            // 
            // m_btnOpenFile
            // 
            resources.ApplyResources(this.m_btnOpenFile, "m_btnOpenFile");
            this.m_btnOpenFile.Name = "m_btnOpenFile";
            this.m_btnOpenFile.UseVisualStyleBackColor = true;
            this.m_btnOpenFile.Click += new System.EventHandler(this.m_btnOpenFile_Click);
            // 
            // m_btnRemoveAll
            // 
            resources.ApplyResources(this.m_btnRemoveAll, "m_btnRemoveAll");
            this.m_btnRemoveAll.Name = "m_btnRemoveAll";
            this.m_btnRemoveAll.UseVisualStyleBackColor = true;
            this.m_btnRemoveAll.Click += new System.EventHandler(this.m_btnRemoveAll_Click);
            // 
            // m_btnMoveUp
            // 
            resources.ApplyResources(this.m_btnMoveUp, "m_btnMoveUp");
            this.m_btnMoveUp.Name = "m_btnMoveUp";
            this.m_btnMoveUp.UseVisualStyleBackColor = true;
            this.m_btnMoveUp.Click += new System.EventHandler(this.m_btnMoveUp_Click);
            // 
            // m_btnMoveDown
            // 
            resources.ApplyResources(this.m_btnMoveDown, "m_btnMoveDown");
            this.m_btnMoveDown.Name = "m_btnMoveDown";
            this.m_btnMoveDown.UseVisualStyleBackColor = true;
            this.m_btnMoveDown.Click += new System.EventHandler(this.m_btnMoveDown_Click);
            // 
            // m_lblSampleFiles
            // 
            resources.ApplyResources(this.m_lblSampleFiles, "m_lblSampleFiles");
            this.m_lblSampleFiles.Name = "m_lblSampleFiles";
            // 
            // m_lblReferenceFile
            // 
            resources.ApplyResources(this.m_lblReferenceFile, "m_lblReferenceFile");
            this.m_lblReferenceFile.Name = "m_lblReferenceFile";
            // 
            // m_lblOpenedFiles
            // 
            resources.ApplyResources(this.m_lblOpenedFiles, "m_lblOpenedFiles");
            this.m_lblOpenedFiles.Name = "m_lblOpenedFiles";
            // 
            // SelectCompareDataFiles
            // 
            this.Controls.Add(this.m_grpBoxMain);
            this.Name = "SelectCompareDataFiles";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxMain, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxMain.ResumeLayout(false);
            this.m_grpBoxMain.PerformLayout();
            this.ResumeLayout(false);

        }


        #endregion

        private System.Windows.Forms.ListBox m_listBoxOpenedFiles;
        private System.Windows.Forms.Button m_btnSelectRefFile;
        private System.Windows.Forms.Button m_btnSelectSampleFile;
        private System.Windows.Forms.Button m_btnRemove;
        private System.Windows.Forms.ListBox m_listBoxReferenceFile;
        private System.Windows.Forms.ListBox m_listBoxSampleFiles;
        private System.Windows.Forms.GroupBox m_grpBoxMain;
        private System.Windows.Forms.Label m_lblOpenedFiles;
        private System.Windows.Forms.Label m_lblSampleFiles;
        private System.Windows.Forms.Label m_lblReferenceFile;
        private System.Windows.Forms.Button m_btnMoveDown;
        private System.Windows.Forms.Button m_btnMoveUp;
        private System.Windows.Forms.Button m_btnRemoveAll;
        private System.Windows.Forms.Button m_btnOpenFile;
        private System.Windows.Forms.ToolTip m_toolTip;

    }
}
