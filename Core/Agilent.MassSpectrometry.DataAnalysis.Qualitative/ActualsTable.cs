/*
 * Shows, in a grid, the actuals table of the mass spectrum behind the current data item, and keeps
 * the user's grid layout when new data is loaded. The table keeps one data item as its own. It
 * binds only on InitializeExhibitsList or on a selection, delete, save or rename action for that
 * same item. It clears itself when that item stops being exhibited. Each load saves the current
 * layout first, then binds the spectrum's actuals DataSet, restores the layout and applies each
 * row's display effect.
 */
using System;
using System.Data;
using System.Drawing.Design;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis;

using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Display the actuals associated with the displayed mass spectrum.
	/// </summary>
	public class ActualsTable : BoundTable
	{
		
		#region NonPublic ResultsTable Instance Fields
		/// <summary>
		/// Gates the Start, Finish and Caught trace lines written by every method here.
		/// </summary>
		private System.Diagnostics.TraceSwitch ts = 
			new System.Diagnostics.TraceSwitch("MSActualsTable", "Debugging");
		#endregion

		#region Constructors
        /// <summary>
        /// Constructor for this class.
        /// </summary>
        public ActualsTable()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // These two columns carry per-row display data for HideSomeRows and are never
                // shown to the user.
                m_PermenentlyHiddenColumnNames.Add(
                    QualTableStrings.DisplayEffectType.GetEnumString(
                        false));
                m_PermenentlyHiddenColumnNames.Add(
                    QualTableStrings.DataValue.GetEnumString(false));

                // Rows open sorted by Category, smallest first.
                m_PrimarySortColumn.columnName = 
                    QualTableStrings.Category.GetEnumString(false);

                m_PrimarySortColumn.ascending = true;
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    ts.TraceError, Tm.Caught, e.Message);
                // The exception is only logged and then rethrown, so callers still see the
                // failure.
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
		#endregion

		#region Special Event Handling

        /// <summary>
        /// When a new IDataItem is loaded, the Actuals are loaded also.
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="dataAction"></param>
        protected override void LoadNewDataInTable(IDataItem dataItem,
			DataAction dataAction)
		{
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo,
                    Tm.Start);

                // The base class runs first for every action, including the ones this method then
                // ignores.
                base.LoadNewDataInTable(dataItem, dataAction);

                if (VHasData())
                {
                    // The layout of the data now shown is saved before the switch, so it is
                    // captured even when the method returns early. It is reapplied once the new
                    // DataSet is bound.
                    MemoryStream ms = new MemoryStream();
                    m_TableGrid.DisplayLayout.SaveAsXml(ms,
                        PropertyCategories.All);
                    m_LastLayout = ms;
                }

                IMassSpectrum spectrum;
                IMSActualsInfo actualsInfo;
                DataSet actuals;

                switch (dataAction)
                {
                    // The only action that adopts a new data item; the later actions in this
                    // switch act only on the item stored here.
                    case DataAction.InitializeExhibitsList:
                        m_DataItem = dataItem;
                        m_EverHadData = true;
                        break;
                    case DataAction.SelectionToReference:
                    case DataAction.DeleteExhibit:
                    case DataAction.MarkForSave:
                    case DataAction.RenameExhibit:
                        // Before any item is adopted, or for another item's ID, these actions
                        // change nothing.
                        if (m_DataItem == null)
                        {
                            return;
                        }
                        else
                        {
                            if (m_DataItem.ItemID != dataItem.ItemID)
                            {
                                return; // Wrong data item.
                            }
                        }
                        break;
                    case DataAction.ExhibitSelectionChange:
                    case DataAction.ToggleExhibit:
                        if (m_DataItem == null)
                        {
                            return;
                        }
                        else
                        {
                            // The table clears only when the toggled item is its own and is no
                            // longer exhibited. Turning an exhibit back on does not reload it
                            // here.
                            if ((m_DataItem.ItemID == dataItem.ItemID) && (!dataItem.DisplayPreferences.Exhibit))
                            {
                                ClearDataFromTable();
                            }
                        }
                        // Every selection or toggle action ends here without binding, so the table
                        // window is not opened.
                        return; // We don't want to pop open our window.
                    default:
                        return; // Not interested.
                }

                spectrum = dataItem.InnerDataObject as IMassSpectrum;
                actualsInfo = spectrum.MSActualsInfo;
                // A spectrum without actuals leaves an empty table rather than the previous item's
                // rows.
                if (actualsInfo == null)
                {
                    ClearDataFromTable();
                    System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo,
                        "ActualsTable::LoadNewDataInTable() this spectrum " +
                        "does not contain a peaklist.");
                    return;
                }

                actuals = actualsInfo.MSActuals;
                // Binding replaces the grid's columns, so the layout saved above is loaded again
                // and the column captions and tooltips are set again.
                m_TableGrid.DataSource = actuals;
                this.LoadFromXml(m_LastLayout);
                this.Call_SetColumnHeaderCaptionAndTooltips();

                if (VHasData())
                {
                    HideSomeRows();
                }
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError,
                    Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

		/// <summary>
		/// Turns the hidden DisplayEffectType cell of each row into display state. HiddenRow hides
		/// the row and HighlightedRow makes its font bold; any other value leaves the row as it is.
		/// </summary>
		private void HideSomeRows()
		{
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo,
                    Tm.Start);

                DisplayEffectType type;
                // Walks the top-level rows from the first through their next siblings until there
                // are none.
                for (UltraGridRow row =
                    m_TableGrid.GetRow(ChildRow.First);
                    row != null; row = row.GetSibling(
                    SiblingRow.Next, false))
                {

                    type = (DisplayEffectType)row.Cells[
                        QualTableStrings.DisplayEffectType.GetEnumString(false)]
                        .Value;
                    if (type == DisplayEffectType.HiddenRow)
                    {
                        row.Hidden = true;
                    }
                    else if (type == DisplayEffectType.HighlightedRow)
                    {
                        Infragistics.Win.Appearance appearance =
                            null;
                        // An existing row appearance is reused, so bold is added to its settings
                        // instead of replacing them.
                        if (row.HasAppearance)
                        {
                            appearance = row.Appearance;
                        }
                        else
                        {
                            appearance =
                                new Infragistics.Win.Appearance();
                        }
                        appearance.FontData.Bold =
                            Infragistics.Win.DefaultableBoolean.True;
                        row.Appearance = appearance;
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError,
                    Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
		#endregion
	}
}
