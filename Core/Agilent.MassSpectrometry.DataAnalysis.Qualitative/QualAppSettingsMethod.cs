/*
 * Extends CommonAppSettingsMethod with two groups of parameter sets: "QualAppSettings" for
 * display, labelling, library, calculator, export and processing settings, and "QualReportOptions"
 * for report, export-command and print settings. Each group is stored in its own XML file in a
 * per-user directory derived from the executing assembly's name and version, in addition to what
 * the base class reads from and writes to the method path. Reading skips a group file that does
 * not exist, leaving that group at its defaults. Writing attempts the base write and both group
 * files, and sets Persisted only when none of them throws. InitializePSet gives every set a
 * display name and presets a few values according to its usage key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// DAMethod data structure that was created to hold and manage
    /// MethodParameters specific to Qualitative Analysis.
    /// 
    /// </summary>
    public class QualAppSettingsMethod: CommonAppSettingsMethod
    {
        #region Defined Keys

		/// <summary>
		/// Each of these strings is a usage key under which the constructor registers a parameter
		/// set type; several keys share a type, and InitializePSet tells such sets apart by their
		/// key alone.
		/// </summary>
		public static readonly string ParamKeyPlotReportOptions = "PlotWindowReportOptions";
        public static readonly string ParamKeyTableReportOptions = "TableReportOptions";
        public static readonly string ParamKeyASReportCommand = "ASReportCommand";
        public static readonly string ParamKeyReportDAMethod = "ReportDAMethod";
        public static readonly string ParamKeyReportTune = "ReportTune";
        public static readonly string ParamKeyReportAcqMethod = "ReportAcqMethod";
        public static readonly string ParamKeyASWindowPrintReportCommand = "ASWindowPrintReportCommand";
        public static readonly string ParamKeyASPlotReportSettings = "ASPlotReportSettings";
        public static readonly string ParamKeyPrintQualReportOptions = "PrintQualAnalysisReportOptions";
        public static readonly string ParamKeyPrintQualMethodReportOptions = "PrintQualMethodReportOptions";
        public static readonly string ParamKeyPrintQualAcquisitionMethodReportOptions = "PrintQualAcquisitionMethodReportOptions";
        public static readonly string ParamKeyIntermediateReportData = "IntermediateReportData";
        public static readonly string ParamKeyASPlotPrintSettingsForCCV = "ASPlotPrintSettingsForCCV";
        public static readonly string ParamKeyColorByPlots = "ColorByPlots";

        public static readonly string ParamKeyPaneCount = "WindowPaneCount";
        public static readonly string ParamKeyChromatogramAnnotations = "ChromAnnotations";
        public static readonly string ParamKeySpectrumAnnotations = "SpectrumAnnotations";
        /// <summary>
        /// The key text is used exactly as written; changing it changes the key under which the set
        /// is registered and looked up.
        /// </summary>
        public static readonly string ParamKeyChromPeakLabel = "ChromPeakLable";
        public static readonly string ParamKeyMsPeakLabel = "MsPeakLabel";
        public static readonly string ParamKeyMSMSPeakLabel = "MSMSPeakLabel";
        public static readonly string ParamKeyDeconvolutedPeakLabel = "DeconvolutedPeakLabel";
        public static readonly string ParamKeyPlotTitleDefinitions = "PlotTitleDefinitions";
        public static readonly string ParamKeyAddSpectraToLibrary = "AddSpectraToLibrary";
        public static readonly string ParamKeyAddCompoundToLibrary = "AddCompoundToLibrary";
        public static readonly string ParamKeyCpdCorrelation = "CpdCorrelation";
        public static readonly string ParamKeyMessagePreferences = "MessagePreferences";
        public static readonly string ParamKeyTableTextDefinitions = "TableTextDefinitions";
        public static readonly string ParamKeyTableTextURLSettings = "TableTextURLSettings";
        public static readonly string ParamKeyAddSpectraToLibrarySettings = "AddSpectraToLibrarySettings";
        public static readonly string ParamKeyLabelConfiguration = "LabelConfiguration";
        public static readonly string ParamKeyQualFeatureConfiguration = "QualFeatureConfiguration";
        public static readonly string ParamKeyFileLocations = "FileLocations";
        public static readonly string ParamKeyApplicationLayout = "ApplicationLayout";
        public static readonly string ParamKeyLastCalibrationInfo = "LastCalibrationInfo";
        public static readonly string ParamKeyMassCalculatorInfoAndResults = "MassCalculatorInfoAndResults";
        public static readonly string ParamKeyFormulaCalculatorInfoAndResults = "FormulaCalculatorInfoAndResults";
        public static readonly string ParamKeyAddEditManualIdentification = "AddEditManualIdentification";
        public static readonly string ParamKeySendToPCDL = "SendToPCDL";

        public static readonly string ParamKeyMassSubsequenceSearchAS = "MassSubsequenceSearchAS";
        public static readonly string ParamKeyMassSubsequenceSearch_SequenceViewerAS = "MassSubsequenceSearch_SequenceViewerAS";

        public static readonly string ParamKeyCompareDataFiles = "CompareDataFiles";
        public static readonly string  ParamKeyWorkflowConfiguration = "WorkflowConfiguration";

        public static readonly string ParamKeyASTableExportCommand  = "ASTableExportCommand";
        public static readonly string ParamKeyASPlotExportCommand = "ASPlotExportCommand";
        public static readonly string ParamKeyASExportCommand = "ASExportCommand";
        public static readonly string ParamKeyExportSelectionAS = "ExportSelectionAS";
        public static readonly string ParamKeyExportContentAS = "ExportContentAS";
        public static readonly string ParamKeyExportDestinationAS = "ExportDestinationAS";

        public static readonly string ParamKeyTofPeakFinderAS = "TofPeakFinderAS";
        public static readonly string ParamKeyMSChargeStateAssignmentAS  = "MSChargeStateAssignmentAS";
        public static readonly string ParamKeyMSMSChargeStateAssignmentAS = "MSMSChargeStateAssignmentAS";

        public static readonly string ParamKeyMzDataPeakFiltersAS = "MzDataExportPeakFiltersAS";
        public static readonly string ParamKeyMzDataMSMSPeakFiltersAS = "MzDataMSMSPeakFiltersAS";
        public static readonly string ParamKeyMzDataExportOptionsAS = "MzDataExportOptionsAS";
        public static readonly string ParamKeyAsrExportOptionsAS = "AsrExportOptionsAS";

        public static readonly string ParamKeyExportInclusionListAS = "ExportInclusionListAS";

        /// <summary>
        /// Set true only at the end of a WriteSubClassMethod in which nothing threw; the copy
        /// constructor copies it from the original.
        /// </summary>
        private bool m_persisted;

        protected readonly string m_qualGroup = "QualAppSettings";
        /// <summary>
        /// The leading backslash matters because this is appended directly to a directory path that
        /// has no trailing separator.
        /// </summary>
        protected readonly string m_qualGroupFile = "\\QualAppSettings.xml";

        protected readonly string m_reportOptionsGroup = "QualReportOptions";
        /// <summary>
        /// Also appended directly to the settings directory, like m_qualGroupFile.
        /// </summary>
        protected readonly string m_reportOptionsGroupFile = "\\QualReportOptions.xml";
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor for QualAppSettingsMethod
        /// </summary>
        public QualAppSettingsMethod()
            : base()
        {
            // Display name of this settings method rather than a file name.
            MethodName = "Program Settings";
            //Our commonapp settings are under the same directory as its parent
            this.SetMethodDirectoryPath(Application.CommonAppDataPath + m_qualGroupFile);
          
            #region Populate QualAppSettingsMethod

            Dictionary<string, Type> subGroup;

            // First group: general Qual settings, registered below under m_qualGroup.
            subGroup = new Dictionary<string, Type>();
            subGroup.Add(ParamKeyPaneCount, typeof(PSetPaneCount));
            subGroup.Add(ParamKeyChromatogramAnnotations, typeof(PSetChromAnnotation));
            subGroup.Add(ParamKeySpectrumAnnotations, typeof(PSetMSAnnotation));
            subGroup.Add(ParamKeyChromPeakLabel , typeof(PSetChromPeakLabel ));
            subGroup.Add(ParamKeyMSMSPeakLabel, typeof(PSetMSMSPeakLabel));
            subGroup.Add(ParamKeyMsPeakLabel, typeof(PSetMsPeakLabel));
            // Shares PSetMsPeakLabel with MsPeakLabel; InitializePSet clears the secondary label
            // only for this key.
            subGroup.Add(ParamKeyDeconvolutedPeakLabel, typeof(PSetMsPeakLabel));
            subGroup.Add(ParamKeyPlotTitleDefinitions, typeof(PSetPlotTitleDefinitions));
            subGroup.Add(ParamKeyAddSpectraToLibrary, typeof(PSetAddToLibraryUserSpectraLC));
            subGroup.Add(ParamKeyAddCompoundToLibrary, typeof(PSetAddToLibraryCompoundLC));
            subGroup.Add(ParamKeyMessagePreferences, typeof(PSetMessagePreferences));
            subGroup.Add(ParamKeyTableTextDefinitions, typeof(PSetMsMsFragmentLineDefinitions));
            subGroup.Add(ParamKeyTableTextURLSettings, typeof(PSetURLSettings));
            subGroup.Add(ParamKeyLabelConfiguration, typeof(PSetLabelConfiguration));
            subGroup.Add(ParamKeyQualFeatureConfiguration, typeof(PSetQualFeatureConfiguration));
            // Same type as AddSpectraToLibrary, kept as a separate set under its own key.
            subGroup.Add(ParamKeyAddSpectraToLibrarySettings, typeof(PSetAddToLibraryUserSpectraLC));
            subGroup.Add(ParamKeyFileLocations, typeof(PSetFileLocations));
            subGroup.Add(ParamKeyApplicationLayout, typeof(PSetPresentationLayer));
            subGroup.Add(ParamKeyLastCalibrationInfo, typeof(PSetLastCalibrationInfo));
            // Each calculator key pairs a settings type with a results type in one stacked
            // parameter set.
            subGroup.Add(ParamKeyMassCalculatorInfoAndResults, typeof(PsetStackAndResults<PSetMassCalculator, MassCalculatorResults>));
            subGroup.Add(ParamKeyFormulaCalculatorInfoAndResults, typeof(PsetStackAndResults<PSetStandaloneFormulaCalculator, FormulaCalculatorResults>));
            subGroup.Add(ParamKeyAddEditManualIdentification, typeof(PSetManualIDResult));
			subGroup.Add(ParamKeySendToPCDL, typeof(PSetSendToPCDL));

            subGroup.Add(ParamKeyMassSubsequenceSearchAS, typeof(PSetSubSequenceSearch));
            subGroup.Add(ParamKeyMassSubsequenceSearch_SequenceViewerAS, typeof(PSetSubSequenceSearch));
           subGroup.Add(ParamKeyCompareDataFiles, typeof(PSetQualCompareDataFiles));

            subGroup.Add(ParamKeyWorkflowConfiguration, typeof(PSetWorkflowConfiguration));

            subGroup.Add(ParamKeyExportSelectionAS, typeof(PSetExportSelection));
            subGroup.Add(ParamKeyExportContentAS, typeof(PSetExportContent));
            subGroup.Add(ParamKeyExportDestinationAS, typeof(PSetExportDestination));

            subGroup.Add(ParamKeyTofPeakFinderAS, typeof(PSetTofPeakFinder));
            subGroup.Add(ParamKeyMSChargeStateAssignmentAS, typeof(PSetChargeStateAssignment));
            // MS and MS/MS charge state assignment share a type but are kept as two independent
            // sets.
            subGroup.Add(ParamKeyMSMSChargeStateAssignmentAS , typeof(PSetChargeStateAssignment));

            subGroup.Add(ParamKeyExportInclusionListAS, typeof(PSetExportInclusionList));
            subGroup.Add(ParamKeyMzDataPeakFiltersAS, typeof(PSetMSPeakFilter));
            subGroup.Add(ParamKeyMzDataMSMSPeakFiltersAS, typeof(PSetMSPeakFilter));
            subGroup.Add(ParamKeyMzDataExportOptionsAS, typeof(PSetMzDataExportOptions));
            subGroup.Add(ParamKeyAsrExportOptionsAS, typeof(PsetAsrExportOptions));
            subGroup.Add(ParamKeyCpdCorrelation, typeof(PSetCpdCorrelation));

            // The group name is what ReadFromXmlFile and WriteToXmlFile later use to select these
            // sets.
            AddMethodSubGroup(m_qualGroup, subGroup);
            #endregion

            #region Populate Report Options Groups
            // A new dictionary is created rather than clearing the first one, which has already
            // been handed to AddMethodSubGroup.
            subGroup = new Dictionary<string, Type>();
			subGroup.Add(ParamKeyPlotReportOptions, typeof(PSetPlotWindowReportOptions));
            subGroup.Add(ParamKeyTableReportOptions, typeof(PSetWindowReportOptions));
            subGroup.Add(ParamKeyASReportCommand, typeof(PSetReportCommand));
             subGroup.Add(ParamKeyASPlotExportCommand, typeof(PSetReportCommandPlotExport));
              subGroup.Add(ParamKeyASTableExportCommand, typeof(PSetReportCommandTableExport));
              subGroup.Add(ParamKeyASExportCommand, typeof(PSetReportCommandExport));
            subGroup.Add(ParamKeyReportDAMethod ,typeof(PSetReportCommandDAMethod));
            subGroup.Add(ParamKeyReportTune, typeof(PSetReportCommandTune));
            subGroup.Add(ParamKeyReportAcqMethod, typeof(PSetReportCommandAcqMethod));
            subGroup.Add(ParamKeyASWindowPrintReportCommand, typeof(PSetReportCommandWindowPrint));
            subGroup.Add(ParamKeyASPlotReportSettings, typeof(PSetPlotReportSettings));

            // These three print keys share PSetPrintQualReportOptions; InitializePSet gives each
            // one a different ReportType.
            subGroup.Add(ParamKeyPrintQualReportOptions , typeof(PSetPrintQualReportOptions ));
            subGroup.Add(ParamKeyPrintQualMethodReportOptions , typeof(PSetPrintQualReportOptions ));
            subGroup.Add(ParamKeyPrintQualAcquisitionMethodReportOptions , typeof(PSetPrintQualReportOptions ));
            subGroup.Add(ParamKeyIntermediateReportData, typeof(PSetIntermediateReportData));
            // Uses the same type as ASPlotReportSettings under a separate key.
            subGroup.Add(ParamKeyASPlotPrintSettingsForCCV, typeof(PSetPlotReportSettings));
            subGroup.Add(ParamKeyColorByPlots, typeof(PSetColorByPlotsCollection));

            AddMethodSubGroup(m_reportOptionsGroup, subGroup);
             
            #endregion
        }

        /// <summary>
        /// Copy constructor of specified Qual app settings
        /// </summary>
        public QualAppSettingsMethod(QualAppSettingsMethod originalMethod)
            : base(originalMethod)
        {
            // Unlike the base state, the persisted flag is taken from the original through its
            // Persisted property.
            this.m_persisted = originalMethod.Persisted;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a instance of a QualAppSettingsMethod
        /// </summary>
        public override DAMethod CreateSubClassMethod()
        {
            return new QualAppSettingsMethod();
        }

        /// <summary>
        /// Read/write the subclass components of the method.
        /// The base class handles the common methods components.
        /// </summary>
        public override void ReadSubClassMethod(string methodDirPath)
        {
            // The base components come from methodDirPath, while both group files below come from
            // the per-user settings directory, whatever path was passed in.
            base.ReadSubClassMethod(methodDirPath);
            string appSettingsDir = GetAppSettingsDirectory();
            string settingsFile = appSettingsDir + m_qualGroupFile;
            // A missing file is skipped silently, so that group keeps the values set during
            // construction and InitializePSet.
            if (System.IO.File.Exists(settingsFile))
            {
                this.ReadFromXmlFile(settingsFile, true, m_qualGroup);
            }
            string reportSettingsFile = appSettingsDir + m_reportOptionsGroupFile;
            if (System.IO.File.Exists(reportSettingsFile))
            {
                // The report group is read with false and the Qual group with true, matching the
                // flags used when they are written.
                this.ReadFromXmlFile(reportSettingsFile, false, m_reportOptionsGroup);
            }
        }

        /// <summary>
        /// Protected and virtual, so an override changes where both group files are read and
        /// written; the default combines the executing assembly's name and version into a per-user
        /// subdirectory.
        /// </summary>
        protected virtual string GetAppSettingsDirectory()
        {
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            string assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return CoreUtilities.GetUserSettingsSubDirForAssembly(assemblyName, assemblyVersion);
        }
        public override void WriteSubClassMethod(string methodDirPath)
        {
            
            // Holds the most recent failure so that later writes are still attempted before it is
            // rethrown.
            Exception ex = null;
            string appSettingsDir = GetAppSettingsDirectory();
            try
            {
                // A base failure is caught so that the group files are still written.
                base.WriteSubClassMethod(methodDirPath);
            }
            catch (Exception exc)
            {
                ex = exc;
            }
            // Always try to write to the Qual group file
            try
            {
                string qualFile = appSettingsDir + m_qualGroupFile;
                // For example, a settings directory D gives the file D + "\QualAppSettings.xml".
                this.WriteToXmlFile(qualFile, true, m_qualGroup);
            }
            catch (Exception exc)
            {
                ex = exc;
            }
            // This write is not guarded: if it throws, that exception propagates at once and any
            // earlier caught exception is not rethrown.
            this.WriteToXmlFile(appSettingsDir + m_reportOptionsGroupFile, false, m_reportOptionsGroup);
            // When both earlier writes failed, only the Qual-file exception is rethrown, because
            // it replaced the base one in ex.
            if (null != ex) throw ex;
            // Reached only when every write succeeded.
            m_persisted = true;
        }

        public override bool Persisted
        {
            get { return m_persisted; }
        }

        protected override void InitializePSet(IParameterSet psetToInitialize)
        {
            base.InitializePSet(psetToInitialize);
            // The display name comes from a resource looked up by the usage key; a null or empty
            // result falls back to the UsageKey_0 format string filled with the key itself.
            String locResKey = BaseUtilities.GetResourceString(psetToInitialize.UsageKey, true);
            if (null == locResKey || locResKey.Length == 0)
            {
                psetToInitialize.DisplayName = String.Format(Agilent.MassSpectrometry.DataAnalysis.Qualitative.Resources.UsageKey_0, psetToInitialize.UsageKey);
            }
            else
            {
                psetToInitialize.DisplayName = locResKey;
            }
            
			// The three print sets share one type, so the usage key decides the ReportType. The as
			// casts depend on the types registered in the constructor; a set of another type would
			// give null and the assignment would throw.
			if (psetToInitialize.UsageKey == ParamKeyPrintQualMethodReportOptions)
            {
                IPSetPrintQualReportOptions menuOptions = psetToInitialize as IPSetPrintQualReportOptions;
                menuOptions.ReportType = ReportStyleType.ChromatographicMethodReport;
            }
			else if (psetToInitialize.UsageKey == ParamKeyPrintQualAcquisitionMethodReportOptions)
            {
                IPSetPrintQualReportOptions menuOptions = psetToInitialize as IPSetPrintQualReportOptions;
                menuOptions.ReportType = ReportStyleType.AcquisitionMethodReport;
            }
			else if (psetToInitialize.UsageKey == ParamKeyPrintQualReportOptions)
            {
                IPSetPrintQualReportOptions menuOptions = psetToInitialize as IPSetPrintQualReportOptions;
                menuOptions.ReportType = ReportStyleType.AnalysisReport;
            }
            else if (psetToInitialize.UsageKey == ParamKeyDeconvolutedPeakLabel)
            {
                //don't clear the primary because it is independently specifiable.
                PSetMsPeakLabel deconvolutedPeakLabel = psetToInitialize as PSetMsPeakLabel;
                // Only the secondary label is cleared. MsPeakLabel has the same type but a
                // different key, so it keeps its secondary label.
                deconvolutedPeakLabel.SecondaryPeakLabel = ResultAttribute.None;
            }
        }
        public override object Clone()
        {
            // Clones go through the copy constructor, which keeps the persisted flag.
            return (new QualAppSettingsMethod(this));
        }
       
        #endregion
    }
}
