namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	using System;
	using System.Xml.Serialization;
	using Agilent.MassSpectrometry.DataAnalysis;

	using DataValueType = Agilent.MassSpectrometry.DataAnalysis.DataValueType;
	
	///<summary>
	///Contains all user and application settings and preferences
	///</summary>
	public class PSetPresentationLayer : ParameterSet, IPSetPresentationLayer
	{
		
		#region Constructor

		///<summary>
		///Initializes the instance with default values
		///</summary>
		public PSetPresentationLayer()
		{
			// *** PRESENTATION ***
			EnumParameter<MouseTool> cMTooltype = new EnumParameter<MouseTool>();
			// Every setting in this constructor follows the same order: create, register under its
			// key, read the instance back from the set, then assign Value and DefaultValue. The
			// values are set on the object that the set holds under the key, not on the local one
			// passed in.
			base.SetParameter(KeyChromMouseTool, cMTooltype);
			// The `as` cast gives null if the key holds some other parameter type. The assignments
			// below would then throw NullReferenceException, so each key must be registered with
			// exactly the type its accessor casts to.
			cMTooltype = this.GetParameter(KeyChromMouseTool) as EnumParameter<MouseTool>;
			// Value and DefaultValue are both set to the same value, so a fresh set starts at its
			// defaults.
			cMTooltype.Value = MouseTool.Cursor;
			cMTooltype.DefaultValue = MouseTool.Cursor;

			EnumParameter<PresentationNormalizationModes> cNormalize = new EnumParameter<PresentationNormalizationModes>();
			base.SetParameter(KeyChromNormalize, cNormalize);
			cNormalize = this.GetParameter(KeyChromNormalize) as EnumParameter<PresentationNormalizationModes>;
			cNormalize.Value = PresentationNormalizationModes.None;
			cNormalize.DefaultValue = PresentationNormalizationModes.None;

			// Each normalization mode has a companion range collection, keyed separately. Value
			// and DefaultValue get two distinct empty RangeCollection instances, so changing the
			// current ranges does not alter the default.
			RangeCollectionParameter crcNormalize = new RangeCollectionParameter();
			base.SetParameter(KeyChromNormalizeRanges, crcNormalize);
			crcNormalize = this.GetParameter(KeyChromNormalizeRanges) as RangeCollectionParameter;
			// A new empty collection rather than null, so ChromNormalizeRanges can be read without
			// a null check on a fresh set.
			crcNormalize.Value = new RangeCollection();
			crcNormalize.DefaultValue = new RangeCollection();

			BoolParameter cAnchor = new BoolParameter();
			base.SetParameter(KeyChromAnchorMode, cAnchor);
			cAnchor = this.GetParameter(KeyChromAnchorMode) as BoolParameter;
			cAnchor.Value = false;
			cAnchor.DefaultValue = false;
			
			// Normalization stuff
			EnumParameter<PresentationNormalizationModes> sNormalize = new EnumParameter<PresentationNormalizationModes>();
			base.SetParameter(KeySpectraNormalize, sNormalize);
			sNormalize = this.GetParameter(KeySpectraNormalize) as EnumParameter<PresentationNormalizationModes>;
			sNormalize.Value = PresentationNormalizationModes.None;
			sNormalize.DefaultValue = PresentationNormalizationModes.None;

			RangeCollectionParameter rcsNormalize = new RangeCollectionParameter();
			base.SetParameter(KeySpectraNormalizeRanges, rcsNormalize);
			rcsNormalize = this.GetParameter(KeySpectraNormalizeRanges) as RangeCollectionParameter;
			rcsNormalize.Value = new RangeCollection();
			rcsNormalize.DefaultValue = new RangeCollection();

            BoolParameter sAnchor = new BoolParameter();
			base.SetParameter(KeySpectraAnchorMode, sAnchor);
			sAnchor = this.GetParameter(KeySpectraAnchorMode) as BoolParameter;
			sAnchor.Value = false;
			sAnchor.DefaultValue = false;

            //Create Treeview Settings
            EnumParameter<DataView> cTreeview = new EnumParameter<DataView>();
            // The tree view starts organised by method.
            base.SetParameter(PSetPresentationLayer.KeyTreeviewOrganization, cTreeview);
            cTreeview = this.GetParameter(PSetPresentationLayer.KeyTreeviewOrganization) as EnumParameter<DataView>;
            cTreeview.Value = DataView.Method;
            cTreeview.DefaultValue = DataView.Method;

			BoolParameter cLockLayout = new BoolParameter();
			base.SetParameter(KeyLockLayout, cLockLayout);
			cLockLayout = this.GetParameter(KeyLockLayout) as BoolParameter;
			cLockLayout.Value = false;
			cLockLayout.DefaultValue = false;

			EnumParameter<AppColorMode> cColorMode = new EnumParameter<AppColorMode>();
			base.SetParameter(KeyColorMode, cColorMode);
			cColorMode = this.GetParameter(KeyColorMode) as EnumParameter<AppColorMode>;
			cColorMode.Value = AppColorMode.CycleColors;
			cColorMode.DefaultValue = AppColorMode.CycleColors;

			EnumParameter<AppNavigationMode> cNavMode = new EnumParameter<AppNavigationMode>();
			base.SetParameter(KeyNavigationMode, cNavMode);
			cNavMode = this.GetParameter(KeyNavigationMode) as EnumParameter<AppNavigationMode>;
			cNavMode.Value = AppNavigationMode.NavigateByAssociation;
			cNavMode.DefaultValue = AppNavigationMode.NavigateByAssociation;

			// Hidden compound items are shown by default; this is the only boolean here that
			// starts true.
			BoolParameter cShowHiddenItemsMode = new BoolParameter();
			base.SetParameter(KeyCompoundShowHiddenItemsMode, cShowHiddenItemsMode);
			cShowHiddenItemsMode = this.GetParameter(KeyCompoundShowHiddenItemsMode) as BoolParameter;
			cShowHiddenItemsMode.Value = true;
			cShowHiddenItemsMode.DefaultValue = true;

			// The variable name does not match the key. This is the Method node name setting.
			StringParameter cacUserName = new StringParameter();
			base.SetParameter( KeyMethodNodeName, cacUserName);
			cacUserName = this.GetParameter( KeyMethodNodeName) as StringParameter;
			// DefaultValue is assigned first here and Value is copied from it, so the two always
			// start equal. The text is shown as the method node's name until the user changes it.
			cacUserName.DefaultValue = "Integrate (MS)";
			cacUserName.Value = cacUserName.DefaultValue;

			//Contains items added to the Method node.
			PSetDynamicStrings cacUserOps = new PSetDynamicStrings();
			base.SetParameter( KeyMethodNodeRunOperations, cacUserOps);
			cacUserOps = this.GetParameter( KeyMethodNodeRunOperations) as PSetDynamicStrings;
			// Persist DockingState
			PSetQualWindowLayout luLayout = new PSetQualWindowLayout();
			base.SetParameter(KeyQualWindowLayout, luLayout);
			luLayout = this.GetParameter(KeyQualWindowLayout) as PSetQualWindowLayout;

			// The MBE layout has its own key and type. It is registered between the two Qual
			// layouts, with no defaults assigned.
			PSetMBEWindowLayout mbeLayout = new PSetMBEWindowLayout();
			base.SetParameter(KeyMBEWindowLayout, mbeLayout);
			mbeLayout = this.GetParameter(KeyMBEWindowLayout) as PSetMBEWindowLayout;

			PSetQualWindowLayout cuLayout = new PSetQualWindowLayout();
			base.SetParameter(KeyLastUsedQualWindowLayout, cuLayout);
			cuLayout = this.GetParameter(KeyLastUsedQualWindowLayout) as PSetQualWindowLayout;
			// Only the last used layout gets its WindowLayout text initialised. The current Qual
			// layout and the MBE layout are left as their constructors produced them.
			cuLayout.WindowLayout = string.Empty;

			// Window size and location are stored as four separate long parameters under private
			// keys. The public KeyApplicationWindowSize and KeyApplicationWindowLocation keys are
			// never registered here, so an indexer lookup by those names does not reach these
			// values.
			LongParameter cWSHeight = new LongParameter();
			base.SetParameter(PSetPresentationLayer.KeyApplicationWindowSize_Height, cWSHeight);
			cWSHeight = this.GetParameter(PSetPresentationLayer.KeyApplicationWindowSize_Height) as LongParameter;
			// Default client window is 1200 wide by 700 high. ApplicationWindowSize reads this
			// back as Size(1200, 700), width first.
			cWSHeight.Value = 700;
			cWSHeight.DefaultValue = 700;

			LongParameter cWSWidth = new LongParameter();
			base.SetParameter(PSetPresentationLayer.KeyApplicationWindowSize_Width, cWSWidth);
			cWSWidth = this.GetParameter(PSetPresentationLayer.KeyApplicationWindowSize_Width) as LongParameter;
			cWSWidth.Value = 1200;
			cWSWidth.DefaultValue = 1200;

			LongParameter cWLocX = new LongParameter();
			base.SetParameter(PSetPresentationLayer.KeyApplicationWindowLocation_X, cWLocX);
			cWLocX = this.GetParameter(PSetPresentationLayer.KeyApplicationWindowLocation_X) as LongParameter;
			// Default location is (200, 200), read back by ApplicationWindowLocation as Point(200,
			// 200).
			cWLocX.Value = 200;
			cWLocX.DefaultValue = 200;

			LongParameter cWLocY = new LongParameter();
			base.SetParameter(PSetPresentationLayer.KeyApplicationWindowLocation_Y, cWLocY);
			cWLocY = this.GetParameter(PSetPresentationLayer.KeyApplicationWindowLocation_Y) as LongParameter;
			cWLocY.Value = 200;
			cWLocY.DefaultValue = 200;

			EnumParameter<System.Windows.Forms.FormWindowState> cWSState = new EnumParameter<System.Windows.Forms.FormWindowState>();
			base.SetParameter(PSetPresentationLayer.KeyApplicationWindowState, cWSState);
			cWSState = this.GetParameter(PSetPresentationLayer.KeyApplicationWindowState) as EnumParameter<System.Windows.Forms.FormWindowState>;
			// The window state defaults to Maximized, so the stored size and location only take
			// effect once the state is changed to Normal.
			cWSState.Value = System.Windows.Forms.FormWindowState.Maximized;
			cWSState.DefaultValue = System.Windows.Forms.FormWindowState.Maximized;

			// Persist mouse tool parameters
			EnumParameter<MouseTool> cSpectraMouseTool = new EnumParameter<MouseTool>();
			base.SetParameter(PSetPresentationLayer.KeySpectraMouseTool, cSpectraMouseTool);
			cSpectraMouseTool = this.GetParameter(PSetPresentationLayer.KeySpectraMouseTool) as EnumParameter<MouseTool>;
			cSpectraMouseTool.Value = MouseTool.Cursor;
			cSpectraMouseTool.DefaultValue = MouseTool.Cursor;

			EnumParameter<MouseTool> cMsMsSpectraMouseTool = new EnumParameter<MouseTool>();
			base.SetParameter(PSetPresentationLayer.KeyMsMsSpectraMouseTool, cMsMsSpectraMouseTool);
			cMsMsSpectraMouseTool = this.GetParameter(PSetPresentationLayer.KeyMsMsSpectraMouseTool) as EnumParameter<MouseTool>;
			cMsMsSpectraMouseTool.Value = MouseTool.Cursor;
			cMsMsSpectraMouseTool.DefaultValue = MouseTool.Cursor;

			EnumParameter<MouseTool> cUVMouseTool = new EnumParameter<MouseTool>();
			base.SetParameter(PSetPresentationLayer.KeyUVMouseTool, cUVMouseTool);
			cUVMouseTool = this.GetParameter(PSetPresentationLayer.KeyUVMouseTool) as EnumParameter<MouseTool>;
			cUVMouseTool.Value = MouseTool.Cursor;
			cUVMouseTool.DefaultValue = MouseTool.Cursor;

			EnumParameter<MouseTool> cDeconvolutionMouseTool = new EnumParameter<MouseTool>();
			base.SetParameter(PSetPresentationLayer.KeyDeconvolutionMouseTool, cDeconvolutionMouseTool);
			cDeconvolutionMouseTool = this.GetParameter(PSetPresentationLayer.KeyDeconvolutionMouseTool) as EnumParameter<MouseTool>;
			cDeconvolutionMouseTool.Value = MouseTool.Cursor;
			cDeconvolutionMouseTool.DefaultValue = MouseTool.Cursor;

			EnumParameter<MouseTool> cDifferenceMouseTool = new EnumParameter<MouseTool>();
			base.SetParameter(PSetPresentationLayer.KeyDifferenceMouseTool, cDifferenceMouseTool);
			cDifferenceMouseTool = this.GetParameter(PSetPresentationLayer.KeyDifferenceMouseTool) as EnumParameter<MouseTool>;
			cDifferenceMouseTool.Value = MouseTool.Cursor;
			cDifferenceMouseTool.DefaultValue = MouseTool.Cursor;

			// Image dialogs start with png as the last opened type.
			EnumParameter<ImageFileType> cLastOpenedImageType = new EnumParameter<ImageFileType>();
			base.SetParameter(PSetPresentationLayer.KeyLastOpenedImageType, cLastOpenedImageType);
			cLastOpenedImageType = this.GetParameter(PSetPresentationLayer.KeyLastOpenedImageType) as EnumParameter<ImageFileType>;
			cLastOpenedImageType.Value = ImageFileType.png;
			cLastOpenedImageType.DefaultValue = ImageFileType.png;
			
			// Persist caliper tool parameters
			EnumParameter<IsotopicMassAssignment> cSpectraCaliperMassAssignment = new EnumParameter<IsotopicMassAssignment>();
			base.SetParameter(PSetPresentationLayer.KeySpectraCaliperMassAssignment, cSpectraCaliperMassAssignment);
			cSpectraCaliperMassAssignment = this.GetParameter(PSetPresentationLayer.KeySpectraCaliperMassAssignment) as EnumParameter<IsotopicMassAssignment>;
			cSpectraCaliperMassAssignment.Value = IsotopicMassAssignment.Monoisotopic;
			cSpectraCaliperMassAssignment.DefaultValue = IsotopicMassAssignment.Monoisotopic;
			
			EnumParameter<IsotopicMassAssignment> cDifferenceCaliperMassAssignment = new EnumParameter<IsotopicMassAssignment>();
			base.SetParameter(PSetPresentationLayer.KeyDifferenceCaliperMassAssignment, cDifferenceCaliperMassAssignment);
			cDifferenceCaliperMassAssignment = this.GetParameter(PSetPresentationLayer.KeyDifferenceCaliperMassAssignment) as EnumParameter<IsotopicMassAssignment>;
			cDifferenceCaliperMassAssignment.Value = IsotopicMassAssignment.Monoisotopic;
			cDifferenceCaliperMassAssignment.DefaultValue = IsotopicMassAssignment.Monoisotopic;

			EnumParameter<IsotopicMassAssignment> cDeconvolutionCaliperMassAssignment = new EnumParameter<IsotopicMassAssignment>();
			base.SetParameter(PSetPresentationLayer.KeyDeconvolutionCaliperMassAssignment, cDeconvolutionCaliperMassAssignment);
			cDeconvolutionCaliperMassAssignment = this.GetParameter(PSetPresentationLayer.KeyDeconvolutionCaliperMassAssignment) as EnumParameter<IsotopicMassAssignment>;
			cDeconvolutionCaliperMassAssignment.Value = IsotopicMassAssignment.Monoisotopic;
			cDeconvolutionCaliperMassAssignment.DefaultValue = IsotopicMassAssignment.Monoisotopic;

			// The constructor receives the value and the default (both 5.0 ppm), the value type,
			// the unit, the display precision and a final count of 2.
			DoubleParameter cSpectraCaliperMassTolerancePPMValue = new DoubleParameter(5.0, 5.0, DataValueType.Double, DataUnit.PPM, DisplayPrecisionType.FourSignificantDigits, 2);
			base.SetParameter(PSetPresentationLayer.KeySpectraCaliperMassTolerancePPMValue, cSpectraCaliperMassTolerancePPMValue);
			cSpectraCaliperMassTolerancePPMValue = this.GetParameter(PSetPresentationLayer.KeySpectraCaliperMassTolerancePPMValue) as DoubleParameter;
			// Unit conversion is turned off for this parameter, so the stored number stays in the
			// unit it was created with.
			cSpectraCaliperMassTolerancePPMValue.ConversionSupport = ConversionSupport.None;
			
			// The limit is 0 to 100 with an inclusive lower bound; the upper bound is marked
			// NotApplicable. It is attached after registration, to the instance read back from the
			// set.
			DoubleParameterLimit cSpectraCaliperMassTolerancePPMValueLimit = new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.NotApplicable);
			cSpectraCaliperMassTolerancePPMValue.SetLimits(cSpectraCaliperMassTolerancePPMValueLimit);
			
			// The absolute tolerance defaults to 0.05 in Thomson. It is a separate setting from
			// the ppm tolerance, and both are kept whichever window type is chosen.
			DoubleParameter cSpectraCaliperMassToleranceDAValue = new DoubleParameter(0.05, 0.05, DataValueType.Double, DataUnit.Thomson, DisplayPrecisionType.FourSignificantDigits, 2);
			base.SetParameter(PSetPresentationLayer.KeySpectraCaliperMassToleranceDAValue, cSpectraCaliperMassToleranceDAValue);
			cSpectraCaliperMassToleranceDAValue = this.GetParameter(PSetPresentationLayer.KeySpectraCaliperMassToleranceDAValue) as DoubleParameter;
			cSpectraCaliperMassToleranceDAValue.ConversionSupport = ConversionSupport.None;
			
			DoubleParameterLimit cSpectraCaliperMassToleranceDAValueLimit = new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.NotApplicable);
			cSpectraCaliperMassToleranceDAValue.SetLimits(cSpectraCaliperMassToleranceDAValueLimit);
			
			DoubleParameter cDifferenceCaliperMassTolerancePPMValue = new DoubleParameter(5.0, 5.0, DataValueType.Double, DataUnit.PPM, DisplayPrecisionType.FourSignificantDigits, 2);
			base.SetParameter(PSetPresentationLayer.KeyDifferenceCaliperMassTolerancePPMValue, cDifferenceCaliperMassTolerancePPMValue);
			cDifferenceCaliperMassTolerancePPMValue = this.GetParameter(PSetPresentationLayer.KeyDifferenceCaliperMassTolerancePPMValue) as DoubleParameter;
			cDifferenceCaliperMassTolerancePPMValue.ConversionSupport = ConversionSupport.None;
			
			DoubleParameterLimit cDifferenceCaliperMassTolerancePPMValueLimit = new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.NotApplicable);
			cDifferenceCaliperMassTolerancePPMValue.SetLimits(cDifferenceCaliperMassTolerancePPMValueLimit);
			
			DoubleParameter cDifferenceCaliperMassToleranceDAValue = new DoubleParameter(0.05, 0.05, DataValueType.Double, DataUnit.Thomson, DisplayPrecisionType.FourSignificantDigits, 2);
			base.SetParameter(PSetPresentationLayer.KeyDifferenceCaliperMassToleranceDAValue, cDifferenceCaliperMassToleranceDAValue);
			cDifferenceCaliperMassToleranceDAValue = this.GetParameter(PSetPresentationLayer.KeyDifferenceCaliperMassToleranceDAValue) as DoubleParameter;
			cDifferenceCaliperMassToleranceDAValue.ConversionSupport = ConversionSupport.None;
			
			DoubleParameterLimit cDifferenceCaliperMassToleranceDAValueLimit = new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.NotApplicable);
			cDifferenceCaliperMassToleranceDAValue.SetLimits(cDifferenceCaliperMassToleranceDAValueLimit);
			
			DoubleParameter cDeconvolutionCaliperMassTolerancePPMValue = new DoubleParameter(5.0, 5.0, DataValueType.Double, DataUnit.PPM, DisplayPrecisionType.FourSignificantDigits, 2);
			base.SetParameter(PSetPresentationLayer.KeyDeconvolutionCaliperMassTolerancePPMValue, cDeconvolutionCaliperMassTolerancePPMValue);
			cDeconvolutionCaliperMassTolerancePPMValue = this.GetParameter(PSetPresentationLayer.KeyDeconvolutionCaliperMassTolerancePPMValue) as DoubleParameter;
			cDeconvolutionCaliperMassTolerancePPMValue.ConversionSupport = ConversionSupport.None;
			
			DoubleParameterLimit cDeconvolutionCaliperMassTolerancePPMValueLimit = new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.NotApplicable);
			cDeconvolutionCaliperMassTolerancePPMValue.SetLimits(cDeconvolutionCaliperMassTolerancePPMValueLimit);
			
			DoubleParameter cDeconvolutionCaliperMassToleranceDAValue = new DoubleParameter(0.05, 0.05, DataValueType.Double, DataUnit.Thomson, DisplayPrecisionType.FourSignificantDigits, 2);
			base.SetParameter(PSetPresentationLayer.KeyDeconvolutionCaliperMassToleranceDAValue, cDeconvolutionCaliperMassToleranceDAValue);
			cDeconvolutionCaliperMassToleranceDAValue = this.GetParameter(PSetPresentationLayer.KeyDeconvolutionCaliperMassToleranceDAValue) as DoubleParameter;
			cDeconvolutionCaliperMassToleranceDAValue.ConversionSupport = ConversionSupport.None;
			
			DoubleParameterLimit cDeconvolutionCaliperMassToleranceDAValueLimit = new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.NotApplicable);
			cDeconvolutionCaliperMassToleranceDAValue.SetLimits(cDeconvolutionCaliperMassToleranceDAValueLimit);
			
			// Caliper window types default to PPM, so the ppm tolerance is the one in use on a
			// fresh set.
			EnumParameter<E_MASSWINDOWTYPE> cSpectraCaliperMassWindowType = new EnumParameter<E_MASSWINDOWTYPE>();
			base.SetParameter(PSetPresentationLayer.KeySpectraCaliperMassWindowType, cSpectraCaliperMassWindowType);
			cSpectraCaliperMassWindowType = this.GetParameter(PSetPresentationLayer.KeySpectraCaliperMassWindowType) as EnumParameter<E_MASSWINDOWTYPE>;
			cSpectraCaliperMassWindowType.Value = E_MASSWINDOWTYPE.PPM;
			cSpectraCaliperMassWindowType.DefaultValue = E_MASSWINDOWTYPE.PPM;

			EnumParameter<E_MASSWINDOWTYPE> cDifferenceCaliperMassWindowType = new EnumParameter<E_MASSWINDOWTYPE>();
			base.SetParameter(PSetPresentationLayer.KeyDifferenceCaliperMassWindowType, cDifferenceCaliperMassWindowType);
			cDifferenceCaliperMassWindowType = this.GetParameter(PSetPresentationLayer.KeyDifferenceCaliperMassWindowType) as EnumParameter<E_MASSWINDOWTYPE>;
			cDifferenceCaliperMassWindowType.Value = E_MASSWINDOWTYPE.PPM;
			cDifferenceCaliperMassWindowType.DefaultValue = E_MASSWINDOWTYPE.PPM;

			EnumParameter<E_MASSWINDOWTYPE> cDeconvolutionCaliperMassWindowType = new EnumParameter<E_MASSWINDOWTYPE>();
			base.SetParameter(PSetPresentationLayer.KeyDeconvolutionCaliperMassWindowType, cDeconvolutionCaliperMassWindowType);
			cDeconvolutionCaliperMassWindowType = this.GetParameter(PSetPresentationLayer.KeyDeconvolutionCaliperMassWindowType) as EnumParameter<E_MASSWINDOWTYPE>;
			cDeconvolutionCaliperMassWindowType.Value = E_MASSWINDOWTYPE.PPM;
			cDeconvolutionCaliperMassWindowType.DefaultValue = E_MASSWINDOWTYPE.PPM;

			// Measure mode defaults to PeakToLabel and caliper type to Overall for every plot
			// kind.
			EnumParameter<CaliperMeasureMode> cSpectraPlotCaliperMeasureMode = new EnumParameter<CaliperMeasureMode>();
			base.SetParameter(PSetPresentationLayer.KeySpectraPlotCaliperMeasureMode, cSpectraPlotCaliperMeasureMode);
			cSpectraPlotCaliperMeasureMode = this.GetParameter(PSetPresentationLayer.KeySpectraPlotCaliperMeasureMode) as EnumParameter<CaliperMeasureMode>;
			cSpectraPlotCaliperMeasureMode.Value = CaliperMeasureMode.PeakToLabel;
			cSpectraPlotCaliperMeasureMode.DefaultValue = CaliperMeasureMode.PeakToLabel;

			EnumParameter<CaliperMeasureMode> cDifferencePlotCaliperMeasureMode = new EnumParameter<CaliperMeasureMode>();
			base.SetParameter(PSetPresentationLayer.KeyDifferencePlotCaliperMeasureMode, cDifferencePlotCaliperMeasureMode);
			cDifferencePlotCaliperMeasureMode = this.GetParameter(PSetPresentationLayer.KeyDifferencePlotCaliperMeasureMode) as EnumParameter<CaliperMeasureMode>;
			cDifferencePlotCaliperMeasureMode.Value = CaliperMeasureMode.PeakToLabel;
			cDifferencePlotCaliperMeasureMode.DefaultValue = CaliperMeasureMode.PeakToLabel;

			EnumParameter<CaliperMeasureMode> cDeconvolutionPlotCaliperMeasureMode = new EnumParameter<CaliperMeasureMode>();
			base.SetParameter(PSetPresentationLayer.KeyDeconvolutionPlotCaliperMeasureMode, cDeconvolutionPlotCaliperMeasureMode);
			cDeconvolutionPlotCaliperMeasureMode = this.GetParameter(PSetPresentationLayer.KeyDeconvolutionPlotCaliperMeasureMode) as EnumParameter<CaliperMeasureMode>;
			cDeconvolutionPlotCaliperMeasureMode.Value = CaliperMeasureMode.PeakToLabel;
			cDeconvolutionPlotCaliperMeasureMode.DefaultValue = CaliperMeasureMode.PeakToLabel;

			// The key name repeats "Plot" (SpectraPlotPlotCaliperType). The stored key string must
			// stay as it is so that existing saved settings keep matching.
			EnumParameter<CaliperType> cSpectraPlotPlotCaliperType = new EnumParameter<CaliperType>();
			base.SetParameter(PSetPresentationLayer.KeySpectraPlotPlotCaliperType, cSpectraPlotPlotCaliperType);
			cSpectraPlotPlotCaliperType = this.GetParameter(PSetPresentationLayer.KeySpectraPlotPlotCaliperType) as EnumParameter<CaliperType>;
			cSpectraPlotPlotCaliperType.Value = CaliperType.Overall;
			cSpectraPlotPlotCaliperType.DefaultValue = CaliperType.Overall;

			EnumParameter<CaliperType> cDifferencePlotCaliperType = new EnumParameter<CaliperType>();
			base.SetParameter(PSetPresentationLayer.KeyDifferencePlotCaliperType, cDifferencePlotCaliperType);
			cDifferencePlotCaliperType = this.GetParameter(PSetPresentationLayer.KeyDifferencePlotCaliperType) as EnumParameter<CaliperType>;
			cDifferencePlotCaliperType.Value = CaliperType.Overall;
			cDifferencePlotCaliperType.DefaultValue = CaliperType.Overall;
			
			EnumParameter<CaliperType> cDeconvolutionPlotCaliperType = new EnumParameter<CaliperType>();
			base.SetParameter(PSetPresentationLayer.KeyDeconvolutionPlotCaliperType, cDeconvolutionPlotCaliperType);
			cDeconvolutionPlotCaliperType = this.GetParameter(PSetPresentationLayer.KeyDeconvolutionPlotCaliperType) as EnumParameter<CaliperType>;
			cDeconvolutionPlotCaliperType.Value = CaliperType.Overall;
			cDeconvolutionPlotCaliperType.DefaultValue = CaliperType.Overall;				
			
			// The last chromatogram type starts as TIC and the last spectrum type as Summed.
			EnumParameter<ChromType> cChromatogramType = new EnumParameter<ChromType>();
			base.SetParameter(PSetPresentationLayer.KeyChromatogramType, cChromatogramType);
			cChromatogramType = this.GetParameter(PSetPresentationLayer.KeyChromatogramType) as EnumParameter<ChromType>;
			cChromatogramType.Value = ChromType.TIC;
			cChromatogramType.DefaultValue = ChromType.TIC;

			EnumParameter<SpecType> cSpectrumType = new EnumParameter<SpecType>();
			base.SetParameter(PSetPresentationLayer.KeySpectrumType, cSpectrumType);
			cSpectrumType = this.GetParameter(PSetPresentationLayer.KeySpectrumType) as EnumParameter<SpecType>;
			cSpectrumType.Value = SpecType.Summed;
			cSpectrumType.DefaultValue = SpecType.Summed;
			
			// The image folder parameter is created through the same helper that VGetParameter
			// uses for on demand creation, so both paths give identical defaults.
			CreateLastLoadedImageFolder();
			// Deconvolution normalization stuff
			EnumParameter<PresentationNormalizationModes> dcNormalize = new EnumParameter<PresentationNormalizationModes>();
			base.SetParameter(KeyDeconSpectraNormalize, dcNormalize);
			dcNormalize = this.GetParameter(KeyDeconSpectraNormalize) as EnumParameter<PresentationNormalizationModes>;
			dcNormalize.Value = PresentationNormalizationModes.None;
			dcNormalize.DefaultValue = PresentationNormalizationModes.None;

			RangeCollectionParameter rcdcNormalize = new RangeCollectionParameter();
			base.SetParameter(KeyDeconSpectraNormalizeRanges, rcdcNormalize);
			rcdcNormalize = this.GetParameter(KeyDeconSpectraNormalizeRanges) as RangeCollectionParameter;
			rcdcNormalize.Value = new RangeCollection();
			rcdcNormalize.DefaultValue = new RangeCollection();
			

			// The search navigation type is distinct from NavigationMode above; each has its own
			// key and enum.
			EnumParameter<NavigationType> cNavigationType = new EnumParameter<NavigationType>();
			base.SetParameter(KeyNavigationType, cNavigationType);
			cNavigationType = this.GetParameter(KeyNavigationType) as EnumParameter<NavigationType>;
			cNavigationType.Value = NavigationType.DefaultNavigation;
			cNavigationType.DefaultValue = NavigationType.DefaultNavigation;			
			
		}
		///<summary>
		///Copy constructor
		///</summary>
		public PSetPresentationLayer(PSetPresentationLayer source)
			: base(source)
		{
		}

		/// <summary>
		/// Cloning goes through the copy constructor, which leaves the copy entirely to the base
		/// class. It does not run the default setup above again.
		/// </summary>
		protected override IParameter MakeClone() 
		{
			// The copy is built from this instance, so stored values, rather than defaults, carry
			// over.
			return new PSetPresentationLayer(this);
		}
		#endregion

		#region Members

		/// <summary>
		/// The key for chromatogram mouse tool value.
		/// </summary>
	    public static readonly string KeyChromMouseTool = "ChromMouseTool";
		/// <summary>
		/// The key for chromatogram normalize value
		/// </summary>
		public static readonly string KeyChromNormalize = "ChromNormalize";
		/// <summary>
		/// They key for chromatogram range collection for normalization
		/// </summary>
		public static readonly string KeyChromNormalizeRanges = "ChromNormalizeRanges";
		/// <summary>
		/// The key that identifies the state of the anchor setting for the chromatogram
		/// </summary>
		public static readonly string KeyChromAnchorMode = "ChromAnchorMode";

		/// <summary>
		/// The key that identifies the state of whether spectra normalization is set or not
		/// </summary>
		public static readonly string KeySpectraNormalize = "SpectraNormalize";
		/// <summary>
		/// The key for the spectra range collection for normalization
		/// </summary>
		public static readonly string KeySpectraNormalizeRanges = "SpectraNormalizeRanges";
		/// <summary>
		/// The key that identifies the state of the anchor setting for the spectra
		/// </summary>
		public static readonly string KeySpectraAnchorMode = "SpectraAnchorMode";

		/// <summary>
		/// The key that identifies this customers treeview organization mode: method or data file view.
		/// </summary>
		public static readonly string KeyTreeviewOrganization = "TreeviewOrganization";
		/// <summary>
		/// The key that identifies the application color mode
		/// </summary>
		public static readonly string KeyColorMode = "ColorMode";
		/// <summary>
		/// The key that identifies whether layout managers controlling children is turned on
		/// or off
		/// </summary>
		public static readonly string KeyLockLayout = "LockLayout";
		/// <summary>
		/// The key that identifies the default behavior for navigating between child windows
		/// </summary>
		public static readonly string KeyNavigationMode = "NavigationMode";

		/// <summary>
		/// The key that identifies the name of the method node that appears in the treeview
		/// of the AC client application.
		/// </summary>
		public static readonly string KeyMethodNodeName = "MethodNodeName";
		/// <summary>
		/// The key that identifies the items that appear in the Run menu of the method node
		/// in the AC client application.
		/// </summary>
		public static readonly string KeyMethodNodeRunOperations = "MethodNodeRunOperations";
		/// <summary>
		/// The key that identifies the compound display node show hidden items mode
		/// </summary>
		public static readonly string KeyCompoundShowHiddenItemsMode = "CompoundShowHiddenItemsMode";
		/// <summary>
		/// The key that identifies the docking state of the AC client application form
		/// </summary>
		public static readonly string KeyQualWindowLayout = "QualWindowLayout";
		/// <summary>
		/// The key that identifies the last used window layout
		/// </summary>
		public static readonly string KeyLastUsedQualWindowLayout = "LastUsedQualWindowLayout";
		/// <summary>
		/// The key that identifies the last used MBE window layout
		/// </summary>
		public static readonly string KeyMBEWindowLayout = "MBEWindowLayout";
		/// <summary>
		/// The key that identifies the size of the AC client application form
		/// </summary>
		public static readonly string KeyApplicationWindowSize = "ApplicationWindowSize";
		/// <summary>
		/// The key that identifies the size of the AC client application form
		/// </summary>
		private static readonly string KeyApplicationWindowSize_Height = "ApplicationWindowSize_Height";
		/// <summary>
		/// The key that identifies the size of the AC client application form
		/// </summary>
		private static readonly string KeyApplicationWindowSize_Width = "ApplicationWindowSize_Width";
		/// <summary>
		/// This public key names no registered parameter; the location lives under the private _X
		/// and _Y keys.
		/// </summary>
		public static readonly string KeyApplicationWindowLocation = "ApplicationWindowLocation";
		/// <summary>
		/// The key that identifies the location of the AC client application form
		/// </summary>
		private static readonly string KeyApplicationWindowLocation_X = "ApplicationWindowLocation_X";
		/// <summary>
		/// The key that identifies the location of the AC client application form
		/// </summary>
		private static readonly string KeyApplicationWindowLocation_Y = "ApplicationWindowLocation_Y";

		/// <summary>
		/// The window state is stored under its public key, unlike size and location.
		/// </summary>
		public static readonly string KeyApplicationWindowState = "ApplicationWindowState";

		/// <summary>
		/// The key that identifies the selected mouse tool for the spectra plot
		/// </summary>
		public static readonly string KeySpectraMouseTool = "SpectraMouseTool";
		/// <summary>
		/// The key that identifies the selected mouse tool for the Msms spectra plot
		/// </summary>
		public static readonly string KeyMsMsSpectraMouseTool = "MsMsSpectraMouseTool";
		/// <summary>
		/// The key that identifies the selected mouse tool for the UV plot.
		/// </summary>
		public static readonly string KeyUVMouseTool = "UVMouseTool";
		/// <summary>
		/// The key that identifies the selected mouse tool for the deconvolution plot.
		/// </summary>
		public static readonly string KeyDeconvolutionMouseTool = "DeconvolutionMouseTool";
		/// <summary>
		/// The key that identifies the selected mouse tool for the difference plot.
		/// </summary>
		public static readonly string KeyDifferenceMouseTool = "DifferenceMouseTool";
		/// <summary>
		/// The key that identifies the file type for the last opened image.
		/// </summary>
		public static readonly string KeyLastOpenedImageType = "LastOpenedImageType";
		/// <summary>
		/// The key that identifies the isotopic mass assignment to use for the spectra plot caliper.
		/// </summary>
		public static readonly string KeySpectraCaliperMassAssignment = "SpectraCaliperMassAssignment";
		/// <summary>
		/// The key that identifies the isotopic mass assignment to use for the difference plot caliper.
		/// </summary>
		public static readonly string KeyDifferenceCaliperMassAssignment = "DifferenceCaliperMassAssignment";
		/// <summary>
		/// The key that identifies the isotopic mass assignment to use for the deconvolution plot caliper.
		/// </summary>
		public static readonly string KeyDeconvolutionCaliperMassAssignment = "DeconvolutionCaliperMassAssignment";
		/// <summary>
		/// The key that identifies the mass tolerance value for the spectra plot caliper.
		/// </summary>
		public static readonly string KeySpectraCaliperMassTolerancePPMValue = "SpectraCaliperMassTolerancePPMValue";
		/// <summary>
		/// The key that identifies the mass tolerance value for the spectra plot caliper.
		/// </summary>
		public static readonly string KeySpectraCaliperMassToleranceDAValue = "SpectraCaliperMassToleranceDAValue";
		/// <summary>
		/// The key that identifies the mass tolerance value for the difference plot caliper.
		/// </summary>
		public static readonly string KeyDifferenceCaliperMassTolerancePPMValue = "DifferenceCaliperMassTolerancePPMValue";
		/// <summary>
		/// The key that identifies the mass tolerance value for the difference plot caliper.
		/// </summary>
		public static readonly string KeyDifferenceCaliperMassToleranceDAValue = "DifferenceCaliperMassToleranceDAValue";
		/// <summary>
		/// The key that identifies the mass tolerance value for the deconvolution plot caliper.
		/// </summary>
		public static readonly string KeyDeconvolutionCaliperMassTolerancePPMValue = "DeconvolutionCaliperMassTolerancePPMValue";
		/// <summary>
		/// The key that identifies the mass tolerance value for the deconvolution plot caliper.
		/// </summary>
		public static readonly string KeyDeconvolutionCaliperMassToleranceDAValue = "DeconvolutionCaliperMassToleranceDAValue";
		/// <summary>
		/// The key that identifies the mass window type for the spectra plot caliper.
		/// </summary>
		public static readonly string KeySpectraCaliperMassWindowType = "SpectraCaliperMassWindowType";
		/// <summary>
		/// The key that identifies the mass window type for the difference plot caliper.
		/// </summary>
		public static readonly string KeyDifferenceCaliperMassWindowType = "DifferenceCaliperMassWindowType";
		/// <summary>
		/// The key that identifies the mass window type for the deconvolution plot caliper.
		/// </summary>
		public static readonly string KeyDeconvolutionCaliperMassWindowType = "DeconvolutionCaliperMassWindowType";
		/// <summary>
		/// The key that identifies the plot caliper measure mode for the spectra plot.
		/// </summary>
		public static readonly string KeySpectraPlotCaliperMeasureMode = "SpectraPlotCaliperMeasureMode";
		/// <summary>
		/// The key that identifies the plot caliper measure mode for the difference plot.
		/// </summary>
		public static readonly string KeyDifferencePlotCaliperMeasureMode = "DifferencePlotCaliperMeasureMode";
		/// <summary>
		/// The key that identifies the plot caliper measure mode for the deconvolution plot.
		/// </summary>
		public static readonly string KeyDeconvolutionPlotCaliperMeasureMode = "DeconvolutionPlotCaliperMeasureMode";
		/// <summary>
		/// The key that identifies the plot caliper type for the spectra plot caliper.
		/// </summary>
		public static readonly string KeySpectraPlotPlotCaliperType = "SpectraPlotPlotCaliperType";
		/// <summary>
		/// The key that identifies the plot caliper type for the difference plot caliper.
		/// </summary>
		public static readonly string KeyDifferencePlotCaliperType = "DifferencePlotCaliperType";
		/// <summary>
		/// The key that identifies the plot caliper type for the deconvolution plot caliper.
		/// </summary>
		public static readonly string KeyDeconvolutionPlotCaliperType = "DeconvolutionPlotCaliperType";
		/// <summary>
		/// The key that identifies the last used directory to load an image or save an image
		/// </summary>
		private readonly string KeyLastUsedImageAnnotationFolder = "LastOpenedImageFolder";
		/// <summary>
		/// The key that identifies the type of last chromatogram
		/// </summary>
		public static readonly string KeyChromatogramType = "ChromatogramType";
		/// <summary>
		/// The key that identifies the type of last spectrum.
		/// </summary>
		public static readonly string KeySpectrumType = "SpectrumType";

		/// <summary>
		/// The key for deconvolution spectra normalize value
		/// </summary>
		public static readonly string KeyDeconSpectraNormalize = "DeconSpectraNormalize";
		/// <summary>
		/// They key for deconvolution spectra range collection for normalization
		/// </summary>
		public static readonly string KeyDeconSpectraNormalizeRanges = "DeconSpectraNormalizeRanges";
		/// <summary>
		/// The key for the last used search navigation type
		/// </summary>
		public static readonly string KeyNavigationType = "NavigationType";


		#endregion
		
		#region Overrides : ParmeterSet
		///<summary>
		///Validates the ParameterSet
		///</summary>
		///<returns>True iff the ParameterSet is valid</returns>
		public override bool Validate()
		{
			// Validate holds the lock on this instance, so that computing validity and storing it
			// in IsValid form one step. A concurrent validation cannot write a stale result
			// between the two.
			lock(this)
			{
				// The base class decides validity. This override adds no checks of its own; it
				// only records the outcome.
				bool fValid = base.Validate();
				// The result is cached in IsValid before it is returned, so readers of IsValid see
				// the same answer this call gives.
				base.IsValid = fValid;
				return fValid;
			}
		}

		///<summary>
		///Look up a parameter with the given key
		///</summary>
		///<remarks>
		///Creates the last used image folder parameter on demand if it is missing
		///</remarks>
		///<returns>The parameter paired with the given key and null if none found</returns>
		protected override IParameter VGetParameter(string key)
		{
			// The last used image folder is the one parameter created on demand. A set filled from
			// stored data without the "LastOpenedImageFolder" key still answers a lookup for it,
			// rather than returning null and failing in the LastUsedImageAnnotationFolder
			// accessor. The key is only added when it is absent, so an existing folder value is
			// never reset.
			if (key == KeyLastUsedImageAnnotationFolder && !this.ContainsKey(key))
			{
				this.CreateLastLoadedImageFolder();
			}
			// Every other key is looked up unchanged. A missing key gives whatever the base lookup
			// returns for it.
			return base.VGetParameter(key);
		}
		#endregion
		
		#region Implementation of IPSetPresentationLayer
		
		/// <summary>
		/// The result of MakeClone is cast to the interface. Because MakeClone builds a
		/// PSetPresentationLayer, the cast does not yield null here.
		/// </summary>
		public IPSetPresentationLayer Clone()
		{
			return this.MakeClone() as IPSetPresentationLayer;
		}
		/// <summary>
		/// Equality is decided entirely by the base class comparison.
		/// </summary>
		public bool Equals(IPSetPresentationLayer other)
		{
			return base.Equals(other);
		}

		#endregion	
		#region Implementation of IPSetPresentationLayerSettings
		/// <summary>
		/// Gets or sets the normalization state of the chromatogram presentation setting
		/// </summary>
		public PresentationNormalizationModes ChromNormalize
		{
			// Every accessor below fetches the parameter through the indexer on each call and does
			// not cache it, so replacing a parameter under its key takes effect straight away.
			get
			{
				// If the key holds a parameter of another type, the cast gives null and the next
				// line throws.
				IEnumParameter<PresentationNormalizationModes> enumModes = this[KeyChromNormalize] as IEnumParameter<PresentationNormalizationModes>;
				return enumModes.Value;
			}
			set 
			{
				IEnumParameter<PresentationNormalizationModes> enumModes = this[KeyChromNormalize] as IEnumParameter<PresentationNormalizationModes>;
				enumModes.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the range collection for chromatogram normalization
		/// </summary>
		public RangeCollection ChromNormalizeRanges
		{
			get
			{
				RangeCollectionParameter param = this[KeyChromNormalizeRanges] as RangeCollectionParameter;
				return param.Value;
			}
			// The setter stores the collection passed in as the new value. Passing null is not
			// checked here.
			set
			{
				RangeCollectionParameter param = this[KeyChromNormalizeRanges] as RangeCollectionParameter;
				param.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the anchor setting for the Chromatogram
		/// </summary>
		public bool ChromAnchorMode
		{
			get
			{
				IBoolParameter boolAnchor = this[KeyChromAnchorMode] as IBoolParameter;
				return boolAnchor.Value;
			}
			set
			{
				IBoolParameter boolAnchor = this[KeyChromAnchorMode] as IBoolParameter;
				boolAnchor.Value = value;
			}
		}


		/// <summary>
		/// Gets or sets the state of the spectra normalization setting.
		/// </summary>
		public PresentationNormalizationModes SpectraNormalize
		{
			get
			{
				IEnumParameter<PresentationNormalizationModes> enumModes = this[KeySpectraNormalize] as IEnumParameter<PresentationNormalizationModes>;
				return enumModes.Value;
			}
			set 
			{
				IEnumParameter<PresentationNormalizationModes> enumModes = this[KeySpectraNormalize] as IEnumParameter<PresentationNormalizationModes>;
				enumModes.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the spectra normalize range collection
		/// </summary>
		public RangeCollection SpectraNormalizeRanges
		{
			get
			{
				RangeCollectionParameter param = this[KeySpectraNormalizeRanges] as RangeCollectionParameter;
				return param.Value;
			}
			set
			{
				RangeCollectionParameter param = this[KeySpectraNormalizeRanges] as RangeCollectionParameter;
				param.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the anchor setting for the Spectra view
		/// </summary>
		public bool SpectraAnchorMode
		{
			get
			{
				IBoolParameter boolAnchor = this[KeySpectraAnchorMode] as IBoolParameter;
				return boolAnchor.Value;
			}
			set
			{
				IBoolParameter boolAnchor = this[KeySpectraAnchorMode] as IBoolParameter;
				boolAnchor.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the chromatogram mouse tool setting.
		/// </summary>
        public MouseTool ChromMouseTool
		{
            get
            {
                IEnumParameter<MouseTool> eParam = this[KeyChromMouseTool] as IEnumParameter<MouseTool>;
                return eParam.Value;
            }
            set
            {
                IEnumParameter<MouseTool> eParam = this[KeyChromMouseTool] as IEnumParameter<MouseTool>;
                eParam.Value = value;
            }
		}
		/// <summary>
		/// Gets or sets the state of the spectra mouse tool setting.
		/// </summary>
		public MouseTool SpectraMouseTool
		{
			get
			{
				IEnumParameter<MouseTool> eParam = this[KeySpectraMouseTool] as IEnumParameter<MouseTool>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<MouseTool> eParam = this[KeySpectraMouseTool] as IEnumParameter<MouseTool>;
			    eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the Msms spectra mouse tool setting.
		/// </summary>
		public MouseTool MsMsSpectraMouseTool
		{
			get
			{
				IEnumParameter<MouseTool> eParam = this[KeyMsMsSpectraMouseTool] as IEnumParameter<MouseTool>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<MouseTool> eParam = this[KeyMsMsSpectraMouseTool] as IEnumParameter<MouseTool>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the UV mouse tool setting.
		/// </summary>
		public MouseTool UVMouseTool
		{
			get
			{
				IEnumParameter<MouseTool> eParam = this[KeyUVMouseTool] as IEnumParameter<MouseTool>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<MouseTool> eParam = this[KeyUVMouseTool] as IEnumParameter<MouseTool>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the difference plot mouse tool setting.
		/// </summary>
		public MouseTool DifferenceMouseTool
		{
			get
			{
				IEnumParameter<MouseTool> eParam = this[KeyDifferenceMouseTool] as IEnumParameter<MouseTool>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<MouseTool> eParam = this[KeyDifferenceMouseTool] as IEnumParameter<MouseTool>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the deconvolution plot mouse tool setting.
		/// </summary>
		public MouseTool DeconvolutionMouseTool
		{
			get
			{
				IEnumParameter<MouseTool> eParam = this[KeyDeconvolutionMouseTool] as IEnumParameter<MouseTool>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<MouseTool> eParam = this[KeyDeconvolutionMouseTool] as IEnumParameter<MouseTool>;
				eParam.Value = value;
			}
		}


		/// <summary>
		/// Gets or sets the state of the deconvolution spectra normalization setting.
		/// </summary>
		public PresentationNormalizationModes DeconSpectraNormalize
		{
			get
			{
				IEnumParameter<PresentationNormalizationModes> enumModes = this[KeyDeconSpectraNormalize] as IEnumParameter<PresentationNormalizationModes>;
				return enumModes.Value;
			}
			set
			{
				IEnumParameter<PresentationNormalizationModes> enumModes = this[KeyDeconSpectraNormalize] as IEnumParameter<PresentationNormalizationModes>;
				enumModes.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the deconvolution spectra normalize range collection
		/// </summary>
		public RangeCollection DeconSpectraNormalizeRanges
		{
			get
			{
				RangeCollectionParameter param = this[KeyDeconSpectraNormalizeRanges] as RangeCollectionParameter;
				return param.Value;
			}
			set
			{
				RangeCollectionParameter param = this[KeyDeconSpectraNormalizeRanges] as RangeCollectionParameter;
				param.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the presentation navigation type mode
		/// </summary>
		public NavigationType PresentationNavigationType
		{
			get
			{
				IEnumParameter<NavigationType> eParam = this[KeyNavigationType] as IEnumParameter<NavigationType>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<NavigationType> eParam = this[KeyNavigationType] as IEnumParameter<NavigationType>;
				eParam.Value = value;
			}
		}

		public DataView TreeviewOrganization
		{
			get
			{
				IEnumParameter<DataView> eParam = this[KeyTreeviewOrganization] as IEnumParameter<DataView>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<DataView> eParam = this[KeyTreeviewOrganization] as IEnumParameter<DataView>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the application color mode setting.
		/// </summary>
		public AppColorMode ColorMode
		{
			get
			{
                IEnumParameter<AppColorMode> eParam = this[KeyColorMode] as IEnumParameter<AppColorMode>;
				return eParam.Value;
			}
			set
			{
                IEnumParameter<AppColorMode> eParam = this[KeyColorMode] as IEnumParameter<AppColorMode>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the user layout management setting.
		/// </summary>
		public bool LockLayout
		{
			get
			{
				IBoolParameter eParam = this[KeyLockLayout] as IBoolParameter;
				return eParam.Value;
			}
			set
			{
				IBoolParameter eParam = this[KeyLockLayout] as IBoolParameter;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the application navigation mode setting.
		/// </summary>
		public AppNavigationMode NavigationMode
		{
			get
			{
				IEnumParameter<AppNavigationMode> eParam = this[KeyNavigationMode] as IEnumParameter<AppNavigationMode>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<AppNavigationMode> eParam = this[KeyNavigationMode] as IEnumParameter<AppNavigationMode>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the compound show hidden items mode setting.
		/// </summary>
		public bool CompoundShowHiddenItemsMode
		{
			get
			{
				IBoolParameter eParam = this[KeyCompoundShowHiddenItemsMode] as IBoolParameter;
				return eParam.Value;
			}
			set
			{
				IBoolParameter eParam = this[KeyCompoundShowHiddenItemsMode] as IBoolParameter;
				eParam.Value = value;
			}
		}
		///<summary>
        ///Gets or sets the name that appears by the Method node in a tree.
		///</summary>
		public string MethodNodeName
		{
			get
			{
				IStringParameter dNodeName = this[KeyMethodNodeName] as IStringParameter;
				return dNodeName.Value;
			}
			set 
			{
				IStringParameter dNodeName = this[KeyMethodNodeName] as IStringParameter;
				dNodeName.Value = value;
			}
		}

        ///<summary>
		///Gets or sets the items that appear in the Run menu of the Method node.
		///</summary>
		public IPSetDynamicStrings MethodNodeRunOperations
		{
			// This returns the nested set itself, not a copy, so callers that change it change
			// this set's contents.
			get
			{
                // The result is null if the key holds something that does not implement
                // IPSetDynamicStrings.
                IPSetDynamicStrings udNodeOptions = this[KeyMethodNodeRunOperations] as IPSetDynamicStrings;
				return udNodeOptions;
			}
			set 
			{
                // Assignment replaces the whole nested set under the key rather than copying items
                // into the existing one.
                this.SetParameter(KeyMethodNodeRunOperations, value);
			}
		}


		/// <summary>
		/// Gets or sets the state of the AC client application form docking state of the user layout 
		/// management setting.
		/// </summary>
		public PSetQualWindowLayout QualWindowLayout
		{
			// Like the other layout accessors, this hands out the stored nested set. The setter
			// replaces it by key.
			get
			{
				PSetQualWindowLayout eParam = this[KeyQualWindowLayout] as PSetQualWindowLayout;
				return eParam;
			}
			set
			{
				// Assigning a layout swaps the parameter under KeyQualWindowLayout, so earlier
				// references from the getter then point at the old set.
				this.SetParameter(KeyQualWindowLayout, value);
			}
		}

		/// <summary>
		/// Gets or sets the state of the last used docking state of the AC client application form setting,
		/// since the window docking state could be either MassHunter Easy Access or AC.
		/// </summary>
		public PSetQualWindowLayout LastUsedQualWindowLayout
		{
			get
			{
				PSetQualWindowLayout eParam = this[KeyLastUsedQualWindowLayout] as PSetQualWindowLayout;
				return eParam;
			}
			set
			{
				this.SetParameter(KeyLastUsedQualWindowLayout, value);
			}
		}

		/// <summary>
		/// Gets or sets the state of the MBE Window Layout parameter.
		/// </summary>
		public PSetMBEWindowLayout MBEWindowLayout
		{
			get
			{
				PSetMBEWindowLayout eParam = this[KeyMBEWindowLayout] as PSetMBEWindowLayout;
                return eParam;
			}
			set
			{
				this.SetParameter(KeyMBEWindowLayout, value);
			}
		}

		/// <summary>
		/// Gets or sets the state of the AC client application form size setting.
		/// </summary>
		public System.Drawing.Size ApplicationWindowSize
		{
			get
			{
                // The four window values are stored as long but exposed as int. Each getter casts
                // down, so a stored value outside the int range is truncated by the unchecked
                // conversion.
                ILongParameter hSizeParm = this[KeyApplicationWindowSize_Height] as ILongParameter;
                ILongParameter wSizeParm = this[KeyApplicationWindowSize_Width] as ILongParameter;
                // Size takes width first. With the defaults this gives Size(1200, 700).
                return new System.Drawing.Size((int)wSizeParm.Value, (int)hSizeParm.Value);
			}
			set
			{
                // Height is written before width. The two writes are separate, so a reader in
                // between can see a new height with the old width.
                ILongParameter hLocParm = this[KeyApplicationWindowSize_Height] as ILongParameter;
                hLocParm.Value = value.Height;
                ILongParameter wSizeParm = this[KeyApplicationWindowSize_Width] as ILongParameter;
                wSizeParm.Value = value.Width;
			}
		}

		/// <summary>
		/// Gets or sets the state of the AC client application form location setting.
		/// </summary>
		public System.Drawing.Point ApplicationWindowLocation
		{
			get
			{
                ILongParameter xLocParm = this[KeyApplicationWindowLocation_X] as ILongParameter;
                ILongParameter yLocParm = this[KeyApplicationWindowLocation_Y] as ILongParameter;
                // Point takes X then Y. With the defaults this gives Point(200, 200).
                return new System.Drawing.Point((int)xLocParm.Value, (int)yLocParm.Value);
			}
			set
			{
                ILongParameter xLocParm = this[KeyApplicationWindowLocation_X] as ILongParameter;
                // int widens to long without loss, so setting and then getting returns the same
                // point.
                xLocParm.Value = value.X;
                ILongParameter yLocParm = this[KeyApplicationWindowLocation_Y] as ILongParameter;
                yLocParm.Value = value.Y;
			}
		}

		/// <summary>
		/// Gets or sets the state of the AC client application form state setting.
		/// </summary>
		public System.Windows.Forms.FormWindowState ApplicationWindowState
		{
			get
			{
				IEnumParameter<System.Windows.Forms.FormWindowState> eParam = this[KeyApplicationWindowState] as IEnumParameter<System.Windows.Forms.FormWindowState>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<System.Windows.Forms.FormWindowState> eParam = this[KeyApplicationWindowState] as IEnumParameter<System.Windows.Forms.FormWindowState>;
				eParam.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the file type for last opened image.
		/// </summary>
		public ImageFileType LastOpenedImageType
		{
			get
			{
				IEnumParameter<ImageFileType> eParam = this[KeyLastOpenedImageType] as IEnumParameter<ImageFileType>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<ImageFileType> eParam = this[KeyLastOpenedImageType] as IEnumParameter<ImageFileType>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the spectra plot caliper isotopic mass model setting.
		/// </summary>
		public IsotopicMassAssignment SpectraCaliperMassAssignment
		{
			get
			{
				IEnumParameter<IsotopicMassAssignment> eParam = this[KeySpectraCaliperMassAssignment] as IEnumParameter<IsotopicMassAssignment>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<IsotopicMassAssignment> eParam = this[KeySpectraCaliperMassAssignment] as IEnumParameter<IsotopicMassAssignment>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the difference plot caliper isotopic mass model setting.
		/// </summary>
		public IsotopicMassAssignment DifferenceCaliperMassAssignment
		{
			get
			{
				IEnumParameter<IsotopicMassAssignment> eParam = this[KeyDifferenceCaliperMassAssignment] as IEnumParameter<IsotopicMassAssignment>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<IsotopicMassAssignment> eParam = this[KeyDifferenceCaliperMassAssignment] as IEnumParameter<IsotopicMassAssignment>;
				eParam.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the state of the deconvolution plot caliper isotopic mass model setting.
		/// </summary>
		public IsotopicMassAssignment DeconvolutionCaliperMassAssignment
		{
			get
			{
				IEnumParameter<IsotopicMassAssignment> eParam = this[KeyDeconvolutionCaliperMassAssignment] as IEnumParameter<IsotopicMassAssignment>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<IsotopicMassAssignment> eParam = this[KeyDeconvolutionCaliperMassAssignment] as IEnumParameter<IsotopicMassAssignment>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the mass tolerance value for the spectra plot caliper setting.
		/// </summary>
		public double SpectraCaliperMassTolerancePPMValue
		{
			get
			{
				IDoubleParameter eParam = this[KeySpectraCaliperMassTolerancePPMValue] as IDoubleParameter;
				return eParam.Value;
			}
			set
			{
				IDoubleParameter eParam = this[KeySpectraCaliperMassTolerancePPMValue] as IDoubleParameter;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the mass tolerance value for the spectra plot caliper setting.
		/// </summary>
		public double SpectraCaliperMassToleranceDAValue
		{
			get
			{
				IDoubleParameter eParam = this[KeySpectraCaliperMassToleranceDAValue] as IDoubleParameter;
				return eParam.Value;
			}
			set
			{
				IDoubleParameter eParam = this[KeySpectraCaliperMassToleranceDAValue] as IDoubleParameter;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the mass tolerance value for the difference plot caliper setting.
		/// </summary>
		public double DifferenceCaliperMassTolerancePPMValue
		{
			get
			{
				IDoubleParameter eParam = this[KeyDifferenceCaliperMassTolerancePPMValue] as IDoubleParameter;
				return eParam.Value;
			}
			set
			{
				IDoubleParameter eParam = this[KeyDifferenceCaliperMassTolerancePPMValue] as IDoubleParameter;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the mass tolerance value for the difference plot caliper setting.
		/// </summary>
		public double DifferenceCaliperMassToleranceDAValue
		{
			get
			{
				IDoubleParameter eParam = this[KeyDifferenceCaliperMassToleranceDAValue] as IDoubleParameter;
				return eParam.Value;
			}
			set
			{
				IDoubleParameter eParam = this[KeyDifferenceCaliperMassToleranceDAValue] as IDoubleParameter;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the mass tolerance value for the deconvolution plot caliper setting.
		/// </summary>
		public double DeconvolutionCaliperMassTolerancePPMValue
		{
			get
			{
				IDoubleParameter eParam = this[KeyDeconvolutionCaliperMassTolerancePPMValue] as IDoubleParameter;
				return eParam.Value;
			}
			set
			{
				IDoubleParameter eParam = this[KeyDeconvolutionCaliperMassTolerancePPMValue] as IDoubleParameter;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the mass tolerance value for the deconvolution plot caliper setting.
		/// </summary>
		public double DeconvolutionCaliperMassToleranceDAValue
		{
			get
			{
				IDoubleParameter eParam = this[KeyDeconvolutionCaliperMassToleranceDAValue] as IDoubleParameter;
				return eParam.Value;
			}
			set
			{
				IDoubleParameter eParam = this[KeyDeconvolutionCaliperMassToleranceDAValue] as IDoubleParameter;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the mass window type for the spectra plot caliper setting.
		/// </summary>
		public E_MASSWINDOWTYPE SpectraCaliperMassWindowType
		{
			get
			{
				IEnumParameter<E_MASSWINDOWTYPE> eParam = this[KeySpectraCaliperMassWindowType] as IEnumParameter<E_MASSWINDOWTYPE>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<E_MASSWINDOWTYPE> eParam = this[KeySpectraCaliperMassWindowType] as IEnumParameter<E_MASSWINDOWTYPE>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the mass window type for the difference plot caliper setting.
		/// </summary>
		public E_MASSWINDOWTYPE DifferenceCaliperMassWindowType
		{
			get
			{
				IEnumParameter<E_MASSWINDOWTYPE> eParam = this[KeyDifferenceCaliperMassWindowType] as IEnumParameter<E_MASSWINDOWTYPE>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<E_MASSWINDOWTYPE> eParam = this[KeyDifferenceCaliperMassWindowType] as IEnumParameter<E_MASSWINDOWTYPE>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the mass window type for the deconvolution plot caliper setting.
		/// </summary>
		public E_MASSWINDOWTYPE DeconvolutionCaliperMassWindowType
		{
			get
			{
				IEnumParameter<E_MASSWINDOWTYPE> eParam = this[KeyDeconvolutionCaliperMassWindowType] as IEnumParameter<E_MASSWINDOWTYPE>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<E_MASSWINDOWTYPE> eParam = this[KeyDeconvolutionCaliperMassWindowType] as IEnumParameter<E_MASSWINDOWTYPE>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the plot caliper measure mode for the spectra plot setting.
		/// </summary>
		public CaliperMeasureMode SpectraPlotCaliperMeasureMode
		{
			get
			{
				IEnumParameter<CaliperMeasureMode> eParam = this[KeySpectraPlotCaliperMeasureMode] as IEnumParameter<CaliperMeasureMode>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<CaliperMeasureMode> eParam = this[KeySpectraPlotCaliperMeasureMode] as IEnumParameter<CaliperMeasureMode>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the plot caliper measure mode for the difference plot setting.
		/// </summary>
		public CaliperMeasureMode DifferencePlotCaliperMeasureMode
		{
			get
			{
				IEnumParameter<CaliperMeasureMode> eParam = this[KeyDifferencePlotCaliperMeasureMode] as IEnumParameter<CaliperMeasureMode>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<CaliperMeasureMode> eParam = this[KeyDifferencePlotCaliperMeasureMode] as IEnumParameter<CaliperMeasureMode>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the plot caliper measure mode for the deconvolution plot setting.
		/// </summary>
		public CaliperMeasureMode DeconvolutionPlotCaliperMeasureMode
		{
			get
			{
				IEnumParameter<CaliperMeasureMode> eParam = this[KeyDeconvolutionPlotCaliperMeasureMode] as IEnumParameter<CaliperMeasureMode>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<CaliperMeasureMode> eParam = this[KeyDeconvolutionPlotCaliperMeasureMode] as IEnumParameter<CaliperMeasureMode>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the plot caliper type for the spectra plot setting.
		/// </summary>
		public CaliperType SpectraPlotPlotCaliperType
		{
			get
			{
				IEnumParameter<CaliperType> eParam = this[KeySpectraPlotPlotCaliperType] as IEnumParameter<CaliperType>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<CaliperType> eParam = this[KeySpectraPlotPlotCaliperType] as IEnumParameter<CaliperType>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the plot caliper type for the difference plot setting.
		/// </summary>
		public CaliperType DifferencePlotCaliperType
		{
			get
			{
				IEnumParameter<CaliperType> eParam = this[KeyDifferencePlotCaliperType] as IEnumParameter<CaliperType>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<CaliperType> eParam = this[KeyDifferencePlotCaliperType] as IEnumParameter<CaliperType>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the plot caliper type for the deconvolution plot setting.
		/// </summary>
		public CaliperType DeconvolutionPlotCaliperType
		{
			get
			{
				IEnumParameter<CaliperType> eParam = this[KeyDeconvolutionPlotCaliperType] as IEnumParameter<CaliperType>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<CaliperType> eParam = this[KeyDeconvolutionPlotCaliperType] as IEnumParameter<CaliperType>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the last used directory to open or save image
		/// </summary>
		public string LastUsedImageAnnotationFolder
		{
			// The key behind this property is an instance field, not a static one. VGetParameter
			// compares against that same field to create the entry on demand.
			get
			{
				// This reads through the indexer, which is expected to reach VGetParameter, so a
				// set lacking the folder key still returns a parameter here instead of null.
				StringParameter param = this[KeyLastUsedImageAnnotationFolder] as StringParameter;
				return param.Value;
			}
			set
			{
				StringParameter param = this[KeyLastUsedImageAnnotationFolder] as StringParameter;
				param.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the chromatogram type in presentation settings.
		/// </summary>
		public ChromType ChromatogramType
		{
			get
			{
				IEnumParameter<ChromType> eParam = this[KeyChromatogramType] as IEnumParameter<ChromType>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<ChromType> eParam = this[KeyChromatogramType] as IEnumParameter<ChromType>;
				eParam.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the spectrum type in presentation settings.
		/// </summary>
		public SpecType SpectrumType
		{
			get
			{
				IEnumParameter<SpecType> eParam = this[KeySpectrumType] as IEnumParameter<SpecType>;
				return eParam.Value;
			}
			set
			{
				IEnumParameter<SpecType> eParam = this[KeySpectrumType] as IEnumParameter<SpecType>;
				eParam.Value = value;
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// This creates, registers and reads back a boolean parameter, then sets default, value and
		/// display name together. Default is set before value, so the two start equal.
		/// </summary>
		private void CreateBoolParameter(string paramKey, string displayName, bool defaultValue)
		{
			BoolParameter parameter = new BoolParameter();
			base.SetParameter(paramKey, parameter);
			parameter = this.GetParameter(paramKey) as BoolParameter;
			parameter.DefaultValue = defaultValue;
			parameter.Value = defaultValue;
			parameter.DisplayName = displayName;
		}

		/// <summary>
		/// This helper registers the folder parameter under its key. Calling it again overwrites
		/// any value already there, which is why VGetParameter only calls it when the key is
		/// missing.
		/// </summary>
		private void CreateLastLoadedImageFolder()
		{
			StringParameter param = new StringParameter();
			base.SetParameter(KeyLastUsedImageAnnotationFolder, param);
			param = this.GetParameter(KeyLastUsedImageAnnotationFolder)as StringParameter;
			// Value and default start equal, so a new entry counts as holding its default.
			param.Value = "";
			param.DefaultValue = "";
		}

		#endregion
	}

}
