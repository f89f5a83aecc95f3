/*
 * Shows a chemistry data dictionary in two tabs, one summarising modifications and one summarising
 * links, each filled by its own control's LoadList. SetDataDictionary keeps the last non-null
 * original and current dictionaries and loads the current one into both tabs through
 * UpdateSummaryUI. UpdateSummaryUI remembers the dictionary it loaded, so the refresh button can
 * reload that same one later. The designer setup in the constructor must run before any load,
 * because it creates both summary controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Chemistry;
using System.Diagnostics.CodeAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Summary dialog that screens contents of the DD 
    /// </summary>
    public class SummaryDialog: BaseDDUIControl
    {
        private bool m_initiated = false;               // Flag to indicate that the subcontrol have been initiated

        /// <summary>
        /// Last dictionary handed to UpdateSummaryUI; the refresh handler reloads from it, so it
        /// stays null until the first load.
        /// </summary>
        private IChemDataDictionary m_chemDataDict = null;    // Pointer to the DataDictionary

        private System.ComponentModel.IContainer components;
        private HelpProvider m_helpProvider = new HelpProvider();
        private TabControl m_tabControl;
        private TabPage m_tabPageModificationSummary;
        private TabPage m_tabPageLinksSummary;
        private ModificationSummary m_modificationSummaryUIControl;
        private LinksSummary m_linksSummaryUIControl;
        private Button button1;

        public SummaryDialog()
        {
            // Creates the tabs, both summary controls and the refresh button, and hooks the
            // button's click to Refresh_Click.
            InitializeComponent();

            m_helpProvider.HelpNamespace = "";
        }


        /// <summary>
        /// Sets the datadictionary. If the original DD is non null then set it too
        /// </summary>
        /// <param name="orginialDD"></param>
        /// <param name="currentDD"></param>
        public void SetDataDictionary(IChemDataDictionary orginialDD, IChemDataDictionary currentDD)
        {
            // Set Orginal DD only if it is not null
            if (orginialDD != null)
            {
                m_orgininalDD = orginialDD;
            }
            // Sets the m_currentDD if current DD isn't null
            if (currentDD != null)
            {
                // A null argument leaves the earlier value in place, so a call with both arguments
                // null reloads whatever current dictionary was kept before.
                m_currentDD = currentDD;
            }
            // Populate the UI
            PopulateUIControls(m_currentDD);
        }

        /// <summary>
        /// Method to paint all the UIControl
        /// </summary>
        /// <param name="currDD"></param>
        private void PopulateUIControls(IChemDataDictionary currDD)
        {
            //Storing the Data Dictionary in Local Buffer
            m_chemDataDict = currDD;

            UpdateSummaryUI(currDD);
        }

        public void UpdateSummaryUI(IChemDataDictionary currentDD)
        {
            m_chemDataDict = currentDD;
            m_modificationSummaryUIControl.LoadList(currentDD);
            m_linksSummaryUIControl.LoadList(currentDD);

        }


        /// <summary>
        /// Sets the HelpString and the activation of the HelpTip
        /// </summary>
        /// <param name="control"></param>
        /// <param name="helpString"></param>
        private void InitializeOurHelp(Control control, string helpString)
        {

            // Nothing is registered for an empty keyword; a null helpString throws here, because
            // Length is read without a check.
            if (helpString.Length > 0)
            {
                m_helpProvider.SetHelpKeyword(control, helpString);
                m_helpProvider.SetShowHelp(control, true);
                m_helpProvider.SetHelpNavigator(control, System.Windows.Forms.HelpNavigator.TopicId);
            }
        }


        /// <summary>
        /// Refreshing everything
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Refresh_Click(object sender, EventArgs e)
        {
            // Refresh UI
            this.UpdateSummaryUI(m_chemDataDict);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "components",
            Justification = "Recommended code setup by visual studio.")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_helpProvider",
            Justification = "Recommended code setup by visual studio.")]
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; this override does not dispose the
            // help provider field.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryDialog));
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.m_tabPageModificationSummary = new System.Windows.Forms.TabPage();
            this.m_modificationSummaryUIControl = new Agilent.MassSpectrometry.DataAnalysis.ModificationSummary();
            this.m_tabPageLinksSummary = new System.Windows.Forms.TabPage();
            this.m_linksSummaryUIControl = new Agilent.MassSpectrometry.DataAnalysis.LinksSummary();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_tabControl.SuspendLayout();
            this.m_tabPageModificationSummary.SuspendLayout();
            this.m_tabPageLinksSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabControl
            // 
            resources.ApplyResources(this.m_tabControl, "m_tabControl");
            this.m_tabControl.Controls.Add(this.m_tabPageModificationSummary);
            this.m_tabControl.Controls.Add(this.m_tabPageLinksSummary);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            // 
            // m_tabPageModificationSummary
            // 
            this.m_tabPageModificationSummary.Controls.Add(this.m_modificationSummaryUIControl);
            resources.ApplyResources(this.m_tabPageModificationSummary, "m_tabPageModificationSummary");
            this.m_tabPageModificationSummary.Name = "m_tabPageModificationSummary";
            this.m_tabPageModificationSummary.UseVisualStyleBackColor = true;
            // 
            // m_modificationSummaryUIControl
            // 
            resources.ApplyResources(this.m_modificationSummaryUIControl, "m_modificationSummaryUIControl");
            this.m_modificationSummaryUIControl.Name = "m_modificationSummaryUIControl";
            // 
            // m_tabPageLinksSummary
            // 
            this.m_tabPageLinksSummary.Controls.Add(this.m_linksSummaryUIControl);
            resources.ApplyResources(this.m_tabPageLinksSummary, "m_tabPageLinksSummary");
            this.m_tabPageLinksSummary.Name = "m_tabPageLinksSummary";
            this.m_tabPageLinksSummary.UseVisualStyleBackColor = true;
            // 
            // m_linksSummaryUIControl
            // 
            resources.ApplyResources(this.m_linksSummaryUIControl, "m_linksSummaryUIControl");
            this.m_linksSummaryUIControl.Name = "m_linksSummaryUIControl";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.Refresh_Click);
            // 
            // SummaryDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.m_tabControl);
            this.Name = "SummaryDialog";
            this.Controls.SetChildIndex(this.m_tabControl, 0);
            this.Controls.SetChildIndex(this.button1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_tabControl.ResumeLayout(false);
            this.m_tabPageModificationSummary.ResumeLayout(false);
            this.m_tabPageModificationSummary.PerformLayout();
            this.m_tabPageLinksSummary.ResumeLayout(false);
            this.m_tabPageLinksSummary.PerformLayout();
            this.ResumeLayout(false);

        }
        
        #endregion
    }
}
