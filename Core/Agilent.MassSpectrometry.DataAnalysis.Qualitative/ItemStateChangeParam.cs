using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.Utility;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This class is used to get the Applogic item state data and these array of states get serialzed to the xml file.
    /// </summary>
    public class ItemStateChangeParam
    {
        #region Data Members
        private ItemStateChange[] m_arrItems = null;
        #endregion Data Members

        #region Constructors
        public ItemStateChangeParam()
        {

        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The array may be null, since it is never initialized.
        /// </summary>
        public ItemStateChange[] arrItemStateChange
        {
            get
            {
                return m_arrItems;
            }
            set
            {
                m_arrItems = value;
            }
        }
        #endregion
    }
}
