using System;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.XSLTemplateTool
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must run before any window is created, or visual styles and text rendering settings
            // do not apply.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
