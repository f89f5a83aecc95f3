/*
 * Carries the inputs for the manual MS/MS compound search: data access, the peak integrator and
 * its parameters, the spectrum extraction and find-compounds parameter sets, the starting numbers
 * and the analysis file name. All are plain get/set properties over fields with defaults.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
  public class FindCpdsManualMsMsParameters : IFindCompoundsParameters
  {
    public FindCpdsManualMsMsParameters()
    {
    }

    // Property IFindCompoundsParameters.FirstCompoundNumber
    public int FirstCompoundNumber
    {
      // Backed by m_NextCompoundNumber, which starts at 1; FirstGroupNumber likewise reads and
      // writes m_NextGroupNumber.
      get { return m_NextCompoundNumber; }
      set { m_NextCompoundNumber = value; }
    }

    // Property IFindCompoundsParameters.FirstGroupNumber
    public int FirstGroupNumber
    {
      get { return m_NextGroupNumber; }
      set { m_NextGroupNumber = value; }
    }

    // Property IFindCompoundsParameters.AnalysisFileName
    public string AnalysisFileName
    {
      get
      {
        return m_analysisFileName;
      }
      set { m_analysisFileName = value; }
    }

    public IDataAccess DataAccess
    {
      get { return m_dataAccess; }
      set { m_dataAccess = value; }
    }

    public IFindPeaks IntegratorAlgorithm
    {
      get { return m_IntegratorAlgorithm; }
      set { m_IntegratorAlgorithm = value; }
    }

    public IFindPeaksParameters IntegratorParameters
    {
      get { return m_integratorParameters; }
      set { m_integratorParameters = value; }
    }
    public IPSetPeakSpectrumExtraction MsMsPeakSpectrumExtractPSet
    {
      get { return m_PsetSpecExtract; }
      // Stores any value, including null or an implementation other than
      // PSetPeakSpectrumExtraction.
      set
      {
        var pSetSpecExtPeakTables = value as PSetPeakSpectrumExtraction;
        if (pSetSpecExtPeakTables != null)
        {
          PeakSpectrumDataType spectralType = pSetSpecExtPeakTables.PeakSpectrumType;
        }
        m_PsetSpecExtract = value;
      }
    }

    public IPSetFindCpdsTargetedMsMs FindCpdsPSet
    {
      get { return m_psetFindCpdsTargeted; }
      set { m_psetFindCpdsTargeted = value; }
    }

    #region Member Data

    /// <summary>
    /// The references start null, both numbers at 1 and the file name empty, so a caller must set
    /// data access, the integrator and the parameter sets before they are used.
    /// </summary>
    private IDataAccess m_dataAccess = null;
    private IFindPeaks m_IntegratorAlgorithm = null;
    private IFindPeaksParameters m_integratorParameters = null;
    private IPSetPeakSpectrumExtraction m_PsetSpecExtract = null;
    private IPSetFindCpdsTargetedMsMs m_psetFindCpdsTargeted = null;
    private int m_NextCompoundNumber = 1;
    private int m_NextGroupNumber = 1;
    private string m_analysisFileName = string.Empty;
    #endregion
	
  }
}
