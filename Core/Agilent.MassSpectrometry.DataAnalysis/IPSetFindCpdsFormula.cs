using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The settings of find compounds by formula: where the formulas come from, the mass and
    /// retention time tolerances, the extraction windows and which results are returned.
    /// </summary>
    public interface IPSetFindCpdsFormula : IParameterSet, IEquatable<IPSetFindCpdsFormula>
    {
        /// <summary>
        /// Shortcut method for cloning that avoids the need to perform an explicit cast.
        /// </summary>
        IPSetFindCpdsFormula Clone();

        /// <summary>
        /// Gets or sets the Absolute Mass Tolerance.
        /// </summary>
        double AbsoluteMassTolerance { get; set; }

        /// <summary>
        /// Gets or sets the Asymmetric Mz Width High
        /// </summary>
        double AsymmetricMzWidthHigh { get; set; }

        /// <summary>
        /// Gets or sets the Asymmetric Mz Width Low
        /// </summary>
        double AsymmetricMzWidthLow { get; set; }

        /// <summary>
        /// Gets or sets the indication of whether compound sample purity will be calculated
        /// </summary>
        bool DoSamplePurity { get; set; }

        /// <summary>
        /// Gets or sets the Limit EIC Extraction parameter.
        /// If set to true, the default EIC mode is used.
        /// Limit EIC extraction range to +/- 0.5 Daltons around the ion monoisotopic mass.
        /// If set to false TOP XIC/region algorithm is used
        /// </summary>
        bool LimitEicExtractionRange { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of hits per target parameter.
        /// </summary>
        long MaxHitsPerTarget { get; set; }

        /// <summary>
        /// Gets or sets the Relative Abundance parameter.
        /// </summary>
        double MinRelativeAbundanceForMultipleHits { get; set; }

        /// <summary>
        /// Gets or sets the Min EIC Cluster Coverage parameter.
        /// </summary>
        double MinEicClusterCoverage { get; set; }

        /// <summary>
        /// Gets or sets the Max EIC Cluster Ions parameter.
        /// </summary>
        long MaxEicClusterIons { get; set; }

        /// <summary>
        /// Gets or sets the Ion Polarity.
        /// </summary>
        IonPolarity IonPolarityFilter { get; set; }

        /// <summary>
        /// Gets or sets the Relative Mass Tolerance.
        /// </summary>
        double RelativeMassTolerance { get; set; }

        /// <summary>
        /// Gets or sets the Retention Time Expansion Width.
        /// </summary>
        double RetentionTimeExpansionWidth { get; set; }

        /// <summary>
        /// Gets or sets the Retention Time Tolerance.
        /// </summary>
        double RetentionTimeTolerance { get; set; }

        /// <summary>
        /// Gets or sets the indication of whether all compounds will be returned.
        /// </summary>
        bool ReturnAllCpds { get; set; }

        /// <summary>
        /// Gets or sets the indication of whether a compound EIC is returned.
        /// </summary>
        bool ReturnCpdEic { get; set; }

        /// <summary>
        /// Gets or sets the indication of whether the average raw spectrum will be returned.
        /// </summary>
        bool ReturnCpdSpectrum { get; set; }

        /// <summary>
        /// Gets or sets the database fields to include in the search.
        /// </summary>
        CpdDbSearchFields SearchFields { get; set; }

        /// <summary>
        /// Gets or sets the SingleMzExpansionMode.
        /// </summary>
        SingleMzExpansionMode SingleMzExpansionMode { get; set; }

        /// <summary>
        /// Gets or sets the SingleMzWidth.
        /// </summary>
        double SingleMzWidth { get; set; }

        /// <summary>
        /// Gets or sets the SinglePpmWidth.
        /// </summary>
        double SinglePpmWidth { get; set; }

        /// <summary>
        /// Gets or sets the specified Formulas.
        /// </summary>
        ICoreList<string> SpecifiedFormulas { get; set; }

        /// <summary>
        /// Gets or sets the indication of whether to use Absolute Mass Tolerance.
        /// </summary>
        bool UseAbsoluteMassTolerance { get; set; }

        /// <summary>
        /// Gets or sets the FormulaSource.
        /// </summary>
        FormulaSource FormulaSourceToConfirm { get; set; }

        /// <summary>
        /// Gets or sets the CefPath parameter.
        /// </summary>
        string CefPath { get; set; }

        /// <summary>
        /// Gets or sets the ExtractEIC parameter.
        /// </summary>
        bool ExtractEIC { get; set; }

        /// <summary>
        /// Gets or sets the ExtractRawSpectrum parameter.
        /// </summary>
        bool ExtractRawSpectrum { get; set; }

        /// <summary>
        /// Gets or sets the ExtractCleanedSpectrum parameter.
        /// </summary>
        bool ExtractCleanedSpectrum { get; set; }

        /// <summary>
        /// Gets or sets the AutoIncrementIsomericMaxMatches parameter.
        /// </summary>
        bool AutoIncrementIsomericMaxMatches { get; set; }

        /// <summary>
        /// Gets or sets the RejectOnLowScore parameter.
        /// </summary>
        bool RejectOnLowScore { get; set; }

        /// <summary>
        /// Gets or sets the RejectScoreThreshold parameter.
        /// </summary>
        double RejectScoreThreshold { get; set; }

        /// <summary>
        /// Gets or sets the RejectOnSingleIon parameter.
        /// </summary>
        bool RejectOnSingleIon { get; set; }

        /// <summary>
        /// Gets or sets the RejectSingleIonThreshold parameter.
        /// </summary>
        double RejectSingleIonThreshold { get; set; }

        /// <summary>
        /// Gets or sets the WarnOnLowScore parameter.
        /// </summary>
        bool WarnOnLowScore { get; set; }

        /// <summary>
        /// Gets or sets the WarnOnSingleIon parameter.
        /// </summary>
        bool WarnOnSingleIon { get; set; }

        /// <summary>
        /// Gets or sets the WarnScoreThreshold parameter.
        /// </summary>
        double WarnScoreThreshold { get; set; }

        /// <summary>
        /// Gets or sets the WarnSingleIonThreshold parameter.
        /// </summary>
        double WarnSingleIonThreshold { get; set; }

        /// <summary>
        /// Gets or sets the PreferProfileRawSpectra parameter.
        /// </summary>
        bool PreferProfileRawSpectra { get; set; }

        /// <summary>
        /// Gets or sets the ClipRawSpectrum parameter.
        /// </summary>
        bool ClipRawSpectrum { get; set; }

        /// <summary>
        /// Gets or sets the ExtractedSpectrumMzExpansionMode.
        /// </summary>
        SingleMzExpansionMode ExtractedSpectrumMzExpansionMode { get; set; }

        /// <summary>
        /// Gets or sets the ClipRawSpectrumAsymWidthLow.
        /// </summary>
        double ClipRawSpectrumAsymWidthLow { get; set; }

        /// <summary>
        /// Gets or sets the ClipRawSpectrumAsymWidthHigh.
        /// </summary>
        double ClipRawSpectrumAsymWidthHigh { get; set; }

        /// <summary>
        /// Gets or sets the ClipRawSpectrumSingleMzWidth.
        /// </summary>
        double ClipRawSpectrumSingleMzWidth { get; set; }

        /// <summary>
        /// Gets or sets the ExtractMsMsSpectrum parameter.
        /// </summary>
        bool ExtractMsMsSpectrum { get; set; }

        /// <summary>
        /// Gets or sets the AverageMsMsSpecForCe parameter.
        /// </summary>
        bool AverageMsMsSpecForCe { get; set; }

        /// <summary>
        /// Gets or sets the PrecursorTolerancePpm parameter.
        /// </summary>
        double PrecursorTolerancePpm { get; set; }

        /// <summary>
        /// Gets or sets the PrecursorToleranceMz parameter.
        /// </summary>
        double PrecursorToleranceMz { get; set; }

        /// <summary>
        /// Gets or sets the PrecursorToleranceUnit.
        /// </summary>
        ToleranceWindowMzPpm PrecursorToleranceUnit { get; set; }

        /// <summary>
        /// Gets or sets the DeisotopeMsMsSpectrum parameter.
        /// </summary>
        bool DeisotopeMsMsSpectrum { get; set; }

        /// <summary>
        /// Gets or sets the IncludeStructure parameter.
        /// </summary>
        bool IncludeStructure { get; set; }

        /// <summary>
        /// Gets or sets the SmoothEics parameter.
        /// </summary>
        bool SmoothEics { get; set; }
    }
}
