// Stands for the ion mobility exchange format (IEF) reader of the maker's ion mobility browser:
// the mass spectra and chromatograms that program copies to the clipboard, which the main window's
// "paste" commands add to the open data files (CmdPasteIefFromClipboard, IefImportUtilities).
// The maker's format is binary; this reads a plain text form of the same content that a person can
// write by hand (or another program put on the clipboard):
//
//   IEF 1
//   SPECTRUM <data file path>
//   Polarity Positive          (Positive, Negative; default Positive)
//   MsLevel MS                 (MS, MSMS; default MS)
//   ScanType Scan              (an MSScanType name; default Scan)
//   Storage Profile            (Profile, Peak; default Profile)
//   AcqTime 1.20-1.35          (minutes; several ranges separated by ';')
//   DriftTime 20.5-22.0        (ms; optional)
//   Calibration 0.0001 20      (TOF calibration A and T0; optional)
//   Region Rectangle           (None, Rectangle; default Rectangle)
//   <m/z> <abundance>          (one point a line)
//   END
//   CHROMATOGRAM <data file path>
//   Type TIC                   (a ChromType name; default TIC)
//   Polarity Positive
//   Storage Profile
//   DriftTime 20.5-22.0        (optional)
//   Exclude 120-121            (excluded m/z ranges; optional)
//   Region Rectangle
//   <time (minutes)> <abundance>
//   END
//
// Keys and values are separated by blanks; numbers use '.' as the decimal mark; lines starting with
// '#' are comments. Anything else on the clipboard holds no spectra and no chromatograms.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A mass spectrum of the ion mobility exchange format.</summary>
    public interface IIefMassSpectrum
    {
        /// <summary>The data file the spectrum was extracted from.</summary>
        string DataFilePath { get; }

        FrameRegionShape ExtractionRegionShape { get; }

        IExtractDetailsMsSpec SpecDetails { get; }

        double[] XArray { get; }

        float[] YArray { get; }
    }

    /// <summary>A chromatogram of the ion mobility exchange format.</summary>
    public interface IIefChromatogram
    {
        /// <summary>The data file the chromatogram was extracted from.</summary>
        string DataFilePath { get; }

        ChromType ChromType { get; }

        FrameRegionShape ExtractionRegionShape { get; }

        IExtractDetailsMsChrom ChromDetails { get; }

        double[] XArray { get; }

        float[] YArray { get; }
    }

    /// <summary>
    /// The time-of-flight mass calibration of the exchange format (traditional: m/z = (A (t − T0))²).
    /// </summary>
    [Serializable]
    public class WtcCalibration
    {
        public WtcCalibration(double a, double t0)
        {
            A = a;
            T0 = t0;
        }

        public double A { get; private set; }

        public double T0 { get; private set; }
    }

    /// <summary>
    /// Reads the spectra and chromatograms of the ion mobility exchange format from the
    /// clipboard (the plain text form described at the top of this file) or from text.
    /// </summary>
    public class IefAccess
    {
        private readonly List<IIefMassSpectrum> m_massSpectra = new List<IIefMassSpectrum>();
        private readonly List<IIefChromatogram> m_chromatograms = new List<IIefChromatogram>();

        /// <summary>The mass spectra read last.</summary>
        public IList<IIefMassSpectrum> MassSpectra
        {
            get { return m_massSpectra; }
        }

        /// <summary>The chromatograms read last.</summary>
        public IList<IIefChromatogram> Chromatograms
        {
            get { return m_chromatograms; }
        }

        /// <summary>
        /// Reads the clipboard's text; without text in the exchange format (or without a
        /// clipboard) there are no spectra and no chromatograms.
        /// </summary>
        public void ReadFromClipboard()
        {
            string text = null;
            try
            {
                if (System.Windows.Forms.Clipboard.ContainsText())
                {
                    text = System.Windows.Forms.Clipboard.GetText();
                }
            }
            catch (Exception)
            {
                // No clipboard (no display, or not an STA thread): nothing to paste.
                text = null;
            }
            ReadFromText(text);
        }

        /// <summary>Reads text in the exchange format (null or other text: nothing).</summary>
        public void ReadFromText(string text)
        {
            m_massSpectra.Clear();
            m_chromatograms.Clear();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            using (StringReader reader = new StringReader(text))
            {
                string line = NextLine(reader);
                if (line == null || !line.StartsWith("IEF", StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                while ((line = NextLine(reader)) != null)
                {
                    string keyword;
                    string rest = Split(line, out keyword);
                    if (string.Equals(keyword, "SPECTRUM", StringComparison.OrdinalIgnoreCase))
                    {
                        m_massSpectra.Add(ReadSpectrum(reader, rest));
                    }
                    else if (string.Equals(keyword, "CHROMATOGRAM", StringComparison.OrdinalIgnoreCase))
                    {
                        m_chromatograms.Add(ReadChromatogram(reader, rest));
                    }
                    else
                    {
                        throw new FormatException("Unexpected line in the exchange format: " + line);
                    }
                }
            }
        }

        #region Reading
        private static IefMassSpectrum ReadSpectrum(TextReader reader, string path)
        {
            IefMassSpectrum spectrum = new IefMassSpectrum(path);
            SpectrumDetails details = spectrum.Details;
            List<double> x = new List<double>();
            List<float> y = new List<float>();
            string line;
            while ((line = NextLine(reader)) != null && !IsEnd(line))
            {
                string key;
                string value = Split(line, out key);
                switch (key.ToLowerInvariant())
                {
                    case "polarity":
                        details.Polarity = Parse<IonPolarity>(value);
                        break;
                    case "mslevel":
                        details.Level = Parse<MSLevel>(value);
                        break;
                    case "scantype":
                        details.ScanType = Parse<MSScanType>(value);
                        break;
                    case "storage":
                        details.StorageMode = Parse<MSStorageMode>(value);
                        break;
                    case "acqtime":
                        details.AcqTimes = ParseRanges(value);
                        break;
                    case "drifttime":
                        details.DriftTimes = ParseRanges(value);
                        break;
                    case "calibration":
                        string[] parts = value.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        details.Calibration = new WtcCalibration(ParseNumber(parts[0]), ParseNumber(parts[1]));
                        break;
                    case "region":
                        spectrum.Region = Parse<FrameRegionShape>(value);
                        break;
                    default:
                        AddPoint(line, x, y);
                        break;
                }
            }
            spectrum.X = x.ToArray();
            spectrum.Y = y.ToArray();
            return spectrum;
        }

        private static IefChromatogram ReadChromatogram(TextReader reader, string path)
        {
            IefChromatogram chromatogram = new IefChromatogram(path);
            ChromatogramDetails details = chromatogram.Details;
            List<double> x = new List<double>();
            List<float> y = new List<float>();
            string line;
            while ((line = NextLine(reader)) != null && !IsEnd(line))
            {
                string key;
                string value = Split(line, out key);
                switch (key.ToLowerInvariant())
                {
                    case "type":
                        chromatogram.Type = Parse<ChromType>(value);
                        break;
                    case "polarity":
                        details.Polarity = Parse<IonPolarity>(value);
                        break;
                    case "storage":
                        details.StorageMode = Parse<MSStorageMode>(value);
                        break;
                    case "drifttime":
                        details.DriftTimes = ParseRanges(value);
                        break;
                    case "exclude":
                        details.Exclusions = ParseRanges(value);
                        break;
                    case "region":
                        chromatogram.Region = Parse<FrameRegionShape>(value);
                        break;
                    default:
                        AddPoint(line, x, y);
                        break;
                }
            }
            chromatogram.X = x.ToArray();
            chromatogram.Y = y.ToArray();
            return chromatogram;
        }

        private static string NextLine(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length > 0 && !line.StartsWith("#", StringComparison.Ordinal))
                {
                    return line;
                }
            }
            return null;
        }

        private static bool IsEnd(string line)
        {
            return string.Equals(line, "END", StringComparison.OrdinalIgnoreCase);
        }

        private static string Split(string line, out string keyword)
        {
            int blank = line.IndexOfAny(new[] { ' ', '\t' });
            if (blank < 0)
            {
                keyword = line;
                return string.Empty;
            }
            keyword = line.Substring(0, blank);
            return line.Substring(blank + 1).Trim();
        }

        private static void AddPoint(string line, List<double> x, List<float> y)
        {
            string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2)
            {
                throw new FormatException("Expected '<x> <y>' in the exchange format: " + line);
            }
            x.Add(ParseNumber(parts[0]));
            y.Add((float)ParseNumber(parts[1]));
        }

        private static double ParseNumber(string text)
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static T Parse<T>(string text) where T : struct
        {
            return (T)Enum.Parse(typeof(T), text.Trim(), true);
        }

        private static IDoubleRange[] ParseRanges(string text)
        {
            List<IDoubleRange> ranges = new List<IDoubleRange>();
            foreach (string part in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string range = part.Trim();
                int dash = range.IndexOf('-', 1);
                if (dash < 0)
                {
                    double single = ParseNumber(range);
                    ranges.Add(new Range(single, single));
                }
                else
                {
                    ranges.Add(new Range(ParseNumber(range.Substring(0, dash)), ParseNumber(range.Substring(dash + 1))));
                }
            }
            return ranges.ToArray();
        }
        #endregion

        #region The read objects
        private sealed class Range : IDoubleRange
        {
            public Range(double min, double max)
            {
                Min = Math.Min(min, max);
                Max = Math.Max(min, max);
            }

            public double Min { get; private set; }

            public double Max { get; private set; }

            public bool IsZeroWidth
            {
                get { return Min == Max; }
            }
        }

        private sealed class SpectrumDetails : IExtractDetailsMsSpec
        {
            public IDoubleRange[] AcqTimes = new IDoubleRange[0];
            public IDoubleRange[] DriftTimes = new IDoubleRange[0];
            public IonPolarity Polarity = IonPolarity.Positive;
            public MSLevel Level = MSLevel.MS;
            public MSScanType ScanType = MSScanType.Scan;
            public MSStorageMode StorageMode = MSStorageMode.ProfileSpectrum;
            public WtcCalibration Calibration;

            public IDoubleRange[] AcqTimeRanges { get { return AcqTimes; } }
            public IDoubleRange[] DriftTimeRanges { get { return DriftTimes; } }
            public IonPolarity IonPolarity { get { return Polarity; } }
            public MSLevel MsLevel { get { return Level; } }
            public MSScanType MsScanType { get { return ScanType; } }
            public MSStorageMode MsStorageMode { get { return StorageMode; } }
            public int NumCombinedSpectra { get { return 1; } }
            public double TofBinWidth { get { return 0.0; } }
            public object TofMassCalibration { get { return Calibration; } }
        }

        private sealed class ChromatogramDetails : IExtractDetailsMsChrom
        {
            public IDoubleRange[] DriftTimes = new IDoubleRange[0];
            public IDoubleRange[] Exclusions = null;
            public IonPolarity Polarity = IonPolarity.Positive;
            public MSStorageMode StorageMode = MSStorageMode.ProfileSpectrum;

            public IDoubleRange[] DriftTimeRanges { get { return DriftTimes; } }
            public IDoubleRange[] MzExclusionRanges { get { return Exclusions; } }
            public IonPolarity IonPolarity { get { return Polarity; } }
            public MSStorageMode MsStorageMode { get { return StorageMode; } }
        }

        private sealed class IefMassSpectrum : IIefMassSpectrum
        {
            public readonly SpectrumDetails Details = new SpectrumDetails();
            public FrameRegionShape Region = FrameRegionShape.Rectangle;
            public double[] X = new double[0];
            public float[] Y = new float[0];
            private readonly string m_path;

            public IefMassSpectrum(string path)
            {
                m_path = path;
            }

            public string DataFilePath { get { return m_path; } }
            public FrameRegionShape ExtractionRegionShape { get { return Region; } }
            public IExtractDetailsMsSpec SpecDetails { get { return Details; } }
            public double[] XArray { get { return X; } }
            public float[] YArray { get { return Y; } }
        }

        private sealed class IefChromatogram : IIefChromatogram
        {
            public readonly ChromatogramDetails Details = new ChromatogramDetails();
            public ChromType Type = ChromType.TIC;
            public FrameRegionShape Region = FrameRegionShape.Rectangle;
            public double[] X = new double[0];
            public float[] Y = new float[0];
            private readonly string m_path;

            public IefChromatogram(string path)
            {
                m_path = path;
            }

            public string DataFilePath { get { return m_path; } }
            public ChromType ChromType { get { return Type; } }
            public FrameRegionShape ExtractionRegionShape { get { return Region; } }
            public IExtractDetailsMsChrom ChromDetails { get { return Details; } }
            public double[] XArray { get { return X; } }
            public float[] YArray { get { return Y; } }
        }
        #endregion
    }
}
