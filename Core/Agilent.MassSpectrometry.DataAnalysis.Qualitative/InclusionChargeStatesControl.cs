/*
 * Shows and edits the charge-state part of an export inclusion list parameter set. Two radio
 * buttons choose between the highest-abundance charge state and user-set priorities, and a
 * five-row grid holds one priority per charge state. The ParameterSets setter stores the original
 * and current sets, snapshots the original priorities, then fills the UI, marks changes and
 * validates. Each user action writes straight into the current set and then reruns
 * CheckForChangesAndSetIcon and ValidateCurrentParameterSet, so change icons and error providers
 * track the set. Grid cells that differ from the snapshot get error text and join m_EditedCells,
 * and the custom cell painter draws a change icon for them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Agilent.MassSpectrometry.DataAnalysis;

#endregion

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// The generic IParameterSet properties of IParamControl throw NotSupportedException, so
	/// callers hand sets to this control only through ParameterSets.
	/// </summary>
	public class InclusionChargeStatesControl : BaseUIParamControl, IParamControl
	{
        #region Variables

        /// <summary>
        /// Trace lines in AreParameterSetsEqual, Default, IsCurrentSetValid and Reset are written
        /// only when this switch is at Info level or above.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ExportInclusionListUIControl", "ExportInclusionListUIControl debugging");

        /// <summary>
        /// The original set is the baseline for change icons; the current set receives every edit
        /// made in this control.
        /// </summary>
        private PSetExportInclusionList m_OriginalPSetExportInclusionList;
        private PSetExportInclusionList m_CurrentPSetExportInclusionList;

        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Set once ThrowPartialDataChangeEvent has fired for a control that shows no icons, so
        /// later key presses don't fire again; the ParameterSets setter clears it.
        /// </summary>
        private bool m_EventRaised = false;

        /// <summary>
        /// CheckForChangesAndSetIconGrid compares the current priorities against this snapshot,
        /// matching entries by UsageKey.
        /// </summary>
        private ICoreList<PSetChargeStatePriority> m_originalChargeStatePsets;
		/// <summary>
		/// Keys and controls are handed together to UIControlUtilities when the set validates.
		/// </summary>
		private List<string> m_ListOfKeys = new List<string>();
		private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// The disabled style uses the control's own back color, so an Unused or switched-off cell
        /// blends in; the enabled style is white with the system highlight.
        /// </summary>
        private DataGridViewCellStyle m_disabledStyle;
        private DataGridViewCellStyle m_enabledStyle;
        /// <summary>
        /// Drawn by the cell painter inside the error icon bounds of edited cells.
        /// </summary>
        private Bitmap changeIcon = Resource1.change;
        /// <summary>
        /// Priority cells whose value differs from the original; the painter draws changeIcon only
        /// for cells in this list.
        /// </summary>
        private List<DataGridViewCell> m_EditedCells = new List<DataGridViewCell>();
        #endregion

        #region Initialization
        /// <summary>
        /// Order matters: the designer must create the controls before they are tagged, listed and
        /// wired.
        /// </summary>
        public InclusionChargeStatesControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Associate controls with parameters
			AssociateControlsWithParameters();

            //Enable all the event handlers
            EnableEventHandlers();

			// Removing before adding keeps OnTimerTick from being attached twice should it already
			// be subscribed.
			m_Timer.Tick -= new System.EventHandler(OnTimerTick);
            // One slot, which the ParameterSets setter fills with the matching original and
            // current pair.
            m_PSets = new PSetReferences[1];

            // Lets a mouse-down on the group box reach this control's own OnMouseDown.
            m_grpBoxChargeStatePreferences.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);


            m_Timer.Tick += new System.EventHandler(OnTimerTick);

            m_disabledStyle = new System.Windows.Forms.DataGridViewCellStyle();
            m_disabledStyle.BackColor = BackColor;
            m_disabledStyle.SelectionBackColor = BackColor;
            m_disabledStyle.SelectionForeColor = Color.Black;

            m_enabledStyle = new System.Windows.Forms.DataGridViewCellStyle();
            m_enabledStyle.BackColor = Color.White;
            m_enabledStyle.SelectionBackColor = SystemColors.Highlight;
            // Makes the bitmap's default transparent color see-through, so the cell background
            // shows around the icon.
            changeIcon.MakeTransparent();
		}
		#endregion

        #region IParamControl Members

        /// <summary>
        /// The base class does the comparison over m_PSets.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreAllParameterSetsEqual();
		}

		/// <summary>
		/// Not supported; sets reach this control only through ParameterSets.
		/// </summary>
		IParameterSet IParamControl.CurrentParameterSet
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// The UI is rebuilt only when the base class reports that it set the sets to defaults.
		/// Error state is cleared before revalidating so stale error icons don't survive.
		/// </summary>
		public void Default()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			if (base.SetParameterSetsToDefault())
			{
				PopulateUIControl(m_CurrentPSetExportInclusionList);
				CheckForChangesAndSetIcon();
				ResetErrorState();
				ValidateCurrentParameterSet();
			}
		}

		/// <summary>
		/// m_ErrorInfo is passed by reference to ProcessInvalidParameter during validation, so it
		/// holds whatever that call left there.
		/// </summary>
		string IParamControl.ErrorMessage
		{
			get
			{
				return m_ErrorInfo;
			}
		}

		void IParamControl.ForceValidation()
		{
			DoForcedValidation();
		}

		bool IParamControl.IsCurrentSetValid()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreCurrentSetsValid();
		}

		IParameterSet IParamControl.OriginalParameterSet
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Assigning sets starts a new editing session: fields are replaced, the priority snapshot
		/// is retaken and the whole UI is redrawn.
		/// </summary>
		public PSetReferences[] ParameterSets
		{
			get
			{
				return m_PSets;
			}
			set
			{
				// A null assignment is ignored and keeps the previous sets and UI.
				if (value != null)
				{
					// Each item whose original and current sets are both PSetExportInclusionList
					// overwrites the fields, so the last such item wins; items of other types are
					// skipped.
					foreach (PSetReferences item in value)
					{
                        PSetExportInclusionList originalPSet = item.OriginalPSet as PSetExportInclusionList;
						if (originalPSet != null)
						{
							PSetExportInclusionList currentPSet = item.CurrentPSet as PSetExportInclusionList;
							if (currentPSet != null)
							{
								m_OriginalPSetExportInclusionList = originalPSet;
								m_CurrentPSetExportInclusionList = currentPSet;

                                // The original priorities are captured once per assignment.
                                // The grid change check reads this snapshot.
                                m_originalChargeStatePsets = m_OriginalPSetExportInclusionList.GetChargeStatePriorities<PSetChargeStatePriority>();

								m_PSets[0].OriginalPSet = m_OriginalPSetExportInclusionList;
								m_PSets[0].CurrentPSet = m_CurrentPSetExportInclusionList;
							}
						}
					}
					// The refresh runs whether or not any item matched; with no match the fields
					// keep the sets from an earlier assignment.
					DisplayLabels();
					PopulateUIControl(m_CurrentPSetExportInclusionList);
					CheckForChangesAndSetIcon();
					ValidateCurrentParameterSet();
					// Cleared so the first key press of the new session may raise
					// PartialDataChangeEvent again.
					m_EventRaised = false;
				}
			}
		}

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

		/// <summary>
		/// Same refresh as Default, but only after the base class reports that ResetUIControl
		/// restored the sets.
		/// </summary>
		public void Reset()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			if (base.ResetUIControl())
			{
				PopulateUIControl(m_CurrentPSetExportInclusionList);
				CheckForChangesAndSetIcon();
				ResetErrorState();
				ValidateCurrentParameterSet();
			}
		}

		public bool ShowErrorProviderIcons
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
		#endregion

		#region Initialization

        /// <summary>
        /// m_ListOfKeys and m_ListOfControls are filled for SetErrorAndWarningProviderForControls:
        /// eleven keys but only the two radio buttons as controls.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            //Tagging done for Clean screen shot clears
            m_radioBtnHighestAbundanceChargeState.Tag = PSetExportInclusionList.KeySpecifyChargeStates;
            // Both buttons carry the same SpecifyChargeStates key, so either one maps to that
            // single parameter.
            m_radioBtnSpecifyChargeStates.Tag = PSetExportInclusionList.KeySpecifyChargeStates;
            #region RegionParameters

            m_ListOfKeys.Add(PSetExportInclusionList.KeyRetentionTimePercent);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyRetentionTimeMin);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyPrecursorIonLimit);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyLimitPrecursorIons);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyMinimunIonAbundance);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyUseMinIonAbundance);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyExportMonoisotopicMz);

            m_ListOfKeys.Add(PSetExportInclusionList.KeySpecifyChargeStates);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyPositiveIons);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyNegativeIons);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyChargeStatePriorities);

            m_ListOfControls.Add(m_radioBtnHighestAbundanceChargeState);
            m_ListOfControls.Add(m_radioBtnSpecifyChargeStates);

            #endregion
        }

		/// <summary>
		/// Wires the two radio clicks and the five grid events; the constructor calls it once.
		/// </summary>
		private void EnableEventHandlers()
		{
            m_radioBtnHighestAbundanceChargeState.Click += new EventHandler(m_radioBtnHighestAbundanceChargeState_Click);
            m_radioBtnSpecifyChargeStates.Click += new EventHandler(m_radioBtnSpecifyChargeStates_Click);

            m_grdCSPriorities.DataError += new DataGridViewDataErrorEventHandler(m_grdCSPriorities_DataError);
            m_grdCSPriorities.CellPainting += new DataGridViewCellPaintingEventHandler(m_grdCSPriorities_CellPainting);
            m_grdCSPriorities.CellValidated += new DataGridViewCellEventHandler(m_grdCSPriorities_CellValidated);
            m_grdCSPriorities.CellErrorTextChanged += new DataGridViewCellEventHandler(m_grdCSPriorities_CellErrorTextChanged);
            m_grdCSPriorities.CellValidating += new DataGridViewCellValidatingEventHandler(m_grdCSPriorities_CellValidating);
		}

        /// <summary>
        /// Runs before the cell commits. For the priority column (index 1) it writes the chosen
        /// item straight into the current set: the Unused text becomes priority 0 and any other
        /// item its number, e.g. choosing "3" stores 3. Grid row i is written to list entry i,
        /// which relies on the five rows PopulateGrid builds.
        /// </summary>
        void m_grdCSPriorities_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if(e.ColumnIndex ==1)

            {
                ICoreList<PSetChargeStatePriority> chargeStates = m_CurrentPSetExportInclusionList.GetChargeStatePriorities<PSetChargeStatePriority>();
                String validatedText = e.FormattedValue.ToString();
                if(validatedText==Resource1.ChargeStateTable_Unused)
                {
                    chargeStates[e.RowIndex].Priority = 0;
                }
                else
                {
                    // Apart from Unused, the combo items are the strings 1 through 5 added by
                    // PopulateGrid, so the text here is one of those numbers.
                    chargeStates[e.RowIndex].Priority = long.Parse(validatedText);
                }
            }
             // Runs for every column, after the set is updated, so the change icons reflect the
             // new value.
             CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                
        }

        /// <summary>
        /// Copies the cell's change text into its tooltip and repaints the cell, since the custom
        /// painter decides from ErrorText whether to draw the change icon.
        /// </summary>
        void m_grdCSPriorities_CellErrorTextChanged(object sender, DataGridViewCellEventArgs e)
        {
            m_grdCSPriorities.InvalidateCell(m_grdCSPriorities.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            m_grdCSPriorities.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = m_grdCSPriorities.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
        }

        /// <summary>
        /// After the commit, rewrites the priority cell from the set, so what is shown always
        /// matches the model: priority 0 shows as Unused and greys the charge-state cell of that
        /// row, any other priority shows its number.
        /// </summary>
        void m_grdCSPriorities_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex ==1)
            {
                ICoreList<PSetChargeStatePriority> chargeStates = m_CurrentPSetExportInclusionList.GetChargeStatePriorities<PSetChargeStatePriority>();
                string strPS = ((IList<PSetChargeStatePriority>)(chargeStates))[e.RowIndex].Priority == 0 ? Resource1.ChargeStateTable_Unused : ((IList < PSetChargeStatePriority > )(chargeStates))[e.RowIndex].Priority.ToString();
                (sender as DataGridView).Rows[e.RowIndex].Cells[1].Value = strPS;
                if(string.Compare(strPS, Resource1.ChargeStateTable_Unused)==0)
                (sender as DataGridView).Rows[e.RowIndex].Cells[0].Style = m_disabledStyle;
                else
                    (sender as DataGridView).Rows[e.RowIndex].Cells[0].Style = m_enabledStyle;

                
             }
        }

        /// <summary>
        /// Paints every part except the grid's own error icon, then puts changeIcon in its place
        /// only for a cell that both has error text and is in m_EditedCells.
        /// </summary>
        private void m_grdCSPriorities_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | 
                    DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
            // Header cells (index -1) are left unhandled, so the grid still paints them itself;
            // data cells are marked handled so nothing is drawn over them.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (m_grdCSPriorities[e.ColumnIndex, e.RowIndex].ErrorText != string.Empty)
                {
                    Rectangle iconBound = m_grdCSPriorities[e.ColumnIndex, e.RowIndex].ErrorIconBounds;
                    // ErrorIconBounds is relative to the cell; adding the cell origin, shifted 3
                    // pixels left, puts the icon in grid coordinates.
                    iconBound.X += (e.CellBounds.X-3);
                    iconBound.Y += (e.CellBounds.Y);
                    if (m_EditedCells.Contains(m_grdCSPriorities.Rows[e.RowIndex].Cells[e.ColumnIndex]))
                    {
                        e.Graphics.DrawImage(changeIcon, iconBound);
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Cancelling stops the grid from raising its default data-error dialog.
        /// </summary>
        private void m_grdCSPriorities_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //This event is raised when user inputs invalid values. 
            e.Cancel = true;
        }

        /// <summary>
        /// Removal works with new delegate instances because delegates of the same method and
        /// target compare equal.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_radioBtnHighestAbundanceChargeState.Click -= new EventHandler(m_radioBtnHighestAbundanceChargeState_Click);
            m_radioBtnSpecifyChargeStates.Click -= new EventHandler(m_radioBtnSpecifyChargeStates_Click);

            m_grdCSPriorities.DataError -= new DataGridViewDataErrorEventHandler(m_grdCSPriorities_DataError);
            m_grdCSPriorities.CellPainting -= new DataGridViewCellPaintingEventHandler(m_grdCSPriorities_CellPainting);
            m_grdCSPriorities.CellValidated -= new DataGridViewCellEventHandler(m_grdCSPriorities_CellValidated);
            m_grdCSPriorities.CellErrorTextChanged -= new DataGridViewCellEventHandler(m_grdCSPriorities_CellErrorTextChanged);
	    }
        #endregion

		#region Populate UI methods

        /// <summary>
        /// The argument is only checked for null; the grid and radio buttons are filled from
        /// m_CurrentPSetExportInclusionList, with SpecifyChargeStates choosing the radio and
        /// whether the grid is enabled.
        /// </summary>
        private void PopulateUIControl(PSetExportInclusionList paramSetExportInclusionList)

        {

            if (paramSetExportInclusionList != null)
			{
                PopulateGrid();
                if (m_CurrentPSetExportInclusionList.SpecifyChargeStates)
                {
                    m_radioBtnSpecifyChargeStates.Checked = true;
                    m_grdCSPriorities.Enabled = true;
                    // Must follow PopulateGrid, because EnableDisableGrid reads each row's
                    // priority value.
                    EnableDisableGrid(true);
                }
                else
                {
                    m_radioBtnHighestAbundanceChargeState.Checked = true;
                    m_grdCSPriorities.Enabled = false;
                    EnableDisableGrid(false);
                }
               
            }
        }

        /// <summary>
        /// First resets both cells of each row to enabled, then greys them: with the grid enabled
        /// only the charge-state cell of an Unused row, with it disabled both cells of every row.
        /// Each priority cell must already have a value, since its ToString is read.
        /// </summary>
        private void EnableDisableGrid(bool enable)
        {
            foreach (DataGridViewRow row in m_grdCSPriorities.Rows)
            {
                row.Cells[0].Style = m_enabledStyle;
                row.Cells[1].Style = m_enabledStyle;
                if (enable)
                {
                    if(string.Compare(row.Cells[1].Value.ToString(), Resource1.ChargeStateTable_Unused)==0)
                        row.Cells[0].Style = m_disabledStyle;
                }
                else
                {
                    row.Cells[0].Style = m_disabledStyle;
                    row.Cells[1].Style = m_disabledStyle;
                }

             }
        }

        /// <summary>
        /// Builds exactly five rows: charge 1, 2, 3, &gt;3 and unknown. Row i reads entry i of the
        /// current priorities, so that list must hold at least five entries.
        /// </summary>
        private void PopulateGrid()
        {
            // Clearing first keeps repeated calls from stacking rows, and each new row's combo box
            // starts with an empty item list.
            m_grdCSPriorities.Rows.Clear();
            m_grdCSPriorities.Rows.Add(5);

            m_grdCSPriorities.Rows[0].Cells[0].Value = "1";
            m_grdCSPriorities.Rows[1].Cells[0].Value = "2";
            m_grdCSPriorities.Rows[2].Cells[0].Value = "3";
            m_grdCSPriorities.Rows[3].Cells[0].Value = ">3";
            m_grdCSPriorities.Rows[4].Cells[0].Value = Resource1.Unknown;
            ICoreList<PSetChargeStatePriority> currentChargeStatePsets = m_CurrentPSetExportInclusionList.GetChargeStatePriorities<PSetChargeStatePriority>();

            for (int i = 0; i < m_grdCSPriorities.Rows.Count; i++)
            {
                DataGridViewComboBoxCell priority = m_grdCSPriorities.Rows[i].Cells[1] as DataGridViewComboBoxCell;
                priority.Items.Add(Resource1.ChargeStateTable_Unused);
                // Every row offers six items: Unused, then 1 to 5.
                for (int j = 1; j <= 5; j++)
                {
                    priority.Items.Add(j.ToString());
                }
                // A missing entry and priority 0 both show as Unused; priority 2 shows "2".
                if (currentChargeStatePsets[i] != null && currentChargeStatePsets[i].Priority != 0)
                {
                    priority.Value = currentChargeStatePsets[i].Priority.ToString();
                }
                else
                {
                    priority.Value = Resource1.ChargeStateTable_Unused;
                }

                if (string.Compare(priority.Value.ToString(), Resource1.ChargeStateTable_Unused) == 0)
                    m_grdCSPriorities.Rows[i].Cells[0].Style = m_disabledStyle;
                else
                    m_grdCSPriorities.Rows[i].Cells[0].Style = m_enabledStyle;
                
            }
        }

		/// <summary>
		/// Radio texts come from resources and are set again on each assignment of sets.
		/// </summary>
		private void DisplayLabels()
		{
            m_radioBtnHighestAbundanceChargeState.Text = Resource1.HighestAbundanceCS;
            m_radioBtnSpecifyChargeStates.Text = Resource1.PrioritizeCS;
		}

		#endregion

		#region Validation methods
        
		/// <summary>
		/// A valid set gets the providers set for the listed keys and controls; an invalid set has
		/// each radio button processed in turn, with m_ErrorInfo passed by reference so
		/// ErrorMessage can report the result.
		/// </summary>
		private void ValidateCurrentParameterSet()
        {
			{
				if (((Parameter)m_CurrentPSetExportInclusionList).Validate())
				{
					UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
				}
				else
                {
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_radioBtnHighestAbundanceChargeState, m_ErrorProvider, 
                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_radioBtnSpecifyChargeStates, m_ErrorProvider,
                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
					
				}
			}
		}

		/// <summary>
		/// Reset the error states of all the relevant controls to off
		/// </summary>
		private void ResetErrorState()
		{
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
		}

        /// <summary>
        /// Matches current priorities to the snapshot by UsageKey, gives a changed cell error text
        /// naming the original value and adds it to m_EditedCells, and clears that mark when values
        /// match or the grid is disabled. Current entry i maps to grid row i.
        /// </summary>
        private void CheckForChangesAndSetIconGrid()
        {
            String text = string.Empty;//Reset the Tooltip
            ICoreList<PSetChargeStatePriority> psetChargeStatePriorityOrig = m_originalChargeStatePsets;
            ICoreList<PSetChargeStatePriority> psetChargeStatePriority = m_CurrentPSetExportInclusionList.GetChargeStatePriorities<PSetChargeStatePriority>();

            int count = psetChargeStatePriorityOrig.Count; int count2 = psetChargeStatePriority.Count;
            System.Collections.ArrayList valueArrayOrig = new System.Collections.ArrayList();

            //add orginal charge states to an arraylist.
            for (int i = 0; i < count; i++)
            {
                // UsageKey identifies each priority entry; a current entry whose key is not in the
                // snapshot is left unmarked.
                valueArrayOrig.Add(((Parameter)psetChargeStatePriorityOrig[i]).UsageKey);
            }
            for (int i = 0; i < count2; i++)
            {
                //if Preference is only for selected Charge States then check for changes,else don't check for any changes.
                if (m_grdCSPriorities.Enabled == true)
                {
                    if (valueArrayOrig.Contains(((Parameter)psetChargeStatePriority[i]).UsageKey))
                    {
                        int index = valueArrayOrig.IndexOf(((Parameter)psetChargeStatePriority[i]).UsageKey);
                        long priorityOrig = psetChargeStatePriorityOrig[index].Priority; priorityOrig.ToString();
                        long priority = psetChargeStatePriority[i].Priority; priority.ToString();

                        //check if any change in value is present
                        if (psetChargeStatePriorityOrig[i].Priority != psetChargeStatePriority[i].Priority)
                        {
                            string valueOrig = string.Empty;
                            valueOrig = psetChargeStatePriorityOrig[index].Priority.ToString();
                            // E.g. original 2 changed to 4 gives the ValueChangedOriginalValueWas
                            // text formatted with "2".
                            text = string.Format(Resource1.ValueChangedOriginalValueWas, valueOrig);
                            m_grdCSPriorities.Rows[i].Cells[1].ErrorText = text;
                            m_EditedCells.Add(m_grdCSPriorities.Rows[i].Cells[1]);
                        }
                        else
                        {//if values are the same, remove the change flag
                            if (m_EditedCells.Contains(m_grdCSPriorities.Rows[i].Cells[1]))
                            {
                                m_EditedCells.Remove(m_grdCSPriorities.Rows[i].Cells[1]);
                            }
                            m_grdCSPriorities.Rows[i].Cells[1].ErrorText = string.Empty;
                        }
                    }
                }
                else
                {
                    // With the grid disabled every mark is cleared, so choosing highest abundance
                    // removes all grid change icons.
                    if (m_EditedCells.Contains(m_grdCSPriorities.Rows[i].Cells[1]))
                    {
                        m_EditedCells.Remove(m_grdCSPriorities.Rows[i].Cells[1]);
                    }
                    m_grdCSPriorities.Rows[i].Cells[1].ErrorText = string.Empty;
                }
            }
        }

		/// <summary>
		/// Clears both radio icons, then checks the checked button against the original set,
		/// passing the other button's label as the text. Ends with the grid check, which reads
		/// m_grdCSPriorities.Enabled, so callers set that first.
		/// </summary>
		private void CheckForChangesAndSetIcon()
		{
			string text = string.Empty;//Reset the Tooltip
            ClearIcons(m_radioBtnSpecifyChargeStates);
            ClearIcons(m_radioBtnHighestAbundanceChargeState);
			if (m_radioBtnHighestAbundanceChargeState.Checked)
			{
				text = m_radioBtnSpecifyChargeStates.Text;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetExportInclusionList, m_OriginalPSetExportInclusionList,
                    m_radioBtnHighestAbundanceChargeState, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, text, m_ToolTip);
			}
            else
			{
                text = m_radioBtnHighestAbundanceChargeState.Text;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetExportInclusionList, m_OriginalPSetExportInclusionList,
                    m_radioBtnSpecifyChargeStates, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, text, m_ToolTip);
            }
            if (m_OriginalPSetExportInclusionList.ExportMonoisotopicMz)
            {
                text = Resource1.ExportMonoisotopicMZ;
            }
            else
            {
                text = Resource1.ExportAbundanceMZ;
            }

            CheckForChangesAndSetIconGrid();
           
		}
		#endregion

        #region Event Handlers
        /// <summary>
        /// Raises PartialDataChangeEvent asynchronously: every time the sender shows an error or
        /// warning, after clearing its icons; otherwise only once until a new assignment of sets
        /// resets m_EventRaised.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control errorSource = sender as Control;
            if (m_ErrorProvider.GetError(errorSource) != "" || m_WarningProvider.GetError(errorSource) != "")
            {
                ClearIcons(errorSource);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// Icons and validation are refreshed only when AssignValueToParameter reports that it
        /// assigned the value.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetExportInclusionList, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }
        #endregion


		#region Event Handlers

        /// <summary>
        /// This function sets exporting of the monoisotopic m/z to true.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_radioBtnExportMonoisotopicMZ_Click(object sender, EventArgs e)
        {
            // Writes the flag into the current set; change icons and validation then follow the
            // new value.
            m_CurrentPSetExportInclusionList.ExportMonoisotopicMz = true;
            CheckForChangesAndSetIcon();
			ValidateCurrentParameterSet();
        }

        /// <summary>
        /// This function sets exporting of the monoisotopic m/z to false.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_radioBtnExportAbundanceMZ_Click(object sender, EventArgs e)
        {
            m_CurrentPSetExportInclusionList.ExportMonoisotopicMz = false;
            CheckForChangesAndSetIcon();
			ValidateCurrentParameterSet();
        }

        /// <summary>
        /// This function gets executed when specific charge states are selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_radioBtnSpecifyChargeStates_Click(object sender, EventArgs e)
        {
            // Model first, then grid enablement and styles; CheckForChangesAndSetIcon reads the
            // radio state and the grid's Enabled flag, so it must come after.
            m_CurrentPSetExportInclusionList.SpecifyChargeStates = true;
            m_grdCSPriorities.Enabled = true;
            EnableDisableGrid(true);
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// This function gets executed when the highest abundance charge state is selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_radioBtnHighestAbundanceChargeState_Click(object sender, EventArgs e)
        {
            // Same order as the other radio handler; disabling the grid before the change check
            // clears all grid marks.
            m_CurrentPSetExportInclusionList.SpecifyChargeStates = false;
            m_grdCSPriorities.Enabled = false;
            EnableDisableGrid(false);
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();

        }

		/// <summary>
		/// Hands the tick, with the timer itself, to UIControlUtilities.
		/// </summary>
		private void OnTimerTick(object sender, System.EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

		/// <summary>
		/// Clears the error, change and warning icons and the tooltip for one control.
		/// </summary>
		private void ClearIcons(Control control)
		{
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
		}

        /// <summary>
        /// The event arguments are passed unchanged, so listeners get coordinates relative to the
        /// group box.
        /// </summary>
        private void OnMouseDownOnGroupBox(Object sender, MouseEventArgs e)
        {
            // Invoke OnMouseDown.
            base.OnMouseDown(e);
        }

        #endregion

        #region Designer Code

        /// <summary>
        /// Designer components are disposed only on an explicit dispose; the base class handles the
        /// rest.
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

		/// <summary>
		/// Builds the group box with the two-column grid (read-only charge-state text and a
		/// priority combo box) and the two radio buttons; sizes and texts come from the resource
		/// file. Adding and deleting rows is switched off, so the grid keeps the five rows
		/// PopulateGrid creates.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InclusionChargeStatesControl));
            this.m_grpBoxChargeStatePreferences = new System.Windows.Forms.GroupBox();
            this.m_grdCSPriorities = new System.Windows.Forms.DataGridView();
            this.colChargeState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPriority = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.m_radioBtnHighestAbundanceChargeState = new System.Windows.Forms.RadioButton();
            this.m_radioBtnSpecifyChargeStates = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxChargeStatePreferences.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_grdCSPriorities)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grpBoxChargeStatePreferences
            // 
            this.m_grpBoxChargeStatePreferences.Controls.Add(this.m_grdCSPriorities);
            this.m_grpBoxChargeStatePreferences.Controls.Add(this.m_radioBtnHighestAbundanceChargeState);
            this.m_grpBoxChargeStatePreferences.Controls.Add(this.m_radioBtnSpecifyChargeStates);
            resources.ApplyResources(this.m_grpBoxChargeStatePreferences, "m_grpBoxChargeStatePreferences");
            this.m_grpBoxChargeStatePreferences.Name = "m_grpBoxChargeStatePreferences";
            this.m_grpBoxChargeStatePreferences.TabStop = false;
            // 
            // m_grdCSPriorities
            // 
            this.m_grdCSPriorities.AllowUserToAddRows = false;
            this.m_grdCSPriorities.AllowUserToDeleteRows = false;
            this.m_grdCSPriorities.AllowUserToResizeColumns = false;
            this.m_grdCSPriorities.AllowUserToResizeRows = false;
            this.m_grdCSPriorities.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_grdCSPriorities.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_grdCSPriorities.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colChargeState,
            this.colPriority});
            resources.ApplyResources(this.m_grdCSPriorities, "m_grdCSPriorities");
            this.m_grdCSPriorities.Name = "m_grdCSPriorities";
            this.m_grdCSPriorities.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // 
            // colChargeState
            // 
            this.colChargeState.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colChargeState.FillWeight = 15F;
            resources.ApplyResources(this.colChargeState, "colChargeState");
            this.colChargeState.Name = "colChargeState";
            this.colChargeState.ReadOnly = true;
            this.colChargeState.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colPriority
            // 
            this.colPriority.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colPriority.FillWeight = 20F;
            resources.ApplyResources(this.colPriority, "colPriority");
            this.colPriority.Name = "colPriority";
            this.colPriority.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // m_radioBtnHighestAbundanceChargeState
            // 
            resources.ApplyResources(this.m_radioBtnHighestAbundanceChargeState, "m_radioBtnHighestAbundanceChargeState");
            this.m_radioBtnHighestAbundanceChargeState.Name = "m_radioBtnHighestAbundanceChargeState";
            this.m_radioBtnHighestAbundanceChargeState.TabStop = true;
            this.m_radioBtnHighestAbundanceChargeState.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnSpecifyChargeStates
            // 
            resources.ApplyResources(this.m_radioBtnSpecifyChargeStates, "m_radioBtnSpecifyChargeStates");
            this.m_radioBtnSpecifyChargeStates.Name = "m_radioBtnSpecifyChargeStates";
            this.m_radioBtnSpecifyChargeStates.TabStop = true;
            this.m_radioBtnSpecifyChargeStates.UseVisualStyleBackColor = true;
            // 
            // InclusionChargeStatesControl
            // 
            this.Controls.Add(this.m_grpBoxChargeStatePreferences);
            this.Name = "InclusionChargeStatesControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxChargeStatePreferences, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxChargeStatePreferences.ResumeLayout(false);
            this.m_grpBoxChargeStatePreferences.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_grdCSPriorities)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        #region Membee Data
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_grpBoxChargeStatePreferences;
        private System.Windows.Forms.RadioButton m_radioBtnHighestAbundanceChargeState;
        private System.Windows.Forms.RadioButton m_radioBtnSpecifyChargeStates;
        private System.Windows.Forms.DataGridView m_grdCSPriorities;
        private System.Windows.Forms.DataGridViewTextBoxColumn colChargeState;
        /// <summary>
        /// Column index 1, which the validation handlers and the change check use to find priority
        /// cells.
        /// </summary>
        private System.Windows.Forms.DataGridViewComboBoxColumn colPriority;
        #endregion


    }
}
