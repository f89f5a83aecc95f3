/*
 * Code-behind for a settings panel that edits three pairs of parameter sets: the LC search
 * tolerances, the library selection (path plus apply-to-database flag), and the search-library
 * options, whose unit-mass flag switches the panel's inputs on or off. Assigning ParameterSets
 * binds each original/current pair, then fills the controls, marks changes and validates, in that
 * order. User edits flow back through Validating and Click handlers that write into the current
 * sets and rerun change marking and validation. Key presses raise PartialDataChangeEvent so the
 * host can re-check the page. Error, warning and change icons share the three providers, the
 * tooltip and a timer with the UIControlUtilities helpers.
 */
using System;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
using Agilent.MassSpectrometry.DataAnalysis.Extensibility;
using Agilent.MassSpectrometry.DataAnalysis.FileDialogControls;
using System.Globalization;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using  Agilent.MassSpectrometry.FileIO;
using Agilent.MassSpectrometry.DataAnalysis.CoreSpectralLibrarySearch;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Settings control for the LC library search
    /// </summary>
    public partial class LibrarySearchLCSettingsUIControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Search-options pair held in ParameterSets slot 2; here only PerformUnitMassLibrarySearch
        /// is read, to gate the inputs, and it is written by the Browse handler.
        /// </summary>
        private PSetSearchLibraryOptions m_OriginalPSetSearchLibraryOption;
        private PSetSearchLibraryOptions m_CurrentPSetSearchLibraryOption;      

        #region Member Variables

        /// <summary>
        /// Tolerance pair (slot 0): the current set receives edits, the original is only compared
        /// against it when change icons are set.
        /// </summary>
        private PSetLibrarySearchLC m_OriginalParamSet;
        private PSetLibrarySearchLC m_CurrentParamSet;
        /// <summary>
        /// Library-selection pair (slot 1), holding the spectral library path and the
        /// apply-to-database flag.
        /// </summary>
        private PSetLibrarySelection m_OriginalLibrarySelection;
        private PSetLibrarySelection m_CurrentLibrarySelection;
        /// <summary>
        /// Set after the first partial-data event while no control shows an error or warning;
        /// cleared only when ParameterSets is assigned.
        /// </summary>
        private bool m_EventRaised;

        /// <summary>
        /// When false, neither CheckValidation nor CheckForChangesAndSetIcon puts icons on
        /// controls.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Tracing in this class writes only when the switch is at Info level or higher.
        /// </summary>
        private static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("LibrarySearchLCSettingsUIControl", "LibrarySearchLCSettingsUIControl debugging");

        /// <summary>
        /// Keys and controls handed together to the UIControlUtilities error/warning helpers; the
        /// key list also holds KeySearchCriteria, which has no control here, so the two lists
        /// differ in length.
        /// </summary>
        private System.Collections.Generic.List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        private List<string> m_extensions = new List<string>();
        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LibrarySearchLCSettingsUIControl()
        {
          
            // InitializeComponent must run first because the next two calls set Tags and attach
            // handlers on the controls it creates.
            InitializeComponent();
            AssociateControlsWithParamters();
            EnableEventHandlers();
       
            m_grpboxLibrarySelection.Text = Properties.Resource.LibrarySelection;
            m_GroupSingleMz.Text = Properties.Resource.MSMSsearch;
            

            // The ParameterSets setter fills these three slots, indexed by parameter set type; it
            // assigns into the existing elements rather than creating new ones.
            m_PSets = new PSetReferences[3];
            
            // The timer is started by the path warning paths in SetDatabasePath and passed to the
            // helpers; its tick is handed back to UIControlUtilities.
            m_Timer.Tick += new EventHandler(OnTimerTick);
        }
        #endregion

        #region Methods
     
        /// <see cref="IParamControl.AreParameterSetsEqual()"/>
        bool IParamControl.AreParameterSetsEqual()
        {
            // Tracing only; the comparison itself is done by AreAllParameterSetsEqual.
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <see cref="IParamControl.CurrentParameterSet"/>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // This control works with several parameter sets at once through ParameterSets, so
                // the single-set accessors reject both get and set.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <see cref="IParamControl.Default()"/>
        public void Default()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI is refreshed only when defaults were actually applied. Error state is cleared
            // before validating, so afterwards only parameters that are still invalid carry an
            // error icon.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet, m_CurrentLibrarySelection);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <see cref="IParamControl.ErrorMessage"/>
        string IParamControl.ErrorMessage
        {
            // Holds the last validation or warning message written by CheckValidation or the
            // UIControlUtilities helpers.
            get { return m_ErrorInfo; }
        }

        /// <see cref="IParamControl.ForceValidation()"/>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <see cref="IParamControl.IsCurrentSetValid()"/>
        bool IParamControl.IsCurrentSetValid()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <see cref="IParamControl.OriginalParameterSet"/>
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

        /// <see cref="IParamControl.ParameterSets"/>
        public PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            // A null array is ignored and leaves the old bindings and UI untouched.
            set
            {
                if (value != null)
                {
                    PSetLibrarySearchLC orig1 = null;
                    PSetLibrarySearchLC curr1 = null;

                    PSetLibrarySelection orig2 = null;
                    PSetLibrarySelection curr2 = null;
                    PSetSearchLibraryOptions orig3 = null;
                    PSetSearchLibraryOptions curr3 = null;


                    // Each entry is sorted by the type of its original set. An entry is used only
                    // if its current set has the same type, and a later entry of the same type
                    // overwrites an earlier one. Entries of any other type are skipped.
                    foreach (PSetReferences pSetRefs in value)
                    {
                        orig1 = pSetRefs.OriginalPSet as PSetLibrarySearchLC;
                        if(orig1 != null)
                        {
                            curr1 = pSetRefs.CurrentPSet as PSetLibrarySearchLC;
                            if(curr1 != null)
                            {
                                m_OriginalParamSet = orig1;
                                m_CurrentParamSet = curr1;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                            }
                        }
                        else
                        {
                            orig2 = pSetRefs.OriginalPSet as PSetLibrarySelection;
                            if(orig2 != null)
                            {
                                curr2 = pSetRefs.CurrentPSet as PSetLibrarySelection;
                                if(curr2!= null)
                                {
                                    m_OriginalLibrarySelection = orig2;
                                    m_CurrentLibrarySelection = curr2;
                                    m_PSets[1].OriginalPSet = m_OriginalLibrarySelection;
                                    m_PSets[1].CurrentPSet = m_CurrentLibrarySelection;
                                }
                            }
                            else
                            {
                                orig3 = pSetRefs.OriginalPSet as PSetSearchLibraryOptions;
                                if ( orig3 != null)
                                {
                                    curr3 = pSetRefs.CurrentPSet as PSetSearchLibraryOptions;
                                    if(curr3 != null)
                                    {
                                        m_OriginalPSetSearchLibraryOption = orig3;
                                        m_CurrentPSetSearchLibraryOption = curr3;
                                        m_PSets[2].OriginalPSet = m_OriginalPSetSearchLibraryOption;
                                        m_PSets[2].CurrentPSet = m_CurrentPSetSearchLibraryOption;
                                    }
                                }
                            }
                        }
                    }

                    // DisplayLabels reads the current library selection, so the array is expected
                    // to carry a PSetLibrarySelection pair.
                    DisplayLabels();

                    // Same order as Default and Reset: fill the controls, mark changes, then
                    // validate; error state is not reset here.
                    PopulateUIControl(m_CurrentParamSet, m_CurrentLibrarySelection);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    
                    // Re-arms the one-shot partial-data event for the newly bound sets.
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Partial data change event. The subscriber can enable or disable stuff
        /// subject to the partial validation done in this control.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <see cref="IParamControl.Reset()"/>
        public void Reset()
        {

            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The controls are refreshed only when ResetUIControl reports success; the steps after
            // it follow the same order as in Default.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet, m_CurrentLibrarySelection);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }           
        }     
        
        /// <summary>
        /// Property to turn on or off the setting of the error provider icons
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        /// <summary>
        /// Commits a typed library path. Assigning SpectralLibraryPath may throw, and each failure
        /// path puts the previous text back in the box and shows a warning. A null e is allowed, in
        /// which case nothing is cancelled.
        /// </summary>
        private void SetDatabasePath( string dbFilename, CancelEventArgs e )
        {
            if (m_CurrentLibrarySelection != null)
            {
                string prevPathValue = string.Empty;

                try
                {
                    prevPathValue = m_CurrentLibrarySelection.SpectralLibraryPath;

                    m_CurrentLibrarySelection.SpectralLibraryPath = dbFilename;
                    this.m_txtSpectralLibraryPath.Text = dbFilename;   

                    // If the warning helper returns false and a Validating event is in progress,
                    // the event is cancelled so focus stays in the path box; change marking and
                    // validation are skipped.
                    if (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_txtSpectralLibraryPath) == false && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }

                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();

                }
                catch (System.IO.IOException xe)
                {
                    // Only the text box is restored here; the parameter is not reassigned.
                    m_txtSpectralLibraryPath.Text = prevPathValue;

                    // If the selection itself is now invalid, normal validation shows the error
                    // and the event is not cancelled. Otherwise focus is held and a warning
                    // explains the load failure.
                    bool Valid = ((Parameter)m_CurrentLibrarySelection).Validate();
                    if (Valid != true)
                    {
                        ValidateCurrentParameterSet();
                        return;
                    }

                    if (e != null)
                        e.Cancel = true;

                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    string dbErrorMsg;
                    // The wording of the exception message decides between the access-denied text
                    // and the general load-error text.
                    if (xe.Message.Contains("another process"))
                    {
                        dbErrorMsg = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.Msg_DbFile_AccessDenied, dbFilename);
                    }
                    else
                    {
                        dbErrorMsg = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.Msg_DbFile_LoadError, dbFilename);
                    }
                    ClearIcons(m_txtSpectralLibraryPath);
                    m_WarningProvider.SetError(m_txtSpectralLibraryPath, dbErrorMsg);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_txtSpectralLibraryPath, dbErrorMsg);

                }
                catch (Exception ex)
                {
                    m_txtSpectralLibraryPath.Text = prevPathValue;

                    bool Valid = ((Parameter)m_CurrentLibrarySelection).Validate();
                    if (Valid != true)
                    {
                        ValidateCurrentParameterSet();
                        return;
                    }

                    if (e != null)
                        e.Cancel = true;

                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    string dbErrorMsg;
                    // An empty (trimmed) path gets the empty-field message; any other path gets
                    // the invalid-database message naming the file.
                    if (dbFilename.Equals(String.Empty))
                    {
                        dbErrorMsg = Properties.Resource.Msg_EmptyFieldValue;
                    }
                    else
                    {
                        dbErrorMsg = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.Msg_InvalidDbFile, dbFilename);
                    }
                    ClearIcons(m_txtSpectralLibraryPath);
                    m_WarningProvider.SetError(m_txtSpectralLibraryPath, dbErrorMsg);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_txtSpectralLibraryPath, dbErrorMsg);


                    // This exception type is rethrown after the warning is shown; every other
                    // exception stays handled here.
                    if (ex is MSDAApplicationException)
                        throw;
                }
            }
        }


        #endregion

        #region Private Methods

     
        #region - General -
        /// <summary>
        /// The Tags pair each input with its parameter key. The boxes' keys match the keys
        /// PopulateUIControl reads them from and the keys CheckValidation marks them with.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            m_txtSpectralLibraryPath.Tag = PSetLibrarySelection.KeySpectralLibraryPath;
            m_chkApplyToDatabase.Tag = PSetLibrarySelection.KeyApplyToSearchDb;

            m_txtPrecursorPpm.Tag = PSetLibrarySearchLC.KeyPrecursorIonPpm;
            m_txtPrecursorDa.Tag = PSetLibrarySearchLC.KeyPrecursorIonMz;
            m_txtProductPpm.Tag = PSetLibrarySearchLC.KeyProductIonPpm;
            m_txtProductDa.Tag = PSetLibrarySearchLC.KeyProductIonMz;

            this.m_ListOfKeys.Add(PSetLibrarySearchLC.KeySearchCriteria);
            this.m_ListOfKeys.Add(PSetLibrarySelection.KeySpectralLibraryPath);
            this.m_ListOfKeys.Add(PSetLibrarySelection.KeyApplyToSearchDb);
            this.m_ListOfKeys.Add(PSetLibrarySearchLC.KeyPrecursorIonPpm);
            this.m_ListOfKeys.Add(PSetLibrarySearchLC.KeyPrecursorIonMz);
            this.m_ListOfKeys.Add(PSetLibrarySearchLC.KeyProductIonPpm);
            this.m_ListOfKeys.Add(PSetLibrarySearchLC.KeyProductIonMz);

            this.m_ListOfControls.Add(m_txtSpectralLibraryPath);
            this.m_ListOfControls.Add(m_txtPrecursorPpm);
            this.m_ListOfControls.Add(m_txtPrecursorDa);
            this.m_ListOfControls.Add(m_txtProductPpm);
            this.m_ListOfControls.Add(m_txtProductDa);
            this.m_ListOfControls.Add(m_chkApplyToDatabase);
        }
        /// <summary>
        /// Attached once by the constructor and detached/reattached around each PopulateUIControl.
        /// Removal with a fresh delegate works because delegates compare equal by target and
        /// method.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_txtSpectralLibraryPath.Validating += new CancelEventHandler(m_txtSpectralLibraryPath_Validating);
            m_txtPrecursorPpm.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtPrecursorPpm.Validating += new CancelEventHandler(TextBox_Validating);
            m_txtPrecursorDa.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtPrecursorDa.Validating += new CancelEventHandler(TextBox_Validating);
            m_txtProductDa.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtProductDa.Validating += new CancelEventHandler(TextBox_Validating);
            m_txtProductPpm.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtProductPpm.Validating += new CancelEventHandler(TextBox_Validating);
            // Both group boxes forward mouse-downs to this control, see OnMouseDownOnGroupBox.
            m_GroupSingleMz.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
            m_grpboxLibrarySelection.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
            
            m_chkApplyToDatabase.Click += new EventHandler(m_chkApplyToDatabase_Click);
            m_btnBrowse.Click += new EventHandler(m_btnBrowse_Click);
            
        }

        /// <summary>
        /// Checkbox state goes straight into the library selection. This runs validation before
        /// change marking, the reverse of the other handlers.
        /// </summary>
        private void m_chkApplyToDatabase_Click(object sender, EventArgs e)
        {
            this.m_CurrentLibrarySelection.ApplyToSearchDb
                = this.m_chkApplyToDatabase.Checked;

            ValidateCurrentParameterSet();
            CheckForChangesAndSetIcon();
        }

        private void DisableEventHandlers()
        {
            m_txtSpectralLibraryPath.Validating -= new CancelEventHandler(m_txtSpectralLibraryPath_Validating);
            m_txtPrecursorPpm.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtPrecursorPpm.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtPrecursorDa.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtPrecursorDa.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtProductDa.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtProductDa.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtProductPpm.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtProductPpm.Validating -= new CancelEventHandler(TextBox_Validating);
            m_GroupSingleMz.MouseDown -= new MouseEventHandler(this.OnMouseDownOnGroupBox);
            m_grpboxLibrarySelection.MouseDown -= new MouseEventHandler(this.OnMouseDownOnGroupBox);

            m_btnBrowse.Click -= new EventHandler(m_btnBrowse_Click);
            m_chkApplyToDatabase.Click -= new EventHandler(m_chkApplyToDatabase_Click);
        }
        /// <summary>
        /// Handlers stay detached while values are written from code, and the finally reattaches
        /// them even when a key lookup throws. With a null tolerance set no control is written, but
        /// handlers are still reattached.
        /// </summary>
        private void PopulateUIControl(PSetLibrarySearchLC paramSet, PSetLibrarySelection paramSetLibrarySelection)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                DisableEventHandlers();

                if (paramSet != null)
                {

                    // The path comes from the library-selection set and the four tolerances from
                    // the LC set, each as its parameter's ValueString.
                    m_txtSpectralLibraryPath.Text = paramSetLibrarySelection[PSetLibrarySelection.KeySpectralLibraryPath].ValueString;
                    m_txtPrecursorDa.Text = paramSet[PSetLibrarySearchLC.KeyPrecursorIonMz].ValueString;
                    m_txtPrecursorPpm.Text = paramSet[PSetLibrarySearchLC.KeyPrecursorIonPpm].ValueString;
                    m_txtProductDa.Text = paramSet[PSetLibrarySearchLC.KeyProductIonMz].ValueString;
                    m_txtProductPpm.Text = paramSet[PSetLibrarySearchLC.KeyProductIonPpm].ValueString;

                    // Read from the field, not from the paramSetLibrarySelection argument; the two
                    // are the same object at every call site shown.
                    m_chkApplyToDatabase.Checked = this.m_CurrentLibrarySelection.ApplyToSearchDb;

                    EnableDisableControls();
                }
            }
            finally
            {
                EnableEventHandlers();
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The path box, the apply checkbox and the tolerance group are enabled only when a
        /// search-options set is bound and its unit-mass search is off; in every other case they
        /// are disabled. The Browse button is left as it is.
        /// </summary>
        private void EnableDisableControls()
        {
            if( this.m_CurrentPSetSearchLibraryOption != null )
            {
                if (m_CurrentPSetSearchLibraryOption.PerformUnitMassLibrarySearch == false)
                {
                    m_GroupSingleMz.Enabled                = true;
                    m_txtSpectralLibraryPath.Enabled           = true;
                    m_chkApplyToDatabase.Enabled           = true;

                }
                else
                {
                    m_GroupSingleMz.Enabled = false;
                    m_txtSpectralLibraryPath.Enabled = false;
                    m_chkApplyToDatabase.Enabled = false;
                }
            }
            else
            {
                m_GroupSingleMz.Enabled = false;
                m_txtSpectralLibraryPath.Enabled = false;
                m_chkApplyToDatabase.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors one SearchCriteria flag onto a checkbox and clears that flag in the current set
        /// when it is not fully present. For example, a criteria value that has only part of a
        /// two-bit flag's bits set is reduced by removing both bits.
        /// </summary>
        private void UpdateCheckBox(SearchCriteria valEnum, CheckBox chBox)
        {
            if ((m_CurrentParamSet.SearchCriteria & valEnum) == valEnum)
            {
                chBox.Checked = true;
            }
            else
            {
                chBox.Checked = false;
                m_CurrentParamSet.SearchCriteria = m_CurrentParamSet.SearchCriteria & ~valEnum;
            }
            CheckForChangesAndSetIcon();
        }
       
        /// <summary>
        /// Labels come from the parameters' DisplayName rather than from resources, so they follow
        /// the bound library selection.
        /// </summary>
        private void DisplayLabels()
        {
            m_lblSpectralLibraryPath.Text = m_CurrentLibrarySelection[PSetLibrarySelection.KeySpectralLibraryPath].DisplayName;
            m_chkApplyToDatabase.Text = m_CurrentLibrarySelection[PSetLibrarySelection.KeyApplyToSearchDb].DisplayName;
        }

        /// <summary>
        /// Validates the tolerance set first, then the library selection. A valid result runs the
        /// shared provider update over all keyed controls. An invalid tolerance set marks each
        /// invalid box through CheckValidation. The second pass runs regardless and can replace
        /// icons set by the first.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            bool valid = m_CurrentParamSet.Validate();
            if (valid == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys,
                   m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentLibrarySelection, this.m_txtSpectralLibraryPath,
                                     m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                CheckValidation(PSetLibrarySearchLC.KeyPrecursorIonMz, m_txtPrecursorDa);
                CheckValidation(PSetLibrarySearchLC.KeyPrecursorIonPpm, m_txtPrecursorPpm);
                CheckValidation(PSetLibrarySearchLC.KeyProductIonMz, m_txtProductDa);
                CheckValidation(PSetLibrarySearchLC.KeyProductIonPpm, m_txtProductPpm);
            }

            valid = m_CurrentLibrarySelection.Validate();
            if (valid == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys,
                              m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentLibrarySelection, this.m_txtSpectralLibraryPath,
                                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentLibrarySelection, this.m_chkApplyToDatabase,
                                                 m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            }
            
        }  
        
        /// <summary>
        /// The four tolerance boxes are cleared explicitly, then the helper resets every control in
        /// m_ListOfControls.
        /// </summary>
        private void ResetErrorState()
        {
           m_ErrorProvider.SetError(m_txtPrecursorPpm, string.Empty);
            m_ErrorProvider.SetError(m_txtPrecursorDa, string.Empty);
            m_ErrorProvider.SetError(m_txtProductPpm, string.Empty);
            m_ErrorProvider.SetError(m_txtProductDa, string.Empty);
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }
        
        /// <summary>
        /// A flag counts as checked only when all of its bits are set in the set's SearchCriteria.
        /// </summary>
        private string SetParameterStr(PSetLibrarySearchLC pSet, SearchCriteria val)
        {
            if ((pSet.SearchCriteria & val) == val)
            {
                return Properties.Resource.Checked;
            }
            else
            {
                return Properties.Resource.Unchecked;
            }
        }
        /// <summary>
        /// Compares one flag's checked/unchecked text between the original and current sets. A
        /// difference puts the change icon and a tooltip naming the original state on the control;
        /// a match clears both.
        /// </summary>
        private void CheckForChangesInEnum(SearchCriteria val, CheckBox valControl)
        {
            string origValStr = SetParameterStr(m_OriginalParamSet, val);
            string currValStr = SetParameterStr(m_CurrentParamSet, val);

            if (currValStr.Equals(origValStr))
            {
                this.m_ChangeProvider.SetError(valControl, string.Empty);
                UIControlUtilities.SetToolTip(m_ToolTip, valControl, string.Empty);
            }
            else
            {
                this.m_ChangeProvider.SetError(valControl, string.Format(CultureInfo.CurrentUICulture,
                    Properties.Resource.ValueChangedOriginalValue_0, origValStr));
                UIControlUtilities.SetToolTip(m_ToolTip, valControl, string.Format(CultureInfo.CurrentUICulture,
                    Properties.Resource.ValueChangedOriginalValue_0, origValStr));
            }
        }
        /// <summary>
        /// Only marks; a valid parameter leaves the control's icons unchanged. m_ErrorInfo is
        /// overwritten on each invalid key, so when several are invalid the last one checked
        /// supplies ErrorMessage.
        /// </summary>
        private void CheckValidation(string key, Control control)
        {

            if (m_CurrentParamSet[key].IsValid == false)
            {
                m_ErrorInfo = m_CurrentParamSet[key].ValidationMessage;
                // Clears the other providers first so the error icon does not sit beside a stale
                // change or warning icon.
                ClearIcons(control);
                if (m_ShowErrorProviderIcons == true)
                {
                    m_ErrorProvider.SetError(control, m_ErrorInfo);
                    UIControlUtilities.SetToolTip(m_ToolTip, control, m_ErrorInfo);
                }
            }
        }   
        #endregion - General -

        #region - Event Hanlders - 
        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            // Splits the current path at its last separator to seed the dialog. For example,
            // "C:\Lib\a.cdb" has its separator at index 6, giving folder "C:\Lib" and file name
            // "a.cdb", whose length is 12 - 6 - 1 = 5.
            string originalPath = m_CurrentLibrarySelection.SpectralLibraryPath;
            int indexOfSeparator = originalPath.LastIndexOf(Path.DirectorySeparatorChar); // find the path separator
            

            string fullPath = string.Empty;
            string FileName = string.Empty;
            string[] fileNames;

            if (indexOfSeparator != -1)
            {
                fullPath = originalPath.Substring(0, indexOfSeparator);
                FileName = originalPath.Substring((indexOfSeparator + 1), ((originalPath.Length - indexOfSeparator) - 1));
                fileNames = new string[] { FileName };
            }
            else
            {
                fileNames = new string[] { String.Empty };
            }
            // A path with no separator (including empty) leaves the folder empty, so the dialog
            // starts in the AMRTDatabasePath folder if it exists, or else in the home path.
            if (fullPath == string.Empty)
            {
                // use the library database folder if it exists
                string MediaLibraryFolder = CoreUtilities.AMRTDatabasePath();
                if (Directory.Exists(MediaLibraryFolder))
                {
                    fullPath = MediaLibraryFolder;
                }
                else
                {
                    fullPath = CoreUtilities.GetCustomerHomePath();
                }
            }
            LibraryFileDialogMethodOpenControl control = new LibraryFileDialogMethodOpenControl();

            control.Initialize(Properties.Resource.LibraryFilesCDB,
               "*.cdb", fullPath, fileNames);
           
            ITallalorFileSelectionDialog fileDialog = QualFileDialogHelper.CreateFileDialogAndSetParameters(true, string.Empty,
                string.Empty, Properties.Resource.DialogTitle,
                    DialogMode.AgtFileAndDirectorySelectionDialogModeOpen, fullPath, false,
                    control);

            // Only the first selected path is used. It is written directly to the parameter and
            // the box, without the warning handling of SetDatabasePath.
            if (fileDialog.ShowDialog())
            {
                string[] selectedFileNames = fileDialog.SelectedFilePaths;
                string currentFileName = selectedFileNames[0];
                m_CurrentLibrarySelection.SpectralLibraryPath = currentFileName;
                m_txtSpectralLibraryPath.Text = currentFileName;
                m_chkApplyToDatabase.Enabled = true;

                // Choosing a library switches unit mass search off.
                if (m_CurrentPSetSearchLibraryOption != null)
                    m_CurrentPSetSearchLibraryOption.PerformUnitMassLibrarySearch = false;
            }
            
            // These steps also run when the dialog is cancelled, refreshing icons and enabled
            // state from unchanged values.
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();

            // After a library is chosen, unit mass search is off, so the call below enables the LC
            // tolerance fields again.
            EnableDisableControls();
        }


        private void m_txtSpectralLibraryPath_Validating(object sender, CancelEventArgs e)
        {
            // The text is trimmed before it is committed, so surrounding spaces never reach the
            // parameter.
            SetDatabasePath(m_txtSpectralLibraryPath.Text.Trim(), e);
        }

        /// <summary>
        /// Runs on every key press in a tolerance box, before the keystroke's text is committed.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            var control = sender as Control;


            // A control already showing an error or warning fires an event on every key press, so
            // the host can re-check as the user corrects it.
            if (m_ErrorProvider.GetError(control) != string.Empty || m_WarningProvider.GetError(control) != String.Empty)
            {
                ClearIcons(control);

                // When the control is in an error or warning state then fire the validation event.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
            }
            else
            {
                // Fire only one event; this is enough for the calling application to validate the whole page.
                // m_EventRaised is reset when the parameter sets are assigned.
                if (!m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                    m_EventRaised = true;
                }
            }
        }        

        /// <summary>
        /// The tolerance boxes carry their parameter keys in Tag. Change marking and validation
        /// rerun only when the helper reports that the stored value changed.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            bool valueChanged = UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip);
            if (valueChanged == true)
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// The timer is driven only through the UIControlUtilities helpers.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Removes error, change and warning icons and the tooltip from a single control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Raises this control's own MouseDown, so its subscribers also see clicks that land on the
        /// group boxes.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        /// <summary>
        /// Sets or clears the flag in the current SearchCriteria to match the checkbox; it does
        /// nothing when no tolerance set is bound.
        /// </summary>
        private void CheckBoxClick(CheckBox chBox, SearchCriteria valEnum)
        {
            if (m_CurrentParamSet != null)
            {
                if (chBox.Checked == true)
                {
                    m_CurrentParamSet.SearchCriteria = m_CurrentParamSet.SearchCriteria | valEnum;
                }
                else
                {
                    m_CurrentParamSet.SearchCriteria = m_CurrentParamSet.SearchCriteria & ~valEnum;
                }
                CheckForChangesAndSetIcon();
            }
        }

        #endregion 
        #endregion

        /// <summary>
        /// Marks each control whose parameter differs from the original set with the change icon,
        /// showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Marks changes for all three pairs in turn.
            if (m_ShowErrorProviderIcons)
            {
                ParamChangeIcons.SetChangeIcons(this, m_CurrentParamSet, m_OriginalParamSet, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                ParamChangeIcons.SetChangeIcons(this, m_CurrentLibrarySelection, m_OriginalLibrarySelection, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                ParamChangeIcons.SetChangeIcons(this, m_CurrentPSetSearchLibraryOption, m_OriginalPSetSearchLibraryOption, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }
        }
    }
}
