/*
 * Combines a list of open analysis files with an export-options control in one modal dialog. It
 * forwards the ISelectAnalysis members to the list and the IPrintExportOptions flags to the export
 * control. The OK button is enabled only when at least one file is selected, except that a list of
 * exactly one file enables it and sets m_IsSingleEntry, which stops an empty highlight from
 * disabling it again. Selection changes from the list are re-raised with the dialog as sender.
 * When the export control raises SingleSelectChange, the list switches its single-select mode to
 * match. OK works as in the plain export dialog: validate, check for a duplicate name, set
 * OverwriteExistingData and close.
 */
using System;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class SelectAndExportDialog : Form, ISelectAnalysis, IPrintExportOptions
    {
        #region INTERFACES
        #region ISelectAnalysis Members
        /// <summary>
        /// This is write-only. A null array throws at the Length check after the list has already
        /// received it.
        /// </summary>
        public IDataItem[] AnalysisFiles
        {
            set
            {
                m_selectAnalysisListControl.AnalysisFiles = value;
                // With exactly one file, that file is highlighted and OK is enabled even though
                // nothing has raised a selection change. m_IsSingleEntry records this so that
                // HighlightFiles cannot disable OK later.
                if (1 == value.Length)
                {
                    m_selectAnalysisListControl.HighlightFiles = value;
                    m_Btn.Enabled = true;
                    m_IsSingleEntry = true;
                }
                else
                {
                    m_IsSingleEntry = false;
                }
            }
        }

        public IDataItem[] HighlightFiles
        {
            set
            {
                m_selectAnalysisListControl.HighlightFiles = value;
                // This only ever disables OK. For example, an empty highlight with three files
                // loaded disables it, but with one file loaded OK stays enabled. A non-empty
                // highlight leaves the button as it was, so re-enabling depends on the
                // selection-change handler or on AnalysisFiles.
                if (value.Length < 1 && !m_IsSingleEntry)
                {
                    m_Btn.Enabled = false;
                }
            }
        }

        public IDataItem[] SelectedFiles
        {
            get
            {
                // Returns the list control's current selection directly; the dialog keeps no copy
                // of it.
                return m_selectAnalysisListControl.SelectedFiles;
            }
        }

        public event SelectionChangeEventHandler SelectionChangeEvent;
        #endregion

        #region IPrintExportOptions Members
        public event DisplaySettingsChangedEventHandler DisplaySettingsChangeEvent;

        public bool ShowOnlyVisibleColumnsCheckBox
        {
            get
            {
                return m_exportWindowDataControl.ShowOnlyVisibleColumnsCheckBox;
            }
            set
            {
                m_exportWindowDataControl.ShowOnlyVisibleColumnsCheckBox = value;
            }
        }

        public bool ShowCheckmarkBox
        {
            get
            {
                return m_exportWindowDataControl.ShowCheckmarkBox;
            }
            set
            {
                m_exportWindowDataControl.ShowCheckmarkBox = value;
            }
        }

        public bool ShowOnlyHighlightedCheckBox
        {
            get
            {
                return m_exportWindowDataControl.ShowOnlyHighlightedCheckBox;
            }
            set
            {
                m_exportWindowDataControl.ShowOnlyHighlightedCheckBox = value;
            }
        }

        public bool ShowPeakLimitControl
        {
            get
            {
                return m_exportWindowDataControl.ShowPeakLimitControl;
            }
            set
            {
                m_exportWindowDataControl.ShowPeakLimitControl = value;
            }
        }

        public bool ShowPrintPreview
        {
            get
            {
                return m_exportWindowDataControl.ShowPrintPreview;
            }
            set
            {
                m_exportWindowDataControl.ShowPrintPreview = value;
            }
        }

        public bool UsingRowData
        {
            get
            {
                return m_exportWindowDataControl.UsingRowData;
            }
            set
            {
                m_exportWindowDataControl.UsingRowData = value;
            }
        }

        /// <summary>
        /// This property is not one of the interface members. It forwards to the list, and the same
        /// list setting is also changed by OnSingleSelectChange when the export control requests
        /// it.
        /// </summary>
        public bool SingleSelect
        {
            get
            {
                return m_selectAnalysisListControl.SingleSelect;
            }
            set
            {
                m_selectAnalysisListControl.SingleSelect = value;
            }
        }

        #endregion
        #endregion //INTERFACES
        #region Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectAndExportDialog()
        {
            // This must come first: the controls it creates are used for labels, event wiring and
            // button setup below.
            InitializeComponent();

            m_ListLabel.Text = Properties.Resources.ExportPrintDialogl_ListOfOpenedDataFiles;

            m_Btn.Text = Properties.Resources.OK;
            BtnCancel.Text = Properties.Resources.Cancel;

            m_ParamControl = m_exportWindowDataControl;
            m_ParamControl.ShowErrorProviderIcons = true;

            // The dialog subscribes to the list's selection changes so it can enable or disable OK
            // and re-raise SelectionChangeEvent to its own listeners.
            m_selectAnalysisListControl.SelectionChangeEvent += new SelectionChangeEventHandler(m_selectAnalysisListControl_SelectionChangeEvent);

            AcceptButton = m_Btn;
            CancelButton = BtnCancel;

            m_Btn.Click += new EventHandler(OnOkBtnClick);
            BtnCancel.Click += new EventHandler(OnCancelBtnClick);

            // Starts in multi-file mode until AnalysisFiles receives a single-element array.
            m_IsSingleEntry = false;

            // Couples the export control's single-select option to the file list, so that choice
            // limits how many files can be selected.
            m_exportWindowDataControl.SingleSelectChange += new ExportWindowDataControl.OnSingleSelectChange(OnSingleSelectChange);
        }

        /// <summary>
        /// Gets or sets the report command parameter set associated with the select analysis and export dialog.
        /// </summary>
        public IPSetReportCommand ParameterSet
        {
            get
            {
                // The working set is read from the first entry and cached in m_PSet, which the OK
                // handler writes to after this getter runs in its condition.
                m_PSet = m_ParamControl.ParameterSets[0].CurrentPSet as IPSetReportCommand;
                return m_PSet;
            }
            set
            {
                m_PSet = value;
                PSetReferences[] psetReference = new PSetReferences[1];
                // Here the object passed in becomes the working set and its clone is stored as
                // OriginalPSet. The getter therefore returns the caller's own object, so edits
                // made in the control show on it. A null value throws at Clone.
                psetReference[0].CurrentPSet = value;
                psetReference[0].OriginalPSet = (value as IParameter).Clone() as IParameterSet;

                m_ParamControl.ParameterSets = psetReference;
            }
        }

        /// <summary>
        /// Shows the select analysis and export dialog box.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <returns>Returns the dialog result of the select analysis and export dialog box.</returns>
        public DialogResult ShowSelectAndExportDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        private void OnOkBtnClick(Object sender, EventArgs e)
        {
            // The condition calls the getter first, which refreshes m_PSet. IsCurrentSetValid is
            // checked only after Validate passes. A true result from CheckForDuplicateFilename
            // leaves DialogResult unset, so the dialog stays open.
            if (this.ParameterSet.Validate() && m_ParamControl.IsCurrentSetValid())
            {
                if (!m_exportWindowDataControl.CheckForDuplicateFilename())
                {
                    // Set only once validation passes and no duplicate is reported, just before
                    // the modal form closes with OK.
                    m_PSet.OverwriteExistingData = true;
                    DialogResult = DialogResult.OK;
                    return;
                }
            }
            else
            {
                // Shown only when validation fails, with the control's ErrorMessage. The user
                // stays in the dialog to correct the options.
                MessageBox.Show(m_ParamControl.ErrorMessage, Properties.Resources.ExportPrintDialogl_ErrorInOptions, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
            }
        }

        private void OnCancelBtnClick(Object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void m_selectAnalysisListControl_SelectionChangeEvent(object sender, SelectionChangedEventArgs e)
        {
            // OK is enabled only when at least one file is selected, for example one or more
            // selected enables it and zero disables it. This runs on every selection change and
            // replaces whatever HighlightFiles or AnalysisFiles set earlier.
            if (0 < m_selectAnalysisListControl.SelectedFiles.Length)
            {
                m_Btn.Enabled = true;
            }
            else
            {
                m_Btn.Enabled = false;
            }

            // The null check avoids invoking an event with no subscribers. Listeners receive the
            // dialog as sender together with the list's original event arguments.
            if (SelectionChangeEvent != null)
            {
                SelectionChangeEvent(this, e);
            }
        }

        private void OnSingleSelectChange(bool singleSelect)
        {
            // Receives the export control's single-select choice and applies it to the file list.
            m_selectAnalysisListControl.SingleSelect = singleSelect;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose and not from the
            // finalizer path. The base call must still run in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Methods

        #region Fields
        IPSetReportCommand m_PSet;
        bool m_IsSingleEntry;

        IParamControl m_ParamControl;

        bool m_SingleSelect;
        #endregion Fields
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_Btn;
        private System.Windows.Forms.Label m_ListLabel;
        private System.Windows.Forms.Button BtnCancel;
        private ExportWindowDataControl m_exportWindowDataControl;
        private SelectAnalysisListControl m_selectAnalysisListControl;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectAndExportDialog));
            this.m_Btn = new System.Windows.Forms.Button();
            this.m_ListLabel = new System.Windows.Forms.Label();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.m_exportWindowDataControl = new Agilent.MassSpectrometry.DataAnalysis.ExportWindowDataControl();
            this.m_selectAnalysisListControl = new Agilent.MassSpectrometry.DataAnalysis.SelectAnalysisListControl();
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
            // m_exportWindowDataControl
            // 
            resources.ApplyResources(this.m_exportWindowDataControl, "m_exportWindowDataControl");
            this.m_exportWindowDataControl.Name = "m_exportWindowDataControl";
            this.m_exportWindowDataControl.ShowCheckmarkBox = true;
            this.m_exportWindowDataControl.ShowOnlyHighlightedCheckBox = true;
            this.m_exportWindowDataControl.ShowOnlyVisibleColumnsCheckBox = true;
            this.m_exportWindowDataControl.ShowPeakLimitControl = false;
            this.m_exportWindowDataControl.ShowPrintPreview = false;
            this.m_exportWindowDataControl.UsingRowData = false;
            // 
            // m_selectAnalysisListControl
            // 
            resources.ApplyResources(this.m_selectAnalysisListControl, "m_selectAnalysisListControl");
            this.m_selectAnalysisListControl.Name = "m_selectAnalysisListControl";
            this.m_selectAnalysisListControl.SingleSelect = false;
            // 
            // SelectAndExportDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_exportWindowDataControl);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.m_ListLabel);
            this.Controls.Add(this.m_selectAnalysisListControl);
            this.Controls.Add(this.m_Btn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectAndExportDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
