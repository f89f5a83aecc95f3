using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Exports the compounds found in each selected analysis to a compound exchange file (.cef)
    /// through the program's CEF writer (CefImportExport).
    /// </summary>
    public class CefExport : ExportBase
    {
        public CefExport(IAppState appState)
            : base(appState)
        {
        }

        public override void Export(IExportSettings p)
        {
            bool highlightedOnly = p.ExportContent != null && p.ExportContent.ExportOnlyHighlighted;
            foreach (IAnalysis analysis in GetAnalyses(p))
            {
                if (m_CancelIndicator.Cancel)
                {
                    return;
                }
                IList<ICompound> compounds = GetCompounds(analysis, highlightedOnly);
                new CefImportExport(compounds).Export(GetOutputFile(p, analysis, ".cef"));
            }
            NotifyProgress(ProgressStage.End, string.Empty, 100);
        }
    }
}
