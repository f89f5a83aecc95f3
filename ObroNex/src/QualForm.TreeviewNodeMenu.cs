/*
 * Chooses and prepares the right-click popup menu for a node of the data tree.
 * UpdateTreeviewContextMenuPerNode switches on the item's group and then its type, and fetches one
 * of the popup menus held by ultraToolbarsManager1 by key. It then sets the enabled state,
 * visibility and tag of that menu's tools before returning it. Most enable decisions are handed to
 * the matching methods on m_PLState. The time ranges selected in the chromatogram results display,
 * when that display exists, feed the range-dependent commands. The popups are shared objects, so
 * properties set here persist until a later call changes them.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Agilent.MassSpectrometry.DataAnalysis;

	/// <summary>
	/// Class of main qualitative analysis form.
	/// </summary>
	internal partial class QualForm : System.Windows.Forms.Form
	{
        /// <summary>
		/// Determines the proper level of contexttual menu.
		/// </summary>
		private Infragistics.Win.UltraWinToolbars.PopupMenuTool UpdateTreeviewContextMenuPerNode(Agilent.MassSpectrometry.DataAnalysis.IDataItem item)
		{
			// Stays null when the group is not one of the cases below or the type matches none of
			// a case's branches, so the caller must be ready for a null result.
			Infragistics.Win.UltraWinToolbars.PopupMenuTool toolToReturn = null;

			// Any exception is traced when traceSwitch.TraceError is on and then rethrown. This
			// includes the NullReferenceException from a null item, or from a lookup whose as-cast
			// yields null.
			try
			{
				// The groups and types are those the data tree's items are made with: a data file's
				// group is DATAFOLDER, a user chromatogram or spectrum is in its category's group.
				switch(item.ItemGroup)
				{
					#region Results
					case ItemGroup.DATAFOLDER:
						// The as-cast gives null if the tool under this key is not a
						// PopupMenuTool, and the next line would then throw; every popup lookup
						// below follows the same pattern.
						toolToReturn = ultraToolbarsManager1.Tools["TreeviewAnalysisPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
						m_PLState.EnableCloseAllMenuItem(toolToReturn.Tools["Close Analysis"]);
						m_PLState.EnableAnalysisSaveMenuItem(toolToReturn.Tools["Save Analysis"]);
						m_PLState.EnablePrintAnalysisReportMenuItem(toolToReturn.Tools["Print Analysis Report"]);
						m_PLState.EnableExportAnalysisReportMenuItem(toolToReturn.Tools["Export"]);
						m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
						// Check and uncheck read the same m_PLState flag, so the two items are
						// always enabled or disabled together.
						toolToReturn.Tools["Check Mark Analysis Data"].SharedProps.Enabled = m_PLState.EnableCheckmarkAnalysisMenuItem;
						toolToReturn.Tools["UnCheck Mark Analysis Data"].SharedProps.Enabled = m_PLState.EnableCheckmarkAnalysisMenuItem;
						m_PLState.EnableAnalysisOpenMenuItem(toolToReturn.Tools["Open Analysis"]);
						m_PLState.EnableMethodOpenMenuItem(toolToReturn.Tools["Open This Method"], item);
						m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
						// This popup serves both data-folder types, so each branch sets the
						// InstanceProps visibility of "Open Analysis", "Expand Items Below" and
						// "Assign Color Definition" itself. An item of any other type in this
						// group keeps whatever visibility the previous call left.
						if (item.ItemType == ItemType.Analysis)
						{
							toolToReturn.Tools["Open Analysis"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.True;

							// The clicked item is stored on the tool's IUIMenuTag, so it can be
							// read from the tool afterwards; a tag that is not an IUIMenuTag makes
							// the cast yield null and the assignment throw.
							Infragistics.Win.UltraWinToolbars.ToolBase tool = toolToReturn.Tools["Expand Items Below"];
							tool.SharedProps.Enabled = m_PLState.EnableExpandItemsBelow;
							((tool.SharedProps.Tag as IUIMenuTag)).IDataItem = item;
							tool.InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.True;
							// An analysis node never shows the color definition item; for a file
							// node it depends on the color mode below.
							toolToReturn.Tools["Assign Color Definition"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False;
						}
						else if (item.ItemType == ItemType.AnalysisFile)
						{
                            toolToReturn.Tools["Open Analysis"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False;

							// Only the FileOrderFlat organization shows "Expand Items Below" for a
							// file. In other organizations the tool is hidden, but it is still
							// given its enabled state and the item.
							if(m_PLState.TreeviewOrganization == DataView.FileOrderFlat)
							{
								Infragistics.Win.UltraWinToolbars.ToolBase tool = toolToReturn.Tools["Expand Items Below"];
								tool.SharedProps.Enabled = m_PLState.EnableExpandItemsBelow;
								((tool.SharedProps.Tag as IUIMenuTag)).IDataItem = item;
								tool.InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.True;
							}
							else
							{
								Infragistics.Win.UltraWinToolbars.ToolBase tool = toolToReturn.Tools["Expand Items Below"];
								tool.SharedProps.Enabled = m_PLState.EnableExpandItemsBelow;
								((tool.SharedProps.Tag as IUIMenuTag)).IDataItem = item;
								tool.InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False;
							}
							// The color definition item is shown for a file only while the color
							// mode is File; any other mode hides it.
							if (m_PLState.ColorMode == AppColorMode.File)
							{
								toolToReturn.Tools["Assign Color Definition"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.True;
							}
							else
							{
								toolToReturn.Tools["Assign Color Definition"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False;
							}
						}
						break;
					#endregion

					#region UserData
					case ItemGroup.UserData:

						// A user-data node that is neither user spectra nor background spectra
						// matches no branch, and null is returned.
						if (item.ItemType == ItemType.UserSpectra)
						{
							// The generic popup is also used for chromatogram and UV spectra
							// folders, so only color, show/hide and delete are set on it.
							toolToReturn = ultraToolbarsManager1.Tools["TreeviewGenericPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
							m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(toolToReturn.Tools["Assign Random Colors"]);
							UpdateShowHideMenuItems(toolToReturn, item);
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
						}
						else if (item.ItemType == ItemType.BackgroundSpectra)
						{
							toolToReturn = ultraToolbarsManager1.Tools["TreeviewBackgroundSpectraPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
							m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(toolToReturn.Tools["Assign Random Colors"]);
							m_PLState.EnableCopyToUserSpectraMenuItem(toolToReturn.Tools["Copy to User Spectra"]);
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
							m_PLState.EnableAnchorSpectrumMenuItem(toolToReturn.Tools["Anchor Spectrum"]);
							m_PLState.EnableCloseAnchorSpectrumMenuItem(toolToReturn.Tools["Close Anchor Spectrum"]);
							UpdateShowHideMenuItems(toolToReturn, item);
						}
						break;
					#endregion

					#region Compounds
					case ItemGroup.Compounds:

						if (item.ItemType == ItemType.Compound)
						{
							// A compound node gets the find, identification, search and extraction
							// commands, each enabled by its own m_PLState method.
							toolToReturn = ultraToolbarsManager1.Tools["TreeviewCompoundPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
							m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(toolToReturn.Tools["Assign Random Colors"]);
							m_PLState.EnableClearFindCompoundResultsMenuItem(toolToReturn.Tools["Clear Find Results"]);
							m_PLState.EnableClearCompoundIdentificationResultsMenuItem(toolToReturn.Tools["Clear Identification Results"]);
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
							m_PLState.EnableExtractMissingDataMenuItem(toolToReturn.Tools["Extract Missing Data"]);
							m_PLState.EnableCompoundMFGMenuItem(toolToReturn.Tools["Run Compound MFG"]);
							m_PLState.EnableCompoundDBSearchMenuItem(toolToReturn.Tools["Run Compound DB Search"]);
							m_PLState.EnableLibrarySearchForCompoundMenuItem(toolToReturn.Tools["Library Search for Compounds"]);
							m_PLState.EnableLibrarySearchUsingNISTMenuItem(toolToReturn.Tools["Library Search Using NIST"]);
							m_PLState.EnableMatchSequenceMenuItem(toolToReturn.Tools["Match Sequences"]);
							UpdateShowHideMenuItems(toolToReturn, item);
						}
						else if (item.ItemType == ItemType.Chromatogram)
						{
							toolToReturn = ultraToolbarsManager1.Tools["TreeviewCompoundChromPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
							m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(toolToReturn.Tools["Assign Random Colors"]);
							m_PLState.EnableAnchorChromMenuItem(toolToReturn.Tools["Anchor Chrom"]);
							m_PLState.EnableCloseAnchorChromMenuItem(toolToReturn.Tools["Close Anchor Chrom"]);
							m_PLState.EnableCopyCmpdChromToResultsMenuItem(toolToReturn.Tools["Copy Compound Chromatogram to Results"]);
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
							UpdateShowHideMenuItems(toolToReturn, item);

							// The results display is reached only when the wrapper reports that it
							// exists; otherwise the range lookup is skipped and extraction is
							// still updated.
							if (m_chromResultsWrapper.Exists)
							{
								m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
							}
							UpdateChromPeakSpectrumExtractionMenuItem(toolToReturn, item);
						}
						else if (item.ItemType == ItemType.ManualRange)
						{
							// Manual ranges reuse the compound popup with the same commands, plus
							// manual identification, quantitation and manual-compound extraction.
							// InstanceProps visibility set here persists on that shared popup.
							toolToReturn = ultraToolbarsManager1.Tools["TreeviewCompoundPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
							m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(toolToReturn.Tools["Assign Random Colors"]);
							m_PLState.EnableClearFindCompoundResultsMenuItem(toolToReturn.Tools["Clear Find Results"]);
							m_PLState.EnableClearCompoundIdentificationResultsMenuItem(toolToReturn.Tools["Clear Identification Results"]);
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
							m_PLState.EnableExtractMissingDataMenuItem(toolToReturn.Tools["Extract Missing Data"]);
							m_PLState.EnableCompoundMFGMenuItem(toolToReturn.Tools["Run Compound MFG"]);
							m_PLState.EnableCompoundDBSearchMenuItem(toolToReturn.Tools["Run Compound DB Search"]);
							m_PLState.EnableLibrarySearchForCompoundMenuItem(toolToReturn.Tools["Library Search for Compounds"]);
							m_PLState.EnableLibrarySearchUsingNISTMenuItem(toolToReturn.Tools["Library Search Using NIST"]);
							m_PLState.EnableMatchSequenceMenuItem(toolToReturn.Tools["Match Sequences"]);
							m_PLState.EnableAddEditManualIdentificationMenuItem(toolToReturn.Tools["Add/Edit Manual Identification"]);
							
							// The tool is made visible explicitly on the shared popup, then
							// m_PLState sets whether it is enabled.
							toolToReturn.Tools["Clear Manual Identification"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.True;
							m_PLState.EnableClearManualIdentificationMenuItem(toolToReturn.Tools["Clear Manual Identification"]);
							// SharedProps, unlike InstanceProps, applies to every instance of the
							// tool. When deconvolution is installed, "Initiate Quantitation" is
							// therefore hidden in every menu that holds it, not just this popup.
							toolToReturn.Tools["Initiate Quantitation"].SharedProps.Visible = !CoreUtilities.IsDeconvolutionInstalled();

							// Stays null when the chromatogram results display does not exist, and
							// that null is what the manual-compound enable check receives.
							RangeCollection timeRanges = null;
							if (m_chromResultsWrapper.Exists)
							{
								timeRanges = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
							}
							m_PLState.EnableExtractManualCompoundMenuItem(toolToReturn.Tools["Find by Formula Extract Manual Compound(s)"], timeRanges);
							
							UpdateShowHideMenuItems(toolToReturn, item);
						}
						else if (item.ItemType == ItemType.Spectra)
						{
							toolToReturn = ultraToolbarsManager1.Tools["TreeviewCompoundSpectraPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
							m_PLState.EnableAddAnySpectrumMenuItem(toolToReturn.Tools["Add Any Spectrum"]);
							m_PLState.EnableAnchorSpectrumMenuItem(toolToReturn.Tools["Anchor Spectrum"]);
							m_PLState.EnableCloseAnchorSpectrumMenuItem(toolToReturn.Tools["Close Anchor Spectrum"]);
							m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(toolToReturn.Tools["Assign Random Colors"]);
							m_PLState.EnableClearSpectrumResultsMenuItem(toolToReturn.Tools["Clear Spectrum Results"]);
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
							m_PLState.EnableFindSpectrumPeaksMenuItem(toolToReturn.Tools["Find Spectrum Peaks"]);
							// This call receives only the item, not the popup, unlike the calls
							// around it.
							UpdateRecalibrateMenuItem(item);
							m_PLState.EnableRecalibrateClearMenuItem(toolToReturn.Tools["Recalibrate Clear"]);
							m_PLState.EnableCopyToBackgroundSpectrumMenuItem(toolToReturn.Tools["Copy to Background Spectrum"]);
							m_PLState.EnableCopyToUserSpectraMenuItem(toolToReturn.Tools["Copy to User Spectra"]);
							m_PLState.EnableSubtractAnySpectrumMenuItem(toolToReturn.Tools["Subtract Any Spectrum"]);
							m_PLState.EnableSubtractBackgroundSpectrumMenuItem(toolToReturn.Tools["Subtract Background Spectrum"]);
							m_PLState.EnableConvertToCentroidandReplaceMenuItem(toolToReturn.Tools["Convert to Centroid and Replace"]);
							UpdateShowHideMenuItems(toolToReturn, item);
						}
						break;
					#endregion

					#region Chromatograms and UVChromatograms
					case ItemGroup.UserChromatograms:

						// The Chromatograms folder node gets the generic popup, while a single
						// Chromatogram gets the full user chromatogram popup below.
						if (item.ItemType == ItemType.Chromatograms)
						{
							toolToReturn = ultraToolbarsManager1.Tools["TreeviewGenericPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
							m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(toolToReturn.Tools["Assign Random Colors"]);
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
							UpdateShowHideMenuItems(toolToReturn, item);
						}
						else if (item.ItemType == ItemType.Chromatogram)
						{
							toolToReturn = ultraToolbarsManager1.Tools["TreeviewUserChromPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
							m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(toolToReturn.Tools["Assign Random Colors"]);
							m_PLState.EnableAnchorChromMenuItem(toolToReturn.Tools["Anchor Chrom"]);
							m_PLState.EnableCloseAnchorChromMenuItem(toolToReturn.Tools["Close Anchor Chrom"]);
							m_PLState.EnableExtractChromatogramMenuItem(toolToReturn.Tools["Extract Chromatogram"]);
							m_PLState.EnableExtractUserDefinedChromsMenuItem(toolToReturn.Tools["Extract User Defined Chroms"]);
							m_PLState.EnableSmoothChromatogramMenuItem(toolToReturn.Tools["Smooth Chromatogram"]);
							m_PLState.EnableSubtractAnyChromatogramMenuItem(toolToReturn.Tools["Subtract Any Chromatogram"]);
							
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
							UpdateShowHideMenuItems(toolToReturn, item);
							UpdateExtractHighlightedChromMenuItems(toolToReturn);

							// Fetched once and shared by all four range-dependent calls below, so
							// they see the same selection; null when the results display does not
							// exist.
							RangeCollection timeRanges = null;

							if (m_chromResultsWrapper.Exists)
							{
								timeRanges = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
							}
							// Each call names a plain command, its range popup and its over-ranges
							// variant, together with the selected time ranges and the m_PLState
							// flag for that command. Which of the three is offered is left to
							// AdjustConditionalMenus_TimeRanges.
							AdjustConditionalMenus_TimeRanges(toolToReturn, 
								"Integrate Chromatogram", 
								"Integrate Chromatogram Range Popup", 
								"Integrate Chromatogram Over Ranges",
								timeRanges, 
								m_PLState.EnableIntegrateChromatogramMenuItem);
							AdjustConditionalMenus_TimeRanges(toolToReturn, 
								"Integrate and Extract Peak Spectra", 
								"Integrate and Extract Peak Spectra Range Popup", 
								"Integrate and Extract Peak Spectra Over Ranges",
								timeRanges, 
								m_PLState.EnableIntegrateAndExtractPeakSpectraMenuItem);
							AdjustConditionalMenus_TimeRanges(toolToReturn, 
								"Chrom Signal to Noise", 
								"Chrom Signal to Noise Range Popup", 
								"Chrom Signal to Noise Over Ranges",
								timeRanges, 
								m_PLState.EnableSignalToNoiseChromMenuItem);
							AdjustConditionalMenus_TimeRanges(toolToReturn, 
								"Integrate and Deconvolute Peak Spectra", 
								"Integrate and Deconvolute Peak Spectra Range Popup", 
								"Integrate and Deconvolute Peak Spectra Over Ranges",
								timeRanges, 
								m_PLState.EnableIntegrateAndDeconvolutePeakSpectraMenuItem);
							UpdateChromPeakSpectrumExtractionMenuItem(toolToReturn, item);
							UpdateChromMSPeakSpectrumFromUVPeaksExtractionMenuItem(toolToReturn, item);
							// Pairs the plain clear command with its inclusive popup, each with
							// its own m_PLState flag, for AdjustConditionalMenus_PeakSpectra to
							// reconcile.
							AdjustConditionalMenus_PeakSpectra(toolToReturn, "Clear Chromatogram Results", 
								m_PLState.EnableClearChromatogramResultsMenuItem,
								"Clear Chromatogram Results Inclusive Popup",
								m_PLState.EnableClearChromatogramResultsAndPeakSpectraMenuItem);
						}
						break;
					#endregion
					
					#region UVSpectra
					// ViewPreview and UserSpectra fall through to the same handling.
					case ItemGroup.ViewPreview:
					case ItemGroup.UserSpectra:

						// The UV spectra folder node gets the generic popup with only color,
						// show/hide and delete.
						if (item.ItemType == ItemType.UVSpectra)
						{
							toolToReturn = ultraToolbarsManager1.Tools["TreeviewGenericPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
							m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(toolToReturn.Tools["Assign Random Colors"]);
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
							UpdateShowHideMenuItems(toolToReturn, item);
						}
						else if (item.ItemType == ItemType.Spectrum)
						{
							// The spectrum type picks the popup. UVevolve and NonAccum both use
							// the UV spectra popup: UVevolve shows and enables Add and Subtract
							// Any Spectrum, and NonAccum hides them. Every other type gets the
							// user spectra popup.
							SpecType specType = UIWrapper.RetrieveSpecType(item);
							if (specType == SpecType.UVevolve)
							{
								toolToReturn = ultraToolbarsManager1.Tools["TreeviewUVSpectraPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
                                UpdateShowHideMenuItems(toolToReturn, null);
								toolToReturn.Tools["Add Any Spectrum"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.True;
								m_PLState.EnableAddAnySpectrumMenuItem(toolToReturn.Tools["Add Any Spectrum"]);
								toolToReturn.Tools["Subtract Any Spectrum"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.True;
								m_PLState.EnableSubtractAnySpectrumMenuItem(toolToReturn.Tools["Subtract Any Spectrum"]);
							}
							else if(specType == SpecType.NonAccum)
							{
								toolToReturn = ultraToolbarsManager1.Tools["TreeviewUVSpectraPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
								UpdateShowHideMenuItems(toolToReturn, null);
								// Both tools are hidden here and get no enabled state. Since these
								// are instance settings on the shared popup, only the UVevolve
								// branch turns them back on.
								toolToReturn.Tools["Add Any Spectrum"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False;
								toolToReturn.Tools["Subtract Any Spectrum"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False;
							}
							else
							{
								// Ordinary spectra get the full set of spectrum commands: peak
								// finding, recalibration, copying, arithmetic, formula and library
								// searches, manual identification, deconvolution and centroiding.
								toolToReturn = ultraToolbarsManager1.Tools["TreeviewUserSpectraPopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
								m_PLState.EnableAnchorSpectrumMenuItem(toolToReturn.Tools["Anchor Spectrum"]);
								m_PLState.EnableCloseAnchorSpectrumMenuItem(toolToReturn.Tools["Close Anchor Spectrum"]);
								m_PLState.EnableFindSpectrumPeaksMenuItem(toolToReturn.Tools["Find Spectrum Peaks"]);
								m_PLState.EnableCreateCompoundfromSpectraMenuItem(toolToReturn.Tools["Create Compound from Spectra"]);
								UpdateRecalibrateMenuItem(item);
								m_PLState.EnableRecalibrateClearMenuItem(toolToReturn.Tools["Recalibrate Clear"]);
								m_PLState.EnableCopyToBackgroundSpectrumMenuItem(toolToReturn.Tools["Copy to Background Spectrum"]);
								m_PLState.EnableCopyToUserSpectraMenuItem(toolToReturn.Tools["Copy to User Spectra"]);
								m_PLState.EnableSubtractBackgroundSpectrumMenuItem(toolToReturn.Tools["Subtract Background Spectrum"]);
								m_PLState.EnableAddAnySpectrumMenuItem(toolToReturn.Tools["Add Any Spectrum"]);
								m_PLState.EnableSubtractAnySpectrumMenuItem(toolToReturn.Tools["Subtract Any Spectrum"]);
								UpdateSpectrumMFGMenuItem(toolToReturn, item, null);
								UpdateSpectrumDBSearchMenuItem(toolToReturn, null, null);
								m_PLState.EnableLibrarySearchForSpectrumMenuItem(toolToReturn.Tools["Library Search for Spectrum"]);
								m_PLState.EnableLibrarySearchUsingNISTMenuItem(toolToReturn.Tools["Library Search Using NIST"]);
								m_PLState.EnableAddEditManualIdentificationMenuItem(toolToReturn.Tools["Add/Edit Manual Identification"]);
								m_PLState.EnableSendToPCDLMenuItem(toolToReturn.Tools["Add Spectrum to Library"]);
								
								toolToReturn.Tools["Clear Manual Identification"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.True;
								m_PLState.EnableClearManualIdentificationMenuItem(toolToReturn.Tools["Clear Manual Identification"]);

								toolToReturn.Tools["Initiate Quantitation"].SharedProps.Visible = !CoreUtilities.IsDeconvolutionInstalled();
								m_PLState.EnableDeconvolutionMenuItem(toolToReturn.Tools["Deconvolute ME"]);
								m_PLState.EnableDeconvolutionMenuItem(toolToReturn.Tools["Deconvolute RI"]);
								m_PLState.EnableConvertToCentroidMenuItem(toolToReturn.Tools["Convert to Centroid"]);
								m_PLState.EnableConvertToCentroidandReplaceMenuItem(toolToReturn.Tools["Convert to Centroid and Replace"]);
								UpdateShowHideMenuItems(toolToReturn, item);
							}

							// Runs after whichever of the three spectrum branches has assigned
							// toolToReturn, so color and delete are always updated on the chosen
							// popup.
							m_PLState.EnableDefinedColorMenuItem(toolToReturn.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(toolToReturn.Tools["Assign Random Colors"]);
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
						}
						break;
					#endregion

					#region Sequences
					case ItemGroup.Sequences:

						// The sequence folder and a single sequence share one popup with only
						// delete and show/hide.
						if (item.ItemType == ItemType.Sequences || item.ItemType == ItemType.Sequence)
						{
							toolToReturn = ultraToolbarsManager1.Tools["TreeviewSequencePopup"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
							m_PLState.EnableDeleteMenuItem(toolToReturn.Tools["Delete"]);
							UpdateShowHideMenuItems(toolToReturn, item);
						}
						break;
					#endregion
				}

				// The prepared popup, or null when no case or branch matched.
				return toolToReturn;
			}
			catch (Exception ex)
			{
				// The bare throw rethrows the same exception with its original stack trace after
				// the message is traced.
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
		}
	}
}
