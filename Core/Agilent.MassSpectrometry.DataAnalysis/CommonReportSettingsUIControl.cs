/*
 * Provides a Windows Forms panel for editing common report settings: page orientation, page size,
 * sample information, hiding empty columns, peak-table limits and six optional plot-axis ranges.
 * The host assigns parameter sets through IParamControl.ParameterSets. That setter keeps an
 * original set and an editable current set, plus a reporting-engine set. It then fills the
 * controls, marks values that differ from the original and validates. User edits flow through
 * Click and Validating handlers into the current set, and each edit re-runs the change-icon and
 * validation passes. Each control's Tag holds its parameter key, which lets shared handlers find
 * the parameter to update. PopulateUIControl detaches all handlers while it writes to the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// A parameter control whose error, change and warning providers, tooltip, timer, m_PSets array
	/// and m_ErrorInfo text are inherited from BaseUIParamControl; all icon and tooltip work is
	/// delegated to UIControlUtilities with those shared providers.
	/// </summary>
	public class CommonReportSettingsUIControl : BaseUIParamControl, IParamControl
	{
		// Flag for deciding whether to show icons in UI
		private bool m_ShowErrorProviderIcons = true;

		// originally assigned to PSetReferences[0] object...	
		private PSetCommonReportSettings m_OriginalParamSet;
		/// <summary>
		/// The editable copy that every handler writes into; m_OriginalParamSet stays unchanged and
		/// is the baseline for change icons and tooltips.
		/// </summary>
		private PSetCommonReportSettings m_CurrentParamSet;
		// Reporting Engine Parameter -- used to decide whether to show/hide page size controls
		private PSetReportingType m_EngineParamSet;

		// This flag is used to control the firing of the partial data change event
		private bool m_EventRaised;

		// Parameter Keys
		List<String> m_ListOfKeys = new List<String>();
		// Control list
		List<Control> m_ListOfControls = new List<Control>();

		/// <summary>
		/// Designer container released in Dispose; the controls below are created and laid out by
		/// InitializeComponent.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox m_GrpBoxOrientation;
		private System.Windows.Forms.RadioButton m_RadioBtnLandscape;
		private System.Windows.Forms.RadioButton m_RadioBtnPortrait;
		private System.Windows.Forms.CheckBox m_ChkBoxLimitChromPeaks;
		private System.Windows.Forms.CheckBox m_ChkBoxLimitSpectralPeaks;
		private System.Windows.Forms.CheckBox m_ChkBoxHideEmptyCols;
		private System.Windows.Forms.CheckBox m_ChkBoxShowSampleInfo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox m_TxtBoxMaxSpectralPeakCount;
		private System.Windows.Forms.TextBox m_TxtBoxMaxChromPeakCount;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox m_GrpBoxPeakLimits;
		private System.Windows.Forms.GroupBox m_GrpBoxPlotLimits;
		private System.Windows.Forms.CheckBox m_ChkBoxUseUvSpectra;
		private System.Windows.Forms.CheckBox m_ChkBoxUseDeconvoluted;
		private System.Windows.Forms.CheckBox m_ChkBoxUseMsMsSpectra;
		private System.Windows.Forms.CheckBox m_ChkBoxUseMsSpectra;
		private System.Windows.Forms.CheckBox m_ChkBoxUseCpdChrom;
		private System.Windows.Forms.CheckBox m_ChkBoxUseUserChrom;
		private System.Windows.Forms.TextBox m_TxtBoxUserChrom;
		private System.Windows.Forms.TextBox m_TxtBoxCpdChrom;
		private System.Windows.Forms.TextBox m_TxtBoxMsSpectra;
		private System.Windows.Forms.TextBox m_TxtBoxMsMsSpectra;
		private System.Windows.Forms.TextBox m_TxtBoxDeconvoluted;
		private System.Windows.Forms.TextBox m_TxtBoxUvSpectra;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		/// <summary>
		/// The page-size pair lives in m_panelPageSize, which PopulateUIControl shows only for the
		/// Birt report engine.
		/// </summary>
		private System.Windows.Forms.RadioButton m_radioButtonLetter;
		private System.Windows.Forms.RadioButton m_radioButtonA4;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel m_panelPageSize;
		private System.Windows.Forms.Label m_labelPageSize;

		/// <summary>
		/// Shared by all instances; methods trace at Info level on entry and at Error level when
		/// OnRangeValidating catches an exception.
		/// </summary>
		private static TraceSwitch ts = new TraceSwitch
					("CommonReportSettingsUIControl ", "CommonReportSettingsUIControl debugging");

		/// <summary>
		/// The constructor order matters: the controls must exist before their Tags are set and
		/// handlers attached, and the single-slot m_PSets array must exist before the ParameterSets
		/// setter writes slot 0.
		/// </summary>
		public CommonReportSettingsUIControl()
		{
			//
			// Required for Windows Form Designer support
			// Must be called first in the constructor
			//
			InitializeComponent();
			// Tags and the key/control lists are set once here; they do not depend on which
			// parameter set is later assigned.
			AssociateControlsWithParameters();
			// This is the only time handlers are attached without a preceding detach; later
			// re-attachments in PopulateUIControl follow a DisableEventHandlers call, so each
			// handler stays subscribed once.
			EnableEventHandlers();

			// One slot only; the setter below overwrites it with whichever common-settings pair it
			// finds.
			m_PSets = new PSetReferences[1];
		}

		#region IParamControl members
		void IParamControl.ForceValidation()
		{
			// DoForcedValidation is inherited from the base control.
			DoForcedValidation();
		}


		PSetReferences[] IParamControl.ParameterSets
		{
			get
			{
				// Returns the internal array, so callers see the same slot that the setter fills.
				return m_PSets;
			}

			set
			{
				// A null assignment is ignored, and the previous sets, labels and icons stay as
				// they were.
				if (value != null)
				{
					// Each entry is inspected; if several entries match, the last common-settings
					// pair and the last reporting-type set win.
					foreach (PSetReferences ps in value)
					{
						// Both the original and the current set must be PSetCommonReportSettings
						// for the pair to be taken; a half-matching entry is skipped.
						PSetCommonReportSettings orig = ps.OriginalPSet as PSetCommonReportSettings;
						if (orig != null)
						{
							PSetCommonReportSettings current = ps.CurrentPSet as PSetCommonReportSettings;
							if (current != null)
							{
								m_OriginalParamSet = orig;
								m_CurrentParamSet = current;
								m_PSets[0].OriginalPSet = m_OriginalParamSet;
								m_PSets[0].CurrentPSet = m_CurrentParamSet;
							}
						}

						// The engine set is taken from CurrentPSet only; PopulateUIControl reads
						// its Engine to decide whether the page-size panel or the
						// hide-empty-columns box is shown.
						PSetReportingType engine = ps.CurrentPSet as PSetReportingType;
						if (engine != null)
						{
							m_EngineParamSet = engine;
						}
					}

					// set display labels with resx strings
					SetDisplayLabels();

					// Run the common code to update the UI and the icons
					PopulateUIControl();

					// This runs after PopulateUIControl because it reads the text boxes' Enabled
					// state, which population sets from the current values.
					CheckForChangesAndSetIcon();

					// Validation comes last so that error icons are placed over the change icons
					// just computed.
					ValidateCurrentParameterSet();
					
					// Set to false at after common parameter set is refreshed to force event to fire 
					m_EventRaised = false;
				}
			}
		}

		bool IParamControl.AreParameterSetsEqual()
		{
			// Tm.Start is the entry marker written only when the trace switch allows Info output.
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			// check for all parameters equality between original and current
			return AreAllParameterSetsEqual();
		}

		void IParamControl.Default()
		{
			// The refresh steps below run only when the base class reports that the defaults were
			// applied.
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			// default the UIconrol by telling parameter set to default values...
			// then reset the actual UI control and current param set to the default values.
			if (SetParameterSetsToDefault() == true)
			{
				PopulateUIControl();

				// Clears stale error icons before change icons are recomputed and validation adds
				// any new errors.
				ResetErrorState();
			
				CheckForChangesAndSetIcon();

				ValidateCurrentParameterSet();
			}
		}

		string IParamControl.ErrorMessage
		{
			get
			{
				// Filled through the ref argument of UIControlUtilities.ProcessInvalidParameter
				// during ValidateCurrentParameterSet.
				return m_ErrorInfo;
			}
		}
		
		bool IParamControl.IsCurrentSetValid()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			// AreCurrentSetsValid is inherited; this control adds nothing to the check.
			return AreCurrentSetsValid();
		}

		void IParamControl.Reset()
		{
			// Same refresh sequence as Default, but it runs only when the base ResetUIControl
			// succeeds.
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			// Reset the uicontrol to the displayed parameter set by this user control
			if (ResetUIControl() == true)
			{
				// copy of this parameter set from the original values.
				// repopulate the UI control with the current parameter values
				PopulateUIControl();

				// Error icons are cleared first so that values restored from the original do not
				// keep marks from the discarded edits.
				ResetErrorState();
			
				CheckForChangesAndSetIcon();

				ValidateCurrentParameterSet();
			}
		}

		bool IParamControl.ShowErrorProviderIcons
		{
			get
			{
				// This class stores the flag and returns it.
				return m_ShowErrorProviderIcons;
			}
			set
			{
				m_ShowErrorProviderIcons = value;
			}
		}

		/// <summary>
		/// Raised asynchronously from ThrowPartialDataChangeEvent when a peak-count box receives a
		/// key press.
		/// </summary>
		public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
		#endregion

		/// <summary>
		/// The Tag of each editable control is its parameter key; OnChkBoxValueChanged dispatches
		/// on it, and OnRangeValidating uses it to index the parameter set.
		/// </summary>
		private void AssociateControlsWithParameters()
		{
			m_ChkBoxHideEmptyCols.Tag = PSetCommonReportSettings.KeyHideEmptyColumns;
			// Both orientation buttons share one key, so they map to a single parameter.
			m_RadioBtnPortrait.Tag = PSetCommonReportSettings.KeyOrientation;
			m_RadioBtnLandscape.Tag = PSetCommonReportSettings.KeyOrientation;
			m_ChkBoxShowSampleInfo.Tag = PSetCommonReportSettings.KeyShowSampleInformation;
			m_ChkBoxLimitChromPeaks.Tag = PSetCommonReportSettings.KeyLimitChromPeaks;
			m_ChkBoxLimitSpectralPeaks.Tag = PSetCommonReportSettings.KeyLimitSpectrumPeaks;
			m_TxtBoxMaxChromPeakCount.Tag = PSetCommonReportSettings.KeyMaxChromPeaks;
			m_TxtBoxMaxSpectralPeakCount.Tag = PSetCommonReportSettings.KeyMaxSpectrumPeaks;
			m_ChkBoxUseUserChrom.Tag = PSetCommonReportSettings.KeyUseUserChromPlotLimits;
			m_TxtBoxUserChrom.Tag = PSetCommonReportSettings.KeyUserChromPlotLimits;
			m_ChkBoxUseCpdChrom.Tag = PSetCommonReportSettings.KeyUseCpdChromPlotLimits;
			m_TxtBoxCpdChrom.Tag = PSetCommonReportSettings.KeyCpdChromPlotLimits;
			m_ChkBoxUseMsSpectra.Tag = PSetCommonReportSettings.KeyUseMsSpectrumPlotLimits;
			m_TxtBoxMsSpectra.Tag = PSetCommonReportSettings.KeyMsSpectrumPlotLimits;
			m_ChkBoxUseMsMsSpectra.Tag = PSetCommonReportSettings.KeyUseMsMsSpectrumPlotLimits;
			m_TxtBoxMsMsSpectra.Tag = PSetCommonReportSettings.KeyMsMsSpectrumPlotLimits;
			m_ChkBoxUseDeconvoluted.Tag = PSetCommonReportSettings.KeyUseDeconvolutedSpectrumPlotLimits;
			m_TxtBoxDeconvoluted.Tag = PSetCommonReportSettings.KeyDeconvolutedSpectrumPlotLimits;
			m_ChkBoxUseUvSpectra.Tag = PSetCommonReportSettings.KeyUseUvSpectrumPlotLimits;
			m_TxtBoxUvSpectra.Tag = PSetCommonReportSettings.KeyUvSpectrumPlotLimits;
			// Page size has no key constant here; the literal "PageSize" is used both as a Tag and
			// in m_ListOfKeys and must match in both places.
			m_radioButtonA4.Tag = "PageSize";
			m_radioButtonLetter.Tag = "PageSize";
			
			#region initialize the lists for updating error/warning icons
			// The key list names each parameter once, while the control list below holds both
			// buttons of the orientation and page-size pairs; both lists are passed together to
			// UIControlUtilities.SetErrorAndWarningProviderForControls when the set validates.
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyHideEmptyColumns);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyOrientation);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyShowSampleInformation);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyLimitChromPeaks);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyLimitSpectrumPeaks);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyMaxChromPeaks);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyMaxSpectrumPeaks);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyUseUserChromPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyUserChromPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyUseCpdChromPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyCpdChromPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyUseMsSpectrumPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyMsSpectrumPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyUseMsMsSpectrumPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyMsMsSpectrumPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyUseDeconvolutedSpectrumPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyDeconvolutedSpectrumPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyUseUvSpectrumPlotLimits);
			m_ListOfKeys.Add(PSetCommonReportSettings.KeyUvSpectrumPlotLimits);
			m_ListOfKeys.Add("PageSize");


			// initialize list of controls to receive error icons
			m_ListOfControls.Add(m_ChkBoxHideEmptyCols);
			// Both orientation buttons are listed so either one can receive or lose an icon,
			// whichever is checked.
			m_ListOfControls.Add(m_RadioBtnPortrait);
			m_ListOfControls.Add(m_RadioBtnLandscape);
			m_ListOfControls.Add(m_ChkBoxShowSampleInfo);
			m_ListOfControls.Add(m_ChkBoxLimitChromPeaks);
			m_ListOfControls.Add(m_ChkBoxLimitSpectralPeaks);
			m_ListOfControls.Add(m_TxtBoxMaxChromPeakCount);
			m_ListOfControls.Add(m_TxtBoxMaxSpectralPeakCount);
			m_ListOfControls.Add(m_ChkBoxUseUserChrom);
			m_ListOfControls.Add(m_TxtBoxUserChrom);
			m_ListOfControls.Add(m_ChkBoxUseCpdChrom);
			m_ListOfControls.Add(m_TxtBoxCpdChrom);
			m_ListOfControls.Add(m_ChkBoxUseMsSpectra);
			m_ListOfControls.Add(m_TxtBoxMsSpectra);
			m_ListOfControls.Add(m_ChkBoxUseMsMsSpectra);
			m_ListOfControls.Add(m_TxtBoxMsMsSpectra);
			m_ListOfControls.Add(m_ChkBoxUseDeconvoluted);
			m_ListOfControls.Add(m_TxtBoxDeconvoluted);
			m_ListOfControls.Add(m_ChkBoxUseUvSpectra);
			m_ListOfControls.Add(m_TxtBoxUvSpectra);
			// Both page-size buttons are added last, after the UV range box.
			m_ListOfControls.Add(m_radioButtonA4);
			m_ListOfControls.Add(m_radioButtonLetter);
			#endregion
		}

		/// <summary>
		/// Reads DisplayName from m_OriginalParamSet, so it must run only after the setter has
		/// assigned that set; the constructor therefore does not call it.
		/// </summary>
		private void SetDisplayLabels()
		{
			// Radio texts come from the enum display strings, not from the parameter set.
			m_RadioBtnPortrait.Text = BaseUtilities.GetEnumString(ReportOrientationType.Portrait, true);
			m_RadioBtnLandscape.Text = BaseUtilities.GetEnumString(ReportOrientationType.Landscape, true);
			m_ChkBoxLimitSpectralPeaks.Text = m_OriginalParamSet[PSetCommonReportSettings.KeyLimitSpectrumPeaks].DisplayName;
			m_ChkBoxLimitChromPeaks.Text = m_OriginalParamSet[PSetCommonReportSettings.KeyLimitChromPeaks].DisplayName;
			m_ChkBoxShowSampleInfo.Text = m_OriginalParamSet[PSetCommonReportSettings.KeyShowSampleInformation].DisplayName;
			m_ChkBoxHideEmptyCols.Text = m_OriginalParamSet[PSetCommonReportSettings.KeyHideEmptyColumns].DisplayName;
		
			m_ChkBoxUseUserChrom.Text = m_OriginalParamSet[PSetCommonReportSettings.KeyUseUserChromPlotLimits].DisplayName;
			m_ChkBoxUseCpdChrom.Text = m_OriginalParamSet[PSetCommonReportSettings.KeyUseCpdChromPlotLimits].DisplayName;
			m_ChkBoxUseMsSpectra.Text = m_OriginalParamSet[PSetCommonReportSettings.KeyUseMsSpectrumPlotLimits].DisplayName;
			m_ChkBoxUseMsMsSpectra.Text = m_OriginalParamSet[PSetCommonReportSettings.KeyUseMsMsSpectrumPlotLimits].DisplayName;
			m_ChkBoxUseDeconvoluted.Text = m_OriginalParamSet[PSetCommonReportSettings.KeyUseDeconvolutedSpectrumPlotLimits].DisplayName;
			m_ChkBoxUseUvSpectra.Text = m_OriginalParamSet[PSetCommonReportSettings.KeyUseUvSpectrumPlotLimits].DisplayName;

			// Group and static label texts come from localized resources, which replaces any text
			// the designer applied.
			m_GrpBoxOrientation.Text = Properties.Resources.CommonReportSettingsUIControl_General;
			m_GrpBoxPeakLimits.Text = Properties.Resources.CommonReportSettingsUIControl_PeakTblLim;
			m_GrpBoxPlotLimits.Text = Properties.Resources.CommonReportSettingsUIControl_CusPlotLim;
			// Both peak-limit rows show the same resource text.
			label1.Text = Properties.Resources.CommonReportSettingsUIControl_LarPeakPerTable;
			label2.Text = Properties.Resources.CommonReportSettingsUIControl_LarPeakPerTable;
			// ranges unit
			label4.Text = Properties.Resources.min;
			label5.Text = Properties.Resources.min;
			label6.Text = Properties.Resources.mByz;
			label7.Text = Properties.Resources.mByz;
			label8.Text = Properties.Resources.Da; 
			label9.Text = Properties.Resources.nm;
		}

		/// <summary>
		/// Check boxes and radio buttons use Click, which a user click raises after the Checked
		/// state has already toggled, so handlers read the new state; text boxes commit on
		/// Validating, when focus leaves.
		/// </summary>
		private void EnableEventHandlers()
		{
			m_ChkBoxHideEmptyCols.Click += OnChkBoxValueChanged;
			m_ChkBoxLimitChromPeaks.Click += OnChkBoxValueChanged;
			m_ChkBoxLimitSpectralPeaks.Click += OnChkBoxValueChanged;
			m_ChkBoxShowSampleInfo.Click += OnChkBoxValueChanged;
			m_TxtBoxMaxSpectralPeakCount.Validating += OnTxtBoxValidating;
			m_TxtBoxMaxChromPeakCount.Validating += OnTxtBoxValidating;
			// Key presses in the peak-count boxes only signal partial edits; the value itself is
			// committed in OnTxtBoxValidating.
			m_TxtBoxMaxSpectralPeakCount.KeyPress += ThrowPartialDataChangeEvent;
			m_TxtBoxMaxChromPeakCount.KeyPress += ThrowPartialDataChangeEvent;
			m_RadioBtnPortrait.Click += OnReportOrientationTypeChanged;
			m_RadioBtnLandscape.Click += OnReportOrientationTypeChanged;
			m_radioButtonA4.Click += OnPageSizeChanged;
			m_radioButtonLetter.Click += OnPageSizeChanged;

			m_ChkBoxUseUserChrom.Click += OnChkBoxValueChanged;
			m_ChkBoxUseCpdChrom.Click += OnChkBoxValueChanged;
			m_ChkBoxUseMsSpectra.Click += OnChkBoxValueChanged;
			m_ChkBoxUseMsMsSpectra.Click += OnChkBoxValueChanged;
			m_ChkBoxUseDeconvoluted.Click += OnChkBoxValueChanged;
			m_ChkBoxUseUvSpectra.Click += OnChkBoxValueChanged;
			
			// All six range boxes share one parser, which finds its parameter through the box's
			// Tag.
			m_TxtBoxUserChrom.Validating += OnRangeValidating;
			m_TxtBoxCpdChrom.Validating += OnRangeValidating;
			m_TxtBoxMsSpectra.Validating += OnRangeValidating;
			m_TxtBoxMsMsSpectra.Validating += OnRangeValidating;
			m_TxtBoxDeconvoluted.Validating += OnRangeValidating;
			m_TxtBoxUvSpectra.Validating += OnRangeValidating;			
			
			// clear warnings when clicked
			m_GrpBoxOrientation.MouseDown += OnMouseDownOnControl;
			m_GrpBoxPeakLimits.MouseDown += OnMouseDownOnControl;
			m_GrpBoxPlotLimits.MouseDown += OnMouseDownOnControl;		
			// The shared timer is started by the range-warning paths in OnRangeValidating.
			m_Timer.Tick += OnTimerTick;
		}

		/// <summary>
		/// This must mirror EnableEventHandlers exactly; any handler left attached here would be
		/// subscribed twice after PopulateUIControl re-attaches.
		/// </summary>
		private void DisableEventHandlers()
		{
			m_ChkBoxHideEmptyCols.Click -= OnChkBoxValueChanged;
			m_ChkBoxLimitChromPeaks.Click -= OnChkBoxValueChanged;
			m_ChkBoxLimitSpectralPeaks.Click -= OnChkBoxValueChanged;
			m_ChkBoxShowSampleInfo.Click -= OnChkBoxValueChanged;
			m_TxtBoxMaxSpectralPeakCount.Validating -= OnTxtBoxValidating;
			m_TxtBoxMaxChromPeakCount.Validating -= OnTxtBoxValidating;
			m_TxtBoxMaxSpectralPeakCount.KeyPress -= ThrowPartialDataChangeEvent;
			m_TxtBoxMaxChromPeakCount.KeyPress -= ThrowPartialDataChangeEvent;
			m_RadioBtnPortrait.Click -= OnReportOrientationTypeChanged;
			m_RadioBtnLandscape.Click -= OnReportOrientationTypeChanged;
			m_radioButtonA4.Click -= OnPageSizeChanged;
			m_radioButtonLetter.Click -= OnPageSizeChanged;

			m_ChkBoxUseUserChrom.Click -= OnChkBoxValueChanged;
			m_ChkBoxUseCpdChrom.Click -= OnChkBoxValueChanged;
			m_ChkBoxUseMsSpectra.Click -= OnChkBoxValueChanged;
			m_ChkBoxUseMsMsSpectra.Click -= OnChkBoxValueChanged;
			m_ChkBoxUseDeconvoluted.Click -= OnChkBoxValueChanged;
			m_ChkBoxUseUvSpectra.Click -= OnChkBoxValueChanged;

			m_TxtBoxUserChrom.Validating -= OnRangeValidating;
			m_TxtBoxCpdChrom.Validating -= OnRangeValidating;
			m_TxtBoxMsSpectra.Validating -= OnRangeValidating;
			m_TxtBoxMsMsSpectra.Validating -= OnRangeValidating;
			m_TxtBoxDeconvoluted.Validating -= OnRangeValidating;
			m_TxtBoxUvSpectra.Validating -= OnRangeValidating;

			// clear warnings when clicked
			m_GrpBoxOrientation.MouseDown -= OnMouseDownOnControl;
			m_GrpBoxPeakLimits.MouseDown -= OnMouseDownOnControl;
			m_GrpBoxPlotLimits.MouseDown -= OnMouseDownOnControl;		
			m_Timer.Tick -= OnTimerTick;
		}

		private void PopulateUIControl()
		{
			// Before a parameter set is assigned there is nothing to show, so the controls keep
			// their designer state.
			if (m_CurrentParamSet != null)
			{
				// Handlers are detached so that writing to the controls cannot feed values back
				// into the current set.
				DisableEventHandlers();
				m_ChkBoxHideEmptyCols.Checked = m_CurrentParamSet.HideEmptyColumns;
				m_ChkBoxLimitChromPeaks.Checked = m_CurrentParamSet.LimitChromPeaks;
				// A peak-count box is editable only while its limit check box is on.
				m_TxtBoxMaxChromPeakCount.Enabled = m_CurrentParamSet.LimitChromPeaks;
				m_ChkBoxLimitSpectralPeaks.Checked = m_CurrentParamSet.LimitSpectrumPeaks;
				m_TxtBoxMaxSpectralPeakCount.Enabled = m_CurrentParamSet.LimitSpectrumPeaks;
				m_ChkBoxShowSampleInfo.Checked = m_CurrentParamSet.ShowSampleInformation;

				// The peak counts are shown as the parameter's own value string rather than a
				// number formatted here.
				m_TxtBoxMaxSpectralPeakCount.Text = ((LongParameter)m_CurrentParamSet[PSetCommonReportSettings.KeyMaxSpectrumPeaks]).ValueString;
				m_TxtBoxMaxChromPeakCount.Text = ((LongParameter)m_CurrentParamSet[PSetCommonReportSettings.KeyMaxChromPeaks]).ValueString;
				
				// If the orientation matches neither value, neither button is changed here and the
				// previous check remains.
				if (m_CurrentParamSet.Orientation == ReportOrientationType.Portrait)
					m_RadioBtnPortrait.Checked = true;
				else if (m_CurrentParamSet.Orientation == ReportOrientationType.Landscape)
					m_RadioBtnLandscape.Checked = true;

				if (m_CurrentParamSet.PageSize == ReportPageSize.A4)
				{
					m_radioButtonA4.Checked = true;
				}
				else if (m_CurrentParamSet.PageSize == ReportPageSize.Letter)
				{	
					m_radioButtonLetter.Checked = true;
				}
				// Disabled boxes lose any icons, because CheckForChangesAndSetIcon skips them.
				if( !m_TxtBoxMaxChromPeakCount.Enabled )
					ClearIcons(m_TxtBoxMaxChromPeakCount);
				if( !m_TxtBoxMaxSpectralPeakCount.Enabled )
					ClearIcons(m_TxtBoxMaxSpectralPeakCount);

				// populate the IRange UI controls
				m_ChkBoxUseUserChrom.Checked = m_CurrentParamSet.UseUserChromPlotLimits;
				// Each range box follows its 'use' check box, as the peak-count boxes do.
				m_TxtBoxUserChrom.Enabled = m_CurrentParamSet.UseUserChromPlotLimits;
				m_ChkBoxUseCpdChrom.Checked = m_CurrentParamSet.UseCpdChromPlotLimits;
				m_TxtBoxCpdChrom.Enabled = m_CurrentParamSet.UseCpdChromPlotLimits;
				m_ChkBoxUseMsSpectra.Checked = m_CurrentParamSet.UseMsSpectrumPlotLimits;
				m_TxtBoxMsSpectra.Enabled = m_CurrentParamSet.UseMsSpectrumPlotLimits;
				m_ChkBoxUseMsMsSpectra.Checked = m_CurrentParamSet.UseMsMsSpectrumPlotLimits;
				m_TxtBoxMsMsSpectra.Enabled = m_CurrentParamSet.UseMsMsSpectrumPlotLimits;
				m_ChkBoxUseDeconvoluted.Checked = m_CurrentParamSet.UseDeconvolutedSpectrumPlotLimits;
				m_TxtBoxDeconvoluted.Enabled = m_CurrentParamSet.UseDeconvolutedSpectrumPlotLimits;
				m_ChkBoxUseUvSpectra.Checked = m_CurrentParamSet.UseUvSpectrumPlotLimits;
				m_TxtBoxUvSpectra.Enabled = m_CurrentParamSet.UseUvSpectrumPlotLimits;

				// The decimal-place count returned by ValueString is not needed here.
				int dummy;
				// ValueString(false, ...) gives the plain form that OnRangeValidating compares
				// against what the user typed.
				m_TxtBoxUserChrom.Text = m_CurrentParamSet.UserChromPlotLimits.ValueString(false, out dummy);
				m_TxtBoxCpdChrom.Text = m_CurrentParamSet.CpdChromPlotLimits.ValueString(false, out dummy);
				m_TxtBoxMsSpectra.Text = m_CurrentParamSet.MsSpectrumPlotLimits.ValueString(false, out dummy);
				m_TxtBoxMsMsSpectra.Text = m_CurrentParamSet.MsMsSpectrumPlotLimits.ValueString(false, out dummy);
				m_TxtBoxDeconvoluted.Text = m_CurrentParamSet.DeconvolutedSpectrumPlotLimits.ValueString(false, out dummy);
				m_TxtBoxUvSpectra.Text = m_CurrentParamSet.UvSpectrumPlotLimits.ValueString(false, out dummy);
				
				// Example: with Engine equal to Birt the page-size panel appears and the
				// hide-empty-columns box is hidden; with any other engine the reverse.
				bool isBirtTemplate = m_EngineParamSet.Engine == ReportTemplateEngine.Birt ;
				this.m_panelPageSize.Visible = isBirtTemplate;
				this.m_ChkBoxHideEmptyCols.Visible = !isBirtTemplate;
				
				// Re-attached only after every control holds the current values.
				EnableEventHandlers();
				
			}
		}
        
		protected override void VRefreshUI()
		{
			// Refreshes the controls from the current set before the base class does its own
			// refresh.
			PopulateUIControl();
			
			base.VRefreshUI();
		}

		/// <summary>
		/// Compares each control's value in the current set against the original and sets change
		/// icons through the shared providers; each tooltip shows the original value so the user
		/// can see what changed.
		/// </summary>
		private void CheckForChangesAndSetIcon()
		{
			string toolTip = string.Empty;

			// Boolean settings get a checked or unchecked resource string as the tooltip, chosen
			// from the original value.
			if (((BoolParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyLimitChromPeaks]).Value)
				toolTip = Properties.Resources.Radio_Checked;
			else
				toolTip = Properties.Resources.Radio_Unchecked;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxLimitChromPeaks, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);

			if (((BoolParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyLimitSpectrumPeaks]).Value)
				toolTip = Properties.Resources.Radio_Checked;
			else
				toolTip = Properties.Resources.Radio_Unchecked;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxLimitSpectralPeaks, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);

			if (((BoolParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyShowSampleInformation]).Value)
				toolTip = Properties.Resources.Radio_Checked;
			else
				toolTip = Properties.Resources.Radio_Unchecked;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowSampleInfo, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);

			if (((BoolParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyHideEmptyColumns]).Value)
				toolTip = Properties.Resources.Radio_Checked;
			else
				toolTip = Properties.Resources.Radio_Unchecked;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxHideEmptyCols, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);
			
			// Orientation -- if the current value differs from the original one,
			// clear the icons and then set the change icon on the checked button.
			if (m_CurrentParamSet.Orientation != m_OriginalParamSet.Orientation)
			{
				// The tooltip is the original orientation's enum name in title case.
				toolTip = BaseUtilities.GetEnumString(m_OriginalParamSet.Orientation, DataValueType.Unspecified, StringType.Default, StringCasing.Title, true);
				ClearIcons(m_RadioBtnLandscape);
				ClearIcons(m_RadioBtnPortrait);
				UIControlUtilities.SetChangeIconForCheckedRadioBtns(new RadioButton[] { m_RadioBtnLandscape, m_RadioBtnPortrait }, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);
			}
			else
			{
				ClearIcons(m_RadioBtnLandscape);
				ClearIcons(m_RadioBtnPortrait);
			}

			// Page size is always cleared first, then marked only if it differs from the original.
			ClearIcons(m_radioButtonA4);
			ClearIcons(m_radioButtonLetter);
			if (m_CurrentParamSet.PageSize != m_OriginalParamSet.PageSize)
			{
				toolTip = (BaseUtilities.GetEnumString(m_OriginalParamSet.PageSize, DataValueType.Unspecified, StringType.Default, StringCasing.Title, true));
				RadioButton[] radioButtons = new RadioButton[] { m_radioButtonA4, m_radioButtonLetter };
				UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioButtons, m_ErrorProvider, m_ChangeProvider,
					m_WarningProvider, toolTip, m_ToolTip);
			}
			
			// The tooltip is computed even when the box is disabled, but it is used only when the
			// box is enabled.
			toolTip = ((LongParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyMaxChromPeaks]).ValueString;
			// Disabled peak-count boxes are skipped; their icons are cleared where they become
			// disabled.
			if( m_TxtBoxMaxChromPeakCount.Enabled )
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxMaxChromPeakCount, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);

			toolTip = ((LongParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyMaxSpectrumPeaks]).ValueString;
			if( m_TxtBoxMaxSpectralPeakCount.Enabled )
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxMaxSpectralPeakCount, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);
			
			#region Graphs Limits check for changed parms and set icon
			
			// set icon color for 'use' checkboxes
			if (((BoolParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyUseUserChromPlotLimits]).Value)
				toolTip = Properties.Resources.Radio_Checked;
			else
				toolTip = Properties.Resources.Radio_Unchecked;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxUseUserChrom, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);

			if (((BoolParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyUseCpdChromPlotLimits]).Value)
				toolTip = Properties.Resources.Radio_Checked;
			else
				toolTip = Properties.Resources.Radio_Unchecked;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxUseCpdChrom, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);

			if (((BoolParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyUseMsSpectrumPlotLimits]).Value)
				toolTip = Properties.Resources.Radio_Checked;
			else
				toolTip = Properties.Resources.Radio_Unchecked;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxUseMsSpectra, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);

			if (((BoolParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyUseMsMsSpectrumPlotLimits]).Value)
				toolTip = Properties.Resources.Radio_Checked;
			else
				toolTip = Properties.Resources.Radio_Unchecked;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxUseMsMsSpectra, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);

			if (((BoolParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyUseDeconvolutedSpectrumPlotLimits]).Value)
				toolTip = Properties.Resources.Radio_Checked;
			else
				toolTip = Properties.Resources.Radio_Unchecked;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxUseDeconvoluted, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);

			if (((BoolParameter)m_OriginalParamSet[PSetCommonReportSettings.KeyUseUvSpectrumPlotLimits]).Value)
				toolTip = Properties.Resources.Radio_Checked;
			else
				toolTip = Properties.Resources.Radio_Unchecked;
			UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxUseUvSpectra, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);

			// Only the decimal-place count goes into this output variable.
			int dummy;
			// Enabled range boxes are compared; disabled ones have all icons cleared so that an
			// inactive limit shows no mark.
			if (m_TxtBoxUserChrom.Enabled)
			{
				// An empty original range is shown in the tooltip as the str_Empty resource text
				// instead of a blank tip.
				toolTip = m_OriginalParamSet.UserChromPlotLimits.ExtendedValueString(false, out dummy);
				if (toolTip == "")
					toolTip = Properties.Resources.str_Empty;
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxUserChrom, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);
			}
			else
			{
				ClearIcons(m_TxtBoxUserChrom);
			}

			if (m_TxtBoxCpdChrom.Enabled)
			{
				toolTip = m_OriginalParamSet.CpdChromPlotLimits.ExtendedValueString(false, out dummy);
				if (toolTip == "")
					toolTip = Properties.Resources.str_Empty;
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxCpdChrom, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);
			}
			else
			{
				ClearIcons(m_TxtBoxCpdChrom);
			}
		
			if (m_TxtBoxMsSpectra.Enabled)
			{
				toolTip = m_OriginalParamSet.MsSpectrumPlotLimits.ExtendedValueString(false, out dummy);
				if (toolTip == "")
					toolTip = Properties.Resources.str_Empty;
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxMsSpectra, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);
			}
			else
			{
				ClearIcons(m_TxtBoxMsSpectra);
			}
			
			if (m_TxtBoxMsMsSpectra.Enabled)
			{
				toolTip = m_OriginalParamSet.MsMsSpectrumPlotLimits.ExtendedValueString(false, out dummy);
				if (toolTip == "")
					toolTip = Properties.Resources.str_Empty;
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxMsMsSpectra, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);
			}
			else
			{
				ClearIcons(m_TxtBoxMsMsSpectra);
			}
			
			if (m_TxtBoxDeconvoluted.Enabled)
			{
				toolTip = m_OriginalParamSet.DeconvolutedSpectrumPlotLimits.ExtendedValueString(false, out dummy);
				if (toolTip == "")
					toolTip = Properties.Resources.str_Empty;
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxDeconvoluted, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);
			}
			else
			{
				ClearIcons(m_TxtBoxDeconvoluted);
			}
			
			if (m_TxtBoxUvSpectra.Enabled)
			{
				toolTip = m_OriginalParamSet.UvSpectrumPlotLimits.ExtendedValueString(false, out dummy);
				if (toolTip == "")
					toolTip = Properties.Resources.str_Empty;
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxUvSpectra, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTip, m_ToolTip);
			}
			else
			{
				ClearIcons(m_TxtBoxUvSpectra);
			}

			#endregion
		}

		/// <summary>
		/// Clears only the error provider, for every editable control including both radio pairs;
		/// change and warning icons are left to the following passes.
		/// </summary>
		private void ResetErrorState()
		{
			Control[] controls = new Control[] {
                                                    m_ChkBoxShowSampleInfo,
                                                    m_ChkBoxLimitSpectralPeaks,
                                                    m_ChkBoxLimitChromPeaks,
                                                    m_ChkBoxHideEmptyCols,
                                                    m_TxtBoxMaxSpectralPeakCount,
                                                    m_TxtBoxMaxChromPeakCount,
                                                    m_RadioBtnLandscape,
                                                    m_RadioBtnPortrait,
                                                    m_ChkBoxUseUserChrom,
                                                    m_TxtBoxUserChrom,
                                                    m_ChkBoxUseCpdChrom,
                                                    m_TxtBoxCpdChrom,
                                                    m_ChkBoxUseMsSpectra,
                                                    m_TxtBoxMsSpectra,
                                                    m_ChkBoxUseMsMsSpectra,
                                                    m_TxtBoxMsMsSpectra,
                                                    m_ChkBoxUseDeconvoluted,
                                                    m_TxtBoxDeconvoluted,
                                                    m_ChkBoxUseUvSpectra,
                                                    m_TxtBoxUvSpectra,
                                                    m_radioButtonA4,
                                                    m_radioButtonLetter
                                                };
			UIControlUtilities.ResetErrorState(controls, m_ErrorProvider);
		}

		private void ClearIcons(Control control)
		{ 
			// Removes the error, change and warning icons and the tooltip from one control.
			UIControlUtilities.ClearIcons( control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
		}
 
		/// <summary>
		/// Validates the whole current set at once, then either refreshes the providers from the
		/// key and control lists or marks each control individually.
		/// </summary>
		private void ValidateCurrentParameterSet()
		{
			if (m_CurrentParamSet.Validate() == true)
			{
				// When the set is valid the helper is given both lists and all providers except
				// the change provider.
				UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys,
					m_ListOfControls, m_ErrorProvider, m_WarningProvider);
			}
			else
			{
				// Each call may add this control's problem to m_ErrorInfo through the ref
				// argument, so the message builds up across the calls.
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxLimitChromPeaks, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxLimitSpectralPeaks, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowSampleInfo, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxHideEmptyCols, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxMaxChromPeakCount, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxMaxSpectralPeakCount, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				// Only the checked orientation button is reported on.
				Control orientationControl = null;
				if (m_RadioBtnLandscape.Checked == true)
					orientationControl = m_RadioBtnLandscape;
				else if (m_RadioBtnPortrait.Checked == true)
					orientationControl = m_RadioBtnPortrait;
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, orientationControl, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				// Letter is used whenever A4 is not checked.
				RadioButton radioButton = m_radioButtonA4.Checked ? m_radioButtonA4 : m_radioButtonLetter;
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, radioButton, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxUseUserChrom, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxUseCpdChrom, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxUseMsSpectra, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxUseMsMsSpectra, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxUseDeconvoluted, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxUseUvSpectra, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxUserChrom, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxCpdChrom, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxMsSpectra, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxMsMsSpectra, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxDeconvoluted, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxUvSpectra, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
			}
		}

		/// <summary>
		/// Group boxes absorb mouse clicks, so their MouseDown is forwarded to this control's own
		/// OnMouseDown.
		/// </summary>
		private void OnMouseDownOnControl(object sender, MouseEventArgs e)
		{
			// clear warnings when clicked
			OnMouseDown(e);
		}

		private void OnReportOrientationTypeChanged(object sender, EventArgs e)
		{
			// Clicks that arrive before a parameter set is assigned are ignored.
			if (m_CurrentParamSet != null)
			{
				if (m_RadioBtnLandscape.Checked)
					m_CurrentParamSet.Orientation = ReportOrientationType.Landscape;
				else if (m_RadioBtnPortrait.Checked)
					m_CurrentParamSet.Orientation = ReportOrientationType.Portrait;
				// As in every edit handler, icons are recomputed before validation so error marks
				// end up on top.
				CheckForChangesAndSetIcon();
				ValidateCurrentParameterSet();
			}
		}
		private void OnPageSizeChanged(object sender, EventArgs e)
		{
			// Same null guard as the orientation handler.
			if (m_CurrentParamSet == null)
				return;
			
			if (m_radioButtonA4.Checked)
				m_CurrentParamSet.PageSize = ReportPageSize.A4;
			else if (m_radioButtonLetter.Checked)
				m_CurrentParamSet.PageSize = ReportPageSize.Letter;
			
			CheckForChangesAndSetIcon();
			ValidateCurrentParameterSet();
		}

		/// <summary>
		/// Fires PartialDataChangeEvent while a peak-count box is being typed into, before it is
		/// validated.
		/// </summary>
		private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
		{
			Control currentControl = sender as Control;
			// If the box shows an error or warning, the icons are cleared and the event fires on
			// every key press.
			if (m_ErrorProvider.GetError(currentControl) != String.Empty || m_WarningProvider.GetError(currentControl) != String.Empty)
			{
				ClearIcons(currentControl);
				EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
			}
			else
			{
				// Otherwise the event fires once, until the ParameterSets setter resets
				// m_EventRaised.
				if (!m_EventRaised)
				{
					EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
					m_EventRaised = true;
				}
			}
		}

		private void OnChkBoxValueChanged(object sender, EventArgs e)
		{
			CheckBox currentCheckBox = sender as CheckBox;
			// Handlers are wired only to check boxes, so this guard only matters if another
			// control type is attached.
			if (currentCheckBox != null)
			{
				string currentCheckBoxTag = currentCheckBox.Tag as String;
				// The Tag set in AssociateControlsWithParameters selects which setting this click
				// changes.
				if (currentCheckBoxTag == PSetCommonReportSettings.KeyLimitChromPeaks)
				{
					// Limit check boxes also enable or disable their count box; a disabled box
					// loses its icons at once.
					m_CurrentParamSet.LimitChromPeaks = currentCheckBox.Checked;
					m_TxtBoxMaxChromPeakCount.Enabled = m_CurrentParamSet.LimitChromPeaks;
					if( !m_TxtBoxMaxChromPeakCount.Enabled )
						ClearIcons(m_TxtBoxMaxChromPeakCount);
				}
				else if (currentCheckBoxTag == PSetCommonReportSettings.KeyLimitSpectrumPeaks)
				{
					m_CurrentParamSet.LimitSpectrumPeaks = currentCheckBox.Checked;
					m_TxtBoxMaxSpectralPeakCount.Enabled = m_CurrentParamSet.LimitSpectrumPeaks;
					if( !m_TxtBoxMaxSpectralPeakCount.Enabled )
						ClearIcons(m_TxtBoxMaxSpectralPeakCount);
				}
				else if (currentCheckBoxTag == PSetCommonReportSettings.KeyHideEmptyColumns)
				{
					// Hide-empty-columns and sample-information boxes only set their value; they
					// have no dependent box.
					m_CurrentParamSet.HideEmptyColumns = currentCheckBox.Checked;
				}
				else if (currentCheckBoxTag == PSetCommonReportSettings.KeyShowSampleInformation)
				{
					m_CurrentParamSet.ShowSampleInformation = currentCheckBox.Checked;
				}
				else if (currentCheckBoxTag == PSetCommonReportSettings.KeyUseUserChromPlotLimits)
				{
					// Each 'use' check box enables its range box from the new Checked state and
					// clears the box's icons when it turns off.
					m_CurrentParamSet.UseUserChromPlotLimits = currentCheckBox.Checked;
					m_TxtBoxUserChrom.Enabled = currentCheckBox.Checked;
					if( !m_TxtBoxUserChrom.Enabled )
						ClearIcons(m_TxtBoxUserChrom);
				}
				else if (currentCheckBoxTag == PSetCommonReportSettings.KeyUseCpdChromPlotLimits)
				{
					m_CurrentParamSet.UseCpdChromPlotLimits = currentCheckBox.Checked;
					m_TxtBoxCpdChrom.Enabled = currentCheckBox.Checked;
					if( !m_TxtBoxCpdChrom.Enabled )
						ClearIcons(m_TxtBoxCpdChrom);
				}
				else if (currentCheckBoxTag == PSetCommonReportSettings.KeyUseMsSpectrumPlotLimits)
				{
					m_CurrentParamSet.UseMsSpectrumPlotLimits = currentCheckBox.Checked;
					m_TxtBoxMsSpectra.Enabled = currentCheckBox.Checked;
					if( !m_TxtBoxMsSpectra.Enabled )
						ClearIcons(m_TxtBoxMsSpectra);
				}
				else if (currentCheckBoxTag == PSetCommonReportSettings.KeyUseMsMsSpectrumPlotLimits)
				{
					m_CurrentParamSet.UseMsMsSpectrumPlotLimits = currentCheckBox.Checked;
					m_TxtBoxMsMsSpectra.Enabled = currentCheckBox.Checked;
					if( !m_TxtBoxMsMsSpectra.Enabled )
						ClearIcons(m_TxtBoxMsMsSpectra);
				}
				else if (currentCheckBoxTag == PSetCommonReportSettings.KeyUseDeconvolutedSpectrumPlotLimits)
				{
					m_CurrentParamSet.UseDeconvolutedSpectrumPlotLimits = currentCheckBox.Checked;
					m_TxtBoxDeconvoluted.Enabled = currentCheckBox.Checked;
					if( !m_TxtBoxDeconvoluted.Enabled )
						ClearIcons(m_TxtBoxDeconvoluted);
				}
				else if (currentCheckBoxTag == PSetCommonReportSettings.KeyUseUvSpectrumPlotLimits)
				{
					m_CurrentParamSet.UseUvSpectrumPlotLimits = currentCheckBox.Checked;
					m_TxtBoxUvSpectra.Enabled = currentCheckBox.Checked;
					if (!m_TxtBoxUvSpectra.Enabled)
						ClearIcons(m_TxtBoxUvSpectra);
				}

				// Runs for every check box, including tags matched by none of the branches above.
				CheckForChangesAndSetIcon();
				ValidateCurrentParameterSet();
			}
		}

		private void OnTxtBoxValidating(object sender, CancelEventArgs e)
		{
			// The utility assigns the text to the parameter and may cancel e to keep focus; only
			// on success are icons and validation refreshed.
			if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
			{
				CheckForChangesAndSetIcon();
				ValidateCurrentParameterSet();
			}
		}

		/// <summary>
		/// If the warning icon is displayed we can hide the warning if anychange is made
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnTimerTick(object sender, EventArgs e)
		{
			// Passes the shared timer to the utility, which handles the warning timeout.
			UIControlUtilities.HandleTimerEvent(m_Timer);
		}

		/// <summary>
		/// Commits a range box when focus leaves. Blank text is allowed only if the stored range is
		/// also blank. Otherwise the box is restored to the stored range, a warning naming the
		/// allowed limits is shown, and focus is kept by cancelling.
		/// </summary>
		private void OnRangeValidating(object sender, CancelEventArgs e)
		{
			TextBox currentTextBox = sender as TextBox;			
			// string from the user interface
			string stringsUserEntered = currentTextBox.Text;

			// the param key
			string paramKey = (sender as TextBox).Tag as string;
			// currentParam set's value for this IChartRangeParameter
			IRange currentRange = ((IRangeParameter)m_CurrentParamSet[paramKey]).Value;

			// Receives the decimal-place count from ValueString; it is not used afterwards.
			int decimalPlaces;
			// if the user teps into textbox that takes min-max range and tabbet out of it retaining the original string 
			// i.e. empty string
			if (currentTextBox.Text.Trim() == string.Empty)
			{
				// if setting value was an empty string or something that returns an empty string then
				// set it back with out a warning
				if (currentRange.ValueString(false, out decimalPlaces) == string.Empty)
				{
					// A blank box over a blank stored range is accepted without a warning.
					CheckForChangesAndSetIcon();
					ValidateCurrentParameterSet();
				}
				else
				{
					((IRangeParameter)m_CurrentParamSet[paramKey]).Value = currentRange;
					// Puts the stored range's text back so the box never stays blank over a
					// non-blank value.
					currentTextBox.Text = currentRange.ValueString(false, out decimalPlaces);

					ClearIcons(currentTextBox);
					// The allowed limits come from the original parameter's LimitString, so the
					// message shows the parameter's bounds and not the rejected text.
					string valMustBe = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_ValMustBe, ((IRangeParameter)m_OriginalParamSet[paramKey]).LimitString(true));
					m_WarningProvider.SetError(currentTextBox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_Cannot_be_Empty, valMustBe));
					UIControlUtilities.SetToolTip(m_ToolTip, currentTextBox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_Cannot_be_Empty, valMustBe));
					// The timer is started alongside the warning.
					m_Timer.Enabled = true;
					m_Timer.Start();

					// Cancelling keeps focus in the box until the user enters an acceptable range.
					e.Cancel = true;
				}
			}
			else
			{
				// currentRange was read before this point, so every failure path below can restore
				// it.
				try
				{
					// Tm.Start is the entry marker, written only when Info tracing is on.
					Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
					// Try and set it into the param and have the param throw an exception
					IRange newRange = CreateRange(stringsUserEntered, paramKey);
					((IRangeParameter)m_CurrentParamSet[paramKey]).Value = newRange;

					// if the user entered value is same as the current value then 
					// keep showing a warning if there is one
					if (stringsUserEntered == currentRange.ValueString(false, out decimalPlaces)
						&& !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, currentTextBox))
					{
						// If the text equals the stored value's rendering and HandleWarnings
						// returns false, focus is kept by cancelling; otherwise icons and
						// validation are refreshed.
						e.Cancel = true;
					} else
					{
						CheckForChangesAndSetIcon();
						ValidateCurrentParameterSet();
					}
					
				}
				catch (FormatException)
				{
					// This catch must stay ahead of the SystemException catch, because
					// FormatException derives from SystemException and would otherwise never reach
					// this branch.
					Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");
					((IRangeParameter)m_CurrentParamSet[paramKey]).Value = currentRange;
					currentTextBox.Text = currentRange.ValueString(false, out decimalPlaces);

					ClearIcons(currentTextBox);
					string valMustBe = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_ValMustBe, ((IRangeParameter)m_OriginalParamSet[paramKey]).LimitString(true));
					// The message is the invalid-value text for what the user typed, followed by
					// the limits sentence.
					m_WarningProvider.SetError(currentTextBox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, stringsUserEntered) + valMustBe);
					UIControlUtilities.SetToolTip(m_ToolTip, currentTextBox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, stringsUserEntered) + valMustBe);
					m_Timer.Enabled = true;
					m_Timer.Start();

					e.Cancel = true;
				}
				catch (SystemException se)
				{
					Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
					((IRangeParameter)m_CurrentParamSet[paramKey]).Value = currentRange;
					currentTextBox.Text = currentRange.ValueString(false, out decimalPlaces);

					ClearIcons(currentTextBox);
					m_WarningProvider.SetError(currentTextBox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, stringsUserEntered) + se.Message);
					UIControlUtilities.SetToolTip(m_ToolTip, currentTextBox, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, stringsUserEntered) + se.Message);
					m_Timer.Enabled = true;
					m_Timer.Start();
					// As in the other failure paths, the stored value is restored and focus is
					// kept.
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Copies unit, value type, precision type and precision digits from an existing range onto
		/// a new one so the new range formats like the old; both ranges must implement
		/// IUnitsAndPrecision or the casts throw.
		/// </summary>
		private void AssignUnitsAndPrecision(IRange rangeToAssign, IRange rangeFromAssign)
		{
			// Don't mess with default mass precision so set to actual, preserve in and out precision here
			((IUnitsAndPrecision)rangeToAssign).DataUnit = ((IUnitsAndPrecision)rangeFromAssign).DataUnit;
			((IUnitsAndPrecision)rangeToAssign).DataValueType = ((IUnitsAndPrecision)rangeFromAssign).DataValueType;
			((IUnitsAndPrecision)rangeToAssign).PrecisionType = ((IUnitsAndPrecision)rangeFromAssign).PrecisionType;
			((IUnitsAndPrecision)rangeToAssign).PrecisionDigits = ((IUnitsAndPrecision)rangeFromAssign).PrecisionDigits;
		}

		/// <summary>
		/// Parses "low-high" or a single number into a MinMaxRange with the units and precision of
		/// the parameter's current range; parse failures surface as exceptions for
		/// OnRangeValidating to handle.
		/// </summary>
		private IRange CreateRange(string userstring, string paramKey)
		{
			// An exactly empty string yields a default MinMaxRange rather than a parse.
			if (userstring == "")
			{
				// create a default range with limits
				IRange range = new MinMaxRange();
				AssignUnitsAndPrecision(range, ((IRangeParameter)m_CurrentParamSet[paramKey]).Value);
				return range;
			}

			// The text is split at the first '-' only: "10-20" gives "10" and "20", while "1-2-3"
			// gives "1" and "2-3", and "2-3" then fails to convert.
			string[] minmax = userstring.Split(new char[] { '-' }, 2);
			IRange mmr;

			// test to see if this is a full range -- or just a single value
			if (minmax.Length == 1)
			{
				// Parsing follows the current UI culture, so the decimal separator is the one that
				// culture uses.
				double val = Convert.ToDouble(minmax[0], CultureInfo.CurrentUICulture);
				// A single number becomes a zero-width range, e.g. "150" becomes 150 to 150.
				mmr = new MinMaxRange(val, val);
			}
			else
			{
				double low = Convert.ToDouble(minmax[0], CultureInfo.CurrentUICulture);
				// The bounds are passed in the order typed; this method does not swap them.
				double high = Convert.ToDouble(minmax[1], CultureInfo.CurrentUICulture);

				mmr = new MinMaxRange(low, high);
			}
			// take over the units and precision of the current range
			AssignUnitsAndPrecision(mmr, ((IRangeParameter)m_CurrentParamSet[paramKey]).Value);
			return mmr;
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the base class handles the rest.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer-generated layout: sizes, positions and texts are applied from the control's
		/// resources, and the inherited providers are bracketed by BeginInit/EndInit. Each
		/// SetChildIndex(…, 0) call moves one group box to the front, so the plot-limits group,
		/// moved last, ends up frontmost.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonReportSettingsUIControl));
			this.m_GrpBoxOrientation = new System.Windows.Forms.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.m_RadioBtnPortrait = new System.Windows.Forms.RadioButton();
			this.m_RadioBtnLandscape = new System.Windows.Forms.RadioButton();
			this.m_panelPageSize = new System.Windows.Forms.Panel();
			this.m_labelPageSize = new System.Windows.Forms.Label();
			this.m_radioButtonA4 = new System.Windows.Forms.RadioButton();
			this.m_radioButtonLetter = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.m_ChkBoxHideEmptyCols = new System.Windows.Forms.CheckBox();
			this.m_ChkBoxShowSampleInfo = new System.Windows.Forms.CheckBox();
			this.m_ChkBoxLimitChromPeaks = new System.Windows.Forms.CheckBox();
			this.m_ChkBoxLimitSpectralPeaks = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_TxtBoxMaxSpectralPeakCount = new System.Windows.Forms.TextBox();
			this.m_TxtBoxMaxChromPeakCount = new System.Windows.Forms.TextBox();
			this.m_GrpBoxPeakLimits = new System.Windows.Forms.GroupBox();
			this.m_GrpBoxPlotLimits = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.m_TxtBoxUserChrom = new System.Windows.Forms.TextBox();
			this.m_TxtBoxCpdChrom = new System.Windows.Forms.TextBox();
			this.m_TxtBoxMsSpectra = new System.Windows.Forms.TextBox();
			this.m_TxtBoxMsMsSpectra = new System.Windows.Forms.TextBox();
			this.m_TxtBoxDeconvoluted = new System.Windows.Forms.TextBox();
			this.m_TxtBoxUvSpectra = new System.Windows.Forms.TextBox();
			this.m_ChkBoxUseUvSpectra = new System.Windows.Forms.CheckBox();
			this.m_ChkBoxUseDeconvoluted = new System.Windows.Forms.CheckBox();
			this.m_ChkBoxUseMsMsSpectra = new System.Windows.Forms.CheckBox();
			this.m_ChkBoxUseMsSpectra = new System.Windows.Forms.CheckBox();
			this.m_ChkBoxUseCpdChrom = new System.Windows.Forms.CheckBox();
			this.m_ChkBoxUseUserChrom = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
			this.m_GrpBoxOrientation.SuspendLayout();
			this.panel2.SuspendLayout();
			this.m_panelPageSize.SuspendLayout();
			this.m_GrpBoxPeakLimits.SuspendLayout();
			this.m_GrpBoxPlotLimits.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_GrpBoxOrientation
			// 
			this.m_GrpBoxOrientation.Controls.Add(this.panel2);
			this.m_GrpBoxOrientation.Controls.Add(this.m_panelPageSize);
			this.m_GrpBoxOrientation.Controls.Add(this.label3);
			this.m_GrpBoxOrientation.Controls.Add(this.m_ChkBoxHideEmptyCols);
			this.m_GrpBoxOrientation.Controls.Add(this.m_ChkBoxShowSampleInfo);
			resources.ApplyResources(this.m_GrpBoxOrientation, "m_GrpBoxOrientation");
			this.m_GrpBoxOrientation.Name = "m_GrpBoxOrientation";
			this.m_GrpBoxOrientation.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.m_RadioBtnPortrait);
			this.panel2.Controls.Add(this.m_RadioBtnLandscape);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// m_RadioBtnPortrait
			// 
			resources.ApplyResources(this.m_RadioBtnPortrait, "m_RadioBtnPortrait");
			this.m_RadioBtnPortrait.Name = "m_RadioBtnPortrait";
			this.m_RadioBtnPortrait.TabStop = true;
			// 
			// m_RadioBtnLandscape
			// 
			resources.ApplyResources(this.m_RadioBtnLandscape, "m_RadioBtnLandscape");
			this.m_RadioBtnLandscape.Name = "m_RadioBtnLandscape";
			this.m_RadioBtnLandscape.TabStop = true;
			// 
			// m_panelPageSize
			// 
			this.m_panelPageSize.Controls.Add(this.m_labelPageSize);
			this.m_panelPageSize.Controls.Add(this.m_radioButtonA4);
			this.m_panelPageSize.Controls.Add(this.m_radioButtonLetter);
			resources.ApplyResources(this.m_panelPageSize, "m_panelPageSize");
			this.m_panelPageSize.Name = "m_panelPageSize";
			// 
			// m_labelPageSize
			// 
			resources.ApplyResources(this.m_labelPageSize, "m_labelPageSize");
			this.m_labelPageSize.Name = "m_labelPageSize";
			// 
			// m_radioButtonA4
			// 
			resources.ApplyResources(this.m_radioButtonA4, "m_radioButtonA4");
			this.m_radioButtonA4.Name = "m_radioButtonA4";
			this.m_radioButtonA4.TabStop = true;
			// 
			// m_radioButtonLetter
			// 
			resources.ApplyResources(this.m_radioButtonLetter, "m_radioButtonLetter");
			this.m_radioButtonLetter.Name = "m_radioButtonLetter";
			this.m_radioButtonLetter.TabStop = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// m_ChkBoxHideEmptyCols
			// 
			resources.ApplyResources(this.m_ChkBoxHideEmptyCols, "m_ChkBoxHideEmptyCols");
			this.m_ChkBoxHideEmptyCols.Name = "m_ChkBoxHideEmptyCols";
			this.m_ChkBoxHideEmptyCols.UseVisualStyleBackColor = true;
			// 
			// m_ChkBoxShowSampleInfo
			// 
			resources.ApplyResources(this.m_ChkBoxShowSampleInfo, "m_ChkBoxShowSampleInfo");
			this.m_ChkBoxShowSampleInfo.Name = "m_ChkBoxShowSampleInfo";
			this.m_ChkBoxShowSampleInfo.UseVisualStyleBackColor = true;
			// 
			// m_ChkBoxLimitChromPeaks
			// 
			resources.ApplyResources(this.m_ChkBoxLimitChromPeaks, "m_ChkBoxLimitChromPeaks");
			this.m_ChkBoxLimitChromPeaks.Name = "m_ChkBoxLimitChromPeaks";
			this.m_ChkBoxLimitChromPeaks.UseVisualStyleBackColor = true;
			// 
			// m_ChkBoxLimitSpectralPeaks
			// 
			resources.ApplyResources(this.m_ChkBoxLimitSpectralPeaks, "m_ChkBoxLimitSpectralPeaks");
			this.m_ChkBoxLimitSpectralPeaks.Name = "m_ChkBoxLimitSpectralPeaks";
			this.m_ChkBoxLimitSpectralPeaks.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_TxtBoxMaxSpectralPeakCount
			// 
			resources.ApplyResources(this.m_TxtBoxMaxSpectralPeakCount, "m_TxtBoxMaxSpectralPeakCount");
			this.m_TxtBoxMaxSpectralPeakCount.Name = "m_TxtBoxMaxSpectralPeakCount";
			// 
			// m_TxtBoxMaxChromPeakCount
			// 
			resources.ApplyResources(this.m_TxtBoxMaxChromPeakCount, "m_TxtBoxMaxChromPeakCount");
			this.m_TxtBoxMaxChromPeakCount.Name = "m_TxtBoxMaxChromPeakCount";
			// 
			// m_GrpBoxPeakLimits
			// 
			this.m_GrpBoxPeakLimits.Controls.Add(this.label2);
			this.m_GrpBoxPeakLimits.Controls.Add(this.m_ChkBoxLimitSpectralPeaks);
			this.m_GrpBoxPeakLimits.Controls.Add(this.label1);
			this.m_GrpBoxPeakLimits.Controls.Add(this.m_ChkBoxLimitChromPeaks);
			this.m_GrpBoxPeakLimits.Controls.Add(this.m_TxtBoxMaxSpectralPeakCount);
			this.m_GrpBoxPeakLimits.Controls.Add(this.m_TxtBoxMaxChromPeakCount);
			resources.ApplyResources(this.m_GrpBoxPeakLimits, "m_GrpBoxPeakLimits");
			this.m_GrpBoxPeakLimits.Name = "m_GrpBoxPeakLimits";
			this.m_GrpBoxPeakLimits.TabStop = false;
			// 
			// m_GrpBoxPlotLimits
			// 
			this.m_GrpBoxPlotLimits.Controls.Add(this.label4);
			this.m_GrpBoxPlotLimits.Controls.Add(this.label5);
			this.m_GrpBoxPlotLimits.Controls.Add(this.label6);
			this.m_GrpBoxPlotLimits.Controls.Add(this.label7);
			this.m_GrpBoxPlotLimits.Controls.Add(this.label8);
			this.m_GrpBoxPlotLimits.Controls.Add(this.label9);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_TxtBoxUserChrom);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_TxtBoxCpdChrom);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_TxtBoxMsSpectra);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_TxtBoxMsMsSpectra);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_TxtBoxDeconvoluted);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_TxtBoxUvSpectra);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_ChkBoxUseUvSpectra);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_ChkBoxUseDeconvoluted);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_ChkBoxUseMsMsSpectra);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_ChkBoxUseMsSpectra);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_ChkBoxUseCpdChrom);
			this.m_GrpBoxPlotLimits.Controls.Add(this.m_ChkBoxUseUserChrom);
			resources.ApplyResources(this.m_GrpBoxPlotLimits, "m_GrpBoxPlotLimits");
			this.m_GrpBoxPlotLimits.Name = "m_GrpBoxPlotLimits";
			this.m_GrpBoxPlotLimits.TabStop = false;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// m_TxtBoxUserChrom
			// 
			resources.ApplyResources(this.m_TxtBoxUserChrom, "m_TxtBoxUserChrom");
			this.m_TxtBoxUserChrom.Name = "m_TxtBoxUserChrom";
			// 
			// m_TxtBoxCpdChrom
			// 
			resources.ApplyResources(this.m_TxtBoxCpdChrom, "m_TxtBoxCpdChrom");
			this.m_TxtBoxCpdChrom.Name = "m_TxtBoxCpdChrom";
			// 
			// m_TxtBoxMsSpectra
			// 
			resources.ApplyResources(this.m_TxtBoxMsSpectra, "m_TxtBoxMsSpectra");
			this.m_TxtBoxMsSpectra.Name = "m_TxtBoxMsSpectra";
			// 
			// m_TxtBoxMsMsSpectra
			// 
			resources.ApplyResources(this.m_TxtBoxMsMsSpectra, "m_TxtBoxMsMsSpectra");
			this.m_TxtBoxMsMsSpectra.Name = "m_TxtBoxMsMsSpectra";
			// 
			// m_TxtBoxDeconvoluted
			// 
			resources.ApplyResources(this.m_TxtBoxDeconvoluted, "m_TxtBoxDeconvoluted");
			this.m_TxtBoxDeconvoluted.Name = "m_TxtBoxDeconvoluted";
			// 
			// m_TxtBoxUvSpectra
			// 
			resources.ApplyResources(this.m_TxtBoxUvSpectra, "m_TxtBoxUvSpectra");
			this.m_TxtBoxUvSpectra.Name = "m_TxtBoxUvSpectra";
			// 
			// m_ChkBoxUseUvSpectra
			// 
			resources.ApplyResources(this.m_ChkBoxUseUvSpectra, "m_ChkBoxUseUvSpectra");
			this.m_ChkBoxUseUvSpectra.Name = "m_ChkBoxUseUvSpectra";
			this.m_ChkBoxUseUvSpectra.UseVisualStyleBackColor = true;
			// 
			// m_ChkBoxUseDeconvoluted
			// 
			resources.ApplyResources(this.m_ChkBoxUseDeconvoluted, "m_ChkBoxUseDeconvoluted");
			this.m_ChkBoxUseDeconvoluted.Name = "m_ChkBoxUseDeconvoluted";
			this.m_ChkBoxUseDeconvoluted.UseVisualStyleBackColor = true;
			// 
			// m_ChkBoxUseMsMsSpectra
			// 
			resources.ApplyResources(this.m_ChkBoxUseMsMsSpectra, "m_ChkBoxUseMsMsSpectra");
			this.m_ChkBoxUseMsMsSpectra.Name = "m_ChkBoxUseMsMsSpectra";
			this.m_ChkBoxUseMsMsSpectra.UseVisualStyleBackColor = true;
			// 
			// m_ChkBoxUseMsSpectra
			// 
			resources.ApplyResources(this.m_ChkBoxUseMsSpectra, "m_ChkBoxUseMsSpectra");
			this.m_ChkBoxUseMsSpectra.Name = "m_ChkBoxUseMsSpectra";
			this.m_ChkBoxUseMsSpectra.UseVisualStyleBackColor = true;
			// 
			// m_ChkBoxUseCpdChrom
			// 
			resources.ApplyResources(this.m_ChkBoxUseCpdChrom, "m_ChkBoxUseCpdChrom");
			this.m_ChkBoxUseCpdChrom.Name = "m_ChkBoxUseCpdChrom";
			this.m_ChkBoxUseCpdChrom.UseVisualStyleBackColor = true;
			// 
			// m_ChkBoxUseUserChrom
			// 
			resources.ApplyResources(this.m_ChkBoxUseUserChrom, "m_ChkBoxUseUserChrom");
			this.m_ChkBoxUseUserChrom.Name = "m_ChkBoxUseUserChrom";
			this.m_ChkBoxUseUserChrom.UseVisualStyleBackColor = true;
			// 
			// CommonReportSettingsUIControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.m_GrpBoxPlotLimits);
			this.Controls.Add(this.m_GrpBoxPeakLimits);
			this.Controls.Add(this.m_GrpBoxOrientation);
			this.Name = "CommonReportSettingsUIControl";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.m_GrpBoxOrientation, 0);
			this.Controls.SetChildIndex(this.m_GrpBoxPeakLimits, 0);
			this.Controls.SetChildIndex(this.m_GrpBoxPlotLimits, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
			this.m_GrpBoxOrientation.ResumeLayout(false);
			this.m_GrpBoxOrientation.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.m_panelPageSize.ResumeLayout(false);
			this.m_panelPageSize.PerformLayout();
			this.m_GrpBoxPeakLimits.ResumeLayout(false);
			this.m_GrpBoxPeakLimits.PerformLayout();
			this.m_GrpBoxPlotLimits.ResumeLayout(false);
			this.m_GrpBoxPlotLimits.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
