using Microsoft.Win32;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Database;
using Agilent.MassSpectrometry.DataAnalysis.Plotting;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Excel;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// SpecDisplayControl is a UserControl that displays an XYPlot in a contained PlotControl.
	/// It contains a PlottingParamControl that can be used to modulate plotting parameters.
	/// </summary>
	public partial class SpecDisplayControl : BaseUIParamControl, IParamControl
	{
		/// <summary>
		/// One static switch shared by all instances; its level comes from the "SpecDisplayControl"
		/// entry in the application config and defaults to Off when no entry exists, so trace
		/// output stays silent unless configured.
		/// </summary>
		private static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("SpecDisplayControl", "SpecDisplayControl debugging");

	}
}
