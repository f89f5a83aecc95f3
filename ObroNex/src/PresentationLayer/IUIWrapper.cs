namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>Shows (or brings forward) a pane: the window's XxxMenuItem_Show handler.</summary>
    public delegate void MenuItemShowDelegate(bool show, bool activate, bool loadData, bool setProperties);

    /// <summary>Shows a tool pane (the calculators), telling whether the program is starting.</summary>
    public delegate void MenuItemShowToolDelegate(bool show, bool activate, bool loadData, bool setProperties, bool initializingProgram);

    /// <summary>Closes a pane and/or saves its properties: the window's MenuItem_Close handler.</summary>
    public delegate void MenuItemCloseDelegate(bool close, bool saveProperties, IUIWrapper wrapper);

    /// <summary>The data items a pane shows, queried from the application layer.</summary>
    public delegate IDataItem[] DataItemQueryRunDelegate();

    /// <summary>
    /// One pane of the main window: the panel that hosts it, the control that shows its data (created
    /// on demand), the interfaces the window talks to that control through, the data items it shows
    /// and the action items of the last application layer report that concern it.
    /// </summary>
    public interface IUIWrapper
    {
        /// <summary>The pane's id (its dock pane's and menus' tag).</summary>
        QualAppUIComponents Id { get; }

        /// <summary>Whether the pane's control is created.</summary>
        bool Exists { get; }

        /// <summary>The panel that hosts the pane's control in the dock manager.</summary>
        Panel Panel { get; }

        /// <summary>The pane's name.</summary>
        string Title { get; }

        /// <summary>The help topic of the pane.</summary>
        QualHelpIds QualHelpIds { get; }

        /// <summary>How the pane takes the data items of a report.</summary>
        DisplayCategory DisplayCategory { get; }

        /// <summary>The state button of the View menu that shows the pane (empty when none).</summary>
        string DisplayMenuKey { get; }

        /// <summary>The keys of the context menus the pane opens.</summary>
        List<string> PopupMenuKeys { get; }

        /// <summary>The parameter of the window layout that keeps the pane's table layout (tables only).</summary>
        string PSetParamKey_TableLayout { get; }

        /// <summary>Whether the pane opens by itself when data for it arrives.</summary>
        bool AutoShowSupported { get; }

        /// <summary>Whether the last report holds data that opens the pane.</summary>
        bool AutoShowDetected { get; }

        /// <summary>The pane whose first data item this pane shows the second of (null when none).</summary>
        IUIWrapper SiblingToDisplayFirstDataItem { get; }

        /// <summary>The pane that shows the second data item of this pane's items (null when none).</summary>
        IUIWrapper SiblingToDisplaySecondDataItem { get; }

        /// <summary>What the window keeps with the pane (the recalibration pane's data item).</summary>
        object Tag { get; set; }

        MenuItemShowDelegate MenuItemShowDelegate { get; set; }

        MenuItemShowToolDelegate MenuItemShowToolDelegate { get; set; }

        MenuItemCloseDelegate MenuItemCloseDelegate { get; set; }

        DataItemQueryRunDelegate DataItemQueryRunDelegate { get; set; }

        /// <summary>Creates the control when it does not exist; true when it was created.</summary>
        bool Create(HelpProvider helpProvider);

        /// <summary>Removes the control.</summary>
        void Destroy();

        /// <summary>Hands a new control every data item the pane shows.</summary>
        void FillNewControl();

        /// <summary>Sets the control's properties from the window layout.</summary>
        void LoadProperties(IPLState plState);

        /// <summary>Keeps the control's properties in the window layout.</summary>
        void SaveProperties(IPLState plState);

        /// <summary>Sets the properties kept while the control was destroyed.</summary>
        void LoadInMemoryProperties();

        /// <summary>Keeps properties that the window layout does not hold while the control is destroyed.</summary>
        void SaveInMemoryProperties();

        /// <summary>Whether an event's sender is the pane's control (or a part of it).</summary>
        bool MatchSenderObject(object sender);

        void ClearActionItemList();

        void AddActionItem(IActionItem actionItem);

        /// <summary>Keeps the action items of a report that concern the pane.</summary>
        void AddActionItems(ActionItemCollection actionItems);

        /// <summary>The action items of the last report that concern the pane.</summary>
        List<IActionItem> ActionItemList();

        IUIUpdateDisplay IUIUpdateDisplay { get; }

        IUIGraphicsDisplay IUIGraphicsDisplay { get; }

        IUIPlotAnnotations IUIPlotAnnotations { get; }

        IQualPlotControlBase IQualPlotControlBase { get; }

        IQualPlotControl IQualPlotControl { get; }

        IUITableDisplay IUITableDisplay { get; }

        IUINestedTableDisplay IUINestedTableDisplay { get; }

        IUIBoundTableDisplay IUIBoundTableDisplay { get; }

        IUIFormulaResultsDisplay IUIFormulaResultsDisplay { get; }

        IUICompoundTableNavigation IUICompoundTableNavigation { get; }

        IUISequenceDisplay IUISequenceDisplay { get; }

        IUICompareSequenceDisplay IUICompareSequenceDisplay { get; }

        IQualComparePlotControl IQualComparePlotControl { get; }

        IUISequenceTableDisplay IUISequenceTableDisplay { get; }

        IUIStructureDisplay IUIStructureDisplay { get; }

        IUIToolDisplay IUIToolDisplay { get; }

        IUISettingsDisplay IUISettingsDisplay { get; }

        IUIViewDisplay IUIViewDisplay { get; }

        IUIPluginControl IUIPluginControl { get; }

        IRecalibrationUI IRecalibrationUI { get; }
    }
}
