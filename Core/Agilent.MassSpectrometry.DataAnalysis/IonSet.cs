/*
 * Holds the measured and calculated values for one ion as plain public fields. Nested comparers
 * order IonSet lists by calculated m/z, measured m/z or charge ascending, or by raw peak index or
 * abundance descending. The comparers hold no state, so a single instance can be reused across
 * sorts.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// holds the measured and calculated values of a single ion
    /// </summary>
    [Serializable]
    public class IonSet
    {
        /// <summary>
        /// These are public mutable fields with no validation. [Serializable] makes all of them
        /// part of the serialized form.
        /// </summary>
        public double measuredMZ;
        public double calculatedMZ;
        public double calculateMass;
        public double compoundMass;
        public long charge;
        public double deltaMZ;
        public double abundance;
        public int rawpeakIndex;

        public IonSet()
        {
        }

        /// <summary>
        /// sorts ion sets by increasing calculated m/z
        /// </summary>
        public class IncreasingCalculatedMZComparer : IComparer<IonSet>
        {
            /// <summary>
            /// Compare is implemented explicitly, so it is reachable only through
            /// IComparer&lt;IonSet&gt;, as List&lt;IonSet&gt;.Sort uses it. A null argument throws
            /// NullReferenceException.
            /// </summary>
            int IComparer<IonSet>.Compare(IonSet x, IonSet y)
            {
                if (x.calculatedMZ < y.calculatedMZ)
                    return -1;
                if (x.calculatedMZ > y.calculatedMZ)
                    return 1;
                // A NaN fails both tests, so it compares equal to every value and its place in a
                // sort is not defined.
                return 0;
            }

            public IncreasingCalculatedMZComparer()
            {
            }
        }

        /// <summary>
        /// sorts ion sets by increasing measured m/z
        /// </summary>
        public class IncreasingMeasuredMZComparer : IComparer<IonSet>
        {
            int IComparer<IonSet>.Compare(IonSet x, IonSet y)
            {
                if (x.measuredMZ < y.measuredMZ)
                    return -1;
                if (x.measuredMZ > y.measuredMZ)
                    return 1;
                return 0;
            }

            public IncreasingMeasuredMZComparer()
            {
            }
        }

        /// <summary>
        /// sorts ion sets by descending raw peak index
        /// </summary>
        public class DescendingRawPeakComparer : IComparer<IonSet>
        {
            /// <summary>
            /// The return values are swapped to sort in descending order: indices 2, 7 and 4 sort
            /// as 7, 4, 2.
            /// </summary>
            int IComparer<IonSet>.Compare(IonSet x, IonSet y)
            {
                if (x.rawpeakIndex < y.rawpeakIndex)
                    return 1;
                if (x.rawpeakIndex > y.rawpeakIndex)
                    return -1;
                return 0;
            }

            public DescendingRawPeakComparer()
            {
            }
        }

        /// <summary>
        /// sorts ion sets by increasing charge
        /// </summary>
        public class IncreasingChargeComparer : IComparer<IonSet>
        {
            /// <summary>
            /// Compares long charges directly rather than by subtraction, so large values cannot
            /// overflow.
            /// </summary>
            int IComparer<IonSet>.Compare(IonSet x, IonSet y)
            {
                if (x.charge < y.charge)
                    return -1;
                if (x.charge > y.charge)
                    return 1;
                return 0;
            }

            public IncreasingChargeComparer()
            {
            }
        }

        /// <summary>
        /// sorts ion sets by descending abundance
        /// </summary>
        public class DescendingAbundanceComparer : IComparer<IonSet>
        {
            /// <summary>
            /// Abundances 5 and 9 give 1 for (5, 9), so 9 sorts first.
            /// </summary>
            int IComparer<IonSet>.Compare(IonSet x, IonSet y)
            {
                if (x.abundance < y.abundance)
                    return 1;
                if (x.abundance > y.abundance)
                    return -1;
                return 0;
            }

            public DescendingAbundanceComparer()
            {
            }
        }
    }
}
