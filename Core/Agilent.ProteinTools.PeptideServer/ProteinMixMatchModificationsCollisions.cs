/*
 * Tracks modification index collisions chain by chain. The constructor creates one empty
 * MixMatchModificationsCollisions for each synthetic location, Count adds up their entries, and
 * Merge folds one index list into each chain by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Agilent.ProteinTools.PeptideServer
{
  using Agilent.MassSpectrometry.DataAnalysis;
  using Agilent.ProteinTools.DataDictionary_Sequence;

  class ProteinMixMatchModificationsCollisions
  {
    readonly List<MixMatchModificationsCollisions> _chainCollisions;

    public ProteinMixMatchModificationsCollisions(SyntheticInformation proteinInfo)
    {
      _chainCollisions = new List<MixMatchModificationsCollisions>();
      for (int i = 0; i < proteinInfo.SyntheticLocations.Count; i++)
      {
        _chainCollisions.Add(new MixMatchModificationsCollisions());
      }
    }

    internal int Count()
    {
      var count = 0;
      
      foreach (var mixMatch in _chainCollisions)
      {
        count += mixMatch.Count();
      }

      return count;
    }

    internal void Merge(List<List<int>> indexesOfMod)
    {
      // indexesOfMod must hold exactly one list per chain, in chain order. A size mismatch throws
      // before any chain changes.
      if (_chainCollisions.Count != indexesOfMod.Count)
      {
        throw new Exception("ChainCollisions has a different size than indexes being merged");
      }
      
      for (int index = 0; index < _chainCollisions.Count; index++)
      {
        // Each chain's Merge sorts an array copy of its list and marks indexes that are already
        // present as collisions.
        _chainCollisions[index].Merge(indexesOfMod[index]);
      }
    }
  }
}
