namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// IntactProteinModification Class.
    /// </summary>
    public class IntactProteinModification : IIntactProteinModification
    {
        /// <summary>
        /// Each field has its own locked accessor, so the name and the limit are not read or
        /// written together atomically.
        /// </summary>
        private string strModName;
        private int iMaxLimit;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public IntactProteinModification()
        {
            // Zero is the default limit.
            strModName = "";
            iMaxLimit = 0;
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="modName">Parameter specifying the name of the modification.</param>
        /// <param name="maxLimit">Parameter specifying the maximum number of the modification.</param>
        public IntactProteinModification(string modName, int maxLimit)
        {
            // The name is stored without copying, so null is accepted here, while the ModName
            // setter throws on null.
            strModName = modName;
            iMaxLimit = maxLimit;
        }

        /// <summary>
        /// Gets or sets the attribute specifying the name of the intact protein modification.
        /// </summary>
        public string ModName
        {
            get
            {
                lock (this)
                {
                    return strModName;
                }
            }
            set
            {
                lock (this)
                {
                    strModName = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the maximum number of allowed modifications for the modification.
        /// </summary>
        public int MaxLimit
        {
            get
            {
                lock (this)
                {
                    return iMaxLimit;
                }
            }
            // No range check is done, so negative values are stored unchanged.
            set
            {
                lock (this)
                {
                    iMaxLimit = value;
                }
            }
        }
    }
}
