/*
 * Builds a new run list box with fixed layout and help settings and carries over the current list
 * box's dynamic strings and settings editor item; also releases the form's component container
 * when disposing managed resources.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class QualForm : System.Windows.Forms.Form
	{
		#region Helper Functions
		private QualMenuDropDownListBox ReInitializeRunListBox()
		{
			QualMenuDropDownListBox newRunListBox = new QualMenuDropDownListBox();

			newRunListBox.AutoSize = true;
			newRunListBox.Location = new System.Drawing.Point(0, 0);
			newRunListBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            newRunListBox.Size = new System.Drawing.Size(301, 133);
			newRunListBox.TabIndex = 0;
			newRunListBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            newRunListBox.Name = "runListBox";
			m_helpProvider.SetShowHelp(newRunListBox, true);

			// These values are read from the current runListBox, so that field must not be null
			// when this method runs.
			newRunListBox.PSetDynamicStrings = runListBox.PSetDynamicStrings;
			newRunListBox.SettingsEditorItem = runListBox.SettingsEditorItem;

			return newRunListBox;
		}

		#endregion

		#region Inherited Members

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
			// The base disposal runs whether or not disposing is true.
			base.Dispose( disposing );
		}


		#endregion
	}


}
