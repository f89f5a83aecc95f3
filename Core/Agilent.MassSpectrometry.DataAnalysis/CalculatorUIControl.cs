namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Data;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    ///		Defines a Calculator UI Control for Source Conditions.
    ///</summary>
    public class CalculatorUIControl : System.Windows.Forms.UserControl, IUITableDisplay, IUIToolDisplay
    {
        private IPsetStackAndResults m_OriginalStackPset = null;
        private IPsetStackAndResults m_CurrentStackPset = null;
        /// <summary>
        /// Kept index for index in step with m_CurrentStackPset. Every add and move is applied to
        /// both, and entry i here is handed to the inner controls as the OriginalPSet of entry i,
        /// so they show changes against the values last calculated.
        /// </summary>
        private IPsetStackAndResults m_ClonedCurrentStackPset = null;

        // derived controls will create an array that will have '0'th element always
        // set to innercontrol's psetref, that's right, the 0th element is deemed only for
        // this purpose. Remember derived controls will have more controls besides what it has been
        // inherited from their base class
        protected IParamControl[] m_CalcParamControl = null;
        private ICalculatorTable m_CalcResultsTable;
        private ICalculatorResults m_CalculatorResults;

        /// <summary>
        /// A pset shown in the inner controls but not yet on the stack. It joins the stack only in
        /// Calculate, and reloading the controls from the stack drops it.
        /// </summary>
        private IParameterSet m_CurrentNewEntryPset;
        private IParameterSet m_OriginalNewEntryPset;

        private event UIUpdateContextMenuEventHandler m_ShowContextMenuEvent;

        private static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("CalculatorUIControl", "CalculatorUIControl debugging");

        ///<summary>
        /// Constructor for CalculatorUIControl.
        ///</summary>
        public CalculatorUIControl()
        {
            InitializeComponent();

            // since derived class for this class have only have single Table object defined in
            // here and assigned so make a slot in this for strongly typed reference so that 
            // we can check for possible null value of the Table object.
            m_CalcResultsTable = calculatorTable1;
            // Context menu requests from the table are raised again through
            // IUIToolDisplay.ShowContextMenuEvent, with this control as sender.
            m_CalcResultsTable.ShowContextMenuEvent += new UIUpdateContextMenuEventHandler(CalcResultsTable_ShowContextMenuEvent);
        }

        #region IUITableDisplay Members
        /// <summary>
        /// All table members forward to calculatorTable1, the table created in InitializeComponent,
        /// so they work before any stack is assigned.
        /// </summary>
        ParameterSet[] IUITableDisplay.ParameterSets
        {
            get
            {
                return GetTableDisplay.ParameterSets;
            }
            set
            {
                GetTableDisplay.ParameterSets = value;
            }
        }
        bool IUITableDisplay.AutoFitHeaders
        {
            get
            {
                return GetTableDisplay.AutoFitHeaders;
            }
            set
            {
                GetTableDisplay.AutoFitHeaders = value;
            }
        }
        bool IUITableDisplay.AutoSizeColumns
        {
            get
            {
                return GetTableDisplay.AutoSizeColumns;
            }
            set
            {
                GetTableDisplay.AutoSizeColumns = value;
            }
        }
        bool IUITableDisplay.ShowHiddenItems
        {
            get
            {
                return GetTableDisplay.ShowHiddenItems;
            }
            set
            {
                GetTableDisplay.ShowHiddenItems = value;	
            }
        }
        [Browsable(false)]
        System.IO.MemoryStream IUITableDisplay.TableLayout
        {
            get
            {
                return GetTableDisplay.TableLayout;
            }
            set
            {
                GetTableDisplay.TableLayout = value;
            }
        }
        void IUITableDisplay.ColumnSortAscending(int level, string column)
        {
            GetTableDisplay.ColumnSortAscending(level, column);
        }
        void IUITableDisplay.ColumnSortDescending(int level, string columns)
        {
            GetTableDisplay.ColumnSortDescending(level, columns);
        }
        void IUITableDisplay.CopyColumnsToClipboard(int level, string[] columns, bool useNewlineSeparator)
        {
            GetTableDisplay.CopyColumnsToClipboard(level, columns, useNewlineSeparator);
        }
        void IUITableDisplay.CopySelectedToClipboard()
        {
            GetTableDisplay.CopySelectedToClipboard();
        }
        void IUITableDisplay.Export(IPSetReportCommand psetReportCommand)
        {
            GetTableDisplay.Export(psetReportCommand);
        }
        void IUITableDisplay.HideEmptyColumns()
        {
        }
        bool IUITableDisplay.HasEverHadData()
        {
            return GetTableDisplay.HasEverHadData();
        }
        void IUITableDisplay.HideColumnsByCategory(string category, bool isVisible)
        {
        }
        void IUITableDisplay.HideColumns(int level, string[] columns)
        {
            GetTableDisplay.HideColumns(level, columns);
        }
        void IUITableDisplay.Print(IPSetWindowReportOptions psetReportOptions, IPSetReportCommand psetReportCommand)
        {
            GetTableDisplay.Print(psetReportOptions, psetReportCommand);
        }
        void IUITableDisplay.ShowAllColumns(int level)
        {
            GetTableDisplay.ShowAllColumns(level);
        }
        void IUITableDisplay.ShowColumns(int level, string[] columns)
        {
            GetTableDisplay.ShowColumns(level, columns);
        }
        SortedTableColumns[] IUITableDisplay.SortedColumns()
        {
            return  GetTableDisplay.SortedColumns();
        }
        void IUITableDisplay.UnsortAllColumns(int level)
        {
            GetTableDisplay.UnsortAllColumns(level);
        }
        string[] IUITableDisplay.VisibleColumns()
        {
            return GetTableDisplay.VisibleColumns();
        }
        bool IUITableDisplay.AutoShowColumns
        {
            get { return GetTableDisplay.AutoShowColumns; }
            set { GetTableDisplay.AutoShowColumns = value; }
        }

        bool IUITableDisplay.ShowCheckMarkStatusColumn
        {
            get
            {
                return GetTableDisplay.ShowCheckMarkStatusColumn;
            }
            set
            {
                GetTableDisplay.ShowCheckMarkStatusColumn = value;
            }
        }

        bool IUITableDisplay.IsFilterApplied(int level)
        {
            return false;
        }

        void IUITableDisplay.ClearAllFilters(int level)
        {
        }
	

        #endregion
   
        #region IUIToolDisplay Members
		bool IUIToolDisplay.CalcAllowed
		{
			get
			{
				bool retValue = false;
				// Calculation is allowed only once a stack is assigned and holds at least one
				// entry.
				if (m_CurrentStackPset != null)
				{
					retValue = Convert.ToBoolean(m_CurrentStackPset.Count > 0, System.Globalization.CultureInfo.CurrentUICulture);
				}
				return retValue;
			}
		}

        PSetReferences[] IUIToolDisplay.ParameterSets
        {
            get
            {
                PSetReferences psetRef;
                psetRef.OriginalPSet = m_OriginalStackPset;
                psetRef.CurrentPSet = m_CurrentStackPset;

                PSetReferences[] array = { psetRef };
                return array;
            }
            set
            {
                // Only entries whose OriginalPSet is an IPsetStackAndResults are taken. If several
                // are, the last one wins, and each one reloads the inner controls from its stack.
                IPsetStackAndResults psetStackResult = null;
                foreach (PSetReferences psetRef in value)
                {
                    psetStackResult = psetRef.OriginalPSet as IPsetStackAndResults;
                    if (psetStackResult != null)
                    {
                        m_OriginalStackPset = psetRef.OriginalPSet as IPsetStackAndResults;
                        m_CurrentStackPset = psetRef.CurrentPSet as IPsetStackAndResults;

                        // since DSList supports a Clone call of its own but does not deep copy
                        // we have to resort to this method and make a personal copy of
                        // original stack pset reference
                        if (m_CurrentStackPset != null)
                        {
                            m_ClonedCurrentStackPset = m_CurrentStackPset.Clone();
                        }
                        else
                        {
                            m_ClonedCurrentStackPset = null;
                        }

                        // Passing nulls shows the most recent stack entry and drops any pending
                        // new entry.
                        UpdateUIControl(null, null);
                    }
                }
                // The control is enabled even when no entry qualified, which undoes Reset.
                this.Enabled = true;
            }
        }
        void IUIToolDisplay.Calculate()
        {
            Trace.WriteLineIf(ts.TraceInfo, TraceMessages.Start);
            try
            {

                // navigate throught list of input control and make sure we
                // have finished full validation if control is being validated
                foreach (IParamControl control in this.m_CalcParamControl)
                {
                    // Finish any validation still in progress, so values typed but not yet
                    // committed are in the pset read next.
                    control.ForceValidation();
                }

                IParameterSet current = null;
                IParameterSet original = null;

                // derived class will provide for this method's implementation
                GetPsetsFromInnerControl(out current, out original);

                // if current was returned as null then it's a complete failure on part of 
                // derived class since base class defines that inner control will be permanent
                // and will never ever be allowed to null out so assert it
                Debug.Assert(current != null);

                IParameterSet stackOriginalPset = null;
                // A hit means these settings are already on the stack. The entry is updated in
                // place and moved to the top instead of being added again.
                stackOriginalPset = GetMatchingPsetFromStack(current);
                if (stackOriginalPset != null)
                {
                    // derived class will provide for this method's implementation
                    if (original != null)
                    {
                        // The values go into the entry matching the original, while the entry
                        // moved to the top is the one matched from current. These are different
                        // entries when an edit made current match another stack entry.
                        UpdateMatchingPSetOnStack(original, current);
                    }
                    // bring this entry on top so it becomes the last entry
                    MovePsetOnTop(stackOriginalPset.UsageKey);
                }
                else
                {
                    // Two clones are stored. The stack entry and its baseline must be separate
                    // objects so edits to one never show in the other, and neither may be the
                    // object the inner controls edit.
                    stackOriginalPset = current.Clone() as IParameterSet;

                    // add a cloned reference into stack. we need clone so that we
                    // maintain a separate reference for comparing later.
                    AddPsetInStack(stackOriginalPset, stackOriginalPset.Clone() as IParameterSet);

                    // this is just housekeeping work done to maintain consistency
                    // in this uicontrol
                    m_CurrentNewEntryPset = null;
                    m_OriginalNewEntryPset = null;
                }

                // derived class will provide for this method's implementation
                // since we have no idea about the parameter type so delegate the calc
                // task to be implemented by the derived class
                IParameterSet currCalcPset = m_CurrentStackPset[m_CurrentStackPset.Count - 1];
                // After either branch the entry to calculate sits at the top, which is the last
                // index; with 4 entries that is index 3.
                m_CalculatorResults = Calculate(currCalcPset);

                // update clone's copy so that we can compare them in future also
                ((IParameter)m_ClonedCurrentStackPset[m_ClonedCurrentStackPset.Count - 1]).CopyFrom((IParameter)currCalcPset);

                // The baseline copy above must come first. This reload hands the inner controls
                // that baseline as OriginalPSet, so afterwards they show no pending change.
                UpdateUIControl(null, null);

                // update table result grid
                m_CalcResultsTable.Display(m_CalculatorResults);

                // The results are stored on the stack only after the table shows them.
                m_CurrentStackPset.Result = m_CalculatorResults;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, TraceMessages.Finish);
            }
        }

        event UIUpdateContextMenuEventHandler IUIToolDisplay.ShowContextMenuEvent
        {
            add
            {
                this.m_ShowContextMenuEvent += value;
            }
            remove
            {
                this.m_ShowContextMenuEvent -= value;
            }
        }

        #endregion

        #region Private Event Handlers of IUIToolDisplay
        private void CalcResultsTable_ShowContextMenuEvent(object sender, UIDisplayContextMenuEventArgs e)
        {
            OnShowContextMenuEvent(e);
        }
        #endregion Private Event Handlers of IUIToolDisplay

        /// <summary>
        /// Handlers run synchronously, with this control as sender and the table's arguments passed
        /// on unchanged.
        /// </summary>
        protected void OnShowContextMenuEvent(UIDisplayContextMenuEventArgs e)	
        { 
            EventHelper.FireEventSynchronously( 
                this.m_ShowContextMenuEvent,
                new object[] { this, e } ); 
        } 

        bool IUIToolDisplay.HasData()
        {
            bool retVal = false;
            // The null checks come first, so the row count of the first result table is read only
            // when both results and a stack exist. A result with zero rows counts as no data.
            if ((m_CalculatorResults != null) &&
                (m_CurrentStackPset != null) &&
                (m_CalculatorResults.DataSet.Tables[0].Rows.Count > 0) &&
                (m_CurrentStackPset.Count > 0))
            {
                retVal = true;
            }
            return retVal;
        }

        void IUIToolDisplay.Refresh()
        {
            // redisplay
            if (m_CalcResultsTable != null)
            {
                m_CalcResultsTable.Display(m_CalculatorResults);
            }

            // Every pset that may be displayed gets its precision updated: both stacks, the inner
            // controls' pair and the pending new entry pair.
            int i;
            // update precision for all psets
            for (i = 0; i < m_CurrentStackPset.Count; i++)
            {
                UpdatePsetPrecision(m_CurrentStackPset[i] as IConvertibleValueContainer);
            }

            // update clonends precision as well
            for (i = 0; i < m_ClonedCurrentStackPset.Count; i++)
            {
                UpdatePsetPrecision(m_ClonedCurrentStackPset[i] as IConvertibleValueContainer);
            }

            IParameterSet currPset = null;
            IParameterSet originalPset = null;
            GetPsetsFromInnerControl(out currPset, out originalPset);
            UpdatePsetPrecision(currPset as IConvertibleValueContainer);
            UpdatePsetPrecision(originalPset as IConvertibleValueContainer);
            UpdatePsetPrecision(m_CurrentNewEntryPset as IConvertibleValueContainer);
            UpdatePsetPrecision(m_OriginalNewEntryPset as IConvertibleValueContainer);

            // Reloading from the stack also drops a pending new entry, so afterwards the inner
            // controls show the most recent stack entry.
            UpdateUIControl(null, null);
        }


        // Since all the top most user control use this user control this
        // is where the code for making informed decision of toggling on/off of the
        // underlying uitable display (such as grid or caclgraph) is written at one place
        void IUIToolDisplay.Reset()
        {
            // Only the results are cleared. The stack keeps its entries, and assigning
            // ParameterSets enables the control again.
            if (m_CalcResultsTable != null)
            {
                m_CalculatorResults = null;
                m_CalcResultsTable.Display(m_CalculatorResults);
            }
            this.Enabled = false;
        }
        #region Sole Method Implementations Of this class
        public IParameterSet GetPsetFromStack(int orderIndex)
        {
            IParameterSet returnValue = null;
            // An index outside 0 to Count-1 gives null rather than an exception. Count-1 is the
            // most recently used entry.
            if ((orderIndex >= 0) &&
                (orderIndex < m_CurrentStackPset.Count))
            {
                returnValue = m_CurrentStackPset[orderIndex];
            }
            return returnValue;
        }
        public int Count
        {
            get
            {
                // Requires a stack to be assigned.
                return m_CurrentStackPset.Count;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// The base calculates nothing; a derived control must override this for the table to get
        /// results.
        /// </summary>
        protected virtual ICalculatorResults Calculate(IParameterSet parameters)
        {
            // not necessary to implement
            return null;
        }

        //---------------------------------------------------------------
        // if the derived class has multiple user controls with Parameter
        // sets then it is the responsibility of the derived class to implement
        // this method correctly by saving the input parameter and assigning them to
        // all the remaining inner user controls other than 0th index which has be initialized
        // by this class.
        //---------------------------------------------------------------
        protected virtual void AssignPsetReference(PSetReferences[] psetref)
        {
            // Every inner control gets the same references here. A derived control holding other
            // pset types overrides this.
            foreach (IParamControl control in m_CalcParamControl)
            {
                // all the derived classes should atleast assign 1st index to
                // all inner user controls
                control.ParameterSets = psetref;
            }
        }

        //---------------------------------------------------------------
        protected virtual IParameterSet GetMatchingPsetFromStack(IParameterSet matchedToPset)
        {
            // default implementation, derived class can create better one if need comes up
            IParameterSet retValue = null;

            // The first equal entry wins, searching from the oldest. Null means the settings are
            // not on the stack yet.
            for (int i = 0; i < m_CurrentStackPset.Count; i++)
            {
                if (((IParameter)m_CurrentStackPset[i]).Equals(matchedToPset))
                {
                    retValue = m_CurrentStackPset[i];
                    break;
                }
            }
            return retValue;
        }

        //---------------------------------------------------------------
        protected virtual void UpdateMatchingPSetOnStack(
                                    IParameterSet matchedToPset,
                                    IParameterSet updateWithPset)
        {
            // Only the stack entry is changed, in place. Its baseline in the cloned stack is left
            // as it was, and nothing is added when no entry is equal.
            for (int i = 0; i < m_CurrentStackPset.Count; i++)
            {
                if (((IParameter)m_CurrentStackPset[i]).Equals(matchedToPset))
                {
                    ((IParameter)m_CurrentStackPset[i]).CopyFrom((IParameter)updateWithPset);
                    break;
                }
            }
        }

        //---------------------------------------------------------------
        protected virtual void GetPsetsFromInnerControl(out IParameterSet current, out IParameterSet original)
        {
            current = null;
            original = null;
            // Only control 0 is read. Both outputs stay null when it holds an empty array.
            PSetReferences[] psetRef = m_CalcParamControl[0].ParameterSets;

            if (psetRef.Length > 0)
            {
                current = psetRef[0].CurrentPSet;
                original = psetRef[0].OriginalPSet;
            }
        }

        /// <summary>
        /// This procedure is called maily in if caller wants to update main UI with
        /// new inner control param pset.
        /// The primary use of this is method to be called from inner control's Replaced
        /// PSet event which collects a new pset for inner uicontrol. When that happens
        /// this method is called to update main ui control with
        /// this new pset.
        /// </summary>
        protected void UpdateUIControlWithPset(IParameterSet newInnerControlPset)
        {
            IParameterSet currPset = null;
            IParameterSet originalPset = null;
            if (newInnerControlPset != null)
            {
                // first loop & check if we have this already in stack
                bool found = false;
                // A known pset is moved to the top and shown from the stack, since currPset and
                // originalPset stay null below. A null argument also just shows the top.
                for (int i = 0; i < m_CurrentStackPset.Count; i++)
                {
                    if (((IParameter)m_CurrentStackPset[i]).Equals(newInnerControlPset))
                    {
                        MovePsetOnTop(i);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // An unknown pset is shown as a pending new entry without touching the stack.
                    // Its two clones keep the edited copy apart from the baseline.
                    m_CurrentNewEntryPset = newInnerControlPset.Clone() as IParameterSet;
                    m_OriginalNewEntryPset = newInnerControlPset.Clone() as IParameterSet;

                    currPset = m_CurrentNewEntryPset;
                    originalPset = m_OriginalNewEntryPset;
                }
            }
            UpdateUIControl(currPset, originalPset);
        }
        #endregion

        #region (NonPublic) Helper Methods
        private void UpdateUIControl(IParameterSet currPset, IParameterSet originalPset)
        {
            Trace.WriteLineIf(ts.TraceInfo, TraceMessages.Start);
            try
            {
                PSetReferences uiControlPsetRef;
                // The stack is used only when both arguments are null. A single non-null argument
                // is passed on as it is.
                if ((currPset == null) && (originalPset == null))
                {
                    // if there were no new entry then update this control from stack
                    // that has last modified entry
                    int stackCount = (m_CurrentStackPset != null) ? m_CurrentStackPset.Count : 0;
                    if (stackCount > 0)
                    {
                        // The inner controls edit a clone, so the stack entry changes only when
                        // values are written back through UpdateMatchingPSetOnStack. The baseline
                        // is passed itself, not cloned.
                        uiControlPsetRef.CurrentPSet = m_CurrentStackPset[stackCount - 1].Clone() as IParameterSet;
                        uiControlPsetRef.OriginalPSet = m_ClonedCurrentStackPset[stackCount - 1];
                    }
                    else
                    {
                        // An empty stack leaves the inner controls with null references.
                        Trace.WriteLineIf(ts.TraceInfo, "Empty stack detected");
                        uiControlPsetRef.CurrentPSet = null;
                        uiControlPsetRef.OriginalPSet = null;
                    }
                    m_CurrentNewEntryPset = null;
                    m_OriginalNewEntryPset = null;
                }
                else
                {
                    // update with incoming entrypset
                    uiControlPsetRef.CurrentPSet = currPset;
                    uiControlPsetRef.OriginalPSet = originalPset;
                }

                // call overriden method for derived class implementations
                AssignPsetReference(new PSetReferences[] { uiControlPsetRef });
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, TraceMessages.Finish);
            }
        }

        private IUITableDisplay GetTableDisplay
        {
            get
            {
                return calculatorTable1;
            }
        }
        /// <summary>
        /// Each stack gets exactly one entry, so both stay aligned by index. Callers pass separate
        /// objects for the two.
        /// </summary>
        private void AddPsetInStack(IParameterSet currpset, IParameterSet originalpset)
        {
            // since DSList supports a Clone call of its own but does not deep copy
            // we have to resort to this method
            m_CurrentStackPset.AddPset(currpset);
            m_ClonedCurrentStackPset.AddPset(originalpset);
        }
        private void MovePsetOnTop(int orderIndex)
        {
            // Both stacks move the same index, so entry i keeps its baseline at i.
            m_CurrentStackPset.MoveOnTop(orderIndex);
            m_ClonedCurrentStackPset.MoveOnTop(orderIndex);
        }
        private void MovePsetOnTop(string usagekey)
        {
            // The first entry whose usage key matches moves to the top. An unknown key moves
            // nothing.
            for (int i = 0; i < m_CurrentStackPset.Count; i++)
            {
                if (m_CurrentStackPset.GetUsageKeyForOrderIndex(i).Equals(usagekey))
                {
                    MovePsetOnTop(i);
                    break;
                }
            }
        }
        private void UpdatePsetPrecision(IConvertibleValueContainer convertValue)
        {
            // A null here also covers psets that do not implement IConvertibleValueContainer,
            // since callers pass the result of an as cast.
            if (convertValue != null) convertValue.UpdatePrecision();
        }

        #endregion (NonPublic) Helper Methods

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculatorUIControl));
            this.grpInputParamsAndResults = new System.Windows.Forms.GroupBox();
            this.panelUIControl = new System.Windows.Forms.Panel();
            this.calculatorTable1 = new Agilent.MassSpectrometry.DataAnalysis.CalculatorTable();
            this.grpInputParamsAndResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpInputParamsAndResults
            // 
            resources.ApplyResources(this.grpInputParamsAndResults, "grpInputParamsAndResults");
            this.grpInputParamsAndResults.Controls.Add(this.panelUIControl);
            this.grpInputParamsAndResults.Controls.Add(this.calculatorTable1);
            this.grpInputParamsAndResults.Name = "grpInputParamsAndResults";
            this.grpInputParamsAndResults.TabStop = false;

            // 
            // panelUIControl
            // 
            resources.ApplyResources(this.panelUIControl, "panelUIControl");
            this.panelUIControl.Name = "panelUIControl";
            // 
            // calculatorTable1
            // 
            resources.ApplyResources(this.calculatorTable1, "calculatorTable1");
            this.calculatorTable1.Name = "calculatorTable1";
            // 
            // CalculatorUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpInputParamsAndResults);
            this.Name = "CalculatorUIControl";
            this.grpInputParamsAndResults.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


        protected System.Windows.Forms.GroupBox grpInputParamsAndResults;
        /// <summary>
        /// Protected so derived controls can reapply their own resources to the table in their
        /// InitializeComponent.
        /// </summary>
        protected Agilent.MassSpectrometry.DataAnalysis.CalculatorTable calculatorTable1;
        protected System.Windows.Forms.Panel panelUIControl;
        private System.ComponentModel.IContainer components;
        #endregion
    }
}
