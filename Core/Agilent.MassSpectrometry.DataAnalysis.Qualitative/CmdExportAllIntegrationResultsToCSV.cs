/*
 * Writes the integration results (peak lists) of the chromatograms in the analyses the command
 * operates on to CSV files. UV chromatograms go to one file and MS chromatograms to another.
 * Analyses are sorted by name, and CefAnalysis items are skipped. The two writers are opened
 * lazily and shared by all analyses, so one export produces at most one "_UV" and one "_MS" file.
 * Each writer is named after the first analysis in name order and placed beside its data file,
 * with a numbered suffix if that name is taken. Each chromatogram becomes a block: a title line,
 * then either a "no results" line or a header row plus one row per peak.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;

using System.Collections.Generic;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Linq;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdExportAllIntegrationResultsToCSV")]
    public class CmdExportAllIntegrationResultsToCSV : QualCommandBase
    {
        /// <summary>
        /// Used both to join fields and to decide when a caption or value must be wrapped in double
        /// quotes.
        /// </summary>
        private string separator = ",";
        private string extension = ".csv";
        private string msSuffix = "_MS";
        private string uvSuffix = "_UV";
        /// <summary>
        /// Attributes that are never exported, even when a peak list supports them and they are
        /// suitable for a table.
        /// </summary>
        private ResultAttribute[] attrToExclude = new ResultAttribute[] { ResultAttribute.None,
                                                                ResultAttribute.MassAccuMultipleSigmas,
                                                                ResultAttribute.IntensityAccuMultipleSigmas,
                                                                ResultAttribute.OriginalPeak,
                                                                ResultAttribute.FitFactor,                                                                
                                                                        };

        // This list is ordered in the following manner:
        // 1st the attributes available in the range peak table (displayed in initial order)
        // 2nd the attributes also available in den full peak list (alphabetical order)
        private List<ResultAttribute> initialOrderedSupportedAttrs = new List<ResultAttribute>()	
		        {
			        ResultAttribute.None						,
			        ResultAttribute.IndexInRange				,
			        ResultAttribute.RetentionTime				,
			        ResultAttribute.StartTime					,
			        ResultAttribute.EndTime						,
			        ResultAttribute.PeakWidth					,
			        ResultAttribute.TailingFactor				,
			        ResultAttribute.Area						,
			        ResultAttribute.Height						,
			        ResultAttribute.Name						,
			        ResultAttribute.ExactMass					,
			        ResultAttribute.MeasuredMass				,
			        ResultAttribute.RandomMztoHeightMassDelta	,
			        ResultAttribute.Sensitivity					,
			        ResultAttribute.MqScore						,
			        ResultAttribute.MqScore2					,	
			        ResultAttribute.SNRatio						,
			        ResultAttribute.UVDataSource				,	
			        ResultAttribute.SpectrumType				,
			        ResultAttribute.PeakID						,							
			        ResultAttribute.AreaPercent					,
			        ResultAttribute.HeightPercent				,
		        };

        public CmdExportAllIntegrationResultsToCSV(AppManager appManager)
            : base(appManager)
        {

        }

        public override object[] GetParameters()
        {
            return new object[] { };
        }

        internal override void DoSpecialized()
        {
            // With no analyses to work on, the command does nothing and no file is created.
            List<Analysis> analysisList = GetAnalysisListToOperate(null);
            if (analysisList.Count == 0)
                return;

            ExportPeakLists(analysisList);
        }

        /// <summary>
        /// Returns full name of file-to-export as a combination of input filename and folder path.
        /// Folder path could be automatically increased in case input file name already exists.
        /// </summary>
        /// <param name="filename">input file name</param>
        /// <returns></returns>
        protected string GetAutoIncrementedExportFile(string filename)
        {
            // If the file does not exist, the name is returned unchanged. The check happens here,
            // before any writer is opened.
            String expotFile = filename;
            // if the input filename already exists in the folder - it will be suffixed with a folder order number
            if (File.Exists(filename))
            {
                StringBuilder exportfilename = new StringBuilder();
                exportfilename.Append(Path.GetDirectoryName(filename));
                exportfilename.Append(Path.DirectorySeparatorChar);
                exportfilename.Append(Path.GetFileNameWithoutExtension(filename));

                String frontName = exportfilename.ToString();
                String backExt = Path.GetExtension(filename);

                // Probes _1, _2, … until a free name is found. For example, if Run_MS.csv and
                // Run_MS_1.csv exist, the loop stops at i = 2 and the result is Run_MS_2.csv.
                int i = 0;
                do
                {
                    i += 1;
                } while (File.Exists(frontName + "_" + i.ToString(CultureInfo.CurrentUICulture) + backExt));

                // Rebuilds the name from scratch, reusing the directory and base name captured in
                // frontName.
                exportfilename.Remove(0, exportfilename.Length);
                exportfilename.Append(frontName);
                exportfilename.Append("_");
                exportfilename.Append(i.ToString(CultureInfo.CurrentCulture));
                exportfilename.Append(backExt);

                expotFile = exportfilename.ToString();
            }
            return expotFile;
        }

        /// <summary>
        /// writes integration results of uv and ms chroms in the selected analysis to different CSV files.
        /// </summary>
        /// <param name="analysisList"></param>
        private void ExportPeakLists(List<Analysis> analysisList)
        {
            if (analysisList == null || analysisList.Count == 0)
                return;

            // Sorting by name sets the order of the blocks inside each file. It also picks
            // analyses[0], whose name both output files take.
            List<Analysis> analyses = analysisList.OrderBy(x => x.Name).ToList();
            StreamWriter msWriter = null;
            StreamWriter uvWriter = null;

            try
            {
                for (int i = 0; i < analyses.Count(); i++)
                {
                    Analysis ana = analyses[i];
                    // CefAnalysis items are not exported and open no writer.
                    if (ana is CefAnalysis)
                        continue;

                    DataItem[] chroms = QueryAnalysisChromatograms(ana.DataSourceID);
                    if (chroms == null || chroms.Count() == 0)
                        continue;

                    List<DataItem> uvChroms = new List<DataItem>();
                    List<DataItem> msChroms = new List<DataItem>();

                    foreach (DataItem di in chroms)
                    {
                        // Each chromatogram is classified by its description. The UV test runs
                        // first, so a chromatogram that passes it is never put in the MS list. One
                        // that is neither UV nor an MS type is not exported.
                        var chromDescription = (di.InnerDataObject as Chromatogram).Description;
                        if (IsUVChromOrSignal(chromDescription))
                            uvChroms.Add(di);
                        else if (BaseUtilities.IsMSChromType(chromDescription.ChromType))
                            msChroms.Add(di);
                    }

                    if (uvChroms.Count > 0)
                    {
                        // The UV file is created only when the first UV chromatogram is found, so
                        // an export with no UV data leaves no empty UV file.
                        if (uvWriter == null)
                        {
                            // we should create the uv writer only in case there are uv chroms, which is ensured here.
                            string pathUV = GetExportFilePath(uvSuffix, analyses[0]);
                            // append is false, but the path has already been moved to an unused
                            // name, so no earlier export is overwritten.
                            uvWriter = new StreamWriter(pathUV, false);
                        }
                        WriteIntegrationResultsToCSV(uvWriter, ana, uvChroms);
                    }
                    if (msChroms.Count > 0)
                    {
                        if (msWriter == null)
                        {
                            // Named after the first analysis in name order, not the current one,
                            // so every analysis's MS blocks share this single file.
                            string pathMS = GetExportFilePath(msSuffix, analyses[0]);
                            msWriter = new StreamWriter(pathMS, false);
                        }
                        WriteIntegrationResultsToCSV(msWriter, ana, msChroms);
                    }
                }

                if (uvWriter != null)
                    uvWriter.Flush();
                if (msWriter != null)
                    msWriter.Flush();
            }
            catch (Exception)
            {
                
            }
            finally
            {
                // Runs on success and on error alike, closing whichever writers were actually
                // opened.
                if (uvWriter != null)
                    uvWriter.Close();
                if (msWriter != null)
                    msWriter.Close();
            }
        }

        private void WriteIntegrationResultsToCSV(StreamWriter streamWriter, Analysis analysis, List<DataItem> diChroms)
        {
            // Each chromatogram adds a title line. If it has peaks, a header row, one row per peak
            // and a blank line follow. If not, a quoted "No integration results available" line
            // follows, with no blank line after it.
            foreach (DataItem chromItem in diChroms)
            {
                IChromatogram chrom = chromItem.InnerDataObject as Chromatogram;
                IPeakList curPeakList = chrom.PeakList;
                WriteOneIntegrationResultsTitle(streamWriter, analysis, chrom);

                // no peak list found
                if (curPeakList == null || curPeakList.Count() == 0)
                {
                    StringBuilder builder = new StringBuilder();
                    builder.AppendFormat("\"{0}\"\r\n", "No integration results available");
                    streamWriter.Write(builder.ToString());
                    continue;
                }

                // peak list found
                WritePeakAttributes(analysis.FilePath, curPeakList, streamWriter, chrom);
                streamWriter.WriteLine(string.Empty);
            }
        }

        private string GetExportFilePath(string suffix, Analysis analysis)
        {
            // For example, an analysis named "Sample1.d" with suffix "_MS" gives "Sample1_MS.csv",
            // in the folder that contains the analysis file path.
            String myfilename = Path.GetFileNameWithoutExtension(analysis.Name) + suffix + extension;
            string lastFolder = Path.GetDirectoryName(analysis.FilePath);

            string path = lastFolder + Path.DirectorySeparatorChar + myfilename;
            // Creates the target folder if it is missing, so the StreamWriter can open the file.
            if (!Directory.Exists(Path.GetDirectoryName(path)))
                Directory.CreateDirectory(Path.GetDirectoryName(path));

            // if the input filename already exists in the folder - it will be suffixed with a folder order number
            String exportFile = GetAutoIncrementedExportFile(path);
            return exportFile;
        }

        private void WriteOneIntegrationResultsTitle(StreamWriter streamwriter, Analysis analysis, IChromatogram chrom)
        {
            StringBuilder builder = new StringBuilder();
            // The title row holds the quoted analysis file path and the chromatogram title. The
            // title is quoted with a leading space inside the quotes.
            builder.AppendFormat("\"{0}\"", analysis.FilePath);
            builder.Append(separator);
            builder.AppendFormat("\" {0}\"", chrom.Title);
            streamwriter.WriteLine(builder.ToString());
        }

        /// <summary>
        /// Writes peak attributes of a supported attribute.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="iPeakList"></param>
        /// <param name="writer"></param>
        private void WritePeakAttributes(string filename, IPeakList iPeakList, StreamWriter writer, IChromatogram chrom )
        {
            // Writes nothing, not even a header, if any input is missing, the file name is empty,
            // or the list has no peaks.
            if (filename == String.Empty || iPeakList == null || iPeakList.Count == 0 || writer == null || chrom == null)
                return;

            // Computed once per peak list, so the header and every data row use the same columns
            // in the same order.
            List<ResultAttribute> supportedAttrs = GetOrderedAttrsToExport(iPeakList);

            StringBuilder builder = new StringBuilder();
            // Every header and data row starts with two fixed columns: the quoted file name and
            // the peak index. They are written with a space before the separator.
            builder.AppendFormat("\"{0}\" {1}", filename, separator);
            writer.Write(builder.ToString());
            builder.Clear();

            string indexPeak = BaseUtilities.GetEnumString(ResultAttribute.PeakIndex, DataValueType.Real, StringType.Abbreviated, StringCasing.TitleCase, true);
            builder.AppendFormat("\"{0}\" {1}", indexPeak, separator);
            writer.Write(builder.ToString());

            // builds the header line: writes attributes name 
            foreach (ResultAttribute attr in supportedAttrs)
            {
                string cap = GetRACaption(iPeakList, attr);
                // Captions containing the separator are quoted so they stay in one CSV column.
                if (cap.Contains(separator))
                    cap = "\"" + cap + "\"";
                writer.Write(cap + separator);
            }
            writer.WriteLine(string.Empty);
            string _value;

            // Data rows number peaks from 1 in list order, matching the PeakIndex header column.
            for (int i = 0; i < iPeakList.Count(); i++)
            {
                IResultAttributes peak = iPeakList[i] as IResultAttributes;

                builder.Clear();
                builder.AppendFormat("\"{0}\" {1}", filename, separator);
                writer.Write(builder.ToString());
                builder.Clear();

                builder.AppendFormat("\"{0}\" {1}", i + 1, separator);
                writer.Write(builder.ToString());

                foreach (ResultAttribute attr in supportedAttrs)
                {
                    // An attribute the peak has no value for leaves an empty field. The separator
                    // is still written, so columns stay aligned, and each row ends with a trailing
                    // separator.
                    if (peak.HasValue(attr))
                    {
                        _value = peak.ValueString(attr);
                        if (_value.Contains(separator))
                            _value = "\"" + _value + "\"";
                        writer.Write(_value);
                    }

                    writer.Write(separator);
                }

                writer.WriteLine(string.Empty);
            }
        }

        /// <summary>
        /// Gets the attribute caption in the report, based upon the attribute enum.
        /// </summary>
        /// <param name="iPeakList">IPeakList object containing the peaks</param>
        /// <param name="resultAttribute">The ResultAttribute (enum) of interest.</param>
        /// <returns>String of the caption, or blank if nothing found</returns>
        private string GetRACaption(IPeakList iPeakList, ResultAttribute resultAttribute)
        {
            if (iPeakList == null || iPeakList.Count == 0)
                return string.Empty;

            // Captions are taken from the first peak's attribute definitions, so all peaks in the
            // list are treated as sharing one set of definitions.
            IChromPeak chromPeak = iPeakList[0] as IChromPeak;
            IResultAttributeDefinitions definitions = chromPeak.ResultAttributeDefinitions;

            string strAbbreviatedName = definitions.AbbreviatedName(resultAttribute);
            return strAbbreviatedName;
        }

        private List<ResultAttribute> GetOrderedAttrsToExport(IPeakList iPeakList)
        {
            // An empty list returns the shared initial list itself rather than a filtered copy.
            if (iPeakList == null || iPeakList.Count <= 0)
                return initialOrderedSupportedAttrs;

            List<ResultAttribute> orderedAttrs = new List<ResultAttribute>();

            IChromPeak chromPeak = iPeakList[0] as IChromPeak;
            IResultAttributeDefinitions atrribDefinitions = chromPeak.ResultAttributeDefinitions;

            // used for comparison with initialOrderedSupportedAttrs-list, to pick the ones supported.
            List<ResultAttribute> availableResultAttrs = chromPeak.ResultAttributeDefinitions.SupportedAttributes;

            // First pass: keeps the predefined order and keeps only attributes the peaks support,
            // that suit a table and that are not excluded. None is in both the predefined and
            // excluded lists, so it never passes.
            foreach (ResultAttribute attr in initialOrderedSupportedAttrs)
            {
                if (availableResultAttrs.Contains(attr) && atrribDefinitions.SuitableForTable(attr) && !attrToExclude.Contains(attr))
                    orderedAttrs.Add(attr);
            }

            // This adds non initial ordered supported attributes but suitable for table presentation.
            foreach (ResultAttribute attr in availableResultAttrs)
            {
                if (atrribDefinitions.SuitableForTable(attr) && !attrToExclude.Contains(attr) && !initialOrderedSupportedAttrs.Contains(attr))
                    orderedAttrs.Add(attr);
            }

            return orderedAttrs;
        }

        protected static bool IsUVChromOrSignal(IChromDescription chromDescription)
        {
            // Both conditions must hold: a UV-type chromatogram type, and an acquisition data
            // source whose device is one of the UV or DAD device types listed below.
            if (chromDescription.ChromType != ChromType.UV_VIS && chromDescription.ChromType != ChromType.DAD_UV_VIS && chromDescription.ChromType != ChromType.DAD_UV_VIS_2D)
                return false;

            var acqDataSource = chromDescription.DataSource as IAcqDataSource;
            // A data source that is not an acquisition data source never counts as UV.
            if (acqDataSource == null)
                return false;

            switch (acqDataSource.DeviceType)
            {
                case DeviceType.UltraVioletDetector:
                case DeviceType.ChemStationUltraVioletDetector:
                case DeviceType.UVDetectorNumber1:
                case DeviceType.UVDetectorNumber2:
                case DeviceType.UVDetectorNumber3:
                case DeviceType.UVDataSource:
                case DeviceType.CompositeUVDataSource:
                case DeviceType.DadUltraVioletDetector:
                case DeviceType.CompositeUVDataSourceNumber2:
                case DeviceType.CompositeUVDataSourceNumber3:
                case DeviceType.CompositeDadDataSourceAndComprehensive:
                    return true;
                default:
                    return false;
            }
        }
    }
}
