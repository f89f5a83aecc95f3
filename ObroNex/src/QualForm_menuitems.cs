using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock ;
using Agilent.MassSpectrometry.DataAnalysis ;
using Infragistics.Win.UltraWinToolbars ;
using Agilent.MassSpectrometry.DataAnalysis.Definitions;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis.BioInformatics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    partial class QualForm
    {
        #region Bio Menu
        /// <summary>
        /// Opens Links dialog when "Bio->Sequence Editor->&Links->Edit" menu item (after "Edit..") is clicked.
        /// </summary>
        private void EditLinksMenuItem_Clicked(Object sender, ToolClickEventArgs e) 
        {
            // The editor and the viewer use different settings keys, so the dialogs for the method
            // sequence and for the applied results sequence keep separate settings.
            LinksMenuItem_Clicked(this.m_sequenceEditorWrapper, PLState.KeySequenceWindowLinks);
        }
        /// <summary>
        /// Opens Links dialog when "Bio->Sequence Window->&Links->Edit" menu item (after "Edit..") is clicked.
        /// </summary>
        private void AppliedLinksMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            LinksMenuItem_Clicked(this.m_sequenceViewerWrapper, PLState.KeySequenceWindowLinksApplied);
        }
        /// <summary>
        /// Opens Links dialog.
        /// </summary>
        private void LinksMenuItem_Clicked(IUIWrapper wrapper, String editorKey)
        {
            if (wrapper == null)
                return;
            if (wrapper.Exists)
            {
                // Retrieve the settings item before mutating content.
                // This ensures that later we can use the technique of
                // latching onto the replaced version.
                wrapper.IUISequenceDisplay.DialogSettingsDataItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(editorKey);
                wrapper.IUISequenceDisplay.Links(BioAnnotationAction.Edit);
            }
        }
        /// <summary>
        /// Opens Chains dialog when "Bio->Sequence Editor->&Chains->Edit" menu item (after "Edit..") is clicked.
        /// </summary>
        private void EditChainsMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            IUIWrapper wrapper = this.m_sequenceEditorWrapper;
            if (wrapper.Exists)
            {
                // Retrieve the settings item before mutating content.
                // This ensures that later we can use the technique of
                // latching onto the replaced version.
                wrapper.IUISequenceDisplay.DialogSettingsDataItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeySequenceWindowChains);
                wrapper.IUISequenceDisplay.Chains(BioAnnotationAction.Edit);
            }
        }
        /// <summary>
        /// Opens Digest Reagents dialog when "Bio->Sequence Editor->Digest Reagents->Edit" menu item (after "Edit..") is clicked.
        /// </summary>
        private void EditDigestReagentsMenuItem_Clicked(Object sender, ToolClickEventArgs e) 
        {
            bool edited = false;
            // The digest table is shown only when the dialog reports an edit. Cancelling leaves
            // the layout unchanged.
            edited = DigestReagentsMenuItem_Clicked(this.m_sequenceEditorWrapper, PLState.KeySequenceWindowDigest, true);
            if (edited)
                DigestTableMenuItem_Show(true, true, true, false);
        }
        /// <summary>
        /// Opens Digest Reagents dialog when "Bio->Sequence Window->&Digest Reagents->Edit" menu item (after "Edit..") is clicked.
        /// </summary>
        private void AppliedDigestReagentsMenuItem_Clicked(Object sender, ToolClickEventArgs e) 
        {
            // The result is ignored for the applied window, so the digest table is never opened
            // from here.
            DigestReagentsMenuItem_Clicked(m_sequenceViewerWrapper, PLState.KeySequenceWindowDigestApplied, false);
        }
        /// <summary>
        /// Opens Digest Reagents dialog.
        /// </summary> 
        private bool DigestReagentsMenuItem_Clicked(IUIWrapper wrapper, String editorKey, bool digestCurrentSequence)
        {
            bool edited = false;
            if ((wrapper != null) && wrapper.Exists)
            {
                // Retrieve the settings item before mutating content.
                // This ensures that later we can use the technique of
                // latching onto the replaced version.
                wrapper.IUISequenceDisplay.DialogSettingsDataItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(editorKey);
                edited = wrapper.IUISequenceDisplay.Digest(BioAnnotationAction.Edit); 
            }
            return edited;
            
        }
        /// <summary>
        /// Opens Peptide Matching Rules dialog when "Bio->Sequence Editor->Peptide Matching Rules->Edit" menu item (after "Edit..") is clicked.
        /// </summary>
        private void EditPeptideMatchingRulesMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            PeptideMatchingRulesMenuItem_Clicked(this.m_sequenceEditorWrapper, PLState.KeySequenceWindowRules);
        }
        /// <summary>
        /// Opens Peptide Matching Rules dialog when "Bio->Sequence Window->Peptide Matching Rules->Edit" menu item (after "Edit..") is clicked.
        /// </summary>
        private void AppliedPeptideMatchingRulesMenuItem_Clicked(Object sender, ToolClickEventArgs e) 
        {
            PeptideMatchingRulesMenuItem_Clicked(m_sequenceViewerWrapper, PLState.KeySequenceWindowRulesApplied);
        }
        /// <summary>
        /// Opens dialog.
        /// </summary>
        private void PeptideMatchingRulesMenuItem_Clicked(IUIWrapper wrapper, String editorKey)
        {
            if (wrapper == null)
                return;
            if (wrapper.Exists)
            {
                // Retrieve the settings item before mutating content.
                // This ensures that later we can use the technique of
                // latching onto the replaced version.
                wrapper.IUISequenceDisplay.DialogSettingsDataItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(editorKey);
                wrapper.IUISequenceDisplay.MatchRules();
            }
        }
        /// <summary>
        /// Opens Sequence Description dialog when "Bio->Sequence Editor->Sequence Description->Edit" menu item (after "Edit..") is clicked.
        /// </summary>
        private void EditSequenceDescriptionMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            SequenceDescriptionMenuItem_Clicked(this.m_sequenceEditorWrapper, PLState.KeySequenceWindowDescription);
        }
        /// <summary>
        /// Opens Sequence Description dialog when "Bio->Sequence Window->Sequence Description->Edit" menu item (after "Edit..") is clicked.
        /// </summary>
        private void AppliedSequenceDescriptionMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            SequenceDescriptionMenuItem_Clicked(m_sequenceViewerWrapper, PLState.KeySequenceWindowDescriptionApplied);
        }
        /// <summary>
        /// Opens Sequence Description dialog.
        /// </summary>
        private void SequenceDescriptionMenuItem_Clicked(IUIWrapper wrapper, String editorKey)
        {
            if (wrapper == null)
                return;
            if (wrapper.Exists)
            {
                // Retrieve the settings item before mutating content.
                // This ensures that later we can use the technique of
                // latching onto the replaced version.
                wrapper.IUISequenceDisplay.DialogSettingsDataItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(editorKey);
                wrapper.IUISequenceDisplay.SequenceDescription();
            }
        }
        /// <summary>
        /// Opens Mass Subsequence Search dialog when "Bio->Sequence Editor->Mass Subsequence Search->Search" menu item (after "Search..") is clicked.
        /// </summary>
        private void SearchForMassSubsequenceMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            string unused;
            IUIMenuTag menuTag;
            QualAppUIComponents id = QualAppUIComponents.None;
            // Only the menu tag is needed here. It names the component when the tool belongs to an
            // owning menu.
            FindKeyAndTagFromToolClickEventArgs(e, out unused, out menuTag);
            IUIWrapper wrapper = null;
            // contextual menu 'OwningMenu' is always null
            if (e.Tool.OwningMenu == null)
            {
                //
                // assume client clicked on the popup menu, search for Active Window wrapper item
                //
                DockableControlPane pane = this.ultraDockManager1.ActivePane;
                if (pane != null)
                {
                    // The pane Tag holds the component id used to find the matching wrapper.
                    id = (QualAppUIComponents)pane.Tag;
                    wrapper = this.m_PLMgrUtilities.FindWrapperFrom_UIComponentId(id);
                }
            }
            else
            {
                wrapper = this.m_PLMgrUtilities.FindWrapperFrom_UIComponentId(menuTag.QualAppUIComponents);
                id = menuTag.QualAppUIComponents;
            }
            // The method sequence grid and the other sequence displays store their Mass
            // Subsequence Search settings under separate keys. Each window therefore keeps its own
            // search settings.
            if (id == QualAppUIComponents.MethodSequenceGrid)
            {
                // Retrieve the Mass Subsequence Search settings item before mutating content.
                // This ensures that later we can use the technique of
                // latching onto the replaced version.
                wrapper.IUISequenceDisplay.DialogSettingsDataItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyMassSubsequenceSearch);
            }
            else if ((wrapper != null) && (wrapper.IUISequenceDisplay != null))
            {
                // Retrieve the Mass Subsequence Search settings item before mutating content.
                // This ensures that later we can use the technique of
                // latching onto the replaced version.
                wrapper.IUISequenceDisplay.DialogSettingsDataItem = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyMassSubsequenceSearch_SequenceViewer);
            }
            // The search dialog opens only for wrappers that expose a sequence display. Other
            // panes are ignored.
            if ((wrapper != null) && (wrapper.IUISequenceDisplay != null))
            {
                wrapper.IUISequenceDisplay.MassSubSequence();
            }
        }
        /// <summary>
        /// "Bio->Sequence Editor->Modifications->Clear" menu item 
        /// </summary>
        private void ClearModificationsMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            IUIWrapper wrapper = this.m_sequenceEditorWrapper;
            if (wrapper.Exists)
            {
                wrapper.IUISequenceDisplay.Modifications(BioAnnotationAction.Clear);
            }
        }
        /// <summary>
        /// "Bio->Sequence Editor->Links->Clear" menu item 
        /// </summary>
        private void ClearLinksMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            IUIWrapper wrapper = this.m_sequenceEditorWrapper;
            if (wrapper.Exists)
            {
                wrapper.IUISequenceDisplay.Links(BioAnnotationAction.Clear);
            }
        }
        /// <summary>
        /// Menu item to clear all sequence annotations (modifications, digests, chains, links)
        /// </summary>
        private void ClearAllSequenceAnnotationsMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            IUIWrapper wrapper = this.m_sequenceEditorWrapper;
            if (wrapper.Exists)
            {
                wrapper.IUISequenceDisplay.Modifications(BioAnnotationAction.Clear);
                // The clears run in this order: modifications, digests, chains, then links. All
                // four run whenever the editor exists.
                wrapper.IUISequenceDisplay.Digest(BioAnnotationAction.Clear);
                wrapper.IUISequenceDisplay.Chains(BioAnnotationAction.Clear);
                wrapper.IUISequenceDisplay.Links(BioAnnotationAction.Clear);
            }
        }
        #endregion

        private void CutMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                QualAppUIComponents id = QualAppUIComponents.None;
                // contextual menu 'OwningMenu' is always null
                // or
                // main menu 'OwningMenu' Key is   'Edit'
                if ((e.Tool.OwningMenu == null) ||
                    ((e.Tool.OwningMenu != null) && (e.Tool.OwningMenu.Key == "Edit")))
                {
                    DockableControlPane pane = this.ultraDockManager1.ActivePane;
                    if (pane == null)
                        return;
                    id = (QualAppUIComponents)pane.Tag;
                    IUIWrapper wrapper = this.m_PLMgrUtilities.FindWrapperFrom_UIComponentId(id);
                    if (wrapper != null && wrapper.Exists)
                    {
                        // The display kinds are tried in a fixed order: settings, then sequence,
                        // then tool panel. A wrapper that exposes more than one is handled by the
                        // first match.
                        if (wrapper.IUISettingsDisplay != null)
                        {
                            UISettingsButtonPressEventArgs args = new UISettingsButtonPressEventArgs(null, ParamControlButtons.Cut);
                            wrapper.IUISettingsDisplay.OnButton_Click(this, args);
                        }
                        else if (wrapper.IUISequenceDisplay != null)
                        {
                            wrapper.IUISequenceDisplay.Cut();
                        }
                        else if (wrapper.IUIToolDisplay != null)
                        {
                            ClipboardTextBoxHelper.ProcessKeyStroke(wrapper.Panel, ParamControlButtons.Cut); 
                        }
                        else
                        {
                            // Panes with none of these displays treat Cut as a delete of their
                            // content.
                            UIComponent_DeleteEvent(wrapper, e);
                        }
                    }
                }
                else
                {
                    // client invoked Sequence Editor's context menu
                    string menuKey = e.Tool.OwningMenu.Key;
                    // Unknown popup menu keys are ignored, so Cut from such a menu does nothing.
                    switch (menuKey)
                    {
                        case "SequenceEditorPopupMenuTool":
                            if (m_sequenceEditorWrapper.Exists)
                                m_sequenceEditorWrapper.IUISequenceDisplay.Cut();
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                // The exception is rethrown after tracing so the caller still sees the original
                // exception and stack trace.
                throw;
            }
            finally
            {
                // The finish trace is written on success and on failure alike, so Start and Finish
                // always pair up.
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void PasteMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                QualAppUIComponents id = QualAppUIComponents.None;
                // contextual menu 'OwningMenu' is always null
                // or
                // main menu 'OwningMenu' Key is   'Edit'
                if ((e.Tool.OwningMenu == null) ||
                    ((e.Tool.OwningMenu != null) && (e.Tool.OwningMenu.Key == "Edit")))
                {
                    DockableControlPane pane = this.ultraDockManager1.ActivePane;
                    if (pane == null)
                        return;
                    id = (QualAppUIComponents)pane.Tag;
                    IUIWrapper wrapper = this.m_PLMgrUtilities.FindWrapperFrom_UIComponentId(id);
                    if (wrapper != null && wrapper.Exists)
                    {
                        if (wrapper.IUISettingsDisplay != null)
                        {
                            UISettingsButtonPressEventArgs args = new UISettingsButtonPressEventArgs(null, ParamControlButtons.Paste);
                            wrapper.IUISettingsDisplay.OnButton_Click(this, args);
                        }
                        else if (wrapper.IUISequenceDisplay != null)
                        {
                            wrapper.IUISequenceDisplay.Paste();
                        }
                        else if (wrapper.IUIToolDisplay != null)
                        {
                            ClipboardTextBoxHelper.ProcessKeyStroke(wrapper.Panel, ParamControlButtons.Paste); 
                        }
                        else
                        {
                            bool spectra = true;
                            bool chromatograms = true;
                            // A chromatogram container pastes only chromatograms and a spectrum
                            // container only spectra. Any other pane pastes both.
                            if (wrapper.Id == QualAppUIComponents.MethodChromatogramContainer) 
                                spectra = false;
                            else if (wrapper.Id == QualAppUIComponents.MethodSpectrumContainer)
                                chromatograms = false;

                            PasteImsData(spectra, chromatograms);
                        }
                    }
                }
                else
                {
                    // client invoked context menu
                    string menuKey = e.Tool.OwningMenu.Key;
                    // Each popup menu pastes only the data type its results window shows, and only
                    // while that window exists.
                    switch (menuKey)
                    {
                        case "SequenceEditorPopupMenuTool":
                            if (m_sequenceEditorWrapper.Exists)
                                m_sequenceEditorWrapper.IUISequenceDisplay.Paste();
                            break;
                        case "ChromResultsPopupMenu":
                            if (m_chromResultsWrapper.Exists)
                                PasteImsData(false, true); // paste of chromatograms only
                            break;
                        case "SpectrumResultsPopupMenuTool":
                            if (m_msResultsWrapper.Exists)
                                PasteImsData(true, false); // paste of spectra only
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void PasteImsData(bool spectra, bool chromatograms)
        {
            CmdPasteIefFromClipboard command = new CmdPasteIefFromClipboard(m_AppManager, spectra, chromatograms);
            // The paste is sent asynchronously, so this handler returns before the clipboard data
            // has been applied.
            this.SendAsyncToAppLayer(command); 
        }

        private void CopyResultSequencetoMethodMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            if (m_sequenceViewerWrapper.Exists &&
                m_sequenceViewerWrapper.IUISequenceDisplay != null &&
                m_sequenceViewerWrapper.IUISequenceDisplay.CurrentSequenceDefinition != null)
            {
                //Copy the sequence from results to method
                int sNumber = 0;
                int chainNumber = 0;
                // Create a new sequence that's the copy of the current sequence being displayed in the sequence viewer.
                IPSetSequenceList sequenceList = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Sequences] as IPSetSequenceList;
                // The number AddNewSequence returns identifies the new copy. It is later turned
                // into the editor's CurrentSequence string with invariant formatting, so 12 always
                // becomes "12" with no group separators whatever the user's culture.
                sNumber = sequenceList.AddNewSequence(m_sequenceViewerWrapper.IUISequenceDisplay.CurrentSequenceDefinition as IPSetSequenceDefinition);
                // Capture the chain before CurrentSequence is set below, because selecting a
                // sequence puts the chain back to 1. The saved value is then restored so the
                // editor shows the chain that was open in the results view.
                chainNumber = m_sequenceViewerWrapper.IUISequenceDisplay.CurrentChain;
                // The whole sequence list is sent as the parameter set, so the command carries
                // every existing sequence plus the new one.
                CmdSetParameters cmd = new CmdSetParameters(m_AppManager, new IParameterSet[] { sequenceList });
                cmd.Description = e.Tool.ToolTipTextResolved;
                // This runs synchronously so the new sequence is in the method before the editor
                // is shown and told to select it. Sent asynchronously, the selection by number
                // could run before the sequence exists.
                this.SendSynchronouslyToAppLayer(cmd);
                this.SequenceEditorMenuItem_Show(true, true, true, false);
                // Setting CurrentSequence also resets the current chain, which is why the chain is
                // reassigned after this line and not before it.
                this.m_sequenceEditorWrapper.IUISequenceDisplay.CurrentSequence = sNumber.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                // When setting the sequence, the chain number goes back to 1.  Since we want this to reference back to what we were looking at in results page,
                // save off the chain number and reset it back.
                this.m_sequenceEditorWrapper.IUISequenceDisplay.CurrentChain = chainNumber;
                // The digest list is refreshed after the sequence selection changes, passing an
                // empty string.
                this.UpdateDigestListSequence(String.Empty);
            }
        }

        private void ImportSequenceMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            // The settings editor is shown first so that the highlight change and the button press
            // below act on a visible editor.
            this.AppSettingsEditorMenuItem_Show(true, true, true, false);
            IDataItem dataItem = this.m_PLState.GetFirstSettingsNodeFrom_PSetUsageKey(ItemGroup.Method, QualDAMethod.ParamKeySequenceMatching_Sequences);
            // The sequence list node is highlighted before Import is pressed, so the import
            // targets it. If no such node is found, Import acts on whatever node is already
            // highlighted.
            if (dataItem != null)
                this.ChangeHighlightedMethodSettingsNode(FormatUniqueName_SettingsEditorItem(dataItem.DataObj as ISettingsEditorItem));
            UISettingsButtonPressEventArgs args = new UISettingsButtonPressEventArgs(null, ParamControlButtons.Import);
            this.m_methodEditorWrapper.IUISettingsDisplay.OnButton_Click(this, args);
        }

        private void NewSequenceMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            int sNumber = 0;
            IPSetSequenceList sequenceList = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Sequences] as IPSetSequenceList;
            // Passing null adds an empty sequence, not a copy. The returned number is then
            // selected in the editor.
            sNumber = sequenceList.AddNewSequence(null);
            CmdSetParameters cmd = new CmdSetParameters(m_AppManager, new IParameterSet[] { sequenceList });
            cmd.Description = e.Tool.ToolTipTextResolved;
            this.SendSynchronouslyToAppLayer(cmd);
            // The editor is shown only after the synchronous command, so the new sequence can be
            // selected at once.
            this.SequenceEditorMenuItem_Show(true, true, true, false);
            this.m_sequenceEditorWrapper.IUISequenceDisplay.CurrentSequence = sNumber.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            this.UpdateDigestListSequence(String.Empty);
        }
        /// <summary>
        /// Add the annotation after reading it from the annotation file.  
        /// </summary>
        /// <param name="category"> The category of annotation being added(Text or Image).</param>
        /// <param name="iuiplotAnnotations">The interface to get the Addannotation command IDs.</param>
        /// <param name="dataItem"> The data item info where the annotation has to be added.</param>
        private void AddAnnotation(AnnotationCategory category, IUIPlotAnnotations iuiplotAnnotations, IDataItem dataItem)
        {
            if (iuiplotAnnotations == null)
                return;
            if (dataItem == null)
                return;

            // Annotation that will be added to the plot
            IAnnotation annotation = null;
            // Annotation that will be used to initialize the Add Annotation dialog
            IAnnotation initialAnnotation = null;  
            if (category == AnnotationCategory.Text)
            {
                if (iuiplotAnnotations.CachedTextAnnotation == null)
                {
                    annotation = iuiplotAnnotations.CreateAndInit(category, null);
                    // The dialog gets two objects: a clone made from the same starting values, and
                    // the annotation it edits. This keeps the starting state apart from the object
                    // that receives the user's changes.
                    initialAnnotation = annotation.Clone() as IAnnotation;
                }
                else
                {
                    // A cached annotation, if there is one, seeds the new one, so consecutive adds
                    // of the same category start from the last confirmed values.
                    annotation = iuiplotAnnotations.CreateAndInit(category, iuiplotAnnotations.CachedTextAnnotation);
                    initialAnnotation = annotation.Clone() as IAnnotation;
                }
            }
            else if (category == AnnotationCategory.Image)
            {
                if (iuiplotAnnotations.CachedImageAnnotation == null)
                {
                    annotation = iuiplotAnnotations.CreateAndInit(category, null);
                    initialAnnotation = annotation.Clone() as IAnnotation;
                }
                else
                {
                    annotation = iuiplotAnnotations.CreateAndInit(category, iuiplotAnnotations.CachedImageAnnotation);
                    initialAnnotation = annotation.Clone() as IAnnotation;
                }
            }

            // For retrieving the 'THE' annotation settings
            IDataItem settingsNode = null;
            if (category == AnnotationCategory.Image)
                settingsNode = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyImageAnnotationSettings);
            else if (category == AnnotationCategory.Text)
                settingsNode = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyTextAnnotationSettings);

            // pass in settings object
            ISettingsEditorItem dataObj = settingsNode.DataObj as ISettingsEditorItem;

            // Get primary x axis time or m/z units
            DataUnit primaryXUnits = (dataItem.DataObj as IFXData).DataUnits.XUnit;

            GenericHostDialog dialog = new GenericHostDialog(dataObj,
                                                             this.m_helpProvider.HelpNamespace,
                                                             initialAnnotation,
                                                             annotation,
                                                             primaryXUnits,
                                                             this.m_PLState.PSetPresentationLayer.LastOpenedImageType,
                                                             this.m_PLState.PSetPresentationLayer.LastUsedImageAnnotationFolder); 
            dialog.ShowButtons = DialogButtons.OKCancelApply;
            dialog.ShowInTaskbar = false;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                IAnnotation ann = dialog.CurrentAnnotation;

                // Save the last used file type and image annotation folder.
                this.m_PLState.PSetPresentationLayer.LastOpenedImageType = dialog.LastOpenedImageType;
                this.m_PLState.PSetPresentationLayer.LastUsedImageAnnotationFolder = dialog.LastUsedImageAnnotationFolder;

                // Get any existing annotation
                IPlotPreferences plotPrefs = dataItem.DisplayPreferences as IPlotPreferences;
                // The list sent with the command holds the plot's existing annotations plus the
                // new one. It starts empty when the plot has none yet.
                IAnnotationList newAnnotationList = new AnnotationList();
                if (plotPrefs.AnnotationList != null)
                    newAnnotationList = new AnnotationList(plotPrefs.AnnotationList as AnnotationList);

                // If annotation is image and has ghost annotation support, show the annotation
                if ((ann is GenericAnnotation) && (ann as GenericAnnotation).IsGhostAnnotation)
                    (ann as GenericAnnotation).IsGhostAnnotation = false;

                // add the new annotation to overall set
                newAnnotationList.Annotations.Add(ann);

                // Caching the confirmed annotation makes it the seed for the next add of the same
                // kind. Other annotation kinds leave both caches unchanged.
                if (ann is TextAnnotation)
                    iuiplotAnnotations.CachedTextAnnotation = ann;
                else if (ann is ImageAnnotation)
                    iuiplotAnnotations.CachedImageAnnotation = ann;

                // Create the command to set annotations and send for synchronous execution.
                // Data Point: For performance, call synchronous command directly. 
                // No need to go thru  m_cmdMgr.SendSynchronously()
                CmdAddAnnotation cmdAddAnn = new CmdAddAnnotation(this.m_AppManager, dataItem.ItemID, newAnnotationList);
                // This must run synchronously so the plot's annotation list is replaced before
                // control returns to the caller.
                this.SendSynchronouslyToAppLayer(cmdAddAnn);
            }
            else
            {
                //Restore the annotation edit state prior to the add annotation was invoked
                iuiplotAnnotations.CancelAddAnnotation();
            }
        }
        
        /// <summary>
        /// Updates the annotation after updating the annotation edit state to AddAnnotation               
        /// </summary>
        /// <param name="iuiplotAnnotations">The interface to get the Addannotation command IDs.</param>
        /// <param name="plotDataItem"> The data item info where the annotation has to be added.</param>
        private void UpdateAnnotation(IUIPlotAnnotations iuiplotAnnotations, IDataItem plotDataItem)
        {
            if (iuiplotAnnotations == null)
                return;
            // The updated list from the plot is wrapped in a new AnnotationList instance, and that
            // instance is handed to the change command.
            IAnnotationList list = new AnnotationList(iuiplotAnnotations.GetUpdatedAnnotationList() as AnnotationList);
            // Create the command to set annotations and send for synchronous execution.
            // Data Point: For performance, call synchronous command directly. 
            // No need to go thru m_cmdMgr.SendSynchronously()
            CmdChangeAnnotation cmdChangeAnnotation = new CmdChangeAnnotation(this.m_AppManager, plotDataItem.ItemID,
                                                                                    list);
            this.SendSynchronouslyToAppLayer(cmdChangeAnnotation);
        }

        /// <summary>
        /// Edits the annotation after updating the annotation edit state to AddAnnotation               
        /// </summary>
        /// <param name="iuiPlotAnnotations">The interface to get the Addannotation command IDs.</param>
        /// <param name="plotDataItem"> The data item info where the annotation has to be added.</param>
        private void EditAnnotation(IUIPlotAnnotations iuiPlotAnnotations, IDataItem plotDataItem)
        {
            if (iuiPlotAnnotations == null)
                return;
            if (plotDataItem == null)
                return;

            IAnnotation[] selectedAnnotations = iuiPlotAnnotations.GetSelectedAnnotations();

            if (selectedAnnotations == null || selectedAnnotations.Length == 0)
                return;

            bool annotationUpdated = false;

            // Get primary x axis time or m/z units
            DataUnit primaryXUnits = DataUnit.None;
            primaryXUnits = (plotDataItem.DataObj as IFXData).DataUnits.XUnit;

            IAnnotation editItem = null;
            // When several annotations are selected, they are merged into one item so a single
            // dialog edits them together. The result is written back with
            // UpdateSelectedAnnotation.
            if (selectedAnnotations.Length == 1)
                editItem = selectedAnnotations[0];
            else
                editItem = iuiPlotAnnotations.MergeSelectedAnnotations();

            // For retrieving the 'THE' annotation settings
            IDataItem settingsNode = null;
            if (editItem is TextAnnotation)
                settingsNode = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyTextAnnotationSettings);
            else if (editItem is ImageAnnotation)
                settingsNode = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyImageAnnotationSettings);
            else if (editItem is DeltaMassCaliper)
                settingsNode = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyDeltaMassCaliperSettings);
            else
                return;

            // pass in settings object
            ISettingsEditorItem dataObj = settingsNode.DataObj as ISettingsEditorItem;

            GenericHostDialog dialog = new GenericHostDialog(dataObj, this.m_helpProvider.HelpNamespace,
                                                                (editItem.Clone() as IAnnotation), editItem, primaryXUnits,
                                                                this.m_PLState.PSetPresentationLayer.LastOpenedImageType,
                                                                this.m_PLState.PSetPresentationLayer.LastUsedImageAnnotationFolder);

            dialog.ShowButtons = DialogButtons.OKCancelApply;
            dialog.ShowInTaskbar = false;
            if (DialogResult.OK == dialog.ShowDialog())
            {
                iuiPlotAnnotations.UpdateSelectedAnnotation(dialog.CurrentAnnotation);
                annotationUpdated = true;

                if (dialog.CurrentAnnotation is TextAnnotation)
                    iuiPlotAnnotations.CachedTextAnnotation = dialog.CurrentAnnotation;
                else if (dialog.CurrentAnnotation is ImageAnnotation)
                    iuiPlotAnnotations.CachedImageAnnotation = dialog.CurrentAnnotation;
                else if (dialog.CurrentAnnotation is DeltaMassCaliper)
                    iuiPlotAnnotations.CachedDeltaMassCaliper = dialog.CurrentAnnotation;
            }

            // This flag is set only when the dialog returns OK, so the last-used image folder and
            // file type are stored, and the command is sent, only for a confirmed edit.
            if (annotationUpdated)
            {
                // Save the last used file type and image annotation folder.
                this.m_PLState.PSetPresentationLayer.LastOpenedImageType = dialog.LastOpenedImageType;
                this.m_PLState.PSetPresentationLayer.LastUsedImageAnnotationFolder = dialog.LastUsedImageAnnotationFolder;

                IAnnotationList list = new AnnotationList(iuiPlotAnnotations.GetUpdatedAnnotationList() as AnnotationList);
                // Create the command to set annotations and send for synchronous execution.
                // Data Point: For performance, call synchronous command directly. 
                // No need to go thru  m_cmdMgr.SendSynchronously()
                CmdChangeAnnotation cmdAnn = new CmdChangeAnnotation(this.m_AppManager, plotDataItem.ItemID,
                                                                        list);

                this.SendSynchronouslyToAppLayer(cmdAnn);
            }
        }
        #region Single Click Annotation Features
        /// <summary>
        /// These overloads without a wrapper leave the target plot to the shared handler. The
        /// overloads with a wrapper pass it through explicitly.
        /// </summary>
        private void AddImageAnnotationMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            this.AddAnnotationMenuItem_Clicked(sender, e, AnnotationCategory.Image);
        }
        private void AddImageAnnotationMenuItem_Clicked(Object sender, ToolClickEventArgs e, IUIWrapper wrapper)
        {
            this.AddAnnotationMenuItem_Clicked(sender, e, wrapper, AnnotationCategory.Image);
        }
        private void AddTextAnnotationMenuItem_Clicked(Object sender, ToolClickEventArgs e)
        {
            this.AddAnnotationMenuItem_Clicked(sender, e, AnnotationCategory.Text);
        }
        private void AddTextAnnotationMenuItem_Clicked(Object sender, ToolClickEventArgs e, IUIWrapper wrapper)
        {
            this.AddAnnotationMenuItem_Clicked(sender, e, wrapper, AnnotationCategory.Text);
        }
        #endregion
    }
}
