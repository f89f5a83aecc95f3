/*
 * Extracts a peak spectrum for each chromatogram peak currently selected in the data hierarchy.
 * IsCommandAllowed queries the hierarchy for Peak items with Selected set and returns them through
 * its data output. DoSpecialized repeats that check, takes the peaks from data and passes them to
 * ExtractPeakSpectra as ChromPeakSpectrum extractions over the full 0-100 progress span. The
 * command stores no parameters, so it always acts on the selection as it stands when it runs.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using System;
using QualAppLogic;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis.CoreDataAccess.ReportGeneration;
using Agilent.MassSpectrometry.DataAnalysis.CoreDataAccess;
using Agilent.MassSpectrometry.DataAnalysis.CoreTypes;
using Agilent.MassSpectrometry.DataAnalysis.BaseCommon;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Extract Chromatogram Peak Spectra.
    /// </summary>
    [CommandClass("CmdExtractChromPeakSpectra")]
    public class CmdExtractChromPeakSpectra : QualCommandBase
    {
        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="appManager"></param>
        public CmdExtractChromPeakSpectra(AppManager appManager)
            : base(appManager)
        {
        }

        #region Virtual Function overrides

        public override object[] GetParameters()
        {
            // Empty because the peaks are read from the current selection rather than held by the
            // command.
            return new object[] {};
        }

        internal override void DoSpecialized()
        {
            DataItem[] diChromPeaks;
            
            IUserMessage reasonIfNotAllowed;
            object datax;
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out datax))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // The cast holds because IsCommandAllowed returns true only after setting data to the
            // DataItem array it found.
            diChromPeaks = (DataItem[])datax;

            bool firstChromatogram = true;
            // firstUserChromatogram is fixed at false and firstChromatogram starts true. Both go
            // to ExtractPeakSpectra, the second by reference.
            bool firstUserChromatogram = false;
            ProgressTracker progressTracker = new ProgressTracker(m_AppManager, ProgressCategory.Normal);
            try
            {
                progressTracker.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

                ExtractPeakSpectra(diChromPeaks, SpecType.ChromPeakSpectrum, firstUserChromatogram,
                    true, ref firstChromatogram, progressTracker, 0, 100, GeneratedActions);
            }
            finally
            {
                // Sent from finally, so End is reported even when the extraction throws.
                progressTracker.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }

        #endregion


        #region Command Allowed

        /// <summary>
        /// 
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(AppManager appState,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder builder = new DataItemQueryBuilder();
            builder.AddCondition(DataItemXMLAttrs.Type, CompareOptions.EqualTo, ItemType.Peak);
            builder.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.EqualTo, true);
            // Only items that are both of type Peak and Selected count. With zero matches, the
            // method sets NoPeaksSelected and returns false with data null.
            DataItem[] details = appState.DataHeirarchy.QueryForDataItems(builder);
            if (details.Length > 0)
            {
                data = details;
                reasonIfNotAllowed = null;
                return true;
            }
            else
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoPeaksSelected);
            }

            return false;
        }

        #endregion
    }
}
