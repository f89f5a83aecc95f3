using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// User options for Search Scoring
    /// </summary>
    public partial class LibrarySearchScoringUIControl 
    {
        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibrarySearchScoringUIControl));
            this.m_grpBoxMatchFactor = new System.Windows.Forms.GroupBox();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.m_chkBoxUseRTMatch = new System.Windows.Forms.CheckBox();
            this.m_lblRTCalibrationFile = new System.Windows.Forms.Label();
            this.m_txtRTCalibrationFile = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_lblMin3 = new System.Windows.Forms.Label();
            this.m_radioBtnTrapezoidal = new System.Windows.Forms.RadioButton();
            this.m_lblMin2 = new System.Windows.Forms.Label();
            this.m_txtRTRange = new System.Windows.Forms.TextBox();
            this.m_lblMin1 = new System.Windows.Forms.Label();
            this.m_lblRTRange = new System.Windows.Forms.Label();
            this.m_txtRTRangeNoPenalty = new System.Windows.Forms.TextBox();
            this.m_radioBtnGaussian = new System.Windows.Forms.RadioButton();
            this.m_lblRTRangeNoPenalty = new System.Windows.Forms.Label();
            this.m_txtStandardDeviation = new System.Windows.Forms.TextBox();
            this.m_lblStandardDeviation = new System.Windows.Forms.Label();
            this.m_grpBoxRTmismatchpenatytype = new System.Windows.Forms.GroupBox();
            this.m_radioBtnMultiplicative = new System.Windows.Forms.RadioButton();
            this.m_radioBtnAdditive = new System.Windows.Forms.RadioButton();
            this.m_lblMaxRTPenalty = new System.Windows.Forms.Label();
            this.m_txtMaxRTPenalty = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxMatchFactor.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.m_grpBoxRTmismatchpenatytype.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxMatchFactor
            // 
            this.m_grpBoxMatchFactor.Controls.Add(this.m_btnBrowse);
            this.m_grpBoxMatchFactor.Controls.Add(this.m_chkBoxUseRTMatch);
            this.m_grpBoxMatchFactor.Controls.Add(this.m_lblRTCalibrationFile);
            this.m_grpBoxMatchFactor.Controls.Add(this.m_txtRTCalibrationFile);
            this.m_grpBoxMatchFactor.Controls.Add(this.groupBox1);
            this.m_grpBoxMatchFactor.Controls.Add(this.m_grpBoxRTmismatchpenatytype);
            resources.ApplyResources(this.m_grpBoxMatchFactor, "m_grpBoxMatchFactor");
            this.m_grpBoxMatchFactor.Name = "m_grpBoxMatchFactor";
            this.m_grpBoxMatchFactor.TabStop = false;
            // 
            // m_btnBrowse
            // 
            resources.ApplyResources(this.m_btnBrowse, "m_btnBrowse");
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.UseVisualStyleBackColor = true;
            // 
            // m_chkBoxUseRTMatch
            // 
            resources.ApplyResources(this.m_chkBoxUseRTMatch, "m_chkBoxUseRTMatch");
            this.m_chkBoxUseRTMatch.Name = "m_chkBoxUseRTMatch";
            this.m_chkBoxUseRTMatch.UseVisualStyleBackColor = true;
            // 
            // m_lblRTCalibrationFile
            // 
            resources.ApplyResources(this.m_lblRTCalibrationFile, "m_lblRTCalibrationFile");
            this.m_lblRTCalibrationFile.Name = "m_lblRTCalibrationFile";
            // 
            // m_txtRTCalibrationFile
            // 
            resources.ApplyResources(this.m_txtRTCalibrationFile, "m_txtRTCalibrationFile");
            this.m_txtRTCalibrationFile.Name = "m_txtRTCalibrationFile";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_lblMin3);
            this.groupBox1.Controls.Add(this.m_radioBtnTrapezoidal);
            this.groupBox1.Controls.Add(this.m_lblMin2);
            this.groupBox1.Controls.Add(this.m_txtRTRange);
            this.groupBox1.Controls.Add(this.m_lblMin1);
            this.groupBox1.Controls.Add(this.m_lblRTRange);
            this.groupBox1.Controls.Add(this.m_txtRTRangeNoPenalty);
            this.groupBox1.Controls.Add(this.m_radioBtnGaussian);
            this.groupBox1.Controls.Add(this.m_lblRTRangeNoPenalty);
            this.groupBox1.Controls.Add(this.m_txtStandardDeviation);
            this.groupBox1.Controls.Add(this.m_lblStandardDeviation);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_lblMin3
            // 
            resources.ApplyResources(this.m_lblMin3, "m_lblMin3");
            this.m_lblMin3.Name = "m_lblMin3";
            // 
            // m_radioBtnTrapezoidal
            // 
            resources.ApplyResources(this.m_radioBtnTrapezoidal, "m_radioBtnTrapezoidal");
            this.m_radioBtnTrapezoidal.Name = "m_radioBtnTrapezoidal";
            this.m_radioBtnTrapezoidal.UseVisualStyleBackColor = true;
            // 
            // m_lblMin2
            // 
            resources.ApplyResources(this.m_lblMin2, "m_lblMin2");
            this.m_lblMin2.Name = "m_lblMin2";
            // 
            // m_txtRTRange
            // 
            resources.ApplyResources(this.m_txtRTRange, "m_txtRTRange");
            this.m_txtRTRange.Name = "m_txtRTRange";
            // 
            // m_lblMin1
            // 
            resources.ApplyResources(this.m_lblMin1, "m_lblMin1");
            this.m_lblMin1.Name = "m_lblMin1";
            // 
            // m_lblRTRange
            // 
            resources.ApplyResources(this.m_lblRTRange, "m_lblRTRange");
            this.m_lblRTRange.Name = "m_lblRTRange";
            // 
            // m_txtRTRangeNoPenalty
            // 
            resources.ApplyResources(this.m_txtRTRangeNoPenalty, "m_txtRTRangeNoPenalty");
            this.m_txtRTRangeNoPenalty.Name = "m_txtRTRangeNoPenalty";
            // 
            // m_radioBtnGaussian
            // 
            resources.ApplyResources(this.m_radioBtnGaussian, "m_radioBtnGaussian");
            this.m_radioBtnGaussian.Checked = true;
            this.m_radioBtnGaussian.Name = "m_radioBtnGaussian";
            this.m_radioBtnGaussian.TabStop = true;
            this.m_radioBtnGaussian.UseVisualStyleBackColor = true;
            // 
            // m_lblRTRangeNoPenalty
            // 
            resources.ApplyResources(this.m_lblRTRangeNoPenalty, "m_lblRTRangeNoPenalty");
            this.m_lblRTRangeNoPenalty.Name = "m_lblRTRangeNoPenalty";
            // 
            // m_txtStandardDeviation
            // 
            resources.ApplyResources(this.m_txtStandardDeviation, "m_txtStandardDeviation");
            this.m_txtStandardDeviation.Name = "m_txtStandardDeviation";
            // 
            // m_lblStandardDeviation
            // 
            resources.ApplyResources(this.m_lblStandardDeviation, "m_lblStandardDeviation");
            this.m_lblStandardDeviation.Name = "m_lblStandardDeviation";
            // 
            // m_grpBoxRTmismatchpenatytype
            // 
            this.m_grpBoxRTmismatchpenatytype.Controls.Add(this.m_radioBtnMultiplicative);
            this.m_grpBoxRTmismatchpenatytype.Controls.Add(this.m_radioBtnAdditive);
            this.m_grpBoxRTmismatchpenatytype.Controls.Add(this.m_lblMaxRTPenalty);
            this.m_grpBoxRTmismatchpenatytype.Controls.Add(this.m_txtMaxRTPenalty);
            resources.ApplyResources(this.m_grpBoxRTmismatchpenatytype, "m_grpBoxRTmismatchpenatytype");
            this.m_grpBoxRTmismatchpenatytype.Name = "m_grpBoxRTmismatchpenatytype";
            this.m_grpBoxRTmismatchpenatytype.TabStop = false;
            // 
            // m_radioBtnMultiplicative
            // 
            resources.ApplyResources(this.m_radioBtnMultiplicative, "m_radioBtnMultiplicative");
            this.m_radioBtnMultiplicative.Name = "m_radioBtnMultiplicative";
            this.m_radioBtnMultiplicative.TabStop = true;
            this.m_radioBtnMultiplicative.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnAdditive
            // 
            resources.ApplyResources(this.m_radioBtnAdditive, "m_radioBtnAdditive");
            this.m_radioBtnAdditive.Name = "m_radioBtnAdditive";
            this.m_radioBtnAdditive.TabStop = true;
            this.m_radioBtnAdditive.UseVisualStyleBackColor = true;
            // 
            // m_lblMaxRTPenalty
            // 
            resources.ApplyResources(this.m_lblMaxRTPenalty, "m_lblMaxRTPenalty");
            this.m_lblMaxRTPenalty.Name = "m_lblMaxRTPenalty";
            // 
            // m_txtMaxRTPenalty
            // 
            resources.ApplyResources(this.m_txtMaxRTPenalty, "m_txtMaxRTPenalty");
            this.m_txtMaxRTPenalty.Name = "m_txtMaxRTPenalty";
            // 
            // LibrarySearchScoringUIControl
            // 
            this.Controls.Add(this.m_grpBoxMatchFactor);
            this.Name = "LibrarySearchScoringUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxMatchFactor, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxMatchFactor.ResumeLayout(false);
            this.m_grpBoxMatchFactor.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.m_grpBoxRTmismatchpenatytype.ResumeLayout(false);
            this.m_grpBoxRTmismatchpenatytype.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region // Windows Designer private fields
        private IContainer components;
        private GroupBox m_grpBoxMatchFactor;
        private Button m_btnBrowse;
        private CheckBox m_chkBoxUseRTMatch;
        private Label m_lblRTCalibrationFile;
        private TextBox m_txtRTCalibrationFile;
        private GroupBox groupBox1;
        private Label m_lblMin3;
        private RadioButton m_radioBtnTrapezoidal;
        private Label m_lblMin2;
        private TextBox m_txtRTRange;
        private Label m_lblMin1;
        private Label m_lblRTRange;
        private TextBox m_txtRTRangeNoPenalty;
        private RadioButton m_radioBtnGaussian;
        private Label m_lblRTRangeNoPenalty;
        private TextBox m_txtStandardDeviation;
        private Label m_lblStandardDeviation;
        private GroupBox m_grpBoxRTmismatchpenatytype;
        private RadioButton m_radioBtnMultiplicative;
        private RadioButton m_radioBtnAdditive;
        private Label m_lblMaxRTPenalty;
        private TextBox m_txtMaxRTPenalty;
        #endregion
    }
}
