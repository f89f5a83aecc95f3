// Stand-in for the outside library that gives a data folder the data-folder icon in the Windows shell.
// Windows reads a folder's icon from a desktop.ini file in it; Linux file managers read the
// freedesktop ".directory" file. This stand-in writes both, naming the icon file that ships
// beside this assembly (DataFolder.ico, a blank placeholder).
using System;
using System.IO;

namespace Agilent.MSAcquisition.CustomizeFolder
{
    public interface IAgtCustomizeFolder
    {
        void SetMassHunterDataFolderIcon(string folderPath);
    }

    public class AgtCustomizeFolder : IAgtCustomizeFolder
    {
        public const string IconFileName = "DataFolder.ico";

        /// <summary>Marks the folder with the data-folder icon; throws when the folder does not exist.</summary>
        public void SetMassHunterDataFolderIcon(string folderPath)
        {
            if (!Directory.Exists(folderPath))
                throw new DirectoryNotFoundException(folderPath);
            string icon = Path.Combine(Path.GetDirectoryName(typeof(AgtCustomizeFolder).Assembly.Location), IconFileName);
            File.WriteAllText(Path.Combine(folderPath, "desktop.ini"),
                "[.ShellClassInfo]\r\nIconResource=" + icon + ",0\r\n");
            File.WriteAllText(Path.Combine(folderPath, ".directory"),
                "[Desktop Entry]\nIcon=" + icon + "\n");
        }
    }
}
