// ############ This file contains the DA specific strings used in CSV export ####################
namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Holds the labels and section markers for a CSV layout built from angle-bracket tag sections:
  /// title, data source, sample information, filters and spectra information. Each section has a
  /// matching _Start and _End tag.
  /// </summary>
  public static class CSVExportStringConstants
  {
    /// <summary>
    /// A dash marks a filter that is not in use, as the Title2 line tells the reader of the file.
    /// </summary>
    public const string NoData = "-";

    public const string TitleSection_Start = "<Title>";
    public const string Title1 = "Exporting Mass Hunter Data File into CSV format";
    public const string Title2 = "Please note that when export filters are not used it is marked as (-)";
    public const string TitleSection_End = "</Title>";

    public const string DataSourceSection_Start = "<Data source>";
    public const string DataFileName = "Data file name";
    public const string AcquiredDateTime = "Acquired Date/Time";
    public const string DataSourceSection_End = "</Data source>";

    public const string SampleInfoSection_Start = "<Sample information>";
    public const string SampleInfoSection_End = "</Sample information>";

    public const string FilterSection_Start = "<Filters>";
    public const string MSLevel = "MS level";
    public const string TimeRange = "Time range ('Start time' 'End time')";
    public const string MassRange = "Mass range ('First mass' 'Last mass')";
    public const string ProfileData = "Profile";
    public const string PeakData = "Peak";
    /// <summary>
    /// "All" is the value the MaximumNumberOfPeaks label names for the case where there is no
    /// limit.
    /// </summary>
    public const string AllPeaks = "All";
    public const string StorageType = "Profile data storage type";
    public const string ProfileAbsThreshold = "Profile absolute threshold";
    public const string PeakAbsThreshold = "Peak absolute threshold";
    public const string PeakRelativeThreshold = "Peak relative threshold";
    public const string MaximumNumberOfPeaks = "Maximum number of peaks ('All' if no limit)";
    public const string FilterSection_End = "</Filters>";

    public const string SpectraInfoSection_Start = "<Spectra information>";
    public const string SpectraTitle = "Title";
    public const string NumberOfSpectra = "Number of spectra";
    public const string SpectraNumber = "Spectra #";
    public const string RetentionTime = "Retention time";
    public const string Period = "Period";
    public const string Experiment = "Experiment";
    public const string Polarity = "Polarity";
    public const string ScanType = "Scan type";
    public const string IonizationMode = "Ionization mode";
    public const string SaturationThreshold = "Saturation threshold";
    public const string FragmentorVoltage = "Fragmentor voltage";
    public const string CollisionEnergy = "Collision energy";
    /// <summary>
    /// The label uses the same dash as NoData to mark an MS1 spectrum that has no precursor.
    /// </summary>
    public const string PrecursorIon = "Precursor ion (or '-' for MS1)";
    public const string SpectraMassRange = "Mass range (First mass - Last Mass)";
    public const string NumberOfDataPoints = "Number of data points";
    public const string Mass1 = "Mass 1";
    public const string Mass2 = "Mass 2";
    public const string MassN = "Mass N";
    public const string Abundance1 = "Abundance 1";
    public const string Abundance2 = "Abundance 2";
    public const string AbundanceN = "Abundance N";
   
    /// <summary>
    /// Five dots stand for the remaining mass and abundance columns after the numbered ones.
    /// </summary>
    public const string ExtentMassAbundanceRange = ".....";
    public const string SpectraInfoSection_End = "</Spectra information>";
  
  }
}

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Holds the labels for the TOF layout, which uses square-bracket section markers and has no
  /// closing tags. The values equal the literal text that TOFCSVExport writes.
  /// </summary>
  public static class TOFCSVExportStringConstants
  {
    /// <summary>
    /// This is empty rather than a dash, which matches the blank cells TOFCSVExport writes for
    /// unused filters.
    /// </summary>
    public const string NoData = "";
    public const string DataSourceSection_Start = "[data source]";
    public const string DataFileName = "file name";

    public const string FilterSection_Start = "[filters]";
    public const string TimeRange = "time range";
    public const string MassRange = "mass range";
    public const string ProfileAbsThreshold = "abundance threshold (absolute)";  

    public const string NumberOfSpectra = "number of spectra";
    public const string Format = "[format]";
    public const string RetentionTime = "retention time";
    public const string SampleNumber = "sample";
    public const string Period = "period";
    public const string Experiment = "experiment";
    public const string Polarity = "polarity";
    /// <summary>
    /// The "scan type" column holds the storage mode of the spectrum, written as "profile" or
    /// "peak".
    /// </summary>
    public const string StorageType = "scan type";
    public const string NumberOfDataPoints = "points";
    /// <summary>
    /// The leading space in " x1" matches the format line that TOFCSVExport writes, character for
    /// character.
    /// </summary>
    public const string Mass1 = " x1";
    public const string Mass2 = "x2";
    public const string Abundance1 = "y1";
    public const string Abundance2 = "y2";
    
    /// <summary>
    /// Three dots stand for the x/y pairs that follow beyond x2 and y2.
    /// </summary>
    public const string ExtentMassAbundanceRange = "...";
    public const string SpectraSection_Start = "[spectra]";
  }
}
