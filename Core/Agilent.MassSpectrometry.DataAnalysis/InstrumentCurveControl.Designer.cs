using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Instrument Curve Parameter Control
	/// </summary>
	public partial class InstrumentCurveControl : Agilent.MassSpectrometry.DataAnalysis.BaseUIParamControl
	{
		#region Visual Represenation
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
		private Label m_LabelDevice;
		private System.Windows.Forms.ComboBox m_ComboDevice;
		private System.Windows.Forms.ComboBox m_ComboSignal;
		private Label m_LabelSignal;
	
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentCurveControl));
            this.m_LabelDevice = new System.Windows.Forms.Label();
            this.m_ComboDevice = new System.Windows.Forms.ComboBox();
            this.m_ComboSignal = new System.Windows.Forms.ComboBox();
            this.m_LabelSignal = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_LabelDevice
            // 
            resources.ApplyResources(this.m_LabelDevice, "m_LabelDevice");
            this.m_LabelDevice.Name = "m_LabelDevice";
            // 
            // m_ComboDevice
            // 
            this.m_ComboDevice.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboDevice, "m_ComboDevice");
            this.m_ComboDevice.Name = "m_ComboDevice";
            // 
            // m_ComboSignal
            // 
            this.m_ComboSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSignal.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSignal, "m_ComboSignal");
            this.m_ComboSignal.Name = "m_ComboSignal";
            // 
            // m_LabelSignal
            // 
            resources.ApplyResources(this.m_LabelSignal, "m_LabelSignal");
            this.m_LabelSignal.Name = "m_LabelSignal";
            // 
            // InstrumentCurveControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_LabelSignal);
            this.Controls.Add(this.m_ComboSignal);
            this.Controls.Add(this.m_ComboDevice);
            this.Controls.Add(this.m_LabelDevice);
            resources.ApplyResources(this, "$this");
            this.Name = "InstrumentCurveControl";
            this.Controls.SetChildIndex(this.m_LabelDevice, 0);
            this.Controls.SetChildIndex(this.m_ComboDevice, 0);
            this.Controls.SetChildIndex(this.m_ComboSignal, 0);
            this.Controls.SetChildIndex(this.m_LabelSignal, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#endregion
	}
}
