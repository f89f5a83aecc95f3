/*
 * Exports plots through the report generator. The three choices given to the constructor are
 * copied into the application's plot-export parameter set along with fixed export options, the
 * export runs, and the updated set is stored back with the command's generated actions.
 */
using System.Xml.Serialization;

using Agilent.MassSpectrometry.CommandModel;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdExportPlots")]
    public class CmdExportPlots : QualCommandBase
    {
        private DataAnalysis.ContentToInclude m_contentToInclude;

        private DataAnalysis.ReportContents m_reportContents;
        private DataAnalysis.ReportDestination m_reportDestination;

        public CmdExportPlots(AppManager appManager,
                              DataAnalysis.ContentToInclude contenttoInclude,
                              DataAnalysis.ReportContents reportContent,
                              DataAnalysis.ReportDestination destination)
            : base(appManager)
        {
            m_contentToInclude = contenttoInclude;
            m_reportContents = reportContent;
            m_reportDestination = destination;
        }

        public override object[] GetParameters()
        {
            return new object[] { };
        }

        internal override void DoSpecialized()
        {
            PSetReportCommandPlotExport parmSetForExportCmd =
                m_AppManager.GetParameterSet(QualAppSettingsMethod.ParamKeyASPlotExportCommand) as PSetReportCommandPlotExport;

            // These overwrite whatever the stored parameter set held, so the constructor arguments
            // decide what is exported and where.
            parmSetForExportCmd.ResultsToInclude = m_contentToInclude;
            parmSetForExportCmd.SelectedContents = m_reportContents;
            parmSetForExportCmd.SelectedDestination = m_reportDestination;

            // Output is comma-delimited, existing data is not overwritten, and the default file
            // name is used, whatever the user's saved settings were.
            parmSetForExportCmd.Delimiter = ",";
            parmSetForExportCmd.OverwriteExistingData = false;
            parmSetForExportCmd.UseDefaultFilename = true;

            CallOldReportGenerator(parmSetForExportCmd, null);

            // Saved back after the export, so the stored plot-export settings reflect this run.
            m_AppManager.SetParameterSet(parmSetForExportCmd, GeneratedActions);

        }
    }
}
