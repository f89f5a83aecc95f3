using System.Windows.Forms;

using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// ChromatogramControl is a user control that inherites the PlotControl class.
    /// User can add Chromatogram traces to it.
    /// </summary>      
    public class ChromatogramControl : DAPlotControl
    {
        /// <summary>
        /// ChromatogramControl Constructor. 
        /// </summary>
        public ChromatogramControl()
        {
        }
    }
}
