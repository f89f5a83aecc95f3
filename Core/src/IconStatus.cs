using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The status icon a data item shows (e.g. a compound's sample purity). The names callers use
    /// for one status are one value.
    /// </summary>
    public enum IconStatus
    {
        Normal = 0,

        /// <summary>The check passed.</summary>
        Good,
        PassPurityMeasure = Good,

        /// <summary>The check could not decide.</summary>
        Caution,
        CannotMeasurePurity = Caution,

        /// <summary>The check failed.</summary>
        Error,
        FailPurityMeasure = Error
    }
}
