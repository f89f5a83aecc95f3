/*
 * Edits one compound correlation parameter set in a Windows Forms control: RT alignment and mass
 * windows, an RT correction switch with its tolerances and standards choice, and a grid of mass/RT
 * entries. The ParameterSets setter supplies an original and a current PSetCpdCorrelation, and
 * each edit handler writes into the current set. After an edit the control compares current with
 * original to draw change icons, and then usually validates the current set to draw error icons.
 * Grid rows mirror the current set's mass/RT list by position and carry each entry in their Tag.
 * Because of this, the grid is rebuilt through PopulateMassRTGrid after any add or delete, with
 * its handlers detached while it is rebuilt. Bad grid input shows a timed warning on one cell, and
 * cell painting draws the warning or change icon in place of the grid's own error icon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Represents user interface control for correlation parameter set
    /// </summary>
    public class CpdCorrelationUIControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Gates the entry traces written by the interface methods. They are written only when this
        /// switch's level includes Info, so nothing is traced unless the switch is configured.
        /// </summary>
        private static System.Diagnostics.TraceSwitch ts =
            new System.Diagnostics.TraceSwitch("UICpdCorrelation", "UICpdCorrelation debugging");

        #region Initialization

        /// <summary>
        /// Constructor for Correlation Parameter UI Control
        /// </summary>
        public CpdCorrelationUIControl()
        {
            // Must run first, because every later step in the constructor reads or wires the
            // designer-created controls.
            InitializeComponent();

            // Stores the parameter key in each control's Tag and builds the key and control lists
            // that the validation and error-state helpers walk.
            AssociateControlsWithParameters();
            EnableEventHandlers();

            // EnableEventHandlers has just attached these three handlers. Removing them leaves the
            // group boxes and timer without them until EnableEventHandlers runs again, as
            // PopulateMassRTGrid does.
            m_grpBoxRetentionTimeCorrection.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxCompoundAlignment.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_Timer.Tick -= new EventHandler(OnTimerTick);

            // We need one PSetReference object to store the sets of current and original parameter sets
            m_PSets = new PSetReferences[1];

            // Both bitmaps are drawn straight onto grid cells in m_grdMassRT_CellPainting. Making
            // their background colour transparent keeps it from covering the cell.
            m_warningIcon.MakeTransparent();
            m_changeIcon.MakeTransparent();
        }

        /// <summary>
        /// Determines Whether the original parameters and the current parameters are equal
        /// </summary>
        /// <returns>true if original PCorrelation and current PCorrelation are equal, false otherwise </returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Sets the values of the parameters to its default
        /// </summary>
        public void Default()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The form is refreshed only when the base class reports that the sets were set to
            // defaults. The values are shown first, then change icons are set against the
            // original, then the error state is cleared, and validation runs last to reapply error
            // icons. Because ResetErrorState follows the change check, it clears again the grid
            // cell change marks and the grid-level change icon that the change check has just set.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSetCpdCorrelation);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets Error Message for parameters
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // Holds the text that ValidateCurrentParameterSet collects through its ref
                // argument. It is not recomputed here, so it reflects the last validation.
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Force Validation of controls
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Determines if the current parameters are valid.
        /// </summary>
        /// <returns>true if current parameters are valid, false otherwise.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// ParameterSets property
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored, and the control keeps showing its previous sets.
                if (value != null)
                {
                    PSetCpdCorrelation psetC = null;
                    PSetCpdCorrelation psetCurrC = null;
                    // An entry is taken only when both its original and its current set are
                    // PSetCpdCorrelation. If several entries qualify, the last one wins. Both
                    // references are also stored in the single slot of m_PSets that the getter
                    // returns.
                    foreach (PSetReferences pSets in value)
                    {
                        psetC = pSets.OriginalPSet as PSetCpdCorrelation;
                        if (psetC != null)
                        {
                            psetCurrC = pSets.CurrentPSet as PSetCpdCorrelation;
                            if (psetCurrC != null)
                            {
                                m_OriginalPSetCpdCorrelation = psetC;
                                m_CurrentPSetCpdCorrelation = psetCurrC;
                                m_PSets[0].OriginalPSet = m_OriginalPSetCpdCorrelation;
                                m_PSets[0].CurrentPSet = m_CurrentPSetCpdCorrelation;
                            }
                        }
                    }

                    // Labels read display names from the current set, so they are set only after
                    // the assignment above. Population, change icons and validation then follow in
                    // the same order as after a user edit.
                    DisplayLabels();
                    PopulateUIControl(m_CurrentPSetCpdCorrelation);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    // Rearms ThrowPartialDataChangeEvent so that the first keystroke on the new
                    // sets raises PartialDataChangeEvent again.
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Enables the partial data change event handler.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Resets the values of the parameters that were modified on the form
        /// to the values that were valid upon access of the form.
        /// </summary>
        public void Reset()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // As in Default, the form is refreshed only when the base reset reports success, in
            // the same order: populate, mark changes, clear the error state, validate.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetCpdCorrelation);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Sets or Gets whether the Error Provider and Change Icons will be
        /// displayed near the control
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get
            {
                return m_ShowErrorProviderIcons;
            }
            set
            {
                // Only stored and returned here; no other method of this class reads it.
                m_ShowErrorProviderIcons = value;
            }
        }

        /// <summary>
        /// Associates the controls on the form with parameters that are stored in
        /// a particular parameter set object.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each control's Tag carries its parameter key. The two mass window pairs share the
            // same keys, so a text box in the RT correction group and its twin in the compound
            // alignment group edit one value.
            m_txtRelativeRTAlignWindow.Tag = PSetCpdCorrelation.KeyRelativeRTAlignWindow;
            m_txtAbsoluteRTAlignWindow.Tag = PSetCpdCorrelation.KeyAbsoluteRTAlignWindow;
            m_txtRelativeMassAlignWindow1.Tag = PSetCpdCorrelation.KeyRelativeMassAlignWindow;
            m_txtAbsoluteMassAlignWindow1.Tag = PSetCpdCorrelation.KeyAbsoluteMassAlignWindow;
            m_txtRelativeMassAlignWindow2.Tag = PSetCpdCorrelation.KeyRelativeMassAlignWindow;
            m_txtAbsoluteMassAlignWindow2.Tag = PSetCpdCorrelation.KeyAbsoluteMassAlignWindow;
            m_chkBoxDoRTCorrection.Tag = PSetCpdCorrelation.KeyDoRTCorrection;
            m_txtRelativeRTTolerance.Tag = PSetCpdCorrelation.KeyRelativeRTTolerance;
            m_txtAbsoluteRTTolerance.Tag = PSetCpdCorrelation.KeyAbsoluteRTTolerance;
            m_radioBtnUseStdsForRTCorrection1.Tag = PSetCpdCorrelation.KeyUseStdsForRTCorrection;
            m_radioBtnUseStdsForRTCorrection2.Tag = PSetCpdCorrelation.KeyUseStdsForRTCorrection;

            // Initialize the Parameter Key List
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyRelativeRTAlignWindow);
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyAbsoluteRTAlignWindow);
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyRelativeMassAlignWindow);
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyAbsoluteMassAlignWindow);
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyDoRTCorrection);
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyRelativeRTTolerance);
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyAbsoluteRTTolerance);
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyUseStdsForRTCorrection);
            // The last four keys have no control on this form, and the mass window keys appear
            // once while their controls appear twice. The key list (12 entries) and the control
            // list (11 entries) therefore do not line up by position. Both lists are passed whole
            // to SetErrorAndWarningProviderForControls.
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyDoAbundNormalization);
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyUseStdsForNormalization);
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyNormStdMass);
            m_ListOfKeys.Add(PSetCpdCorrelation.KeyNormStdRT);

            // Initialize the list of controls
            m_ListOfControls.Add(m_txtRelativeRTAlignWindow);
            m_ListOfControls.Add(m_txtAbsoluteRTAlignWindow);
            m_ListOfControls.Add(m_txtRelativeMassAlignWindow1);
            m_ListOfControls.Add(m_txtAbsoluteMassAlignWindow1);
            m_ListOfControls.Add(m_txtRelativeMassAlignWindow2);
            m_ListOfControls.Add(m_txtAbsoluteMassAlignWindow2);
            m_ListOfControls.Add(m_chkBoxDoRTCorrection);
            m_ListOfControls.Add(m_txtRelativeRTTolerance);
            m_ListOfControls.Add(m_txtAbsoluteRTTolerance);
            m_ListOfControls.Add(m_radioBtnUseStdsForRTCorrection1);
            m_ListOfControls.Add(m_radioBtnUseStdsForRTCorrection2);

            // Grid-level error, change and warning icons sit at the grid's top right, away from
            // the per-cell icons drawn in CellPainting.
            m_ErrorProvider.SetIconAlignment(m_dataGridViewRTMass, ErrorIconAlignment.TopRight);
            m_ChangeProvider.SetIconAlignment(m_dataGridViewRTMass, ErrorIconAlignment.TopRight);
            m_WarningProvider.SetIconAlignment(m_dataGridViewRTMass, ErrorIconAlignment.TopRight);
        }

        /// <summary>
        /// Enables event handlers for the correlation parameters UI control.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Handlers are attached with +=, so calling this twice without DisableEventHandlers in
            // between attaches them twice. PopulateMassRTGrid pairs the two calls around each
            // rebuild.
            m_txtRelativeRTAlignWindow.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtRelativeRTAlignWindow.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtAbsoluteRTAlignWindow.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtAbsoluteRTAlignWindow.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtRelativeMassAlignWindow1.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtRelativeMassAlignWindow1.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtAbsoluteMassAlignWindow1.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtAbsoluteMassAlignWindow1.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtRelativeMassAlignWindow2.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtRelativeMassAlignWindow2.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtAbsoluteMassAlignWindow2.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtAbsoluteMassAlignWindow2.Validating += new CancelEventHandler(this.TextBox_Validating);
            // The checkbox and radio buttons react to Click, not CheckedChanged. Setting Checked
            // from code in PopulateUIControl therefore does not write back into the current set.
            m_chkBoxDoRTCorrection.Click += new EventHandler(m_chkBoxDoRTCorrection_Click);
            m_txtRelativeRTTolerance.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtRelativeRTTolerance.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtAbsoluteRTTolerance.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtAbsoluteRTTolerance.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_radioBtnUseStdsForRTCorrection1.Click += new EventHandler(m_radioBtnUseStdsForRTCorrection1_Click);
            m_radioBtnUseStdsForRTCorrection2.Click += new EventHandler(m_radioBtnUseStdsForRTCorrection2_Click);
            m_grpBoxRetentionTimeCorrection.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxCompoundAlignment.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_Timer.Tick += new EventHandler(OnTimerTick);
            m_btnAdd.Click += new EventHandler(m_btnAdd_Click);
            m_btnDelete.Click += new EventHandler(m_btnDelete_Click);            
            // The grid handlers paint custom icons, keep tooltips in step with error text, parse
            // edits into the current set and suppress the grid's data error dialog.
            m_dataGridViewRTMass.CellPainting += new DataGridViewCellPaintingEventHandler(this.m_grdMassRT_CellPainting);
            m_dataGridViewRTMass.CellValidated += new DataGridViewCellEventHandler(this.m_grdMassRT_CellValidated);
            m_dataGridViewRTMass.CellValidating += new DataGridViewCellValidatingEventHandler(this.m_grdMassRT_CellValidating);
            m_dataGridViewRTMass.CellErrorTextChanged += new DataGridViewCellEventHandler(this.m_grdMassRT_CellErrorTextChanged);
            m_dataGridViewRTMass.SelectionChanged += new EventHandler(this.m_grdMassRT_SelectionChanged);
            m_dataGridViewRTMass.DataError += new DataGridViewDataErrorEventHandler(this.m_grdMassRT_DataError);

            m_ErrorProvider.SetIconAlignment(m_dataGridViewRTMass, ErrorIconAlignment.TopRight);
            m_ChangeProvider.SetIconAlignment(m_dataGridViewRTMass, ErrorIconAlignment.TopRight);
            m_WarningProvider.SetIconAlignment(m_dataGridViewRTMass, ErrorIconAlignment.TopRight);
        }

        /// <summary>
        /// Disables event handlers for the correlation parameters UI control.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Each -= builds a new delegate. It still removes the handler attached earlier,
            // because delegates with the same target and method compare equal.
            m_txtRelativeRTAlignWindow.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtRelativeRTAlignWindow.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtAbsoluteRTAlignWindow.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtAbsoluteRTAlignWindow.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtRelativeMassAlignWindow1.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtRelativeMassAlignWindow1.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtRelativeMassAlignWindow2.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtRelativeMassAlignWindow2.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtAbsoluteMassAlignWindow1.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtAbsoluteMassAlignWindow1.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtAbsoluteMassAlignWindow2.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtAbsoluteMassAlignWindow2.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_chkBoxDoRTCorrection.Click -= new EventHandler(m_chkBoxDoRTCorrection_Click);
            m_txtRelativeRTTolerance.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtRelativeRTTolerance.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtAbsoluteRTTolerance.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtAbsoluteRTTolerance.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_radioBtnUseStdsForRTCorrection1.Click -= new EventHandler(m_radioBtnUseStdsForRTCorrection1_Click);
            m_radioBtnUseStdsForRTCorrection2.Click -= new EventHandler(m_radioBtnUseStdsForRTCorrection2_Click);
            m_grpBoxRetentionTimeCorrection.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxCompoundAlignment.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_Timer.Tick -= new EventHandler(OnTimerTick);
            m_btnAdd.Click -= new EventHandler(m_btnAdd_Click);
            m_btnDelete.Click -= new EventHandler(m_btnDelete_Click);
            m_dataGridViewRTMass.CellPainting -= new DataGridViewCellPaintingEventHandler(this.m_grdMassRT_CellPainting);
            m_dataGridViewRTMass.CellValidated -= new DataGridViewCellEventHandler(this.m_grdMassRT_CellValidated);
            m_dataGridViewRTMass.CellValidating -= new DataGridViewCellValidatingEventHandler(this.m_grdMassRT_CellValidating);
            m_dataGridViewRTMass.CellErrorTextChanged -= new DataGridViewCellEventHandler(this.m_grdMassRT_CellErrorTextChanged);
            m_dataGridViewRTMass.SelectionChanged -= new EventHandler(this.m_grdMassRT_SelectionChanged);
            m_dataGridViewRTMass.DataError -= new DataGridViewDataErrorEventHandler(this.m_grdMassRT_DataError);
        }

        /// <summary>
        /// Displays the parameter values within the current parameter set.
        /// </summary>
        /// <param name="paramSetCpdCorrelation">Sets the dstring/label pair values that the user sees on
        /// the UI form.
        /// </param>

        private void PopulateUIControl(PSetCpdCorrelation paramSetCpdCorrelation)
        {
            // A null set leaves every control and the grid unchanged.
            if (paramSetCpdCorrelation != null)
            {
                // Text boxes show each parameter's own ValueString rather than a double formatted
                // here.
                m_txtRelativeRTAlignWindow.Text = paramSetCpdCorrelation[PSetCpdCorrelation.KeyRelativeRTAlignWindow].ValueString;
                m_txtAbsoluteRTAlignWindow.Text = paramSetCpdCorrelation[PSetCpdCorrelation.KeyAbsoluteRTAlignWindow].ValueString;
                m_txtRelativeMassAlignWindow1.Text = paramSetCpdCorrelation[PSetCpdCorrelation.KeyRelativeMassAlignWindow].ValueString;
                m_txtAbsoluteMassAlignWindow1.Text = paramSetCpdCorrelation[PSetCpdCorrelation.KeyAbsoluteMassAlignWindow].ValueString;
                // The second mass window pair is filled from the same keys as the first, so both
                // pairs start with equal text.
                m_txtRelativeMassAlignWindow2.Text = paramSetCpdCorrelation[PSetCpdCorrelation.KeyRelativeMassAlignWindow].ValueString;
                m_txtAbsoluteMassAlignWindow2.Text = paramSetCpdCorrelation[PSetCpdCorrelation.KeyAbsoluteMassAlignWindow].ValueString;
                m_chkBoxDoRTCorrection.Checked = paramSetCpdCorrelation.DoRTCorrection;
                m_txtRelativeRTTolerance.Text = paramSetCpdCorrelation[PSetCpdCorrelation.KeyRelativeRTTolerance].ValueString;
                m_txtAbsoluteRTTolerance.Text = paramSetCpdCorrelation[PSetCpdCorrelation.KeyAbsoluteRTTolerance].ValueString;

                // Both radio buttons sit in the RT correction group box, so checking one unchecks
                // the other and only one needs to be set.
                if (m_CurrentPSetCpdCorrelation.UseStdsForRTCorrection == true)
                {
                    m_radioBtnUseStdsForRTCorrection1.Checked = true;
                }
                else
                {
                    m_radioBtnUseStdsForRTCorrection2.Checked = true;
                }

                // With RT correction on, every control in the RT correction group and in the
                // nested mass/RT group is enabled. The mass window twins in the compound alignment
                // group are disabled, so the mass windows are edited in the RT correction group.
                if (m_chkBoxDoRTCorrection.Checked == true)
                {
                    for (int i = 0; i < m_grpBoxRetentionTimeCorrection.Controls.Count; i++)
                    {
                        m_grpBoxRetentionTimeCorrection.Controls[i].Enabled = true;
                    }

                    for (int i = 0; i < m_grpBoxMassRT.Controls.Count; i++)
                    {
                        m_grpBoxMassRT.Controls[i].Enabled = true;
                    }

                    m_txtAbsoluteMassAlignWindow2.Enabled = false;
                    m_txtRelativeMassAlignWindow2.Enabled = false;
                }
                else if (m_chkBoxDoRTCorrection.Checked == false)
                {
                    // With RT correction off, this loop also disables the checkbox itself, because
                    // it sits in the RT correction group, and it disables the nested mass/RT
                    // group. The compound alignment group is then enabled, and the checkbox is
                    // enabled again so the user can switch correction back on.
                    for (int i = 0; i < m_grpBoxRetentionTimeCorrection.Controls.Count; i++)
                    {
                        m_grpBoxRetentionTimeCorrection.Controls[i].Enabled = false;
                    }

                    for (int j = 0; j < m_grpBoxMassRT.Controls.Count; j++)
                    {
                        m_grpBoxMassRT.Controls[j].Enabled = false;
                    }

                    for (int i = 0; i < m_grpBoxCompoundAlignment.Controls.Count; i++)
                    {
                        m_grpBoxCompoundAlignment.Controls[i].Enabled = true;
                    }
                    m_chkBoxDoRTCorrection.Enabled = true;
                }
                // The grid is rebuilt from the current set held in the field, not from the
                // argument.
                PopulateMassRTGrid();
            }
        }

        /// <summary>
        /// Displays labels of the controls contained in the user interface
        /// </summary>
        private void DisplayLabels()
        {
            // Reads display names from the current set, so it must not run before the current set
            // is assigned. The second radio button and all unit and group labels take their text
            // from resources instead.
            m_chkBoxDoRTCorrection.Text = m_CurrentPSetCpdCorrelation[PSetCpdCorrelation.KeyDoRTCorrection].DisplayName;
            m_radioBtnUseStdsForRTCorrection1.Text = m_CurrentPSetCpdCorrelation[PSetCpdCorrelation.KeyUseStdsForRTCorrection].DisplayName;
            m_radioBtnUseStdsForRTCorrection2.Text = Properties.Resources.PerformCorrWoStd;
            m_lblEqualTo1.Text = Properties.Resources.EqualTo;
            m_lblEqualTo2.Text = Properties.Resources.EqualTo;
            m_lblEqualTo3.Text = Properties.Resources.EqualTo;
            m_lblMassWindow1.Text = Properties.Resources.MassWindow;
            m_lblMassWindow2.Text = Properties.Resources.MassWindow;
            m_lblMaxAllowedRTShift.Text = Properties.Resources.MaxAllowedRTShift;
            m_lblMDA1.Text = Properties.Resources.MDa;
            m_lblMDA2.Text = Properties.Resources.MDa;
            m_lblMin1.Text = Properties.Resources.min;
            m_lblMin2.Text = Properties.Resources.min;
            m_lblPercent1.Text = Properties.Resources.Percent;
            m_lblPercent2.Text = Properties.Resources.Percent;
            m_lblPlus1.Text = Properties.Resources.Plus;
            m_lblPlus2.Text = Properties.Resources.Plus;
            m_lblPlus3.Text = Properties.Resources.Plus;
            m_lblPlus4.Text = Properties.Resources.Plus;
            m_lblPpm1.Text = Properties.Resources.Ppm;
            m_grpBoxCompoundAlignment.Text = Properties.Resources.CompoundAlignment;
            m_grpBoxMassRT.Text = Properties.Resources.MassRTList;
            m_grpBoxRetentionTimeCorrection.Text = Properties.Resources.RetentionTimeCorrection;
        }

        /// <summary>
        /// Populate the Mass RT Grid
        /// </summary>
        private void PopulateMassRTGrid()
        {
            // Handlers are detached so that clearing and refilling rows does not fire
            // CellValidating, CellValidated, SelectionChanged or the other grid handlers against
            // half-built rows.
            DisableEventHandlers();
            // A null list returns before the rows are cleared, leaving the grid as it was.
            ICoreList<PSetMassRT> massRTs = m_CurrentPSetCpdCorrelation.GetMassRTs<PSetMassRT>();
            if (massRTs == null)
            {
                return;
            }
            PSetMassRT pset = null;
            int index = -1;
            // Rows are rebuilt from scratch, so after this loop row i holds entry i of the current
            // list. CheckForChangesMassRT, CellValidated and the CellValidating error path index
            // the list by row number and rely on this.
            m_dataGridViewRTMass.Rows.Clear();
            for (int i = 0; i < massRTs.Count; i++)
            {
                pset = massRTs[i];
                index = m_dataGridViewRTMass.Rows.Add();
                // The row's Tag keeps the entry itself. The delete and validation handlers use its
                // UsageKey to find the matching entry in the current list.
                m_dataGridViewRTMass.Rows[index].Tag = massRTs[i];

                // Values are written with the current UI culture's number format, which is the
                // format CellValidating parses with. Under a culture with a decimal comma, 150.5
                // shows as 150,5 and reads back as 150.5.
                m_dataGridViewRTMass.Rows[index].Cells[0].Value = pset.Mass.ToString(CultureInfo.CurrentUICulture.NumberFormat);
                m_dataGridViewRTMass.Rows[index].Cells[1].Value = pset.RT.ToString(CultureInfo.CurrentUICulture.NumberFormat);

            }
            EnableEventHandlers();
        }        

        /// <summary>
        /// Delete button selction tracking.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        void m_btnDelete_Click(object sender, EventArgs e)
        {

            // Entries are matched by UsageKey rather than by reference, and the first current
            // entry with that key is removed. A selected row whose key is no longer in the list is
            // skipped, and with no selection nothing is removed, though the grid is still rebuilt.
            ICoreList<PSetMassRT> pSetRTs = m_CurrentPSetCpdCorrelation.GetMassRTs<PSetMassRT>();

            for (int i = 0; i < m_dataGridViewRTMass.SelectedRows.Count; i++)
            {
                PSetMassRT pset = m_dataGridViewRTMass.SelectedRows[i].Tag as PSetMassRT;
                if (pSetRTs.Exists(pset2 => pset2.UsageKey == pset.UsageKey))
                {
                    PSetMassRT psetRT = pSetRTs.Find(pset3 => pset3.UsageKey == pset.UsageKey);
                    pSetRTs.Remove(psetRT);
                }                
            }

            // The rebuild runs with SelectionChanged detached, so the delete button's state is set
            // here from whatever selection the grid has afterwards.
            PopulateMassRTGrid();
            if (m_dataGridViewRTMass.SelectedRows.Count > 0)
            {
                m_btnDelete.Enabled = true;
            }
            else
            {
                m_btnDelete.Enabled = false;
            }

            // Only change icons are refreshed; the current set is not validated again after a
            // deletion.
            CheckForChangesAndSetIcon();
        }

        /// <summary>
        /// Button event handler
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        void m_btnAdd_Click(object sender, EventArgs e)
        {
            //Add a new 'empty' row to the end of the table
            m_dataGridViewRTMass.Rows.Add();
            // The grid row added above is temporary. PopulateMassRTGrid clears it and rebuilds the
            // grid from the current list, which now holds this entry.
            PSetMassRT newPSetRT = new PSetMassRT();
            m_CurrentPSetCpdCorrelation.AddNewMassRT(newPSetRT);
            // The key starts at the row count including the blank row, so with three rows shown
            // the new entry gets "4" unless that key is already held by a current or original
            // entry, in which case the next free number is taken. It is set before the grid is
            // rebuilt because rows are matched to entries by key.
            ICoreList<PSetMassRT> currRTs = m_CurrentPSetCpdCorrelation.GetMassRTs<PSetMassRT>();
            ICoreList<PSetMassRT> origRTs = m_OriginalPSetCpdCorrelation.GetMassRTs<PSetMassRT>();
            int keyNum = m_dataGridViewRTMass.Rows.Count;
            string newKey = keyNum.ToString();
            // The new entry is already in the current list, so it is excluded from the search;
            // otherwise its own default key could block a candidate. Original keys are avoided as
            // well, because CheckForChangesMassRT pairs entries with originals by key, and a
            // reused key would compare the new entry against an unrelated original.
            while (currRTs.Exists(p => p != newPSetRT && p.UsageKey == newKey) ||
                   (origRTs != null && origRTs.Exists(p => p.UsageKey == newKey)))
            {
                keyNum++;
                newKey = keyNum.ToString();
            }
            newPSetRT.UsageKey = newKey;
            PopulateMassRTGrid();
            // After the rebuild the last row is focused in its Mass cell, ready for the user to
            // type a value.
            int rowNum = m_dataGridViewRTMass.Rows.Count - 1;
            m_dataGridViewRTMass.CurrentCell =
                      m_dataGridViewRTMass.Rows[rowNum].Cells[0];

            CheckForChangesAndSetIcon();
        }        

        /// <summary>
        /// Validates the current parameter set and styles the control's
        /// icon based upon that validation
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // On success, the helper sets the providers for the whole key list and control list.
            // On failure, each of the 11 controls is processed in turn, in the order of
            // m_ListOfControls. m_ErrorInfo is passed by ref so the helper can rewrite the message
            // that ErrorMessage returns. The grid is not part of either path.
            if (m_CurrentPSetCpdCorrelation.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys,
                    m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_txtRelativeRTAlignWindow, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_txtAbsoluteRTAlignWindow, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_txtRelativeMassAlignWindow1, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_txtAbsoluteMassAlignWindow1, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_txtRelativeMassAlignWindow2, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_txtAbsoluteMassAlignWindow2, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_chkBoxDoRTCorrection, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_txtRelativeRTTolerance, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_txtAbsoluteRTTolerance, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_radioBtnUseStdsForRTCorrection1, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetCpdCorrelation,
                    m_radioBtnUseStdsForRTCorrection2, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Resets the error state of the form as well as the formatting of the 
        /// individual controls contained on it.
        /// </summary>
        private void ResetErrorState()
        {            
            // Only the error provider is handed to the helper for the listed controls; their
            // change and warning icons are not passed here.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
            // Forgetting the edited cells and clearing every cell's ErrorText removes all cell
            // icons, since CellPainting draws an icon only for a cell with error text.
            m_EditedCells.Clear();
            foreach (DataGridViewRow dataGridViewRow in m_dataGridViewRTMass.Rows)
            {
                foreach (DataGridViewCell gridCell in dataGridViewRow.Cells)
                {
                    gridCell.ErrorText = string.Empty;
                }
            }
            // The two dummy text boxes and the grid are the anchors for grid-level icons, so their
            // change icons are cleared here as well.
            m_ChangeProvider.SetError(m_txtBoxDummy, string.Empty);
            m_ChangeProvider.SetError(m_txtDummy2, string.Empty);
            m_ChangeProvider.SetError(m_dataGridViewRTMass, string.Empty);
        }

        /// <summary>
        /// If a parameter was modified by the user, the modification is highlighted
        /// by generating an icon next to the control that was modified.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Each parameter is compared between the current and original sets. When they differ,
            // the original value becomes the text passed to the helper along with the control that
            // shows the icon. When they are equal, ClearIcons strips the error, change and warning
            // marks from that control. Because unchanged controls lose their error icons here,
            // most callers run ValidateCurrentParameterSet afterwards to restore them.
            string defaultValue = string.Empty;

            if (m_CurrentPSetCpdCorrelation.RelativeRTAlignWindow != m_OriginalPSetCpdCorrelation.RelativeRTAlignWindow)
            {
                defaultValue = ((DoubleParameter)(m_OriginalPSetCpdCorrelation[
                    PSetCpdCorrelation.KeyRelativeRTAlignWindow])).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation,
                    m_OriginalPSetCpdCorrelation, m_txtRelativeRTAlignWindow,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtRelativeRTAlignWindow);
            }

            // The mass window icon goes to whichever twin text box is editable. That is set 1 in
            // the RT correction group when the current set has RT correction on, and set 2 in the
            // compound alignment group otherwise. The other twin is cleared, so only one icon
            // shows.
            if (m_CurrentPSetCpdCorrelation.RelativeMassAlignWindow != m_OriginalPSetCpdCorrelation.RelativeMassAlignWindow)
            {
                defaultValue = ((DoubleParameter)(m_OriginalPSetCpdCorrelation[
                    PSetCpdCorrelation.KeyRelativeMassAlignWindow])).ValueString;
                if (m_CurrentPSetCpdCorrelation.DoRTCorrection == true)
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation,
                        m_OriginalPSetCpdCorrelation, m_txtRelativeMassAlignWindow1, m_ErrorProvider,
                        m_ChangeProvider, m_WarningProvider, defaultValue, m_ToolTip);
                    ClearIcons(m_txtRelativeMassAlignWindow2);
                }
                else
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation,
                        m_OriginalPSetCpdCorrelation, m_txtRelativeMassAlignWindow2,
                        m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValue, m_ToolTip);
                    ClearIcons(m_txtRelativeMassAlignWindow1);
                }
            }
            else
            {
                ClearIcons(m_txtRelativeMassAlignWindow1);
                ClearIcons(m_txtRelativeMassAlignWindow2);
            }

            // Same twin selection as for the relative mass window above.
            if (m_CurrentPSetCpdCorrelation.AbsoluteMassAlignWindow != m_OriginalPSetCpdCorrelation.AbsoluteMassAlignWindow)
            {
                defaultValue = ((DoubleParameter)(m_OriginalPSetCpdCorrelation[
                    PSetCpdCorrelation.KeyAbsoluteMassAlignWindow])).ValueString;
                if (m_CurrentPSetCpdCorrelation.DoRTCorrection == true)
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation,
                          m_OriginalPSetCpdCorrelation, m_txtAbsoluteMassAlignWindow1,
                          m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValue, m_ToolTip);
                    ClearIcons(m_txtAbsoluteMassAlignWindow2);
                }
                else
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation,
                        m_OriginalPSetCpdCorrelation, m_txtAbsoluteMassAlignWindow2,
                        m_ErrorProvider, m_ChangeProvider, m_WarningProvider, defaultValue, m_ToolTip);
                    ClearIcons(m_txtAbsoluteMassAlignWindow1);
                }
            }
            else
            {
                ClearIcons(m_txtAbsoluteMassAlignWindow1);
                ClearIcons(m_txtAbsoluteMassAlignWindow2);
            }

            if (m_CurrentPSetCpdCorrelation.AbsoluteRTAlignWindow != m_OriginalPSetCpdCorrelation.AbsoluteRTAlignWindow)
            {
                defaultValue = ((DoubleParameter)(m_OriginalPSetCpdCorrelation[
                    PSetCpdCorrelation.KeyAbsoluteRTAlignWindow])).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation,
                   m_OriginalPSetCpdCorrelation, m_txtAbsoluteRTAlignWindow, m_ErrorProvider,
                   m_ChangeProvider, m_WarningProvider, defaultValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtAbsoluteRTAlignWindow);
            }            

            // For the checkbox, the original value is described with the Checked or Unchecked
            // resource text rather than a parameter string.
            if (m_CurrentPSetCpdCorrelation.DoRTCorrection != m_OriginalPSetCpdCorrelation.DoRTCorrection)
            {
                if (m_OriginalPSetCpdCorrelation.DoRTCorrection == true)
                {
                    defaultValue = Properties.Resources.Checked;
                }
                else
                {
                    defaultValue = Properties.Resources.Unchecked;
                }

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation,
                    m_OriginalPSetCpdCorrelation, m_chkBoxDoRTCorrection, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, defaultValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxDoRTCorrection);
            }

            if (m_CurrentPSetCpdCorrelation.RelativeRTTolerance != m_OriginalPSetCpdCorrelation.RelativeRTTolerance)
            {
                defaultValue = ((DoubleParameter)(m_OriginalPSetCpdCorrelation[
                    PSetCpdCorrelation.KeyRelativeRTTolerance])).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation,
                    m_OriginalPSetCpdCorrelation, m_txtRelativeRTTolerance, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, defaultValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtRelativeRTTolerance);
            }

            if (m_CurrentPSetCpdCorrelation.AbsoluteRTTolerance != m_OriginalPSetCpdCorrelation.AbsoluteRTTolerance)
            {
                defaultValue = ((DoubleParameter)(m_OriginalPSetCpdCorrelation[
                    PSetCpdCorrelation.KeyAbsoluteRTTolerance])).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetCpdCorrelation,
                    m_OriginalPSetCpdCorrelation, m_txtAbsoluteRTTolerance, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, defaultValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtAbsoluteRTTolerance);
            }

            // A change of the standards choice is flagged through one helper call that receives
            // both radio buttons. The original choice is described with the with or without
            // internal standards resource text.
            if (m_CurrentPSetCpdCorrelation.UseStdsForRTCorrection != m_OriginalPSetCpdCorrelation.UseStdsForRTCorrection)
            {
                if (m_OriginalPSetCpdCorrelation.UseStdsForRTCorrection == true)
                {
                    defaultValue = Properties.Resources.WithInternalStandards;
                }
                else
                {
                    defaultValue = Properties.Resources.WithoutInternalStandards;
                }
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(
                                        new RadioButton[] {m_radioBtnUseStdsForRTCorrection1,
                                        m_radioBtnUseStdsForRTCorrection2}, m_ErrorProvider,
                                        m_ChangeProvider, m_WarningProvider, defaultValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_radioBtnUseStdsForRTCorrection1);
                ClearIcons(m_radioBtnUseStdsForRTCorrection2);
            }

            // Grid entries are checked last and separately, because they are paired with originals
            // by key rather than looked up by parameter name.
            CheckForChangesMassRT();
        }

        /// <summary>
        /// Check for Changes in the Mass/RT
        /// </summary>
        private void CheckForChangesMassRT()
        {
            string defaultValue = string.Empty;
            // The grid-level change icon is cleared first and set again at the end only if the
            // list still differs from the original.
            ClearIcons(m_dataGridViewRTMass);
            ICoreList<PSetMassRT> pSetRTs = m_OriginalPSetCpdCorrelation.GetMassRTs<PSetMassRT>();                                        
            ICoreList<PSetMassRT> pSetRTsCurr = m_CurrentPSetCpdCorrelation.GetMassRTs<PSetMassRT>();
            bool addbutton = false;
            bool removebutton = false;
            int count = pSetRTs.Count;
            int currCount = pSetRTsCurr.Count;
            // usageKeys is built in the same order as the original list, so the position that
            // IndexOf returns is also the original entry's position.
            ArrayList usageKeys = new ArrayList();
            for (int index = 0; index < count; index++) // storing all the usage keys of old psets
            {
                usageKeys.Add(pSetRTs[index].UsageKey);
            }
            // A different entry count on its own marks the grid as changed.
            if (count != currCount)
            {
                removebutton = true;
            }
            
            // Current entries are walked by position, and each is paired with the original entry
            // that has the same UsageKey. For example, with originals keyed 1, 2, 3 and current
            // entries keyed 1, 3, 4, the counts are equal but key 4 has no original, so the
            // grid-level change icon is set. Current 1 is compared with original position 0, and
            // current 3 with original position 2.
            for (int index=0;index < currCount; index++) // which pset is changed
            {
                if (usageKeys.Contains(pSetRTsCurr[index].UsageKey))
                {
                    int temp = usageKeys.IndexOf(pSetRTsCurr[index].UsageKey);
                    PSetMassRT psetRTOrg = pSetRTs[temp];
                    // A differing Mass writes the original value into the cell's ErrorText, after
                    // the ErrorMessage resource text, and that text becomes the cell's tooltip.
                    // The cell is also recorded as edited, so CellPainting draws the change icon.
                    // The row index equals the list index because the grid was built in list
                    // order.
                    if (psetRTOrg.Mass != pSetRTsCurr[index].Mass)
                    {
                        defaultValue = Properties.Resources.ErrorMessage + psetRTOrg.Mass.ToString(CultureInfo.CurrentUICulture.NumberFormat);
                        m_dataGridViewRTMass.Rows[index].Cells[0].ErrorText = defaultValue;
                        m_EditedCells.Add(m_dataGridViewRTMass.Rows[index].Cells[0]);
                    }
                    else
                    {
                        // An unchanged value removes the cell from the edited cells and clears its
                        // text, so an edit that the user reverts by hand loses its icon.
                        if (m_EditedCells.Contains(m_dataGridViewRTMass.Rows[index].Cells[0]))
                        {
                            m_EditedCells.Remove(m_dataGridViewRTMass.Rows[index].Cells[0]);
                        }
                        m_dataGridViewRTMass.Rows[index].Cells[0].ErrorText = string.Empty;                        
                    }
                    // RT is handled like Mass, in column 1.
                    if (psetRTOrg.RT != pSetRTsCurr[index].RT)
                    {
                        defaultValue = Properties.Resources.ErrorMessage + psetRTOrg.RT.ToString(CultureInfo.CurrentUICulture.NumberFormat);
                        m_dataGridViewRTMass.Rows[index].Cells[1].ErrorText = defaultValue;
                        m_EditedCells.Add(m_dataGridViewRTMass.Rows[index].Cells[1]);
                    }
                    else
                    {
                        if (m_EditedCells.Contains(m_dataGridViewRTMass.Rows[index].Cells[1]))
                        {
                            m_EditedCells.Remove(m_dataGridViewRTMass.Rows[index].Cells[1]);
                        }
                        m_dataGridViewRTMass.Rows[index].Cells[1].ErrorText = string.Empty;
                    }
                }
                else
                {
                   removebutton = true;
                }
            }
            if (addbutton == true)
            {
                m_ChangeProvider.SetError(m_txtDummy2, defaultValue);
            }
            else
            {
                m_ChangeProvider.SetError(m_txtDummy2, string.Empty);
            }
            // The grid-level change icon carries the generic ChangeMessage text, not a value from
            // one entry.
            if (removebutton == true)
            {
                m_ChangeProvider.SetError(m_dataGridViewRTMass, Properties.Resources.ChangeMessage);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Determines what type of event to throw when the user enters a value
        /// into a text box and whether to throw that event at all.
        /// </summary>
        private void ThrowPartialDataChangeEvent(Object sender, KeyPressEventArgs e)
        {
            // Runs on every key press in the watched text boxes.
            Control control = sender as Control;
            // A control already showing an error or warning has its icons cleared as soon as the
            // user types, and the event is raised on every such key press. Otherwise the event is
            // raised once, and not again until the ParameterSets setter clears m_EventRaised.
            if (((m_ErrorProvider.GetError(control) != "") ||
                 (m_WarningProvider.GetError(control) != "")))
            {
                ClearIcons(control);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
            }
            else
            {
                // Do this to only raise event once for multiple keydown events.
                if (m_EventRaised == false)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                    m_EventRaised = true;
                }
            }
        }

        /// <summary>
        /// When the user leaves the text box the new value in the text box is
        /// validated. The new value in the text box is stored in the correlation parameter class
        /// and checked for errors. The icons are updated accordingly.
        /// </summary>
        private void TextBox_Validating(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // AssignValueToParameter receives the sender, whose Tag carries the parameter key,
            // along with the providers, the timer and the cancel arguments. Change icons and
            // validation are refreshed only when it returns true.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetCpdCorrelation,
                            m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Determines what happens when the tolerance_window checkbox is checked and un-checked.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void m_chkBoxDoRTCorrection_Click(object sender, EventArgs e)
        {
            // Click fires after the checkbox has toggled, so Checked already holds the new state
            // here.
            if (m_chkBoxDoRTCorrection.Checked == true)
            {
                for (int i = 0; i < m_grpBoxRetentionTimeCorrection.Controls.Count; i++)
                {
                    m_grpBoxRetentionTimeCorrection.Controls[i].Enabled = true;
                }

                for (int i = 0; i < m_grpBoxMassRT.Controls.Count; i++)
                {
                    m_grpBoxMassRT.Controls[i].Enabled = true;
                }

                // The set 2 mass windows are disabled and their icons cleared. The set 1 boxes are
                // refilled from the current set with double.ToString, not with the parameter's
                // ValueString.
                m_txtAbsoluteMassAlignWindow2.Enabled = false;
                m_txtRelativeMassAlignWindow2.Enabled = false;

                // Clears the values in the Mass Align Window textbox upon checking
                // and also clears the error and initialises the values to original values
                ClearIcons(m_txtAbsoluteMassAlignWindow2);
                ClearIcons(m_txtRelativeMassAlignWindow2);
                m_txtRelativeMassAlignWindow1.Text = m_CurrentPSetCpdCorrelation.RelativeMassAlignWindow.ToString();
                m_txtAbsoluteMassAlignWindow1.Text = m_CurrentPSetCpdCorrelation.AbsoluteMassAlignWindow.ToString();
            }
            else if (m_chkBoxDoRTCorrection.Checked == false)
            {
                // Controls being disabled also lose their icons, so errors on fields the user can
                // no longer edit are not shown.
                for (int i = 0; i < m_grpBoxRetentionTimeCorrection.Controls.Count; i++)
                {
                    m_grpBoxRetentionTimeCorrection.Controls[i].Enabled = false;
                    ClearIcons(m_grpBoxRetentionTimeCorrection.Controls[i]);
                }

                for (int j = 0; j < m_grpBoxMassRT.Controls.Count; j++)
                {
                    m_grpBoxMassRT.Controls[j].Enabled = false;
                    ClearIcons(m_grpBoxMassRT.Controls[j]);
                }

                // The compound alignment group is enabled, including the set 2 mass windows. The
                // checkbox, which the loop above disabled, is enabled again.
                for (int i = 0; i < m_grpBoxCompoundAlignment.Controls.Count; i++)
                {
                    m_grpBoxCompoundAlignment.Controls[i].Enabled = true;
                }
                m_chkBoxDoRTCorrection.Enabled = true;

                // Clears the values in the RT window textbox upon checking and also clears the error
                // and initialises the values to original values
                m_txtRelativeMassAlignWindow2.Text = m_CurrentPSetCpdCorrelation.RelativeMassAlignWindow.ToString();
                m_txtAbsoluteMassAlignWindow2.Text = m_CurrentPSetCpdCorrelation.AbsoluteMassAlignWindow.ToString();
            }

            // Set the status of DoRTCorrection
            m_CurrentPSetCpdCorrelation.DoRTCorrection = m_chkBoxDoRTCorrection.Checked;
            // The refresh follows the store above, so the change check sees the new DoRTCorrection
            // and picks the matching mass window twins for its icons.
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Determines what happens when the tolerance_window_radiobutton1 radio button is clicked
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void m_radioBtnUseStdsForRTCorrection1_Click(object sender, EventArgs e)
        {
            // The first button sets UseStdsForRTCorrection to true directly on the current set,
            // then refreshes change icons and validation.
            m_CurrentPSetCpdCorrelation.UseStdsForRTCorrection = true;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();   
        }

        /// <summary>
        /// Determines what happens when the tolerance_window_radiobutton2 radio button is clicked
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void m_radioBtnUseStdsForRTCorrection2_Click(object sender, EventArgs e)
        {
            // The second button stores false, the opposite of the first.
            m_CurrentPSetCpdCorrelation.UseStdsForRTCorrection = false;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();            
        }

        /// <summary>
        /// Clears the warning icon from the Change Provider at a specific interval.
        /// </summary>
        private void OnTimerTick(Object sender, EventArgs e)
        {
            // Ends the warning started in CellValidating. The cell gets back the error text saved
            // in its Tag, such as a change message, so its change icon returns if the cell is
            // still edited. The warning icon on the dummy text box is cleared as well.
            if (m_WarningCellMassRT != null)
            {
                m_WarningCellMassRT.ErrorText = m_WarningCellMassRT.Tag as string;
                m_WarningCellMassRT.Tag = string.Empty;
                m_WarningCellMassRT = null;
                m_WarningProvider.SetError(m_txtDummy2, string.Empty);
            }
            // The timer is handed to the helper on every tick, whether or not a warning cell was
            // pending.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Clears the error, warning and change provider icons from a specific control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            // All three providers and the tooltip go to the helper together, so a control is
            // cleared of its error, change and warning marks in one call.
            UIControlUtilities.ClearIcons(control,
                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Exposes the overridden OnMouseDown method from the parent.
        /// </summary>
        private void OnMouseDownOnGroupBox(Object sender, MouseEventArgs e)
        {
            // Clicks on the two group boxes are passed on to this control's own OnMouseDown. The
            // event arguments are not translated, so their coordinates stay relative to the group
            // box.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Draws Cell Icons
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void m_grdMassRT_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {           
            // Paints every part except the error icon, which keeps the grid's own error icon from
            // appearing; icons are drawn below instead.
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border |
                DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground |
                DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);

            // Header cells have index -1. For them Handled stays false, and the grid paints them
            // normally.
            if (e.ColumnIndex > -1 && e.RowIndex > -1) // Only to avoid Header and Row Header Cells
            {
                // Error text makes a cell eligible for an icon, and the cell's state picks which
                // one. The single warning cell gets the warning icon, an edited cell gets the
                // change icon, and any other cell gets none.
                if (!string.IsNullOrEmpty(m_dataGridViewRTMass[e.ColumnIndex, e.RowIndex].ErrorText)) // the current cell has error message or not
                {
                    Rectangle bounds =
                    m_dataGridViewRTMass[e.ColumnIndex, e.RowIndex].ErrorIconBounds;
                    // ErrorIconBounds is relative to the cell, so it is shifted into grid
                    // coordinates with 3 pixels taken off horizontally. An icon at X 60 in a cell
                    // starting at X 100 is drawn at X 157.
                    bounds.X = bounds.X + (e.CellBounds.X - 3);
                    bounds.Y = bounds.Y + e.CellBounds.Y;

                    if (m_WarningCellMassRT != null &&
                        m_WarningCellMassRT == m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex])
                    {
                        e.Graphics.DrawImage(m_warningIcon, bounds);
                    }
                    else if (m_EditedCells.Contains(m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex]))
                    {
                        e.Graphics.DrawImage(m_changeIcon, bounds);
                    }
                }
                // Marked handled so the grid does not paint the cell again over the icon.
                e.Handled = true;
            }
        }       

        /// <summary>
        /// Handles the selection changed event on the grid.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        void m_grdMassRT_SelectionChanged(object sender, EventArgs e)
        {
            // Delete is enabled only while at least one row is selected.
            m_btnDelete.Enabled = (m_dataGridViewRTMass.SelectedRows.Count == 0) ? false : true;
        }

        /// <summary>
        /// Handles the cell error text changed event of the UI grid.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        void m_grdMassRT_CellErrorTextChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The cell is invalidated so CellPainting runs again with the new error text. Its
            // tooltip mirrors that text, so clearing the error also clears the tooltip.
            m_dataGridViewRTMass.InvalidateCell(m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText =
                         m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
        }

        /// <summary>
        /// Handles Mass/RT Grid Data error events.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        void m_grdMassRT_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // While this handler is attached, the grid shows no default error dialog, and setting
            // Cancel also cancels the operation that raised the error.
            e.Cancel = true;
        }

        /// <summary>
        /// Raised when the cell is validating
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        void m_grdMassRT_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Parses the edited cell into the matching entry of the current set. The entry is
            // found by the UsageKey of the row's Tag; if no current entry has that key, nothing is
            // done.
            ICoreList<PSetMassRT> pSetRTs = m_CurrentPSetCpdCorrelation.GetMassRTs<PSetMassRT>();
            PSetMassRT pSet = m_dataGridViewRTMass.Rows[e.RowIndex].Tag as PSetMassRT;
            string errorMessage = string.Empty;
            string warningMessage = string.Empty;
            if (pSetRTs.Exists(pset2 => pset2.UsageKey == pSet.UsageKey))
            {
                int index = pSetRTs.FindIndex(pset3 => pset3.UsageKey == pSet.UsageKey);
                PSetMassRT pset = pSetRTs[index];
                try
                {
                    if (e.ColumnIndex == 0)
                    {
                        // Compares the cell's stored text with the edited text. Identical text
                        // returns early and skips parsing and the icon refresh.
                        if (m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()
                            == e.FormattedValue.ToString()) // no change
                            return;

                        // Parsing uses the current UI culture's number format, which matches how
                        // PopulateMassRTGrid wrote the value.
                        m_CurrentPSetCpdCorrelation.GetMassRTs<PSetMassRT>()[index].Mass = System.Convert.ToDouble(e.FormattedValue, CultureInfo.CurrentUICulture.NumberFormat);
                    }
                    else if (e.ColumnIndex == 1)
                    {
                        if (m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()
                            == e.FormattedValue.ToString()) // no change
                            return;

                        m_CurrentPSetCpdCorrelation.GetMassRTs<PSetMassRT>()[index].RT = System.Convert.ToDouble(e.FormattedValue, CultureInfo.CurrentUICulture.NumberFormat);
                    }
                    // Reached only after the value has been parsed and stored.
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (System.FormatException)
                {
                    warningMessage = string.Empty;
                    // The warning names the rejected text, or uses a separate message for an empty
                    // cell, and then appends the parameter's limit text.
                    if (e.FormattedValue.ToString() != string.Empty)
                    {
                        warningMessage = e.FormattedValue.ToString() + Properties.Resources.IsNotValidValMustBe;
                    }
                    else
                    {
                        warningMessage = Properties.Resources.Empty_NotValidVal;
                    }
                    if (e.ColumnIndex == 0)  // Mass
                    {
                        // The limit text is read from the list entry at the row's index, which
                        // relies on the rows being in list order.
                        DoubleParameter dblParam = pSetRTs[e.RowIndex][PSetMassRT.KeyMass] as DoubleParameter;
                        warningMessage += dblParam.LimitString(true);
                    }
                    else if (e.ColumnIndex == 1) // RT
                    {
                        DoubleParameter dblParam = pSetRTs[e.RowIndex][PSetMassRT.KeyRT] as DoubleParameter;
                        warningMessage += dblParam.LimitString(true);
                    }

                    // The cell becomes the single warning cell. Its current ErrorText, which may
                    // be a change message, is saved in the cell's Tag so OnTimerTick can restore
                    // it, and the warning replaces it until the timer ticks. e.Cancel is not set,
                    // so CellValidated then writes the stored value back: typing abc over 150.5
                    // shows the warning and the cell returns to 150.5.
                    m_WarningCellMassRT = m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
                    m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = warningMessage;
                    m_WarningProvider.SetError(m_txtDummy2, warningMessage);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                }
                catch (System.SystemException ex)
                {
                    // Any other SystemException raised while converting or storing ends up here.
                    // FormatException derives from SystemException, so its handler must stay above
                    // this one. The exception's message is shown in the same timed warning.
                    string msg = string.Format(Properties.Resources.Not_Valid_Value, e.FormattedValue.ToString(), ex.Message);
                    
                    // Saves and replaces the cell's error text the same way as the FormatException
                    // path, so OnTimerTick restores it the same way.
                    m_WarningCellMassRT = m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
                    m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = msg;
                    m_WarningProvider.SetError(m_txtDummy2, msg);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                }
            }
        }

        /// <summary>
        /// Event handler for cell validated
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        void m_grdMassRT_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Once validation ends, rewrites the cell from the stored value, using the row index
            // as the list index. A rejected edit is therefore undone, and an accepted one is shown
            // in its formatted form, so 1.50 becomes 1.5.
            ICoreList<PSetMassRT> pSetRTs = m_CurrentPSetCpdCorrelation.GetMassRTs<PSetMassRT>();
            if (e.ColumnIndex == 0)
            {
                m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].Value
                    = pSetRTs[e.RowIndex].Mass.ToString(System.Globalization.CultureInfo.CurrentUICulture.NumberFormat);
            }
            else if (e.ColumnIndex == 1)
            {
                m_dataGridViewRTMass.Rows[e.RowIndex].Cells[e.ColumnIndex].Value
                    = pSetRTs[e.RowIndex].RT.ToString(System.Globalization.CultureInfo.CurrentUICulture.NumberFormat);
            }
        }

        #endregion

        #region Highlight bool variables

        /// <summary>
        /// Gate for ThrowPartialDataChangeEvent. It is set after the first event raised while no
        /// icon is showing and cleared by the ParameterSets setter.
        /// </summary>
        private bool m_EventRaised = false;
        /// <summary>
        /// Backing field for ShowErrorProviderIcons only.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        private PSetCpdCorrelation m_OriginalPSetCpdCorrelation;   //stores the parameter values that existed when the user entered the form. It does not change.
        /// <summary>
        /// Every edit handler writes into this set, and the ParameterSets setter stores it as
        /// CurrentPSet.
        /// </summary>
        private PSetCpdCorrelation m_CurrentPSetCpdCorrelation;     //the original copy is updated as the user makes changes on the form.
        /// <summary>
        /// Parameter keys passed to SetErrorAndWarningProviderForControls together with
        /// m_ListOfControls.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// Controls whose error state is set or reset as a group; ResetErrorState passes them as an
        /// array.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Grid cells whose value differs from the original entry; CellPainting draws the change
        /// icon only for these.
        /// </summary>
        private List<DataGridViewCell> m_EditedCells = new List<DataGridViewCell>();
        /// <summary>
        /// Icons drawn directly onto cells in CellPainting; the constructor makes their background
        /// transparent.
        /// </summary>
        private Bitmap m_warningIcon = Properties.Resources.warning;
        private Bitmap m_changeIcon = Properties.Resources.change;
        /// <summary>
        /// The one cell showing a timed warning, or null; CellValidating sets it and OnTimerTick
        /// clears it.
        /// </summary>
        DataGridViewCell m_WarningCellMassRT = null;
        #endregion       

        #region Component Designer generated code

        /// <summary>
        /// Container for designer components; Dispose releases it when managed resources are freed.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox m_grpBoxRetentionTimeCorrection;
        private System.Windows.Forms.GroupBox m_grpBoxCompoundAlignment;
        private System.Windows.Forms.TextBox m_txtRelativeRTAlignWindow;
        private System.Windows.Forms.TextBox m_txtAbsoluteRTAlignWindow;
        private System.Windows.Forms.TextBox m_txtRelativeMassAlignWindow2;
        private System.Windows.Forms.TextBox m_txtAbsoluteMassAlignWindow2;
        private System.Windows.Forms.CheckBox m_chkBoxDoRTCorrection;
        private System.Windows.Forms.TextBox m_txtRelativeRTTolerance;
        private System.Windows.Forms.TextBox m_txtAbsoluteRTTolerance;
        private System.Windows.Forms.RadioButton m_radioBtnUseStdsForRTCorrection1;
        private System.Windows.Forms.RadioButton m_radioBtnUseStdsForRTCorrection2;
        private System.Windows.Forms.TextBox m_txtRelativeMassAlignWindow1;
        private System.Windows.Forms.TextBox m_txtAbsoluteMassAlignWindow1;
        private System.Windows.Forms.Label m_lblMaxAllowedRTShift;
        private System.Windows.Forms.Label m_lblPlus1;
        private System.Windows.Forms.Label m_lblPercent1;
        private System.Windows.Forms.Label m_lblEqualTo1;
        private System.Windows.Forms.Label m_lblMassWindow1;
        private System.Windows.Forms.Label m_lblMDA1;
        private System.Windows.Forms.Label m_lblMin1;
        private System.Windows.Forms.Label m_lblPpm1;
        private System.Windows.Forms.Label m_lblPlus2;
        private System.Windows.Forms.Label m_lblMassWindow2;
        private System.Windows.Forms.Label m_lblRTWindow;
        private System.Windows.Forms.Label m_lblMDA2;
        private System.Windows.Forms.Label m_lblMin2;
        private System.Windows.Forms.Label m_lblPlus4;
        private System.Windows.Forms.Label m_lblPlus3;
        private System.Windows.Forms.Label m_lblPpm2;
        private System.Windows.Forms.Label m_lblPercent2;
        private System.Windows.Forms.Label m_lblEqualTo2;
        private System.Windows.Forms.Label m_lblEqualTo3;
        /// <summary>
        /// Nested inside the RT correction group box, so the loops over that group also enable or
        /// disable it.
        /// </summary>
        private System.Windows.Forms.GroupBox m_grpBoxMassRT;
        /// <summary>
        /// Has two columns, Mass at index 0 and RT at index 1, which are the indices the cell
        /// handlers test. Users cannot add or delete rows directly, only through the two buttons.
        /// </summary>
        private System.Windows.Forms.DataGridView m_dataGridViewRTMass;
        private System.Windows.Forms.Button m_btnDelete;
        private System.Windows.Forms.Button m_btnAdd;
        /// <summary>
        /// Anchor for the grid's warning icon and for one change icon; it is not tied to any
        /// parameter.
        /// </summary>
        private System.Windows.Forms.TextBox m_txtDummy2;
        /// <summary>
        /// Its change icon is only ever cleared, in ResetErrorState.
        /// </summary>
        private System.Windows.Forms.TextBox m_txtBoxDummy;
        private System.Windows.Forms.DataGridViewTextBoxColumn Mass;
        private System.Windows.Forms.DataGridViewTextBoxColumn RT;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; base.Dispose runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpdCorrelationUIControl));
            this.m_grpBoxRetentionTimeCorrection = new System.Windows.Forms.GroupBox();
            this.m_grpBoxMassRT = new System.Windows.Forms.GroupBox();
            this.m_btnDelete = new System.Windows.Forms.Button();
            this.m_btnAdd = new System.Windows.Forms.Button();
            this.m_dataGridViewRTMass = new System.Windows.Forms.DataGridView();
            this.Mass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_lblMDA1 = new System.Windows.Forms.Label();
            this.m_lblMin1 = new System.Windows.Forms.Label();
            this.m_lblPpm1 = new System.Windows.Forms.Label();
            this.m_lblPlus2 = new System.Windows.Forms.Label();
            this.m_lblPlus1 = new System.Windows.Forms.Label();
            this.m_lblPercent1 = new System.Windows.Forms.Label();
            this.m_lblEqualTo1 = new System.Windows.Forms.Label();
            this.m_lblMassWindow1 = new System.Windows.Forms.Label();
            this.m_lblMaxAllowedRTShift = new System.Windows.Forms.Label();
            this.m_txtRelativeMassAlignWindow1 = new System.Windows.Forms.TextBox();
            this.m_txtAbsoluteMassAlignWindow1 = new System.Windows.Forms.TextBox();
            this.m_chkBoxDoRTCorrection = new System.Windows.Forms.CheckBox();
            this.m_txtRelativeRTTolerance = new System.Windows.Forms.TextBox();
            this.m_txtAbsoluteRTTolerance = new System.Windows.Forms.TextBox();
            this.m_radioBtnUseStdsForRTCorrection1 = new System.Windows.Forms.RadioButton();
            this.m_radioBtnUseStdsForRTCorrection2 = new System.Windows.Forms.RadioButton();
            this.m_grpBoxCompoundAlignment = new System.Windows.Forms.GroupBox();
            this.m_lblMDA2 = new System.Windows.Forms.Label();
            this.m_lblMin2 = new System.Windows.Forms.Label();
            this.m_lblPlus4 = new System.Windows.Forms.Label();
            this.m_lblPlus3 = new System.Windows.Forms.Label();
            this.m_lblPpm2 = new System.Windows.Forms.Label();
            this.m_lblPercent2 = new System.Windows.Forms.Label();
            this.m_lblEqualTo2 = new System.Windows.Forms.Label();
            this.m_lblEqualTo3 = new System.Windows.Forms.Label();
            this.m_lblRTWindow = new System.Windows.Forms.Label();
            this.m_lblMassWindow2 = new System.Windows.Forms.Label();
            this.m_txtRelativeRTAlignWindow = new System.Windows.Forms.TextBox();
            this.m_txtAbsoluteRTAlignWindow = new System.Windows.Forms.TextBox();
            this.m_txtRelativeMassAlignWindow2 = new System.Windows.Forms.TextBox();
            this.m_txtAbsoluteMassAlignWindow2 = new System.Windows.Forms.TextBox();
            this.m_txtDummy2 = new System.Windows.Forms.TextBox();
            this.m_txtBoxDummy = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxRetentionTimeCorrection.SuspendLayout();
            this.m_grpBoxMassRT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewRTMass)).BeginInit();
            this.m_grpBoxCompoundAlignment.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ChangeProvider
            // 
            resources.ApplyResources(this.m_ChangeProvider, "m_ChangeProvider");
            // 
            // m_ErrorProvider
            // 
            resources.ApplyResources(this.m_ErrorProvider, "m_ErrorProvider");
            // 
            // m_WarningProvider
            // 
            resources.ApplyResources(this.m_WarningProvider, "m_WarningProvider");
            // 
            // m_grpBoxRetentionTimeCorrection
            // 
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_grpBoxMassRT);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_lblMDA1);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_lblMin1);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_lblPpm1);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_lblPlus2);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_lblPlus1);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_lblPercent1);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_lblEqualTo1);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_lblMassWindow1);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_lblMaxAllowedRTShift);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_txtRelativeMassAlignWindow1);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_txtAbsoluteMassAlignWindow1);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_chkBoxDoRTCorrection);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_txtRelativeRTTolerance);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_txtAbsoluteRTTolerance);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_radioBtnUseStdsForRTCorrection1);
            this.m_grpBoxRetentionTimeCorrection.Controls.Add(this.m_radioBtnUseStdsForRTCorrection2);
            resources.ApplyResources(this.m_grpBoxRetentionTimeCorrection, "m_grpBoxRetentionTimeCorrection");
            this.m_grpBoxRetentionTimeCorrection.Name = "m_grpBoxRetentionTimeCorrection";
            this.m_grpBoxRetentionTimeCorrection.TabStop = false;
            // 
            // m_grpBoxMassRT
            // 
            this.m_grpBoxMassRT.Controls.Add(this.m_btnDelete);
            this.m_grpBoxMassRT.Controls.Add(this.m_btnAdd);
            this.m_grpBoxMassRT.Controls.Add(this.m_dataGridViewRTMass);
            resources.ApplyResources(this.m_grpBoxMassRT, "m_grpBoxMassRT");
            this.m_grpBoxMassRT.Name = "m_grpBoxMassRT";
            this.m_grpBoxMassRT.TabStop = false;
            // 
            // m_btnDelete
            // 
            resources.ApplyResources(this.m_btnDelete, "m_btnDelete");
            this.m_btnDelete.Name = "m_btnDelete";
            this.m_btnDelete.UseVisualStyleBackColor = true;
            // 
            // m_btnAdd
            // 
            resources.ApplyResources(this.m_btnAdd, "m_btnAdd");
            this.m_btnAdd.Name = "m_btnAdd";
            this.m_btnAdd.UseVisualStyleBackColor = true;
            // 
            // m_dataGridViewRTMass
            // 
            this.m_dataGridViewRTMass.AllowUserToAddRows = false;
            this.m_dataGridViewRTMass.AllowUserToDeleteRows = false;
            this.m_dataGridViewRTMass.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridViewRTMass.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Mass,
            this.RT});
            resources.ApplyResources(this.m_dataGridViewRTMass, "m_dataGridViewRTMass");
            this.m_dataGridViewRTMass.Name = "m_dataGridViewRTMass";
            this.m_dataGridViewRTMass.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // 
            // Mass
            // 
            resources.ApplyResources(this.Mass, "Mass");
            this.Mass.Name = "Mass";
            // 
            // RT
            // 
            resources.ApplyResources(this.RT, "RT");
            this.RT.Name = "RT";
            // 
            // m_lblMDA1
            // 
            resources.ApplyResources(this.m_lblMDA1, "m_lblMDA1");
            this.m_lblMDA1.Name = "m_lblMDA1";
            // 
            // m_lblMin1
            // 
            resources.ApplyResources(this.m_lblMin1, "m_lblMin1");
            this.m_lblMin1.Name = "m_lblMin1";
            // 
            // m_lblPpm1
            // 
            resources.ApplyResources(this.m_lblPpm1, "m_lblPpm1");
            this.m_lblPpm1.Name = "m_lblPpm1";
            // 
            // m_lblPlus2
            // 
            resources.ApplyResources(this.m_lblPlus2, "m_lblPlus2");
            this.m_lblPlus2.Name = "m_lblPlus2";
            // 
            // m_lblPlus1
            // 
            resources.ApplyResources(this.m_lblPlus1, "m_lblPlus1");
            this.m_lblPlus1.Name = "m_lblPlus1";
            // 
            // m_lblPercent1
            // 
            resources.ApplyResources(this.m_lblPercent1, "m_lblPercent1");
            this.m_lblPercent1.Name = "m_lblPercent1";
            // 
            // m_lblEqualTo1
            // 
            resources.ApplyResources(this.m_lblEqualTo1, "m_lblEqualTo1");
            this.m_lblEqualTo1.Name = "m_lblEqualTo1";
            // 
            // m_lblMassWindow1
            // 
            resources.ApplyResources(this.m_lblMassWindow1, "m_lblMassWindow1");
            this.m_lblMassWindow1.Name = "m_lblMassWindow1";
            // 
            // m_lblMaxAllowedRTShift
            // 
            resources.ApplyResources(this.m_lblMaxAllowedRTShift, "m_lblMaxAllowedRTShift");
            this.m_lblMaxAllowedRTShift.Name = "m_lblMaxAllowedRTShift";
            // 
            // m_txtRelativeMassAlignWindow1
            // 
            resources.ApplyResources(this.m_txtRelativeMassAlignWindow1, "m_txtRelativeMassAlignWindow1");
            this.m_txtRelativeMassAlignWindow1.Name = "m_txtRelativeMassAlignWindow1";
            // 
            // m_txtAbsoluteMassAlignWindow1
            // 
            resources.ApplyResources(this.m_txtAbsoluteMassAlignWindow1, "m_txtAbsoluteMassAlignWindow1");
            this.m_txtAbsoluteMassAlignWindow1.Name = "m_txtAbsoluteMassAlignWindow1";
            // 
            // m_chkBoxDoRTCorrection
            // 
            resources.ApplyResources(this.m_chkBoxDoRTCorrection, "m_chkBoxDoRTCorrection");
            this.m_chkBoxDoRTCorrection.Name = "m_chkBoxDoRTCorrection";
            this.m_chkBoxDoRTCorrection.UseVisualStyleBackColor = true;
            // 
            // m_txtRelativeRTTolerance
            // 
            resources.ApplyResources(this.m_txtRelativeRTTolerance, "m_txtRelativeRTTolerance");
            this.m_txtRelativeRTTolerance.Name = "m_txtRelativeRTTolerance";
            // 
            // m_txtAbsoluteRTTolerance
            // 
            resources.ApplyResources(this.m_txtAbsoluteRTTolerance, "m_txtAbsoluteRTTolerance");
            this.m_txtAbsoluteRTTolerance.Name = "m_txtAbsoluteRTTolerance";
            // 
            // m_radioBtnUseStdsForRTCorrection1
            // 
            resources.ApplyResources(this.m_radioBtnUseStdsForRTCorrection1, "m_radioBtnUseStdsForRTCorrection1");
            this.m_radioBtnUseStdsForRTCorrection1.Name = "m_radioBtnUseStdsForRTCorrection1";
            this.m_radioBtnUseStdsForRTCorrection1.TabStop = true;
            this.m_radioBtnUseStdsForRTCorrection1.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnUseStdsForRTCorrection2
            // 
            resources.ApplyResources(this.m_radioBtnUseStdsForRTCorrection2, "m_radioBtnUseStdsForRTCorrection2");
            this.m_radioBtnUseStdsForRTCorrection2.Name = "m_radioBtnUseStdsForRTCorrection2";
            this.m_radioBtnUseStdsForRTCorrection2.TabStop = true;
            this.m_radioBtnUseStdsForRTCorrection2.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxCompoundAlignment
            // 
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_lblMDA2);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_lblMin2);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_lblPlus4);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_lblPlus3);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_lblPpm2);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_lblPercent2);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_lblEqualTo2);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_lblEqualTo3);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_lblRTWindow);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_lblMassWindow2);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_txtRelativeRTAlignWindow);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_txtAbsoluteRTAlignWindow);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_txtRelativeMassAlignWindow2);
            this.m_grpBoxCompoundAlignment.Controls.Add(this.m_txtAbsoluteMassAlignWindow2);
            resources.ApplyResources(this.m_grpBoxCompoundAlignment, "m_grpBoxCompoundAlignment");
            this.m_grpBoxCompoundAlignment.Name = "m_grpBoxCompoundAlignment";
            this.m_grpBoxCompoundAlignment.TabStop = false;
            // 
            // m_lblMDA2
            // 
            resources.ApplyResources(this.m_lblMDA2, "m_lblMDA2");
            this.m_lblMDA2.Name = "m_lblMDA2";
            // 
            // m_lblMin2
            // 
            resources.ApplyResources(this.m_lblMin2, "m_lblMin2");
            this.m_lblMin2.Name = "m_lblMin2";
            // 
            // m_lblPlus4
            // 
            resources.ApplyResources(this.m_lblPlus4, "m_lblPlus4");
            this.m_lblPlus4.Name = "m_lblPlus4";
            // 
            // m_lblPlus3
            // 
            resources.ApplyResources(this.m_lblPlus3, "m_lblPlus3");
            this.m_lblPlus3.Name = "m_lblPlus3";
            // 
            // m_lblPpm2
            // 
            resources.ApplyResources(this.m_lblPpm2, "m_lblPpm2");
            this.m_lblPpm2.Name = "m_lblPpm2";
            // 
            // m_lblPercent2
            // 
            resources.ApplyResources(this.m_lblPercent2, "m_lblPercent2");
            this.m_lblPercent2.Name = "m_lblPercent2";
            // 
            // m_lblEqualTo2
            // 
            resources.ApplyResources(this.m_lblEqualTo2, "m_lblEqualTo2");
            this.m_lblEqualTo2.Name = "m_lblEqualTo2";
            // 
            // m_lblEqualTo3
            // 
            resources.ApplyResources(this.m_lblEqualTo3, "m_lblEqualTo3");
            this.m_lblEqualTo3.Name = "m_lblEqualTo3";
            // 
            // m_lblRTWindow
            // 
            resources.ApplyResources(this.m_lblRTWindow, "m_lblRTWindow");
            this.m_lblRTWindow.Name = "m_lblRTWindow";
            // 
            // m_lblMassWindow2
            // 
            resources.ApplyResources(this.m_lblMassWindow2, "m_lblMassWindow2");
            this.m_lblMassWindow2.Name = "m_lblMassWindow2";
            // 
            // m_txtRelativeRTAlignWindow
            // 
            resources.ApplyResources(this.m_txtRelativeRTAlignWindow, "m_txtRelativeRTAlignWindow");
            this.m_txtRelativeRTAlignWindow.Name = "m_txtRelativeRTAlignWindow";
            // 
            // m_txtAbsoluteRTAlignWindow
            // 
            resources.ApplyResources(this.m_txtAbsoluteRTAlignWindow, "m_txtAbsoluteRTAlignWindow");
            this.m_txtAbsoluteRTAlignWindow.Name = "m_txtAbsoluteRTAlignWindow";
            // 
            // m_txtRelativeMassAlignWindow2
            // 
            resources.ApplyResources(this.m_txtRelativeMassAlignWindow2, "m_txtRelativeMassAlignWindow2");
            this.m_txtRelativeMassAlignWindow2.Name = "m_txtRelativeMassAlignWindow2";
            // 
            // m_txtAbsoluteMassAlignWindow2
            // 
            resources.ApplyResources(this.m_txtAbsoluteMassAlignWindow2, "m_txtAbsoluteMassAlignWindow2");
            this.m_txtAbsoluteMassAlignWindow2.Name = "m_txtAbsoluteMassAlignWindow2";
            // 
            // m_txtDummy2
            // 
            resources.ApplyResources(this.m_txtDummy2, "m_txtDummy2");
            this.m_txtDummy2.Name = "m_txtDummy2";
            // 
            // m_txtBoxDummy
            // 
            resources.ApplyResources(this.m_txtBoxDummy, "m_txtBoxDummy");
            this.m_txtBoxDummy.Name = "m_txtBoxDummy";
            // 
            // CpdCorrelationUIControl
            // 
            this.Controls.Add(this.m_txtBoxDummy);
            this.Controls.Add(this.m_txtDummy2);
            this.Controls.Add(this.m_grpBoxRetentionTimeCorrection);
            this.Controls.Add(this.m_grpBoxCompoundAlignment);
            this.DoubleBuffered = true;
            this.Name = "CpdCorrelationUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxCompoundAlignment, 0);
            this.Controls.SetChildIndex(this.m_grpBoxRetentionTimeCorrection, 0);
            this.Controls.SetChildIndex(this.m_txtDummy2, 0);
            this.Controls.SetChildIndex(this.m_txtBoxDummy, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxRetentionTimeCorrection.ResumeLayout(false);
            this.m_grpBoxRetentionTimeCorrection.PerformLayout();
            this.m_grpBoxMassRT.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewRTMass)).EndInit();
            this.m_grpBoxCompoundAlignment.ResumeLayout(false);
            this.m_grpBoxCompoundAlignment.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
