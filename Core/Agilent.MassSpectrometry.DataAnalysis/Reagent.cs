namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// IReagent.
    /// Reagent Class.
    /// </summary>
    public class Reagent : IReagent
    {
        /// <summary>
        /// Each field is guarded by the instance lock only for the single read or write in its own
        /// property. A caller that reads several properties gets no consistent snapshot across
        /// them.
        /// </summary>
        private string strName;
        private string strCleavageRule;
        private string strNGainFormula;
        private string strCGainFormula;
        private string strNLossFormula;
        private string strCLossFormula;
        private E_ITEMTYPE eType;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Reagent()
        {
            // The default object holds empty strings rather than null, so the getters never return
            // null until a setter or the other constructor stores a value.
            strName = "";
            strCleavageRule = "";
            strNGainFormula = "";
            strCGainFormula = "";
            strNLossFormula = "";
            strCLossFormula = "";
            // The type stays unknown until it is set explicitly.
            eType = E_ITEMTYPE.E_ITEMTYPE_UNKNOWN;
        }

        /// <summary>	
        /// Creates a reagent object.	
        /// </summary>
        /// <param name="szName">Parameter specifying the name of the reagent.</param>	
        /// <param name="szCleavageRule">Parameter specifying the cleavage rule for the reagent.</param>	
        /// <param name="szNGainFormula">Parameter specifying the N-Gain formula.</param>	
        /// <param name="szCGainFormula">Parameter specifying the C-Gain formula.</param>	
        /// <param name="szNLossFormula">Parameter specifying the N-Loss formula.</param>	
        /// <param name="szCLossFormula">Parameter specifying the C-Loss formula.</param>	
        /// <param name="eType">Parameter specifying the type of the reagent.</param>
        public Reagent(string szName, string szCleavageRule, string szNGainFormula,
            string szCGainFormula, string szNLossFormula, string szCLossFormula, E_ITEMTYPE eType)
        {
            // string.Copy throws ArgumentNullException on null, so every string argument must be
            // non-null or construction fails before any field is assigned.
            this.strName = string.Copy(szName);
            this.strCleavageRule = string.Copy(szCleavageRule);
            this.strNGainFormula = string.Copy(szNGainFormula);
            this.strCGainFormula = string.Copy(szCGainFormula);
            this.strNLossFormula = string.Copy(szNLossFormula);
            this.strCLossFormula = string.Copy(szCLossFormula);
            this.eType = eType;
        }

        /// <summary>
        /// Gets or sets the attribute specifying the reagent name.
        /// </summary>
        public string ReagentName
        {
            get
            {
                // The lock is taken on the instance itself, so any outside code that locks the
                // same object also blocks these accessors.
                lock (this)
                {
                    return strName;
                }
            }
            set
            {
                lock (this)
                {
                    // A null value throws from string.Copy, and strName keeps its previous value.
                    strName = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the cleavage rule for the reagent.
        /// </summary>
        public string ReagentCleavageRule
        {
            get
            {
                lock (this)
                {
                    return strCleavageRule;
                }
            }
            set
            {
                lock (this)
                {
                    // As with the name, a null rule throws and leaves the old rule in place.
                    strCleavageRule = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the N-Gain formula.
        /// </summary>
        public string ReagentNGainFormula
        {
            get
            {
                lock (this)
                {
                    return strNGainFormula;
                }
            }
            set
            {
                lock (this)
                {
                    // The gain and loss formulas are stored as text with no parsing or validation
                    // here. An empty string is accepted as is.
                    strNGainFormula = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the C-Gain formula.
        /// </summary>
        public string ReagentCGainFormula
        {
            get
            {
                lock (this)
                {
                    return strCGainFormula;
                }
            }
            set
            {
                lock (this)
                {
                    strCGainFormula = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the N-Loss formula.
        /// </summary>
        public string ReagentNLossFormula
        {
            get
            {
                lock (this)
                {
                    return strNLossFormula;
                }
            }
            set
            {
                lock (this)
                {
                    strNLossFormula = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the C-Loss formula.
        /// </summary>
        public string ReagentCLossFormula
        {
            get
            {
                lock (this)
                {
                    return strCLossFormula;
                }
            }
            set
            {
                lock (this)
                {
                    strCLossFormula = string.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute specifying the reagent type.
        /// </summary>
        public E_ITEMTYPE ReagentType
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
                    // Assigning the enum needs no copy, but it still takes the lock so reads and
                    // writes stay under one rule across all properties.
                    eType = value;
                }
            }
        }

    }
}
