using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
using Agilent.MassSpectrometry.DataAccess.Core.Interface;
using Agilent.MassSpectrometry.DataAnalysis.FileDialogControls;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary> class <c>SelectCompareDataFiles</c>: Provide a selection point
    /// that supports the file selection for a require list of files to be open -
    /// this is a list of the sample files, a single references file, these are the opened file.</summary>
    public partial class SelectCompareDataFiles : BaseUIParamControl, IParamControl
    {
        #region ctor-public

        /// <summary> Constructs a <c>SelectCompareDataFiles</c>.</summary>
        public SelectCompareDataFiles()
        {
            // This must come first, because the calls after it touch the list boxes and buttons it
            // creates.
            InitializeComponent();

            AssociateControlsWithParameters();

            // Owner drawing lets DrawItem gray out opened files that are pending or failed to
            // load. With OwnerDrawFixed, the box paints no items by itself.
            m_listBoxOpenedFiles.DrawMode = DrawMode.OwnerDrawFixed;
            m_listBoxOpenedFiles.DrawItem += m_listBoxOpenedFiles_DrawItem;
           
            // hook into the generic Groupbox's MouseDown event
            this.m_grpBoxMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);

            // hook up the timer tick event
            this.m_Timer.Tick += new System.EventHandler(this.OnTimerTick);

            // In order to dynamically change the state (enabled/disable) of the buttons we need listen to the selection change in any of the listboxes.
            this.m_listBoxOpenedFiles.SelectedIndexChanged += new System.EventHandler(this.m_listBox_SelectedIndexChanged);
            // All three list boxes share one handler that recomputes every button state.
            this.m_listBoxReferenceFile.SelectedIndexChanged += new System.EventHandler(this.m_listBox_SelectedIndexChanged);
            this.m_listBoxSampleFiles.SelectedIndexChanged += new System.EventHandler(this.m_listBox_SelectedIndexChanged);

            // Slot 0 holds the compare-data-files pair and slot 1 the file-locations pair, as the
            // ParameterSets setter fills them.
            this.m_PSets = new PSetReferences[2];  // default

            // Images
            Bitmap downArrowBitmap = Resource1.downarrow;            
            m_btnMoveDown.Image = downArrowBitmap;

            Bitmap upArrowBitmap = Resource1.uparrow;
            m_btnMoveUp.Image = upArrowBitmap;
            
            // Remove shows the very Bitmap instance used by Move Up, so changing one image changes
            // both.
            m_btnRemove.Image = upArrowBitmap;

            Bitmap allDownArrowBitmap = Resource1.removeallarrow;
            m_btnRemoveAll.Image = allDownArrowBitmap;
            // RotateFlip changes the bitmap in place, and the button shows the rotated image.
            m_btnRemoveAll.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);

            // ToolTips
            m_toolTip.ShowAlways = true;
            m_toolTip.SetToolTip(m_btnRemove, Resource1.RemoveHighlighted);
            m_toolTip.SetToolTip(m_btnRemoveAll, Resource1.RemoveAll);
            m_toolTip.SetToolTip(m_btnOpenFile, Resource1.OpenFile);
            m_toolTip.SetToolTip(m_btnMoveUp, Resource1.MoveUp);
            m_toolTip.SetToolTip(m_btnMoveDown, Resource1.MoveDown);

        }
        #endregion

        #region Parameter input/output
        #region IParamControl members

        // compare all sets  - return true if all are equal
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreAllParameterSetsEqual();
        }

        /// <summary>Sets the UI control to show the default values.</summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Reset the UI controls and/or parameters to the system default
            // Force the main view window to update the defaults.
            if (SetParameterSetsToDefault())
            {
                // set ui to new values
                PopulateUIControl(m_CurrentPSetQualCompareDataFiles);

                // Order matters here. The change check runs first, ResetErrorState then clears all
                // error icons, and validation runs last so the errors it finds stay visible.
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>Obtains the last error message if IsCurrentSetValid() returned false.</summary>
        string IParamControl.ErrorMessage
        {
            // This is set by IsCurrentSetValid and by ProcessInvalidParameter during validation.
            get { return m_ErrorInfo; }
        }

        /// <summary>Force a parameter validation to occur</summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>Check the current set of parameters for validity before any actual use is carried out.  
        /// Determines if the current set of parameters is valid. If the return is false the property
        /// ErrorMessage should be used to obtain the error text.</summary>
        /// <returns>bool true if all work was done successfully - meaning all entries are valid.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // base function does cross field and ability to convert to target type checking
            bool isValid = AreCurrentSetsValid();

            // A set is only valid with a reference file and at least one sample file. When base
            // validation already failed, its message is kept; this message replaces it only when
            // the base check passed.
            if (isValid && (string.IsNullOrEmpty(m_CurrentPSetQualCompareDataFiles.ReferenceFile) || m_CurrentPSetQualCompareDataFiles.SampleFiles == null || m_CurrentPSetQualCompareDataFiles.SampleFiles.Count == 0))
            {
                isValid = false;
                m_ErrorInfo = Resource1.SelectCompareDataFiles_RefAndSampleNotEmpty;
            }

            return isValid;
        }

        /// <summary>
        /// Set and get an array of parameter sets 
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null value leaves the stored sets and the UI untouched.
                if (value != null)
                {
                    PSetQualCompareDataFiles originalPSet = null;
                    PSetQualCompareDataFiles currentPSet = null;

                    PSetFileLocations originalPSetFileLocations = null;
                    PSetFileLocations currentPSetFileLocations = null;

                    // Pairs are recognised by the type of OriginalPSet and kept only when
                    // CurrentPSet has the same type. Their order in the array does not matter, and
                    // a later pair of the same type replaces an earlier one.
                    foreach (PSetReferences setPair in value)
                    {
                        originalPSet = setPair.OriginalPSet as PSetQualCompareDataFiles;
                        originalPSetFileLocations = setPair.OriginalPSet as PSetFileLocations;
                        if (originalPSet != null)
                        {
                            // compound list
                            currentPSet = setPair.CurrentPSet as PSetQualCompareDataFiles;
                            if (currentPSet != null)
                            {
                                m_OriginalPSetQualCompareDataFiles = originalPSet;
                                m_CurrentPSetQualCompareDataFiles = currentPSet;

                                // store in array
                                m_PSets[0].OriginalPSet = m_OriginalPSetQualCompareDataFiles;
                                m_PSets[0].CurrentPSet = m_CurrentPSetQualCompareDataFiles;
                            }
                        }

                        if (originalPSetFileLocations != null)
                        {
                            // file locations
                            currentPSetFileLocations = setPair.CurrentPSet as PSetFileLocations;
                            if (currentPSetFileLocations != null)
                            {
                                // save sets
                                m_OriginalPSetFileLocations = originalPSetFileLocations;
                                m_CurrentPSetFileLocations = currentPSetFileLocations;

                                // store in array
                                m_PSets[1].OriginalPSet = m_OriginalPSetFileLocations;
                                m_PSets[1].CurrentPSet = m_CurrentPSetFileLocations;
                            }
                        }
                    }

                    // display things that need to look national language specific
                    DisplayLabels();
                    // DisplayLabels above dereferences m_CurrentPSetQualCompareDataFiles, so this
                    // array or an earlier one must have supplied a compare-data-files pair.
                    // PopulateUIControl itself does nothing for null.
                    PopulateUIControl(m_CurrentPSetQualCompareDataFiles);
                }
            }
        }

        /// <summary> Event for apply button on parent form to know if param control has any changes</summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>Sets the main window to show the values in the param set.</summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Reset the UI controls and/or parameters to the user's stored properties (when available)
            if (ResetUIControl())
            {
                // now set ui to match value
                PopulateUIControl(m_CurrentPSetQualCompareDataFiles);

                // Same order as in Default: change check, then error reset, then validation, so
                // the validation errors are the ones left showing.
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary> Show the error provider icons</summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        #endregion IParamControl members
        #endregion Parameter input/output

        #region helpers
        #region Init
        /// <summary> Initialize the controls to be associated with the corresponding parameter value. Ref: CR#3881. </summary>
        private void AssociateControlsWithParameters()
        {
            // The parameter key in Tag ties each list box to its parameter.
            m_listBoxOpenedFiles.Tag = PSetQualCompareDataFiles.KeyOpenedFiles;
            m_listBoxReferenceFile.Tag = PSetQualCompareDataFiles.KeyReferenceFile;
            m_listBoxSampleFiles.Tag = PSetQualCompareDataFiles.KeySampleFiles;

            // m_ListOfKeys and m_ListOfControls are parallel: the key at index i belongs to the
            // control at index i, so both must be filled in the same order.
            m_ListOfKeys.Add(PSetQualCompareDataFiles.KeyOpenedFiles);
            m_ListOfKeys.Add(PSetQualCompareDataFiles.KeyReferenceFile);
            m_ListOfKeys.Add(PSetQualCompareDataFiles.KeySampleFiles);

            m_ListOfControls.Add(m_listBoxOpenedFiles);
            m_ListOfControls.Add(m_listBoxReferenceFile);
            m_ListOfControls.Add(m_listBoxSampleFiles);
        }

        /// <summary> Populate the UI controls from the corresponding parameter set.</summary>
        /// <param name="paramSetQualCompareDataFiles">The parameter set.</param>
        private void PopulateUIControl(PSetQualCompareDataFiles paramSetQualCompareDataFiles)
        {
            // Do nothing if the parameter set is null.
            if (paramSetQualCompareDataFiles != null)
            {
                string strFileNameFromPath;
                foreach (string strFilePath in paramSetQualCompareDataFiles.OpenedFiles)
                {
                    // List boxes show only the file name, and the full path stays in the parameter
                    // set. For example, "C:\Data\run1.d" shows as "run1.d".
                    strFileNameFromPath = Path.GetFileName(strFilePath);
                    m_listBoxOpenedFiles.Items.Add(strFileNameFromPath);
                }

                if (!string.IsNullOrEmpty(paramSetQualCompareDataFiles.ReferenceFile))
                {
                    string strREference = Path.GetFileName(paramSetQualCompareDataFiles.ReferenceFile);
                    m_listBoxReferenceFile.Items.Add(strREference);
                }

                // now the sample files
                if (paramSetQualCompareDataFiles.SampleFiles.Count > 0)
                {
                    string strSampleFile;
                    foreach (String strSampleFilePath in paramSetQualCompareDataFiles.SampleFiles)
                    {
                        strSampleFile = Path.GetFileName(strSampleFilePath);
                        m_listBoxSampleFiles.Items.Add(strSampleFile);
                    }
                }

                // highlight all items in 'Opened Files' listBox
                for (int i = 0; i < m_listBoxOpenedFiles.Items.Count; ++i)
                {
                    // Every opened file starts out selected, so the Select buttons act on all of
                    // them.
                    m_listBoxOpenedFiles.SetSelected(i, true);
                }

                // Buttons are updated after the selection above so that they reflect it.
                ChangeButtonsState();

                // Check if any parameter values have changes from original to current parameter set and set icon if it has.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary> Display the labels in the Basic User Interface locale specific language.</summary>
        private void DisplayLabels()
        {
            // The labels take the parameters' display names rather than the designer text.
            m_lblOpenedFiles.Text = m_CurrentPSetQualCompareDataFiles[PSetQualCompareDataFiles.KeyOpenedFiles].DisplayName;
            m_lblReferenceFile.Text = m_CurrentPSetQualCompareDataFiles[PSetQualCompareDataFiles.KeyReferenceFile].DisplayName;
            m_lblSampleFiles.Text = m_CurrentPSetQualCompareDataFiles[PSetQualCompareDataFiles.KeySampleFiles].DisplayName;
        }
        #endregion Init

        /// <summary> Validate the all parameters in the current parameter set.</summary>
        /// <returns>Return void.</returns>
        private void ValidateCurrentParameterSet()
        {
            // Validate the current parameter set and update error and warning providers.
            if (m_CurrentPSetQualCompareDataFiles.Validate())
            {
                // For a valid set, an empty reference or sample list is still flagged after the
                // shared error and warning update. ClearIcons runs first so that a change icon
                // does not sit beside the error.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);

                if (string.IsNullOrEmpty(m_CurrentPSetQualCompareDataFiles.ReferenceFile))
                {
                    ClearIcons(m_listBoxReferenceFile);
                    m_ErrorProvider.SetError(m_listBoxReferenceFile, Resource1.SelectCompareDataFiles_NotEmpty);
                    UIControlUtilities.SetToolTip(m_toolTip, m_listBoxReferenceFile, Resource1.SelectCompareDataFiles_NotEmpty);
                }
                if ((m_CurrentPSetQualCompareDataFiles.SampleFiles == null || m_CurrentPSetQualCompareDataFiles.SampleFiles.Count == 0))
                {
                    ClearIcons(m_listBoxSampleFiles);
                    m_ErrorProvider.SetError(m_listBoxSampleFiles, Resource1.SelectCompareDataFiles_NotEmpty);
                    UIControlUtilities.SetToolTip(m_toolTip, m_listBoxSampleFiles, Resource1.SelectCompareDataFiles_NotEmpty);
                }
            }
            else
            {
                // Mark all controls with invalid parameter values
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetQualCompareDataFiles, m_listBoxReferenceFile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                // Only the reference and sample list boxes are marked; the opened-files list never
                // gets an error here.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetQualCompareDataFiles, m_listBoxSampleFiles, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary> Reset all the error provider on the UI</summary>
        /// <returns>Return void.</returns>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }


        /// <summary> Check for the parameter values changed. Set the tip text with earlier values so the user knows the original values.</summary>
        /// <returns>Return void.</returns>
        private void CheckForChangesAndSetIcon()
        {
            // Each branch below assigns the text before using it, so nothing carries over between
            // the three checks.
            string strChangeIconText = string.Empty;
            // Check whether the current param set and original param set's OpenedFiles list don't match and set icon accordingly in that order.
            if (!m_CurrentPSetQualCompareDataFiles.OpenedFiles.Equals(m_OriginalPSetQualCompareDataFiles.OpenedFiles))
            {
                // For list parameters the tooltip says only whether the original was empty, not
                // which files it held. The reference check below shows the original path itself.
                if (m_OriginalPSetQualCompareDataFiles.OpenedFiles.Count == 0)
                {
                    strChangeIconText = Resource1.Empty;
                }
                else
                {
                    strChangeIconText = Resource1.NonEmpty;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetQualCompareDataFiles, m_OriginalPSetQualCompareDataFiles, m_listBoxOpenedFiles, 
                                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, strChangeIconText, m_ToolTip);
                // The alignment is reapplied on every change for this box and the sample box. The
                // reference box keeps the alignment from the designer resources.
                m_ChangeProvider.SetIconAlignment(m_listBoxOpenedFiles, ErrorIconAlignment.TopRight);
            }
            else
            {
                ClearIcons(m_listBoxOpenedFiles);
            }

            // Check whether the current param set's ReferenceFile and original param set's ReferenceFile don't match and set icon accordingly in that order.
            if (m_CurrentPSetQualCompareDataFiles.ReferenceFile != m_OriginalPSetQualCompareDataFiles.ReferenceFile)
            {
                // Only an exactly empty original picks the Empty text; any other value, null
                // included, is taken as the text.
                if (m_OriginalPSetQualCompareDataFiles.ReferenceFile == string.Empty)
                {
                    strChangeIconText = Resource1.Empty;
                }
                else
                {
                    strChangeIconText = m_OriginalPSetQualCompareDataFiles.ReferenceFile;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetQualCompareDataFiles, m_OriginalPSetQualCompareDataFiles, m_listBoxReferenceFile, 
                                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, strChangeIconText, m_ToolTip);
            }
            else
            {
                ClearIcons(m_listBoxReferenceFile);
            }

            // Check whether the current param set and original param set's SampleFile list don't match and set icon accordingly in that order.
            if (!m_CurrentPSetQualCompareDataFiles.SampleFiles.Equals(m_OriginalPSetQualCompareDataFiles.SampleFiles))
            {
                if (m_OriginalPSetQualCompareDataFiles.SampleFiles.Count == 0)
                {
                    strChangeIconText = Resource1.Empty;
                }
                else
                {
                    strChangeIconText = Resource1.NonEmpty;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetQualCompareDataFiles, m_OriginalPSetQualCompareDataFiles, m_listBoxSampleFiles, 
                                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, strChangeIconText, m_ToolTip);
                m_ChangeProvider.SetIconAlignment(m_listBoxSampleFiles, ErrorIconAlignment.TopRight);
            }
            else
            {
                ClearIcons(m_listBoxSampleFiles);
            }
        }

        /// <summary> Change the enable state of the buttons appropriately.</summary>
        /// <remarks> This is called when the form is opened for the first time and when the values in the UI controls change - list box selection change and move up/down.</remarks>
        /// <returns>Return void.</returns>
        private void ChangeButtonsState()
        {
            // when Opened file listbox doesn't have any selction disable button Ref File & Sample File.
            if (m_listBoxOpenedFiles.SelectedItems.Count == 0)
            {
                m_btnSelectRefFile.Enabled = false;
                m_btnSelectSampleFile.Enabled = false;
            }
            // when anything gets selected in Opened file listbox enable button Ref and Sample only if files are selected which are finished loading.
            else
            {
                bool enableSelectionButtons = false;
                for (int i = 0; i < m_listBoxOpenedFiles.SelectedIndices.Count; ++i)
                {
                    // if any file is selected which is done loading, enable buttons
                    if (m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.Count == 0)
                    {
                        enableSelectionButtons = true;
                        break;
                    }
                    bool resultStatus;
                    string filePath = GetSelectedFile(m_listBoxOpenedFiles.SelectedIndices[i]);
                    // A path with no status entry leaves resultStatus false and counts as not
                    // loaded.
                    m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.TryGetValue(filePath, out resultStatus);
                    if (resultStatus)
                    {
                        enableSelectionButtons = true;
                        break;
                    }
                }

                if (enableSelectionButtons)
                {
                    m_btnSelectRefFile.Enabled = true;
                    m_btnSelectSampleFile.Enabled = true;
                }
                else
                {
                    m_btnSelectRefFile.Enabled = false;
                    m_btnSelectSampleFile.Enabled = false;
                }
            }

            //if nothing is selected in Reference and Sample files Listbox
            if ((m_listBoxReferenceFile.SelectedItems != null && m_listBoxSampleFiles.SelectedItems != null) && (m_listBoxReferenceFile.SelectedItems.Count == 0 && m_listBoxSampleFiles.SelectedItems.Count == 0))
            {
                // Remove acts on selections in either box, so one selected item in either enables
                // it.
                m_btnRemove.Enabled = false;
            }
            else
            {
                m_btnRemove.Enabled = true;
            }

            //if both list box are empty
            if (m_listBoxReferenceFile.Items.Count == 0 && m_listBoxSampleFiles.Items.Count == 0)
            {
                m_btnRemoveAll.Enabled = false;
            }
            else
            {
                m_btnRemoveAll.Enabled = true;
            }

            //check listbox in order to enable/disable move buttons.

            //disable move up and down if nothing in a sample listbox
            if (m_listBoxSampleFiles.Items.Count == 0)
            {
                m_btnMoveDown.Enabled = false;
                m_btnMoveUp.Enabled = false;
            }

            //if selected index is not on first and last enable move down
            if (m_listBoxSampleFiles.SelectedIndex > -1 && (m_listBoxSampleFiles.SelectedIndex < (m_listBoxSampleFiles.Items.Count - 1)))
            {
                // Move buttons follow SelectedIndex, which in this multi-select box is the lowest
                // selected index. With 3 samples, index 0 enables only Down, 1 enables both, 2
                // enables only Up, and -1 enables neither.
                m_btnMoveDown.Enabled = true;
            }
            //if selected index is the last, disable move down button
            else
            {
                m_btnMoveDown.Enabled = false;
            }

            //if selected index is not on Last and first enable move up
            if (m_listBoxSampleFiles.SelectedIndex > 0 && (m_listBoxSampleFiles.SelectedIndex < m_listBoxSampleFiles.Items.Count))
            {
                m_btnMoveUp.Enabled = true;
            }
            //if selected index is the first, disable move Up button
            else
            {
                m_btnMoveUp.Enabled = false;
            }
        }

        /// <summary>
        /// Get the the selected file whether it's a valid file or invalid file
        /// </summary>
        private string GetSelectedFile(int index)
        {
            string filePath = string.Empty;
            string strFileNameFromList = Convert.ToString(m_listBoxOpenedFiles.Items[index]);
            if (!string.IsNullOrEmpty(strFileNameFromList))
            {
                // Maps a display name back to its full path by substring match on OpenedFiles. The
                // first path containing the name is returned, and an empty name returns
                // string.Empty.
                filePath = m_CurrentPSetQualCompareDataFiles.OpenedFiles.Find(item => item.Contains(strFileNameFromList));
            }
            return filePath;
        }

        #region MoveItemsBetweenListBox

        /// <summary>
        /// Move the opened file at the given index to the sample file list.
        /// </summary>
        private void MoveSelectedToSampleList(int index, bool checkOpenedFilesResultStatus)
        {
            // An index at or past the end is ignored.
            if (index >= m_listBoxOpenedFiles.Items.Count)
            {
                return;
            }

            bool addFile = true;

            // get selected file path from the list of opened files
            string strselectedFile = GetSelectedFile(index);
            
            if (checkOpenedFilesResultStatus)
            {
                // TryGetValue sets addFile to false when the path has no status entry. With
                // checking on, only files whose status is true move.
                m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.TryGetValue(strselectedFile, out addFile);
            }

            if (addFile)
            {
                // move it to previous listbox
                m_listBoxSampleFiles.Items.Add(Path.GetFileName(strselectedFile));
                m_CurrentPSetQualCompareDataFiles.SampleFiles.Add(strselectedFile);

                m_listBoxOpenedFiles.Items.Remove(Path.GetFileName(strselectedFile));
                m_CurrentPSetQualCompareDataFiles.OpenedFiles.Remove(strselectedFile);

                // The sample list box is Sorted, so the new item lands in name order rather than
                // at the end, and its index has to be looked up after Add. SetSelected adds to the
                // selection because the box is multi-select.
                int iSampleIndex = m_listBoxSampleFiles.Items.IndexOf(Path.GetFileName(strselectedFile));
                m_listBoxSampleFiles.SetSelected(iSampleIndex, true);
            }       
        }

        private void MoveSelectedToReferenceList(int index, bool checkOpenedFilesResultStatus)
        {
            if (index >= m_listBoxOpenedFiles.Items.Count)
            {
                return;
            }

            bool addFile = true;
            string strselectedFile = GetSelectedFile(index);
            if (checkOpenedFilesResultStatus)
            {
                m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.TryGetValue(strselectedFile, out addFile);
            }

            if (addFile)
            {
                // move it to previous listbox
                m_listBoxReferenceFile.Items.Add(Path.GetFileName(strselectedFile));
                m_CurrentPSetQualCompareDataFiles.ReferenceFile = strselectedFile;

                m_listBoxOpenedFiles.Items.Remove(Path.GetFileName(strselectedFile));
                m_CurrentPSetQualCompareDataFiles.OpenedFiles.Remove(strselectedFile);
                // This adds without clearing, and ReferenceFile keeps only the last path. Callers
                // must therefore leave the reference list box empty first, as
                // MoveSelectedToReferenceElseSample and the Ref button handler do.
                m_listBoxReferenceFile.SetSelected(0, true);
            }
        }

        /// <summary>Move all opened files to sample file listbox.</summary>
        /// <param name="checkOpenedFilesResultStatus">True to move only files whose result status is success.</param>
        private void MoveAllToSampleList(bool checkOpenedFilesResultStatus)
        {
            // Runs from the last index down because each successful move removes an item and
            // shifts the ones after it. Going backwards keeps the unvisited indices valid: with 3
            // items it visits 2, 1, 0. A file skipped for its status stays in the list and is not
            // revisited.
            for (int i = m_listBoxOpenedFiles.Items.Count; i > 0; i--)
            {
                MoveSelectedToSampleList(i - 1, checkOpenedFilesResultStatus);
            }
        }

        /// <summary>Move the opened file at the given index to the reference list when it is empty, else to the sample list.</summary>
        /// <param name="index">The index of the opened file.</param>
        /// <param name="checkOpenedFilesResultStatus">True to move the file only if its result status is success.</param>
        private void MoveSelectedToReferenceElseSample(int index, bool checkOpenedFilesResultStatus)
        {
            // An empty reference box decides the target: the first file moved becomes the
            // reference, and later ones become samples.
            if (m_listBoxReferenceFile.Items.Count == 0)
            {
                MoveSelectedToReferenceList(index, checkOpenedFilesResultStatus);
            }
            else
            {
                MoveSelectedToSampleList(index, checkOpenedFilesResultStatus);
            }
        }

        /// <summary>Move the selected reference file to opened files list</summary>
        private void MoveOutReferenceFile()
        {
            // Every caller first checks that the reference box holds an item.
            string strFileFromPath = m_CurrentPSetQualCompareDataFiles.ReferenceFile;

            //move file to Previous Listbox.
            m_CurrentPSetQualCompareDataFiles.OpenedFiles.Add(strFileFromPath);
            m_listBoxOpenedFiles.Items.Add(Path.GetFileName(strFileFromPath));
            // IndexOf is needed because the Sorted box places the item by name.
            int indexOpened = m_listBoxOpenedFiles.Items.IndexOf(Path.GetFileName(strFileFromPath));
            m_listBoxOpenedFiles.SetSelected(indexOpened, true);

            //remove file from Reference listbox.
            this.m_CurrentPSetQualCompareDataFiles.ReferenceFile = string.Empty;
            m_listBoxReferenceFile.Items.Clear();
        }

        /// <summary>Move the selected sample files to opened file list.</summary>
        /// <param name="index">The index of the sample file listbox.</param>
        private void MoveOutSampleFile(int index)
        {
            // An index at or past the end is ignored.
            if (index >= m_listBoxSampleFiles.Items.Count)
            {
                return;
            }

            string strFileNameFromList = Convert.ToString(m_listBoxSampleFiles.Items[index]);
            if (string.IsNullOrEmpty(strFileNameFromList))
            {
                return;
            }

            // This uses the same substring lookup as GetSelectedFile; with no matching path, the
            // call does nothing.
            string strselectedFile = m_CurrentPSetQualCompareDataFiles.SampleFiles.Find(item => item.Contains(strFileNameFromList));
            if (string.IsNullOrEmpty(strselectedFile))
            {
                return;
            }

            //remove item from Sample list.
            this.m_CurrentPSetQualCompareDataFiles.SampleFiles.Remove(strselectedFile);
            m_listBoxSampleFiles.Items.Remove(Path.GetFileName(strselectedFile));

            //Add file to Opened File list.
            this.m_CurrentPSetQualCompareDataFiles.OpenedFiles.Add(strselectedFile);
            m_listBoxOpenedFiles.Items.Add(Path.GetFileName(strselectedFile));
            int indexOpened = m_listBoxOpenedFiles.Items.IndexOf(Path.GetFileName(strselectedFile));
            m_listBoxOpenedFiles.SetSelected(indexOpened, true);
        }

        /// <summary>Move all selected sample files to opened files list.</summary>
        private void MoveOutAllSampleFiles()
        {
            // Works from the last selected index to the first so that removing one sample does not
            // shift the indices still to be processed. With {1, 3} selected it moves 3, then 1.
            for (int i = m_listBoxSampleFiles.SelectedIndices.Count; i > 0; i--)
            {
                MoveOutSampleFile(m_listBoxSampleFiles.SelectedIndices[i - 1]);
            }
        }

        #endregion MoveItemsBetweenListBox

        /// <summary>Clear icons on the control.</summary>
        /// <param name="control">The control to clear icons on.</param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>Create file dialog parameters.</summary>
        /// <param name="AllowMultiSelect">True if show multi file selection.</param>
        /// <param name="helpFile">The help file location.</param>
        /// <param name="helpId">The id of the help contents.</param>
        /// <param name="dialogTitle">The file dialog title.</param>
        /// <param name="dialogMode">Indicate whether to open or save a file.</param>
        /// <param name="initialDirectory">The initial directory to open a file.</param>
        /// <param name="showSampleInfo">Flag to show sample information on the file select dialog.</param>
        /// <returns>Return an instance of the file selection dialog interface.</returns>
        private ITallalorFileSelectionDialog CreateFileDialogParameters(bool AllowMultiSelect, string helpFile, string helpId, string dialogTitle, 
            DialogMode dialogMode, string initialDirectory, bool showSampleInfo)
        {
            // Create instance of file and folder dialog
            TallalorDialog tallalor = new TallalorDialog();
            ITallalorFileSelectionDialog dialogParameters = tallalor;
            dialogParameters.AllowMultiSelect = AllowMultiSelect;
            dialogParameters.HelpFile = helpFile;
            dialogParameters.HelpId = helpId;
            dialogParameters.DialogTitle = dialogTitle;
            dialogParameters.OpenOrSave = dialogMode;
            dialogParameters.InitialDirectory = initialDirectory;
            dialogParameters.ShowSampleInformation = showSampleInfo;

            // The dialog is owned by the hosting form only when there is one; a control not yet on
            // a form leaves it unowned.
            if (this.ParentForm != null)
            {
                tallalor.Owner = this.ParentForm;
            }
            tallalor.ShowIcon = false;
            tallalor.ShowInTaskbar = true;
            tallalor.BringToFront();

            return dialogParameters;
        }

        #region Event Handlers

        /// <summary>Event handler for the timer tick.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>Event handler handling mouse down condition on the group box.</summary>
        /// <remarks> Done to set focus to the group box so that the error provider tool tips don't shown on mouse over. </remarks>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnMouseDownOnGroupBox(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A click on an empty area of the group box goes to the group box, not to this
            // control. Forwarding it runs this control's own MouseDown handling, which the remark
            // ties to focus.
            this.OnMouseDown(e);
        }

        /// <summary>. Paint the listbox items in gray if the result status is failure.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_listBoxOpenedFiles_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Any drawing exception is swallowed, and the item stays as far as it was painted.
            try
            {
                // Index is -1 when there is no item to draw, such as in an empty list, and nothing
                // is painted then.
                if (e.Index != -1)
                {
                    Color itemColor = SystemColors.ControlText;
                    Color backColor = SystemColors.Window;
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        itemColor = SystemColors.HighlightText;
                        backColor = SystemColors.MenuHighlight;
                    }

                    // With no status entries, every item is drawn in normal colors.
                    if (m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.Count > 0)
                    {
                        string filePath = GetSelectedFile(e.Index);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            bool resultStatus;
                            bool successFlag = m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.TryGetValue(filePath, out resultStatus);
                            // Grayed items are files still pending, files without a status entry,
                            // and files whose status is false. A grayed item keeps the window
                            // background even when selected.
                            if (m_CurrentPSetQualCompareDataFiles.FilesToBeOpened.Contains(filePath) || !successFlag || !resultStatus)
                            {
                                itemColor = SystemColors.GrayText;
                                backColor = SystemColors.Window;
                            }
                        }
                    }

                    // Create background brush
                    using (Brush backgroundBrush = new SolidBrush(backColor))
                    {
                        // Owner drawing has to paint the full bounds, so the background is filled
                        // before the text.
                        e.Graphics.FillRectangle(backgroundBrush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                    }

                    // Create brush to paint the text on the list box.
                    using (Brush itemTextBrush = new SolidBrush(itemColor))
                    {
                        e.Graphics.DrawString(m_listBoxOpenedFiles.Items[e.Index].ToString(), e.Font, itemTextBrush, e.Bounds);
                    }
                }
            }
            catch
            {
                // Don't want any exception to escape.
            }
        }

        /// <summary> Handler for select reference file. The oepend file selected is moved to the reference file list.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_btnSelectRefFile_Click(object sender, EventArgs e)
        {
            // With no result status known, the first selected file becomes the reference if none
            // is set, otherwise a sample; SelectedIndex is the lowest selected index. Then every
            // remaining opened file goes to samples, whether selected or not.
            if (m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.Count == 0)
            {
                MoveSelectedToReferenceElseSample(m_listBoxOpenedFiles.SelectedIndex, false);
                MoveAllToSampleList(false);
            }
            else
            {
                bool result;
                string filePath = GetSelectedFile(m_listBoxOpenedFiles.SelectedIndex);
                if (m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.TryGetValue(filePath, out result))
                {
                    if (result)
                    {
                        // The current reference goes back to the opened list first, in both the
                        // list box and OpenedFiles. MoveAllToSampleList below then carries it on
                        // to the samples if its status is true.
                        if (m_listBoxReferenceFile.Items.Count > 0)
                        {
                            this.m_CurrentPSetQualCompareDataFiles.OpenedFiles.Add(this.m_CurrentPSetQualCompareDataFiles.ReferenceFile);
                            this.m_listBoxOpenedFiles.Items.Add(this.m_listBoxReferenceFile.Items[0]);
                            this.m_listBoxReferenceFile.Items.Clear();
                        }
                        MoveSelectedToReferenceList(m_listBoxOpenedFiles.SelectedIndex, true);
                        m_CurrentPSetQualCompareDataFiles.OpenedFiles.Sort();
                        MoveAllToSampleList(true);
                    }
                }
            }

            ChangeButtonsState();
            ValidateCurrentParameterSet();
            CheckForChangesAndSetIcon();
        }

        /// <summary> Handler for select sample files. The opened file selected is moved to the sample file list.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_btnSelectSampleFile_Click(object sender, EventArgs e)
        {
            // Status is checked only when some status is known; otherwise every selected file
            // moves.
            bool checkResultStatus = false;
            if (m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.Count > 0)
            {
                checkResultStatus = true;
            }
            // This goes backwards for the same reason as MoveAllToSampleList: each move removes an
            // item from the opened list.
            for (int i = this.m_listBoxOpenedFiles.SelectedIndices.Count; i > 0; i--)
            {
                MoveSelectedToSampleList(m_listBoxOpenedFiles.SelectedIndices[i - 1], checkResultStatus);
            }
            // SampleFiles is sorted by full path while the list box sorts by name, so the two
            // orders can differ. "C:\A\b.d" comes before "C:\B\a.d" in SampleFiles, but "a.d"
            // comes first on screen.
            m_CurrentPSetQualCompareDataFiles.SampleFiles.Sort();
            this.ChangeButtonsState();
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>Double-click open file event handler. Moves the open file to reference file listbox if the listbox
        /// count is zero or to the sample file listbox.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_listBoxOpenedFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int index = m_listBoxOpenedFiles.IndexFromPoint(e.Location);
            // IndexFromPoint returns NoMatches for a click below the last item.
            if (index != System.Windows.Forms.ListBox.NoMatches)
            {
                bool fileResultStatus;
                string filePath = GetSelectedFile(index);
                // The rules match the Ref button. With no status known, everything moves;
                // otherwise the clicked file must have a true status, or nothing moves.
                if (m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.Count == 0)
                {
                    MoveSelectedToReferenceElseSample(index, false);
                    MoveAllToSampleList(false);
                }
                else if (m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.TryGetValue(filePath, out fileResultStatus))
                {
                    if (fileResultStatus)
                    {
                        MoveSelectedToReferenceElseSample(index, true);
                        MoveAllToSampleList(true);
                    }
                }
                ChangeButtonsState();
                // The change check runs before validation because ClearIcons is handed the error
                // provider too. Run the other way round, it could remove the error icons that
                // validation has just set.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary> Double-click handler for the reference file. The reference file is moved back to the opened files listbox.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_listBoxReferenceFile_DoubleClick(object sender, EventArgs e)
        {
            // This runs only when the reference item is selected.
            if (m_listBoxReferenceFile.SelectedIndex >= 0)
            {
                MoveOutReferenceFile();
                m_CurrentPSetQualCompareDataFiles.OpenedFiles.Sort();
                ChangeButtonsState();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary> Double-click handler for the sample files. The selected sample files are moved back to the opened files listbox.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_listBoxSampleFiles_DoubleClick(object sender, EventArgs e)
        {
            if (m_listBoxSampleFiles.Items.Count >= 0)
            {
                MoveOutAllSampleFiles();

                m_CurrentPSetQualCompareDataFiles.OpenedFiles.Sort();
                ChangeButtonsState();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary> Handler for selecting remove button. The listbox Item selected is removed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            // if ReferenceFile is selected then move the file out to opened files listbox
            if (m_listBoxReferenceFile.SelectedItem != null)
            {
                MoveOutReferenceFile();
            }
            //if any of the item is selected in sample file list box then move it out
            if (m_listBoxSampleFiles.SelectedIndices.Count >= 0)
            {
                // MoveOutAllSampleFiles moves nothing when no sample is selected.
                MoveOutAllSampleFiles();
            }
            ChangeButtonsState();
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary> Handler for selecting button clear button. Clears all the list.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_btnRemoveAll_Click(object sender, EventArgs e)
        {
            //if ReferenceFile is present then move the file out to opened files listbox
            if (m_listBoxReferenceFile.Items.Count > 0)
            {
                MoveOutReferenceFile();
            }

            //now if any of the item is in sample file list box then move them out.
            for (int i = this.m_listBoxSampleFiles.Items.Count; i > 0; i--)
            {
                MoveOutSampleFile(i - 1);
            }
            // This drops whatever MoveOutSampleFile skipped, such as a name that matches no path
            // in SampleFiles. Such entries are cleared rather than returned to the opened list.
            m_CurrentPSetQualCompareDataFiles.SampleFiles.Clear();
            m_listBoxSampleFiles.Items.Clear();

            ChangeButtonsState();

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>If Move Up is clicked then the selected Sample item moves up by one.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments</param>
        private void m_btnMoveUp_Click(object sender, EventArgs e)
        {
            if (m_listBoxSampleFiles.Items.Count > 0)
            {
                if (m_listBoxSampleFiles.SelectedIndex != 0)
                {
                    int iCurrentSelIndex = m_listBoxSampleFiles.SelectedIndex;
                    // The neighbour's text is saved before its slot is overwritten, which
                    // completes the swap. Only the list box order changes; SampleFiles keeps its
                    // order.
                    string strPrevItemInList = m_listBoxSampleFiles.Items[iCurrentSelIndex - 1].ToString();
                    //swap items in sample list box.
                    m_listBoxSampleFiles.Items[iCurrentSelIndex - 1] = m_listBoxSampleFiles.SelectedItem;
                    m_listBoxSampleFiles.Items[iCurrentSelIndex] = strPrevItemInList;

                    // The selection follows the moved item, so repeated clicks keep moving the
                    // same file. With several items selected, SelectedIndex is the lowest one, and
                    // only that item moves.
                    this.m_listBoxSampleFiles.SetSelected(iCurrentSelIndex, false);
                    this.m_listBoxSampleFiles.SetSelected(iCurrentSelIndex - 1, true);
                }
            }
            ChangeButtonsState();
        }

        /// <summary> If Move down is clicked , selected Sample item moves down by one</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments</param>
        private void m_btnMoveDown_Click(object sender, EventArgs e)
        {
            if (m_listBoxSampleFiles.Items.Count > 0)
            {
                if (m_listBoxSampleFiles.SelectedIndex != (m_listBoxSampleFiles.Items.Count - 1))
                {
                    int iCurrentSelIndex = m_listBoxSampleFiles.SelectedIndex;
                    string strExTopItemInList = m_listBoxSampleFiles.Items[iCurrentSelIndex + 1].ToString();

                    //now check on sample listbox
                    m_listBoxSampleFiles.Items[iCurrentSelIndex + 1] = m_listBoxSampleFiles.SelectedItem;
                    m_listBoxSampleFiles.Items[iCurrentSelIndex] = strExTopItemInList;

                    // The selection follows the moved item down, as in Move Up.
                    this.m_listBoxSampleFiles.SetSelected(iCurrentSelIndex, false);
                    this.m_listBoxSampleFiles.SetSelected(iCurrentSelIndex + 1, true);
                }
            }
            ChangeButtonsState();
        }

        /// <summary> Opens the File dialog to browse the files loaded. </summary> 
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_btnOpenFile_Click(object sender, EventArgs e)
        {
            try
            {
                string currentKey = string.Empty;
                string analyisFilePath = string.Empty;

                if (m_CurrentPSetFileLocations.AnalysisFileLocation.Count > 0)
                {
                    currentKey = m_CurrentPSetFileLocations.AnalysisFileLocation[0];
                    // The initial directory is the parent of the first stored location:
                    // "D:\Data\run1.d" gives "D:\Data". With no stored location it stays empty.
                    analyisFilePath = System.IO.Directory.GetParent(currentKey).FullName;
                }

                // Help id 16000 is formatted with the invariant culture, giving "16000" whatever
                // the user's locale.
                ITallalorFileSelectionDialog dialogParameters = CreateFileDialogParameters(true, HelpUtilities.GetHelpFile("QualDA.chm", "help"), 16000.ToString(CultureInfo.InvariantCulture), 
                    Resource1.OpenFile, DialogMode.Open, analyisFilePath, false);

                QualFileDialogOptionsControl fileDialogOptionsCtrl = new QualFileDialogOptionsControl();
                fileDialogOptionsCtrl = new QualFileDialogOptionsControl();
                fileDialogOptionsCtrl.ParameterSets = m_PSets;

                if (m_CurrentPSetFileLocations.SelectedFiles != null)
                {
                    // Without stored selections, the options control gets a one-element array
                    // holding an empty string, not an empty array.
                    fileDialogOptionsCtrl.Initialize("Data Files (*.d)", "*.d", analyisFilePath, m_CurrentPSetFileLocations.SelectedFiles.ToArray());
                }
                else
                {
                    fileDialogOptionsCtrl.Initialize("Data Files (*.d)", "*.d", analyisFilePath, new String[] { String.Empty });
                }

                dialogParameters.AppPlugIn = fileDialogOptionsCtrl;
                dialogParameters.Initialize(DialogMode.Open);

                // Call the file selection dialog to find out the list of selected files.
                if (dialogParameters.ShowDialog())
                {
                    Trace.WriteLineIf(ts.TraceInfo, "Open file (directory) " + m_CurrentPSetFileLocations.AnalysisFileLocation);

                    // Get the OpenEnhance PSet for updating the selected file paths.
                    m_CurrentPSetFileLocations = fileDialogOptionsCtrl.ParameterSets[0].CurrentPSet as PSetFileLocations;
                    // The file-location set comes back from index 0 of the options control's sets,
                    // while this control keeps it at index 1 of m_PSets.
                    if (m_CurrentPSetFileLocations.SelectedFiles != null)
                    {
                        m_CurrentPSetFileLocations.SelectedFiles.Clear();
                    }

                    // Store the Selected files in the UC.
                    CoreList<string> selectedFiles = new CoreList<string>();
                    for (int i = 0; i < dialogParameters.SelectedFilePaths.Length; i++)
                    {
                        selectedFiles.Add(dialogParameters.SelectedFilePaths[i]);
                    }
                    // SelectedFiles and AnalysisFileLocation get the same list instance, so the
                    // next Open starts in the parent folder of the first file picked now.
                    m_CurrentPSetFileLocations.SelectedFiles = selectedFiles;
                    m_CurrentPSetFileLocations.AnalysisFileLocation = selectedFiles;

                    // now update opened file list and file paths list in the param set
                    try
                    {
                        // Avoid unnecessary redraws
                        this.m_listBoxOpenedFiles.BeginUpdate();

                        foreach (string filePath in m_CurrentPSetFileLocations.SelectedFiles)
                        {
                            string strFileNameFromSelectedFilePath = Path.GetFileName(filePath);
                            // Duplicates are judged by file name only, across all three lists, so
                            // a data file with the same name from another folder is not added.
                            // With "C:\A\run1.d" shown as "run1.d", picking "D:\B\run1.d" adds
                            // nothing.
                            if (!m_listBoxReferenceFile.Items.Contains(strFileNameFromSelectedFilePath) && !m_listBoxSampleFiles.Items.Contains(strFileNameFromSelectedFilePath)
                                && !m_listBoxOpenedFiles.Items.Contains(strFileNameFromSelectedFilePath))
                            {
                                m_listBoxOpenedFiles.Items.Add(strFileNameFromSelectedFilePath);

                                m_CurrentPSetQualCompareDataFiles.OpenedFiles.Add(filePath);
                                // Newly added paths are marked as pending. DrawItem grays pending
                                // files whenever any result status is known.
                                m_CurrentPSetQualCompareDataFiles.FilesToBeOpened.Add(filePath);
                                // With no result status at all, every opened file counts as
                                // usable, so new files are preselected for the Select buttons.
                                if (m_CurrentPSetQualCompareDataFiles.OpenedFilesResultStatus.Count == 0)
                                {
                                    int index = m_listBoxOpenedFiles.Items.IndexOf(strFileNameFromSelectedFilePath);
                                    m_listBoxOpenedFiles.SetSelected(index, true);
                                }
                            }
                        }
                        // OpenedFiles is sorted by full path, while the list box keeps itself in
                        // name order.
                        m_CurrentPSetQualCompareDataFiles.OpenedFiles.Sort();
                    }
                    finally
                    {
                        // Resume updates now
                        this.m_listBoxOpenedFiles.EndUpdate();
                    }
                }
                ChangeButtonsState();
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                // The exception is logged, then rethrown with a bare throw so the caller sees the
                // original stack.
                throw;
            }
            finally
            {
                Trace.WriteLine(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>When selected event happens in listbox, change the state of the buttons.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeButtonsState();
        }
        #endregion Event Handlers
        #endregion helpers

        #region Data Members

        /// <summary>
        /// The switch level comes from the system.diagnostics switches section of the application
        /// config, under this name.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("SelectCompareDataFiles", "SelectCompareDataFiles debugging");

        /// <summary>The original parameter set.</summary>
        private PSetQualCompareDataFiles m_OriginalPSetQualCompareDataFiles;

        /// <summary>The current parameter set.</summary>
        private PSetQualCompareDataFiles m_CurrentPSetQualCompareDataFiles;

        /// <summary>The original parameter set.</summary>
        private PSetFileLocations m_OriginalPSetFileLocations;

        /// <summary>The current parameter set.</summary>
        private PSetFileLocations m_CurrentPSetFileLocations;

        /// <summary>List of keys for the parameters in the parameter set.</summary>
        private List<string> m_ListOfKeys = new List<string>();

        /// <summary>List ofcontrols that display the corresponding UI element of the parameter in the list m_ListOfKeys.</summary>
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>Indicates whether the error provider icons should be shown or not.</summary>
        private bool m_ShowErrorProviderIcons = true;
        #endregion Data Members
    }
}
