/*
 * Exports the spectra of a data file as delimited text. DoExportDataFile opens the file and reads
 * a total ion chromatogram, filtered by MS level and retention time, to get a scan id and time for
 * each spectrum. It writes the header sections, then one line per spectrum. Each scan is read
 * through ReadScanSpectrum, which can peak detect and filter, and its points are cut by
 * GetExportPoints using the mass filter and profile threshold. The writer, delimiter, parameters
 * and data access are instance fields that exist only while DoExportDataFile runs, so the
 * protected helpers only work inside an export. Progress is raised at the start, after each
 * spectrum and at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Exports the MS spectra of a data file into a delimited text file: a title, the data
    /// source, the sample information and the filters used, then one line per spectrum (its scan
    /// settings followed by its mass and abundance pairs), laid out with the labels of
    /// CSVExportStringConstants. Derived formats (TOFCSVExport) replace the header and spectrum
    /// lines and keep the reading, filtering and peak detection done here.
    /// </summary>
    public class CSVExport : IExportDataFile, IInterruptAlgorithm
    {
        #region Protected members

        /// <summary>The device-layer reader of the data file being exported.</summary>
        protected IBDADataAccess m_BDADataAccess;
        /// <summary>The output file.</summary>
        protected StreamWriter m_StreamWriter;
        /// <summary>The delimiter written between the values of a line.</summary>
        protected string m_TextDelimter = ",";
        /// <summary>The parameters of the current export.</summary>
        protected IExportParams m_ExportParams;
        /// <summary>Set by the caller to stop the export between spectra.</summary>
        protected CancelIndicator m_CancelIndicator = new CancelIndicator();

        #endregion

        #region Private members

        /// <summary>
        /// The program-level data access opened by OpenDataFile. It is also cast to IBDAConversion
        /// for peak detection and to ISample for sample data, so both casts throw
        /// InvalidCastException if the object does not implement them.
        /// </summary>
        private IDataAccess m_DataAccess;
        /// <summary>
        /// Set by WriteSpectraHeaderInfo and read after the spectrum loop. An override of that
        /// method that neither calls the base nor sets this flag gets no SpectraInfoSection_End
        /// line.
        /// </summary>
        private bool m_SpectraSectionOpen;

        #endregion

        #region IExportDataFile Members

        /// <summary>
        /// Nothing is needed beyond the cancel flag, which every instance has from its creation.
        /// </summary>
        public virtual bool Initialize()
        {
            // True for any instance unless the CancelIndicator setter was given null.
            return m_CancelIndicator != null;
        }

        /// <summary>
        /// Writes the spectra of exportParams.FileName that pass its filters to the output file
        /// (DestinationPath and OutputFileName, or the data file's name with this format's
        /// extension when no output name is given).
        /// </summary>
        public virtual void DoExportDataFile(IExportParams exportParams)
        {
            if (exportParams == null)
            {
                throw new ArgumentNullException("exportParams");
            }
            m_ExportParams = exportParams;
            // Set before any line is written, because the header, range and spectrum writers all
            // join values with this field.
            m_TextDelimter = GetDelimiter(exportParams.TextDelimiter);
            string outputFile = GetOutputFilePath(exportParams, DefaultExtension(exportParams));

            OpenDataFile(exportParams.FileName);
            try
            {
                // Read before the writer is created, so a failure here leaves no output file
                // behind.
                IBDAChromData tic = ReadScanTimes();
                NotifyProgress(ProgressStage.Start, 0);
                // UTF8Encoding(false) writes no byte-order mark, and append false overwrites an
                // existing file. The using disposes the writer even when writing throws.
                using (m_StreamWriter = new StreamWriter(outputFile, false, new UTF8Encoding(false)))
                {
                    // Reset on each export because the same instance can be run again.
                    m_SpectraSectionOpen = false;
                    WriteHeaderFilterInfo();
                    WriteSpectraHeaderInfo(tic.TotalDataPoints);
                    for (int i = 0; i < tic.TotalDataPoints; i++)
                    {
                        // Checked before each spectrum. A cancelled export still writes the end
                        // marker and reports End at 100, so the file can hold fewer spectrum lines
                        // than its NumberOfSpectra count.
                        if (m_CancelIndicator.Cancel)
                        {
                            break;
                        }
                        IBDASpecData spectrum = ReadScanSpectrum(tic.ScanIds[i]);
                        // Null when the scan yields no spectrum. No line is written for it, which
                        // also makes the count exceed the lines.
                        if (spectrum != null)
                        {
                            WriteSpectrumIntoOutputFile(i, tic.XArray[i], spectrum);
                        }
                        // The percentage truncates: with 3 spectra, after the first 100.0 * 1 / 3
                        // = 33.33 becomes 33.
                        NotifyProgress(ProgressStage.Continue, (int)(100.0 * (i + 1) / tic.TotalDataPoints));
                    }
                    if (m_SpectraSectionOpen)
                    {
                        m_StreamWriter.WriteLine(CSVExportStringConstants.SpectraInfoSection_End);
                    }
                }
                NotifyProgress(ProgressStage.End, 100);
            }
            finally
            {
                // The using block has already disposed the writer. Clearing the field makes any
                // later helper call fail on null rather than write to a closed stream.
                m_StreamWriter = null;
                // Runs after read or write errors too, so the data file is closed on every path
                // past OpenDataFile.
                CloseDataFile();
            }
        }

        #endregion

        #region Export steps

        /// <summary>
        /// Writes the title, the data source, the sample information and the filters.
        /// </summary>
        protected virtual void WriteHeaderFilterInfo()
        {
            m_StreamWriter.WriteLine(CSVExportStringConstants.TitleSection_Start);
            m_StreamWriter.WriteLine(CSVExportStringConstants.Title1);
            m_StreamWriter.WriteLine(CSVExportStringConstants.Title2);
            m_StreamWriter.WriteLine(CSVExportStringConstants.TitleSection_End);

            // Read once and used both for the acquisition time and for the sample rows. It is null
            // when the file has no sample data.
            DataTable sample = GetSampleTable();
            m_StreamWriter.WriteLine(CSVExportStringConstants.DataSourceSection_Start);
            m_StreamWriter.WriteLine(CSVExportStringConstants.DataFileName + m_TextDelimter + m_ExportParams.FileName);
            // Looked up by the row whose InternalName is "AcqTime"; NoData when there is no such
            // row.
            m_StreamWriter.WriteLine(CSVExportStringConstants.AcquiredDateTime + m_TextDelimter + SampleValue(sample, "AcqTime"));
            m_StreamWriter.WriteLine(CSVExportStringConstants.DataSourceSection_End);

            m_StreamWriter.WriteLine(CSVExportStringConstants.SampleInfoSection_Start);
            if (sample != null)
            {
                foreach (DataRow row in sample.Rows)
                {
                    m_StreamWriter.WriteLine(Convert.ToString(row["DisplayName"], CultureInfo.InvariantCulture) + m_TextDelimter
                        + Convert.ToString(row["DisplayValue"], CultureInfo.InvariantCulture));
                }
            }
            m_StreamWriter.WriteLine(CSVExportStringConstants.SampleInfoSection_End);

            string noData = CSVExportStringConstants.NoData;
            m_StreamWriter.WriteLine(CSVExportStringConstants.FilterSection_Start);
            m_StreamWriter.WriteLine(CSVExportStringConstants.MSLevel + m_TextDelimter + m_ExportParams.MSLevelValue.ToString());
            // RangeText writes start and end as two separate values, so these lines have one more
            // column than the others unless there is no filter.
            m_StreamWriter.WriteLine(CSVExportStringConstants.TimeRange + m_TextDelimter + RangeText(m_ExportParams.RTFilterValue));
            m_StreamWriter.WriteLine(CSVExportStringConstants.MassRange + m_TextDelimter + RangeText(m_ExportParams.MZFilterValue));
            // Reports PeakData whenever profile peak detection is requested, whatever the storage
            // of the file itself.
            m_StreamWriter.WriteLine(CSVExportStringConstants.StorageType + m_TextDelimter
                + (m_ExportParams.PeakDetectProfileData ? CSVExportStringConstants.PeakData : CSVExportStringConstants.ProfileData));
            // Zero or negative thresholds mean none is applied and are written as NoData. Likewise
            // a MaxPeakCount of zero or less means all peaks, matching the count limit that
            // ReadScanSpectrum enables only when it is positive.
            m_StreamWriter.WriteLine(CSVExportStringConstants.ProfileAbsThreshold + m_TextDelimter
                + (m_ExportParams.ProfileAbsThreshold > 0 ? m_ExportParams.ProfileAbsThreshold.ToString(CultureInfo.InvariantCulture) : noData));
            m_StreamWriter.WriteLine(CSVExportStringConstants.PeakAbsThreshold + m_TextDelimter
                + (m_ExportParams.AbsThreshold > 0 ? m_ExportParams.AbsThreshold.ToString(CultureInfo.InvariantCulture) : noData));
            m_StreamWriter.WriteLine(CSVExportStringConstants.PeakRelativeThreshold + m_TextDelimter
                + (m_ExportParams.PctThreshold > 0 ? m_ExportParams.PctThreshold.ToString(CultureInfo.InvariantCulture) : noData));
            m_StreamWriter.WriteLine(CSVExportStringConstants.MaximumNumberOfPeaks + m_TextDelimter
                + (m_ExportParams.MaxPeakCount > 0 ? m_ExportParams.MaxPeakCount.ToString(CultureInfo.InvariantCulture) : CSVExportStringConstants.AllPeaks));
            m_StreamWriter.WriteLine(CSVExportStringConstants.FilterSection_End);
        }

        /// <summary>
        /// Writes the number of spectra and the column titles of the spectrum lines.
        /// </summary>
        /// <param name="chromLength">Number of spectra to write.</param>
        protected virtual void WriteSpectraHeaderInfo(int chromLength)
        {
            m_SpectraSectionOpen = true;
            m_StreamWriter.WriteLine(CSVExportStringConstants.SpectraInfoSection_Start);
            // The count of chromatogram points, written before any spectrum is read.
            m_StreamWriter.WriteLine(CSVExportStringConstants.NumberOfSpectra + m_TextDelimter + chromLength.ToString(CultureInfo.InvariantCulture));
            // The thirteen settings titles before Mass1 match, in order, the thirteen values built
            // in WriteSpectrumIntoOutputFile. Changing one list needs the same change in the
            // other. The Mass/Abundance titles describe the repeating pairs that follow.
            string[] titles = new string[]
            {
                CSVExportStringConstants.SpectraNumber, CSVExportStringConstants.RetentionTime, CSVExportStringConstants.Period,
                CSVExportStringConstants.Experiment, CSVExportStringConstants.Polarity, CSVExportStringConstants.ScanType,
                CSVExportStringConstants.IonizationMode, CSVExportStringConstants.SaturationThreshold, CSVExportStringConstants.FragmentorVoltage,
                CSVExportStringConstants.CollisionEnergy, CSVExportStringConstants.PrecursorIon, CSVExportStringConstants.SpectraMassRange,
                CSVExportStringConstants.NumberOfDataPoints, CSVExportStringConstants.Mass1, CSVExportStringConstants.Abundance1,
                CSVExportStringConstants.Mass2, CSVExportStringConstants.Abundance2, CSVExportStringConstants.ExtentMassAbundanceRange,
                CSVExportStringConstants.MassN, CSVExportStringConstants.AbundanceN
            };
            m_StreamWriter.WriteLine(string.Join(m_TextDelimter, titles));
        }

        /// <summary>
        /// Writes one spectrum line: its settings, then the mass and abundance pairs within the
        /// mass filter (and, for profile data exported as profile, at or above the profile
        /// threshold).
        /// </summary>
        protected virtual void WriteSpectrumIntoOutputFile(int iter, double retentionTime, IBDASpecData spectrum)
        {
            // Scan settings are only available from a BDASpecData. For any other implementation,
            // period, experiment, scan type, saturation and fragmentor voltage are written as
            // NoData.
            BDASpecData bdaSpec = spectrum as BDASpecData;
            MSOverallScanRecordInfo scanRecord = bdaSpec == null ? null : bdaSpec.MSOverallScanRecordInformation;
            MSDetails details = bdaSpec == null ? null : bdaSpec.MSDetails;
            // The ionization mode comes from the file information, so it is the same on every
            // line.
            IBDAMSScanFileInformation fileInfo = m_BDADataAccess.FileInformation.MSScanFileInformation;

            double[] mz;
            float[] abundance;
            GetExportPoints(spectrum, out mz, out abundance);
            StringBuilder pairs = new StringBuilder();
            for (int i = 0; i < mz.Length; i++)
            {
                // Each pair starts with a delimiter so it follows the point count directly. For
                // example, mass 100.5 with abundance 2000 appends ",100.5,2000".
                pairs.Append(m_TextDelimter).Append(mz[i].ToString(CultureInfo.InvariantCulture))
                    .Append(m_TextDelimter).Append(abundance[i].ToString(CultureInfo.InvariantCulture));
            }
            // The number of points after the mass and threshold filters, so it matches the pairs
            // written.
            int points = mz.Length;
            // The mass range uses the spectrum as read, before GetExportPoints. For x = [100, 150,
            // 900] it is "100 - 900" even when a mass filter drops 900.
            double[] x = spectrum.XArray;

            string noData = CSVExportStringConstants.NoData;
            // Collision energy and precursor are only reported for MS stage 2 or above; otherwise
            // they are NoData.
            bool msms = details != null && details.MSStage > 1;
            string precursor = noData;
            if (msms && details.MZOfInterest.Count > 0)
            {
                // The precursor is the Start of the first m/z-of-interest range.
                precursor = details.MZOfInterest[0].Start.ToString(CultureInfo.InvariantCulture);
            }
            string massRange = x.Length == 0 ? noData
                : x[0].ToString(CultureInfo.InvariantCulture) + " - " + x[x.Length - 1].ToString(CultureInfo.InvariantCulture);
            string[] values = new string[]
            {
                (iter + 1).ToString(CultureInfo.InvariantCulture),
                retentionTime.ToString(CultureInfo.InvariantCulture),
                scanRecord == null ? noData : scanRecord.TimeSegmentID.ToString(CultureInfo.InvariantCulture),
                scanRecord == null ? noData : scanRecord.MethodNumber.ToString(CultureInfo.InvariantCulture),
                spectrum.IonPolarity == IonPolarity.Negative ? "-" : "+",
                details == null ? noData : EnumText(details.MSScanType),
                EnumText(fileInfo.IonModes),
                bdaSpec == null || bdaSpec.SaturationThreshold <= 0 ? noData : bdaSpec.SaturationThreshold.ToString(CultureInfo.InvariantCulture),
                details == null ? noData : details.FragmentorVoltage.ToString(CultureInfo.InvariantCulture),
                msms ? details.CollisionEnergy.ToString(CultureInfo.InvariantCulture) : noData,
                precursor,
                massRange,
                points.ToString(CultureInfo.InvariantCulture)
            };
            m_StreamWriter.WriteLine(string.Join(m_TextDelimter, values) + pairs.ToString());
        }

        #endregion

        #region Reading

        /// <summary>
        /// Opens the data file through the program's data access, whose device-layer reader the
        /// export reads from.
        /// </summary>
        protected void OpenDataFile(string fileName)
        {
            // A new data access object is created for each export and released by CloseDataFile.
            m_DataAccess = new DataAccess();
            m_DataAccess.OpenDataFile(fileName);
            m_BDADataAccess = m_DataAccess.BaseDataAccess;
        }

        protected void CloseDataFile()
        {
            if (m_DataAccess != null)
            {
                // Closes only what was opened. Both fields are then cleared, so a second call does
                // nothing.
                m_DataAccess.CloseDataFile();
            }
            m_DataAccess = null;
            m_BDADataAccess = null;
        }

        /// <summary>
        /// The total ion chromatogram of the scans of the chosen MS level within the retention
        /// time filter: one point (time and scan id) per spectrum to export.
        /// </summary>
        protected IBDAChromData ReadScanTimes()
        {
            BDAChromFilter filter = new BDAChromFilter();
            filter.ChromatogramType = ChromType.TIC;
            filter.MSLevelFilter = m_ExportParams.MSLevelValue;
            // Without a non-empty retention time filter, every scan of the chosen MS level is
            // listed.
            if (m_ExportParams.RTFilterValue != null && !m_ExportParams.RTFilterValue.IsEmpty())
            {
                filter.ScanRange = m_ExportParams.RTFilterValue;
            }
            IBDAChromData[] chroms = m_BDADataAccess.ReadChromatogram(filter);
            // Only the first chromatogram returned is used.
            return chroms[0];
        }

        /// <summary>
        /// The spectrum of one scan; profile data is peak detected, and peak data filtered by the
        /// peak thresholds and count, when the parameters ask for it.
        /// </summary>
        protected IBDASpecData ReadScanSpectrum(int scanId)
        {
            BDASpecFilter filter = new BDASpecFilter();
            filter.ScanIds = new int[] { scanId };
            // Chooses which storage to read from files that hold both: peak data first when peak
            // spectra are requested, otherwise profile first.
            filter.DesiredMSStorageType = m_ExportParams.ExtractionTypeForDualModeStorageFiles == MSStorageMode.MSPeakSpectra
                ? DesiredMSStorageType.PeakElseProfile : DesiredMSStorageType.ProfileElsePeak;
            IBDASpecData[] spectra = m_BDADataAccess.ReadSpectrum(filter);
            if (spectra.Length == 0)
            {
                return null;
            }
            BDASpecData spectrum = (BDASpecData)spectra[0];
            bool profile = spectrum.MSStorageMode == MSStorageMode.ProfileSpectrum;
            // Profile data exported as profile is returned unchanged. Its only abundance filter is
            // the profile threshold applied later in GetExportPoints.
            if (profile && !m_ExportParams.PeakDetectProfileData)
            {
                return spectrum;
            }
            double[] x = spectrum.XArray;
            // Heights are handled as doubles because FilterPeaks takes them by ref in that form.
            double[] y = new double[spectrum.TotalDataPoints];
            if (profile)
            {
                IPeakList peaks = null;
                FindPeaksMSParameters parameters = new FindPeaksMSParameters();
                parameters.PeakFilterParameters = new PSetMSPeakFilter();
                // The finder applies no peak filter of its own. Thresholds and count come only
                // from FilterPeaks below, using the export parameters.
                parameters.PeakFilterParameters.PeakFilter = PeakFilterType.None;
                parameters.TOFParameters = new PSetTofPeakFinder();
                FindPeaksMS finder = new FindPeaksMS();
                // Only the center and height of each peak are used, so area and width are not
                // computed.
                finder.DoArea = false;
                finder.DoWidth = false;
                ISpectrum converted = ((IBDAConversion)m_DataAccess).FromBdaSpecData(spectrum);
                // The peak list is returned by ref; a null list is treated as zero peaks.
                finder.FindPeaks((IFXData)converted, parameters, ref peaks);
                int count = peaks == null ? 0 : peaks.Count;
                x = new double[count];
                y = new double[count];
                for (int i = 0; i < count; i++)
                {
                    x[i] = peaks[i].CenterX;
                    y[i] = peaks[i].Height;
                }
            }
            else
            {
                // Peak data is copied into the double array so that it passes through the same
                // FilterPeaks call as detected peaks.
                for (int i = 0; i < y.Length; i++)
                {
                    y[i] = spectrum.YArray[i];
                }
            }
            // Applied to both detected peaks and spectra stored as peaks. The count limit is
            // switched on only when MaxPeakCount is positive.
            BaseUtilities.FilterPeaks(ref x, ref y, m_ExportParams.AbsThreshold, m_ExportParams.PctThreshold,
                m_ExportParams.MaxPeakCount > 0, m_ExportParams.MaxPeakCount);
            float[] heights = new float[y.Length];
            for (int i = 0; i < y.Length; i++)
            {
                heights[i] = (float)y[i];
            }
            // The result is marked PeakDetectedSpectrum, so GetExportPoints does not apply the
            // profile threshold to it. The settings copied below let the spectrum line still
            // report them.
            BDASpecData result = new BDASpecData(x, heights, spectrum.SpecFilter, spectrum.IonPolarity,
                MSStorageMode.PeakDetectedSpectrum, spectrum.AcquiredTimeRange);
            result.MSDetails = spectrum.MSDetails;
            result.MSOverallScanRecordInformation = spectrum.MSOverallScanRecordInformation;
            result.SaturationThreshold = spectrum.SaturationThreshold;
            return result;
        }

        /// <summary>
        /// The points of a spectrum to write: those within the mass filter and, for profile data
        /// exported as profile, at or above the profile threshold.
        /// </summary>
        protected void GetExportPoints(IBDASpecData spectrum, out double[] mz, out float[] abundance)
        {
            // A threshold of zero means abundance is not filtered. This applies to peak data and
            // to profile data that was peak detected.
            double threshold = 0;
            if (spectrum.MSStorageMode == MSStorageMode.ProfileSpectrum && !m_ExportParams.PeakDetectProfileData)
            {
                threshold = m_ExportParams.ProfileAbsThreshold;
            }
            IRange mzFilter = m_ExportParams.MZFilterValue;
            bool filterMz = mzFilter != null && !mzFilter.IsEmpty();
            List<double> xs = new List<double>();
            List<float> ys = new List<float>();
            for (int i = 0; i < spectrum.TotalDataPoints; i++)
            {
                double x = spectrum.XArray[i];
                float y = spectrum.YArray[i];
                // Both bounds are inclusive. With Min 100 and Max 200, masses 100 and 200 are kept
                // and 200.1 is dropped. With a threshold of 50, an abundance of 49.9 is dropped
                // and 50 is kept.
                if ((filterMz && (x < mzFilter.Min || x > mzFilter.Max)) || (threshold > 0 && y < threshold))
                {
                    continue;
                }
                xs.Add(x);
                ys.Add(y);
            }
            mz = xs.ToArray();
            abundance = ys.ToArray();
        }

        /// <summary>The sample information of the data file (null when it has none).</summary>
        protected DataTable GetSampleTable()
        {
            // Only the first table of the default sample category is used.
            DataSet sample = ((ISample)m_DataAccess).GetSampleData(SampleCategory.Default);
            return sample == null || sample.Tables.Count == 0 ? null : sample.Tables[0];
        }

        private static string SampleValue(DataTable sample, string internalName)
        {
            if (sample != null)
            {
                foreach (DataRow row in sample.Rows)
                {
                    // The InternalName match ignores case, and the first matching row wins.
                    if (string.Equals(Convert.ToString(row["InternalName"], CultureInfo.InvariantCulture), internalName, StringComparison.OrdinalIgnoreCase))
                    {
                        return Convert.ToString(row["DisplayValue"], CultureInfo.InvariantCulture);
                    }
                }
            }
            return CSVExportStringConstants.NoData;
        }

        /// <summary>The name of an enum value (several flags joined with '|').</summary>
        private static string EnumText(Enum value)
        {
            // Enum.GetName returns null for a combined flags value. ToString then lists the names
            // joined by ", ", which becomes "|", so "A, B" is written as "A|B".
            return Enum.GetName(value.GetType(), value) ?? value.ToString().Replace(", ", "|");
        }

        private string RangeText(IRange range)
        {
            if (range == null || range.IsEmpty())
            {
                return CSVExportStringConstants.NoData;
            }
            return range.Start.ToString(CultureInfo.InvariantCulture) + m_TextDelimter + range.End.ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Output file

        /// <summary>".csv" for a comma delimiter, ".txt" for any other.</summary>
        protected virtual string DefaultExtension(IExportParams exportParams)
        {
            // Decided by the delimiter type, so only COMMA gives ".csv".
            return exportParams.TextDelimiter == TextDelimiterTypes.COMMA ? ".csv" : ".txt";
        }

        /// <summary>
        /// The output file: OutputFileName in DestinationPath, or the data file's name with the
        /// extension when the name is to be generated or none is given.
        /// </summary>
        protected static string GetOutputFilePath(IExportParams exportParams, string extension)
        {
            string name = exportParams.OutputFileName;
            // AutoGenerateOutputFileName overrides any name that was given.
            if (exportParams.AutoGenerateOutputFileName || string.IsNullOrEmpty(name))
            {
                // Trailing separators are trimmed so that a path such as "D:\Data\Run1.d\" still
                // yields a name: "Run1", plus the extension, gives "Run1.csv".
                name = Path.GetFileNameWithoutExtension(exportParams.FileName.TrimEnd(Path.DirectorySeparatorChar, '\\')) + extension;
            }
            string folder = exportParams.DestinationPath;
            if (string.IsNullOrEmpty(folder))
            {
                // Without a destination, the output goes next to the data file; for the path above
                // that is "D:\Data".
                folder = Path.GetDirectoryName(exportParams.FileName.TrimEnd(Path.DirectorySeparatorChar, '\\'));
            }
            return Path.Combine(folder, name);
        }

        /// <summary>The text written between values for a delimiter type.</summary>
        protected static string GetDelimiter(TextDelimiterTypes delimiter)
        {
            // Any type not listed falls back to a comma, while DefaultExtension still compares the
            // type itself.
            switch (delimiter)
            {
                case TextDelimiterTypes.SPACE:
                    return " ";
                case TextDelimiterTypes.TAB:
                    return "\t";
                case TextDelimiterTypes.COLON:
                    return ":";
                case TextDelimiterTypes.SEMICOLON:
                    return ";";
                default:
                    return ",";
            }
        }

        #endregion

        #region IInterruptAlgorithm Members

        /// <summary>
        /// The export loop reads this flag before each spectrum, so it must not be set to null
        /// while an export runs.
        /// </summary>
        public CancelIndicator CancelIndicator
        {
            get { return m_CancelIndicator; }
            set { m_CancelIndicator = value; }
        }

        /// <summary>
        /// Raised only through NotifyProgress, on the thread running the export.
        /// </summary>
        public event ProgressEventHandler ProgressEvent;

        /// <summary>Raises ProgressEvent on the exporting thread.</summary>
        protected void NotifyProgress(ProgressStage stage, int percentComplete)
        {
            // The message is always empty; only the stage and percentage carry information.
            EventHelper.FireEventSynchronously(ProgressEvent, this, new ProgressEventArgs(stage, string.Empty, percentComplete));
        }

        #endregion
    }
}
