/*
 * Holds one amino acid's data (a name, one-letter and three-letter symbols, a formula string and
 * an E_ITEMTYPE value) behind the IAminoAcid properties. Each getter and setter locks the
 * instance, so a single read or write is serialized against the other accessors on that object.
 * Reading several properties in a row is still not one atomic step. Every string is stored through
 * string.Copy, which throws ArgumentNullException on null, in both the full constructor and the
 * setters.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class AminoAcid : IAminoAcid
    {
        // <summary> Constructor </summary>
        public AminoAcid()
        {
            // Strings start empty rather than null. Every later write also goes through
            // string.Copy, so none of the string properties ever holds null.
            strName = "";
            strSymbolSingleLetter = "";
            strSymbolThreeLetter = "";
            strFormula = "";
            // The literal 0 converts to the enum without a cast and gives the E_ITEMTYPE value
            // whose underlying number is 0.
            eType = 0;
        }

        public AminoAcid(string szName, string szSymbolSingleLetter, string szSymbolThreeLetter, string szFormula, E_ITEMTYPE eType)
        {
            this.strName = string.Copy(szName);
            this.strSymbolSingleLetter = string.Copy(szSymbolSingleLetter);
            this.strSymbolThreeLetter = string.Copy(szSymbolThreeLetter);
            this.strFormula = string.Copy(szFormula);
            this.eType = eType;

        }

        //fields
        private string strName;
        private string strSymbolSingleLetter;
        private string strSymbolThreeLetter;
        private string strFormula;
        private E_ITEMTYPE eType;

        #region IAminoAcid Members

        public string AminoAcidName
        {
            get
            {
                // Locking on this makes the AminoAcid itself the monitor, so outside code that
                // locks the same instance blocks these accessors until it releases it.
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

        public string AminoAcidSingleLetterSymbol
        {
            get
            {
                lock (this)
                {
                    return strSymbolSingleLetter;
                }
            }
            set
            {
                lock (this)
                {
                    strSymbolSingleLetter = string.Copy(value);
                }
            }
        }

        public string AminoAcidThreeLetterSymbol
        {
            get
            {
                lock (this)
                {
                    return strSymbolThreeLetter;
                }
            }
            set
            {
                lock (this)
                {
                    strSymbolThreeLetter = string.Copy(value);
                }
            }
        }

        public string AminoAcidFormula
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
                    strFormula = string.Copy(value);
                }
            }
        }

        public E_ITEMTYPE AminoAcidType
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

        #endregion;
    }
}
