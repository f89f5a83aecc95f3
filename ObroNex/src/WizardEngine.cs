namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Runs a wizard of the wizards menu: each of its steps is a script of the script store, run in
    /// order on the analyses the script environment selects (CmdRunScript, whose results reach the
    /// window through the application's events).
    /// </summary>
    internal class WizardEngine
    {
        private AppManager m_appManager;
        private WizardDetailsStore m_store;

        public WizardEngine(AppManager appManager, WizardDetailsStore store)
        {
            m_appManager = appManager;
            m_store = store;
        }

        /// <summary>Runs the steps of the wizard of an id.</summary>
        public void Run(string wizardID, QualScriptEnvironment environment)
        {
            WizardDetails details = m_store.GetWizardDetails(wizardID);
            if (details == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "No wizard definition {0}", wizardID), "wizardID");
            }

            QualScriptParameters parameters = new QualScriptParameters();
            parameters.SelectedAnalysis = environment.SelectedAnalysis;
            parameters.SelectedRetentionTimes = environment.SelectedRetentionTimes;
            foreach (string scriptID in details.StepScriptIDs)
            {
                CmdRunScript step = new CmdRunScript(m_appManager, QualScripts.UserSpecifiedScripts, parameters, scriptID);
                step.Description = details.WizardMenuName;
                step.Execute();
            }
        }
    }
}
