/*
 * Holds the single setting for saving results into a data file, whether the complete results are
 * written, which defaults to true.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>What saving results into a data file writes.</summary>
    public interface IPSetFileSaveOptions : IParameterSet
    {
        bool SaveCompleteResults { get; set; }
    }

    /// <summary>What saving results into a data file writes.</summary>
    [Serializable]
    public class PSetFileSaveOptions : ParameterSet, IPSetFileSaveOptions
    {
        public static readonly string KeySaveCompleteResults = "SaveCompleteResults";

        public PSetFileSaveOptions()
        {
            // Registered through the same PSetParameters helper as the other sets, under
            // KeySaveCompleteResults, with a default of true.
            PSetParameters.Put(this, KeySaveCompleteResults, PSetParameters.Bool(true), "Save complete results");
        }

        public PSetFileSaveOptions(PSetFileSaveOptions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetFileSaveOptions(this);
        }

        public bool SaveCompleteResults
        {
            get { return PSetParameters.Get<bool>(this, KeySaveCompleteResults); }
            set { PSetParameters.Set<bool>(this, KeySaveCompleteResults, value); }
        }
    }
}
