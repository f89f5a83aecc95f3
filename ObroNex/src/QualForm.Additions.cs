namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinToolbars;

    /// <summary>
    /// Members of the window that its files call and that no file holds: the yes/no flags of its
    /// show and script calls, the conditional menu helpers that take the state's enable methods, and
    /// the handlers of the library and structure print tools.
    /// </summary>
    internal partial class QualForm
    {
        /// <summary>The flags the window's show and run calls pass.</summary>
        private const bool YES = true;

        private const bool NO = false;

        /// <summary>
        /// Offers the plain item or the range popup of a conditional menu, enabled as the state's
        /// enable method says for the plain item.
        /// </summary>
        private void AdjustConditionalMenus_TimeRanges(PopupMenuTool popupParent, string plainMenuName,
            string rangePopupName, string overrangeMenuName, RangeCollection ranges, EnableMenuItemHandler enableMenuItem)
        {
            ToolBase plainTool = popupParent.Tools[plainMenuName];
            enableMenuItem(plainTool, true);
            AdjustConditionalMenus_TimeRanges(popupParent, plainMenuName, rangePopupName, overrangeMenuName, ranges,
                plainTool.SharedProps.Enabled);
        }

        /// <summary>
        /// Offers the plain item or the popup of a conditional menu, each enabled as the state's
        /// enable method for it says.
        /// </summary>
        private void AdjustConditionalMenus_PeakSpectra(PopupMenuTool popupParent, string plainMenuName,
            EnableMenuItemHandler enablePlain, string conditionalPopupName, EnableMenuItemHandler enableConditional)
        {
            ToolBase plainTool = popupParent.Tools[plainMenuName];
            ToolBase conditionalTool = popupParent.Tools[conditionalPopupName];
            enablePlain(plainTool, true);
            enableConditional(conditionalTool, true);
            AdjustConditionalMenus_PeakSpectra(popupParent, plainMenuName, plainTool.SharedProps.Enabled,
                conditionalPopupName, conditionalTool.SharedProps.Enabled);
        }

        /// <summary>
        /// Add Compound to Library: the highlighted compounds in the library dialog; on OK they are
        /// added to the library it names (CmdAddCompoundToLibrary).
        /// </summary>
        private void AddCompoundToLibraryMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                IDataItem settingsNode = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(QualAppSettingsMethod.ParamKeyAddCompoundToLibrary);
                ISettingsEditorItem settingsItem = settingsNode.DataObj as ISettingsEditorItem;

                LibraryEditHostDialog dialog = new LibraryEditHostDialog(settingsItem, m_helpProvider.HelpNamespace, HighlightedCompoundsDataSet());
                dialog.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
                dialog.ShowInTaskbar = false;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SaveChangedPSets(dialog.ParameterSets);

                    IPSetAddToLibraryLC librarySettings = m_AppManager[QualAppSettingsMethod.ParamKeyAddCompoundToLibrary] as IPSetAddToLibraryLC;
                    CmdAddCompoundToLibrary cmd = new CmdAddCompoundToLibrary(m_AppManager, dialog.LibraryDataSet, librarySettings);
                    cmd.Description = e.Tool.ToolTipTextResolved;
                    SendAsyncToAppLayer(cmd);
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// The library dialog's table of the highlighted compounds (one row each, to be added).
        /// </summary>
        private QualDataSet HighlightedCompoundsDataSet()
        {
            QualDataSet dataSet = new QualDataSet();
            DataTable table = new DataTable("Compound");
            table.Columns.Add("Add to library", typeof(bool));
            table.Columns.Add("Best", typeof(bool));
            table.Columns.Add("CompoundID", typeof(int));
            table.Columns.Add("SpectrumID", typeof(int));
            table.Columns.Add("CompoundName", typeof(string));
            table.Columns.Add("Description", typeof(string));
            table.Columns.Add("Formula", typeof(string));
            table.Columns.Add("Mass", typeof(double));
            table.Columns.Add("RetentionTime", typeof(double));
            table.Columns.Add("CASNumber", typeof(string));
            table.Columns.Add("IsDuplicate", typeof(string));

            int row = 0;
            foreach (IDataItem item in ((PLState)m_PLState).FindNodes(delegate(IDataItem node)
                {
                    return node.ItemType == ItemType.Compound && node.DisplayPreferences != null && node.DisplayPreferences.Highlighted;
                }))
            {
                ICompound compound = item.DataObj as ICompound;
                if (compound == null)
                {
                    continue;
                }
                row++;
                table.Rows.Add(true, true, row, row, compound.Label, compound.Label, compound.GeneratedMolecularFormula,
                    compound.Mass, compound.RetentionTime, string.Empty, string.Empty);
            }
            dataSet.Tables.Add(table);
            return dataSet;
        }

        /// <summary>
        /// Add Spectrum to Library: sends the highlighted spectra with the library settings the
        /// Send to Library dialog edits (CmdSendToPCDL).
        /// </summary>
        private void SendSpectraToPCDL(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                IDataItem settingsNode = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(QualAppSettingsMethod.ParamKeySendToPCDL);
                UIHostDialog dialog = new UIHostDialog(settingsNode.DataObj as ISettingsEditorItem, m_helpProvider.HelpNamespace);
                dialog.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
                dialog.ShowInTaskbar = false;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SaveChangedPSets(dialog.ParameterSets);

                    List<int> spectrumIds = new List<int>();
                    foreach (IDataItem item in m_PLState.HighlightedSpectraForSpectrumMFG)
                    {
                        spectrumIds.Add(item.ItemID);
                    }

                    IPSetSendToPCDL sendSettings = m_AppManager[QualAppSettingsMethod.ParamKeySendToPCDL] as IPSetSendToPCDL;
                    CmdSendToPCDL cmd = new CmdSendToPCDL(m_AppManager, spectrumIds.ToArray(), sendSettings);
                    cmd.Description = e.Tool.ToolTipTextResolved;
                    SendAsyncToAppLayer(cmd);
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Prints the structure viewer with the plot report options the user confirms
        /// (CmdPrintPlotWindowReport); nothing when the pane is not created.
        /// </summary>
        private void WindowPrint_Structure(string menuKey, QualAppUIComponents tag)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                if (tag != m_structureViewerWrapper.Id || !m_structureViewerWrapper.Exists)
                {
                    return;
                }

                IDataItem pset = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyPlotWindowReportOptions);
                IPSetPlotReportSettings plotReportPSet = PLMgrUtilities.PullOutPSetPlotReport(pset, QualAppSettingsMethod.ParamKeyASPlotReportSettings);
                plotReportPSet.SelectedContents = ReportContents.Compound;
                plotReportPSet.UseBlockingCall = false;

                UIHostDialog dialog = new UIHostDialog(pset.DataObj as ISettingsEditorItem, m_helpProvider.HelpNamespace);
                dialog.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
                SetRightClickMenu(dialog);
                dialog.ShowInTaskbar = false;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SaveChangedPSets(dialog.ParameterSets);

                    CmdPrintPlotWindowReport cmd = new CmdPrintPlotWindowReport(m_AppManager);
                    cmd.Description = string.Format(CultureInfo.CurrentUICulture, "{0} {1}",
                        ultraToolbarsManager1.Tools["Print All Items"].ToolTipTextResolved, m_structureViewerWrapper.Title);
                    SendAsyncToAppLayer(cmd);
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
    }
}
