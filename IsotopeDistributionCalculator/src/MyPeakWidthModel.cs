using Agilent.MassSpectrometry.DataAnalysis;

namespace IsotopeDistributionCalculator
{
    /// <summary>
    /// This Class returns a value of FWHM or Rp in different ways. 
    /// </summary>
    public class MyPeakWidthModel : IFunction
    {
        #region Members
        /// <summary>
        /// Default width used only when ConstantFwhm is true; the setter keeps it within [0.001,
        /// 1], so Y never returns zero in constant mode.
        /// </summary>
        private double m_fwhm = 0.1;
        /// <summary>
        /// Default resolving power; the setter keeps it within [1000, 50000], so the division in Y
        /// never hits zero.
        /// </summary>
        private double m_rp = 10000;
        private bool m_constant = false;
        #endregion

        #region Properties

        #region ConstantFwhm
        /// <summary>
        /// Chooses between a fixed width and a width that grows with m/z; IFunction.IsConstant
        /// reports the same flag.
        /// </summary>
        public bool ConstantFwhm
        {
            get { return m_constant; }
            set { m_constant = value; }
        }
        #endregion
        #region Fwhm
        public double Fwhm
        {
            set 
            {
                //setting fwhm in a range of [0.001, 1];
                if (value > 1)
                    m_fwhm = 1;
                else if (value <= 0.001)
                    m_fwhm = 0.001;
                else
                    m_fwhm = value;
            }
            get { return m_fwhm; }
        }
        #endregion
        #region Rp
        public double Rp
        {
            set 
            {
                //setting Rp in a range of [1000, 50000];
                if (value > 50000)
                    m_rp = 50000;
                else if (value < 1000)
                    m_rp = 1000;
                else
                    m_rp = value;
            }
            get { return m_rp; }
        }
        #endregion
        #endregion

        #region ============ IFunction interface members ============

        /// <summary>
        /// see IFunction interface.
        /// </summary>
        bool IFunction.IsConstant
        {
            get { return m_constant; }
        }

        /// <summary>
        /// see IFunction interface.
        /// </summary>
        double IFunction.Y(double x)
        {
            // Rp mode gives width = mz / Rp, e.g. mz 500 at Rp 10000 gives 0.05.
            if (m_constant)
                return m_fwhm;
            else
                //here x is mass or mz, so Rp can be calculated here;
                //since mass is a variable
                return x / m_rp;
        }

        #endregion
    }
}
