namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class LocalModificationUIControl
    {
        private static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("LocalModificationUIControl", "LocalModificationUIControl debugging");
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalModificationUIControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_checkBxVarModification = new System.Windows.Forms.CheckBox();
            this.m_lstModifications = new System.Windows.Forms.ListView();
            this.m_columnLMModifications = new System.Windows.Forms.ColumnHeader();
            this.m_txtAcid = new System.Windows.Forms.TextBox();
            this.m_txtPosition = new System.Windows.Forms.TextBox();
            this.m_comboElement = new System.Windows.Forms.ComboBox();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_checkBxVarModification);
            this.groupBox1.Controls.Add(this.m_lstModifications);
            this.groupBox1.Controls.Add(this.m_txtAcid);
            this.groupBox1.Controls.Add(this.m_txtPosition);
            this.groupBox1.Controls.Add(this.m_comboElement);
            this.groupBox1.Controls.Add(this.m_btnApply);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_checkBxVarModification
            // 
            resources.ApplyResources(this.m_checkBxVarModification, "m_checkBxVarModification");
            this.m_checkBxVarModification.Name = "m_checkBxVarModification";
            this.m_checkBxVarModification.UseVisualStyleBackColor = true;
            // 
            // m_lstModifications
            // 
            this.m_lstModifications.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnLMModifications});
            this.m_lstModifications.FullRowSelect = true;
            this.m_lstModifications.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_lstModifications.HideSelection = false;
            resources.ApplyResources(this.m_lstModifications, "m_lstModifications");
            this.m_lstModifications.MultiSelect = false;
            this.m_lstModifications.Name = "m_lstModifications";
            this.m_lstModifications.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_lstModifications.UseCompatibleStateImageBehavior = false;
            this.m_lstModifications.View = System.Windows.Forms.View.Details;
            // 
            // m_columnLMModifications
            // 
            resources.ApplyResources(this.m_columnLMModifications, "m_columnLMModifications");
            // 
            // m_txtAcid
            // 
            this.m_txtAcid.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.m_txtAcid, "m_txtAcid");
            this.m_txtAcid.Name = "m_txtAcid";
            // 
            // m_txtPosition
            // 
            this.m_txtPosition.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.m_txtPosition, "m_txtPosition");
            this.m_txtPosition.Name = "m_txtPosition";
            // 
            // m_comboElement
            // 
            this.m_comboElement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.m_comboElement, "m_comboElement");
            this.m_comboElement.Items.AddRange(new object[] {
            resources.GetString("m_comboElement.Items"),
            resources.GetString("m_comboElement.Items1"),
            resources.GetString("m_comboElement.Items2")});
            this.m_comboElement.Name = "m_comboElement";
            // 
            // m_btnApply
            // 
            resources.ApplyResources(this.m_btnApply, "m_btnApply");
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // LocalModificationUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "LocalModificationUIControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

 

        #endregion

        #region Member variables
        
        /// <summary>
        /// Designer controller assignments
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button m_btnApply;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_comboElement;
        private System.Windows.Forms.TextBox m_txtPosition;
        private System.Windows.Forms.ListView m_lstModifications;
        private System.Windows.Forms.ColumnHeader m_columnLMModifications;
        private System.Windows.Forms.TextBox m_txtAcid;
        private System.Windows.Forms.CheckBox m_checkBxVarModification;
        #endregion
    }
}
