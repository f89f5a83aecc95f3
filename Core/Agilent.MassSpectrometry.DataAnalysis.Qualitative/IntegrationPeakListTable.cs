/*
 * Peak list table that adds nothing to PeakListTable; its only member is an empty constructor, so
 * it behaves like its base.
 */
using Agilent.MassSpectrometry.DataAnalysis.Base;
using Agilent.MassSpectrometry.DataAnalysis.Layout;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.DataAnalysis.UI;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class IntegrationPeakListTable : PeakListTable
    {
        #region Constructor
        public IntegrationPeakListTable()
        {

        }
        #endregion  
    }

}
