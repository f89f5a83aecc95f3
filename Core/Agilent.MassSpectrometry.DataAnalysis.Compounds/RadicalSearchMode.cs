using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Compounds
{
    /// <summary>
    /// Which kinds of compound a library query returns, by the Anion and Cation flags of the
    /// library's compounds (neutrals have neither). The other names are the same selections.
    /// </summary>
    [Flags]
    public enum RadicalSearchMode
    {
        IncludeNeutrals = 1,
        IncludeAnions = 2,
        IncludeCations = 4,
        IncludeEverything = IncludeNeutrals | IncludeAnions | IncludeCations,
        NeutralOnly = IncludeNeutrals,
        RadicalsOnly = IncludeAnions | IncludeCations,
        RadicalsAlso = IncludeEverything,
        RadicalSearchModeAll = IncludeEverything,
    }
}
