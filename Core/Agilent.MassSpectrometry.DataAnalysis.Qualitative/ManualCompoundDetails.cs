/*
 * Holds what is needed to rebuild data for a compound made from a spectrum: the algorithm type,
 * the spectrum's spec type and its XY processing history, all fixed at construction and exposed
 * read-only. It serializes through ISerializable, writing each field under a key prefixed with
 * "ManualCompoundDetails+". The deserialization constructor reads the same keys back, so the names
 * written in GetObjectData and read in that constructor must stay in step.
 */
using System;
using System.Data;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [Serializable]
    public class ManualCompoundDetails : ICpdDetails, ISerializable
    {
        /// <summary>
        /// Set to 1 by the normal constructor; the deserialization constructor replaces it with the
        /// stored value.
        /// </summary>
        protected readonly int m_version = 1;
        Type m_AlgorithmType;
        XYProcessingHistory m_XYProcessingHistory;
        SpecType m_SpecType;

        public ManualCompoundDetails(Type algorithmType, SpecType specType, XYProcessingHistory processingHistory)
        {
            m_XYProcessingHistory = processingHistory;
            m_AlgorithmType = algorithmType;
            m_SpecType = specType;
        }

        #region ICpdDetails Members

        public Type AlgorithmType
        {
            get { return m_AlgorithmType; }
        }

        public IXYProcessingHistory XYProcessingHistory
        {
            get { return m_XYProcessingHistory; }
        }
        #endregion

        #region additional details specific mannually produced spectra

        public SpecType SpecType
        {
            get { return m_SpecType; }
        }

        #endregion


        #region ISerializable Members

        /// <summary>
        /// Stores the version along with the three fields; the type and processing history are
        /// added as objects, so they must themselves be serializable by the formatter in use.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            string typename = "ManualCompoundDetails+";
            info.AddValue(typename + "m_version", m_version);
            info.AddValue(typename + "m_AlgorithmType", m_AlgorithmType);
            info.AddValue(typename + "m_XYProcessingHistory", m_XYProcessingHistory);
            info.AddValue(typename + "m_SpecType", m_SpecType);
        }

        public ManualCompoundDetails(SerializationInfo info, StreamingContext context)
        {
            string typename = "ManualCompoundDetails+";
            m_version = info.GetInt32(typename + "m_version");
            m_AlgorithmType = (Type)info.GetValue(typename + "m_AlgorithmType", typeof(Type));
            // The stored value is cast to the concrete XYProcessingHistory, so a stored history
            // must be of that type.
            m_XYProcessingHistory = (XYProcessingHistory)info.GetValue(typename + "m_XYProcessingHistory", typeof(XYProcessingHistory));
            m_SpecType = (SpecType)info.GetValue(typename + "m_SpecType", typeof(SpecType));
        }

        #endregion
    }
}
