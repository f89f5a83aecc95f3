namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinToolbars;

    /// <summary>
    /// What the presentation layer does with its panes and commands: the panes (wrappers) by id, their
    /// dock panes (shown, closed, on top, titled), the undo descriptions of the commands it sends,
    /// and the loading of the first data items into the panes that show one.
    /// </summary>
    public interface IPLMgrUtilities
    {
        /// <summary>The panes by id.</summary>
        Dictionary<QualAppUIComponents, IUIWrapper> IUIWrappers { get; }

        /// <summary>Shows (and activates) or closes a pane.</summary>
        void AdjustOurPane(IUIWrapper wrapper, bool show, bool activate);

        /// <summary>Whether a pane is shown.</summary>
        bool IsOurPaneOpen(IUIWrapper wrapper);

        /// <summary>Whether a pane is shown and the selected tab of its group.</summary>
        bool IsOurPaneOnTop(IUIWrapper wrapper);

        /// <summary>Titles a pane with its name and the title of the data it shows.</summary>
        void SetTitleOnWindowPane(IUIWrapper wrapper);

        /// <summary>The pane of an id (null when none).</summary>
        IUIWrapper FindWrapperFrom_UIComponentId(QualAppUIComponents id);

        /// <summary>The pane whose control raised an event (null when none).</summary>
        IUIWrapper FindWrapperFrom_Sender(object sender);

        /// <summary>The id of the pane whose control raised an event (None when none).</summary>
        QualAppUIComponents FindUIComponentFrom_Sender(object sender);

        /// <summary>Closes every pane.</summary>
        void CloseAllUIComponents();

        /// <summary>Keeps the properties of every pane in the window layout.</summary>
        void SavePropertiesForAllUIComponents();

        /// <summary>Creates and fills the controls of the panes the window layout shows.</summary>
        void CreateComponentsForOpenWindows(bool initializingProgram);

        /// <summary>The undo description of a command that sets parameter sets.</summary>
        string FormatDescription_CmdSetParams(params IParameterSet[] parameterSets);

        /// <summary>The undo description of a command that switches a mode on or off.</summary>
        string FormatDescription_ChangingMode(string modeText, bool switchedOn);
    }

    /// <summary>
    /// The presentation layer's utilities (see <see cref="IPLMgrUtilities"/>).
    /// </summary>
    public class PLMgrUtilities : IPLMgrUtilities
    {
        private readonly UltraToolbarsManager m_toolbarsManager;
        private readonly UltraDockManager m_dockManager;
        private readonly Dictionary<QualAppUIComponents, IUIWrapper> m_wrappers = new Dictionary<QualAppUIComponents, IUIWrapper>();

        /// <summary>The utilities of a window's main toolbars and dock manager.</summary>
        public PLMgrUtilities(UltraToolbarsManager toolbarsManager, UltraDockManager dockManager)
        {
            m_toolbarsManager = toolbarsManager;
            m_dockManager = dockManager;
        }

        public Dictionary<QualAppUIComponents, IUIWrapper> IUIWrappers
        {
            get { return m_wrappers; }
        }

        public void AdjustOurPane(IUIWrapper wrapper, bool show, bool activate)
        {
            DockableControlPane pane = m_dockManager.PaneFromControl(wrapper.Panel);
            if (pane == null)
            {
                return;
            }

            if (show)
            {
                pane.Closed = false;
                if (activate)
                {
                    pane.Activate();
                }
            }
            else
            {
                pane.Close();
            }
        }

        public bool IsOurPaneOpen(IUIWrapper wrapper)
        {
            DockableControlPane pane = m_dockManager.PaneFromControl(wrapper.Panel);
            return pane != null && !pane.Closed;
        }

        public bool IsOurPaneOnTop(IUIWrapper wrapper)
        {
            DockableControlPane pane = m_dockManager.PaneFromControl(wrapper.Panel);
            if (pane == null || pane.Closed)
            {
                return false;
            }

            DockableGroupPane group = pane.Parent;
            if (group == null || group.ChildPaneStyle != ChildPaneStyle.TabGroup)
            {
                return true;
            }

            int index = 0;
            foreach (DockablePaneBase child in group.Panes)
            {
                if (object.ReferenceEquals(child, pane))
                {
                    return index == group.SelectedTabIndex;
                }
                if (!child.Closed)
                {
                    index++;
                }
            }
            return false;
        }

        public void SetTitleOnWindowPane(IUIWrapper wrapper)
        {
            DockableControlPane pane = m_dockManager.PaneFromControl(wrapper.Panel);
            if (pane == null)
            {
                return;
            }

            string title = wrapper.Title;
            IUIUpdateDisplay display = wrapper.Exists ? wrapper.IUIUpdateDisplay : null;
            string dataTitle = display == null ? null : display.GetTitle();
            if (!string.IsNullOrEmpty(dataTitle))
            {
                title = title + ": " + dataTitle;
            }
            pane.Text = title;
            pane.TextTab = wrapper.Title;
        }

        public IUIWrapper FindWrapperFrom_UIComponentId(QualAppUIComponents id)
        {
            IUIWrapper wrapper;
            return m_wrappers.TryGetValue(id, out wrapper) ? wrapper : null;
        }

        public IUIWrapper FindWrapperFrom_Sender(object sender)
        {
            foreach (IUIWrapper wrapper in m_wrappers.Values)
            {
                if (wrapper.MatchSenderObject(sender))
                {
                    return wrapper;
                }
            }
            return null;
        }

        public QualAppUIComponents FindUIComponentFrom_Sender(object sender)
        {
            IUIWrapper wrapper = FindWrapperFrom_Sender(sender);
            return wrapper == null ? QualAppUIComponents.None : wrapper.Id;
        }

        public void CloseAllUIComponents()
        {
            foreach (IUIWrapper wrapper in m_wrappers.Values)
            {
                if (wrapper.Exists || IsOurPaneOpen(wrapper))
                {
                    if (wrapper.MenuItemCloseDelegate != null)
                    {
                        wrapper.MenuItemCloseDelegate(true, true, wrapper);
                    }
                    else
                    {
                        AdjustOurPane(wrapper, false, false);
                    }
                }
            }
        }

        public void SavePropertiesForAllUIComponents()
        {
            foreach (IUIWrapper wrapper in m_wrappers.Values)
            {
                if (wrapper.Exists && wrapper.MenuItemCloseDelegate != null)
                {
                    wrapper.MenuItemCloseDelegate(false, true, wrapper);
                }
            }
        }

        /// <summary>
        /// Shows the panes the window layout shows (creating and filling their controls) and removes
        /// the controls of the panes it closes.
        /// </summary>
        public void CreateComponentsForOpenWindows(bool initializingProgram)
        {
            foreach (IUIWrapper wrapper in new List<IUIWrapper>(m_wrappers.Values))
            {
                if (IsOurPaneOpen(wrapper))
                {
                    if (wrapper.MenuItemShowToolDelegate != null)
                    {
                        wrapper.MenuItemShowToolDelegate(true, false, true, true, initializingProgram);
                    }
                    else if (wrapper.MenuItemShowDelegate != null)
                    {
                        wrapper.MenuItemShowDelegate(true, false, true, true);
                    }
                }
                else if (wrapper.Exists && wrapper.MenuItemCloseDelegate != null)
                {
                    wrapper.MenuItemCloseDelegate(true, false, wrapper);
                }
            }
        }

        public string FormatDescription_CmdSetParams(params IParameterSet[] parameterSets)
        {
            StringBuilder names = new StringBuilder();
            foreach (IParameterSet parameterSet in parameterSets)
            {
                if (parameterSet == null)
                {
                    continue;
                }
                if (names.Length > 0)
                {
                    names.Append(Properties.Resources.String_SemicolanSpace);
                }
                names.Append(string.IsNullOrEmpty(parameterSet.DisplayName) ? parameterSet.UsageKey : parameterSet.DisplayName);
            }
            return string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Cmd_ChangeParameters, names.ToString());
        }

        public string FormatDescription_ChangingMode(string modeText, bool switchedOn)
        {
            return string.Format(CultureInfo.CurrentUICulture,
                switchedOn ? Properties.Resources.String_SpaceOn : Properties.Resources.String_SpaceOff, modeText);
        }

        #region Loading the first data items into a pane

        /// <summary>
        /// Shows the first item in a pane of one item (the pane is emptied when there is none);
        /// always reloads, so the report's single item changes need not be replayed.
        /// </summary>
        public static bool LoadFirstIntoWindow(IDataItem[] items, bool initiatedHere, IUIUpdateDisplay display)
        {
            display.Reset();
            if (items != null && items.Length > 0)
            {
                display.AddItem(items[0], initiatedHere);
            }
            return true;
        }

        /// <summary>Shows the first item in a table and the second in its sibling table.</summary>
        public static bool LoadFirstIntoTable(IDataItem[] items, bool initiatedHereW1, bool initiatedHereW2,
            IUIUpdateDisplay display1, IUIUpdateDisplay display2)
        {
            display1.Reset();
            if (items != null && items.Length > 0)
            {
                display1.AddItem(items[0], initiatedHereW1);
            }

            if (display2 != null)
            {
                display2.Reset();
                if (items != null && items.Length > 1)
                {
                    display2.AddItem(items[1], initiatedHereW2);
                }
            }
            return true;
        }

        /// <summary>Shows the first sequence.</summary>
        public static bool LoadFirstIntoSequence(IDataItem[] items, bool initiatedHere, IUIUpdateDisplay display)
        {
            display.Reset();
            if (items != null && items.Length > 0)
            {
                // A sequence pane takes the item it is handed as its first state (Init).
                display.UpdateItem(new QualPlotDataActionItem(items[0], DataAction.Init), initiatedHere);
            }
            return true;
        }

        /// <summary>Shows the structure of the first compound.</summary>
        public static bool LoadFirstIntoStructure(IDataItem[] items, bool initiatedHere, IUIUpdateDisplay display)
        {
            return LoadFirstIntoWindow(items, initiatedHere, display);
        }

        /// <summary>Shows the first two items (a compound and its spectrum) in a qualitative plot.</summary>
        public static bool LoadFirstTwoIntoQualPlot(IDataItem[] items, bool initiatedHere, IUIUpdateDisplay display)
        {
            display.Reset();
            if (items != null)
            {
                for (int index = 0; index < items.Length && index < 2; index++)
                {
                    display.AddItem(items[index], initiatedHere);
                }
            }
            return true;
        }

        /// <summary>Shows every item in a plot.</summary>
        public static bool LoadAllIntoComparePlot(IDataItem[] items, bool initiatedHere, IUIUpdateDisplay display)
        {
            display.Reset();
            if (items != null)
            {
                foreach (IDataItem item in items)
                {
                    display.AddItem(item, initiatedHere);
                }
            }
            return true;
        }

        /// <summary>Shows every sequence.</summary>
        public static bool LoadAllIntoCompareSequence(IDataItem[] items, bool initiatedHere, IUIUpdateDisplay display)
        {
            return LoadAllIntoComparePlot(items, initiatedHere, display);
        }

        #endregion

        #region Parameter sets of the settings nodes

        /// <summary>
        /// The report command parameter set of a usage key among the parameter sets of a settings
        /// node (null when the node holds none).
        /// </summary>
        public static IPSetReportCommand PullOutPSetReportCommand(IDataItem settingsNode, string usageKey)
        {
            return PullOutPSet(settingsNode, usageKey) as IPSetReportCommand;
        }

        /// <summary>The plot report parameter set of a usage key among the parameter sets of a settings node.</summary>
        public static IPSetPlotReportSettings PullOutPSetPlotReport(IDataItem settingsNode, string usageKey)
        {
            return PullOutPSet(settingsNode, usageKey) as IPSetPlotReportSettings;
        }

        private static IParameterSet PullOutPSet(IDataItem settingsNode, string usageKey)
        {
            ISettingsEditorItem settingsItem = settingsNode == null ? null : settingsNode.DataObj as ISettingsEditorItem;
            if (settingsItem == null || settingsItem.PSets == null)
            {
                return null;
            }

            foreach (PSetReferences references in settingsItem.PSets)
            {
                if (references.CurrentPSet != null && references.CurrentPSet.UsageKey == usageKey)
                {
                    return references.CurrentPSet;
                }
            }
            return null;
        }

        #endregion
    }
}
