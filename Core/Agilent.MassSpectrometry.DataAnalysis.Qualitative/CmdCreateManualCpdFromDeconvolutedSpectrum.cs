/*
 * Creates a manual compound from the selected deconvoluted spectrum. DoSpecialized calls
 * IsCommandAllowed, which takes the first selected deconvoluted spectrum outside the manual
 * groups. It then fills a FindCpdsProteinParameters from that spectrum, its parent raw spectrum,
 * the analysis, the app-level deconvolution settings and the requested mass ranges, and runs
 * FindCpdsProtein through ExecuteFindCompounds. Progress goes through a parent tracker whose End
 * report sits in a finally block, and a user message is added when nothing is found and the
 * command was not cancelled.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command class for creating a manual compound
    /// </summary>
    [CommandClass("CmdCreateManualCpdFromDeconvolutedSpectrum")]
    public class CmdCreateManualCpdFromDeconvolutedSpectrum : FindCpdCommandBase
    {
        /// <summary>
        /// Mass ranges for the manual compound; when not null, the no-compounds message names the
        /// first range as well as the file.
        /// </summary>
        private RangeCollection m_Ranges;
        /// <summary>
        /// The constructor value is replaced in DoSpecialized by the ID of the item
        /// IsCommandAllowed returns, so GetParameters reports the spectrum actually used.
        /// </summary>
        private int m_dataitemID;
        /// <summary>
        ///Selected analysis
        /// </summary>
        private int[] m_selectedAnalysis;
        /// <summary>
        /// Selects how the compound is built: ManualCpdbyMassRange maps to a by-mass creation and
        /// ManualCpdbyPeak to a by-peak creation; any other value leaves ManualAddOption unset.
        /// </summary>
        private AppOperations m_operation;

        public CmdCreateManualCpdFromDeconvolutedSpectrum(AppManager appManager, int dataitemID, RangeCollection ranges, AppOperations operation )
            : base(appManager)
        {
            m_AppManager = appManager;
            m_dataitemID = dataitemID;
            m_Ranges = ranges;
            m_operation = operation;
        }

        internal override void DoSpecialized()
        {

            LimitProgressTracker parenttracker = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Full, 0, 100);
            parenttracker.ReportProgress(ProgressStage.Begin, 0, new QualUserMessage(QualMessage.OperationStarting));
            // Child tracker spanning 0 to 100 under the parent tracker; it is passed to
            // ExecuteFindCompounds so the algorithm reports through the parent.
            LimitProgressTracker pt = new LimitProgressTracker(m_AppManager, parenttracker, ProgressCategory.Full, 0, 100);

            //Error check run command 
            IUserMessage reasonNotAllowed;
            object data;
            // The check runs before the try block, so when it throws, no OperationComplete report
            // is made.
            if (!IsCommandAllowed(m_AppManager, out reasonNotAllowed, out data))
                throw new MSDAApplicationException(reasonNotAllowed);

            m_dataitemID = ((DataItem)data).ItemID;

            try
            {
                FindCpdsProteinParameters param = new FindCpdsProteinParameters();
                DataItem diItem = m_AppManager.DataHeirarchy.GetDataItem(m_dataitemID);
                Analysis analysis = GetAnalysis(diItem.DataSourceID);
                
                param.AnalysisFileName = analysis.AbbreviatedName;
                param.DataAccess = analysis.DataBusinessManager.DataAccessObject;

                param.DeconvolutionParameters = m_AppManager[QualDAMethod.ParamKeyDeconvolution] as PSetDeconvolution;
                IMassSpectrum deconvolutedSpectrum = diItem.InnerDataObject as IMassSpectrum;
                param.DeconvolutedSpectrum = deconvolutedSpectrum;
                param.ManualCpdMassRanges = m_Ranges;

                if (m_operation == AppOperations.ManualCpdbyMassRange)
                {
                    param.ManualAddOption = ManualCpdCreationType.ManualCpdbyMass;
                }
                else if (m_operation == AppOperations.ManualCpdbyPeak)
                {
                    param.ManualAddOption = ManualCpdCreationType.ManualCpdByPeak;
                }
                IMassSpectrum rawSpectrum;
                if (diItem != null)
                {
                    // The raw spectrum is read from the deconvoluted item's parent in the data
                    // hierarchy; if that parent does not hold an IMassSpectrum, RawSpectrum is set
                    // to null.
                    rawSpectrum = this.m_DataHierarchy.GetDataItem(diItem.ParentID).InnerDataObject as IMassSpectrum;
                    param.RawSpectrum = rawSpectrum;
                }

                // User won't be able to change the peak detection parameters.
                IFindPeaks peakFinderDeconvoluted = null;
                IFindPeaksParameters peakFinderParametersDeconvoluted = null;
                // The data business manager picks the peak finder and its parameters for the
                // deconvoluted spectrum and returns them by ref; the cast leaves
                // MSPeakFinderParameters null if they are not FindPeaksMSParameters.
                analysis.DataBusinessManager.GetPeakFinderFrorMassSpectrum(deconvolutedSpectrum, ref peakFinderDeconvoluted, ref peakFinderParametersDeconvoluted);
                param.MSPeakFinderParameters = peakFinderParametersDeconvoluted as FindPeaksMSParameters;

                IFindCompounds extractBy = new FindCpdsProtein();
                IPSetPeakFind selectedIntegrator = analysis.DataBusinessManager.GetSelectedIntegratorParamSet(QualDataType.MSMSData);
                param.IntegratorAlgorithm = analysis.DataBusinessManager.GetSelectedIntegrator(QualDataType.MSMSData);
                // An RTE integrator parameter set is wrapped in general chromatogram peak-finder
                // parameters; any other selection gets MS/MS chromatogram parameters with no
                // integrator set attached. Both paths clear the peak filter.
                if (selectedIntegrator is IPSetRTEIntegrator)
                {
                    FindPeaksGeneralChromParameters peakFinderParameters = new FindPeaksGeneralChromParameters();
                    peakFinderParameters.PeakFinderParameters = selectedIntegrator as IPSetRTEIntegrator;
                    peakFinderParameters.PeakFilterParameters = null;
                    param.IntegratorParameters = peakFinderParameters;
                }
                else
                {
                    FindPeaksMsMsChromParameters peakFinderParameters = new FindPeaksMsMsChromParameters();
                    peakFinderParameters.PeakFilterParameters = null;
                    param.IntegratorParameters = peakFinderParameters;
                }

                List<DataItem> allfoundcpds = ExecuteFindCompounds(extractBy, param, analysis.DataSourceID, true, diItem, false, pt, GeneratedActions);

                // if no manual PCs are found - display a message box
                GenerateMessageIfNoCompoundsAreFound(analysis, allfoundcpds);
            }
            finally
            {
                parenttracker.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));
            }

        }
        /// <summary>
        /// Adds a warning to the generated actions when the find returned null or no items, unless
        /// the command was cancelled. With ranges set, the message carries ValueString(0, true) of
        /// the first range plus the analysis name; otherwise it carries only the analysis name.
        /// </summary>
        private void GenerateMessageIfNoCompoundsAreFound(Analysis analysis, List<DataItem> items)
        {
            // only generate the warning if the command completed successfully and the items were the reuslt of a successful algorithm
            // execution
            if (CancelCommandIndicator.Cancel)
                return;

            if (items == null || items.Count <= 0)
            {
                IUserMessage userMsg = new QualUserMessage(QualMessage.NoCompoundsFoundInFiles_0, new object[] { analysis.Name });

                if (this.m_Ranges != null)
                {
                    userMsg = new QualUserMessage(QualMessage.NoCompoundsFoundInRange_0_inFiles_1, new object[] { this.m_Ranges.ValueString(0, true), analysis.Name });
                }

                GeneratedActions.AddUserMessage(userMsg);
            }
        }

        public override object[] GetParameters()
        {
            return new object[] { m_dataitemID, m_Ranges };
        }

        /// <summary>
        /// Allowed only when at least one selected spectrum item of deconvoluted type exists
        /// outside the Manual and Manual_New groups. In that case data is the first such item;
        /// otherwise a NoDeconvolutedSpectrumSelected message is returned.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appMgr, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;

            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.SelectionState, CompareOptions.OpEquals, true);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.OpEquals, ItemType.Spectrum);
            query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.OpEquals, SpecType.MSDeconvoluted);
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.OpNotEquals, ItemGroup.Manual_New);
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.OpNotEquals, ItemGroup.Manual);


            DataItem[] items = appMgr.DataHeirarchy.QueryForDataItems(query);

            if (items.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoDeconvolutedSpectrumSelected);
                return false;
            }
            else
            {
                data = items[0];
                reasonIfNotAllowed = null;
                return true;
            }
        }


    }
}
