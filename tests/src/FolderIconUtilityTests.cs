/*
 * Runs the folder icon utility in-process and captures what it prints to the console. Each test
 * gets its own temporary tree holding two .d folders and one plain folder. The tests check which
 * folders get marker files and what messages bad arguments print.
 */
using System;
using System.IO;
using Agilent.MSAcquisition.CustomizeFolderUtility;
using Xunit;

namespace Tests
{
    // P7: the data folder icon utility.
    [Collection("Console")]
    public class FolderIconUtilityTests : IDisposable
    {
        /// <summary>
        /// A new random name for each test instance, so every test works in its own tree.
        /// </summary>
        readonly string m_root = Path.Combine(Path.GetTempPath(), "p7test" + Guid.NewGuid().ToString("N"));
        readonly string m_oldDir = Environment.CurrentDirectory;

        public FolderIconUtilityTests()
        {
            Directory.CreateDirectory(Path.Combine(m_root, "tree", "one.d"));
            Directory.CreateDirectory(Path.Combine(m_root, "tree", "two.d"));
            Directory.CreateDirectory(Path.Combine(m_root, "tree", "other"));
            // The tests pass the relative path "tree", which resolves against this directory.
            Environment.CurrentDirectory = m_root;
        }

        public void Dispose()
        {
            // The old directory is restored before the delete, because Windows will not remove a
            // directory that is a process's current directory.
            Environment.CurrentDirectory = m_oldDir;
            Directory.Delete(m_root, true);
        }

        static string Run(params string[] args)
        {
            TextWriter old = Console.Out;
            StringWriter output = new StringWriter();
            // Console.Out is process-wide, so it is put back in the finally below even when the
            // utility throws; otherwise later tests would write into this StringWriter.
            Console.SetOut(output);
            try { new CustomizeFolderUtility().ExecuteUtility(args); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }

        [Fact]
        public void FolderSwitchMarksEachDataFolderOnly()
        {
            // Success prints nothing. Only the .d folders get marker files; the plain folder is
            // left alone.
            Assert.Equal("", Run("/f", "tree"));
            Assert.True(File.Exists(Path.Combine(m_root, "tree", "one.d", "desktop.ini")));
            Assert.True(File.Exists(Path.Combine(m_root, "tree", "two.d", ".directory")));
            Assert.False(File.Exists(Path.Combine(m_root, "tree", "other", "desktop.ini")));
        }

        [Fact]
        public void BadArgumentsPrintTheirMessages()
        {
            Assert.Contains("Invalid parameter", Run("/x"));
            Assert.Contains("needs a folder path", Run("/f"));
            Assert.Contains("Too many parameters", Run("/all", "/?"));
            Assert.StartsWith("Error : ", Run("/f", "missing"));
        }
    }
}
