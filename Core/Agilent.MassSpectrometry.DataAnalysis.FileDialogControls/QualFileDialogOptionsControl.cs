using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.GUI;


namespace Agilent.MassSpectrometry.DataAnalysis.FileDialogControls
{
    /// <summary>
    /// File dialog options control for opening qualitative data files.
    /// </summary>
    public class QualFileDialogOptionsControl : BaseUIParamControl, IParamControl, IOptionsControl, IDefaultBehaviour, IFileFilter
    {
        // private standard variables
        static TraceSwitch ts = new TraceSwitch("QualFileDialogOptionsControl", "QualFileDialogOptionsControl debugging");
        
        // private variables
        private PSetFileLocations m_OriginalPSetFileLocations;
        private PSetFileLocations m_CurrentPSetFileLocations;
        private bool m_EventRaised = false;
        
        private bool m_ShowErrorProviderIcons = true;

        //file dialog specific member fields
        private string m_FileType;
        private string m_FilterString;
        private string m_initialDir;
        private string[] m_FileNamesToSelect;

        // parameter keys and the controls associated with them
        private System.Collections.Generic.List<string> m_ListOfKeys = new System.Collections.Generic.List<string>();
        private System.Collections.Generic.List<Control> m_ListOfControls = new System.Collections.Generic.List<Control>();
       
        // standard events
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Creates an instance of the ParamControl in the Default/Empty mode.
        /// </summary>
        public QualFileDialogOptionsControl()
        {
            // Required for designer support
            InitializeComponent();

            // Both calls use the controls created by InitializeComponent, so they must stay after
            // it.
            AssociateControlsWithParameters();
            // The handlers are hooked to Click rather than CheckedChanged, so only user clicks
            // write to the parameter set. The Checked assignments in PopulateUIControl, Initialize
            // and LoadFileOptions leave the set untouched.
            EnableEventHandlers();

            // protected member of BasePrarmControl that
            // holds the parameter sets to be associated with the control.

            // Initialize PSetRefrences array
            m_PSets = new PSetReferences[1];

        }

