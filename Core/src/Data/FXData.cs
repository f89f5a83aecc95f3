/*
 * Holds chromatogram and spectrum data behind one abstract base, FXDataBase. The base owns the
 * point store, the description, the processing history, the result list, the normalization and the
 * acquisition metadata, and each derived type answers for its own time shifting and description
 * type. Delay changes flow from the DelayTime setter or AdjustToDelay into ShiftTimes and the
 * metadata's current delay. The XYStore setter and delay shifts set a changed flag that
 * MakeConsistent clears. Normalization is computed across a set of objects at once, so their scale
 * factors share one maximum when asked to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The common part of chromatograms and spectra: the points (an array store), what they are
    /// (description), how they were made (processing history), their results (peak list, noise,
    /// identifications) and how they are displayed (normalization, drawing mode).
    /// </summary>
    [Serializable]
    public abstract partial class FXDataBase : XYDataBase, IFXData, IDelayTimeContainer
    {
        /// <summary>
        /// Every new object starts with an empty array store, an empty result list, default
        /// normalization and default metadata, so those fields are non-null until a caller replaces
        /// them.
        /// </summary>
        private IFXStore m_store = new FXArrayStore();
        private IDescription m_description;
        private IXYProcessingHistory m_history;
        /// <summary>
        /// The replacing setters substitute a fresh ResultList(true) when given null, which keeps
        /// this field non-null.
        /// </summary>
        private IResultList m_results = new ResultList(true);
        private INormalizationInfo m_normalization = new NormalizationInfo();
        private IAcqMetaData m_metaData = new AcqMetaData();
        private double m_delayTime;
        private double m_samplingPeriod;
        private string m_compoundLabel = string.Empty;
        private bool m_manufactured;
        private DrawingMode m_drawingMode = DrawingMode.Line;
        private bool m_suppressNegative = true;
        /// <summary>
        /// The two flags below are NonSerialized, so they come back false after deserialization.
        /// The copy constructor does not copy them either.
        /// </summary>
        [NonSerialized]
        private bool m_checkingSuspended;
        [NonSerialized]
        private bool m_hasChanged;

        /// <summary>
        /// The description's type is not checked here; callers can use CheckDescriptionType for
        /// that.
        /// </summary>
        protected FXDataBase(IDescription description)
        {
            m_description = description;
        }

        /// <summary>Copy constructor (deep).</summary>
        protected FXDataBase(FXDataBase source)
        {
            // Each owned part is cloned so that editing the copy cannot reach the source's store,
            // description or history. Results and normalization that are missing are replaced by
            // fresh empty ones rather than left null.
            m_store = source.m_store == null ? null : (IFXStore)source.m_store.Clone();
            m_description = source.m_description == null ? null : (IDescription)source.m_description.Clone();
            m_history = source.m_history == null ? null : (IXYProcessingHistory)source.m_history.Clone();
            m_results = source.m_results == null ? new ResultList(true) : source.m_results.Clone();
            m_normalization = source.m_normalization == null ? new NormalizationInfo() : (INormalizationInfo)source.m_normalization.Clone();
            // Metadata that is an AcqMetaData is rebuilt through WithDelay at its own delay time.
            // Any other metadata object stays shared by reference with the source.
            AcqMetaData scanTable = source.m_metaData as AcqMetaData;
            m_metaData = scanTable != null ? scanTable.WithDelay(scanTable.DelayTime) : source.m_metaData;
            m_delayTime = source.m_delayTime;
            m_samplingPeriod = source.m_samplingPeriod;
            m_compoundLabel = source.m_compoundLabel;
            m_manufactured = source.m_manufactured;
            m_drawingMode = source.m_drawingMode;
            m_suppressNegative = source.m_suppressNegative;
        }

        #region Points
        public IFXStore XYStore
        {
            get { return m_store; }
            // Replacing the whole store marks the object as changed. Edits made inside the store
            // through its own methods do not set the flag.
            set
            {
                m_store = value;
                m_hasChanged = true;
            }
        }

        IXYStore IXYData.XYStore
        {
            get { return m_store; }
            // The "as" cast means a store that is not an IFXStore is stored as null.
            set { XYStore = value as IFXStore; }
        }

        /// <summary>The store's points in arrays (an array store is made when the store is another kind).</summary>
        protected FXArrayStore ArrayStore
        {
            // When the current store is another kind, its points are copied into a new array
            // store, and that store then replaces m_store for good. Later calls return the same
            // array store, and XYStore returns it too. Y values are narrowed to float during the
            // copy.
            get
            {
                FXArrayStore store = m_store as FXArrayStore;
                if (store == null)
                {
                    store = new FXArrayStore();
                    if (m_store != null)
                    {
                        double[] x = new double[m_store.Count];
                        float[] y = new float[m_store.Count];
                        for (int i = 0; i < x.Length; i++)
                        {
                            x[i] = m_store.GetX(i);
                            y[i] = (float)m_store.GetY(i);
                        }
                        // Units are carried over before SetData so the new store reports the same
                        // units as the old one.
                        store.DataUnits = m_store.DataUnits;
                        store.SetData(x, y, x.Length, null);
                    }
                    m_store = store;
                }
                return store;
            }
        }

        public IFXLimits Limits
        {
            get { return m_store.Limits; }
        }

        IXYLimits IXYData.Limits
        {
            get { return m_store.Limits; }
        }

        public int Count
        {
            // Only Count guards against a missing store; the other point members read m_store
            // directly.
            get { return m_store == null ? 0 : m_store.Count; }
        }

        public IDataUnits DataUnits
        {
            get { return m_store.DataUnits; }
            set { m_store.DataUnits = value; }
        }

        public IUnitsAndPrecision XUnitsAndPrecision
        {
            get { return m_store.XUnitsAndPrecision; }
        }

        public IUnitsAndPrecision YUnitsAndPrecision
        {
            get { return m_store.YUnitsAndPrecision; }
        }
        #endregion

        #region Description, history, results
        public IDescription Description
        {
            get { return m_description; }
        }

        /// <summary>Replaces the description (subclasses check its type).</summary>
        protected void SetDescription(IDescription description)
        {
            m_description = description;
        }

        public IXYProcessingHistory XYProcessingHistory
        {
            get { return m_history; }
            set { m_history = value; }
        }

        public IResultList ResultList
        {
            get { return m_results; }
            // Null is replaced by an empty result list so the PeakList and NoiseResult lookups
            // always have a list to search.
            set { m_results = value ?? new ResultList(true); }
        }

        public IPeakList PeakList
        {
            get { return m_results.ResultOfType(typeof(IPeakList)) as IPeakList; }
            set
            {
                // Any existing peak list is removed first, so at most one peak list is held
                // through this setter. Assigning null just removes it.
                IPeakList old = PeakList;
                if (old != null)
                {
                    m_results.Remove(old);
                }
                if (value != null)
                {
                    m_results.Add(value);
                }
            }
        }

        public INoiseResult NoiseResult
        {
            get { return m_results.ResultOfType(typeof(INoiseResult)) as INoiseResult; }
            set
            {
                INoiseResult old = NoiseResult;
                if (old != null)
                {
                    m_results.Remove((IResult)old);
                }
                // The value is added only when it is also an IResult; otherwise the old noise
                // result is removed and nothing takes its place.
                IResult result = value as IResult;
                if (result != null)
                {
                    m_results.Add(result);
                }
            }
        }

        /// <summary>
        /// Drops the results; a spectrum keeps its peak list (the results are what was found on
        /// its peaks), a chromatogram an empty one (its peaks are results; the peak spectra and
        /// compounds made from them look their peaks up in it). Returns whether anything was
        /// dropped.
        /// </summary>
        public bool ClearResults()
        {
            IPeakList peaks = PeakList;
            // Returns false when there is nothing to drop. That is the case when the list holds
            // nothing but the peak list (or is empty with no peak list), and the peak list is
            // absent, belongs to a spectrum, or is already empty. For example, a chromatogram
            // whose list holds only a peak list of 3 peaks still goes on, because its peaks are
            // cleared.
            if (m_results.Count == (peaks == null ? 0 : 1) && (peaks == null || this is ISpectrum || peaks.Count == 0))
            {
                return false;
            }
            // A chromatogram keeps an emptied clone of its peak list rather than the list itself,
            // so other holders of the original list still see its peaks.
            if (peaks != null && !(this is ISpectrum))
            {
                peaks = peaks.Clone();
                peaks.Clear();
            }
            // The new list is built before PeakList is set, so the setter's removal finds nothing
            // and only adds the kept list.
            m_results = new ResultList(true);
            PeakList = peaks;
            return true;
        }

        public bool Manufactured
        {
            get { return m_manufactured; }
            set { m_manufactured = value; }
        }

        public override IAcqMetaData AcquisitionMetaData
        {
            get { return m_metaData; }
            // Null becomes fresh default metadata, so the Convert and Interpolate members always
            // have an object to delegate to.
            set { m_metaData = value ?? new AcqMetaData(); }
        }

        public string Compoundlabel
        {
            get { return m_compoundLabel; }
            set { m_compoundLabel = value ?? string.Empty; }
        }

        public virtual void RemoveCompoundInformation()
        {
            m_compoundLabel = string.Empty;
            // The label is cleared even when there is no description.
            if (m_description != null)
            {
                m_description.CpdMiningAlgorithm = CpdMiningAlgorithm.None;
            }
        }

        public abstract bool CheckDescriptionType(IDescription description);
        #endregion

        #region Titles
        /// <summary>
        /// The description and the processing steps after reading (e.g. "+ESI TIC Scan Smooth
        /// (1)"); steps that only added results (integration, peak finding) are not named.
        /// </summary>
        public string Title
        {
            get
            {
                // Starts from the description text, or an empty string when there is none. The
                // trailing Trim drops the leading space this leaves when no description exists.
                StringBuilder sb = new StringBuilder(m_description == null ? string.Empty : m_description.ToString());
                XYProcessingHistory history = m_history as XYProcessingHistory;
                if (history != null)
                {
                    // The loop starts at index 1, so the first recorded step is never named. The
                    // remaining steps are counted by name, so two "Smooth" steps give " Smooth
                    // (2)" rather than two entries.
                    List<IAlgorithmInfo> steps = history.Steps();
                    Dictionary<string, int> counts = new Dictionary<string, int>();
                    for (int i = 1; i < steps.Count; i++)
                    {
                        string name = steps[i].Name;
                        if (IsInfoStep(name))
                        {
                            continue;
                        }
                        int n;
                        counts.TryGetValue(name, out n);
                        counts[name] = n + 1;
                    }
                    foreach (KeyValuePair<string, int> pair in counts)
                    {
                        sb.Append(' ').Append(pair.Key).Append(" (").Append(pair.Value.ToString(CultureInfo.InvariantCulture)).Append(')');
                    }
                }
                // A non-zero delay is appended with at most three decimals in the invariant
                // culture; for example 0.25 gives " Delay=0.25".
                if (m_delayTime != 0)
                {
                    sb.Append(" Delay=").Append(m_delayTime.ToString("0.###", CultureInfo.InvariantCulture));
                }
                return sb.ToString().Trim();
            }
        }

        private static bool IsInfoStep(string name)
        {
            // Step names listed here are left out of the title, because they add results and do
            // not change the points.
            return name == "Integrate" || name == "Manual Integrate" || name == "Find Peak" || name == "Find Peaks"
                || name == "Signal To Noise" || name == "AdjustDelayTime";
        }

        /// <summary>The data file the data came from.</summary>
        public string Title2
        {
            get
            {
                IDataSource source = m_description == null ? null : m_description.DataSource;
                return source == null ? string.Empty : source.SourceTitle;
            }
        }

        public override string ToString()
        {
            string title2 = Title2;
            // The source title is joined with a space only when it is non-empty, so data without a
            // source shows just Title.
            return title2.Length > 0 ? Title + " " + title2 : Title;
        }
        #endregion

        #region Display
        public INormalizationInfo NormalizationInfo
        {
            get { return m_normalization; }
        }

        public void CopyNormalizationInfoFrom(INormalizationInfo info)
        {
            // The info is cloned, so later edits to the caller's object do not reach this one;
            // null resets to default normalization.
            m_normalization = info == null ? new NormalizationInfo() : (INormalizationInfo)info.Clone();
        }

        /// <summary>
        /// Sets the normalization of the data objects: scale factors that take their largest Y
        /// (within range when given) to 100, for each object or for all together.
        /// </summary>
        public static void ComputeAndSetNormalizationInfo(NormalizationModes mode, FXDataBase[] items, IRange range)
        {
            // This is a first pass over all items to collect each maximum and the overall maximum,
            // because NormalizeToAll needs the overall value before any scale factor can be set.
            // Null entries are skipped in both passes and keep their old normalization.
            if (items == null)
            {
                return;
            }
            // The overall maximum starts at 0, so a set whose maxima are all negative gets an
            // overall maximum of 0 and a scale factor of 1.
            double overallMax = 0;
            double[] maxima = new double[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] != null)
                {
                    maxima[i] = items[i].FindYMax(range);
                    overallMax = Math.Max(overallMax, maxima[i]);
                }
            }
            for (int i = 0; i < items.Length; i++)
            {
                FXDataBase item = items[i];
                if (item == null)
                {
                    continue;
                }
                NormalizationInfo info = new NormalizationInfo();
                info.NormalizationMode = mode;
                // Each item gets its own clone of the range, so later edits to the caller's range
                // do not change stored normalizations.
                info.XNormalizationRange = range == null ? null : (IRange)range.Clone();
                // Example: items with maxima 50 and 200. NormalizeToAll gives both a factor of
                // 100/200 = 0.5. Per-item modes give 100/50 = 2 and 100/200 = 0.5.
                double max = mode == NormalizationModes.NormalizeToAll ? overallMax : maxima[i];
                info.YMax = max;
                switch (mode)
                {
                    case NormalizationModes.None:
                    case NormalizationModes.NotSet:
                        info.ScaleFactor = 1.0;
                        break;
                    default:
                        // A maximum of zero or less would give an infinite or inverted factor, so
                        // such items get 1 instead.
                        info.ScaleFactor = max > 0 ? 100.0 / max : 1.0;
                        break;
                }
                item.m_normalization = info;
            }
        }

        /// <summary>ComputeAndSetNormalizationInfo over all points.</summary>
        public static void ComputeAndSetNormalizationInfo(NormalizationModes mode, FXDataBase[] items)
        {
            ComputeAndSetNormalizationInfo(mode, items, null);
        }

        public DrawingMode DefaultDrawingMode
        {
            get { return m_drawingMode; }
            set { m_drawingMode = value; }
        }

        public bool DefaultSuppressNegativeYValues
        {
            get { return m_suppressNegative; }
            set { m_suppressNegative = value; }
        }

        #endregion

        #region Values in ranges
        /// <summary>Largest Y within range (all points when range is null or empty).</summary>
        public double FindYMax(IRange range)
        {
            // Returns 0 when no point lies in range. Otherwise it returns the first in-range Y or
            // a larger one, so a trace that is all negative returns its highest negative value
            // rather than 0.
            double max = 0;
            bool any = false;
            for (int i = 0; i < Count; i++)
            {
                double x = m_store.GetX(i);
                // Range ends are inclusive; points below Min or above Max are skipped.
                if (range != null && !range.IsEmpty() && (x < range.Min || x > range.Max))
                {
                    continue;
                }
                double y = m_store.GetY(i);
                if (!any || y > max)
                {
                    max = y;
                    any = true;
                }
            }
            return max;
        }

        /// <summary>
        /// The tallest peak's height (chromatograms with peaks), else the largest distance of a point
        /// from the zero baseline within range: a trace flipped below the axis gives its height too.
        /// </summary>
        public double FindBaselineAdjustedYMax(IRange range)
        {
            IPeakList peaks = PeakList;
            // Peak heights are used only for chromatograms with peaks. If no peak center lies in
            // range, or all heights are zero or less, the max stays 0 and the point scan below is
            // used instead.
            if (peaks != null && peaks.Count > 0 && this is IChromatogram)
            {
                double max = 0;
                foreach (IPeak peak in peaks)
                {
                    if (range == null || range.IsEmpty() || range.IsValueWithinRange(peak.CenterX))
                    {
                        max = Math.Max(max, peak.Height);
                    }
                }
                if (max > 0)
                {
                    return max;
                }
            }
            double largest = 0;
            for (int i = 0; i < Count; i++)
            {
                double x = m_store.GetX(i);
                if (range == null || range.IsEmpty() || (x >= range.Min && x <= range.Max))
                {
                    // Absolute values are taken, so a trace with its lowest point at -80 and its
                    // highest at 30 returns 80.
                    largest = Math.Max(largest, Math.Abs(m_store.GetY(i)));
                }
            }
            return largest;
        }

        public bool XOfMaximumInRange(IRange range, out double xValue)
        {
            // The out value is 0 and the result is false when no point lies in range. Among equal
            // maxima the first point wins, because only a strictly larger Y replaces it.
            xValue = 0;
            bool any = false;
            double max = 0;
            for (int i = 0; i < Count; i++)
            {
                double x = m_store.GetX(i);
                if (range != null && !range.IsEmpty() && (x < range.Min || x > range.Max))
                {
                    continue;
                }
                double y = m_store.GetY(i);
                if (!any || y > max)
                {
                    max = y;
                    xValue = x;
                    any = true;
                }
            }
            return any;
        }
        #endregion

        #region Times and delays
        public double DelayTime
        {
            get { return m_delayTime; }
            // Setting the delay goes through AdjustToDelay, so the times move with it; use
            // SetDelayTime to record a delay without shifting.
            set { AdjustToDelay(value); }
        }

        public double SamplingPeriod
        {
            get { return m_samplingPeriod; }
            set { m_samplingPeriod = value; }
        }

        /// <summary>
        /// Shifts time X values (chromatograms) and acquisition time ranges (spectra) by the
        /// difference to the new delay (times are acquisition time minus delay).
        /// </summary>
        public virtual bool AdjustToDelay(double newDelay)
        {
            // Times are acquisition time minus delay, so the shift is the old delay minus the new
            // one. For example, going from 0.2 to 0.5 gives a shift of -0.3, and every time drops
            // by 0.3. An equal delay returns false and changes nothing.
            double shift = m_delayTime - newDelay;
            if (shift == 0)
            {
                return false;
            }
            // Times are shifted before the new delay is stored, and the metadata's current delay
            // follows so that its unit conversions match the shifted times.
            ShiftTimes(shift);
            m_delayTime = newDelay;
            IUnitsConverterDelayed scans = m_metaData as IUnitsConverterDelayed;
            if (scans != null)
            {
                scans.CurrentDelayTime = newDelay;
            }
            m_hasChanged = true;
            return true;
        }

        /// <summary>Records the delay the times were read with (they are not shifted).</summary>
        internal void SetDelayTime(double delay)
        {
            // Nothing is shifted and the changed flag is left alone, because the points already
            // carry this delay.
            m_delayTime = delay;
            IUnitsConverterDelayed scans = m_metaData as IUnitsConverterDelayed;
            if (scans != null)
            {
                scans.CurrentDelayTime = delay;
            }
        }

        public bool AdjustToDelay(IPSetDeviceDelayInfo delayTimes)
        {
            IAcqDataSource source = m_description == null ? null : m_description.DataSource as IAcqDataSource;
            // Without delay settings, or a description whose data source is an acquisition source,
            // nothing changes and false is returned.
            if (delayTimes == null || source == null)
            {
                return false;
            }
            // The delay is looked up by the source's device type and number, then applied as a
            // normal delay change.
            return AdjustToDelay(delayTimes.GetDelay(source.DeviceType, source.DeviceNumber));
        }

        /// <summary>Adds shift to the times of the data.</summary>
        protected abstract void ShiftTimes(double shift);
        #endregion

        #region Units
        public IPSetUnits CreatePSetUnits()
        {
            PSetUnits units = new PSetUnits();
            return units;
        }

        public IPSetPrecision CreatePSetPrecision()
        {
            return new PSetPrecision();
        }

        /// <summary>Converts the container's X values (times) to the data's X unit.</summary>
        public void ConvertToXUnit(IConvertibleValueContainer valueContainer)
        {
            if (valueContainer == null)
            {
                return;
            }
            // A fresh units object is passed with the metadata as converter, and the container
            // does the conversion itself.
            PSetUnits units = new PSetUnits();
            valueContainer.ConvertUnits(units, m_metaData);
        }

        public virtual bool ConvertUnits(IPSetUnits units, IUnitsConverter converter)
        {
            return false;
        }

        public bool UpdatePrecision()
        {
            if (m_store == null)
            {
                return false;
            }
            // The precision is looked up from the store's X value type and unit. The store is
            // always updated, and the result only reports whether the type or digit count
            // differed.
            IPrecisionInfo precision = PrecisionLibrary.GetPrecision(m_store.DataUnits.XValueType, m_store.DataUnits.XUnit);
            bool changed = precision.PrecisionType != m_store.PrecisionType || precision.Digits != m_store.PrecisionDigits;
            m_store.PrecisionType = precision.PrecisionType;
            m_store.PrecisionDigits = precision.Digits;
            return changed;
        }

        public void Convert(DataUnit currentUnit, DataUnit newUnit, RangeCollection theCollection)
        {
            // All Convert and Interpolate overloads delegate to the acquisition metadata, which
            // maps values between units such as times and scan numbers.
            m_metaData.Convert(currentUnit, newUnit, theCollection);
        }

        public void Convert(DataUnit currentUnit, DataUnit newUnit, IRange theRange)
        {
            m_metaData.Convert(currentUnit, newUnit, theRange);
        }

        public void Convert(DataUnit oldUnit, DataUnit newUnit, long[] values)
        {
            m_metaData.Convert(oldUnit, newUnit, values);
        }

        public long Convert(DataUnit oldUnit, DataUnit newUnit, long value)
        {
            return m_metaData.Convert(oldUnit, newUnit, value);
        }

        public void Convert(DataUnit oldUnit, DataUnit newUnit, int[] values)
        {
            m_metaData.Convert(oldUnit, newUnit, values);
        }

        public int Convert(DataUnit oldUnit, DataUnit newUnit, int value)
        {
            return m_metaData.Convert(oldUnit, newUnit, value);
        }

        public void Convert(DataUnit oldUnit, DataUnit newUnit, double[] values)
        {
            m_metaData.Convert(oldUnit, newUnit, values);
        }

        public double Convert(DataUnit oldUnit, DataUnit newUnit, double value)
        {
            return m_metaData.Convert(oldUnit, newUnit, value);
        }

        public void Interpolate(DataUnit oldUnit, DataUnit newUnit, IRange rangeValue)
        {
            m_metaData.Interpolate(oldUnit, newUnit, rangeValue);
        }

        public void Interpolate(DataUnit oldUnit, DataUnit newUnit, double[] values)
        {
            m_metaData.Interpolate(oldUnit, newUnit, values);
        }

        public double Interpolate(DataUnit oldUnit, DataUnit newUnit, double value)
        {
            return m_metaData.Interpolate(oldUnit, newUnit, value);
        }
        #endregion

        #region Consistency
        /// <summary>
        /// This flag is only stored here; no member shown here reads it.
        /// </summary>
        public bool CheckingSuspended
        {
            get { return m_checkingSuspended; }
            set { m_checkingSuspended = value; }
        }

        public bool HasChanged
        {
            get { return m_hasChanged; }
        }

        public void MakeConsistent()
        {
            // Only the flag is cleared; no data is checked or changed.
            m_hasChanged = false;
        }
        #endregion

        #region Output
        /// <summary>Writes the points, one "x{delimitor}y" line each, after a title line.</summary>
        public void WriteFile(string filePath, string delimitor, bool appendData)
        {
            // When appendData is true the lines are added to an existing file; otherwise the file
            // is overwritten. The writer is disposed even if a write throws.
            using (StreamWriter writer = new StreamWriter(filePath, appendData))
            {
                // The title line starts with "#" and is quoted, for example #"+ESI TIC Scan
                // file.d".
                writer.WriteLine("#\"" + ToString() + "\"");
                for (int i = 0; i < Count; i++)
                {
                    // The "R" format with the invariant culture writes values that read back to
                    // the same double, with "." as the decimal separator whatever the machine's
                    // culture.
                    writer.WriteLine(m_store.GetX(i).ToString("R", CultureInfo.InvariantCulture) + delimitor
                        + m_store.GetY(i).ToString("R", CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>Writes the title and the points as XML.</summary>
        public void WriteXML(XmlWriter writer)
        {
            // The element is named after the runtime type, such as MassSpectrum, with one Point
            // child per point.
            writer.WriteStartElement(GetType().Name);
            writer.WriteAttributeString("title", Title);
            writer.WriteAttributeString("file", Title2);
            for (int i = 0; i < Count; i++)
            {
                writer.WriteStartElement("Point");
                writer.WriteAttributeString("x", m_store.GetX(i).ToString("R", CultureInfo.InvariantCulture));
                writer.WriteAttributeString("y", m_store.GetY(i).ToString("R", CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        #endregion

        #region Cloning
        public abstract IFXData Clone();

        /// <summary>
        /// The explicit interface versions route to the typed Clone, so every clone path ends in
        /// the derived copy constructor.
        /// </summary>
        IXYData IXYData.Clone()
        {
            return Clone();
        }
        #endregion
    }

    /// <summary>A chromatogram (time on X).</summary>
    [Serializable]
    public partial class Chromatogram : FXDataBase, IChromatogram
    {
        /// <summary>
        /// The default constructor gives the chromatogram an empty chromatogram description.
        /// </summary>
        public Chromatogram()
            : this(new ChromDescription())
        {
        }

        public Chromatogram(IChromDescription description)
            : base(description)
        {
        }

        public Chromatogram(Chromatogram source)
            : base(source)
        {
        }

        public new IChromDescription Description
        {
            get { return (IChromDescription)base.Description; }
        }

        public override bool CheckDescriptionType(IDescription description)
        {
            return description is IChromDescription;
        }

        protected override void ShiftTimes(double shift)
        {
            // Going through ArrayStore turns a store of another kind into an array store before
            // shifting.
            ArrayStore.ShiftX(shift);
            // An empty list stands in for a missing peak list, so the loop simply does nothing.
            // Peak centers, and the start and end of chromatogram peaks, move by the same shift as
            // the points so they stay on their peaks.
            foreach (IPeak peak in PeakList ?? new ChromPeakList<ChromPeak>())
            {
                peak.CenterX += shift;
                IChromPeak chromPeak = peak as IChromPeak;
                if (chromPeak != null)
                {
                    chromPeak.StartX += shift;
                    chromPeak.EndX += shift;
                }
            }
        }

        public override IFXData Clone()
        {
            return new Chromatogram(this);
        }

        IChromatogram IChromatogram.Clone()
        {
            return (IChromatogram)Clone();
        }
    }

    /// <summary>A chromatogram made from MS scans.</summary>
    [Serializable]
    public class MSChromatogram : Chromatogram, IMSChromatogram
    {
        private RangeCollection m_timeSegments;
        private bool m_xValuesAreTime = true;

        public MSChromatogram()
            : base(new MSChromDescription())
        {
        }

        public MSChromatogram(IMSChromDescription description)
            : base(description)
        {
        }

        public MSChromatogram(MSChromatogram source)
            : base(source)
        {
            // Time segments are cloned so the copy's segments can be edited on their own.
            m_timeSegments = source.m_timeSegments == null ? null : source.m_timeSegments.Clone();
            m_xValuesAreTime = source.m_xValuesAreTime;
        }

        public new IMSChromDescription Description
        {
            get { return (IMSChromDescription)base.Description; }
        }

        public RangeCollection TimeSegments
        {
            get { return m_timeSegments; }
            set { m_timeSegments = value; }
        }

        public bool XValuesAreTime
        {
            get { return m_xValuesAreTime; }
            set { m_xValuesAreTime = value; }
        }

        public override bool CheckDescriptionType(IDescription description)
        {
            return description is IMSChromDescription;
        }

        public override IFXData Clone()
        {
            return new MSChromatogram(this);
        }

        IMSChromatogram IMSChromatogram.Clone()
        {
            return (IMSChromatogram)Clone();
        }
    }

    /// <summary>A spectrum (e.g. a UV spectrum: wavelength on X).</summary>
    [Serializable]
    public class Spectrum : FXDataBase, ISpectrum
    {
        private bool m_background;

        public Spectrum()
            : this(new SpecDescription())
        {
        }

        public Spectrum(ISpecDescription description)
            : base(description)
        {
            DefaultDrawingMode = DrawingMode.Line;
        }

        public Spectrum(Spectrum source)
            : base(source)
        {
            m_background = source.m_background;
        }

        public new ISpecDescription Description
        {
            get { return (ISpecDescription)base.Description; }
        }

        public bool BkgrndIndicator
        {
            get { return m_background; }
            set { m_background = value; }
        }

        public override bool CheckDescriptionType(IDescription description)
        {
            return description is ISpecDescription;
        }

        /// <summary>Spectra keep their X; their acquisition time ranges move.</summary>
        protected override void ShiftTimes(double shift)
        {
            ISpecDescription description = Description;
            if (description == null)
            {
                return;
            }
            // A spectrum's X is not time, so only the acquisition time ranges move. For example, a
            // range of 1.0 to 1.2 with a shift of -0.3 becomes 0.7 to 0.9.
            for (int i = 0; i < description.AcqTimeRanges.Count; i++)
            {
                IRange range = description.AcqTimeRanges[i];
                range.Max += shift;
                range.Min += shift;
            }
            // An empty or missing overall range is left as it is.
            if (description.OverallAcqTimeRange != null && !description.OverallAcqTimeRange.IsEmpty())
            {
                description.OverallAcqTimeRange.Max += shift;
                description.OverallAcqTimeRange.Min += shift;
            }
        }

        public override IFXData Clone()
        {
            return new Spectrum(this);
        }

        ISpectrum ISpectrum.Clone()
        {
            return (ISpectrum)Clone();
        }
    }

    /// <summary>A mass spectrum (m/z on X).</summary>
    [Serializable]
    public class MassSpectrum : Spectrum, IMassSpectrum
    {
        private List<double> m_selectionIons = new List<double>();
        private IMSActualsInfo m_actuals;
        private int m_peakId;

        public MassSpectrum()
            : base(new MassSpecDescription())
        {
        }

        public MassSpectrum(IMassSpecDescription description)
            : base(description)
        {
            // Peak-detected spectra are drawn as sticks and all other storage modes as lines. This
            // reads description.MSDetails at once, so the description passed in must carry
            // details.
            DefaultDrawingMode = description.MSDetails.MSStorageMode == MSStorageMode.PeakDetectedSpectrum ? DrawingMode.Sticks : DrawingMode.Line;
        }

        public MassSpectrum(MassSpectrum source)
            : base(source)
        {
            // The selection ion list is copied into a new list, and the actuals are cloned, so the
            // copy does not share them with the source.
            m_selectionIons = source.m_selectionIons == null ? null : new List<double>(source.m_selectionIons);
            m_actuals = source.m_actuals == null ? null : (IMSActualsInfo)source.m_actuals.Clone();
            m_peakId = source.m_peakId;
        }

        public new IMassSpecDescription Description
        {
            get { return (IMassSpecDescription)base.Description; }
        }

        /// <summary>True unless the spectrum holds centroided peaks.</summary>
        public bool IsProfile
        {
            get
            {
                MSStorageMode mode = Description.MSDetails.MSStorageMode;
                return mode != MSStorageMode.PeakDetectedSpectrum;
            }
        }

        public List<double> SelectionIons
        {
            get { return m_selectionIons; }
            set { m_selectionIons = value; }
        }

        public IMSActualsInfo MSActualsInfo
        {
            get { return m_actuals; }
            set { m_actuals = value; }
        }

        public int PeakId
        {
            get { return m_peakId; }
            set { m_peakId = value; }
        }

        public override bool CheckDescriptionType(IDescription description)
        {
            return description is IMassSpecDescription;
        }

        /// <summary>True when other has the same polarity, MS stage and precursor (the two can be combined).</summary>
        public bool IsCompatible(IMassSpectrum other)
        {
            // Polarity and MS stage must match. For stage 2 and above, the first precursor centers
            // must differ by less than 0.01; for example 500.004 and 500.012 differ by 0.008 and
            // are compatible.
            if (other == null)
            {
                return false;
            }
            IMSDetails mine = Description.MSDetails;
            IMSDetails theirs = other.Description.MSDetails;
            if (mine.IonPolarity != theirs.IonPolarity || mine.MSStage != theirs.MSStage)
            {
                return false;
            }
            // The precursor is compared only when both spectra have one; if either has none,
            // matching polarity and stage are enough.
            if (mine.MSStage > 1 && mine.MZOfInterest.Count > 0 && theirs.MZOfInterest.Count > 0)
            {
                return Math.Abs(mine.MZOfInterest[0].Center - theirs.MZOfInterest[0].Center) < 0.01;
            }
            return true;
        }

        public IMassSpectrum CompatibleSpectrum(IMassSpectrum[] others)
        {
            if (others == null)
            {
                return null;
            }
            // Returns the first compatible spectrum in array order. Null entries are skipped
            // because IsCompatible returns false for null.
            foreach (IMassSpectrum other in others)
            {
                if (IsCompatible(other))
                {
                    return other;
                }
            }
            return null;
        }

        public void AssertIsCompatible(IMassSpectrum other)
        {
            if (!IsCompatible(other))
            {
                throw new ArgumentException("The spectra differ in polarity, MS level or precursor: " + ToString() + "; " + (other == null ? "null" : other.ToString()));
            }
        }

        /// <summary>Largest Y within margin of x.</summary>
        public double FindYMaxInXRange(double x, double margin)
        {
            // The window is inclusive at both ends: x = 100 with a margin of 0.5 searches 99.5 to
            // 100.5.
            return FindYMax(new MinMaxRange(x - margin, x + margin));
        }

        /// <summary>A centroided copy of the spectrum whose points are the peaks of its peak list.</summary>
        public static IMassSpectrum ReplaceXyDataWithPeakList(IMassSpectrum spectrum)
        {
            // Without a peak list the clone is returned unchanged, still in its original storage
            // mode.
            IMassSpectrum copy = spectrum.Clone();
            IPeakList peaks = spectrum.PeakList;
            if (peaks == null)
            {
                return copy;
            }
            // Each peak becomes one point, at its center with its height narrowed to float, in
            // peak list order.
            double[] x = new double[peaks.Count];
            float[] y = new float[peaks.Count];
            for (int i = 0; i < peaks.Count; i++)
            {
                x[i] = peaks[i].CenterX;
                y[i] = (float)peaks[i].Height;
            }
            // The units are cloned and the precision settings are copied, so the new points show
            // like the old ones.
            FXArrayStore store = new FXArrayStore(x, y, (IDataUnits)spectrum.DataUnits.Clone());
            store.PrecisionDigits = spectrum.XYStore.PrecisionDigits;
            store.PrecisionType = spectrum.XYStore.PrecisionType;
            copy.XYStore = store;
            // The clone is marked as peak detected and drawn as sticks, so IsProfile is false for
            // it.
            copy.Description.MSDetails.MSStorageMode = MSStorageMode.PeakDetectedSpectrum;
            copy.DefaultDrawingMode = DrawingMode.Sticks;
            return copy;
        }

        /// <summary>Orders descriptions by polarity, MS stage, precursor and collision energy.</summary>
        public static int Compare(IMassSpecDescription a, IMassSpecDescription b, bool ignoreCollisionEnergy)
        {
            // Keys are compared in order of priority, each used only when the keys before it are
            // equal.
            int c = a.MSDetails.IonPolarity.CompareTo(b.MSDetails.IonPolarity);
            if (c == 0)
            {
                c = a.MSDetails.MSStage.CompareTo(b.MSDetails.MSStage);
            }
            if (c == 0)
            {
                // A description without a precursor counts as precursor 0, so it sorts before any
                // real precursor.
                double pa = a.MSDetails.MZOfInterest.Count > 0 ? a.MSDetails.MZOfInterest[0].Center : 0;
                double pb = b.MSDetails.MZOfInterest.Count > 0 ? b.MSDetails.MZOfInterest[0].Center : 0;
                c = pa.CompareTo(pb);
            }
            if (c == 0 && !ignoreCollisionEnergy)
            {
                c = a.MSDetails.CollisionEnergy.CompareTo(b.MSDetails.CollisionEnergy);
            }
            return c;
        }

        /// <summary>The title without the compound label.</summary>
        public string CreateLongTitleWithoutCpdId()
        {
            return ToString();
        }

        public override IFXData Clone()
        {
            return new MassSpectrum(this);
        }

        IMassSpectrum IMassSpectrum.Clone()
        {
            return (IMassSpectrum)Clone();
        }
    }

    /// <summary>A time-of-flight mass spectrum.</summary>
    [Serializable]
    public class TofSpectrum : MassSpectrum, ITofSpectrum
    {
        private IPSetTofCalibration m_calibration;

        /// <summary>
        /// This chains to the default MassSpectrum constructor, so the spectrum starts with an
        /// empty mass spectrum description and no calibration.
        /// </summary>
        public TofSpectrum()
        {
        }

        public TofSpectrum(IMassSpecDescription description)
            : base(description)
        {
        }

        public TofSpectrum(TofSpectrum source)
            : base(source)
        {
            m_calibration = source.m_calibration == null ? null : source.m_calibration.Clone();
            // The species string is copied with the other fields.
            SpeciesForProductIonSpectra = source.SpeciesForProductIonSpectra;
        }

        public IPSetTofCalibration Calibration
        {
            get { return m_calibration; }
            set { m_calibration = value; }
        }

        /// <summary>Ion species assumed for product ion spectra.</summary>
        public string SpeciesForProductIonSpectra { get; set; }

        /// <summary>
        /// Applies a new calibration: each m/z goes back to its time of flight through the
        /// spectrum's calibration and forward to an m/z through the new one (the peak list's
        /// centers with it); the new calibration is kept.
        /// </summary>
        public void Recalibrate(IPSetTofCalibration calibration)
        {
            // A calibration that cannot convert between times and masses is ignored, and the
            // current calibration is kept.
            ITofTimeMassConverter newCal = calibration as ITofTimeMassConverter;
            if (newCal == null)
            {
                return;
            }
            // When no calibration is held yet, a default one maps the current m/z values back to
            // times.
            ITofTimeMassConverter oldCal = (m_calibration ?? new PSetTofCalibration()) as ITofTimeMassConverter;
            FXArrayStore store = ArrayStore;
            // Each m/z goes to a time through the old calibration and back to an m/z through the
            // new one; the Y values are kept as they are.
            double[] x = newCal.TimesToMasses(oldCal.MassesToTimes(store.GetXArray()));
            store.SetData(x, store.GetYArray(), x.Length, null);
            IPeakList peaks = PeakList;
            if (peaks != null)
            {
                foreach (IPeak peak in peaks)
                {
                    // Each peak center goes through the same round trip, one at a time, so the
                    // peaks stay on the recalibrated points.
                    peak.CenterX = newCal.TimesToMasses(oldCal.MassesToTimes(new double[] { peak.CenterX }))[0];
                }
            }
            // The calibration is stored as a clone, so later edits to the caller's object do not
            // reach this spectrum.
            m_calibration = calibration.Clone();
        }

        /// <summary>Puts a zero point just outside each run of points of a profile spectrum.</summary>
        public void ZeroFill()
        {
            FXArrayStore store = ArrayStore;
            double[] x = store.GetXArray();
            float[] y = store.GetYArray();
            // At least two points are needed to measure a spacing.
            if (x.Length < 2)
            {
                return;
            }
            List<double> step = new List<double>();
            for (int i = 1; i < x.Length; i++)
            {
                step.Add(x[i] - x[i - 1]);
            }
            step.Sort();
            // The typical spacing is the middle of the sorted steps, taking the upper middle when
            // the count is even. Example: x = 100.0, 100.1, 100.2, 105.0, 105.1 gives sorted steps
            // 0.1, 0.1, 0.1, 4.8; index 2 gives a spacing of 0.1.
            double spacing = step[step.Count / 2];
            List<double> nx = new List<double>();
            List<float> ny = new List<float>();
            for (int i = 0; i < x.Length; i++)
            {
                // A step longer than 2.5 spacings counts as a gap, and so do the first and last
                // points. In the example the threshold is 0.25, so the step from 100.2 to 105.0 is
                // a gap.
                bool gapBefore = i == 0 || x[i] - x[i - 1] > 2.5 * spacing;
                bool gapAfter = i == x.Length - 1 || x[i + 1] - x[i] > 2.5 * spacing;
                // Zeros are added only beside non-zero points, one spacing outside the run. The
                // example gains zero points at 99.9, 100.3, 104.9 and 105.2, and a run that
                // already ends at zero gets nothing.
                if (gapBefore && y[i] != 0)
                {
                    nx.Add(x[i] - spacing);
                    ny.Add(0f);
                }
                nx.Add(x[i]);
                ny.Add(y[i]);
                if (gapAfter && y[i] != 0)
                {
                    nx.Add(x[i] + spacing);
                    ny.Add(0f);
                }
            }
            // The filled arrays replace the store's data; the count grows by the number of zeros
            // added.
            store.SetData(nx.ToArray(), ny.ToArray(), nx.Count, null);
        }

        public override IFXData Clone()
        {
            return new TofSpectrum(this);
        }

        ITofSpectrum ITofSpectrum.Clone()
        {
            return (ITofSpectrum)Clone();
        }
    }
}
