namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class GenieIntegratorUIControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenieIntegratorUIControl));
            this.InitialParameters = new System.Windows.Forms.GroupBox();
            this.m_cmbBoxShoulderDetection = new System.Windows.Forms.CheckBox();
            this.m_lblThreshold = new System.Windows.Forms.Label();
            this.m_txtThreshold = new System.Windows.Forms.TextBox();
            this.m_lblAreaReject = new System.Windows.Forms.Label();
            this.m_txtAreaReject = new System.Windows.Forms.TextBox();
            this.m_lblPeakWidth = new System.Windows.Forms.Label();
            this.m_txtPeakWidth = new System.Windows.Forms.TextBox();
            this.TimedEventsTable = new System.Windows.Forms.GroupBox();
            this.m_grdTimedEvents = new System.Windows.Forms.DataGridView();
            this.m_btnDelete = new System.Windows.Forms.Button();
            this.m_btnAdd = new System.Windows.Forms.Button();
            this.m_TxtBoxDummy = new System.Windows.Forms.TextBox();
            this.m_TxtDummy2 = new System.Windows.Forms.TextBox();
            this.colTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIntegrationEvent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.InitialParameters.SuspendLayout();
            this.TimedEventsTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_grdTimedEvents)).BeginInit();
            this.SuspendLayout();
            // 
            // InitialParameters
            // 
            this.InitialParameters.Controls.Add(this.m_cmbBoxShoulderDetection);
            this.InitialParameters.Controls.Add(this.m_lblThreshold);
            this.InitialParameters.Controls.Add(this.m_txtThreshold);
            this.InitialParameters.Controls.Add(this.m_lblAreaReject);
            this.InitialParameters.Controls.Add(this.m_txtAreaReject);
            this.InitialParameters.Controls.Add(this.m_lblPeakWidth);
            this.InitialParameters.Controls.Add(this.m_txtPeakWidth);
            resources.ApplyResources(this.InitialParameters, "InitialParameters");
            this.InitialParameters.Name = "InitialParameters";
            this.InitialParameters.TabStop = false;
            // 
            // m_cmbBoxShoulderDetection
            // 
            resources.ApplyResources(this.m_cmbBoxShoulderDetection, "m_cmbBoxShoulderDetection");
            this.m_cmbBoxShoulderDetection.Name = "m_cmbBoxShoulderDetection";
            this.m_cmbBoxShoulderDetection.UseVisualStyleBackColor = true;
            // 
            // m_lblThreshold
            // 
            resources.ApplyResources(this.m_lblThreshold, "m_lblThreshold");
            this.m_lblThreshold.Name = "m_lblThreshold";
            // 
            // m_txtThreshold
            // 
            resources.ApplyResources(this.m_txtThreshold, "m_txtThreshold");
            this.m_txtThreshold.Name = "m_txtThreshold";
            // 
            // m_lblAreaReject
            // 
            resources.ApplyResources(this.m_lblAreaReject, "m_lblAreaReject");
            this.m_lblAreaReject.Name = "m_lblAreaReject";
            // 
            // m_txtAreaReject
            // 
            resources.ApplyResources(this.m_txtAreaReject, "m_txtAreaReject");
            this.m_txtAreaReject.Name = "m_txtAreaReject";
            // 
            // m_lblPeakWidth
            // 
            resources.ApplyResources(this.m_lblPeakWidth, "m_lblPeakWidth");
            this.m_lblPeakWidth.Name = "m_lblPeakWidth";
            // 
            // m_txtPeakWidth
            // 
            resources.ApplyResources(this.m_txtPeakWidth, "m_txtPeakWidth");
            this.m_txtPeakWidth.Name = "m_txtPeakWidth";
            // 
            // TimedEventsTable
            // 
            this.TimedEventsTable.Controls.Add(this.m_grdTimedEvents);
            this.TimedEventsTable.Controls.Add(this.m_btnDelete);
            this.TimedEventsTable.Controls.Add(this.m_btnAdd);
            resources.ApplyResources(this.TimedEventsTable, "TimedEventsTable");
            this.TimedEventsTable.Name = "TimedEventsTable";
            this.TimedEventsTable.TabStop = false;
            // 
            // m_grdTimedEvents
            // 
            this.m_grdTimedEvents.AllowUserToAddRows = false;
            this.m_grdTimedEvents.AllowUserToDeleteRows = false;
            this.m_grdTimedEvents.AllowUserToResizeColumns = false;
            this.m_grdTimedEvents.AllowUserToResizeRows = false;
            this.m_grdTimedEvents.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_grdTimedEvents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_grdTimedEvents.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTime,
            this.colIntegrationEvent,
            this.colValue});
            resources.ApplyResources(this.m_grdTimedEvents, "m_grdTimedEvents");
            this.m_grdTimedEvents.Name = "m_grdTimedEvents";
            this.m_grdTimedEvents.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // 
            // m_btnDelete
            // 
            resources.ApplyResources(this.m_btnDelete, "m_btnDelete");
            this.m_btnDelete.Name = "m_btnDelete";
            this.m_btnDelete.UseVisualStyleBackColor = true;
            // 
            // m_btnAdd
            // 
            resources.ApplyResources(this.m_btnAdd, "m_btnAdd");
            this.m_btnAdd.Name = "m_btnAdd";
            this.m_btnAdd.UseVisualStyleBackColor = true;
            // 
            // m_TxtBoxDummy
            // 
            resources.ApplyResources(this.m_TxtBoxDummy, "m_TxtBoxDummy");
            this.m_TxtBoxDummy.Name = "m_TxtBoxDummy";
            // 
            // m_TxtDummy2
            // 
            resources.ApplyResources(this.m_TxtDummy2, "m_TxtDummy2");
            this.m_TxtDummy2.Name = "m_TxtDummy2";
            // 
            // colTime
            // 
            this.colTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colTime.FillWeight = 15F;
            resources.ApplyResources(this.colTime, "colTime");
            this.colTime.Name = "colTime";
            this.colTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colIntegrationEvent
            // 
            this.colIntegrationEvent.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colIntegrationEvent.FillWeight = 50F;
            resources.ApplyResources(this.colIntegrationEvent, "colIntegrationEvent");
            this.colIntegrationEvent.Name = "colIntegrationEvent";
            this.colIntegrationEvent.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colValue
            // 
            this.colValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colValue.FillWeight = 35F;
            resources.ApplyResources(this.colValue, "colValue");
            this.colValue.Name = "colValue";
            this.colValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // GenieIntegratorUIControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_TxtDummy2);
            this.Controls.Add(this.m_TxtBoxDummy);
            this.Controls.Add(this.InitialParameters);
            this.Controls.Add(this.TimedEventsTable);
            this.Name = "GenieIntegratorUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.TimedEventsTable, 0);
            this.Controls.SetChildIndex(this.InitialParameters, 0);
            this.Controls.SetChildIndex(this.m_TxtBoxDummy, 0);
            this.Controls.SetChildIndex(this.m_TxtDummy2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.InitialParameters.ResumeLayout(false);
            this.InitialParameters.PerformLayout();
            this.TimedEventsTable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_grdTimedEvents)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox InitialParameters;
        private System.Windows.Forms.CheckBox m_cmbBoxShoulderDetection;
        private System.Windows.Forms.Label m_lblThreshold;
        private System.Windows.Forms.TextBox m_txtThreshold;
        private System.Windows.Forms.Label m_lblAreaReject;
        private System.Windows.Forms.TextBox m_txtAreaReject;
        private System.Windows.Forms.Label m_lblPeakWidth;
        private System.Windows.Forms.TextBox m_txtPeakWidth;
        private System.Windows.Forms.GroupBox TimedEventsTable;
        private System.Windows.Forms.Button m_btnDelete;
        private System.Windows.Forms.Button m_btnAdd;
        private System.Windows.Forms.DataGridView m_grdTimedEvents;
        private System.Windows.Forms.TextBox m_TxtBoxDummy;
        private System.Windows.Forms.TextBox m_TxtDummy2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIntegrationEvent;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
    }
}
