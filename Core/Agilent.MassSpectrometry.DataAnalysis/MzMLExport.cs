/*
 * Writes the MS spectra of an open data file, or spectra already held in memory, as an mzML
 * document. Both public entry points set m_ExportParams and hand WriteFile a callback. WriteFile
 * writes the fixed header sections, opens the spectrumList and calls that callback, which calls
 * WriteSpectrum once per spectrum with a running index. WriteSpectrum turns each spectrum into
 * cvParams through WriteCvParam, and its point arrays into base64 text through PutLittleEndian and
 * WriteBinaryArray. m_ExportParams must be set before WriteFile runs, because WriteFile reads the
 * output path, source file name, MS level filter and peak detection flag from it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Exports the MS spectra of a data file into an mzML (1.1) file: the controlled vocabularies,
    /// the source file, software, instrument configuration and processing, then one spectrum per
    /// scan described with PSI-MS terms (MS level, polarity, profile or centroid, scan start time,
    /// the precursor of MS/MS scans) holding its m/z and intensity arrays as base64 little-endian
    /// 64-bit and 32-bit floats. The spectra are read and filtered as for the CSV export.
    /// </summary>
    public class MzMLExport : CSVExport
    {
        /// <summary>
        /// Written on the root element as its default namespace; the other elements are written
        /// unprefixed, so in the output they belong to it.
        /// </summary>
        private const string MzMLNamespace = "http://psi.hupo.org/ms/mzml";

        /// <summary>
        /// WriteFile passes this extension to GetOutputFilePath when it builds the output path.
        /// </summary>
        protected override string DefaultExtension(IExportParams exportParams)
        {
            return ".mzml";
        }

        public override void DoExportDataFile(IExportParams exportParams)
        {
            if (exportParams == null)
            {
                throw new ArgumentNullException("exportParams");
            }
            // WriteFile reads the output path and header settings from this field, so it must be
            // set before WriteFile is called.
            m_ExportParams = exportParams;

            // The data file stays open for the whole write, because ReadScanTimes and
            // ReadScanSpectrum read from it; the finally block closes it even when reading or
            // writing throws.
            OpenDataFile(exportParams.FileName);
            try
            {
                // There is one point per scan: ScanIds gives the scan's id and XArray its
                // retention time, which is written as the scan start time in minutes.
                IBDAChromData tic = ReadScanTimes();
                NotifyProgress(ProgressStage.Start, 0);
                // The lambda runs inside WriteFile, between the start and end of spectrumList, so
                // the data file is still open while it reads spectra.
                WriteFile(tic.TotalDataPoints, writer =>
                {
                    // Counts only the spectra actually written, so spectrum indexes run 0, 1, 2
                    // without gaps even when scans are skipped.
                    int index = 0;
                    for (int i = 0; i < tic.TotalDataPoints; i++)
                    {
                        // On cancel the loop stops early, but WriteFile still closes every open
                        // element, so the part already written remains well-formed XML.
                        if (m_CancelIndicator.Cancel)
                        {
                            break;
                        }
                        // A null spectrum is skipped without using an index, but it still counts
                        // toward progress.
                        IBDASpecData spectrum = ReadScanSpectrum(tic.ScanIds[i]);
                        if (spectrum != null)
                        {
                            WriteSpectrum(writer, index++, tic.ScanIds[i], tic.XArray[i], spectrum);
                        }
                        // Percent of scans visited: with 10 scans, after i = 4 this is (int)(100.0
                        // * 5 / 10) = 50.
                        NotifyProgress(ProgressStage.Continue, (int)(100.0 * (i + 1) / tic.TotalDataPoints));
                    }
                });
                // Reached only when nothing threw; a cancelled export also reports End.
                NotifyProgress(ProgressStage.End, 100);
            }
            finally
            {
                CloseDataFile();
            }
        }

        /// <summary>
        /// Writes spectra the program holds (a plot window's, of the data file exportParams names)
        /// into the mzML file DoExportDataFile would write, each spectrum as it writes a scan: its
        /// first scan's id and its start time.
        /// </summary>
        public void ExportSpectra(IExportParams exportParams, IMassSpectrum[] spectra)
        {
            // WriteFile takes the output path and header settings from this field. No data file is
            // opened here, so every written value comes from the spectra passed in.
            m_ExportParams = exportParams;
            // The spectrumList count is the array length, and each spectrum's index is its
            // position in the array.
            WriteFile(spectra.Length, writer =>
            {
                for (int i = 0; i < spectra.Length; i++)
                {
                    IMSDetails details = spectra[i].Description.MSDetails;
                    // Both casts throw InvalidCastException if a spectrum is not an IFXData or its
                    // XY store is not an IFXArrayStore.
                    IFXArrayStore store = (IFXArrayStore)((IFXData)spectra[i]).XYStore;
                    // Wraps the stored points with the spectrum's polarity and storage mode, so
                    // WriteSpectrum can treat it like a spectrum read from the data file.
                    BDASpecData spectrum = new BDASpecData(store.GetXArray(), store.GetYArray(), null, details.IonPolarity, details.MSStorageMode, null);
                    // The as cast leaves MSDetails null when details is not an MSDetails;
                    // WriteSpectrum then writes the spectrum as MS level 1 with no precursor.
                    spectrum.MSDetails = details as MSDetails;
                    // The scan start time is the start of the spectrum's overall acquisition time
                    // range.
                    WriteSpectrum(writer, i, details.ScanID, spectra[i].Description.OverallAcqTimeRange.Start, spectrum);
                }
            });
        }

        /// <summary>The mzML file of the export parameters, its spectrum list written by writeSpectra.</summary>
        private void WriteFile(int count, Action<XmlWriter> writeSpectra)
        {
            // XmlWriter.Create below creates this file, or overwrites it if it already exists.
            string outputFile = GetOutputFilePath(m_ExportParams, DefaultExtension(m_ExportParams));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // UTF-8 without a byte order mark.
            settings.Encoding = new UTF8Encoding(false);
            // The assembly name is both the software id and the processingMethod's softwareRef, so
            // the two always match.
            string software = GetType().Assembly.GetName().Name;
            // Disposing the writer at the end of the block flushes and closes the output file.
            using (XmlWriter writer = XmlWriter.Create(outputFile, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("mzML", MzMLNamespace);
                writer.WriteAttributeString("version", "1.1.0");

                writer.WriteStartElement("cvList");
                // Must equal the number of WriteCv calls below; every cvRef and unitCvRef written
                // later names one of these two ids.
                writer.WriteAttributeString("count", "2");
                WriteCv(writer, "MS", "Proteomics Standards Initiative Mass Spectrometry Ontology", "4.1.0",
                    "https://raw.githubusercontent.com/HUPO-PSI/psi-ms-CV/master/psi-ms.obo");
                WriteCv(writer, "UO", "Unit Ontology", "09:04:2014",
                    "https://raw.githubusercontent.com/bio-ontology-research-group/unit-ontology/master/unit.obo");
                writer.WriteEndElement();

                writer.WriteStartElement("fileDescription");
                writer.WriteStartElement("fileContent");
                // MS1 spectrum is always listed; MSn spectrum is added unless the export is
                // limited to MSLevel.MS.
                WriteCvParam(writer, "MS:1000579", "MS1 spectrum", null);
                if (m_ExportParams.MSLevelValue != MSLevel.MS)
                {
                    WriteCvParam(writer, "MS:1000580", "MSn spectrum", null);
                }
                writer.WriteEndElement();
                writer.WriteStartElement("sourceFileList");
                writer.WriteAttributeString("count", "1");
                writer.WriteStartElement("sourceFile");
                // Trimming a trailing separator makes GetFileName return the last path component
                // when the data file path names a folder and ends in a separator, and makes
                // GetDirectoryName return the folder that holds it.
                string source = Path.GetFullPath(m_ExportParams.FileName).TrimEnd(Path.DirectorySeparatorChar);
                writer.WriteAttributeString("id", "SF1");
                writer.WriteAttributeString("name", Path.GetFileName(source));
                // The location is the file URI of the containing folder; the appended separator
                // makes the URI name the folder itself.
                writer.WriteAttributeString("location", new Uri(Path.GetDirectoryName(source) + Path.DirectorySeparatorChar).AbsoluteUri);
                WriteCvParam(writer, "MS:1000545", "Agilent MassHunter format", null);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("softwareList");
                writer.WriteAttributeString("count", "1");
                writer.WriteStartElement("software");
                writer.WriteAttributeString("id", software);
                writer.WriteAttributeString("version", GetType().Assembly.GetName().Version.ToString());
                WriteCvParam(writer, "MS:1000799", "custom unreleased software tool", software);
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("instrumentConfigurationList");
                writer.WriteAttributeString("count", "1");
                writer.WriteStartElement("instrumentConfiguration");
                writer.WriteAttributeString("id", "IC1");
                WriteCvParam(writer, "MS:1000031", "instrument model", null);
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("dataProcessingList");
                writer.WriteAttributeString("count", "1");
                writer.WriteStartElement("dataProcessing");
                writer.WriteAttributeString("id", "DP1");
                writer.WriteStartElement("processingMethod");
                writer.WriteAttributeString("order", "1");
                writer.WriteAttributeString("softwareRef", software);
                WriteCvParam(writer, "MS:1000544", "Conversion to mzML", null);
                // Peak picking is listed only when profile data is peak-detected during the
                // export.
                if (m_ExportParams.PeakDetectProfileData)
                {
                    WriteCvParam(writer, "MS:1000035", "peak picking", null);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("run");
                // The run id is the source name without its extension.
                writer.WriteAttributeString("id", Path.GetFileNameWithoutExtension(source));
                // These defaults point at the IC1 and SF1 ids written above, so no spectrum has to
                // repeat them.
                writer.WriteAttributeString("defaultInstrumentConfigurationRef", "IC1");
                writer.WriteAttributeString("defaultSourceFileRef", "SF1");
                writer.WriteStartElement("spectrumList");
                // The caller supplies this count before any spectrum is written.
                writer.WriteAttributeString("count", count.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("defaultDataProcessingRef", "DP1");
                writeSpectra(writer);
                // These close spectrumList, run and mzML, in that order.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Writes one spectrum element. It holds the points from GetExportPoints, cvParams for MS
        /// level, spectrum kind, storage mode, polarity and total ion current, one scan with its
        /// start time, a precursor for MS/MS spectra, and the two binary arrays. index must follow
        /// the order of the spectrumList.
        /// </summary>
        private void WriteSpectrum(XmlWriter writer, int index, int scanId, double retentionTime, IBDASpecData spectrum)
        {
            double[] mz;
            float[] abundance;
            // GetExportPoints returns parallel m/z and abundance arrays; the binary loop below
            // indexes both by mz.Length, so their lengths must match.
            GetExportPoints(spectrum, out mz, out abundance);
            BDASpecData bdaSpec = spectrum as BDASpecData;
            MSDetails details = bdaSpec == null ? null : bdaSpec.MSDetails;
            // The MS level is the MSStage of the details, never below 1: an MSStage of 0 gives
            // level 1, and 2 gives level 2. Without details the spectrum is taken as MS1.
            int msLevel = details == null ? 1 : Math.Max(1, details.MSStage);
            // The total ion current is the sum of the exported abundances, accumulated as a
            // double: abundances 10 and 20.5 give 30.5.
            double tic = 0;
            foreach (float value in abundance)
            {
                tic += value;
            }

            writer.WriteStartElement("spectrum");
            writer.WriteAttributeString("index", index.ToString(CultureInfo.InvariantCulture));
            // The id has the form scan=N, for example scan=42. A precursor's spectrumRef uses the
            // same form to point back at its parent scan.
            writer.WriteAttributeString("id", "scan=" + scanId.ToString(CultureInfo.InvariantCulture));
            // The number of points that each of the two binary arrays holds.
            writer.WriteAttributeString("defaultArrayLength", mz.Length.ToString(CultureInfo.InvariantCulture));
            WriteCvParam(writer, "MS:1000511", "ms level", msLevel.ToString(CultureInfo.InvariantCulture));
            if (msLevel > 1)
            {
                WriteCvParam(writer, "MS:1000580", "MSn spectrum", null);
            }
            else
            {
                WriteCvParam(writer, "MS:1000579", "MS1 spectrum", null);
            }
            // Every storage mode other than profile is written as centroid.
            if (spectrum.MSStorageMode == MSStorageMode.ProfileSpectrum)
            {
                WriteCvParam(writer, "MS:1000128", "profile spectrum", null);
            }
            else
            {
                WriteCvParam(writer, "MS:1000127", "centroid spectrum", null);
            }
            // Every polarity other than Negative is written as positive.
            if (spectrum.IonPolarity == IonPolarity.Negative)
            {
                WriteCvParam(writer, "MS:1000129", "negative scan", null);
            }
            else
            {
                WriteCvParam(writer, "MS:1000130", "positive scan", null);
            }
            // The R format with the invariant culture writes a round-trippable number with a dot
            // as the decimal separator, whatever the machine's locale.
            WriteCvParam(writer, "MS:1000285", "total ion current", tic.ToString("R", CultureInfo.InvariantCulture));

            writer.WriteStartElement("scanList");
            writer.WriteAttributeString("count", "1");
            // Each spectrum has a single scan, so no combination of scans is declared.
            WriteCvParam(writer, "MS:1000795", "no combination", null);
            writer.WriteStartElement("scan");
            WriteCvParam(writer, "MS:1000016", "scan start time", retentionTime.ToString("R", CultureInfo.InvariantCulture), "UO", "UO:0000031", "minute");
            writer.WriteEndElement();
            writer.WriteEndElement();

            // details cannot be null here, because a level above 1 comes only from details. MS/MS
            // spectra with no m/z of interest get no precursor.
            if (msLevel > 1 && details.MZOfInterest.Count > 0)
            {
                writer.WriteStartElement("precursorList");
                writer.WriteAttributeString("count", "1");
                writer.WriteStartElement("precursor");
                // A parent scan id of 0 or below is treated as unknown, and no spectrumRef is
                // written.
                if (details.ParentScanID > 0)
                {
                    writer.WriteAttributeString("spectrumRef", "scan=" + details.ParentScanID.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteStartElement("selectedIonList");
                writer.WriteAttributeString("count", "1");
                writer.WriteStartElement("selectedIon");
                // The selected ion m/z is the Start of the first m/z-of-interest range.
                WriteCvParam(writer, "MS:1000744", "selected ion m/z", details.MZOfInterest[0].Start.ToString("R", CultureInfo.InvariantCulture),
                    "MS", "MS:1000040", "m/z");
                // The charge state is written only when it is positive.
                if (details.ChargeState > 0)
                {
                    WriteCvParam(writer, "MS:1000041", "charge state", details.ChargeState.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("activation");
                // Activation is always declared as collision-induced dissociation, with the
                // collision energy from details in electronvolts.
                WriteCvParam(writer, "MS:1000133", "collision-induced dissociation", null);
                WriteCvParam(writer, "MS:1000045", "collision energy", details.CollisionEnergy.ToString("R", CultureInfo.InvariantCulture),
                    "UO", "UO:0000266", "electronvolt");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            // Each m/z takes 8 bytes and each intensity 4: 3 points give 24 and 12 bytes, which
            // base64 turns into 32 and 16 characters.
            byte[] mzBytes = new byte[mz.Length * 8];
            byte[] intensityBytes = new byte[abundance.Length * 4];
            for (int i = 0; i < mz.Length; i++)
            {
                // BitConverter uses host byte order, so PutLittleEndian reorders the bytes on
                // big-endian hosts; mzML binary arrays are little-endian.
                PutLittleEndian(mzBytes, i * 8, BitConverter.GetBytes(mz[i]));
                PutLittleEndian(intensityBytes, i * 4, BitConverter.GetBytes(abundance[i]));
            }
            writer.WriteStartElement("binaryDataArrayList");
            writer.WriteAttributeString("count", "2");
            // The m/z array is written first, then the intensity array, each with its precision,
            // array kind and unit.
            WriteBinaryArray(writer, mzBytes, "MS:1000523", "64-bit float", "MS:1000514", "m/z array", "MS:1000040", "m/z");
            WriteBinaryArray(writer, intensityBytes, "MS:1000521", "32-bit float", "MS:1000515", "intensity array", "MS:1000131", "number of detector counts");
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one binaryDataArray: its encoded length, the precision, no compression, the array
        /// kind with its unit, and then the base64 text in a binary element.
        /// </summary>
        private static void WriteBinaryArray(XmlWriter writer, byte[] bytes, string precisionAccession, string precisionName,
            string arrayAccession, string arrayName, string unitAccession, string unitName)
        {
            string encoded = Convert.ToBase64String(bytes);
            writer.WriteStartElement("binaryDataArray");
            // encodedLength counts base64 characters, not bytes: 24 bytes encode to 32 characters.
            writer.WriteAttributeString("encodedLength", encoded.Length.ToString(CultureInfo.InvariantCulture));
            WriteCvParam(writer, precisionAccession, precisionName, null);
            WriteCvParam(writer, "MS:1000576", "no compression", null);
            WriteCvParam(writer, arrayAccession, arrayName, null, "MS", unitAccession, unitName);
            writer.WriteElementString("binary", MzMLNamespace, encoded);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Copies value into bytes at offset in little-endian order. On big-endian hosts value is
        /// reversed in place, so callers pass a fresh array such as one from BitConverter.GetBytes.
        /// offset plus value.Length must fit inside bytes, or Array.Copy throws.
        /// </summary>
        private static void PutLittleEndian(byte[] bytes, int offset, byte[] value)
        {
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(value);
            }
            Array.Copy(value, 0, bytes, offset, value.Length);
        }

        /// <summary>
        /// Writes one cv entry; its id is the prefix that the cvRef and unitCvRef attributes refer
        /// to.
        /// </summary>
        private static void WriteCv(XmlWriter writer, string id, string fullName, string version, string uri)
        {
            writer.WriteStartElement("cv");
            writer.WriteAttributeString("id", id);
            writer.WriteAttributeString("fullName", fullName);
            writer.WriteAttributeString("version", version);
            writer.WriteAttributeString("URI", uri);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Overload for a cvParam that has no unit.
        /// </summary>
        private static void WriteCvParam(XmlWriter writer, string accession, string name, string value)
        {
            WriteCvParam(writer, accession, name, value, null, null, null);
        }

        /// <summary>
        /// A null value is written as an empty value attribute, and the unit attributes appear only
        /// when unitAccession is given. accession must contain a colon, and the part before it
        /// becomes cvRef: UO:0000031 gives UO. Without a colon, IndexOf returns -1 and Substring
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static void WriteCvParam(XmlWriter writer, string accession, string name, string value,
            string unitCvRef, string unitAccession, string unitName)
        {
            writer.WriteStartElement("cvParam");
            writer.WriteAttributeString("cvRef", accession.Substring(0, accession.IndexOf(':')));
            writer.WriteAttributeString("accession", accession);
            writer.WriteAttributeString("name", name);
            writer.WriteAttributeString("value", value ?? string.Empty);
            if (unitAccession != null)
            {
                writer.WriteAttributeString("unitCvRef", unitCvRef);
                writer.WriteAttributeString("unitAccession", unitAccession);
                writer.WriteAttributeString("unitName", unitName);
            }
            writer.WriteEndElement();
        }
    }
}
