using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinExplorerBar;

using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid.ExcelExport;

using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	public class CoreDATable : UserControl, IUITableDisplay
	{
		protected Infragistics.Win.UltraWinGrid.UltraGrid m_TableGrid;
		protected MemoryStream m_LastLayout = new MemoryStream();

		protected bool m_paused;
		protected bool m_EverHadData;
		protected IPSetLineDefinitions m_TableTextDefinitions;
		protected IPSetURLSettings m_psetURLSettings;
		protected IPSetWindowReportOptions m_psetReportOptions;
		protected IPSetReportCommand m_psetReportCommand;

		protected SortedTableColumns m_PrimarySortColumn;
		protected List<string> m_PermenentlyHiddenColumnNames = new List<string>();

		protected ParameterSet[] m_parameterSets;

		List<int> m_limitedRowIndices = new List<int>();

		private UltraGridExcelExporter m_gridExcelExporter;

		protected static TraceSwitch ts = new TraceSwitch("DATable", "Debugging");
		protected static readonly string CrossThreadError = "DATable component hit cross-thread access error situation.";

		private System.ComponentModel.IContainer components;
		private bool m_showCheckMarkStatusColumn;
		protected bool m_AutoShowColumns;
		protected bool m_MaintainGridRowDictionary;
		protected bool m_AutoSizeColumns;
		protected Dictionary<int, UltraGridRow> m_GridRowDictionary = new Dictionary<int, UltraGridRow>();

		public CoreDATable()
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
			}
		}

		#region implementation of IUITableDisplay

		#region Actions interface members(members that manipulate the state of the table)

		#region AutoFitHeaders

		bool IUITableDisplay.AutoFitHeaders
		{
			get
			{
				return VAutoFitHeaders;
			}
			set
			{
				VAutoFitHeaders = value;
			}
		}

		protected virtual bool VAutoFitHeaders
		{
			get
			{
				if(m_TableGrid.DisplayLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			set
			{
				if(value)
				{
					m_TableGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
				}
				else
				{
					m_TableGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;
					// When auto-fit is turned off, widths follow the sizing mode: free sizing fits
					// content, anything else restores default widths.
					if(m_TableGrid.DisplayLayout.Override.AllowColSizing == Infragistics.Win.UltraWinGrid.AllowColSizing.Free)
					{
						ResizeColumToLargestContent();
					}
					else
					{
						SetAllColumnsToDefaultWidth();
					}
				}
			}
		}
		#endregion AutoFitHeaders

		#region AutoSizeColumns
		bool IUITableDisplay.AutoSizeColumns
		{
			get
			{
				return VAutoSizeColumns;
			}
			set
			{
				VAutoSizeColumns = value;
			}
		}

		protected virtual bool VAutoSizeColumns
		{
			get
			{
				return m_AutoSizeColumns;
			}
			set
			{
				m_AutoSizeColumns = value;
				if(value)
				{
					ResizeColumToLargestContent();
				}
				else
				{
					m_TableGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Default;
					SetAllColumnsToDefaultWidth();
				}
			}
		}
		#endregion AutoSizeColumns

		#region URLSettings

		protected virtual IPSetURLSettings VURLSettings
		{
			get
			{
				return m_psetURLSettings;
			}

			set
			{
				m_psetURLSettings = value;
			}
		} 
	
		#endregion URLSettings

		#region TableTextDefinitions
		protected virtual IPSetLineDefinitions VTableTextDefinitions
		{
			get
			{
				return m_TableTextDefinitions;
			}

			set
			{
				m_TableTextDefinitions = value;
			}
		} 
		#endregion TableTextDefinitions

		#region ShowAllColumns

		void IUITableDisplay.ShowAllColumns(int level)
		{
			VShowAllColumns(level);
		}

		protected virtual void VShowAllColumns(int level)
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);
				MakeAllColumnsVisible(level);
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}
		#endregion ShowAllColumns

		#region ShowColumns

		void IUITableDisplay.ShowColumns(int level, string[] columns)
		{
			VShowColumns( level, columns );
		}

		protected virtual void VShowColumns(int level, string[] columns)
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);
				MakeColumnsVisible(level, columns);
				SetScrollTipFields();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}
		#endregion ShowColumns

		#region HideColumnsByCategory

		void IUITableDisplay.HideColumnsByCategory(string category, bool isVisible)
		{
			VHideColumnsByCategory(category, isVisible); 
		}

		protected virtual void VHideColumnsByCategory(string category, bool isVisible)
		{
			// do nothing
		} 
		#endregion HideColumnsByCategory

		#region HideEmptyColumns

		void IUITableDisplay.HideEmptyColumns()
		{
			VHideEmptyColumns();
		}

		protected virtual void VHideEmptyColumns()
		{
			// do nothing 
		}

		#endregion HideEmptyColumns

		#region HideColumns

		void IUITableDisplay.HideColumns(int level, string[] columns)
		{
			VHideColumns( level, columns );
		}

		protected virtual void VHideColumns(int level, string[] columns)
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);
				MakeColumnsInvisible(level, columns);
				SetScrollTipFields();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}

		#endregion HideColumns

		#region ResizeColumToLargestContent

		protected virtual void ResizeColumToLargestContent()
		{
			try
			{
				m_TableGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
				for (int i = 0, count = m_TableGrid.DisplayLayout.Bands.Count; i < count; i++)
				{
					bool includeHeaders = false;
					// Sizes to visible rows only, leaving out headers, so off-screen long values
					// can still be cut off.
					m_TableGrid.DisplayLayout.Bands[i].PerformAutoResizeColumns(includeHeaders, PerformAutoSizeType.VisibleRows, true);
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}
		} 
		#endregion ResizeColumToLargestContent

		#region ShowHiddenItems
		bool IUITableDisplay.ShowHiddenItems
		{
			get
			{
				return VShowHiddenItems;
			}
			set
			{
				VShowHiddenItems = value;
			}
		}

		protected virtual bool VShowHiddenItems
		{
			get
			{
				return true;
			}
			set
			{
				return;
			}
		}
		#endregion ShowHiddenItems

		#endregion Actions interface members

		#region Inquiry interface memebrs(members that do not manipulate the state of the table)

		#region VisibleColumns

		string[] IUITableDisplay.VisibleColumns()
		{
			return VVisibleColumns();
		}

		protected virtual string[] VVisibleColumns()
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);
				return GetVisibleColumns();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}
		#endregion VisibleColumns

		#region SortedColumns

		SortedTableColumns[] IUITableDisplay.SortedColumns()
		{
			return VSortedColumns();
		}

		protected virtual SortedTableColumns[] VSortedColumns()
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);
				return GetSortedColumns();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}
		#endregion SortedColumns

		#endregion Inquiry interface memebrs

		#region Behavoir interface memebrs(members that either manipulate the state of the table but do not change this component)

		#region UnsortAllColumns

		void IUITableDisplay.UnsortAllColumns(int level)
		{
			VUnsortAllColumns(level);
		}

		protected virtual void VUnsortAllColumns(int level)
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);
				UnsortAllOurColumns(level, m_PrimarySortColumn);
				SetScrollTipFields();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}
		#endregion UnsortAllColumns

		#region ColumnSortAscending

		void IUITableDisplay.ColumnSortAscending(int level, string column)
		{
			VColumnSortAscending( level, column );
		}

		protected virtual void VColumnSortAscending(int level, string column)
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);
				SortOurColumnAscending(level, column);
				SetScrollTipFields();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}
		#endregion ColumnSortAscending

		#region ColumnSortDescending

		void IUITableDisplay.ColumnSortDescending(int level, string column)
		{
			VColumnSortDescending( level, column);
		}

		protected virtual void VColumnSortDescending(int level, string column)
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);
				SortOurColumnDescending(level, column);
				SetScrollTipFields();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}
		#endregion ColumnSortDescending

		#region TableLayout
		[System.ComponentModel.Browsable(false)]
		System.IO.MemoryStream IUITableDisplay.TableLayout
		{
			//we need to be sure these are only called when there is NO data in the grid
			//  if there is data in the grid,changing the layout will change the data in the grid
			get
			{
				return VTableLayout;
			}
			set
			{
				VTableLayout = value;
			}
		}

		protected virtual System.IO.MemoryStream VTableLayout
		{
			get
			{
				try
				{
					Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
					EnableAllEvents(false);

					// The layout is captured only while rows exist, because the grid's layout with
					// data is the one worth keeping; with no rows the last captured layout is
					// handed back instead.
					if(HasAnyData())
					{
						//save off our current layout
						MemoryStream newLayout = new MemoryStream();
						m_TableGrid.DisplayLayout.SaveAsXml(newLayout, (PropertyCategories)(-1));

						//save our last layout
						m_LastLayout = newLayout;

						//return our new layout
						return newLayout;
					}
					else
					{
						if(null != m_LastLayout && m_LastLayout.Length > 0)
						{
							return m_LastLayout;
						}
						else
						{
							//this will make it so no layout changes will occur when this value is set
							return new MemoryStream();
						}
					}
				}
				catch(Exception ex)
				{
					Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
					throw;
				}
				finally
				{
					Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
					EnableAllEvents(true);
				}
			}
			set
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );

				try
				{
					EnableAllEvents(false);

					// A null or empty value keeps the previous layout, which is then reapplied, so
					// the setter always reapplies permanently hidden columns and auto-fit.
					if(null != value && value.Length > 0)
					{
						m_LastLayout = value;
					}

					LoadFromXml(m_LastLayout);
				}
				catch(Exception ex)
				{
					Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
					throw;
				}
				finally
				{
					Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
					EnableAllEvents(true);
				}
			}
		}
		#endregion TableLayout

		#region HasEverHadData
		bool IUITableDisplay.HasEverHadData()
		{
			return VHasEverHadData();
		}

		virtual protected bool VHasEverHadData()
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);

				return m_EverHadData;
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}
		#endregion HasEverHadData

		#region CopySelectedToClipboard

		void IUITableDisplay.CopySelectedToClipboard()
		{
			VCopySelectedToClipboard();
		}

		protected virtual void VCopySelectedToClipboard()
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);
				// Copies the selected rows with the culture's list separator, or the whole table
				// when nothing is selected. Failures are only written to debug output, so a failed
				// copy is silent.
				string clipboardText = VWriteTableToString_Text(String.Empty, true, false,  CultureInfo.CurrentCulture.TextInfo.ListSeparator, false, 0);

				// An empty result leaves the clipboard unchanged.
				if(clipboardText.Length > 0)
				{
					Clipboard.SetText(clipboardText.ToString());
				}
			}
			catch(Exception ex)
			{
				Debug.Write(ex.Message);
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}
		#endregion CopySelectedToClipboard

		#region CopyCoumnsToClipboard

		void IUITableDisplay.CopyColumnsToClipboard(int level, string[] columns, bool useNewlineSeparator)
		{
			VCopyColumnsToClipboard(level, columns, useNewlineSeparator);
		}

		protected virtual void VCopyColumnsToClipboard(int level, string[] columns, bool useNewlineSeparator)
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				EnableAllEvents(false);

				string delimiter;
				if (useNewlineSeparator)
				{
					delimiter = Environment.NewLine;
				}
				else
				{
					delimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
				}

				//create a string for containing our output
				StringBuilder clipboardText = new StringBuilder();

				//for each of the specified column names
				foreach (string theColumnName in columns)
				{
					//grab the selected band
					UltraGridBand band = m_TableGrid.DisplayLayout.Bands[level];

					//now find our column within the band object
					foreach(UltraGridColumn theUIColumn in band.Columns)
					{
						//if this is our column
						if(null != theColumnName && theUIColumn.Header.Caption == theColumnName)
						{
							//grab our count of available rows, used to know when to stop appending the delimiter
							int numRows = 0;
							// A first pass counts the data rows so the loop below can leave out
							// the delimiter after the last value.
							foreach (UltraGridRow theRow in band.GetRowEnumerator(GridRowType.DataRow)) 
							{
								numRows++;
							}

							//counter containing number of rows
							int rowCount = 0;

							//for each row in our grid
							foreach(UltraGridRow theRow in band.GetRowEnumerator(GridRowType.DataRow)) 
							{
								//check if its our column
								if (theUIColumn.DataType == typeof(System.String))
								{ 
									// A Value of null throws here; the exception is traced and
									// rethrown.
									clipboardText.Append( FormatStringValue_Text(theRow.Cells[theUIColumn.Index].Value.ToString(), delimiter) );
								}
								else
								{
									clipboardText.Append( theRow.Cells[theUIColumn.Index].Value.ToString() );
								}

								//increment our row count
								rowCount++;

								//if we arent on the last row, paste in our delimiter, otherwise we arent
								if (rowCount < numRows)
								{
									clipboardText.Append(delimiter);
								}
							}

							//append a new line and carriage return
							clipboardText.Append(Environment.NewLine);

							//we can break now since we've handled our request
							break;
						}
					}
				}

				//set the clipboard text
				if (clipboardText.Length > 0)
				{
					Clipboard.SetText( clipboardText.ToString() );
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
				EnableAllEvents(true);
			}
		}
		#endregion CopyCoumnsToClipboard

		#region WriteTableToString

		protected virtual string VWriteTableToString_Text(string fileHeader, bool useHighlightedRows, bool onlyHighlightedRows,  string delimiter, bool limitById, int id)
		{
			try
			{
				//open up our string buffer
				StringBuilder outputString = new StringBuilder();

				//if we should be creating a header for our file
				if (fileHeader.Length > 0)
				{
					// Header lines start with "#", and the lone "#" line separates the title from
					// the column header row.
					outputString.AppendLine( FormatStringValue_Text("#" + fileHeader, delimiter) );
					outputString.AppendLine( FormatStringValue_Text("#", delimiter) );
				}

				//if wer are supposed to be using highlighted items and theres at least one row highlighted in the list
				//or only highlighted rows
				if (useHighlightedRows && (m_TableGrid.Selected.Rows.Count > 0 || onlyHighlightedRows))
				{
					//if there is a highlighted row
					if (m_TableGrid.Selected.Rows.Count > 0)
					{
						outputString.AppendLine( WriteColumnHeaders_Text(delimiter, m_TableGrid.Selected.Rows[0].Band.Index) );
					}
					else
					{
						outputString.AppendLine( WriteColumnHeaders_Text(delimiter) );
					}

					outputString.AppendLine( WriteHighlightedRows_Text(delimiter, limitById, id) );
				}
				else
				{
					//still write out our column headers
					outputString.AppendLine( WriteColumnHeaders_Text(delimiter) );

					//and then write out our rows using the entire set
					outputString.AppendLine( ProcessSubRows_Text( m_TableGrid.GetRow(ChildRow.First), String.Empty, delimiter, limitById, id) );
				}

				return outputString.ToString();

			}
			catch(Exception)
			{
				throw;
			}
		}

		private string FormatStringValue_Text(string value, string delimiter)
		{
			// A value that holds the delimiter is wrapped by the quote format, so the delimiter
			// inside it is not read as a field break. Quotes already inside the value are left as
			// they are.
			if (value.Length > 0 && value.Contains(delimiter) == true )
			{
				return String.Format(CultureInfo.InvariantCulture, Properties.Resources.String_FormatTextInQuotes, value);
			}
			else
			{
				return value;
			}
		}

		protected string WriteColumnHeaders_Text(string delimiter)
		{
			//wrap it all in a try/catch
			try
			{
				//create our string builder
				StringBuilder headerStr = new StringBuilder();

				//get the first band
				UltraGridBand band = m_TableGrid.DisplayLayout.Bands[0];

				//create our Column header row
				headerStr.Append( WriteColumnHeaders_Text(delimiter, band.Index) );

                //create a counter so we know when to stop
                int counter = 0;

				//grab the first top level group
				foreach (UltraGridRow topRow in m_TableGrid.Rows)
				{
					//set the band back to the top level band
					band = m_TableGrid.DisplayLayout.Bands[0];

					//grab our row
					UltraGridRow childRow = topRow;

					//while our row is valid
					while (childRow != null)
					{
						//if this row's band is equal to our target band
						if (childRow.Band == band && childRow.Expanded == true && counter <= band.Index)
						{
							//also, some copy functions dont have a lot of columns, so we need to let a check in about how many columns
							//  we were given
							headerStr.Append(delimiter);
							headerStr.Append( WriteColumnHeaders_Text(delimiter, childRow.Band.Index+1) );
							counter++;
						}

						//advance our row
						childRow = childRow.GetChild(ChildRow.First);

						//and our band, as long as its less than the bands.Count - 1.
						if (band.Index < (m_TableGrid.DisplayLayout.Bands.Count - 1))
						{
							band = m_TableGrid.DisplayLayout.Bands[band.Index + 1];
						}
					}

					//if we're at the last level, no need to move to the next thing
                    if (counter == m_TableGrid.DisplayLayout.Bands.Count)
                    {
						break;
					}
				}

				return headerStr.ToString();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
		}

		protected string WriteColumnHeaders_Text(string delimiter, int indexBand)
		{
			//wrap it all in a try/catch
			try
			{
				//create our string builder
				StringBuilder headerRow = new StringBuilder();

				//create a band handle
				UltraGridBand band = m_TableGrid.DisplayLayout.Bands[indexBand];

				//write our column headers in visible order
				for (int foundCount = 0; foundCount < band.Columns.Count; foundCount++)
				{
					foreach(UltraGridColumn theColumn in band.Columns) 
					{
						//if this is the column we want, append it to our header row
						if (theColumn.Header.VisiblePosition == foundCount)
						{
							//if this column is hidden, break out
                            if (theColumn.Hidden == true)
                            {
                                break;
                            }

							//append a delimiter if we arent first
							if (headerRow.Length != 0)
							{
								headerRow.Append(delimiter);
							}

							//get our column name
							string columnName = String.Empty;

							//grab our core column tag
							CoreDATable.CoreColumnTag coreColumnTag = theColumn.Tag as CoreDATable.CoreColumnTag;

							//if our core column tag is null, use the text header name as the column name
							if( null == coreColumnTag)
							{
								columnName = theColumn.Header.Caption;
							}
							//if our name is null, use the text header name as the column name
							else if(String.IsNullOrEmpty( coreColumnTag.ColumnName_InvariantCulture ) == true)
							{
								columnName = theColumn.Header.Caption;
							}
							//use the invariant culture column name
							else
							{
								columnName = coreColumnTag.ColumnName_InvariantCulture;
							}
						
							//Append our column header to the current row
							headerRow.Append( this.FormatStringValue_Text(columnName, delimiter) );
							break;
						}
					}
				}

				//we're done
				return headerRow.ToString();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
		}

		protected string WriteHighlightedRows_Text(string delimiter, bool limitById, int id)
		{
			try
			{
				//create our string builder
				StringBuilder rowsStr = new StringBuilder();

				//iterate through the rows
				bool firstIteration = true;
				UltraGridRow theRow = null; 
				
				for (int theHighlightedRow = 0; theHighlightedRow < m_TableGrid.Selected.Rows.Count; theHighlightedRow++)
				{
					//grab our row
					theRow = m_TableGrid.Selected.Rows[theHighlightedRow]; 

					//if we're not limiting by ID, or the row contains our ID
					if (limitById == false || ExportRowContains_Id(theRow, id) == true)
					{
						//process the values of each column in the grid
						for (int i = 0; i < theRow.Cells.Count; i++)
						{
							foreach (UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[theRow.Band.Index].Columns)
							{
								//if this is the column we want, append it to our header row
								if(theColumn.Header.VisiblePosition == i)
								{
									//dont include empty/hidden columns
									if (theColumn.Hidden == true)
									{
										break;
									}
									else
									{
										//append our delimeter if this isnt our first row
										if (firstIteration == true)
										{
											//set our flag to false
											firstIteration = false;

											//if this row isnt our first row, append a newline to our existing data string
											if (theHighlightedRow > 0)
											{
												rowsStr.AppendLine(String.Empty);
											}
										}
										else
										{
											rowsStr.Append(delimiter);
										}
								
										//if our column type is a string, we need to pad it with double quotes.Otherwise we can treat 
										//  it just like an ordinary system.string
										if (theColumn.DataType == typeof(string))
										{
											rowsStr.Append( this.FormatStringValue_Text(theRow.Cells[theColumn.Index].Value.ToString(), delimiter) );
										}
										else
										{
											rowsStr.Append( theRow.Cells[theColumn.Index].Value.ToString() );
										}

										break;
									}
								}
							}
						}
					}

					//reset our flag for the next row
					firstIteration = true;
				}
				return rowsStr.ToString();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
		}

		protected string AppendRow_Text(UltraGridRow row, string prefixText, string delimiter)
		{
			StringBuilder rowStr = new StringBuilder(prefixText);

			//process the values of each column in the grid
			for (int i = 0; i < row.Cells.Count; i++)
			{
				//find our column associated with this ordinal position
				foreach (UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[row.Band.Index].Columns)
				{
					//if this is the column we want
					if(theColumn.Header.VisiblePosition == i)
					{
						//dont include empty/hidden columns
						if (theColumn.Hidden == true)
						{
							break;
						}
							
						//if our column type is a string, we need to pad it with double quotes.Otherwise we can treat 
						//  it just like an ordinary system.string
						if(theColumn.DataType == typeof(String) )
						{
							rowStr.Append( this.FormatStringValue_Text(row.Cells[theColumn.Index].Value.ToString(), delimiter) );
							rowStr.Append(delimiter);
						}
						else
						{
							rowStr.Append( row.Cells[theColumn.Index].Value.ToString() );
							rowStr.Append(delimiter);
						}

						break;
					}
				}
			}

			//now remove our last delimiter
			if( rowStr.Length > 0 )
			{
				// Strips the one trailing delimiter added after the last visible cell; this
				// removes exactly one character, so a delimiter longer than one character leaves
				// part of it behind.
				rowStr.Remove(rowStr.Length - 1 , 1);
			}

			return rowStr.ToString();
		}

		protected string ProcessSubRows_Text(UltraGridRow row, string parentPrefixText, string delimiter, bool limitById, int id)
		{
			//create our string builder (only returned at the root node recursion.)
			StringBuilder rowStr = new StringBuilder(string.Empty);

			//for each sibling row at this level of recursion
			while(null != row)
			{
				//if we're not limiting by ID, or the row contains our ID
				if (limitById == false || (limitById == true && ExportRowContains_Id(row, id) == true ) )
				{
					//append our prefix + row data to the parent's prefix
					StringBuilder myRowPrefix = new StringBuilder(AppendRow_Text(row, parentPrefixText, delimiter));

					//append our "myRowPrefix" we'll be passing in as our parent Prefix
					if (myRowPrefix.Length > 0)
					{
						// The delimiter joins the parent's values to its children's values.
						myRowPrefix.Append(delimiter);
					}

					//if this row has children, so recurse
					if (row.HasChild(false) == true && row.Expanded == true)
					{
						//append the recursed string created by calling this function
						rowStr.Append( ProcessSubRows_Text(row.GetChild(ChildRow.First), myRowPrefix.ToString(), delimiter, limitById, id) );
					}
					//since it doesnt have any children, the row we've been accumulating can now be appended to the stringbuilder
                    else
                    {
						rowStr.Append(myRowPrefix);
						rowStr.Append(Environment.NewLine);
					}
				}

				//move to the next node
				row = row.GetSibling(SiblingRow.Next, false);
			}

			return rowStr.ToString();
		}

		protected virtual string VWriteTableToString_XML(string fileHeader, bool useHighlightedRows, bool limitById, int id)
		{
			try
			{
				//create a string buffer to hold our data
				StringBuilder outputString = new StringBuilder();

				//generate our xml declaration line
				outputString.AppendLine( String.Format( CultureInfo.InvariantCulture, Properties.Resources.XML_FirstLine ) );

				//if we're supposed to generate a new header
				if (fileHeader.Length > 0)
				{
					// The table element is written only when a title is given, so a header-less
					// export has no single root element.
					outputString.AppendLine( String.Format( CultureInfo.InvariantCulture, Properties.Resources.XML_Element, Properties.Resources.XMLString_Table) );
				}

				//if we're supposed to generate a new header
				if (fileHeader.Length > 0)
				{
					outputString.AppendLine( String.Format(CultureInfo.InvariantCulture, Properties.Resources.XML_TitleValueTerminator, fileHeader) );
				}

				//if the "highlighted rows" option has been checked
				if (useHighlightedRows == true)
				{
					//start writing our selected rows
					outputString.AppendLine( WriteHighlightedRows_XML(limitById, id) );
				}
				//if not, use all the rows in the list
                else
                {
					outputString.AppendLine( this.ProcessSubRows_XML(m_TableGrid.GetRow(ChildRow.First), limitById, id ) );
				}
		
				//if we're supposed to generate a new header
				if (fileHeader.Length > 0)
				{
					outputString.AppendLine( String.Format(CultureInfo.InvariantCulture, Properties.Resources.XML_ElementTerminator, Properties.Resources.XMLString_Table) );
				}

				//return our info
				return outputString.ToString();
		
			}
			catch(Exception)
			{
				throw;
			}
		}

		protected string WriteHighlightedRows_XML(bool limitById, int id)
		{
			//write our XML
			try
			{
				StringBuilder rowsStr = new StringBuilder(); 

				foreach(UltraGridRow theRow in m_TableGrid.Selected.Rows)
				{
					//if we're not limiting by ID, or the row contains our ID
					if (limitById == false || ExportRowContains_Id(theRow, id) == true)
					{
						//start the row node in our xml
						rowsStr.AppendLine( String.Format( CultureInfo.InvariantCulture, Properties.Resources.XML_Element, Properties.Resources.XMLString_Row ) );

						//start the processing of the cells in each column to find our values
						rowsStr.AppendLine( this.AppendRow_XML(theRow) );
						
						//terminate the row node in our xml
						rowsStr.AppendLine( String.Format( CultureInfo.InvariantCulture, Properties.Resources.XML_ElementTerminator, Properties.Resources.XMLString_Row ) );
					}
				}
			
				return rowsStr.ToString();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
		}
	
		protected string AppendRow_XML(UltraGridRow row)
		{
			StringBuilder rowXMLStr = new StringBuilder();

			//process the values of each column in the grid
			for (int i = 0; i < row.Cells.Count; i++)
			{
				foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[row.Band.Index].Columns) 
				{
					//if this is the column we want
					if(theColumn.Header.VisiblePosition == i)
					{
						//dont include empty/hidden columns
						if (theColumn.Hidden == true)
						{
							break;
						}
							
						//set up our Cell node in our xml
						rowXMLStr.AppendLine(String.Format(CultureInfo.InvariantCulture, Properties.Resources.XML_Element, Properties.Resources.XMLString_Cell));

						//append our column name node with data(document table name)
						rowXMLStr.AppendLine(String.Format(CultureInfo.InvariantCulture, Properties.Resources.XML_ColumnNameTerminator, row.Cells[theColumn.Index].Column.Header.Caption));
							
						//normal row data must be processed here
						string theCellData = String.Empty;

						//if our column type is a string, we need to pad it with double quotes.Otherwise we can treat 
						//  it just like an ordinary system.string
						if(theColumn.DataType == typeof(String) )
						{
							// String cells are wrapped by the quote format in XML as well, whether
							// or not they hold a delimiter.
							theCellData = String.Format(CultureInfo.InvariantCulture, Properties.Resources.String_FormatTextInQuotes, row.Cells[theColumn.Index].Value.ToString());
						}
						else
						{
							theCellData = row.Cells[theColumn.Index].Value.ToString();
						}

						//create our data with row node in our xml
						rowXMLStr.AppendLine(String.Format(CultureInfo.InvariantCulture, Properties.Resources.XML_ColumnDataTerminator, theCellData));
							
						//create our cell terminator
						rowXMLStr.AppendLine(String.Format(CultureInfo.InvariantCulture, Properties.Resources.XML_ElementTerminator, Properties.Resources.XMLString_Cell));
							
						//terminate the cell in our xml
						break;
					}
				}
			}

			return rowXMLStr.ToString();
		}

		protected string ProcessSubRows_XML(UltraGridRow row, bool limitById, int id)
		{
			//create our string builder (only returned at the root node recursion.)
			StringBuilder rowStr = new StringBuilder(); 

			//for eack sibling row at this level of recursion
			while(null != row)
			{
				//if we're not limiting by ID, or the row contains our ID
				if (limitById == false || (limitById == true && ExportRowContains_Id(row, id) == true ) )
				{
					//start the node in our xml
					rowStr.AppendLine(String.Format(CultureInfo.InvariantCulture, Properties.Resources.XML_Element, Properties.Resources.XMLString_Row));

					//start the processing of the cells in each column to find our values
					rowStr.Append( AppendRow_XML( row ) );
						
					//if this row has children, so recurse
					if (row.HasChild(false) == true)
					{
						//append the recursed string created by calling this function
						rowStr.Append( ProcessSubRows_XML(row.GetChild(ChildRow.First), limitById, id) );
					}
						
					//terminate the row element
					rowStr.AppendLine(String.Format(CultureInfo.InvariantCulture, Properties.Resources.XML_ElementTerminator, Properties.Resources.XMLString_Row));
				}

				//move to the next node
				row = row.GetSibling(SiblingRow.Next, false);
			}

			return rowStr.ToString();
		}
		#endregion WriteTableToString

		#region Print Logic

		void IUITableDisplay.Print(IPSetWindowReportOptions psetReportOptions, IPSetReportCommand psetReportCommand)
		{
			VPrint(psetReportOptions, psetReportCommand);
		}

		protected virtual void VPrint(IPSetWindowReportOptions psetReportOptions, IPSetReportCommand psetReportCommand)
		{
			//wrap our call in a try/catch just in case
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );

				//null check both of our objects passed in
				if (null == psetReportOptions)
				{
					throw new ArgumentNullException("IPSetWindowReportOptions");
				}

				if (null == psetReportCommand)
				{
					throw new ArgumentNullException("IPSetReportCommand");
				}

				//save off our variables
				m_psetReportOptions = psetReportOptions;
				m_psetReportCommand = psetReportCommand;

				//if we're supposed to print
				if ((m_psetReportCommand.SelectedDestination == ReportDestination.DefaultWindowsPrinter ) || ( (int)m_psetReportCommand.SelectedDestination == 0 ) )
				{
					try
					{
						Trace.WriteLineIf(ts.TraceInfo, Tm.Start );

						//if we're limiting by rows, generate our 
						try
						{
							EnableAllEvents(false);

							if (m_psetReportCommand.EnableSpectralPeakLimit == true)
							{
								m_limitedRowIndices = VRetreiveLimitedRowsForPrint( (int)m_psetReportCommand.SpectralPeakLimit );
							}
							else
							{
								m_limitedRowIndices = new List<int>();
							}
						}
						catch(Exception ex)
						{
							Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
							throw;
						}
						finally
						{
							Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
							EnableAllEvents(true);
						}

						//pipe in the specific width and height of the report
						try
						{
							//subscribe to our events
							m_TableGrid.InitializePrintPreview += new InitializePrintPreviewEventHandler(OnInitializePrintPreview);
							m_TableGrid.InitializePrint += new InitializePrintEventHandler(OnInitializePrintToPrinter);

							//create a print document
							PrintDocument ultraPrintDocument = new PrintDocument();

							//if its not using the default printer
							if (m_psetReportCommand.DestinationPath.Equals(Properties.Resources.DefaultPrinter) == false)
							{
								//assign our printer name to the user specified
								ultraPrintDocument.PrinterSettings.PrinterName = m_psetReportCommand.DestinationPath;
							}

							if(m_psetReportOptions.ReportOrientation == ReportOrientationType.LandScape)
							{
								ultraPrintDocument.DefaultPageSettings.Landscape = true;
							}

							//assign the document name
							ultraPrintDocument.DocumentName = m_psetReportCommand.TableTitle;
						
							//if we're supposed to use a preview window
							if ((int)m_psetReportCommand.SelectedDestination == 0)
							{
								// The cast value passes every row property category to the print
								// layout, so row appearance carries over to the printout.
								m_TableGrid.PrintPreview( m_TableGrid.DisplayLayout, ultraPrintDocument, (RowPropertyCategories)65535);
							}
							//otherwise
							else if (m_psetReportCommand.SelectedDestination == ReportDestination.DefaultWindowsPrinter )
							{
								//print straight to printer
								m_TableGrid.Print( m_TableGrid.DisplayLayout, ultraPrintDocument, (RowPropertyCategories)65535);
							}
						}
						catch(Exception)
						{
							throw;
						}
						finally
						{
							//unsubscribe to our events
							m_TableGrid.InitializePrintPreview -= new InitializePrintPreviewEventHandler(OnInitializePrintPreview);
							m_TableGrid.InitializePrint -= new InitializePrintEventHandler(OnInitializePrintToPrinter);
						}
					}
					catch(Exception ex)
					{
						Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
						throw;
					}
				}
				else
				{
					throw new ArgumentException("Invalid ReportDestination specified for Print: " + m_psetReportCommand.SelectedDestination.ToString() );
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		protected virtual void OnInitializePrintPreview(object sender, CancelablePrintPreviewEventArgs e)
		{
			e.PrintPreviewSettings.DialogWidth = SystemInformation.WorkingArea.Width/2;
			e.PrintPreviewSettings.DialogHeight = SystemInformation.WorkingArea.Height/2;
			e.PrintPreviewSettings.DialogCaption = Properties.Resources.Title_PrintPreview;

			//if our object has highlighted 
			if (m_psetReportCommand.EnableSpectralPeakLimit == true)
			{
				// A row limit takes priority over selected-rows mode; only one of the two filters
				// is applied.
				ChangePrintLayoutRowsBasedOn_RowIndex(e.PrintLayout, m_limitedRowIndices);
			}
			else if (m_psetReportCommand.ResultsToInclude == ContentToInclude.SELECTED_ROWS)
			{
				HidePrintLayoutRowsBasedOn_RowHighlightState(e.PrintLayout);
			}

			// Runs after the rows are filtered; if the filter leaves nothing visible the job is
			// aborted by throwing from the event.
			if (ContainsVisibleRows(e.PrintLayout) == false)
			{
				UserMessage message = new UserMessage(0, String.Empty, ProgramModule.CoreDataAdaptors,
					DACoreUIMessages.Error_NoRowsToPrint);
				MSDAApplicationException exception = new MSDAApplicationException(message);
				throw exception;
			}

			//change our rows to fir the print document a bit better
			ChangePrintLayoutRowAppearance(e.PrintLayout);

			//if we're supposed to fit our print out to the page, we need to set the property
			if (m_psetReportOptions.FitToOnePageWide == true)
			{
				e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;
			}

			e.DefaultLogicalPageLayoutInfo.ColumnClipMode = ColumnClipMode.Hide;
			e.PrintLayout.BorderStyle= UIElementBorderStyle.None;
			e.DefaultLogicalPageLayoutInfo.PageHeader = m_psetReportCommand.TableTitle;
			e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = 40;
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14;
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Center;
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextTrimming = TextTrimming.EllipsisWord;

			//if page footers are disabled
			if (this.m_psetReportOptions.FooterOption == ReportFooterOptions.DisablePageFooters)
			{
				return;
			}

			e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 40;
			e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Center;

			//if our option is built in app text
			if (this.m_psetReportOptions.FooterOption == ReportFooterOptions.AutoFooter)
			{
				// The custom footer's left, center and right parts are joined with tabs. The
				// joined string is never null and always holds at least two tabs, so the check
				// below always passes.
				e.DefaultLogicalPageLayoutInfo.PageFooter = Properties.Resources.String_DefaultFooterText;
			}
			//if our option is our predefined footers
			else if (this.m_psetReportOptions.FooterOption == ReportFooterOptions.CustomFooter)
			{
				//get the whole string
				string concatFooter = m_psetReportOptions.CustomFooterText_Left + '\t' 
										+ m_psetReportOptions.CustomFooterText_Center + '\t' 
										+ m_psetReportOptions.CustomFooterText_Right;

				//assuming we have data
				if ( (concatFooter != null) && (concatFooter.Length > 0 ) )
				{
					e.DefaultLogicalPageLayoutInfo.PageFooter = concatFooter;
				}
			}
		}

		private bool ContainsVisibleRows(UltraGridLayout ultraGridLayout)
		{
			foreach (UltraGridRow theRow in ultraGridLayout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
			{
				if (theRow.Hidden == false)
				{
					return true;
				}
			}

			return false;
		}

		protected virtual void OnInitializePrintToPrinter(object sender, CancelablePrintEventArgs e)
		{
			if (m_psetReportCommand.EnableSpectralPeakLimit == true)
			{
				ChangePrintLayoutRowsBasedOn_RowIndex(e.PrintLayout, m_limitedRowIndices);
			}
			else if (m_psetReportCommand.ResultsToInclude == ContentToInclude.SELECTED_ROWS)
			{
				HidePrintLayoutRowsBasedOn_RowHighlightState(e.PrintLayout);
			} 

			if (ContainsVisibleRows(e.PrintLayout) == false)
			{
				UserMessage message = new UserMessage(0, String.Empty, ProgramModule.CoreDataAdaptors,
					DACoreUIMessages.Error_NoRowsToPrint);
				MSDAApplicationException exception = new MSDAApplicationException(message);
				throw exception;
			}

			//change our rows to fts the pring document a bit better
			ChangePrintLayoutRowAppearance(e.PrintLayout);

			//if we're supposed to fit our print out to the page, we need to set the property
			if (m_psetReportOptions.FitToOnePageWide == true)
			{
				e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;
			}

			e.DefaultLogicalPageLayoutInfo.ColumnClipMode = ColumnClipMode.Hide;
			e.PrintLayout.BorderStyle= UIElementBorderStyle.None;
			e.DefaultLogicalPageLayoutInfo.PageHeader = m_psetReportCommand.TableTitle;
			e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = 40;
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14;
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Center;
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextTrimming = TextTrimming.EllipsisWord;

			//if page footers are disabled
			if (this.m_psetReportOptions.FooterOption == ReportFooterOptions.DisablePageFooters)
			{
				return;
			}

			e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 40;
			e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Center;

			//if our option is built in app text
			if (m_psetReportOptions.FooterOption == ReportFooterOptions.AutoFooter)
			{
				e.DefaultLogicalPageLayoutInfo.PageFooter = Properties.Resources.String_DefaultFooterText;
			}
			//if our option is our predefined footers
			else if ((m_psetReportOptions.FooterOption == ReportFooterOptions.CustomFooter))
			{
				//get the whole string
				string concatFooter = m_psetReportOptions.CustomFooterText_Left + '\t' 
					+ m_psetReportOptions.CustomFooterText_Center + '\t' 
					+ m_psetReportOptions.CustomFooterText_Right;

				//assuming we have data
				if ( (concatFooter != null) && (concatFooter.Length > 0 ) )
				{
					e.DefaultLogicalPageLayoutInfo.PageFooter = concatFooter;
				}
			}
		}

		private void ChangePrintLayoutRowAppearance(UltraGridLayout ultraGridLayout)
		{
			Infragistics.Win.Appearance theSelectedRowAppearance = null;

			bool foundHighlighted = false;
			bool foundNonHighlighted = false;

			foreach (UltraGridBand theBand in ultraGridLayout.Bands)
			{
				foreach (UltraGridRow theRow in theBand.GetRowEnumerator(GridRowType.DataRow))
				{
					//if we dont have our selected row object created, do it now
					if (theSelectedRowAppearance == null)
					{
						theSelectedRowAppearance = theRow.Appearance.Clone() as Infragistics.Win.Appearance;
						theSelectedRowAppearance.BackColor = Color.White;
						theSelectedRowAppearance.ForeColor = Color.Black;
					}

					//change our colors based on the row we're on in our print layout
					UltraGridRow rowFromPrintLayout = m_TableGrid.GetRowFromPrintRow(theRow);

                    //if this row is selected
                    if (rowFromPrintLayout.Selected == true)
                    {
						//if its not hidden, we found one
                        if (rowFromPrintLayout.Hidden == false)
                        {
							foundHighlighted = true;
						}

						theRow.Appearance = theSelectedRowAppearance;
					}
                    else if (rowFromPrintLayout.Selected == false && rowFromPrintLayout.Hidden == false)
                    {
						foundNonHighlighted = true;
					}
				}
			}

			//if we found highlighted, make it clear
			if (foundHighlighted == true)
			{
				if (foundNonHighlighted == true)
				{
					theSelectedRowAppearance.FontData.Bold = DefaultableBoolean.True;
				}
			}
		}

		private void OnInitializePrintToFile(object sender, CancelablePrintEventArgs e)
		{
			e.DefaultLogicalPageLayoutInfo.FitWidthToPages = 1;
			e.DefaultLogicalPageLayoutInfo.PageHeader = "Table Window Report";
			e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = 40;
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14;
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.ForeColor = Color.DarkMagenta;
			e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Center;
			e.DefaultLogicalPageLayoutInfo.PageHeaderBorderStyle = UIElementBorderStyle.Solid;
			e.DefaultLogicalPageLayoutInfo.PageFooter = "Page <#>.";
			e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 40;
			e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Right;
			e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.FontData.Italic = DefaultableBoolean.True ;
			e.DefaultLogicalPageLayoutInfo.PageFooterBorderStyle = UIElementBorderStyle.Solid;

			e.PrintDocument.DocumentName = "Table Window Report";
			e.PrintDocument.PrinterSettings.PrintToFile = true;
			e.PrintDocument.PrinterSettings.PrintFileName = System.IO.Path.GetTempFileName();
			MessageBox.Show( String.Format( CultureInfo.CurrentUICulture, Properties.Resources.CoreDATable_TempSysFile, e.PrintDocument.PrinterSettings.PrintFileName ), String.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0 );
		}

		#endregion Print Logic

		#region Export Logic

		#region Export
		void IUITableDisplay.Export(IPSetReportCommand psetReportCommand)
		{
			VExportTable(psetReportCommand);
		}

		protected virtual void VExportTable(IPSetReportCommand psetReportCommand)
		{
			//wrap our calls in a try/catch
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );

				//clear our local copy of our report options
				m_psetReportOptions = null;

				//save off our local copy of our report settings
				m_psetReportCommand = psetReportCommand;

				//null check our object passed in
				if (null == psetReportCommand)
				{
					throw new ArgumentNullException("IPSetReportCommand");
				}

				if (m_psetReportCommand.DestinationPath == null)
				{
					throw new ArgumentNullException("Destination path is not defined");
				}

				if (m_psetReportCommand.DestinationPath.Length == 0)
				{
					throw new ArgumentException( Properties.Resources.CoreDATable_DestPathIsEmpty );
				}

				if (m_psetReportCommand.ResultsToInclude == ContentToInclude.SELECTED_ROWS)
				{
					if (m_TableGrid.Selected.Rows.Count == 0)
					{
						UserMessage message = new UserMessage(0, String.Empty, ProgramModule.CoreDataAdaptors,
							DACoreUIMessages.Error_NoRowsToExport);
						MSDAApplicationException exception = new MSDAApplicationException(message);
						throw exception;
					}
				}

				//create our file handle
				FileInfo fileInfo = this.CreateOrTruncateAndTestOurDestinationFile();

				//if were supposed to be saving our file to text or xml
				if (m_psetReportCommand.SelectedDestination == ReportDestination.TextFile || m_psetReportCommand.SelectedDestination == ReportDestination.XmlFile)
				{
					string outputString = string.Empty;

					//if we're saving to a text file
					if (m_psetReportCommand.SelectedDestination == ReportDestination.TextFile)
					{
						// Text export always passes onlyHighlightedRows as true, so with
						// selected-rows mode and no selection it would still take the highlighted
						// path; the earlier check rejects an empty selection first.
						outputString = VWriteTableToString_Text(m_psetReportCommand.TableTitle, m_psetReportCommand.ResultsToInclude == ContentToInclude.SELECTED_ROWS ? true : false, true, m_psetReportCommand.Delimiter, m_psetReportCommand.SelectedContents == ReportContents.IDSpecific ? true : false, (int)m_psetReportCommand.DataItemID);
					}
					//if we're saving to an XML file
					else
					{
						outputString = VWriteTableToString_XML(m_psetReportCommand.TableTitle, m_psetReportCommand.ResultsToInclude == ContentToInclude.SELECTED_ROWS ? true : false, m_psetReportCommand.SelectedContents == ReportContents.IDSpecific ? true : false, (int)m_psetReportCommand.DataItemID);
					}

					StreamWriter writer = null;
					try
					{
						//open our file
						using (FileStream fileHandle = fileInfo.Open(FileMode.Create, FileAccess.ReadWrite))
						{
							//create a stream writer
							writer = new StreamWriter(fileHandle, Encoding.UTF8);

							//write our string data
							writer.Write(outputString.ToString());
							writer.Flush();
						}//this will kill our file stream
					}
					catch(Exception)
					{
						throw;
					}
					finally
					{
						// The using block has already closed the file stream, and Flush or Close
						// on a writer over a closed stream throws.
						if(writer != null && writer.BaseStream != null && writer.BaseStream.CanWrite)
						{
							writer.Flush();
							writer.Close();
						}
					}
				}
				//if we're supposed to be MS-Excel 2000
				else if (m_psetReportCommand.SelectedDestination == ReportDestination.Excel2000File)
				{
					try
					{
						Trace.WriteLineIf(ts.TraceInfo, Tm.Start );

						// The exporter and its container are created on first Excel export and
						// reused afterwards, so the BeginExport handler is attached only once.
						if (m_gridExcelExporter == null)
						{
							components = new System.ComponentModel.Container();
							m_gridExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(components);
							m_gridExcelExporter.BeginExport += new BeginExportEventHandler(OnBeginExport);
						}

						m_gridExcelExporter.Export(m_TableGrid, m_psetReportCommand.DestinationPath);
					}
					catch (Exception ex)
					{
						Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
						throw;
					}
				}
				else
				{
					throw new ArgumentException( String.Format( CultureInfo.CurrentUICulture, Properties.Resources.CoreDATable_InvalidRptDest, m_psetReportCommand.SelectedDestination.ToString() ) );
				}
			}
			catch(Exception)
			{
				throw;
			}
		}
		#endregion Export

		#region isFilterApplied
		bool IUITableDisplay.IsFilterApplied(int level)
		{
			bool filterApplied = false;
			try
			{ 
				UltraGridBand band = m_TableGrid.DisplayLayout.Bands[level];
				if (band != null)
				{
					foreach (ColumnFilter theFilter in band.ColumnFilters)
					{
						if (theFilter.FilterConditions.Count > 0)
						{
							filterApplied = true;
							break;
						}
					}
				}
			}
			catch
			{
				throw;
			}

			return filterApplied;
		}
		#endregion isFilterApplied

		#region ClearAllFilters
		void IUITableDisplay.ClearAllFilters(int level)
		{
			try
			{
				UltraGridBand band = m_TableGrid.DisplayLayout.Bands[level];
				if (band != null)
				{
					band.ColumnFilters.ClearAllFilters();
				}
			}
			catch
                {
			    throw;
			}
            finally
            {
				((Control)m_TableGrid).ResumeLayout();
            }
		}
		#endregion ClearAllFilters

		private void OnBeginExport(object sender, BeginExportEventArgs e)
		{
            if (m_psetReportCommand.ResultsToInclude == ContentToInclude.SELECTED_ROWS)
            {
				HidePrintLayoutRowsBasedOn_RowHighlightState(e.Layout);
            }
 
  			if (m_psetReportCommand.SelectedContents == ReportContents.IDSpecific) 
			{
				HidePrintLayoutRowsBasedOn_Id(e.Layout, (int)m_psetReportCommand.DataItemID);
			}
		}

		private void OnRowExported(object sender, RowExportedEventArgs e)
		{
			UltraGridRow rowFromPrintLayout = m_TableGrid.GetRowFromPrintRow(e.GridRow);

			//find out if this row was highlighted
			if (rowFromPrintLayout.Selected == true)
			{ 
				e.CurrentWorksheet.Rows[e.CurrentRowIndex].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				e.CurrentWorksheet.Rows[e.CurrentRowIndex].CellFormat.Font.Italic = ExcelDefaultableBoolean.True;
				e.CurrentWorksheet.Rows[e.CurrentRowIndex].CellFormat.Font.UnderlineStyle = FontUnderlineStyle.Single;
				e.CurrentWorksheet.Rows[e.CurrentRowIndex].CellFormat.Font.Color = System.Drawing.Color.Black;
				e.CurrentWorksheet.Rows[e.CurrentRowIndex].Cells[1].CellFormat.Font.Color = System.Drawing.Color.Green;
				e.CurrentWorksheet.Rows[e.CurrentRowIndex].Cells[2].CellFormat.Font.Color = System.Drawing.Color.Green;
				e.CurrentWorksheet.Rows[e.CurrentRowIndex].Cells[3].CellFormat.Font.Color = System.Drawing.Color.Green;

			}
		}

		private void OnRowExporting(object sender, RowExportingEventArgs e)
		{

		}

		#region VRetreiveLimitedRowsForPrint

		protected virtual List<int> VRetreiveLimitedRowsForPrint(int maxRows)
		{
			return new List<int>();
		}

		#endregion VRetreiveLimitedRowsForPrint
		#region ChangePrintLayoutRowsBasedOn_RowIndex

		protected virtual void ChangePrintLayoutRowsBasedOn_RowIndex(UltraGridLayout layout, List<int> limitedRowIndices)
		{
			try
			{
				foreach (UltraGridRow theRow in layout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
				{
					//if our limited rows container contains a reference to our index values
					if (limitedRowIndices.Contains(theRow.Index) )
					{
						//make it visible in our print document
						theRow.Hidden = false;
					}
					//otherwise
					else
					{
						//collapse it
						theRow.Hidden = true;
					}
				}
			}
			catch(Exception)
			{
				throw;
			}
		}
		#endregion ChangePrintLayoutRowsBasedOn_RowIndex

		#region HidePrintLayoutRowsBasedOn_RowHighlightState

		protected virtual void HidePrintLayoutRowsBasedOn_RowHighlightState(UltraGridLayout layout)
		{
			try
			{
				//nothing to do without bands
				if (layout.Bands.Count == 0)
				{
					return;
				}
				
				//for single band grids
				if (layout.Bands.Count == 1)
                {
					foreach(UltraGridRow theRow in layout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
					{
						UltraGridRow outputRow = this.m_TableGrid.GetRowFromPrintRow(theRow);

						if (outputRow.Selected == false)
						{
							theRow.Hidden = true;
						}
					}
				}
                else if (m_TableGrid.Selected.Rows.Count == 0 )
                {
					foreach(UltraGridRow theRow in layout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
					{
						theRow.Hidden = true;
					}
				}
				else
				{
					// The band of the first selected row decides which level is filtered; selected
					// rows in other bands are treated as unselected.
					int enumeratorLevel = m_TableGrid.Selected.Rows[0].Band.Index;
				
					foreach(UltraGridRow theRow in layout.Bands[enumeratorLevel].GetRowEnumerator(GridRowType.DataRow))
					{
						UltraGridRow outputRow = this.m_TableGrid.GetRowFromPrintRow(theRow);

						if (outputRow.Selected == false)
						{
							theRow.Hidden = true;
						}
					}

					// Every band above the selection's band is hidden first, then each ancestor of
					// a still-visible selected row is shown again, so selected child rows keep
					// their parents in the output.
					for (int level = enumeratorLevel-1; level >= 0; level--)
					{
						foreach(UltraGridRow theRow in layout.Bands[level].GetRowEnumerator(GridRowType.DataRow))
						{
							theRow.Hidden = true;
						}
					}

					UltraGridRow theChildRow;
					foreach(UltraGridRow theRow in layout.Bands[enumeratorLevel].GetRowEnumerator(GridRowType.DataRow))
					{
						if (theRow.Hidden == false)
						{
							theChildRow = theRow.ParentRow;

							while(theChildRow != null)
							{
								theChildRow.Hidden = false;
								theChildRow = theChildRow.ParentRow;
							}
						}
					}
				}
			}
			catch(Exception)
			{
				throw;
			}
		}
		#endregion HidePrintLayoutRowsBasedOn_RowHighlightState

		#region HidePrintLayoutRowsBasedOn_Id

		protected virtual void HidePrintLayoutRowsBasedOn_Id(UltraGridLayout layout, int id)
		{
		}

		#endregion HidePrintLayoutRowsBasedOn_Id
		#region ExportRowContains_Id

		protected virtual bool ExportRowContains_Id(UltraGridRow row, int id)
		{
			return true;
		}
		#endregion ExportRowContains_Id

		#endregion Export Logic 

		#endregion Behavoir interface memebers
		private FileInfo CreateOrTruncateAndTestOurDestinationFile()
		{
			FileInfo fileInfo = null;
			FileStream fileHandle = null;
			try
			{
                try
                {
					fileInfo = new FileInfo(m_psetReportCommand.DestinationPath);
                }
                catch (Exception eeee)
                {
					UserMessage message = new UserMessage(0, String.Empty, ProgramModule.CoreDataAdaptors,
						DACoreUIMessages.Error_AccessingDestinationFile, m_psetReportCommand.DestinationPath, eeee.Message);
					// Failures are wrapped in a user message that carries the path and the
					// system's own message.
					MSDAApplicationException exception = new MSDAApplicationException(message, eeee);
					throw exception;
				}

                try
                {
					//make sure we can create the file
					if(Directory.Exists(m_psetReportCommand.DestinationPath) == false)
					{
						//create it just in case the directory doesnt exist
						string outputPath = string.Empty;
						outputPath = Path.GetDirectoryName(m_psetReportCommand.DestinationPath);
						Directory.CreateDirectory(outputPath);				
					}

					fileHandle = fileInfo.Open(FileMode.Create, FileAccess.ReadWrite);
                }
				catch(MSDAApplicationException)
				{
					throw;
				}
                catch (Exception ex)
                {
					UserMessage message = new UserMessage(0, String.Empty, ProgramModule.CoreDataAdaptors,
						DACoreUIMessages.Error_WritingDestinationFile, m_psetReportCommand.DestinationPath, ex.Message);
					MSDAApplicationException exception = new MSDAApplicationException(message, ex);
					throw exception;
				}
			}
            finally
            {
                if (fileHandle != null)
                {
					fileHandle.Flush();
			        fileHandle.Close();
				}
			}

			return fileInfo;
        }
		public virtual ParameterSet[] ParameterSets
		{
			get
			{
				return m_parameterSets;
			}
			set
			{
				m_parameterSets = value;
				if(null != value)
				{
					IPSetLineDefinitions lineDef = null;
					IPSetURLSettings urlSettings = null;
					// Stops at the first parameter set that matches either interface, so only one
					// of line definitions and URL settings is taken from any one array.
					foreach(ParameterSet param in value )
					{
						lineDef = param as IPSetLineDefinitions;
						if(null != lineDef)
						{
							m_TableTextDefinitions = lineDef;
							return;
						}

						urlSettings = param as IPSetURLSettings;
						if(null != urlSettings)
						{
							m_psetURLSettings = urlSettings;
							return;
						}
					}
				}
			}
		}
		#endregion implementation of IUITableDisplay

		#region AutoShowColumns
		bool IUITableDisplay.AutoShowColumns
		{
			get
			{
				return VAutoShowColumns;
			}
			set
			{
				VAutoShowColumns = value;
			}
		}

		protected virtual bool VAutoShowColumns
		{
			get
			{
				return m_AutoShowColumns;
			}
			set
			{
				m_AutoShowColumns = value;
			}
		}
		#endregion AutoShowColumns

		#region ShowCheckMarkStatusColumn
		bool IUITableDisplay.ShowCheckMarkStatusColumn
		{
			get
			{
				return VShowCheckMarkStatusColumn;
			}
			set
			{
				VShowCheckMarkStatusColumn = value;
			}
		}

		protected virtual bool VShowCheckMarkStatusColumn
		{
			get
			{
				return m_showCheckMarkStatusColumn;
			}
			set
			{
				m_showCheckMarkStatusColumn = value;
			}
		}
		#endregion ShowCheckMarkStatusColumn

		#region util stuff
		[MethodImpl(MethodImplOptions.Synchronized)]
		protected void EnableAllEvents(bool enable)
		{
			try
			{
				// The value is written only when it changes. The method is synchronized, but each
				// caller re-enables events in its finally, so nested calls switch events back on
				// as soon as the inner call returns.
				Infragistics.Win.UltraWinGrid.GridEventManager gridEventManger = m_TableGrid.EventManager; 
				if(gridEventManger.AllEventsEnabled != enable)
				{
					gridEventManger.AllEventsEnabled = enable;
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
		}

		protected DataRow FindDataRowFromKey(DataTable dataTable, int key)
		{
			try
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Start );
				object[] keyVals = new object[1];
				keyVals[0] = key;
				DataRow foundRow = dataTable.Rows.Find(keyVals);
				return foundRow;
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				return null;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
			}
		}

		protected Infragistics.Win.UltraWinGrid.UltraGridRow FindGridRowFromValue(string cellIndex, int cellValue)
		{
			//we now have the option to store previously found Infragistics grid rows, not the db key
			//look it up in the dictionary, and if we find it, return it.
			UltraGridRow foundUltraRow = null;
			// A cached row is returned only when it is not null. A failed search can store null
			// for a key, and that entry is then skipped here and never replaced, because the add
			// below runs only for keys not yet present.
			if (m_MaintainGridRowDictionary == true && m_GridRowDictionary.TryGetValue(cellValue, out foundUltraRow) )
			{
                if (foundUltraRow != null)
                {
					return foundUltraRow;
				}
            }

			//shortcut #1 - see if its at the end of the grid
			int count = this.m_TableGrid.Rows.Count;
			foundUltraRow = (count > 0) ? this.m_TableGrid.Rows[count - 1] : null;
			if( null != foundUltraRow)
			{
                // The cell value is unboxed as int, so a column of another type throws
                // InvalidCastException.
                if ((int) foundUltraRow.Cells[cellIndex].Value == cellValue)
                {
					//maintain our dictionary
					if (m_MaintainGridRowDictionary == true)
					{
						m_GridRowDictionary[cellValue] = foundUltraRow;
					}

					return foundUltraRow;
				}
            }
			
			//not the last one - search our grid for it
			foundUltraRow = this.m_TableGrid.Rows.OfType<UltraGridRow>().FirstOrDefault(r => (int)r.Cells[cellIndex].Value == cellValue);

			//add our value to our dictionary if it isnt already in there
			if (m_MaintainGridRowDictionary == true && m_GridRowDictionary.ContainsKey(cellValue) == false)
			{
				m_GridRowDictionary.Add(cellValue, foundUltraRow);
			}

			return foundUltraRow;
		}

		protected bool HasAnyData()
		{
			try
			{
				int noOfRows = this.m_TableGrid.Rows.Count;

                if (noOfRows > 0)
                {
					return true;
				}
                else
                {
					return false;
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}

			return false;
		}

		protected bool HasAnyHighlightedData()
		{
			try
			{
				int noOfHighlightedRows = this.m_TableGrid.Selected.Rows.Count;

                if (noOfHighlightedRows > 0)
                {
					return true;
				}
                else
                {
					return false;
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}

			return false;
		}

		protected void ChangeGridRowHighlight(UltraGridRow row, bool highlight, bool activate)
		{
			try
			{
				if (activate == true)
				{
					row.Activate();
				}

				row.Selected = highlight;
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
		}

		protected void SetAllColumnsToDefaultWidth()
		{
			try
			{
				foreach (UltraGridBand theBand in m_TableGrid.DisplayLayout.Bands)
				{
					foreach(UltraGridColumn theColumn in theBand.Columns)
					{
						theColumn.ResetWidth();
					}
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}
		}

		protected void ReapplyAutoFit()
		{
			// Setting the same auto-fit style again makes the grid refit columns after their
			// visibility changes.
			if(m_TableGrid.DisplayLayout.AutoFitStyle == Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns)
			{
				m_TableGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			}
		}

		protected void MakeColumnsVisible(int level, string[] columnNames)
		{
			try
			{
				//find the column with the specified name
				foreach(string theName in columnNames)
				{
					//be sure it doesnt equal null
					if(null != theName)
					{
						foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].Columns)
						{
							if (theColumn.Header.Caption == theName)
							{
								theColumn.Hidden = false;
								// This test of this against null is always true; the real
								// condition is the auto-size setting.
								if(null != this && ((IUITableDisplay)this).AutoSizeColumns == true)
								{
									theColumn.PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
								}
							}
						}
					}
				}
				ReapplyAutoFit();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}
		}

		protected void MakeAllColumnsVisible(int level)
		{
			try
			{
				foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].Columns)
				{
					//except the hidden columns
					if(!m_PermenentlyHiddenColumnNames.Contains(theColumn.Header.Caption))
					{
						theColumn.Hidden = false;
					}
				}
				ReapplyAutoFit();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}
		}

		protected void MakeColumnsInvisible(int level, string[] columnNames)
		{
			//wrap it all in a try/catch
			try
			{
				//keep count of how many columns are currently visible
				int numVisibleColumns = 0;

				foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].Columns)
				{
					//keep track of the visible columns
					if(!theColumn.Hidden)
					{
						numVisibleColumns++;
					}
				}

				//Find OUT how many columns we have to hide
				int numColumnsToBeHidden = 0;
				foreach(string theColumnName in columnNames)
				{
					if (theColumnName != null)
					{
						numColumnsToBeHidden++;
					}
                }

				//now iterate from here, hiding columns that need to be hidden
				bool invalidSequenceOccurred = false;
				if (numColumnsToBeHidden > 0)
				{
					foreach(string theColumnName in columnNames)
					{
						//null check!
						if (theColumnName != null)
						{
							foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].Columns)
							{
								//if its the column we're looking for and its not hidden already
								if (theColumn.Header.Caption == theColumnName && !theColumn.Hidden)
								{
									//decrement our count of visible columns
									if ((--numVisibleColumns) > 0)
									{
										theColumn.Hidden = true;
									}
									else
									{
										invalidSequenceOccurred = true;
										break;
									}
								}
							}
						}
					}

					//reapply our autofit style.
					ReapplyAutoFit();
				}

				//if the command wasnt successful
                if(invalidSequenceOccurred)
                {
					//yell at the user for trying to hide our last column
					UserMessage userMessage = new UserMessage(0, String.Empty, ProgramModule.CoreDataAdaptors,
						DACoreUIMessages.Error_CantRemoveLastColumn);
					// Thrown after the loop so the columns already hidden stay hidden, and the
					// user is told the last column cannot be removed.
					throw new MSDAApplicationException(userMessage);
				}
			}
			catch(MSDAApplicationException msdaException)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, msdaException.Message);
				throw;
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}
		}

		protected string[] GetVisibleColumns()
		{
			return GetVisibleColumns( 0);
		}

		protected string[] GetVisibleColumns(int level)
		{
			try
			{
				List<string> columnNames = new List<string>();

				int numCols = m_TableGrid.DisplayLayout.Bands[level].Columns.Count;
				for(int i = 0; i < numCols; i++)
				{
					foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].Columns)
					{
						if(theColumn.Header.VisiblePosition == i)
						{
							if(!theColumn.Hidden)
							{
								columnNames.Add(theColumn.Key);
								break;
							}
						}
					}
				}

				return columnNames.ToArray();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				return null;

			}
		}

		protected SortedTableColumns[] GetSortedColumns()
		{
			return GetSortedColumns( 0 );
		}

		protected SortedTableColumns[] GetSortedColumns(int level)
		{
			try
			{
				List<SortedTableColumns> sortedColumns = new List<SortedTableColumns>();
				foreach (UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].SortedColumns)
				{
					SortedTableColumns item;
					item.columnName = theColumn.Key;
					item.ascending = (theColumn.SortIndicator == Infragistics.Win.UltraWinGrid.SortIndicator.Ascending);

					sortedColumns.Add(item);
				}

				return sortedColumns.ToArray();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				return null;
			}
		}

		protected string[] GetVisibleGridHeaders(int level)
		{
			try
			{
				List<string> columnNames = new List<string>();

				foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].Columns)
				{
					if(!theColumn.Hidden)
					{
						columnNames.Add(theColumn.Header.Caption);
					}
				}

				return columnNames.ToArray();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				return null;

			}
		}

		protected string[] GetHiddenGridHeaders(int level)
		{
			try
			{
				List<string> columnNames = new List<string>();

				foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].Columns)
				{
					if(theColumn.Hidden && !m_PermenentlyHiddenColumnNames.Contains(theColumn.Header.Caption) )
					{
						columnNames.Add(theColumn.Header.Caption);
					}
				}

				return columnNames.ToArray();
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				return null;

			}
		}

		protected void UnsortAllOurColumns(int level, SortedTableColumns primarySortedTableColumn)
		{
			try
			{
				UltraGridColumn primaryCol = null;
				foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].Columns)
				{
					theColumn.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.None;
					// All sort indicators are cleared, then only the primary sort column is sorted
					// again, in its stored direction.
					if (theColumn.Key == primarySortedTableColumn.columnName )
					{
						primaryCol = theColumn;
					}
				}
				if (null != primaryCol )
				{
					if (primarySortedTableColumn.ascending == true)
					{
						primaryCol.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;
					}
					else
					{
						primaryCol.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Descending;
					}
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}
		}

		protected void SortOurColumnAscending(int level, string columnName )
		{
			try
			{
				if (null != columnName  && columnName.Length > 0)
				{
					foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].Columns)
					{
						if (theColumn.Header.Caption == columnName )
						{
							theColumn.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;
						}
						else
						{
							theColumn.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.None;
						}
					}
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}
		 }

		protected void SortOurColumnDescending(int level, string columnName) 
		{
			try
			{
				if (null != columnName  && columnName.Length > 0)
				{
					foreach(UltraGridColumn theColumn in m_TableGrid.DisplayLayout.Bands[level].Columns)
					{
						if (theColumn.Header.Caption == columnName )
						{
							theColumn.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Descending;
						}
						else
						{
							theColumn.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.None;
						}
					}
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}
		}

		protected void SetScrollTipFields()
		{
			try
			{
				foreach(UltraGridBand theBand in m_TableGrid.DisplayLayout.Bands)
				{
					//Using the first sorted key we can find
					//Find the first un-hidden column
					string newField = String.Empty;
					SortedTableColumns[] sortedTableColumns = GetSortedColumns(theBand.Index);
					if (sortedTableColumns.Length > 0)
					{
						// Sort columns are returned by key but looked up here by that key, while
						// other methods match captions; the two must stay equal for lookup to
						// work.
						UltraGridColumn firstSortedField = theBand.Columns[sortedTableColumns[0].columnName];
						// The first sort column becomes the scroll tip only when it is visible and
						// not boolean. Otherwise the first visible non-boolean column is used, and
						// failing that, the first visible column.
						if (false == firstSortedField.Hidden && typeof(bool) != firstSortedField.DataType)
						{
							newField = sortedTableColumns[0].columnName;
						}
					}
					if (newField.Length <= 0)
					{
						//Using the first visible key we can find
						//get columns in visible order
						string[] columnNames = GetVisibleColumns(theBand.Index);
						if (columnNames.Length > 0)
						{
							foreach (string theColumnName in columnNames)
							{
								if (typeof(bool) != theBand.Columns[theColumnName].DataType )
								{
									newField = theColumnName;
									break;
								}
							}
							if (newField.Length <= 0)
							{
								newField = columnNames[0];
							}
						}
					}
					if (newField.Length > 0 )
					{
						theBand.ScrollTipField = newField;
					}
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
			}
		}

		protected void LoadFromXml(MemoryStream newLayout)
		{
			try
			{
				//only call it if its necessary
				if(null != newLayout && newLayout.Length > 0)
				{
					//create a copy of our current layout
					MemoryStream currentLayoutMemoryStream = new MemoryStream();
					m_TableGrid.DisplayLayout.SaveAsXml(currentLayoutMemoryStream, (PropertyCategories)(-1));
					//create strings from our memory streams so we can compare them
					string currentLayoutString = Agilent.MassSpectrometry.DataAnalysis.CoreUtilities.StreamToString( currentLayoutMemoryStream );
					string newLayoutString = Agilent.MassSpectrometry.DataAnalysis.CoreUtilities.StreamToString( newLayout );

					// The layout is reloaded only when the saved XML differs from the current one,
					// by length or by case-insensitive text; an identical layout is skipped so the
					// grid is not rebuilt for nothing.
					if(currentLayoutMemoryStream.Length != newLayout.Length//if our streams are different lengths
						|| !newLayoutString.Equals(currentLayoutString, StringComparison.InvariantCultureIgnoreCase))//or if our strings are different
					{
						//reset the stream position
						newLayout.Position = 0;
						//load in our new layout
						m_TableGrid.DisplayLayout.LoadFromXml(newLayout);
					}
					//otherwise ignore the output
				}

				//Be sure our hidden columns stay hidden!
				foreach (UltraGridBand theBand in m_TableGrid.DisplayLayout.Bands)
				{
					foreach (string theColumn in m_PermenentlyHiddenColumnNames)
					{
						//if our grid contains one of our hidden columns, and its not hidden, set it hidden now
						if (theBand.Columns.Exists(theColumn) && !theBand.Columns[theColumn].Hidden)
						{
							theBand.Columns[theColumn].Hidden = true;
						}
					}
				}
				ReapplyAutoFit();
			}
			catch(System.Xml.XmlException xmlException)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, xmlException.Message);
			}
	
			catch(Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
				throw;
			}
		}

		protected virtual UIDisplayTableContextMenuEventArgs BuildTableContextMenuEventArgs(MouseEventArgs e, List<string> neverShownHeaders, IDataItem dataItem, int[] peakNums, IResultAttributeDefinitions resultAttributeDefintions)
		{
			//attempt to gleen our context menu scope from the mouse event
			//start by creating our mouse positon
			Point mousePos = new Point(e.X, e.Y);

			//ask the grid to return an element out for us out of this point
			UIElement element = m_TableGrid.DisplayLayout.UIElement.ElementFromPoint(mousePos);

			//create our uielement reference
			UIElement theHeaderElement = null;
			if (element != null)
			{
				//generate our uie element from our "header" element
				theHeaderElement = element.GetAncestor(typeof(HeaderUIElement));

				//if this uielement is a header element
				if (theHeaderElement != null)
				{
					//get our header object
					HeaderUIElement headerUIElement = theHeaderElement as HeaderUIElement;

					//grab the grid level we clicked in
					int theGridLevel = headerUIElement.Header.Band.Index;

					//if our ResultAttributeDefinitions value is null (indicating the caller didnt supply a value), grab one,
					if (null == resultAttributeDefintions)
					{
						resultAttributeDefintions = this.FindResultAttributDefintionsFromFirstColumnTag(theGridLevel);
					}

					//return the built event args object built from this specification
					return new UIDisplayTableContextMenuEventArgs(ContextMenuLocation.ColumnHeader, dataItem, peakNums, theGridLevel, GetHiddenGridHeaders(theGridLevel), GetVisibleGridHeaders(theGridLevel), headerUIElement.Header.Caption, resultAttributeDefintions);
				}
			}

			//if at this point we werent able to find the appropriate element, look for a cell element that we right-clicked on
            if (element != null)
            {
				//generate our uie element from our "cell" element
				UIElement  theContentElement =  element.GetAncestor(typeof( CellUIElement));

				//if this uielement is a cell element
				if (theContentElement != null)
				{
					//get our cell object
					CellUIElement cellUIElement = theContentElement as CellUIElement;

					//grab the grid level we clicked in
					int theGridLevel = cellUIElement.Row.Band.Index;

					//if our ResultAttributeDefinitions value is null (indicating the caller didnt supply a value), grab one,
					if (null == resultAttributeDefintions)
					{
						resultAttributeDefintions = this.FindResultAttributDefintionsFromFirstColumnTag(theGridLevel);
					}

					//return the built event args object built from this specification
					return new UIDisplayTableContextMenuEventArgs(ContextMenuLocation.Cell, dataItem, peakNums, theGridLevel, GetHiddenGridHeaders(theGridLevel), GetVisibleGridHeaders(theGridLevel), cellUIElement.Column.Header.Caption, resultAttributeDefintions);
				}
			}

			//if we've made it down here, we didnt click anywhere useful - just return level 0
			int lev = 0;

			//if our ResultAttributeDefinitions value is null (indicating the caller didnt supply a value), grab one,
			if (null == resultAttributeDefintions)
			{
				resultAttributeDefintions = this.FindResultAttributDefintionsFromFirstColumnTag(lev);
			}
			
			// A click outside any header or cell reports band 0 with no column name.
			return new UIDisplayTableContextMenuEventArgs(ContextMenuLocation.Cell, dataItem, peakNums, lev, GetHiddenGridHeaders(lev), GetVisibleGridHeaders(lev), null , resultAttributeDefintions);
		}
		#endregion util stuff

		private IResultAttributeDefinitions FindResultAttributDefintionsFromFirstColumnTag(int level)
		{
			//grab our band
			UltraGridBand band = m_TableGrid.DisplayLayout.Bands[level];

			//find our first column
			UltraGridColumn firstColumn = band.Columns[0];

			CoreDATable.CoreColumnTag coreColumnTag = firstColumn.Tag as CoreDATable.CoreColumnTag;

			if (coreColumnTag != null)
			{
				return coreColumnTag.ResultAttributeDefinitions;
			}
				
			return null;
		}

		public class CoreColumnTag
		{
			public string ColumnName_InvariantCulture { get; set; }
			public IResultAttributeDefinitions ResultAttributeDefinitions { get; set; }

		}

	}
}
