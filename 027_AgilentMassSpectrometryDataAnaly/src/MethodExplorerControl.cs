using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The method explorer: an explorer bar (UltraExplorerWrapper) filling the control, whose
    /// highlight and context-menu events name this control as their sender.
    /// </summary>
    public class MethodExplorerControl : UserControl
    {
        private readonly UltraExplorerWrapper m_explorer;
        private UIUpdateHighlightEventHandler m_changeHighlight;
        private UIUpdateContextMenuEventHandler m_showContextMenu;

        public MethodExplorerControl()
        {
            m_explorer = new UltraExplorerWrapper();
            m_explorer.Dock = DockStyle.Fill;
            m_explorer.SetInstance(this);
            Controls.Add(m_explorer);
            Name = "MethodExplorerControl";
        }

        /// <summary>An item of the explorer bar was clicked or checked (sender: this control).</summary>
        public event UIUpdateHighlightEventHandler ChangeHighlightEvent
        {
            add { m_changeHighlight += value; m_explorer.SetHighlightEvent(m_changeHighlight); }
            remove { m_changeHighlight -= value; m_explorer.SetHighlightEvent(m_changeHighlight); }
        }

        /// <summary>The explorer bar asks for its context menu (sender: this control).</summary>
        public event UIUpdateContextMenuEventHandler ShowContextMenuEvent
        {
            add { m_showContextMenu += value; m_explorer.SetShowContextMenuEvent(m_showContextMenu); }
            remove { m_showContextMenu -= value; m_explorer.SetShowContextMenuEvent(m_showContextMenu); }
        }

        /// <summary>The explorer bar the method sections are shown in.</summary>
        public UltraExplorerWrapper Explorer
        {
            get { return m_explorer; }
        }
    }
}
