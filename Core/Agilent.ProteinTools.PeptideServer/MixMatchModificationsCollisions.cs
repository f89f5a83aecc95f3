using System;
using System.Collections.Generic;
using System.Linq;

namespace Agilent.ProteinTools.PeptideServer
{
  using Agilent.MassSpectrometry.DataAnalysis;
  using Agilent.ProteinTools.DataDictionary_Sequence;

  class MixMatchModificationsCollisions
  {
    private List<KeyValuePair<int, bool>> _collisions;

    public MixMatchModificationsCollisions()
    {
      _collisions = new List<KeyValuePair<int, bool>>();
    }
    
    /// <summary>
    /// Takes 2 sorted lists of indexes and returns a list where each element is an pair indicating
    /// the index and if that index was present at least once in each of the collection.
    /// If an index is present multiple times in one of the collections.
    /// This implies the index will be include in the resulting array the same number of times it is present
    /// in the collection with more entries of this specific index. 
    /// 
    /// The goal was to maximize performance hence the use of plain arrays.  
    /// </summary>
    /// <param name="indexesOfMod1"></param>
    /// <param name="indexesOfMod2"></param>
    MixMatchModificationsCollisions(int[] indexesOfMod1, int[] indexesOfMod2)
    {
      // The input arrays are sorted in place, so a caller passing its own array sees it reordered;
      // the merge below requires ascending order.
      Array.Sort(indexesOfMod1);
      Array.Sort(indexesOfMod2);

      int i=0, j=0;
      _collisions = new List<KeyValuePair<int, bool>>();
      while (i < indexesOfMod1.Length && j < indexesOfMod2.Length)
      {
        if (indexesOfMod1[i] < indexesOfMod2[j])
        {
          // Sites found only in one list are kept with false. Example: {2,5} and {5,7} give
          // (2,false),(5,true),(7,false).
          _collisions.Add(new KeyValuePair<int, bool>(indexesOfMod1[i],false));
          i++;
        } 
        else if (indexesOfMod1[i] == indexesOfMod2[j])
        {
          // Each equal pair consumes one entry from each side, so duplicates pair up one to one:
          // {3,3} and {3} give (3,true),(3,false).
          _collisions.Add(new KeyValuePair<int, bool>(indexesOfMod1[i], true));
          i++;
          j++;
        } 
        else
        {
          _collisions.Add(new KeyValuePair<int, bool>(indexesOfMod2[j], false));
          j++;
        }
      }

      for (; i < indexesOfMod1.Length; i++)
      {
        _collisions.Add(new KeyValuePair<int, bool>(indexesOfMod1[i], false));
      }

      for (; j < indexesOfMod2.Length; j++)
      {
        _collisions.Add(new KeyValuePair<int, bool>(indexesOfMod2[j], false));
      }
    }

    public MixMatchModificationsCollisions(List<int> indexesOfMod1, List<int> indexesOfMod2)
      :this(indexesOfMod1.ToArray(), indexesOfMod2.ToArray())
    {
    }

    internal int CollisionCount()
    {
      return _collisions.Count(coll => coll.Value);
    }

    internal int Count()
    {
      return _collisions.Count;
    }

    /// <summary>
    /// Merges another sorted site list into the existing result, which must already be in ascending
    /// order. A site keeps true once it has collided and becomes true when it matches a new site.
    /// </summary>
    private void Merge(int[] indexesOfMod)
    {
      // Sorts the caller's array in place before the ordered merge.
      Array.Sort(indexesOfMod);
      var result = new List<KeyValuePair<int, bool>>();
      
      int localIndex = 0;
      int indexOfModIndex = 0;
      while (localIndex < _collisions.Count && indexOfModIndex < indexesOfMod.Length)
      {
        if (_collisions[localIndex].Key < indexesOfMod[indexOfModIndex])
        {
          result.Add(new KeyValuePair<int, bool>(_collisions[localIndex].Key, _collisions[localIndex].Value));
          localIndex++;
        }
        else if (_collisions[localIndex].Key == indexesOfMod[indexOfModIndex])
        {
          result.Add(new KeyValuePair<int, bool>(_collisions[localIndex].Key, true));
          localIndex++;
          indexOfModIndex++;
        }
        else
        {
          result.Add(new KeyValuePair<int, bool>(indexesOfMod[indexOfModIndex], false));
          indexOfModIndex++;
        }
      }

      for (; localIndex < _collisions.Count; localIndex++)
      {
        result.Add(new KeyValuePair<int, bool>(_collisions[localIndex].Key, _collisions[localIndex].Value));
      }

      for (; indexOfModIndex < indexesOfMod.Length; indexOfModIndex++)
      {
        result.Add(new KeyValuePair<int, bool>(indexesOfMod[indexOfModIndex], false));
      }

      this._collisions = result;
    }

    internal void Merge(List<int> modificationIndexes)
    {
      this.Merge(modificationIndexes.ToArray());
    }
  }
}
