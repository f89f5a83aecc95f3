/*
 * Builds the right-click menus for the spectrum preview, UV, deconvolution, deconvolution mirror
 * and difference plots. Each handler maps the click location (title, legend or view) to a popup
 * menu tool fetched by key from a toolbar manager. It then enables, shows or hides that menu's
 * items from the presentation-layer state. It also writes the owning component id, and sometimes
 * the click event args, into the menu's tag so later command handlers know which plot and click
 * they serve. The UV, deconvolution and difference handlers switch to the annotation or caliper
 * menu when the plot's mouse tool is in that mode. Errors are traced and rethrown.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.UI;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

using Agilent.MSD.UI.BioConfirm;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
	internal partial class QualForm : Form {
		#region QualForm Context Menu Methods
		/// <summary>
		/// Returns the preview plot's menu, or null for a legend click or any unrecognised
		/// location, because menu starts as null and only the title and view branches assign it.
		/// </summary>
		private PopupMenuTool ViewPlotMenu_Opened(UIDisplayPlotContextMenuEventArgs ePlot) {
			try {
				PopupMenuTool menu = null;
				ContextMenuLocation loc = ePlot.Location;
				// Without overlaid layout, a title click is handled exactly like a view click, so
				// the plot-titles menu appears only when plots are overlaid.
				if(!m_PLState.PSetPresentationLayer.QualWindowLayout.ViewOverlaid && ePlot.Location == ContextMenuLocation.Title)
					loc = ContextMenuLocation.View;

				if(loc == ContextMenuLocation.Title) {
					menu = ultraToolbarsManager1.Tools["SpectrumViewTitlePopupMenu"] as PopupMenuTool;
					AddPlotTitlesToContextMenu(menu, ePlot);
				} else {
					// Legend clicks deliberately assign nothing, so the caller receives null.
					if(loc == ContextMenuLocation.Legend) {
					} else if(loc == ContextMenuLocation.View) {
						menu = ultraToolbarsManager1.Tools["SpectrumViewMenuTool"] as PopupMenuTool;

						// Whether the preview display holds data gates print, export and
						// clipboard; unzoom instead follows the click's own Unzoom flag.
						bool dataExists = m_PLState.HasData(m_msPreviewWrapper.IUIUpdateDisplay);

						m_PLState.EnableGenericMenuItem(menu.Tools["Unzoom"], ePlot.Unzoom);
						m_PLState.EnableGenericMenuItem(menu.Tools["Print All Items"], dataExists);
						m_PLState.EnableGenericMenuItem(menu.Tools["Export Window"], dataExists);
						m_PLState.EnableCopyToUserSpectraMenuItem(menu.Tools["Copy to User Spectra"]);
						m_PLState.EnableGenericMenuItem(menu.Tools["Copy to Clipboard"], dataExists);
						m_PLState.EnableCopyToBackgroundSpectrumMenuItem(menu.Tools["Copy to Background Spectrum"]);
						m_PLState.EnableDefinedColorMenuItem(menu.Tools["Assign Color Definition"]);
						m_PLState.EnableRandomColorMenuItem(menu.Tools["Assign Random Colors"]);
						UpdateCopyMassRangeMenuItems(menu, ePlot);
						UpdateExtractEICMenuItems(menu, ePlot);
						m_PLState.EnableExtractChromatogramMenuItem(menu.Tools["Extract Chromatogram"]);
						// The item's tag is cast to IUIMenuTag without a check. It receives the
						// click args so the Extract Chromatogram command can read the click
						// context when chosen later.
						IUIMenuTag tag = menu.Tools["Extract Chromatogram"].SharedProps.Tag as IUIMenuTag;
						tag.UIDisplayContextMenuEventArgs = ePlot;
					}
				}

				return menu;
			} catch(Exception exc) {
				// Only the message is traced; the bare throw rethrows the same exception with its
				// stack intact.
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Same location mapping as the preview handler, but keyed on the UV overlay setting. A
		/// view click may yield the annotation, caliper or UV results menu depending on the mouse
		/// tool.
		/// </summary>
		private PopupMenuTool UVPlotMenu_Opened(UIDisplayPlotContextMenuEventArgs ePlot) {
			try {
				PopupMenuTool menu = null;
				ContextMenuLocation loc = ePlot.Location;
				if(!m_PLState.PSetPresentationLayer.QualWindowLayout.UVOverlaid && ePlot.Location == ContextMenuLocation.Title)
					loc = ContextMenuLocation.View;

				if(loc == ContextMenuLocation.Title) {
					menu = ultraToolbarsManager1.Tools["UVResultsTitlePopupMenu"] as PopupMenuTool;
					// The title menu is shared, so the UV component id is written into its tag
					// before each showing so its commands target the UV plot.
					IUIMenuTag tag = menu.SharedProps.Tag as IUIMenuTag;
					tag.QualAppUIComponents = m_uvResultsWrapper.Id;
					AddPlotTitlesToContextMenu(menu, ePlot);
				} else {
					if(loc == ContextMenuLocation.Legend) {
					} else if(loc == ContextMenuLocation.View) {
						bool dataExists = m_PLState.HasData(m_uvResultsWrapper.IUIUpdateDisplay);
						IUIWrapper wrapper = m_uvResultsWrapper;

						// Mouse tool mode takes priority: in annotation or caliper mode the
						// ordinary results menu is never built.
						if(wrapper.IQualPlotControlBase.MouseTool == MouseTool.Annotation)
							menu = AnnotationContextMenu_Opened(ePlot, wrapper);
						else if(wrapper.IQualPlotControlBase.MouseTool == MouseTool.Caliper)
							menu = CaliperContextMenu_Opened(ePlot, wrapper);
						else {
							menu = ultraToolbarsManager1.Tools["UVResultsPopupMenuTool"] as PopupMenuTool;
							IUIMenuTag tag = menu.SharedProps.Tag as IUIMenuTag;
							tag.QualAppUIComponents = m_uvResultsWrapper.Id;
							m_PLState.EnableDefinedColorMenuItem(menu.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(menu.Tools["Assign Random Colors"]);
							m_PLState.EnableGenericMenuItem(menu.Tools["Copy to Clipboard"], dataExists);
							m_PLState.EnableDeleteMenuItem(menu.Tools["Delete"]);
							m_PLState.EnableGenericMenuItem(menu.Tools["Unzoom"], ePlot.Unzoom);
							m_PLState.EnableGenericMenuItem(menu.Tools["Print All Items"], dataExists);
							m_PLState.EnableGenericMenuItem(menu.Tools["Export Window"], dataExists);

							// This popup is also used by the deconvolution handler, which shows a
							// different item set. Every item that differs is therefore set visible
							// or hidden here on each opening rather than left in whatever state
							// the last handler set.
							menu.Tools["Add Any Spectrum"].InstanceProps.Visible = DefaultableBoolean.True;
							m_PLState.EnableAddAnySpectrumMenuItem(menu.Tools["Add Any Spectrum"]);
							menu.Tools["Subtract Any Spectrum"].InstanceProps.Visible = DefaultableBoolean.True;
							m_PLState.EnableSubtractAnySpectrumMenuItem(menu.Tools["Subtract Any Spectrum"]);
							// These deconvolution-only items are hidden for UV data; the
							// deconvolution handler turns them back on.
							menu.Tools["Subtract Any (Deconvoluted) Spectrum"].InstanceProps.Visible = DefaultableBoolean.False;
							menu.Tools["Create Compound from Highlighted Range"].InstanceProps.Visible = DefaultableBoolean.False;
							menu.Tools["Copy Deconvolution Settings To Method"].InstanceProps.Visible = DefaultableBoolean.False;
							menu.Tools["Graphical Peak Threshold"].InstanceProps.Visible = DefaultableBoolean.False;
							menu.Tools["Copy Mass Range PopupMenu"].InstanceProps.Visible = DefaultableBoolean.False;
							menu.Tools["Spectrum Peak List One State"].InstanceProps.Visible = DefaultableBoolean.False;
							menu.Tools["Spectrum Peak List Two State"].InstanceProps.Visible = DefaultableBoolean.False;
						}
					}
				}

				return menu;
			} catch(Exception exc) {
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Configures the shared caliper menu for any plot wrapper. Select and delete items need a
		/// selection context, while Caliper Properties depends only on whether the click landed on
		/// a caliper.
		/// </summary>
		private PopupMenuTool CaliperContextMenu_Opened(UIDisplayPlotContextMenuEventArgs ePlot, IUIWrapper wrapper) {
			PopupMenuTool menu = ultraToolbarsManager1.Tools["DeltaMassCaliperPopupMenuTool"] as PopupMenuTool;

			bool leftOrRightClickInsideTitle = false;
			// For the difference component the one-highlighted-spectrum test is skipped and
			// treated as passed. Other components require exactly one exhibited, highlighted mass
			// spectrum.
			if(wrapper.Id == QualAppUIComponents.DifferenceUI) {
				leftOrRightClickInsideTitle = true;
			} else {
				leftOrRightClickInsideTitle = IsOnlyOneDataItemHighlightedInUIComponent(wrapper);
			}

			// Is there one item selected?
			m_PLState.EnableGenericMenuItem(menu.Tools["Select All Calipers"], leftOrRightClickInsideTitle && wrapper.IUIPlotAnnotations.AnyAnnotationsExist);
			m_PLState.EnableGenericMenuItem(menu.Tools["Delete Selected Caliper"], leftOrRightClickInsideTitle && wrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
			m_PLState.EnableGenericMenuItem(menu.Tools["Delete All Calipers"], leftOrRightClickInsideTitle && wrapper.IUIPlotAnnotations.AnyAnnotationsExist);
			m_PLState.EnableGenericMenuItem(menu.Tools["Caliper Properties"], ePlot.ClickOnAnnotationCaliper);

			// Both the component id and the click args go into the tag, so caliper commands know
			// which plot and which click point they act on.
			IUIMenuTag tag = menu.SharedProps.Tag as IUIMenuTag;
			tag.QualAppUIComponents = wrapper.Id;
			tag.UIDisplayContextMenuEventArgs = ePlot;

			return menu;
		}

		/// <summary>
		/// Same pattern as the caliper menu. The add items are enabled only when the click missed
		/// every annotation or caliper, and Annotation Properties only when it hit one, so for any
		/// click exactly one of these two groups is enabled.
		/// </summary>
		private PopupMenuTool AnnotationContextMenu_Opened(UIDisplayPlotContextMenuEventArgs ePlot, IUIWrapper wrapper) {
			PopupMenuTool menu = ultraToolbarsManager1.Tools["AnnotationPopupMenuTool"] as PopupMenuTool;

			bool leftOrRightClickInsideTitle = false;
			if(wrapper.Id == QualAppUIComponents.DifferenceUI) {
				leftOrRightClickInsideTitle = true;
			} else {
				leftOrRightClickInsideTitle = IsOnlyOneDataItemHighlightedInUIComponent(wrapper);
			}

			// Is there one item selected?
			m_PLState.EnableGenericMenuItem(menu.Tools["Add Image Annotation"], !ePlot.ClickOnAnnotationCaliper);
			m_PLState.EnableGenericMenuItem(menu.Tools["Add Text Annotation"], !ePlot.ClickOnAnnotationCaliper);
			m_PLState.EnableGenericMenuItem(menu.Tools["Select All Annotations"], leftOrRightClickInsideTitle && wrapper.IUIPlotAnnotations.AnyAnnotationsExist);
			m_PLState.EnableGenericMenuItem(menu.Tools["Delete Selected Annotation"], leftOrRightClickInsideTitle && wrapper.IUIPlotAnnotations.AnyHighlightedAnnotationsExist);
			m_PLState.EnableGenericMenuItem(menu.Tools["Delete All Annotations"], leftOrRightClickInsideTitle && wrapper.IUIPlotAnnotations.AnyAnnotationsExist);
			m_PLState.EnableGenericMenuItem(menu.Tools["Annotation Properties"], ePlot.ClickOnAnnotationCaliper);

			IUIMenuTag tag = menu.SharedProps.Tag as IUIMenuTag;
			tag.QualAppUIComponents = wrapper.Id;
			tag.UIDisplayContextMenuEventArgs = ePlot;

			return menu;
		}

		/// <summary>
		/// True exactly when the IDataItem overload finds a single match.
		/// </summary>
		private static bool IsOnlyOneDataItemHighlightedInUIComponent(IUIWrapper wrapper) {
			return (IsOnlyOneDataItemHighlightedInUIComponent(wrapper, true) != null);
		}

		/// <summary>
		/// Runs the wrapper's query delegate and scans its items, counting those that are both
		/// exhibited and highlighted and whose type is accurate-mass or unit-mass spectrum. It
		/// returns the one match, or null for zero or two or more. Example: [highlighted
		/// accurate-mass A, highlighted chromatogram B, highlighted unit-mass C] gives A at count
		/// 0, B skipped by type, C as a second match, so the result is null.
		/// </summary>
		private static IDataItem IsOnlyOneDataItemHighlightedInUIComponent(IUIWrapper wrapper, bool ignored) {
			IDataItem UIDataItem = null;
			IDataItem[] isolatedDataItems = wrapper.DataItemQueryRunDelegate();

			// An empty result array skips the loop and returns null.
			if(isolatedDataItems.Length > 0) {
				int count = 0;
				foreach(IDataItem dataItem in isolatedDataItems) {
					if(dataItem.DisplayPreferences.Exhibit && dataItem.DisplayPreferences.Highlighted) {
						if(dataItem.ItemType == ItemType.AccurateMassSpectrum || dataItem.ItemType == ItemType.UnitMassSpectrum) {
							if(count == 0) {
								UIDataItem = dataItem;
							} else {
								//Only one highlighted data item is allowed
								UIDataItem = null;
								// A second match already decides the outcome, so the scan stops
								// early with null.
								break;
							}
							count++;
						}
					}
				}
			}

			return UIDataItem;
		}

		/// <summary>
		/// Title clicks reuse the UV title menu, retargeted to the deconvolution component through
		/// its tag.
		/// </summary>
		private PopupMenuTool DeconvolutionPlotMenu_Opened(UIDisplayPlotContextMenuEventArgs ePlot) {
			try {
				PopupMenuTool menu = null;
				ContextMenuLocation loc = ePlot.Location;
				if(!m_PLState.PSetPresentationLayer.QualWindowLayout.DeconOverlaid && ePlot.Location == ContextMenuLocation.Title)
					loc = ContextMenuLocation.View;

				if(loc == ContextMenuLocation.Title) {
					menu = ultraToolbarsManager1.Tools["UVResultsTitlePopupMenu"] as PopupMenuTool;
					IUIMenuTag tag = menu.SharedProps.Tag as IUIMenuTag;
					tag.QualAppUIComponents = m_deconvolutionResultsWrapper.Id;
					AddPlotTitlesToContextMenu(menu, ePlot);
				} else {
					if(loc == ContextMenuLocation.Legend) {
					} else if(loc == ContextMenuLocation.View) {
						bool dataExists = m_PLState.HasData(m_deconvolutionResultsWrapper.IUIUpdateDisplay);
						IUIWrapper wrapper = m_deconvolutionResultsWrapper;

						if(wrapper.IQualPlotControlBase.MouseTool == MouseTool.Annotation)
							menu = AnnotationContextMenu_Opened(ePlot, wrapper);
						else if(wrapper.IQualPlotControlBase.MouseTool == MouseTool.Caliper)
							menu = CaliperContextMenu_Opened(ePlot, wrapper);
						else {
							menu = ultraToolbarsManager1.Tools["UVResultsPopupMenuTool"] as PopupMenuTool;
							IUIMenuTag tag = menu.SharedProps.Tag as IUIMenuTag;
							tag.QualAppUIComponents = m_deconvolutionResultsWrapper.Id;
							// The threshold item is cast to ButtonTool. It is enabled per the
							// clicked data item's id, and it gets its own tag with the click args
							// because its command needs the specific item.
							ButtonTool btn = menu.Tools["Graphical Peak Threshold"] as ButtonTool;
							m_PLState.EnablePeakThresholdDeconvolutionMenuItem(btn, ePlot.DataItem.ItemID);
							IUIMenuTag tag2 = btn.SharedProps.Tag as IUIMenuTag;
							tag2.UIDisplayContextMenuEventArgs = ePlot;
							btn.InstanceProps.Visible = DefaultableBoolean.True;

							m_PLState.EnableDefinedColorMenuItem(menu.Tools["Assign Color Definition"]);
							m_PLState.EnableRandomColorMenuItem(menu.Tools["Assign Random Colors"]);
							m_PLState.EnableGenericMenuItem(menu.Tools["Copy to Clipboard"], dataExists);
							m_PLState.EnableDeleteMenuItem(menu.Tools["Delete"]);
							m_PLState.EnableGenericMenuItem(menu.Tools["Unzoom"], ePlot.Unzoom);
							m_PLState.EnableGenericMenuItem(menu.Tools["Print All Items"], dataExists);
							m_PLState.EnableGenericMenuItem(menu.Tools["Export Window"], dataExists);

							// Show the deconvolution items the UV handler hides, and below hide
							// the add/subtract-any items the UV handler shows, keeping the shared
							// popup consistent.
							menu.Tools["Subtract Any (Deconvoluted) Spectrum"].InstanceProps.Visible = DefaultableBoolean.True;
							m_PLState.EnableSubtractAnyDeconvolutedSpectrumMenuItem(menu.Tools["Subtract Any (Deconvoluted) Spectrum"]);

							menu.Tools["Create Compound from Highlighted Range"].InstanceProps.Visible = DefaultableBoolean.True;
							// Manual compound creation is enabled from the click's highlighted
							// ranges.
							m_PLState.EnableCreateManualCpdFromDeconvolutedSpectrumPeaksMenuItem(menu.Tools["Create Compound from Highlighted Range"], ePlot.Ranges);

							menu.Tools["Copy Deconvolution Settings To Method"].InstanceProps.Visible = DefaultableBoolean.True;
							m_PLState.EnableGenericMenuItem(menu.Tools["Copy Deconvolution Settings To Method"], dataExists);

							menu.Tools["Add Any Spectrum"].InstanceProps.Visible = DefaultableBoolean.False;
							menu.Tools["Subtract Any Spectrum"].InstanceProps.Visible = DefaultableBoolean.False;

							menu.Tools["Spectrum Peak List One State"].InstanceProps.Visible = DefaultableBoolean.True;
							menu.Tools["Spectrum Peak List Two State"].InstanceProps.Visible = DefaultableBoolean.True;
							menu.Tools["Copy Mass Range PopupMenu"].InstanceProps.Visible = DefaultableBoolean.True;
							// The mass-range submenu is refreshed only after it has been made
							// visible.
							UpdateCopyMassRangeMenuItems(menu, ePlot);
						}
					}
				}

				return menu;
			} catch(Exception exc) {
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Only view clicks produce a menu; title and legend clicks return null, and no overlay
		/// mapping applies.
		/// </summary>
		private PopupMenuTool DeconMirrorPlotMenu_Opened(UIDisplayPlotContextMenuEventArgs ePlot) {
			try {
				PopupMenuTool menu = null;
				ContextMenuLocation loc = ePlot.Location;

				if(loc == ContextMenuLocation.View) {
					bool dataExists = m_PLState.HasData(m_deconvolutionMirrorWrapper.IUIUpdateDisplay);
					menu = ultraToolbarsManager1.Tools["DeconMirrorPopupMenuTool"] as PopupMenuTool;
					IUIMenuTag tag = menu.SharedProps.Tag as IUIMenuTag;
					tag.QualAppUIComponents = m_deconvolutionMirrorWrapper.Id;
					// The difference colour items follow the checked state of the Difference
					// toggle on the mirror's own toolbar, not the data. The top, bottom, clipboard
					// and print items follow dataExists.
					StateButtonTool btn = deconMirrorToolbarMgr.Tools["Difference - DeconMirror"] as StateButtonTool;
					bool callerChecked = btn.Checked;

					m_PLState.EnableGenericMenuItem(menu.Tools["Assign Random Colors Difference Mirror"], callerChecked);
					m_PLState.EnableGenericMenuItem(menu.Tools["Assign Color Definition Difference Mirror"], callerChecked);
					m_PLState.EnableGenericMenuItem(menu.Tools["Assign Color Definition Mirror Top"], dataExists);
					m_PLState.EnableGenericMenuItem(menu.Tools["Assign Color Definition Mirror Bottom"], dataExists);
					m_PLState.EnableGenericMenuItem(menu.Tools["Copy to Clipboard"], dataExists);
					m_PLState.EnableGenericMenuItem(menu.Tools["Print All Items"], dataExists);
				}
				return menu;
			} catch(Exception exc) {
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Title clicks are always remapped to view here, whatever the layout, so this plot never
		/// shows a titles menu.
		/// </summary>
		private PopupMenuTool DifferencePlotMenu_Opened(UIDisplayPlotContextMenuEventArgs ePlot) {
			try {
				PopupMenuTool menu = null;
				ContextMenuLocation loc = ePlot.Location;
				if(ePlot.Location == ContextMenuLocation.Title)
					loc = ContextMenuLocation.View;

				if(loc == ContextMenuLocation.Title) {
				} else {
					if(loc == ContextMenuLocation.Legend) {
					} else if(loc == ContextMenuLocation.View) {
						bool dataExists = m_PLState.HasData(m_differenceResultsWrapper.IUIUpdateDisplay);
						IUIWrapper wrapper = m_differenceResultsWrapper;

						if(wrapper.IQualPlotControlBase.MouseTool == MouseTool.Annotation)
							menu = AnnotationContextMenu_Opened(ePlot, wrapper);
						else if(wrapper.IQualPlotControlBase.MouseTool == MouseTool.Caliper)
							menu = CaliperContextMenu_Opened(ePlot, wrapper);
						else {
							// The plain difference menu offers only clipboard and unzoom; its tag
							// is set to the difference component id.
							menu = ultraToolbarsManager1.Tools["DifferenceResultsPopupMenuTool"] as PopupMenuTool;
							IUIMenuTag tag = menu.SharedProps.Tag as IUIMenuTag;
							tag.QualAppUIComponents = m_differenceResultsWrapper.Id;
							m_PLState.EnableGenericMenuItem(menu.Tools["Copy to Clipboard"], dataExists);
							m_PLState.EnableGenericMenuItem(menu.Tools["Unzoom"], ePlot.Unzoom);
						}
					}
				}

				return menu;
			} catch(Exception exc) {
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
				throw;
			}
		}
		#endregion
	}
}
