namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// What the program keeps with a menu tool or toolbar (in its Tag): the image it was given, the
    /// feature configuration under which it is offered, and whether the toolbar definitions dump
    /// writes it.
    /// </summary>
    public interface IUIMenuTag
    {
        /// <summary>The text the tag was made with (the tool's key or caption).</summary>
        string Text { get; set; }

        /// <summary>The resource name of the tool's image ("image" of the definitions file).</summary>
        string BitmapResourceName { get; set; }

        /// <summary>
        /// The feature configuration expression under which the tool is offered ("configTag" of
        /// the definitions file); null or empty when always.
        /// </summary>
        string FeatureConfigKeyString { get; set; }

        /// <summary>Whether the toolbar definitions dump writes the tool (true unless cleared).</summary>
        bool IncludeInDumpToXML { get; set; }

        /// <summary>The pane whose context menu holds the tool (None for the main menus).</summary>
        QualAppUIComponents QualAppUIComponents { get; set; }

        /// <summary>What the pane said when it asked for its context menu (null outside one).</summary>
        UIDisplayContextMenuEventArgs UIDisplayContextMenuEventArgs { get; set; }

        /// <summary>The data item the tool acts on (null when none).</summary>
        IDataItem IDataItem { get; set; }

        /// <summary>The ranges the tool acts on (null when none).</summary>
        RangeCollection RangeCollection { get; set; }

        /// <summary>The workflow a workflow menu item selects.</summary>
        IWorkflowItem WorkflowItem { get; set; }

        /// <summary>The wizard a wizards menu item runs.</summary>
        IWizardDetails WizardDetails { get; set; }

        /// <summary>The script a scripts menu item runs.</summary>
        QualScriptDetails QualScriptDetails { get; set; }

        /// <summary>Whether the tool is removed when the feature configuration changes (it is made again).</summary>
        bool DeleteOnFeatureConfigChange { get; set; }
    }

    /// <summary>
    /// What the program keeps with a menu tool or toolbar (in its Tag).
    /// </summary>
    public class UIMenuTag : IUIMenuTag
    {
        private string m_text;
        private string m_bitmapResourceName;
        private string m_featureConfigKeyString;
        private bool m_includeInDumpToXML = true;
        private QualAppUIComponents m_qualAppUIComponents = QualAppUIComponents.None;
        private UIDisplayContextMenuEventArgs m_contextMenuEventArgs;
        private IDataItem m_dataItem;
        private RangeCollection m_rangeCollection;
        private IWorkflowItem m_workflowItem;
        private IWizardDetails m_wizardDetails;
        private QualScriptDetails m_qualScriptDetails;
        private bool m_deleteOnFeatureConfigChange;

        public UIMenuTag()
        {
        }

        public UIMenuTag(string text)
        {
            m_text = text;
        }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public string BitmapResourceName
        {
            get { return m_bitmapResourceName; }
            set { m_bitmapResourceName = value; }
        }

        public string FeatureConfigKeyString
        {
            get { return m_featureConfigKeyString; }
            set { m_featureConfigKeyString = value; }
        }

        public bool IncludeInDumpToXML
        {
            get { return m_includeInDumpToXML; }
            set { m_includeInDumpToXML = value; }
        }

        public QualAppUIComponents QualAppUIComponents
        {
            get { return m_qualAppUIComponents; }
            set { m_qualAppUIComponents = value; }
        }

        public UIDisplayContextMenuEventArgs UIDisplayContextMenuEventArgs
        {
            get { return m_contextMenuEventArgs; }
            set { m_contextMenuEventArgs = value; }
        }

        public IDataItem IDataItem
        {
            get { return m_dataItem; }
            set { m_dataItem = value; }
        }

        public RangeCollection RangeCollection
        {
            get { return m_rangeCollection; }
            set { m_rangeCollection = value; }
        }

        public IWorkflowItem WorkflowItem
        {
            get { return m_workflowItem; }
            set { m_workflowItem = value; }
        }

        public IWizardDetails WizardDetails
        {
            get { return m_wizardDetails; }
            set { m_wizardDetails = value; }
        }

        public QualScriptDetails QualScriptDetails
        {
            get { return m_qualScriptDetails; }
            set { m_qualScriptDetails = value; }
        }

        public bool DeleteOnFeatureConfigChange
        {
            get { return m_deleteOnFeatureConfigChange; }
            set { m_deleteOnFeatureConfigChange = value; }
        }
    }
}
