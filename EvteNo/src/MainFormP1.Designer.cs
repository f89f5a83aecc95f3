namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinDock;
    using System.Windows.Forms;
    using System.Drawing.Design;
    using Infragistics.Win;
    using System.Collections.Generic;

    partial class MainFormP1
    {

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.UltraToolbar compoundToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("compoundToolbar");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Auto Show Columns - Compound", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Hide Empty Columns - Compound");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print - Table");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Hide Matched Compounds - Compound");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Hide Unmatched Compounds - Compound");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print - Table");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Hide Empty Columns - Compound");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Auto Show Columns - Compound", "");
			Infragistics.Win.UltraWinToolbars.OptionSet optionSetChrom1 = new Infragistics.Win.UltraWinToolbars.OptionSet("MouseToolsChrom");
			Infragistics.Win.UltraWinToolbars.OptionSet optionSetChrom2 = new Infragistics.Win.UltraWinToolbars.OptionSet("OverlaidSetChrom");
			Infragistics.Win.UltraWinToolbars.UltraToolbar chromToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("chromToolbar");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X and Y - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale Y - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unzoom - Chrom");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Autoscale Box Zoom - Chrom", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Linked Y-axis Mode - Chrom", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("List mode - Chrom", "OverlaidSetChrom");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Overlaid mode – Chrom", "OverlaidSetChrom");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool8 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Mirror mode – Chrom", "OverlaidSetChrom");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool9 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Range Select Mouse Tool - Chrom", "MouseToolsChrom");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool10 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Annotation Mouse Tool - Chrom", "MouseToolsChrom");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool1 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Data Type - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print Visible Plots - Chrom");
			Infragistics.Win.UltraWinToolbars.UltraToolbar AnnotationToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("AnnotationToolbar - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Annotations - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Annotations - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Annotations - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Annotation Properties - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X and Y - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale Y - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unzoom - Chrom");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("List mode - Chrom", "OverlaidSetChrom");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool12 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Linked Y-axis Mode - Chrom", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool13 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Autoscale Box Zoom - Chrom", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool14 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Overlaid mode – Chrom", "OverlaidSetChrom");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool15 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Mirror mode – Chrom", "OverlaidSetChrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print Visible Plots - Chrom");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool16 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Range Select Mouse Tool - Chrom", "MouseToolsChrom");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool17 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Annotation Mouse Tool - Chrom", "MouseToolsChrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Annotations - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Annotations - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Annotations - Chrom");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Annotation Properties - Chrom");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool2 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Data Type - Chrom");
			Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.OptionSet optionSetSpectra1 = new Infragistics.Win.UltraWinToolbars.OptionSet("OverlaidSetSpectra");
			Infragistics.Win.UltraWinToolbars.OptionSet optionSetSpectra2 = new Infragistics.Win.UltraWinToolbars.OptionSet("MouseToolsSpectra");
			Infragistics.Win.UltraWinToolbars.UltraToolbar spectrumToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("spectrumToolbar");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X and Y - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale Y - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unzoom - Spectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool18 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Autoscale Box Zoom - Spectra", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool19 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Linked Y-axis Mode - Spectra", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool20 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("List mode - Spectra", "OverlaidSetSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool21 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Overlaid mode - Spectra", "OverlaidSetSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool22 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Range Select Mouse Tool - Spectra", "MouseToolsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool23 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Annotation Mouse Tool - Spectra", "MouseToolsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool24 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Delta Mass Caliper Mouse Tool - Spectra", "MouseToolsSpectra");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool3 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Data Type - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print Visible Plots - Spectra");
			Infragistics.Win.UltraWinToolbars.UltraToolbar AnnotationToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("AnnotationToolbar - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Annotations - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Annotations - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Annotations - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Annotation Properties - Spectra");
			Infragistics.Win.UltraWinToolbars.UltraToolbar CaliperToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("CaliperToolbar - Spectra");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool4 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Caliper Measurement - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool38 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Calipers - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool39 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Calipers - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool40 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Calipers - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool41 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Caliper Properties - Spectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool25 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Autoscale Box Zoom - Spectra", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool42 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool43 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X and Y - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool44 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale Y - Spectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool26 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Linked Y-axis Mode - Spectra", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool27 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("List mode - Spectra", "OverlaidSetSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool28 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Overlaid mode - Spectra", "OverlaidSetSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool45 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print Visible Plots - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool46 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unzoom - Spectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool29 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Range Select Mouse Tool - Spectra", "MouseToolsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool30 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Annotation Mouse Tool - Spectra", "MouseToolsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool31 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Delta Mass Caliper Mouse Tool - Spectra", "MouseToolsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool47 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Annotations - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool48 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Annotations - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool49 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Annotations - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool50 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Annotation Properties - Spectra");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool5 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Caliper Measurement - Spectra");
			Infragistics.Win.ValueList valueList2 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool51 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Calipers - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool52 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Calipers - Spectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool53 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Caliper Properties - Spectra");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool6 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Pane Count - Spectra");
			Infragistics.Win.ValueList valueList3 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool54 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Calipers - Spectra");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool7 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Data Type - Spectra");
			Infragistics.Win.ValueList valueList4 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.OptionSet optionSetMsMsSpectra1 = new Infragistics.Win.UltraWinToolbars.OptionSet("OverlaidSetMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.OptionSet optionSetMsMsSpectra2 = new Infragistics.Win.UltraWinToolbars.OptionSet("MouseToolsMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.UltraToolbar msMsSpectraToolbarMgr = new Infragistics.Win.UltraWinToolbars.UltraToolbar("msMsSpectraToolbarMgr");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool55 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X and Y - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool56 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool57 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale Y - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool58 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unzoom - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool32 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Autoscale Box Zoom - MsMsSpectra", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool33 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Linked Y-axis Mode - MsMsSpectra", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool34 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("List mode - MsMsSpectra", "OverlaidSetMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool35 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Overlaid mode - MsMsSpectra", "OverlaidSetMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool36 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Range Select Mouse Tool - MsMsSpectra", "MouseToolsMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool37 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Annotation Mouse Tool - MsMsSpectra", "MouseToolsMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool38 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Delta Mass Caliper Mouse Tool - MsMsSpectra", "MouseToolsMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool8 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Pane Count - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool59 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print Visible Plots - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.UltraToolbar AnnotationToolbar3 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("AnnotationToolbar - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool60 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Annotations - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool61 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Annotations - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool62 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Annotations - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool63 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Annotation Properties - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.UltraToolbar CaliperToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("CaliperToolbar - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool9 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Caliper Measurement - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool64 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Calipers - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool65 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Calipers - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool66 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Calipers - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool67 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Caliper Properties - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool68 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X and Y - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool69 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale X - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool70 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Autoscale Y - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool71 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unzoom - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool72 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Anchor Spectrum - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool10 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Data Type - MsMsSpectra");
			Infragistics.Win.ValueList valueList5 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool73 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print Visible Plots - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool39 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("List mode - MsMsSpectra", "OverlaidSetMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool40 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Overlaid mode - MsMsSpectra", "OverlaidSetMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool41 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Range Select Mouse Tool - MsMsSpectra", "MouseToolsMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool42 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Annotation Mouse Tool - MsMsSpectra", "MouseToolsMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool43 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Delta Mass Caliper Mouse Tool - MsMsSpectra", "MouseToolsMsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool11 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Pane Count - MsMsSpectra");
			Infragistics.Win.ValueList valueList6 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool74 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Annotations - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool75 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Annotations - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool76 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Annotation Properties - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool77 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Annotations - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool78 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Calipers - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool79 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Calipers - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool80 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Calipers - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool81 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Caliper Properties - MsMsSpectra");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool12 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Caliper Measurement - MsMsSpectra");
			Infragistics.Win.ValueList valueList7 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool44 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Autoscale Box Zoom - MsMsSpectra", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool45 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Linked Y-axis Mode - MsMsSpectra", "");
			Infragistics.Win.UltraWinToolbars.UltraToolbar MainMenuUltraToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("MainMenuUltraToolbar");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Edit");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool5 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool6 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Help");
			Infragistics.Win.UltraWinToolbars.UltraToolbar MainToolbarUltraToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("MainToolbarUltraToolbar");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool82 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FilePrevious");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool83 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FileNext");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool46 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(CHROMATOGRAM_RESULTS_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool47 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SPECTRUM_RESULTS_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool48 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(MSMS_SPECTRUM_RESULTS_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool49 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(COMPOUND_LIST_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool50 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SEQUENCE_VIEWER_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool51 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SPECTRUM_PEAK_LIST_ONE_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool52 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SPECTRUM_PEAK_LIST_TWO_STATE, "");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool7 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool84 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Exit");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool8 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Edit");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool85 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy to Clipboard");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool9 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool53 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(CHROMATOGRAM_RESULTS_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool54 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SPECTRUM_RESULTS_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool55 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(MSMS_SPECTRUM_RESULTS_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool56 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(COMPOUND_LIST_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool57 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SEQUENCE_VIEWER_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool58 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SPECTRUM_PEAK_LIST_ONE_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool59 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SPECTRUM_PEAK_LIST_TWO_STATE, "");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool10 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Help");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool86 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Help Contents");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool87 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Help Index");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool88 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Help Search");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool89 = new Infragistics.Win.UltraWinToolbars.ButtonTool("About");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool90 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Dump Memory Log");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool91 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Exit");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool92 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy to Clipboard");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool60 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(CHROMATOGRAM_RESULTS_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool61 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SPECTRUM_RESULTS_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool62 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(COMPOUND_LIST_STATE, "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool93 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Help Contents");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool94 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Help Index");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool95 = new Infragistics.Win.UltraWinToolbars.ButtonTool("About");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool96 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Dump Memory Log");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool11 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ChromatogramResultsPopupMenuTool");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool97 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy to Clipboard");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool12 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("CompoundListPopupMenuTool");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool98 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add/Remove Columns");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool99 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Remove All Filters");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool100 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Help Search");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool63 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SEQUENCE_VIEWER_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool64 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(MSMS_SPECTRUM_RESULTS_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool65 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SPECTRUM_PEAK_LIST_ONE_STATE, "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool66 = new Infragistics.Win.UltraWinToolbars.StateButtonTool(SPECTRUM_PEAK_LIST_TWO_STATE, "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool101 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FilePrevious");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool102 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FileNext");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool103 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add Image Annotation");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool104 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add Text Annotation");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool105 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Annotations");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool106 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Annotation");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool107 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Annotations");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool108 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Annotation Properties");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool13 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("AnnotationPopupMenuTool");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool109 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add Image Annotation");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool110 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add Text Annotation");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool111 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Annotations");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool112 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Annotation");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool113 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Annotations");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool114 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Annotation Properties");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool115 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Calipers");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool116 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Caliper");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool117 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Calipers");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool118 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Caliper Properties");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool14 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("CaliperPopupMenuTool");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool119 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select All Calipers");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool120 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete Selected Caliper");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool121 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete All Calipers");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool122 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Caliper Properties");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool123 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add/Remove Columns");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool124 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Remove All Filters");
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("c3b01101-3dd4-41bb-a659-012220090813"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("a8bf2ad5-6325-4f8b-a9d0-636761559604"), new System.Guid("4a8bb5ad-6928-4c74-926a-97666fe9ebff"), 0, new System.Guid("c3b01101-3dd4-41bb-a659-012220090813"), 1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("82cfa6b8-dcfa-48de-bded-a61c180547ae"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("31aebd85-ef52-4d2a-bd81-cfb22ecbb3d8"), new System.Guid("b07cbbd5-2c19-4003-aaa2-db4294ab1c57"), 0, new System.Guid("82cfa6b8-dcfa-48de-bded-a61c180547ae"), 1);
			Infragistics.Win.UltraWinDock.DockableGroupPane dockableGroupPane1 = new Infragistics.Win.UltraWinDock.DockableGroupPane(new System.Guid("e9922742-224e-4789-beab-9d397c68f0a3"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("82cfa6b8-dcfa-48de-bded-a61c180547ae"), -1);
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane3 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("7ee9c99e-60e9-4ebe-a728-45f81ecae1a8"), new System.Guid("00c50d1c-5248-45b7-8c6b-26c53832dcf5"), 0, new System.Guid("e9922742-224e-4789-beab-9d397c68f0a3"), 2);
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane4 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("a80aabc4-08bc-4e6f-aaf9-d57971e1be0b"), new System.Guid("af90c292-dba8-4cb5-bc35-95b8af293eac"), -1, new System.Guid("e9922742-224e-4789-beab-9d397c68f0a3"), 0);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("4a8bb5ad-6928-4c74-926a-97666fe9ebff"));
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane4 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("b07cbbd5-2c19-4003-aaa2-db4294ab1c57"));
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane5 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("d201d784-9c90-4784-b756-c50e31750267"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane5 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("2c0622a2-606c-429a-8689-e5d1399a8d6c"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("d201d784-9c90-4784-b756-c50e31750267"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane6 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("66a1b34e-06b4-462f-a20c-802419be466e"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane6 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("9ba26380-879c-4a13-b17f-74d2040b4bb7"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("66a1b34e-06b4-462f-a20c-802419be466e"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane7 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("7392e0f9-b169-4e7c-b1da-4bb529b2c6cc"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane7 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("165114ef-b465-427a-9729-c398613bb873"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("7392e0f9-b169-4e7c-b1da-4bb529b2c6cc"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane8 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("00c50d1c-5248-45b7-8c6b-26c53832dcf5"));
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane9 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("af90c292-dba8-4cb5-bc35-95b8af293eac"));
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFormP1));
			this.panelCompoundTable = new System.Windows.Forms.Panel();
			this._panelCompoundTable_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.tbMgrCompoundWindow = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._panelCompoundTable_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._panelCompoundTable_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._panelCompoundTable_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.panelChromatogram = new System.Windows.Forms.Panel();
			this._panelChromatogram_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.tbMgrChromatogramWindow = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._panelChromatogram_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._panelChromatogram_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._panelChromatogram_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.panelSpectrum = new System.Windows.Forms.Panel();
			this._panelSpectrum_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.tbMgrSpectrumWindow = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._panelSpectrum_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._panelSpectrum_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._panelSpectrum_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.panelMsMsSpectrum = new System.Windows.Forms.Panel();
			this._panelMsMsSpectrum_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.tbMgrMsMsSpectrumWindow = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._panelMsMsSpectrum_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._panelMsMsSpectrum_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._panelMsMsSpectrum_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.peakTableOnePanel = new System.Windows.Forms.Panel();
			this.peakTableTwoPanel = new System.Windows.Forms.Panel();
			this.sequenceViewerPanel = new System.Windows.Forms.Panel();
			this.MainFormP1_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.tbMgrMainWindow = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.MainFormP1_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.MainFormP1_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.MainFormP1_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
			this.MainFormP1UnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this.MainFormP1UnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this.MainFormP1UnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this.MainFormP1UnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this.MainFormP1AutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			this.dockableWindow3 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow5 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow7 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow6 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea7 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea6 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea8 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow4 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea9 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.windowDockingArea10 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.panelCompoundTable.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbMgrCompoundWindow)).BeginInit();
			this.panelChromatogram.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbMgrChromatogramWindow)).BeginInit();
			this.panelSpectrum.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbMgrSpectrumWindow)).BeginInit();
			this.panelMsMsSpectrum.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbMgrMsMsSpectrumWindow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbMgrMainWindow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
			this.dockableWindow3.SuspendLayout();
			this.dockableWindow5.SuspendLayout();
			this.windowDockingArea2.SuspendLayout();
			this.windowDockingArea3.SuspendLayout();
			this.dockableWindow7.SuspendLayout();
			this.dockableWindow6.SuspendLayout();
			this.windowDockingArea1.SuspendLayout();
			this.dockableWindow1.SuspendLayout();
			this.windowDockingArea6.SuspendLayout();
			this.dockableWindow2.SuspendLayout();
			this.windowDockingArea8.SuspendLayout();
			this.dockableWindow4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCompoundTable
			// 
			this.panelCompoundTable.BackColor = System.Drawing.SystemColors.Info;
			this.panelCompoundTable.Controls.Add(this._panelCompoundTable_Toolbars_Dock_Area_Left);
			this.panelCompoundTable.Controls.Add(this._panelCompoundTable_Toolbars_Dock_Area_Right);
			this.panelCompoundTable.Controls.Add(this._panelCompoundTable_Toolbars_Dock_Area_Top);
			this.panelCompoundTable.Controls.Add(this._panelCompoundTable_Toolbars_Dock_Area_Bottom);
			this.panelCompoundTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelCompoundTable.Location = new System.Drawing.Point(0, 26);
			this.panelCompoundTable.Name = "panelCompoundTable";
			this.panelCompoundTable.Size = new System.Drawing.Size(908, 108);
			this.panelCompoundTable.TabIndex = 11;
			// 
			// _panelCompoundTable_Toolbars_Dock_Area_Left
			// 
			this._panelCompoundTable_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._panelCompoundTable_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this._panelCompoundTable_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._panelCompoundTable_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._panelCompoundTable_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 53);
			this._panelCompoundTable_Toolbars_Dock_Area_Left.Name = "_panelCompoundTable_Toolbars_Dock_Area_Left";
			this._panelCompoundTable_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 55);
			this._panelCompoundTable_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbMgrCompoundWindow;
			// 
			// tbMgrCompoundWindow
			// 
			this.tbMgrCompoundWindow.DesignerFlags = 1;
			this.tbMgrCompoundWindow.DockWithinContainer = this.panelCompoundTable;
			this.tbMgrCompoundWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbMgrCompoundWindow.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.tbMgrCompoundWindow.ShowFullMenusDelay = 500;
			this.tbMgrCompoundWindow.ShowQuickCustomizeButton = false;
			this.tbMgrCompoundWindow.ShowShortcutsInToolTips = true;
			this.tbMgrCompoundWindow.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			compoundToolbar.DockedColumn = 0;
			compoundToolbar.DockedRow = 0;
			stateButtonTool2.InstanceProps.IsFirstInGroup = true;
			buttonTool5.InstanceProps.IsFirstInGroup = true;
			buttonTool6.InstanceProps.IsFirstInGroup = true;
			compoundToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool2,
            buttonTool5,
            buttonTool6});
            compoundToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			compoundToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			compoundToolbar.Text = "Compound Compare List – Toolbar";
			this.tbMgrCompoundWindow.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            compoundToolbar});
			buttonTool7.SharedPropsInternal.Caption = "Hide &Matched Compounds";
			buttonTool7.SharedPropsInternal.CustomizerCaption = "Hide Matched Compounds - Compound";
			buttonTool8.SharedPropsInternal.Caption = "Hide &Unmatched Compounds";
			buttonTool8.SharedPropsInternal.CustomizerCaption = "Hide Unmatched Compounds - Compound";
			buttonTool9.SharedPropsInternal.Caption = "&Print";
			buttonTool10.SharedPropsInternal.Caption = "Hide any Currently Empty Columns";
			buttonTool10.SharedPropsInternal.CustomizerCaption = "Hide Empty Columns - Compound";
			buttonTool10.SharedPropsInternal.ToolTipText = "Hide any currently empty columns";
			stateButtonTool3.SharedPropsInternal.Caption = "&Automatically Show Columns";
			stateButtonTool3.SharedPropsInternal.CustomizerCaption = "Auto Show Columns - Compound";
			stateButtonTool3.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
			stateButtonTool3.SharedPropsInternal.ToolTipText = "Automatically show columns containing data";
			this.tbMgrCompoundWindow.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            stateButtonTool3});
            this.tbMgrCompoundWindow.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.CompoundWindow_ToolClick);
            // 
            // _panelCompoundTable_Toolbars_Dock_Area_Right
            // 
            this._panelCompoundTable_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelCompoundTable_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelCompoundTable_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._panelCompoundTable_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelCompoundTable_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(908, 53);
            this._panelCompoundTable_Toolbars_Dock_Area_Right.Name = "_panelCompoundTable_Toolbars_Dock_Area_Right";
            this._panelCompoundTable_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 55);
            this._panelCompoundTable_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbMgrCompoundWindow;
            // 
            // _panelCompoundTable_Toolbars_Dock_Area_Top
            // 
            this._panelCompoundTable_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelCompoundTable_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelCompoundTable_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._panelCompoundTable_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelCompoundTable_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._panelCompoundTable_Toolbars_Dock_Area_Top.Name = "_panelCompoundTable_Toolbars_Dock_Area_Top";
            this._panelCompoundTable_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(908, 53);
            this._panelCompoundTable_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbMgrCompoundWindow;
            // 
            // _panelCompoundTable_Toolbars_Dock_Area_Bottom
            // 
            this._panelCompoundTable_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelCompoundTable_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelCompoundTable_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._panelCompoundTable_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelCompoundTable_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 108);
            this._panelCompoundTable_Toolbars_Dock_Area_Bottom.Name = "_panelCompoundTable_Toolbars_Dock_Area_Bottom";
            this._panelCompoundTable_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(908, 0);
            this._panelCompoundTable_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbMgrCompoundWindow;
            // 
            // panelChromatogram
            // 
            this.panelChromatogram.BackColor = System.Drawing.SystemColors.Info;
            this.panelChromatogram.Controls.Add(this._panelChromatogram_Toolbars_Dock_Area_Left);
            this.panelChromatogram.Controls.Add(this._panelChromatogram_Toolbars_Dock_Area_Right);
            this.panelChromatogram.Controls.Add(this._panelChromatogram_Toolbars_Dock_Area_Top);
            this.panelChromatogram.Controls.Add(this._panelChromatogram_Toolbars_Dock_Area_Bottom);
            this.panelChromatogram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChromatogram.Location = new System.Drawing.Point(0, 26);
            this.panelChromatogram.Name = "panelChromatogram";
            this.panelChromatogram.Size = new System.Drawing.Size(250, 459);
            this.panelChromatogram.TabIndex = 5;
            // 
            // _panelChromatogram_Toolbars_Dock_Area_Left
            // 
            this._panelChromatogram_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelChromatogram_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelChromatogram_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._panelChromatogram_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelChromatogram_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 28);
            this._panelChromatogram_Toolbars_Dock_Area_Left.Name = "_panelChromatogram_Toolbars_Dock_Area_Left";
            this._panelChromatogram_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 431);
            this._panelChromatogram_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbMgrChromatogramWindow;
            // 
            // tbMgrChromatogramWindow
            // 
            this.tbMgrChromatogramWindow.DesignerFlags = 1;
            this.tbMgrChromatogramWindow.DockWithinContainer = this.panelChromatogram;
            this.tbMgrChromatogramWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
            optionSetChrom1.AllowAllUp = false;
            optionSetChrom2.AllowAllUp = false;
            this.tbMgrChromatogramWindow.OptionSets.Add(optionSetChrom1);
            this.tbMgrChromatogramWindow.OptionSets.Add(optionSetChrom2);
            this.tbMgrChromatogramWindow.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbMgrChromatogramWindow.ShowFullMenusDelay = 500;
            this.tbMgrChromatogramWindow.ShowQuickCustomizeButton = false;
            this.tbMgrChromatogramWindow.ShowShortcutsInToolTips = true;
            this.tbMgrChromatogramWindow.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            chromToolbar.DockedColumn = 0;
            chromToolbar.DockedRow = 0;
            buttonTool11.InstanceProps.IsFirstInGroup = true;
            buttonTool14.InstanceProps.IsFirstInGroup = true;
            stateButtonTool6.InstanceProps.IsFirstInGroup = true;
            stateButtonTool6.InstanceProps.RecentlyUsed = false;
            stateButtonTool9.InstanceProps.IsFirstInGroup = true;
            stateButtonTool9.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            comboBoxTool1.InstanceProps.IsFirstInGroup = true;
            comboBoxTool1.InstanceProps.Width = 186;
            buttonTool15.InstanceProps.IsFirstInGroup = true;
            chromToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool11,
            buttonTool12,
            buttonTool13,
            buttonTool14,
            stateButtonTool4,
            stateButtonTool5,
            stateButtonTool6,
            stateButtonTool7,
            stateButtonTool8,
            stateButtonTool9,
            stateButtonTool10,
            comboBoxTool1,
            buttonTool15});
            chromToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            chromToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            chromToolbar.Text = "Chromatogram Compare Results – Toolbar";
            AnnotationToolbar1.DockedColumn = 0;
            AnnotationToolbar1.DockedRow = 1;
            AnnotationToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool16,
            buttonTool17,
            buttonTool18,
            buttonTool19});
            AnnotationToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            AnnotationToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            AnnotationToolbar1.Text = "Chromatogram Compare Results – Annotation Toolbar";
            AnnotationToolbar1.Visible = false;
            this.tbMgrChromatogramWindow.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            chromToolbar,
            AnnotationToolbar1});
            buttonTool20.SharedPropsInternal.Caption = "Autoscale X and Y";
            buttonTool21.SharedPropsInternal.Caption = "Autoscale X";
            buttonTool22.SharedPropsInternal.Caption = "Autoscale Y";
            buttonTool23.SharedPropsInternal.Caption = "Unzoom - Chrom";
            stateButtonTool11.OptionSetKey = "OverlaidSetChrom";
            stateButtonTool11.SharedPropsInternal.Caption = "List mode";
            stateButtonTool12.SharedPropsInternal.Caption = "Linked Y-axis Mode";
            stateButtonTool13.SharedPropsInternal.Caption = "Autoscale Box Zoom";
            stateButtonTool14.OptionSetKey = "OverlaidSetChrom";
            stateButtonTool14.SharedPropsInternal.Caption = "Overlaid mode";
            stateButtonTool14.SharedPropsInternal.CustomizerCaption = "Overlaid mode – Chrom";
            stateButtonTool15.OptionSetKey = "OverlaidSetChrom";
            stateButtonTool15.SharedPropsInternal.Caption = "Mirror mode";
            stateButtonTool15.SharedPropsInternal.CustomizerCaption = "Mirror mode – Chrom";
            buttonTool24.SharedPropsInternal.Caption = "Print Visible Plots";
            stateButtonTool16.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            stateButtonTool16.OptionSetKey = "MouseToolsChrom";
            stateButtonTool16.SharedPropsInternal.Caption = "Range Select Mouse Tool";
            stateButtonTool17.OptionSetKey = "MouseToolsChrom";
            stateButtonTool17.SharedPropsInternal.Caption = "Annotation Mouse Tool";
            buttonTool25.SharedPropsInternal.Caption = "Select All Annotations";
            buttonTool26.SharedPropsInternal.Caption = "Delete Selected Annotations";
            buttonTool27.SharedPropsInternal.Caption = "Delete All Annotations";
            buttonTool28.SharedPropsInternal.Caption = "Annotation Properties";
            comboBoxTool2.SharedPropsInternal.Caption = "Data Type - Chrom";
            comboBoxTool2.ValueList = valueList1;
            this.tbMgrChromatogramWindow.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool20,
            buttonTool21,
            buttonTool22,
            buttonTool23,
            stateButtonTool11,
            stateButtonTool12,
            stateButtonTool13,
            stateButtonTool14,
            stateButtonTool15,
            buttonTool24,
            stateButtonTool16,
            stateButtonTool17,
            buttonTool25,
            buttonTool26,
            buttonTool27,
            buttonTool28,
            comboBoxTool2});
            this.tbMgrChromatogramWindow.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ChromWindow_ToolClick);
            // 
            // _panelChromatogram_Toolbars_Dock_Area_Right
            // 
            this._panelChromatogram_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelChromatogram_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelChromatogram_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._panelChromatogram_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelChromatogram_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(250, 28);
            this._panelChromatogram_Toolbars_Dock_Area_Right.Name = "_panelChromatogram_Toolbars_Dock_Area_Right";
            this._panelChromatogram_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 431);
            this._panelChromatogram_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbMgrChromatogramWindow;
            // 
            // _panelChromatogram_Toolbars_Dock_Area_Top
            // 
            this._panelChromatogram_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelChromatogram_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelChromatogram_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._panelChromatogram_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelChromatogram_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._panelChromatogram_Toolbars_Dock_Area_Top.Name = "_panelChromatogram_Toolbars_Dock_Area_Top";
            this._panelChromatogram_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(250, 28);
            this._panelChromatogram_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbMgrChromatogramWindow;
            // 
            // _panelChromatogram_Toolbars_Dock_Area_Bottom
            // 
            this._panelChromatogram_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelChromatogram_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelChromatogram_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._panelChromatogram_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelChromatogram_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 459);
            this._panelChromatogram_Toolbars_Dock_Area_Bottom.Name = "_panelChromatogram_Toolbars_Dock_Area_Bottom";
            this._panelChromatogram_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(250, 0);
            this._panelChromatogram_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbMgrChromatogramWindow;
            // 
            // panelSpectrum
            // 
            this.panelSpectrum.BackColor = System.Drawing.SystemColors.Info;
            this.panelSpectrum.Controls.Add(this._panelSpectrum_Toolbars_Dock_Area_Left);
            this.panelSpectrum.Controls.Add(this._panelSpectrum_Toolbars_Dock_Area_Right);
            this.panelSpectrum.Controls.Add(this._panelSpectrum_Toolbars_Dock_Area_Top);
            this.panelSpectrum.Controls.Add(this._panelSpectrum_Toolbars_Dock_Area_Bottom);
            this.panelSpectrum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSpectrum.Location = new System.Drawing.Point(0, 26);
            this.panelSpectrum.Name = "panelSpectrum";
            this.panelSpectrum.Size = new System.Drawing.Size(353, 206);
            this.panelSpectrum.TabIndex = 7;
            // 
            // _panelSpectrum_Toolbars_Dock_Area_Left
            // 
            this._panelSpectrum_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelSpectrum_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelSpectrum_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._panelSpectrum_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelSpectrum_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 28);
            this._panelSpectrum_Toolbars_Dock_Area_Left.Name = "_panelSpectrum_Toolbars_Dock_Area_Left";
            this._panelSpectrum_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 178);
            this._panelSpectrum_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbMgrSpectrumWindow;
            // 
            // tbMgrSpectrumWindow
            // 
            this.tbMgrSpectrumWindow.DesignerFlags = 1;
            this.tbMgrSpectrumWindow.DockWithinContainer = this.panelSpectrum;
            this.tbMgrSpectrumWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
            optionSetSpectra1.AllowAllUp = false;
            optionSetSpectra2.AllowAllUp = false;
            this.tbMgrSpectrumWindow.OptionSets.Add(optionSetSpectra1);
            this.tbMgrSpectrumWindow.OptionSets.Add(optionSetSpectra2);
            this.tbMgrSpectrumWindow.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbMgrSpectrumWindow.ShowFullMenusDelay = 500;
            this.tbMgrSpectrumWindow.ShowQuickCustomizeButton = false;
            this.tbMgrSpectrumWindow.ShowShortcutsInToolTips = true;
            this.tbMgrSpectrumWindow.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            spectrumToolbar.DockedColumn = 0;
            spectrumToolbar.DockedRow = 0;
            spectrumToolbar.FloatingLocation = new System.Drawing.Point(297, 363);
            spectrumToolbar.FloatingSize = new System.Drawing.Size(395, 48);
            buttonTool32.InstanceProps.IsFirstInGroup = true;
            stateButtonTool20.InstanceProps.IsFirstInGroup = true;
            stateButtonTool22.InstanceProps.IsFirstInGroup = true;
            comboBoxTool3.InstanceProps.IsFirstInGroup = true;
            comboBoxTool3.InstanceProps.Width = 264;
            buttonTool33.InstanceProps.IsFirstInGroup = true;
            spectrumToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool29,
            buttonTool30,
            buttonTool31,
            buttonTool32,
            stateButtonTool18,
            stateButtonTool19,
            stateButtonTool20,
            stateButtonTool21,
            stateButtonTool22,
            stateButtonTool23,
            stateButtonTool24,
            comboBoxTool3,
            buttonTool33});
            spectrumToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            spectrumToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            spectrumToolbar.Text = "MS Spectrum Compare Results – Toolbar";
            AnnotationToolbar2.DockedColumn = 0;
            AnnotationToolbar2.DockedRow = 1;
            AnnotationToolbar2.FloatingLocation = new System.Drawing.Point(254, 357);
            AnnotationToolbar2.FloatingSize = new System.Drawing.Size(198, 24);
            AnnotationToolbar2.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool34,
            buttonTool35,
            buttonTool36,
            buttonTool37});
            AnnotationToolbar2.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            AnnotationToolbar2.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            AnnotationToolbar2.Text = "MS Spectrum Compare Results – AnnotationToolbar";
            AnnotationToolbar2.Visible = false;
            CaliperToolbar.DockedColumn = 0;
            CaliperToolbar.DockedRow = 1;
            comboBoxTool4.InstanceProps.Width = 147;
            CaliperToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            comboBoxTool4,
            buttonTool38,
            buttonTool39,
            buttonTool40,
            buttonTool41});
            CaliperToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            CaliperToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            CaliperToolbar.Text = "MS Spectrum Compare Results – Caliper Toolbar";
            CaliperToolbar.Visible = false;
            this.tbMgrSpectrumWindow.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            spectrumToolbar,
            AnnotationToolbar2,
            CaliperToolbar});
            stateButtonTool25.SharedPropsInternal.Caption = "Autoscale Box Zoom";
            stateButtonTool25.SharedPropsInternal.CustomizerCaption = "Autoscale Box Zoom - Spectra";
            buttonTool42.SharedPropsInternal.Caption = "Autoscale X";
            buttonTool42.SharedPropsInternal.CustomizerCaption = "Autoscale X - Spectra";
            buttonTool43.SharedPropsInternal.Caption = "Autoscale X and Y";
            buttonTool43.SharedPropsInternal.CustomizerCaption = "Autoscale X and Y - Spectra";
            buttonTool44.SharedPropsInternal.Caption = "Autoscale Y - Spectra";
            buttonTool44.SharedPropsInternal.CustomizerCaption = "Autoscale Y - Spectra";
            stateButtonTool26.SharedPropsInternal.Caption = "Linked Y-axis Mode";
            stateButtonTool26.SharedPropsInternal.CustomizerCaption = "Linked Y-axis Mode - Spectra";
            stateButtonTool27.OptionSetKey = "OverlaidSetSpectra";
            stateButtonTool27.SharedPropsInternal.Caption = "List mode";
            stateButtonTool27.SharedPropsInternal.CustomizerCaption = "List mode - Spectra";
            stateButtonTool28.OptionSetKey = "OverlaidSetSpectra";
            stateButtonTool28.SharedPropsInternal.Caption = "Overlaid mode";
            stateButtonTool28.SharedPropsInternal.CustomizerCaption = "Overlaid mode - Spectra";
            buttonTool45.SharedPropsInternal.Caption = "Print Visible Plots";
            buttonTool45.SharedPropsInternal.CustomizerCaption = "Print Visible Plots - Spectra";
            buttonTool46.SharedPropsInternal.Caption = "Unzoom";
            buttonTool46.SharedPropsInternal.CustomizerCaption = "Unzoom - Spectra";
            stateButtonTool29.OptionSetKey = "MouseToolsSpectra";
            stateButtonTool29.SharedPropsInternal.Caption = "Range Select Mouse Tool";
            stateButtonTool30.OptionSetKey = "MouseToolsSpectra";
            stateButtonTool30.SharedPropsInternal.Caption = "Annotation Mouse Tool";
            stateButtonTool31.OptionSetKey = "MouseToolsSpectra";
            stateButtonTool31.SharedPropsInternal.Caption = "Delta Mass Caliper Mouse Tool";
            buttonTool47.SharedPropsInternal.Caption = "Select All Annotations";
            buttonTool48.SharedPropsInternal.Caption = "Delete Selected Annotations";
            buttonTool49.SharedPropsInternal.Caption = "Delete All Annotations";
            buttonTool50.SharedPropsInternal.Caption = "Annotation Properties";
            comboBoxTool5.SharedPropsInternal.Caption = "Caliper Measurement ";
            comboBoxTool5.ValueList = valueList2;
            buttonTool51.SharedPropsInternal.Caption = "Delete Selected Calipers";
            buttonTool52.SharedPropsInternal.Caption = "Delete All Calipers";
            buttonTool53.SharedPropsInternal.Caption = "Caliper Properties";
            comboBoxTool6.SharedPropsInternal.Caption = "Pane Count";
            comboBoxTool6.ValueList = valueList3;
            buttonTool54.SharedPropsInternal.Caption = "Select All Calipers ";
            comboBoxTool7.SharedPropsInternal.Caption = "Data Type";
            comboBoxTool7.ValueList = valueList4;
            this.tbMgrSpectrumWindow.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool25,
            buttonTool42,
            buttonTool43,
            buttonTool44,
            stateButtonTool26,
            stateButtonTool27,
            stateButtonTool28,
            buttonTool45,
            buttonTool46,
            stateButtonTool29,
            stateButtonTool30,
            stateButtonTool31,
            buttonTool47,
            buttonTool48,
            buttonTool49,
            buttonTool50,
            comboBoxTool5,
            buttonTool51,
            buttonTool52,
            buttonTool53,
            comboBoxTool6,
            buttonTool54,
            comboBoxTool7});
            this.tbMgrSpectrumWindow.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.SpectrumWindow_ToolClick);
            // 
            // _panelSpectrum_Toolbars_Dock_Area_Right
            // 
            this._panelSpectrum_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelSpectrum_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelSpectrum_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._panelSpectrum_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelSpectrum_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(353, 28);
            this._panelSpectrum_Toolbars_Dock_Area_Right.Name = "_panelSpectrum_Toolbars_Dock_Area_Right";
            this._panelSpectrum_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 178);
            this._panelSpectrum_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbMgrSpectrumWindow;
            // 
            // _panelSpectrum_Toolbars_Dock_Area_Top
            // 
            this._panelSpectrum_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelSpectrum_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelSpectrum_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._panelSpectrum_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelSpectrum_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._panelSpectrum_Toolbars_Dock_Area_Top.Name = "_panelSpectrum_Toolbars_Dock_Area_Top";
            this._panelSpectrum_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(353, 28);
            this._panelSpectrum_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbMgrSpectrumWindow;
            // 
            // _panelSpectrum_Toolbars_Dock_Area_Bottom
            // 
            this._panelSpectrum_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelSpectrum_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelSpectrum_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._panelSpectrum_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelSpectrum_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 206);
            this._panelSpectrum_Toolbars_Dock_Area_Bottom.Name = "_panelSpectrum_Toolbars_Dock_Area_Bottom";
            this._panelSpectrum_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(353, 0);
            this._panelSpectrum_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbMgrSpectrumWindow;
            // 
            // panelMsMsSpectrum
            // 
            this.panelMsMsSpectrum.BackColor = System.Drawing.SystemColors.Info;
            this.panelMsMsSpectrum.Controls.Add(this._panelMsMsSpectrum_Toolbars_Dock_Area_Left);
            this.panelMsMsSpectrum.Controls.Add(this._panelMsMsSpectrum_Toolbars_Dock_Area_Right);
            this.panelMsMsSpectrum.Controls.Add(this._panelMsMsSpectrum_Toolbars_Dock_Area_Top);
            this.panelMsMsSpectrum.Controls.Add(this._panelMsMsSpectrum_Toolbars_Dock_Area_Bottom);
            this.panelMsMsSpectrum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMsMsSpectrum.Location = new System.Drawing.Point(0, 26);
            this.panelMsMsSpectrum.Name = "panelMsMsSpectrum";
            this.panelMsMsSpectrum.Size = new System.Drawing.Size(353, 222);
            this.panelMsMsSpectrum.TabIndex = 76;
            // 
            // _panelMsMsSpectrum_Toolbars_Dock_Area_Left
            // 
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 28);
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Left.Name = "_panelMsMsSpectrum_Toolbars_Dock_Area_Left";
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 194);
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbMgrMsMsSpectrumWindow;
            // 
            // tbMgrMsMsSpectrumWindow
            // 
            this.tbMgrMsMsSpectrumWindow.DesignerFlags = 1;
            this.tbMgrMsMsSpectrumWindow.DockWithinContainer = this.panelMsMsSpectrum;
            this.tbMgrMsMsSpectrumWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
            optionSetMsMsSpectra1.AllowAllUp = false;
            optionSetMsMsSpectra2.AllowAllUp = false;
            this.tbMgrMsMsSpectrumWindow.OptionSets.Add(optionSetMsMsSpectra1);
            this.tbMgrMsMsSpectrumWindow.OptionSets.Add(optionSetMsMsSpectra2);
            this.tbMgrMsMsSpectrumWindow.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbMgrMsMsSpectrumWindow.ShowFullMenusDelay = 500;
            this.tbMgrMsMsSpectrumWindow.ShowQuickCustomizeButton = false;
            this.tbMgrMsMsSpectrumWindow.ShowShortcutsInToolTips = true;
            this.tbMgrMsMsSpectrumWindow.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            msMsSpectraToolbarMgr.DockedColumn = 0;
            msMsSpectraToolbarMgr.DockedRow = 0;
            buttonTool58.InstanceProps.IsFirstInGroup = true;
            stateButtonTool34.InstanceProps.IsFirstInGroup = true;
            stateButtonTool36.InstanceProps.IsFirstInGroup = true;
            comboBoxTool8.InstanceProps.IsFirstInGroup = true;
            comboBoxTool8.InstanceProps.Width = 70;
            msMsSpectraToolbarMgr.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool55,
            buttonTool56,
            buttonTool57,
            buttonTool58,
            stateButtonTool32,
            stateButtonTool33,
            stateButtonTool34,
            stateButtonTool35,
            stateButtonTool36,
            stateButtonTool37,
            stateButtonTool38,
            comboBoxTool8,
            buttonTool59});
            msMsSpectraToolbarMgr.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            msMsSpectraToolbarMgr.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            msMsSpectraToolbarMgr.Text = "MS/MS Spectrum Compare Results – Toolbar";
            AnnotationToolbar3.DockedColumn = 0;
            AnnotationToolbar3.DockedRow = 1;
            AnnotationToolbar3.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool60,
            buttonTool61,
            buttonTool62,
            buttonTool63});
            AnnotationToolbar3.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            AnnotationToolbar3.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            AnnotationToolbar3.Text = "MS/MS Spectrum Compare Results – AnnotationToolbar";
            AnnotationToolbar3.Visible = false;
            CaliperToolbar1.DockedColumn = 0;
            CaliperToolbar1.DockedRow = 1;
            comboBoxTool9.InstanceProps.Width = 148;
            CaliperToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            comboBoxTool9,
            buttonTool64,
            buttonTool65,
            buttonTool66,
            buttonTool67});
            CaliperToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            CaliperToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            CaliperToolbar1.Text = "MS/MS Spectrum Compare Results – Caliper Toolbar";
            CaliperToolbar1.Visible = false;
            this.tbMgrMsMsSpectrumWindow.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            msMsSpectraToolbarMgr,
            AnnotationToolbar3,
            CaliperToolbar1});
            buttonTool68.SharedPropsInternal.Caption = "Autoscale X and Y";
            buttonTool69.SharedPropsInternal.Caption = "Autoscale X";
            buttonTool70.SharedPropsInternal.Caption = "Autoscale Y";
            buttonTool71.SharedPropsInternal.Caption = "Unzoom";
            buttonTool72.SharedPropsInternal.Caption = "Anchor Spectrum";
            comboBoxTool10.SharedPropsInternal.Caption = "Data Type";
            comboBoxTool10.ValueList = valueList5;
            buttonTool73.SharedPropsInternal.Caption = "Print Visible Plots";
            stateButtonTool39.OptionSetKey = "OverlaidSetMsMsSpectra";
            stateButtonTool39.SharedPropsInternal.Caption = "List mode";
            stateButtonTool40.OptionSetKey = "OverlaidSetMsMsSpectra";
            stateButtonTool40.SharedPropsInternal.Caption = "Overlaid mode";
            stateButtonTool41.OptionSetKey = "MouseToolsMsMsSpectra";
            stateButtonTool41.SharedPropsInternal.Caption = "Range Select Mouse Tool";
            stateButtonTool42.OptionSetKey = "MouseToolsMsMsSpectra";
            stateButtonTool42.SharedPropsInternal.Caption = "Annotation Mouse Tool";
            stateButtonTool43.OptionSetKey = "MouseToolsMsMsSpectra";
            stateButtonTool43.SharedPropsInternal.Caption = "Delta Mass Caliper Mouse Tool";
            comboBoxTool11.SharedPropsInternal.Caption = "Pane Count";
            valueListItem3.DataValue = "1";
            valueListItem3.DisplayText = "1";
            valueListItem4.DataValue = "2";
            valueListItem4.DisplayText = "2";
            valueListItem5.DataValue = "3";
            valueListItem5.DisplayText = "3";
            valueListItem6.DataValue = "4";
            valueListItem6.DisplayText = "4";
            valueListItem7.DataValue = "5";
            valueListItem7.DisplayText = "5";
            valueListItem8.DataValue = "6";
            valueListItem8.DisplayText = "6";
            valueListItem9.DataValue = "7";
            valueListItem9.DisplayText = "7";
            valueListItem10.DataValue = "8";
            valueListItem10.DisplayText = "8";
            valueListItem11.DataValue = "9";
            valueListItem11.DisplayText = "9";
            valueListItem12.DataValue = "10";
            valueListItem12.DisplayText = "10";
            valueList6.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem3,
            valueListItem4,
            valueListItem5,
            valueListItem6,
            valueListItem7,
            valueListItem8,
            valueListItem9,
            valueListItem10,
            valueListItem11,
            valueListItem12});
            comboBoxTool11.ValueList = valueList6;
            buttonTool74.SharedPropsInternal.Caption = "Delete Selected Annotations";
            buttonTool75.SharedPropsInternal.Caption = "Delete All Annotations";
            buttonTool76.SharedPropsInternal.Caption = "Annotation Properties";
            buttonTool77.SharedPropsInternal.Caption = "Select All Annotations";
            buttonTool78.SharedPropsInternal.Caption = "Select All Calipers";
            buttonTool79.SharedPropsInternal.Caption = "Delete Selected Calipers";
            buttonTool80.SharedPropsInternal.Caption = "Delete All Calipers";
            buttonTool81.SharedPropsInternal.Caption = "Caliper Properties";
            comboBoxTool12.SharedPropsInternal.Caption = "Caliper Measurement";
            comboBoxTool12.ValueList = valueList7;
            stateButtonTool44.SharedPropsInternal.Caption = "Autoscale Box Zoom";
            stateButtonTool45.SharedPropsInternal.Caption = "Linked Y-axis Mode";
            this.tbMgrMsMsSpectrumWindow.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool68,
            buttonTool69,
            buttonTool70,
            buttonTool71,
            buttonTool72,
            comboBoxTool10,
            buttonTool73,
            stateButtonTool39,
            stateButtonTool40,
            stateButtonTool41,
            stateButtonTool42,
            stateButtonTool43,
            comboBoxTool11,
            buttonTool74,
            buttonTool75,
            buttonTool76,
            buttonTool77,
            buttonTool78,
            buttonTool79,
            buttonTool80,
            buttonTool81,
            comboBoxTool12,
            stateButtonTool44,
            stateButtonTool45});
            this.tbMgrMsMsSpectrumWindow.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.MsMsSpectrumWindow_ToolClick);
            // 
            // _panelMsMsSpectrum_Toolbars_Dock_Area_Right
            // 
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(353, 28);
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Right.Name = "_panelMsMsSpectrum_Toolbars_Dock_Area_Right";
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 194);
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbMgrMsMsSpectrumWindow;
            // 
            // _panelMsMsSpectrum_Toolbars_Dock_Area_Top
            // 
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Top.Name = "_panelMsMsSpectrum_Toolbars_Dock_Area_Top";
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(353, 28);
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbMgrMsMsSpectrumWindow;
            // 
            // _panelMsMsSpectrum_Toolbars_Dock_Area_Bottom
            // 
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 222);
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Bottom.Name = "_panelMsMsSpectrum_Toolbars_Dock_Area_Bottom";
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(353, 0);
            this._panelMsMsSpectrum_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbMgrMsMsSpectrumWindow;
            // 
            // peakTableOnePanel
            // 
            this.peakTableOnePanel.BackColor = System.Drawing.SystemColors.Info;
            this.peakTableOnePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.peakTableOnePanel.Location = new System.Drawing.Point(0, 26);
            this.peakTableOnePanel.Name = "peakTableOnePanel";
            this.peakTableOnePanel.Size = new System.Drawing.Size(295, 69);
            this.peakTableOnePanel.TabIndex = 59;
            // 
            // peakTableTwoPanel
            // 
            this.peakTableTwoPanel.BackColor = System.Drawing.SystemColors.Info;
            this.peakTableTwoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.peakTableTwoPanel.Location = new System.Drawing.Point(0, 26);
            this.peakTableTwoPanel.Name = "peakTableTwoPanel";
            this.peakTableTwoPanel.Size = new System.Drawing.Size(295, 93);
            this.peakTableTwoPanel.TabIndex = 61;
            // 
            // sequenceViewerPanel
            // 
            this.sequenceViewerPanel.BackColor = System.Drawing.SystemColors.Info;
            this.sequenceViewerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sequenceViewerPanel.Location = new System.Drawing.Point(0, 26);
            this.sequenceViewerPanel.Name = "sequenceViewerPanel";
            this.sequenceViewerPanel.Size = new System.Drawing.Size(295, 235);
            this.sequenceViewerPanel.TabIndex = 63;
            // 
            // MainFormP1_Toolbars_Dock_Area_Left
            // 
            this.MainFormP1_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.MainFormP1_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this.MainFormP1_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this.MainFormP1_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MainFormP1_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 48);
            this.MainFormP1_Toolbars_Dock_Area_Left.Name = "MainFormP1_Toolbars_Dock_Area_Left";
            this.MainFormP1_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 624);
            this.MainFormP1_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbMgrMainWindow;
            // 
            // tbMgrMainWindow
            // 
            this.tbMgrMainWindow.DesignerFlags = 1;
            this.tbMgrMainWindow.DockWithinContainer = this;
            this.tbMgrMainWindow.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            this.tbMgrMainWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbMgrMainWindow.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbMgrMainWindow.ShowFullMenusDelay = 500;
            this.tbMgrMainWindow.ShowQuickCustomizeButton = false;
            this.tbMgrMainWindow.ShowShortcutsInToolTips = true;
            this.tbMgrMainWindow.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            MainMenuUltraToolbar.DockedColumn = 0;
            MainMenuUltraToolbar.DockedRow = 0;
            MainMenuUltraToolbar.IsMainMenuBar = true;
            MainMenuUltraToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool3,
            popupMenuTool4,
            popupMenuTool5,
            popupMenuTool6});
            MainMenuUltraToolbar.Text = "Agilent Mass Hunter Qualitative Comparison - Toolbar";
            MainToolbarUltraToolbar.DockedColumn = 0;
            MainToolbarUltraToolbar.DockedRow = 1;
            stateButtonTool46.InstanceProps.IsFirstInGroup = true;
            MainToolbarUltraToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool82,
            buttonTool83,
            stateButtonTool46,
            stateButtonTool47,
            stateButtonTool48,
            stateButtonTool49,
            stateButtonTool50,
            stateButtonTool51,
            stateButtonTool52});
            MainToolbarUltraToolbar.Text = "Agilent Mass Hunter Qualitative Comparison - Toolbar";
            this.tbMgrMainWindow.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            MainMenuUltraToolbar,
            MainToolbarUltraToolbar});
            this.tbMgrMainWindow.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            popupMenuTool7.SharedPropsInternal.Caption = "&File";
            buttonTool84.InstanceProps.IsFirstInGroup = true;
            popupMenuTool7.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool84});
            popupMenuTool8.SharedPropsInternal.Caption = "&Edit";
            buttonTool85.InstanceProps.IsFirstInGroup = true;
            popupMenuTool8.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool85});
            popupMenuTool9.SharedPropsInternal.Caption = "&View";
            popupMenuTool9.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool53,
            stateButtonTool54,
            stateButtonTool55,
            stateButtonTool56,
            stateButtonTool57,
            stateButtonTool58,
            stateButtonTool59});
            popupMenuTool10.SharedPropsInternal.Caption = "&Help";
            buttonTool89.InstanceProps.IsFirstInGroup = true;
            buttonTool90.InstanceProps.IsFirstInGroup = true;
            popupMenuTool10.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool86,
            buttonTool87,
            buttonTool88,
            buttonTool89,
            buttonTool90});
            buttonTool91.SharedPropsInternal.Caption = "E&xit";
            buttonTool92.SharedPropsInternal.Caption = "&Copy to Clipboard";
            buttonTool92.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            stateButtonTool60.SharedPropsInternal.Caption = "&Chromatogram Compare Results";
            stateButtonTool61.SharedPropsInternal.Caption = "MS &Spectrum Compare Results";
            stateButtonTool62.SharedPropsInternal.Caption = "&Compound Compare List";
            buttonTool93.SharedPropsInternal.Caption = "&Contents...";
            buttonTool93.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F1;
            buttonTool94.SharedPropsInternal.Caption = "&Index...";
            buttonTool95.SharedPropsInternal.Caption = "&About...";
            buttonTool96.SharedPropsInternal.Caption = "&Dump Memory Log";
            popupMenuTool11.SharedPropsInternal.Caption = "ChromatogramResultsPopupMenuTool";
            popupMenuTool11.SharedPropsInternal.CustomizerCaption = "ChromatogramResultsPopupMenuTool";
            popupMenuTool11.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool97});
            popupMenuTool12.SharedPropsInternal.Caption = "CompoundListPopupMenuTool";
            popupMenuTool12.SharedPropsInternal.CustomizerCaption = "CompoundListPopupMenuTool";
            popupMenuTool12.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool98,
            buttonTool99});
            buttonTool100.SharedPropsInternal.Caption = "Search";
            buttonTool100.SharedPropsInternal.CustomizerCaption = "Help Search";
            stateButtonTool63.SharedPropsInternal.Caption = "Sequence Compare Coverage Map";
            stateButtonTool64.SharedPropsInternal.Caption = "MS/MS Spectrum Compare Results";
            stateButtonTool65.SharedPropsInternal.Caption = "Reference MS Spectrum Peak List";
            stateButtonTool66.SharedPropsInternal.Caption = "Sample MS Spectrum Peak List ";
            buttonTool101.SharedPropsInternal.Caption = "Previous";
            buttonTool102.SharedPropsInternal.Caption = "Next";
            buttonTool103.SharedPropsInternal.Caption = "Add Image Annotation";
            buttonTool104.SharedPropsInternal.Caption = "Add Text Annotation";
            buttonTool105.SharedPropsInternal.Caption = "Select All Annotations";
            buttonTool106.SharedPropsInternal.Caption = "Delete Selected Annotation";
            buttonTool107.SharedPropsInternal.Caption = "Delete All Annotations";
            buttonTool108.SharedPropsInternal.Caption = "Annotation Properties";
            popupMenuTool13.SharedPropsInternal.Caption = "AnnotationPopupMenuTool";
            buttonTool111.InstanceProps.IsFirstInGroup = true;
            buttonTool114.InstanceProps.IsFirstInGroup = true;
            popupMenuTool13.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool109,
            buttonTool110,
            buttonTool111,
            buttonTool112,
            buttonTool113,
            buttonTool114});
            buttonTool115.SharedPropsInternal.Caption = "Select All Calipers";
            buttonTool116.SharedPropsInternal.Caption = "Delete Selected Caliper";
            buttonTool117.SharedPropsInternal.Caption = "Delete All Calipers";
            buttonTool118.SharedPropsInternal.Caption = "Caliper Properties";
            popupMenuTool14.SharedPropsInternal.Caption = "CaliperPopupMenuTool";
            buttonTool122.InstanceProps.IsFirstInGroup = true;
            popupMenuTool14.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool119,
            buttonTool120,
            buttonTool121,
            buttonTool122});
            buttonTool123.SharedPropsInternal.Caption = "Add/Remove Columns...";
            buttonTool123.SharedPropsInternal.CustomizerCaption = "Add/Remove Columns";
            buttonTool124.SharedPropsInternal.Caption = "Remove All Filters";
            buttonTool124.SharedPropsInternal.CustomizerCaption = "Remove All Filters";
            this.tbMgrMainWindow.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool7,
            popupMenuTool8,
            popupMenuTool9,
            popupMenuTool10,
            buttonTool91,
            buttonTool92,
            stateButtonTool60,
            stateButtonTool61,
            stateButtonTool62,
            buttonTool93,
            buttonTool94,
            buttonTool95,
            buttonTool96,
            popupMenuTool11,
            popupMenuTool12,
            buttonTool100,
            stateButtonTool63,
            stateButtonTool64,
            stateButtonTool65,
            stateButtonTool66,
            buttonTool101,
            buttonTool102,
            buttonTool103,
            buttonTool104,
            buttonTool105,
            buttonTool106,
            buttonTool107,
            buttonTool108,
            popupMenuTool13,
            buttonTool115,
            buttonTool116,
            buttonTool117,
            buttonTool118,
            popupMenuTool14,
            buttonTool123,
            buttonTool124});
            this.tbMgrMainWindow.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.MainWindow_ToolClick);
            // 
            // MainFormP1_Toolbars_Dock_Area_Right
            // 
            this.MainFormP1_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.MainFormP1_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this.MainFormP1_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this.MainFormP1_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MainFormP1_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(908, 48);
            this.MainFormP1_Toolbars_Dock_Area_Right.Name = "MainFormP1_Toolbars_Dock_Area_Right";
            this.MainFormP1_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 624);
            this.MainFormP1_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbMgrMainWindow;
            // 
            // MainFormP1_Toolbars_Dock_Area_Top
            // 
            this.MainFormP1_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.MainFormP1_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this.MainFormP1_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this.MainFormP1_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MainFormP1_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this.MainFormP1_Toolbars_Dock_Area_Top.Name = "MainFormP1_Toolbars_Dock_Area_Top";
            this.MainFormP1_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(908, 48);
            this.MainFormP1_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbMgrMainWindow;
            // 
            // MainFormP1_Toolbars_Dock_Area_Bottom
            // 
            this.MainFormP1_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.MainFormP1_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this.MainFormP1_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this.MainFormP1_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MainFormP1_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 672);
            this.MainFormP1_Toolbars_Dock_Area_Bottom.Name = "MainFormP1_Toolbars_Dock_Area_Bottom";
            this.MainFormP1_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(908, 0);
            this.MainFormP1_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbMgrMainWindow;
            // 
            // ultraDockManager1
            // 
            this.ultraDockManager1.CompressUnpinnedTabs = false;
            this.ultraDockManager1.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.DefaultPaneSettings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.DefaultPaneSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.DefaultPaneSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.DefaultPaneSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.DefaultPaneSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.DefaultPaneSettings.AllowDragging = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.DefaultPaneSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.DefaultPaneSettings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDockManager1.DefaultPaneSettings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDockManager1.DefaultPaneSettings.AllowResize = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.DefaultPaneSettings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.ToggleDockedState;
            dockAreaPane1.DockedBefore = new System.Guid("82cfa6b8-dcfa-48de-bded-a61c180547ae");
            dockAreaPane1.FloatingLocation = new System.Drawing.Point(1592, 790);
            dockableControlPane1.Control = this.panelCompoundTable;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(505, 371, 200, 100);
            dockableControlPane1.Size = new System.Drawing.Size(100, 98);
            dockableControlPane1.Text = "Compound List";
            dockableControlPane1.TextTab = "Compound List";
            dockableControlPane1.ToolTipCaption = "Compound List";
            dockableControlPane1.ToolTipTab = "Compound List";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(908, 134);
            dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockAreaPane2.DockedBefore = new System.Guid("4a8bb5ad-6928-4c74-926a-97666fe9ebff");
            dockAreaPane2.FloatingLocation = new System.Drawing.Point(1860, 353);
            dockableControlPane2.Control = this.panelChromatogram;
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(42, 42, 200, 100);
            dockableControlPane2.Size = new System.Drawing.Size(62, 100);
            dockableControlPane2.Text = "Chromatogram";
            dockableControlPane2.TextTab = "Chromatogram";
            dockableControlPane2.ToolTipCaption = "Chromatogram";
            dockableControlPane2.ToolTipTab = "Chromatogram";
            dockableControlPane3.Control = this.panelSpectrum;
            dockableControlPane3.OriginalControlBounds = new System.Drawing.Rectangle(415, 47, 200, 100);
            dockableControlPane3.Size = new System.Drawing.Size(51, 83);
            dockableControlPane3.Text = "Spectrum";
            dockableControlPane3.TextTab = "Spectrum";
            dockableControlPane3.ToolTipCaption = "Spectrum";
            dockableControlPane3.ToolTipTab = "Spectrum";
            dockableControlPane4.Control = this.panelMsMsSpectrum;
            dockableControlPane4.OriginalControlBounds = new System.Drawing.Rectangle(682, 314, 200, 100);
            dockableControlPane4.Size = new System.Drawing.Size(100, 89);
            dockableControlPane4.Text = "MsMs Spectrum";
            dockableControlPane4.TextTab = "MsMs Spectrum";
            dockableControlPane4.ToolTipCaption = "MsMs Spectrum";
            dockableControlPane4.ToolTipTab = "MsMs Spectrum";
            dockableGroupPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane3,
            dockableControlPane4});
            dockableGroupPane1.SelectedTabIndex = 1;
            dockableGroupPane1.Size = new System.Drawing.Size(88, 100);
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2,
            dockableGroupPane1});
            dockAreaPane2.SelectedTabIndex = 1;
            dockAreaPane2.Size = new System.Drawing.Size(608, 485);
            dockAreaPane3.DockedBefore = new System.Guid("b07cbbd5-2c19-4003-aaa2-db4294ab1c57");
            dockAreaPane3.FloatingLocation = new System.Drawing.Point(1592, 790);
            dockAreaPane3.Size = new System.Drawing.Size(200, 624);
            dockAreaPane4.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockAreaPane4.DockedBefore = new System.Guid("d201d784-9c90-4784-b756-c50e31750267");
            dockAreaPane4.FloatingLocation = new System.Drawing.Point(35, 354);
            dockAreaPane4.Size = new System.Drawing.Size(200, 624);
            dockAreaPane5.DockedBefore = new System.Guid("66a1b34e-06b4-462f-a20c-802419be466e");
            dockableControlPane5.Control = this.peakTableOnePanel;
            dockableControlPane5.OriginalControlBounds = new System.Drawing.Rectangle(566, 102, 200, 100);
            dockableControlPane5.Size = new System.Drawing.Size(100, 100);
            dockableControlPane5.Text = "Peak List One";
            dockAreaPane5.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane5});
            dockAreaPane5.Size = new System.Drawing.Size(295, 95);
            dockAreaPane6.DockedBefore = new System.Guid("7392e0f9-b169-4e7c-b1da-4bb529b2c6cc");
            dockableControlPane6.Control = this.peakTableTwoPanel;
            dockableControlPane6.OriginalControlBounds = new System.Drawing.Rectangle(724, 133, 102, 100);
            dockableControlPane6.Size = new System.Drawing.Size(100, 100);
            dockableControlPane6.Text = "Peak List Two";
            dockAreaPane6.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane6});
            dockAreaPane6.Size = new System.Drawing.Size(295, 119);
            dockAreaPane7.DockedBefore = new System.Guid("00c50d1c-5248-45b7-8c6b-26c53832dcf5");
            dockableControlPane7.Control = this.sequenceViewerPanel;
            dockableControlPane7.OriginalControlBounds = new System.Drawing.Rectangle(741, 191, 97, 100);
            dockableControlPane7.Size = new System.Drawing.Size(100, 100);
            dockableControlPane7.Text = "Sequence Viewer";
            dockAreaPane7.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane7});
            dockAreaPane7.Size = new System.Drawing.Size(295, 261);
            dockAreaPane7.UnfilledSize = new System.Drawing.Size(354, 60);
            dockAreaPane8.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockAreaPane8.DockedBefore = new System.Guid("af90c292-dba8-4cb5-bc35-95b8af293eac");
            dockAreaPane8.FloatingLocation = new System.Drawing.Point(569, 330);
            dockAreaPane8.Size = new System.Drawing.Size(98, 581);
            dockAreaPane9.FloatingLocation = new System.Drawing.Point(533, 509);
            dockAreaPane9.Size = new System.Drawing.Size(354, 201);
            dockAreaPane9.UnfilledSize = new System.Drawing.Size(100, 122);
            this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2,
            dockAreaPane3,
            dockAreaPane4,
            dockAreaPane5,
            dockAreaPane6,
            dockAreaPane7,
            dockAreaPane8,
            dockAreaPane9});
            this.ultraDockManager1.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWithIndicators;
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ultraDockManager1.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.ultraDockManager1.ShowPinButton = false;
            this.ultraDockManager1.ShowUnpinnedTabAreas = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.Office2003;
            // 
            // MainFormP1UnpinnedTabAreaLeft
            // 
            this.MainFormP1UnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.MainFormP1UnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainFormP1UnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 48);
            this.MainFormP1UnpinnedTabAreaLeft.Name = "MainFormP1UnpinnedTabAreaLeft";
            this.MainFormP1UnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
            this.MainFormP1UnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 624);
            this.MainFormP1UnpinnedTabAreaLeft.TabIndex = 36;
            // 
            // MainFormP1UnpinnedTabAreaRight
            // 
            this.MainFormP1UnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.MainFormP1UnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainFormP1UnpinnedTabAreaRight.Location = new System.Drawing.Point(908, 48);
            this.MainFormP1UnpinnedTabAreaRight.Name = "MainFormP1UnpinnedTabAreaRight";
            this.MainFormP1UnpinnedTabAreaRight.Owner = this.ultraDockManager1;
            this.MainFormP1UnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 624);
            this.MainFormP1UnpinnedTabAreaRight.TabIndex = 37;
            // 
            // MainFormP1UnpinnedTabAreaTop
            // 
            this.MainFormP1UnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.MainFormP1UnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainFormP1UnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 48);
            this.MainFormP1UnpinnedTabAreaTop.Name = "MainFormP1UnpinnedTabAreaTop";
            this.MainFormP1UnpinnedTabAreaTop.Owner = this.ultraDockManager1;
            this.MainFormP1UnpinnedTabAreaTop.Size = new System.Drawing.Size(908, 0);
            this.MainFormP1UnpinnedTabAreaTop.TabIndex = 38;
            // 
            // MainFormP1UnpinnedTabAreaBottom
            // 
            this.MainFormP1UnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.MainFormP1UnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainFormP1UnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 672);
            this.MainFormP1UnpinnedTabAreaBottom.Name = "MainFormP1UnpinnedTabAreaBottom";
            this.MainFormP1UnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
            this.MainFormP1UnpinnedTabAreaBottom.Size = new System.Drawing.Size(908, 0);
            this.MainFormP1UnpinnedTabAreaBottom.TabIndex = 39;
            // 
            // MainFormP1AutoHideControl
            // 
            this.MainFormP1AutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainFormP1AutoHideControl.Location = new System.Drawing.Point(0, 0);
            this.MainFormP1AutoHideControl.Name = "MainFormP1AutoHideControl";
            this.MainFormP1AutoHideControl.Owner = this.ultraDockManager1;
            this.MainFormP1AutoHideControl.Size = new System.Drawing.Size(0, 0);
            this.MainFormP1AutoHideControl.TabIndex = 40;
            // 
            // dockableWindow3
            // 
            this.dockableWindow3.Controls.Add(this.panelCompoundTable);
            this.dockableWindow3.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow3.Name = "dockableWindow3";
            this.dockableWindow3.Owner = this.ultraDockManager1;
            this.dockableWindow3.Size = new System.Drawing.Size(908, 134);
            this.dockableWindow3.TabIndex = 76;
            // 
            // dockableWindow5
            // 
            this.dockableWindow5.Controls.Add(this.panelChromatogram);
            this.dockableWindow5.Location = new System.Drawing.Point(0, 0);
            this.dockableWindow5.Name = "dockableWindow5";
            this.dockableWindow5.Owner = this.ultraDockManager1;
            this.dockableWindow5.Size = new System.Drawing.Size(250, 485);
            this.dockableWindow5.TabIndex = 77;
            // 
            // windowDockingArea2
            // 
            this.windowDockingArea2.Controls.Add(this.dockableWindow3);
            this.windowDockingArea2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea2.Location = new System.Drawing.Point(0, 533);
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.ultraDockManager1;
            this.windowDockingArea2.Size = new System.Drawing.Size(908, 139);
            this.windowDockingArea2.TabIndex = 52;
            // 
            // windowDockingArea3
            // 
            this.windowDockingArea3.Controls.Add(this.dockableWindow5);
            this.windowDockingArea3.Controls.Add(this.dockableWindow7);
            this.windowDockingArea3.Controls.Add(this.dockableWindow6);
            this.windowDockingArea3.Dock = System.Windows.Forms.DockStyle.Left;
            this.windowDockingArea3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea3.Location = new System.Drawing.Point(0, 48);
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.ultraDockManager1;
            this.windowDockingArea3.Size = new System.Drawing.Size(613, 485);
            this.windowDockingArea3.TabIndex = 54;
            // 
            // dockableWindow7
            // 
            this.dockableWindow7.Controls.Add(this.panelSpectrum);
            this.dockableWindow7.Location = new System.Drawing.Point(255, 0);
            this.dockableWindow7.Name = "dockableWindow7";
            this.dockableWindow7.Owner = this.ultraDockManager1;
            this.dockableWindow7.Size = new System.Drawing.Size(353, 232);
            this.dockableWindow7.TabIndex = 78;
            // 
            // dockableWindow6
            // 
            this.dockableWindow6.Controls.Add(this.panelMsMsSpectrum);
            this.dockableWindow6.Location = new System.Drawing.Point(255, 237);
            this.dockableWindow6.Name = "dockableWindow6";
            this.dockableWindow6.Owner = this.ultraDockManager1;
            this.dockableWindow6.Size = new System.Drawing.Size(353, 248);
            this.dockableWindow6.TabIndex = 79;
            // 
            // windowDockingArea7
            // 
            this.windowDockingArea7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea7.Location = new System.Drawing.Point(4, 4);
            this.windowDockingArea7.Name = "windowDockingArea7";
            this.windowDockingArea7.Owner = this.ultraDockManager1;
            this.windowDockingArea7.Size = new System.Drawing.Size(200, 624);
            this.windowDockingArea7.TabIndex = 0;
            // 
            // windowDockingArea4
            // 
            this.windowDockingArea4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea4.Location = new System.Drawing.Point(4, 4);
            this.windowDockingArea4.Name = "windowDockingArea4";
            this.windowDockingArea4.Owner = this.ultraDockManager1;
            this.windowDockingArea4.Size = new System.Drawing.Size(200, 624);
            this.windowDockingArea4.TabIndex = 0;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Top;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea1.Location = new System.Drawing.Point(613, 48);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManager1;
            this.windowDockingArea1.Size = new System.Drawing.Size(295, 100);
            this.windowDockingArea1.TabIndex = 69;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.peakTableOnePanel);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 0);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManager1;
            this.dockableWindow1.Size = new System.Drawing.Size(295, 95);
            this.dockableWindow1.TabIndex = 80;
            // 
            // windowDockingArea6
            // 
            this.windowDockingArea6.Controls.Add(this.dockableWindow2);
            this.windowDockingArea6.Dock = System.Windows.Forms.DockStyle.Top;
            this.windowDockingArea6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea6.Location = new System.Drawing.Point(613, 148);
            this.windowDockingArea6.Name = "windowDockingArea6";
            this.windowDockingArea6.Owner = this.ultraDockManager1;
            this.windowDockingArea6.Size = new System.Drawing.Size(295, 124);
            this.windowDockingArea6.TabIndex = 70;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.peakTableTwoPanel);
            this.dockableWindow2.Location = new System.Drawing.Point(0, 0);
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.ultraDockManager1;
            this.dockableWindow2.Size = new System.Drawing.Size(295, 119);
            this.dockableWindow2.TabIndex = 81;
            // 
            // windowDockingArea8
            // 
            this.windowDockingArea8.Controls.Add(this.dockableWindow4);
            this.windowDockingArea8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea8.Location = new System.Drawing.Point(613, 272);
            this.windowDockingArea8.Name = "windowDockingArea8";
            this.windowDockingArea8.Owner = this.ultraDockManager1;
            this.windowDockingArea8.Size = new System.Drawing.Size(295, 261);
            this.windowDockingArea8.TabIndex = 71;
            // 
            // dockableWindow4
            // 
            this.dockableWindow4.Controls.Add(this.sequenceViewerPanel);
            this.dockableWindow4.Location = new System.Drawing.Point(0, 0);
            this.dockableWindow4.Name = "dockableWindow4";
            this.dockableWindow4.Owner = this.ultraDockManager1;
            this.dockableWindow4.Size = new System.Drawing.Size(295, 261);
            this.dockableWindow4.TabIndex = 82;
            // 
            // windowDockingArea9
            // 
            this.windowDockingArea9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea9.Location = new System.Drawing.Point(4, 4);
            this.windowDockingArea9.Name = "windowDockingArea9";
            this.windowDockingArea9.Owner = this.ultraDockManager1;
            this.windowDockingArea9.Size = new System.Drawing.Size(98, 581);
            this.windowDockingArea9.TabIndex = 0;
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            // 
            // windowDockingArea10
            // 
            this.windowDockingArea10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea10.Location = new System.Drawing.Point(4, 4);
            this.windowDockingArea10.Name = "windowDockingArea10";
            this.windowDockingArea10.Owner = this.ultraDockManager1;
            this.windowDockingArea10.Size = new System.Drawing.Size(354, 201);
            this.windowDockingArea10.TabIndex = 0;
            // 
            // MainFormP1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 672);
            this.Controls.Add(this.MainFormP1AutoHideControl);
            this.Controls.Add(this.windowDockingArea8);
            this.Controls.Add(this.windowDockingArea6);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this.windowDockingArea3);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this.MainFormP1UnpinnedTabAreaTop);
            this.Controls.Add(this.MainFormP1UnpinnedTabAreaBottom);
            this.Controls.Add(this.MainFormP1UnpinnedTabAreaLeft);
            this.Controls.Add(this.MainFormP1UnpinnedTabAreaRight);
            this.Controls.Add(this.MainFormP1_Toolbars_Dock_Area_Left);
            this.Controls.Add(this.MainFormP1_Toolbars_Dock_Area_Right);
            this.Controls.Add(this.MainFormP1_Toolbars_Dock_Area_Top);
            this.Controls.Add(this.MainFormP1_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainFormP1";
            this.Text = "Agilent MassHunter Application";
            this.Load += new System.EventHandler(this.MainFormP1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormP1_FormClosing);
			this.panelCompoundTable.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbMgrCompoundWindow)).EndInit();
			this.panelChromatogram.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbMgrChromatogramWindow)).EndInit();
			this.panelSpectrum.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbMgrSpectrumWindow)).EndInit();
			this.panelMsMsSpectrum.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbMgrMsMsSpectrumWindow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbMgrMainWindow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
			this.dockableWindow3.ResumeLayout(false);
			this.dockableWindow5.ResumeLayout(false);
			this.windowDockingArea2.ResumeLayout(false);
			this.windowDockingArea3.ResumeLayout(false);
			this.dockableWindow7.ResumeLayout(false);
			this.dockableWindow6.ResumeLayout(false);
			this.windowDockingArea1.ResumeLayout(false);
			this.dockableWindow1.ResumeLayout(false);
			this.windowDockingArea6.ResumeLayout(false);
			this.dockableWindow2.ResumeLayout(false);
			this.windowDockingArea8.ResumeLayout(false);
			this.dockableWindow4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

    }
}
