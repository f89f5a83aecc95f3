using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A parameter panel: it edits the current parameter sets of the <see cref="PSetReferences"/>
    /// it is given and compares them with the original ones. Host dialogs and the settings editor
    /// create panels by class name and talk to them through this interface.
    /// </summary>
    public interface IParamControl
    {
        /// <summary>Validates the control that has the focus (so its typed text reaches the parameter set).</summary>
        void ForceValidation();

        /// <summary>Why the current parameter sets are invalid (empty when they are valid).</summary>
        string ErrorMessage { get; }

        /// <summary>True when every current parameter set the panel edits is valid.</summary>
        bool IsCurrentSetValid();

        /// <summary>True when every current parameter set equals its original.</summary>
        bool AreParameterSetsEqual();

        /// <summary>Whether the panel shows its error, warning and change icons.</summary>
        bool ShowErrorProviderIcons { get; set; }

        /// <summary>Sets the current parameter sets to their defaults and shows them.</summary>
        void Default();

        /// <summary>Copies the original parameter sets into the current ones and shows them.</summary>
        void Reset();

        /// <summary>The original parameter set (panels that edit one set).</summary>
        IParameterSet OriginalParameterSet { get; set; }

        /// <summary>The current parameter set (panels that edit one set).</summary>
        IParameterSet CurrentParameterSet { get; set; }

        /// <summary>The original/current pairs the panel edits; setting them shows their values.</summary>
        PSetReferences[] ParameterSets { get; set; }

        /// <summary>Raised while the user types, before the typed value reaches the parameter set.</summary>
        event ParamControlPartialDataEventHandler PartialDataChangeEvent;
    }

    /// <summary>Receives a panel's partial (typed, not yet validated) data changes.</summary>
    public delegate void ParamControlPartialDataEventHandler(object sender, EventArgs e);

    /// <summary>
    /// A panel that shows error, warning and change icons; hosts show the most severe message on
    /// the panel's tab.
    /// </summary>
    public interface IIndicatorIcon
    {
        /// <summary>Raised when one of the messages changes.</summary>
        event EventHandler IndicatorIconChangeEvent;

        /// <summary>The error message (empty when none).</summary>
        string ErrorMessage { get; }

        /// <summary>The warning message (empty when none).</summary>
        string WarningMessage { get; }

        /// <summary>The change message (empty when nothing changed).</summary>
        string ChangeMessage { get; }
    }

    /// <summary>Buttons and commands a host passes to a panel or a panel raises to its host.</summary>
    public enum ParamControlButtons
    {
        None,
        Run,
        /// <summary>The Run press as the window's settings handler reads it (runs the run list's operation).</summary>
        Apply = Run,
        /// <summary>The Run press of the method editor's toolbar (runs the run list's operation).</summary>
        RunOperations = Run,
        Save,
        SaveAs,
        Reset,
        Defaults,
        New,
        Open,
        Edit,
        /// <summary>The Sequences tab's Edit as the window reads it (shows the sequence editor with the highlighted sequence).</summary>
        FwdSearch = Edit,
        Import,
        /// <summary>The import a host asks of the settings editor's shown panel (the editor hands it on as Next).</summary>
        Next = Import,
        Select,
        SelectionChanged,
        Cut,
        Copy,
        Paste,
        Digest,
        ExcludeMasses,
        RevSearch,
    }

    /// <summary>A button a panel raised.</summary>
    public class ParamControlButtonPressEventArgs : EventArgs
    {
        /// <summary>The button.</summary>
        public ParamControlButtons button;

        public ParamControlButtonPressEventArgs(ParamControlButtons button)
        {
            this.button = button;
        }

        /// <summary>The button.</summary>
        public ParamControlButtons Button
        {
            get { return button; }
        }
    }

    /// <summary>Receives the buttons a panel raises.</summary>
    public delegate void ParamControlButtonPressEventHandler(object sender, ParamControlButtonPressEventArgs e);

    /// <summary>
    /// What every parameter panel offers its host besides <see cref="IParamControl"/>: a say in
    /// closing the dialog, the state of the host's buttons, the rows the user highlighted.
    /// </summary>
    public interface ICommonBaseParamControl
    {
        /// <summary>False keeps the host dialog open when OK is pressed.</summary>
        bool ContinueOKButtonPress();

        /// <summary>Whether the panel enables a host button.</summary>
        bool ButtonEnabled(ParamControlButtons button);

        bool HasHighlightedData();

        /// <summary>Indexes of the highlighted rows (empty when none).</summary>
        int[] HighlightedData();

        /// <summary>A host button (or menu command) was pressed for the panel.</summary>
        void ProcessExternalButtonPress(ParamControlButtons button);

        /// <summary>Shows the parameter sets' values again.</summary>
        void RefreshUI();

        /// <summary>Raised when the panel asks its host to run a button.</summary>
        event ParamControlButtonPressEventHandler ButtonPressEvent;
    }

    /// <summary>
    /// One settings dialog of the program's configuration: its panels (by class name), the
    /// parameter sets they edit, help ids and buttons.
    /// </summary>
    public interface ISettingsEditorItem
    {
        string SettingsEditorKey { get; }

        string ParentSettingsEditorKey { get; }

        string DisplayName { get; }

        string DisplayNameResourceKey { get; }

        string TitleName { get; }

        bool ShowInMenus { get; }

        string ShowOnlyInThisMenu { get; }

        DialogButtons ShowButtons { get; }

        bool IsChild { get; }

        bool RunButtonOperationDefined { get; }

        string[] RunButtonNames { get; }

        /// <summary>Help id of each panel.</summary>
        string[] HelpStrings { get; }

        /// <summary>Full class names of the panels.</summary>
        string[] UIParamControlClassNames { get; }

        /// <summary>Tab caption of each panel.</summary>
        string[] UIParamControlClassDisplayNames { get; }

        /// <summary>All parameter sets of the dialog.</summary>
        PSetReferences[] PSets { get; }

        /// <summary>The parameter sets of each panel, in its key order.</summary>
        List<List<PSetReferences>> PSetSortedLists { get; }

        /// <summary>The parameter set keys of each panel.</summary>
        List<List<string>> PSetUseKeyNameLists { get; }

        /// <summary>Whether OK may close the dialog while a parameter set is invalid.</summary>
        bool AllowInvalidPSetInDialogBoxes { get; }
    }

    /// <summary>A button pressed in (or for) a settings dialog.</summary>
    public class UISettingsButtonPressEventArgs : EventArgs
    {
        private readonly ISettingsEditorItem m_settingsEditorItem;
        private readonly ParamControlButtons m_button;

        public UISettingsButtonPressEventArgs(ISettingsEditorItem settingsEditorItem, ParamControlButtons button)
        {
            m_settingsEditorItem = settingsEditorItem;
            m_button = button;
        }

        /// <summary>The dialog the button belongs to (null for a menu command).</summary>
        public ISettingsEditorItem SettingsEditorItem
        {
            get { return m_settingsEditorItem; }
        }

        public ParamControlButtons Button
        {
            get { return m_button; }
        }
    }

    /// <summary>Receives the buttons pressed in a settings dialog.</summary>
    public delegate void UISettingsButtonPressEventHandler(object sender, UISettingsButtonPressEventArgs e);

    /// <summary>A class a configuration names (a panel, a dialog entry) could not be found or made.</summary>
    [Serializable]
    public class MissingAttributeException : Exception
    {
        public MissingAttributeException(string source, string attribute)
            : base(string.Format("{0}: {1} is missing or could not be created.", source, attribute))
        {
        }
    }
}
