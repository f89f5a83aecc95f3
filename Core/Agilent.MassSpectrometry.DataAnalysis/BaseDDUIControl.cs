/*
 * A Windows Forms parameter control that holds an original and a current IChemDataDictionary
 * reference; its designer setup only names the control and brackets the inherited providers'
 * initialization.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.PeptideServer;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class BaseDDUIControl : BaseUIParamControl
    {
        protected IChemDataDictionary m_orgininalDD;
        protected IChemDataDictionary m_currentDD;

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // BaseDDUIControl
            // 
            this.Name = "BaseDDUIControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
