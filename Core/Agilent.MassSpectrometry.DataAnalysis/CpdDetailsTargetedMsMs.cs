/*
 * Holds the settings of one targeted MS/MS compound: scan type, polarity, desired MS storage type,
 * the m/z of interest and its width, two retention-time ranges, a peak list and a spectrum
 * extraction parameter set. All are plain get/set properties that the public constructor sets.
 * Custom serialization writes version 2 under one key prefix, and reading also accepts streams
 * stored under an older prefix or with no prefix. ICpdDetails reports FindCpdsManualMsMs as the
 * algorithm type, and IImportExportDetails turns the m/z of interest into a one-peak list.
 */
using System;
using System.Runtime.Serialization;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  [System.Serializable]
  public class CpdDetailsTargetedMsMs : ICpdDetails, ISerializable, IImportExportDetails
  {
    /// <summary>
    /// Version written by GetObjectData; the deserializing constructor reads versions 0 to 2.
    /// </summary>
    private readonly int m_version = 2;

    /// <summary>
    /// Finds the key prefix by probing the version key. It tries CpdDetailsTargetedMsMs+ first,
    /// then TargetedMsMsCpdDetails+, and if neither has a version it falls back to unprefixed keys
    /// and treats the data as version 0. Every later read uses the prefix chosen here.
    /// </summary>
    protected CpdDetailsTargetedMsMs(SerializationInfo info, StreamingContext context)
    {
      string prefix = @"CpdDetailsTargetedMsMs+";
      int version = -1;

      try
      {
        try
        {
          version = info.GetInt32(prefix + @"m_version");
        }
        catch
        {
          try
          {
            const string serPrefix = @"TargetedMsMsCpdDetails+";

            version = info.GetInt32(serPrefix + @"m_version");
            prefix = serPrefix;
          }
          catch
          {
            prefix = string.Empty;
            version = 0;
          }
        }

        if (version != 0 && version != 1 && version != 2)
          throw new SerializationException(
            @"Unrecognized m_version for CpdDetailsTargetedMsMs deserialization: " + version.ToString());

        m_scanType = (MSScanType) info.GetInt32(prefix + @"m_scanType");
        m_ionPolarity = (IonPolarity) info.GetInt32(prefix + @"m_ionPolarity");
        m_mzOfInterest = info.GetDouble(prefix + @"m_mzOfInterest");
        m_mzWidth = info.GetDouble(prefix + @"m_mzWidth");

        m_minRtInMinutes = info.GetDouble(prefix + @"m_minRtInMinutes");
        m_maxRtInMinutes = info.GetDouble(prefix + @"m_maxRtInMinutes");
        m_minMsRtInMinutes = info.GetDouble(prefix + @"m_minMsRtInMinutes");
        m_maxMsRtInMinutes = info.GetDouble(prefix + @"m_maxMsRtInMinutes");

        m_peakList = (IPeakList) info.GetValue(prefix + @"m_peakList", typeof (IPeakList));
        m_pSetAPSE = (IPSetPeakSpectrumExtraction) info
          .GetValue(prefix + @"m_pSetAPSE", typeof (IPSetPeakSpectrumExtraction));
        // Version 0 data has no storage type key, so the storage type is set to Unknown; versions
        // 1 and 2 read the same set of keys.
        if (version == 0)
        {
          m_desiredMsStorageType = DesiredMSStorageType.Unknown;
        }
        else
        {
          m_desiredMsStorageType = (DesiredMSStorageType) info.GetInt32(prefix + @"m_desiredMsStorageType");
        }
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Always writes the current version, the storage type and all other fields under the
    /// CpdDetailsTargetedMsMs+ prefix, so data read through an older prefix or as version 0 is
    /// written back in the current layout.
    /// </summary>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      const string prefix = @"CpdDetailsTargetedMsMs+";

      info.AddValue(prefix + @"m_version", m_version);
      info.AddValue(prefix + @"m_scanType", (int) m_scanType);
      info.AddValue(prefix + @"m_ionPolarity", (int) m_ionPolarity);
      info.AddValue(prefix + @"m_desiredMsStorageType", (int)m_desiredMsStorageType);
      info.AddValue(prefix + @"m_mzOfInterest", m_mzOfInterest);
      info.AddValue(prefix + @"m_mzWidth", m_mzWidth);

      info.AddValue(prefix + @"m_minRtInMinutes", m_minRtInMinutes);
      info.AddValue(prefix + @"m_maxRtInMinutes", m_maxRtInMinutes);
      info.AddValue(prefix + @"m_minMsRtInMinutes", m_minMsRtInMinutes);
      info.AddValue(prefix + @"m_maxMsRtInMinutes", m_maxMsRtInMinutes);

      // The peak list and the extraction set are stored as object graphs, so their runtime types
      // must be serializable as well.
      info.AddValue(prefix + @"m_peakList", m_peakList);
      info.AddValue(prefix + @"m_pSetAPSE", m_pSetAPSE);
    }

    /// <summary>
    /// Stores each argument as given, without checking ranges or nulls.
    /// </summary>
    public CpdDetailsTargetedMsMs(
      MSScanType scanType,
      IonPolarity ionPolarity,
      DesiredMSStorageType desiredStorage,
      double mz,
      double width,
      double minRtInMinutes,
      double maxRtInMinutes,
      double minMsRtInMinutes,
      double maxMsRtInMinutes,
      IPeakList peakList,
      IPSetPeakSpectrumExtraction pSetAPSE)
    {
      m_scanType = scanType;
      m_ionPolarity = ionPolarity;
      m_desiredMsStorageType = desiredStorage;
      m_mzOfInterest = mz;
      m_mzWidth = width;

      m_minRtInMinutes = minRtInMinutes;
      m_maxRtInMinutes = maxRtInMinutes;
      m_minMsRtInMinutes = minMsRtInMinutes;
      m_maxMsRtInMinutes = maxMsRtInMinutes;

      m_peakList = peakList;
      m_pSetAPSE = pSetAPSE;
    }

    MSScanType m_scanType;

    public MSScanType ScanType
    {
      get { return m_scanType; }
      set { m_scanType = value; }
    }

    IonPolarity m_ionPolarity;

    public IonPolarity IonPolarity
    {
      get { return m_ionPolarity; }
      set { m_ionPolarity = value; }
    }

    DesiredMSStorageType m_desiredMsStorageType;

    public DesiredMSStorageType DesiredMSStorageType
    {
      get { return m_desiredMsStorageType; }
      set { m_desiredMsStorageType = value; }
    }

    double m_mzOfInterest;

    public double MzOfInterest
    {
      get { return m_mzOfInterest; }
      set { m_mzOfInterest = value; }
    }

    double m_mzWidth;

    public double MzWidth
    {
      get { return m_mzWidth; }
      set { m_mzWidth = value; }
    }

    double m_minRtInMinutes;

    public double MinRtInMinutes
    {
      get { return m_minRtInMinutes; }
      set { m_minRtInMinutes = value; }
    }

    double m_maxRtInMinutes;

    public double MaxRtInMinutes
    {
      get { return m_maxRtInMinutes; }
      set { m_maxRtInMinutes = value; }
    }

    IPeakList m_peakList;

    public IPeakList PeakList
    {
      get { return m_peakList; }
      set { m_peakList = value; }
    }

    IPSetPeakSpectrumExtraction m_pSetAPSE;

    public IPSetPeakSpectrumExtraction PSetAPSE
    {
      get { return m_pSetAPSE; }
      set { m_pSetAPSE = value; }
    }

    public double MinMsRtInMinutes
    {
      get { return m_minMsRtInMinutes; }
      set { m_minMsRtInMinutes = value; }
    }

    double m_minMsRtInMinutes;

    public double MaxMsRtInMinutes
    {
      get { return m_maxMsRtInMinutes; }
      set { m_maxMsRtInMinutes = value; }
    }

    double m_maxMsRtInMinutes;

    #region implement ICpdDetails

    /// <summary>
    /// Tells callers which algorithm type processes these details.
    /// </summary>
    Type ICpdDetails.AlgorithmType
    {
      get { return typeof (FindCpdsManualMsMs); }
    }

    #endregion

    /// <summary>
    /// Builds a new list on every access, holding one MsPeak whose CenterX is the m/z of interest.
    /// The width and the other settings are not carried over, and edits to the returned list do not
    /// change this object.
    /// </summary>
    IMsPeakList IImportExportDetails.MsPeakList
    {
      get
      {
        IMsPeakList msPeakList = new MsPeakList<MsPeak>();
        IMsPeak msPeakToStore = new MsPeak();
        msPeakToStore.CenterX = m_mzOfInterest;
        msPeakList.Add(msPeakToStore);
        return msPeakList;
      }
    }
  }
}
