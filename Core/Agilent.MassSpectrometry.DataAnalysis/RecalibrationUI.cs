/*
 * Implements a Windows Forms control that recalibrates a time-of-flight spectrum's traditional
 * two-coefficient calibration against a reference mass list. IRecalibrationUI.Initialize takes the
 * spectrum and clones its calibration twice. It then loads the reference mass file into the list
 * combo and fills a four-column grid (check, measured mass, known mass, ppm delta) by pairing peak
 * masses with known masses inside a ppm tolerance. Calculate fits new coefficients from the
 * checked pairs, and Apply writes the edited coefficients back and re-expresses the table under
 * them. Full table rebuilds end with the same uncheck, sort, format, statistics and calc-flag
 * steps, and the ParameterSets setter must supply the last calibration info before Initialize
 * runs.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis.pspl_sources.RecalibrationUIControl;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	public class RecalibrationUI : UserControl, IRecalibrationUI, IUIToolDisplay
	{
		#region Private Constants
		/// <summary>
		/// Longest file path shown in the file-name label before GetAbbreviatedFileName shortens
		/// it.
		/// </summary>
		private const int MAX_FILE_LENGTH = 30;
		/// <summary>
		/// These keys are shared by the grid columns and the data-source columns built in
		/// InitializeComponent. Row arrays added to the data source list their values in the order
		/// check, measured, known, delta.
		/// </summary>
		private const string MEASURED_MASS_COL_KEY = "measuredMassColumn";
		private const string KNOWN_MASS_COL_KEY = "knownMassColumn";
		private const string CHECKBOX_COL_KEY = "checkBoxColumn";
		private const string DELTA_COL_KEY = "deltaColumn";

        /// <summary>
        /// Inclusive bounds for the A coefficient typed on the coefficients tab;
        /// m_TextCurrentA_Validating rejects anything outside them.
        /// </summary>
        private const double MIN_A = 0.0001;
        private const double MAX_A = 0.001;

        /// <summary>
        /// Inclusive bounds for the t0 coefficient, enforced by m_TextCurrentT0_Validating.
        /// </summary>
        private const double MIN_T0 = 0.0;
        private const double MAX_T0 = 5000.0;
		#endregion

		#region Private members
		/// <summary>
		/// Calibration taken from the spectrum in Initialize. Peak-list masses are expressed in it,
		/// and it is handed back as the original parameter set.
		/// </summary>
		private IPSetTofCalibration		m_OriginalCal;
		/// <summary>
		/// Calibration that the masses in the measured column are expressed in. It starts as a
		/// clone of the original and is replaced by a clone of the current calibration on each
		/// Apply; its coefficients appear in the read-only labels.
		/// </summary>
		private IPSetTofCalibration		m_MeasuredCal;
		/// <summary>
		/// Working calibration that Calculate refits and Apply writes typed coefficients into; its
		/// coefficients fill the editable text boxes.
		/// </summary>
		private IPSetTofCalibration		m_CurrentCal;

		/// <summary>
		/// Original and current last-calibration parameter sets, assigned only through the
		/// ParameterSets setter. The current one holds the tolerance, mass list file and list name
		/// that this control reads and writes.
		/// </summary>
		private IPSetLastCalibrationInfo		m_OriginalLastCalibInfo;
		private IPSetLastCalibrationInfo		m_LastCalibrationInfo;
		/// <summary>
		/// Reader created in Initialize; it must exist before the file buttons or the list combo
		/// are used.
		/// </summary>
		private MassListReader m_masslistreader;
		private ITofSpectrum m_TofSpectrum;

		private CoreUIErrorProvider m_WarningProvider;
		private Timer m_Timer;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager m_ToolTip;
		
		/// <summary>
		/// Last accepted coefficient values, restored into the text boxes when a typed value fails
		/// validation.
		/// </summary>
		private double m_LastT0Value;
		private double m_LastAValue;
		/// <summary>
		/// Mass cell value saved in BeforeCellUpdate so AfterCellUpdate can put it back when the
		/// new value is rejected.
		/// </summary>
		private object m_PrevCellValue;
		
		/// <summary>
		/// True when at least one checked row has both masses; recomputed by UpdateCalcAllowedFlag
		/// after table changes.
		/// </summary>
		private bool m_CalcAllowed;
		/// <summary>
		/// Set only after Initialize completes with a calibration. Calculate, Apply and Refresh do
		/// nothing, and HasData reports false, while it is false.
		/// </summary>
		private bool m_Initialized;

		/// <summary>
		/// Mean and sample standard deviation of the ppm deltas, kept so UpdatePrecision can
		/// reformat the labels without recomputing them.
		/// </summary>
		private double m_mean;
		private double m_stdDev;
		
		/// <summary>
		/// Sentinel combo item, compared by reference against the selection to mean that no
		/// reference mass list is used.
		/// </summary>
		private NoneOptionClass NONE_OPTION;
		#endregion

		#region Designer controls
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TabControl m_TabControl;
		private System.Windows.Forms.TabPage m_TabMassPage;
		private System.Windows.Forms.TabPage m_TabCoeffPage;
		private System.Windows.Forms.Label m_LabelMassList;
		private System.Windows.Forms.ComboBox m_ComboMassList;
		private System.Windows.Forms.Label m_LabelTolerance;
		private System.Windows.Forms.TextBox m_TextTolerance;
		private System.Windows.Forms.Label m_LabelMean;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label m_LabelStdDeviation;
		private System.Windows.Forms.GroupBox m_GroupBoxA;
		private System.Windows.Forms.GroupBox m_GroupBoxT0;
		private System.Windows.Forms.TextBox m_TextCurrentA;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label m_LabelCurrentA;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox m_TextCurrentT0;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label m_LabelCurrentT0;
		private System.Windows.Forms.Label label5;
		private Infragistics.Win.UltraWinGrid.UltraGrid m_TableMasses;
		private Infragistics.Win.UltraWinDataSource.UltraDataSource m_DataSource;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label m_LabelFileName;
		private System.Windows.Forms.Button m_BtnFileOpen;
		private System.Windows.Forms.Button m_BtnDefault;
		private System.Windows.Forms.Label lblPlusMinus;
		#endregion

		#region Constructor
        /// <summary>
        /// RecalibrationUI Constructor
        /// </summary>
        public RecalibrationUI()
		{
			// Designer controls must exist before Init configures grid columns and before the
			// handlers below are attached. The control stays disabled until Initialize succeeds.
			InitializeComponent();
			Init();
			
			// Event handlers attached to UI Controls
			m_TextTolerance.Validating += new CancelEventHandler(m_TextTolerance_Validating);
			m_TextTolerance.KeyDown += new KeyEventHandler(m_TextTolerance_KeyDown);
			m_TextCurrentA.Validating += new CancelEventHandler(m_TextCurrentA_Validating);
			m_TextCurrentT0.Validating += new CancelEventHandler(m_TextCurrentT0_Validating);
			m_TableMasses.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(m_TableMasses_CellDataError);
			m_TableMasses.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(m_TableMasses_AfterCellUpdate);
			m_TableMasses.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(m_TableMasses_CellChange);
			m_TableMasses.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(m_TableMasses_BeforeCellUpdate);
			m_DataSource.CellDataUpdated += new Infragistics.Win.UltraWinDataSource.CellDataUpdatedEventHandler(m_DataSource_CellDataUpdated);
			m_TableMasses.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(m_TableMasses_BeforeRowsDeleted);
			m_DataSource.RowDeleted += new Infragistics.Win.UltraWinDataSource.RowDeletedEventHandler(m_DataSource_RowDeleted);
			this.Enabled = false;
		}

        /// <summary>
        /// Initializes the variables
        /// </summary>
		private void Init()
		{
			// Looks up grid columns by the shared keys, so the band built in InitializeComponent
			// must already contain them. It right-aligns the three numeric columns and locks the
			// checkbox column's width.
			Infragistics.Win.UltraWinGrid.UltraGridColumn column = null;
			column = m_TableMasses.DisplayLayout.Bands[0].Columns[CHECKBOX_COL_KEY];
			column.LockedWidth = true;
			column = m_TableMasses.DisplayLayout.Bands[0].Columns[MEASURED_MASS_COL_KEY];
			column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			column = m_TableMasses.DisplayLayout.Bands[0].Columns[KNOWN_MASS_COL_KEY];
			column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			column = m_TableMasses.DisplayLayout.Bands[0].Columns[DELTA_COL_KEY];
			column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			m_LabelMean.Text = string.Empty;
			m_LabelStdDeviation.Text = string.Empty;

			m_WarningProvider = new CoreUIErrorProvider(this);
			m_WarningProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			m_WarningProvider.Icon = Properties.Resources.warningicon;
			// The 2000 ms timer's Tick is routed to UIControlUtilities.HandleTimerEvent;
			// validation failures enable and start it after showing a warning.
			m_Timer = new Timer();
			m_Timer.Interval = 2000;
			m_ToolTip = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager();
			m_ToolTip.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
			m_TextTolerance.Tag = PSetLastCalibrationInfo.KeyLastUsedToleranceValue;
			m_Timer.Tick += new EventHandler(m_Timer_Tick);

			NONE_OPTION = new NoneOptionClass(RecalibrationUIResource.NoneValue);
		}
		#endregion

		#region Event handlers
		private void m_ComboMassList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Rebuilds the table for the newly chosen list. Before ParameterSets has supplied the
			// info object the table is left alone, but the statistics and the calc flag are still
			// refreshed at the end.
			if(m_LastCalibrationInfo != null)
			{
				double[] knownMasses = null;
				// Reference comparison against the sentinel. Any other item is a list name string,
				// which is remembered in the info object and used to fetch its masses.
				if(m_ComboMassList.SelectedItem != NONE_OPTION)
				{
					m_LastCalibrationInfo.UseReferenceMassList = true;
					m_LastCalibrationInfo.LastUsedReferenceMassList = m_ComboMassList.SelectedItem as string;
					knownMasses = m_masslistreader.GetMasses(m_ComboMassList.SelectedItem as string);
				}
				else // NONE_OPTION
				{
					m_LastCalibrationInfo.UseReferenceMassList = false;
					knownMasses = null;
				}
				// Remember measured masses before refreshing the list of known masses, to remove checkbox
				double []measuredMasses = GetAllMeasuredMasses();
				m_DataSource.Rows.Clear();								
				if(knownMasses != null)
				{
					for (int j = 0; j < knownMasses.Length; j++)
					{
						double knownmass = knownMasses[j];
						// Non-positive entries from the list are skipped, which also keeps
						// GetDelta from dividing by zero.
						if(knownmass > 0)
						{
							object[] knownmassRow = new object[]{true,null,knownmass,null};
							m_DataSource.Rows.Add(knownmassRow);
						}
					}
				}
				// Previously shown measured masses are re-matched first at single tolerance.
				// Peak-list masses not already present are then matched in the wider window of
				// PutMeasuredFromPeakListInTable, and unmatched peak-list masses are not added as
				// rows.
				PutMeasuredMassesInTable(measuredMasses,m_LastCalibrationInfo.LastUsedToleranceValue);
				measuredMasses = GetMassesFromPeakList(m_TofSpectrum);
				measuredMasses = GetDistinctMeasuredMasses(measuredMasses);
				PutMeasuredFromPeakListInTable(measuredMasses,m_LastCalibrationInfo.LastUsedToleranceValue);
				RemoveCheckMark();
				SortTable();
				UpdatePrecision();
			}
			AddMeanAndStdDeviation();
			UpdateCalcAllowedFlag();
		}
		/// <summary>
		/// Forces validation of the active control by moving the focus away and back
		/// </summary>
		private void DoForcedValidation()
		{
			// Moving focus to the tab control and back raises Validating on the control that had
			// focus. That way pending text in the tolerance or coefficient boxes is checked and
			// stored before Calculate or Apply reads it.
			Control control = this.ActiveControl;
			m_TabControl.Focus();
			if (control != null)
				control.Focus();
		}
		#endregion

		#region Private methods
        /// <summary>
        /// Gets the measured masses that are not yet in the table
        /// </summary>
        /// <param name="measuredMasses">List of measured masses to be checked</param>
        private double[] GetDistinctMeasuredMasses(double[] measuredMasses)
		{
			// Compares each candidate against every non-empty measured cell with exact double
			// equality, so only identical values count as present. For example, with 500.0 already
			// in the table, candidates 500.0 and 500.0001 yield just 500.0001. Cost grows as
			// candidates times rows.
			List<double> list = new List<double>();
			for (int i = 0; i < measuredMasses.Length; i++)
			{
				bool found = false;
				// Find out if mass is already in the table 				
				for (int j = 0; j < m_DataSource.Rows.Count; j++)
				{
					if(m_DataSource.Rows[j].GetCellValue(MEASURED_MASS_COL_KEY) != null &&
						m_DataSource.Rows[j].GetCellValue(MEASURED_MASS_COL_KEY).ToString() != string.Empty)
					{
						double measuredmass = Convert.ToDouble(m_DataSource.Rows[j].GetCellValue(MEASURED_MASS_COL_KEY),
							CultureInfo.CurrentUICulture.NumberFormat);
                        if (measuredmass == measuredMasses[i])
                        {
                            found = true;
                        }
					}
				}
				// only add if meadured mass can not be found in the table
				if(!found)
				{
					list.Add(measuredMasses[i]);
				}
			}
			double[] masses = new double[list.Count];
			masses = list.ToArray();
			return masses;
		}
        /// <summary>
        /// Loads the reference mass list file and fills the
        /// list of mass lists
        /// </summary>
        /// <param name="refmasslistfilename">File of mass list</param>
        private bool SetReferenceMassList(string refmasslistfilename)
		{           
			try
			{
				// Opens the file and repopulates the combo with its list names followed by the
				// sentinel. The file name is recorded before an empty name is replaced by the
				// default, which is done for display only, so an empty string stays stored.
				if (m_masslistreader.OpenMassListFile(refmasslistfilename))
				{
					string[] listNames = m_masslistreader.GetMassListNames();
					m_ComboMassList.Items.Clear();
					for (int i = 0; i < listNames.Length; i++)
					{
						m_ComboMassList.Items.Add(listNames[i]);
					}
					m_ComboMassList.Items.Add(NONE_OPTION);
					m_LastCalibrationInfo.LastUsedReferenceMassFilename = refmasslistfilename;
					if(refmasslistfilename == string.Empty)
					{
						refmasslistfilename = m_masslistreader.DefaultMasslistFile;
					}
                    m_LabelFileName.Text = GetAbbreviatedFileName(refmasslistfilename, MAX_FILE_LENGTH);
					// When the stored list name is not in the new file, the first list in the file
					// is chosen instead. Setting SelectedItem raises SelectedIndexChanged if that
					// handler is already attached.
					if (m_LastCalibrationInfo.UseReferenceMassList)
					{
						// if list is empty (happens if using more than one data file from several instruments at same time)
						// select first item in list=first masslist in default referencemasslist.xml file 
						// and set it as useReferenceMassList = true...
						if(!m_ComboMassList.Items.Contains(m_LastCalibrationInfo.LastUsedReferenceMassList))
						{
							m_LastCalibrationInfo.LastUsedReferenceMassList = listNames[0];
						}
						m_ComboMassList.SelectedItem = m_LastCalibrationInfo.LastUsedReferenceMassList;
					}
					else
					{
						m_ComboMassList.SelectedItem = NONE_OPTION;
					}
					return true;
				}
				else
				{
					// Failure to open is reported with the file name. A SystemException raised in
					// the try block is converted into MSDAApplicationException, with its message
					// and stack trace as details.
					UserMessage infoMsg = new UserMessage(0, string.Empty, ProgramModule.CoreUI, 
						DACoreUIMessages.NoDataErrorMsg, refmasslistfilename);
					throw new MSDAApplicationException(infoMsg);
				}
			}
			catch(SystemException systemExcept)
			{
				UserMessage infoMsg = new UserMessage(0, string.Empty, ProgramModule.CoreUI, 
					DACoreUIMessages.InvalidFileErrorMsg, refmasslistfilename);
                infoMsg.SetDetails(systemExcept.Message
                                + Environment.NewLine
                                + systemExcept.StackTrace);
				throw new MSDAApplicationException(infoMsg);
			}
		}
        /// <summary>
        /// Sets the calibration coefficients in label
        /// </summary>
        /// <param name="psetTofCal">TofCalibration object</param>
        private void SetLabelCoefficients(IPSetTofCalibration psetTofCal)
		{
			// Reads only step "0", and only when its formula is Traditional, taking coefficient 0
			// as A and coefficient 1 as t0; otherwise the labels keep their previous text.
			if(psetTofCal.StepCount >= 1)
			{                
				double a,t0;
				IPSetTofCalStep tofCalStep = psetTofCal["0"] as IPSetTofCalStep;
				TofCalibrationFormula calibrationFormula = tofCalStep.CalibrationFormula;
                if (calibrationFormula == TofCalibrationFormula.Traditional) // Only Traditional formula allows recalibration
                {
                    a = tofCalStep.GetCoefficient(0);
                    t0 = tofCalStep.GetCoefficient(1);
                    m_LabelCurrentA.Text = a.ToString(CultureInfo.CurrentUICulture);
                    m_LabelCurrentT0.Text = t0.ToString(CultureInfo.CurrentUICulture);
                }
			}
		}
        /// <summary>
        /// Sets the calibration coefficients in the text
        /// where user can change the values 
        /// </summary>
        /// <param name="psetTofCal">TofCalibration object</param>
        private void SetTextCoefficients(IPSetTofCalibration psetTofCal)
		{
			// Uses the same lookup as SetLabelCoefficients but fills the editable boxes. It also
			// resets the last accepted values that the validating handlers use to restore bad
			// input.
			if(psetTofCal.StepCount >= 1)
			{                
				double a,t0;
				IPSetTofCalStep tofCalStep = psetTofCal["0"] as IPSetTofCalStep;
				TofCalibrationFormula calibrationFormula = tofCalStep.CalibrationFormula;
                if (calibrationFormula == TofCalibrationFormula.Traditional) // Only Traditional formula allows recalibration
                {
				    a = tofCalStep.GetCoefficient(0);
				    t0 = tofCalStep.GetCoefficient(1);
				    m_TextCurrentA.Text = a.ToString(CultureInfo.CurrentUICulture);
				    m_TextCurrentT0.Text = t0.ToString(CultureInfo.CurrentUICulture);
					m_LastAValue = a;
					m_LastT0Value = t0;
                }
			}
		}
        /// <summary>
        /// Gets the user changed calibration coefficients from the textbox
        /// and saves it to the PSetTofCalibration object
        /// Called when the changes are applied
        /// </summary>
        /// <param name="psetTofCal">TofCalibration object</param>
        private void SetTofCalibCoefficients(IPSetTofCalibration psetTofCal)
		{
			// Both boxes are parsed before the step is checked, so unparsable text throws even
			// when there is no traditional step. DoForcedValidation runs the Validating handlers
			// first, which put back the last good value. The step is cast to
			// PSetTraditionalTofCalStep to write both coefficients together.
			double a = Convert.ToDouble(m_TextCurrentA.Text,CultureInfo.CurrentUICulture.NumberFormat);
			double t0 = Convert.ToDouble(m_TextCurrentT0.Text,CultureInfo.CurrentUICulture.NumberFormat);
			if(psetTofCal.StepCount >= 1)
			{
				IPSetTofCalStep tofCalStep = psetTofCal["0"] as IPSetTofCalStep;
				TofCalibrationFormula calibrationFormula = tofCalStep.CalibrationFormula;
                if (calibrationFormula == TofCalibrationFormula.Traditional) // Only Traditional formula allows recalibration
                {
				    PSetTraditionalTofCalStep tradCalStep = tofCalStep as PSetTraditionalTofCalStep;
				    tradCalStep.SetCoefficients(a, t0);
                }
			}
		}
        /// <summary>
        /// Fills the table grid with known and measured masses
        /// </summary>
        /// <param name="tofSpectrum">Tof Spectrum</param>
        /// <param name="lastCalibrationInfo">PSetLastCalibrationInfo object</param>
        /// <param name="selectedRefMassListObject">Reference masslist object</param>
        private void FillTable(ITofSpectrum tofSpectrum, IPSetLastCalibrationInfo lastCalibrationInfo, 
			object selectedRefMassListObject)
		{
			// Rebuilds the table from scratch for Initialize. Known rows come from the selected
			// list unless it is the sentinel. Measured masses come from one source in priority
			// order: highlighted peaks, then selected ranges, then the whole peak list.
			m_DataSource.Rows.Clear();

			double[] refMassList = null;
            if (selectedRefMassListObject != NONE_OPTION)
			{
				refMassList = m_masslistreader.GetMasses(selectedRefMassListObject.ToString());
			}
			else // None
			{
				refMassList = null;
			}
			if(refMassList != null)
			{
				for (int j = 0; j < refMassList.Length; j++)
				{
					double knownmass = refMassList[j];
					if(knownmass > 0)
					{
						object[] knownmassRow = new object[]{true,null,knownmass,null};
						m_DataSource.Rows.Add(knownmassRow);
					}
				}
			}
			// Highlighted and range masses are matched at single tolerance and kept as their own
			// rows when unmatched. Whole-peak-list masses only fill known rows within the doubled
			// window.
			if(lastCalibrationInfo.UseHighlightedPeaks)
			{
				double[] measuredMasses = GetMassesFromHighlightedPeaks(tofSpectrum, lastCalibrationInfo);
				PutMeasuredMassesInTable(measuredMasses,lastCalibrationInfo.LastUsedToleranceValue);
			}
			else if(!lastCalibrationInfo.SelectedRanges.IsEmpty())
			{
				double[] measuredMasses = GetMeasuredMassesFromRanges(tofSpectrum, lastCalibrationInfo);
				PutMeasuredMassesInTable(measuredMasses,lastCalibrationInfo.LastUsedToleranceValue);
			}
			else
			{
				double[] measuredMasses = GetMassesFromPeakList(tofSpectrum);
				PutMeasuredFromPeakListInTable(measuredMasses,lastCalibrationInfo.LastUsedToleranceValue);
			}
			RemoveCheckMark();
			SortTable();
			UpdatePrecision();
			AddMeanAndStdDeviation();
			UpdateCalcAllowedFlag();
		}
        /// <summary>
        /// Gets the measured masses in the event the user selected
        /// masses in peak list by selecting a range
        /// </summary>
        /// <param name="tofSpectrum">Tof Spectrum</param>
        /// <param name="lastCalibrationInfo">Last Calibration Info object</param>
        /// <returns>List of mass</returns>
        private double[] GetMeasuredMassesFromRanges(ITofSpectrum tofSpectrum, IPSetLastCalibrationInfo lastCalibrationInfo)
		{
			// One mass per selected range, namely the tallest peak inside it; ranges without a
			// peak give 0 and are dropped.
			List<double> list = new List<double>();
			for (int j = 0; j < lastCalibrationInfo.SelectedRanges.Count; j++)
			{
				double m = GetHighestPeakMassInRange(tofSpectrum.PeakList, lastCalibrationInfo.SelectedRanges[j]);
				if(m > 0)
				{
					list.Add(m);
				}
			}
			double[] masses = null;
			masses = list.ToArray();
			return masses;
		}
        /// <summary>
        /// Get the mass of the highest peaks inside a range of masses
        /// </summary>
        /// <param name="peakList">Peak List</param>
        /// <param name="range">range</param>
        /// <returns>highest peak in range</returns>
        private double GetHighestPeakMassInRange(IPeakList peakList, IRange range)
		{
			// Scans every peak and keeps the latest one whose centre lies within the inclusive
			// range and whose height is at least the tallest so far, so ties go to the later peak.
			// Example: peaks at 100.1 (height 50) and 100.3 (height 80) in range 100 to 101 give
			// 100.3. An empty range, or no peak inside, returns 0.
			double mass = 0;
			double height = 0;
			if(!range.IsEmpty())
			{
				for (int i = 0; i < peakList.Count; i++)
				{
					if(peakList[i].CenterX >= range.Start && peakList[i].CenterX <= range.End &&
						peakList[i].Height >= height)
					{
						height = peakList[i].Height;
						mass = peakList[i].CenterX;
					}
				}
			}
			return mass;
		}
        /// <summary>
        /// Gets the measured masses in the event the user selected
        /// individual peaks from the peak list 
        /// </summary>
        /// <param name="tofSpectrum">Tof Spectrum</param>
        /// <param name="lastCalibrationInfo">Last Calibration Info object</param>
        /// <returns>List of masses</returns>
        private double[] GetMassesFromHighlightedPeaks(ITofSpectrum tofSpectrum, IPSetLastCalibrationInfo lastCalibrationInfo)
		{
			// The peak list must support IItemHighlighting. Highlighted items are IDs, mapped to
			// list positions with IndexFromID before their centre masses are read, and masses not
			// above zero are skipped.
			List<double> list = new List<double>();
			if(lastCalibrationInfo.UseHighlightedPeaks)
			{
				IItemHighlighting itemh = tofSpectrum.PeakList as IItemHighlighting;
				if (itemh == null)
				{
					throw new InvalidCastException("Error casting Peaklist to IItemHighlighting.");
				}
				List<int> highlightItemList = itemh.GetHighLightedItems();
				for (int j = 0; j < highlightItemList.Count; j++)
				{
					int pos = tofSpectrum.PeakList.IndexFromID(highlightItemList[j]);
					double m = tofSpectrum.PeakList[pos].CenterX;
					if(m > 0)
					{
						list.Add(m);
					}
				}
			}
			double[] masses = null;
			masses = list.ToArray();
			return masses;
		}
        /// <summary>
        /// Gets mass in the peaklist
        /// </summary>
        /// <param name="tofSpectrum">Tof Spectrum</param>
        /// <returns>List of masses</returns>
        private double[] GetMassesFromPeakList(ITofSpectrum tofSpectrum)
		{
			// Returns every peak's centre mass in list order, with no filtering of duplicates or
			// non-positive values.
			List<double> list = new List<double>();
			for (int j = 0; j < tofSpectrum.PeakList.Count; j++)
			{
				list.Add(tofSpectrum.PeakList[j].CenterX);
			}
			double[] masses = new double[list.Count];
			masses = list.ToArray();
			return masses;
		}
        /// <summary>
        /// Calculates the mean and standard deviation
        /// of the difference in value of the known and measured mass
        /// </summary>
		private void AddMeanAndStdDeviation()
		{
			// Takes the delta of every row that has one, checked or not. Example: deltas 1 and 3
			// give mean 2 and standard deviation about 1.414. Labels are formatted with the
			// spectrum's precision settings, so m_TofSpectrum must be set.
			int numrows = m_DataSource.Rows.Count;
			List<double> list = new List<double>();
			for (int i = 0; i < numrows; i++)
			{
				if(m_DataSource.Rows[i].GetCellValue(DELTA_COL_KEY) != null &&
					m_DataSource.Rows[i].GetCellValue(DELTA_COL_KEY).ToString() != string.Empty)
				{
					double delta = Convert.ToDouble(m_DataSource.Rows[i].GetCellValue(DELTA_COL_KEY),
						CultureInfo.CurrentUICulture.NumberFormat);
					list.Add(delta);
				}
			}
			double[] deltavalues = new double[list.Count];
			deltavalues = list.ToArray();
			m_mean = GetMeanValue(deltavalues);
			m_stdDev = GetStandardDeviation(deltavalues, m_mean);
			m_LabelMean.Text = BaseUtilities.FormatDouble(m_mean, m_TofSpectrum.XYStore.PrecisionType, m_TofSpectrum.XYStore.PrecisionDigits);
			m_LabelStdDeviation.Text = BaseUtilities.FormatDouble(m_stdDev, m_TofSpectrum.XYStore.PrecisionType, m_TofSpectrum.XYStore.PrecisionDigits);
		}
        /// <summary>
        /// Put measured mass from peak list in the table
        /// </summary>
        /// <param name="measuredMasses">Measured masses in the peak list</param>
        /// <param name="lastTolerance">Tolerance value</param>
        private void PutMeasuredFromPeakListInTable(double[] measuredMasses, double lastTolerance)
		{
			// Go through both measured mass from a calculate and from peaklist and add them to table aligned with known masses
			for (int i = 0; i < measuredMasses.Length; i++)
			{
				// Each peak-list mass takes the first known row that has no measured mass yet and
				// lies within twice the ppm tolerance. The mass is converted to time with the
				// original calibration and back with m_MeasuredCal, and stored only if the
				// converted value is within single tolerance. Example: a tolerance of 10 ppm at
				// known mass 500 gives a first window of 0.01 and a final window of 0.005.
				for (int j = 0; j < m_DataSource.Rows.Count; j++)
				{
					if(m_DataSource.Rows[j].GetCellValue(KNOWN_MASS_COL_KEY).ToString() != string.Empty &&
						m_DataSource.Rows[j].GetCellValue(MEASURED_MASS_COL_KEY).ToString() == string.Empty)
					{
						double knownmass = Convert.ToDouble(m_DataSource.Rows[j].GetCellValue(KNOWN_MASS_COL_KEY),
							CultureInfo.CurrentUICulture.NumberFormat);
                        // Get difference in absolute value because tolerance value is in absolute value
						if ((Math.Abs(measuredMasses[i] - knownmass) <= 2.0 * lastTolerance * knownmass / 1000000.0) ) //Add twice tolerance since at this place we do not "know the mass" yet
						{
							double measuredtime = ((ITofTimeMassConverter)m_OriginalCal).MassToTime(measuredMasses[i]);
							double convertMass = ((ITofTimeMassConverter)m_MeasuredCal).TimeToMass(measuredtime);
							double difference = knownmass - convertMass;
							if (Math.Abs(difference) <= lastTolerance*knownmass/1000000.0)
							{
								m_DataSource.Rows[j].SetCellValue(MEASURED_MASS_COL_KEY, convertMass);
								double deltavalue = GetDelta(convertMass, knownmass);
								m_DataSource.Rows[j].SetCellValue(DELTA_COL_KEY, deltavalue);
								// The check value is read and written back unchanged, so a matched
								// row keeps its existing mark.
								bool value = Convert.ToBoolean(m_DataSource.Rows[j].GetCellValue(CHECKBOX_COL_KEY),
									CultureInfo.CurrentUICulture);
								m_DataSource.Rows[j].SetCellValue(CHECKBOX_COL_KEY,value);
								break;
							}
						}
					}
				}
			}
			RemoveCheckMark();
		}
        /// <summary>
        /// Put measured masses in the table
        /// </summary>
        /// <param name="measuredMasses">Measured masses in the peak list</param>
        /// <param name="lastTolerance">Tolerance value</param>
        private void PutMeasuredMassesInTable(double[] measuredMasses, double lastTolerance)
		{
			// Go through both measured mass from a calculate and from peaklist and add them to table aligned with known masses
			for (int i = 0; i < measuredMasses.Length; i++)
			{
				// Each measured mass goes to the first known row within tolerance, overwriting any
				// measured mass there. Its delta is computed from the raw value, with no
				// calibration conversion. A mass matching no known row gets its own unchecked row
				// with empty known and delta cells.
				bool found = false;
				for (int j = 0; j < m_DataSource.Rows.Count; j++)
				{
					if(m_DataSource.Rows[j].GetCellValue(KNOWN_MASS_COL_KEY) != null &&
						m_DataSource.Rows[j].GetCellValue(KNOWN_MASS_COL_KEY).ToString() != string.Empty)
					{
						double knownmass = Convert.ToDouble(m_DataSource.Rows[j].GetCellValue(KNOWN_MASS_COL_KEY),
							CultureInfo.CurrentUICulture.NumberFormat);
                        // Get difference in absolute value because tolerance value is in absolute value
						if (Math.Abs(measuredMasses[i] - knownmass) <= lastTolerance*knownmass/1000000.0)
						{
							found = true;
							m_DataSource.Rows[j].SetCellValue(MEASURED_MASS_COL_KEY, measuredMasses[i]);
							double deltavalue = GetDelta(measuredMasses[i], knownmass);
							m_DataSource.Rows[j].SetCellValue(DELTA_COL_KEY, deltavalue);
							bool value = Convert.ToBoolean(m_DataSource.Rows[j].GetCellValue(CHECKBOX_COL_KEY),
								CultureInfo.CurrentUICulture);
							m_DataSource.Rows[j].SetCellValue(CHECKBOX_COL_KEY,value);
							break;
						}
					}
				}
				if(!found)
				{
					object[] measurementRow = new object[]{false,measuredMasses[i],null,null};
					m_DataSource.Rows.Add(measurementRow);
				}
			}
			RemoveCheckMark();
		}
        /// <summary>
        /// Gets list of checked measured masses or known masses
        /// </summary>
        /// <param name="measured">Option to get measured or known</param>
        /// <returns>List of masses</returns>
        private double[] GetCheckedMasses(bool measured)
		{
			// With measured true it collects the measured masses of checked rows, otherwise their
			// known masses. A checked row missing the requested value is skipped, so the result
			// need not pair with the other list.
			List<double> list = new List<double>();
			for (int i = 0; i < m_DataSource.Rows.Count; i++)
			{
				if(m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY) != null &&
					m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY).ToString() != string.Empty)
				{
					bool check = Convert.ToBoolean(m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY),
						CultureInfo.CurrentUICulture);
					if (check)
					{
						if(measured)
						{
							// if checked get measured mass value
							if(m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY) != null &&
								m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY).ToString() != string.Empty)
							{
								double massvalue = Convert.ToDouble(m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY),
									CultureInfo.CurrentUICulture.NumberFormat);
								list.Add(massvalue);
							}
						}
						else
						{
							// if checked get known mass value
							if(m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY) != null &&
								m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY).ToString() != string.Empty)
							{	
								double massvalue = Convert.ToDouble(m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY),
									CultureInfo.CurrentUICulture.NumberFormat);
								list.Add(massvalue);
							}
						}
					}
				}
			}
			double[] masses = new double[list.Count];
			masses = list.ToArray();
			return masses;
		}
        /// <summary>
        /// Gets the list of measured masses
        /// </summary>
        /// <returns>list of masses</returns>
        private double[] GetAllMeasuredMasses()
		{
			// Collects every non-empty measured cell in row order, regardless of check state or
			// whether a known mass exists.
			List<double> list = new List<double>();
			for (int i = 0; i < m_DataSource.Rows.Count; i++)
			{
				if(m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY) != null &&
					m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY).ToString() != string.Empty)
				{
					double masses = Convert.ToDouble(m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY),
						CultureInfo.CurrentUICulture.NumberFormat);
					list.Add(masses);
				}
			}
			double[] measuredmasses = new double[list.Count];
			measuredmasses = list.ToArray();
			return measuredmasses;
		}
        /// <summary>
        /// Gets the list of known masses
        /// </summary>
        /// <param name="checkMarkState">Check Mark state</param>
        /// <returns>List of masses</returns>
        private double[] GetAllKnownMasses(out bool[] checkMarkState)
		{
			// Returns known masses with a parallel array of their check states, index for index,
			// so callers can rebuild known rows keeping each mark.
			List<double> list = new List<double>();
			List<bool> checklist = new List<bool>();
			for (int i = 0; i < m_DataSource.Rows.Count; i++)
			{
				if(m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY) != null &&
					m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY).ToString() != string.Empty)
				{
					double masses = Convert.ToDouble(m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY),
						CultureInfo.CurrentUICulture.NumberFormat);
					list.Add(masses);
					bool check = Convert.ToBoolean(m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY),
						CultureInfo.CurrentUICulture);
					checklist.Add(check);
				}
			}
			double[] knownmasses = new double[list.Count];
			knownmasses = list.ToArray();
			checkMarkState = new bool[checklist.Count];
			checkMarkState = checklist.ToArray();
			return knownmasses;
		}
        /// <summary>
        /// Gets the Measured Masses for calcualtion
        /// </summary>
        /// <param name="checkedMeasuredMasses">checked measured Masses</param>
        /// <param name="checkedKnownMasses">list of known masses</param>
        private void GetMassesForCalculation(out double[] checkedMeasuredMasses, out double[] checkedKnownMasses)
		{
			// Collects only rows that are checked and hold both masses, appending to both lists
			// together so that index i of each output comes from the same row. Calculate relies on
			// this pairing.
			List<double> measuredList = new List<double>();
			List<double> knownList = new List<double>();
            // Calculate only for valid checked masses
			for (int i = 0; i < m_DataSource.Rows.Count; i++)
			{
				if(m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY) != null &&
					m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY).ToString() != string.Empty)
				{
					bool check = Convert.ToBoolean(m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY),
						CultureInfo.CurrentUICulture);
					if (check == true && 
						m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY) != null &&
						m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY).ToString() != string.Empty &&
						m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY) != null &&
						m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY).ToString() != string.Empty)
					{
						double massvalue = Convert.ToDouble(m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY),
							CultureInfo.CurrentUICulture.NumberFormat);
						measuredList.Add(massvalue);
						massvalue = Convert.ToDouble(m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY),
							CultureInfo.CurrentUICulture.NumberFormat);
						knownList.Add(massvalue);
					}
				}
			}
			checkedMeasuredMasses = new double[measuredList.Count];
			checkedMeasuredMasses = measuredList.ToArray();
			checkedKnownMasses = new double[knownList.Count];
			checkedKnownMasses = knownList.ToArray();
		}
        /// <summary>
        /// Gets the mean value of double array list of values
        /// </summary>
        /// <param name="values">List of double values</param>
        /// <returns>mean value</returns>
        private double GetMeanValue(double[] values)
		{
			// Returns 0 for an empty array rather than dividing by zero.
			double sum = 0;
			for (int i = 0; i < values.Length; i++)
			{
				sum += values[i];
			}
			if(values.Length != 0)
			{
				sum = sum / values.Length;
			}
			return sum;
		}
        /// <summary>
        /// Gets the standard deviation of double array list of values
        /// </summary>
        /// <param name="values">List of values</param>
        /// <param name="meanValue">Mean value</param>
        /// <returns>standard deviation</returns>
        private double GetStandardDeviation(double[] values, double meanValue)
		{
			// Sample standard deviation: the squared deviations are divided by n minus 1, and
			// fewer than two values return 0.
			double variance = 0.0;
			double standarddeviation = 0.0;
			double xval = 0.0;
			for (int i = 0; i < values.Length; i++)
			{
				xval = values[i] - meanValue;
				variance = variance + xval * xval;
			}
			if(values.Length > 1)
			{
				variance = variance/(values.Length - 1);
				standarddeviation = Math.Sqrt(variance);
			}
			return standarddeviation;
		}
        /// <summary>
        /// Gets the difference between the 2 masses
        /// </summary>
        /// <param name="measured">Measured Mass</param>
        /// <param name="known">Known Mass</param>
        /// <returns>Mass Difference</returns>
        private double GetDelta(double measured, double known)
		{
			// Signed difference in parts per million of the known mass. Example: measured 1000.001
			// against known 1000 gives 1.0; a lighter measured mass gives a negative value.
			return 1000000.0*(measured-known)/known; 
		}
        /// <summary>
        /// Allows calculation only if at least one checked row
        /// holds both a measured and a known mass
        /// </summary>
        private void UpdateCalcAllowedFlag()
		{
			// Scans all rows. The result is true if any checked row has both a measured and a
			// known mass, and an empty table gives false.
			bool calcAllowed = false;
			for (int i = 0; i < m_DataSource.Rows.Count; i++)
			{
				if(m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY) != null &&
					m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY).ToString() != string.Empty)
				{
					bool check = Convert.ToBoolean(m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY),
						CultureInfo.CurrentUICulture);
					if (check && 
						m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY) != null &&
						m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY).ToString() != string.Empty &&
						m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY) != null &&
						m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY).ToString() != string.Empty)
					{
						calcAllowed = true;
					}
				}
			}
			m_CalcAllowed = calcAllowed;
		}
        /// <summary>
        /// Sorts the table rows by known mass, or by measured mass
        /// where no known mass is given
        /// </summary>
        private void SortTable()
		{
			// Sorts an index array rather than the rows. Each pair compares known masses, falling
			// back to the measured mass when the known cell is DBNull, and a pair is left in place
			// when either side still has no value. Example: keys 502, 118 and 322 give the order
			// 118, 322, 502.
			if (m_DataSource.Rows.Count > 0)
			{
				int[] order = new int[m_DataSource.Rows.Count];
				for (int i = 0; i < m_DataSource.Rows.Count; i++)
				{
					order[i] = i;
				}
				for (int i = 0; i < m_DataSource.Rows.Count; i++)
				{
					for (int j = i + 1; j < m_DataSource.Rows.Count; j++)
					{
						object firstValue = m_DataSource.Rows[order[i]].GetCellValue(KNOWN_MASS_COL_KEY);
						object secondValue = m_DataSource.Rows[order[j]].GetCellValue(KNOWN_MASS_COL_KEY);
						if (Convert.IsDBNull(firstValue))
						{
							firstValue = m_DataSource.Rows[order[i]].GetCellValue(MEASURED_MASS_COL_KEY);
						}
						if (Convert.IsDBNull(secondValue))
						{
							secondValue = m_DataSource.Rows[order[j]].GetCellValue(MEASURED_MASS_COL_KEY);
						}
						if (!Convert.IsDBNull(firstValue) && !Convert.IsDBNull(secondValue))
						{
							double firstMass = Convert.ToDouble(firstValue, CultureInfo.CurrentUICulture.NumberFormat);
							double secondMass = Convert.ToDouble(secondValue, CultureInfo.CurrentUICulture.NumberFormat);
							if (firstMass > secondMass)
							{
								int temp = order[i];
								order[i] = order[j];
								order[j] = temp;
							}
						}
					}
				}
				// Cell values are copied out before the clear because clearing discards the rows;
				// they are then re-added in sorted order.
				object[][] rowValues = new object[m_DataSource.Rows.Count][];
				for (int i = 0; i < m_DataSource.Rows.Count; i++)
				{
					rowValues[i] = new object[]{m_DataSource.Rows[i].GetCellValue(CHECKBOX_COL_KEY),
						m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY),
						m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY),
						m_DataSource.Rows[i].GetCellValue(DELTA_COL_KEY)};
				}
				m_DataSource.Rows.Clear();
				for (int i = 0; i < rowValues.Length; i++)
				{
					m_DataSource.Rows.Add(false, rowValues[order[i]]);
				}
			}
		}
        /// <summary>
        /// Updates the number format of the mass columns and labels
        /// to the precision of the spectrum
        /// </summary>
        private void UpdatePrecision()
		{
			// Builds a fixed-point pattern with one zero per precision digit, so 3 digits give
			// "0.000" and 0 digits give "0". The pattern is applied to the delta column too, then
			// the labels are reformatted from the stored statistics.
			string format = "0";
			if (m_TofSpectrum.XYStore.PrecisionDigits > 0)
			{
				format += ".";
				for (int i = 0; i < m_TofSpectrum.XYStore.PrecisionDigits; i++)
				{
					format += "0";
				}
			}
			m_TableMasses.DisplayLayout.Bands[0].Columns[MEASURED_MASS_COL_KEY].Format = format;
			m_TableMasses.DisplayLayout.Bands[0].Columns[KNOWN_MASS_COL_KEY].Format = format;
			m_TableMasses.DisplayLayout.Bands[0].Columns[DELTA_COL_KEY].Format = format;
			m_LabelMean.Text = BaseUtilities.FormatDouble(m_mean, m_TofSpectrum.XYStore.PrecisionType, m_TofSpectrum.XYStore.PrecisionDigits);
			m_LabelStdDeviation.Text = BaseUtilities.FormatDouble(m_stdDev, m_TofSpectrum.XYStore.PrecisionType, m_TofSpectrum.XYStore.PrecisionDigits);
		}
        /// <summary>
        /// Clears and disables the UI
        /// </summary>
        private void DisableUI()
		{
			// Clears every input and result and disables the control; Initialize without a
			// calibration and Reset both use it.
			m_DataSource.Rows.Clear();
			m_LabelFileName.Text = string.Empty;
			m_ComboMassList.Items.Clear();
			m_TextTolerance.Text = string.Empty;
			m_LabelMean.Text = string.Empty;
			m_LabelStdDeviation.Text = string.Empty;
			m_TextCurrentA.Text = string.Empty;
			m_TextCurrentT0.Text = string.Empty;
			m_WarningProvider.Clear();
			this.Enabled = false;
		}
        /// <summary>
        /// Removes the check mark from rows with a known mass
        /// but no measured mass
        /// </summary>
        private void RemoveCheckMark()
		{
			// A known row with no measured mass cannot take part in a fit, so its check mark is
			// cleared. Rows without a known mass are left as they are.
			for (int i = 0; i < m_DataSource.Rows.Count; i++)
			{
				if(m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY) != null &&
					m_DataSource.Rows[i].GetCellValue(KNOWN_MASS_COL_KEY).ToString() != string.Empty)
				{
					if(m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY) == null ||
						m_DataSource.Rows[i].GetCellValue(MEASURED_MASS_COL_KEY).ToString() == string.Empty)
					{
						m_DataSource.Rows[i].SetCellValue(CHECKBOX_COL_KEY, false);
					}
				}
			}
		}
        /// <summary>
        /// Validate the value type in the tolerance textbox
        /// </summary>
        /// <returns>True if valid value; false if not</returns>
        private bool ValidateTolerance()
		{
			// Returns true only after a successful rebuild; without an info object it returns
			// false.
			bool retval = false;
			if(m_LastCalibrationInfo != null)
			{
				string stringValueCurrent = m_TextTolerance.Text;
				double tolerance = 0;
				if(m_LastCalibrationInfo != null)
				{
					tolerance = m_LastCalibrationInfo.LastUsedToleranceValue;
				}
				try
				{
					// The parsed value is stored before any check, so the catch blocks restore the
					// earlier tolerance. When the text equals the stored value's own formatting
					// and UIControlUtilities.HandleWarnings returns false, the method returns
					// false without rebuilding.
					double localTolerance = Convert.ToDouble(m_TextTolerance.Text, CultureInfo.CurrentUICulture.NumberFormat);
					m_LastCalibrationInfo.LastUsedToleranceValue = localTolerance;
					if (stringValueCurrent == m_LastCalibrationInfo.LastUsedToleranceValue.ToString(CultureInfo.CurrentUICulture.NumberFormat) &&
						!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TextTolerance))
					{
						return false;
					}
					bool[] checkMarkState;
					// Rebuilds with the new tolerance. Known rows are recreated keeping their
					// check marks, and previously shown measured masses are re-matched. Peak-list
					// masses not already present then fill remaining known rows within the doubled
					// window.
					double[] knownMasses = GetAllKnownMasses(out checkMarkState);
					double[] measuredMasses = GetAllMeasuredMasses();
					m_DataSource.Rows.Clear();

					for (int j = 0; j < knownMasses.Length; j++)
					{
						double knownmass = knownMasses[j];
						if(knownmass > 0)
						{
							object[] knownmassRow = new object[]{checkMarkState[j],null,knownmass,null};
							m_DataSource.Rows.Add(knownmassRow);
						}
					}
					PutMeasuredMassesInTable(measuredMasses,m_LastCalibrationInfo.LastUsedToleranceValue);
					measuredMasses = GetMassesFromPeakList(m_TofSpectrum);
					measuredMasses = GetDistinctMeasuredMasses(measuredMasses);
					PutMeasuredFromPeakListInTable(measuredMasses,m_LastCalibrationInfo.LastUsedToleranceValue);
					RemoveCheckMark();
					SortTable();
					UpdatePrecision();
					AddMeanAndStdDeviation();
					UpdateCalcAllowedFlag();
					retval = true;
				}
				catch (FormatException)
				{
					// A non-numeric entry restores the earlier tolerance and shows a warning built
					// from the parameter's limit text, using the empty-value message when the box
					// is blank. It also starts the timer and puts the earlier value back in the
					// box.
					m_LastCalibrationInfo.LastUsedToleranceValue = tolerance;
					string strMessage = string.Format(CultureInfo.CurrentUICulture,
						Properties.Resources.ValueMustBe, 
						((IParameterSet)m_LastCalibrationInfo)[PSetLastCalibrationInfo.KeyLastUsedToleranceValue].LimitString(true));  
                    string strErrMessage;
                    if (m_TextTolerance.Text.Trim().Length == 0)
                    {
                        strErrMessage = UIControlUtilities.strEmptyValMsg + strMessage;
                    }
                    else
                    {
                        strErrMessage = string.Format(CultureInfo.CurrentUICulture,
                                                Properties.Resources.Is_not_a_valid_value,
                                                m_TextTolerance.Text, strMessage);
                    }
					m_WarningProvider.SetError(m_TextTolerance, strErrMessage);
					UIControlUtilities.SetToolTip(m_ToolTip, m_TextTolerance, strErrMessage);
                    m_Timer.Enabled = true;
					m_Timer.Start();
					m_TextTolerance.Text = tolerance.ToString(CultureInfo.CurrentUICulture);					
					retval = false;
				}
                catch (SystemException e)
                {
					// Any other SystemException from the try block is handled the same way, with
					// the exception message in the warning text.
					m_LastCalibrationInfo.LastUsedToleranceValue = tolerance;                    
					m_WarningProvider.SetError(m_TextTolerance, String.Format(CultureInfo.CurrentUICulture, 
						Properties.Resources.Is_not_a_valid_value, m_TextTolerance.Text, e.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextTolerance, String.Format(CultureInfo.CurrentUICulture,
                        Properties.Resources.Is_not_a_valid_value, m_TextTolerance.Text, e.Message));
                    m_Timer.Enabled = true;
					m_Timer.Start();
					m_TextTolerance.Text = tolerance.ToString(CultureInfo.CurrentUICulture);					
					retval = false;
                }
			}
			return retval;
		}
		#endregion

		#region IRecalibrationUI Members
		void IRecalibrationUI.Initialize(ITofSpectrum tofSpectrum)
		{
			// The spectrum must be non-null and ParameterSets must already have supplied the last
			// calibration info; otherwise it throws before changing any state.
			if (tofSpectrum == null)
				throw new ArgumentException();
			if (m_LastCalibrationInfo == null)
			{
				UserMessage hmsg = new UserMessage(0, string.Empty, ProgramModule.CoreUI, 
					DACoreUIMessages.InitializeErrorMsg);
				throw new MSDAApplicationException(hmsg);
			}
			m_masslistreader = new MassListReader();
			m_TofSpectrum = tofSpectrum;

            if (tofSpectrum.Calibration != null)
            {
                // Two independent clones let the table's calibration and the working calibration
                // move away from the original. The labels show the first and the text boxes the
                // second, and both are equal at this point.
                m_OriginalCal = tofSpectrum.Calibration;
                m_MeasuredCal = m_OriginalCal.Clone();
                m_CurrentCal = m_OriginalCal.Clone();

                SetLabelCoefficients(m_MeasuredCal);
                SetTextCoefficients(m_CurrentCal);
                // The list must be loaded into the combo before FillTable reads its selection. The
                // SelectedIndexChanged handler is attached only afterwards, so selecting the item
                // during setup does not rebuild the table a second time.
                SetReferenceMassList(m_LastCalibrationInfo.LastUsedReferenceMassFilename);
                m_TextTolerance.Text = m_LastCalibrationInfo.LastUsedToleranceValue.ToString(CultureInfo.CurrentUICulture);
                FillTable(tofSpectrum, m_LastCalibrationInfo, m_ComboMassList.SelectedItem);

                m_ComboMassList.SelectedIndexChanged += new EventHandler(m_ComboMassList_SelectedIndexChanged);
                m_Initialized = true;
                this.Enabled = true;
            }
			else
			{
				// Without a calibration the control is cleared, marked uninitialised, and an error
				// is raised.
				DisableUI();
				m_Initialized = false;
				m_TofSpectrum = null;
				UserMessage hmsg = new UserMessage(0, string.Empty, ProgramModule.CoreUI, 
					DACoreUIMessages.NoCalibrationInfo);
				throw new MSDAApplicationException(hmsg);
			}
		}

		void IUIToolDisplay.Calculate()
		{
			try
			{
				// Forced validation comes first so typed values are stored. When the calc flag
				// allows, checked measured masses are converted to flight times with the measured
				// calibration and m_CurrentCal is refitted to the paired known masses. The new
				// coefficients are shown either way, but the table is not changed until Apply. Any
				// exception is rethrown as MSDAApplicationException with message and stack trace.
				if(m_Initialized && m_MeasuredCal != null && m_CurrentCal != null)
				{
					DoForcedValidation();
					if(m_CalcAllowed)
					{
						double[] checkedMeasuredMasses, checkedKnownMasses;
						GetMassesForCalculation(out checkedMeasuredMasses, out checkedKnownMasses);
						double[] checkedMeasuredTimes = ((ITofTimeMassConverter)m_MeasuredCal).MassesToTimes(checkedMeasuredMasses);
						((ITofCalibrator)m_CurrentCal).Recalibrate(checkedMeasuredTimes, checkedKnownMasses);
					}
					SetTextCoefficients(m_CurrentCal);
				}
			}
			catch (Exception exception)
			{
				UserMessage infoMsg = new UserMessage(0, string.Empty, ProgramModule.CoreUI, 
					DACoreUIMessages.CalculateErrorMessage);
                infoMsg.SetDetails(exception.Message
                            + Environment.NewLine
                            + exception.StackTrace);
				throw new MSDAApplicationException(infoMsg);
			}
		}

		void IRecalibrationUI.Apply()
		{
			// Writes the typed coefficients into m_CurrentCal and then re-expresses the table
			// under it. Each measured mass goes to time through m_MeasuredCal and back to mass
			// through m_CurrentCal before being re-matched to the recreated known rows. Finally
			// m_MeasuredCal becomes a clone of m_CurrentCal, so later conversions start from the
			// applied calibration and the labels show it.
			if(m_Initialized && m_MeasuredCal != null && m_CurrentCal != null)
			{
				DoForcedValidation();
				SetTofCalibCoefficients(m_CurrentCal);
				double[] allMeasuredMasses = GetAllMeasuredMasses();
				bool[] checkMarkState;
				double[] knownMasses = GetAllKnownMasses(out checkMarkState);

				m_DataSource.Rows.Clear();
				for (int j = 0; j < knownMasses.Length; j++)
				{
					double knownmass = knownMasses[j];
					if(knownmass > 0)
					{
						object[] knownmassRow = new object[]{checkMarkState[j],null,knownmass,null};
						m_DataSource.Rows.Add(knownmassRow);
					}
				}
				if(allMeasuredMasses.Length > 0)
				{
					// The conversion needs the calibration the masses were last expressed in,
					// which is why m_MeasuredCal is replaced only after this step.
					double[] measuredTimes = ((ITofTimeMassConverter)m_MeasuredCal).MassesToTimes(allMeasuredMasses);
					double[] refitMeasuredMasses = ((ITofTimeMassConverter)m_CurrentCal).TimesToMasses(measuredTimes);
					PutMeasuredMassesInTable(refitMeasuredMasses, m_LastCalibrationInfo.LastUsedToleranceValue);
				}
				RemoveCheckMark();
				SortTable();
				UpdatePrecision();
				AddMeanAndStdDeviation();
				UpdateCalcAllowedFlag();
				m_MeasuredCal = m_CurrentCal.Clone();
				SetLabelCoefficients(m_MeasuredCal);			
			}
		}

		bool IUIToolDisplay.CalcAllowed
		{
			// Reset clears the table without recomputing m_CalcAllowed, so the initialised flag is
			// checked as well.
			get { return m_Initialized && m_CalcAllowed; }
		}

		void IUIToolDisplay.Refresh()
		{
			// Reapplies the spectrum's number precision and re-sorts; no data is fetched again.
			if(m_Initialized)
			{
				UpdatePrecision();
				SortTable();
			}
		}

		void IUIToolDisplay.Reset()
		{
			// Clears the UI and drops the spectrum; the parameter-set references and calibrations
			// are kept.
			DisableUI();
			m_Initialized = false;
			m_TofSpectrum = null;
		}

		PSetReferences[] IUIToolDisplay.ParameterSets
		{
			get
			{
				// Returns two pairs, last calibration info first and calibration second, each as
				// current and original. Before Initialize the calibration pair holds nulls.
				PSetReferences prLastCalInfo;
				prLastCalInfo.CurrentPSet = m_LastCalibrationInfo;
				prLastCalInfo.OriginalPSet = m_OriginalLastCalibInfo;

				PSetReferences prCalib;
				prCalib.CurrentPSet = m_CurrentCal;
				prCalib.OriginalPSet = m_OriginalCal;

				PSetReferences[] parameterSets = new PSetReferences[] { prLastCalInfo, prCalib };
				return parameterSets;
			}

			set
			{
				PSetLastCalibrationInfo lastCalibrationInfo = null;
				// Only entries whose original set is a PSetLastCalibrationInfo are used, and a
				// later such entry overrides an earlier one. A calibration pair is ignored, since
				// Initialize takes the calibration from the spectrum.
				foreach (PSetReferences psetRef in value)
				{
					lastCalibrationInfo = psetRef.OriginalPSet as PSetLastCalibrationInfo;
					if (lastCalibrationInfo != null)
					{
						m_OriginalLastCalibInfo = psetRef.OriginalPSet as PSetLastCalibrationInfo;
						m_LastCalibrationInfo = psetRef.CurrentPSet as PSetLastCalibrationInfo;
					}
				}
			}
		}

		bool IUIToolDisplay.HasData()
		{
			bool ret = false;
			// True only after a successful Initialize, while both the spectrum and the info object
			// are still present.
			if (m_Initialized && m_TofSpectrum != null && m_LastCalibrationInfo != null)
			{
				ret = true;
			}
			return ret;
		}
        /// <summary>
        /// Event to show Context MenuEvent
        /// </summary>
        public event UIUpdateContextMenuEventHandler ShowContextMenuEvent;
        /// <summary>
        /// EventSyncronous help function for the context menu
        /// </summary>
        /// <param name="e"></param>
		protected void OnShowContextMenuEvent(UIDisplayContextMenuEventArgs e)
		{
			// Passes ShowContextMenuEvent to EventHelper.FireEventSynchronously with this control
			// as sender.
			EventHelper.FireEventSynchronously(ShowContextMenuEvent, this, e);
		}
		#endregion

		#region Event Handlers for table cell edits
        /// <summary>
        ///  Event handler for tolerance textbox key down
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
		private void m_TextTolerance_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter applies the tolerance at once without leaving the box. The return value is
			// ignored here, unlike the Validating handler, which keeps focus on failure.
			if(e.KeyCode == Keys.Return)
			{
				ValidateTolerance();
			}
		}
        /// <summary>
        /// DataGrid event when rows delete
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
		private void m_TableMasses_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
		{
			// Suppresses the grid's confirmation prompt so selected rows are deleted directly.
			e.DisplayPromptMsg = false;
		}
        /// <summary>
        /// Grid data cell change event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
		private void m_TableMasses_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
            // When user changes the cell checkmark
			if (e.Cell.Column.Key == CHECKBOX_COL_KEY)
			{
                // toggle the checkmark
				if (e.Cell.Value.ToString() != string.Empty)
				{
					// Reads the cell's current value and writes its opposite, then refreshes the
					// statistics and the calc flag. An empty checkbox cell is set to checked and
					// only the statistics are refreshed.
					bool value = Convert.ToBoolean(e.Cell.Value, CultureInfo.CurrentUICulture);
					if (value)
					{
						e.Cell.Value = false;
					}
					else
					{
						e.Cell.Value = true;
					}
					AddMeanAndStdDeviation();
					UpdateCalcAllowedFlag();
					return;
				}
                else
                {
                    e.Cell.Value = true;
                    AddMeanAndStdDeviation();
                }                
			}
        }
        /// <summary>
        /// Data source cell change 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
		private void m_DataSource_CellDataUpdated(object sender, Infragistics.Win.UltraWinDataSource.CellDataUpdatedEventArgs e)
		{
			// Reacts only to mass columns, so the checkbox and delta writes below, which raise
			// this event again, are ignored. When both masses are present the row is checked and
			// its ppm delta recomputed. When the other mass is empty, or the edited cell was
			// cleared, the row is unchecked and its delta cleared.
			if(e.Column.Key == MEASURED_MASS_COL_KEY || e.Column.Key == KNOWN_MASS_COL_KEY) // someone changed either mass value
			{
				try
				{
					int index = e.Row.Index;	
					if(e.NewValue != null && e.NewValue.ToString() != string.Empty) // Cell Value is not empty
					{
						double newvalue = Convert.ToDouble(e.NewValue,
							CultureInfo.CurrentUICulture.NumberFormat);

						if(e.Column.Key == MEASURED_MASS_COL_KEY) // Measured Mass updated
						{							
							if(m_DataSource.Rows[index].GetCellValue(KNOWN_MASS_COL_KEY) != null)
							{
								if(m_DataSource.Rows[index].GetCellValue(KNOWN_MASS_COL_KEY).ToString() != string.Empty) // corresponding mass value is not null
								{
									double knownvalue = Convert.ToDouble(m_DataSource.Rows[index].GetCellValue(KNOWN_MASS_COL_KEY),
										CultureInfo.CurrentUICulture.NumberFormat);
									m_DataSource.Rows[index].SetCellValue(CHECKBOX_COL_KEY,true);
									m_DataSource.Rows[index].SetCellValue(DELTA_COL_KEY,GetDelta(newvalue,knownvalue));
								}
								else // corresponding mass value is null
								{
									m_DataSource.Rows[index].SetCellValue(CHECKBOX_COL_KEY,false);
									m_DataSource.Rows[index].SetCellValue(DELTA_COL_KEY,null);
								}
							}
						}
						else // Known Mass updated
						{
							if(m_DataSource.Rows[index].GetCellValue(MEASURED_MASS_COL_KEY) != null)
							{
								if(m_DataSource.Rows[index].GetCellValue(MEASURED_MASS_COL_KEY).ToString() != string.Empty) // corresponding mass value is not null
								{							
									double measuredvalue = Convert.ToDouble(m_DataSource.Rows[index].GetCellValue(MEASURED_MASS_COL_KEY),
											CultureInfo.CurrentUICulture.NumberFormat);
									m_DataSource.Rows[index].SetCellValue(CHECKBOX_COL_KEY,true);
									m_DataSource.Rows[index].SetCellValue(DELTA_COL_KEY,GetDelta(measuredvalue,newvalue));
								}
								else // corresponding mass value is null
								{
									m_DataSource.Rows[index].SetCellValue(CHECKBOX_COL_KEY,false);
									m_DataSource.Rows[index].SetCellValue(DELTA_COL_KEY,null);
								}
							}
						}
					}
					else
					{
						m_DataSource.Rows[index].SetCellValue(CHECKBOX_COL_KEY,false);
						m_DataSource.Rows[index].SetCellValue(DELTA_COL_KEY,null);
					}
				}
				catch
				{
				}
				// Conversion errors are swallowed, and the statistics and calc flag are refreshed
				// in every case.
				AddMeanAndStdDeviation();
				UpdateCalcAllowedFlag();
			}
		}
        /// <summary>
        /// Event after row deleted
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
		private void m_DataSource_RowDeleted(object sender, Infragistics.Win.UltraWinDataSource.RowDeletedEventArgs e)
		{
			// Deleting a row can remove the last usable pair, so the calc flag is recomputed.
			UpdateCalcAllowedFlag();
		}

        /// <summary>
        /// Event after cell update
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
		private void m_TableMasses_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
            // When cell is updated, check if the value
            // is valid and catch and restore to previous if 
            // invalid
			if(e.Cell.Column.Key == MEASURED_MASS_COL_KEY || e.Cell.Column.Key == KNOWN_MASS_COL_KEY) // value updated
			{
				try
				{
					// Non-numeric text, or a mass not above zero, is rejected by restoring the
					// value saved in BeforeCellUpdate. This relies on BeforeCellUpdate having
					// stored the value for the same cell.
					int index = e.Cell.Row.Index;
					if((e.Cell.Value != null)&&(e.Cell.Value.ToString() != string.Empty))
					{
						double newvalue = Convert.ToDouble(e.Cell.Value, CultureInfo.CurrentUICulture.NumberFormat);
						if(newvalue <= 0)
						{
							throw(new SystemException());
						}
					}
				}
				catch
				{
					e.Cell.Value = m_PrevCellValue; //revoke new value since it was not acceptable
				}
			}
		}
        /// <summary>
        /// Event before cell update
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
		private void m_TableMasses_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
		{
			if(e.Cell.Column.Key == MEASURED_MASS_COL_KEY || e.Cell.Column.Key == KNOWN_MASS_COL_KEY) // value updated
			{
				// Saves the value only for mass columns, for the rollback in AfterCellUpdate.
				m_PrevCellValue = e.Cell.Value;
			}
		}
        /// <summary>
        /// Even when cell data error occurred
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
		private void m_TableMasses_CellDataError(object sender, Infragistics.Win.UltraWinGrid.CellDataErrorEventArgs e)
		{
			// Values the grid cannot convert to the column type are reverted silently, without
			// raising an error event.
			e.RaiseErrorEvent = false;
			e.RestoreOriginalValue = true;
		}

		#endregion

		#region Event Handlers for Controls


		private void m_TextTolerance_Validating(object sender, CancelEventArgs e)
		{
			// Cancelling keeps focus in the box until a valid tolerance is entered.
			if(!ValidateTolerance())
			{
				e.Cancel = true;
			}
		}

		private void m_TextCurrentT0_Validating(object sender, CancelEventArgs e)
		{
            // validate value of the parameter.
            try
            {
                // Accepts values from MIN_T0 to MAX_T0 inclusive and records them as the last good
                // value. Anything else, including empty or non-numeric text, shows a warning with
                // the allowed range and starts the timer. It also restores the last good value and
                // cancels so focus stays.
                double val = Convert.ToDouble(m_TextCurrentT0.Text, CultureInfo.CurrentUICulture.NumberFormat);

                if ((val < MIN_T0) || (val > MAX_T0))
                {
                    throw (new SystemException());
                }
                else
                {
                    m_WarningProvider.Clear(); //clear warningProvider error.
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextCurrentT0, null);
					m_LastT0Value = val;
                }
            }
            catch (SystemException)
            {
                // Error.
                string strErrmessage;
                if (m_TextCurrentT0.Text.Trim().Length == 0)
                {
                    strErrmessage = UIControlUtilities.strEmptyValMsg;
                }
                else
                {
                    strErrmessage = string.Format(CultureInfo.CurrentUICulture,
                                                    Properties.Resources.Is_not_a_valid_value, m_TextCurrentT0.Text);
                    strErrmessage += string.Format(CultureInfo.CurrentUICulture,
                                                    Properties.Resources.Val_Must_Be_Number,
                                                    MIN_T0.ToString(CultureInfo.CurrentUICulture),
                                                    MAX_T0.ToString(CultureInfo.CurrentUICulture));
                }
                m_WarningProvider.SetError(m_TextCurrentT0, strErrmessage);
                UIControlUtilities.SetToolTip(m_ToolTip, m_TextCurrentT0, strErrmessage);
                m_Timer.Enabled = true;
                m_Timer.Start();
				// Restore old value.
				m_TextCurrentT0.Text = m_LastT0Value.ToString(CultureInfo.CurrentUICulture);
                e.Cancel = true;
            }
        }

		private void m_TextCurrentA_Validating(object sender, CancelEventArgs e)
		{
			// validate value of the parameter.
            try
            {
                // Same pattern as the t0 handler, with the MIN_A and MAX_A bounds. For example,
                // 0.0005 is accepted, while 0.002 is rejected and replaced with the last good A.
                double val = Convert.ToDouble(m_TextCurrentA.Text, CultureInfo.CurrentUICulture.NumberFormat);

                if ((val < MIN_A) || (val > MAX_A))
                {
                    throw (new SystemException());
                }
                else
                {
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextCurrentA, null);
                    m_WarningProvider.Clear(); //clear warningProvider error.
					m_LastAValue = val;
                }
            }
            catch (SystemException)
            {
                // Error.
                string strErrmessage;
                if (m_TextCurrentA.Text.Trim().Length == 0)
                {
                    strErrmessage = UIControlUtilities.strEmptyValMsg;
                }
                else
                {
                    strErrmessage = string.Format(CultureInfo.CurrentUICulture,
                                                    Properties.Resources.Is_not_a_valid_value, m_TextCurrentA.Text);
                    strErrmessage += string.Format(CultureInfo.CurrentUICulture,
                                                    Properties.Resources.Val_Must_Be_Number,
                                                    MIN_A.ToString(CultureInfo.CurrentUICulture),
                                                    MAX_A.ToString(CultureInfo.CurrentUICulture));
                }
                m_WarningProvider.SetError(m_TextCurrentA, strErrmessage);
                UIControlUtilities.SetToolTip(m_ToolTip, m_TextCurrentA, strErrmessage);
                m_Timer.Enabled = true;
                m_Timer.Start();
				// Restore old value.
				m_TextCurrentA.Text = m_LastAValue.ToString(CultureInfo.CurrentUICulture);
                e.Cancel = true;
            }
		}

		private void m_Timer_Tick(object sender, EventArgs e)
		{
            // Hands each tick to UIControlUtilities.HandleTimerEvent.
            UIControlUtilities.HandleTimerEvent(m_Timer);
		}
		#endregion

		#region Buttons
        /// <summary>
        /// Abbreviate file name to be short
        /// </summary>
        /// <param name="fileString"></param>
        /// <param name="maxLength"></param>
        /// <returns></returns>
		private string GetAbbreviatedFileName(string fileString, int maxLength)
		{
			// A name shorter than maxLength is returned unchanged. Otherwise everything from the
			// first to the last directory separator collapses to separator, dots, separator, so
			// C:\Data\Reference\Lists\refmasses.xml (37 characters) becomes C:\...\refmasses.xml.
			// If the result is still longer than maxLength, it is cut to maxLength minus 4
			// characters and three dots are appended, giving maxLength minus 1 characters.
			string returnString;
			//If the fileString is already shorter than the maxLength, return it (ignoring the directory structure)
			if(fileString.Length < maxLength)
			{
				returnString = fileString;
			}
			else
			{
				//otherwise insert a string into the middle of the fileString
				returnString = fileString;
				int beginIndex = returnString.IndexOf(Path.DirectorySeparatorChar);
				int endIndex = returnString.LastIndexOf(Path.DirectorySeparatorChar);
				returnString = returnString.Remove(beginIndex, endIndex-beginIndex + 1);
				returnString = returnString.Insert(beginIndex, Path.DirectorySeparatorChar + "..." + Path.DirectorySeparatorChar);
				//If the string is still too long, remove characters after the filename, insert ...
				if(returnString.Length > maxLength)
				{
					returnString = returnString.Remove(maxLength-4);
					returnString = returnString.Insert(maxLength-4, "...");
				}
			}
			return returnString;
		}
        /// <summary>
        /// Button event handler to open file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> Event Args;
		private void m_BtnFileOpen_Click(object sender, EventArgs e)
		{
			OpenFileDialog fileDialog = new OpenFileDialog();
			
			fileDialog.Title = Properties.Resources.RecalibrationFileDialog;				
			// The dialog starts from the stored mass-list file path, or from the reader's default
			// file when none is stored. RestoreDirectory puts back the process's current directory
			// after the dialog closes, and cancelling changes nothing.
			string activeDir = m_LastCalibrationInfo.LastUsedReferenceMassFilename;
			if(activeDir == string.Empty)
			{
				activeDir = m_masslistreader.DefaultMasslistFile;
			}
			fileDialog.InitialDirectory = activeDir;
			fileDialog.Filter =  "xml files (*.xml)|*.xml";
			fileDialog.FilterIndex = 0;
			fileDialog.RestoreDirectory = true;
			string tempFileName = m_LastCalibrationInfo.LastUsedReferenceMassFilename;
			if(fileDialog.ShowDialog() == DialogResult.OK)			
			{
				SetReferenceMassList(fileDialog.FileName);
			}
		}
        /// <summary>
        /// Button event handler to restore default mass list
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
		private void m_BtnDefault_Click(object sender, EventArgs e)
		{
			// Loads the default file like SetReferenceMassList, but on success stores the default
			// path itself and selects the file's first list. Errors are wrapped the same way.
			string file = m_masslistreader.DefaultMasslistFile;
			try
			{
				if (m_masslistreader.OpenMassListFile(file))
				{
					string[] listNames = m_masslistreader.GetMassListNames();
					m_ComboMassList.Items.Clear();
					for (int i = 0; i < listNames.Length; i++)
					{
						m_ComboMassList.Items.Add(listNames[i]);
					}
					m_ComboMassList.Items.Add(NONE_OPTION);
					m_LastCalibrationInfo.LastUsedReferenceMassFilename = file;
					m_LabelFileName.Text = GetAbbreviatedFileName(file, MAX_FILE_LENGTH);
					m_LastCalibrationInfo.LastUsedReferenceMassList = listNames[0];
					m_ComboMassList.SelectedItem = listNames[0];
				}
				else
				{
					UserMessage infoMsg = new UserMessage(0, string.Empty, ProgramModule.CoreUI, 
						DACoreUIMessages.NoDataErrorMsg, file);
					throw new MSDAApplicationException(infoMsg);
				}
			}
			catch(SystemException systemExcept)
			{
				UserMessage infoMsg = new UserMessage(0, string.Empty, ProgramModule.CoreUI,
					DACoreUIMessages.InvalidFileErrorMsg, file);
                infoMsg.SetDetails(systemExcept.Message 
                                + Environment.NewLine
                                + systemExcept.StackTrace);
				throw new MSDAApplicationException(infoMsg);
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the components registered in the designer container, then the base control.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout with two tabs and the mass grid bound to m_DataSource, with columns
		/// keyed by the same constants. The data source types the checkbox as bool and the three
		/// mass columns as double allowing DBNull, with the delta column read-only. The grid shows
		/// an add-row pinned at the top and allows deletion, so users can type extra rows and
		/// remove rows.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecalibrationUI));
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(CHECKBOX_COL_KEY);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(MEASURED_MASS_COL_KEY);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(KNOWN_MASS_COL_KEY);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(DELTA_COL_KEY);
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(CHECKBOX_COL_KEY);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(MEASURED_MASS_COL_KEY);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(KNOWN_MASS_COL_KEY);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(DELTA_COL_KEY);
			this.m_TabControl = new System.Windows.Forms.TabControl();
			this.m_TabMassPage = new System.Windows.Forms.TabPage();
			this.lblPlusMinus = new System.Windows.Forms.Label();
			this.m_BtnFileOpen = new System.Windows.Forms.Button();
			this.m_BtnDefault = new System.Windows.Forms.Button();
			this.m_LabelFileName = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_TableMasses = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.m_DataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
			this.m_LabelStdDeviation = new System.Windows.Forms.Label();
			this.m_LabelMean = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.m_TextTolerance = new System.Windows.Forms.TextBox();
			this.m_LabelTolerance = new System.Windows.Forms.Label();
			this.m_ComboMassList = new System.Windows.Forms.ComboBox();
			this.m_LabelMassList = new System.Windows.Forms.Label();
			this.m_TabCoeffPage = new System.Windows.Forms.TabPage();
			this.m_GroupBoxT0 = new System.Windows.Forms.GroupBox();
			this.m_TextCurrentT0 = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.m_LabelCurrentT0 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.m_GroupBoxA = new System.Windows.Forms.GroupBox();
			this.m_TextCurrentA = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_LabelCurrentA = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.m_TabControl.SuspendLayout();
			this.m_TabMassPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_TableMasses)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_DataSource)).BeginInit();
			this.m_TabCoeffPage.SuspendLayout();
			this.m_GroupBoxT0.SuspendLayout();
			this.m_GroupBoxA.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_TabControl
			// 
			this.m_TabControl.Controls.Add(this.m_TabMassPage);
			this.m_TabControl.Controls.Add(this.m_TabCoeffPage);
			resources.ApplyResources(this.m_TabControl, "m_TabControl");
			this.m_TabControl.Name = "m_TabControl";
			this.m_TabControl.SelectedIndex = 0;
			// 
			// m_TabMassPage
			// 
			resources.ApplyResources(this.m_TabMassPage, "m_TabMassPage");
			this.m_TabMassPage.Controls.Add(this.lblPlusMinus);
			this.m_TabMassPage.Controls.Add(this.m_BtnFileOpen);
			this.m_TabMassPage.Controls.Add(this.m_BtnDefault);
			this.m_TabMassPage.Controls.Add(this.m_LabelFileName);
			this.m_TabMassPage.Controls.Add(this.label1);
			this.m_TabMassPage.Controls.Add(this.m_TableMasses);
			this.m_TabMassPage.Controls.Add(this.m_LabelStdDeviation);
			this.m_TabMassPage.Controls.Add(this.m_LabelMean);
			this.m_TabMassPage.Controls.Add(this.label8);
			this.m_TabMassPage.Controls.Add(this.label7);
			this.m_TabMassPage.Controls.Add(this.m_TextTolerance);
			this.m_TabMassPage.Controls.Add(this.m_LabelTolerance);
			this.m_TabMassPage.Controls.Add(this.m_ComboMassList);
			this.m_TabMassPage.Controls.Add(this.m_LabelMassList);
			this.m_TabMassPage.Name = "m_TabMassPage";
			// 
			// lblPlusMinus
			// 
			resources.ApplyResources(this.lblPlusMinus, "lblPlusMinus");
			this.lblPlusMinus.Name = "lblPlusMinus";
			// 
			// m_BtnFileOpen
			// 
			resources.ApplyResources(this.m_BtnFileOpen, "m_BtnFileOpen");
			this.m_BtnFileOpen.Name = "m_BtnFileOpen";
			this.m_BtnFileOpen.UseVisualStyleBackColor = true;
			this.m_BtnFileOpen.Click += new System.EventHandler(this.m_BtnFileOpen_Click);
			// 
			// m_BtnDefault
			// 
			resources.ApplyResources(this.m_BtnDefault, "m_BtnDefault");
			this.m_BtnDefault.Name = "m_BtnDefault";
			this.m_BtnDefault.UseVisualStyleBackColor = true;
			this.m_BtnDefault.Click += new System.EventHandler(this.m_BtnDefault_Click);
			// 
			// m_LabelFileName
			// 
			resources.ApplyResources(this.m_LabelFileName, "m_LabelFileName");
			this.m_LabelFileName.Name = "m_LabelFileName";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_TableMasses
			// 
			this.m_TableMasses.DataSource = this.m_DataSource;
			this.m_TableMasses.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridColumn1.Header.Caption = resources.GetString("resource.Caption");
			ultraGridColumn1.Header.VisiblePosition = 0;
			ultraGridColumn1.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
			ultraGridColumn1.Width = 45;
			ultraGridColumn2.Header.Caption = resources.GetString("resource.Caption1");
			ultraGridColumn2.Header.VisiblePosition = 1;
			ultraGridColumn2.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
			ultraGridColumn2.Width = 129;
			ultraGridColumn3.Header.Caption = resources.GetString("resource.Caption2");
			ultraGridColumn3.Header.VisiblePosition = 2;
			ultraGridColumn3.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
			ultraGridColumn3.Width = 129;
			ultraGridColumn4.Header.Caption = resources.GetString("resource.Caption3");
			ultraGridColumn4.Header.VisiblePosition = 3;
			ultraGridColumn4.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
			ultraGridColumn4.Width = 129;
			ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4});
			this.m_TableMasses.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.m_TableMasses.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_TableMasses.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance1.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance1.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance1.BorderColor = System.Drawing.SystemColors.Window;
			this.m_TableMasses.DisplayLayout.GroupByBox.Appearance = appearance1;
			appearance2.ForeColor = System.Drawing.SystemColors.GrayText;
			this.m_TableMasses.DisplayLayout.GroupByBox.BandLabelAppearance = appearance2;
			this.m_TableMasses.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_TableMasses.DisplayLayout.GroupByBox.Hidden = true;
			this.m_TableMasses.DisplayLayout.GroupByBox.Prompt = resources.GetString("m_TableMasses.DisplayLayout.GroupByBox.Prompt");
			appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance3.BackColor2 = System.Drawing.SystemColors.Control;
			appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.m_TableMasses.DisplayLayout.GroupByBox.PromptAppearance = appearance3;
			this.m_TableMasses.DisplayLayout.MaxColScrollRegions = 1;
			this.m_TableMasses.DisplayLayout.MaxRowScrollRegions = 1;
			this.m_TableMasses.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
			this.m_TableMasses.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.m_TableMasses.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.m_TableMasses.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			this.m_TableMasses.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			this.m_TableMasses.DisplayLayout.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.Raised;
			appearance4.BackColor = System.Drawing.SystemColors.Window;
			this.m_TableMasses.DisplayLayout.Override.CardAreaAppearance = appearance4;
			appearance5.TextTrimming = Infragistics.Win.TextTrimming.Word;
			this.m_TableMasses.DisplayLayout.Override.CellAppearance = appearance5;
			this.m_TableMasses.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.m_TableMasses.DisplayLayout.Override.CellPadding = 0;
			this.m_TableMasses.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.None;
			resources.ApplyResources(appearance6, "appearance6");
			appearance6.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;
			this.m_TableMasses.DisplayLayout.Override.HeaderAppearance = appearance6;
			appearance7.BorderColor = System.Drawing.Color.Silver;
			this.m_TableMasses.DisplayLayout.Override.RowAppearance = appearance7;
			this.m_TableMasses.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
			this.m_TableMasses.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			this.m_TableMasses.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
			appearance8.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_TableMasses.DisplayLayout.Override.TemplateAddRowAppearance = appearance8;
			this.m_TableMasses.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.m_TableMasses.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.m_TableMasses.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			resources.ApplyResources(this.m_TableMasses, "m_TableMasses");
			this.m_TableMasses.Name = "m_TableMasses";
			// 
			// m_DataSource
			// 
			ultraDataColumn1.DataType = typeof(bool);
			ultraDataColumn2.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
			ultraDataColumn2.DataType = typeof(double);
			ultraDataColumn3.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
			ultraDataColumn3.DataType = typeof(double);
			ultraDataColumn4.AllowDBNull = Infragistics.Win.DefaultableBoolean.True;
			ultraDataColumn4.DataType = typeof(double);
			ultraDataColumn4.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
			this.m_DataSource.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4});
			this.m_DataSource.UseBindingSource = true;
			// 
			// m_LabelStdDeviation
			// 
			this.m_LabelStdDeviation.AutoEllipsis = true;
			resources.ApplyResources(this.m_LabelStdDeviation, "m_LabelStdDeviation");
			this.m_LabelStdDeviation.Name = "m_LabelStdDeviation";
			// 
			// m_LabelMean
			// 
			this.m_LabelMean.AutoEllipsis = true;
			resources.ApplyResources(this.m_LabelMean, "m_LabelMean");
			this.m_LabelMean.Name = "m_LabelMean";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// m_TextTolerance
			// 
			resources.ApplyResources(this.m_TextTolerance, "m_TextTolerance");
			this.m_TextTolerance.Name = "m_TextTolerance";
			// 
			// m_LabelTolerance
			// 
			resources.ApplyResources(this.m_LabelTolerance, "m_LabelTolerance");
			this.m_LabelTolerance.Name = "m_LabelTolerance";
			// 
			// m_ComboMassList
			// 
			this.m_ComboMassList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ComboMassList.FormattingEnabled = true;
			resources.ApplyResources(this.m_ComboMassList, "m_ComboMassList");
			this.m_ComboMassList.Name = "m_ComboMassList";
			// 
			// m_LabelMassList
			// 
			resources.ApplyResources(this.m_LabelMassList, "m_LabelMassList");
			this.m_LabelMassList.Name = "m_LabelMassList";
			// 
			// m_TabCoeffPage
			// 
			resources.ApplyResources(this.m_TabCoeffPage, "m_TabCoeffPage");
			this.m_TabCoeffPage.Controls.Add(this.m_GroupBoxT0);
			this.m_TabCoeffPage.Controls.Add(this.m_GroupBoxA);
			this.m_TabCoeffPage.Name = "m_TabCoeffPage";
			// 
			// m_GroupBoxT0
			// 
			this.m_GroupBoxT0.Controls.Add(this.m_TextCurrentT0);
			this.m_GroupBoxT0.Controls.Add(this.label6);
			this.m_GroupBoxT0.Controls.Add(this.m_LabelCurrentT0);
			this.m_GroupBoxT0.Controls.Add(this.label5);
			resources.ApplyResources(this.m_GroupBoxT0, "m_GroupBoxT0");
			this.m_GroupBoxT0.Name = "m_GroupBoxT0";
			this.m_GroupBoxT0.TabStop = false;
			// 
			// m_TextCurrentT0
			// 
			resources.ApplyResources(this.m_TextCurrentT0, "m_TextCurrentT0");
			this.m_TextCurrentT0.Name = "m_TextCurrentT0";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// m_LabelCurrentT0
			// 
			this.m_LabelCurrentT0.AutoEllipsis = true;
			resources.ApplyResources(this.m_LabelCurrentT0, "m_LabelCurrentT0");
			this.m_LabelCurrentT0.Name = "m_LabelCurrentT0";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// m_GroupBoxA
			// 
			this.m_GroupBoxA.Controls.Add(this.m_TextCurrentA);
			this.m_GroupBoxA.Controls.Add(this.label3);
			this.m_GroupBoxA.Controls.Add(this.m_LabelCurrentA);
			this.m_GroupBoxA.Controls.Add(this.label2);
			resources.ApplyResources(this.m_GroupBoxA, "m_GroupBoxA");
			this.m_GroupBoxA.Name = "m_GroupBoxA";
			this.m_GroupBoxA.TabStop = false;
			// 
			// m_TextCurrentA
			// 
			resources.ApplyResources(this.m_TextCurrentA, "m_TextCurrentA");
			this.m_TextCurrentA.Name = "m_TextCurrentA";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// m_LabelCurrentA
			// 
			this.m_LabelCurrentA.AutoEllipsis = true;
			resources.ApplyResources(this.m_LabelCurrentA, "m_LabelCurrentA");
			this.m_LabelCurrentA.Name = "m_LabelCurrentA";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// RecalibrationUI
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.m_TabControl);
			this.Name = "RecalibrationUI";
			resources.ApplyResources(this, "$this");
			this.m_TabControl.ResumeLayout(false);
			this.m_TabMassPage.ResumeLayout(false);
			this.m_TabMassPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_TableMasses)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_DataSource)).EndInit();
			this.m_TabCoeffPage.ResumeLayout(false);
			this.m_GroupBoxT0.ResumeLayout(false);
			this.m_GroupBoxT0.PerformLayout();
			this.m_GroupBoxA.ResumeLayout(false);
			this.m_GroupBoxA.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
