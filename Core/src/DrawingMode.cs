using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How a chromatogram or spectrum is drawn. The names callers use for one mode are one value.
    /// </summary>
    public enum DrawingMode
    {
        /// <summary>A line through the points.</summary>
        Line = 0,

        /// <summary>A vertical bar (stick) at each point.</summary>
        Column,
        Sticks = Column,
        bars = Column,

        /// <summary>A mark at each point.</summary>
        Points,
        points = Points,
        PointPlot = Points
    }
}
