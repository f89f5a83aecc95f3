/*
 * A modal dialog in which the user picks analysis files from a list and edits print or export
 * options; OK closes it only when the edited parameter set validates. AnalysisFiles and
 * HighlightFiles feed the list control and decide whether OK starts enabled, and later selection
 * changes toggle OK and are passed on to this dialog's subscribers. ParameterSet hands the options
 * control an original and a clone, and reads back the control's current copy. Set AnalysisFiles
 * before HighlightFiles, because the latter checks the single-entry flag the former sets, and set
 * ParameterSet before OK is pressed.
 */
using System;
using System.Windows.Forms;
using Agilent.MassSpectrometry.CoreErrorReporter;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class SelectAndPrintDialog : System.Windows.Forms.Form, ISelectAnalysis, IPrintExportOptions
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_Btn;
        private System.Windows.Forms.Label m_ListLabel;
        private System.Windows.Forms.Button BtnCancel;

        private IPSetReportCommand m_PSet;
        /// <summary>
        /// True only when the latest AnalysisFiles assignment held exactly one file; HighlightFiles
        /// then keeps OK enabled even if given an empty array.
        /// </summary>
        private bool m_IsSingleEntry;
        private PrintOptionsControl m_printOptionsControl;
        private SelectAnalysisListControl m_selectAnalysisListControl;
        /// <summary>
        /// The same object as m_printOptionsControl, seen through IParamControl; parameter sets and
        /// the validation error message are read through it.
        /// </summary>
        private IParamControl m_ParamControl;

        #region constructor
        public SelectAndPrintDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.m_ListLabel.Text = Properties.Resources.ExportPrintDialogl_ListOfOpenedDataFiles;
            this.m_Btn.Text = Properties.Resources.OK;
            this.BtnCancel.Text = Properties.Resources.Cancel;
            // This must come before the ShowErrorProviderIcons line, which dereferences
            // m_ParamControl.
            this.m_ParamControl = this.m_printOptionsControl;//this is very important for the ErrorProvider icons to show when the parameter is not valid
            this.m_selectAnalysisListControl.SelectionChangeEvent += new SelectionChangeEventHandler(m_selectAnalysisListControl_SelectionChangeEvent);
            this.m_ParamControl.ShowErrorProviderIcons = true;

            // Enter runs the same validating OK handler, and Escape cancels.
            this.AcceptButton = this.m_Btn;
            this.CancelButton = this.BtnCancel;
            this.m_Btn.Click += new EventHandler(OnOkBtnClick);
            this.BtnCancel.Click += new EventHandler(OnCancelBtnClick);
            // Starts false, so an empty HighlightFiles disables OK unless AnalysisFiles held a
            // single file.
            this.m_IsSingleEntry = false;
        }

        #endregion constructor

        #region member_variables

        public IDataItem[] AnalysisFiles
        {
            set
            {
                this.m_selectAnalysisListControl.AnalysisFiles = value;
                // With one file, that file is highlighted and OK enabled. With zero or two files,
                // the flag is cleared and OK's current state is left as it is.
                if (value.Length == 1)
                {
                    this.m_selectAnalysisListControl.HighlightFiles = value;
                    this.m_Btn.Enabled = true;
                    this.m_IsSingleEntry = true;
                }
                else
                    this.m_IsSingleEntry = false;
            }
        }

        public IDataItem[] HighlightFiles 
        {
            set
            {
                this.m_selectAnalysisListControl.HighlightFiles = value;
                // Example: after three analysis files, highlighting an empty array disables OK;
                // after one file, OK stays enabled. A non-empty highlight never enables OK here.
                if (value.Length < 1 && !(this.m_IsSingleEntry))
                {
                    this.m_Btn.Enabled = false;
                }
            }
        }

        public IDataItem[] SelectedFiles 
        {
            get
            {
                return this.m_selectAnalysisListControl.SelectedFiles;
            }
        }

        #region SelectionChangeEvent
        private SelectionChangeEventHandler m_selectionChangeEvent;
        /// <summary>
        /// Handlers go into a private delegate so the list handler below can raise it with the
        /// dialog as sender.
        /// </summary>
        public event SelectionChangeEventHandler SelectionChangeEvent
        {
            add
            {
                this.m_selectionChangeEvent += value;
            }
            remove
            {
                this.m_selectionChangeEvent -= value;
            }
        }
        #endregion

        public IPSetReportCommand ParameterSet 
        {
            get 
            {
                // we need to keep the same reference
                this.m_PSet = this.m_ParamControl.ParameterSets[0].CurrentPSet as IPSetReportCommand;
                return this.m_PSet; 
            }
            set 
            { 
                this.m_PSet = value;
                // The control gets one pair: edits go to the clone in CurrentPSet, while the
                // passed object is kept as OriginalPSet.
                PSetReferences[] reference = new PSetReferences[1];
                reference[0].CurrentPSet = this.m_PSet.Clone() as IParameterSet;
                reference[0].OriginalPSet = this.m_PSet;
                this.m_ParamControl.ParameterSets = reference;
            }
        }
        #endregion member_variables

        #region public_methods
        /// <summary>
        /// Blocks until closed; OK comes only from a validated OK click.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowSelectAndPrintDialog(System.Windows.Forms.IWin32Window owner)
        {
            return this.ShowDialog(owner);
        }
        #endregion

        #region private_methods

        /// <summary>
        /// Validation runs on the edited copy via the ParameterSet getter. On failure DialogResult
        /// stays unset, so the modal dialog stays open and shows the control's error message.
        /// </summary>
        private void OnOkBtnClick(object sender, EventArgs e)
        {
            // validate
            if (ParameterSet.Validate())
            {
                this.DialogResult = DialogResult.OK;
            }
            else
                MessageBox.Show(m_ParamControl.ErrorMessage, Properties.Resources.ExportPrintDialogl_ErrorInOptions, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            
        }

        private void OnCancelBtnClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// OK is enabled only while at least one file is selected, which can override the
        /// single-entry enabling. The event is then forwarded with this dialog as sender.
        /// </summary>
        void m_selectAnalysisListControl_SelectionChangeEvent(object sender, SelectionChangedEventArgs e)
        {
            if (this.m_selectAnalysisListControl.SelectedFiles.Length > 0)
            {
                this.m_Btn.Enabled = true;
            }
            else
            {
                this.m_Btn.Enabled = false;
            }
            if (this.m_selectionChangeEvent != null)
                this.m_selectionChangeEvent(this, e);
        }
        #endregion

        #region DisplaySettingsChangeEvent
        private DisplaySettingsChangedEventHandler m_settingsChangedEvent;
        public event DisplaySettingsChangedEventHandler DisplaySettingsChangeEvent
        {
            add
            {
                this.m_settingsChangedEvent += value;
            }
            remove
            {
                this.m_settingsChangedEvent -= value;
            }
        }

        #endregion

        #region IPrintExportOptions Members

        /// <summary>
        /// The IPrintExportOptions flags pass straight through to the options control. The designer
        /// starts checkmark, highlighted and visible-columns on, and peak limit, preview and row
        /// data off.
        /// </summary>
        public bool ShowOnlyVisibleColumnsCheckBox 
        { 
            get 
            {
                return this.m_printOptionsControl.ShowOnlyVisibleColumnsCheckBox;
            } 
            set 
            {
                this.m_printOptionsControl.ShowOnlyVisibleColumnsCheckBox = value;
            } 
        }

        public bool ShowCheckmarkBox
        {
            get
            {
                return this.m_printOptionsControl.ShowCheckmarkBox;
            }
            set
            {
                this.m_printOptionsControl.ShowCheckmarkBox = value;
            }
        }

        public bool ShowOnlyHighlightedCheckBox
        {
            get
            {
                return this.m_printOptionsControl.ShowOnlyHighlightedCheckBox;
            }
            set
            {
                this.m_printOptionsControl.ShowOnlyHighlightedCheckBox = value;
            }
        }

        public bool ShowPeakLimitControl
        {
            get
            {
                return this.m_printOptionsControl.ShowPeakLimitControl;
            }
            set
            {
                this.m_printOptionsControl.ShowPeakLimitControl = value;
            }
        }

        public bool ShowPrintPreview
        {
            get
            {
                return this.m_printOptionsControl.ShowPrintPreview;
            }
            set
            {
                this.m_printOptionsControl.ShowPrintPreview = value;
            }
        }

        public bool UsingRowData
        {
            get
            {
                return this.m_printOptionsControl.UsingRowData;
            }
            set
            {
                this.m_printOptionsControl.UsingRowData = value;
            }
        }
        #endregion

        #region Windows_Forms_generated_code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectAndPrintDialog));
            this.m_Btn = new System.Windows.Forms.Button();
            this.m_ListLabel = new System.Windows.Forms.Label();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.m_printOptionsControl = new Agilent.MassSpectrometry.DataAnalysis.PrintOptionsControl();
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
            // m_printOptionsControl
            // 
            resources.ApplyResources(this.m_printOptionsControl, "m_printOptionsControl");
            this.m_printOptionsControl.Name = "m_printOptionsControl";
            this.m_printOptionsControl.ShowCheckmarkBox = true;
            this.m_printOptionsControl.ShowOnlyHighlightedCheckBox = true;
            this.m_printOptionsControl.ShowOnlyVisibleColumnsCheckBox = true;
            this.m_printOptionsControl.ShowPeakLimitControl = false;
            this.m_printOptionsControl.ShowPrintPreview = false;
            this.m_printOptionsControl.UsingRowData = false;
            // 
            // m_selectAnalysisListControl
            // 
            resources.ApplyResources(this.m_selectAnalysisListControl, "m_selectAnalysisListControl");
            this.m_selectAnalysisListControl.Name = "m_selectAnalysisListControl";
            this.m_selectAnalysisListControl.SingleSelect = false;
            // 
            // SelectAndPrintDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_printOptionsControl);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.m_ListLabel);
            this.Controls.Add(this.m_selectAnalysisListControl);
            this.Controls.Add(this.m_Btn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectAndPrintDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion Windows_Forms_generated_code
    }
}
