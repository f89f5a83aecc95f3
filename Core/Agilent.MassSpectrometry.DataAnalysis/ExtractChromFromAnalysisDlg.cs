/*
 * Shows a modal dialog that pairs an extracted-chromatogram parameter editor with a multi-select
 * list of open data files. The editor is an ExtractChromControl, used through the IParamControl
 * interface. Whenever the selection, the highlight or the parameter sets change,
 * SetAppropriateFileInformation merges the file information of the selected files into the current
 * PSetExtractChrom and hands the sets back to the editor. The OK button closes the dialog only
 * when the editor reports the current set as valid.
 */
using System;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// UI EIC dialog.
    /// </summary>
    public class ExtractChromFromAnalysisDlg : Form, ISelectAnalysis
    {
        #region Data Memebers
        /// <summary>
        /// Current extract-chromatogram set, re-read from the first parameter set reference on each
        /// SetAppropriateFileInformation call; it becomes null when that set has another type.
        /// </summary>
        private PSetExtractChrom m_PSet;
        /// <summary>
        /// References shown in the editor; the constructor starts this as two null entries until
        /// ParaSets assigns a non-null array.
        /// </summary>
        private PSetReferences[] m_PSetReferences;
        /// <summary>
        /// True only when AnalysisFiles received exactly one file; HighlightFiles then won't
        /// disable OK for an empty highlight list.
        /// </summary>
        private bool m_IsSingleEntry;
        /// <summary>
        /// Same object as m_ExtractChromControl, used through its parameter-editing interface for
        /// sets, validation and error messages.
        /// </summary>
        private IParamControl m_ParamControl;
        private ExtractChromControl m_ExtractChromControl;

        static System.Diagnostics.TraceSwitch m_TraceSwitch =
            new System.Diagnostics.TraceSwitch("ExtractChromFromAnalysisDlg", "ExtractChromFromAnalysisDlg debugging");
        /// <summary>
        /// Event handler for the SelectionChange event.
        /// </summary>
        public event SelectionChangeEventHandler SelectionChangeEvent;
        #endregion

        #region C'Tors and Public Methods

        /// <summary>
        /// C'tor
        /// </summary>
        public ExtractChromFromAnalysisDlg()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(m_TraceSwitch.TraceInfo, Tm.Start);
                InitializeComponent();
                this.m_ListLabel.Text = Properties.Resources.FileDialog_ListOfOpenDataFiles;
                // The editor is built in code rather than by the designer and fills groupBox1 with
                // no border.
                this.m_ExtractChromControl = new ExtractChromControl();
                this.m_ExtractChromControl.Parent = groupBox1;
                this.m_ExtractChromControl.BorderStyle = BorderStyle.None;
                this.m_ExtractChromControl.Dock = DockStyle.Fill;
                this.m_ParamControl = this.m_ExtractChromControl;
                this.m_ParamControl.ShowErrorProviderIcons = true;
                this.AcceptButton = this.m_Btn;
                this.CancelButton = this.BtnCancel;
                this.m_Btn.Click += new EventHandler(OnOkBtnClick);
                this.BtnCancel.Click += new EventHandler(OnCancelBtnClick);
                m_PSetReferences = new PSetReferences[2];
                m_IsSingleEntry = false;            
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(m_TraceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Displays the dialog.
        /// </summary>
        /// <param name="owner">parent window</param>
        /// <returns>the dialog result</returns>
        public DialogResult ShowChromAnalysisDialog(IWin32Window owner)
        {
            return this.ShowDialog(owner);
        }

        /// <summary>
        /// creates a list of data, highlights the item given as parameterItem.
        /// </summary>
        public IDataItem[] AnalysisFiles
        {
            set
            {
                // value must be non-null: the list control ignores null, but Length is read right
                // after.
                this.m_selectAnalysisListControl.AnalysisFiles = value;

                // With one file there is nothing to choose, so it is preselected, OK is enabled
                // and its file information is loaded at once.
                if (1 == value.Length)
                {
                    m_selectAnalysisListControl.HighlightFiles = value;
                    this.m_Btn.Enabled = true;

                    m_IsSingleEntry = true;
                    SetAppropriateFileInformation();
                }
                else
                {
                    m_IsSingleEntry = false;
                }
            }
        }

        /// <summary>
        /// Highlight multiple data item.
        /// </summary>
        public IDataItem[] HighlightFiles
        {
            set
            {
                // The handler is detached while highlighting so the list's SetSelected calls don't
                // re-enter this dialog, then attached again. This setter is the only place it is
                // attached, so user selection changes reach this dialog only after HighlightFiles
                // has been set once. Removing before adding keeps a single subscription.
                m_selectAnalysisListControl.SelectionChangeEvent -= new SelectionChangeEventHandler(
                    m_selectAnalysisListControl_SelectionChangeEvent);
                this.m_selectAnalysisListControl.HighlightFiles = value;
                // An empty value disables OK unless the list holds a single file; a non-empty
                // value refreshes file information but leaves OK's enabled state as it was.
                if (value.Length < 1 && !m_IsSingleEntry)
                {
                    this.m_Btn.Enabled = false;
                }
                else
                {
                    SetAppropriateFileInformation();
                }
                m_selectAnalysisListControl.SelectionChangeEvent += new SelectionChangeEventHandler(
                    m_selectAnalysisListControl_SelectionChangeEvent);
            }
        }

        /// <summary>
        /// Gets array of selected data item.
        /// </summary>
        public IDataItem[] SelectedFiles
        {
            get { return m_selectAnalysisListControl.SelectedFiles; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets the parameter set references to be displayed
        /// </summary>
        public PSetReferences[] ParaSets
        {
            get { return m_PSetReferences; }
            set
            {
                // A null assignment is ignored and the previous references stay in place.
                if (value != null)
                {
                    m_ParamControl.ParameterSets = value;
                    m_PSetReferences = value;
                    SetAppropriateFileInformation();
                }
            }
        }

        #endregion

        #region Helper functions

        private void OnOkBtnClick(object sender, EventArgs e)
        {
            // On failure the editor's message is shown and DialogResult stays unset, so the modal
            // dialog remains open for correction.
            if (m_ParamControl.IsCurrentSetValid())
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(m_ParamControl.ErrorMessage,
                                Properties.Resources.FileDialog_ExtractChromDialoge);
            }
        }
        private void OnCancelBtnClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void m_selectAnalysisListControl_SelectionChangeEvent(object sender, SelectionChangedEventArgs e)
        {
            // OK is enabled only while at least one file is selected; the list's event arguments
            // are then forwarded unchanged to this dialog's subscribers.
            if (m_selectAnalysisListControl.SelectedFiles.Length > 0)
            {
                m_Btn.Enabled = true;
                SetAppropriateFileInformation();
            }
            else
            {
                m_Btn.Enabled = false;
            }

            if (null != this.SelectionChangeEvent)
            {
                this.SelectionChangeEvent(this, e);
            }
        }


        private void SetAppropriateFileInformation()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(m_TraceSwitch.TraceInfo, Tm.Start);
                // Only the first reference is used; if its current set is not a PSetExtractChrom,
                // m_PSet is null and nothing is updated.
                m_PSet = this.m_ParamControl.ParameterSets[0].CurrentPSet as Agilent.MassSpectrometry.DataAnalysis.PSetExtractChrom;
                if (null != m_PSet && m_selectAnalysisListControl.SelectedFiles != null
                   && m_selectAnalysisListControl.SelectedFiles.Length > 0 )
                {
                    // The first selected item combines the information of all selected files, e.g.
                    // three selected files yield one IBDAFileInformation for the set.
                    IDataItem anItem = m_selectAnalysisListControl.SelectedFiles[0];
                    IBDAFileInformation temp = (anItem as IDataItemUtilities).CombinedFileInformation(
                        m_selectAnalysisListControl.SelectedFiles);
                    m_PSet.FileInformation = temp;
                    // After FileInformation changes, the stored references are assigned to the
                    // editor again, so it gets the sets with the new file information.
                    this.m_ParamControl.ParameterSets = m_PSetReferences;
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(m_TraceSwitch.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Button m_Btn;
        private Label m_ListLabel;
        private Button BtnCancel;
        private SelectAnalysisListControl m_selectAnalysisListControl;
        private GroupBox groupBox1;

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

        /// <summary>
        /// Designer layout; the file list is put in multi-select mode, and the constructor adds the
        /// parameter editor to groupBox1 later.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(ExtractChromFromAnalysisDlg));
            this.m_Btn = new Button();
            this.m_ListLabel = new Label();
            this.BtnCancel = new Button();
            this.groupBox1 = new GroupBox();
            this.m_selectAnalysisListControl = new SelectAnalysisListControl();
            this.SuspendLayout();
            // 
            // m_Btn
            // 
            resources.ApplyResources(this.m_Btn, "m_Btn");
            this.m_Btn.Name = "m_Btn";
            // 
            // m_ListLabel
            // 
            resources.ApplyResources(this.m_ListLabel, "m_ListLabel");
            this.m_ListLabel.Name = "m_ListLabel";
            // 
            // BtnCancel
            // 
            resources.ApplyResources(this.BtnCancel, "BtnCancel");
            this.BtnCancel.Name = "BtnCancel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_selectAnalysisListControl
            // 
            resources.ApplyResources(this.m_selectAnalysisListControl, "m_selectAnalysisListControl");
            this.m_selectAnalysisListControl.Name = "m_selectAnalysisListControl";
            this.m_selectAnalysisListControl.SingleSelect = false;
            // 
            // ExtractChromFromAnalysisDlg
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.m_ListLabel);
            this.Controls.Add(this.m_selectAnalysisListControl);
            this.Controls.Add(this.m_Btn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExtractChromFromAnalysisDlg";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }

}
