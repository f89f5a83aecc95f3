using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command to extract MS Peak Spectra From UV Peaks
    /// </summary>
    [CommandClass("ExtractMSSpectraFromUVPeak")]
    public class CmdExtractMSSpectraFromUVPeak : QualCommandBase
    {
        /// <summary>
        /// True limits extraction to highlighted UV peaks. False covers every UV peak in the chosen
        /// chromatograms.
        /// </summary>
        private bool m_highlightedPeaksOnly;

        /// <summary>
        /// Constructs an instance of <see cref="CmdExtractMSSpectraFromUVPeak"/> specifying
        /// whether to extract spectra from highlighted UV Peaks only or for all UV Peaks
        /// </summary>
        /// <param name="appManager">
        /// <see cref="AppManager"/> of the application 
        /// </param>
        /// <param name="highlightedPeaksOnly">
        /// <c>true</c> if the extraction needs to be performed from the highlighted peaks only;
        /// <c>false</c> if the extraction must be applied to every UV Peaks in the selected UV chromatograms.
        /// </param>
        public CmdExtractMSSpectraFromUVPeak(AppManager appManager, bool highlightedPeaksOnly) : base(appManager) 
        {
            m_highlightedPeaksOnly = highlightedPeaksOnly;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_highlightedPeaksOnly };
        }

        /// <summary>
        /// Checks whether the command is allowed based on application state, method and selected UV Chromatograms
        /// </summary>
        /// <param name="appState">
        /// <see cref="AppManager"/> of the application
        /// </param>
        /// <param name="reasonIfNotAllowed">
        /// If the command is not allowed, a user message indicating the reason for being not allowed
        /// </param>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder qb = new DataItemQueryBuilder();
            // The query takes highlighted chromatograms of every kind. Non-UV ones are filtered
            // out below.
            qb.AddCondition(DataItemXMLAttrs.ITEMTYPE, CompareOptions.EQ, Agilent.MassSpectrometry.DataAnalysis.ItemType.CHROM);
            qb.AddCondition(DataItemXMLAttrs.ISHIGHLIGHTED, CompareOptions.EQ, true);

            DataItem[] uvChromatograms = appState.DataHeirarchy.QueryForDataItems(qb);
            // When nothing is highlighted the reason given is that no peaks are selected, which is
            // checked before the UV filtering.
            if (uvChromatograms.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoPeaksSelected);
                return false;
            }

            List<DataItem> allUVChromatograms = new List<DataItem>();
            for (int i = 0; i < uvChromatograms.Length; i++)
            {
                // A cast with as gives null for an item whose inner object is not an
                // IChromatogram, and the next line would then throw.
                IChromatogram chm = uvChromatograms[i].InnerDataObject as Agilent.MassSpectrometry.DataAnalysis.IChromatogram;
                // Both standard UV descriptions and other UV descriptions are accepted.
                if (ChromDescription.IsUVChromatogram(chm.Description)  || IsOtherUVChromatogram(chm.Description))
                {
                    allUVChromatograms.Add(uvChromatograms[i]);
                    DataItem result = uvChromatograms[i];
                    QualCommandBase appCmd = appState.CurrentAppCmd;
                    Analysis resultAnalysis = appCmd.GetAnalysis(result.DataSourceID);
                    AppBusinessManager abMgr = resultAnalysis.DataBusinessManager;

                    // The whole command is refused as soon as any UV chromatogram comes from a
                    // file without MS data, because MS spectra must be read from that file.
                    if (!abMgr.DataAccessObject.FileInformation.IsMSDataPresent())
                    {
                        data = null;
                        reasonIfNotAllowed = new QualUserMessage(QualMessage.DataFileHasNoMsData);
                        return false;
                    }
                }
            }

            // This is reached when highlighted chromatograms exist but none of them is UV.
            if (allUVChromatograms.Count == 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectUVChromatograms);
                return false;
            }

            // Only the UV chromatograms are handed on. DoSpecialized casts this data back to
            // DataItem[].
            data = allUVChromatograms.ToArray();
            reasonIfNotAllowed = null;
            return true;
        }

        internal override void DoSpecialized()
        {
            IUserMessage message;
            object data;
            if (!IsCommandAllowed(m_AppManager, out message, out data))
                throw new MSDAApplicationException(message);

            DataItem[] chromatograms = (DataItem[])data;
            bool first = true;
            // The value false is passed as the isPeakSpectrum argument of ExtractPeakSpectra.
            bool isPeakSpectrum = false;

            ProgressTracker progress = new ProgressTracker(m_AppManager,
            ProgressCategory.Execute);

            try
            {
                progress.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

                // ExtractPeakSpectra is given the full 0 to 100 progress range for its own
                // reporting.
                ExtractPeakSpectra(chromatograms, SpecType.MspSpecType, isPeakSpectrum,
                    m_highlightedPeaksOnly,
                    ref first,
                    progress, 0, 100,
                    GeneratedActions);
            }
            finally
            {
                progress.ReportProgress(ProgressStage.Finish, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }
    }
}
