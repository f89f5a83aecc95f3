/*
 * Holds the settings and scan lists that describe compounds found from auto MS/MS data, and moves
 * them through .NET runtime serialization. Writing always stores the current layout (version 3)
 * under keys prefixed with the class name, flattening each scan list into three parallel arrays of
 * scan ID, retention time and TIC. Reading finds which of three key prefixes the stored data uses,
 * checks the version, and rebuilds the precursor peak list and both scan lists from whichever
 * layout that version used. The parameterless constructor gives zeroed settings and empty lists,
 * and the MS/MS scan list is handed out by polarity through ICpdMSMSDetails.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Globalization;
using IC = System.Runtime.Serialization;
using SC = System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Serializable]
    public class CpdDetailsAutoMsMs : ICpdDetails, ISerializable,
                                      IImportExportDetails, ICpdMSMSDetails
    {
        double m_minMsMsRT;
        double m_maxMsMsRT;
        double m_eicExpansion;
        double m_eicWidth;
        double m_abundanceThreshold;
        IonPolarity m_polarity;
        /// <summary>
        /// Layout version written by GetObjectData and the highest one the deserializing
        /// constructor accepts; stored versions 0 to 2 are still read.
        /// </summary>
        readonly int m_version = 3;
        DesiredMSStorageType m_desiredMsStorageType;  // not present in version 0

        /// <summary>
        /// Precursor m/z values held as peaks; before version 3 only each peak's CenterX was
        /// stored, so other peak fields come back at their MsPeak defaults when older data is read.
        /// </summary>
        IMsPeakList m_precursorList;
        /// <summary>
        /// From version 1 on these scan lists are stored as parallel arrays; version 0 stored them
        /// as whole lists.
        /// </summary>
        List<AutoMsMsScanInfo> m_msScanList;
        List<AutoMsMsScanInfo> m_msMsScanList;

        private int Version
        {
            get { return m_version; }
        }

        #region SERIALIZATION
        // This Deeemed Constructor is needed for ISerializable
        protected CpdDetailsAutoMsMs(IC.SerializationInfo info,
                                  SC.StreamingContext context)
        {
            // Starts with the current key prefix; the fallback below switches to the older prefix
            // and then to no prefix until a version key can be read.
            string keyprefix = "CpdDetailsAutoMsMs+";

            // This local shadows the field, so the field keeps the current version and Version
            // still returns it for the range check below.
            int m_version = -1;

            try
            {
                // version 2 (7.0)  name of class changed to CpdDetailsAutoMsMs
                try
                {
                    // For example, data saved with the "AutoMsMsCpdDetails+" prefix at version 2
                    // makes this read throw, the next read returns 2, and every later key is then
                    // read with that prefix.
                    m_version = (int)info.GetInt32(keyprefix +  "m_version");
                }
                catch
                {
                    // version 1
                    try
                    {
                        keyprefix = "AutoMsMsCpdDetails+";
                        m_version = (int)info.GetInt32(keyprefix + "m_version");
                    }
                    catch
                    {
                        // version 0
                        keyprefix = string.Empty;
                        // If this read also throws, the exception leaves the constructor and
                        // deserialization fails.
                        m_version = (int)info.GetInt32("m_version");
                    }
                }

                // Rejects negative versions and any version newer than this class writes, such as
                // a stored 4 against the current 3.
                if ((m_version < 0) || (m_version > this.Version))
                {
                    throw new SC.SerializationException
                        ("Unrecognized m_version for CpdDetailsAutoMsMs deserialization: "
                        + m_version.ToString(CultureInfo.CurrentUICulture));
                }

                // These six settings use the same key names in every version and differ only by
                // prefix.
                m_minMsMsRT = (double)info.GetDouble(keyprefix + "m_minMsMsRT");
                m_maxMsMsRT = (double)info.GetDouble(keyprefix + "m_maxMsMsRT");
                m_eicExpansion = (double)info.GetDouble(keyprefix + "m_eicExpansion");
                m_eicWidth = (double)info.GetDouble(keyprefix + "m_eicWidth");
                m_abundanceThreshold = (double)info.GetDouble(keyprefix + "m_abundanceThreshold");
                m_polarity = (IonPolarity)info.GetInt32(keyprefix + "m_polarity");

                if (m_version == 0)
                {
                    // Version 0 stored no storage type, so it falls back to All, the same default
                    // the parameterless constructor uses.
                    this.DesiredMSStorageType = DesiredMSStorageType.All;   // default on load from version 0
                    // version 0
                    m_precursorList = new MsPeakList<MsPeak>();
                    // Version 0 keys carry no prefix and hold precursors as plain m/z values, each
                    // wrapped in a new peak with only CenterX set; a null list leaves the
                    // precursor list empty.
                    List<double> l_doublePrecursorList = (List<double>)info.GetValue("m_precursorMzList", typeof(List<double>));
                    if (null != l_doublePrecursorList)
                    {
                        foreach (double p_val in l_doublePrecursorList)
                        {
                            double l_val = (double)p_val;
                            IMsPeak l_peak = new MsPeak();
                            l_peak.CenterX = l_val;

                            m_precursorList.Add(l_peak);
                        }
                    }

                    // Version 0 stored the scan lists whole, so they are taken exactly as stored,
                    // including null.
                    m_msScanList = (List<AutoMsMsScanInfo>)info.GetValue("m_msScanList", typeof(List<AutoMsMsScanInfo>));
                    m_msMsScanList = (List<AutoMsMsScanInfo>)info.GetValue("m_msMsScanList", typeof(List<AutoMsMsScanInfo>));

                    // Returns early so the array-based reading used by later versions is skipped.
                    return;
                }
                else
                {
                    // startng with version 1
                    this.DesiredMSStorageType = (DesiredMSStorageType)info.GetInt32(keyprefix + "m_desiredMsStorageType");
                    // Lists start empty so that null arrays read below still leave non-null lists
                    // on the object.
                    m_msScanList = new List<AutoMsMsScanInfo>();
                    m_msMsScanList = new List<AutoMsMsScanInfo>();
                    m_precursorList = new MsPeakList<MsPeak>();

                    if (m_version == 1  ||  m_version == 2)
                    {
                        // Versions 1 and 2 stored precursors as a bare m/z array, rebuilt into
                        // peaks the same way as version 0.
                        double[] l_precursorMzArray = (double[])info.GetValue(keyprefix + "precursorMzArray", typeof(double[]));
                        if (null != l_precursorMzArray)
                        {
                            foreach (double p_val in l_precursorMzArray)
                            {
                                double l_val = (double)p_val;
                                IMsPeak l_peak = new MsPeak();
                                l_peak.CenterX = l_val;

                                m_precursorList.Add(l_peak);
                            }
                        }
                    }
                    else if (m_version >= 3)
                    {
                        // From version 3 the whole peak list is stored and replaces the empty list
                        // made above.
                        m_precursorList = (MsPeakList<MsPeak>)info.GetValue(keyprefix + "precursorList", typeof(MsPeakList<MsPeak>));
                    }

                    long[] l_msScanIDArray = (long[])info.GetValue(keyprefix + "ms_scanIDArray", typeof(long[]));
                    double[] l_msRTArray = (double[])info.GetValue(keyprefix + "ms_rtArray", typeof(double[]));
                    double[] l_msTICArray = (double[])info.GetValue(keyprefix + "ms_ticArray", typeof(double[]));

                    // The RT array length drives the loop, so the ID and TIC arrays must be at
                    // least as long; a null RT array leaves the list empty.
                    if (null != l_msRTArray)
                    {
                        for (int i = 0; i < l_msRTArray.Length; i++)
                        {
                            AutoMsMsScanInfo l_msScanInfo = new AutoMsMsScanInfo();
                            l_msScanInfo.RT = l_msRTArray[i];
                            l_msScanInfo.ScanID = l_msScanIDArray[i];
                            l_msScanInfo.TIC = l_msTICArray[i];

                            m_msScanList.Add(l_msScanInfo);
                        }
                    }

                    long[] l_msMsScanIDArray = (long[])info.GetValue(keyprefix + "msMs_scanIDArray", typeof(long[]));
                    double[] l_msMsRTArray = (double[])info.GetValue(keyprefix + "msMs_rtArray", typeof(double[]));
                    double[] l_msMsTICArray = (double[])info.GetValue(keyprefix + "msMs_ticArray", typeof(double[]));

                    // Same parallel-array rebuild as above, for the MS/MS scans.
                    if (null != l_msMsRTArray)
                    {
                        for (int i = 0; i < l_msMsRTArray.Length; i++)
                        {
                            AutoMsMsScanInfo l_msMsScanInfo = new AutoMsMsScanInfo();
                            l_msMsScanInfo.RT = l_msMsRTArray[i];
                            l_msMsScanInfo.ScanID = l_msMsScanIDArray[i];
                            l_msMsScanInfo.TIC = l_msMsTICArray[i];
                            m_msMsScanList.Add(l_msMsScanInfo);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This is implemented for the ISerializable interface 
        /// which is used for runtime serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        void IC.ISerializable.GetObjectData(IC.SerializationInfo info,
                                  SC.StreamingContext context)
        {
            // Always writes the version 3 layout under the current prefix, whatever version the
            // object was read from.
            string keyprefix = "CpdDetailsAutoMsMs+";

            info.AddValue(keyprefix + "m_version", m_version);
            info.AddValue(keyprefix + "m_minMsMsRT", m_minMsMsRT);
            info.AddValue(keyprefix + "m_maxMsMsRT", m_maxMsMsRT);
            info.AddValue(keyprefix + "m_eicExpansion", m_eicExpansion);
            info.AddValue(keyprefix + "m_eicWidth", m_eicWidth);
            info.AddValue(keyprefix + "m_abundanceThreshold", m_abundanceThreshold);
            info.AddValue(keyprefix + "m_polarity", (int)m_polarity);

            info.AddValue(keyprefix + "m_desiredMsStorageType", (int)m_desiredMsStorageType);

            //Version 3: m_precursorList is always a MsPeakList<MsPeak>, therefore we just serialize it and not loop through it. 
            info.AddValue(keyprefix + "precursorList", m_precursorList as MsPeakList<MsPeak>);

            // Each scan list is split into three arrays of equal length whose index i describes
            // the same scan; an empty list gives three empty arrays, which read back as an empty
            // list.
            long[] l_msScanIDArray = new long[m_msScanList.Count];
            double[] l_msRTArray = new double[m_msScanList.Count];
            double[] l_msTICArray = new double[m_msScanList.Count];

            for (int i = 0; i < m_msScanList.Count; i++)
            {
                l_msScanIDArray[i] = m_msScanList[i].ScanID;
                l_msRTArray[i] = m_msScanList[i].RT;
                l_msTICArray[i] = m_msScanList[i].TIC;
            }

            info.AddValue(keyprefix + "ms_scanIDArray", l_msScanIDArray);
            info.AddValue(keyprefix + "ms_rtArray", l_msRTArray);
            info.AddValue(keyprefix + "ms_ticArray", l_msTICArray);

            long[] l_msMsScanIDArray = new long[m_msMsScanList.Count];
            double[] l_msMsRTArray = new double[m_msMsScanList.Count];
            double[] l_msMsTICArray = new double[m_msMsScanList.Count];

            for (int i = 0; i < m_msMsScanList.Count; i++)
            {
                l_msMsScanIDArray[i] = m_msMsScanList[i].ScanID;
                l_msMsRTArray[i] = m_msMsScanList[i].RT;
                l_msMsTICArray[i] = m_msMsScanList[i].TIC;
            }

            info.AddValue(keyprefix + "msMs_scanIDArray", l_msMsScanIDArray);
            info.AddValue(keyprefix + "msMs_rtArray", l_msMsRTArray);
            info.AddValue(keyprefix + "msMs_ticArray", l_msMsTICArray);

        }
        #endregion        

        #region ICpdDetails Members
        /// <summary>
        /// Gives zeroed settings, unassigned polarity, empty lists and All storage, so a fresh
        /// instance can be serialized straight away.
        /// </summary>
        public CpdDetailsAutoMsMs()
        {
            m_minMsMsRT = 0.0;
            m_maxMsMsRT = 0.0;
            m_eicExpansion = 0.0;
            m_eicWidth = 0.0;
            m_abundanceThreshold = 0.0;
            m_polarity = IonPolarity.Unassigned;
            m_precursorList = new MsPeakList<MsPeak>();
            m_msScanList = new List<AutoMsMsScanInfo>();
            m_msMsScanList = new List<AutoMsMsScanInfo>();
            m_desiredMsStorageType = DesiredMSStorageType.All;
        }
        /// <summary>
        /// Ties these details to the FindCpdsAutoMsMs algorithm type.
        /// </summary>
        Type ICpdDetails.AlgorithmType
        {
            get { return (typeof(FindCpdsAutoMsMs)); }
        }
        #endregion
        #region IImportExportDetails Members
        /// <summary>
        /// Returns the stored precursor list itself, so changes made through it affect this object.
        /// </summary>
        IMsPeakList IImportExportDetails.MsPeakList
        {
            get { return m_precursorList; }
        }
        #endregion
        #region public members
        /// <summary>
        /// Min Abundance for a feature to be exported to the user list
        /// </summary>
        public double AbundanceThreshold
        {
            get { return m_abundanceThreshold; }
            set { m_abundanceThreshold = value; }
        }
        /// <summary>
        /// Expansion factor for the Extracted Eluting compound
        /// </summary>
        public double EicExpansion
        {
            get { return m_eicExpansion; }
            set { m_eicExpansion = value; }
        }
        /// <summary>
        /// Width to look for any one species before and after the MSMS 
        /// scan RT.
        /// </summary>
        public double EicWidth
        {
            get { return m_eicWidth; }
            set { m_eicWidth = value; }
        }
        /// <summary>
        /// Polarity of the MSMS data for the method
        /// </summary>
        public IonPolarity Polarity
        {
            get { return m_polarity; }
            set { m_polarity = value; }
        }
        /// <summary>
        /// List of all the ms scans historam
        /// </summary>
        public List<AutoMsMsScanInfo> MsScanList
        {
            get { return m_msScanList; }
            set { m_msScanList = value; }
        }
        /// <summary>
        /// List of all the MSMS scans in the file including data dependant
        /// scans
        /// </summary>
        public List<AutoMsMsScanInfo> MsMsScanList
        {
            get { return m_msMsScanList; }
            set { m_msMsScanList = value; }
        }
        /// <summary>
        /// Minimum RT of MSMS Scans
        /// </summary>
        public double MinMsMsRT
        {
            get { return m_minMsMsRT; }
            set { m_minMsMsRT = value; }
        }
        /// <summary>
        /// Maximum RT of MSMS Scans
        /// </summary>
        public double MaxMsMsRT
        {
            get { return m_maxMsMsRT; }
            set { m_maxMsMsRT = value; }
        }

        /// <summary>
        /// Desired Storage Modes
        /// </summary>
        /// <remarks>Introduced in 7.0 as part of AutoMSMS/IDA+AddSpectra and Centroid Data (default LowRes) export.
        /// </remarks>
        public DesiredMSStorageType DesiredMSStorageType
        {
            get { return m_desiredMsStorageType; }
            set { m_desiredMsStorageType = value; }
        }
        #endregion
        /// <summary>
        /// Returns null when the requested polarity differs from the stored one or when the MS/MS
        /// scan list is null; otherwise a one-element jagged array whose only row is the converted
        /// MS/MS scan list.
        /// </summary>
        IMsMsScanInfo[][] ICpdMSMSDetails.MsMsScanInfo(IonPolarity polarity)
        {
            if (polarity != m_polarity)
                return null;

            IMsMsScanInfo[][] l_MsMsScanInfo = null;
            if (null != m_msMsScanList)
            {
                l_MsMsScanInfo = new IMsMsScanInfo[1][];
                l_MsMsScanInfo[0] = AutoMsMsScanInfo.ToMsMsScanInfo(m_msMsScanList);
            }
            return l_MsMsScanInfo;
        }
    }
}
