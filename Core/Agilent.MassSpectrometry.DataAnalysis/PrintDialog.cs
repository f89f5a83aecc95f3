/*
 * Hosts a print-options control in a modal dialog with OK and Cancel buttons, and forwards every
 * IPrintExportOptions flag to that control. The caller assigns ParameterSet, which hands the
 * control a clone to edit next to the original, then calls ShowPrintDialog and reads ParameterSet
 * back after OK. OK depends only on the working set's own Validate. Unlike the export dialogs,
 * there is no control-level validity check and no duplicate file name check, and no overwrite flag
 * is set.
 */
using System;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class PrintDialog : Form, IPrintExportOptions
    {
        #region INTERFACES
        #region IPrintExportOptions Members
        public event DisplaySettingsChangedEventHandler DisplaySettingsChangeEvent;

        /// <summary>
        /// This property and the ones after it have no state of their own. A read returns whatever
        /// the print-options control holds, and a write changes the control directly.
        /// </summary>
        public bool ShowOnlyVisibleColumnsCheckBox
        {
            get
            {
                return m_PrintOptionsControl.ShowOnlyVisibleColumnsCheckBox;
            }
            set
            {
                m_PrintOptionsControl.ShowOnlyVisibleColumnsCheckBox = value;
            }
        }

        public bool ShowCheckmarkBox
        {
            get
            {
                return m_PrintOptionsControl.ShowCheckmarkBox;
            }
            set
            {
                m_PrintOptionsControl.ShowCheckmarkBox = value;
            }
        }

        public bool ShowOnlyHighlightedCheckBox
        {
            get
            {
                return m_PrintOptionsControl.ShowOnlyHighlightedCheckBox;
            }
            set
            {
                m_PrintOptionsControl.ShowOnlyHighlightedCheckBox = value;
            }
        }

        public bool ShowPeakLimitControl
        {
            get
            {
                return m_PrintOptionsControl.ShowPeakLimitControl;
            }
            set
            {
                m_PrintOptionsControl.ShowPeakLimitControl = value;
            }
        }

        public bool ShowPrintPreview
        {
            get
            {
                return m_PrintOptionsControl.ShowPrintPreview;
            }
            set
            {
                m_PrintOptionsControl.ShowPrintPreview = value;
            }
        }

        public bool UsingRowData
        {
            get
            {
                return m_PrintOptionsControl.UsingRowData;
            }
            set
            {
                m_PrintOptionsControl.UsingRowData = value;
            }
        }
        #endregion
        #endregion // INTERFACES
        #region Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        public PrintDialog()
        {
            // This must come first, because it creates m_BtnOk, m_BtnCancel and
            // m_PrintOptionsControl, which the rest of the constructor dereferences.
            InitializeComponent();

            m_BtnOk.Text = Properties.Resources.OK;
            m_BtnCancel.Text = Properties.Resources.Cancel;

            // Parameter sets and error text are reached through IParamControl, while the layout
            // and option flags use the concrete PrintOptionsControl; both fields point to the same
            // instance.
            m_ParamControl = m_PrintOptionsControl;

            m_PrintOptionsControl.BorderStyle = BorderStyle.None;
            m_ParamControl.ShowErrorProviderIcons = true;

            // Maps Enter to OK and Escape to Cancel, so keyboard closing goes through OnOkBtnClick
            // and OnCancelBtnClick.
            AcceptButton = m_BtnOk;
            CancelButton = m_BtnCancel;

            m_BtnOk.Click += new EventHandler(OnOkBtnClick);
            m_BtnCancel.Click += new EventHandler(OnCancelBtnClick);
        }

        /// <summary>
        /// Shows the print dialog.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <returns>Returns the dialog result.</returns>
        public DialogResult ShowPrintDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        /// <summary>
        /// Gets or sets the ReportCommandParameterSet currently in the
        /// Print Dialog.
        /// </summary>
        public IPSetReportCommand ParameterSet
        {
            get
            {
                // Returns the working copy from the first PSetReferences entry and overwrites
                // m_PSet with it. Reading this before the setter has run depends on what the
                // control holds by default.
                m_PSet = m_ParamControl.ParameterSets[0].CurrentPSet as IPSetReportCommand;

                return m_PSet;
            }
            set
            {
                // m_PSet briefly holds the caller's object, but the next getter call replaces it
                // with the clone.
                m_PSet = value;

                PSetReferences[] psetReference = new PSetReferences[1];
                // The clone becomes the working set the control edits, and the object passed in is
                // kept as OriginalPSet. A null value throws at the Clone call because the as cast
                // yields null.
                psetReference[0].CurrentPSet = (m_PSet as IParameter).Clone() as IParameterSet;
                psetReference[0].OriginalPSet = m_PSet;

                // Hands the single-entry array to the control; the getter later reads index 0 of
                // it.
                m_ParamControl.ParameterSets = psetReference;
            }
        }

        /// <summary>
        /// Event handler for when the cancel button is clicked.
        /// </summary>
        /// <param name="sender">Object sending the cancel button event.</param>
        /// <param name="e">Arguments attached with the cancel button event.</param>
        private void OnCancelBtnClick(Object sender, EventArgs e)
        {
            // Setting DialogResult on the modal form closes it, and ShowPrintDialog returns
            // Cancel.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Event handler for when the Ok button is clicked.
        /// </summary>
        /// <param name="sender">Object sending the Ok button event.</param>
        /// <param name="e">Arguments attached with the Ok button event.</param>
        private void OnOkBtnClick(Object sender, EventArgs e)
        {
            // The getter call here returns the working set. When its Validate returns true, the
            // dialog closes with OK at once, with no further checks on the control.
            if (this.ParameterSet.Validate())
            {
                DialogResult = DialogResult.OK;
                return;
            }

            // This is reached only when validation fails. It shows the control's ErrorMessage
            // under an empty caption and keeps the dialog open.
            MessageBox.Show(
                m_ParamControl.ErrorMessage,
                string.Empty,
                MessageBoxButtons.OK,
                MessageBoxIcon.None,
                MessageBoxDefaultButton.Button1,
                0);
        }
        #endregion Methods
        #region Fields
        IPSetReportCommand m_PSet;
        PrintOptionsControl m_PrintOptionsControl;
        Button m_BtnOk;
        Button m_BtnCancel;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintDialog));
            this.m_BtnOk = new System.Windows.Forms.Button();
            this.m_BtnCancel = new System.Windows.Forms.Button();
            this.m_PrintOptionsControl = new Agilent.MassSpectrometry.DataAnalysis.PrintOptionsControl();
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
            // m_PrintOptionsControl
            // 
            resources.ApplyResources(this.m_PrintOptionsControl, "m_PrintOptionsControl");
            this.m_PrintOptionsControl.Name = "m_PrintOptionsControl";
            this.m_PrintOptionsControl.ShowCheckmarkBox = true;
            this.m_PrintOptionsControl.ShowOnlyHighlightedCheckBox = true;
            this.m_PrintOptionsControl.ShowOnlyVisibleColumnsCheckBox = true;
            this.m_PrintOptionsControl.ShowPeakLimitControl = false;
            this.m_PrintOptionsControl.ShowPrintPreview = false;
            this.m_PrintOptionsControl.UsingRowData = false;
            // 
            // PrintDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_BtnCancel);
            this.Controls.Add(this.m_BtnOk);
            this.Controls.Add(this.m_PrintOptionsControl);
            this.Name = "PrintDialog";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
