using System;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.TofSpectra;
using Agilent.MassSpectrometry.IMS;
using Agilent.MassSpectrometry.MIDAC;
using Agilent.MassSpectrometry.Utility;
using Agilent.MassSpectrometry.Utility.Collections;
using Agilent.MassSpectrometry.Utility.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{

    /// <summary>
    /// General utilities for constructing in-memory .D objects from .IEF objects
    /// </summary>
    [CLSCompliant(false)]
    public static class IefImportUtilities
    {
        /// <summary>
        /// Builds a TOF spectrum from an IEF spectrum. The acquisition time range is required. The
        /// m/z and intensity arrays must be non-empty and the same length, because the first and
        /// last m/z are read without a check.
        /// </summary>
        public static ITofSpectrum MakeMassSpectrum(IIefMassSpectrum specData, IAcqMetaData acqMetaData)
        {
            double[] mzValues;
            float[] intensityValues;
            mzValues = specData.XArray;
            intensityValues = specData.YArray;
            IExtractDetailsMsSpec specDetails = specData.SpecDetails;

            // A spectrum with no acquisition time range gets rejected here, because otherwise the
            // overall time range below would stay at MaxValue..MinValue.
            if (specDetails.AcqTimeRanges == null || specDetails.AcqTimeRanges.Length == 0)
            {
                throw new System.Exception("input spectrum is missing RT range");
            }
            // Extract metadata from IIefMassSpectrum
            IonPolarity polarity = specDetails.IonPolarity;
            MSScanType scanType = specDetails.MsScanType;
            MSLevel msLevel = specDetails.MsLevel;
            MSStorageMode msStorageMode = specDetails.MsStorageMode;

            // Find overall min and max acquisition times
            double minTime = System.Double.MaxValue;
            double maxTime = System.Double.MinValue;
            foreach (IDoubleRange timeRange in specDetails.AcqTimeRanges)
            {
                if (timeRange.Min < minTime)
                {
                    minTime = timeRange.Min;
                }
                if (timeRange.Max > maxTime)
                {
                    maxTime = timeRange.Max;
                }
            }
            // This stays 0, so no compound number is ever added below.
            int compoundNumber = 0;
            // This scan finds the tallest point. On equal intensities the first one wins, because
            // the comparison is strict.
            double absoluteMax = System.Double.MinValue;
            double maxIntensityArrivalTime = 0;
            for (int index = 0; index < intensityValues.Length; index++)
            {
                if (intensityValues[index] > absoluteMax)
                {
                    absoluteMax = intensityValues[index];
                    // This records the m/z of the tallest point, not a time, despite the variable
                    // name.
                    maxIntensityArrivalTime = mzValues[index];
                }
            }

            ITofSpectrum spectrum = new TofSpectrum();

            // InstrumentId
            WtcCalibration calibration = specDetails.TofMassCalibration as WtcCalibration;
            spectrum.Calibration = calibration == null ? new PSetTofCalibration() : new PSetTofCalibration(calibration.A, calibration.T0);

            // StartNewSpectrum: no equivalent

            // BKgrndIndicator
            spectrum.BkgrndIndicator = false;

            // SamplingPeriod
            spectrum.SamplingPeriod = specDetails.TofBinWidth;

            // DefaultDrawingMode: AMDIS.NET does not do spectra yet, PeakChart does bars
            if (msStorageMode == MSStorageMode.ProfileSpectrum)
            {
                // Profile data is drawn as bars and peak-detected data as points.
                spectrum.DefaultDrawingMode = DrawingMode.bars;
            }
            else
            {
                spectrum.DefaultDrawingMode = DrawingMode.points;
            }

            spectrum.DefaultSuppressNegativeYValues = true;

            spectrum.PeakList = null;
            ((XYDataBase)spectrum).AcquisitionMetaData = acqMetaData;

            // NormalizationInfo
            INormalizationInfo normalizationInfo = spectrum.NormalizationInfo;
            normalizationInfo.NormalizationMode = NormalizationModes.None; //default
            // IEF spectra carry no scaling, so the factor is fixed at 1.0.
            normalizationInfo.ScaleFactor = 1.0;  //not present in IEF format.  All spectra are in absolute scaling.

            // The range can be null, so it is only cleared when it exists.
            if (normalizationInfo.XNormalizationRange != null)
            {
                normalizationInfo.XNormalizationRange.SetEmpty();
            }

            // prepare to write bulk of data (y values) into MidacSpectrum
            // we will use this to manipulate the MidacSpectrum contents
            IFXArrayStore arrayStore = spectrum.XYStore as IFXArrayStore;

            // we will also use this to manipulate XYDataStructures.IFXArrayStore's range, minimum, 
            // maximum, weighted average, etc.
            IXYStore xyStore = spectrum.XYStore;

            // Set a few key artifacts of XYStore
            xyStore.PrecisionDigits = 4;
            xyStore.PrecisionType = DisplayPrecisionType.Digits;
            IDataUnits dataUnits = new DataUnits();
            dataUnits.XValueType = DataValueType.MassToChargeRatio;
            dataUnits.XUnit = DataUnit.Thomson;
            dataUnits.YValueType = DataValueType.IntensityArb;
            dataUnits.YUnit = DataUnit.ArbitraryIntensityUnits;
            xyStore.DataUnits = dataUnits;
            xyStore.XSamplingType = XSamplingType.VaryingUnknownFrequency;

            // Give IFXArrayStore its X array, Y array, and XYRange together
            IMinMaxRange xyRange = new MinMaxRange(mzValues[0], mzValues[mzValues.Length - 1]);
            xyRange.DataUnit = xyStore.DataUnits.XUnit;
            xyRange.DataValueType = xyStore.DataUnits.XValueType;
            xyRange.PrecisionDigits = xyStore.PrecisionDigits;
            xyRange.PrecisionType = xyStore.PrecisionType;

            // The point count comes from the intensity array. The m/z array must be at least this
            // long.
            int numberOfMzValues = intensityValues.Length;
            float[] correctedIntensityValues = new float[numberOfMzValues];
            for (int i = 0; i < numberOfMzValues; i++)
            {
                // This copies into a fresh array so the store does not share the caller's
                // intensity array.
                correctedIntensityValues[i] = (float)intensityValues[i];
            }
            arrayStore.SetData(mzValues, correctedIntensityValues, numberOfMzValues, xyRange);

            // save parameter values for later when we write file
            IAcqDataSource dataSource = new AcqDataSource();
            dataSource.DataSourceType = DataSourceType.AcquisitionData;
            dataSource.DeviceNumber = 1;
            dataSource.DeviceType = DeviceType.MassSpecDetector;
            dataSource.SourcePath = specData.DataFilePath;

            /// <summary>
            /// Populates MSDetails based on TOF
            /// </summary>
            IMSDetails details = new MSDetails();
            // PlotOrPrint radix axis type not defined for mass spectra
            if (specDetails.NumCombinedSpectra > 1)
            {
                details.NumScanForExtractSpectrum = specDetails.NumCombinedSpectra;
            }
            else
            {
                details.NumScanForExtractSpectrum = 1;
            }

            // IonMode
            details.IonPolarity = polarity;
            // ScanType
            details.MSScanType = scanType;
            // MSLevel
            if (msLevel == MSLevel.MS2NonIsolated)
            {
                details.MSStage = 2;
            }
            else
            {
                details.MSStage = 1;  // MSLevel.MS1 or MSLevel.Unspecified
            }
            //StoreMode
            details.MSStorageMode = msStorageMode;

            // Make Spectrum Description
            IMassSpecDescription description = new MassSpecDescription();
            // Overall Time Range
            IRange timeRange1 = new MinMaxRange(minTime, maxTime);
            timeRange1.DataUnit = DataUnit.Minute;
            timeRange1.DataValueType = DataValueType.AcquisitionTime;
            description.OverallAcqTimeRange = timeRange1;
            // Time Range(s)
            RangeCollection timeRanges = new RangeCollection();
            timeRanges.DataValueType = DataValueType.AcquisitionTime;
            timeRanges.DataUnit = DataUnit.Minute;
            // The description keeps one merged time range rather than the original separate
            // ranges.
            timeRanges.Add(timeRange1.Clone());
            description.AcqTimeRanges = timeRanges;
            // FrameRegionShape
            description.FrameRegionShape = FrameRegionShape.Rectangle;

            // Drift Time Range
            if (specDetails.DriftTimeRanges != null && specDetails.DriftTimeRanges.Length > 0)
            {
                // This uses the same min/max envelope as the acquisition time, in microseconds. A
                // drift range and its region shape are set only when at least one range exists.
                double minDrift = System.Double.MaxValue;
                double maxDrift = System.Double.MinValue;
                foreach (IDoubleRange timeRange in specDetails.DriftTimeRanges)
                {
                    if (timeRange.Min < minDrift)
                    {
                        minDrift = timeRange.Min;
                    }
                    if (timeRange.Max > maxDrift)
                    {
                        maxDrift = timeRange.Max;
                    }
                }
                // The check holds whenever at least one range was present. It is kept as a guard
                // against an unset minimum.
                if (minDrift < System.Double.MaxValue)
                {
                    IRange driftTimeRange = new MinMaxRange(minDrift, maxDrift);
                    driftTimeRange.DataValueType = DataValueType.IDTAxis;
                    driftTimeRange.DataUnit = DataUnit.Microsecond;
                    driftTimeRange.PrecisionType = DisplayPrecisionType.Digits;
                    driftTimeRange.PrecisionDigits = 2;
                    description.DriftTimeRange = driftTimeRange;
                    // The extraction shape replaces the default Rectangle only when a drift range
                    // exists.
                    description.FrameRegionShape = specData.ExtractionRegionShape;
                }
            }

            // SpecDescription: SpecType, TimeRange, DataSource
            description.SpecType = SpecType.MS;
            description.MSDetails = details;
            description.DataSource = dataSource;

            // CompoundNumbers
            ICoreList<int> compoundNumbers = new CoreList<int>();
            if (compoundNumber > 0)
            {
                compoundNumbers.Add(compoundNumber);
            }

            // SourceTitle: unknown where this would be in the IEF data
            string title = description.DataSource.SourceTitle;

            // TagList: none for mass spectra

            // ProcessingHistory
            System.Collections.Generic.List<IFXData> input = new System.Collections.Generic.List<IFXData>();
            input.Add(spectrum);
            System.Collections.Generic.List<IParameterSet> parameterSet = new System.Collections.Generic.List<IParameterSet>();
            IAlgorithmInfo algorithmInfo = new AlgorithmInfo("IMS Import", "IEF", "1.0", "Agilent Technologies, Inc.", parameterSet);
            // The spectrum is both the history input and the output object, which records it as
            // produced by the import.
            XYProcessingHistory.CreateAndFillProcessingHistory(algorithmInfo, description, input, spectrum);

            // return the result
            return spectrum;
        }


        /// <summary>
        /// Builds an MS chromatogram from an IEF chromatogram. The time array must be non-empty and
        /// sorted ascending, because its first and last values form the X range.
        /// </summary>
        public static IChromatogram MakeChromatogram(IIefChromatogram chromData, IAcqMetaData acqMetaData)
        {
            double[] timeValues;
            float[] intensityValues;
            timeValues = chromData.XArray;
            intensityValues = chromData.YArray;
            IExtractDetailsMsChrom chromDetails = chromData.ChromDetails;

            IMSChromatogram chrom = new MSChromatogram();

            // XValuesAreTime
            chrom.XValuesAreTime = true;

            // StartNewSpectrum no equivalent

            // DefaultDrawingMode: AMDIS.NET does not do spectra yet, PeakChart does bars
            chrom.DefaultDrawingMode = DrawingMode.bars;

            // DefaultSuppressNegativeYValues: LCMSSPoints (i.e. PeakChart.XYData.PXYStore) do not have this
            chrom.DefaultSuppressNegativeYValues = true;

            // SamplingPeriod: unclear, can be calculated, but IEF data itself may not have this
            chrom.SamplingPeriod = 0.0;

            // PeakList: assume to be not present
            chrom.PeakList = null;
            ((XYDataBase)chrom).AcquisitionMetaData = acqMetaData;

            // NormalizationInfo
            INormalizationInfo normalizationInfo = chrom.NormalizationInfo;
            normalizationInfo.NormalizationMode = NormalizationModes.None; //default
            normalizationInfo.ScaleFactor = 1.0;  //not present in IEF format.  All spectra are in absolute scaling.
            if (normalizationInfo.XNormalizationRange != null)
            {
                normalizationInfo.XNormalizationRange.SetEmpty();
            }

            // prepare to write bulk of data (y values) into MidacSpectrum
            // we will use this to manipulate the MidacSpectrum contents
            IFXArrayStore arrayStore = chrom.XYStore as IFXArrayStore;

            // we will also use this to manipulate XYDataStructures.IFXArrayStore's range, minimum, 
            // maximum, weighted average, etc.
            IXYStore xyStore = chrom.XYStore;

            // Set a few key artifacts of XYStore

            // The actual value may not match, though, since the units of the "XYRange" won't exist until we work that part out below.
            xyStore.PrecisionDigits = PrecisionLibrary.GetPrecisionDigits(DataValueType.RetentionTime, DataUnit.Minute);
            xyStore.PrecisionType = DisplayPrecisionType.Digits;
            IDataUnits dataUnits = new DataUnits();
            dataUnits.XValueType = DataValueType.RetentionTime;
            dataUnits.XUnit = DataUnit.Minute;
            dataUnits.YValueType = DataValueType.IntensityArb;
            dataUnits.YUnit = DataUnit.ArbitraryIntensityUnits;
            xyStore.DataUnits = dataUnits;
            xyStore.XSamplingType = XSamplingType.VaryingUnknownFrequency;


            // Give IFXArrayStore its X array, Y array, and XYRange together
            IMinMaxRange xyRange = new MinMaxRange(timeValues[0], timeValues[timeValues.Length - 1]);
            xyRange.DataUnit = xyStore.DataUnits.XUnit;
            xyRange.DataValueType = xyStore.DataUnits.XValueType;
            xyRange.PrecisionDigits = xyStore.PrecisionDigits;
            xyRange.PrecisionType = xyStore.PrecisionType;
            // The intensity array is passed directly, without a copy, so the store may share the
            // caller's array.
            arrayStore.SetData(timeValues, intensityValues, timeValues.Length, xyRange);


            IonPolarity ionPolarity = chromDetails.IonPolarity;
            ChromType cType = chromData.ChromType;

            // Extract a few details for primary display
            // SampleID
            int useSampleIndex = 0; //1-based ifile sequence number.

            // save parameter values for later when we write file
            IAcqDataSource dataSource = new AcqDataSource();
            dataSource.DataSourceType = DataSourceType.AcquisitionData;
            dataSource.DeviceNumber = 1;
            dataSource.DeviceType = DeviceType.MassSpecDetector;
            dataSource.SourcePath = chromData.DataFilePath;

            /// <summary>
            /// Populates MSDetails based on TOF
            /// </summary>
            IMSDetails details = new MSDetails();
            // PlotOrPrint radix axis type not defined for mass chromatograms
            // IonMode
            details.IonPolarity = ionPolarity;
            // ScanType
            details.MSScanType = MSScanType.Scan;
            details.MSStage = 1;

            // An unspecified storage mode is reported as peak-detected.
            if (chromDetails.MsStorageMode == MSStorageMode.Unspecified)
            {
                details.MSStorageMode = MSStorageMode.PeakDetectedSpectrum;
            }
            else
            {
                details.MSStorageMode = chromDetails.MsStorageMode;
            }

            // Make Chrom Description
            IMSChromDescription chromDescription = new MSChromDescription();
            chromDescription.ChromType = cType;
            chromDescription.MSDetails = details;


            #region MzExclusionRanges

            // The flag stays false even when exclusion ranges are added as signal ranges below.
            chromDescription.MzRegionsWereExcluded = false;

            chromDescription.ReferenceRange = new MinMaxRange();
            ((IUnitsAndPrecision)chromDescription.ReferenceRange).DataValueType = DataValueType.MassToChargeRatio;
            ((IUnitsAndPrecision)chromDescription.ReferenceRange).DataUnit = DataUnit.Thomson;

            chromDescription.SignalRanges = new RangeCollection();
            chromDescription.SignalRanges.DataValueType = DataValueType.MassToChargeRatio;
            chromDescription.SignalRanges.DataUnit = DataUnit.Thomson;
            chromDescription.SignalRanges.PrecisionType = DisplayPrecisionType.Digits;
            chromDescription.SignalRanges.PrecisionDigits = PrecisionLibrary.GetPrecisionDigits(DataValueType.MassToChargeRatio, DataUnit.Thomson);

            // MzExcludes

            if (chromDetails.MzExclusionRanges  != null)
            {
                IRange exlMzWindow;
                foreach (IDoubleRange inclMzWindow in chromDetails.MzExclusionRanges)
                {
                    exlMzWindow = null;

                    // A zero-width window becomes a center/width range at its single m/z. Any
                    // other window becomes a min/max range.
                    if (inclMzWindow.IsZeroWidth)
                    {
                        exlMzWindow = new CenterWidthRange(inclMzWindow.Min, 0.0);
                    }
                    else
                    {
                        exlMzWindow = new MinMaxRange(inclMzWindow.Min, inclMzWindow.Max);
                    }

                    ((IUnitsAndPrecision)exlMzWindow).DataValueType = DataValueType.MassToChargeRatio;
                    ((IUnitsAndPrecision)exlMzWindow).DataUnit = DataUnit.Thomson;
                    ((IUnitsAndPrecision)exlMzWindow).PrecisionType = DisplayPrecisionType.Digits;
                    ((IUnitsAndPrecision)exlMzWindow).PrecisionDigits = PrecisionLibrary.GetPrecisionDigits(DataValueType.MassToChargeRatio, DataUnit.Thomson);

                    chromDescription.SignalRanges.Add(exlMzWindow);
                }
            }

            #endregion
            

            #region Drift Range
            chromDescription.FrameRegionShape = FrameRegionShape.Rectangle;

            // Drift Time Range
            if (chromDetails.DriftTimeRanges != null &&
                chromDetails.DriftTimeRanges.Length > 0)
            {
                // The drift range is the envelope of all drift ranges, in microseconds. The region
                // shape is taken from the data only when a drift range exists.
                double minDrift = System.Double.MaxValue;
                double maxDrift = System.Double.MinValue;
                foreach (IDoubleRange timeRange in chromDetails.DriftTimeRanges)
                {
                    if (timeRange.Min < minDrift)
                    {
                        minDrift = timeRange.Min;
                    }
                    if (timeRange.Max > maxDrift)
                    {
                        maxDrift = timeRange.Max;
                    }
                }
                if (minDrift < System.Double.MaxValue)
                {
                    IRange driftTimeRange = new MinMaxRange(minDrift, maxDrift);
                    driftTimeRange.DataValueType = DataValueType.IDTAxis;
                    driftTimeRange.DataUnit = DataUnit.Microsecond;
                    driftTimeRange.PrecisionType = DisplayPrecisionType.Digits;
                    driftTimeRange.PrecisionDigits = PrecisionLibrary.GetPrecisionDigits(DataValueType.IDTAxis, DataUnit.Microsecond);
                    chromDescription.DriftTimeRange = driftTimeRange;
                    chromDescription.FrameRegionShape = chromData.ExtractionRegionShape;
                }
            }
            #endregion


            // chromDescription: SpecType, TimeRange, MSDetails, DataSource
            chromDescription.DataSource = dataSource;

            // TagList: none for chromatograms
            // Compound ID: not stored in the chrom data object, the caller must set it.
            // Fill in CompoundNums for use by certain clients and algorithms 
            ICoreList<int> compoundNumbers = new CoreList<int>();
            if (useSampleIndex > 0)
            {
                compoundNumbers.Add(useSampleIndex);
                chromDescription.CompoundNumbers = compoundNumbers;
            }

            // ProcessingHistory
            System.Collections.Generic.List<IFXData> input = new System.Collections.Generic.List<IFXData>();
            input.Add(chrom);
            System.Collections.Generic.List<IParameterSet> parameterSet = new System.Collections.Generic.List<IParameterSet>();
            // Unlike spectra, chromatograms record "IMS Extract" with an empty second field.
            IAlgorithmInfo algorithmInfo = new AlgorithmInfo("IMS Extract", "", "1.0", "Agilent Technologies, Inc.", parameterSet);

            XYProcessingHistory.CreateAndFillProcessingHistory(algorithmInfo, chromDescription, input, chrom);

            // return the result
            return chrom;
        }
    }
}
