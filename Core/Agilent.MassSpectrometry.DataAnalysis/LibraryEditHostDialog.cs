using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Host dialog for editing library settings.
    /// </summary>
    public class LibraryEditHostDialog : UIHostDialog, ILibraryEdit
    {
        ISpectrum[] m_spec;

        private UserControl[] m_UserControls;

        private IContainer components;

        private HelpProvider m_helpProvider = new HelpProvider();

        /// <summary>
        /// Start initialization for library from a qualDataset.
        /// </summary>
        /// <param name="settingsItem"></param>
        /// <param name="helpnamespace"></param>
        /// <param name="ds"></param> 
        public LibraryEditHostDialog(ISettingsEditorItem settingsItem, string helpnamespace, QualDataSet ds): base(settingsItem, helpnamespace)
        {
            InitializeComponent();
            m_uiSettingsItem = settingsItem;

            (m_ParamControls[0] as ILibraryEdit).LibraryDataSet = ds;

            // Spectrum input is left null on the dataset path; the control is given the dataset
            // instead, so only one source is set at a time.
            m_spec = null; 

            m_helpProvider.HelpNamespace = helpnamespace;
            ShowButtons = DialogButtons.OK | DialogButtons.Cancel | DialogButtons.Help;
            
        }

        /// <summary>
        /// Initialize library to a spectrum object.
        /// </summary>
        /// <param name="settingsItem"></param>
        /// <param name="helpnamespace"></param>
        /// <param name="spec"></param>
        public LibraryEditHostDialog(ISettingsEditorItem settingsItem, string helpnamespace, ISpectrum[] spec): base(settingsItem, helpnamespace)
        {
            InitializeComponent();
            m_uiSettingsItem = settingsItem;

            (m_ParamControls[0] as ILibraryEdit).LibraryDataSet = null;
            // On the spectrum path the control's dataset is cleared to null, so only the spectra
            // remain as the source of library settings.
            m_spec = spec;

            m_helpProvider.HelpNamespace = helpnamespace;
            ShowButtons = DialogButtons.OK | DialogButtons.Cancel | DialogButtons.Help;            
        }

        /// <summary>
        /// Closes the dialog with an OK result.
        /// </summary>
        protected override void m_buttonOK_Click(object sender, System.EventArgs e)
        {
            // This only sets the result, which closes a modal dialog. It does not call the base
            // handler, so nothing beyond the result is done here.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Constructs the controls.
        /// </summary>
        protected override void InitializeUIComponents()
        {
            base.InitializeUIComponents();
            // The base builds its controls first, then this form's designer setup runs on top.
            // Both constructors also call InitializeComponent, so the designer setup can run more
            // than once.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the dataset.
        /// </summary>
        /// <value>The dataset.</value>
        public QualDataSet LibraryDataSet
        {
            get
            {
                // Both accessors go through the first parameter control. With no control, the
                // getter returns null and the setter drops the value.
                if (m_ParamControls[0] != null)
                {
                    return (m_ParamControls[0] as ILibraryEdit).LibraryDataSet;
                }
                return null;
            }
            set
            {
                if (m_ParamControls[0] != null)
                {
                    (m_ParamControls[0] as ILibraryEdit).LibraryDataSet = value;
                }
            }
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// This is to Dispose components and clean-up resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The help provider is not added to it,
            // so it is not released by this call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "LibraryEditHostDialog";
        }
        #endregion
    }
}
