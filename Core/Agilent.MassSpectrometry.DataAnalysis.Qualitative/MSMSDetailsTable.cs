/*
 * Shows the MS/MS detail rows of a compound's highlighted formula in a grid by binding the grid to
 * that formula's data set. LoadNewDataInTable first filters the data action: Create adopts the new
 * item, listed update actions continue only for the item already displayed, and every other action
 * returns, clearing the table when nothing is displayed. It then takes the first highlighted
 * formula from the compound's formula calculator results, binds its MsMsDataSet, colours the rows
 * and restores the saved grid layout. The m_Formula field is shared state: VGetTitle and VHasData
 * read it, and ClearDataFromTable resets it. Row text colours come from a hidden colour-number
 * column mapped onto the text definitions, and they are reapplied on each load and whenever new
 * definitions are set.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using Agilent.MassSpectrometry.DataAnalysis;

using FragColumn = Agilent.MassSpectrometry.DataAnalysis.FormulaMsMsDetail;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// A bound grid table that shows the fragment match details of one formula and follows the
	/// highlighted formula of the displayed compound.
	/// </summary>
	public class MSMSDetailsTable : BoundTable
	{
		/// <summary>
		/// The formula whose details are bound to the grid, or null when nothing is shown; it is
		/// set during loading and reset by ClearDataFromTable.
		/// </summary>
		protected IFormula m_Formula = null;
		protected int m_ScrollRegionPeakNumber = 0;
        protected TraceSwitch ts = new TraceSwitch("MSMSDetailsTable", "Debugging");
		protected int m_ScrollRegionSize = 3;

		public MSMSDetailsTable() : base()
		{
			try
			{
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

				// The default sort is by match score in descending order, so the best-matching
				// fragments appear first.
				m_PrimarySortColumn.columnName = ((ResultAttribute)ResultAttribute.MsMsDetailsMatchScore).ToString();
				m_PrimarySortColumn.ascending = false;
				// The colour-number column is never shown, because it only feeds
				// SetFragmentTextColors.
				m_PermenentlyHiddenColumnNames.Add(((ResultAttribute)ResultAttribute.MsMsDetailsMatchColourNumber).ToString());
			}
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
			}
			finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
		}

		protected override void LoadNewDataInTable(IDataItem dataItem,  DataAction dataAction)
		{
			try
			{
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

				base.LoadNewDataInTable(dataItem, dataAction);

				NoDataLabel = BaseUtilities.GetEnumString(QualTableStrings.NoData, true) as string;

				// The layout is saved only while rows exist, so an empty grid cannot replace the
				// last good layout.
				if (m_TableGrid.Rows.Count > 0)   // for some reason without the if() statement we cannot change data
				{
                    try
                    {
					    MemoryStream layoutSettings = new MemoryStream();
					    m_TableGrid.DisplayLayout.SaveAsXml(layoutSettings, PropertyCategories.All);
					    // The stored stream is reapplied by LoadFromXml after the grid is rebound,
					    // so column settings survive a change of data source.
					    m_LastLayout = layoutSettings;
                    }
                    catch
                    {
                        throw;
                    }
				}

				bool setTitleAndTooltips = false;
				// Only paths that break out of this switch go on to rebinding; every other path
				// returns here.
				switch (dataAction)
				{
					// Create is the only action that adopts the incoming item and asks for header
					// captions and tooltips.
					case DataAction.Create:
						setTitleAndTooltips = true;
						m_DataItem = dataItem;
						m_EverHadData = true;
						break;
					case DataAction.TableNoData:
					case DataAction.TableEverHadData:
					case DataAction.GridNewColumnWidths:
					case DataAction.GridNewRowHeights:
					case DataAction.GridNoData:
					case DataAction.RowDelete:
					case DataAction.RowInsert:
					case DataAction.SelectionAddAnnotation:
					case DataAction.SelectionFilterOut:
					case DataAction.SelectionFilterOutClearAll:
					case DataAction.SelectionKeepOnly:
					case DataAction.SelectionKeepOnlyClearAll:
					case DataAction.UpdateHighlightingAddHighlight:
					case DataAction.UpdateHighlightingRemoveHighlight:
					case DataAction.UpdateHighlightingClearHighlight:
					case DataAction.UpdateHighlightingReplaceHighlight:
						{
							// These actions trigger a reload only when they concern the item
							// already shown; actions for other items are ignored, and with nothing
							// shown the table is cleared.
							if (m_DataItem != null)
							{
								if (m_DataItem.ItemID == dataItem.ItemID)    // this is update to the already displayed result
								{
									break;
								}
								else
								{
									return; /// no action needed
								}
							}
							else
							{
								this.ClearDataFromTable();
							}
							return;
						}
						// A selection update never rebinds; it clears the table when the shown
						// item is no longer exhibited, or when nothing is shown.
						case DataAction.UpdateSelections:
							{
								if (m_DataItem != null)
								{
									if (m_DataItem.ItemID == dataItem.ItemID    // this is a selection change containing a fully re-populated ResultsList
										)
									{
										if (!dataItem.DisplayPreferences.Exhibit)  /// we are not displayed but our count was zero, so need to clear
										{
											this.ClearDataFromTable();
										}
										/// else still displayed
									}
								}
								else
								{
									this.ClearDataFromTable();
								}
								return;
							}
					default:
						{
							// Any other action leaves a displayed item as it is and clears the
							// table only when no item has been adopted.
							if (m_DataItem == null)
							{
								ClearDataFromTable();
							}
							return;
						}
				}

				// The formula is reset before the search, so a non-compound item or a compound
				// with no highlighted formula ends in the clear below.
				m_Formula = null;
				if (dataItem.ItemType == ItemType.Compound)     /// dataItem
				{
					ICompound compound = dataItem.DataObj as ICompound;
					if (compound == null)
					{
						ClearDataFromTable();
                        Trace.WriteLineIf(ts.TraceInfo, "MSMSDetailsTable::LoadNewDataInTable() this Compound dataObject does not contain an Compound.");
						return;
					}

					// The label switches to the compound-specific text before any formula is
					// found.
					NoDataLabel = BaseUtilities.GetEnumString(QualTableStrings.NoFormulasForCompound, true) as string;

					IFormulaCalculatorResults resultsList = compound.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
					if (resultsList == null)
					{
						ClearDataFromTable();
                        Trace.WriteLineIf(ts.TraceInfo, "MSMSDetailsTable::LoadNewDataInTable() this dataObject does not contain a ResutlsList.");
						return;
					}
					
					// The first highlighted formula in iteration order wins; the inner break
					// leaves only the formula loop, and the check below leaves the list loop.
					foreach (IFormulaList formulaList in resultsList)
					{
						foreach (IFormula formula in formulaList)
						{
							if (formula.Highlighted)
							{
								m_Formula = formula;
								break;
							}
						}
						if (m_Formula != null)
						{
							break;
						}
					}
				}
				
				// For example, a highlighted formula whose MsMsDetails count is 0 clears the table
				// instead of binding an empty set.
				if (m_Formula == null || m_Formula.MsMsDetails == null || m_Formula.MsMsDetails.Count == 0)    // dataItem
				{
					ClearDataFromTable();
                    Trace.WriteLineIf(ts.TraceInfo, "MSMSDetailsTable::LoadNewDataInTable() this Formula object does not contain MSMSDetails.");
					return;
				}

				/// do it
				{
					DataSet dateSet = m_Formula.MsMsDataSet;
					// Binding must come before colouring and layout restore, because both act on
					// the rows and bands that the new data source creates.
					m_TableGrid.DataSource = dateSet;
					SetFragmentTextColors();
					LoadFromXml(m_LastLayout);
					// Captions are set only for Create; updates keep the headers already in place.
					if (setTitleAndTooltips)
						Call_SetColumnHeaderCaptionAndTooltips();
				}
			}
			catch(Exception ex)
			{
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
			}
			finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
		}	

		protected override void Call_SetColumnHeaderCaptionAndTooltips()
		{
			// Column captions and tooltips come from the attribute definitions of
			// FormulaMsMsDetail, which this file aliases as FragColumn.
			SetColumn_HeaderCaptionAndTooltips_AttributeDefinitions(FragColumn.ResultAttributeDefinitions);
		}

		/// <summary>
		/// Builds three related tables for testing: masses, three formulas per mass, and three
		/// detail rows per formula.
		/// </summary>
		private DataSet MakeFakeDataSet()
		{
			DataSet testSet = new DataSet("Test data for NestedBoundTable");
			testSet.Locale = CultureInfo.CurrentUICulture;
			testSet.Tables.Add("MassTable");
			testSet.Tables.Add("FormulaTable");
			testSet.Tables.Add("MSDetailsTable");

			DataColumn primaryKeyColumn;

			/// the Aggregate table
			///
			primaryKeyColumn = new DataColumn("ID", typeof(System.Int32));
			testSet.Tables["MassTable"].Columns.Add(primaryKeyColumn);
			testSet.Tables["MassTable"].PrimaryKey = new DataColumn[] { primaryKeyColumn };
			testSet.Tables["MassTable"].Columns.Add(new DataColumn("Mass", typeof(System.Int32)));

			/// the Detail table
			///
			testSet.Tables["FormulaTable"].Columns.Add(new DataColumn("ID_Mass", typeof(System.Int32)));
			testSet.Tables["FormulaTable"].Columns.Add(new DataColumn("ID", typeof(System.Int32)));
			testSet.Tables["FormulaTable"].Columns.Add(new DataColumn("Formula", typeof(System.String)));
			testSet.Tables["FormulaTable"].Columns.Add(new DataColumn("Best", typeof(System.Boolean)));
			testSet.Tables["FormulaTable"].PrimaryKey = new DataColumn[] { testSet.Tables["FormulaTable"].Columns["ID_Mass"], testSet.Tables["FormulaTable"].Columns["ID"] };

			/// the grandchildren
			///
			testSet.Tables["MSDetailsTable"].Columns.Add(new DataColumn("ID_Mass", typeof(System.Int32)));
			testSet.Tables["MSDetailsTable"].Columns.Add(new DataColumn("ID_Formula", typeof(System.Int32)));
			testSet.Tables["MSDetailsTable"].Columns.Add(new DataColumn("ID", typeof(System.Int32)));
			testSet.Tables["MSDetailsTable"].Columns.Add(new DataColumn("Cluster", typeof(System.Int32)));
			testSet.Tables["MSDetailsTable"].Columns.Add(new DataColumn("Abundance", typeof(System.Int32)));
			testSet.Tables["MSDetailsTable"].PrimaryKey = new DataColumn[] { testSet.Tables["MSDetailsTable"].Columns["ID_Mass"], testSet.Tables["MSDetailsTable"].Columns["ID_Formula"], testSet.Tables["MSDetailsTable"].Columns["ID"] };

			// The loop starts at 1, so the masses used are 113, 217 and 319, giving 9 formula rows
			// and 27 detail rows.
			int[] massArray = new int[] { 0, 113, 217, 319 };
			string[] formulaArray = new string[] { "z", "A", "B", "C", "D", "E", "F", "G", "H", "I" };
			// Starting at 1 means the formulas take the letters A to I; index 0 is never used.
			int fi = 1;   /// index into the formulaArray
			// Formula IDs run 10, 20, … 90, and detail IDs run 100, 200, … 2700.
			int formulaID = 10;
			int MSDetailsStartingValue = 100;
			bool best = true;
			int cluster = 1;
			Random randomNumbers = new Random();
			int MSDetailsIndex = 2;

			for (int massER = 1; massER < massArray.Length; massER++)
			{
				testSet.Tables["MassTable"].Rows.Add(new object[] { massER, massArray[massER] });
				// Only the first formula of each mass is marked best.
				best = true;
				for (int formulas = 3; formulas > 0; formulas--)        /// 3 formulas each
				{
					testSet.Tables["FormulaTable"].Rows.Add(new object[] { massER, formulaID, formulaArray[fi], best });
					for (int MSDetails = 3; MSDetails > 0; MSDetails--)        /// 3 MSDetailsvalues for each formula
					{
						MSDetailsIndex = randomNumbers.Next();
						testSet.Tables["MSDetailsTable"].Rows.Add(new object[] { massER, formulaID, MSDetailsStartingValue, cluster, MSDetailsIndex });
						// The cluster number advances after each even random abundance, so the
						// cluster sizes vary from run to run.
						if (MSDetailsIndex % 2 == 0)
							cluster++;
						MSDetailsStartingValue = MSDetailsStartingValue + 100;
					}
					fi++;
					formulaID = formulaID + 10;
					best = false;
				}
			}

			try
			{
				DataRelation relation;
				relation = new DataRelation("MassToFormula", testSet.Tables["MassTable"].Columns["ID"], testSet.Tables["FormulaTable"].Columns["ID_Mass"]);
				testSet.Relations.Add(relation);
				// Detail rows link to formulas through the pair of formula ID and mass ID,
				// matching the formula table's composite key.
				relation = new DataRelation("FormulaToMSDetails",
					new DataColumn[] { testSet.Tables["FormulaTable"].Columns["ID"], testSet.Tables["FormulaTable"].Columns["ID_Mass"] },
					new DataColumn[] { testSet.Tables["MSDetailsTable"].Columns["ID_Formula"], testSet.Tables["MSDetailsTable"].Columns["ID_Mass"] });
				testSet.Relations.Add(relation);
			}
			catch
			{
				throw;
			}

			return testSet;
		}

		protected override void ClearDataFromTable()
		{
			try
			{
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

				base.ClearDataFromTable();
				// The formula is cleared after the base clear, so the title and VHasData stop
				// reporting it.
				m_Formula = null;
			}
			catch (Exception ex)
			{
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
			}
			finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
		}

		protected override string VGetTitle()
		{
			// For example, when a formula is held, the base title is followed by three spaces and
			// its molecular formula.
			StringBuilder buildString = new StringBuilder(base.VGetTitle());

			if (m_Formula != null)
			{
				buildString.Append("   "); 
				buildString.Append(m_Formula.MolecularFormula);
			}
			
			return buildString.ToString();
		}

		protected override bool VHasData()
		{
			try
			{
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The table counts as having data when it holds a formula, even if the base class
                // reports none.
                if (base.VHasData() || m_Formula != null)
                {
                    return true;
                }
                return false;
			}
			catch (Exception ex)
			{
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				// Unlike the other overrides, this one swallows an exception and reports no data.
				return false;
			}
			finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
		}

		protected override IPSetLineDefinitions VTableTextDefinitions
		{
			set
			{
				m_TableTextDefinitions = value;
				// Rows that are already shown are recoloured at once with the new definitions.
				SetFragmentTextColors();
			}
		}

		protected override void VReset()
		{
			try
			{
				base.VReset();

				// This restores the generic no-data text in place of the compound-specific text
				// that loading may have set.
				NoDataLabel = BaseUtilities.GetEnumString(QualTableStrings.NoData, true) as string;
			}
			catch (Exception ex)
			{
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
			}
			finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
		}

		private void SetFragmentTextColors()
		{
			try
			{
				if (m_TableTextDefinitions != null && m_TableTextDefinitions.ListCount > 0)
				{
					foreach (UltraGridRow row in m_TableGrid.Rows)
					{
						bool haveDefinition = false;
						int definitionIndex = 0;

						// The cell value is unboxed as a short, so the column has to hold Int16
						// values or the cast throws.
						short colorNumber = (short)row.Cells[((ResultAttribute)ResultAttribute.MsMsDetailsMatchColourNumber).ToString()].Value;
						// A colour number of 0 means the row is left uncoloured and keeps its
						// current appearance.
						if (colorNumber == 0)
						{
							haveDefinition = false;
						}
						else
						{
							// Colour numbers start at 1, while definition indexes start at 0.
							--colorNumber;
							if (colorNumber < m_TableTextDefinitions.ListCount)
							{
								haveDefinition = true;
								definitionIndex = colorNumber;
							}
							else
							{
								haveDefinition = true;
								// Higher numbers wrap around; with 4 definitions, colour 6 becomes
								// 5 and then index 1.
								definitionIndex = colorNumber % (int)m_TableTextDefinitions.ListCount;
							}
						}
						if (haveDefinition)
						{
							// Each row gets its own Appearance object, so colouring one row does
							// not change the others.
							Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
							appearance.ForeColor = m_TableTextDefinitions.GetLineDefinition(definitionIndex).Color;
							row.Appearance = appearance;
						}
					}
				}
				else
				{
					// Without definitions, every row's appearance is reset so that earlier colours
					// do not remain.
					foreach (UltraGridRow row in m_TableGrid.Rows)
					{
						row.Appearance.Reset();
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
