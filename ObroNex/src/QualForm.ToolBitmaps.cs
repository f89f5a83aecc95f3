namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Reflection;
    using System.Resources;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Collections.Generic;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinToolbars;
    using Agilent.MassSpectrometry.DataAnalysis.Core;

    internal partial class QualForm : Form
    {
        private void LoadAllBitmaps()
        {
            List<Assembly> assemblyCacheCollection = new List<Assembly>();
            List<ResourceManager> resourceManagerCacheCollection = new List<ResourceManager>();
            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["MS Actuals State"], "ActualsTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Anchor Chrom"], "Anchor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Anchor Spectrum"], "Anchor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Chromatogram Results State"], "CHROMATOGRAM");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Copy to Clipboard"], "COPY");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Navigator View"], "ClassicView");
                ultraToolbarsManager1.Tools["Navigator View"].SharedProps.Caption = Properties.Resources.resrc_ClassicView;
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Compound Details Navigation"], "CompoundDetailsView");
                ultraToolbarsManager1.Tools["Compound Details Navigation"].SharedProps.Caption = Properties.Resources.resrc_CompoundDetailsView;
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Compound Chromatogram Result State"], "CompoundChromatogram");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Compound MS Spectrum Result State"], "CompoundMSSpectrum");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Compound MSMS Spectrum Result State"], "CompoundMSSpectrum");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Over All Chromatogram Result State"], "CHROMATOGRAM");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Copy to User Spectra"], "CopySpectra");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Show Highlighted"], "Check");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Show Only Highlighted"], "CheckOnly");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Hide All Except Highlighted"], "CheckOnly");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Show All Items"], "CheckAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Close Analysis"], "CloseData");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Compound List State"], "CompoundTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Data Navigator State"], "DataNavigator");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Spectrum Id State"], "IdTableSpectrum");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Hide Empty Columns"], "HideEmptyColumns");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Delete"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Delete Mass Formula"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Delete Peak"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Delete Deconvoluted Peak"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Clear Find Results"], "ClearFindResults");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Clear Chromatogram Results"], "ClearChromResults");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Clear Chromatogram Results Inclusive Popup"], "ClearChromResults");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Clear Spectrum Results"], "ClearSpectraResults");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["MSMS Details State"], "EmpiricalDetailsTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Assign Color Definition"], "FillColor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Assign Color Definition Difference Mirror"], "FillColor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Assign Color Definition Mirror Top"], "FillColor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Assign Color Definition Mirror Bottom"], "FillColor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Find by Auto MSMS"], "FindAuto");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Find by Formula"], "FindFormula");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Find Mass Hunter"], "FindMFE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Find Manual MSMS"], "FindTarget");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Find by Auto MSMS Range Popup"], "FindAuto");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Find by Formula Range Popup"], "FindFormula");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Find Mass Hunter Range Popup"], "FindMFE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Find Manual MSMS Range Popup"], "FindTarget");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Delete Selected Annotation"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Delete All Annotations"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Delete Selected Caliper"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Delete All Calipers"], "DELETE");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Help Contents"], "HelpContents");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Integration Peak List State"], "IntegrationTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Navigate by Association"], "LinkedNavigation");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Save Method"], "METHODSAVE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Application Settings State"], "MethodEditor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Method Explorer State"], "MethodExplorer");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Open Analysis"], "OPEN");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Reload Analysis"], "Reload");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Open Method"], "OpenMethodFromExistingFile");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Print"], "PRINT");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Print Analysis Report"], "PRINT");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Print Compound Report"], "PRINT");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Print All Items"], "PRINT");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Print All Rows"], "PRINT");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Run Settings"], "RUN");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Redo"], "Redo");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Redo Container"], "Redo");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Reset Settings"], "Restore");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Recalibrate Clear"], "Restore");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Save Analysis"], "SAVE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Save Settings"], "METHODSAVE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Spectrum Results State"], "SPECTRUM");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Difference Results State"], "Difference");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Sample Information State"], "SampleTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Spectrum Peak List One State"], "PeakTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Spectrum Peak List Two State"], "PeakTable2");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Spectrum View State"], "SpectrumPreview");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Next Top Plot"], "TopPlotNext");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Prev Top Plot"], "TopPlotPrevious");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Undo"], "Undo");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Undo Container"], "Undo");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Unzoom"], "ZoomOut");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Digest Table State"], "DigestList");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Heatmap State"], "Heatmap");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Compound Id State"], "IdTableCompound");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Deconvolution Results State"], "SpectrumDeconvolute");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Deconvolution Mirror Results State"], "MirrorMode");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Sequence Editor State"], "SequenceEditor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Sequence Viewer State"], "SequenceViewer");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["Structure Viewer State"], "MolecularStructure");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraToolbarsManager1.Tools["UV Results State"], "SpectrumUV");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Anchor Chrom - chrom"], "Anchor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Anchor Spectrum - Spectra"], "Anchor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Unzoom - chrom"], "ZoomOut");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Unzoom - Spectra"], "ZoomOut");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Unzoom - UV"], "ZoomOut");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Unzoom - Decon"], "ZoomOut");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconMirrorToolbarMgr.Tools["Unzoom - DeconMirror"], "ZoomOut");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Unzoom - View"], "ZoomOut");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Unzoom - Difference"], "ZoomOut");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Display Properties - Chrom"], "DisplayProperties");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Display Properties - Spectra"], "DisplayProperties");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Display Properties - View"], "DisplayProperties");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Manual Peak Change Mouse Tool - Decon"], "MANUALINTEGRATION");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Display Properties - UV"], "DisplayProperties");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Display Properties - Decon"], "DisplayProperties");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Autoscale X - Chrom"], "AUTOSCALEX");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Autoscale X and Y - Chrom"], "AUTOSCALEXY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Autoscale Y - Chrom"], "AUTOSCALEY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Autoscale Box Zoom - Chrom"], "AUTOSCALE_BoxZoom");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Linked Y-axis Mode - Chrom"], "LinkedYAxis");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Autoscale X - Spectra"], "AUTOSCALEX");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Autoscale X and Y - Spectra"], "AUTOSCALEXY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Autoscale Y - Spectra"], "AUTOSCALEY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Autoscale Box Zoom - Spectra"], "AUTOSCALE_BoxZoom");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Linked Y-axis Mode - Spectra"], "LinkedYAxis");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Autoscale X - View"], "AUTOSCALEX");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Autoscale X and Y - View"], "AUTOSCALEXY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Autoscale Y - View"], "AUTOSCALEY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Autoscale Box Zoom - View"], "AUTOSCALE_BoxZoom");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Linked Y-axis Mode - View"], "LinkedYAxis");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Autoscale X - UV"], "AUTOSCALEX");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Autoscale X and Y - UV"], "AUTOSCALEXY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Autoscale Y - UV"], "AUTOSCALEY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Autoscale Box Zoom - UV"], "AUTOSCALE_BoxZoom");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Linked Y-axis Mode - UV"], "LinkedYAxis");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Autoscale X - Decon"], "AUTOSCALEX");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Autoscale X and Y - Decon"], "AUTOSCALEXY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Autoscale Y - Decon"], "AUTOSCALEY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Autoscale Box Zoom - Decon"], "AUTOSCALE_BoxZoom");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Linked Y-axis Mode - Decon"], "LinkedYAxis");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Autoscale X - Difference"], "AUTOSCALEX");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Autoscale X and Y - Difference"], "AUTOSCALEXY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Autoscale Y - Difference"], "AUTOSCALEY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Autoscale Box Zoom - Difference"], "AUTOSCALE_BoxZoom");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Linked Y-axis Mode - Difference"], "LinkedYAxis");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconMirrorToolbarMgr.Tools["Autoscale X - DeconMirror"], "AUTOSCALEX");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconMirrorToolbarMgr.Tools["Autoscale X and Y - DeconMirror"], "AUTOSCALEXY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconMirrorToolbarMgr.Tools["Autoscale Y - DeconMirror"], "AUTOSCALEY");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconMirrorToolbarMgr.Tools["Autoscale Box Zoom - DeconMirror"], "AUTOSCALE_BoxZoom");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Next Plot Chrom"], "TopPlotNext");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Prev Plot Chrom"], "TopPlotPrevious");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Next Plot - Spectra"], "TopPlotNext");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Prev Plot - Spectra"], "TopPlotPrevious");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Next Plot - View"], "TopPlotNext");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Prev Plot - View"], "TopPlotPrevious");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Next Plot - UV"], "TopPlotNext");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Prev Plot - UV"], "TopPlotPrevious");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Next Plot - Decon"], "TopPlotNext");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Prev Plot - Decon"], "TopPlotPrevious");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Copy to User Spectra - View"], "CopySpectra");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["List mode - Chrom"], "ListMode");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Overlaid mode - Chrom"], "OverlaidMode");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["List mode - Spectra"], "ListMode");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Overlaid mode - Spectra"], "OverlaidMode");
                
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["List mode - View"], "ListMode");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Overlaid mode - View"], "OverlaidMode");
                
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["List Mode - UV"], "ListMode");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Overlaid Mode - UV"], "OverlaidMode");
                
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["List mode - Decon"], "ListMode");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Overlaid mode - Decon"], "OverlaidMode");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Mirror Plot - Decon"], "MirrorMode");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconMirrorToolbarMgr.Tools["Difference - DeconMirror"], "MirrorDifference");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconMirrorToolbarMgr.Tools["Invert Plots - DeconMirror"], "TopPlotNext");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconMirrorToolbarMgr.Tools["Offset Plots - DeconMirror"], "OffsetMirrorMode");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Manual Integration Mouse Tool - Chrom"], "MANUALINTEGRATION");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Peak Select Mouse Tool - Chrom"], "PeakSelect");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Range Select Mouse Tool - Chrom"], "RangeSelect");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Walk Chromatogram Mouse Tool - Chrom"], "WalkChromatogram");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Annotation Mouse Tool - Chrom"], "AnnotationChrom");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Range Select Mouse Tool - Spectra"], "RangeSelect");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Annotation Mouse Tool - Spectra"], "AnnotationSpectrum");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Delta Mass Caliper Mouse Tool - Spectra"], "DeltaMassCaliper");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Range Select Mouse Tool - UV"], "RangeSelect");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Annotation Mouse Tool - UV"], "AnnotationUV");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Range Select Mouse Tool - Decon"], "RangeSelect");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Annotation Mouse Tool - Decon"], "AnnotationSpectrum");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Delta Mass Caliper Mouse Tool - Decon"], "DeltaMassCaliper");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Range Select Mouse Tool - Difference"], "RangeSelect");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Annotation Mouse Tool - Difference"], "AnnotationSpectrum");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Delta Mass Caliper Mouse Tool - Difference"], "DeltaMassCaliper");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, recalibrationToolbarMgr.Tools["Apply"], "RecalibApply");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, recalibrationToolbarMgr.Tools["CalcApply"], "RecalibCalc");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, recalibrationToolbarMgr.Tools["Save To Analysis"], "RecalibSaveData");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, recalibrationToolbarMgr.Tools["Save To Spectra"], "RecalibSaveSpectra");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, recalibrationToolbarMgr.Tools["Clear Calibration - Recalib"], "Restore");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Scale All - Chrom"], "ScaleAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Scale Each - Chrom"], "ScaleEach");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Scale Each within X Range - Chrom"], "ScaleEachX");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Scale Off - Chrom"], "ScaleOff");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Scale All - Spectra"], "ScaleAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Scale Each - Spectra"], "ScaleEach");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Scale Each within X Range - Spectra"], "ScaleEachX");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Scale Off - Spectra"], "ScaleOff");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Show Isotope Patterns - Spectra"], "IsotopePattern");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Scale All - Decon"], "ScaleAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Scale Each - Decon"], "ScaleEach");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Scale Each within X Range - Decon"], "ScaleEachX");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Scale Off - Decon"], "ScaleOff");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Print Visible Plots - Chrom"], "PRINT");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Print Visible Plots - Spectra"], "PRINT");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, viewToolbarMgr.Tools["Print Visible Plots - View"], "PRINT");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Print Visible Plots - UV"], "PRINT");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Print Visible Plots - Decon"], "PRINT");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconMirrorToolbarMgr.Tools["Print Visible Plots - DeconMirror"], "PRINT");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, settingsEditorToolbarMgr.Tools["Save Settings - Settings"], "METHODSAVE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, settingsEditorToolbarMgr.Tools["Run Settings - Settings"], "RUN");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, settingsEditorToolbarMgr.Tools["Reset Settings - Settings"], "Restore");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, settingsEditorToolbarMgr.Tools["Open Settings - Settings"], "OpenMethodFromExistingFile");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, settingsEditorToolbarMgr.Tools["Undo Container Settings - Settings"], "Undo");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, settingsEditorToolbarMgr.Tools["Redo Container Settings - Settings"], "Redo");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, settingsEditorToolbarMgr.Tools["Run Operations Settings - Settings"], "RUN");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, formulaCalculatorToolbarMgr.Tools["Run - FormulaCalc"], "RUN");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, massCalculatorToolbarMgr.Tools["Run - MassCalc"], "RUN");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Select All Annotations - Chrom"], "AnnotationChrom_SelectAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Delete Selected Annotations - Chrom"], "AnnotationChrom_Delete");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Annotation Properties - Chrom"], "Annotation_Properties");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, chromToolbarMgr.Tools["Delete All Annotations - Chrom"], "DELETE");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Select All Annotations - Spectra"], "AnnotationSpectrum_SelectAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Delete Selected Annotations - Spectra"], "AnnotationSpectrum_Delete");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Delete All Annotations - Spectra"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Annotation Properties - Spectra"], "Annotation_Properties");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Select All Calipers - Spectra"], "DeltaMassCaliper_SelectAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Delete Selected Calipers - Spectra"], "DeltaMassCaliper_Delete");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Delete All Calipers - Spectra"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectraToolbarMgr.Tools["Caliper Properties - Spectra"], "DeltaMassCaliper_Properties");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Select All Annotations - UV"], "AnnotationUV_SelectAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Delete Selected Annotations - UV"], "AnnotationUV_Delete");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Delete All Annotations - UV"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, uvToolbarMgr.Tools["Annotation Properties - UV"], "Annotation_Properties");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Select All Annotations - Decon"], "AnnotationSpectrum_SelectAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Delete Selected Annotations - Decon"], "AnnotationSpectrum_Delete");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Delete All Annotations - Decon"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Annotation Properties - Decon"], "Annotation_Properties");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Select All Calipers - Decon"], "DeltaMassCaliper_SelectAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Delete Selected Calipers - Decon"], "DeltaMassCaliper_Delete");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Delete All Calipers - Decon"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, deconToolbarMgr.Tools["Caliper Properties - Decon"], "DeltaMassCaliper_Properties");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Select All Annotations - Difference"], "AnnotationSpectrum_SelectAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Delete Selected Annotations - Difference"], "AnnotationSpectrum_Delete");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Delete All Annotations - Difference"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Annotation Properties - Difference"], "Annotation_Properties");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Select All Calipers - Difference"], "DeltaMassCaliper_SelectAll");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Delete Selected Calipers - Difference"], "DeltaMassCaliper_Delete");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Delete All Calipers - Difference"], "DELETE");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, differenceToolbarMgr.Tools["Caliper Properties - Difference"], "DeltaMassCaliper_Properties");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectrumIdToolbarMgr.Tools["Hide Empty Columns - Spectrum Id"], "HideEmptyColumns");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectrumIdToolbarMgr.Tools["Auto Show Columns - Spectrum Id"], "AutoShowColumns");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectrumIdToolbarMgr.Tools["Show MFG Columns - Spectrum Id"], "EmpiricalTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectrumIdToolbarMgr.Tools["Show DB Columns - Spectrum Id"], "DBSearch");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectrumIdToolbarMgr.Tools["Show Lib Columns - Spectrum Id"], "LibrarySearch");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectrumIdToolbarMgr.Tools["Hide MFG Columns - Spectrum Id"], "EmpiricalTable_Hide");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectrumIdToolbarMgr.Tools["Hide DB Columns - Spectrum Id"], "DBSearch_Hide");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectrumIdToolbarMgr.Tools["Hide Lib Columns - Spectrum Id"], "LibrarySearch_Hide");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Hide Empty Columns - Compound Id"], "HideEmptyColumns");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Auto Show Columns - Compound Id"], "AutoShowColumns");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Show MFG Columns - Compound Id"], "EmpiricalTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Show DB Columns - Compound Id"], "DBSearch");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Show Lib Columns - Compound Id"], "LibrarySearch");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Show Seq Columns - Compound Id"], "SequenceMatchTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Hide MFG Columns - Compound Id"], "EmpiricalTable_Hide");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Hide DB Columns - Compound Id"], "DBSearch_Hide");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Hide Lib Columns - Compound Id"], "LibrarySearch_Hide");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Hide Seq Columns - Compound Id"], "SequenceMatchTable_Hide");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Hide Empty Columns - Combined Compound"], "HideEmptyColumns");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Auto Show Columns - Combined Compound"], "AutoShowColumns");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Show MFG Columns - Combined Compound"], "EmpiricalTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Show DB Columns - Combined Compound"], "DBSearch");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Show Lib Columns - Combined Compound"], "LibrarySearch");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Show Seq Columns - Combined Compound"], "SequenceMatchTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Hide MFG Columns - Combined Compound"], "EmpiricalTable_Hide");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Hide DB Columns - Combined Compound"], "DBSearch_Hide");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Hide Lib Columns - Combined Compound"], "LibrarySearch_Hide");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Hide Seq Columns - Combined Compound"], "SequenceMatchTable_Hide");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Auto Size Columns - Combined Compound"], "AutoSizeColumns");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Previous Compound - Combined Compound"], "PreviousCompound");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundTableToolbarMgr.Tools["Next Compound - Combined Compound"], "NextCompound");

                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, compoundIdToolbarMgr.Tools["Auto Size Columns - Compound Id"], "AutoSizeColumns");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, spectrumIdToolbarMgr.Tools["Auto Size Columns - Spectrum Id"], "AutoSizeColumns");
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_msPeaksOneTableWrapper.Panel), "PeakTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_msPeaksTwoTableWrapper.Panel), "PeakTable2");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_integrationTableWrapper.Panel), "IntegrationTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_combinedCompoundTableWrapper.Panel), "CompoundTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_msActualsTableWrapper.Panel), "ActualsTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_chromResultsWrapper.Panel), "CHROMATOGRAM");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_msResultsWrapper.Panel), "SPECTRUM");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_msPreviewWrapper.Panel), "SpectrumPreview");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_treeviewWrapper.Panel), "DataNavigator");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_methodEditorWrapper.Panel), "MethodEditor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_methodExplorerWrapper.Panel), "MethodExplorer");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_spectrumIdTableWrapper.Panel), "IdTableSpectrum");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_msmsDetailsTableWrapper.Panel), "EmpiricalDetailsTable");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_uvResultsWrapper.Panel), "SpectrumUV");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_deconvolutionResultsWrapper.Panel), "SpectrumDeconvolute");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_heatmapWrapper.Panel), "Heatmap");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_differenceResultsWrapper.Panel), "Difference");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_compoundIdTableWrapper.Panel), "IdTableCompound");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_structureViewerWrapper.Panel), "MolecularStructure");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_sequenceEditorWrapper.Panel), "SequenceEditor");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_sequenceViewerWrapper.Panel), "SequenceViewer");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_digestListWrapper.Panel), "DigestList");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_cpdchromResultsWrapper.Panel), "CompoundChromatogram");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_cpdMSResultsWrapper.Panel), "CompoundMSSpectrum");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_cpdMSMSResultsWrapper.Panel), "CompoundMSSpectrum");
                AssignBitmap(assemblyCacheCollection, resourceManagerCacheCollection, ultraDockManager1.PaneFromControl(m_cpdotherchromResultsWrapper.Panel), "CHROMATOGRAM");
            }
            catch
            {
                throw;
            }
        }
    }
}
