/*
 * Models chromatogram and mass-spectrum peaks, lists of them, and a list of results. Each peak
 * keeps its measured values in a ResultAttributeValueDictionary keyed by ResultAttribute, checked
 * against one static definitions object per peak class. Display state such as highlight, label,
 * colour and indices lives in plain fields instead. Peak lists keep peaks in the order added and
 * give each a unique ID on Add; they sort, search, highlight by ID, convert X units and export a
 * DataSet built from the attributes the peaks actually hold. Copying goes through copy
 * constructors: peaks build a new value dictionary but share the units list, and lists clone every
 * peak and the noise result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The attribute definitions of a peak type, with the attribute its peaks are labelled by by default.</summary>
    [Serializable]
    public class PeakAttributeDefinitions : AttributeDefinitions
    {
        /// <summary>
        /// Set only by the constructor; ChromPeak passes RetentionTime here and MsPeak passes
        /// Centroid.
        /// </summary>
        private readonly ResultAttribute m_defaultLabel;

        public PeakAttributeDefinitions(string category, ResultAttribute defaultLabel)
            : base(category)
        {
            m_defaultLabel = defaultLabel;
        }

        /// <summary>The attribute the peaks are labelled by unless the user chooses another.</summary>
        public ResultAttribute DefaultLabel
        {
            get { return m_defaultLabel; }
        }
    }

    /// <summary>
    /// The common part of peaks: values are result attributes (so tables, labels and HasValue
    /// see them); the list of units gives the unit of each kind of value.
    /// </summary>
    [Serializable]
    public abstract class PeakBase : IPeak
    {
        /// <summary>
        /// Backing store for every attribute-based property (CenterX, Height, Area, Notes and those
        /// of subclasses), so a value set through a property is what tables, HasValue and
        /// ValueString see.
        /// </summary>
        private ResultAttributeValueDictionary m_values;
        /// <summary>
        /// Searched first by UnitsAndPrecision. The copy constructor passes on the same list
        /// object, so copies of a peak share it rather than holding their own.
        /// </summary>
        private List<IUnitsAndPrecision> m_units;
        /// <summary>
        /// Mirrors the PeakID attribute: the ID setter writes both, and ClearAllValues writes the
        /// field back into the dictionary.
        /// </summary>
        private int m_id;
        private bool m_highlighted;
        private string m_label = string.Empty;
        private Color m_color = Color.Empty;
        private bool m_isSpecial;
        private double m_maxY;
        /// <summary>
        /// Both indices start at -1 and stay there until a caller sets them; they are plain fields,
        /// not attributes.
        /// </summary>
        private int m_startIndex = -1;
        private int m_endIndex = -1;

        /// <summary>
        /// A null list becomes an empty one, a List is kept as the same object the caller passed,
        /// and any other IList is copied. Definitions is virtual but can be read here, because
        /// every override returns a static field that is built before the first instance.
        /// </summary>
        protected PeakBase(IList<IUnitsAndPrecision> units)
        {
            m_units = units == null ? new List<IUnitsAndPrecision>() : units as List<IUnitsAndPrecision> ?? new List<IUnitsAndPrecision>(units);
            m_values = new ResultAttributeValueDictionary(Definitions);
            // Takes the runtime class name, so a MsChromPeak records "MsChromPeak" even though the
            // ChromPeak constructor chain runs.
            m_values.OwningClass = GetType().Name;
        }

        /// <summary>
        /// The value dictionary is rebuilt from the source's, while m_units is the same list
        /// object; subclasses copy their own fields after this runs.
        /// </summary>
        protected PeakBase(PeakBase source)
        {
            m_units = source.m_units;
            m_values = new ResultAttributeValueDictionary(source.m_values);
            m_id = source.m_id;
            m_highlighted = source.m_highlighted;
            m_label = source.m_label;
            m_color = source.m_color;
            m_isSpecial = source.m_isSpecial;
            m_maxY = source.m_maxY;
            m_startIndex = source.m_startIndex;
            m_endIndex = source.m_endIndex;
        }

        /// <summary>The attribute definitions of this kind of peak.</summary>
        protected abstract AttributeDefinitions Definitions { get; }

        /// <summary>The peak's attribute values (the editable peak table sets them by attribute).</summary>
        public ResultAttributeValueDictionary ResultAttributeValueDictionary
        {
            get { return m_values; }
        }

        /// <summary>
        /// After deserialization, points the value dictionary back at this class's static
        /// definitions object, the same one freshly built peaks use.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            m_values.AttrDefDictionary = Definitions;
        }

        /// <summary>Adds the attributes every peak has.</summary>
        protected static void AddCommonDefinitions(AttributeDefinitions definitions, DataValueType centerType)
        {
            // The attributes every peak class shares; only CenterX varies by class, taking the
            // unit kind passed in (RetentionTime for chromatogram peaks, MassToChargeRatio for MS
            // peaks).
            definitions.Add(ResultAttribute.PeakID, typeof(int), DataValueType.Long, false, true, true);
            definitions.Add(ResultAttribute.CenterX, typeof(double), centerType, true, false, true);
            definitions.Add(ResultAttribute.Height, typeof(double), DataValueType.Intensity, true, false, true);
            definitions.Add(ResultAttribute.Area, typeof(double), DataValueType.Intensity, true, false, true);
            definitions.Add(ResultAttribute.Notes, typeof(string), DataValueType.None, true, false, true);
        }

        protected double GetDouble(ResultAttribute attribute)
        {
            return m_values.HasValue(attribute) ? Convert.ToDouble(m_values.Value(attribute)) : 0.0;
        }

        /// <summary>
        /// Returns 0 when unset, like GetDouble; the stored value is converted with
        /// Convert.ToInt32.
        /// </summary>
        protected int GetInt(ResultAttribute attribute)
        {
            return m_values.HasValue(attribute) ? Convert.ToInt32(m_values.Value(attribute)) : 0;
        }

        /// <summary>
        /// Returns an empty string when unset, so callers such as SummaryMolecularFormula can test
        /// Length without a null check.
        /// </summary>
        protected string GetString(ResultAttribute attribute)
        {
            return m_values.HasValue(attribute) ? Convert.ToString(m_values.Value(attribute)) : string.Empty;
        }

        /// <summary>Stores a value (null clears it).</summary>
        protected void SetValue(ResultAttribute attribute, object value)
        {
            // A null clears the attribute instead of storing null. String setters turn an empty
            // string into null first, so assigning "" also makes HasValue false.
            if (value == null)
            {
                m_values.ClearValues(attribute);
            }
            else
            {
                m_values[attribute] = value;
            }
        }

        #region IPeak
        /// <summary>
        /// Setting the ID stores it twice, in m_id and as the PeakID attribute, so the peak table
        /// shows the same ID the list uses.
        /// </summary>
        public int ID
        {
            get { return m_id; }
            set
            {
                m_id = value;
                m_values[ResultAttribute.PeakID] = value;
            }
        }

        /// <summary>
        /// The double is boxed, so it is never null: setting 0 stores 0 and HasValue becomes true.
        /// The same holds for every numeric attribute setter.
        /// </summary>
        public double CenterX
        {
            get { return GetDouble(ResultAttribute.CenterX); }
            set { SetValue(ResultAttribute.CenterX, value); }
        }

        public double Height
        {
            get { return GetDouble(ResultAttribute.Height); }
            set { SetValue(ResultAttribute.Height, value); }
        }

        public double Area
        {
            get { return GetDouble(ResultAttribute.Area); }
            set { SetValue(ResultAttribute.Area, value); }
        }

        /// <summary>
        /// MaxY, the indices, Highlighted, Label, Color and IsSpecial are plain fields. They do not
        /// show up in DataSet columns or ValuedAttributes, and ClearAllValues leaves them alone.
        /// </summary>
        public double MaxY
        {
            get { return m_maxY; }
            set { m_maxY = value; }
        }

        public int StartIndex
        {
            get { return m_startIndex; }
            set { m_startIndex = value; }
        }

        public int EndIndex
        {
            get { return m_endIndex; }
            set { m_endIndex = value; }
        }

        public bool Highlighted
        {
            get { return m_highlighted; }
            set { m_highlighted = value; }
        }

        public string Label
        {
            get { return m_label; }
            // Null is stored as an empty string, so Label never returns null.
            set { m_label = value ?? string.Empty; }
        }

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public bool IsSpecial
        {
            get { return m_isSpecial; }
            set { m_isSpecial = value; }
        }

        public string Notes
        {
            get { return GetString(ResultAttribute.Notes); }
            // An empty or null note clears the Notes attribute rather than storing an empty
            // string.
            set { SetValue(ResultAttribute.Notes, string.IsNullOrEmpty(value) ? null : value); }
        }

        public IResultAttributeDefinitions ResultAttributeDefinitions
        {
            get { return Definitions; }
        }
        #endregion

        #region IResultAttributes
        /// <summary>
        /// Clears every attribute, then restores PeakID from m_id so the peak keeps its ID; a peak
        /// with ID 3 still has PeakID 3 afterwards.
        /// </summary>
        public void ClearAllValues()
        {
            m_values.ClearAllValues();
            m_values[ResultAttribute.PeakID] = m_id;
        }

        public void ClearValues(ResultAttribute attribute)
        {
            m_values.ClearValues(attribute);
        }

        public bool HasValue(ResultAttribute attribute)
        {
            return m_values.HasValue(attribute);
        }

        public object RoundedValue(ResultAttribute attribute)
        {
            return m_values.RoundedValue(attribute);
        }

        /// <summary>The unit of a kind of value: the peak's unit list first.</summary>
        public IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType)
        {
            foreach (IUnitsAndPrecision up in m_units)
            {
                if (up != null && up.DataValueType == dvType)
                {
                    return up;
                }
            }
            return m_values.UnitsAndPrecision(dvType);
        }

        public object Value(ResultAttribute attribute)
        {
            return m_values.Value(attribute);
        }

        public string ValueString(ResultAttribute attribute)
        {
            return m_values.ValueString(attribute);
        }

        public List<ResultAttribute> ValuedAttributes
        {
            get { return m_values.ValuedAttributes; }
        }
        #endregion

        public abstract object Clone();

        IPeak IPeak.Clone()
        {
            return (IPeak)Clone();
        }

        /// <summary>
        /// Formats CenterX in the invariant culture with at most four decimals, so 12.345678 gives
        /// "12.3457" and 5.0 gives "5".
        /// </summary>
        public override string ToString()
        {
            return CenterX.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A chromatogram peak.</summary>
    [Serializable]
    public class ChromPeak : PeakBase, IChromPeak
    {
        /// <summary>
        /// One definitions object for all ChromPeak instances. The cast in PeakAttributeDefs
        /// succeeds because MakeDefinitions builds a PeakAttributeDefinitions.
        /// </summary>
        private static readonly AttributeDefinitions s_definitions = MakeDefinitions();

        /// <summary>The definitions of the chromatogram peak attributes (the default label is the retention time).</summary>
        public static PeakAttributeDefinitions PeakAttributeDefs
        {
            get { return (PeakAttributeDefinitions)s_definitions; }
        }
        /// <summary>
        /// Baseline coefficients: index 0 is the value at StartX and index 1 the slope (see
        /// BaselineAt).
        /// </summary>
        private double[] m_baseline;
        private bool m_validIndices;
        private PeakFlags m_peakType;

        public ChromPeak()
            : this((IList<IUnitsAndPrecision>)null)
        {
        }

        public ChromPeak(IList<IUnitsAndPrecision> units)
            : base(units)
        {
        }

        /// <summary>
        /// The baseline array is cloned, so a copy does not share coefficients with its source. The
        /// auto-properties are copied through their setters.
        /// </summary>
        public ChromPeak(ChromPeak source)
            : base(source)
        {
            m_baseline = source.m_baseline == null ? null : (double[])source.m_baseline.Clone();
            m_validIndices = source.m_validIndices;
            m_peakType = source.m_peakType;
            StartFlags = source.StartFlags;
            EndFlags = source.EndFlags;
            InitialWidthInMinutes = source.InitialWidthInMinutes;
        }

        /// <summary>
        /// The default label of chromatogram peaks is RetentionTime.
        /// </summary>
        private static AttributeDefinitions MakeDefinitions()
        {
            AttributeDefinitions definitions = new PeakAttributeDefinitions("ChromPeak", ResultAttribute.RetentionTime);
            AddChromDefinitions(definitions);
            return definitions;
        }

        /// <summary>
        /// Protected so MsChromPeak can fill its own definitions object with the same chromatogram
        /// attributes before adding BasePeakMz.
        /// </summary>
        protected static void AddChromDefinitions(AttributeDefinitions definitions)
        {
            AddCommonDefinitions(definitions, DataValueType.RetentionTime);
            definitions.Add(ResultAttribute.StartX, typeof(double), DataValueType.RetentionTime, false, false, true);
            definitions.Add(ResultAttribute.EndX, typeof(double), DataValueType.RetentionTime, false, false, true);
            definitions.Add(ResultAttribute.StartY, typeof(double), DataValueType.Intensity, false, false, false);
            definitions.Add(ResultAttribute.EndY, typeof(double), DataValueType.Intensity, false, false, false);
            definitions.Add(ResultAttribute.StartBaselineX, typeof(double), DataValueType.RetentionTime, false, false, true);
            definitions.Add(ResultAttribute.StartBaselineY, typeof(double), DataValueType.Intensity, false, false, true);
            definitions.Add(ResultAttribute.EndBaselineX, typeof(double), DataValueType.RetentionTime, false, false, true);
            definitions.Add(ResultAttribute.EndBaselineY, typeof(double), DataValueType.Intensity, false, false, true);
            definitions.Add(ResultAttribute.Width, typeof(double), DataValueType.RetentionTime, true, false, true);
            definitions.Add(ResultAttribute.SignalToNoise, typeof(double), DataValueType.Double, true, false, true);
            definitions.Add(ResultAttribute.CompoundNumber, typeof(int), DataValueType.Long, false, false, true);
            definitions.Add(ResultAttribute.CompoundName, typeof(string), DataValueType.None, true, false, true);
            definitions.Add(ResultAttribute.BaselineType, typeof(string), DataValueType.None, false, false, true);
        }

        protected override AttributeDefinitions Definitions
        {
            get { return s_definitions; }
        }

        public double StartX
        {
            get { return GetDouble(ResultAttribute.StartX); }
            set { SetValue(ResultAttribute.StartX, value); }
        }

        public double EndX
        {
            get { return GetDouble(ResultAttribute.EndX); }
            set { SetValue(ResultAttribute.EndX, value); }
        }

        public double StartY
        {
            get { return GetDouble(ResultAttribute.StartY); }
            set { SetValue(ResultAttribute.StartY, value); }
        }

        public double EndY
        {
            get { return GetDouble(ResultAttribute.EndY); }
            set { SetValue(ResultAttribute.EndY, value); }
        }

        public double Width
        {
            get { return GetDouble(ResultAttribute.Width); }
            set { SetValue(ResultAttribute.Width, value); }
        }

        /// <summary>Width (at half height) in minutes.</summary>
        public double WidthInMinutes
        {
            // The integrator's width wins when it is positive. With InitialWidthInMinutes 0.2 the
            // result is 0.2; with it at 0 and Width 0.15 the result is 0.15.
            get { return InitialWidthInMinutes > 0 ? InitialWidthInMinutes : Width; }
        }

        public double FullWidthAtHalfMaximum
        {
            get { return Width; }
        }

        /// <summary>Width in minutes as the integrator gave it.</summary>
        public double InitialWidthInMinutes { get; set; }

        public PeakFlags PeakType
        {
            get { return m_peakType; }
            set { m_peakType = value; }
        }

        public StartEndFlags StartFlags { get; set; }

        public StartEndFlags EndFlags { get; set; }

        public double SignalToNoise
        {
            get { return GetDouble(ResultAttribute.SignalToNoise); }
            set { SetValue(ResultAttribute.SignalToNoise, value); }
        }

        public int CompoundNumber
        {
            get { return GetInt(ResultAttribute.CompoundNumber); }
            set { SetValue(ResultAttribute.CompoundNumber, value); }
        }

        public string CompoundName
        {
            get { return GetString(ResultAttribute.CompoundName); }
            set { SetValue(ResultAttribute.CompoundName, value); }
        }

        /// <summary>
        /// The baseline as intercept at StartX and slope; setting it also gives the baseline's
        /// ends (StartBaselineX/Y, EndBaselineX/Y), which the plot fills the peak down to.
        /// </summary>
        public double[] BaselineCoefficients
        {
            get { return m_baseline; }
            // The baseline ends are computed from StartX and EndX as they stand right now, so set
            // those first; changing StartX or EndX later does not refresh the stored ends. With
            // coefficients {100, 20}, StartX 1.0 and EndX 1.5, StartBaselineY is 100 and
            // EndBaselineY is 100 + 20 × 0.5 = 110. Assigning null stores both ends with Y 0.
            set
            {
                m_baseline = value;
                SetValue(ResultAttribute.StartBaselineX, StartX);
                SetValue(ResultAttribute.StartBaselineY, BaselineAt(StartX));
                SetValue(ResultAttribute.EndBaselineX, EndX);
                SetValue(ResultAttribute.EndBaselineY, BaselineAt(EndX));
            }
        }

        /// <summary>Baseline value at x (0 when none).</summary>
        public double BaselineAt(double x)
        {
            // No coefficients give 0, one gives a flat baseline, and two give a line through
            // (StartX, m_baseline[0]); any further coefficients are ignored.
            if (m_baseline == null || m_baseline.Length == 0)
            {
                return 0.0;
            }
            return m_baseline[0] + (m_baseline.Length > 1 ? m_baseline[1] * (x - StartX) : 0.0);
        }

        public bool ValidIndices
        {
            get { return m_validIndices; }
            set { m_validIndices = value; }
        }

        public override object Clone()
        {
            return new ChromPeak(this);
        }

        IChromPeak IChromPeak.Clone()
        {
            return (IChromPeak)Clone();
        }
    }

    /// <summary>A peak of an MS chromatogram.</summary>
    [Serializable]
    public class MsChromPeak : ChromPeak, IMsChromPeak
    {
        /// <summary>
        /// A plain AttributeDefinitions with no default label, filled with the chromatogram
        /// attributes plus BasePeakMz; it is separate from ChromPeak's static set.
        /// </summary>
        private static readonly AttributeDefinitions s_msDefinitions = MakeMsDefinitions();

        public MsChromPeak()
            : this((IList<IUnitsAndPrecision>)null)
        {
        }

        public MsChromPeak(IList<IUnitsAndPrecision> units)
            : base(units)
        {
        }

        /// <summary>
        /// The base copy constructor copies the values, the cloned baseline and the flags; only
        /// AccumulationTime is added here.
        /// </summary>
        public MsChromPeak(MsChromPeak source)
            : base(source)
        {
            AccumulationTime = source.AccumulationTime;
        }

        private static AttributeDefinitions MakeMsDefinitions()
        {
            AttributeDefinitions definitions = new AttributeDefinitions("MsChromPeak");
            AddChromDefinitions(definitions);
            definitions.Add(ResultAttribute.BasePeakMz, typeof(double), DataValueType.MassToChargeRatio, true, false, true);
            return definitions;
        }

        protected override AttributeDefinitions Definitions
        {
            get { return s_msDefinitions; }
        }

        public double BasePeakMz
        {
            get { return GetDouble(ResultAttribute.BasePeakMz); }
            set { SetValue(ResultAttribute.BasePeakMz, value); }
        }

        public double AccumulationTime { get; set; }

        public override object Clone()
        {
            return new MsChromPeak(this);
        }
    }

    /// <summary>A mass spectrum peak.</summary>
    [Serializable]
    public partial class MsPeak : PeakBase, IMsPeak
    {
        /// <summary>
        /// One definitions object for all MsPeak instances. It is built as a
        /// PeakAttributeDefinitions with Centroid as default label, so the cast in
        /// PeakAttributeDefs succeeds.
        /// </summary>
        private static readonly AttributeDefinitions s_definitions = MakeDefinitions();

        /// <summary>The definitions of the mass spectrum peak attributes (the default label is the centroid).</summary>
        public static PeakAttributeDefinitions PeakAttributeDefs
        {
            get { return (PeakAttributeDefinitions)s_definitions; }
        }
        /// <summary>
        /// The isotope cluster, saturation flag, anchor flag and the two ion-species strings are
        /// plain fields, not attributes, so they do not appear in peak tables.
        /// </summary>
        private int m_isotopeCluster;
        private bool m_saturation;
        private bool m_calculatedMzIsAnchor;
        private string m_generatedIonSpecies = string.Empty;
        private string m_referenceIonSpecies = string.Empty;

        public MsPeak()
            : this((IList<IUnitsAndPrecision>)null)
        {
        }

        public MsPeak(IList<IUnitsAndPrecision> units)
            : base(units)
        {
        }

        /// <summary>
        /// Copies the plain fields here; the attribute values come over through the base copy
        /// constructor.
        /// </summary>
        public MsPeak(MsPeak source)
            : base(source)
        {
            m_isotopeCluster = source.m_isotopeCluster;
            m_saturation = source.m_saturation;
            m_calculatedMzIsAnchor = source.m_calculatedMzIsAnchor;
            m_generatedIonSpecies = source.m_generatedIonSpecies;
            m_referenceIonSpecies = source.m_referenceIonSpecies;
        }

        private static AttributeDefinitions MakeDefinitions()
        {
            AttributeDefinitions definitions = new PeakAttributeDefinitions("MsPeak", ResultAttribute.Centroid);
            // CenterX of MS peaks takes the MassToChargeRatio unit kind.
            AddCommonDefinitions(definitions, DataValueType.MassToChargeRatio);
            definitions.Add(ResultAttribute.ChargeState, typeof(int), DataValueType.Long, true, false, true);
            definitions.Add(ResultAttribute.IonSpecies, typeof(string), DataValueType.None, true, false, true);
            definitions.Add(ResultAttribute.CalculatedMz, typeof(double), DataValueType.MassToChargeRatio, true, false, true);
            definitions.Add(ResultAttribute.ObservedIonType, typeof(ObservedIonType), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.GeneratedMolecularFormula, typeof(string), DataValueType.None, true, false, true);
            definitions.Add(ResultAttribute.ReferenceMolecularFormula, typeof(string), DataValueType.None, true, false, true);
            definitions.Add(ResultAttribute.TargetCpdIonSpecies, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.ProductIonName, typeof(string), DataValueType.None, true, false, true);
            definitions.Add(ResultAttribute.ProductIonMass, typeof(double), DataValueType.MassToChargeRatio, false, false, true);
            definitions.Add(ResultAttribute.ProductIonCharge, typeof(int), DataValueType.Long, false, false, true);
            return definitions;
        }

        protected override AttributeDefinitions Definitions
        {
            get { return s_definitions; }
        }

        public int ChargeState
        {
            get { return GetInt(ResultAttribute.ChargeState); }
            set { SetValue(ResultAttribute.ChargeState, value); }
        }

        public int IsotopeCluster
        {
            get { return m_isotopeCluster; }
            set { m_isotopeCluster = value; }
        }

        public string IonSpecies
        {
            get { return GetString(ResultAttribute.IonSpecies); }
            set { SetValue(ResultAttribute.IonSpecies, string.IsNullOrEmpty(value) ? null : value); }
        }

        public bool SaturationWarning
        {
            get { return m_saturation; }
            set { m_saturation = value; }
        }

        public double CalculatedMz
        {
            get { return GetDouble(ResultAttribute.CalculatedMz); }
            set { SetValue(ResultAttribute.CalculatedMz, value); }
        }

        public bool CalculatedMzIsAnchor
        {
            get { return m_calculatedMzIsAnchor; }
            set { m_calculatedMzIsAnchor = value; }
        }

        public ObservedIonType ObservedIonType
        {
            // Reads UNKNOWN when the attribute is unset. The setter passes a value type, so it
            // always stores a value and never clears it.
            get { return HasValue(ResultAttribute.ObservedIonType) ? (ObservedIonType)Value(ResultAttribute.ObservedIonType) : ObservedIonType.UNKNOWN; }
            set { SetValue(ResultAttribute.ObservedIonType, value); }
        }

        public string GeneratedMolecularFormula
        {
            get { return GetString(ResultAttribute.GeneratedMolecularFormula); }
            set { SetValue(ResultAttribute.GeneratedMolecularFormula, string.IsNullOrEmpty(value) ? null : value); }
        }

        /// <summary>
        /// Null is stored as an empty string; this ion species is kept in a field, unlike the
        /// attribute-backed formulas.
        /// </summary>
        public string GeneratedFormulaIonSpecies
        {
            get { return m_generatedIonSpecies; }
            set { m_generatedIonSpecies = value ?? string.Empty; }
        }

        public string ReferenceMolecularFormula
        {
            get { return GetString(ResultAttribute.ReferenceMolecularFormula); }
            set { SetValue(ResultAttribute.ReferenceMolecularFormula, string.IsNullOrEmpty(value) ? null : value); }
        }

        public string ReferenceIonSpecies
        {
            get { return m_referenceIonSpecies; }
            set { m_referenceIonSpecies = value ?? string.Empty; }
        }

        public string TargetCpdIonSpecies
        {
            get { return GetString(ResultAttribute.TargetCpdIonSpecies); }
            set { SetValue(ResultAttribute.TargetCpdIonSpecies, string.IsNullOrEmpty(value) ? null : value); }
        }

        /// <summary>The reference formula when there is one, else the generated one.</summary>
        public string SummaryMolecularFormula
        {
            // GetString never returns null, so an unset reference formula has Length 0 and the
            // generated one is used. With reference "C6H12O6" the result is that string; with none
            // and generated "C6H6" it is "C6H6"; with neither it is empty.
            get
            {
                string reference = ReferenceMolecularFormula;
                return reference.Length > 0 ? reference : GeneratedMolecularFormula;
            }
        }

        public string ProductIonName
        {
            get { return GetString(ResultAttribute.ProductIonName); }
            set { SetValue(ResultAttribute.ProductIonName, string.IsNullOrEmpty(value) ? null : value); }
        }

        public double ProductIonMass
        {
            get { return GetDouble(ResultAttribute.ProductIonMass); }
            set { SetValue(ResultAttribute.ProductIonMass, value); }
        }

        public int ProductIonCharge
        {
            get { return GetInt(ResultAttribute.ProductIonCharge); }
            set { SetValue(ResultAttribute.ProductIonCharge, value); }
        }

        public override object Clone()
        {
            return new MsPeak(this);
        }

        IMsPeak IMsPeak.Clone()
        {
            return (IMsPeak)Clone();
        }
    }

    /// <summary>
    /// The common part of peak lists: peaks in the order added, each with an ID unique in the
    /// list (given on adding when the peak has none).
    /// </summary>
    [Serializable]
    public abstract class PeakListBase<T> : IPeakList, IList<IPeak>, IItemHighlighting, ILastOperation, IConvertibleValueContainer where T : class, IPeak
    {
        private int m_lastError;
        private string m_lastErrorMessage = string.Empty;

        /// <summary>
        /// Peaks in insertion order until a sort or Reverse reorders them; every query indexes into
        /// this list.
        /// </summary>
        private List<IPeak> m_peaks = new List<IPeak>();
        /// <summary>
        /// Shared with lists copied from this one until ConvertUnits replaces it.
        /// </summary>
        private List<IUnitsAndPrecision> m_units;
        private bool m_isReportable = true;
        private INoiseResult m_noise;

        /// <summary>
        /// As with peaks: null becomes an empty list, a List is kept as the caller's object and any
        /// other IList is copied.
        /// </summary>
        protected PeakListBase(IList<IUnitsAndPrecision> units)
        {
            m_units = units == null ? new List<IUnitsAndPrecision>() : units as List<IUnitsAndPrecision> ?? new List<IUnitsAndPrecision>(units);
        }

        /// <summary>
        /// The units list is shared with the source, but the noise result and every peak are
        /// cloned. Changing a peak in the copy leaves the source's peaks untouched.
        /// </summary>
        protected PeakListBase(PeakListBase<T> source)
        {
            m_units = source.m_units;
            m_isReportable = source.m_isReportable;
            m_noise = source.m_noise == null ? null : (INoiseResult)source.m_noise.Clone();
            m_lastError = source.m_lastError;
            m_lastErrorMessage = source.m_lastErrorMessage;
            foreach (IPeak peak in source.m_peaks)
            {
                m_peaks.Add((IPeak)peak.Clone());
            }
        }

        /// <summary>The units of the values of the peaks.</summary>
        public List<IUnitsAndPrecision> Units
        {
            get { return m_units; }
        }

        /// <summary>
        /// Converts the peaks' X values (the times of chromatogram peaks, for example) to the X
        /// unit given; true when they changed unit.
        /// </summary>
        public bool ConvertUnits(IPSetUnits units, IUnitsConverter converter)
        {
            // Treats m_units[0] as the unit of X. Returns false without touching anything when
            // there is no converter, no unit settings, no units, or when the wanted unit is the
            // current one, None or Unspecified.
            if (units == null || converter == null || m_units.Count == 0)
            {
                return false;
            }
            DataUnit current = m_units[0].DataUnit;
            DataUnit wanted = units.GetUnits(m_units[0].DataValueType);
            if (wanted == current || wanted == DataUnit.None || wanted == DataUnit.Unspecified)
            {
                return false;
            }
            foreach (IPeak peak in m_peaks)
            {
                // CenterX is converted for every peak, and StartX and EndX as well for
                // chromatogram peaks; other attributes keep their values.
                peak.CenterX = converter.Interpolate(current, wanted, peak.CenterX);
                IChromPeak chromPeak = peak as IChromPeak;
                if (chromPeak != null)
                {
                    chromPeak.StartX = converter.Interpolate(current, wanted, chromPeak.StartX);
                    chromPeak.EndX = converter.Interpolate(current, wanted, chromPeak.EndX);
                }
            }
            // Copies share the units list: this list takes units of its own.
            m_units = new List<IUnitsAndPrecision>(m_units);
            // The first entry is replaced by a new UnitsAndPrecision before its unit changes, so
            // lists sharing the old entry object keep the old unit.
            m_units[0] = new UnitsAndPrecision(m_units[0]);
            m_units[0].DataUnit = wanted;
            return true;
        }

        /// <summary>Takes the display precisions of the units; true when any changed.</summary>
        public bool UpdatePrecision()
        {
            // Writes the library precision into each unit object in place. Because those objects
            // are shared with copies of this list, the copies see the new precision too.
            bool changed = false;
            foreach (IUnitsAndPrecision unit in m_units)
            {
                IPrecisionInfo precision = PrecisionLibrary.GetPrecision(unit.DataValueType, unit.DataUnit);
                // Accumulates with |=, so one changed unit makes the result true even if later
                // units match.
                changed |= precision.PrecisionType != unit.PrecisionType || precision.Digits != unit.PrecisionDigits;
                unit.PrecisionType = precision.PrecisionType;
                unit.PrecisionDigits = precision.Digits;
            }
            return changed;
        }

        public int Count
        {
            get { return m_peaks.Count; }
        }

        public IPeak this[int index]
        {
            get { return m_peaks[index]; }
        }

        /// <summary>
        /// Only the explicit IList form allows setting. Setting here, like Insert, bypasses Add, so
        /// no ID is assigned or checked.
        /// </summary>
        IPeak IList<IPeak>.this[int index]
        {
            get { return m_peaks[index]; }
            set { m_peaks[index] = value; }
        }

        public IList<IPeak> Peaks
        {
            get { return m_peaks; }
        }

        public int IndexOf(IPeak peak)
        {
            return m_peaks.IndexOf(peak);
        }

        void IList<IPeak>.Insert(int index, IPeak peak)
        {
            m_peaks.Insert(index, peak);
        }

        bool ICollection<IPeak>.Remove(IPeak peak)
        {
            return m_peaks.Remove(peak);
        }

        bool ICollection<IPeak>.IsReadOnly
        {
            get { return false; }
        }

        void ICollection<IPeak>.CopyTo(IPeak[] array, int arrayIndex)
        {
            m_peaks.CopyTo(array, arrayIndex);
        }

        #region IItemHighlighting
        /// <summary>
        /// Returns peak IDs, not indices, in list order.
        /// </summary>
        public List<int> GetHighLightedItems()
        {
            List<int> ids = new List<int>();
            foreach (IPeak peak in m_peaks)
            {
                if (peak.Highlighted)
                {
                    ids.Add(peak.ID);
                }
            }
            return ids;
        }

        public bool IsAnyItemHighLighted()
        {
            return m_peaks.Exists(delegate(IPeak p) { return p.Highlighted; });
        }

        public void SetAllItems(bool highlighted)
        {
            foreach (IPeak peak in m_peaks)
            {
                peak.Highlighted = highlighted;
            }
        }

        /// <summary>
        /// A null list is ignored, and IDs with no matching peak are skipped silently.
        /// </summary>
        public void SetHighlightOfItems(List<int> ids, bool highlighted)
        {
            if (ids == null)
            {
                return;
            }
            foreach (int id in ids)
            {
                IPeak peak = PeakWithID(id);
                if (peak != null)
                {
                    peak.Highlighted = highlighted;
                }
            }
        }

        /// <summary>
        /// Clearing first means peaks not in ids end up unhighlighted; a null ids leaves every peak
        /// unhighlighted.
        /// </summary>
        public void HighlightOnlyItems(List<int> ids)
        {
            SetAllItems(false);
            SetHighlightOfItems(ids, true);
        }

        public void DeleteAllHighlightedItems()
        {
            m_peaks.RemoveAll(delegate(IPeak p) { return p.Highlighted; });
        }
        #endregion

        #region ILastOperation
        public int LastError
        {
            get { return m_lastError; }
            set { m_lastError = value; }
        }

        public string LastErrorMessage
        {
            get { return m_lastErrorMessage; }
            set { m_lastErrorMessage = value ?? string.Empty; }
        }
        #endregion

        /// <summary>
        /// The peak passed in is changed in place: when its ID is 0 or less, or already used in the
        /// list, it gets the largest ID in the list plus one. With IDs 2 and 5 present, a new peak
        /// with ID 0 or ID 5 becomes 6, while one with ID 3 keeps 3. A null peak throws.
        /// </summary>
        public void Add(IPeak peak)
        {
            if (peak == null)
            {
                throw new ArgumentNullException("peak");
            }
            if (peak.ID <= 0 || IndexFromID(peak.ID) >= 0)
            {
                int id = 0;
                foreach (IPeak other in m_peaks)
                {
                    id = Math.Max(id, other.ID);
                }
                peak.ID = id + 1;
            }
            m_peaks.Add(peak);
        }

        public bool Contains(IPeak peak)
        {
            return m_peaks.Contains(peak);
        }

        public void Remove(IPeak peak)
        {
            m_peaks.Remove(peak);
        }

        public void RemoveAt(int index)
        {
            m_peaks.RemoveAt(index);
        }

        public void Clear()
        {
            m_peaks.Clear();
        }

        /// <summary>Orders the peaks by their X.</summary>
        public void SortByCenterX()
        {
            // List.Sort is not stable, so peaks with equal CenterX may swap places.
            m_peaks.Sort(delegate(IPeak a, IPeak b) { return a.CenterX.CompareTo(b.CenterX); });
        }

        public bool IsSorted
        {
            // True when CenterX never decreases or never increases along the list; an empty or
            // one-peak list counts as sorted.
            get { return IsOrdered(1) || IsOrdered(-1); }
        }

        public SortDirection SortDirection
        {
            // Descending only when the list is non-increasing and not non-decreasing; unordered
            // and all-equal lists both report Ascending. CenterX 3, 2, 1 gives Descending, and 1,
            // 3, 2 gives Ascending.
            get { return IsOrdered(1) || !IsOrdered(-1) ? SortDirection.Ascending : SortDirection.Descending; }
        }

        /// <summary>
        /// With sign 1 it checks for non-decreasing order, with -1 for non-increasing; equal
        /// neighbours pass either way.
        /// </summary>
        private bool IsOrdered(int sign)
        {
            for (int i = 1; i < m_peaks.Count; i++)
            {
                if (sign * m_peaks[i].CenterX.CompareTo(m_peaks[i - 1].CenterX) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        public void Sort(ResultAttribute attribute)
        {
            // A snapshot of the current order, taken before Sort rearranges m_peaks, used to break
            // ties so peaks with equal keys keep their relative order.
            List<IPeak> ordered = new List<IPeak>(m_peaks);
            m_peaks.Sort(delegate(IPeak a, IPeak b)
            {
                double va, vb;
                // A peak with no numeric value for the attribute is keyed by its CenterX and
                // compared against the others' attribute values. Sorting by Height, a peak without
                // Height but with CenterX 5.2 sorts as if its height were 5.2.
                if (!TryValue(a, attribute, out va))
                {
                    va = a.CenterX;
                }
                if (!TryValue(b, attribute, out vb))
                {
                    vb = b.CenterX;
                }
                int order = va.CompareTo(vb);
                return order != 0 ? order : ordered.IndexOf(a).CompareTo(ordered.IndexOf(b));
            });
        }

        public void Reverse()
        {
            m_peaks.Reverse();
        }

        public int IndexFromID(int id)
        {
            for (int i = 0; i < m_peaks.Count; i++)
            {
                if (m_peaks[i].ID == id)
                {
                    return i;
                }
            }
            return -1;
        }

        public IPeak PeakWithID(int id)
        {
            int index = IndexFromID(id);
            return index < 0 ? null : m_peaks[index];
        }

        public bool IsReportable
        {
            get { return m_isReportable; }
            set { m_isReportable = value; }
        }

        public double MaxHeight
        {
            get
            {
                double max = 0;
                foreach (IPeak peak in m_peaks)
                {
                    max = Math.Max(max, peak.Height);
                }
                return max;
            }
        }

        /// <summary>
        /// Succeeds only for a value that is IConvertible and not a string. An int is widened and a
        /// bool gives 1 or 0; a string or an unset value makes the callers fall back to another
        /// property.
        /// </summary>
        private static bool TryValue(IPeak peak, ResultAttribute attribute, out double value)
        {
            value = 0;
            if (!peak.HasValue(attribute))
            {
                return false;
            }
            object raw = peak.Value(attribute);
            if (raw is IConvertible && !(raw is string))
            {
                value = Convert.ToDouble(raw);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a list index, not an ID, or -1 when the list is empty or no peak qualifies. With
        /// Minimum only values at or below the target count; every other ClosestType takes the
        /// plain nearest. With values 1.0, 2.0, 3.0 and target 2.6, the result is index 2, or index
        /// 1 under Minimum. The strict &lt; makes the earlier peak win a tie.
        /// </summary>
        public int NearestPeak(ResultAttribute attribute, double value, ClosestType closestType)
        {
            int best = -1;
            double bestDistance = double.MaxValue;
            for (int i = 0; i < m_peaks.Count; i++)
            {
                double v;
                if (!TryValue(m_peaks[i], attribute, out v))
                {
                    v = m_peaks[i].CenterX;
                }
                if (closestType == ClosestType.Minimum && v > value)
                {
                    continue;
                }
                double distance = Math.Abs(v - value);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = i;
                }
            }
            return best;
        }

        /// <summary>
        /// Peaks without a numeric value are ranked by Height. A count of 0 or less returns an
        /// empty list, and a count above the peak total returns every ID. With heights 10, 30, 20
        /// for IDs 1, 2, 3 and count 2, the result is [2, 3].
        /// </summary>
        public List<int> PeaksWithLargestValue(ResultAttribute attribute, int count)
        {
            List<KeyValuePair<double, int>> values = new List<KeyValuePair<double, int>>();
            foreach (IPeak peak in m_peaks)
            {
                double v;
                if (!TryValue(peak, attribute, out v))
                {
                    v = peak.Height;
                }
                values.Add(new KeyValuePair<double, int>(v, peak.ID));
            }
            // Sorts largest first; the sort is not stable, so the order among equal values is not
            // fixed.
            values.Sort(delegate(KeyValuePair<double, int> a, KeyValuePair<double, int> b) { return b.Key.CompareTo(a.Key); });
            List<int> ids = new List<int>();
            for (int i = 0; i < values.Count && i < count; i++)
            {
                ids.Add(values[i].Value);
            }
            return ids;
        }

        public List<int> MostSignificantPeaks(ResultAttribute attribute, SignificantPeaks order, int count)
        {
            // Selection is always by size. For any order other than SortDescending the chosen IDs
            // are then put in ascending CenterX order, looked up through PeakWithID.
            List<int> ids = PeaksWithLargestValue(attribute, count);
            if (order != SignificantPeaks.SortDescending)
            {
                ids.Sort(delegate(int a, int b) { return PeakWithID(a).CenterX.CompareTo(PeakWithID(b).CenterX); });
            }
            return ids;
        }

        public void ClearValues(ResultAttribute attribute)
        {
            foreach (IPeak peak in m_peaks)
            {
                peak.ClearValues(attribute);
            }
        }

        /// <summary>
        /// Every peak's label is overwritten, including peaks with none of the attributes, which
        /// get an empty label. For [CenterX, Height] a peak with both gets CenterX's ValueString, a
        /// space, then Height's.
        /// </summary>
        public void AssignLabels(List<ResultAttribute> attributes)
        {
            foreach (IPeak peak in m_peaks)
            {
                StringBuilder sb = new StringBuilder();
                if (attributes != null)
                {
                    foreach (ResultAttribute attribute in attributes)
                    {
                        if (peak.HasValue(attribute))
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(' ');
                            }
                            sb.Append(peak.ValueString(attribute));
                        }
                    }
                }
                peak.Label = sb.ToString();
            }
        }

        public INoiseResult NoiseResults
        {
            get { return m_noise; }
            set { m_noise = value; }
        }

        /// <summary>The definitions of the peaks' attributes.</summary>
        public abstract IResultAttributeDefinitions PeakAttributeDefinitions { get; }

        public IResultAttributeDefinitions PeakListAttributeDefinitions
        {
            get { return PeakAttributeDefinitions; }
        }

        /// <summary>
        /// Unlike the peak version, a missing type never returns null: it gets a new DvTypeAndUnits
        /// with DataUnit.None.
        /// </summary>
        public IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType)
        {
            foreach (IUnitsAndPrecision up in m_units)
            {
                if (up != null && up.DataValueType == dvType)
                {
                    return up;
                }
            }
            return new DvTypeAndUnits(dvType, DataUnit.None);
        }

        /// <summary>One row per peak, one column per attribute that some peak has.</summary>
        public DataSet DataSet
        {
            // A new DataSet is built on every read. Columns follow the order of
            // SupportedAttributes and appear only for attributes at least one peak holds;
            // enum-typed attributes become string columns with the value's name. Cells of peaks
            // without a value stay at the DataRow default.
            get
            {
                DataSet dataSet = new DataSet("PeakList");
                DataTable table = dataSet.Tables.Add("Peak");
                List<ResultAttribute> columns = new List<ResultAttribute>();
                foreach (ResultAttribute attribute in PeakAttributeDefinitions.SupportedAttributes)
                {
                    foreach (IPeak peak in m_peaks)
                    {
                        if (peak.HasValue(attribute))
                        {
                            columns.Add(attribute);
                            Type type = PeakAttributeDefinitions.Type(attribute);
                            table.Columns.Add(attribute.ToString(), type.IsEnum ? typeof(string) : type);
                            break;
                        }
                    }
                }
                foreach (IPeak peak in m_peaks)
                {
                    DataRow row = table.NewRow();
                    foreach (ResultAttribute attribute in columns)
                    {
                        if (peak.HasValue(attribute))
                        {
                            object value = peak.Value(attribute);
                            row[attribute.ToString()] = value is Enum ? value.ToString() : value;
                        }
                    }
                    table.Rows.Add(row);
                }
                return dataSet;
            }
        }

        /// <summary>
        /// Peak lists keep no compound attributes here: both compound methods do nothing and
        /// ContainIDResult always reports false.
        /// </summary>
        public void SynchronizeCompoundResultAttributes(ICompound compound)
        {
        }

        public void ClearCompoundResultAttributes(ICompound compound)
        {
        }

        public bool ContainIDResult()
        {
            return false;
        }

        /// <summary>
        /// Enumerates the live list, so adding or removing peaks during a foreach makes List throw.
        /// </summary>
        public IEnumerator<IPeak> GetEnumerator()
        {
            return m_peaks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_peaks.GetEnumerator();
        }

        public abstract IPeakList Clone();

        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>A list of chromatogram peaks.</summary>
    [Serializable]
    public class ChromPeakList<T> : PeakListBase<T>, IChromPeakList where T : class, IChromPeak
    {
        public ChromPeakList()
            : base((IList<IUnitsAndPrecision>)null)
        {
        }

        public ChromPeakList(IList<IUnitsAndPrecision> units)
            : base(units)
        {
        }

        public ChromPeakList(ChromPeakList<T> source)
            : base(source)
        {
        }

        /// <summary>
        /// Peaks without an Area contribute 0, since Area reads 0 when unset.
        /// </summary>
        public double AreaSum
        {
            get
            {
                double sum = 0;
                foreach (IPeak peak in Peaks)
                {
                    sum += peak.Area;
                }
                return sum;
            }
        }

        public override IResultAttributeDefinitions PeakAttributeDefinitions
        {
            // Builds a throwaway peak on every read. Only a T of exactly MsChromPeak gets the MS
            // set; every other T, including other IChromPeak types, gets ChromPeak's definitions.
            get { return typeof(T) == typeof(MsChromPeak) ? new MsChromPeak().ResultAttributeDefinitions : new ChromPeak().ResultAttributeDefinitions; }
        }

        public override IPeakList Clone()
        {
            return new ChromPeakList<T>(this);
        }
    }

    /// <summary>A list of mass spectrum peaks.</summary>
    [Serializable]
    public class MsPeakList<T> : PeakListBase<T>, IMsPeakList where T : class, IMsPeak
    {
        public MsPeakList()
            : base((IList<IUnitsAndPrecision>)null)
        {
        }

        public MsPeakList(IList<IUnitsAndPrecision> units)
            : base(units)
        {
        }

        public MsPeakList(MsPeakList<T> source)
            : base(source)
        {
        }

        /// <summary>
        /// A static field of a generic class exists once per closed type, so each
        /// MsPeakList&lt;T&gt; caches the definitions of its own T, filled on first read.
        /// </summary>
        [NonSerialized]
        private static IResultAttributeDefinitions s_peakDefinitions;

        /// <summary>The definitions of the list's peak type (of MsPeak when it cannot be made).</summary>
        public override IResultAttributeDefinitions PeakAttributeDefinitions
        {
            get
            {
                if (s_peakDefinitions == null)
                {
                    // typeof(T).IsAbstract is also true for interfaces, so MsPeakList<IMsPeak> and
                    // any T without a public parameterless constructor take MsPeak's definitions;
                    // otherwise an instance of T is built once to read its definitions.
                    IPeak sample = typeof(T).IsAbstract || typeof(T).GetConstructor(Type.EmptyTypes) == null
                        ? new MsPeak() : (IPeak)Activator.CreateInstance(typeof(T));
                    s_peakDefinitions = sample.ResultAttributeDefinitions;
                }
                return s_peakDefinitions;
            }
        }

        public override IPeakList Clone()
        {
            return new MsPeakList<T>(this);
        }

        IMsPeakList IMsPeakList.Clone()
        {
            return (IMsPeakList)Clone();
        }
    }

    /// <summary>The results of a data object or compound.</summary>
    [Serializable]
    public class ResultList : IResultList
    {
        private readonly List<IResult> m_results = new List<IResult>();
        /// <summary>
        /// Fixed at construction; Clone passes it on.
        /// </summary>
        private readonly bool m_onePerType;
        /// <summary>
        /// The field attribute keeps subscribers out of serialization; Clone does not carry them
        /// over either.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler ItemChanged;

        /// <summary>A list; with onePerType, adding a result replaces the one of the same class.</summary>
        public ResultList(bool onePerType)
        {
            m_onePerType = onePerType;
        }

        public ResultList()
            : this(true)
        {
        }

        public int Count
        {
            get { return m_results.Count; }
        }

        public IResult this[int index]
        {
            get { return m_results[index]; }
        }

        /// <summary>
        /// With onePerType, any result of exactly the same runtime class is removed first, so
        /// subclasses are not replaced. The new result goes at the end, so replacing the first of
        /// three results moves the new one to index 2. A null result throws.
        /// </summary>
        public void Add(IResult result)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }
            if (m_onePerType)
            {
                m_results.RemoveAll(delegate(IResult r) { return r.GetType() == result.GetType(); });
            }
            m_results.Add(result);
        }

        public void Remove(IResult result)
        {
            m_results.Remove(result);
        }

        /// <summary>
        /// Matches with IsInstanceOfType, so a query for a base class finds a result of a derived
        /// class, unlike Add's exact-class match. The first match in list order is returned, or
        /// null when none matches.
        /// </summary>
        public IResult ResultOfType(Type type)
        {
            foreach (IResult result in m_results)
            {
                if (type.IsInstanceOfType(result))
                {
                    return result;
                }
            }
            return null;
        }

        public void ItemHasChanged(IResult result)
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot leave
            // a null handler; the changed result is passed as the sender.
            EventHandler handler = ItemChanged;
            if (handler != null)
            {
                handler(result, EventArgs.Empty);
            }
        }

        public IResultList Clone()
        {
            // Each result is cloned and added straight to the list, bypassing Add's replacement.
            // The copy keeps onePerType but has no ItemChanged subscribers.
            ResultList clone = new ResultList(m_onePerType);
            foreach (IResult result in m_results)
            {
                clone.m_results.Add((IResult)result.Clone());
            }
            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public IEnumerator<IResult> GetEnumerator()
        {
            return m_results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_results.GetEnumerator();
        }
    }
}
