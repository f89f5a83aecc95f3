using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // this is the spectrum version of the PeakListTable
    public class SpectrumPeakListTable : PeakListTable
    {

        /// <summary>
        /// Everything this table does comes from PeakListTable.
        /// </summary>
        public SpectrumPeakListTable()
        {
        }

        // all of the default behaviour is already defined in the PeakListTable
    }
}
