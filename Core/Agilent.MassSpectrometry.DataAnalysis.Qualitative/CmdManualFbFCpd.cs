using System;
using System.Collections.Generic;
using System.Diagnostics;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command class for preforming a manual Find by Formula on a single chromatogram
    /// </summary>
    [CommandClass("CmdManualFbFCpd")]
    public class CmdManualFbFCpd : CmdFindCompounds
    {
        /// <summary>
        /// Constructor, intantiate a CmdManualFbFCpd
        /// </summary>
        /// <param name="appManager">The application manager</param>
        /// <param name="analysisIds">The datasource IDs of the analyses to run Find By Formula on</param>
        /// <param name="selectedTimeRanges">The time ranges to run find compounds on</param>
        public CmdManualFbFCpd(AppManager appManager, int[] analysisIds, RangeCollection selectedTimeRanges) : base(appManager, AppOperations.ManualFbFCpd, analysisIds, selectedTimeRanges)
        {
        }

        /// <summary>
        /// Gets the parameters of this command class for auditing purposes
        /// </summary>
        /// <returns>An array of the parameters</returns>
        public override object[] GetParameters()
        {
            return new object[] { AnalysisIDs, SelectedRangeCollections };
        }

        /// <summary>
        /// does the command Manual Find by Formula
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reason;
            object data;

            //error check run command
            if (!CmdFindCompounds.IsCommandAllowed(m_AppManager, this.AnalysisIDs, this.SelectedRangeCollections, out reason, out data))
                throw new MSDAApplicationException(reason);

            DataItem[] diSelectedChroms = (DataItem[])data;

            RunSelectedFindCompoundAlgorithm(diSelectedChroms);
        }

        /// <summary>
        /// Finds the compounds if chromatograms are selected
        /// </summary>
        protected override List<DataItem> DoFindCompounds(DataItem diAnalysis, bool unhighlightOtherItems)
        {
            Analysis analysis = diAnalysis.DataObj as Analysis;
            return this.DoManualFindCompoundsByFormulaOnAnalysis(analysis, unhighlightOtherItems, this.GeneratedActions);
        }

        /// <summary>
        /// takes the analysis on which find cpds by Formula algorithm is run
        /// </summary>
        /// <param name="analysis">Analysis to preform manual Find By Formula on</param>
        /// <param name="unhighlightOtherItems">if true unhighlight chromatograms before finding compounds</param>
        /// <param name="actions">Action items</param>
        private List<DataItem> DoManualFindCompoundsByFormulaOnAnalysis(Analysis analysis, bool unhighlightOtherItems, ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            try
            {
                List<DataItem> cpdListFound = new List<DataItem>();

                // Get the highlighted chrom
                DataItem[] highlighted = QualCommandBase.QueryHighlightedCompoundChroms(m_AppManager, new DataItem[] { m_AppManager.DataHeirarchy.GetDataItem(analysis.DataSourceID) });
                // No highlighted chromatogram yields an empty list, not an error.
                if (highlighted == null || highlighted.Length == 0)
                    return cpdListFound;

                IMSChromatogram chrom = highlighted[0].InnerDataObject as IMSChromatogram;

                if (chrom == null)
                    return cpdListFound;

                // The highlighted chromatogram must belong to a compound that was itself created
                // by manual Find by Formula; otherwise nothing is searched.
                DataItem pcs = m_AppManager.DataHeirarchy.GetDataItem(highlighted[0].ParentID);
                ICompound pcsinner = pcs.InnerDataObject as ICompound;

                if (pcsinner == null || pcsinner.CpdMiningAlgorithm != CpdMiningAlgorithm.ManualFindByFormula)
                    return cpdListFound;

                FindCpdsByFormulaParameters param = this.GetFindFbFParams(analysis);
                // Ties the search to the existing manual compound so results attach to it.
                param.ManualExtractionCpd = pcsinner;

                ICoreAgileFindPeaksParameters peakFinderParams = param.IntegratorParameters as ICoreAgileFindPeaksParameters;

                // Integrators with their own time-range restriction get the selected ranges
                // directly; any other integrator gets them as an extra parameter set.
                if (peakFinderParams != null)
                {
                    peakFinderParams.TimeRangeRestrictions = this.PSetTimeRanges;
                }
                else
                {
                    param.IntegratorParameters.ParameterSets.Add(this.PSetTimeRanges);
                }

                return this.CallFindByFormulaAlgorithm(analysis, param, unhighlightOtherItems, AppOperations.ManualFbFCpd, actions);

            }
            finally
            {
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Gets whether this is an identification command
        /// </summary>
        public override bool IsIdentificationCommand
        {
            get
            {
                return true;
            }
        }
    }
}
