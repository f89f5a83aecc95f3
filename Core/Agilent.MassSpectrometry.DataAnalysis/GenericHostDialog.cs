/*
 * Builds a dialog that hosts one or more annotation-editing panels, each created by reflection
 * from a class name supplied by the settings item. The constructor stores the annotation state and
 * image preferences, and only then calls UpdateComponent, because UpdateUIComponents copies those
 * fields into every panel before asking it to initialize. A single panel sits directly in the host
 * panel and the form is resized to fit it; several panels each get a tab whose icon and tooltip
 * show the panel's error, warning or change message. On OK, every panel's error message is
 * checked, and failures are listed in a message box while the dialog stays open. Otherwise each
 * panel may veto the close. The image type and folder chosen in image panels are copied back into
 * this form's properties, where the caller can read them after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class GenericHostDialog : Form, IAnnotationSettings
    {
        /// <summary>
        /// The settings item supplies the panel class names, their tab display names, the help
        /// strings and the title.
        /// </summary>
        protected ISettingsEditorItem m_uiSettingsItem;
        /// <summary>
        /// Holds the same objects as m_annotationControls at the same indexes, cast to UserControl;
        /// the OK handler and the tab icons both rely on this index order.
        /// </summary>
        protected UserControl[] m_UserControls;
        protected IParamControl[] m_ParamControls;
        private DialogButtons m_diaogButtons;
        /// <summary>
        /// Created only when there are several panels; its keys are the resource strings that
        /// UpdateTabIconDisplay assigns as tab image keys.
        /// </summary>
        private ImageList m_imageList;
        private IAnnotation m_originalAnnotation;
        private IAnnotation m_currentAnnotation;
        private IUIParamAnnotationControl[] m_annotationControls;
        private DataUnit m_xDataUnit;
        private ImageFileType m_lastOpenedImageType;
        private string m_lastUsedImageAnnotationFolder;
        private IContainer components;
        protected Panel m_HostPanel;
        protected TabControl m_tabsControl;
        protected Button m_CancelButton;
        protected Button m_buttonOK;
        private HelpProvider m_helpProvider = new HelpProvider();

        /// <summary>
        /// The designer controls must exist before UpdateComponent parents panels into
        /// m_tabsControl or m_HostPanel. Any exception from UpdateComponent propagates out of the
        /// constructor, and in that case the button handlers are never attached.
        /// </summary>
        public GenericHostDialog(ISettingsEditorItem settingsItem, string helpnamespace, IAnnotation currentAnnotation, IAnnotation originalAnnotation, DataUnit xDataUnit, ImageFileType lastOpenedImageType, string lastUsedImageAnnotationFolder)
        {
            InitializeUIComponents();
            m_helpProvider.HelpNamespace = helpnamespace;
            this.Text = settingsItem.TitleName;
            m_uiSettingsItem = settingsItem;
            m_buttonOK.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.OK;
            m_CancelButton.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Cancel;
            m_originalAnnotation = originalAnnotation;
            m_currentAnnotation = currentAnnotation;
            m_xDataUnit = xDataUnit;
            m_lastOpenedImageType = lastOpenedImageType;
            m_lastUsedImageAnnotationFolder = lastUsedImageAnnotationFolder;
            // Runs after every field assignment above, because the panels are initialized from
            // m_currentAnnotation, m_originalAnnotation, m_xDataUnit and the image preferences.
            UpdateComponent();
            m_buttonOK.Click += new EventHandler(m_buttonOK_Click);
            m_CancelButton.Click += new EventHandler(m_CancelButton_Click);
        }

        public ImageFileType LastOpenedImageType
        {
            get { return m_lastOpenedImageType; }
            set { m_lastOpenedImageType = value; }
        }

        public IAnnotation CurrentAnnotation
        {
            get { return m_currentAnnotation; }
            set { m_currentAnnotation = value; }
        }

        public IAnnotation OriginalAnnotation
        {
            get { return m_originalAnnotation; }
            set { m_originalAnnotation = value; }
        }

        /// <summary>
        /// The setter stores the flags while layout is suspended. Any exception from the assignment
        /// is swallowed, and ResumeLayout always runs.
        /// </summary>
        public DialogButtons ShowButtons
        {
            get { return m_diaogButtons; }
            set
            {
                this.SuspendLayout();
                try
                {
                    m_diaogButtons = value;
                }
                catch (Exception)
                {
                }
                finally
                {
                    this.ResumeLayout();
                }
            }
        }

        public string LastUsedImageAnnotationFolder
        {
            get { return m_lastUsedImageAnnotationFolder; }
            set { m_lastUsedImageAnnotationFolder = value; }
        }

        protected virtual void InitializeUIComponents()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each panel receives its annotations and x data unit, plus the last image type and folder
        /// if it is an image panel, before InitializeControl, so it initializes from those values.
        /// </summary>
        protected virtual void UpdateUIComponents()
        {
            foreach (IUIParamAnnotationControl control in m_annotationControls)
            {
                control.CurrentAnnotation = m_currentAnnotation;
                control.OriginalAnnotation = m_originalAnnotation;
                control.XDataUnit = m_xDataUnit;
                ImageAnnotationPropertiesControl imageControl = control as ImageAnnotationPropertiesControl;
                if (imageControl != null)
                {
                    imageControl.LastImageType = m_lastOpenedImageType;
                    imageControl.LastUsedImageAnnotationFolder = m_lastUsedImageAnnotationFolder;
                }
                control.InitializeControl();
            }
        }

        /// <summary>
        /// Cancel needs no code: m_CancelButton.DialogResult is Cancel, so clicking it closes a
        /// modally shown dialog.
        /// </summary>
        protected virtual void m_CancelButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Creates one panel per class name, in order. The first type that cannot be resolved or
        /// instantiated, or an empty name list, ends setup with a MissingAttributeException for the
        /// caller, and the finally block always balances SuspendLayout.
        /// </summary>
        private void UpdateComponent()
        {
            try
            {
                this.SuspendLayout();
                ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
                int count = m_uiSettingsItem.UIParamControlClassNames.Length;
                m_annotationControls = new IUIParamAnnotationControl[count];
                m_UserControls = new UserControl[count];
                int created = 0;
                foreach (string className in m_uiSettingsItem.UIParamControlClassNames)
                {
                    Type controlType;
                    try
                    {
                        // A lookup that throws is treated the same as one that returns null: both
                        // end in MissingAttributeException naming the class.
                        controlType = CoreUtilities.GetTypeInfo(className);
                    }
                    catch
                    {
                        controlType = null;
                    }
                    if (controlType == null)
                    {
                        throw new MissingAttributeException("GenericHostDialog", className);
                    }
                    IUIParamAnnotationControl annotationControl;
                    try
                    {
                        // A type that cannot be constructed, or whose instance does not implement
                        // IUIParamAnnotationControl, gives null here and ends setup the same way.
                        annotationControl = Activator.CreateInstance(controlType) as IUIParamAnnotationControl;
                    }
                    catch
                    {
                        annotationControl = null;
                    }
                    if (annotationControl == null)
                    {
                        throw new MissingAttributeException("GenericHostDialog", className);
                    }
                    m_annotationControls[created] = annotationControl;
                    UserControl userControl = m_annotationControls[created] as UserControl;
                    m_UserControls[created] = userControl;
                    userControl.BorderStyle = BorderStyle.None;
                    created++;
                }
                // With no class names the loop does nothing and both arrays stay empty; the
                // exception then names the dialog title instead of a class.
                if (count == 0)
                {
                    m_annotationControls = new IUIParamAnnotationControl[0];
                    throw new MissingAttributeException("GenericHostDialog", this.Text);
                }
                if (count != created)
                {
                    throw new MissingAttributeException("Failed to create all the IUIParamAnnotationControl classes.", this.Text);
                }
                // In the single-panel case the tab control is hidden and the panel is named after
                // the dialog title. Only this path registers F1 help, using the first help string.
                if (m_UserControls.Length == 1)
                {
                    m_tabsControl.Visible = false;
                    m_UserControls[0].Parent = m_HostPanel;
                    m_UserControls[0].Name = this.Text;
                    ResizeForSingleControl();
                    m_UserControls[0].Focus();
                    InitializeOurHelp(m_UserControls[0], m_uiSettingsItem.HelpStrings[0]);
                }
                else
                {
                    // Several panels: one tab each, named as the settings name them, with the
                    // error, warning and change icons that UpdateTabIconDisplay keys by the same
                    // resource strings (as UIHostDialog does).
                    m_imageList = new ImageList();
                    m_imageList.Images.Add(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_erroricon, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.erroricon);
                    m_imageList.Images.Add(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_warningicon, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.warningicon);
                    m_imageList.Images.Add(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_changeicon, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.changeicon);
                    m_tabsControl.ImageList = m_imageList;
                    for (int i = 0; i < m_UserControls.Length; i++)
                    {
                        // Display names are read by the same index as the class names. The tab
                        // text also becomes the panel's Name, which the OK handler uses as the
                        // prefix of that panel's error line.
                        TabPage tabPage = new TabPage(m_uiSettingsItem.UIParamControlClassDisplayNames[i]);
                        tabPage.AutoScroll = true;
                        m_UserControls[i].Parent = tabPage;
                        m_UserControls[i].Name = tabPage.Text;
                        m_tabsControl.TabPages.Add(tabPage);
                    }
                }
                // Panels are initialized only after they have been parented, and the tab icons are
                // computed afterwards so that they reflect the freshly initialized messages.
                UpdateUIComponents();
                UpdateTabIconDisplay();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// An empty help string registers nothing. Because the navigator is TopicId, the string is
        /// used as a topic id within the HelpNamespace set in the constructor.
        /// </summary>
        protected void InitializeOurHelp(Control control, string helpString)
        {
            if (helpString.Length > 0)
            {
                m_helpProvider.SetHelpKeyword(control, helpString);
                m_helpProvider.SetShowHelp(control, true);
                m_helpProvider.SetHelpNavigator(control, HelpNavigator.TopicId);
            }
        }

        /// <summary>
        /// Adjusts the form by the difference between the panel's preferred size and the host panel
        /// size. For example, a 400x300 host panel and a 460x280 preferred size make the form 60
        /// wider and 20 shorter.
        /// </summary>
        protected void ResizeForSingleControl()
        {
            Size preferredSize = m_UserControls[0].PreferredSize;
            int heightDelta = preferredSize.Height - m_HostPanel.Size.Height;
            int widthDelta = preferredSize.Width - m_HostPanel.Size.Width;
            this.Height += heightDelta;
            this.Width += widthDelta;
        }

        protected void UpdateTabIconDisplay()
        {
            // The single-panel layout adds no tab pages, so this returns at once there.
            if (m_tabsControl == null || m_tabsControl.TabPages.Count == 0)
            {
                return;
            }
            int index = 0;
            // The n-th control updates the n-th tab, relying on the creation order in
            // UpdateComponent. Error takes precedence over warning, and warning over change. With
            // no message at all, the icon and tooltip are cleared.
            foreach (IUIParamAnnotationControl control in m_annotationControls)
            {
                IIndicatorIcon indicator = control as IIndicatorIcon;
                TabPage page = m_tabsControl.TabPages[index];
                if (indicator.ErrorMessage.Length > 0)
                {
                    page.ImageKey = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_erroricon;
                    page.ToolTipText = indicator.ErrorMessage;
                }
                else if (indicator.WarningMessage.Length > 0)
                {
                    page.ImageKey = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_warningicon;
                    page.ToolTipText = indicator.WarningMessage;
                }
                else if (indicator.ChangeMessage.Length > 0)
                {
                    page.ImageKey = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_changeicon;
                    page.ToolTipText = indicator.ChangeMessage;
                }
                else
                {
                    page.ImageKey = string.Empty;
                    page.ToolTipText = string.Empty;
                }
                index++;
            }
        }

        protected virtual void m_buttonOK_Click(object sender, EventArgs e)
        {
            StringBuilder errors = new StringBuilder();
            bool isValid = true;
            bool allValid = true;
            foreach (IUIParamAnnotationControl control in m_annotationControls)
            {
                // isValid is recomputed for every panel. A panel with an error message still
                // passes when its original annotation is a GenericAnnotation whose
                // IsMergedAnnotation is true.
                if (!string.IsNullOrEmpty(control.ErrorMessage))
                {
                    GenericAnnotation genericAnnotation = control.OriginalAnnotation as GenericAnnotation;
                    if (genericAnnotation != null)
                    {
                        isValid = genericAnnotation.IsMergedAnnotation;
                    }
                    else
                    {
                        isValid = false;
                    }
                }
                else
                {
                    isValid = true;
                }
                ImageAnnotation originalImage = control.OriginalAnnotation as ImageAnnotation;
                // For a non-merged original image, the current image's scale is reset to 100% and
                // the panel's image type and folder are copied back. This happens even when
                // validation later fails.
                if (originalImage != null && !originalImage.IsMergedAnnotation)
                {
                    ImageAnnotation currentImage = control.CurrentAnnotation as ImageAnnotation;
                    currentImage.ScaleHeightPercent = 100d;
                    currentImage.ScaleWidthPercent = 100d;
                    ImageAnnotationPropertiesControl imageControl = control as ImageAnnotationPropertiesControl;
                    m_lastOpenedImageType = imageControl.LastImageType;
                    m_lastUsedImageAnnotationFolder = imageControl.LastUsedImageAnnotationFolder;
                }
                if (!isValid)
                {
                    allValid = false;
                    UserControl userControl = control as UserControl;
                    string errorMessage = control.ErrorMessage;
                    if (errorMessage != null && errorMessage.Length > 0)
                    {
                        // Each failing panel adds one line of the form "Name:message", where Name
                        // is the tab text or the dialog title.
                        errors.Append(userControl.Name);
                        errors.Append(":");
                        errors.Append(errorMessage);
                        errors.Append(Environment.NewLine);
                    }
                }
            }
            if (!allValid)
            {
                // DialogResult None keeps the modal dialog open so the user can correct the
                // inputs.
                DialogResult = DialogResult.None;
                if (errors.Length == 0)
                {
                    MessageBox.Show(BaseUtilities.GetResourceString("Unidentified_Error", true), BaseUtilities.GetResourceString("UiHostDialog_error", true), MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    return;
                }
                MessageBox.Show(errors.ToString(), BaseUtilities.GetResourceString("UiHostDialog_error", true), MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return;
            }
            // OK is set before the panels are consulted. The first panel whose
            // ContinueOKButtonPress returns false resets the result to None, and the panels after
            // it are not asked.
            DialogResult = DialogResult.OK;
            bool continueOk = true;
            foreach (IUIParamAnnotationControl control in m_annotationControls)
            {
                ICommonBaseParamControl paramControl = control as ICommonBaseParamControl;
                if (paramControl != null)
                {
                    continueOk = paramControl.ContinueOKButtonPress();
                    if (!continueOk)
                    {
                        DialogResult = DialogResult.None;
                        break;
                    }
                }
            }
            if (continueOk)
            {
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, sizes and positions come from the form's resources. AcceptButton and
        /// CancelButton map Enter to OK and Esc to Cancel, and the tab control is placed inside
        /// m_HostPanel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GenericHostDialog));
            m_HostPanel = new Panel();
            m_tabsControl = new TabControl();
            m_CancelButton = new Button();
            m_buttonOK = new Button();
            m_HostPanel.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(m_HostPanel, "m_HostPanel");
            m_HostPanel.Controls.Add(m_tabsControl);
            m_HostPanel.Name = "m_HostPanel";
            resources.ApplyResources(m_tabsControl, "m_tabsControl");
            m_tabsControl.Name = "m_tabsControl";
            m_tabsControl.SelectedIndex = 0;
            resources.ApplyResources(m_CancelButton, "m_CancelButton");
            m_CancelButton.DialogResult = DialogResult.Cancel;
            m_CancelButton.Name = "m_CancelButton";
            m_CancelButton.UseVisualStyleBackColor = true;
            resources.ApplyResources(m_buttonOK, "m_buttonOK");
            m_buttonOK.Name = "m_buttonOK";
            m_buttonOK.UseVisualStyleBackColor = true;
            AcceptButton = m_buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            CancelButton = m_CancelButton;
            this.Controls.Add(m_CancelButton);
            this.Controls.Add(m_buttonOK);
            this.Controls.Add(m_HostPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "GenericHostDialog";
            m_HostPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
