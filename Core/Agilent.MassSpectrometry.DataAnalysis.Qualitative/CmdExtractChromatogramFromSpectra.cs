/*
 * Builds chromatograms from the spectra currently highlighted in the data hierarchy. For each
 * analysis in m_DataFilesTable that owns at least one of those spectra, the analysis's
 * DataBusinessManager turns a clone of the given settings plus those spectra into a per-analysis
 * definition, which is then extracted and added. IsCommandAllowed decides eligibility and supplies
 * the spectra. DoSpecialized groups the spectra by DataSourceID and shows progress only when more
 * than one analysis is involved. It checks for cancellation between analyses and finally sets the
 * source spectra highlighted again.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.CoreTypes;
using QualAppLogic;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.BaseCommon;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Extract chromatogram using mass spectra.
    /// </summary>
    [CommandClass("CmdExtractChromatogramFromSpectra")]
    public class CmdExtractChromatogramFromSpectra : QualCommandBase
    {
        #region Fields

        /// <summary>
        /// Template settings: GetEICChromDefinitionFromSpectra only ever receives clones of it, and
        /// this instance itself is only read.
        /// </summary>
        private PSetExtractChrom m_ExtractChromParamSet = null;
        #endregion

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="appManager"></param>        
        /// <param name="paramSet"></param>
        public CmdExtractChromatogramFromSpectra(AppManager appManager,
            PSetExtractChrom paramSet)
            : base(appManager)
        {
            m_ExtractChromParamSet = paramSet;
        }

        #region Virtual Function overrides

        public override object[] GetParameters()
        {
            return new object[] { m_ExtractChromParamSet };
        }

        internal override void DoSpecialized()
        {
            object data;
            IUserMessage reasonIfNotAllowed;
            if (!IsCommandAllowed(m_App, m_DataHierarchy, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // The cast relies on IsCommandAllowed returning true only after setting data to the
            // spectrum items it found.
            DataItem[] diSpectrum = (DataItem[]) data;
            IPSetExtractChrom extractionSettings = m_ExtractChromParamSet;

            System.Collections.IDictionaryEnumerator dataFilesEnum = m_DataFilesTable.GetEnumerator();
            dataFilesEnum.Reset();
            bool firstChromatogram = true;
            Dictionary<int, IPSetExtractChrom> paramSetsByDataSouceID = new Dictionary<int, IPSetExtractChrom>();
            // An EIC_TIC_BPC request with null or empty IncludeMassRanges is refused before any
            // analysis is touched.
            if ((extractionSettings.ChromatogramType == ChromType.EIC_TIC_BPC)
                && (extractionSettings.IncludeMassRanges == null || extractionSettings.IncludeMassRanges.IsEmpty()))
            {
                throw new MSDAApplicationException(new QualUserMessage(QualMessage.NeedNonEmptyMassRangeForEIC));
            }
            // Example: highlighted spectra from sources 3 and 7, and none from a third analysis,
            // give two dictionary entries; the third analysis is skipped because its spectra list
            // stays empty. Dictionary.Add throws if two analyses share a DataSourceID.
            while (dataFilesEnum.MoveNext())
            {
                Analysis analysis = dataFilesEnum.Value as Analysis;

                List<ISpectrum> spectra = new List<ISpectrum>();

                for (int j = 0; j < diSpectrum.Length; j++)
                {
                    if (diSpectrum[j].DataSourceID == analysis.DataSourceID)
                    {
                        spectra.Add(diSpectrum[j].InnerDataObject as ISpectrum);
                    }
                }
                if (spectra.Count > 0)
                {
                    IPSetExtractChrom paramSetClone = analysis.DataBusinessManager.GetEICChromDefinitionFromSpectra(extractionSettings.Clone(), spectra.ToArray());
                    paramSetsByDataSouceID.Add(analysis.DataSourceID, paramSetClone);
                }
            }
            // When no highlighted spectrum matched any analysis, nothing is extracted, no progress
            // is shown and the re-highlighting below is skipped.
            if (paramSetsByDataSouceID.Count == 0)
                return;

            // Integer share per analysis. Example with 3 analyses: 100/3 = 33, so updates are sent
            // at 16, 49 and 82 (index*33 + 33/2).
            int progressMultiplier = 100 / paramSetsByDataSouceID.Count;
            ProgressTracker progressTracker = null;
            try
            {
                // With a single analysis no tracker is created, which is why every later use tests
                // progressTracker for null.
                if (paramSetsByDataSouceID.Count > 1)
                {
                    progressTracker = new ProgressTracker(m_AppManager, ProgressCategory.Default);
                    progressTracker.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));
                }
                int fileIndex = 0;                

                foreach (KeyValuePair<int, IPSetExtractChrom> paramSetAndSourceID in paramSetsByDataSouceID)
                {
                    // The analysis is looked up again from the key. Iteration follows the
                    // Dictionary's enumeration order, not the order of m_DataFilesTable.
                    Analysis analysis = GetAnalysis(paramSetAndSourceID.Key);
                    if (progressTracker != null)
                    {
                        progressTracker.ReportProgress(ProgressStage.Update, fileIndex * progressMultiplier + progressMultiplier / 2, 
                            new QualUserMessage(QualMessage.Analysis_0_of_1_2, fileIndex + 1, paramSetsByDataSouceID.Count, analysis.AbbreviatedName));
                    }

                    // Cancel is checked after the progress update and before each extraction.
                    // Breaking out still runs the finally block and the re-highlighting below.
                    if (CancelCommandIndicator.Cancel)
                        break;

                    // Each analysis's extraction is given its own full 0-100 span, independent of
                    // the outer percentages above.
                    ExtractAndAddUserChromatogram( analysis, paramSetAndSourceID.Value, null, ref firstChromatogram, 0, 100, GeneratedActions);
                }
            }
            finally
            {
                if (progressTracker != null)
                {
                    progressTracker.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));
                }
            }

            // Every spectrum used as input is set highlighted again once extraction ends,
            // including after a cancel.
            for (int i = 0; i < diSpectrum.Length; i++)
            {
                SetHighlightState(diSpectrum[i], true, GeneratedActions);
            }
        }

        #endregion

        #region Command Allowed

        /// <summary>
        /// 
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="dataHierarchy"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;

            // Three queries of decreasing strictness pick the outcome. This first one wants
            // highlighted spectra whose points are not overwritten and that are not _2DSpectrum;
            // any match allows the command and returns them.
            DataItemQueryBuilder builder = new DataItemQueryBuilder();
            builder.AddCondition(DataItemXMLAttrs.Type, CompareOptions.EqualTo, ItemType.Spectrum);
            builder.AddCondition(DataItemXMLAttrs.Highlight, CompareOptions.EqualTo, true);
            builder.AddCondition(DataItemXMLAttrs.PointsDataOverwritten, CompareOptions.EqualTo, false);
            builder.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.NotEqualTo, SpecType._2DSpectrum);
            DataItem[] details = dataHierarchy.QueryForDataItems(builder);
            if (details.Length > 0)
            {
                data = details;
                return true;
            }
            else
            {
                // Second query, without the overwritten-points condition. A match here means every
                // highlighted non-2D spectrum has overwritten points, reported as
                // SelectedPlotsHaveNoDataPoints.
                builder.ClearConditions();
                builder.AddCondition(DataItemXMLAttrs.Type, CompareOptions.EqualTo, ItemType.Spectrum);
                builder.AddCondition(DataItemXMLAttrs.Highlight, CompareOptions.EqualTo, true);
                builder.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.NotEqualTo, SpecType._2DSpectrum);
                details = dataHierarchy.QueryForDataItems(builder);
                if (details.Length > 0)
                {
                    reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectedPlotsHaveNoDataPoints);
                }
                else
                {
                    // Third query, any highlighted spectrum. A match here means every highlighted
                    // spectrum is _2DSpectrum, reported as CantExtractChromFromDeconvSpectra; no
                    // match means nothing is highlighted.
                    builder.ClearConditions();
                    builder.AddCondition(DataItemXMLAttrs.Type, CompareOptions.EqualTo, ItemType.Spectrum);
                    builder.AddCondition(DataItemXMLAttrs.Highlight, CompareOptions.EqualTo, true);
                    details = dataHierarchy.QueryForDataItems(builder);
                    if (details.Length > 0)
                    {
                        reasonIfNotAllowed = new QualUserMessage(QualMessage.CantExtractChromFromDeconvSpectra);
                    }
                    else
                    {
                        reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                    }
                }
            }
            // Every refusal path ends here with data still null.
            return false;
        }

        #endregion
    }
}
