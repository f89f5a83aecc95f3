using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Helper class that holds the info stored for an auto MS/MS scan.</summary>
    /// <remarks>
    /// A helper object may be created for every auto MS/MS scan that is
    /// selected by the the molecule feature extractor when dynamic data
    /// analysis is enabled.</remarks>
    [Serializable()]
    public class AutoMsMsScanInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoMsMsScanInfo"/> class.
        /// </summary>
        public AutoMsMsScanInfo()
        {
            // A value of -1 marks each field as not yet set.
            m_scanID = -1;
            m_rt = -1.0;
            m_tic = -1.0;
            m_ce = -1.0;
        }

        /// <summary>
        /// Convert a list of AutoMsMsScanInfo objects to an array of MsMsScanInfo objects.
        /// </summary>
        /// <param name="autoMsMsInfoList">The list of AutoMsMsScanInfo objects.</param>
        /// <returns>Returns an array of MsMsScanInfo objects.</returns>
        public static IMsMsScanInfo[] ToMsMsScanInfo(List<AutoMsMsScanInfo> autoMsMsInfoList)
        {
            // Throws if the list is null. TIC is not carried over to the MsMsScanInfo objects.
            IMsMsScanInfo[] msmsInfos = new IMsMsScanInfo[autoMsMsInfoList.Count];
            for (Int32 i = 0; i < autoMsMsInfoList.Count; ++i)
            {
                AutoMsMsScanInfo autoMsMsInfo = autoMsMsInfoList[i];
                msmsInfos[i] = new MsMsScanInfo((int)autoMsMsInfo.ScanID, autoMsMsInfo.CollisionEnergy, autoMsMsInfo.RT);
            }
            return msmsInfos;
        }

        /// <summary>
        /// Gets or sets the retention time of the MS/MS scan in the LC/MS
        /// experiment.</summary>
        /// <value>A retention time in minutes.</value>
        public double RT
        {
            get { return m_rt; }
            set { m_rt = value; }
        }

        /// <summary>
        /// Gets or sets the scan ID of the MS/MS scan in the Masshunter .d directory.</summary>
        /// <value>
        /// The scan ID associated with the Masshunter calibration information.</value>
        public long ScanID
        {
            get { return m_scanID; }
            set { m_scanID = value; }
        }

        /// <summary>
        /// Gets or sets the TIC of the MS/MS scan in the Masshunter .d directory.</summary>
        /// <value>
        /// The total ion count of the MS/MS scan.</value>
        public double TIC
        {
            get { return m_tic; }
            set { m_tic = value; }
        }

        /// <summary>
        /// Gets or sets the CE of the MS/MS scan in the Masshunter .d directory.</summary>
        /// <value>
        /// The collision energy of the MS/MS scan.</value>
        public double CollisionEnergy
        {
            get { return m_ce; }
            set { m_ce = value; }
        }

        // data members
        private Int64 m_scanID;
        private Double m_rt;
        private Double m_tic;
        /// <summary>
        /// Added in serialization version 2, so older streams deserialize without it, and the field
        /// then stays 0 instead of -1 because the constructor is not run.
        /// </summary>
        [OptionalField(VersionAdded=2)]
        private Double m_ce;
        private Int32 m_version = 1;
    }
}
