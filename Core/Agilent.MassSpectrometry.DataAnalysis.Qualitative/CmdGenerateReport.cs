using System;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.ReportGenerator;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
  /// <summary>
  ///  Generate analysis or compound report
  /// </summary>
  [CommandClass("CmdGenerateReport")]
  public class CmdGenerateReport : QualCommandBase {
    private int[] m_analysisIds;
    private ReportStyleType m_reportType;

    public CmdGenerateReport(AppManager appManager, ReportStyleType reportType,
                             int[] analysisIds)
      : base(appManager) {
      m_reportType = reportType;
      m_analysisIds = analysisIds;
      // Generating a report does not change the analysis, so there is nothing to undo.
      m_enableUndo = false;
    }

    public override object[] GetParameters() {
      return new object[] {m_reportType, m_analysisIds};
    }

    internal override void DoSpecialized() {
      object data;

      IUserMessage reasonIfNotAllowed;
      // Re-run the availability check at execution time, since state may have changed since the
      // command was created.
      if (!IsCommandAllowed(m_AppManager, m_reportType, out reasonIfNotAllowed,
                            out data)) {
        throw new MSDAApplicationException(reasonIfNotAllowed);
      }

      switch (m_reportType) {
        case ReportStyleType.AcqMethodAnalysis:
          GenerateAnalysisReport(m_analysisIds);
          break;

        case ReportStyleType.AcqMethodCompound:
          GenerateCompoundReport(m_analysisIds);
          break;

        case ReportStyleType.DAMethod:
          GenerateQualMethodReport();
          break;

        case ReportStyleType.LCMSAcquisitionMethod:
          GenerateAcquisitionMethodReport(m_analysisIds);
          break;

        case ReportStyleType.QualTune:
          PSetReportCommandTune reportCmdforQualTune = new PSetReportCommandTune();
          reportCmdforQualTune.SelectedContents = ReportContents.QualTune;
          CallOldReportGenerator(reportCmdforQualTune, m_analysisIds);
          break;

        case ReportStyleType.GraphicalReport:
          throw new Exception("Use CmdPlotWindowReport");

        // Screened-compound reports pass the check but produce nothing from this command.
        case ReportStyleType.TargetCompoundScreenedReport:
          return;

        default:
          throw new Exception("Not implemented yet.");
      }
    }

    // Use static method to check if a command is allowed on the current
    // application state.
    //
    // This is intended to be a lightweight check, i.e. it is not
    // the same as calling the command logic to somehow test it. Instead it
    // should rely on the availability or required external dependencies:
    // i.e. data must exist, a dialog to be opened, transition to other
    // states, etc. If there is no special need to check, method can return
    // true without parameters set.
    public static bool IsCommandAllowed(AppManager appState, ReportStyleType reportType,
                                        out IUserMessage reasonIfNotAllowed, out object data) {
      data = null;
      reasonIfNotAllowed = null;

      switch (reportType) {
        case ReportStyleType.DAMethod:
          return true;

        case ReportStyleType.QualTune:
        case ReportStyleType.AcqMethodAnalysis:
        case ReportStyleType.AcqMethodCompound:
        case ReportStyleType.LCMSAcquisitionMethod:
        case ReportStyleType.TargetCompoundScreenedReport:

          // Every report except the method report needs at least one open data file.
          if (appState.DataFilesTable.Count > 0) {
            data = null;
            reasonIfNotAllowed = null;
            return true;
          }
          else {
            data = null;
            reasonIfNotAllowed = new QualUserMessage(QualMessage.AnalysisNotOpened);
            return false;
          }

        default:
          throw new NotImplementedException(reportType.ToString());
      }
    }
  }
}
