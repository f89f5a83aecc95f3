/*
 * Groups what one matching pass works on: the compound to match, the hits found for it, a
 * completion flag and the compound's MS/MS spectra information. It is a plain holder with
 * read-write properties and no logic of its own.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Agilent.MassSpectrometry.PSetDataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  public class MatchIOElement : IMatchIOElement
  {
    // ReSharper disable NotAccessedField.Local
    private readonly int m_version = 0;
    // ReSharper restore NotAccessedField.Local

    #region Data Members

    private ICompound m_pdToMatch;
    private List<IBioMatchHit> m_bioMatchHits;
    private bool m_matchComplete;
    private List<CpdMsMsSpecInfo> m_cpdMsMsSpectraInfo;

    #endregion

    #region Constructor

    /// <summary>
    /// Every member starts non-null: a new Compound, empty lists and MatchComplete false, so
    /// callers can add to the lists at once.
    /// </summary>
    public MatchIOElement()
    {
      m_pdToMatch = new Compound();
      m_bioMatchHits = new List<IBioMatchHit>();
      m_matchComplete = false;
      m_cpdMsMsSpectraInfo = new List<CpdMsMsSpecInfo>();
    }
    #endregion
    #region Properties

    public ICompound CpdToMatch
    {
      get { return m_pdToMatch; }
      set { m_pdToMatch = value; }
    }

    /// <summary>
    /// The setter replaces the whole list; any reference a caller held to the old list no longer
    /// reflects this element.
    /// </summary>
    public List<IBioMatchHit> BioMatchHits
    {
      get { return m_bioMatchHits; }
      set { m_bioMatchHits = value; }
    }

    public bool MatchComplete
    {
      get { return m_matchComplete; }
      set { m_matchComplete = value; }
    }
    public List<CpdMsMsSpecInfo> CpdMSMSSpectraInfo
    { 
      get { return m_cpdMsMsSpectraInfo; }
      set { m_cpdMsMsSpectraInfo = value; }
    }
    #endregion
  }
}
