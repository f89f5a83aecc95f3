/*
 * Edits how one annotation is placed on a plot: anchored at a body position with an optional
 * pointer, or floating at relative percentages. The caller sets OriginalAnnotation,
 * CurrentAnnotation and XDataUnit and then calls InitializeControl, which fills the widgets from
 * the original annotation while event handlers are detached. Each user edit writes into the
 * current annotation and then runs CheckForChangesAndSetIcon, which compares the two annotations
 * and marks every differing control with the original value. Numeric boxes pass through
 * ValidateTextBox, which can reject input, restore the last accepted text and start a warning
 * timer. Double.PositiveInfinity stands for an empty numeric field throughout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Keeps two annotation references. The original is the baseline used to fill the widgets and to
  /// word the change messages. The current one is the copy that every handler writes into. Both
  /// must be set before InitializeControl or any event fires, because neither is null-checked.
  /// </summary>
  public class AnnotationTypeControl : BaseUIParamControl, IUIParamAnnotationControl
  {
    /// <summary>
    /// Baseline annotation. It is read to populate the controls and compared against, and this
    /// class never writes to it.
    /// </summary>
    GenericAnnotation m_originalAnnotation  = null;
    /// <summary>
    /// Annotation that receives every accepted edit from the handlers below.
    /// </summary>
    GenericAnnotation m_currentAnnotation   = null;
    /// <summary>
    /// Created in the constructor rather than in InitializeComponent, as are the pattern and weight
    /// combos.
    /// </summary>
    ColorComboBox m_ComboColor;
    /// <summary>
    /// Turns the color combo's item text back into a Color in m_ComboColor_SelectedIndexChanged.
    /// </summary>
    System.Drawing.ColorConverter m_convertor;
    PatternComboBox m_ComboPattern;
    LineWeightComboBox m_ComboWeight;
    /// <summary>
    /// Unit whose abbreviated, lower-case name PopulateUIControl writes into the X unit labels.
    /// </summary>
    private DataUnit m_xDataUnit;

    /// <summary>
    /// Component container disposed by Dispose when it is non-null.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox grpBoxAnnotationType;
    private System.Windows.Forms.TextBox txtRelativeY;
    private System.Windows.Forms.Label lblRelativeY;
    private System.Windows.Forms.TextBox txtRelativeX;
    private System.Windows.Forms.Label lblRelativeX;
    private System.Windows.Forms.Label lblUpperFloating;
    private System.Windows.Forms.RadioButton radioBtnFloating;
    private System.Windows.Forms.GroupBox grpBoxPointerProperties;
    private System.Windows.Forms.TextBox txtPtrY;
    private System.Windows.Forms.Label lblPtrY;
    private System.Windows.Forms.TextBox txtPtrX;
    private System.Windows.Forms.Label lblPtrX;
    private System.Windows.Forms.ComboBox cmdPointerHead;
    private System.Windows.Forms.Label lblPointerLocation;
    private System.Windows.Forms.Label lblHead;
    private System.Windows.Forms.CheckBox chkBoxShowPointer;
    private System.Windows.Forms.TextBox txtY;
    private System.Windows.Forms.Label lblY;
    private System.Windows.Forms.TextBox txtX;
    private System.Windows.Forms.Label lblX;
    private System.Windows.Forms.Label lblUpperCorner;
    private System.Windows.Forms.RadioButton radioBtnAnchored;
    private System.Windows.Forms.Label lblYUnit;
    private System.Windows.Forms.Label lblXUnit;
    private System.Windows.Forms.Label lblPtrYUnit;
    private System.Windows.Forms.Label lblPtrXUnit;
    private System.Windows.Forms.Label lblPointerColor;
    private System.Windows.Forms.Label m_lblRelativeUnits;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;

    public AnnotationTypeControl()
    {
      // Must run first: the three combos below are parented to grpBoxPointerProperties, which
      // InitializeComponent creates.
      InitializeComponent();
      m_convertor = new System.Drawing.ColorConverter();
      //
      // m_combocolor
      //
      m_ComboColor = new ColorComboBox();
      // Coordinates are relative to the pointer properties group, because setting Parent adds the
      // combo to that group's Controls.
      m_ComboColor.Location = new System.Drawing.Point(79, 21);
      m_ComboColor.Parent = grpBoxPointerProperties;
      m_ComboColor.Size = new System.Drawing.Size(121, 21);
      // Tab indexes 1 to 3 order the three combos within the pointer group.
      m_ComboColor.TabIndex = 1;
      //
      // m_combopattern
      //
      m_ComboPattern = new PatternComboBox();
      m_ComboPattern.Location = new System.Drawing.Point(78, 48);
      m_ComboPattern.Parent = grpBoxPointerProperties;
      m_ComboPattern.Size = new System.Drawing.Size(121, 21);
      m_ComboPattern.TabIndex = 2;
      //
      // m_comboweight
      //
      m_ComboWeight = new LineWeightComboBox();
      m_ComboWeight.Location = new System.Drawing.Point(79, 75);
      m_ComboWeight.Parent = grpBoxPointerProperties;
      m_ComboWeight.Size = new System.Drawing.Size(121, 21);
      m_ComboWeight.TabIndex = 3;
    }

    #region IAnnotationControl Members
    /// <summary>
    /// Gets or sets the current annotation.
    /// </summary>
    /// <value>The current annotation.</value>
    public IAnnotation CurrentAnnotation
    {
      get
      {
        return m_currentAnnotation;
      }
      set
      {
        // The 'as' cast stores null for any IAnnotation that is not a GenericAnnotation.
        m_currentAnnotation = value as GenericAnnotation;
      }
    }

    /// <summary>
    /// Gets or sets the original annotation.
    /// </summary>
    /// <value>The original annotation.</value>
    public IAnnotation OriginalAnnotation
    {
      get
      {
        return m_originalAnnotation;
      }
      set
      {
        // Same 'as' cast as CurrentAnnotation: a non-GenericAnnotation value is stored as null.
        m_originalAnnotation = value as GenericAnnotation;
      }
    }

    /// <summary>
    /// Gets or sets the X data unit.
    /// </summary>
    /// <value>The X data unit.</value>
    public DataUnit XDataUnit { get => m_xDataUnit ; set => m_xDataUnit = value ; }

    /// <summary>
    /// The panel's error (empty when its values are valid): the message its error icons show.
    /// </summary>
    public string ErrorMessage => ((IIndicatorIcon)this).ErrorMessage;
    #endregion

    /// <summary>
    /// Gets the change message.
    /// </summary>
    /// <param name="control">The control.</param>
    /// <returns></returns>
    public string GetChangeMessage(Control control)
    {
      // Returns the change icon text that CheckForChangesAndSetIcon last set on the control; that
      // text is empty while the control matches the original.
      return m_ChangeProvider.GetError(control);
    }

    #region PriavteMethods
    /// <summary>
    /// Checks for changes and set icon.
    /// </summary>
    public void CheckForChangesAndSetIcon()
    {
      // Compares the original and current annotations field by field. It puts a change icon whose
      // text names the original value on each control that differs, and clears the icon on
      // controls that match or belong to the mode not in use. The single message variable is
      // reused for every field, so each branch assigns it before calling SetError.
      string message = string.Empty;

      #region AnnotationType
      if (m_originalAnnotation.Type != m_currentAnnotation.Type)
      {
        message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, (BaseUtilities.GetEnumString(m_originalAnnotation.Type, true)));
        // Only the radio button of the current type carries the icon. For example, original
        // Floating and current Anchored puts the icon on radioBtnAnchored with the Floating
        // display name, and clears radioBtnFloating.
        if (m_currentAnnotation.Type == AnnotationType.Anchored)
        {
          m_ChangeProvider.SetError(radioBtnAnchored, message);
          m_ChangeProvider.SetError(radioBtnFloating, string.Empty);
        }
        else
        {
          m_ChangeProvider.SetError(radioBtnFloating, message);
          m_ChangeProvider.SetError(radioBtnAnchored, string.Empty);
        }
      }
      else
      {
        m_ChangeProvider.SetError(radioBtnFloating, string.Empty);
        m_ChangeProvider.SetError(radioBtnAnchored, string.Empty);
      }

      // The branch follows the current type, so switching modes clears icons left on the other
      // mode's controls by earlier edits.
      if (m_currentAnnotation.Type == AnnotationType.Anchored)
      {
        #region AnchoredAnnotationTypeParameters
        #region BodyX
        if (m_originalAnnotation.BodyXDC != m_currentAnnotation.BodyXDC)
        {
          // An original of PositiveInfinity was an empty field, so the message names
          // Properties.Resources.Empty rather than a number.
          if (m_originalAnnotation.BodyXDC == Double.PositiveInfinity)
          {
            message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, (Properties.Resources.Empty));
          }
          else
          {
            message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.BodyXDC.ToString());
          }
          m_ChangeProvider.SetError(txtX, message);
        }
        else
        {
          m_ChangeProvider.SetError(txtX, string.Empty);
        }
        #endregion

        #region BodyY
        // Same rule as BodyX: an original of PositiveInfinity is reported as the Empty resource.
        if (m_originalAnnotation.BodyYDC != m_currentAnnotation.BodyYDC)
        {
          if (m_originalAnnotation.BodyYDC == Double.PositiveInfinity)
          {
            message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, (Properties.Resources.Empty));
          }
          else
          {
            message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.BodyYDC.ToString());
          }
          m_ChangeProvider.SetError(txtY, message);
        }
        else
        {
          m_ChangeProvider.SetError(txtY, string.Empty);
        }
        #endregion

        #region ShowPointer
        // The resource is chosen from the original checkbox state, so the message says whether the
        // box was originally checked or unchecked.
        if (m_originalAnnotation.AnchoredProperties.ShowPointer != m_currentAnnotation.AnchoredProperties.ShowPointer)
        {
          if (m_originalAnnotation.AnchoredProperties.ShowPointer)
          {
            message = string.Format(Properties.Resources.ValueChangedChecked, m_originalAnnotation.BodyYDC.ToString());
          }
          else
          {
            message = string.Format(Properties.Resources.ValueChangedUnchecked, m_originalAnnotation.BodyYDC.ToString());
          }
          m_ChangeProvider.SetError(chkBoxShowPointer, message);
        }
        else
        {
          m_ChangeProvider.SetError(chkBoxShowPointer, string.Empty);
        }
        #endregion

        #region PointerProperties
        // Pointer details are compared only while the current annotation shows its pointer;
        // otherwise the else branch clears their icons.
        if (m_currentAnnotation.AnchoredProperties.ShowPointer)
        {
          #region Pattern
          // LinePattern values are compared directly; the message shows the original pattern's
          // ToString text.
          if (m_originalAnnotation.AnchoredProperties.LinePattern != m_currentAnnotation.AnchoredProperties.LinePattern)
          {
            message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, (m_originalAnnotation.AnchoredProperties.LinePattern).ToString(), true);
            m_ChangeProvider.SetError(m_ComboPattern, message);
          }
          else
          {
            m_ChangeProvider.SetError(m_ComboPattern, string.Empty);
          }
          #endregion

          #region Weight
          if (m_originalAnnotation.AnchoredProperties.LineWeight != m_currentAnnotation.AnchoredProperties.LineWeight)
          {
            message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.AnchoredProperties.LineWeight.ToString(), true);
            m_ChangeProvider.SetError(m_ComboWeight, message);
          }
          else
          {
            m_ChangeProvider.SetError(m_ComboWeight, string.Empty);
          }
          #endregion

          #region Color
          // Color's == operator compares the name and known-color state as well as the ARGB value,
          // so a named color and an equal unnamed one count as a change.
          if (m_originalAnnotation.AnchoredProperties.PointerColor != m_currentAnnotation.AnchoredProperties.PointerColor)
          {
            message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.AnchoredProperties.PointerColor.ToString(), true);
            m_ChangeProvider.SetError(m_ComboColor, message);
          }
          else
          {
            m_ChangeProvider.SetError(m_ComboColor, string.Empty);
          }
          #endregion

          #region TipX
          // Example: original TipDataX 12.5 and current 15 put an icon on txtPtrX naming 12.5; an
          // original PositiveInfinity names the Empty resource instead.
          if (m_originalAnnotation.AnchoredProperties.TipDataX != m_currentAnnotation.AnchoredProperties.TipDataX)
          {
            if (m_originalAnnotation.AnchoredProperties.TipDataX == Double.PositiveInfinity)
            {
              message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, (Properties.Resources.Empty));
            }
            else
            {
              message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.AnchoredProperties.TipDataX.ToString());
            }
            m_ChangeProvider.SetError(txtPtrX, message);
          }
          else
          {
            m_ChangeProvider.SetError(txtPtrX, string.Empty);
          }
          #endregion

          #region TipY
          if (m_originalAnnotation.AnchoredProperties.TipDataY != m_currentAnnotation.AnchoredProperties.TipDataY)
          {
            if (m_originalAnnotation.AnchoredProperties.TipDataY == Double.PositiveInfinity)
            {
              message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, (Properties.Resources.Empty));
            }
            else
            {
              message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.AnchoredProperties.TipDataY.ToString());
            }
            m_ChangeProvider.SetError(txtPtrY, message);
          }
          else
          {
            m_ChangeProvider.SetError(txtPtrY, string.Empty);
          }
          #endregion

          #region PointerTip
          // The original tip is shown through its enum display string, the same text the pointer
          // head combo lists.
          if (m_originalAnnotation.AnchoredProperties.PointerTip != m_currentAnnotation.AnchoredProperties.PointerTip)
          {
            message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, (BaseUtilities.GetEnumString(m_originalAnnotation.AnchoredProperties.PointerTip, true)));
            m_ChangeProvider.SetError(cmdPointerHead, message);
          }
          else
          {
            m_ChangeProvider.SetError(cmdPointerHead, string.Empty);
          }
          #endregion
        }
        else
        {
          // With the pointer hidden, the icons on the tip coordinate boxes, the head combo and the
          // color combo are cleared.
          m_ChangeProvider.SetError(txtPtrY, string.Empty);
          m_ChangeProvider.SetError(txtPtrX, string.Empty);
          m_ChangeProvider.SetError(cmdPointerHead, string.Empty);
          m_ChangeProvider.SetError(m_ComboColor, string.Empty);
        }
        #endregion
        // Floating-only boxes are cleared so icons set while Floating do not remain after a switch
        // to Anchored.
        m_ChangeProvider.SetError(txtRelativeY, string.Empty);
        m_ChangeProvider.SetError(txtRelativeX, string.Empty);
        #endregion
      }
      else
      {
        #region FloatingAnnotationTypeParameters
        // Anchored-only controls are cleared for the same reason when the current type is not
        // Anchored; this includes a type of None.
        m_ChangeProvider.SetError(txtPtrY, string.Empty);
        m_ChangeProvider.SetError(txtPtrX, string.Empty);
        m_ChangeProvider.SetError(chkBoxShowPointer, string.Empty);
        m_ChangeProvider.SetError(txtX, string.Empty);
        m_ChangeProvider.SetError(txtY, string.Empty);
        m_ChangeProvider.SetError(cmdPointerHead, string.Empty);
        #region Floating Body X
        // Relative percentages follow the same PositiveInfinity-as-empty rule as the anchored
        // coordinates.
        if (m_originalAnnotation.FloatingProperties.RelPercentageX != m_currentAnnotation.FloatingProperties.RelPercentageX)
        {
          if (m_originalAnnotation.FloatingProperties.RelPercentageX == Double.PositiveInfinity)
          {
            message = string.Format( Properties.Resources.ValueChangedOriginalValue_0, ( Properties.Resources.Empty ) );
          }
          else
          {
            message = string.Format( Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.FloatingProperties.RelPercentageX.ToString() );
          }
          m_ChangeProvider.SetError(txtRelativeX, message);
        }
        else
        {
          m_ChangeProvider.SetError(txtRelativeX, string.Empty);
        }
        #endregion

        #region Floating Body Y
        if (m_originalAnnotation.FloatingProperties.RelPercentageY != m_currentAnnotation.FloatingProperties.RelPercentageY)
        {
          if (m_originalAnnotation.FloatingProperties.RelPercentageY == Double.PositiveInfinity)
          {
            message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, (Properties.Resources.Empty));
          }
          else
          {
            message = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.FloatingProperties.RelPercentageY.ToString());
          }
          m_ChangeProvider.SetError(txtRelativeY, message);
        }
        else
        {
          m_ChangeProvider.SetError(txtRelativeY, string.Empty);
        }
        #endregion
        #endregion
      }
      #endregion AnnotationType
    }

    /// <summary>
    /// Validates the text box.
    /// </summary>
    /// <param name="txtBox">The txt box.</param>
    /// <param name="lastGoodValueString">The last good value string.</param>
    /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
    /// <returns></returns>
    public bool ValidateTextBox(TextBox txtBox, string lastGoodValueString, System.ComponentModel.CancelEventArgs e)
    {
      //This is done to eliminate the issue of text value changing from double to string when 
      //dealing with positive infinity
      if (string.Compare(lastGoodValueString, "Infinity") == 0)
      {
        // Mapping "Infinity" to empty matches how PopulateUIControl shows PositiveInfinity as an
        // empty box, so an untouched empty box compares equal to its last good value below.
        lastGoodValueString = string.Empty;
      }

      // The checks run in order: unchanged value, empty text, then parsing and range by control
      // name. Each rejection clears the change icon, sets a warning, restores lastGoodValueString,
      // starts the timer, sets e.Cancel and returns false, which keeps focus in the box. A
      // disabled box only has its warning cleared first and still goes through the checks.
      if (txtBox.Enabled == false)
      {
        m_WarningProvider.SetError(txtBox, string.Empty);
      }
      //if the value is not changed then return valid. We need to check and clear the warning icon on focus change event.
      string currentValue = txtBox.Text;
      // For unchanged text the warning helper decides; a false result cancels. A true result does
      // not return early, so the checks below still run.
      if (currentValue == lastGoodValueString)
      {
        if (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, txtBox) == false)
        {
          e.Cancel = true;
          return false;
        }
      }

      // Empty text is rejected for ordinary annotations but accepted for merged ones. The handlers
      // then store PositiveInfinity for that accepted empty text.
      if (string.IsNullOrEmpty(txtBox.Text))
      {
        if (m_originalAnnotation.IsMergedAnnotation == false)
        {
          string errorMesg = Properties.Resources.Empty_NotValidVal + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 0);
          m_ChangeProvider.SetError(txtBox, string.Empty);
          m_WarningProvider.SetError(txtBox, errorMesg);

          // The restored text can be empty when the last good value was "Infinity", because of the
          // mapping above.
          txtBox.Text = lastGoodValueString;
          m_Timer.Enabled = true;
          m_Timer.Start();
          e.Cancel = true;
          return false;
        }
        else
          return true;
      }

      //Handle X and Y value to check for Null
      if (txtBox.Name == "txtX" || txtBox.Name == "txtY" || txtBox.Name == "txtPtrX" || txtBox.Name == "txtPtrY")
      {
        double result = 0;
        try
        {
          result = Convert.ToDouble(txtBox.Text);
        }
        catch
        {
          string errorMesg = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 0);            
          m_ChangeProvider.SetError(txtBox, string.Empty);
          m_WarningProvider.SetError(txtBox, errorMesg);

          txtBox.Text = lastGoodValueString;
          m_Timer.Enabled = true;
          m_Timer.Start();
          e.Cancel = true;
          return false;
        }

        // Zero is accepted here; only values below zero are rejected.
        if (result < 0)
        {
          string errorMesg = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 0);
          m_ChangeProvider.SetError(txtBox, string.Empty);
          m_WarningProvider.SetError(txtBox, errorMesg);

          txtBox.Text = lastGoodValueString;
          m_Timer.Enabled = true;
          m_Timer.Start();
          e.Cancel = true;
          return false;
        }
      }
      else if (txtBox.Name == "txtRelativeX" || txtBox.Name == "txtRelativeY")
      {
        // Relative boxes accept 0 through 90 inclusive. For example, "45" and "90" pass, while
        // "90.5" and "-1" are rejected by the range test below.
        double result = 0;
        try
        {
          result = Convert.ToDouble(txtBox.Text);
        }
        catch
        {
          string errorMesg = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number, 0, 100);
          m_ChangeProvider.SetError(txtBox, string.Empty);
          m_WarningProvider.SetError(txtBox, errorMesg);

          txtBox.Text = lastGoodValueString;
          m_Timer.Enabled = true;
          m_Timer.Start();
          e.Cancel = true;
          return false;
        }

        if (result < 0 || result > 90)
        {
          string errorMesg = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number, 0, 90);
          m_ChangeProvider.SetError(txtBox, string.Empty);
          m_WarningProvider.SetError(txtBox, errorMesg);

          txtBox.Text = lastGoodValueString;
          m_Timer.Enabled = true;
          m_Timer.Start();
          e.Cancel = true;
          return false;
        }
      }

      // Reached only when every check passed, or when the name matched neither list; in that case
      // no numeric check runs.
      m_WarningProvider.SetError(txtBox, string.Empty);
      return true;
    }

    /// <summary>
    /// Clears the icons.
    /// </summary>
    /// <param name="txtBox">The txt box.</param>
    private void ClearIcons(TextBox txtBox)
    {
      // Clears only the warning icon; the change icon set by CheckForChangesAndSetIcon stays.
      m_WarningProvider.SetError(txtBox, string.Empty);
    }

    /// <summary>
    /// Validates the parameters.
    /// </summary>
    private void ValidateParameters()
    {
      // Clears warnings on the boxes of the mode that is not in use; for a type of None nothing is
      // cleared.
      if (m_currentAnnotation.Type == AnnotationType.Floating)
      {
        ClearIcons(txtX);
        ClearIcons(txtY);
        ClearIcons(txtPtrX);
        ClearIcons(txtPtrY);
      }
      else if (m_currentAnnotation.Type == AnnotationType.Anchored )
      {
        ClearIcons(txtRelativeX);
        ClearIcons(txtRelativeY);
      }
    }

    /// <summary>
    /// Updates the pattern combo contents.
    /// </summary>
    /// <param name="prevLinePatttern">The prev line patttern.</param>
    /// <param name="lineWeight">The line weight.</param>
    private void UpdatePatternComboContents(LinePattern prevLinePatttern, double lineWeight)
    {
      // Removes all five patterns before re-adding, so the list never holds duplicates. A weight
      // of 2 or more leaves Solid as the only choice and selects it. For example, weight 3 gives a
      // one-item list. Lower weights restore all five patterns and reselect prevLinePatttern. Any
      // exception is swallowed, which can leave the list partly rebuilt.
      try
      {
        m_ComboPattern.Remove(LinePattern.Dash);
        m_ComboPattern.Remove(LinePattern.DashDot);
        m_ComboPattern.Remove(LinePattern.DashDotDot);
        m_ComboPattern.Remove(LinePattern.Dot);
        m_ComboPattern.Remove(LinePattern.Solid);

        if (lineWeight >= 2)
        {
          //Min line weight is 2
          m_ComboPattern.Add(LinePattern.Solid);
          m_ComboPattern.SelectedItem = LinePattern.Solid;
        }
        else
        {
          m_ComboPattern.Add(LinePattern.Dash);
          m_ComboPattern.Add(LinePattern.DashDot);
          m_ComboPattern.Add(LinePattern.DashDotDot);
          m_ComboPattern.Add(LinePattern.Dot);
          m_ComboPattern.Add(LinePattern.Solid);
          m_ComboPattern.SelectedItem = prevLinePatttern;
        }
      }
      catch
      {
        return;
      }
    }

    /// <summary>
    /// Updates the weight combo contents.
    /// </summary>
    /// <param name="prevWeight">The prev weight.</param>
    /// <param name="linePattern">The line pattern.</param>
    private void UpdateWeightComboContents(double prevWeight, LinePattern linePattern)
    {
      // Handles weights 1 through 5, since the loop stops before 6. A pattern other than Solid
      // allows only weight 1; Solid allows all five and reselects prevWeight. Together with the
      // pattern rule this keeps thick lines solid: picking Dash cuts the weights to 1, and picking
      // weight 2 cuts the patterns to Solid.
      try
      {
        for (double i = 1; i < 6; i++)
        {
          m_ComboWeight.Remove(i);
        }

        if (linePattern != LinePattern.Solid)
        {
          //Min weight is 1 for non-solid line patterns
          m_ComboWeight.Add(1);
          // The literal is a double, the same type as the weights the loop passes to Add.
          m_ComboWeight.SelectedItem = 1d;
        }
        else
        {
          for (double i = 1; i < 6; i++)
          {
            m_ComboWeight.Add(i);
          }
          m_ComboWeight.SelectedItem = prevWeight;
        }
      }
      catch
      {
        return;
      }
    }

    /// <summary>
    /// Populates the combo boxes.
    /// </summary>
    private void PopulateComboBoxes()
    {
      // Both line combos are built from the original annotation. The pattern list is built first,
      // using the original weight, and the weight list second, using the original pattern.
      UpdatePatternComboContents(m_originalAnnotation.AnchoredProperties.LinePattern, m_originalAnnotation.AnchoredProperties.LineWeight);
      UpdateWeightComboContents(m_originalAnnotation.AnchoredProperties.LineWeight, m_originalAnnotation.AnchoredProperties.LinePattern);

      // The pointer head combo holds display strings, not enum values, and leaves out
      // PointerTip.Stubby; the selection handler maps the text back to the enum.
      Array values = Enum.GetValues(typeof(PointerTip));
      foreach (PointerTip temp in values)
      {
        if (temp != PointerTip.Stubby)
        cmdPointerHead.Items.Add(BaseUtilities.GetEnumString(temp, true));
      }

      // An original Stubby tip has no entry in the list, so nothing is selected.
      if (m_originalAnnotation.AnchoredProperties.PointerTip != PointerTip.Stubby)
      {
        cmdPointerHead.SelectedItem = BaseUtilities.GetEnumString(m_originalAnnotation.AnchoredProperties.PointerTip, true);
      }
      else
      {
        cmdPointerHead.SelectedItem = null;
      }
    }
    #endregion

    /// <summary>
    /// Initializes the control.
    /// </summary>
    public void InitializeControl()
    {
      // OriginalAnnotation, CurrentAnnotation and XDataUnit must be set before this call.
      PopulateUIControl();
    }

    /// <summary>
    /// Enables the disable controls.
    /// </summary>
    /// <param name="annotationType">Type of the annotation.</param>
    private void EnableDisableControls(AnnotationType annotationType)
    {
      // Disables everything and then enables by type, so a type of None leaves every editing
      // control disabled. The pointer group also needs the checkbox checked, so the checkbox state
      // must be set before this call.
      txtX.Enabled = false;
      txtY.Enabled = false;
      chkBoxShowPointer.Enabled = false;
      txtRelativeX.Enabled = false;
      txtRelativeY.Enabled = false;
      grpBoxPointerProperties.Enabled = false;

      if (annotationType == AnnotationType.Anchored)
      {
        txtX.Enabled = true;
        txtY.Enabled = true;
        chkBoxShowPointer.Enabled = true;

        if (chkBoxShowPointer.Checked == true)
        {
          grpBoxPointerProperties.Enabled = true;
        }
      }
      else if (annotationType == AnnotationType.Floating)
      {
        txtRelativeX.Enabled = true;
        txtRelativeY.Enabled = true;
      }
    }

    #region UI Control Methods
    /// <summary>
    /// Populates the UI control.
    /// </summary>
    private void PopulateUIControl()
    {
      // Handlers are detached while values are set programmatically. Otherwise setting Checked,
      // Text or SelectedIndex would fire handlers that write into the current annotation and set
      // icons. They are reattached at the end.
      DisableEventHandlers();

      PopulateComboBoxes();

      // FindString matches the original color's Name; when nothing matches it returns -1, which
      // leaves no color selected.
      m_ComboColor.SelectedIndex = m_ComboColor.FindString(m_originalAnnotation.AnchoredProperties.PointerColor.Name);

      // The same unit text goes to the body X and pointer X labels; no Y unit label is set here.
      string units = BaseUtilities.GetEnumString(m_xDataUnit,DataValueType.Magnitude, StringType.Abbreviated, StringCasing.Lower, true);
      
      lblPtrXUnit.Text = units ;
      lblXUnit.Text = units ;
     
      // Set before EnableDisableControls, which reads Checked to decide whether the pointer group
      // is enabled.
      chkBoxShowPointer.Checked = m_originalAnnotation.AnchoredProperties.ShowPointer;

      EnableDisableControls(m_originalAnnotation.Type);

      if (m_originalAnnotation.Type == AnnotationType.Anchored)
      {
        radioBtnAnchored.Checked = true;
      }
      else if (m_originalAnnotation.Type == AnnotationType.Floating)
      {
        radioBtnFloating.Checked = true;
      }
      else if (m_originalAnnotation.Type == AnnotationType.None)
      {
        // With a type of None, neither radio button is checked.
        radioBtnFloating.Checked = false;
        radioBtnAnchored.Checked = false;
      }
      #region Anchored Annotation Type Panel
      // PositiveInfinity is shown as an empty box, the reverse of the validating handlers, which
      // store empty text as PositiveInfinity.
      if (m_originalAnnotation.BodyXDC == System.Double.PositiveInfinity)
      {
        txtX.Text = string.Empty;
      }
      else
      {
        txtX.Text = m_originalAnnotation.BodyXDC.ToString();
      }
      
      if (m_originalAnnotation.BodyYDC == System.Double.PositiveInfinity)
      {
        txtY.Text = string.Empty;
      }
      else
      {
        txtY.Text = m_originalAnnotation.BodyYDC.ToString();
      }

      if (m_originalAnnotation.AnchoredProperties.TipDataX == System.Double.PositiveInfinity)
      {
        txtPtrX.Text = string.Empty;
      }
      else
      {
        txtPtrX.Text = m_originalAnnotation.AnchoredProperties.TipDataX.ToString();
      }

      if (m_originalAnnotation.AnchoredProperties.TipDataY == System.Double.PositiveInfinity)
      {
        txtPtrY.Text = string.Empty;
      }
      else
      {
        txtPtrY.Text = m_originalAnnotation.AnchoredProperties.TipDataY.ToString();
      }
      
      cmdPointerHead.SelectedItem = m_originalAnnotation.AnchoredProperties.PointerTip;
      #endregion Anchored Annotation Type Panel

      #region Floating Annotation Type Panel
      // The floating percentages are filled in whatever the type, so the values are already
      // present if the user switches to Floating.
      if (m_originalAnnotation.FloatingProperties.RelPercentageX == System.Double.PositiveInfinity)
      {
        txtRelativeX.Text = string.Empty;
      }
      else
      {
        txtRelativeX.Text = m_originalAnnotation.FloatingProperties.RelPercentageX.ToString();
      }
      
      if (m_originalAnnotation.FloatingProperties.RelPercentageY == System.Double.PositiveInfinity)
      {
        txtRelativeY.Text = string.Empty;
      }
      else
      {
        txtRelativeY.Text = m_originalAnnotation.FloatingProperties.RelPercentageY.ToString();
      }
      #endregion Floating Annotation Type Panel

      EnableEventHandlers();
    }
    #endregion

    #region Event handlers

    /// <summary>
    /// Enables the event handlers.
    /// </summary>
    private void EnableEventHandlers()
    {
      // Validating handlers check and store typed values; KeyPress handlers clear a box's warning
      // as soon as the user types again.
      radioBtnAnchored.Click += new EventHandler(radioBtnAnchored_Click);
      radioBtnFloating.Click += new EventHandler(radioBtnFloating_Click);
      txtX.Validating += new System.ComponentModel.CancelEventHandler(txtX_Validating);
      txtY.Validating += new System.ComponentModel.CancelEventHandler(txtY_Validating);
      txtX.KeyPress += new KeyPressEventHandler(OnTxtBoxKeyPress);
      txtY.KeyPress += new KeyPressEventHandler(OnTxtBoxKeyPress);
      chkBoxShowPointer.Click += new EventHandler(chkBoxShowPointer_Click);
      cmdPointerHead.SelectedIndexChanged += new EventHandler(cmdPointerHead_SelectedIndexChanged);
      txtPtrX.KeyPress += new KeyPressEventHandler(OnTxtBoxKeyPress);
      txtPtrX.Validating += new System.ComponentModel.CancelEventHandler(txtPtrX_Validating);
      txtPtrY.Validating += new System.ComponentModel.CancelEventHandler(txtPtrY_Validating);
      txtPtrY.KeyPress += new KeyPressEventHandler(OnTxtBoxKeyPress);
      txtRelativeX.Validating += new System.ComponentModel.CancelEventHandler(txtRelativeX_Validating);
      txtRelativeX.KeyPress += new KeyPressEventHandler(OnTxtBoxKeyPress);
      txtRelativeY.Validating += new System.ComponentModel.CancelEventHandler(txtRelativeY_Validating);

      // The tick handler belongs to the warning timer that ValidateTextBox starts on each
      // rejection.
      m_Timer.Tick += new EventHandler(m_Timer_Tick);
      m_ComboColor.SelectedIndexChanged += new EventHandler(m_ComboColor_SelectedIndexChanged);
      m_ComboPattern.SelectedIndexChanged += new EventHandler(m_ComboPattern_SelectedIndexChanged);
      m_ComboWeight.SelectedIndexChanged += new EventHandler(m_ComboWeight_SelectedIndexChanged);
    }

    /// <summary>
    /// Disables the event handlers.
    /// </summary>
    private void DisableEventHandlers()
    {
      // Removing a new delegate for the same method and target takes away an earlier subscription.
      // Running this before EnableEventHandlers therefore keeps handlers from being attached twice
      // when the control is populated again.
      radioBtnAnchored.Click -= new EventHandler(radioBtnAnchored_Click);
      radioBtnFloating.Click -= new EventHandler(radioBtnFloating_Click);
      txtX.Validating -= new System.ComponentModel.CancelEventHandler(txtX_Validating);
      txtY.Validating -= new System.ComponentModel.CancelEventHandler(txtY_Validating);
      txtX.KeyPress -= new KeyPressEventHandler(OnTxtBoxKeyPress);
      txtY.KeyPress -= new KeyPressEventHandler(OnTxtBoxKeyPress);
      chkBoxShowPointer.Click -= new EventHandler(chkBoxShowPointer_Click);
      cmdPointerHead.SelectedIndexChanged -= new EventHandler(cmdPointerHead_SelectedIndexChanged);
      txtPtrX.Validating -= new System.ComponentModel.CancelEventHandler(txtPtrX_Validating);
      txtPtrX.KeyPress -= new KeyPressEventHandler(OnTxtBoxKeyPress);
      txtPtrX.Validating -= new System.ComponentModel.CancelEventHandler(txtPtrX_Validating);
      txtPtrY.Validating -= new System.ComponentModel.CancelEventHandler(txtPtrY_Validating);
      txtPtrY.KeyPress -= new KeyPressEventHandler(OnTxtBoxKeyPress);
      txtRelativeX.Validating -= new System.ComponentModel.CancelEventHandler(txtRelativeX_Validating);
      txtRelativeX.KeyPress -= new KeyPressEventHandler(OnTxtBoxKeyPress);
      txtRelativeY.Validating -= new System.ComponentModel.CancelEventHandler(txtRelativeY_Validating);
      m_Timer.Tick -= new EventHandler(m_Timer_Tick);
      m_ComboColor.SelectedIndexChanged -= new EventHandler(m_ComboColor_SelectedIndexChanged);
      m_ComboPattern.SelectedIndexChanged -= new EventHandler(m_ComboPattern_SelectedIndexChanged);
      m_ComboWeight.SelectedIndexChanged -= new EventHandler(m_ComboWeight_SelectedIndexChanged);
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the m_ComboWeight control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void m_ComboWeight_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The weight is stored first. The pattern list is then rebuilt with the pattern handler
      // detached, so the selection change made by the rebuild does not rebuild the weight list in
      // turn.
      m_currentAnnotation.AnchoredProperties.LineWeight = m_ComboWeight.LineWeight;
      m_ComboPattern.SelectedIndexChanged -= new EventHandler(m_ComboPattern_SelectedIndexChanged);
      UpdatePatternComboContents(m_ComboPattern.LinePattern, m_ComboWeight.LineWeight);
      m_ComboPattern.SelectedIndexChanged += new EventHandler(m_ComboPattern_SelectedIndexChanged);
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the m_ComboPattern control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void m_ComboPattern_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Mirror of the weight handler: the weight handler is detached while the weight list is
      // rebuilt, and the combo's weight is read before the rebuild as the value to reselect.
      m_ComboWeight.SelectedIndexChanged -= new EventHandler(m_ComboWeight_SelectedIndexChanged);
      UpdateWeightComboContents(m_ComboWeight.LineWeight, m_ComboPattern.LinePattern);
      m_currentAnnotation.AnchoredProperties.LinePattern = m_ComboPattern.LinePattern;
      m_ComboWeight.SelectedIndexChanged += new EventHandler(m_ComboWeight_SelectedIndexChanged);
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the cmdPointerHead control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void cmdPointerHead_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Finds the enum value whose display string equals the selected text, skipping Stubby as the
      // list does. If nothing matches, the stored tip is left unchanged.
      Array values = Enum.GetValues(typeof(PointerTip));
      string selectedIndex = cmdPointerHead.SelectedItem.ToString();
      
      foreach (PointerTip temp in values)
      {
        if (temp == PointerTip.Stubby)
          continue;

        if (string.Equals(Agilent.MassSpectrometry.DataAnalysis.BaseUtilities.GetEnumString(temp, true), selectedIndex))
        {
          m_currentAnnotation.AnchoredProperties.PointerTip = temp;
          break;
        }
      }
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the m_ComboColor control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void m_ComboColor_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The combo item's text is parsed by ColorConverter, and the resulting object is cast to
      // Color.
      m_currentAnnotation.AnchoredProperties.PointerColor = (Color)m_convertor.ConvertFromString(m_ComboColor.SelectedItem.ToString());
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the Validating event of the txtRelativeY control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
    private void txtRelativeY_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The last good value passed in is the current annotation's stored percentage, so a rejected
      // entry reverts to the last accepted value rather than the original. After a rejection no
      // icon update is run.
      TextBox txt = sender as TextBox;

      if (ValidateTextBox(txt, m_currentAnnotation.FloatingProperties.RelPercentageY.ToString(), e))
      {
        if (string.IsNullOrEmpty(txt.Text) == false)
        {
          Convert.ToDouble(txt.Text);
          m_currentAnnotation.FloatingProperties.RelPercentageY = Convert.ToDouble(txt.Text);
        }
        else
        {
          // An empty entry is stored as Double.PositiveInfinity. PopulateUIControl shows that
          // value as an empty box, and CheckForChangesAndSetIcon names it Properties.Resources.Empty. Empty
          // text only gets this far for merged annotations, because ValidateTextBox rejects it
          // otherwise.
          m_currentAnnotation.FloatingProperties.RelPercentageY = Double.PositiveInfinity;
        }
      }
      else
      {
        e.Cancel = true;
        return;
      }
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the Validating event of the txtRelativeX control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
    private void txtRelativeX_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TextBox txt = sender as TextBox;

      // Works like the Y percentage handler, with RelPercentageX as both the last good value and
      // the target.
      if (ValidateTextBox(txt, m_currentAnnotation.FloatingProperties.RelPercentageX.ToString(), e))
      {
        if (string.IsNullOrEmpty(txt.Text) == false)
        {
          Convert.ToDouble(txt.Text);
          m_currentAnnotation.FloatingProperties.RelPercentageX = Convert.ToDouble(txt.Text);
        }
        else
        {
          m_currentAnnotation.FloatingProperties.RelPercentageX = Double.PositiveInfinity;
        }
      }
      else
      {
        e.Cancel = true;
        return;
      }
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the KeyPress event of the OnTxtBox control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
    private void OnTxtBoxKeyPress(object sender, KeyPressEventArgs e)
    {
      // Clears the warning on whichever box raised the key press.
      ClearIcons(sender as TextBox);
    }

    /// <summary>
    /// Handles the Validating event of the txtPtrY control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
    private void txtPtrY_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TextBox txt = sender as TextBox;

      // ValidateTextBox applies the non-negative rule here because the box is named txtPtrY.
      // Accepted empty text is stored as PositiveInfinity.
      if (ValidateTextBox(txt, m_currentAnnotation.AnchoredProperties.TipDataY.ToString(), e))
      {
        if (String.IsNullOrEmpty(txt.Text) == false)
        {
          m_currentAnnotation.AnchoredProperties.TipDataY = Convert.ToDouble(txt.Text);
        }
        else
        {
          m_currentAnnotation.AnchoredProperties.TipDataY = Double.PositiveInfinity;
        }
      }
      else
      {
        e.Cancel = true;
        return;
      }
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the Validating event of the txtPtrX control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
    private void txtPtrX_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TextBox txt = sender as TextBox;

      // Same steps as txtPtrY_Validating for the pointer tip X coordinate.
      if (ValidateTextBox(txt, m_currentAnnotation.AnchoredProperties.TipDataX.ToString(), e))
      {
        if (String.IsNullOrEmpty(txt.Text) == false)
        {
          m_currentAnnotation.AnchoredProperties.TipDataX = Convert.ToDouble(txt.Text);
        }
        else
        {
          m_currentAnnotation.AnchoredProperties.TipDataX = Double.PositiveInfinity;
        }
      }
      else
      {
        e.Cancel = true;
        return;
      }
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the Click event of the chkBoxShowPointer control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void chkBoxShowPointer_Click(object sender, EventArgs e)
    {
      // By the time Click is raised, a checkbox has already toggled Checked, so this reads the new
      // state. That state both updates the annotation and enables or disables the pointer group.
      m_currentAnnotation.AnchoredProperties.ShowPointer = chkBoxShowPointer.Checked;

      grpBoxPointerProperties.Enabled = chkBoxShowPointer.Checked;
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the Validating event of the txtY control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
    private void txtY_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TextBox txt = sender as TextBox;

      // Body Y position: the same non-negative rule and the same PositiveInfinity-for-empty rule
      // as the pointer coordinates.
      if (ValidateTextBox(txt, m_currentAnnotation.BodyYDC.ToString(), e))
      {
        if (String.IsNullOrEmpty(txt.Text) == false)
        {
          m_currentAnnotation.BodyYDC = Convert.ToDouble(txt.Text);
        }
        else
        {
          m_currentAnnotation.BodyYDC = Double.PositiveInfinity;
        }
      }
      else
      {
        e.Cancel = true;
        return;
      }
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the Validating event of the txtX control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
    private void txtX_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TextBox txt = sender as TextBox;

      // Body X position, handled the same way as txtY_Validating.
      if (ValidateTextBox(txt, m_currentAnnotation.BodyXDC.ToString(), e))
      {
        if (String.IsNullOrEmpty(txt.Text) == false)
        {
          m_currentAnnotation.BodyXDC = Convert.ToDouble(txt.Text);
        }
        else
        {
          m_currentAnnotation.BodyXDC = Double.PositiveInfinity;
        }
      }
      else
      {
        e.Cancel = true;
        return;
      }
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the Click event of the radioBtnFloating control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void radioBtnFloating_Click(object sender, EventArgs e)
    {
      // The type is stored before the icons are rechecked, because CheckForChangesAndSetIcon
      // branches on the current type.
      m_currentAnnotation.Type = AnnotationType.Floating;
      radioBtnFloating.Checked = true;

      EnableDisableControls(AnnotationType.Floating);
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the Click event of the radioBtnAnchored control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void radioBtnAnchored_Click(object sender, EventArgs e)
    {
      // Mirror of radioBtnFloating_Click for Anchored; the pointer group is enabled only if the
      // checkbox is already checked.
      m_currentAnnotation.Type = AnnotationType.Anchored;
      radioBtnAnchored.Checked = true;

      EnableDisableControls(AnnotationType.Anchored);
      CheckForChangesAndSetIcon();
    }

    /// <summary>
    /// Handles the Tick event of the m_Timer control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void m_Timer_Tick(object sender, EventArgs e)
    {
      // Passes the timer to the shared helper.
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Disposes the components container only during explicit disposal, and always passes the
      // flag on to the base class.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Builds the layout, with texts and positions loaded from the resource file by ApplyResources.
    /// The Name strings set here are the ones ValidateTextBox compares. The three providers are
    /// wrapped in BeginInit and EndInit, and SetChildIndex moves the annotation type group to the
    /// front of the z-order.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnotationTypeControl));
      this.grpBoxAnnotationType = new System.Windows.Forms.GroupBox();
      this.m_lblRelativeUnits = new System.Windows.Forms.Label();
      this.lblYUnit = new System.Windows.Forms.Label();
      this.lblXUnit = new System.Windows.Forms.Label();
      this.txtRelativeY = new System.Windows.Forms.TextBox();
      this.lblRelativeY = new System.Windows.Forms.Label();
      this.txtRelativeX = new System.Windows.Forms.TextBox();
      this.lblRelativeX = new System.Windows.Forms.Label();
      this.lblUpperFloating = new System.Windows.Forms.Label();
      this.radioBtnFloating = new System.Windows.Forms.RadioButton();
      this.grpBoxPointerProperties = new System.Windows.Forms.GroupBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.lblPointerColor = new System.Windows.Forms.Label();
      this.lblPtrYUnit = new System.Windows.Forms.Label();
      this.lblPtrXUnit = new System.Windows.Forms.Label();
      this.txtPtrY = new System.Windows.Forms.TextBox();
      this.lblPtrY = new System.Windows.Forms.Label();
      this.txtPtrX = new System.Windows.Forms.TextBox();
      this.lblPtrX = new System.Windows.Forms.Label();
      this.cmdPointerHead = new System.Windows.Forms.ComboBox();
      this.lblPointerLocation = new System.Windows.Forms.Label();
      this.lblHead = new System.Windows.Forms.Label();
      this.chkBoxShowPointer = new System.Windows.Forms.CheckBox();
      this.txtY = new System.Windows.Forms.TextBox();
      this.lblY = new System.Windows.Forms.Label();
      this.txtX = new System.Windows.Forms.TextBox();
      this.lblX = new System.Windows.Forms.Label();
      this.lblUpperCorner = new System.Windows.Forms.Label();
      this.radioBtnAnchored = new System.Windows.Forms.RadioButton();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.grpBoxAnnotationType.SuspendLayout();
      this.grpBoxPointerProperties.SuspendLayout();
      this.SuspendLayout();
      //
      // grpBoxAnnotationType
      //
      this.grpBoxAnnotationType.Controls.Add(this.m_lblRelativeUnits);
      this.grpBoxAnnotationType.Controls.Add(this.lblYUnit);
      this.grpBoxAnnotationType.Controls.Add(this.lblXUnit);
      this.grpBoxAnnotationType.Controls.Add(this.txtRelativeY);
      this.grpBoxAnnotationType.Controls.Add(this.lblRelativeY);
      this.grpBoxAnnotationType.Controls.Add(this.txtRelativeX);
      this.grpBoxAnnotationType.Controls.Add(this.lblRelativeX);
      this.grpBoxAnnotationType.Controls.Add(this.lblUpperFloating);
      this.grpBoxAnnotationType.Controls.Add(this.radioBtnFloating);
      this.grpBoxAnnotationType.Controls.Add(this.grpBoxPointerProperties);
      this.grpBoxAnnotationType.Controls.Add(this.chkBoxShowPointer);
      this.grpBoxAnnotationType.Controls.Add(this.txtY);
      this.grpBoxAnnotationType.Controls.Add(this.lblY);
      this.grpBoxAnnotationType.Controls.Add(this.txtX);
      this.grpBoxAnnotationType.Controls.Add(this.lblX);
      this.grpBoxAnnotationType.Controls.Add(this.lblUpperCorner);
      this.grpBoxAnnotationType.Controls.Add(this.radioBtnAnchored);
      resources.ApplyResources(this.grpBoxAnnotationType, "grpBoxAnnotationType");
      this.grpBoxAnnotationType.Name = "grpBoxAnnotationType";
      this.grpBoxAnnotationType.TabStop = false;
      //
      // m_lblRelativeUnits
      //
      resources.ApplyResources(this.m_lblRelativeUnits, "m_lblRelativeUnits");
      this.m_lblRelativeUnits.Name = "m_lblRelativeUnits";
      //
      // lblYUnit
      //
      resources.ApplyResources(this.lblYUnit, "lblYUnit");
      this.lblYUnit.Name = "lblYUnit";
      //
      // lblXUnit
      //
      resources.ApplyResources(this.lblXUnit, "lblXUnit");
      this.lblXUnit.Name = "lblXUnit";
      //
      // txtRelativeY
      //
      resources.ApplyResources(this.txtRelativeY, "txtRelativeY");
      this.txtRelativeY.Name = "txtRelativeY";
      //
      // lblRelativeY
      //
      resources.ApplyResources(this.lblRelativeY, "lblRelativeY");
      this.lblRelativeY.Name = "lblRelativeY";
      //
      // txtRelativeX
      //
      resources.ApplyResources(this.txtRelativeX, "txtRelativeX");
      this.txtRelativeX.Name = "txtRelativeX";
      //
      // lblRelativeX
      //
      resources.ApplyResources(this.lblRelativeX, "lblRelativeX");
      this.lblRelativeX.Name = "lblRelativeX";
      //
      // lblUpperFloating
      //
      resources.ApplyResources(this.lblUpperFloating, "lblUpperFloating");
      this.lblUpperFloating.Name = "lblUpperFloating";
      //
      // radioBtnFloating
      //
      resources.ApplyResources(this.radioBtnFloating, "radioBtnFloating");
      this.radioBtnFloating.Name = "radioBtnFloating";
      this.radioBtnFloating.TabStop = true;
      this.radioBtnFloating.UseVisualStyleBackColor = true;
      //
      // grpBoxPointerProperties
      //
      this.grpBoxPointerProperties.Controls.Add(this.label2);
      this.grpBoxPointerProperties.Controls.Add(this.label1);
      this.grpBoxPointerProperties.Controls.Add(this.lblPointerColor);
      this.grpBoxPointerProperties.Controls.Add(this.lblPtrYUnit);
      this.grpBoxPointerProperties.Controls.Add(this.lblPtrXUnit);
      this.grpBoxPointerProperties.Controls.Add(this.txtPtrY);
      this.grpBoxPointerProperties.Controls.Add(this.lblPtrY);
      this.grpBoxPointerProperties.Controls.Add(this.txtPtrX);
      this.grpBoxPointerProperties.Controls.Add(this.lblPtrX);
      this.grpBoxPointerProperties.Controls.Add(this.cmdPointerHead);
      this.grpBoxPointerProperties.Controls.Add(this.lblPointerLocation);
      this.grpBoxPointerProperties.Controls.Add(this.lblHead);
      resources.ApplyResources(this.grpBoxPointerProperties, "grpBoxPointerProperties");
      this.grpBoxPointerProperties.Name = "grpBoxPointerProperties";
      this.grpBoxPointerProperties.TabStop = false;
      //
      // label2
      //
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      //
      // label1
      //
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      //
      // lblPointerColor
      //
      resources.ApplyResources(this.lblPointerColor, "lblPointerColor");
      this.lblPointerColor.Name = "lblPointerColor";
      //
      // lblPtrYUnit
      //
      resources.ApplyResources(this.lblPtrYUnit, "lblPtrYUnit");
      this.lblPtrYUnit.Name = "lblPtrYUnit";
      //
      // lblPtrXUnit
      //
      resources.ApplyResources(this.lblPtrXUnit, "lblPtrXUnit");
      this.lblPtrXUnit.Name = "lblPtrXUnit";
      //
      // txtPtrY
      //
      resources.ApplyResources(this.txtPtrY, "txtPtrY");
      this.txtPtrY.Name = "txtPtrY";
      //
      // lblPtrY
      //
      resources.ApplyResources(this.lblPtrY, "lblPtrY");
      this.lblPtrY.Name = "lblPtrY";
      //
      // txtPtrX
      //
      resources.ApplyResources(this.txtPtrX, "txtPtrX");
      this.txtPtrX.Name = "txtPtrX";
      //
      // lblPtrX
      //
      resources.ApplyResources(this.lblPtrX, "lblPtrX");
      this.lblPtrX.Name = "lblPtrX";
      //
      // cmdPointerHead
      //
      this.cmdPointerHead.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmdPointerHead.FormattingEnabled = true;
      resources.ApplyResources(this.cmdPointerHead, "cmdPointerHead");
      this.cmdPointerHead.Name = "cmdPointerHead";
      //
      // lblPointerLocation
      //
      resources.ApplyResources(this.lblPointerLocation, "lblPointerLocation");
      this.lblPointerLocation.Name = "lblPointerLocation";
      //
      // lblHead
      //
      resources.ApplyResources(this.lblHead, "lblHead");
      this.lblHead.Name = "lblHead";
      //
      // chkBoxShowPointer
      //
      resources.ApplyResources(this.chkBoxShowPointer, "chkBoxShowPointer");
      this.chkBoxShowPointer.Name = "chkBoxShowPointer";
      this.chkBoxShowPointer.UseVisualStyleBackColor = true;
      //
      // txtY
      //
      resources.ApplyResources(this.txtY, "txtY");
      this.txtY.Name = "txtY";
      //
      // lblY
      //
      resources.ApplyResources(this.lblY, "lblY");
      this.lblY.Name = "lblY";
      //
      // txtX
      //
      resources.ApplyResources(this.txtX, "txtX");
      this.txtX.Name = "txtX";
      //
      // lblX
      //
      resources.ApplyResources(this.lblX, "lblX");
      this.lblX.Name = "lblX";
      //
      // lblUpperCorner
      //
      resources.ApplyResources(this.lblUpperCorner, "lblUpperCorner");
      this.lblUpperCorner.Name = "lblUpperCorner";
      //
      // radioBtnAnchored
      //
      resources.ApplyResources(this.radioBtnAnchored, "radioBtnAnchored");
      this.radioBtnAnchored.Name = "radioBtnAnchored";
      this.radioBtnAnchored.TabStop = true;
      this.radioBtnAnchored.UseVisualStyleBackColor = true;
      //
      // AnnotationTypeControl
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.grpBoxAnnotationType);
      this.Name = "AnnotationTypeControl";
      this.Controls.SetChildIndex(this.grpBoxAnnotationType, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.grpBoxAnnotationType.ResumeLayout(false);
      this.grpBoxAnnotationType.PerformLayout();
      this.grpBoxPointerProperties.ResumeLayout(false);
      this.grpBoxPointerProperties.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
