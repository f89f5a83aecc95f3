/*
 * Edits an ordered list of spectral library paths together with one block of search parameters per
 * library, using a list box with add, remove and move buttons and a tab control that hosts a
 * settings child editor and, in advanced mode, a scoring child editor. Three parameter sets arrive
 * through ParameterSets: a library search set whose per-library parameter list stays index-aligned
 * with the library selection set and the list box items, and an options set whose unit-mass flag
 * enables or disables editing. On every selection change the parameters the children were editing
 * are saved to the previously selected index, and the children are then bound to the new entry.
 * Each edit recomputes the change icon and validation, and child indicator events are mirrored
 * onto tab page icons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class LibrarySearchUIControl : BaseUIParamControl, IParamControl
    {
        #region Private Members
        /// <summary>
        /// Options set whose PerformUnitMassLibrarySearch flag decides whether the list, remove and
        /// move buttons and tab control are enabled; EnableDisableControl and EnableMoveBtns do
        /// nothing while it is null.
        /// </summary>
        private PSetSearchLibraryOptions      m_OriginalPSetSearchLibraryOption;
        private PSetSearchLibraryOptions      m_CurrentPSetSearchLibraryOption;
        /// <summary>
        /// Library search set; its PSetMultipleLibrarySearchParameters holds one parameter block
        /// per library, index-aligned with the selection set and list box items, and
        /// IsAdvancedSelected decides whether the Scoring tab is shown.
        /// </summary>
        private PSetLibrarySearch             m_OriginalPSetLibrarySearch;
        private PSetLibrarySearch             m_CurrentPSetLibrarySearch;
        /// <summary>
        /// Library selection set with one spectral library path per entry in list box order;
        /// current is compared to original with Equals to drive the change icon.
        /// </summary>
        private PSetMultipleLibrarySelection  m_OriginalPSetMultiLibSelection;
        private PSetMultipleLibrarySelection  m_CurrentPSetMultiLibSelection;
        /// <summary>
        /// Child editors hosted in the Settings and Scoring pages; both are bound to the same
        /// per-library parameter block whenever the selected library changes.
        /// </summary>
        private LibrarySearchSettingsUIControl   m_LibrarySettingsControl;
        private LibrarySearchScoringUIControl    m_LibraryScoringControl;
        private List<string>                  m_ListOfKeys        = new List<string>();
        private List<Control>                 m_ListOfControls    = new List<Control>();
        /// <summary>
        /// Children watched for indicator changes, filled by AddUIParamControlsToList and walked by
        /// UpdateTabIconDisplay.
        /// </summary>
        private List<IIndicatorIcon>          m_UIParamControls   = new List<IIndicatorIcon>();
        private bool                          m_EventRaised       = false;
        private bool                          m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Index of the last list box item, kept at item count minus one, so -1 means the list is
        /// empty; the add handler reads the most recently listed path from it.
        /// </summary>
        private int                           m_latestIndex       = -1;
        /// <summary>
        /// Index of the library whose parameters the children were last bound to, or -1 for none;
        /// the selection handler and ForceValidation write the settings child's current set back to
        /// this index.
        /// </summary>
        private int                           m_previousIndex     = -1;
        /// <summary>
        /// Folder the file dialog opens in; it persists between clicks, so a library path without a
        /// separator reuses the previous folder.
        /// </summary>
        private string                        m_libraryPath       = string.Empty;
        /// <summary>
        /// True only while a move handler runs, so the selection handler and ForceValidation skip
        /// the writeback to m_previousIndex, which after the swap names the neighbour rather than
        /// the shown entry.
        /// </summary>
        private bool                          m_moveUpOrDown      = false;
        /// <summary>
        /// Tab page icons, keyed by the same resource strings that UpdateTabIconDisplay assigns to
        /// TabPage.ImageKey.
        /// </summary>
        private System.Windows.Forms.ImageList m_imageList        = null;
        /// <summary>
        /// Info level traces entry and exit of methods; Error level traces caught exceptions before
        /// they are rethrown.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("LibrarySearchUIControl", "LibrarySearchUIControl debugging"); 
        #endregion

        #region Constructor
        public LibrarySearchUIControl()
        {
            // Designer controls must exist before Init can parent the child editors into the tab
            // pages.
            InitializeComponent();
            Init();

            // The keys added here must match those UpdateTabIconDisplay assigns, or tab pages show
            // no icon.
            if (m_imageList == null)
            {
                m_imageList = new ImageList();
                m_imageList.Images.Add(Properties.Resource.String_erroricon, Properties.Resource.erroricon);
                m_imageList.Images.Add(Properties.Resource.String_warningicon, Properties.Resource.warningicon);
                m_imageList.Images.Add(Properties.Resource.String_changeicon, Properties.Resource.changeicon);
            }
            m_tabControl.ImageList = m_imageList;

            // Change and error icons both sit at the top right of the list box, where
            // CheckForChangesAndSetIcon and ValidateCurrentParameterSet set them.
            m_ChangeProvider.SetIconAlignment(m_lstBoxLibrarySelection, ErrorIconAlignment.TopRight);
            m_ErrorProvider.SetIconAlignment(m_lstBoxLibrarySelection, ErrorIconAlignment.TopRight);

            m_lstBoxLibrarySelection.SelectedIndexChanged += new System.EventHandler(this.m_lstBoxLibrarySelection_SelectedIndexChanged);
            m_grpBoxLibrarySelection.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            // No parameter sets exist yet, so these three helpers hit their null checks and leave
            // the designer state alone; they take effect once ParameterSets has supplied the sets.
            AddRemoveScoringTabPage();
            EnableDisableControl();
            EnableMoveBtns();

            // Slots are fixed by position: 0 for the library search set, 1 for the library
            // selection set, 2 for the options set; the ParameterSets setter fills their fields in
            // place.
            m_PSets = new PSetReferences[3];
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Delegates to AreAllParameterSetsEqual; the finally block logs exit even when the call
        /// throws.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return (AreAllParameterSetsEqual());
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        
        /// <summary>
        /// Single-set access is rejected because this control edits three sets at once; callers use
        /// ParameterSets instead.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The list is rebuilt only when SetParameterSetsToDefault reports success, and the change
        /// icon is computed before validation so that an error icon, if any, replaces it.
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (SetParameterSetsToDefault())
                {
                    PopulateUIControl(m_CurrentPSetMultiLibSelection, m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters as PSetMultipleLibrarySearchParameters);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// First non-empty message wins: this control's own m_ErrorInfo, then the settings child,
        /// then the scoring child; empty when none has one.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(m_ErrorInfo))
                {
                    return m_ErrorInfo;
                }
                if (!string.IsNullOrEmpty(((IParamControl)m_LibrarySettingsControl).ErrorMessage))
                {
                    return ((IParamControl)m_LibrarySettingsControl).ErrorMessage;
                }
                if (!string.IsNullOrEmpty(((IParamControl)m_LibraryScoringControl).ErrorMessage))
                {
                    return ((IParamControl)m_LibraryScoringControl).ErrorMessage;
                }
                return string.Empty;
            }
        }
        
        /// <summary>
        /// With focus inside the tab control, validation goes to whichever child accepts focus,
        /// settings first; otherwise DoForcedValidation handles this control.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (this.ActiveControl == m_tabControl)
                {
                    if(m_LibrarySettingsControl.Focus())
                    {
                        ((IParamControl)m_LibrarySettingsControl).ForceValidation();
                    }
                    else if(m_LibraryScoringControl.Focus())
                    {
                        ((IParamControl)m_LibraryScoringControl).ForceValidation();
                    }
                }
                else
                {
                    DoForcedValidation();
                }

                // Saves edits from the settings child into the per-library entry it was bound to,
                // so the parameter list holds them; skipped when nothing was bound or a move is in
                // progress.
                if (m_previousIndex != -1 && !m_moveUpOrDown)
                {
                    IPSetLibrarySearchParameters psLibSearchParam = m_LibrarySettingsControl.ParameterSets[0].CurrentPSet as IPSetLibrarySearchParameters;
                    m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.SetPSetLibrarySearchParameters(m_previousIndex, psLibSearchParam);
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Delegates to AreCurrentSetsValid inside the same trace wrapper as the other interface
        /// members.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                return AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Rejected for the same reason as CurrentParameterSet; originals arrive through
        /// ParameterSets.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the three-slot array; the setter sorts each incoming reference by the runtime
        /// type of its OriginalPSet.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored, leaving every stored set and the UI untouched.
                if (value != null)
                {
                    foreach (PSetReferences pset in value)
                    {
                        // A pair is kept only when OriginalPSet and CurrentPSet are of the same
                        // set type; mismatched or other types are skipped without error.
                        PSetLibrarySearch originalPSetLibrarySearch = pset.OriginalPSet as PSetLibrarySearch;
                        if (originalPSetLibrarySearch != null)
                        {
                            PSetLibrarySearch currentPSetLibrarySearch = pset.CurrentPSet as PSetLibrarySearch;
                            if (currentPSetLibrarySearch != null)
                            {
                                m_OriginalPSetLibrarySearch = originalPSetLibrarySearch;
                                m_CurrentPSetLibrarySearch = currentPSetLibrarySearch;
                                m_PSets[0].OriginalPSet = m_OriginalPSetLibrarySearch;
                                m_PSets[0].CurrentPSet = m_CurrentPSetLibrarySearch;
                            }
                        }
                        else
                        {
                            PSetMultipleLibrarySelection originalPSetMultiLibSelection = pset.OriginalPSet as PSetMultipleLibrarySelection;
                            if(originalPSetMultiLibSelection != null)
                            {
                                PSetMultipleLibrarySelection currentPSetMultiLibSelection = pset.CurrentPSet as PSetMultipleLibrarySelection;
                                if (currentPSetMultiLibSelection != null)
                                {
                                    m_OriginalPSetMultiLibSelection = originalPSetMultiLibSelection;
                                    m_CurrentPSetMultiLibSelection = currentPSetMultiLibSelection;
                                    m_PSets[1].OriginalPSet = m_OriginalPSetMultiLibSelection;
                                    m_PSets[1].CurrentPSet = m_CurrentPSetMultiLibSelection;
                                }
                            }
                            else
                            {
                                PSetSearchLibraryOptions originalPSetSearchLibraryOption = pset.OriginalPSet as PSetSearchLibraryOptions;
                                if (originalPSetSearchLibraryOption != null)
                                {
                                    PSetSearchLibraryOptions currentPSetSearchLibraryOption = pset.CurrentPSet as PSetSearchLibraryOptions;
                                    if (currentPSetSearchLibraryOption != null)
                                    {
                                        m_OriginalPSetSearchLibraryOption = originalPSetSearchLibraryOption;
                                        m_CurrentPSetSearchLibraryOption = currentPSetSearchLibraryOption;
                                        m_PSets[2].OriginalPSet = m_OriginalPSetSearchLibraryOption;
                                        m_PSets[2].CurrentPSet = m_CurrentPSetSearchLibraryOption;
                                    }
                                }
                            }
                        }
                    }

                    // The UI is rebuilt once both the library search and selection sets are known;
                    // since the fields persist between calls, they may arrive in separate
                    // assignments. Without the options set, the enable helpers leave the controls
                    // as they are.
                    if (m_OriginalPSetLibrarySearch != null && m_OriginalPSetMultiLibSelection != null)
                    {
                        PopulateUIControl(m_CurrentPSetMultiLibSelection, m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters as PSetMultipleLibrarySearchParameters);
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }
                }
            }
        }

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Same rebuild sequence as Default, gated on ResetUIControl reporting success.
        /// </summary>
        void IParamControl.Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (ResetUIControl())
                {
                    PopulateUIControl(m_CurrentPSetMultiLibSelection, m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters as PSetMultipleLibrarySearchParameters);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                return m_ShowErrorProviderIcons;
            }
            set
            {
                m_ShowErrorProviderIcons = value;
            }
        }
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Shows the Scoring tab only in advanced mode, inserting it at position 1 after Settings;
        /// the Contains checks stop repeated calls from inserting or removing it twice. Does
        /// nothing before the library search set is known.
        /// </summary>
        private void AddRemoveScoringTabPage()
        {
            if (m_CurrentPSetLibrarySearch != null)
            {
                if (m_CurrentPSetLibrarySearch.IsAdvancedSelected )
                {
                    if (!m_tabControl.Contains(m_tabPageScoring))
                    {
                        m_tabControl.TabPages.Insert(1, m_tabPageScoring);
                        // The scoring child is re-parented and docked each time its page is put
                        // back.
                        m_LibraryScoringControl.Parent = m_tabPageScoring;
                        m_LibraryScoringControl.Dock = DockStyle.Fill;
                    }
                }
                else
                {
                    if (m_tabControl.Contains(m_tabPageScoring))
                    {
                        m_tabControl.TabPages.Remove(m_tabPageScoring);
                    }
                }
            }
        }

        /// <summary>
        /// The add button is not touched here, so a library can still be added while search is off,
        /// and adding one turns the flag on.
        /// </summary>
        private void EnableDisableControl()
        {
            if (m_CurrentPSetSearchLibraryOption != null)
            {
                if (m_CurrentPSetSearchLibraryOption.PerformUnitMassLibrarySearch)
                {
                    m_lstBoxLibrarySelection.Enabled = true;
                    m_btnMoveUp.Enabled = true;
                    m_btnMoveDown.Enabled = true;
                    m_btnRemoveLibrary.Enabled = true;
                    m_tabControl.Enabled = true;
                }
                else
                {
                    m_lstBoxLibrarySelection.Enabled = false;
                    m_btnMoveUp.Enabled = false;
                    m_btnMoveDown.Enabled = false;
                    m_btnRemoveLibrary.Enabled = false;
                    m_tabControl.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Creates both child editors, docks them into their pages and registers each for indicator
        /// events; the scoring child is parented even though AddRemoveScoringTabPage may later take
        /// its page out.
        /// </summary>
        private void Init()
        {
            m_LibrarySettingsControl = new LibrarySearchSettingsUIControl();
            m_LibrarySettingsControl.Parent = m_tabPageSettings;
            m_LibrarySettingsControl.Dock = DockStyle.Fill;
            AddUIParamControlsToList(m_LibrarySettingsControl);

            m_LibraryScoringControl = new LibrarySearchScoringUIControl();
            m_LibraryScoringControl.Parent = m_tabPageScoring;
            m_LibraryScoringControl.Dock = DockStyle.Fill;
            AddUIParamControlsToList(m_LibraryScoringControl);
        }

        // 
        // Utility method to register an event handler for our parameter controls that fire the
        // IndicatorIconChange event. This also adds the control to a list of controls we want
        // to monitor for indicator changes.
        //

        private void AddUIParamControlsToList(BaseUIParamControl paramControl)
        {
            // Controls without IIndicatorIcon are neither subscribed nor listed, so they never
            // affect tab icons.
            IIndicatorIcon indicator = paramControl as IIndicatorIcon;
            if (indicator != null)
            {
                indicator.IndicatorIconChangeEvent += new EventHandler(OnParamControl_IndicatorIconChangeEvent);
                m_UIParamControls.Add(indicator);
            }
        }

        //
        // Event handler called by the child parameter controls when the indicator icon is modified.
        //

        private void OnParamControl_IndicatorIconChangeEvent(object sender, EventArgs e)
        {
            // Recomputes tab icons for all watched children, not only the sender.
            try
            {
                if (m_tabControl == null)
                {
                    return;
                }

                // Off the UI thread, the same handler is queued with BeginInvoke and runs again on
                // the control's thread, where InvokeRequired is false.
                if (!m_tabControl.InvokeRequired)
                {
                    UpdateTabIconDisplay();
                }
                else
                {
                    EventHandler eh = new EventHandler(OnParamControl_IndicatorIconChangeEvent);
                    try
                    {
                        BeginInvoke(eh, new object[] { sender, e });
                    }
                    catch (System.Exception ex)
                    {
                        // Exceptions are traced at Error level and rethrown unchanged.
                        Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                        throw;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
        }

        //
        // Utility method that updates the icons displayed for the child controls as their error/warning/change state
        // changes.
        //
        private void UpdateTabIconDisplay()
        {
            if (m_tabControl == null)
            {
                return;
            }

            // Each child sets the icon of the tab page that is its parent; children parented
            // elsewhere are skipped.
            foreach (IIndicatorIcon indicator in m_UIParamControls)
            {
                Control control = (Control)indicator;
                TabPage tabPage = control.Parent as TabPage;
                if (tabPage != null)
                {
                    IIndicatorIcon indicatorControl = control as IIndicatorIcon;
                    // Priority is error, then warning, then change: a child with both an error and
                    // a warning message shows the error icon and the error text as tooltip.
                    if (indicatorControl.ErrorMessage.Length > 0)
                    {
                        tabPage.ImageKey = Properties.Resource.String_erroricon; 
                        tabPage.ToolTipText = indicatorControl.ErrorMessage;
                    }
                    else if (indicatorControl.WarningMessage.Length > 0)
                    {
                        tabPage.ImageKey = Properties.Resource.String_warningicon;
                        tabPage.ToolTipText = indicatorControl.WarningMessage;
                    }
                    else if (indicatorControl.ChangeMessage.Length > 0)
                    {
                        tabPage.ImageKey = Properties.Resource.String_changeicon;
                        tabPage.ToolTipText = indicatorControl.ChangeMessage;
                    }
                    else
                    {
                        // With no message of any kind both icon and tooltip are cleared.
                        tabPage.ImageKey = string.Empty;
                        tabPage.ToolTipText = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list box from the selection set, binds the children to the first library's
        /// parameters, then refreshes the Scoring tab, enabled state and move buttons.
        /// </summary>
        private void PopulateUIControl(PSetMultipleLibrarySelection pSetLibSelection,PSetMultipleLibrarySearchParameters pSetMultipleLibSrchParam)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Clearing the list may fire the selection handler, so no index is held to save first.
            m_previousIndex = -1;
            m_lstBoxLibrarySelection.Items.Clear();
            // m_latestIndex counts up from -1 as items are added and ends at Count minus one, e.g.
            // 2 for three libraries.
            m_latestIndex = -1;
            m_previousIndex = -1;
            if (pSetLibSelection != null)
            {
                for (int i = 0; i < pSetLibSelection.Count; i++)
                {
                    IPSetLibrarySelection pSetLibrarySelection = pSetLibSelection.GetPSetLibrarySelection(i);
                    string dbPath = pSetLibrarySelection.SpectralLibraryPath;
                    m_lstBoxLibrarySelection.Items.Add(dbPath);
                    m_latestIndex++;
                }

                if (m_lstBoxLibrarySelection.Items.Count > 0)
                {
                    // Selecting item 0 runs the selection handler, which binds the children to
                    // entry 0; with m_previousIndex at -1 nothing is written back first.
                    m_lstBoxLibrarySelection.SelectedIndex = 0;
                }
            }

            if (pSetMultipleLibSrchParam != null)
            {
                // With no per-library blocks the tabs are hidden; otherwise the children are bound
                // to block 0, matching the selection above, with a Clone of it as original.
                if (pSetMultipleLibSrchParam.Count != 0)
                {
                    m_tabControl.Visible = true;
                    PSetReferences[] pSet = new PSetReferences[1];
                    pSet[0].OriginalPSet = m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.GetPSetLibrarySearchParameters(0).Clone();
                    pSet[0].CurrentPSet = m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.GetPSetLibrarySearchParameters(0);
                    m_LibrarySettingsControl.ParameterSets = pSet;
                    m_LibraryScoringControl.ParameterSets = pSet;
                }
                else
                {
                    m_tabControl.Visible = false;
                }
            }

            // Runs after the list is filled so the move buttons see the new selection and item
            // count.
            AddRemoveScoringTabPage();
            EnableDisableControl();
            EnableMoveBtns();
        }

        #endregion

        #region Event Handler
        /// <summary>
        /// Opens a file dialog near the most recently listed library, appends each chosen file as a
        /// new library with default search parameters, and turns unit-mass search on.
        /// </summary>
        private void m_btnAddLibrary_Click(object sender, EventArgs e)
        {
            string libFileName = string.Empty;
            string[] s = new string[1] { string.Empty };
            if (this.m_latestIndex >= 0)
            {
                //get the last selected file name
                string filePath = this.m_CurrentPSetMultiLibSelection.GetPSetLibrarySelection(this.m_latestIndex).SpectralLibraryPath;
                // Splits the last library path at its final separator: for D:\Spectra\lib1.L the
                // folder becomes D:\Spectra and lib1.L is passed to the dialog control as the file
                // name.
                int lastChar = filePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                if (lastChar != -1)
                {
                    this.m_libraryPath = filePath.Substring(0, lastChar);
                    libFileName = filePath.Substring(lastChar + 1, filePath.Length - lastChar - 1);
                    s = new string[1];
                    s[0] = libFileName;
                }

                // With no folder known yet, uses the first of CsSpecLibraryPath and
                // MhSpecLibraryPath that exists, else the home path from CoreUtilities.
                if (this.m_libraryPath == string.Empty)
                {
                    string csLibPath = CoreUtilities.CsSpecLibraryPath();
                    string mhLibPath = CoreUtilities.MhSpecLibraryPath();
                    if (System.IO.Directory.Exists(csLibPath))
                    {
                        m_libraryPath = csLibPath;
                    }
                    else if (System.IO.Directory.Exists(mhLibPath))
                    {
                        m_libraryPath = mhLibPath;
                    }
                    else
                    {
                        m_libraryPath = CoreUtilities.GetCustomerHomePath();
                    }
                }
            }
            else
            {
                // With an empty list the dialog starts in MhSpecLibraryPath, without an existence
                // check.
                this.m_libraryPath = CoreUtilities.MhSpecLibraryPath();
            }

            Agilent.MassSpectrometry.DataAnalysis.FileDialogControls.LibraryFileDialogMethodOpenControl spectrumLibraryFileOpenControl;
            spectrumLibraryFileOpenControl = new Agilent.MassSpectrometry.DataAnalysis.FileDialogControls.LibraryFileDialogMethodOpenControl();
            // Limits the dialog to *.xml and *.L files, starting in m_libraryPath with the derived
            // file name.
            spectrumLibraryFileOpenControl.Initialize(Properties.Resource.LXMLFile, "*.xml,*.L", this.m_libraryPath, s);
            
            Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog.ITallalorFileSelectionDialog fileBrowser = null;
            fileBrowser = QualFileDialogHelper.CreateFileDialogAndSetParameters(true, string.Empty, string.Empty,
                                        Properties.Resource.DialogTitle,
                                        Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog.DialogMode.Open,
                                        this.m_libraryPath, false, spectrumLibraryFileOpenControl);

            // A false result appends nothing, but the steps after this block still run.
            if (fileBrowser.ShowDialog())
            {
                m_tabControl.Visible = true;
                string[] searchedLibList = fileBrowser.SelectedFilePaths;
                IPSetLibrarySelection psLibSel = null;
                IPSetLibrarySearchParameters psSrchParam = null;
                // Each file adds one list item, one selection entry and one default parameter
                // block, keeping the three lists index-aligned.
                foreach (string fileName in searchedLibList)
                {
                    this.m_lstBoxLibrarySelection.Items.Add(fileName);
                    this.m_latestIndex++;
                    psLibSel = (new PSetLibrarySelection() as IPSetLibrarySelection);
                    psLibSel.SpectralLibraryPath = fileName;                    
                    this.m_CurrentPSetMultiLibSelection.Append(psLibSel);
                    psSrchParam = (new PSetLibrarySearchParameters() as IPSetLibrarySearchParameters);
                    this.m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.Append(psSrchParam);
                    // Recording the current selection first lets the handler save the shown
                    // library's edits before binding the children to the new item; adding two
                    // files to one listed library ends with index 2 selected.
                    m_previousIndex = m_lstBoxLibrarySelection.SelectedIndex;
                    this.m_lstBoxLibrarySelection.SelectedIndex = this.m_latestIndex;
                }
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
            // Runs whether or not the dialog was confirmed; the enable helpers then unlock the
            // list and buttons.
            m_CurrentPSetSearchLibraryOption.PerformUnitMassLibrarySearch = true;
            EnableDisableControl();
            EnableMoveBtns();
        }
        
        
        /// <summary>
        /// Removes the selected library from the list box and from both parameter lists at the same
        /// index; nothing happens without a selection.
        /// </summary>
        private void m_btnRemoveLibrary_Click(object sender, EventArgs e)
        {
            if (m_lstBoxLibrarySelection.SelectedItem != null)
            {
                int selectedIndex = m_lstBoxLibrarySelection.SelectedIndex;
                // Moving the selection to a neighbour before removal makes the handler save the
                // child's edits to the entry about to go and bind the children to the neighbour,
                // so they never show a removed entry.
                m_previousIndex = m_lstBoxLibrarySelection.SelectedIndex;
                // The next item is preferred and the previous one used only when removing the
                // last; a sole item keeps its selection. Example: removing index 2 of three
                // selects index 1.
                if (selectedIndex < m_lstBoxLibrarySelection.Items.Count - 1)
                {
                    m_lstBoxLibrarySelection.SelectedIndex = selectedIndex + 1;
                }
                else if (selectedIndex == m_lstBoxLibrarySelection.Items.Count - 1 && selectedIndex > 0)
                {
                    m_lstBoxLibrarySelection.SelectedIndex = selectedIndex - 1;
                }

                m_lstBoxLibrarySelection.Items.RemoveAt(selectedIndex);
                m_CurrentPSetMultiLibSelection.RemoveByIndex(selectedIndex);
                m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.RemoveByIndex(selectedIndex);
                m_latestIndex--;
                // Re-read after removal so m_previousIndex names whatever the list box shows now,
                // or -1 when empty.
                m_previousIndex = m_lstBoxLibrarySelection.SelectedIndex;
                if (m_lstBoxLibrarySelection.Items.Count == 0)
                {
                    // An empty list hides the parameter tabs, as PopulateUIControl does when there
                    // are no parameter blocks.
                    m_tabControl.Visible = false;
                }
                EnableMoveBtns();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Swaps the selected library with the one above in both parameter lists and the list box,
        /// keeping it selected at its new spot; EnableMoveBtns enables this only for a selected
        /// index above 0.
        /// </summary>
        private void m_btnMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Held through the swap so the handler does not write the child's set to the old
                // index, where the neighbour now sits.
                m_moveUpOrDown = true;

                int selectedIndex = m_lstBoxLibrarySelection.SelectedIndex;
                m_CurrentPSetMultiLibSelection.MoveUp(selectedIndex);
                m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.MoveUp(selectedIndex);
                String str = m_lstBoxLibrarySelection.Items[selectedIndex - 1] as String;
                // The handler is detached while both items are rewritten so it does not run
                // against a half-swapped list.
                m_lstBoxLibrarySelection.SelectedIndexChanged -= new System.EventHandler(this.m_lstBoxLibrarySelection_SelectedIndexChanged);
                m_lstBoxLibrarySelection.Items[selectedIndex - 1] = m_lstBoxLibrarySelection.Items[selectedIndex] as String;
                m_lstBoxLibrarySelection.Items[selectedIndex] = str;
                m_lstBoxLibrarySelection.SelectedIndexChanged += new System.EventHandler(this.m_lstBoxLibrarySelection_SelectedIndexChanged);
                // Selecting the new position runs the handler, which binds the children to the
                // moved entry and records its index.
                m_lstBoxLibrarySelection.SelectedIndex = selectedIndex - 1;
                EnableMoveBtns();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                m_moveUpOrDown = false;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Mirror of m_btnMoveUp_Click towards the end of the list; EnableMoveBtns enables it only
        /// while the selected item is not the last.
        /// </summary>
        private void m_btnMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                m_moveUpOrDown = true;
                int selectedIndex = m_lstBoxLibrarySelection.SelectedIndex;
                //Update both MultplSet and LibrarySetting object
                m_CurrentPSetMultiLibSelection.MoveDown(selectedIndex);
                m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.MoveDown(selectedIndex);
                // The item below is saved before being overwritten so the two list box entries can
                // be swapped.
                String str = m_lstBoxLibrarySelection.Items[selectedIndex + 1] as String;
                m_lstBoxLibrarySelection.SelectedIndexChanged -= new System.EventHandler(this.m_lstBoxLibrarySelection_SelectedIndexChanged);
                m_lstBoxLibrarySelection.Items[selectedIndex + 1] = m_lstBoxLibrarySelection.Items[selectedIndex] as String;
                m_lstBoxLibrarySelection.Items[selectedIndex] = str;
                m_lstBoxLibrarySelection.SelectedIndexChanged += new System.EventHandler(this.m_lstBoxLibrarySelection_SelectedIndexChanged);
                m_lstBoxLibrarySelection.SelectedIndex = selectedIndex + 1;
                EnableMoveBtns();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                // Cleared after the new selection was handled, so later selection changes save
                // edits again.
                m_moveUpOrDown = false;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Keeps the child editors bound to the selected library: saves the set they were editing
        /// to m_previousIndex, then binds them to the new selection.
        /// </summary>
        private void m_lstBoxLibrarySelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                int selectedIndex = m_lstBoxLibrarySelection.SelectedIndex;

                //update the previous selected item in muliplsetsearch->paramset object with user modifications 
                if (m_previousIndex != -1 && !m_moveUpOrDown)
                {
                    IPSetLibrarySearchParameters psLibSearchParam = m_LibrarySettingsControl.ParameterSets[0].CurrentPSet as IPSetLibrarySearchParameters;
                    m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.SetPSetLibrarySearchParameters(m_previousIndex, psLibSearchParam);
                }

                //update the newly selected item in librarysettingcontrol as currentset 
                if (selectedIndex != -1)
                {
                    // OriginalPSet gets a Clone of the entry and CurrentPSet the entry as
                    // returned; the same pair goes to both children.
                    PSetReferences[] pSet = new PSetReferences[1];
                    pSet[0].OriginalPSet = m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.GetPSetLibrarySearchParameters(selectedIndex).Clone();
                    pSet[0].CurrentPSet = m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.GetPSetLibrarySearchParameters(selectedIndex);
                    m_LibrarySettingsControl.ParameterSets = pSet;
                    m_LibraryScoringControl.ParameterSets = pSet;
                    EnableMoveBtns();
                }
                // Becomes -1 when nothing is selected, which disables the next writeback.
                m_previousIndex = m_lstBoxLibrarySelection.SelectedIndex;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #region Error Handling

        /// <summary>
        /// A difference between current and original selection clears all icons and shows the
        /// change icon and tooltip; equality clears only the change icon and tooltip, leaving any
        /// error icon.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (!m_CurrentPSetMultiLibSelection.Equals(m_OriginalPSetMultiLibSelection))
                {
                    UIControlUtilities.ClearIcons(m_lstBoxLibrarySelection, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    m_ChangeProvider.SetError(m_lstBoxLibrarySelection, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.mesg_ValueChange);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_lstBoxLibrarySelection, Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.mesg_ValueChange);
                }
                else
                {
                    m_ChangeProvider.SetError(m_lstBoxLibrarySelection, string.Empty);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_lstBoxLibrarySelection, string.Empty);
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }

        /// <summary>
        /// A valid selection set only refreshes the change icon; otherwise each invalid entry
        /// replaces the icons with an error naming its path.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (m_CurrentPSetMultiLibSelection.Validate())
                {
                    CheckForChangesAndSetIcon();
                }
                else
                {
                    // Each invalid entry overwrites the previous message, so the last wins: with
                    // entries 0 and 2 invalid the error names entry 2. If Validate fails while
                    // every entry reports IsValid, the icons stay as they were.
                    for (int i = 0; i < m_CurrentPSetMultiLibSelection.Count; i++)
                    {
                        if (!m_CurrentPSetMultiLibSelection.GetPSetLibrarySelection(i).IsValid)
                        {
                            UIControlUtilities.ClearIcons(m_lstBoxLibrarySelection, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                            // The message names the library that could not be loaded.
                            m_ErrorProvider.SetError(m_lstBoxLibrarySelection, String.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resource.ErrorInDef, new object[] { m_CurrentPSetMultiLibSelection.GetPSetLibrarySelection(i).SpectralLibraryPath }));
                            UIControlUtilities.SetToolTip(m_ToolTip, m_lstBoxLibrarySelection, String.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resource.ErrorInDef, new object[] { m_CurrentPSetMultiLibSelection.GetPSetLibrarySelection(i).SpectralLibraryPath }));
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        #endregion

        #region General Utilities
        /// <summary>
        /// Does nothing while the options set is missing or unit-mass search is off. Up needs a
        /// selected index above 0, down a selection that is not last: of three items, index 0
        /// enables only down, index 2 only up, and no selection disables both.
        /// </summary>
        private void EnableMoveBtns()
        {
            if (m_CurrentPSetSearchLibraryOption != null && m_CurrentPSetSearchLibraryOption.PerformUnitMassLibrarySearch == true)
            {
                if (m_lstBoxLibrarySelection.SelectedIndex > 0)
                {
                    m_btnMoveUp.Enabled = true;
                }
                else
                {
                    m_btnMoveUp.Enabled = false;
                }

                if (m_lstBoxLibrarySelection.SelectedIndex != m_lstBoxLibrarySelection.Items.Count -1
                    && m_lstBoxLibrarySelection.SelectedIndex > -1)
                {
                    m_btnMoveDown.Enabled = true;
                }
                else
                {
                    m_btnMoveDown.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Hands the group box's mouse-down to the base class OnMouseDown with the group box's
        /// event arguments unchanged, so coordinates stay relative to the group box.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        #endregion
    }
}
