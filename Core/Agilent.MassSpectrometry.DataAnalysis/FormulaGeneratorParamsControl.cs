/*
 * A WinForms parameter editor for a formula calculator: it shows the positive and negative charge
 * carriers, the nitrogen rule and a grid of per-element minimum and maximum counts, and writes
 * each edit back into a PSetFormulaCalculator. The ParameterSets setter picks an original/current
 * pair, and PopulateUIControl copies the current set into the controls with the handlers detached
 * so that loading does not echo back as edits. After that, the event handlers write user changes
 * into m_CurrentParamSet and then call CheckForChangesAndSetIcon, which compares against
 * m_OriginalParamSet, and ValidateCurrentParameterSet, which sets error icons. The element grid is
 * bound to m_DataTable, whose row i is kept aligned with ElementLimits[i] by every add, update and
 * delete path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Exposes state only through IParamControl.ParameterSets; the single-set CurrentParameterSet
	/// and OriginalParameterSet properties throw.
	/// </summary>
	public class FormulaGeneratorParamsControl : BaseUIParamControl, IParamControl
	{
		#region Data members

		/// <summary>
		/// Baseline set; change icons appear where the current set differs from it.
		/// </summary>
		protected PSetFormulaCalculator m_OriginalParamSet;
		/// <summary>
		/// Set that receives every edit made in the controls; most handlers dereference it, so it
		/// must be assigned through ParameterSets before the user edits anything.
		/// </summary>
		protected PSetFormulaCalculator m_CurrentParamSet;
		/// <summary>
		/// Limits PartialDataChangeEvent to one firing per assignment of ParameterSets, unless the
		/// combo being typed in carries an error or warning icon.
		/// </summary>
		private bool m_EventRaised = false;

        /// <summary>
        /// Grid data source; row i mirrors ElementLimits[i], and the handlers rely on that index
        /// mapping when they update or delete.
        /// </summary>
        private DataTable m_DataTable;
        /// <summary>
        /// Snapshot of the row taken in BeforeRowUpdate so that a failed conversion can restore
        /// both the list entry and the table row.
        /// </summary>
        private string m_PrevElement;
        private System.Int64 m_PrevMinVal;
        private System.Int64 m_PrevMaxVal;
		private static TraceSwitch ts = new TraceSwitch("FormulaGeneratorParamsControl", "FormulaGeneratorParamsControl debugging");

		private System.ComponentModel.IContainer components;

		private bool m_ShowErrorProviderIcons = true;

		/// <summary>
		/// Eight parameter keys, four of which (maximum mass, m/z error, score, error units) have
		/// no control in this class; both lists go to SetErrorAndWarningProviderForControls when
		/// the set validates.
		/// </summary>
		protected List<string> m_ListOfKeys = new List<string>();
		protected List<Control> m_ListOfControls = new List<Control>();

		/// <summary>
		/// Token stored in the parameter set for an electron carrier; the combos show the localized
		/// str_Electron text instead, and the code translates between the two in both directions.
		/// </summary>
		private static string m_electron = "electron";
        /// <summary>
        /// Localized header strings serve both as DataTable column names and as the keys used to
        /// write rollback values into rows.
        /// </summary>
        private string ELEMENT_STR = Properties.Resources.str_Element;
        private string MINIMUM_STR = Properties.Resources.str_Min;
        private string MAXIMUM_STR = Properties.Resources.str_Max;

		#endregion

		#region Constructor

		public FormulaGeneratorParamsControl()
		{
            InitializeComponent();
            // Captions come from resources at run time, so they follow the current UI culture
            // rather than the designer layout.
            this.groupBox1.Text = Properties.Resources.str_ChargeCarriers;
            this.groupBox3.Text = Properties.Resources.str_ElementLimits;
            this.label1.Text = Properties.Resources.str_PositiveIons;
            this.label2.Text = Properties.Resources.str_NegativeIons;
            this.label3.Text = Properties.Resources.str_MSIons;

			// All three providers place their icons at the same corner of the grid, so they stack
			// rather than spread across the table.
			m_ChangeProvider.SetIconAlignment(this.m_TableElementLimits, ErrorIconAlignment.TopRight);
			m_ErrorProvider.SetIconAlignment(this.m_TableElementLimits, ErrorIconAlignment.TopRight);
			m_WarningProvider.SetIconAlignment(this.m_TableElementLimits, ErrorIconAlignment.TopRight);

            // Both grid error events are handled below so that bad cell input reverts silently
            // instead of showing the grid's own dialog.
            this.m_TableElementLimits.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(m_TableElementLimits_CellDataError);
            this.m_TableElementLimits.Error += new ErrorEventHandler(m_TableElementLimits_Error);

            m_DataTable = new DataTable();
            // Invariant locale on the table; the columns are added without a type, so they are
            // string columns and the numeric limits are stored as text and parsed back in
            // BeforeRowUpdate.
            m_DataTable.Locale = CultureInfo.InvariantCulture;
            m_DataTable.Columns.Add(ELEMENT_STR);
            m_DataTable.Columns.Add(MINIMUM_STR);
            m_DataTable.Columns.Add(MAXIMUM_STR);
            m_TableElementLimits.DataSource = m_DataTable;
            // Sorting is disabled so the displayed row order stays equal to list order, which the
            // index-based update and delete code depends on.
            m_TableElementLimits.DisplayLayout.Bands[0].Columns[0].SortIndicator = SortIndicator.Disabled;
            m_TableElementLimits.DisplayLayout.Bands[0].Columns[1].SortIndicator = SortIndicator.Disabled;
            m_TableElementLimits.DisplayLayout.Bands[0].Columns[2].SortIndicator = SortIndicator.Disabled;
            // The element symbol cannot be edited in place; new symbols enter only through the
            // text box and the Add button.
            m_TableElementLimits.DisplayLayout.Bands[0].Columns[0].CellActivation = Activation.ActivateOnly;
            m_TableElementLimits.DisplayLayout.Bands[0].Columns[0].Width = 87;
            m_TableElementLimits.DisplayLayout.Bands[0].Columns[1].Width = 87;
            m_TableElementLimits.DisplayLayout.Bands[0].Columns[2].Width = 87;

			// Tags must be set before the handlers are attached, because the charge-carrier
			// validating handler reads cb.Tag to pick the parameter key.
			AssociateControlsWithParameters();
			EnableEventHandlers();

			m_Timer.Tick += new EventHandler(m_Timer_Tick);

			// One slot, filled by the ParameterSets setter with the chosen original/current pair.
			m_PSets = new PSetReferences[1];

            // Add stays disabled until m_TextElement holds a valid element that is not already
            // listed.
            this.m_BtnAdd.Enabled = false;
            Bitmap deleteBitmap = Properties.Resources.DELETE;
            deleteBitmap.MakeTransparent();
            m_BtnDelete.Image = deleteBitmap;
            // At construction this normally yields false; AfterSelectChange keeps it updated
            // afterwards.
            this.m_BtnDelete.Enabled = Convert.ToBoolean(this.m_TableElementLimits.Selected.Rows.Count > 0, CultureInfo.CurrentUICulture);
        }

        #endregion

        #region Public Members (Implemented from IParamControl)

        /// <summary>
        /// Delegates to the base class's forced validation.
        /// </summary>
        void IParamControl.ForceValidation()
        {
			DoForcedValidation();
		}

        bool IParamControl.AreParameterSetsEqual()
        {
			// Trace output is written only when the switch is at Info level or higher.
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			return AreAllParameterSetsEqual();
        }

        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			// The UI is rebuilt only when the base reset to defaults succeeds; errors are cleared
			// before revalidation so that the icons reflect only the defaulted values.
			if( SetParameterSetsToDefault() )
			{
				PopulateUIControl(m_CurrentParamSet);
				CheckForChangesAndSetIcon();
				ResetErrorState();
				ValidateCurrentParameterSet();
			}
		}

        string IParamControl.ErrorMessage
        {
			get { return m_ErrorInfo; }
		}

        bool IParamControl.IsCurrentSetValid()
        {
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			return AreCurrentSetsValid();
        }

        void IParamControl.Reset()
        {
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			// Same refresh sequence as Default: repopulate, mark changes, clear old errors, then
			// validate.
			if( ResetUIControl() )
			{
				PopulateUIControl(m_CurrentParamSet);
				CheckForChangesAndSetIcon();
				ResetErrorState();
				ValidateCurrentParameterSet();
			}
		}

		IParameterSet IParamControl.CurrentParameterSet
		{
            // Callers must use ParameterSets; these single-set accessors are not supported in
            // either direction.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
		}

		IParameterSet IParamControl.OriginalParameterSet
		{
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
		}

		PSetReferences[] IParamControl.ParameterSets
		{
			get { return m_PSets; }
			set
			{
				// A null array, or one with no entry whose original and current sets are both
				// PSetFormulaCalculator, leaves the control unchanged; only the first matching
				// entry is used.
				if( value != null )
				{
					// Go thru the list of PSets passed in and take the first one whose
					// original and current sets are both PSetFormulaCalculator.
					PSetFormulaCalculator origPSet = null;
					PSetFormulaCalculator currPSet = null;
					foreach( PSetReferences psetRef in value )
					{
						origPSet = psetRef.OriginalPSet as PSetFormulaCalculator;
						if( origPSet != null )
						{
							currPSet = psetRef.CurrentPSet as PSetFormulaCalculator;
							if( currPSet != null )
							{
								m_OriginalParamSet = origPSet;
								m_CurrentParamSet = currPSet;

								m_PSets[0].OriginalPSet = m_OriginalParamSet;
								m_PSets[0].CurrentPSet = m_CurrentParamSet;

								PopulateUIControl(m_CurrentParamSet);
								CheckForChangesAndSetIcon();
								ValidateCurrentParameterSet();

								// Re-arms the one-shot PartialDataChangeEvent for the newly loaded
								// set.
								m_EventRaised = false;

								break;
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// The flag is stored but is not read elsewhere in this class.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        /// <summary>
        /// Raised asynchronously from ThrowPartialDataChangeEvent when the user types into a
        /// charge-carrier combo.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

		#endregion

		#region Protected Members

		/// <summary>
		/// Must stay paired with DisableEventHandlers: removal works by delegate equality, so each
		/// handler added here needs a matching line there.
		/// </summary>
		private void EnableEventHandlers()
		{
			this.m_TextElement.TextChanged += new EventHandler(m_TextElement_TextChanged);
			this.m_TableElementLimits.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(m_TableElementLimits_BeforeRowsDeleted);
            this.m_TableElementLimits.BeforeRowUpdate += new CancelableRowEventHandler(m_TableElementLimits_BeforeRowUpdate);
            this.m_TableElementLimits.AfterSelectChange += new AfterSelectChangeEventHandler(m_TableElementLimits_AfterSelectChange);
			this.m_ComboPosChargeCarrier.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
			this.m_ComboNegChargeCarrier.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
			this.m_ComboPosChargeCarrier.Validating += new CancelEventHandler(OnComboChargeCarrierValidating);
			this.m_ComboPosChargeCarrier.SelectedIndexChanged += new EventHandler(OnComboSelectedIndexChanged);
			this.m_ComboNegChargeCarrier.Validating += new CancelEventHandler(OnComboChargeCarrierValidating);
			this.m_ComboNegChargeCarrier.SelectedIndexChanged += new EventHandler(OnComboSelectedIndexChanged);
			this.m_ComboNitrogenRule.SelectedIndexChanged += new EventHandler(m_ComboNitrogenRule_SelectedIndexChanged);
			this.groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
			this.groupBox2.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
			this.groupBox3.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
		}

		/// <summary>
		/// Used around programmatic filling so that setting combo text or selection does not write
		/// back into the parameter set or trigger validation.
		/// </summary>
		private void DisableEventHandlers()
		{
			m_TextElement.TextChanged -= new EventHandler(m_TextElement_TextChanged);
			m_TableElementLimits.BeforeRowsDeleted -= new BeforeRowsDeletedEventHandler(m_TableElementLimits_BeforeRowsDeleted);
            m_TableElementLimits.BeforeRowUpdate -= new CancelableRowEventHandler(m_TableElementLimits_BeforeRowUpdate);
            m_TableElementLimits.AfterSelectChange -= new AfterSelectChangeEventHandler(m_TableElementLimits_AfterSelectChange);
			m_ComboPosChargeCarrier.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
			m_ComboNegChargeCarrier.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
			m_ComboPosChargeCarrier.Validating -= new CancelEventHandler(OnComboChargeCarrierValidating);
			m_ComboPosChargeCarrier.SelectedIndexChanged -= new EventHandler(OnComboSelectedIndexChanged);
			m_ComboNegChargeCarrier.Validating -= new CancelEventHandler(OnComboChargeCarrierValidating);
			m_ComboNegChargeCarrier.SelectedIndexChanged -= new EventHandler(OnComboSelectedIndexChanged);
			this.m_ComboNitrogenRule.SelectedIndexChanged -= new EventHandler(m_ComboNitrogenRule_SelectedIndexChanged);
			this.groupBox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
			this.groupBox2.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
			this.groupBox3.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
		}

		/// <summary>
		/// Associates the parameter of a PSet with the UI control.
		/// </summary>
		private void AssociateControlsWithParameters()
		{
			// The Tag holds the parameter key; OnComboChargeCarrierValidating uses it to decide
			// which carrier property to set.
			m_ComboPosChargeCarrier.Tag = PSetFormulaCalculator.KeyPosChargeCarrier;
			m_ComboNegChargeCarrier.Tag = PSetFormulaCalculator.KeyNegChargeCarrier;
			m_ComboNitrogenRule.Tag = PSetFormulaCalculator.KeyNitrogenRule;
			m_TableElementLimits.Tag = PSetFormulaCalculator.KeyElementLimits;
			

			// Order is kept alongside m_ListOfControls; the utility receives both lists together.
			m_ListOfKeys.Add(PSetFormulaCalculator.KeyPosChargeCarrier);
			m_ListOfKeys.Add(PSetFormulaCalculator.KeyNegChargeCarrier);
			m_ListOfKeys.Add(PSetFormulaCalculator.KeyNitrogenRule);
			m_ListOfKeys.Add(PSetFormulaCalculator.KeyMaximumMass);
			m_ListOfKeys.Add(PSetFormulaCalculator.KeyMaximumMzError);
			m_ListOfKeys.Add(PSetFormulaCalculator.KeyMinimumScore);
			m_ListOfKeys.Add(PSetFormulaCalculator.KeyMzErrorUnits);
			m_ListOfKeys.Add(PSetFormulaCalculator.KeyElementLimits);

			m_ListOfControls.Add(m_ComboPosChargeCarrier);
			m_ListOfControls.Add(m_ComboNegChargeCarrier);
			m_ListOfControls.Add(m_ComboNitrogenRule);		
			m_ListOfControls.Add(m_TableElementLimits);
		}

		/// <summary>
		/// Fills the combo boxes wit valid/allowed choices.
		/// </summary>
		private void FillChargeCarriersCombos(PSetFormulaCalculator paramSet)
		{
			// Fixed choice list; the combos are DropDown style, so users can also type a value
			// that is not listed, which is then accepted or rejected by the parameter setter.
			m_ComboPosChargeCarrier.Items.Clear();
			//Positive
			m_ComboPosChargeCarrier.Items.Add("H");
			m_ComboPosChargeCarrier.Items.Add("Na");
			m_ComboPosChargeCarrier.Items.Add("K");
			m_ComboPosChargeCarrier.Items.Add("NH4");
			m_ComboPosChargeCarrier.Items.Add("C2H5");
			m_ComboPosChargeCarrier.Items.Add("C3H5");
			m_ComboPosChargeCarrier.Items.Add("C4H9");
			// The localized electron label is always the last entry and maps to the "electron"
			// token in the model.
			m_ComboPosChargeCarrier.Items.Add(Properties.Resources.str_Electron);

			//Negative
			m_ComboNegChargeCarrier.Items.Clear();
			m_ComboNegChargeCarrier.Items.Add("H");
			m_ComboNegChargeCarrier.Items.Add("Cl");
			m_ComboNegChargeCarrier.Items.Add("Br");
			m_ComboNegChargeCarrier.Items.Add("COOH");
			m_ComboNegChargeCarrier.Items.Add("CF3COO");
			m_ComboNegChargeCarrier.Items.Add("CH3COOH");
			m_ComboNegChargeCarrier.Items.Add(Properties.Resources.str_Electron);
		}

		/// <summary>
		/// Fills the combo.
		/// </summary>
		private void FillNitrogenRuleCombo()
		{
			// Item order Ignore, Encourage, Discourage must match the index switch in
			// m_ComboNitrogenRule_SelectedIndexChanged.
			m_ComboNitrogenRule.Items.Clear();
			
			m_ComboNitrogenRule.Items.Add(BaseUtilities.GetEnumString(NitrogenRule.Ignore, true));
			m_ComboNitrogenRule.Items.Add(BaseUtilities.GetEnumString(NitrogenRule.Encourage, true));
			m_ComboNitrogenRule.Items.Add(BaseUtilities.GetEnumString(NitrogenRule.Discourage, true));
		}
		/// <summary>
		/// Rebuilds the table from the list in list order, so row i always corresponds to
		/// ElementLimits[i] after a load.
		/// </summary>
		private void FillElementListTable(PSetFormulaCalculator paramSet)
        {
            ICoreList<IElementLimit> elementList = paramSet.ElementLimits;

            m_DataTable.Rows.Clear();
            for (int i = 0; i < elementList.Count; i++)
            {
                string elementSymbol = elementList[i].Element;
                Int64 minVal = elementList[i].MinimumNumber;
                Int64 maxVal = elementList[i].MaximumNumber;

                //         Element        Minimum    Maximum
                Object[] itemArray = { elementSymbol, minVal, maxVal };
                m_DataTable.Rows.Add(itemArray);
            }
		}

		protected virtual void PopulateUIControl(PSetFormulaCalculator paramSet)
		{
			// Handlers are detached for the whole fill; with a null set the controls keep their
			// previous contents and only the handlers are re-attached.
			DisableEventHandlers();

			if( paramSet != null )
			{
				FillChargeCarriersCombos(paramSet);
				// Converts the model token to the localized label shown to the user.
				if( paramSet.PositiveAssumedChargeCarrier == m_electron )
				{
					m_ComboPosChargeCarrier.Text = Properties.Resources.str_Electron;
				}
				else
				{
					m_ComboPosChargeCarrier.Text = paramSet.PositiveAssumedChargeCarrier;
				}
				if( paramSet.NegativeAssumedChargeCarrier == m_electron )
				{
					m_ComboNegChargeCarrier.Text = Properties.Resources.str_Electron;			
				}
				else
				{
					m_ComboNegChargeCarrier.Text = paramSet.NegativeAssumedChargeCarrier;
				}
				
				FillNitrogenRuleCombo();
				// Uses the same GetEnumString conversion as the fill, so the string matches an
				// existing item exactly.
				m_ComboNitrogenRule.SelectedItem = BaseUtilities.GetEnumString(paramSet.NitrogenRule,true);

				FillElementListTable(paramSet);
			}
			EnableEventHandlers();
		}

		/// <summary>
		/// On success, every listed key/control pair is refreshed; otherwise each of the four
		/// controls is checked individually and m_ErrorInfo accumulates the message passed by
		/// reference.
		/// </summary>
		protected virtual void ValidateCurrentParameterSet()
		{
			if( m_CurrentParamSet.Validate() )
			{
				UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
			}
			else
			{
				// Set Error/Warning icons for Invalid Parameters.
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboPosChargeCarrier, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboNegChargeCarrier, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboNitrogenRule, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TableElementLimits, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
			}
		}

		protected virtual void ResetErrorState()
		{
			// Reset the state of the error providers for the controls (in the group box)
			UIControlUtilities.ResetErrorState(new Control[] { m_ComboPosChargeCarrier, m_ComboNegChargeCarrier, m_ComboNitrogenRule, m_TableElementLimits}, m_ErrorProvider);
		}

		/// <summary>
		/// The combos are compared by passing the original value as a string; for nitrogen it uses
		/// the same enum text the combo displays.
		/// </summary>
		protected virtual void CheckForChangesAndSetIcon()
		{
			string originalValue = m_OriginalParamSet.PositiveAssumedChargeCarrier;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboPosChargeCarrier,
							m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

			originalValue = m_OriginalParamSet.NegativeAssumedChargeCarrier;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboNegChargeCarrier,
							m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

			originalValue = BaseUtilities.GetEnumString(m_OriginalParamSet.NitrogenRule,true);
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboNitrogenRule,
							m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

			string mesg = Properties.Resources.mesg_ValueChange;
			// The element limits have no single text value, so the two parameter values are
			// compared with Equals; on a difference, the other icons are cleared first so that
			// only the change icon shows.
			if( !m_CurrentParamSet[PSetFormulaCalculator.KeyElementLimits].Equals(m_OriginalParamSet[PSetFormulaCalculator.KeyElementLimits]) )
			{
				UIControlUtilities.ClearIcons(m_TableElementLimits, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
				m_ChangeProvider.SetError(m_TableElementLimits, mesg);
				UIControlUtilities.SetToolTip(m_ToolTip, m_TableElementLimits, mesg);
			}
			else
			{
				m_ChangeProvider.SetError(m_TableElementLimits, string.Empty);
				UIControlUtilities.SetToolTip(m_ToolTip, m_TableElementLimits, string.Empty);
			}
		}

		#endregion

		#region Events

        /// <summary>
        /// Each tick is handed to the shared utility, which is started after an invalid
        /// charge-carrier entry.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
			UIControlUtilities.HandleTimerEvent(m_Timer);
        }

		private void ClearIcons(Control control)
		{
			UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
		}


        /// <summary>
        /// Invalid cell input, such as text in a numeric column that the grid rejects, reverts to
        /// the old value without raising the grid's error event.
        /// </summary>
        void m_TableElementLimits_CellDataError(object sender, CellDataErrorEventArgs e)
        {
            e.RaiseErrorEvent = false;
            e.RestoreOriginalValue = true;
        }

        void m_TableElementLimits_Error(object sender, ErrorEventArgs e)
        {
            // Cancels the grid's own error handling, which suppresses its default message.
            e.Cancel = true;
        }

        /// <summary>
        /// Enables Add only for a recognised element symbol that is not already in the list; D and
        /// [2H] count as the same element, so with "D" listed, typing "[2H]" keeps Add disabled.
        /// </summary>
        private void m_TextElement_TextChanged(object sender, EventArgs e)
        {
            if (MSCalculator.SymbolIsElement(m_TextElement.Text))
            {
				bool exists = false;
				for (int i = 0; i < m_CurrentParamSet.ElementLimits.Count; i++)
				{
					//check for Deuterium/[2H]
					if ((m_CurrentParamSet.ElementLimits[i].Element == "[2H]") || (m_CurrentParamSet.ElementLimits[i].Element == "D"))
					{
						//if there's a match
						if ((m_TextElement.Text.Trim() == "[2H]") || (m_TextElement.Text.Trim() == "D"))
						{ exists = true; }
					}
					// The comparison trims the text, while the SymbolIsElement check above
					// receives the untrimmed text.
					if (m_TextElement.Text.Trim() == m_CurrentParamSet.ElementLimits[i].Element)
					{ exists = true; }

				}

				if (!exists)
				{
					m_BtnAdd.Enabled = true;
				}
				else
				{ m_BtnAdd.Enabled = false; }
            }
            else m_BtnAdd.Enabled = false;
        }

        /// <summary>
        /// Copies the edited row into the list entry with the same index and commits it; rows past
        /// the end of the list are ignored.
        /// </summary>
        private void m_TableElementLimits_BeforeRowUpdate(object sender, CancelableRowEventArgs e)
        {
            int index = e.Row.Index;
            ICoreList<IElementLimit> elementList = m_CurrentParamSet.ElementLimits;
            if (index < elementList.Count)
            {
                try
                {
                    // Previous values are captured before any field is overwritten, so the catch
                    // block can restore a half-applied edit.
                    m_PrevElement = elementList[index].Element;
					m_PrevMinVal = elementList[index].MinimumNumber;
                    m_PrevMaxVal = elementList[index].MaximumNumber;
                    elementList[index].Element = e.Row.Cells[0].Value.ToString();
					// Parsed with the UI culture; for example "abc" or "1.5" throws a
					// FormatException, a SystemException, which triggers the rollback below.
					elementList[index].MinimumNumber = Convert.ToInt64(e.Row.Cells[1].Value, CultureInfo.CurrentUICulture);
					elementList[index].MaximumNumber = Convert.ToInt64(e.Row.Cells[2].Value, CultureInfo.CurrentUICulture);
                    // Assigning the list to itself pushes the edited list into the parameter, so
                    // change detection and validation see the new values.
                    m_CurrentParamSet.ElementLimits = m_CurrentParamSet.ElementLimits;
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (SystemException)
                {
					// Both the model and the table row are reset, so grid and list stay identical
					// after a rejected edit.
					elementList[index].Element = m_PrevElement;
                    m_DataTable.Rows[index][ELEMENT_STR] = m_PrevElement;
					elementList[index].MinimumNumber = m_PrevMinVal;
					m_DataTable.Rows[index][MINIMUM_STR] = m_PrevMinVal;
					elementList[index].MaximumNumber = m_PrevMaxVal;
					m_DataTable.Rows[index][MAXIMUM_STR] = m_PrevMaxVal;
                }
            }

        }

		/// <summary>
		/// Appends a new limit in the same position in both the list and the table, keeping the
		/// row-to-index mapping; the min and max are whatever a new ElementLimit starts with.
		/// </summary>
		private void m_BtnAdd_Click(object sender, EventArgs e)
        {
            IElementLimit elementLimit = new ElementLimit();
            elementLimit.Element = m_TextElement.Text.Trim();

            // setting the value creates the parameter and resets the list via two operations
            // adding the element will support this in an ordered way.
            m_CurrentParamSet.ElementLimits.Add(elementLimit);
            // Self-assignment commits the added entry to the parameter, as described in the
            // comment above.
            m_CurrentParamSet.ElementLimits = m_CurrentParamSet.ElementLimits;

            string elementSymbol = elementLimit.Element;
            Int64 temp = elementLimit.MinimumNumber;
            Int64 temp2 = elementLimit.MaximumNumber;
            //         Element        Minimum    Maximum
            Object[] itemArray = {elementSymbol, temp, temp2 };
            m_DataTable.Rows.Add(itemArray);

            // Activates the newly added last row so the user sees where the element went.
            m_TableElementLimits.Rows[m_TableElementLimits.Rows.Count - 1].Cells[0].Activate();
            CheckForChangesAndSetIcon();
			ValidateCurrentParameterSet();

            m_BtnAdd.Enabled = false;
            // Clearing the text raises TextChanged, which re-evaluates the Add button.
            m_TextElement.Text = String.Empty;
        }

        /// <summary>
        /// Removes the selected rows from the table and from the list of element limits.
        /// </summary>
        void OnDeleteRow()
        {
            // Walks backwards so that removing a row does not shift rows still to be checked; with
            // rows 1 and 3 selected, 3 is removed first and 1 then still points to the right row.
            for (int i = m_TableElementLimits.Rows.Count - 1; i >= 0; i--)
            {
				if (m_TableElementLimits.Rows[i].Selected)
                {
					m_DataTable.Rows.RemoveAt(i);
					// The guard skips list removal for table rows that have no list entry.
					if (i < m_CurrentParamSet.ElementLimits.Count)
					{
						m_CurrentParamSet.ElementLimits.RemoveAt(i);
					}
                }
            }

            m_BtnDelete.Enabled = false;

            // Commits the shortened list before updating icons and validation.
            m_CurrentParamSet.ElementLimits = m_CurrentParamSet.ElementLimits;
            CheckForChangesAndSetIcon();
			ValidateCurrentParameterSet();
        }

        private void m_BtnDelete_Click(object sender, EventArgs e)
        {
            OnDeleteRow();
        }

        /// <summary>
        /// The grid's own delete is cancelled and routed through OnDeleteRow, so rows leave the
        /// table and the list together, without the grid's prompt.
        /// </summary>
        private void m_TableElementLimits_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            e.DisplayPromptMsg = false;
            OnDeleteRow();
            e.Cancel = true;
        }
		void m_TableElementLimits_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
        {
         // Only row-selection changes affect the Delete button; cell or column selection is
         // ignored.
         if( e.Type == typeof(Infragistics.Win.UltraWinGrid.UltraGridRow) )
             {
              this.m_BtnDelete.Enabled = Convert.ToBoolean(this.m_TableElementLimits.Selected.Rows.Count > 0, CultureInfo.CurrentUICulture);
             }
         } 

		/// <summary>
		/// Runs the same apply-and-validate logic as Validating, so a pick from the list takes
		/// effect immediately; the Cancel set on the throwaway args has no effect.
		/// </summary>
		private void OnComboSelectedIndexChanged(object sender, EventArgs e)
		{
			CancelEventArgs args = new CancelEventArgs();
			OnComboChargeCarrierValidating(sender, args);
		}

		private void OnComboChargeCarrierValidating(object sender, CancelEventArgs e)
		{
			ComboBox cb = sender as ComboBox;

			// Tag holds the parameter key set in AssociateControlsWithParameters; these handlers
			// are attached only to the two charge-carrier combos.
			string paramKey = cb.Tag.ToString();
			string valueToBeTested = cb.Text;
            // The stored string is read before anything is written, so the catch block can restore
            // it if the setter rejects the new value.
            string initialValue = (((ParameterSet)m_CurrentParamSet)[paramKey] as IStringParameter).Value;
            string currentText = initialValue;

            try
			{
				if( paramKey == PSetFormulaCalculator.KeyPosChargeCarrier )
				{
					// The localized label is translated back to the model token before storing.
					if( valueToBeTested == Properties.Resources.str_Electron )
            {
                        m_CurrentParamSet.PositiveAssumedChargeCarrier = m_electron;
            }
            else
            {
                        m_CurrentParamSet.PositiveAssumedChargeCarrier = valueToBeTested;
					}
				}
				else if( paramKey == PSetFormulaCalculator.KeyNegChargeCarrier )
				{
					if( valueToBeTested == Properties.Resources.str_Electron )
					{
                        m_CurrentParamSet.NegativeAssumedChargeCarrier = m_electron;
					}
					else
					{
                        m_CurrentParamSet.NegativeAssumedChargeCarrier = valueToBeTested;
			}
				}

				// When the text matches the value stored before this call, the shared warning
				// check runs, and a false result cancels validation and skips the icon refresh.
				if( valueToBeTested == currentText )
				{
					if( UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, cb) == false )
					{
                        e.Cancel = true;
                        return;
			}
				}

				CheckForChangesAndSetIcon();
				ValidateCurrentParameterSet();
			}
			catch( SystemException )
			{
				(((ParameterSet)m_CurrentParamSet)[paramKey] as IStringParameter).Value = initialValue;
				cb.Text = currentText;

				UIControlUtilities.ClearIcons(cb, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
				// An empty entry is shown in the message as the str_Empty label rather than as a
				// blank.
				if( valueToBeTested == string.Empty )
				{
					valueToBeTested = Properties.Resources.str_Empty;
				}
				string mesg = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.mesg_InvalidValue, valueToBeTested);
                m_WarningProvider.SetError(cb, mesg);
                UIControlUtilities.SetToolTip(m_ToolTip, cb, mesg);
				// Starts the timer handled by m_Timer_Tick after the warning is set.
				m_Timer.Enabled = true;
				m_Timer.Start();
				// Cancelling Validating keeps focus in the combo until the user enters an
				// acceptable value.
				e.Cancel = true;
			}
		}

		private void m_ComboNitrogenRule_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index follows the fill order in FillNitrogenRuleCombo; with no selection (-1) the
			// rule is unchanged, but icons and validation are still refreshed.
			int index = this.m_ComboNitrogenRule.SelectedIndex;
			switch( index )
			{
				case 0:
					m_CurrentParamSet.NitrogenRule = NitrogenRule.Ignore;
					break;
				case 1:
					m_CurrentParamSet.NitrogenRule = NitrogenRule.Encourage;
					break;
				case 2:
					m_CurrentParamSet.NitrogenRule = NitrogenRule.Discourage;
					break;
			}
			CheckForChangesAndSetIcon();
			ValidateCurrentParameterSet();
		}

		private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
		{
            Control c = sender as Control;
			// When the combo shows an error or warning, typing clears its icons and fires the
			// event on every key press; otherwise the event fires only once until m_EventRaised is
			// reset.
			if( m_ErrorProvider.GetError(c) != string.Empty || m_WarningProvider.GetError(c) != string.Empty )
			{
				ClearIcons(c);
				EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
			}
			else
			{
				if( m_EventRaised == false )
				{
					EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
					m_EventRaised = true;
				}
			}
		}

		private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
		{
			// Forwards clicks on the group boxes to this control's own OnMouseDown, so subscribers
			// see them as clicks on the control.
			base.OnMouseDown(e);
		}
		#endregion

		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			// Releases designer components; the base call then disposes the child controls.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Designer layout: most sizes, positions and texts come from the resource file through
        /// ApplyResources, and the grid appearance objects set colors, borders and editing
        /// behaviour.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormulaGeneratorParamsControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_ComboNitrogenRule = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_ComboNegChargeCarrier = new System.Windows.Forms.ComboBox();
            this.m_ComboPosChargeCarrier = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_TextElement = new System.Windows.Forms.TextBox();
            this.m_BtnDelete = new System.Windows.Forms.Button();
            this.m_BtnAdd = new System.Windows.Forms.Button();
            this.m_TableElementLimits = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_TableElementLimits)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_ComboNitrogenRule);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.m_ComboNegChargeCarrier);
            this.groupBox1.Controls.Add(this.m_ComboPosChargeCarrier);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_ComboNitrogenRule
            // 
            this.m_ComboNitrogenRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboNitrogenRule.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboNitrogenRule, "m_ComboNitrogenRule");
            this.m_ComboNitrogenRule.Name = "m_ComboNitrogenRule";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_ComboNegChargeCarrier
            // 
            this.m_ComboNegChargeCarrier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.m_ComboNegChargeCarrier.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboNegChargeCarrier, "m_ComboNegChargeCarrier");
            this.m_ComboNegChargeCarrier.Name = "m_ComboNegChargeCarrier";
            // 
            // m_ComboPosChargeCarrier
            // 
            this.m_ComboPosChargeCarrier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.m_ComboPosChargeCarrier.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboPosChargeCarrier, "m_ComboPosChargeCarrier");
            this.m_ComboPosChargeCarrier.Name = "m_ComboPosChargeCarrier";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_TextElement);
            this.groupBox3.Controls.Add(this.m_BtnDelete);
            this.groupBox3.Controls.Add(this.m_BtnAdd);
            this.groupBox3.Controls.Add(this.m_TableElementLimits);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // m_TextElement
            // 
            resources.ApplyResources(this.m_TextElement, "m_TextElement");
            this.m_TextElement.Name = "m_TextElement";
            // 
            // m_BtnDelete
            // 
            resources.ApplyResources(this.m_BtnDelete, "m_BtnDelete");
            this.m_BtnDelete.Name = "m_BtnDelete";
            this.m_BtnDelete.UseVisualStyleBackColor = true;
            this.m_BtnDelete.Click += new System.EventHandler(this.m_BtnDelete_Click);
            // 
            // m_BtnAdd
            // 
            resources.ApplyResources(this.m_BtnAdd, "m_BtnAdd");
            this.m_BtnAdd.Name = "m_BtnAdd";
            this.m_BtnAdd.UseVisualStyleBackColor = true;
            this.m_BtnAdd.Click += new System.EventHandler(this.m_BtnAdd_Click);
            // 
            // m_TableElementLimits
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.m_TableElementLimits.DisplayLayout.Appearance = appearance1;
            this.m_TableElementLimits.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.m_TableElementLimits.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.m_TableElementLimits.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.m_TableElementLimits.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
            this.m_TableElementLimits.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.ExtendFirstCell;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.m_TableElementLimits.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_TableElementLimits.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.m_TableElementLimits.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.m_TableElementLimits.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_TableElementLimits.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.m_TableElementLimits.DisplayLayout.MaxColScrollRegions = 1;
            this.m_TableElementLimits.DisplayLayout.MaxRowScrollRegions = 1;
            this.m_TableElementLimits.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.m_TableElementLimits.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            this.m_TableElementLimits.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            this.m_TableElementLimits.DisplayLayout.Override.CardAreaAppearance = appearance5;
            appearance6.BorderColor = System.Drawing.Color.Silver;
            appearance6.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.m_TableElementLimits.DisplayLayout.Override.CellAppearance = appearance6;
            this.m_TableElementLimits.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.m_TableElementLimits.DisplayLayout.Override.CellPadding = 0;
            appearance7.BackColor = System.Drawing.SystemColors.Control;
            appearance7.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance7.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance7.BorderColor = System.Drawing.SystemColors.Window;
            this.m_TableElementLimits.DisplayLayout.Override.GroupByRowAppearance = appearance7;
            resources.ApplyResources(appearance9, "appearance8");
            appearance9.ForceApplyResources = "TextHAlign";
            this.m_TableElementLimits.DisplayLayout.Override.HeaderAppearance = appearance9;
            this.m_TableElementLimits.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.ExternalSortSingle;
            appearance12.BackColor = System.Drawing.SystemColors.Window;
            appearance12.BorderColor = System.Drawing.Color.Silver;
            this.m_TableElementLimits.DisplayLayout.Override.RowAppearance = appearance12;
            this.m_TableElementLimits.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.m_TableElementLimits.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.m_TableElementLimits.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            appearance16.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_TableElementLimits.DisplayLayout.Override.TemplateAddRowAppearance = appearance16;
            this.m_TableElementLimits.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.m_TableElementLimits.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.m_TableElementLimits.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            resources.ApplyResources(this.m_TableElementLimits, "m_TableElementLimits");
            this.m_TableElementLimits.Name = "m_TableElementLimits";
            // 
            // FormulaGeneratorParamsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "FormulaGeneratorParamsControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_TableElementLimits)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Designer-created controls; most are protected internal, so derived classes and
        /// same-assembly code can reach and adjust them.
        /// </summary>
        protected GroupBox groupBox1;
        protected internal Label label1;
        protected internal Label label2;
        protected internal ComboBox m_ComboNegChargeCarrier;
        protected internal ComboBox m_ComboPosChargeCarrier;
        protected internal GroupBox groupBox2;
        protected internal ComboBox m_ComboNitrogenRule;
        protected internal GroupBox groupBox3;
        protected internal Button m_BtnAdd;
        protected internal Button m_BtnDelete;
        protected internal TextBox m_TextElement;
        protected internal Label label3;
        protected internal Infragistics.Win.UltraWinGrid.UltraGrid m_TableElementLimits;
	}
}
