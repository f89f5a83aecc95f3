using System;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.MGFExportTool
{
    /// <summary>
    /// Starts the MGF export tool: its window (frmMGFExport) exports the MS/MS spectra of a data
    /// file to an MGF file.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new frmMGFExport());
        }
    }
}
