/*
 * Collects the report settings used when a method runs: the report style and which results to
 * include, whether and where to print, whether and how to save, and overwrite handling. The
 * constructor registers twelve entries with starting values and display names through
 * PSetParameters.Put. Each property reads or writes one entry by key with a type matching its
 * factory: Enum for the two choices, Str for the printer and folder, and Bool for the rest. Copies
 * go through MakeClone and the copy constructor.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How reports are made when a method runs: report template and contents, printing, saving (PDF, folder) and overwriting.</summary>
    public interface IPSetPrintQualReportOptions : IParameterSet
    {
        ReportStyleType ReportType { get; set; }

        ContentToInclude ContentToInclude { get; set; }

        bool PrintReport { get; set; }

        /// <summary>
        /// A string entry whose starting value comes from the resource DefaultPrinter rather than a
        /// literal.
        /// </summary>
        string PrinterName { get; set; }

        bool PrintPreview { get; set; }

        bool SaveReport { get; set; }

        bool SaveReportToPDF { get; set; }

        bool SaveReportInsideDataFile { get; set; }

        /// <summary>
        /// Kept as a plain string entry, and this class does no path checks on it.
        /// </summary>
        string SpecifiedReportDirectory { get; set; }

        bool SeparateReportPerDataFile { get; set; }

        bool OverwriteExistingReport { get; set; }

        bool WorklistSettings { get; set; }
    }

    /// <summary>How reports are made when a method runs: report template and contents, printing, saving (PDF, folder) and overwriting.</summary>
    [Serializable]
    public class PSetPrintQualReportOptions : ParameterSet, IPSetPrintQualReportOptions
    {
        /// <summary>
        /// Each key names one entry registered in the constructor and used by one property. The
        /// twelve keys must stay distinct, since a shared key would make two properties read the
        /// same entry.
        /// </summary>
        public static readonly string KeyReportType = "ReportType";
        public static readonly string KeyContentToInclude = "ContentToInclude";
        public static readonly string KeyPrintReport = "PrintReport";
        public static readonly string KeyPrinterName = "PrinterName";
        public static readonly string KeyPrintPreview = "PrintPreview";
        public static readonly string KeySaveReport = "SaveReport";
        public static readonly string KeySaveReportToPDF = "SaveReportToPDF";
        public static readonly string KeySaveReportInsideDataFile = "SaveReportInsideDataFile";
        public static readonly string KeySpecifiedReportDirectory = "SpecifiedReportDirectory";
        public static readonly string KeySeparateReportPerDataFile = "SeparateReportPerDataFile";
        public static readonly string KeyOverwriteExistingReport = "OverwriteExistingReport";
        public static readonly string KeyWorklistSettings = "WorklistSettings";

        public PSetPrintQualReportOptions()
        {
            // By default an Analysis-style report is made over all results.
            PSetParameters.Put(this, KeyReportType, PSetParameters.Enum<ReportStyleType>(ReportStyleType.Analysis), "Report");
            PSetParameters.Put(this, KeyContentToInclude, PSetParameters.Enum<ContentToInclude>(ContentToInclude.AllResults), "Include");
            // Printing and print preview start off, while saving, saving to PDF, saving inside the
            // data file, one report per data file and overwriting start on.
            PSetParameters.Put(this, KeyPrintReport, PSetParameters.Bool(false), "Print report");
            // Properties.Resources.DefaultPrinter is looked up when the constructor runs, so the
            // starting printer name follows the resource culture in effect at that time.
            PSetParameters.Put(this, KeyPrinterName, PSetParameters.Str(Properties.Resources.DefaultPrinter), "Printer");
            PSetParameters.Put(this, KeyPrintPreview, PSetParameters.Bool(false), "Print preview");
            PSetParameters.Put(this, KeySaveReport, PSetParameters.Bool(true), "Save report");
            PSetParameters.Put(this, KeySaveReportToPDF, PSetParameters.Bool(true), "Save to PDF");
            PSetParameters.Put(this, KeySaveReportInsideDataFile, PSetParameters.Bool(true), "Save in the data file");
            PSetParameters.Put(this, KeySpecifiedReportDirectory, PSetParameters.Str(string.Empty), "Report folder");
            PSetParameters.Put(this, KeySeparateReportPerDataFile, PSetParameters.Bool(true), "One report per data file");
            PSetParameters.Put(this, KeyOverwriteExistingReport, PSetParameters.Bool(true), "Overwrite existing report");
            // WorklistSettings starts off like printing, and it is a bool entry independent of the
            // others.
            PSetParameters.Put(this, KeyWorklistSettings, PSetParameters.Bool(false), "Worklist settings");
        }

        /// <summary>
        /// The copy constructor runs no Put calls, so entries for a copy come only through the
        /// ParameterSet constructor that takes source.
        /// </summary>
        public PSetPrintQualReportOptions(PSetPrintQualReportOptions source)
            : base(source)
        {
        }

        /// <summary>
        /// Returns the concrete type, so a clone still exposes IPSetPrintQualReportOptions.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetPrintQualReportOptions(this);
        }

        public ReportStyleType ReportType
        {
            get { return PSetParameters.Get<ReportStyleType>(this, KeyReportType); }
            set { PSetParameters.Set<ReportStyleType>(this, KeyReportType, value); }
        }

        public ContentToInclude ContentToInclude
        {
            get { return PSetParameters.Get<ContentToInclude>(this, KeyContentToInclude); }
            set { PSetParameters.Set<ContentToInclude>(this, KeyContentToInclude, value); }
        }

        public bool PrintReport
        {
            get { return PSetParameters.Get<bool>(this, KeyPrintReport); }
            set { PSetParameters.Set<bool>(this, KeyPrintReport, value); }
        }

        /// <summary>
        /// The printer name is read and written through Get&lt;string&gt; and Set&lt;string&gt;,
        /// matching the Str factory that registered it.
        /// </summary>
        public string PrinterName
        {
            get { return PSetParameters.Get<string>(this, KeyPrinterName); }
            set { PSetParameters.Set<string>(this, KeyPrinterName, value); }
        }

        public bool PrintPreview
        {
            get { return PSetParameters.Get<bool>(this, KeyPrintPreview); }
            set { PSetParameters.Set<bool>(this, KeyPrintPreview, value); }
        }

        public bool SaveReport
        {
            get { return PSetParameters.Get<bool>(this, KeySaveReport); }
            set { PSetParameters.Set<bool>(this, KeySaveReport, value); }
        }

        public bool SaveReportToPDF
        {
            get { return PSetParameters.Get<bool>(this, KeySaveReportToPDF); }
            set { PSetParameters.Set<bool>(this, KeySaveReportToPDF, value); }
        }

        /// <summary>
        /// SaveReport, SaveReportToPDF and SaveReportInsideDataFile are three independent entries,
        /// and this class does not tie one to another.
        /// </summary>
        public bool SaveReportInsideDataFile
        {
            get { return PSetParameters.Get<bool>(this, KeySaveReportInsideDataFile); }
            set { PSetParameters.Set<bool>(this, KeySaveReportInsideDataFile, value); }
        }

        public string SpecifiedReportDirectory
        {
            get { return PSetParameters.Get<string>(this, KeySpecifiedReportDirectory); }
            set { PSetParameters.Set<string>(this, KeySpecifiedReportDirectory, value); }
        }

        public bool SeparateReportPerDataFile
        {
            get { return PSetParameters.Get<bool>(this, KeySeparateReportPerDataFile); }
            set { PSetParameters.Set<bool>(this, KeySeparateReportPerDataFile, value); }
        }

        public bool OverwriteExistingReport
        {
            get { return PSetParameters.Get<bool>(this, KeyOverwriteExistingReport); }
            set { PSetParameters.Set<bool>(this, KeyOverwriteExistingReport, value); }
        }

        public bool WorklistSettings
        {
            get { return PSetParameters.Get<bool>(this, KeyWorklistSettings); }
            set { PSetParameters.Set<bool>(this, KeyWorklistSettings, value); }
        }
    }
}
