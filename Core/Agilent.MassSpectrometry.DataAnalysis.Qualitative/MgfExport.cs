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
                using (StreamWriter writer = new StreamWriter(GetOutputFile(p, analysis, ".mgf")))
                {
                    Export(p, analysis, null, writer);
                }
            }
            NotifyProgress(ProgressStage.End, string.Empty, 100);
        }

        /// <summary>
        /// Writes to the writer the spectra Export writes for the analysis, or the spectra given
        /// (a plot window's, of that analysis) with the same settings.
        /// </summary>
        public void Export(IExportSettings p, IAnalysis analysis, IMassSpectrum[] spectra, StreamWriter writer)
        {
            MGFExport export = new MGFExport();
            export.CancelIndicator = m_CancelIndicator;
            export.AppState = m_AppState;
            export.InputFileName = analysis.FilePath;
            export.PsetChargeStateAssignment = (PSetChargeStateAssignment)p.MsmsChargeStateAssignment;
            export.PsetMSPeakFilter = (PSetMSPeakFilter)p.MsmsPeakFilter;
            export.PsetTofPeakFinder = (PSetTofPeakFinder)p.TofPeakFinder;
            export.PsetExportContent = (PSetExportContent)p.ExportContent;
            if (spectra != null)
            {
                export.ExportToMGF(writer, spectra);
                return;
            }
            // The analysis' data file stays open: the writer form of the export neither opens
            // nor closes it.
            export.ExportToMGF(writer, analysis.DataAccess);
        }
    }
}
