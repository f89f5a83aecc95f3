using System.IO;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Exports the analysis results of each selected analysis to an analysis source report
    /// (.asr): the data file, then one line per compound with its retention time and the time
    /// window (retention time plus or minus half the ASR options' peak window) it was found in,
    /// its mass and peak measures.
    /// </summary>
    public class AsrExport : ExportBase
    {
        public AsrExport(IAppState appState)
            : base(appState)
        {
        }

        public override void Export(IExportSettings p)
        {
            double window = p.AsrExportOptions == null ? 0 : p.AsrExportOptions.PeakWindow;
            bool highlightedOnly = p.ExportContent != null && p.ExportContent.ExportOnlyHighlighted;
            foreach (IAnalysis analysis in GetAnalyses(p))
            {
                if (m_CancelIndicator.Cancel)
                {
                    return;
                }
                using (StreamWriter writer = new StreamWriter(GetOutputFile(p, analysis, ".asr"), false, new UTF8Encoding(false)))
                {
                    writer.WriteLine("Data file," + CompoundSummaryCsvExport.Quote(analysis.FilePath));
                    writer.WriteLine("Peak window (min)," + Text(window));
                    writer.WriteLine("Cpd,RT,Window start,Window end,Mass,Base Peak,Height,Area");
                    foreach (ICompound c in GetCompounds(analysis, highlightedOnly))
                    {
                        writer.WriteLine(string.Join(",", new string[]
                        {
                            c.CompoundNumber.ToString(), Text(c.RetentionTime), Text(c.RetentionTime - window / 2),
                            Text(c.RetentionTime + window / 2), Text(c.Mass), Text(c.BasePeakMz), Text(c.Height), Text(c.Area)
                        }));
                    }
                }
            }
            NotifyProgress(ProgressStage.End, string.Empty, 100);
        }
    }
}
