/*
 * Serializes one mass spectrum to and from a Spectrum XML element, with an IMassSpectrumFactory as
 * the shared state. WriteToXml reads the factory's properties and peaks into attributes and child
 * elements. ReadFromXml sets those properties back on the factory, and the caller then creates the
 * spectrum from it. Numbers use the invariant culture and round-trip formatting, so written
 * doubles read back unchanged on any machine. Reading first resets the retention time range to NaN
 * and, when peaks are present, reinitializes the factory from them, so the order of steps inside
 * ReadFromXml matters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Reads and writes one mass spectrum as the Spectrum element of a compound exchange (CEF)
    /// file, through a mass spectrum factory: writing takes the factory's values, reading fills
    /// them, and the factory then makes the spectrum.
    /// </summary>
    /// <remarks>
    /// The element written:
    /// <code>
    /// &lt;Spectrum type="FbF" cpdAlgo="FindByFormula"&gt;
    ///   &lt;MSDetails scanType="Scan" is="Esi" p="+" z="1" fv="120" ce="20" stage="1"/&gt;
    ///   &lt;RTRanges&gt;&lt;RTRange min="1.2" max="1.3"/&gt;&lt;/RTRanges&gt;
    ///   &lt;Device type="QTOF" num="1"/&gt;
    ///   &lt;MzOfInterest&gt;&lt;mz&gt;301.14&lt;/mz&gt;&lt;/MzOfInterest&gt;
    ///   &lt;MSPeaks&gt;&lt;p x="301.1410" y="1000" z="1" s="M+H"/&gt;...&lt;/MSPeaks&gt;
    /// &lt;/Spectrum&gt;
    /// </code>
    /// Numbers are written and read in the invariant culture. Peaks are the factory's peak list
    /// when it has one, else its points.
    /// </remarks>
    public class MsExImAdapter
    {
        /// <summary>
        /// Replacing the factory through the property changes what later writes take and what later
        /// reads fill.
        /// </summary>
        private IMassSpectrumFactory m_factory;

        public MsExImAdapter()
        {
            m_factory = new MassSpectrumFactory();
        }

        /// <summary>An adapter whose factory holds the values of the mass spectrum given.</summary>
        public MsExImAdapter(IFXData data)
            : this()
        {
            // The base constructor runs first, so Initialize acts on the new factory.
            m_factory.Initialize(data);
        }

        /// <summary>The factory written from, and filled on reading.</summary>
        public IMassSpectrumFactory MassSpectrumFactory
        {
            get { return m_factory; }
            set { m_factory = value; }
        }

        public void WriteToXml(XmlTextWriter W)
        {
            IMassSpectrumFactory f = m_factory;
            W.WriteStartElement("Spectrum");
            // Enums are written by name, which ReadFromXml parses back with Enum.TryParse.
            W.WriteAttributeString("type", f.SpecType.ToString());
            W.WriteAttributeString("cpdAlgo", f.CpdMiningAlgorithm.ToString());

            W.WriteStartElement("MSDetails");
            W.WriteAttributeString("scanType", f.MSScanType.ToString());
            W.WriteAttributeString("is", f.IonizationMode.ToString());
            // Positive and negative polarity are written as + and -, other polarities by enum
            // name; reading accepts both forms.
            W.WriteAttributeString("p", f.IonPolarity == IonPolarity.Negative ? "-" : (f.IonPolarity == IonPolarity.Positive ? "+" : f.IonPolarity.ToString()));
            // Stage is written only when positive, and fv and ce only when non-zero and not NaN,
            // so reading a file without them leaves the factory's values.
            if (f.MSStage > 0)
            {
                W.WriteAttributeString("stage", f.MSStage.ToString(CultureInfo.InvariantCulture));
            }
            if (f.FragmentorVoltage != 0 && !double.IsNaN(f.FragmentorVoltage))
            {
                W.WriteAttributeString("fv", Num(f.FragmentorVoltage));
            }
            if (f.CollisionEnergy != 0 && !double.IsNaN(f.CollisionEnergy))
            {
                W.WriteAttributeString("ce", Num(f.CollisionEnergy));
            }
            W.WriteAttributeString("storage", f.MSStorageMode.ToString());
            W.WriteEndElement();

            // The range is written only when both ends are numbers; reading resets both ends to
            // NaN first, so a missing RTRanges element reads back as no range.
            if (!double.IsNaN(f.MinRtInMinutes) && !double.IsNaN(f.MaxRtInMinutes))
            {
                W.WriteStartElement("RTRanges");
                W.WriteStartElement("RTRange");
                W.WriteAttributeString("min", Num(f.MinRtInMinutes));
                W.WriteAttributeString("max", Num(f.MaxRtInMinutes));
                W.WriteEndElement();
                W.WriteEndElement();
            }

            W.WriteStartElement("Device");
            W.WriteAttributeString("type", f.DeviceType.ToString());
            // The device number is always 1, and reading ignores num.
            W.WriteAttributeString("num", "1");
            W.WriteEndElement();

            if (f.MzOfInterest != null && f.MzOfInterest.Count > 0)
            {
                W.WriteStartElement("MzOfInterest");
                foreach (double mz in f.MzOfInterest)
                {
                    W.WriteElementString("mz", Num(mz));
                }
                W.WriteEndElement();
            }

            W.WriteStartElement("MSPeaks");
            // A peak list takes precedence over the points. Only IMsPeak peaks carry charge,
            // species and saturation, and a zero charge or empty species is left out.
            if (f.PeakList != null)
            {
                foreach (IPeak peak in f.PeakList)
                {
                    W.WriteStartElement("p");
                    W.WriteAttributeString("x", Num(peak.CenterX));
                    W.WriteAttributeString("y", Num(peak.Height));
                    IMsPeak ms = peak as IMsPeak;
                    if (ms != null)
                    {
                        if (ms.ChargeState != 0)
                        {
                            W.WriteAttributeString("z", ms.ChargeState.ToString(CultureInfo.InvariantCulture));
                        }
                        if (!string.IsNullOrEmpty(ms.IonSpecies))
                        {
                            W.WriteAttributeString("s", ms.IonSpecies);
                        }
                        if (ms.SaturationWarning)
                        {
                            W.WriteAttributeString("sat", "true");
                        }
                    }
                    W.WriteEndElement();
                }
            }
            else
            {
                // Null arrays write no peaks, and arrays of different lengths are cut to the
                // shorter one.
                double[] x = f.XArray ?? new double[0];
                float[] y = f.YArray ?? new float[0];
                for (int i = 0; i < x.Length && i < y.Length; i++)
                {
                    W.WriteStartElement("p");
                    W.WriteAttributeString("x", Num(x[i]));
                    W.WriteAttributeString("y", Num(y[i]));
                    W.WriteEndElement();
                }
            }
            W.WriteEndElement(); // MSPeaks
            W.WriteEndElement(); // Spectrum
        }

        /// <summary>Fills the factory from a Spectrum element; names it does not know keep the factory's values.</summary>
        public void ReadFromXml(XmlNode specNode)
        {
            IMassSpectrumFactory f = m_factory;
            SpecType specType;
            CpdMiningAlgorithm algo;
            // Attributes is null for non-element nodes; unknown or unparsed enum names keep the
            // factory's values.
            if (specNode.Attributes != null)
            {
                if (TryEnum(Attr(specNode, "type"), out specType)) f.SpecType = specType;
                if (TryEnum(Attr(specNode, "cpdAlgo"), out algo)) f.CpdMiningAlgorithm = algo;
            }
            // Reset before the children are read, so only an RTRange in this element sets the
            // range.
            f.MinRtInMinutes = double.NaN;
            f.MaxRtInMinutes = double.NaN;
            MsPeakList<MsPeak> peaks = null;
            foreach (XmlNode child in specNode.ChildNodes)
            {
                // Unknown child elements are skipped, and a repeated element is applied again, the
                // later one winning.
                switch (child.Name)
                {
                    case "MSDetails":
                        MSScanType scanType;
                        IonizationMode ionMode;
                        MSStorageMode storage;
                        if (TryEnum(Attr(child, "scanType"), out scanType)) f.MSScanType = scanType;
                        if (TryEnum(Attr(child, "is"), out ionMode)) f.IonizationMode = ionMode;
                        if (TryEnum(Attr(child, "storage"), out storage)) f.MSStorageMode = storage;
                        string p = Attr(child, "p");
                        IonPolarity polarity;
                        if (p == "+") f.IonPolarity = IonPolarity.Positive;
                        else if (p == "-") f.IonPolarity = IonPolarity.Negative;
                        else if (TryEnum(p, out polarity)) f.IonPolarity = polarity;
                        // Unlike the enum attributes, stage, fv and ce go through int.Parse and
                        // ParseNum, which throw on malformed text.
                        if (Attr(child, "stage") != null) f.MSStage = int.Parse(Attr(child, "stage"), CultureInfo.InvariantCulture);
                        if (Attr(child, "fv") != null) f.FragmentorVoltage = ParseNum(Attr(child, "fv"));
                        if (Attr(child, "ce") != null) f.CollisionEnergy = ParseNum(Attr(child, "ce"));
                        break;
                    case "RTRanges":
                        foreach (XmlNode range in child.ChildNodes)
                        {
                            // Each complete RTRange overwrites the last, so the last one wins; one
                            // with a missing end is skipped.
                            if (range.Name == "RTRange" && Attr(range, "min") != null && Attr(range, "max") != null)
                            {
                                f.MinRtInMinutes = ParseNum(Attr(range, "min"));
                                f.MaxRtInMinutes = ParseNum(Attr(range, "max"));
                            }
                        }
                        break;
                    case "Device":
                        DeviceType device;
                        if (TryEnum(Attr(child, "type"), out device)) f.DeviceType = device;
                        break;
                    case "MzOfInterest":
                        List<double> mzs = new List<double>();
                        foreach (XmlNode mz in child.ChildNodes)
                        {
                            if (mz.Name == "mz") mzs.Add(ParseNum(mz.InnerText));
                        }
                        // The list is replaced even when it is empty.
                        f.MzOfInterest = mzs;
                        break;
                    case "MSPeaks":
                        peaks = new MsPeakList<MsPeak>();
                        foreach (XmlNode pNode in child.ChildNodes)
                        {
                            // Only p elements with an x are read; a missing y reads as height 0,
                            // and only the exact text true sets saturation.
                            if (pNode.Name != "p" || Attr(pNode, "x") == null) continue;
                            MsPeak peak = new MsPeak();
                            peak.CenterX = ParseNum(Attr(pNode, "x"));
                            peak.Height = Attr(pNode, "y") == null ? 0.0 : ParseNum(Attr(pNode, "y"));
                            if (Attr(pNode, "z") != null) peak.ChargeState = int.Parse(Attr(pNode, "z"), CultureInfo.InvariantCulture);
                            if (Attr(pNode, "s") != null) peak.IonSpecies = Attr(pNode, "s");
                            if (Attr(pNode, "sat") == "true") peak.SaturationWarning = true;
                            peaks.Add(peak);
                        }
                        break;
                }
            }
            // MzOfInterest is saved before and restored after Initialize, so the list read from
            // the element survives the reinitialization.
            if (peaks != null)
            {
                // The peaks are the spectrum: its points are the peaks as sticks.
                List<double> mzOfInterest = f.MzOfInterest;
                f.Initialize(peaks);
                f.MzOfInterest = mzOfInterest;
            }
        }

        private static string Attr(XmlNode node, string name)
        {
            if (node.Attributes == null) return null;
            XmlAttribute a = node.Attributes[name];
            return a == null ? null : a.Value;
        }

        /// <summary>
        /// Null or empty text gives false with default(T); Enum.TryParse here is case-sensitive and
        /// also accepts numeric strings.
        /// </summary>
        private static bool TryEnum<T>(string text, out T value) where T : struct
        {
            value = default(T);
            return !string.IsNullOrEmpty(text) && Enum.TryParse(text, out value);
        }

        private static string Num(double value)
        {
            // The R format gives text that parses back to the same double; float heights are
            // widened to double first.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static double ParseNum(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
