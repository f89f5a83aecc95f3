/*
 * Builds the context menus for the integration table and the peak tables. When a table asks for a
 * menu, one of the two "_Opened" methods picks a popup from ultraToolbarsManager1: a
 * column-oriented popup for header clicks, or a body popup for any other click. It then writes the
 * originating table id or the event args into each tool's IUIMenuTag, enables items according to
 * whether the table has data, and returns the popup. The header popup and the button tools come
 * from the one manager collection whichever table asks, so each opening overwrites the tags,
 * enabled states and visibility left by the previous one. The three Update...PopupMenuItems
 * helpers show, tag and enable the display-level, expand and collapse submenus of a given parent
 * popup.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Agilent.MassSpectrometry.QualitativeAnalysis;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.UI;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.ResourceConstants;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinDock;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Summary description for QualForm.
    /// </summary>
    internal partial class QualForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Integration-table counterpart of PeakTableMenu_Opened; it reads data presence and the
        /// fit and size settings straight from m_integrationTableWrapper instead of taking them as
        /// parameters.
        /// </summary>
        private PopupMenuTool IntegrationTableMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool toReturn;
                // dataOk gates nearly every item below, so an empty table still gets a menu, but
                // with its actions disabled.
                bool dataOk = m_PLState.HasData(m_integrationTableWrapper.IUIUpdateDisplay);

                // Only a click on a column header gets the header popup; clicks on a spectrum or
                // the table background fall to the else branch.
                if (e.Location == ContextMenuLocation.Header)
                {
                    // Writing the integration table's id into the popup's tag marks which table
                    // this opening of the shared popup belongs to.
                    toReturn = ultraToolbarsManager1.Tools["IntegrationListHeaderPopupMenu"] as PopupMenuTool;
                    ((IUIMenuTag)toReturn.SharedProps.Tag).QualAppUIComponents = m_integrationTableWrapper.Id;
                    toReturn.Tools["Auto Fit Columns"].SharedProps.Enabled = dataOk;

                    // The check mark mirrors the table's current auto-fit setting, so each opening
                    // shows the setting now in effect rather than a stale one.
                    SetCheckOn_MenuStateButton(toReturn, "Auto Fit Columns", m_integrationTableWrapper.IUITableDisplay.AutoFitHeaders);

                    toReturn.Tools["Auto Size All Columns"].SharedProps.Enabled = dataOk;
                    SetCheckOn_MenuStateButton(toReturn, "Auto Size All Columns", m_integrationTableWrapper.IUITableDisplay.AutoSizeColumns);

                    ButtonTool btn = null;
                    // The sort and column buttons come from the manager's tool collection, not
                    // from toReturn; storing e in each tag keeps this click's location and column
                    // with the button.
                    btn = ultraToolbarsManager1.Tools["Restore Sort Order"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = dataOk;

                    btn = ultraToolbarsManager1.Tools["Sort Ascending"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = dataOk;

                    btn = ultraToolbarsManager1.Tools["Sort Descending"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = dataOk;

                    btn = ultraToolbarsManager1.Tools["Remove Column"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    // At least two visible columns are needed, so the last visible column can
                    // never be removed; with VisibleColumns.Length of 1 the button stays disabled
                    // even when there is data.
                    btn.SharedProps.Enabled = dataOk && e.VisibleColumns.Length > 1;

                    SetMenuTag_CopyColumnToClipboard(dataOk, e.IndicatedColumn);

                    btn = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = dataOk;

                    // AddHeadersToContextMenu fills this submenu from e and the table's name; its
                    // resulting item count decides the enabled state of both the submenu entry and
                    // "Add All Columns", so zero items disables both.
                    PopupMenuTool pup = ultraToolbarsManager1.Tools["Add Integration Columns"] as PopupMenuTool;
                    ((IUIMenuTag)pup.SharedProps.Tag).QualAppUIComponents = m_integrationTableWrapper.Id;
                    AddHeadersToContextMenu(pup, e, m_integrationTableWrapper.ToString());
                    toReturn.Tools["Add Integration Columns"].SharedProps.Enabled = (pup.Tools.Count > 0);

                    btn = ultraToolbarsManager1.Tools["Add All Columns"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    // Depends only on the submenu's item count, not on dataOk.
                    btn.SharedProps.Enabled = (pup.Tools.Count > 0);

                    pup = ultraToolbarsManager1.Tools["Copy Column to Clipboard PopupMenu"] as PopupMenuTool;
                    ((IUIMenuTag)pup.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    pup.SharedProps.Enabled = dataOk;

                    // These three generic items are enabled through m_PLState rather than by
                    // setting SharedProps.Enabled directly.
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Copy to Clipboard"], dataOk);
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Print All Rows"], dataOk);
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Export Window"], dataOk);
                }
                else //MassSpectrum or table background
                {
                    toReturn = ultraToolbarsManager1.Tools["IntegrationListPopupMenuTool"] as PopupMenuTool;
                    ((IUIMenuTag)toReturn.SharedProps.Tag).QualAppUIComponents = m_integrationTableWrapper.Id;

                    ButtonTool btn = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    // Needs data and at least one column reported by the event, hidden or visible;
                    // for example 0 hidden plus 0 visible disables it.
                    btn.SharedProps.Enabled = dataOk && (e.HiddenColumns.Length + e.VisibleColumns.Length > 0);

                    // Delete Peak takes no dataOk argument; m_PLState alone decides its state.
                    m_PLState.EnableDeletePeakMenuItem(toReturn.Tools["Delete Peak"]);
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Show Peaklist Header"], dataOk);
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Copy to Clipboard"], dataOk);
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Print All Rows"], dataOk);
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Export Window"], dataOk);
                }

                return toReturn;
            }
            catch (Exception ex)
            {
                // The message is written only when the trace switch is at error level or higher;
                // the bare throw passes the exception on with its stack trace intact.
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }


        /// <summary>
        /// The caller supplies data presence, the fit and size settings and the table id in tag, so
        /// this one method serves both peak tables; tag also selects the visibility branch near the
        /// end.
        /// </summary>
        private PopupMenuTool PeakTableMenu_Opened(UIDisplayTableContextMenuEventArgs e,
            bool hasData, bool autoFitColumns, bool autoSizeColumns, QualAppUIComponents tag)
        {
            try
            {
                PopupMenuTool toReturn;

                if (e.Location == ContextMenuLocation.Header)
                {
                    // Same header popup as the integration table uses; its tag is overwritten with
                    // this peak table's id.
                    toReturn = ultraToolbarsManager1.Tools["IntegrationListHeaderPopupMenu"] as PopupMenuTool;
                    ((IUIMenuTag)toReturn.SharedProps.Tag).QualAppUIComponents = tag;

                    ButtonTool btn = null;
                    btn = ultraToolbarsManager1.Tools["Restore Sort Order"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = hasData;

                    btn = ultraToolbarsManager1.Tools["Sort Ascending"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = hasData;

                    btn = ultraToolbarsManager1.Tools["Sort Descending"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = hasData;

                    btn = ultraToolbarsManager1.Tools["Remove Column"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = hasData && e.VisibleColumns.Length > 1;

                    SetMenuTag_CopyColumnToClipboard(hasData, e.IndicatedColumn);

                    btn = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = hasData;

                    toReturn.Tools["Auto Fit Columns"].SharedProps.Enabled = hasData;
                    SetCheckOn_MenuStateButton(toReturn, "Auto Fit Columns", autoFitColumns);

                    toReturn.Tools["Auto Size All Columns"].SharedProps.Enabled = hasData;
                    SetCheckOn_MenuStateButton(toReturn, "Auto Size All Columns", autoSizeColumns);

                    PopupMenuTool pup = ultraToolbarsManager1.Tools["Add Integration Columns"] as PopupMenuTool;
                    ((IUIMenuTag)pup.SharedProps.Tag).QualAppUIComponents = tag;
                    // Column names for the submenu are looked up by tag.ToString(), so the table
                    // id doubles as the key for its columns.
                    AddHeadersToContextMenu(pup, e, tag.ToString());
                    toReturn.Tools["Add Integration Columns"].SharedProps.Enabled = (pup.Tools.Count > 0);

                    btn = ultraToolbarsManager1.Tools["Add All Columns"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = (pup.Tools.Count > 0);

                    pup = ultraToolbarsManager1.Tools["Copy Column to Clipboard PopupMenu"] as PopupMenuTool;
                    ((IUIMenuTag)pup.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    pup.SharedProps.Enabled = hasData;

                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Copy to Clipboard"], hasData);
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Print All Rows"], hasData);
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Export Window"], hasData);
                }
                else
                {
                    // Non-header clicks get the peak-list popup, separate from the integration
                    // table's body popup.
                    toReturn = ultraToolbarsManager1.Tools["PeakListPopupMenuTool"] as PopupMenuTool;
                    ((IUIMenuTag)toReturn.SharedProps.Tag).QualAppUIComponents = tag;

                    ButtonTool btn = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    btn.SharedProps.Enabled = hasData && (e.HiddenColumns.Length + e.VisibleColumns.Length > 0);

                    // Edit Peaks receives the event args here, but its enabled state is only set
                    // in the first peak table's branch below.
                    btn = ultraToolbarsManager1.Tools["Edit Peaks"] as ButtonTool;
                    ((IUIMenuTag)btn.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;

                    #region Filter: disable unsupported functionalities for novel peak list
                    // Starts false. Any exception, such as a DataItem that does not wrap a
                    // MassSpectrum or a null reference, is swallowed and leaves it false, so the
                    // menu still opens and Edit Peaks is gated by hasData alone.
                    bool dataSetIsNovelPeakList = false;
                    try
                    {
                        ISpecDescription specDesc = ((MassSpectrum)e.DataItem.InnerDataObject).Description;
                        // Only a spectrum whose SpecSubType is PeakList marks the data set as a
                        // novel peak list.
                        if (specDesc.SpecSubType == SpecSubType.PeakList)
                        {
                            dataSetIsNovelPeakList = true;
                        }
                    }
                    catch
                    {
                    }
                    #endregion

                    // Enabled from hasData alone; these stay usable for novel peak lists too.
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Copy to Clipboard"], hasData);
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Print All Rows"], hasData);
                    m_PLState.EnableGenericMenuItem(toReturn.Tools["Export Window"], hasData);

                    // Recalibrate menu items
                    UpdateRecalibrateMenuItem(e.DataItem);
                    // Recalibrate clear menu item, just call PLState->EnableRecalibrateClearMenuItem
                    m_PLState.EnableRecalibrateClearMenuItem(toReturn.Tools["Recalibrate Clear"]);

                    // The first peak table shows its identification, deconvolution and edit items,
                    // while the second hides them. Because the popup is shared, this branch must
                    // set Visible to True explicitly, or items hidden by an earlier opening from
                    // the second table would stay hidden. A tag that matches neither table leaves
                    // visibility as it was.
                    if (tag == m_msPeaksOneTableWrapper.Id)
                    {
                        UpdatePeakListMFGMenuItem(toReturn, null, e);

                        UpdatePeakListDBSearchMenuItem(toReturn, null, e);

                        toReturn.Tools["Add/Edit Manual Identification"].InstanceProps.Visible = DefaultableBoolean.True;
                        m_PLState.EnableAddEditManualIdentificationMenuItem(toReturn.Tools["Add/Edit Manual Identification"]);
                        toReturn.Tools["Clear Manual Identification"].InstanceProps.Visible = DefaultableBoolean.True;
                        m_PLState.EnableClearManualIdentificationMenuItem(toReturn.Tools["Clear Manual Identification"]);

                        toReturn.Tools["Delete Deconvoluted Peak"].InstanceProps.Visible = DefaultableBoolean.True;
                        m_PLState.EnableDeleteDeconvPeakMenuItem(toReturn.Tools["Delete Deconvoluted Peak"]);

                        toReturn.Tools["Edit Peaks"].InstanceProps.Visible = DefaultableBoolean.True;
                        // Needs data and a spectrum that is not a PeakList subtype; hasData true
                        // with a PeakList spectrum disables Edit Peaks.
                        m_PLState.EnableGenericMenuItem(toReturn.Tools["Edit Peaks"], hasData && !dataSetIsNovelPeakList);
                    }
                    else if (tag == m_msPeaksTwoTableWrapper.Id)
                    {
                        // The second peak table hides all six of these, including the MFG and DB
                        // search items that the first branch updates through its helpers.
                        toReturn.Tools["Run Spectrum MFG"].InstanceProps.Visible = DefaultableBoolean.False;
                        toReturn.Tools["Run Spectrum DB Search"].InstanceProps.Visible = DefaultableBoolean.False;
                        toReturn.Tools["Add/Edit Manual Identification"].InstanceProps.Visible = DefaultableBoolean.False;
                        toReturn.Tools["Clear Manual Identification"].InstanceProps.Visible = DefaultableBoolean.False;
                        toReturn.Tools["Delete Deconvoluted Peak"].InstanceProps.Visible = DefaultableBoolean.False;
                        toReturn.Tools["Edit Peaks"].InstanceProps.Visible = DefaultableBoolean.False;
                    }
                }

                // The caller receives the same popup instance each time, freshly retagged and
                // re-enabled.
                return toReturn;
            }
            catch (Exception ex)
            {
                // Logged only at error trace level, then rethrown unchanged so the caller still
                // sees the failure.
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Makes the display-level submenu visible in parentPopup, tags it with the table id, and
        /// enables its three expand items from hasData.
        /// </summary>
        private void UpdateDisaplyLevelPopupMenuItems(PopupMenuTool parentPopup, QualAppUIComponents tag, bool hasData, bool hasHighlightedData)
        {

            // The submenu is looked up among parentPopup's tools, and Visible is set on that
            // instance, so it shows in this parent popup.
            PopupMenuTool expandPopup = parentPopup.Tools["DisplayLevelsPopupMenuTool"] as PopupMenuTool;
            expandPopup.InstanceProps.Visible = DefaultableBoolean.True;
            ((IUIMenuTag)expandPopup.SharedProps.Tag).QualAppUIComponents = tag;

            expandPopup.Tools["Expand Level 1"].SharedProps.Enabled = hasData;
            expandPopup.Tools["Expand Level 2"].SharedProps.Enabled = hasData;
            expandPopup.Tools["Expand All Levels"].SharedProps.Enabled = hasData;


        }
        /// <summary>
        /// Makes the expand submenu visible in parentPopup and tags it; the two items use different
        /// conditions.
        /// </summary>
        private void UpdateExpandRowsPopupMenuItems(PopupMenuTool parentPopup, QualAppUIComponents tag, bool hasData, bool hasHighlightedData)
        {

            PopupMenuTool expandPopup = parentPopup.Tools["ExpandPopupMenuTool"] as PopupMenuTool;
            expandPopup.InstanceProps.Visible = DefaultableBoolean.True;
            ((IUIMenuTag)expandPopup.SharedProps.Tag).QualAppUIComponents = tag;

            expandPopup.Tools["Expand All Rows"].SharedProps.Enabled = hasData;
            // With data present but nothing highlighted, Expand All Rows is enabled and Expand
            // Highlighted Rows is disabled.
            expandPopup.Tools["Expand Highlighted Rows"].SharedProps.Enabled = hasHighlightedData;

        }
        /// <summary>
        /// Mirror of the expand helper: the collapse submenu is shown and tagged, and each of its
        /// items is gated separately.
        /// </summary>
        private void UpdateCollapseRowsPopupMenuItems(PopupMenuTool parentPopup, QualAppUIComponents tag, bool hasData, bool hasHighlightedData)
        {
            PopupMenuTool collapsePopup = parentPopup.Tools["CollapsePopupMenuTool"] as PopupMenuTool;
            collapsePopup.InstanceProps.Visible = DefaultableBoolean.True;
            ((IUIMenuTag)collapsePopup.SharedProps.Tag).QualAppUIComponents = tag;

            collapsePopup.Tools["Collapse All Rows"].SharedProps.Enabled = hasData;
            // Depends only on hasHighlightedData, so it can be enabled or disabled independently
            // of Collapse All Rows.
            collapsePopup.Tools["Collapse All Except Highlighted Rows"].SharedProps.Enabled = hasHighlightedData;
        }
    }
}
