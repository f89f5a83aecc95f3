using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


namespace Agilent.ProteinTools.PeptideServer
{
    /// <summary>
    /// Holds a monoisotopic mass, an average mass and a predicted-modification list for one
    /// point-mutation peptide. Each accessor locks on the instance.
    /// </summary>
    public class DNAPointMutationDigestMW
    {
        private double mutationMW;
        private double mutationAvgMW;
        private ArrayList arrMutationPredictMod;
        /// <summary>
        /// This list is only set in the constructors. No property gives access to it.
        /// </summary>
        private ArrayList arrMutationPredictModAvg;

        static protected TraceSwitch ts = new TraceSwitch("PeptideServer","");

        public DNAPointMutationDigestMW()
        {
            mutationMW = 0;
            mutationAvgMW = 0;
            arrMutationPredictMod = new ArrayList();
            arrMutationPredictModAvg = new ArrayList();
        }

        /// <summary>
        /// Both masses start from MW. predictMod is not stored, and both lists start empty.
        /// </summary>
        public DNAPointMutationDigestMW(Double MW, String predictMod)
        {
            mutationMW = MW;
            mutationAvgMW = MW;
            arrMutationPredictMod = new ArrayList();
            arrMutationPredictModAvg = new ArrayList();
        }

        public Double PointMutationMW
        {
            get
            { // Lock the rom while checking the contents.
                // The lock only guards reading or swapping the reference. The returned ArrayList
                // can still be changed outside the lock.
                lock (this)
                {
                    return mutationMW;
                }
            }
            set
            { // Lock the rom while changing the contents.
                lock (this)
                {
                    mutationMW = value;
                }
            }
        }

        // Points to control mutationAvgMW
        public Double PointMutationAvgMW
        {
            get
            { // Lock the rom while checking the contents.
                lock (this)
                {
                    return mutationAvgMW;
                }
            }
            set
            { // Lock the rom while changing the contents.
                lock (this)
                {
                    mutationAvgMW = value;
                }
            }
        }

        // Points to control MoutationPredictModList
        public  ArrayList MutationPredictModList
        {
            get
            { // Lock the rom while checking the contents.
                lock (this)
                {
                    return arrMutationPredictMod;
                }
            }
            set
            { // Lock the rom while changing the contents.
                lock (this)
                {
                    arrMutationPredictMod = value;
                }
            }
        }
    }


    /// <summary>
    /// A typed wrapper around CollectionBase. Out-of-range Remove and Insert calls are silently
    /// ignored instead of throwing.
    /// </summary>
    public class DNAPointMutationDigestMWCollection : CollectionBase
    {
        static protected TraceSwitch ts = new TraceSwitch("PeptideServer", "");

        public void Add(DNAPointMutationDigestMW objDNAPointMutationDigestMW)
        {
            List.Add(objDNAPointMutationDigestMW);
        }

        public void Remove(int index)
        {
            // Check to see if there is an entry at the supplied index.
            if (index > Count - 1 || index < 0)
            // If no entry exists, the method returns.
            {
            }
            else
            // If there is an entry at the supplied index, it is removed from the
            // collection.
            {
                List.RemoveAt(index);
            }
        }

        /// <summary>
        /// This behaves exactly the same as Remove(int).
        /// </summary>
        public void RemoveAtIndex(int index)
        {
            if (index > Count - 1 || index < 0)
            {
            }
            else
            {
                List.RemoveAt(index);
            }
        }

        public DNAPointMutationDigestMW this[int Index]
        {
            get
            {
                // The appropriate item is retrieved from the List object and
                // explicitly cast to the DNAPointMutationDigestMW type, then returned to the
                // caller.
                return (DNAPointMutationDigestMW)List[Index];
            }
            set
            {
                List[Index] = value;
            }
        }

        public void Insert(int index, DNAPointMutationDigestMW objDNAPointMutationDigestMW)
        {
            // Check to see if there is an entry at the supplied index.
            if (index > Count - 1 || index < 0)
            // If no entry exists, the method returns.
            {
            }
            else
                // If there is an entry at the supplied index, the new item is inserted there.
            {
                List.Insert(index, objDNAPointMutationDigestMW);
            }
        }

        public bool Contains(DNAPointMutationDigestMW objDNAPointMutationDigestMW)
        {
            bool bl = false;
            foreach (DNAPointMutationDigestMW obj in this.InnerList)
            {
                // ArrayList.Equals compares references, so a match needs the same list instance
                // and masses that are exactly equal.
                if (obj.MutationPredictModList.Equals(objDNAPointMutationDigestMW.MutationPredictModList))
                {
                    if (obj.PointMutationAvgMW.Equals(objDNAPointMutationDigestMW.PointMutationAvgMW))
                    {
                        if (obj.PointMutationMW.Equals(objDNAPointMutationDigestMW.PointMutationMW))
                        {
                            bl = true;
                            break;
                        }
                    }
                }
            }
            return bl;
        }

        /// <summary>
        /// IndexOf and Remove use List lookups with object equality, not the field comparison that
        /// Contains uses.
        /// </summary>
        public int IndexOf(DNAPointMutationDigestMW objDNAPointMutationDigestMW)
        {
            // Find the 0 based index of the requested entry.
            return List.IndexOf(objDNAPointMutationDigestMW);
        }

        public void Remove(DNAPointMutationDigestMW objDNAPointMutationDigestMW)
        {
            // Remove the requested entry.
            List.Remove(objDNAPointMutationDigestMW);
        }
    } // class
} //namespace
