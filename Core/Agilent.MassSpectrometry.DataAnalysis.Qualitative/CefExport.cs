using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Exports the compounds found in each selected analysis to a compound exchange file (.cef)
    /// through the program's CEF writer (CefImportExport), each with the spectra and
    /// chromatograms among its child items.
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
                // Each compound goes with the spectra and chromatograms among its child items.
                List<ICpdResult> cpdResults = new List<ICpdResult>();
                foreach (IDataItem item in GetCompoundItems(analysis, highlightedOnly))
                {
                    ICpdResult cpdResult = new CpdResult();
                    cpdResult.Compound = (ICompound)item.InnerDataObject;
                    cpdResult.FxDataList = new CoreList<IFXData>();
                    foreach (IDataItem childItem in m_AppState.GetChildDataItems(item.ItemID))
                    {
                        if (childItem.InnerDataObject is IFXData)
                        {
                            cpdResult.FxDataList.Add((IFXData)childItem.InnerDataObject);
                        }
                    }
                    cpdResults.Add(cpdResult);
                }
                new CefImportExport(cpdResults).Export(GetOutputFile(p, analysis, ".cef"));
            }
            NotifyProgress(ProgressStage.End, string.Empty, 100);
        }
    }
}
