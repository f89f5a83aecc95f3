/*
 * Collects logged command text into an in-memory buffer, mirrors it into a LogForm when one is
 * open, and runs scripts through the AppManager. The constructor registers the listener with the
 * context, so logging starts before any form exists. WriteLog buffers every piece of text first,
 * which lets ShowLogForm seed a newly created form with everything logged so far. The form is
 * created lazily and forgotten when it is disposed, after which the next ShowLogForm builds a
 * fresh one.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using Agilent.MassSpectrometry.CommandModel;
    using Agilent.MassSpectrometry.CommandModel.Model;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    public class TestLogListener : LogListener
    {
        AppManager m_context;
        string m_language;
        string m_title;
        LogForm m_form;
        private StringWriter m_writer;


        public TestLogListener(AppManager context, string language, string title, LogFormatter formatter)
            : base(formatter)
        {
            this.m_context = context;
            this.m_language = language;
            this.m_title = title;
            // The buffer formats with the current UI culture.
            m_writer = new StringWriter(CultureInfo.CurrentUICulture);
            // After registration WriteLog can be called at any time; text arriving while no form
            // is open is kept only in m_writer.
            m_context.RegisterLogListener(this);
        }

        public LogForm LogForm
        {
            get { return m_form; }
            set { m_form = value; }
        }

        public override void Log(ICommand cmd)
        {
            base.Log(cmd);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the listener also disposes an open log form.
            if (disposing && m_form != null)
            {
                m_context = null;
                m_form.Dispose();
                m_form = null;
            }
            base.Dispose(disposing);
        }

        #region WriteLog Delegate
        private delegate void FormTextDelegate(string text);

        /// <summary>
        /// Writing to the buffer before the form check keeps the full history for forms created
        /// later. Invoke runs AppendLog on the thread that owns the form's handle; any exception
        /// from it is caught here, so a failure to update the form does not leave WriteLog.
        /// </summary>
        protected override void WriteLog(string text)
        {
            m_writer.Write(text);

            if (m_form != null)
            {
                try
                {
                    FormTextDelegate ftd = new FormTextDelegate(this.m_form.AppendLog);
                    this.m_form.Invoke(ftd, new object[] { text });
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        public AppManager Context
        {
            get { return m_context; }
        }

        /// <summary>
        /// The first call creates the form, sets its title and replays the buffered log; later
        /// calls only show and activate the existing form. The Disposed subscription lets a closed
        /// form be recreated on the next call.
        /// </summary>
        public void ShowLogForm()
        {
            if (m_form == null)
            {
                m_form = new LogForm(m_context, this);
                m_form.Text = m_title;
                m_form.AppendLog(m_writer.ToString());
                m_form.Disposed += OnFormDisposed;
            }
            m_form.Show();
            m_form.Activate();
        }

        /// <summary>
        /// Unsubscribes and forgets the form, so ShowLogForm will create a new one.
        /// </summary>
        void OnFormDisposed(object sender, EventArgs e)
        {
            m_form.Disposed -= OnFormDisposed;
            m_form = null;
        }

        #region Script Running
        /// <summary>
        /// Uses the script language given at construction and passes no callback or state.
        /// </summary>
        public void RunScript(TextReader code, bool debug)
        {
            RunScript(code, this.m_language, debug, null, null);
        }

        public IAsyncResult RunScript(TextReader text, string language, bool debug, 
            AsyncCallback callback, object asyncState)
        {
            // Each run gets a new default QualScriptParameters and returns the IAsyncResult from
            // AppManager.RunScript.
            QualScriptParameters args = new QualScriptParameters();
            return m_context.RunScript(debug, language, text, args);
        }
        #endregion

    }
}
