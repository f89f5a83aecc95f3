/*
 * Collects the combinations found by the generator and lets callers enumerate or query them. On
 * the memoized path, it receives the root Quad node, sizes an array from its match count and walks
 * the tree, storing one combination at each leaf. The deprecated path instead appends to a list,
 * skipping duplicates. GetCombinations, GetNumberOfCombinations and ContainsMemoizedCombinations
 * read the array, while the enumerator and Contains read the list. When the match limit is hit,
 * the array holds one placeholder whose text is "Too many matches".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.MixMatchModifications.Utilities;

namespace Agilent.ProteinTools.MixMatchModifications {
    public class MixMatchModificationResult : IEnumerable<MixMatchModificationCombination> {
                                              
        /// <summary>
        /// Filled only by the deprecated AddCombination path.
        /// </summary>
        private readonly List<MixMatchModificationCombination> _combinations;
        int _recursiveCallsNo;
        private readonly MixMatchModification[] _dictionary;
        private readonly double _targetValue;
        private long _maxIterationsGuesstimate_Deprecated;
        /// <summary>
        /// Filled by RecoverCombinations, or set to a single placeholder by SetTooManyMatches. It
        /// stays null until one of these runs.
        /// </summary>
        private MixMatchModificationCombination[] _memoizedCombinations;
        /// <summary>
        /// Counts down as leaves are stored, reaching zero once the array is full.
        /// </summary>
        private long _totalMemoizedCombinations;
        private long _memoizedCombinationsIndex;
        private bool _tooManyCombinations;
        private int _maxNumberOfCombinations;
        private CancelIndicator _cancellIndicator;

        public CancelIndicator CancelIndicator {
            get { return _cancellIndicator; }
            set { _cancellIndicator = value; }
        }

        public MixMatchModificationResult( MixMatchModification[] modificationDictionary, double targetValue ) {
            _combinations = new List<MixMatchModificationCombination>();
            _recursiveCallsNo = 0;
            _dictionary = modificationDictionary;
            _targetValue = targetValue;
            _memoizedCombinationsIndex = 0;
            _tooManyCombinations = false;
        }

        internal void AddIteration() {
            _recursiveCallsNo++;
        }

        //DEPRECATED
        internal void AddCombination( int[] maxSitesAvailable, int[] sitesAvailable ) {
            var sequence = new int[maxSitesAvailable.Length];
            for( int i = 0; i < sequence.Length; i++ ) {
                // The generator passes remaining sites, so the used count is the maximum minus the
                // remaining sites. For example, a maximum of 3 with 1 remaining means 2 used.
                sequence[i] = maxSitesAvailable[i] - sitesAvailable[i];
            }
            var comb = new MixMatchModificationCombination(sequence, _dictionary, _targetValue);
            //Fix in order to avoid repeated answers ?
            if (! _combinations.Contains(comb)) {
                // The list lookup uses the combination's Equals, so a repeat with the same count
                // in every slot is not added again.
                _combinations.Add(comb);
            }
        }

        public int GetNumberOfCombinations() {
            if( _tooManyCombinations ) {
                return _memoizedCombinations.Length;
            }
            return _memoizedCombinations.Length;
        }

        public bool Contains(string[] modificationNames) {
            for (int i = 0; i < _combinations.Count; i++) {
                var found = true;
                for (int j = 0; j < modificationNames.Length; j++) {
                    // Each name becomes a probe modification. Because equality compares names
                    // only, IndexOf finds the dictionary slot with that name, ignoring case. A
                    // combination matches only if it uses every given name; an empty name list
                    // matches as soon as any combination exists.
                    if( ! _combinations[i].Contains(Array.IndexOf(_dictionary, new MixMatchModification(0, 0.0, 0.0, modificationNames[j]))) ) {
                        found = false;
                        break;
                    }
                }
                if (found) {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsMemoizedCombinations(string[] modificationNames) {
           // Same test against the recovered array. It throws if no array has been set yet.
           for( int i = 0; i < _memoizedCombinations.Length; i++ ) {
                var found = true;
                for( int j = 0; j < modificationNames.Length; j++ ) {
                    if(! _memoizedCombinations[i]
                                .Contains(Array.IndexOf(_dictionary
                                                       ,new MixMatchModification(0, 0.0, 0.0, modificationNames[j])))) {
                        found = false;
                        break;   
                    }
                }
                if (found) {
                    return true;
                }
            }
            return false;
        }

        public IEnumerable<MixMatchModificationCombination> GetCombinations() {
            // Returns an empty sequence when nothing has been recovered, for example after no
            // matches or with an empty modification set.
            return _memoizedCombinations ?? new MixMatchModificationCombination[]{};
        }

        public IEnumerator<MixMatchModificationCombination> GetEnumerator() {
            foreach (var comb in _combinations) {
                // Enumeration stops at the first null entry.
                if (comb == null) {
                    break;
                }
                yield return comb;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        internal void SetMaxEstimatedIterations( MixMatchModificationConstraints constraints, int[] maximumOccupancy) {
            _maxIterationsGuesstimate_Deprecated = constraints.GetApproximateEstimatedMaxIterations(maximumOccupancy);
        }

        /// <summary>
        /// Percentage of recursive calls made against the estimate. For example, 250 calls against
        /// an estimate of 1000 gives 25; results above 100 are clipped.
        /// </summary>
        internal int GetPercentageProgressGuesstimate_Deprecated() {
            //Remember that recursive calls are counted in a non manageable way

            return Math.Min(100, // Sometimes we get to 101
                (int) ( 100 * ( _recursiveCallsNo / ( (double) _maxIterationsGuesstimate_Deprecated) ))
                );
        }

        internal void RecoverCombinations (Quad<long,object,object,int> combinations, int combinationLength ) {
            _totalMemoizedCombinations = combinations.GetLeft();
            // A count at or above int.MaxValue cannot size an array, so it is reported as too many
            // matches.
            if( _totalMemoizedCombinations < int.MaxValue ) {
                _memoizedCombinations = new MixMatchModificationCombination[_totalMemoizedCombinations];
                _memoizedCombinationsIndex = 0;
            } else {
                SetTooManyMatches();
                return;
            }
            // The root's children and slot index start the walk with an all-zero count array.
            var middleLeft = combinations.GetMiddleLeft(); 
            var middleRight = combinations.GetMiddleRight();
            var index = combinations.GetRight(); 

            RecoverCombinationsAux( ( Quad<long,object,object,int> ) middleLeft
                                  , ( Quad<long,object,object,int> ) middleRight
                                  , index
                                  , new int[combinationLength] );
        }

        private void RecoverCombinationsAux( Quad<long, object, object,int> left, Quad<long, object, object,int> right, int index, int[] combination ){
            // Each call works on its own copy, so the increment for the second child does not leak
            // into the first child's walk or into the caller.
            var innerCombination = (int[]) combination.Clone();
            if( _cancellIndicator != null && _cancellIndicator.Cancel ) {
                return;
            }

            // First child: the slot was dropped, so the counts pass through unchanged. Children
            // with a zero count are skipped.
            if (left != null && left.GetLeft() > 0 )
            {
                var middleLeft = left.GetMiddleLeft(); 
                var middleRight = left.GetMiddleRight();
                var leftIndex = left.GetRight(); 
                RecoverCombinationsAux((Quad<long, object, object,int>)middleLeft, (Quad<long, object, object,int>)middleRight, leftIndex, innerCombination);
            }

            if (right != null && right.GetLeft() > 0 )
            {
                var middleLeft = right.GetMiddleLeft(); 
                var middleRight = right.GetMiddleRight();
                var rightIndex = right.GetRight(); 
                // Second child: one more of this slot was used.
                innerCombination[index]++;
                RecoverCombinationsAux((Quad<long, object, object,int>)middleLeft, (Quad<long, object, object,int>)middleRight, rightIndex, innerCombination);
            }
            // A node with no children is a match leaf. The remaining-count check keeps writes
            // inside the array.
            if (left == null && right == null && _totalMemoizedCombinations > 0) {
                StoreCombinations(innerCombination);
            }
        }

        private void StoreCombinations(int[] combination) {
            _memoizedCombinations[_memoizedCombinationsIndex] = new MixMatchModificationCombination(combination, _dictionary, _targetValue);
            _totalMemoizedCombinations--;
            _memoizedCombinationsIndex++;
        }

        internal void SetTooManyMatches() {
            _tooManyCombinations = true;

            //Just to one solution in order to avoid a "no matches found" when the
            //destinary solution is to explain that there are too many matches.
            _memoizedCombinations = new MixMatchModificationCombination[1];
            // The placeholder has one slot with a count of zero, and computing its error reads the
            // first dictionary entry, so the dictionary must not be empty.
            _memoizedCombinations[0] = new MixMatchModificationCombination(new int[1], _dictionary, 0, "Too many matches");
            // Counters are reset so the placeholder is the only stored entry.
            _totalMemoizedCombinations = 0;
            _memoizedCombinationsIndex = 0;
        }
    }
}
