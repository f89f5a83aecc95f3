/*
 * Static counters and a timestamp shared by every MainFormP1 instance; the timestamp is set to the
 * current time when the class is first initialized.
 */
using System;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class MainFormP1 : Form
	{
		#region member variables

		private static int m_countAsserts_OnIdleEvent = 1;
		private static int m_countAssertsMax_OnIdleEvent = 3;
		private static DateTime m_lastMemoryCheckTime_OnIdleEvent = DateTime.Now;

		#endregion
	}
}
