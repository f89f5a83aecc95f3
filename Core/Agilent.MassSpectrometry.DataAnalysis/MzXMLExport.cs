/*
 * Writes the MS spectra of a data file as an mzXML document. DoExportDataFile sets m_ExportParams,
 * opens the data file, reads the scan ids and retention times, and writes the msRun header. It
 * then reads each scan's spectrum and passes it to WriteScan, and it closes the data file in a
 * finally block. WriteScan computes the summary values from the exported points and packs the
 * points through PutBigEndian. Duration turns minutes into the xs:duration text used for every
 * time attribute.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Exports the MS spectra of a data file into an mzXML (3.1) file: one msRun with one scan
    /// element per spectrum (MS level, polarity, retention time, m/z range, base peak, total ion
    /// current, the precursor of MS/MS scans) holding its m/z and intensity pairs as base64 64-bit
    /// floats in network byte order. The spectra are read and filtered as for the CSV export.
    /// </summary>
    public class MzXMLExport : CSVExport
    {
        /// <summary>
        /// Every element is written with this namespace passed explicitly.
        /// </summary>
        private const string MzXmlNamespace = "http://sashimi.sourceforge.net/schema_revision/mzXML_3.1";

        /// <summary>
        /// The extension that GetOutputFilePath uses for the output file.
        /// </summary>
        protected override string DefaultExtension(IExportParams exportParams)
        {
            return ".mzxml";
        }

        public override void DoExportDataFile(IExportParams exportParams)
        {
            if (exportParams == null)
            {
                throw new ArgumentNullException("exportParams");
            }
            m_ExportParams = exportParams;
            // The output path is resolved from the parameters just stored, before the data file is
            // opened.
            string outputFile = GetOutputFilePath(exportParams, DefaultExtension(exportParams));

            OpenDataFile(exportParams.FileName);
            try
            {
                // ScanIds holds each scan's id, and XArray holds its retention time in minutes.
                IBDAChromData tic = ReadScanTimes();
                NotifyProgress(ProgressStage.Start, 0);
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = new UTF8Encoding(false);
                using (XmlWriter writer = XmlWriter.Create(outputFile, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("mzXML", MzXmlNamespace);
                    writer.WriteStartElement("msRun", MzXmlNamespace);
                    writer.WriteAttributeString("scanCount", tic.TotalDataPoints.ToString(CultureInfo.InvariantCulture));
                    // With no scans, startTime and endTime are left out, since XArray has no first
                    // or last element.
                    if (tic.TotalDataPoints > 0)
                    {
                        writer.WriteAttributeString("startTime", Duration(tic.XArray[0]));
                        writer.WriteAttributeString("endTime", Duration(tic.XArray[tic.TotalDataPoints - 1]));
                    }
                    writer.WriteStartElement("parentFile", MzXmlNamespace);
                    // The source is named by the file URI of its full path.
                    writer.WriteAttributeString("fileName", new Uri(Path.GetFullPath(exportParams.FileName)).AbsoluteUri);
                    writer.WriteAttributeString("fileType", "RAWData");
                    writer.WriteAttributeString("fileSha1", new string('0', 40));
                    writer.WriteEndElement();
                    writer.WriteStartElement("dataProcessing", MzXmlNamespace);
                    // centroided is 1 when profile data is peak-detected during the export; each
                    // scan still states its own mode.
                    writer.WriteAttributeString("centroided", m_ExportParams.PeakDetectProfileData ? "1" : "0");
                    writer.WriteStartElement("software", MzXmlNamespace);
                    writer.WriteAttributeString("type", "conversion");
                    writer.WriteAttributeString("name", GetType().Assembly.GetName().Name);
                    writer.WriteAttributeString("version", GetType().Assembly.GetName().Version.ToString());
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    // The loop stops on cancel, and the end tags below still close every open
                    // element. It skips scans with no spectrum and counts every scan toward
                    // progress.
                    for (int i = 0; i < tic.TotalDataPoints; i++)
                    {
                        if (m_CancelIndicator.Cancel)
                        {
                            break;
                        }
                        IBDASpecData spectrum = ReadScanSpectrum(tic.ScanIds[i]);
                        if (spectrum != null)
                        {
                            WriteScan(writer, tic.ScanIds[i], tic.XArray[i], spectrum);
                        }
                        NotifyProgress(ProgressStage.Continue, (int)(100.0 * (i + 1) / tic.TotalDataPoints));
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                // End is reported only after the writer is disposed, so the file is already closed
                // when it fires.
                NotifyProgress(ProgressStage.End, 100);
            }
            finally
            {
                CloseDataFile();
            }
        }

        /// <summary>
        /// Writes one scan element: summary attributes computed from the exported points, a
        /// precursorMz for MS/MS scans, and the peaks as interleaved m/z and intensity pairs.
        /// </summary>
        private void WriteScan(XmlWriter writer, int scanId, double retentionTime, IBDASpecData spectrum)
        {
            double[] mz;
            float[] abundance;
            GetExportPoints(spectrum, out mz, out abundance);
            BDASpecData bdaSpec = spectrum as BDASpecData;
            MSDetails details = bdaSpec == null ? null : bdaSpec.MSDetails;
            // The MSStage of the details, never below 1; when there are no details the level is 1.
            int msLevel = details == null ? 1 : Math.Max(1, details.MSStage);

            // One pass gives both the total ion current and the base peak, and the strict
            // comparison keeps the first of equal maxima. Points at m/z 100, 101 and 102 with
            // abundances 5, 9 and 9 give a TIC of 23 and a base peak at 101 with 9. With no
            // positive abundance, both base peak values stay 0.
            double tic = 0, basePeakMz = 0, basePeakIntensity = 0;
            for (int i = 0; i < mz.Length; i++)
            {
                tic += abundance[i];
                if (abundance[i] > basePeakIntensity)
                {
                    basePeakIntensity = abundance[i];
                    basePeakMz = mz[i];
                }
            }

            writer.WriteStartElement("scan", MzXmlNamespace);
            // num is the data file's scan id; the precursorScanNum of a later scan refers to it.
            writer.WriteAttributeString("num", scanId.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("msLevel", msLevel.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("peaksCount", mz.Length.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("polarity", spectrum.IonPolarity == IonPolarity.Negative ? "-" : "+");
            // Every storage mode except profile counts as centroided.
            writer.WriteAttributeString("centroided", spectrum.MSStorageMode == MSStorageMode.ProfileSpectrum ? "0" : "1");
            writer.WriteAttributeString("retentionTime", Duration(retentionTime));
            // lowMz and highMz are the first and last exported points, written only when there is
            // at least one point.
            if (mz.Length > 0)
            {
                writer.WriteAttributeString("lowMz", mz[0].ToString("R", CultureInfo.InvariantCulture));
                writer.WriteAttributeString("highMz", mz[mz.Length - 1].ToString("R", CultureInfo.InvariantCulture));
            }
            writer.WriteAttributeString("basePeakMz", basePeakMz.ToString("R", CultureInfo.InvariantCulture));
            writer.WriteAttributeString("basePeakIntensity", basePeakIntensity.ToString("R", CultureInfo.InvariantCulture));
            writer.WriteAttributeString("totIonCurrent", tic.ToString("R", CultureInfo.InvariantCulture));
            // details is non-null whenever msLevel is above 1; a collision energy of 0 is left
            // out.
            if (msLevel > 1 && details.CollisionEnergy != 0)
            {
                writer.WriteAttributeString("collisionEnergy", details.CollisionEnergy.ToString("R", CultureInfo.InvariantCulture));
            }
            if (msLevel > 1 && details.MZOfInterest.Count > 0)
            {
                // The element text is the Start of the first m/z-of-interest range.
                writer.WriteStartElement("precursorMz", MzXmlNamespace);
                // The parent scan id and the charge state are written only when they are positive.
                if (details.ParentScanID > 0)
                {
                    writer.WriteAttributeString("precursorScanNum", details.ParentScanID.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteAttributeString("precursorIntensity", "0");
                if (details.ChargeState > 0)
                {
                    writer.WriteAttributeString("precursorCharge", details.ChargeState.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteString(details.MZOfInterest[0].Start.ToString("R", CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteStartElement("peaks", MzXmlNamespace);
            writer.WriteAttributeString("precision", "64");
            writer.WriteAttributeString("byteOrder", "network");
            writer.WriteAttributeString("contentType", "m/z-int");
            writer.WriteAttributeString("compressionType", "none");
            writer.WriteAttributeString("compressedLen", "0");
            // Each peak takes 16 bytes: the m/z, then its intensity widened from float to double.
            // 2 peaks give 32 bytes and 44 base64 characters.
            byte[] bytes = new byte[mz.Length * 16];
            for (int i = 0; i < mz.Length; i++)
            {
                // The bytes are big-endian, to match the network byteOrder attribute.
                PutBigEndian(bytes, i * 16, mz[i]);
                PutBigEndian(bytes, i * 16 + 8, abundance[i]);
            }
            writer.WriteString(Convert.ToBase64String(bytes));
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Stores the 8 bytes of value at offset, most significant first; BitConverter gives host
        /// order, so the bytes are reversed on little-endian hosts.
        /// </summary>
        private static void PutBigEndian(byte[] bytes, int offset, double value)
        {
            byte[] one = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(one);
            }
            Array.Copy(one, 0, bytes, offset, one.Length);
        }

        /// <summary>A retention time in minutes as the xs:duration mzXML uses, e.g. PT90S.</summary>
        private static string Duration(double minutes)
        {
            // Minutes are multiplied by 60 and written with round-trip precision: 0.25 minutes
            // gives PT15S.
            return "PT" + (minutes * 60).ToString("R", CultureInfo.InvariantCulture) + "S";
        }
    }
}
