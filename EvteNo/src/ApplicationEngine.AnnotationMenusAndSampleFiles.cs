/*
 * Handles annotation actions from plot context menus, and opening or closing sample files, for the
 * presentation layer. Each menu action has two overloads: one finds the target UI wrapper and data
 * item from the tag on the owning menu, and the other gets the wrapper directly and uses the
 * single highlighted data item. Both overloads go to add, select, delete or edit calls on the
 * wrapper's plot annotations. Deletions then call UpdateAnnotation, and edits send a
 * change-annotation command to the application layer. Opening a sample file loads compare results,
 * highlights the first compare table if needed, then extracts the compound compare results.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis.CommandFramework;
using Agilent.MassSpectrometry.DataAnalysis.Errors;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class ApplicationEngine
    {
#region Edit Annotations
        /// <summary>
        /// Opens a properties dialog for the plot's selected annotations and commits the result
        /// when the user presses OK; with a null interface, a null data item or an empty selection
        /// it returns without showing anything.
        /// </summary>
        private void EditAnnotation(IUIPlotAnnotations iuiPlotAnnotations, IDataItem plotDataItem)
        {
            if (null == iuiPlotAnnotations)
                return;
            if (null == plotDataItem)
                return;

            IAnnotation[] annotations = iuiPlotAnnotations.GetSelectedAnnotations();
            if (null == annotations || 0 == annotations.Length)
                return;

            bool hasDlgReturnedOK = false;
            DataUnit axisUnit = DataUnit.Unknown;

            // The plot data item's DataObj must be an IXYData here; its X unit is handed to the
            // dialog.
            axisUnit = (plotDataItem.DataObj as IXYData).DataUnits.XUnit;

            IAnnotation mergedAnnotations = null;
            // A single selection is edited as is; two or more selected annotations are merged into
            // one so a single dialog can edit them together.
            if (1 == annotations.Length)
                mergedAnnotations = annotations[0];
            else
            {
                mergedAnnotations = iuiPlotAnnotations.MergeSelectedAnnotations();
            }

            IDataItem currentSettingsNode = null;
            // The settings editor node is picked by annotation kind; any kind other than text,
            // image or delta mass caliper returns with no dialog and no command.
            if (mergedAnnotations is TextAnnotation)
                currentSettingsNode = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(Qualitative.PLState.KeyTextAnnotationSettings);
            else if (mergedAnnotations is ImageAnnotation)
                currentSettingsNode = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(Qualitative.PLState.KeyImageAnnotationSettings);
            else if (mergedAnnotations is DeltaMassCaliper)
                currentSettingsNode =m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(Qualitative.PLState.KeyDeltaMassCaliperSettings);
            else
                return;

            ISettingsEditorItem settingsEditorItem = currentSettingsNode.DataObj as ISettingsEditorItem;
            
            // The dialog gets a clone of the merged annotation as well as the merged annotation
            // itself, plus the last opened image type and folder from the presentation settings,
            // which are written back after OK.
            GenericHostDialog dlgProperties = new GenericHostDialog(settingsEditorItem, m_helpProvider.HelpNamespace, (mergedAnnotations as ICloneable).Clone() as IAnnotation, mergedAnnotations, axisUnit, m_PLState.PSetPresentationLayer.LastOpenedImageType, m_PLState.PSetPresentationLayer.LastUsedImageAnnotationFolder);
            dlgProperties.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
            dlgProperties.ShowInTaskbar = false;

            if (DialogResult.OK == dlgProperties.ShowDialog())
            {
                if (dlgProperties.CurrentAnnotation is GenericAnnotation)
                {
                    bool isGhost = (dlgProperties.CurrentAnnotation as GenericAnnotation).IsGhostAnnotation;
                }
                // The annotation from the dialog replaces the selection and is then cached under
                // its own kind, so each kind keeps its own last edited annotation.
                iuiPlotAnnotations.UpdateSelectedAnnotation(dlgProperties.CurrentAnnotation);
                hasDlgReturnedOK = true;

                if (dlgProperties.CurrentAnnotation is TextAnnotation)
                    iuiPlotAnnotations.CachedTextAnnotation = dlgProperties.CurrentAnnotation;
                else if (dlgProperties.CurrentAnnotation is ImageAnnotation)
                    iuiPlotAnnotations.CachedImageAnnotation = dlgProperties.CurrentAnnotation;
                else if (dlgProperties.CurrentAnnotation is DeltaMassCaliper)
                    iuiPlotAnnotations.CachedDeltaMassCaliper = dlgProperties.CurrentAnnotation;
            }

            // Settings and the command are only touched when the dialog returned OK; Cancel leaves
            // both the presentation settings and the application layer unchanged.
            if (hasDlgReturnedOK)
            {
                m_PLState.PSetPresentationLayer.LastOpenedImageType = dlgProperties.LastOpenedImageType;
                m_PLState.PSetPresentationLayer.LastUsedImageAnnotationFolder = dlgProperties.LastUsedImageAnnotationFolder;
            
                // A new AnnotationList is built from the updated list, and that list is the
                // payload of the change command.
                IAnnotationList annotationList = new AnnotationList(iuiPlotAnnotations.GetUpdatedAnnotationList() as AnnotationList);

                // The command is keyed by the plot data item's ItemID, so the annotation list is
                // stored against that plot.
                CmdChangeAnnotation cmd = new CmdChangeAnnotation(m_appLogic, plotDataItem.ItemID, annotationList);
                SendSynchronouslyToAppLayer(cmd, false);
            }
        }

        /// <summary>
        /// Overloads without a wrapper come from context menus and resolve their target from the
        /// menu tag; overloads with a wrapper use the one highlighted data item.
        /// </summary>
        private void AddImageAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            AddAnnotationMenuItem_Clicked(sender, e, AnnotationCategory.Image);
        }
        private void AddImageAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, IUIWrapper wrapper)
        {
            AddAnnotationMenuItem_Clicked(sender, e, wrapper, AnnotationCategory.Image);
        }
        private void AddTextAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            AddAnnotationMenuItem_Clicked(sender, e, AnnotationCategory.Text);
        }
        private void AddTextAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, IUIWrapper wrapper)
        {
            AddAnnotationMenuItem_Clicked(sender, e, wrapper, AnnotationCategory.Text);
        }
        private void AddAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, AnnotationCategory annotationCategory)
        {
            // The tag on the owning menu carries the UI component id of the wrapper and the
            // context menu event args.
            IUIMenuTag customTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;

            // get the wrapper from the destination UI component id contained in contect menu args:
            IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(customTag.QualAppUIComponents);

            // For plot context menus these args hold the data item the menu was opened on.
            UIDisplayPlotContextMenuEventArgs menuEventArgs = customTag.UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

            AddAnnotation(annotationCategory, wrapper.IUIPlotAnnotations, menuEventArgs.DataItem);
        }

        /// <summary>
        /// The data item can be null when zero or several items are highlighted; it is passed to
        /// AddAnnotation as is.
        /// </summary>
        private void AddAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, IUIWrapper wrapper, AnnotationCategory annotationCategory)
        {
            IDataItem dataItem = IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true);

            AddAnnotation(annotationCategory, wrapper.IUIPlotAnnotations, dataItem);
        }


        /// <summary>
        /// Returns a data item only when exactly one item is both exhibited and highlighted and is
        /// Data or DerivedData; otherwise null. The bool parameter is not read.
        /// </summary>
        private static IDataItem IsOnlyOneDataItemHighlightedInUIComponent(IUIWrapper wrapper, bool ignored)
        {
            IDataItem retElem = null;

            // The wrapper's query delegate supplies the items shown in the UI component.
            IDataItem[] dataItemArr = wrapper.DataItemQueryRunDelegate();
            if (0 != dataItemArr.Length)
            {
                int qualifyingDataItemCount = 0;
                foreach (IDataItem dataItemElem in dataItemArr)
                    if (dataItemElem.DisplayPreferences.Exhibit && dataItemElem.DisplayPreferences.Highlighted)
                        if (   dataItemElem.ItemType == ItemType.Data
                            || dataItemElem.ItemType == ItemType.DerivedData)
                        {
                            // The first match is kept; a second match clears the result and stops
                            // the loop. With three items of which two are exhibited, highlighted
                            // Data, the first sets retElem, the second resets it to null, and null
                            // is returned.
                            if (0 == qualifyingDataItemCount)
                                retElem = dataItemElem;
                            else
                            {
                                retElem = null;
                                break;
                            }
                            ++qualifyingDataItemCount;
                        }
            }

            return retElem;
        }

        /// <summary>
        /// Selects every annotation on the plot of the wrapper found from the menu tag; no command
        /// is sent.
        /// </summary>
        private void SelectAllAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            IUIMenuTag customTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;

            // get the wrapper from the destination UI component id contained in contect menu args:
            IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(customTag.QualAppUIComponents);

            wrapper.IUIPlotAnnotations.SelectAllAnnotations();
        }
        private void SelectAllAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, IUIWrapper wrapper)
        {
            wrapper.IUIPlotAnnotations.SelectAllAnnotations();
        }

        /// <summary>
        /// Deletes the selected annotations on the plot under the context menu, then calls
        /// UpdateAnnotation with that plot's data item.
        /// </summary>
        private void DeleteAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            IUIMenuTag customTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;

            // get the wrapper from the destination UI component id contained in contect menu args:
            IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(customTag.QualAppUIComponents);

            UIDisplayPlotContextMenuEventArgs menuEventArgs = customTag.UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

            // Deletion comes before UpdateAnnotation so the update works on the list without the
            // deleted annotations.
            wrapper.IUIPlotAnnotations.DeleteSelectedAnnotations();
            UpdateAnnotation(wrapper.IUIPlotAnnotations, menuEventArgs.DataItem);
        }

        private void DeleteAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, IUIWrapper wrapper)
        {
            wrapper.IUIPlotAnnotations.DeleteSelectedAnnotations();
            // The data item here comes from the single highlighted item, so it is null when the
            // highlight is not unique.
            UpdateAnnotation(wrapper.IUIPlotAnnotations, IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true));
        }

        /// <summary>
        /// Same order as deleting the selection: all annotations are removed first, then
        /// UpdateAnnotation is called for the menu's data item.
        /// </summary>
        private void DeleteAllAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            IUIMenuTag customTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;

            // get the wrapper from the destination UI component id contained in contect menu args:
            IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(customTag.QualAppUIComponents);

            UIDisplayPlotContextMenuEventArgs menuEventArgs = customTag.UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

            wrapper.IUIPlotAnnotations.DeleteAllAnnotations();
            UpdateAnnotation(wrapper.IUIPlotAnnotations, menuEventArgs.DataItem);
        }
        private void DeleteAllAnnotationMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, IUIWrapper wrapper)
        {
            wrapper.IUIPlotAnnotations.DeleteAllAnnotations();
            UpdateAnnotation(wrapper.IUIPlotAnnotations, IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true));
        }
        /// <summary>
        /// Edits the selected annotations of the plot under the context menu through
        /// EditAnnotation.
        /// </summary>
        private void AnnotationPropertiesMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            IUIMenuTag customTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;

            // get the wrapper from the destination UI component id contained in contect menu args:
            IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(customTag.QualAppUIComponents);

            UIDisplayPlotContextMenuEventArgs menuEventArgs = customTag.UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

            EditAnnotation(wrapper.IUIPlotAnnotations, menuEventArgs.DataItem);
        }
        private void AnnotationPropertiesMenuItem_Clicked(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, IUIWrapper wrapper)
        {
            EditAnnotation(wrapper.IUIPlotAnnotations, IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true));
        }
#endregion Edit Annotations

        /// <summary>
        /// Loads compare results from the given sample file and then shows them. The order matters:
        /// load, highlight the first compare table, then extract results.
        /// </summary>
        internal void OpenSampleFile(string sampleFile)
        {
            CmdLoadCompareResults cmdLCR = new CmdLoadCompareResults(m_appLogic, sampleFile);

            // The load command is sent before the compare table nodes are read, so the tables it
            // creates can be found next.
            SendSynchronouslyToAppLayer(cmdLCR, false);

            IDataItem[] compareTables = m_PLState.WindowNodes_CompareCompoundTable();
            // With no compare table after loading, nothing is highlighted and no results are
            // extracted.
            if (0 == compareTables.Length)
                return;

            // Only the first compare table is highlighted, and only if it is not highlighted
            // already, so no needless highlight command is sent.
            if (!compareTables[0].DisplayPreferences.Highlighted)
            {
                CmdHighlightDataItem cmdHighlightSample = new CmdHighlightDataItem(m_appLogic, compareTables[0].ItemID, null);
                cmdHighlightSample.Description = Properties.Resources.Cmd_ChangeHighlight;

                SendSynchronouslyToAppLayer(cmdHighlightSample, true);
            }

            // Runs after the highlight so that extraction sees the first compare table as
            // highlighted.
            ExtractAndRetrieveCompoundCompareResults();

        }

        /// <summary>
        /// Closes every open file through a single close-all command with a null argument.
        /// </summary>
        internal void CloseCurrentDataFile()
        {
            CmdCloseAllFiles cmdClose = new CmdCloseAllFiles(m_appLogic, null);

            SendSynchronouslyToAppLayer(cmdClose, true);
        }

        /// <summary>
        /// Trace switch named "PresentationLayer" for presentation layer debugging output.
        /// </summary>
        private static System.Diagnostics.TraceSwitch traceSwitch = new System.Diagnostics.TraceSwitch("PresentationLayer", "Presentation Layer debugging");
        /// <summary>
        /// User-facing text for a request made while an earlier one is still pending, with a trace
        /// message for ignoring it and the caption for message boxes.
        /// </summary>
        private static string m_OutstandingError = "This program is busy with a previous request. Please try again later.";
        private static string m_IgnoreRequest = "Ignore request, m_presentationState.MessageOutstanding = true.";
        private static string m_GeneralCaption = "Qualitative Analysis";

    }
}
