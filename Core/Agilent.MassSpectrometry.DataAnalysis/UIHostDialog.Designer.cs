namespace Agilent.MassSpectrometry.DataAnalysis {
  partial class UIHostDialog {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    protected System.ComponentModel.IContainer components = null;

		/// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIHostDialog));
			this.m_HostPanel = new System.Windows.Forms.Panel();
			this.m_tabsControl = new System.Windows.Forms.TabControl();
			this.m_buttonOK = new System.Windows.Forms.Button();
			this.m_CancelButton = new System.Windows.Forms.Button();
			this.m_buttonDefault = new System.Windows.Forms.Button();
			this.m_HostPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_HostPanel
			// 
			resources.ApplyResources(this.m_HostPanel, "m_HostPanel");
			this.m_HostPanel.Controls.Add(this.m_tabsControl);
			this.m_HostPanel.Name = "m_HostPanel";
			// 
			// m_tabsControl
			//
			resources.ApplyResources(this.m_tabsControl, "m_tabsControl");
			this.m_tabsControl.Multiline = true;
			this.m_tabsControl.Name = "m_tabsControl";
			this.m_tabsControl.SelectedIndex = 0;
			this.m_tabsControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
			// 
			// m_buttonOK
			// 
			resources.ApplyResources(this.m_buttonOK, "m_buttonOK");
			this.m_buttonOK.Name = "m_buttonOK";
			this.m_buttonOK.UseVisualStyleBackColor = true;
			this.m_buttonOK.Click += new System.EventHandler(this.m_buttonOK_Click);
			// 
			// m_CancelButton
			// 
			resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
			this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_CancelButton.Name = "m_CancelButton";
			this.m_CancelButton.UseVisualStyleBackColor = true;
			this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
			// 
			// m_buttonDefault
			// 
			resources.ApplyResources(this.m_buttonDefault, "m_buttonDefault");
			this.m_buttonDefault.Name = "m_buttonDefault";
			this.m_buttonDefault.UseVisualStyleBackColor = true;
			this.m_buttonDefault.Click += new System.EventHandler(this.m_buttonDefault_Click);
			// 
			// UIHostDialog
			//
			this.AcceptButton = this.m_buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_CancelButton;
			this.Controls.Add(this.m_buttonDefault);
			this.Controls.Add(this.m_CancelButton);
			this.Controls.Add(this.m_buttonOK);
			this.Controls.Add(this.m_HostPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UIHostDialog";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UIHostDialog_KeyDown);
			this.m_HostPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

    #endregion

		protected System.Windows.Forms.Panel m_HostPanel;
		protected System.Windows.Forms.TabControl m_tabsControl;
		protected System.Windows.Forms.Button m_buttonOK;
		protected System.Windows.Forms.Button m_CancelButton;
		protected System.Windows.Forms.Button m_buttonDefault;
	}
}
