/*
 * Restores the main form's saved window arrangement from the presentation-layer parameter set: the
 * dock layout, the status bar, the main and per-window toolbar layouts, toggle button states and
 * popup list controls. Most stages sit in their own try/catch that traces the error and shows it
 * to the user, so a failure there does not stop the later stages; anything thrown outside those
 * blocks is traced and rethrown. LoadToolbarLayout reports whether a stored layout existed, and
 * that result decides whether the pane-count and unit combo boxes get their event handlers wired.
 * Once everything is loaded, floating toolbars that belong to closed dock panes are moved back to
 * the top.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class QualForm : Form
	{
		// saved layouts of the presentation layer
		private IPSetPresentationLayerLayouts PresentationLayouts
		{
			// A direct cast, so an InvalidCastException is thrown if the stored object does not
			// implement the interface; every access reads through m_PLState again instead of
			// caching the parameter set.
			get { return (IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer; }
		}

		/// <summary>
		/// initializingProgram is only passed on to CreateComponentsForOpenWindows;
		/// forceRegisterForToolbarEvents wires the combo box handlers even when no toolbar layout
		/// was stored, and also affects when LockLayoutMenuItems_Click runs.
		/// </summary>
		private void LoadQualWindowLayoutSettings(bool initializingProgram, bool forceRegisterForToolbarEvents)
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				MemoryStream stream = null;

				// dock layout, with fallback to the default layout
				try
				{
					stream = CoreUtilities.StringToStream(PresentationLayouts.QualWindowLayout.WindowLayout);
					// An empty stored string gives a zero-length stream, in which case the dock
					// manager keeps whatever layout it already has.
					if (stream.Length > 0L)
					{
						ultraDockManager1.LoadFromXML(stream);
					}
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					// The user is told about the failure before the fallback is tried.
					PLUserMessage userMessage = new PLUserMessage(PLMessage.WindowLayoutLoadFailed, new object[0]);
					MSDAApplicationException appException = new MSDAApplicationException(userMessage, ex);
					DisplayUserMessage.Show(appException);
					try
					{
						((ParameterSet)PresentationLayouts.QualWindowLayout).GetParameter(PSetQualWindowLayout.KeyWindowLayout).SetToDefault();
						stream = CoreUtilities.StringToStream(PresentationLayouts.QualWindowLayout.WindowLayout);
						if (stream.Length > 0L)
						{
							ultraDockManager1.LoadFromXML(stream);
						}
					}
					catch (Exception)
					{
						MessageBox.Show(Properties.Resources.Default_Layout_failed_to_load);
					}
				}

				try
				{
					InitializeStatusBar(PresentationLayouts.QualWindowLayout.StatusBarVisible);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					DisplayUserMessage.Show(ex);
				}

				try
				{
					LoadToolbarLayout(ultraToolbarsManager1, PresentationLayouts.QualWindowLayout.MainToolbarLayout);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					DisplayUserMessage.Show(ex);
				}

				// window toolbars
				try
				{
					ComboBoxTool comboBox;

					// Handlers are attached only when a layout was actually loaded or registration
					// is forced.
					if (LoadToolbarLayout(chromToolbarMgr, PresentationLayouts.QualWindowLayout.ChromToolbarLayout) || forceRegisterForToolbarEvents)
					{
						comboBox = chromToolbarMgr.Tools["Pane Count - Chrom"] as ComboBoxTool;
						comboBox.ToolValueChanged += new ToolEventHandler(ChromPaneCountComboBox_Clicked);

						comboBox = chromToolbarMgr.Tools["Units - Chrom"] as ComboBoxTool;
						// The value list is cleared first, so it ends up holding exactly Minutes,
						// Seconds and ScanNumber in that order.
						comboBox.ValueList.Reset();
						comboBox.ValueList.ValueListItems.Add(CreateUnitItem(DataUnit.Minutes));
						comboBox.ValueList.ValueListItems.Add(CreateUnitItem(DataUnit.Seconds));
						comboBox.ValueList.ValueListItems.Add(CreateUnitItem(DataUnit.ScanNumber));
						comboBox.ToolValueChanged += new ToolEventHandler(ChromUnitsComboBox_Clicked);
					}

					if (LoadToolbarLayout(spectraToolbarMgr, PresentationLayouts.QualWindowLayout.SpectraToolbarLayout) || forceRegisterForToolbarEvents)
					{
						comboBox = spectraToolbarMgr.Tools["Pane Count - Spectra"] as ComboBoxTool;
						comboBox.ToolValueChanged += new ToolEventHandler(SpectraPaneCountComboBox_Clicked);
						// The caliper combo boxes are loaded only in the same case that wires the
						// spectra pane-count handler.
						LoadCaliperComboBoxes();
					}

					if (LoadToolbarLayout(viewToolbarMgr, PresentationLayouts.QualWindowLayout.ViewToolbarLayout) || forceRegisterForToolbarEvents)
					{
						comboBox = viewToolbarMgr.Tools["Pane Count - View"] as ComboBoxTool;
						comboBox.ToolValueChanged += new ToolEventHandler(ViewPaneCountComboBox_Clicked);
					}

					if (LoadToolbarLayout(uvToolbarMgr, PresentationLayouts.QualWindowLayout.UVToolbarLayout) || forceRegisterForToolbarEvents)
					{
						comboBox = uvToolbarMgr.Tools["Pane Count - UV"] as ComboBoxTool;
						comboBox.ToolValueChanged += new ToolEventHandler(UVPaneCountComboBox_Clicked);
					}

					if (LoadToolbarLayout(deconToolbarMgr, PresentationLayouts.QualWindowLayout.DeconToolbarLayout) || forceRegisterForToolbarEvents)
					{
						comboBox = deconToolbarMgr.Tools["Pane Count - Decon"] as ComboBoxTool;
						comboBox.ToolValueChanged += new ToolEventHandler(DeconPaneCountComboBox_Clicked);
					}

					// These toolbars have no handlers to wire, so the result of LoadToolbarLayout
					// is ignored.
					LoadToolbarLayout(settingsEditorToolbarMgr, PresentationLayouts.QualWindowLayout.SettingsEditorToolbarLayout);
					LoadToolbarLayout(treeviewToolbarMgr, PresentationLayouts.QualWindowLayout.TreeviewToolbarLayout);
					LoadToolbarLayout(methodExplorerToolbarMgr, PresentationLayouts.QualWindowLayout.MethodExplorerToolbarLayout);
					LoadToolbarLayout(recalibrationToolbarMgr, PresentationLayouts.QualWindowLayout.RecalibrationToolbarLayout);
					LoadToolbarLayout(formulaCalculatorToolbarMgr, PresentationLayouts.QualWindowLayout.FormulaCalculatorToolbarLayout);
					LoadToolbarLayout(massCalculatorToolbarMgr, PresentationLayouts.QualWindowLayout.MassCalculatorToolbarLayout);

					// A null pane means the mirror panel is not part of the loaded dock layout,
					// and the panel is then hidden.
					DockableControlPane mirrorPane = ultraDockManager1.PaneFromControl(deconvolutionMirrorPanel);
					if (mirrorPane == null)
					{
						deconvolutionMirrorPanel.Visible = false;
					}
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					DisplayUserMessage.Show(ex);
				}

				// These two calls have no local try/catch; an exception from them reaches the
				// outer catch and is rethrown.
				AssignAllConfigurationTags();
				LoadAllBitmaps();

				try
				{
					StateButtonTool lockLayoutTool = ultraToolbarsManager1.Tools["Lock Layout"] as StateButtonTool;
					// When the saved lock state differs, the button is updated and the click
					// handler runs only if registration is forced; when it already matches, the
					// handler is called directly.
					if (lockLayoutTool.Checked != m_PLState.LockLayout)
					{
						lockLayoutTool.Checked = m_PLState.LockLayout;
						if (forceRegisterForToolbarEvents)
						{
							LockLayoutMenuItems_Click(this, null);
						}
					}
					else
					{
						LockLayoutMenuItems_Click(this, null);
					}
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					DisplayUserMessage.Show(ex);
				}

				// toggle buttons from the saved layout
				SetStateButton(chromToolbarMgr, "Autoscale Box Zoom - Chrom", PresentationLayouts.QualWindowLayout.ChromAutoscaleBoxZoom);
				SetStateButton(spectraToolbarMgr, "Autoscale Box Zoom - Spectra", PresentationLayouts.QualWindowLayout.SpectraAutoscaleBoxZoom);
				SetStateButton(viewToolbarMgr, "Autoscale Box Zoom - View", PresentationLayouts.QualWindowLayout.ViewAutoscaleBoxZoom);
				SetStateButton(uvToolbarMgr, "Autoscale Box Zoom - UV", PresentationLayouts.QualWindowLayout.UVAutoscaleBoxZoom);
				SetStateButton(deconToolbarMgr, "Autoscale Box Zoom - Decon", PresentationLayouts.QualWindowLayout.DeconAutoscaleBoxZoom);
				SetStateButton(deconMirrorToolbarMgr, "Autoscale Box Zoom - DeconMirror", PresentationLayouts.QualWindowLayout.DeconMirrorAutoscaleBoxZoom);
				SetStateButton(differenceToolbarMgr, "Autoscale Box Zoom - Difference", PresentationLayouts.QualWindowLayout.DifferenceAutoscaleBoxZoom);
				SetStateButton(chromToolbarMgr, "Linked Y-axis Mode - Chrom", PresentationLayouts.QualWindowLayout.ChromLinkedYAxis);
				SetStateButton(spectraToolbarMgr, "Linked Y-axis Mode - Spectra", PresentationLayouts.QualWindowLayout.SpectraLinkedYAxis);
				SetStateButton(viewToolbarMgr, "Linked Y-axis Mode - View", PresentationLayouts.QualWindowLayout.ViewLinkedYAxis);
				SetStateButton(uvToolbarMgr, "Linked Y-axis Mode - UV", PresentationLayouts.QualWindowLayout.UVLinkedYAxis);
				SetStateButton(deconToolbarMgr, "Linked Y-axis Mode - Decon", PresentationLayouts.QualWindowLayout.DeconLinkedYAxis);
				SetStateButton(differenceToolbarMgr, "Linked Y-axis Mode - Difference", PresentationLayouts.QualWindowLayout.DifferenceLinkedYAxis);
				SetStateButton(spectraToolbarMgr, "Show Isotope Patterns - Spectra", PresentationLayouts.QualWindowLayout.SpectraIsotopePattern);

				// The two navigation buttons are always set to opposite states; the as-cast yields
				// null, and then a NullReferenceException, if m_PLState is not a PLState.
				bool compoundDetailsNavigation = (m_PLState as PLState).PresentationNavigationType == NavigationType.CompoundDetails;
				SetStateButton(ultraToolbarsManager1, "Compound Details Navigation", compoundDetailsNavigation);
				SetStateButton(ultraToolbarsManager1, "Navigator View", !compoundDetailsNavigation);

				// popup controls
				try
				{
					// Both color-definition tools share one list box; AttachPopupControl leaves
					// any control a tool already has in place.
					AttachPopupControl(ultraToolbarsManager1, "Assign Color Definition", lineDefinitionListBox1);
					AttachPopupControl(ultraToolbarsManager1, "Assign Color Definition Difference Mirror", lineDefinitionListBox1);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					DisplayUserMessage.Show(ex);
				}

				try
				{
					AttachPopupControl(ultraToolbarsManager1, "Undo Container", undoListBox);
					AttachPopupControl(ultraToolbarsManager1, "Redo Container", redoListBox);
					AttachPopupControl(settingsEditorToolbarMgr, "Undo Container Settings - Settings", undoListBox);
					AttachPopupControl(settingsEditorToolbarMgr, "Redo Container Settings - Settings", redoListBox);

					// Unlike the undo and redo lists, the run list is rebuilt on every load and
					// replaces both the runListBox field and the container's control.
					PopupControlContainerTool runContainer = settingsEditorToolbarMgr.Tools["Run Operations Settings - Settings"] as PopupControlContainerTool;
					runListBox = ReInitializeRunListBox();
					runContainer.Control = runListBox;
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					DisplayUserMessage.Show(ex);
				}

				m_recalibrationWrapper.MenuItemCloseDelegate(true, false, m_recalibrationWrapper);
				// Runs after all layouts are in place, passing on whether the program is starting
				// up.
				m_PLMgrUtilities.CreateComponentsForOpenWindows(initializingProgram);

				// floating toolbars of closed panes are docked again
				foreach (UltraToolbarsManager toolbarManager in m_toolbars)
				{
					// Only toolbar managers docked inside a Panel are considered; the dock manager
					// is asked for the pane that hosts that panel.
					Panel container = toolbarManager.DockWithinContainer as Panel;
					if (container != null)
					{
						DockableControlPane pane = ultraDockManager1.PaneFromControl(container);
						// Only closed panes are handled, so floating toolbars of open panes stay
						// where the layout put them.
						if (pane != null && pane.Closed)
						{
							foreach (UltraToolbar toolbar in toolbarManager.Toolbars)
							{
								if (toolbar.DockedPosition == DockedPosition.Floating)
								{
									toolbar.DockedPosition = DockedPosition.Top;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Rethrowing keeps the original stack trace; the finally block writes the finish
				// trace whether or not an exception occurred.
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		// loads a toolbar layout; true when a layout was stored
		private bool LoadToolbarLayout(UltraToolbarsManager toolbarManager, string layout)
		{
			// An empty layout string yields false and leaves the manager untouched; exceptions
			// from LoadFromXml are not caught here and go to the caller.
			MemoryStream stream = CoreUtilities.StringToStream(layout);
			if (stream.Length > 0L)
			{
				toolbarManager.LoadFromXml(stream);
				return true;
			}
			return false;
		}

		private static ValueListItem CreateUnitItem(DataUnit unit)
		{
			ValueListItem item = new ValueListItem();
			// DataValue repeats the display text, while Tag carries the DataUnit value itself.
			item.DisplayText = BaseUtilities.GetEnumString(unit, true);
			item.DataValue = item.DisplayText;
			item.Tag = unit;
			return item;
		}

		private static void SetStateButton(UltraToolbarsManager toolbarManager, string key, bool isChecked)
		{
			// The as-cast gives null for a tool of another type, so setting Checked then throws a
			// NullReferenceException.
			StateButtonTool tool = toolbarManager.Tools[key] as StateButtonTool;
			tool.Checked = isChecked;
		}

		private static void AttachPopupControl(UltraToolbarsManager toolbarManager, string key, Control control)
		{
			PopupControlContainerTool tool = toolbarManager.Tools[key] as PopupControlContainerTool;
			// An existing control is kept, so calling this again does not replace a popup control
			// that was assigned earlier.
			if (tool.Control == null)
			{
				tool.Control = control;
			}
		}
	}
}
