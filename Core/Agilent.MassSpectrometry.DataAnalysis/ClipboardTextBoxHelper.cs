using System;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Responsible for processing copying/cutting/pasting to and from a textbox.
  /// </summary>
  public class ClipboardTextBoxHelper
  {
    /// <summary>
    /// Processes the user's ParamControlButtons keystroke.
    /// Copy, Cut or Paste allowed.
    /// </summary>
    /// <param name="parentControl">the parent UI control</param>
    /// <param name="button">the button action the user wants to perform</param>
    public static void ProcessKeyStroke(Control parentControl, ParamControlButtons button) 
    {
      // Determine if we have a focused textbox, need to know action for possibility that
      // they don't have a textbox selected
      Control focusedControl = ClipboardTextBoxHelper.FindChildControlWithFocus(parentControl);
      
      // Check which button is pushed
      switch (button) 
      {
        // Copy
        case ParamControlButtons.Copy:
          // The focused control is found before the switch; when none is found, or it is neither a
          // TextBox nor a ComboBox, every action does nothing.
          try 
          {
            

            // If user selected text (extended selection like ctrl-shift-left, or any other
            // special selection), just copy those chars.  Else, copy all text.
            if (focusedControl != null && focusedControl is TextBox) 
            {
              TextBox focusTextBox = focusedControl as TextBox;
              if (focusTextBox.SelectedText.Length > 0) 
              {
                Clipboard.SetText(focusTextBox.SelectedText);
              } 
              else if (focusTextBox.Text.Length > 0)
              {
                // With no selection the whole text is copied. Clipboard.SetText rejects an empty
                // string, so an empty text box copies nothing.
                Clipboard.SetText(focusTextBox.Text );
              }
            }
            else if (focusedControl != null && focusedControl is ComboBox) 
            {
              ComboBox focusComboBox = focusedControl as ComboBox;
              // Only editable DropDown combos are handled; DropDownList and Simple combos are left
              // untouched for copy, cut and paste alike.
              if (focusComboBox.DropDownStyle == ComboBoxStyle.DropDown) 
              {
                if (focusComboBox.SelectedText.Length > 0) 
                {
                  Clipboard.SetText(focusComboBox.SelectedText);
                } 
                else if (focusComboBox.Text.Length > 0)
                {
                  Clipboard.SetText(focusComboBox.Text);
                }
              }
            }
          }
          catch (Exception)
          {
            throw;
          }
          break;


          // Cut
        case ParamControlButtons.Cut:
          try 
          {

            // Check if focused control is a textbox
            if (focusedControl != null && focusedControl is TextBox)
            {
              // Assigning Text moves the caret, so SelectionStart is saved before the removal and
              // restored after it. With nothing selected, cut does nothing.
              TextBox focusTextBox = focusedControl as TextBox;

              // Store the position of the current cursor index
              int currentPos = focusTextBox.SelectionStart;

              // If the user has text selected, they want to cut that text
              if (focusTextBox.SelectedText.Length > 0) 
              {

                // Cut the text and place in the clipboard
                Clipboard.SetText(focusTextBox.SelectedText);

                // Remove the cut text from the textbox
                focusTextBox.Text = focusTextBox.Text.Remove(focusTextBox.SelectionStart, focusTextBox.SelectionLength);

                // Move cursor back to where it was
                focusTextBox.SelectionStart = currentPos;
              }
            } 
            else if (focusedControl != null && focusedControl is ComboBox) 
            {
              ComboBox focusComboBox = focusedControl as ComboBox;
              if (focusComboBox.DropDownStyle == ComboBoxStyle.DropDown) 
              {
                // Store the position of the current cursor index
                int currentPos = focusComboBox.SelectionStart;

                // If the user has text selected, they want to cut that text
                if (focusComboBox.SelectedText.Length > 0) 
                {

                  // Cut the text and place in the clipboard
                  Clipboard.SetText(focusComboBox.SelectedText);

                  // Remove the cut text from the combo box
                  focusComboBox.Text = focusComboBox.Text.Remove(focusComboBox.SelectionStart, focusComboBox.SelectionLength);

                  // Move cursor back to where it was
                  focusComboBox.SelectionStart = currentPos;
                }
              }
            }
          }
          catch (Exception)
          {
            throw;
          }
          break;

          // Paste
        case ParamControlButtons.Paste:
          try 
          {
            if (focusedControl != null && focusedControl is TextBox) 
            {
              // Any selection is replaced; the clipboard only gates the paste, and the inserted
              // text comes from ClipboardDataConverter.
              TextBox focusTextBox = focusedControl as TextBox;

              // Store the position of the current cursor index
              int currentPos = focusTextBox.SelectionStart;

              // If clipboard contains text
              if (System.Windows.Forms.Clipboard.ContainsText())  
              {
                // Cut whatever the user has selected, only 'cut' in the
                // sense that text is removed, the clipboard contents are
                // not replaced.
                focusTextBox.Text = focusTextBox.Text.Remove(currentPos, focusTextBox.SelectionLength);

                // Get a converted value for our current form
                string outputString = ClipboardDataConverter.GetConvertedDataForRange();
                focusTextBox.Text = focusTextBox.Text.Insert(currentPos, outputString);
                // The caret ends after the inserted text: in "abcdef" with "cd" selected (start 2,
                // length 2) and a converted "XY", the text becomes "abXYef" and the caret sits at
                // 4.
                focusTextBox.SelectionStart = currentPos + outputString.Length;
              }
            } 
            else if (focusedControl != null && focusedControl is ComboBox) 
            {
              ComboBox focusComboBox = focusedControl as ComboBox;
              if (focusComboBox.DropDownStyle == ComboBoxStyle.DropDown) 
              {
                // Store the position of the current cursor index
                int currentPos = focusComboBox.SelectionStart;

                // If clipboard contains text
                if (System.Windows.Forms.Clipboard.ContainsText())  
                {
                  // Cut whatever the user has selected, only 'cut' in the
                  // sense that text is removed, the clipboard contents are
                  // not replaced.
                  focusComboBox.Text = focusComboBox.Text.Remove(currentPos, focusComboBox.SelectionLength);

                  // Get a converted value for our current form
                  string outputString = ClipboardDataConverter.GetConvertedDataForRange();
                  focusComboBox.Text = focusComboBox.Text.Insert(currentPos, outputString);
                  // Combos follow the same remove, insert and caret steps as text boxes.
                  focusComboBox.SelectionStart = currentPos + outputString.Length;
                }
              }          
            }
          } 
          catch (Exception) 
          {
            throw;
          }
          break;

          // No action, like the undo button, and setting to default
          // Don't copy anything
        default:
          break;
      }

    }

    /// <summary>
    /// Recursively find the control with focus
    /// </summary>
    /// <param name="parentControl">The control to search</param>
    /// <returns>Control that has focus, or null</returns>
    private static Control FindChildControlWithFocus(Control parentControl) 
    {
      // Returns the innermost control on the focus path, or null when nothing under parentControl
      // has focus.
      Control returnControl = null;
      try
      {
        // Search through any child controls
        if (parentControl.HasChildren == true) 
        {
          foreach (Control c in parentControl.Controls) 
          {
            // Only one child can contain the focus, so the search descends into the first match
            // and stops.
            if (c.ContainsFocus)
            {
              returnControl = ClipboardTextBoxHelper.FindChildControlWithFocus(c);
              break;
            }
          }
        }
        else if (parentControl.Focused) 
        {
          // A control with children is never returned itself; if it has focus but none of its
          // children do, the result is null.
          returnControl = parentControl;
        }
      }
      catch(Exception)
      {
        throw;
      }

      return returnControl;
    }

    

  }
}
