using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The zoom ranges (X and Y) a plot shows a data item in, for the command that sets them.
    /// </summary>
    [Serializable]
    public class SetXYZoomRangeParam
    {
        private readonly int m_dataItemId;
        private readonly IRange m_xZoomRange;
        private readonly IRange m_yZoomRange;

        public SetXYZoomRangeParam(int dataItemId, IRange xZoomRange, IRange yZoomRange)
        {
            m_dataItemId = dataItemId;
            m_xZoomRange = xZoomRange;
            m_yZoomRange = yZoomRange;
        }

        public int DataItemId
        {
            get { return m_dataItemId; }
        }

        public IRange XZoomRange
        {
            get { return m_xZoomRange; }
        }

        public IRange YZoomRange
        {
            get { return m_yZoomRange; }
        }
    }
}
