/*
 * Keeps six keyed parameters for a processing step: whether earlier results are deleted, whether
 * all new results are highlighted, the algorithm type of the results, and three flags for the uses
 * the step serves. Each property reads or writes one parameter through PSetParameters under its
 * Key string. A new set deletes old results, highlights none, names AlgorithmType.None and has
 * every use flag off.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>What a processing step does with earlier results and which of its new results it highlights.</summary>
    public interface IPSetResultsOption : IParameterSet
    {
        bool ClearOldResults { get; set; }

        bool HighlightAll { get; set; }

        AlgorithmType ResultsAlgorithmType { get; set; }

        bool UsedForAutomation { get; set; }

        bool UsedForCompounds { get; set; }

        bool UsedForMatchSequence { get; set; }
    }

    /// <summary>What a processing step does with earlier results and which of its new results it highlights.</summary>
    [Serializable]
    public class PSetResultsOption : ParameterSet, IPSetResultsOption
    {
        public static readonly string KeyClearOldResults = "ClearOldResults";
        public static readonly string KeyHighlightAll = "HighlightAll";
        public static readonly string KeyResultsAlgorithmType = "ResultsAlgorithmType";
        public static readonly string KeyUsedForAutomation = "UsedForAutomation";
        public static readonly string KeyUsedForCompounds = "UsedForCompounds";
        public static readonly string KeyUsedForMatchSequence = "UsedForMatchSequence";

        public PSetResultsOption()
        {
            // ClearOldResults starts true, so a new set deletes earlier results unless a caller
            // turns it off.
            PSetParameters.Put(this, KeyClearOldResults, PSetParameters.Bool(true), "Delete previous results");
            PSetParameters.Put(this, KeyHighlightAll, PSetParameters.Bool(false), "Highlight all results");
            // AlgorithmType.None is the starting value, so a set not yet filled in names no
            // algorithm.
            PSetParameters.Put(this, KeyResultsAlgorithmType, PSetParameters.Enum<AlgorithmType>(AlgorithmType.None), "Processing");
            // The three Used-for flags are independent booleans; nothing here stops more than one
            // from being true at once.
            PSetParameters.Put(this, KeyUsedForAutomation, PSetParameters.Bool(false), "Used for automation");
            PSetParameters.Put(this, KeyUsedForCompounds, PSetParameters.Bool(false), "Used for compounds");
            PSetParameters.Put(this, KeyUsedForMatchSequence, PSetParameters.Bool(false), "Used for sequence matching");
        }

        /// <summary>
        /// Has no fields of its own, so the base copy is all there is; MakeClone relies on it to
        /// keep the runtime type.
        /// </summary>
        public PSetResultsOption(PSetResultsOption source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetResultsOption(this);
        }

        /// <summary>
        /// Property names match their key strings here, so the stored key can be found from the
        /// property name.
        /// </summary>
        public bool ClearOldResults
        {
            get { return PSetParameters.Get<bool>(this, KeyClearOldResults); }
            set { PSetParameters.Set<bool>(this, KeyClearOldResults, value); }
        }

        public bool HighlightAll
        {
            get { return PSetParameters.Get<bool>(this, KeyHighlightAll); }
            set { PSetParameters.Set<bool>(this, KeyHighlightAll, value); }
        }

        public AlgorithmType ResultsAlgorithmType
        {
            get { return PSetParameters.Get<AlgorithmType>(this, KeyResultsAlgorithmType); }
            set { PSetParameters.Set<AlgorithmType>(this, KeyResultsAlgorithmType, value); }
        }

        public bool UsedForAutomation
        {
            get { return PSetParameters.Get<bool>(this, KeyUsedForAutomation); }
            set { PSetParameters.Set<bool>(this, KeyUsedForAutomation, value); }
        }

        public bool UsedForCompounds
        {
            get { return PSetParameters.Get<bool>(this, KeyUsedForCompounds); }
            set { PSetParameters.Set<bool>(this, KeyUsedForCompounds, value); }
        }

        public bool UsedForMatchSequence
        {
            get { return PSetParameters.Get<bool>(this, KeyUsedForMatchSequence); }
            set { PSetParameters.Set<bool>(this, KeyUsedForMatchSequence, value); }
        }
    }
}
