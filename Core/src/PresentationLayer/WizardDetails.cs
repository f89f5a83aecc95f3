namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// What the wizards menu knows of a wizard: its id, its menu name and the feature configuration
    /// under which it is offered.
    /// </summary>
    public interface IWizardDetails
    {
        /// <summary>Unique id of the wizard (its definition file's name).</summary>
        string WizardID { get; }

        /// <summary>The wizards menu's text for it.</summary>
        string WizardMenuName { get; }

        /// <summary>The feature configuration expression under which it is offered (null when always).</summary>
        string ConfigTag { get; }

        /// <summary>The scripts (script store ids) the wizard runs, in order.</summary>
        string[] StepScriptIDs { get; }

        /// <summary>Whether the wizard starts a group of the menu.</summary>
        bool BeginGroup { get; }
    }

    /// <summary>
    /// Details of one wizard, read from its definition file by the <see cref="WizardDetailsStore"/>.
    /// </summary>
    public class WizardDetails : IWizardDetails
    {
        private string m_wizardID;
        private string m_wizardMenuName;
        private string m_configTag;
        private string[] m_stepScriptIDs;
        private bool m_beginGroup;

        internal WizardDetails(string wizardID, string wizardMenuName, string configTag, string[] stepScriptIDs, bool beginGroup)
        {
            m_beginGroup = beginGroup;
            m_wizardID = wizardID;
            m_wizardMenuName = wizardMenuName;
            m_configTag = configTag;
            m_stepScriptIDs = stepScriptIDs;
        }

        public string WizardID
        {
            get { return m_wizardID; }
        }

        public string WizardMenuName
        {
            get { return m_wizardMenuName; }
        }

        public string ConfigTag
        {
            get { return m_configTag; }
        }

        public string[] StepScriptIDs
        {
            get { return m_stepScriptIDs; }
        }

        public bool BeginGroup
        {
            get { return m_beginGroup; }
        }
    }

    /// <summary>
    /// The wizards the program offers: one definition file <c>&lt;WizardID&gt;.xml</c> each in the
    /// <c>Wizards</c> folder beside the program, of the form
    /// <c>&lt;Wizard menuName="..." configTag="..." beginGroup="true|false"&gt;&lt;Step scriptID="..."/&gt;...&lt;/Wizard&gt;</c>.
    /// </summary>
    public class WizardDetailsStore
    {
        /// <summary>The folder of the wizard definition files.</summary>
        public static string WizardFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Wizards"); }
        }

        /// <summary>All wizards whose definition files stand in the wizard folder (none when it is missing).</summary>
        public static WizardDetails[] GetAllWizardDetails()
        {
            List<WizardDetails> details = new List<WizardDetails>();
            if (Directory.Exists(WizardFolder))
            {
                string[] files = Directory.GetFiles(WizardFolder, "*.xml");
                Array.Sort(files, StringComparer.OrdinalIgnoreCase);
                foreach (string file in files)
                {
                    details.Add(ReadDefinition(file));
                }
            }
            return details.ToArray();
        }

        /// <summary>The wizard of an id (null when no definition file has it).</summary>
        public WizardDetails GetWizardDetails(string wizardID)
        {
            string file = Path.Combine(WizardFolder, wizardID + ".xml");
            return File.Exists(file) ? ReadDefinition(file) : null;
        }

        private static WizardDetails ReadDefinition(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlElement root = doc.DocumentElement;
            string id = Path.GetFileNameWithoutExtension(file);
            string menuName = root.GetAttribute("menuName");
            string configTag = root.HasAttribute("configTag") ? root.GetAttribute("configTag") : null;
            List<string> steps = new List<string>();
            foreach (XmlElement step in root.GetElementsByTagName("Step"))
            {
                steps.Add(step.GetAttribute("scriptID"));
            }
            return new WizardDetails(id, string.IsNullOrEmpty(menuName) ? id : menuName, configTag, steps.ToArray(),
                root.GetAttribute("beginGroup") == "true");
        }
    }
}
