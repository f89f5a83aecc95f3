//                              QualForm.cs
//
//*********************************
// File Description:
//
// Defines the Qualitative main application window for the
// Qualitative application layer.
//
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Qualitative user interface application layer main window
	/// </summary>
	internal partial class QualForm : Form
	{
		#region DeletePeak
		/// <summary>
		/// Signal or spectrum peak highlighted in the plot is deleted
		/// </summary>
		/// <param name="sender">Ultra tooolbar system object</param>
		/// <param name="e">Tool event arguments</param>
		void DeletePeak_Click(object sender, ToolClickEventArgs e)
		{
		    // messageState starts as No. Only Yes leads to a delete, and Cancel returns early. Any
		    // other dialog result, such as No, falls through and no command is sent.
		    DialogResult messageState = DialogResult.No;

			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				// The message preferences come from the application manager's parameter store, and
				// their DeleteSuppressMessage flag decides whether the user is asked at all.
				PSetMessagePreferences messagePreferences = m_AppManager[QualAppSettingsMethod.ParamKeyMessagePreferences] as PSetMessagePreferences;
				
				// When the user has already chosen to suppress the prompt, the delete goes ahead
				// exactly as if Yes had been answered.
				if (messagePreferences.DeleteSuppressMessage)
				{
					messageState = DialogResult.Yes;
				}
				else
				{
					// The dialog opens with its suppress check box mirroring the stored flag and
					// focus on the No button, so a plain Enter key press answers No rather than
					// deleting.
					AskUserDialog userDialog = new AskUserDialog(Qualitative.Properties.Resources.String_Delete, Qualitative.Properties.Resources.String_AskDeleteAllHighlightedPeaks, false);
					userDialog.CheckBoxSuppress = messagePreferences.DeleteSuppressMessage;
					userDialog.SetFocusOnNoButton();
					userDialog.ShowInTaskbar = false;
					messageState = userDialog.ShowDialog();

					// The preference is written back only when the check box changed and the
					// dialog was not cancelled. For example, ticking the box and then pressing No
					// still saves suppression, so every later delete proceeds without a prompt.
					if (messagePreferences.DeleteSuppressMessage != userDialog.CheckBoxSuppress &&
						messageState != DialogResult.Cancel)
					{
						messagePreferences.DeleteSuppressMessage = userDialog.CheckBoxSuppress;
						// The changed preference travels as its own CmdSetParameters sent
						// synchronously, so it is applied before any delete command is built.
						CmdSetParameters cmdSetParameters = new CmdSetParameters(m_AppManager, new IParameterSet[] { messagePreferences });
						cmdSetParameters.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(messagePreferences);

						this.SendSynchronouslyToAppLayer(cmdSetParameters);
					}
				}

                // Returning here still runs the finally block below, so the Finish trace is
                // written on a cancelled delete too.
                if (messageState == DialogResult.Cancel)
                {
						return;
                }

				if (messageState == DialogResult.Yes)
				{
					// The delete command is built with only the application manager and carries no
					// list of peaks; what it removes is decided by the application layer when it
					// runs.
					CmdDeleteChromPeaks cmd = new CmdDeleteChromPeaks(this.m_AppManager);

					// e is null when this handler is called directly rather than from a toolbar
					// click, so the command description then falls back to the tooltip of the
					// toolbar tool keyed "Delete Peak".
					if (e != null)
						cmd.Description = e.Tool.ToolTipTextResolved;
					else
						cmd.Description = this.ultraToolbarsManager1.Tools["Delete Peak"].ToolTipTextResolved;

					// The send is synchronous, so an MSDAApplicationException raised while the
					// command runs reaches the catch below. That catch shows the exception to the
					// user and swallows it, while any other exception is traced and rethrown.
					this.SendSynchronouslyToAppLayer(cmd);

				}
			}

			catch (MSDAApplicationException applicationException)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, applicationException.Message);
				DisplayUserMessage.Show(applicationException);
			}
			catch (Exception exception)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		#endregion

		#region DeleteDeconPeak
		/// <summary>
		/// Deconvoluted peak highlighted on a Deconvoluted Masses window is deleted
		/// </summary>
		/// <param name="sender">Ultra tooolbar system object</param>
		/// <param name="e">Tool event arguments</param>
		void DeleteDeconPeak_Click(object sender, ToolClickEventArgs e)
		{
		    // This handler follows the same prompt, suppress and cancel rules as DeletePeak_Click
		    // and reads the same DeleteSuppressMessage flag. Suppressing the prompt from either
		    // handler therefore silences it for both.
		    DialogResult messageState = DialogResult.No;

			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				PSetMessagePreferences messagePreferences = m_AppManager[QualAppSettingsMethod.ParamKeyMessagePreferences] as PSetMessagePreferences;
				
				// A stored suppress flag skips the dialog and treats the request as a Yes.
				if (messagePreferences.DeleteSuppressMessage)
				{
					messageState = DialogResult.Yes;
				}
				else
				{
					AskUserDialog userDialog = new AskUserDialog(Qualitative.Properties.Resources.String_Delete, Qualitative.Properties.Resources.String_AskDeleteAllHighlightedPeaks, false);
					userDialog.CheckBoxSuppress = messagePreferences.DeleteSuppressMessage;
					userDialog.SetFocusOnNoButton();
					userDialog.ShowInTaskbar = false;
					messageState = userDialog.ShowDialog();

					// As with chromatogram peaks, the changed check box is saved only when the
					// dialog was not cancelled, and it is sent synchronously before the delete.
					if (messagePreferences.DeleteSuppressMessage != userDialog.CheckBoxSuppress &&
						messageState != DialogResult.Cancel)
					{
						messagePreferences.DeleteSuppressMessage = userDialog.CheckBoxSuppress;
						CmdSetParameters cmdSetParameters = new CmdSetParameters(m_AppManager, new IParameterSet[] { messagePreferences });
						cmdSetParameters.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(messagePreferences);

						this.SendSynchronouslyToAppLayer(cmdSetParameters);
					}
				}

                if (messageState == DialogResult.Cancel)
                {
					return;
                }

				if (messageState == DialogResult.Yes)
				{
					// CmdDeleteDeconPeaks, like the chromatogram delete, receives only the
					// application manager.
					CmdDeleteDeconPeaks cmd = new CmdDeleteDeconPeaks(this.m_AppManager);

					// With a null e, this description also comes from the "Delete Peak" tool's
					// tooltip, the same key used by DeletePeak_Click.
					if (e != null)
						cmd.Description = e.Tool.ToolTipTextResolved;
					else
						cmd.Description = this.ultraToolbarsManager1.Tools["Delete Peak"].ToolTipTextResolved;

					// The synchronous send lets application exceptions from the deconvoluted
					// delete surface here, where the catch below displays them instead of
					// rethrowing.
					this.SendSynchronouslyToAppLayer(cmd);

				}
			}

			catch (MSDAApplicationException applicationException)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, applicationException.Message);
				DisplayUserMessage.Show(applicationException);
			}
			catch (Exception exception)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		#endregion

		#region HighlightedFindMenuItem
		#region ExpandItemsBelow
        /// <summary>
        /// Nothing happens unless the tree view wrapper exists. When it does, each highlighted
        /// parent node from m_PLState has all of its subnodes expanded in the tree display.
        /// </summary>
        void ExpandItemsBelowMenuItem_Clicked(object sender, ToolClickEventArgs e)
        {
            try
            {
                if (m_treeviewWrapper.Exists)
                {
                    foreach (IDataItem iDatItem in m_PLState.GetHighlightedParentNodes)
                    {
                        m_treeviewWrapper.IUIViewDisplay.ExpandAllSubnodes(iDatItem);
                    }
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
		#endregion
		#region ShowHighlighted
        /// <summary>
        /// This handler sends a CmdSetCheckMarkState with true for the highlighted items. The hide
        /// handler below sends the same command with false. e.Tool is read without a null check, so
        /// these handlers expect a real toolbar click.
        /// </summary>
        void ShowHighlightedMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                CmdSetCheckMarkState cmd = new CmdSetCheckMarkState(m_AppManager, true);
                cmd.Description = e.Tool.ToolTipTextResolved;
                // The send is asynchronous, so this handler returns before the application layer
                // applies the check mark change.
                this.SendAsyncToAppLayer(cmd);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }


        }
		#endregion
		#region HideHighlighted
        void HideHighlightedMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // Passing false marks the highlighted items as hidden. Apart from the flag, this
                // is the same command the show handler sends.
                CmdSetCheckMarkState cmd = new CmdSetCheckMarkState(m_AppManager, false);
                cmd.Description = e.Tool.ToolTipTextResolved;
                this.SendAsyncToAppLayer(cmd);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }


        }
		#endregion
		#region ShowOnlyHighlighted
        void ShowOnlyHighlightedMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // The find command pairs the state's show-only-highlighted query with the
                // ShowQuery action.
                CmdFind cmd = new CmdFind(this.m_AppManager, m_PLState.Query_ShowOnlyHighlighted, FindActions.ShowQuery);
                cmd.Description = e.Tool.ToolTipTextResolved;
                this.SendAsyncToAppLayer(cmd);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
		#endregion
		#region ShowAllItems
        void ShowAllItemsMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // No query is passed here; the ShowAll action alone tells the find command what to
                // do.
                CmdFind cmd = new CmdFind(this.m_AppManager, null, FindActions.ShowAll);
                cmd.Description = e.Tool.ToolTipTextResolved;
                this.SendAsyncToAppLayer(cmd);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }

        }
		#endregion
		#endregion
		#region ShowItemsBelow
        void ShowItemsBelowMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // The items-below query is paired with SelectQuery, not ShowQuery, so this find
                // runs with the select action rather than the show action.
                CmdFind cmd = new CmdFind(this.m_AppManager, m_PLState.Query_ShowItemsBelow, FindActions.SelectQuery);
                cmd.Description = e.Tool.ToolTipTextResolved;
                this.SendAsyncToAppLayer(cmd);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }

        void ShowHiddenItemsMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // The tool is cast to StateButtonTool, so this handler must only be wired to a
                // state button. Its Checked value after the click is the new mode.
                bool showHiddenItems = (e.Tool as StateButtonTool).Checked;

                // Keep track of this setting
                m_PLState.CompoundShowHiddenItemsMode = showHiddenItems;

                // Each compound table is updated only if its wrapper currently exists. A table
                // that does not exist yet keeps no setting here; only m_PLState records the mode.
                if (m_combinedCompoundTableWrapper.Exists)
                {
                    m_combinedCompoundTableWrapper.IUITableDisplay.ShowHiddenItems = showHiddenItems;
                }

                if (m_compoundIdTableWrapper.Exists)
                {
                    m_compoundIdTableWrapper.IUITableDisplay.ShowHiddenItems = showHiddenItems;
                    // Only when hidden items are being shown is the compound ID table's action
                    // list cleared and its sibling components reprocessed. Turning the mode off
                    // skips this step.
                    if (showHiddenItems)
                    {
                        m_compoundIdTableWrapper.ClearActionItemList();
                        ProcessSiblingComponents(false, false, m_compoundIdTableWrapper, null);
                    }
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }

        }
		#endregion

		#region undo/redo
		#region Undo
        void UndoMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // true selects undo and the count of 1 steps back a single command. The redo
                // handler passes false with the same count.
                this.SendUndoToAppLayer(true /* undo */, 1);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
		#endregion

		#region Redo
        void RedoMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // false selects redo, one command forward.
                this.SendUndoToAppLayer(false /*redo */, 1);


            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }

        }
		#endregion
		#endregion
		#region PreviousCpd
        void PreviousCpdMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // Navigation happens only when the combined compound table exists. Otherwise the
                // menu click does nothing.
                if (m_combinedCompoundTableWrapper.Exists)
                {
                    m_combinedCompoundTableWrapper.IUICompoundTableNavigation.PreviousCompound();
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
		#endregion
		#region NextCpd
        void NextCpdMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                if (m_combinedCompoundTableWrapper.Exists)
                {
                    // Moving to the next compound is delegated to the table's navigation
                    // interface, the counterpart of PreviousCompound above.
                    m_combinedCompoundTableWrapper.IUICompoundTableNavigation.NextCompound();
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
		#endregion
		#region TimeRange
		#region ToNoiseTimeRanges
        void CopyTimeRangeToNoiseMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            UIDisplayPlotContextMenuEventArgs plotEventArgs;

            try
            {
                // The plot's context menu arguments, including the selected ranges and the data
                // item under the cursor, travel in the clicked tool's SharedProps.Tag as an
                // IUIMenuTag.
                plotEventArgs = ((e.Tool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs);

                PSetSignalToNoise signalToNoiseParameters = m_AppManager[QualDAMethod.ParamKeySignalToNoise] as PSetSignalToNoise;

                // Assign a copy of the converted plot ranges into the SN noise regions.
                // Converting to the plot ranges units will preserve axis units the user sees.
                IPSetUnits unitParms = m_AppManager[CommonAppSettingsMethod.ParamKeyXUnits] as IPSetUnits;
                // The units parameter set is cloned before its chromatogram X unit is changed, so
                // the application-wide units setting itself is left as it was.
                unitParms = unitParms.Clone();
                // Setting the target unit to the noise regions' own DataUnit makes the conversion
                // land in the unit the signal-to-noise parameters store.
                unitParms.ChromXValueUnitType = signalToNoiseParameters.NoiseRegions.DataUnit;
                IConvertibleValueContainer ranges = plotEventArgs.Ranges;
                // The delay time stays 0.0 when the plotted object is not IFXData, so no delay
                // adjustment applies to such data.
                double delayTime = 0.0;
                IFXData fxdata = plotEventArgs.DataItem.DataObj as IFXData;
                if (fxdata != null)
                    delayTime = fxdata.DelayTime;
                IUnitsConverter converter = plotEventArgs.DataItem.DataObj as IUnitsConverter;
                // UnitConverterDelayChange takes the converter by ref and returns the multiplier
                // it replaced. The finally below hands that value back to
                // UnitConverterDelayRestore, so the data object's converter state is restored even
                // if conversion or adjustment throws.
                double oldMultiplier = FXDataBase.UnitConverterDelayChange(ref converter, delayTime);
                try
                {
                    // ConvertUnits works in place on the plot's range container, the same object
                    // that is later assigned to NoiseRegions.
                    ranges.ConvertUnits(unitParms, converter);
                    // DelayCalculator.Adjust is given the data's delay time and zero along with
                    // the ranges cast to RangeCollection.
                    DelayCalculator.Adjust(delayTime, 0.0, ranges as RangeCollection);
                }
                finally
                {
                    FXDataBase.UnitConverterDelayRestore(converter, oldMultiplier);
                }

                // plotEventArgs.Ranges is the container already converted and adjusted above,
                // because ranges refers to the same object.
                signalToNoiseParameters.NoiseRegions = plotEventArgs.Ranges;

                CmdSetParameters cmd = new CmdSetParameters(this.m_AppManager, new IParameterSet[] { signalToNoiseParameters });
                cmd.Description = e.Tool.ToolTipTextResolved;
                // The new noise regions reach the method only through this asynchronous
                // CmdSetParameters.
                this.SendAsyncToAppLayer(cmd);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
		#endregion

		#region ToMFETimeRanges
        void CopyTimeRangeToMFEMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // The MFE processing parameters are edited directly and then submitted through
                // CmdSetParameters below.
                PSetMassHunterProcessing mfeParam = m_AppManager[QualDAMethod.ParamKeyMFEProcessing] as PSetMassHunterProcessing;
                UIDisplayPlotContextMenuEventArgs plotEventArgs = (e.Tool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;
                double delayTime = 0.0;
                IUnitsConverter converter = plotEventArgs.DataItem.DataObj as IUnitsConverter;
                // Here the delay time is read from the converter itself when it is also IFXData.
                // Otherwise the delay stays 0.0.
                IFXData fxdata = converter as IFXData;
                if (fxdata != null)
                    delayTime = fxdata.DelayTime;

                // The converter's delay multiplier is changed before the conversion try block
                // opens, and the finally of that block restores it.
                double oldMultiplier = FXDataBase.UnitConverterDelayChange(ref converter, delayTime);

                
                // Assign a copy of the converted plot ranges into the range.
                // Converting to the plot ranges units will preserve axis units the user sees.
                IPSetUnits unitParms;
                IConvertibleValueContainer ranges;

                try
                {
                    // A fresh PSetUnits set to SecTime makes the converted time ranges always come
                    // out in seconds, whatever unit the plot axis shows.
                    unitParms = new PSetUnits();
                    unitParms.ChromXValueUnitType = Agilent.MassSpectrometry.DataAnalysis.DataUnit.SecTime;

                    ranges = plotEventArgs.Ranges;
                    ranges.ConvertUnits(unitParms, converter);
                    DelayCalculator.Adjust(delayTime, 0.0, ranges as RangeCollection);
                }
                finally
                {
                    FXDataBase.UnitConverterDelayRestore(converter, oldMultiplier);
                }

                try
                {
                    // FindFirstRange_StartTime picks one range from the converted collection. An
                    // invalid value may make either assignment throw, which lands in the catch
                    // below.
                    mfeParam.AcqTimeRange = m_PLState.FindFirstRange_StartTime(plotEventArgs.Ranges);
                    mfeParam.LimitedAcqTimeRange = true;
                }
                catch (Exception)
                {
                    // After a failure, the validation messages are checked in order: the
                    // acquisition time range first, then the limited flag. The first non-empty
                    // message is shown and the handler returns without sending a command.
                    PLUserMessage userMessage = null;

                    if (mfeParam[PSetMassHunterProcessing.KeyAcqTimeRange].ValidationMessage != string.Empty)
                    {
                        userMessage = new PLUserMessage(PLMessage.InvalidValueValidation, mfeParam[PSetMassHunterProcessing.KeyAcqTimeRange].ValidationMessage);
                    }
                    else if (mfeParam[PSetMassHunterProcessing.KeyLimitedAcqTimeRange].ValidationMessage != string.Empty)
                    {
                        userMessage = new PLUserMessage(PLMessage.InvalidValueValidation, 
                            mfeParam[PSetMassHunterProcessing.KeyLimitedAcqTimeRange].ValidationMessage);
                    }
                    
                    if (userMessage != null)
                    {
                        MSDAApplicationException msdaApplicationException = new MSDAApplicationException(userMessage);
                        DisplayUserMessage.Show(msdaApplicationException);
                        return;
                    }

                    // If neither parameter reports a validation message, the original exception is
                    // rethrown. The outer catch then traces it and rethrows it again.
                    throw;
                }

                // The command is reached only when both MFE time settings were assigned without an
                // exception.
                CmdSetParameters cmd = new CmdSetParameters(this.m_AppManager, new IParameterSet[] { mfeParam });
                cmd.Description = e.Tool.ToolTipTextResolved;
                this.SendAsyncToAppLayer(cmd);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
		#endregion		
		#endregion
		#region MassRange
		#region ToMFEMassRanges
        void CopyMassRangeToMFEMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                PSetMassHunterProcessing mfeParam = m_AppManager[QualDAMethod.ParamKeyMFEProcessing] as PSetMassHunterProcessing;
                UIDisplayPlotContextMenuEventArgs plotEventArgs = (e.Tool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

                // The plotted data object itself serves as the units converter.
                IUnitsConverter converter = plotEventArgs.DataItem.DataObj as IUnitsConverter;
                // Convert rewrites the plot ranges in place, from the ranges' current unit into
                // the unit of the MFE m/z range.
                converter.Convert(plotEventArgs.Ranges.DataUnit, mfeParam.MzRange.DataUnit, plotEventArgs.Ranges);
                // FindFirstRange_StartTime, the same selection used for time ranges, chooses a
                // single range from the converted m/z collection.
                mfeParam.MzRange = m_PLState.FindFirstRange_StartTime(plotEventArgs.Ranges);
                // Turning on LimitedMzRange makes the assigned range take part in MFE processing.
                mfeParam.LimitedMzRange = true;

                CmdSetParameters cmd = new CmdSetParameters(this.m_AppManager, new IParameterSet[] { mfeParam });
                cmd.Description = e.Tool.ToolTipTextResolved;
                this.SendAsyncToAppLayer(cmd);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
		#endregion
		#region ToMassExclusionMFERanges
        void CopyMassRangeToExcludeMassesMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                PSetExcludeMass exMassParam = m_AppManager[QualDAMethod.ParamKeyMassExclusionRange] as PSetExcludeMass;
                UIDisplayPlotContextMenuEventArgs plotEventArgs = (e.Tool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;

                IUnitsConverter converter = plotEventArgs.DataItem.DataObj as IUnitsConverter;
                // The ranges are converted in place into the unit of the existing exclusion ranges
                // before the assignment below.
                converter.Convert(plotEventArgs.Ranges.DataUnit, exMassParam.ExcludeMassRanges.DataUnit, plotEventArgs.Ranges);
                // Unlike the MFE and deconvolution handlers, this one assigns the whole range
                // collection, so every selected range becomes an exclusion range.
                exMassParam.ExcludeMassRanges = plotEventArgs.Ranges;
                // ExcludeMasses is switched on so the new exclusion ranges are used.
                exMassParam.ExcludeMasses = true;

                CmdSetParameters cmd = new CmdSetParameters(this.m_AppManager, new IParameterSet[] { exMassParam });
                cmd.Description = e.Tool.ToolTipTextResolved;
                this.SendAsyncToAppLayer(cmd);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
		#endregion
		#region ToDeconvolutionRanges
        void CopyMassRangeToDeconvolutionMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                UIDisplayPlotContextMenuEventArgs plotEventArgs = (e.Tool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs as UIDisplayPlotContextMenuEventArgs;
                PSetDeconvolution deconvParam = m_AppManager[QualDAMethod.ParamKeyDeconvolution] as PSetDeconvolution;

                // limit deconv to range
                
                IUnitsConverter converter = plotEventArgs.DataItem.DataObj as IUnitsConverter;
                // The ranges are converted in place into the deconvolution m/z range's unit.
                converter.Convert(plotEventArgs.Ranges.DataUnit, deconvParam.MzRange.DataUnit, plotEventArgs.Ranges);
                // Only the range at index 0 is used, taken by position rather than by start value,
                // and the collection is expected to hold at least one range.
                deconvParam.MzRange = plotEventArgs.Ranges[0];
                // LimitMzRange is switched on so deconvolution is restricted to the copied range.
                deconvParam.LimitMzRange = true;

                CmdSetParameters cmd = new CmdSetParameters(this.m_AppManager, new IParameterSet[] { deconvParam });
                cmd.Description = e.Tool.ToolTipTextResolved;
                // The updated deconvolution parameters reach the application layer only through
                // this asynchronous CmdSetParameters.
                this.SendAsyncToAppLayer(cmd);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }
		#endregion		
		#endregion	
	}
}
