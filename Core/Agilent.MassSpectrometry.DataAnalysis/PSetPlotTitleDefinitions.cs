/*
 * Holds the plot title switch plus two nested parameter sets, one for chromatogram titles and one
 * for spectrum titles, registered as entries of this set. The bool is read and written by key
 * through PSetParameters. The nested sets are fetched through the indexer and cast, and they have
 * no setters, so callers change their contents rather than replace them.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Whether plots show titles, and the titles of chromatogram and spectrum plots.</summary>
    public interface IPSetPlotTitleDefinitions : IParameterSet
    {
        bool EnablePlotTitles { get; set; }
    }

    /// <summary>Whether plots show titles, and the titles of chromatogram and spectrum plots.</summary>
    [Serializable]
    public class PSetPlotTitleDefinitions : ParameterSet, IPSetPlotTitleDefinitions
    {
        /// <summary>
        /// The two nested-set keys have no counterpart in IPSetPlotTitleDefinitions, so only the
        /// concrete class exposes them.
        /// </summary>
        public static readonly string KeyEnablePlotTitles = "EnablePlotTitles";
        public static readonly string KeyPSetMSChromPlotTitleDef = "PSetMSChromPlotTitleDef";
        public static readonly string KeyPSetMSSpectrumPlotTitleDef = "PSetMSSpectrumPlotTitleDef";

        public PSetPlotTitleDefinitions()
        {
            PSetParameters.Put(this, KeyEnablePlotTitles, PSetParameters.Bool(true), "Show plot titles");
            PSetParameters.Put(this, KeyPSetMSChromPlotTitleDef, new PSetMSChromPlotTitleDef(), "Chromatogram title");
            PSetParameters.Put(this, KeyPSetMSSpectrumPlotTitleDef, new PSetMSSpectrumPlotTitleDef(), "Spectrum title");
        }

        public PSetPlotTitleDefinitions(PSetPlotTitleDefinitions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetPlotTitleDefinitions(this);
        }

        public bool EnablePlotTitles
        {
            get { return PSetParameters.Get<bool>(this, KeyEnablePlotTitles); }
            set { PSetParameters.Set<bool>(this, KeyEnablePlotTitles, value); }
        }

        public PSetMSChromPlotTitleDef PSetMSChromPlotTitleDef
        {
            // The cast to the concrete type throws InvalidCastException if the entry under this
            // key holds another type.
            get { return (PSetMSChromPlotTitleDef)this[KeyPSetMSChromPlotTitleDef]; }
        }

        public PSetMSSpectrumPlotTitleDef PSetMSSpectrumPlotTitleDef
        {
            get { return (PSetMSSpectrumPlotTitleDef)this[KeyPSetMSSpectrumPlotTitleDef]; }
        }
    }
}
