/*
 * A user control that edits an export-destination parameter set. It covers two choices: whether
 * output goes beside the data file or into a chosen folder, and whether existing output is
 * overwritten or a new name is generated. Callers hand it an original and a current
 * PSetExportDestination through ParameterSets. The control copies the current set into its radio
 * buttons and text box, and user edits write straight back into that current set. After each
 * change it compares current with original to put change icons on differing controls, then
 * validates the current set to show error or warning icons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Keeps references to the caller's sets, not copies of them, so every edit made here lands
    /// directly in the current set passed in through ParameterSets.
    /// </summary>
    public class BaseExportUI : BaseUIParamControl, IParamControl
    {
        #region Constructor
        /// <summary>
        ///  Constructor of BaseExportUI
        /// </summary>
        public BaseExportUI()
        {
            // Must run first, because the later steps set Tag, handlers and Text on controls that
            // exist only after this call.
            InitializeComponent();

            AssociateControlsWithParameters();

            // Handlers are live from here on, before any parameter set is attached; the
            // checked-changed handlers and SetExportDestinationPath skip their work while
            // m_CurrentParamSet is null.
            EnableEventHandlers();

            #region Initialize and invalidate private variables
            //Create a single instance object of PSetReferencesto be associated with PSetExportDestination
            //This shall be used to store the original exportDestination and current exportDestination
            m_PSets = new PSetReferences[1];
            #endregion

            // These assignments come after InitializeComponent, so the resource strings here
            // replace any text that ApplyResources gave the same controls.
            m_GrpBoxExportDest.Text = Resource1.ExportDest;
            m_LblOneExportFile.Text = Resource1.OneExportFile;
            m_OptBtnAtDataFileLoc.Text = Resource1.AtDataFileLoc;
            m_OptBtnAtSpecLoc.Text = Resource1.AtSpecLoc;
            m_GrpBoxOverwrite.Text = Resource1.GrpBoxOverwrite;
            m_OptBtnOverwrite.Text = Resource1.Overwrite;
            m_OptBtnAutoGenerate.Text = Resource1.AutoGenerate;
        }
        #endregion

        #region IParamControl Members

        /// <summary>
        /// Forces validation of the current parameter set so that it will throw an exception
        /// for the first invalid parameter it finds.
        /// Validation does not occur (will not throw exception) for Enabled/Disabled controls.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            base.DoForcedValidation();
        }

        /// <summary>
        /// Returns a boolean value depicting whether IsNotifyChangesMade/IsNotifyDefaultsMade/IsNotifyResetMade
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            // Written only when the switch ts is set to Info or a more verbose level.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return base.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Implementation of parameter control's function to write default value to UI and
        /// update data store
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The base class decides whether defaults were applied; when it returns false the UI
            // is left as it was.
            Boolean defaultsWereSet = base.SetParameterSetsToDefault();

            if (defaultsWereSet)
            {
                // Repopulating first lets the controls show the default values before change icons
                // are recomputed against the original set. ResetErrorState then clears old error
                // icons before validation sets fresh ones.
                PopulateUIControl();
                CheckForChangesAndSetIcon();

                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Returns a string that describes any error that may have occured
        /// when trying to set input values from the UI controls to the data store
        /// </summary>
        string IParamControl.ErrorMessage
        {
            // Updated by ValidateCurrentParameterSet, which passes it by ref to
            // ProcessInvalidParameter when the current set fails validation.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Determines if the control's current value is a valid value. The definition
        /// of valid depends on the implementation.
        /// </summary>
        /// <returns>A boolean value depicting whether the current parameter values are valid</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreCurrentSetsValid();
        }

        /// <summary>
        /// Re-Load the GUI using the data in the data store.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Runs the same follow-up sequence as Default, and only when the base reload reports
            // success.
            bool resetSucceeded = base.ResetUIControl();

            if (resetSucceeded)
            {
                PopulateUIControl();
                CheckForChangesAndSetIcon();

                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// The current parameter set. do not use.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            // Single-set access is unsupported here; callers must go through ParameterSets, which
            // carries both the original and the current set.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The original parameter set. do not use.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The parameter sets controlled by this control.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                // Returns the one-element array that the setter keeps in step with the sets it
                // accepted.
                return m_PSets;
            }
            set
            {
                // A null array is ignored, and the previously attached sets stay in use.
                if (value == null)
                    return;
                PSetExportDestination originalExportDestinationPSet = null;
                PSetExportDestination currentExportDestinationPSet = null;

                // Takes the first entry whose original and current sets are both
                // PSetExportDestination and ignores the rest; if no entry matches, nothing
                // changes. For example, given an array of another set type followed by an export
                // set, only the second entry is used.
                foreach (PSetReferences ParamSet in value)
                {
                    originalExportDestinationPSet = ParamSet.OriginalPSet as PSetExportDestination;
                    if (originalExportDestinationPSet != null)
                    {
                        currentExportDestinationPSet = ParamSet.CurrentPSet as PSetExportDestination;
                        if (currentExportDestinationPSet != null)
                        {
                            m_OriginalParamSet = originalExportDestinationPSet;
                            m_CurrentParamSet = currentExportDestinationPSet;
                            // Mirrors the accepted pair into m_PSets so the getter returns the
                            // sets this control is editing.
                            m_PSets[0].OriginalPSet = m_OriginalParamSet;
                            m_PSets[0].CurrentPSet = m_CurrentParamSet;

                            // Order matters: the controls must show the new current set before
                            // change icons compare it with the original and before validation
                            // marks the controls.
                            PopulateUIControl();
                            CheckForChangesAndSetIcon();
                            ValidateCurrentParameterSet();

                            // Re-arms ThrowPartialDataChangeEvent so the next keystroke in the
                            // text box raises PartialDataChangeEvent again.
                            m_EventRaised = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set/Get whether showing error provider Icons or not.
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
        }

        /// <summary>
        /// Raised from key presses in the folder text box, before the typed value is written into
        /// the parameter set on Validating.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        #region Private methods
        /// <summary>
        /// Associates all UI controls with their corresponding parameters
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Both radio buttons in a pair carry the same key, because each pair edits a single
            // boolean parameter.
            m_OptBtnAtDataFileLoc.Tag = PSetExportDestination.m_KeyExportToDataFileLocation;
            m_OptBtnAtSpecLoc.Tag = PSetExportDestination.m_KeyExportToDataFileLocation;
            m_TxtSpecLoc.Tag = PSetExportDestination.m_KeySpecifiedExportDirectory;
            m_OptBtnOverwrite.Tag = PSetExportDestination.m_KeyOverwriteExistingData;
            m_OptBtnAutoGenerate.Tag = PSetExportDestination.m_KeyOverwriteExistingData;

            // The key and control lists are built once here and passed together to
            // SetErrorAndWarningProviderForControls after a successful validation.
            m_ListOfKeys.Add(PSetExportDestination.m_KeyExportToDataFileLocation);
            m_ListOfKeys.Add(PSetExportDestination.m_KeyExportToDataFileLocation);
            m_ListOfKeys.Add(PSetExportDestination.m_KeySpecifiedExportDirectory);
            m_ListOfKeys.Add(PSetExportDestination.m_KeyOverwriteExistingData);
            m_ListOfKeys.Add(PSetExportDestination.m_KeyOverwriteExistingData);

            m_ListOfControls.Add(m_OptBtnAtDataFileLoc);
            m_ListOfControls.Add(m_OptBtnAtSpecLoc);
            m_ListOfControls.Add(m_OptBtnAutoGenerate);
            m_ListOfControls.Add(m_OptBtnOverwrite);
            m_ListOfControls.Add(m_TxtSpecLoc);
        }

        /// <summary>
        /// Enables all event handlers
        /// </summary>
        private void EnableEventHandlers()
        {
            // Only AutoGenerate and AtSpecLoc get CheckedChanged handlers. Within each container
            // the sibling radio button unchecks automatically, which also raises CheckedChanged on
            // these two, so one handler per pair sees every switch.
            m_OptBtnAutoGenerate.CheckedChanged += new EventHandler(m_OptBtnAutoGenerate_CheckedChanged);
            m_OptBtnAtSpecLoc.CheckedChanged += new EventHandler(m_OptBtnAtSpecLoc_CheckedChanged);
            m_TxtSpecLoc.Validating += new CancelEventHandler(m_TxtSpecLoc_Validating);
            m_TxtSpecLoc.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            // Mouse-downs on the inner group boxes and panels are routed to this control's own
            // OnMouseDown.
            m_GrpBoxExportDest.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_GrpBoxOverwrite.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            panel1.MouseDown += new MouseEventHandler(panel1_MouseDown);
            panel2.MouseDown += new MouseEventHandler(panel2_MouseDown);

            m_Timer.Tick += new EventHandler(OnTimerTick);
            m_BtnBrowse.Click += new EventHandler(OnBtnClicked);
        }

        /// <summary>
        /// Disables all event handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing with a new delegate works because delegates compare equal when they wrap
            // the same method on the same instance.
            m_OptBtnAutoGenerate.CheckedChanged -= new EventHandler(m_OptBtnAutoGenerate_CheckedChanged);
            m_OptBtnAtSpecLoc.CheckedChanged -= new EventHandler(m_OptBtnAtSpecLoc_CheckedChanged);
            m_TxtSpecLoc.Validating -= new CancelEventHandler(m_TxtSpecLoc_Validating);
            m_TxtSpecLoc.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_GrpBoxExportDest.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_GrpBoxOverwrite.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            panel1.MouseDown -= new MouseEventHandler(panel1_MouseDown);
            panel2.MouseDown -= new MouseEventHandler(panel2_MouseDown);

            m_Timer.Tick -= new EventHandler(OnTimerTick);
            m_BtnBrowse.Click -= new EventHandler(OnBtnClicked);
        }

        /// <summary>
        /// Loads the UI control using the data store
        /// </summary>
        protected void PopulateUIControl()
        {
            // Does nothing until ParameterSets has attached a set.
            if (m_CurrentParamSet != null)
            {
                // Handlers are detached while the controls are set, so checking a radio button
                // here does not write back into the current set or trigger icon updates and
                // validation.
                DisableEventHandlers();

                // A false value selects AutoGenerate; checking one button of the pair unchecks its
                // sibling.
                if (m_CurrentParamSet.OverwriteExistingData == true)
                {
                    m_OptBtnOverwrite.Checked = true;
                }
                else
                {
                    m_OptBtnAutoGenerate.Checked = true;
                }

                // The folder text box and the Browse button are usable only when exporting to a
                // specified location.
                if (m_CurrentParamSet.ExportToDataFileLocation == true)
                {
                    m_OptBtnAtDataFileLoc.Checked = true;
                    m_TxtSpecLoc.Enabled = false;
                    m_BtnBrowse.Enabled = false;
                }
                else
                {
                    m_OptBtnAtSpecLoc.Checked = true;
                    m_TxtSpecLoc.Enabled = true;
                    m_BtnBrowse.Enabled = true;
                }

                m_TxtSpecLoc.Text = m_CurrentParamSet.SpecifiedExportDirectory;
                // Reattached only on this path; when m_CurrentParamSet is null the handlers were
                // never removed.
                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Sets the export destination directory.
        /// </summary>
        /// <param name="inputPath">Path to which user has requested to export</param>
        /// <param name="e">If not NULL, it exists when this function is called on textbox valid event</param>
        private void SetExportDestinationPath(string inputPath, System.ComponentModel.CancelEventArgs e)
        {
            // A null current set makes the call a no-op, and the text box keeps whatever was
            // typed.
            if (m_CurrentParamSet != null)
            {
                string prevSpecifiedExportDirectory = string.Empty;
                try
                {
                    // Kept so the text box can be restored if the assignment below throws.
                    prevSpecifiedExportDirectory = m_CurrentParamSet.SpecifiedExportDirectory;
                    m_CurrentParamSet.SpecifiedExportDirectory = inputPath;

                    // Text is read back from the set rather than taken from inputPath, so the box
                    // shows whatever value the set actually stored.
                    m_TxtSpecLoc.Text = m_CurrentParamSet.SpecifiedExportDirectory;

                    // A false result from HandleWarnings during Validating cancels the event. That
                    // keeps focus in the text box and skips the change-icon and validation steps
                    // below.
                    bool warningState = UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TxtSpecLoc);
                    if (warningState == false && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }

                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (Exception ex)
                {
                    // Puts the text box back to the value read before the assignment.
                    m_TxtSpecLoc.Text = prevSpecifiedExportDirectory;
                    // If the set is invalid anyway, the normal validation icons take over and the
                    // exception message is not shown.
                    bool validateSucceeded = m_CurrentParamSet.Validate();
                    if (!validateSucceeded)
                    {
                        ValidateCurrentParameterSet();
                        return;
                    }

                    // Otherwise the rejected input is reported as a warning. Validating is
                    // cancelled to hold focus, the timer is started, and the exception text goes
                    // onto the warning icon and the tooltip of the text box.
                    if (e != null)
                    {
                        e.Cancel = true;
                    }
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    ClearIcons(m_TxtSpecLoc);

                    m_WarningProvider.SetError(m_TxtSpecLoc, ex.Message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TxtSpecLoc, ex.Message);
                }
            }
        }

        protected void ResetErrorState()
        {
            // Lists the five editing controls whose error state is reset; the Browse button is not
            // among them.
            Control[] controls = new Control[] { m_OptBtnAtDataFileLoc, m_OptBtnAtSpecLoc, m_OptBtnAutoGenerate, m_OptBtnOverwrite, m_TxtSpecLoc };
            UIControlUtilities.ResetErrorState(controls, m_ErrorProvider);
        }

        /// <summary>
        /// Compares each of the three parameters in the current set with the original and marks
        /// only the controls whose value differs. Both sets must be attached, because neither is
        /// checked for null here.
        /// </summary>
        protected void CheckForChangesAndSetIcon()
        {
            string originalValue = string.Empty;

            if (m_CurrentParamSet.OverwriteExistingData != m_OriginalParamSet.OverwriteExistingData)
            {
                ClearIcons(m_OptBtnOverwrite);
                ClearIcons(m_OptBtnAutoGenerate);
                RadioButton[] radioBtns = new RadioButton[2];
                radioBtns[0] = m_OptBtnOverwrite;
                radioBtns[1] = m_OptBtnAutoGenerate;
                // The tooltip's original value is the label of the radio button matching the
                // original setting. For example, an original overwrite value of true gives the
                // Overwrite button's text.
                if (m_OriginalParamSet.OverwriteExistingData)
                    originalValue = m_OptBtnOverwrite.Text;
                else
                    originalValue = m_OptBtnAutoGenerate.Text;
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioBtns, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_OptBtnOverwrite);
                ClearIcons(m_OptBtnAutoGenerate);
            }

            // A change in export destination is flagged only while both radio buttons are enabled;
            // otherwise the icons on both are cleared.
            if (m_CurrentParamSet.ExportToDataFileLocation != m_OriginalParamSet.ExportToDataFileLocation
                && m_OptBtnAtDataFileLoc.Enabled && m_OptBtnAtSpecLoc.Enabled)
            {
                ClearIcons(m_OptBtnAtDataFileLoc);
                ClearIcons(m_OptBtnAtSpecLoc);
                RadioButton[] radioBtns = new RadioButton[2];
                radioBtns[0] = m_OptBtnAtDataFileLoc;
                radioBtns[1] = m_OptBtnAtSpecLoc;
                if (m_OriginalParamSet.ExportToDataFileLocation)
                    originalValue = m_OptBtnAtDataFileLoc.Text;
                else
                    originalValue = m_OptBtnAtSpecLoc.Text;
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioBtns, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_OptBtnAtDataFileLoc);
                ClearIcons(m_OptBtnAtSpecLoc);
            }

            // A disabled text box never shows a change icon, even when the stored folder differs
            // from the original.
            if (m_TxtSpecLoc.Enabled == true)
            {
                // The original folder is fetched by key as a StringParameter so the icon tooltip
                // can show it.
                originalValue = ((m_OriginalParamSet[PSetExportDestination.m_KeySpecifiedExportDirectory]) as StringParameter).Value;

                UIControlUtilities.CheckForChangedParamAndSetIcon(
                    m_CurrentParamSet,
                    m_OriginalParamSet,
                    m_TxtSpecLoc,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    originalValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_TxtSpecLoc);
            }
        }

        protected void ClearIcons(Control control)
        {
            // Clears the icons from all three providers and the tooltip on the one control given.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Requires m_CurrentParamSet to be attached, because it is used without a null check.
        /// </summary>
        protected void ValidateCurrentParameterSet()
        {
            bool validateResult = m_CurrentParamSet.Validate();
            if (validateResult == true)
            {
                // A valid set hands the key and control lists to the helper, which refreshes the
                // icons of every listed control.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // For an invalid set each editing control is processed in turn, text box first,
                // and each call may update m_ErrorInfo through its ref argument.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtSpecLoc,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_OptBtnAtSpecLoc,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_OptBtnAtDataFileLoc,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_OptBtnAutoGenerate,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_OptBtnOverwrite,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }
        #endregion

        #region Event handlers
        private void OnBtnClicked(object sender, EventArgs e)
        {
            // Opens the folder picker at the current folder. On OK the path goes through the same
            // method as typed input, but with no event to cancel.
            FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
            folderBrowser.Description = Resource1.BaseExportUI_SaveTo;
            folderBrowser.SelectedPath = m_CurrentParamSet.SpecifiedExportDirectory;

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                SetExportDestinationPath(folderBrowser.SelectedPath, null);
            }
        }

        protected void OnTimerTick(object sender, EventArgs e)
        {
            // Each tick is handed to HandleTimerEvent; the timer is started when a typed folder is
            // rejected.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void m_OptBtnAtSpecLoc_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null && m_CurrentParamSet != null)
            {
                // Fires on both check and uncheck of this button, so the inverted value covers a
                // click on either button of the pair. For example, selecting AtDataFileLoc
                // unchecks this one, which sets ExportToDataFileLocation to true and disables the
                // text box and Browse.
                m_CurrentParamSet.ExportToDataFileLocation = !radioButton.Checked;
                m_TxtSpecLoc.Enabled = radioButton.Checked;
                m_BtnBrowse.Enabled = radioButton.Checked;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void m_OptBtnAutoGenerate_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null && m_CurrentParamSet != null)
            {
                // Uses the same inversion as the destination pair: AutoGenerate checked means
                // existing data is not overwritten.
                m_CurrentParamSet.OverwriteExistingData = !radioButton.Checked;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void m_TxtSpecLoc_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // Typed text is committed to the set only here, when the box is validated on
                // leaving it, not on each keystroke.
                this.SetExportDestinationPath(textBox.Text, e);
            }
        }

        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // While an error or warning shows, every keystroke clears the icons and raises the
            // event. Otherwise the event fires once and is not raised again until ParameterSets is
            // set.
            Control tb = sender as Control;
            if (m_ErrorProvider.GetError(tb) != string.Empty || m_WarningProvider.GetError(tb) != string.Empty)
            {
                ClearIcons(tb);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                if (m_EventRaised == false)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Passes the click to this control's base OnMouseDown, so a click inside a group box
            // counts as a click on the control itself.
            base.OnMouseDown(e);
        }

        private void panel2_MouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// Represents original PSetExportDestination Parameter set that is accepted from outside param control
        /// </summary>
        private PSetExportDestination m_OriginalParamSet;

        /// <summary>
        /// Represents Current PSetExportDestination PArameter set that is manipulated insider param control
        /// </summary>
        private PSetExportDestination m_CurrentParamSet;

        /// <summary>
        /// This Boolean variable shall be set to true even if there is one valid change so that validate event is to be
        /// raised throw even if there was no change in user input after this change. BugID : 183880
        /// </summary>
        private Boolean m_EventRaised;
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Filled once by AssociateControlsWithParameters during construction.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer components container is released, and only on an explicit dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Label m_LblOneExportFile;
        protected System.Windows.Forms.GroupBox m_GrpBoxExportDest;
        protected System.Windows.Forms.GroupBox m_GrpBoxOverwrite;
        protected System.Windows.Forms.RadioButton m_OptBtnAutoGenerate;
        protected System.Windows.Forms.RadioButton m_OptBtnOverwrite;
        protected System.Windows.Forms.Button m_BtnBrowse;
        protected System.Windows.Forms.TextBox m_TxtSpecLoc;
        protected System.Windows.Forms.RadioButton m_OptBtnAtSpecLoc;
        protected System.Windows.Forms.RadioButton m_OptBtnAtDataFileLoc;
        protected System.Windows.Forms.Panel panel1;
        protected System.Windows.Forms.Panel panel2;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseExportUI));
            this.m_GrpBoxOverwrite = new System.Windows.Forms.GroupBox();
            this.m_OptBtnAutoGenerate = new System.Windows.Forms.RadioButton();
            this.m_OptBtnOverwrite = new System.Windows.Forms.RadioButton();
            this.m_LblOneExportFile = new System.Windows.Forms.Label();
            this.m_GrpBoxExportDest = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_BtnBrowse = new System.Windows.Forms.Button();
            this.m_TxtSpecLoc = new System.Windows.Forms.TextBox();
            this.m_OptBtnAtSpecLoc = new System.Windows.Forms.RadioButton();
            this.m_OptBtnAtDataFileLoc = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxOverwrite.SuspendLayout();
            this.m_GrpBoxExportDest.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GrpBoxOverwrite
            // 
            this.m_GrpBoxOverwrite.Controls.Add(this.m_OptBtnAutoGenerate);
            this.m_GrpBoxOverwrite.Controls.Add(this.m_OptBtnOverwrite);
            resources.ApplyResources(this.m_GrpBoxOverwrite, "m_GrpBoxOverwrite");
            this.m_GrpBoxOverwrite.Name = "m_GrpBoxOverwrite";
            this.m_GrpBoxOverwrite.TabStop = false;
            // 
            // m_OptBtnAutoGenerate
            // 
            resources.ApplyResources(this.m_OptBtnAutoGenerate, "m_OptBtnAutoGenerate");
            this.m_OptBtnAutoGenerate.Name = "m_OptBtnAutoGenerate";
            this.m_OptBtnAutoGenerate.TabStop = true;
            this.m_OptBtnAutoGenerate.UseVisualStyleBackColor = true;
            // 
            // m_OptBtnOverwrite
            // 
            resources.ApplyResources(this.m_OptBtnOverwrite, "m_OptBtnOverwrite");
            this.m_OptBtnOverwrite.Name = "m_OptBtnOverwrite";
            this.m_OptBtnOverwrite.TabStop = true;
            this.m_OptBtnOverwrite.UseVisualStyleBackColor = true;
            // 
            // m_LblOneExportFile
            // 
            resources.ApplyResources(this.m_LblOneExportFile, "m_LblOneExportFile");
            this.m_LblOneExportFile.Name = "m_LblOneExportFile";
            // 
            // m_GrpBoxExportDest
            // 
            this.m_GrpBoxExportDest.Controls.Add(this.panel2);
            resources.ApplyResources(this.m_GrpBoxExportDest, "m_GrpBoxExportDest");
            this.m_GrpBoxExportDest.Name = "m_GrpBoxExportDest";
            this.m_GrpBoxExportDest.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.m_LblOneExportFile);
            this.panel2.Controls.Add(this.m_GrpBoxOverwrite);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_BtnBrowse);
            this.panel1.Controls.Add(this.m_TxtSpecLoc);
            this.panel1.Controls.Add(this.m_OptBtnAtSpecLoc);
            this.panel1.Controls.Add(this.m_OptBtnAtDataFileLoc);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // m_BtnBrowse
            // 
            resources.ApplyResources(this.m_BtnBrowse, "m_BtnBrowse");
            this.m_BtnBrowse.Name = "m_BtnBrowse";
            this.m_BtnBrowse.UseVisualStyleBackColor = true;
            // 
            // m_TxtSpecLoc
            // 
            resources.ApplyResources(this.m_TxtSpecLoc, "m_TxtSpecLoc");
            this.m_TxtSpecLoc.Name = "m_TxtSpecLoc";
            // 
            // m_OptBtnAtSpecLoc
            // 
            resources.ApplyResources(this.m_OptBtnAtSpecLoc, "m_OptBtnAtSpecLoc");
            this.m_OptBtnAtSpecLoc.Name = "m_OptBtnAtSpecLoc";
            this.m_OptBtnAtSpecLoc.TabStop = true;
            this.m_OptBtnAtSpecLoc.UseVisualStyleBackColor = true;
            // 
            // m_OptBtnAtDataFileLoc
            // 
            resources.ApplyResources(this.m_OptBtnAtDataFileLoc, "m_OptBtnAtDataFileLoc");
            this.m_OptBtnAtDataFileLoc.Name = "m_OptBtnAtDataFileLoc";
            this.m_OptBtnAtDataFileLoc.TabStop = true;
            this.m_OptBtnAtDataFileLoc.UseVisualStyleBackColor = true;
            // 
            // BaseExportUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GrpBoxExportDest);
            this.Name = "BaseExportUI";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_GrpBoxExportDest, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxOverwrite.ResumeLayout(false);
            this.m_GrpBoxOverwrite.PerformLayout();
            this.m_GrpBoxExportDest.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Tracing
        /// <summary>
        /// Its level is read from application configuration under this switch name and decides
        /// whether the Tm.Start trace lines are written.
        /// </summary>
        private static TraceSwitch ts =
            new TraceSwitch("BaseExportUIControl", "BaseExportUIControl debugging");
        #endregion

        #endregion
    }
}
