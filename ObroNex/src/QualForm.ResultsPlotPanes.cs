/*
 * Shows, creates and configures the form's result plot panes (spectrum, UV, deconvolution,
 * deconvolution mirror and difference), and handles the mirror-plot toolbar buttons. Each *_Show
 * method follows the same path. When show is true, it adjusts the dock pane and calls Create on
 * the wrapper. If Create returns true, it subscribes the form's shared delegate fields to the
 * wrapper's events and copies caliper settings from m_PLState. Then, if the wrapper exists, it
 * optionally reloads properties and toolbar state, optionally fills the control, and sets the pane
 * title. The mirror click handlers read the mirror wrapper's VisiblePlots and send commands to the
 * app layer, either asynchronously or synchronously.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class QualForm : Form
	{
		#region Private Methods

		/// <summary>
		/// Shows the spectrum results pane. show gates pane adjustment and creation, activate is
		/// passed to AdjustOurPane, loadData asks for FillNewControl, and setProperties asks for a
		/// reload from m_PLState. With show false, nothing is created, but an existing wrapper can
		/// still have its properties reloaded, be refilled and have its title set.
		/// </summary>
		private void SpectrumResultsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try
			{
				// The Start and Finish trace lines bracket every call; Finish is written in the
				// finally block, so it also appears when an exception is rethrown.
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// If request to show & is not found
				// else we need to create it 
				bool fillControlAfterCreate = loadData;
				if (show)
				{
					// adjust our pane
					m_PLMgrUtilities.AdjustOurPane(m_msResultsWrapper, show, activate);

					// Subscribing only inside this branch keeps each shared delegate attached once
					// per created wrapper; adding them with += on every call would make each
					// handler run several times per event.
					if (m_msResultsWrapper.Create(m_helpProvider))
					{
						// only need to subscribe events for newly created IUIWrapper - see LaunchUIWrapperStuff

						// wire up to the events
						// update display cond
						m_msResultsWrapper.IUIUpdateDisplay.ChangeHighlightEvent +=
							m_delegateChangeHighlightEvent;
						m_msResultsWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent +=
							m_delegateChangeHighlightManyEvent;
						m_msResultsWrapper.IUIUpdateDisplay.ChangeMarkEvent +=
							m_delegateChangeMarkEvent;
						m_msResultsWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;
						m_msResultsWrapper.IUIUpdateDisplay.ShowContextMenuEvent +=
								m_delegateShowContextMenu;
						m_msResultsWrapper.IUIUpdateDisplay.HighlightPeaksEvent +=
							m_delegateHighlightPeaks;

						// graphics cond
						m_msResultsWrapper.IUIGraphicsDisplay.ExtractDefaultEvent +=
							m_delegateExtractDefaultEvent;
						m_msResultsWrapper.IUIGraphicsDisplay.ChangeOverlaidModeEvent +=
							m_delegateOverlaidModeEvent;
						m_msResultsWrapper.IUIGraphicsDisplay.ChangeMouseModeEvent +=
							m_delegateMouseModeEvent;
						m_msResultsWrapper.IUIGraphicsDisplay.AdjustPeakThresholdEvent +=
							m_delegateAdjustPeakThresholdEvent;
						
						// plotAnnotations cond
						m_msResultsWrapper.IUIPlotAnnotations.ChangeAnnotationEvent +=
							m_delegateUpdateAnnotationEvent;

						// The new control's caliper mode, type, mass assignment and window type
						// are taken from the spectra settings in the presentation-layer state.
						m_msResultsWrapper.IUIPlotAnnotations.PlotCaliperMeasureMode
							= m_PLState.PSetPresentationLayer.SpectraPlotCaliperMeasureMode;
						m_msResultsWrapper.IUIPlotAnnotations.PlotCaliperType
							= m_PLState.PSetPresentationLayer.SpectraPlotPlotCaliperType;
						m_msResultsWrapper.IUIPlotAnnotations.CaliperMassAssignment
							= m_PLState.PSetPresentationLayer.SpectraCaliperMassAssignment;
						m_msResultsWrapper.IUIPlotAnnotations.CaliperMassWindowType
							= m_PLState.PSetPresentationLayer.SpectraCaliperMassWindowType;

						// Picks the tolerance by window type: Da uses the Da value, and any other
						// window type uses the PPM value. For example, with window type Da, a Da
						// value of 0.5 and a PPM value of 20, the tolerance becomes 0.5.
						if (m_PLState.PSetPresentationLayer.SpectraCaliperMassWindowType == E_MASSWINDOWTYPE.Da)
						{
							m_msResultsWrapper.IUIPlotAnnotations.CaliperMassTolerance
								= m_PLState.PSetPresentationLayer.SpectraCaliperMassToleranceDAValue;
						}
						else
						{
							m_msResultsWrapper.IUIPlotAnnotations.CaliperMassTolerance
								= m_PLState.PSetPresentationLayer.SpectraCaliperMassTolerancePPMValue;

						}

						setProperties = true; // new object automatically set properties
						fillControlAfterCreate = true; // Always fill control immediately after create.
					}
				}

				// Exists is tested outside the show branch, so a call with show false still
				// refreshes a pane that already exists, while a wrapper that was never created is
				// left alone.
				if (m_msResultsWrapper.Exists)
				{
					
					if (setProperties)
					{
						// Most highlight problems were caused by an obsolete highlight orignate.  
						// Properties are now set prior to FillControl() to limit the scope of these problems.
						// (If we need to call FillControl() a second time if this becomes a problem)
						m_msResultsWrapper.LoadProperties(m_PLState);

						// The annotation mode argument comes from the saved SpectraIsotopePattern
						// layout flag.
						SetSpectraAnnotationMode(m_msResultsWrapper, // adjust toolbar state to be in sync with saved state
							m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraIsotopePattern);

						// The toolbar's overlaid or tiled check follows the saved SpectraOverlaid
						// layout flag.
						if (m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraOverlaid)
						{
							SetCheckOn_SpectraOverlaidMode(PaneMode.Overlaid);
						}
						else
						{
							SetCheckOn_SpectraOverlaidMode(PaneMode.Tiled);
						}

						SetCheckOn_SpectraMouseTool(m_PLState.SpectraMouseTool);

						LoadOtherSettings_Spectra();
					}

					// Filling after the properties block means the control is populated only after
					// LoadProperties and the toolbar settings above have run.
					if (fillControlAfterCreate)
					{
						m_msResultsWrapper.FillNewControl();
					}
					// The title is set on every call where the wrapper exists, whether or not data
					// was filled.
					m_PLMgrUtilities.SetTitleOnWindowPane(m_msResultsWrapper);
				} // Created
			} // try
			catch (Exception ex)
			{
				// Logs only the message and rethrows with a bare throw, which keeps the original
				// stack trace for the caller.
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		/// <summary>
		/// Same sequence as the spectrum pane, applied to the UV results wrapper. No caliper
		/// settings are copied on creation and no annotation mode is set; only overlaid mode, the
		/// mouse tool and the other UV settings are synced from m_PLState.
		/// </summary>
		private void UVResultsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// If request to show & is not found
				// else we need to create it 
				bool fillControlAfterCreate = loadData;
				if (show)
				{
					// adjust our pane
					m_PLMgrUtilities.AdjustOurPane(m_uvResultsWrapper, show, activate);

					// Only a true result from Create triggers the event subscriptions and forces
					// both the properties reload and the fill.
					if (m_uvResultsWrapper.Create(m_helpProvider))
					{
						// only need to subscribe events for newly created IUIWrapper - see LaunchUIWrapperStuff

						// wire up to the events
						// update display cond
						m_uvResultsWrapper.IUIUpdateDisplay.ChangeHighlightEvent +=
							m_delegateChangeHighlightEvent;
						m_uvResultsWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent +=
							m_delegateChangeHighlightManyEvent;
						m_uvResultsWrapper.IUIUpdateDisplay.ChangeMarkEvent +=
							m_delegateChangeMarkEvent;
						m_uvResultsWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;
						m_uvResultsWrapper.IUIUpdateDisplay.ShowContextMenuEvent +=
								m_delegateShowContextMenu;
						m_uvResultsWrapper.IUIUpdateDisplay.HighlightPeaksEvent +=
							m_delegateHighlightPeaks;

						// graphics cond
						m_uvResultsWrapper.IUIGraphicsDisplay.ExtractDefaultEvent +=
							m_delegateExtractDefaultEvent;
						m_uvResultsWrapper.IUIGraphicsDisplay.ChangeOverlaidModeEvent +=
							m_delegateOverlaidModeEvent;
						m_uvResultsWrapper.IUIGraphicsDisplay.ChangeMouseModeEvent +=
							m_delegateMouseModeEvent;
						m_uvResultsWrapper.IUIGraphicsDisplay.AdjustPeakThresholdEvent +=
							m_delegateAdjustPeakThresholdEvent;

						// plotAnnotations cond
						m_uvResultsWrapper.IUIPlotAnnotations.ChangeAnnotationEvent +=
							m_delegateUpdateAnnotationEvent;

						setProperties = true; // new object automatically set properties
						fillControlAfterCreate = true; // Always fill control immediately after create.
					}
				}

				if (m_uvResultsWrapper.Exists)
				{
					
					if (setProperties)
					{
						m_uvResultsWrapper.LoadProperties(m_PLState);

						// The overlaid or tiled check follows the saved UVOverlaid layout flag.
						if (m_PLState.PSetPresentationLayer.QualWindowLayout.UVOverlaid)
							SetCheckOn_UVOverlaidMode(PaneMode.Overlaid);
						else
							SetCheckOn_UVOverlaidMode(PaneMode.Tiled);
						SetCheckOn_UVMouseTool(m_PLState.UVMouseTool);
						LoadOtherSettings_UV();
					}

					if (fillControlAfterCreate)
						m_uvResultsWrapper.FillNewControl();

					m_PLMgrUtilities.SetTitleOnWindowPane(m_uvResultsWrapper);
				} // Created
			} // try
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		/// <summary>
		/// Deconvolution version of the same sequence. Its event set differs from the spectrum
		/// pane: ChangeMarkEvent is not subscribed, ManualIntegrationEvent is added, and the
		/// caliper settings come from the Deconvolution-prefixed state properties.
		/// </summary>
		private void DeconvolutionResultsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// If request to show & is not found
				// else we need to create it 
				bool fillControlAfterCreate = loadData;
				if (show)
				{
					// adjust our pane
					m_PLMgrUtilities.AdjustOurPane(m_deconvolutionResultsWrapper, show, activate);

					if (m_deconvolutionResultsWrapper.Create(m_helpProvider))
					{
						// only need to subscribe events for newly created IUIWrapper - see LaunchUIWrapperStuff

						// wire up to the events
						// update display cond
						m_deconvolutionResultsWrapper.IUIUpdateDisplay.ChangeHighlightEvent +=
							m_delegateChangeHighlightEvent;
						m_deconvolutionResultsWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent +=
							m_delegateChangeHighlightManyEvent;
						m_deconvolutionResultsWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;
						m_deconvolutionResultsWrapper.IUIUpdateDisplay.ShowContextMenuEvent +=
								m_delegateShowContextMenu;
						m_deconvolutionResultsWrapper.IUIUpdateDisplay.HighlightPeaksEvent +=
							m_delegateHighlightPeaks;

						// graphics cond
						m_deconvolutionResultsWrapper.IUIGraphicsDisplay.ExtractDefaultEvent +=
							m_delegateExtractDefaultEvent;
						m_deconvolutionResultsWrapper.IUIGraphicsDisplay.ChangeOverlaidModeEvent +=
							m_delegateOverlaidModeEvent;
						m_deconvolutionResultsWrapper.IUIGraphicsDisplay.ChangeMouseModeEvent +=
							m_delegateMouseModeEvent;
						m_deconvolutionResultsWrapper.IUIGraphicsDisplay.AdjustPeakThresholdEvent +=
							m_delegateAdjustPeakThresholdEvent;

						// plotAnnotations cond
						m_deconvolutionResultsWrapper.IUIPlotAnnotations.ChangeAnnotationEvent +=
							m_delegateUpdateAnnotationEvent;
						// Manual integration is wired on this pane and on the mirror pane, but not
						// on the spectrum, UV or difference panes.
						m_deconvolutionResultsWrapper.IUIGraphicsDisplay.ManualIntegrationEvent +=
							m_delegateManualIntegrationEvent;

						m_deconvolutionResultsWrapper.IUIPlotAnnotations.PlotCaliperMeasureMode
							= m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperMeasureMode;
						m_deconvolutionResultsWrapper.IUIPlotAnnotations.PlotCaliperType
							= m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperType;
						m_deconvolutionResultsWrapper.IUIPlotAnnotations.CaliperMassAssignment
							= m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassAssignment;
						m_deconvolutionResultsWrapper.IUIPlotAnnotations.CaliperMassWindowType
							= m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType;

						// Same Da/PPM choice as the spectrum pane, using the deconvolution
						// tolerance values.
						if (m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType == E_MASSWINDOWTYPE.Da)
						{
							m_deconvolutionResultsWrapper.IUIPlotAnnotations.CaliperMassTolerance
								= m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassToleranceDAValue;
						}
						else
						{
							m_deconvolutionResultsWrapper.IUIPlotAnnotations.CaliperMassTolerance
								= m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassTolerancePPMValue;

						}

						setProperties = true; // new object automatically set properties
						fillControlAfterCreate = true; // Always fill control immediately after create.
					}
				}

				if (m_deconvolutionResultsWrapper.Exists)
				{
					
					if (setProperties)
					{
						m_deconvolutionResultsWrapper.LoadProperties(m_PLState);
						
						// Unlike the spectrum pane, the annotation mode is set with a fixed false
						// rather than a saved layout flag.
						SetSpectraAnnotationMode(
							m_deconvolutionResultsWrapper, // adjust toolbar state for isotope plot calipers 
							false); // to be in sync with saved state

						// The overlaid or tiled check follows the saved DeconOverlaid layout flag.
						if (m_PLState.PSetPresentationLayer.QualWindowLayout.DeconOverlaid)
						{
							SetCheckOn_DeconOverlaidMode(PaneMode.Overlaid);
						}
						else
						{
							SetCheckOn_DeconOverlaidMode(PaneMode.Tiled);
						}

						SetCheckOn_DeconvolutionMouseTool(m_PLState.DeconvolutionMouseTool);

						LoadOtherSettings_Decon();
					}

					if (fillControlAfterCreate)
					{
						m_deconvolutionResultsWrapper.FillNewControl();
					}
					m_PLMgrUtilities.SetTitleOnWindowPane(m_deconvolutionResultsWrapper);
				} // Created
			} // try
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// Shows the deconvolution mirror pane. It differs from the other panes in three ways. It
		/// subscribes a smaller event set (no ChangeHighlightMany, ChangeMark, HighlightPeaks or
		/// ChangeOverlaidMode). Creation forces setProperties but not a fill. After setting the
		/// title, it syncs the Difference toolbar button with the number of visible plots.
		/// </summary>
		private void DeconvolutionMirrorResultsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				if (show)
				{
					// adjust our pane
					m_PLMgrUtilities.AdjustOurPane(m_deconvolutionMirrorWrapper, show, activate);

					// The mirror pane reuses the deconvolution caliper settings rather than having
					// its own.
					if (m_deconvolutionMirrorWrapper.Create(m_helpProvider))
					{
						// only need to subscribe events for newly created IUIWrapper - see LaunchUIWrapperStuff

						// wire up to the events
						// update display cond
						m_deconvolutionMirrorWrapper.IUIUpdateDisplay.ChangeHighlightEvent +=
							m_delegateChangeHighlightEvent;
						 m_deconvolutionMirrorWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;
						m_deconvolutionMirrorWrapper.IUIUpdateDisplay.ShowContextMenuEvent +=
								m_delegateShowContextMenu;

						// graphics cond
						m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.ExtractDefaultEvent +=
							m_delegateExtractDefaultEvent;
						m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.ChangeMouseModeEvent +=
							m_delegateMouseModeEvent;
						m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.AdjustPeakThresholdEvent +=
							m_delegateAdjustPeakThresholdEvent;

						// plotAnnotations cond
						m_deconvolutionMirrorWrapper.IUIPlotAnnotations.ChangeAnnotationEvent +=
							m_delegateUpdateAnnotationEvent;
						m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.ManualIntegrationEvent +=
							m_delegateManualIntegrationEvent;

						m_deconvolutionMirrorWrapper.IUIPlotAnnotations.PlotCaliperMeasureMode
							= m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperMeasureMode;
						m_deconvolutionMirrorWrapper.IUIPlotAnnotations.PlotCaliperType
							= m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperType;
						m_deconvolutionMirrorWrapper.IUIPlotAnnotations.CaliperMassAssignment
							= m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassAssignment;
						m_deconvolutionMirrorWrapper.IUIPlotAnnotations.CaliperMassWindowType
							= m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType;

						// Same Da/PPM tolerance choice, again using the deconvolution values.
						if (m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType == E_MASSWINDOWTYPE.Da)
						{
							m_deconvolutionMirrorWrapper.IUIPlotAnnotations.CaliperMassTolerance
								= m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassToleranceDAValue;
						}
						else
						{
							m_deconvolutionMirrorWrapper.IUIPlotAnnotations.CaliperMassTolerance
								= m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassTolerancePPMValue;

						}

						// Only setProperties is forced here; whether the control is filled still
						// depends on the caller's loadData.
						setProperties = true; // new object automatically set properties
					}
				}

				if (m_deconvolutionMirrorWrapper.Exists)
				{
					
					if (setProperties)
					{
						m_deconvolutionMirrorWrapper.LoadProperties(m_PLState);
						
						// Annotation mode is set with a fixed false, as for the deconvolution
						// pane.
						SetSpectraAnnotationMode(
							m_deconvolutionMirrorWrapper, // always action resume since we don't show annotationes
							false); // to be in sync with saved state

						LoadOtherSettings_DeconMirror();
					}

					// MirrorPlotButton_Click passes loadData false, so a newly created mirror
					// control is not filled here; that caller sends CmdAddDeconvolutionMirrorPlot
					// afterwards.
					if (loadData)
						m_deconvolutionMirrorWrapper.FillNewControl();

					m_PLMgrUtilities.SetTitleOnWindowPane(m_deconvolutionMirrorWrapper);

					// Check the Difference button if the difference plot is displayed
					int[] visiblePlots = m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.VisiblePlots;
					// The tool is looked up by its key string in deconMirrorToolbarMgr.
					StateButtonTool differenceCheckBox = deconMirrorToolbarMgr.Tools["Difference - DeconMirror"] as StateButtonTool;
					differenceCheckBox.Checked = ((visiblePlots != null) && (visiblePlots.Length == 3));
				} // Created
			} // try
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// Handles the mirror plot button in a fixed order. It docks the mirror panel, shows the
		/// wrapper with show, activate and setProperties true and loadData false, and then queues
		/// CmdAddDeconvolutionMirrorPlot with a normalization mode mapped from
		/// DeconSpectraNormalize.
		/// </summary>
		private void MirrorPlotButton_Click(object sender, ToolClickEventArgs e)
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				this.ShowMirrorPlotPane();

				this.DeconvolutionMirrorResultsMenuItem_Show(true, true, false, true);
				CmdAddDeconvolutionMirrorPlot cmd = new CmdAddDeconvolutionMirrorPlot(m_AppManager, true, 
								MapToNormalizationModes(m_PLState.DeconSpectraNormalize));
				// Sent asynchronously, so this handler returns before the app layer has processed
				// the command.
				SendAsyncToAppLayer(cmd);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}

		}

		/// <summary>
		/// Makes sure the mirror panel has a dock pane. If the dock manager has no pane for the
		/// panel, a new pane is created and added to the same group as the deconvolution panel's
		/// pane. If that pane or its parent group is null, nothing is added. If a pane exists but
		/// is not visible, only the panel's Visible flag is set.
		/// </summary>
		private void ShowMirrorPlotPane()
		{
			DockableControlPane mirrorPane = ultraDockManager1.PaneFromControl(this.deconvolutionMirrorPanel);

			if (mirrorPane == null)
			{
				// Docks the mirror plot with the deconvolution plot
				DockableControlPane deconPlotPane = ultraDockManager1.PaneFromControl(this.deconvolutionPanel);
				if (deconPlotPane != null)
				{
					DockableGroupPane deconIndentifyGroup = deconPlotPane.Parent;

					if (deconIndentifyGroup != null)
					{
						// Builds a new dockable pane with fixed identifiers, gives it the mirror
						// panel with fixed bounds and size, and appends it to the deconvolution
						// pane's group.
						DockableControlPane controlPane5 = new DockableControlPane(new System.Guid("cccc6d32-9483-4cee-a3d3-0d760a5cb091"), new System.Guid("d48a2466-830f-4cfd-93c2-1d9a13b2dc7e"), 0, new System.Guid("78340037-2138-4129-92b8-99767ebbef3f"), 0);
						controlPane5.Control = this.deconvolutionMirrorPanel;
						controlPane5.OriginalControlBounds = new System.Drawing.Rectangle(292, 544, 200, 100);
						controlPane5.Size = new System.Drawing.Size(100, 300);
						deconIndentifyGroup.Panes.Add(controlPane5);
						this.deconvolutionMirrorPanel.Visible = true;
					}
				}
			}
			else if (!mirrorPane.IsVisible)
			{
				this.deconvolutionMirrorPanel.Visible = true;
			}
		}

		/// <summary>
		/// Toggles the difference plot based on the button's checked state and the visible plot
		/// count. Two plots with the button checked queues an add of the difference plot based on
		/// plots[0]. Three plots with the button unchecked clears the offset on plots[0], deletes
		/// plots[2] and autoscales. Any other combination, or a null plot list, does nothing.
		/// </summary>
		private void DeconMirrorDifferenceButton_Click(object sender, ToolClickEventArgs e)
		{
			try
			{
				bool check = ((e.Tool) as StateButtonTool).Checked;

				int[] plots = m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.VisiblePlots;
				if (plots != null)
				{
					if (plots.Length == 2 && check != false)
					{
						// add difference plot
						CmdAddDeconvolutionMirrorPlotDifference cmd = new CmdAddDeconvolutionMirrorPlotDifference(m_AppManager, plots[0]);
						SendAsyncToAppLayer(cmd);
					}
					else if (plots.Length == 3 && check == false)
					{
						// These commands are sent synchronously, so the offset is cleared and the
						// difference plot deleted before Autoscale runs on the remaining plots.
						CmdOffsetDeconvolutionMirrorPlot offsetCmd = new CmdOffsetDeconvolutionMirrorPlot(m_AppManager, plots[0], false);
						SendSynchronouslyToAppLayer(offsetCmd);

						// delete difference plot
						CmdDeleteItem cmd = new CmdDeleteItem(m_AppManager, plots[2]);
						SendSynchronouslyToAppLayer(cmd);

						m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.Autoscale(PlotAutoscaleMode.AutoscaleBoth);
					}
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
		}

		/// <summary>
		/// Sends an invert command for the first visible mirror plot; a null or empty plot list
		/// sends nothing.
		/// </summary>
		private void DeconMirrorInvertPlots_Click(object sender, ToolClickEventArgs e)
		{
			try
			{
				int[] plots = m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.VisiblePlots;
				if ((plots != null) && (plots.Length > 0))
				{
					CmdInvertDeconvolutionMirrorPlot cmd = new CmdInvertDeconvolutionMirrorPlot(m_AppManager, plots[0]);
					SendAsyncToAppLayer(cmd);
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
		}
		/// <summary>
		/// Passes the button's checked state as the offset flag for the first visible plot; a null
		/// or empty plot list sends nothing.
		/// </summary>
		private void DeconMirrorOffsetPlots_Click(object sender, ToolClickEventArgs e)
		{
			try
			{
				bool check = ((e.Tool) as StateButtonTool).Checked;

				int[] plots = m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.VisiblePlots;
				if ((plots != null) && (plots.Length > 0))
				{
					CmdOffsetDeconvolutionMirrorPlot cmd = new CmdOffsetDeconvolutionMirrorPlot(m_AppManager, plots[0], check);
					SendAsyncToAppLayer(cmd);
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
		}

		/// <summary>
		/// Shows the difference pane. It subscribes the fewest events of these panes (no Mark,
		/// Delete, HighlightPeaks, ExtractDefault, OverlaidMode or PeakThreshold), and copies
		/// caliper settings from the Difference-prefixed state. It syncs only the mouse tool and
		/// other settings, with no overlaid-mode check. After the fill, it calls
		/// AdjustDisplayModeOn_IUIWrapper before setting the title.
		/// </summary>
		private void DifferenceResultsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// If request to show & is not found
				// else we need to create it 
				bool fillControlAfterCreate = loadData;
				if (show)
				{
					// adjust our pane
					m_PLMgrUtilities.AdjustOurPane(m_differenceResultsWrapper, show, activate);

					if (m_differenceResultsWrapper.Create(m_helpProvider))
					{
						// only need to subscribe events for newly created IUIWrapper - see LaunchUIWrapperStuff

						// wire up to the events
						// update display cond
						m_differenceResultsWrapper.IUIUpdateDisplay.ChangeHighlightEvent +=
							m_delegateChangeHighlightEvent;
						m_differenceResultsWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent +=
							m_delegateChangeHighlightManyEvent;
						m_differenceResultsWrapper.IUIUpdateDisplay.ShowContextMenuEvent +=
								m_delegateShowContextMenu;

						// graphics cond
						m_differenceResultsWrapper.IUIGraphicsDisplay.ChangeMouseModeEvent +=
							m_delegateMouseModeEvent;

						// plotAnnotations cond
						m_differenceResultsWrapper.IUIPlotAnnotations.ChangeAnnotationEvent +=
							m_delegateUpdateAnnotationEvent;

						m_differenceResultsWrapper.IUIPlotAnnotations.PlotCaliperMeasureMode
							= m_PLState.PSetPresentationLayer.DifferencePlotCaliperMeasureMode;
						m_differenceResultsWrapper.IUIPlotAnnotations.PlotCaliperType
							= m_PLState.PSetPresentationLayer.DifferencePlotCaliperType;
						m_differenceResultsWrapper.IUIPlotAnnotations.CaliperMassAssignment
							= m_PLState.PSetPresentationLayer.DifferenceCaliperMassAssignment;
						m_differenceResultsWrapper.IUIPlotAnnotations.CaliperMassWindowType
							= m_PLState.PSetPresentationLayer.DifferenceCaliperMassWindowType;

						// Same Da/PPM choice, using the difference tolerance values.
						if (m_PLState.PSetPresentationLayer.DifferenceCaliperMassWindowType == E_MASSWINDOWTYPE.Da)
						{
							m_differenceResultsWrapper.IUIPlotAnnotations.CaliperMassTolerance
								= m_PLState.PSetPresentationLayer.DifferenceCaliperMassToleranceDAValue;
						}
						else
						{
							m_differenceResultsWrapper.IUIPlotAnnotations.CaliperMassTolerance
								= m_PLState.PSetPresentationLayer.DifferenceCaliperMassTolerancePPMValue;

						}

						setProperties = true; // new object automatically set properties
						fillControlAfterCreate = true; // Always fill control immediately after create.
					}
				}

				if (m_differenceResultsWrapper.Exists)
				{
					
					if (setProperties)
					{
						m_differenceResultsWrapper.LoadProperties(m_PLState);

						SetCheckOn_DifferenceMouseTool(m_PLState.DifferenceMouseTool);

						LoadOtherSettings_Difference();
					}

					if (fillControlAfterCreate)
					{
						m_differenceResultsWrapper.FillNewControl();
					}

					// Runs on every call where the wrapper exists, after any fill and before the
					// title is set.
					this.AdjustDisplayModeOn_IUIWrapper(m_differenceResultsWrapper);

					m_PLMgrUtilities.SetTitleOnWindowPane(m_differenceResultsWrapper);
				} // Created
			} // try
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		private void AdjustDisplayModeOn_IUIWrapper(IUIWrapper wrapper)
		{

		}
		#endregion // Private Methods
	} // class
} // namespace
