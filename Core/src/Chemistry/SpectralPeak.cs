namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A centroided peak: its m/z and height.
    /// </summary>
    public class SpectralPeak
    {
        #region Fields
        private double m_centroidMZ;
        private float m_height;
        #endregion

        #region Constructors
        /// <summary>
        /// A peak at m/z 0 with height 0.
        /// </summary>
        public SpectralPeak()
        {
        }

        /// <summary>
        /// A peak at the given m/z and height.
        /// </summary>
        public SpectralPeak(double centroidMZ, float height)
        {
            m_centroidMZ = centroidMZ;
            m_height = height;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The centroid m/z.
        /// </summary>
        public double CentroidMZ
        {
            get { return m_centroidMZ; }
            set { m_centroidMZ = value; }
        }

        /// <summary>
        /// The height (abundance).
        /// </summary>
        public float Height
        {
            get { return m_height; }
            set { m_height = value; }
        }
        #endregion
    }
}
