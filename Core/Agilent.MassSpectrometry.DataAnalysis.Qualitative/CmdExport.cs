/*
 * Exports the selected analyses through ExportManager. DoSpecialized first repeats the
 * IsCommandAllowed check. It then builds an IExportSettings from one of two parameter sources: the
 * application-settings sets when interactive, or the data-analysis method sets for worklist
 * automation. The export selection is narrowed to the single format that m_exportOperation
 * implies, and the settings, together with every selected analysis, go to ExportManager.Export.
 * One progress tracker spans the run and reports its end from a finally block, so early returns
 * and exceptions still close it. Unless the operation is ExportCef, at least one selected analysis
 * must wrap something other than a CefAnalysis, or the run stops with a user message.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

using Agilent.MassSpectrometry.DataAnalysis.CoreDataAccess;
using Agilent.MassSpectrometry.DataAnalysis.CoreTypes;
using QualAppLogic;
using Agilent.MassSpectrometry.DataAnalysis.BioConfirm;
using Agilent.MassSpectrometry.DataAnalysis.BaseCommon;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdExport")]
    public class CmdExport : QualCommandBase
    {
        #region Fields

        /// <summary>
        /// data item ids selected for acquesition data export.
        /// </summary>
        private int[] m_analysisIds = null;

        /// <summary>
        /// flag to tell if dialog shows up.
        /// </summary>
        private bool m_runInteractive = true;

        /// <summary>
        /// Decides which single format GetExportSelection keeps, and whether a selection made up
        /// only of CEF analyses may still be exported.
        /// </summary>
        private AppOperations m_exportOperation;

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="analysisIds">analysis item ids on which to operate.</param>
        /// <param name="runInteractive">flag to show dialog or not.</param>
        public CmdExport(AppManager appManager, int[] analysisIds,
            bool runInteractive, AppOperations exportOperation)
            : base(appManager)
        {
            // The three values are stored exactly as passed and nothing is validated here; whether
            // the ids resolve to any analysis is only judged when DoSpecialized calls
            // IsCommandAllowed.
            m_analysisIds = analysisIds;
            m_runInteractive = runInteractive;
            m_exportOperation = exportOperation;
        }

        #endregion

        #region CommandBase methods
        public override object[] GetParameters()
        {
            // Returns the constructor arguments that follow appManager, in the same order the
            // constructor takes them.
            return new object[] { m_analysisIds, m_runInteractive, m_exportOperation };
        }

        #endregion

        #region CommandBase virtual methods

        /// <summary>
        /// If command can be operated.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="selectedAnalysisId"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(AppManager appManager,
            int[] selectedAnalysisId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Both outputs start null. data stays null on every path, and reasonIfNotAllowed is
            // filled only when the command is refused.
            reasonIfNotAllowed = null;
            data = null;

            // The check only asks whether the ids resolve to at least one analysis; it does not
            // look at formats, CEF content or export settings.
            List<Analysis> analysisList = GetAnalysisListToOperateStatic(appManager, selectedAnalysisId);

            if (analysisList.Count == 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoAnalysisOpen);
                return false;
            }

            return true;
        }
        
        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object datax;
            // The same check is run again at execution time, and a refusal becomes an
            // MSDAApplicationException carrying its message before any progress is reported.
            if (!IsCommandAllowed(m_AppManager, m_analysisIds, out reasonIfNotAllowed, out datax))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // Progress is bounded to 0..100. Start is reported before the try, so the End sent
            // from the finally block always pairs with it.
            LimitProgressTracker progress = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Normal, 0, 100);
            progress.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

            try
            {
                IExportSettings settings = null;
                // Non-interactive runs read the QualDAMethod parameter keys; interactive runs read
                // the QualAppSettingsMethod keys with the AS suffix. Both paths fill the same
                // eleven settings fields.
                if (!m_runInteractive)
                {
                    settings = CreateExportSettingsForWkListAutomation();
                }
                else
                {
                    settings = CreateExportSettingsForInteractive();
                }

                DataItem[] diAnalysis = GetAnalysisDataItemsToOperate(m_analysisIds);

                List<DataItem> nonCefAnalysis = GetNonCefAnalysis(diAnalysis);
                // Example: two selected analyses that both wrap a CefAnalysis give an empty
                // nonCefAnalysis list. With ExportCSV the run adds No_validfile_for_export and
                // returns without exporting, while with ExportCef it carries on. The return still
                // passes through finally, so End is reported.
                if (m_exportOperation != AppOperations.ExportCef && nonCefAnalysis.Count == 0)
                {
                    IUserMessage msg = new QualUserMessage(QualMessage.No_validfile_for_export);
                    GeneratedActions.AddUserMessage(msg);
                    return;
                }

                // The full selection, CEF analyses included, is handed to the export; the filtered
                // list only serves the check above.
                settings.SelectedAnalysis = diAnalysis;

                ExportManager exportManager = new ExportManager(m_AppManager);

                // ExportManager is used through IInterruptAlgorithm so the command's cancel
                // indicator reaches the export. An AlgorithmProgressTracker is built on it with
                // the outer tracker's start and end percentages.
                IInterruptAlgorithm interruptibleAlgorithm = exportManager;
                if (interruptibleAlgorithm != null)
                {
                    interruptibleAlgorithm.CancelIndicator = CancelCommandIndicator;
                    AlgorithmProgressTracker progressTracker = new AlgorithmProgressTracker(m_AppManager, interruptibleAlgorithm,
                        progress.GetStartPercentWithinLimits(), progress.GetEndPercentWithinLimits());
                }
                // Any exception from the export leaves the method only after the finally block has
                // reported End.
                exportManager.Export(settings);
            }
            finally
            {
                progress.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }

        /// <summary>
        /// Keeps every item whose InnerDataObject is not a CefAnalysis, including items whose inner
        /// object is null, because as yields null in both cases. Input order is kept, and null or
        /// empty input returns an empty list, never null.
        /// </summary>
        private List<DataItem> GetNonCefAnalysis(DataItem[] diAnalysis)
        {
            List<DataItem> nonCefAnalysis = new List<DataItem>();
            if (diAnalysis == null || diAnalysis.Length == 0)
            {
                return nonCefAnalysis;
            }

            for (int i = 0; i < diAnalysis.Length; i++)
            {
                CefAnalysis layer = diAnalysis[i].InnerDataObject as CefAnalysis;
                if (layer == null)
                    nonCefAnalysis.Add(diAnalysis[i]);
            }

            return nonCefAnalysis;
        }

        /// <summary>
        /// Builds settings from the data-analysis method parameter sets. Each lookup uses as, so a
        /// null entry or an entry of another type leaves that settings field null. The exception is
        /// ExportSelection, which goes through GetExportSelection and is cloned there.
        /// </summary>
        private IExportSettings CreateExportSettingsForWkListAutomation()
        {
            IExportSettings settings = new ExportSettings();
            IPSetExportSelection exportSelection = GetExportSelection(m_AppManager[QualDAMethod.ParamKeyExportSelection] as IPSetExportSelection);
            IPSetExportContent exportContent = m_AppManager[QualDAMethod.ParamKeyExportContent] as IPSetExportContent;
            IPSetExportDestination exportDestination = m_AppManager[QualDAMethod.ParamKeyExportDestination] as IPSetExportDestination;
            IPSetTofPeakFinder tofPeakFinder = m_AppManager[QualDAMethod.ParamKeyMzDataTofPeakFinder] as IPSetTofPeakFinder;
            IPSetChargeStateAssignment MsChargeStateAssignment = m_AppManager[QualDAMethod.ParamKeyMzDataChargeStateAssignment] as IPSetChargeStateAssignment;
            IPSetChargeStateAssignment MsmsChargeStateAssignment = m_AppManager[QualDAMethod.ParamKeyMzDataMSMSChargeStateAssignment] as IPSetChargeStateAssignment;
            IPSetPeakFilter MsPeakFilter = m_AppManager[QualDAMethod.ParamKeyMzDataPeakFilters] as IPSetPeakFilter;
            IPSetPeakFilter MsmsPeakFilter = m_AppManager[QualDAMethod.ParamKeyMzDataMSMSPeakFilters] as IPSetPeakFilter;
            IPSetMzDataExportOptions mzDataExportOtions = m_AppManager[QualDAMethod.ParamKeyMzDataExportOptions] as IPSetMzDataExportOptions;
            IPSetAsrExportOptions asrExportOptions = m_AppManager[QualDAMethod.ParamKeyAsrExportOptions] as IPSetAsrExportOptions;
            IPSetExportInclusionList exportInclusionListOptions = m_AppManager[QualDAMethod.ParamKeyExportInclusionList] as IPSetExportInclusionList;

            settings.ExportSelection = exportSelection;
            settings.ExportContent = exportContent;
            settings.ExportDestination = exportDestination;
            settings.TofPeakFinder = tofPeakFinder;
            settings.MsChargeStateAssignment = MsChargeStateAssignment;
            settings.MsmsChargeStateAssignment = MsmsChargeStateAssignment;
            settings.MsPeakFilter = MsPeakFilter;
            settings.MsmsPeakFilter = MsmsPeakFilter;
            settings.MzDataExportOptions = mzDataExportOtions;
            settings.AsrExportOptions = asrExportOptions;
            settings.ExportInclusionListOptions = exportInclusionListOptions;
            return settings;
        }

        /// <summary>
        /// Same field-by-field build as CreateExportSettingsForWkListAutomation, but every value
        /// comes from the application-settings key with the AS suffix; the eleven assignments
        /// mirror the other method one to one.
        /// </summary>
        private IExportSettings CreateExportSettingsForInteractive()
        {
            IExportSettings settings = new ExportSettings();
            IPSetExportSelection exportSelection = GetExportSelection(m_AppManager[QualAppSettingsMethod.ParamKeyExportSelectionAS] as IPSetExportSelection);
            IPSetExportContent exportContent = m_AppManager[QualAppSettingsMethod.ParamKeyExportContentAS] as IPSetExportContent;
            IPSetExportDestination exportDestination = m_AppManager[QualAppSettingsMethod.ParamKeyExportDestinationAS] as IPSetExportDestination;
            IPSetTofPeakFinder tofPeakFinder = m_AppManager[QualAppSettingsMethod.ParamKeyTofPeakFinderAS] as IPSetTofPeakFinder;
            IPSetChargeStateAssignment MsChargeStateAssignment = m_AppManager[QualAppSettingsMethod.ParamKeyMSChargeStateAssignmentAS] as IPSetChargeStateAssignment;
            IPSetChargeStateAssignment MsmsChargeStateAssignment = m_AppManager[QualAppSettingsMethod.ParamKeyMSMSChargeStateAssignmentAS] as IPSetChargeStateAssignment;
            IPSetPeakFilter MsPeakFilter = m_AppManager[QualAppSettingsMethod.ParamKeyMzDataPeakFiltersAS] as IPSetPeakFilter;
            IPSetPeakFilter MsmsPeakFilter = m_AppManager[QualAppSettingsMethod.ParamKeyMzDataMSMSPeakFiltersAS] as IPSetPeakFilter;
            IPSetMzDataExportOptions mzDataExportOtions = m_AppManager[QualAppSettingsMethod.ParamKeyMzDataExportOptionsAS] as IPSetMzDataExportOptions;
            IPSetAsrExportOptions asrExportOptions = m_AppManager[QualAppSettingsMethod.ParamKeyAsrExportOptionsAS] as IPSetAsrExportOptions;
            IPSetExportInclusionList exportInclusionListOptions = m_AppManager[QualAppSettingsMethod.ParamKeyExportInclusionListAS] as IPSetExportInclusionList;

            settings.ExportSelection = exportSelection;
            settings.ExportContent = exportContent;
            settings.ExportDestination = exportDestination;
            settings.TofPeakFinder = tofPeakFinder;
            settings.MsChargeStateAssignment = MsChargeStateAssignment;
            settings.MsmsChargeStateAssignment = MsmsChargeStateAssignment;
            settings.MsPeakFilter = MsPeakFilter;
            settings.MsmsPeakFilter = MsmsPeakFilter;
            settings.MzDataExportOptions = mzDataExportOtions;
            settings.AsrExportOptions = asrExportOptions;
            settings.ExportInclusionListOptions = exportInclusionListOptions;
            return settings;
        }

        /// <summary>
        /// pset must not be null, since Clone is called on it directly. All changes are made to the
        /// clone, not to pset. For the nine export operations listed, every flag is cleared and only
        /// the matching format is set. Any other operation keeps the stored flags as they are.
        /// </summary>
        private IPSetExportSelection GetExportSelection(IPSetExportSelection pset)
        {
            IPSetExportSelection exportSelection = (IPSetExportSelection)pset.Clone();

            // Example: a stored selection with Excel and TXT set and operation ExportCef yields a
            // clone with only CEF set. With an operation outside this switch, both Excel and TXT
            // stay set.
            switch (m_exportOperation)
            {
                case AppOperations.ExportMzData:
                    exportSelection.ClearAllFlags();
                    exportSelection.SetExportFlag(ExportFormat.MzData, true);
                    break;
                case AppOperations.ExportCef:
                    exportSelection.ClearAllFlags();
                    exportSelection.SetExportFlag(ExportFormat.CEF, true);
                    break;
                case AppOperations.ExportReportTxt:
                    exportSelection.ClearAllFlags();
                    exportSelection.SetExportFlag(ExportFormat.TXT, true);
                    break;
                case AppOperations.ExportBmReport:
                    exportSelection.ClearAllFlags();
                    exportSelection.SetExportFlag(ExportFormat.BmReportXML, true);
                    break;
                case AppOperations.ExportExcel:
                    exportSelection.ClearAllFlags();
                    exportSelection.SetExportFlag(ExportFormat.Excel, true);
                    break;
                case AppOperations.ExportCSV:
                    exportSelection.ClearAllFlags();
                    exportSelection.SetExportFlag(ExportFormat.CSV, true);
                    break;
                case AppOperations.ExportMGF:
                    exportSelection.ClearAllFlags();
                    exportSelection.SetExportFlag(ExportFormat.Mgf, true);
                    break;
                case AppOperations.ExportASR:
                    exportSelection.ClearAllFlags();
                    exportSelection.SetExportFlag(ExportFormat.Asr, true);
                    break;
                case AppOperations.ExportInclusionList:
                    exportSelection.ClearAllFlags();
                    exportSelection.SetExportFlag(ExportFormat.ExportInclusionList, true);
                    break;
            }
            return exportSelection;
        }
        #endregion
    }
}
