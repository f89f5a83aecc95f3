/*
 * Holds one link definition behind the ILink properties: a name, loss and gain formula strings, a
 * specificity string, two delta masses (LinkDeltaMass and LinkDeltaAvgMass) and an E_ITEMTYPE
 * value. The full constructor copies every string with string.Copy, so passing null for any of
 * them throws ArgumentNullException. The setters for the name and both formulas copy too. The
 * LinkSpecificity setter, however, stores its value as given, so specificity is the only string
 * that can later become null. Each accessor locks the Link instance, so single reads and writes
 * are serialized per object, but a series of property reads is not one snapshot.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class Link : ILink
    {
        public Link()
        {
            // Strings start empty rather than null and both doubles start at 0.0, so a default
            // Link reports no name, no formulas and a zero mass change.
            strName = "";
            strLossFormula = "";
            strGainFormula = "";
            strSpecificity = "";
            dblDeltaMass = 0.0;
            dblDeltaAvgMass = 0.0;
            // The literal 0 converts to E_ITEMTYPE without a cast, giving the member whose
            // underlying value is 0.
            eType = 0;
        }

        public Link(string szName, string szLossFormula, string szGainFormula, string szSepcificity, double dDeltaMass, double dDeltaAvgMass, E_ITEMTYPE eType)
        {
            this.strName = string.Copy(szName);
            this.strLossFormula = string.Copy(szLossFormula);
            this.strGainFormula = string.Copy(szGainFormula);
            this.strSpecificity = string.Copy(szSepcificity);
            this.dblDeltaMass = dDeltaMass;
            this.dblDeltaAvgMass = dDeltaAvgMass;
            this.eType = eType;
        }


        //fields
        private string strName;
        private string strLossFormula;
        private string strGainFormula;
        private string strSpecificity;
        private double dblDeltaMass;
        private double dblDeltaAvgMass;
        private E_ITEMTYPE eType;

        #region ILink Members

        public string LinkName
        {
            get
            {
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

        public string LinkLossFormula
        {
            get
            {
                lock (this)
                {
                    return strLossFormula;
                }
            }
            set
            {
                lock (this)
                {
                    strLossFormula = string.Copy(value);
                }
            }
        }

        public string LinkGainFormula
        {
            get
            {
                lock (this)
                {
                    return strGainFormula;
                }
            }
            set
            {
                lock (this)
                {
                    strGainFormula = string.Copy(value);
                }
            }
        }

        public string LinkSpecificity
        {
            get
            {
                lock (this)
                {
                    return strSpecificity;
                }
            }
            set
            {
                lock (this)
                {
                    // Unlike the other string setters, this one makes no copy, so null is kept
                    // exactly as passed.
                    strSpecificity = value;
                }
            }
        }

        public double LinkDeltaMass
        {
            get
            {
                lock (this)
                {
                    return dblDeltaMass;
                }
            }
            set
            {
                lock (this)
                {
                    // Any double is stored as given, negatives included, so a setting of -18.0
                    // reads back as -18.0.
                    dblDeltaMass = value;
                }
            }
        }

        public double LinkDeltaAvgMass
        {
            get
            {
                lock (this)
                {
                    return dblDeltaAvgMass;
                }
            }
            set
            {
                lock (this)
                {
                    dblDeltaAvgMass = value;
                }
            }
        }

        public E_ITEMTYPE LinkType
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

        #endregion
    }
}
