/*
 * Holds the three parameter sets a ChemStation-style peak finder needs: integrator settings, a
 * peak filter and time-range restrictions. It exposes them through typed public properties and
 * through the IFindPeaksParameters list and lookup-by-type members. The list setter sorts incoming
 * sets by kind, checks them, and only then replaces the stored fields. The typed property setters
 * skip that check.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
  using System;
  using System.Collections.Generic;

  [System.Serializable]
  public class FindPeaksChemStationIntegratorParameters : IFindPeaksParameters
  {
    public FindPeaksChemStationIntegratorParameters() { }

    /// <summary>
    /// Matches by exact runtime type, not by assignability, so asking for an interface or base type
    /// returns null. Checks integrator, then filter, then range.
    /// </summary>
    IParameterSet IFindPeaksParameters.ParameterSetByType(System.Type desiredType)
    {
      if (m_psetIntSettings != null && m_psetIntSettings.GetType() == desiredType)
        return m_psetIntSettings;
      if (m_psetFilterParams != null && m_psetFilterParams.GetType() == desiredType)
        return m_psetFilterParams;
      if (m_psetRangeParams != null && m_psetRangeParams.GetType() == desiredType)
        return m_psetRangeParams;
      return null;
    }

    List<IParameterSet> IFindPeaksParameters.ParameterSets
    {
      get
      {
        // Always returns three entries in this fixed order, any of which may be null if the set
        // was never assigned.
        List<IParameterSet> listRet = new List<IParameterSet>();
        listRet.Add(m_psetIntSettings);
        listRet.Add(m_psetFilterParams);
        listRet.Add(m_psetRangeParams);

        return listRet;
      }
      set
      {
        IPSetChemStationIntegratorSettings pset_IntSettings = null;
        IPSetSystemSuitability pset_SS = null;
        IPSetPeakFilter pset_Filter = null;
        IPSetRangeCollection pset_Range = null;

        // Null entries are skipped. A second set of a kind already found fails its own branch and
        // reaches the throw. The filter and range branches test the concrete classes, so other
        // implementations of those interfaces are rejected.
        for (int iPset = 0; iPset < value.Count; iPset++)
        {
          if (value[iPset] is IPSetChemStationIntegratorSettings && pset_IntSettings == null)
            pset_IntSettings = value[iPset] as IPSetChemStationIntegratorSettings;
          else if (value[iPset] is IPSetSystemSuitability && pset_SS == null)
            pset_SS = value[iPset] as IPSetSystemSuitability;
          else if (value[iPset] is PSetChromPeakFilter && pset_Filter == null)
            pset_Filter = value[iPset] as IPSetPeakFilter;
          else if (value[iPset] is PSetTimeRangeCollection && pset_Range == null)
            pset_Range = value[iPset] as IPSetRangeCollection;
          else if (value[iPset] != null)
            throw new ArgumentException("Unexpected type of ParameterSet: " + value[iPset].GetType().ToString());
        }
        // All checks finish before any field is written, so a rejected list leaves the previous
        // sets in place.
        if (pset_Filter == null || pset_IntSettings == null)
          throw new ArgumentException("Missing a required ParameterSet");
        // A list with only integrator settings and a filter gets an empty range collection.
        if (pset_Range == null)
          pset_Range = new PSetTimeRangeCollection();

        m_psetIntSettings = pset_IntSettings;
        m_psetFilterParams = pset_Filter;
        m_psetRangeParams = pset_Range;
      }
    }

    int m_version = 1;

    IPSetChemStationIntegratorSettings m_psetIntSettings = null;
    public IPSetChemStationIntegratorSettings IntegratorSettings
    {
      get { return m_psetIntSettings; }
      set { m_psetIntSettings = value; }
    }

    IPSetPeakFilter m_psetFilterParams;
    public IPSetPeakFilter PeakFilterParameters
    {
      get { return m_psetFilterParams; }
      set { m_psetFilterParams = value; }
    }

    IPSetRangeCollection m_psetRangeParams;
    public IPSetRangeCollection TimeRangeRestrictions
    {
      get { return m_psetRangeParams; }
      set { m_psetRangeParams = value; }
    }
  }
}
