// Stand-in for the outside file selection dialog library: the contracts between the dialog and the
// plug-ins its callers hand it (filter, default behaviour, options panel) and the dialog's settings.
namespace Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog
{
    /// <summary>What the dialog is opened for.</summary>
    public enum DialogMode
    {
        /// <summary>Pick one or more existing entries.</summary>
        Open,
        /// <summary>Pick existing entries; the older spelling of <see cref="Open"/>.</summary>
        AgtFileAndDirectorySelectionDialogModeOpen = Open,
        /// <summary>Pick an existing entry or type a new name.</summary>
        Save,
        /// <summary>Pick exactly one existing entry.</summary>
        LoadOne,
    }

    /// <summary>Chooses the entries of a folder the dialog offers for selection.</summary>
    public interface IFileFilter
    {
        /// <summary>Full paths of the entries (files or folders) in the folder that match the filter.</summary>
        string[] GetFilteredFiles(string baseDirPath);

        /// <summary>Text shown in the file types box.</summary>
        string FilterString { get; }
    }

    /// <summary>Default extension and preselection of a dialog plug-in.</summary>
    public interface IDefaultBehaviour
    {
        /// <summary>Extension (with its dot) added to a typed name that has none.</summary>
        string DefaultExtension { get; }

        /// <summary>Names to preselect, relative to the folder returned in initialDirectory.</summary>
        string[] GetFilesForSelection(out string initialDirectory);
    }

    /// <summary>An options panel the dialog shows beside the entries.</summary>
    public interface IOptionsControl
    {
        /// <summary>Sets the panel up when the dialog is initialized.</summary>
        void Initialize();

        /// <summary>Called when the dialog is shown.</summary>
        void Load();

        /// <summary>Called with the full paths of the entries whenever the selection changes.</summary>
        void LoadFileOptions(string[] selectedFilePaths);

        /// <summary>False keeps the dialog open when the user accepts.</summary>
        bool Validate();

        /// <summary>Called when the user accepts.</summary>
        void Save();

        /// <summary>Path of the options file, if the panel keeps one.</summary>
        string OptionsFilePath { get; }
    }

    /// <summary>The settings and result of the file selection dialog.</summary>
    public interface ITallalorFileSelectionDialog
    {
        bool AllowMultiSelect { get; set; }
        string HelpFile { get; set; }
        string HelpId { get; set; }
        string DialogTitle { get; set; }
        DialogMode OpenOrSave { get; set; }
        string InitialDirectory { get; set; }
        bool ShowSampleInformation { get; set; }

        /// <summary>The caller's filter; when it is also a control implementing <see cref="IOptionsControl"/>
        /// it is shown as the options panel, and when it implements <see cref="IDefaultBehaviour"/> it
        /// gives the default extension and the preselected entries.</summary>
        IFileFilter AppPlugIn { get; set; }

        /// <summary>Applies the settings for the given mode; call after setting the others.</summary>
        void Initialize(DialogMode dialogMode);

        /// <summary>Shows the dialog modally; true when the user accepted a selection.</summary>
        bool ShowDialog();

        /// <summary>Full paths of the accepted entries.</summary>
        string[] SelectedFilePaths { get; }
    }
}
