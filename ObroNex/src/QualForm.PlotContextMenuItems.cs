/*
 * Fills and enables the items of a plot's right-click menu, built from Infragistics toolbar tools.
 * AddPlotTitlesToContextMenu rebuilds a popup so that it holds the previous/next navigation items
 * followed by one button per data item in the plot. The other methods look up fixed menu tools by
 * string key and set their enabled, visible or check state, mostly from answers given by
 * m_PLState. Several of them also store the current plot event args in a button's tag so its click
 * handler can read the plot's ranges. Tool keys used here must match those registered with
 * ultraToolbarsManager1.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using Agilent.MassSpectrometry.DataAnalysis;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinToolbars;
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Windows.Forms;


    internal partial class QualForm : Form
    {
        // ---------------------------------------------------------


        /// <summary>
        /// Add the names of the other plots to the plot context menu.
        /// </summary>
        private void AddPlotTitlesToContextMenu(PopupMenuTool columnPopup, UIDisplayPlotContextMenuEventArgs ePlot)
        {
            // Any failure in the rebuild is traced and then rethrown, so the caller still sees it.
            try
            {
                // remove prev and next then add below, or it gets mixed up
                // do this in a loop to get around whatever bug Infra has
                foreach (ToolBase tb in columnPopup.Tools)
                {
                    try
                    {
                        if (tb.Key == "Next Top Plot")
                        {
                            // Breaking right after Remove leaves the loop before the changed
                            // collection is enumerated any further.
                            columnPopup.Tools.Remove(tb);
                            break;
                        }
                    }
                    catch (Exception)
                    {  /* ignore */ }
                }
                foreach (ToolBase tb in columnPopup.Tools)
                {
                    try
                    {
                        if (tb.Key == "Prev Top Plot")
                        {
                            columnPopup.Tools.Remove(tb);
                            break;
                        }
                    }
                    catch (Exception)
                    {   /* ignore */ }
                }
                // Each pass removes the popup's first tool from the manager. The loop only ends
                // once that removal also takes the instance off this popup, leaving the popup
                // empty for the rebuild.
                while (columnPopup.Tools.Count > 0)
                {
                    try
                    {
                        this.ultraToolbarsManager1.Tools.Remove(columnPopup.Tools[0]);
                    }
                    catch (Exception)
                    {   /* ignore */
                    }
                }

                // The navigation items are re-added first so that they always sit above the list
                // of data items.
                columnPopup.Tools.AddTool("Prev Top Plot");
                columnPopup.Tools.AddTool("Next Top Plot");

                foreach (IDataItem item in ePlot.Items)
                {
                    // The key joins the description with the item ID written in invariant culture.
                    // For example, description "TIC" and ID 3 give "TIC3", so items that share a
                    // description still get distinct keys.
                    string key = item.DisplayPreferences.Description + item.ItemID.ToString(CultureInfo.InvariantCulture.NumberFormat);

                    ButtonTool bt = new ButtonTool(key);

                    IFXData xicData;
                    // Items holding IFXData are captioned with their own title; every other item
                    // falls back to its description.
                    if ((xicData = item.DataObj as IFXData) != null)
                    {
                        bt.SharedProps.Caption = xicData.Title;
                    }
                    else
                    {
                        bt.SharedProps.Caption = item.DisplayPreferences.Description;
                    }
                    // The menu text takes the item's primary plot colour, so entries match their
                    // traces.
                    bt.SharedProps.AppearancesSmall.AppearanceOnMenu.ForeColor = item.DisplayPreferences.PrimaryColor;
                    // The tag carries the data item itself, so a click can tell which plot item
                    // was chosen.
                    UIMenuTag uiTag = new UIMenuTag(bt.SharedProps.Caption);
                    uiTag.IDataItem = item;
                    bt.SharedProps.Tag = uiTag;

                    // if it's getting added to the popup only need it once
                    try
                    {
                        // If the manager already holds a tool with this key, the failure is
                        // ignored, and AddTool below still places an instance of the existing tool
                        // in the popup.
                        this.ultraToolbarsManager1.Tools.Add(bt);
                    }
                    catch (Exception) { /* ignore */ }

                    columnPopup.Tools.AddTool(key);
                }
            }
            catch (Exception ex)
            {
                // The message is traced before the rethrow, keeping the original stack.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Show/hide menu item support.
        /// </summary>
        /// <param name="item"></param>
        private void UpdateShowHideMenuItems(PopupMenuTool parentPopup, IDataItem item)
        {
            // These two lookups sit outside any try, unlike the later steps, so a missing submenu
            // surfaces to the caller as an exception.
            PopupMenuTool hideTool = parentPopup.Tools["Hide PopupMenu"] as PopupMenuTool;
            PopupMenuTool showTool = parentPopup.Tools["Show PopupMenu"] as PopupMenuTool;

            // Hide items
            m_PLState.EnableCheckmarkHighlightedMenuItem(hideTool.Tools["Hide Highlighted"]);

            // Show items
            m_PLState.EnableCheckmarkHighlightedMenuItem(showTool.Tools["Show Highlighted"]);

            // Hide items
            m_PLState.EnableShowOnlyHighlightedMenuItem(hideTool.Tools["Hide All Except Highlighted"]);

            // Show items
            m_PLState.EnableShowOnlyHighlightedMenuItem(showTool.Tools["Show Only Highlighted"]);

            // Show All has no counterpart on the hide submenu, so only the show submenu gets it.
            m_PLState.EnableShowAllItemsMenuItem(showTool.Tools["Show All Items"]);


            // Set the 'Show Items Below' item
            try
            {
                ButtonTool bt = showTool.Tools["Show Items Below"] as ButtonTool;
                // The item is shown only when the menu was opened on a specific item; with a null
                // item it is hidden. Lookup failures are swallowed.
                if (item != null)
                {
                    bt.SharedProps.Enabled = m_PLState.EnableShowItemsBelowMenuItem;
                    bt.InstanceProps.Visible = DefaultableBoolean.True;
                }
                else
                {
                    bt.InstanceProps.Visible = DefaultableBoolean.False;
                }
            }
            catch (Exception) { }

            // With no item, Expand Items Below is left untouched and keeps whatever state it had
            // before.
            if (item != null)
            {
                try
                {
                    ButtonTool bt = parentPopup.Tools["Expand Items Below"] as ButtonTool;
                    bt.SharedProps.Enabled = m_PLState.EnableExpandItemsBelow;
                }
                catch (Exception) { }

            }
        }

        private void UpdateExtractHighlightedChromMenuItems(PopupMenuTool parentPopup)
        {
            PopupMenuTool toolExtractHighlighted = parentPopup.Tools["Extract Highlighted Chromatogram PopupMenu"] as PopupMenuTool;
            // The submenu is enabled first, then each of its two children is set by its own rule.
            m_PLState.EnableGenericMenuItem(toolExtractHighlighted);

            m_PLState.EnableExtractChromsAddToMethodMenuItem(toolExtractHighlighted.Tools["Extract Highlighted Chromatograms Add to Method"]);
            m_PLState.EnableExtractChromsFromFilesMenuItem(toolExtractHighlighted.Tools["Extract Highlighted Chromatograms From Files"]);
        }

        private void UpdateExtractEICMenuItems(PopupMenuTool parentPopup, UIDisplayPlotContextMenuEventArgs ePlot)
        {
            // The submenu's enabled state comes from a plain flag, separate from the range test
            // applied to its children.
            parentPopup.Tools["Extract EIC PopupMenu"].SharedProps.Enabled = m_PLState.EnableExtractEICMenuItem;

            PopupMenuTool toolExtractEIC = parentPopup.Tools["Extract EIC PopupMenu"] as PopupMenuTool;
            // Both EIC children use the same range test, and each receives this event's args so
            // its handler sees the current ranges.
            toolExtractEIC.Tools["Extract EIC At Maxima"].SharedProps.Enabled = m_PLState.UseRangeForConditionalPopup(ePlot.Ranges);
            (toolExtractEIC.Tools["Extract EIC At Maxima"].SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = ePlot;

            toolExtractEIC.Tools["Extract EIC Over Ranges"].SharedProps.Enabled = m_PLState.UseRangeForConditionalPopup(ePlot.Ranges);
            (toolExtractEIC.Tools["Extract EIC Over Ranges"].SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = ePlot;

        }

        private void UpdateCopyMassRangeMenuItems(PopupMenuTool parentPopup, UIDisplayPlotContextMenuEventArgs ePlot)
        {
            // A single range test drives the submenu and its children. When it fails, the children
            // are neither re-enabled nor given the new event args.
            bool isEnabled = m_PLState.EnableCopyMassRangeMenuItem(ePlot.Ranges);
            PopupMenuTool copyMassTool = parentPopup.Tools["Copy Mass Range PopupMenu"] as PopupMenuTool;
            m_PLState.EnableGenericMenuItem(copyMassTool, isEnabled);

            if (isEnabled)
            {
                ButtonTool btCopyMass = copyMassTool.Tools["Copy Mass to ExcludeMasses"] as ButtonTool;
                (btCopyMass.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = ePlot;
                m_PLState.EnableGenericMenuItem(btCopyMass, isEnabled);
                btCopyMass = copyMassTool.Tools["Copy Mass to MFE"] as ButtonTool;
                (btCopyMass.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = ePlot;
                m_PLState.EnableGenericMenuItem(btCopyMass, isEnabled);

                // The Deconvolution target also receives the current event args in its tag.
                btCopyMass = copyMassTool.Tools["Copy Mass to Deconvolution"] as ButtonTool;
                (btCopyMass.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = ePlot;
                m_PLState.EnableGenericMenuItem(copyMassTool);
            }
        }

        private void UpdateCopyTimeRangeMenuItems(PopupMenuTool parentPopup, UIDisplayPlotContextMenuEventArgs ePlot)
        {
            PopupMenuTool copyTool =
                parentPopup.Tools["Copy Time Range PopupMenu"] as PopupMenuTool;
            // The returned result gates the children, so the noise-region and MFE items only get
            // fresh event args when a time range is usable.
            if (m_PLState.EnableCopyTimeRangeMenuItem(copyTool, ePlot.Ranges))
            {
                m_PLState.EnableGenericMenuItem(copyTool.Tools["Copy Time to Noise Region"]);
                (copyTool.Tools["Copy Time to Noise Region"].SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = ePlot;
                m_PLState.EnableGenericMenuItem(copyTool.Tools["Copy Time to MFE"]);
                (copyTool.Tools["Copy Time to MFE"].SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = ePlot;
            }
        }




    }
}
