using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Stores and limits
    /// <summary>Units of the X and Y values of a data object.</summary>
    public interface IDataUnits : ICloneable
    {
        DataValueType XValueType { get; set; }

        DataUnit XUnit { get; set; }

        DataValueType YValueType { get; set; }

        DataUnit YUnit { get; set; }
    }

    /// <summary>Extent of the points of a data object.</summary>
    public interface IXYLimits
    {
        /// <summary>Number of points.</summary>
        int Count { get; }

        double XMin { get; }

        double XMax { get; }

        double YMin { get; }

        double YMax { get; }

        /// <summary>X of the largest Y.</summary>
        double XAtMaxY { get; }

        /// <summary>Range the data was acquired over (the points' X range when not known).</summary>
        double MeasuredXMin { get; }

        double MeasuredXMax { get; }
    }

    /// <summary>Extent of the points of a chromatogram or spectrum.</summary>
    public interface IFXLimits : IXYLimits, ICloneable
    {
    }

    /// <summary>The points of a data object, with their units and display precision.</summary>
    public interface IXYStore
    {
        IDataUnits DataUnits { get; set; }

        int PrecisionDigits { get; set; }

        DisplayPrecisionType PrecisionType { get; set; }

        XSamplingType XSamplingType { get; set; }
    }

    /// <summary>The points of a chromatogram or spectrum, X ascending.</summary>
    public interface IFXStore : IXYStore, ICloneable
    {
        IFXLimits Limits { get; }

        int Count { get; }

        double GetX(int index);

        double GetY(int index);

        void GetPoint(int index, out double x, out double y);

        /// <summary>Index of the point closest to x.</summary>
        int IndexAtX(double x);

        /// <summary>Index of a point near x, chosen as the closest type says.</summary>
        int IndexAtX(double x, ClosestType closestType);

        int YMaxIndex { get; }

        int YMinIndex { get; }

        int IndexOfMaximumY(int startIndex, int endIndex);

        /// <summary>Index of the highest point whose X lies in [startX, endX], -1 when none.</summary>
        int IndexOfMaximumY(double startX, double endX);

        IUnitsAndPrecision XUnitsAndPrecision { get; }

        IUnitsAndPrecision YUnitsAndPrecision { get; }

        /// <summary>Accumulation (dwell) time of the scan behind a point, 0 when not known.</summary>
        double GetAccumulationTime(int index);
    }

    /// <summary>A store holding its points in arrays.</summary>
    public interface IFXArrayStore : IFXStore
    {
        double[] GetXArray();

        float[] GetYArray();

        /// <summary>Replaces the points (the first count of each array); measuredRange may be null.</summary>
        void SetData(double[] x, float[] y, int count, IMinMaxRange measuredRange);
    }
    #endregion

    #region Descriptions
    /// <summary>Where data came from.</summary>
    public interface IDataSource : ICloneable
    {
        DataSourceType DataSourceType { get; set; }

        /// <summary>Path of the data file.</summary>
        string SourcePath { get; set; }

        /// <summary>Short title (the data file name).</summary>
        string SourceTitle { get; }
    }

    /// <summary>Acquired data: the data file and the device that recorded it.</summary>
    public interface IAcqDataSource : IDataSource
    {
        DeviceType DeviceType { get; set; }

        int DeviceNumber { get; set; }

        string DeviceName { get; set; }

        /// <summary>Name of the signal (non-MS data).</summary>
        string SignalName { get; set; }
    }

    /// <summary>What a data object is.</summary>
    public interface IDescription : ICloneable
    {
        IDataSource DataSource { get; set; }

        CpdMiningAlgorithm CpdMiningAlgorithm { get; set; }
    }

    /// <summary>What a chromatogram is.</summary>
    public interface IChromDescription : IDescription
    {
        ChromType ChromType { get; set; }

        ChromSubType ChromSubType { get; set; }

        bool IsUVChromatogram();
    }

    /// <summary>The MS acquisition settings behind MS data.</summary>
    public interface IMSDetails : ICloneable
    {
        MSScanType MSScanType { get; set; }

        IonPolarity IonPolarity { get; set; }

        IonizationMode IonizationMode { get; set; }

        /// <summary>1 for MS, 2 for MS/MS.</summary>
        int MSStage { get; set; }

        MSStorageMode MSStorageMode { get; set; }

        /// <summary>Precursor m/z values (MS/MS).</summary>
        RangeCollection MZOfInterest { get; set; }

        double CollisionEnergy { get; set; }

        bool CollisionEnergyIsDynamic { get; set; }

        bool IsCollisionEnergyFromAcqMethod { get; set; }

        double FragmentorVoltage { get; set; }

        bool IsFragmentorVoltageFromAcqMethod { get; set; }

        int ChargeState { get; set; }

        int ScanID { get; set; }

        int ParentScanID { get; set; }

        bool IsPrimary { get; set; }

        int FragmentationMode { get; set; }

        /// <summary>True when the spectrum was read for one collision energy (the request filtered on it).</summary>
        bool FilteredOnCollisionEnergy { get; set; }

        new IMSDetails Clone();

        /// <summary>Number of scans a spectrum was made of.</summary>
        int NumScanForExtractSpectrum { get; set; }
    }

    /// <summary>What an MS chromatogram is.</summary>
    public interface IMSChromDescription : IChromDescription
    {
        IMSDetails MSDetails { get; set; }

        /// <summary>m/z ranges of an extracted ion chromatogram.</summary>
        RangeCollection SignalRanges { get; set; }

        IRange ReferenceRange { get; set; }

        /// <summary>Retention time range the scans were taken from.</summary>
        IRange ScanRange { get; set; }

        IRange ScanSegmentNumber { get; set; }

        IRange TimeSegmentNumber { get; set; }

        IRange DriftTimeRange { get; set; }

        FrameRegionShape FrameRegionShape { get; set; }

        bool IsCycleSummed { get; set; }

        bool MzRegionsWereExcluded { get; set; }

        ICoreList<int> CompoundNumbers { get; set; }
    }

    /// <summary>What a spectrum is.</summary>
    public interface ISpecDescription : IDescription
    {
        SpecType SpecType { get; set; }

        SpecSubType SpecSubType { get; set; }

        /// <summary>Retention time ranges the spectrum was taken from.</summary>
        RangeCollection AcqTimeRanges { get; set; }

        /// <summary>From the first to the last acquisition time range.</summary>
        IRange OverallAcqTimeRange { get; set; }
    }

    /// <summary>What a mass spectrum is.</summary>
    public interface IMassSpecDescription : ISpecDescription
    {
        IMSDetails MSDetails { get; set; }

        int CompoundNumber { get; set; }

        FrameRegionShape FrameRegionShape { get; set; }

        IRange DriftTimeRange { get; set; }
    }
    #endregion

    #region Processing history, normalization, noise, metadata
    /// <summary>An algorithm run on data, with the parameter sets it used.</summary>
    public interface IAlgorithmInfo : ICloneable
    {
        string Name { get; }

        string VariationName { get; }

        string Version { get; }

        string Author { get; }

        List<IParameterSet> ParameterSets { get; }
    }

    /// <summary>
    /// How a data object was made: the algorithm of the last step and the histories of its
    /// operands, down to the data file (a node without algorithm, holding the description).
    /// </summary>
    public interface IXYProcessingHistory : ICloneable
    {
        IAlgorithmInfo AlgorithmInfo { get; }

        /// <summary>The description of the data the history leads to.</summary>
        IDescription Description { get; set; }

        IXYProcessingHistory FirstOperandProcessingHistory { get; }

        IXYProcessingHistory SecondOperandProcessingHistory { get; }

        /// <summary>A step that adds information (e.g. peaks) without changing the points.</summary>
        bool InfoOnly { get; set; }

        /// <summary>Adds the info-only step infoNode on top of target (a history of the same data).</summary>
        void CopyInfoNode(IXYProcessingHistory infoNode, IXYProcessingHistory target);
    }

    /// <summary>How a data object's Y values are scaled for display.</summary>
    public interface INormalizationInfo : ICloneable
    {
        NormalizationModes NormalizationMode { get; set; }

        /// <summary>Displayed Y = (Y - YOffset) * ScaleFactor.</summary>
        double ScaleFactor { get; set; }

        double YOffset { get; set; }

        /// <summary>X range the largest Y is taken from (empty: all).</summary>
        IRange XNormalizationRange { get; set; }

        /// <summary>Largest Y the scale factor was computed from.</summary>
        double YMax { get; set; }
    }

    /// <summary>Noise found in a data object.</summary>
    public interface INoiseResult : ICloneable
    {
        /// <summary>X ranges the noise was measured in.</summary>
        RangeCollection NoiseRegions { get; set; }

        double NoiseValue { get; set; }

        /// <summary>How the noise was measured (RMS, peak to peak...; None: not measured).</summary>
        NoiseType SignalType { get; set; }

        /// <summary>The peak value the signal-to-noise ratios relate (e.g. height).</summary>
        ResultAttribute SignalAttribute { get; set; }
    }

    /// <summary>Scan times and base peaks of the scans behind a data object; converts time units.</summary>
    public interface IAcqMetaData : IUnitsConverter
    {
        /// <summary>Number of scans.</summary>
        int Count { get; }

        /// <summary>Retention time of a scan (minutes).</summary>
        double GetRT(int index);

        int GetClosestIndexAtRT(double rt);

        /// <summary>Base peak m/z of a scan.</summary>
        double GetBPM(int index);

        /// <summary>Replaces the scans: times and base peak m/z values.</summary>
        void SetData(double[] retentionTimes, double[] basePeakMz, int count);
    }

    /// <summary>MS actuals (instrument readings) that go with a spectrum.</summary>
    public interface IMSActualsInfo : ICloneable
    {
        DataSet MSActuals { get; }
    }

    /// <summary>A data object whose times can follow a device delay.</summary>
    public interface IDelayTimeContainer
    {
        bool AdjustToDelay(double newDelay);

        bool AdjustToDelay(IPSetDeviceDelayInfo delayTimes);
    }
    #endregion

    #region Data objects
    /// <summary>A plottable set of X-Y points.</summary>
    public partial interface IXYData
    {
        IXYStore XYStore { get; set; }

        IXYLimits Limits { get; }

        int Count { get; }

        string Title { get; }

        string Compoundlabel { get; set; }

        IDataUnits DataUnits { get; set; }

        IUnitsAndPrecision XUnitsAndPrecision { get; }

        IUnitsAndPrecision YUnitsAndPrecision { get; }

        IAcqMetaData AcquisitionMetaData { get; }

        INormalizationInfo NormalizationInfo { get; }

        DrawingMode DefaultDrawingMode { get; set; }

        bool DefaultSuppressNegativeYValues { get; set; }

        IXYData Clone();

        void CopyNormalizationInfoFrom(INormalizationInfo info);

        void ConvertToXUnit(IConvertibleValueContainer valueContainer);

        IPSetPrecision CreatePSetPrecision();

        IPSetUnits CreatePSetUnits();

        /// <summary>Writes the points as delimited text.</summary>
        void WriteFile(string filePath, string delimitor, bool appendData);

        void WriteXML(XmlWriter writer);
    }

    /// <summary>A chromatogram or spectrum with its description, history and results.</summary>
    public interface IFXData : IXYData, IConsistency, IConvertibleValueContainer, IUnitsConverter
    {
        new IFXStore XYStore { get; set; }

        new IFXLimits Limits { get; }

        IDescription Description { get; }

        IXYProcessingHistory XYProcessingHistory { get; set; }

        IResultList ResultList { get; set; }

        /// <summary>The peak list among the results (null when none).</summary>
        IPeakList PeakList { get; set; }

        INoiseResult NoiseResult { get; set; }

        double DelayTime { get; set; }

        double SamplingPeriod { get; set; }

        /// <summary>Second line of the title (the data file).</summary>
        string Title2 { get; }

        /// <summary>True when made by the program rather than read from a file.</summary>
        bool Manufactured { get; }

        new IFXData Clone();

        bool CheckDescriptionType(IDescription description);

        bool ClearResults();

        void RemoveCompoundInformation();

        /// <summary>Largest Y above the baseline of the peaks (or of the points) in range (null: all).</summary>
        double FindBaselineAdjustedYMax(IRange range);

        bool XOfMaximumInRange(IRange range, out double xValue);
    }

    /// <summary>A chromatogram.</summary>
    public interface IChromatogram : IFXData
    {
        new IChromDescription Description { get; }

        new IChromatogram Clone();
    }

    /// <summary>A chromatogram made from MS scans.</summary>
    public interface IMSChromatogram : IChromatogram
    {
        new IMSChromDescription Description { get; }

        new IMSChromatogram Clone();

        /// <summary>Retention time ranges of the acquisition's time segments.</summary>
        RangeCollection TimeSegments { get; }

        bool XValuesAreTime { get; set; }
    }

    /// <summary>A spectrum.</summary>
    public interface ISpectrum : IFXData
    {
        new ISpecDescription Description { get; }

        new ISpectrum Clone();

        /// <summary>True for a spectrum set as background.</summary>
        bool BkgrndIndicator { get; set; }
    }

    /// <summary>A mass spectrum.</summary>
    public interface IMassSpectrum : ISpectrum
    {
        new IMassSpecDescription Description { get; }

        new IMassSpectrum Clone();

        /// <summary>True for profile points, false for centroided peaks.</summary>
        bool IsProfile { get; }

        /// <summary>m/z values selected by the user.</summary>
        List<double> SelectionIons { get; set; }

        IMSActualsInfo MSActualsInfo { get; set; }

        int PeakId { get; set; }

        /// <summary>The first of the others whose description allows subtracting it from this one (null: none).</summary>
        IMassSpectrum CompatibleSpectrum(IMassSpectrum[] others);

        /// <summary>Throws when other can't be combined with this spectrum.</summary>
        void AssertIsCompatible(IMassSpectrum other);
    }

    /// <summary>A time-of-flight mass spectrum, which can be recalibrated.</summary>
    public interface ITofSpectrum : IMassSpectrum
    {
        new ITofSpectrum Clone();

        IPSetTofCalibration Calibration { get; set; }

        void Recalibrate(IPSetTofCalibration calibration);

        /// <summary>Adds zero points on both sides of every peak of a profile spectrum.</summary>
        void ZeroFill();
    }

    /// <summary>Makes a list of data objects.</summary>
    public interface ICreateFXDataList
    {
        ICoreList<IFXData> CreateFXCoreList();
    }
    #endregion
}
