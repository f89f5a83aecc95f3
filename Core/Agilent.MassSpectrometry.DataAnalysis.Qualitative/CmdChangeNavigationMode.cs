/*
 * Switches the application's navigation mode. Three modes are forwarded to
 * AppManager.SetNavigationMode together with GeneratedActions, so the switch is recorded. Any
 * other value throws NotImplementedException, and IsCommandAllowed always permits the command.
 */
using System;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdChangeNavigationMode")]
    public class CmdChangeNavigationMode : QualCommandBase
    {
        private AppNavigationMode m_appMode; 
        
        public CmdChangeNavigationMode(AppManager appManager, AppNavigationMode appMode)
            : base(appManager)
        {
            m_appMode = appMode;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_appMode };
        }

        internal override void DoSpecialized()
        {
            // Chromatograms-and-spectra, compounds and sample-analysis modes are forwarded; any
            // other enum value throws with the mode's name as the message.
            switch(m_appMode)
            {
                case AppNavigationMode.NAVIGATION_MODE_CHROMS_AND_SPECTRA: 
                case AppNavigationMode.NAVIGATION_MODE_COMPOUNDS: 
                case AppNavigationMode.NAVIGATION_MODE_SAMPLE_ANALYSIS: 
                    m_AppManager.SetNavigationMode(m_appMode, GeneratedActions); 
                break;
                
                default:
                throw new NotImplementedException(m_appMode.ToString());

            }
        }

        /// <summary>
        /// Always allowed, with no reason message and no data.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            reasonIfNotAllowed = null;
            data = null;
            return true;
        }
    }
}
