using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.FileDialogControls
{
    /// <summary>
    /// This class provides a user control which implements the IParamControl and which uses a
    /// PSetFileLocations parameter set.
    /// </summary>
    public partial class QualFileDialogSaveMethodControl : BaseUIParamControl, IParamControl, 
                                                                                          IOptionsControl, 
                                                                                          IDefaultBehaviour, 
                                                                                          IFileFilter
    {
        /// <summary>Holds the original parameter set</summary>
        private PSetFileLocations m_OriginalPSetFileLocations = null;

        /// <summary>Hods the current parameter set.</summary>
        private PSetFileLocations m_CurrentPSetFileLocations = null;

        /// <summary>Flag to indicate whether or not a ParamControlEvent is enabled.</summary>
        private bool m_EventRaised = false;

        /// <summary>trace switch</summary>
        private static TraceSwitch ts = new TraceSwitch("QualFileDialogSaveMethodControl", "QualFileDialogSaveMethodControl debugging");

        /// <summary>Keeps a references of the parameter keys corresponding to the UI Controls</summary>
        List<string> m_ListOfKeys = new List<string>();

        /// <summary>Keeps a reference of the UI Controls.</summary>
        List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// This is the search pattern for method folders, set by Initialize.
        /// </summary>
        string m_FilterType;

        string m_FilterString;

        string m_initialDir;

        /// <summary>
        /// These are full paths. GetFilesForSelection strips them to file names.
        /// </summary>
        string[] m_FileNamesToSelect;
        
        bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Contructor
        /// </summary>
        public QualFileDialogSaveMethodControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Associate the UI controls with the parameters.
            AssociateControlsWithParameters();

            // Enables all event handlers.
            EnableEventHandlers();

            // Defines the m_PSets member variable
            m_PSets = new PSetReferences[1];            
        }

        #region IParamControl Members

        /// <summary>
        /// Compare the original and current filter parameter set.
        /// </summary>
        /// <returns>true - if the parameter sets are equal, false - otherwise.</returns>
        /// <remarks>IParamControl interface implementation.</remarks>
        bool IParamControl.AreParameterSetsEqual()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return base.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Not supported by this control; use ParameterSets instead.
        /// </summary>
        /// <remarks>IParamControl interface implementation.</remarks>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // This control works with several parameter sets, so the single-set accessors
                // always throw. Callers must use ParameterSets.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Sets the IParameterControls current parameters set with the default parameter set.
        /// </summary>
        /// <remarks>IParamControl interface implementation.</remarks>
        public void Default()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Assign current to the default parameter set.
            if (base.SetParameterSetsToDefault())
            {
                // Update the UI
                PopulateUIControl(m_CurrentPSetFileLocations);
            }
        }


        /// <summary>
        /// Retrieves the error messages in case validation fails.
        /// </summary>
        /// <remarks>IParamControl Interface Implementation.</remarks>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Forces validations of the data entered in the fields
        /// </summary>
        void IParamControl.ForceValidation()
        {
            base.DoForcedValidation();
        }

        /// <summary>
        /// Checks if the Current parameter set is valid.
        /// </summary>
        /// <returns>true - if all valid, false - otherwise.</returns>
        /// <remarks>IParamControl interface implementation.</remarks>
        bool IParamControl.IsCurrentSetValid()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return base.AreCurrentSetsValid();
        }

        /// <summary>
        /// Not supported by this control; use ParameterSets instead.
        /// </summary>
        /// <remarks>IParamControl interface implementation.</remarks>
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
        /// Gets and sets the array of PSetReferences objects that contain the 
        /// individual user control's original parameter sets and current 
        /// parameter sets.
        /// </summary>
        /// <remarks>IParamControl Interface Implementation.</remarks>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }

            set
            {
                // The setter is required to re-initialize data whenever new parameter sets
                // become associated with the user control.
                if (null != value)
                {
                    // Pointer to the original parameters
                    PSetFileLocations currPSet = null;
                    PSetFileLocations newCurrPSet = null;

                    // Loop through each PSetReferences object in the array.
                    foreach (PSetReferences pset in value)
                    {
                        // Original
                        currPSet = pset.OriginalPSet as PSetFileLocations;
                        if (currPSet != null)
                        {
                            // Current
                            newCurrPSet = pset.CurrentPSet as PSetFileLocations;
                            if (newCurrPSet != null)
                            {
                                m_OriginalPSetFileLocations = currPSet;
                                m_CurrentPSetFileLocations = newCurrPSet;

                                // Store the Original into it's designated placeholder in the PSetReferences array.
                                // Store the Current into it's designated placeholder in the PSetReferences array.
                                m_PSets[0].OriginalPSet = m_OriginalPSetFileLocations;
                                m_PSets[0].CurrentPSet = m_CurrentPSetFileLocations;
                            }
                        }
                    }

                    // Set up the user control
                    PopulateUIControl(m_CurrentPSetFileLocations);
                }
            }
        }


        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        
        /// <summary>
        /// Resets the IParamControl's current parameter set to the original parameter set.
        ///
        /// The user has selected to do this thereby overwritting any changes that they have made
        /// to the current content of their current parameter set.
        /// </summary>
        /// <remarks>IParamControl interface implementation.</remarks>
        public void Reset()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when the base reports that a reset took place.
            if (base.ResetUIControl())
            {
                // update the UI to show changes
                PopulateUIControl(m_CurrentPSetFileLocations);
            }
        }

        /// <summary>
        /// Control over icons of error provider
        /// </summary>
        /// <remarks>
        /// When we display multiple Parameter controls in same page,
        /// we do not want all the parameter image icons to show up by default.
        /// </remarks>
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
        }

        #endregion


        #region Private Methods
        /// <summary>
        /// Associates the controls on the UI with a parameter of the current parameter set
        /// by populating lists of keys and controls.  Each key is same as that of a key in the current parameter set.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Assign a UI controls to a parameter
            m_radioBtnSaveBoth.Tag = PSetFileLocations.KeySaveOnlyQual;
            // Both buttons carry the same key because the pair edits one boolean parameter.
            // Checking "save both" means SaveOnlyQual is false.
            m_radioBtnSaveOnlyQual.Tag = PSetFileLocations.KeySaveOnlyQual;

            // Create the key
            m_ListOfKeys.Add(PSetFileLocations.KeySaveOnlyQual);
            // There is one key for two controls, so the key list and the control list differ in
            // length by design.
            m_ListOfControls.Add(m_radioBtnSaveBoth);
            m_ListOfControls.Add(m_radioBtnSaveOnlyQual);
        }

        /// <summary>
        /// Enable All visible controls event handlers
        /// </summary>
        private void EnableEventHandlers()
        {
            // Click is used rather than CheckedChanged because setting Checked in code does not
            // raise Click. PopulateUIControl and LoadFileOptions can therefore sync the buttons
            // without writing back into the current parameter set.
            this.m_radioBtnSaveBoth.Click   += new EventHandler(this.m_radioBtnSaveOnlyQual1_Click);
            this.m_radioBtnSaveOnlyQual.Click += new EventHandler(this.m_radioBtnSaveOnlyQual2_Click);
        } // End EnableEventHandlers method


        /// <summary>
        /// Disable All Visible controls event handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            // These removals must name the same handler methods as EnableEventHandlers. Delegates
            // compare by target and method, so a new wrapper still detaches the existing one.
            this.m_radioBtnSaveBoth.Click   -= new EventHandler(this.m_radioBtnSaveOnlyQual1_Click);
            this.m_radioBtnSaveOnlyQual.Click -= new EventHandler(this.m_radioBtnSaveOnlyQual2_Click);
        }

        /// <summary>
        /// Initializes the User interface with active values.
        /// </summary>
        private void PopulateUIControl(PSetFileLocations paramSetFileLocations)
        {
            // A null set leaves the buttons as they are.
            if (paramSetFileLocations != null)
            {                
                if (m_CurrentPSetFileLocations.SaveOnlyQual == true)
                {
                    // The two buttons share a parent, so checking one clears the other.
                    m_radioBtnSaveOnlyQual.Checked = true;
                }
                else
                {
                    m_radioBtnSaveBoth.Checked = true;
                }
            } // End if
        }

        #endregion

        #region FilterDialog Control function ---
        /// <summary>
        /// This only stores the values. It must run before FilterString, GetFilteredFiles or
        /// GetFilesForSelection are used, or they see nulls. It is separate from the parameterless
        /// IOptionsControl Initialize.
        /// </summary>
        public void Initialize(string filterString, string fileType, string intialDirectory, string[] selectedFiles)
        {
            m_FilterType = fileType;

            m_FilterString = filterString;

            m_initialDir = intialDirectory;

            m_FileNamesToSelect = selectedFiles;
        }

        private void m_radioBtnSaveOnlyQual1_Click(object sender, EventArgs e)
        {
            m_CurrentPSetFileLocations.SaveOnlyQual = false;
        }

        private void m_radioBtnSaveOnlyQual2_Click(object sender, EventArgs e)
        {
            m_CurrentPSetFileLocations.SaveOnlyQual = true;
        }                
        #endregion

        #region IFileFilter Members

        public string FilterString
        {
            get
            {
                return m_FilterString;
            }
        }

        public string[] GetFilteredFiles(string baseDirPath)
        {
            // A null or empty base path returns null instead of throwing.
            if (string.IsNullOrEmpty(baseDirPath))
            {
                return null;
            }

            // Method entries are folders, so the filter type is used as a directory search pattern
            // on the top level only. For example, the pattern "*.m" matches the folder "Sample.m".
            // If Initialize was never called the pattern is null, and GetDirectories throws
            // ArgumentNullException.
            return Directory.GetDirectories(baseDirPath, m_FilterType, SearchOption.TopDirectoryOnly);
        }

        #endregion

        #region IOptionsControl Members

        /// <summary>
        /// This does nothing. The state comes from ParameterSets and the four-argument Initialize.
        /// </summary>
        public void Initialize()
        {
            
        }

        public void Load()
        {
            
        }

        public void LoadFileOptions(string[] selectedFilePath)
        {
            // Check if the Save Method for AQ is valid for this current context.
            if(!m_CurrentPSetFileLocations.MethodSaveAllEnabled)
            {
                // Disabling "save both" leaves its Checked state alone. The branch below still
                // decides which button is checked.
                this.m_radioBtnSaveBoth.Enabled = false;
            }
            else
            {
                this.m_radioBtnSaveBoth.Enabled = true;
            }

            // Set as per the option Quant prefers
            if (this.m_CurrentPSetFileLocations.SaveOnlyQual)
            {
                this.m_radioBtnSaveOnlyQual.Checked = true;                
            }
            else
            {
                this.m_radioBtnSaveBoth.Checked = true;                
            }
        }

        public string OptionsFilePath { get; set; }

        public void Save()
        {
            
        }

        bool IOptionsControl.Validate()
        {
            return base.Validate();
        }

        #endregion

        #region IDefaultBehaviour Members

        public string DefaultExtension
        {
            // The leading dot is included.
            get { return ".m"; }
        }

        public string[] GetFilesForSelection(out string initialDirectory)
        {
            if (m_FileNamesToSelect != null)
            {                
                initialDirectory = m_initialDir;
                // Only the bare names are returned, and the directory goes out through
                // initialDirectory. For example, "C:\Methods\A.m" becomes "A.m".
                return m_FileNamesToSelect.Select(f=>Path.GetFileName(f)).ToArray();
            }

            // The out parameter must be assigned on every path. With no files to select, the
            // caller still gets the initial directory, along with a null array.
            initialDirectory = m_initialDir;
            return null;
        }

        #endregion
    }
}
