using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A list of scripts (by name in the script store) run against an analysis.
    /// </summary>
    public interface IPSetScriptCollection : IParameterSet
    {
        /// <summary>Names of the scripts, in the order they run.</summary>
        ICoreList<string> Scripts { get; set; }

        new IPSetScriptCollection Clone();

        bool Equals(IPSetScriptCollection other);
    }
}
