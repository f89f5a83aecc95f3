using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Identifies the find-by-spectrum algorithm for compounds created from spectra.
    /// </summary>
    public class CmdFindBySpectrum
    {

    }

}
