namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// IDNAPointMutation.
    /// Class to serialize DNA point mutation condition.
    /// </summary>
    public class DNAPointMutation : IDNAPointMutation
    {
        /// <summary>
        /// Fields are locked per property only. Reading FromAA and then ToAA is two separate locked
        /// reads, not one atomic pair.
        /// </summary>
        private string strFromAA;
        private string strToAA;
        private E_ITEMTYPE eType;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DNAPointMutation()
        {
            // Empty strings and the unknown type mark an unset mutation.
            strFromAA = "";
            strToAA = "";
            eType = E_ITEMTYPE.E_ITEMTYPE_UNKNOWN;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="szFromAA">Parameter that specifies from amino acid.</param>
        /// <param name="szToAA">Parameter that specifies to amino acid.</param>
        /// <param name="eType">Parameter that specifies the DNA point mutation item type.</param>
        public DNAPointMutation(string szFromAA, string szToAA, E_ITEMTYPE eType)
        {
            // The constructor stores the arguments without string.Copy, so null is accepted here.
            // The setters below throw on null.
            this.strFromAA = szFromAA;
            this.strToAA = szToAA;
            this.eType = eType;
        }

        /// <summary>
        /// Gets or sets the attribute specifying the from amino acid.
        /// </summary>
        public string FromAA
        {
            get
            {
                lock (this)
                {
                    return strFromAA;
                }
            }
            set
            {
                lock (this)
                {
                    // string.Copy throws on null, so a null assignment fails and the previous
                    // value stays.
                    strFromAA = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the to amino acid.
        /// </summary>
        public string ToAA
        {
            get
            {
                lock (this)
                {
                    return strToAA;
                }
            }
            set
            {
                lock (this)
                {
                    strToAA = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the DNA point mutation item type.
        /// </summary>
        public E_ITEMTYPE DNAMutationType
        {
            get
            {
                lock (this)
                {
                    return eType;
                }
            }
            // An enum assignment needs no copy. The lock keeps this setter consistent with the
            // others.
            set
            {
                lock (this)
                {
                    eType = value;
                }
            }
        }
    }
}
