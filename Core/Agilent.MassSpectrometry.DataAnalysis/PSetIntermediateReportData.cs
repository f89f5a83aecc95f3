/*
 * Stores where reports put intermediate data and whether to keep those directories. Both are keyed
 * values registered in the constructor and read and written by the properties through
 * PSetParameters.Get and Set.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Where reports keep their intermediate data.</summary>
    public interface IPSetIntermediateReportData : IParameterSet
    {
        string IntermediateDataLocation { get; set; }

        bool KeepIntermediateReportDirectories { get; set; }
    }

    /// <summary>Where reports keep their intermediate data.</summary>
    [Serializable]
    public class PSetIntermediateReportData : ParameterSet, IPSetIntermediateReportData
    {
        public static readonly string KeyIntermediateDataLocation = "IntermediateDataLocation";
        public static readonly string KeyKeepIntermediateReportDirectories = "KeepIntermediateReportDirectories";

        public PSetIntermediateReportData()
        {
            // The folder starts as string.Empty and the keep flag as false. Nothing here checks
            // that the folder exists or is a valid path.
            PSetParameters.Put(this, KeyIntermediateDataLocation, PSetParameters.Str(string.Empty), "Intermediate data folder");
            PSetParameters.Put(this, KeyKeepIntermediateReportDirectories, PSetParameters.Bool(false), "Keep intermediate data");
        }

        /// <summary>
        /// No Put runs in the copy constructor, so a copy's values come from what the base
        /// ParameterSet(source) carries over.
        /// </summary>
        public PSetIntermediateReportData(PSetIntermediateReportData source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetIntermediateReportData(this);
        }

        public string IntermediateDataLocation
        {
            get { return PSetParameters.Get<string>(this, KeyIntermediateDataLocation); }
            set { PSetParameters.Set<string>(this, KeyIntermediateDataLocation, value); }
        }

        public bool KeepIntermediateReportDirectories
        {
            get { return PSetParameters.Get<bool>(this, KeyKeepIntermediateReportDirectories); }
            set { PSetParameters.Set<bool>(this, KeyKeepIntermediateReportDirectories, value); }
        }
    }
}
