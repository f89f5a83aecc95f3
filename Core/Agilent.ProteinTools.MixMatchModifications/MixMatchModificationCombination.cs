/*
 * Represents one candidate combination as a count per dictionary slot: position i of the sequence
 * says how many times modification i is used. The constructor copies the sequence, stores the
 * error as the target minus the summed average value, and caches the names of the modifications
 * that are used. The dictionary must therefore be at least as long as the sequence. ToString
 * renders the counts, and Equals compares them position by position through a private comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Agilent.ProteinTools.MixMatchModifications {
    public class MixMatchModificationCombination: IEquatable<MixMatchModificationCombination> {
        private readonly int[] _combination;
        private readonly string[] _combinationStrings;
        private readonly double _error;
        private readonly MixMatchModification[] _dictionary;
        private string _overrideMessage;

        public MixMatchModificationCombination(int[] sequence, MixMatchModification[] dictionary, double targetValue) {
            if (_dictionary == null) {
                _dictionary = dictionary;
            }
            _combination = new int[sequence.Length];
            // Copies the sequence, so later writes to the caller's array do not alter this
            // combination.
            Array.Copy(sequence, _combination, sequence.Length);
            // A positive error means the combination falls short of the target. For example, a
            // target of 30.0 with counts {1,1} over averages 14.0 and 16.0 gives 0.0.
            _error = targetValue - GetAverageSequenceValue();
            // Must run after _combination and _dictionary are set, because it reads both.
            _combinationStrings = GetCombinationStrings();
            _overrideMessage = "";
        }

        /// <summary>
        /// Builds placeholder results. The integer target is cast to double, and ToString then
        /// returns the message instead of the counts.
        /// </summary>
        public MixMatchModificationCombination(int[] sequence, MixMatchModification[] dictionary, int targetValue, string overrideMessage) : this(sequence, dictionary, (double) targetValue) {
            _overrideMessage = overrideMessage;
        }

        private string[] GetCombinationStrings() {
            // A first counting pass sizes the array, so the loop can fill it densely in dictionary
            // order.
            var answer = new string[GetNumberOfModificationsInvolved()];
            int ansIdx = 0;
            for( int i = 0; i < _combination.Length; i++ ) {
                if (_combination[i] > 0) {
                    answer[ansIdx++] = _dictionary[i].GetName();
                }
            }
            return answer;
        }

        private int GetNumberOfModificationsInvolved() {
            var count = 0;
            for( int i = 0; i < _combination.Length; i++ )
            {
                if (_combination[i] > 0) {
                    count++;
                }
            }
            return count;
        }

        public double GetAverageSequenceValue() {
            double value = 0.0;
            for( int i = 0; i < _combination.Length; i++ ) {
                // Each slot adds its value times its count. For example, counts {2,0,1} over
                // averages {14.0, 16.0, -18.0} give 28.0 - 18.0 = 10.0.
                value += _dictionary[i].GetAverageValue() * _combination[i];
            }
            return value;
        }

        public double GetTheoreticalSequenceValue() {
            double value = 0.0;
            for( int i = 0; i < _combination.Length; i++ ) {
                // Same weighted sum as the average value, but using the theoretical values.
                value += _dictionary[i].GeTheoreticalValue() * _combination[i];
            }
            return value;
        }

        internal double GetError () {
            return _error;
        }

        /// <summary>
        /// Overridden ToString to provide a description of the combination in the format 1*CH2(14.0)+
        /// </summary>
        /// <returns></returns>
        public override string ToString () {
            // A non-empty override message replaces the whole description.
            if (! _overrideMessage.Equals("")) {
                return _overrideMessage;
            } else {
                String answer = "";
                for( int i = 0; i < _combination.Length; i++ ) {
                    if (_combination[i] > 0 ) {
                        // Each used slot appends count*name(average to four decimals) followed by
                        // " + ". For example: 2*CH2(14.0000) + .
                        answer += _combination[i] + "*" + _dictionary[i].GetName() + "(" + _dictionary[i].GetAverageValue().ToString("0.0000") +
                                  ") + ";
                    }
                }
                if (answer.Length > 0) {
                    // Drops the trailing " + " (three characters). An all-zero combination stays
                    // an empty string.
                    answer = answer.Remove( answer.Length-3);
                }
                return answer;
            }
        }

        public string[] ToStringArray () {
            return _combinationStrings;
        }

        /// <summary>
        /// Is this modification in the combination?
        /// </summary>
        /// <param name="dictionaryIndex"></param>
        /// <returns></returns>
        internal bool Contains(int dictionaryIndex) {
            // An index outside the array throws, including -1 from a failed name lookup.
            return _combination[dictionaryIndex] > 0;
        }

        public bool Equals(MixMatchModificationCombination other) {
            // The comparer holds no state, so creating one per call changes nothing.
            var comparer = new MixMatchModificationCombinationComparer();
            return comparer.Equals(this, other);
        }

        private class MixMatchModificationCombinationComparer : IEqualityComparer<MixMatchModificationCombination> {
            public bool Equals(MixMatchModificationCombination x, MixMatchModificationCombination y) {
                // Equal only when both arrays have the same length and every position holds the
                // same count. The dictionary, error and override message are not compared.
                if (x._combination.Length == y._combination.Length) {
                    for (int i = 0; i < x._combination.Length; i++) {
                        if (x._combination[i] != y._combination[i]) {
                            return false;
                        }
                    }
                    return true;
                } else {
                    return false;
                }
            }

            public int GetHashCode(MixMatchModificationCombination obj) {
                // XORs the per-slot hashes, and an empty array hashes to 0. Counts swapped between
                // positions, such as {1,2} and {2,1}, give the same hash.
                var answers = new List<int>();
                for (int i = 0; i < obj._combination.Length; i++) {
                    answers.Add(obj._combination[i].GetHashCode());
                }
                if (answers.Count == 0) {
                    return 0;
                }
                var answer = answers[0];
                for (int i = 1; i < answers.Count; i++) {
                    answer = answer ^ answers[i];
                }
                return answer;
            }
        }

        public class IntegerArrayComparer : IEqualityComparer<int[]> {

            public bool Equals(int[] x, int[] y) {
                // Equal lengths plus mutual membership: {1,2,2} and {2,1,1} compare equal, because
                // each value of one occurs somewhere in the other.
                return x.Length == y.Length && x.All(s => y.Contains(s)) && y.All(s => x.Contains(s));
            }

            public int GetHashCode(int[] obj) {
                var answers = new List<int>();
                for (int i = 0; i < obj.Length; i++) {
                    answers.Add(obj[i].GetHashCode());
                }
                if (answers.Count == 0) {
                    return 0;
                }
                // XOR of the element hashes, so element order does not change the hash. An empty
                // array hashes to 0.
                var answer = answers[0];
                for (int i = 1; i < answers.Count; i++) {
                    answer = answer ^ answers[i];
                }
                return answer;
            }
        }
    }
}
