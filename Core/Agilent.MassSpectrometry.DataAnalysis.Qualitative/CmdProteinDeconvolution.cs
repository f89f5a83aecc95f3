/*
 * Runs deconvolution on the selected mass spectra. IsCommandAllowed requires the deconvolution
 * feature to be installed and finds the selected spectra. DoSpecialized repeats that check, throws
 * its message if it fails, and passes the spectra it found to DeconvoluteSpectra under a progress
 * tracker that cannot be cancelled.
 */
using System;
using System.Xml.Serialization;

using Agilent.MassSpectrometry.CommandModel;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdProteinDeconvolution")]
    public class CmdProteinDeconvolution : QualCommandBase
    {
        public CmdProteinDeconvolution(AppManager appManager)
            : base(appManager)
        {
        }

        public override object[] GetParameters()
        {
            return new object[] {};
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;

            // The same check the UI can call beforehand. Its data output is the array of selected
            // spectra that is processed here.
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            DataItem[] spectra = (DataItem[])data;

            ProgressTracker tracker = null;
            try
            {
                if (spectra.Length > 0)
                {
                    // The tracker is created only when there are spectra. The finally block
                    // reports completion only when a tracker was created.
                    tracker = new ProgressTracker(m_AppManager, ProgressCategory.QueryAndCreateNewDataItems);
                    tracker.ReportProgress(ProgressStage.OperationStart, 0, new QualUserMessage(QualMessage.OperationStarting));
                    tracker.CanCancelTask = false;
                }
                // Do the deconvolution
                DeconvoluteSpectra(spectra, true, tracker, 0, 100, GeneratedActions);
            }
            finally
            {
                if (tracker != null)
                {
                    // In finally, so the completion report is sent even if deconvolution throws.
                    tracker.ReportProgress(ProgressStage.AllOperationComplete, 100, new QualUserMessage(QualMessage.OperationComplete));
                }
            }
        }

        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // The installation check comes before the spectrum query. Without the feature, the
            // license message is returned and data is null.
            if (!CoreUtilities.IsDeconvolutionInstalled())
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoDeconvolutionLicense);
                data = null;
                return false;
            }
            // Must be a mass spectrum
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.Equal, true);
            query.AddCondition(DataItemXMLAttrs.Type, CompareOptions.Equal, ItemType.Spectrum);
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.OrEqual, ItemGroup.DAQuantSource);
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.OrEqual, ItemGroup.QualSource);
            query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.OrEqual, SpecType.MassSpectrum);
            query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.OrEqual, SpecType.SummedMassSpectrum);
            DataItem[] spectra = appState.DataHeirarchy.QueryForDataItems(query);

            reasonIfNotAllowed = null;
            // An empty selection is refused with a message asking for at least one spectrum.
            if (spectra.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                data = null;
                return false;
            }
            data = spectra;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}
