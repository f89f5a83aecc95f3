/*
 * Edits a list of spectral library paths with per-library forward and reverse minimum match
 * scores, plus a maximum hit count and a multiple-library search mode, by binding two parameter
 * sets to a grid, a text box and two radio buttons. The ParameterSets setter stores the library
 * search set and the multiple-library selection set, and PopulateUIControl copies them into the
 * controls. User edits write back into the current sets, and each edit is followed by
 * CheckForChangesAndSetIcon and ValidateCurrentParameterSet, which show change, error and warning
 * icons. Grid row i always stands for entry i of both the selection list and the per-library
 * search parameter list, so add, remove and move steps change both lists and the grid in step.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
using Agilent.MassSpectrometry.DataAnalysis.FileDialogControls;

namespace Agilent.MassSpectrometry.DataAnalysis
{
   public class UnifiedLibrarySearchUIControl : BaseUIParamControl, IParamControl
   {
      #region Private Fields

      /// <summary>
      /// Gates the Tm.Start and Tm.Finish trace lines written at method entry and exit in this
      /// class.
      /// </summary>
      private static TraceSwitch ts = new TraceSwitch("LibrarySearchUIControl", "LibrarySearchUIControl debugging");
      
      /// <summary>
      /// The original sets are the baseline for change icons; the current sets are the ones the
      /// controls edit.
      /// </summary>
      private PSetLibrarySearch m_OriginalPSetLibrarySearch = null;
      private PSetLibrarySearch m_CurrentPSetLibrarySearch = null;
      private PSetMultipleLibrarySelection m_OriginalPSetMultiLibSelection = null;
      private PSetMultipleLibrarySelection m_CurrentPSetMultiLibSelection = null;
         /// <summary>
         /// When false, CheckForChangesAndSetIcon returns at once and sets no change icons.
         /// </summary>
         private bool m_ShowErrorProviderIcons = true;
      /// <summary>
      /// Drawn over the error icon area of the one grid cell that holds a pending input warning;
      /// magenta pixels are made transparent in the constructor.
      /// </summary>
      private Bitmap warningIcon = Agilent.MassSpectrometry.DataAnalysis.Properties.Resource.warning;
      /// <summary>
      /// The grid cell that holds the current input warning, or null. Its earlier ErrorText is kept
      /// in its Tag until ClearCellWarning restores it.
      /// </summary>
      private DataGridViewCell m_WarningCellInitialEvent = null;
      /// <summary>
      /// Parameter keys and controls handed together to UIControlUtilities when the library search
      /// set validates; filled once in AssociateControlsWithParameters.
      /// </summary>
      private List<string> m_ListOfKeys = new List<string>();
      private List<Control> m_ListOfControls = new List<Control>();

      /// <summary>
      /// True once a partial-data event has been fired for the current parameter sets; the
      /// ParameterSets setter clears it.
      /// </summary>
      private bool m_EventRaised = false;

      /// <summary>
      /// True only while a move-up or move-down click is swapping rows.
      /// </summary>
      private bool m_moveUpOrDown = false;

      private List<IIndicatorIcon> m_UIParamControls = new List<IIndicatorIcon>();
      /// <summary>
      /// Index of the last grid row, or -1 when the grid is empty; PopulateUIControl, add and
      /// remove keep it at row count minus one.
      /// </summary>
      int m_latestIndex = -1;
      int m_previousIndex = -1;
      /// <summary>
      /// Folder the add-library dialog opens in, derived from the last listed library path on each
      /// click.
      /// </summary>
      string m_libraryPath = string.Empty;

      private System.ComponentModel.IContainer components = null;
      private GroupBox m_grpBoxLibrarySelection;
      private Button m_btnRemoveLibrary;
      private Button m_btnAddLibrary;
      private Button m_btnMoveDown;
      private Button m_btnMoveUp;
      private GroupBox m_grpBoxMgrpSearchSettings;
      private Label m_lblMaxHitCount;
      private TextBox m_txtMaxHitCount;
      private GroupBox m_grpMultiLibSearchType;
      private RadioButton m_radioBtnAll;
      private RadioButton m_radioBtnStopWhenFound;
      private DataGridView m_GridLibSelection;
      private ToolTip m_gridToolTip;
      private DataGridViewTextBoxColumn m_dataGridViewTextBoxColumnTimedTime;
      private DataGridViewTextBoxColumn m_dataGridViewComboBoxColumnTimedEvent;
      private DataGridViewTextBoxColumn m_dataGridViewComboBoxColumnTimedValue;
      #endregion

      #region Constructor
      /// <summary>
      /// Constructor
      /// Construct the base classes with their derived types.  
      /// Initializes the base classes array of PSets.
      /// </summary>
      public UnifiedLibrarySearchUIControl()
         : base()
      {
         // The designer controls must exist before tags, icon alignment and handlers are attached
         // to them below.
         InitializeComponent();
         AssociateControlsWithParameters();
         m_ChangeProvider.SetIconAlignment(m_GridLibSelection, ErrorIconAlignment.TopRight);
         m_ErrorProvider.SetIconAlignment(m_GridLibSelection, ErrorIconAlignment.TopRight);
         m_grpBoxLibrarySelection.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
         m_grpBoxMgrpSearchSettings.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
         m_grpMultiLibSearchType.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
         this.m_GridLibSelection.CellMouseEnter += new DataGridViewCellEventHandler(m_GridLibSelection_CellMouseEnter);
         this.m_Timer.Tick += new EventHandler(this.OnTimerTick);
         this.m_GridLibSelection.SelectionChanged += new EventHandler(m_GridLibSelection_SelectionChanged);
         // Sets the move buttons from the starting selection; with no rows both end up disabled.
         EnableMoveBtns();
         EnableEventHandlers();
         warningIcon.MakeTransparent(Color.Magenta);
         // Two slots: the ParameterSets setter puts the library search set in slot 0 and the
         // multiple-library selection set in slot 1.
         this.m_PSets = new PSetReferences[2];
      }

      /// <summary>
      /// Shows the full library path of a column 0 cell in a custom tooltip at the cell's lower
      /// right corner for 5000 ms. Built-in cell tooltips are turned off for that column so two
      /// tips do not show at once, and turned back on for every other cell.
      /// </summary>
      private void m_GridLibSelection_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
      {
         if (m_gridToolTip.Active)
         {
            m_gridToolTip.Hide(this);
         }

         m_GridLibSelection.ShowCellToolTips = true;

         if ((e.ColumnIndex == 0) && (e.RowIndex >= 0))
         {
            m_GridLibSelection.ShowCellToolTips = false;
            Rectangle rect = m_GridLibSelection.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            // The tooltip is placed relative to this control, so the grid's own location is added
            // to the cell rectangle, which is relative to the grid.
            m_gridToolTip.Show(m_GridLibSelection[e.ColumnIndex, e.RowIndex].Value.ToString(), this, (m_GridLibSelection.Location.X + rect.X + rect.Size.Width), (m_GridLibSelection.Location.Y + rect.Y + rect.Size.Height), 5000);
         }
      }
      #endregion

      #region IParamControl Members

      /// <summary>
      /// Delegates to the base class comparison over the stored parameter set references.
      /// </summary>
      bool IParamControl.AreParameterSetsEqual()
      {
         try
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreAllParameterSetsEqual();
         }
         finally
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
         }
      }

      /// <summary>
      /// The single-set property is not used by this control, which works through ParameterSets
      /// instead; both accessors throw.
      /// </summary>
      IParameterSet IParamControl.CurrentParameterSet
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
      /// Sets the Name Space UI controls to the set of default values for the current parameter set.
      /// </summary>
      void IParamControl.Default()
      {
         try
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The controls are refilled only when the base class reports that the sets were set to
            // default.
            if (base.SetParameterSetsToDefault())
            {
               PopulateUIControl(m_CurrentPSetMultiLibSelection, m_CurrentPSetLibrarySearch);
               CheckForChangesAndSetIcon();
               ValidateCurrentParameterSet();
            }
         }
         finally
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
         }
      }

      string IParamControl.ErrorMessage
      {
         get { return m_ErrorInfo; }
      }

      void IParamControl.ForceValidation()
      {
         // Runs the base class forced validation.
         base.DoForcedValidation();
      }

      bool IParamControl.IsCurrentSetValid()
      {
         try
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreCurrentSetsValid();
         }
         finally
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
         }
      }

      IParameterSet IParamControl.OriginalParameterSet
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
      /// The setter sorts the incoming references by the runtime type of each OriginalPSet: a
      /// library search set fills slot 0 and the two library search fields, a multiple-library
      /// selection set fills slot 1 and the two selection fields. A reference is taken only when
      /// its current set has the same type as its original; if several match, the last one wins. A
      /// null array changes nothing.
      /// </summary>
      PSetReferences[] IParamControl.ParameterSets
      {
         get
         {
            return m_PSets;
         }
         set
         {
            if (value != null)
            {
               PSetLibrarySearch originalPSet = null;
               PSetLibrarySearch currentPSet = null;

               PSetMultipleLibrarySelection originalMultiLibSearchParams = null;
               PSetMultipleLibrarySelection currentMultiLibSearchParams = null;
               foreach (PSetReferences pSetReference in value)
               {

                  originalPSet = pSetReference.OriginalPSet as PSetLibrarySearch;
                  if (originalPSet != null)
                  {
                     currentPSet = pSetReference.CurrentPSet as PSetLibrarySearch;

                     if (currentPSet != null)
                     {
                        m_OriginalPSetLibrarySearch = originalPSet;
                        m_CurrentPSetLibrarySearch = currentPSet;
                        m_PSets[0].OriginalPSet = m_OriginalPSetLibrarySearch;
                        m_PSets[0].CurrentPSet = m_CurrentPSetLibrarySearch;
                     }
                  }
                  else
                  {
                     originalMultiLibSearchParams = pSetReference.OriginalPSet as PSetMultipleLibrarySelection;
                     if (originalMultiLibSearchParams != null)
                     {
                        currentMultiLibSearchParams = pSetReference.CurrentPSet as PSetMultipleLibrarySelection;

                        if (currentMultiLibSearchParams != null)
                        {
                           m_OriginalPSetMultiLibSelection = originalMultiLibSearchParams;
                           m_CurrentPSetMultiLibSelection = currentMultiLibSearchParams;
                           m_PSets[1].OriginalPSet = m_OriginalPSetMultiLibSelection;
                           m_PSets[1].CurrentPSet = m_CurrentPSetMultiLibSelection;
                        }
                     }
                  }
               }

               // After both sets are stored, the controls are refilled, icons are refreshed and
               // the partial-data flag is cleared so the next keystroke fires the event again.
               PopulateUIControl(m_CurrentPSetMultiLibSelection, m_CurrentPSetLibrarySearch);
               this.CheckForChangesAndSetIcon();
               this.ValidateCurrentParameterSet();
               this.m_EventRaised = false;
            }
         }
      }


      public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

      void IParamControl.Reset()
      {
         try
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Controls are refilled and error state cleared only when the base reset reports
            // success.
            if (ResetUIControl())
            {
               PopulateUIControl(m_CurrentPSetMultiLibSelection, m_CurrentPSetLibrarySearch);
               CheckForChangesAndSetIcon();
               ResetErrorState();
               ValidateCurrentParameterSet();
            }
         }
         finally
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
         }
      }


      bool IParamControl.ShowErrorProviderIcons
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

      #region Private methods

      /// <summary>
      /// Tags each simple control with its parameter key so the shared UIControlUtilities helpers
      /// can find the parameter a control edits. Both radio buttons carry the same search type key.
      /// </summary>
      private void AssociateControlsWithParameters()
      {
         m_txtMaxHitCount.Tag = PSetLibrarySearch.KeyMaxHitCount;
         m_radioBtnAll.Tag = PSetLibrarySearch.KeyMultipleLibSearchType;
         m_radioBtnStopWhenFound.Tag = PSetLibrarySearch.KeyMultipleLibSearchType;

         m_ListOfKeys.Add(PSetLibrarySearch.KeyMaxHitCount);
         m_ListOfKeys.Add(PSetLibrarySearch.KeyMultipleLibSearchType);

         m_ListOfControls.Add(m_GridLibSelection);
         m_ListOfControls.Add(m_txtMaxHitCount);
         m_ListOfControls.Add(m_radioBtnAll);
         m_ListOfControls.Add(m_radioBtnStopWhenFound);

      }

      /// <summary>
      /// Subscribes the handlers that write user edits into the parameter sets;
      /// DisableEventHandlers removes the same set so programmatic updates do not run validation.
      /// </summary>
      private void EnableEventHandlers()
      {
         m_GridLibSelection.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.m_GridLibSelection_CellBeginEdit);
         m_GridLibSelection.CellPainting += new DataGridViewCellPaintingEventHandler(this.m_GridLibSelection_CellPainting);
         m_GridLibSelection.CellValidating += new DataGridViewCellValidatingEventHandler(this.m_GridLibSelection_CellValidating);
         m_GridLibSelection.CellValidated += new DataGridViewCellEventHandler(this.m_GridLibSelection_CellValidated);
         m_GridLibSelection.CellErrorTextChanged += new DataGridViewCellEventHandler(this.m_GridLibSelection_CellErrorTextChanged);

         m_txtMaxHitCount.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
         m_txtMaxHitCount.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);

         m_radioBtnAll.Click += new EventHandler(this.m_radioBtnAll_Click);
         m_radioBtnStopWhenFound.Click += new EventHandler(this.m_radioBtnStopWhenFound_Click);
      }

      private void DisableEventHandlers()
      {
         m_GridLibSelection.CellBeginEdit -= new DataGridViewCellCancelEventHandler(this.m_GridLibSelection_CellBeginEdit);
         m_GridLibSelection.CellPainting -= new DataGridViewCellPaintingEventHandler(this.m_GridLibSelection_CellPainting);
         m_GridLibSelection.CellValidating -= new DataGridViewCellValidatingEventHandler(this.m_GridLibSelection_CellValidating);
         m_GridLibSelection.CellValidated -= new DataGridViewCellEventHandler(this.m_GridLibSelection_CellValidated);
         m_GridLibSelection.CellErrorTextChanged -= new DataGridViewCellEventHandler(this.m_GridLibSelection_CellErrorTextChanged);

         m_txtMaxHitCount.Validating -= new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
         m_txtMaxHitCount.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

         m_radioBtnAll.Click -= new EventHandler(this.m_radioBtnAll_Click);
         m_radioBtnStopWhenFound.Click -= new EventHandler(this.m_radioBtnStopWhenFound_Click);
      }

      /// <summary>
      /// Rebuilds the grid and the simple controls from the two sets with handlers detached, so
      /// setting cell values and radio buttons does not trigger validation or write back. Handlers
      /// and move buttons are restored in the finally block even if filling fails.
      /// </summary>
      private void PopulateUIControl(PSetMultipleLibrarySelection pSetLibSelection, PSetLibrarySearch paramSetLibrarySearch)
      {           
         Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
         DisableEventHandlers();
         try
         {
            this.m_GridLibSelection.Rows.Clear();
            // Both indexes restart at -1; the loop below leaves m_latestIndex at Count minus one,
            // for example 2 for three libraries.
            m_latestIndex = -1;
            m_previousIndex = -1;
            if(pSetLibSelection!=null)
            {
               if (pSetLibSelection.Count > 0)
               {
                  // All rows are added in one call, and the loop then fills row i from entry i of
                  // both lists.
                  this.m_GridLibSelection.Rows.Add(pSetLibSelection.Count);
               }
               for (int i = 0; i < pSetLibSelection.Count; i++)
               {
                  IPSetLibrarySelection pSetLibrarySelection = pSetLibSelection.GetPSetLibrarySelection(i);
                  // The search parameters are read by the same index as the selection, so when a
                  // selection set is given the library search set must not be null.
                  IPSetLibrarySearchParameters pSetLibrarySearchParam = paramSetLibrarySearch.PSetMultipleLibrarySearchParameters.GetPSetLibrarySearchParameters(i);
                  string pathLabel = pSetLibrarySelection.SpectralLibraryPath;
                  this.m_GridLibSelection.Rows[i].Cells[0].Value = pathLabel;
                  LibrarySearchType tempVal = SpectralLibrarySearch.WhichLibrarySearch(pathLabel);
                  // Only libraries classified as Standard show an editable forward score; others
                  // show "-" in a read-only cell, which the validating and validated handlers
                  // skip.
                  if (tempVal == LibrarySearchType.Standard)
                  {
                     this.m_GridLibSelection.Rows[i].Cells[1].Value = pSetLibrarySearchParam[PSetLibrarySearchParameters.KeyMinForwardMatchScore].ValueString;
                  }
                  else
                  {
                     this.m_GridLibSelection.Rows[i].Cells[1].Value = "-";
                     this.m_GridLibSelection.Rows[i].Cells[1].ReadOnly = true;
                  }
                  this.m_GridLibSelection.Rows[i].Cells[2].Value = pSetLibrarySearchParam[PSetLibrarySearchParameters.KeyMinReverseMatchScore].ValueString;
                  m_latestIndex = m_latestIndex + 1;
               }
               if (m_GridLibSelection.Rows.Count > 0)
                  this.m_GridLibSelection.Rows[0].Selected = true;  // Default selection
            }
            if(paramSetLibrarySearch != null)
            {
               this.m_txtMaxHitCount.Text = paramSetLibrarySearch[PSetLibrarySearch.KeyMaxHitCount].ValueString;
               // The search type parameter is read as an enum parameter; a value other than All or
               // StopWhenFound leaves both radio buttons as they were.
               EnumParameter<MultipleLibrarySearchType> eparam = paramSetLibrarySearch[PSetLibrarySearch.KeyMultipleLibSearchType] as EnumParameter<MultipleLibrarySearchType>;

               switch (eparam.Value)
               {
                  case MultipleLibrarySearchType.All:
                     m_radioBtnAll.Checked = true;
                     break;
                  case MultipleLibrarySearchType.StopWhenFound:
                     m_radioBtnStopWhenFound.Checked = true;
                     break;
                  default:
                     break; 
               }
            }
         }
         finally
         {
            EnableMoveBtns();
            EnableEventHandlers();
         }
      }
      
      /// <summary>
      /// Sets the hit count label text from the display name of the matching parameter.
      /// </summary>
      private void DisplayLabels()
      {
         m_lblMaxHitCount.Text = m_CurrentPSetLibrarySearch[PSetLibrarySearch.KeyMaxHitCount].DisplayName;
      }

      // clear all the icon
      private void ClearIcons(Control control)
      {
         UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
      }

      /// <summary>
      /// Validates if the parameter set is valid
      /// </summary>
      private void ValidateCurrentParameterSet()
      {
         try
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (m_CurrentPSetMultiLibSelection.Validate())
            {
               UIControlUtilities.ClearIcons(m_GridLibSelection, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
               CheckForChangesAndSetIcon();
            }
            else
            {
               string errorMessageFromGridView = string.Empty;
               for (int i = 0; i < m_CurrentPSetMultiLibSelection.Count; i++)
               {
                  IPSetLibrarySelection pSetLibrarySelection = m_CurrentPSetMultiLibSelection.GetPSetLibrarySelection(i);
                  IPSetLibrarySearchParameters pSetLibSearchParameter = m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.GetPSetLibrarySearchParameters(i);

                  if (!pSetLibrarySelection.IsValid)
                  {
                     errorMessageFromGridView = pSetLibrarySelection.ValidationMessage;
                  }
                  else if (!pSetLibSearchParameter.IsValid)
                  {
                     errorMessageFromGridView = pSetLibSearchParameter.ValidationMessage;
                  }

                  // The first non-empty message ends the scan, so only one grid error is shown at
                  // a time.
                  if (errorMessageFromGridView != string.Empty)
                  {
                     UIControlUtilities.ClearIcons(m_GridLibSelection, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                     m_ErrorProvider.SetError(m_GridLibSelection, errorMessageFromGridView);
                     UIControlUtilities.SetToolTip(m_ToolTip, m_GridLibSelection, errorMessageFromGridView);
                     break;
                  }
               }
            }

            // A valid set hands the key and control lists to the helper; an invalid one is checked
            // control by control, and the helper adds messages to m_ErrorInfo by reference.
            if (m_CurrentPSetLibrarySearch.Validate())
            {
               UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
               UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearch, m_txtMaxHitCount, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
               UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearch, m_radioBtnAll, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
               UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearch, m_radioBtnStopWhenFound, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }

         }
         finally
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);

         }
      }

      /// <summary>
      /// Method to Reset the Error State of the UI.
      /// </summary>
      private void ResetErrorState()
      {
         foreach (DataGridViewRow dgRow in this.m_GridLibSelection.Rows)
         {
            foreach (DataGridViewCell dgCell in dgRow.Cells)
            {
               dgCell.ErrorText = String.Empty;
            }
         }
         
         UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
      }

      /// <summary>
      /// Returns the row to act on, or -1. One selected full row gives its index; with no full row
      /// selected, selected cells give their common row only if all lie in one row. For example
      /// cells in rows 2 and 2 give 2, cells in rows 2 and 3 give -1.
      /// </summary>
      private int GetSelectedRowIndex()
      {
         int selRowIndex = -1;
         int selectedRowCount = m_GridLibSelection.SelectedRows.Count;
         if (selectedRowCount == 1)
         {
            selRowIndex = m_GridLibSelection.SelectedRows[0].Index;
         }
         else if (selectedRowCount == 0 && m_GridLibSelection.SelectedCells.Count > 0)
         {
            int tempRowIndex = m_GridLibSelection.SelectedCells[0].RowIndex;
            bool allCellsInSameRow = true;

            for (int i = 1; i < m_GridLibSelection.SelectedCells.Count; i++)
            {
               if (tempRowIndex != m_GridLibSelection.SelectedCells[i].RowIndex)
               {
                  allCellsInSameRow = false;
                  break;
               }
            }

            if (allCellsInSameRow)
               selRowIndex = tempRowIndex;
         }

         return selRowIndex;
      }

      /// <summary>
      /// Example with three rows: row 0 enables only move down, row 1 enables both, row 2 enables
      /// only move up; with one row, row 0 disables both.
      /// </summary>
      private void EnableMoveBtns()
      {
         int selRowIndex = GetSelectedRowIndex();

         if (selRowIndex > -1)
         {
            if (selRowIndex > 0)
            {
               m_btnMoveUp.Enabled = true;
            }
            else
            {
               m_btnMoveUp.Enabled = false;
            }

            if (selRowIndex == (this.m_GridLibSelection.Rows.Count - 1) && selRowIndex > -1)
            {
               m_btnMoveDown.Enabled = false;
            }
            else
            {
               m_btnMoveDown.Enabled = true;
            }
         }
         else
         {
            m_btnMoveUp.Enabled = false;
            m_btnMoveDown.Enabled = false;
         }
      }
      #endregion

      #region Add/Remove

      /// <summary>
      /// Picks a start folder from the last listed library, lets the user pick library files, then
      /// appends each new file as a grid row together with new selection and default search
      /// parameter entries. Duplicates and network CDB files are skipped and reported in one
      /// message box afterwards.
      /// </summary>
      private void m_btnAddLibrary_Click(object sender, EventArgs e)
      {
         //str is empty i.e no file has been selected
         string prevFile = string.Empty;
         string[] prevFileNames = new string[] { string.Empty };
         if (m_latestIndex >= 0)
         {
            string latestPath = m_CurrentPSetMultiLibSelection.GetPSetLibrarySelection(m_latestIndex).SpectralLibraryPath;
            // Splits the last library path at its final separator; for "Libs\demo.L" pos is 4, the
            // folder is "Libs" and the preselected file name is "demo.L".
            int pos = latestPath.LastIndexOf(Path.DirectorySeparatorChar);
            if (pos != -1)
            {
               m_libraryPath = latestPath.Substring(0, pos);
               prevFile = latestPath.Substring(pos + 1, latestPath.Length - pos - 1);
               prevFileNames = new string[] { prevFile };
            }
            // With no folder known from the list, the first existing folder among the AMRT
            // database path and the two spectral library paths is used, falling back to the
            // customer home path.
            if (m_libraryPath == string.Empty)
            {
               string amrtPathDirectory = CoreUtilities.AMRTDatabasePath();
               string csSpecLibraryPath = CoreUtilities.CsSpecLibraryPath(); 
               string mhSpecLibraryPath = CoreUtilities.MhSpecLibraryPath();

               if (Directory.Exists(amrtPathDirectory))
                  m_libraryPath = amrtPathDirectory;
               else if (Directory.Exists(csSpecLibraryPath))
                  m_libraryPath = csSpecLibraryPath;
               else if (Directory.Exists(mhSpecLibraryPath))
                  m_libraryPath = mhSpecLibraryPath;
               else
                  m_libraryPath = CoreUtilities.GetCustomerHomePath();
            }
         }
         else
         {
            // With an empty list the dialog starts in the AMRT database path without checking that
            // it exists.
            m_libraryPath = CoreUtilities.AMRTDatabasePath(); // For the first time library addition.
         }

         
         LibraryFileDialogMethodOpenControl libraryFileDialogControl = new LibraryFileDialogMethodOpenControl();
         // The filter lets the dialog show .xml, .L and .cdb files.
         libraryFileDialogControl.Initialize(Properties.Resource.LXMLFile, "*.xml,*.L,*.cdb", m_libraryPath, prevFileNames);

         //Create a dialog box with specification and initial directory
         ITallalorFileSelectionDialog selFileDlg = QualFileDialogHelper.CreateFileDialogAndSetParameters(true, string.Empty, string.Empty, Properties.Resource.DialogTitle, DialogMode.LoadOne, m_libraryPath, false, libraryFileDialogControl);

         bool networkFilelLibSelectedFailure = false;

         List<string> duplicateLibrarySelected = new List<string>();

          //Open the file dialog
         if (selFileDlg.ShowDialog() == true)
         {
            // for each file let spectral search decide which search to use
            string[] libraryPath = selFileDlg.SelectedFilePaths;
            IPSetLibrarySelection pSetLibrarySelection = null;
            IPSetLibrarySearchParameters pSetLibSearchParameter = null;
            foreach (string librarypath in libraryPath)
            {
               // A path already in the selection list is not added again but collected for the
               // message below.
               if (m_CurrentPSetMultiLibSelection.Exists(librarypath))
               {
                  duplicateLibrarySelected.Add(librarypath);
                  continue;
               }

               if (SpectralLibrarySearch.IsCDBNetworkFile(librarypath))
               {
                  networkFilelLibSelectedFailure = true;
                  continue;
               }

               int selRowIndex = GetSelectedRowIndex();
               if (selRowIndex > -1)
                  m_previousIndex = selRowIndex;

               // The grid row, the selection entry and the search parameter entry are appended
               // together so row m_latestIndex matches index m_latestIndex in both lists.
               m_GridLibSelection.Rows.Add();
               m_latestIndex = m_latestIndex + 1;
               pSetLibrarySelection = new PSetLibrarySelection();
               pSetLibrarySelection.SpectralLibraryPath = librarypath;
               m_CurrentPSetMultiLibSelection.Append(pSetLibrarySelection);
               pSetLibSearchParameter = new PSetLibrarySearchParameters();
               m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.Append(pSetLibSearchParameter);

               this.m_GridLibSelection.Rows[m_latestIndex].Cells[0].Value = librarypath;
               LibrarySearchType tempVal = SpectralLibrarySearch.WhichLibrarySearch(librarypath);
               // As in PopulateUIControl, only Standard libraries get an editable forward score
               // cell.
               if (tempVal == LibrarySearchType.Standard)
               {
                  this.m_GridLibSelection.Rows[m_latestIndex].Cells[1].Value = pSetLibSearchParameter[PSetLibrarySearchParameters.KeyMinForwardMatchScore].ValueString;
               }
               else
               {
                  this.m_GridLibSelection.Rows[m_latestIndex].Cells[1].Value = "-";
                  this.m_GridLibSelection.Rows[m_latestIndex].Cells[1].ReadOnly = true;
               }
               this.m_GridLibSelection.Rows[m_latestIndex].Cells[2].Value = pSetLibSearchParameter[PSetLibrarySearchParameters.KeyMinReverseMatchScore].ValueString;

               // The newly added row becomes the only selected row, so after several files the
               // last one added is selected.
               this.m_GridLibSelection.ClearSelection();
               this.m_GridLibSelection.Rows[m_latestIndex].Selected = true;          
            }
         }

         CheckForChangesAndSetIcon();
         ValidateCurrentParameterSet();

         EnableMoveBtns();

         String addLibraryFailureMessage = string.Empty;

         // A skipped network file is reported in place of any duplicate message; for duplicates,
         // one path gives the single message, 2 to 20 paths are listed one per line, and more than
         // 20 give a general message.
         if(networkFilelLibSelectedFailure)
         {
            addLibraryFailureMessage = Properties.Resource.LibAddErrNetworkFile;
         }
         else if (duplicateLibrarySelected.Count > 0)
         {
            if (duplicateLibrarySelected.Count == 1)
            {
               addLibraryFailureMessage = string.Format(Properties.Resource.SingleLibAddError, duplicateLibrarySelected[0]);
            }
            else if (duplicateLibrarySelected.Count <= 20)
            {//20 is arbitrary value

               string duplicateLibrarySelectedString = string.Empty;
               foreach (string duplicateFilePath in duplicateLibrarySelected)
               {
                  duplicateLibrarySelectedString = duplicateLibrarySelectedString + duplicateFilePath + System.Environment.NewLine;
               }

               addLibraryFailureMessage = string.Format(Properties.Resource.MultipleLibAddError, duplicateLibrarySelectedString);
            }
            else
            {
               addLibraryFailureMessage = Properties.Resource.LibAddError;
            }
         }

         if (addLibraryFailureMessage != string.Empty)
         {
            MessageBox.Show(addLibraryFailureMessage, Application.ProductName);
         }
      }

      /// <summary>
      /// Removes each selected row from the grid and the matching entries from both lists by the
      /// same index, keeping row and list indexes aligned, then reselects the row of the first
      /// selected cell if the grid left cells but no full row selected.
      /// </summary>
      private void m_btnRemoveLibrary_Click(object sender, EventArgs e)
      {
         foreach (DataGridViewRow dgRow in m_GridLibSelection.SelectedRows)
         {
            int rowIndex = dgRow.Index;
            m_previousIndex = dgRow.Index;
            int newRowIndex = rowIndex;
            
            if (rowIndex < (m_GridLibSelection.Rows.Count - 1))
            {
               newRowIndex = rowIndex + 1;
            }
            else if (rowIndex == (m_GridLibSelection.Rows.Count - 1) && rowIndex > 0)
            {
               newRowIndex = rowIndex - 1;
            }

            m_GridLibSelection.Rows.RemoveAt(rowIndex);
            m_CurrentPSetMultiLibSelection.RemoveByIndex(rowIndex);
            m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.RemoveByIndex(rowIndex);
            // m_latestIndex drops by one so it stays at row count minus one.
            m_latestIndex = m_latestIndex - 1;

            if (m_GridLibSelection.SelectedCells.Count > 0 && m_GridLibSelection.SelectedRows.Count == 0)
            {
               newRowIndex = m_GridLibSelection.SelectedCells[0].RowIndex;
               m_GridLibSelection.Rows[newRowIndex].Selected = true;
            }

            EnableMoveBtns();
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
         }
      }
      #endregion

      #region MoveUpDown

      /// <summary>
      /// m_btnMoveUp_Click
      /// 
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void m_btnMoveUp_Click(object sender, EventArgs e)
      {
         try
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            int selRowIndex = GetSelectedRowIndex();

            if (selRowIndex > -1)
            {
               m_moveUpOrDown = true;
               m_CurrentPSetMultiLibSelection.MoveUp(selRowIndex);
               m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.MoveUp(selRowIndex);

               object val;
               val = m_GridLibSelection.Rows[selRowIndex - 1].Cells[0].Value;
               m_GridLibSelection.Rows[selRowIndex - 1].Cells[0].Value = m_GridLibSelection.Rows[selRowIndex].Cells[0].Value;
               m_GridLibSelection.Rows[selRowIndex].Cells[0].Value = val;
               val = m_GridLibSelection.Rows[selRowIndex - 1].Cells[1].Value;
               // The forward score cell's ReadOnly flag moves with its row, since it depends on
               // the library type of that row.
               bool forwardCellReadOnly = m_GridLibSelection.Rows[selRowIndex - 1].Cells[1].ReadOnly;
               m_GridLibSelection.Rows[selRowIndex - 1].Cells[1].Value = m_GridLibSelection.Rows[selRowIndex].Cells[1].Value;
               m_GridLibSelection.Rows[selRowIndex - 1].Cells[1].ReadOnly = m_GridLibSelection.Rows[selRowIndex].Cells[1].ReadOnly;
               m_GridLibSelection.Rows[selRowIndex].Cells[1].Value = val;
               m_GridLibSelection.Rows[selRowIndex].Cells[1].ReadOnly = forwardCellReadOnly;
               val = m_GridLibSelection.Rows[selRowIndex - 1].Cells[2].Value;
               m_GridLibSelection.Rows[selRowIndex - 1].Cells[2].Value = m_GridLibSelection.Rows[selRowIndex].Cells[2].Value;
               m_GridLibSelection.Rows[selRowIndex].Cells[2].Value = val;

               // The moved row stays selected at its new position, which also updates the move
               // buttons.
               m_GridLibSelection.ClearSelection();
               m_GridLibSelection.Rows[selRowIndex - 1].Selected = true;
               EnableMoveBtns();
               CheckForChangesAndSetIcon();
               ValidateCurrentParameterSet();
               m_moveUpOrDown = false;
            }
         }
         finally
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
         }
      }

      /// <summary>
      /// m_btnMoveDown_Click
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void m_btnMoveDown_Click(object sender, EventArgs e)
      {
         try
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            int selRowIndex = GetSelectedRowIndex();

            if (selRowIndex > -1)
            {
               m_moveUpOrDown = true;
               m_CurrentPSetMultiLibSelection.MoveDown(selRowIndex);
               m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.MoveDown(selRowIndex);

               object val;
               val = m_GridLibSelection.Rows[selRowIndex + 1].Cells[0].Value;
               m_GridLibSelection.Rows[selRowIndex + 1].Cells[0].Value = m_GridLibSelection.Rows[selRowIndex].Cells[0].Value;
               m_GridLibSelection.Rows[selRowIndex].Cells[0].Value = val;
               val = m_GridLibSelection.Rows[selRowIndex + 1].Cells[1].Value;
               bool forwardCellReadOnly = m_GridLibSelection.Rows[selRowIndex + 1].Cells[1].ReadOnly;
               m_GridLibSelection.Rows[selRowIndex + 1].Cells[1].Value = m_GridLibSelection.Rows[selRowIndex].Cells[1].Value;
               m_GridLibSelection.Rows[selRowIndex + 1].Cells[1].ReadOnly = m_GridLibSelection.Rows[selRowIndex].Cells[1].ReadOnly;
               m_GridLibSelection.Rows[selRowIndex].Cells[1].Value = val;
               m_GridLibSelection.Rows[selRowIndex].Cells[1].ReadOnly = forwardCellReadOnly;
               val = m_GridLibSelection.Rows[selRowIndex + 1].Cells[2].Value;
               m_GridLibSelection.Rows[selRowIndex + 1].Cells[2].Value = m_GridLibSelection.Rows[selRowIndex].Cells[2].Value;
               m_GridLibSelection.Rows[selRowIndex].Cells[2].Value = val;

               m_GridLibSelection.ClearSelection();
               m_GridLibSelection.Rows[selRowIndex + 1].Selected = true;
               EnableMoveBtns();
               CheckForChangesAndSetIcon();
               ValidateCurrentParameterSet();
               m_moveUpOrDown = false;
            }
         }
         finally
         {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
         }
      }
      #endregion

      #region Event Handlers
      /// <summary>
      /// Passes mouse presses on a group box to this control's own mouse down handling.
      /// </summary>
      private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
      {
         this.OnMouseDown(e);
      }

      /// <summary>
      /// Ends a pending grid cell warning: restores the cell's earlier ErrorText from its Tag,
      /// clears the warning icon, sets the timer back to 2000 ms and redraws the grid change icon
      /// from a fresh comparison with the original lists. Does nothing when no warning cell is set.
      /// </summary>
      private void ClearCellWarning()
      {
         if (m_WarningCellInitialEvent != null)
         {
            //to refresh cell
            m_WarningCellInitialEvent.ErrorText = m_WarningCellInitialEvent.Tag as string;
            m_WarningCellInitialEvent.Tag = string.Empty;
            m_WarningCellInitialEvent = null;
            m_WarningProvider.SetError(m_GridLibSelection, string.Empty);
            m_Timer.Interval = 2000;

            if (!m_CurrentPSetMultiLibSelection.Equals(m_OriginalPSetMultiLibSelection))
            {
               UIControlUtilities.ClearIcons(m_GridLibSelection, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
               m_ChangeProvider.SetError(m_GridLibSelection, Properties.Resource.mesg_ValueChange);
            }
            else if (!m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.Equals(m_OriginalPSetLibrarySearch.PSetMultipleLibrarySearchParameters))
            {
               UIControlUtilities.ClearIcons(m_GridLibSelection, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
               m_ChangeProvider.SetError(m_GridLibSelection, Properties.Resource.mesg_ValueChange);
            }
            else
            {
               m_ChangeProvider.SetError(m_GridLibSelection, string.Empty);
            }
         }
      }

      /// <summary>
      /// Marks the grid when the library list or its per-library scores differ from the originals,
      /// and each other control whose parameter differs from the original set, with the change
      /// icon.
      /// </summary>
      private void CheckForChangesAndSetIcon()
      {
         if (!m_ShowErrorProviderIcons || m_CurrentPSetLibrarySearch == null || m_OriginalPSetLibrarySearch == null)
         {
            return;
         }
         if ((m_CurrentPSetMultiLibSelection != null && !m_CurrentPSetMultiLibSelection.Equals(m_OriginalPSetMultiLibSelection))
             || !m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.Equals(m_OriginalPSetLibrarySearch.PSetMultipleLibrarySearchParameters))
         {
            UIControlUtilities.ClearIcons(m_GridLibSelection, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            m_ChangeProvider.SetError(m_GridLibSelection, Properties.Resource.mesg_ValueChange);
         }
         else
         {
            m_ChangeProvider.SetError(m_GridLibSelection, string.Empty);
         }
         // The remaining controls get their change icons from a comparison of the library search
         // sets.
         ParamChangeIcons.SetChangeIcons(this, m_CurrentPSetLibrarySearch, m_OriginalPSetLibrarySearch, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
      }

      /// <summary>
      /// Fires after a warning has been shown for the timer interval and clears it.
      /// </summary>
      private void OnTimerTick(object sender, EventArgs e)
      {
         ClearCellWarning();
         UIControlUtilities.HandleTimerEvent(this.m_Timer);
      }

      /// <summary>
      /// On each key press in the hit count box: if the box shows an error or warning, its icons
      /// are cleared and the partial-data event is fired; otherwise the event is fired only on the
      /// first key press since the parameter sets were last assigned.
      /// </summary>
      private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
      {
         Control control = sender as Control;
         if (this.m_ErrorProvider.GetError(control) != "" ||
               this.m_WarningProvider.GetError(control) != "")
         {
            this.ClearIcons(control);

            ParamControlPartialDataEventHandler handler = PartialDataChangeEvent;
            EventHelper.FireEventAsynchronously(handler, new object[] { this, EventArgs.Empty });
         }
         else
         {
            if (!m_EventRaised)  //Raise and event only once
            {
               ParamControlPartialDataEventHandler handler = PartialDataChangeEvent;
               EventHelper.FireEventAsynchronously(handler, new object[] { this, EventArgs.Empty });
               m_EventRaised = true;
            }
         }
      }

      /// <summary>
      /// The helper writes the text box value into the library search set; icons and validation are
      /// refreshed only when it reports success.
      /// </summary>
      private void TextBox_Validating(object sender, CancelEventArgs e)
      {
         if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetLibrarySearch, m_WarningProvider, m_Timer,
                               m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
         {
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
         }          
      }

      /// <summary>
      /// m_radioBtnAll_Click
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void m_radioBtnAll_Click(object sender, EventArgs e)
      {
         // Writes the chosen mode straight into the current set; the Click handlers are detached
         // while PopulateUIControl sets Checked.
         m_CurrentPSetLibrarySearch.MultipleLibSearchType = MultipleLibrarySearchType.All;
         CheckForChangesAndSetIcon();
         ValidateCurrentParameterSet();         
      }

      /// <summary>
      /// m_radioBtnStopWhenFound_Click
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void m_radioBtnStopWhenFound_Click(object sender, EventArgs e)
      {
         m_CurrentPSetLibrarySearch.MultipleLibSearchType = MultipleLibrarySearchType.StopWhenFound;
         CheckForChangesAndSetIcon();
         ValidateCurrentParameterSet();
      }
      #endregion

      #region Grid related

      /// <summary>
      /// Parses the typed score with invariant culture into a clone of the row's search parameters
      /// and stores the clone only after the parse and the property set succeed, so a failure
      /// leaves the stored row unchanged. The path column and read-only cells are skipped. Failures
      /// show a warning on the cell and the grid for 10000 ms without cancelling the edit.
      /// </summary>
      private void m_GridLibSelection_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
      {
         string displayName = string.Empty;
         try
         {
            if (e.ColumnIndex == 0 || this.m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly)
            {
               return;
            }

            IPSetLibrarySearchParameters pSet = m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.GetPSetLibrarySearchParameters(e.RowIndex).Clone();

            if (e.ColumnIndex == 1)
            {
               // The limit text is read before parsing so the catch blocks can include it in the
               // message.
               displayName = pSet[PSetLibrarySearchParameters.KeyMinForwardMatchScore].LimitString(true);
               pSet.MinForwardMatchScore = Convert.ToDouble(e.FormattedValue, NumberFormatInfo.InvariantInfo);
            }
            else if (e.ColumnIndex == 2)
            {
               displayName = pSet[PSetLibrarySearchParameters.KeyMinReverseMatchScore].LimitString(true);
               pSet.MinReverseMatchScore = Convert.ToDouble(e.FormattedValue, NumberFormatInfo.InvariantInfo);
            }
            m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.SetPSetLibrarySearchParameters(e.RowIndex, pSet);
            // we've cloned pSet so we need to set it back
            
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
                     
         }
         catch (FormatException)
         {            
            string messageVeiw = string.Empty;
            // An empty entry is shown as two quote marks in the message, so the message is not
            // left with a blank value.
            if (e.FormattedValue.ToString() == string.Empty)
            {
               messageVeiw = String.Format(Properties.Resource.NotValidVal, "\"\"", String.Format(Properties.Resource.Msg_LimitString, displayName));
            }
            else
            {
               messageVeiw = String.Format(Properties.Resource.NotValidVal, e.FormattedValue.ToString(), String.Format(Properties.Resource.Msg_LimitString, displayName));
            }
             // The cell's earlier ErrorText is kept in its Tag so ClearCellWarning can restore it
             // when the warning ends.
             m_WarningCellInitialEvent = this.m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex];
             this.m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = this.m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
             this.m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = messageVeiw;             
             m_ChangeProvider.SetError(this.m_GridLibSelection, string.Empty);
             m_WarningProvider.SetError(this.m_GridLibSelection, messageVeiw);
             m_Timer.Interval = 10000;
             m_Timer.Enabled = true;
             m_Timer.Start();
         }
         catch (SystemException ex) //This is a generic catch
         {
            // Any other system exception, such as one from the score setter, uses the exception
            // message in place of the limit text.
            string messageVeiw = String.Format(Properties.Resource.NotValidVal, e.FormattedValue.ToString(), ex.Message);
            m_WarningCellInitialEvent = this.m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex];
            this.m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = this.m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
            this.m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = messageVeiw;
            m_ChangeProvider.SetError(this.m_GridLibSelection, string.Empty);
            m_WarningProvider.SetError(this.m_GridLibSelection, messageVeiw);
            m_Timer.Interval = 10000;
            m_Timer.Enabled = true;
            m_Timer.Start();
         }
      }

      /// <summary>
      /// Starting a new edit ends any pending warning first.
      /// </summary>
      private void m_GridLibSelection_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
      {
         ClearCellWarning();
      }

      /// <summary>
      /// Rewrites the edited score cell from the stored parameters, so after a failed parse the
      /// cell shows the last stored value again, not the rejected text.
      /// </summary>
      private void m_GridLibSelection_CellValidated(object sender, DataGridViewCellEventArgs e)
      {
         if (e.ColumnIndex == 0 || m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly)
         {
            return;
         }

         IPSetLibrarySearchParameters pSet = m_CurrentPSetLibrarySearch.PSetMultipleLibrarySearchParameters.GetPSetLibrarySearchParameters(e.RowIndex);
         if (e.ColumnIndex == 1)
         {
            m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = pSet[PSetLibrarySearchParameters.KeyMinForwardMatchScore].ValueString;
         }
         else if (e.ColumnIndex == 2)
         {
            m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = pSet[PSetLibrarySearchParameters.KeyMinReverseMatchScore].ValueString;
         }

      }

      /// <summary>
      /// Paints each data cell without its error icon part, then draws the warning icon in the
      /// error icon bounds only for the current warning cell, so other cells with error text show
      /// no icon. Header cells leave Handled false.
      /// </summary>
      private void m_GridLibSelection_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
      {
         e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);

         if (e.ColumnIndex > -1 && e.RowIndex > -1)
         {
            if (m_GridLibSelection[e.ColumnIndex, e.RowIndex].ErrorText != string.Empty)
            {
               // ErrorIconBounds is relative to the cell, so the cell's position is added to place
               // the icon in grid coordinates.
               Rectangle r = m_GridLibSelection[e.ColumnIndex, e.RowIndex].ErrorIconBounds;
               r.X = r.X + e.CellBounds.X;
               r.Y = r.Y + e.CellBounds.Y;

               if (m_WarningCellInitialEvent != null && m_WarningCellInitialEvent == m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex])
               {
                  e.Graphics.DrawImage(warningIcon, r);
               }
            }

            e.Handled = true;
         }

      }

      /// <summary>
      /// Repaints the cell so CellPainting can add or remove the warning icon, and mirrors the
      /// error text into the cell tooltip.
      /// </summary>
      private void m_GridLibSelection_CellErrorTextChanged(object sender, DataGridViewCellEventArgs e)
      {
         m_GridLibSelection.InvalidateCell(m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex]);
         m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = m_GridLibSelection.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
      }

      /// <summary>
      /// Scrolls so the selected row is the first one shown, then updates the move buttons.
      /// </summary>
      private void m_GridLibSelection_SelectionChanged(object sender, EventArgs e)
      {
         if (m_GridLibSelection.SelectedRows.Count > 0)
         {
            m_GridLibSelection.FirstDisplayedScrollingRowIndex = m_GridLibSelection.SelectedRows[0].Index;
         }

         EnableMoveBtns();
      }
      #endregion

      #region Component Designer generated code

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Designer layout. The grid allows no user row adds, deletes or multiselect; its three
      /// columns hold the path, read-only with fill weight 60, and the forward and reverse scores
      /// with weight 20 each, so the path gets 60 percent of the width.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnifiedLibrarySearchUIControl));
         DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
         DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
         this.m_grpBoxLibrarySelection = new GroupBox();
         this.m_GridLibSelection = new DataGridView();
         this.m_btnRemoveLibrary = new Button();
         this.m_btnAddLibrary = new Button();
         this.m_btnMoveDown = new Button();
         this.m_btnMoveUp = new Button();
         this.m_grpBoxMgrpSearchSettings = new GroupBox();
         this.m_lblMaxHitCount = new Label();
         this.m_txtMaxHitCount = new TextBox();
         this.m_grpMultiLibSearchType = new GroupBox();
         this.m_radioBtnAll = new RadioButton();
         this.m_radioBtnStopWhenFound = new RadioButton();
         this.m_gridToolTip = new ToolTip(this.components);
         this.m_dataGridViewTextBoxColumnTimedTime = new DataGridViewTextBoxColumn();
         this.m_dataGridViewComboBoxColumnTimedEvent = new DataGridViewTextBoxColumn();
         this.m_dataGridViewComboBoxColumnTimedValue = new DataGridViewTextBoxColumn();
         ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
         this.m_grpBoxLibrarySelection.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.m_GridLibSelection)).BeginInit();
         this.m_grpBoxMgrpSearchSettings.SuspendLayout();
         this.m_grpMultiLibSearchType.SuspendLayout();
         this.SuspendLayout();
         // 
         // m_grpBoxLibrarySelection
         // 
         this.m_grpBoxLibrarySelection.Controls.Add(this.m_GridLibSelection);
         this.m_grpBoxLibrarySelection.Controls.Add(this.m_btnRemoveLibrary);
         this.m_grpBoxLibrarySelection.Controls.Add(this.m_btnAddLibrary);
         this.m_grpBoxLibrarySelection.Controls.Add(this.m_btnMoveDown);
         this.m_grpBoxLibrarySelection.Controls.Add(this.m_btnMoveUp);
         resources.ApplyResources(this.m_grpBoxLibrarySelection, "m_grpBoxLibrarySelection");
         this.m_grpBoxLibrarySelection.Name = "m_grpBoxLibrarySelection";
         this.m_grpBoxLibrarySelection.TabStop = false;
         // 
         // m_GridLibSelection
         // 
         this.m_GridLibSelection.AllowUserToAddRows = false;
         this.m_GridLibSelection.AllowUserToDeleteRows = false;
         this.m_GridLibSelection.AllowUserToResizeRows = false;
         this.m_GridLibSelection.BackgroundColor = SystemColors.Control;
         this.m_GridLibSelection.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.m_GridLibSelection.Columns.AddRange(new DataGridViewColumn[] {
            this.m_dataGridViewTextBoxColumnTimedTime,
            this.m_dataGridViewComboBoxColumnTimedEvent,
            this.m_dataGridViewComboBoxColumnTimedValue});
         this.m_ErrorProvider.SetIconAlignment(this.m_GridLibSelection, ((ErrorIconAlignment)(resources.GetObject("m_GridLibSelection.IconAlignment"))));
         this.m_WarningProvider.SetIconAlignment(this.m_GridLibSelection, ((ErrorIconAlignment)(resources.GetObject("m_GridLibSelection.IconAlignment1"))));
         this.m_ChangeProvider.SetIconAlignment(this.m_GridLibSelection, ((ErrorIconAlignment)(resources.GetObject("m_GridLibSelection.IconAlignment2"))));
         resources.ApplyResources(this.m_GridLibSelection, "m_GridLibSelection");
         this.m_GridLibSelection.MultiSelect = false;
         this.m_GridLibSelection.Name = "m_GridLibSelection";
         this.m_GridLibSelection.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
         // 
         // m_btnRemoveLibrary
         // 
         resources.ApplyResources(this.m_btnRemoveLibrary, "m_btnRemoveLibrary");
         this.m_btnRemoveLibrary.Name = "m_btnRemoveLibrary";
         this.m_btnRemoveLibrary.UseVisualStyleBackColor = true;
         this.m_btnRemoveLibrary.Click += new EventHandler(this.m_btnRemoveLibrary_Click);
         // 
         // m_btnAddLibrary
         // 
         resources.ApplyResources(this.m_btnAddLibrary, "m_btnAddLibrary");
         this.m_btnAddLibrary.Name = "m_btnAddLibrary";
         this.m_btnAddLibrary.UseVisualStyleBackColor = true;
         this.m_btnAddLibrary.Click += new EventHandler(this.m_btnAddLibrary_Click);
         // 
         // m_btnMoveDown
         // 
         resources.ApplyResources(this.m_btnMoveDown, "m_btnMoveDown");
         this.m_btnMoveDown.Name = "m_btnMoveDown";
         this.m_btnMoveDown.UseVisualStyleBackColor = true;
         this.m_btnMoveDown.Click += new EventHandler(this.m_btnMoveDown_Click);
         // 
         // m_btnMoveUp
         // 
         resources.ApplyResources(this.m_btnMoveUp, "m_btnMoveUp");
         this.m_btnMoveUp.Name = "m_btnMoveUp";
         this.m_btnMoveUp.UseVisualStyleBackColor = true;
         this.m_btnMoveUp.Click += new EventHandler(this.m_btnMoveUp_Click);
         // 
         // m_grpBoxMgrpSearchSettings
         // 
         this.m_grpBoxMgrpSearchSettings.Controls.Add(this.m_lblMaxHitCount);
         this.m_grpBoxMgrpSearchSettings.Controls.Add(this.m_txtMaxHitCount);
         resources.ApplyResources(this.m_grpBoxMgrpSearchSettings, "m_grpBoxMgrpSearchSettings");
         this.m_grpBoxMgrpSearchSettings.Name = "m_grpBoxMgrpSearchSettings";
         this.m_grpBoxMgrpSearchSettings.TabStop = false;
         // 
         // m_lblMaxHitCount
         // 
         resources.ApplyResources(this.m_lblMaxHitCount, "m_lblMaxHitCount");
         this.m_lblMaxHitCount.Name = "m_lblMaxHitCount";
         // 
         // m_txtMaxHitCount
         // 
         resources.ApplyResources(this.m_txtMaxHitCount, "m_txtMaxHitCount");
         this.m_txtMaxHitCount.Name = "m_txtMaxHitCount";
         // 
         // m_grpMultiLibSearchType
         // 
         this.m_grpMultiLibSearchType.Controls.Add(this.m_radioBtnAll);
         this.m_grpMultiLibSearchType.Controls.Add(this.m_radioBtnStopWhenFound);
         resources.ApplyResources(this.m_grpMultiLibSearchType, "m_grpMultiLibSearchType");
         this.m_grpMultiLibSearchType.Name = "m_grpMultiLibSearchType";
         this.m_grpMultiLibSearchType.TabStop = false;
         // 
         // m_radioBtnAll
         // 
         resources.ApplyResources(this.m_radioBtnAll, "m_radioBtnAll");
         this.m_radioBtnAll.Name = "m_radioBtnAll";
         this.m_radioBtnAll.TabStop = true;
         this.m_radioBtnAll.UseVisualStyleBackColor = true;
         // 
         // m_radioBtnStopWhenFound
         // 
         resources.ApplyResources(this.m_radioBtnStopWhenFound, "m_radioBtnStopWhenFound");
         this.m_radioBtnStopWhenFound.Name = "m_radioBtnStopWhenFound";
         this.m_radioBtnStopWhenFound.TabStop = true;
         this.m_radioBtnStopWhenFound.UseVisualStyleBackColor = true;
         // 
         // m_dataGridViewTextBoxColumnTimedTime
         // 
         this.m_dataGridViewTextBoxColumnTimedTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
         dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
         this.m_dataGridViewTextBoxColumnTimedTime.DefaultCellStyle = dataGridViewCellStyle1;
         this.m_dataGridViewTextBoxColumnTimedTime.FillWeight = 60F;
         resources.ApplyResources(this.m_dataGridViewTextBoxColumnTimedTime, "m_dataGridViewTextBoxColumnTimedTime");
         this.m_dataGridViewTextBoxColumnTimedTime.Name = "m_dataGridViewTextBoxColumnTimedTime";
         this.m_dataGridViewTextBoxColumnTimedTime.ReadOnly = true;
         this.m_dataGridViewTextBoxColumnTimedTime.SortMode = DataGridViewColumnSortMode.NotSortable;
         // 
         // m_dataGridViewComboBoxColumnTimedEvent
         // 
         this.m_dataGridViewComboBoxColumnTimedEvent.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
         dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
         this.m_dataGridViewComboBoxColumnTimedEvent.DefaultCellStyle = dataGridViewCellStyle2;
         this.m_dataGridViewComboBoxColumnTimedEvent.FillWeight = 20F;
         resources.ApplyResources(this.m_dataGridViewComboBoxColumnTimedEvent, "m_dataGridViewComboBoxColumnTimedEvent");
         this.m_dataGridViewComboBoxColumnTimedEvent.Name = "m_dataGridViewComboBoxColumnTimedEvent";
         this.m_dataGridViewComboBoxColumnTimedEvent.SortMode = DataGridViewColumnSortMode.NotSortable;
         // 
         // m_dataGridViewComboBoxColumnTimedValue
         // 
         this.m_dataGridViewComboBoxColumnTimedValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
         dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
         this.m_dataGridViewComboBoxColumnTimedValue.DefaultCellStyle = dataGridViewCellStyle3;
         this.m_dataGridViewComboBoxColumnTimedValue.FillWeight = 20F;
         resources.ApplyResources(this.m_dataGridViewComboBoxColumnTimedValue, "m_dataGridViewComboBoxColumnTimedValue");
         this.m_dataGridViewComboBoxColumnTimedValue.Name = "m_dataGridViewComboBoxColumnTimedValue";
         this.m_dataGridViewComboBoxColumnTimedValue.SortMode = DataGridViewColumnSortMode.NotSortable;
         // 
         // UnifiedLibrarySearchUIControl
         // 
         this.AutoScaleMode = AutoScaleMode.Inherit;
         this.Controls.Add(this.m_grpMultiLibSearchType);
         this.Controls.Add(this.m_grpBoxMgrpSearchSettings);
         this.Controls.Add(this.m_grpBoxLibrarySelection);
         this.Name = "UnifiedLibrarySearchUIControl";
         resources.ApplyResources(this, "$this");
         this.Controls.SetChildIndex(this.m_grpBoxLibrarySelection, 0);
         this.Controls.SetChildIndex(this.m_grpBoxMgrpSearchSettings, 0);
         this.Controls.SetChildIndex(this.m_grpMultiLibSearchType, 0);
         ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
         this.m_grpBoxLibrarySelection.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.m_GridLibSelection)).EndInit();
         this.m_grpBoxMgrpSearchSettings.ResumeLayout(false);
         this.m_grpBoxMgrpSearchSettings.PerformLayout();
         this.m_grpMultiLibSearchType.ResumeLayout(false);
         this.m_grpMultiLibSearchType.PerformLayout();
         this.ResumeLayout(false);
      }
      #endregion

   }
}
