using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Diagnostics.CodeAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A generic component that provides a string array user interface for collecting multiple string values.
    /// </summary>
    public class ScriptSelectionControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// The switch name is the one used to turn tracing for this control on or off.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ScriptSelectionControl", "ScriptSelectionControl debugging");
        #region member variables
        /// <summary>
        /// Reference to the current Parameter Set associated with this control.
        /// </summary>
        private PSetScriptCollection m_CurrentParamSet = null;

        /// <summary>
        /// Reference to the original Parameter Set associated with this control.
        /// </summary>  
        private PSetScriptCollection m_OriginalParamSet = null;

        /// <summary>
        /// Display control for the error provider bit
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// <see cref="ParamControlPartialDataEventHandler"/>
        /// </summary>
        private ParamControlPartialDataEventHandler bc;

        /// <summary>
        /// Capturing last final selected item index
        /// </summary>
        private int m_LastSelectedIndex = -1;

        /// <summary>
        /// Details of the available Qual Scripts
        /// </summary>
        QualScriptDetails[] qualDetails;
        #endregion

        private System.Windows.Forms.ListBox m_ListBoxAllScripts;
        private System.Windows.Forms.ListBox m_ListBoxSelectedScripts;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button m_AddSelectedBtn;
        private System.Windows.Forms.Button m_RemoveSelectedBtn;
        private System.Windows.Forms.Button m_MoveUpBtn;
        private System.Windows.Forms.Button m_MoveDownBtn;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
      
        /// <summary>
        /// Default contructor
        /// </summary>
        public ScriptSelectionControl():base()
        {
            // The designer controls must exist before images, texts and handlers are attached to
            // them.
            InitializeComponent();

            Bitmap down = Resource1.downarrow;
            m_MoveDownBtn.Image = down;
            m_AddSelectedBtn.Image = down;

            Bitmap up = Resource1.uparrow;
            m_MoveUpBtn.Image = up;

            Bitmap remove = Resource1.DELETE;
            // The delete bitmap is made transparent before use; the arrow bitmaps are used as
            // loaded.
            remove.MakeTransparent();
            m_RemoveSelectedBtn.Image = remove;

            label1.Text = Resource1.ScriptSelectionControl_AvailableActions;
            label2.Text = Resource1.ScriptSelectionControl_ActionsToRun;
            AssociateControlsWithParamters();
  
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            // The array holds a single PSetReferences slot, filled by the ParameterSets setter.
            m_PSets = new PSetReferences[1];
            
            // The available-script details must be loaded before any parameter set is assigned,
            // because PopulateUIControl maps stored IDs to names through qualDetails. The handlers
            // are wired first, so selecting the first entry here already sets its description
            // tooltip.
            PopulateEntireAvailableScripts();
        }


        /// <summary>
        /// The user interface will perform any necessary validation on its own.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Indicates whether all of the parameter set members maintained by the control are value
        /// equal to each other.
        /// </summary>
        /// <returns>True, if all the parameter sets are value equal, false otherwise.</returns>
        /// <remarks>This is of most importance to flag based controls to determine the enabled/disabled
        /// state of the Accept/OK/Reset buttons in a dialog/screen.</remarks>
        public bool AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Not supported by this control; use the ParameterSets property instead.
        /// </summary>
        public IParameterSet CurrentParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Revert all parameter sets to an original set of default values.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI is repopulated, re-marked and revalidated only when the call returns true.
            // The change check runs before validation.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Returns the error message associated with any validation or parameter conversion
        /// errors.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Determines if all of the Current parameter sets within the user interface are valid.
        /// </summary>
        /// <returns>True if each of the current parameter sets are valid, false if one or more of the
        /// current parameter sets are invalid.</returns>
        /// <remarks>If false is returned, the ErrorMessage may be queried for more detailed information.</remarks>
        public bool IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Not supported by this control; use the ParameterSets property instead.
        /// </summary>
        public IParameterSet OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Revert all parameter sets to their last saved values.
        /// </summary>
        /// <remarks>Only the current parameter values should be modified, the last saved
        /// or original parameter sets should not be modified (in fact, this is how the control
        /// knows what the last saved values where).</remarks>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Only the current set is reverted; the original set stays as the reference for change
            // marking.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// The IParamControl manages PSetReferences, which hold onto the current and
        /// original parameter set for this parameter control.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                if (value != null)
                {
                    // Only the first entry whose original and current sets are both
                    // PSetScriptCollection is shown and kept; the loop stops there. If no entry
                    // matches, the fields keep whatever the last iteration assigned.
                    foreach (PSetReferences psw in value)
                    {
                        m_OriginalParamSet = psw.OriginalPSet as PSetScriptCollection;
                        if (m_OriginalParamSet != null)
                        {
                            m_CurrentParamSet = psw.CurrentPSet as PSetScriptCollection;
                            if (m_CurrentParamSet != null)
                            {
                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                break;
                            }
                        }
                    }

                    // Slot 0 is the only slot this control fills, and it mirrors the pair chosen
                    // above.
                    m_PSets[0].OriginalPSet = m_OriginalParamSet;
                    m_PSets[0].CurrentPSet = m_CurrentParamSet;
                }
            }
        }

        /// <summary>
        /// Sets wether to display icons if there there is an error with parameter conversions.
        /// </summary>
        /// <remarks>When Show Error Provider property is set to false then the parameter value will
        /// contain the invalid data but the parameter will be false.  The UI will not reflect the
        /// typed state of the Parameter. In the case of string values the parameter is returned as a string.</remarks>
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        /// <summary>
        /// An event an object can declare for when any part of its data has changed.
        /// </summary>
        /// <remarks>In this type of UI, each of the data elements are controls on a form.  For example,
        /// each radio button if more than one indicates a different value.  If one of the radio buttons
        /// is selected and checked it may be said that the associated value changed.  To disambiguate
        /// any association from the associated object to its UI we allow this event to be declared.</remarks>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add
            {
                ParamControlPartialDataEventHandler ParamControlPartialDataEventHandler_temp = bc;
                ParamControlPartialDataEventHandler ParamControlPartialDataEventHandler_original_value;
                // The handler field is swapped in only if no other thread changed it since it was
                // read; otherwise the loop retries with the newer value, so no concurrent
                // subscription is lost.
                do
                {
                    ParamControlPartialDataEventHandler_original_value = ParamControlPartialDataEventHandler_temp;
                    ParamControlPartialDataEventHandler ParamControlPartialDataEventHandler_value =
                        (ParamControlPartialDataEventHandler)Delegate.Combine(ParamControlPartialDataEventHandler_original_value,
                        value);
                    ParamControlPartialDataEventHandler_temp =
                        System.Threading.Interlocked.
                        CompareExchange<ParamControlPartialDataEventHandler>
                        (ref bc, ParamControlPartialDataEventHandler_value,
                        ParamControlPartialDataEventHandler_original_value);
                }
                while (ParamControlPartialDataEventHandler_temp !=
                    ParamControlPartialDataEventHandler_original_value);
            }

            remove
            {
                ParamControlPartialDataEventHandler ParamControlPartialDataEventHandler_temp = bc;
                ParamControlPartialDataEventHandler ParamControlPartialDataEventHandler_original_value;
                // This uses the same compare-and-retry loop as add, so a concurrent add or remove
                // is never overwritten.
                do
                {
                    ParamControlPartialDataEventHandler_original_value = ParamControlPartialDataEventHandler_temp;
                    ParamControlPartialDataEventHandler ParamControlPartialDataEventHandler_value =
                        (ParamControlPartialDataEventHandler)Delegate.Remove(ParamControlPartialDataEventHandler_original_value,
                        value);
                    ParamControlPartialDataEventHandler_temp =
                        System.Threading.Interlocked.
                        CompareExchange<ParamControlPartialDataEventHandler>
                        (ref bc, ParamControlPartialDataEventHandler_value,
                        ParamControlPartialDataEventHandler_original_value);
                }
                while (ParamControlPartialDataEventHandler_temp !=
                    ParamControlPartialDataEventHandler_original_value);
            }
        }

        /// <summary>
        /// Associate each of the UI with the respective parameters being edited.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            // The run list is tagged with the key of the parameter it edits.
            m_ListBoxSelectedScripts.Tag = PSetScriptCollection.KeyScripts;

            m_AddSelectedBtn.Click += new System.EventHandler(this.m_AddSelectedBtn_Click);
            m_RemoveSelectedBtn.Click += new System.EventHandler(this.m_RemoveSelectedBtn_Click);
            m_MoveDownBtn.Click += new System.EventHandler(this.m_MoveDownBtn_Click);
            m_MoveUpBtn.Click += new System.EventHandler(this.m_MoveUpBtn_Click);
            m_ListBoxSelectedScripts.SelectedIndexChanged += new EventHandler(m_ListBoxSelectedScripts_SelectedIndexChanged);
            m_ListBoxAllScripts.DoubleClick += new EventHandler(m_ListBoxAllScripts_DoubleClick);
            m_ListBoxSelectedScripts.DoubleClick += new EventHandler(m_ListBoxSelectedScripts_DoubleClick);
            m_ListBoxAllScripts.SelectedIndexChanged += new EventHandler(m_ListBoxAllScripts_SelectedIndexChanged);
        }

        /// <summary>
        /// Updates the user interface to match the specified parameter set.  This includes setting the state
        /// of the control, including any associated items such as error provider icons.
        /// </summary>
        /// <param name="paramSet">Parameter set reference whose state is to be reflected in the user interface</param>
        private void PopulateUIControl(PSetScriptCollection paramSet)
        {
            // With a null set the list keeps its current items; only the selection and buttons are
            // refreshed.
            if (paramSet != null)
            {
                ICoreList<string> selectedItems = paramSet.Scripts;
                m_ListBoxSelectedScripts.Items.Clear();

                foreach (string str in selectedItems)
                {
                    m_ListBoxSelectedScripts.Items.Add(GetDisplayNameForID(str));
                }
            }
            
            if (m_ListBoxSelectedScripts.Items.Count > 0)
            {
                // This restores the last user position if it still fits, else falls back to the
                // first item. For example, a last index of 3 with 2 items selects 0.
                if ((-1 == m_LastSelectedIndex) || (m_ListBoxSelectedScripts.Items.Count <= m_LastSelectedIndex))
                {
                    m_ListBoxSelectedScripts.SelectedIndex = 0;
                }
                else
                {
                    m_ListBoxSelectedScripts.SelectedIndex = m_LastSelectedIndex;
                }
            }

            SetStateOfUpDownBtns();
        }

        private void PopulateEntireAvailableScripts()
        {
            m_ListBoxAllScripts.Items.Clear();

            qualDetails = QualScriptStore.GetAvailableScripts();

            // Only scripts whose config tag applies are listed, but qualDetails keeps every
            // script. As a result, saved IDs of unlisted scripts still resolve to names.
            foreach (QualScriptDetails qualDetail in qualDetails)
            {
                if (AppFeatureConfig.Configuration.IsApplicable(qualDetail.ConfigTag))
                {
                    m_ListBoxAllScripts.Items.Add(qualDetail.DisplayName);
                }
            }
            if (m_ListBoxAllScripts.Items.Count > 0)
            {
                m_ListBoxAllScripts.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Validates/checks the current parameter set.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // This requires a current parameter set; callers reach it only after one has been
            // assigned.
            m_CurrentParamSet.Validate();
        }

        /// <summary>
        /// This function checks if the changes are made to current parameterset.
        /// </summary>
     
        private void CheckForChangesAndSetIcon()
        {
            // The current set is compared with the last saved set. An empty message removes the
            // change icon and clears the tooltip.
            if (!m_CurrentParamSet.Equals(m_OriginalParamSet))
            {
                string msg = Resource1.ScriptSelectionControl_ValueChanged;
                m_ChangeProvider.SetError(m_ListBoxSelectedScripts, msg);
                UIControlUtilities.SetToolTip(m_ToolTip, m_ListBoxSelectedScripts, msg);
            }
            else
            {
                m_ChangeProvider.SetError(m_ListBoxSelectedScripts, string.Empty);
                UIControlUtilities.SetToolTip(m_ToolTip, m_ListBoxSelectedScripts, "");
            }
        }
   
        #region UI Events
        /// <summary>
        /// Timer event fired when its time to hide icons previously shown on Set keyboard events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Timer_Tick(object sender, System.EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Clear all the icons shown on the control and its decendats.
        /// </summary>
        /// <param name="control"></param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Double-clicking an entry in the run list acts like the Remove button.
        /// </summary>
        private void m_ListBoxSelectedScripts_DoubleClick(object sender, EventArgs e)
        {
            m_RemoveSelectedBtn_Click(sender, e);
        }

        private void m_RemoveSelectedBtn_Click(object sender, System.EventArgs e)
        {
            int iSelectedIndex = m_ListBoxSelectedScripts.SelectedIndex;
            if (iSelectedIndex >= 0)
            {
                m_ListBoxSelectedScripts.Items.RemoveAt(iSelectedIndex);
            }

            // The same index is kept so the next item slides into the selection. If the last item
            // was removed, the new last one is selected instead. For example, removing index 2 of
            // 3 selects 1. With no selection the index stays -1.
            if (m_ListBoxSelectedScripts.Items.Count > iSelectedIndex)
            {
                m_ListBoxSelectedScripts.SelectedIndex = iSelectedIndex;
            }
            else if (m_ListBoxSelectedScripts.Items.Count > 0)
            {
                m_ListBoxSelectedScripts.SelectedIndex = iSelectedIndex - 1;
            }
            else
            {
                m_ListBoxSelectedScripts.SelectedIndex = -1;
            }

            // The position is recorded so that a later Reset or Default restores it.
            SetLastSelectedIndex();
            RefreshCollection();

            
        }

        /// <summary>
        /// Capturing last user selected item in the selected scripts list.
        /// </summary>
        private void SetLastSelectedIndex()
        {
            m_LastSelectedIndex = m_ListBoxSelectedScripts.SelectedIndex;
        }

        private void m_RemoveAllBtn_Click(object sender, System.EventArgs e)
        {
            m_ListBoxSelectedScripts.Items.Clear();
            RefreshCollection();
        }

        private void m_AddSelectedBtn_Click(object sender, System.EventArgs e)
        {
            int iSelectedIndex = m_ListBoxAllScripts.SelectedIndex;
            if (iSelectedIndex >= 0)
            {
                // The available list allows extended multi-selection, so every selected script is
                // appended in list order. A script already in the run list is added again.
                foreach (object script in m_ListBoxAllScripts.SelectedItems)
                {
                    m_ListBoxSelectedScripts.Items.Add(script);
                }

                // Only when nothing is selected in the run list does this pick its first item; an
                // existing selection is kept.
                SetSelectIndex();
                RefreshCollection();
            }
        }

        private void m_AddAllBtn_Click(object sender, System.EventArgs e)
        {
            foreach (string script in m_ListBoxAllScripts.Items)
            {
                m_ListBoxSelectedScripts.Items.Add(script);
            }
            SetSelectIndex();
            RefreshCollection();
        }

        private void m_MoveUpBtn_Click(object sender, System.EventArgs e)
        {
            int iCount = m_ListBoxSelectedScripts.Items.Count;
            if (iCount > 0)
            {
                int iSelIndex = m_ListBoxSelectedScripts.SelectedIndex;
                // The first item cannot move higher, so the list is left untouched.
                if (0 == iSelIndex)
                {
                    return;
                }

                // Items are display-name strings. The item is removed and reinserted one place
                // higher, then reselected so repeated clicks keep moving the same item.
                string script = m_ListBoxSelectedScripts.Items[iSelIndex] as string;
                m_ListBoxSelectedScripts.Items.RemoveAt(iSelIndex);
                m_ListBoxSelectedScripts.Items.Insert(iSelIndex - 1, script);
                m_ListBoxSelectedScripts.SelectedIndex = iSelIndex - 1;
                SetLastSelectedIndex();
            }

            RefreshCollection();
        }

        private void m_MoveDownBtn_Click(object sender, System.EventArgs e)
        {
            int iCount = m_ListBoxSelectedScripts.Items.Count;
            if (iCount > 0)
            {
                int iSelIndex = m_ListBoxSelectedScripts.SelectedIndex;
                // The last item cannot move lower, so the list is left untouched.
                if (iCount - 1 == iSelIndex)
                {
                    return;
                }

                // The item is reinserted one place lower and reselected, mirroring the Move Up
                // step.
                string script = m_ListBoxSelectedScripts.Items[iSelIndex] as string;
                m_ListBoxSelectedScripts.Items.RemoveAt(iSelIndex);
                m_ListBoxSelectedScripts.Items.Insert(iSelIndex + 1, script);
                m_ListBoxSelectedScripts.SelectedIndex = iSelIndex + 1;
                SetLastSelectedIndex();
            }

            RefreshCollection();
        }

        private void SetSelectIndex()
        {
            int iSelIndex = m_ListBoxSelectedScripts.SelectedIndex;

            if ((m_ListBoxSelectedScripts.Items.Count > 0) && (-1 == iSelIndex))
            {
                m_ListBoxSelectedScripts.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The run list stores script IDs in display order, so reordering in the list changes the
        /// run order. Each display name is mapped back to its ID here.
        /// </summary>
        private void RefreshCollection()
        {
            if (m_CurrentParamSet != null)
            {
                
                StringCollectionParameter collection = new StringCollectionParameter();
                foreach (string script in m_ListBoxSelectedScripts.Items)
                {
                    collection.Value.Add(GetScriptIDForName(script));
                }
                
                // The stored scripts are cleared before the rebuilt list is assigned, so no
                // earlier entries survive alongside the new ones.
                m_CurrentParamSet.Scripts.Clear();
                m_CurrentParamSet.Scripts = collection.Value;
            }

            CheckForChangesAndSetIcon();
            SetStateOfUpDownBtns();

        }

        private string GetScriptIDForName(string DisplayVal)
        {
            string ID = "";

            // The loop does not stop at a match, so if two scripts share a display name, the last
            // one wins. With no match, the initial value is returned.
            foreach (QualScriptDetails qualDetail in qualDetails)
            {
                if (qualDetail.DisplayName == DisplayVal)
                {
                    ID = qualDetail.ScriptID;
                }
            }

            return ID;
        }


        private string GetDisplayNameForID(string ScriptID)
        {
            string DisplayVal = "";

            // The same rule holds for ID lookups: the last match wins, and an unknown ID yields
            // the initial value as its display name.
            foreach (QualScriptDetails qualDetail in qualDetails)
            {
                if (qualDetail.ScriptID == ScriptID)
                {
                    DisplayVal = qualDetail.DisplayName;
                }
            }

            return DisplayVal;
        }

        /// <summary>
        /// Control state of Up & down arrow buttons.
        /// </summary>
        private void SetStateOfUpDownBtns()
        {
            // All buttons start enabled and are then disabled for the edges. For example, a single
            // selected item disables both Up and Down but keeps Remove.
            SetUseListButtonState(true);

            int index = m_ListBoxSelectedScripts.SelectedIndex;
            int scriptCount = m_ListBoxSelectedScripts.Items.Count;

            if (index == 0)
            {
                //When first item is selected
                m_MoveUpBtn.Enabled = false;

                //when only one item in the list
                if (1 == scriptCount)
                {
                m_MoveDownBtn.Enabled = false;
            }
            }
            else if (-1 == index)
            {
                //When items in the list and None is selected
                SetUseListButtonState(false);
                return;                    
            }
            else if ((m_ListBoxSelectedScripts.Items.Count - 1) == index)
            {
                m_MoveDownBtn.Enabled = false;
            }
        }

        private void SetUseListButtonState(bool bState)
        {
            m_MoveDownBtn.Enabled = bState;
            m_MoveUpBtn.Enabled = bState;
            m_RemoveSelectedBtn.Enabled = bState;
        }

        /// <summary>
        /// Control state of Up & down arrow buttons.
        /// </summary>
        private void m_ListBoxSelectedScripts_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetStateOfUpDownBtns();
        }

        private void m_ListBoxAllScripts_DoubleClick(object sender, EventArgs e)
        {
            // An empty available list adds nothing.
            if (m_ListBoxAllScripts.Items.Count > 0)
            {
                m_AddSelectedBtn_Click(sender, e);
            }
        }

        /// <summary>
        /// Set the Task description as tooltip
        /// </summary>
        private void m_ListBoxAllScripts_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = m_ListBoxAllScripts.SelectedIndex;

            // The tooltip is cleared first so a multi-selection never shows a stale description; a
            // description is shown only when exactly one script is selected.
            UIControlUtilities.SetToolTip(m_ToolTip, m_ListBoxAllScripts, "");

            if (index >= 0 && 1 == m_ListBoxAllScripts.SelectedItems.Count)
            {
                string Description = GetDescriptionForName(m_ListBoxAllScripts.Items[index].ToString());
                UIControlUtilities.SetToolTip(m_ToolTip, m_ListBoxAllScripts, Description);
            }
        }

        private string GetDescriptionForName(string DisplayVal)
        {
            string Description = "";

            foreach (QualScriptDetails qualDetail in qualDetails)
            {
                if (qualDetail.DisplayName == DisplayVal)
                {
                    Description = qualDetail.Description;
                }
            }

            return Description;
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer-created components are disposed here; the base class handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region CodeGen
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptSelectionControl));
            this.m_ListBoxAllScripts = new System.Windows.Forms.ListBox();
            this.m_ListBoxSelectedScripts = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_AddSelectedBtn = new System.Windows.Forms.Button();
            this.m_RemoveSelectedBtn = new System.Windows.Forms.Button();
            this.m_MoveUpBtn = new System.Windows.Forms.Button();
            this.m_MoveDownBtn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ListBoxAllScripts
            // 
            this.m_ListBoxAllScripts.FormattingEnabled = true;
            resources.ApplyResources(this.m_ListBoxAllScripts, "m_ListBoxAllScripts");
            this.m_ListBoxAllScripts.Name = "m_ListBoxAllScripts";
            this.m_ListBoxAllScripts.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // m_ListBoxSelectedScripts
            // 
            this.m_ListBoxSelectedScripts.FormattingEnabled = true;
            resources.ApplyResources(this.m_ListBoxSelectedScripts, "m_ListBoxSelectedScripts");
            this.m_WarningProvider.SetIconAlignment(this.m_ListBoxSelectedScripts, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_ListBoxSelectedScripts.IconAlignment"))));
            this.m_ErrorProvider.SetIconAlignment(this.m_ListBoxSelectedScripts, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_ListBoxSelectedScripts.IconAlignment1"))));
            this.m_ChangeProvider.SetIconAlignment(this.m_ListBoxSelectedScripts, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_ListBoxSelectedScripts.IconAlignment2"))));
            this.m_ListBoxSelectedScripts.Name = "m_ListBoxSelectedScripts";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_AddSelectedBtn
            // 
            this.m_AddSelectedBtn.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.m_AddSelectedBtn, "m_AddSelectedBtn");
            this.m_AddSelectedBtn.Name = "m_AddSelectedBtn";
            // 
            // m_RemoveSelectedBtn
            // 
            this.m_RemoveSelectedBtn.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.m_RemoveSelectedBtn, "m_RemoveSelectedBtn");
            this.m_RemoveSelectedBtn.Name = "m_RemoveSelectedBtn";
            // 
            // m_MoveUpBtn
            // 
            this.m_MoveUpBtn.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.m_MoveUpBtn, "m_MoveUpBtn");
            this.m_MoveUpBtn.Name = "m_MoveUpBtn";
            // 
            // m_MoveDownBtn
            // 
            this.m_MoveDownBtn.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.m_MoveDownBtn, "m_MoveDownBtn");
            this.m_MoveDownBtn.Name = "m_MoveDownBtn";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_RemoveSelectedBtn);
            this.groupBox1.Controls.Add(this.m_MoveDownBtn);
            this.groupBox1.Controls.Add(this.m_ListBoxAllScripts);
            this.groupBox1.Controls.Add(this.m_ListBoxSelectedScripts);
            this.groupBox1.Controls.Add(this.m_AddSelectedBtn);
            this.groupBox1.Controls.Add(this.m_MoveUpBtn);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // ScriptSelectionControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "ScriptSelectionControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
