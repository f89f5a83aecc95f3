using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Exports the MS/MS spectra of each selected analysis (all, or its highlighted spectra as
    /// the export content says) to a Mascot generic file (.mgf) with the MGF exporter (MGFExport)
    /// and the settings' MS/MS charge-state, peak filter and TOF peak finder parameters.
    /// </summary>
    public class MgfExport : ExportBase
    {
        public MgfExport(IAppState appState)
            : base(appState)
        {
        }

        public override void Export(IExportSettings p)
        {
            foreach (IAnalysis analysis in GetAnalyses(p))
            {
                if (m_CancelIndicator.Cancel)
                {
                    return;
                }
                MGFExport export = new MGFExport();
                export.CancelIndicator = m_CancelIndicator;
                export.AppState = m_AppState;
                export.InputFileName = analysis.FilePath;
                export.PsetChargeStateAssignment = (PSetChargeStateAssignment)p.MsmsChargeStateAssignment;
                export.PsetMSPeakFilter = (PSetMSPeakFilter)p.MsmsPeakFilter;
                export.PsetTofPeakFinder = (PSetTofPeakFinder)p.TofPeakFinder;
                export.PsetExportContent = (PSetExportContent)p.ExportContent;
                // The analysis' data file stays open: the writer form of the export neither opens
                // nor closes it.
                using (StreamWriter writer = new StreamWriter(GetOutputFile(p, analysis, ".mgf")))
                {
                    export.ExportToMGF(writer, analysis.DataAccess);
                }
            }
            NotifyProgress(ProgressStage.End, string.Empty, 100);
        }
    }
}
