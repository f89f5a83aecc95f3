/*
 * Refreshes the enabled state of the annotation and caliper toolbar buttons for five result panes:
 * spectra, chromatogram, UV, deconvolution and difference. For each pane whose wrapper reports
 * Exists, it fetches the named toolbar from that pane's toolbar manager. Only when that toolbar is
 * visible does it pass each of its four tools, with a computed flag, to
 * m_PLState.EnableGenericMenuItem. Select All and Delete All follow AnyAnnotationsExist, while
 * Delete Selected and Properties follow AnyHighlightedAnnotationsExist. Every pane except the
 * difference pane also requires IsOnlyOneDataItemHighlightedInUIComponent to be true.
 */
using System;
using System.IO.Compression;
using System.Windows.Forms;
using System.Runtime.Remoting;

using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win;

using Agilent.MassSpectrometry.UI;
using Agilent.Acquisition.UI;
using Agilent.MassSpectrometry.DataAnalysis.Reporting;
using Agilent.Acquisition.AuditTrails;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.Quantitative.AppLogic;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.MolFormulaClient;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis.Plotting;
using Agilent.TestMethodServices;
using Agilent.MassSpectrometry.DataAnalysis.BackgroundMassSpectralSearch;
using Agilent.MassSpectrometry.DataAnalysis.JobPool;
using Agilent.MassSpectrometry.DataAnalysis.CefReprocessor;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
   internal partial class QualForm : System.Windows.Forms.Form
   {
      /// <summary>
      /// Panes are handled one after another, each in its own try block, and every block reads only
      /// its own wrapper and toolbar manager. The string keys for toolbars and tools must match the
      /// keys registered with the matching toolbar manager.
      /// </summary>
      private void
      UpdateUIComponentAnnotationCaliperToolbars()
      {
        // Reused for every toolbar in turn; the initial null is overwritten before it is ever
        // read.
        UltraToolbar toolbarControl = null;
        // Set again before each toolbar's buttons are set, so no value from an earlier pane
        // carries into the next one.
        bool oneHighLighted = false;

        // Annotation and Caliper toolbars for MSScanResults
        try
        {
          // When the spectra pane does not exist, its toolbars are neither looked up nor changed.
          if (m_msResultsWrapper.Exists)
          {
            toolbarControl = this.spectraToolbarMgr.Toolbars["AnnotationToolbar - Spectra"]; 
            
            // A hidden toolbar is skipped, so its tools keep whatever enabled state they were last
            // given.
            if (toolbarControl.Visible)
            {
              // With two spectra highlighted this is false, so all four buttons below are disabled
              // even if annotations exist.
              oneHighLighted = IsOnlyOneDataItemHighlightedInUIComponent(m_msResultsWrapper);
              
              // Whole-set actions need at least one annotation to exist in the pane.
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Select All Annotations - Spectra"], oneHighLighted && m_msResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);            
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete All Annotations - Spectra"], oneHighLighted && m_msResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
              // Actions on the selection need a highlighted annotation. For example, with one data
              // item highlighted and annotations present but none highlighted, Select All and
              // Delete All are enabled while Delete Selected and Properties are disabled.
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete Selected Annotations - Spectra"], oneHighLighted && m_msResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Annotation Properties - Spectra"], oneHighLighted && m_msResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
            }

            // The caliper buttons read the same IUIPlotAnnotations flags as the annotation
            // buttons, so matching buttons on the two toolbars get the same state.
            toolbarControl = this.spectraToolbarMgr.Toolbars["CaliperToolbar - Spectra"]; 
            if (toolbarControl.Visible)
            {
              // Recomputed for the same spectra wrapper, because the annotation toolbar above may
              // have been hidden and skipped.
              oneHighLighted = IsOnlyOneDataItemHighlightedInUIComponent(m_msResultsWrapper);
              
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Select All Calipers - Spectra"], oneHighLighted && m_msResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);            
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete All Calipers - Spectra"], oneHighLighted && m_msResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete Selected Calipers - Spectra"], oneHighLighted && m_msResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Caliper Properties - Spectra"], oneHighLighted && m_msResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
            }
          }
        }
        catch (Exception)
        {
          // A bare throw rethrows the original exception with its stack trace, and the remaining
          // pane blocks are then not run.
          throw;
        }

        // Annotation toolbar for ChromResults
        try
        {
          // The chromatogram pane has only an annotation toolbar here; no caliper toolbar is
          // updated for it.
          if (m_chromResultsWrapper.Exists)
          {
            toolbarControl = this.chromToolbarMgr.Toolbars["AnnotationToolbar - Chrom"];
            if (toolbarControl.Visible)
            {
              // Same one-item rule as the spectra pane, but checked against the chromatogram
              // wrapper's highlighted items.
              oneHighLighted = IsOnlyOneDataItemHighlightedInUIComponent(m_chromResultsWrapper);
              
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Select All Annotations - Chrom"], oneHighLighted && m_chromResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete All Annotations - Chrom"], oneHighLighted && m_chromResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete Selected Annotations - Chrom"], oneHighLighted && m_chromResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Annotation Properties - Chrom"], oneHighLighted && m_chromResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
            }
          }
        }
        catch (Exception)
        {
          // Rethrows unchanged, so the UV, deconvolution and difference panes are not updated.
          throw;
        }

        // Annotation toolbar for UVResults
        try
        {
          // The UV pane, like the chromatogram pane, updates only its annotation toolbar.
          if (m_uvResultsWrapper.Exists)
          {
            toolbarControl = this.uvToolbarMgr.Toolbars["AnnotationToolbar - UV"]; 
            
            if (toolbarControl.Visible)
            {
              // With no UV item highlighted, or more than one, all four UV annotation buttons are
              // disabled.
              oneHighLighted = IsOnlyOneDataItemHighlightedInUIComponent(m_uvResultsWrapper);
              
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Select All Annotations - UV"], oneHighLighted && m_uvResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);            
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete All Annotations - UV"], oneHighLighted && m_uvResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete Selected Annotations - UV"], oneHighLighted && m_uvResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Annotation Properties - UV"], oneHighLighted && m_uvResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
            }
          }
        }
        catch (Exception)
        {
          // Rethrows unchanged, skipping the deconvolution and difference panes.
          throw;
        }

        // Annotation and Caliper toolbars for DeconvolutionResultsWrapper
        try
        {
          // The deconvolution pane follows the spectra pattern: an annotation toolbar and then a
          // caliper toolbar, each checked for visibility on its own.
          if (m_deconvolutionResultsWrapper.Exists)
          {
            toolbarControl = this.deconToolbarMgr.Toolbars["AnnotationToolbar - Decon"]; 
            
            if (toolbarControl.Visible)
            {
              // Checked against the deconvolution wrapper's highlighted items, not those of the
              // spectra pane.
              oneHighLighted = IsOnlyOneDataItemHighlightedInUIComponent(m_deconvolutionResultsWrapper);

              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Select All Annotations - Decon"], oneHighLighted && m_deconvolutionResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete All Annotations - Decon"], oneHighLighted && m_deconvolutionResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete Selected Annotations - Decon"], oneHighLighted && m_deconvolutionResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Annotation Properties - Decon"], oneHighLighted && m_deconvolutionResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
            }

            // Uses the same deconvolution annotation flags as the annotation toolbar above.
            toolbarControl = this.deconToolbarMgr.Toolbars["CaliperToolbar - Decon"]; 
            if (toolbarControl.Visible)
            {
              oneHighLighted = IsOnlyOneDataItemHighlightedInUIComponent(m_deconvolutionResultsWrapper);
              
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Select All Calipers - Decon"], oneHighLighted && m_deconvolutionResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);            
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete All Calipers - Decon"], oneHighLighted && m_deconvolutionResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete Selected Calipers - Decon"], oneHighLighted && m_deconvolutionResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Caliper Properties - Decon"], oneHighLighted && m_deconvolutionResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
            }
          }
        }
        catch (Exception)
        {
          // Rethrows unchanged, so the difference pane is not updated.
          throw;
        }

        // Annotation and Caliper toolbars for DifferenceResultsWrapper
        try
        {
          // The difference pane is the only one whose buttons do not depend on how many data items
          // are highlighted.
          if (m_differenceResultsWrapper.Exists)
          {
            toolbarControl = this.differenceToolbarMgr.Toolbars["AnnotationToolbar - Difference"]; 
            if (toolbarControl.Visible)
            {
              // With no single-item check, any annotation in the difference plot enables Select
              // All and Delete All, however many items are highlighted.
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Select All Annotations - Difference"], m_differenceResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);            
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete All Annotations - Difference"], m_differenceResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete Selected Annotations - Difference"], m_differenceResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Annotation Properties - Difference"], m_differenceResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
            }
            
            // Visibility is checked again on its own, so the caliper toolbar is updated even when
            // the annotation toolbar is hidden.
            toolbarControl = this.differenceToolbarMgr.Toolbars["CaliperToolbar - Difference"]; 
            if (toolbarControl.Visible)
            {
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Select All Calipers - Difference"], m_differenceResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);            
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete All Calipers - Difference"], m_differenceResultsWrapper.IUIPlotAnnotations.AnyAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Delete Selected Calipers - Difference"], m_differenceResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
              m_PLState.EnableGenericMenuItem(toolbarControl.Tools["Caliper Properties - Difference"], m_differenceResultsWrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
            }
          }
        }
        catch (Exception)
        {
          // As in the earlier blocks, the exception reaches the caller unchanged.
          throw;
        }
      }
   }   // end of class QualForm
}
