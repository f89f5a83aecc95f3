using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // The UI library (027): message boxes, host dialogs and the settings catalogue, plots.
    public class UiBaseTests
    {
        [Fact]
        public void DisplayUserMessageShowsTheMessageText()
        {
            UserMessage message = new UserMessage(typeof(DACoreUIMessages).Assembly, ProgramModule.DACore, DACoreUIMessages.NoDataErrorMsg, "sample.d");
            Assert.Contains("sample.d", message.Message);

            List<string> shown = WindowDriver.Dialogs(null, delegate { DisplayUserMessage.Show(message); });

            Assert.Equal(new[] { message.Message }, shown.ToArray());
        }

        // ---- the settings catalogue (Core/config/App.config, shipped as the programs' app.config) ----

        static readonly string CatalogueFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "App.config");

        /// <summary>A section of the catalogue, read by the handler its configSections entry names.</summary>
        static NameValueCollection Section(string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(CatalogueFile);
            XmlNode node = doc.DocumentElement.SelectSingleNode(name);
            Assert.True(node != null, "section " + name);
            return (NameValueCollection)new NameValueSectionHandler().Create(null, null, node);
        }

        static string[] List(string value)
        {
            return (value ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }

        /// <summary>The dialog a catalogue section describes, as SettingsEditorConfig builds it.</summary>
        static SettingsEditorItem Dialog(string name)
        {
            NameValueCollection s = Section(name);
            string[] classes = List(s["UIParamControlClasses"]);
            List<List<string>> keys = new List<List<string>>();
            for (int tab = 1; tab <= classes.Length; tab++)
            {
                keys.Add(List(s["PSetKeyNames-Tab" + tab]).ToList());
            }
            string[] help = List(s["HelpID"]).Select(h => ((int)Enum.Parse(typeof(QualHelpIds), h, true)).ToString()).ToArray();
            return new SettingsEditorItem(name, s["ParentKeyName"], new[] { AppOperations.None }, new string[0], s["DisplayName"], s["DisplayName"],
                s["TitleName"], help, keys, classes, List(s["UIParamControlDisplayNames"]), null, true, "Method",
                DialogButtons.OK | DialogButtons.Cancel | DialogButtons.Apply, false);
        }

        [Fact]
        public void EveryCatalogueDialogIsComplete()
        {
            int dialogs = 0, panels = 0;
            foreach (string list in new[] { "MethodSettingsSectionNameList", "AppSettingsSectionNameList" })
            {
                foreach (string name in Section(list).AllKeys)
                {
                    NameValueCollection s = Section(name);
                    Assert.False(string.IsNullOrEmpty(s["DisplayName"]), name);
                    string[] classes = List(s["UIParamControlClasses"]);
                    if (classes.Length == 0)
                    {
                        continue;   // a group: its entries name it as their parent
                    }
                    dialogs++;
                    Assert.False(string.IsNullOrEmpty(s["TitleName"]), name);
                    Assert.False(string.IsNullOrEmpty(s["ParentKeyName"]), name);
                    Assert.Equal(classes.Length, List(s["HelpID"]).Length);
                    foreach (string help in List(s["HelpID"]))
                    {
                        Enum.Parse(typeof(QualHelpIds), help, true);
                    }
                    if (classes.Length > 1)
                    {
                        Assert.Equal(classes.Length, List(s["UIParamControlDisplayNames"]).Length);
                    }
                    for (int tab = 1; tab <= classes.Length; tab++)
                    {
                        Assert.True(s["PSetKeyNames-Tab" + tab] != null, name + " tab " + tab);
                    }
                    foreach (string button in List(s["DialogButtons"]))
                    {
                        Enum.Parse(typeof(DialogButtons), button, true);
                    }
                    foreach (string cls in classes)
                    {
                        // Every panel named is a panel of the program's library (those still on
                        // the pending list are not in the assembly yet).
                        Type type = CoreUtilities.GetTypeInfo(cls);
                        if (type != null)
                        {
                            panels++;
                            Assert.True(typeof(IParamControl).IsAssignableFrom(type) || typeof(IUIParamAnnotationControl).IsAssignableFrom(type), cls);
                        }
                    }
                }
            }
            Assert.True(dialogs > 90, "dialogs " + dialogs);
            Assert.True(panels > 60, "panels " + panels);
        }

        /// <summary>
        /// Opens the host dialog of a catalogue entry on a copy of the parameter set, runs the
        /// action on its panel while the dialog is shown (modal), and returns the dialog's result
        /// and the texts of the message boxes the action opened.
        /// </summary>
        static DialogResult Edit(SettingsEditorItem item, Action<UIHostDialog, Control> action, out List<string> messages)
        {
            UIHostDialog dialog = new UIHostDialog(item, string.Empty);
            List<string> shown = new List<string>();
            DialogResult result = DialogResult.None;
            bool done = false;
            Exception failure = null;
            Timer driver = new Timer { Interval = 100 };
            driver.Tick += delegate
            {
                if (done)
                {
                    return;
                }
                done = true;
                driver.Stop();
                try
                {
                    Control panel = WindowDriver.Field<Panel>(dialog, "m_HostPanel").Controls[0];
                    shown.AddRange(WindowDriver.Dialogs(dialog, delegate { action(dialog, panel); }));
                    result = dialog.DialogResult;
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    if (dialog.Visible && dialog.DialogResult == DialogResult.None)
                    {
                        // Still open: leave it the way a user would.
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            driver.Start();
            DialogResult closed = dialog.ShowDialog();
            driver.Dispose();
            dialog.Dispose();
            if (failure != null)
            {
                throw new Exception("while the dialog was open", failure);
            }
            messages = shown;
            return result == DialogResult.None ? DialogResult.None : closed;
        }

        static SettingsEditorItem SignalToNoiseDialog(out PSetSignalToNoise original, out PSetSignalToNoise current)
        {
            SettingsEditorItem item = Dialog("Method_SignalToNoise");
            Assert.Equal(new[] { "SignalToNoise" }, item.PSetUseKeyNames);
            original = new PSetSignalToNoise();
            original.UsageKey = "SignalToNoise";
            current = (PSetSignalToNoise)original.Clone();
            item.SetPSets = new[] { new PSetReferences(original, current) };
            return item;
        }

        static void Type(Control panel, string textBox, string text)
        {
            TextBox box = WindowDriver.Field<TextBox>(panel, textBox);
            Assert.True(box.Enabled, textBox);
            box.Focus();
            box.Text = text;
            // Leaving the box validates it (as clicking OK does).
            WindowDriver.Field<Button>(panel.FindForm(), "m_buttonOK").Focus();
            Application.DoEvents();
        }

        static void PressOK(UIHostDialog dialog)
        {
            WindowDriver.Field<Button>(dialog, "m_buttonOK").PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void HostDialogOkKeepsTheChangedParameterSet()
        {
            PSetSignalToNoise original, current;
            SettingsEditorItem item = SignalToNoiseDialog(out original, out current);

            List<string> messages;
            DialogResult result = Edit(item, delegate (UIHostDialog dialog, Control panel)
            {
                Assert.Equal("SignalToNoiseControl", panel.GetType().Name);
                Type(panel, "m_TextDesiredNoiseLength", "2.5");
                PressOK(dialog);
            }, out messages);

            Assert.Empty(messages);
            Assert.Equal(DialogResult.OK, result);
            PSetSignalToNoise changed = (PSetSignalToNoise)item["SignalToNoise"].CurrentPSet;
            Assert.Equal(2.5, changed.DesiredNoiseLengthInMin);
            Assert.Equal(1.0, original.DesiredNoiseLengthInMin);
            Assert.False(changed.Equals(original));
        }

        [Fact]
        public void HostDialogStaysOpenOnAnInvalidValue()
        {
            PSetSignalToNoise original, current;
            SettingsEditorItem item = SignalToNoiseDialog(out original, out current);

            List<string> messages;
            DialogResult result = Edit(item, delegate (UIHostDialog dialog, Control panel)
            {
                Type(panel, "m_TextDesiredNoiseLength", "-3");
                PressOK(dialog);
            }, out messages);

            Assert.Equal(DialogResult.None, result);
            Assert.Single(messages);
            Assert.False(current.Validate());
        }
    }
}
