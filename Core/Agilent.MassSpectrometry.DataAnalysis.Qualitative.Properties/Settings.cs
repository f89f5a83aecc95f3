/*
 * Two ways to get a Settings object are offered here. Value builds one lazily on first read,
 * guarded by m_SyncObject. Default returns a synchronized wrapper that is created when the type is
 * initialized. These are two separate instances, so a value changed through one is not seen
 * through the other.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings m_Value;

        /// <summary>
        /// Static Function for the Value.
        /// </summary>
        /// <returns>object</returns>
        public static Settings Value
        {
            get
            {
                // This first check skips the lock once an instance exists.
                if (m_Value == null)
                {
                    System.Threading.Monitor.Enter(m_SyncObject);
                    try
                    {
                        // The check is repeated under the lock so two threads that both saw null
                        // still create only one instance.
                        if (m_Value == null)
                            m_Value = new Settings();
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(m_SyncObject);
                    }
                }
                return m_Value;
            }
        }

        /// <summary>
        /// Default function
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        public Settings()
        {

        }

        private static object m_SyncObject = new object();

        /// <summary>
        /// SettingsBase.Synchronized wraps the instance so its members are accessed under a lock.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
    }
}
