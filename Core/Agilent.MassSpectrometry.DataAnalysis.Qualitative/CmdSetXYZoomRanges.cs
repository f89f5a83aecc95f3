using System.Diagnostics;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command to set the zoom factors for a list of data items.
    /// </summary>
    [CommandClassAttribute("CmdSetXYZoomRanges")]
    public class CmdSetXYZoomRanges : QualCommandBase
    {
        private SetXYZoomRangeParam[] m_setRangeParams;

        /// <summary>
        /// Initializes a new instance of the <see cref="CmdSetXYZoomRanges"/> class.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="setRangeParams">Data items and associated zoom ranges in X and Y</param>
        public CmdSetXYZoomRanges(AppManager appManager, SetXYZoomRangeParam[] setRangeParams)
            : base(appManager)
        {
            m_setRangeParams = setRangeParams;
        }
        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[] { m_setRangeParams };
        }
        /// <summary>
        /// Do setting of zoom ranges
        /// </summary>
        internal override void DoSpecialized()
        {
            // No IsCommandAllowed check here; each entry is handled on its own and a stale id is
            // only traced.
            for (int index = 0; index < m_setRangeParams.Length; index++)
            {
                DataItem dataItem = m_DataHierarchy.GetDataItem(m_setRangeParams[index].DataItemId);
                // A missing data item is skipped so the remaining ranges are still applied.
                if (dataItem != null)
                {
                    dataItem.SetXYZoomRanges(m_setRangeParams[index].XZoomRange, m_setRangeParams[index].YZoomRange,
                                         true, true, GeneratedActions);
                }
                else
                {
                    Trace.WriteLineIf(Ts.TraceError, "Invalid data item id");
                }
            }
        }
    }
}//End namespace
