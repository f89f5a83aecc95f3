using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The data files of a comparison of analyses: the opened files still to be placed, the reference
    /// file and the sample files compared against it (edited by <see cref="SelectCompareDataFiles"/>).
    /// </summary>
    [Serializable]
    public class PSetQualCompareDataFiles : ParameterSet
    {
        #region Fields

        /// <summary>Key of the opened files not yet placed as reference or sample.</summary>
        public static readonly string KeyOpenedFiles = "OpenedFiles";
        /// <summary>Key of the reference file.</summary>
        public static readonly string KeyReferenceFile = "ReferenceFile";
        /// <summary>Key of the sample files.</summary>
        public static readonly string KeySampleFiles = "SampleFiles";

        private static readonly string m_OpenedFilesDisp = "Opened files:";
        private static readonly string m_ReferenceFileDisp = "Reference file:";
        private static readonly string m_SampleFilesDisp = "Sample files:";

        /// <summary>Whether each opened file's results loaded successfully (by path); not saved.</summary>
        private Dictionary<string, bool> m_openedFilesResultStatus = new Dictionary<string, bool>();
        /// <summary>Files picked to be opened that are not loaded yet; not saved.</summary>
        private List<string> m_filesToBeOpened = new List<string>();

        #endregion

        #region Construction

        /// <summary>Creates the set with no files.</summary>
        public PSetQualCompareDataFiles()
        {
            StringCollectionParameter listParam = new StringCollectionParameter();
            listParam.DisplayName = m_OpenedFilesDisp;
            SetParameter(KeyOpenedFiles, listParam);

            StringParameter stringParam = new StringParameter();
            stringParam.Value = string.Empty;
            stringParam.DefaultValue = string.Empty;
            stringParam.DisplayName = m_ReferenceFileDisp;
            SetParameter(KeyReferenceFile, stringParam);

            listParam = new StringCollectionParameter();
            listParam.DisplayName = m_SampleFilesDisp;
            SetParameter(KeySampleFiles, listParam);
        }

        /// <summary>Copy constructor.</summary>
        public PSetQualCompareDataFiles(PSetQualCompareDataFiles source)
            : base(source)
        {
            m_openedFilesResultStatus = new Dictionary<string, bool>(source.m_openedFilesResultStatus);
            m_filesToBeOpened = new List<string>(source.m_filesToBeOpened);
        }

        protected override IParameter MakeClone()
        {
            return new PSetQualCompareDataFiles(this);
        }

        protected override void VCopyFrom(IParameterSet source, bool fireChangedEvent)
        {
            PSetQualCompareDataFiles copyFrom = source as PSetQualCompareDataFiles;
            if (copyFrom != null)
            {
                m_openedFilesResultStatus = new Dictionary<string, bool>(copyFrom.m_openedFilesResultStatus);
                m_filesToBeOpened = new List<string>(copyFrom.m_filesToBeOpened);
                base.VCopyFrom(source, fireChangedEvent);
            }
        }

        #endregion

        #region Properties

        /// <summary>Full paths of the opened files not yet placed.</summary>
        public ICoreList<string> OpenedFiles
        {
            get { return ((StringCollectionParameter)this[KeyOpenedFiles]).Value; }
            set { ((StringCollectionParameter)this[KeyOpenedFiles]).Value = value; }
        }

        /// <summary>Full path of the reference file; empty when none is chosen.</summary>
        public string ReferenceFile
        {
            get { return ((StringParameter)this[KeyReferenceFile]).Value; }
            set { ((StringParameter)this[KeyReferenceFile]).Value = value; }
        }

        /// <summary>Full paths of the sample files.</summary>
        public ICoreList<string> SampleFiles
        {
            get { return ((StringCollectionParameter)this[KeySampleFiles]).Value; }
            set { ((StringCollectionParameter)this[KeySampleFiles]).Value = value; }
        }

        /// <summary>Whether each opened file's results loaded successfully, by full path.</summary>
        public Dictionary<string, bool> OpenedFilesResultStatus
        {
            get { return m_openedFilesResultStatus; }
        }

        /// <summary>Full paths of the files picked to be opened that are not loaded yet.</summary>
        public List<string> FilesToBeOpened
        {
            get { return m_filesToBeOpened; }
        }

        #endregion
    }
}
