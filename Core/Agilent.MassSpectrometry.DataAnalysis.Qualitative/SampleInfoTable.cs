/*
 * Shows sample information for a set of sample data items in a two-level grid. The parent band
 * lists file names, and the child band holds each file's sample-info rows. LoadNewDataInTable,
 * ClearDataFromTable and VDeleteItem only edit a private item list and set a dirty flag. The grid
 * is rebuilt later, when VResume calls ProcessDataIntoTable. That method saves the current layout,
 * builds a DataSet with a Filenames table keyed by ID and a Table1 merged from each file's sample
 * data and device parameters, relates them through FileID, binds the result, restores the layout
 * and hides reserved rows. The ID and FileID columns let selection, printing and export map grid
 * rows back to file ids.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MSAcquisition.SampleInfoRW;

#endregion

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class SampleInfoTable : NestedBoundTable
	{
        /// <summary>
        /// Set whenever the item list changes. ProcessDataIntoTable returns at once while this is
        /// false and resets it only at the end of a rebuild, so a rebuild that throws leaves it set
        /// and the next resume tries again.
        /// </summary>
        private bool m_listChanged = false;
        /// <summary>
        /// Items currently shown in the grid. The Filenames table gets one row per entry, in this
        /// order.
        /// </summary>
        private List<IDataItem> m_dataItemList = new List<IDataItem>();
        protected TraceSwitch ts = new TraceSwitch("SampleInfoTable", "Debugging");


        public SampleInfoTable()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Registered with the base class as permanently hidden: they hold keys and
                // internal values used for the relation, row hiding and id lookups.
                m_PermenentlyHiddenColumnNames.Add(QualTableStrings.InternalName.GetEnumString());
                m_PermenentlyHiddenColumnNames.Add(QualTableStrings.DataValue.GetEnumString());
                m_PermenentlyHiddenColumnNames.Add(QualTableStrings.ID.GetEnumString());
                m_PermenentlyHiddenColumnNames.Add(QualTableStrings.FileID.GetEnumString());
                m_PermenentlyHiddenColumnNames.Add(QualTableStrings.MapByID.GetEnumString());
                m_PermenentlyHiddenColumnNames.Add(QualTableStrings.MapByID2.GetEnumString());


                // Default sort is file name first, then display name within each file, both
                // ascending.
                m_PrimarySortColumn.columnName = QualTableStrings.FileName.GetEnumString();
                m_PrimarySortColumn.ascending = true;
                m_DefaultSortColumnKeys.Add(m_PrimarySortColumn);

                SortedTableColumns DefaultSortRow2 = new SortedTableColumns();
                DefaultSortRow2.columnName = QualTableStrings.ColDisplayName.GetEnumString();
                DefaultSortRow2.ascending = true;
                m_DefaultSortColumnKeys.Add(DefaultSortRow2);
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

		/// <summary>
		/// Returns the distinct file ids of the selected rows. A parent-band row supplies its ID
		/// and a child-band row its FileID, so selecting a file and one of its child rows yields a
		/// single id. Rows of deeper bands or with id 0 are skipped, and the result is empty when
		/// there is no grid or no selection.
		/// </summary>
		public int[] HighlightedFileIds
		{
			get
			{
				List<int> ids = new List<int>();
				if (m_TableGrid != null && m_TableGrid.Selected.Rows.Count > 0)
				{
					foreach (UltraGridRow gridRow in m_TableGrid.Selected.Rows)
					{
						int fileId = 0;
						if (gridRow.Band.Index == 0)
						{
							fileId = (int)gridRow.Cells[QualTableStrings.ID.GetEnumString()].Value;
						}
						else if (gridRow.Band.Index == 1)
						{
							fileId = (int)gridRow.Cells[QualTableStrings.FileID.GetEnumString()].Value;
						}

						if (fileId != 0 && !ids.Contains(fileId))
						{
							ids.Add(fileId);
						}
					}
				}
				return ids.ToArray();
			}
		}

		/// <summary>
		/// Only records the change in the item list; the grid is rebuilt later by
		/// ProcessDataIntoTable. The base call runs before the type check, so a non-sample item
		/// reaches the base class before the ArgumentException is thrown.
		/// </summary>
		protected override void LoadNewDataInTable(IDataItem dataItem, DataAction dataAction)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                base.LoadNewDataInTable(dataItem, dataAction);

                if (dataItem.ItemType != ItemType.Sample)
                {
                    throw new ArgumentException(dataItem.ItemType.ToString());
                }

                switch (dataAction)
                {
                    case DataAction.Add:
                        m_dataItemList.Add(dataItem);
                        m_listChanged = true;
                        break;

                    case DataAction.Remove:
                        // Removing an item that is not in the list returns false and leaves the
                        // flag alone, so no rebuild is triggered.
                        if (m_dataItemList.Remove(dataItem))
                        {
                            m_listChanged = true;
                        }
                        break;
                    case DataAction.Exhibit:
                        // The item's Exhibit preference decides the direction: showing adds it
                        // only if absent, hiding removes it, and the flag changes only when the
                        // list actually does.
                        if (dataItem.DisplayPreferences.Exhibit)
                        {
                            if (!m_dataItemList.Contains(dataItem))
                            {
                                m_dataItemList.Add(dataItem);
                                m_listChanged = true;
                            }
                        }
                        else
                        {
                            if (m_dataItemList.Remove(dataItem))
                            {
                                m_listChanged = true;
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }

        /// <summary>
        /// Rebuilds the whole DataSet from the item list each time it is called, so it is a no-op
        /// unless something changed since the last successful rebuild.
        /// </summary>
        private void ProcessDataIntoTable()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (!m_listChanged)
                {
                    return;
                }

                // The layout is captured before the data source is replaced so LoadFromXml can
                // reapply it after binding. If the grid currently has no data, the layout saved on
                // an earlier pass, if any, is reused.
                if (VHasData())
                {
                    MemoryStream stream = new MemoryStream();
                    this.m_TableGrid.DisplayLayout.SaveAsXml(stream, PropertyCategories.All);
                    m_LastLayout = stream;
                }

                // ClearDataFromTable sets the flag to true again, so in this branch it is not
                // reset.
                if (m_dataItemList.Count == 0)
                {
                    ClearDataFromTable();
                }
                else
                {
                    // Filenames becomes the parent band, with one row per item keyed by
                    // DataSourceID and its description as the file name. Table1 starts with no
                    // columns and takes its schema from the first sample table merged into it.
                    DataSet fileIds = new DataSet();
                    fileIds.Locale = CultureInfo.CurrentUICulture;
                    try
                    {
                        fileIds.Tables.Add("Filenames");
                        DataColumn column = new DataColumn("ID", typeof(int));
                        fileIds.Tables["Filenames"].Columns.Add(column);
                        fileIds.Tables["Filenames"].PrimaryKey = new DataColumn[]{column};
                        String columnName = QualTableStrings.FileName.GetEnumString();
                        column = new DataColumn(columnName, typeof(string));
                        fileIds.Tables["Filenames"].Columns.Add(column);
                        foreach (IDataItem d in m_dataItemList)
                        {
                            // The ID column is the primary key, so two items with the same
                            // DataSourceID make this Add throw.
                            fileIds.Tables["Filenames"].Rows.Add(d.DataSourceID, d.DisplayPreferences.Description);
                        }
                        fileIds.Tables.Add("Table1");
                    }
                    catch
                    {
                        throw;
                    }

                    // General read failures are collected per file and reported once after the
                    // loop, with the last one as the inner exception, so one unreadable file does
                    // not stop the others. An MSDAApplicationException is shown immediately
                    // instead.
                    StringBuilder errorBuffer = new StringBuilder();
                    Exception lastException = null;
                    foreach (IDataItem dataItem in m_dataItemList)
                    {
                        try
                        {
                            // A missing analysis or data access object throws out of the loop
                            // rather than being collected, which ends the whole rebuild.
                            IAnalysis analysis = dataItem.DataObj as IAnalysis;
                            if (analysis == null)
                            {
                                throw new ArgumentNullException("Can not access Analysis object.");
                            }

                            IDataAccess dataAccess = analysis.DataAccess;
                            if (dataAccess == null)
                            {
                               throw new ArgumentNullException("Can not access DataAccess object");
                            }

                            DataSet sampleInfo = null;
                            try
                            {
                                sampleInfo = ((ISample)dataAccess).GetSampleData(SampleCategory.InformationText);
                            }
                            catch (MSDAApplicationException err)
                            {
                                DisplayUserMessage.Show(err);
                            }
                            catch (Exception err)
                            {
                                errorBuffer.Append(Environment.NewLine);
                                errorBuffer.Append(string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", dataAccess.DataFileName, err.Message));
                                lastException = err;
                            }

                            if (sampleInfo != null)
                            {
                                // Device parameters are appended before the FileID column exists,
                                // so the loop below stamps the file id on those rows as well.
                                ReadDeviceConfigInfoXml(dataAccess.DataFileName, sampleInfo);

                                DataColumn fileIDColumn = new DataColumn("FileID", typeof(int));

                                sampleInfo.Tables["Table1"].Columns.Add(fileIDColumn);

                                foreach (DataRow row in sampleInfo.Tables["Table1"].Rows)
                                {
                                    row["FileID"] = dataItem.DataSourceID;
                                }

                                // The composite key keeps rows from different files apart during
                                // Merge. Setting it requires DisplayName to be unique among one
                                // file's rows, including the device parameter rows.
                                sampleInfo.Tables["Table1"].PrimaryKey = new DataColumn[] { sampleInfo.Tables["Table1"].Columns["FileID"], sampleInfo.Tables["Table1"].Columns["DisplayName"] };

                                m_EverHadData = true;
                                fileIds.Tables["Table1"].Merge(sampleInfo.Tables["Table1"]);
                            }

                        }
                        catch
                        {
                            throw;
                        }
                    }

                    // Builds one message listing every file that failed, each on its own line as
                    // "file: message".
                    if (errorBuffer.Length > 0)
                    {
                        UserMessage link = new UserMessage(0, string.Empty, ProgramModule.FormulaEditor, QualUIMessages.ErrorWhileReadingSampleInformation);
                        link.SetDetails(errorBuffer.ToString());
                        MSDAApplicationException merr = null;
                        if (lastException != null)
                        {
                            merr = new MSDAApplicationException(link, lastException);
                        }
                        else
                        {
                            merr = new MSDAApplicationException(link);
                        }
                        DisplayUserMessage.Show(merr);
                    }


                    try
                    {
                        // The relation is added only when at least one sample table was merged.
                        // Otherwise Table1 has no FileID column, and the grid shows only file
                        // names.
                        if (fileIds.Tables["Table1"].Columns.Count > 0)
                        {
                            DataRelation rel1 = new DataRelation("MapByID", fileIds.Tables["Filenames"].Columns["ID"], fileIds.Tables["Table1"].Columns["FileID"]);
                            fileIds.Relations.Add(rel1);
                        }
                        this.m_TableGrid.DataSource = fileIds;
                    }
                    catch
                    {
                        throw;
                    }

                    LoadFromXml(m_LastLayout);
                    Call_SetColumnHeaderCaptionAndTooltips();

                    // With a single file, its row is expanded so the details are visible without a
                    // click.
                    if (m_dataItemList.Count == 1)
                    {
                        UltraGridRow aRow = m_TableGrid.GetRow(ChildRow.First);
                        if (aRow != null)
                        {
                            aRow.Expanded = true;
                        }
                    }

                    if (VHasData())
                    {
                        HideSomeRows();
                    }

                    // Cleared only after binding, layout restore and row hiding all succeed.
                    m_listChanged = false;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Appends one row per device parameter to Table1, labelled "device: parameter" plus units
        /// in parentheses when present. For example, device "Pump", parameter "Flow" and units
        /// "mL/min" give "Pump: Flow (mL/min)". The five values fill the table's leading columns by
        /// position: the label twice, then the value twice after the file name.
        /// </summary>
        private void ReadDeviceConfigInfoXml(string datafile, DataSet ds){
            DeviceConfigInformation sampleInfo = new DeviceConfigInformation();
            sampleInfo.ReadDeviceConfig(datafile);
            // The fallback name is the last path segment: "dir" + separator + "Run1.d" gives
            // "Run1.d". A path with no separator gives LastIndexOf -1, so the whole string is
            // kept.
            string fileName = datafile.Substring(datafile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // When sample rows exist, their FileName is used so the device rows match the file's
            // other rows.
            if (ds.Tables["Table1"].Rows.Count > 0)
            {
                fileName = ds.Tables["Table1"].Rows[0]["FileName"] as string;
            }

            foreach (DeviceConfigInformation.DeviceRow dEntry in sampleInfo.Device.Rows)
            {
                string deviceID = dEntry.DeviceID;
                string deviceName = dEntry.DisplayName;
                DeviceConfigInformation.ParameterRow [] prams = dEntry.GetParameterRows();
                foreach (DeviceConfigInformation.ParameterRow pEntry in prams)
                {
                    string resourceID = pEntry.ResourceID;
                    string displayName = pEntry.DisplayName; 
                    string resourceName = pEntry.ResourceName; 
                    string value = pEntry.Value; 
                    string units = pEntry.Units;
                    string disNameStr = deviceName + ": " + displayName;
                    if (!String.IsNullOrEmpty(units))
                    {
                        disNameStr += " (" + units + ")";
                    }
                    
                    ds.Tables["Table1"].Rows.Add(new object[] { fileName, disNameStr, disNameStr, value, value });
                }

            }
        }

        /// <summary>
        /// Clears the base table and the item list, and marks the list changed so the next
        /// ProcessDataIntoTable call acts on it.
        /// </summary>
        protected override void ClearDataFromTable()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                base.ClearDataFromTable();
                m_dataItemList.Clear();
                m_listChanged = true;
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Deletion goes through the Remove path, so the grid reflects it only after the next
        /// VResume.
        /// </summary>
        protected override void VDeleteItem(IDataItem dataItem)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                LoadNewDataInTable(dataItem, DataAction.Remove);
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Pending list changes are turned into grid data before the base class resumes.
        /// </summary>
        protected override void VResume()
        {
            ProcessDataIntoTable();
            base.VResume();
        }

        /// <summary>
        /// Encapsulates the business rule concerning which rows should remain hidden from the user.
        /// </summary>
        private void HideSomeRows()
        {
            try
            {
                // Visits the first row and its following siblings only, not rows nested under
                // them.
                UltraGridRow row = m_TableGrid.GetRow(ChildRow.First);

                while (row != null)
                {
                    // hide certain rows
                    string internalName = string.Empty;
                    // A row without an InternalName cell, or with a null value, leaves the name
                    // empty and stays visible.
                    try
                    {
                        internalName = row.Cells[QualTableStrings.InternalName.GetEnumString()].Value.ToString();
                    }
                    catch
                    {
                    }
                    // Any row whose internal name contains the reserved marker is hidden from the
                    // user.
                    if (internalName.Contains(QualTableStrings.Reserved.GetEnumString()))
                    {
                        row.Hidden = true;
                    }

                    row = row.GetSibling(SiblingRow.Next);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }
		 /// <summary>
		 /// Hides every top-level print row whose ID differs from id, so only that file's section
		 /// is printed. Each print row is mapped back to its grid row to read the hidden ID cell.
		 /// </summary>
		 protected override void HidePrintLayoutRowsBasedOn_Id(UltraGridLayout layout, int id)
		 {
			 try
			 {
				 if (layout.Bands.Count != 0)
				 {
					 UltraGridRow tableGridRow;
					 int gridRowId;

					 foreach (UltraGridRow pRow in layout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
					 {
						 tableGridRow = m_TableGrid.GetRowFromPrintRow(pRow);
						 gridRowId = (int)tableGridRow.Cells[QualTableStrings.ID.GetEnumString()].Value;
						 if (gridRowId != id)
						 {
							 pRow.Hidden = true;
						 }
					 }
				 }
			 }
			 catch (Exception)
			 {
				 throw;
			 }
		 }
		 /// <summary>
		 /// Decides whether an export row belongs to file id. A parent row is matched by ID and a
		 /// child row by FileID, while rows of other bands compare 0 with id. For example, a child
		 /// row with FileID 3 and id 3 returns true.
		 /// </summary>
		 protected override bool ExportRowContains_Id(UltraGridRow gridRow, int id)
		 {
			 bool retVal = true;
			 try
			 {
				 int rowId = 0;
				 if (gridRow.Band.Index == 0)
				 {
					 rowId = (int)gridRow.Cells[QualTableStrings.ID.GetEnumString()].Value;
				 }
				 else if (gridRow.Band.Index == 1)
				 {
					 rowId = (int)gridRow.Cells[QualTableStrings.FileID.GetEnumString()].Value;
				 }

				 if (rowId == id)
				 {
					 retVal = true;
				 }
				 else
				 {
					 retVal = false;
				 }
			 }
			 catch (Exception)
			 {
			 }
			 return retVal;
		 }
	}
}
