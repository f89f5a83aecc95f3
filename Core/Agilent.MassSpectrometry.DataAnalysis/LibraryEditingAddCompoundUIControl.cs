using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Agilent.MassSpectrometry.DataAnalysis.FileDialogControls;
using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
//
namespace Agilent.MassSpectrometry.DataAnalysis
{
    //
    /// <summary>
    /// User control for adding compounds to a spectral library.
    /// </summary>
    public class LibraryEditingAddCompoundUIControl : BaseUIParamControl, 
                                     IParamControl,ILibraryEdit
    {
        #region Private or Protected Members
        private const string  ADDTOLIBRARY = "Add to library";
        private const string ISDUPLICATE = "IsDuplicate";
        private const string COMPOUNDID = "CompoundID";
        private const string SPECTRUMID = "SpectrumID";
        private const string CMPNAME = "CompoundName";
        private const string DESCRIPTION = "Description";
        private const string BEST = "Best";
        private const string FORMULA = "Formula";
        private const string CASID = "CASNumber";
        private const string MASS = "Mass";
        private const string RETENTIONTIME = "RetentionTime";
        private PSetAddToLibraryCompoundLC m_OriginalPSetAddToLibraryCompoundLC;
        private PSetAddToLibraryCompoundLC m_CurrentPSetAddToLibraryCompoundLC;

        /// This will govern raising Partial Data Changed Event once
        /// as Partial Data Event need not be raised multiple times.
        private bool m_EventRaised;

        private bool m_duplicatesChecked;
        private bool m_isEdited;
        //
        /// Use this ListOfKeys to hold key values of relavent parameters
        /// in a list.
        private List<String> m_ListOfKeys
                       = new List<String>();
        /// <summary>
        /// Use this ListOfControls to store UI controls associated with 
        /// the relavent parameters in a UI control list..
        /// </summary>
        private List<Control> m_ListOfControls
                        = new List<Control>();
        /// This event will be raised to indicate Partial UI Data changes 
        /// to the external client such as MFEML.
        public event ParamControlPartialDataEventHandler
                                   PartialDataChangeEvent;
        /// This will govern whether to show Error Provider Icons and be used by
        /// external applications such as MFEML.
        private bool m_ShowErrorProviderIcons = true;
        #endregion // Private or Protected Members

        private static System.Diagnostics.TraceSwitch ts
             = new System.Diagnostics.TraceSwitch ( 
                           "LibraryEditingAddCompoundUIControl", 
                           "LibraryEditingAddCompoundUIControl debugging" );
        /// <summary>
        /// Constructs a new <see
        /// cref="LibraryEditingAddCompoundUIControl "/>  control. 
        /// </summary>
        public LibraryEditingAddCompoundUIControl()
        {
            // Required designer support
            InitializeComponent();

            // Associate UI controls with the corresponding
            // parameters via Tag property.
            AssociateControlsWithParameters();

            // Wire up event handlers for UI controls.
            EnableEventHandlers();

            // Holds a single slot; the ParameterSets setter always writes the matched original and
            // current sets into index 0, so the array length must stay at one.
            m_PSets = new PSetReferences[1];


        }   // LibraryEditingAddCompoundUIControl()
            //

        #region IParamControl and ILibraryEdit Methods
        /// <summary>
        /// Determines whether the current and the original parameter
        /// sets associated with this IParamControl control object are
        /// equal. Returns true if and only if the current and the
        /// original parameter sets are equal.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
            return base.AreAllParameterSetsEqual();

        }   // AreParameterSetsEqual()
            ////

