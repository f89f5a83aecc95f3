using System;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  #region CefCpdDetails class

  /// <summary>
  /// This is a default implementation of ICpdDetails that works with the CEF algorithm.
  /// It contains an IMsPeakList only.
  /// </summary>
  public class CefCpdDetails : ICpdDetails, IImportExportDetails
  {
    #region Fields (3)

private IMsPeakList m_msPeakList;
    DeviceType m_deviceType;
    IonizationMode m_ionmode;

    #endregion Fields

    #region Constructors (1)

    /// <summary>
    /// Initializes a new instance of the <see cref="CefCpdDetails"/> class.
    /// </summary>
    /// <param name="pkList">A defined (typically empty) peak list.</param>
    public CefCpdDetails(IMsPeakList pkList)
    {
      // Device type and ionization mode keep their enum default values with this constructor.
      m_msPeakList = pkList;
    }

    public CefCpdDetails(IMsPeakList pkList, DeviceType deviceType, IonizationMode ionmode)
    {
      m_msPeakList = pkList;
      m_deviceType = deviceType;
      m_ionmode = ionmode;
    }

    #endregion Constructors

    #region Properties (3)

    /// <summary>
    /// Gets [IImportExportDetails] The AlgorithmType which should be used to execute the search using this criteria.
    /// </summary>
    Type ICpdDetails.AlgorithmType
    {
      // Always names CefImportExport as the algorithm that handles these details.
      get { return typeof(CefImportExport); }
    }

    /// <summary>
    /// Gets the supplied list of peaks.
    /// </summary>
    IMsPeakList IImportExportDetails.MsPeakList
    {
      get { return m_msPeakList; }
    }

    public DeviceType DeviceType
    {
      get { return m_deviceType; }
      set { m_deviceType = value; }
    }

    public IonizationMode IonizationMode
    {
      get { return m_ionmode; }
      set { m_ionmode = value; }
    }

    #endregion Properties
  }

  #endregion CefCpdDetails class
}
