/*
 * Tests of the UI library, each building its own objects, so no state is shared between tests
 * apart from the settings catalogue file read from the output folder. Catalogue sections are read
 * as name/value collections and turned into SettingsEditorItem objects. Edit then opens these in
 * the modal host dialog and drives the dialog from a timer tick, because ShowDialog blocks the
 * test thread. Panels are shown on a plain form through OnPanel. Plot tests hand a display
 * hand-made items (PlotItem, DataUpdate) and drive its protected mouse handlers by reflection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // The UI library (027): message boxes, the navigator tree, host dialogs and the settings
    // catalogue, plots.
    public class UiBaseTests
    {
        /// <summary>
        /// The message is built from the DACore message resources with "sample.d" as its argument,
        /// so the first check proves the argument reached the formatted text.
        /// </summary>
        [Fact]
        public void DisplayUserMessageShowsTheMessageText()
        {
            UserMessage message = new UserMessage(typeof(DACoreUIMessages).Assembly, ProgramModule.DACore, DACoreUIMessages.NoDataErrorMsg, "sample.d");
            Assert.Contains("sample.d", message.Message);

            // WindowDriver.Dialogs returns the texts of the message boxes opened while the
            // delegate runs.
            List<string> shown = WindowDriver.Dialogs(null, delegate { DisplayUserMessage.Show(message); });

            // Comparing whole arrays checks the count and the text at once: exactly one box,
            // showing the message's own text.
            Assert.Equal(new[] { message.Message }, shown.ToArray());
        }

        // A navigator tree that is never disposed: its finalizer, which runs on the finalizer
        // thread, leaves the tree's controls, which belong to the UI thread, undisposed.
        [Fact]
        public void AnUndisposedNavigatorTreesFinalizerDisposesNoControl()
        {
            using (TreeViewUIControl tree = new TreeViewUIControl())
            {
                int disposed = 0;
                // Counts disposals of the tree object the control exposes for testing; a disposal
                // during the finalizer call would raise it above zero.
                tree.TreeObjectForTesting.Disposed += delegate { disposed++; };

                // Finalize is protected, so reflection calls it directly on the test thread; this
                // runs the finalizer's code without waiting for a garbage collection.
                typeof(TreeViewUIControl).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, null);

                // Checked inside the using block, before the block's own Dispose, which may
                // dispose the tree object.
                Assert.Equal(0, disposed);
            }
        }

        // ---- the settings catalogue (Core/config/App.config, shipped as the programs' app.config) ----

        static readonly string CatalogueFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "App.config");

        /// <summary>A section of the catalogue, read by the handler its configSections entry names.</summary>
        static NameValueCollection Section(string name)
        {
            // The file is loaded again on every call; each section is a child element of the root
            // whose element name is the section name.
            XmlDocument doc = new XmlDocument();
            doc.Load(CatalogueFile);
            XmlNode node = doc.DocumentElement.SelectSingleNode(name);
            // A missing section fails here with its name, rather than later inside the handler.
            Assert.True(node != null, "section " + name);
            // NameValueSectionHandler reads the node's add, remove and clear children into the
            // collection; the parent and context are null, so nothing is inherited or merged.
            return (NameValueCollection)new NameValueSectionHandler().Create(null, null, node);
        }

        static string[] List(string value)
        {
            // Splits a comma-separated value, trims each entry and drops empty ones; for example "
            // A, ,B," gives {"A","B"}, and null or an empty value gives an empty array.
            return (value ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }

        /// <summary>The dialog a catalogue section describes, as SettingsEditorConfig builds it.</summary>
        static SettingsEditorItem Dialog(string name)
        {
            // The dialog gets one tab per panel class. Its key lists are read from
            // PSetKeyNames-Tab1 to PSetKeyNames-TabN, in the same order as the classes.
            NameValueCollection s = Section(name);
            string[] classes = List(s["UIParamControlClasses"]);
            List<List<string>> keys = new List<List<string>>();
            // Tabs are numbered from 1. With two classes, Tab1 and Tab2 are read; a missing TabN
            // gives an empty key list through List's null handling.
            for (int tab = 1; tab <= classes.Length; tab++)
            {
                keys.Add(List(s["PSetKeyNames-Tab" + tab]).ToList());
            }
            // Each help name is parsed case-insensitively as a QualHelpIds member and passed on as
            // its integer value in text; an unknown name throws ArgumentException.
            string[] help = List(s["HelpID"]).Select(h => ((int)Enum.Parse(typeof(QualHelpIds), h, true)).ToString()).ToArray();
            // DisplayName fills two arguments. The remaining arguments are fixed values:
            // AppOperations.None, no strings, the "Method" string and the OK, Cancel and Apply
            // buttons.
            return new SettingsEditorItem(name, s["ParentKeyName"], new[] { AppOperations.None }, new string[0], s["DisplayName"], s["DisplayName"],
                s["TitleName"], help, keys, classes, List(s["UIParamControlDisplayNames"]), null, true, "Method",
                DialogButtons.OK | DialogButtons.Cancel | DialogButtons.Apply, false);
        }

        [Fact]
        public void EveryCatalogueDialogIsComplete()
        {
            int dialogs = 0, panels = 0;
            // Each key of a list section names a further section, which is checked in turn; groups
            // and dialogs are both listed there.
            foreach (string list in new[] { "MethodSettingsSectionNameList", "AppSettingsSectionNameList" })
            {
                foreach (string name in Section(list).AllKeys)
                {
                    NameValueCollection s = Section(name);
                    // Every entry needs a display name, whether it is a group or a dialog.
                    Assert.False(string.IsNullOrEmpty(s["DisplayName"]), name);
                    string[] classes = List(s["UIParamControlClasses"]);
                    if (classes.Length == 0)
                    {
                        continue;   // a group: its entries name it as their parent
                    }
                    dialogs++;
                    Assert.False(string.IsNullOrEmpty(s["TitleName"]), name);
                    Assert.False(string.IsNullOrEmpty(s["ParentKeyName"]), name);
                    // Exactly one help ID per panel class, so a three-tab dialog needs three IDs.
                    Assert.Equal(classes.Length, List(s["HelpID"]).Length);
                    foreach (string help in List(s["HelpID"]))
                    {
                        // Enum.Parse throws on an unknown name, which fails the test without an
                        // assertion.
                        Enum.Parse(typeof(QualHelpIds), help, true);
                    }
                    // With one panel the display names may be absent; with more, each tab needs
                    // its own.
                    if (classes.Length > 1)
                    {
                        Assert.Equal(classes.Length, List(s["UIParamControlDisplayNames"]).Length);
                    }
                    for (int tab = 1; tab <= classes.Length; tab++)
                    {
                        // Only presence is checked: an empty value passes and gives a tab with no
                        // keys.
                        Assert.True(s["PSetKeyNames-Tab" + tab] != null, name + " tab " + tab);
                    }
                    // Button names are checked by parsing alone, and the list may be empty.
                    foreach (string button in List(s["DialogButtons"]))
                    {
                        Enum.Parse(typeof(DialogButtons), button, true);
                    }
                    foreach (string cls in classes)
                    {
                        // Every panel named is a panel of the program's library (those still on
                        // the pending list are not in the assembly yet).
                        Type type = CoreUtilities.GetTypeInfo(cls);
                        // A class name that does not resolve gives null and is skipped, so only
                        // resolved classes count as panels.
                        if (type != null)
                        {
                            panels++;
                            // A panel qualifies by implementing either of the two control
                            // interfaces.
                            Assert.True(typeof(IParamControl).IsAssignableFrom(type) || typeof(IUIParamAnnotationControl).IsAssignableFrom(type), cls);
                        }
                    }
                }
            }
            // A catalogue whose lists came back empty would pass every check above, so these lower
            // bounds prove the loops ran over real entries.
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
            // Set on the first tick, so a second tick queued before Stop takes effect returns at
            // once.
            bool done = false;
            Exception failure = null;
            // A Windows Forms timer ticks on the UI thread inside ShowDialog's modal message loop,
            // which is the only way the action can run while the dialog is open.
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
                    // The panel under test is the first control of the dialog's host panel.
                    Control panel = WindowDriver.Field<Panel>(dialog, "m_HostPanel").Controls[0];
                    shown.AddRange(WindowDriver.Dialogs(dialog, delegate { action(dialog, panel); }));
                    // Read after the action: OK when the action closed the dialog, None when it
                    // stayed open.
                    result = dialog.DialogResult;
                }
                catch (Exception e)
                {
                    // An exception cannot leave the tick handler usefully, so it is kept and
                    // rethrown after ShowDialog returns.
                    failure = e;
                }
                finally
                {
                    // Setting DialogResult on a modal form closes it, so ShowDialog always
                    // returns, even when the action failed or left the dialog open.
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
                // The original failure is kept as the inner exception.
                throw new Exception("while the dialog was open", failure);
            }
            messages = shown;
            // When the dialog was still open after the action, the finally block closed it with
            // Cancel, but None is returned. For example, an invalid value plus OK gives None here
            // even though ShowDialog returned Cancel.
            return result == DialogResult.None ? DialogResult.None : closed;
        }

        static SettingsEditorItem SignalToNoiseDialog(out PSetSignalToNoise original, out PSetSignalToNoise current)
        {
            SettingsEditorItem item = Dialog("Method_SignalToNoise");
            // The catalogue entry must edit exactly one set, keyed "SignalToNoise".
            Assert.Equal(new[] { "SignalToNoise" }, item.PSetUseKeyNames);
            original = new PSetSignalToNoise();
            // The usage key matches the item's key, so item["SignalToNoise"] finds this pair.
            original.UsageKey = "SignalToNoise";
            // The dialog edits the clone, so the original stays as the baseline the tests compare
            // against.
            current = (PSetSignalToNoise)original.Clone();
            item.SetPSets = new[] { new PSetReferences(original, current) };
            return item;
        }

        static void Type(Control panel, string textBox, string text)
        {
            TextBox box = WindowDriver.Field<TextBox>(panel, textBox);
            // A disabled box would take no input from a user, so typing into one would prove
            // nothing.
            Assert.True(box.Enabled, textBox);
            // Focusing the box first means that moving focus to OK afterwards raises the box's
            // validation.
            box.Focus();
            box.Text = text;
            // Leaving the box validates it (as clicking OK does).
            WindowDriver.Field<Button>(panel.FindForm(), "m_buttonOK").Focus();
            // DoEvents runs the queued focus and validation events before the caller goes on.
            Application.DoEvents();
        }

        static void PressOK(UIHostDialog dialog)
        {
            // PerformClick raises Click as a user's click would; DoEvents then processes what the
            // click queued.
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
            // Read through the item's indexer: this is the pair the dialog was handed, and its
            // current set holds the typed 2.5.
            PSetSignalToNoise changed = (PSetSignalToNoise)item["SignalToNoise"].CurrentPSet;
            Assert.Equal(2.5, changed.DesiredNoiseLengthInMin);
            // The original keeps its default of 1.0, so OK changed only the working copy.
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
                // A negative noise length is typed, then OK is pressed.
                Type(panel, "m_TextDesiredNoiseLength", "-3");
                PressOK(dialog);
            }, out messages);

            // None means the dialog was still open after OK (see Edit's return).
            Assert.Equal(DialogResult.None, result);
            // Exactly one message box, the refusal, opened during the action.
            Assert.Single(messages);
            // The working copy fails its own Validate after the edit, matching the refused OK.
            Assert.False(current.Validate());
        }

        // ---- method editor panels (027) ----

        /// <summary>Shows the panel in a window on a copy of the set (as the host dialog hands it) and runs the action.</summary>
        static void OnPanel<T>(UserControl panel, T original, Action<T> action) where T : IParameterSet
        {
            // The panel works on a clone, so the original stays as its reference copy.
            T current = (T)original.Clone();
            using (Form form = new Form())
            {
                form.Controls.Add(panel);
                // The form is shown before the sets are handed over, so the panel fills controls
                // whose handles already exist.
                form.Show();
                ((IParamControl)panel).ParameterSets = new[] { new PSetReferences(original, current) };
                // Runs queued layout and change events before the action inspects the panel.
                Application.DoEvents();
                action(current);
                form.Close();
            }
        }

        // Integration > Genie integrator's timed events: Add, Add, delete the first, Add again; a
        // time typed into the new (second) row is that event's time, not the other's.
        [Fact]
        public void TheGenieIntegratorsTimedEventsKeepTheirOwnTimes()
        {
            GenieIntegratorUIControl genie = new GenieIntegratorUIControl();
            OnPanel(genie, new PSetGenieIntegratorSettings(), delegate (PSetGenieIntegratorSettings current)
            {
                DataGridView grid = WindowDriver.Field<DataGridView>(genie, "m_grdTimedEvents");
                Button add = WindowDriver.Field<Button>(genie, "m_btnAdd");
                // Two adds give two rows. Deleting the selected first row leaves one, and the
                // third add makes a second row again.
                add.PerformClick();
                add.PerformClick();
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                WindowDriver.Field<Button>(genie, "m_btnDelete").PerformClick();
                add.PerformClick();

                // Edits the new second row's first cell; moving the current cell away afterwards
                // commits the typed text.
                grid.CurrentCell = grid.Rows[1].Cells[0];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "2.5";
                grid.CurrentCell = grid.Rows[0].Cells[0];
                // Each row's Tag holds its event: the remaining first row keeps its default 0.0
                // and only the new row gets 2.5.
                Assert.Equal(new[] { 0.0, 2.5 }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((PSetIntegrationEvent)r.Tag).Time));
            });
        }

        // Deconvolute (Maximum Entropy) > Peak Modeling: the peak intensity choice is kept, and
        // area can be chosen again after half theoretical width (height only) is left for
        // theoretical width.
        [Fact]
        public void ThePeakWidthFilterPanelKeepsThePeakIntensityChoice()
        {
            PmodPeakWidthFilterControl panel = new PmodPeakWidthFilterControl();
            OnPanel(panel, new PSetPModChromPeakFilter(), delegate (PSetPModChromPeakFilter current)
            {
                RadioButton area = WindowDriver.Field<RadioButton>(panel, "m_rdBtnPeakArea");
                // Choosing area clears AllowHeight in the working set.
                area.Checked = true;
                Assert.False(current.AllowHeight);
                // Half theoretical width allows height only, so AllowHeight becomes true.
                WindowDriver.Field<RadioButton>(panel, "m_rdBtnHalfTheoreticalWidth").Checked = true;
                Assert.True(current.AllowHeight);
                WindowDriver.Field<RadioButton>(panel, "m_rdBtnTheoreticalWidth").Checked = true;
                // Leaving for theoretical width must enable the area choice again.
                Assert.True(area.Enabled);
            });
        }

        // Compound correlation > abundance normalization: after a mass that is not a number has been
        // refused and its warning has had its time, a valid mass is taken and the warning goes.
        [Fact]
        public void TheNormalizationPanelTakesAValidMassAfterARefusedOne()
        {
            // The program's features, which switch the panels' warning icons on.
            QualFeatureConfig.InitializeAppFeatureConfig();
            cpdNormalizationControl panel = new cpdNormalizationControl();
            OnPanel(panel, new PSetCpdCorrelation(), delegate (PSetCpdCorrelation current)
            {
                // The warning timer is shortened to 50 ms, so the 200 ms sleep below covers
                // several of its periods.
                WindowDriver.Field<Timer>(panel, "m_Timer").Interval = 50;
                TextBox mass = WindowDriver.Field<TextBox>(panel, "m_txtNormStdMass");
                TextBox rt = WindowDriver.Field<TextBox>(panel, "m_txtNormStdRT");
                mass.Focus();
                mass.Text = "abc";
                // Moving focus away from the mass box validates "abc", which is refused.
                rt.Focus();
                System.Threading.Thread.Sleep(200);
                // DoEvents lets the timer ticks that fell due during the sleep run.
                Application.DoEvents();
                mass.Text = "12.5000";
                // Leaving the box again validates the new text.
                rt.Focus();

                // "12.5000" is parsed to 12.5 in the working set.
                Assert.Equal(12.5, current.NormStdMass);
                // An empty error string means the mass box shows no warning.
                Assert.Equal(string.Empty, WindowDriver.Field<ErrorProvider>(panel, "m_WarningProvider").GetError(mass));
            });
        }

            // ---- the plot control (027 on the plot library) ----

        /// <summary>A plotted item as the program's data tree hands it to a display.</summary>
        class PlotItem : IDataItem
        {
            private readonly int m_id;
            private readonly object m_data;
            private readonly DisplayPreferences m_preferences = new DisplayPreferences();

            public PlotItem(int id, object data)
            {
                m_id = id;
                m_data = data;
                // Exhibit and Highlighted are both set so that the display plots the item.
                m_preferences.Exhibit = true;
                m_preferences.Highlighted = true;
            }

            public int ItemID { get { return m_id; } }
            /// <summary>
            /// Fixed tree values: parent 0, data source 0, always a chromatogram of no group.
            /// </summary>
            public int ParentID { get { return 0; } }
            public int DataSourceID { get { return 0; } }
            public ItemType ItemType { get { return ItemType.Chromatogram; } }
            public ItemGroup ItemGroup { get { return ItemGroup.None; } }
            public object DataObj { get { return m_data; } }
            public object InnerDataObject { get { return m_data; } }
            public IDisplayPreferences DisplayPreferences { get { return m_preferences; } }
            /// <summary>
            /// There are no overrides: each read returns a new empty dictionary.
            /// </summary>
            public Dictionary<string, IDisplayPreferences> DisplayPreferencesOverrides { get { return new Dictionary<string, IDisplayPreferences>(); } }
            /// <summary>
            /// Every pair of items orders as the same.
            /// </summary>
            public ItemOrder Order(IDataItem op2) { return ItemOrder.Same; }
        }

        [Fact]
        public void PlotPaneAutoscalesToItsDataAndMapsPointsBackToData()
        {
            // 101 points: x runs from 2.0 to 7.0 minutes in steps of 0.05, and y runs from 0 to
            // 100.
            double[] x = new double[101];
            float[] y = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                x[i] = 2.0 + i * 0.05;
                y[i] = i;
            }
            Chromatogram chromatogram = new Chromatogram();
            chromatogram.XYStore = new FXArrayStore(x, y, new DataUnits(DataValueType.RetentionTime, DataUnit.Minutes, DataValueType.AbsoluteAbundance, DataUnit.Counts));

            using (Form form = new Form())
            {
                form.ClientSize = new System.Drawing.Size(600, 400);
                ChromatogramUIUpdateDisplay plot = new ChromatogramUIUpdateDisplay();
                plot.Dock = DockStyle.Fill;
                form.Controls.Add(plot);
                form.Show();
                Application.DoEvents();

                plot.AddItem(new PlotItem(1, chromatogram), false);
                Application.DoEvents();

                Agilent.MassSpectrometry.GUI.Plot.Pane pane = plot.Panes[0, 0];
                Assert.NotNull(pane);
                Assert.Equal(1, pane.PlotData.GetSeriesCount());
                Assert.Equal(101, pane.PlotData.GetPointCount(0));

                // Autoscales both axes to the plotted series before the limits are checked.
                pane.AxisX.AutoScale();
                pane.AxisY.AutoScale();
                // X spans the data; Y the data with room for titles and labels (a tenth on top,
                // then a tenth of that range below).
                Assert.Equal(2.0, pane.AxisX.MinValue, 6);
                Assert.Equal(7.0, pane.AxisX.MaxValue, 6);
                // Worked numbers: the top is 100 plus a tenth, 110; the range 0 to 110 is 110
                // wide, and a tenth of that below gives -11.
                Assert.Equal(-11.0, pane.AxisY.MinValue, 6);
                Assert.Equal(110.0, pane.AxisY.MaxValue, 6);

                // Round trip from data to pixel and back; pixels are integers, so the result may
                // be off by up to one pixel.
                System.Drawing.Point point = pane.DataToPoint(4.5, 50.0);
                double dataX, dataY;
                pane.PointToData(point, out dataX, out dataY);
                // One pixel in data units: for X, the 5-minute span divided by the plot area's
                // width.
                double pixelX = (pane.AxisX.MaxValue - pane.AxisX.MinValue) / pane.PlotArea.Bounds.Width;
                double pixelY = (pane.AxisY.MaxValue - pane.AxisY.MinValue) / pane.PlotArea.Bounds.Height;
                Assert.InRange(dataX, 4.5 - pixelX, 4.5 + pixelX);
                Assert.InRange(dataY, 50.0 - pixelY, 50.0 + pixelY);

                // The pane draws (series, title, markers) without failing.
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(plot.Width, plot.Height))
                {
                    // Renders the control off screen; only the absence of an exception is checked.
                    plot.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, plot.Width, plot.Height));
                }
                form.Close();
            }
        }

        /// <summary>A data update of an item, as the window hands a command's updates to a plot.</summary>
        class DataUpdate : IDataActionItem
        {
            /// <summary>
            /// Always reports a data change, so the display replaces the item's data.
            /// </summary>
            public DataAction Action { get { return DataAction.Data; } }
            public IDataItem DataItem { get; set; }
        }

        // The window pauses a plot while it hands it a command's updates (QualForm.ComponentUpdates.cs): the new data
        // of a highlighted chromatogram, handed over while paused, is what the plot shows at Resume.
        [Fact]
        public void APlotShowsTheDataOfAHighlightedChromatogramUpdatedWhilePaused()
        {
            // Builds a chromatogram of the given number of points, with the same spacing and
            // values as the test above.
            Func<int, Chromatogram> trace = delegate (int points)
            {
                double[] x = new double[points];
                float[] y = new float[points];
                for (int i = 0; i < points; i++)
                {
                    x[i] = 2.0 + i * 0.05;
                    y[i] = i;
                }
                Chromatogram chromatogram = new Chromatogram();
                chromatogram.XYStore = new FXArrayStore(x, y, new DataUnits(DataValueType.RetentionTime, DataUnit.Minutes, DataValueType.AbsoluteAbundance, DataUnit.Counts));
                return chromatogram;
            };

            using (Form form = new Form())
            {
                form.ClientSize = new System.Drawing.Size(600, 400);
                ChromatogramUIUpdateDisplay plot = new ChromatogramUIUpdateDisplay();
                plot.Dock = DockStyle.Fill;
                form.Controls.Add(plot);
                form.Show();
                plot.AddItem(new PlotItem(1, trace(101)), false);
                Application.DoEvents();

                // While paused, the update below is held back and not applied.
                plot.Pause();
                // Same item ID 1 as the plotted item, now with 51 points instead of 101.
                plot.UpdateItem(new DataUpdate { DataItem = new PlotItem(1, trace(51)) }, false);
                plot.Resume();
                Application.DoEvents();

                // After Resume the plot shows the 51 points of the update, not the 101 points of
                // the original item.
                Assert.Equal(51, plot.Panes[0, 0].PlotData.GetPointCount(0));
                form.Close();
            }
        }

        /// <summary>Hands the plot a mouse event as its window does.</summary>
        static void Mouse(Control control, string on, MouseButtons button, System.Drawing.Point point)
        {
            // OnMouseDown, OnMouseMove and OnMouseUp are protected on Control, so they are called
            // by reflection; a move carries a click count of 0, a press or release 1.
            typeof(Control).GetMethod(on, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(button, on == "OnMouseMove" ? 0 : 1, point.X, point.Y, 0) });
        }

        [Fact]
        public void RightDragOverTheChromatogramBoxZoomsItsXRangeAndUnzoomGoesBack()
        {
            double[] x = new double[101];
            float[] y = new float[101];
            for (int i = 0; i <= 100; i++)
            {
                x[i] = 2.0 + i * 0.05;
                // A Gaussian of height 100 centred at 4.5 minutes with width 0.4, sampled from 2.0
                // to 7.0.
                y[i] = (float)(100.0 * Math.Exp(-Math.Pow((x[i] - 4.5) / 0.4, 2)));
            }
            Chromatogram chromatogram = new Chromatogram();
            chromatogram.XYStore = new FXArrayStore(x, y, new DataUnits(DataValueType.RetentionTime, DataUnit.Minutes, DataValueType.AbsoluteAbundance, DataUnit.Counts));

            using (Form form = new Form())
            {
                form.ClientSize = new System.Drawing.Size(600, 400);
                ChromatogramUIUpdateDisplay plot = new ChromatogramUIUpdateDisplay();
                plot.Dock = DockStyle.Fill;
                form.Controls.Add(plot);
                form.Show();
                plot.AddItem(new PlotItem(1, chromatogram), false);
                Application.DoEvents();
                // The window's plain mouse tool (range select, box zoom), as its mouse tool buttons set it.
                plot.MouseTool = MouseTool.None;

                Agilent.MassSpectrometry.GUI.Plot.Pane pane = plot.Panes[0, 0];
                pane.AxisX.AutoScale();
                pane.AxisY.AutoScale();
                double min = pane.AxisX.MinValue, max = pane.AxisX.MaxValue;
                Assert.Equal(2.0, min, 6);
                Assert.Equal(7.0, max, 6);

                // A right drag from 3 to 5 minutes, across the trace.
                System.Drawing.Point from = pane.PanePointToControlPoint(pane.DataToPoint(3.0, 80.0));
                System.Drawing.Point to = pane.PanePointToControlPoint(pane.DataToPoint(5.0, 20.0));
                Mouse(plot, "OnMouseDown", MouseButtons.Right, from);
                // Four moves along the line from start to end; integer division makes the fourth
                // land exactly on the end point.
                for (int step = 1; step <= 4; step++)
                {
                    Mouse(plot, "OnMouseMove", MouseButtons.Right, new System.Drawing.Point(from.X + (to.X - from.X) * step / 4, from.Y + (to.Y - from.Y) * step / 4));
                }
                Mouse(plot, "OnMouseUp", MouseButtons.Right, to);
                Application.DoEvents();

                // One pixel in data units of the unzoomed range is the tolerance for the zoomed
                // limits.
                double pixel = (max - min) / pane.PlotArea.Bounds.Width;
                Assert.InRange(pane.AxisX.MinValue, 3.0 - pixel, 3.0 + pixel);
                Assert.InRange(pane.AxisX.MaxValue, 5.0 - pixel, 5.0 + pixel);
                // The zoom was recorded as a step that can be undone.
                Assert.True(plot.CanUnzoomStep);

                // One unzoom step brings back the autoscaled 2.0 to 7.0 range.
                plot.UnzoomStep();
                Assert.Equal(min, pane.AxisX.MinValue, 6);
                Assert.Equal(max, pane.AxisX.MaxValue, 6);
                form.Close();
            }
        }
    }
}
