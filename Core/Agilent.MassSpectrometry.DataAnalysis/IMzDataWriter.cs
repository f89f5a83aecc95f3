using System.Collections;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Writes spectra to a PSI mzData file: BeginDataWriting (header and description), one
    /// WriteToMzDataFormat per spectrum, EndDataWriting; ValidateFile checks a file against the
    /// mzData schema.
    /// </summary>
    public interface IMzDataWriter
    {
        void BeginDataWriting(string strXmlFileName, string dataFileName, string assemblyName, string assemblyVersion,
            string fileTypeVersion, DataTable sampleDataTable, bool isDeisotoped, bool isChargeStateAssigned, int peakThreshold,
            MSStorageMode storageMode, IMSDetails msdetails, double samplingPeriod, long spectrumCount, DeviceType devType);

        void WriteToMzDataFormat(XSamplingType samplingType, IRange specTimeRange, IMSDetails msDetails, double[] xArray, float[] yArray,
            ref Hashtable scanIdToSpecIdMap);

        void WriteToMzDataFormat(XSamplingType samplingType, IRange specTimeRange, IMSDetails msDetails, IPeakList peakList,
            ref Hashtable scanIdToSpecIdMap);

        void EndDataWriting();

        void ValidateFile(string mzDataFile);
    }
}
