/*
 * Groups fixed string names in one sealed class of public constants: the captions of worklist
 * table columns, the recognised sample type values, and a few further names. Because they are
 * const, each value is copied into every caller at compile time, so a changed value reaches other
 * assemblies only once they are rebuilt.
 */
using System;

public sealed class SharedWorklistStrings
{
    /* WORKLIST TABLE COLUMN NAMES */
    public const string SampleID = "Sample ID";
    public const string SampleName = "Sample Name";
    public const string RackCode = "Rack Code";
    public const string RackPosition = "Rack Position";
    public const string PlateCode = "Plate Code";
    public const string PlatePosition = "Plate Position";
    public const string SamplePosition = "Sample Position";
    /// <summary>
    /// Some values differ from the constant names. For example, AcqMethod holds "Method" and
    /// Description holds "Comment", so match on the value rather than the name.
    /// </summary>
    public const string AcqMethod = "Method";
    public const string DAMethod = "Override DA Method";
    public const string DataFileName = "Data File";
    public const string SampleType = "Sample Type";
    public const string MethodExecutionType = "Method Type";
    public const string BalanceType = "Balance Override";
    /// <summary>
    /// The value contains the micro sign (µ), so a comparison only succeeds against text that uses
    /// that same character.
    /// </summary>
    public const string InjectionVolume = "Inj Vol (µl)";
    public const string EquilibrationTime = "Equilib Time (min)";
    public const string DilutionFactor = "Dilution";
    public const string WeightPerVolume = "Wt/Vol";
    public const string Description = "Comment";
    public const string Barcode = "Barcode";
    public const string Reserved1 = "Reserved1";
    public const string Reserved2 = "Reserved2";
    public const string Reserved3 = "Reserved3";
    public const string Reserved4 = "Reserved4";
    public const string Reserved5 = "Reserved5";
    public const string Reserved6 = "Reserved6";
    public const string CalibLevelName = "Level Name";
    public const string UserName = "User Name";
    public const string SampleAmount = "Sample Amount";
    public const string ExpectedBarcode = "Expected Barcode";
    public const string ISTDDilution = "ISTD Dilution";
    public const string SamplingDateTime = "Sampling Date Time";
    public const string TotalSampleAmount = "Total Sample Amount";
    public const string UserDefined = "User Defined";
    /// <summary>
    /// The last three column values here have no spaces, unlike the captions above.
    /// </summary>
    public const string AcqTime = "AcqTime";
    public const string SampleLockedRunMode = "SampleLockedRunMode";
    public const string RunCompletedFlag = "RunCompletedFlag";

    /* SAMPLE TYPE VALUES */
    public const string strSample = "Sample";
    /// <summary>
    /// Values for the Sample Type column, listed after strSample.
    /// </summary>
    public const string strCalibration = "Calibration";
    public const string strQC = "QC";
    public const string strBlank = "Blank";
    public const string strDoubleBlank = "DoubleBlank";
    public const string strMatrix = "Matrix";
    public const string strMatrixDup = "MatrixDup";
    public const string strMatrixBlank = "MatrixBlank";
    public const string strConCal = "ConCal";
    public const string strTuneCheck = "TuneCheck";
    public const string strResponseCheck = "ResponseCheck";

    public const string OperatorName = "OperatorName";
    public const string InstrumentName = "InstrumentName";
    /// <summary>
    /// The value reads "CombinedExportOutputFile", not the constant's name.
    /// </summary>
    public const string CombinedReportOutputFile = "CombinedExportOutputFile";
}
