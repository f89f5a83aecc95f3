using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The UI control class that shows a view on a given Sequence and the UI necessary to control it.
    /// </summary>
    public class BaseSequenceHostControl : UserControl, IUIUpdateDisplay, IUISequenceDisplay
    {
        /// <summary>
        /// Trace logging switch
        /// </summary>
        static private TraceSwitch ts = new TraceSwitch("BaseSequenceHostControl", "Base Sequence Host Control");

        /// <summary>
        /// Dataitem containing the main information of this form
        /// </summary>
        protected IDataItem m_DataItem;
        /// <summary>
        /// The file name for the Append option
        /// </summary>
        protected DataView m_AppendFileName;
        /// <summary>
        /// A list of data items
        /// </summary>
        protected List<IDataItem> m_DataItem1 = new List<IDataItem>();
        /// <summary>
        /// A list of compound items
        /// </summary>
        protected List<IDataItem> m_CompoundList = new List<IDataItem>();
        /// <summary>
        /// The mode of defining the link. Is true for "intact mass defines link" mode
        /// </summary>
        protected Boolean m_defineLinkMode;

        /// <summary>
        /// The settings item for this form
        /// </summary>
        protected ISettingsEditorItem m_SettingsItem = null;

        /// <summary>
        /// The parameter sets used by in this form
        /// includes:
        ///     SequenceProfile
        ///     ModProfile
        /// </summary>
        protected PSetReferences[] m_PSets;
        /// <summary>
        /// The original sequence parameter set
        /// </summary>
        protected IPSetSequenceList m_OriginalParamSet;
        /// <summary>
        /// The current sequence parameter set
        /// </summary>
        protected IPSetSequenceList m_CurrentParamSet;
        /// <summary>
        /// The defining link for the current parameter set
        /// </summary>
        protected IPSetDefineLink m_CurrentParamSetDefineLink;
        /// <summary>
        /// The defining link for the original parameter set
        /// </summary>
        protected IPSetDefineLink m_OriginalParamSetDefineLink;
        /// <summary>
        /// The list of item types handled by this view
        /// For use with AddItem, UpdateItem and DeleteItem
        /// </summary>
        protected List<ItemType> m_myItemType = new List<ItemType>();

        /// <summary>
        /// The default constructor
        /// </summary>
        public BaseSequenceHostControl() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The key for the sequence of this form
        /// </summary>
        private string m_SequenceKey = String.Empty;

        /// <summary>
        /// The sequence that is the current one in this form
        /// </summary>
        public virtual String CurrentSequence
        {
            get { return m_SequenceKey; }
            // No check is made that a definition with this key exists. CurrentSequenceDefinition
            // returns null until one does.
            set { m_SequenceKey = value; }
        }

        /// <summary>
        /// Get the current sequenc definition for this form
        /// </summary>
        public virtual IParameterSet CurrentSequenceDefinition
        {
            get
            {
                // Each element is cast to PSetSequenceDefinition by the foreach, so a parameter
                // set holding any other element type throws InvalidCastException here. A null
                // m_CurrentParamSet throws NullReferenceException. The first definition whose
                // UsageKey matches CurrentSequence wins, so duplicate usage keys hide every later
                // one.
                foreach (PSetSequenceDefinition sequence in m_CurrentParamSet)
                {
                    // UsageKey is the receiver of Equals, so a definition with a null UsageKey
                    // throws here rather than being skipped. The match is ordinal and
                    // case-sensitive, so the key set through CurrentSequence must be spelled
                    // exactly as stored.
                    if (sequence.UsageKey.Equals(this.CurrentSequence))
                        return sequence;
                }
                // Null means no definition carries the current key, which callers must handle
                // before using the result.
                return null;
            }
        }

        /// <summary>
        /// The currently selected chain in the view
        /// </summary>
        private int m_CurrentChain;

        /// <summary>
        /// Get/Set the current chain for the current sequence
        /// </summary>
        public virtual int CurrentChain
        {
            get { return m_CurrentChain; }
            // No range check is made against the chains of the current sequence.
            set { m_CurrentChain = value; }
        }

        /// <summary>
        /// Return the data item that has the source for the current settings display
        /// </summary>
        public virtual IDataItem DialogSettingsDataItem
        {
            get
            {
                return m_DataItem;
            }
            set
            {
                // This writes the same field returned by DataItem and tested by HasData, so
                // setting the dialog source also changes what the view reports as its data.
                m_DataItem = value;
            }
        }

        /// <summary>
        /// Add a new data item into this view
        /// </summary>
        /// <param name="dataItem">the new dataitem to be added</param>
        /// <param name="initiatedHere">true if this view initiated the update false if it was instantiated elsewhere</param>
        public virtual void AddItem(IDataItem dataItem, bool initiatedHere)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Only item types listed in m_myItemType are shown. While that list is empty,
                // which it is until a derived class fills it, AddItem does nothing. A null
                // dataItem throws here and is traced and rethrown by the handler below.
                if (m_myItemType.Contains(dataItem.ItemType))
                {
                    DisplayDataItem(dataItem, DataAction.None);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                // A bare throw keeps the original stack trace, so the error is logged here and
                // still reaches the caller.
                throw;
            }
            finally
            {
                // The finish trace is written on both normal and exceptional exit, so start and
                // finish lines always pair in the log.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Event handler used to change highlighting in the sequence
        /// </summary>
        /// <param name="e">the highlight changes</param>
        public event UIUpdateHighlightEventHandler ChangeHighlightEvent;
        protected void OnChangeHighlightEvent(UIUpdateHighlightEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Handlers run on the calling thread before this method returns, so any state they
                // read must already be updated when the event is raised. The sender passed to
                // every handler is this control.
                EventHelper.FireEventSynchronously(
                        ChangeHighlightEvent
                        , new object[] { this, e }
                );
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Event handler for Marking items in the sequence
        /// </summary>
        /// <param name="e">the mark changes</param>    
        public event UIUpdateMarkEventHandler ChangeMarkEvent;
        protected void OnChangeMarkEvent(UIUpdateMarkEventArgs e)
        {
            EventHelper.FireEventSynchronously(ChangeMarkEvent
                    , new object[] { this, e }
            );
        }

        /// <summary>
        /// Event to delete an item in the sequence
        /// </summary>
        public event UIUpdateDeleteEventHandler DeleteEvent;
        protected void OnDeleteEvent(EventArgs e)
        {
            EventHelper.FireEventSynchronously(DeleteEvent
                    , new object[] { this, e }
            );
        }

        /// <summary>
        /// Event handler to signal that more than one item should be highlighted, can be used for matching.
        /// </summary>
        public event UIUpdateHighlightManyEventHandler ChangeHighlightManyEvent;
        protected void OnChangeHighlightManyEvent(UIUpdateHighlightManyEventArgs e)
        {
            EventHelper.FireEventSynchronously(ChangeHighlightManyEvent
                    , new object[] { this, e }
            );
        }

        /// <summary>
        /// Notification used to show the context menu when a user requests it
        /// </summary>
        public event UIUpdateContextMenuEventHandler ShowContextMenuEvent;
        protected void OnShowContextMenuEvent(UIDisplayContextMenuEventArgs e)
        {
            EventHelper.FireEventSynchronously(ShowContextMenuEvent
                    , new object[] { this, e }
            );
        }


        /// <summary>
        /// Event to change the selected sequence definition usage key when the user selects a button from the drop down 
        /// In the Header/Trailer case is triggered when the user clicks the move header button or move trailer button
        /// </summary>
        public event UISelectedSequenceDefintionChangedEventHandler ChangeSelectedSequenceDefintionEvent;
        protected void OnChangeSelectedSequenceDefintionEvent(UISelectedSequenceDefintionChangedEventArgs e)
        {
            EventHelper.FireEventSynchronously(ChangeSelectedSequenceDefintionEvent
                    , new object[] { this, e }
            );
        }

        /// <summary>
        /// Event to signal that a link dialog should be shown
        /// </summary>
        public event UIShowLinkDialogEventHandler ShowLinkDialogEvent;
        protected void OnShowLinkDialogEvent(UIShowLinkDialogEventArgs e)
        {
            EventHelper.FireEventSynchronously(ShowLinkDialogEvent
                    , new object[] { this, e }
            );
        }

        /// <summary>
        /// Event to request that the currently selected chain be higlighted
        /// </summary>
        public event UIUpdateHighlightPeaksEventHandler HighlightPeaksEvent;
        protected void OnHighlightPeaksEvent(UIDisplayHighlightPeaksEventArgs e)
        {
            EventHelper.FireEventSynchronously(HighlightPeaksEvent
                    , new object[] { this, e }
            );
        }

        /// <summary>
        /// Update an item in this view
        /// </summary>
        /// <param name="dataActionItem">the dataitem that is being updated</param>
        /// <param name="initiatedHere">true if this view initiated the update false if it was instantiated elsewhere</param>
        public virtual void UpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Filtering uses the type of the wrapped item, and the action carried by
                // dataActionItem is passed on unchanged.
                if (m_myItemType.Contains(dataActionItem.DataItem.ItemType))
                {
                    DisplayDataItem(dataActionItem.DataItem, dataActionItem.Action);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Change the display state for the dataitem; not supported by this view
        /// </summary>
        /// <param name="dataItem">item to be marked</param>
        /// <param name="initiatedHere">unused</param>
        public virtual void ChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
            // This always throws, so callers must not route display-state changes to this view
            // unless a derived class overrides it.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Change the highlight for an item into this view
        /// </summary>
        /// <param name="dataItem">the dataitem that is being updated</param>
        /// <param name="initiatedHere">true if this view initiated the update false if it was instantiated elsewhere</param>
        public virtual void ChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
            // Unlike AddItem, UpdateItem and DeleteItem, this skips the m_myItemType filter and
            // any tracing, so every item reaches DisplayDataItem with DataAction.Mark. Overrides
            // of DisplayDataItem must tolerate item types they do not handle.
            DisplayDataItem(dataItem, DataAction.Mark);
        }

        /// <summary>
        /// Delete an item from into this view
        /// </summary>
        /// <param name="dataItem">the dataitem that is being updated</param>
        public virtual void DeleteItem(IDataItem dataItem)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (m_myItemType.Contains(dataItem.ItemType))
                {
                    // Deletion goes through DisplayDataItem with DataAction.Delete, so derived
                    // classes handle removal in the same override as display.
                    DisplayDataItem(dataItem, DataAction.Delete);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Pause updates for this view
        /// </summary>
        public virtual void Pause()
        {
            // Every Pause must be matched by Resume. SuspendLayout calls are counted, and layout
            // stays suspended until the count returns to zero.
            SuspendLayout();
        }

        /// <summary>
        /// Reset the view by clearing its display
        /// </summary>
        public virtual void Reset() 
        {
            // In the base class ClearDisplay is empty, so Reset only clears something once a
            // derived class overrides it.
            ClearDisplay();
        }

        /// <summary>
        /// Restart paused updates
        /// </summary>
        public virtual void Resume()
        {
            // Passing true performs the layout that was deferred while paused.
            ResumeLayout(true);
        }

        /// <summary>
        /// Reorder the items in this view; does nothing in the base class
        /// </summary>
        /// <param name="items">the items in their new order</param>
        public virtual void Reorder(IDataItem[] items)
        {
        }

        /// <summary>
        /// Get the title of the property pages and dialogs that will be attached to this control.
        /// </summary>
        /// <returns>The title of the property/dialog pages that apply to this control.</returns>
        public virtual string GetTitle()
        {
            // With no settings item attached the title is an empty string, never null.
            if ( m_SettingsItem != null)
                return m_SettingsItem.DisplayName;
            else
                return String.Empty;
        }

        #region IUISequenceDisplay Members

        /// <summary>
        /// The file name for the Append option
        /// </summary>
        public virtual DataView AppendFileName
        {
            get
            {
                return m_AppendFileName;
            }
            set
            {
                m_AppendFileName = value;
            }
        }

        /// <summary>
        /// Determimes if this view has display data or not
        /// </summary>
        /// <returns>true if it has display data false otherwise.</returns>
        public virtual bool HasData()
        {
            // Only the main data item counts. Entries in CompoundList or DataItem1 alone still
            // report no data.
            return ( m_DataItem != null ) ;
        }

        /// <summary>
        /// Determimes if this view has highlighted information or not
        /// </summary>
        /// <returns>true if it has highlighted information false otherwise.</returns>
        public virtual bool HasHighlightedData()
        {
            // The base view never reports highlighted data. Derived views that highlight must
            // override this.
            return false;
        }

        /// <summary>
        /// Get the data item that belongs to this view
        /// </summary>
        public virtual IDataItem DataItem 
        {
            get
            {
                return m_DataItem;
            }
        }

        /// <summary>
        /// Get the data item for the list of all compounds that belong to this view
        /// </summary>
        public virtual List<IDataItem> CompoundList
        {
            get
            {
                // The live list is returned, not a copy, so changes made by callers are seen by
                // this view.
                return m_CompoundList;
            }
        }

        /// <summary>
        /// Get the helper data items that belong to this view
        /// </summary>
        public virtual List<IDataItem> DataItem1
        {
            get
            {
                // The live list is returned, not a copy, so changes made by callers are seen by
                // this view.
                return m_DataItem1;
            }
        }

        /// <summary>
        /// Get the status of the defines link mode
        /// </summary>
        public virtual bool DefineLinkMode
        {
            get
            {
                return m_defineLinkMode;
            }
            set
            {
                m_defineLinkMode = value;
            }
        }
        /// <summary>
        /// Verify the modification list is empty
        /// </summary>
        public virtual Boolean Modifications(BioAnnotationAction action)
        {
            // The base class reports false for every annotation check below, and SequenceEmpty
            // reports true. A view that does not override them therefore looks empty and
            // unannotated to callers.
            return false;
        }

        /// <summary>
        /// Verify the Links list is empty
        /// </summary>
        public virtual Boolean Links(BioAnnotationAction action)
        {
            return false;
        }

        /// <summary>
        /// Verify is any residues have been masked
        /// </summary>
        public virtual bool MassSubSequence()
        {
            return false;
        }

        /// <summary>
        /// Verify that the digest list at chain zero has more than one site
        /// </summary>
        public virtual Boolean Digest(BioAnnotationAction action)
        {
            return false;
        }

        /// <summary>
        /// Verify there are no additional chains
        /// </summary>
        public virtual Boolean Chains(BioAnnotationAction action)
        {
            return false;
        }

        /// <summary>
        /// Verify there are match rules
        /// </summary>
        public virtual Boolean MatchRules()
        {
            return false;
        }

        /// <summary>
        /// Verify there is a description on the sequence
        /// </summary>
        public virtual Boolean SequenceDescription()
        {
            return false;
        }

        /// <summary>
        /// Verify whether the sequence has an empty sequence
        /// </summary>
        /// <returns>true if the sequence is empty, false if it has residues</returns>
        public virtual Boolean SequenceEmpty()
        {
            // Defaults to empty so that a view without sequence handling is never treated as
            // holding residues.
            return true;
        }

        /// <summary>
        /// Flush all the user entered paramters
        /// </summary>
        public virtual void FlushUserData()
        {

        }

        /// <summary>
        /// Paste items from clipboard to view.
        /// </summary>
        public virtual void Paste()
        {
        }

        /// <summary>
        /// Remove items from the sequence view
        /// </summary>
        public virtual void Cut()
        {
        }

        /// <summary>
        /// Copy items from the sequence view
        /// </summary>
        public virtual void Copy()
        {
        }

        /// <summary>
        /// Print the items of this view; does nothing in the base class
        /// </summary>
        /// <param name="pset">Parameterset to format printout.</param>
        public virtual void Print(IParameterSet pset) {
        }

        #endregion
        /// <summary>
        /// Clear the contents of the display
        /// </summary>
        protected virtual void ClearDisplay()
        {
        }

        /// <summary>
        /// Display the contents of the datya item
        /// </summary>
        /// <param name="dataItem">Data items to be displayed</param>
        /// <param name="dataAction">Data action to be applied </param>
        protected virtual void DisplayDataItem(IDataItem dataItem, DataAction dataAction)
        {
        }

        /// <summary>
        /// Populate the UI with parameter information
        /// </summary>
        protected virtual void PopulateUIControl()
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on an explicit Dispose, not from the finalizer
            // path.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // The base Dispose always runs last so the control's own handle is released after its
            // components.
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseSequenceHostControl));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BaseSequenceHostControl";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
