/*
 * Prepares the right-click menus for the sample information table, the spectrum identification
 * table and the spectra plot just before they open, and returns the menu tool to show. Each opener
 * asks m_PLState whether the owning display has data or highlighted data. It then takes a shared
 * PopupMenuTool from ultraToolbarsManager1, stamps it with the owning wrapper's Id, and enables,
 * checks or hides its items. Both tables reuse the same header and body menus, so each opener sets
 * the visibility of its table-specific items on every opening. Header clicks on either table go
 * through SampleInfoHeaderPopupMenuTool_EnableButtons, and the plot opener chooses a menu by click
 * location and active mouse tool.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  partial class QualForm
  {
    #region Definition of PopupMenuTool_Opened (e)

    /// <summary>
    /// Builds the sample information table's menu. A header click gets the shared header menu with
    /// Hide Empty Columns hidden; any other location gets the shared body menu configured for this
    /// table. Exceptions are traced and rethrown, so the caller still sees the failure.
    /// </summary>
    private PopupMenuTool SampleInfoMenu_Opened(UIDisplayTableContextMenuEventArgs e)
    {
      try
      {
        PopupMenuTool popupMenu;
        // Both flags are read once here and reused for each item below.
        bool hasData = m_PLState.HasData(m_sampleInfoTableWrapper.IUIUpdateDisplay);
        bool hasHighlightedData = m_PLState.HasHighlightedData(m_sampleInfoTableWrapper.IUIUpdateDisplay);

        if (e.Location == ContextMenuLocation.Header)
        {
          popupMenu = SampleInfoHeaderPopupMenuTool_EnableButtons(
            e, m_sampleInfoTableWrapper, hasData);

          // The spectrum identification table shows this item on the same header menu, so it is
          // hidden here on every opening rather than left as the last opening set it.
          popupMenu.Tools["Hide Empty Columns"].InstanceProps.Visible = DefaultableBoolean.False;
        }
        else
        {
          // This body menu is shared with the spectrum identification table; the Id on its tag
          // marks which table this opening acts on.
          popupMenu = ultraToolbarsManager1.Tools["SampleInfoPopupMenuTool"] as PopupMenuTool;
          (popupMenu.SharedProps.Tag as IUIMenuTag).QualAppUIComponents =
            m_sampleInfoTableWrapper.Id;

          popupMenu.Tools["Hide Empty Columns"].InstanceProps.Visible = DefaultableBoolean.False;

          // The check mark is the inverse of NestHorizontally: a horizontally nested display shows
          // the item unchecked.
          popupMenu.Tools["Display Tables Vertically"].SharedProps.Enabled = hasData;
          SetCheckOn_MenuStateButton(
              popupMenu, "Display Tables Vertically", !m_sampleInfoTableWrapper.IUINestedTableDisplay.NestHorizontally);

          UpdateDisaplyLevelPopupMenuItems(popupMenu, m_sampleInfoTableWrapper.Id, hasData, hasHighlightedData);
          UpdateExpandRowsPopupMenuItems(popupMenu, m_sampleInfoTableWrapper.Id, hasData, hasHighlightedData);
          UpdateCollapseRowsPopupMenuItems(popupMenu, m_sampleInfoTableWrapper.Id, hasData, hasHighlightedData);

          // The tool is taken from the manager's root collection and gets the event arguments on
          // its tag, so it carries the clicked location's columns.
          ButtonTool buttonTool = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
          ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
            (UIDisplayContextMenuEventArgs)e;
          // Example: 2 hidden plus 3 visible columns gives 5, so the item is enabled when there is
          // data; with no columns at all it stays disabled even with data.
          buttonTool.SharedProps.Enabled = hasData && (e.HiddenColumns.Length + e.VisibleColumns.Length) > 0;

          m_PLState.EnableGenericMenuItem(popupMenu.Tools["Copy to Clipboard"], hasData);
          m_PLState.EnableGenericMenuItem(popupMenu.Tools["Print All Rows"], hasData);

          m_PLState.EnableGenericMenuItem(popupMenu.Tools["Export Window"], hasData);

          // SpectrumIdMenu_Opened makes these three identification items visible on this same
          // menu, so they are hidden again for the sample table.
          popupMenu.Tools["Delete Mass Formula"].InstanceProps.Visible = DefaultableBoolean.False;
          popupMenu.Tools["Add/Edit Manual Identification"].InstanceProps.Visible = DefaultableBoolean.False;
          popupMenu.Tools["Clear Manual Identification"].InstanceProps.Visible = DefaultableBoolean.False;
        }

        return popupMenu;
      }
      catch (Exception f)
      {
        // The bare throw rethrows the original exception with its stack trace after the message is
        // traced.
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, f.Message);
        throw;
      }
    }

    /// <summary>
    /// Configures the shared header menu for whichever table wrapper is passed in and returns it.
    /// Sort, filter and column tools each get the event arguments on their tag, so they carry the
    /// clicked column and level. Most items are enabled only when the table has data; the callers
    /// set Hide Empty Columns afterwards.
    /// </summary>
    private PopupMenuTool SampleInfoHeaderPopupMenuTool_EnableButtons(UIDisplayTableContextMenuEventArgs e,
      IUIWrapper wrapper, bool hasData)
    {
      PopupMenuTool popupMenu;
      ButtonTool buttonTool = null;

      popupMenu = ultraToolbarsManager1.Tools["SampleInfoHeaderPopupMenuTool"] as PopupMenuTool;
      (popupMenu.SharedProps.Tag as IUIMenuTag).QualAppUIComponents = wrapper.Id;

      popupMenu.Tools["Auto Fit Columns"].SharedProps.Enabled = hasData;
      // The check mark mirrors the table's current AutoFitHeaders setting, and the next check
      // mirrors AutoSizeColumns.
      SetCheckOn_MenuStateButton(popupMenu, "Auto Fit Columns", wrapper.IUITableDisplay.AutoFitHeaders);

      popupMenu.Tools["Auto Size All Columns"].SharedProps.Enabled = hasData;
      SetCheckOn_MenuStateButton(popupMenu, "Auto Size All Columns", wrapper.IUITableDisplay.AutoSizeColumns);

      buttonTool = ultraToolbarsManager1.Tools["Restore Sort Order"] as ButtonTool;
      ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
        (UIDisplayContextMenuEventArgs)e;
      buttonTool.SharedProps.Enabled = hasData;

      buttonTool = ultraToolbarsManager1.Tools["Sort Ascending"] as ButtonTool;
      ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
        (UIDisplayContextMenuEventArgs)e;
      buttonTool.SharedProps.Enabled = hasData;

      buttonTool = ultraToolbarsManager1.Tools["Sort Descending"] as ButtonTool;
      ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
        (UIDisplayContextMenuEventArgs)e;
      buttonTool.SharedProps.Enabled = hasData;
          

      buttonTool = ultraToolbarsManager1.Tools["Remove Column Filters (at this Level)"] as ButtonTool;
      ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
        (UIDisplayContextMenuEventArgs)e;
      buttonTool.SharedProps.Enabled = hasData;

      buttonTool.SharedProps.Enabled = wrapper.IUITableDisplay.IsFilterApplied(e.Level);

      buttonTool = ultraToolbarsManager1.Tools["Remove Column"] as ButtonTool;
      ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
        (UIDisplayContextMenuEventArgs)e;
      // Removal needs more than one visible column, so the last visible column cannot be removed:
      // 1 visible column disables it, and 2 enables it when there is data.
      buttonTool.SharedProps.Enabled = hasData && e.VisibleColumns.Length > 1;

      // The copy-column tag is set from the column under the pointer, e.IndicatedColumn.
      SetMenuTag_CopyColumnToClipboard(hasData, e.IndicatedColumn);

      buttonTool = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
      ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
        (UIDisplayContextMenuEventArgs)e;
      buttonTool.SharedProps.Enabled = hasData;

      // The root tool is filled here, and its instance inside popupMenu is enabled below from the
      // resulting tool count.
      PopupMenuTool popupMenuTool = ultraToolbarsManager1.Tools["Add SampleInfo Columns"] as PopupMenuTool;
      (popupMenuTool.SharedProps.Tag as IUIMenuTag).QualAppUIComponents = wrapper.Id;

      AddHeadersToContextMenu(popupMenuTool, e, wrapper.ToString());
      // When AddHeadersToContextMenu leaves no entries, the submenu and Add All Columns are both
      // disabled, since there is nothing to add.
      popupMenu.Tools["Add SampleInfo Columns"].SharedProps.Enabled = (popupMenuTool.Tools.Count > 0);

      buttonTool = ultraToolbarsManager1.Tools["Add All Columns"] as ButtonTool;
      ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
        (UIDisplayContextMenuEventArgs)e;
      buttonTool.SharedProps.Enabled = (popupMenuTool.Tools.Count > 0);

      // The copy-column submenu receives the same event arguments as the other header tools.
      popupMenuTool = ultraToolbarsManager1.Tools["Copy Column to Clipboard PopupMenu"] as PopupMenuTool;
      ((IUIMenuTag)popupMenuTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
        (UIDisplayContextMenuEventArgs)e;
      popupMenuTool.SharedProps.Enabled = hasData;

      // These generic items depend only on hasData and are set the same way in both the header and
      // body menus.
      m_PLState.EnableGenericMenuItem(popupMenu.Tools["Copy to Clipboard"], hasData);
      m_PLState.EnableGenericMenuItem(popupMenu.Tools["Print All Rows"], hasData);

      m_PLState.EnableGenericMenuItem(popupMenu.Tools["Export Window"], hasData);

      return popupMenu;
    }

    /// <summary>
    /// Builds the spectrum identification table's menu on the same shared menus as the sample
    /// table. Its header menu shows Hide Empty Columns, and its body menu shows the identification
    /// items. Exceptions are traced and rethrown.
    /// </summary>
    private PopupMenuTool SpectrumIdMenu_Opened(UIDisplayTableContextMenuEventArgs e)
    {
      try
      {
        PopupMenuTool popupMenu;
        bool hasData = m_PLState.HasData(m_spectrumIdTableWrapper.IUIUpdateDisplay);
        bool hasHighlightedData = m_PLState.HasHighlightedData(m_spectrumIdTableWrapper.IUIUpdateDisplay);

        if (e.Location == ContextMenuLocation.Header)
        {
          popupMenu = SampleInfoHeaderPopupMenuTool_EnableButtons(
                  e, m_spectrumIdTableWrapper, hasData);

          // Made visible here because the sample table's opener hides this item on the same shared
          // header menu.
          popupMenu.Tools["Hide Empty Columns"].InstanceProps.Visible = DefaultableBoolean.True;
        }
        else
        {
          // The shared body menu is retagged with this table's Id, replacing any Id left by the
          // sample table.
          popupMenu = ultraToolbarsManager1.Tools["SampleInfoPopupMenuTool"] as PopupMenuTool;
          (popupMenu.SharedProps.Tag as IUIMenuTag).QualAppUIComponents =
            m_spectrumIdTableWrapper.Id;

          popupMenu.Tools["Display Tables Vertically"].SharedProps.Enabled = hasData;
          SetCheckOn_MenuStateButton(
              popupMenu, "Display Tables Vertically", !m_spectrumIdTableWrapper.IUINestedTableDisplay.NestHorizontally);

          UpdateExpandRowsPopupMenuItems(popupMenu, m_spectrumIdTableWrapper.Id, hasData, hasHighlightedData);
          UpdateDisaplyLevelPopupMenuItems(popupMenu, m_spectrumIdTableWrapper.Id, hasData, hasHighlightedData);
          UpdateCollapseRowsPopupMenuItems(popupMenu, m_spectrumIdTableWrapper.Id, hasData, hasHighlightedData);

          ButtonTool buttonTool = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
          ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
            (UIDisplayContextMenuEventArgs)e;
          // Same rule as the sample table: enabled only with data and at least one hidden or
          // visible column.
          buttonTool.SharedProps.Enabled = hasData && (e.HiddenColumns.Length + e.VisibleColumns.Length) > 0;

          m_PLState.EnableGenericMenuItem(popupMenu.Tools["Copy to Clipboard"], hasData);
          m_PLState.EnableGenericMenuItem(popupMenu.Tools["Print All Rows"], hasData);

          m_PLState.EnableGenericMenuItem(popupMenu.Tools["Export Window"], hasData);

          // Delete Mass Formula is offered only for rows at level 0; rows nested at deeper levels
          // hide it.
          if (e.Level == 0)
          {
            popupMenu.Tools["Delete Mass Formula"].InstanceProps.Visible = DefaultableBoolean.True;
          }
          else
          {
            popupMenu.Tools["Delete Mass Formula"].InstanceProps.Visible = DefaultableBoolean.False;
          }

          // The root tool gets the event arguments and its enabled state, while visibility is set
          // on the instance inside this menu.
          buttonTool = ultraToolbarsManager1.Tools["Add/Edit Manual Identification"] as ButtonTool;
          popupMenu.Tools["Add/Edit Manual Identification"].InstanceProps.Visible = DefaultableBoolean.True;
          ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
            (UIDisplayContextMenuEventArgs)e;
          m_PLState.EnableAddEditManualIdentificationMenuItem(buttonTool);
          
          popupMenu.Tools["Clear Manual Identification"].InstanceProps.Visible = DefaultableBoolean.True;
          // Visibility is set explicitly because the sample table's opener hides this item on the
          // same menu; m_PLState then decides whether it is enabled.
          m_PLState.EnableClearManualIdentificationMenuItem(popupMenu.Tools["Clear Manual Identification"]);
        }

        return popupMenu;
      }
      catch (Exception f)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, f.Message);
        throw;
      }
    }

    /// <summary>
    /// Chooses the spectra plot menu from the click location and, in the spectrum area, from the
    /// active mouse tool. Exceptions are traced and rethrown.
    /// </summary>
    private PopupMenuTool SpectraPlotMenu_Opened(UIDisplayPlotContextMenuEventArgs ePlot)
    {
      try
      {
        // The menu stays null for the Y axis and for any location not handled below, so the caller
        // receives null in those cases.
        PopupMenuTool spectrumResultsPopupMenu = null;
        ContextMenuLocation location = ePlot.Location;
        // When spectra are not overlaid, a PlotWindow click is treated as PlotWindow2. Example:
        // overlaid off plus PlotWindow gives the full spectrum menu instead of the title menu.
        if ((m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraOverlaid == false) &&
            (ePlot.Location == ContextMenuLocation.PlotWindow))
        {
          location = ContextMenuLocation.PlotWindow2;
        }
        if (location == ContextMenuLocation.PlotWindow)
        {
          spectrumResultsPopupMenu =
              ultraToolbarsManager1.Tools["SpectrumResultsTitlePopupMenu"] as PopupMenuTool;
          // The title menu is filled with the titles of the plots in ePlot.
          AddPlotTitlesToContextMenu(spectrumResultsPopupMenu, ePlot);
        }
        else if (location == ContextMenuLocation.YAxis)
        {
          // No context menu for YAxis
        }
        else if (location == ContextMenuLocation.PlotWindow2)
        {
          // hasData comes from the MS results display, whichever plot item was clicked.
          bool hasData = m_PLState.HasData(m_msResultsWrapper.IUIUpdateDisplay);
          IUIWrapper msWrapper = m_msResultsWrapper;

          // The Annotation and Caliper mouse tools each get their own menu in place of the normal
          // one.
          if (msWrapper.IQualPlotControlBase.MouseTool == MouseTool.Annotation)
          {
            spectrumResultsPopupMenu = AnnotationContextMenu_Opened(ePlot, msWrapper);
          }
          else if (msWrapper.IQualPlotControlBase.MouseTool == MouseTool.Caliper)
          {
            spectrumResultsPopupMenu = CaliperContextMenu_Opened(ePlot, msWrapper);
          }
          else
          {
            // normal right-click menu
            spectrumResultsPopupMenu = ultraToolbarsManager1.Tools["SpectrumResultsPopupMenuTool"] as PopupMenuTool;
            (spectrumResultsPopupMenu.SharedProps.Tag as IUIMenuTag).QualAppUIComponents =
              m_msResultsWrapper.Id;

            // Unzoom is enabled directly from the event's Unzoom flag.
            m_PLState.EnableGenericMenuItem(spectrumResultsPopupMenu.Tools["Unzoom"], ePlot.Unzoom);
            m_PLState.EnableAddAnySpectrumMenuItem(spectrumResultsPopupMenu.Tools["Add Any Spectrum"]);
            m_PLState.EnableAnchorSpectrumMenuItem(spectrumResultsPopupMenu.Tools["Anchor Spectrum"]);
            m_PLState.EnableCloseAnchorSpectrumMenuItem(spectrumResultsPopupMenu.Tools["Close Anchor Spectrum"]);
            m_PLState.EnableDefinedColorMenuItem(spectrumResultsPopupMenu.Tools["Assign Color Definition"]);
            m_PLState.EnableRandomColorMenuItem(spectrumResultsPopupMenu.Tools["Assign Random Colors"]);
            m_PLState.EnableClearSpectrumResultsMenuItem(spectrumResultsPopupMenu.Tools["Clear Spectrum Results"]);
            m_PLState.EnableGenericMenuItem(spectrumResultsPopupMenu.Tools["Copy to Clipboard"], hasData);
            m_PLState.EnableDeleteMenuItem(spectrumResultsPopupMenu.Tools["Delete"]);
            m_PLState.EnableFindSpectrumPeaksMenuItem(spectrumResultsPopupMenu.Tools["Find Spectrum Peaks"]);
            m_PLState.EnableCreateCompoundfromSpectraMenuItem(spectrumResultsPopupMenu.Tools["Create Compound from Spectra"]);
    
            m_PLState.EnableGenericMenuItem(spectrumResultsPopupMenu.Tools["Print All Items"], hasData);
            m_PLState.EnableGenericMenuItem(spectrumResultsPopupMenu.Tools["Export Window"], hasData);
            // Enabling the peak threshold item uses the clicked item's ItemID, and its tag also
            // receives the plot event arguments.
            m_PLState.EnablePeakThresholdSpectrumMenuItem(spectrumResultsPopupMenu.Tools["Graphical Peak Threshold"], ePlot.DataItem.ItemID);
            ((IUIMenuTag)spectrumResultsPopupMenu.Tools["Graphical Peak Threshold"].SharedProps.Tag).UIDisplayContextMenuEventArgs =
              (UIDisplayContextMenuEventArgs)ePlot;
            UpdateRecalibrateMenuItem(ePlot.DataItem);

            m_PLState.EnableRecalibrateClearMenuItem(spectrumResultsPopupMenu.Tools["Recalibrate Clear"]);
            m_PLState.EnableCopyToBackgroundSpectrumMenuItem(spectrumResultsPopupMenu.Tools["Copy to Background Spectrum"]);
            m_PLState.EnableCopyToUserSpectraMenuItem(spectrumResultsPopupMenu.Tools["Copy to User Spectra"]);
            m_PLState.EnableSubtractAnySpectrumMenuItem(spectrumResultsPopupMenu.Tools["Subtract Any Spectrum"]);
            m_PLState.EnableSubtractBackgroundSpectrumMenuItem(spectrumResultsPopupMenu.Tools["Subtract Background Spectrum"]);
            // The two null arguments leave the rest of the input to these helpers' own logic.
            UpdateSpectrumMFGMenuItem(spectrumResultsPopupMenu, null, ePlot);
            UpdateSpectrumDBSearchMenuItem(spectrumResultsPopupMenu, null, null);
            m_PLState.EnableLibrarySearchForSpectrumMenuItem(spectrumResultsPopupMenu.Tools["Library Search for Spectrum"]);
            m_PLState.EnableLibrarySearchUsingNISTMenuItem(spectrumResultsPopupMenu.Tools["Library Search Using NIST"]);
            m_PLState.EnableCompoundMFGMenuItem(spectrumResultsPopupMenu.Tools["Run Compound MFG"]);
            m_PLState.EnableCompoundDBSearchMenuItem(spectrumResultsPopupMenu.Tools["Run Compound DB Search"]);
            m_PLState.EnableLibrarySearchForCompoundMenuItem(spectrumResultsPopupMenu.Tools["Library Search for Compounds"]);
            m_PLState.EnableAddEditManualIdentificationMenuItem(spectrumResultsPopupMenu.Tools["Add/Edit Manual Identification"]);
            m_PLState.EnableSendToPCDLMenuItem(spectrumResultsPopupMenu.Tools["Add Spectrum to Library"]);

            spectrumResultsPopupMenu.Tools["Clear Manual Identification"].InstanceProps.Visible = DefaultableBoolean.True;
            m_PLState.EnableClearManualIdentificationMenuItem(spectrumResultsPopupMenu.Tools["Clear Manual Identification"]);

            // Initiate Quantitation is shown only when IsDeconvolutionInstalled returns false.
            spectrumResultsPopupMenu.Tools["Initiate Quantitation"].SharedProps.Visible
                    = !CoreUtilities.IsDeconvolutionInstalled();

            // Both deconvolution items use the same enabling check.
            m_PLState.EnableDeconvolutionMenuItem(spectrumResultsPopupMenu.Tools["Deconvolute ME"]);
            m_PLState.EnableDeconvolutionMenuItem(spectrumResultsPopupMenu.Tools["Deconvolute RI"]);
            m_PLState.EnableConvertToCentroidMenuItem(spectrumResultsPopupMenu.Tools["Convert to Centroid"]);
            m_PLState.EnableConvertToCentroidandReplaceMenuItem(spectrumResultsPopupMenu.Tools["Convert to Centroid and Replace"]);

            UpdateCopyMassRangeMenuItems(spectrumResultsPopupMenu, ePlot);
            UpdateExtractEICMenuItems(spectrumResultsPopupMenu, ePlot);
            m_PLState.EnableExtractChromatogramMenuItem(spectrumResultsPopupMenu.Tools["Extract Chromatogram"]);
            ((IUIMenuTag)spectrumResultsPopupMenu.Tools["Extract Chromatogram"].SharedProps.Tag).UIDisplayContextMenuEventArgs =
              (UIDisplayContextMenuEventArgs)ePlot;

            // Paste is always enabled in this menu, whatever the data state.
            spectrumResultsPopupMenu.Tools["Paste"].SharedProps.Enabled = true;

            ButtonTool editPeaksTool = spectrumResultsPopupMenu.Tools["Edit Peaks"] as ButtonTool;
            ((IUIMenuTag)editPeaksTool.SharedProps.Tag).UIDisplayContextMenuEventArgs =
              (UIDisplayContextMenuEventArgs)ePlot;

            // chromLibrary stays false unless the first item is a MassSpectrum whose description
            // is an IdXICSpectrum.
            bool chromLibrary = false;
            // Any exception here leaves chromLibrary false. This covers an empty Items list or an
            // inner object that is not a MassSpectrum, where the as cast gives null.
            try
            {
              ISpecDescription desc = (ePlot.Items[0].InnerDataObject as MassSpectrum).Description;
              if (desc.SpecSubType == SpecSubType.IdXICSpectrum)  // only works for chromatogram library
                chromLibrary = true;
            }
            catch { }

            // Edit Peaks needs data and is disabled for chromatogram library spectra.
            m_PLState.EnableGenericMenuItem(spectrumResultsPopupMenu.Tools["Edit Peaks"], hasData && !chromLibrary);
          }
        }

        return spectrumResultsPopupMenu;
      }
      catch (Exception f)
      {
        // The message is traced when traceSwitch allows errors, and the exception is rethrown
        // unchanged.
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, f.Message);
        throw;
      }
    }
    #endregion
  }
}
