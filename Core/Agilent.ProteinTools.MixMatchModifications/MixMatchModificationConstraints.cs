/*
 * Keeps caps on how many sites groups of modifications may occupy together, stored as two parallel
 * arrays indexed by constraint: a site count and the modification indices it covers. Indices are
 * positions in the sorted dictionary, so SetAndSortDictionary must run before constraints are
 * added by name. AreSatisfied then checks a candidate against every cap, and the same arrays feed
 * the per-modification maximum and the text dump.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Agilent.ProteinTools.MixMatchModifications
{
    public class MixMatchModificationConstraints
    {
        /// <summary>
        /// Number of constraints; both arrays grow by one entry per added constraint, so their
        /// lengths equal this count.
        /// </summary>
        private int _length;
        private int[] _totalSitesAvailable;
        private int[][] _competingSpeciesIdx;

        /// <summary>
        /// Modification list that names resolve against; stored indices point into it after it has
        /// been sorted.
        /// </summary>
        private List<MixMatchModification> _dict;

        public MixMatchModificationConstraints()
        {
            Initialize();
        }
        public void AddConstraint(int numberOfSites, string[] modNames)
        {

            // A group with the same indices is added only once; a later call for it can only lower
            // its site count.
            if (ConstraintExists(modNames))
            {
                // Only entries whose index array matches the group are lowered; the
                // single-modification entries added with the group keep their earlier count.
                MixMatchModificationCombination.IntegerArrayComparer existingComparer
                    = new MixMatchModificationCombination.IntegerArrayComparer();
                var existingIdxs = ModificationNamesToIdx(modNames);
                for (int i = 0; i < _length; i++)
                {
                    if (existingComparer.Equals(_competingSpeciesIdx[i], existingIdxs))
                        _totalSitesAvailable[i] = Math.Min(_totalSitesAvailable[i], numberOfSites);
                }
                return;
            }

            var idxs = ModificationNamesToIdx(modNames);
            // A -1 index means a name was not found, so the whole group is rejected.
            if (GetNumberOfNegativeEntries(idxs) > 0)
            {
                throw new Exception("One of the modifications is not present in the list provided at initialization");
            }

            AddConstraint(numberOfSites, idxs);
        }

        private bool ConstraintExists(string[] modNames)
        {
            MixMatchModificationCombination.IntegerArrayComparer comparer
                = new MixMatchModificationCombination.IntegerArrayComparer();

            var idxs = ModificationNamesToIdx(modNames);

            for (int i = 0; i < _length; i++)
            {
                if (comparer.Equals(_competingSpeciesIdx[i], idxs))
                    return true;
            }
            return false;
        }
        private int GetNumberOfNegativeEntries(int[] idxs)
        {
            var negativeEntries = from item in idxs
                                  where item < 0
                                  select item;
            return negativeEntries.Count();
        }

        private int[] ModificationNamesToIdx(string[] modNames)
        {
            var idxs = new int[modNames.Length];
            for (int i = 0; i < idxs.Length; i++)
            {
                // Lowercasing both sides makes the match case-insensitive; FindIndex yields -1
                // when no entry matches.
                idxs[i] = _dict.FindIndex(x => x.GetNameLowerCase().Equals(modNames[i].ToLower()));
            }
            return idxs;
        }

        private void AddConstraint(int numberOfSites, int[] competingSpecies)
        {
            // Order matters: GetAugmentedArray reads the old _length, and GetAugmentedJaggedArray
            // then increments it; swapping the calls would copy one slot too many and put the site
            // count at the wrong position.
            _totalSitesAvailable = GetAugmentedArray(numberOfSites);
            _competingSpeciesIdx = GetAugmentedJaggedArray(competingSpecies);

            // Each member of the group also gets its own single-modification cap with the same
            // site count. For a group {2,5} this adds {2} and {5}; for a single {2} the entry just
            // added already counts, which ends the recursion.
            foreach (int i in competingSpecies)
            {
                if (!IsSingleConstraintAlreadyConsidered(i))
                    AddConstraint(numberOfSites, new int[] {i});
            }
        }

        private int[][] GetAugmentedJaggedArray(int[] competingSpecies)
        {
            int[][] temp = new int[_length + 1][];
            for (int i = 0; i < _length; i++)
            {
                temp[i] = new int[_competingSpeciesIdx[i].Length];
                Array.Copy(_competingSpeciesIdx[i], 0, temp[i], 0, _competingSpeciesIdx[i].Length);
            }
            temp[_length] = new int[competingSpecies.Length];
            Array.Copy(competingSpecies, 0, temp[_length], 0, competingSpecies.Length);
            _length++;

            return temp;
        }

        private int[] GetAugmentedArray(int numberOfSites)
        {
            int[] temp = new int[_length + 1];
            Array.Copy(_totalSitesAvailable, 0, temp, 0, _length);
            temp[_length] = numberOfSites;

            return temp;
        }

        private bool IsSingleConstraintAlreadyConsidered(int idx)
        {
            foreach (var speciesArray in _competingSpeciesIdx)
            {
                if (speciesArray.Length == 1 && speciesArray[0] == idx)
                {
                    return true;
                }
            }
            return false;
        }

        private void Initialize()
        {
            _length = 0;
            _totalSitesAvailable = new int[_length];
            _competingSpeciesIdx = new int[_length][];
        }

        internal bool AreSatisfied(int[] globalArrayMaxAbundances, int[] localArrayOfUnusedSites)
        {
            // Any negative unused count makes the candidate invalid before caps are checked.
            // Example: maxima [3,2] and unused [1,2] give occupied [2,0]; a cap of 1 over {0,1}
            // sums to 2 and fails.
            for (int i = 0; i < globalArrayMaxAbundances.Length; i++)
            {
                if (localArrayOfUnusedSites[i] < 0)
                    return false;
            }

            var occupiedSites = GetOccupiedSites(globalArrayMaxAbundances, localArrayOfUnusedSites);

            for (int i = 0; i < _totalSitesAvailable.Length; i++)
            {
                int sum = 0;
                for (int j = 0; j < _competingSpeciesIdx[i].Length; j++)
                {
                    sum += occupiedSites[_competingSpeciesIdx[i][j]];
                }
                if (sum > _totalSitesAvailable[i])
                    return false;
            }

            return true;
        }

        private int[] GetOccupiedSites(int[] globalArrayMaxAbundances, int[] localArrayOfUnusedSites)
        {
            int[] temp = new int[localArrayOfUnusedSites.Length];

            for (int i = 0; i < localArrayOfUnusedSites.Length; i++)
                temp[i] = globalArrayMaxAbundances[i] - localArrayOfUnusedSites[i];

            return temp;

        }

        internal decimal GetMaximumAvailableSites(int modificationIdx)
        {
            // Looks only at single-modification entries and returns the largest cap among them, or
            // 0 when the index has none.
            int maxSites = 0;
            for (int i = 0; i < _competingSpeciesIdx.GetLength(0); i++)
            {
                if (_competingSpeciesIdx[i].Length == 1 && _competingSpeciesIdx[i][0] == modificationIdx)
                {
                    maxSites = Math.Max(maxSites, _totalSitesAvailable[i]);
                }
            }
            return maxSites;
        }

        public void SetAndSortDictionary(List<MixMatchModification> dictionary)
        {
            _dict = dictionary;
            // Sorting can change positions, so indices stored by earlier constraints could then
            // point at different modifications.
            _dict.Sort();
        }
        public override string ToString()
        {
            string temp = "";
            for (int i = 0; i < _competingSpeciesIdx.Length; i++)
            {
                string speciesNames = "";
                for (int j = 0; j < _competingSpeciesIdx[i].Length; j++)
                {
                    speciesNames += " " + _dict[_competingSpeciesIdx[i][j]].GetName();
                }
                // One line per constraint: the cap, a comma, then the names of the covered
                // modifications.
                temp += "" + _totalSitesAvailable[i] + "," + speciesNames + "\n";
            }
            return temp;
        }

        public long GetApproximateEstimatedMaxIterations(int[] maximumOccupancy)
        {
            long tempMaxNumberOfIterations = 1;
            for (int i = 0; i < maximumOccupancy.Length; i++)
            {
                // A zero occupancy adds one rather than multiplying. Example: [2,0,3] gives 1*3 =
                // 3, then 4, then 4*4 = 16.
                if (maximumOccupancy[i] == 0)
                {
                    tempMaxNumberOfIterations += 1;
                }
                else
                {
                    tempMaxNumberOfIterations *= (maximumOccupancy[i]+1);
                }
            }
            return tempMaxNumberOfIterations;
        
        }

        internal MixMatchModification[] GetDictionary()
        {
            // Returns a new array in the dictionary's current order; changing the array does not
            // change the list.
            return _dict.ToArray();
        }
    }
}
