/*
 * Holds the settings for adding to a library as keyed entries of a ParameterSet: the library path,
 * the conflict choice, a flag for the absolute mass tolerance and three tolerance values. The
 * constructor builds each typed parameter and gives its default and current value the same
 * setting. It then stores the parameter under one of the public key strings. Each property fetches
 * its entry by that key and casts it to the matching parameter type. MakeClone goes through the
 * copy constructor, which adds nothing beyond what the base copy of the source carries.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The settings shared by adding compounds and adding spectra to a library: the target library,
    /// what to do with a spectrum the library already holds, and the mass and retention time
    /// windows that tell whether it does.
    /// </summary>
    [Serializable]
    public class PSetAddToLibraryLC : ParameterSet, IPSetAddToLibraryLC
    {
        /// <summary>Key of the target library path.</summary>
        public static readonly string KeySpectralLibraryPath = "SpectralLibraryPath";
        /// <summary>Key of the conflict resolution.</summary>
        public static readonly string KeySpectrumConflict = "SpectrumConflict";
        /// <summary>Key of the choice of the absolute mass tolerance.</summary>
        public static readonly string KeyUseAbsoluteMassTolerance = "UseAbsoluteMassTolerance";
        /// <summary>Key of the absolute mass tolerance (mDa).</summary>
        public static readonly string KeyAbsoluteMassTolerance = "AbsoluteMassTolerance";
        /// <summary>Key of the relative mass tolerance (ppm).</summary>
        public static readonly string KeyRelativeMassTolerance = "RelativeMassTolerance";
        /// <summary>Key of the retention time tolerance (minutes).</summary>
        public static readonly string KeyRetentionTimeTolerance = "RetentionTimeTolerance";

        /// <summary>Creates the set with no library, 5 ppm, 5 mDa and 0.1 minutes.</summary>
        public PSetAddToLibraryLC()
        {
            // Value is set alongside DefaultValue so the current value matches the default from
            // the start; the conflict and flag entries below repeat this pairing.
            StringParameter spectralLibraryPath = new StringParameter();
            spectralLibraryPath.DefaultValue = string.Empty;
            spectralLibraryPath.Value = string.Empty;
            spectralLibraryPath.DisplayName = "Library";
            SetParameter(KeySpectralLibraryPath, spectralLibraryPath);

            // Replace is both the default and the current choice; the getter casts to the concrete
            // EnumParameter<ConflictResolution>, not to an interface, so it depends on exactly
            // this type being stored.
            EnumParameter<ConflictResolution> spectrumConflict = new EnumParameter<ConflictResolution>();
            spectrumConflict.DefaultValue = ConflictResolution.Replace;
            spectrumConflict.Value = ConflictResolution.Replace;
            spectrumConflict.DisplayName = "Spectrum conflict";
            SetParameter(KeySpectrumConflict, spectrumConflict);

            // The flag and the two mass tolerances are separate entries, so setting the flag
            // changes neither tolerance and both keep their values whatever the flag holds.
            BoolParameter useAbsoluteMassTolerance = new BoolParameter();
            useAbsoluteMassTolerance.DefaultValue = false;
            useAbsoluteMassTolerance.Value = false;
            useAbsoluteMassTolerance.DisplayName = "Use absolute mass tolerance";
            SetParameter(KeyUseAbsoluteMassTolerance, useAbsoluteMassTolerance);

            // The two 5s go in through constructor arguments, unlike the entries above, which set
            // DefaultValue and Value by property; the mDa unit is attached here.
            DoubleParameter absoluteMassTolerance = new DoubleParameter(5, 5, DataValueType.Float, DataUnit.mDa, DisplayPrecisionType.Decimal, 2);
            absoluteMassTolerance.ConversionSupport = ConversionSupport.NoConversion;
            absoluteMassTolerance.DisplayName = "Absolute mass tolerance";
            SetParameter(KeyAbsoluteMassTolerance, absoluteMassTolerance);

            // This entry carries DataUnit.NoUnit, so the ppm reading comes only from the key's
            // comment; read that way, 5 ppm at mass 500 is 500 × 5 / 1000000 = 0.0025 Da, or 2.5
            // mDa, half the absolute default.
            DoubleParameter relativeMassTolerance = new DoubleParameter(5, 5, DataValueType.NoValue, DataUnit.NoUnit, DisplayPrecisionType.Decimal, 2);
            relativeMassTolerance.ConversionSupport = ConversionSupport.NoConversion;
            relativeMassTolerance.DisplayName = "Relative mass tolerance";
            SetParameter(KeyRelativeMassTolerance, relativeMassTolerance);

            DoubleParameter retentionTimeTolerance = new DoubleParameter(0.1, 0.1, DataValueType.Double, DataUnit.Minutes, DisplayPrecisionType.Decimal, 3);
            retentionTimeTolerance.ConversionSupport = ConversionSupport.NoConversion;
            retentionTimeTolerance.DisplayName = "Retention time tolerance";
            SetParameter(KeyRetentionTimeTolerance, retentionTimeTolerance);
        }

        /// <summary>Copy constructor.</summary>
        public PSetAddToLibraryLC(PSetAddToLibraryLC source)
            : base(source)
        {
        }

        /// <summary>
        /// Cloning through the copy constructor keeps the PSetAddToLibraryLC type and its typed
        /// properties; the default constructor does not run, so the clone's entries are whatever
        /// the base copy provides.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetAddToLibraryLC(this);
        }

        public string SpectralLibraryPath
        {
            // Each accessor finds its entry by key and casts it; if the entry under a key is not
            // of the cast type, an InvalidCastException is thrown, so the keys and the types
            // stored in the constructor must stay in step.
            get { return ((IStringParameter)this[KeySpectralLibraryPath]).Value; }
            set { ((IStringParameter)this[KeySpectralLibraryPath]).Value = value; }
        }

        public ConflictResolution SpectrumConflict
        {
            get { return ((EnumParameter<ConflictResolution>)this[KeySpectrumConflict]).Value; }
            set { ((EnumParameter<ConflictResolution>)this[KeySpectrumConflict]).Value = value; }
        }

        public bool UseAbsoluteMassTolerance
        {
            get { return ((IBoolParameter)this[KeyUseAbsoluteMassTolerance]).Value; }
            set { ((IBoolParameter)this[KeyUseAbsoluteMassTolerance]).Value = value; }
        }

        public double AbsoluteMassTolerance
        {
            get { return ((IDoubleParameter)this[KeyAbsoluteMassTolerance]).Value; }
            set { ((IDoubleParameter)this[KeyAbsoluteMassTolerance]).Value = value; }
        }

        public double RelativeMassTolerance
        {
            get { return ((IDoubleParameter)this[KeyRelativeMassTolerance]).Value; }
            set { ((IDoubleParameter)this[KeyRelativeMassTolerance]).Value = value; }
        }

        public double RetentionTimeTolerance
        {
            get { return ((IDoubleParameter)this[KeyRetentionTimeTolerance]).Value; }
            set { ((IDoubleParameter)this[KeyRetentionTimeTolerance]).Value = value; }
        }
    }
}
