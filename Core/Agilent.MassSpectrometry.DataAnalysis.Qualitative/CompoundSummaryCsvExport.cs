/*
 * Writes one UTF-8 CSV file without a byte-order mark per selected analysis: a fixed header, then
 * one row per compound found in it. Export checks the cancel flag before each file and reports
 * finished progress once the loop completes; Quote escapes text fields.
 */
using System.IO;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Exports the compounds found in each selected analysis to a comma-separated file (.csv):
    /// one line per compound with its label, times, mass, peak measures, charge states and
    /// formula.
    /// </summary>
    public class CompoundSummaryCsvExport : ExportBase
    {
        public CompoundSummaryCsvExport(IAppState appState)
            : base(appState)
        {
        }

        public override void Export(IExportSettings p)
        {
            // Without export content settings, every compound is exported.
            bool highlightedOnly = p.ExportContent != null && p.ExportContent.ExportOnlyHighlighted;
            foreach (IAnalysis analysis in GetAnalyses(p))
            {
                // Cancelling returns at once, skipping the end-of-progress notice.
                if (m_CancelIndicator.Cancel)
                {
                    return;
                }
                // Overwrites the path GetOutputFile returns; that path gets a number when
                // overwriting is off and the file exists.
                using (StreamWriter writer = new StreamWriter(GetOutputFile(p, analysis, ".csv"), false, new UTF8Encoding(false)))
                {
                    writer.WriteLine("Cpd,Label,RT,Start,End,Width,Mass,Base Peak,Height,Area,Volume,Abundance,Polarity,Min Z,Max Z,Ions,Formula,File");
                    foreach (ICompound c in GetCompounds(analysis, highlightedOnly))
                    {
                        // Text writes doubles in the invariant culture, so a decimal comma never
                        // splits a field.
                        writer.WriteLine(string.Join(",", new string[]
                        {
                            c.CompoundNumber.ToString(), Quote(c.Label), Text(c.RetentionTime), Text(c.StartTime), Text(c.EndTime),
                            Text(c.Width), Text(c.Mass), Text(c.BasePeakMz), Text(c.Height), Text(c.Area), Text(c.Volume),
                            Text(c.Abundance), c.IonPolarity == IonPolarity.Negative ? "-" : "+", c.MinZ.ToString(), c.MaxZ.ToString(),
                            c.IonCount.ToString(), Quote(c.SummaryMolecularFormula), Quote(analysis.Name)
                        }));
                    }
                }
            }
            NotifyProgress(ProgressStage.End, string.Empty, 100);
        }

        /// <summary>A text value, quoted when it holds a comma or a quote.</summary>
        internal static string Quote(string value)
        {
            value = value ?? string.Empty;
            // For example, say "hi", yes becomes "say ""hi"", yes"; null is written as an empty
            // field.
            return value.IndexOfAny(new char[] { ',', '"' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
