using System;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : Form
    {
        /// <summary>
        /// Prepares the context menu of the obsolete peak table (m_obsoleteTableWrapper):
        /// a header menu when the column header was clicked, otherwise the table menu.
        /// </summary>
        /// <param name="e">The context menu event data of the table.</param>
        /// <returns>The menu to show.</returns>
        private PopupMenuTool SequenceMatchTableMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool theMenu;
                // Both flags are read once before the branch, and each branch uses them for every
                // item.
                bool dataPresent = m_PLState.HasData(m_obsoleteTableWrapper.IUIUpdateDisplay);
                bool dataSelected = m_PLState.HasHighlightedData(m_obsoleteTableWrapper.IUIUpdateDisplay);
                if (e.Location == ContextMenuLocation.ColumnHeader)
                {
                    // For reference, here are the tool names used in this context menu
                    //***********************************************
                    // "SampleInfoHeaderPopupMenuTool"              
                    //      "Auto Fit Columns"  
                    //      "Auto Size All Columns" 
                    //      "Restore Sort Order"    
                    //      "Sort Ascending"    
                    //      "Sort Descending"   
                    //      "Remove Column" 
                    //      "Copy Column to Clipboard PopupMenu"    
                    //          "Copy Column to Clipboard"  
                    //          "Copy with Selection Column to Clipboard"   
                    //      "Add/Remove Columns"
                    //      "Add SampleInfo Columns"
                    //          "Column1"
                    //          "Column2"
                    //          "Column3"
                    //      "Add All Columns"
                    //***********************************************
                    theMenu = ultraToolbarsManager1.Tools["SampleInfoHeaderPopupMenuTool"] as PopupMenuTool;
                    ((IUIMenuTag)(theMenu.SharedProps.Tag)).QualAppUIComponents = m_obsoleteTableWrapper.Id;

                    // An auto-fit item is enabled only when data is present, while its check mark
                    // always shows the display's current setting.
                    theMenu.Tools["Auto Fit Columns"].SharedProps.Enabled = dataPresent;
                    SetCheckOn_MenuStateButton(theMenu, "Auto Fit Columns", m_obsoleteTableWrapper.IUITableDisplay.AutoFitHeaders);
                    theMenu.Tools["Auto Size All Columns"].SharedProps.Enabled = dataPresent;
                    SetCheckOn_MenuStateButton(theMenu, "Auto Size All Columns", m_obsoleteTableWrapper.IUITableDisplay.AutoSizeColumns);

                    // These button tools are fetched from the manager's shared Tools collection,
                    // not from theMenu. The event args stored in each tag are the only thing that
                    // tells the shared command which column and display the click came from.
                    ButtonTool buttonTool = null;
                    buttonTool = ultraToolbarsManager1.Tools["Restore Sort Order"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    buttonTool.SharedProps.Enabled = dataPresent;

                    buttonTool = ultraToolbarsManager1.Tools["Sort Ascending"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    buttonTool.SharedProps.Enabled = dataPresent;

                    buttonTool = ultraToolbarsManager1.Tools["Sort Descending"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    buttonTool.SharedProps.Enabled = dataPresent;

                    buttonTool = ultraToolbarsManager1.Tools["Remove Column"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    // At least two columns must stay visible before one can be removed, so the
                    // table never loses its last visible column. With one visible column the item
                    // is disabled even when data is present.
                    buttonTool.SharedProps.Enabled = dataPresent && e.VisibleColumns.Length > 1;

                    // This sets the tag of the shared copy-column tools to the clicked column. It
                    // must run before the submenu enable below, which only checks dataPresent.
                    SetMenuTag_CopyColumnToClipboard(dataPresent, e.IndicatedColumn);

                    buttonTool = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    buttonTool.SharedProps.Enabled = dataPresent;

                    //***********************************************
                    // "Add SampleInfo Columns"
                    //      "Column1"
                    //      "Column2"
                    //***********************************************
                    PopupMenuTool theSubMenu = ultraToolbarsManager1.Tools["Add SampleInfo Columns"] as PopupMenuTool;
                    ((IUIMenuTag)(theSubMenu.SharedProps.Tag)).QualAppUIComponents = m_obsoleteTableWrapper.Id;
                    // The submenu is refilled for this table on each open, so its tool count only
                    // holds after this call. The two enable checks below depend on running after
                    // it.
                    AddHeadersToContextMenu(theSubMenu, e, m_obsoleteTableWrapper.ToString());
                    // When there are no columns to add, both the submenu and "Add All Columns" are
                    // disabled. The submenu item is reached through theMenu, while "Add All
                    // Columns" is reached through the manager.
                    theMenu.Tools["Add SampleInfo Columns"].SharedProps.Enabled = theSubMenu.Tools.Count > 0;

                    buttonTool = ultraToolbarsManager1.Tools["Add All Columns"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    // "Add All Columns" follows the submenu count, not dataPresent, so it can be
                    // enabled even when the table holds no data, as long as columns are listed.
                    buttonTool.SharedProps.Enabled = theSubMenu.Tools.Count > 0;

                    //***********************************************
                    // "Copy Column to Clipboard PopupMenu"    
                    //      "Copy Column to Clipboard"  
                    //      "Copy with Selection Column to Clipboard"   
                    //***********************************************
                    theSubMenu = ultraToolbarsManager1.Tools["Copy Column to Clipboard PopupMenu"] as PopupMenuTool;
                    ((IUIMenuTag)(theSubMenu.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    // Like its parent, this copy submenu gets the click event in its tag so that
                    // its child items can find the column.
                    theSubMenu.SharedProps.Enabled = dataPresent;

                    // Enable/Disable these menu choices
                    //      "Copy to Clipboard"
                    //      "Print All Rows"
                    //      "Export Window"
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Copy to Clipboard"], dataPresent);
                    // Print and export follow the same data-present rule through the shared
                    // helper.
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Print All Rows"], dataPresent);
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Export Window"], dataPresent);

                    //***********************************************
                }

                //***************************LOGICAL************************
                else // right mouse click in the table
                //**********************************************************
                {
                    // For reference, here are the tool names used in the context menu
                    //***********************************************
                    //SampleInfoPopupMenuTool
                    //      "Display Tables Vertically"
                    //      "Expand Rows"
                    //      "Expand All Rows and Cells"
                    //      "Collapse Rows"
                    //      "Collapse All"
                    //      "Collapse All Rows and Cells"
                    //      "New Display Level"
                    //      "Clear Default Rows to Display"
                    //      "Add/ Remove Columns"
                    //      "Copy to Clipboard"
                    //      "Print All Rows"
                    //      "Export Window"
                    //      "Mass Actuals"
                    //      "Delete Mass Formula"
                    //      "Add/Edit Manual Identification"
                    //***********************************************
                    theMenu = ultraToolbarsManager1.Tools["SampleInfoPopupMenuTool"] as PopupMenuTool;
                    ((IUIMenuTag)(theMenu.SharedProps.Tag)).QualAppUIComponents = m_obsoleteTableWrapper.Id;
                                        
                    // This vertical-layout toggle is only usable when data is present.
                    theMenu.Tools["Display Tables Vertically"].SharedProps.Enabled = dataPresent;
                    // The check mark shows the reverse of NestHorizontally, so checked means the
                    // nested tables are stacked vertically.
                    SetCheckOn_MenuStateButton(theMenu, "Display Tables Vertically", !m_obsoleteTableWrapper.IUINestedTableDisplay.NestHorizontally);

                    // These three helpers get both the presence flag and the selection flag, so
                    // expand, display-level and collapse items can depend on a selected row.
                    // dataSelected is used only here.
                    UpdateExpandRowsPopupMenuItems(theMenu, m_obsoleteTableWrapper.Id, dataPresent, dataSelected);
                    UpdateDisaplyLevelPopupMenuItems(theMenu, m_obsoleteTableWrapper.Id, dataPresent, dataSelected);
                    UpdateCollapseRowsPopupMenuItems(theMenu, m_obsoleteTableWrapper.Id, dataPresent, dataSelected);

                    ButtonTool buttonTool = null;
                    buttonTool = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    // In the table body, the column chooser needs data and at least one column,
                    // whether hidden or visible. This is unlike the header menu, which only checks
                    // dataPresent.
                    buttonTool.SharedProps.Enabled = dataPresent && ((e.HiddenColumns.Length + e.VisibleColumns.Length) > 0);


                    // Enable/Disable these menu choices
                    //      "Copy to Clipboard"
                    //      "Print All Rows"
                    //      "Export Window"
                    // and hide these
                    //      "Delete Mass Formula"
                    //      "Add/Edit Manual Identification"
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Copy to Clipboard"], dataPresent);
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Print All Rows"], dataPresent);
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Export Window"], dataPresent);

                    // These items are part of the shared SampleInfo menu but do not apply to this
                    // table, so they are hidden. They are not just disabled.
                    theMenu.Tools["Delete Mass Formula"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False;
                    // Visibility is set on InstanceProps, so this affects only this menu's
                    // instance of the tool, while Enabled on SharedProps affects every place the
                    // tool appears.
                    theMenu.Tools["Add/Edit Manual Identification"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False;
                    //***********************************************
                }

                // Each branch assigns theMenu, so the chosen menu is always returned. The cast
                // with "as" yields null if the tool is not a popup menu.
                return theMenu;
            }
            catch (Exception exception)
            {
                // The exception is logged and then rethrown with "throw;", which keeps the
                // original stack trace, so the caller still sees the failure and no menu is
                // returned.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Prepares the context menu of the digest list table (m_digestListWrapper):
        /// a header menu when the column header was clicked, otherwise the table menu.
        /// </summary>
        /// <param name="e">The context menu event data of the table.</param>
        /// <returns>The menu to show.</returns>
        private PopupMenuTool DigestTableMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                // Handle right mouse click in column header
                PopupMenuTool theMenu;
                // These are the same presence and selection flags as the other table, queried on
                // the digest list's display.
                bool dataPresent = m_PLState.HasData(m_digestListWrapper.IUIUpdateDisplay);
                bool dataSelected = m_PLState.HasHighlightedData(m_digestListWrapper.IUIUpdateDisplay);
                if (e.Location == ContextMenuLocation.ColumnHeader)
                {
                    // For reference, here are the tool names used in this context menu
                    //***********************************************
                    // "IntegrationListHeaderPopupMenu"
                    //      "Auto Fit Columns"  
                    //      "Auto Size All Columns" 
                    //      "Restore Sort Order"    
                    //      "Sort Ascending"    
                    //      "Sort Descending"   
                    //      "Remove Column" 
                    //      "Copy Column to Clipboard PopupMenu"    
                    //          "Copy Column to Clipboard"  
                    //          "Copy with Selection Column to Clipboard"   
                    //      "Add/Remove Columns"
                    //      "Add Integration Columns"
                    //          "Column1"
                    //          "Column2"
                    //          "Column3"
                    //      "Add All Columns"
                    //***********************************************
                    theMenu = ultraToolbarsManager1.Tools["IntegrationListHeaderPopupMenu"] as PopupMenuTool;
                    ((IUIMenuTag)(theMenu.SharedProps.Tag)).QualAppUIComponents = m_digestListWrapper.Id;

                    theMenu.Tools["Auto Fit Columns"].SharedProps.Enabled = dataPresent;
                    SetCheckOn_MenuStateButton(theMenu, "Auto Fit Columns", m_digestListWrapper.IUITableDisplay.AutoFitHeaders);
                    theMenu.Tools["Auto Size All Columns"].SharedProps.Enabled = dataPresent;
                    SetCheckOn_MenuStateButton(theMenu, "Auto Size All Columns", m_digestListWrapper.IUITableDisplay.AutoSizeColumns);

                    // The sort and column tools are shared with other tables, so each open
                    // overwrites their tag with this event. A later command reads whichever event
                    // was stored last.
                    ButtonTool buttonTool = null;
                    buttonTool = ultraToolbarsManager1.Tools["Restore Sort Order"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    buttonTool.SharedProps.Enabled = dataPresent;

                    buttonTool = ultraToolbarsManager1.Tools["Sort Ascending"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    buttonTool.SharedProps.Enabled = dataPresent;

                    buttonTool = ultraToolbarsManager1.Tools["Sort Descending"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    buttonTool.SharedProps.Enabled = dataPresent;

                    buttonTool = ultraToolbarsManager1.Tools["Remove Column"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    // As in the other header menu, removal needs more than one visible column so
                    // the last one can never be removed.
                    buttonTool.SharedProps.Enabled = dataPresent && e.VisibleColumns.Length > 1;

                    SetMenuTag_CopyColumnToClipboard(dataPresent, e.IndicatedColumn);

                    buttonTool = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    buttonTool.SharedProps.Enabled = dataPresent;

                    //***********************************************
                    // "Add Integration Columns"
                    //      "Column1"
                    //      "Column2"
                    //***********************************************
                    PopupMenuTool theSubMenu = ultraToolbarsManager1.Tools["Add Integration Columns"] as PopupMenuTool;
                    ((IUIMenuTag)(theSubMenu.SharedProps.Tag)).QualAppUIComponents = m_digestListWrapper.Id;
                    // The submenu is filled before its count is read below, so this order must
                    // stay as it is.
                    AddHeadersToContextMenu(theSubMenu,e,m_digestListWrapper.ToString());
                    // An empty submenu disables both this entry and "Add All Columns".
                    theMenu.Tools["Add Integration Columns"].SharedProps.Enabled = theSubMenu.Tools.Count > 0;

                    buttonTool = ultraToolbarsManager1.Tools["Add All Columns"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    // Like the other header menu, this depends only on the submenu count and not
                    // on dataPresent.
                    buttonTool.SharedProps.Enabled = theSubMenu.Tools.Count > 0;

                    //***********************************************
                    // "Copy Column to Clipboard PopupMenu"
                    //      "Copy Column to Clipboard"  
                    //      "Copy with Selection Column to Clipboard"
                    //***********************************************
                    theSubMenu = ultraToolbarsManager1.Tools["Copy Column to Clipboard PopupMenu"] as PopupMenuTool;
                    ((IUIMenuTag)(theSubMenu.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    theSubMenu.SharedProps.Enabled = dataPresent;

                    // Enable/Disable these menu choices
                    //      "Copy to Clipboard"
                    //      "Print All Rows"
                    //      "Export Window"
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Copy to Clipboard"], dataPresent);
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Print All Rows"], dataPresent);
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Export Window"], dataPresent);

                    //***********************************************
                }

                //***************************LOGICAL************************
                else // right mouse click in the table
                //**********************************************************
                {
                    // For reference, here are the tool names used in the context menu
                    //***********************************************
                    //MSActualsPopupMenuTool
                    //      "Add/Remove Columns"
                    //      "Copy to Clipboard"
                    //      "Print All Rows"
                    //      "Export Window"
                    //***********************************************
                    theMenu = ultraToolbarsManager1.Tools["MSActualsPopupMenuTool"] as PopupMenuTool;
                    ((IUIMenuTag)(theMenu.SharedProps.Tag)).QualAppUIComponents = m_digestListWrapper.Id;

                    ButtonTool buttonTool = null;
                    buttonTool = ultraToolbarsManager1.Tools["Add/Remove Columns"] as ButtonTool;
                    ((IUIMenuTag)(buttonTool.SharedProps.Tag)).UIDisplayContextMenuEventArgs = e;
                    // This has the same rule as the other table body: data must be present and
                    // there must be at least one column, hidden or visible.
                    buttonTool.SharedProps.Enabled = dataPresent && ((e.HiddenColumns.Length + e.VisibleColumns.Length) > 0);


                    // Enable/Disable these menu choices
                    //      "Copy to Clipboard"
                    //      "Print All Rows"
                    //      "Export Window"
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Copy to Clipboard"], dataPresent);
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Print All Rows"], dataPresent);
                    m_PLState.EnableGenericMenuItem(theMenu.Tools["Export Window"], dataPresent);
                    //***********************************************
                }

                // Either the header menu or the body menu is returned, never both.
                return theMenu;
            }
            catch (Exception exception)
            {
                // The exception is logged and rethrown as it is. A missing tool key or a null tag
                // cast ends up here.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Prepares the sequence editor menu. There is no header case, so one menu is always
        /// returned, tagged with the editor's Id so its commands act on the editor.
        /// </summary>
        private PopupMenuTool SequenceEditorMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                // For reference, here are the tool names used in the context menu
                //***********************************************
                //SequenceEditorPopupMenuTool
                //      "Copy to Clipboard"
                //      "Cut"
                //      "Paste"
                //      SequenceMenuGroup            
                //          "New Sequence"
                //          "Import Sequence"
                //      LinkMenuGroup                
                //          "New Link"
                //      EditMenuGroup                
                //          "Edit Modifications"
                //          "Edit Links"
                //          "Edit Chains"
                //          "Edit Digest Reagents"
                //          "Edit Matching Rules"
                //          "Edit Sequence Description"
                //      GenericSequenceMenuGroup     
                //          "Digest Current Sequence"
                //          "Search for Mass/Subsequence"
                //          "Clear Modifications"
                //          "Clear Links"
                //          "Clear All Sequence Annotations"
                //      "Match Sequences"
                //      "Open Chemical Data Dictionary Editor"
                //***********************************************
                PopupMenuTool theMenu;
                // Presence is judged from sequence content, while selection goes through the
                // general highlighted-data check on the update display.
                bool txtPresent = m_PLState.HasSequenceData(m_sequenceEditorWrapper.IUISequenceDisplay);
                bool txtSelected = m_PLState.HasHighlightedData(m_sequenceEditorWrapper.IUIUpdateDisplay);
                theMenu = ultraToolbarsManager1.Tools["SequenceEditorPopupMenuTool"] as PopupMenuTool;
                ((IUIMenuTag)(theMenu.SharedProps.Tag)).QualAppUIComponents = m_sequenceEditorWrapper.Id;

                // paste is always available
                m_PLState.EnableGenericMenuItem(theMenu.Tools["Copy to Clipboard"], txtPresent);
                // Cut needs selected text. Paste is enabled without any check, so it stays
                // available even in an empty editor.
                theMenu.Tools["Cut"].SharedProps.Enabled = txtSelected;
                theMenu.Tools["Paste"].SharedProps.Enabled = true;

                m_PLState.EnableNewSequenceMenuItem(theMenu.Tools["New Sequence"]);
                m_PLState.EnableImportSequenceMenuItem(theMenu.Tools["Import Sequence"]);

                m_PLState.EnableNewLinkMenuItem(theMenu.Tools["New Link"]);
                IUISequenceDisplay theSequenceDisplay = m_sequenceEditorWrapper.IUISequenceDisplay;
                // The check mark mirrors whether the display is currently in link-defining mode,
                // so the item acts as a toggle.
                SetCheckOn_MenuStateButton(theMenu, "New Link", theSequenceDisplay.DefineLinkMode);

                m_PLState.EnableEditModificationsMenuItem(theMenu.Tools["Edit Modifications"], m_sequenceEditorWrapper);
                m_PLState.EnableEditLinksMenuItem(theMenu.Tools["Edit Links"], m_sequenceEditorWrapper);
                m_PLState.EnableEditChainsMenuItem(theMenu.Tools["Edit Chains"], m_sequenceEditorWrapper);
                m_PLState.EnableEditDigestReagentsMenuItem(theMenu.Tools["Edit Digest Reagents"], m_sequenceEditorWrapper);
                m_PLState.EnableEditPeptideMatchingRulesMenuItem(theMenu.Tools["Edit Matching Rules"], m_sequenceEditorWrapper);
                m_PLState.EnableEditSequenceDescriptionMenuItem(theMenu.Tools["Edit Sequence Description"], m_sequenceEditorWrapper);

                m_PLState.EnableDigestCurrentSequenceMenuItem(theMenu.Tools["Digest Current Sequence"], m_sequenceEditorWrapper);
                // "SequenceRequired" items need a sequence to be loaded. The
                // "SequenceEmptyAllowed" variants used for the clear items below follow a looser
                // rule.
                m_PLState.EnableGenericSequenceMenuItem_SequenceRequired(theMenu.Tools["Search for Mass/Subsequence"], m_sequenceEditorWrapper);
                m_PLState.EnableGenericSequenceMenuItem_SequenceEmptyAllowed(theMenu.Tools["Clear Modifications"], m_sequenceEditorWrapper);
                m_PLState.EnableGenericSequenceMenuItem_SequenceRequired(theMenu.Tools["Clear Links"], m_sequenceEditorWrapper);
                m_PLState.EnableGenericSequenceMenuItem_SequenceEmptyAllowed(theMenu.Tools["Clear All Sequence Annotations"], m_sequenceEditorWrapper);

                m_PLState.EnableMatchSequenceMenuItem(theMenu.Tools["Match Sequences"]);
                m_PLState.EnableOpenChemicalDataDictionaryEditorMenuItem(theMenu.Tools["Open Chemical Data Dictionary Editor"]);

                // The menu is returned with the editor's Id already set in its tag.
                return theMenu;
            }
            catch (Exception exception)
            {
                // The exception is logged and rethrown. A tool name that does not exist in the
                // menu fails here and is not skipped.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
        
        /// <summary>
        /// Prepares the sequence viewer menu. There is no header case, and the menu is tagged with
        /// the viewer's Id so shared tools act on the viewer and not the editor.
        /// </summary>
        private PopupMenuTool SequenceViewerMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                // For reference, here are the tool names used in the context menu
                //***********************************************
                //SequenceViewerPopupMenuTool
                //    "Applied Modifications"
                //    "Applied Links"
                //    "Applied Digest Reagents"
                //    "Applied Matching Rules"
                //    "Applied Sequence Description"
                //    "Search for Mass/Subsequence"
                //    "Copy to Clipboard"
                //    "Copy Result Sequence to Method"
                //    "Delete"
                //    "Open Chemical Data Dictionary Editor"
                //***********************************************
                PopupMenuTool theMenu = ultraToolbarsManager1.Tools["SequenceViewerPopupMenuTool"] as PopupMenuTool;
                // This is the only local flag here. Every other item gets its state from
                // m_PLState, using the viewer wrapper or global state.
                bool txtPresent = m_PLState.HasSequenceData(m_sequenceViewerWrapper.IUISequenceDisplay);
                ((IUIMenuTag)(theMenu.SharedProps.Tag)).QualAppUIComponents = m_sequenceViewerWrapper.Id;

                m_PLState.EnableAppliedModificationsMenuItem(theMenu.Tools["Applied Modifications"], m_sequenceViewerWrapper);
                m_PLState.EnableAppliedLinksMenuItem(theMenu.Tools["Applied Links"], m_sequenceViewerWrapper);
                m_PLState.EnableAppliedDigestReagentsMenuItem(theMenu.Tools["Applied Digest Reagents"], m_sequenceViewerWrapper);
                m_PLState.EnableAppliedPeptideMatchingRulesMenuItem(theMenu.Tools["Applied Matching Rules"], m_sequenceViewerWrapper);
                m_PLState.EnableAppliedSequenceDescriptionMenuItem(theMenu.Tools["Applied Sequence Description"], m_sequenceViewerWrapper);

                m_PLState.EnableGenericSequenceMenuItem_SequenceRequired(theMenu.Tools["Search for Mass/Subsequence"], m_sequenceViewerWrapper);

                // Copy depends only on whether sequence text is present. Unlike the editor, the
                // viewer has no cut or paste items.
                m_PLState.EnableGenericMenuItem(theMenu.Tools["Copy to Clipboard"], txtPresent);
                m_PLState.EnableCopyResultSequencetoMethodMenuItem(theMenu.Tools["Copy Result Sequence to Method"], m_sequenceViewerWrapper);
                m_PLState.EnableDeleteMenuItem(theMenu.Tools["Delete"]);
                m_PLState.EnableOpenChemicalDataDictionaryEditorMenuItem(theMenu.Tools["Open Chemical Data Dictionary Editor"]);

                // The menu is returned with the viewer's Id already set in its tag.
                return theMenu;
            }
            catch (Exception exception)
            {
                // The exception is logged and rethrown. The caller must expect the opening to
                // fail.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Reads the heatmap's data and selection state but prepares no menu. It always returns
        /// null, so callers must handle a null menu for this display.
        /// </summary>
        private PopupMenuTool HeatmapMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                bool dataPresent = m_PLState.HasData(m_heatmapWrapper.IUIUpdateDisplay);
                bool dataSelected = m_PLState.HasHighlightedData(m_heatmapWrapper.IUIUpdateDisplay);

                // Nothing is configured here, so the two flags above have no effect on any menu.
                return null;
            }
            catch (Exception exception)
            {
                // This catch logs and rethrows like the others, although only the two state
                // queries can throw here.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
    }
}
