using System.Windows.Forms;
using System.Xml.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// SequenceListUIControl for Compare Qualitative App.
	/// </summary>
	public class QualCompareSequenceListControl : SequenceListUIControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Constructor
		/// </summary>
		public QualCompareSequenceListControl() 
			: base()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// Disable New, Edit and Save As. Under compare qualitative user can only import.
			m_btnEdit.Visible = false;
			// Only the import and delete buttons stay visible, so the comparison view can add or
			// remove lists but never create or change one.
			m_btnNew.Visible = false;
			m_btnSaveAs.Visible = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base control owns the inherited buttons and providers, so it must still dispose
			// them after this class's own components.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// m_btnDelete
			// 
			this.m_btnDelete.Location = new System.Drawing.Point(306, 58);
			// 
			// m_btnSaveAs
			// 
			this.m_btnSaveAs.Location = new System.Drawing.Point(306, 145);
			// 
			// m_btnEdit
			// 
			this.m_btnEdit.Location = new System.Drawing.Point(306, 116);
			// 
			// m_btnImport
			// 
			this.m_btnImport.Location = new System.Drawing.Point(306, 29);
			// 
			// m_btnNew
			// 
			this.m_btnNew.Location = new System.Drawing.Point(306, 87);
			// 
			// QualCompareSequenceListControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "QualCompareSequenceListControl";
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
