/*
 * Edits a text annotation's text, colour, font style, font size and orientation in a Windows Forms
 * panel. The caller assigns OriginalAnnotation, CurrentAnnotation and XDataUnit, then calls
 * InitializeControl, which fills the controls from the original annotation while the edit handlers
 * are detached and reattaches them afterwards. Each edit writes into the current annotation,
 * compares every field with the original to set or clear change icons, and checks again that the
 * text is not blank. Invalid numeric input gets a warning icon, and a timer writes the last good
 * value back. The OK button is allowed only when the text check passes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  public partial class TextAnnotationPropertiesControl : BaseUIParamControl,
    IUIParamAnnotationControl
  {
    /// <summary>
    /// Colour picker built in code by PopulateComboBoxes, not by the designer, and placed inside
    /// the properties group box.
    /// </summary>
    ColorComboBox m_ComboColor;
    /// <summary>
    /// Baseline for the change icons. It is only read here, never edited. It is null when the
    /// assigned annotation is not a TextAnnotation.
    /// </summary>
    TextAnnotation m_originalAnnotation;
    /// <summary>
    /// Receives every edit the user makes. The size estimate in CalculateHeightAndWidth is also
    /// written back into it.
    /// </summary>
    TextAnnotation m_currentAnnotation;
    /// <summary>
    /// Control that currently shows a warning. m_Timer_Tick writes m_goodValue back into it.
    /// </summary>
    Control m_ctrlWithWarning;
    string m_goodValue;
    DataUnit m_xDataUnit;
    /// <summary>
    /// Turns the colour name chosen in m_ComboColor into a Color value.
    /// </summary>
    ColorConverter m_convertor = new ColorConverter();
    /// <summary>
    /// Returned by ErrorMessage. ValidateText sets it, and it is empty while the text is valid.
    /// </summary>
    string m_errorMessage = string.Empty;

    #region Constructor
    public TextAnnotationPropertiesControl()
    {
      InitializeComponent();
      // No control has a pending warning yet.
      m_ctrlWithWarning = null;
    }
    #endregion
    #region Public Interfaces
    /// <summary>
    /// Requires OriginalAnnotation and CurrentAnnotation to be set first, because PopulateUIControl
    /// reads the original annotation directly. The same annotations are then passed to the embedded
    /// type control as GenericAnnotation.
    /// </summary>
    public void InitializeControl()
    {
      PopulateUIControl();
      this.annotationTypeControl1.OriginalAnnotation = this.OriginalAnnotation as GenericAnnotation;
      this.annotationTypeControl1.CurrentAnnotation = this.CurrentAnnotation as GenericAnnotation;
      this.annotationTypeControl1.XDataUnit = XDataUnit;
      this.annotationTypeControl1.InitializeControl();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// populate UI controls
    /// </summary>
    private void PopulateUIControl()
    {
      //temporarily disable the event handlers on the EditBox
      DisableEventHandlers();

      //Populate drop down controls
      PopulateComboBoxes();

      //Populate Text Control
      this.txtText.Text = m_originalAnnotation.Text;
      // Runs while the handlers are detached, so an original annotation with blank text shows the
      // error icon as soon as the panel opens.
      ValidateText();
      
      //Populate Orientation
      this.cmbOrientation.SelectedItem = m_originalAnnotation.AnnotationOrientation;

      //Populate FontStyle
      this.cmbFontStyle.SelectedItem = m_originalAnnotation.FontStyle;

      //Populate FontSize
      if (m_originalAnnotation.FontSize == float.MaxValue)
      {
          // float.MaxValue is treated as "no font size" and shown as an empty box.
          // cmbFontSize_Validating and CheckForChangesAndSetIcon treat the same value the same
          // way.
          this.cmbFontSize.Text = string.Empty;
      }
      else
      {
        this.cmbFontSize.Text = m_originalAnnotation.FontSize.ToString();        
      }
      
      //enable the event handlers on the EditBox
      EnableEventHandlers();
    }

    /// <summary>
    /// Appends items without clearing them first, and creates a new colour combo on each call.
    /// </summary>
    private void PopulateComboBoxes()
    {
      //This is a special type of combo box only used for colors
      m_ComboColor = new ColorComboBox();
      // Fixed pixel position and size inside the group box. Setting Parent adds the combo to the
      // group box's controls.
      m_ComboColor.Location = new System.Drawing.Point(110, 102);
      m_ComboColor.Parent = this.m_grpBoxProperties;
      m_ComboColor.Size = new System.Drawing.Size(121, 21);
      m_ComboColor.TabIndex = 5;
      // Matches the colour by its Name, for example "Red". FindString returns -1 when no item
      // matches, which leaves nothing selected.
      m_ComboColor.SelectedIndex = m_ComboColor.FindString(this.m_originalAnnotation.TextColor.Name);

      //Add text fonts
      this.cmbFontStyle.Items.Add(FontStyle.Regular);
      this.cmbFontStyle.Items.Add(FontStyle.Italic);
      this.cmbFontStyle.Items.Add(FontStyle.Bold);
      // Bold and Italic combined form one flags value, so they appear as a single entry.
      this.cmbFontStyle.Items.Add(FontStyle.Italic | FontStyle.Bold);
      // Selects an entry only when the annotation's style equals one of the four values above. Any
      // other combination leaves the list without a selection.
      this.cmbFontStyle.SelectedItem = this.m_originalAnnotation.FontStyle;

      //Add the orientation types
      {
        // The items are display strings, not enum values. cmbOrientation_SelectedIndexChanged maps
        // the strings "0", "90" and "-90" back to orientations, so GetEnumString must produce
        // exactly those strings.
        Array arrOrientationTypes = Enum.GetValues(typeof(Orientation));
        foreach (Orientation type in arrOrientationTypes)
        {
          //Exclude Undefined
          if (type != Orientation.Undefined)
            this.cmbOrientation.Items.Add(BaseUtilities.GetEnumString(type, true));
        }

        //set the orientation type, since we can't set selected item here because it's an enum.
        if (this.m_originalAnnotation.AnnotationOrientation != Orientation.Undefined)
        {
          // Selected by string because the items were added as strings.
          this.cmbOrientation.SelectedItem = BaseUtilities.GetEnumString(this.m_originalAnnotation.AnnotationOrientation, true);
        }
        else
        {
          this.cmbOrientation.SelectedItem = null;
        }
      }

      //Add font sizes 8-72
      for(int i=8; i <= 72; i+=2)
      {
        // Adds the boxed ints 8, 10, ..., 72, which is 33 entries.
        this.cmbFontSize.Items.Add(i);
      }

      //select the appropriate font size
      if (this.cmbFontSize.Items.Contains(m_originalAnnotation.FontSize))
      {
        this.cmbFontSize.SelectedItem = m_originalAnnotation.FontSize.ToString(); 
      }
      else
      {
        // For a size outside the list, for example 11, the number is written into the editable
        // text of the combo instead.
        this.cmbFontSize.SelectedText = m_originalAnnotation.FontSize.ToString();
      }
      
    }

    /// <summary>
    /// Each call subscribes every handler once more. It must be paired with DisableEventHandlers so
    /// handlers do not run twice.
    /// </summary>
    private void EnableEventHandlers()
    {
      //enable the event handlers on the EditBox
      this.txtText.Validating += new CancelEventHandler(txtText_Validating);
      this.txtText.KeyPress += new KeyPressEventHandler(OnTxtBoxKeyPress);

      this.cmbOrientation.SelectedIndexChanged += new EventHandler(cmbOrientation_SelectedIndexChanged);
      this.cmbFontSize.SelectedIndexChanged += new EventHandler(cmbFontSize_SelectedIndexChanged);
      this.cmbFontStyle.SelectedIndexChanged += new EventHandler(cmbFontStyle_SelectedIndexChanged);

      this.cmbFontSize.Validating += new CancelEventHandler(cmbFontSize_Validating);
      this.cmbFontSize.KeyPress += new KeyPressEventHandler(cmbFontSize_KeyPress);

      this.m_ComboColor.SelectedIndexChanged += new EventHandler(m_ComboColor_SelectedIndexChanged);
      this.m_Timer.Tick += new EventHandler(m_Timer_Tick);
      this.txtText.KeyDown += new KeyEventHandler(txtText_KeyDown);
    }

    /// <summary>
    /// Alt+Enter appends a line break at the end of the text, not at the caret, and moves the caret
    /// to the end. Plain Enter is not handled here.
    /// </summary>
    void txtText_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Alt && (e.KeyCode == Keys.Enter))
      {
        this.txtText.Text += Environment.NewLine;
        this.txtText.SelectionStart = this.txtText.TextLength;
        e.Handled = true;
      }
    }

    /// <summary>
    /// Removing a delegate made from the same method and instance unsubscribes the one added
    /// earlier. This lets controls be filled in code without the edit handlers writing into the
    /// annotation.
    /// </summary>
    private void DisableEventHandlers()
    {
      //disable the event handlers on the EditBox
      this.txtText.Validating -= new CancelEventHandler(txtText_Validating);
      this.txtText.KeyPress -= new KeyPressEventHandler(OnTxtBoxKeyPress);

      this.cmbOrientation.SelectedIndexChanged -= new EventHandler(cmbOrientation_SelectedIndexChanged);
      this.cmbFontSize.SelectedIndexChanged -= new EventHandler(cmbFontSize_SelectedIndexChanged);
      this.cmbFontSize.KeyPress -= new KeyPressEventHandler(cmbFontSize_KeyPress);
      this.cmbFontStyle.SelectedIndexChanged -= new EventHandler(cmbFontStyle_SelectedIndexChanged);

      this.m_Timer.Tick -= new EventHandler(m_Timer_Tick);
      this.txtText.KeyDown -= new KeyEventHandler(txtText_KeyDown);
    }

    /// <summary>
    /// Estimates the body size from character counts, not from measured text. Example: text
    /// "ab\r\ncde" with font size 10 gives 2 lines and maxChars 3, so BodyH = (10+3)*(2+1) = 39 and
    /// BodyW = 10*3 = 30.
    /// </summary>
    private void CalculateHeightAndWidth()
    {
      /// This is the algortithm to calculate width and height.
      /// 1 count the number of lines (n_lines)
      /// 2 find the max char in each lines ( n_c)
      /// 3 mheight =  (FontSize + 3) * (n_lines+1) 
      ///   mwidth = FontSize * n_c

      string strText = this.m_currentAnnotation.Text;

      // Splits on each newline character separately and drops empty entries, so "\r\n" does not
      // create blank pieces and blank lines are not counted.
      string[] lines = strText.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

      Font font1 = new Font("Arial", m_currentAnnotation.FontSize, m_currentAnnotation.FontStyle);

      int maxChars = 0;
      // No lines means the text is empty or contains only newline characters. In that case the
      // height is one font size and the width uses the raw length, newline characters included.
      if (lines.Length > 0)
      {
         //Find the maximum characters
          for (int i = 0; i < lines.Length; i++)
          {
               int length = lines[i].Length;
               if (maxChars < length)
               {
                 maxChars = length;
               }
          }
          // The extra +1 line adds a line of height beyond the text itself.
          m_currentAnnotation.BodyH = (m_currentAnnotation.FontSize + 3) * (lines.Length+1);
          m_currentAnnotation.BodyW = Convert.ToDouble((m_currentAnnotation.FontSize * maxChars));
      }
      else
      {
          m_currentAnnotation.BodyH = m_currentAnnotation.FontSize;
          m_currentAnnotation.BodyW = Convert.ToDouble((m_currentAnnotation.FontSize * strText.Length));
      }
    }
    /// <summary>
    /// Validates text is not blank and sets returns validation value.
    /// Sets error provider if validation fails.
    /// </summary>
    private bool ValidateText()
    {
      // Merged annotations skip the blank check and always pass.
      if (m_originalAnnotation.IsMergedAnnotation == false)
      {
          if (string.IsNullOrEmpty(this.txtText.Text))
          {
              // Clears the change icon so that only the error icon shows on the box.
              m_ChangeProvider.SetError(this.txtText, string.Empty);
              m_errorMessage = Properties.Resources.FieldNotBlank;
              m_ErrorProvider.SetError(this.txtText, Properties.Resources.FieldNotBlank);
              return false;

          }
          else
          {
              m_ErrorProvider.SetError(this.txtText, string.Empty);
              m_errorMessage = string.Empty;
              return true;
          }
      }
      else
      {
          //Don't validate merged annotations, assume they are always valid
          this.m_ErrorProvider.SetError(this.txtText, string.Empty);
          this.m_errorMessage = string.Empty;
          return true;
      }
    }

    /// <summary>
    /// Returns true when the text parses as a double. Otherwise it shows a warning, writes back the
    /// last good value, starts the timer that restores it and cancels the focus change.
    /// </summary>
    private bool ValidateTextBox(object sender, string lastGoodValueString, CancelEventArgs e)
    {
          TextBox txtBox = sender as TextBox;
          // A previous value of "Infinity" is treated as no previous value, so an empty box counts
          // as unchanged.
          if (string.Compare(lastGoodValueString, "Infinity") == 0)
          {
             lastGoodValueString = string.Empty;
          }

          if (!txtBox.Enabled)
              m_WarningProvider.SetError(txtBox, string.Empty);

          string txtBoxString = txtBox.Text;

          try
          {
              // When the value is unchanged, UIControlUtilities.HandleWarnings decides the result,
              // and a false return cancels leaving the box.
              if (txtBoxString == lastGoodValueString)
              {
                  if (!UIControlUtilities.HandleWarnings(m_Timer, this.m_WarningProvider, txtBox))
                  {
                      e.Cancel = true;
                      return false;
                  }
              }

              if (string.IsNullOrEmpty(txtBox.Text))
              {
                  string text = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, "0");
                  m_WarningProvider.SetError(txtBox, text);

                  m_ctrlWithWarning = txtBox;
                  m_goodValue = lastGoodValueString;
                  txtBox.Text = m_goodValue;
                  m_Timer.Enabled = true;
                  m_Timer.Start();
                  e.Cancel = true;
                  return false;
              }

              // Parsing is the only check made here. The result is discarded, and text that is not
              // a number goes to the FormatException handler.
              Convert.ToDouble(txtBox.Text);
              m_WarningProvider.SetError(txtBox, string.Empty);
              return true;
          }
          catch (FormatException)
          {
              string text = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, "0");
              m_WarningProvider.SetError(txtBox, text);
              txtBox.Text = lastGoodValueString;
              m_Timer.Enabled = true;
              m_Timer.Start();
              this.m_ctrlWithWarning = txtBox;
              this.m_goodValue = lastGoodValueString;
              e.Cancel = true;
              return false;
          }
                 
    }

    /// <summary>
    /// Clears only the warning icon. Change and error icons stay as they are.
    /// </summary>
    private void ClearIcons(TextBox txtBox)
    {
      m_WarningProvider.SetError(txtBox, string.Empty);
    }

    /// <summary>
    /// Checkts all fields for any changes and updates the icons appropriately
    /// </summary>
    private void CheckForChangesAndSetIcon()
    {
      // Checks each field on its own, so one call can set icons on some controls and clear them on
      // others.
      string tooltip = string.Empty;
      if (string.Compare(m_originalAnnotation.Text, m_currentAnnotation.Text) != 0)
      {
        // An empty original text is shown as the Empty resource string in the tooltip.
        if (string.IsNullOrEmpty(m_originalAnnotation.Text))
        {
          tooltip = string.Format(Properties.Resources.ValueChangedOriginalValue_0, Properties.Resources.Empty);
        }
        else
        {
          tooltip = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.Text);
        }
        this.m_ChangeProvider.SetError(this.txtText, tooltip);
      }
      else
      {
        ClearIcons(txtText);
      }

      if (m_originalAnnotation.AnnotationOrientation != m_currentAnnotation.AnnotationOrientation)
      {
        tooltip = string.Format(Properties.Resources.ValueChangedOriginalValue_0, 
          BaseUtilities.GetEnumString(m_originalAnnotation.AnnotationOrientation, true));
        this.m_ChangeProvider.SetError(this.cmbOrientation, tooltip);
      }
      else
      {
        this.m_ChangeProvider.SetError(this.cmbOrientation, string.Empty);
      }

      // Exact float comparison. float.MaxValue in the original is reported as Empty.
      if (m_originalAnnotation.FontSize != m_currentAnnotation.FontSize)
      {
          if (m_originalAnnotation.FontSize == float.MaxValue)
          {
              tooltip = string.Format(Properties.Resources.ValueChangedOriginalValue_0, Properties.Resources.Empty);
          }
          else
          {
              tooltip = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.FontSize.ToString());
          }

          this.m_ChangeProvider.SetError(this.cmbFontSize, tooltip);
      }
      else
      {
        this.m_ChangeProvider.SetError(this.cmbFontSize, string.Empty);
      }

      if (m_originalAnnotation.FontStyle != m_currentAnnotation.FontStyle)
      {
        tooltip = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.FontStyle.ToString());
        this.m_ChangeProvider.SetError(this.cmbFontStyle, tooltip);
      }
      else
      {
        this.m_ChangeProvider.SetError(this.cmbFontStyle, string.Empty);
      }

      if (m_originalAnnotation.TextColor != m_currentAnnotation.TextColor)
      {
        tooltip = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.TextColor.ToString(), true);
        this.m_ChangeProvider.SetError(this.m_ComboColor, tooltip);
      }
      else
      {
        this.m_ChangeProvider.SetError(this.m_ComboColor, string.Empty);
      }

      if (m_originalAnnotation.FontStyle != m_currentAnnotation.FontStyle)
      {
        tooltip = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.FontStyle.ToString(), true);
        this.m_ChangeProvider.SetError(this.cmbFontStyle, tooltip);
      }
      else
      {
        this.m_ChangeProvider.SetError(this.cmbFontStyle, string.Empty);
      }
    }
    #endregion

    #region Event Handlers
    private void m_ComboColor_SelectedIndexChanged(object sender, EventArgs e)
    {
       // The selected item's string must be a colour name that ColorConverter recognises, for
       // example "Red".
       m_currentAnnotation.TextColor = (Color)m_convertor.ConvertFromString(m_ComboColor.SelectedItem.ToString()); 

       CheckForChangesAndSetIcon();
       ValidateText();
    }

    private void cmbFontStyle_SelectedIndexChanged(object sender, EventArgs e)
    {
      // A combined entry turns into a string such as "Bold, Italic", which Enum.Parse accepts for
      // flags.
      m_currentAnnotation.FontStyle = (FontStyle)Enum.Parse(typeof(FontStyle),this.cmbFontStyle.SelectedItem.ToString());

      CheckForChangesAndSetIcon();
      ValidateText();
    }

    /// <summary>
    /// An empty box is allowed only for merged annotations. A positive number is stored as the font
    /// size. Anything else gets a warning, the timer is started, and the focus change is cancelled.
    /// </summary>
    private void cmbFontSize_Validating(object sender, CancelEventArgs e)
    {
      
      string txtBoxString = this.cmbFontSize.Text;

      // The current size as text is the value the timer restores. The float.MaxValue sentinel is
      // mapped to empty so it matches an empty box.
      string lastGoodValueString = m_currentAnnotation.FontSize.ToString();
      if (string.Compare(lastGoodValueString, float.MaxValue.ToString()) == 0)
      {
          lastGoodValueString = string.Empty;
      }

      try
      {
          if (txtBoxString == lastGoodValueString)
          {
              if (!UIControlUtilities.HandleWarnings(m_Timer, this.m_WarningProvider, cmbFontSize))
              {
                  e.Cancel = true;
              }
          }

          if (string.IsNullOrEmpty(this.cmbFontSize.Text))
          {
              if (m_originalAnnotation.IsMergedAnnotation == false)
              {
                  string text = string.Format(Properties.Resources.mesg_InvalidValue, this.cmbFontSize.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, "0");
                  m_WarningProvider.SetError(this.cmbFontSize, text);

                  m_ctrlWithWarning = cmbFontSize;
                  m_goodValue = lastGoodValueString;
                  m_Timer.Enabled = true;
                  m_Timer.Start();
                  e.Cancel = true;
              }
              else
              {
                  this.m_WarningProvider.SetError(this.cmbFontSize, string.Empty);
              }
          }
          else
          {
              if (Convert.ToDouble(this.cmbFontSize.Text) <= 0)
                  throw new FormatException();
              // For example, "12.5" is stored as 12.5f.
              this.m_currentAnnotation.FontSize = float.Parse(this.cmbFontSize.Text);
              m_WarningProvider.SetError(cmbFontSize, string.Empty);
          }

          // Also runs after the empty-box warning, so change icons stay current even when leaving
          // the box is cancelled.
          CheckForChangesAndSetIcon();
          ValidateText();
      }
      catch (FormatException)
      {
          string text = string.Format(Properties.Resources.mesg_InvalidValue, this.cmbFontSize.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, "0");
          m_WarningProvider.SetError(this.cmbFontSize, text);
          m_Timer.Enabled = true;
          m_Timer.Start();
          this.m_ctrlWithWarning = cmbFontSize;
          this.m_goodValue = lastGoodValueString;
          e.Cancel = true;
      }
    }

    /// <summary>
    /// Copies the text into the annotation only when the box loses focus. The size is recalculated
    /// only for text that is not blank.
    /// </summary>
    private void txtText_Validating(object sender, CancelEventArgs e)
    {
      //Update current annotation to reflect changes
      this.m_currentAnnotation.Text = (sender as TextBox).Text;
      ValidateText();

      //Calc the width and height on text changed.
      if (!string.IsNullOrEmpty(this.m_currentAnnotation.Text))
      {
        CalculateHeightAndWidth();
      }
      CheckForChangesAndSetIcon();
    }

    private void OnTxtBoxKeyPress(object sender, KeyPressEventArgs e)
    {
      ClearIcons(sender as TextBox);
      ValidateText();
    }

    /// <summary>
    /// Stores the Y coordinate only when ValidateTextBox accepts the text. Otherwise the annotation
    /// keeps its value.
    /// </summary>
    private void txtY_Validating(object sender, CancelEventArgs e)
    {   
      TextBox txtBox = sender as TextBox;
      if (ValidateTextBox(txtBox, m_currentAnnotation.BodyYDC.ToString(), e))
      {
        m_currentAnnotation.BodyYDC = Convert.ToDouble(txtBox.Text);
      }

      CheckForChangesAndSetIcon();
      ValidateText();
    }

    /// <summary>
    /// Stores the X coordinate only when ValidateTextBox accepts the text. Otherwise the annotation
    /// keeps its value.
    /// </summary>
    private void txtX_Validating(object sender, CancelEventArgs e)
    {
      TextBox txtBox = sender as TextBox;
      if (ValidateTextBox(txtBox, m_currentAnnotation.BodyXDC.ToString(), e))
      {
            m_currentAnnotation.BodyXDC = Convert.ToDouble(txtBox.Text);
      }

      CheckForChangesAndSetIcon();
      ValidateText();
    }

    /// <summary>
    /// Reads the combo's Text, for example "24" for a chosen list item, then recalculates the body
    /// size for the new font size.
    /// </summary>
    private void cmbFontSize_SelectedIndexChanged(object sender, EventArgs e)
    {
      m_currentAnnotation.FontSize = float.Parse(this.cmbFontSize.Text);    

      //Calc the width and height on text changed.
      CalculateHeightAndWidth();

      CheckForChangesAndSetIcon();
      ValidateText();
    }

    private void cmbFontSize_KeyPress(object sender, EventArgs e)
    {
       // Clears every icon and the tooltip on the font size combo while the user types.
       UIControlUtilities.ClearIcons(sender as Control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,m_ToolTip);
       ValidateText();
    }

    /// <summary>
    /// Maps the display strings back to orientations. Any other string leaves the current
    /// orientation unchanged.
    /// </summary>
    private void cmbOrientation_SelectedIndexChanged(object sender, EventArgs e)
    {
      switch (cmbOrientation.SelectedItem.ToString())
      {
          case "0":
              this.m_currentAnnotation.AnnotationOrientation = Orientation.Normal;
              break;

          case "90":
              this.m_currentAnnotation.AnnotationOrientation = Orientation.Vertical;
              break;

          case "-90":
              this.m_currentAnnotation.AnnotationOrientation = Orientation.Normal_Reversed;
              break;
      }

      CheckForChangesAndSetIcon();

      ValidateText();
    }
    #endregion
    #region Timer Event Handlers
    private void m_Timer_Tick(object sender, EventArgs e)
    {
      // After the shared timer handling, a warning that is still shown means the control gets its
      // last good value back.
      UIControlUtilities.HandleTimerEvent(m_Timer);  
      if (m_ctrlWithWarning != null)
      {
        if (m_WarningProvider.GetError(m_ctrlWithWarning) != string.Empty)
        {
          // In the shown code the control with a warning is either a TextBox or cmbFontSize, so
          // the ComboBox branch covers the font size box.
          if (m_ctrlWithWarning is TextBox)
            (m_ctrlWithWarning as TextBox).Text = m_goodValue;
          else
            (m_ctrlWithWarning as ComboBox).Text = m_goodValue;
        }
      }
    }

    #endregion

    #region Properties
    #region IUIParamAnnotationControl Members

    /// <summary>
    /// Uses an "as" cast, so an annotation that is not a TextAnnotation is stored as null.
    /// </summary>
    public IAnnotation CurrentAnnotation
    {
      get { return m_currentAnnotation; }
      set { m_currentAnnotation = value as TextAnnotation; }
    }

    /// <summary>
    /// Reflects the most recent ValidateText call.
    /// </summary>
    public string ErrorMessage
    {
      get { return m_errorMessage; }
    }

    public IAnnotation OriginalAnnotation
    {
      get { return m_originalAnnotation; }
      set { m_originalAnnotation = value as TextAnnotation; }
    }

    public DataUnit XDataUnit
    {
      get { return m_xDataUnit; }
      set { m_xDataUnit = value; }
    }

    #endregion
    #endregion
    /// <summary>
    /// Only the text check gates the OK button. Font size and coordinates are not checked again
    /// here.
    /// </summary>
    protected override bool VContinueOKButtonPress()
    {
      return ValidateText();
    }
  }
}
