using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	#region Class QualForm

	partial class QualForm
	{
		/// <summary> <c>UltraToolsManager.BeforeToolDropdown</c> event handler </summary>
		/// <param name="sender">The <c>UltraToolsManager</c></param>
		/// <param name="e">The <see cref="BeforeToolDropdownEventArgs"/> containing context info about the event</param>
		/// <remarks>
		///		<para>
		///		This method is very similar to its desktop counterpart.  But on desktop, there are
		///		constants defined for each menu item's key.  In VS these constants are not available.
		///		So I had to select a unique string based on reading the ..UI.Qualitative.Properties.Resources.resx file
		///		and checking the matching toolsMenu_MenuDef enum value in CoreUI to match that to the case string to use here.
		///		</para>
		///		<para>
		///		If this is easier to understand with simplified code that is
		///		all here in this method, then perhaps redesign the catch all so it's called
		///		only if certain criteria aren't met.
		///		</para>
		/// </remarks>
		private void UltraToolbarsManager1_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
		{
			// Tagging below must run before the switch, because the handlers read each child's Tag
			// as IUIMenuTag and dereference it without a null check.
			try
			{
				// Flush the values for the last active window.
				FlushUserDataFromEditors(null);

				// Too griefy all the tools need the IUIMenuTag to get the processing desired
				// and none of them do automatically except the few below, besides the one's
				// that were added or created
				// automatically as a result of the MenuDefs that have already been added.
				// So can it all be put up here as a catch all.
				PopupMenuTool popup = e.Tool as PopupMenuTool;
				// When the opened tool is not a PopupMenuTool, tagging is skipped and null is
				// still passed to the matched handler below.
				if (popup != null)
				{
					foreach (ToolBase tool in popup.Tools)
					{
						// note, if the ts doesn't exist, the AddMenuDef_ will create a UIMenuTag w/o IUIMenuTag, so add one.
						IUIMenuTag iTag = tool.SharedProps.Tag as IUIMenuTag;

						// A child whose Tag is missing or not an IUIMenuTag gets a fresh UIMenuTag
						// built from its own key. Only direct children of the opened popup are
						// tagged here; deeper levels are tagged when they open.
						if (iTag == null)
						{
							iTag = new UIMenuTag(tool.Key);
							tool.SharedProps.Tag = iTag;
						}
					}
				}

				// Cases match tool keys exactly and are case-sensitive. A key with no case still
				// gets its children tagged above, but nothing is enabled or disabled.
				switch (e.Tool.Key)
				{
					case "File":
						FileMenuItem_Popup(popup);
						break;
					case "Edit":
						EditMenuItem_Popup(popup);
						break;
					case "Print":
						PrintMenuItem_Popup(popup);
						break;
					case "Export":
						ExportMenuItem_Popup(popup);
						break;
					case "ConfigurationPopupMenu":
						ConfigurationMenuItem_Popup(popup);
						break;
					case "View":
					// The main View menu and the CDV_ViewPopUp key share one handler, so both show
					// the same item states.
					case "CDV_ViewPopUp":
						ViewMenuItem_Popup(popup);
						break;
					case "Tools":
						ToolsMenuItem_Popup(popup);
						break;
					case "Window Layout":
						WindowLayoutMenuItem_Popup(popup);
						break;
					case "Compounds":
						CompoundFindMenuItem_Popup(popup);
						break;
					case "Compound Identification":
						CompoundIdentificationMenuItem_Popup(popup);
						break;
					case "Chromatograms":
						ChromatogramMenuItem_Popup(popup);
						break;
					case "Spectra":
						SpectrumMenuItem_Popup(popup);
						break;
					case "Method":
						MethodMenuItem_Popup(popup);
						break;
					// This key is literally the handler's name, so renaming the tool key breaks
					// the match.
					case "SequenceMenuItem_Popup":
						SequenceMenuItem_Popup(popup);
						break;
					case "Scripts":
						ScriptsMenuItem_Popup(popup);
						break;
					case "WizardsPopupMenu":
						WizardsMenuItem_Popup(popup);
						break;
					case "Assign Color Definition":
						//Poor man's delegate one for each. Binding to
						// a single method in the constructor with the 
						// helper class caused two callbacks on the wizard closing.
						AssignColorDefinitionMenuItem_Popup(popup,
							new EventHandler(LineDefinitionListBox_SelectedIndexChanged));
						break;
					case "Assign Color Definition Mirror Top":
						AssignColorDefinitionMenuItem_Popup(popup,
							new EventHandler(LineDefinitionListBox_SelectedIndexChangedTop));
						break;
					case "Assign Color Definition Difference Mirror":
						AssignColorDefinitionMenuItem_Popup(popup,
							new EventHandler(LineDefinitionListBox_SelectedIndexChangedDifference));
						break;
					case "Assign Color Definition Mirror Bottom":
						AssignColorDefinitionMenuItem_Popup(popup,
							new EventHandler(LineDefinitionListBox_SelectedIndexChangedBottom));
						break;
					case "Undo Container":
						UndoMenuItem_Popup(popup);
						break;
					case "Redo Container":
						RedoMenuItem_Popup(popup);
						break;
					case "Factory Menus":
						FactoryMenusMenuItem_Popup(popup);
						break;
					case "Help":
						HelpMenuItem_Popup(popup);
						break;
					case "WorkflowPopupMenu":
						WorkflowMenu_Popup(popup);
						break;
					default:
						break;
				}
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				DisplayUserMessage.Show(exc);
			}
		}

		/// <summary> Enable appropriate File menu items </summary>
		private void FileMenuItem_Popup(PopupMenuTool popup)
		{
			try
			{
				m_PLState.EnableAnalysisOpenMenuItem(popup.Tools["Open Analysis"]);
				m_PLState.EnableAnalysisReloadMenuItem(popup.Tools["Reload Analysis"]);
				m_PLState.EnableCloseAllMenuItem(popup.Tools["Close Analysis"]);
				// Close Analysis follows the same rule as Close All.
				m_PLState.EnableCloseAllMenuItem(popup.Tools["Close All"]);
				m_PLState.EnableAnalysisSaveMenuItem(popup.Tools["Save Analysis"]);
				m_PLState.EnableGenericMenuItem(popup.Tools["Print"]);
				m_PLState.EnableExportAnalysisReportMenuItem(popup.Tools["Export"]);
				m_PLState.EnableImportCompoundMenuItem(popup.Tools["Import Compound"]);
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw; // pass up
			}
		}

		/// <summary> Enable appropriate Print menu items </summary>
		private void PrintMenuItem_Popup(PopupMenuTool popup)
		{
			try
			{
				m_PLState.EnablePrintAnalysisReportMenuItem(popup.Tools["Print Analysis Report"]);
				m_PLState.EnablePrintCompoundReportMenuItem(popup.Tools["Print Compound Report"]);
				m_PLState.EnablePrintDAMethodReportMenuItem(popup.Tools["Print Analysis Method"]);
				m_PLState.EnablePrintAcquisitionReportMenuItem(popup.Tools["Print Acquisition Parameters"]);
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);

				throw; // pass up
			}
		}

		/// <summary> Enable appropriate Export menu items </summary>
		private void ExportMenuItem_Popup(PopupMenuTool popup)
		{
			try
			{
				// this will get instantiated on the first mouse click, where a mouse re-click causes 
				// popup to be called again and do the job, like copying the children settings.
				AddOrUpdateChildSettingsNodesOnMenuPopup(
					ultraToolbarsManager1, popup, m_PLState.ApplicationSettingsNodes,
					true, 4, PLState.Key_ShowOnlyInThisMenu_Export);
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);

				throw; // pass up
			}
		}

		/// <summary> Enable appropriate Edit menu items </summary>
		private void EditMenuItem_Popup(PopupMenuTool popup)
		{
			try
			{
				m_PLState.EnableDefinedColorMenuItem(popup.Tools["Assign Color Definition"]);
				m_PLState.EnableRandomColorMenuItem(popup.Tools["Assign Random Colors"]);
				m_PLState.EnableDeleteMenuItem(popup.Tools["Delete"]);
				// In the WhiteOnBlack scheme this item is hidden instead of evaluated. In other
				// schemes its state comes from the state object.
				if (m_PLState.ColorMode == AppColorMode.WhiteOnBlack)
				{
					popup.Tools["Copy to Background Spectrum"].SharedProps.Visible = false;
				}
				else
				{
					m_PLState.EnableCopyToBackgroundSpectrumMenuItem(popup.Tools["Copy to Background Spectrum"]);
				}
				m_PLState.EnableCopyCmpdChromToResultsMenuItem(popup.Tools["Copy Compound Chromatogram to Results"]);
				m_PLState.EnableCopyToUserSpectraMenuItem(popup.Tools["Copy to User Spectra"]);
				UpdateShowHideMenuItems(popup, null);

				bool enable = false;

				// Copy to Clipboard is always disabled while the method editor, method explorer or
				// tree view pane is active, even if other panes hold data.
				if (ultraDockManager1.PaneFromControl(m_methodEditorWrapper.Panel) == ultraDockManager1.ActivePane ||
					ultraDockManager1.PaneFromControl(m_methodExplorerWrapper.Panel) == ultraDockManager1.ActivePane ||
					ultraDockManager1.PaneFromControl(m_treeviewWrapper.Panel) == ultraDockManager1.ActivePane)
				{
					enable = false;
				}
				else
				{
					// Otherwise it is enabled when any of the listed result, table, calculator or
					// viewer panes has data.
					enable = m_PLState.HasData(m_chromResultsWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_msResultsWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_msPreviewWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_deconvolutionResultsWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_deconvolutionMirrorWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_uvResultsWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_integrationTableWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_msPeaksOneTableWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_msPeaksTwoTableWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_msmsDetailsTableWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_formulaCalculatorWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_massCalculatorWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_sampleInfoTableWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_msActualsTableWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_combinedCompoundTableWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_heatmapWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_structureViewerWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_differenceResultsWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_compoundIdTableWrapper.IUIUpdateDisplay);
					enable |= m_PLState.HasData(m_spectrumIdTableWrapper.IUIUpdateDisplay);
				}

				m_PLState.EnableGenericMenuItem(popup.Tools["Copy to Clipboard"], enable);
				// Undo and Redo get the full description lists, so the state object can judge
				// emptiness and labels from them.
				m_PLState.EnableUndoMenuItem(popup.Tools["Undo"], m_AppManager.GetUndoDescriptionList());
				m_PLState.EnableRedoMenuItem(popup.Tools["Redo"], m_AppManager.GetRedoDescriptionList());
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			}
		}

		/// <summary> Enable appropriate Configuration menu items </summary>
		private void ConfigurationMenuItem_Popup(PopupMenuTool popup)
		{
			try
			{
				m_PLState.EnableGenericMenuItem(popup.Tools["WorkflowPopupMenu"]);
				// The workflow item is evaluated first and then hidden in the WhiteOnBlack scheme,
				// so the hide takes precedence.
				if ((m_PLState.ColorMode == AppColorMode.WhiteOnBlack))
				{
					popup.Tools["WorkflowPopupMenu"].SharedProps.Visible = false;
				}
				// this will get instantiated on the first mouse click, where a mouse re-click causes 
				// popup to be called again and do the job, like copying the children settings.
				AddOrUpdateChildSettingsNodesOnMenuPopup(
					ultraToolbarsManager1, popup, m_PLState.ApplicationSettingsNodes,
					true, 4, PLState.Key_ShowOnlyInThisMenu_Method);
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw; // pass up
			}
		}

		/// <summary> Enable appropriate Chromatogram menu items </summary>
		private void ChromatogramMenuItem_Popup(PopupMenuTool popup)
		{
			try
			{
				m_PLState.EnableAnchorChromMenuItem(popup.Tools["Anchor Chrom"]);
				m_PLState.EnableCloseAnchorChromMenuItem(popup.Tools["Close Anchor Chrom"]);
				m_PLState.EnableCopyCmpdChromToResultsMenuItem(popup.Tools["Copy Compound Chromatogram to Results"]);
				m_PLState.EnableExtractChromatogramMenuItem(popup.Tools["Extract Chromatogram"]);
				m_PLState.EnableExtractUserDefinedChromsMenuItem(popup.Tools["Extract User Defined Chroms"]);
				m_PLState.EnableSmoothChromatogramMenuItem(popup.Tools["Smooth Chromatogram"]);
				// Subtract Any Chromatogram uses the same enable rule as Smooth Chromatogram.
				m_PLState.EnableSmoothChromatogramMenuItem(popup.Tools["Subtract Any Chromatogram"]);
				UpdateExtractHighlightedChromMenuItems(popup);

				// Ranges stay null unless the chromatogram results pane exists. The four
				// time-range menus below all share this one collection.
				RangeCollection ranges = null;

				if (m_chromResultsWrapper.Exists)
				{
					// Only the ranges at index 0 are read.
					ranges = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
				}

				// Each call gives the plain item name, the range popup name, the over-ranges child
				// inside that popup, the shared ranges and the enable flag. All three names must
				// exist, or the indexer lookup fails.
				AdjustConditionalMenus_TimeRanges(popup, "Integrate Chromatogram",
					"Integrate Chromatogram Range Popup", "Integrate Chromatogram Over Ranges",
					ranges, m_PLState.EnableIntegrateChromatogramMenuItem);

				AdjustConditionalMenus_TimeRanges(popup, "Integrate and Extract Peak Spectra",
					"Integrate and Extract Peak Spectra Range Popup",
					"Integrate and Extract Peak Spectra Over Ranges", ranges,
					m_PLState.EnableIntegrateAndExtractPeakSpectraMenuItem);

				AdjustConditionalMenus_TimeRanges(popup, "Integrate and Deconvolute Peak Spectra",
					"Integrate and Deconvolute Peak Spectra Range Popup",
					"Integrate and Deconvolute Peak Spectra Over Ranges", ranges,
					m_PLState.EnableIntegrateAndDeconvolutePeakSpectraMenuItem);

				AdjustConditionalMenus_TimeRanges(popup, "Chrom Signal to Noise",
					"Chrom Signal to Noise Range Popup",
					"Chrom Signal to Noise Over Ranges", ranges,
					m_PLState.EnableSignalToNoiseChromMenuItem);

				// Passing null clears any data item left on the tag from an earlier context menu.
				UpdateChromPeakSpectrumExtractionMenuItem(popup, null);

				// The spectrum extraction items read their chromatogram from the tag: the first
				// shown chromatogram with a selected range.
				IDataItem rangeItem = null;
				if (m_chromResultsWrapper.Exists)
				{
					foreach (int plotId in m_chromResultsWrapper.IUIGraphicsDisplay.VisiblePlots)
					{
						if (rangeItem == null && m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(plotId).Count > 0)
						{
							rangeItem = m_PLState.GetThisNode(plotId);
						}
					}
				}
				UpdateChromMSSpectrumExtractionMenuItems(popup, rangeItem, ranges);
				UpdateChromUVSpectrumExtractionMenuItems(popup, rangeItem, ranges);

				AdjustConditionalMenus_PeakSpectra(popup,
					"Clear Chromatogram Results", m_PLState.EnableClearChromatogramResultsMenuItem,
					"Clear Chromatogram Results Inclusive Popup",
					m_PLState.EnableClearChromatogramResultsAndPeakSpectraMenuItem);
			}
			catch (Exception exc)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw; // pass up
			}
		}

		/// <summary>
		///		Adjust the menu items. This handles a special case where we don't know if a range exists
		///		at the time the parent popup is launched. This happens because the user can be
		///		toggling one item into track mode and another into region mode. When we transition into
		///		track mode, we leave the ranges alone, ie., there is no concept of track ranges.
		/// </summary>
		/// <param name="popupParent"></param>
		/// <param name="plainMenuName"></param>
		/// <param name="rangePopupName"></param>
		/// <param name="overrangeMenuName"></param>
		/// <param name="enable"></param>
		private void AdjustConditionalMenus_TimeRanges(PopupMenuTool popupParent, string plainMenuName,
			string rangePopupName, string overrangeMenuName, RangeCollection ranges, bool enable)
		{
			// Decides whether the range popup or the plain item is offered. The last call below
			// shows the plain item only when the range popup is not used.
			bool useRangePopup = m_PLState.UseRangeForConditionalPopup(ranges);

			ToolBase basicMenuWithNoDictionary = popupParent.Tools[plainMenuName];
			basicMenuWithNoDictionary.SharedProps.Enabled = enable;

			PopupMenuTool popup = popupParent.Tools[rangePopupName] as PopupMenuTool;
			// The over-ranges child stores the current ranges on its tag, so running it later uses
			// the ranges seen when the menu opened. Ranges may be null when no chromatogram
			// results exist.
			popup.SharedProps.Enabled = enable;

			(popup.Tools[overrangeMenuName].SharedProps.Tag as IUIMenuTag).RangeCollection = ranges;
			// Setting just enough to make it enable/disable, i.e., calling it, doesn't work.
			// I think on the first click you get the element and know you change it
			// by setting the element, but all the subelements requested weren't cria'd so
			// they don't want to enable. So it alsmost has to behave like a popup to the first click menu.
			m_PLState.EnableGenericMenuItem_InstanceProps(basicMenuWithNoDictionary, popup, !(useRangePopup));
		}

		/// <summary>
		///		<para>
		///		Adjust the peak spectra menu items. This handles the case where clicking on the parent activates
		///		the simple child; and clicking on the child performs the conditional based range. This is slightly
		///		different than <c>AdjustConditionalMenus_TimeRanges()</c>.
		///		</para>
		/// </summary>
		/// <param name="popupParent"></param>
		/// <param name="plainMenuName"></param>
		/// <param name="enablePlain"></param>
		/// <param name="conditionalPopupName"></param>
		/// <param name="enableConditional"></param>
		private void AdjustConditionalMenus_PeakSpectra(PopupMenuTool popupParent, string plainMenuName,
			bool enablePlain, string conditionalPopupName, bool enableConditional)
		{
			ToolBase basicMenuWithNoDictionary = popupParent.Tools[plainMenuName];
			// The plain item and the conditional popup are enabled independently. The plain item
			// is shown only when the conditional popup is disabled.
			basicMenuWithNoDictionary.SharedProps.Enabled = enablePlain;

			PopupMenuTool popup = popupParent.Tools[conditionalPopupName] as PopupMenuTool;
			// popup is never going to result in anything happening until they configure it, so grey it out.
			popup.SharedProps.Enabled = enableConditional;

			// Setting just enough to make it enable/disable, i.e., calling it, doesn't work.
			// I think on the first click you get the element and know you change it
			// by setting the element, but all the subelements requested weren't cria'd so
			// they don't want to enable. So it alsmost has to behave like a popup to the first click menu.
			m_PLState.EnableGenericMenuItem_InstanceProps(basicMenuWithNoDictionary, popup, !(enableConditional));
		}

		/// <summary>
		///	Check the mode and activate the appropriate menu item in it's Enabled state.
		/// </summary>
		/// <param name="item"></param>
		private void UpdateChromPeakSpectrumExtractionMenuItem(PopupMenuTool popup, IDataItem item)
		{
			// This tool is fetched from the manager's global collection, not from the popup. The
			// state is set on the shared tool wherever it appears.
			ButtonTool basicTool = ultraToolbarsManager1.Tools["Chrom Peak Spectrum Extraction"] as ButtonTool;

			// Peak spectrum extraction is offered only when the chromatogram plot exists and is in
			// Track mode. In every other case it is disabled.
			if (m_chromResultsWrapper.Exists && m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.Track)
			{
				m_PLState.EnableChromPeakSpectExtractMenuItem(basicTool);
				(basicTool.SharedProps.Tag as IUIMenuTag).IDataItem = item;
			}
			else
			{
				m_PLState.EnableGenericMenuItem(basicTool, false);
			}
		}

		/// <summary>
		///	Check the mode and activate the appropriate menu item in it's Enabled state.
		/// </summary>
		/// <param name="popup"></param>
		private void UpdateChromMSSpectrumExtractionMenuItems(PopupMenuTool popup, IDataItem item, RangeCollection ranges)
		{
			ButtonTool basicTool = ultraToolbarsManager1.Tools["Chrom Spectrum Extraction"] as ButtonTool;
			ButtonTool bktool = ultraToolbarsManager1.Tools["Chrom Spectrum Extraction to Background"] as ButtonTool;

			// Both MS spectrum extraction items need Region mode. They get the same ranges and
			// data item, differing only in whether the result goes to the background.
			if (m_chromResultsWrapper.Exists && m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.Region)
			{
				m_PLState.EnableChromMSSpectExtractMenuItem(basicTool, ranges, item);
				m_PLState.EnableChromMSSpectExtractMenuItem(bktool, ranges, item);
				(basicTool.SharedProps.Tag as IUIMenuTag).IDataItem = item;
				(bktool.SharedProps.Tag as IUIMenuTag).IDataItem = item;
			}
			else
			{
				m_PLState.EnableGenericMenuItem(basicTool, false);
				m_PLState.EnableGenericMenuItem(bktool, false);
			}
		}

		/// <summary>
		///	Check the mode and activate the appropriate menu item in it's Enabled state.
		/// </summary>
		/// <param name="popup"></param>
		private void UpdateChromUVSpectrumExtractionMenuItems(PopupMenuTool popup, IDataItem item, RangeCollection ranges)
		{
			ButtonTool basicTool = ultraToolbarsManager1.Tools["Chrom UV Spectrum Extraction"] as ButtonTool;

			// UV spectrum extraction also needs Region mode, unlike the Track-mode peak extraction
			// items.
			if (m_chromResultsWrapper.Exists && m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.Region)
			{
				m_PLState.EnableChromUVSpectExtractMenuItem(basicTool, ranges, item);
				(basicTool.SharedProps.Tag as IUIMenuTag).IDataItem = item;
			}
			else
			{
				m_PLState.EnableGenericMenuItem(basicTool, false);
			}
		}
		
		/// <summary>
		///	Check the mode and activate the appropriate menu item in it's Enabled state.
		/// </summary>
		/// <param name="popup"></param>
		/// <param name="item"></param>
		private void UpdateChromMSPeakSpectrumFromUVPeaksExtractionMenuItem(PopupMenuTool popup, IDataItem item)
		{
			ButtonTool basicTool = ultraToolbarsManager1.Tools["Chrom MS Peak Spectrum from UV Peaks Extraction"] as ButtonTool;

			// Extracting MS peak spectra from UV peaks uses the Track-mode rule, like the
			// chromatogram peak extraction item.
			if (m_chromResultsWrapper.Exists && m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.Track )
			{
				m_PLState.EnableChromPeakSpectExtractMenuItem(basicTool);
				(basicTool.SharedProps.Tag as IUIMenuTag).IDataItem = item;
			}
			else
			{
				m_PLState.EnableGenericMenuItem(basicTool, false);
			}
		}

		/// <summary>
		///	Check the mode and activate the appropriate menu item in it's Enabled state.
		/// </summary>
		/// <param name="popup"></param>
		private void UpdateSpectrumMFGMenuItem(PopupMenuTool popup, IDataItem item, UIDisplayContextMenuEventArgs eventArgs)
		{
			ButtonTool basicTool = popup.Tools["Run Spectrum MFG"] as ButtonTool;

			m_PLState.EnableSpectrumMFGMenuItem(basicTool);

			(basicTool.SharedProps.Tag as IUIMenuTag).IDataItem = item;
			(basicTool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = eventArgs;
		}
		
		/// <summary> Sets the Mass Formula Generator menu item to its current state </summary>
		private void UpdatePeakListMFGMenuItem(PopupMenuTool popup, IDataItem item, UIDisplayContextMenuEventArgs eventArgs)
		{
			ButtonTool basicTool = popup.Tools["Run Spectrum MFG"] as ButtonTool;
			// The peak-list variant forces this instance visible. The spectrum variant above
			// leaves visibility as it is.
			basicTool.InstanceProps.Visible = DefaultableBoolean.True;

			m_PLState.EnablePeakListMFGMenuItem(basicTool);

			(basicTool.SharedProps.Tag as IUIMenuTag).IDataItem = item;
			(basicTool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = eventArgs;
		}

		/// <summary>
		///	Sets the Peak List DB search menu item to its current state
		/// </summary>
		private void UpdatePeakListDBSearchMenuItem(PopupMenuTool popup, IDataItem item, UIDisplayContextMenuEventArgs eventArgs)
		{
			ButtonTool basicTool = popup.Tools["Run Spectrum DB Search"] as ButtonTool;
			// Forced visible for the peak-list context, as with the formula generator item.
			basicTool.InstanceProps.Visible = DefaultableBoolean.True;

			m_PLState.EnablePeakListDBSearchMenuItem(basicTool);

			(basicTool.SharedProps.Tag as IUIMenuTag).IDataItem = item;
			(basicTool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = eventArgs;
		}

		/// <summary> Sets the spectrum DB search menu item to its current state </summary>
		private void UpdateSpectrumDBSearchMenuItem(PopupMenuTool popup, IDataItem item, UIDisplayContextMenuEventArgs eventArgs)
		{
			ButtonTool basicTool = popup.Tools["Run Spectrum DB Search"] as ButtonTool;

			m_PLState.EnableSpectrumDBSearchMenuItem(basicTool);

			(basicTool.SharedProps.Tag as IUIMenuTag).IDataItem = item;
			(basicTool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs = eventArgs;
		}

		/// <summary> Sets the recalibrate menu item to its current state </summary>
		private void UpdateRecalibrateMenuItem(IDataItem item)
		{
			// Taken from the global tool collection, so the data item on the tag is shared
			// wherever Recalibrate appears.
			ButtonTool basicTool = ultraToolbarsManager1.Tools["Recalibrate"] as ButtonTool;

			m_PLState.EnableRecalibrateMenuItem(basicTool);

			(basicTool.SharedProps.Tag as IUIMenuTag).IDataItem = item;
		}
	}
	#endregion Class QualForm
}
