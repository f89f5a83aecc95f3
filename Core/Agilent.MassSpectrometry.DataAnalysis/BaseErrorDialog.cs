/*
 * Reports errors either as a fixed-size modal form or on the console, and copies a compressed
 * trace log into an error-log folder. ShowMessage renders one user message: with details it uses
 * this form and a collapsible details pane, and without details it uses a standard MessageBox.
 * ShowException builds a details text from the exception chain and hands it to DumpDetails, trying
 * the default folder and then one under the startup path. Its message then reports which folder
 * received the log. Form sizing is shared state: InitializeSizes resets it, SetMsgTextSize
 * stretches it to the message, and the Details button toggles between the two heights.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Globalization;
using Utilities = Agilent.MassSpectrometry.Utilities;
using Agilent.MassSpectrometry.ErrorReporting;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	internal class BaseErrorDialog : System.Windows.Forms.Form
	{
        /// <summary>
        /// The file count at which DumpDetails deletes the oldest file in the log folder before
        /// copying in a new log.
        /// </summary>
        const int m_TotalLogSize        = 10;
        const int m_MsgTextCharCount    = 66;          //Default number of characters in a message text line
        const int m_MsgTextLineHeight   = 22;          //Default message text line height
        /// <summary>
        /// First folder tried for log copies; the console messages and the log-failure message also
        /// name this path.
        /// </summary>
        const string DEFAULT_ERRLOG_LOCATION = @"C:\temp\TallalorErrorLogs";

		private System.Windows.Forms.Button m_DetailsBtn;
		private System.Windows.Forms.Button m_OkBtn;
        private System.Windows.Forms.TextBox m_DetailsText;
        private System.Windows.Forms.Button m_DebugBtn;
        private System.Resources.ResourceManager m_ResourceManager;
        private System.Windows.Forms.Button m_CopyBtn;

        private IUserMessage m_UserMessage          = null;
        private Exception    m_Exception            = null;

        /// <summary>
        /// Full form size with the details pane open; SetMsgTextSize raises or lowers its height to
        /// fit the message.
        /// </summary>
        private Size m_OriginalSize;
        /// <summary>
        /// Form size with the details pane hidden, which is m_OriginalSize minus panel3's height.
        /// </summary>
        private Size m_NewSize;
        /// <summary>
        /// Baseline message box size that SetMsgTextSize compares its computed height against.
        /// </summary>
        private Size m_OriMsgTextSize;

        private System.Windows.Forms.HelpProvider m_HelpProvider;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox m_PictureBox;
        private System.Windows.Forms.RichTextBox m_MsgText;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Fixed design sizes that InitializeSizes copies into the working sizes, so each show
        /// starts from the same baseline.
        /// </summary>
        private Size m_OriFixedFormSize;
        private Size m_OriFixedMsgSize;

        public BaseErrorDialog()
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            panel3.Visible = false;

            m_CopyBtn.Text = Properties.Resources.Copy;
            m_DebugBtn.Text = Properties.Resources.Debug;
            m_DetailsBtn.Text = Properties.Resources.Details;
            m_OkBtn.Text = Properties.Resources.OK;

            // Baselines are 510 by 380 for the form and 435 by 111 for the message box.
            // InitializeSizes copies from these, so they must be set before it runs.
            m_OriFixedFormSize = new Size(510, 380);
            m_OriFixedMsgSize =  new Size(435, 111);
            InitializeSizes();


            // The down arrow marks the details pane as collapsed; m_DetailsBtn_Click swaps it for
            // the up arrow and back.
            m_DetailsBtn.Image = Properties.Resources.downarrow;

            ToolTip ttCopyBtn = new ToolTip();
            ttCopyBtn.SetToolTip(m_CopyBtn, Properties.Resources.CopyToClipboard); 
            this.Refresh();
            m_OkBtn.Focus();

        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseErrorDialog));
            this.m_DetailsBtn = new System.Windows.Forms.Button();
            this.m_OkBtn = new System.Windows.Forms.Button();
            this.m_DetailsText = new System.Windows.Forms.TextBox();
            this.m_DebugBtn = new System.Windows.Forms.Button();
            this.m_CopyBtn = new System.Windows.Forms.Button();
            this.m_HelpProvider = new System.Windows.Forms.HelpProvider();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_MsgText = new System.Windows.Forms.RichTextBox();
            this.m_PictureBox = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_DetailsBtn
            // 
            resources.ApplyResources(this.m_DetailsBtn, "m_DetailsBtn");
            this.m_DetailsBtn.Name = "m_DetailsBtn";
            this.m_DetailsBtn.Click += new System.EventHandler(this.m_DetailsBtn_Click);
            // 
            // m_OkBtn
            // 
            this.m_OkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_OkBtn, "m_OkBtn");
            this.m_OkBtn.Name = "m_OkBtn";
            this.m_OkBtn.Click += new System.EventHandler(this.m_OkBtn_Click);
            // 
            // m_DetailsText
            // 
            resources.ApplyResources(this.m_DetailsText, "m_DetailsText");
            this.m_DetailsText.Name = "m_DetailsText";
            this.m_DetailsText.ReadOnly = true;
            // 
            // m_DebugBtn
            // 
            resources.ApplyResources(this.m_DebugBtn, "m_DebugBtn");
            this.m_DebugBtn.Name = "m_DebugBtn";
            this.m_DebugBtn.Click += new System.EventHandler(this.m_DebugBtn_Click);
            // 
            // m_CopyBtn
            // 
            resources.ApplyResources(this.m_CopyBtn, "m_CopyBtn");
            this.m_CopyBtn.Name = "m_CopyBtn";
            this.m_CopyBtn.Click += new System.EventHandler(this.m_CopyBtn_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.m_MsgText);
            this.panel1.Controls.Add(this.m_PictureBox);
            this.panel1.Name = "panel1";
            // 
            // m_MsgText
            // 
            this.m_MsgText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.m_MsgText, "m_MsgText");
            this.m_MsgText.Name = "m_MsgText";
            this.m_MsgText.ReadOnly = true;
            this.m_MsgText.TabStop = false;
            // 
            // m_PictureBox
            // 
            resources.ApplyResources(this.m_PictureBox, "m_PictureBox");
            this.m_PictureBox.Name = "m_PictureBox";
            this.m_PictureBox.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.m_DetailsBtn);
            this.panel2.Controls.Add(this.m_OkBtn);
            this.panel2.Controls.Add(this.m_DebugBtn);
            this.panel2.Controls.Add(this.m_CopyBtn);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.m_DetailsText);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // BaseErrorDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseErrorDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Resets sizing to the collapsed baseline: it hides the details pane, copies the fixed
        /// sizes into the working sizes, and sets the form to full height minus panel3's height.
        /// Equal minimum and maximum sizes stop the user from resizing. SetMsgTextSize shifts
        /// m_OriginalSize from its current value, so this reset must come first or a second sizing
        /// would stack on the first.
        /// </summary>
        private void InitializeSizes()
        {
            panel3.Visible = false;


            //set x and y of original size
            m_OriginalSize.Height = m_OriFixedFormSize.Height;
            m_OriginalSize.Width = m_OriFixedFormSize.Width;

            //set x and y of orignal m_MsgTextSize
            m_OriMsgTextSize.Height = m_OriFixedMsgSize.Height;
            m_OriMsgTextSize.Width = m_OriFixedMsgSize.Width;
            
            m_NewSize = new System.Drawing.Size(m_OriginalSize.Width, m_OriginalSize.Height - panel3.Height);

            this.Size = m_NewSize;


            this.MinimumSize = this.Size;
            this.MaximumSize = this.Size;

            this.Refresh();
        }


         /// <summary>
         /// Estimates the message height at 66 characters per 22-pixel line plus two spare lines,
         /// then shifts both form heights by the difference from the 111-pixel baseline. For 150
         /// characters, 150 / 66 = 2 in integer division and (2 + 2) * 22 = 88, so the full height
         /// drops by 23, from 380 to 357. For 400 characters, (6 + 2) * 22 = 176, so it grows by
         /// 65, to 445. A null message throws on Length.
         /// </summary>
         private void SetMsgTextSize(string message)
        {
            m_MsgText.Height = ((message.Length) / m_MsgTextCharCount + 2) * m_MsgTextLineHeight;

            // Both branches add the signed difference to the full height, and the collapsed height
            // is then derived from it.
            if (m_MsgText.Height > m_OriMsgTextSize.Height)
            {
                m_OriginalSize.Height += m_MsgText.Height - m_OriMsgTextSize.Height;
                m_NewSize.Height = m_OriginalSize.Height - panel3.Height;
            }
            else
            {
                m_OriginalSize.Height -= (m_OriMsgTextSize.Height - m_MsgText.Height);
                m_NewSize.Height = m_OriginalSize.Height - panel3.Height;
            }

            this.Size = m_NewSize;

            this.MinimumSize = m_NewSize;
            this.MaximumSize = m_NewSize;
            this.Refresh();

        }



		/// <summary>
		/// Picks the presentation by whether the message carries details. With details, the form is
		/// reset and filled, gets an icon by message type and help when an id is given, and is
		/// shown modally. Without details, a MessageBox captioned with the product name appears for
		/// Error, Warning and Info, and any other type shows nothing.
		/// </summary>
		public void ShowMessage(IUserMessage message)
		{

            // A null Details fails the second test, so it takes the MessageBox branch just as an
            // empty one does.
            if (message.Details != String.Empty && message.Details != null)
            {
                //make "Details" visible
                m_DetailsBtn.Visible = true;

                //set the view area of the error dialog a fixed size
                m_DetailsText.Text = message.Details;
                // Must precede SetMsgTextSize below, which adjusts the baseline this restores; it
                // also collapses the details pane.
                InitializeSizes();

                //preserve user message
                m_UserMessage = message;

                this.Text = Application.ProductName;

                Image image;
                    switch(message.UserMessageType)
                    {
                           case UserMessageType.Error:
                                image = System.Drawing.SystemIcons.Error.ToBitmap();
                                break;

                            case UserMessageType.Warning:
                                image = System.Drawing.SystemIcons.Warning.ToBitmap();
                                break;

                            default:
                                image = System.Drawing.SystemIcons.Information.ToBitmap();
                                break;
                     }

                      m_PictureBox.BackgroundImage = image;

                        //set text size
                        SetMsgTextSize(message.Message);
                        m_MsgText.Text = message.Message;

                        // A help id of -1 means no topic, and the namespace is then cleared so no
                        // help file is attached to the form.
                        if (message.HelpId != -1) 
                        {
                            m_HelpProvider.HelpNamespace = message.HelpFile;
                            // The id goes in as a keyword string; with the TopicId navigator it
                            // names a topic in HelpFile.
                            m_HelpProvider.SetHelpKeyword(
                                            this, 
                                            message.HelpId.ToString(System.Globalization.CultureInfo.CurrentUICulture));
                            m_HelpProvider.SetHelpNavigator( 
                                            this,  
                                            HelpNavigator.TopicId);
                        } 
                        else 
                        {
                            m_HelpProvider.HelpNamespace = null;
                        }
                    
                       //make debug & copy button invisible
                       m_DebugBtn.Visible = false;
                       m_CopyBtn.Visible = false;

                        // Blocks until the user closes the form.
                        ShowDialog();
            }

            else
            {
                //original error message box logic
                if (message.UserMessageType == UserMessageType.Error)
                {
                    // Hand, Exclamation and Asterisk are the error, warning and information icons.
                    MessageBox.Show(message.Message, Application.ProductName, MessageBoxButtons.OK, 
                                MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);
                            
                }
                else if (message.UserMessageType == UserMessageType.Warning)
                {
                    MessageBox.Show(message.Message, Application.ProductName, MessageBoxButtons.OK, 
                                MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
                }
                else if (message.UserMessageType == UserMessageType.Info)
                {
                    MessageBox.Show(message.Message, Application.ProductName, MessageBoxButtons.OK, 
                                MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, 0);
                }
            }                
		}
        
		
        /// <summary>
        /// Builds the details text: date and time, product name and version, a build line that is
        /// always Release, then a Message and Stack Trace pair for the exception and each inner
        /// exception, outermost first. Lines are joined with CRLF. As a side effect it hides Debug
        /// and shows Details and Copy. A null exception yields only the header lines.
        /// </summary>
        private string CreateDetails(Exception exception)
        {
            DateTime nowDT = DateTime.Now;
            string strDetails = String.Empty;
            string strBuildConfiguration = "Build Configuration: ";


            m_DebugBtn.Visible = false;
            strBuildConfiguration += "Release";

            m_DetailsBtn.Visible = true; 
            m_CopyBtn.Visible = true;

            strDetails = "Date and Time: ";
            strDetails += nowDT.Date.ToShortDateString() + "  " + nowDT.ToShortTimeString();           

            strDetails += "\r\nProgram: " + Application.ProductName + "\t" + Application.ProductVersion;
            strDetails += "\r\n" + strBuildConfiguration;

            for (Exception exc = exception; exc != null; exc = exc.InnerException)
	        {
                strDetails += "\r\nMessage: ";

                if (exc.Message != null || exc.Message == String.Empty)
                {
                    strDetails += exc.Message;
                }

                strDetails += "\r\nStack Trace: ";


                if (exc.StackTrace != null || exc.StackTrace == String.Empty)
                {
                    strDetails += exc.StackTrace;
                }

	        }

            return strDetails;
        }



        /// <summary>
        /// An MSDAApplicationException is treated as a set of prepared user messages, each shown
        /// through ShowMessage in turn, with no log written. Any other exception gets the error
        /// icon, a details text, a log copy and a message naming the folder, then the modal dialog.
        /// </summary>
        public void ShowException(Exception exception)
        {
            MSDAApplicationException msExc = exception as MSDAApplicationException;

            if (msExc != null)
            {
                foreach (IUserMessage msg in msExc.UserMessages)
                {
                    ShowMessage(msg);
                }

                // Returning here keeps this form from also showing the same exception in its
                // exception layout.
                return;
            }
            

            //set the view area of the error dialog a fixed size
            InitializeSizes();

            //preserve user exception
            m_Exception = exception;

            //error and panel
            this.Text = Application.ProductName;


            m_PictureBox.BackgroundImage = SystemIcons.Error.ToBitmap();


            // Must run before ShowDialog, since it also makes the Details and Copy buttons
            // visible.
            string strDetails = CreateDetails(exception);
            m_DetailsText.Text = strDetails;

            // Folder fallback: the default folder first, then TallalorErrorLogs under the startup
            // path. If both fail, the failure message names the default folder.
            if (DumpDetails(strDetails, exception, DEFAULT_ERRLOG_LOCATION))
            {
                m_MsgText.Text = String.Format(CultureInfo.CurrentUICulture, DataAnalysis.ErrorDialog.ErrorDialogResource.ErrorMsg,
                                                 Application.ProductName, DEFAULT_ERRLOG_LOCATION);
            }
            else
            {
                //default location was not writable, so try the startup path
                string strLocation = Application.StartupPath + Path.DirectorySeparatorChar + "TallalorErrorLogs";
                if (DumpDetails(strDetails, exception, strLocation))
                {
                    m_MsgText.Text = String.Format(CultureInfo.CurrentUICulture, DataAnalysis.ErrorDialog.ErrorDialogResource.ErrorMsg,
                                                     Application.ProductName, strLocation);
                }
                else
                {
                    m_MsgText.Text = String.Format(CultureInfo.CurrentUICulture, DataAnalysis.ErrorDialog.ErrorDialogResource.LogFileCreationFailMesg,
                                                     Application.ProductName, DEFAULT_ERRLOG_LOCATION);
                }
            }

            // Sized only after the text is final, because the height depends on its length;
            // InitializeSizes above supplied the baseline.
            SetMsgTextSize(m_MsgText.Text);
            
            ShowDialog();
        }
        

        /// <summary>
        /// On the terminating path it skips the MSDAApplicationException branch, so such exceptions
        /// are also logged and shown with details, in bold. Non-terminating calls go straight to
        /// the single-argument overload.
        /// </summary>
        public void ShowException(Exception exception, bool isAppTerminating)
        {
            if (!isAppTerminating)
            {
                ShowException(exception);
                return;
            }
            

            //set the view area of the error dialog a fixed size
            InitializeSizes();


            //preserve user exception
            m_Exception = exception;

            //error and panel
            this.Text = Application.ProductName;

            m_PictureBox.BackgroundImage = SystemIcons.Error.ToBitmap();

            string strDetails = CreateDetails(exception);
            m_DetailsText.Text = strDetails;

            if (DumpDetails(strDetails, exception, DEFAULT_ERRLOG_LOCATION))
            {
                m_MsgText.Text = String.Format(CultureInfo.CurrentUICulture, DataAnalysis.ErrorDialog.ErrorDialogResource.ErrorMsg,
                                                 Application.ProductName, DEFAULT_ERRLOG_LOCATION);
            }
            else
            {
                //default location was not writable, so try the startup path
                string strLocation = Application.StartupPath + Path.DirectorySeparatorChar + "TallalorErrorLogs";
                if (DumpDetails(strDetails, exception, strLocation))
                {
                    m_MsgText.Text = String.Format(CultureInfo.CurrentUICulture, DataAnalysis.ErrorDialog.ErrorDialogResource.ErrorMsg,
                                                     Application.ProductName, strLocation);
                }
                else
                {
                    m_MsgText.Text = String.Format(CultureInfo.CurrentUICulture, DataAnalysis.ErrorDialog.ErrorDialogResource.LogFileCreationFailMesg,
                                                     Application.ProductName, DEFAULT_ERRLOG_LOCATION);
                }
            }

            // Bold text does not change the height estimate, which counts characters only.
            Font msgFont = new Font(m_MsgText.Font, System.Drawing.FontStyle.Bold);
            m_MsgText.Font = msgFont;
            SetMsgTextSize(m_MsgText.Text);

            ShowDialog();
        }
        /// <summary>Write exception information to console</summary>
        public void WriteToConsole(Exception exception, string msg)
        {
            // Prints the caller's message and the details, then logs with the same two-folder
            // fallback as ShowException. Only when both folders fail is another line printed.
            Console.WriteLine(msg);

            string strDetails = CreateDetails(exception);
            Console.WriteLine(strDetails);

            if (!DumpDetails(strDetails, exception, DEFAULT_ERRLOG_LOCATION))
            {
                //default location was not writable, so try the startup path
                string strLocation = Application.StartupPath + Path.DirectorySeparatorChar + "TallalorErrorLogs";
                if (!DumpDetails(strDetails, exception, strLocation))
                {
                    Console.WriteLine("Failed to create a log file at " + DEFAULT_ERRLOG_LOCATION);
                }
            }
        }



        /// <summary>Writes the exception to the console. Unless the application is terminating,
        ///          the user messages of an MSDAApplicationException are written as they are;
        ///          otherwise the exception details are written and logged.
        /// </summary>
        public void WriteToConsole(Exception exception, bool isAppTerminating)
        {
            if (!isAppTerminating)
            {
                MSDAApplicationException msExc = exception as MSDAApplicationException;
                if (msExc != null)
                {
                    foreach (IUserMessage msg in msExc.UserMessages)
                    {
                        Console.WriteLine(msg.Message);
                        if (msg.Details != String.Empty && msg.Details != null)
                        {
                            Console.WriteLine(msg.Details);
                        }
                    }
                    return; // This is a user exception that does not need to be reported
                }

                string strMsg = String.Format(CultureInfo.CurrentUICulture, DataAnalysis.ErrorDialog.ErrorDialogResource.ErrorMsg, 
                    Application.ProductName, DEFAULT_ERRLOG_LOCATION);

                WriteToConsole(exception, strMsg);
                
                return;
            }

            // AppTerminationMsg takes the product name, company name and default log folder as its
            // three arguments.
            string strAppMsg = String.Format(CultureInfo.CurrentUICulture,
                DataAnalysis.ErrorDialog.ErrorDialogResource.AppTerminationMsg,
                Application.ProductName, Application.CompanyName, DEFAULT_ERRLOG_LOCATION);

            WriteToConsole(exception, strAppMsg);
        }




        /// <summary>
        /// Returns false only when something inside throws, which makes the caller try the next
        /// folder. The report and details go to Trace first. Only when the memory trace listener is
        /// active does anything reach errLogLocation. In that case its compressed log is dumped,
        /// copied into the folder, and the original is deleted. With the listener inactive, true is
        /// returned without touching the folder.
        /// </summary>
        private bool DumpDetails(string details, Exception exception, string errLogLocation)
        {
            FileStream outFile = null;
            try
            {

                // Create the error report that will become the log file
                string report = ErrorReporter.CreateExceptionReport(exception);

                System.Diagnostics.Trace.WriteLine(report);
                System.Diagnostics.Trace.WriteLine(details);

                if (Utilities.MemoryTraceListener.IsActive())
                {
                    Utilities.MemoryTraceListener.DumpCompressedLog();

                    if (Directory.Exists(errLogLocation) == false)
                        Directory.CreateDirectory(errLogLocation);

                    // With 10 or more files, exactly one file, the one with the earliest creation
                    // time, is deleted before the copy. A folder holding 10 therefore ends with
                    // 10.
                    string[] files = Directory.GetFiles(errLogLocation);
                    if (files.Length >= m_TotalLogSize)
                    {
                        //Find the oldest
                        DateTime oldest = File.GetCreationTime(files[0]);
                        string oldestFile = files[0];

                        for (int i = 0; i < files.Length; i++)
                        {
                            DateTime current = File.GetCreationTime(files[i]);
                            if (current.CompareTo(oldest) < 0)
                            {
                                oldest = current;
                                oldestFile = files[i];
                            }
                        }

                        File.Delete(oldestFile);
                    }

                    string zipFile = Utilities.MemoryTraceListener.LastWrittenCompressedLogFile;
                    // The last path segment is the file name. The copy keeps that name, and
                    // File.Create overwrites a same-named file already in the folder.
                    string[] strTemp = zipFile.Split(Path.DirectorySeparatorChar);
                    string tempZipFile = strTemp[strTemp.Length - 1];
                    string outFileName = errLogLocation + Path.DirectorySeparatorChar + tempZipFile;

                    outFile = File.Create(outFileName);
                    byte[] data = File.ReadAllBytes(zipFile);
                    outFile.Write(data, 0, data.Length);

                    //Clean up the original
                    File.Delete(zipFile);
                }
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Closes the copy on success and failure alike.
                if (outFile != null) outFile.Close();
            }
        }

		/// <summary>
		/// Copies the full details text, stack traces included, rather than the short message.
		/// </summary>
		private void m_CopyBtn_Click(object sender, System.EventArgs e)
        {
            //copy details to clipboard
            Clipboard.SetDataObject(m_DetailsText.Text);
        }

		private void m_OkBtn_Click(object sender, System.EventArgs e)
		{
            DialogResult = DialogResult.OK;
			this.Close();
        }

        private void m_DebugBtn_Click(object sender, System.EventArgs e)
        {
            // Asks to attach a debugger to this process; CreateDetails and ShowMessage both hide
            // this button.
            System.Diagnostics.Debugger.Launch();
        }

		/// <summary>
		/// Expanding switches the form to m_OriginalSize and collapsing returns it to m_NewSize.
		/// Each time, minimum and maximum are set before Size so the new size lies within bounds.
		/// The arrow image follows the state.
		/// </summary>
		private void m_DetailsBtn_Click(object sender, System.EventArgs e)
		{
			//Get the up and down arrow image
			Bitmap upArrowImg = Properties.Resources.uparrow;
			Bitmap downArrowImg = Properties.Resources.downarrow;
			
			//Collapse or expand the window showing
			//or expand configuration detail
            if (!panel3.Visible)
			{
				//Change the size of the form
                panel3.Visible = true;
                this.MinimumSize = new System.Drawing.Size(m_OriginalSize.Width, m_OriginalSize.Height);
                this.MaximumSize = new System.Drawing.Size(m_OriginalSize.Width, m_OriginalSize.Height);
                this.Size = new System.Drawing.Size(m_OriginalSize.Width, m_OriginalSize.Height);


				//Change Picture		
				m_DetailsBtn.Image = upArrowImg;
			}
			else
			{
				//Change the size of the form
                panel3.Visible = false;
                this.MinimumSize = new System.Drawing.Size(m_NewSize.Width, m_NewSize.Height);
                this.MaximumSize = new System.Drawing.Size(m_NewSize.Width, m_NewSize.Height);
                this.Size = new System.Drawing.Size(m_NewSize.Width, m_NewSize.Height);


				//Change Picture
                m_DetailsBtn.Image = downArrowImg;
			}

            this.Refresh();
		}

	}
}
