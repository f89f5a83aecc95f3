using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class QualForm : System.Windows.Forms.Form
	{
		#region Helper Functions
		private QualMenuDropDownListBox ReInitializeRunListBox()
		{
			QualMenuDropDownListBox QUMCLB = new QualMenuDropDownListBox();

			QUMCLB.AutoSize = true;
			QUMCLB.Location = new System.Drawing.Point(0, 0);
			QUMCLB.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            QUMCLB.Size = new System.Drawing.Size(301, 133);
			QUMCLB.TabIndex = 0;
			QUMCLB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            QUMCLB.Name = "runListBox";
			m_helpProvider.SetShowHelp(QUMCLB, true);

			// Copied from the current runListBox, so this must run before that field is replaced
			// with the returned box.
			QUMCLB.PSetDynamicStrings = runListBox.PSetDynamicStrings;
			QUMCLB.SettingsEditorItem = runListBox.SettingsEditorItem;

			return QUMCLB;
		}

		#endregion

		#region Inherited Members

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, never from the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#endregion
	}


}
