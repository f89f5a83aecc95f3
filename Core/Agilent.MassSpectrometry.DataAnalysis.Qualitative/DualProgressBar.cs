/*
 * Shows a dialog with two progress bars: an upper file bar and a lower task bar. A caller feeds it
 * through ProcessAppProgressEvent. Each progress item shows, updates, hides or resets one bar and
 * stores that bar's label text. OnPaintBackground then draws each label only while its bar is
 * visible. Completed items close the form with OK. The Cancel button resets both bars and raises
 * CancelButtonEvent. On load the form centers itself over its Owner.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Summary description for DualProgressBar.
	/// </summary>
	public  class DualProgressBar : System.Windows.Forms.Form
	{
        /// <summary>
        /// Holds text such as "45%  Loading", drawn at (12,64) while the task bar is visible.
        /// </summary>
        private string m_TaskLabelText = string.Empty;
        /// <summary>
        /// Holds the raw stage message of the latest file item, drawn at (12,11) while the file bar
        /// is visible.
        /// </summary>
        private string m_FileLabelText = string.Empty;
        private System.Windows.Forms.HelpProvider m_helpProvider = new HelpProvider();

		public DualProgressBar(Icon icon)
		{
			InitializeComponent();
			// Both bars start hidden, so neither bar nor its label shows until the first Started
			// or Updated item arrives.
			this.m_FileProgressBar.Visible=false;
			this.m_TaskProgressBar.Visible = false;
			// The Manual start position keeps WinForms from overriding the location that OnLoad
			// sets.
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Icon = icon;                        
		}

    #region Delegates and Events
        
    // declare delegate for event
    /// <summary>
    /// Delegate for Dualprogress bar event
    /// </summary>
    public delegate void DualProgressBarEventHandler(object sender, EventArgs e);

    // declare event
    /// <summary>
    /// Event called by the progress bar
    /// </summary>
    public event DualProgressBarEventHandler CancelButtonEvent;
    /// <summary>
    /// Event called by the progress bar
    /// </summary>
    protected void FireCancelButtonEvent( EventArgs e )
      {
        // OnCancelButton_Click passes null here, so subscribers receive this form as sender and a
        // null EventArgs.
        EventHelper.FireEventSynchronously(CancelButtonEvent, new object[] {this,e});
      }

    #endregion

    #region Public Members
    /// <summary>
    /// Help Name Space
    /// </summary>
    public string HelpNamespace
    {
      set
      {
        m_helpProvider.HelpNamespace = value;
        // Help keyword and navigator are only registered from this setter, so the form has no F1
        // help until a namespace is assigned.
        InitializeOurHelp();
      }
    }  
    /// <summary>
    /// Process the app Progress Event
    /// </summary>
    /// <param name="eventArgs"></param>
    public void ProcessAppProgressEvent(AppProgressEventArgs eventArgs)
    {
      // For example, 45 and "Loading" format to "45%  Loading".
      string progressLabelFormat = "{0}%  {1}";

        try
        { 
          // Items are handled in order. A Completed item calls Close but the loop still runs over
          // the remaining items.
          foreach (AppProgressItem appProgressItem in eventArgs.AppProgressItems)
          {
            // FileProcessed items drive the upper bar; every other category drives the task bar.
            if (appProgressItem.ProgressCategory == ProgressCategory.FileProcessed)
            {
              switch (appProgressItem.ProgressStage)
              {
                case ProgressStage.Completed:
                  this.m_FileProgressBar.Visible = false;
                  this.m_FileProgressBar.Value = 0;
                     
                  // Completing the file stage closes the form with OK whatever state the task bar
                  // is in.
                  this.DialogResult = DialogResult.OK;
                  this.Close();
                  break;

                case ProgressStage.Started:
                  m_FileLabelText = appProgressItem.StageMessage;
                  this.m_FileProgressBar.Visible = true;
                  // A percent above 100 leaves the bar at its previous value, while the label text
                  // is still replaced.
                  if(appProgressItem.PercentComplete <= 100)
                    this.m_FileProgressBar.Value = appProgressItem.PercentComplete;
                  break;

                case ProgressStage.Updated:
                  m_FileLabelText = appProgressItem.StageMessage;
                  this.m_FileProgressBar.Visible = true;
                  if(appProgressItem.PercentComplete <= 100)
                    this.m_FileProgressBar.Value = appProgressItem.PercentComplete;
                  break;
       
                default:
                  break;
              }//end switch                
            }//end if (appProgressItem.ProgressCategory == ProgressCategory.FileProcessed)
            else
            {
              switch (appProgressItem.ProgressStage)
              {
                case ProgressStage.Completed:

                  this.m_TaskProgressBar.Visible = false;
                  
                  m_CancelButton.Enabled = (bool)appProgressItem.CanCancelTask;                                        
                         
                  // The task stage closes the form only when no file progress is showing;
                  // otherwise the form waits for the file Completed item.
                  if (m_FileProgressBar.Visible == false)
                  {
                    this.DialogResult = DialogResult.OK;
                    this.m_TaskProgressBar.Value = 0;
                    this.Close();
                  }
                  break;

                case ProgressStage.Updated:
                  // Unlike Started, Updated changes both the label and the bar only inside this
                  // 100 check, so an out-of-range update keeps the old text too.
                  if(appProgressItem.PercentComplete <= 100)
                  {
                    this.m_TaskLabelText = string.Format(NumberFormatInfo.CurrentInfo, progressLabelFormat, appProgressItem.PercentComplete, appProgressItem.StageMessage);
                    this.m_TaskProgressBar.Visible = true;
                    this.m_TaskProgressBar.Value = Convert.ToInt32(appProgressItem.PercentComplete);
                  } 
                  m_CancelButton.Enabled = (bool)appProgressItem.CanCancelTask;                
                  break;

                case ProgressStage.Started:
                  // Started sets the label and bar value without the 100 check.
                  this.m_TaskLabelText = string.Format(NumberFormatInfo.CurrentInfo, progressLabelFormat, appProgressItem.PercentComplete, appProgressItem.StageMessage);
                  this.m_TaskProgressBar.Visible = true;
                  this.m_TaskProgressBar.Value = Convert.ToInt32(appProgressItem.PercentComplete);
                  m_CancelButton.Enabled = (bool)appProgressItem.CanCancelTask;
              
                  break;
       
                default:
                  break;
              }//end switch 
            }//end else
          }//end for each
        }//end try
        finally
        {
            // Invalidate followed by Update repaints at once instead of waiting for the message
            // loop. This shows the new label text immediately, and the finally block runs it even
            // if an item throws.
            this.Invalidate();
            this.Update();
        }//end finally
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// OnLoad
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnLoad(object sender, EventArgs e)
    {
      // The form is positioned in Load, before it is first shown, so Owner is already known.
      SetDesktopLocation();
    }
    /// <summary>
    /// Sets the position of the Progress bar to the center of the owner window
    /// </summary>
    private void SetDesktopLocation()
    {
      // (30,30) is kept when there is no owner or the owner's width or height is not above 1.
      int x = 30;
      int y = 30;

      // Center the dialog if possible.
      if (Owner != null)
      {
        // Get the upper left coordinate
        int screenX = Owner.Location.X;
        int screenY = Owner.Location.Y;

        bool doShift = false;

        // If we're wide, shift horizontally
        if (Owner.Size.Width > 1)
        {
          // For example, an owner at (100,50) sized 800x600 with a 300x150 dialog gives x =
          // 100+400-150 = 350.
          screenX += Owner.Size.Width / 2;
          screenX -= this.Size.Width / 2;
          doShift = true;

          // Should we center vertically too?
          if (Owner.Size.Height > 1 && doShift == true)
          {
            // Continuing that example, y = 50+300-75 = 275.
            screenY += Owner.Size.Height / 2;
            screenY -= this.Size.Height / 2;
          }
          else
            doShift = false;

          // If we shifted, calculate new coordinates
          if (doShift)
          {
            // This is reached only when both owner dimensions exceed 1. If only the width does,
            // both coordinates stay at 30.
            x = screenX;
            y = screenY;
          }
        }
      }
      base.SetDesktopLocation(x, y);
    }
    /// <summary>
    /// OnCancelButton_Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCancelButton_Click(object sender, System.EventArgs e)
    {
      // The bars are reset before subscribers are notified, so a handler sees them at 0.
      this.DialogResult = DialogResult.Cancel;
      this.m_FileProgressBar.Value = 0;
      this.m_TaskProgressBar.Value = 0;

      //Fire the Cancel Event
      FireCancelButtonEvent(null);
    }
    /// <summary>
    /// Redraw text
    /// </summary>
    protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
    {
      base.OnPaintBackground(e);
      // Draw each line of text at start of its prog bar, for cases where 2 prog bars present:
      //     m_FileProgressBar   & m_TaskProgressBar

      // Font and brush to be used
      Font fLblFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);
      // The font and brush are created on every paint and disposed at the end of the method.
      SolidBrush sbBrush = new SolidBrush(System.Drawing.Color.Black);

      // Set coordinates to draw at - 12,11    and   12,64
      StringFormat sfFormat = new StringFormat();

      // Drawing is gated on visibility so a hidden bar's stale label is not shown.
      if (this.m_FileProgressBar.Visible == true)
      {
        e.Graphics.DrawString(m_FileLabelText, fLblFont, sbBrush, 12, 11, sfFormat);
      }

      if (this.m_TaskProgressBar.Visible == true)
      {
        e.Graphics.DrawString(m_TaskLabelText, fLblFont, sbBrush, 12, 64, sfFormat);
      }

      // Dispose of any resources created
      fLblFont.Dispose();
      sbBrush.Dispose();
    }
    
    private void InitializeOurHelp()
    {
      // The keyword is formatted with the invariant culture so its digits do not depend on the
      // user's locale. With the TopicId navigator set below, the help provider treats the keyword
      // as a topic ID.
      m_helpProvider.SetHelpKeyword(this, 16140.ToString(System.Globalization.CultureInfo.InvariantCulture));
      m_helpProvider.SetShowHelp(this, true);
      m_helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
    }
    #endregion

      #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {

      // Only designer-created components are released when disposing; the base class handles the
      // rest.
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ProgressBar m_FileProgressBar;
    private System.Windows.Forms.ProgressBar m_TaskProgressBar;
    private System.Windows.Forms.Button m_CancelButton;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DualProgressBar));
      this.m_FileProgressBar = new System.Windows.Forms.ProgressBar();
      this.m_TaskProgressBar = new System.Windows.Forms.ProgressBar();
      this.m_CancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // m_FileProgressBar
      // 
      resources.ApplyResources(this.m_FileProgressBar, "m_FileProgressBar");
      this.m_FileProgressBar.Name = "m_FileProgressBar";
      // 
      // m_TaskProgressBar
      // 
      resources.ApplyResources(this.m_TaskProgressBar, "m_TaskProgressBar");
      this.m_TaskProgressBar.Name = "m_TaskProgressBar";
      // 
      // m_CancelButton
      // 
      resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
      this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_CancelButton.Name = "m_CancelButton";
      this.m_CancelButton.UseVisualStyleBackColor = true;
      this.m_CancelButton.Click += new System.EventHandler(this.OnCancelButton_Click);
      // 
      // DualProgressBar
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_CancelButton;
      this.ControlBox = false;
      this.Controls.Add(this.m_CancelButton);
      this.Controls.Add(this.m_TaskProgressBar);
      this.Controls.Add(this.m_FileProgressBar);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DualProgressBar";
      this.Load += new System.EventHandler(this.OnLoad);
      this.ResumeLayout(false);
    }

    #endregion
    
  }
}
