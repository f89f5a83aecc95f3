using System;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The compare viewer's chromatogram plot: it shows every chromatogram of the highlighted
    /// compound (the reference's and the sample's), listed in one pane each or overlaid in one
    /// pane. The mirror mode shows them overlaid (the sample is not drawn downwards).
    /// </summary>
    public class QualComparePlotControl : ChromatogramUIUpdateDisplay, IQualComparePlotControl
    {
        private ComparePlotMode m_plotMode = ComparePlotMode.List;

        /// <summary>How the reference and the sample are shown.</summary>
        public ComparePlotMode PlotMode
        {
            get { return m_plotMode; }
            set
            {
                m_plotMode = value;
                PaneMode = value == ComparePlotMode.List ? PaneMode.List : PaneMode.Overlaid;
            }
        }
    }
}
