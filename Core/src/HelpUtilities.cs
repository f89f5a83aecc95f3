using System.IO;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Where the program's help files are.
    /// </summary>
    public static class HelpUtilities
    {
        /// <summary>
        /// The path of a help file in a folder beside the program, e.g. "help/QualDA.chm".
        /// </summary>
        public static string GetHelpFile(string helpFileName, string helpFolderName)
        {
            return Path.Combine(Path.Combine(Application.StartupPath, helpFolderName), helpFileName);
        }
    }
}
