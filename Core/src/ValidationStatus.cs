using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The state of a data item's parameters (e.g. a settings editor item): valid, changed from
    /// what was opened (anchored, shown as a warning), or invalid. The names callers use for one
    /// state are one value.
    /// </summary>
    public enum ValidationStatus
    {
        Valid = 0,

        /// <summary>Valid, but changed from the parameters as opened or saved.</summary>
        Anchored,
        Warning = Anchored,

        /// <summary>Not valid.</summary>
        Invalid,
        Error = Invalid,
        Bad = Invalid
    }
}
