using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class UnifiedLibrarySearchTolerancesUIControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UnifiedLibrarySearchTolerancesUIControl));
            this.m_GroupSingleMz = new GroupBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.label4 = new Label();
            this.m_lblProductMDa = new Label();
            this.m_lblProductPpm = new Label();
            this.m_lblPrecursorMDa = new Label();
            this.m_lblprecursorPpm = new Label();
            this.m_txtProductDa = new TextBox();
            this.m_txtProductPpm = new TextBox();
            this.m_lblPlus = new Label();
            this.m_lblProductIon = new Label();
            this.m_lblPrecursorIon = new Label();
            this.m_txtPrecursorDa = new TextBox();
            this.m_txtPrecursorPpm = new TextBox();
            this.m_LabelPlus = new Label();
            this.m_GroupSingleUnitMz = new GroupBox();
            this.m_lslDA2 = new Label();
            this.m_lblDA1 = new Label();
            this.label9 = new Label();
            this.label8 = new Label();
            this.m_txtBoxRatioPercentUncertainty = new TextBox();
            this.m_lblRatioPercentUncertainty = new Label();
            this.m_txtMinMZ = new TextBox();
            this.m_lblMinMZ = new Label();
            this.m_lblExplansion = new Label();
            this.m_LabelPlus2 = new Label();
            this.m_LabelMinus = new Label();
            this.m_TextWidthHigh = new TextBox();
            this.m_TextWidthLow = new TextBox();
            this.m_ComboSingleWidth = new ComboBox();
            this.m_LabelOp = new Label();
            this.m_ComboSingleMzExpMode = new ComboBox();
            ((ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GroupSingleMz.SuspendLayout();
            this.m_GroupSingleUnitMz.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ChangeProvider
            // 
            resources.ApplyResources(this.m_ChangeProvider, "m_ChangeProvider");
            // 
            // m_ErrorProvider
            // 
            resources.ApplyResources(this.m_ErrorProvider, "m_ErrorProvider");
            // 
            // m_WarningProvider
            // 
            resources.ApplyResources(this.m_WarningProvider, "m_WarningProvider");
            // 
            // m_GroupSingleMz
            // 
            this.m_GroupSingleMz.Controls.Add(this.label6);
            this.m_GroupSingleMz.Controls.Add(this.label5);
            this.m_GroupSingleMz.Controls.Add(this.label3);
            this.m_GroupSingleMz.Controls.Add(this.label2);
            this.m_GroupSingleMz.Controls.Add(this.label1);
            this.m_GroupSingleMz.Controls.Add(this.label4);
            this.m_GroupSingleMz.Controls.Add(this.m_lblProductMDa);
            this.m_GroupSingleMz.Controls.Add(this.m_lblProductPpm);
            this.m_GroupSingleMz.Controls.Add(this.m_lblPrecursorMDa);
            this.m_GroupSingleMz.Controls.Add(this.m_lblprecursorPpm);
            this.m_GroupSingleMz.Controls.Add(this.m_txtProductDa);
            this.m_GroupSingleMz.Controls.Add(this.m_txtProductPpm);
            this.m_GroupSingleMz.Controls.Add(this.m_lblPlus);
            this.m_GroupSingleMz.Controls.Add(this.m_lblProductIon);
            this.m_GroupSingleMz.Controls.Add(this.m_lblPrecursorIon);
            this.m_GroupSingleMz.Controls.Add(this.m_txtPrecursorDa);
            this.m_GroupSingleMz.Controls.Add(this.m_txtPrecursorPpm);
            this.m_GroupSingleMz.Controls.Add(this.m_LabelPlus);
            resources.ApplyResources(this.m_GroupSingleMz, "m_GroupSingleMz");
            this.m_GroupSingleMz.Name = "m_GroupSingleMz";
            this.m_GroupSingleMz.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_lblProductMDa
            // 
            resources.ApplyResources(this.m_lblProductMDa, "m_lblProductMDa");
            this.m_lblProductMDa.Name = "m_lblProductMDa";
            // 
            // m_lblProductPpm
            // 
            resources.ApplyResources(this.m_lblProductPpm, "m_lblProductPpm");
            this.m_lblProductPpm.Name = "m_lblProductPpm";
            // 
            // m_lblPrecursorMDa
            // 
            resources.ApplyResources(this.m_lblPrecursorMDa, "m_lblPrecursorMDa");
            this.m_lblPrecursorMDa.Name = "m_lblPrecursorMDa";
            // 
            // m_lblprecursorPpm
            // 
            resources.ApplyResources(this.m_lblprecursorPpm, "m_lblprecursorPpm");
            this.m_lblprecursorPpm.Name = "m_lblprecursorPpm";
            // 
            // m_txtProductDa
            // 
            this.m_txtProductDa.AcceptsTab = true;
            resources.ApplyResources(this.m_txtProductDa, "m_txtProductDa");
            this.m_txtProductDa.Name = "m_txtProductDa";
            // 
            // m_txtProductPpm
            // 
            this.m_txtProductPpm.AcceptsTab = true;
            resources.ApplyResources(this.m_txtProductPpm, "m_txtProductPpm");
            this.m_txtProductPpm.Name = "m_txtProductPpm";
            // 
            // m_lblPlus
            // 
            resources.ApplyResources(this.m_lblPlus, "m_lblPlus");
            this.m_lblPlus.Name = "m_lblPlus";
            // 
            // m_lblProductIon
            // 
            resources.ApplyResources(this.m_lblProductIon, "m_lblProductIon");
            this.m_lblProductIon.Name = "m_lblProductIon";
            // 
            // m_lblPrecursorIon
            // 
            resources.ApplyResources(this.m_lblPrecursorIon, "m_lblPrecursorIon");
            this.m_lblPrecursorIon.Name = "m_lblPrecursorIon";
            // 
            // m_txtPrecursorDa
            // 
            this.m_txtPrecursorDa.AcceptsTab = true;
            resources.ApplyResources(this.m_txtPrecursorDa, "m_txtPrecursorDa");
            this.m_txtPrecursorDa.Name = "m_txtPrecursorDa";
            // 
            // m_txtPrecursorPpm
            // 
            this.m_txtPrecursorPpm.AcceptsTab = true;
            resources.ApplyResources(this.m_txtPrecursorPpm, "m_txtPrecursorPpm");
            this.m_txtPrecursorPpm.Name = "m_txtPrecursorPpm";
            // 
            // m_LabelPlus
            // 
            resources.ApplyResources(this.m_LabelPlus, "m_LabelPlus");
            this.m_LabelPlus.Name = "m_LabelPlus";
            // 
            // m_GroupSingleUnitMz
            // 
            this.m_GroupSingleUnitMz.Controls.Add(this.m_lslDA2);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_lblDA1);
            this.m_GroupSingleUnitMz.Controls.Add(this.label9);
            this.m_GroupSingleUnitMz.Controls.Add(this.label8);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_txtBoxRatioPercentUncertainty);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_lblRatioPercentUncertainty);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_txtMinMZ);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_lblMinMZ);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_lblExplansion);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_LabelPlus2);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_LabelMinus);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_TextWidthHigh);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_TextWidthLow);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_ComboSingleWidth);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_LabelOp);
            this.m_GroupSingleUnitMz.Controls.Add(this.m_ComboSingleMzExpMode);
            resources.ApplyResources(this.m_GroupSingleUnitMz, "m_GroupSingleUnitMz");
            this.m_GroupSingleUnitMz.Name = "m_GroupSingleUnitMz";
            this.m_GroupSingleUnitMz.TabStop = false;
            // 
            // m_lslDA2
            // 
            resources.ApplyResources(this.m_lslDA2, "m_lslDA2");
            this.m_lslDA2.Name = "m_lslDA2";
            // 
            // m_lblDA1
            // 
            resources.ApplyResources(this.m_lblDA1, "m_lblDA1");
            this.m_lblDA1.Name = "m_lblDA1";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // m_txtBoxRatioPercentUncertainty
            // 
            resources.ApplyResources(this.m_txtBoxRatioPercentUncertainty, "m_txtBoxRatioPercentUncertainty");
            this.m_txtBoxRatioPercentUncertainty.Name = "m_txtBoxRatioPercentUncertainty";
            // 
            // m_lblRatioPercentUncertainty
            // 
            resources.ApplyResources(this.m_lblRatioPercentUncertainty, "m_lblRatioPercentUncertainty");
            this.m_lblRatioPercentUncertainty.Name = "m_lblRatioPercentUncertainty";
            // 
            // m_txtMinMZ
            // 
            resources.ApplyResources(this.m_txtMinMZ, "m_txtMinMZ");
            this.m_txtMinMZ.Name = "m_txtMinMZ";
            // 
            // m_lblMinMZ
            // 
            resources.ApplyResources(this.m_lblMinMZ, "m_lblMinMZ");
            this.m_lblMinMZ.Name = "m_lblMinMZ";
            // 
            // m_lblExplansion
            // 
            resources.ApplyResources(this.m_lblExplansion, "m_lblExplansion");
            this.m_lblExplansion.Name = "m_lblExplansion";
            // 
            // m_LabelPlus2
            // 
            resources.ApplyResources(this.m_LabelPlus2, "m_LabelPlus2");
            this.m_LabelPlus2.Name = "m_LabelPlus2";
            // 
            // m_LabelMinus
            // 
            resources.ApplyResources(this.m_LabelMinus, "m_LabelMinus");
            this.m_LabelMinus.Name = "m_LabelMinus";
            // 
            // m_TextWidthHigh
            // 
            this.m_TextWidthHigh.AcceptsTab = true;
            resources.ApplyResources(this.m_TextWidthHigh, "m_TextWidthHigh");
            this.m_TextWidthHigh.Name = "m_TextWidthHigh";
            // 
            // m_TextWidthLow
            // 
            this.m_TextWidthLow.AcceptsTab = true;
            resources.ApplyResources(this.m_TextWidthLow, "m_TextWidthLow");
            this.m_TextWidthLow.Name = "m_TextWidthLow";
            // 
            // m_ComboSingleWidth
            // 
            this.m_ComboSingleWidth.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSingleWidth, "m_ComboSingleWidth");
            this.m_ComboSingleWidth.Name = "m_ComboSingleWidth";
            // 
            // m_LabelOp
            // 
            resources.ApplyResources(this.m_LabelOp, "m_LabelOp");
            this.m_LabelOp.Name = "m_LabelOp";
            // 
            // m_ComboSingleMzExpMode
            // 
            this.m_ComboSingleMzExpMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_ComboSingleMzExpMode.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSingleMzExpMode, "m_ComboSingleMzExpMode");
            this.m_ComboSingleMzExpMode.Name = "m_ComboSingleMzExpMode";
            // 
            // UnifiedLibrarySearchTolerancesUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_GroupSingleMz);
            this.Controls.Add(this.m_GroupSingleUnitMz);
            this.Name = "UnifiedLibrarySearchTolerancesUIControl";
            this.Controls.SetChildIndex(this.m_GroupSingleUnitMz, 0);
            this.Controls.SetChildIndex(this.m_GroupSingleMz, 0);
            ((ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GroupSingleMz.ResumeLayout(false);
            this.m_GroupSingleMz.PerformLayout();
            this.m_GroupSingleUnitMz.ResumeLayout(false);
            this.m_GroupSingleUnitMz.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private GroupBox m_GroupSingleMz;
        private Label m_LabelPlus;
        private TextBox m_txtPrecursorDa;
        private TextBox m_txtPrecursorPpm;
        private Label m_lblPrecursorIon;
        private Label m_lblProductIon;
        private TextBox m_txtProductDa;
        private TextBox m_txtProductPpm;
        private Label m_lblPlus;
        private Label m_lblProductPpm;
        private Label m_lblPrecursorMDa;
        private Label m_lblprecursorPpm;
        private Label m_lblProductMDa;
        private Label label1;
        private Label label4;
        private Label label6;
        private Label label5;
        private Label label3;
        private Label label2;
        private GroupBox m_GroupSingleUnitMz;
        private Label m_lblExplansion;
        private Label m_LabelPlus2;
        private Label m_LabelMinus;
        private TextBox m_TextWidthHigh;
        private TextBox m_TextWidthLow;
        private ComboBox m_ComboSingleWidth;
        private Label m_LabelOp;
        private ComboBox m_ComboSingleMzExpMode;
        private Label label9;
        private Label label8;
        private TextBox m_txtBoxRatioPercentUncertainty;
        private Label m_lblRatioPercentUncertainty;
        private TextBox m_txtMinMZ;
        private Label m_lblMinMZ;
        private Label m_lslDA2;
        private Label m_lblDA1;
    }
}
