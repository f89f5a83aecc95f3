using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// What an mzData export needs: the output file (or the default one beside the data file),
    /// the MS and MS/MS charge-state and peak filter settings, the TOF peak finder and the
    /// export options.
    /// </summary>
    public interface IMzDataExportParameter
    {
        /// <summary>Writes "name_first_last.mzdata.xml" beside the data file instead of FileName.</summary>
        bool UseDefaultFileName { get; set; }

        /// <summary>The output file (".mzdata.xml" is added when missing).</summary>
        string FileName { get; set; }

        IPSetChargeStateAssignment MsChargeStateParameters { get; set; }

        IPSetChargeStateAssignment MsMsChargeStateParameters { get; set; }

        IPSetPeakFilter MsPeakFilters { get; set; }

        IPSetPeakFilter MsMsPeakFilters { get; set; }

        IPSetMzDataExportOptions MzDataExportOptions { get; set; }

        IPSetTofPeakFinder TofPeakFindParameters { get; set; }
    }

    /// <summary>
    /// The parameters of an mzData export.
    /// </summary>
    [Serializable]
    public class MzDataExportParameter : IMzDataExportParameter
    {
        public MzDataExportParameter()
        {
            UseDefaultFileName = true;
            FileName = string.Empty;
        }

        public bool UseDefaultFileName { get; set; }

        public string FileName { get; set; }

        public IPSetChargeStateAssignment MsChargeStateParameters { get; set; }

        public IPSetChargeStateAssignment MsMsChargeStateParameters { get; set; }

        public IPSetPeakFilter MsPeakFilters { get; set; }

        public IPSetPeakFilter MsMsPeakFilters { get; set; }

        public IPSetMzDataExportOptions MzDataExportOptions { get; set; }

        public IPSetTofPeakFinder TofPeakFindParameters { get; set; }
    }
}
