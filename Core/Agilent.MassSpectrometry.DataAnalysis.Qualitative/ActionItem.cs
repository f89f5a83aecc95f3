/*
 * Records the changes one command makes to the application as action items, and keeps both a
 * consolidated list and a per-view filtered list of them. Each recorder method wraps its change in
 * a DataActionItem or a QualAppActionItem and passes it to AddActionItem. A DataActionItem is an
 * add, delete or update of a data item, or an app-internal data action. A QualAppActionItem is an
 * application-level change that carries new information and the prior state. AddActionItem clears
 * undo when a non-reversible item arrives, consolidates the item into m_consolidatedActions
 * (indexed by ItemID in m_itemIDIndex), and appends it to m_finalActions. SetDataViewFilter later
 * rebuilds m_finalActions for one DataView, and Count and ActionItem(index) read that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag = System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Derives from MarshalByRefObject, so a caller in another application domain works on this one
	/// instance through a proxy instead of a copy.
	/// </summary>
	public class ActionItemCollection : MarshalByRefObject, IActionItemCollection
	{
		/// <summary>
		/// Maps an ItemID to the positions of that item's DataActionItems in m_consolidatedActions.
		/// Positions shift when entries are removed, so DeleteAllActionItemsForItemID rebuilds the
		/// whole map afterwards.
		/// </summary>
		private Dictionary<int, List<int>> m_itemIDIndex = new Dictionary<int, List<int>>();

		/// <summary>
		/// Holds every added action in arrival order, redundant ones included, until
		/// SetDataViewFilter runs. After that it holds the filtered list for one view. Count,
		/// ActionItem and ToString read this list.
		/// </summary>
		private List<ActionItem> m_finalActions = new List<ActionItem>();

		private object m_tag;

		private List<IUserMessage> m_userMessages = new List<IUserMessage>();

		#region Property accessors
		/// <summary>
		/// Starts as the constructor's enableUndo and is cleared for good once a non-reversible
		/// item is added; nothing here sets it back to true.
		/// </summary>
		public bool Reversible
		{
			get
			{
				return m_enableUndo;
			}
		}

		/// <summary>
		/// AppendActions reads another collection's list through this property. The setter replaces
		/// the list without rebuilding m_itemIDIndex, so the indexed positions are then read
		/// against the new list.
		/// </summary>
		internal List<ActionItem> ConsolidatedActions
		{
			get
			{
				return m_consolidatedActions;
			}

			set
			{
				m_consolidatedActions = value;
			}
		}
		#endregion
		#region Ctors

		private bool m_enableUndo;

		#endregion

		private List<ActionItem> m_consolidatedActions = new List<ActionItem>();

		/// <summary>
		/// Together with m_filtered this caches the last SetDataViewFilter call. AddActionItem
		/// resets m_filtered, so any new action forces a rebuild even for the same view.
		/// </summary>
		private Agilent.MassSpectrometry.DataAnalysis.DataView m_currentViewFilter;

		private bool m_filtered;

		public ActionItemCollection(bool enableUndo)
		{
			m_enableUndo = enableUndo;
		}
		#region accessors
		public int Count
		{
			get
			{
				return m_finalActions.Count;
			}
		}
		#endregion
		/// <summary>
		/// Writes one line per entry of m_finalActions, or "null" for a null entry.
		/// SetDataViewFilter writes this to the trace when info tracing is on.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			for (int i = 0; i < m_finalActions.Count; i++)
			{
				if (m_finalActions[i] != null)
				{
					strBuilder.AppendLine(m_finalActions[i].ToString());
				}
				else
				{
					strBuilder.AppendLine("null");
				}
			}
			return strBuilder.ToString();
		}

		/// <summary>
		/// Every recorder goes through here. The item is appended to m_finalActions even when
		/// consolidation drops or cancels it, so the final list only matches the consolidated one
		/// after SetDataViewFilter rebuilds it.
		/// </summary>
		private void AddActionItem(ActionItem aItem)
		{
			// One non-reversible item, such as OpenedAnalysis or CloseAll, disables undo for the
			// whole collection.
			if (!aItem.IsReversibleAction)
			{
				m_enableUndo = false;
			}
			ConsolidateActionItem(aItem);
			m_finalActions.Add(aItem);
			m_filtered = false;
		}

		/// <summary>
		/// Returns true when an external action on a data item needs no new entry. That is the case
		/// when an entry for the same ItemID already holds the same action, or holds an Add or
		/// Delete of that item. For example, once an Add of item 5 is consolidated, any later
		/// action on item 5 other than Add or Delete is redundant. Add, Delete, internal actions
		/// and QualAppActionItems are never redundant.
		/// </summary>
		private bool IsRedundantAction(ActionItem actionItem)
		{
			if (!(actionItem is DataActionItem))
			{
				return false;
			}
			DataActionItem actionToCheck = actionItem as DataActionItem;
			if (actionToCheck.IsInternalAction)
			{
				return false;
			}
			//delete and add cannot be the base action types
			if (actionToCheck.Action == DataAction.Delete || actionToCheck.Action == DataAction.Add)
			{
				return false;
			}

			// No index entry means no earlier action on this item, so nothing can make the new one
			// redundant.
			if (!m_itemIDIndex.ContainsKey(actionToCheck.DataItem.ItemID))
			{
				return false;
			}

			bool actionAlreadyPresent = false;
			foreach (int index in m_itemIDIndex[actionToCheck.DataItem.ItemID])
			{
				// The stored positions point into m_consolidatedActions, so the index must be
				// current with that list when this runs.
				DataActionItem existingActionInCollection = m_consolidatedActions[index] as DataActionItem;
				if (existingActionInCollection == null)
				{
					continue;
				}

				if (!existingActionInCollection.IsInternalAction)
				{
					//if the current action is already present, we dont need to do it again
					//if the item was added or deleted, the action is redundant
					if (existingActionInCollection.Action == actionToCheck.Action ||
						existingActionInCollection.Action == DataAction.Add ||
						existingActionInCollection.Action == DataAction.Delete
						)
					{
						actionAlreadyPresent = true;
						break;
					}
				}
			}

			return actionAlreadyPresent;
		}

		/// <summary>
		/// Stores the item's position (Count - 1) under its ItemID. QualAppActionItems are stored
		/// but not indexed, while internal DataActionItems are indexed here even though
		/// RegenerateItemIDIndex leaves them out.
		/// </summary>
		private void AddConsolidatedActionItem(ActionItem aItem)
		{
			DataActionItem dataActionItem = aItem as DataActionItem;
			//have to add the new item before updating the index!!
			m_consolidatedActions.Add(aItem);
			if (dataActionItem == null)
			{
				return;
			}

			int itemID = dataActionItem.DataItem.ItemID;

			if (!m_itemIDIndex.ContainsKey(itemID))
			{
				m_itemIDIndex.Add(itemID, new List<int>());
			}
			m_itemIDIndex[itemID].Add(m_consolidatedActions.Count - 1);
		}

		/// <summary>
		/// Removes every indexed entry of the item from m_consolidatedActions and reports whether
		/// any of them was an external Add. The caller must make sure the key exists.
		/// </summary>
		private void DeleteAllActionItemsForItemID(int itemID, out bool addActionFound)
		{
			addActionFound = false;
			List<int> indices = m_itemIDIndex[itemID];

			if (indices.Count == 0)
			{
				return;
			}

			// Removing from the highest index down stops each RemoveAt from shifting positions
			// that are still to be removed; with positions [0, 2, 3] it removes 3, then 2, then 0.
			foreach (int index in indices.OrderByDescending(n => n))
			{
				DataActionItem action = m_consolidatedActions[index] as DataActionItem;
				if (action != null && !action.IsInternalAction && action.Action == DataAction.Add)
				{
					addActionFound = true;
				}
				m_consolidatedActions.RemoveAt(index);
			}
			// Every later position has moved, so the map is rebuilt from scratch instead of being
			// patched.
			RegenerateItemIDIndex();
		}

		/// <summary>
		/// Scans m_consolidatedActions from the start and indexes only external DataActionItems.
		/// </summary>
		private void RegenerateItemIDIndex()
		{
			m_itemIDIndex.Clear();
			for (int i = 0; i < m_consolidatedActions.Count; i++)
			{
				DataActionItem action = m_consolidatedActions[i] as DataActionItem;
				if (action == null || action.IsInternalAction)
				{
					continue;
				}
				int itemId = action.DataItem.ItemID;

				if (!m_itemIDIndex.ContainsKey(itemId))
				{
					m_itemIDIndex.Add(itemId, new List<int>());
				}
				m_itemIDIndex[itemId].Add(i);
			}
		}

		/// <summary>
		/// Keeps m_consolidatedActions minimal by dropping redundant updates and letting a Delete
		/// remove all earlier entries for its item. Example: with [Add #5, other #7, other #5], a
		/// Delete of #5 is appended, then all three #5 entries are removed. An Add was among them,
		/// so the Delete is not put back, leaving [other #7]. With [other #5] and then Delete #5,
		/// the result is [Delete #5].
		/// </summary>
		private void ConsolidateActionItem(ActionItem aItem)
		{
			//internal have been handled already. check if there is an action for the same data type?
			if (IsRedundantAction(aItem))
			{
				return;
			}

			//add the current action in to the collection
			AddConsolidatedActionItem(aItem);

			DataActionItem dataActionItem = aItem as DataActionItem;

			if (dataActionItem == null)
			{
				return;
			}

			if (dataActionItem.IsInternalAction)
			{
				return;
			}

			//deletion optimization is done only for delete actions
			DataAction action = dataActionItem.Action;
			// Only a Delete collapses earlier entries; an Add or update simply stays appended.
			if (action != DataAction.Delete)
			{
				return;
			}

			int itemID = dataActionItem.DataItem.ItemID;
			// AddConsolidatedActionItem has just indexed the Delete, so the key is present and the
			// Delete itself is among the entries removed next.
			if (!m_itemIDIndex.ContainsKey(itemID))
			{
				return;
			}
			bool addActionFound;
			DeleteAllActionItemsForItemID(itemID, out addActionFound);

			//if there is an add action for the same data type, remove that and the 
			//current delete action from the list
			if (!addActionFound)
			{
				// Re-appends the Delete at the end, where it is now the item's only entry.
				AddConsolidatedActionItem(aItem);
			}
		}

		/// <summary>
		/// Action Item of type AdjustedExctractionRanges get stored here
		/// </summary>
		/// <param name="adjustedRanges"></param>
		/// <param name="originalRanges"></param>
		internal void AdjustedExctarctionRanges(IAdjustedExctrationRanges adjustedRanges, RangeCollection originalRanges)
		{
			// The adjusted ranges are the new information and the original ranges are the state
			// kept for undo.
			QualAppActionItem actionItem = new QualAppActionItem(QualAppAction.AdjustedRange, (object) adjustedRanges, originalRanges);
			AddActionItem(actionItem);
		}

		/// <summary>
		/// A new data item has been added to a collection. Convert this into an action
		/// item and store it
		/// </summary>
		/// <param name="dataItem"></param>
		internal void DataItemAdded(DataItem dataItem)
		{
			// An Add is never redundant, so it is always consolidated; a later Delete of the same
			// item cancels both.
			DataActionItem actionItem = new DataActionItem(Agilent.MassSpectrometry.DataAnalysis.DataAction.Add, (IDataItem) dataItem, null);
			AddActionItem(actionItem);
		}

		/// <summary>
		/// An existing data item is attempted to be deleted. Create an action item of
		/// type delete and store it
		/// </summary>
		/// <param name="dataItem"></param>
		internal void DataItemDeleted(DataItem dataItem)
		{
			DataActionItem actionItem = new DataActionItem(Agilent.MassSpectrometry.DataAnalysis.DataAction.Delete, (IDataItem) dataItem, null);
			AddActionItem(actionItem);
		}

		/// <summary>
		/// Copies actions from one collection to another
		/// </summary>
		/// <param name="anotherCollection"></param>
		internal void AppendActions(ActionItemCollection anotherCollection)
		{
			// Replays the other collection's consolidated actions, not its final list. Each one is
			// consolidated again here, so it can cancel, or be made redundant by, this
			// collection's entries.
			for (int index = 0; index < anotherCollection.ConsolidatedActions.Count; index++)
			{
				AddActionItem(anotherCollection.ConsolidatedActions[index]);
			}
			// Messages are appended after all actions, in the other collection's order.
			UserMessages.AddRange(anotherCollection.UserMessages);
		}

		/// <summary>
		/// Handles action item generation when an existing DataItem is being updated
		/// </summary>
		/// <param name="dataItem"></param>
		internal DataActionItem StartDataItemUpdate(Agilent.MassSpectrometry.DataAnalysis.DataAction actionToBePerformed, DataItem dataItem)
		{
			// Builds the update item before the change is made, so original state is read from the
			// item as it still is. State is fetched only while undo is enabled and the action
			// would not be dropped as redundant; otherwise OriginalState stays null. The caller
			// applies the change and then passes the item to EndDataItemUpdate.
			object originalState = null;

			DataActionItem dataActionItem = new DataActionItem(actionToBePerformed, dataItem, originalState);

			//only if it is reversibleAction i store the state
			if (Reversible && !IsRedundantAction(dataActionItem))
			{
				originalState = QualCommandBase.GetOriginalStateForDataAction(actionToBePerformed, dataItem);
				dataActionItem.OriginalState = originalState;
			}

			return dataActionItem;
		}

		/// <summary>
		/// Handles action item generation when an existing DataItem is being updated
		/// </summary>
		/// <param name="dataItem"></param>
		internal DataActionItem StartDataItemUpdate(AppInternalDataAction actionToBePerformed, DataItem dataItem)
		{
			// IsRedundantAction returns false for internal actions, so here state is fetched
			// whenever undo is enabled.
			object originalState = null;

			DataActionItem dataActionItem = new DataActionItem(actionToBePerformed, dataItem, originalState);

			//only if it is reversibleAction i store the state
			if (Reversible && !IsRedundantAction(dataActionItem))
			{
				originalState =
					QualCommandBase.GetOriginalStateForAppInternalDataAction(actionToBePerformed, dataItem);
				dataActionItem.OriginalState = originalState;
			}

			return dataActionItem;
		}

		/// <summary>
		/// Consolidation runs again on add, so an action that has become redundant since
		/// StartDataItemUpdate is still dropped.
		/// </summary>
		internal void EndDataItemUpdate(DataActionItem updateAction)
		{
			AddActionItem(updateAction);
		}

		/// <summary>
		/// Adds the items in array order, which matters because a Delete removes earlier entries
		/// for its item.
		/// </summary>
		internal void EndDataItemUpdate(DataActionItem[] actionArray)
		{
			for (int index = 0; index < actionArray.Length; index++)
				EndDataItemUpdate(actionArray[index]);
		}

		internal void GenerateCloseAllAction()
		{
			// CloseAll is non-reversible, so recording it disables undo for the collection.
			AddActionItem(new QualAppActionItem(QualAppAction.CloseAll, null, null));
		}

		/// <summary>
		/// Each recorder below passes the new value or the affected object as additional
		/// information, and the value to restore, here the previous mode, as original state.
		/// </summary>
		internal void SwitchedAppMode(AppMode oldMode)
		{
			AddActionItem(new QualAppActionItem(QualAppAction.ToggledAppModeChanged, null, oldMode));
		}

		internal void SwitchedColorMode(AppColorMode oldMode)
		{
			AddActionItem(new QualAppActionItem(QualAppAction.ColorModeChanged, null, oldMode));
		}

		internal void ChangedChromNormalizationMode(NormalizationModes newMode, INormalizationInfo oldInfo)
		{
			AddActionItem(new QualAppActionItem(QualAppAction.ChromNormalizationModeChanged, newMode, oldInfo));
		}

		internal void ChangedSpectrumNormalizationMode(NormalizationModes newMode, INormalizationInfo oldInfo)
		{
			AddActionItem(new QualAppActionItem(QualAppAction.SpectrumNormalizationModeChanged, newMode, oldInfo));
		}

		internal void ChangedDeconSpectrumNormalizationMode(NormalizationModes newMode, INormalizationInfo oldInfo)
		{
			AddActionItem(new QualAppActionItem(QualAppAction.DeconSpectrumNormalizationModeChanged, newMode, oldInfo));
		}

		internal void ChangedMethodPSet(IParameterSet oldPset, IParameterSet newPset)
		{
			// The new parameter set is the additional information and the old one the original
			// state, the reverse of the argument order.
			AddActionItem(new QualAppActionItem(QualAppAction.ChangedMethodPSet, newPset, oldPset));
		}

		internal void ChangedNavigationMode(AppNavigationMode oldMode)
		{
			AddActionItem(new QualAppActionItem(QualAppAction.ToggledNavigationModeChanged, null, oldMode));
		}

		/// <summary>
		/// ClosedAnalysis, OpenedAnalysis, OpenedMethod and SavedMethod are both internal and
		/// non-reversible. They disable undo yet never appear in the filtered list.
		/// </summary>
		internal void ClosedAnalysis()
		{
			AddActionItem(new QualAppActionItem(QualAppAction.ClosedAnalysis, null, null));
		}

		internal void OpenedAnalysis()
		{
			AddActionItem(new QualAppActionItem(QualAppAction.OpenedAnalysis, null, null));
		}

		internal void OpenedMethod()
		{
			AddActionItem(new QualAppActionItem(QualAppAction.OpenedMethod, null, null));
		}

		internal void SavedMethod()
		{
			AddActionItem(new QualAppActionItem(QualAppAction.SavedMethod, null, null));
		}

		/// <summary>
		/// The analysis color, color cycle and view-id kinds recorded below are internal, so
		/// SetDataViewFilter leaves them out and AreAllActionsInternal counts them as internal.
		/// </summary>
		internal void ChangedAnalysisColorCycle(Analysis analysis, Agilent.MassSpectrometry.DataAnalysis.LineCycle oldCycle)
		{
			AddActionItem(new QualAppActionItem(QualAppAction.AnalysisColorCycleChanged, analysis, oldCycle));
		}

		internal void ChangedAnalysisViewIdAdded(Analysis analysis, int idAdded)
		{
			AddActionItem(new QualAppActionItem(QualAppAction.AnalysisViewIdAdded, analysis, idAdded));
		}

		internal void ChangedAnalysisViewIdRemoved(Analysis analysis, int idRemoved)
		{
			AddActionItem(new QualAppActionItem(QualAppAction.AnalysisViewIdRemoved, analysis, idRemoved));
		}

		internal void ChangedAnalysisColor(Analysis analysis, ILineDefinition oldColor)
		{
			AddActionItem(new QualAppActionItem(QualAppAction.AnalysisColorChanged, analysis, oldColor));
		}

		/// <summary>
		/// For any other action type this only writes a trace error, and the item is still recorded
		/// with that type.
		/// </summary>
		internal void SwitchedDataView(QualAppAction actionType, Agilent.MassSpectrometry.DataAnalysis.IDataItem[] dataItems, DataView originalMode)
		{
			if (actionType != QualAppAction.DataViewChanged && actionType != QualAppAction.DataViewReset)
			{
				System.Diagnostics.Trace.WriteLineIf(Ts.TraceError, "This function is currently valid only for switch view action items");
			}
			QualAppActionItem actionItem = new QualAppActionItem(actionType, dataItems, originalMode);
			AddActionItem(actionItem);
		}

		/// <summary>
		/// This is called when a application facade function is applied consistently on all the open analysis
		/// of the current analysis navigator. In that case this is the only action item that needs to be undone
		/// to revert this action consistently on all the current open analysis
		/// </summary>
		/// <returns>true, only if all the action items in the collection are internal
		/// actions</returns>
		internal bool AreAllActionsInternal()
		{
			// An empty collection also returns true, since the loop never runs.
			bool ret = true;
			foreach (ActionItem aItem in m_consolidatedActions)
			{
				if (!(aItem.IsInternalAction))
				{
					ret = false;
					break;
				}
			}
			return ret;
		}

		internal void AddUserMessage(IUserMessage message)
		{
			m_userMessages.Add(message);
		}

		public List<Agilent.MassSpectrometry.DataAnalysis.IUserMessage> UserMessages
		{
			get
			{
				return m_userMessages;
			}
		}

		/// <summary>
		/// Rebuilds m_finalActions from the consolidated list for one view. Internal actions are
		/// skipped. QualAppActionItems and data items that are not IDataViewDependent are always
		/// kept, and view-dependent items are kept only when visible in activeView. Visible Deletes
		/// are moved ahead of every other entry and keep their own order. Example: [other A, Delete
		/// B, QualApp X, Delete C], all visible, becomes [Delete B, Delete C, other A, QualApp X].
		/// </summary>
		public void SetDataViewFilter(Agilent.MassSpectrometry.DataAnalysis.DataView activeView)
		{
			// Skips the rebuild when this view was applied last and no action has been added
			// since.
			if (m_filtered && activeView == m_currentViewFilter)
			{
				return;
			}
			m_finalActions.Clear();
			// This count is used to track where the last delete action item was copied
			int deleteActionItems = 0;
			List<int> deletedIds = new List<int>();
			for (int i = 0; i < m_consolidatedActions.Count; i++)
			{
				if (m_consolidatedActions[i].IsInternalAction)
				{
					continue;
				}
				DataActionItem dataAction = m_consolidatedActions[i] as DataActionItem;
				if (dataAction == null)
				{
					m_finalActions.Add(m_consolidatedActions[i]);
				}
				else
				{
					IDataViewDependent filteredItem = dataAction.DataItem as IDataViewDependent;

					if (filteredItem is null)
					{
						m_finalActions.Add(dataAction);
						continue;
					}

					// A view-dependent item is read as a DataItem to reach ViewVisibility, which
					// is looked up by the view.
					DataItem isp = dataAction.DataItem as DataItem;

					if (isp.ViewVisibility[activeView])
					{
						//If we are removing items from a chromatogram or a spectrum, we need
						//to pull all the delete actions forward because sub-sets within the spectrum / chromatogram
						//are themselves similar to AddActions, but users don't see them that way
						if (dataAction.Action == DataAction.Delete)
						{
							// Inserting at deleteActionItems places each Delete after the earlier
							// Deletes but before everything else.
							m_finalActions.Insert(deleteActionItems, dataAction);
							deleteActionItems++;
							deletedIds.Add(isp.ItemID);
							continue;
						}
						m_finalActions.Add(dataAction);
					}
				}

			}

			m_filtered = true;
			m_currentViewFilter = activeView;

			if (Ts.TraceInfo)
			{
				System.Diagnostics.Trace.WriteLine(ToString());
			}

		}

		/// <summary>
		/// Reads the current final list, so what an index refers to changes after SetDataViewFilter
		/// or AddActionItem.
		/// </summary>
		public IActionItem ActionItem(int index)
		{
			return m_finalActions[index];
		}

		#region IActionItemCollection Members

		public object Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}


		#endregion
	}

	/// <summary>
	/// IsInternalAction decides whether SetDataViewFilter hides an item and how
	/// AreAllActionsInternal counts it. IsReversibleAction decides whether adding the item disables
	/// undo.
	/// </summary>
	public abstract class ActionItem : IActionItem
	{
		internal abstract bool IsInternalAction
		{
			get;
		}

		internal abstract bool IsReversibleAction
		{
			get;
		}

		protected ActionItem()
		{
		}
	}

	/// <summary>
	/// Records one change to a data item, either an external DataAction or an
	/// AppInternalDataAction. Only the field matching m_isInternalAction is set; the other keeps
	/// its default value.
	/// </summary>
	public class DataActionItem : ActionItem, IDataActionItem
	{
		private DataAction m_action;
		private AppInternalDataAction m_internalAction;
		private bool m_isInternalAction;
		private IDataItem m_IDataItem;
		/// <summary>
		/// Filled in by StartDataItemUpdate while undo is enabled and the action is not redundant;
		/// otherwise null.
		/// </summary>
		private object m_originalState;

		internal object OriginalState
		{
			get
			{
				return m_originalState;
			}
			set
			{
				m_originalState = value;
			}
		}

		internal override bool IsInternalAction
		{
			get
			{
				return m_isInternalAction;
			}
		}

		internal override bool IsReversibleAction
		{
			get
			{
				return !IsInternalAction || true;
			}
		}

		/// <summary>
		/// Reading this on an external item writes a trace error and returns the default value.
		/// </summary>
		internal AppInternalDataAction InternalAction
		{
			get
			{
				if (!IsInternalAction)
					Diag.Trace.WriteLineIf(Ts.TraceError, "External action treated as internal action");
				return m_internalAction;
			}
		}

		internal DataActionItem(DataAction action, IDataItem dataItem, object originalState)
		{
			m_action = action;
			m_IDataItem = dataItem;
			m_originalState = originalState;
			m_isInternalAction = false;
		}

		internal DataActionItem(AppInternalDataAction internalAction, IDataItem dataItem, object originalState)
		{
			m_internalAction = internalAction;
			m_IDataItem = dataItem;
			m_originalState = originalState;
			m_isInternalAction = true;
		}

		/// <summary>
		/// Reading this on an internal item writes a trace error and returns the default DataAction
		/// value.
		/// </summary>
		public DataAction Action
		{
			get
			{
				if (IsInternalAction)
				{
					Diag.Trace.WriteLineIf(Ts.TraceError, "Internal action treated as external action");
				}
				return m_action;
			}
		}

		public IDataItem DataItem
		{
			get
			{
				return m_IDataItem;
			}
		}

		/// <summary>
		/// Needs a non-null DataItem with DisplayPreferences, and calls ToString on the original
		/// state when there is one.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			if (IsInternalAction)
			{
				strBuilder.Append(m_internalAction.ToString());
			}
			else
			{
				strBuilder.Append(m_action.ToString());
			}
			strBuilder.Append(" : ");
			strBuilder.Append(m_IDataItem.ItemID);
			strBuilder.Append(" , ");
			strBuilder.Append(m_IDataItem.DisplayPreferences.Description);
			if (m_originalState != null)
			{
				strBuilder.Append(",Original State:");
				strBuilder.Append(m_originalState.ToString());
			}
			return strBuilder.ToString();
		}

	}

	/// <summary>
	/// Records an application-level change; its QualAppAction value alone decides whether it is
	/// internal and whether it is reversible.
	/// </summary>
	public class QualAppActionItem : ActionItem, IQualAppActionItem
	{
		private QualAppAction m_qualAppAction;
		private object m_additionalInformation;
		private object m_originalState;

		internal object OriginalState
		{
			get
			{
				return m_originalState;
			}
		}

		public object AdditionalInformation
		{
			get
			{
				return m_additionalInformation;
			}
		}

		internal QualAppActionItem(QualAppAction action, object additionalInformation, object originalState)
		{
			m_qualAppAction = action;
			m_additionalInformation = additionalInformation;
			m_originalState = originalState;
		}

		/// <summary>
		/// Closing everything, opening or closing an analysis, and opening or saving a method
		/// cannot be undone. Every other kind, including unlisted ones, counts as reversible.
		/// </summary>
		internal override bool IsReversibleAction
		{
			get
			{
				switch (m_qualAppAction)
				{
					case QualAppAction.CloseAll:
					case QualAppAction.OpenedAnalysis:
					case QualAppAction.ClosedAnalysis:
					case QualAppAction.OpenedMethod:
					case QualAppAction.SavedMethod:
						return false;
					case QualAppAction.DataViewReset:
					case QualAppAction.AdjustedRange:
					default:
						return true;
				}
			}
		}

		/// <summary>
		/// The listed view, range, mode, parameter-set and normalization kinds stay in the filtered
		/// list. The analysis color, cycle, view-id, open, close, method and navigation kinds, plus
		/// any unlisted kind, are internal.
		/// </summary>
		internal override bool IsInternalAction
		{
			get
			{
				switch (m_qualAppAction)
				{
					case QualAppAction.CloseAll:
					case QualAppAction.DataViewReset:
					case QualAppAction.DataViewChanged:
					case QualAppAction.AdjustedRange:
					case QualAppAction.ColorModeChanged:
					case QualAppAction.ToggledAppModeChanged:
					case QualAppAction.ChangedMethodPSet:
					case QualAppAction.ChromNormalizationModeChanged:
					case QualAppAction.SpectrumNormalizationModeChanged:
					case QualAppAction.DeconSpectrumNormalizationModeChanged:
						return false;
					case QualAppAction.AnalysisColorChanged:
					case QualAppAction.AnalysisColorCycleChanged:
					case QualAppAction.AnalysisViewIdAdded:
					case QualAppAction.AnalysisViewIdRemoved:
					case QualAppAction.ClosedAnalysis:
					case QualAppAction.OpenedAnalysis:
					case QualAppAction.OpenedMethod:
					case QualAppAction.SavedMethod:
					case QualAppAction.ToggledNavigationModeChanged:
					default:
						return true;
				}
			}
		}

		public QualAppAction Action
		{
			get
			{
				return m_qualAppAction;
			}
		}

		/// <summary>
		/// Returns the same object as AdditionalInformation.
		/// </summary>
		public object DataItem
		{
			get
			{
				return m_additionalInformation;
			}
		}

		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			strBuilder.Append(m_qualAppAction.ToString());
			strBuilder.Append(", AdditionalInfo : ");
			if (m_additionalInformation != null)
			{
				strBuilder.Append(m_additionalInformation);
			}
			else
			{
				strBuilder.Append("null ");
			}
			if (m_originalState != null)
			{
				strBuilder.Append(",Original State:");
				strBuilder.Append(m_originalState.ToString());
			}
			return strBuilder.ToString();
		}

		/// <summary>
		/// OpenAnalysisCpd raises an action of type AdjustedRange with a null value because
		/// the value is not known at the time of action generation. The value is set
		/// the moment that it is known
		/// </summary>
		/// <param name="additionalInformation"></param>
		internal void SetAdditionalInformation(object additionalInformation)
		{
			m_additionalInformation = additionalInformation;
		}
	}
}
