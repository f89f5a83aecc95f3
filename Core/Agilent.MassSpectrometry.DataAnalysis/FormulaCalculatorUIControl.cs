/*
 * Specializes the base calculator control for formula calculation, with three inner parameter
 * controls placed on tab pages. Each stack entry is a PSetStandaloneFormulaCalculator, and entries
 * are matched by their observed m/z rather than by general equality. When the base pushes a stack
 * entry to the inner controls, AssignPsetReference splits it: the formula-calculator part goes to
 * the first two controls and the identity-scoring part to the third. The incoming array is also
 * saved so that GetPsetsFromInnerControl can hand it back later. Mass edits in the first control
 * write back to the stack and redisplay, and indicator changes repaint the tab icons on the UI
 * thread.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Diagnostics;

    using Agilent.MassSpectrometry.DataAnalysis.Properties;

    public class FormulaCalculatorUIControl : CalculatorUIControl
    {
        /// <summary>
        /// Separate switch for this class; the base class keeps its own private switch.
        /// </summary>
        private static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("FormulaCalculatorUIControl", "FormulaCalculatorUIControl debugging");

        /// <summary>
        /// Panel width captured once after the designer layout is applied; the resize handler uses
        /// it as the panel's upper bound, and a value of zero turns that handler off.
        /// </summary>
        private int panelsMaxWidth;
        private System.Windows.Forms.ImageList m_imageList;
        /// <summary>
        /// Last array given to AssignPsetReference; GetPsetsFromInnerControl reads from it, and it
        /// stays null until the first assignment.
        /// </summary>
        private PSetReferences[] m_psetRefs = null;

        /// <summary>
        /// A single calculator instance, reused by every Calculate call.
        /// </summary>
        private FormulaCalculator m_FormulaCalcAlgo = new FormulaCalculator();

        public FormulaCalculatorUIControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because m_TabControl is created there.
            AssignImageListToTab();

            // start assigning controls on derived controls here
            this.m_CalcParamControl = new IParamControl[3];
            // The order matters: index 0 is cast to FormulaCalculatorParamsControl in
            // AssignPsetReference, and UpdateTabIconDisplay pairs index i with TabPages[i], so
            // this order must match the order of tabPage1..tabPage3.
            this.m_CalcParamControl[0] = this.formulaCalculatorParamsControl1;
            this.m_CalcParamControl[1] = this.formulaCalculatorLimitsControl1;
			this.m_CalcParamControl[2] = this.formulaCalculatorAdvancedControl1;

            // Only controls that implement IIndicatorIcon get the icon handler; the others are
            // skipped.
            foreach (IParamControl control in this.m_CalcParamControl)
            {
                IIndicatorIcon indicatorControl = control as IIndicatorIcon;
                if (indicatorControl != null)
                {
                    indicatorControl.IndicatorIconChangeEvent += new EventHandler(OnParamControl_IndicatorIconChangeEvent);
                }
            }
            this.formulaCalculatorParamsControl1.MassValueChangeEvent += new FormulaCalculatorParamsControl.MassChangeEventHandler(OnMassValueChangeEvent);

            SetRightClickMenu(this);

            // Read before the inner controls are docked, so it holds the panel width that the
            // resources set.
            panelsMaxWidth = panelUIControl.Width;

            this.formulaCalculatorAdvancedControl1.Dock = DockStyle.Fill;
            this.formulaCalculatorLimitsControl1.Dock = DockStyle.Fill;
            this.formulaCalculatorParamsControl1.Dock = DockStyle.Fill;
        }

        #region Overriden Protected Methods
        /// <summary>
        /// The base passes the top of the stack here; the standalone pset is split into its
        /// formula-calculator and identity-scoring parts for the algorithm.
        /// </summary>
        protected override ICalculatorResults Calculate(IParameterSet parameters)
        {
            PSetStandaloneFormulaCalculator psetStandCalc = parameters as PSetStandaloneFormulaCalculator;
            return m_FormulaCalcAlgo.Calculate(
                        psetStandCalc.PSetFormulaCalculator,
                        psetStandCalc.PSetIdentityScoring);
        }

        /// <summary>
        /// Called by the base UpdateUIControl with a single-element array whose entry is either the
        /// top of the stack or a new-entry pset.
        /// </summary>
        protected override void AssignPsetReference(PSetReferences[] psetref)
        {
            // One array is filled twice: first with the formula-calculator parts for controls 0
            // and 1, then with the identity-scoring parts for control 2.
            PSetReferences[] pref = new PSetReferences[1];

            // save the array for further use
            m_psetRefs = psetref;

            // update type casting, since we are in a specialized version of
            // the program
            // create stack's masses, this only first child will need
            FormulaCalculatorParamsControl control =
                m_CalcParamControl[0] as FormulaCalculatorParamsControl;

            // fill the array with data
            double[] massValues = new double[this.Count];
            // Collects the observed m/z of every stack entry, in stack order, for the params
            // control's list of masses.
            for (int i = 0; i < this.Count; i++)
            {
                PSetStandaloneFormulaCalculator iPset =
                    GetPsetFromStack(i) as PSetStandaloneFormulaCalculator;
                massValues[i] = iPset.PSetFormulaCalculator.ObservedMz;
            }
            control.MassValues = massValues;

            //===========first tabitem=====================
            pref[0].CurrentPSet =
                (psetref[0].CurrentPSet as PSetStandaloneFormulaCalculator).PSetFormulaCalculator;
            pref[0].OriginalPSet =
                (psetref[0].OriginalPSet as PSetStandaloneFormulaCalculator).PSetFormulaCalculator;
            m_CalcParamControl[0].ParameterSets = pref;

            m_CalcParamControl[1].ParameterSets = pref;
            //===========------------------------=====================

            //===========second tabitem=====================
            pref[0].CurrentPSet =
                (psetref[0].CurrentPSet as PSetStandaloneFormulaCalculator).PSetIdentityScoring;
            pref[0].OriginalPSet =
                (psetref[0].OriginalPSet as PSetStandaloneFormulaCalculator).PSetIdentityScoring;
            m_CalcParamControl[2].ParameterSets = pref;
            //===========-------------------------=====================

        }

        /// <summary>
        /// Matches only by exact ObservedMz equality, so two entries with equal mass but different
        /// other settings count as the same entry; input that is not a standalone pset gives null.
        /// </summary>
        protected override IParameterSet GetMatchingPsetFromStack(IParameterSet matchedToPset)
        {
            // in case of formula calculator we look up for either observed or measured mass
            // match and return it
            PSetStandaloneFormulaCalculator returnPSet = null;
            PSetStandaloneFormulaCalculator cPset = matchedToPset as PSetStandaloneFormulaCalculator;
            if (cPset != null)
            {
                double mass = cPset.PSetFormulaCalculator.ObservedMz;
                returnPSet = GetPsetFromStackForMass(mass);
            }
            return returnPSet;
        }

        /// <summary>
        /// Finds the stack entry whose mass equals the mass of matchedToPset, copies updateWithPset
        /// into it, then restores the old mass. Example: original 300.1 and current 300.2 leave the
        /// stack entry at 300.1 with all other fields taken from the current pset.
        /// </summary>
        protected override void UpdateMatchingPSetOnStack(IParameterSet matchedToPset, IParameterSet updateWithPset)
        {
            PSetStandaloneFormulaCalculator standardPSet = matchedToPset as PSetStandaloneFormulaCalculator;
            if (standardPSet != null)
            {
                double mass = standardPSet.PSetFormulaCalculator.ObservedMz;
                PSetStandaloneFormulaCalculator stackPset = GetPsetFromStackForMass(mass);
                if (stackPset != null)
                {
                    stackPset.CopyFrom(updateWithPset);
                    // for observed mass return match we need to reassign this mass again
                    // since copyfrom may have swapped the contents
                    stackPset.PSetFormulaCalculator.ObservedMz = mass;
                }
            }
        }

        /// <summary>
        /// Scans the saved references; the last entry whose current pset is a standalone pset wins,
        /// and its original is returned with it. If there is none, both outputs stay null.
        /// </summary>
        protected override void GetPsetsFromInnerControl(out IParameterSet current, out IParameterSet original)
        {
            current = null;
            original = null;
            PSetStandaloneFormulaCalculator refpset = null;
            foreach (PSetReferences prefs in m_psetRefs)
            {
                if (prefs.CurrentPSet != null)
                {
                    refpset = prefs.CurrentPSet as PSetStandaloneFormulaCalculator;
                    if (refpset != null)
                    {
                        current = prefs.CurrentPSet;
                        original = prefs.OriginalPSet;
                    }
                }
            }
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Runs when the params control reports a change of mass.
        /// </summary>
        void OnMassValueChangeEvent(object sender, EventArgs args)
        {
            IParameterSet matchedPSet = null;
            IParameterSet current;
            IParameterSet original;

            GetPsetsFromInnerControl(out current, out original);

            // First writes the edits made against the previously shown entry back to the stack,
            // before looking up the new mass.
            if (original != null)
            {
                UpdateMatchingPSetOnStack(original, current);
            }

            // If the new mass is already on the stack, UpdateUIControlWithPset moves that entry on
            // top and shows it.
            matchedPSet = GetMatchingPsetFromStack(current);
            // With no match the stack is left alone; a clone, or a default pset when there is no
            // current, is shown as a new entry until Calculate adds it.
            if (matchedPSet == null)
            {
                // since for standalone formula calc, there is no input needed
                // so no point logically to add or modify existing pset update 
                // stack. Update your ui only
                if (current != null)
                {
					matchedPSet = current.Clone() as PSetStandaloneFormulaCalculator;
                }
                else
                {
                    matchedPSet = new PSetStandaloneFormulaCalculator();
                }
            }
            UpdateUIControlWithPset(matchedPSet);
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Empty, so the constructor's call has no effect.
        /// </summary>
        private void SetRightClickMenu(Control parentControl)
        {
        }

        /// <summary>
        /// Linear search in stack order, returning the first entry whose ObservedMz is exactly
        /// equal; 300.1 and 300.1000001 do not match, and null is returned when nothing matches.
        /// </summary>
        private PSetStandaloneFormulaCalculator GetPsetFromStackForMass(double observedmass)
        {
            PSetStandaloneFormulaCalculator returnVal = null;
            for (int i = 0; i < this.Count; i++)
            {
                PSetStandaloneFormulaCalculator iPset =
                    GetPsetFromStack(i) as PSetStandaloneFormulaCalculator;
                if (observedmass == iPset.PSetFormulaCalculator.ObservedMz)
                {
                    returnVal = iPset;
                    break;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Example: with panelsMaxWidth 400 and panel Left 8, a width of 500 (at least 408) keeps
        /// the panel at 400, while a width of 300 shrinks it to 150. The table then fills the space
        /// from one pixel right of the panel to one pixel short of the group box edge.
        /// </summary>
        private void FormulaCalculatorUIControl_Resize(object sender, EventArgs e)
        {
            if (panelsMaxWidth != 0)
            {
                Control parentControl = sender as Control;
                if (parentControl.Width >= (panelsMaxWidth + panelUIControl.Left))
                {
                    panelUIControl.Width = panelsMaxWidth;
                }
                else
                {
                    panelUIControl.Width = parentControl.Width / 2;
                }
                calculatorTable1.Left = panelUIControl.Right + 1;
                calculatorTable1.Width = grpInputParamsAndResults.Width - calculatorTable1.Left - 1;
            }
        }

        /// <summary>
        /// When incoming event of inner control's update on ttip/state will refresh the tabitem icons
        /// to display the appropriate information.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnParamControl_IndicatorIconChangeEvent(object sender, EventArgs e)
        {
            // Any exception is traced and rethrown unchanged.
            try
            {
                if (m_TabControl == null)
                {
                    return;
                }

                // Tab pages can be updated only on the thread that owns them; otherwise the
                // handler reposts itself with the same arguments, and the reposted call takes this
                // branch.
                if (m_TabControl.InvokeRequired == false)
                {
                    UpdateTabIconDisplay();
                }
                else
                {
                    Trace.WriteLineIf(ts.TraceInfo, "InvokeRequired = true", "OnParamControl_IndicatorIconChangeEvent");
                    EventHandler ev = new EventHandler(OnParamControl_IndicatorIconChangeEvent);
                    try
                    {
                        this.BeginInvoke(ev, new object[] { sender, e });
                    }
                    catch (System.Exception ex)
                    {
                        Trace.WriteLineIf(ts.TraceError, TraceMessages.Caught, ex.Message);
                        throw;
                    }
                }

            }
            catch (System.Exception exc)
            {
                Trace.WriteLineIf(ts.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Loads the image list that will be assiciated with this tab control.
        /// Algo: first create a image list and update it with our images in the resources
        /// and then assign that image list to the tabcontrol.
        /// </summary>
        private void AssignImageListToTab()
        {
            // The resource strings used as image keys here are the same keys UpdateTabIconDisplay
            // assigns to each tab's ImageKey.
            m_imageList = new ImageList();
            m_imageList.Images.Add(Properties.Resources.String_erroricon, Properties.Resources.erroricon);
            m_imageList.Images.Add(Properties.Resources.String_warningicon, Properties.Resources.warningicon);
            m_imageList.Images.Add(Properties.Resources.String_changeicon, Properties.Resources.changeicon);
            m_TabControl.ImageList = m_imageList;
        }

        /// <summary>
        /// Updates the tooltip for each icon in the header tab with either the
        /// error/warning/change message(if it has any) and sets the icon in the header.
        /// </summary>
        private void UpdateTabIconDisplay()
        {
            if (this.m_TabControl == null)
            {
                return;
            }

            // Priority is error, then warning, then change. A control with both an error and a
            // warning shows only the error icon and text, and one with no messages has its icon
            // and tooltip cleared.
            int i = 0;
            foreach (IParamControl control in this.m_CalcParamControl)
            {
                IIndicatorIcon icon = control as IIndicatorIcon;
                TabPage tab = this.m_TabControl.TabPages[i];
                if (icon.ErrorMessage.Length > 0)
                {
                    tab.ImageKey = Properties.Resources.String_erroricon;
                    tab.ToolTipText = icon.ErrorMessage;
                }
                else if (icon.WarningMessage.Length > 0)
                {
                    tab.ImageKey = Properties.Resources.String_warningicon;
                    tab.ToolTipText = icon.WarningMessage;
                }
                else if (icon.ChangeMessage.Length > 0)
                {
                    tab.ImageKey = Properties.Resources.String_changeicon;
                    tab.ToolTipText = icon.ChangeMessage;
                }
                else
                {
                    tab.ImageKey = string.Empty;
                    tab.ToolTipText = string.Empty;
                }
                i++;
            }
        }

        #endregion Helper Methods
        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormulaCalculatorUIControl));
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.formulaCalculatorParamsControl1 = new Agilent.MassSpectrometry.DataAnalysis.FormulaCalculatorParamsControl();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.formulaCalculatorLimitsControl1 = new Agilent.MassSpectrometry.DataAnalysis.FormulaCalculatorLimitsControl();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.formulaCalculatorAdvancedControl1 = new Agilent.MassSpectrometry.DataAnalysis.FormulaCalculatorAdvancedControl();
			this.m_TabControl = new System.Windows.Forms.TabControl();
			this.grpInputParamsAndResults.SuspendLayout();
			this.panelUIControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.m_TabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpInputParamsAndResults
			// 
			resources.ApplyResources(this.grpInputParamsAndResults, "grpInputParamsAndResults");
			// 
			// calculatorTable1
			// 
			resources.ApplyResources(this.calculatorTable1, "calculatorTable1");
			// 
			// panelUIControl
			// 
			this.panelUIControl.Controls.Add(this.m_TabControl);
			resources.ApplyResources(this.panelUIControl, "panelUIControl");
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.Color.Transparent;
			this.tabPage1.Controls.Add(this.formulaCalculatorParamsControl1);
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// formulaCalculatorParamsControl1
			// 
			resources.ApplyResources(this.formulaCalculatorParamsControl1, "formulaCalculatorParamsControl1");
			this.formulaCalculatorParamsControl1.Name = "formulaCalculatorParamsControl1";
			// 
			// tabPage2
			// 
			this.tabPage2.BackColor = System.Drawing.Color.Transparent;
			this.tabPage2.Controls.Add(this.formulaCalculatorLimitsControl1);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// formulaCalculatorLimitsControl1
			// 
			resources.ApplyResources(this.formulaCalculatorLimitsControl1, "formulaCalculatorLimitsControl1");
			this.formulaCalculatorLimitsControl1.Name = "formulaCalculatorLimitsControl1";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.formulaCalculatorAdvancedControl1);
			resources.ApplyResources(this.tabPage3, "tabPage3");
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// formulaCalculatorAdvancedControl1
			// 
			resources.ApplyResources(this.formulaCalculatorAdvancedControl1, "formulaCalculatorAdvancedControl1");
			this.formulaCalculatorAdvancedControl1.Name = "formulaCalculatorAdvancedControl1";
			// 
			// m_TabControl
			// 
			this.m_TabControl.Controls.Add(this.tabPage1);
			this.m_TabControl.Controls.Add(this.tabPage2);
			this.m_TabControl.Controls.Add(this.tabPage3);
			resources.ApplyResources(this.m_TabControl, "m_TabControl");
			this.m_TabControl.Name = "m_TabControl";
			this.m_TabControl.SelectedIndex = 0;
			// 
			// FormulaCalculatorUIControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "FormulaCalculatorUIControl";
			this.Resize += new System.EventHandler(this.FormulaCalculatorUIControl_Resize);
			this.grpInputParamsAndResults.ResumeLayout(false);
			this.panelUIControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.m_TabControl.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        #endregion


        private System.ComponentModel.IContainer components;
		/// <summary>
		/// Created in InitializeComponent; both AssignImageListToTab and UpdateTabIconDisplay
		/// depend on it.
		/// </summary>
		private System.Windows.Forms.TabControl m_TabControl;
		private System.Windows.Forms.TabPage tabPage1;
		private FormulaCalculatorParamsControl formulaCalculatorParamsControl1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private FormulaCalculatorLimitsControl formulaCalculatorLimitsControl1;
		private FormulaCalculatorAdvancedControl formulaCalculatorAdvancedControl1;
		#endregion
    }
}
