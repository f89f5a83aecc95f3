namespace Agilent.MassSpectrometry.DataAnalysis {
  partial class ExportWindowDataControl {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportWindowDataControl));
      this.m_typeGroupBox = new System.Windows.Forms.GroupBox();
      this.m_ComboFileType = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.m_DelimiterCmbBox = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.m_BrowseBtn = new System.Windows.Forms.Button();
      this.m_TextFileName = new System.Windows.Forms.TextBox();
      this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.m_folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
      this.m_destinationGroupBox = new System.Windows.Forms.GroupBox();
      this.m_autogenerateFolder = new System.Windows.Forms.RadioButton();
      this.m_specifiedFolder = new System.Windows.Forms.RadioButton();
      this.m_contentsGroupBox = new System.Windows.Forms.GroupBox();
      this.m_RadioButtonEntireFile = new System.Windows.Forms.RadioButton();
      this.m_RadioButtonAllResults = new System.Windows.Forms.RadioButton();
      this.m_RadioButtonHighlightedResults = new System.Windows.Forms.RadioButton();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.m_typeGroupBox.SuspendLayout();
      this.m_destinationGroupBox.SuspendLayout();
      this.m_contentsGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_typeGroupBox
      // 
      this.m_typeGroupBox.Controls.Add(this.m_ComboFileType);
      this.m_typeGroupBox.Controls.Add(this.label4);
      this.m_typeGroupBox.Controls.Add(this.m_DelimiterCmbBox);
      this.m_typeGroupBox.Controls.Add(this.label2);
      resources.ApplyResources(this.m_typeGroupBox, "m_typeGroupBox");
      this.m_typeGroupBox.Name = "m_typeGroupBox";
      this.m_typeGroupBox.TabStop = false;
      // 
      // m_ComboFileType
      // 
      this.m_ComboFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ComboFileType.FormattingEnabled = true;
      resources.ApplyResources(this.m_ComboFileType, "m_ComboFileType");
      this.m_ComboFileType.Name = "m_ComboFileType";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // m_DelimiterCmbBox
      // 
      this.m_DelimiterCmbBox.FormattingEnabled = true;
      this.m_DelimiterCmbBox.Items.AddRange(new object[] {
            resources.GetString("m_DelimiterCmbBox.Items"),
            resources.GetString("m_DelimiterCmbBox.Items1"),
            resources.GetString("m_DelimiterCmbBox.Items2"),
            resources.GetString("m_DelimiterCmbBox.Items3")});
      resources.ApplyResources(this.m_DelimiterCmbBox, "m_DelimiterCmbBox");
      this.m_DelimiterCmbBox.Name = "m_DelimiterCmbBox";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // m_BrowseBtn
      // 
      resources.ApplyResources(this.m_BrowseBtn, "m_BrowseBtn");
      this.m_BrowseBtn.Name = "m_BrowseBtn";
      // 
      // m_TextFileName
      // 
      resources.ApplyResources(this.m_TextFileName, "m_TextFileName");
      this.m_TextFileName.Name = "m_TextFileName";
      // 
      // m_destinationGroupBox
      // 
      this.m_destinationGroupBox.Controls.Add(this.m_autogenerateFolder);
      this.m_destinationGroupBox.Controls.Add(this.m_specifiedFolder);
      this.m_destinationGroupBox.Controls.Add(this.m_TextFileName);
      this.m_destinationGroupBox.Controls.Add(this.m_BrowseBtn);
      resources.ApplyResources(this.m_destinationGroupBox, "m_destinationGroupBox");
      this.m_destinationGroupBox.Name = "m_destinationGroupBox";
      this.m_destinationGroupBox.TabStop = false;
      // 
      // m_autogenerateFolder
      // 
      resources.ApplyResources(this.m_autogenerateFolder, "m_autogenerateFolder");
      this.m_autogenerateFolder.Name = "m_autogenerateFolder";
      this.m_autogenerateFolder.TabStop = true;
      this.m_autogenerateFolder.UseVisualStyleBackColor = true;
      // 
      // m_specifiedFolder
      // 
      resources.ApplyResources(this.m_specifiedFolder, "m_specifiedFolder");
      this.m_specifiedFolder.Name = "m_specifiedFolder";
      this.m_specifiedFolder.TabStop = true;
      this.m_specifiedFolder.UseVisualStyleBackColor = true;
      this.m_specifiedFolder.CheckedChanged += new System.EventHandler(this.OnSpecifiedFolder_CheckedChanged);
      // 
      // m_contentsGroupBox
      // 
      this.m_contentsGroupBox.Controls.Add(this.m_RadioButtonEntireFile);
      this.m_contentsGroupBox.Controls.Add(this.m_RadioButtonAllResults);
      this.m_contentsGroupBox.Controls.Add(this.m_RadioButtonHighlightedResults);
      resources.ApplyResources(this.m_contentsGroupBox, "m_contentsGroupBox");
      this.m_contentsGroupBox.Name = "m_contentsGroupBox";
      this.m_contentsGroupBox.TabStop = false;
      // 
      // m_RadioButtonEntireFile
      // 
      resources.ApplyResources(this.m_RadioButtonEntireFile, "m_RadioButtonEntireFile");
      this.m_RadioButtonEntireFile.Name = "m_RadioButtonEntireFile";
      this.m_RadioButtonEntireFile.TabStop = true;
      this.m_RadioButtonEntireFile.UseVisualStyleBackColor = true;
      // 
      // m_RadioButtonAllResults
      // 
      resources.ApplyResources(this.m_RadioButtonAllResults, "m_RadioButtonAllResults");
      this.m_RadioButtonAllResults.Name = "m_RadioButtonAllResults";
      this.m_RadioButtonAllResults.TabStop = true;
      this.m_RadioButtonAllResults.UseVisualStyleBackColor = true;
      // 
      // m_RadioButtonHighlightedResults
      // 
      resources.ApplyResources(this.m_RadioButtonHighlightedResults, "m_RadioButtonHighlightedResults");
      this.m_RadioButtonHighlightedResults.Name = "m_RadioButtonHighlightedResults";
      this.m_RadioButtonHighlightedResults.TabStop = true;
      this.m_RadioButtonHighlightedResults.UseVisualStyleBackColor = true;
      // 
      // ExportWindowDataControl
      // 
      this.Controls.Add(this.m_destinationGroupBox);
      this.Controls.Add(this.m_contentsGroupBox);
      this.Controls.Add(this.m_typeGroupBox);
      this.Name = "ExportWindowDataControl";
      resources.ApplyResources(this, "$this");
      this.Controls.SetChildIndex(this.m_typeGroupBox, 0);
      this.Controls.SetChildIndex(this.m_contentsGroupBox, 0);
      this.Controls.SetChildIndex(this.m_destinationGroupBox, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.m_typeGroupBox.ResumeLayout(false);
      this.m_typeGroupBox.PerformLayout();
      this.m_destinationGroupBox.ResumeLayout(false);
      this.m_destinationGroupBox.PerformLayout();
      this.m_contentsGroupBox.ResumeLayout(false);
      this.m_contentsGroupBox.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    private System.Windows.Forms.GroupBox m_typeGroupBox;
    private System.Windows.Forms.TextBox m_TextFileName;
    private System.Windows.Forms.Button m_BrowseBtn;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
    private System.Windows.Forms.ComboBox m_DelimiterCmbBox;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ComboBox m_ComboFileType;
    private System.Windows.Forms.FolderBrowserDialog m_folderBrowserDialog;
    private System.Windows.Forms.GroupBox m_destinationGroupBox;
    private System.Windows.Forms.RadioButton m_specifiedFolder;
    private System.Windows.Forms.RadioButton m_autogenerateFolder;
    private System.Windows.Forms.GroupBox m_contentsGroupBox;
    private System.Windows.Forms.RadioButton m_RadioButtonEntireFile;
    private System.Windows.Forms.RadioButton m_RadioButtonAllResults;
    private System.Windows.Forms.RadioButton m_RadioButtonHighlightedResults;
  }
}
