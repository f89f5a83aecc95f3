namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    partial class SelectCompoundColumnDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectCompoundColumnDialog));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.compoundColumnGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.buttonDeselectAll = new System.Windows.Forms.Button();
            this.buttonSelectHighlighted = new System.Windows.Forms.Button();
            this.buttonDeselectHighlighted = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.compoundColumnGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // compoundColumnGrid
            // 
            resources.ApplyResources(this.compoundColumnGrid, "compoundColumnGrid");
            this.compoundColumnGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.compoundColumnGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.compoundColumnGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.compoundColumnGrid.Name = "compoundColumnGrid";
            // 
            // buttonSelectAll
            // 
            resources.ApplyResources(this.buttonSelectAll, "buttonSelectAll");
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonDeselectAll
            // 
            resources.ApplyResources(this.buttonDeselectAll, "buttonDeselectAll");
            this.buttonDeselectAll.Name = "buttonDeselectAll";
            this.buttonDeselectAll.UseVisualStyleBackColor = true;
            this.buttonDeselectAll.Click += new System.EventHandler(this.buttonDeselectAll_Click);
            // 
            // buttonSelectHighlighted
            // 
            resources.ApplyResources(this.buttonSelectHighlighted, "buttonSelectHighlighted");
            this.buttonSelectHighlighted.Name = "buttonSelectHighlighted";
            this.buttonSelectHighlighted.UseVisualStyleBackColor = true;
            this.buttonSelectHighlighted.Click += new System.EventHandler(this.buttonSelectHighlighted_Click);
            // 
            // buttonDeselectHighlighted
            // 
            resources.ApplyResources(this.buttonDeselectHighlighted, "buttonDeselectHighlighted");
            this.buttonDeselectHighlighted.Name = "buttonDeselectHighlighted";
            this.buttonDeselectHighlighted.UseVisualStyleBackColor = true;
            this.buttonDeselectHighlighted.Click += new System.EventHandler(this.buttonDeselectHighlighted_Click);
            // 
            // SelectCompoundColumnDialog
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.buttonDeselectHighlighted);
            this.Controls.Add(this.buttonSelectHighlighted);
            this.Controls.Add(this.buttonDeselectAll);
            this.Controls.Add(this.buttonSelectAll);
            this.Controls.Add(this.compoundColumnGrid);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectCompoundColumnDialog";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.compoundColumnGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private Infragistics.Win.UltraWinGrid.UltraGrid compoundColumnGrid;
        private System.Windows.Forms.Button buttonSelectAll;
        private System.Windows.Forms.Button buttonDeselectAll;
        private System.Windows.Forms.Button buttonSelectHighlighted;
        private System.Windows.Forms.Button buttonDeselectHighlighted;
    }
}
