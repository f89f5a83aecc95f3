using Agilent.MassSpectrometry.DataAnalysis.Compounds;

namespace Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch
{
    public interface ISearchEngine
    {
        CDBData CdbData{ get; }

        /// <summary>
        /// Search a single spectrum as two arrays (xvals and yvals)
        /// </summary>
        /// <param name="xvals">X component, mass spec peaks</param>
        /// <param name="yvals">Y component, aka as total ion yield</param>
        /// <param name="filter">Restrict search in the database to spectra sharing some common features</param>
        /// <param name="option">Search options</param>
        /// <returns></returns>
        ISearchHit[] Search(double[] xvals, double[] yvals, CDBQuery filter, SearchOption option);


        /// <summary>
        /// Search a single spectrum as IMassSpectrum instance
        /// </summary>
        /// <param name="spectrum"></param>
        /// <param name="filter"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        ISearchHit[] Search(IMassSpectrum spectrum, CDBQuery filter, SearchOption option); 
    }

    /// <summary>
    /// Both means a forward gate followed by reverse scoring. Hits are ranked by the combined
    /// score, which equals the reverse score.
    /// </summary>
    public enum SearchType
    {
        Forward,
        Reverse,
        Both,
        /// <summary>The accurate-mass MS/MS target search: the same scoring as Both.</summary>
        AsmsTargetMsms = Both
    };

    /// <summary>
    /// Describes an item in the search results
    /// </summary>
    public interface ISearchHit
    {
        int CompoundId { get; }
        int SpectrumId { get; }
        double ForwardScore { get; }
        double ReverseScore { get; }
        double CombinedScore { get; }
        SearchType SearchType { get; }
        /// <summary>
        /// This counts the peaks matched in the final scoring pass, which is the reverse pass for
        /// Both.
        /// </summary>
        int NumMatchedIons { get; }
        /// <summary>
        /// True when only the dominant precursor peak was in the library spectrum and it was
        /// excluded from reverse scoring.
        /// </summary>
        bool PrecursorIonMatchOnly { get; }
    }

}
