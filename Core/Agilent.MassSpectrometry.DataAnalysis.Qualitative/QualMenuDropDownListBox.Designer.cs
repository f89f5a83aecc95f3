namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    partial class QualMenuDropDownListBox
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QualMenuDropDownListBox));
            this.m_listBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // m_listBox
            // 
            resources.ApplyResources(this.m_listBox, "m_listBox");
            this.m_listBox.FormattingEnabled = true;
            this.m_listBox.Name = "m_listBox";
            this.m_listBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // QualMenuDropDownListBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_listBox);
            this.Name = "QualMenuDropDownListBox";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListBox m_listBox;
    }
}
