/*
 * Declares the flag enums that say what a compound database search matches on and which charge
 * states it may return. It also declares two parameter sets, one for the search settings and one
 * for the database path. Each set builds its named parameters once, in its default constructor,
 * and stores them under its static key strings. Each typed property then fetches its parameter by
 * the same key and casts it to the matching parameter interface. The copy constructors hand all
 * copying to the base class, and MakeClone calls them so that a clone keeps the concrete type.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// What a compound database search matches on. Mass and RadicalFormula may be combined with
    /// one of the retention time choices.
    /// </summary>
    [Flags]
    public enum CpdDbSearchFields
    {
        /// <summary>
        /// None is 0, so HasFlag(None) is true for every value; test for it with equality instead.
        /// </summary>
        None = 0,
        Mass = 0x01,
        RadicalFormula = 0x02,
        /// <summary>
        /// MolecularFormula is an alias with the same bit as RadicalFormula, so setting one sets
        /// the other, and Mass | MolecularFormula is 0x03. Where names share a value, ToString may
        /// print either one.
        /// </summary>
        MolecularFormula = RadicalFormula,
        /// <summary>
        /// The two retention time choices are separate bits, and nothing in the enum stops both
        /// from being set. For example, Mass | RetentionTimeRequired is 0x09.
        /// </summary>
        RetentionTimeOptional = 0x04,
        RetentionTimeRequired = 0x08,
        Name = 0x10,
        Synonyms = 0x20,
    }

    /// <summary>
    /// Which database compounds a search may return, by the charge the database gives them:
    /// even-electron (neutral) compounds, positive radicals (formulas written with "+") and
    /// negative radicals (with "-"). The other names are the selections the searches and the
    /// database kinds speak of.
    /// </summary>
    [Flags]
    public enum RadicalSearchMode
    {
        EvenElectron = 1,
        PosRadical = 2,
        NegRadical = 4,
        /// <summary>
        /// The names from here on are aliases built from the three base bits.
        /// SearchCationsAndAnions is 1 | 4 = 5 (even-electron plus negative radicals), OnlyRadicals
        /// is 2 | 4 = 6, and ExactMatchPlusRadicals is 1 | 2 | 4 = 7. Because values repeat,
        /// parsing any alias gives the base value back, and ToString may print a different alias.
        /// </summary>
        ExactMatch = EvenElectron,
        FormulaExactMatch = EvenElectron,
        OnlyNonRadicals = EvenElectron,
        SearchCations = EvenElectron,
        FindPlusOneElectron = PosRadical,
        FindMinusOneElectron = NegRadical,
        OnlyRadicals = PosRadical | NegRadical,
        SearchRadicalCations = PosRadical | NegRadical,
        ExactMatchPlusRadicals = EvenElectron | PosRadical | NegRadical,
        ShowRadicalsAlso = ExactMatchPlusRadicals,
        SearchCationsAndAnionsAndRadicalCations = ExactMatchPlusRadicals,
        SearchCationsAndAnions = EvenElectron | NegRadical,
        /// <summary>
        /// ShowAll is 0x0f, so masking any of the three base flags against it gives a nonzero
        /// result. It also holds bit 0x08, which no other member uses.
        /// </summary>
        ShowAll = 0x0f,
    }

    /// <summary>The settings of a compound database search.</summary>
    public interface IPSetCpdDbSearch : IParameterSet
    {
        CpdDbSearchFields SearchFields { get; set; }
        bool UseAbsoluteMassTolerance { get; set; }
        /// <summary>In mDa.</summary>
        double AbsoluteMassTolerance { get; set; }
        /// <summary>In ppm.</summary>
        double RelativeMassTolerance { get; set; }
        /// <summary>The full width of the retention time window, in minutes.</summary>
        double RetentionTimeTolerance { get; set; }
        bool LimitNumberOfHits { get; set; }
        long MaxHits { get; set; }
        /// <summary>How many of a spectrum's largest peaks are searched when no m/z is given.</summary>
        long MaxPeaksToSearch { get; set; }
        bool SearchSimpleIonMassAsNeutral { get; set; }
        bool UseIsotopeRanking { get; set; }
        new IPSetCpdDbSearch Clone();
    }

    /// <summary>The settings of a compound database search.</summary>
    [Serializable]
    public class PSetCpdDbSearch : ParameterSet, IPSetCpdDbSearch
    {
        /// <summary>
        /// These strings are the names each parameter is stored and fetched under, whatever the
        /// property is called, so the constructor and the accessors must keep using the same
        /// constant.
        /// </summary>
        public static readonly string KeySearchFields = "SearchFields";
        public static readonly string KeyUseAbsoluteMassTolerance = "UseAbsoluteMassTolerance";
        public static readonly string KeyAbsoluteMassTolerance = "AbsoluteMassTolerance";
        public static readonly string KeyRelativeMassTolerance = "RelativeMassTolerance";
        public static readonly string KeyRetentionTimeTolerance = "RetentionTimeTolerance";
        public static readonly string KeyLimitNumberOfHits = "LimitNumberOfHits";
        public static readonly string KeyMaxHits = "MaxHits";
        public static readonly string KeyMaxPeaksToSearch = "MaxPeaksToSearch";
        public static readonly string KeySearchSimpleIonMassAsNeutral = "SearchSimpleIonMassAsNeutral";
        public static readonly string KeyUseIsotopeRanking = "UseIsotopeRanking";

        public PSetCpdDbSearch()
        {
            // The search starts matching on Mass only (0x01). The enum parameter is built here
            // directly because none of the helpers below creates enum parameters.
            EnumParameter<CpdDbSearchFields> fields = new EnumParameter<CpdDbSearchFields>(CpdDbSearchFields.Mass);
            fields.DisplayName = "Match on";
            SetParameter(KeySearchFields, fields);
            SetParameter(KeyUseAbsoluteMassTolerance, Bool(false, "Use absolute mass tolerance"));
            // Both tolerances are stored whatever UseAbsoluteMassTolerance holds. At the defaults,
            // 10 ppm of a 500 Da mass is 500 × 10 / 1,000,000 = 0.005 Da, the same as the 5 mDa
            // absolute value.
            SetParameter(KeyAbsoluteMassTolerance, Double(5.0, DataValueType.MassTolerance, DataUnit.mDa, 0.0, "Mass tolerance (mDa)"));
            SetParameter(KeyRelativeMassTolerance, Double(10.0, DataValueType.MassTolerance, DataUnit.PartsPerMillion, 0.0, "Mass tolerance (ppm)"));
            // The interface calls this the full window width, so 0.1 min around a compound at 5.00
            // min spans 4.95 to 5.05.
            SetParameter(KeyRetentionTimeTolerance, Double(0.1, DataValueType.RetentionTime, DataUnit.Minutes, 0.0, "Retention time tolerance (min)"));
            SetParameter(KeyLimitNumberOfHits, Bool(true, "Limit the number of hits"));
            // Both counts default to 10 and have a lower limit of 1 with no upper limit.
            SetParameter(KeyMaxHits, Long(10, 1, "Maximum hits per mass"));
            SetParameter(KeyMaxPeaksToSearch, Long(10, 1, "Largest peaks searched"));
            SetParameter(KeySearchSimpleIonMassAsNeutral, Bool(true, "Search simple ion masses as neutrals"));
            SetParameter(KeyUseIsotopeRanking, Bool(false, "Rank hits by isotope pattern"));
        }

        /// <summary>
        /// The base constructor does all the copying, so the copy holds the source's parameters
        /// under the same keys.
        /// </summary>
        public PSetCpdDbSearch(PSetCpdDbSearch source)
            : base(source)
        {
        }

        /// <summary>
        /// Sets both DefaultValue and Value to the given value, so a new parameter starts at its
        /// default.
        /// </summary>
        internal static BoolParameter Bool(bool value, string name)
        {
            BoolParameter parameter = new BoolParameter();
            parameter.DefaultValue = value;
            parameter.Value = value;
            parameter.DisplayName = name;
            return parameter;
        }

        internal static DoubleParameter Double(double value, DataValueType type, DataUnit unit, double min, string name)
        {
            // The value is passed twice, in the default and current value positions. The display
            // is fixed at two digits after the decimal point.
            DoubleParameter parameter = new DoubleParameter(value, value, type, unit, DisplayPrecisionType.DigitsAfterDecimal, 2);
            // Only the lower limit applies: min is inclusive, and the upper bound 0.0 is paired
            // with LimitType.None. Every caller passes 0.0 as min, so tolerances may be zero but
            // not negative.
            parameter.SetLimits(new DoubleParameterLimit(min, 0.0, LimitType.Inclusive, LimitType.None));
            parameter.DisplayName = name;
            return parameter;
        }

        internal static LongParameter Long(long value, long min, string name)
        {
            LongParameter parameter = new LongParameter(value, value, DataValueType.Long, DataUnit.Dimensionless);
            // Limited in the same way as Double: an inclusive minimum and no upper bound. MaxHits
            // and MaxPeaksToSearch both pass 1.
            parameter.SetLimits(new LongParameterLimit(min, 0, LimitType.Inclusive, LimitType.None));
            parameter.DisplayName = name;
            return parameter;
        }

        /// <summary>
        /// Cloning through the base class or the interface builds a PSetCpdDbSearch with the copy
        /// constructor, not a plain ParameterSet.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetCpdDbSearch(this);
        }

        /// <summary>
        /// Hides the base Clone to give a typed result. The cast cannot fail, because MakeClone
        /// here always returns a PSetCpdDbSearch.
        /// </summary>
        public new IPSetCpdDbSearch Clone()
        {
            return (IPSetCpdDbSearch)MakeClone();
        }

        public CpdDbSearchFields SearchFields
        {
            // If the key were missing or held another parameter type, the cast or the .Value
            // access would throw rather than return a default. The same holds for every accessor
            // below.
            get { return ((IEnumParameter<CpdDbSearchFields>)this[KeySearchFields]).Value; }
            set { ((IEnumParameter<CpdDbSearchFields>)this[KeySearchFields]).Value = value; }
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

        public bool LimitNumberOfHits
        {
            get { return ((IBoolParameter)this[KeyLimitNumberOfHits]).Value; }
            set { ((IBoolParameter)this[KeyLimitNumberOfHits]).Value = value; }
        }

        public long MaxHits
        {
            get { return ((ILongParameter)this[KeyMaxHits]).Value; }
            set { ((ILongParameter)this[KeyMaxHits]).Value = value; }
        }

        public long MaxPeaksToSearch
        {
            get { return ((ILongParameter)this[KeyMaxPeaksToSearch]).Value; }
            set { ((ILongParameter)this[KeyMaxPeaksToSearch]).Value = value; }
        }

        public bool SearchSimpleIonMassAsNeutral
        {
            get { return ((IBoolParameter)this[KeySearchSimpleIonMassAsNeutral]).Value; }
            set { ((IBoolParameter)this[KeySearchSimpleIonMassAsNeutral]).Value = value; }
        }

        public bool UseIsotopeRanking
        {
            get { return ((IBoolParameter)this[KeyUseIsotopeRanking]).Value; }
            set { ((IBoolParameter)this[KeyUseIsotopeRanking]).Value = value; }
        }
    }

    /// <summary>The compound database a search reads.</summary>
    public interface IPSetCpdDatabase : IParameterSet
    {
        /// <summary>The database file (.csv, .xml, .cdb, .owl, .mtl or .L).</summary>
        string DatabasePath { get; set; }
        new IPSetCpdDatabase Clone();
    }

    /// <summary>The compound database a search reads.</summary>
    [Serializable]
    public class PSetCpdDatabase : ParameterSet, IPSetCpdDatabase
    {
        public static readonly string KeyDatabasePath = "DatabasePath";

        /// <summary>
        /// The path starts as the empty string, not null, so DatabasePath reads as empty until it
        /// is set.
        /// </summary>
        public PSetCpdDatabase()
        {
            StringParameter path = new StringParameter();
            path.DefaultValue = string.Empty;
            path.Value = string.Empty;
            path.DisplayName = "Database";
            SetParameter(KeyDatabasePath, path);
        }

        public PSetCpdDatabase(PSetCpdDatabase source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetCpdDatabase(this);
        }

        public new IPSetCpdDatabase Clone()
        {
            return (IPSetCpdDatabase)MakeClone();
        }

        public string DatabasePath
        {
            get { return ((IStringParameter)this[KeyDatabasePath]).Value; }
            set { ((IStringParameter)this[KeyDatabasePath]).Value = value; }
        }
    }
}
