/*
 * Hosts an export-options control in a modal dialog with OK and Cancel buttons, and exposes that
 * control's option flags through IPrintExportOptions by forwarding each property to it. The caller
 * assigns ParameterSet, which gives the control the original set plus a clone as its working copy,
 * and then calls ShowExportDialog. On OK, the dialog checks the working set and the control's
 * state and asks the control about a duplicate file name. Only after those checks does it close
 * with OK, and the caller then reads ParameterSet to get the working set.
 */
using System;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class ExportDialog : Form, IPrintExportOptions
    {
        #region INTERFACES
        #region IPrintExportOptions Members

        public event DisplaySettingsChangedEventHandler DisplaySettingsChangeEvent;

        /// <summary>
        /// Each option property only forwards to the embedded export control, so the dialog keeps
        /// no copy of these flags and a read returns the control's current value.
        /// </summary>
        public bool ShowOnlyVisibleColumnsCheckBox
        {
            get
            {
                return m_ExportWindowDataControl.ShowOnlyVisibleColumnsCheckBox;
            }
            set
            {
                m_ExportWindowDataControl.ShowOnlyVisibleColumnsCheckBox = value; 
            }
        }

        public bool ShowCheckmarkBox
        {
            get
            {
                return m_ExportWindowDataControl.ShowCheckmarkBox;
            }
            set
            {
                m_ExportWindowDataControl.ShowCheckmarkBox = value;
            }
        }

        public bool ShowOnlyHighlightedCheckBox
        {
            get
            {
                return m_ExportWindowDataControl.ShowOnlyHighlightedCheckBox;
            }
            set
            {
                m_ExportWindowDataControl.ShowOnlyHighlightedCheckBox = value;
            }
        }

        public bool ShowPeakLimitControl
        {
            get
            {
                return m_ExportWindowDataControl.ShowPeakLimitControl;
            }
            set
            {
                m_ExportWindowDataControl.ShowPeakLimitControl = value;
            }
        }

        public bool ShowPrintPreview
        {
            get
            {
                return m_ExportWindowDataControl.ShowPrintPreview;
            }
            set
            {
                m_ExportWindowDataControl.ShowPrintPreview = value;
            }
        }

        public bool UsingRowData
        {
            get
            {
                return m_ExportWindowDataControl.UsingRowData;
            }
            set
            {
                m_ExportWindowDataControl.UsingRowData = value;
            }
        }
        #endregion
        #endregion //INTERFACES
        #region Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        public ExportDialog()
        {
            // This must run first, because it creates the buttons and the export control that
            // every following line uses.
            InitializeComponent();

            m_BtnOk.Text = Properties.Resources.OK;
            m_BtnCancel.Text = Properties.Resources.Cancel;

            // Validation, error messages and parameter sets go through this interface reference,
            // while the option flags, Title and the duplicate-name check use the concrete field;
            // both refer to the same control.
            m_ParamControl = m_ExportWindowDataControl;

            m_ExportWindowDataControl.BorderStyle = BorderStyle.None;

            m_ParamControl.ShowErrorProviderIcons = true;

            // With these set, Enter clicks OK and Escape clicks Cancel, so closing from the
            // keyboard runs the same handlers as the mouse.
            AcceptButton = m_BtnOk;
            CancelButton = m_BtnCancel;

            m_BtnOk.Click += new EventHandler(OnOkBtnClick);
            m_BtnCancel.Click += new EventHandler(OnCancelBtnClick);
        }

        /// <summary>
        /// Gets or sets the report command parameter set associated with the export dialog.
        /// </summary>
        public IPSetReportCommand ParameterSet
        {
            get
            {
                // Reads the working set from the first entry, which the setter fills. Storing it
                // in m_PSet is what OnOkBtnClick relies on before it sets OverwriteExistingData.
                m_PSet = m_ParamControl.ParameterSets[0].CurrentPSet as IPSetReportCommand;

                return m_PSet;
            }
            set
            {
                // The object passed in is kept as the original and the control gets a clone as its
                // working set, so the getter returns the clone and not the caller's object. A null
                // value makes the Clone call throw a NullReferenceException.
                PSetReferences[] psetReference = new PSetReferences[1];
                psetReference[0].OriginalPSet = (value as IPSetReportCommand);
                psetReference[0].CurrentPSet = (value as IParameter).Clone() as IParameterSet;

                m_ParamControl.ParameterSets = psetReference;

                //Set the title to the currently selected data view in the paramater set.
                this.Text = m_ExportWindowDataControl.Title;
            }
        }

        /// <summary>
        /// Shows the Export Dialog.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <returns>Returns the dialog result of the export dialog box.</returns>
        public DialogResult ShowExportDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        private void OnOkBtnClick(Object sender, EventArgs e)
        {
            // Calling the getter here refreshes m_PSet before it is used below. IsCurrentSetValid
            // runs only if Validate passes. If both pass but CheckForDuplicateFilename returns
            // true, the handler falls through without setting DialogResult, so the dialog stays
            // open.
            if (this.ParameterSet.Validate() && m_ParamControl.IsCurrentSetValid())
            {
                if (!m_ExportWindowDataControl.CheckForDuplicateFilename())
                {
                    m_PSet.OverwriteExistingData = true;
                    // Setting DialogResult on a modal form closes it and makes ShowExportDialog
                    // return OK.
                    DialogResult = DialogResult.OK;
                    return;
                }
            }
            else
            {
                // This runs only when validation fails. It shows the control's ErrorMessage and
                // leaves the dialog open so the options can be corrected.
                MessageBox.Show(m_ParamControl.ErrorMessage, Properties.Resources.ExportDialogControl_ErrInOptions, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
            }
        }

        private void OnCancelBtnClick(Object sender, EventArgs e)
        {
            // Closes the modal dialog with Cancel and does not touch the parameter set.
            DialogResult = DialogResult.Cancel;
        }
        #endregion Methods

        #region Fields
        IPSetReportCommand m_PSet;
        Button m_BtnOk;
        Button m_BtnCancel;
        ExportWindowDataControl m_ExportWindowDataControl;
        private System.ComponentModel.IContainer components;
        IParamControl m_ParamControl;
        #endregion Fields
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDialog));
            this.m_BtnOk = new System.Windows.Forms.Button();
            this.m_BtnCancel = new System.Windows.Forms.Button();
            this.m_ExportWindowDataControl = new Agilent.MassSpectrometry.DataAnalysis.ExportWindowDataControl();
            this.SuspendLayout();
            // 
            // m_BtnOk
            // 
            resources.ApplyResources(this.m_BtnOk, "m_BtnOk");
            this.m_BtnOk.Name = "m_BtnOk";
            // 
            // m_BtnCancel
            // 
            resources.ApplyResources(this.m_BtnCancel, "m_BtnCancel");
            this.m_BtnCancel.Name = "m_BtnCancel";
            // 
            // m_ExportWindowDataControl
            // 
            resources.ApplyResources(this.m_ExportWindowDataControl, "m_ExportWindowDataControl");
            this.m_ExportWindowDataControl.Name = "m_ExportWindowDataControl";
            this.m_ExportWindowDataControl.ShowCheckmarkBox = true;
            this.m_ExportWindowDataControl.ShowOnlyHighlightedCheckBox = true;
            this.m_ExportWindowDataControl.ShowOnlyVisibleColumnsCheckBox = true;
            this.m_ExportWindowDataControl.ShowPeakLimitControl = false;
            this.m_ExportWindowDataControl.ShowPrintPreview = false;
            this.m_ExportWindowDataControl.UsingRowData = false;
            // 
            // ExportDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_ExportWindowDataControl);
            this.Controls.Add(this.m_BtnCancel);
            this.Controls.Add(this.m_BtnOk);
            this.Name = "ExportDialog";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
