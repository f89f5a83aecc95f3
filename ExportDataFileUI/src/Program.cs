using System;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles must be enabled before any control is created, or the form uses
            // unthemed rendering.
            Application.EnableVisualStyles();
            // This must run before the first window is created; WinForms throws if it is called
            // later.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
