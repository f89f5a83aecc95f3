/*
 * Declares a read-only view of a compound group found across analyses and a parameter set that
 * holds the settings for confirming a formula-found compound by its fragment ions. The parameter
 * set has no fields of its own. Every property reads and writes a value stored through
 * PSetParameters under one of the static key strings. The constructor registers each key with a
 * starting value and a label, and the properties can only read what was registered. Copies go
 * through the base copy constructor, and MakeClone sends cloning back to that constructor so a
 * clone keeps this type.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A group of the same compound found in several analyses: its mass, retention time, formula
    /// and peaks.
    /// </summary>
    public interface ICompoundGroup : IResultAttributes
    {
        double TargetMass { get; }

        double TargetRetentionTime { get; }

        string CompoundName { get; }

        string CompoundGroupFormula { get; }

        IonPolarity IonPolarity { get; }

        /// <summary>
        /// The peaks are exposed as a sequence, so callers can enumerate them but cannot add or
        /// remove peaks through this interface.
        /// </summary>
        IEnumerable<IMsPeak> PeakList { get; }
    }

    /// <summary>
    /// Which ions a fragment confirmation searches.
    /// </summary>
    public enum SearchPrecursionIon
    {
        /// <summary>The precursor ions (MS/MS data)</summary>
        PrecursorIon = 0,

        /// <summary>All ions (all-ions MS/MS data)</summary>
        AllIon = 1
    }

    /// <summary>
    /// How the fragments of all-ions data confirm a compound found by formula.
    /// </summary>
    public interface IPSetFragIonConfirmation : IParameterSet
    {
        bool DoFragIonConfirm { get; set; }

        /// <summary>
        /// Chooses between the two SearchPrecursionIon values; a new PSetFragIonConfirmation starts
        /// with PrecursorIon.
        /// </summary>
        SearchPrecursionIon EnergyType { get; set; }

        bool MolecularIsOptional { get; set; }

        /// <summary>True: a number of fragments confirms the compound; false: a percentage.</summary>
        bool bConfirmBasedOnAbsNum { get; set; }

        /// <summary>True: the fragments come from the library; false: from the spectrum.</summary>
        bool bLibraryAsIonSource { get; set; }

        /// <summary>Minimum coelution score of a fragment.</summary>
        double CoelutionScore { get; set; }

        /// <summary>Largest retention time difference of a fragment to the compound (minutes).</summary>
        double RTDifference { get; set; }

        bool IsSNRatioDefined { get; set; }

        double SNRatio { get; set; }

        long NumOfIonsFromLibrary { get; set; }

        long NumOfIonsFromSpectrum { get; set; }

        double PercentOfConfirmedFragments { get; set; }

        long NumOfConfirmedFragments { get; set; }
    }

    /// <summary>
    /// How the fragments of all-ions data confirm a compound found by formula.
    /// </summary>
    [Serializable]
    public class PSetFragIonConfirmation : ParameterSet, IPSetFragIonConfirmation
    {
        /// <summary>
        /// Each key ties the constructor's Put to its property's Get and Set, so all three address
        /// the same stored value; the fields are readonly, so a key's text cannot change at run
        /// time.
        /// </summary>
        public static readonly string KeyDoFragIonConfirm = "DoFragIonConfirm";
        public static readonly string KeyEnergyType = "EnergyType";
        public static readonly string KeyMolecularIsOptional = "MolecularIsOptional";
        public static readonly string KeyConfirmBasedOnAbsNum = "ConfirmBasedOnAbsNum";
        public static readonly string KeyLibraryAsIonSource = "LibraryAsIonSource";
        public static readonly string KeyCoelutionScore = "CoelutionScore";
        public static readonly string KeyRTDifference = "RTDifference";
        public static readonly string KeyIsSNRatioDefined = "IsSNRatioDefined";
        public static readonly string KeySNRatio = "SNRatio";
        public static readonly string KeyNumOfIonsFromLibrary = "NumOfIonsFromLibrary";
        public static readonly string KeyNumOfIonsFromSpectrum = "NumOfIonsFromSpectrum";
        public static readonly string KeyPercentOfConfirmedFragments = "PercentOfConfirmedFragments";
        public static readonly string KeyNumOfConfirmedFragments = "NumOfConfirmedFragments";

        /// <summary>
        /// Registers all thirteen values with starting values and labels. A new set starts with
        /// confirmation off, precursor ions searched and the molecular ion not optional. It
        /// confirms by count with fragments from the library, a coelution score of 80 and a
        /// retention time difference of 0.1 minutes. Signal to noise is required at 3, with 4
        /// fragments each from library and spectrum, and 50 percent or 2 confirmed fragments.
        /// </summary>
        public PSetFragIonConfirmation()
        {
            PSetParameters.Put(this, KeyDoFragIonConfirm, PSetParameters.Bool(false), "Confirm fragment ions");
            PSetParameters.Put(this, KeyEnergyType, PSetParameters.Enum(SearchPrecursionIon.PrecursorIon), "Ions searched");
            PSetParameters.Put(this, KeyMolecularIsOptional, PSetParameters.Bool(false), "Molecular ion is optional");
            PSetParameters.Put(this, KeyConfirmBasedOnAbsNum, PSetParameters.Bool(true), "Confirm by number of fragments");
            PSetParameters.Put(this, KeyLibraryAsIonSource, PSetParameters.Bool(true), "Fragments from the library");
            PSetParameters.Put(this, KeyCoelutionScore, PSetParameters.Double(80.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, 100), "Minimum coelution score");
            // Built with DoubleAbove and a single limit of 0 with LimitType.Inclusive, whereas the
            // score and percentage entries pass two limits, 0 and 100.
            PSetParameters.Put(this, KeyRTDifference, PSetParameters.DoubleAbove(0.1, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Retention time difference (min)");
            PSetParameters.Put(this, KeyIsSNRatioDefined, PSetParameters.Bool(true), "Require signal to noise");
            PSetParameters.Put(this, KeySNRatio, PSetParameters.DoubleAbove(3.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "Signal to noise");
            // The fragment counts are longs that start at 4; the confirmed-fragment count below
            // starts at 2 and is given 0 rather than 1 as its first limit.
            PSetParameters.Put(this, KeyNumOfIonsFromLibrary, PSetParameters.Long(4, 1, 100), "Fragments from the library");
            PSetParameters.Put(this, KeyNumOfIonsFromSpectrum, PSetParameters.Long(4, 1, 100), "Fragments from the spectrum");
            PSetParameters.Put(this, KeyPercentOfConfirmedFragments, PSetParameters.Double(50.0, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "Confirmed fragments (%)");
            PSetParameters.Put(this, KeyNumOfConfirmedFragments, PSetParameters.Long(2, 0, 100), "Confirmed fragments");
        }

        /// <summary>
        /// The class adds no state beyond the stored parameters, so the base copy is all a copy
        /// needs.
        /// </summary>
        public PSetFragIonConfirmation(PSetFragIonConfirmation source)
            : base(source)
        {
        }

        /// <summary>
        /// Cloning goes through the copy constructor, so a clone is a PSetFragIonConfirmation and
        /// keeps the typed properties.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetFragIonConfirmation(this);
        }

        /// <summary>
        /// Every property is a typed view over one stored value, and the type argument of Get and
        /// Set matches the kind registered by Put in the constructor; changing a property's type
        /// means changing its Put entry as well.
        /// </summary>
        public bool DoFragIonConfirm
        {
            get { return PSetParameters.Get<bool>(this, KeyDoFragIonConfirm); }
            set { PSetParameters.Set<bool>(this, KeyDoFragIonConfirm, value); }
        }

        /// <summary>
        /// Stored through PSetParameters.Enum, so the Get and Set type argument must stay
        /// SearchPrecursionIon.
        /// </summary>
        public SearchPrecursionIon EnergyType
        {
            get { return PSetParameters.Get<SearchPrecursionIon>(this, KeyEnergyType); }
            set { PSetParameters.Set<SearchPrecursionIon>(this, KeyEnergyType, value); }
        }

        public bool MolecularIsOptional
        {
            get { return PSetParameters.Get<bool>(this, KeyMolecularIsOptional); }
            set { PSetParameters.Set<bool>(this, KeyMolecularIsOptional, value); }
        }

        public bool bConfirmBasedOnAbsNum
        {
            get { return PSetParameters.Get<bool>(this, KeyConfirmBasedOnAbsNum); }
            set { PSetParameters.Set<bool>(this, KeyConfirmBasedOnAbsNum, value); }
        }

        public bool bLibraryAsIonSource
        {
            get { return PSetParameters.Get<bool>(this, KeyLibraryAsIonSource); }
            set { PSetParameters.Set<bool>(this, KeyLibraryAsIonSource, value); }
        }

        public double CoelutionScore
        {
            get { return PSetParameters.Get<double>(this, KeyCoelutionScore); }
            set { PSetParameters.Set<double>(this, KeyCoelutionScore, value); }
        }

        public double RTDifference
        {
            get { return PSetParameters.Get<double>(this, KeyRTDifference); }
            set { PSetParameters.Set<double>(this, KeyRTDifference, value); }
        }

        /// <summary>
        /// This switch goes with SNRatio and starts true, so a new set already asks for the signal
        /// to noise value of 3.
        /// </summary>
        public bool IsSNRatioDefined
        {
            get { return PSetParameters.Get<bool>(this, KeyIsSNRatioDefined); }
            set { PSetParameters.Set<bool>(this, KeyIsSNRatioDefined, value); }
        }

        public double SNRatio
        {
            get { return PSetParameters.Get<double>(this, KeySNRatio); }
            set { PSetParameters.Set<double>(this, KeySNRatio, value); }
        }

        public long NumOfIonsFromLibrary
        {
            get { return PSetParameters.Get<long>(this, KeyNumOfIonsFromLibrary); }
            set { PSetParameters.Set<long>(this, KeyNumOfIonsFromLibrary, value); }
        }

        public long NumOfIonsFromSpectrum
        {
            get { return PSetParameters.Get<long>(this, KeyNumOfIonsFromSpectrum); }
            set { PSetParameters.Set<long>(this, KeyNumOfIonsFromSpectrum, value); }
        }

        public double PercentOfConfirmedFragments
        {
            get { return PSetParameters.Get<double>(this, KeyPercentOfConfirmedFragments); }
            set { PSetParameters.Set<double>(this, KeyPercentOfConfirmedFragments, value); }
        }

        public long NumOfConfirmedFragments
        {
            get { return PSetParameters.Get<long>(this, KeyNumOfConfirmedFragments); }
            set { PSetParameters.Set<long>(this, KeyNumOfConfirmedFragments, value); }
        }
    }
}
