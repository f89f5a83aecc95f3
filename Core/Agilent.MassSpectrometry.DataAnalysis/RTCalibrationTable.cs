using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A retention time calibration of a library search: pairs of a retention time (minutes) and
    /// the retention index the library gives it, one pair a line ("1.52, 800"; commas, tabs or
    /// spaces between; lines starting with "#" and blank lines are left out). The times must rise.
    /// </summary>
    public class RTCalibrationTable
    {
        private readonly List<KeyValuePair<double, double>> m_Points = new List<KeyValuePair<double, double>>();

        /// <summary>The (retention time, retention index) pairs, in file order.</summary>
        public IList<KeyValuePair<double, double>> Points
        {
            get { return m_Points; }
        }

        /// <summary>Reads a calibration file; a file that is no calibration throws.</summary>
        public void ReadFromFile(string path)
        {
            m_Points.Clear();
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                string[] parts = text.Split(new char[] { ',', '\t', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 2)
                {
                    throw new FormatException("A calibration line holds a retention time and an index: " + line);
                }
                double time = double.Parse(parts[0], CultureInfo.InvariantCulture);
                double index = double.Parse(parts[1], CultureInfo.InvariantCulture);
                if (m_Points.Count > 0 && time <= m_Points[m_Points.Count - 1].Key)
                {
                    throw new FormatException("The retention times of a calibration must rise: " + line);
                }
                m_Points.Add(new KeyValuePair<double, double>(time, index));
            }
            if (m_Points.Count < 2)
            {
                throw new FormatException("A calibration needs at least two points: " + path);
            }
        }
    }
}
