namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// IPredictedModificationMaxLimit.
    /// PredictedModificationMaxLimit Class.
    /// </summary>
    public class PredictedModificationMaxLimit : IPredictedModificationMaxLimit
    {
        /// <summary>
        /// The two limits are independent. Nothing here relates the protein limit to the digest
        /// limit.
        /// </summary>
        private int iProteinMaxLimit;
        private int iProteinDigestMaxLimit;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PredictedModificationMaxLimit()
        {
            // Both limits default to zero.
            iProteinMaxLimit = 0;
            iProteinDigestMaxLimit = 0;
        }

        /// <summary>	
        /// Creates a predicted modification limit object.	
        /// </summary>
        /// <param name="proteinMaxLimit">Parameter specifying the maximum number of the protein modification.</param>
        /// <param name="proteinDigestMaxLimit">Parameter specifying the maximum number of the protein digest modification.</param>
        public PredictedModificationMaxLimit(int proteinMaxLimit, int proteinDigestMaxLimit)
        {
            // Any int is stored, including negatives. No validation or ordering is made between
            // the two values.
            this.iProteinMaxLimit = proteinMaxLimit;
            this.iProteinDigestMaxLimit = proteinDigestMaxLimit;
        }

        /// <summary>
        /// Gets or sets the attribute specifying the maximum number of allowed modifications for the protein.
        /// </summary>
        public int ProteinMaxLimit
        {
            get
            {
                lock (this)
                {
                    return iProteinMaxLimit;
                }
            }
            set
            {
                // Each limit is locked separately, so a reader can see a new protein limit
                // together with an old digest limit.
                lock (this)
                {
                    iProteinMaxLimit = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the maximum number of allowed modifications for the protein digest.
        /// </summary>
        public int ProteinDigestMaxLimit
        {
            get
            {
                lock (this)
                {
                    return iProteinDigestMaxLimit;
                }
            }
            set
            {
                lock (this)
                {
                    iProteinDigestMaxLimit = value;
                }
            }
        }
    }
}
