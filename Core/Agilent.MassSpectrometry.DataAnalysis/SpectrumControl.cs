using System.Diagnostics;
using System.Drawing.Drawing2D;

using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.GUI.Plot.Events;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Implement a plot control that has the necessary overrides for the Spectrum specific control.
	/// (Mass Spectrum and Trace).
	/// </summary>
	public class SpectrumControl : DAPlotControl
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public SpectrumControl()
		{
		}

	}
}
