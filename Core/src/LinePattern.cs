using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The dash pattern of a plotted line. The names callers use for one pattern are one value.
    /// </summary>
    public enum LinePattern
    {
        Solid = 0,
        Dashed,
        Dash = Dashed,
        DashDot,
        DashDotDot,
        Dotted,
        Dot = Dotted,
        DOT = Dotted,
        Unknown
    }
}
