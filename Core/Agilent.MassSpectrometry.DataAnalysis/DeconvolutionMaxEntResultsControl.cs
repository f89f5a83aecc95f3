using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Control to handle parameters needed for Deconvolution function
    /// </summary>
    public class DeconvolutionMaxEntResultsControl : DeconvolutionResultsControl
    {
        /// <summary>
        /// Initializes an instance
        /// </summary>
        public DeconvolutionMaxEntResultsControl()
        {
            // Calls this class's own InitializeComponent; the base constructor has already built
            // the base layout.
            InitializeComponent();   
            // The chromatogram-type group is hidden, and the child control and the Extract EIC
            // group are moved up to close the gap. For example, if the child control is 120 high,
            // groupBox2.Top becomes 120.
            groupBox1.Visible = false;
            findCompoundsControl1.Top = 0;
            groupBox2.Top = findCompoundsControl1.Top + findCompoundsControl1.Height;
        }

        

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }  // End of DeconvolutionMaxEntResultsControl
}
