using System;
using Agilent.MassSpectrometry.DataAnalysis.Implementation;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Parameters used by FinCompoundsByMrm algorithm.
  /// </summary>
  public class FindCompoundsByMRMParameters : IFindCompoundsParameters
  {
    #region Fields (9)

        // Analysis file name of the data used for FindCompounds.
    private string m_analysisFileName;

    /// <summary>
    /// Starts at 1 from the constructor; FirstCompoundNumber reads and writes this same field, so
    /// whatever number is set there is the first one handed out.
    /// </summary>
    int m_NextCompoundNumber;  
    /// <summary>
    /// Starts at 1 from the constructor and is read and written through FirstGroupNumber.
    /// </summary>
    int m_NextGroupNumber;
   private IDataAccess m_dataAccess;                            // The dataAccess of an analysis file for FindCompounds.
   private IFindPeaks m_IntegratorAlgorithm;                      // The Integration type used for FindCompounds.
    private IFindPeaksParameters m_integratorParameters;         // The parameter used for the Integration algorithm in FindCompounds.
    private IPSetPeakSpectrumExtraction m_PsetSpecExtract;       // MS/MS Apex Peak Spectrum PSet      
    private IPSetMRMSettings m_psetMRMSettings;	                 // Candidate finder MRM settings PSet.
    private IPSetSignalToNoise m_psetSignalToNoise;              // SignalToNoise PSet
    #endregion Fields

    #region Constructors (1)

        /// <summary>
    /// Sets default values.
    /// </summary>
    public FindCompoundsByMRMParameters()
    {
      // Numbering is 1-based by default; callers that continue an earlier run overwrite this
      // through FirstCompoundNumber.
      m_NextCompoundNumber = 1;
      m_NextGroupNumber = 1;
            // Analysis file name of the data used for FindCompounds.
      m_analysisFileName = String.Empty;
    }

    #endregion Constructors

    #region Properties (6)

        // The dataAccess of an analysis file for FindCompounds.
    public IDataAccess DataAccess
    {
      get { return m_dataAccess; }
      set { m_dataAccess = value; }
    }

        // The integration type used for FindCompounds.
    public IFindPeaks IntegratorAlgorithm
    {
      get { return m_IntegratorAlgorithm; }
      set { m_IntegratorAlgorithm = value; }
    }

        // The parameter used for the Integration algorithm in FindCompounds.
    public IFindPeaksParameters IntegratorParameters
    {
      get { return m_integratorParameters; }
      set { m_integratorParameters = value; }
    }
    
    // MS/MS Apex Peak Spectrum PSet
    public IPSetPeakSpectrumExtraction MsMsPeakSpectrumExtractPSet 
    {
      get { return m_PsetSpecExtract; }

      set
      {
        // Only the concrete PSetPeakSpectrumExtraction exposes PeakSpectrumType; any other
        // implementation, or null, is stored without that read.
        PSetPeakSpectrumExtraction pse = value as PSetPeakSpectrumExtraction;
        if (pse != null)
        {
          PeakSpectrumDataType storageType = pse.PeakSpectrumType;
        }

        // The value is stored as given, including null, whatever the type check above found.
        m_PsetSpecExtract = value;
      }
    }
    
    // Candidate finder MRM settings PSet.
    public IPSetMRMSettings MRMSettings   
    { 
      get { return m_psetMRMSettings;  } 
      set { m_psetMRMSettings = value; } 
    }

    // SignalToNoise PSet
    public IPSetSignalToNoise SignalToNoisePSet
    {
      get { return m_psetSignalToNoise; }
      set { m_psetSignalToNoise = value; }
    }

    #endregion Properties
    public string AnalysisFileName
    {
      set { m_analysisFileName = value; }
      get { return m_analysisFileName; }
    }

    /// <summary>
    /// Backed by the same counter as the next compound number, so the getter returns whatever was
    /// last set, 1 by default.
    /// </summary>
    public int FirstCompoundNumber
    {
      set
      {
        m_NextCompoundNumber = value;
      }
      get { return (m_NextCompoundNumber); }
    }

    public int FirstGroupNumber
    {
      set
      {
        m_NextGroupNumber = value;
      }
      get { return (m_NextGroupNumber); }
    }

  }


}