        /// <summary>
        /// Not supported by this control; use <see cref="ParameterSets"/>.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // Callers must use ParameterSets, because this control handles its sets through
                // the PSetReferences array.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Sets all parameter sets of this control object back its
        /// default values as specified by the corresponding Initialize()
        /// methods. This action invalidates the UI.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
            // The UI is repopulated and revalidated only when the base call reports that the sets
            // changed to their defaults.
            if( base.SetParameterSetsToDefault() )
            {
                PopulateUIControl( m_CurrentPSetAddToLibraryCompoundLC );
                CheckForChangesAndSetIcon();
                
                //// Reset any error state.
                ResetErrorState();

                //// Call to validate current parameter set should be
                //// performed after successful assignment of 
                //// parameter values.
                ValidateCurrentParameterSet();
            }
        }   // Default()
            //

        /// <summary>
        /// Returns the current error message associated with this 
        /// <see cref="LibraryEditingAddCompoundUIControl "/> Control or 
        /// empty string if there is no error.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// This method can be called by client to force validation
        /// on dirty and empty controls. This method can also be
        /// called to force Error Provider icons to be displayed,
        /// if any error exist on any of the controls in this 
        /// IParamControl control object
        /// </summary>       
        void IParamControl.ForceValidation()
        {
            base.DoForcedValidation();

        }   // ForceValidation()
        //

        /// <summary>
        /// Determines whether the current parameter sets associated
        /// with this IParamControl control object are valid.
        /// </summary>
        /// <remarks> 
        /// Current parameter sets of this control object should
        /// be considered valid if and only if the current parameter
        /// sets meet the following conditions.
        /// 1. The current parameter sets should pass the
        ///    IParameterSet.Validate() check.
        /// 2. The current parameter sets should be "sane" and 
        ///    "complete" as determined by the calling
        ///    application.
        /// </remarks>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
            return base.AreCurrentSetsValid();

        }   // IsCurrentSetValid()
            //

        /// <summary>
        /// Not supported by this control; use <see cref="ParameterSets"/>.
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
        /// Get/Set the Parameter Set associated with this 
        /// control.
        /// 
        /// In the 'Get' side, this property returns the parameter 
        /// set of this control object with the parameter values 
        /// initialized to the current values assigned to this 
        /// control object.In the 'Set' side, the parameter value
        /// set should be used to set both the original and current
        /// parameter sets of this control object.
        /// 
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                if (value != null)
                {
                    PSetAddToLibraryCompoundLC originalPSetData = null;
                    PSetAddToLibraryCompoundLC currentPSetData = null;
                    // Every entry is scanned and each match overwrites the previous one, so when
                    // several entries carry a PSetAddToLibraryCompoundLC the last one wins.
                    // Entries of another type, or with a current set of the wrong type, are
                    // skipped.
                    foreach (PSetReferences psr in value)
                    {
                        originalPSetData = psr.OriginalPSet as
                            PSetAddToLibraryCompoundLC;
                        if (originalPSetData != null)
                        {
                            currentPSetData = psr.CurrentPSet as
                                PSetAddToLibraryCompoundLC;
                            if (currentPSetData != null)
                            {
                                m_OriginalPSetAddToLibraryCompoundLC
                                        = originalPSetData;
                                m_CurrentPSetAddToLibraryCompoundLC
                                        = currentPSetData;
                                // m_PSets[0] is a slot in an array that the constructor allocates,
                                // so this writes into that element rather than replacing the
                                // array.
                                m_PSets[0].OriginalPSet =
                                    m_OriginalPSetAddToLibraryCompoundLC;
                                m_PSets[0].CurrentPSet =
                                    m_CurrentPSetAddToLibraryCompoundLC;
                            }
                        }
                    }
                    // Runs even when no entry matched. DisplayLabels then reads from whatever
                    // current set is already held, so a first assignment with no matching entry
                    // leaves that set null when it is read.
                    DisplayLabels();
                    PopulateUIControl(
                        m_CurrentPSetAddToLibraryCompoundLC);

                    //// When parameter sets are about to be become original
                    //// parameter set or values are about to be saved, 
                    //// check Changes amongst current and original parameter 
                    //// set values and set Changes icon appropriately.
                    CheckForChangesAndSetIcon();
                    ////
                    //// Call to validate current parameter set should be
                    //// performed after successful assignment of 
                    //// parameter values.
                    ValidateCurrentParameterSet();
                    // Cleared only after population and validation, so the next key press in a
                    // tracked text box raises the partial data event once more for the new
                    // parameter sets.
                    m_EventRaised = false;
                }

            }

        }   // ParameterSets
        //
        /// <summary>
        /// 
        /// Resets the parameter sets associated with this control
        /// object back to original parameter sets. This action 
        /// invalidates the UI.
        /// 
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf ( ts.TraceInfo, Tm.Start );
            // Only a successful reset to the original sets refreshes the UI, the change icons and
            // the error state.
            if( base.ResetUIControl() )
            {
                PopulateUIControl( m_CurrentPSetAddToLibraryCompoundLC );
                CheckForChangesAndSetIcon();

                //// Reset any error state.
                ResetErrorState();

                //// Call to validate current parameter set should be
                //// performed after successful assignment of 
                //// parameter values.
                ValidateCurrentParameterSet();
            }

        }   // Reset() 
        /// <summary>
        /// Gets or Sets a flag which indiacates whether to show Error Provider 
        /// Icons or not. This property should be set to false when this UI 
        /// may be used by external applications such as MFEML.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get
            {
                return m_ShowErrorProviderIcons;
            }
            set
            {
                m_ShowErrorProviderIcons = value;
            }

        }   // ShowErrorProviderIcons
        #endregion

        #region Private or Protected Helper Methods
        /// <summary>
        /// Associates UI controls with their parameter keys via the
        /// Tag property and fills the key and control lists.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_txtRetentionTime.Tag =
                PSetAddToLibraryCompoundLC.KeyRetentionTimeTolerance;
            m_chkBoxFlagDuplicates.Tag =
                PSetAddToLibraryCompoundLC.KeyFlagDuplicates;
            m_chkBoxShowDetailedLog.Tag =
                PSetAddToLibraryCompoundLC.KeyShowDetailedLog;
            m_radioBtnDoNotAdd.Tag =
                PSetAddToLibraryCompoundLC.KeySpectrumConflict;
            m_radioBtnDuplicate.Tag =
                PSetAddToLibraryCompoundLC.KeySpectrumConflict;
            m_radioBtnReplace.Tag =
                PSetAddToLibraryCompoundLC.KeySpectrumConflict;
            // This tag decides whether OnComboSelectedIndexChanged switches the mass unit, so it
            // must match the key that handler compares against.
            m_cmbDataUnit.Tag =
                PSetAddToLibraryUserSpectraLC.KeyUseAbsoluteMassTolerance;
            // The starting tag is the relative key, which matches ppm. OnComboSelectedIndexChanged
            // changes it whenever the unit changes.
            m_txtMass.Tag =
                PSetAddToLibraryCompoundLC.KeyRelativeMassTolerance;
            m_txtSpectralLibraryPath.Tag =
                PSetAddToLibraryCompoundLC.KeySpectralLibraryPath;

            // m_ListOfKeys and m_ListOfControls are passed together to
            // SetErrorAndWarningProviderForControls, so changing one list means checking the
            // other.
            m_ListOfKeys.Add(PSetAddToLibraryCompoundLC.KeySpectralLibraryPath);
            m_ListOfKeys.Add(PSetAddToLibraryCompoundLC.KeyRetentionTimeTolerance);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyAbsoluteMassTolerance);
            m_ListOfKeys.Add(PSetAddToLibraryUserSpectraLC.KeyRelativeMassTolerance);
            m_ListOfKeys.Add(PSetAddToLibraryCompoundLC.KeyFlagDuplicates);
            m_ListOfKeys.Add(PSetAddToLibraryCompoundLC.KeyShowDetailedLog);
            m_ListOfKeys.Add(PSetAddToLibraryCompoundLC.KeySpectrumConflict);

            m_ListOfControls.Add(m_txtRetentionTime);
            m_ListOfControls.Add(m_txtMass);
            m_ListOfControls.Add(m_chkBoxFlagDuplicates);
            m_ListOfControls.Add(m_chkBoxShowDetailedLog);
            m_ListOfControls.Add(m_radioBtnDoNotAdd);
            m_ListOfControls.Add(m_radioBtnDuplicate);
            m_ListOfControls.Add(m_radioBtnReplace);
            m_ListOfControls.Add(m_cmbDataUnit);
        }   // AssociateControlsWithParameters ()

        /// <summary>
        /// This method will wire up event handlers of UI controls.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Enable ThrowPartialDataChangeEvent for TextChanged.
            this.m_txtSpectralLibraryPath.KeyPress +=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            //
            // Enable Validating event handlers.
            this.m_txtSpectralLibraryPath.Validating +=
                new System.ComponentModel.CancelEventHandler(
                              TxtBoxLibraryPath_Validating);
            m_btnSpectralLibraryPath.Click +=
             new EventHandler(BtnSpectralLibrary_Click);

            this.m_txtRetentionTime.KeyPress +=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            //// Enable Validating event handlers.
            this.m_txtRetentionTime.Validating +=
                new System.ComponentModel.CancelEventHandler(
                              TextBox_Validating);

            this.m_txtMass.KeyPress +=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            //Enable Validating events
            this.m_txtMass.Validating +=
                new System.ComponentModel.CancelEventHandler(
                              TextBox_Validating);

            //// Combo box event handler.
            this.m_cmbDataUnit.SelectedIndexChanged += new EventHandler(
                                OnComboSelectedIndexChanged);
            //// Event handlers for CheckBox and RadioButtons.
            m_chkBoxFlagDuplicates.Click +=
                           new EventHandler(m_chkBoxFlagDuplicates_Click);
            m_chkBoxShowDetailedLog.Click +=
                           new EventHandler(m_chkBoxShowDetailedLog_Click);
            this.m_radioBtnDoNotAdd.Click += new EventHandler(RadioButtonClicked);
            this.m_radioBtnDuplicate.Click += new EventHandler(RadioButtonClicked);
            this.m_radioBtnReplace.Click += new EventHandler(RadioButtonClicked);
            //// Wire up event handlers for GroupBox.
            m_grpBoxgroupbox1.MouseDown +=
                new MouseEventHandler( OnMouseDownOnGroupBox );
            m_grpBoxgroupbox2.MouseDown +=
                new MouseEventHandler( OnMouseDownOnGroupBox );
            m_grpBoxgroupbox3.MouseDown +=
                new MouseEventHandler( OnMouseDownOnGroupBox );
            m_grpBoxgroupbox4.MouseDown +=
                new MouseEventHandler( OnMouseDownOnGroupBox );          

            // CellDataError is wired twice, here and again below, so its handler runs twice per event.
            m_TableCompounds.CellChange += 
                new CellEventHandler (UltraGrid_CellChange);
            m_btnCheckForDuplicates.Click += 
                new EventHandler(m_btnCheckForDuplicates_Click);
            m_TableCompounds.CellDataError +=
                new CellDataErrorEventHandler(m_TableMasses_CellDataError);
            m_DataSource.CellDataUpdated += 
                new Infragistics.Win.UltraWinDataSource.CellDataUpdatedEventHandler(
                                    m_DataSource_CellDataUpdated);

            this.m_TableCompounds.CellDataError +=
                new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(m_TableMasses_CellDataError);
            // InitializeLayout is wired here, so it also fires each time the grid is bound to a
            // new source, and the column keys it names must be present in every table bound to the
            // grid.
            this.m_TableCompounds.InitializeLayout +=
                new InitializeLayoutEventHandler(m_TableCompounds_InitializeLayout);           

         this.m_Timer.Tick += new EventHandler(OnTimerTick);

        }   // EnableEventHandlers ()

        /// <summary>
        /// Set all properties of the UltraGrid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_TableCompounds_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The IsDuplicate column is shown but cannot be edited, because it is filled in by the
            // duplicate check.
            e.Layout.Bands[0].Columns[ISDUPLICATE].CellActivation = 
                Activation.Disabled;
            // The ID and Best columns are hidden but stay in the table, so the duplicate check and
            // the row handlers can still read and write them.
            e.Layout.Bands[0].Columns[SPECTRUMID].Hidden = true;
            e.Layout.Bands[0].Columns[COMPOUNDID].Hidden = true;
            e.Layout.Bands[0].Columns[BEST].Hidden = true;          
        }

        /// <summary>
        /// Create a Pset from all the data provided in UI.
        /// </summary>
        /// <returns></returns>
        private PSetAddToLibraryLC LibPset()
        {
            PSetAddToLibraryLC psetAddToLibraryLC = new PSetAddToLibraryLC();
            if (m_txtMass.Text != string.Empty)
            {
                if (m_cmbDataUnit.SelectedItem.ToString() ==
                    BaseUtilities.GetEnumString(DataUnit.mDa, DataValueType.Unspecified, StringType.Abbreviation, StringCasing.AsIs, true))
                {
                    psetAddToLibraryLC.UseAbsoluteMassTolerance = true;
                    psetAddToLibraryLC.AbsoluteMassTolerance = Convert.ToDouble(m_txtMass.Text);
                }
                else
                {
                    psetAddToLibraryLC.UseAbsoluteMassTolerance = false;
                    psetAddToLibraryLC.RelativeMassTolerance = Convert.ToDouble(m_txtMass.Text);
                }
            }
           if (m_txtRetentionTime.Text != string.Empty)
            {
                psetAddToLibraryLC.RetentionTimeTolerance = Convert.ToDouble(m_txtRetentionTime.Text);
            }
            if (m_radioBtnDoNotAdd.Checked)
            {
                psetAddToLibraryLC.SpectrumConflict = ConflictResolution.DoNotAdd;
            }
            else if (m_radioBtnDuplicate.Checked)
            {
                psetAddToLibraryLC.SpectrumConflict = ConflictResolution.AsDuplicate;
            }
            else
            {
                psetAddToLibraryLC.SpectrumConflict = ConflictResolution.Replace;
            }
            if (m_txtSpectralLibraryPath.Text != string.Empty)
            {
                psetAddToLibraryLC.SpectralLibraryPath = m_txtSpectralLibraryPath.Text;
            }    
            return  psetAddToLibraryLC;
        }
        
        /// <summary>
        /// Check if library is ready to add new compounds.
        /// </summary>
        /// <param name="qds"></param>
        /// <returns></returns>
        private bool IsReadyToAdd(QualDataSet qds)
        {
            // The parameter is overwritten before it is read, so the result depends only on
            // whether m_ds is a QualDataSet that is not null. Any other DataSet type makes the
            // cast throw.
            qds = (QualDataSet) m_ds;
            if (qds != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This method will disable the wire up of event handlers of UI controls.
        /// </summary>
        private void DisableEventHandlers()
        {
            // ThrowPartialDataChangeEvent for TextChanged.
            this.m_txtSpectralLibraryPath.KeyPress -=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            // Enable Validating event handlers.
            this.m_txtSpectralLibraryPath.Validating -=
                new System.ComponentModel.CancelEventHandler(
                              TxtBoxLibraryPath_Validating);
            m_btnSpectralLibraryPath.Click -=
             new EventHandler(BtnSpectralLibrary_Click);
            //// Enable Validating event handlers.
            this.m_txtRetentionTime.Validating -=
                new System.ComponentModel.CancelEventHandler(
                              TextBox_Validating);
            this.m_txtRetentionTime.KeyPress -=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            // Enable Validating event handlers.
            this.m_txtMass.Validating -=
                new System.ComponentModel.CancelEventHandler(
                              TextBox_Validating);
            this.m_txtMass.KeyPress -=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            //// Event handlers for CheckBox and RadioButtons.
            m_chkBoxFlagDuplicates.Click -=
                           new EventHandler(m_chkBoxFlagDuplicates_Click);
            m_chkBoxShowDetailedLog.Click -=
                           new EventHandler(m_chkBoxShowDetailedLog_Click);
            this.m_radioBtnDoNotAdd.Click -= new EventHandler(RadioButtonClicked);
            this.m_radioBtnDuplicate.Click -= new EventHandler(RadioButtonClicked);
            this.m_radioBtnReplace.Click -= new EventHandler(RadioButtonClicked);

            //// Wire up event handlers for GroupBox.
            m_grpBoxgroupbox1.MouseDown -=
                new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox2.MouseDown -=
                new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox3.MouseDown -=
                new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxgroupbox4.MouseDown -=
                new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_TableCompounds.CellChange -=
                new CellEventHandler(UltraGrid_CellChange);
            this.m_TableCompounds.CellDataError -=
                new CellDataErrorEventHandler(m_TableMasses_CellDataError);
            this.m_DataSource.CellDataUpdated -=
                new Infragistics.Win.UltraWinDataSource.CellDataUpdatedEventHandler(
                                    m_DataSource_CellDataUpdated);
            m_TableCompounds.InitializeLayout -=
                new InitializeLayoutEventHandler(m_TableCompounds_InitializeLayout);

            this.m_Timer.Tick -= new EventHandler(OnTimerTick);
        }   // DisableEventHandlers ()
        /// <summary>
        /// Populates the UI controls with the values one found in the
        /// given parameter set.
        /// </summary>
        /// <param name="paramSetAddToLibraryCompoundLC">
        /// Parameter set whose values are to be copied into the
        /// corresponding UI controls.
        /// </param>
        private void PopulateUIControl(
                PSetAddToLibraryCompoundLC
                          paramSetAddToLibraryCompoundLC)
        {
            if (paramSetAddToLibraryCompoundLC != null)
            {
                
                m_txtSpectralLibraryPath.Text =
                    paramSetAddToLibraryCompoundLC[PSetAddToLibraryCompoundLC.KeySpectralLibraryPath].ValueString;
                m_txtRetentionTime.Text =
                    paramSetAddToLibraryCompoundLC[PSetAddToLibraryCompoundLC.KeyRetentionTimeTolerance].ValueString;
                m_txtMass.Text = paramSetAddToLibraryCompoundLC[paramSetAddToLibraryCompoundLC.UseAbsoluteMassTolerance ?
                    PSetAddToLibraryCompoundLC.KeyAbsoluteMassTolerance : PSetAddToLibraryCompoundLC.KeyRelativeMassTolerance].ValueString;
                m_chkBoxFlagDuplicates.Checked =
                    paramSetAddToLibraryCompoundLC.FlagDuplicates;
                m_chkBoxShowDetailedLog.Checked =
                    paramSetAddToLibraryCompoundLC.ShowDetailedLog;
                // The unit is taken from m_CurrentPSetAddToLibraryCompoundLC, not from the
                // parameter passed in. The two differ only when a different set is passed.
                if (m_CurrentPSetAddToLibraryCompoundLC.UseAbsoluteMassTolerance)
                {
                    m_cmbDataUnit.SelectedItem = BaseUtilities.GetEnumString(
                        DataUnit.mDa, DataValueType.Unspecified,
                        StringType.Abbreviation, StringCasing.AsIs, true);
                }
                else
                {
                    m_cmbDataUnit.SelectedItem = BaseUtilities.GetEnumString(
                        DataUnit.ppm, DataValueType.Unspecified,
                        StringType.Abbreviation, StringCasing.AsIs, true);
                }

                // The as cast gives null when the conflict key holds another parameter type, and
                // reading Value then throws. A value outside the three cases leaves the radio
                // buttons as they were.
                EnumParameter<ConflictResolution> conflictResoltion =
                    paramSetAddToLibraryCompoundLC[PSetAddToLibraryCompoundLC.KeySpectrumConflict]
                                    as EnumParameter<ConflictResolution>;
                switch (conflictResoltion.Value)
                {
                    case ConflictResolution.DoNotAdd:
                        m_radioBtnDoNotAdd.Checked = true;
                        break;
                    case ConflictResolution.AsDuplicate:
                        m_radioBtnDuplicate.Checked = true;
                        break;
                    case ConflictResolution.Replace:
                        m_radioBtnReplace.Checked = true;
                        break;
                }

                // Both the duplicate check and the rebinding need a data set. The check also needs
                // a library path, because it compares the rows against that library.
                if (m_txtSpectralLibraryPath.Text != string.Empty && 
                    m_qualDS != null)
                {
                    CheckForDuplicates();
                }
                if (m_qualDS != null)
                {
                    m_TableCompounds.DataSource = m_qualDS.Tables["Compound"];
                    // Adds an empty new row at the end of the bound Compound table, where the user
                    // can start entering a compound.
                    m_TableCompounds.DisplayLayout.Bands[0].AddNew();
                }
            }
        }   // PopulateUIControl ()
        /// <summary>
        /// Display labels and other tool tips associated with the
        /// controls displayed on the UI from the system settings
        /// context object.
        /// </summary>
        private void DisplayLabels()
        {
            m_lblRetentionTime.Text =
                m_CurrentPSetAddToLibraryCompoundLC[PSetAddToLibraryCompoundLC.KeyRetentionTime].DisplayName;
            m_lblMass.Text =
                m_CurrentPSetAddToLibraryCompoundLC[PSetAddToLibraryCompoundLC.KeyMass].DisplayName;
            m_chkBoxFlagDuplicates.Text =
                m_CurrentPSetAddToLibraryCompoundLC[PSetAddToLibraryCompoundLC.KeyFlagDuplicates].DisplayName;
            m_chkBoxShowDetailedLog.Text =
                m_CurrentPSetAddToLibraryCompoundLC[PSetAddToLibraryCompoundLC.KeyShowDetailedLog].DisplayName;

            m_radioBtnDoNotAdd.Text = BaseUtilities.GetEnumString(ConflictResolution.DoNotAdd, true);
            m_radioBtnDuplicate.Text = BaseUtilities.GetEnumString(ConflictResolution.AsDuplicate, true);
            m_radioBtnReplace.Text = BaseUtilities.GetEnumString(ConflictResolution.Replace, true);

            this.m_lblPlusMinus1.Text = Properties.Resource.PlusOrMinus;
            this.m_lblPlusMinus2.Text = Properties.Resource.PlusOrMinus;
            this.m_btnCheckForDuplicates.Text = Properties.Resource.CheckForDuplicates;
            this.m_lblTimeUnit.Text = Properties.Resource.Minutes;
            this.m_btnAddNewRow.Text = Properties.Resource.AddNewRow;
        }   // DisplayLabels ()
        /// <summary>
        /// Deals with showing error and warning provider, tool tip and other
        /// validation checking.
        /// </summary>
        private void ValidateCurrentParameterSet ( )
        {
            // Validation of the whole set decides the path. When it passes, error and warning
            // icons are set from the key and control lists. When it fails, each control is
            // processed in turn and m_ErrorInfo gathers the messages.
            if( ((Parameter) m_CurrentPSetAddToLibraryCompoundLC ).Validate() )
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(
                                      m_ListOfKeys,
                                      m_ListOfControls,
                                      m_ErrorProvider,
                                      m_WarningProvider );
            }
            else
            {
                // Display error and hilight controls using error providers.
                UIControlUtilities.ProcessInvalidParameter (
                                    m_CurrentPSetAddToLibraryCompoundLC,
                                    this.m_txtSpectralLibraryPath,
                                    m_ErrorProvider,
                                    m_ChangeProvider,
                                    m_WarningProvider,
                                    ref m_ErrorInfo,
                                    m_ToolTip );

                // Display error and hilight controls using error providers.
                UIControlUtilities.ProcessInvalidParameter (
                                    m_CurrentPSetAddToLibraryCompoundLC,
                                    this.m_txtRetentionTime,
                                    m_ErrorProvider,
                                    m_ChangeProvider,
                                    m_WarningProvider,
                                    ref m_ErrorInfo,
                                    m_ToolTip );

                // Display error and hilight controls using error providers.
                UIControlUtilities.ProcessInvalidParameter (
                                    m_CurrentPSetAddToLibraryCompoundLC,
                                    this.m_txtMass,
                                    m_ErrorProvider,
                                    m_ChangeProvider,
                                    m_WarningProvider,
                                    ref m_ErrorInfo,
                                    m_ToolTip );

                // Display error and hilight controls using error providers.
                UIControlUtilities.ProcessInvalidParameter (
                                    m_CurrentPSetAddToLibraryCompoundLC,
                                    this.m_chkBoxFlagDuplicates,
                                    m_ErrorProvider,
                                    m_ChangeProvider,
                                    m_WarningProvider,
                                    ref m_ErrorInfo,
                                    m_ToolTip );

                // Display error and hilight controls using error providers.
                UIControlUtilities.ProcessInvalidParameter (
                                    m_CurrentPSetAddToLibraryCompoundLC,
                                    this.m_chkBoxShowDetailedLog,
                                    m_ErrorProvider,
                                    m_ChangeProvider,
                                    m_WarningProvider,
                                    ref m_ErrorInfo,
                                    m_ToolTip );

                // Display error and hilight controls using error providers.
                UIControlUtilities.ProcessInvalidParameter (
                                    m_CurrentPSetAddToLibraryCompoundLC,
                                    this.m_radioBtnDoNotAdd,
                                    m_ErrorProvider,
                                    m_ChangeProvider,
                                    m_WarningProvider,
                                    ref m_ErrorInfo,
                                    m_ToolTip );

                // Display error and hilight controls using error providers.
                UIControlUtilities.ProcessInvalidParameter (
                                    m_CurrentPSetAddToLibraryCompoundLC,
                                    this.m_radioBtnDuplicate,
                                    m_ErrorProvider,
                                    m_ChangeProvider,
                                    m_WarningProvider,
                                    ref m_ErrorInfo,
                                    m_ToolTip );

                // Display error and hilight controls using error providers.
                UIControlUtilities.ProcessInvalidParameter (
                                    m_CurrentPSetAddToLibraryCompoundLC,
                                    this.m_radioBtnReplace,
                                    m_ErrorProvider,
                                    m_ChangeProvider,
                                    m_WarningProvider,
                                    ref m_ErrorInfo,
                                    m_ToolTip );

            }
        }   // ValidateCurrentParameterSet ()

        /// <summary>
        /// This method will reset the error state.
        /// </summary>
        private void ResetErrorState ( )
        {
            //// Reset the error state
            UIControlUtilities.ResetErrorState( m_ListOfControls.ToArray(),
                                                m_ErrorProvider );
        }   // ResetErrorState ()
        
        /// <summary>
        /// This method will display the spectral library path selected from the non addIn file browser.
        /// </summary>
        /// <param name="dbFilename"></param>
        /// <param name="e"></param>
        private void SetSpectralLibraryPath(String dbFilename, CancelEventArgs e)
        {
            if (m_CurrentPSetAddToLibraryCompoundLC != null)
            {
               
                string originalLibraryPath = String.Empty;
                try
                {                    
                    // the library path will be set in the cps file
                    // will be checked for valid read-only and other issues.
                    originalLibraryPath = m_CurrentPSetAddToLibraryCompoundLC.SpectralLibraryPath;
                    // The new path is stored in the current set before any check. A read-only
                    // file or an exception puts the old path back into the set and the text box.
                    m_CurrentPSetAddToLibraryCompoundLC. SpectralLibraryPath = dbFilename;
                    m_txtSpectralLibraryPath.Text = dbFilename;
                    if (dbFilename.ToString() != string.Empty)
                    {
                        // File.GetAttributes throws for a missing file or a bad path. Those
                        // exceptions go to the catch blocks below, which restore the previous path
                        // in the set and the text box and show a warning.
                        bool IsReadOnly = (File.GetAttributes(@dbFilename) & FileAttributes.ReadOnly) ==
                                                        FileAttributes.ReadOnly;
                        if (!IsReadOnly)
                        {
                            bool success = UIControlUtilities.HandleWarnings(m_Timer,
                                                          m_WarningProvider,
                                                          m_txtSpectralLibraryPath);

                            // Cancelling the Validating event keeps focus on the text box. When e
                            // is null, as in the browse button path, a failed warning check does
                            // not return early, and the change icon and validation below still
                            // run.
                            if (false == success)
                            {
                                if (e != null)
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // A read-only library is refused here. The set and the text box go
                            // back to the old path, and the code falls through to the change and
                            // validation updates.
                            System.Windows.Forms.MessageBox.Show("The selected library is read-only. " +
                                                                  "Please select any other library.",
                                                                   "Selected Library is readonly", MessageBoxButtons.OK,
                                                                    MessageBoxIcon.Exclamation);
                            m_CurrentPSetAddToLibraryCompoundLC.SpectralLibraryPath = originalLibraryPath;
                            m_txtSpectralLibraryPath.Text = originalLibraryPath;
                        }
                    }
                    //// When parameter sets are about to be become original
                    //// parameter set or values are about to be saved, 
                    //// check Changes amongst current and original parameter 
                    //// set values and set Changes icon appropriately.
                    CheckForChangesAndSetIcon();
                    //
                    //// Call to validate current parameter set should be
                    //// performed after successful assignment of 
                    //// parameter values.
                    ValidateCurrentParameterSet();
                }
                catch (IOException)
                {
                    m_CurrentPSetAddToLibraryCompoundLC.SpectralLibraryPath = originalLibraryPath;
                    m_txtSpectralLibraryPath.Text = originalLibraryPath;                    
                    // When the parameter set fails its own validation, the regular error display
                    // handles it and no access-denied warning is shown.
                    bool isValidate =    m_CurrentPSetAddToLibraryCompoundLC.Validate();
                    if(!isValidate)
                    {
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                        return;
                    }
                    else
                    {
                        if (e != null)
                        {
                            e.Cancel = true;
                        }
                        // The timer is started so that UIControlUtilities.HandleTimerEvent runs on
                        // each tick for the warning shown below.
                        this.m_Timer.Enabled = true;
                        m_Timer.Start();

                        string displayMessage = String.Format(
                            System.Globalization.CultureInfo.CurrentUICulture,
                            Properties.Resource.Msg_DbFile_AccessDenied, dbFilename);

                        // Icons are cleared first so that only the warning for this path stays on
                        // the text box.
                        ClearIcons(m_txtSpectralLibraryPath);
                        m_WarningProvider.SetError(m_txtSpectralLibraryPath, displayMessage);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_txtSpectralLibraryPath, displayMessage);
                    }
                }

                catch (Exception)
                {
                    m_CurrentPSetAddToLibraryCompoundLC.SpectralLibraryPath = originalLibraryPath;
                    m_txtSpectralLibraryPath.Text = originalLibraryPath;                   
                    bool isValidate = m_CurrentPSetAddToLibraryCompoundLC.Validate();
                    if (!isValidate)
                    {
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                        return;
                    }
                    else
                    {
                        if (e != null)
                        {
                            e.Cancel = true;
                        }
                        this.m_Timer.Enabled = true;
                        m_Timer.Start();

                        string displayMessage;
                        // An empty path gets the empty-field message. Any other failing path gets
                        // the invalid-file message with the path filled in.
                        if (dbFilename.Equals(string.Empty))
                        {
                            displayMessage = Properties.Resource.Msg_EmptyFieldValue;
                        }
                        else
                        {
                            displayMessage = String.Format(
                                System.Globalization.CultureInfo.CurrentUICulture,
                                Properties.Resource.Msg_InvalidDbFile, dbFilename);
                        }

                        ClearIcons(m_txtSpectralLibraryPath);
                        m_WarningProvider.SetError(m_txtSpectralLibraryPath, displayMessage);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_txtSpectralLibraryPath, displayMessage);
                    }
                }
            }
        }        
        /// <summary>
        /// Create the data table to bind with UltraGrid.
        /// </summary>
        /// <param name="dt"></param>
        private void CreateDataTable(DataTable dt)
        {
            dt.Columns.Add(ADDTOLIBRARY, typeof(Boolean));
            dt.Columns.Add(BEST, typeof(Boolean));
            dt.Columns.Add(COMPOUNDID, typeof(int));
            dt.Columns.Add(SPECTRUMID, typeof(int));
            dt.Columns.Add(CMPNAME, typeof(string));
            dt.Columns.Add(DESCRIPTION, typeof(string));
            dt.Columns.Add(FORMULA, typeof(string));
            dt.Columns.Add(MASS, typeof(Double));
            dt.Columns.Add(RETENTIONTIME, typeof(Double));
            dt.Columns.Add(CASID, typeof(string));
            dt.Columns.Add(ISDUPLICATE, typeof(string)); 
        }

        /// <summary>
        /// This will be called when DScmxUI's Control Container
        /// will let the UI controls validate their
        /// contents.Add check for read only library.
        /// </summary>       
        protected override bool VContinueOKButtonPress()
        {
            // Once a duplicate check has run, OK continues without a prompt. Otherwise the user
            // has to confirm the save message before OK goes on.
            if (m_isEdited)
            {
                return true;
            }
            
            string msg = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.SaveMessage;
            if (DialogResult.Yes == 
                MessageBox.Show(msg, "",MessageBoxButtons.YesNo, MessageBoxIcon.Question ))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check the UltraGrid for any iDentical Compound.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCheckForDuplicates_Click(
                                        object sender, EventArgs e)
        {
            CheckForDuplicates();
        }

        /// <summary>
        /// Check for duplicates.
        /// </summary>
        private void CheckForDuplicates()
        {
            // Marking the grid as edited lets VContinueOKButtonPress accept OK without asking,
            // once a duplicate check has run.
            m_duplicatesChecked = true;
            m_isEdited = true;
            DataSet dsNew = new DataSet();
            IPSetAddToLibraryCompoundLC ips = new PSetAddToLibraryCompoundLC();

            // Set ips attributes with the help values from UI.
            ips = m_CurrentPSetAddToLibraryCompoundLC;
            // When the bound data set has pending edits, m_ds is rebuilt from a copy of the table
            // now bound to the grid, so the duplicate check sees the user's edits. Without edits,
            // m_ds holds the rows the data set was loaded with.
            if (m_qualDS.HasChanges())
            {
                m_ds.Tables.Clear();
                DataTable dataTable = new DataTable( "Compound" );
                // The new DataTable is replaced straight away by the grid's bound table. The cast
                // requires the grid to be bound to a DataTable at this point.
                dataTable = (DataTable)m_TableCompounds.DataSource;
                m_ds.Tables.Add(dataTable.Copy());
            }
            AddToCDBLibrary addToCDBLibrary = new AddToCDBLibrary();
            dsNew = addToCDBLibrary.CheckForDuplicates(m_ds,ips);

            if (dsNew != null)
            {
                // The grid is rebound to the table that the duplicate check returns. A null result
                // leaves the current binding and colouring unchanged.
                m_TableCompounds.DataSource = dsNew.Tables["Compound"];

                foreach (UltraGridRow row in m_TableCompounds.Rows)
                {
                    // Only rows whose IsDuplicate cell originally read "Yes" are shaded. The value
                    // is read with OriginalValue, so later edits to a cell do not change the
                    // shading.
                    if (row.Cells[ISDUPLICATE].OriginalValue.ToString() == "Yes")
                    {
                        foreach (UltraGridCell cell in row.Cells)
                        {
                            cell.Appearance.BackColor = Color.LightSlateGray;
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Add a new row to the UltraGrid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnAddNewRow_Click(
                                        object sender, EventArgs e)
        {
            // The casts require the grid to be bound to a DataTable, as it is after
            // PopulateUIControl or LibraryDataSet. Under the designer's UltraDataSource binding
            // they throw.
            DataRow dr =
               ((DataTable)m_TableCompounds.DataSource).NewRow();
            ((DataTable)m_TableCompounds.DataSource).Rows.Add(dr);
            // The row just added is taken to be the grid's last row. It is marked for adding and
            // gets CompoundID -1.
            m_TableCompounds.Rows[m_TableCompounds.Rows.Count - 1].
                                    Cells[ADDTOLIBRARY].Value = true;
            m_TableCompounds.Rows[m_TableCompounds.Rows.Count - 1].
                Cells[COMPOUNDID].Value = -1;
            m_TableCompounds.Refresh();
        }

       
        /// <summary>
        /// Add the properties from UI to Pset.
        /// </summary>
        private IPSetAddToLibraryCompoundLC  AddToPset()
        {
            // Checks whether the mass tolerance unit is absolute.
            // If so, UseAbsoluteMassTolerance is set to true and
            // the value is set to AbsoluteMassTolerance; otherwise
            // UseAbsoluteMassTolerance is set to false and the
            // value is set to RelativeMassTolerance.
            if (m_txtMass.Text != string.Empty)
            {
                if (m_cmbDataUnit.SelectedItem.ToString() == 
                    BaseUtilities.GetEnumString(DataUnit.mDa, DataValueType.Unspecified, StringType.Abbreviation, StringCasing.AsIs, true))                    
                {
                    m_CurrentPSetAddToLibraryCompoundLC.UseAbsoluteMassTolerance = true;
                    m_CurrentPSetAddToLibraryCompoundLC.AbsoluteMassTolerance = Convert.ToDouble(m_txtMass.Text);
                }
                else
                {
                    m_CurrentPSetAddToLibraryCompoundLC.UseAbsoluteMassTolerance = false;
                    m_CurrentPSetAddToLibraryCompoundLC.RelativeMassTolerance = Convert.ToDouble(m_txtMass.Text);
                }
            }
           if (m_txtRetentionTime.Text != string.Empty)
            {
                m_CurrentPSetAddToLibraryCompoundLC.RetentionTimeTolerance =
                    Convert.ToDouble(m_txtRetentionTime.Text);
            }
            return m_CurrentPSetAddToLibraryCompoundLC;
        }

        /// <summary>
        /// Handle the invalid input in the UltraGrid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_TableMasses_CellDataError(
                                        object sender, CellDataErrorEventArgs e)
        {
                // Invalid grid input is thrown away without a message: the cell goes back to its
                // original value and the grid raises no error event.
                e.RaiseErrorEvent = false;
                e.RestoreOriginalValue = true;
        }

        /// <summary>
        /// Sync changes from UltraGrid to m_DataSource also.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_DataSource_CellDataUpdated(
                    object sender,
                    Infragistics.Win.UltraWinDataSource.CellDataUpdatedEventArgs e)
        {
            // The update is copied by position, so it relies on m_DataSource rows lining up with
            // the grid's row indexes.
            int index = e.Row.Index;
            m_DataSource.Rows[index].SetCellValue(e.Column.Key, e.NewValue);
        }

        /// <summary>
        /// Throws Partial Data Changed Event so that
        /// Calling client of this control would know
        /// that changes to this UI has been made.
        /// </summary>
        private void ThrowPartialDataChangeEvent(
                                     object sender,
                                     KeyPressEventArgs e )
        {
            Control tb = sender as Control;

            // When the control already shows an error or a warning, every key press clears the
            // icons and raises the event, whatever m_EventRaised holds. Otherwise the event is
            // raised once until the parameter sets are assigned again.
            if( m_ErrorProvider.GetError( tb ) != "" ||
                m_WarningProvider.GetError ( tb ) != ""  )
            {
                ClearIcons ( tb );
                // The event is raised asynchronously, so subscribers run after this key press has
                // been handled, not inside it.
                EventHelper.FireEventAsynchronously (
                    PartialDataChangeEvent, 
                    new object[] { this, EventArgs.Empty } );
            }
            else
            {
                if( m_EventRaised == false )
                {
                    EventHelper.FireEventAsynchronously (
                        PartialDataChangeEvent, 
                        new object[] { this, EventArgs.Empty } );

                    m_EventRaised = true;
                }
            }
        }   // ThrowPartialDataChangeEvent()

        /// <summary>
        /// Assigns UI entered value to the corresponding parameter.
        /// 1. Get value associated with an UI control from the UI.
        /// 2. Associate that value with the corresponding private
        ///    parameter.
        /// 3. Compare the current and original parameter values.
        /// 4. Provide visual information on the controls after
        ///    the tool tip has done the job.
        /// This also deals with showing error and warning provider,
        /// tool tip and other validation checking.
        /// </summary>
        private void TextBox_Validating ( object sender,
                                          CancelEventArgs e )
        {
            // Change icons and validation are refreshed only when the helper has assigned the text
            // to the parameter named by the control's Tag.
            if( UIControlUtilities.AssignValueToParameter(
                    sender,
                    m_CurrentPSetAddToLibraryCompoundLC,
                    m_WarningProvider,
                    m_Timer,
                    m_ChangeProvider,
                    m_ErrorProvider,
                    m_ErrorInfo,
                    e,
                    m_ToolTip ) )
            {
                //// When parameter sets are about to be become original
                //// parameter set or values are about to be saved, 
                //// check Changes amongst current and original parameter 
                //// set values and set Changes icon appropriately.
                CheckForChangesAndSetIcon();
                ////
                //// Call to validate current parameter set should be
                //// performed after successful assignment of 
                //// parameter values.
                ValidateCurrentParameterSet();
            }

        }   // TextBox_Validating ()
            ////
        private void TxtBoxLibraryPath_Validating(object sender,
                                          CancelEventArgs e)
        {
            // SetSpectralLibraryPath writes the typed text into the current set before it checks
            // the file, and puts the old path back into both where it refuses the file. Reading
            // SpectralLibraryPath back afterwards makes the text box show what the set holds.
            SetSpectralLibraryPath(m_txtSpectralLibraryPath.Text, e);
            m_txtSpectralLibraryPath.Text =
                 m_CurrentPSetAddToLibraryCompoundLC.SpectralLibraryPath;
            // The duplicate check runs only when a path is present, because CheckForDuplicates
            // compares the grid rows against that library.
            if (m_txtSpectralLibraryPath.Text != string.Empty)
            {
                CheckForDuplicates();
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        /// <summary>
        /// This method will invoke non addIn File dialog
        /// for seleting spectral library. It sets values of
        /// m_CurrentPSetAddToLibraryCompoundLC.SpectralLibraryPath
        /// and m_txtSpectralLibraryPath.Text.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSpectralLibrary_Click(object sender, EventArgs e)
        {
            // LastIndexOf splits the stored path into folder and file name for the dialog. For
            // example, "C:\\Lib\\my.cdb" gives folder "C:\\Lib" and name "my.cdb". A path with no
            // separator uses the default library folder, or the home path when that folder is
            // missing.
            string pSetPath =
                m_CurrentPSetAddToLibraryCompoundLC.SpectralLibraryPath;

            int lastIndex =
                pSetPath.LastIndexOf(Path.DirectorySeparatorChar);
            string filepath = string.Empty;
            string fileName = string.Empty;
            string[] initialNames;
            if (lastIndex != -1)
            {
                filepath =
                    pSetPath.Substring(0, lastIndex);
                fileName =
                    pSetPath.Substring(lastIndex + 1, pSetPath.Length - lastIndex - 1);
                initialNames = new string[]{fileName};
            }
            else
            {
                initialNames = new string[]{string.Empty};
            }
          
            if (filepath == string.Empty)
            {
                string libPath=CoreUtilities.MhSpecLibraryPath();
                if (Directory.Exists(libPath))
                {
                    filepath = libPath;
                }
                else
                {
                    filepath = CoreUtilities.GetCustomerHomePath();
                }
            }

            LibraryFileDialogMethodOpenControl libraryFileOpenDialog = 
                new LibraryFileDialogMethodOpenControl();
            libraryFileOpenDialog.Initialize(Agilent.MassSpectrometry.
                                         DataAnalysis.Properties.Resource.
                                                    LibraryFilesCDB,
                                              "*.cdb",
                                              filepath,
                                              initialNames );


            ITallalorFileSelectionDialog fileDialog =
                QualFileDialogHelper.CreateFileDialogAndSetParameters(
                                    true,
                                    String.Empty,
                                    String.Empty,
                                    Properties.Resource.DialogTitle,
                                    DialogMode.Open,
                                    filepath,
                                    false,
                                    libraryFileOpenDialog );

            if (fileDialog.ShowDialog())
            {
                string[] filePaths = fileDialog.SelectedFilePaths;
                // Only the first selected file is used, and the dialog is expected to return at
                // least one path when it reports success.
                string filePath = filePaths[0];
                m_CurrentPSetAddToLibraryCompoundLC.SpectralLibraryPath =
                    filePath;
                m_txtSpectralLibraryPath.Text = filePath;
                // The dialog path is passed with a null CancelEventArgs, so the read-only and
                // warning checks run but cannot cancel anything.
                SetSpectralLibraryPath(
                   m_txtSpectralLibraryPath.Text.Trim(), null
                    );

            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Sets the value of FlagDuplicates in PSetAddToLibraryCompoundLC object.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chkBoxFlagDuplicates_Click(
                                            object sender, EventArgs e)
        {
            m_CurrentPSetAddToLibraryCompoundLC.FlagDuplicates =
                m_chkBoxFlagDuplicates.Checked;

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Sets the value of ShowDetailedLog in PSetAddToLibraryCompoundLC object.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chkBoxShowDetailedLog_Click(
                                            object sender, EventArgs e)
        {
            m_CurrentPSetAddToLibraryCompoundLC.ShowDetailedLog =
                m_chkBoxShowDetailedLog.Checked;
            
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Set the ConflictResolution on change 
        /// of Radio Buttons.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButtonClicked(object sender, EventArgs e)
        {
            // Reading the checked state after the click, instead of the sender, gives the same
            // result for whichever radio button was clicked.
            if (m_radioBtnDoNotAdd.Checked)
            {
                m_CurrentPSetAddToLibraryCompoundLC.SpectrumConflict = ConflictResolution.DoNotAdd;
            }
            else if (m_radioBtnDuplicate.Checked)
            {
                m_CurrentPSetAddToLibraryCompoundLC.SpectrumConflict = ConflictResolution.AsDuplicate;
            }
            else
            {
                m_CurrentPSetAddToLibraryCompoundLC.SpectrumConflict = ConflictResolution.Replace;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Handle Timer Tick Event.
        /// </summary>
        private void OnTimerTick( object sender, EventArgs e )
        {
            UIControlUtilities.HandleTimerEvent( m_Timer );
        }   // OnTimerTick() 
        ////
        /// <summary>
        /// Clear error, warning, change and tool tip icons.
        /// </summary>
        private void ClearIcons( Control control )
        {
            UIControlUtilities.ClearIcons (
                           control,
                           m_ErrorProvider,
                           m_ChangeProvider,
                           m_WarningProvider,
                           m_ToolTip );

        }   // ClearIcons()
        /// <summary>
        /// Handles mouse down event on the Group Box.
        /// </summary>
        private void OnMouseDownOnGroupBox( object sender,
                                            MouseEventArgs e )
        {
            // Mouse presses on a group box are forwarded as the control's own MouseDown, so
            // subscribers also see clicks landing inside the groups.
            this.OnMouseDown( e );
        }

        /// <summary>
        /// Updates the mass tolerance parameter when the unit selection changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnComboSelectedIndexChanged(
                                        object sender, EventArgs e)
        {
            System.Windows.Forms.ComboBox cb = sender as
                                System.Windows.Forms.ComboBox;
            if (cb != null)
            {
                string paramKey = Convert.ToString(cb.Tag);
                // Only the combo box tagged with the use-absolute-mass key switches units. mDa
                // selects the absolute tolerance and any other item selects ppm. Each branch
                // retags the mass box, so later validation writes to the matching tolerance key,
                // and then shows that tolerance's stored value.
                if (paramKey == PSetAddToLibraryCompoundLC.KeyUseAbsoluteMassTolerance)
                {
                    if (m_cmbDataUnit.SelectedItem.Equals(
                        BaseUtilities.GetEnumString(
                            DataUnit.mDa, DataValueType.Unspecified,
                            StringType.Abbreviation, StringCasing.AsIs, true)))
                    {
                        m_CurrentPSetAddToLibraryCompoundLC.UseAbsoluteMassTolerance = true;
                        m_txtMass.Tag = PSetAddToLibraryCompoundLC.KeyAbsoluteMassTolerance;
                        m_txtMass.Text = m_CurrentPSetAddToLibraryCompoundLC
                                          [PSetAddToLibraryCompoundLC.KeyAbsoluteMassTolerance].ValueString;
                    }
                    else
                    {
                        m_CurrentPSetAddToLibraryCompoundLC.UseAbsoluteMassTolerance = false;
                        m_txtMass.Tag = PSetAddToLibraryCompoundLC.KeyRelativeMassTolerance;
                        m_txtMass.Text = m_CurrentPSetAddToLibraryCompoundLC
                          [PSetAddToLibraryUserSpectraLC.KeyRelativeMassTolerance].ValueString;
                    }
                }
                //// When parameter sets are about to be become original
                //// parameter set or values are about to be saved, 
                //// check Changes amongst current and original parameter 
                //// set values and set Changes icon appropriately.
                CheckForChangesAndSetIcon();
                ////
                //// Call to validate current parameter set should be
                //// performed after successful assignment of 
                //// parameter values.
                ValidateCurrentParameterSet();
            }
        }
        //
        /// <summary>
        /// Validate and Save Value from UltraGrid Cell Changed.
        /// </summary>
        private void UltraGrid_CellChange(object sender, CellEventArgs e)
        {
            // Toggle changes made by checking and unchecking the Check Box column.
            if (e.Cell.Column.Key == ADDTOLIBRARY )
            {
                // CellChange fires while the checkbox is being edited. The handler inverts the
                // cell value (in the table the grid shows) and greys or restores the row text.
                bool checkedval =  Convert.ToBoolean ( e.Cell.Value );
                if ( checkedval )
                {
                    e.Cell.Value = false;
                    e.Cell.Row.Appearance.ForeColor = Color.Gray;
                }
                else
                {
                    e.Cell.Value = true;
                    e.Cell.Row.Appearance.ForeColor = Color.Black;
                }
            }
            else
            {
                // Any edit outside the add column marks the row's IsDuplicate cell yellow, showing
                // that the row changed since the last check.
                e.Cell.Row.Cells[ISDUPLICATE].Appearance.BackColor = Color.Yellow;

            }
        }
        #endregion
        #region ILibraryEdit Members
        public QualDataSet LibraryDataSet
        {
            get
            {
                // Each read builds a new QualDataSet holding a copy of the bound table, so changes
                // a caller makes to the result do not reach the grid.
                QualDataSet qds = new QualDataSet();
                DataTable dataTable = new DataTable( "Compound" );
                // The columns are added to a copy that is then thrown away, so this call has no
                // effect on the table that gets returned.
                CreateDataTable(dataTable.Copy());
                dataTable = (DataTable)m_TableCompounds.DataSource;
                qds.Tables.Add(dataTable.Copy());
                return qds;
            }
            set
            {
                // The value must not be null, because its Compound table is bound to the grid at
                // once. The duplicate check runs only when a library path is already shown, on
                // m_ds, which holds a copy of the loaded rows until the data set has pending edits.
                m_qualDS = value;
                m_TableCompounds.DataSource = m_qualDS.Tables["Compound"];
                m_ds.Tables.Clear();
                m_ds.Tables.Add(m_qualDS.Tables["Compound"].Copy());
                if (m_txtSpectralLibraryPath.Text != string.Empty)
                {
                    CheckForDuplicates();
                }
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = 
                    new System.ComponentModel.Container();
            Infragistics.Win.UltraWinGrid.UltraGridBand 
                       ultraGridBand1 = 
                            new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn 
               ultraGridColumn1 = 
                    new Infragistics.Win.UltraWinGrid.UltraGridColumn(ADDTOLIBRARY);
            Infragistics.Win.UltraWinGrid.UltraGridColumn 
                ultraGridColumn2 = 
                    new Infragistics.Win.UltraWinGrid.UltraGridColumn(BEST);
            Infragistics.Win.UltraWinGrid.UltraGridColumn 
                ultraGridColumn3 = 
                    new Infragistics.Win.UltraWinGrid.UltraGridColumn("CompoundName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn 
                ultraGridColumn4 = 
                    new Infragistics.Win.UltraWinGrid.UltraGridColumn(
                                                    DESCRIPTION);
            Infragistics.Win.UltraWinGrid.UltraGridColumn 
                ultraGridColumn5 = 
                        new Infragistics.Win.UltraWinGrid.UltraGridColumn(FORMULA);
            Infragistics.Win.UltraWinGrid.UltraGridColumn 
                ultraGridColumn6 = 
                        new Infragistics.Win.UltraWinGrid.UltraGridColumn(MASS);
            Infragistics.Win.UltraWinGrid.UltraGridColumn 
                ultraGridColumn7 = 
                    new Infragistics.Win.UltraWinGrid.UltraGridColumn(RETENTIONTIME);
            Infragistics.Win.UltraWinGrid.UltraGridColumn 
                ultraGridColumn8 = 
                    new Infragistics.Win.UltraWinGrid.UltraGridColumn("CASNumber #");
            Infragistics.Win.UltraWinGrid.UltraGridColumn 
                ultraGridColumn9 = 
                    new Infragistics.Win.UltraWinGrid.UltraGridColumn(ISDUPLICATE);
            Infragistics.Win.UltraWinGrid.UltraGridColumn
                ultraGridColumn10 =
                    new Infragistics.Win.UltraWinGrid.UltraGridColumn(COMPOUNDID);
            Infragistics.Win.Appearance appearance1 
                        = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 
                        = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 
                        = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn 
                                       ultraDataColumn1 = 
                                            new Infragistics.Win.UltraWinDataSource
                                                  .UltraDataColumn(ADDTOLIBRARY);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn
                ultraDataColumn2 = 
                new Infragistics.Win.UltraWinDataSource.UltraDataColumn(BEST);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn 
                ultraDataColumn3 = 
                    new Infragistics.Win.UltraWinDataSource.UltraDataColumn("CompoundName");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn
                ultraDataColumn4 = 
                new Infragistics.Win.UltraWinDataSource.UltraDataColumn(DESCRIPTION);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn 
                ultraDataColumn5 = 
                    new Infragistics.Win.UltraWinDataSource.UltraDataColumn(FORMULA);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn 
                ultraDataColumn6 = 
                    new Infragistics.Win.UltraWinDataSource.UltraDataColumn(MASS);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn 
                ultraDataColumn7 = 
                new Infragistics.Win.UltraWinDataSource.UltraDataColumn(RETENTIONTIME);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn 
                ultraDataColumn8 = 
                    new Infragistics.Win.UltraWinDataSource.UltraDataColumn("CASNumber #");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn
                ultraDataColumn9 =
                new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ISDUPLICATE);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn 
                ultraDataColumn10 = 
                    new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COMPOUNDID);
            this.m_grpBoxgroupbox1 = new System.Windows.Forms.GroupBox();
            this.m_lblSpectralLibraryPath = new System.Windows.Forms.Label();
            this.m_txtSpectralLibraryPath = new System.Windows.Forms.TextBox();
            this.m_btnSpectralLibraryPath = new System.Windows.Forms.Button();
            this.m_grpBoxgroupbox2 = new System.Windows.Forms.GroupBox();
            this.m_btnAddNewRow = new System.Windows.Forms.Button();
            this.m_TableCompounds = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_DataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.m_btnCheckForDuplicates = new System.Windows.Forms.Button();
            this.m_chkBoxFlagDuplicates = new System.Windows.Forms.CheckBox();
            this.m_grpBoxgroupbox3 = new System.Windows.Forms.GroupBox();
            this.m_cmbDataUnit = new System.Windows.Forms.ComboBox();
            this.m_lblTimeUnit = new System.Windows.Forms.Label();
            this.m_lblPlusMinus1 = new System.Windows.Forms.Label();
            this.m_lblPlusMinus2 = new System.Windows.Forms.Label();
            this.m_lblRetentionTime = new System.Windows.Forms.Label();
            this.m_txtRetentionTime = new System.Windows.Forms.TextBox();
            this.m_lblMass = new System.Windows.Forms.Label();
            this.m_txtMass = new System.Windows.Forms.TextBox();
            this.m_grpBoxgroupbox4 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_radioBtnDoNotAdd = new System.Windows.Forms.RadioButton();
            this.m_radioBtnDuplicate = new System.Windows.Forms.RadioButton();
            this.m_radioBtnReplace = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_chkBoxShowDetailedLog = new System.Windows.Forms.CheckBox();
            this.qualDataSet1 = new QualDataSet();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxgroupbox1.SuspendLayout();
            this.m_grpBoxgroupbox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_TableCompounds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataSource)).BeginInit();
            this.m_grpBoxgroupbox3.SuspendLayout();
            this.m_grpBoxgroupbox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.qualDataSet1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grpBoxgroupbox1
            // 
            this.m_grpBoxgroupbox1.Controls.Add(this.m_lblSpectralLibraryPath);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_txtSpectralLibraryPath);
            this.m_grpBoxgroupbox1.Controls.Add(this.m_btnSpectralLibraryPath);
            this.m_grpBoxgroupbox1.Location = new System.Drawing.Point(4, 4);
            this.m_grpBoxgroupbox1.Name = "m_grpBoxgroupbox1";
            this.m_grpBoxgroupbox1.Size = new System.Drawing.Size(464, 50);
            this.m_grpBoxgroupbox1.TabIndex = 0;
            this.m_grpBoxgroupbox1.TabStop = false;
            this.m_grpBoxgroupbox1.Text = "Library selection";
            // 
            // m_lblSpectralLibraryPath
            // 
            this.m_lblSpectralLibraryPath.AutoSize = true;
            this.m_lblSpectralLibraryPath.Location = new System.Drawing.Point(16, 22);
            this.m_lblSpectralLibraryPath.Name = "m_lblSpectralLibraryPath";
            this.m_lblSpectralLibraryPath.Size = new System.Drawing.Size(100, 13);
            this.m_lblSpectralLibraryPath.TabIndex = 0;
            this.m_lblSpectralLibraryPath.Text = "Spectral library path";
            // 
            // m_txtSpectralLibraryPath
            // 
            this.m_txtSpectralLibraryPath.Location = new System.Drawing.Point(133, 19);
            this.m_txtSpectralLibraryPath.Name = "m_txtSpectralLibraryPath";
            this.m_txtSpectralLibraryPath.Size = new System.Drawing.Size(254, 20);
            this.m_txtSpectralLibraryPath.TabIndex = 0;
            // 
            // m_btnSpectralLibraryPath
            // 
            this.m_btnSpectralLibraryPath.Location = new System.Drawing.Point(409, 17);
            this.m_btnSpectralLibraryPath.Name = "m_btnSpectralLibraryPath";
            this.m_btnSpectralLibraryPath.Size = new System.Drawing.Size(36, 22);
            this.m_btnSpectralLibraryPath.TabIndex = 0;
            this.m_btnSpectralLibraryPath.Text = "...";
            this.m_btnSpectralLibraryPath.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxgroupbox2
            // 
            this.m_grpBoxgroupbox2.Controls.Add(this.m_btnAddNewRow);
            this.m_grpBoxgroupbox2.Controls.Add(this.m_TableCompounds);
            this.m_grpBoxgroupbox2.Controls.Add(this.m_btnCheckForDuplicates);
            this.m_grpBoxgroupbox2.Controls.Add(this.m_chkBoxFlagDuplicates);
            this.m_grpBoxgroupbox2.Controls.Add(this.m_grpBoxgroupbox3);
            this.m_grpBoxgroupbox2.Location = new System.Drawing.Point(4, 60);
            this.m_grpBoxgroupbox2.Name = "m_grpBoxgroupbox2";
            this.m_grpBoxgroupbox2.Size = new System.Drawing.Size(464, 274);
            this.m_grpBoxgroupbox2.TabIndex = 0;
            this.m_grpBoxgroupbox2.TabStop = false;
            this.m_grpBoxgroupbox2.Text = "Compound to be added";
            // 
            // m_btnAddNewRow
            // 
            this.m_btnAddNewRow.Location = new System.Drawing.Point(147, 71);
            this.m_btnAddNewRow.Name = "m_btnAddNewRow";
            this.m_btnAddNewRow.Size = new System.Drawing.Size(77, 23);
            this.m_btnAddNewRow.TabIndex = 6;
            this.m_btnAddNewRow.Text = "Add new row";
            this.m_btnAddNewRow.UseVisualStyleBackColor = true;
            this.m_btnAddNewRow.Click += new System.EventHandler(this.m_btnAddNewRow_Click);
            // 
            // m_TableCompounds
            // 
            this.m_TableCompounds.DataSource = this.m_DataSource;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn8.Header.VisiblePosition = 7;
            ultraGridColumn9.Header.VisiblePosition = 8;
            ultraGridColumn10.Header.VisiblePosition = 9;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10});
            ultraGridBand1.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.m_TableCompounds.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.m_TableCompounds.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
            this.m_TableCompounds.DisplayLayout.LoadStyle = Infragistics.Win.UltraWinGrid.LoadStyle.LoadOnDemand;
            this.m_TableCompounds.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.m_TableCompounds.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.m_TableCompounds.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.m_TableCompounds.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.m_TableCompounds.DisplayLayout.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.Raised;
            appearance1.TextHAlignAsString = "Left";
            this.m_TableCompounds.DisplayLayout.Override.CellAppearance = appearance1;
            this.m_TableCompounds.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.m_TableCompounds.DisplayLayout.Override.CellPadding = 0;
            this.m_TableCompounds.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.None;
            appearance2.TextHAlignAsString = "Left";
            this.m_TableCompounds.DisplayLayout.Override.FixedHeaderAppearance = appearance2;
            appearance3.TextHAlignAsString = "Left";
            this.m_TableCompounds.DisplayLayout.Override.HeaderAppearance = appearance3;
            this.m_TableCompounds.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Deferred;
            this.m_TableCompounds.Location = new System.Drawing.Point(7, 105);
            this.m_TableCompounds.Name = "ultraGrid1";
            this.m_TableCompounds.Size = new System.Drawing.Size(450, 140);
            this.m_TableCompounds.TabIndex = 0;
            // 
            // m_DataSource
            // 
            ultraDataColumn1.DataType = typeof(bool);
            ultraDataColumn1.DefaultValue = true;
            ultraDataColumn2.DataType = typeof(bool);
            ultraDataColumn2.DefaultValue = true;
            ultraDataColumn3.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn4.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn5.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn6.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn7.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn7.DataType = typeof(Double);
            ultraDataColumn8.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn8.DataType = typeof(Double);
            ultraDataColumn9.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn9.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn10.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
            ultraDataColumn10.DataType = typeof(Double);
            this.m_DataSource.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn5,
            ultraDataColumn6,
            ultraDataColumn7,
            ultraDataColumn8,
            ultraDataColumn9,
            ultraDataColumn10});
            this.m_DataSource.Band.ReadOnly = Infragistics.Win.DefaultableBoolean.False;
            this.m_DataSource.UseBindingSource = false;
            // 
            // m_btnCheckForDuplicates
            // 
            this.m_btnCheckForDuplicates.Location = new System.Drawing.Point(6, 71);
            this.m_btnCheckForDuplicates.Name = "m_btnCheckForDuplicates";
            this.m_btnCheckForDuplicates.Size = new System.Drawing.Size(122, 23);
            this.m_btnCheckForDuplicates.TabIndex = 4;
            this.m_btnCheckForDuplicates.Text = "Check for duplicates";
            this.m_btnCheckForDuplicates.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxFlagDuplicates
            // 
            this.m_chkBoxFlagDuplicates.AutoSize = true;
            this.m_chkBoxFlagDuplicates.Location = new System.Drawing.Point(6, 253);
            this.m_chkBoxFlagDuplicates.Name = "m_chkBoxFlagDuplicates";
            this.m_chkBoxFlagDuplicates.Size = new System.Drawing.Size(199, 17);
            this.m_chkBoxFlagDuplicates.TabIndex = 5;
            this.m_chkBoxFlagDuplicates.Text = "Flag duplicated comounds for review";
            this.m_chkBoxFlagDuplicates.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxgroupbox3
            // 
            this.m_grpBoxgroupbox3.Controls.Add(this.m_cmbDataUnit);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblTimeUnit);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblPlusMinus1);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblPlusMinus2);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblRetentionTime);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_txtRetentionTime);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_lblMass);
            this.m_grpBoxgroupbox3.Controls.Add(this.m_txtMass);
            this.m_grpBoxgroupbox3.Location = new System.Drawing.Point(3, 19);
            this.m_grpBoxgroupbox3.Name = "m_grpBoxgroupbox3";
            this.m_grpBoxgroupbox3.Size = new System.Drawing.Size(442, 46);
            this.m_grpBoxgroupbox3.TabIndex = 1;
            this.m_grpBoxgroupbox3.TabStop = false;
            this.m_grpBoxgroupbox3.Text = "Match tolerance";
            // 
            // m_cmbDataUnit
            // 
            this.m_cmbDataUnit.FormattingEnabled = true;
            this.m_cmbDataUnit.Items.AddRange(new object[] {
            "ppm",
            "mDa"});
            this.m_cmbDataUnit.Location = new System.Drawing.Point(155, 19);
            this.m_cmbDataUnit.Name = "m_cmbDataUnit";
            this.m_cmbDataUnit.Size = new System.Drawing.Size(47, 21);
            this.m_cmbDataUnit.TabIndex = 2;
            // 
            // m_lblTimeUnit
            // 
            this.m_lblTimeUnit.AutoSize = true;
            this.m_lblTimeUnit.Location = new System.Drawing.Point(393, 22);
            this.m_lblTimeUnit.Name = "m_lblTimeUnit";
            this.m_lblTimeUnit.Size = new System.Drawing.Size(43, 13);
            this.m_lblTimeUnit.TabIndex = 12;
            this.m_lblTimeUnit.Text = "minutes";
            // 
            // m_lblPlusMinus1
            // 
            this.m_lblPlusMinus1.AutoSize = true;
            this.m_lblPlusMinus1.Location = new System.Drawing.Point(64, 23);
            this.m_lblPlusMinus1.Name = "m_lblPlusMinus1";
            this.m_lblPlusMinus1.Size = new System.Drawing.Size(21, 13);
            this.m_lblPlusMinus1.TabIndex = 4;
            this.m_lblPlusMinus1.Text = "+/-";
            // 
            // m_lblPlusMinus2
            // 
            this.m_lblPlusMinus2.AutoSize = true;
            this.m_lblPlusMinus2.Location = new System.Drawing.Point(316, 22);
            this.m_lblPlusMinus2.Name = "m_lblPlusMinus2";
            this.m_lblPlusMinus2.Size = new System.Drawing.Size(21, 13);
            this.m_lblPlusMinus2.TabIndex = 3;
            this.m_lblPlusMinus2.Text = "+/-";
            // 
            // m_lblRetentionTime
            // 
            this.m_lblRetentionTime.AutoSize = true;
            this.m_lblRetentionTime.Location = new System.Drawing.Point(235, 22);
            this.m_lblRetentionTime.Name = "m_lblRetentionTime";
            this.m_lblRetentionTime.Size = new System.Drawing.Size(75, 13);
            this.m_lblRetentionTime.TabIndex = 1;
            this.m_lblRetentionTime.Text = RETENTIONTIME ;
            // 
            // m_txtRetentionTime
            // 
            this.m_txtRetentionTime.Location = new System.Drawing.Point(343, 19);
            this.m_txtRetentionTime.Name = "m_txtRetentionTime";
            this.m_txtRetentionTime.Size = new System.Drawing.Size(41, 20);
            this.m_txtRetentionTime.TabIndex = 3;
            this.m_txtRetentionTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_lblMass
            // 
            this.m_lblMass.AutoSize = true;
            this.m_lblMass.Location = new System.Drawing.Point(13, 22);
            this.m_lblMass.Name = "m_lblMass";
            this.m_lblMass.Size = new System.Drawing.Size(32, 13);
            this.m_lblMass.TabIndex = 2;
            this.m_lblMass.Text = MASS ;
            // 
            // m_txtMass
            // 
            this.m_txtMass.Location = new System.Drawing.Point(91, 20);
            this.m_txtMass.Name = "m_txtMass";
            this.m_txtMass.Size = new System.Drawing.Size(41, 20);
            this.m_txtMass.TabIndex = 1;
            // 
            // m_grpBoxgroupbox4
            // 
            this.m_grpBoxgroupbox4.Controls.Add(this.label1);
            this.m_grpBoxgroupbox4.Controls.Add(this.m_radioBtnDoNotAdd);
            this.m_grpBoxgroupbox4.Controls.Add(this.m_radioBtnDuplicate);
            this.m_grpBoxgroupbox4.Controls.Add(this.m_radioBtnReplace);
            this.m_grpBoxgroupbox4.Location = new System.Drawing.Point(4, 340);
            this.m_grpBoxgroupbox4.Name = "m_grpBoxgroupbox4";
            this.m_grpBoxgroupbox4.Size = new System.Drawing.Size(464, 103);
            this.m_grpBoxgroupbox4.TabIndex = 0;
            this.m_grpBoxgroupbox4.TabStop = false;
            this.m_grpBoxgroupbox4.Text = "Spectra";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(239, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "In case of any conflict with existing library spectra";
            // 
            // m_radioBtnDoNotAdd
            // 
            this.m_radioBtnDoNotAdd.AutoSize = true;
            this.m_radioBtnDoNotAdd.Location = new System.Drawing.Point(33, 32);
            this.m_radioBtnDoNotAdd.Name = "m_radioBtnDoNotAdd";
            this.m_radioBtnDoNotAdd.Size = new System.Drawing.Size(205, 17);
            this.m_radioBtnDoNotAdd.TabIndex = 6;
            this.m_radioBtnDoNotAdd.TabStop = true;
            this.m_radioBtnDoNotAdd.Text = "Spectra will not be added to the library";
            this.m_radioBtnDoNotAdd.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnDuplicate
            // 
            this.m_radioBtnDuplicate.AutoSize = true;
            this.m_radioBtnDuplicate.Location = new System.Drawing.Point(33, 55);
            this.m_radioBtnDuplicate.Name = "m_radioBtnDuplicate";
            this.m_radioBtnDuplicate.Size = new System.Drawing.Size(290, 17);
            this.m_radioBtnDuplicate.TabIndex = 7;
            this.m_radioBtnDuplicate.TabStop = true;
            this.m_radioBtnDuplicate.Text = "Spectra will be added to the library as a duplicate entries";
            this.m_radioBtnDuplicate.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnReplace
            // 
            this.m_radioBtnReplace.AutoSize = true;
            this.m_radioBtnReplace.Location = new System.Drawing.Point(33, 78);
            this.m_radioBtnReplace.Name = "m_radioBtnReplace";
            this.m_radioBtnReplace.Size = new System.Drawing.Size(256, 17);
            this.m_radioBtnReplace.TabIndex = 8;
            this.m_radioBtnReplace.TabStop = true;
            this.m_radioBtnReplace.Text = "Spectra will overwrite existing entries in the library";
            this.m_radioBtnReplace.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_chkBoxShowDetailedLog);
            this.groupBox1.Location = new System.Drawing.Point(3, 441);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(465, 40);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            // 
            // m_chkBoxShowDetailedLog
            // 
            this.m_chkBoxShowDetailedLog.AutoSize = true;
            this.m_chkBoxShowDetailedLog.Location = new System.Drawing.Point(18, 17);
            this.m_chkBoxShowDetailedLog.Name = "m_chkBoxShowDetailedLog";
            this.m_chkBoxShowDetailedLog.Size = new System.Drawing.Size(110, 17);
            this.m_chkBoxShowDetailedLog.TabIndex = 10;
            this.m_chkBoxShowDetailedLog.Text = "Show detailed log";
            this.m_chkBoxShowDetailedLog.UseVisualStyleBackColor = true;
            // 
            // qualDataSet1
            // 
            this.qualDataSet1.DataSetName = "NewDataSet";
            // 
            // LibraryEditingAddCompoundUIControl
            //             
            this.Controls.Add(this.m_grpBoxgroupbox4);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_grpBoxgroupbox1);
            this.Controls.Add(this.m_grpBoxgroupbox2);
            this.Name = "LibraryEditingAddCompoundUIControl";
            this.Size = new System.Drawing.Size(471, 492);
            this.Controls.SetChildIndex(this.m_grpBoxgroupbox2, 0);
            this.Controls.SetChildIndex(this.m_grpBoxgroupbox1, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.m_grpBoxgroupbox4, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxgroupbox1.ResumeLayout(false);
            this.m_grpBoxgroupbox1.PerformLayout();
            this.m_grpBoxgroupbox2.ResumeLayout(false);
            this.m_grpBoxgroupbox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_TableCompounds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataSource)).EndInit();
            this.m_grpBoxgroupbox3.ResumeLayout(false);
            this.m_grpBoxgroupbox3.PerformLayout();
            this.m_grpBoxgroupbox4.ResumeLayout(false);
            this.m_grpBoxgroupbox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.qualDataSet1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        //        
        #region Component Designer generated fields

        /// Required designer variable.
        private System.ComponentModel.IContainer 
                components;

        private System.Windows.Forms.GroupBox m_grpBoxgroupbox1;
        private System.Windows.Forms.GroupBox m_grpBoxgroupbox2;            
        private System.Windows.Forms.GroupBox m_grpBoxgroupbox4;        
        private System.Windows.Forms.Label m_lblSpectralLibraryPath;
        private System.Windows.Forms.TextBox m_txtSpectralLibraryPath;
        private System.Windows.Forms.Button m_btnSpectralLibraryPath;
        private System.Windows.Forms.RadioButton m_radioBtnDoNotAdd;
        private System.Windows.Forms.RadioButton m_radioBtnDuplicate;
        private System.Windows.Forms.RadioButton m_radioBtnReplace;
        private System.Windows.Forms.CheckBox m_chkBoxFlagDuplicates;
        private System.Windows.Forms.GroupBox m_grpBoxgroupbox3;
        private System.Windows.Forms.Label m_lblRetentionTime;
        private System.Windows.Forms.TextBox m_txtRetentionTime;
        private System.Windows.Forms.Label m_lblMass;
        private System.Windows.Forms.TextBox m_txtMass;        
        private System.Windows.Forms.Label m_lblPlusMinus2;
        private System.Windows.Forms.Label m_lblPlusMinus1;
        private System.Windows.Forms.Button m_btnCheckForDuplicates;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_lblTimeUnit;
        private Infragistics.Win.UltraWinGrid.UltraGrid m_TableCompounds;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource m_DataSource;
        private System.Windows.Forms.ComboBox m_cmbDataUnit;
        private QualDataSet qualDataSet1;        
        private System.Data.DataSet m_ds = new DataSet();
        // Null until LibraryDataSet gives the compounds, so PopulateUIControl checks no rows before.
        private QualDataSet m_qualDS = null;
        private Button m_btnAddNewRow;
        private GroupBox groupBox1;
        private CheckBox m_chkBoxShowDetailedLog;
        public  readonly string m_databaseFolderName =
                        Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.libraries;
        #endregion

        /// <summary>
        /// Marks each control whose parameter differs from the original set with the change icon,
        /// showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            if (m_ShowErrorProviderIcons)
            {
                ParamChangeIcons.SetChangeIcons(this, m_CurrentPSetAddToLibraryCompoundLC, m_OriginalPSetAddToLibraryCompoundLC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }
        }
    }
}
