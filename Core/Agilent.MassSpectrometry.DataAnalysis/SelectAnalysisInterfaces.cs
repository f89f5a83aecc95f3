using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A dialog or list where the user picks analyses (data files) among those open.</summary>
    public interface ISelectAnalysis
    {
        /// <summary>The analyses offered.</summary>
        IDataItem[] AnalysisFiles { set; }

        /// <summary>The analyses selected when the dialog opens.</summary>
        IDataItem[] HighlightFiles { set; }

        /// <summary>The analyses the user selected.</summary>
        IDataItem[] SelectedFiles { get; }

        event SelectionChangeEventHandler SelectionChangeEvent;
    }

    /// <summary>The analyses selected now.</summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        private readonly IDataItem[] m_selectedItems;

        public SelectionChangedEventArgs(IDataItem[] selectedItems)
        {
            m_selectedItems = selectedItems;
        }

        public IDataItem[] SelectedItems
        {
            get { return m_selectedItems; }
        }
    }

    public delegate void SelectionChangeEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>What the select analysis dialog is opened for (it sets its title and buttons).</summary>
    public enum SelectAnalysisTarget
    {
        AnalysisFile,
        Analysis_Chromatograms,
        CalibrationFile,
        CheckCalibrationFile,
        ClearRecal,
        Close,
        CorrelateChromatograms,
        ExtractSpectrum,
        MatchSequences,
        SaveCal,
        SecondaryCalFile,
        SelectAnalysisRefreshTarget,
        SelectAnalysisSaveTarget,
        eAction,
        eClear,
        eDeleteCompounds,
        eExit,
        eExport,
        eExtractDefinedChroms,
        // The window opens the dialog under this name to extract the user-defined (or highlighted) chromatograms.
        ExtractUserDefinedChr = eExtractDefinedChroms,
        eFindPeaks,
        eImportSpectrum,
        eMatchSequence,
        eMethodSave,
        ePerform,
        eReload,
        eSave,
        // The names the main window's find compounds handlers give the dialog: one value each.
        Qualitative_FindCompounds = ePerform,
        Qualitative_ClearFindCompoundsResults = eClear,
    }

    /// <summary>
    /// A print or export dialog (or panel): which of its options it shows. Setting one raises
    /// <see cref="DisplaySettingsChangeEvent"/>.
    /// </summary>
    public interface IPrintExportOptions
    {
        bool ShowOnlyVisibleColumnsCheckBox { get; set; }

        bool ShowCheckmarkBox { get; set; }

        bool ShowOnlyHighlightedCheckBox { get; set; }

        bool ShowPeakLimitControl { get; set; }

        bool ShowPrintPreview { get; set; }

        /// <summary>Whether the rows of a table (rather than a plot) are printed or exported.</summary>
        bool UsingRowData { get; set; }

        event DisplaySettingsChangedEventHandler DisplaySettingsChangeEvent;
    }

    /// <summary>Receives the changes of the options a print or export dialog shows.</summary>
    public delegate void DisplaySettingsChangedEventHandler(object sender, EventArgs e);
}
