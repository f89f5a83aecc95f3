/*
 * Collects the output of one compound-finding run: the per-compound results, the overall
 * chromatograms, the grouped raw spectra, the highest group number used and an error message.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
  public class FindCpdResults : IFindCpdResults
  {
    private ICoreList<ICpdResult> m_cpdResultList;
    private ICoreList<IChromatogram> m_overallChromList;
    private ICoreList<IFXData> m_grpRawSpectra;
    private int m_maxUsedGrpNumber;
    private string m_errorMessage;

    /// <summary>
    /// Only the compound result list starts as an object. Spectra and chromatograms start null, the
    /// group number at 0 and the error message empty, so readers must allow for null until a caller
    /// sets them.
    /// </summary>
    public FindCpdResults()
    {
      m_cpdResultList = new CoreList<ICpdResult>();
      m_grpRawSpectra = null;
      m_overallChromList = null;
      m_maxUsedGrpNumber = 0;
      m_errorMessage = string.Empty;
    }

    #region Implement Interface IFindCpdResults
    public ICoreList<ICpdResult> CpdResultList
    {
      get
      {
        return m_cpdResultList;
      }
      set { m_cpdResultList = value; }
    }

    public int MaxUsedGroupNumber
    {
      get { return m_maxUsedGrpNumber; }
      set { m_maxUsedGrpNumber = value; }
    }

    public ICoreList<IFXData> GrpRawSpectra
    {
      get { return m_grpRawSpectra; }
      set { m_grpRawSpectra = value; }
    }

    public ICoreList<IChromatogram> OverallChromatograms
    {
      get { return m_overallChromList; }
      set { m_overallChromList = value; }
    }

    public string ErrorMessage
    {
      get { return m_errorMessage; }
      set { m_errorMessage = value; }
    }
    #endregion
  }

}
