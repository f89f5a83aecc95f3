/*
 * Finds which combinations of candidate modifications can explain the gap between a measured
 * compound's average mass and a protein's theoretical average mass, within a mass window. The
 * constructors parse the protein's link endpoints into chain/position pairs. They then keep only
 * those candidate modifications whose consensus motif matches somewhere in the protein chains at a
 * position that is not a link endpoint. GetMatches calls GetEnumeration, which builds one
 * constrained generator per compound and enumerates it. The first compound's combinations are
 * turned into SyntheticInformation records, and GetMatches then pairs every compound with every
 * record. Progress is reported through ProgressEvent, and the shared CancelIndicator is checked
 * before each compound is processed.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.ProteinTools.MixMatchModifications;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace Agilent.ProteinTools.PeptideServer
{
  class MixMatchModificationsEnumerator : IInterruptAlgorithm
  {
    /// <summary>
    /// Immutable bundle of the per-run inputs that InitializeCombinations reads; the compound
    /// collection decides how many generators are built.
    /// </summary>
    private class InitializationParameters
    {
      public readonly double AverageTheoreticalMass;
      public readonly CompoundInformationCollection CpdsInfo;
      public readonly MatchParameters MatchParams;

      public InitializationParameters(double averageTheoreticalMass, CompoundInformationCollection cpdsInfo, MatchParameters matchParams)
      {
        AverageTheoreticalMass = averageTheoreticalMass;
        CpdsInfo = cpdsInfo;
        MatchParams = matchParams;
      }
    }
    /// <summary>
    /// Progress share reserved for initialization; GetEnumeration splits the remaining 75 percent
    /// evenly across compounds.
    /// </summary>
    private const double PercentageProgressForInitialization = 25.0;
    /// <summary>
    /// Candidate modifications that have at least one non-link consensus site in the protein,
    /// indexed densely in the order they were kept.
    /// </summary>
    private MixMatchModification[] _mods;
    /// <summary>
    /// One generator per compound, filled in InitializeCombinations in the same order as the
    /// compound collection.
    /// </summary>
    private MixMatchModificationGenerator[] _combinationsForEachCpd;
    /// <summary>
    /// Per compound, the measured average mass minus the theoretical average mass, in Daltons.
    /// </summary>
    private double[] _targetAverageMassDelta;
    /// <summary>
    /// Per compound, the mass window converted to Daltons at that compound's mass.
    /// </summary>
    private double[] _targetAverageMassDeltaTolerance;
    private readonly IChemDataDictionary _dict; // Constants
    private readonly SyntheticInformation _proteinInfo;
    /// <summary>
    /// Chain letter and position of every link start and end; consensus matches that start at one
    /// of these are ignored.
    /// </summary>
    private List<KeyValuePair<string, int>> _linkInfo;
    private readonly InitializationParameters _initParameters;
    /// <summary>
    /// Cap passed to each generator's Enumerate call.
    /// </summary>
    private readonly int _maxMatchNo;
    private int _percentComplete;
    private readonly int _progressOffset; // normally where the percentComplete starts
    private CancelIndicator _cancellIndicator;
    /// <summary>
    /// Maps the raw 0–100 percentages used here onto the range reported to ProgressEvent
    /// subscribers.
    /// </summary>
    private readonly ReScaling _reScaling;
    public CancelIndicator CancelIndicator
    {
      get { return _cancellIndicator; }
      set { _cancellIndicator = value; }
    }

    public event ProgressEventHandler ProgressEvent;
    /// <summary>
    /// Reports an explicit percentage after rescaling; subscribers run synchronously on the calling
    /// thread.
    /// </summary>
    private void NotifyProgress(ProgressStage stage, string message, int percentComplete)
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        var args = new ProgressEventArgs(stage, message, _reScaling.Scale(percentComplete));
        EventHelper.FireEventSynchronously(ProgressEvent, new object[] { this, args });
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }
    /// <summary>
    /// Same as the overload above, but reports the current _percentComplete.
    /// </summary>
    private void NotifyProgress(ProgressStage stage, string message)
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        var args = new ProgressEventArgs(stage, message, _reScaling.Scale(_percentComplete));
        EventHelper.FireEventSynchronously(ProgressEvent, new object[] { this, args });
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }
    protected static TraceSwitch ts = new TraceSwitch("MixMatchModificationsEnumerator", "");
    /// <summary>
    /// Constructor for Enumerator. Necessary Parameters
    /// </summary>
    public MixMatchModificationsEnumerator(double averageTheoreticalMass,
                                               CompoundInformation cpdInfo,
                                               MatchParameters matchParams,
                                               string[] proteinPredictedMods,
                                               SyntheticInformation proteinInfo,
                                               ReScaling reScaling,
                                               int progressOffset, int maxMatchNo)
    {
      // A null rescaling falls back to the identity range 0–100.
      _reScaling = reScaling ?? new ReScaling(0, 100);
      _progressOffset = progressOffset;
      _dict = ChemDataDictionaryStore.Dictionary;
      _proteinInfo = proteinInfo;
      // Must run before BuildModificationDictionary, because the site search there filters matches
      // against _linkInfo.
      BuildLinkInformation();
      BuildModificationDictionary(proteinPredictedMods);
      // The single compound is wrapped in a collection so that the rest of the class can treat one
      // compound and many compounds the same way.
      var cpdsInfo = new CompoundInformationCollection();
      cpdsInfo.Add(cpdInfo);
      _initParameters = new InitializationParameters(averageTheoreticalMass, cpdsInfo, matchParams);
      _maxMatchNo = maxMatchNo;
    }

    /// <summary>
    /// Unlike the other constructor, this leaves _progressOffset and _maxMatchNo at zero;
    /// GetEnumeration passes that zero to Enumerate.
    /// </summary>
    [Obsolete("Use Constructor that takes individual compounds instead of collections")]
    public MixMatchModificationsEnumerator(double averageTheoreticalMass,
                                               CompoundInformationCollection cpdsInfo,
                                               MatchParameters matchParams,
                                               string[] proteinPredictedMods,
                                               SyntheticInformation proteinInfo,
                                               ReScaling reScaling)
    {
      _reScaling = reScaling ?? new ReScaling(0, 100);
        _dict = ChemDataDictionaryStore.Dictionary;
        _proteinInfo = proteinInfo;
      BuildLinkInformation();
      BuildModificationDictionary(proteinPredictedMods);
      _initParameters = new InitializationParameters(averageTheoreticalMass, cpdsInfo, matchParams);
    }

    private void InitializeCombinations()
    {
      // The three arrays are parallel to CpdsInfo and are reallocated on every call.
      _targetAverageMassDelta = new double[_initParameters.CpdsInfo.Count];
      _targetAverageMassDeltaTolerance = new double[_initParameters.CpdsInfo.Count];
      _combinationsForEachCpd = new MixMatchModificationGenerator[_initParameters.CpdsInfo.Count];
      _percentComplete = 0;
      NotifyProgress(ProgressStage.Normal, "Initializing matches");
      for (int index = 0; index < _initParameters.CpdsInfo.Count; index++)
      {
        // On cancellation the remaining generator slots stay null; GetEnumeration checks the same
        // flag before touching any of them.
        if (_cancellIndicator != null && _cancellIndicator.Cancel)
        {
          return;
        }
        // Initialization progress runs from 0 up to below 20; with 4 compounds, index 2 reports
        // 10.
        _percentComplete = (int)(20.0 * (index) / _initParameters.CpdsInfo.Count);
        NotifyProgress(ProgressStage.SubProgress, "Initializing matches ");
        // For example, a compound at 25010.5 against a theoretical 25000.0 gives a delta of +10.5.
        _targetAverageMassDelta[index] = _initParameters.CpdsInfo[index].CompoundAvgMass - _initParameters.AverageTheoreticalMass;
        _targetAverageMassDeltaTolerance[index] = GetToleranceInDaltons(_initParameters.CpdsInfo[index].CompoundAvgMass, _initParameters.MatchParams);

        // The bound is widened by the tolerance away from zero: +10.5 with 0.5 gives 11.0, and
        // −3.0 gives −3.5. A delta of exactly zero gets no widening, because Math.Sign returns 0.
        var usedMods = SelectValidMods(_targetAverageMassDelta[index] + Math.Sign(_targetAverageMassDelta[index]) * _targetAverageMassDeltaTolerance[index]);
        var constraints = BuildConstraints(usedMods);
        _combinationsForEachCpd[index] = new MixMatchModificationGenerator(constraints, _targetAverageMassDelta[index], _targetAverageMassDeltaTolerance[index]);
      }
    }

    /// <summary>
    /// Keeps every negative-mass modification, and every other modification lighter than
    /// |maxDeltaMass| minus the negative shift. Because that shift is zero or negative, the limit
    /// grows: with a shift of −36 and a bound of 11, modifications below 47 Da are kept. The kept
    /// items are copies, sorted and then re-indexed 0..n−1.
    /// </summary>
    private List<MixMatchModification> SelectValidMods(double maxDeltaMass)
    {
      var maxNegativeMassShift = EstimateMaxNegativeMassShift();
      List<MixMatchModification> res = new List<MixMatchModification>();
      for (int i = 0; i < _mods.Length; i++)
      {
        if (_mods[i].GetAverageValue() < 0 ||
            _mods[i].GetAverageValue() < Math.Abs(maxDeltaMass) - maxNegativeMassShift)
        {
          MixMatchModification modification = new MixMatchModification(_mods[i]);
          res.Add(modification);
        }
      }
      res.Sort();
      for (int k = 0; k < res.Count; k++)
      {
        res[k].SetIdx(k);
      }
      return res;
    }

    /// <summary>
    /// Sums all negative average deltas and multiplies the sum by the number of synthetic
    /// locations; for example, −18 across 2 locations gives −36. The result is 0 when no
    /// modification is negative.
    /// </summary>
    private double EstimateMaxNegativeMassShift()
    {
      double maxNegativeDelta = _mods.Where(t => t.GetAverageValue() < 0).Sum(t => t.GetAverageValue());
      return maxNegativeDelta * (_proteinInfo.SyntheticLocations.Count);
    }

    private MixMatchModificationConstraints BuildConstraints(List<MixMatchModification> mods)
    {
      MixMatchModificationConstraints constraintsInInterval = new MixMatchModificationConstraints();

      // The mods are sorted before the dictionary is set, so that representative selection below
      // sees them in sorted order.
      mods.Sort();
      constraintsInInterval.SetAndSortDictionary(mods);

      // Groups modifications whose site-index signature is identical, so that constraints are
      // computed once per group and then expanded to every member.
      var representativeMods = ExtractRepresentativeMods(mods);

      foreach (var modification in representativeMods.Keys)
      {
        // Collisions are tested only against the group representatives, not against every
        // modification.
        var constraints = GetModificationConstraints(modification, representativeMods.Keys.ToList());
        foreach (var constraint in constraints)
        {
          constraintsInInterval.AddConstraint(constraint.Key, AugmentModNames(constraint.Value, representativeMods));
        }
      }
      return constraintsInInterval;
    }

    /// <summary>
    /// Replaces each representative name with the names of all modifications in its group,
    /// including itself. The output follows the dictionary's key order, not the order of modNames.
    /// </summary>
    private static string[] AugmentModNames(string[] modNames, Dictionary<MixMatchModification, List<MixMatchModification>> representativeMods)
    {
      List<string> modsToAdd = new List<string>();
      foreach (var modAndEquivalents in representativeMods.Keys)
      {
        if (modNames.Contains(modAndEquivalents.GetName()))
        {
          List<MixMatchModification> equivalentMods = representativeMods[modAndEquivalents];
          foreach (var equivalentMod in equivalentMods)
          {
            modsToAdd.Add(equivalentMod.GetName());
          }
        }
      }
      return modsToAdd.ToArray();
    }

    /// <summary>
    /// For each distinct site signature, the first modification in list order becomes the key. Its
    /// value is every modification with that signature, including the key itself.
    /// </summary>
    private Dictionary<MixMatchModification, List<MixMatchModification>> ExtractRepresentativeMods(List<MixMatchModification> mods)
    {
      Dictionary<MixMatchModification, List<MixMatchModification>> representativeMods = new Dictionary<MixMatchModification, List<MixMatchModification>>();
      HashSet<string> addedKeys = new HashSet<string>();
      foreach (var mod in mods)
      {
        var modIdx = GetModificationIndexesAsString(mod);
        if (!addedKeys.Contains(modIdx))
        {
          addedKeys.Add(modIdx);
          representativeMods.Add(mod, GetModsSharingSameConsensus(mod, mods));
        }
      }
      return representativeMods;
    }

    private List<MixMatchModification> GetModsSharingSameConsensus(MixMatchModification mod, List<MixMatchModification> mods)
    {
      var modName = GetModificationIndexesAsString(mod);
      var ret = new List<MixMatchModification>();
      foreach (var m in mods)
      {
        if (GetModificationIndexesAsString(m).Equals(modName))
          ret.Add(m);
      }
      return ret;
    }

    /// <summary>
    /// Concatenates the match start indices of every location with no separator; for example,
    /// locations with [3, 12] and [5] give "3125".
    /// </summary>
    private string GetModificationIndexesAsString(MixMatchModification mod)
    {
      var regexp = _dict.GetModification(mod.GetName()).ConsensusSequenceRegularExpression;
      var idx = GetIndexesOfMatches(regexp);
      var res = "";
      foreach (var list in idx)
      {
        res += String.Join("", list);
      }
      return res;
    }

    private IEnumerable<KeyValuePair<int, string[]>> GetModificationConstraints(MixMatchModification modification,
                                      List<MixMatchModification> modList)
    {
      // Site indices per location, in the same order as SyntheticLocations, which
      // FindCollidingModifications relies on.
      var modIndexes = GetIndexesOfMatches(_dict.GetModification(modification.GetName()).ConsensusSequenceRegularExpression);
      var collidingMods = FindCollidingModifications(modList, modIndexes);
      // Every subset of the colliding names is produced, so n colliding modifications yield 2^n
      // lists.
      var constraints = ProduceCombinationList(collidingMods);
      List<KeyValuePair<int, string[]>> res = new List<KeyValuePair<int, string[]>>();
      foreach (var list in constraints)
      {
        // The empty subset is skipped; with 3 colliding names this leaves 7 constraints.
        if (list.Count > 0)
        {
          // Each constraint pairs a set of modification names with the site count that
          // ProteinMixMatchModificationsCollisions reports after merging all of their site
          // indices.
          var totalSites = CountTotalSites(list);
          res.Add(new KeyValuePair<int, string[]>(totalSites, list.ToArray()));
        }
      }
      return res;
    }

    private int CountTotalSites(List<string> collidingModNames)
    {
      var res = new ProteinMixMatchModificationsCollisions(_proteinInfo);
      foreach (var modName in collidingModNames)
      {
        var regexp = _dict.GetModification(modName).ConsensusSequenceRegularExpression;
        res.Merge(GetIndexesOfMatches(regexp));
      }
      return res.Count();
    }

    /// <summary>
    /// modificationIndexes[i] must describe SyntheticLocations[i]; the per-location name lists are
    /// merged without duplicates, keeping first-seen order.
    /// </summary>
    private List<string> FindCollidingModifications(List<MixMatchModification> modList, List<List<int>> modificationIndexes)
    {
      var syntheticLocations = _proteinInfo.SyntheticLocations;
      var result = new List<string>();
      for (int i = 0; i < syntheticLocations.Count; i++)
      {
        var newResult = FindCollidingModifications(modList, syntheticLocations[i].ChainName,
                                                   syntheticLocations[i].SubSequence, modificationIndexes[i]);
        result = Union(result, newResult);
      }
      return result;
    }

    /// <summary>
    /// Mutates and returns the first list, appending only names it does not already contain.
    /// </summary>
    private static List<string> Union(List<string> collidingModificationNames, List<string> collidingModNames)
    {
      foreach (var modName in collidingModNames)
      {
        if (!collidingModificationNames.Contains(modName))
        {
          collidingModificationNames.Add(modName);
        }
      }
      return collidingModificationNames;
    }

    /// <summary>
    /// For one chain, re-runs each modification's motif on the subsequence and keeps the names
    /// whose sites collide with the given indices at least once.
    /// </summary>
    private List<string> FindCollidingModifications(List<MixMatchModification> modList, string chainName, string chainSeq, List<int> modificationIndexes)
    {
      var result = new List<string>();
      foreach (var mod in modList)
      {
        var regexp = _dict.GetModification(mod.GetName()).ConsensusSequenceRegularExpression;
        var curModificationIndexes = GetIndexesOfMatches(regexp, chainName, chainSeq);
        var collisions = new MixMatchModificationsCollisions(modificationIndexes, curModificationIndexes);
        if (collisions.CollisionCount() > 0)
          result.Add(mod.GetName());
      }
      return result;
    }

    private List<List<string>> ProduceCombinationList(List<string> modNames)
    {
      // For the given modNames, this method generates every possible combination and stores each combination at an index in the returned List.
      return ProduceEnumeration(modNames).ToList();
    }

    private IEnumerable<List<string>> ProduceEnumeration(List<string> modNames)
    {
      // i walks every bitmask from 0 to 2^n − 1; bit k of i selects modNames[k].
      for (int i = 0; i < (1 << modNames.Count); i++)
      {
        yield return ConstructSetFromBits(i).Select(n => modNames[n]).ToList();
      }
    }

    /// <summary>
    /// Yields the positions of the set bits from low to high; for example, 5 (binary 101) yields 0
    /// and then 2.
    /// </summary>
    private IEnumerable<int> ConstructSetFromBits(int i)
    {
        int n = 0;
        while (i != 0)
        {
          if ((i & 1) != 0)
              yield return n;
          i /= 2;
          ++n;
        }
    }

    /// <summary>
    /// Returns one index list per synthetic location, in collection order.
    /// </summary>
    private List<List<int>> GetIndexesOfMatches(string consensusSequence)
    {
      List<List<int>> res = new List<List<int>>();
      var loc = _proteinInfo.SyntheticLocations;
      for (int i = 0; i < loc.Count; i++)
      {
        res.Add(GetIndexesOfMatches(consensusSequence, loc[i].ChainName, loc[i].SubSequence));
      }
      return res;
    }

    private List<int> GetIndexesOfMatches(string consensusSequence,
                                          string proteinChainName, string sequence)
    {
      List<int> matches = new List<int>();
      // Case-insensitive, non-overlapping matches; only each match's start index is recorded.
      MatchCollection matchCollection = Regex.Matches(
        sequence,
        consensusSequence,
        RegexOptions.IgnoreCase);

      var filteredMatchedCollection = RemoveIndexesOfLinks(proteinChainName, matchCollection);

      foreach (Match match in filteredMatchedCollection)
      {
        matches.Add(match.Index);
      }
      return matches;
    }

    /// <summary>
    /// Each endpoint string is a one-character chain name followed by an integer, so "C123" becomes
    /// ("C", 123). Int32.Parse throws a FormatException if the rest is not a number.
    /// </summary>
    private void BuildLinkInformation()
    {
      _linkInfo = new List<KeyValuePair<string, int>>();
      foreach (SequenceLinks seqLinks in _proteinInfo.Links)
      {
        string proteinChainName1 = seqLinks.LinkStartPosition.Substring(0, 1);
        int indexOfLink1 = Int32.Parse(seqLinks.LinkStartPosition.Substring(1));
        _linkInfo.Add(new KeyValuePair<string, int>(proteinChainName1, indexOfLink1));

        string proteinChainName2 = seqLinks.LinkEndPosition.Substring(0, 1);
        int indexOfLink2 = Int32.Parse(seqLinks.LinkEndPosition.Substring(1));
        _linkInfo.Add(new KeyValuePair<string, int>(proteinChainName2, indexOfLink2));
      }
    }

    /// <summary>
    /// Same search as GetIndexesOfMatches, but it keeps the Match objects and returns an array
    /// parallel to SyntheticLocations.
    /// </summary>
    private List<Match>[] GetConsensusSequenceMatches(string consensusSequence)
    {
      SyntheticLocationCollection syntheticLocations = _proteinInfo.SyntheticLocations;
      List<Match>[] matchesArray = new List<Match>[syntheticLocations.Count];
      int i = 0;
      foreach (SyntheticSeqLocation seqLocation in syntheticLocations)
      {
        MatchCollection matchCollection = Regex.Matches(
          seqLocation.SubSequence,
          consensusSequence,
          RegexOptions.IgnoreCase);

        matchesArray[i] = RemoveIndexesOfLinks(seqLocation.ChainName, matchCollection);
        i++;
      }
      return matchesArray;
    }

    private List<Match> RemoveIndexesOfLinks(string chainName, MatchCollection matchCollection)
    {
      // List.Contains uses default equality, which compares both the chain name and the position.
      // Only a match's start position is tested, so a link elsewhere inside a matched motif does
      // not remove the match.
      return matchCollection.Cast<Match>().Where(m => !_linkInfo.Contains(new KeyValuePair<string, int>(chainName, m.Index))).ToList();
    }

    private void BuildModificationDictionary(string[] arrProteinPredictedMods)
    {
      List<MixMatchModification> modifications = new List<MixMatchModification>();
      int iindex = 0;
      foreach (string proteinPredictedMod in arrProteinPredictedMods)
      {
        IModification modification = _dict.GetModification(proteinPredictedMod);
        // A missing motif is filled in on the looked-up modification object before the site check
        // below uses it.
        if (modification.ConsensusSequenceRegularExpression == null)
        {
          if (modification.ModificationNGlycoConsensus)
          {
            // N-glycosylation motif: N, then any letter from A through Y, then S or T.
            modification.ConsensusSequenceRegularExpression = "N[A-Y][ST]";
          }
          else
          {
            modification.ConsensusSequenceRegularExpression = GenerateConsensusSequence(modification);
          }
        }
        double monoValue = modification.ModificationDeltaMass;
        double averageValue = modification.ModificationDeltaAvgMass;
        // Modifications with no usable site are dropped, and iindex advances only for kept ones,
        // so indices stay contiguous.
        if (DoesPrimarySequenceHaveConsensusSites(modification.ConsensusSequenceRegularExpression))
        {
          modifications.Add(new MixMatchModification(
            iindex++,
            monoValue,
            averageValue,
            proteinPredictedMod));
        }
      }
      _mods = modifications.ToArray();
    }

    /// <summary>
    /// Builds a motif from the single-letter residue symbols listed for this modification in
    /// ModAATable, where "^" and "$" stand for the chain termini.
    /// </summary>
    private string GenerateConsensusSequence(IModification modification)
    {
      string consensusSite = "";
      DataTable modAATable = _dict.GetDataDictionary().Tables["ModAATable"];
      foreach (DataRow dr in modAATable.Rows)
      {
        if (((string)dr["ModName"]).Equals(modification.ModificationName))
        {
          consensusSite = consensusSite + dr["AASymbolSingleLetter"];
        }
      }
      // [^^$] matches any character other than "^" or "$", so this branch is taken when at least
      // one real residue letter is present.
      if (Regex.Matches(consensusSite, @"[^^$]").Count > 0) {
        consensusSite = "[" + consensusSite + "]";
        if (consensusSite.Contains("^"))
        {
          // For example, "KR^" becomes "[KR^]" and then "^|[KR]"; adding "$" as well gives
          // "^|[KR]|$".
          consensusSite = "^|" + consensusSite.Replace("^", "");
        }
        if (consensusSite.Contains("$"))
        {
          // For example, "ST$" becomes "[ST$]" and then "[ST]|$". A "$" match is zero-length and
          // reports the sequence length as its index.
          consensusSite = consensusSite.Replace("$", "") + "|$";
        }
      } else {
        // With only anchors, the result is "^", "$" or "^$", with no residue class.
        if (consensusSite.Contains("^"))
        {
          consensusSite = "^" + consensusSite.Replace("^", "");
        }
        if (consensusSite.Contains("$"))
        {
          consensusSite = consensusSite.Replace("$", "") + "$";
        }
      }
      return consensusSite;
    }

    private bool DoesPrimarySequenceHaveConsensusSites(string consensusSequence)
    {
      // True when any location has at least one consensus match that survives the link filter.
      var matchedArray = GetConsensusSequenceMatches(consensusSequence);
      return matchedArray.Any(matches => matches.Count > 0);
    }

    private static double GetToleranceInDaltons(double averageCpdMass, MatchParameters matchParams)
    {
      if (matchParams.WindowType == E_MASSWINDOWTYPE.MASSWINDOW_DALTONS)
        return matchParams.Window;
      // Every non-Dalton window is treated as ppm; for example, 10 ppm at 25000 Da gives 0.25 Da.
      return matchParams.Window / 1000000 * averageCpdMass;
    }

    internal SyntheticInformationCollection GetEnumeration()
    {
      if (_cancellIndicator != null && _cancellIndicator.Cancel)
      {
        return new SyntheticInformationCollection();
      }
      // After a cancellation inside this call, the check at the top of the loop returns before any
      // null generator is used.
      InitializeCombinations();
      for (int i = 0; i < _combinationsForEachCpd.Length; i++)
      {
        if (_cancellIndicator != null && _cancellIndicator.Cancel)
        {
          return new SyntheticInformationCollection();
        }
        // Each compound's share of the 75 percent left after initialization; for example, 3
        // compounds get 25 each.
        int percentages = (int)((100.0 - PercentageProgressForInitialization) / _combinationsForEachCpd.Length);
        _combinationsForEachCpd[i].CancelIndicator = CancelIndicator;
        // Adds the subscribers present at this moment; the generator's own progress reports bypass
        // _reScaling.
        _combinationsForEachCpd[i].ProgressEvent += ProgressEvent;
        Math.Min(100, _percentComplete + percentages);
        _combinationsForEachCpd[i].Enumerate(_maxMatchNo);
      }
      var results = new SyntheticInformationCollection();
      // Only the first compound's generator supplies results, and each record carries that
      // generator's termination status.
      foreach (var comb in _combinationsForEachCpd[0].GetResults().GetCombinations())
      {
          var si = GenerateSyntheticInformation(comb, _combinationsForEachCpd[0].TerminationSatus);
          results.Add(si);
      }
      return results;
    }

    // ReSharper disable once InconsistentNaming
    internal SyntheticMatchInformationCollection GetMatches()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      // Builds the cross product of compounds and enumerated records; for example, 2 compounds and
      // 5 records give 10 match entries.
      var matchInformationCollection = new SyntheticMatchInformationCollection();
      var syntheticInformationCollection = GetEnumeration();
      try
      {
        foreach (CompoundInformation compoundInformation in _initParameters.CpdsInfo)
        {
          foreach (SyntheticInformation syntheticInformation in syntheticInformationCollection)
          {
            SyntheticMatchInformation syntheticMatchInformation = new SyntheticMatchInformation();

            syntheticMatchInformation.RetentionTime = compoundInformation.CompoundRetentionTime;
            syntheticMatchInformation.RetentionTimePeakWidth = compoundInformation.CompoundRetentionTimePeakWidth;
            syntheticMatchInformation.AreaAbundance = compoundInformation.CompoundArea;
            syntheticMatchInformation.MeasuredMass = compoundInformation.CompoundAvgMass;

            syntheticMatchInformation.TheoreticalMass = syntheticInformation.TheoreticalAvgMass;
            // Holds ppm or Daltons, depending on the window type, despite its name.
            syntheticMatchInformation.DeltaPPM = GetDeltaMass(compoundInformation.CompoundAvgMass, syntheticInformation.TheoreticalAvgMass);
            syntheticMatchInformation.PredictedModification = syntheticInformation.PredictedModification;
            syntheticMatchInformation.Description = syntheticInformation.Description;
            foreach (Modification modification in syntheticInformation.PredictedModificationCollection)
            {
              // Only the modification name is carried into the match entry.
              SequenceModification seqModification = new SequenceModification();
              seqModification.ModificationName = modification.ModificationName;
              syntheticMatchInformation.PredictedModificationCollection.Add(seqModification);
            }
            foreach (SequenceModification modification in syntheticInformation.Modifications)
            {
              syntheticMatchInformation.Modifications.Add(modification);
            }
            foreach (SequenceLinks linkInformation in syntheticInformation.Links)
            {
              syntheticMatchInformation.Links.Add(linkInformation);
            }
            foreach (SyntheticSeqLocation location in syntheticInformation.SyntheticLocations)
            {
              syntheticMatchInformation.SyntheticLocations.Add(location);
            }

            matchInformationCollection.Add(syntheticMatchInformation);
          }
        }
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
      return matchInformationCollection;
    }

    /// <summary>
    /// For example, PPM mode gives (25010.5 − 25000) / 25000 × 1e6 = 420; Dalton mode gives 10.5.
    /// Any other window type throws.
    /// </summary>
    private double GetDeltaMass(double mass1, double mass2)
    {
      switch (_initParameters.MatchParams.WindowType)
      {
        case E_MASSWINDOWTYPE.MASSWINDOW_PPM:
          return (mass1 - mass2) / mass2 * 1E6;
        case E_MASSWINDOWTYPE.MASSWINDOW_DALTONS:
          return (mass1 - mass2);
        default:
          throw new Exception("Window Type is not defined");
      }
    }
    /// <summary>
    /// Merges the combinations of all generators, dropping those that Equals reports as already
    /// present and keeping first-seen order. Each new item scans the whole list, so the cost grows
    /// quadratically.
    /// </summary>
    private IEnumerable<MixMatchModificationCombination> ConsolidateUniqueCombinations()
    {
      List<MixMatchModificationCombination> numberedList = new List<MixMatchModificationCombination>();
      for (int i = 0; i < _combinationsForEachCpd.Length; i++)
      {
        var combinationEnumerator = _combinationsForEachCpd[i].GetResults().GetCombinations();
        foreach (MixMatchModificationCombination combination in combinationEnumerator)
        {
          if (!IsCombinationAlreadyPresent(numberedList, combination))
          {
            numberedList.Add(combination);
          }
        }
      }
      return numberedList;
    }
    private static bool IsCombinationAlreadyPresent(IEnumerable<MixMatchModificationCombination> results,
                                             MixMatchModificationCombination combination)
    {
      return results.Any(comb => comb.Equals(combination));
    }
    /// <summary>
    /// Fills one record from a combination: predicted modifications and status, masses, locations,
    /// and then the protein's existing modifications and links.
    /// </summary>
    private SyntheticInformation GenerateSyntheticInformation(MixMatchModificationCombination comb, TerminationStatus terminationStatus)
    {
      SyntheticInformation si = new SyntheticInformation();

      AddPredictedModifications(si, comb.ToString(), comb.ToStringArray(), terminationStatus);
      AddMasses(si, comb.GetTheoreticalSequenceValue(), comb.GetAverageSequenceValue());
      AddProteinInformation(si);
      AddModificationsAndLinks(si);
      return si;
    }

    private void AddMasses(SyntheticInformation si, double theoreticalMass, double theoreticalAverageMass)
    {
      // The combination's mass sums are added on top of the protein's base monoisotopic and
      // average masses.
      si.TheoreticalMass = _proteinInfo.TheoreticalMass + theoreticalMass;
      si.TheoreticalAvgMass = _proteinInfo.TheoreticalAvgMass + theoreticalAverageMass;
    }

    private void AddModificationsAndLinks(SyntheticInformation si)
    {
      // Copies the protein's existing modifications and links into the new record unchanged.
      foreach (SequenceModification seqModification in _proteinInfo.Modifications)
      {
        si.Modifications.Add(seqModification);
      }

      foreach (SequenceLinks seqLink in _proteinInfo.Links)
      {
        si.Links.Add(seqLink);
      }
    }

    private void AddPredictedModifications(SyntheticInformation si, string modNamesConcat, IEnumerable<string> modNames, TerminationStatus terminationStatus)
    {
      // Description is set only for these two termination statuses; any other status leaves it
      // unchanged.
      if (terminationStatus == TerminationStatus.CombinationCountExceeded)
        si.Description = E_MATCH_MASS_SETS.MMSET_POSSIBLE_MAX_COMBINATION_NUMBER_EXCEEDED;
      else if (terminationStatus == TerminationStatus.ConstraintsSolverFailed)
        si.Description = E_MATCH_MASS_SETS.MMSET_POSSIBLE_DFS_NOT_EXAUSTED;

      si.PredictedModification = modNamesConcat;
      foreach (var modName in modNames)
      {
        IModification modification = _dict.GetModification(modName);
        // The dictionary result is cast to the concrete Modification type, so any other
        // IModification implementation would throw an InvalidCastException here.
        si.PredictedModificationCollection.Add((Modification)modification);
      }
    }

    private void AddProteinInformation(SyntheticInformation si)
    {
      // Creates new location objects that carry only the chain name and subsequence of each
      // protein location.
      si.SyntheticLocations = new SyntheticLocationCollection();
      for (int i = 0; i < _proteinInfo.SyntheticLocations.Count; i++)
      {
        SyntheticSeqLocation syntheticSeqLocation = new SyntheticSeqLocation();
        syntheticSeqLocation.ChainName = _proteinInfo.SyntheticLocations[i].ChainName;
        syntheticSeqLocation.SubSequence = _proteinInfo.SyntheticLocations[i].SubSequence;
        si.SyntheticLocations.Add(syntheticSeqLocation);
      }
    }
  }
}
