using System.IO;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// MzDataExport as one of the exports ExportManager runs: each selected analysis is exported
    /// to mzData with the settings' charge-state, peak filter, TOF peak finder and mzData options,
    /// beside its data file (the default name) or in the specified folder.
    /// </summary>
    public partial class MzDataExport : IExport
    {
        public MzDataExport()
        {
        }

        public MzDataExport(IAppState appState)
        {
        }

        void IExport.Export(IExportSettings p)
        {
            if (p.SelectedAnalysis == null)
            {
                return;
            }
            foreach (IDataItem item in p.SelectedAnalysis)
            {
                IAnalysis analysis = item == null ? null : item.InnerDataObject as IAnalysis;
                if (analysis == null)
                {
                    continue;
                }
                MzDataExportParameter parameters = new MzDataExportParameter();
                parameters.MsChargeStateParameters = p.MsChargeStateAssignment;
                parameters.MsMsChargeStateParameters = p.MsmsChargeStateAssignment;
                parameters.MsPeakFilters = p.MsPeakFilter;
                parameters.MsMsPeakFilters = p.MsmsPeakFilter;
                parameters.TofPeakFindParameters = p.TofPeakFinder;
                parameters.MzDataExportOptions = p.MzDataExportOptions;
                IPSetExportDestination destination = p.ExportDestination;
                parameters.UseDefaultFileName = destination == null || destination.ExportToDataFileLocation
                    || string.IsNullOrEmpty(destination.SpecifiedExportDirectory);
                if (!parameters.UseDefaultFileName)
                {
                    parameters.FileName = Path.Combine(destination.SpecifiedExportDirectory,
                        Path.GetFileNameWithoutExtension(analysis.FilePath.TrimEnd(Path.DirectorySeparatorChar, '\\')));
                }
                ((IMzDataExport)this).ExportToMzData(analysis.DataAccess, parameters);
            }
        }
    }
}
