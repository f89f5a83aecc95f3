/*
 * Shows the initial and timed integration events of one pair of PSetChemStationIntegratorSettings
 * in two DataGridViews and writes each edit straight into the current set. The ParameterSets
 * setter stores the original and current sets, fills both grids, builds the display-text lookup
 * for event types and marks every difference from the original. When a cell is left, its
 * CellValidating handler parses the text into the current set, CheckForChangesAndSetIcon
 * recomputes the changed cells, and CellValidated rewrites the cell text from the model. The paint
 * handlers draw a warning icon for the cell with a temporary parse error and a change icon for
 * cells listed in m_ChangeCells, and the timer tick removes the warning. Grid refills detach the
 * grid and button handlers first and attach them again afterwards.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Schema;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Each instance edits one current/original settings pair. The CurrentParameterSet and
    /// OriginalParameterSet members throw NotSupportedException, so callers hand the sets over
    /// through ParameterSets.
    /// </summary>
    public class TwelveToneIntegratorControl : BaseUIParamControl, IParamControl
    {
        #region Local Data
        /// <summary>
        /// Working set that the validating, add and delete handlers change in place. Both grids are
        /// rebuilt from this set, not from the original.
        /// </summary>
        PSetChemStationIntegratorSettings m_CurrentParamSet;
        /// <summary>
        /// Baseline that the change checks compare against. This class only reads it.
        /// </summary>
        PSetChemStationIntegratorSettings m_OriginalParamSet;
        /// <summary>
        /// Filled together with m_ListOfControls in AssociateControlsWithParameters, so the key at
        /// index i belongs to the grid at index i.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Drawn by the CellPainting handlers over the cell that currently holds a parse warning.
        /// The constructor makes it transparent before any painting happens.
        /// </summary>
        private Bitmap warningIcon = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.warning;
        /// <summary>
        /// Drawn by the CellPainting handlers over each cell listed in m_ChangeCells.
        /// </summary>
        private Bitmap changeIcon = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.change;
        /// <summary>
        /// Only stored and returned by ShowErrorProviderIcons; nothing else in this class reads it.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Cells of either grid whose value differs from the original set. The paint handlers test
        /// membership here to choose the change icon, the change checks add and remove entries, and
        /// ResetErrorState empties the list.
        /// </summary>
        private List<DataGridViewCell> m_ChangeCells = new List<DataGridViewCell>();
        /// <summary>
        /// Maps the display text of each supported timed event type to its IntegrationEventType.
        /// The timed event column validation uses it to turn the chosen combo text back into the
        /// enum value, and PopulateHashTable fills it.
        /// </summary>
        private Hashtable m_HTIntegrationEvent = new Hashtable();

        /// <summary>
        /// Controls the Trace.WriteLineIf start and finish lines in the IParamControl members; they
        /// are written only when its level includes Info.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("TwelveToneIntegratorControl", "TwelveToneIntegratorControl debugging");

        /// <summary>
        /// Cell of the initial events grid that currently shows a temporary parse warning; null
        /// when there is none. Its previous ErrorText is kept in the cell's Tag until m_Timer_Tick
        /// restores it.
        /// </summary>
        private DataGridViewCell m_WarningCellInitialEvent;
        /// <summary>
        /// Same role as m_WarningCellInitialEvent, but for the timed events grid, with its warning
        /// text shown against m_TxtDummy2.
        /// </summary>
        private DataGridViewCell m_WarningCellTimedEvent;
        #endregion Local Data

        /// <summary>
        /// The designer controls must exist before they can be tagged and have handlers attached,
        /// so InitializeComponent runs first.
        /// </summary>
        public TwelveToneIntegratorControl()
        {
            InitializeComponent();
            AssociateControlsWithParameters();

            EnableEventHandlers();

            // Attached once here and not in EnableEventHandlers, so the warning timer stays
            // connected while the grids are refilled with their handlers detached.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);


            // A single slot; the ParameterSets setter writes the matched original and current sets
            // into index 0.
            m_PSets = new PSetReferences[1];

            Bitmap bm = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.DELETE;
            // The bitmap is made transparent before it is set as the button image.
            bm.MakeTransparent();
            m_BtnDelete.Image = bm;

            warningIcon.MakeTransparent();
            changeIcon.MakeTransparent();
        }

        /// <summary>
        /// Replaces the value cell in column 2 of the given timed row with a cell that suits the
        /// event: an empty read-only text cell for a null value, an enum combo for TangentSkim or
        /// ShoulderMode, an ON/OFF combo for bool, and an editable text cell for double. rowIndex
        /// is used both as the grid row and as the index into the timed list, so grid rows must be
        /// in list order; PopulateTimedEventsTable sorts the list before filling rows for that
        /// reason. The checks are separate ifs, so when more than one matches, the last one to run
        /// sets the cell.
        /// </summary>
        private void SetGridAccordingToValues(PSetChemStationIntegratorSettings pset, int rowIndex)
        {
            // The list is read fresh on each call, so a change to the event type made just before
            // this call is already visible here.
            ICoreList<PSetIntegrationEvent> list = pset.GetTimedEventsTable<PSetIntegrationEvent>();

            //if the value is empty, disable the combo box
            if (list[rowIndex].IntegrationEvent.EventValue == null)
            {
                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                cell.Value = string.Empty;
                // Assigning a new cell object through the indexer swaps out the whole cell, which
                // is how a row's value column changes from combo to text box and back.
                m_GridTimedEvents[2, rowIndex] = cell;
                cell.ReadOnly = true;
            }
            //if the value is TangetSkimMode, then add the TangentSkim Mode values and combobox
            if (list[rowIndex].IntegrationEvent.Event == IntegrationEventType.TangentSkim)
            {
                DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
                // Each supported value is added as its display string, and the current value is
                // turned into the same string below, so the combo's Value matches one of its
                // Items.
                object[] choices = list[rowIndex].IntegrationEvent.SupportedValuesForEvent;
                foreach (object element in choices)
                {
                    TangentSkimModeType eachElement = (TangentSkimModeType)element;
                    cell.Items.Add(BaseUtilities.GetEnumString(eachElement, true));
                }

                // The stored value is unboxed straight to TangentSkimModeType, so for this event
                // the value must hold that enum type.
                TangentSkimModeType tanskMode = (TangentSkimModeType)list[rowIndex].IntegrationEvent.EventValue;
                cell.Value = BaseUtilities.GetEnumString(tanskMode, true);
                m_GridTimedEvents[2, rowIndex] = cell;
                cell.ReadOnly = false;
            }
            //if the value is ShoulderMode, then add the ShoulderMode values and combobox
            if (list[rowIndex].IntegrationEvent.Event == IntegrationEventType.ShoulderMode)
            {
                DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
                object[] choices = list[rowIndex].IntegrationEvent.SupportedValuesForEvent;
                foreach (object element in choices)
                {
                    ShoulderModeType eachElement = (ShoulderModeType)element;
                    cell.Items.Add(BaseUtilities.GetEnumString(eachElement, true));
                }

                ShoulderModeType shModeType = (ShoulderModeType)list[rowIndex].IntegrationEvent.EventValue;
                cell.Value = BaseUtilities.GetEnumString(shModeType, true);
                m_GridTimedEvents[2, rowIndex] = cell;
                cell.ReadOnly = false;
            }
            //if the value is bool, then add the drop down with on and off choices
            if (list[rowIndex].IntegrationEvent.EventValueType == typeof(bool))
            {
                DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
                // The bool is shown as the ON and OFF resource strings. The timed events
                // CellValidating handler maps the chosen text back to a bool.
                cell.Items.Add(global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ON);
                cell.Items.Add(global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.OFF);

                bool state = (bool)list[rowIndex].IntegrationEvent.EventValue;
                if (state)
                {
                    cell.Value = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ON;
                }
                else
                {
                    cell.Value = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.OFF;
                }
                m_GridTimedEvents[2, rowIndex] = cell;
                cell.ReadOnly = false;
            }
            //if the value is double, then add a numeric edit box
            if (list[rowIndex].IntegrationEvent.EventValueType == typeof(double))
            {
                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();

                // The double is shown in the thread's current culture. The validating handler
                // parses it back with the CurrentUICulture number format.
                cell.Value = list[rowIndex].IntegrationEvent.EventValue.ToString();
                m_GridTimedEvents[2, rowIndex] = cell;
                cell.ReadOnly = false;
            }
        }

        /// <summary>
        /// Attaches the grid and button handlers. Each call adds a new subscription, so every call
        /// must be paired with DisableEventHandlers, as the populate methods do around a refill.
        /// </summary>
        private void EnableEventHandlers()
        {
            // During a refill, clearing rows can move the current cell and start validation and
            // painting. Keeping these handlers detached until the grid is complete stops them from
            // reading a grid that is only half built.
            m_GridInitialEvents.CellPainting += new DataGridViewCellPaintingEventHandler(m_GridInitialEvents_CellPainting);
            m_GridInitialEvents.CellValidating += new DataGridViewCellValidatingEventHandler(m_GridInitialEvents_CellValidating);
            m_GridInitialEvents.CellValidated += new DataGridViewCellEventHandler(m_GridInitialEvents_CellValidated);
            m_GridInitialEvents.CellErrorTextChanged += new DataGridViewCellEventHandler(m_GridInitialEvents_CellErrorTextChanged);

            m_GridTimedEvents.CellPainting += new DataGridViewCellPaintingEventHandler(m_GridTimedEvents_CellPainting);
            m_GridTimedEvents.CellValidating += new DataGridViewCellValidatingEventHandler(m_GridTimedEvents_CellValidating);
            m_GridTimedEvents.CellValidated += new DataGridViewCellEventHandler(m_GridTimedEvents_CellValidated);
            m_GridTimedEvents.CellErrorTextChanged += new DataGridViewCellEventHandler(m_GridTimedEvents_CellErrorTextChanged);

            m_BtnAdd.Click += new EventHandler(m_BtnAdd_Click);
            m_BtnDelete.Click += new EventHandler(m_BtnDelete_Click);
            m_GridTimedEvents.SelectionChanged += new EventHandler(m_GridTimedEvents_SelectionChanged);
        }

        private void m_GridTimedEvents_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {


        }

        #region IParamControl implementation

        /// <summary>
        /// Removing through new delegate instances works because delegates compare equal when they
        /// have the same target and method.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_GridInitialEvents.CellPainting -= new DataGridViewCellPaintingEventHandler(m_GridInitialEvents_CellPainting);
            m_GridInitialEvents.CellValidating -= new DataGridViewCellValidatingEventHandler(m_GridInitialEvents_CellValidating);
            m_GridInitialEvents.CellValidated -= new DataGridViewCellEventHandler(m_GridInitialEvents_CellValidated);
            m_GridInitialEvents.CellErrorTextChanged -= new DataGridViewCellEventHandler(m_GridInitialEvents_CellErrorTextChanged);

            m_GridTimedEvents.CellPainting -= new DataGridViewCellPaintingEventHandler(m_GridTimedEvents_CellPainting);
            m_GridTimedEvents.CellValidating -= new DataGridViewCellValidatingEventHandler(m_GridTimedEvents_CellValidating);
            m_GridTimedEvents.CellValidated -= new DataGridViewCellEventHandler(m_GridTimedEvents_CellValidated);
            m_GridTimedEvents.CellErrorTextChanged -= new DataGridViewCellEventHandler(m_GridTimedEvents_CellErrorTextChanged);

            m_BtnAdd.Click -= new EventHandler(m_BtnAdd_Click);
            m_BtnDelete.Click -= new EventHandler(m_BtnDelete_Click);
            m_GridTimedEvents.SelectionChanged -= new EventHandler(m_GridTimedEvents_SelectionChanged);
        }

        /// <summary>
        /// Tags each grid with its parameter key and records the key and grid in matching order. It
        /// also anchors the error, change and warning icons for both grids at their top right
        /// corners.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_GridInitialEvents.Tag = PSetChemStationIntegratorSettings.KeyInitialEventsTable;
            m_GridTimedEvents.Tag = PSetChemStationIntegratorSettings.KeyTimedEventsTable;

            m_ListOfKeys.Add(PSetChemStationIntegratorSettings.KeyInitialEventsTable);
            m_ListOfKeys.Add(PSetChemStationIntegratorSettings.KeyTimedEventsTable);
            m_ListOfControls.Add(m_GridInitialEvents);
            m_ListOfControls.Add(m_GridTimedEvents);


            m_ErrorProvider.SetIconAlignment(m_GridTimedEvents, ErrorIconAlignment.TopRight);
            m_ChangeProvider.SetIconAlignment(m_GridTimedEvents, ErrorIconAlignment.TopRight);
            m_WarningProvider.SetIconAlignment(m_GridTimedEvents, ErrorIconAlignment.TopRight);

            m_ErrorProvider.SetIconAlignment(m_GridInitialEvents, ErrorIconAlignment.TopRight);
            m_ChangeProvider.SetIconAlignment(m_GridInitialEvents, ErrorIconAlignment.TopRight);
            m_WarningProvider.SetIconAlignment(m_GridInitialEvents, ErrorIconAlignment.TopRight);


        }

        /// <summary>
        /// Turns a display string back into a ShoulderModeType by formatting each enum value with
        /// GetEnumString and returning the first exact, case-sensitive match. Text that matches
        /// nothing, including null, returns Automatic; for example, "abc" gives Automatic.
        /// </summary>
        private ShoulderModeType GetShoulderModeEnum(string enumString)
        {
            foreach (ShoulderModeType shmode in Enum.GetValues(typeof(ShoulderModeType)))
            {
                string smode = BaseUtilities.GetEnumString(shmode, true);

                if (String.Compare(enumString, smode) == 0)
                {
                    return shmode;
                }
            }
            return ShoulderModeType.Automatic;
        }

        /// <summary>
        /// Works the same way as GetShoulderModeEnum but for TangentSkimModeType. Unmatched text
        /// returns Off.
        /// </summary>
        private TangentSkimModeType GetTangentSkimModeEnum(string enumString)
        {
            foreach (TangentSkimModeType tansk in Enum.GetValues(typeof(TangentSkimModeType)))
            {
                string tmode = BaseUtilities.GetEnumString(tansk, true);

                if (String.Compare(enumString, tmode) == 0)
                {
                    return tansk;
                }
            }
            return TangentSkimModeType.Off;
        }

        private void ValidateCurrentParameterSet()
        {
        }

        private void ResetErrorState()
        {
            m_ChangeCells.Clear();

            foreach (DataGridViewRow row in m_GridInitialEvents.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    cell.ErrorText = string.Empty;
                }
            }

            foreach (DataGridViewRow row in m_GridTimedEvents.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    cell.ErrorText = string.Empty;
                }
            }

            m_ChangeProvider.SetError(m_TxtBoxDummy, string.Empty);
            m_ChangeProvider.SetError(m_TxtDummy2, string.Empty);

            m_ChangeProvider.SetError(m_GridInitialEvents, string.Empty);
            m_ChangeProvider.SetError(m_GridTimedEvents, string.Empty);
        }

        /// <summary>
        /// The icon clearing is done by UIControlUtilities.ClearIcons, which is given all three
        /// providers and the tooltip.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Runs the initial table check and then the timed table check. Each one starts by clearing
        /// that grid's provider icons.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            CheckForChangesInitialEventsTable();
            CheckForChangesTimedEventsTable();
        }

        /// <summary>
        /// Compares the initial events by list index, using the current list's count and indexing
        /// the original with the same index, so the original needs at least as many entries. A
        /// differing row gets change text on its value cell (column 2) and is added to
        /// m_ChangeCells. A matching row is removed from the list and its text cleared. For
        /// example, original 0.5 and current 0.75 give the cell the ErrorMessage resource followed
        /// by "0.5".
        /// </summary>
        private void CheckForChangesInitialEventsTable()
        {
            ClearIcons(m_GridInitialEvents);

            ICoreList<PSetIntegrationEvent> list = m_OriginalParamSet.GetInitialEventsTable<PSetIntegrationEvent>();
            ICoreList<PSetIntegrationEvent> listCurrent = m_CurrentParamSet.GetInitialEventsTable<PSetIntegrationEvent>();

            bool bFlag = false;
            //if this particular cell has changed then let provider set the note
            string message = string.Empty;

            for (int index = 0; index < listCurrent.Count; index++)
            {
                // Values are compared by their ToString text, so two values count as equal when
                // their text is the same.
                string originalValue = list[index].IntegrationEvent.EventValue.ToString();
                string currentValue = listCurrent[index].IntegrationEvent.EventValue.ToString();

                if (originalValue != currentValue)
                {
                    if (list[index].IntegrationEvent.EventValue.GetType() == typeof(double))
                    {
                        message = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ErrorMessage + originalValue;
                    }
                    else
                    {
                        // Any non-double original value is cast to ShoulderModeType, which is the
                        // kind held by row 4 when PopulateInitialEventsTable fills the grid.
                        message = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ErrorMessage + BaseUtilities.GetEnumString((ShoulderModeType)list[index].IntegrationEvent.EventValue, true);
                    }
                    m_GridInitialEvents.Rows[index].Cells[2].ErrorText = message;
                    m_ChangeCells.Add(m_GridInitialEvents.Rows[index].Cells[2]);
                    bFlag = true;
                }
                else
                {
                    if (m_ChangeCells.Contains(m_GridInitialEvents.Rows[index].Cells[2]))
                    {
                        m_ChangeCells.Remove(m_GridInitialEvents.Rows[index].Cells[2]);
                    }
                    m_GridInitialEvents.Rows[index].Cells[2].ErrorText = string.Empty;
                }
            }

            // message holds the text of the last differing row only, and that single text is shown
            // against m_TxtBoxDummy.
            if (bFlag)
            {
                m_ChangeProvider.SetError(m_TxtBoxDummy, message);
            }
            else
            {
                m_ChangeProvider.SetError(m_TxtBoxDummy, string.Empty);
            }
        }

        /// <summary>
        /// Matches timed rows to original events by UsageKey rather than by position, because rows
        /// can be added or deleted and the list is re-sorted. Grid row i is taken to be current
        /// list entry i, which holds after PopulateTimedEventsTable has sorted and filled the grid.
        /// For each current event found in the original, it compares time (column 0), event type
        /// (column 1) and value (column 2) and sets or clears each cell's change text and its
        /// m_ChangeCells entry.
        /// </summary>
        private void CheckForChangesTimedEventsTable()
        {
            string errorMessage = string.Empty;

            ClearIcons(m_GridTimedEvents);

            ICoreList<PSetIntegrationEvent> list = m_OriginalParamSet.GetTimedEventsTable<PSetIntegrationEvent>();
            ICoreList<PSetIntegrationEvent> listCurrent = m_CurrentParamSet.GetTimedEventsTable<PSetIntegrationEvent>();

            bool bFlag = false;
            bool bRowRemoved = false;

            int originalCount = list.Count;
            int currentCount = listCurrent.Count;

            // Positions in this ArrayList match positions in the original list, so IndexOf returns
            // the original index for a key. If a key were listed twice, IndexOf would return the
            // first position.
            ArrayList arrayOfKeys = new ArrayList();
            for (int i = 0; i < originalCount; i++)
            {
                arrayOfKeys.Add(((Parameter)list[i]).UsageKey);
            }


            for (int index = 0; index < currentCount; index++)
            {
                // A current event whose key is not among the original keys, such as one made by
                // the Add button, is not compared field by field. It sets bRowRemoved instead. For
                // example, original keys [A, B] and current keys [B, C]: B is compared with
                // original index 1, and C sets the flag.
                if (arrayOfKeys.Contains(((Parameter)listCurrent[index]).UsageKey))
                {
                    int indexOriginal = arrayOfKeys.IndexOf(((Parameter)listCurrent[index]).UsageKey);


                    // Times are compared with exact double inequality, so any difference at all
                    // counts as a change.
                    if (list[indexOriginal].Time != listCurrent[index].Time)
                    {
                        errorMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ErrorMessage + list[indexOriginal].Time.ToString(CultureInfo.CurrentUICulture.NumberFormat);
                        m_GridTimedEvents.Rows[index].Cells[0].ErrorText = errorMessage;
                        m_ChangeCells.Add(m_GridTimedEvents.Rows[index].Cells[0]);
                    }
                    else
                    {
                        if (m_ChangeCells.Contains(m_GridTimedEvents.Rows[index].Cells[0]))
                        {
                            m_ChangeCells.Remove(m_GridTimedEvents.Rows[index].Cells[0]);
                        }
                        m_GridTimedEvents.Rows[index].Cells[0].ErrorText = string.Empty;
                    }

                    if (!(list[indexOriginal].IntegrationEvent.Event.Equals(listCurrent[index].IntegrationEvent.Event)))
                    {
                        errorMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ErrorMessage + BaseUtilities.GetEnumString(list[indexOriginal].IntegrationEvent.Event, true);
                        m_GridTimedEvents.Rows[index].Cells[1].ErrorText = errorMessage;
                        m_ChangeCells.Add(m_GridTimedEvents.Rows[index].Cells[1]);
                    }
                    else
                    {
                        if (m_ChangeCells.Contains(m_GridTimedEvents.Rows[index].Cells[1]))
                        {
                            m_ChangeCells.Remove(m_GridTimedEvents.Rows[index].Cells[1]);
                        }
                        m_GridTimedEvents.Rows[index].Cells[1].ErrorText = string.Empty;
                    }

                    // The value is compared only when both values exist and the event type is the
                    // same. When the type changes, column 1 already carries the mark, and the
                    // values of two different event kinds cannot be compared in a meaningful way.
                    if (list[indexOriginal].IntegrationEvent.EventValue != null && listCurrent[index].IntegrationEvent.EventValue != null)
                    {
                        if (list[indexOriginal].IntegrationEvent.Event.Equals(listCurrent[index].IntegrationEvent.Event) && !(list[indexOriginal].IntegrationEvent.EventValue.Equals(listCurrent[index].IntegrationEvent.EventValue)))
                        {
                            // The enum cases format the original value as display text, while
                            // other kinds such as double and bool use ToString.
                            if (list[indexOriginal].IntegrationEvent.EventValue.GetType() == typeof(ShoulderModeType))
                            {
                                errorMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ErrorMessage + BaseUtilities.GetEnumString((ShoulderModeType)list[indexOriginal].IntegrationEvent.EventValue, true);
                            }
                            else if (list[indexOriginal].IntegrationEvent.EventValue.GetType() == typeof(TangentSkimModeType))
                            {
                                errorMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ErrorMessage + BaseUtilities.GetEnumString((TangentSkimModeType)list[indexOriginal].IntegrationEvent.EventValue, true);
                            }
                            else
                            {
                                errorMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ErrorMessage + list[indexOriginal].IntegrationEvent.EventValue.ToString();
                            }

                            m_GridTimedEvents.Rows[index].Cells[2].ErrorText = errorMessage;
                            m_ChangeCells.Add(m_GridTimedEvents.Rows[index].Cells[2]);
                        }
                        else
                        {
                            if (m_ChangeCells.Contains(m_GridTimedEvents.Rows[index].Cells[2]))
                            {
                                m_ChangeCells.Remove(m_GridTimedEvents.Rows[index].Cells[2]);
                            }
                            m_GridTimedEvents.Rows[index].Cells[2].ErrorText = string.Empty;
                        }
                    }
                }

                else
                {
                    bRowRemoved = true;
                }
            }

            if (bFlag)
            {
                m_ChangeProvider.SetError(m_TxtDummy2, errorMessage);
            }
            else
            {
                m_ChangeProvider.SetError(m_TxtDummy2, string.Empty);
            }

            // New rows are marked on the grid as a whole with the ChangeMessage resource, because
            // they have no original cells to mark.
            if (bRowRemoved)
            {
                m_ChangeProvider.SetError(m_GridTimedEvents, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ChangeMessage);
            }
        }

        /// <summary>
        /// Rebuilds the lookup from display text to timed event type from the current set's
        /// SupportedTimedEvents. Clearing it first lets the ParameterSets setter call this again
        /// without clashes. Hashtable.Add throws ArgumentException if two supported events format
        /// to the same text.
        /// </summary>
        private void PopulateHashTable()
        {
            m_HTIntegrationEvent.Clear();

            IntegrationEventType[] supportedTimedEvents = m_CurrentParamSet.SupportedTimedEvents;
            for (int i = 0; i < supportedTimedEvents.Length; i++)
            {
                m_HTIntegrationEvent.Add(BaseUtilities.GetEnumString(supportedTimedEvents[i], true), supportedTimedEvents[i]);
            }
        }

        private void ClearIcons(DataGridViewCell cell)
        {
            cell.ErrorText = string.Empty;
        }

        /// <summary>
        /// Both fill methods read the m_CurrentParamSet field, and the callers in this class pass
        /// that same field, so the null check covers the set that will be read.
        /// </summary>
        private void PopulateUIControl(PSetChemStationIntegratorSettings paramSet)
        {
            if (paramSet != null)
            {
                PopulateInitialEventsTable(m_CurrentParamSet);

                PopulateTimedEventsTable(m_CurrentParamSet);
            }
        }

        /// <summary>
        /// Rebuilds the initial events grid with exactly five rows from the current set's initial
        /// events, indexing entries 0 to 4, so that list needs at least five entries. Rows 0 to 3
        /// show their value as ToString text, and row 4 gets a ShoulderMode combo. Afterwards the
        /// grid is sized to fit its rows: with 22-pixel rows and a 20-pixel header, it becomes 22 ×
        /// 5 + 20 = 130 pixels tall, groupBox1 becomes 155 and groupBox2 moves to y = 159.
        /// </summary>
        public void PopulateInitialEventsTable(PSetChemStationIntegratorSettings pset)
        {
            DisableEventHandlers();
            ICoreList<PSetIntegrationEvent> initEventList = m_CurrentParamSet.GetInitialEventsTable<PSetIntegrationEvent>();
            m_GridInitialEvents.Rows.Clear();

            m_GridInitialEvents.Rows.Add(5);

            m_GridInitialEvents.Rows[0].Cells[0].Value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.TwelveToneIntegrator_Initial;
            m_GridInitialEvents.Rows[0].Cells[1].Value = BaseUtilities.GetEnumString(initEventList[0].IntegrationEvent.Event, true);
            m_GridInitialEvents.Rows[0].Cells[2].Value = initEventList[0].IntegrationEvent.EventValue.ToString();

            m_GridInitialEvents.Rows[1].Cells[0].Value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.TwelveToneIntegrator_Initial;
            m_GridInitialEvents.Rows[1].Cells[1].Value = BaseUtilities.GetEnumString(initEventList[1].IntegrationEvent.Event, true);
            m_GridInitialEvents.Rows[1].Cells[2].Value = initEventList[1].IntegrationEvent.EventValue.ToString();

            m_GridInitialEvents.Rows[2].Cells[0].Value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.TwelveToneIntegrator_Initial;
            m_GridInitialEvents.Rows[2].Cells[1].Value = BaseUtilities.GetEnumString(initEventList[2].IntegrationEvent.Event, true);
            m_GridInitialEvents.Rows[2].Cells[2].Value = initEventList[2].IntegrationEvent.EventValue.ToString();

            m_GridInitialEvents.Rows[3].Cells[0].Value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.TwelveToneIntegrator_Initial;
            m_GridInitialEvents.Rows[3].Cells[1].Value = BaseUtilities.GetEnumString(initEventList[3].IntegrationEvent.Event, true);
            m_GridInitialEvents.Rows[3].Cells[2].Value = initEventList[3].IntegrationEvent.EventValue.ToString();


            // Each supported ShoulderMode value becomes a combo item as display text, and the
            // cell's value uses the same formatting so that it matches one of the items.
            DataGridViewComboBoxCell combo = new DataGridViewComboBoxCell();
            object[] choices = initEventList[4].IntegrationEvent.SupportedValuesForEvent;
            foreach (object element in choices)
            {
                ShoulderModeType eachElement = (ShoulderModeType)element;
                combo.Items.Add(BaseUtilities.GetEnumString(eachElement, true));
            }

            ShoulderModeType shModeType = (ShoulderModeType)initEventList[4].IntegrationEvent.EventValue;
            combo.Value = BaseUtilities.GetEnumString(shModeType, true);

            m_GridInitialEvents.Rows[4].Cells[0].Value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.TwelveToneIntegrator_Initial;
            m_GridInitialEvents.Rows[4].Cells[1].Value = BaseUtilities.GetEnumString(initEventList[4].IntegrationEvent.Event, true);
            m_GridInitialEvents[2, 4] = combo;

            // The height is worked out from the first row's height, so it assumes all five rows
            // are the same height.
            m_GridInitialEvents.Height = m_GridInitialEvents.Rows[0].Height * m_GridInitialEvents.Rows.Count + m_GridInitialEvents.ColumnHeadersHeight;
            groupBox1.Height = m_GridInitialEvents.Height + 25;
            groupBox2.Location = new Point(groupBox2.Location.X, groupBox1.Height + 4);

            EnableEventHandlers();
        }

        /// <summary>
        /// Rebuilds the timed events grid from the current set: one row per event, with the event
        /// object stored in the row's Tag. Column 0 holds the time as text, column 1 a combo of the
        /// event's allowed types, and column 2 whatever SetGridAccordingToValues builds. The
        /// validating and delete handlers find a row's event again through that Tag's UsageKey, so
        /// the Tag must stay the same list object.
        /// </summary>
        public void PopulateTimedEventsTable(PSetChemStationIntegratorSettings pset)
        {
            DisableEventHandlers();
            DataGridViewCell activeCell = m_GridTimedEvents.CurrentCell;
            m_GridTimedEvents.Rows.Clear();
            ICoreList<PSetIntegrationEvent> timedEventsList = m_CurrentParamSet.GetTimedEventsTable<PSetIntegrationEvent>();
            // Sorting changes the order of the list inside the parameter set itself, so grid row i
            // and list index i stay in step. The change checks, CellValidated and
            // SetGridAccordingToValues all depend on that.
            timedEventsList.Sort(new EventComparer());
            for (int row = 0; row < timedEventsList.Count; row++)
            {
                m_GridTimedEvents.Rows.Add();
                m_GridTimedEvents.Rows[row].Tag = timedEventsList[row];

                m_GridTimedEvents.Rows[row].Cells[0].Value = timedEventsList[row].Time.ToString(CultureInfo.CurrentUICulture.NumberFormat);
                DataGridViewComboBoxCell eventCombo = new DataGridViewComboBoxCell();

                foreach (IntegrationEventType ie in timedEventsList[row].EventValueChoices)
                {
                    eventCombo.Items.Add(BaseUtilities.GetEnumString(ie, true));
                }

                eventCombo.Value = BaseUtilities.GetEnumString(timedEventsList[row].IntegrationEvent.Event, true);
                m_GridTimedEvents[1, row] = eventCombo;
                SetGridAccordingToValues(m_CurrentParamSet, row);
            }

            // The saved cell belonged to a row removed by Rows.Clear, so assigning it can throw.
            // The empty catch leaves the current cell wherever the grid put it.
            try
            {
                if (m_GridTimedEvents.Rows.Count > 0)
                {
                    m_GridTimedEvents.CurrentCell = activeCell;
                }
            }
            catch
            {
            }

            EnableEventHandlers();


        }

        #endregion //IParamControl implementation

        #region EventHandlers

        /// <summary>
        /// Parses the edited value cell of the initial grid into the current set when the cell is
        /// left, then recomputes the change marks. The edit is never cancelled. When parsing fails,
        /// the cell shows a temporary warning and CellValidated then rewrites the text from the
        /// model, so text that was not accepted goes back to the stored value. Columns 0 and 1 are
        /// read-only and are skipped.
        /// </summary>
        private void m_GridInitialEvents_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            ICoreList<PSetIntegrationEvent> list = m_CurrentParamSet.GetInitialEventsTable<PSetIntegrationEvent>();

            try
            {
                if (e.ColumnIndex == 0 || e.ColumnIndex == 1)
                {
                    return;
                }

                if (list[e.RowIndex].IntegrationEvent.EventValue.GetType() == typeof(double))
                {
                    // The number is parsed with the CurrentUICulture number format; for example,
                    // "1,5" becomes 1.5 under a culture whose decimal separator is a comma.
                    list[e.RowIndex].IntegrationEvent.EventValue = (Convert.ToDouble(e.FormattedValue, CultureInfo.CurrentUICulture.NumberFormat));
                }
                else
                {
                    // Non-double initial values are treated as ShoulderMode, and text that matches
                    // no mode becomes Automatic.
                    list[e.RowIndex].IntegrationEvent.EventValue = GetShoulderModeEnum((string)e.FormattedValue.ToString());
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                // The message adds the allowed range from LimitString, with a separate wording for
                // empty input.
                IntegrationEventInfo eventInfo = list[e.RowIndex].IntegrationEvent as IntegrationEventInfo;
                string message = string.Empty;

                if (e.FormattedValue.ToString() == string.Empty)
                {
                    message = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.EmptyNotValid + string.Format(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Value_must_be, eventInfo.LimitString(true));
                }
                else
                {
                    if (eventInfo.EventValue.GetType() == typeof(double))
                    {
                        message = e.FormattedValue.ToString() + Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value + string.Format(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Value_must_be, eventInfo.LimitString(true));
                    }
                    else
                    {
                        message = e.FormattedValue.ToString() + Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value + string.Format(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Value_must_be, BaseUtilities.GetEnumString((ShoulderModeType)eventInfo.EventValue, true));
                    }
                }
                // The cell's current change text is kept in its Tag before the warning text
                // replaces it, so that m_Timer_Tick can put it back.
                m_WarningCellInitialEvent = m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex];
                m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
                m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = message;
                m_WarningProvider.SetError(m_TxtBoxDummy, message);
                m_Timer.Enabled = true;
                m_Timer.Start();
            }
            catch (SystemException ex)
            {
                // Other system errors, such as an OverflowException from the conversion, show the
                // exception's message as the temporary warning instead.
                String message = e.FormattedValue.ToString() + Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value + ex.Message;
                m_WarningCellInitialEvent = m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex];
                m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
                m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = message;
                m_WarningProvider.SetError(m_TxtBoxDummy, message);
                m_Timer.Enabled = true;
                m_Timer.Start();
            }
        }

        /// <summary>
        /// After validation, rewrites the value cell from the model so that the display matches
        /// what was stored. A ShoulderMode value is turned back into the enum by Enum.Parse on its
        /// ToString text and then shown as display text.
        /// </summary>
        private void m_GridInitialEvents_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0 || e.ColumnIndex == 1)
            {
                return;
            }

            ICoreList<PSetIntegrationEvent> initialList = m_CurrentParamSet.GetInitialEventsTable<PSetIntegrationEvent>();
            if (initialList[e.RowIndex].IntegrationEvent.EventValue.GetType() == typeof(double))
            {
                m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = initialList[e.RowIndex].IntegrationEvent.EventValue.ToString();
            }
            else
            {
                ShoulderModeType shmode = (ShoulderModeType)System.Enum.Parse(typeof(ShoulderModeType), initialList[e.RowIndex].IntegrationEvent.EventValue.ToString());
                m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = BaseUtilities.GetEnumString(shmode, true);
            }
        }

        /// <summary>
        /// Paints every part of the cell except the built-in error icon, then draws its own icon in
        /// the error icon area for cells with error text. The parse-warning cell gets the warning
        /// icon and cells in m_ChangeCells get the change icon; any other cell with error text gets
        /// no icon. ErrorIconBounds is measured from the cell, so it is shifted by CellBounds to
        /// get grid coordinates.
        /// </summary>
        private void m_GridInitialEvents_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);

            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (m_GridInitialEvents[e.ColumnIndex, e.RowIndex].ErrorText != string.Empty)
                {
                    Rectangle rect = m_GridInitialEvents[e.ColumnIndex, e.RowIndex].ErrorIconBounds;
                    rect.X = rect.X + e.CellBounds.X;
                    rect.Y = rect.Y + e.CellBounds.Y;
                    if (m_WarningCellInitialEvent != null && m_WarningCellInitialEvent == (m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex]))
                    {
                        e.Graphics.DrawImage(warningIcon, rect);
                    }
                    else if (m_ChangeCells.Contains(m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex]))
                    {
                        e.Graphics.DrawImage(changeIcon, rect);
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Any change of error text repaints the cell so the right icon appears, and copies the
        /// text into the cell's tooltip.
        /// </summary>
        private void m_GridInitialEvents_CellErrorTextChanged(object sender, DataGridViewCellEventArgs e)
        {
            m_GridInitialEvents.InvalidateCell(m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = m_GridInitialEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
        }

        private void m_GridInitialEvents_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Handling DataError stops the grid from showing its default error dialog, for example
        /// when a combo cell's value is not one of its items. Setting Cancel cancels the operation
        /// that failed.
        /// </summary>
        private void m_GridTimedEvents_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Finds the edited row's event in the current timed list by the UsageKey of the event
        /// stored in the row's Tag, then writes the new time, event type or value into it. If the
        /// key is not found, nothing happens. For each column, text that matches the cell's stored
        /// Value returns early, so only real edits are converted and change marks are recomputed
        /// only for them.
        /// </summary>
        private void m_GridTimedEvents_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {

            ICoreList<PSetIntegrationEvent> list = m_CurrentParamSet.GetTimedEventsTable<PSetIntegrationEvent>();
            PSetIntegrationEvent pSet = m_GridTimedEvents.Rows[e.RowIndex].Tag as PSetIntegrationEvent;
            if (list.Exists(delegate(PSetIntegrationEvent pset2)
            {
                return ((Parameter)pset2).UsageKey == ((Parameter)pSet).UsageKey;
            }
            ))
            {
                int timedRow = list.FindIndex(delegate(PSetIntegrationEvent pset2)
                {
                    return ((Parameter)pset2).UsageKey == ((Parameter)pSet).UsageKey;
                });
                PSetIntegrationEvent timedEvent = list[timedRow];
                try
                {
                    if (e.ColumnIndex == 0)
                    {
                        if (m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == e.FormattedValue.ToString())
                        {
                            return;
                        }

                        timedEvent.Time = (Convert.ToDouble(e.FormattedValue, CultureInfo.CurrentUICulture.NumberFormat));
                    }
                    else if (e.ColumnIndex == 1)
                    {
                        if (m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == e.FormattedValue.ToString())
                        {
                            return;
                        }

                        // The display text is mapped back through m_HTIntegrationEvent. Unknown
                        // text gives null, and unboxing null throws, which the SystemException
                        // branch reports as a warning.
                        timedEvent.IntegrationEvent.Event = (IntegrationEventType)m_HTIntegrationEvent[e.FormattedValue];

                        // A new event type can need a different value editor, so the value cell is
                        // rebuilt at once for this row.
                        SetGridAccordingToValues(m_CurrentParamSet, e.RowIndex);
                    }

                    else if (e.ColumnIndex == 2)
                    {
                        if (m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == e.FormattedValue.ToString())
                        {
                            return;
                        }
                        if (timedEvent.IntegrationEvent.EventValueType == typeof(double))
                        {
                            timedEvent.IntegrationEvent.EventValue = (Convert.ToDouble(e.FormattedValue, CultureInfo.CurrentUICulture.NumberFormat));
                        }
                        else if (timedEvent.IntegrationEvent.EventValueType == typeof(bool))
                        {
                            // Text equal to OFF sets false, and any other text sets true.
                            if (e.FormattedValue.ToString() == "OFF")
                            {
                                timedEvent.IntegrationEvent.EventValue = false;
                            }
                            else
                            {
                                timedEvent.IntegrationEvent.EventValue = true;
                            }
                        }
                        else if (timedEvent.IntegrationEvent.Event == IntegrationEventType.TangentSkim)
                        {
                            timedEvent.IntegrationEvent.EventValue = GetTangentSkimModeEnum((string)e.FormattedValue.ToString());
                        }

                        else if (timedEvent.IntegrationEvent.Event == IntegrationEventType.ShoulderMode)
                        {
                            timedEvent.IntegrationEvent.EventValue = GetShoulderModeEnum((string)e.FormattedValue.ToString());
                        }
                    }

                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }

                catch (FormatException)
                {
                    String message = String.Empty;

                    // The message names the input, or uses the empty-input wording, and then adds
                    // the allowed range of the time or of the event value, depending on the
                    // column.
                    if (e.FormattedValue.ToString() != string.Empty)
                    {
                        message = e.FormattedValue.ToString() + Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.IsNotValidValMustBe;
                    }
                    else
                    {
                        message = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Empty_NotValidVal;
                    }
                    if (e.ColumnIndex == 0)
                    {
                        DoubleParameter limit = ((ParameterSet)list[e.RowIndex])[PSetIntegrationEvent.KeyTime] as DoubleParameter;
                        message += limit.LimitString(true);
                    }
                    else if (e.ColumnIndex == 2)
                    {
                        IntegrationEventInfo eventInfo = list[e.RowIndex].IntegrationEvent as IntegrationEventInfo;
                        message += eventInfo.LimitString(true);
                    }
                    // As in the initial grid, the earlier change text is kept in the cell's Tag so
                    // that m_Timer_Tick can put it back after the warning.
                    m_WarningCellTimedEvent = m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
                    m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = message;
                    m_WarningProvider.SetError(m_TxtDummy2, message);

                    m_Timer.Enabled = true;
                    m_Timer.Start();
                }
                catch (SystemException ex)
                {
                    // The input text is formatted into the Is_not_a_valid_value resource as
                    // argument 0, and the exception's message is appended to it.
                    string format = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value, new object[1]
                        {
                            e.FormattedValue.ToString()
                        });
                    string message = format + ex.Message;
                    m_WarningCellTimedEvent = m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
                    m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = message;
                    m_WarningProvider.SetError(m_TxtDummy2, message);

                    m_Timer.Enabled = true;
                    m_Timer.Start();
                }
            }
        }

        /// <summary>
        /// Paints timed cells the same way as the initial grid, using m_WarningCellTimedEvent for
        /// the warning icon.
        /// </summary>
        private void m_GridTimedEvents_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);

            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (m_GridTimedEvents[e.ColumnIndex, e.RowIndex].ErrorText != string.Empty)
                {
                    Rectangle rect = m_GridTimedEvents[e.ColumnIndex, e.RowIndex].ErrorIconBounds;
                    rect.X = rect.X + e.CellBounds.X;
                    rect.Y = rect.Y + e.CellBounds.Y;
                    if (m_WarningCellTimedEvent != null && m_WarningCellTimedEvent == (m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex]))
                    {
                        e.Graphics.DrawImage(warningIcon, rect);
                    }
                    else if (m_ChangeCells.Contains(m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex]))
                    {
                        e.Graphics.DrawImage(changeIcon, rect);
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Repaints the cell so the icon follows the new error text, and copies that text into the
        /// tooltip.
        /// </summary>
        private void m_GridTimedEvents_CellErrorTextChanged(object sender, DataGridViewCellEventArgs e)
        {
            m_GridTimedEvents.InvalidateCell(m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
        }

        /// <summary>
        /// Rewrites column 0 or column 2 from the model after validation, so rejected input goes
        /// back to the stored time or value. Column 1 is not rewritten. The row index is used as
        /// the list index, which relies on the sorted order set by PopulateTimedEventsTable.
        /// </summary>
        private void m_GridTimedEvents_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            ICoreList<PSetIntegrationEvent> timedList;
            if (e.ColumnIndex == 0)
            {
                timedList = m_CurrentParamSet.GetTimedEventsTable<PSetIntegrationEvent>();
                m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = timedList[e.RowIndex].Time.ToString(CultureInfo.CurrentUICulture.NumberFormat);
            }
            else if (e.ColumnIndex == 2)
            {
                timedList = m_CurrentParamSet.GetTimedEventsTable<PSetIntegrationEvent>();


                IIntegrationEventInfo eventInfo = timedList[e.RowIndex].IntegrationEvent;
                if (eventInfo.EventValueType == typeof(double))
                {
                    m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = eventInfo.EventValue.ToString();
                }
                else if (eventInfo.EventValueType == typeof(bool))
                {
                    bool switchState = (bool)eventInfo.EventValue;
                    if (switchState)
                    {
                        m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ON;
                    }
                    else
                    {
                        m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.OFF;
                    }
                }
                else if (eventInfo.Event == IntegrationEventType.TangentSkim)
                {
                    TangentSkimModeType tanskMode = (TangentSkimModeType)eventInfo.EventValue;
                    m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = BaseUtilities.GetEnumString(tanskMode, true);
                }
                else if (eventInfo.Event == IntegrationEventType.ShoulderMode)
                {
                    ShoulderModeType shMode = (ShoulderModeType)eventInfo.EventValue;
                    m_GridTimedEvents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = BaseUtilities.GetEnumString(shMode, true);
                }
            }
        }



        /// <summary>
        /// Delete is enabled only when at least one whole row is selected, because SelectedRows
        /// counts only fully selected rows.
        /// </summary>
        private void m_GridTimedEvents_SelectionChanged(object sender, EventArgs e)
        {
            if (m_GridTimedEvents.SelectedRows.Count == 0)
            {
                m_BtnDelete.Enabled = false;
            }
            else
            {
                m_BtnDelete.Enabled = true;
            }
        }

        /// <summary>
        /// Removes from the current list each event whose UsageKey matches a selected row's Tag,
        /// then rebuilds the grid and recomputes the change marks. SelectionChanged is detached
        /// during the rebuild, so the button state is set by hand afterwards.
        /// </summary>
        private void m_BtnDelete_Click(object sender, EventArgs e)
        {
            ICoreList<PSetIntegrationEvent> list = m_CurrentParamSet.GetTimedEventsTable<PSetIntegrationEvent>();

            for (int i = 0; i < m_GridTimedEvents.SelectedRows.Count; i++)
            {
                PSetIntegrationEvent pSet = m_GridTimedEvents.SelectedRows[i].Tag as PSetIntegrationEvent;
                if (list.Exists(delegate(PSetIntegrationEvent pset2)
                    {
                        return ((Parameter)pset2).UsageKey == ((Parameter)pSet).UsageKey;
                    }
                ))
                {
                    PSetIntegrationEvent toRemove = list.Find(delegate(PSetIntegrationEvent pset3)
                    {
                        return ((Parameter)pset3).UsageKey == ((Parameter)pSet).UsageKey;
                    });
                    list.Remove(toRemove);
                }
            }
            PopulateTimedEventsTable(m_CurrentParamSet);
            if (m_GridTimedEvents.SelectedRows.Count > 0)
            {
                m_BtnDelete.Enabled = true;
            }
            else
            {
                m_BtnDelete.Enabled = false;
            }
            CheckForChangesAndSetIcon();
        }

        /// <summary>
        /// Adds a default-constructed event to the current set and rebuilds the grid from the set,
        /// which replaces the row added just before. It then moves the current cell to the first
        /// column of the last grid row. The new event's key is not in the original, so the change
        /// check flags the grid as changed.
        /// </summary>
        private void m_BtnAdd_Click(object sender, EventArgs e)
        {
            m_GridTimedEvents.Rows.Add();
            IPSetIntegrationEvent ipSetIntegrationEvent = (IPSetIntegrationEvent)new PSetIntegrationEvent();
            m_CurrentParamSet.AddNewTimedEvent(ipSetIntegrationEvent);
            PopulateTimedEventsTable(m_CurrentParamSet);
            int newRow = m_GridTimedEvents.Rows.Count - 1;
            m_GridTimedEvents.CurrentCell = m_GridTimedEvents.Rows[newRow].Cells[0];
            CheckForChangesAndSetIcon();
        }
        #endregion //Event Handlers

        /// <summary>
        /// Passes a group box mouse-down to this control's own OnMouseDown.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Ends any temporary parse warning in each grid: it puts back the error text kept in the
        /// cell's Tag, clears the Tag, forgets the warning cell and clears the warning provider's
        /// message. Putting back the text raises CellErrorTextChanged, which repaints the cell, so
        /// a changed cell shows its change icon again.
        /// </summary>
        void m_Timer_Tick(object sender, EventArgs e)
        {
            if (m_WarningCellInitialEvent != null)
            {
                m_WarningCellInitialEvent.ErrorText = m_WarningCellInitialEvent.Tag as string;
                m_WarningCellInitialEvent.Tag = string.Empty;
                m_WarningCellInitialEvent = null;
                m_WarningProvider.SetError(m_TxtBoxDummy, string.Empty);
            }
            if (m_WarningCellTimedEvent != null)
            {
                m_WarningCellTimedEvent.ErrorText = m_WarningCellTimedEvent.Tag as string;
                m_WarningCellTimedEvent.Tag = string.Empty;
                m_WarningCellTimedEvent = null;
                m_WarningProvider.SetError(m_TxtDummy2, string.Empty);
            }
            UIControlUtilities.HandleTimerEvent(m_Timer);

        }

        #region IParamControl Members

        /// <summary>
        /// The finally block makes sure the finish trace is written even if the comparison throws.
        /// </summary>
        public bool AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Not supported in either direction; the sets are passed in through ParameterSets.
        /// </summary>
        public IParameterSet CurrentParameterSet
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
        /// When the base class reports that the sets were set to default, both grids are refilled
        /// from the current set and the change marks are recomputed. ResetErrorState then clears
        /// every cell's error text and the change list.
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

        public string ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        public void ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                DoForcedValidation();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Only the start trace is written here.
        /// </summary>
        public bool IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        public IParameterSet OriginalParameterSet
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
        /// The setter uses the first entry whose original and current sets are both
        /// PSetChemStationIntegratorSettings. It stores that pair, writes it into slot 0, fills the
        /// grids, builds the event lookup and marks the differences, then returns. A null array, or
        /// one with no matching entry, leaves everything as it was. The grids are filled before the
        /// change check runs because that check indexes grid rows.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                if (value != null)
                {
                    PSetChemStationIntegratorSettings origPSet = null;
                    PSetChemStationIntegratorSettings currPSet = null;
                    foreach (PSetReferences pset in value)
                    {

                        origPSet = pset.OriginalPSet as PSetChemStationIntegratorSettings;
                        if (origPSet != null)
                        {
                            currPSet = pset.CurrentPSet as PSetChemStationIntegratorSettings;
                            if (currPSet != null)
                            {
                                // Save the original one
                                m_OriginalParamSet = origPSet;
                                // Save the working one
                                m_CurrentParamSet = currPSet;

                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                PopulateUIControl(m_CurrentParamSet);
                                PopulateHashTable();
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                return;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the base class reports that a reset took place, the grids are rebuilt and the error
        /// state cleared in the same order as in Default.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            bool resetHappened = ResetUIControl();
            if (resetHappened)
            {
                PopulateUIControl(m_CurrentParamSet);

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

        #region Component Designer generated code

        private IContainer components;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        /// <summary>
        /// Hidden anchor for the initial grid's change and warning provider messages; the timed
        /// grid uses m_TxtDummy2 in the same way.
        /// </summary>
        private TextBox m_TxtBoxDummy;
        private DataGridView m_GridInitialEvents;
        private TextBox m_TxtDummy2;
        private Button m_BtnDelete;
        private Button m_BtnAdd;
        private DataGridView m_GridTimedEvents;
        private DataGridViewTextBoxColumn m_dataGridViewTextBoxColumnInitialTime;
        private DataGridViewTextBoxColumn m_dataGridViewTextBoxColumnInitialEvent;
        private DataGridViewTextBoxColumn m_dataGridViewTextBoxColumnInitialValue;
        private DataGridViewTextBoxColumn m_dataGridViewTextBoxColumnTimedTime;
        private DataGridViewComboBoxColumn m_dataGridViewComboBoxColumnTimedEvent;
        private DataGridViewComboBoxColumn m_dataGridViewComboBoxColumnTimedValue;

        /// <summary>
        /// Disposes the designer's component container only when disposing is true, then lets the
        /// base class dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Both grids forbid adding, deleting and resizing rows or columns by
        /// the user. In the initial grid, the time and event columns are read-only and only the
        /// value column can be edited. The timed grid's event and value columns start as combo
        /// columns, but SetGridAccordingToValues replaces each row's value cell. DataError is
        /// attached here rather than in EnableEventHandlers, so it stays attached while the grids
        /// are refilled.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TwelveToneIntegratorControl));
            this.groupBox1 = new GroupBox();
            this.m_GridInitialEvents = new DataGridView();
            this.m_dataGridViewTextBoxColumnInitialTime = new DataGridViewTextBoxColumn();
            this.m_dataGridViewTextBoxColumnInitialEvent = new DataGridViewTextBoxColumn();
            this.m_dataGridViewTextBoxColumnInitialValue = new DataGridViewTextBoxColumn();
            this.groupBox2 = new GroupBox();
            this.m_BtnDelete = new Button();
            this.m_BtnAdd = new Button();
            this.m_GridTimedEvents = new DataGridView();
            this.m_dataGridViewTextBoxColumnTimedTime = new DataGridViewTextBoxColumn();
            this.m_dataGridViewComboBoxColumnTimedEvent = new DataGridViewComboBoxColumn();
            this.m_dataGridViewComboBoxColumnTimedValue = new DataGridViewComboBoxColumn();
            this.m_TxtBoxDummy = new TextBox();
            this.m_TxtDummy2 = new TextBox();
            ((ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.m_GridInitialEvents)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)(this.m_GridTimedEvents)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_GridInitialEvents);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_GridInitialEvents
            // 
            this.m_GridInitialEvents.AllowUserToAddRows = false;
            this.m_GridInitialEvents.AllowUserToDeleteRows = false;
            this.m_GridInitialEvents.AllowUserToResizeColumns = false;
            this.m_GridInitialEvents.AllowUserToResizeRows = false;
            this.m_GridInitialEvents.BackgroundColor = SystemColors.Control;
            columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = SystemColors.Control;
            columnHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeaderStyle.ForeColor = SystemColors.WindowText;
            columnHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = DataGridViewTriState.True;
            this.m_GridInitialEvents.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            this.m_GridInitialEvents.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_GridInitialEvents.Columns.AddRange(new DataGridViewColumn[] {
            this.m_dataGridViewTextBoxColumnInitialTime,
            this.m_dataGridViewTextBoxColumnInitialEvent,
            this.m_dataGridViewTextBoxColumnInitialValue});
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.m_GridInitialEvents.DefaultCellStyle = defaultCellStyle;
            resources.ApplyResources(this.m_GridInitialEvents, "m_GridInitialEvents");
            this.m_GridInitialEvents.Name = "m_GridInitialEvents";
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = SystemColors.Control;
            rowHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rowHeaderStyle.ForeColor = SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            this.m_GridInitialEvents.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.m_GridInitialEvents.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // 
            // m_dataGridViewTextBoxColumnInitialTime
            // 
            this.m_dataGridViewTextBoxColumnInitialTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.m_dataGridViewTextBoxColumnInitialTime.FillWeight = 20F;
            resources.ApplyResources(this.m_dataGridViewTextBoxColumnInitialTime, "m_dataGridViewTextBoxColumnInitialTime");
            this.m_dataGridViewTextBoxColumnInitialTime.Name = "m_dataGridViewTextBoxColumnInitialTime";
            this.m_dataGridViewTextBoxColumnInitialTime.ReadOnly = true;
            this.m_dataGridViewTextBoxColumnInitialTime.Resizable = DataGridViewTriState.False;
            this.m_dataGridViewTextBoxColumnInitialTime.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // m_dataGridViewTextBoxColumnInitialEvent
            // 
            this.m_dataGridViewTextBoxColumnInitialEvent.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.m_dataGridViewTextBoxColumnInitialEvent.FillWeight = 40F;
            resources.ApplyResources(this.m_dataGridViewTextBoxColumnInitialEvent, "m_dataGridViewTextBoxColumnInitialEvent");
            this.m_dataGridViewTextBoxColumnInitialEvent.Name = "m_dataGridViewTextBoxColumnInitialEvent";
            this.m_dataGridViewTextBoxColumnInitialEvent.ReadOnly = true;
            this.m_dataGridViewTextBoxColumnInitialEvent.Resizable = DataGridViewTriState.False;
            this.m_dataGridViewTextBoxColumnInitialEvent.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // m_dataGridViewTextBoxColumnInitialValue
            // 
            this.m_dataGridViewTextBoxColumnInitialValue.FillWeight = 40F;
            resources.ApplyResources(this.m_dataGridViewTextBoxColumnInitialValue, "m_dataGridViewTextBoxColumnInitialValue");
            this.m_dataGridViewTextBoxColumnInitialValue.Name = "m_dataGridViewTextBoxColumnInitialValue";
            this.m_dataGridViewTextBoxColumnInitialValue.Resizable = DataGridViewTriState.False;
            this.m_dataGridViewTextBoxColumnInitialValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_BtnDelete);
            this.groupBox2.Controls.Add(this.m_BtnAdd);
            this.groupBox2.Controls.Add(this.m_GridTimedEvents);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_BtnDelete
            // 
            resources.ApplyResources(this.m_BtnDelete, "m_BtnDelete");
            this.m_BtnDelete.Name = "m_BtnDelete";
            this.m_BtnDelete.UseVisualStyleBackColor = true;
            // 
            // m_BtnAdd
            // 
            resources.ApplyResources(this.m_BtnAdd, "m_BtnAdd");
            this.m_BtnAdd.Name = "m_BtnAdd";
            this.m_BtnAdd.UseVisualStyleBackColor = true;
            // 
            // m_GridTimedEvents
            // 
            this.m_GridTimedEvents.AllowUserToAddRows = false;
            this.m_GridTimedEvents.AllowUserToDeleteRows = false;
            this.m_GridTimedEvents.AllowUserToResizeColumns = false;
            this.m_GridTimedEvents.AllowUserToResizeRows = false;
            this.m_GridTimedEvents.BackgroundColor = SystemColors.Control;
            this.m_GridTimedEvents.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_GridTimedEvents.Columns.AddRange(new DataGridViewColumn[] {
            this.m_dataGridViewTextBoxColumnTimedTime,
            this.m_dataGridViewComboBoxColumnTimedEvent,
            this.m_dataGridViewComboBoxColumnTimedValue});
            resources.ApplyResources(this.m_GridTimedEvents, "m_GridTimedEvents");
            this.m_GridTimedEvents.Name = "m_GridTimedEvents";
            this.m_GridTimedEvents.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.m_GridTimedEvents.DataError += new DataGridViewDataErrorEventHandler(this.m_GridTimedEvents_DataError);
            // 
            // m_dataGridViewTextBoxColumnTimedTime
            // 
            this.m_dataGridViewTextBoxColumnTimedTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.m_dataGridViewTextBoxColumnTimedTime.FillWeight = 20F;
            resources.ApplyResources(this.m_dataGridViewTextBoxColumnTimedTime, "m_dataGridViewTextBoxColumnTimedTime");
            this.m_dataGridViewTextBoxColumnTimedTime.Name = "m_dataGridViewTextBoxColumnTimedTime";
            this.m_dataGridViewTextBoxColumnTimedTime.Resizable = DataGridViewTriState.False;
            this.m_dataGridViewTextBoxColumnTimedTime.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // m_dataGridViewComboBoxColumnTimedEvent
            // 
            this.m_dataGridViewComboBoxColumnTimedEvent.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.m_dataGridViewComboBoxColumnTimedEvent.FillWeight = 40F;
            resources.ApplyResources(this.m_dataGridViewComboBoxColumnTimedEvent, "m_dataGridViewComboBoxColumnTimedEvent");
            this.m_dataGridViewComboBoxColumnTimedEvent.Name = "m_dataGridViewComboBoxColumnTimedEvent";
            this.m_dataGridViewComboBoxColumnTimedEvent.Resizable = DataGridViewTriState.False;
            // 
            // m_dataGridViewComboBoxColumnTimedValue
            // 
            this.m_dataGridViewComboBoxColumnTimedValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.m_dataGridViewComboBoxColumnTimedValue.FillWeight = 40F;
            resources.ApplyResources(this.m_dataGridViewComboBoxColumnTimedValue, "m_dataGridViewComboBoxColumnTimedValue");
            this.m_dataGridViewComboBoxColumnTimedValue.Name = "m_dataGridViewComboBoxColumnTimedValue";
            this.m_dataGridViewComboBoxColumnTimedValue.Resizable = DataGridViewTriState.False;
            // 
            // m_TxtBoxDummy
            // 
            resources.ApplyResources(this.m_TxtBoxDummy, "m_TxtBoxDummy");
            this.m_TxtBoxDummy.Name = "m_TxtBoxDummy";
            // 
            // m_TxtDummy2
            // 
            resources.ApplyResources(this.m_TxtDummy2, "m_TxtDummy2");
            this.m_TxtDummy2.Name = "m_TxtDummy2";
            // 
            // TwelveToneIntegratorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_TxtDummy2);
            this.Controls.Add(this.m_TxtBoxDummy);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "TwelveToneIntegratorControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.m_TxtBoxDummy, 0);
            this.Controls.SetChildIndex(this.m_TxtDummy2, 0);
            ((ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((ISupportInitialize)(this.m_GridInitialEvents)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((ISupportInitialize)(this.m_GridTimedEvents)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
