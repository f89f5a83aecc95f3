namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The unit of a mass tolerance: relative (ppm, the default) or absolute (mDa). The other
    /// names are the same units.
    /// </summary>
    public enum MassUnits
    {
        Ppm = 0,
        ppm = Ppm,
        MilliDaltons = 1,
        Absolute = MilliDaltons,
        Mass = MilliDaltons,
    }
}
