using System;
using System.Windows.Forms;

namespace IsotopeDistributionCalculator
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must run before the first form is created, or controls keep the classic look.
            Application.EnableVisualStyles();
            Application.Run(new Form1());
        }
    }
}
