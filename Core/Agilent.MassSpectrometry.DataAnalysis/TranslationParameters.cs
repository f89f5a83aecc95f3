/*
 * Holds the common settings for a translation job as plain read-write properties, for concrete
 * parameter types to extend; no property checks its value or depends on another. A new instance
 * has empty file, destination and output names, automatic output naming switched on, and
 * overwriting switched off.
 */
using System.Runtime.InteropServices;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    [ComVisible(false)]
    public abstract class TranslationParameters
    {
        private string m_FileName;
        private string m_DestinationPath;
        private bool m_AutoGenFileName;
        private string m_OutFileName;
        private bool m_Overwrite;
        public TranslationParameters()
        {
            m_FileName = string.Empty;
            m_DestinationPath = string.Empty;
            m_AutoGenFileName = true;
            m_OutFileName = string.Empty;
            m_Overwrite = false;
        }

        public string FileName
        {
            set { m_FileName = value; }
            get { return m_FileName; }
        }
        public string DestinationPath
        {
            set { m_DestinationPath = value; }
            get { return m_DestinationPath; }
        }
        public bool AutoGenerateOutputFileName
        {
            set { m_AutoGenFileName = value; }
            get { return m_AutoGenFileName; }
        }

        public string OutputFileName
        {
            set { m_OutFileName = value; }
            get { return m_OutFileName; }
        }

        public bool Overwrite
        {
            set { m_Overwrite = value; }
            get { return m_Overwrite; }
        }
    }
}
