namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    partial class BoundTable
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BoundTable));
            this.m_Grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_NoDataLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_Grid
            // 
            this.m_Grid.Cursor = System.Windows.Forms.Cursors.Default;
            appearance1.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.m_Grid.DisplayLayout.Appearance = appearance1;
            this.m_Grid.DisplayLayout.GroupByBox.Hidden = true;
            this.m_Grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.m_Grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.m_Grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.m_Grid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
            this.m_Grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.m_Grid.DisplayLayout.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.Raised;
            this.m_Grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.m_Grid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_Grid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_Grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            resources.ApplyResources(this.m_Grid, "m_Grid");
            this.m_Grid.Name = "m_Grid";
            // 
            // m_NoDataLabel
            // 
            resources.ApplyResources(this.m_NoDataLabel, "m_NoDataLabel");
            this.m_NoDataLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_NoDataLabel.Name = "m_NoDataLabel";
            // 
            // BoundTable
            // 
            this.Controls.Add(this.m_NoDataLabel);
            this.Controls.Add(this.m_Grid);
            this.Name = "BoundTable";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected Infragistics.Win.UltraWinGrid.UltraGrid m_Grid;
        protected System.Windows.Forms.Label m_NoDataLabel;
    }
}
