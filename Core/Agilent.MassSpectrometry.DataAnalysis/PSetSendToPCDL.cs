/*
 * Keeps the settings for sending compounds to a .cdb library as six keyed parameters, read and
 * written through PSetParameters. The constructor puts each one with its starting value and label.
 * Validate runs the base checks, then requires a library file name, and stores the combined result
 * in IsValid. The copy constructor and MakeClone keep a clone of this concrete type.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How compounds are sent to a compound library (.cdb): the library, the peaks sent, which m/z, conflicts and the base peak filter.</summary>
    public interface IPSetSendToPCDL : IParameterSet
    {
        string CdbFilename { get; set; }

        bool FormulaAnnotationPeaks { get; set; }

        bool UseCalculatedMzIfPresent { get; set; }

        SendToPCDLConflictResolution ConflictResolution { get; set; }

        bool UseBasePeakAbundanceFilter { get; set; }

        double MinimumBasePeakAbundance { get; set; }
    }

    /// <summary>How compounds are sent to a compound library (.cdb): the library, the peaks sent, which m/z, conflicts and the base peak filter.</summary>
    [Serializable]
    public class PSetSendToPCDL : ParameterSet, IPSetSendToPCDL
    {
        /// <summary>
        /// KeyCdbFileName ends in "FileName" while the property is CdbFilename. The stored key is
        /// this string, so keep it as it is.
        /// </summary>
        public static readonly string KeyCdbFileName = "CdbFileName";
        public static readonly string KeyFormulaAnnotationPeaks = "FormulaAnnotationPeaks";
        public static readonly string KeyUseCalculatedMzIfPresent = "UseCalculatedMzIfPresent";
        public static readonly string KeyConflictResolution = "ConflictResolution";
        public static readonly string KeyUseBasePeakAbundanceFilter = "UseBasePeakAbundanceFilter";
        public static readonly string KeyMinimumBasePeakAbundance = "MinimumBasePeakAbundance";

        public PSetSendToPCDL()
        {
            // The library name starts empty, so a new set fails Validate until a file is chosen.
            PSetParameters.Put(this, KeyCdbFileName, PSetParameters.Str(string.Empty), "Library");
            PSetParameters.Put(this, KeyFormulaAnnotationPeaks, PSetParameters.Bool(true), "Only peaks with formula annotations");
            PSetParameters.Put(this, KeyUseCalculatedMzIfPresent, PSetParameters.Bool(true), "Use the calculated m/z when present");
            PSetParameters.Put(this, KeyConflictResolution, PSetParameters.Enum<SendToPCDLConflictResolution>(SendToPCDLConflictResolution.Overwrite), "Existing spectra");
            PSetParameters.Put(this, KeyUseBasePeakAbundanceFilter, PSetParameters.Bool(false), "Filter by base peak abundance");
            // The base peak floor starts at 1000 counts and keeps its value while
            // UseBasePeakAbundanceFilter is false, which is how that filter starts.
            PSetParameters.Put(this, KeyMinimumBasePeakAbundance, PSetParameters.DoubleAbove(1000.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Minimum base peak abundance");
        }

        public PSetSendToPCDL(PSetSendToPCDL source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetSendToPCDL(this);
        }

        public string CdbFilename
        {
            get { return PSetParameters.Get<string>(this, KeyCdbFileName); }
            set { PSetParameters.Set<string>(this, KeyCdbFileName, value); }
        }

        public bool FormulaAnnotationPeaks
        {
            get { return PSetParameters.Get<bool>(this, KeyFormulaAnnotationPeaks); }
            set { PSetParameters.Set<bool>(this, KeyFormulaAnnotationPeaks, value); }
        }

        public bool UseCalculatedMzIfPresent
        {
            get { return PSetParameters.Get<bool>(this, KeyUseCalculatedMzIfPresent); }
            set { PSetParameters.Set<bool>(this, KeyUseCalculatedMzIfPresent, value); }
        }

        public SendToPCDLConflictResolution ConflictResolution
        {
            get { return PSetParameters.Get<SendToPCDLConflictResolution>(this, KeyConflictResolution); }
            set { PSetParameters.Set<SendToPCDLConflictResolution>(this, KeyConflictResolution, value); }
        }

        public bool UseBasePeakAbundanceFilter
        {
            get { return PSetParameters.Get<bool>(this, KeyUseBasePeakAbundanceFilter); }
            set { PSetParameters.Set<bool>(this, KeyUseBasePeakAbundanceFilter, value); }
        }

        public double MinimumBasePeakAbundance
        {
            get { return PSetParameters.Get<double>(this, KeyMinimumBasePeakAbundance); }
            set { PSetParameters.Set<double>(this, KeyMinimumBasePeakAbundance, value); }
        }

        /// <summary>Checks the parameters; a library file must be named.</summary>
        public override bool Validate()
        {
            // The base checks run first. Because &= on bool always evaluates its right side, the
            // library check still runs and reports its message when the base checks have already
            // failed.
            bool valid = base.Validate();
            // A null or empty name fails: with CdbFilename "", IsNullOrEmpty is true, the
            // condition is false and valid becomes false, while a name such as "lib.cdb" passes.
            // Nothing here checks the extension or whether the file exists.
            valid &= PSetParameters.Check(this, KeyCdbFileName, !string.IsNullOrEmpty(CdbFilename), "A library (.cdb) file must be chosen.");
            // IsValid is set to the combined result so that it matches the return value.
            IsValid = valid;
            return valid;
        }
    }
}
