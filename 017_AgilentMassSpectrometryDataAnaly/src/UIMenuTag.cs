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

        /// <summary>The pane a context menu was opened on.</summary>
        QualAppUIComponents QualAppUIComponents { get; set; }

        /// <summary>What the pane reported when it asked for the context menu (where, which column).</summary>
        UIDisplayContextMenuEventArgs UIDisplayContextMenuEventArgs { get; set; }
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
        private QualAppUIComponents m_qualAppUIComponents;
        private UIDisplayContextMenuEventArgs m_uiDisplayContextMenuEventArgs;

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
            get { return m_uiDisplayContextMenuEventArgs; }
            set { m_uiDisplayContextMenuEventArgs = value; }
        }
    }
}
