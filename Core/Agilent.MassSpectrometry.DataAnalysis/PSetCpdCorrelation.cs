/*
 * Keeps the settings for matching compounds across samples: mass and retention time windows for
 * alignment, optional retention time correction and abundance normalization, and a list of
 * retention time standards. The scalar settings are registered with defaults in the constructor
 * and read or written by key through PSetParameters. The standards live in one collection
 * parameter, whose list GetMassRTs hands out. AddNewMassRT gives a standard a usage key no entry
 * in the list already has, appends it and then raises the value change event.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How compounds of different samples are correlated: alignment windows, retention time correction and abundance normalization.</summary>
    public interface IPSetCpdCorrelation : IParameterSet
    {
        double RelativeMassAlignWindow { get; set; }

        double AbsoluteMassAlignWindow { get; set; }

        double RelativeRTAlignWindow { get; set; }

        double AbsoluteRTAlignWindow { get; set; }

        bool DoRTCorrection { get; set; }

        bool UseStdsForRTCorrection { get; set; }

        double RelativeRTTolerance { get; set; }

        double AbsoluteRTTolerance { get; set; }

        bool DoAbundNormalization { get; set; }

        bool UseStdsForNormalization { get; set; }

        double NormStdMass { get; set; }

        double NormStdRT { get; set; }

        ICoreList<T> GetMassRTs<T>() where T : IParameter;

        void AddNewMassRT(PSetMassRT massRT);
    }

    /// <summary>How compounds of different samples are correlated: alignment windows, retention time correction and abundance normalization.</summary>
    [Serializable]
    public class PSetCpdCorrelation : ParameterSet, IPSetCpdCorrelation
    {
        public static readonly string KeyRelativeMassAlignWindow = "RelativeMassAlignWindow";
        public static readonly string KeyAbsoluteMassAlignWindow = "AbsoluteMassAlignWindow";
        public static readonly string KeyRelativeRTAlignWindow = "RelativeRTAlignWindow";
        public static readonly string KeyAbsoluteRTAlignWindow = "AbsoluteRTAlignWindow";
        public static readonly string KeyDoRTCorrection = "DoRTCorrection";
        public static readonly string KeyUseStdsForRTCorrection = "UseStdsForRTCorrection";
        public static readonly string KeyRelativeRTTolerance = "RelativeRTTolerance";
        public static readonly string KeyAbsoluteRTTolerance = "AbsoluteRTTolerance";
        public static readonly string KeyDoAbundNormalization = "DoAbundNormalization";
        public static readonly string KeyUseStdsForNormalization = "UseStdsForNormalization";
        public static readonly string KeyNormStdMass = "NormStdMass";
        public static readonly string KeyNormStdRT = "NormStdRT";
        public static readonly string KeyMassRTs = "MassRTs";

        public PSetCpdCorrelation()
        {
            // Each window comes in a relative and an absolute form. For mass these are 20 ppm and
            // 0.002 Da, the latter shown with four decimals. For retention time they are 0 percent
            // and 0.3 minutes.
            PSetParameters.Put(this, KeyRelativeMassAlignWindow, PSetParameters.DoubleAbove(20.0, DataValueType.Mass, DataUnit.Ppm, 2, 0, LimitType.Inclusive), "Mass window (ppm)");
            PSetParameters.Put(this, KeyAbsoluteMassAlignWindow, PSetParameters.DoubleAbove(0.002, DataValueType.Mass, DataUnit.Daltons, 4, 0, LimitType.Inclusive), "Mass window (Da)");
            // The percent settings are built with Double and given 0 and 100 as their last
            // arguments, where the absolute settings use DoubleAbove with LimitType.Inclusive.
            PSetParameters.Put(this, KeyRelativeRTAlignWindow, PSetParameters.Double(0.0, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "Retention time window (%)");
            PSetParameters.Put(this, KeyAbsoluteRTAlignWindow, PSetParameters.DoubleAbove(0.3, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Retention time window (min)");
            // Correction and normalization both start off. Their use-standards flags and the
            // normalization standard's mass and retention time are separate parameters, starting
            // at false and 0.
            PSetParameters.Put(this, KeyDoRTCorrection, PSetParameters.Bool(false), "Correct retention times");
            PSetParameters.Put(this, KeyUseStdsForRTCorrection, PSetParameters.Bool(false), "Use standards for retention time correction");
            PSetParameters.Put(this, KeyRelativeRTTolerance, PSetParameters.Double(0.0, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "Retention time tolerance (%)");
            PSetParameters.Put(this, KeyAbsoluteRTTolerance, PSetParameters.DoubleAbove(0.3, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Retention time tolerance (min)");
            PSetParameters.Put(this, KeyDoAbundNormalization, PSetParameters.Bool(false), "Normalize abundances");
            PSetParameters.Put(this, KeyUseStdsForNormalization, PSetParameters.Bool(false), "Use a standard for normalization");
            PSetParameters.Put(this, KeyNormStdMass, PSetParameters.DoubleAbove(0.0, DataValueType.Mass, DataUnit.Daltons, 4, 0, LimitType.Inclusive), "Mass");
            PSetParameters.Put(this, KeyNormStdRT, PSetParameters.DoubleAbove(0.0, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "RT");
            // The standards are held in a CollectionParameter built from two fresh empty lists.
            // Its Value is the list that GetMassRTs and AddNewMassRT work on.
            PSetParameters.Put(this, KeyMassRTs, new CollectionParameter<PSetMassRT>(new CoreList<PSetMassRT>(), new CoreList<PSetMassRT>()), "Retention time standards");
        }

        /// <summary>
        /// Adds no parameters itself; the copy, including the standards collection, comes from the
        /// base constructor's handling of source.
        /// </summary>
        public PSetCpdCorrelation(PSetCpdCorrelation source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetCpdCorrelation(this);
        }

        public double RelativeMassAlignWindow
        {
            get { return PSetParameters.Get<double>(this, KeyRelativeMassAlignWindow); }
            set { PSetParameters.Set<double>(this, KeyRelativeMassAlignWindow, value); }
        }

        public double AbsoluteMassAlignWindow
        {
            get { return PSetParameters.Get<double>(this, KeyAbsoluteMassAlignWindow); }
            set { PSetParameters.Set<double>(this, KeyAbsoluteMassAlignWindow, value); }
        }

        public double RelativeRTAlignWindow
        {
            get { return PSetParameters.Get<double>(this, KeyRelativeRTAlignWindow); }
            set { PSetParameters.Set<double>(this, KeyRelativeRTAlignWindow, value); }
        }

        public double AbsoluteRTAlignWindow
        {
            get { return PSetParameters.Get<double>(this, KeyAbsoluteRTAlignWindow); }
            set { PSetParameters.Set<double>(this, KeyAbsoluteRTAlignWindow, value); }
        }

        public bool DoRTCorrection
        {
            get { return PSetParameters.Get<bool>(this, KeyDoRTCorrection); }
            set { PSetParameters.Set<bool>(this, KeyDoRTCorrection, value); }
        }

        public bool UseStdsForRTCorrection
        {
            get { return PSetParameters.Get<bool>(this, KeyUseStdsForRTCorrection); }
            set { PSetParameters.Set<bool>(this, KeyUseStdsForRTCorrection, value); }
        }

        public double RelativeRTTolerance
        {
            get { return PSetParameters.Get<double>(this, KeyRelativeRTTolerance); }
            set { PSetParameters.Set<double>(this, KeyRelativeRTTolerance, value); }
        }

        public double AbsoluteRTTolerance
        {
            get { return PSetParameters.Get<double>(this, KeyAbsoluteRTTolerance); }
            set { PSetParameters.Set<double>(this, KeyAbsoluteRTTolerance, value); }
        }

        public bool DoAbundNormalization
        {
            get { return PSetParameters.Get<bool>(this, KeyDoAbundNormalization); }
            set { PSetParameters.Set<bool>(this, KeyDoAbundNormalization, value); }
        }

        public bool UseStdsForNormalization
        {
            get { return PSetParameters.Get<bool>(this, KeyUseStdsForNormalization); }
            set { PSetParameters.Set<bool>(this, KeyUseStdsForNormalization, value); }
        }

        public double NormStdMass
        {
            get { return PSetParameters.Get<double>(this, KeyNormStdMass); }
            set { PSetParameters.Set<double>(this, KeyNormStdMass, value); }
        }

        public double NormStdRT
        {
            get { return PSetParameters.Get<double>(this, KeyNormStdRT); }
            set { PSetParameters.Set<double>(this, KeyNormStdRT, value); }
        }

        /// <summary>The retention time standards (the list itself: changes to it change the set).</summary>
        public ICoreList<T> GetMassRTs<T>() where T : IParameter
        {
            // The element type is tied only by this cast. The constructor built the collection for
            // PSetMassRT, which is the type AddNewMassRT asks for.
            return ((ICollectionParameter<T>)this[KeyMassRTs]).Value;
        }

        /// <summary>Adds a standard under a usage key of its own.</summary>
        public void AddNewMassRT(PSetMassRT massRT)
        {
            // The search starts at the list's count and steps up until no entry has that usage
            // key. With standards keyed MassRT0 and MassRT2, the count is 2 and MassRT2 is taken,
            // so the new standard gets MassRT3. With an empty list it gets MassRT0.
            ICoreList<PSetMassRT> list = GetMassRTs<PSetMassRT>();
            int index = list.Count;
            while (list.Exists(delegate(PSetMassRT m) { return m.UsageKey == "MassRT" + index; }))
            {
                index++;
            }
            // The given object itself is renamed and stored, so the caller's instance carries the
            // new key once this returns.
            massRT.UsageKey = "MassRT" + index;
            list.Add(massRT);
            // The event is raised after the add, so anything that reads the list in response
            // already sees the new standard.
            RaiseValueChangeEvent();
        }
    }
}
