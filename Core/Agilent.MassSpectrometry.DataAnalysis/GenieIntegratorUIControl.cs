/*
 * Edits a Genie integrator parameter set through a Windows Forms control that has three numeric
 * text boxes, a shoulder-detection check box and a grid of timed integration events. The
 * ParameterSets setter picks the original and current sets, fills the controls and validates.
 * After that, the text box Validating, check box Click and grid CellValidating handlers write user
 * input into the current set. Each then calls CheckForChangesAndSetIcon and
 * ValidateCurrentParameterSet, which compare against the original set and show change, error and
 * warning icons. Grid rows are rebuilt from the current set's event list, and grid row i is
 * expected to hold list entry i. A rejected grid entry shows a warning on its cell, and the next
 * tick of the inherited timer removes it.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;

using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary> 
    /// Summary description for Genie Integrator UIControl. 
    /// </summary> 
    public partial class GenieIntegratorUIControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Baseline for the change icons and for the add button's key search; in this class only
        /// the ParameterSets setter assigns it.
        /// </summary>
        private PSetGenieIntegratorSettings m_OriginalParamSet;
        /// <summary>
        /// Set that every edit in this control writes to; the grid rows are built from its event
        /// list and indexed against it.
        /// </summary>
        private PSetGenieIntegratorSettings m_CurrentParamSet;
        /// <summary>
        /// Trace switch whose TraceInfo level gates the Trace.WriteLineIf calls at the start of the
        /// interface methods and of Default and Reset.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("GenieIntegratorUIControl", "GenieIntegratorUIControl debugging");

        /// <summary>
        /// Backing delegate for PartialDataChangeEvent; the add and remove accessors update it with
        /// compare-exchange loops, and ThrowPartialDataChangeEvent passes it to
        /// EventHelper.FireEventAsynchronously.
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeHandler;
        /// <summary>
        /// Set after the first key press on an error-free text box raises the partial-change event,
        /// so later key presses stay quiet; only the ParameterSets setter clears it.
        /// </summary>
        private bool m_EventRaised = false;
        /// <summary>
        /// Grid cell that is showing an input warning. CellValidating sets it when it rejects a
        /// value, CellPainting draws it with the warning icon, and OnTimerTick clears it after
        /// restoring the cell's earlier error text from its Tag.
        /// </summary>
        private DataGridViewCell m_WarningCellTimedEvent;
        /// <summary>
        /// When not null, the ParameterSets setter replaces both local sets with separate copies
        /// built from this one.
        /// </summary>
        private PSetGenieIntegratorSettings m_SavedPset = null;
        
        
        // Flag controlling whether error providers or other error indicators will be displayed.
        private bool m_ShowErrorProviderIcons = true;

        // Save the keys that currently have errors.
        private List<string> m_ListOfKeys = new List<string>();

        // Save the controls associated with the keys that currently have errors.
        private List<Control> m_ListOfControls = new List<Control>();

        // Store all the DataGridCells being edited currently (in case user goes back and changes value back to original one)
        private List<DataGridViewCell> m_EditedCells = new List<DataGridViewCell>();

        /// <summary>
        /// Icons that CellPainting draws over grid cells; the constructor makes their background
        /// transparent.
        /// </summary>
        private Bitmap m_warningIcon = Properties.Resources.warning;
        private Bitmap m_changeIcon = Properties.Resources.change;

        /// <summary>
        /// Maps each supported event's display string, as shown in the grid's event combo box, back
        /// to its IntegrationEventType so CellValidating can store the chosen event.
        /// </summary>
        private Hashtable m_EventsEnum = new Hashtable();

        #region constructor

        /// <summary>
        /// InitializeComponent creates the child controls that AssociateControlsWithParamters tags
        /// and EnableEventHandlers subscribes to, so both calls must come after it.
        /// </summary>
        public GenieIntegratorUIControl()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            AssociateControlsWithParamters();

            EnableEventHandlers();
          

            // One slot, matching the single original/current pair that the ParameterSets setter
            // stores.
            m_PSets = new PSetReferences[1];

            // The DELETE resource bitmap is made transparent before it becomes the delete button's
            // image.
            Bitmap btn = Properties.Resources.DELETE;
            btn.MakeTransparent();
            m_btnDelete.Image = btn;

            m_warningIcon.MakeTransparent();
            m_changeIcon.MakeTransparent();

            // Each tick of the inherited timer clears a rejected-cell warning; see OnTimerTick.
            m_Timer.Tick += new EventHandler(OnTimerTick);
        }


        #endregion

        #region IParamControl members

        /// <summary>
        /// These interface members are explicit, so callers reach them only through IParamControl;
        /// this one reports the result of AreAllParameterSetsEqual.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Returns whatever m_ErrorInfo holds; ValidateCurrentParameterSet passes that field by
        /// reference to each invalid-parameter check.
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

        /// <summary>
        /// Reports AreCurrentSetsValid after writing a trace line.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        // Get the parameter sets
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            // Takes the first reference whose original and current sets are both
            // PSetGenieIntegratorSettings and ignores the rest. A null array, or one with no such
            // pair, leaves the control unchanged.
            set
            {
                if (value != null)
                {
                    foreach (PSetReferences psetRef in value)
                    {
                        PSetGenieIntegratorSettings originalParamSet = psetRef.OriginalPSet as PSetGenieIntegratorSettings;
                        if (originalParamSet != null)
                        {
                            PSetGenieIntegratorSettings currentParamSet = psetRef.CurrentPSet as PSetGenieIntegratorSettings;
                            if (currentParamSet != null)
                            {
                                // The local fields and m_PSets[0] are pointed at the caller's own
                                // sets, not at copies, so edits land in the caller's current set.
                                m_OriginalParamSet = originalParamSet;
                                m_CurrentParamSet = currentParamSet;

                                //set the local references to the main array
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // With a saved set, the local fields are replaced by two separate
                                // copies of it after m_PSets[0] already holds the incoming sets.
                                // From then on the control edits and compares those copies.
                                if (m_SavedPset != null)
                                {
                                    m_OriginalParamSet = new PSetGenieIntegratorSettings(m_SavedPset);
                                    m_CurrentParamSet = new PSetGenieIntegratorSettings(m_SavedPset);
                                }

                                // The order matters. Labels and controls are filled first, then
                                // the event-name map that grid edits need, then change icons
                                // against the original, and then validation. Clearing
                                // m_EventRaised lets the next key press raise a partial-change
                                // event again.
                                DisplayLabels();
                                PopulateUIControl(m_CurrentParamSet);
                                PopulateEventsHashTable();
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                m_EventRaised = false;

                                // Stops after the first usable pair.
                                return;
                            }
                        }
                    }
                }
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

        /// <summary>
        /// Lock-free event accessors. Each one reads the current delegate, builds the combined or
        /// reduced delegate, and stores it only if the field still holds what was read. If another
        /// thread changed the field meanwhile, CompareExchange returns that newer delegate and the
        /// loop retries with it.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add
            {
                ParamControlPartialDataEventHandler current = m_PartialDataChangeHandler;
                ParamControlPartialDataEventHandler previous;
                do
                {
                    previous = current;
                    // Delegate.Combine with a null previous yields value itself, so the first
                    // subscriber becomes the whole invocation list.
                    ParamControlPartialDataEventHandler combined = (ParamControlPartialDataEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref m_PartialDataChangeHandler, combined, previous);
                } while (!ReferenceEquals(current, previous));
            }
            remove
            {
                ParamControlPartialDataEventHandler current = m_PartialDataChangeHandler;
                ParamControlPartialDataEventHandler previous;
                do
                {
                    previous = current;
                    // Removing a handler that is not subscribed leaves the delegate unchanged, and
                    // removing the last one leaves null.
                    ParamControlPartialDataEventHandler reduced = (ParamControlPartialDataEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref m_PartialDataChangeHandler, reduced, previous);
                } while (!ReferenceEquals(current, previous));
            }
        }

        /// <summary>
        /// Repopulates only when SetParameterSetsToDefault reports success. Error state is cleared
        /// before validation runs, so only errors from the defaulted values are shown afterwards.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                        
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }           
        }
        /// <summary>
        /// Runs the same refresh sequence as Default, but only when ResetUIControl reports success.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }    
        }


        #endregion

        #region Private Methods

        // Set the Tag property for each control to what the key will need to be when used to access the parameter 
        // set and also create a list of all the keys and a list of all the controls.
        private void AssociateControlsWithParamters() 
        {
           
            // Each control's Tag holds its parameter key. The two lists are filled in the same
            // order, so m_ListOfKeys[i] names the parameter of m_ListOfControls[i]; reordering one
            // list without the other would pair keys with the wrong controls.
            m_cmbBoxShoulderDetection.Tag = PSetGenieIntegratorSettings.KeyShoulderDetection;
            m_txtThreshold.Tag = PSetGenieIntegratorSettings.KeyThreshold;
            m_txtAreaReject.Tag = PSetGenieIntegratorSettings.KeyAreaReject;
            m_txtPeakWidth.Tag = PSetGenieIntegratorSettings.KeyPeakWidth;

            m_ListOfKeys.Add(PSetGenieIntegratorSettings.KeyShoulderDetection);
            m_ListOfKeys.Add(PSetGenieIntegratorSettings.KeyThreshold);
            m_ListOfKeys.Add(PSetGenieIntegratorSettings.KeyAreaReject);
            m_ListOfKeys.Add(PSetGenieIntegratorSettings.KeyPeakWidth);

            m_ListOfControls.Add(m_cmbBoxShoulderDetection);
            m_ListOfControls.Add(m_txtThreshold);
            m_ListOfControls.Add(m_txtAreaReject);
            m_ListOfControls.Add(m_txtPeakWidth);

            // The grid has no single parameter key, so all three providers place their icons at
            // its top-right corner.
            m_ErrorProvider.SetIconAlignment(m_grdTimedEvents, ErrorIconAlignment.TopRight);
            m_ChangeProvider.SetIconAlignment(m_grdTimedEvents, ErrorIconAlignment.TopRight);
            m_WarningProvider.SetIconAlignment(m_grdTimedEvents, ErrorIconAlignment.TopRight);
        }

        /// <summary>
        /// Subscribes each input handler once. It is paired with DisableEventHandlers; calling it
        /// twice without a Disable in between would make each handler run twice per event.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_cmbBoxShoulderDetection.Click += new EventHandler(m_cmbBoxShoulderDetection_Click);

            m_txtThreshold.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtThreshold.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtAreaReject.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtAreaReject.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtPeakWidth.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtPeakWidth.Validating += new CancelEventHandler(TextBox_Validating);

            m_btnAdd.Click += new EventHandler(m_btnAdd_Click);
            m_btnDelete.Click += new EventHandler(m_btnDelete_Click);

            m_grdTimedEvents.CellPainting += new DataGridViewCellPaintingEventHandler(m_grdTimedEvents_CellPainting);
            m_grdTimedEvents.CellValidated += new DataGridViewCellEventHandler(m_grdTimedEvents_CellValidated);
            m_grdTimedEvents.CellValidating += new DataGridViewCellValidatingEventHandler(m_grdTimedEvents_CellValidating);
            m_grdTimedEvents.CellErrorTextChanged += new DataGridViewCellEventHandler(m_grdTimedEvents_CellErrorTextChanged);
            m_grdTimedEvents.SelectionChanged += new EventHandler(m_grdTimedEvents_SelectionChanged);
            m_grdTimedEvents.DataError += new DataGridViewDataErrorEventHandler(m_grdTimedEvents_DataError);
        }        

        /// <summary>
        /// Removes from the current set each event whose UsageKey matches the tagged event of a
        /// selected row, then rebuilds the grid and updates the delete button and the change icons.
        /// </summary>
        private void m_btnDelete_Click(object sender, EventArgs e)
        {
            ICoreList<PSetIntegrationEvent> otpsets = m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>();

            for (int i = 0; i < m_grdTimedEvents.SelectedRows.Count; i++)
            {
                PSetIntegrationEvent pset = m_grdTimedEvents.SelectedRows[i].Tag as PSetIntegrationEvent;
                if (otpsets.Exists(pset2 => pset2.UsageKey == pset.UsageKey) == true)
                {
                    PSetIntegrationEvent pset2 = otpsets.Find(pset3 => pset3.UsageKey == pset.UsageKey);
                    otpsets.Remove(pset2);
                }
            }

            // Rebuilding drops the deleted rows, and the button state then follows whatever
            // selection the rebuilt grid has.
            PopulateTimeEventsGrid();

            if (m_grdTimedEvents.SelectedRows.Count > 0)
            {
                m_btnDelete.Enabled = true;
            }
            else
            {
                m_btnDelete.Enabled = false;
            }

            CheckForChangesAndSetIcon();
        }

        /// <summary>
        /// Adds a blank event to the current set and gives it a usage key that no other current
        /// event and no original event uses. It then rebuilds the grid and moves the current cell
        /// to the last row.
        /// </summary>
        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            m_grdTimedEvents.Rows.Add();

            PSetIntegrationEvent newPset = new PSetIntegrationEvent();
            m_CurrentParamSet.AddNewIntegrationEvent(newPset);
            // The row count after the Rows.Add above is the first key tried, and it is raised until
            // no current or original event uses it. The added row itself is discarded when
            // PopulateTimeEventsGrid rebuilds the grid.
            int keyNumber = m_grdTimedEvents.Rows.Count;
            // Example: with 3 events the grid has 4 rows after Rows.Add, so "4" is tried first; if
            // an original event still uses "4", then "5" is tried. Original keys are checked too,
            // so CheckForChangesTimedEventsTable never pairs a new event with a deleted original
            // by key.
            ICoreList<PSetIntegrationEvent> currentEvents = m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>();
            ICoreList<PSetIntegrationEvent> originalEvents = m_OriginalParamSet.GetIntegrationEvents<PSetIntegrationEvent>();
            while (currentEvents.Exists(p => p != newPset && p.UsageKey == keyNumber.ToString()) ||
                   (originalEvents != null && originalEvents.Exists(p => p.UsageKey == keyNumber.ToString())))
            {
                keyNumber++;
            }
            newPset.UsageKey = keyNumber.ToString();
            PopulateTimeEventsGrid();

            // Makes the first cell of the last rebuilt row current; rows follow the order
            // EventComparer gave the list.
            int rowIndex = m_grdTimedEvents.Rows.Count - 1;
            m_grdTimedEvents.CurrentCell = m_grdTimedEvents.Rows[rowIndex].Cells[0];

            CheckForChangesAndSetIcon();
        }

        /// <summary>
        /// Removing a freshly built delegate works because delegates with the same target and
        /// method compare equal, so each line undoes the matching subscription.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_cmbBoxShoulderDetection.Click -= new EventHandler(m_cmbBoxShoulderDetection_Click);

            m_txtThreshold.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtThreshold.Validating -= new CancelEventHandler(TextBox_Validating);

            m_txtAreaReject.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtAreaReject.Validating -= new CancelEventHandler(TextBox_Validating);

            m_txtPeakWidth.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtPeakWidth.Validating -= new CancelEventHandler(TextBox_Validating);

            m_btnAdd.Click -= new EventHandler(m_btnAdd_Click);
            m_btnDelete.Click -= new EventHandler(m_btnDelete_Click);

            m_grdTimedEvents.CellPainting -= new DataGridViewCellPaintingEventHandler(m_grdTimedEvents_CellPainting);
            m_grdTimedEvents.CellValidated -= new DataGridViewCellEventHandler(m_grdTimedEvents_CellValidated);
            m_grdTimedEvents.CellValidating -= new DataGridViewCellValidatingEventHandler(m_grdTimedEvents_CellValidating);
            m_grdTimedEvents.CellErrorTextChanged -= new DataGridViewCellEventHandler(m_grdTimedEvents_CellErrorTextChanged);
            m_grdTimedEvents.SelectionChanged -= new EventHandler(m_grdTimedEvents_SelectionChanged);
            m_grdTimedEvents.DataError -= new DataGridViewDataErrorEventHandler(m_grdTimedEvents_DataError);
        }

        /// <summary>
        /// A null set leaves every control as it is.
        /// </summary>
        private void PopulateUIControl(PSetGenieIntegratorSettings paramSet) 
        {
            if (paramSet != null)
            {
                m_txtThreshold.Text = paramSet[PSetGenieIntegratorSettings.KeyThreshold].ValueString;
                m_txtAreaReject.Text = paramSet[PSetGenieIntegratorSettings.KeyAreaReject].ValueString;
                m_txtPeakWidth.Text = paramSet[PSetGenieIntegratorSettings.KeyPeakWidth].ValueString;

                // Any mode other than OFF checks the box. The Click handler writes back only OFF
                // or LG, so any other non-OFF mode becomes LG once the box is toggled off and on
                // again.
                ShoulderModeType shoulderMode = (paramSet[PSetGenieIntegratorSettings.KeyShoulderDetection] as EnumParameter<ShoulderModeType>).Value;
                if (shoulderMode == ShoulderModeType.OFF)
                {
                    m_cmbBoxShoulderDetection.Checked = false;
                }
                else
                {
                    m_cmbBoxShoulderDetection.Checked = true;
                }

                PopulateTimeEventsGrid();
            }
        }

        /// <summary>
        /// Handlers are detached while rows are cleared and rebuilt, so the grid's validation and
        /// selection events cannot write half-built rows into the current set.
        /// </summary>
        private void PopulateTimeEventsGrid()
        {
            DisableEventHandlers();

            ICoreList<PSetIntegrationEvent> otpsets = m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>();
            if (otpsets == null)
            {
                return;
            }
           
            PSetIntegrationEvent otpset;
            int rowIndex = -1;

            m_grdTimedEvents.Rows.Clear();

            // Sorting acts on the current set's own list, so afterwards grid row i and list entry
            // i are the same event. CellValidated and CheckForChangesTimedEventsTable both rely on
            // that.
            otpsets.Sort(new EventComparer());
            for (int i = 0; i < otpsets.Count; i++)
            {
                otpset = otpsets[i];
                rowIndex = m_grdTimedEvents.Rows.Add();
                // The row Tag keeps the event so CellValidating and the delete button can find it
                // again by UsageKey.
                m_grdTimedEvents.Rows[rowIndex].Tag = otpsets[i];

                #region Time Column
                // Events without their own choices get the set's supported timed events, and those
                // choices also fill the event combo box below.
                if (otpset.EventValueChoices == null)
                {
                    otpset.EventValueChoices = m_CurrentParamSet.SupportedTimedEvents;
                }
                // The time is shown with the current UI culture's number format, the same format
                // CellValidating parses with.
                m_grdTimedEvents.Rows[rowIndex].Cells[0].Value = otpset.Time.ToString(CultureInfo.CurrentUICulture.NumberFormat);
                #endregion

                #region Event Column
                // Each row gets its own combo cell of display strings; m_EventsEnum turns the
                // chosen string back into the enum.
                DataGridViewComboBoxCell aComboCell = new DataGridViewComboBoxCell();
                foreach (IntegrationEventType eventValue in otpsets[i].EventValueChoices)
                {
                    aComboCell.Items.Add(BaseUtilities.GetEnumString(eventValue,true));
                }
                aComboCell.Value = BaseUtilities.GetEnumString(otpsets[i].IntegrationEvent.Event,true);
                // Rows were cleared above, so rowIndex equals i here.
                m_grdTimedEvents.Rows[i].Cells[1] = aComboCell;
                #endregion

                #region Value Column
                SetGridValueColumn(otpset, i);
                #endregion
            }
           
            EnableEventHandlers();
        }

        private void DisplayLabels() 
        {
            // Captions come from each parameter's DisplayName in the current set.
            m_cmbBoxShoulderDetection.Text = m_CurrentParamSet[PSetGenieIntegratorSettings.KeyShoulderDetection].DisplayName;
            m_lblThreshold.Text = m_CurrentParamSet[PSetGenieIntegratorSettings.KeyThreshold].DisplayName;
            m_lblAreaReject.Text = m_CurrentParamSet[PSetGenieIntegratorSettings.KeyAreaReject].DisplayName;
            m_lblPeakWidth.Text = m_CurrentParamSet[PSetGenieIntegratorSettings.KeyPeakWidth].DisplayName;
        }

        /// <summary>
        /// Sets the datagrid value column to proper type
        /// </summary>
        /// <param name="pset"></param>
        /// <param name="rowIndex"></param>
        private void SetGridValueColumn(PSetIntegrationEvent pset, int rowIndex)
        {
            #region IntegrationEventInfo null case
            // The blocks below are not exclusive. Each block that matches replaces the value cell,
            // so the last matching block decides the cell type. A null value first gets an empty,
            // read-only text cell.
            if (pset.IntegrationEvent.EventValue == null)
            {
                DataGridViewTextBoxCell valTxtCell = new DataGridViewTextBoxCell();
                valTxtCell.Value = string.Empty;
                m_grdTimedEvents[2, rowIndex] = valTxtCell;
                valTxtCell.ReadOnly = true;

            }
            #endregion

            #region TANGENT_SKIM Event Def
            // Only BASELINE is offered and shown, whatever the supported values or the stored
            // value are.
            if (pset.IntegrationEvent.Event == IntegrationEventType.TANGENT_SKIM)
            {
                DataGridViewComboBoxCell valComboCell = new DataGridViewComboBoxCell();
                object[] eventValues = pset.IntegrationEvent.SupportedValuesForEvent;
                foreach (object eI in eventValues)
                {
                    TangentSkimModeType eventValue = (TangentSkimModeType)eI;
                    if (eventValue == TangentSkimModeType.BASELINE)
                    {
                        valComboCell.Items.Add(BaseUtilities.GetEnumString(eventValue, true));
                    }
                }
                valComboCell.Value = BaseUtilities.GetEnumString( TangentSkimModeType.BASELINE,true) ;
                m_grdTimedEvents[2, rowIndex] = valComboCell;
                valComboCell.ReadOnly = false;
            }
            #endregion

            #region SHOULDER_DETECT
            // Offers every supported shoulder mode and selects the stored one.
            if (pset.IntegrationEvent.Event == IntegrationEventType.SHOULDER_DETECT)
            {
                DataGridViewComboBoxCell valComboCell = new DataGridViewComboBoxCell();
                object[] eventValues = pset.IntegrationEvent.SupportedValuesForEvent;
                foreach (object eventValue1 in eventValues)
                {
                    ShoulderModeType eventValue = (ShoulderModeType)eventValue1;

                    valComboCell.Items.Add(BaseUtilities.GetEnumString(eventValue,true));
                }
                ShoulderModeType shoulder = (ShoulderModeType)pset.IntegrationEvent.EventValue;
                valComboCell.Value = BaseUtilities.GetEnumString(shoulder,true);
                m_grdTimedEvents[2, rowIndex] = valComboCell;
                valComboCell.ReadOnly = false;
            }
            #endregion

            #region Non TANGENT_SKIM or SHOULDER_DETECT case
            // Boolean values appear as the strings ON and OFF, which CellValidating and
            // CellValidated translate to and from bool.
            if (pset.IntegrationEvent.EventValueType == typeof(bool))
            {
                DataGridViewComboBoxCell valComboCell = new DataGridViewComboBoxCell();
                valComboCell.Items.Add("ON");
                valComboCell.Items.Add("OFF");

                bool on = (bool)pset.IntegrationEvent.EventValue;
                if (on)
                {
                    valComboCell.Value = "ON";
                }
                else
                {
                    valComboCell.Value = "OFF";
                }

                m_grdTimedEvents[2, rowIndex] = valComboCell;
                valComboCell.ReadOnly = false;
            }

            // Double values are edited as free text and parsed in CellValidating.
            if (pset.IntegrationEvent.EventValueType == typeof(double))
            {
                DataGridViewTextBoxCell valTxtCell = new DataGridViewTextBoxCell();
                valTxtCell.Value = pset.IntegrationEvent.EventValue.ToString();
                m_grdTimedEvents[2, rowIndex] = valTxtCell;
                valTxtCell.ReadOnly = false;
            }
            #endregion
        }

        /// <summary>
        /// Create Hashtable for Events
        /// </summary>
        private void PopulateEventsHashTable()
        {
            // The table is cleared first so that repeated ParameterSets assignments can refill it.
            // Hashtable.Add throws ArgumentException if two supported events give the same display
            // string.
            m_EventsEnum.Clear();
            IntegrationEventType[] eventEnums = m_CurrentParamSet.SupportedTimedEvents;
            for (int i = 0; i < eventEnums.Length; i++)
            {
                m_EventsEnum.Add(BaseUtilities.GetEnumString(eventEnums[i], true), eventEnums[i]);
            }
        }

        /// <summary>
        /// On success, the keyed controls' icons are refreshed from the parallel key and control
        /// lists. On failure, each of the four controls is checked in turn, with m_ErrorInfo passed
        /// by reference to every call; IParamControl.ErrorMessage returns what it holds afterwards.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentParamSet.Validate() == true)
            {
                 UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_cmbBoxShoulderDetection, m_ErrorProvider,
                           m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtThreshold, m_ErrorProvider,
                          m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtAreaReject, m_ErrorProvider,
                          m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtPeakWidth, m_ErrorProvider,
                          m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                return;
            }
        }

        private void ResetErrorState()
        {           
            // Clears the error icons of the four keyed controls, the error text of every grid cell
            // and the edited-cell list, and then the change icons on the two dummy text boxes and
            // the grid. Each cleared cell also raises CellErrorTextChanged, which empties its
            // tooltip.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
            m_EditedCells.Clear();

            // Reset the time events table
            foreach(DataGridViewRow row in m_grdTimedEvents.Rows)
            {
                foreach( DataGridViewCell __cell in row.Cells )
                {
                    __cell.ErrorText = String.Empty;
                }
            }

            m_ChangeProvider.SetError(m_TxtBoxDummy, string.Empty);
            m_ChangeProvider.SetError(m_TxtDummy2, string.Empty);
            m_ChangeProvider.SetError(m_grdTimedEvents, string.Empty);
        }

        private void CheckForChangesAndSetIcon()
        {
            string orgVal = string.Empty;

            // Each keyed control is compared with the original set by
            // UIControlUtilities.CheckForChangedParamAndSetIcon, which is given the original value
            // as a string.
            orgVal = (m_OriginalParamSet[PSetGenieIntegratorSettings.KeyThreshold] as DoubleParameter).ValueString; 
                    
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtThreshold, m_ErrorProvider,
                                                              m_ChangeProvider, m_WarningProvider, orgVal, m_ToolTip);

            orgVal = (m_OriginalParamSet[PSetGenieIntegratorSettings.KeyAreaReject] as DoubleParameter).ValueString;


            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtAreaReject, m_ErrorProvider,
                                                              m_ChangeProvider, m_WarningProvider, orgVal, m_ToolTip);

           
            orgVal = (m_OriginalParamSet[PSetGenieIntegratorSettings.KeyPeakWidth] as DoubleParameter).ValueString;


            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtPeakWidth, m_ErrorProvider,
                                                              m_ChangeProvider, m_WarningProvider, orgVal, m_ToolTip);

            // The shoulder original is given as a check box state: OFF maps to the Radio_Unchecked
            // resource string and any other mode maps to Radio_Checked, the same rule
            // PopulateUIControl uses to set the box.
            orgVal = (m_OriginalParamSet[PSetGenieIntegratorSettings.KeyShoulderDetection] as EnumParameter<ShoulderModeType>).ValueString;
            if (orgVal == "OFF")
            {
                orgVal = Properties.Resources.Radio_Unchecked;
            }
            else
            {
                orgVal = Properties.Resources.Radio_Checked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_cmbBoxShoulderDetection, m_ErrorProvider,
                                                              m_ChangeProvider, m_WarningProvider, orgVal, m_ToolTip);

            // The grid has no parameter key, so its rows are compared separately.
            CheckForChangesTimedEventsTable();
        }

        private void CheckForChangesTimedEventsTable()
        {
            string icon = string.Empty;
            // Pairs each current event with the original event that has the same UsageKey, not the
            // same position. Time, event or value cells that differ get error text and an entry in
            // m_EditedCells, which CellPainting draws as the change icon. The grid's own provider
            // icons are cleared first.
            ClearIcons(m_grdTimedEvents);

            ICoreList<PSetIntegrationEvent> originalTSEvents = m_OriginalParamSet.GetIntegrationEvents<PSetIntegrationEvent>();
            ICoreList<PSetIntegrationEvent> currentTSEvents = m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>();

            bool addDataChange = false;
            bool addSchemaChange = false;

            int count = originalTSEvents.Count;
            int count1 = currentTSEvents.Count;

            // The original keys go into a list whose indexes match originalTSEvents, so IndexOf
            // gives the original event's position j.
            ArrayList origKeys = new ArrayList();
            for (int i = 0; i < count; i++)
            {
                origKeys.Add(originalTSEvents[i].UsageKey);
            }

            for (int i = 0; i < count1; i++)
            {
                if (origKeys.Contains(currentTSEvents[i].UsageKey))
                {
                    int j = origKeys.IndexOf(currentTSEvents[i].UsageKey);

                    if (originalTSEvents[j].Time != currentTSEvents[i].Time)
                    {
                        icon = Properties.Resources.ErrorMessage + originalTSEvents[j].Time.ToString(CultureInfo.CurrentUICulture.NumberFormat);
                        // Row i is written because the grid was built from the sorted current
                        // list, where row i is currentTSEvents[i]. The text is the ErrorMessage
                        // resource followed by the original value.
                        m_grdTimedEvents.Rows[i].Cells[0].ErrorText = icon;
                        m_EditedCells.Add(m_grdTimedEvents.Rows[i].Cells[0]);
                    }
                    else 
                    {
                        // A cell that is back at its original value leaves m_EditedCells and loses
                        // its text, so its change icon disappears.
                        if (m_EditedCells.Contains(m_grdTimedEvents.Rows[i].Cells[0]))
                        {
                            m_EditedCells.Remove(m_grdTimedEvents.Rows[i].Cells[0]);
                        }
                        
                        m_grdTimedEvents.Rows[i].Cells[0].ErrorText = string.Empty;
                    }

                    if (!(originalTSEvents[j].IntegrationEvent.Event).Equals(currentTSEvents[i].IntegrationEvent.Event))
                    {
                        icon = Properties.Resources.ErrorMessage + BaseUtilities.GetEnumString(originalTSEvents[j].IntegrationEvent.Event, true);
                        m_grdTimedEvents.Rows[i].Cells[1].ErrorText = icon;
                        m_EditedCells.Add(m_grdTimedEvents.Rows[i].Cells[1]);
                    }
                    else 
                    {
                        if (m_EditedCells.Contains(m_grdTimedEvents.Rows[i].Cells[1]))
                        {
                            m_EditedCells.Remove(m_grdTimedEvents.Rows[i].Cells[1]);
                        }
                        
                        m_grdTimedEvents.Rows[i].Cells[1].ErrorText = string.Empty;
                        
                    }

                    string origVal;
                    // Values are compared as strings, and only when both are set; a null on either
                    // side leaves the value cell's text as it was.
                    if (originalTSEvents[j].IntegrationEvent.EventValue != null && currentTSEvents[i].IntegrationEvent.EventValue != null) 
                    {
                        if (!(originalTSEvents[j].IntegrationEvent.EventValue).ToString().Equals(currentTSEvents[i].IntegrationEvent.EventValue.ToString()))
                        {
                            origVal = (originalTSEvents[j].IntegrationEvent.EventValue).ToString();

                            // Example: original true and current false give "True" versus "False".
                            // The original string equals true.ToString(), so the cell text ends in
                            // ON, matching what the grid displays.
                            if (origVal == true.ToString())
                            {
                                origVal = "ON";
                            }
                            else if (origVal == false.ToString())
                            {
                                origVal = "OFF";
                            }

                            icon = Properties.Resources.ErrorMessage + origVal;

                            m_grdTimedEvents.Rows[i].Cells[2].ErrorText = icon;
                            m_EditedCells.Add(m_grdTimedEvents.Rows[i].Cells[2]);
                        }
                        else 
                        {
                            if (m_EditedCells.Contains(m_grdTimedEvents.Rows[i].Cells[2]))
                            {
                                m_EditedCells.Remove(m_grdTimedEvents.Rows[i].Cells[2]);
                            }
                            m_grdTimedEvents.Rows[i].Cells[2].ErrorText = string.Empty;

                        }
                    }
                }
                else
                {
                    // Timer Event added later on.
                    addSchemaChange = true;
                    // A key that the original set lacks marks an event added since the sets were
                    // loaded. It is recorded only as one grid-level change icon, with no per-cell
                    // marks.
                    continue;
                }
            }

            if (addDataChange == true)
            {
                m_ChangeProvider.SetError(m_TxtDummy2, icon);
            }
            else
            {
                m_ChangeProvider.SetError(m_TxtDummy2, string.Empty);
            }
            if (addSchemaChange)
            {
                m_ChangeProvider.SetError(m_grdTimedEvents, Properties.Resources.ChangeMessage);
            }
        }

        /// <summary>
        /// A text box showing an error or warning icon clears its icons and raises the event on
        /// every key press. Otherwise the event is raised only on the first key press, until the
        /// ParameterSets setter clears m_EventRaised.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control sndr = sender as Control;
            if (m_ErrorProvider.GetError(sndr) != string.Empty || m_WarningProvider.GetError(sndr) != string.Empty)
            {
                // Clear all previous icons for this control.
                ClearIcons(sndr); 

                // And then raise the event.
                EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, this, EventArgs.Empty);
            }
            else
            {
                if (m_EventRaised)
                {
                    // Do nothing. We already raised the event on keypress.
                    return;
                }

                // Raise the event since we have not raised it yet either on keypress or on validated of another control.
                EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, this, EventArgs.Empty);
                m_EventRaised = true;
            }
        }
        
        // Validating event of text boxes
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            // AssignValueToParameter receives the text box as sender, the timer and the cancel
            // arguments; icons and validation are refreshed only when it returns true.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider,
                                                          m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        // Timer tick to show flashing icon
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Restores the error text the rejected cell had before, which CellValidating saved in
            // the cell's Tag, so an earlier change mark comes back. It then removes the warning
            // from m_TxtDummy2.
            if (m_WarningCellTimedEvent != null)
            {
                m_WarningCellTimedEvent.ErrorText = m_WarningCellTimedEvent.Tag as string;
                m_WarningCellTimedEvent.Tag = string.Empty;
                m_WarningCellTimedEvent = null;

                m_WarningProvider.SetError(m_TxtDummy2, string.Empty);
            }
            // HandleTimerEvent runs on every tick, whether or not a warning cell was set.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(Control control)
        {
            // Calls UIControlUtilities.ClearIcons with this control's three providers and its
            // tooltip.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider,
                       m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Passes the group box's mouse arguments to this control's own OnMouseDown.
            base.OnMouseDown(e);
        }

        #region Timed Events Grid Methods
        private void m_cmbBoxShoulderDetection_Click(object sender, EventArgs e)
        {
            // A checked box writes LG and an unchecked box writes OFF. Validation runs before the
            // change icons here, the reverse of the order in TextBox_Validating.
            if(m_cmbBoxShoulderDetection.Checked)
            {
                (m_CurrentParamSet[PSetGenieIntegratorSettings.KeyShoulderDetection] as EnumParameter<ShoulderModeType>).Value = ShoulderModeType.LG;
            }
            else
            {
                (m_CurrentParamSet[PSetGenieIntegratorSettings.KeyShoulderDetection] as EnumParameter<ShoulderModeType>).Value = ShoulderModeType.OFF;
            }

            ValidateCurrentParameterSet();
            CheckForChangesAndSetIcon();

        }

        // CellPainting event handler 
        private void m_grdTimedEvents_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Every part except the error icon is painted, so the grid's own error glyph never
            // appears and the code below draws the warning or change icon instead. A cell with
            // error text that is neither the warning cell nor in m_EditedCells gets no icon.
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border |
                                  DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground |
                                  DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (m_grdTimedEvents[e.ColumnIndex, e.RowIndex].ErrorText != string.Empty)
                {
                    // ErrorIconBounds is relative to the cell, so the cell's position is added,
                    // with X moved 3 pixels to the left.
                    Rectangle bounds = m_grdTimedEvents[e.ColumnIndex, e.RowIndex].ErrorIconBounds;
                    bounds.X += e.CellBounds.X - 3;
                    bounds.Y += e.CellBounds.Y;
                    
                    if (m_WarningCellTimedEvent != null && m_WarningCellTimedEvent == m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex])
                    {
                        e.Graphics.DrawImage(m_warningIcon, bounds);
                    }
                    else if (m_EditedCells.Contains(m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex]))
                    {
                        e.Graphics.DrawImage(m_changeIcon, bounds); 
                    }
                }
                // Header cells leave Handled false, so the grid also paints them in its usual way.
                e.Handled = true;
            }
        }

        // SelectionChanged event handler to disable/enable delete button
        private void m_grdTimedEvents_SelectionChanged(object sender, EventArgs e)
        {
            // The delete button is enabled exactly when at least one row is selected.
            if (m_grdTimedEvents.SelectedRows.Count == 0)
            {
                m_btnDelete.Enabled = false;
            }
            else
            {
                m_btnDelete.Enabled = true;
            }
        }

        // CellErrorTextChanged event handler to forcing repainting of the cell for to eliminate the visual artifacts.
        private void m_grdTimedEvents_CellErrorTextChanged(object sender, DataGridViewCellEventArgs e)
        {            
            // Invalidating makes CellPainting redraw the cell with the new icon, and the cell's
            // tooltip becomes its error text, including empty text when that is cleared.
            m_grdTimedEvents.InvalidateCell(m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText; 
        }

        // CellValidating event handler 
        private void m_grdTimedEvents_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            ICoreList<PSetIntegrationEvent> otpsets = m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>();

            PSetIntegrationEvent pSet = m_grdTimedEvents.Rows[e.RowIndex].Tag as PSetIntegrationEvent;

            if (otpsets.Exists(pset2 => pset2.UsageKey == pSet.UsageKey) == true)
            {
                int index = otpsets.FindIndex(pset3 => pset3.UsageKey == pSet.UsageKey);

                try
                {
                    switch (e.ColumnIndex)
                    {
                        case 0: //Time Column
                            // Unchanged text skips the write and the icon refresh.
                            if (m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == e.FormattedValue.ToString())
                            {
                                return;
                            }
                            // Parsed with the current UI culture, the same culture used to display
                            // the time.
                            m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].Time = Convert.ToDouble(e.FormattedValue, CultureInfo.CurrentUICulture.NumberFormat);
                            break;

                        case 1: // Event Column
                            if (m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == e.FormattedValue.ToString())
                            {
                                return;
                            }
                            // The chosen display string is turned back into the enum. The value
                            // cell is then rebuilt, because the new event may need a different
                            // cell type.
                            m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].IntegrationEvent.Event = (IntegrationEventType)m_EventsEnum[e.FormattedValue];

                            SetGridValueColumn(m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index], e.RowIndex);
                            break;

                        case 2: // Value Column
                            if (m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == e.FormattedValue.ToString())
                            {
                                return;
                            }
                            // The value is chosen first by its type and then by event kind, in the
                            // same order SetGridValueColumn uses. For bool values, any text other
                            // than OFF means true.
                            if (m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].IntegrationEvent.EventValueType == typeof(double ))
                            {
                                m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].IntegrationEvent.EventValue = Convert.ToDouble(e.FormattedValue, CultureInfo.CurrentUICulture.NumberFormat);
                            }

                            else if (m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].IntegrationEvent.EventValueType == typeof(bool))
                            {
                                if (e.FormattedValue.ToString() == "OFF")
                                {
                                    m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].IntegrationEvent.EventValue = false;
                                }
                                else
                                {
                                    m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].IntegrationEvent.EventValue = true;
                                }
                            }

                            else if (m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].IntegrationEvent.Event == IntegrationEventType.TANGENT_SKIM)
                            {
                                // Enum.Parse throws ArgumentException for a name it does not know,
                                // which the SystemException handler below catches.
                                m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].IntegrationEvent.EventValue = (TangentSkimModeType)System.Enum.Parse(typeof(TangentSkimModeType), e.FormattedValue.ToString());
                            }

                            else if (m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].IntegrationEvent.Event == IntegrationEventType.SHOULDER_DETECT)
                            {
                                m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>()[index].IntegrationEvent.EventValue = (ShoulderModeType)System.Enum.Parse(typeof(ShoulderModeType), e.FormattedValue.ToString());
                            }
                            break;

                        default:
                            break;
                    }

                    // Icons and validation are refreshed only after a successful write.
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (FormatException)
                {
                    // FormatException is caught before SystemException, from which it derives, so
                    // number-parse errors get this message. The message names the bad text, or
                    // uses Empty_NotValidVal when the input is empty.
                    string errString = string.Empty;
                    if (e.FormattedValue.ToString() != string.Empty)
                    {
                        errString = e.FormattedValue.ToString() + Properties.Resources.IsNotValidValMustBe;
                    }
                    else
                    {
                        errString = Properties.Resources.Empty_NotValidVal;
                    }

                    // Add the min and max values from the param
                    if (e.ColumnIndex == 0)//Time
                    {
                        // For time and value cells, the parameter's LimitString is appended so the
                        // message shows the allowed range.
                        DoubleParameter param = otpsets[e.RowIndex][PSetIntegrationEvent.KeyTime] as DoubleParameter;
                        errString = errString + param.LimitString(true);
                    }

                    if (e.ColumnIndex == 2) //Value
                    {
                        IntegrationEventInfo param = otpsets[e.RowIndex].IntegrationEvent as IntegrationEventInfo;
                        errString = errString + param.LimitString(true);
                    }

                    // The cell becomes the warning cell, and its current error text is kept in its
                    // Tag for OnTimerTick to restore. The timer is started so the warning is
                    // removed on the next tick.
                    m_WarningCellTimedEvent = m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
                    m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = errString;
                    m_WarningProvider.SetError(m_TxtDummy2, errString);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                }
                catch (SystemException ex)
                {
                    // Any other system exception gives a Not_Valid_Value message built from the
                    // entered text and the exception's message, followed by the same warning-cell
                    // and timer handling.
                    string errString = string.Format(Properties.Resources.Not_Valid_Value, e.FormattedValue.ToString(), ex.Message);
                    m_WarningCellTimedEvent = m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
                    m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = errString;
                    m_WarningProvider.SetError(m_TxtDummy2, errString);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                }
            }
        }

        // CellValidated event handler
        private void m_grdTimedEvents_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Rewrites time and value cells from the current set at the same row index. Those
            // cells then show the stored value in display form, whether or not CellValidating
            // accepted the input.
            ICoreList<PSetIntegrationEvent> otpsets = m_CurrentParamSet.GetIntegrationEvents<PSetIntegrationEvent>();

            switch (e.ColumnIndex)
            {
                case 0:
                    m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = otpsets[e.RowIndex].Time.ToString(CultureInfo.CurrentUICulture.NumberFormat);
                    break;

                case 1:
                    // case not needed since value would be changed too
                    break;
                case 2:
                    IIntegrationEventInfo valueInfo = otpsets[e.RowIndex].IntegrationEvent;

                    if (valueInfo.EventValueType == typeof(double))
                    {                        
                        m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = valueInfo.EventValue.ToString();
                    }

                    else if (valueInfo.EventValueType == typeof(bool))
                    {
                        bool on = (bool)valueInfo.EventValue;
                        if (on)
                        {
                            m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "ON";
                        }
                        else
                        {
                            m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "OFF";
                        }
                    }

                    else if (valueInfo.Event == IntegrationEventType.TANGENT_SKIM)
                    {
                        TangentSkimModeType tangentSkim = (TangentSkimModeType)valueInfo.EventValue;
                        m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = BaseUtilities.GetEnumString(tangentSkim,true);
                    }

                    else if (valueInfo.Event == IntegrationEventType.SHOULDER_DETECT)
                    {
                        ShoulderModeType shoulder = (ShoulderModeType)valueInfo.EventValue;
                        m_grdTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = BaseUtilities.GetEnumString(shoulder,true);
                    }
                    break;
            }
        }

        //DataError event handler
        private void m_grdTimedEvents_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError with Cancel set keeps the grid from showing its default error
            // dialog when a cell value fails to format or commit, such as a combo value that is
            // not among its items.
            e.Cancel = true;
        }

        #endregion

        #endregion
    }

}
