namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A function of one variable. The isotope pattern calculation uses it as its peak-width model:
    /// Y(m/z) is the full width at half maximum (in m/z) of a peak at that m/z.
    /// </summary>
    public interface IFunction
    {
        /// <summary>
        /// True when Y returns the same value for every x.
        /// </summary>
        bool IsConstant { get; }

        /// <summary>
        /// The function's value at x.
        /// </summary>
        double Y(double x);
    }
}
