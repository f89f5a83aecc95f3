/*
 * Builds a TallalorDialog from the caller's options and returns it through its interface without
 * showing it, leaving display and disposal to the caller. The dialog is also set to show no icon
 * and stay off the taskbar.
 */
using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public static class QualFileDialogHelper
    {

        public static ITallalorFileSelectionDialog CreateFileDialogAndSetParameters(
           bool AllowMultiSelect, string helpFile, string helpId, string dialogTitle, DialogMode dialogMode,
           string initialDirectory, bool showSampleInfo, IFileFilter iFileFilter
            )
        {
            ITallalorFileSelectionDialog iFSD = new TallalorDialog();

            iFSD.AllowMultiSelect = AllowMultiSelect;
            iFSD.HelpFile = helpFile;
            iFSD.HelpId = helpId;
            iFSD.DialogTitle = dialogTitle;
            iFSD.OpenOrSave = dialogMode;
            iFSD.InitialDirectory = initialDirectory;
            iFSD.ShowSampleInformation = showSampleInfo;
            // The filter plug-in and every other property are set before Initialize is called, and
            // Initialize gets the same mode that is stored in OpenOrSave.
            iFSD.AppPlugIn = iFileFilter;
            iFSD.Initialize(dialogMode);
            ((System.Windows.Forms.Form)iFSD).ShowIcon = false;
            ((System.Windows.Forms.Form)iFSD).ShowInTaskbar = false;
            ((System.Windows.Forms.Form)iFSD).BringToFront();
            // The casts above only succeed because the dialog is created as a TallalorDialog,
            // which must be a Form.
            return iFSD;
        }
    }
}
