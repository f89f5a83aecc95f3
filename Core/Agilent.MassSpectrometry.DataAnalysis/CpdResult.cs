/*
 * Bundles what was found for one compound: the compound, its feature data list, the key
 * chromatogram and a peak key, each exposed through ICpdResult as a plain get/set, plus a public
 * FragmentTarget field.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
  public class CpdResult : ICpdResult
  {
    public FragTarget FragmentTarget = new FragTarget();

    #region Constructors
    /// <summary>
    /// Leaves all three references null and the peak key at 0; only FragmentTarget gets a new
    /// object.
    /// </summary>
    public CpdResult()
    {
      m_compound = null;
      m_fxDataList = null;
      m_keyChromatogram = null;
      m_peakKey = 0;
    }

    /// <summary>
    /// Keeps the passed references as given, without copying or checking them.
    /// </summary>
    public CpdResult(ICompound compound,
                     ICoreList<IFXData> fxDataList,
                     IChromatogram keyChrom, int pkKey)
    {
      m_compound = compound;
      m_fxDataList = fxDataList;
      m_keyChromatogram = keyChrom;
      m_peakKey = pkKey;
    }
    #endregion

    #region Member Data

    private ICompound m_compound = null;
    private ICoreList<IFXData> m_fxDataList = null;
    private IChromatogram m_keyChromatogram = null;
    private int m_peakKey = 0;
    #endregion


    #region Implement Interface ICpdResult
    ICompound ICpdResult.Compound
    {
      get { return m_compound; }
      set { m_compound = value; }
    }

    ICoreList<IFXData> ICpdResult.FxDataList
    {
      get { return m_fxDataList; }
      set { m_fxDataList = value; }
    }

    IChromatogram ICpdResult.KeyChromatogram
    {
      get { return m_keyChromatogram; }
      set { m_keyChromatogram = value; }
    }

    int ICpdResult.PeakKey
    {
      get { return m_peakKey; }
      set { m_peakKey = value; }
    }
    #endregion
  }
}
