/*
 * Holds one cleavage rule as an amino acid string and two before/after flags. Each property reads
 * or writes its field under a lock on the instance, so a single access from one thread never
 * interleaves with another. The constructor starts with an empty string and both flags false.
 */
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class CleavageRule
    {

        private string m_AminoAcid;
        private bool m_isPresentBefore;
        private bool m_isPresentAfter;



        /// <summary>
        /// Constructor
        /// </summary>
        public CleavageRule()
        {

            Trace.WriteLine("In CleavageRule: Constructor");

            m_AminoAcid = string.Empty;
            m_isPresentBefore = false;
            m_isPresentAfter = false;

            Trace.WriteLine("Exit CleavageRule: Constructor");
        }



        public string AminoAcid
        {
            get
            {
                lock (this) { return m_AminoAcid; }
            }
            set
            {
                // string.Copy stores a separate string instance; assigning null throws
                // ArgumentNullException.
                lock (this) { m_AminoAcid = string.Copy(value); }

            }
        }

        public bool IsPresentBeforeRule
        {
            get
            {
                lock (this) { return m_isPresentBefore; }
            }
            set
            {
                lock (this) { m_isPresentBefore = value; }

            }
        }

        public bool IsPresentAfterRule
        {
            get
            {
                lock (this) { return m_isPresentAfter; }
            }
            set
            {
                lock (this) { m_isPresentAfter = value; }

            }
        }
    }
}
