/*
 * Recalculates sequence coverage for the highlighted compound-group sequence coverage maps.
 * IsCommandAllowed queries the data hierarchy for those maps and hands them to DoSpecialized as an
 * array. For each map holding a matched ligand sequence result, DoSpecialized collects the
 * compound results that share the map's data source, and UpdateCoveragePct recomputes coverage
 * from them. The map descriptions are then refreshed, and progress is reported from 0 to 100
 * around the whole loop.
 */
using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.MSDASystem;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.FormatIO.AgilentMassHunter.BDA;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdUpdateCoverageMap")]
    public class CmdUpdateCoverageMap : QualCommandBase
    {
        #region Constructors
        public CmdUpdateCoverageMap(AppManager appManager)
            : base(appManager)
        { }
        #endregion

        #region CommandBase members
        public override object[] GetParameters()
        {
            return new object[] { };
        }

        /// <summary>
        /// The check runs again here, so running the command with nothing highlighted throws with
        /// the user message and changes nothing.
        /// </summary>
        internal override void DoSpecialized()
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            DataItem[] dataItems;
            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            dataItems = (DataItem[])data;

            /// progress tracker
            LimitProgressTracker ProgressTracker = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Shared, 0, 100);
            ProgressTracker.ReportProgress(ProgressStage.Starting, 0, new QualUserMessage(QualMessage.OperationStarting));

            try
            {
                for (int i = 0; i < dataItems.Length; i++)
                {
                    ISequenceCoverageResults result = dataItems[i].InnerDataObject as ISequenceCoverageResults;
                    // A map is skipped when its inner object is not ISequenceCoverageResults, has
                    // no sequence match, or its sequence type is not Ligand.
                    if ((result != null) && result.sequenceMatch && (result.psSeqDef.ProteinSequenceType == SequenceType.Ligand))
                    {
                        //
                        // retrieve compound list
                        //
                        DataItem dataItem = m_DataHierarchy.GetDataItem(dataItems[i].DataSourceID);
                        // Compound results are matched by comparing their DataSourceId to the
                        // ItemID of the item looked up from the map's DataSourceID.
                        DataItemQueryBuilder qb = new DataItemQueryBuilder();
                        qb.AddCondition(DataItemXMLAttrs.DataSourceId, CompareOptions.Equal, dataItem.ItemID);
                        qb.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.CompoundResult);
                        DataItem[] compoundList = m_AppManager.DataHeirarchy.QueryForDataItems(qb);

                        List<ICompound> compoundResultList = GetCompoundList(compoundList);

                        // Each qualifying map gets its own calculator.
                        CoverageCalculator calc = new CoverageCalculator();
                        UpdateCoveragePct(compoundList, calc, result.psSeqDef as PSetSequenceDefinition, compoundResultList,
                            dataItem.InnerDataObject as Analysis, GeneratedActions);
                        // refresh the description of the coverage maps
                        foreach (DataItem item in dataItems)
                            m_DataHierarchy.RefreshDescription(item, GeneratedActions);
                    }
                }
            }
            finally
            {
                // This report sits in finally, so Complete at 100 is sent even when an update
                // throws.
                ProgressTracker.ReportProgress(ProgressStage.Complete, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }
        #endregion

        #region public static members
        /// <summary>
        /// Returns true only when the query finds at least one highlighted SequenceCoverageMap in
        /// the Compound group; data then holds that DataItem array.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            reasonIfNotAllowed = null;
            data = null;

            DataItemQueryBuilder qb = new DataItemQueryBuilder();
            qb.AddCondition(DataItemXMLAttrs.Highlighted, CompareOptions.Equal, true);
            qb.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.SequenceCoverageMap);
            qb.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, ItemGroup.Compound);
            DataItem[] selectedItems = appState.DataHeirarchy.QueryForDataItems(qb);

            // With an empty result, data stays null and the reason says no result sequence is
            // highlighted.
            if (selectedItems.Length > 0)
            {
                data = selectedItems;
                return true;
            }
            else
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.No_highlighted_resultsequence);
                return false;
            }
        }
        #endregion
    }
}
