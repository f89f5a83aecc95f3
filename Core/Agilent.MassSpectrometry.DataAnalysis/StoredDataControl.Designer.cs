namespace Agilent.MassSpectrometry.DataAnalysis
{
    partial class StoredDataControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

      
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton m_RdProfile;
        private System.Windows.Forms.RadioButton m_RdPeak;
        private System.Windows.Forms.RadioButton m_RdProfileElsePeak;
        private System.Windows.Forms.RadioButton m_RdPeakElseProfile;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton m_RdChromProfile;
        private System.Windows.Forms.RadioButton m_RdChromPeak;
        private System.Windows.Forms.RadioButton m_RdChromProfileElsePeak;
        private System.Windows.Forms.RadioButton m_RdChromPeakElseProfile;

        #endregion
    }
}
