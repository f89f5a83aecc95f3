/*
 * Holds the parameter sets that describe one export: which formats to write, what content and
 * where, peak finding, charge-state assignment and peak filtering for MS and MS/MS levels,
 * per-format options and the analyses to export. Every property is a plain get/set over its field
 * with no validation or defaults, so unset values stay null. ExportManager reads ExportSelection
 * to choose formats and hands this same object to each exporter it runs.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qual;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class ExportSettings: IExportSettings
    {
        private IPSetExportSelection               _expSelection;
        private IPSetExportContent                 _expContent;
        private IPSetExportDestination             _expDestination;
        private IPSetTofPeakFinder                 _tofPeakFinder;
        /// <summary>
        /// MS and MS/MS share a parameter-set type but are kept as separate fields, so each level
        /// can carry its own values.
        /// </summary>
        private IPSetChargeStateAssignment         _msChargeStateAssignment;
        private IPSetChargeStateAssignment         _msmsChargeStateAssignment;
        /// <summary>
        /// The peak filters are split the same way: one for MS spectra, one for MS/MS.
        /// </summary>
        private IPSetPeakFilter                    _msPeakFilter;
        private IPSetPeakFilter                    _msmsPeakFilter;
        private IPSetMzDataExportOptions           _mzDataExpOptions;
        private IPSetAsrExportOptions              _asrExpOptions;
        private IPSetExportInclusionList           _exportInclusionList;
        /// <summary>
        /// Stored by reference, so later changes to the caller's array show through
        /// SelectedAnalysis.
        /// </summary>
        private IDataItem[] _selectedAnalysis;


        #region IExportSettings Members

        /// <summary>
        /// Must be set before ExportManager.Export, which calls GetExportFlag on it for every
        /// format.
        /// </summary>
        public IPSetExportSelection ExportSelection
        {
            get { return _expSelection; }
            set { _expSelection = value; }
        }

        public IPSetExportContent ExportContent
        {
            get { return _expContent; }
            set { _expContent = value; }
        }

        public IPSetExportDestination ExportDestination
        {
            get { return _expDestination; }
            set { _expDestination = value; }
        }

        public IPSetTofPeakFinder TofPeakFinder
        {
            get { return _tofPeakFinder; }
            set { _tofPeakFinder = value; }
        }

        public IPSetChargeStateAssignment MsChargeStateAssignment
        {
            get { return _msChargeStateAssignment; }
            set { _msChargeStateAssignment = value; }
        }

        public IPSetChargeStateAssignment MsmsChargeStateAssignment
        {
            get { return _msmsChargeStateAssignment; }
            set { _msmsChargeStateAssignment = value; }
        }

        public IPSetPeakFilter MsPeakFilter
        {
            get { return _msPeakFilter; }
            set { _msPeakFilter = value; }
        }

        public IPSetPeakFilter MsmsPeakFilter
        {
            get { return _msmsPeakFilter; }
            set { _msmsPeakFilter = value; }
        }

        public IPSetMzDataExportOptions MzDataExportOptions
        {
            get { return _mzDataExpOptions; }
            set { _mzDataExpOptions = value; }
        }

        public IPSetAsrExportOptions AsrExportOptions
        {
            get { return _asrExpOptions; }
            set { _asrExpOptions = value; }
        }

        /// <summary>
        /// Accepts null or an empty array without any check; what happens with either depends on
        /// the exporter that reads it.
        /// </summary>
        public IDataItem[] SelectedAnalysis
        {
            get { return _selectedAnalysis; }
            set { _selectedAnalysis = value; }
        }

        public IPSetExportInclusionList ExportInclusionListOptions
        {
            get { return _exportInclusionList; }
            set { _exportInclusionList = value; }
        }



        #endregion
    }
}
