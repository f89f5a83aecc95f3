using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A parameter control that keeps the sequence, chain and position being edited
    /// </summary>
    public class BioBaseUIParamControl : BaseUIParamControl, IBioParamControl
    {
        //Data Members
        private bool m_AllowUserToEdit = true;
        /// <summary>
        /// Position starts as an empty string, not null, so callers can compare it without a null
        /// check.
        /// </summary>
        private string m_Position = String.Empty;
        private string m_SequenceKey = String.Empty;

        /// <summary>
        /// The selected chain for this sequence
        /// </summary>
        private int m_SelectedChain;

        /// <summary>
        /// Constructor
        /// </summary>
        public BioBaseUIParamControl() : base()
        {
            // InitializeComponent calls BeginInit on the change, error and warning providers of
            // the base class, so the base constructor must have created them before this line
            // runs.
            InitializeComponent();
        }

        /// <summary>
        /// Determines whether the user can edit data within this control.
        /// </summary>
        public virtual bool AllowUserToEdit 
        {
            get { return m_AllowUserToEdit; }
            set { m_AllowUserToEdit = value; }
        }

        /// <summary>
        /// The Selected Chain 
        /// </summary>
        public int SelectedChain
        {
            get { return m_SelectedChain; }
            // Any value is accepted. Range checks against the chains of the sequence are left to
            // callers.
            set { m_SelectedChain = value; }
        }
        
        /// <summary>
        /// The Selected Position for Housekeeping 
        /// </summary>
        public string Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        /// <summary>
        /// Key of the sequence being edited. It starts as an empty string and is stored without
        /// validation.
        /// </summary>
        public string SequenceKey
        {
            get { return m_SequenceKey; }
            set { m_SequenceKey = value; }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Base resources are released after this control's own components.
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BioBaseUIParamControl));
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BioBaseUIParamControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
