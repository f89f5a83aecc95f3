/*
 * Edits a delta-mass caliper annotation's start and end X positions, text orientation, font style,
 * font size and text color in a property panel. The host sets OriginalAnnotation and
 * CurrentAnnotation and then calls InitializeControl, which fills the controls from the original
 * and only afterwards attaches the event handlers. Each handler writes the edited value into the
 * current annotation and then runs two checks. One marks every field that differs from the
 * original with the change provider, and the other flags a start beyond the end with the error
 * provider. Bad typed input shows a warning, cancels validation and lets the timer put back the
 * last accepted value, and the OK press is refused while an error message is set.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class CaliperPropertiesUIControl : BaseUIParamControl, IUIParamAnnotationControl
    {
        /// <summary>
        /// Color picker built in code instead of in the designer; PopulateUIControl creates it and
        /// PopulateComboBoxes places it inside the group box.
        /// </summary>
        private ColorComboBox m_ComboColor;
        /// <summary>
        /// Reference copy that this control only reads; it supplies the display format and the
        /// baseline for every change icon.
        /// </summary>
        private DeltaMassCaliper m_originalAnnotation;
        /// <summary>
        /// The annotation that every handler writes into.
        /// </summary>
        private DeltaMassCaliper m_currentAnnotation;
        /// <summary>
        /// The control that last received a warning; the timer tick puts m_goodValue back into it
        /// while its warning text is still set.
        /// </summary>
        private Control m_ctrlWithWarning;
        private string m_goodValue;
        private ColorConverter m_convertor;
        /// <summary>
        /// Only stored and returned through XDataUnit; nothing else here reads it.
        /// </summary>
        private DataUnit m_xDataUnit;
        /// <summary>
        /// Empty means no error; CheckForErrorsAndSetIcons sets it and VContinueOKButtonPress reads
        /// it.
        /// </summary>
        private string m_errorMessage;

        public CaliperPropertiesUIControl()
        {
            m_convertor = new ColorConverter();
            // Starting empty means an OK press is accepted until a check records an error.
            m_errorMessage = string.Empty;
            InitializeComponent();
        }

        /// <summary>
        /// Both OriginalAnnotation and CurrentAnnotation must be set before this call; the error
        /// check runs right after filling so a stored reversed range shows its icon at once.
        /// </summary>
        public void InitializeControl()
        {
            PopulateUIControl();
            CheckForErrorsAndSetIcons();
        }

        private void PopulateUIControl()
        {
            // The format comes from the original's precision settings, and the validators and
            // CheckForChangesAndSetIcon build the same format so their text comparisons line up
            // with what is shown.
            string format = BaseUtilities.GetFormatString(m_originalAnnotation.CaliperPrecisionType, 
                m_originalAnnotation.CaliperPrecisionDigits);
            

            // A fresh color combo is created on every call.
            m_ComboColor = new ColorComboBox();

            // Handlers are detached while the controls are filled so that setting their values
            // does not write into the current annotation or set icons; removing a handler that was
            // never attached does nothing.
            DisableEventHandlers();
            PopulateComboBoxes();
            // The delta box is display-only and is filled from the two ends below.
            txtDeltaMass.Enabled = false;
            // Positive infinity marks an unset position and is shown as an empty box.
            if (m_originalAnnotation.StartDataX == double.PositiveInfinity)
            {
                txtStartX.Text = string.Empty;
            }
            else
            {
                txtStartX.Text = m_originalAnnotation.StartDataX.ToString(format);
            }
            if (m_originalAnnotation.EndDataX == double.PositiveInfinity)
            {
                txtEndX.Text = string.Empty;
            }
            else
            {
                txtEndX.Text = m_originalAnnotation.EndDataX.ToString(format);
            }
            // The delta text is produced only when both ends are set.
            if (!String.IsNullOrEmpty(txtStartX.Text) && !String.IsNullOrEmpty(txtEndX.Text))
            {
                txtDeltaMass.Text = m_originalAnnotation.CalculateAndGenerateText(m_originalAnnotation.StartDataX, 
                    m_originalAnnotation.EndDataX);
            }
            cmbOrientation.SelectedItem = m_originalAnnotation.TextOrientation;
            cmbFontStyle.SelectedItem = m_originalAnnotation.FontStyle;
            cmbFontSize.Text = m_originalAnnotation.FontSize.ToString();
            // Handlers are attached only now, after every control holds its starting value.
            EnableEventHandlers();
        }


        private void PopulateComboBoxes()
        {
            // Fixed pixel position, size and tab order inside the group box for the code-built
            // color combo.
            Point colorComboBoxLocation = new Point(103, 77);
            m_ComboColor.Location = colorComboBoxLocation;
            m_ComboColor.Parent = grpBoxCaliper;
            Size colorComboBoxSize = new Size(160, 76);
            m_ComboColor.Size = colorComboBoxSize;
            m_ComboColor.TabIndex = 4;
            // The entry is found by matching the color's Name against the combo text; FindString
            // returns -1 when nothing matches, which leaves no entry selected.
            m_ComboColor.SelectedIndex = m_ComboColor.FindString(m_originalAnnotation.TextColor.Name);
            // Four style choices, the last being the Bold and Italic flags combined, which shows
            // as "Bold, Italic".
            cmbFontStyle.Items.Add(FontStyle.Regular);
            cmbFontStyle.Items.Add(FontStyle.Italic);
            cmbFontStyle.Items.Add(FontStyle.Bold);
            cmbFontStyle.Items.Add(FontStyle.Bold | FontStyle.Italic);
            cmbFontStyle.SelectedItem = m_originalAnnotation.FontStyle;
            // Every Orientation value except None is listed by its display string; a stored None
            // leaves the box with no selection.
            Array orietnationValues = Enum.GetValues(typeof(Orientation));
            foreach (Orientation o in orietnationValues)
            {
                if (o != Orientation.None)
                {
                    cmbOrientation.Items.Add(BaseUtilities.GetEnumString(o, true));
                }
            }
            if (m_originalAnnotation.TextOrientation != Orientation.None)
            {
                cmbOrientation.SelectedItem = BaseUtilities.GetEnumString(m_originalAnnotation.TextOrientation, true);
            }
            else
            {
                cmbOrientation.SelectedItem = null;
            }
            // Sizes 8, 10, 12 and so on up to 72, giving 33 entries.
            for (int i = 8; i <= 72; i += 2)
            {
                cmbFontSize.Items.Add(i);
            }
            // When the stored size is not found among the items, it is placed as selected text
            // instead.
            if (cmbFontSize.Items.Contains(m_originalAnnotation.FontSize))
            {
                cmbFontSize.SelectedItem = m_originalAnnotation.FontSize.ToString();
            }
            else
            {
                cmbFontSize.SelectedText = m_originalAnnotation.FontSize.ToString();
            } 
        }

        /// <summary>
        /// Attaches exactly the set that DisableEventHandlers removes, including the timer tick;
        /// the two lists must stay matched or a handler could end up attached twice.
        /// </summary>
        private void EnableEventHandlers()
        {
            cmbOrientation.SelectedIndexChanged += new EventHandler(cmbOrientation_SelectedIndexChanged);
            cmbFontSize.SelectedIndexChanged += new EventHandler(cmbFontSize_SelectedIndexChanged);
            cmbFontStyle.SelectedIndexChanged += new EventHandler(cmbFontStyle_SelectedIndexChanged);
            cmbFontSize.Validating += new CancelEventHandler(cmbFontSize_Validating);
            m_ComboColor.SelectedIndexChanged += new EventHandler(m_ComboColor_SelectedIndexChanged);
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            txtStartX.Validating += new CancelEventHandler(txtStartX_Validating);
            txtEndX.Validating += new CancelEventHandler(txtEndX_Validating);
        }

        private void DisableEventHandlers()
        {
            cmbOrientation.SelectedIndexChanged -= new EventHandler(cmbOrientation_SelectedIndexChanged);
            cmbFontSize.SelectedIndexChanged -= new EventHandler(cmbFontSize_SelectedIndexChanged);
            cmbFontStyle.SelectedIndexChanged -= new EventHandler(cmbFontStyle_SelectedIndexChanged);
            cmbFontSize.Validating -= new CancelEventHandler(cmbFontSize_Validating);
            m_ComboColor.SelectedIndexChanged -= new EventHandler(m_ComboColor_SelectedIndexChanged);
            m_Timer.Tick -= new EventHandler(m_Timer_Tick);
            txtStartX.Validating -= new CancelEventHandler(txtStartX_Validating);
            txtEndX.Validating -= new CancelEventHandler(txtEndX_Validating);
        }

        /// <summary>
        /// For each field, a differing current value sets a change icon whose tooltip holds the
        /// original value, and an equal value clears it. Start and end are compared as formatted
        /// strings, so differences below the shown precision do not count: with a two-decimal
        /// format, 100.001 and 100.004 both give "100.00".
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Reused for each field; every branch that sets an icon assigns it first.
            string errorMessge = string.Empty;
            
            string format = BaseUtilities.GetFormatString(m_originalAnnotation.CaliperPrecisionType,
                m_originalAnnotation.CaliperPrecisionDigits);
            if (string.Compare(m_originalAnnotation.StartDataX.ToString(format), 
                    m_currentAnnotation.StartDataX.ToString(format)) != 0)
            {
                // An unset original (positive infinity) is reported with the Empty resource text
                // instead of a number.
                if (m_originalAnnotation.StartDataX == double.PositiveInfinity)
                {
                    errorMessge = string.Format(Properties.Resources.ValueChangedOriginalValue_0,
                        Properties.Resources.Empty);
                }
                else
                {
                    errorMessge = string.Format(Properties.Resources.ValueChangedOriginalValue_0,
                        m_originalAnnotation.StartDataX.ToString(format));
                }
                m_ChangeProvider.SetError(txtStartX, errorMessge);
            }
            else
            {
                m_ChangeProvider.SetError(txtStartX, string.Empty);
            }
            
            if (string.Compare(m_originalAnnotation.EndDataX.ToString(format), 
                    m_currentAnnotation.EndDataX.ToString(format)) != 0)
            {
                if (m_originalAnnotation.EndDataX == double.PositiveInfinity)
                {
                    errorMessge = string.Format(Properties.Resources.ValueChangedOriginalValue_0,
                        Properties.Resources.Empty);
                }
                else
                {
                    errorMessge = string.Format(Properties.Resources.ValueChangedOriginalValue_0,
                        m_originalAnnotation.EndDataX.ToString(format));
                }

                m_ChangeProvider.SetError(txtEndX, errorMessge);
            }
            else
            {
                m_ChangeProvider.SetError(txtEndX, string.Empty);
            }
            // Orientation is compared as an enum, but its tooltip shows the original's display
            // string.
            if (m_originalAnnotation.TextOrientation != m_currentAnnotation.TextOrientation)
            {
                errorMessge = string.Format(Properties.Resources.ValueChangedOriginalValue_0,
                    BaseUtilities.GetEnumString(m_originalAnnotation.TextOrientation, true));
                m_ChangeProvider.SetError(cmbOrientation, errorMessge);
            }
            else
            {
                m_ChangeProvider.SetError(cmbOrientation, string.Empty);
            }

            if (m_originalAnnotation.FontSize != m_currentAnnotation.FontSize)
            {
                errorMessge = string.Format(Properties.Resources.ValueChangedOriginalValue_0,
                    m_originalAnnotation.FontSize.ToString());
                m_ChangeProvider.SetError(cmbFontSize, errorMessge);
            }
            else
            {
                m_ChangeProvider.SetError(cmbFontSize, string.Empty);
            }

            if (m_originalAnnotation.FontStyle != m_currentAnnotation.FontStyle)
            {
                errorMessge = string.Format(Properties.Resources.ValueChangedOriginalValue_0,
                    m_originalAnnotation.FontStyle.ToString());
                m_ChangeProvider.SetError(cmbFontStyle, errorMessge);
            }
            else
            {
                m_ChangeProvider.SetError(cmbFontStyle, string.Empty);
            }

            if (m_originalAnnotation.TextColor != m_currentAnnotation.TextColor)
            {
                errorMessge = string.Format(Properties.Resources.ValueChangedOriginalValue_0,
                    m_originalAnnotation.TextColor.ToString(), true);
                m_ChangeProvider.SetError(m_ComboColor, errorMessge);
            }
            else
            {
                m_ChangeProvider.SetError(m_ComboColor, string.Empty);
            }
        }

        /// <summary>
        /// Shared check for the start and end boxes. It returns true for text that converts to a
        /// double, or for empty text on a merged annotation. Any other input shows a warning, puts
        /// the last good value back, starts the timer, cancels the focus change and returns false.
        /// </summary>
        private bool ValidateTextBox(TextBox txtBox, string lastGoodValueString, CancelEventArgs e)
        {
            // A last good value of "Infinity" is treated as an empty box, matching how an unset
            // position is displayed.
            if (string.Compare(lastGoodValueString, "Infinity") == 0)
            {
                lastGoodValueString = string.Empty;
            }
            // A disabled box never keeps a warning icon.
            if (!txtBox.Enabled)
            {
                m_WarningProvider.SetError(txtBox, string.Empty);
            }
            string currentValue = txtBox.Text;
                    
            try
            {
                // When the text equals the last accepted value and
                // UIControlUtilities.HandleWarnings returns false, focus is held and false is
                // returned without further checks.
                if (currentValue == lastGoodValueString && !UIControlUtilities.HandleWarnings(m_Timer, 
                    m_WarningProvider, txtBox))
                {
                    e.Cancel = true;
                    return false;
                }
                // Empty input is accepted only for a merged annotation, where the caller then
                // stores positive infinity; otherwise the warning path runs.
                if (String.IsNullOrEmpty(txtBox.Text))
                {
                    if (!m_originalAnnotation.IsMergedAnnotation)
                    {
                        string message = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) +
                            string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, "0");
                        // The change icon is cleared so the warning icon is the one shown on the
                        // box.
                        m_ChangeProvider.SetError(txtBox, string.Empty);
                        m_WarningProvider.SetError(txtBox, message);
                        m_ctrlWithWarning = txtBox;
                        m_goodValue = lastGoodValueString;
                        txtBox.Text = m_goodValue;
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        e.Cancel = true;
                        return false; 
                    }
                    
                    return true;
                }
                
                // The conversion is only a parse test; text such as "abc" throws FormatException
                // and goes to the catch block.
                double newVal = Convert.ToDouble(txtBox.Text);
                m_WarningProvider.SetError(txtBox, string.Empty);
                return true;
                
            }
            catch (FormatException)
            {
                // Same warning, restore and timer steps as the empty-text case.
                string message = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + 
                    string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, "0");
                m_ChangeProvider.SetError(txtBox, string.Empty);
                m_WarningProvider.SetError(txtBox, message);
                txtBox.Text = lastGoodValueString;
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_ctrlWithWarning = txtBox;
                m_goodValue = lastGoodValueString;
                e.Cancel = true;
                return false;
            }
        }

        /// <summary>
        /// Clears only the warning icon; change and error icons stay.
        /// </summary>
        private void ClearIcons(TextBox txtBox)
        {
            m_WarningProvider.SetError(txtBox, string.Empty);
        }

        /// <summary>
        /// The only rule checked is start not greater than end. An unset start (positive infinity)
        /// with a set end counts as start greater than end, an unset end never does, and both unset
        /// gives no error.
        /// </summary>
        private void CheckForErrorsAndSetIcons()
        {
            if (m_currentAnnotation.StartDataX > m_currentAnnotation.EndDataX)
            {
                // Change icons on both boxes are cleared so the error icon is the one shown.
                m_ChangeProvider.SetError(txtStartX, string.Empty);
                m_ChangeProvider.SetError(txtEndX, string.Empty);
                m_ErrorProvider.SetError(txtStartX, Properties.Resources.StartGreaterThanEnd);
                m_ErrorProvider.SetError(txtEndX, Properties.Resources.StartGreaterThanEnd);
                m_errorMessage = Properties.Resources.StartGreaterThanEnd;
            }
            else
            {
                m_ErrorProvider.SetError(txtStartX, string.Empty);
                m_ErrorProvider.SetError(txtEndX, string.Empty);
                m_errorMessage = string.Empty;
            }

        }

        /// <summary>
        /// The selected item's text is turned into a Color by ColorConverter, so "Red" gives
        /// Color.Red.
        /// </summary>
        private void m_ComboColor_SelectedIndexChanged(Object sender, EventArgs e)
        {
            m_currentAnnotation.TextColor = (Color)m_convertor.ConvertFromString(m_ComboColor.SelectedItem.ToString());
            CheckForChangesAndSetIcon();
            CheckForErrorsAndSetIcons();
        }

        private void OnTxtBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            ClearIcons(sender as TextBox);
        }

        private void cmbFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs on a list selection, so the text is a listed size that parses as a float.
            m_currentAnnotation.FontSize = float.Parse(cmbFontSize.Text);
            CheckForChangesAndSetIcon();
            CheckForErrorsAndSetIcons();
        }

        private void cmbOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the strings "0", "90" and "-90" map to an orientation; any other item leaves
            // the current orientation unchanged, though both checks still run.
            switch(cmbOrientation.SelectedItem.ToString())
            {
                case "0":
                    m_currentAnnotation.TextOrientation = Orientation.RotateNoneFlipNone;
                    break;
                case "90":
                    m_currentAnnotation.TextOrientation = Orientation.Rotate90FlipNone;
                    break;
                case "-90":
                    m_currentAnnotation.TextOrientation = Orientation.Rotate270FlipNone;
                    break;
                default:
                    break;
            }
            CheckForChangesAndSetIcon();
            CheckForErrorsAndSetIcons();
        }

        private void cmbFontStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Enum.Parse reads the item's text back into FontStyle, so "Bold, Italic" gives both
            // flags.
            m_currentAnnotation.FontStyle = ((FontStyle)Enum.Parse(typeof(FontStyle), cmbFontStyle.SelectedItem.ToString()));
            CheckForChangesAndSetIcon();
            CheckForErrorsAndSetIcons();
        }

        /// <summary>
        /// Checks a typed font size: empty, unparsable, zero or negative input shows a warning,
        /// cancels validation and lets the timer put back the current size. Unlike ValidateTextBox,
        /// the unchanged-value branch does not return, so the checks below still run.
        /// </summary>
        private void cmbFontSize_Validating(object sender, CancelEventArgs e)
        {
            string currentValue = cmbFontSize.Text;
            string lastGoodValueString = m_currentAnnotation.FontSize.ToString();
            
            try
            {
                if (currentValue == lastGoodValueString && !UIControlUtilities.HandleWarnings(m_Timer, 
                    m_WarningProvider, cmbFontSize))
                {
                    e.Cancel = true;
                }
                if (String.IsNullOrEmpty(cmbFontSize.Text))
                {
                    string warnmsg = string.Format(Properties.Resources.mesg_InvalidValue, 
                        cmbFontSize.Text) + 
                        string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 
                        "0"); 
                    m_WarningProvider.SetError(cmbFontSize, warnmsg);
                    m_ctrlWithWarning = cmbFontSize;
                    m_goodValue = lastGoodValueString;
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
                else
                {
                    float newVal = float.Parse(cmbFontSize.Text);
                    // Zero or negative sizes are sent to the same catch path as unparsable text.
                    if (newVal <= 0)
                    {
                        throw new FormatException();
                    }
                    // A valid typed size is stored here, since typing does not raise
                    // SelectedIndexChanged.
                    m_currentAnnotation.FontSize = newVal;
                    m_WarningProvider.SetError(cmbFontSize, string.Empty);
                }
                
            }
            catch (FormatException)
            {
                string warnmsg = string.Format(Properties.Resources.mesg_InvalidValue, 
                    cmbFontSize.Text) + 
                    string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 
                        "0");
                m_WarningProvider.SetError(cmbFontSize, warnmsg);
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_ctrlWithWarning = cmbFontSize;
                m_goodValue = lastGoodValueString;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// After UIControlUtilities.HandleTimerEvent runs, a control that still shows warning text
        /// gets m_goodValue back; anything that is not a TextBox is handled as a ComboBox.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
            if (m_ctrlWithWarning != null)
            {
                if (m_WarningProvider.GetError(m_ctrlWithWarning) != string.Empty)
                {
                    if (m_ctrlWithWarning is TextBox)
                    {
                        (m_ctrlWithWarning as TextBox).Text = m_goodValue;
                    }
                    else
                    {
                        (m_ctrlWithWarning as ComboBox).Text = m_goodValue;
                    }
                }
            }
        }

        /// <summary>
        /// The fallback is the current end in the original's format. On success, an empty box
        /// stores positive infinity (unset) and a number is stored. The change and error checks run
        /// whether or not validation passed.
        /// </summary>
        private void txtEndX_Validating(object sender, CancelEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            string format = BaseUtilities.GetFormatString(m_originalAnnotation.CaliperPrecisionType,
                m_originalAnnotation.CaliperPrecisionDigits);
            if (ValidateTextBox(txtBox, m_currentAnnotation.EndDataX.ToString(format), e))
            {
                if (!String.IsNullOrEmpty(txtBox.Text))
                {
                    double newVal = Convert.ToDouble(txtBox.Text);
                    // For a merged annotation whose end is unset, a typed 0 is ignored and the end
                    // stays positive infinity; every other case stores the new value.
                    if (!m_currentAnnotation.IsMergedAnnotation || newVal != 0 || 
                        m_currentAnnotation.EndDataX != double.PositiveInfinity)
                    {
                        m_currentAnnotation.EndDataX = newVal;
                    }
                }
                else
                {
                    m_currentAnnotation.EndDataX = double.PositiveInfinity;
                }
                
            }
            CheckForChangesAndSetIcon();
            CheckForErrorsAndSetIcons();
        }

        /// <summary>
        /// Works the same way as txtEndX_Validating, but for the start position.
        /// </summary>
        private void txtStartX_Validating(object sender, CancelEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            string format = BaseUtilities.GetFormatString(m_originalAnnotation.CaliperPrecisionType,
                m_originalAnnotation.CaliperPrecisionDigits);
            if (ValidateTextBox(txtBox, m_currentAnnotation.StartDataX.ToString(format), e))
            {
                if (!String.IsNullOrEmpty(txtBox.Text))
                {
                    double newVal = Convert.ToDouble(txtBox.Text);
                    // For a merged annotation whose start is unset, a typed 0 is ignored and the
                    // start stays positive infinity.
                    if (!m_currentAnnotation.IsMergedAnnotation || newVal != 0 || 
                        m_currentAnnotation.StartDataX != double.PositiveInfinity)
                    {
                        m_currentAnnotation.StartDataX = Convert.ToDouble(txtBox.Text); 
                    }
                }
                else
                {
                    m_currentAnnotation.StartDataX = double.PositiveInfinity;
                }
                
            }
            CheckForChangesAndSetIcon();
            CheckForErrorsAndSetIcons();
        }

        /// <summary>
        /// OK goes ahead only while m_errorMessage is empty, that is, when the last check found
        /// start not greater than end.
        /// </summary>
        protected override bool VContinueOKButtonPress()
        {
            if (string.Compare(string.Empty, m_errorMessage) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region IUIParamAnnotationControl Members

        /// <summary>
        /// The setter casts with as, so an annotation that is not a DeltaMassCaliper is stored as
        /// null.
        /// </summary>
        public IAnnotation CurrentAnnotation
        {
            get
            {
                return m_currentAnnotation;
            }
            set
            {
                m_currentAnnotation = value as DeltaMassCaliper;
            }
        }

        /// <summary>
        /// Held for the host and not used by any other member here.
        /// </summary>
        public DataUnit XDataUnit
        {
            get
            {
                return m_xDataUnit;
            }
            set
            {
                m_xDataUnit = value;
            }
        }

        /// <summary>
        /// Read-only view of the message that also controls the OK press.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_errorMessage; }
        }

        /// <summary>
        /// Cast with as like CurrentAnnotation; PopulateUIControl and every check read this
        /// annotation without a null check.
        /// </summary>
        public IAnnotation OriginalAnnotation
        {
            get
            {
                return m_originalAnnotation;
            }
            set
            {
                m_originalAnnotation = value as DeltaMassCaliper;
            }
        }

        #endregion
    }
}
