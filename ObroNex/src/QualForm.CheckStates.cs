/*
 * Keeps the check marks on the form's toolbar and menu state buttons in step with the current
 * mouse tool, pane mode, column auto-size setting and colour mode, without running the commands
 * those buttons are bound to. Each setter looks up a StateButtonTool by its string key in the
 * right UltraToolbarsManager or popup. It passes the button to m_PLState.EnableGenericMenuItem,
 * switches off that manager's events, sets Checked, and turns events back on in a finally block.
 * Errors are traced and shown to the user rather than thrown. Two helpers at the end build a
 * caption from a base name and the first data item, and find the menu or toolbar that owns a
 * clicked tool.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class QualForm : System.Windows.Forms.Form
	{
		#region Initialize
        /// <summary>
        /// Checks the spectra pane's mouse-tool button for the given tool. Only the chosen button's
        /// Checked is set here; no other button is touched by this method.
        /// </summary>
        private void SetCheckOn_SpectraMouseTool(MouseTool tool)
        {
            try
            {
                switch (tool)
                {
                    // Zoom and any tool not listed below, such as AreaSelect or None, all check
                    // the range-select button.
                    case MouseTool.Zoom:
                    default:
                        StateButtonTool rangeSelectTool = spectraToolbarMgr.Tools["Range Select Mouse Tool - Spectra"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(rangeSelectTool);
                        // AdjustAnnotationToolbars_Spectra runs before events are switched off, so
                        // any events it raises still reach their handlers.
                        AdjustAnnotationToolbars_Spectra(tool);
                        // Switching off the manager's events keeps the change to Checked from
                        // raising the toolbar events, such as the tool-click handler, which would
                        // run the mouse-tool command again while only the display is being synced.
                        spectraToolbarMgr.EventManager.AllEventsEnabled = false;
                        rangeSelectTool.Checked = true;
                        break;
                    // DeltaMass maps to the caliper button. The UV setter has no such case, so
                    // there it falls to range select.
                    case MouseTool.DeltaMass:
                        StateButtonTool caliperTool = spectraToolbarMgr.Tools["Delta Mass Caliper Mouse Tool - Spectra"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(caliperTool);
                        AdjustAnnotationToolbars_Spectra(tool);
                        spectraToolbarMgr.EventManager.AllEventsEnabled = false;
                        caliperTool.Checked = true;
                        break;
                    case MouseTool.Annotation:
                        StateButtonTool annotationTool = spectraToolbarMgr.Tools["Annotation Mouse Tool - Spectra"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(annotationTool);
                        AdjustAnnotationToolbars_Spectra(tool);
                        spectraToolbarMgr.EventManager.AllEventsEnabled = false;
                        annotationTool.Checked = true;
                        break;

                }
            }
            catch (Exception ex)
            {
                // The message is written only when traceSwitch is at the error level or higher;
                // the user is then shown the exception, and the caller never sees it.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                // Runs on every path, including when an exception was raised before events were
                // switched off; setting true again then does no harm.
                spectraToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        /// <summary>
        /// UV version of the mouse-tool sync. It handles only Zoom/default and Annotation, so
        /// DeltaMass, for example, checks the range-select button.
        /// </summary>
        private void SetCheckOn_UVMouseTool(MouseTool tool)
        {
            try
            {
                switch (tool)
                {
                    case MouseTool.Zoom:
                    default:
                        StateButtonTool rangeSelectTool = uvToolbarMgr.Tools["Range Select Mouse Tool - UV"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(rangeSelectTool);
                        AdjustAnnotationToolbars_UV(tool);
                        uvToolbarMgr.EventManager.AllEventsEnabled = false;
                        rangeSelectTool.Checked = true;
                        break;

					// If the key is missing or the tool is not a StateButtonTool, the Checked
					// assignment fails and the catch below reports it.
					case MouseTool.Annotation:
						StateButtonTool annotationTool = uvToolbarMgr.Tools["Annotation Mouse Tool - UV"] as StateButtonTool;
						m_PLState.EnableGenericMenuItem(annotationTool);
						AdjustAnnotationToolbars_UV(tool);
						uvToolbarMgr.EventManager.AllEventsEnabled = false;
						annotationTool.Checked = true;
						break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                uvToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        /// <summary>
        /// Deconvolution version. It names more tools explicitly and is the only pane here with a
        /// manual-peak-change button.
        /// </summary>
        private void SetCheckOn_DeconvolutionMouseTool(MouseTool tool)
        {
            try
            {
                switch (tool)
                {
                    // These listed cases add nothing over default; every one of them ends on the
                    // range-select button.
                    case MouseTool.None:
                    case MouseTool.AreaSelect:
                    case MouseTool.VerticalAreaSelect:
                    case MouseTool.HorizontalAreaSelect:
                    case MouseTool.Zoom:
                    default:
                        StateButtonTool rangeSelectTool = deconToolbarMgr.Tools["Range Select Mouse Tool - Decon"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(rangeSelectTool);
                        AdjustAnnotationToolbars_Decon(tool);
                        deconToolbarMgr.EventManager.AllEventsEnabled = false;
                        rangeSelectTool.Checked = true;
                        break;

                    case MouseTool.DeltaMass:
                        StateButtonTool caliperTool = deconToolbarMgr.Tools["Delta Mass Caliper Mouse Tool - Decon"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(caliperTool);
                        AdjustAnnotationToolbars_Decon(tool);
                        deconToolbarMgr.EventManager.AllEventsEnabled = false;
                        caliperTool.Checked = true;
                        break;

					case MouseTool.Annotation:
						StateButtonTool annotationTool = deconToolbarMgr.Tools["Annotation Mouse Tool - Decon"] as StateButtonTool;
						m_PLState.EnableGenericMenuItem(annotationTool);
						AdjustAnnotationToolbars_Decon(tool);
						deconToolbarMgr.EventManager.AllEventsEnabled = false;
						annotationTool.Checked = true;
						break;

					// ManualPeakChange is handled only by this pane. In the spectra, UV and
					// difference setters it falls to range select.
					case MouseTool.ManualPeakChange:
						StateButtonTool manualPeakChangeTool = deconToolbarMgr.Tools["Manual Peak Change Mouse Tool - Decon"] as StateButtonTool;
						m_PLState.EnableGenericMenuItem(manualPeakChangeTool);
						AdjustAnnotationToolbars_Decon(tool);
						deconToolbarMgr.EventManager.AllEventsEnabled = false;
						manualPeakChangeTool.Checked = true;
						break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                deconToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        /// <summary>
        /// Difference-pane version, with the same mapping as the spectra setter: default to range
        /// select, DeltaMass to caliper, Annotation to annotation.
        /// </summary>
        private void SetCheckOn_DifferenceMouseTool(MouseTool tool)
        {
            try
            {
                switch (tool)
                {
                    case MouseTool.Zoom:
                    default:
                        StateButtonTool rangeSelectTool = differenceToolbarMgr.Tools["Range Select Mouse Tool - Difference"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(rangeSelectTool);
                        AdjustAnnotationToolbars_Difference(tool);
                        differenceToolbarMgr.EventManager.AllEventsEnabled = false;
                        rangeSelectTool.Checked = true;
                        break;

                    case MouseTool.DeltaMass:
                        StateButtonTool caliperTool = differenceToolbarMgr.Tools["Delta Mass Caliper Mouse Tool - Difference"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(caliperTool);
                        AdjustAnnotationToolbars_Difference(tool);
                        differenceToolbarMgr.EventManager.AllEventsEnabled = false;
                        caliperTool.Checked = true;
                        break;

					case MouseTool.Annotation:
						StateButtonTool annotationTool = differenceToolbarMgr.Tools["Annotation Mouse Tool - Difference"] as StateButtonTool;
						m_PLState.EnableGenericMenuItem(annotationTool);
						AdjustAnnotationToolbars_Difference(tool);
						differenceToolbarMgr.EventManager.AllEventsEnabled = false;
						annotationTool.Checked = true;
						break;

                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                differenceToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        /// <summary>
        /// Syncs the chromatogram pane's overlaid/list buttons with a PaneMode. No
        /// AdjustAnnotationToolbars call is made for pane modes.
        /// </summary>
        private void SetCheckOn_ChromOverlaidMode(PaneMode paneMode)
        {
            try
            {
                switch (paneMode)
                {
                    case PaneMode.Overlaid:		
                    case PaneMode.OverlaidDifference: // Difference Explorer uses same toolbar item as Overlaid Spectra
                    default:
                        StateButtonTool overlaidModeTool = chromToolbarMgr.Tools["Overlaid mode - Chrom"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(overlaidModeTool);
                        chromToolbarMgr.EventManager.AllEventsEnabled = false;
                        overlaidModeTool.Checked = true;
                        break;
                    // Here Unified checks the list button. The view, spectra, UV and decon setters
                    // below map Unified to the overlaid button instead.
                    case PaneMode.List:
                    case PaneMode.Unified:
                        StateButtonTool listModeTool = chromToolbarMgr.Tools["List mode - Chrom"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(listModeTool);
                        chromToolbarMgr.EventManager.AllEventsEnabled = false;
                        listModeTool.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                chromToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        /// <summary>
        /// Sets an auto-size-columns button on one of three table toolbars to buttonIsChecked,
        /// which can check or uncheck it. Unlike the other setters, it does not call
        /// EnableGenericMenuItem.
        /// </summary>
        private void SetCheckOn_AutoSizeAllColumns(bool buttonIsChecked, QualAppUIComponents component)
        {
            try
            {
                // It stays null for any component not listed, so nothing is changed for it.
                StateButtonTool autoSizeTool = null;
                switch (component)
                {
                    case QualAppUIComponents.UIT_SubTableCombinedCompound:
                        autoSizeTool = compoundTableToolbarMgr.Tools["Auto Size Columns - Combined Compound"] as StateButtonTool;
                        // Events are switched off on the manager that owns the chosen table, after
                        // the lookup and before the assignment below.
                        compoundTableToolbarMgr.EventManager.AllEventsEnabled = false;
                        break;
                    case QualAppUIComponents.UIT_SubTableMSPepSearch:
                        autoSizeTool = compoundIdToolbarMgr.Tools["Auto Size Columns - Compound Id"] as StateButtonTool;
                        compoundIdToolbarMgr.EventManager.AllEventsEnabled = false;
                        break;
                    case QualAppUIComponents.UIT_SubTableSpectrumIdTable:
                        autoSizeTool = spectrumIdToolbarMgr.Tools["Auto Size Columns - Spectrum Id"] as StateButtonTool;
                        spectrumIdToolbarMgr.EventManager.AllEventsEnabled = false;
                        break;
                }
                // Guards both the unlisted-component case and a key whose tool is not a
                // StateButtonTool.
                if (autoSizeTool != null)
                {
                    autoSizeTool.Checked = buttonIsChecked;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                // Repeats the component switch so that only the manager switched off above is
                // switched back on; an unlisted component touches no manager.
                switch (component)
                {
                    case QualAppUIComponents.UIT_SubTableCombinedCompound:
                        compoundTableToolbarMgr.EventManager.AllEventsEnabled = true;
                        break;
                    case QualAppUIComponents.UIT_SubTableMSPepSearch:
                        compoundIdToolbarMgr.EventManager.AllEventsEnabled = true;
                        break;
                    case QualAppUIComponents.UIT_SubTableSpectrumIdTable:
                        spectrumIdToolbarMgr.EventManager.AllEventsEnabled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Syncs the view toolbar's list/overlaid buttons. Only PaneMode.List checks the list
        /// button.
        /// </summary>
        private void SetCheckOn_ViewOverlaidMode(PaneMode paneMode)
        {
            try
            {
                switch (paneMode)
                {
                    case PaneMode.List:		
                        StateButtonTool listModeTool = viewToolbarMgr.Tools["List mode - View"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(listModeTool);
                        viewToolbarMgr.EventManager.AllEventsEnabled = false;
                        listModeTool.Checked = true;
                        break;
                    // Overlaid, Unified and any other mode all check the overlaid button. For
                    // example, PaneMode.OverlaidDifference lands here through default.
                    case PaneMode.Overlaid:
                    case PaneMode.Unified:
                    default:
                        StateButtonTool overlaidModeTool = viewToolbarMgr.Tools["Overlaid mode - View"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(overlaidModeTool);
                        viewToolbarMgr.EventManager.AllEventsEnabled = false;
                        overlaidModeTool.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                viewToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        /// <summary>
        /// Spectra-toolbar version of the list/overlaid sync, with the same mapping as the view
        /// setter.
        /// </summary>
        private void SetCheckOn_SpectraOverlaidMode(PaneMode paneMode)
        {
            try
            {
                switch (paneMode)
                {
                    case PaneMode.List:
                        StateButtonTool listModeTool = spectraToolbarMgr.Tools["List mode - Spectra"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(listModeTool);
                        spectraToolbarMgr.EventManager.AllEventsEnabled = false;
                        listModeTool.Checked = true;
                        break;
                    case PaneMode.Overlaid:
                    case PaneMode.Unified:
                    default:
                        StateButtonTool overlaidModeTool = spectraToolbarMgr.Tools["Overlaid mode - Spectra"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(overlaidModeTool);
                        spectraToolbarMgr.EventManager.AllEventsEnabled = false;
                        overlaidModeTool.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                spectraToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        /// <summary>
        /// UV-toolbar version of the list/overlaid sync, with the same mapping as the view setter.
        /// </summary>
        private void SetCheckOn_UVOverlaidMode(PaneMode paneMode)
        {
            try
            {
                switch (paneMode)
                {
                    case PaneMode.List:		
                        // These two keys use "Mode" with a capital M, unlike the other panes. Each
                        // key has to match the key the tool was registered under in uvToolbarMgr.
                        StateButtonTool listModeTool = uvToolbarMgr.Tools["List Mode - UV"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(listModeTool);
                        uvToolbarMgr.EventManager.AllEventsEnabled = false;
                        listModeTool.Checked = true;
                        break;
                    case PaneMode.Overlaid:
                    case PaneMode.Unified:
                    default:
                        StateButtonTool overlaidModeTool = uvToolbarMgr.Tools["Overlaid Mode - UV"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(overlaidModeTool);
                        uvToolbarMgr.EventManager.AllEventsEnabled = false;
                        overlaidModeTool.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                uvToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        /// <summary>
        /// Deconvolution-toolbar version of the list/overlaid sync, with the same mapping as the
        /// view setter.
        /// </summary>
        private void SetCheckOn_DeconOverlaidMode(PaneMode paneMode)
        {
            try
            {
                switch (paneMode)
                {
                    case PaneMode.List:		
                        StateButtonTool listModeTool = deconToolbarMgr.Tools["List mode - Decon"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(listModeTool);
                        deconToolbarMgr.EventManager.AllEventsEnabled = false;
                        listModeTool.Checked = true;
                        break;
                    case PaneMode.Overlaid:
                    case PaneMode.Unified:
                    default:
                        StateButtonTool overlaidModeTool = deconToolbarMgr.Tools["Overlaid mode - Decon"] as StateButtonTool;
                        m_PLState.EnableGenericMenuItem(overlaidModeTool);
                        deconToolbarMgr.EventManager.AllEventsEnabled = false;
                        overlaidModeTool.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                deconToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }

        /// <summary>
        /// Sets any state button on a given toolbar manager to checked or unchecked. It returns
        /// quietly when the key cannot be resolved to a StateButtonTool.
        /// </summary>
        private void SetCheckOn_ToolbarStateButton(UltraToolbarsManager toolbarMgr, string key, bool checkedState)
        {
            try
            {
                StateButtonTool stateButton = null;
                try
                {
                    stateButton = toolbarMgr.Tools[key] as StateButtonTool;
                }
                catch (Exception)
                {
                    return; // a polite way to handle the possibility that the key is not found
                }
                // Also covers a key that exists but names a tool of another type, since the as
                // cast then yields null. EnableGenericMenuItem is then never called.
                if (stateButton == null)
                {
                    return;
                }
                m_PLState.EnableGenericMenuItem(stateButton);
                // When the button already has the wanted state it returns before events are
                // touched, so there is nothing to restore.
                if (stateButton.Checked == checkedState)
                    return;
                // The inner try keeps the finally tied to the span where events are off. The outer
                // catch covers failures in the steps before it, such as EnableGenericMenuItem.
                try
                {
                    toolbarMgr.EventManager.AllEventsEnabled = false;
                    stateButton.Checked = checkedState;
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    DisplayUserMessage.Show(ex);
                }
                finally
                {
                    toolbarMgr.EventManager.AllEventsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
        }
        /// <summary>
        /// Unlike the toolbar version, a missing key is not treated quietly. A null button throws on
        /// the Checked read, and the outer catch reports it.
        /// </summary>
        private void SetCheckOn_MenuStateButton(PopupMenuTool popup, string key, bool checkedState)
        {
            try
            {
                StateButtonTool stateButton = popup.Tools[key] as StateButtonTool;
                m_PLState.EnableGenericMenuItem(stateButton);
                if (stateButton.Checked == checkedState)
                    return;
                try
                {
                    // Events are switched off on ultraToolbarsManager1, whichever popup was passed
                    // in.
                    ultraToolbarsManager1.EventManager.AllEventsEnabled = false;
                    stateButton.Checked = checkedState;
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    DisplayUserMessage.Show(ex);
                }
                finally
                {
                    ultraToolbarsManager1.EventManager.AllEventsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
        }
        /// <summary>
        /// Checks the colour-mode menu button for the given mode. It only ever sets Checked to true
        /// and leaves the other mode's button to the menu.
        /// </summary>
        private void SetCheckOn_ColorModeMenuStateButton(AppColorMode mode)
        {
            try
            {
                StateButtonTool colorModeTool = null;
				// Only ByAnalysis and ByCycle map to a button. Any other mode leaves colorModeTool
				// null and the method does nothing.
				if (mode == AppColorMode.ByAnalysis)
				{
					colorModeTool = ultraToolbarsManager1.Tools["Color Mode By Analysis"] as StateButtonTool;
				}
				else if (mode == AppColorMode.ByCycle)
				{
					colorModeTool = ultraToolbarsManager1.Tools["Color Mode By Cycle"] as StateButtonTool;
				}

                if (colorModeTool != null)
                {
                    bool controlImages = false;
                    // The cast assumes m_PLState is a PLState. If it is not, the as yields null,
                    // the property read throws, and the outer catch reports it.
                    if ((m_PLState as PLState).PresentationNavigationType == NavigationType.Dual)
                    {
                        controlImages = true;
                    }
                    // The extra flag is true only when the presentation navigation type is Dual,
                    // and it is passed to this overload of EnableGenericMenuItem.
                    m_PLState.EnableGenericMenuItem(colorModeTool, controlImages);
                    // An already-checked button is left alone, so events are not toggled
                    // needlessly.
                    if (colorModeTool.Checked)
                        return;
                    try
                    {
                        ultraToolbarsManager1.EventManager.AllEventsEnabled = false;
                        colorModeTool.Checked = true;
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                        DisplayUserMessage.Show(ex);
                    }
                    finally
                    {
                        ultraToolbarsManager1.EventManager.AllEventsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
        }
        /// <summary>
        /// Builds a caption from a base name and the first item's display description. For example,
        /// "Spectrum" with a first item whose description is "Run A" gives "Spectrum - Run A".
        /// </summary>
        private string FormatWithMethodName(string baseName, IDataItem[] items)
        {
            // With an empty array the base name comes back unchanged. A null array is not checked
            // and would throw here.
            if (items.Length == 0)
            {
                return baseName;
            }
            StringBuilder sb = new StringBuilder(baseName);
            sb.Append(" - ");
            // Only the first item is used; any further items do not change the result.
            sb.Append(items[0].DisplayPreferences.Description);
            return sb.ToString();
        }
		/// <summary>
		/// Returns the key and menu tag of whatever holds the clicked tool. The owning menu takes
		/// priority, and the owning toolbar is consulted only when there is no owning menu.
		/// </summary>
		private static void FindKeyAndTagFromToolClickEventArgs(ToolClickEventArgs e, out string owningToolKey, out IUIMenuTag owningToolTag)
		{
			owningToolKey = String.Empty;
			// These defaults, an empty key and a fresh UIMenuTag, are what the caller gets when
			// the tool has no owner or the owner has no tag.
			owningToolTag = new UIMenuTag(); // empty for now
			if (e.Tool.OwningMenu != null)
			{
				owningToolKey = e.Tool.OwningMenu.Key;
				if (e.Tool.OwningMenu.SharedProps.Tag != null)
				{
					// A tag that is not an IUIMenuTag makes the as cast yield null, so the caller
					// gets null rather than the default tag.
					owningToolTag = e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag;
					return;
				}
			}
			else if (e.Tool.OwningToolbar != null)
			{
				// Toolbars carry their tag directly on Tag, while menus keep it in
				// SharedProps.Tag. The same null-on-wrong-type rule applies here.
				owningToolKey = e.Tool.OwningToolbar.Key;
				if (e.Tool.OwningToolbar.Tag != null)
				{
					owningToolTag = e.Tool.OwningToolbar.Tag as IUIMenuTag;
				}
			}
		}
		#endregion Initialize
	}
}
