namespace Agilent.MassSpectrometry.DataAnalysis {
  partial class SelectAnalysisAndUIHostDialog {
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectAnalysisAndUIHostDialog));
			this.m_labelFiles = new System.Windows.Forms.Label();
			this.m_selectAnalysisListControl = new Agilent.MassSpectrometry.DataAnalysis.SelectAnalysisListControl();
			this.m_HostPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_HostPanel
			// 
			resources.ApplyResources(this.m_HostPanel, "m_HostPanel");
			// 
			// m_tabsControl
			// 
			resources.ApplyResources(this.m_tabsControl, "m_tabsControl");
			// 
			// m_buttonOK 
			// 
			resources.ApplyResources(this.m_buttonOK, "m_buttonOK");
			// 
			// m_CancelButton 
			// 
			resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
			// 
			// m_buttonDefault 
			// 
			resources.ApplyResources(this.m_buttonDefault, "m_buttonDefault");
			//
			// m_labelFiles
			// 
			resources.ApplyResources(this.m_labelFiles, "m_labelFiles");
			this.m_labelFiles.Name = "m_labelFiles";
			// 
			// m_selectAnalysisListControl
			// 
      resources.ApplyResources(this.m_selectAnalysisListControl, "m_selectAnalysisListControl");
			this.m_selectAnalysisListControl.Name = "m_selectAnalysisListControl";
			this.m_selectAnalysisListControl.SingleSelect = false;
			// 
			// SelectAnalysisAndUIHostDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_selectAnalysisListControl);
			this.Controls.Add(this.m_labelFiles);
			this.Name = "SelectAnalysisAndUIHostDialog";
			this.Controls.SetChildIndex(this.m_labelFiles, 0);
			this.Controls.SetChildIndex(this.m_HostPanel, 0);
			this.Controls.SetChildIndex(this.m_buttonOK, 0);
			this.Controls.SetChildIndex(this.m_CancelButton, 0);
			this.Controls.SetChildIndex(this.m_buttonDefault, 0);
			this.Controls.SetChildIndex(this.m_selectAnalysisListControl, 0);
			this.m_HostPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

    #endregion

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label m_labelFiles;
    private SelectAnalysisListControl m_selectAnalysisListControl;
  }
}
