/*
 * These handlers choose and prepare a context menu when a table is right-clicked in the compound
 * list, MS/MS details or formula calculator view. Each reads the event's Location to tell a header
 * click from a row click, fetches a popup menu from ultraToolbarsManager1 by key, and writes the
 * owning wrapper's Id or the event args into the IUIMenuTag held in the tool's SharedProps.Tag.
 * Items are then enabled or checked from whether the view has data. Tools such as "Add/Remove
 * Columns" and the sort buttons are looked up from the same manager by every handler, so each
 * opening overwrites their tags and enabled state. Any exception is traced and rethrown.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	partial class QualForm
	{
        /// <summary>
        /// Builds the compound list menu: the header menu comes from a helper, while the row menu
        /// is the shared "CompoundListPopupMenuTool" with its tag, checks and enabled states
        /// refreshed for this table.
        /// </summary>
        private PopupMenuTool CompoundIdMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool popupMenuTool;
                // Both flags are computed once and reused by every enable decision below, so they
                // reflect the table's state at the moment the menu opens.
                bool hasData = m_PLState.HasData( m_compoundIdTableWrapper.IUIUpdateDisplay );
                bool hasHighlightedData = m_PLState.HasHighlightedData( m_compoundIdTableWrapper.IUIUpdateDisplay );

                // The args are cast to their base type to read Location; only a Header click takes
                // the first branch, and every other location gets the row menu.
                if ( ((UIDisplayContextMenuEventArgs)e).Location == ContextMenuLocation.Header )
                {
                    // The helper receives the wrapper and hasData and returns the menu to show for
                    // a header click.
                    popupMenuTool = SampleInfoHeaderPopupMenuTool_EnableButtons( e, m_compoundIdTableWrapper, hasData );
                    // InstanceProps changes only this instance of the tool on this menu, unlike
                    // SharedProps, which applies to every instance of the tool.
                    popupMenuTool.Tools[ "Hide Empty Columns" ].InstanceProps.Visible = DefaultableBoolean.True;
                }
                else
                {
                    // Storing the wrapper Id in the tag records which table this shared menu was
                    // opened for.
                    popupMenuTool = ultraToolbarsManager1.Tools[ "CompoundListPopupMenuTool" ] as PopupMenuTool;
                    ( popupMenuTool.SharedProps.Tag as IUIMenuTag ).QualAppUIComponents = m_compoundIdTableWrapper.Id;
                    ButtonTool addRemoveColumns = ultraToolbarsManager1.Tools[ "Add/Remove Columns" ] as ButtonTool;
                    ( addRemoveColumns.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    // Needs data and at least one column of either kind: 2 hidden plus 0 visible
                    // gives 2 and enables it, while 0 plus 0 disables it.
                    addRemoveColumns.SharedProps.Enabled = (hasData && ( ( e.HiddenColumns.Length + e.VisibleColumns.Length ) > 0 ));
                    popupMenuTool.Tools[ "Display Hidden Compounds" ].SharedProps.Enabled = hasData;
                    // The check mark mirrors the table's current ShowHiddenItems setting, so it is
                    // redrawn on every opening.
                    SetCheckOn_MenuStateButton( popupMenuTool, "Display Hidden Compounds", m_compoundIdTableWrapper.IUITableDisplay.ShowHiddenItems );
                    // The clicked row's DataItem is passed so the show and hide items can reflect
                    // that row.
                    UpdateShowHideMenuItems( popupMenuTool, ((UIDisplayContextMenuEventArgs)e).DataItem );
                    popupMenuTool.Tools[ "Display Tables Vertically" ].SharedProps.Enabled = hasData;
                    // The value is inverted: "Display Tables Vertically" is checked when
                    // NestHorizontally is false.
                    SetCheckOn_MenuStateButton( popupMenuTool, "Display Tables Vertically", !m_compoundIdTableWrapper.IUINestedTableDisplay.NestHorizontally );

                    // These three helpers get the table Id and both flags, so highlighted rows can
                    // drive their item states separately from hasData.
                    UpdateDisaplyLevelPopupMenuItems( popupMenuTool, m_compoundIdTableWrapper.Id, hasData, hasHighlightedData );
                    UpdateExpandRowsPopupMenuItems  ( popupMenuTool, m_compoundIdTableWrapper.Id, hasData, hasHighlightedData );
                    UpdateCollapseRowsPopupMenuItems( popupMenuTool, m_compoundIdTableWrapper.Id, hasData, hasHighlightedData );

                    // enable menu items selectively
                    m_PLState.EnableCompoundMFGMenuItem              ( popupMenuTool.Tools[ "Run Compound MFG"             ] );
                    // Each item's enabled state is decided by m_PLState from its own rules, not
                    // from hasData here.
                    m_PLState.EnableCompoundDBSearchMenuItem         ( popupMenuTool.Tools[ "Run Compound DB Search"       ] );
                    m_PLState.EnableMatchSequenceMenuItem            ( popupMenuTool.Tools[ "Match Sequences"              ] );
                    m_PLState.EnableLibrarySearchForCompoundMenuItem ( popupMenuTool.Tools[ "Library Search for Compounds" ] );
                    m_PLState.EnableLibrarySearchUsingNISTMenuItem   ( popupMenuTool.Tools[ "Library Search Using NIST"    ] );
                    m_PLState.EnableAddEditManualIdentificationMenuItem( popupMenuTool.Tools[ "Add/Edit Manual Identification" ] );
                    // The item is made visible on this menu first; m_PLState then sets whether it
                    // is enabled.
                    popupMenuTool.Tools[ "Clear Manual Identification" ].InstanceProps.Visible = DefaultableBoolean.True;
                    m_PLState.EnableClearManualIdentificationMenuItem ( popupMenuTool.Tools[ "Clear Manual Identification" ] );
                    m_PLState.EnableExtractMissingDataMenuItem       ( popupMenuTool.Tools[ "Extract Missing Data"         ] );
                    // These three output items are enabled only when the table has data.
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Copy to Clipboard" ], hasData );
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Print All Rows"    ], hasData );
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Export Window"     ], hasData );
                }

                return popupMenuTool;
            }
            catch ( Exception ex )
            {
                // The error is traced only when the switch allows error output; the bare throw
                // then rethrows the same exception with its stack trace intact, so the caller
                // still sees the failure.
                Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
                throw;
            }
        }

        /// <summary>
        /// Builds the MS/MS details menu: a header click gets the full column and sort menu, and a
        /// row click gets the shorter "MSActualsPopupMenuTool".
        /// </summary>
        private PopupMenuTool MSMSDetailsMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool popupMenuTool;
                bool hasData = m_PLState.HasData( m_msmsDetailsTableWrapper.IUIUpdateDisplay );

                if ( ((UIDisplayContextMenuEventArgs)e).Location == ContextMenuLocation.Header )
                {
                    // The header menu key is shared with the formula calculator handler, so the Id
                    // stored in its tag decides which table later commands act on.
                    popupMenuTool = ultraToolbarsManager1.Tools[ "IntegrationListHeaderPopupMenu" ] as PopupMenuTool;
                    ( popupMenuTool.SharedProps.Tag as IUIMenuTag ).QualAppUIComponents = m_msmsDetailsTableWrapper.Id;
                    popupMenuTool.Tools[ "Auto Fit Columns"      ].SharedProps.Enabled = hasData;
                    // Check marks follow the table's AutoFitHeaders and AutoSizeColumns settings
                    // as they stand when the menu opens.
                    SetCheckOn_MenuStateButton( popupMenuTool, "Auto Fit Columns",      m_msmsDetailsTableWrapper.IUITableDisplay.AutoFitHeaders );
                    popupMenuTool.Tools[ "Auto Size All Columns" ].SharedProps.Enabled = hasData;
                    SetCheckOn_MenuStateButton( popupMenuTool, "Auto Size All Columns", m_msmsDetailsTableWrapper.IUITableDisplay.AutoSizeColumns );

                    // One variable is reused for each button fetched in turn; each button gets the
                    // event args in its tag and its enabled state set before the next is fetched.
                    ButtonTool menuItem = null;
                    menuItem = ultraToolbarsManager1.Tools[ "Restore Sort Order" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    menuItem.SharedProps.Enabled = hasData;
                    menuItem = ultraToolbarsManager1.Tools[ "Sort Ascending" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    menuItem.SharedProps.Enabled = hasData;
                    menuItem = ultraToolbarsManager1.Tools[ "Sort Descending" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    menuItem.SharedProps.Enabled = hasData;
                    menuItem = ultraToolbarsManager1.Tools[ "Remove Column" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    // Needs more than one visible column: with 3 visible, Remove Column is
                    // enabled, but with 1 visible it is disabled, so this item cannot remove the
                    // last visible column.
                    menuItem.SharedProps.Enabled = (hasData && (e.VisibleColumns.Length > 1));
                    // The helper is given the column under the pointer and the data flag.
                    SetMenuTag_CopyColumnToClipboard( hasData, e.IndicatedColumn );
                    menuItem = ultraToolbarsManager1.Tools[ "Add/Remove Columns" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    menuItem.SharedProps.Enabled = hasData;
                    // The submenu is filled by AddHeadersToContextMenu, which is given the event
                    // args and the wrapper's ToString text.
                    PopupMenuTool addColumnsToSubMenu = ultraToolbarsManager1.Tools[ "Add Integration Columns" ] as PopupMenuTool;
                    ( addColumnsToSubMenu.SharedProps.Tag as IUIMenuTag ).QualAppUIComponents = m_msmsDetailsTableWrapper.Id;
                    AddHeadersToContextMenu( addColumnsToSubMenu, e, m_msmsDetailsTableWrapper.ToString() );
                    // The parent entry is enabled only if the fill step left at least one tool in
                    // the submenu.
                    popupMenuTool.Tools[ "Add Integration Columns" ].SharedProps.Enabled = ( addColumnsToSubMenu.Tools.Count > 0 );
                    menuItem = ultraToolbarsManager1.Tools[ "Add All Columns" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    // "Add All Columns" follows the same count, so it is disabled whenever the
                    // submenu is empty.
                    menuItem.SharedProps.Enabled = ( addColumnsToSubMenu.Tools.Count > 0 );
                    // The same variable now holds the copy-column popup; unlike the add-columns
                    // submenu, it gets the event args in its tag rather than the table Id.
                    addColumnsToSubMenu = ultraToolbarsManager1.Tools[ "Copy Column to Clipboard PopupMenu" ] as PopupMenuTool;
                    ( addColumnsToSubMenu.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    addColumnsToSubMenu.SharedProps.Enabled = hasData;
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Copy to Clipboard" ], hasData );
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Print All Rows"    ], hasData );
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Export Window"     ], hasData );
                }
                else
                {
                    // The row menu only sets the table Id, the "Add/Remove Columns" state and the
                    // three output items.
                    popupMenuTool = ultraToolbarsManager1.Tools[ "MSActualsPopupMenuTool" ] as PopupMenuTool;
                    ( popupMenuTool.SharedProps.Tag as IUIMenuTag ).QualAppUIComponents = m_msmsDetailsTableWrapper.Id;
                    ButtonTool addRemoveColumns = ultraToolbarsManager1.Tools[ "Add/Remove Columns" ] as ButtonTool;
                    ( addRemoveColumns.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    // Same rule as the compound list: data plus at least one column in hidden and
                    // visible combined.
                    addRemoveColumns.SharedProps.Enabled = (hasData && ( ( e.HiddenColumns.Length + e.VisibleColumns.Length ) > 0 ));
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Copy to Clipboard" ], hasData );
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Print All Rows"    ], hasData );
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Export Window"     ], hasData );
                }

                return popupMenuTool;
            }
            catch ( Exception ex )
            {
                Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
                throw;
            }
        }
        /// <summary>
        /// Follows the MS/MS details handler step for step, with the formula calculator wrapper in
        /// place of the MS/MS details one.
        /// </summary>
        private PopupMenuTool FormulaCalculatorMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool popupMenuTool;
                // The data check uses the wrapper's IUIToolDisplay, where the other two handlers
                // pass IUIUpdateDisplay.
                bool hasData = m_PLState.HasData( m_formulaCalculatorWrapper.IUIToolDisplay );

                if ( ((UIDisplayContextMenuEventArgs)e).Location == ContextMenuLocation.Header )
                {
                    // Shares the header menu with the MS/MS details view; this line's tag write
                    // makes the formula calculator its current owner.
                    popupMenuTool = ultraToolbarsManager1.Tools[ "IntegrationListHeaderPopupMenu" ] as PopupMenuTool;
                    ( popupMenuTool.SharedProps.Tag as IUIMenuTag ).QualAppUIComponents = m_formulaCalculatorWrapper.Id;
                    popupMenuTool.Tools[ "Auto Fit Columns"      ].SharedProps.Enabled = hasData;
                    SetCheckOn_MenuStateButton( popupMenuTool, "Auto Fit Columns",      m_formulaCalculatorWrapper.IUITableDisplay.AutoFitHeaders );
                    popupMenuTool.Tools[ "Auto Size All Columns" ].SharedProps.Enabled = hasData;
                    SetCheckOn_MenuStateButton( popupMenuTool, "Auto Size All Columns", m_formulaCalculatorWrapper.IUITableDisplay.AutoSizeColumns );

                    ButtonTool menuItem = null;
                    menuItem = ultraToolbarsManager1.Tools[ "Restore Sort Order" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    menuItem.SharedProps.Enabled = hasData;
                    menuItem = ultraToolbarsManager1.Tools[ "Sort Ascending" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    menuItem.SharedProps.Enabled = hasData;
                    menuItem = ultraToolbarsManager1.Tools[ "Sort Descending" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    menuItem.SharedProps.Enabled = hasData;
                    menuItem = ultraToolbarsManager1.Tools[ "Remove Column" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    // With a single visible column the item is disabled, the same as in the MS/MS
                    // details header menu.
                    menuItem.SharedProps.Enabled = (hasData && (e.VisibleColumns.Length > 1));
                    SetMenuTag_CopyColumnToClipboard( hasData, e.IndicatedColumn );
                    menuItem = ultraToolbarsManager1.Tools[ "Add/Remove Columns" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    menuItem.SharedProps.Enabled = hasData;
                    PopupMenuTool addColumnsToSubMenu = ultraToolbarsManager1.Tools[ "Add Integration Columns" ] as PopupMenuTool;
                    ( addColumnsToSubMenu.SharedProps.Tag as IUIMenuTag ).QualAppUIComponents = m_formulaCalculatorWrapper.Id;
                    // The submenu is rebuilt here from this wrapper's name and the event args,
                    // replacing whatever an earlier opening put in it.
                    AddHeadersToContextMenu( addColumnsToSubMenu, e, m_formulaCalculatorWrapper.ToString() );
                    // The parent entry is enabled only when the rebuilt submenu holds at least one
                    // tool.
                    popupMenuTool.Tools[ "Add Integration Columns" ].SharedProps.Enabled = ( addColumnsToSubMenu.Tools.Count > 0 );
                    menuItem = ultraToolbarsManager1.Tools[ "Add All Columns" ] as ButtonTool;
                    ( menuItem.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    menuItem.SharedProps.Enabled = ( addColumnsToSubMenu.Tools.Count > 0 );
                    addColumnsToSubMenu = ultraToolbarsManager1.Tools[ "Copy Column to Clipboard PopupMenu" ] as PopupMenuTool;
                    ( addColumnsToSubMenu.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    addColumnsToSubMenu.SharedProps.Enabled = hasData;
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Copy to Clipboard" ], hasData );
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Print All Rows"    ], hasData );
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Export Window"     ], hasData );
                }
                else
                {
                    // Row clicks reuse the "MSActualsPopupMenuTool" menu, retagged with this
                    // wrapper's Id.
                    popupMenuTool = ultraToolbarsManager1.Tools[ "MSActualsPopupMenuTool" ] as PopupMenuTool;
                    ( popupMenuTool.SharedProps.Tag as IUIMenuTag ).QualAppUIComponents = m_formulaCalculatorWrapper.Id;
                    ButtonTool addRemoveColumns = ultraToolbarsManager1.Tools[ "Add/Remove Columns" ] as ButtonTool;
                    ( addRemoveColumns.SharedProps.Tag as IUIMenuTag ).UIDisplayContextMenuEventArgs = (UIDisplayContextMenuEventArgs)e;
                    // Enabled only when there is data and the hidden and visible column counts sum
                    // to more than zero.
                    addRemoveColumns.SharedProps.Enabled = (hasData && ( ( e.HiddenColumns.Length + e.VisibleColumns.Length ) > 0 ));
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Copy to Clipboard" ], hasData );
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Print All Rows"    ], hasData );
                    m_PLState.EnableGenericMenuItem ( popupMenuTool.Tools[ "Export Window"     ], hasData );
                }

                return popupMenuTool;
            }
            catch ( Exception ex )
            {
                // Logs the message under the error switch, then rethrows so the menu-opening
                // caller still receives the exception.
                Trace.WriteLineIf( traceSwitch.TraceError, TraceMessages.Caught, ex.Message );
                throw;
            }
        }
	}
}
