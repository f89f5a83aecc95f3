/*
 * Edits an image annotation's file path, orientation, body width and height, scale percentages and
 * lock-aspect-ratio flag in a WinForms panel. The panel reads the original annotation into its
 * fields and writes each accepted edit into a separate current annotation. Validating handlers
 * parse the numbers and keep width, height and the two percentages in step, using the stored
 * unscaled size and aspect ratio. After every edit, CheckForChangesAndSetIcon marks the fields
 * that differ from the original, and ValidateFilePath flags a blank or missing image file.
 * Rejected input shows a warning icon and starts m_Timer, whose tick handler puts back the last
 * good value recorded in m_ctrlWithWarning and m_goodValue. OriginalAnnotation, CurrentAnnotation
 * and XDataUnit must be set before InitializeControl, which fills the fields with handlers
 * detached and then attaches them.
 */
using System;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// ImageAnnotationPropertiesControl UI control to modify the image annotation properties
    /// </summary>
    public class ImageAnnotationPropertiesControl : BaseUIParamControl, IUIParamAnnotationControl
    {
        // To protect Ui with validation in case of image is modified in other place 
		// and this value will store for validate next time
		private Control m_ctrlWithWarning;
        /// <summary>
        /// Text that m_Timer_Tick writes back into m_ctrlWithWarning while that control still shows
        /// a warning. Every validator that rejects input sets this together with m_ctrlWithWarning.
        /// </summary>
        private string m_goodValue;

        /// <summary>
        /// Read-only baseline for the change icons and for the values shown in PopulateUIControl.
        /// Its IsMergedAnnotation flag lets empty numeric boxes pass and skips the file-path check.
        /// </summary>
        private ImageAnnotation m_originalAnnotation;
        /// <summary>
        /// Receives every accepted edit. Both annotation fields are assigned through the properties
        /// with an "as ImageAnnotation" cast, so any other IAnnotation type ends up as null here.
        /// </summary>
        private ImageAnnotation m_currentAnnotation;

        /// <summary>
        /// m_height and m_width hold the unscaled body size, which is the 100% base for turning
        /// scale percentages into body sizes and back. They come from the original annotation in
        /// PopulateUIControl, or from the bitmap's pixel size when a new image is loaded.
        /// PositiveInfinity means no size and turns off the conversions that would divide by it or
        /// scale it.
        /// </summary>
        private double m_height;
        private double m_width;
        /// <summary>
        /// Width divided by height, used to derive one dimension from the other while the lock is
        /// on. Example: a 400 by 200 body gives 2, so a width of 300 gives a height of 150.
        /// </summary>
        private double m_aspectRatio;

        /// <summary>
        /// Only handed on to annotationTypeControl1 during InitializeControl.
        /// </summary>
        private DataUnit m_xDataUnit;

        /// <summary>
        /// Chooses which file type comes first in the Browse dialog filter. It is updated from the
        /// extension of each file chosen with OK, and a host can read or set it through
        /// LastImageType.
        /// </summary>
        private ImageFileType m_lastOpenedImageType = ImageFileType.JPG; //UI Specific - to get correct filter order for the UI
        /// <summary>
        /// Starting folder for the Browse dialog when the original annotation has no path. It is
        /// set to the folder of each file chosen through the dialog.
        /// </summary>
        private string m_lastUsedImageAnnotationFolder = string.Empty;

        /// <summary>
        /// Container for designer components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_grpBoxProperties;
        private AnnotationTypeControl annotationTypeControl1;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.Label lblDegrees;
        private System.Windows.Forms.ComboBox cmbOrientation;
        private System.Windows.Forms.Label lblOrientation;
        private System.Windows.Forms.Label lblFilepath;
        private System.Windows.Forms.TextBox txtFilepath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.Label lblPercent1;
        private System.Windows.Forms.Label lblScaleHeight;
        private System.Windows.Forms.TextBox txtScaleHeight;
        private System.Windows.Forms.TextBox txtScaleWidth;
        private System.Windows.Forms.Label lblScaleWidth;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkBoxLockAspectRatio;
       
        #region ----- Constructor -----------

        /// <summary>
        /// Constructor
        /// </summary>
        public ImageAnnotationPropertiesControl()
		{
			// Builds the child controls only. No edit handlers are attached here;
			// EnableEventHandlers attaches them during InitializeControl.
			InitializeComponent();
		    m_ctrlWithWarning = null;
		    m_lastOpenedImageType = ImageFileType.JPG;
		    m_lastUsedImageAnnotationFolder = string.Empty;
		}
        #endregion

        #region ----- public methods ---------
        /// <summary>
        /// Initializes the UI control.
        /// </summary>
        public void InitializeControl()
        {
            // PopulateUIControl and the icon checks it calls read both annotations without null
            // checks. Both must therefore be set, as ImageAnnotation instances, before this call.
            PopulateUIControl();
            // The child control gets the same annotation objects, so its edits land on the same
            // current annotation that this panel compares against the original.
            annotationTypeControl1.OriginalAnnotation = this.OriginalAnnotation;
            annotationTypeControl1.CurrentAnnotation = this.CurrentAnnotation;
            annotationTypeControl1.XDataUnit = m_xDataUnit;
            // The child is initialized only after all three values are passed. Changing XDataUnit
            // later does not reach it unless InitializeControl runs again.
            annotationTypeControl1.InitializeControl();
        }
        #endregion

		#region ----- private methods -------

        /// <summary>
        /// This function populates the labels and textboxes in the UI control
        /// </summary>
        private void PopulateUIControl()
        {
            //disable event handlers
            DisableEventHandlers();

            //populate the controls
            PopulateComboBoxes();

            // Handlers are detached at this point, so setting Text and the selection here does not
            // fire the validators or write back into the current annotation.
            txtFilepath.Text = m_originalAnnotation.FilePath;

            cmbOrientation.SelectedItem = m_originalAnnotation.AnnotationOrientation;

            //populate the scaling %'s
            txtScaleHeight.Text = m_originalAnnotation.ScaleHeightPercent.ToString();
            txtScaleWidth.Text = m_originalAnnotation.ScaleWidthPercent.ToString();

            // PositiveInfinity marks an unset width and is shown as an empty box.
            // txtWidth_Validating stores it again when an empty box is accepted.
            if (m_originalAnnotation.BodyW == double.PositiveInfinity)
            {
                txtWidth.Text = string.Empty;
            }
            else
            {
                txtWidth.Text = m_originalAnnotation.BodyW.ToString();
            }

            if (m_originalAnnotation.BodyH == double.PositiveInfinity)
            {
                txtHeight.Text = string.Empty;
            }
            else
            {
                txtHeight.Text = m_originalAnnotation.BodyH.ToString();
            }
            
            //Store unscaled image dimentions to for use when user changes the scaling options
            m_height = m_originalAnnotation.BodyH;
            // These are the values the scale handlers treat as 100%. Example: a stored width of
            // 400 with a percentage of 50 later yields a body width of 200.
            m_width = m_originalAnnotation.BodyW;

            //store original aspect ratio for use when "lock aspect ratio" is checked.
            m_aspectRatio = m_originalAnnotation.BodyW / m_originalAnnotation.BodyH;
            // The ratio is NaN when both sizes are zero or both are infinite, and the code then
            // falls back to 1:1. CompareTo is used because NaN == NaN is false, while
            // Double.CompareTo treats NaN as equal to NaN.
            if (m_aspectRatio.CompareTo(double.NaN) == 0)
            {
                m_aspectRatio = 1;
            }

            // Setting Checked in code does not raise Click, and handlers are detached anyway. The
            // current annotation's LockAspectRatio flag is therefore not written here.
            chkBoxLockAspectRatio.Checked = m_originalAnnotation.LockAspectRatio;

            //enable event handlers
            EnableEventHandlers();
            // Handlers are already reattached, but these two calls only set provider icons. Change
            // icons are set first because ValidateFilePath clears the change icon on the path box
            // when the path is blank or missing.
            CheckForChangesAndSetIcon();
            ValidateFilePath();
        }

        /// <summary>
        /// Fills the orientation list with the display string of each Orientation value except
        /// Invalid, then selects the original annotation's orientation. Invalid leaves nothing
        /// selected.
        /// </summary>
        private void PopulateComboBoxes()
        {
            // Rotation selected values.
            Array a = Enum.GetValues(typeof(Orientation));
                
            foreach (Orientation orientation in a)
            {
                                        
                if (orientation != Orientation.Invalid)
                {
                    // cmbOrientation_SelectedIndexChanged matches the selected text against "0",
                    // "90" and "-90". The strings added here must be those for a selection to be
                    // written back to the annotation.
                    cmbOrientation.Items.Add(BaseUtilities.GetEnumString(orientation, true));
                }
            }

            if (m_originalAnnotation.AnnotationOrientation != Orientation.Invalid)
            {
                cmbOrientation.SelectedItem = BaseUtilities.GetEnumString(m_originalAnnotation.AnnotationOrientation, true);
            }
            else
            {
                cmbOrientation.SelectedItem = null;
            }
        }

        /// <summary>
        /// Mirrors DisableEventHandlers, and each subscription here should have a matching removal
        /// there. Subscribing twice without removing first would run each handler twice per event.
        /// </summary>
        private void EnableEventHandlers()
        {
           
            txtFilepath.Validating += new System.ComponentModel.CancelEventHandler(txtFilepath_Validating);
            // Every edited text box also gets OnTxtBoxKeyPress, so its warning icon disappears as
            // soon as the user types.
            txtFilepath.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnTxtBoxKeyPress);
            
            cmbOrientation.SelectedIndexChanged += new EventHandler(cmbOrientation_SelectedIndexChanged);
            
            btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
            
            txtWidth.Validating +=new System.ComponentModel.CancelEventHandler(txtWidth_Validating);
            txtHeight.Validating +=new System.ComponentModel.CancelEventHandler(txtHeight_Validating);
            txtScaleHeight.Validating += new System.ComponentModel.CancelEventHandler(txtScaleHeight_Validating);
            txtScaleWidth.Validating += new System.ComponentModel.CancelEventHandler(txtScaleWidth_Validating);

            txtWidth.KeyPress +=new KeyPressEventHandler(OnTxtBoxKeyPress);
            txtHeight.KeyPress +=new KeyPressEventHandler(OnTxtBoxKeyPress);
            txtScaleHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnTxtBoxKeyPress);
            txtScaleWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnTxtBoxKeyPress);
            chkBoxLockAspectRatio.Click += new EventHandler(chkBoxLockAspectRatio_Click);

            // to get ready for timer event
            m_Timer.Tick += new System.EventHandler(m_Timer_Tick);
        }

        //UI Specific - Changes the image but populates the Body Width and Height accordingly
        private void SetImagePath(string imgFilename, System.ComponentModel.CancelEventArgs e)
        {
            // Sets a new image path on the current annotation and does nothing when there is no
            // current annotation. For a non-.mol file it opens the image as a Bitmap when no path
            // was stored yet or when the path differs from the stored one. The image's pixel size
            // then becomes the body size, the new 100% base and the new aspect ratio. The argument
            // e is the Validating event args, or null when called from the Browse button.
            if (m_currentAnnotation != null)
            {
                // Keeps the previous path so the text box can be restored if loading the new file
                // throws.
                string stringTemp = string.Empty;

                try
                {
                    stringTemp = m_currentAnnotation.FilePath;

                    if (string.IsNullOrEmpty(m_currentAnnotation.FilePath))
                    {
                        // .mol files are never opened as bitmaps, so their body size, base size
                        // and aspect ratio stay as they were. ToLower makes ".MOL" match as well.
                        if (string.Compare(Path.GetExtension(imgFilename).ToLower(), ".mol") != 0)
                        {
                            // The Bitmap constructor throws for a missing or unreadable file. That
                            // jumps to the catch blocks before FilePath is assigned, so the old
                            // path stays. Example: a 640 by 480 image gives BodyW 640, BodyH 480
                            // and an aspect ratio of about 1.333.
                            Image image = new Bitmap(imgFilename);
                            m_currentAnnotation.BodyH = image.Height;
                            m_currentAnnotation.BodyW = image.Width;
                            m_height = m_currentAnnotation.BodyH;
                            m_width = m_currentAnnotation.BodyW;
                            m_aspectRatio = m_width / m_height;
                            txtHeight.Text = m_height.ToString();
                            txtWidth.Text = m_width.ToString();
                        }
                    }
                    else
                    {
                        // Re-validating an unchanged path does not reread the file. This keeps
                        // width and height values the user typed by hand.
                        if ((string.Compare(m_currentAnnotation.FilePath, imgFilename) != 0 && string.Compare(Path.GetExtension(imgFilename).ToLower(), ".mol") != 0))
                        {
                            Image image = new Bitmap(imgFilename);
                            m_currentAnnotation.BodyH = image.Height;
                            m_currentAnnotation.BodyW = image.Width;
                            m_height = m_currentAnnotation.BodyH;
                            m_width = m_currentAnnotation.BodyW;
                            m_aspectRatio = m_width / m_height;
                            txtHeight.Text = m_height.ToString();
                            txtWidth.Text = m_width.ToString();
                        }
                    }
                    
                    // Reached for .mol paths, for unchanged paths and for images that loaded, so a
                    // .mol path is stored without checking that it exists. ValidateFilePath then
                    // reports a missing file through the error icon.
                    m_currentAnnotation.FilePath = imgFilename;
                    txtFilepath.Text = imgFilename;
                    // HandleWarnings decides whether the box may keep its value. When it returns
                    // false during validation, cancelling keeps focus in the box and skips the
                    // icon refresh. From the Browse button (e null) the code goes straight on to
                    // the icon updates.
                    if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, txtFilepath))
                    {
                        if (e != null)
                        {
                            e.Cancel = true; //if validating, cancel this event to allow the user to correct,
                            return;
                        }
                    }
                   
                    CheckForChangesAndSetIcon();
                    ValidateFilePath();
                }

                catch (IOException) //UI Specific.
                {
                    //Set m_currentAnnotation.FilePath as stringTemp since we got an exception and thus dont want to overwrite the previously valid image annotation path!
                    txtFilepath.Text = stringTemp;
                   
                    // ValidateFilePath checks the path still stored in the annotation, which is
                    // the old one. If that old path is blank or missing, only the change icons are
                    // refreshed. Otherwise the access-denied warning is shown and focus is kept.
                    bool returnValue = ValidateFilePath();
                    if (returnValue == false)
                    {
                        CheckForChangesAndSetIcon();
                        return;
                    }
                    else
                    {
                        if (e != null)
                            e.Cancel = true;
                      
                        // Starts the warning timer whose tick handler runs m_Timer_Tick.
                        m_Timer.Enabled = true;
                        m_Timer.Start();

                        string str = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Msg_ImageFile_AccessDenied, imgFilename);
                        
                        // The warning icon is cleared before the new message is set, so only the
                        // access-denied text remains on the path box.
                        ClearIcons(txtFilepath);
                        m_WarningProvider.SetError(txtFilepath, str);
                        UIControlUtilities.SetToolTip(m_ToolTip, txtFilepath, str);
                    }
                    
                }
                catch (Exception)
                {
                    //Set m_currentAnnotation.FilePath as stringTemp since we got an exception and thus dont want to overwrite the previously valid image annotation path!
                    txtFilepath.Text = stringTemp;
                    
                    // Other exceptions, such as a file the Bitmap constructor cannot read as an
                    // image, are handled here. If the file does not exist, only the change icons
                    // are refreshed and validation is not cancelled. If it does exist, validation
                    // is cancelled and the timer is started.
                    bool returnValue = File.Exists(imgFilename);
                    if (returnValue == false)
                    {
                        CheckForChangesAndSetIcon();
                        return;
                    }
                    else
                    {
                        if (e != null)
                            e.Cancel = true;
                        m_Timer.Enabled = true;
                        m_Timer.Start();

                        string str = string.Empty;

                        if (imgFilename.Equals(string.Empty))
                        {
                            str = Properties.Resources.Msg_EmptyFieldValue;
                        }

                        ClearIcons(txtFilepath);

                        m_WarningProvider.SetError(txtFilepath, str);
                        UIControlUtilities.SetToolTip(m_ToolTip, txtFilepath, str);
                    }
                }
            }
        }

        /// <summary>
        /// Removing works with new delegate instances because delegates compare equal when their
        /// target and method match. Removing a handler that was never attached does nothing, so the
        /// first call during InitializeControl is harmless.
        /// </summary>
        private void DisableEventHandlers()
        {
            txtFilepath.Validating -= new System.ComponentModel.CancelEventHandler(txtFilepath_Validating);
            txtFilepath.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(OnTxtBoxKeyPress);

            cmbOrientation.SelectedIndexChanged -= new System.EventHandler(cmbOrientation_SelectedIndexChanged);

            txtWidth.Validating -= new System.ComponentModel.CancelEventHandler(txtWidth_Validating);
            txtHeight.Validating -= new System.ComponentModel.CancelEventHandler(txtHeight_Validating);
            txtScaleHeight.Validating -= new System.ComponentModel.CancelEventHandler(txtScaleHeight_Validating);
            txtScaleWidth.Validating -= new System.ComponentModel.CancelEventHandler(txtScaleWidth_Validating);

            txtWidth.KeyPress -= new KeyPressEventHandler(OnTxtBoxKeyPress);
            txtHeight.KeyPress -= new KeyPressEventHandler(OnTxtBoxKeyPress);
            txtScaleHeight.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(OnTxtBoxKeyPress);
            txtScaleWidth.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(OnTxtBoxKeyPress);
            chkBoxLockAspectRatio.Click -= new EventHandler(chkBoxLockAspectRatio_Click);
            // to get ready for timer event
            m_Timer.Tick -= new System.EventHandler(m_Timer_Tick);
        }

        /// <summary>
        /// Checks txtWidth and txtHeight against the current annotation's value passed in as text.
        /// It returns true when the text parses as a double, or when it is empty and the annotation
        /// is merged. Otherwise it sets e.Cancel, shows a warning and returns false.
        /// </summary>
        private bool OnDoubleTextBoxValidating(System.Windows.Forms.TextBox txtBox, string lastGoodValueString, System.ComponentModel.CancelEventArgs e)
        {
            //If Validating fails with invalid value then we are showing validating icon also at a time.
            // For that error icon should be clear and show invalid value validating error icon.

            if (string.Compare(lastGoodValueString, "Infinity") == 0)
            {
                // The text "Infinity" is treated as no value, so an empty box counts as the
                // unchanged last good value for an unset dimension.
                lastGoodValueString = string.Empty;
            }
            // A disabled box only has its warning cleared; the checks below still run.
            if (txtBox.Enabled == false)
            {
                m_WarningProvider.SetError(txtBox, string.Empty);
            }
            string newValueString = txtBox.Text;
            try
            {
                // Unchanged text is rejected only when HandleWarnings returns false. In that case
                // focus stays in the box until that warning is resolved.
                if ((newValueString == lastGoodValueString) && (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, txtBox) == false))
                {
                    //to protect the ui in the case of image modified at the other place validate in next time if first not validate
                    e.Cancel = true;
                    return false;
                }

                // An empty box is handled here. For a non-merged annotation it is rejected and its
                // text reverted immediately; for a merged annotation it is accepted and the caller
                // stores PositiveInfinity. Example: BodyH is 480 and the user clears the box, so
                // the box shows 480 again with a warning.
                if (string.IsNullOrEmpty(txtBox.Text))
                {
                    if (!m_originalAnnotation.IsMergedAnnotation)
                    {
                        m_ChangeProvider.SetError(txtBox, string.Empty);
                        m_ctrlWithWarning = txtBox;
                        m_goodValue = lastGoodValueString;
                        string msg = string.Empty;
                        // The message joins the empty-value text with the must-be-greater-than-0
                        // text.
                        msg = string.Format(Properties.Resources.Empty_NotValidVal, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 0);
                        m_ChangeProvider.SetError(txtBox, string.Empty);
                        m_WarningProvider.SetError(txtBox, msg);
                        //convert.default double gives 0 value of empty string.
                        //So set previous vlaue of text box on validate/invalid condition for Empty.
                        txtBox.Text = m_goodValue;

                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        e.Cancel = true;
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                // The number is parsed only to raise FormatException for bad text, using the
                // current culture. Callers parse it again to use the value.
                System.Convert.ToDouble(txtBox.Text);
                m_WarningProvider.SetError(txtBox, string.Empty);

                return true;
            }
            catch (FormatException)
            {
                // Bad text reverts to the last good value at once. The box and value are also
                // recorded so the timer tick restores them if the warning is still shown then.
                string msg = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, "0");
                m_ChangeProvider.SetError(txtBox, string.Empty);
                m_WarningProvider.SetError(txtBox, msg);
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
        /// Does the same checks as OnDoubleTextBoxValidating for the scale-percentage boxes and the
        /// X and Y handlers, with two differences. An empty box on a non-merged annotation is
        /// rejected only when the box is not named txtWidth or txtHeight. Rejected text is not
        /// reverted here but left for m_Timer_Tick to restore.
        /// </summary>
        private bool ValidateTextBox(System.Windows.Forms.TextBox txtBox, string lastGoodValueString, System.ComponentModel.CancelEventArgs e)
        {
            if (string.Compare(lastGoodValueString, "Infinity") == 0)
            {
                lastGoodValueString = string.Empty;
            }
            if (txtBox.Enabled == false)
            {
                m_WarningProvider.SetError(txtBox, string.Empty);
            }
            string newValueString = txtBox.Text;
            try
            {
                if ((newValueString == lastGoodValueString) && (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, txtBox) == false))
                {
                    //to protect the ui in the case of image modified at the other place validate in next time if first not validate
                    e.Cancel = true;
                    return false;
                }


                if (string.IsNullOrEmpty(txtBox.Text))
                {
                    if (!m_originalAnnotation.IsMergedAnnotation)
                    {
                        // The comparison uses the Name strings assigned in InitializeComponent, so
                        // renaming those controls changes which boxes may be empty.
                        if(txtBox.Name != "txtWidth" && txtBox.Name != "txtHeight")
                        {
                            m_ChangeProvider.SetError(txtBox, string.Empty);
                            m_ctrlWithWarning = txtBox;
                            m_goodValue = lastGoodValueString;
                            string msg = string.Empty;
                            msg = string.Format(Properties.Resources.Empty_NotValidVal, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 0);
                            m_ChangeProvider.SetError(txtBox, string.Empty);
                            m_WarningProvider.SetError(txtBox, msg);
                            m_Timer.Enabled = true;
                            m_Timer.Start();

                            e.Cancel = true;
                            return false;
                        }
                        else
	                    {
    		                return true;
	                    }
                       
                    }
                    else
                    {
                        return true;
                    }
                }
                // Parsed only to raise FormatException; the value is not kept.
                System.Convert.ToDouble(txtBox.Text);
                m_WarningProvider.SetError(txtBox, string.Empty);

                return true;
            }
            catch (FormatException)
            {
                string msg = string.Empty;
                msg = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 0);
                m_ChangeProvider.SetError(txtBox, string.Empty);
                m_WarningProvider.SetError(txtBox, msg);
                m_Timer.Enabled = true;
                m_Timer.Start();

                m_ctrlWithWarning = txtBox;
                m_goodValue = lastGoodValueString;
                e.Cancel = true;
                return false;
            }
        }

        /// <summary>
        /// Clears only the warning provider; change and error icons stay.
        /// </summary>
        private void ClearIcons(System.Windows.Forms.TextBox txtBox)
        {
            m_WarningProvider.SetError(txtBox, string.Empty);            
        }

        /// <summary>
        /// Validates the FilePath
        /// </summary>
        private bool ValidateFilePath()
        {
            // Checks the path stored in the current annotation, not the text in the box. Merged
            // annotations always pass. A blank or missing file removes the change and warning
            // icons from the path box, sets the error icon and returns false.
            if (!m_originalAnnotation.IsMergedAnnotation)
            {
                string filepath = m_currentAnnotation.FilePath;

                if (string.IsNullOrEmpty(filepath))
                {
                    m_ChangeProvider.SetError(txtFilepath, string.Empty);
                    m_WarningProvider.SetError(txtFilepath, string.Empty);
                    m_ErrorProvider.SetError(txtFilepath, Properties.Resources.ImageFileCannotBeBlank);
                    return false;
                }
                else if (!File.Exists(filepath))
                {
                    m_ChangeProvider.SetError(txtFilepath, string.Empty);
                    m_WarningProvider.SetError(txtFilepath, string.Empty);
					// The message names the text currently in the box.
					m_ErrorProvider.SetError(txtFilepath, string.Format(Properties.Resources.ImageFileDoesNotExist, txtFilepath.Text));
                    return false;
                }
                else
                {
                    // The only error icon this control sets is on the path box, so clearing it
                    // here leaves ErrorMessage empty.
                    m_ErrorProvider.SetError(txtFilepath, string.Empty);
                    return true;
                }
            }
            else
            {
                m_ErrorProvider.SetError(txtFilepath, string.Empty);
                return true;
            }
        }

        /// <summary>
        /// Compares each editable field of the original and current annotations. Each field gets a
        /// change icon showing the original value, or has its icon cleared when the values match.
        /// The path is compared only when both paths are non-empty, so moving to or from an empty
        /// path shows no change icon.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            string msg = string.Empty;

            if (!string.IsNullOrEmpty(m_originalAnnotation.FilePath) && !string.IsNullOrEmpty(m_currentAnnotation.FilePath))
            {
                if (string.Compare(m_originalAnnotation.FilePath, m_currentAnnotation.FilePath) != 0)
                {
                    if (!string.IsNullOrEmpty(m_originalAnnotation.FilePath))
                    {
                        msg = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.FilePath);
                    }
                    else
                    {
                        msg = string.Format(Properties.Resources.ValueChangedOriginalValue_0, Properties.Resources.Empty);
                    }

                    m_ChangeProvider.SetError(txtFilepath, msg);
                }
                else
                {
                    m_ChangeProvider.SetError(txtFilepath, string.Empty);
                }
            }
            else
            {
                m_ChangeProvider.SetError(txtFilepath, string.Empty);
            }
            // The message shows the original orientation through the same display string used for
            // the list items.
            if (m_originalAnnotation.AnnotationOrientation != m_currentAnnotation.AnnotationOrientation)
            {
                msg = string.Format(Properties.Resources.ValueChangedOriginalValue_0, BaseUtilities.GetEnumString(m_originalAnnotation.AnnotationOrientation, true));
                m_ChangeProvider.SetError(cmbOrientation, msg);
            }
            else
            {
                m_ChangeProvider.SetError(cmbOrientation, string.Empty);
            }

            // The percentages are compared through ToString, so two values that print the same
            // count as unchanged. Example: 100 and 100.0 both print "100".
            if (string.Compare(m_originalAnnotation.ScaleWidthPercent.ToString(), m_currentAnnotation.ScaleWidthPercent.ToString()) != 0)
            {
                msg = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.ScaleWidthPercent);
                m_ChangeProvider.SetError(txtScaleWidth, msg);
            }
            else
            {
                m_ChangeProvider.SetError(txtScaleWidth, string.Empty);
            }

            if (string.Compare(m_originalAnnotation.ScaleHeightPercent.ToString(), m_currentAnnotation.ScaleHeightPercent.ToString()) != 0)
            {
                msg = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.ScaleHeightPercent);
                m_ChangeProvider.SetError(txtScaleHeight, msg);
            }
            else
            {
                m_ChangeProvider.SetError(txtScaleHeight, string.Empty);
            }


            // Widths are compared as doubles. An original of PositiveInfinity is shown with the
            // Empty resource text instead of "Infinity".
            if (m_originalAnnotation.BodyW != m_currentAnnotation.BodyW)
            {
                if (m_originalAnnotation.BodyW == double.PositiveInfinity)
                {
                    msg = string.Format(Properties.Resources.ValueChangedOriginalValue_0, Properties.Resources.Empty);
                }
                else
                {
                    msg = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.BodyW.ToString());
                }
                m_ChangeProvider.SetError(txtWidth, msg);
            }
            else
            {
                m_ChangeProvider.SetError(txtWidth, string.Empty);
            }

            if (m_originalAnnotation.BodyH != m_currentAnnotation.BodyH)
            {
                if (m_originalAnnotation.BodyH == double.PositiveInfinity)
                {
                    msg = string.Format(Properties.Resources.ValueChangedOriginalValue_0, Properties.Resources.Empty);
                }
                else
                {
                    msg = string.Format(Properties.Resources.ValueChangedOriginalValue_0, m_originalAnnotation.BodyH.ToString());
                }
                m_ChangeProvider.SetError(txtHeight, msg);
            }
            else
            {
                m_ChangeProvider.SetError(txtHeight, string.Empty);
            }

            // The message describes the original state of the lock: checked or unchecked.
            if (m_originalAnnotation.LockAspectRatio != m_currentAnnotation.LockAspectRatio)
            {
                if (m_originalAnnotation.LockAspectRatio == true)
                {
                    msg = Properties.Resources.ValueChangedChecked;
                }
                else
                {
                    msg = Properties.Resources.ValueChangedUnchecked;
                }
                m_ChangeProvider.SetError(chkBoxLockAspectRatio, msg);
            }
            else
            {
                m_ChangeProvider.SetError(chkBoxLockAspectRatio, string.Empty);
            }
        }

        /// <summary>
        /// This function sets the current annotation if the value is different than the original value.
        /// This function sets the error icon with the appropriate message if the value is different than the original value
        /// </summary>
        private void chkBoxLockAspectRatio_Click(object sender, EventArgs e)
        {
            //set the control value in the current annotation
            m_currentAnnotation.LockAspectRatio = chkBoxLockAspectRatio.Checked;
            // With the default AutoCheck, Checked has already toggled when Click fires, so the new
            // state is stored. Changing the lock does not recompute any sizes; it only affects
            // later edits.
            CheckForChangesAndSetIcon();
            ValidateFilePath();
        }

        /// <summary>
        /// Turns an accepted width percentage into a body width against m_width. When the lock is
        /// on, it also derives the height from the aspect ratio and the height percentage from
        /// m_height. Example: m_width 400, m_height 200, ratio 2, and the user enters 50. BodyW
        /// becomes 200; with the lock on, BodyH becomes 100 and ScaleHeightPercent becomes 50.
        /// </summary>
        private void txtScaleWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox txtBox = sender as System.Windows.Forms.TextBox;

            if (ValidateTextBox(txtBox, m_currentAnnotation.ScaleWidthPercent.ToString(), e))
            {
                //Validate whether a value has been entered in the textbox (other than Empty)
                if (!string.IsNullOrEmpty(txtBox.Text))
                {
                    //Validate that the value in the textbox is > 0
                    double checkValue = System.Convert.ToDouble(txtBox.Text);
                    // Zero passes this check; negative numbers go to the warning branch.
                    if (checkValue >= 0)
                    {
                        if (m_width != double.PositiveInfinity)
                        {
                            // When the unscaled width is infinite, the body width and its box are
                            // left unchanged.
                            m_currentAnnotation.BodyW = ((checkValue / 100) * m_width); //This is in *24k units
                            txtWidth.Text = m_currentAnnotation.BodyW.ToString();
                        }
                        if (m_currentAnnotation.LockAspectRatio)
                        {
                            // The height is derived only when the width base is finite, so BodyW
                            // holds a real scaled value.
                            if ((m_aspectRatio.CompareTo(double.NaN) != 0) && (!double.IsInfinity(m_width)))
                            {
                                m_currentAnnotation.BodyH = (m_currentAnnotation.BodyW / m_aspectRatio); //This is in *24k units
                                txtHeight.Text = m_currentAnnotation.BodyH.ToString();
                            }

                            if (m_aspectRatio.CompareTo(double.NaN) != 0)
                            {
                                m_currentAnnotation.ScaleHeightPercent = ((m_currentAnnotation.BodyH / m_height) * 100);
                                txtScaleHeight.Text = m_currentAnnotation.ScaleHeightPercent.ToString();
                            }
                        }

                        // The typed percentage is stored last. ValidateTextBox above reads the old
                        // value of this property as the last good value.
                        m_currentAnnotation.ScaleWidthPercent = System.Convert.ToDouble(checkValue);
                    }
                    else
                    {
                        // Reached only by text that parses but is negative. The warning is shown,
                        // the stored percentage is recorded as the value to restore on the timer
                        // tick, and validation is cancelled.
                        string newValueString = txtBox.Text;
                        if ((newValueString == m_currentAnnotation.ScaleWidthPercent.ToString()) && (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, txtBox) == false))
                        {
                            e.Cancel = true; //allow the user to correct the invalid value. Continue.
                        }

                        string msg = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 0);
                        m_ChangeProvider.SetError(txtBox, string.Empty);
                        m_WarningProvider.SetError(txtBox, msg);
                        m_ctrlWithWarning = txtBox;
                        m_goodValue = m_currentAnnotation.ScaleWidthPercent.ToString();
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        e.Cancel = true;
                    }
                }
            }

            CheckForChangesAndSetIcon();
            ValidateFilePath();
        }


        /// <summary>
        /// Mirrors the width-percentage handler for height. Example: m_height 200, m_width 400,
        /// ratio 2, and the user enters 150. BodyH becomes 300; with the lock on, BodyW becomes 600
        /// and ScaleWidthPercent becomes 150.
        /// </summary>
        private void txtScaleHeight_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox txtBox = sender as System.Windows.Forms.TextBox;

            if (ValidateTextBox(txtBox, m_currentAnnotation.ScaleHeightPercent.ToString(), e))
            {
                //Validate whether a value has been entered in the textbox (other than Empty)
                if (!string.IsNullOrEmpty(txtBox.Text))
                {
                    //Validate that the value in the textbox is > 0
                    double checkValue = System.Convert.ToDouble(txtBox.Text);
                    if (checkValue >= 0)
                    {
                        if (m_height != double.PositiveInfinity)
                        {
                            m_currentAnnotation.BodyH = ((checkValue / 100) * m_height); //This is in *24k units
                            txtHeight.Text = m_currentAnnotation.BodyH.ToString();
                        }
                        if (m_currentAnnotation.LockAspectRatio)
                        {
                            // Here the width is derived from the aspect ratio and the new BodyH
                            // whenever the width base is finite.
                            if (m_width != double.PositiveInfinity)
                            {
                                m_currentAnnotation.BodyW = (m_aspectRatio * m_currentAnnotation.BodyH); //This is in *24k units
                                txtWidth.Text = m_currentAnnotation.BodyW.ToString();
                            }

                            if(m_aspectRatio != double.NaN)
                            {
                                m_currentAnnotation.ScaleWidthPercent =  ((m_currentAnnotation.BodyW / m_width) * 100); 
                                txtScaleWidth.Text = m_currentAnnotation.ScaleWidthPercent.ToString();
                            }
                        }
                        // The typed percentage is kept as entered, while the width percentage
                        // above is recomputed from the derived width.
                        m_currentAnnotation.ScaleHeightPercent = checkValue;
                    }
                    else
                    {
                        string newValueString = txtBox.Text;
                        if ((newValueString == m_currentAnnotation.ScaleHeightPercent.ToString()) && (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, txtBox) == false))
                        {
                            e.Cancel = true; //allow the user to correct the invalid value. Continue.
                        }

                        string msg = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 0);
                        m_ChangeProvider.SetError(txtBox, string.Empty);
                        m_WarningProvider.SetError(txtBox, msg);                       
                        m_ctrlWithWarning = txtBox;
                        m_goodValue = m_currentAnnotation.ScaleHeightPercent.ToString(); ;
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        e.Cancel = true; //this value will never be Infinity (since the user has performed an unscaling in this session
                    }
                }
            }
            CheckForChangesAndSetIcon();
            ValidateFilePath();
        }

        /// <summary>
        /// Handles a body height typed directly. The height percentage is derived from m_height.
        /// With the lock on, width and width percentage are recomputed only when the value differs
        /// from the stored BodyH. Example: m_height 200, m_width 400, ratio 2, and the user types
        /// 100. ScaleHeightPercent becomes 50, BodyW becomes 200 and ScaleWidthPercent becomes 50.
        /// </summary>
        private void txtHeight_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox txtBox = sender as System.Windows.Forms.TextBox;

            if(OnDoubleTextBoxValidating(txtBox, m_currentAnnotation.BodyH.ToString(), e))
            {
                //Validate whether a value has been entered in the textbox (other than Empty)
                if (!string.IsNullOrEmpty(txtBox.Text))
                {
                    //Validate that the value in the textbox is > 0
                    double checkValue = System.Convert.ToDouble(txtBox.Text);
                    if (checkValue >= 0)
                    {
                        if(m_height != double.PositiveInfinity)
                        {
                            m_currentAnnotation.ScaleHeightPercent = ((checkValue / m_height) * 100); 
                            txtScaleHeight.Text = m_currentAnnotation.ScaleHeightPercent.ToString();
                        }
                        // This compares against BodyH before it is overwritten at the end of the
                        // branch. Moving that assignment earlier would stop the lock from ever
                        // applying, and the check keeps re-validation of an unchanged height from
                        // overwriting a separately edited width.
                        if (m_currentAnnotation.LockAspectRatio && checkValue != m_currentAnnotation.BodyH) //If the value has changed only
                        {
                            if (m_aspectRatio.CompareTo(double.NaN) != 0)
                            {
                                m_currentAnnotation.BodyW = (m_aspectRatio * checkValue);
                                txtWidth.Text = m_currentAnnotation.BodyW.ToString();
                            }

							// BodyW here is either the newly derived width or the existing one
							// when the ratio is NaN.
							if(m_width != double.PositiveInfinity)
							{
								m_currentAnnotation.ScaleWidthPercent = ((m_currentAnnotation.BodyW / m_width) * 100); 
								txtScaleWidth.Text = m_currentAnnotation.ScaleWidthPercent.ToString(); 
							}
                        }
                        // The height is stored after the derived values, which is what the
                        // changed-value test above relies on.
                        m_currentAnnotation.BodyH = checkValue;
                    }
                    else
                    {
                        // Reached only by text that parses but is negative. The stored height is
                        // recorded as the value to restore on the timer tick.
                        string newValueString = txtBox.Text;
                            if ((newValueString == m_currentAnnotation.BodyH.ToString()) && (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, txtBox) == false))
                            {
                                e.Cancel = true; //allow the user to correct the invalid value. Continue.
                            }

                            string msg = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 0);
                            m_ChangeProvider.SetError(txtBox, string.Empty);
                            m_WarningProvider.SetError(txtBox, msg);
                            m_ctrlWithWarning = txtBox;
                            m_goodValue = m_currentAnnotation.BodyH.ToString();
                            m_Timer.Enabled = true;
                            m_Timer.Start();
                            e.Cancel = true; //this value will never be Infinity (since the user has performed an unscaling in this session
                    }
                }
                else
                {
                    // An empty box reaches this only for a merged annotation, because
                    // OnDoubleTextBoxValidating rejects it otherwise. PositiveInfinity is stored,
                    // which PopulateUIControl shows as an empty box.
                    m_currentAnnotation.BodyH = double.PositiveInfinity;
                }

            }
            CheckForChangesAndSetIcon();
            ValidateFilePath();
        }

        /// <summary>
        /// Mirrors txtHeight_Validating for width. Example: ratio 2, m_width 400, and the user
        /// types 300. ScaleWidthPercent becomes 75; with the lock on and a changed value, BodyH
        /// becomes 150.
        /// </summary>
        private void txtWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox txtBox = sender as System.Windows.Forms.TextBox;

            if(OnDoubleTextBoxValidating(txtBox, m_currentAnnotation.BodyW.ToString(), e))
            {
                //Validate whether a value has been entered in the textbox (other than Empty)
                if (!string.IsNullOrEmpty(txtBox.Text))
                {
                    //Validate that the value in the textbox is > 0
                    double checkValue = System.Convert.ToDouble(txtBox.Text);
                    if (checkValue >= 0)
                    {
						if(m_width != double.PositiveInfinity)
						{
							m_currentAnnotation.ScaleWidthPercent = ((checkValue / m_width) * 100); 
							txtScaleWidth.Text = m_currentAnnotation.ScaleWidthPercent.ToString();
						}
                        // As for height, this comparison must run before BodyW is assigned at the
                        // end of the branch.
                        if (m_currentAnnotation.LockAspectRatio && checkValue != m_currentAnnotation.BodyW)
                        {
                            if (m_aspectRatio.CompareTo(double.NaN) != 0)
                            {
                                m_currentAnnotation.BodyH = (checkValue / m_aspectRatio);
                                txtHeight.Text = m_currentAnnotation.BodyH.ToString();
                            }

                            if (m_height != double.PositiveInfinity)
                            {
                                m_currentAnnotation.ScaleHeightPercent = ((m_currentAnnotation.BodyH / m_height) * 100);
                                txtScaleHeight.Text = m_currentAnnotation.ScaleHeightPercent.ToString();
                            }
                        }
                        // The width is stored after the derived height and height percentage.
                        m_currentAnnotation.BodyW = checkValue;
                    }
                    else
                    {
                        // Reached only by text that parses but is negative. The stored width is
                        // recorded as the value to restore.
                        string newValueString = txtBox.Text;
                            if ((newValueString == m_currentAnnotation.BodyW.ToString()) && (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, txtBox) == false))
                            {
                                e.Cancel = true; //allow the user to correct the invalid value. Continue.
                            }

                            string msg = string.Format(Properties.Resources.mesg_InvalidValue, txtBox.Text) + string.Format(Properties.Resources.Val_Must_Be_Number_GreaterThan, 0);
                            m_ChangeProvider.SetError(txtBox, string.Empty);
                            m_WarningProvider.SetError(txtBox, msg);
                            m_ctrlWithWarning = txtBox;
                            m_goodValue = m_currentAnnotation.BodyW.ToString();
                            m_Timer.Enabled = true;
                            m_Timer.Start();
                            e.Cancel = true;
                    }
                }
                else
                {
                    // Only merged annotations reach this; an empty width is stored as
                    // PositiveInfinity.
                    m_currentAnnotation.BodyW = double.PositiveInfinity;
                }

            }
            
            CheckForChangesAndSetIcon();
            ValidateFilePath();
        }

        /// <summary>
        /// Passing the event args lets SetImagePath cancel validation and keep focus when the file
        /// cannot be used.
        /// </summary>
        private void txtFilepath_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SetImagePath(txtFilepath.Text, e);
        }
		
        /// <summary>
        /// Opens a file dialog and hands the chosen file to SetImagePath. The starting folder comes
        /// from the original annotation's folder and file name if it has a path, then from the last
        /// used folder, then from CoreUtilities.GetCustomerHomePath.
        /// </summary>
        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = Properties.Resources.Msg_OpenImageFile;

            //Open the dialog from the directory where the current annotion resides
			if (!string.IsNullOrEmpty(m_originalAnnotation.FilePath))
			{
				// GetFullPath resolves a relative stored path against the process's current
				// directory before the folder is taken.
				openFileDialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(m_originalAnnotation.FilePath));
				openFileDialog.FileName = Path.GetFileName(m_originalAnnotation.FilePath);
			}
            else if (!string.IsNullOrEmpty(m_lastUsedImageAnnotationFolder))
            {
                // Used only when the original annotation has no path.
                openFileDialog.InitialDirectory = m_lastUsedImageAnnotationFolder;
            }
            else
            {
                openFileDialog.InitialDirectory = CoreUtilities.GetCustomerHomePath();
            }

            //Set the filter so that the last accesed image type is one the top
            switch(m_lastOpenedImageType)
            {
                // The filter is pairs of description and pattern separated by '|'. The first pair
                // is the dialog's default, so the type opened last comes first. Any other
                // ImageFileType value leaves Filter unset.
                case ImageFileType.JPG:
                    openFileDialog.Filter = Properties.Resources.JPEGFiles + "| *.jpg|" + Properties.Resources.MolFiles + "| *.mol";
                    break;

                case ImageFileType.Mol:
                    openFileDialog.Filter = Properties.Resources.MolFiles + "| *.mol|" + Properties.Resources.JPEGFiles + "| *.jpg";
                    break;
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Both .jpg and .jpeg count as JPG. Other extensions leave the remembered type
                // unchanged.
                if(string.Compare(Path.GetExtension(openFileDialog.FileName).ToLower(), ".jpg") == 0 ||
                    string.Compare(Path.GetExtension(openFileDialog.FileName).ToLower(), ".jpeg") == 0)
                    m_lastOpenedImageType = ImageFileType.JPG;
                else if(string.Compare(Path.GetExtension(openFileDialog.FileName).ToLower(), ".mol") == 0)
                    m_lastOpenedImageType = ImageFileType.Mol;

                  //pass the filename on and let it determine width and height
                SetImagePath(openFileDialog.FileName, null);

                //store the current path for future annotation openings
                m_lastUsedImageAnnotationFolder = Path.GetDirectoryName(openFileDialog.FileName);
            }

            // The icons are refreshed even when the dialog is cancelled.
            CheckForChangesAndSetIcon();
            ValidateFilePath();
        }

        /// <summary>
        /// Typing in a box clears its warning at once, so m_Timer_Tick finds no warning and does
        /// not overwrite the new text.
        /// </summary>
        private void OnTxtBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            ClearIcons(sender as TextBox);
        }

        /// <summary>
        /// Parses the box into BodyYDC once ValidateTextBox accepts it, then refreshes the icons.
        /// </summary>
        private void txtY_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox txtBox = sender as System.Windows.Forms.TextBox;

            if (ValidateTextBox(txtBox, m_currentAnnotation.BodyYDC.ToString(), e))
            {
                m_currentAnnotation.BodyYDC = System.Convert.ToDouble(txtBox.Text);
            }
            CheckForChangesAndSetIcon();
            ValidateFilePath();
        }

        /// <summary>
        /// Parses the box into BodyXDC once ValidateTextBox accepts it, then refreshes the icons.
        /// </summary>
        private void txtX_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox txtBox = sender as System.Windows.Forms.TextBox;

            if (ValidateTextBox(txtBox, m_currentAnnotation.BodyXDC.ToString(), e))
            {
                m_currentAnnotation.BodyXDC = System.Convert.ToDouble(txtBox.Text);
            }
            CheckForChangesAndSetIcon();
            ValidateFilePath();
        }

        /// <summary>
        /// This function called when the selected orientation is changed.
        /// </summary>
        private void cmbOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected item's text selects the orientation. Text that matches none of the
            // three cases leaves the current orientation unchanged.
            switch (cmbOrientation.SelectedItem.ToString())
            {
                case "0":
                    m_currentAnnotation.AnnotationOrientation = Orientation.Horizontal;
                    break;

                case "90":
                    m_currentAnnotation.AnnotationOrientation = Orientation.VerticalLeftHandSide;
                    break;

                case "-90":
                    m_currentAnnotation.AnnotationOrientation = Orientation.VerticalRightHandSide;
                    break;
            }

            CheckForChangesAndSetIcon();
            ValidateFilePath();
        }
        #endregion

        /// <summary>
        /// Runs HandleTimerEvent first. Then, if a control was recorded and it still shows a
        /// warning, its text is reverted to m_goodValue. A warning cleared by typing means the
        /// user's new text is kept.
        /// </summary>
        private void m_Timer_Tick(object sender, System.EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
            if (m_ctrlWithWarning != null) //validating
            {
                if (m_WarningProvider.GetError(m_ctrlWithWarning) != string.Empty) //bad value
                {
                    // Any recorded control that is not a TextBox is treated as a ComboBox.
                    if (m_ctrlWithWarning is System.Windows.Forms.TextBox)
                    {
                        (m_ctrlWithWarning as System.Windows.Forms.TextBox).Text = m_goodValue;
                    }
                    else
                    {
                        (m_ctrlWithWarning as System.Windows.Forms.ComboBox).Text = m_goodValue;
                    }
                }
            }
        }

        #region IUIParamAnnotationControl Members
        /// <summary>
        /// The setter casts with "as", so an annotation of another type is stored as null.
        /// </summary>
        public IAnnotation CurrentAnnotation
        {
            get
            {
                return m_currentAnnotation;
            }
            set
            {
                m_currentAnnotation = value as ImageAnnotation;
            }
        }

        /// <summary>
        /// Returns the text of the path box's error icon, which is what ValidateFilePath last set.
        /// The setter throws NotSupportedException.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return m_ErrorProvider.GetError(txtFilepath);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Throws NotSupportedException on every call.
        /// </summary>
        public void ForceValidation()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sets the baseline for change icons; it must be set before InitializeControl.
        /// </summary>
        public IAnnotation OriginalAnnotation
        {
            get
            {
                return m_originalAnnotation;
            }
            set
            {
                m_originalAnnotation = value as ImageAnnotation;
            }
        }

        /// <summary>
        /// Passed to annotationTypeControl1 only during InitializeControl.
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
        /// Lets a host carry the filter order from one instance of the panel to the next.
        /// </summary>
        public ImageFileType LastImageType
        {
            get
            {
                return m_lastOpenedImageType;
            }
            set
            {
                m_lastOpenedImageType = value;
            }
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Returns the change-icon text for a control, or an empty string when that control matches
        /// the original.
        /// </summary>
        public string GetChangeMessage(Control control)
        {
            return m_ChangeProvider.GetError(control);
        }

        /// <summary>
        /// Lets a host keep the last Browse folder across instances; it is used only when the
        /// original annotation has no path.
        /// </summary>
        public string LastUsedImageAnnotationFolder
        {
            get
            {
                return m_lastUsedImageAnnotationFolder;
            }
            set
            {
                m_lastUsedImageAnnotationFolder = value;
            }
        }
        #endregion
        /// <summary>
        /// Function to validate associated ui control.
        /// </summary>
        /// <returns>true :valid false:invalid</returns>
        protected override bool VContinueOKButtonPress()
        {
            // Only the file path is checked here. The numeric fields rely on their own Validating
            // handlers.
            bool bReturn = true;
            bReturn = ValidateFilePath();
            return bReturn;
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components holds the designer-created components and is disposed only on an explicit
            // dispose, not from a finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // Base disposal runs in both cases so the control's own resources are released.
            base.Dispose( disposing );
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageAnnotationPropertiesControl));
            this.m_grpBoxProperties = new System.Windows.Forms.GroupBox();
            this.chkBoxLockAspectRatio = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPercent1 = new System.Windows.Forms.Label();
            this.txtScaleHeight = new System.Windows.Forms.TextBox();
            this.txtScaleWidth = new System.Windows.Forms.TextBox();
            this.lblScaleWidth = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblHeight = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblDegrees = new System.Windows.Forms.Label();
            this.cmbOrientation = new System.Windows.Forms.ComboBox();
            this.lblOrientation = new System.Windows.Forms.Label();
            this.lblFilepath = new System.Windows.Forms.Label();
            this.txtFilepath = new System.Windows.Forms.TextBox();
            this.annotationTypeControl1 = new Agilent.MassSpectrometry.DataAnalysis.AnnotationTypeControl();
            this.lblScaleHeight = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxProperties
            // 
            this.m_grpBoxProperties.Controls.Add(this.chkBoxLockAspectRatio);
            this.m_grpBoxProperties.Controls.Add(this.label1);
            this.m_grpBoxProperties.Controls.Add(this.lblPercent1);
            this.m_grpBoxProperties.Controls.Add(this.txtScaleHeight);
            this.m_grpBoxProperties.Controls.Add(this.txtScaleWidth);
            this.m_grpBoxProperties.Controls.Add(this.lblScaleWidth);
            this.m_grpBoxProperties.Controls.Add(this.txtHeight);
            this.m_grpBoxProperties.Controls.Add(this.txtWidth);
            this.m_grpBoxProperties.Controls.Add(this.btnBrowse);
            this.m_grpBoxProperties.Controls.Add(this.lblHeight);
            this.m_grpBoxProperties.Controls.Add(this.lblWidth);
            this.m_grpBoxProperties.Controls.Add(this.lblDegrees);
            this.m_grpBoxProperties.Controls.Add(this.cmbOrientation);
            this.m_grpBoxProperties.Controls.Add(this.lblOrientation);
            this.m_grpBoxProperties.Controls.Add(this.lblFilepath);
            this.m_grpBoxProperties.Controls.Add(this.txtFilepath);
            this.m_grpBoxProperties.Controls.Add(this.annotationTypeControl1);
            this.m_grpBoxProperties.Controls.Add(this.lblScaleHeight);
            resources.ApplyResources(this.m_grpBoxProperties, "m_grpBoxProperties");
            this.m_grpBoxProperties.Name = "m_grpBoxProperties";
            this.m_grpBoxProperties.TabStop = false;
            // 
            // chkBoxLockAspectRatio
            // 
            resources.ApplyResources(this.chkBoxLockAspectRatio, "chkBoxLockAspectRatio");
            this.chkBoxLockAspectRatio.Name = "chkBoxLockAspectRatio";
            this.chkBoxLockAspectRatio.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblPercent1
            // 
            resources.ApplyResources(this.lblPercent1, "lblPercent1");
            this.lblPercent1.Name = "lblPercent1";
            // 
            // txtScaleHeight
            // 
            resources.ApplyResources(this.txtScaleHeight, "txtScaleHeight");
            this.txtScaleHeight.Name = "txtScaleHeight";
            // 
            // txtScaleWidth
            // 
            resources.ApplyResources(this.txtScaleWidth, "txtScaleWidth");
            this.txtScaleWidth.Name = "txtScaleWidth";
            // 
            // lblScaleWidth
            // 
            resources.ApplyResources(this.lblScaleWidth, "lblScaleWidth");
            this.lblScaleWidth.Name = "lblScaleWidth";
            // 
            // txtHeight
            // 
            resources.ApplyResources(this.txtHeight, "txtHeight");
            this.txtHeight.Name = "txtHeight";
            // 
            // txtWidth
            // 
            resources.ApplyResources(this.txtWidth, "txtWidth");
            this.txtWidth.Name = "txtWidth";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // lblDegrees
            // 
            resources.ApplyResources(this.lblDegrees, "lblDegrees");
            this.lblDegrees.Name = "lblDegrees";
            // 
            // cmbOrientation
            // 
            this.cmbOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOrientation.FormattingEnabled = true;
            resources.ApplyResources(this.cmbOrientation, "cmbOrientation");
            this.cmbOrientation.Name = "cmbOrientation";
            // 
            // lblOrientation
            // 
            resources.ApplyResources(this.lblOrientation, "lblOrientation");
            this.lblOrientation.Name = "lblOrientation";
            // 
            // lblFilepath
            // 
            resources.ApplyResources(this.lblFilepath, "lblFilepath");
            this.lblFilepath.Name = "lblFilepath";
            // 
            // txtFilepath
            // 
            resources.ApplyResources(this.txtFilepath, "txtFilepath");
            this.txtFilepath.Name = "txtFilepath";
            // 
            // annotationTypeControl1
            // 
            this.annotationTypeControl1.CurrentAnnotation = null;
            resources.ApplyResources(this.annotationTypeControl1, "annotationTypeControl1");
            this.annotationTypeControl1.Name = "annotationTypeControl1";
            this.annotationTypeControl1.OriginalAnnotation = null;
            // 
            // lblScaleHeight
            // 
            resources.ApplyResources(this.lblScaleHeight, "lblScaleHeight");
            this.lblScaleHeight.Name = "lblScaleHeight";
            // 
            // ImageAnnotationPropertiesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_grpBoxProperties);
            this.Name = "ImageAnnotationPropertiesControl";
            this.Controls.SetChildIndex(this.m_grpBoxProperties, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxProperties.ResumeLayout(false);
            this.m_grpBoxProperties.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
