/*
 * Builds a fixed-size About dialog for the running program, with its name, its version and an OK
 * button. The constructor takes the name and version from the assembly's name. ProgramString
 * supplies the caption and version prefixes by searching that assembly's embedded resources, and
 * falls back to fixed English words.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The program's About box: its name and version. The caption and the version label come
    /// from the program's own resources (AboutBox_About, AboutBox_Ver) when it has them.
    /// </summary>
    public class AboutBox : Form
    {
        #region Constructor
        /// <summary>
        /// An About box for the program that is running.
        /// </summary>
        public AboutBox()
        {
            // GetEntryAssembly can return null, for example when the process was started from
            // unmanaged code; the fallback is the assembly that holds AboutBox.
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            AssemblyName name = program.GetName();

            Label labelProduct = new Label();
            labelProduct.AutoSize = true;
            labelProduct.Location = new Point(16, 16);
            labelProduct.Text = name.Name;

            Label labelVersion = new Label();
            labelVersion.AutoSize = true;
            labelVersion.Location = new Point(16, 40);
            labelVersion.Text = ProgramString(program, "AboutBox_Ver", "Version") + " " + name.Version;

            Button buttonOk = new Button();
            buttonOk.Text = "OK";
            // With DialogResult set, clicking the button closes a dialog shown by ShowDialog, and
            // AcceptButton lets Enter do the same.
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Location = new Point(196, 72);
            buttonOk.Size = new Size(75, 23);

            Text = ProgramString(program, "AboutBox_About", "About") + " " + name.Name;
            ClientSize = new Size(288, 108);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOk;
            Controls.Add(labelProduct);
            Controls.Add(labelVersion);
            Controls.Add(buttonOk);
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// A string of the program's Properties.Resources, or the fallback when it has none.
        /// </summary>
        private static string ProgramString(Assembly program, string name, string fallback)
        {
            // The first resource set ending in Properties.Resources that has the key wins; the
            // others are not searched.
            foreach (string resource in program.GetManifestResourceNames())
            {
                if (resource.EndsWith(".Properties.Resources.resources", StringComparison.Ordinal))
                {
                    // A resource set that cannot be loaded is skipped, so the search goes on with
                    // the next name.
                    try
                    {
                        // The base name drops the ".resources" suffix, so
                        // "App.Properties.Resources.resources" becomes "App.Properties.Resources".
                        ResourceManager manager = new ResourceManager(resource.Substring(0, resource.Length - ".resources".Length), program);
                        string text = manager.GetString(name);
                        if (text != null)
                        {
                            return text;
                        }
                    }
                    catch (MissingManifestResourceException)
                    {
                    }
                }
            }
            return fallback;
        }
        #endregion
    }
}
