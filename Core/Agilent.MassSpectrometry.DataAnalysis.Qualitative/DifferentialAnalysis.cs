/*
 * Holds the source IDs, method path, label and file paths of one differential analysis as plain
 * fields filled by the constructor. It also defines event arguments that carry one
 * memory-availability flag. Every value except the label has a setter, so the label can only be
 * given at construction.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// provides redundant storage of basic info about a Differential Analysis to avoid lookups into db
    /// for these standard info items.
    /// </summary>
    [Serializable]
    public class DifferentialAnalysis : IDifferentialAnalysis
    {
        private int m_referenceSourceID;
        private int m_sampleSourceID;
        private string m_qualDAMethodPath;
        private string m_referenceFilePath;
        private string m_label;
        /// <summary>
        /// Marked non-serialized, so a deserialized instance has a null sample path until
        /// SampleFilePath is set again, while the reference path is kept.
        /// </summary>
        [NonSerialized]
        private string m_sampleFilePath;

        /// <summary>
        /// The sample path comes before the reference path here, unlike in the field and property
        /// order. Both are strings, so swapping them at a call site still compiles.
        /// </summary>
        public DifferentialAnalysis(int refId, int sampleId, string daMethodPath, string label, string sampleFilePath, string referenceFilePath)
        {
            m_referenceSourceID = refId;
            m_sampleSourceID = sampleId;
            m_qualDAMethodPath = daMethodPath;
            m_label = label;
            m_sampleFilePath = sampleFilePath;
            m_referenceFilePath = referenceFilePath;
        }

        public int ReferenceDataSourceID
        {
            get { return m_referenceSourceID; }
            set { m_referenceSourceID = value; }
        }

        public int SampleDataSourceID
        {
            get { return m_sampleSourceID; }
            set { m_sampleSourceID = value; }
        }

        public string DAMethodFilePath
        {
            get { return m_qualDAMethodPath; }
            set { m_qualDAMethodPath = value; }
        }

        public string DifferentialAnalysisLabel
        {
            get { return m_label; }
        }

        public string SampleFilePath
        {
            get { return m_sampleFilePath; }
            set { m_sampleFilePath = value; }
        }

        public string ReferenceFilePath
        {
            get { return m_referenceFilePath; }
            set { m_referenceFilePath = value; }
        }

    }


    public class MemoryStatusEventArgs : EventArgs
    {
        private bool m_IsEnoughMemeoryAvailable;

        /// <summary>
        /// The flag is fixed at construction and can only be read afterwards.
        /// </summary>
        public MemoryStatusEventArgs(bool IsEnoughMemAvailable)
        {
            m_IsEnoughMemeoryAvailable = IsEnoughMemAvailable;
        }

        public bool IsEnoughMemeoryAvailable
        {
            get { return m_IsEnoughMemeoryAvailable; }
        }
    }
}
