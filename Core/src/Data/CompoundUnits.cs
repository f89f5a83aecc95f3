/*
 * Holds a compound's category texts, its sort order, and the state behind its time values. That
 * state is the unit each kind of value is in, the device delay the times are corrected by, and the
 * acquisition metadata used to convert between units. ConvertUnits and AdjustToDelay both rewrite
 * the retention, start and end times in place, and both read the current time unit. The unit
 * record must therefore be updated together with the times, or later conversions and shifts would
 * start from the wrong unit. Every IUnitsConverter call is passed on to the acquisition metadata,
 * which is created empty on first use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Compound: the categories its attributes (and those of the results put into it) are listed
    /// under, its order in the tree, and its times: the unit they are in, the device delay they
    /// follow and the scan table that converts them.
    /// </summary>
    public partial class Compound : IDelayTimeContainer, IUnitsConverterDelayed
    {
        #region Categories
        /// <summary>
        /// The keys stay fixed and are used to pick categories. The c_ texts below are the readable
        /// strings built from them.
        /// </summary>
        public const string Key_Category_General = "General";
        public const string Key_Category_BioConfirm = "BioConfirm";
        public const string Key_Category_CompoundId = "CompoundId";
        public const string Key_Category_DatabaseSearch = "DatabaseSearch";
        public const string Key_Category_FormulaGeneration = "FormulaGeneration";
        public const string Key_Category_MolecularFeature = "MolecularFeature";
        public const string Key_Category_SamplePurity = "SamplePurity";
        public const string Key_Category_TargetScreening = "TargetScreening";

        /// <summary>Category texts of attribute definitions (as <see cref="LocalizedCategoryString"/> gives them).</summary>
        public static readonly string c_General = LocalizedCategoryString(Key_Category_General);
        public static readonly string c_Bio = LocalizedCategoryString(Key_Category_BioConfirm);
        public static readonly string c_LibSearch = LocalizedCategoryString(Key_Category_CompoundId);
        public static readonly string c_DB = LocalizedCategoryString(Key_Category_DatabaseSearch);
        public static readonly string c_MFG = LocalizedCategoryString(Key_Category_FormulaGeneration);
        public static readonly string c_MolecularFeature = LocalizedCategoryString(Key_Category_MolecularFeature);
        public static readonly string c_Purity = LocalizedCategoryString(Key_Category_SamplePurity);
        public static readonly string c_Tgt = LocalizedCategoryString(Key_Category_TargetScreening);
        /// <summary>Values of the acquisition method (collision energy, product ion) are general values.</summary>
        public static readonly string c_AcqMethod = c_General;

        /// <summary>The text that stands for a value no search found (e.g. a formula).</summary>
        public const string NotFoundString = "Not found";

        /// <summary>The display text of a category key.</summary>
        public static string LocalizedCategoryString(string categoryKey)
        {
            switch (categoryKey)
            {
                case Key_Category_General:
                    return "General";
                case Key_Category_BioConfirm:
                    return "BioConfirm";
                case Key_Category_CompoundId:
                    return "Compound Identification";
                case Key_Category_DatabaseSearch:
                    return "Database Search";
                case Key_Category_FormulaGeneration:
                    return "Formula Generation";
                case Key_Category_MolecularFeature:
                    return "Molecular Feature";
                case Key_Category_SamplePurity:
                    return "Sample Purity";
                case Key_Category_TargetScreening:
                    return "Target Screening";
                default:
                    // An unknown key is returned as the display text itself, and a null key
                    // becomes an empty string.
                    return categoryKey ?? string.Empty;
            }
        }

        /// <summary>The definitions of the compound attributes.</summary>
        public static IResultAttributeDefinitions ResultAttributeDefinitions
        {
            get { return s_definitions; }
        }
        #endregion

        #region Order
        /// <summary>Tree order of compounds: by number, then retention time (nulls first).</summary>
        public static int Compare(Compound a, Compound b)
        {
            // This also covers two nulls, which compare as equal.
            if (ReferenceEquals(a, b))
            {
                return 0;
            }
            if (a == null)
            {
                return -1;
            }
            if (b == null)
            {
                return 1;
            }
            // Example: compounds numbered 2 and 3 sort by number alone. Two compounds numbered 2
            // with retention times 5.1 and 4.8 sort with 4.8 first.
            int c = a.CompoundNumber.CompareTo(b.CompoundNumber);
            return c != 0 ? c : a.RetentionTime.CompareTo(b.RetentionTime);
        }
        #endregion

        #region Acquisition values
        private IAcqMetaData m_acqMetaData;
        private double m_delayTime;
        private UnitDictionary m_units;
        private double m_collisionEnergy;
        private double m_productIonMz;

        private void CopyUnitFields(Compound source)
        {
            m_acqMetaData = source.m_acqMetaData;
            m_delayTime = source.m_delayTime;
            // The unit dictionary is cloned so the copy's conversions don't change the source's
            // unit record. The metadata reference is shared, not copied.
            m_units = source.m_units == null ? null : (UnitDictionary)source.m_units.Clone();
            m_collisionEnergy = source.m_collisionEnergy;
            m_productIonMz = source.m_productIonMz;
        }

        /// <summary>Collision energy of the MS/MS (MRM) data the compound was found in.</summary>
        public double CollisionEnergy
        {
            get { return m_collisionEnergy; }
            set { m_collisionEnergy = value; }
        }

        /// <summary>Product ion m/z of the MRM transition the compound was found in.</summary>
        public double ProductIonMz
        {
            get { return m_productIonMz; }
            set { m_productIonMz = value; }
        }

        /// <summary>Scan times of the data the compound was found in (they convert its times).</summary>
        public IAcqMetaData AcquisitionMetaData
        {
            get
            {
                if (m_acqMetaData == null)
                {
                    // Created on first read, so this property never returns null. Conversions made
                    // before any metadata is set use this empty instance.
                    m_acqMetaData = new AcqMetaData();
                }
                return m_acqMetaData;
            }
            set { m_acqMetaData = value; }
        }
        #endregion

        #region Units
        private UnitDictionary Units
        {
            get
            {
                if (m_units == null)
                {
                    m_units = new UnitDictionary();
                }
                return m_units;
            }
        }

        /// <summary>The unit the compound's values of a kind are in (times: minutes unless converted).</summary>
        public DataUnit CurrentUnit(DataValueType dvType)
        {
            // A unit recorded by a conversion takes precedence. Otherwise the unit for the kind of
            // value is assumed, so times count as minutes until ConvertUnits records another unit.
            if (Units.ContainsKey(dvType))
            {
                return Units[dvType];
            }
            switch (dvType)
            {
                case DataValueType.RetentionTime:
                    return DataUnit.Minutes;
                case DataValueType.Mass:
                    return DataUnit.Daltons;
                case DataValueType.MassToChargeRatio:
                    return DataUnit.Mz;
                default:
                    return DataUnit.None;
            }
        }

        /// <summary>Converts the time values (retention, start, end, width) to the units given.</summary>
        public bool ConvertUnits(IPSetUnits units, IUnitsConverter converter)
        {
            if (units == null)
            {
                return false;
            }
            DataUnit current = CurrentUnit(DataValueType.RetentionTime);
            DataUnit wanted = units.GetUnits(DataValueType.RetentionTime);
            // Returns false without touching any value when the wanted unit is already current or
            // names no unit.
            if (wanted == current || wanted == DataUnit.None || wanted == DataUnit.Unspecified)
            {
                return false;
            }
            // With no converter given, the compound converts through its own acquisition metadata.
            IUnitsConverter conv = converter ?? this;
            // The old start and end are saved before conversion so the width can be rescaled by
            // how much the span changed.
            double start = StartTime, end = EndTime;
            foreach (ResultAttribute attribute in new ResultAttribute[] { ResultAttribute.RetentionTime, ResultAttribute.StartTime, ResultAttribute.EndTime })
            {
                if (HasValue(attribute))
                {
                    // Only attributes that have a value are converted. Missing ones stay missing.
                    SetValue(attribute, conv.Interpolate(current, wanted, System.Convert.ToDouble(Value(attribute))));
                }
            }
            if (HasValue(ResultAttribute.Width) && HasValue(ResultAttribute.StartTime) && HasValue(ResultAttribute.EndTime))
            {
                // Example: if the converter maps start 1 and end 3 minutes to 60 and 180 seconds,
                // the factor is 120/2 = 60 and a width of 0.5 becomes 30. A zero old span leaves
                // the width unchanged.
                double factor = end - start == 0 ? 1.0 : (EndTime - StartTime) / (end - start);
                Width = Width * factor;
            }
            // The new unit is recorded only after the values are converted. CurrentUnit, and
            // through it AdjustToDelay, relies on this record to know what unit the times are in.
            Units[DataValueType.RetentionTime] = wanted;
            return true;
        }

        public bool UpdatePrecision()
        {
            return false;
        }
        #endregion

        #region Delay
        /// <summary>The device delay (minutes) the compound's times are corrected by.</summary>
        public double DelayTime
        {
            get { return m_delayTime; }
            // Setting the delay moves the times through AdjustToDelay rather than just storing the
            // value.
            set { AdjustToDelay(value); }
        }

        double IUnitsConverterDelayed.CurrentDelayTime
        {
            get { return m_delayTime; }
            // Unlike DelayTime, this setter records the delay without moving any time.
            set { m_delayTime = value; }
        }

        /// <summary>Moves the times (in minutes) by the change of the delay.</summary>
        public bool AdjustToDelay(double newDelay)
        {
            // Example: changing the delay from 0.2 to 0.5 gives a shift of -0.3 minutes, so a
            // retention time of 5.0 becomes 4.7.
            double shift = m_delayTime - newDelay;
            if (shift == 0)
            {
                return false;
            }
            DataUnit unit = CurrentUnit(DataValueType.RetentionTime);
            if (unit == DataUnit.Seconds)
            {
                // The delay is kept in minutes, so the shift is converted when the times are in
                // seconds. In the example above it becomes -18.
                shift *= 60.0;
            }
            // Scan-number times are not shifted, but the new delay is still recorded below.
            if (unit != DataUnit.ScanNumber)
            {
                foreach (ResultAttribute attribute in new ResultAttribute[] { ResultAttribute.RetentionTime, ResultAttribute.StartTime, ResultAttribute.EndTime })
                {
                    if (HasValue(attribute))
                    {
                        SetValue(attribute, System.Convert.ToDouble(Value(attribute)) + shift);
                    }
                }
            }
            m_delayTime = newDelay;
            return true;
        }

        public bool AdjustToDelay(IPSetDeviceDelayInfo delayTimes)
        {
            // Takes the delay of quadrupole time-of-flight device number 1. A null delay set
            // changes nothing and gives false.
            return delayTimes != null && AdjustToDelay(delayTimes.GetDelay(DeviceType.QuadrupoleTimeOfFlight, 1));
        }
        #endregion

        #region IUnitsConverter (through the scan table)
        private IUnitsConverter Scans
        {
            // All the Convert and Interpolate members below pass through here, so they use the
            // metadata that AcquisitionMetaData creates when none is set.
            get { return AcquisitionMetaData; }
        }

        public void Convert(DataUnit currentUnit, DataUnit newUnit, RangeCollection theCollection)
        {
            Scans.Convert(currentUnit, newUnit, theCollection);
        }

        public void Convert(DataUnit currentUnit, DataUnit newUnit, IRange theRange)
        {
            Scans.Convert(currentUnit, newUnit, theRange);
        }

        public void Convert(DataUnit oldUnit, DataUnit newUnit, long[] values)
        {
            Scans.Convert(oldUnit, newUnit, values);
        }

        public long Convert(DataUnit oldUnit, DataUnit newUnit, long value)
        {
            return Scans.Convert(oldUnit, newUnit, value);
        }

        public void Convert(DataUnit oldUnit, DataUnit newUnit, int[] values)
        {
            Scans.Convert(oldUnit, newUnit, values);
        }

        public int Convert(DataUnit oldUnit, DataUnit newUnit, int value)
        {
            return Scans.Convert(oldUnit, newUnit, value);
        }

        public void Convert(DataUnit oldUnit, DataUnit newUnit, double[] values)
        {
            Scans.Convert(oldUnit, newUnit, values);
        }

        public double Convert(DataUnit oldUnit, DataUnit newUnit, double value)
        {
            return Scans.Convert(oldUnit, newUnit, value);
        }

        public void Interpolate(DataUnit oldUnit, DataUnit newUnit, IRange rangeValue)
        {
            Scans.Interpolate(oldUnit, newUnit, rangeValue);
        }

        public void Interpolate(DataUnit oldUnit, DataUnit newUnit, double[] values)
        {
            Scans.Interpolate(oldUnit, newUnit, values);
        }

        public double Interpolate(DataUnit oldUnit, DataUnit newUnit, double value)
        {
            return Scans.Interpolate(oldUnit, newUnit, value);
        }
        #endregion
    }
}
