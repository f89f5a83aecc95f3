using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Shared static objects for a number of commonly needed units and precisions and
  /// a method for converting between data and result units and precisions.
  /// </summary>
  internal static class MassHunterUnitsAndPrecision
  {
    #region Static Variables

    /// <summary>
    /// One shared lock guards the lazy setup of every cached units object in this class.
    /// </summary>
    private static readonly object threadLock = new object();

    // Spectrum X
    private static IUnitsAndPrecision m_msXUnitsAndPrecision;

    // Spectrum Y
    private static IUnitsAndPrecision m_msYUnitsAndPrecision;

    // Spectrum Data Units
    private static IDataUnits m_msDataUnits;

    // Chromatogram X
    private static IUnitsAndPrecision m_chromXUnitsAndPrecision;

    // Chromatogram Y
    private static IUnitsAndPrecision m_chromYUnitsAndPrecision;

    // Chromatogram Data Units
    private static IDataUnits m_chromDataUnits;

    #endregion Static Variables

    #region Properties

    /// <summary>
    /// The standard units and precision for spectrum X-axis (m/z).
    /// </summary>
    public static IUnitsAndPrecision MSXUnitsAndPrecision
    {
      get
      {
        lock (threadLock)
        {
          // Each object is created and filled inside the lock, so no thread can see a half-built
          // instance; all callers get the same shared object.
          if (m_msXUnitsAndPrecision == null)
          {
            m_msXUnitsAndPrecision = new UnitsAndPrecision();
            m_msXUnitsAndPrecision.DataUnit = DataUnit.Mass;
            m_msXUnitsAndPrecision.DataValueType = DataValueType.Float;
            m_msXUnitsAndPrecision.PrecisionDigits = 2;
            m_msXUnitsAndPrecision.PrecisionType = DisplayPrecisionType.DecimalDigits;
          }
        }
        // The shared instance is returned as is, so changes made to it by a caller affect every
        // later caller.
        return m_msXUnitsAndPrecision;
      }
    }

    /// <summary>
    /// The standard units and precision for spectrum Y-axis (raw coutning).
    /// </summary>
    public static IUnitsAndPrecision MSYUnitsAndPrecision
    {
      get
      {
        lock (threadLock)
        {
          if (m_msYUnitsAndPrecision == null)
          {
            m_msYUnitsAndPrecision = new UnitsAndPrecision();
            m_msYUnitsAndPrecision.DataUnit = DataUnit.CountOrIntensity;
            m_msYUnitsAndPrecision.DataValueType = DataValueType.Intensity;
            m_msYUnitsAndPrecision.PrecisionDigits = 2;
            m_msYUnitsAndPrecision.PrecisionType = DisplayPrecisionType.DecimalDigits;
          }
        }
        return m_msYUnitsAndPrecision;
      }
    }

    /// <summary>
    /// The standard units and precision for chromatogram X-axis (acq time).
    /// </summary>
    public static IUnitsAndPrecision ChromXUnitsAndPrecision
    {
      get
      {
        lock (threadLock)
        {
          if (m_chromXUnitsAndPrecision == null)
          {
            m_chromXUnitsAndPrecision = new UnitsAndPrecision();
            m_chromXUnitsAndPrecision.DataUnit = DataUnit.AcqTime;
            m_chromXUnitsAndPrecision.DataValueType = DataValueType.Double;
            m_chromXUnitsAndPrecision.PrecisionDigits = 3;
            m_chromXUnitsAndPrecision.PrecisionType = DisplayPrecisionType.DecimalDigits;
          }
        }
        return m_chromXUnitsAndPrecision;
      }
    }

    /// <summary>
    /// The standard units and precision for chromatogram Y-axis (raw coutning).
    /// </summary>
    public static IUnitsAndPrecision ChromYUnitsAndPrecision
    {
      get
      {
        lock (threadLock)
        {
          if (m_chromYUnitsAndPrecision == null)
          {
            m_chromYUnitsAndPrecision = new UnitsAndPrecision();
            m_chromYUnitsAndPrecision.DataUnit = DataUnit.CountOrIntensity;
            m_chromYUnitsAndPrecision.DataValueType = DataValueType.Intensity;
            m_chromYUnitsAndPrecision.PrecisionDigits = 3;
            m_chromYUnitsAndPrecision.PrecisionType = DisplayPrecisionType.DecimalDigits;
          }
        }
        return m_chromYUnitsAndPrecision;
      }
    }

    /// <summary>
    /// The standard units and precision for spectrum (m/z vs counting).
    /// </summary>
    public static IDataUnits MSDataUnits
    {
      get
      {
        lock (threadLock)
        {
          if (m_msDataUnits == null)
          {
            m_msDataUnits = new DataUnits();
            // The nested getters take the same lock again; Monitor locks are re-entrant, so this
            // cannot deadlock.
            m_msDataUnits.XUnit = MassHunterUnitsAndPrecision.MSXUnitsAndPrecision.DataUnit;
            m_msDataUnits.XValueType = MassHunterUnitsAndPrecision.MSXUnitsAndPrecision.DataValueType;
            m_msDataUnits.YUnit = MassHunterUnitsAndPrecision.MSYUnitsAndPrecision.DataUnit;
            m_msDataUnits.YValueType = MassHunterUnitsAndPrecision.MSYUnitsAndPrecision.DataValueType;
          }
        }
        return m_msDataUnits;
      }
    }

    /// <summary>
    /// The standard units and precision for chromatogram (touch time vs counting).
    /// </summary>
    public static IDataUnits ChromDataUnits
    {
      get
      {
        lock (threadLock)
        {
          if (m_chromDataUnits == null)
          {
            m_chromDataUnits = new DataUnits();
            // Built from the chromatogram X and Y objects, so X is acquisition time in Double and
            // Y is count or intensity.
            m_chromDataUnits.XUnit = MassHunterUnitsAndPrecision.ChromXUnitsAndPrecision.DataUnit;
            m_chromDataUnits.XValueType = MassHunterUnitsAndPrecision.ChromXUnitsAndPrecision.DataValueType;
            m_chromDataUnits.YUnit = MassHunterUnitsAndPrecision.ChromYUnitsAndPrecision.DataUnit;
            m_chromDataUnits.YValueType = MassHunterUnitsAndPrecision.ChromYUnitsAndPrecision.DataValueType;
          }
        }
        return m_chromDataUnits;
      }
    }

    #endregion Properties
  }
}
