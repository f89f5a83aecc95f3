using System;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // The main window's (021) tools: the calculator panes, scripts and the command log, the compare
    // viewer it starts and the workflow it starts in.
    public class MainWindowToolsTests : IDisposable
    {
        private readonly string m_root;

        public MainWindowToolsTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "MainWindowToolsTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        private static AppManager Start()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            return app;
        }

        // Tools > Calculate Formulas: the pane gets the program settings' stack of its inputs (as
        // the window hands it), a mass is typed and Calculate lists the formulas of that ion.
        [Fact]
        public void TheFormulaCalculatorPaneCalculatesTheFormulasOfATypedMass()
        {
            AppManager app = Start();
            IParameterSet stack = (IParameterSet)app[QualAppSettingsMethod.ParamKeyFormulaCalculatorInfoAndResults];
            FormulaCalculatorUIControl pane = new FormulaCalculatorUIControl();
            IUIToolDisplay tool = pane;
            tool.ParameterSets = new PSetReferences[] { new PSetReferences(stack, stack) };

            // The mass box's validation writes the typed m/z into the input the pane shows.
            PSetReferences[] shown = WindowDriver.Field<PSetReferences[]>(pane, "m_psetRefs");
            ((PSetStandaloneFormulaCalculator)shown[0].CurrentPSet).PSetFormulaCalculator.ObservedMz = 181.0707;
            tool.Calculate();

            IFormulaCalculatorResults results = (IFormulaCalculatorResults)((IPsetStackAndResults)stack).Result;
            Assert.Contains(results[0], formula => formula.MolecularFormula == "C6H12O6");
        }

        // Tools > Calculate Formulas: each label of the Mass/Charge group stands left of the box it
        // names, on its row (the layout put "charge" beside the m/z box and "M/z" beside none).
        [Fact]
        public void TheFormulaCalculatorsMzAndChargeLabelsStandBesideTheirBoxes()
        {
            using (FormulaCalculatorParamsControl panel = new FormulaCalculatorParamsControl())
            {
                foreach (string[] pair in new[] { new[] { "label5", "m_ComboMass" }, new[] { "label6", "m_ComboCharge" } })
                {
                    System.Windows.Forms.Control label = WindowDriver.Field<System.Windows.Forms.Control>(panel, pair[0]);
                    System.Windows.Forms.Control box = WindowDriver.Field<System.Windows.Forms.Control>(panel, pair[1]);
                    Assert.True(label.Right <= box.Left && box.Left - label.Right < 20 && label.Top < box.Bottom && box.Top < label.Bottom, pair[0]);
                }
            }
        }

        // Tools > Calculate Masses: the pane gets the settings' stack of its inputs, the formula, a
        // second charge and a comparison m/z are typed, and Calculate lists the ions' m/z.
        [Fact]
        public void TheMassCalculatorPaneCalculatesTheIonsOfATypedFormula()
        {
            AppManager app = Start();
            IParameterSet stack = (IParameterSet)app[QualAppSettingsMethod.ParamKeyMassCalculatorInfoAndResults];
            MassCalculatorUIControl pane = new MassCalculatorUIControl();
            IUIToolDisplay tool = pane;
            tool.ParameterSets = new PSetReferences[] { new PSetReferences(stack, stack) };

            IParamControl panel = (IParamControl)pane.Controls.Find("MassCalculatorParametersUIControl", true)[0];
            PSetMassCalculator shown = (PSetMassCalculator)panel.ParameterSets[0].CurrentPSet;
            shown.BaseFormula = "C6H12O6";
            shown.NumberOfCharges = 2;
            shown.MassComparison = true;
            shown.ComparisonMz = 181.0717;
            tool.Calculate();

            System.Data.DataRowCollection rows = ((IMassCalculatorResults)((IPsetStackAndResults)stack).Result).DataSet.Tables["Mass"].Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal("(M+H)+", rows[0]["IonSpecies"]);
            Assert.Equal(181.0707, (double)rows[0]["CalculatedMz"], 4);
            Assert.Equal(1.0, (double)rows[0]["Difference"], 1);
            Assert.Equal("(M+2H)+2", rows[1]["IonSpecies"]);
            Assert.Equal(91.0390, (double)rows[1]["CalculatedMz"], 4);
            // The column's header is the attribute's declared name in words (Mono prints an alias of it).
            Assert.Equal("Calculated Mz", ((IMassCalculatorResults)((IPsetStackAndResults)stack).Result).ItemAttributeDefinitions.DisplayName(ResultAttribute.CalculatedMz, StringCasing.None));
        }

        // Scripts > <a script of the store>: the menu's click sends CmdRunScript with
        // QualScripts.Settings and the clicked script's id; that script (and not the method's
        // automation scripts) runs.
        [Fact]
        public void AScriptClickedInTheScriptsMenuRunsThatScript()
        {
            string id = "MenuScript" + Guid.NewGuid().ToString("N");
            string folder = Path.Combine(QualScriptStore.GetQualScriptDirectoryPath(), id);
            string ran = Path.Combine(m_root, "ran.txt");
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, id + ".txt"), "System.IO.File.WriteAllText(@\"" + ran + "\", \"ran\");\n");
                AppManager app = Start();
                app.Invoke(new CmdRunScript(app, QualScripts.Settings, new QualScriptParameters(), new string[] { id }));
                Assert.Equal("ran", File.ReadAllText(ran));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // Configuration > Workflow (and View > Window Layout > Default Layout) closes every pane and
        // loads the workflow's default layout beside the program: its dock layout opens the tree,
        // the method editor, the chromatogram, spectrum and compound panes again.
        [Fact]
        public void TheDefaultLayoutAWorkflowLoadsOpensTheMainPanes()
        {
            QualLayoutMethod method = new QualLayoutMethod();
            method.ReadMethod(Path.Combine(QualUtilities.GetWindowLayoutPath(), ((IWorkflowItem)new WorkflowConfig().WorkflowItems[0]).DefaultLayoutFilename));
            System.Xml.XmlDocument layout = new System.Xml.XmlDocument();
            layout.LoadXml(((IPSetQualWindowLayout)method[QualLayoutMethod.ParamKeyQualWindowLayout]).WindowLayout);

            foreach (string pane in new string[] { "treeviewPanel", "settingseditorPanel", "chromPanel", "spectraPanel", "compoundTablePanel" })
            {
                Assert.Equal("false", ((System.Xml.XmlElement)layout.SelectSingleNode("/DockLayout/Pane[@key='" + pane + "']")).GetAttribute("closed"));
            }
        }

        // View > Window Layout > Default Layout in the classic view sets the layout settings read at
        // start (the workflow's default layout file) to their defaults and loads them: the default
        // dock layout opens the chromatogram pane again.
        [Fact]
        public void TheClassicDefaultLayoutOpensTheShippedDockLayout()
        {
            QualLayoutMethod method = new QualLayoutMethod();
            method.ReadMethod(Path.Combine(QualUtilities.GetWindowLayoutPath(), ((IWorkflowItem)new WorkflowConfig().WorkflowItems[0]).DefaultLayoutFilename));
            PSetQualWindowLayout window = (PSetQualWindowLayout)method[QualLayoutMethod.ParamKeyQualWindowLayout];
            window.SetToDefault();
            System.Xml.XmlDocument layout = new System.Xml.XmlDocument();
            layout.LoadXml(window.WindowLayout);

            Assert.Equal("false", ((System.Xml.XmlElement)layout.SelectSingleNode("/DockLayout/Pane[@key='chromPanel']")).GetAttribute("closed"));
        }
    }
}
