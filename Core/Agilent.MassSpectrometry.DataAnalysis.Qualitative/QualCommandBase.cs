/*
 * Records what a qualitative-analysis command changed as action items and reverses those changes
 * on undo. Undo takes the consolidated actions and walks them backwards, routing each by its
 * runtime type to a data-item or app-item handler. Every handler writes its own changes into a
 * fresh undo collection, so the collection returned by Undo holds the steps that run the command
 * again. Data-item undo restores saved original state: internal flags, added or deleted nodes,
 * display preferences, results, peak lists, highlights, check marks and zoom ranges. After that
 * pass, save-needed flags on MS data items are restored once more so that they end up holding
 * their original values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	#region QualCommandBase
	[System.Reflection.Obfuscation]
	[System.Reflection.Obfuscation]
	public abstract partial class QualCommandBase : CommandBase, IQualCommand
	{
		#region Fields
		/// <summary>
		/// Starting value of the static halt flag below.
		/// </summary>
		private const bool DefaultHaltScriptOnException = true;

		public const string KeyHaltScriptOnException = "HaltScriptOnException";


		/// <summary>
		/// Takes its trace switch from QualAppApplicationLogicBase, so command tracing follows the
		/// same switch setting as that class.
		/// </summary>
		protected static TraceSwitch ts = Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualAppApplicationLogicBase.ts;

		/// <summary>
		/// Static, so one value is shared by every command instance; it starts at true.
		/// </summary>
		protected static bool s_HaltScriptOnException = DefaultHaltScriptOnException;

		protected AppManager m_AppManager;

		/// <summary>
		/// Used by undo to set save-needed flags, re-add deleted items and refresh descriptions, so
		/// it must be set before Undo runs.
		/// </summary>
		protected DataHierarchy m_DataHierarchy;

		protected System.Collections.Hashtable m_DataFilesTable;

		private QualInMemoryMethod m_QualInMemoryMethod;

		/// <summary>
		/// Stays null until GeneratedActions is first read.
		/// </summary>
		private ActionItemCollection m_actions = null;

		/// <summary>
		/// Changed only through SetExecutedAsynchronously.
		/// </summary>
		private bool m_executedAsynch = false;

		/// <summary>
		/// Starts at zero and is read through ExecutionTime.
		/// </summary>
		protected TimeSpan m_ExecutionTime = TimeSpan.Zero;

		/// <summary>
		/// The last message sent. If the message window is still up, then no need to send the same message again
		/// </summary>
		private string m_lastProgressMessage = null;
		/// <summary>
		/// The message to show if the user cancels this command.
		/// </summary>
		private string m_cancelProgressMessage = null;

		private static IComparer<ISpectralLibrarySearchHit> s_matchScoreComparer;

		protected Dictionary<Analysis, IPSetSequenceList> m_worklistSequences;
		protected Dictionary<Analysis, IPSetMatchingSource> m_worklistMatchingMasses;
		#endregion

		#region Execution
		internal System.TimeSpan ExecutionTime
		{
			get
			{
				return m_ExecutionTime;
			}
		}

		public bool ExecutedAsynchronously
		{
			get
			{
				return m_executedAsynch;
			}
		}

		/// <summary>
		/// Internal, so code outside the assembly can read ExecutedAsynchronously but cannot set
		/// it.
		/// </summary>
		internal void SetExecutedAsynchronously(bool flag)
		{
			m_executedAsynch = flag;
		}
		#endregion

		#region Actions
		public ActionItemCollection GeneratedActions
		{
			get
			{
				// Created on first use, passing the base class's m_enableUndo to the collection's
				// constructor.
				if (m_actions == null)
				{
					m_actions = new ActionItemCollection(m_enableUndo);
				}
				return m_actions;
			}
		}
		#endregion

		#region Type
		/// <summary>
		/// The command type
		/// </summary>
		public override CommandType Type
		{
			get
			{
				// Every command derived from this class reports PlugIn unless it overrides Type.
				return CommandType.PlugIn;
			}
		}
		#endregion

		#region Revertible Commands
		/// <summary>
		/// An action could either not work, or be undoable.
		/// </summary>
		public override bool Reversible
		{
			get
			{
				// Reversibility comes entirely from the actions the command has collected.
				return GeneratedActions.Reversible;
			}
		}

		/// <summary>
		/// Tells a command to undo its effect on the model
		/// </summary>
		public override object Undo()
		{
			// Callers are expected to check Reversible first; an irreversible collection makes
			// Undo throw instead of partly undoing.
			if (!GeneratedActions.Reversible)
			{
				// this should have been tested before, but this is just a safety net
				throw new Exception("Actions not reversible - GeneratedActions.ToString()");
			}

			// create the collection that will recreate running this command
			m_undoActions = new ActionItemCollection(true);

			// note: the consolidated actions will have removed duplicates, so there
			// should be only one of any action per data item for data actions, and only
			// one of any other type of action for other app actions (other than selection)
			List<ActionItem> actionsToUndo = GeneratedActions.ConsolidatedActions;

			UndoActionList(actionsToUndo);

			return m_undoActions;
		}

		/// <summary>
		/// Actually do the undoing of a list of action items.
		/// </summary>
		/// <param name="actionsToUndo">the actions list generate previously</param>
		protected void UndoActionList(List<ActionItem> actionsToUndo)
		{
			// undo is done in reverse order
			for (int i = actionsToUndo.Count - 1; i >= 0; i--)
			{
				// Reverse order undoes later changes before earlier ones; for example, if a node
				// was added and then its display changed, the display change is reverted before
				// the node is deleted.
				UndoActionItem(actionsToUndo[i], m_undoActions);
			}

			// some actions are dependent upon others, so need to run last
			// the changed save needed would have been set after changed display preferences
			for (int i = actionsToUndo.Count - 1; i >= 0; i--)
			{
				// Items that match here were already undone in the first pass and run again now,
				// so this second restore overrides any save-needed change the first pass caused.
				DataActionItem dataActionItem = actionsToUndo[i] as DataActionItem;
				if (dataActionItem != null &&
					dataActionItem.IsInternalAction &&
					dataActionItem.InternalAction == AppInternalDataAction.ChangedSaveNeededFlag &&
					dataActionItem.DataItem.ItemType == ItemType.MSData)
				{
					UndoActionItem(actionsToUndo[i], m_undoActions);
				}
			}
		}

		/// <summary>
		/// Dispatches on runtime type; a new action item class needs its own branch here, or
		/// undoing it throws.
		/// </summary>
		private void UndoActionItem(object actionItem, ActionItemCollection undoActions)
		{
			if (actionItem is DataActionItem)
			{
				UndoDataActionItem(actionItem as DataActionItem, undoActions);
			}
			else if (actionItem is QualAppActionItem)
			{
				UndoQualAppActionItem(actionItem as QualAppActionItem, undoActions);
			}
			else
			{
				throw new Exception("Unregonized action item type " + actionItem.GetType().ToString());
			}
		}

		#region Undo data action items
		private void UndoDataActionItem(DataActionItem dataActionItem, ActionItemCollection undoActions)
		{
			DataItem dataItem = dataActionItem.DataItem as DataItem;

			if (dataActionItem.IsInternalAction)
			{
				switch (dataActionItem.InternalAction)
				{
					case AppInternalDataAction.ChangedSaveNeededFlag:
						{
							// OriginalState holds the flag's earlier bool value.
							m_DataHierarchy.SetSaveNeeded(dataActionItem.DataItem as DataItem, (bool)dataActionItem.OriginalState, undoActions);
						}
						break;

					case AppInternalDataAction.ChangedSourceItemId:
						{
							dataItem.SetSourceItemId((int)dataActionItem.OriginalState, undoActions);
						}
						break;

					case AppInternalDataAction.ChangedSourceSubId:
						{
							dataItem.SetSourceSubId((int)dataActionItem.OriginalState, undoActions);
						}
						break;

					case AppInternalDataAction.ChangedFindCompoundResultsFlag:
						{
							dataItem.SetFindCompoundResult((bool)dataActionItem.OriginalState, undoActions);
						}
						break;

					case AppInternalDataAction.ChangedPeaksHighlightedFlag:
						{
							dataItem.SetPeaksHighlighted((bool)dataActionItem.OriginalState, undoActions);
						}
						break;

					case AppInternalDataAction.ChangedUserRequestedCheckMarkState:
						{
							bool checkedState = (bool)dataActionItem.OriginalState;
							dataItem.SetUserRequestedCheckMarkState(checkedState, undoActions);
						}
						break;

					case AppInternalDataAction.ChangedDataAccessStorageMode:
						{
							IAnalysis analysis = dataItem.DataObj as IAnalysis;
							
							// The earlier storage type is written straight back to the analysis's
							// data access.
							DesiredMSStorageType storageType = (DesiredMSStorageType)dataActionItem.OriginalState;
							analysis.DataAccess.DesiredMSStorageTypeToUse = storageType;
						}
						break;

					default:
						// An internal action with no case here stops the undo, and the exception
						// message names the action.
						throw new NotImplementedException(dataActionItem.InternalAction.ToString());
				}
			}
			else
			{
				switch (dataActionItem.Action)
				{
					case DataAction.Add:
						// Adding is undone by deleting the node, and the next case undoes a
						// deletion by adding the item back.
						DeleteNode(dataActionItem.DataItem as DataItem, undoActions, true);
						break;

					case DataAction.Delete:
						m_DataHierarchy.AddData(dataActionItem.DataItem as DataItem, true, undoActions);
						break;

					case DataAction.Changed_Confidence_Settings:
					// These four actions have nothing to restore and are skipped.
					case DataAction.Selected:
					case DataAction.Changed_BG_Subtraction:
					case DataAction.Changed_Peak_ComposIon_MatchSettings:
						break;

					case DataAction.CalculatedTic:
					case DataAction.ChangedXYZoomWindows:
					case DataAction.ChangedChromDisplayType:
					case DataAction.ChangedMSScanDisplayType:
					case DataAction.ChangedMSDisplayZoomState:
						// Each of these display actions saved a whole IDisplayPreferences object
						// as its original state, so one restore covers all of them.
						IDisplayPreferences originalDisplayPreferences = dataActionItem.OriginalState as IDisplayPreferences;
						dataItem.SetDisplayPreferences(originalDisplayPreferences, undoActions);
						break;

					case DataAction.ChangedDataObject:
						// Workflow items keep their current data object; only other item types get
						// the original back.
						if (dataItem.ItemType == ItemType.MSWorkFlow)
							break;

						dataItem.SetDataObj(dataActionItem.OriginalState, undoActions);
						break;

					case DataAction.Changed_SpectrumList:
					case DataAction.Changed_MzHistResults:
					case DataAction.Changed_ResultList:
					case DataAction.ChangedDelayTime:
					case DataAction.Changed_FormulaCalculatorResults:
					case DataAction.Changed_FormulaCalculatorSettings:
					case DataAction.Changed_FormulaCalculatorCompatiblityMode:
					case DataAction.Changed_CpdDbSearchSettings:
					case DataAction.Changed_CpdDbSearchCpdsResults:
					case DataAction.Changed_BioMatchSettings:
					case DataAction.Changed_BioMatchResults:
					case DataAction.Changed_SpectralLibSearchSettings:
					case DataAction.Changed_SpectralLibSearchResults:
					case DataAction.Removed_SpectralLibSearchLibHit:
					case DataAction.Changed_IBatchIdSettings:
					case DataAction.Changed_ICombinedIdSettings:
					case DataAction.Changed_ICombinedIdResults:
					case DataAction.Changed_MetaboliteIdentification:
					case DataAction.Changed_Frag_All_Ions_Settings:
					case DataAction.Changed_Frag_All_Ions_Results:
						{
							// Opens an update entry for the same action and item in undoActions,
							// closed after the restore, so the whole restore counts as one
							// recorded change.
							DataActionItem resultsUpdateItem = undoActions.StartDataItemUpdate(dataActionItem.Action, dataItem);
							// For compounds, OriginalState is usually a single saved result, which
							// is put back into the compound's ResultList under the matching result
							// interface type.
							if (dataItem.ItemType == ItemType.Compound)
							{
								ICompound compound = dataItem.DataObj as ICompound;
								switch (dataActionItem.Action)
								{
									case DataAction.ChangedDelayTime:
										((IDelayTimeContainer)compound).AdjustToDelay((double)dataActionItem.OriginalState);
										break;

									case DataAction.Changed_FormulaCalculatorResults:
									case DataAction.Changed_FormulaCalculatorSettings:
									case DataAction.Changed_FormulaCalculatorCompatiblityMode:
										IFormulaCalculatorResults formulaResults = dataActionItem.OriginalState as IFormulaCalculatorResults;
										FXDataOriginalState.RestoreOriginalResult(compound.ResultList, typeof(IFormulaCalculatorResults), formulaResults);
										break;

									case DataAction.Changed_Frag_All_Ions_Results:
										IFragAllIonsResultList allIonsResults = dataActionItem.OriginalState as IFragAllIonsResultList;
										FXDataOriginalState.RestoreOriginalResult(compound.ResultList, typeof(IFragAllIonsResultList), allIonsResults);
										// After the all-ions results are restored, the compound is
										// updated from them and its fragment details are brought
										// in line with the restored fragment ions.
										FindCpdsByFormula.UpdateCpdWithAllIonsResults(compound, allIonsResults);
										IFragmentIonInfo[] fragmentIons = allIonsResults.ToArray<IFragmentIonInfo>();
										FindCpdsByFormula.MakeCpdFragDetailsConsistent(fragmentIons, compound);
										break;

									case DataAction.Changed_CpdDbSearchSettings:
									case DataAction.Changed_CpdDbSearchCpdsResults:
										FXDataOriginalState.RestoreOriginalResult(compound.ResultList, typeof(ICpdDbSearchResults), dataActionItem.OriginalState as IResult);
										break;

									case DataAction.Changed_BioMatchSettings:
									case DataAction.Changed_BioMatchResults:
										FXDataOriginalState.RestoreOriginalResult(compound.ResultList, typeof(IBioMatchResultList), dataActionItem.OriginalState as IResult);
										break;

									case DataAction.Changed_SpectralLibSearchSettings:
									case DataAction.Changed_SpectralLibSearchResults:
									case DataAction.Removed_SpectralLibSearchLibHit:
										FXDataOriginalState.RestoreOriginalResult(compound.ResultList, typeof(ISpectralLibrarySearchResult), dataActionItem.OriginalState as IResult);
										break;

									case DataAction.Changed_MetaboliteIdentification:
										FXDataOriginalState.RestoreOriginalResult(compound.ResultList, typeof(IManualIdResultPlus), dataActionItem.OriginalState as IResult);
										break;

									case DataAction.Changed_IBatchIdSettings:
									case DataAction.Changed_ICombinedIdSettings:
									case DataAction.Changed_ICombinedIdResults:
										FXDataOriginalState.RestoreOriginalResult(compound.ResultList, typeof(ICombinedIDResultsPlus), dataActionItem.OriginalState as IResult);
										break;

									case DataAction.Changed_ResultList:
										IResultList originalResultList = dataActionItem.OriginalState as IResultList;
										// A result-list change saved the whole list, so the list
										// is replaced rather than one result within it.
										compound.ResultList = originalResultList;
										break;

									default:
										// An action from the outer case list with no compound
										// branch, such as Changed_SpectrumList, ends the undo
										// here.
										throw new Exception("Invalid action for compound");
								}
								// Derived compound values are refreshed from the restored results,
								// and the compound's label (its name) with them.
								compound.UpdateFromResults();
								// Passing undoActions records the description change as well.
								m_DataHierarchy.RefreshDescription(dataItem, undoActions);
							}
							else if (dataActionItem.Action == DataAction.Changed_ResultList ||
								dataActionItem.Action == DataAction.Changed_MetaboliteIdentification)
							{
								if (dataItem.ItemType == ItemType.Spectrum)
								{
									ISpectrum spectrum = dataItem.InnerDataObject as ISpectrum;
									switch (dataActionItem.Action)
									{
										case DataAction.Changed_ResultList:
											FXDataOriginalState spectrumOriginalState = dataActionItem.OriginalState as FXDataOriginalState;
											spectrumOriginalState.RestoreOriginalState(dataItem.DataObj as IFXData);
											break;

										case DataAction.Changed_MetaboliteIdentification:
											FXDataOriginalState.RestoreOriginalResult(((IFXData)spectrum).ResultList, typeof(IManualIdResultPlus), dataActionItem.OriginalState as IResult);
											break;

										default:
											throw new Exception("Invalid action for spectrum");
									}
								}
							}
							else
							{
								// Every other item type saved an FXDataOriginalState snapshot,
								// which is applied back onto its data object.
								FXDataOriginalState originalState = dataActionItem.OriginalState as FXDataOriginalState;
								originalState.RestoreOriginalState(dataItem.DataObj as IFXData);
							}
							undoActions.EndDataItemUpdate(resultsUpdateItem);
						}
						break;

					case DataAction.ChangedLineDefinition:
						dataItem.SetDisplayColor(dataActionItem.OriginalState as ILineDefinition, undoActions);
						break;

					case DataAction.HighlightedMSScan:
						bool highlightState = (bool)dataActionItem.OriginalState;
						// The saved bool is the scan's earlier highlight state.
						SetHighlightState(dataActionItem.DataItem as DataItem, highlightState, undoActions);
						break;

					case DataAction.HighlightedPeaks:
						IFXData peakContainer = dataItem.DataObj as IFXData;
						// Items whose data object is not IFXData are skipped and leave nothing in
						// undoActions.
						if (peakContainer != null)
						{
							List<int> peakIndices = dataActionItem.OriginalState as List<int>;
							DataActionItem startDataItemUpdate = undoActions.StartDataItemUpdate(dataActionItem.Action, dataItem);
							IItemHighlighting highlighting = peakContainer.PeakList as IItemHighlighting;
							// OriginalState is the list of peak indices that were highlighted;
							// only those end up highlighted, for example [2, 5] leaves peaks 2 and
							// 5 highlighted and no others.
							highlighting.HighlightOnlyItems(peakIndices);
							undoActions.EndDataItemUpdate(startDataItemUpdate);
						}
						break;

					case DataAction.Changed_ChromPeakDetectionParameters:
					case DataAction.Changed_MSPeakDetectionParameters:
					case DataAction.Changed_PeakList:
						dataItem = dataActionItem.DataItem as DataItem;
						// Both peak-detection parameter changes and peak-list changes are undone
						// by putting back the earlier peak list.
						DataActionItem updateActionItem = undoActions.StartDataItemUpdate(dataActionItem.Action, dataItem);
						IFXData data = dataItem.DataObj as IFXData;
						// If the data object is not IFXData, the peak list is left alone but the
						// update entry is still opened and closed.
						if (data != null)
							data.PeakList = dataActionItem.OriginalState as IPeakList;
						undoActions.EndDataItemUpdate(updateActionItem);
						break;

					case DataAction.CheckMarked:
						// The item is found again by its ItemID, and its earlier CheckMarkStatus
						// is restored.
						CheckMarkDataItem(dataActionItem.DataItem.ItemID, (CheckMarkStatus)dataActionItem.OriginalState, undoActions);
						break;

					case DataAction.ChangedFXDataChildAnchoredFlag:
						dataItem.SetAnchoredFlag((bool)dataActionItem.OriginalState, undoActions);
						break;

					case DataAction.ChangedChildXWindow:
					case DataAction.ChangedXWindow:
						// Only the X range is passed, with the X flag true and the Y flag false;
						// the Y-window case below mirrors this for Y.
						dataItem.SetXYZoomRanges(dataActionItem.OriginalState as IRange, null, true, false, undoActions);
						break;

					case DataAction.ChangedChildYWindow:
					case DataAction.ChangedYWindow:
						dataItem.SetXYZoomRanges(null, dataActionItem.OriginalState as IRange, false, true, undoActions);
						break;

					default:
						// Any data action without a case here stops the undo, and the exception
						// message names the action.
						throw new NotImplementedException(dataActionItem.Action.ToString());

				}
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
