/*
 * Turns the inherited spectrum peak-list grid into an editor in which only the ion species, ion
 * formula and ion type columns accept input. Edits are checked cell by cell when a cell leaves
 * edit mode, and across every row on demand. Errors are stored on the bound DataRow so the grid
 * can display them. UpdatedDataObject commits the grid, clones the peak list and writes any
 * changed formula, species or ion type into each cloned peak's result attributes, recomputing the
 * calculated m/z when a manual formula is present. VPause remembers the active row by index, and
 * VResume reactivates and selects it.
 */
using Agilent.MassSpectrometry.DataAnalysis.Base;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.DataAnalysis.Layout;
using Agilent.MassSpectrometry.DataAnalysis.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Chemistry;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class EditSpectrumPeakListTable : SpectrumPeakListTable
    {
        /// <summary>
        /// Key of the light-blue appearance for editable cells. InitializeAppearances registers it,
        /// and SetColumn_Formats assigns it to the editable columns.
        /// </summary>
        protected const string APPEARANCE_CELL_EDITABLE = "APPEARANCE_CELL_EDITABLE";
        /// <summary>
        /// Column keys that may be edited. BeforeEnterEditMode cancels editing in any other column,
        /// and ValidateTable checks only these columns.
        /// </summary>
        protected List<string> m_EditableColumns;
        protected UltraComboEditor m_UltraComboEditorStandard = new UltraComboEditor();
        /// <summary>
        /// Maps each offered ion type to its display string. The values are what the drop-down
        /// shows and what ValidateIonType accepts, and UpdatedDataObject maps a chosen display
        /// string back to its enum name.
        /// </summary>
        private Dictionary<ObservedIonType, string> m_nameValPair = new Dictionary<ObservedIonType, string>();
        /// <summary>
        /// Row index captured by VPause; -1 means there is no row to restore.
        /// </summary>
        private int m_activeRowIndex = -1;
        public EditSpectrumPeakListTable()
        {
            // UNKNOWN is not offered here; in UpdatedDataObject an empty ion-type cell is stored
            // as UNKNOWN.
            m_nameValPair.Add(ObservedIonType.M, BaseUtilities.GetEnumString(ObservedIonType.M, true));
            m_nameValPair.Add(ObservedIonType.MH, BaseUtilities.GetEnumString(ObservedIonType.MH, true));
            m_nameValPair.Add(ObservedIonType.MPlus, BaseUtilities.GetEnumString(ObservedIonType.MPlus, true));
            m_nameValPair.Add(ObservedIonType.MMinus_H, BaseUtilities.GetEnumString(ObservedIonType.MMinus_H, true));
            m_nameValPair.Add(ObservedIonType.MMinus, BaseUtilities.GetEnumString(ObservedIonType.MMinus, true));
            // Each combo item carries the enum value as its data value and the display string as
            // its text.
            foreach (ObservedIonType iontype in m_nameValPair.Keys)
            {
                m_UltraComboEditorStandard.Items.Add(iontype, m_nameValPair[iontype]);
            }
            // DropDown style lets the user type free text as well as pick an item, so
            // ValidateIonType has to reject text that matches no display string.
            m_UltraComboEditorStandard.DropDownStyle = DropDownStyle.DropDown;
            m_UltraComboEditorStandard.Width = 5;
            Infragistics.Win.Appearance editAppearance = m_UltraComboEditorStandard.Appearance as Infragistics.Win.Appearance;
            editAppearance.ImageHAlign = HAlign.Center;
            m_UltraComboEditorStandard.Appearance = editAppearance;

            m_Grid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.Default;
            m_Grid.DisplayLayout.Override.SelectTypeCell = SelectType.Default;
            // Detaches Grid_BeforeSelectChange, so that handler no longer runs before selection
            // changes in this table.
            m_Grid.BeforeSelectChange -= new Infragistics.Win.UltraWinGrid.BeforeSelectChangeEventHandler(this.Grid_BeforeSelectChange);

            m_EditableColumns = new List<string>(new string[] { ResultAttribute.IonSpeciesSymbol.ToString(),
                ResultAttribute.IonFormulaSymbol.ToString(),
                ResultAttribute.IonTypeSymbol.ToString() });
            // These two handlers gate which cells can be edited and validate a cell when its edit
            // ends.
            m_TableGrid.BeforeEnterEditMode += new CancelEventHandler(m_TableGrid_BeforeEnterEditMode);
            m_TableGrid.AfterExitEditMode += new EventHandler(m_TableGrid_AfterExitEditMode);
        }

        /// <summary>
        /// Validates only the cell just edited and stores its error on the matching DataRow column.
        /// It then rebuilds the row error from all column errors, so fixing one cell clears the row
        /// flag only if no other column is still in error.
        /// </summary>
        void m_TableGrid_AfterExitEditMode(object sender, EventArgs e)
        {
            String cellError = string.Empty;
            // Assumes the grid is bound to a DataView; otherwise ListObject is not a DataRowView
            // and the cast gives null.
            DataRowView editedRowView = m_TableGrid.ActiveCell.Row.ListObject as DataRowView;

            // Validate cell and figure out error (if any)
            ValidateCell(m_TableGrid.ActiveCell, out cellError);
            editedRowView.Row.SetColumnError(m_TableGrid.ActiveCell.Column.Key, cellError);

            // Update the row error for our returned value
            if (editedRowView.Row.GetColumnsInError().Length == 0)
                editedRowView.Row.RowError = string.Empty;
            else
                editedRowView.Row.RowError = Resource1.EditSpectrumPeakListTable_RowError;
        }

        void m_TableGrid_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            if (!m_EditableColumns.Contains(m_TableGrid.ActiveCell.Column.Key))
                e.Cancel = true;
        }

        /// <summary>
        /// Appearances must be initialized before the editable appearance is read by key below,
        /// because the indexer needs that entry to exist.
        /// </summary>
        protected override void SetColumn_Formats()
        {
            base.SetColumn_Formats();
            InitializeAppearances();
            foreach (UltraGridBand band in m_Grid.DisplayLayout.Bands)
            {
                foreach (UltraGridColumn col in band.Columns)
                {
                    if (m_EditableColumns.Contains(col.Key))
                    {
                        col.CellClickAction = CellClickAction.Edit;
                        col.CellAppearance = m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_EDITABLE];
                    }
                    if (col.Key == ResultAttribute.IonTypeSymbol.ToString())
                    {
                        // The ion type column is edited through the shared combo editor, and its
                        // cells are drawn as plain text.
                        col.EditorControl = m_UltraComboEditorStandard;
                        col.CellDisplayStyle = CellDisplayStyle.PlainText;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the base load, so these grid settings override whatever the loaded layout
        /// set. RowsAndCells makes the grid show the row and column errors written by the
        /// validation methods.
        /// </summary>
        protected override void LoadCurrentLayoutFromPSet()
        {
            base.LoadCurrentLayoutFromPSet();
            m_Grid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.Default;
            m_Grid.DisplayLayout.Override.SelectTypeCell = SelectType.Default;
            m_Grid.DisplayLayout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            m_Grid.DisplayLayout.Override.DataErrorCellAppearance.ImageHAlign = Infragistics.Win.HAlign.Right;
            foreach (UltraGridBand band in m_Grid.DisplayLayout.Bands)
            {
                foreach (UltraGridColumn col in band.Columns)
                {
                    // Editable columns are forced visible even if the loaded layout hid them.
                    if (m_EditableColumns.Contains(col.Key) && col.Hidden)
                    {
                        col.Hidden = false;
                    }
                }
            }
        }

        /// <summary>
        /// Indexing a missing appearance key throws. The first call therefore falls into the catch,
        /// which runs the base setup, adds the entry and colours it, while later calls only set the
        /// colour.
        /// </summary>
        protected override void InitializeAppearances()
        {
            try
            {
                m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_EDITABLE].BackColor = Color.LightBlue;
            }
            catch
            {
                base.InitializeAppearances();
                m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_EDITABLE);
                m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_EDITABLE].BackColor = Color.LightBlue;
            }
        }

        /// <summary>
        /// Picks the row to remember in this order: the active row, then the active cell's row,
        /// then the first selected row, otherwise -1.
        /// </summary>
        protected override void VPause()
        {
            base.VPause();
            m_activeRowIndex = -1;
            if (m_TableGrid.ActiveRow != null)
                m_activeRowIndex = m_TableGrid.ActiveRow.Index;
            else if (m_TableGrid.ActiveCell != null)
                m_activeRowIndex = m_TableGrid.ActiveCell.Row.Index;
            else if (m_TableGrid.Selected.Rows.Count > 0)
                m_activeRowIndex = m_TableGrid.Selected.Rows[0].Index;
        }

        protected override void VResume()
        {
            base.VResume();
            // The bound check skips restoring when the grid now has fewer rows than the saved
            // index.
            if (m_activeRowIndex != -1 && m_activeRowIndex < m_TableGrid.Rows.Count)
            {
                // The selection is copied to a list first, because deselecting rows changes
                // Selected.Rows during the loop.
                foreach (UltraGridRow rw in m_TableGrid.Selected.Rows.Cast<UltraGridRow>().ToList())
                    rw.Selected = false;
                m_TableGrid.Rows[m_activeRowIndex].Activate();
                m_TableGrid.Rows[m_activeRowIndex].Selected = true;
            }
        }

        /// <summary>
        /// Validation runs before UpdateData, so an invalid edit throws and is never committed to
        /// the data source.
        /// </summary>
        public void UpdateTable()
        {
            if (!ValidateTable())
            {
                throw new Exception(Resource1.EditSpectrumPeakListTable_InvalidEntries);
            }
            m_TableGrid.UpdateData();
        }

        /// <summary>
        /// Validates and commits the grid, then copies edits onto a clone of m_peaklist. Each peak
        /// is matched to its grid row by peak ID, and only values that differ from the peak's
        /// current ones are written.
        /// </summary>
        public object UpdatedDataObject
        {
            get
            {
                if (!ValidateTable())
                {
                    throw new Exception(Resource1.EditSpectrumPeakListTable_InvalidEntries);
                }
                m_TableGrid.UpdateData();
            
                IMsPeakList updatedPeakList = m_peaklist.Clone() as IMsPeakList;
                // Sign used in the m/z formula: +1, or -1 when the spectrum's ion polarity is
                // negative.
                int polarity = 1;
                IMassSpectrum spectrum = m_DataItem.InnerDataObject as IMassSpectrum;
                if ((spectrum != null) && (spectrum.Description.MSDetails.IonPolarity == Agilent.MassSpectrometry.DataAnalysis.IonPolarity.Negative))
                    polarity = -1;

                foreach (IMsPeak peak in updatedPeakList)
                {
                    // Assumes every peak is a PeakBase.
                    var resultAttributes = (peak as PeakBase).ResultAttributeValueDictionary;      // For using Dictionary
                    var peakWithResultAttributes = peak as IResultAttributes;                      // For easier IResultAttributes.HasValue

                    UltraGridRow rw = this.FindGridRowFromValue(ResultAttribute.PeakIDSymbol.ToString(), peak.ID);

                    // Set the molecular formula, if it has changed.
                    string oldMolFormula = string.Empty;
                    // A getter that throws is treated as no formula, so any non-empty cell counts
                    // as a change.
                    try { oldMolFormula = peak.SummaryMolecularFormula; } catch { oldMolFormula = string.Empty; }
                    string newMolFormula = rw.Cells[ResultAttribute.IonFormulaSymbol.ToString()].Value as string;
                    if (newMolFormula == null)
                        newMolFormula = string.Empty;
                    // A null cell is compared as an empty string, so clearing a formula the peak
                    // had stores an empty manual formula.
                    if (oldMolFormula != newMolFormula)
                        resultAttributes[ResultAttribute.ManuallyChangedMolecularFormula] = newMolFormula;

                    // Set the ion species, if it has changed.  Will also update the charge state.
                    string oldIonSpecies = string.Empty;
                    try { oldIonSpecies = peak.IonSpecies; } catch { oldIonSpecies = string.Empty; }

                    string newIonSpecies = rw.Cells[ResultAttribute.IonSpeciesSymbol.ToString()].Value as string;
                    if (newIonSpecies == null)
                        newIonSpecies = string.Empty;
                    if (oldIonSpecies != newIonSpecies)
                    {
                        resultAttributes[ResultAttribute.ManuallyChangedIonSpecies] = newIonSpecies;
                        if (string.IsNullOrEmpty(newIonSpecies))
                            resultAttributes[ResultAttribute.IonElectronCount] = null;
                        else
                        {
                            // The electron count is stored negated, or null when it is zero; for
                            // example, a species with ElectronCount 1 stores -1.
                            ISpeciesDefinition species = SpeciesDefinition.Parse(newIonSpecies);

                            if (species.ElectronCount == 0)
                                resultAttributes[ResultAttribute.IonElectronCount] = null;
                            else
                                resultAttributes[ResultAttribute.IonElectronCount] = -species.ElectronCount;
                        }
                    }

                    // Set the ion type, if it has changed.
                    string oldIonType = string.Empty;
                    try { oldIonType = peak.ObservedIonType.ToString(); } catch { oldIonType = string.Empty; }
                    
                    // When the text equals one of the display strings, it is replaced by that
                    // entry's enum name so it can be compared with oldIonType and parsed with
                    // Enum.Parse.
                    string strIonType = rw.Cells[ResultAttribute.IonTypeSymbol.ToString()].Value.ToString();
                    if (strIonType == null)
                        strIonType = string.Empty;
                    else if ((strIonType != string.Empty) && m_nameValPair.ContainsValue(strIonType))
                    {
                        var pair = m_nameValPair.Where((kvp) => kvp.Value == strIonType).First();
                        strIonType = pair.Key.ToString();
                    }
                    if (oldIonType != strIonType)
                    {
                        // An emptied ion-type cell stores UNKNOWN as an int rather than removing
                        // the attribute.
                        if (string.IsNullOrEmpty(strIonType))
                            resultAttributes[ResultAttribute.UserSelectedObservedIonType] = (int)ObservedIonType.UNKNOWN;
                        else
                        {
                            ObservedIonType newIonType = (ObservedIonType)Enum.Parse(typeof(ObservedIonType), strIonType.ToString(), true);
                            resultAttributes[ResultAttribute.UserSelectedObservedIonType] = (int)newIonType;
                        }
                    }

                    // If we're changing the molecular formula, then we need to recalc' the mass.
                    if (resultAttributes[ResultAttribute.ManuallyChangedMolecularFormula] != null)
                    {
                        resultAttributes[ResultAttribute.FunctionalGroups] = null;          // Remove any functional groups if we've changed the formula.

                        newMolFormula = (string)resultAttributes[ResultAttribute.ManuallyChangedMolecularFormula];
                        // The m/z is recomputed only for a non-empty formula on a peak that also
                        // has an electron count.
                        if (newMolFormula != string.Empty && peakWithResultAttributes.HasValue(ResultAttribute.IonElectronCount))
                        {
                            int charge = peak.ChargeState;
                            double monoMass = MSCalculator.CalculateLowestIsotopeMass(newMolFormula);
                            // m/z = |(monoMass - polarity × charge × electronMass) / charge|.
                            // Example: positive mode, charge 2, monoMass 500.0: 500 - 2 × ~0.00055
                            // ≈ 499.9989, divided by 2 gives ≈ 249.99945. When charge is 0, the
                            // value is monoMass unchanged.
                            double calculatedMPlusH = monoMass - (polarity * charge * ElementTable.ElectronMass);
                            if (charge != 0)
                                calculatedMPlusH = Math.Abs(calculatedMPlusH / charge);

                            peak.CalculatedMz = calculatedMPlusH;
                        }
                    }
                }
                return updatedPeakList;
            }
        }

        /// <summary>
        /// Checks every row rather than stopping at the first error, so all bad cells get their
        /// error set and shown. Returns false if any row ends up with a column in error.
        /// </summary>
        public bool ValidateTable()
        {
            bool isValid = true;
            String cellError;

            foreach (UltraGridRow rw in m_TableGrid.Rows)
            {
                cellError = string.Empty;
                DataRowView editedRowView = rw.ListObject as DataRowView;

                foreach (string col in m_EditableColumns)
                {
                    UltraGridCell cell = rw.Cells[col];
                    ValidateCell(cell, out cellError);
                    editedRowView.Row.SetColumnError(cell.Column.Key, cellError);
                }

                if (editedRowView.Row.GetColumnsInError().Length == 0)
                    editedRowView.Row.RowError = string.Empty;
                else
                {
                    isValid = false;
                    editedRowView.Row.RowError = Resource1.EditSpectrumPeakListTable_RowError;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Empty cells are valid in every editable column. Formula and species are read from Value,
        /// but ion type is read from Text, which is the displayed string that ValidateIonType
        /// compares against.
        /// </summary>
        private void ValidateCell(UltraGridCell cell, out String cellError)
        {
            cellError = string.Empty;
            if (cell.Column.Key == ResultAttribute.IonFormulaSymbol.ToString())
            {
                string moleculeFormula = cell.Value as string;
                if (!string.IsNullOrEmpty(moleculeFormula))
                {
                    if (!ValidateFormula(moleculeFormula))
                        cellError = string.Format(Resource1.EditSpectrumPeakListTable_InvalidFormula, moleculeFormula);
                }
            }
            else if (cell.Column.Key == ResultAttribute.IonSpeciesSymbol.ToString())
            {
                string ionSpecies = cell.Value as string;
                if (!string.IsNullOrEmpty(ionSpecies))
                {
                    if (!ValidateIonSpecies(ionSpecies))
                        cellError = string.Format(Resource1.EditSpectrumPeakListTable_InvalidSpecies, ionSpecies);
                }
            }
            else if (cell.Column.Key == ResultAttribute.IonTypeSymbol.ToString())
            {
                string iontype = cell.Text;
                if(!string.IsNullOrEmpty(iontype))
                {
                    if(!ValidateIonType(iontype))
                        cellError = string.Format(Resource1.EditSpectrumPeakListTable_InvalidIonType, iontype);
                }
            }
        }

        private bool ValidateFormula(string formula)
        {
            return MSCalculator.FormulaIsValid(formula);
        }

        /// <summary>
        /// A species is valid exactly when SpeciesDefinition.Parse does not throw.
        /// </summary>
        private bool ValidateIonSpecies(string speciesFormula)
        {
            try
            {
                SpeciesDefinition.Parse(speciesFormula);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exact, case-sensitive match against the display strings in m_nameValPair, not against
        /// enum names.
        /// </summary>
        private bool ValidateIonType(string iontype)
        {
            if(m_nameValPair.Values.Contains(iontype))
                    return true;
            return false;
        }
    }
}
