/*
 * A log window that shows log text in an editable text box and can run that same text as a script
 * through the TestLogListener it was created with, in normal or debug mode. The listener pushes
 * new log text in through AppendLog. The form keeps its AppManager and listener references until
 * it is disposed.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;

    /// <summary>
    /// Summary description for LogForm.
    /// </summary>
    public class LogForm : System.Windows.Forms.Form
    {
        private AppManager m_context;
        private TestLogListener m_listener;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox m_textBox;

        /// <summary>
        /// The references are stored before InitializeComponent runs; only the listener is used
        /// afterwards, by the two run buttons.
        /// </summary>
        public LogForm(AppManager context, TestLogListener listener)
            : base()
        {
            this.m_context = context;
            this.m_listener = listener;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Dropping the references on disposal means the form no longer keeps them reachable;
            // the listener clears its own reference to the form through its Disposed handler.
            if (disposing)
            {
                if (m_context != null)
                {
                    m_context = null;
                }
                m_listener = null;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogForm));
            this.m_textBox = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_textBox
            // 
            resources.ApplyResources(this.m_textBox, "m_textBox");
            this.m_textBox.Name = "m_textBox";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.button1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // LogForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_textBox);
            this.Controls.Add(this.panel1);
            this.Name = "LogForm";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Runs the whole text box content, including any log text appended so far, as a script in
        /// normal mode; the StringReader is disposed as soon as RunScript returns.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            using (StringReader code = new StringReader(m_textBox.Text))
                m_listener.RunScript(code, false);
        }

        /// <summary>
        /// Same as button1_Click but with debug set to true.
        /// </summary>
        private void button2_Click(object sender, System.EventArgs e)
        {
            using (StringReader code = new StringReader(m_textBox.Text))
                m_listener.RunScript(code, true);
        }

        /// <summary>
        /// Appends by rebuilding the whole Text string, so the cost grows with the log length; it
        /// must run on the form's UI thread, which TestLogListener.WriteLog arranges through
        /// Invoke.
        /// </summary>
        internal void AppendLog(string text)
        {
            this.m_textBox.Text += text;
        }

        /// <summary>
        /// Shows a modal error box owned by this form, captioned with the resource string for an
        /// unidentified error.
        /// </summary>
        internal void ShowError(string text)
        {
            MessageBox.Show(this, text, Resources.String_UnidentifiedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
