namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class CaliperPropertiesUIControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaliperPropertiesUIControl));
            this.grpBoxCaliper = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblEnd = new System.Windows.Forms.Label();
            this.txtEndX = new System.Windows.Forms.TextBox();
            this.lblMz = new System.Windows.Forms.Label();
            this.lblStartX = new System.Windows.Forms.Label();
            this.txtStartX = new System.Windows.Forms.TextBox();
            this.lblDeltaMass = new System.Windows.Forms.Label();
            this.txtDeltaMass = new System.Windows.Forms.TextBox();
            this.lblTextColor = new System.Windows.Forms.Label();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.cmbFontSize = new System.Windows.Forms.ComboBox();
            this.cmbFontStyle = new System.Windows.Forms.ComboBox();
            this.lblFontStyle = new System.Windows.Forms.Label();
            this.lblDegrees = new System.Windows.Forms.Label();
            this.cmbOrientation = new System.Windows.Forms.ComboBox();
            this.lblOrientation = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.grpBoxCaliper.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBoxCaliper
            // 
            this.grpBoxCaliper.Controls.Add(this.label4);
            this.grpBoxCaliper.Controls.Add(this.lblEnd);
            this.grpBoxCaliper.Controls.Add(this.txtEndX);
            this.grpBoxCaliper.Controls.Add(this.lblMz);
            this.grpBoxCaliper.Controls.Add(this.lblStartX);
            this.grpBoxCaliper.Controls.Add(this.txtStartX);
            this.grpBoxCaliper.Controls.Add(this.lblDeltaMass);
            this.grpBoxCaliper.Controls.Add(this.txtDeltaMass);
            this.grpBoxCaliper.Controls.Add(this.lblTextColor);
            this.grpBoxCaliper.Controls.Add(this.lblFontSize);
            this.grpBoxCaliper.Controls.Add(this.cmbFontSize);
            this.grpBoxCaliper.Controls.Add(this.cmbFontStyle);
            this.grpBoxCaliper.Controls.Add(this.lblFontStyle);
            this.grpBoxCaliper.Controls.Add(this.lblDegrees);
            this.grpBoxCaliper.Controls.Add(this.cmbOrientation);
            this.grpBoxCaliper.Controls.Add(this.lblOrientation);
            resources.ApplyResources(this.grpBoxCaliper, "grpBoxCaliper");
            this.grpBoxCaliper.Name = "grpBoxCaliper";
            this.grpBoxCaliper.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblEnd
            // 
            resources.ApplyResources(this.lblEnd, "lblEnd");
            this.lblEnd.Name = "lblEnd";
            // 
            // txtEndX
            // 
            resources.ApplyResources(this.txtEndX, "txtEndX");
            this.txtEndX.Name = "txtEndX";
            // 
            // lblMz
            // 
            resources.ApplyResources(this.lblMz, "lblMz");
            this.lblMz.Name = "lblMz";
            // 
            // lblStartX
            // 
            resources.ApplyResources(this.lblStartX, "lblStartX");
            this.lblStartX.Name = "lblStartX";
            // 
            // txtStartX
            // 
            resources.ApplyResources(this.txtStartX, "txtStartX");
            this.txtStartX.Name = "txtStartX";
            // 
            // lblDeltaMass
            // 
            resources.ApplyResources(this.lblDeltaMass, "lblDeltaMass");
            this.lblDeltaMass.Name = "lblDeltaMass";
            // 
            // txtDeltaMass
            // 
            resources.ApplyResources(this.txtDeltaMass, "txtDeltaMass");
            this.txtDeltaMass.Name = "txtDeltaMass";
            // 
            // lblTextColor
            // 
            resources.ApplyResources(this.lblTextColor, "lblTextColor");
            this.lblTextColor.Name = "lblTextColor";
            // 
            // lblFontSize
            // 
            resources.ApplyResources(this.lblFontSize, "lblFontSize");
            this.lblFontSize.Name = "lblFontSize";
            // 
            // cmbFontSize
            // 
            this.cmbFontSize.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFontSize, "cmbFontSize");
            this.cmbFontSize.Name = "cmbFontSize";
            // 
            // cmbFontStyle
            // 
            this.cmbFontStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFontStyle.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFontStyle, "cmbFontStyle");
            this.cmbFontStyle.Name = "cmbFontStyle";
            // 
            // lblFontStyle
            // 
            resources.ApplyResources(this.lblFontStyle, "lblFontStyle");
            this.lblFontStyle.Name = "lblFontStyle";
            // 
            // lblDegrees
            // 
            resources.ApplyResources(this.lblDegrees, "lblDegrees");
            this.lblDegrees.Name = "lblDegrees";
            // 
            // cmbOrientation
            // 
            this.cmbOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOrientation.FormattingEnabled = true;
            resources.ApplyResources(this.cmbOrientation, "cmbOrientation");
            this.cmbOrientation.Name = "cmbOrientation";
            // 
            // lblOrientation
            // 
            resources.ApplyResources(this.lblOrientation, "lblOrientation");
            this.lblOrientation.Name = "lblOrientation";
            // 
            // CaliperPropertiesUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpBoxCaliper);
            this.Name = "CaliperPropertiesUIControl";
            this.Controls.SetChildIndex(this.grpBoxCaliper, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.grpBoxCaliper.ResumeLayout(false);
            this.grpBoxCaliper.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpBoxCaliper;
        private System.Windows.Forms.Label lblDeltaMass;
        private System.Windows.Forms.TextBox txtDeltaMass;
        private System.Windows.Forms.Label lblTextColor;
        private System.Windows.Forms.Label lblFontSize;
        private System.Windows.Forms.ComboBox cmbFontSize;
        private System.Windows.Forms.ComboBox cmbFontStyle;
        private System.Windows.Forms.Label lblFontStyle;
        private System.Windows.Forms.Label lblDegrees;
        private System.Windows.Forms.ComboBox cmbOrientation;
        private System.Windows.Forms.Label lblOrientation;
        private System.Windows.Forms.Label lblStartX;
        private System.Windows.Forms.TextBox txtStartX;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.TextBox txtEndX;
        private System.Windows.Forms.Label lblMz;
        private System.Windows.Forms.Label label4;
    }
}
