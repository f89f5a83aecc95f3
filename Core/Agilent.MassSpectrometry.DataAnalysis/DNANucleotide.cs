namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>	
    /// IDNANucleotide.
    /// This class encapsulates the nucleotide monomer information.	
    /// </summary>
    public class DNANucleotide : IDNANucleotide
    {
        /// <summary>
        /// Name, symbol, formula and type are each guarded only within their own property, so a
        /// group of reads is not a consistent snapshot.
        /// </summary>
        private string strName;
        private string strSymbol;
        private string strFormula;
        private E_ITEMTYPE eType;

        /// <summary>
        /// Default constructor.	
        /// </summary>
        public DNANucleotide()
        {
            // Empty strings and the unknown type mark an unset nucleotide. The getters do not
            // return null for a default-built object.
            strName = "";
            strSymbol = "";
            strFormula = "";
            eType = E_ITEMTYPE.E_ITEMTYPE_UNKNOWN;
        }

        /// <summary>	
        /// Creates nucleotide object.	
        /// </summary>
        /// <param name="szName">Parameter specifying the name of the nucleotide.</param>	
        /// <param name="szSymbol">Parameter specifying the symbol of the nucleotide.</param>	
        /// <param name="szFormula">Parameter specifying the nucleotide formula.</param>	
        /// <param name="eType">Parameter specifying the nucleotide item type.</param>	
        public DNANucleotide(string szName, string szSymbol, string szFormula, E_ITEMTYPE eType)
        {
            // string.Copy throws ArgumentNullException on null, so all three strings must be
            // non-null.
            strName = string.Copy(szName);
            strSymbol = string.Copy(szSymbol);
            strFormula = string.Copy(szFormula);
            this.eType = eType;
        }

        /// <summary>
        /// Gets or sets the attribute specifying the nucleotide name.
        /// </summary>
        public string DNANucleotideName
        {
            get
            {
                // The lock is on the instance, so external code locking the same object blocks
                // these accessors too.
                lock (this)
                {
                    return strName;
                }
            }
            set
            {
                lock (this)
                {
                    strName = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the nucleotide symbol.
        /// </summary>
        public string DNANucleotideSymbol
        {
            get
            {
                lock (this)
                {
                    return strSymbol;
                }
            }
            set
            {
                lock (this)
                {
                    // A null symbol throws and keeps the old value. No check is made that the
                    // symbol is unique or of a particular length.
                    strSymbol = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the nucleotide formula.
        /// </summary>
        public string DNANucleotideFormula
        {
            get
            {
                lock (this)
                {
                    return strFormula;
                }
            }
            set
            {
                lock (this)
                {
                    // The formula is kept as plain text with no parsing here, so a malformed
                    // formula is accepted.
                    strFormula = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the nucleotide item type.
        /// </summary>
        public E_ITEMTYPE DNANucleotideType
        {
            get
            {
                lock (this)
                {
                    return eType;
                }
            }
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
