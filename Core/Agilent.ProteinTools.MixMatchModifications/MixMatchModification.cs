/*
 * Holds one modification as a name with theoretical and average values, plus an index that can
 * change. Equality compares names ignoring case. Ordering sorts by average value from largest to
 * smallest. The copy constructor makes a separate object, so calling SetIdx on the copy leaves the
 * source unchanged.
 */
using System;

namespace Agilent.ProteinTools.MixMatchModifications {
    public class MixMatchModification : IEquatable<MixMatchModification>, IComparable<MixMatchModification> {
        private int _idx;
        private readonly double _averageValue;
        private readonly double _theoreticalValue;
        private readonly string _name;

        public MixMatchModification( int idx, double theoreticalValue, double averageValue, string name ) {
            _idx = idx;
            _theoreticalValue = theoreticalValue;
            _averageValue = averageValue;
            _name = name;
        }


        public MixMatchModification(MixMatchModification mixmod) {
            _idx = mixmod._idx;
            _averageValue = mixmod._averageValue;
            _theoreticalValue = mixmod._theoreticalValue;
            _name = mixmod._name;
        }
        #region IEquatable<MixMatchModification> Members

        public bool Equals(MixMatchModification other) {
            // Compares the lower-cased names, so "Ox" and "OX" are equal. Values and index are
            // ignored. A null name on either side throws.
            return _name.ToLower().Equals(other._name.ToLower()); //Case insensitive
        }
        
        /// <summary>
        /// The order is reversed: a larger average value returns -1, so a sort puts the heaviest
        /// modification first. For example, 16.0 against 14.0 returns -1.
        /// </summary>
        public int CompareTo(MixMatchModification other) {
            if (_averageValue < other._averageValue) {
                return 1;
            }
            if (_averageValue > other._averageValue) {
                return -1;
            }
            return 0;
        }

        #endregion

        internal string GetNameLowerCase() {
            return _name.ToLower();
        }

        public string GetName() {
            return _name;
        }

        public double GetAverageValue() {
            return _averageValue;
        }

        public double GeTheoreticalValue() {
            return _theoreticalValue;
        }

        /// <summary>
        /// The index is the only mutable field. The generator passes it to the constraints to look
        /// up how many sites are available for this modification.
        /// </summary>
        public void SetIdx(int modificationNewIndex) {
            _idx = modificationNewIndex;
        }

        internal int GetIdx() {
            return _idx;
        }
    }
}
