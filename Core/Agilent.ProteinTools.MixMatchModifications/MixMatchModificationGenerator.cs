/*
 * Searches for every set of counts per modification whose summed average value lands within a
 * tolerance of a target value, in the manner of coin-change counting. Enumerate first runs a
 * counting pass keyed by (modifications still considered, remaining value), which stops once the
 * count passes a match limit. It then runs a second pass that stores each subproblem as a tree of
 * Quad nodes in the static cache; MixMatchModificationResult walks that tree to rebuild the
 * combinations. GetMaximumOccupancy caps how many of each modification may be used, and also sets
 * the negative-value floor that both passes use for pruning. The static cache is shared by all
 * instances and cleared at each Enumerate call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.MixMatchModifications.Utilities;

namespace Agilent.ProteinTools.MixMatchModifications {
    public class MixMatchModificationGenerator : IInterruptAlgorithm {

        /// <summary>
        /// Checked at recursive steps. When its Cancel flag is set, the search returns early with
        /// zero counts.
        /// </summary>
        public CancelIndicator CancelIndicator {
           get { return _cancellIndicator; }
           set { _cancellIndicator = value; } 
        }

        public event ProgressEventHandler ProgressEvent ;

        public ReScaling ReScaling {
            get { return _reScaling; }
            set { _reScaling = value; }
        }

        private void NotifyProgress(ProgressStage stage, int percentComplete) {
        }


        /// <summary>
        /// The modifications being combined. Slot i of every occurrence array refers to
        /// _coinSet[i].
        /// </summary>
        private readonly MixMatchModification[] _coinSet;
        private readonly MixMatchModificationConstraints _constraints;
        private readonly double _targetTotalValue;
        private readonly double _matchingTolerance;
        private readonly MixMatchModificationResult _answer;
        /// <summary>
        /// Sum of average value times maximum sites over every negative modification, i.e. the
        /// lowest total they can reach. When the remaining target plus the tolerance falls below
        /// it, even using every negative modification cannot raise the remainder back into range,
        /// so the branch is pruned.
        /// </summary>
        private double _largestNegativeValueShift;
        private TerminationStatus _terminationSatus;
        private int _percentComplete;
        private CancelIndicator _cancellIndicator;
        private ReScaling _reScaling;
        /// <summary>
        /// Static memo table keyed by (modifications still considered, remaining value). Each entry
        /// is a Quad built from the match count, the two child nodes and the slot index.
        /// </summary>
        private static Dictionary<CachePair, Quad<long, object, object, int>> _cache;
        /// <summary>
        /// Set by the counting pass once its running count exceeds the match limit. Later calls
        /// then unwind at once.
        /// </summary>
        private bool _isMaxMatchNumberReached;
        /// <summary>
        /// Running lower bound on the matches found by the counting pass, compared against the
        /// match limit.
        /// </summary>
        private int _totalCountMinimumBoundary;

        public MixMatchModificationGenerator(MixMatchModificationConstraints constraints, double targetTotalValue
            , double matchingTolerance) {
            _coinSet = constraints.GetDictionary();
            _constraints = constraints;
            _targetTotalValue = targetTotalValue;
            _matchingTolerance = matchingTolerance;
            _answer = new MixMatchModificationResult(_coinSet, targetTotalValue);
            _answer.CancelIndicator = CancelIndicator;
            _terminationSatus = TerminationStatus.Undefined;
        }

        private MixMatchModification[] Clone(MixMatchModification[] dict) {
            var answer = new MixMatchModification[dict.Length];
            for (int i = 0; i < dict.Length; i++) {
                answer[i] = new MixMatchModification(dict[i]);
            }
            return answer;
        }

        //DEPRECATED. SEE NEW ALGORITHM IN THE ENUMERATE(1) METHOD
        public void Enumerate_Deprecated() {
            if( _coinSet.Length == 0 ) {
                return;
            }

            //Calculate the maxNumber of each mod required to reach the target value or beyond the tolerance
            var maximumOccupancy = GetMaximumOccupancy(_targetTotalValue + _matchingTolerance * Math.Sign(_targetTotalValue), _coinSet, _constraints);

            //Clone the array to avoid mutating it
            var occurrences = new int[maximumOccupancy.Length];
            Array.Copy(maximumOccupancy, occurrences, occurrences.Length);
            occurrences[occurrences.Length - 1] = occurrences[occurrences.Length - 1] + 1;

            _answer.SetMaxEstimatedIterations(_constraints, maximumOccupancy);
            _percentComplete = 0;

            //Recalculate all combinations (NOT CACHED)
            CountAllCombinations_Deprecated( _coinSet.Length, maximumOccupancy, _constraints, occurrences, GetValueArray(_coinSet), _coinSet.Length, _targetTotalValue, _matchingTolerance, _answer);
        }

        /// <summary>
        /// Unmemoized form of the same recursion. Each call either drops the current modification
        /// or uses one more of it, and each match is added to the result directly.
        /// </summary>
        private int CountAllCombinations_Deprecated (int next, int[] maximumAbundances, MixMatchModificationConstraints constraints, int[] abundances, double[] coinValues, int coinsToConsiderNo, double targetTotalValue, double matchingTolerance, MixMatchModificationResult answer) {
            if (_cancellIndicator != null && _cancellIndicator.Cancel) {
                return 0;
            }
            var myAbundances = CloneArray(abundances);
            answer.AddIteration();//RECORD NUMBER OF ITERATIONS
            CheckForProgress_Deprecated();

            if (next >= 0) {
                myAbundances[next - 1]--; // Subtract a coin of the named type, no coin used if next = -1 or 2nd arg not passed
                if(! constraints.AreSatisfied(maximumAbundances, myAbundances)) {
                    return 0;
                }
            }
            //If the tolerance is reached, then we have a match.
            if (Math.Abs(targetTotalValue) <= matchingTolerance) {
                answer.AddCombination(maximumAbundances, myAbundances); //Calculate the missing error since targetTotalValue is something around 0
                return 1;
            }

            /*--STOP--*/
            //If:
            //1. the total value of parent-dictinary is larger than the tol & negative.
            //Note the tolerance is needed since we stop the search at the tolerance boundary.
            //2. no dictionaries left to consider & still we do not reach the tolerance
            if (((targetTotalValue + matchingTolerance) < _largestNegativeValueShift) || (coinsToConsiderNo <= 0 && Math.Abs(targetTotalValue) > matchingTolerance)) {
                return 0;
            }

            return
                CountAllCombinations_Deprecated(-1, maximumAbundances, constraints, myAbundances, coinValues, coinsToConsiderNo - 1, targetTotalValue, matchingTolerance, answer) +
                CountAllCombinations_Deprecated(coinsToConsiderNo, maximumAbundances, constraints, myAbundances, coinValues, coinsToConsiderNo, targetTotalValue - coinValues[coinsToConsiderNo - 1], matchingTolerance, answer);
        }

        //For each class generate all the possibilities using memoization
        public void Enumerate (int maxMatchNo) {

            // The cache is created once and cleared on every run, so entries from an earlier
            // target or modification set are not reused.
            if( _cache == null ) {
                _cache = new Dictionary<CachePair, Quad<long, object, object, int>>();
            } else {
                _cache.Clear();
            }

            // An empty modification set leaves the status Undefined and recovers no combinations.
            if( _coinSet.Length == 0 ) {
                return;
            }

            //Calculate the maxNumber of each mod required to reach the target value or beyond the tolerance
            //TargetValue will be the full target offset
            var maximumOccurrences = GetMaximumOccupancy(_targetTotalValue + _matchingTolerance * Math.Sign(_targetTotalValue), _coinSet, _constraints);

            //Clone the array to avoid mutating it
            var occurrences = new int[maximumOccurrences.Length];
            Array.Copy(maximumOccurrences, occurrences, occurrences.Length);
            // The last slot starts one above its maximum because the first recursive call passes
            // next equal to the set length, which decrements that slot. The count is back at the
            // maximum (none used) before the constraints are checked.
            occurrences[occurrences.Length - 1] = occurrences[occurrences.Length - 1] + 1;// Initially one over the maximum boundary

            // Only feeds the deprecated progress estimate.
            _answer.SetMaxEstimatedIterations(_constraints, maximumOccurrences);

            // The first pass only counts, using its own local cache, so an overly large result is
            // detected before any tree is built.
            var totalCount = CountAllCombinationsMemoizedWithoutChache(maxMatchNo
                                                                      , _coinSet.Length
                                                                      , maximumOccurrences
                                                                      , occurrences
                                                                      , GetValueArray(_coinSet)
                                                                      , _coinSet.Length
                                                                      , _targetTotalValue);
            // Too many matches ends the run with a single placeholder combination instead of real
            // ones.
            if( _isMaxMatchNumberReached ) {
                _answer.SetTooManyMatches();
                _terminationSatus = TerminationStatus.TooManyMatchesFound;
                return;
            }
            // With no matches, nothing is recovered, and GetCombinations then returns an empty
            // sequence.
            if( totalCount == 0 ) {
                _terminationSatus = TerminationStatus.NoMatchesFound;
                return;
            }
            _terminationSatus = TerminationStatus.MatchesFound; 

            // The second pass repeats the search with the static cache, this time keeping the
            // child nodes of every subproblem so the result can walk them.
            _percentComplete = 0;

            //Recalculate all combinations
            var combinations = CountAllCombinationsMemoized(_coinSet.Length, maximumOccurrences, _constraints, occurrences, GetValueArray(_coinSet), _coinSet.Length, _targetTotalValue);

            //And recover them
            _answer.RecoverCombinations(combinations, maximumOccurrences.Length);

            
        }


        /// METHOD THAT JUST GENERATE ALL THE POSSIBLE CASES BUT DO NOT MEMOIZE THEM 
        /// THEREFORE CHECKS THE MAX_MATCH_NUMBER
        private int CountAllCombinationsMemoizedWithoutChache( int maxMatchNo
                                                             , int next
                                                             , int[] maximumOccupancy
                                                             , int[] abundances
                                                             , double[] coinValues
                                                             , int coinsToConsiderNo
                                                             , double targetTotalValue
                                                             ) {
            // Holds counts only, and is discarded after the counting pass.
            var cache = new Dictionary<CachePair, int>();
            // Both fields are reset, so every Enumerate call starts counting from zero.
            _isMaxMatchNumberReached = false;
            _totalCountMinimumBoundary = 0;
            return CountAllCombinationsMemoizedWithoutChacheAuxiliary( maxMatchNo
                                        , next, maximumOccupancy
                                        , abundances, coinValues
                                        , coinsToConsiderNo, targetTotalValue
                                        , cache);
        }

        /// METHOD THAT JUST GENERATE ALL THE POSSIBLE CASES BUT DO NOT MEMOIZE THEM 
        /// THEREFORE CHECKS THE MAX_MATCH_NUMBER
        private int CountAllCombinationsMemoizedWithoutChacheAuxiliary(int maxMatchNo, int next, int[] maximumOccurrences, int[] occurrences, double[] coinValues, int coinsToConsiderNo, double targetTotalValue, IDictionary<CachePair, int> cache) {
            // Once the limit is hit, each pending call returns the limit itself, which keeps the
            // caller's sums large while the stack unwinds.
            if ( _isMaxMatchNumberReached ) {
                return maxMatchNo;
            }
            // The test is strict: with a limit of 10, the flag is set only when the running count
            // reaches 11.
            if (_totalCountMinimumBoundary > maxMatchNo) {
                _isMaxMatchNumberReached = true;
                return 0;
            }
            if (_cancellIndicator != null && _cancellIndicator.Cancel) {
                return 0;
            }
 
            // A subproblem is identified only by how many modifications remain and the value still
            // to reach. A repeated pair returns the stored count.
            var key = new CachePair(coinsToConsiderNo, targetTotalValue);
            if( cache.ContainsKey(key) ) {
                return cache[key];
            }
            var myOccurrences = CloneArray(occurrences);
            // next is -1 when the previous step dropped a modification, so no occurrence is used.
            // Otherwise it is the 1-based slot of the modification just used.
            if (next >= 0) {
                //Subtract a coin of the named type, no coin used if next = -1 or 2nd arg not passed
                myOccurrences[next - 1] = myOccurrences[next - 1] - 1;
            }
            // A branch is dead in three cases: the remainder is too low for the negative
            // modifications to recover, no modifications are left while the remainder is still out
            // of tolerance, or the usage breaks the constraints.
            if ( (targetTotalValue + _matchingTolerance < _largestNegativeValueShift) 
                  || (coinsToConsiderNo <= 0 && Math.Abs(targetTotalValue) > _matchingTolerance
                  || ! _constraints.AreSatisfied(maximumOccurrences, myOccurrences))
                  ) {
                cache.Add(key, 0);
            } else if( Math.Abs(targetTotalValue) <= _matchingTolerance ) {
                // A remainder within tolerance counts as one match and ends the branch. Adding
                // further modifications beyond that first hit is not explored.
                cache.Add(key, 1);
                _totalCountMinimumBoundary = _totalCountMinimumBoundary + 1;
            } else {
                // Otherwise the count is the sum of two branches: drop the current modification
                // and move to the one below, or use one more of it and subtract its average value.
                // For example, with averages {14.0, 16.0} and a remainder of 30.0, using slot 2
                // leaves 14.0; then dropping to slot 1 and using it once leaves 0.0, which is a
                // match.
                cache.Add(key, CountAllCombinationsMemoizedWithoutChacheAuxiliary(maxMatchNo, -1, maximumOccurrences, myOccurrences, coinValues, coinsToConsiderNo - 1, targetTotalValue, cache) + CountAllCombinationsMemoizedWithoutChacheAuxiliary(maxMatchNo, coinsToConsiderNo, maximumOccurrences, myOccurrences, coinValues, coinsToConsiderNo, targetTotalValue - coinValues[coinsToConsiderNo - 1], cache));
            }
            // The running bound only grows: it becomes the larger of itself and the count just
            // found.
            _totalCountMinimumBoundary = Math.Max(cache[key], _totalCountMinimumBoundary);
            return cache[key];
        }

        /// <summary>
        /// Same recursion as the counting pass, but each node keeps both child nodes so every match
        /// path can be rebuilt. Nodes go into the static cache, which outlives the call.
        /// </summary>
        private Quad<long,object,object,int> CountAllCombinationsMemoized (int next, int[] maximumOccurrences, MixMatchModificationConstraints constraints, int[] occurrences, double[] coinValues, int coinsToConsiderNo, double targetTotalValue) {

            var key = new CachePair(coinsToConsiderNo, targetTotalValue);
            if( _cache.ContainsKey(key) ) {
                return _cache[key];
            }

            if (_cancellIndicator != null && _cancellIndicator.Cancel) {
                // On cancel, returns a zero-count node without caching it.
                return new Quad<long, object, object, int>(0, null, null, -1);
            }

            var myOccurrences = CloneArray(occurrences);

            if (next >= 0) {
                myOccurrences[next - 1] = myOccurrences[next - 1] - 1;// Subtract a coin of the named type, no coin used if next = -1 or 2nd arg not passed
            }

            if( (targetTotalValue + _matchingTolerance < _largestNegativeValueShift )
                || ( coinsToConsiderNo <= 0 && Math.Abs(targetTotalValue) > _matchingTolerance )
                || ( ! constraints.AreSatisfied(maximumOccurrences, myOccurrences) ) 
                )
            {
                // Dead branch: zero count, no children, index -1.
                _cache.Add(key, new Quad<long,object,object,int>(0, null, null, -1));
            } else if(Math.Abs(targetTotalValue) <= _matchingTolerance ) {
                // Match leaf: count 1 and no children. The index is the 0-based slot being
                // considered.
                _cache.Add(key, new Quad<long,object,object,int>(1, null, null, coinsToConsiderNo - 1));
            } else {
                // Inner node. The first child is the branch that drops the current slot, and the
                // second child is the branch that uses it once more. The index is the 0-based slot
                // that recovery increments when following the second child.
                _cache.Add(key, Add(CountAllCombinationsMemoized(-1, maximumOccurrences, constraints, myOccurrences, coinValues, coinsToConsiderNo - 1, targetTotalValue)
                                    , CountAllCombinationsMemoized(coinsToConsiderNo, maximumOccurrences, constraints, myOccurrences, coinValues, coinsToConsiderNo, targetTotalValue - coinValues[coinsToConsiderNo - 1])
                                    , coinsToConsiderNo - 1
                 ));
            }

            return _cache[key];
        }

        /// <summary>
        /// Generates a tree node out of the sum of the left values of both quads. 
        /// </summary>
        /// <param name="quad1"></param>
        /// <param name="quad2"></param>
        private static Quad<long, object, object,int> Add(Quad<long, object, object,int> quad1, Quad<long, object, object,int> quad2, int index) {
            // A node's count is the sum of its children's counts. For example, children counting 2
            // and 3 give 5.
            var total = quad1.GetLeft() + quad2.GetLeft();
            var answer = new Quad<long, object, object, int>(total, quad1, quad2,index);
            return answer;
        }

        private void CheckForProgress_Deprecated() {
            var newProgress = _answer.GetPercentageProgressGuesstimate_Deprecated();
            if (newProgress - _percentComplete > 1) {
                NotifyProgress(ProgressStage.MixedModificationGeneration, newProgress);
            }
        }

        private int[] CloneArray (int[] array) {
            var answer = new int[array.Length];
            Array.Copy(array, answer, array.Length);
            return answer;
        }

        /// <summary>
        /// Computes the largest count allowed for each slot. For non-negative averages this is the
        /// target's magnitude minus the negative floor, divided by the average and truncated, then
        /// capped by the available sites. Negative modifications get their full site count from
        /// CalculateLargestNegativeValueShift.
        /// </summary>
        private int[] GetMaximumOccupancy(double targetValue, MixMatchModification[] dict, MixMatchModificationConstraints constraints) {
            var answer = new int[dict.Length];
            // Must run first, because it sets _largestNegativeValueShift, which the loop below
            // reads, and it fills the negative slots.
            CalculateLargestNegativeValueShift( dict, constraints, answer );
            for (int i = 0; i < dict.Length; i++) {
                if (dict[i].GetAverageValue() >= 0.0) {
                    // For example, a target of 30.0 with a floor of -18.0 and an average of 14.0
                    // gives (30.0 + 18.0) / 14.0 = 3.43, which truncates to 3 unless fewer sites
                    // are available.
                    answer[i] = (int)Math.Min(Math.Abs((int)((Math.Abs(targetValue) - _largestNegativeValueShift) / (dict[i].GetAverageValue())))
                                         , constraints.GetMaximumAvailableSites(dict[i].GetIdx()));
                }
            }
            return answer;
        }

        /// <summary>
        /// If present returns the maximum available possitions of the available negative mods.
        /// That is, the maximumOccupancy of these negative mods
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="globalMaxNumberOfCoins"></param>
        private void CalculateLargestNegativeValueShift( MixMatchModification[] dict, MixMatchModificationConstraints constraints, int[] globalMaxNumberOfCoins ) {
            // Reset on each call, so the floor reflects only the dictionary passed in.
            _largestNegativeValueShift = 0.0;
            // Adjust the availableTargetValue for the negative items
            for (int i = 0; i < dict.Length; i++) {
                if (dict[i].GetAverageValue() < 0.0) {
                    //Keep track of the maximum number of each coin that would be needed
                    globalMaxNumberOfCoins[i] = (int)constraints.GetMaximumAvailableSites(dict[i].GetIdx());
                    // For example, two sites of a -18.0 modification add -36.0 to the floor.
                    _largestNegativeValueShift += globalMaxNumberOfCoins[i] * dict[i].GetAverageValue();
                }
            }
        }

        private static string[] GetNameArray(MixMatchModification[] dict) {
            var answer = new string[dict.Length];
            for( int i = 0; i < answer.Length; i++ ) {
                answer[i] = dict[i].GetName();
            }
            return answer;
        }

        /// <summary>
        /// The recursion uses average values only, so theoretical values do not affect matching.
        /// </summary>
        private static double[] GetValueArray(MixMatchModification[] dict) {
            var answer = new double[dict.Length];
            for( int i = 0; i < answer.Length; i++ ) {
                answer[i] = dict[i].GetAverageValue();
            }
            return answer;
        }

        public MixMatchModificationResult GetAnswer() {
            return _answer;
        }

        public MixMatchModificationResult GetResults() {
            return _answer;
        }

        public TerminationStatus TerminationSatus {
            get {
                return _terminationSatus;
            }
        }

    }

    
}
