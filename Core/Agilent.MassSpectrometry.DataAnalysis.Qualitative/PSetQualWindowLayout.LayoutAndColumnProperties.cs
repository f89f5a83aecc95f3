using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This ParameterSet encapsulates the User preferences common to the Data Analysis 
    /// 'Main' Presentation layer; that is, control bar vertical layouts.
    /// </summary>
    public partial class PSetQualWindowLayout : ParameterSet, IPSetQualWindowLayout
	{
	  #region Public Commands

	  #region Compound Chromatograph Toolbar

	  /// <summary>
	  /// Gets or sets the UVToolbar layout as an XML string.
	  /// </summary>
	  /// <value>UVToolbar layout string.</value>
	  public string UVToolbarLayout
	  {
		// The entry under this key must implement IStringParameter, or the cast throws
		// InvalidCastException on both get and set.
		get { return ((IStringParameter)this[KeyUVToolbarLayout]).Value; }
		// Only the parameter's Value is replaced. The same parameter object stays stored under the
		// key.
		set { ((IStringParameter)this[KeyUVToolbarLayout]).Value = value; }
	  }

    /// <summary>
    /// Gets or sets the DeconToolbar layout as an XML string.
    /// </summary>
    /// <value>DeconToolbar layout string.</value>
    public string DeconToolbarLayout
    {
      // The Decon toolbar layout is stored under its own key, separate from the UV toolbar layout.
      get { return ((IStringParameter)this[KeyDeconToolbarLayout]).Value; }
      set { ((IStringParameter)this[KeyDeconToolbarLayout]).Value = value; }
    }

	  #endregion

	  #region Settings Editor Window Toolbar

	  /// <summary>
	  /// Gets or sets the <see cref="ToolStrip"/> *SettingsEditorToolBar layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="ToolStrip" />*SettingsEditorToolBar layout string.</value>
	  public string SettingsEditorToolbarLayout
	  {
		// The cast requires a string parameter under this key.
		get { return ((IStringParameter)this[KeySettingsEditorToolbarLayout]).Value; }
		set { ((IStringParameter)this[KeySettingsEditorToolbarLayout]).Value = value; }
	  }

	  #endregion
	  #region Treeview toolbar 

	  /// <summary>
	  /// Gets or sets the <see cref="ToolBarPanel" /> *Treeview ToolBarPanel layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="ToolBarPanel" />*Treeview ToolBarPanel layout string.</value>
	  public string TreeviewToolbarLayout
	  {
		// The cast requires a string parameter under this key.
		get { return ((IStringParameter)this[KeyTreeviewToolbarLayout]).Value; }
		set { ((IStringParameter)this[KeyTreeviewToolbarLayout]).Value = value; }
	  }

	  #endregion Treeview Toolbar

#region Method Explorer Toolbar

/// <summary>
/// Gets or sets the <see cref="ToolStrip"/> *MethodExplorerToolBar layout array as an XML string.
/// </summary>
/// <value><see cref="ToolStrip" />*MethodExplorerToolBar layout string.</value>
public string MethodExplorerToolbarLayout
{
  // The cast requires a string parameter under this key.
  get { return ((IStringParameter)this[KeyMethodExplorerToolbarLayout]).Value; }
  set { ((IStringParameter)this[KeyMethodExplorerToolbarLayout]).Value = value; }
}

#endregion

	  #region Recalibration Toolbar

	  /// <summary>
	  /// Gets or sets the <see cref="ToolBarPanel" /> *Recalibration ToolBarPanel layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="ToolBarPanel" />*Recalibration ToolBarPanel layout string.</value>
	  public string RecalibrationToolbarLayout
	  {
		// The recalibration toolbar and the recalibration table use two separate keys.
		get { return ((IStringParameter)this[KeyRecalibrationToolbarLayout]).Value; }
		set { ((IStringParameter)this[KeyRecalibrationToolbarLayout]).Value = value; }
	  }
		#endregion Recalibration Toolbar


		#region Formula Calculator  Toolbar

		/// <summary>
		/// Gets or sets the <see cref="ToolBarPanel" /> *FormulaCalculator ToolBarPanel layout array as an XML string.
		/// </summary>
		/// <value><see cref="ToolBarPanel" />*FormulaCalculator ToolBarPanel layout string.</value>
		public string FormulaCalculatorToolbarLayout
		{
			// The formula calculator toolbar is kept apart from FormulaCalculatorTableLayout.
			get { return ((IStringParameter)this[KeyFormulaCalculatorToolbarLayout]).Value; }
			set { ((IStringParameter)this[KeyFormulaCalculatorToolbarLayout]).Value = value; }
		}

		#endregion FormulaCalculator Toolbar

		#region Mass Calculator  Toolbar

		/// <summary>
		/// Gets or sets the <see cref="ToolBarPanel" /> *MassCalculator ToolBarPanel layout array as an XML string.
		/// </summary>
		/// <value><see cref="ToolBarPanel" />*MassCalculator ToolBarPanel layout string.</value>
		public string MassCalculatorToolbarLayout
		{
			// The mass calculator toolbar is kept apart from MassCalculatorTableLayout.
			get { return ((IStringParameter)this[KeyMassCalculatorToolbarLayout]).Value; }
			set { ((IStringParameter)this[KeyMassCalculatorToolbarLayout]).Value = value; }
		}

		#endregion MassCalculator Toolbar

		#region Cpd ChromWindow Toolbar

	  /// <summary>
	  /// Gets or sets the <see cref="ToolBarPanel" /> *CpdChromWindow ToolBarPanel layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="ToolBarPanel" />*CpdChromWindow ToolBarPanel layout string.</value>
	  public string CpdChromWindowLayout
	  {
		// The layout is read from and written to a string parameter under this key.
		get { return ((IStringParameter)this[KeyCpdChromWindowLayout]).Value; }
		set { ((IStringParameter)this[KeyCpdChromWindowLayout]).Value = value; }
	  }

	  #endregion
   
	  #region Cpd MSSpectra Window Toolbar
	  /// <summary>
	  /// Gets or sets the <see cref="ToolBarPanel" /> *CpdMSSpectra ToolBarPanel layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="ToolBarPanel" />*CpdMSSpectra ToolBarPanel layout string.</value>
	  public string CpdMSSpectraWindowLayout
	  {
		// The layout is read from and written to a string parameter under this key.
		get { return ((IStringParameter)this[KeyCpdMSSpectraWindowLayout]).Value; }
		set { ((IStringParameter)this[KeyCpdMSSpectraWindowLayout]).Value = value; }
	  }
	  #endregion  

	#region Cpd MSMSSpectra Window Toolbar
	/// <summary>
	/// Gets or sets the <see cref="ToolBarPanel" /> *CpdMSMSSpectra ToolBarPanel layout array as an XML string.
	/// </summary>
	/// <value><see cref="ToolBarPanel" />*CpdMSMSSpectra ToolBarPanel layout string.</value>
	public string CpdMSMSSpectraWindowLayout
	{
	  // The MS/MS spectra layout uses a different key from the MS spectra layout.
	  get { return ((IStringParameter)this[KeyCpdMSMSSpectraWindowLayout]).Value; }
	  set { ((IStringParameter)this[KeyCpdMSMSSpectraWindowLayout]).Value = value; }
	}
	  #endregion   

		#region Cpd OverAllChrom Window Toolbar

		/// <summary>
		/// Gets or sets the <see cref="ToolBarPanel" /> *CpdOverAllChromWindow ToolBarPanel layout array as an XML string.
		/// </summary>
		/// <value><see cref="ToolBarPanel" />*CpdOverAllChromWindow ToolBarPanel layout string.</value>
		public string CpdOverAllChromWindowLayout
		{
			// The layout is read from and written to a string parameter under this key.
			get { return ((IStringParameter)this[KeyCpdOverAllChromWindowLayout]).Value; }
			set { ((IStringParameter)this[KeyCpdOverAllChromWindowLayout]).Value = value; }
		}

		#endregion

	  #region Integration Table

	  /// <summary>
	  /// Gets or sets the <see cref="Integration Table" /> *IntegrationTable layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="Integration Table" />*IntegrationTablelayout string.</value>
	  public string IntegrationTableLayout
	  {
		// The table layout text is stored as the Value of a string parameter.
		get { return ((IStringParameter)this[KeyIntegrationTableLayout]).Value; }
		set { ((IStringParameter)this[KeyIntegrationTableLayout]).Value = value; }
	  }
	  #endregion Integration Table
  
	  #region PeakTableOne

	  /// <summary>
	  /// Gets or sets the <see cref="PeakTableOne Table" /> *PeakTableOne layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="PeakTableOne Table" />*PeakTableOne layout string.</value>
	  public string PeakTableOneLayout
	  {
		// Peak table one and peak table two keep separate layouts.
		get { return ((IStringParameter)this[KeyPeakTableOneLayout]).Value; }
		set { ((IStringParameter)this[KeyPeakTableOneLayout]).Value = value; }
	  }
	  #endregion PeakTableOne

	  #region PeakTableTwoLayout

	  /// <summary>
	  /// Gets or sets the <see cref="PeakTableTwoLayout Table" /> *PeakTableTwoLayout layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="PeakTableTwoLayout Table" />*PeakTableTwoLayout layout string.</value>
	  public string PeakTableTwoLayout
	  {
		// Uses the key for table two, not table one.
		get { return ((IStringParameter)this[KeyPeakTableTwoLayout]).Value; }
		set { ((IStringParameter)this[KeyPeakTableTwoLayout]).Value = value; }
	  }
	  #endregion PeakTableTwoLayout

	  #region SpectrumIdTableLayout

	  /// <summary>
	  /// Gets or sets the <see cref="SpectrumIdTableLayout Table" /> *SpectrumIdTableLayout layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="SpectrumIdTableLayout Table" />*SpectrumIdTableLayout layout string.</value>
	  public string SpectrumIdTableLayout
	  {
		// The layout is stored under a string parameter key.
		get { return ((IStringParameter)this[KeySpectrumIdTableLayout]).Value; }
		set { ((IStringParameter)this[KeySpectrumIdTableLayout]).Value = value; }
	  }
	  #endregion SpectrumIdTableLayout

	  #region MSMSDetailsTableLayout

	  /// <summary>
	  /// Gets or sets the <see cref="MSMSDetailsTableLayout Table" /> *MSMSDetailsTableLayout layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="MSMSDetailsTableLayout Table" />*MSMSDetailsTableLayout layout string.</value>
	  public string MSMSDetailsTableLayout
	  {
		// The layout is stored under a string parameter key.
		get { return ((IStringParameter)this[KeyMSMSDetailsTableLayout]).Value; }
		set { ((IStringParameter)this[KeyMSMSDetailsTableLayout]).Value = value; }
	  }
	  #endregion MSMSDetailsTableLayout

		#region FormulaCalculatorTableLayout

		/// <summary>
		/// Gets or sets the <see cref="FormulaCalculatorTableLayout Table" /> *FormulaCalculatorTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="FormulaCalculatorTableLayout Table" />*FormulaCalculatorTableLayout layout string.</value>
		public string FormulaCalculatorTableLayout
		{
			// The layout is stored under a string parameter key.
			get { return ((IStringParameter)this[KeyFormulaCalculatorTableLayout]).Value; }
			set { ((IStringParameter)this[KeyFormulaCalculatorTableLayout]).Value = value; }
		}
		#endregion FormulaCalculatorTableLayout

		#region MassCalculatorTableLayout

		/// <summary>
		/// Gets or sets the <see cref="MassCalculatorTableLayout Table" /> *MassCalculatorTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="MassCalculatorTableLayout Table" />*MassCalculatorTableLayout layout string.</value>
		public string MassCalculatorTableLayout
		{
			// The layout is stored under a string parameter key.
			get { return ((IStringParameter)this[KeyMassCalculatorTableLayout]).Value; }
			set { ((IStringParameter)this[KeyMassCalculatorTableLayout]).Value = value; }
		}
		#endregion MassCalculatorTableLayout

	#region CombinedCompoundTableLayout

		/// <summary>
		/// Gets or sets the <see cref="CombinedCompoundTableLayout Table" /> *CombinedCompoundTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="CombinedCompoundTableLayout Table" />*CombinedCompoundTableLayout layout string.</value>
		public string CombinedCompoundTableLayout
		{
			// The combined compound table layout is separate from its auto-show and auto-size
			// flags.
			get { return ((IStringParameter)this[KeyCombinedCompoundTableLayout]).Value; }
			set { ((IStringParameter)this[KeyCombinedCompoundTableLayout]).Value = value; }
		}
	#endregion CombinedCompoundTableLayout

		#region CompoundIdTableLayout

		/// <summary>
		/// Gets or sets the <see cref="CompoundIdTableLayout Table" /> *CompoundIdTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="CompoundIdTableLayout Table" />*CompoundIdTableLayout layout string.</value>
		public string CompoundIdTableLayout
		{
			// The layout is stored under a string parameter key.
			get { return ((IStringParameter)this[KeyCompoundIdTableLayout]).Value; }
			set { ((IStringParameter)this[KeyCompoundIdTableLayout]).Value = value; }
		}
		#endregion CompoundIdTableLayout

		#region CompareCompoundTableLayout

		/// <summary>
		/// Gets or sets the <see cref="CompareCompoundTableLayout Table" /> *CompareCompoundTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="CompareCompoundTableLayout Table" />*CompareCompoundTableLayout layout string.</value>
		public string CompareCompoundTableLayout
		{
			// The layout is stored under a string parameter key.
			get { return ((IStringParameter)this[KeyCompareCompoundTableLayout]).Value; }
			set { ((IStringParameter)this[KeyCompareCompoundTableLayout]).Value = value; }
		}
		#endregion CompareCompoundTableLayout

		#region SampleInfoTableLayout

		/// <summary>
		/// Gets or sets the <see cref="SampleInfoTableLayout Table" /> *SampleInfoTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="SampleInfoTableLayout Table" />*SampleInfoTableLayout layout string.</value>
		public string SampleInfoTableLayout
		{
			// The layout is stored under a string parameter key.
			get { return ((IStringParameter)this[KeySampleInfoTableLayout]).Value; }
			set { ((IStringParameter)this[KeySampleInfoTableLayout]).Value = value; }
		}
		#endregion SampleInfoTableLayout

	  #region MSActualsTableLayout
	
		/// <summary>
		/// Gets or sets the <see cref="MSActualsTableLayout Table" /> *MSActualsTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="MSActualsTableLayout Table" />*MSActualsTableLayout layout string.</value>
		public string MSActualsTableLayout
		{
			// The MS actuals layout is separate from the MsActualsAutoSizeColumns flag.
			get { return ((IStringParameter)this[KeyMSActualsTableLayout]).Value; }
			set { ((IStringParameter)this[KeyMSActualsTableLayout]).Value = value; }
		}
		#endregion MSActualsTableLayout

	  #region SequenceMatchTableLayout
	
		/// <summary>
		/// Gets or sets the <see cref="SequenceMatchTableLayout Table" /> *SequenceMatchTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="SequenceMatchTableLayout Table" />*SequenceMatchTableLayout layout string.</value>
		public string SequenceMatchTableLayout
		{
			// The layout is stored under a string parameter key.
			get { return ((IStringParameter)this[KeySequenceMatchTableLayout]).Value; }
			set { ((IStringParameter)this[KeySequenceMatchTableLayout]).Value = value; }
		}
		#endregion SequenceMatchTableLayout

	  #region DigestListTableLayout
	
		/// <summary>
		/// Gets or sets the <see cref="DigestListTableLayout Table" /> *DigestListTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="DigestListTableLayout Table" />*DigestListTableLayout layout string.</value>
		public string DigestListTableLayout
		{
			// The digest list layout is separate from the DigestListAutoSizeColumns flag.
			get { return ((IStringParameter)this[KeyDigestListTableLayout]).Value; }
			set { ((IStringParameter)this[KeyDigestListTableLayout]).Value = value; }
		}
		#endregion DigestListTableLayout

	  #region SequenceEditorMassSubSequenceTableLayout
	
		/// <summary>
		/// Gets or sets the <see cref="SequenceEditorMassSubSequenceTableLayout Table" /> *SequenceEditorMassSubSequenceTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="SequenceEditorMassSubSequenceTableLayout Table" />*SequenceEditorMassSubSequenceTableLayout layout string.</value>
		public string SequenceEditorMassSubSequenceTableLayout
		{
			// The key name spells "Subsequence" with a lowercase s, unlike the property name. Use
			// the key exactly as written.
			get { return ((IStringParameter)this[KeySequenceEditorMassSubsequenceTableLayout]).Value; }
			set { ((IStringParameter)this[KeySequenceEditorMassSubsequenceTableLayout]).Value = value; }
		}
		#endregion SequenceEditorMassSubSequenceTableLayout

	  #region SequenceViewerMassSubSequenceTableLayout
	
		/// <summary>
		/// Gets or sets the <see cref="SequenceViewerMassSubSequenceTableLayout Table" /> *SequenceViewerMassSubSequenceTableLayout layout array as an XML string.
		/// </summary>
		/// <value><see cref="SequenceViewerMassSubSequenceTableLayout Table" />*SequenceViewerMassSubSequenceTableLayout layout string.</value>
		public string SequenceViewerMassSubSequenceTableLayout
		{
			// The key name spells "Subsequence" with a lowercase s, unlike the property name. Use
			// the key exactly as written.
			get { return ((IStringParameter)this[KeySequenceViewerMassSubsequenceTableLayout]).Value; }
			set { ((IStringParameter)this[KeySequenceViewerMassSubsequenceTableLayout]).Value = value; }
		}
	  #endregion SequenceViewerMassSubSequenceTableLayout

	  #region RecalibrationTableLayout

	  /// <summary>
	  /// Gets or sets the <see cref="RecalibrationTableLayout Table" /> *RecalibrationTableLayout layout array as an XML string.
	  /// </summary>
	  /// <value><see cref="RecalibrationTableLayout Table" />*RecalibrationTableLayout layout string.</value>
	  public string RecalibrationTableLayout
	  {
		// The layout is stored under a string parameter key.
		get { return ( (IStringParameter) this[KeyRecalibrationTableLayout] ).Value; }
		set { ( (IStringParameter) this[KeyRecalibrationTableLayout] ).Value = value; }
	  }
	  #endregion RecalibrationTableLayout

		#region Compound List AutoShowColumns
		/// <summary>
		/// Gets or sets a value indicating whether the CombinedCompoundAutoShowColumns flag is set.
		/// </summary>
		/// <value>
		/// <c>true</c> if columns automatically display showing; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autoshow need to take
		/// action and should therefore make their checkboxes appear unchecked.
		/// </remarks>
		public bool CombinedCompoundAutoShowColumns
		{
			// The entry under this key must implement IBoolParameter. Its starting value is true,
			// as set in CreateCompoundListAutoShowColumnsParameter.
			get { return ((IBoolParameter)this[KeyCombinedCompoundAutoShowColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeyCombinedCompoundAutoShowColumns]).Value = value;
			}
		}
		#endregion

		#region Compound Id List AutoShowColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyCompoundIdAutoShowColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically display showing; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autoshow need to take
		/// action and should therefore make their checkboxes appear unchecked.
		/// </remarks>
		public bool CompoundIdAutoShowColumns
		{
			// The starting value is true.
			get { return ((IBoolParameter)this[KeyCompoundIdAutoShowColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeyCompoundIdAutoShowColumns]).Value = value;
			}
		}
		#endregion

		#region Spectrum Id List AutoShowColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeySpectrumIdAutoShowColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically display showing; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autoshow need to take
		/// action and should therefore make their checkboxes appear unchecked.
		/// </remarks>
		public bool SpectrumIdAutoShowColumns
		{
			// The starting value is true.
			get { return ((IBoolParameter)this[KeySpectrumIdAutoShowColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeySpectrumIdAutoShowColumns]).Value = value;

			}
		}
		#endregion

		#region Integration List AutoShowColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyIntegrationAutoShowColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically display showing; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autoshow need to take
		/// action and should therefore make their checkboxes appear unchecked.
		/// </remarks>
		public bool IntegrationAutoShowColumns
		{
			// The starting value is false, as set in CreateIntegrationAutoShowColumnsParameter.
			get { return ((IBoolParameter)this[KeyIntegrationAutoShowColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeyIntegrationAutoShowColumns]).Value = value;

			}
		}
		#endregion

		#region PeakListOne List Columns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyPeakListOneAutoShowColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically display showing; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autoshow need to take
		/// action and should therefore make their checkboxes appear unchecked.
		/// </remarks>
		public bool PeakListOneAutoShowColumns
		{
			// The starting value is false.
			get { return ((IBoolParameter)this[KeyPeakListOneAutoShowColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeyPeakListOneAutoShowColumns]).Value = value;

			}
		}
		#endregion

		#region PeakListTwo List Columns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyPeakListTwoAutoShowColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically display showing; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autoshow need to take
		/// action and should therefore make their checkboxes appear unchecked.
		/// </remarks>
		public bool PeakListTwoAutoShowColumns
		{
			// The starting value is false.
			get { return ((IBoolParameter)this[KeyPeakListTwoAutoShowColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeyPeakListTwoAutoShowColumns]).Value = value;

			}
		}
		#endregion

		#region Combined Compound List AutoSizeColumns
		/// <summary>
		/// Gets or sets a value indicating whether the CombinedCompoundAutoSizeColumns flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically resize; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autosize need to take
		/// action and autosize.
		/// </remarks>
		public bool CombinedCompoundAutoSizeColumns
		{
			// The cast requires a bool parameter. The starting value is true.
			get { return ((IBoolParameter)this[KeyCombinedCompoundAutoSizeColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeyCombinedCompoundAutoSizeColumns]).Value = value;
			}
		}
		#endregion

		#region Compound Id List AutoSizeColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyCompoundIdAutoSizeColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically resize; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autosize need to take
		/// action and autosize.
		/// </remarks>
		public bool CompoundIdAutoSizeColumns
		{
			// The starting value is true.
			get { return ((IBoolParameter)this[KeyCompoundIdAutoSizeColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeyCompoundIdAutoSizeColumns]).Value = value;
			}
		}
		#endregion

		#region SpectrumId List AutoSizeColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeySpectrumIdAutoSizeColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically resize; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autosize need to take
		/// action and autosize.
		/// </remarks>
		public bool SpectrumIdAutoSizeColumns
		{
			// The starting value is true.
			get { return ((IBoolParameter)this[KeySpectrumIdAutoSizeColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeySpectrumIdAutoSizeColumns]).Value = value;
			}
		}
		#endregion

		#region SampleInformation List AutoSizeColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeySampleInformationAutoSizeColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically resize; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autosize need to take
		/// action and autosize.
		/// </remarks>
		public bool SampleInformationAutoSizeColumns
		{
			// The starting value is true, as set in CreateSampleInfoAutoSizeColumnsParameter.
			get { return ((IBoolParameter)this[KeySampleInformationAutoSizeColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeySampleInformationAutoSizeColumns]).Value = value;
			}
		}
		#endregion

		#region Integration List AutoSizeColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyIntegrationAutoSizeColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically resize; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autosize need to take
		/// action and autosize.
		/// </remarks>
		public bool IntegrationAutoSizeColumns
		{
			// The starting value is true.
			get { return ((IBoolParameter)this[KeyIntegrationAutoSizeColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeyIntegrationAutoSizeColumns]).Value = value;
			}
		}
		#endregion

		#region PeakListOne List AutoSizeColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyPeakListOneAutoSizeColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically resize; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autosize need to take
		/// action and autosize.
		/// </remarks>
		public bool PeakListOneAutoSizeColumns
		{
			// The starting value is true.
			get { return ((IBoolParameter)this[KeyPeakListOneAutoSizeColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeyPeakListOneAutoSizeColumns]).Value = value;
			}
		}
		#endregion

		#region PeakListTwo List AutoSizeColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyPeakListTwoAutoSizeColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically resize; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autosize need to take
		/// action and autosize.
		/// </remarks>
		public bool PeakListTwoAutoSizeColumns
		{
			// The starting value is true.
			get { return ((IBoolParameter)this[KeyPeakListTwoAutoSizeColumns]).Value; }
			set
			{
				((IBoolParameter)this[KeyPeakListTwoAutoSizeColumns]).Value = value;
			}
		}
		#endregion

		#region MSActualsTable AutoSizeColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyMsActualsAutoSizeColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically resize; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autosize need to take
		/// action and autosize.
		/// </remarks>
		public bool MsActualsAutoSizeColumns
		{
		  // The starting value is true.
		  get { return ((IBoolParameter) this[KeyMsActualsAutoSizeColumns]).Value; }
		  set { ((IBoolParameter) this[KeyMsActualsAutoSizeColumns]).Value = value; }
		}
		#endregion

		#region MSMSActualsTable AutoSizeColumns
		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyMsMsFormulaDetailsAutoSizeColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically resize; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autosize need to take
		/// action and autosize.
		/// </remarks>
		public bool MsMsFormulaDetailsAutoSizeColumns
		{
		  // This flag is separate from the MS actuals flag even though both share a display label.
		  get { return ((IBoolParameter) this[KeyMsMsFormulaDetailsAutoSizeColumns]).Value; }
		  set { ((IBoolParameter) this[KeyMsMsFormulaDetailsAutoSizeColumns]).Value = value; }
		}
		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="KeyDigestListAutoSizeColumns"/> flag is set.
		///	</summary>
		/// <value>
		/// <c>true</c> if columns automatically resize; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the first list column is unchecked, the checkbox is set to <c>true</c> to indicate
		/// to the CompoundList that, when it displays, any columns that are set to autosize need to take
		/// action and autosize.
		/// </remarks>
		public bool DigestListAutoSizeColumns
		{
		  // The starting value is true.
		  get { return ( (IBoolParameter) this[KeyDigestListAutoSizeColumns] ).Value; }
		  set { ( (IBoolParameter) this[KeyDigestListAutoSizeColumns] ).Value = value; }
		}
		#endregion

	#region IParameterSet Implementation

	/// <summary>
	/// Create the creation elements for the ParameterSet
	/// </summary>
		private void CreateCompoundListAutoShowColumnsParameter()
		{
			// The parameter is stored first and then configured, so the key exists before any
			// default is applied.
			var param = new BoolParameter();
			this.SetParameter(KeyCombinedCompoundAutoShowColumns, param);
			// Defaults are applied to whatever the set returns for this key after storing it, so
			// they land on the instance the set holds. The "as" cast gives null if that entry is
			// not a BoolParameter, and the next line would then throw NullReferenceException, so
			// the key must map only to a BoolParameter.
			param = this.GetParameter(KeyCombinedCompoundAutoShowColumns) as BoolParameter;
			// DefaultValue and Value are both set to true, so a freshly created set starts at its
			// default and is not different from it. Change both lines together if the default
			// changes.
			param.DefaultValue = true;
			param.Value = true;
			param.DisplayName = Resources.PSetPresentationLayerStates_CompoundListAutoShowColumns;
		}

		/// <summary>
		/// Follows the same store, re-fetch and configure order as the compound list flag, with
		/// auto-show on by default.
		/// </summary>
		private void CreateCompoundIdAutoShowColumnsParameter()
		{
			BoolParameter param = new BoolParameter();
			SetParameter(KeyCompoundIdAutoShowColumns, param);
			// The re-fetched instance is the one configured. A null result from the cast would
			// throw on the following line.
			param = GetParameter(KeyCompoundIdAutoShowColumns) as BoolParameter;
			param.DefaultValue = true;
			param.Value = true;
			param.DisplayName = Resources.PSetPresentationLayerStates_CompoundIdAutoShowColumns;
		}

	/// <summary>
	/// Spectrum Id list auto-show starts on, like the compound and compound Id lists.
	/// </summary>
	private void CreateSpectrumIdAutoShowColumnsParameter()
	{
	  var param = new BoolParameter();
	  SetParameter(KeySpectrumIdAutoShowColumns, param);
	  param = GetParameter(KeySpectrumIdAutoShowColumns) as BoolParameter;
	  param.DefaultValue = true;
	  param.Value = true;
	  param.DisplayName = Resources.PSetPresentationLayerStates_SpectrumIdAutoShowColumns;
	}

		/// <summary>
		/// Integration list auto-show starts off, unlike the compound and spectrum lists. Keep
		/// DefaultValue and Value equal so the initial state matches the default.
		/// </summary>
		private void CreateIntegrationAutoShowColumnsParameter()
		{
			var param = new BoolParameter();
			SetParameter(KeyIntegrationAutoShowColumns, param);
			param = GetParameter(KeyIntegrationAutoShowColumns) as BoolParameter;
			// false is used for both the default and the starting value of this list.
			param.DefaultValue = false;
			param.Value = false;
			param.DisplayName = Resources.PSetPresentationLayerStates_IntegrationAutoShowColumns;
		}

		/// <summary>
		/// Peak list one auto-show starts off, matching the integration list.
		/// </summary>
		private void CreatePeakListOneAutoShowColumnsParameter()
		{
			var param = new BoolParameter();
			SetParameter(KeyPeakListOneAutoShowColumns, param);
			param = GetParameter(KeyPeakListOneAutoShowColumns) as BoolParameter;
			param.DefaultValue = false;
			param.Value = false;
			param.DisplayName = Resources.PSetPresentationLayerStates_PeakListOneAutoShowColumns;
		}

		/// <summary>
		/// Peak list two auto-show starts off, matching peak list one.
		/// </summary>
		private void CreatePeakListTwoAutoShowColumnsParameter()
		{
			var param = new BoolParameter();
			SetParameter(KeyPeakListTwoAutoShowColumns, param);
			param = GetParameter(KeyPeakListTwoAutoShowColumns) as BoolParameter;
			param.DefaultValue = false;
			param.Value = false;
			param.DisplayName = Resources.PSetPresentationLayerStates_PeakListTwoAutoShowColumns;
		}


		/// <summary>
		/// Every auto-size flag created below starts on, unlike some of the auto-show flags above.
		/// </summary>
		private void CreateCompoundListAutoSizeColumnsParameter()
		{
			var param = new BoolParameter();
			// Stored under the CombinedCompound key, which is the same key the
			// CombinedCompoundAutoSizeColumns property reads.
			this.SetParameter(KeyCombinedCompoundAutoSizeColumns, param);
			param = this.GetParameter(KeyCombinedCompoundAutoSizeColumns) as BoolParameter;
			param.DefaultValue = true;
			param.Value = true;
			param.DisplayName = Resources.PSetPresentationLayerStates_CompoundListAutoSizeColumns;
		}

		/// <summary>
		/// Compound Id list auto-size starts on.
		/// </summary>
		private void CreateCompoundIdAutoSizeColumnsParameter()
		{
			BoolParameter param = new BoolParameter();
			SetParameter(KeyCompoundIdAutoSizeColumns, param);
			param = GetParameter(KeyCompoundIdAutoSizeColumns) as BoolParameter;
			param.DefaultValue = true;
			param.Value = true;
			param.DisplayName = Resources.PSetPresentationLayerStates_CompoundIdAutoSizeColumns;
		}

	/// <summary>
	/// Spectrum Id list auto-size starts on.
	/// </summary>
	private void CreateSpectrumIdAutoSizeColumnsParameter()
	{
	  var param = new BoolParameter();
	  SetParameter(KeySpectrumIdAutoSizeColumns, param);
	  param = GetParameter(KeySpectrumIdAutoSizeColumns) as BoolParameter;
	  param.DefaultValue = true;
	  param.Value = true;
	  param.DisplayName = Resources.PSetPresentationLayerStates_SpectrumIdAutoSizeColumns;
	}

	/// <summary>
	/// Stored under the SampleInformation key, which is the key the
	/// SampleInformationAutoSizeColumns property reads.
	/// </summary>
	private void CreateSampleInfoAutoSizeColumnsParameter()
	{
	  var param = new BoolParameter();
	  SetParameter(KeySampleInformationAutoSizeColumns, param);
	  param = GetParameter(KeySampleInformationAutoSizeColumns) as BoolParameter;
	  param.DefaultValue = true;
	  param.Value = true;
	  param.DisplayName = Resources.PSetPresentationLayerStates_SampleInformationAutoSizeColumns;
	}

		/// <summary>
		/// Integration list auto-size starts on, even though its auto-show flag starts off.
		/// </summary>
		private void CreateIntegrationAutoSizeColumnsParameter()
		{
			BoolParameter param = new BoolParameter();
			SetParameter(KeyIntegrationAutoSizeColumns, param);
			param = GetParameter(KeyIntegrationAutoSizeColumns) as BoolParameter;
			param.DefaultValue = true;
			param.Value = true;
			param.DisplayName = Resources.PSetPresentationLayerStates_IntegrationAutoSizeColumns;
		}

		/// <summary>
		/// Peak list one auto-size starts on, even though its auto-show flag starts off.
		/// </summary>
		private void CreatePeakListOneAutoSizeColumnsParameter()
		{
			BoolParameter param = new BoolParameter();
			SetParameter(KeyPeakListOneAutoSizeColumns, param);
			param = GetParameter(KeyPeakListOneAutoSizeColumns) as BoolParameter;
			param.DefaultValue = true;
			param.Value = true;
			param.DisplayName = Resources.PSetPresentationLayerStates_PeakListOneAutoSizeColumns;
		}

	/// <summary>
	/// Peak list two auto-size starts on, even though its auto-show flag starts off.
	/// </summary>
	private void CreatePeakListTwoAutoSizeColumnsParameter()
	{
	  var param = new BoolParameter();
	  SetParameter(KeyPeakListTwoAutoSizeColumns, param);
	  param = GetParameter(KeyPeakListTwoAutoSizeColumns) as BoolParameter;
	  param.DefaultValue = true;
	  param.Value = true;
	  param.DisplayName = Resources.PSetPresentationLayerStates_PeakListTwoAutoSizeColumns;
	}

	/// <summary>
	/// MS actuals table auto-size starts on.
	/// </summary>
	private void CreateMsActualsAutoSizeColumnsParameter()
	{
	  var param = new BoolParameter();
	  SetParameter(KeyMsActualsAutoSizeColumns, param);
	  param = GetParameter(KeyMsActualsAutoSizeColumns) as BoolParameter;
	  param.DefaultValue = true;
	  param.Value = true;
	  param.DisplayName = Resources.PSetPresentationLayerStates_MsActualsAutoSizeColumns;
	}
		/// <summary>
		/// Stored under its own key, so the MsMsFormulaDetailsAutoSizeColumns property and the
		/// MsActualsAutoSizeColumns property hold separate values.
		/// </summary>
		private void CreateMsMsFormulaDetailsAutoSizeColumnsParameter()
		{
			var param = new BoolParameter();
			SetParameter(KeyMsMsFormulaDetailsAutoSizeColumns, param);
			param = GetParameter(KeyMsMsFormulaDetailsAutoSizeColumns) as BoolParameter;
			param.DefaultValue = true;
			param.Value = true;
			// The display label comes from the resource entry named here. The stored value is kept
			// under KeyMsMsFormulaDetailsAutoSizeColumns.
			param.DisplayName = Resources.PSetPresentationLayerStates_MsActualsAutoSizeColumns;
		}

	/// <summary>
	/// Digest list auto-size starts on.
	/// </summary>
	private void CreateDigestListAutoSizeColumnsParameter()
	{
	  var param = new BoolParameter();
	  SetParameter(KeyDigestListAutoSizeColumns, param);
	  param = GetParameter(KeyDigestListAutoSizeColumns) as BoolParameter;
	  param.DefaultValue = true;
	  param.Value = true;
	  param.DisplayName = Resources.PSetPresentationLayerStates_DigestListAutoSizeColumns;
	}
	#endregion IParameterSet Implementation
	}
}
