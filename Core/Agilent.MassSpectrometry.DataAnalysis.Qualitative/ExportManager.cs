/*
 * Runs a multi-format export for one set of export settings, creating one exporter per selected
 * format in a fixed order: analysis results, CEF, compound CSV, Mascot generic, mzData, then
 * inclusion list. Every exporter gets the same app state, the caller's cancel indicator and one
 * shared progress handler that re-raises its progress as this manager's ProgressEvent. The manager
 * checks the cancel flag only between formats, and each exporter also receives the indicator so it
 * can react while running.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Export.Persistence;
using Agilent.MassSpectrometry.DataAnalysis.Qq;
using Agilent.MassSpectrometry.DataAnalysis.Qual;
using Agilent.MassSpectrometry.DataAnalysis.Qual.Extensions;
using Agilent.MassSpectrometry.DataAnalysis.Quant;
using Agilent.MassSpectrometry.MIDAC;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class ExportManager : IExportManager, IInterruptAlgorithm
    {
        #region Data members

        /// <summary>
        /// App state handed to every exporter's constructor; the manager does not use it in any
        /// other way.
        /// </summary>
        private IAppState _appState;
        /// <summary>
        /// Forwarding delegate built once in the constructor, so the same instance is attached
        /// before each exporter runs and detached after it.
        /// </summary>
        private ProgressEventHandler _progressEH;
        /// <summary>
        /// Exporter for the format being written; after Export returns it still refers to the last
        /// one created.
        /// </summary>
        private IExport _curExporter;
        /// <summary>
        /// Shared with every exporter through CancelIndicator. Export reads its Cancel flag after
        /// each format block, so it must be assigned before Export is called, even when no format
        /// is selected.
        /// </summary>
        private CancelIndicator _cancelIndicator;

        #endregion

        #region IExportManager Members

        public event ProgressEventHandler ProgressEvent;

        public ExportManager(IAppState appState)
        {
            _appState = appState;
            _progressEH = new ProgressEventHandler(OnProgressEvent);
        }


        /// <summary>
        /// The format checks are independent ifs, not else-if. With AnalysisResults and MzData
        /// selected, an AsrExport runs, the CEF, CSV and MGF blocks are skipped, then an
        /// MzDataExport runs, and both receive the same expSettings.
        /// </summary>
        public void Export(IExportSettings expSettings)
        {
            if (expSettings.ExportSelection.GetExportFlag(ExportFormat.AnalysisResults))
            {
                _curExporter = new AsrExport(_appState);
                _curExporter.CancelIndicator = CancelIndicator;
                // The handler is attached only around this Export call, so listeners receive
                // progress from just the exporter currently running.
                _curExporter.ProgressEvent += _progressEH;
                _curExporter.Export(expSettings);
                _curExporter.ProgressEvent -= _progressEH;
            }
            if (_cancelIndicator.Cancel) return;

            if (expSettings.ExportSelection.GetExportFlag(ExportFormat.MzCef))
            {
                _curExporter = new CefExport(_appState);
                _curExporter.CancelIndicator = CancelIndicator;
                _curExporter.ProgressEvent += _progressEH;
                _curExporter.Export(expSettings);
                _curExporter.ProgressEvent -= _progressEH;
            }
            if (_cancelIndicator.Cancel) return;

            if (expSettings.ExportSelection.GetExportFlag(ExportFormat.CompoundsCsv))
            {
                _curExporter = new CompoundSummaryCsvExport(_appState);
                _curExporter.CancelIndicator = CancelIndicator;
                _curExporter.ProgressEvent += _progressEH;
                _curExporter.Export(expSettings);
                _curExporter.ProgressEvent -= _progressEH;
            }

            if (_cancelIndicator.Cancel) return;
            if (expSettings.ExportSelection.GetExportFlag(ExportFormat.MascotGeneric))
            {
                _curExporter = new MgfExport(_appState);
                _curExporter.CancelIndicator = CancelIndicator;
                _curExporter.ProgressEvent += _progressEH;
                _curExporter.Export(expSettings);
                _curExporter.ProgressEvent -= _progressEH;
            }

            if (_cancelIndicator.Cancel) return;
            if (expSettings.ExportSelection.GetExportFlag(ExportFormat.MzData))
            {
                _curExporter = new MzDataExport(_appState);
                _curExporter.CancelIndicator = CancelIndicator;
                _curExporter.ProgressEvent += _progressEH;
                _curExporter.Export(expSettings);
                _curExporter.ProgressEvent -= _progressEH;
            }
            // No cancel check follows the inclusion-list block, since nothing runs after it.
            if (_cancelIndicator.Cancel) return;

            if (expSettings.ExportSelection.GetExportFlag(ExportFormat.ExportInclusionList))
            {
                _curExporter = new ExportInclusionList(_appState);
                _curExporter.CancelIndicator = CancelIndicator;
                _curExporter.ProgressEvent += _progressEH;
                _curExporter.Export(expSettings);
                _curExporter.ProgressEvent -= _progressEH;
            }

            

        }

        /// <summary>
        /// Provides access to the cancellation flag for interrupting an export calculation.
        /// </summary>
        public Agilent.MassSpectrometry.DataAnalysis.CancelIndicator CancelIndicator
        {
            get { return _cancelIndicator; }
            set { _cancelIndicator = value; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Re-raises an exporter's progress through EventHelper.FireEventSynchronously, with this
        /// manager as the source, so subscribers see the manager rather than the individual
        /// exporter.
        /// </summary>
        private void OnProgressEvent(object source, ProgressEventArgs args)
        {
            EventHelper.FireEventSynchronously((Delegate)ProgressEvent,new object[]{(object)this, args});
        }

        #endregion

     
    }
}
