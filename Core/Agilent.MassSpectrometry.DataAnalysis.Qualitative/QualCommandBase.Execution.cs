/*
 * Runs a Qualitative Analysis command and supports reversing it. Do optionally frees memory, runs
 * the subclass's DoSpecialized, post-processes the generated actions and, for identification
 * commands, combines ID results; its finally block raises the completion event even when the
 * command fails. UndoQualAppActionItem reverses one application-level action by restoring its
 * OriginalState through setters that record the reverse steps into a supplied collection. Redo
 * replays m_undoActions last-to-first. The command shares a cancel indicator, its undo collection
 * and hierarchy references cached once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{

	/// <summary>
	/// QualCommandBase is a common base class for commands used by Qualitative Analysis Software.
	/// </summary>
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        #region Member Variables

        /// <summary>
        /// Set by CancelCommand and exposed through CancelCommandIndicator; setting the flag does
        /// not stop any work by itself.
        /// </summary>
        private CancelIndicator m_cancelIndicator = new CancelIndicator();
        private bool m_raiseEvents = true;
        /// <summary>
        /// Actions replayed by Redo; Redo throws unless this collection reports itself Reversible.
        /// </summary>
        private ActionItemCollection m_undoActions = new ActionItemCollection(true);
		private string m_description = String.Empty;

		protected bool m_enableUndo = true; //Scripts can disable Undo to reduce reported memory usage

		public readonly double RTWindowDelta = 0.002;

		#endregion

		#region Constructors

		/// <summary>
        /// Constructs the command.
        /// </summary>
		/// <param name="appManager">the app manager to use for this command.</param>
        protected QualCommandBase(AppManager appManager)
            : base(appManager)
        {
            // Assigned before Initialize runs, because Initialize reads every cached reference
            // from it.
            m_AppManager = appManager;
            Initialize();
        }

        /// <summary>
        /// One time initialization.
        /// </summary>
        private void Initialize()
        {
            //Cached references to singleton classes
			m_DataHierarchy = m_AppManager.DataHeirarchy;
            // Read once per command; the command keeps these references for its whole lifetime.
            m_DataFilesTable = m_AppManager.DataFilesTable;
            m_QualInMemoryMethod = m_AppManager.QualInMemoryMethod;
        }

        /// <summary>
        /// Runs once for the type, so the trace switch, the match-score comparer and the
        /// halt-on-exception setting are shared by every command; true is passed as the setting's
        /// fallback value.
        /// </summary>
        static QualCommandBase()
        {
            ts = new TraceSwitch("AppLogic", "Debugging");

            s_matchScoreComparer = new SpectralLibrarySearchHit.MatchScoreComparer();

			// Load configuration settings
			s_HaltScriptOnException = BaseUtilities.GetAppConfigSetting<bool>(KeyHaltScriptOnException, true);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Subclasses return true to make Do call ExecuteCombineAllIDResults after DoSpecialized.
        /// </summary>
        public virtual bool IsIdentificationCommand
        {
            get { return false; }
        }

        public CancelIndicator CancelCommandIndicator
        {
            get { return m_cancelIndicator; }
        }

        /// <summary>
        /// Besides raising the flag, remembers the last progress message shown at the moment of
        /// cancelling.
        /// </summary>
        internal virtual void CancelCommand()
        {
            m_cancelIndicator.Cancel = true;
			m_cancelProgressMessage = this.LastProgressMessage;
        }

        /// <summary>
        /// A result of zero or less makes Do skip MakeMemoryAvailable entirely.
        /// </summary>
        internal virtual int EstimatedMemoryRequiredInMB()
        {
            return 0; //Default implementation doesnt require memory
        }

        #endregion

        #region Public/Protected Methods

        /// <summary>Re-implements <see cref="CommandModel.Model.ICommand.Do()"/></summary>
        public override object Do()
        {
            // Captured before anything can throw, so the finally block also times failed runs.
            DateTime DoStart = DateTime.Now;
            // Makes resource lookups on this thread use the same culture as formatting.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);
            if (Ts.TraceInfo) { Trace.WriteLine("Executing : " + Description); }
            try
            {
                IManageMemory memm = m_AppManager;
                // This one flag controls both freeing memory before the run and converting items
                // to weak references after it.
                bool convertToWeakRef = memm.IsWeakReferencePreferred();
                if (convertToWeakRef)
                {
                    int estimatedMemoryRequiredInMB = this.EstimatedMemoryRequiredInMB();
                    // Only a positive estimate triggers it; with the default of 0 nothing is
                    // freed.
                    if (estimatedMemoryRequiredInMB > 0)
                    {
                        memm.MakeMemoryAvailable(estimatedMemoryRequiredInMB);
                    }
                }

                // Subclass work runs first; renormalization then works on whatever actions it
                // generated.
                DoSpecialized();
                ReNormalizeResultsIfNeeded(this.GeneratedActions);

                if (convertToWeakRef)
                {
                    // Deleted and hidden items referenced by this run's actions become weak
                    // references, only in the mode chosen above.
                    AppManager.ConvertDeletedAndHiddenDataItemsToWeakReference(this.GeneratedActions);
                }

                if (this.IsIdentificationCommand)
                {
                    ExecuteCombineAllIDResults();
                }

                return this.GeneratedActions;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(Ts.TraceError, Tm.Caught);
                Trace.WriteLineIf(Ts.TraceError, ex);
                Trace.WriteLineIf(Ts.TraceError, ex.StackTrace);

                // Application exceptions are handed to ActOnMSDAException and rethrown unchanged,
                // skipping the application log trace and the out-of-memory mapping below.
                if (ex is MSDAApplicationException) //Throw the Application exceptiosn as they are
                {
                    ActOnMSDAException(ex as MSDAApplicationException, this.GeneratedActions);
                    throw;
                }

                m_AppManager.TraceApplicationLog();

                // Out-of-memory is replaced by an application exception carrying a user message;
                // the original is kept only in the trace output above.
                if (ex is OutOfMemoryException)
                {
                    Trace.WriteLineIf(Ts.TraceError, "Mapping out of memeory error to nice message");
                    throw new MSDAApplicationException(new QualUserMessage(QualMessage.NotEnoughMemoryAvailable));
                }

                // Any other exception keeps its original type and stack.
                throw; //Preserve original exception and original callstack
            }
            finally
            {
                //Always raise Event so that we dont leave caches and command history in an inconsistent state
                RaiseEventWithGeneneratedActions();
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
                // Includes the time spent raising the event.
                m_ExecutionTime = (System.DateTime.Now - DoStart);
            }
        }

        /// <summary>
        /// Undoes a single application level action item, recording the reverse actions.
        /// </summary>
        private void UndoQualAppActionItem(QualAppActionItem actionItem, ActionItemCollection undoActions)
        {
            // Each supported case passes undoActions to a setter, so undoing also records the
            // steps that would redo it. Listed unsupported actions throw a plain Exception;
            // unlisted ones reach the default case.
            switch (actionItem.Action)
            {
                //Not actually implemented by any application logic

                case QualAppAction.CallScriptCommand:
                case QualAppAction.AddScriptElement:
                case QualAppAction.UpdateMethod: //Method is never actually set
                case QualAppAction.NormalizeFeaturesByPercentDisplayed: //Percent displayed cannot be undone
				case QualAppAction.SetDefaultVisibilityForAllData: //Not undoable
					throw new Exception("Cant undo " + actionItem.Action.ToString());
                // Both view changes are reversed by running CmdSwitchDataView back to the stored
                // view.
                case QualAppAction.ChangeSelectedData:
                case QualAppAction.ChangeActiveView:
                DataView originalView = (DataView)actionItem.OriginalState;
                    // Must be read before cmd.Do switches the view, or the recorded view would be
                    // the restored one.
                    DataView oldView = m_DataHierarchy.ActiveView;

                    CmdSwitchDataView cmd = new CmdSwitchDataView(m_AppManager, originalView);
                    ActionItemCollection actions = cmd.Do() as ActionItemCollection;
                    //This command will probably generate a single action item that
                    //We need to turn into appropriate action item
                    if (actions.Count > 0)
                    {
                        // Only the first consolidated action is used: its action type and data
                        // items are recorded together with the view active before the switch. If
                        // the command generated no actions, nothing is recorded.
                        QualAppActionItem aiToUndo = actions.ConsolidatedActions[0] as QualAppActionItem;
                        undoActions.SwitchedDataView(aiToUndo.Action, (IDataItem[])aiToUndo.AdditionalInformation, oldView);
                    }
                break;

                case QualAppAction.MarkPeaksToIntegrate:
                    AdjustedExctrationRanges originalAdjustedExtractionRanges = actionItem.AdditionalInformation as AdjustedExctrationRanges;
                    AdjustedExctrationRanges undoAdjustedExctrationRanges = new AdjustedExctrationRanges();
					// With the XIC List support its now possible to have an XIC with multiple Adjusted Extraction Ranges
					int[] xicIds = originalAdjustedExtractionRanges.GetItemIds();
                    // Every XIC id gets the same stored range collection; with ids 3 and 7, both
                    // are mapped to OriginalState.
                    for (int i = 0; i < xicIds.Length; i++) 
                    { 
                        undoAdjustedExctrationRanges.AddAdjustedRanges(xicIds[i], actionItem.OriginalState as RangeCollection); 
                    }
                    undoActions.AdjustedExctarctionRanges(undoAdjustedExctrationRanges, null);
                break;

                // Each setter here restores the saved value and records the change it makes into
                // undoActions.
                case QualAppAction.ChangeAppMode:
                    AppMode originalAppMode = (AppMode)actionItem.OriginalState;
                    m_AppManager.SetCurrentAppMode(originalAppMode, undoActions);
                break;

                case QualAppAction.ChangeParameters:
                    IParameterSet originalParameterSet = actionItem.OriginalState as IParameterSet;
                    m_AppManager.SetParameterSet(originalParameterSet, undoActions);
                break;

                case QualAppAction.ChangeAppColorMode:
                    AppColorMode originalMode = (AppColorMode)actionItem.OriginalState;
                    m_AppManager.SetAppColorMode(originalMode, undoActions);
                break;

                // Spectra use SpectrumItem with MS1; the two XIC cases both use XicItem and differ
                // only in SpecType (XIC or XICPeaks).
                case QualAppAction.ChangeNormalizationForSpectra:
                    m_AppManager.SetNormalizationMode(ItemType.SpectrumItem, 
                                                      actionItem.OriginalState as INormalizationInfo, 
                                                      undoActions,
                                                      SpecType.MS1);
                break;
                
                case QualAppAction.ChangeNormalizationForXIC:
                    m_AppManager.SetNormalizationMode(ItemType.XicItem, 
                                                      actionItem.OriginalState as INormalizationInfo, 
                                                      undoActions, 
                                                      SpecType.XIC);
                break;
                            
                case QualAppAction.ChangeNormalizationForXICPeaks:
                    m_AppManager.SetNormalizationMode(ItemType.XicItem, 
                                                      actionItem.OriginalState as INormalizationInfo, 
                                                      undoActions, 
                                                      SpecType.XICPeaks);
                break;
                
                case QualAppAction.ChangeNavigationMode:
                    AppNavigationMode originalNavigationMode = (AppNavigationMode)actionItem.OriginalState;
                    m_AppManager.SetNavigationMode(originalNavigationMode, undoActions);
                break;

                case QualAppAction.ChangeSpectraColorCycle:
                    // Analysis-level cases take the target Analysis from AdditionalInformation and
                    // the saved value from OriginalState.
                    LineCycle orignalCycle = actionItem.OriginalState as LineCycle;
                    Analysis analysis = actionItem.AdditionalInformation as Analysis;
                    analysis.SetColorCycle(orignalCycle, undoActions);
                break;

                // Adding a spectrum to the view is reversed by removing its id, and the next case
                // reverses a removal by adding it back.
                case QualAppAction.SpectraViewMultiple: 
                    int specId = (int)actionItem.OriginalState;
                    analysis = actionItem.AdditionalInformation as Analysis;
                    analysis.RemoveViewSpectrumId(specId, undoActions);
                break;
                
                case QualAppAction.SpectrumRemoveFromView:
                    specId = (int)actionItem.OriginalState;
                    analysis = actionItem.AdditionalInformation as Analysis;
                    analysis.AddViewSpectrumId(specId, undoActions);
                break;

                case QualAppAction.ChangeColor:
                    ILineDefinition oldLineDefinition = actionItem.OriginalState as ILineDefinition;
                    analysis = actionItem.AdditionalInformation as Analysis;
                    analysis.SetColor(oldLineDefinition, undoActions);
                break;
                
                // Unlisted actions throw NotImplementedException, distinct from the plain
                // Exception thrown for the listed non-undoable ones.
                default:
                    throw new NotImplementedException(actionItem.Action.ToString());
            }
        }
        /// <summary>Invokes the core functionality of the <see cref="IUndoable"/> command.
        /// See <see cref="IUndoable.Redo"/></summary>
        public override object Redo()
        {
            ActionItemCollection redoActions = new ActionItemCollection(false); //Not Obsolete         
            if (!m_undoActions.Reversible)
            {
                throw new Exception("Actions not reversible - GeneratedActions.ToString()");
            }
            List<ActionItem> items = m_undoActions.ConsolidatedActions;
            // Walks from last to first, so the most recently recorded undo action is applied
            // first; each step records its reverse into redoActions.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                UndoActionItem(items[i], redoActions);
            }
            return redoActions;
        }

		#endregion

        /// <summary>
        /// Gathers the distinct data items touched by this run's identification-related actions and
        /// combines their ID results. Internal actions are ignored. Compound and file items are
        /// added as they are; analysis items are replaced by their parent from the hierarchy. Other
        /// item types are dropped.
        /// </summary>
        protected void ExecuteCombineAllIDResults()
        {
            List<IDataItem> selectedDataItems = new List<IDataItem>();
            foreach (ActionItem ai in GeneratedActions.ConsolidatedActions)
            {
                DataActionItem dai = ai as DataActionItem;
                if (dai != null && !dai.IsInternalAction)
                {
                    if (dai.Action == DataAction.IdentificationAlgorithmSwitch || 
                        dai.Action == DataAction.IdentificationAlgorithmEdit ||
                        dai.Action == DataAction.IdentificationAlgorithmUpdate ||
                        dai.Action == DataAction.IdentificationAlgorithmCreate ||
                        dai.Action == DataAction.SpectrumProcess ||
                        dai.Action == DataAction.SpectrumAutoThresholdSettingsAdd ||
                        dai.Action == DataAction.MatchThresholdAdjusted ||
                        dai.Action == DataAction.SpectrumSpectralFilterSettingsAdd)
                    {
                        if (dai.DataItem.ItemType == ItemType.CompoundsItem ||
                            dai.DataItem.ItemType == ItemType.FileItem)
                        {
                            // Contains keeps each item once even when several actions touch it.
                            if (!selectedDataItems.Contains(dai.DataItem))
                            {
                                selectedDataItems.Add(dai.DataItem);
                            }
                        }

                        if (dai.DataItem.ItemType == ItemType.AnalysisItem)
                        {
                            // An analysis item stands for its parent, so an analysis and its
                            // parent touched in one run yield a single entry.
                            DataItem parentDataItem = (DataItem)m_DataHierarchy.GetDataItem(dai.DataItem.ParentID);
                            if (!selectedDataItems.Contains(parentDataItem))
                            {
                                selectedDataItems.Add(parentDataItem);
                            }
                        }
                    }
                }
            }

            // Called even when no item was collected; progress is reported on a 0 to 100 scale.
            CombineIDResultsForDataItems(selectedDataItems, 
                                         new LimitProgressTracker(m_AppManager, null, ProgressCategory.Completion, 0, 100));
        }
	}
}
