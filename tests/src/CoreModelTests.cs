/*
 * Exercises the shared parameter model end to end. A QualDAMethod, the program settings and a
 * window layout are each written to disk, read back into a fresh instance and compared set by set
 * through Equals. Other tests build a ParameterSet by hand to check three things: Validate honors
 * each parameter's limits, SetParameter keeps its own copy, and WriteXml and ReadXml give an equal
 * set back. Two tests run StartupConfigReader in an AppDomain of its own, so the program reads a
 * chosen App.config at start. The last test checks that enum display texts come from the Core
 * assembly's resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // The shared model: parameter sets (validation, limits, XML), methods, enum texts.
    public class CoreModelTests
    {
        /// <summary>
        /// Sets values in three sets, one of them a nested report template set, writes the method
        /// folder and expects a new QualDAMethod to read back every set equal. It then removes one
        /// set from the XML and expects only that set to fall back to its default.
        /// </summary>
        [Fact]
        public void MethodFolderWrittenReadsBackEqual()
        {
            // A fresh GUID parent keeps runs apart. The method folder is named x.m inside it, and
            // MethodName read back is expected to be that last folder name, not the full path.
            string folder = Path.Combine(Path.GetTempPath(), "coretest" + Guid.NewGuid().ToString("N"), "x.m");
            try
            {
                QualDAMethod method = new QualDAMethod();
                // Each set is fetched through the indexer, changed and stored back through the
                // indexer, a pattern the test keeps for every set it edits.
                IPSetMassHunterProcessing mfe = (IPSetMassHunterProcessing)method[QualDAMethod.ParamKeyMFEProcessing];
                mfe.LimitedAcqTimeRange = true;
                // The range is kept in seconds, and both its End of 7.5 and its DataUnit are
                // checked after reading, so the unit must be stored along with the numbers.
                MinMaxRange acqTime = new MinMaxRange(1.25, 7.5);
                acqTime.DataUnit = DataUnit.Seconds;
                mfe.AcqTimeRange = acqTime;
                mfe.PeakFilterType = PeakFilterType.SNR;
                mfe.MaximumZ = 3;
                method[QualDAMethod.ParamKeyMFEProcessing] = mfe;
                // 7 differs from the default of 2, which the partial read below expects once this
                // set is removed from the file.
                PSetChargeStateAssignment charge = (PSetChargeStateAssignment)method[QualDAMethod.ParamKeyMSChargeStateAssignment];
                charge.MaximumChargeState = 7;
                method[QualDAMethod.ParamKeyMSChargeStateAssignment] = charge;
                IPSetReportTemplateSelection templates = (IPSetReportTemplateSelection)method[QualDAMethod.ParamKeyReportStyleselection];
                IPSetAvailableReportTemplates available = templates.PSetAvailableReportTemplates;
                // The path is set on the nested available-templates set but read back through the
                // selection's ReportTemplateFolderPath, so the selection is expected to report its
                // nested set's path.
                available.Path = Path.Combine(Path.GetTempPath(), "templates");
                templates.PSetAvailableReportTemplates = available;
                method[QualDAMethod.ParamKeyReportStyleselection] = templates;
                method.WriteMethod(folder);
                // WriteMethod is expected to create a Qual subfolder holding qualitative.xml
                // inside the method folder; the XML edit below relies on that location.
                string file = Path.Combine(folder, "Qual", "qualitative.xml");
                Assert.True(File.Exists(file));

                QualDAMethod read = new QualDAMethod();
                read.ReadMethod(folder);
                // Persisted is expected to be true after a successful read from disk.
                Assert.True(read.Persisted);
                Assert.Equal("x.m", read.MethodName);
                Assert.Equal(method.VersionNumber, read.VersionNumber);
                // The written method's UsageKeys drive the comparison. Each key is passed as the
                // assertion message, so a failure names the set that differed.
                foreach (string key in method.UsageKeys)
                {
                    Assert.True(read[key].Equals(method[key]), key);
                }
                IPSetMassHunterProcessing readMfe = (IPSetMassHunterProcessing)read[QualDAMethod.ParamKeyMFEProcessing];
                Assert.Equal(7.5, readMfe.AcqTimeRange.End);
                Assert.Equal(DataUnit.Seconds, readMfe.AcqTimeRange.DataUnit);
                Assert.Equal(PeakFilterType.SNR, readMfe.PeakFilterType);
                // The set read back keeps the usage key it is stored under in the method.
                Assert.Equal(QualDAMethod.ParamKeyMFEProcessing, readMfe.UsageKey);
                Assert.Equal(7, ((PSetChargeStateAssignment)read[QualDAMethod.ParamKeyMSChargeStateAssignment]).MaximumChargeState);
                Assert.Equal(available.Path, ((IPSetReportTemplateSelection)read[QualDAMethod.ParamKeyReportStyleselection]).ReportTemplateFolderPath);

                // A set the file lacks keeps its defaults.
                System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Load(file);
                // The elements are copied into a list first, so removing one does not disturb the
                // enumeration of the root's children. Each ParameterSet element carries a usagekey
                // attribute naming its set.
                foreach (System.Xml.Linq.XElement set in new List<System.Xml.Linq.XElement>(doc.Root.Elements("ParameterSet")))
                {
                    if ((string)set.Attribute("usagekey") == QualDAMethod.ParamKeyMSChargeStateAssignment)
                    {
                        set.Remove();
                    }
                }
                doc.Save(file);
                // A new instance reads the edited file. The missing charge-state set keeps the
                // default MaximumChargeState of 2, while MaximumZ of 3 still comes from the file.
                QualDAMethod partial = new QualDAMethod();
                partial.ReadMethod(folder);
                Assert.Equal(2, ((PSetChargeStateAssignment)partial[QualDAMethod.ParamKeyMSChargeStateAssignment]).MaximumChargeState);
                Assert.Equal(3, ((IPSetMassHunterProcessing)partial[QualDAMethod.ParamKeyMFEProcessing]).MaximumZ);
            }
            finally
            {
                // Deleting the GUID parent, not just x.m, removes everything the test created,
                // even after a failed assertion.
                Directory.Delete(Path.GetDirectoryName(folder), true);
            }
        }

        // The program settings, kept in a folder of the test's own instead of the user's.
        class TempAppSettings : QualAppSettingsMethod
        {
            /// <summary>
            /// Must be set before any read or write. GetAppSettingsDirectory concatenates it with a
            /// separator, and a null Folder would give a path of just the separator.
            /// </summary>
            public string Folder;

            /// <summary>
            /// Returns Folder with one directory separator appended, so the settings files land in
            /// the test's folder.
            /// </summary>
            protected override string GetAppSettingsDirectory()
            {
                return Folder + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// Changes one value in each of three program-settings sets and writes them, expecting two
        /// files in the folder. It then reads them into a second instance and compares every set.
        /// </summary>
        [Fact]
        public void ProgramSettingsWrittenAtExitReadBackAtStart()
        {
            string folder = Path.Combine(Path.GetTempPath(), "coretest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                TempAppSettings settings = new TempAppSettings { Folder = folder };
                PSetMessagePreferences messages = (PSetMessagePreferences)settings[QualAppSettingsMethod.ParamKeyMessagePreferences];
                messages.DeleteSuppressMessage = true;
                settings[QualAppSettingsMethod.ParamKeyMessagePreferences] = messages;
                PSetWorkflowConfiguration workflow = (PSetWorkflowConfiguration)settings[QualAppSettingsMethod.ParamKeyWorkflowConfiguration];
                workflow.UseCurrentLayout = true;
                settings[QualAppSettingsMethod.ParamKeyWorkflowConfiguration] = workflow;
                PSetReportCommandPlotExport export = (PSetReportCommandPlotExport)settings[QualAppSettingsMethod.ParamKeyASPlotExportCommand];
                export.Delimiter = ";";
                settings[QualAppSettingsMethod.ParamKeyASPlotExportCommand] = export;
                // The path argument is empty because the override decides the directory. One write
                // is expected to produce both QualAppSettings.xml and QualReportOptions.xml.
                settings.WriteMethod(string.Empty);
                Assert.True(settings.Persisted);
                Assert.True(File.Exists(Path.Combine(folder, "QualAppSettings.xml")));
                Assert.True(File.Exists(Path.Combine(folder, "QualReportOptions.xml")));

                // A second TempAppSettings over the same folder plays the part of the program's
                // next start.
                TempAppSettings read = new TempAppSettings { Folder = folder };
                read.ReadMethod(string.Empty);
                foreach (string key in settings.UsageKeys)
                {
                    Assert.True(read[key].Equals(settings[key]), key);
                }
                Assert.True(((PSetMessagePreferences)read[QualAppSettingsMethod.ParamKeyMessagePreferences]).DeleteSuppressMessage);
                Assert.True(((PSetWorkflowConfiguration)read[QualAppSettingsMethod.ParamKeyWorkflowConfiguration]).UseCurrentLayout);
                // The plot export set is read back through IPSetReportCommand, whose Delimiter
                // must still be the semicolon.
                Assert.Equal(";", ((IPSetReportCommand)read[QualAppSettingsMethod.ParamKeyASPlotExportCommand]).Delimiter);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // Reads what the program reads at start from its app.config (in a domain of its own that
        // runs with the shipped configuration file).
        public class StartupConfigReader : MarshalByRefObject
        {
            /// <summary>
            /// Lists each workflow item as its config key, menu name, default method and default
            /// layout joined by '|'. Then come the Automation and Debug feature switches, and
            /// whether the workflow name written for the first item reads back as its config key.
            /// </summary>
            public string[] Workflows()
            {
                List<string> items = new List<string>();
                foreach (IWorkflowItem item in new WorkflowConfig().WorkflowItems)
                {
                    // Joining with '|' gives one plain string per item, which crosses the domain
                    // boundary inside a string array.
                    items.Add(string.Join("|", new[] { item.AppConfigWorkflowConfigKey, item.MenuItemDisplayName, item.DefaultMethodFilename, item.DefaultLayoutFilename }));
                }
                items.Add("Automation=" + AppFeatureConfig.Configuration.IsApplicable(QualFeatureConfig.Key_Automation));
                items.Add("Debug=" + AppFeatureConfig.Configuration.IsApplicable(AppFeatureConfig.Key_Debug));
                // The workflow chosen from the menu is the one the next start finds.
                IWorkflowItem chosen = new WorkflowConfig().WorkflowItems[0];
                // The file path is taken before writing so that the file the write creates can be
                // deleted afterwards, leaving no chosen workflow behind.
                string file = QualUtilities.GetQualWorkflowConfigurationPathFilename();
                QualUtilities.WriteSelectedAppConfigWorflowListName(chosen.AppConfigMethodExplorerSectionKey);
                // The method explorer section key is written, yet the value read back is compared
                // with the workflow config key; the test expects the two to agree for the first
                // item.
                items.Add("Chosen=" + (QualUtilities.ReadSelectedAppConfigWorflowListName() == chosen.AppConfigWorkflowConfigKey));
                File.Delete(file);
                return items.ToArray();
            }

            /// <summary>
            /// Returns the last chosen workflow name and the one for the first load, in that order,
            /// without writing anything.
            /// </summary>
            public string[] WorkflowNamesRead()
            {
                return new[] { QualUtilities.ReadSelectedAppConfigWorflowListName(), QualUtilities.ReadForInitialLoadWorkflow() };
            }
        }

        [Fact]
        public void WorkflowsAndFeatureSwitchesAreReadFromTheShippedAppConfig()
        {
            // ApplicationBase is the test's own folder, so the new domain loads the same
            // assemblies. ConfigurationFile points the domain at the shipped App.config under
            // config.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "App.config");
            AppDomain domain = AppDomain.CreateDomain("startup", null, setup);
            try
            {
                // StartupConfigReader derives from MarshalByRefObject, so this returns a proxy,
                // and each call runs inside the startup domain with its configuration.
                StartupConfigReader reader = (StartupConfigReader)domain.CreateInstanceAndUnwrap(typeof(StartupConfigReader).Assembly.FullName, typeof(StartupConfigReader).FullName);
                // The shipped file is expected to give one workflow item, Automation on, Debug
                // off, and a chosen workflow that reads back.
                Assert.Equal(new[] { "Workflow_General|General|Default.m|Default.xml", "Automation=True", "Debug=False", "Chosen=True" }, reader.Workflows());
            }
            finally
            {
                // Unloading in finally frees the domain and its configuration even when the
                // assertion fails.
                AppDomain.Unload(domain);
            }
        }

        // The first start of a version: the configuration folder (setting ConfigurationPath) holds
        // no folder of this version yet, so no workflow was chosen last or set for the first start.
        [Fact]
        public void TheFirstStartOfAVersionReadsNoWorkflowNames()
        {
            string folder = Path.Combine(Path.GetTempPath(), "coretest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = Path.Combine(folder, "App.config");
            // The config holds only ConfigurationPath, set to an empty temporary folder, so it has
            // no folder of this version and nothing was chosen before.
            File.WriteAllText(setup.ConfigurationFile, "<configuration><appSettings><add key=\"ConfigurationPath\" value=\"" + folder + "\" /></appSettings></configuration>");
            AppDomain domain = AppDomain.CreateDomain("first start", null, setup);
            try
            {
                StartupConfigReader reader = (StartupConfigReader)domain.CreateInstanceAndUnwrap(typeof(StartupConfigReader).Assembly.FullName, typeof(StartupConfigReader).FullName);
                // Both names are expected to be empty strings, not null, on a first start.
                Assert.Equal(new[] { "", "" }, reader.WorkflowNamesRead());
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Stores a toolbar layout string full of markup in the window layout set, writes the
        /// layout to one file and expects the text back unchanged.
        /// </summary>
        [Fact]
        public void WindowLayoutSavedToAFileLoadsBackEqual()
        {
            string file = Path.Combine(Path.GetTempPath(), "coretest" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                QualLayoutMethod layout = new QualLayoutMethod();
                PSetQualWindowLayout window = (PSetQualWindowLayout)layout[QualLayoutMethod.ParamKeyQualWindowLayout];
                // The value looks like XML and holds quotes and an escaped ampersand. Writing must
                // escape it as text, and reading must undo exactly that escaping.
                window.UVToolbarLayout = "<Toolbars a=\"1\">&amp;</Toolbars>";
                layout[QualLayoutMethod.ParamKeyQualWindowLayout] = window;
                layout.WriteMethod(file);

                QualLayoutMethod read = new QualLayoutMethod();
                read.ReadMethod(file);
                Assert.True(read.Persisted);
                PSetQualWindowLayout readWindow = (PSetQualWindowLayout)read[QualLayoutMethod.ParamKeyQualWindowLayout];
                Assert.True(readWindow.Equals(window));
                Assert.Equal(window.UVToolbarLayout, readWindow.UVToolbarLayout);
                // PeakTableOneLayout is left at its default and must also survive the round trip.
                Assert.Equal(window.PeakTableOneLayout, readWindow.PeakTableOneLayout);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Validate is true for defaults. Turning LimitedMzRange on without a range makes the set
        /// invalid and marks that flag with a non-empty message. A range of 100 to 1000 makes it
        /// valid again, and a start of -5 makes it invalid, with the error marked on MzRange
        /// instead.
        /// </summary>
        [Fact]
        public void RestrictedRangeWithoutRangeIsInvalid()
        {
            PSetMassHunterProcessing mfe = new PSetMassHunterProcessing();
            Assert.True(mfe.Validate());
            mfe.LimitedMzRange = true;
            Assert.False(mfe.Validate());
            Assert.False(mfe[PSetMassHunterProcessing.KeyLimitedMzRange].IsValid);
            Assert.NotEqual(string.Empty, mfe[PSetMassHunterProcessing.KeyLimitedMzRange].ValidationMessage);
            mfe.MzRange = new MinMaxRange(100, 1000);
            Assert.True(mfe.Validate());
            mfe.MzRange = new MinMaxRange(-5, 1000);
            Assert.False(mfe.Validate());
            Assert.False(mfe[PSetMassHunterProcessing.KeyMzRange].IsValid);
        }
        /// <summary>
        /// Serializes one parameter to indented XML text. The using block disposes the writer,
        /// which flushes it, before the StringBuilder is read, so no output is lost.
        /// </summary>
        static string WriteXml(IParameter parameter)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { Indent = true }))
            {
                parameter.WriteXml(writer);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Feeds the XML text to the parameter's own ReadXml through a reader over a StringReader.
        /// </summary>
        static void ReadXml(IParameter parameter, string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                parameter.ReadXml(reader);
            }
        }

        /// <summary>
        /// Uses three kinds of limit: Percent inclusive at 0 and 100, Tolerance exclusive at 0 and
        /// inclusive at 1, and Count with a lower bound only.
        /// </summary>
        [Fact]
        public void ParameterSetValidatesItsParametersAgainstTheirLimits()
        {
            ParameterSet pset = new ParameterSet();
            DoubleParameter percent = new DoubleParameter(50, 50, DataValueType.Percent, DataUnit.Percent, DisplayPrecisionType.DecimalPlaces, 1);
            percent.SetLimits(new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.Inclusive));
            pset.SetParameter("Percent", percent);
            DoubleParameter tolerance = new DoubleParameter(0.5, 0.5);
            tolerance.SetLimits(new DoubleParameterLimit(0, 1, LimitType.Exclusive, LimitType.Inclusive));
            pset.SetParameter("Tolerance", tolerance);
            LongParameter count = new LongParameter(1, 1);
            // An upper limit not above the lower one bounds nothing: 1 or more.
            count.SetLimits(new LongParameterLimit(1, 0, LimitType.GreaterOrEqual, LimitType.None));
            pset.SetParameter("Count", count);

            // The defaults 50, 0.5 and 1 lie inside their limits. After that, Percent at its
            // inclusive upper 100 and Count at 1000000, which has no upper bound, must stay valid.
            Assert.True(pset.Validate());
            ((DoubleParameter)pset["Percent"]).Value = 100;
            ((LongParameter)pset["Count"]).Value = 1000000;
            Assert.True(pset.Validate());

            ((DoubleParameter)pset["Tolerance"]).Value = 0;   // exclusive lower limit
            ((DoubleParameter)pset["Percent"]).Value = 100.5;
            // Tolerance 0 fails its exclusive lower limit and Percent 100.5 passes its inclusive
            // upper 100, so both fail and the whole set is invalid. Count is untouched and stays
            // valid.
            Assert.False(pset.Validate());
            Assert.False(pset.IsValid);
            Assert.False(pset["Tolerance"].IsValid);
            Assert.False(pset["Percent"].IsValid);
            Assert.True(pset["Count"].IsValid);
            // The set's message is expected to quote Percent's limits as the text 0 - 100.
            Assert.Contains("0 - 100", pset.ValidationMessage);

            ((LongParameter)pset["Count"]).Value = 0;
            ((DoubleParameter)pset["Tolerance"]).Value = 1;
            ((DoubleParameter)pset["Percent"]).Value = 0;
            // Count 0 is below its lower limit of 1. Tolerance 1 sits on its inclusive upper limit
            // and Percent 0 on its inclusive lower one, so both stay valid.
            Assert.False(pset.Validate());
            Assert.False(pset["Count"].IsValid);
            Assert.True(pset["Tolerance"].IsValid);
        }

        /// <summary>
        /// Checks four things: SetParameter keeps its own copy, it names the copy after the key, a
        /// change through the set raises the set's event with the set's own usage key, and
        /// SetToDefault resets the value.
        /// </summary>
        [Fact]
        public void SetParameterStoresACopyUnderTheKeyAndChangesRaiseTheSetsEvent()
        {
            ParameterSet pset = new ParameterSet();
            pset.UsageKey = "Outer";
            BoolParameter flag = new BoolParameter(false);
            pset.SetParameter("Flag", flag);
            // Changing the caller's object afterwards must not reach the stored one, which still
            // reads false.
            flag.Value = true;
            Assert.False(((BoolParameter)pset["Flag"]).Value);
            Assert.Equal("Flag", pset["Flag"].UsageKey);

            string changedKey = null;
            pset.ValueChangedEvent += (sender, args) => changedKey = args.UsageKey;
            ((BoolParameter)pset["Flag"]).Value = true;
            // The event carries the set's usage key Outer, not the parameter's key Flag.
            Assert.Equal("Outer", changedKey);

            pset.SetToDefault();
            Assert.False(((BoolParameter)pset["Flag"]).Value);
        }

        /// <summary>
        /// Fills a set with parameters of many kinds, a nested set and collections included. It
        /// writes the set to XML and reads it into a set prepared with empty parameters of the same
        /// kinds.
        /// </summary>
        [Fact]
        public void ParameterSetWritesXmlAndReadsBackEqual()
        {
            ParameterSet pset = new ParameterSet();
            pset.UsageKey = "Everything";
            pset.SetParameter("Text", new StringParameter("a <b> & c"));
            // 1/3 has no short decimal form, so Equals passing on the read-back set needs the
            // value written at full precision. 2.5 is a default that must be read back as well.
            pset.SetParameter("Number", new DoubleParameter(1.0 / 3.0, 2.5));
            pset.SetParameter("Count", new LongParameter(42, 7));
            pset.SetParameter("Polarity", new EnumParameter<IonPolarity>(IonPolarity.Negative, IonPolarity.Positive));
            // Two MSScanType flags are combined in one value, so the XML must carry a flag
            // combination.
            pset.SetParameter("Scans", new EnumParameter<MSScanType>(MSScanType.SIM | MSScanType.ProductIon));
            StringCollectionParameter names = new StringCollectionParameter();
            names.Value.Add("one");
            names.Value.Add("two");
            pset.SetParameter("Names", names);
            RangeCollectionParameter ranges = new RangeCollectionParameter();
            ranges.Value.Add(new MinMaxRange(1.5, 2.5));
            ranges.Value.Add(new CenterWidthRange(300.1, 1.0));
            ranges.Value.Add(new CenterWidthPpmRange(500.25, 20));
            // Unit and precision are set on the whole collection, and the read-back collection is
            // expected to report DataUnit.Mz.
            ranges.SetUnitAndPrecision(DataValueType.Mz, DataUnit.Mz, DisplayPrecisionType.DecimalPlaces, 2);
            pset.SetParameter("Ranges", ranges);
            PSetChargeStatePriority nested = new PSetChargeStatePriority();
            nested.ChargeState = "3";
            nested.Priority = 9;
            pset.SetParameter("Nested", nested);
            CollectionParameter<PSetChargeStatePriority> list = new CollectionParameter<PSetChargeStatePriority>();
            list.Value.Add(nested.Clone() as PSetChargeStatePriority);
            PSetChargeStatePriority second = new PSetChargeStatePriority();
            second.ChargeState = ">3";
            list.Value.Add(second);
            pset.SetParameter("List", list);

            // The XML text serves as the assertion message below, so a failed comparison shows
            // what was written.
            string xml = WriteXml(pset);

            ParameterSet read = new ParameterSet();
            read.SetParameter("Text", new StringParameter());
            read.SetParameter("Number", new DoubleParameter());
            read.SetParameter("Count", new LongParameter());
            read.SetParameter("Polarity", new EnumParameter<IonPolarity>());
            read.SetParameter("Scans", new EnumParameter<MSScanType>());
            read.SetParameter("Names", new StringCollectionParameter());
            read.SetParameter("Ranges", new RangeCollectionParameter());
            read.SetParameter("List", new CollectionParameter<PSetChargeStatePriority>());
            // "Nested" is missing in the reading set: it is created from its class name.
            ReadXml(read, xml);

            Assert.Equal("Everything", read.UsageKey);
            // Equals is expected to compare every parameter, the nested set and the collections
            // included.
            Assert.True(read.Equals(pset), xml);
            Assert.Equal(7, ((LongParameter)read["Count"]).DefaultValue);
            Assert.Equal(IonPolarity.Positive, ((EnumParameter<IonPolarity>)read["Polarity"]).DefaultValue);
            RangeCollection readRanges = ((RangeCollectionParameter)read["Ranges"]).Value;
            Assert.Equal(DataUnit.Mz, readRanges.DataUnit);
            Assert.IsType<CenterWidthPpmRange>(readRanges[2]);
            // A 20 ppm width means 10 ppm on each side, so the expected start is 500.25 x (1 -
            // 0.00001) = 500.2449975, compared to 9 places.
            Assert.Equal(500.25 * (1 - 10e-6), readRanges[2].Start, 9);
            Assert.Equal("3", ((PSetChargeStatePriority)read["Nested"]).ChargeState);
            Assert.Equal(">3", ((CollectionParameter<PSetChargeStatePriority>)read["List"]).Value[1].ChargeState);

            ((StringCollectionParameter)read["Names"]).Value.RemoveAt(0);
            // After one name is dropped the sets must no longer be equal, so Equals has to see the
            // changed collection.
            Assert.False(read.Equals(pset));
        }

        /// <summary>
        /// CopyFrom is expected to copy the values and the usage key and to leave the two sets
        /// independent: raising the target's Priority to 6 leaves the source at 5.
        /// </summary>
        [Fact]
        public void CopyFromTakesTheOtherSetsValuesAndUsageKey()
        {
            PSetChargeStatePriority source = new PSetChargeStatePriority();
            source.UsageKey = "Source";
            source.ChargeState = "2";
            source.Priority = 5;
            PSetChargeStatePriority target = new PSetChargeStatePriority();
            Assert.False(target.Equals((IPSetChargeStatePriority)source));

            target.CopyFrom(source);
            Assert.True(target.Equals((IPSetChargeStatePriority)source));
            Assert.Equal("Source", target.UsageKey);
            target.Priority = 6;
            Assert.Equal(5, source.Priority);
        }

        [Fact]
        public void EnumStringIsTheDisplayTextResourceOfTheMember()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(
                "Agilent.MassSpectrometry.DataAnalysis.Properties.Resources", typeof(BaseUtilities).Assembly);
            // The resource key is the enum type name and member name joined by an underscore. The
            // expected text is read straight from the Core assembly's resources and checked to be
            // non-empty and different from the member name, so a resource text can be told from a
            // fallback to the name.
            string expected = resources.GetString("FileDialogType_OpenAnalysis");
            Assert.False(string.IsNullOrEmpty(expected));
            Assert.NotEqual("OpenAnalysis", expected);

            Assert.Equal(expected, BaseUtilities.GetEnumString(FileDialogType.OpenAnalysis, true));
            // Both sides are upper-cased before comparing, so this checks that the overload taking
            // StringCasing.Upper still returns that same resource text.
            Assert.Equal(expected.ToUpperInvariant(),
                BaseUtilities.GetEnumString(FileDialogType.OpenAnalysis, DataValueType.None, StringType.Default, StringCasing.Upper, true).ToUpperInvariant());
            // Called from this assembly (which has no resources), the key is found in Core's.
            Assert.Equal(expected, BaseUtilities.GetResourceString("FileDialogType_OpenAnalysis", true));
            // A member without a display text shows its name; a unit's abbreviation is its symbol.
            Assert.Equal("Mixed", BaseUtilities.GetEnumString(IonPolarity.Mixed, true));
            // With StringType.Abbreviated, minutes in a retention-time context are expected to
            // read min.
            Assert.Equal("min", BaseUtilities.GetEnumString(DataUnit.Minutes, DataValueType.RetentionTime, StringType.Abbreviated, StringCasing.AsIs, true));
            // A key found in no resources gives an empty string, not null and not the key.
            Assert.Equal(string.Empty, BaseUtilities.GetResourceString("NoSuchKeyInAnyResources", true));
        }
    }
}
