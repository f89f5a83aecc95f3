/*
 * Records how data objects were made and holds per-scan data for converting their time units.
 * AlgorithmInfo describes one algorithm run and keeps its own copies of the parameter sets.
 * XYProcessingHistory chains these records into a tree. CreateAndFillProcessingHistory builds a
 * new top node from cloned input histories and stores it on the result, and unit conversion of the
 * stored parameters walks that tree recursively. NormalizationInfo and NoiseResult are independent
 * value holders that copy their range objects when cloned. AcqMetaData keeps parallel arrays of
 * scan times and base-peak values, which must be in ascending time order for its nearest-scan
 * lookups and scan-number conversions.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>An algorithm run on data, with the parameter sets it used.</summary>
    [Serializable]
    public class AlgorithmInfo : IAlgorithmInfo
    {
        private readonly string m_name;
        private readonly string m_variationName;
        private readonly string m_version;
        private readonly string m_author;
        private readonly List<IParameterSet> m_parameterSets;

        public AlgorithmInfo(string name, string variationName, string version, string author, List<IParameterSet> parameterSets)
        {
            // Null strings become empty, so the getters and ToString never see null.
            m_name = name ?? string.Empty;
            m_variationName = variationName ?? string.Empty;
            m_version = version ?? string.Empty;
            m_author = author ?? string.Empty;
            // The list is always created, even when parameterSets is null, so ParameterSets is
            // never null; each set is cloned so later edits by the caller don't reach this record.
            m_parameterSets = new List<IParameterSet>();
            if (parameterSets != null)
            {
                foreach (IParameterSet pset in parameterSets)
                {
                    // Null entries are kept as null so positions in the list still match the
                    // caller's list.
                    m_parameterSets.Add(pset == null ? null : (IParameterSet)pset.Clone());
                }
            }
        }

        /// <summary>As above; the spectrum type names the kind of spectrum the algorithm made.</summary>
        public AlgorithmInfo(string name, string variationName, string version, string author, List<IParameterSet> parameterSets, SpecType spectrumType)
            : this(name, variationName, version, author, parameterSets)
        {
            // Only this constructor sets SpectrumType; with the others it keeps its default value.
            SpectrumType = spectrumType;
        }

        /// <summary>As above; the details tell how the algorithm's spectra were extracted (averaged across CE or FV).</summary>
        public AlgorithmInfo(string name, string variationName, string version, string author, List<IParameterSet> parameterSets, SpectrumExtractDetails extractDetails)
            : this(name, variationName, version, author, parameterSets)
        {
            // With this constructor SpectrumType keeps its default; ExtractDetails is otherwise
            // set only by Clone.
            ExtractDetails = extractDetails;
        }

        public SpectrumExtractDetails ExtractDetails { get; private set; }

        public string Name
        {
            get { return m_name; }
        }

        public string VariationName
        {
            get { return m_variationName; }
        }

        public string Version
        {
            get { return m_version; }
        }

        public string Author
        {
            get { return m_author; }
        }

        public SpecType SpectrumType { get; private set; }

        /// <summary>Copies of the parameter sets used.</summary>
        public List<IParameterSet> ParameterSets
        {
            // Returns the internal list itself, so changes made through it alter this record.
            get { return m_parameterSets; }
        }

        public object Clone()
        {
            // The constructor clones each parameter set again, so the copy shares no parameter set
            // with this object; ExtractDetails is assigned afterwards because no constructor takes
            // both it and the spectrum type.
            AlgorithmInfo clone = new AlgorithmInfo(m_name, m_variationName, m_version, m_author, m_parameterSets, SpectrumType);
            clone.ExtractDetails = ExtractDetails;
            return clone;
        }

        public override string ToString()
        {
            // Example: name Smooth and variation Gaussian give Smooth (Gaussian); an empty
            // variation gives just Smooth.
            return m_variationName.Length > 0 ? m_name + " (" + m_variationName + ")" : m_name;
        }
    }

    /// <summary>
    /// How a data object was made: a tree of steps. The leaf of a read step holds the algorithm
    /// that read the data from the file with its parameter sets; every later step holds its
    /// algorithm and the histories of its operands.
    /// </summary>
    [Serializable]
    public class XYProcessingHistory : IXYProcessingHistory, IConvertibleValueContainer
    {
        private IAlgorithmInfo m_algorithmInfo;
        private IDescription m_description;
        /// <summary>
        /// Steps follows only this link, so the main line of processing is the chain of first
        /// operands.
        /// </summary>
        private IXYProcessingHistory m_first;
        private IXYProcessingHistory m_second;
        /// <summary>
        /// True when the step only added information to an existing object rather than making new
        /// data, as set from reference equality in CreateAndFillProcessingHistory.
        /// </summary>
        private bool m_infoOnly;

        public XYProcessingHistory(IAlgorithmInfo algorithmInfo, IDescription description,
            IXYProcessingHistory firstOperand, IXYProcessingHistory secondOperand, bool infoOnly)
        {
            // The given objects are stored without copying; CreateAndFillProcessingHistory passes
            // clones of the input histories.
            m_algorithmInfo = algorithmInfo;
            m_description = description;
            m_first = firstOperand;
            m_second = secondOperand;
            m_infoOnly = infoOnly;
        }

        public IAlgorithmInfo AlgorithmInfo
        {
            get { return m_algorithmInfo; }
        }

        public IDescription Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public IXYProcessingHistory FirstOperandProcessingHistory
        {
            get { return m_first; }
        }

        public IXYProcessingHistory SecondOperandProcessingHistory
        {
            get { return m_second; }
        }

        public bool InfoOnly
        {
            get { return m_infoOnly; }
            set { m_infoOnly = value; }
        }

        /// <summary>
        /// Records a step: the result's new history holds the algorithm and the histories of the
        /// inputs (the first two as operands). When the result is one of the inputs, the step
        /// only added information to it (an info-only step on top of its history).
        /// </summary>
        public static void CreateAndFillProcessingHistory(IAlgorithmInfo algorithmInfo, List<IFXData> inputs, IFXData result)
        {
            // Falls back to the result's own description; a null result gives a null description
            // and the overload below then returns at once.
            CreateAndFillProcessingHistory(algorithmInfo, result == null ? null : result.Description, inputs, result);
        }

        /// <summary>As above, with the description of the result.</summary>
        public static void CreateAndFillProcessingHistory(IAlgorithmInfo algorithmInfo, IDescription description, List<IFXData> inputs, IFXData result)
        {
            if (result == null)
            {
                return;
            }
            IXYProcessingHistory first = null, second = null;
            bool infoOnly = false;
            if (inputs != null)
            {
                // The index counts null entries too, so a null first input leaves the first
                // operand null while the second input still fills the second; inputs past the
                // second only count toward infoOnly, and their cloned histories are dropped.
                for (int i = 0; i < inputs.Count; i++)
                {
                    IFXData input = inputs[i];
                    if (input == null)
                    {
                        continue;
                    }
                    // Reference equality, not Equals: the step is info-only when the result object
                    // itself was passed as an input.
                    infoOnly |= ReferenceEquals(input, result);
                    // Cloning here, before the result's history is replaced below, lets a result
                    // that is also an input keep its old history as an operand; it also keeps
                    // later edits of an input's history out of the result's.
                    IXYProcessingHistory history = input.XYProcessingHistory == null ? null : (IXYProcessingHistory)input.XYProcessingHistory.Clone();
                    if (i == 0)
                    {
                        first = history;
                    }
                    else if (i == 1)
                    {
                        second = history;
                    }
                }
            }
            // Replaces whatever history the result had; with no inputs both operands are null and
            // the node is a leaf.
            result.XYProcessingHistory = new XYProcessingHistory(algorithmInfo, description, first, second, infoOnly);
        }

        /// <summary>Puts a copy of the info-only step on top of target, which must be this history.</summary>
        public void CopyInfoNode(IXYProcessingHistory infoNode, IXYProcessingHistory target)
        {
            // Works on target, not on this; it does nothing when target is not an
            // XYProcessingHistory or infoNode is null.
            XYProcessingHistory self = target as XYProcessingHistory;
            if (infoNode == null || self == null)
            {
                return;
            }
            // Moves the current top step into a new node below, reusing its description and
            // operand references rather than copying them.
            XYProcessingHistory below = new XYProcessingHistory(self.m_algorithmInfo, self.m_description, self.m_first, self.m_second, self.m_infoOnly);
            // Only the algorithm info is taken from infoNode; target keeps its description.
            // Example: a history Read becomes an info-only Info over Read, and Steps then returns
            // Read, Info.
            self.m_algorithmInfo = infoNode.AlgorithmInfo == null ? null : (IAlgorithmInfo)infoNode.AlgorithmInfo.Clone();
            self.m_first = below;
            self.m_second = null;
            self.m_infoOnly = true;
        }

        /// <summary>The steps from the data file up, oldest first (first operands only).</summary>
        public List<IAlgorithmInfo> Steps()
        {
            List<IAlgorithmInfo> steps = new List<IAlgorithmInfo>();
            // Follows only first operands, so the histories of second operands never appear; nodes
            // without algorithm info are skipped.
            for (IXYProcessingHistory node = this; node != null; node = node.FirstOperandProcessingHistory)
            {
                if (node.AlgorithmInfo != null)
                {
                    // Inserting at the front reverses the walk from the top down, so a chain
                    // Integrate over Smooth over Read gives Read, Smooth, Integrate.
                    steps.Insert(0, node.AlgorithmInfo);
                }
            }
            return steps;
        }

        public object Clone()
        {
            // Deep copy: the whole operand tree is cloned recursively, so CopyInfoNode or
            // ConvertUnits on the copy leave this history untouched.
            return new XYProcessingHistory(
                m_algorithmInfo == null ? null : (IAlgorithmInfo)m_algorithmInfo.Clone(),
                m_description == null ? null : (IDescription)m_description.Clone(),
                m_first == null ? null : (IXYProcessingHistory)m_first.Clone(),
                m_second == null ? null : (IXYProcessingHistory)m_second.Clone(),
                m_infoOnly);
        }

        #region IConvertibleValueContainer
        /// <summary>Converts the parameter sets of every step to the units.</summary>
        public bool ConvertUnits(IPSetUnits units, IUnitsConverter converter)
        {
            bool changed = false;
            if (m_algorithmInfo != null)
            {
                foreach (IParameterSet pset in m_algorithmInfo.ParameterSets)
                {
                    // Null entries fail this cast and are skipped.
                    IConvertibleValueContainer container = pset as IConvertibleValueContainer;
                    if (container != null)
                    {
                        // Uses |= rather than || so every parameter set is converted even after
                        // one reports a change.
                        changed |= container.ConvertUnits(units, converter);
                    }
                }
            }
            // Recurses into both operand trees; an operand that is not an
            // IConvertibleValueContainer is not converted.
            IConvertibleValueContainer first = m_first as IConvertibleValueContainer;
            IConvertibleValueContainer second = m_second as IConvertibleValueContainer;
            if (first != null)
            {
                changed |= first.ConvertUnits(units, converter);
            }
            if (second != null)
            {
                changed |= second.ConvertUnits(units, converter);
            }
            // True when any parameter set anywhere in the tree changed.
            return changed;
        }

        public bool UpdatePrecision()
        {
            // Always reports no change.
            return false;
        }
        #endregion

        public override string ToString()
        {
            return m_algorithmInfo == null ? string.Empty : m_algorithmInfo.ToString();
        }
    }

    /// <summary>How a data object's Y values are scaled for display.</summary>
    [Serializable]
    public class NormalizationInfo : INormalizationInfo
    {
        public NormalizationInfo()
        {
            // Defaults mean no scaling: mode None and factor 1; YOffset and YMax start at zero and
            // XNormalizationRange at null.
            NormalizationMode = NormalizationModes.None;
            ScaleFactor = 1.0;
        }

        public NormalizationModes NormalizationMode { get; set; }

        public double ScaleFactor { get; set; }

        public double YOffset { get; set; }

        public IRange XNormalizationRange { get; set; }

        public double YMax { get; set; }

        public object Clone()
        {
            // MemberwiseClone copies the value properties; the range is an object, so it is cloned
            // separately to keep the copy's range independent.
            NormalizationInfo clone = (NormalizationInfo)MemberwiseClone();
            clone.XNormalizationRange = XNormalizationRange == null ? null : (IRange)XNormalizationRange.Clone();
            return clone;
        }
    }

    /// <summary>Noise found in a data object.</summary>
    [Serializable]
    public class NoiseResult : INoiseResult, IResult
    {
        private RangeCollection m_noiseRegions = new RangeCollection();

        public NoiseResult()
        {
            SignalAttribute = ResultAttribute.Height;
        }

        public RangeCollection NoiseRegions
        {
            get { return m_noiseRegions; }
            // Null is replaced with an empty collection, so NoiseRegions is never null.
            set { m_noiseRegions = value ?? new RangeCollection(); }
        }

        public double NoiseValue { get; set; }

        public NoiseType SignalType { get; set; }

        public ResultAttribute SignalAttribute { get; set; }

        public override bool Equals(object obj)
        {
            NoiseResult other = obj as NoiseResult;
            // Regions are compared by count only, not by their bounds, so results with the same
            // number of different regions are equal.
            return other != null && other.SignalType == SignalType && other.SignalAttribute == SignalAttribute
                && other.NoiseValue == NoiseValue && other.m_noiseRegions.Count == m_noiseRegions.Count;
        }

        public override int GetHashCode()
        {
            // Uses only values that Equals also compares, so equal results hash alike.
            return NoiseValue.GetHashCode() ^ (int)SignalType;
        }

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

        public object Clone()
        {
            NoiseResult clone = (NoiseResult)MemberwiseClone();
            // The region collection is cloned so the copy's regions can change without touching
            // this result's.
            clone.m_noiseRegions = m_noiseRegions.Clone();
            return clone;
        }
    }

    /// <summary>Scan times and base peaks of the scans behind data; converts between time units.</summary>
    [Serializable]
    public class AcqMetaData : IAcqMetaData, IUnitsConverterDelayed
    {
        /// <summary>
        /// Scan times in minutes, in ascending order as the binary search in GetClosestIndexAtRT
        /// needs; index i is scan number i + 1.
        /// </summary>
        private double[] m_rt = new double[0];
        /// <summary>
        /// Base-peak values parallel to m_rt; entries the source did not supply stay zero.
        /// </summary>
        private double[] m_bpm = new double[0];

        public AcqMetaData()
        {
        }

        public AcqMetaData(double[] retentionTimes, double[] basePeakMz)
        {
            // retentionTimes must not be null and its length sets the count; basePeakMz may be
            // shorter or null.
            SetData(retentionTimes, basePeakMz, retentionTimes.Length);
        }

        public int Count
        {
            // Number of scans, taken from the time array only.
            get { return m_rt.Length; }
        }

        /// <summary>
        /// Delay time of the device the scans came from (minutes): the times of the data are the
        /// scan times minus the delay, and scan numbers convert to and from those times.
        /// </summary>
        public double DelayTime { get; set; }

        public double CurrentDelayTime
        {
            get { return DelayTime; }
            // Same value as DelayTime under a second name.
            set { DelayTime = value; }
        }

        /// <summary>The same scan table (shared) with its own delay.</summary>
        public AcqMetaData WithDelay(double delay)
        {
            // MemberwiseClone copies the array references, so the copy shares the scan tables with
            // this object and only the delay differs.
            AcqMetaData copy = (AcqMetaData)MemberwiseClone();
            copy.DelayTime = delay;
            return copy;
        }

        public double GetRT(int index)
        {
            // No range check: an index outside the table throws, unlike GetBPM.
            return m_rt[index];
        }

        public double GetBPM(int index)
        {
            // Out-of-range indexes give 0 instead of throwing.
            return index >= 0 && index < m_bpm.Length ? m_bpm[index] : 0.0;
        }

        public int GetClosestIndexAtRT(double rt)
        {
            if (m_rt.Length == 0)
            {
                return -1;
            }
            int index = Array.BinarySearch(m_rt, rt);
            if (index >= 0)
            {
                return index;
            }
            // A negative search result is the complement of the index of the first larger time.
            index = ~index;
            // Times past either end clamp to the last or first scan.
            if (index >= m_rt.Length)
            {
                return m_rt.Length - 1;
            }
            if (index == 0)
            {
                return 0;
            }
            // Picks the nearer neighbour, the earlier one on a tie. Example: times 1.0, 2.0, 3.0
            // and rt 2.4 give insertion index 2; 0.6 is not less than 0.4, so index 1 is returned.
            return m_rt[index] - rt < rt - m_rt[index - 1] ? index : index - 1;
        }

        public void SetData(double[] retentionTimes, double[] basePeakMz, int count)
        {
            // Both arrays get exactly count entries; Array.Copy throws if retentionTimes has fewer
            // than count.
            m_rt = new double[count];
            m_bpm = new double[count];
            Array.Copy(retentionTimes, m_rt, count);
            if (basePeakMz != null)
            {
                // A shorter base-peak array fills only its length, leaving the rest zero.
                Array.Copy(basePeakMz, m_bpm, Math.Min(count, basePeakMz.Length));
            }
        }

        #region IUnitsConverter
        /// <summary>
        /// Converts one value: minutes and seconds by their factor; scan numbers (1-based) to and
        /// from times through the scan times; other units of the same kind are left as they are.
        /// </summary>
        public double Convert(DataUnit oldUnit, DataUnit newUnit, double value)
        {
            // None on either side means no conversion, and equal units need none.
            if (oldUnit == newUnit || oldUnit == DataUnit.None || newUnit == DataUnit.None)
            {
                return value;
            }
            // Every conversion goes through minutes: the old unit becomes minutes, then minutes
            // become the new unit.
            double minutes;
            switch (oldUnit)
            {
                case DataUnit.Minutes:
                    minutes = value;
                    break;
                case DataUnit.Seconds:
                    minutes = value / 60.0;
                    break;
                case DataUnit.ScanNumber:
                    if (m_rt.Length == 0)
                    {
                        // Without scan times, scan numbers pass through unchanged.
                        return value;
                    }
                    // Scan numbers are 1-based and rounded, then clamped into the table. Example:
                    // times 0.5, 1.0, 1.5 with DelayTime 0.1: scan 2 gives 1.0 - 0.1 = 0.9
                    // minutes, or 54 seconds.
                    minutes = m_rt[Math.Max(0, Math.Min(m_rt.Length - 1, (int)Math.Round(value) - 1))] - DelayTime;
                    break;
                default:
                    // Units other than minutes, seconds and scan numbers are returned unconverted.
                    return value;
            }
            switch (newUnit)
            {
                case DataUnit.Minutes:
                    return minutes;
                case DataUnit.Seconds:
                    return minutes * 60.0;
                case DataUnit.ScanNumber:
                    // The delay is added back before the lookup, so 0.9 minutes in the example
                    // above gives time 1.0, index 1, scan 2; an empty table leaves the value as it
                    // came.
                    return m_rt.Length == 0 ? value : GetClosestIndexAtRT(minutes + DelayTime) + 1;
                default:
                    // The original value is returned, not the minutes, so converting to any unit
                    // not listed leaves it unchanged.
                    return value;
            }
        }

        public void Convert(DataUnit oldUnit, DataUnit newUnit, double[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Convert(oldUnit, newUnit, values[i]);
            }
        }

        public long Convert(DataUnit oldUnit, DataUnit newUnit, long value)
        {
            // Converts as a double and rounds to the nearest whole number.
            return (long)Math.Round(Convert(oldUnit, newUnit, (double)value));
        }

        public void Convert(DataUnit oldUnit, DataUnit newUnit, long[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                // values[i] is a long, so this calls the rounding long overload.
                values[i] = Convert(oldUnit, newUnit, values[i]);
            }
        }

        public int Convert(DataUnit oldUnit, DataUnit newUnit, int value)
        {
            return (int)Math.Round(Convert(oldUnit, newUnit, (double)value));
        }

        public void Convert(DataUnit oldUnit, DataUnit newUnit, int[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                // values[i] is an int, so this calls the rounding int overload.
                values[i] = Convert(oldUnit, newUnit, values[i]);
            }
        }

        public void Convert(DataUnit currentUnit, DataUnit newUnit, IRange theRange)
        {
            if (theRange == null || theRange.IsEmpty())
            {
                return;
            }
            double min = Convert(currentUnit, newUnit, theRange.Min);
            double max = Convert(currentUnit, newUnit, theRange.Max);
            // Min and max are reordered in case the conversion reverses their order.
            theRange.Min = Math.Min(min, max);
            theRange.Max = Math.Max(min, max);
            // The unit label changes only when the range was in the unit being converted from; the
            // values are converted either way.
            if (theRange.DataUnit == currentUnit)
            {
                theRange.DataUnit = newUnit;
            }
        }

        public void Convert(DataUnit currentUnit, DataUnit newUnit, RangeCollection theCollection)
        {
            if (theCollection == null)
            {
                return;
            }
            for (int i = 0; i < theCollection.Count; i++)
            {
                Convert(currentUnit, newUnit, theCollection[i]);
            }
            // As for each range, the collection's label changes only when it was in the unit
            // converted from.
            if (theCollection.DataUnit == currentUnit)
            {
                theCollection.DataUnit = newUnit;
            }
        }

        public double Interpolate(DataUnit oldUnit, DataUnit newUnit, double value)
        {
            // Only scan numbers going to another unit, with at least two scans, are interpolated;
            // everything else goes through Convert.
            if (oldUnit == DataUnit.ScanNumber && newUnit != DataUnit.ScanNumber && m_rt.Length > 1)
            {
                double position = Math.Max(0, Math.Min(m_rt.Length - 1, value - 1));
                int low = (int)Math.Floor(position);
                // At the last scan high equals low, so the value is that scan's time.
                int high = Math.Min(m_rt.Length - 1, low + 1);
                // Fractional scan numbers interpolate linearly between neighbouring scan times.
                // Example: times 0.5, 1.0, 1.5, no delay, scan 2.5 gives position 1.5, so 1.0 +
                // 0.5 * 0.5 = 1.25 minutes.
                double minutes = m_rt[low] + (m_rt[high] - m_rt[low]) * (position - low) - DelayTime;
                return Convert(DataUnit.Minutes, newUnit, minutes);
            }
            return Convert(oldUnit, newUnit, value);
        }

        public void Interpolate(DataUnit oldUnit, DataUnit newUnit, double[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Interpolate(oldUnit, newUnit, values[i]);
            }
        }

        public void Interpolate(DataUnit oldUnit, DataUnit newUnit, IRange rangeValue)
        {
            if (rangeValue == null || rangeValue.IsEmpty())
            {
                return;
            }
            double min = Interpolate(oldUnit, newUnit, rangeValue.Min);
            double max = Interpolate(oldUnit, newUnit, rangeValue.Max);
            // Unlike Convert for ranges, this leaves the range's DataUnit unchanged.
            rangeValue.Min = Math.Min(min, max);
            rangeValue.Max = Math.Max(min, max);
        }
        #endregion
    }
}
