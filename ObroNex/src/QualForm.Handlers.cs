/*
 * Toolbar and context-menu click handlers for the qualitative analysis form. Most of them build a
 * command object bound to m_AppManager, copy the clicked tool's resolved tooltip text into its
 * Description, and hand it to SendAsyncToAppLayer, so the form itself does little of the work. The
 * background and addition handlers compare the current app mode with their target mode to choose
 * between entering that mode and restoring defaults. The peak-threshold handler instead calls a
 * display directly, based on which popup menu owns the tool. The delete handlers ask for
 * confirmation, save any change to the suppress preference, then send the deletion through the
 * synchronous path.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.SpectrumSearch;
using Infragistics.Win;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Agilent.MassSpectrometry.DataAnalysis.Framework.Interface;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	internal partial class QualForm : Form
	{
		#region Tool Menu Item Event Handlers

		#region Item Location Tool Handlers and Helper Functions

		#region Integration

		/// <summary>
		/// When useRanges is true, the range collection comes from the tool's shared tag, which
		/// must then be an IUIMenuTag; when false, rc stays null and the command gets no ranges.
		/// </summary>
		private void IntegrateAndExtractPeakSpectra_Click(Object sender, ToolClickEventArgs e, Boolean useRanges)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				RangeCollection rc = null;

				if (useRanges)
				{
					IUIMenuTag tag = e.Tool.SharedProps.Tag as IUIMenuTag;
					rc = tag.RangeCollection;
				}

				CmdIntegrateSelectedChromatograms cmd = new CmdIntegrateSelectedChromatograms(m_AppManager, true, rc);
				// The tooltip text becomes the command's description, tying the command back to
				// the menu item that raised it.
				cmd.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmd);
			}
			catch (MSDAApplicationException ex)
			{
				// An MSDAApplicationException is shown to the user and goes no further, so the
				// click ends quietly after the message.
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				DisplayUserMessage.Show(ex);
			}
			catch (Exception ex)
			{
				// Any other exception is traced and rethrown with a bare throw, which keeps its
				// original stack trace.
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				// The finally block traces Finish on every path, including the early exit after a
				// shown error.
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		#region Signal-to-Noise Ratio

		/// <summary>
		/// Same range handling as the integration handler. There is no MSDAApplicationException
		/// catch here, so such an exception is traced and rethrown like any other.
		/// </summary>
		private void SignalToNoiseChromMenuItem_Click(Object sender, ToolClickEventArgs e, Boolean useRanges)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				RangeCollection rc = null;

				if (useRanges)
				{
					IUIMenuTag tag = e.Tool.SharedProps.Tag as IUIMenuTag;
					rc = tag.RangeCollection;
				}

				CmdSignalToNoiseChromatogram cmd = new CmdSignalToNoiseChromatogram(m_AppManager, rc);
				cmd.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmd);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		private void SelectAndSubtractSpectrumMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// If we are already in background spectrum mode, then this command restores the session defaults.
				Boolean backgroundRestoringToDefaultMode = m_PLState.CurrentAppLogicMode == AppMode.GraphicalBackgroundForSpectrum;

				// Example: in GraphicalBackgroundForSpectrum mode the flag is true, so false is
				// passed and the mode is left; in any other mode true is passed and this mode is
				// entered.
				CmdChangeAppMode cmdChangeMode = new CmdChangeAppMode(m_AppManager, AppMode.GraphicalBackgroundForSpectrum, !backgroundRestoringToDefaultMode);
				// The description is built from the same negated flag, so its text matches
				// whichever direction the mode change takes.
				cmdChangeMode.Description = m_PLMgrUtilities.FormatDescription_ChangingMode(e.Tool.ToolTipTextResolved, !backgroundRestoringToDefaultMode);

				this.SendAsyncToAppLayer(cmdChangeMode);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// Same toggle pattern as the spectrum background handler, keyed on
		/// GraphicalSubtractDeconvolutedSpectrum.
		/// </summary>
		private void SelectAndSubtractDeconvolutedSpectrumMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// If we are already in background deconvolution mode, then this command restores the session defaults.
				Boolean backgroundRestoringToDefaultMode = m_PLState.CurrentAppLogicMode == AppMode.GraphicalSubtractDeconvolutedSpectrum;

				// A repeat click while already in this mode sends false and so asks to leave it.
				CmdChangeAppMode cmdChangeMode = new CmdChangeAppMode(m_AppManager, AppMode.GraphicalSubtractDeconvolutedSpectrum, !backgroundRestoringToDefaultMode);
				cmdChangeMode.Description = m_PLMgrUtilities.FormatDescription_ChangingMode(e.Tool.ToolTipTextResolved, !backgroundRestoringToDefaultMode);

				this.SendAsyncToAppLayer(cmdChangeMode);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		#region Peak Location and Deconvolution Handlers Instituted by Peak Location Manager

		#region Deconvolution

		/// <summary>
		/// The command gets null as its second argument, and no Description is set before sending.
		/// </summary>
		private void CopyDeconvolutionSettingsToMethodMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				CmdCopyDeconvolutionSettingsToMethod cmdCopyDeconvolutionSettings =
					new CmdCopyDeconvolutionSettingsToMethod(m_AppManager, null);

				this.SendAsyncToAppLayer(cmdCopyDeconvolutionSettings);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// Unlike most handlers here, no Description is set before the command is sent.
		/// </summary>
		private void Refresh_coverage_map_Click(object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
				CmdUpdateCoverageMap cmd = new CmdUpdateCoverageMap(m_AppManager);
				this.SendAsyncToAppLayer(cmd);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		#endregion

		#region Data Manipulation and Analysis Tool Handlers and Helper Functions

		/// <summary>
		/// Same toggle pattern, keyed on GraphicalBackgroundForChromatogram; a click from any other
		/// mode asks to enter it.
		/// </summary>
		private void SelectAndSubtractChromatogramMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// If we are already in background chromatogram mode, then this command restores the session defaults.
				Boolean backgroundRestoringToDefaultMode = m_PLState.CurrentAppLogicMode == AppMode.GraphicalBackgroundForChromatogram;

				CmdChangeAppMode cmdChangeMode = new CmdChangeAppMode(m_AppManager, AppMode.GraphicalBackgroundForChromatogram, !backgroundRestoringToDefaultMode);
				cmdChangeMode.Description = m_PLMgrUtilities.FormatDescription_ChangingMode(e.Tool.ToolTipTextResolved, !backgroundRestoringToDefaultMode);

				this.SendAsyncToAppLayer(cmdChangeMode);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// Same toggle pattern, keyed on GraphicalAddChromatogram.
		/// </summary>
		private void SelectAndAddMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// If we are already in chromatogram addition mode, then this command restores the session defaults.
				Boolean backgroundRestoringToDefaultMode = m_PLState.CurrentAppLogicMode == AppMode.GraphicalAddChromatogram;

				CmdChangeAppMode cmdChangeMode = new CmdChangeAppMode(m_AppManager, AppMode.GraphicalAddChromatogram, !backgroundRestoringToDefaultMode);
				cmdChangeMode.Description = m_PLMgrUtilities.FormatDescription_ChangingMode(e.Tool.ToolTipTextResolved, !backgroundRestoringToDefaultMode);

				this.SendAsyncToAppLayer(cmdChangeMode);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		private void BackgroundSubtractMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Takes only the app manager. The handler passes no selection or range data.
				CmdSubtractBackgroundSpectrum cmdSubtractBackgroundSpectra = new CmdSubtractBackgroundSpectrum(m_AppManager);
				cmdSubtractBackgroundSpectra.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmdSubtractBackgroundSpectra);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		private void ChargeStateMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Takes only the app manager, so the handler adds nothing beyond the tooltip
				// description.
				CmdAssignChargeState cmdAssignChargeState = new CmdAssignChargeState(m_AppManager);
				cmdAssignChargeState.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmdAssignChargeState);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		#region Chromatogram and Spectrum Anchoring Handlers and Helper Functions

		private void AnchorChromMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Takes only the app manager. Compare CloseAnchorChromMenuItem_Click, which clears
				// the anchor with ItemType.Chromatogram.
				CmdAnchorSelectedChromatogram cmdAnchorChromToData = new CmdAnchorSelectedChromatogram(m_AppManager);
				cmdAnchorChromToData.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmdAnchorChromToData);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		private void CloseAnchorChromMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// ItemType.Chromatogram limits the clear to the chromatogram anchor. The spectrum
				// handler below passes ItemType.Scan instead.
				CmdClearAnchor cmdClearAnchor =
						new CmdClearAnchor(m_AppManager, ItemType.Chromatogram);
				cmdClearAnchor.Description = e.Tool.ToolTipTextResolved;
				this.SendAsyncToAppLayer(cmdClearAnchor);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		private void AnchorSpectrumMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// The spectrum counterpart of AnchorChromMenuItem_Click, using a separate command
				// type.
				CmdAnchorSelectedSpectrum cmdAnchorSpecToData = new CmdAnchorSelectedSpectrum(m_AppManager);
				cmdAnchorSpecToData.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmdAnchorSpecToData);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		private void CloseAnchorSpectrumMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Spectra are identified here as ItemType.Scan, not as a separate spectrum type.
				CmdClearAnchor cmdClearAnchor = new CmdClearAnchor(m_AppManager, ItemType.Scan);
				cmdClearAnchor.Description = e.Tool.ToolTipTextResolved;
				this.SendAsyncToAppLayer(cmdClearAnchor);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		#region Conversion to centroid handlers and helper functions

		/// <summary>
		/// No Start or Finish trace and no finally block here; only a caught exception is traced.
		/// </summary>
		private void GraphicalPeakThresholdMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				// The tag must be an IUIMenuTag. Its context-menu arguments must be plot
				// arguments, or the handler returns below without acting.
				IUIMenuTag tag = e.Tool.SharedProps.Tag as IUIMenuTag;
				UIDisplayPlotContextMenuEventArgs ePlotContextMenu = tag.UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;
				// Returns early when the tool is not inside a menu or the context menu did not
				// come from a plot, since both the menu key and the data item are needed.
				if (e.Tool.OwningMenu == null || ePlotContextMenu == null)
					return;

				// The owning menu's key chooses the display: the chromatogram results popup goes
				// to the chromatogram display and the spectrum results popup to the spectrum
				// display. Any other key matches no case and does nothing.
				switch (e.Tool.OwningMenu.Key)
				{
					case "ChromResultsPopupMenu":
						m_chromResultsWrapper.IUIGraphicsDisplay.AdjustPeakThreshold(true, ePlotContextMenu.DataItem.ItemID);
						break;

					case "SpectrumResultsPopupMenuTool":
						m_msResultsWrapper.IUIGraphicsDisplay.AdjustPeakThreshold(true, ePlotContextMenu.DataItem.ItemID);
						break;

					// The UV results popup routes to the deconvolution results display, and only
					// when that display exists; otherwise the click has no effect.
					case "UVResultsPopupMenuTool":
						if (m_deconvolutionResultsWrapper.Exists)
							m_deconvolutionResultsWrapper.IUIGraphicsDisplay.AdjustPeakThreshold(true, ePlotContextMenu.DataItem.ItemID);
						break;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
		}


		private void ConvertToCentroidMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Sends CmdCreateCentroidSubNode, while the "and replace" handler below sends
				// CmdConvertToCentroid. The two menu items differ only in which command is built.
				CmdCreateCentroidSubNode cmdConvertToCentroid = new CmdCreateCentroidSubNode(m_AppManager);
				cmdConvertToCentroid.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmdConvertToCentroid);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		private void ConvertToCentroidAndReplaceMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Same shape as ConvertToCentroidMenuItem_Click, but with CmdConvertToCentroid.
				CmdConvertToCentroid cmdConvertToCentroid = new CmdConvertToCentroid(m_AppManager);
				cmdConvertToCentroid.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmdConvertToCentroid);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		#region Data Movement Handlers and Helper Functions

		private void CopyToBackgroundSpectrumMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Takes only the app manager, so which spectrum is used is settled by the command,
				// not by this handler.
				CmdSetBackgroundSpectrum cmdSetBackgroundSpectrum = new CmdSetBackgroundSpectrum(m_AppManager);
				cmdSetBackgroundSpectrum.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmdSetBackgroundSpectrum);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		private void CopyToUserSpectraMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Same single-argument construction as the other data-movement commands.
				CmdCopySelectedSpectraToUserSpectra cmdStoreSpectrum = new CmdCopySelectedSpectraToUserSpectra(m_AppManager);
				cmdStoreSpectrum.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmdStoreSpectrum);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		private void CopyCmpdChromToResultsMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Takes only the app manager, with the tooltip text as its description.
				CmdCopyCompoundChromToUserChrom cmdCopyCompoundChromToUserChrom = new CmdCopyCompoundChromToUserChrom(m_AppManager);
				cmdCopyCompoundChromToUserChrom.Description = e.Tool.ToolTipTextResolved;

				this.SendAsyncToAppLayer(cmdCopyCompoundChromToUserChrom);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		#region Delete Handlers and Helper Functions

		private void DeleteMenuItem_Click(Object sender, ToolClickEventArgs e)
		{
			// Starts as No, so if no branch below sets Yes, nothing is deleted.
			DialogResult dlgResult = DialogResult.No;

			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// A delete raised from the spectrum ID table is handed to DeleteMassFormula_Click.
				// That method runs its own confirmation, and this one returns; its finally still
				// traces Finish.
				if (m_spectrumIdTableWrapper.MatchSenderObject(sender))
				{
					DeleteMassFormula_Click(sender, e);
					return;
				}

				// Reads the message-preference parameter set from the app manager by key. Its
				// DeleteSuppressMessage flag decides whether the confirmation dialog is shown.
				PSetMessagePreferences MSGPref = m_AppManager[QualAppSettingsMethod.ParamKeyMessagePreferences] as PSetMessagePreferences;

				// With the suppress flag set, the dialog is skipped and the answer is taken as
				// Yes.
				if (MSGPref.DeleteSuppressMessage)
				{
					dlgResult = DialogResult.Yes;
				}
				else
				{
					AskUserDialog dlg = new AskUserDialog(Properties.Resources.String_Delete, Properties.Resources.String_DeleteAllHighlightedItems, false);
					// The checkbox starts from the stored preference, so it counts as changed only
					// if the user toggles it.
					dlg.CheckBoxSuppress = MSGPref.DeleteSuppressMessage;
					dlg.SetFocusOnNoButton();
					dlg.ShowInTaskbar = false;
					dlgResult = dlg.ShowDialog();

					// The preference is written back only when the checkbox changed and the dialog
					// was not cancelled. Example: stored false, box ticked, answer No: the flag
					// becomes true and is saved, though nothing is deleted.
					Boolean changed = MSGPref.DeleteSuppressMessage != dlg.CheckBoxSuppress;
					if (changed && dlgResult != DialogResult.Cancel)
					{
						// The fetched parameter set is changed in place and then sent as the only
						// member of a CmdSetParameters array.
						MSGPref.DeleteSuppressMessage = dlg.CheckBoxSuppress;

						CmdSetParameters cmdSetMessagePref = new CmdSetParameters(m_AppManager, new IParameterSet[] { MSGPref });
						cmdSetMessagePref.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(MSGPref);
						// The preference update goes through the synchronous path, before the
						// delete command is built.
						this.SendSynchronouslyToAppLayer(cmdSetMessagePref);
					}
				}

				// Cancel exits before any deletion, and any preference change was already skipped
				// above.
				if (dlgResult == DialogResult.Cancel)
					return;

				// Only Yes deletes. No, or any other dialog result, falls through and does
				// nothing.
				if (dlgResult == DialogResult.Yes)
				{
					CmdDeleteSelectedItems cmdDeleteSelectedItem = new CmdDeleteSelectedItems(m_AppManager);
					// e can be null when this method is called without a toolbar event. The
					// description then comes from the toolbar manager's "Delete" tool.
					if (e != null)
						cmdDeleteSelectedItem.Description = e.Tool.ToolTipTextResolved;
					else
						cmdDeleteSelectedItem.Description = this.ultraToolbarsManager1.Tools["Delete"].ToolTipTextResolved;
					// The deletion also goes through the synchronous path, not
					// SendAsyncToAppLayer.
					this.SendSynchronouslyToAppLayer(cmdDeleteSelectedItem);
				}
			}
			catch (MSDAApplicationException ex)
			{
				// Application exceptions from the dialog, the preference update or the delete are
				// shown to the user and not rethrown.
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				DisplayUserMessage.Show(ex);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		/// <summary>
		/// Confirmation and preference handling match DeleteMenuItem_Click, with a mass-specific
		/// prompt and a spectrum ID results delete command.
		/// </summary>
		private void DeleteMassFormula_Click(Object sender, ToolClickEventArgs e)
		{
			DialogResult dlgResult = DialogResult.No;

			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// Returns without asking when the spectrum ID table does not exist, because the
				// command below needs its data item and highlighted masses.
				if (!m_spectrumIdTableWrapper.Exists)
					return;

				PSetMessagePreferences MSGPref = m_AppManager[QualAppSettingsMethod.ParamKeyMessagePreferences] as PSetMessagePreferences;

				// The same suppress flag as general deletes, so one checkbox silences both
				// prompts.
				if (MSGPref.DeleteSuppressMessage)
				{
					dlgResult = DialogResult.Yes;
				}
				else
				{
					AskUserDialog dlg = new AskUserDialog(Properties.Resources.String_Delete, Properties.Resources.String_AskDeleteAllHighlightedMasses, false);
					dlg.CheckBoxSuppress = MSGPref.DeleteSuppressMessage;
					dlg.SetFocusOnNoButton();
					dlg.ShowInTaskbar = false;
					dlgResult = dlg.ShowDialog();

					// Same rule as the general delete: a changed checkbox is saved unless the
					// dialog was cancelled.
					Boolean changed = MSGPref.DeleteSuppressMessage != dlg.CheckBoxSuppress;
					if (changed && dlgResult != DialogResult.Cancel)
					{
						MSGPref.DeleteSuppressMessage = dlg.CheckBoxSuppress;

						CmdSetParameters cmdSetMessagePref = new CmdSetParameters(m_AppManager, new IParameterSet[] { MSGPref });
						cmdSetMessagePref.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(MSGPref);
						this.SendSynchronouslyToAppLayer(cmdSetMessagePref);
					}
				}

				if (dlgResult == DialogResult.Cancel)
					return;

				if (dlgResult == DialogResult.Yes)
				{
					// The command gets the table's bound data item ID and the highlighted mass
					// data, read from the wrapper when Yes is chosen.
					CmdDeleteSpectrumIDResults cmdDelSpecIDResults = new CmdDeleteSpectrumIDResults(m_AppManager, m_spectrumIdTableWrapper.IUIBoundTableDisplay.DataItem.ItemID,
						m_spectrumIdTableWrapper.IUIFormulaResultsDisplay.HighlightedMassData);
					// With a null e, the description comes from the "Delete Mass Formula" tool.
					// This happens when DeleteMenuItem_Click was itself called with a null e.
					if (e != null)
						cmdDelSpecIDResults.Description = e.Tool.ToolTipTextResolved;
					else
						cmdDelSpecIDResults.Description = this.ultraToolbarsManager1.Tools["Delete Mass Formula"].ToolTipTextResolved;
					// Sent synchronously, like the general delete and the preference update.
					this.SendSynchronouslyToAppLayer(cmdDelSpecIDResults);
				}
			}
			catch (MSDAApplicationException ex)
			{
				// Application exceptions are shown to the user here too. Other exceptions are
				// traced and rethrown.
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				DisplayUserMessage.Show(ex);
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}

		#endregion

		#endregion
	}
}
