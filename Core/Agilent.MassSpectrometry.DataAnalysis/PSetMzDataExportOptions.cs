/*
 * Holds the three choices for writing spectra to mzData as named entries of a ParameterSet. The
 * constructor registers each entry under its public key with a starting value and display name.
 * Each property then reads or writes that same entry through PSetParameters.Get and Set, so a key
 * must be registered before its property is used. Copies go through MakeClone and the copy
 * constructor.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Export of spectra to mzData.</summary>
    public interface IPSetMzDataExportOptions : IParameterSet
    {
        bool ComputeDeisotope { get; set; }

        /// <summary>The MS level of the spectra exported.</summary>
        MSLevel MSLevelType { get; set; }

        /// <summary>Export as profile or as peaks.</summary>
        MSStorageMode MSStorageModeToUse { get; set; }
    }

    /// <summary>Export of spectra to mzData.</summary>
    [Serializable]
    public class PSetMzDataExportOptions : ParameterSet, IPSetMzDataExportOptions
    {
        /// <summary>
        /// These key strings tie each property to the entry the constructor registers, so a
        /// property and its Put call must use the same key.
        /// </summary>
        public static readonly string KeyComputeDeisotope = "ComputeDeisotope";
        public static readonly string KeyMSLevelType = "MSLevelType";
        public static readonly string KeyMSStorageModeToUse = "MSStorageModeToUse";

        public PSetMzDataExportOptions()
        {
            // Deisotoping starts off, all MS levels are exported, and PeakSpectrum is the storage
            // mode until a caller changes them.
            PSetParameters.Put(this, KeyComputeDeisotope, PSetParameters.Bool(false), "Deisotope");
            PSetParameters.Put(this, KeyMSLevelType, PSetParameters.Enum(MSLevel.All), "MS level");
            PSetParameters.Put(this, KeyMSStorageModeToUse, PSetParameters.Enum(MSStorageMode.PeakSpectrum), "Storage mode");
        }

        public PSetMzDataExportOptions(PSetMzDataExportOptions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMzDataExportOptions(this);
        }

        public bool ComputeDeisotope
        {
            get { return PSetParameters.Get<bool>(this, KeyComputeDeisotope); }
            set { PSetParameters.Set<bool>(this, KeyComputeDeisotope, value); }
        }

        public MSLevel MSLevelType
        {
            get { return PSetParameters.Get<MSLevel>(this, KeyMSLevelType); }
            set { PSetParameters.Set<MSLevel>(this, KeyMSLevelType, value); }
        }

        public MSStorageMode MSStorageModeToUse
        {
            get { return PSetParameters.Get<MSStorageMode>(this, KeyMSStorageModeToUse); }
            set { PSetParameters.Set<MSStorageMode>(this, KeyMSStorageModeToUse, value); }
        }
    }
}
