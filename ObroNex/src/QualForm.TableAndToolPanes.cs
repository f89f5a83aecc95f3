using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class QualForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shows or refreshes the combined compound pane. show creates or docks the pane, and
		/// activate gives it focus. loadData refills it from current data, and setProperties
		/// reapplies layout and table settings. Each step runs only while the wrapper exists.
		/// Unlike most Show methods here, errors are reported to the user, not rethrown.
		/// </summary>
		private void CompoundListMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Preset window layout so we don't see tiny, jumping window sizes.
					m_PLMgrUtilities.AdjustOurPane(m_combinedCompoundTableWrapper, show, activate);
					
					// Create returns true only when the control was built by this call. Handlers
					// are attached only then, so repeated Show calls never subscribe the same
					// delegate twice. A freshly created control has no settings or data yet, so
					// both flags are forced on.
					if (m_combinedCompoundTableWrapper.Create(m_helpProvider))
					{
						m_combinedCompoundTableWrapper.IUIUpdateDisplay.ChangeHighlightEvent += 
							m_delegateChangeHighlightEvent;
						m_combinedCompoundTableWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent += 
							m_delegateChangeHighlightManyEvent;
						m_combinedCompoundTableWrapper.IUIUpdateDisplay.ChangeMarkEvent +=
							m_delegateChangeMarkEvent;
						m_combinedCompoundTableWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;
						m_combinedCompoundTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
							m_delegateShowContextMenu;
						m_combinedCompoundTableWrapper.IUIFormulaResultsDisplay.ChangeSelectedFormulaEvent +=
							m_delegateSelectedFormulaChangedEvent;
						m_combinedCompoundTableWrapper.IUICompoundTableNavigation.FragmentIonChangeHighlight +=
							m_delegateFragmentIonHighlightChange;

						setProperties = true;
						loadingData = true;
					}
				}

				// If the pane was never created, for example on a hide request for a pane that was
				// never opened, nothing else is done. Properties, data and title are touched only
				// on a live wrapper.
				if (!m_combinedCompoundTableWrapper.Exists) return;

				if (setProperties)
				{
					m_combinedCompoundTableWrapper.LoadProperties( m_PLState );
					// Order matters here: URL settings come first, then text definitions. Either
					// entry is null if the settings key is missing or holds another type.
					ParameterSet [] psets = new ParameterSet [] 
					{
						m_AppManager[ QualAppSettingsMethod.ParamKeyTableTextURLSettings ] as ParameterSet,
						m_AppManager[ QualAppSettingsMethod.ParamKeyTableTextDefinitions ] as ParameterSet
					};
					m_combinedCompoundTableWrapper.IUITableDisplay.ParameterSets = psets;

					// The auto-show-columns button is synced from the saved layout without
					// triggering its click handler.
					SetToolState(this.compoundTableToolbarMgr, 
						"Auto Show Columns - Combined Compound", 
						this.m_PLState.PSetPresentationLayer.QualWindowLayout.CombinedCompoundAutoShowColumns);
				}

				if (loadingData)
				{
					// The control is filled before auto-size is applied, so column widths are
					// computed from the loaded rows.
					m_combinedCompoundTableWrapper.FillNewControl();
					this.SetCheckOn_AutoSizeAllColumns(this.m_PLState.PSetPresentationLayer.QualWindowLayout.CombinedCompoundAutoSizeColumns,
                        QualAppUIComponents.CombinedCompound);
				}

				// Structure viewer and difference results display modes follow the compound table
				// state, so they are readjusted on every call, even when no data was reloaded.
				AdjustDisplayModeOn_IUIWrapper(m_structureViewerWrapper);
				AdjustDisplayModeOn_IUIWrapper(m_differenceResultsWrapper);

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_combinedCompoundTableWrapper);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				DisplayUserMessage.Show( ex );
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		
		/// <summary>
		/// Shows or refreshes the spectrum identification pane. Errors are reported to the user,
		/// not rethrown.
		/// </summary>
		private void SpectrumIdListMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Preset window layout so we don't see tiny, jumping window sizes.
					m_PLMgrUtilities.AdjustOurPane(m_spectrumIdTableWrapper, show, activate);
					
					if (m_spectrumIdTableWrapper.Create(m_helpProvider))
					{
						m_spectrumIdTableWrapper.IUIUpdateDisplay.ChangeHighlightEvent += 
							m_delegateChangeHighlightEvent;
						m_spectrumIdTableWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent +=
							m_delegateChangeHighlightManyEvent;
						m_spectrumIdTableWrapper.IUIUpdateDisplay.ChangeMarkEvent +=
							m_delegateChangeMarkEvent;
						m_spectrumIdTableWrapper.IUIUpdateDisplay.DeleteEvent += 
							m_delegateDeleteEvent;
						m_spectrumIdTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
							m_delegateShowContextMenu;
						m_spectrumIdTableWrapper.IUIFormulaResultsDisplay.ChangeSelectedFormulaEvent +=
							this.m_delegateSelectedFormulaChangedEvent;

						setProperties = true;
						loadingData = true;
					}
				}

				if (!m_spectrumIdTableWrapper.Exists) return;

				if (setProperties)
				{
					m_spectrumIdTableWrapper.LoadProperties( m_PLState );
					ParameterSet [] psets = new ParameterSet [] 
					{
						m_AppManager[ QualAppSettingsMethod.ParamKeyTableTextURLSettings ] as ParameterSet,
						m_AppManager[ QualAppSettingsMethod.ParamKeyTableTextDefinitions ] as ParameterSet
					};
					m_spectrumIdTableWrapper.IUITableDisplay.ParameterSets = psets;

					SetToolState(this.spectrumIdToolbarMgr, 
						"Auto Show Columns - Spectrum Id", 
						this.m_PLState.PSetPresentationLayer.QualWindowLayout.SpectrumIdAutoShowColumns);
				}

				if (loadingData)
				{
					// Pending action items are cleared before sibling components are processed, so
					// that work is not replayed into this freshly loaded table.
					m_spectrumIdTableWrapper.ClearActionItemList();
					ProcessSiblingComponents(false, false, m_spectrumIdTableWrapper, null);

					// Reset m_msResultsWrapper data based on current selected formula.
					IDataItem updatedFormula = m_spectrumIdTableWrapper.IUIBoundTableDisplay.DataItem;
					if (updatedFormula != null)
					{
						this.ChangeCurrentFormulaIsotopePattern(true, updatedFormula);

						// Update isotopic view.
						if (m_msResultsWrapper.Exists)
							m_msResultsWrapper.IQualPlotControlBase.Invalidate();
					}

					// Auto-size runs last, after the formula and isotope update.
					SetCheckOn_AutoSizeAllColumns(this.m_PLState.PSetPresentationLayer.QualWindowLayout.SpectrumIdAutoSizeColumns,
                        QualAppUIComponents.SpectrumId);
				}

				AdjustDisplayModeOn_IUIWrapper(m_structureViewerWrapper);
				AdjustDisplayModeOn_IUIWrapper(m_differenceResultsWrapper);

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_spectrumIdTableWrapper);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				DisplayUserMessage.Show( ex );
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// This overload matches the close-handler signature that takes a wrapper. The wrapper
		/// argument is ignored and the spectrum id wrapper is always used.
		/// </summary>
		private void SpectrumIdListMenuItem_Close(bool close, bool saveProperties, IUIWrapper wrapper)
		{
			this.SpectrumIdListMenuItem_Close(close, saveProperties);
		}

		private void SpectrumIdListMenuItem_Close(bool close, bool saveProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				this.MenuItem_Close(close, saveProperties, this.m_spectrumIdTableWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);

				// Close errors are logged and rethrown, so the caller decides how to report them.
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// Shows or refreshes the MS Actuals pane. Opening it also switches extraction on, and
		/// errors are rethrown after logging.
		/// </summary>
		private void MSActualsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Change the result MS extraction mode.
					CmdChangeMsActualsExtractionMode cmdMSActualsExtractionMode =
						new CmdChangeMsActualsExtractionMode(m_AppManager, MsActualsExtractionMode.Caret);
					// The undo description is built from the toolbar tool's resolved tooltip plus
					// an "on" suffix, formatted with the UI culture. The tool key "MS Actuals
					// State" must match the toolbar definition, or the indexer lookup fails.
					cmdMSActualsExtractionMode.Description = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.Resources.String_SpaceOn, 
						ultraToolbarsManager1.Tools[ "MS Actuals State" ].ToolTipTextResolved);
					this.SendSynchronouslyToAppLayer( cmdMSActualsExtractionMode );
                    
					// The mode is read back right after the synchronous command. If it is still
					// Off, the pane is hidden, not shown, so a visible MS Actuals pane always
					// means extraction is running.
					if (this.m_PLState.MSActualsMode == MsActualsExtractionMode.Off)
					{
						m_PLMgrUtilities.AdjustOurPane(m_msActualsTableWrapper, false, false);
					}
					else
					{
						// Preset window layout so we don't see tiny, jumping window sizes.
						m_PLMgrUtilities.AdjustOurPane(m_msActualsTableWrapper, show, activate);
					
						if (m_msActualsTableWrapper.Create(m_helpProvider))
						{
							m_msActualsTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
								m_delegateShowContextMenu;
							m_msActualsTableWrapper.IUIUpdateDisplay.DeleteEvent +=
								m_delegateDeleteEvent;

							setProperties = true;
							loadingData = true;
						}
					}

					// This used to be in the if statement above, but an MS Actuals component
					// that is not visible in the toolbar may still be present and valid when
					// this code is invoked, from a window close event (and don't want it to
					// close making it invalid when Action Items get processed.
					if (this.m_PLState.MSActualsMode != MsActualsExtractionMode.Off)
					{
						m_PLMgrUtilities.AdjustOurPane(m_msActualsTableWrapper, show, activate);
					
						if (m_msActualsTableWrapper.Create(m_helpProvider))
						{
							m_msActualsTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
								m_delegateShowContextMenu;
							m_msActualsTableWrapper.IUIUpdateDisplay.DeleteEvent +=
								m_delegateDeleteEvent;

							setProperties = true;
							loadingData = true;
						}
					}
					
				}

				// This is reached with no wrapper when extraction stayed Off, or when show is
				// false and the pane was never opened.
				if (!m_msActualsTableWrapper.Exists) return;

				if (setProperties)
				{
					m_msActualsTableWrapper.LoadProperties( m_PLState );
				}

				if (loadingData)
				{
					// Action items are cleared, siblings are synced, and then the control is
					// filled. The fill runs last so it sees the synced state.
					m_msActualsTableWrapper.ClearActionItemList();
					ProcessSiblingComponents(false, false, m_msActualsTableWrapper, null);
					m_msActualsTableWrapper.FillNewControl();
				}

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_msActualsTableWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// This overload fits the wrapper-based close handler signature. The wrapper argument is
		/// ignored.
		/// </summary>
		private void MSActualsMenuItem_Close(bool close, bool saveProperties, IUIWrapper wrapper)
		{
			this.MSActualsMenuItem_Close(close, saveProperties);
		}

		private void MSActualsMenuItem_Close(bool close, bool saveProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// The extraction mode is turned Off before the pane is closed. MenuItem_Close then
				// receives a close flag that reflects whether the app layer accepted the change.
				CmdChangeMsActualsExtractionMode cmdMSActualsExtractionMode =
					new CmdChangeMsActualsExtractionMode(m_AppManager, MsActualsExtractionMode.Off);
				// This mirrors the Show path with the "off" suffix and the same "MS Actuals State"
				// tool key.
				cmdMSActualsExtractionMode.Description = 
					string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.Resources.String_SpaceOff, 
					ultraToolbarsManager1.Tools[ "MS Actuals State" ].ToolTipTextResolved);
				this.SendSynchronouslyToAppLayer( cmdMSActualsExtractionMode );
				// The command is sent synchronously, so m_PLState.MSActualsMode already holds the
				// result when it is read here. If the mode is still not Off, the pane is kept open
				// so the pane and the extraction mode never disagree.
				if (this.m_PLState.MSActualsMode != MsActualsExtractionMode.Off)
				{
					// Didn't successfully reset MSActualsMode, don't close.
					close = false;
				}

				this.MenuItem_Close(close, saveProperties, this.m_msActualsTableWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// Shows or refreshes the sample information pane. Only the context menu and delete events
		/// are wired, because this pane takes no part in highlight sync.
		/// </summary>
		private void SampleInfoMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Preset window layout so we don't see tiny, jumping window sizes.
					m_PLMgrUtilities.AdjustOurPane(m_sampleInfoTableWrapper, show, activate);
					
					if (m_sampleInfoTableWrapper.Create(m_helpProvider))
					{
						m_sampleInfoTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
							m_delegateShowContextMenu;
						m_sampleInfoTableWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;

						setProperties = true;
						loadingData = true;
					}
				}

				if (!m_sampleInfoTableWrapper.Exists) return;

				if (setProperties)
				{
					m_sampleInfoTableWrapper.LoadProperties( m_PLState );
				}

				if (loadingData)
				{
					m_sampleInfoTableWrapper.FillNewControl();
				}

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_sampleInfoTableWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		
		/// <summary>
		/// Shows or refreshes the integration results pane. It subscribes to peak highlighting so
		/// selections propagate to other views.
		/// </summary>
		private void IntegrationListMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Preset window layout so we don't see tiny, jumping window sizes.
					m_PLMgrUtilities.AdjustOurPane(m_integrationTableWrapper, show, activate);
					
					if (m_integrationTableWrapper.Create(m_helpProvider))
					{
						m_integrationTableWrapper.IUIUpdateDisplay.ChangeHighlightEvent += 
							m_delegateChangeHighlightEvent;
						m_integrationTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
							m_delegateShowContextMenu;
						m_integrationTableWrapper.IUIUpdateDisplay.HighlightPeaksEvent += 
							m_delegateHighlightPeaks;
						m_integrationTableWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;

						setProperties = true;
						loadingData = true;
					}
				}

				if (!m_integrationTableWrapper.Exists) return;

				if (setProperties)
				{
					m_integrationTableWrapper.LoadProperties( m_PLState );
				}

				if (loadingData)
				{
					// Data is not filled directly. The pane is refreshed through
					// ProcessSiblingComponents after its action items are cleared.
					m_integrationTableWrapper.ClearActionItemList();
					ProcessSiblingComponents(false, false, m_integrationTableWrapper, null);
				}

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_integrationTableWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		
		/// <summary>
		/// Peak list one and two are handled as a pair. Showing either one refreshes both, so their
		/// contents stay consistent.
		/// </summary>
		private void SpectrumPeakListOneMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Preset window layout so we don't see tiny, jumping window sizes.
					m_PLMgrUtilities.AdjustOurPane(m_msPeaksOneTableWrapper, show, activate);
					
					if (m_msPeaksOneTableWrapper.Create(m_helpProvider))
					{
						m_msPeaksOneTableWrapper.IUIUpdateDisplay.ChangeHighlightEvent += 
							m_delegateChangeHighlightEvent;
						m_msPeaksOneTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
							m_delegateShowContextMenu;
						m_msPeaksOneTableWrapper.IUIUpdateDisplay.HighlightPeaksEvent += 
							m_delegateHighlightPeaks;
						m_msPeaksOneTableWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;

						setProperties = true;
						loadingData = true;
					}

				}

				if (!m_msPeaksOneTableWrapper.Exists) return;

				if (setProperties)
				{
					m_msPeaksOneTableWrapper.LoadProperties( m_PLState );
				}

				if (loadingData)
				{
					// Both lists' action items are cleared, even though only list one is being
					// shown, because the sibling refresh below updates both.
					m_msPeaksOneTableWrapper.ClearActionItemList();
					m_msPeaksTwoTableWrapper.ClearActionItemList();
					ProcessSiblingComponents(false, false, m_msPeaksOneTableWrapper, m_msPeaksTwoTableWrapper);
				}

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_msPeaksOneTableWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// This mirrors SpectrumPeakListOneMenuItem_Show with the roles of the two wrappers swapped
		/// for pane layout, handlers and title.
		/// </summary>
		private void SpectrumPeakListTwoMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Preset window layout so we don't see tiny, jumping window sizes.
					m_PLMgrUtilities.AdjustOurPane(m_msPeaksTwoTableWrapper, show, activate);
					
					if (m_msPeaksTwoTableWrapper.Create(m_helpProvider))
					{
						m_msPeaksTwoTableWrapper.IUIUpdateDisplay.ChangeHighlightEvent += 
							m_delegateChangeHighlightEvent;
						m_msPeaksTwoTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
							m_delegateShowContextMenu;
						m_msPeaksTwoTableWrapper.IUIUpdateDisplay.HighlightPeaksEvent += 
							m_delegateHighlightPeaks;
						m_msPeaksTwoTableWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;

						setProperties = true;
						loadingData = true;
					}

				}

				if (!m_msPeaksTwoTableWrapper.Exists) return;

				if (setProperties)
				{
					m_msPeaksTwoTableWrapper.LoadProperties( m_PLState );
				}

				if (loadingData)
				{
					// Both peak lists are cleared and refreshed together, as in the list one path.
					m_msPeaksOneTableWrapper.ClearActionItemList();
					m_msPeaksTwoTableWrapper.ClearActionItemList();
					ProcessSiblingComponents(false, false, m_msPeaksOneTableWrapper, m_msPeaksTwoTableWrapper);
				}

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_msPeaksTwoTableWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// Shows or refreshes the MS/MS fragment details pane.
		/// </summary>
		private void MSMSDetailsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Preset window layout so we don't see tiny, jumping window sizes.
					m_PLMgrUtilities.AdjustOurPane(m_msmsDetailsTableWrapper, show, activate);
					
					if (m_msmsDetailsTableWrapper.Create(m_helpProvider))
					{
						m_msmsDetailsTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
							m_delegateShowContextMenu;
						m_msmsDetailsTableWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;

						setProperties = true;
						loadingData = true;
					}
				}

				if (!m_msmsDetailsTableWrapper.Exists) return;

				if (setProperties)
				{
					m_msmsDetailsTableWrapper.LoadProperties( m_PLState );
					// Only the text definitions set is passed. The array holds a null entry if the
					// settings key is missing or does not hold that type.
					IPSetLineDefinitions tfs = m_AppManager[ QualAppSettingsMethod.ParamKeyTableTextDefinitions ] as IPSetLineDefinitions;
					ParameterSet [] psets = new ParameterSet [] { tfs as ParameterSet  };
					m_msmsDetailsTableWrapper.IUITableDisplay.ParameterSets = psets;
				}

				if (loadingData)
				{
					m_msmsDetailsTableWrapper.ClearActionItemList();
					ProcessSiblingComponents(false, false, m_msmsDetailsTableWrapper, null);
				}

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_msmsDetailsTableWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// Shows or refreshes the heatmap pane. No display events are wired, so it only receives
		/// updates and never raises them.
		/// </summary>
		private void HeatmapMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Preset window layout so we don't see tiny, jumping window sizes.
					m_PLMgrUtilities.AdjustOurPane(m_heatmapWrapper, show, activate);
					
					if (m_heatmapWrapper.Create(m_helpProvider))
					{
						setProperties = true;
						loadingData = true;
					}
				}

				if (!m_heatmapWrapper.Exists) return;

				if (setProperties)
				{
					m_heatmapWrapper.LoadProperties( m_PLState );
				}

				if (loadingData)
				{
					m_heatmapWrapper.ClearActionItemList();
					ProcessSiblingComponents(false, false, m_heatmapWrapper, null);
				}

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_heatmapWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}		

		/// <summary>
		/// Shows or refreshes the compound identification pane. It raises formula selection and
		/// fragment ion highlight changes, as the combined compound table does.
		/// </summary>
		private void CompoundIdTableMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Preset window layout so we don't see tiny, jumping window sizes.
					m_PLMgrUtilities.AdjustOurPane(m_compoundIdTableWrapper, show, activate);
					
					if (m_compoundIdTableWrapper.Create(m_helpProvider))
					{
						m_compoundIdTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
							m_delegateShowContextMenu;
						m_compoundIdTableWrapper.IUIUpdateDisplay.DeleteEvent += 
							m_delegateDeleteEvent;
						m_compoundIdTableWrapper.IUIFormulaResultsDisplay.ChangeSelectedFormulaEvent +=
							m_delegateSelectedFormulaChangedEvent;
						m_compoundIdTableWrapper.IUICompoundTableNavigation.FragmentIonChangeHighlight +=
							m_delegateFragmentIonHighlightChange;

						setProperties = true;
						loadingData = true;
					}
				}

				if (!m_compoundIdTableWrapper.Exists) return;

				if (setProperties)
				{
					m_compoundIdTableWrapper.LoadProperties( m_PLState );
					ParameterSet [] psets = new ParameterSet [] 
					{
						m_AppManager[ QualAppSettingsMethod.ParamKeyTableTextURLSettings ] as ParameterSet,
						m_AppManager[ QualAppSettingsMethod.ParamKeyTableTextDefinitions ] as ParameterSet
					};
					// Order matches the other tables: URL settings first, then text definitions.
					m_compoundIdTableWrapper.IUITableDisplay.ParameterSets = psets;

					SetToolState(this.compoundIdToolbarMgr, 
						"Auto Show Columns - Compound Id", 
						this.m_PLState.PSetPresentationLayer.QualWindowLayout.CompoundIdAutoShowColumns);
				}

				if (loadingData)
				{
					m_compoundIdTableWrapper.ClearActionItemList();
					ProcessSiblingComponents(false, false, m_compoundIdTableWrapper, null);
					// Auto-size is applied after the sibling refresh, so column widths fit the
					// loaded rows.
					this.SetCheckOn_AutoSizeAllColumns(this.m_PLState.PSetPresentationLayer.QualWindowLayout.CompoundIdAutoSizeColumns,
                        QualAppUIComponents.CompoundId);
				}

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_compoundIdTableWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}


		/// <summary>
		/// This syncs a toolbar state button with a saved layout flag without firing its handlers.
		/// toolKey must match a key in toolbarMgr.Tools.
		/// </summary>
		private void SetToolState(
			UltraToolbarsManager toolbarMgr,
			string toolKey,
			bool toolState)
		{
			// A missing key or a tool that is not a StateButtonTool makes this a silent no-op.
			StateButtonTool tool = toolbarMgr.Tools[toolKey] as StateButtonTool;
			if (tool != null)
			{
				// Set its state but beware of recursion in event handler (bail out).
				try
				{
					// Events are disabled while Checked is set, so the tool's own click handler
					// does not run again and re-toggle the pane. The finally block turns events
					// back on even if setting Checked throws. It does this unconditionally, so a
					// caller that had already disabled events finds them enabled afterwards.
					toolbarMgr.EventManager.AllEventsEnabled = false;
					tool.Checked = toolState;
				}
				finally
				{
					toolbarMgr.EventManager.AllEventsEnabled = true;
				}
			}
		}


		/// <summary>
		/// This returns false for null or for any tool that is not a state button, so callers
		/// cannot tell "unchecked" from "not a toggle".
		/// </summary>
		private bool GetToolState(
			ToolBase tool )
		{
			StateButtonTool buttontool = tool as StateButtonTool;
			return (buttontool != null) ? buttontool.Checked : false;
		}

		/// <summary>
		/// Shows or refreshes the structure viewer pane.
		/// </summary>
		private void StructureViewerMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			try 
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Preserve passed-in data loading behavior; only set it back on if wrapper was
				// just now created.  (This keeps the other toggle-able components from losing
				// their notion of whether data should be freshly fetched.)
				bool loadingData = loadData;

				if (show) 
				{
					// Preset window layout so we don't see tiny, jumping window sizes.
					m_PLMgrUtilities.AdjustOurPane(m_structureViewerWrapper, show, activate);
					
					if (m_structureViewerWrapper.Create(m_helpProvider))
					{
						m_structureViewerWrapper.IUIUpdateDisplay.ShowContextMenuEvent += 
							m_delegateShowContextMenu;
						m_structureViewerWrapper.IUIUpdateDisplay.DeleteEvent +=
							m_delegateDeleteEvent;

						setProperties = true;
						loadingData = true;
					}
				}

				if (!m_structureViewerWrapper.Exists) return;

				if (setProperties)
				{
					m_structureViewerWrapper.LoadProperties( m_PLState );
				}

				if (loadingData)
				{
					m_structureViewerWrapper.ClearActionItemList();
					ProcessSiblingComponents(false, false, m_structureViewerWrapper, null);
				}

				// The display mode is reapplied on every call, even with no reload, so the viewer
				// always matches the current selection context.
				AdjustDisplayModeOn_IUIWrapper(m_structureViewerWrapper);

				// Add this window's (new) Caption Title to an existing list of window titles, 
				// and set the RTF title with the added title, adjust density of the title strings as needed.
				m_PLMgrUtilities.SetTitleOnWindowPane(m_structureViewerWrapper);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		
		/// <summary>
		/// Forwards with the final argument set to false. Callers that need the other behaviour
		/// call the five-argument overload directly.
		/// </summary>
		private void FormulaCalculatorMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
		{
			FormulaCalculatorMenuItem_Show(show, activate, loadData, setProperties, false);
		}
	}
}
