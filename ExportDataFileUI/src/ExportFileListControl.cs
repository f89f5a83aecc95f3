using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using System.Collections;
using Agilent.MassSpectrometry.DataAnalysis.DataHandler;
using Agilent.MassSpectrometry.DataAnalysis.Datamodel;
using Agilent.MassSpectrometry.DataAnalysis.Definitions;
using Agilent.MassSpectrometry.DataAnalysis.ErrorHandling;
using System.Collections.Generic;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class ExportFileListControl : UserControl
    {

        #region CONSTANTS

        /// <summary>
        /// These keys are both the DataTable column names (as text) and the grid column indexes, so
        /// the order of Columns.Add in InitializeDataTable must follow these values.
        /// </summary>
        private const int COLUMNFILESELECT_KEY       = 0;
        private const int COLUMNFILENAME_KEY         = 1;
        private const int COLUMNOUTPUTFILENAME_KEY   = 2;
        private const int COLUMNTRANSSTATUSSTRING_KEY= 3;
        private const int COLUMNERROR_KEY            = 4;
        private const int COLUMNTRTIME_KEY           = 5;
        private const int COLUMNERRDETAILS_KEY       = 6;
        private const int COLUMNExportSTATUS_KEY     = 7;


        #endregion CONSTANTS

        #region EVENT DELEGATE

        public delegate void RowsSelectionChangeEventDelegate(object sender, EventArgs args);
        public event RowsSelectionChangeEventDelegate RowsSelectionChangeEvent;

        public delegate void Delegate_DataFilesRemovalByDeleteKeyPress(object sender, EventArgs args);
        public event Delegate_DataFilesRemovalByDeleteKeyPress DataFilesRemovalByDeleteKeyPressEvent;

      
        public delegate void ShowContextMenuEventDelegate(Object sender, EventArgs args);
        public event ShowContextMenuEventDelegate ShowContextMenuEvent;

        #endregion EVENT DELEGATE

        #region CLASS VARIABLES

        private bool m_Active;
        private string lastGoodCellValue = string.Empty;

        /* .NET table for containing the Input & Output file names */
        private DataTable m_DataTable = null;

        private ExportFileTypes m_FileType;

        private string m_FileExtention;


        #endregion CLASS VARIABLES

        #region CONSTRUCTOR

        /// <summary>
        /// Builds the table, binds it to the grid, then sets up the columns; the column setup needs
        /// the bound band, so InitializeDataTable must run first.
        /// </summary>
        public ExportFileListControl()
        {
            InitializeComponent();

            /* Initialize DataTable used for storing Data source information */
            InitializeDataTable();
            // The export starts as active, so cell edits and the viewer button work as soon as the
            // control is shown.
            FileType = ExportFileTypes.CEF_MH_WITH_LOCKMASS;
            Active = true;
            EnableEventHandlers();
            
            /* Make Some columns invisible */
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNERRDETAILS_KEY].Hidden = true;
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNTRTIME_KEY].Hidden = true;
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNExportSTATUS_KEY].Hidden = true;

            /* Make the first column a check box */
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNFILESELECT_KEY].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNFILESELECT_KEY].DefaultCellValue = DefaultableBoolean.True;
            // The file name column becomes a button only if the viewer executable exists when the
            // control is built; a click checks again before starting it.
            string execName = CoreUtilities.CurrentExecutablePath;
            string obroNexFilePath = CoreUtilities.CurrentExecutablePath + "ObroNex.exe";
            if (File.Exists(obroNexFilePath))
            {
                /* Make the file name column an Edit Button */
                m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNFILENAME_KEY].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.EditButton;
                m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNFILENAME_KEY].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnMouseEnter;
            }
            // Clicking these columns lets the user select and copy their text;
            // m_FileGrid_CellChange cancels any change to it.
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNFILENAME_KEY].CellClickAction = CellClickAction.EditAndSelectText;
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNTRANSSTATUSSTRING_KEY].CellClickAction = CellClickAction.EditAndSelectText;
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNERROR_KEY].CellClickAction = CellClickAction.EditAndSelectText;

            m_FileGrid.DisplayLayout.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.Solid;

            // Widths are fractions of the grid width at construction time, for example 703 / 25 =
            // 28 pixels for the tick box column.
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNFILESELECT_KEY].Width = m_FileGrid.Width / 25;
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNFILENAME_KEY].Width = m_FileGrid.Width / 2;
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNOUTPUTFILENAME_KEY].Width = m_FileGrid.Width / 5;
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNTRANSSTATUSSTRING_KEY].Width = m_FileGrid.Width / 7;
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNERROR_KEY].Width = m_FileGrid.Width / 3;

            /* Lock the first column */
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNFILESELECT_KEY].LockedWidth = true;
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNTRANSSTATUSSTRING_KEY].CellAppearance.TextHAlign = HAlign.Center;
            m_FileGrid.DisplayLayout.MaxColScrollRegions = 1;
            m_FileGrid.DisplayLayout.MaxRowScrollRegions = 1;

            /* Prevents Value Truncation */
            m_FileGrid.DisplayLayout.Bands[0].Columns[COLUMNERROR_KEY].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
        }

        #endregion CONSTRUCTOR

        #region UI EVENT HANDLERS

        /// <summary>
        /// Only the right button raises ShowContextMenuEvent, and the grid's client coordinates are
        /// turned into screen coordinates so the listener can show its menu there.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button.Equals(MouseButtons.Right))
            {
                ShowFileListContextMenuEventArguments args = new ShowFileListContextMenuEventArguments();
                Point point = new Point(e.X, e.Y);                
                Point screenArea = m_FileGrid.PointToScreen(point);
                args.location = screenArea;
                EventHelper.FireEventSynchronously(ShowContextMenuEvent, new object[] { this, args });
            }
        }

        /// <summary>
        /// Turns off the grid's own delete confirmation prompt, so the Delete key removes rows
        /// without asking.
        /// </summary>
        private void OnBeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            e.DisplayPromptMsg = false;
        }

        /// <summary>
        /// Starts the viewer with the clicked file path as its single argument; the quotes keep a
        /// path with spaces as one argument. Nothing happens while the list is inactive.
        /// </summary>
        private void OnCellButtonClick(object sender, CellEventArgs e)
        {
            /* Check thet if filelist is active, click event on the Button Edit will fire to Open
             * Single file in ObroNex
            */
            if (Active)
            {
                string execName = CoreUtilities.CurrentExecutablePath;
                string obroNexFilePath = CoreUtilities.CurrentExecutablePath + "ObroNex.exe";
                if (File.Exists(obroNexFilePath))
                {
                    ProcessStartInfo start = new ProcessStartInfo();
                    start.WorkingDirectory = execName;
                    start.FileName = obroNexFilePath;
                    start.Arguments = "\"" + e.Cell.Text + "\"";
                    Process.Start(start);
                }
            }
        }

        /* This method fires whenever a row in the DataFile list is Deleted by pressing the Delete key */
        private void OnAfterRowsDeleted(object sender, EventArgs e)
        {
            EventHelper.FireEventSynchronously(DataFilesRemovalByDeleteKeyPressEvent, new object[] { this, EventArgs.Empty });
        }

        /// <summary>
        /// Listeners get AnyRowSelected true when at least one row is selected, plus the export details of
        /// every selected row.
        /// </summary>
        private void OnRowSelectionChange(object sender, AfterSelectChangeEventArgs e)
        {
            // event to generate the DataFiles Selection event.
            RowSelectionChangeEventArguments rowSelectionChangeEventArg = new RowSelectionChangeEventArguments();
            if (m_FileGrid.Selected.Rows.Count == 0)
            {
                rowSelectionChangeEventArg.AnyRowSelected = false;
            }
            else if (m_FileGrid.Selected.Rows.Count > 0)
            {
                rowSelectionChangeEventArg.AnyRowSelected = true;

            }
            rowSelectionChangeEventArg.ExportStatusDetails = FillExportStatusDetails();
            
            EventHelper.FireEventSynchronously(RowsSelectionChangeEvent, new object[] { this, rowSelectionChangeEventArg });
        }

        #endregion UI EVENT HANDLERS

        #region PUBLIC INTERFACE

        /* This function perform the following Operation 
         * sets the CheckBox status to all the rows to specified value, called from Main form 
         * if checkState = true means the check boxes in Selected rows are checked 
         */
        public void SetCheckedState(bool checkState, bool selectedFiles)
        {
            string strFileName;
            DataRow myFoundRow;
            int foundRowIndex;
            if (!selectedFiles)
            {
                if (m_FileGrid.Rows.Count > 0)
                {
                    /* For all the rows in the Grid */
                    foreach (UltraGridRow uiRow in m_FileGrid.Rows)
                    {
                        strFileName = uiRow.Cells[COLUMNFILENAME_KEY].Value.ToString();
                        myFoundRow = m_DataTable.Rows.Find(strFileName);
                        foundRowIndex = m_DataTable.Rows.IndexOf(myFoundRow);
                        m_DataTable.Rows[foundRowIndex][COLUMNFILESELECT_KEY] = checkState;
                    }
                }
            }
            else
            {
                if (m_FileGrid.Selected.Rows.Count > 0)
                {
                    foreach (UltraGridRow selectedRow in m_FileGrid.Selected.Rows)
                    {
                        strFileName = selectedRow.Cells[COLUMNFILENAME_KEY].Value.ToString();
                        myFoundRow = m_DataTable.Rows.Find(strFileName);
                        foundRowIndex = m_DataTable.Rows.IndexOf(myFoundRow);
                        m_DataTable.Rows[foundRowIndex][COLUMNFILESELECT_KEY] = checkState;
                    }
                }
            }
            m_FileGrid.Refresh(); /* To reflect check state change */
        }

        /* This function performs the following operation 
         * clears the contents of the Grid from the UltraGrid Adapter and the memory
         */
        public void ClearTable()
        {
            m_DataTable.Rows.Clear();
        }

        /// <summary>
        /// Keeps only the file name without its extension and appends the current extension, for
        /// example "C:\data\run1.d" with ".cef" gives "run1.cef"; the folder is dropped.
        /// </summary>
        private string GetArcherDataFileName(string filePath)
        {
            string outFilename = Path.GetFileNameWithoutExtension(filePath);
            outFilename += m_FileExtention;
            return outFilename;
        }

        /* This method is called whenever a New DataFile is loaded */
        public void AddFile(ArrayList files)
        {
            /* This method is called to Deselect all the rows already selected in the grid 
             * before adding a new file */
            DeselectAllTheRows();

            #region OTHER FILE LOAD STARTS

            // Each path gets a ticked row whose output name is derived from the input name with
            // the current extension.
            for (int fileIndex = 0; fileIndex < files.Count; fileIndex++)
            {
                string filePath = files[fileIndex] as string;

                if (!IsFileAlreadyExists(Convert.ToString(filePath)))
                {
                    m_DataTable.Rows.Add(
                                                    new object[]
                                                {
                                                    true,                               // COLUMNFILESELECT_KEY             (if selected)
                                                    filePath,                     // COLUMNFILENAME_KEY               (Data File Name)
                                                    GetArcherDataFileName(filePath),   // COLUMNOUTPUTFILENAME_KEY         (output File Name)
                                                    "Not Started",                   // COLUMNTRANSSTATUSSTRING_KEY      (Transformation Status - String}
                                                    string.Empty,                       // COLUMNERROR_KEY                  (Error if any)
                                                    TimeSpan.Zero,                      // COLUMNTRTIME_KEY                 (Transformation time in TimeSpan
                                                    string.Empty,                       // COLUMNERRDETAILS_KEY             (Tansformation Error Detail)
                                                    FileExportState.NOTSTARTED,       // COLUMNTRANSSTATUS_KEY            (Transformation Status - enum value)

                                                }
                            );

                }

                /* Now Loading of the data file has been completed, the table has been populated with 
                 * data regarding the transformation of the file, now the single Transformation Status in the 
                 * Grid will be initialized. The Logic is that every single time a datafile is loaded
                 * INITIALIZE and display its transformation status
                */
                int fileRowIndex = GetRowIndexInFileGrid(Convert.ToString(files[fileIndex]));
                // The grid row index is used as the DataTable row index, which holds only while
                // both keep the same row order.
                InitializeNewlyAddedRow(fileRowIndex, m_FileGrid.Rows[fileRowIndex]);
             
            }
            #endregion OTHER FILE LOAD ENDS
        }

        /* Get all the selected File Names from the Grid*/
        //gets the input file List
        public string[] GetFileList()
        {
            List<string> myFileList = new List<string>();
            for (int i = 0; i < m_DataTable.Rows.Count; i++)
            {
                if (Convert.ToBoolean(m_DataTable.Rows[i][COLUMNFILESELECT_KEY]).Equals(true))
                {
                    myFileList.Add(m_DataTable.Rows[i][COLUMNFILENAME_KEY].ToString());
                }
            }
            return myFileList.ToArray();
        }

        public string[] GetOutputFileList()
        {
            List<string> myOutputFileList = new List<string>();
            for (int i = 0; i < m_DataTable.Rows.Count; i++)
            {
                if (Convert.ToBoolean(m_DataTable.Rows[i][COLUMNFILESELECT_KEY]).Equals(true))
                {
                    myOutputFileList.Add(m_DataTable.Rows[i][COLUMNOUTPUTFILENAME_KEY].ToString());
                }
            }
            return myOutputFileList.ToArray();
        }

        public int GetNoOfFilesPresentInFileList()
        {
            return m_DataTable.Rows.Count;
        }

        /* In the Grid it is either in ReadMode or in EditMode
         * This call sets the Grid either in ReadMode (User cant change the Filelist of the Grid), or in Edit mode 
         * (User can change the file list in grid)
         */
        public void SetFileListState(bool IsReadOnly)
        {
            /* In some cases where we want to change the data 
             * in the Grid we need an Edit Mode. Generally for the entire time during which the transformation process 
             * is going on, we make the Grid Readonly
             * */
            if (IsReadOnly)
            {
                m_FileGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            }
            else
            {
                m_FileGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
            }
        }

        /* This function is only to delete rows selected in the Grid */
        public void DeleteSelectedRows()
        {
            /* We have data stored in the "DataTable" and not directly in the Grid, so it will be easier 
             * for us to delete from the "DataTable" if it is implemented with an "AUTO INCREMENT" feature. Since we dont 
             * have that option, we do this on our own here. It is achieved here by first selecting the rows that are to 
             * be deleted in the Grid, then we know there row index and accordingly we select the rows from "DataTable" 
             * which is also "Auto Incremented" as we navigate from up in the Grid. We have assumed that the sequence 
             * of the rows wont change between "Grid" and "DataTable" user cant change it */


            for (int i = m_FileGrid.Rows.Count - 1; i >= 0; i--)
            {
                if (m_FileGrid.Rows[i].Selected)
                    m_DataTable.Rows.RemoveAt(i);
            }


            // After deletion listeners always get AnyRowSelected false and no details, whatever rows remain.
            RowSelectionChangeEventArguments args = new RowSelectionChangeEventArguments();
                        
            args.AnyRowSelected = false;
            args.ExportStatusDetails = null;
            
            EventHelper.FireEventSynchronously(RowsSelectionChangeEvent, new object[] { this, args });

        }

      

        /* to indicate and change the Transformation status */
        public void UpdateExportStatus(ExportStatus status)
        {
            int foundRowIndex;
            string timeString; 
            DataRow myFoundRow = m_DataTable.Rows.Find(status.FileName);
            if (myFoundRow != null)
            {
                foundRowIndex = m_DataTable.Rows.IndexOf(myFoundRow);

                /* Update the Error Message */
                m_DataTable.Rows[foundRowIndex][COLUMNERROR_KEY] = status.ErrMessage;
                /* Update the Transalation Time */
                timeString = status.ExportTime.Hours + ":" + status.ExportTime.Minutes + ":" + status.ExportTime.Seconds + ":" + status.ExportTime.Milliseconds;
                m_DataTable.Rows[foundRowIndex][COLUMNTRTIME_KEY] = timeString;
                m_DataTable.Rows[foundRowIndex][COLUMNERRDETAILS_KEY] = status.ErrDetails;
                m_DataTable.Rows[foundRowIndex][COLUMNExportSTATUS_KEY] = status.ExportState; // Int value is Updated in the DataTable
                m_DataTable.Rows[foundRowIndex][COLUMNTRANSSTATUSSTRING_KEY] = status.ExportStateString;
                // Every finished state (failed, completed, with warning, with info, stopped)
                // clears the tick box, so GetFileList leaves that file out of the next run until
                // it is ticked again.
                switch (status.ExportState)
                {
                    case FileExportState.FAILED:
                            m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ForeColor = Color.Red;
                            m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.Image = ExportDataFileUI.Resources.
                                Resource.erroricon.ToBitmap();
                            m_DataTable.Rows[foundRowIndex][COLUMNFILESELECT_KEY] = false;

                            m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.TextHAlign = HAlign.Left;

                            m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ImageHAlign = HAlign.Left;

                        /* Setting rows appearance to Normal color in case of FALIED */
                        m_FileGrid.Rows[foundRowIndex].Appearance.ResetBackColor();
                        break;
                    case FileExportState.INPROGRESS:
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.TextHAlign = HAlign.Center ;
                        /* Setting rows appearance to highlight color in case of INPROGRESS */
                        m_FileGrid.Rows[foundRowIndex].Appearance.BackColor = Color.FromArgb(160,216,216);
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.Image = null;
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ForeColor = Color.Black;
                        break;
                    case FileExportState.COMPLETED:
                        //Setting the processing completed text to center
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.TextHAlign = HAlign.Center;
                        //Setting the processing completed text to copmleted and green in color
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.Image = null;
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ForeColor = Color.FromArgb(44, 148, 18);
                        //Resetting the processed file check box to unchecked
                        m_DataTable.Rows[foundRowIndex][COLUMNFILESELECT_KEY] = false;
                        /* Setting rows appearance back to normal in case of COMPLETED */
                        m_FileGrid.Rows[foundRowIndex].Appearance.ResetBackColor();
                        break;
                    case FileExportState.NOTSTARTED:
                        /* Resetting the configuration in case of FAILED status */
                       m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.Image = null;
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ForeColor = Color.Black;
                        /* Setting rows appearance back to normal State in case of NOT STARTED */
                        m_FileGrid.Rows[foundRowIndex].Appearance.ResetBackColor();

                        //Setting the processing error text alignment to center
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.TextHAlign = HAlign.Center;
                        break;
                    case FileExportState.COMPLETEDWITHWARNING:
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.TextHAlign = HAlign.Left;

                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ImageHAlign = HAlign.Left;                        
                        //Setting the warning text to Warning and set blue in color
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.Image = ExportDataFileUI.Resources.Resource.warningicon.ToBitmap();
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ForeColor = Color.Blue;
                        //Resetting the processed file check box to unchecked
                        m_DataTable.Rows[foundRowIndex][COLUMNFILESELECT_KEY] = false;
                        /* Setting rows appearance back to normal in case of COMPLETED WITH WARNING */
                        m_FileGrid.Rows[foundRowIndex].Appearance.ResetBackColor();
                        break;
                    case FileExportState.COMPLETEDWITHINFO:
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.TextHAlign = HAlign.Left;

                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ImageHAlign = HAlign.Left;                        
                        //Seeting the information text to Information and set blue in color
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.Image = ExportDataFileUI.Resources.Resource.infoicon.ToBitmap();
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ForeColor = Color.Blue;
                        m_DataTable.Rows[foundRowIndex][COLUMNFILESELECT_KEY] = false;
                        /* Setting rows appearance back to normal in case of COMPLETED WITH INFO */
                        m_FileGrid.Rows[foundRowIndex].Appearance.ResetBackColor();
                        break;
                    case FileExportState.STOPPED:
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.TextHAlign = HAlign.Left;

                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ImageHAlign = HAlign.Left;                        
                        //Setting the stop image and set blue in color
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.Image = ExportDataFileUI.Resources.Resource.stop;
                        m_FileGrid.Rows[foundRowIndex].Cells[COLUMNTRANSSTATUSSTRING_KEY].Appearance.ForeColor = Color.Blue;
                        m_DataTable.Rows[foundRowIndex][COLUMNFILESELECT_KEY] = false;
                        /* Setting rows appearance back to normal in case of STOPPED */
                        m_FileGrid.Rows[foundRowIndex].Appearance.ResetBackColor();
                        break;
                    default:
                        break;
                }
                m_FileGrid.Refresh();                   /* to reflect the change in the grid */
            }
        }/* updateTransformationStatus() Ends */


        /// <summary>
        /// Replaces the extension of every ticked output name with the current extension and keeps
        /// its folder, for example "D:\res\a.cef" with ".csv" gives "D:\res\a.csv". A name without
        /// a folder stays without one.
        /// </summary>
        public void UpdateOutputFile()
        {
            string outputFileName = string.Empty;
            string folderPath = string.Empty;
            /* Update all files which are selected */
            for (int i = 0; i < m_DataTable.Rows.Count; i++)
            {
                if (Convert.ToBoolean(m_DataTable.Rows[i][COLUMNFILESELECT_KEY]).Equals(true))
                {
                    folderPath = Path.GetDirectoryName(m_DataTable.Rows[i][COLUMNOUTPUTFILENAME_KEY].ToString());
                    if (!string.IsNullOrEmpty(folderPath))
                    {
                        folderPath = folderPath + Path.DirectorySeparatorChar;
                    }
                    outputFileName = GetArcherDataFileName(m_DataTable.Rows[i][COLUMNOUTPUTFILENAME_KEY].ToString());
                    m_DataTable.Rows[i][COLUMNOUTPUTFILENAME_KEY] = folderPath + outputFileName;
                }
            }
        }

        /// <summary>
        /// A path is accepted only if it is not empty, has no invalid path characters, its last
        /// part has no invalid file name characters, it has no "/", and it does not start with the
        /// separator.
        /// </summary>
        public static bool ValidateFileName(string pathString)
        {
            bool isValid = true;
            if (string.IsNullOrEmpty(pathString))
            {
                isValid = false;
            }
            else
            {
                /* PLEASE CHECK FOR THE VALIDATION OF PATH */
                char[] invalidPathChars = Path.GetInvalidPathChars();
                for (int i = 0; i < invalidPathChars.Length; i++)
                {
                    if (pathString.Contains(invalidPathChars[i].ToString()))
                    {
                        isValid = false;
                        break;
                    }
                }

                /* PLEASE CHECK THE FILENAME FOR VALIDATION */
                if (isValid)
                {
                    string pureFilename = Path.GetFileName(pathString);
                    char[] invalidChars = Path.GetInvalidFileNameChars();
                    for (int i = 0; i < invalidChars.Length; i++)
                    {
                        if (pureFilename.Contains(invalidChars[i].ToString()))
                        {
                            isValid = false;
                            break;
                        }
                    }
                }

                /* PLEASE CHECK THE PATH (DRIVE AND DIRCTORIES) FOR VALIDATION */
                if (isValid)
                {
                    /* PLEASE CHECK THAT THE DIR SEPERATOR IS IN RIGHT FORMAT "\" AND NOT "/" */
                    if (pathString.Contains("/"))
                    {
                        isValid = false;
                    }

                    /* PLEASE CHECK THAT THE STRING SHOULD NOT START WITH A "\" */
                    else if (pathString[0].Equals(Path.DirectorySeparatorChar))
                    {
                        isValid = false;
                    }

                    /* PLEASE CHECK THAT DRIVE STRING CAN ONLY BE OF TYPE "*:\*" AND DRIVE ARE AVAILABLE TO THE SYSTEM */
                    else if ((pathString.Length >= 3))
                    {
                        String[] drives = System.IO.Directory.GetLogicalDrives();
                        for (int i = 0; i < drives.Length; i++)
                        {
                            if ((String.Compare(pathString.Substring(0, 2), drives[i].Substring(0, 2), true) == 0)
                                && (pathString[2] != Path.DirectorySeparatorChar))
                            {
                                isValid = false;
                                break;
                            }
                        }
                    }
                }
            }
            return isValid;
        }
        #endregion PUBLIC INTERFACE

        #region PRIVATE IMPLEMENTATION

       
       
        
        /// <summary>
        /// Returns the grid index of the first row whose file name matches ignoring letter case,
        /// or -1 if none does.
        /// </summary>
        private int GetRowIndexInFileGrid(string fileName)
        {
            for (int rowIndex = 0; rowIndex < m_FileGrid.Rows.Count; rowIndex++)
            {
                if (string.Compare(Convert.ToString(m_FileGrid.Rows[rowIndex].Cells[COLUMNFILENAME_KEY].Value), fileName, true, m_DataTable.Locale) == 0)
                {
                    return rowIndex;
                }
            }
            return -1;
        }

        /* Use this method to Deselect all the rows already selected in the grid before adding the new file */
        private void DeselectAllTheRows()
        {
            for (int i = 0; i < m_FileGrid.Rows.Count; i++)
            {
                if (m_FileGrid.Rows[i].Selected)
                {
                    m_FileGrid.Rows[i].Selected = false;
                }
            }
        }

       /// <summary>
       /// Compares ignoring letter case, like the table's primary key, so the same path in other
       /// letter case counts as an existing file.
       /// </summary>
       private bool IsFileAlreadyExists(string fileName)
        {

            for (int fileIndex = 0; fileIndex < m_DataTable.Rows.Count; fileIndex++)
            {
                if (string.Compare(Convert.ToString(m_DataTable.Rows[fileIndex][COLUMNFILENAME_KEY]), fileName, true, m_DataTable.Locale) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Column names are the key numbers as text, so lookups by COLUMN..._KEY.ToString() and by
        /// index find the same column.
        /// </summary>
        private void InitializeDataTable()
        {
            m_DataTable = new DataTable();

            /* Add the first column */
            DataColumn selectColumn = null;
            selectColumn = m_DataTable.Columns.Add(COLUMNFILESELECT_KEY.ToString(), typeof(bool));
            selectColumn.Caption = string.Empty;

            /* Add the second column */
            DataColumn dataFile = null;
            dataFile = m_DataTable.Columns.Add(COLUMNFILENAME_KEY.ToString(), typeof(string));
            dataFile.Caption = "Data Files";

            /* Add the third column */
            DataColumn outputFileName;
            outputFileName = m_DataTable.Columns.Add(COLUMNOUTPUTFILENAME_KEY.ToString(), typeof(string));
            outputFileName.Caption = "Output Files";

            //Add the fourth column: Transformation Status - String
            DataColumn transStatusString;
            transStatusString = m_DataTable.Columns.Add(COLUMNTRANSSTATUSSTRING_KEY.ToString(), typeof(string));
            transStatusString.Caption = "Status";

            //Add the fifth column: Erorr Message
            DataColumn errorMessage;
            errorMessage = m_DataTable.Columns.Add(COLUMNERROR_KEY.ToString(), typeof(string));
            errorMessage.Caption = "Message (if any)";


            //Add the sixth column: Transalation Time
            DataColumn transTime;
            transTime = m_DataTable.Columns.Add(COLUMNTRTIME_KEY.ToString(), typeof(string));
            transTime.Caption = "Export Time";

            //Add the seventh column: Transalation Error Details
            DataColumn transErrorDetails;
            transErrorDetails = m_DataTable.Columns.Add(COLUMNERRDETAILS_KEY.ToString(), typeof(string));
            transErrorDetails.Caption = "Error Details";

            //Add the eighth column: Transforamtion Status - Enum Value
            DataColumn transStatus;
            transStatus = m_DataTable.Columns.Add(COLUMNExportSTATUS_KEY.ToString(), typeof(FileExportState));
            transStatus.Caption = "Progress_EnumValue";

            /* Assigning Data Source to the Grid */
            DataColumn[] dataKey = new DataColumn[1];
            dataKey[0] = m_DataTable.Columns[COLUMNFILENAME_KEY.ToString()];
            m_DataTable.PrimaryKey = dataKey;

            m_FileGrid.DataSource = m_DataTable;
        }

        /* To register the event handlers                                                                          
         * call this function
        */
        private void EnableEventHandlers()
        {
            /* Delete key event handling etc */
            m_FileGrid.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(OnBeforeRowsDeleted);
            m_FileGrid.AfterRowsDeleted += new EventHandler(OnAfterRowsDeleted);

            m_FileGrid.MouseDown += new MouseEventHandler(OnMouseDown);

            /*Row selection event handling*/
            m_FileGrid.AfterSelectChange += new AfterSelectChangeEventHandler(OnRowSelectionChange);
            // Editing is controlled by the CellChange, BeforeEnterEditMode and BeforeExitEditMode
            // handlers together with the Active property.
            m_FileGrid.CellChange += new CellEventHandler(m_FileGrid_CellChange);
            m_FileGrid.ClickCellButton += new CellEventHandler(OnCellButtonClick);
            m_FileGrid.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(m_FileGrid_BeforeEnterEditMode);
            
            
            m_FileGrid.BeforeExitEditMode += new BeforeExitEditModeEventHandler(m_FileGrid_BeforeExitEditMode);
            
        }

        /// <summary>
        /// Only the tick box and the output name can be changed while the list is active; edits to
        /// any other column are cancelled, and all edits are cancelled while it is inactive.
        /// </summary>
        void m_FileGrid_CellChange(object sender, CellEventArgs e)
        {
            if (Active)
            {
                if (e.Cell.Column.Key.Equals(COLUMNFILESELECT_KEY.ToString()))
                {
                    // The grid commits only on an explicit update, so the tick is pushed to the
                    // DataTable at once; otherwise GetFileList would read the old value.
                    m_FileGrid.UpdateData();
                    /* We are Highlighting this once the Checkbox has been selected, because changes has to be checked */
                    if (!e.Cell.Row.Selected) e.Cell.Row.Selected = true;
                }
                else if (!e.Cell.Column.Key.Equals(COLUMNOUTPUTFILENAME_KEY.ToString())) e.Cell.CancelUpdate();
            }
            else
            {
                e.Cell.CancelUpdate();
            }
        }

        /// <summary>
        /// An output name that fails ValidateFileName is replaced with the value saved on entering
        /// edit mode, so the table never takes an invalid name from this editor.
        /// </summary>
        void m_FileGrid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            
            if (Active)
            {
                if (m_FileGrid.ActiveCell.Column.Key.Equals(COLUMNOUTPUTFILENAME_KEY.ToString()))
                {
                    if (ValidateFileName(m_FileGrid.ActiveCell.Text))
                    {
                        m_FileGrid.UpdateData();
                        
                    }
                    else
                    {
                        m_FileGrid.ActiveCell.SetValue(lastGoodCellValue, false);
                    }
                }
            }
        }

        /// <summary>
        /// Cancels edit mode entirely while the list is inactive.
        /// </summary>
        void m_FileGrid_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Active)
            {
                /* Remember the output file name so that an invalid edit can be reverted */
                if (m_FileGrid.ActiveCell.Column.Key.Equals(COLUMNOUTPUTFILENAME_KEY.ToString()))
                {
                    lastGoodCellValue = m_FileGrid.ActiveCell.Text;
                }

            }
            else
            {
                e.Cancel = true;
            }
        }  

        /// <summary>
        /// Builds details only for selected rows found by file name. The ItemArray indexes match
        /// the column keys: 1 name, 4 message, 5 time, 6 details, 7 state.
        /// </summary>
        public List<ExportStatus> FillExportStatusDetails()
        {
            int currentFileStatus = 0;

            List<ExportStatus> exportDetails = new List<ExportStatus>();
            //access the data table and store all the necessary items there
            foreach (UltraGridRow uiRow in m_FileGrid.Rows)
            {
                if (uiRow.Selected)
                {
                    DataRow currentRow = m_DataTable.Rows.Find(uiRow.Cells[COLUMNFILENAME_KEY].Text);
                    if (currentRow != null)
                    {
                        ExportStatus detail = new ExportStatus();
                        detail.FileName = Convert.ToString(currentRow.ItemArray[COLUMNFILENAME_KEY]);
                        detail.ErrMessage = Convert.ToString(currentRow.ItemArray[COLUMNERROR_KEY].ToString());
                        detail.ErrDetails = Convert.ToString(currentRow.ItemArray[COLUMNERRDETAILS_KEY].ToString());
                        // The cell holds a FileExportState value; unboxing it as int works only
                        // while int is that enum's underlying type.
                        currentFileStatus = (int)currentRow.ItemArray[COLUMNExportSTATUS_KEY];
                        detail.ExportState = ((FileExportState)Enum.ToObject(typeof(FileExportState), currentFileStatus));
                        string timeString = Convert.ToString(currentRow.ItemArray[COLUMNTRTIME_KEY]);
                        detail.ExportTime = ConvertStringToTimeSpanObject(timeString);
                        exportDetails.Add(detail);
                    }
                }
            }
            return exportDetails;
        }

        /// <summary>
        /// Parses the "h:m:s:ms" text written by UpdateExportStatus. Any count of parts other than four
        /// reads only the hours: a TimeSpan.Zero stored in the text column reads as "00:00:00",
        /// three parts, and gives zero. Empty or null text gives zero.
        /// </summary>
        private TimeSpan ConvertStringToTimeSpanObject(string timeString)
        {
            if (!string.IsNullOrEmpty(timeString))
            {
                int hour = 0;
                int minute = 0;
                int second = 0;
                int milisecond = 0;
                string[] strArr = timeString.Split(':');
                hour = Convert.ToInt32(strArr[0]);
                if (strArr.Length == 4)
                {
                    minute = Convert.ToInt32(strArr[1]);
                    second = Convert.ToInt32(strArr[2]);
                    milisecond = Convert.ToInt32(strArr[3]);
                }
                TimeSpan time = new TimeSpan(0, hour, minute, second, milisecond);
                return time;
            }
            return new TimeSpan();
        }


        //Ths function initializes the rows in the grid
        private void InitializeNewlyAddedRow(int fileIndex, UltraGridRow tableUIRow)
        {
            // Resets the row to ticked and Not Started, with no message, time or details, and
            // clears any colour or icon left by an earlier run.
            m_DataTable.Rows[fileIndex][(int)COLUMNFILESELECT_KEY] = true;
            m_DataTable.Rows[fileIndex][(int)COLUMNExportSTATUS_KEY] = FileExportState.NOTSTARTED;
            m_DataTable.Rows[fileIndex][(int)COLUMNTRANSSTATUSSTRING_KEY] = "Not Started";
            m_DataTable.Rows[fileIndex][(int)COLUMNERROR_KEY] = string.Empty;
            // The time column holds text, so TimeSpan.Zero is stored as its string form.
            m_DataTable.Rows[fileIndex][(int)COLUMNTRTIME_KEY] = TimeSpan.Zero;
            m_DataTable.Rows[fileIndex][(int)COLUMNERRDETAILS_KEY] = string.Empty;

            tableUIRow.Cells[(int)COLUMNTRANSSTATUSSTRING_KEY].Appearance.ForeColor = Color.Black;
            tableUIRow.Cells[(int)COLUMNTRANSSTATUSSTRING_KEY].Appearance.Image = null;

            /* Setting the processing completed text to center */
            tableUIRow.Cells[(int)COLUMNTRANSSTATUSSTRING_KEY].Appearance.TextHAlign = HAlign.Center;
        }

        #endregion PRIVATE IMPLEMENTATION

        #region CLASS PROPERTIES

        [Browsable(false)]
        public bool Active
       {
           get
           {
               return m_Active;
           }
           set
           {
               m_Active = value;
           }
       }
        [Browsable(false)]
        public ExportFileTypes FileType
        {
            get
            {
                return m_FileType;
            }
            set
            {
                m_FileType = value;
            }
        }

        /// <summary>
        /// Setting the extension at once rewrites the output names of all ticked rows through
        /// UpdateOutputFile; unticked rows keep their old extension.
        /// </summary>
        public string FileExtention
        {
            get
            {
                return m_FileExtention;
            }
            set
            {
                m_FileExtention = value;
                UpdateOutputFile();
            }
        }
        #endregion CLASS PROPERTIES
    }
}/* End class */