        #region Psets-related methods
        /// <summary>
        /// Checks whether the original parameter sets and the current parameter 
        /// sets of this control are equal.
        /// </summary>
        /// <returns>true, if sets are identical</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Current parameter set; not supported by this control.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            // This control exposes its sets only through ParameterSets. The single-set accessors
            // throw for both get and set.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// It populates the selected qualitative file type with default values.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when the base class reports that the defaults were applied.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSetFileLocations);
            }
        }

        /// <summary>
        /// Gets a string of messages legible to the user that indicates what is wrong with the 
        /// current parameter sets
        /// </summary>
        /// <remarks> 
        /// It is assumed that error information is reported to the control 
        /// (for example through the ReportErrorInfo method) before this call.
        /// </remarks>
        string IParamControl.ErrorMessage
        {
            // m_ErrorInfo is inherited from BaseUIParamControl.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Forces UI controls to have validation performed on them
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Checks whether the current parameter sets are valid.
        /// </summary>
        /// <returns>true, if sets are valid</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Original parameter set; not supported by this control.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // A null array is ignored and leaves the control unchanged.
                if (value != null)
                {
                    PSetFileLocations originalParamSetFileLocations = null;
                    PSetFileLocations currentParamSetFileLocations = null;
                    // If several pairs hold PSetFileLocations on both sides, the last one wins.
                    // Pairs of any other type are skipped. If no pair matches, the fields keep
                    // their earlier sets and the UI is repopulated from those.
                    foreach (PSetReferences paramSetPair in value)
                    {
                        originalParamSetFileLocations = paramSetPair.OriginalPSet as PSetFileLocations;
                        
                        if (originalParamSetFileLocations != null)
                        {
                            currentParamSetFileLocations = paramSetPair.CurrentPSet as PSetFileLocations;

                            if (currentParamSetFileLocations != null)
                            {
                                this.m_OriginalPSetFileLocations = originalParamSetFileLocations;
                                this.m_CurrentPSetFileLocations = currentParamSetFileLocations;
                                
                                // Update PSetRefrences array
                                m_PSets[0].OriginalPSet = m_OriginalPSetFileLocations;
                                // m_PSets is sized to one slot in the constructor, so only one
                                // pair is ever kept.
                                m_PSets[0].CurrentPSet = m_CurrentPSetFileLocations;
                            }
                        }
                    }
                    // update UI from parameter sets
                    PopulateUIControl(m_CurrentPSetFileLocations);
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Sets the Parameters to their original values (as of
        /// .SetParameterSets()) and updates the UI controls.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI is repopulated only when the base class reports that the reset succeeded.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetFileLocations);
            }
        }
        
        /// <summary>
        /// Gets or Sets the show error provider icon status of the
        /// User Interface Control.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set
            {
                m_ShowErrorProviderIcons = value;
            }
        }

        #endregion


        #region Private methods called from the constructor

        /// <summary>
        /// Initializes parameter keys to associate them with controls
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // associate each parameter with specific keys
            m_radioBtnLoadFromWorklist.Tag = PSetFileLocations.KeyLoadMethodWithAnalysis;
            // The three radio buttons share one key because together they set a single enum value.
            // m_ListOfKeys therefore holds three keys while m_ListOfControls holds five controls,
            // so the two lists do not line up by index.
            m_radioBtnLoadFromResults.Tag = PSetFileLocations.KeyLoadMethodWithAnalysis;
            m_radioBtnUseCurrentlyLoaded.Tag = PSetFileLocations.KeyLoadMethodWithAnalysis;

            m_chkBoxLoadResultsWithAnalysis.Tag = PSetFileLocations.KeyLoadResultsWithAnalysis;
            m_chkBoxRunScriptForAnalysis.Tag = PSetFileLocations.KeyRunScriptForAnalysis;

            // store a list of keys being used in the user interface
            // not all keys are necessarily defined in the user interface
            m_ListOfKeys.Add(PSetFileLocations.KeyLoadMethodWithAnalysis);
            m_ListOfKeys.Add(PSetFileLocations.KeyLoadResultsWithAnalysis);
            m_ListOfKeys.Add(PSetFileLocations.KeyRunScriptForAnalysis);

            m_ListOfControls.Add(m_radioBtnLoadFromWorklist);
            m_ListOfControls.Add(m_radioBtnLoadFromResults);
            m_ListOfControls.Add(m_radioBtnUseCurrentlyLoaded);

            m_ListOfControls.Add(m_chkBoxLoadResultsWithAnalysis);
            m_ListOfControls.Add(m_chkBoxRunScriptForAnalysis);
        }

        /// <summary>
        /// Enables event handler
        /// </summary>
        private void EnableEventHandlers()
        {
            // add event handler
            m_radioBtnLoadFromWorklist.Click += new EventHandler(m_radioBtnLoadFromWorklist_Click);
            m_radioBtnLoadFromResults.Click += new EventHandler(m_radioBtnLoadFromResults_Click);
            m_radioBtnUseCurrentlyLoaded.Click += new EventHandler(m_radioBtnUseCurrentlyLoaded_Click);

            m_chkBoxLoadResultsWithAnalysis.Click += new EventHandler(m_chkBoxLoadResultsWithAnalysis_Click);
            m_chkBoxRunScriptForAnalysis.Click += new EventHandler(m_chkBoxRunScriptForAnalysis_Click);
        }

        /// <summary>
        /// Disables event handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method.
            m_radioBtnLoadFromWorklist.Click -= new EventHandler(m_radioBtnLoadFromWorklist_Click);
            m_radioBtnLoadFromResults.Click -= new EventHandler(m_radioBtnLoadFromResults_Click);
            m_radioBtnUseCurrentlyLoaded.Click -= new EventHandler(m_radioBtnUseCurrentlyLoaded_Click);

            m_chkBoxLoadResultsWithAnalysis.Click -= new EventHandler(m_chkBoxLoadResultsWithAnalysis_Click);
            m_chkBoxRunScriptForAnalysis.Click -= new EventHandler(m_chkBoxRunScriptForAnalysis_Click);
        }

        /// <summary>
        /// Populates UI Controls from the file locations parameter set.
        /// </summary>
        /// <param name="paramSetFileLocations">ParameterSetFileLocations.</param>
        private void PopulateUIControl(PSetFileLocations paramSetFileLocations)
        {
            // A null set leaves every control as it is.
            if (paramSetFileLocations != null)
            {
                EnumParameter<AnalysisMethodLoadOptions> loadMethodParam = paramSetFileLocations[PSetFileLocations.KeyLoadMethodWithAnalysis] as EnumParameter<AnalysisMethodLoadOptions>;
                // The load-method entry must be an EnumParameter<AnalysisMethodLoadOptions>. A
                // value not listed in this switch leaves the radio buttons as they were.
                switch (loadMethodParam.Value)
                {
                    case AnalysisMethodLoadOptions.LoadFromWorklist:
                        m_radioBtnLoadFromWorklist.Checked = true;
                        break;

                    case AnalysisMethodLoadOptions.LoadFromResults:
                        m_radioBtnLoadFromResults.Checked = true;
                        break;

                    case AnalysisMethodLoadOptions.UseCurrentlyLoaded:
                        m_radioBtnUseCurrentlyLoaded.Checked = true;
                        break;
                }

                m_chkBoxLoadResultsWithAnalysis.Checked = paramSetFileLocations.LoadResultsWithAnalysis;
                m_chkBoxRunScriptForAnalysis.Checked = paramSetFileLocations.RunLoadTimeScript;
            }
        }
       

        #endregion

        #region UI Event Handlers

        /// <summary>
        /// Event Handler for Load Method From Worklist option
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_radioBtnLoadFromWorklist_Click(object sender, EventArgs e)
        {
            // Each handler expects ParameterSets to have been assigned first, because
            // m_CurrentPSetFileLocations is null until then.
            m_CurrentPSetFileLocations.LoadMethodWithAnalysis = AnalysisMethodLoadOptions.LoadFromWorklist;
        }

        void m_radioBtnLoadFromResults_Click(object sender, EventArgs e)
        {
            m_CurrentPSetFileLocations.LoadMethodWithAnalysis = AnalysisMethodLoadOptions.LoadFromResults;
        }

        void m_radioBtnUseCurrentlyLoaded_Click(object sender, EventArgs e)
        {
            m_CurrentPSetFileLocations.LoadMethodWithAnalysis = AnalysisMethodLoadOptions.UseCurrentlyLoaded;
        }

        void m_chkBoxLoadResultsWithAnalysis_Click(object sender, EventArgs e)
        {
            // With the default AutoCheck, a check box toggles its own state before raising Click,
            // so Checked already holds the new value here.
            m_CurrentPSetFileLocations.LoadResultsWithAnalysis = m_chkBoxLoadResultsWithAnalysis.Checked;
        }

        /// <summary>
        /// Event Handler for Load Time Script Option
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_chkBoxRunScriptForAnalysis_Click(object sender, EventArgs e)
        {
            m_CurrentPSetFileLocations.RunLoadTimeScript = m_chkBoxRunScriptForAnalysis.Checked;
        }

        #endregion

        #region IFileFilter Members

        /// <summary>
        /// This function initializes the FileSelectionControl based on the filter, initial directory and selected file path.
        /// </summary>
        /// <param name="filterString">filter string to filter the available files in the file dialog</param>
        /// <param name="fileType">the file extenstion of the files</param>
        /// <param name="intialDirectory">the directory where the file picker dialog should be opened with</param>
        /// <param name="selectedFiles">the list of file paths or the file path which should be selected for enabling file options</param>
        public void Initialize(string filterString, string fileType, string intialDirectory, string[] selectedFiles)
        {
            // These values are only stored here. GetFilteredFiles, FilterString and
            // GetFilesForSelection read them later, so this must run before the picker asks for
            // them.
            m_FileType = fileType;
            m_FilterString = filterString;
            m_initialDir = intialDirectory;
            m_FileNamesToSelect = selectedFiles;
        }

        /// <summary>
        /// Finds all folders in the input directory that match the file type of the control
        /// </summary>
        /// <param name="baseDirPath">Directory path in which to search for file.</param>
        /// <returns>Folders matching the file type.</returns>
        string[] IFileFilter.GetFilteredFiles(string baseDirPath)
        {
            // Null or empty input returns null rather than an empty array.
            if (string.IsNullOrEmpty(baseDirPath))
                return null;

            // Data items are folders, so the file type is applied as a search pattern to directory
            // names, and only the first level is searched. Directory.GetDirectories returns full
            // paths and throws if the folder does not exist.
            return Directory.GetDirectories(baseDirPath, m_FileType, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Filter string displayed in file types combo box.
        /// </summary>
        string IFileFilter.FilterString
        {
            get { return m_FilterString; }
        }

        #endregion

        #region IOptionsControl Members

        /// <summary>
        /// Initializes controls
        /// </summary>
        public void Initialize()
        {
            // Starts on the currently loaded method with the other sources and the load-results
            // box disabled. LoadFileOptions enables them for the selection that follows. The
            // parameter set is not written here.
            m_radioBtnUseCurrentlyLoaded.Checked = true;

            // update controls
            m_radioBtnLoadFromResults.Enabled = false;
            m_radioBtnLoadFromWorklist.Enabled = false;
            m_chkBoxLoadResultsWithAnalysis.Enabled = false;

            m_lblSampleName.Text = String.Empty;
            m_lblSampleUserName.Text = String.Empty;
            m_lblSamplePosition.Text = String.Empty;
            m_lblDescription.Text = String.Empty;
        }

        /// <summary>
        /// Loads controls 
        /// </summary>
        public void Load()
        {

        }

        /// <summary>
        /// Current file options path
        /// </summary>
        public string OptionsFilePath
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Controls' save
        /// </summary>
        public void Save()
        {

        }

        /// <summary>
        /// Controls' validate
        /// </summary>
        /// <returns></returns>
        bool IOptionsControl.Validate()
        {
            return true;
        }

        /// <summary>
        /// Loads the file options based on the file path provided.
        /// </summary>
        /// <param name="selectedFilePaths">The selected file paths for which the options have to be displayed</param>
        public void LoadFileOptions(string[] selectedFilePaths)
        {
            bool itemFound = false;
            ICoreList<string> selectedFilePathsList = new CoreList<string>();

            // A null array leaves the list empty. The single-file branch below is then skipped and
            // the sample labels are cleared.
            if(selectedFilePaths != null)
            {
                foreach(string item in selectedFilePaths)
                {
                    selectedFilePathsList.Add(item);
                }

                int resIterator = 0;
                for(int i = 0; i < selectedFilePathsList.Count; i++)
                {
                    resIterator = 0;
                    // resIterator receives the result version found for each path. The
                    // loop stops at the first path that has results, and that alone decides
                    // whether the load-results box is enabled, whatever the number of selected
                    // paths.
                    if(QualUtilities.IsQualResultAvailable(selectedFilePathsList[i], out resIterator))
                    {
                        itemFound = true;
                        break;
                    }
                }
            }

            // The box shows the stored setting, not whether the files hold results. Setting
            // Checked from code raises no Click, so the parameter set keeps its value.
            if(m_CurrentPSetFileLocations.LoadResultsWithAnalysis == true)
            {
                m_chkBoxLoadResultsWithAnalysis.Checked = true;
            }
            else
            {
                m_chkBoxLoadResultsWithAnalysis.Checked = false;
            }

            if(itemFound)
            {
                m_chkBoxLoadResultsWithAnalysis.Enabled = true;
            }
            else
            {
                m_chkBoxLoadResultsWithAnalysis.Enabled = false;
            }

            string[] sampleAttributes;
            string[] sampleUnits;
            string[] sampleValues;

            try
            {
                // Method sources and sample details are shown only for exactly one selected path.
                // With none or several, load-from-results is disabled and the sample labels are
                // blank.
                if(1 == selectedFilePathsList.Count)
                {
                    bool hasResults;
                    bool hasWorklist;

					hasResults   = QualUtilities.IsQualResultDAMethodAvailable(selectedFilePathsList[0]);
					hasWorklist  = QualUtilities.IsQualAcqDataDAMethodAvailable(selectedFilePathsList[0]);
					string rawFilePath = selectedFilePathsList[0];

                    if(hasResults)
                    {
                        m_radioBtnLoadFromResults.Enabled = true;
                        // Auto-check method from result
                        m_radioBtnLoadFromResults.Checked = true;
                        m_CurrentPSetFileLocations.LoadMethodWithAnalysis = AnalysisMethodLoadOptions.LoadFromResults;
                    }
                    else
                    {
                        m_radioBtnLoadFromResults.Enabled = false;
                        // Can't auto-check anything here so that user will be forced to make a choice
                        m_radioBtnLoadFromResults.Checked = false;
                    }

                    if(hasWorklist)
                    {
                        m_radioBtnLoadFromWorklist.Enabled = true;
                        // Auto-check method from Worklist
                        m_radioBtnLoadFromWorklist.Checked = true;
                        m_CurrentPSetFileLocations.LoadMethodWithAnalysis = AnalysisMethodLoadOptions.LoadFromWorklist;
                    }
                    else
                    {
                        m_radioBtnLoadFromWorklist.Enabled = false;
                        // Can't auto-check anything here so that user will be forced to make a choice
                        m_radioBtnLoadFromWorklist.Checked = false;
                    }

					// When neither source above is available, a single selection ends on
					// the currently loaded method. The three radio buttons are siblings in one
					// container, so checking one clears the other two. Setting Checked from
					// code raises no Click, so the parameter set is written beside each check
					// to keep it in step with the buttons.
                    if(!hasResults && !hasWorklist)
                    {
					    m_CurrentPSetFileLocations.LoadMethodWithAnalysis = AnalysisMethodLoadOptions.UseCurrentlyLoaded;
                        m_radioBtnUseCurrentlyLoaded.Checked = true;
                    }

                    try
                    {
						// Only the acquisition sample category is read.
						BDADataAccess.GetSampleData(rawFilePath, SampleCategory.Acquisition, out sampleAttributes, out sampleUnits, out sampleValues);

                        // populate data
                        for(int i = 0; i < sampleAttributes.Length; i++)
                        {
                            // Each label takes the first matching attribute. Names are compared
                            // exactly, including case and spaces.
                            if(sampleAttributes[i] == "Sample Name")
                            {
                                m_lblSampleName.Text = sampleValues[i];
                                break;
                            }
                        }

                        for(int i = 0; i < sampleAttributes.Length; i++)
                        {
                            if(sampleAttributes[i] == "OperatorName")
                            {
                                m_lblSampleUserName.Text = sampleValues[i];
                                break;
                            }
                        }

                        for(int i = 0; i < sampleAttributes.Length; i++)
                        {
                            if(sampleAttributes[i] == "Sample Position")
                            {
                                m_lblSamplePosition.Text = sampleValues[i];
                                break;
                            }
                        }

                        for(int i = 0; i < sampleAttributes.Length; i++)
                        {
                            if(sampleAttributes[i] == "Comment")
                            {
                                m_lblDescription.Text = sampleValues[i];
                                break;
                            }
                        }
                    }
                    catch(SystemException) // failed to get sample info,e.g. REPORTED.MONODATA doesn't exist
                    {
                        // Any failure while reading sample data blanks all four labels, including
                        // any that were filled before the failure.
                        m_lblSampleName.Text = String.Empty;
                        m_lblSampleUserName.Text = String.Empty;
                        m_lblSamplePosition.Text = String.Empty;
                        m_lblDescription.Text = String.Empty;
                    }
                    catch(Exception)
                    {
                        m_lblSampleName.Text = String.Empty;
                        m_lblSampleUserName.Text = String.Empty;
                        m_lblSamplePosition.Text = String.Empty;
                        m_lblDescription.Text = String.Empty;
                    }
                }
                else
                {
                    m_radioBtnLoadFromResults.Enabled = false;

                    m_lblSampleName.Text = String.Empty;
                    m_lblSampleUserName.Text = String.Empty;
                    m_lblSamplePosition.Text = String.Empty;
                    m_lblDescription.Text = String.Empty;
                }
            }
            catch(Exception e)
            {
                // Exceptions from the checks above go only to debug output and are not rethrown to
                // the caller.
                Debug.WriteLine("QualFileDialogOptionsControl " + e.Message, "Exception!");
            }
        }

        #endregion

        #region IDefaultBehaviour Members

        /// <summary>
        /// Retrieves the default extension for the file name that is entered in the file picker OK button
        /// </summary>
        public string DefaultExtension
        {
            get { return ".d"; }
        }

        /// <summary>
        /// Returns the custom file list to the file picker
        /// </summary>
        /// <param name="initialDirectory">The directory in which the files are present</param>
        /// <returns>The file list</returns>
        public string[] GetFilesForSelection(out string initialDirectory)
        {
            initialDirectory = m_initialDir;
            // initialDirectory is assigned even when there is nothing to select, and null is
            // returned in that case.
            if(null != m_FileNamesToSelect)
            {
                // Only bare names are returned, relative to the directory passed back through
                // initialDirectory. For example, a path ending in \Run1.d yields Run1.d.
                return m_FileNamesToSelect.Select(
                    delegate(string f)
                    {
                        return Path.GetFileName(f);
                    }
                ).ToArray();

            }
            return null;

        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here. Child controls are released by the base
            // Control.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
			base.Dispose(disposing);
        }


		#endregion
	
		#region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileDialogControls.QualFileDialogOptionsControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_lblDescription = new System.Windows.Forms.Label();
            this.m_lblSamplePosition = new System.Windows.Forms.Label();
            this.m_lblSampleUserName = new System.Windows.Forms.Label();
            this.m_lblSampleName = new System.Windows.Forms.Label();
            this.m_groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_chkBoxLoadResultsWithAnalysis = new System.Windows.Forms.CheckBox();
            this.m_chkBoxRunScriptForAnalysis = new System.Windows.Forms.CheckBox();
            this.m_radioBtnLoadFromWorklist = new System.Windows.Forms.RadioButton();
            this.m_radioBtnLoadFromResults = new System.Windows.Forms.RadioButton();
            this.m_radioBtnUseCurrentlyLoaded = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.m_groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_lblDescription);
            this.groupBox1.Controls.Add(this.m_lblSamplePosition);
            this.groupBox1.Controls.Add(this.m_lblSampleUserName);
            this.groupBox1.Controls.Add(this.m_lblSampleName);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_lblDescription
            // 
            resources.ApplyResources(this.m_lblDescription, "m_lblDescription");
            this.m_lblDescription.Name = "m_lblDescription";
            // 
            // m_lblSamplePosition
            // 
            resources.ApplyResources(this.m_lblSamplePosition, "m_lblSamplePosition");
            this.m_lblSamplePosition.Name = "m_lblSamplePosition";
            // 
            // m_lblSampleUserName
            // 
            resources.ApplyResources(this.m_lblSampleUserName, "m_lblSampleUserName");
            this.m_lblSampleUserName.Name = "m_lblSampleUserName";
            // 
            // m_lblSampleName
            // 
            resources.ApplyResources(this.m_lblSampleName, "m_lblSampleName");
            this.m_lblSampleName.Name = "m_lblSampleName";
            // 
            // m_groupBox1
            // 
            this.m_groupBox1.Controls.Add(this.m_chkBoxLoadResultsWithAnalysis);
            this.m_groupBox1.Controls.Add(this.m_chkBoxRunScriptForAnalysis);
            resources.ApplyResources(this.m_groupBox1, "m_groupBox1");
            this.m_groupBox1.Name = "m_groupBox1";
            this.m_groupBox1.TabStop = false;
            // 
            // m_chkBoxLoadResultsWithAnalysis
            // 
            resources.ApplyResources(this.m_chkBoxLoadResultsWithAnalysis, "m_chkBoxLoadResultsWithAnalysis");
            this.m_chkBoxLoadResultsWithAnalysis.Name = "m_chkBoxLoadResultsWithAnalysis";
            this.m_chkBoxLoadResultsWithAnalysis.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxRunScriptForAnalysis
            // 
            resources.ApplyResources(this.m_chkBoxRunScriptForAnalysis, "m_chkBoxRunScriptForAnalysis");
            this.m_chkBoxRunScriptForAnalysis.Name = "m_chkBoxRunScriptForAnalysis";
            this.m_chkBoxRunScriptForAnalysis.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnLoadFromWorklist
            // 
            resources.ApplyResources(this.m_radioBtnLoadFromWorklist, "m_radioBtnLoadFromWorklist");
            this.m_radioBtnLoadFromWorklist.Name = "m_radioBtnLoadFromWorklist";
            this.m_radioBtnLoadFromWorklist.TabStop = true;
            this.m_radioBtnLoadFromWorklist.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnLoadFromResults
            // 
            resources.ApplyResources(this.m_radioBtnLoadFromResults, "m_radioBtnLoadFromResults");
            this.m_radioBtnLoadFromResults.Name = "m_radioBtnLoadFromResults";
            this.m_radioBtnLoadFromResults.TabStop = true;
            this.m_radioBtnLoadFromResults.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnUseCurrentlyLoaded
            // 
            resources.ApplyResources(this.m_radioBtnUseCurrentlyLoaded, "m_radioBtnUseCurrentlyLoaded");
            this.m_radioBtnUseCurrentlyLoaded.Name = "m_radioBtnUseCurrentlyLoaded";
            this.m_radioBtnUseCurrentlyLoaded.TabStop = true;
            this.m_radioBtnUseCurrentlyLoaded.UseVisualStyleBackColor = true;
            // 
            // QualFileDialogOptionsControl
            // 
            this.Controls.Add(this.m_radioBtnLoadFromWorklist);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_radioBtnLoadFromResults);
            this.Controls.Add(this.m_radioBtnUseCurrentlyLoaded);
            this.Controls.Add(this.m_groupBox1);
            this.Name = "QualFileDialogOptionsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_groupBox1, 0);
            this.Controls.SetChildIndex(this.m_radioBtnUseCurrentlyLoaded, 0);
            this.Controls.SetChildIndex(this.m_radioBtnLoadFromResults, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.m_radioBtnLoadFromWorklist, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.m_groupBox1.ResumeLayout(false);
            this.m_groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion

		#region Private Data
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The three radio buttons are added straight to this control rather than to a group box.
		/// That makes them one mutually exclusive group, which the auto-checking in LoadFileOptions
		/// relies on.
		/// </summary>
		protected RadioButton m_radioBtnLoadFromWorklist;
		protected RadioButton m_radioBtnLoadFromResults;
		protected RadioButton m_radioBtnUseCurrentlyLoaded;
		protected CheckBox m_chkBoxLoadResultsWithAnalysis;
		protected CheckBox m_chkBoxRunScriptForAnalysis;
		protected GroupBox groupBox1;
		protected Label label1;
		protected GroupBox m_groupBox1;
		protected Label m_lblDescription;
		protected Label m_lblSamplePosition;
		protected Label m_lblSampleName;
		protected Label label4;
		protected Label label2;
		protected Label m_lblSampleUserName;
		protected Label label3;

		#endregion
	}
}
