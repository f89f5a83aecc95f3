using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class LineDefinitionControl : BaseUIParamControl, IParamControl
    {


  //============================private variables=============================================
        private bool m_ColorOnly = false;
        private ColorComboBox m_ComboColor;
        private PatternComboBox m_ComboPattern;
        private LineWeightComboBox m_ComboWeight;
        private LineDefinitionListBox m_ListDef;
        private PSetLineDefinitions m_OriginalPSet;
        private PSetLineDefinitions m_CurrentPSet;
        private int m_lastSelectedIndex = -1;
        private bool m_ShowErrorProviderIcons = true;//Hide\Show the error providers
        private static System.Diagnostics.TraceSwitch ts = new
            System.Diagnostics.TraceSwitch("LineDefinitionControl",
            "LineDefinitionControl debugging");

  //==================== Constructors... Destructors, etc. =======================================
        public LineDefinitionControl()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                InitializeComponent();
                Init();
                // The ParameterSets setter writes only slot 0, so this control holds one
                // original/current pair at a time.
                m_PSets = new PSetReferences[1];
                // Handlers are attached only after Init has created the combos and the list box;
                // subscribing any earlier would dereference null fields.
                m_ListDef.SelectedIndexChanged +=
                    new EventHandler(m_ListDef_SelectedIndexChanged);
                m_ComboColor.SelectedIndexChanged +=
                    new EventHandler(m_ComboColor_SelectedIndexChanged);
                m_ComboPattern.SelectedIndexChanged +=
                    new EventHandler(m_ComboPattern_SelectedIndexChanged);
                m_ComboWeight.SelectedIndexChanged +=
                    new EventHandler(m_ComboWeight_SelectedIndexChanged);

                //Add mouse down hanlder for removing the infocus while
                //a text box is blured.
                m_GroupBoxDefinedLines.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
                m_GroupBoxLineDef.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

                // Applied after Init because the setter enables and disables the pattern and
                // weight combos and labels, which must already exist.
                ColorOnly = false;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
           
        }

        /// <summary>
        /// This control has 3 combo boxes and a list box
        /// this function instentiates all of them and places them accordignly
        /// </summary>
        private void Init()
        {
            m_ComboColor = new ColorComboBox();
            m_ComboColor.Location = new System.Drawing.Point(75, 25);
            m_ComboColor.Parent = m_GroupBoxLineDef;
            m_ComboColor.Size = new System.Drawing.Size(140, 21);
            m_ComboColor.TabIndex = 2;

            m_ComboPattern = new PatternComboBox();
            m_ComboPattern.Location = new System.Drawing.Point(75, 54);
            m_ComboPattern.Parent = m_GroupBoxLineDef;
            m_ComboPattern.Size = new System.Drawing.Size(140, 21);
            m_ComboPattern.TabIndex = 3;

            m_ComboWeight = new LineWeightComboBox();
            m_ComboWeight.Location = new System.Drawing.Point(75, 83);
            m_ComboWeight.Parent = m_GroupBoxLineDef;
            m_ComboWeight.Size = new System.Drawing.Size(140, 21);
            m_ComboWeight.TabIndex = 4;


            m_ListDef = new LineDefinitionListBox();
            m_ListDef.Parent = this.panel1;
            m_ListDef.Dock = DockStyle.Fill;

            m_BtnDown.Image = Properties.Resources.downarrow;
            m_BtnUp.Image = Properties.Resources.uparrow;

            // some of the error providers require positioning
            m_ChangeProvider.SetIconAlignment(m_ListDef,
                ErrorIconAlignment.TopRight);
            m_ErrorProvider.SetIconAlignment(m_ListDef,
                ErrorIconAlignment.TopRight);

       }
  //============================public properties subroutines========================================

        /// <summary>
        /// to indicate the dialog will only display colors
        /// disable all controls related to pattern and  weight
        /// </summary>
        //There is no way to display other attributes of the LineDfinition
        //other than the color. When the display shows only 1 px size, 
        //the user can not distinguish the pattern or weight(both of them
        //will appear to be solid). This is the solution for the problem. 
        public bool ColorOnly
        {
            get
            {
                return m_ColorOnly;
            }
            set
            {
                m_ColorOnly = value;
                // The colour combo always stays enabled. Only pattern and weight, and their
                // labels, follow this flag.
                m_ComboWeight.Enabled = !m_ColorOnly;
                m_ComboPattern.Enabled = !m_ColorOnly;
                m_LabelPattern.Enabled = !m_ColorOnly;
                m_LabelWt.Enabled = !m_ColorOnly;
            }
        }

        /// <summary>
        /// Methods that enable the caller force an update of the control.
        /// This forces control data to pass through all validation routnes
        /// and update the current parameter set.
        /// 1) perform control specific checks and validations on updated control contents
        /// 2) Signal a parm change event.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                DoForcedValidation();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Method to determine whether the parameter set contained in the quick information
        /// control is "dirty" or has changes.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreAllParameterSetsEqual();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Default -- reset to default values.
        /// 1) Set the parameter object to default values
        /// 2) Call PopulateUIControl to change data in the UI controls
        /// 3) Reset change provider icons
        /// 4) Reset this controls error state
        /// 5) Validate parameter set
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The UI is refreshed only when the reset to defaults reports success. Otherwise
                // the list keeps showing the unchanged set.
                if (SetParameterSetsToDefault())
                {
                    PopulateUIControl(m_CurrentPSet);
                    CheckForChangesAndSetIcon();
                    // The error state is cleared before validating, so that the validation result
                    // is the last thing written to the providers.
                    ResetErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Error message; something that tells the caller why current data is erroneous. This
        /// may be a simple variable or a complex process that is determined at the time this
        /// property is accessed.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Method to determine whether the control is in a valid state and it's enabling
        /// parameter set contains valid data.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreCurrentSetsValid();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Reset button function; reset the following
        /// 1) Reset the parameter object to it's origninal values
        /// 2) Call PopulateUIControl to change data in the UI controls
        /// 3) Reset change provider icons
        /// 4) Reset this controls error state
        /// 5) Validate parameter set
        /// </summary>
        void IParamControl.Reset()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // As with Default, nothing is repainted unless the reset succeeds.
                if (ResetUIControl())
                {
                    PopulateUIControl(m_CurrentPSet);
                    CheckForChangesAndSetIcon();
                    ResetErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }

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
                    // Only the first reference whose original and current sets are both
                    // PSetLineDefinitions is used; the break below ends the loop. A reference
                    // whose original matches but whose current does not still leaves
                    // m_OriginalPSet pointing at that original.
                    foreach (PSetReferences referencesSet in value)
                    {
                        m_OriginalPSet = referencesSet.OriginalPSet as
                            PSetLineDefinitions;
                        if (m_OriginalPSet != null)
                        {
                            // Remembers whether a set was already on display. If not, the list is
                            // always filled. If so, it is refilled when a different set is assigned
                            // or when the new current set equals the original.
                            PSetLineDefinitions tmpPSet = m_CurrentPSet;
                            m_CurrentPSet = referencesSet.CurrentPSet as
                                PSetLineDefinitions;
                            if (m_CurrentPSet != null)
                            {
                                m_PSets[0].OriginalPSet = m_OriginalPSet;
                                m_PSets[0].CurrentPSet = m_CurrentPSet;
                                DisplayLables();
                                if (tmpPSet != null)
                                {
                                    //if the displayed PSet is changed by somebody else.
                                    if (!ReferenceEquals(tmpPSet, m_CurrentPSet) ||
                                        m_CurrentPSet.Equals(
                                            m_OriginalPSet))
                                    {
                                        PopulateUIControl(m_CurrentPSet);
                                    }
                                    
                                }
                                else
                                {
                                    PopulateUIControl(m_CurrentPSet);
                                }
                                PSetMsMsFragmentLineDefinitions
                                    msmsLD = m_CurrentPSet as
                                    PSetMsMsFragmentLineDefinitions;
                                if (msmsLD != null)
                                {
                                    // MS/MS fragment sets force colour-only mode. Nothing in this
                                    // setter turns it back off for later sets.
                                    ColorOnly = true;
                                }
                                CheckForChangesAndSetIcon();
                                // Change and error icons are recomputed even when the list was not
                                // refilled, because the new set may differ from the original.
                                ValidateCurrentParameterSet();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-set the last selected index from the current list of line definitions.
        /// </summary>
        private void ResetSelectionIndex()
        {
            // Falls back to the first entry when the remembered index is out of range. For
            // example, last index 5 with 3 items selects 0. Callers must ensure at least one item
            // exists, because setting SelectedIndex to 0 on an empty list throws.
            int selectionIndex = 0;

            if (m_lastSelectedIndex < m_ListDef.Items.Count
                && m_lastSelectedIndex >= 0)
            {
                selectionIndex = m_lastSelectedIndex;
            }

            m_ListDef.SelectedIndex = selectionIndex;
        }

        /// <summary>
        /// This variable enables the caller to hide or show error icons made
        /// visible with ep or sp. It may be used by a control to NOT update
        /// error or change icons that may be implemented by a parameter object.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                return m_ShowErrorProviderIcons;
            }
            set
            {
                m_ShowErrorProviderIcons = value;
            }
        }

        /// <summary>
        /// Notifies the client that there have been partial data chagnes.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

  //====================Event Handlers=======================================
        /// <summary>
        /// set state of buttons up and down
        /// called when listbox selected index changes
        /// </summary>
        private void EnableMoveBtns()
        {
            // With a single item, index 0 is both first and last, so both move buttons end up
            // disabled.
            if (m_ListDef.SelectedIndex != 0)
                m_BtnUp.Enabled = true;
            else
                m_BtnUp.Enabled = false;

            if (m_ListDef.SelectedIndex != m_ListDef.Items.Count - 1)
                m_BtnDown.Enabled = true;
            else
                m_BtnDown.Enabled = false;
        }

        /// <summary>
        /// To update the contents of the pattern combobox based on the
        /// weight
        /// </summary>
        /// <param name="prevLinePatttern"></param>
        private void UpdatePatternComboContents(LinePattern prevLinePatttern, double lineWeight)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // All five patterns are removed and re-added, so the list always has the same
                // order whatever it held before.
                m_ComboPattern.Remove(LinePattern.Dash);
                m_ComboPattern.Remove(LinePattern.DashDot);
                m_ComboPattern.Remove(LinePattern.DashDotDot);
                m_ComboPattern.Remove(LinePattern.Dot);
                m_ComboPattern.Remove(LinePattern.Solid);

                //Remove pattern if line weight is greater than 1
                if (lineWeight >= 2)
                {
                    m_ComboPattern.Add(LinePattern.Solid);
                    m_ComboPattern.SelectedItem = LinePattern.Solid;
                }
                else
                {
                    m_ComboPattern.Add(LinePattern.Dash);
                    m_ComboPattern.Add(LinePattern.DashDot);
                    m_ComboPattern.Add(LinePattern.DashDotDot);
                    m_ComboPattern.Add(LinePattern.Dot);
                    m_ComboPattern.Add(LinePattern.Solid);
                    m_ComboPattern.SelectedItem = prevLinePatttern;
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// To upgrade the contents of the weight combo box based on the pattern
        /// </summary>
        /// <param name="prevWeight"></param>
        private void UpdateWeightComboContents(double prevWeight, LinePattern linePattern)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Weights are the whole numbers 1 through 5. All of them are removed first so the
                // list is rebuilt in order.
                for (double cnt = 1; cnt < 6; cnt++)
                    m_ComboWeight.Remove(cnt);

                //Remove other weights when linePattern is not solid
                if (linePattern != LinePattern.Solid)
                {
                    m_ComboWeight.Add(1);
                    // Keep the double literal here. Items are compared as boxed objects, and a
                    // boxed int does not equal a boxed double.
                    m_ComboWeight.SelectedItem = 1.0;
                }
                else
                {
                    for (double cnt = 1; cnt < 6; cnt++)
                        m_ComboWeight.Add(cnt);
                    m_ComboWeight.SelectedItem = prevWeight;
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Displays the attribtues of a LineDefinition when an item is selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ListDef_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int index = m_ListDef.SelectedIndex;
                if (index != -1)
                {
                    ILineDefinition lineDef = m_CurrentPSet.GetLineDefinition(index);
                    //Disable event firing to prevent error icon from
                    //Showing up
                    m_ComboColor.SelectedIndexChanged -=
                        new EventHandler(m_ComboColor_SelectedIndexChanged);
                    m_ComboPattern.SelectedIndexChanged -=
                        new EventHandler(m_ComboPattern_SelectedIndexChanged);
                    m_ComboWeight.SelectedIndexChanged -=
                        new EventHandler(m_ComboWeight_SelectedIndexChanged);

                    // The lists are rebuilt from the stored definition's weight and pattern first,
                    // so the stored values are present in the lists when they are selected on the
                    // next lines.
                    UpdatePatternComboContents(m_ComboPattern.LinePattern,
                        lineDef.Weight);
                    UpdateWeightComboContents(m_ComboWeight.LineWeight,
                        lineDef.Pattern);

                    m_ComboColor.Color = lineDef.Color;
                    m_ComboWeight.SelectedItem = lineDef.Weight;
                    m_ComboPattern.SelectedItem = lineDef.Pattern;

                    m_ComboColor.SelectedIndexChanged +=
                        new EventHandler(m_ComboColor_SelectedIndexChanged);
                    m_ComboPattern.SelectedIndexChanged +=
                        new EventHandler(m_ComboPattern_SelectedIndexChanged);
                    m_ComboWeight.SelectedIndexChanged +=
                        new EventHandler(m_ComboWeight_SelectedIndexChanged);

                    EnableMoveBtns();
                    // Remembered so that a later refill of the list can restore the same
                    // selection.
                    m_lastSelectedIndex = index;                  
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// enables the change button of the ok button is enabled
        /// called use is changing or has changed the LineDefinition
        /// </summary>
        private void ModifyChangeBtnState(ILineDefinition lineDef)
        {
            // Change is enabled only while the combos differ from the stored definition in at
            // least one of weight, colour or pattern.
            if (lineDef.Weight == m_ComboWeight.LineWeight &&
                lineDef.Color == m_ComboColor.Color
                && lineDef.Pattern == m_ComboPattern.LinePattern)
                m_BtnChange.Enabled = false;
            else
                m_BtnChange.Enabled = true;
        }

        /// <summary>
        /// Modifies Line definition based on the combobox item changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ComboWeight_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int index = m_ListDef.SelectedIndex;
                if (index != -1)
                {
                    ILineDefinition lineDef = m_CurrentPSet.GetLineDefinition(index);
                    // The pattern handler is detached while its list is rebuilt. Otherwise it
                    // would rebuild the weight list in turn, and the two handlers would feed each
                    // other.
                    m_ComboPattern.SelectedIndexChanged -=
                        new EventHandler(m_ComboPattern_SelectedIndexChanged);
                    UpdatePatternComboContents(m_ComboPattern.LinePattern,
                        m_ComboWeight.LineWeight);
                    m_ComboPattern.SelectedIndexChanged +=
                        new EventHandler(m_ComboPattern_SelectedIndexChanged);

                    ModifyChangeBtnState(lineDef);
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Modifies Line definition based on the combobox item changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ComboPattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int index = m_ListDef.SelectedIndex;
                if (index != -1)
                {
                    ILineDefinition lineDef = m_CurrentPSet.GetLineDefinition(index);
                    // The weight handler is detached for the same reason: rebuilding the weight
                    // list must not call back into the pattern rebuild.
                    m_ComboWeight.SelectedIndexChanged -=
                        new EventHandler(m_ComboWeight_SelectedIndexChanged);
                    UpdateWeightComboContents(m_ComboWeight.LineWeight,
                        m_ComboPattern.LinePattern);
                    m_ComboWeight.SelectedIndexChanged +=
                        new EventHandler(m_ComboWeight_SelectedIndexChanged);

                    ModifyChangeBtnState(lineDef);
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Modifies Line definition based on the combobox item changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ComboColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int index = m_ListDef.SelectedIndex;
                if (index != -1)
                {
                    ILineDefinition lineDef = m_CurrentPSet.GetLineDefinition(index);
                    ModifyChangeBtnState(lineDef);
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// 1. Add a linedefintion to the parameter set
        /// 2. Add the linedefinition to the list box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                ILineDefinition lineDef = new LineDefinition();
                lineDef.Color = m_ComboColor.Color;
                lineDef.Pattern = m_ComboPattern.LinePattern;
                lineDef.Weight = m_ComboWeight.LineWeight;

                // The count before adding is the index the new item will get. For example, with 3
                // items the new one lands at index 3. The list box and the set are appended
                // together, so indices in both stay aligned.
                int prevIndex = m_ListDef.Items.Count;
                m_ListDef.Items.Add(lineDef);
                m_CurrentPSet.Append(lineDef);

                // The selection handler is detached because the combos already show the new
                // definition; reloading them would only rebuild the same values.
                m_ListDef.SelectedIndexChanged -=
                    new EventHandler(m_ListDef_SelectedIndexChanged);
                m_ListDef.SelectedIndex = prevIndex;
                m_lastSelectedIndex = prevIndex;
                m_ListDef.SelectedIndexChanged +=
                    new EventHandler(m_ListDef_SelectedIndexChanged);

                if (m_ListDef.Items.Count == 0)
                {
                    m_BtnDelete.Enabled = false;
                    m_BtnUp.Enabled = false;
                    m_BtnDown.Enabled = false;
                    m_BtnChange.Enabled = false;
                }
                else
                {
                    m_BtnDelete.Enabled = true;
                    EnableMoveBtns();
                }

                // The new entry matches the combos exactly, so there is nothing to change yet.
                m_BtnChange.Enabled = false;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// delete a linedefinition from the parameter set and listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_ListDef.SelectedItem != null)
                {
                    int index = m_ListDef.SelectedIndex;
                    // The list box item is removed only after the set confirms the removal, which
                    // keeps the two collections aligned.
                    if (m_CurrentPSet.RemoveByIndex(index))
                    {
                        m_ListDef.Items.RemoveAt(index);
                        // The next item moves into the same index and is selected. If the last
                        // item was deleted, the one before it is selected instead. For example,
                        // deleting index 2 of 3 selects index 1. Deleting the only item sets -1,
                        // which clears the selection.
                        if (index < m_ListDef.Items.Count)
                        {
                            m_ListDef.SelectedIndex = index;
                        }
                        else if (index >= m_ListDef.Items.Count)
                        {
                            m_ListDef.SelectedIndex = index - 1;
                        }
                        m_lastSelectedIndex = m_ListDef.SelectedIndex;
                        if (m_ListDef.Items.Count == 0)
                        {
                            m_BtnDelete.Enabled = false;
                            m_BtnDown.Enabled = false;
                            m_BtnUp.Enabled = false;
                            m_BtnChange.Enabled = false;
                        }
                        else
                        {
                            m_BtnDelete.Enabled = true;
                            EnableMoveBtns();
                        }

                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// move the selcted item up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BtnUp_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int index = m_ListDef.SelectedIndex;
                // Requires index 1 or more. The Up button is disabled at index 0 by
                // EnableMoveBtns. The set is reordered first, then the list box items are swapped
                // to match.
                m_CurrentPSet.MoveUp(index);
                object lineDef = m_ListDef.Items[index - 1];
                
                // Replacing items can raise SelectedIndexChanged while the swap is half done. The
                // handler is detached until both slots hold their new items.
                m_ListDef.SelectedIndexChanged -=
                    new EventHandler(m_ListDef_SelectedIndexChanged);
                m_ListDef.Items[index - 1] = m_ListDef.Items[index];
                m_ListDef.Items[index] = lineDef;
                m_ListDef.SelectedIndexChanged +=
                    new EventHandler(m_ListDef_SelectedIndexChanged);

                // This is set with the handler attached, so the combos reload from the item at its
                // new position.
                m_ListDef.SelectedIndex = index - 1;
                EnableMoveBtns();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// move the selected  item down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BtnDown_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int index = m_ListDef.SelectedIndex;
                // Requires index to be below Items.Count - 1. The Down button is disabled on the
                // last item.
                m_CurrentPSet.MoveDown(index);
                object lineDef = m_ListDef.Items[index + 1];
                
                m_ListDef.SelectedIndexChanged -=
                    new EventHandler(m_ListDef_SelectedIndexChanged);
                m_ListDef.Items[index + 1] = m_ListDef.Items[index];
                m_ListDef.Items[index] = lineDef;
                m_ListDef.SelectedIndexChanged +=
                    new EventHandler(m_ListDef_SelectedIndexChanged);


                m_ListDef.SelectedIndex = index + 1;
                EnableMoveBtns();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// change the selcted item's property
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BtnChange_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int index = m_ListDef.SelectedIndex;
                // The definition returned by the set is edited in place.
                ILineDefinition lineDef = m_CurrentPSet.GetLineDefinition(index);
                lineDef.Color = m_ComboColor.Color;
                lineDef.Pattern = m_ComboPattern.LinePattern;
                lineDef.Weight = m_ComboWeight.LineWeight;

                // The item is reassigned so the list box redraws the changed entry.
                m_ListDef.Items[index] = lineDef;
                // The parameter is looked up by its key at this order position. Assigning Value
                // lets the set register the edit, so the comparison against the original sees it.
                LineDefinitionParameter param = ((ParameterSet)m_CurrentPSet)
                    [m_CurrentPSet.GetKeyForOrderIndex(index)] as LineDefinitionParameter;
                param.Value = lineDef;

                m_BtnChange.Enabled = false;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Sets all the control labels. This is added for supporting localization to 
        /// different languages.
        /// </summary>
        private void DisplayLables()
        {
            m_GroupBoxDefinedLines.Text =
                    Properties.Resources.LineDefinitionControl_DefinedLines;
            m_GroupBoxLineDef.Text =
                Properties.Resources.LineDefinitionControl_LineDefined;
            m_LabelCol.Text =
                Properties.Resources.LineDefinitionControl_Color;
            m_LabelPattern.Text =
                Properties.Resources.LineDefinitionControl_Pattern;
            m_LabelWt.Text =
                Properties.Resources.LineDefinitionControl_Weight;
            m_BtnAdd.Text =
                Properties.Resources.LineDefinitionControl_Add;
            m_BtnChange.Text =
                Properties.Resources.LineDefinitionControl_Change;
            m_BtnDelete.Text =
                Properties.Resources.LineDefinitionControl_Delete;
        }


        /// <summary>
        /// Fill in the list box according to items in the pset
        /// </summary>
        /// <param name="paramSet"></param>
        private void PopulateUIControl(PSetLineDefinitions paramSet)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Handlers are detached while default selections are forced, so filling the
                // control does not enable Change or rebuild the lists.
                m_ListDef.Items.Clear();
                //Disable event firing to prevent error icon from Showing up
                m_ComboColor.SelectedIndexChanged -=
                    new EventHandler(m_ComboColor_SelectedIndexChanged);
                m_ComboPattern.SelectedIndexChanged -=
                    new EventHandler(m_ComboPattern_SelectedIndexChanged);
                m_ComboWeight.SelectedIndexChanged -=
                    new EventHandler(m_ComboWeight_SelectedIndexChanged);

                // A combo with no selection gets its first entry, so Add always has a colour,
                // pattern and weight to read.
                if (m_ComboColor.SelectedIndex == -1)
                    m_ComboColor.SelectedIndex = 0;
                if (m_ComboPattern.SelectedIndex == -1)
                    m_ComboPattern.SelectedIndex = 0;
                if (m_ComboWeight.SelectedIndex == -1)
                    m_ComboWeight.SelectedIndex = 0;

                m_ComboColor.SelectedIndexChanged +=
                    new EventHandler(m_ComboColor_SelectedIndexChanged);
                m_ComboPattern.SelectedIndexChanged +=
                    new EventHandler(m_ComboPattern_SelectedIndexChanged);
                m_ComboWeight.SelectedIndexChanged +=
                    new EventHandler(m_ComboWeight_SelectedIndexChanged);


                // A null set leaves the list empty and the buttons as they were.
                if (paramSet != null)
                {
                    if (paramSet.ListCount == 0)//if no linedefinitions
                    {
                        m_BtnUp.Enabled = false;
                        m_BtnDown.Enabled = false;
                        m_BtnChange.Enabled = false;
                        m_BtnDelete.Enabled = false;
                    }
                    else
                    {
                        for (int cnt = 0; cnt < paramSet.ListCount; cnt++)
                        {
                            m_ListDef.Items.Add(paramSet.GetLineDefinition(cnt));
                        }
                        // Called only when the set has at least one entry, which
                        // ResetSelectionIndex requires.
                        ResetSelectionIndex();                       

                        m_BtnDelete.Enabled = true;
                        EnableMoveBtns();
                    }
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }//PopulateUIControl
        

        /// <summary>
        /// change the modified icon of the tabpage header
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The change icon goes on panel2 and the tooltip on the list box. Other icons on
                // panel2 are cleared first, so only the change marking shows there.
                if (!(m_CurrentPSet.Equals(m_OriginalPSet)))
                {
                    UIControlUtilities.ClearIcons(panel2, m_ErrorProvider,
                        m_ChangeProvider, m_WarningProvider, m_ToolTip);

                    m_ChangeProvider.SetError(panel2, Properties.Resources.ValueChanged);

                    UIControlUtilities.SetToolTip(m_ToolTip, m_ListDef,
                        Properties.Resources.ValueChanged);
                }
                else
                {
                    m_ChangeProvider.SetError(panel2, string.Empty);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ListDef, string.Empty);
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }//check for change

        /// <summary>
        /// Validate the current property set check whether conversion and
        /// constraints are met. Adds the error icon;
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // ResetErrorState clears the providers on the list box, so the change marking is
                // recomputed afterwards.
                if (m_CurrentPSet.Validate())
                {
                    ResetErrorState();
                    CheckForChangesAndSetIcon();
                }
                else
                {
                    // The list box gets one error marking however many entries are invalid. Each
                    // invalid entry clears and sets the same message again.
                    for (int index = 0; index < m_CurrentPSet.ListCount; index++)
                    {
                        string key = m_CurrentPSet.GetKeyForOrderIndex(index);
                        if(m_CurrentPSet.GetParameter(key).IsValid == false)
                        {
                            UIControlUtilities.ClearIcons(m_ListDef,
                                m_ErrorProvider, m_ChangeProvider,
                                m_WarningProvider, m_ToolTip);

                            m_ErrorProvider.SetError(
                                m_ListDef,
                                Properties.Resources.
                                LineDefinitionControl_ErrInDef);

                            UIControlUtilities.SetToolTip(m_ToolTip, m_ListDef,
                                Properties.Resources.
                                LineDefinitionControl_ErrInDef);
                        }
                    }
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }//ValidateCurrentParameterSet()

        /// <summary>
        /// Reset the controls ErrorState
        /// </summary>
        private void ResetErrorState()
        {
            m_ErrorProvider.SetError(m_ListDef, string.Empty);
            m_ChangeProvider.SetError(m_ListDef, string.Empty);
        }

        /// <summary>
        /// When the mouse is down on the groupbox the current control
        /// looses its focus even if there is no focusable control.
        /// This is done to refresh the UI and update the linedefinition List.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Raises this control's own MouseDown for clicks on either group box. The coordinates
            // in e are relative to the group box that was clicked, not to this control.
            base.OnMouseDown(e);
        }
    }//End of LineDefinitionControl.cs
}
