/*
 * Holds one chemical element's data (name, symbol, average, monoisotopic and apex masses, and an
 * E_ITEMTYPE value) behind the IElement properties. The full constructor and the string setters
 * pass values through string.Copy, which throws ArgumentNullException on null, so ElementName and
 * ElementSymbol never hold null. The three masses are stored as given, with no check on sign or
 * range, and the parameterless constructor sets all three to 0.0. Every accessor locks the
 * instance, which serializes each single read or write. A caller reading the masses one property
 * at a time may still see values from different writes.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Element
    /// </summary>
    public class Element : IElement
    {
        private readonly int m_version;

        int Version { get { return m_version; } }

        // <summary> Constructor </summary>
        public Element()
        {
            strName = "";
            strSymbol = "";
            dblAvgMass = 0.0;
            dblMonoMass = 0.0;
            dblApexMass = 0.0;
            // Assigning the literal 0 to an enum field needs no cast and yields the E_ITEMTYPE
            // value with underlying number 0.
            eType = 0;
        }

        public Element(string szName, string szSymbol, double dAvgMass, double dMonoMass, double dApexMass, E_ITEMTYPE eType)
        {
            this.strName = string.Copy(szName);
            this.strSymbol = string.Copy(szSymbol);
            this.dblAvgMass = dAvgMass;
            this.dblMonoMass = dMonoMass;
            this.dblApexMass = dApexMass;
            this.eType = eType;

        }  // public Element(string szName, string szSymbol, double dAvgMass, double dMonoMass, double dApexMass, E_ITEMTYPE eType)

        //fields
        private string strName;
        private string strSymbol;
        private double dblAvgMass;
        private double dblMonoMass;
        private double dblApexMass;
        private E_ITEMTYPE eType;

        #region IElement Members

        public string ElementName
        {
            get
            {
                // lock(this) uses the Element itself as the monitor, so code elsewhere that locks
                // an Element instance also blocks all of its accessors.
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

        public string ElementSymbol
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
                    strSymbol = string.Copy(value);
                }
            }
        }

        public double ElementAvgMass
        {
            get
            {
                lock (this)
                {
                    return dblAvgMass;
                }
            }
            set
            {
                lock (this)
                {
                    dblAvgMass = value;
                }
            }
        }

        public double ElementMonoMass
        {
            get
            {
                lock (this)
                {
                    return dblMonoMass;
                }
            }
            set
            {
                lock (this)
                {
                    dblMonoMass = value;
                }
            }
        }

        public double ElementApexMass
        {
            get
            {
                lock (this)
                {
                    return dblApexMass;
                }
            }
            set
            {
                // No check ties the apex mass to the average or monoisotopic mass, so any double,
                // NaN included, is stored.
                lock (this)
                {
                    dblApexMass = value;
                }
            }
        }

        public E_ITEMTYPE ElemetType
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
