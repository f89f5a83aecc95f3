namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The calculated isotope pattern of an ion: its centroided peaks and its profile spectrum.
    /// </summary>
    public class IsotopePattern
    {
        #region Fields
        private SpectralPeak[] m_peaks;
        private double[] m_profileSpectrumData;
        private double m_profileSpectrumStartingMZ;
        private double m_profileSpectrumDeltaMZ;
        #endregion

        #region Constructors
        /// <summary>
        /// A pattern of these peaks and profile.
        /// </summary>
        public IsotopePattern(SpectralPeak[] peaks, double[] profileSpectrumData, double profileSpectrumStartingMZ, double profileSpectrumDeltaMZ)
        {
            m_peaks = peaks;
            m_profileSpectrumData = profileSpectrumData;
            m_profileSpectrumStartingMZ = profileSpectrumStartingMZ;
            m_profileSpectrumDeltaMZ = profileSpectrumDeltaMZ;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The centroided peaks in ascending m/z, heights on a 0-1 scale with the largest at 1.
        /// </summary>
        public SpectralPeak[] Peaks
        {
            get { return m_peaks; }
        }

        /// <summary>
        /// The profile heights (0-1, the largest at 1), point i at
        /// ProfileSpectrumStartingMZ + i * ProfileSpectrumDeltaMZ.
        /// </summary>
        public double[] ProfileSpectrumData
        {
            get { return m_profileSpectrumData; }
        }

        /// <summary>
        /// m/z of the first profile point.
        /// </summary>
        public double ProfileSpectrumStartingMZ
        {
            get { return m_profileSpectrumStartingMZ; }
        }

        /// <summary>
        /// m/z step between profile points.
        /// </summary>
        public double ProfileSpectrumDeltaMZ
        {
            get { return m_profileSpectrumDeltaMZ; }
        }

        /// <summary>
        /// m/z of the tallest peak.
        /// </summary>
        public double MZAtClusterMaxHeight
        {
            get
            {
                SpectralPeak tallest = m_peaks[0];
                foreach (SpectralPeak peak in m_peaks)
                {
                    if (peak.Height > tallest.Height)
                    {
                        tallest = peak;
                    }
                }
                return tallest.CentroidMZ;
            }
        }
        #endregion
    }
}
