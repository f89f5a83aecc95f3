/*
 * Lets the user edit how spectra are displayed: m/z and mass precision digits, the maximum number
 * of preview and results panes, the plot line style, ion symbol fill and colour, structure
 * display, and expanded plot titles. The host hands in pairs of original and current parameter
 * sets through IParamControl.ParameterSets, and the setter sorts them by type into the six m_PSets
 * slots and the typed fields. Once all six kinds are known, PopulateUIControl copies the current
 * values into the controls. It detaches every handler first and reattaches them afterwards, so
 * loading values does not count as a user edit. Default and Reset reuse the same refill,
 * change-icon, error-reset and validation sequence.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Agilent.MassHunter.Quantitative.DataAnalysis.ImpExpInterfaces;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Agilent.MassSpectrometry.DataAnalysis.UIUnits;
using ErrorReporting;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolTip;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// UI control to edit spectrum display settings.
    /// </summary>
    /// <remarks>
    /// The control adheres to the <see cref="IParamControl"/> interface and supports all interface methods and events.
    /// Derives from <see cref="BaseUIParamControl"/> to inherit common UI behavior.
    /// </remarks>
    public partial class SpecDisplayControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Error Message to show when value for DisplayPrecision is &lt; 0 or &gt; 20
        /// </summary>
        private const string m_PrecDigitLimitStr = "Value must be an integer >=0 and <=20";

        /// <summary>
        /// Each setting group is kept as an original/current pair, and both members of a pair
        /// always come from the same PSetReferences entry. The current set is the one the controls
        /// edit and the one Default and Reset reload from.
        /// </summary>
        private IPSetUnits m_OriginalUnits;
        private IPSetUnits m_CurrentUnits;
        private PSetPrecision m_OriginalPrecision;
        private PSetPrecision m_CurrentPrecision;
        private PSetPaneCount m_OriginalPaneCount;
        private PSetPaneCount m_CurrentPaneCount;
        private PSetMSAnnotation m_OriginalMSAnnotation;
        private PSetMSAnnotation m_CurrentMSAnnotation;
        private PSetLineDefinitions m_OriginalLineDefinition;
        private PSetLineDefinitions m_CurrentLineDefinition;
        /// <summary>
        /// Separate tooltip managers for the two precision fields and the two pane-count fields.
        /// All four are created in the constructor with the standard display style.
        /// </summary>
        private UltraToolTipManager m_ToolTipPrecValue;
        private UltraToolTipManager m_ToolTipPrecMassValue;
        private UltraToolTipManager m_ToolTipPanesPrev;
        private UltraToolTipManager m_ToolTipPanesRes;
        /// <summary>
        /// These hold the MS spectrum title definition nested inside a PSetPlotTitleDefinitions
        /// set, not the outer set itself.
        /// </summary>
        private PSetMSSpectrumPlotTitleDef m_OrgPlotTitleDefinitions;
        private PSetMSSpectrumPlotTitleDef m_CurrPlotTitleDefinitions;
        /// <summary>
        /// Cleared to false after every load through ParameterSets that reaches PopulateUIControl.
        /// </summary>
        private bool m_EventRaised;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NumericUpDown m_UpDownPanesPreview;
        private System.Windows.Forms.Label M_LabelPanes;
        private System.Windows.Forms.NumericUpDown m_UpDownPrecValue;
        private System.Windows.Forms.Label m_LabelPrec;
        private System.Windows.Forms.NumericUpDown m_UpDownPanesResults;
        private System.Windows.Forms.Label m_LabelResults;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label m_LabelPlotLines;
        private System.Windows.Forms.ComboBox m_ComboPlotLines;
        private System.Windows.Forms.GroupBox groupBox4;
        private ColorComboBox m_ColorCmbMSSelectedIon;
        private System.Windows.Forms.CheckBox m_chkBoxMSSelectedIon;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox m_chkBoxMSMSPrecursorIon;
        private System.Windows.Forms.GroupBox groupBox6;
        private ColorComboBox m_ColorCmbMSMSPrecursorIon;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label m_LabelPreview;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown m_UpDownPrecMassValue;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox m_checkBoxExpandTitle;
        private System.Windows.Forms.Label m_lblPlotTiles;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label m_lblShowStructure;
        private System.Windows.Forms.CheckBox m_chckBxShowStructure;
        private System.Windows.Forms.RadioButton m_radioBtnStructureColor;
        private System.Windows.Forms.RadioButton m_radioBtnCustomColor;
        private ColorComboBox m_colorComboBoxStructure;
        private System.Windows.Forms.GroupBox groupBox7;

        /// <summary>
        /// Defaults to true and is exposed only through the explicit
        /// IParamControl.ShowErrorProviderIcons property.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// CTOR.
        /// </summary>
        public SpecDisplayControl()
        {
            try
            {
                // The trace Finish line is written in the finally block, so it is logged even if
                // initialization throws.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                
                // Must run first, because every later statement here uses designer-created
                // controls.
                InitializeComponent();

				// Set up miscellaneous accessory properties
                AssociateControlsWithParameters();
                
				// A NumericUpDown throws if Value is set outside Minimum..Maximum. Widening every
				// spinner to the full Int64 range lets any stored value be assigned later.
				// PopulateUIControl then narrows only the two precision spinners to 0..20; the
				// pane spinners keep this wide range.
				m_UpDownPanesPreview.Minimum = Int64.MinValue;
                m_UpDownPanesPreview.Maximum = Int64.MaxValue;
                m_UpDownPrecValue.Minimum = Int64.MinValue;
                m_UpDownPrecValue.Maximum = Int64.MaxValue;
                m_UpDownPrecMassValue.Minimum = Int64.MinValue;
                m_UpDownPrecMassValue.Maximum = Int64.MaxValue;
                m_UpDownPanesResults.Minimum = Int64.MinValue;
                m_UpDownPanesResults.Maximum = Int64.MaxValue;
                

                // Handlers are attached exactly once here. PopulateUIControl detaches and
                // reattaches them around each load, so each handler stays subscribed once.
                AssignEventHandlers();
                
					// Controls to handle the detailed tooltips
                m_ToolTipPrecValue = new UltraToolTipManager();
                m_ToolTipPrecValue.DisplayStyle = ToolTipDisplayStyle.Standard;

                m_ToolTipPrecMassValue = new UltraToolTipManager();
                m_ToolTipPrecMassValue.DisplayStyle = ToolTipDisplayStyle.Standard;

                m_ToolTipPanesPrev = new UltraToolTipManager();
                m_ToolTipPanesPrev.DisplayStyle = ToolTipDisplayStyle.Standard;

                m_ToolTipPanesRes = new UltraToolTipManager();
                m_ToolTipPanesRes.DisplayStyle = ToolTipDisplayStyle.Standard;


					// Set resource strings in control
                m_LabelPrec.Text = Properties.Resources.DigitsAfterDecimal;
                // These resource strings replace the designer text. Later, DisplayLabels
                // overwrites the expand-title check box text with the parameter's display name.
                M_LabelPanes.Text = Properties.Resources.MaximumNumberOfPanes;
                m_LabelPlotLines.Text = Properties.Resources.PlotLines;
                m_lblPlotTiles.Text = Properties.Resources.PlotTitles;
                m_checkBoxExpandTitle.Text = Properties.Resources.Expanded;
                label6.Text = Properties.Resources.MassValues;
                label5.Text = Properties.Resources.MZValues;
                m_LabelResults.Text = Properties.Resources.Results;
                m_LabelPreview.Text = Properties.Resources.Preview;
                m_chkBoxMSSelectedIon.Text = Properties.Resources.Filled;
                m_chkBoxMSMSPrecursorIon.Text = Properties.Resources.Filled;              
                label3.Text = Properties.Resources.Color;
                label4.Text = Properties.Resources.Color;
                label2.Text = Properties.Resources.MSMSPrecursorSymbol;
                label1.Text = Properties.Resources.MSSelectedIon;

				// Six slots, one per setting kind, in this fixed order: 0 units, 1 precision, 2
				// pane count, 3 MS annotation, 4 line definitions, 5 spectrum plot title
				// definition.
				m_PSets = new PSetReferences[6];
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// To notify event handlers in parent tools
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;                       // To notify event handlers in parent tools

        #region ParamControl implementation

        /// <summary>
        /// Forces a self-validation of the userinput data.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Explicit interface members like this one are reachable only through an
                // IParamControl reference. Each one just wraps a private helper in start and
                // finish tracing.
                DoForcedValidation();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Checks if parameter sets inside the control are equal.
        /// </summary>
        /// <remarks>
        /// All parameter sets are checked.
        /// </remarks>
        /// <returns>True if all sets are equal.</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                 
                // The result comes entirely from AreAllParameterSetsEqual. The trace Finish line
                // is still written after the return value has been computed.
                return AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Writes the default parameter values into the referenced current parameter set and updates the UI.
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The UI is refilled only when SetParameterSetsToDefault reports success. On
                // false, the controls, icons and error states stay exactly as they were.
                if (SetParameterSetsToDefault())
                {
                    // Reads from the current sets, which now hold the defaults. The steps after it
                    // follow a fixed order: compare for changes and set the icon, clear each
                    // group's error state, then validate the whole current set again.
                    PopulateUIControl(m_CurrentUnits, m_CurrentPrecision, m_CurrentPaneCount,
                                      m_CurrentMSAnnotation, m_CurrentLineDefinition, m_CurrPlotTitleDefinitions);
                    CheckForChangesAndSetIcon();
                    ResetPrecErrorState();
                    ResetPaneCountErrorState();
                    ResetMSAnnotationErrorState();
                    ResetLineDefintionErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// This message is displayed to the user if <see cref="IParamControl.IsCurrentSetValid"/>
        /// returns false.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // Returns whatever text m_ErrorInfo holds at that moment. Nothing in this property
                // recomputes it.
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Checks if the current parameterset is valid.
        /// </summary>
        /// <returns>True on success, false otherwise.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Callers should use this result before relying on ErrorMessage, which only
                // describes a failed check.
                return AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Resets the UI of the control with the content of the current parameterset.
        /// </summary>
        void IParamControl.Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Same refill sequence as Default, except the current sets keep their contents.
                // Only the UI is rebuilt from them, and only when ResetUIControl returns true.
                if (ResetUIControl())
                {
                    PopulateUIControl(m_CurrentUnits, m_CurrentPrecision, m_CurrentPaneCount,
                                      m_CurrentMSAnnotation, m_CurrentLineDefinition, m_CurrPlotTitleDefinitions);
                    CheckForChangesAndSetIcon();
                    ResetPrecErrorState();
                    ResetPaneCountErrorState();
                    ResetMSAnnotationErrorState();
                    ResetLineDefintionErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Gets/sets the combined parameter sets.
        /// </summary>
        /// <remarks>
        /// Trace parameters are passed as separate sets to re-use the UI for clustering report spec generation.
        /// In general all parametersets are expected and the control can deal with subsets.
        /// </remarks>
        PSetReferences[] IParamControl.ParameterSets
        {
            // Returns the control's own six-slot array. It is not the array the caller passed to
            // the setter.
            get { return m_PSets; }
            set
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // A null array is ignored and leaves all stored sets untouched.
                if (value != null)
                {
                    PSetUnits orgUnitsSet = null;
                    PSetUnits currUnitsSet = null;

                    PSetPrecision orgPrecisionSet = null;
                    PSetPrecision currPrecisionSet = null;

                    PSetPaneCount orgPaneCountSet = null;
                    PSetPaneCount currPaneCountSet = null;

                    PSetMSAnnotation orgMSAnnotationSet = null;
                    PSetMSAnnotation currMSAnnotationSet = null;

                    PSetLineDefinitions orgLineDefinitionSet = null;
                    PSetLineDefinitions currLineDefinitionSet = null;

                    PSetPlotTitleDefinitions orgPlotTitleDefinitionSet = null;
                    PSetPlotTitleDefinitions currPlotTitleDefinitionSet = null;

                    // Every entry is tested against all six set types in turn. When two entries
                    // share a type, the later one overwrites the earlier in both the field and its
                    // m_PSets slot. An entry whose current set has a different type from its
                    // original is skipped for that slot.
                    foreach (PSetReferences item in value)
                    {

                        // The type test uses the concrete PSetUnits class, but the stored fields
                        // are typed as the IPSetUnits interface.
                        orgUnitsSet = item.OriginalPSet as PSetUnits;
                        if (orgUnitsSet != null)
                        {
                            currUnitsSet = item.CurrentPSet as PSetUnits;
                            if (currUnitsSet != null)
                            {
                                // Slot 0 holds the units pair. This pair is passed to
                                // PopulateUIControl but none of the controls shown here read it.
                                m_OriginalUnits = item.OriginalPSet as IPSetUnits;
                                m_CurrentUnits = item.CurrentPSet as IPSetUnits;

                                m_PSets[0].OriginalPSet = m_OriginalUnits;
                                m_PSets[0].CurrentPSet = m_CurrentUnits;
                            }
                        }

                        // Get Precision Set 
                        orgPrecisionSet = item.OriginalPSet as PSetPrecision;
                        // Slot 1: precision pair, feeding the m/z and mass digit spinners.
                        if (orgPrecisionSet != null)
                        {
                            currPrecisionSet = item.CurrentPSet as PSetPrecision;
                            if (currPrecisionSet != null)
                            {
                                m_OriginalPrecision = orgPrecisionSet;
                                m_CurrentPrecision = currPrecisionSet;

                                m_PSets[1].OriginalPSet = m_OriginalPrecision;
                                m_PSets[1].CurrentPSet = m_CurrentPrecision;
                            }
                        }

                        // Slot 2: pane count pair, feeding the preview and results pane spinners.
                        orgPaneCountSet = item.OriginalPSet as PSetPaneCount;
                        if (orgPaneCountSet != null)
                        {
                            currPaneCountSet = item.CurrentPSet as PSetPaneCount;
                            if (currPaneCountSet != null)
                            {
                                m_OriginalPaneCount = orgPaneCountSet;
                                m_CurrentPaneCount = currPaneCountSet;

                                m_PSets[2].OriginalPSet = m_OriginalPaneCount;
                                m_PSets[2].CurrentPSet = m_CurrentPaneCount;
                            }
                        }

                        // Slot 3: MS annotation pair, feeding the ion symbol fill/colour controls
                        // and the structure controls.
                        orgMSAnnotationSet = item.OriginalPSet as PSetMSAnnotation;
                        if (orgMSAnnotationSet != null)
                        {
                            currMSAnnotationSet = item.CurrentPSet as PSetMSAnnotation;
                            if (currMSAnnotationSet != null)
                            {
                                m_OriginalMSAnnotation = orgMSAnnotationSet;
                                m_CurrentMSAnnotation = currMSAnnotationSet;

                                m_PSets[3].OriginalPSet = m_OriginalMSAnnotation;
                                m_PSets[3].CurrentPSet = m_CurrentMSAnnotation;
                            }
                        }

						// Slot 4: line definition pair, feeding the plot lines combo box.
						orgLineDefinitionSet = item.OriginalPSet as PSetLineDefinitions;
                        if (orgLineDefinitionSet != null)
                        {
                            currLineDefinitionSet = item.CurrentPSet as PSetLineDefinitions;
                            if (currLineDefinitionSet != null)
                            {
                                m_OriginalLineDefinition = orgLineDefinitionSet;
                                m_CurrentLineDefinition = currLineDefinitionSet;

                                m_PSets[4].OriginalPSet = m_OriginalLineDefinition;
                                m_PSets[4].CurrentPSet = m_CurrentLineDefinition;
                            }
                        }

						// Plot Title Definitions
                        orgPlotTitleDefinitionSet = item.OriginalPSet as PSetPlotTitleDefinitions;
                        if (orgPlotTitleDefinitionSet != null)
                        {
                            currPlotTitleDefinitionSet = item.CurrentPSet as PSetPlotTitleDefinitions;
                            if (currPlotTitleDefinitionSet != null)
                            {
                                // Only the nested MS spectrum title definition is kept, so
                                // m_PSets[5] refers to that inner set and not to the
                                // PSetPlotTitleDefinitions entry that was passed in.
                                m_OrgPlotTitleDefinitions = orgPlotTitleDefinitionSet.PSetMSSpectrumPlotTitleDef as PSetMSSpectrumPlotTitleDef;
                                m_CurrPlotTitleDefinitions = currPlotTitleDefinitionSet.PSetMSSpectrumPlotTitleDef as PSetMSSpectrumPlotTitleDef;
                                
                                m_PSets[5].OriginalPSet = m_OrgPlotTitleDefinitions;
                                m_PSets[5].CurrentPSet = m_CurrPlotTitleDefinitions;
                               
                            }
                        }
                                              
                    }

                    // The fields are never cleared between assignments. A later call that passes
                    // only a subset still reaches this block if earlier calls supplied the other
                    // kinds. If any of the six originals has never been found, the controls are
                    // not populated at all.
                    if (m_OriginalUnits != null && m_OriginalPrecision != null && m_OriginalPaneCount != null 
                        && m_OriginalMSAnnotation != null && m_OriginalLineDefinition != null && m_OrgPlotTitleDefinitions != null)
                    {
                        // Runs before PopulateUIControl and reads the display name from the
                        // original title set, not from the current one.
                        DisplayLabels();

                        PopulateUIControl(m_CurrentUnits, m_CurrentPrecision, m_CurrentPaneCount,
                                          m_CurrentMSAnnotation, m_CurrentLineDefinition, m_CurrPlotTitleDefinitions);
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                        // Reset only after the load, refresh and validation above have completed.
                        m_EventRaised = false;
                    }
                }
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        #endregion


		
		/// <summary>
        /// Indicator of whether the control should display error icons to the right of its edit fields when invalid data is entered.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            // Only stores the flag; this property has no side effects.
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

		/// ------------------------------------------------------------------
		// PRIVATE METHODS

		/// <summary>
		/// Helper to associate Ui controls with the appropriate parameters
		/// </summary>
		private void AssociateControlsWithParameters()
		{
			// Misc UI Controls
			m_UpDownPrecValue.Tag = PSetPrecision.KeyXMsMzDigits;					
			// Each control's Tag records the parameter key it edits. Here the mass spinner's key
			// is built from the mass data type and mass unit, while the m/z spinner uses a fixed
			// key.
			m_UpDownPrecMassValue.Tag = PSetPrecision.Key(DataValueType.Mass, DataUnit.MassUnit);
			m_UpDownPanesPreview.Tag = PSetPaneCount.KeySpecPreviewPlots;
			m_UpDownPanesResults.Tag = PSetPaneCount.KeySpecResultsPlots;
			m_ComboPlotLines.Tag = PSetLineDefinitions.KeyMsLinePreference;
            // Fill check boxes and colour combos are tagged with the MS and MS/MS selected-ion
            // symbol keys of the annotation set.
            m_chkBoxMSSelectedIon.Tag = PSetMSAnnotation.KeyMsSelectedIonSymbolFill;
            m_chkBoxMSMSPrecursorIon.Tag = PSetMSAnnotation.KeyMsMsSelectedIonSymbolFill;
            m_ColorCmbMSSelectedIon.Tag = PSetMSAnnotation.KeyMsSelectedIonSymbolColor;
            m_ColorCmbMSMSPrecursorIon.Tag = PSetMSAnnotation.KeyMsMsSelectedIonSymbolColor;
            m_checkBoxExpandTitle.Tag = PSetMSSpectrumPlotTitleDef.KeyUseExpandedTitle;
            m_chckBxShowStructure.Tag = PSetMSAnnotation.KeyShowStructure;
            // Both radio buttons carry the same key because they are the two states of one
            // boolean. The structure-colour button means true, and the custom-colour button means
            // false, as PopulateUIControl assigns them.
            m_radioBtnStructureColor.Tag = PSetMSAnnotation.KeyUsePlotColorForStrcture;
            m_radioBtnCustomColor.Tag = PSetMSAnnotation.KeyUsePlotColorForStrcture;
            m_colorComboBoxStructure.Tag = PSetMSAnnotation.KeyStructureColor;
		}		
				
		/// <summary>
		/// Helper to tie UI controls to event handler methods
		/// </summary>
		private void AssignEventHandlers()
		{
			// Each spinner gets a Validating handler and a ValueChanged handler.
			// DisableEventHandlers must remove exactly this same list, or a handler would be
			// attached twice after the next load.
			m_UpDownPrecValue.Validating += 
				new System.ComponentModel.CancelEventHandler(this.m_UpDownPrecValue_Validating);
			m_UpDownPrecValue.ValueChanged += 
				new EventHandler(m_UpDownPrecValue_ValueChanged);

            m_UpDownPrecMassValue.Validating +=
                new System.ComponentModel.CancelEventHandler(this.m_UpDownPrecMassValue_Validating);
            m_UpDownPrecMassValue.ValueChanged +=
                new EventHandler(m_UpDownPrecMassValue_ValueChanged);

			m_UpDownPanesPreview.Validating += 
				new System.ComponentModel.CancelEventHandler(this.m_UpDownPanesPreview_Validating);
			m_UpDownPanesPreview.ValueChanged += 
				new EventHandler(m_UpDownPanesPreview_ValueChanged);
			
			m_UpDownPanesResults.Validating += 
				new System.ComponentModel.CancelEventHandler(this.m_UpDownPanesResults_Validating);
			m_UpDownPanesResults.ValueChanged += 
				new EventHandler(m_UpDownPanesResults_ValueChanged);
			m_ComboPlotLines.SelectedIndexChanged +=
				new EventHandler(m_ComboPlotLines_SelectedIndexChanged);
            
			
			// To give notification when any ui control changes because of user input
			m_UpDownPanesPreview.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
			// KeyPress on all four spinners raises the partial data change notification while the
			// user is typing, before ValueChanged fires for the edited value.
			m_UpDownPanesResults.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);			
            m_UpDownPrecValue.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_UpDownPrecMassValue.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

		    // The two ion colour combos have separate SelectedIndexChanged handlers.
		    m_ColorCmbMSMSPrecursorIon.SelectedIndexChanged +=
                new EventHandler(m_ColorCmbMSMSPrecursorIon_SelectedIndexChanged);

            m_ColorCmbMSSelectedIon.SelectedIndexChanged +=
                new EventHandler(m_ColorCmbMSSelectedIon_SelectedIndexChanged);

            m_chkBoxMSSelectedIon.Click +=
                new EventHandler(m_chkBoxMSSelectedIon_Click);

            m_chkBoxMSMSPrecursorIon.Click +=
                new EventHandler(m_chkBoxMSMSPrecursorIon_Click);

            m_checkBoxExpandTitle.Click +=
                new EventHandler(m_checkBoxExpandTitle_Click);

            m_colorComboBoxStructure.SelectedIndexChanged +=
                new EventHandler(m_colorComboBoxStructure_SelectedIndexChanged);

            m_chckBxShowStructure.Click +=
                new EventHandler(m_chckBxShowStructure_Click);

            // Both radio buttons share one Click handler, matching their shared Tag key.
            m_radioBtnStructureColor.Click +=
                new EventHandler(m_radioBtnStructureColor_Click);

            // Same handler as the structure-colour button above.
            m_radioBtnCustomColor.Click +=
                new EventHandler(m_radioBtnStructureColor_Click);

			// m_Timer is not declared in this class, yet its Tick handler is attached and detached
			// here alongside the control handlers.
			m_Timer.Tick += 
				new EventHandler(this.m_Timer_Tick);
       	}

		/// <summary>
		/// Helper to Detach all handlers for managed events before programmatically loading UI content. 
		/// This is important to prevent unintended events when programmatically setting UI field content.
		/// </summary>
		private void DisableEventHandlers()
		{
			// Removing a newly built delegate works because delegates compare equal when they have
			// the same target and method. This list mirrors AssignEventHandlers entry for entry.
			m_UpDownPrecValue.Validating -= 
				new System.ComponentModel.CancelEventHandler(this.m_UpDownPrecValue_Validating);
			m_UpDownPrecValue.ValueChanged -= 
				new EventHandler(m_UpDownPrecValue_ValueChanged);

            m_UpDownPrecMassValue.Validating -=
                new System.ComponentModel.CancelEventHandler(this.m_UpDownPrecMassValue_Validating);
            m_UpDownPrecMassValue.ValueChanged -=
                new EventHandler(m_UpDownPrecMassValue_ValueChanged);

			m_UpDownPanesPreview.Validating -= 
				new System.ComponentModel.CancelEventHandler(this.m_UpDownPanesPreview_Validating);
			m_UpDownPanesPreview.ValueChanged -= 
				new EventHandler(m_UpDownPanesPreview_ValueChanged);
			m_UpDownPanesResults.Validating -= 
				new System.ComponentModel.CancelEventHandler(this.m_UpDownPanesResults_Validating);
			m_UpDownPanesResults.ValueChanged -= 
				new EventHandler(this.m_UpDownPanesResults_ValueChanged);

			m_ComboPlotLines.SelectedIndexChanged -= 
				new EventHandler(m_ComboPlotLines_SelectedIndexChanged);
			

			// Also stops the partial-change notification while values are being loaded.
			m_UpDownPanesPreview.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
			m_UpDownPanesResults.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_UpDownPrecValue.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_UpDownPrecMassValue.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_ColorCmbMSMSPrecursorIon.SelectedIndexChanged -=
                new EventHandler(m_ColorCmbMSMSPrecursorIon_SelectedIndexChanged);

            m_ColorCmbMSSelectedIon.SelectedIndexChanged -=
                new EventHandler(m_ColorCmbMSSelectedIon_SelectedIndexChanged);

            m_chkBoxMSSelectedIon.Click -=
                new EventHandler(m_chkBoxMSSelectedIon_Click);

            m_chkBoxMSMSPrecursorIon.Click -=
                new EventHandler(m_chkBoxMSMSPrecursorIon_Click);

            m_checkBoxExpandTitle.Click -=
                new EventHandler(m_checkBoxExpandTitle_Click);

            m_colorComboBoxStructure.SelectedIndexChanged -=
                new EventHandler(m_colorComboBoxStructure_SelectedIndexChanged);

            m_chckBxShowStructure.Click -=
                new EventHandler(m_chckBxShowStructure_Click);

            m_radioBtnStructureColor.Click -=
                new EventHandler(m_radioBtnStructureColor_Click);

            m_radioBtnCustomColor.Click -=
                new EventHandler(m_radioBtnStructureColor_Click);

			// The timer handler is detached too, so no Tick is handled during a load.
			m_Timer.Tick -= 
				new EventHandler(this.m_Timer_Tick);
		}

        private void DisplayLabels()
        {
            // Reads the DisplayName of the expanded-title parameter from the original title set.
            // This replaces the resource text the constructor assigned.
            m_checkBoxExpandTitle.Text = m_OrgPlotTitleDefinitions[PSetMSSpectrumPlotTitleDef.KeyUseExpandedTitle].DisplayName;
        }

        /// <summary>
        /// Fill Plot Lines Combo Box
        /// </summary>
        /// <param name="psetLineDefinition"></param>
        private void FillPlotLinesComboBox(PSetLineDefinitions psetLineDefinition)
        {
            
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			// The parameter is read as an EnumParameter of LinePreference.
			EnumParameter<LinePreference> lpsp = psetLineDefinition[PSetLineDefinitions.KeyMsLinePreference] as EnumParameter<LinePreference>;
			// The combo is cleared and refilled only when the parameter limits values to its
			// choice list. Otherwise the existing items stay as they are.
			if (lpsp.RestrictValueToChoices)
			{
				m_ComboPlotLines.Items.Clear();
				// Items are added in the order of ValueChoices.
				foreach (LinePreference lp in lpsp.ValueChoices)
				{
                    // Each item is the friendly, word-split text of the enum value.
                    // PopulateUIControl selects an item with the same formatting call, so
                    // selection works by matching these strings.
                    m_ComboPlotLines.Items.Add(BaseUtilities.GetEnumString(lp, DataValueType.NoDataType, StringType.FriendlyName, StringCasing.CapSplitWord, true));
				}
			}
		
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }


		
        /// <summary>
        /// Shows the content in the corresponding UI controls.
        /// </summary>				
        /// <param name="psetUnits">Parameter set for units.</param>		
        /// <param name="psetPrecision">Parameter set for Precision.</param>
        /// <param name="psetPaneCount">Parameter set for Pane Count.</param>
        /// <param name="psetMSAnnotation">Parameter set for MSAnnotation.</param>
        /// <param name="psetLineDefinition">Parameter set for line definition.</param>
        /// <param name="psetPlotTitleDefinitions">Parameter set for Plot Title Definition.</param>
        private void PopulateUIControl(IPSetUnits psetUnits,
                                       PSetPrecision psetPrecision,
                                       PSetPaneCount psetPaneCount,
                                       PSetMSAnnotation psetMSAnnotation,
                                       PSetLineDefinitions psetLineDefinition,
                                       PSetMSSpectrumPlotTitleDef psetPlotTitleDefinitions)
        {
            try
            {
                

                // Detaching first keeps the programmatic assignments below from firing
                // ValueChanged, Click and SelectedIndexChanged handlers as if the user had edited.
                DisableEventHandlers();
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (psetPrecision != null)
                {
                    // Widened again before assigning, because after an earlier load the precision
                    // spinners are limited to 0..20. A stored value outside that range would
                    // otherwise throw when assigned.
                    m_UpDownPrecValue.Minimum = Int64.MinValue;
                    m_UpDownPrecValue.Maximum = Int64.MaxValue;
                    m_UpDownPrecMassValue.Minimum = Int64.MinValue;
                    m_UpDownPrecMassValue.Maximum = Int64.MaxValue;
                    // Value is assigned first and Text second, so the box shows the parameter's
                    // own ValueString formatting.
                    m_UpDownPrecValue.Value = psetPrecision.XMsMzPrecisionDigits;
                    // The as cast expects the KeyXMsMzDigits entry to be a LongParameter.
                    m_UpDownPrecValue.Text = (psetPrecision[PSetPrecision.KeyXMsMzDigits] as LongParameter).ValueString;

                    // The mass digits spinner gets its number from XMsMassPrecisionDigits, while
                    // its text comes from the precision info lookup below.
                    m_UpDownPrecMassValue.Value = psetPrecision.XMsMassPrecisionDigits;
                    IPSetPrecision ipspec = psetPrecision as IPSetPrecision;
                    IPrecisionInfo pi = null;
                    if (ipspec != null)
                    {
                        // Uses the same mass type and unit that built this spinner's Tag key. If
                        // the set is not an IPSetPrecision, or the lookup returns null, the text
                        // keeps whatever the Value assignment produced.
                        pi = ipspec.GetPrecisionInfo(DataValueType.Mass, DataUnit.MassUnit);
                        if (pi != null)
                        {
                            // The digit count is formatted with the current UI culture.
                            m_UpDownPrecMassValue.Text = pi.Digits.ToString(CultureInfo.CurrentUICulture);
                        }
                    }
                }
                // Runs even when psetPrecision is null, so after any load both precision spinners
                // are limited to 0..20, the range named in m_PrecDigitLimitStr.
                m_UpDownPrecValue.Minimum = 0;
                m_UpDownPrecValue.Maximum = 20;

                m_UpDownPrecMassValue.Minimum = 0;
                m_UpDownPrecMassValue.Maximum = 20;


                // Pane spinners are not narrowed here; they keep the Int64 limits from the
                // constructor. Each one shows its parameter's ValueString after its Value is set.
                if (psetPaneCount != null)
                {
                    m_UpDownPanesPreview.Value = psetPaneCount.SpecPreviewPlots;
                    m_UpDownPanesPreview.Text = (psetPaneCount[PSetPaneCount.KeySpecPreviewPlots] as LongParameter).ValueString;

                    m_UpDownPanesResults.Value = psetPaneCount.SpecResultsPlots;
                    m_UpDownPanesResults.Text = (psetPaneCount[PSetPaneCount.KeySpecResultsPlots] as LongParameter).ValueString;

                }                

                // The combo is refilled before selecting, so the selection can match one of the
                // freshly added strings.
                if (psetLineDefinition != null)
                {
                    FillPlotLinesComboBox(psetLineDefinition);
                    // Selection is by string equality with an item produced by
                    // FillPlotLinesComboBox.
                    m_ComboPlotLines.SelectedItem =
                        BaseUtilities.GetEnumString(psetLineDefinition.MsLinePreference, DataValueType.NoDataType,
                                                    StringType.FriendlyName, StringCasing.CapSplitWord, true);
                }

                if (psetMSAnnotation != null)
                {
                    // Fill flags go to the check boxes and symbol colours go to the colour combos.
                    // For example, with MsSelectedIonSymbolFill true the MS check box is ticked.
                    m_chkBoxMSSelectedIon.Checked = psetMSAnnotation.MsSelectedIonSymbolFill;
                    m_ColorCmbMSSelectedIon.Color = psetMSAnnotation.MsSelectedIonSymbolColor;
                    m_chkBoxMSMSPrecursorIon.Checked = psetMSAnnotation.MsMsSelectedIonSymbolFill;
                    m_ColorCmbMSMSPrecursorIon.Color = psetMSAnnotation.MsMsSelectedIonSymbolColor;
                    m_colorComboBoxStructure.Color = psetMSAnnotation.StructureColor;
                    // The two radio buttons always get opposite states from the single
                    // UsePlotColorForStrcture flag.
                    m_radioBtnCustomColor.Checked = !psetMSAnnotation.UsePlotColorForStrcture;
                    m_radioBtnStructureColor.Checked = psetMSAnnotation.UsePlotColorForStrcture;
                    m_chckBxShowStructure.Checked = psetMSAnnotation.ShowStructure;
                    // The structure colour controls are usable only while Show Structure is
                    // ticked. Since handlers are detached here, this enable state is set directly
                    // and not left to the check box's Click handler.
                    if (m_chckBxShowStructure.Checked)
                    {
                        m_radioBtnCustomColor.Enabled = true;
                        m_radioBtnStructureColor.Enabled = true;
                        m_colorComboBoxStructure.Enabled = true;
                    }
                    else
                    {
                        m_radioBtnCustomColor.Enabled = false;
                        m_radioBtnStructureColor.Enabled = false;
                        m_colorComboBoxStructure.Enabled = false;
                        // When the structure controls are disabled, any error icons and tooltips
                        // on them are cleared so no stale error shows on a control the user cannot
                        // edit.
                        ClearIcons(m_radioBtnCustomColor, m_ToolTip);
                        ClearIcons(m_radioBtnStructureColor, m_ToolTip);
                        ClearIcons(m_colorComboBoxStructure, m_ToolTip);
                    }
                }

                if(psetPlotTitleDefinitions != null)
                {
                    // The check box mirrors ExpandedTitle exactly. Nothing changes when the title
                    // set is null.
                    if (psetPlotTitleDefinitions.ExpandedTitle)
                    {
                        m_checkBoxExpandTitle.Checked = true;
                    }
                    else
                    {
                        m_checkBoxExpandTitle.Checked = false;
                    }
                }

                // Reattaches the handlers once every control holds its loaded value. This call
                // sits in the try block, so it is skipped if an earlier step throws.
                AssignEventHandlers();
            }
            catch (Exception exc)
            {
                // Logs the exception message and rethrows the original exception with its stack
                // trace intact; finally still writes the trace Finish line.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
    }
}
