/*
 * Stores how many plot panes each results window shows: chromatogram, spectrum, spectrum preview,
 * UV and deconvoluted spectrum. Each count is a long entry that the constructor registers with
 * PSetParameters.Long and a display name. Each property reads or writes its entry by key, so the
 * key constants, the Put calls and the properties must agree.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How many panes the plot windows show at a time.</summary>
    public interface IPSetPaneCount : IParameterSet
    {
        long ChromResultsPlots { get; set; }

        long SpecResultsPlots { get; set; }

        long SpecPreviewPlots { get; set; }

        long UVResultPlots { get; set; }

        long DeconvolutedMsResultPlots { get; set; }
    }

    /// <summary>How many panes the plot windows show at a time.</summary>
    [Serializable]
    public class PSetPaneCount : ParameterSet, IPSetPaneCount
    {
        /// <summary>
        /// Each key names the entry that one property reads and the constructor registers.
        /// </summary>
        public static readonly string KeyChromResultsPlots = "ChromResultsPlots";
        public static readonly string KeySpecResultsPlots = "SpecResultsPlots";
        public static readonly string KeySpecPreviewPlots = "SpecPreviewPlots";
        public static readonly string KeyUVResultPlots = "UVResultPlots";
        public static readonly string KeyDeconvolutedMsResultPlots = "DeconvolutedMsResultPlots";

        public PSetPaneCount()
        {
            // Chromatograms start at 5 panes and the four spectrum-like windows at 3. All five
            // share the limits 1 and 32, so each window allows at least one pane and at most 32.
            PSetParameters.Put(this, KeyChromResultsPlots, PSetParameters.Long(5, 1, 32), "Chromatogram panes");
            PSetParameters.Put(this, KeySpecResultsPlots, PSetParameters.Long(3, 1, 32), "Spectrum panes");
            PSetParameters.Put(this, KeySpecPreviewPlots, PSetParameters.Long(3, 1, 32), "Spectrum preview panes");
            PSetParameters.Put(this, KeyUVResultPlots, PSetParameters.Long(3, 1, 32), "UV spectrum panes");
            PSetParameters.Put(this, KeyDeconvolutedMsResultPlots, PSetParameters.Long(3, 1, 32), "Deconvoluted spectrum panes");
        }

        /// <summary>
        /// Runs no Put calls and leaves the entries to the ParameterSet constructor that takes
        /// source.
        /// </summary>
        public PSetPaneCount(PSetPaneCount source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetPaneCount(this);
        }

        /// <summary>
        /// Stored as long because PSetParameters.Long registered it that way, so Get and Set must
        /// use the same type.
        /// </summary>
        public long ChromResultsPlots
        {
            get { return PSetParameters.Get<long>(this, KeyChromResultsPlots); }
            set { PSetParameters.Set<long>(this, KeyChromResultsPlots, value); }
        }

        public long SpecResultsPlots
        {
            get { return PSetParameters.Get<long>(this, KeySpecResultsPlots); }
            set { PSetParameters.Set<long>(this, KeySpecResultsPlots, value); }
        }

        public long SpecPreviewPlots
        {
            get { return PSetParameters.Get<long>(this, KeySpecPreviewPlots); }
            set { PSetParameters.Set<long>(this, KeySpecPreviewPlots, value); }
        }

        public long UVResultPlots
        {
            get { return PSetParameters.Get<long>(this, KeyUVResultPlots); }
            set { PSetParameters.Set<long>(this, KeyUVResultPlots, value); }
        }

        public long DeconvolutedMsResultPlots
        {
            get { return PSetParameters.Get<long>(this, KeyDeconvolutedMsResultPlots); }
            set { PSetParameters.Set<long>(this, KeyDeconvolutedMsResultPlots, value); }
        }
    }
}
