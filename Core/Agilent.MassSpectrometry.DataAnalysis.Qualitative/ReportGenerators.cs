/*
 * Writes the qualitative reports and plot-window exports as files. Each generator subclass gathers
 * the items of its data files (or the current method, or the visible plot items) and passes a
 * callback to WriteReport. WriteReport picks the folder through ReportFolder, wraps the callback's
 * elements in one QualReport root in report.xml, and can then render a PDF from the shared text
 * template. The base class also holds the element writers that the callbacks combine: sample
 * information, chromatograms and spectra with peak tables, compounds, method parameters and
 * acquisition data. QualReportGenerator first tries ExportPlotData, which writes delimited text, a
 * workbook, netCDF, mgf or mzML files, and writes its per-file reports only when no export took
 * place. Every file written is added to one list that WrittenFiles exposes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The printed reports of the logic (CmdGenerateReport, CmdPlotWindowReport, the report
    /// commands of the method): each writes a report intermediate folder, one XML document per
    /// report (the form the XSL template tool translates), and, when the print options ask for a
    /// PDF, a PDF of the report's text beside it (made by <see cref="XSLReportEngine"/> with the
    /// program's plain text template).
    /// </summary>
    /// <remarks>
    /// Where a report goes: inside each data folder (&lt;data.d&gt;/QualReports) when the print
    /// options say so; else the specified report folder; else beside the data file (for a report
    /// of one data file) or in the method folder. A report is named after its data file (or
    /// method) and kind; an existing report is replaced only when the options allow, otherwise a
    /// number is added to the name. No printer is available, so "print" writes the report as
    /// "save" would. The maker's generators waited for Excel; these write plain files, so
    /// <see cref="WaitTillExcelIsDone"/> changes nothing.
    /// </remarks>
    public abstract class ReportGeneratorBase
    {
        /// <summary>Folder of a report inside a data folder.</summary>
        public const string ReportFolderName = "QualReports";

        /// <summary>
        /// Application state used for the current method and the data item tree. It may be null:
        /// the method-report folder then falls back to the temporary folder, and ItemsOf and
        /// AnalysisItem find nothing.
        /// </summary>
        private readonly IAppState m_app;
        /// <summary>
        /// When null, every report gets a PDF and existing report folders are replaced. The data
        /// folder and a specified folder are then never used, so reports go beside the data file or
        /// into the method folder.
        /// </summary>
        private readonly IPSetPrintQualReportOptions m_printOptions;
        /// <summary>
        /// When null, PDFs are portrait Letter, sample information is written, and peak tables are
        /// not limited.
        /// </summary>
        private readonly IPSetCommonReportSettings m_commonSettings;
        /// <summary>
        /// Grows across every report and export this instance writes and is never cleared, so a
        /// caller that reuses a generator also sees files from earlier calls.
        /// </summary>
        private readonly List<string> m_writtenFiles = new List<string>();

        protected ReportGeneratorBase(IAppState app, IPSetPrintQualReportOptions printOptions, IPSetCommonReportSettings commonSettings)
        {
            m_app = app;
            m_printOptions = printOptions;
            m_commonSettings = commonSettings;
        }

        /// <summary>Kept for the callers; reports are plain files written before the call returns.</summary>
        public bool WaitTillExcelIsDone { get; set; }

        /// <summary>The report files written so far (XML, and PDF when asked for).</summary>
        public IList<string> WrittenFiles
        {
            // AsReadOnly wraps the live list rather than copying it, so a view taken earlier also
            // shows files added later.
            get { return m_writtenFiles.AsReadOnly(); }
        }

        protected IAppState App
        {
            get { return m_app; }
        }

        protected IPSetPrintQualReportOptions PrintOptions
        {
            get { return m_printOptions; }
        }

        protected IPSetCommonReportSettings CommonSettings
        {
            get { return m_commonSettings; }
        }

        #region Writing
        /// <summary>
        /// Writes one report: the document the writer fills (under a QualReport element of the
        /// given kind) as report.xml in the report's folder, and its PDF when asked for.
        /// </summary>
        /// <param name="kind">The kind of report (its element attribute and file name part).</param>
        /// <param name="analysis">The data file the report is of, or null (method reports).</param>
        /// <param name="writeContent">Writes the report's elements.</param>
        /// <returns>The report folder.</returns>
        protected string WriteReport(string kind, IAnalysis analysis, Action<XmlWriter> writeContent)
        {
            // When overwriting is off, ReportFolder may already have added a _n suffix, so this is
            // the folder actually used.
            string folder = ReportFolder(kind, analysis);
            Directory.CreateDirectory(folder);
            string xmlPath = Path.Combine(folder, "report.xml");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // UTF8Encoding(false) writes no byte order mark at the start of report.xml.
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(xmlPath, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("QualReport");
                writer.WriteAttributeString("Type", kind);
                // Local time in a fixed invariant pattern, so the attribute has the same form
                // whatever the user's culture is.
                writer.WriteAttributeString("Generated", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                if (analysis != null)
                {
                    writer.WriteAttributeString("DataFile", analysis.FilePath ?? string.Empty);
                }
                // Folder and name are joined with Path.Combine, with null parts treated as empty.
                // A method without a folder therefore yields just its name.
                IDAMethod method = m_app == null ? null : m_app.CurrentDAMethod;
                if (method != null)
                {
                    writer.WriteAttributeString("Method", Path.Combine(method.MethodDirectoryPath ?? string.Empty, method.MethodName ?? string.Empty));
                }
                // The callback writes inside the open QualReport element and must leave its own
                // elements balanced, because the next call closes whatever element is innermost.
                writeContent(writer);
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            // The XML is recorded before its PDF, so WrittenFiles lists each report's XML directly
            // followed by its PDF.
            m_writtenFiles.Add(xmlPath);

            // With no print options the PDF is always produced.
            if (m_printOptions == null || m_printOptions.SaveReportToPDF)
            {
                // The PDF is named after the folder itself: folder run1_AnalysisReport gets
                // run1_AnalysisReport.pdf inside it.
                string pdfPath = Path.Combine(folder, Path.GetFileName(folder) + ".pdf");
                string template = TextTemplatePath();
                // Landscape only when settings exist and ask for it; the page size falls back to
                // Letter without settings.
                bool landscape = m_commonSettings != null && m_commonSettings.Orientation == ReportOrientationType.Landscape;
                ReportPageSize pageSize = m_commonSettings != null ? m_commonSettings.PageSize : ReportPageSize.Letter;
                // The engine is given the folder, not the XML path. The using block above has
                // already closed report.xml, so its content is complete on disk at this point.
                XSLReportEngine.GenerateReport(folder, template, new string[0], false, string.Empty, false, true,
                    pdfPath, false, landscape, pageSize, false, false);
                m_writtenFiles.Add(pdfPath);
            }
            return folder;
        }

        /// <summary>
        /// The export of a plot window (its Export Window, the Export Graphics dialog) as a file of
        /// the type chosen: Text the points of the chromatograms (contents XIC) or spectra the
        /// window shows (every one, or the highlighted ones) as lines of delimited text, Excel as
        /// the rows of a workbook; each data file's to a file beside it, or all to the file
        /// specified. ASTM and CDF as netCDF files (<see cref="ExportPlotDataAsCdf"/>), mgf and ASCII
        /// mzML as <see cref="ExportPlotSpectra"/> writes them. Other types are no data export:
        /// false, the caller writes its report.
        /// </summary>
        protected bool ExportPlotData(IPSetReportCommand paramSet, IAnalysis[] analyses)
        {
            // The netCDF and spectrum formats are dispatched first, because the Text/Excel test
            // below would return false for them.
            if (paramSet != null && (paramSet.SelectedDestination == ReportDestination.ASTM || paramSet.SelectedDestination == ReportDestination.CDF))
            {
                return ExportPlotDataAsCdf(paramSet, analyses);
            }
            if (paramSet != null && (paramSet.SelectedDestination == ReportDestination.mgf || paramSet.SelectedDestination == ReportDestination.ASCIIMzML))
            {
                return ExportPlotSpectra(paramSet, analyses);
            }
            // A null parameter set or any other destination writes nothing and returns false, so
            // GenerateReport falls back to its per-file reports.
            if (paramSet == null || (paramSet.SelectedDestination != ReportDestination.Text && paramSet.SelectedDestination != ReportDestination.Excel))
            {
                return false;
            }
            // Rows are grouped by target path. Data files that resolve to the same path end up in
            // one file, in the order of analyses; with a specified DestinationPath and several
            // data files, that is always the case.
            Dictionary<string, List<object[]>> files = new Dictionary<string, List<object[]>>();
            foreach (IAnalysis analysis in analyses)
            {
                string path = paramSet.UseDefaultFilename ? QualUtilities.AutoGenerateExportFilePath(paramSet, analysis) : paramSet.DestinationPath;
                List<object[]> rows;
                // The entry is created before any item is examined, so a data file with nothing
                // plotted still gets its file, written empty.
                if (!files.TryGetValue(path, out rows))
                {
                    files[path] = rows = new List<object[]>();
                }
                foreach (IDataItem item in PlottedItems(paramSet, analysis))
                {
                    IFXData data = (IFXData)item.InnerDataObject;
                    IPlotPreferences shown = (IPlotPreferences)item.DisplayPreferences;
                    // An empty row separates each plotted item's block from the previous block in
                    // the same file; the first block has no separator.
                    if (rows.Count > 0)
                    {
                        rows.Add(new object[0]);
                    }
                    // Each block is a title row holding the description, a header row with the two
                    // axis titles, then one x,y row per point.
                    rows.Add(new object[] { shown.Description });
                    rows.Add(new object[] { AxisTitle(shown.XAxisLabel, shown.XAxisUnitLabel), AxisTitle(shown.YAxisLabel, shown.YAxisUnitLabel) });
                    for (int i = 0; i < data.Count; i++)
                    {
                        rows.Add(new object[] { data.XYStore.GetX(i), data.XYStore.GetY(i) });
                    }
                }
            }
            foreach (KeyValuePair<string, List<object[]>> file in files)
            {
                if (paramSet.SelectedDestination == ReportDestination.Excel)
                {
                    Infragistics.Excel.Workbook workbook = new Infragistics.Excel.Workbook();
                    // A single sheet per file, named after the table title, or "Data" when no
                    // title is given.
                    Infragistics.Excel.Worksheet sheet = workbook.Worksheets.Add(string.IsNullOrEmpty(paramSet.TableTitle) ? "Data" : paramSet.TableTitle);
                    // Row lists map one to one onto sheet rows; an empty separator row leaves a
                    // blank sheet row.
                    for (int r = 0; r < file.Value.Count; r++)
                    {
                        for (int c = 0; c < file.Value[r].Length; c++)
                        {
                            sheet.Rows[r].Cells[c].Value = file.Value[r][c];
                        }
                    }
                    workbook.Save(file.Key);
                }
                else
                {
                    StringBuilder text = new StringBuilder();
                    foreach (object[] row in file.Value)
                    {
                        for (int c = 0; c < row.Length; c++)
                        {
                            // The delimiter goes only between values, never before the first.
                            // Values use invariant formatting, so decimals always use a period:
                            // with delimiter "," the row {1.5, 200} becomes "1.5,200", and an
                            // empty row becomes an empty line.
                            text.Append(c == 0 ? string.Empty : paramSet.Delimiter).Append(Convert.ToString(row[c], CultureInfo.InvariantCulture));
                        }
                        text.AppendLine();
                    }
                    File.WriteAllText(file.Key, text.ToString());
                }
                // Each target file is recorded once, after it has been written.
                m_writtenFiles.Add(file.Key);
            }
            // True even when nothing was plotted, so a Text or Excel export never also produces
            // reports.
            return true;
        }

        /// <summary>
        /// The plot window's export as ASTM or CDF: each chromatogram or spectrum that the Text export
        /// takes, as a netCDF classic file in the ANDI layout of the ASTM standards: a chromatogram as
        /// E1947 raw data (its ordinate values over point_number, times in seconds: the first point's
        /// as the delay, the last one's as the run time, their mean step as the sampling interval, and
        /// the times themselves, raw_data_retention, where the steps differ), a spectrum as an E2077
        /// mass spectrum of one scan. Each file is named after its data file (run1.cdf, then
        /// run1_1.cdf, ...), in the autogenerated folder beside the data file (the folder of its
        /// report, run1_XIC) or in the folder specified.
        /// </summary>
        private bool ExportPlotDataAsCdf(IPSetReportCommand paramSet, IAnalysis[] analyses)
        {
            // One UTC stamp, in yyyyMMddHHmmss form with an explicit +0000 offset, serves every
            // file of this export.
            string stamp = DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "+0000";
            // Counts files per base path. The second file with the same base gets _1, the third
            // _2, and so on. Because the key is the full path, data files that share a name and
            // destination are numbered too.
            Dictionary<string, int> names = new Dictionary<string, int>();
            foreach (IAnalysis analysis in analyses)
            {
                // A generated name uses ReportFolder with the contents as the kind, so the folder
                // follows the same placement and overwrite rules as a report.
                string folder = paramSet.UseDefaultFilename ? ReportFolder(paramSet.SelectedContents.ToString(), analysis) : paramSet.DestinationPath;
                // TrimEnd removes a trailing separator from a folder-style data path so the name
                // part can be found: run1.d\ gives run1.
                string name = Path.Combine(folder, Path.GetFileNameWithoutExtension((analysis.FilePath ?? string.Empty).TrimEnd('\\', '/')));
                foreach (IDataItem item in PlottedItems(paramSet, analysis))
                {
                    IFXData data = (IFXData)item.InnerDataObject;
                    IPlotPreferences shown = (IPlotPreferences)item.DisplayPreferences;
                    // A dimension of length 0 is the record dimension: data without points is left out.
                    if (data.Count == 0)
                    {
                        continue;
                    }
                    // X values stay double and Y values are narrowed to float, matching the types
                    // the variables below are written with.
                    int n = data.Count;
                    double[] x = new double[n];
                    float[] y = new float[n];
                    for (int i = 0; i < n; i++)
                    {
                        x[i] = data.XYStore.GetX(i);
                        y[i] = (float)data.XYStore.GetY(i);
                    }
                    NetCdfWriter cdf = new NetCdfWriter();
                    cdf.AddAttribute("dataset_completeness", "C1");
                    if (data is IChromatogram)
                    {
                        // Minutes are converted to seconds and seconds pass through unchanged. Any
                        // other unit is written unscaled, with the x-axis unit label as
                        // retention_unit.
                        IDataUnits units = data.XYStore.DataUnits;
                        bool minutes = units != null && units.XUnit == DataUnit.Minutes;
                        bool seconds = minutes || (units != null && units.XUnit == DataUnit.Seconds);
                        // Mean step between the first and last point. Times 0, 0.1, 0.2, 0.3 min
                        // give (0.3 - 0) / 3 = 0.1 min, later written as 6 s. A single point gives
                        // 0.
                        double interval = n > 1 ? (x[n - 1] - x[0]) / (n - 1) : 0;
                        bool uniform = true;
                        float[] times = new float[n];
                        for (int i = 0; i < n; i++)
                        {
                            // A step counts as uniform when it lies within 0.1 percent of the mean
                            // step. For 0, 0.1, 0.2, 0.35 the mean is about 0.1167; the first step
                            // misses it by about 0.0167, far above 0.0001167, so the flag becomes
                            // N. A single point stays uniform.
                            uniform &= i == 0 || Math.Abs(x[i] - x[i - 1] - interval) <= 1e-3 * interval;
                            times[i] = (float)(minutes ? x[i] * 60 : x[i]);
                        }
                        // The dimension index returned here is what ties the array variables below
                        // to point_number.
                        int points = cdf.AddDimension("point_number", n);
                        cdf.AddAttribute("aia_template_revision", "1.0");
                        cdf.AddAttribute("netcdf_revision", "2.3");
                        cdf.AddAttribute("languages", "English");
                        cdf.AddAttribute("dataset_date_time_stamp", stamp);
                        cdf.AddAttribute("experiment_title", shown.Description ?? string.Empty);
                        cdf.AddAttribute("source_file_reference", analysis.FilePath ?? string.Empty);
                        cdf.AddAttribute("detector_unit", shown.YAxisUnitLabel ?? string.Empty);
                        cdf.AddAttribute("retention_unit", seconds ? "seconds" : shown.XAxisUnitLabel ?? string.Empty);
                        // Maximum and minimum are taken at the store's YMaxIndex and YMinIndex and
                        // narrowed to float.
                        cdf.AddVariable("detector_maximum_value", new float[] { (float)data.XYStore.GetY(data.XYStore.YMaxIndex) });
                        cdf.AddVariable("detector_minimum_value", new float[] { (float)data.XYStore.GetY(data.XYStore.YMinIndex) });
                        // Run time is the last converted time and delay is the first: points from
                        // 0 to 0.3 min give a delay of 0 s and a run time of 18 s.
                        cdf.AddVariable("actual_run_time_length", new float[] { times[n - 1] });
                        cdf.AddVariable("actual_sampling_interval", new float[] { (float)(minutes ? interval * 60 : interval) });
                        cdf.AddVariable("actual_delay_time", new float[] { times[0] });
                        cdf.AddVariable("ordinate_values", y, points);
                        cdf.AddVariableAttribute("ordinate_values", "uniform_sampling_flag", uniform ? "Y" : "N");
                        // Explicit retention times are stored only when sampling is not uniform;
                        // otherwise the delay and the sampling interval describe them.
                        if (!uniform)
                        {
                            cdf.AddVariable("raw_data_retention", times, points);
                        }
                    }
                    else
                    {
                        // The spectrum is null for data that is not a mass spectrum, and the time
                        // range is null for data that is not an ISpectrum.
                        IMassSpectrum spectrum = data as IMassSpectrum;
                        IRange time = data is ISpectrum ? ((ISpectrum)data).Description.OverallAcqTimeRange : null;
                        // Total intensity is the plain sum of the float intensities, accumulated
                        // in a double.
                        double total = 0;
                        foreach (float value in y)
                        {
                            total += value;
                        }
                        // Each spectrum is written as a single scan: scan_index 0 and point_count
                        // n make that scan span all n points.
                        int scans = cdf.AddDimension("scan_number", 1);
                        int points = cdf.AddDimension("point_number", n);
                        cdf.AddAttribute("ms_template_revision", "1.0.1");
                        cdf.AddAttribute("netcdf_revision", "2.3");
                        cdf.AddAttribute("languages", "English");
                        cdf.AddAttribute("netcdf_file_date_time_stamp", stamp);
                        cdf.AddAttribute("experiment_title", shown.Description ?? string.Empty);
                        cdf.AddAttribute("source_file_reference", analysis.FilePath ?? string.Empty);
                        // Experiment type and polarity are written only for mass spectra. Polarity
                        // is left out unless it is positive or negative.
                        if (spectrum != null)
                        {
                            cdf.AddAttribute("experiment_type", spectrum.IsProfile ? "Continuum Mass Spectrum" : "Centroided Mass Spectrum");
                            IonPolarity polarity = spectrum.Description.MSDetails == null ? IonPolarity.Unspecified : spectrum.Description.MSDetails.IonPolarity;
                            if (polarity == IonPolarity.Positive || polarity == IonPolarity.Negative)
                            {
                                cdf.AddAttribute("test_ionization_polarity", polarity == IonPolarity.Positive ? "Positive Polarity" : "Negative Polarity");
                            }
                        }
                        cdf.AddAttribute("raw_data_mass_format", "Double");
                        cdf.AddAttribute("raw_data_time_format", "Double");
                        cdf.AddAttribute("raw_data_intensity_format", "Float");
                        // The center of the overall acquisition time range times 60, or 0 when
                        // there is no range or it is empty. A range from 1.0 to 1.2 gives 66.
                        cdf.AddVariable("scan_acquisition_time", new double[] { time == null || time.IsEmpty() ? 0 : time.Center * 60 }, scans);
                        cdf.AddVariable("total_intensity", new double[] { total }, scans);
                        cdf.AddVariable("scan_index", new int[] { 0 }, scans);
                        cdf.AddVariable("point_count", new int[] { n }, scans);
                        cdf.AddVariable("mass_values", x, points);
                        cdf.AddVariableAttribute("mass_values", "units", "M/Z");
                        cdf.AddVariableAttribute("mass_values", "scale_factor", 1.0);
                        cdf.AddVariable("intensity_values", y, points);
                        cdf.AddVariableAttribute("intensity_values", "units", "Arbitrary Intensity Units");
                        cdf.AddVariableAttribute("intensity_values", "scale_factor", 1.0);
                    }
                    // The count is read before it is incremented: the first file for a name has
                    // count 0 and becomes run1.cdf, the next becomes run1_1.cdf.
                    int count;
                    names.TryGetValue(name, out count);
                    names[name] = count + 1;
                    string path = name + (count == 0 ? string.Empty : "_" + count.ToString(CultureInfo.InvariantCulture)) + ".cdf";
                    // The folder is created only when a file is about to be written, so a data
                    // file whose items all lack points creates no folder.
                    Directory.CreateDirectory(folder);
                    cdf.Write(path);
                    m_writtenFiles.Add(path);
                }
            }
            // Always true, even when no file was written.
            return true;
        }

        /// <summary>
        /// The items of an analysis that a plot window's export takes: the chromatograms (contents
        /// XIC) or spectra shown, every one or the highlighted ones.
        /// </summary>
        private List<IDataItem> PlottedItems(IPSetReportCommand paramSet, IAnalysis analysis)
        {
            // With no analysis item, ItemsOf returns an empty list and nothing of that data file
            // is exported.
            return ItemsOf(AnalysisItem(analysis)).FindAll(item =>
            {
                IFXData data = item.InnerDataObject as IFXData;
                IPlotPreferences shown = item.DisplayPreferences as IPlotPreferences;
                // XIC contents take only chromatograms; any other contents take only data that is
                // not a chromatogram. Exhibit must be set, and with HighlightedRows the item must
                // also be highlighted.
                return data != null && shown != null && shown.Exhibit && (data is IChromatogram) == (paramSet.SelectedContents == ReportContents.XIC)
                    && (paramSet.ResultsToInclude != ContentToInclude.HighlightedRows || shown.Highlighted);
            });
        }

        /// <summary>
        /// ("Acquisition Time", "min") gives "Acquisition Time (min)"; an empty unit gives the
        /// label alone.
        /// </summary>
        private static string AxisTitle(string label, string unit)
        {
            return string.IsNullOrEmpty(unit) ? label : label + " (" + unit + ")";
        }

        /// <summary>
        /// The export of a plot window as mgf or ASCII mzML: the mass spectra the window shows
        /// (chosen as for Text) through the program's writers, MGF as File > Export's MGF writes a
        /// spectrum (for chromatograms, the spectra it writes for their data file), mzML as the
        /// export program writes a data file (one file a data file, named after it). Each data
        /// file's goes to its report folder when the name is generated, else to the mgf file or
        /// into the mzML folder specified.
        /// </summary>
        private bool ExportPlotSpectra(IPSetReportCommand paramSet, IAnalysis[] analyses)
        {
            // One MGF exporter and one settings object serve every data file of this export.
            MgfExport mgf = new MgfExport(m_app);
            ExportSettings settings = new ExportSettings();
            // The export parameter sets are read from the app state without validation.
            settings.ExportContent = (IPSetExportContent)m_app.GetParameterSetNoValidate(QualAppSettingsMethod.ParamKeyExportContentAS);
            settings.TofPeakFinder = (IPSetTofPeakFinder)m_app.GetParameterSetNoValidate(QualAppSettingsMethod.ParamKeyTofPeakFinderAS);
            settings.MsmsChargeStateAssignment = (IPSetChargeStateAssignment)m_app.GetParameterSetNoValidate(QualAppSettingsMethod.ParamKeyMSMSChargeStateAssignmentAS);
            settings.MsmsPeakFilter = (IPSetPeakFilter)m_app.GetParameterSetNoValidate(QualAppSettingsMethod.ParamKeyMzDataMSMSPeakFiltersAS);
            // Writers are keyed by path, so data files that share a specified mgf file all write
            // through one writer.
            Dictionary<string, StreamWriter> files = new Dictionary<string, StreamWriter>();
            // The finally block disposes every writer opened so far, even when an export throws,
            // so each file is flushed and closed.
            try
            {
                foreach (IAnalysis analysis in analyses)
                {
                    List<IDataItem> items = PlottedItems(paramSet, analysis);
                    // A data file with nothing plotted is skipped entirely: no folder and no file.
                    if (items.Count == 0)
                    {
                        continue;
                    }
                    // Null is passed for XIC contents. For other contents the plotted items that
                    // are mass spectra are passed, and other spectra are dropped.
                    IMassSpectrum[] spectra = paramSet.SelectedContents == ReportContents.XIC ? null
                        : items.ConvertAll(item => item.InnerDataObject as IMassSpectrum).FindAll(spectrum => spectrum != null).ToArray();
                    // With a generated name this is a report folder; otherwise DestinationPath is
                    // the mzML folder or the mgf file.
                    string path = paramSet.UseDefaultFilename ? ReportFolder(paramSet.SelectedContents.ToString(), analysis) : paramSet.DestinationPath;
                    // mzML creates the folder, lets the exporter write one file per data file
                    // there, and continues so the mgf path is not reached.
                    if (paramSet.SelectedDestination == ReportDestination.ASCIIMzML)
                    {
                        Directory.CreateDirectory(path);
                        ExportParams mzML = new ExportParams();
                        mzML.FileName = analysis.FilePath;
                        mzML.DestinationPath = path;
                        mzML.MSLevelValue = MSLevel.All;
                        new MzMLExport().ExportSpectra(mzML, spectra);
                        continue;
                    }
                    if (paramSet.UseDefaultFilename)
                    {
                        // A generated mgf name joins the report folder and the data file name:
                        // run1.d gives run1.mgf in the run1_<contents> folder.
                        path = Path.Combine(path, Path.GetFileNameWithoutExtension(analysis.FilePath.TrimEnd('\\', '/')) + ".mgf");
                    }
                    StreamWriter writer;
                    // The first use of a path creates its folder, opens the file (replacing any
                    // existing file) and records it; later data files with the same path append to
                    // that writer.
                    if (!files.TryGetValue(path, out writer))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        files[path] = writer = new StreamWriter(path);
                        m_writtenFiles.Add(path);
                    }
                    // Each data file's spectra are written in turn to the writer for its path.
                    mgf.Export(settings, analysis, spectra, writer);
                }
            }
            finally
            {
                foreach (StreamWriter writer in files.Values)
                {
                    writer.Dispose();
                }
            }
            return true;
        }

        /// <summary>The data item of an analysis (null when none shows it).</summary>
        private IDataItem AnalysisItem(IAnalysis analysis)
        {
            // Every item of type Analysis is queried. The first one whose analysis, as AnalysesOf
            // reads it, is this analysis is returned.
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Analysis);
            foreach (IDataItem item in m_app == null ? new IDataItem[0] : m_app.QueryForDataItems(query))
            {
                if (AnalysesOf(new IDataItem[] { item }).Contains(analysis))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>The folder a report of this kind and data file goes to (see the class remarks).</summary>
        protected string ReportFolder(string kind, IAnalysis analysis)
        {
            // Base name is the data file name without extension, taken after trailing separators
            // are removed, or the method name for reports without a data file.
            string baseName = analysis != null ? Path.GetFileNameWithoutExtension((analysis.FilePath ?? string.Empty).TrimEnd('\\', '/'))
                                               : MethodName();
            // run1.d with kind AnalysisReport gives run1_AnalysisReport.
            string name = baseName + "_" + kind;
            string parent;
            if (m_printOptions != null && m_printOptions.SaveReportInsideDataFile && analysis != null && !string.IsNullOrEmpty(analysis.FilePath))
            {
                // Inside the data file the folder becomes run1.d\QualReports\run1_AnalysisReport.
                parent = Path.Combine(analysis.FilePath, ReportFolderName);
            }
            else if (m_printOptions != null && !string.IsNullOrEmpty(m_printOptions.SpecifiedReportDirectory))
            {
                parent = m_printOptions.SpecifiedReportDirectory;
            }
            else if (analysis != null && !string.IsNullOrEmpty(analysis.FilePath))
            {
                // Beside the data file means the folder that contains run1.d.
                parent = Path.GetDirectoryName(analysis.FilePath.TrimEnd('\\', '/'));
            }
            else
            {
                IDAMethod method = m_app == null ? null : m_app.CurrentDAMethod;
                parent = method != null && !string.IsNullOrEmpty(method.MethodDirectoryPath)
                    ? method.MethodDirectoryPath
                    : Path.GetTempPath();
            }
            string folder = Path.Combine(parent, name);
            // With no print options, overwriting is on and the name is used as it is.
            bool overwrite = m_printOptions == null || m_printOptions.OverwriteExistingReport;
            if (!overwrite)
            {
                // Suffixes start at 1 and rise until a free name is found: if run1_AnalysisReport
                // and run1_AnalysisReport_1 exist, run1_AnalysisReport_2 is returned. Only folder
                // existence is checked; nothing is created here.
                int n = 1;
                while (Directory.Exists(folder))
                {
                    folder = Path.Combine(parent, name + "_" + n.ToString(CultureInfo.InvariantCulture));
                    n++;
                }
            }
            return folder;
        }

        private string MethodName()
        {
            IDAMethod method = m_app == null ? null : m_app.CurrentDAMethod;
            string name = method == null ? null : method.MethodName;
            // An empty or missing method name gives "Method".
            if (string.IsNullOrEmpty(name))
            {
                return "Method";
            }
            // The extension is stripped, so a method named Screen.m gives Screen.
            return Path.GetFileNameWithoutExtension(name);
        }

        /// <summary>
        /// The program's plain text template (every element and attribute of the report, one line
        /// each, indented by depth), written once to the temporary folder.
        /// </summary>
        private static string TextTemplatePath()
        {
            string path = Path.Combine(Path.GetTempPath(), "QualReportText.xsl");
            // The file is rewritten only when missing or when its text differs, so an outdated
            // copy is replaced and a matching one is left alone.
            if (!File.Exists(path) || File.ReadAllText(path) != TextTemplate)
            {
                File.WriteAllText(path, TextTemplate);
            }
            return path;
        }

        /// <summary>
        /// One line per element: the indent, the name, "  attr: value" for each attribute, then the
        /// first text node, whitespace-normalized, when it is not blank; children recurse with two
        /// more spaces. A Peak with Height="5" under QualReport/Peaks prints as "    Peak  Height:
        /// 5".
        /// </summary>
        private const string TextTemplate =
@"<?xml version=""1.0""?>
<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">
  <xsl:output method=""text""/>
  <xsl:template match=""*"">
    <xsl:param name=""indent"" select=""''""/>
    <xsl:value-of select=""$indent""/>
    <xsl:value-of select=""name()""/>
    <xsl:for-each select=""@*"">
      <xsl:text>  </xsl:text><xsl:value-of select=""name()""/>: <xsl:value-of select="".""/>
    </xsl:for-each>
    <xsl:if test=""normalize-space(text())""><xsl:text>  </xsl:text><xsl:value-of select=""normalize-space(text())""/></xsl:if>
    <xsl:text>&#10;</xsl:text>
    <xsl:apply-templates select=""*"">
      <xsl:with-param name=""indent"" select=""concat($indent, '  ')""/>
    </xsl:apply-templates>
  </xsl:template>
</xsl:stylesheet>
";
        #endregion

        #region Content
        /// <summary>The analyses of data items (the items themselves, or the analysis objects they hold).</summary>
        protected static List<IAnalysis> AnalysesOf(IDataItem[] items)
        {
            List<IAnalysis> analyses = new List<IAnalysis>();
            // A null array gives an empty list.
            if (items == null)
            {
                return analyses;
            }
            foreach (IDataItem item in items)
            {
                // InnerDataObject is preferred, and DataObj is tried when it is not an analysis;
                // null items are skipped.
                IAnalysis analysis = item == null ? null : (item.InnerDataObject as IAnalysis ?? item.DataObj as IAnalysis);
                // Duplicates are dropped and the order of first occurrence is kept.
                if (analysis != null && !analyses.Contains(analysis))
                {
                    analyses.Add(analysis);
                }
            }
            return analyses;
        }

        /// <summary>The data items of an analysis's tree (its descendants, depth first).</summary>
        protected List<IDataItem> ItemsOf(IDataItem analysisItem)
        {
            List<IDataItem> items = new List<IDataItem>();
            // Empty without an app or a root item; the root item itself is never in the result.
            if (m_app == null || analysisItem == null)
            {
                return items;
            }
            Stack<IDataItem> pending = new Stack<IDataItem>();
            pending.Push(analysisItem);
            while (pending.Count > 0)
            {
                IDataItem item = pending.Pop();
                List<IDataItem> children = m_app.GetChildDataItems(item.ItemID);
                // An item whose child list is null is treated as a leaf.
                if (children == null)
                {
                    continue;
                }
                // Children are added and pushed last to first, and the whole list is reversed at
                // the end. For a root with children A and B, where A has A1 and A2 and B has B1,
                // the result is B1, A1, A2, A, B.
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    items.Add(children[i]);
                    pending.Push(children[i]);
                }
            }
            items.Reverse();
            return items;
        }

        /// <summary>The sample information of a data file (its sample table), when the settings ask for it.</summary>
        protected void WriteSampleInformation(XmlWriter writer, IAnalysis analysis)
        {
            // Skipped only when settings exist and turn it off; without settings the element is
            // written.
            if (m_commonSettings != null && !m_commonSettings.ShowSampleInformation)
            {
                return;
            }
            writer.WriteStartElement("SampleInformation");
            writer.WriteAttributeString("Name", analysis.Name ?? string.Empty);
            writer.WriteAttributeString("DataFile", analysis.FilePath ?? string.Empty);
            DataSet sample = null;
            // A failure while reading the sample data is swallowed; the element is still written,
            // with only the name and data file.
            try
            {
                sample = analysis.DataAccess == null ? null : analysis.DataAccess.GetSampleData(string.Empty);
            }
            catch (Exception)
            {
                sample = null;
            }
            if (sample != null)
            {
                foreach (DataTable table in sample.Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        // Each row of each table becomes one Field element, with its columns as
                        // attributes.
                        writer.WriteStartElement("Field");
                        for (int c = 0; c < table.Columns.Count; c++)
                        {
                            object value = row[c];
                            // Null and DBNull cells are left out rather than written as empty
                            // attributes.
                            if (value != null && value != DBNull.Value)
                            {
                                // Column names are encoded as XML names, so "Sample Name" becomes
                                // "Sample_x0020_Name"; values use invariant formatting.
                                writer.WriteAttributeString(XmlConvert.EncodeLocalName(table.Columns[c].ColumnName), Convert.ToString(value, CultureInfo.InvariantCulture));
                            }
                        }
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>A chromatogram or spectrum: its title, range and (when asked) its peaks.</summary>
        protected void WriteData(XmlWriter writer, IFXData data, bool withPeaks)
        {
            bool chromatogram = data is IChromatogram;
            writer.WriteStartElement(chromatogram ? "Chromatogram" : "Spectrum");
            writer.WriteAttributeString("Title", data.Title ?? string.Empty);
            writer.WriteAttributeString("Points", data.Count.ToString(CultureInfo.InvariantCulture));
            // XFirst and XLast are the first and last points by position, not the minimum and
            // maximum, and are written only when there are points and a store.
            if (data.Count > 0 && data.XYStore != null)
            {
                writer.WriteAttributeString("XFirst", Number(data.XYStore.GetX(0)));
                writer.WriteAttributeString("XLast", Number(data.XYStore.GetX(data.Count - 1)));
            }
            if (withPeaks && data.PeakList != null)
            {
                // Unlimited unless settings exist and turn on the limit for this kind of data.
                long limit = long.MaxValue;
                if (m_commonSettings != null)
                {
                    if (chromatogram && m_commonSettings.LimitChromPeaks)
                    {
                        limit = m_commonSettings.MaxChromPeaks;
                    }
                    else if (!chromatogram && m_commonSettings.LimitSpectrumPeaks)
                    {
                        limit = m_commonSettings.MaxSpectrumPeaks;
                    }
                }
                // A Peaks element is written even when the list is empty.
                WritePeaks(writer, data.PeakList, limit);
            }
            writer.WriteEndElement();
        }

        /// <summary>The peak table: each peak's valued attributes (the largest peaks first when limited).</summary>
        protected static void WritePeaks(XmlWriter writer, IPeakList peaks, long limit)
        {
            List<IPeak> list = new List<IPeak>();
            for (int i = 0; i < peaks.Count; i++)
            {
                list.Add(peaks[i]);
            }
            // Trimming happens only when the limit is below the count; otherwise the peak list's
            // own order is kept.
            if (limit < list.Count)
            {
                // Largest heights are kept, then output is reordered by CenterX. With limit 2 and
                // heights 5 at 300, 9 at 100 and 7 at 200, the peaks at 100 and 200 are written in
                // that order.
                list.Sort((a, b) => b.Height.CompareTo(a.Height));
                // A negative limit is treated as 0, which removes every peak and leaves an empty
                // Peaks element.
                list.RemoveRange((int)Math.Max(0, limit), list.Count - (int)Math.Max(0, limit));
                list.Sort((a, b) => a.CenterX.CompareTo(b.CenterX));
            }
            writer.WriteStartElement("Peaks");
            foreach (IPeak peak in list)
            {
                writer.WriteStartElement("Peak");
                WriteAttributes(writer, peak);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>A compound with its valued attributes.</summary>
        protected static void WriteCompound(XmlWriter writer, ICompound compound)
        {
            writer.WriteStartElement("Compound");
            writer.WriteAttributeString("Label", compound.Label ?? string.Empty);
            WriteAttributes(writer, compound);
            writer.WriteEndElement();
        }

        /// <summary>Every valued attribute of a result, as attribute name = display value.</summary>
        protected static void WriteAttributes(XmlWriter writer, IResultAttributes values)
        {
            List<ResultAttribute> valued = values.ValuedAttributes;
            // A null list writes nothing.
            if (valued == null)
            {
                return;
            }
            foreach (ResultAttribute attribute in valued)
            {
                string text;
                // The display string is tried first. If it throws, the raw value is written in
                // invariant culture, and a null value is written as empty.
                try
                {
                    text = values.ValueString(attribute);
                }
                catch (Exception)
                {
                    object value = values.Value(attribute);
                    text = value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                // The attribute name comes from the enum value's name, encoded as an XML name.
                writer.WriteAttributeString(XmlConvert.EncodeLocalName(attribute.ToString()), text ?? string.Empty);
            }
        }

        /// <summary>The parameter sets of a method: each reportable parameter's name and value.</summary>
        protected static void WriteMethod(XmlWriter writer, IDAMethod method)
        {
            writer.WriteStartElement("DAMethod");
            // A null method gives an empty DAMethod element.
            if (method != null)
            {
                writer.WriteAttributeString("Name", method.MethodName ?? string.Empty);
                writer.WriteAttributeString("Folder", method.MethodDirectoryPath ?? string.Empty);
                // Only a concrete DAMethod exposes UsageKeys; any other method gets only its name
                // and folder.
                DAMethod damethod = method as DAMethod;
                if (damethod != null)
                {
                    foreach (string key in damethod.UsageKeys)
                    {
                        IParameterSet pset = damethod[key];
                        if (pset == null)
                        {
                            continue;
                        }
                        writer.WriteStartElement("ParameterSet");
                        writer.WriteAttributeString("Key", key);
                        foreach (string parameterKey in pset.Keys)
                        {
                            IParameter parameter = pset[parameterKey];
                            // Null parameters, parameters that are not reportable and nested
                            // parameter sets are skipped.
                            if (parameter == null || !parameter.IsReportable || parameter is IParameterSet)
                            {
                                continue;
                            }
                            writer.WriteStartElement("Parameter");
                            // The display name is used when present; otherwise the parameter's
                            // key.
                            writer.WriteAttributeString("Name", string.IsNullOrEmpty(parameter.DisplayName) ? parameterKey : parameter.DisplayName);
                            string value;
                            try
                            {
                                // If the display string throws, CurrentValue is written in
                                // invariant culture.
                                value = parameter.ValueString;
                            }
                            catch (Exception)
                            {
                                value = Convert.ToString(parameter.CurrentValue, CultureInfo.InvariantCulture);
                            }
                            // The value is element text, not an attribute, so the writer escapes
                            // any special characters.
                            writer.WriteString(value ?? string.Empty);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>The data file's acquisition description: file information and time segments.</summary>
        protected static void WriteAcquisition(XmlWriter writer, IAnalysis analysis)
        {
            writer.WriteStartElement("Acquisition");
            IDataAccess access = analysis.DataAccess;
            if (access != null)
            {
                IBDAFileInformation info = null;
                // Each lookup's failure is swallowed separately, and the Acquisition element is
                // written in every case.
                try
                {
                    info = access.FileInformation;
                }
                catch (Exception)
                {
                    info = null;
                }
                if (info != null)
                {
                    writer.WriteAttributeString("DataFile", info.DataFileName ?? string.Empty);
                    // Enum and bool values are written through ToString, so the flags read "True"
                    // or "False".
                    writer.WriteAttributeString("SeparationTechnique", info.SeparationTechnique.ToString());
                    writer.WriteAttributeString("MSData", info.IsMSDataPresent().ToString());
                    writer.WriteAttributeString("NonMSData", info.IsNonMSDataPresent().ToString());
                }
                RangeCollection segments = null;
                try
                {
                    segments = access.GetTimeSegmentRanges();
                }
                catch (Exception)
                {
                    segments = null;
                }
                if (segments != null)
                {
                    // Each segment becomes a TimeSegment whose Start and End are formatted with
                    // Number.
                    for (int i = 0; i < segments.Count; i++)
                    {
                        writer.WriteStartElement("TimeSegment");
                        writer.WriteAttributeString("Start", Number(segments[i].Start));
                        writer.WriteAttributeString("End", Number(segments[i].End));
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();
        }

        protected static string Number(double value)
        {
            // Up to four decimals, trailing zeros dropped, always with a period: 3.14159 gives
            // "3.1416", 12.5 gives "12.5", 7 gives "7".
            return value.ToString("0.####", CultureInfo.InvariantCulture);
        }
        #endregion
    }

    /// <summary>The analysis report: per data file, its chromatograms and spectra (with peak tables) and its compounds.</summary>
    public class AnalysisReportGenerator : ReportGeneratorBase
    {
        /// <summary>
        /// When null, every chromatogram and spectrum is written with its peak table.
        /// </summary>
        private readonly IPSetAnalysisReportSettings m_settings;
        private readonly IDataItem[] m_analysisItems;

        public AnalysisReportGenerator(IAppState app, IPSetPrintQualReportOptions printOptions, IPSetAnalysisReportSettings settings,
            IPSetCommonReportSettings commonSettings, IDataItem[] analysisItems)
            : base(app, printOptions, commonSettings)
        {
            m_settings = settings;
            // A null array yields no reports.
            m_analysisItems = analysisItems ?? new IDataItem[0];
        }

        public void GenerateAnalysisReport()
        {
            foreach (IDataItem analysisItem in m_analysisItems)
            {
                // An item that holds no analysis is skipped and produces no report.
                IAnalysis analysis = analysisItem.InnerDataObject as IAnalysis ?? analysisItem.DataObj as IAnalysis;
                if (analysis == null)
                {
                    continue;
                }
                // The items are collected before WriteReport, so the callback only writes.
                List<IDataItem> items = ItemsOf(analysisItem);
                WriteReport("AnalysisReport", analysis, writer =>
                {
                    WriteSampleInformation(writer, analysis);
                    foreach (IDataItem item in items)
                    {
                        // The item group decides which pair of settings applies: compound
                        // chromatograms and spectra, or user-extracted ones.
                        bool inCompound = item.ItemGroup == ItemGroup.Compound || item.ItemGroup == ItemGroup.CompoundSpectrum;
                        ICompound compound = item.InnerDataObject as ICompound;
                        if (compound != null)
                        {
                            // Compounds are always written, whatever the settings say.
                            WriteCompound(writer, compound);
                            continue;
                        }
                        IChromatogram chromatogram = item.InnerDataObject as IChromatogram;
                        if (chromatogram != null)
                        {
                            // A chromatogram under a compound with ShowCpdChromatograms off is
                            // skipped even when ShowUserChromatograms is on.
                            bool show = m_settings == null || (inCompound ? m_settings.ShowCpdChromatograms : m_settings.ShowUserChromatograms);
                            bool peaks = m_settings == null || (inCompound ? m_settings.ShowCpdChromPeakTables : m_settings.ShowChromPeakTables);
                            if (show)
                            {
                                WriteData(writer, chromatogram, peaks);
                            }
                            continue;
                        }
                        // Data that is neither a compound, a chromatogram nor a spectrum is
                        // skipped.
                        ISpectrum spectrum = item.InnerDataObject as ISpectrum;
                        if (spectrum != null)
                        {
                            bool show = m_settings == null || (inCompound ? m_settings.ShowCpdSpectra : m_settings.ShowUserSpectra);
                            bool peaks = m_settings == null || (inCompound ? m_settings.ShowCpdSpectraPeakTables : m_settings.ShowSpecPeakTables);
                            if (show)
                            {
                                WriteData(writer, spectrum, peaks);
                            }
                        }
                    }
                });
            }
        }
    }

    /// <summary>The compound report: per data file, the compound table (sorted as the settings say) and each compound's chromatograms and spectra.</summary>
    public class CompoundReportGenerator : ReportGeneratorBase
    {
        private readonly IPSetCompoundReportSettings m_settings;
        private readonly IDataItem[] m_analysisItems;

        public CompoundReportGenerator(IAppState app, IPSetPrintQualReportOptions printOptions, IPSetCompoundReportSettings settings,
            IPSetCommonReportSettings commonSettings, IDataItem[] analysisItems)
            : base(app, printOptions, commonSettings)
        {
            m_settings = settings;
            m_analysisItems = analysisItems ?? new IDataItem[0];
        }

        public void GenerateCompoundReport()
        {
            foreach (IDataItem analysisItem in m_analysisItems)
            {
                IAnalysis analysis = analysisItem.InnerDataObject as IAnalysis ?? analysisItem.DataObj as IAnalysis;
                if (analysis == null)
                {
                    continue;
                }
                List<IDataItem> items = ItemsOf(analysisItem);
                // Compounds anywhere in the tree are taken, in the order ItemsOf returns them.
                List<IDataItem> compoundItems = items.FindAll(i => i.InnerDataObject is ICompound);
                // Without settings, or with None as the sort key, that order is kept.
                if (m_settings != null && m_settings.SortCpdTableBy != ResultAttribute.None)
                {
                    ResultAttribute sortBy = m_settings.SortCpdTableBy;
                    // The sign reverses the comparison for decreasing order. List.Sort is not
                    // stable, so compounds with equal values may change places.
                    int sign = m_settings.SortIncreasing ? 1 : -1;
                    compoundItems.Sort((a, b) => sign * CompareValues((ICompound)a.InnerDataObject, (ICompound)b.InnerDataObject, sortBy));
                }
                WriteReport("CompoundReport", analysis, writer =>
                {
                    WriteSampleInformation(writer, analysis);
                    // The table is written when there are no settings or ShowCompoundTable is on.
                    if (m_settings == null || m_settings.ShowCompoundTable)
                    {
                        writer.WriteStartElement("CompoundTable");
                        foreach (IDataItem item in compoundItems)
                        {
                            WriteCompound(writer, (ICompound)item.InnerDataObject);
                        }
                        writer.WriteEndElement();
                    }
                    // Details follow in the same sorted order as the table.
                    foreach (IDataItem compoundItem in compoundItems)
                    {
                        ICompound compound = (ICompound)compoundItem.InnerDataObject;
                        // An unidentified compound loses only its details when the settings ask
                        // for it; it stays in the table.
                        if (m_settings != null && m_settings.ExcludeUnIdentifiedCompoundsDetails && !IsIdentified(compound))
                        {
                            continue;
                        }
                        writer.WriteStartElement("CompoundDetails");
                        writer.WriteAttributeString("Label", compound.Label ?? string.Empty);
                        // Only the compound item's direct children are considered; a null child
                        // list gives none.
                        foreach (IDataItem child in App.GetChildDataItems(compoundItem.ItemID) ?? new List<IDataItem>())
                        {
                            IChromatogram chromatogram = child.InnerDataObject as IChromatogram;
                            // Compound chromatograms are written without peak tables.
                            if (chromatogram != null && (m_settings == null || m_settings.ShowCpdChroms))
                            {
                                WriteData(writer, chromatogram, false);
                                continue;
                            }
                            IMassSpectrum spectrum = child.InnerDataObject as IMassSpectrum;
                            if (spectrum != null)
                            {
                                // An MS stage above 1 counts as MS/MS. A missing description or MS
                                // details counts as MS.
                                bool msms = spectrum.Description != null && spectrum.Description.MSDetails != null && spectrum.Description.MSDetails.MSStage > 1;
                                bool show = m_settings == null || (msms ? m_settings.ShowFullMSMSSpectrum : m_settings.ShowFullMSSpectrum);
                                bool peaks = m_settings == null || (msms ? m_settings.ShowMSMSPeakTable : m_settings.ShowMSPeakTable);
                                if (show)
                                {
                                    WriteData(writer, spectrum, peaks);
                                }
                            }
                        }
                        writer.WriteEndElement();
                    }
                });
            }
        }

        private static bool IsIdentified(ICompound compound)
        {
            // Identified when any non-null result holds an ID result; no result list means not
            // identified.
            if (compound.ResultList == null)
            {
                return false;
            }
            for (int i = 0; i < compound.ResultList.Count; i++)
            {
                if (compound.ResultList[i] != null && compound.ResultList[i].ContainIDResult())
                {
                    return true;
                }
            }
            return false;
        }

        private static int CompareValues(ICompound a, ICompound b, ResultAttribute attribute)
        {
            bool ha = a.HasValue(attribute);
            bool hb = b.HasValue(attribute);
            // A compound lacking the value compares lower, since false sorts before true. Such
            // compounds come first in increasing order and last in decreasing order.
            if (!ha || !hb)
            {
                return ha.CompareTo(hb);
            }
            IComparable va = a.Value(attribute) as IComparable;
            object vb = b.Value(attribute);
            // When the values are not comparable or differ in type, the display strings are
            // compared ordinally, where "10" sorts before "9".
            if (va == null || vb == null || va.GetType() != vb.GetType())
            {
                return string.CompareOrdinal(a.ValueString(attribute), b.ValueString(attribute));
            }
            // Values of the same comparable type use their own ordering, so doubles compare
            // numerically.
            return va.CompareTo(vb);
        }
    }

    /// <summary>The acquisition method report: per data file, its sample information and acquisition description.</summary>
    public class AcquisitionMethodReportGenerator : ReportGeneratorBase
    {
        private readonly IDataItem[] m_analysisItems;

        public AcquisitionMethodReportGenerator(IAppState app, IPSetPrintQualReportOptions printOptions,
            IPSetCommonReportSettings commonSettings, IDataItem[] analysisItems)
            : base(app, printOptions, commonSettings)
        {
            // A null array yields no reports.
            m_analysisItems = analysisItems ?? new IDataItem[0];
        }

        public void GenerateAcquisitionMethodReport()
        {
            // AnalysesOf drops duplicates, so a data file selected twice gets one report.
            foreach (IAnalysis analysis in AnalysesOf(m_analysisItems))
            {
                WriteReport("AcquisitionMethodReport", analysis, writer =>
                {
                    WriteSampleInformation(writer, analysis);
                    WriteAcquisition(writer, analysis);
                });
            }
        }
    }

    /// <summary>The method report: every reportable parameter of the current method.</summary>
    public class QualMethodReportGenerator : ReportGeneratorBase
    {
        public QualMethodReportGenerator(IAppState app, IPSetPrintQualReportOptions printOptions, IPSetCommonReportSettings commonSettings)
            : base(app, printOptions, commonSettings)
        {
        }

        public void GenerateQualMethodReport()
        {
            // With no data file, the report is named after the method and goes to the specified
            // folder, else the method folder, else the temporary folder.
            WriteReport("MethodReport", null, writer => WriteMethod(writer, App == null ? null : App.CurrentDAMethod));
        }
    }

    /// <summary>The plot window report: the chromatograms and spectra the plot window shows.</summary>
    public class PlotReportGenerator : ReportGeneratorBase
    {
        private readonly IPSetPlotWindowReportOptions m_options;
        private readonly IPSetPlotReportSettings m_settings;

        public PlotReportGenerator(IAppState app, IPSetPrintQualReportOptions printOptions, IPSetCommonReportSettings commonSettings,
            IPSetPlotWindowReportOptions options, IPSetPlotReportSettings settings)
            : base(app, printOptions, commonSettings)
        {
            m_options = options;
            m_settings = settings;
        }

        public void GeneratePlotReport()
        {
            // The ids are read once, before the report is written.
            int[] ids = m_settings == null ? null : m_settings.VisibleDataItems;
            WriteReport("PlotReport", null, writer =>
            {
                // Without ids or an app the report is still written, holding only the QualReport
                // root.
                if (ids == null || App == null)
                {
                    return;
                }
                foreach (int id in ids)
                {
                    IDataItem item = App.GetDataItem(id);
                    // Ids with no item, or whose item holds no chromatogram or spectrum, are
                    // skipped.
                    IFXData data = item == null ? null : item.InnerDataObject as IFXData;
                    if (data != null)
                    {
                        writer.WriteStartElement("Plot");
                        writer.WriteAttributeString("OnePerPage", (m_settings != null && m_settings.ShowOnePlotPerPage).ToString());
                        // Peaks are always requested here; the common settings' peak limits still
                        // apply.
                        WriteData(writer, data, true);
                        writer.WriteEndElement();
                    }
                }
            });
        }
    }

    /// <summary>
    /// The report generator of the report commands (AppManager.ReportGenerator): a report of the
    /// contents the command selects for the selected data files, written with the data file
    /// report settings of the current method; a plot window's Text, Excel, mgf or ASCII mzML
    /// export writes the plotted data instead (<see cref="ReportGeneratorBase.ExportPlotData"/>).
    /// </summary>
    public class QualReportGenerator : ReportGeneratorBase, IReportGenerator, IInterruptAlgorithm
    {
        /// <summary>
        /// Never null: the setter replaces null with a fresh indicator.
        /// </summary>
        private CancelIndicator m_cancelIndicator = new CancelIndicator();

        /// <summary>
        /// With no print options or common settings, every report gets a portrait Letter PDF,
        /// existing folders are replaced, and reports go beside their data files.
        /// </summary>
        public QualReportGenerator(IAppState app)
            : base(app, null, null)
        {
        }

        public CancelIndicator CancelIndicator
        {
            get { return m_cancelIndicator; }
            set { m_cancelIndicator = value ?? new CancelIndicator(); }
        }

        public event ProgressEventHandler ProgressEvent;

        public void GenerateReport(IAppState appState, IPSetReportCommand paramSet, IAnalysis[] selectedAnalyses)
        {
            // A null parameter set means the default contents and no export.
            ReportContents contents = paramSet == null ? ReportContents.SoftwareDefaultReport : paramSet.SelectedContents;
            IAnalysis[] analyses = selectedAnalyses ?? new IAnalysis[0];
            // The export runs once for all data files before the loop, so a cancel does not
            // interrupt it.
            bool exported = ExportPlotData(paramSet, analyses);
            for (int i = 0; i < analyses.Length; i++)
            {
                // Checked before each data file. A cancel returns at once, so no End progress
                // event is raised.
                if (m_cancelIndicator.Cancel)
                {
                    return;
                }
                IAnalysis analysis = analyses[i];
                if (!exported)
                {
                    // The report kind is the contents name, so the folder becomes run1_<contents>.
                    WriteReport(contents.ToString(), analysis, writer =>
                    {
                        WriteSampleInformation(writer, analysis);
                        WriteAcquisition(writer, analysis);
                    });
                }
                // The handler is copied to a local before the null check, so one removed in
                // between is not invoked on null.
                ProgressEventHandler handler = ProgressEvent;
                if (handler != null)
                {
                    // The last data file's report ends the task (the progress box closes on it).
                    ProgressStage stage = i == analyses.Length - 1 ? ProgressStage.End : ProgressStage.Processing;
                    // The percentage is truncated: with three data files the events report 33, 66
                    // and 100. An empty selection raises no events.
                    handler(this, new ProgressEventArgs(stage, analysis.Name, (int)(100.0 * (i + 1) / analyses.Length)));
                }
            }
        }
    }
}
