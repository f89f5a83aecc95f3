/*
 * Keeps all the behaviour of the species definitions control and only reapplies this type's
 * localized resources to the inherited list, buttons, formula box and the control itself. The
 * empty arrays given to NonDeselectableItems and NonRemovableItems add nothing, because those
 * setters append.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class SpeciesDefinationsEnhancedControl : SpeciesDefinitionsControl
    {
        private System.ComponentModel.IContainer components;

        public SpeciesDefinationsEnhancedControl()
        {
            // The base constructor has already created the child controls and wired their
            // handlers, so this only restyles them.
            InitializeComponent();
        }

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpeciesDefinationsEnhancedControl));
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();

            // 
            // m_ListBox
            // 
            resources.ApplyResources(this.m_ListBox, "m_ListBox");

            // 
            // m_BtnAdd
            // 
            resources.ApplyResources(this.m_BtnAdd, "m_BtnAdd");

            // 
            // m_BtnDelete
            // 
            resources.ApplyResources(this.m_BtnDelete, "m_BtnDelete");

            // 
            // m_TextFormula
            // 
            resources.ApplyResources(this.m_TextFormula, "m_TextFormula");

            // 
            // SpeciesDefinationsEnhancedControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.m_ErrorProvider.SetIconAlignment(((System.Windows.Forms.Control)(this)), ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.m_ChangeProvider.SetIconAlignment(((System.Windows.Forms.Control)(this)), ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment1"))));
            this.Name = "SpeciesDefinationsEnhancedControl";
            this.NonDeselectableItems = new string[0];
            this.NonRemovableItems = new string[0];
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
