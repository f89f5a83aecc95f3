/*
 * Makes a chosen hit of a chosen bio-match result the best one for a compound, then brings the
 * compound and its linked data in line with the new choice. IsCommandAllowed accepts any state, so
 * the only validation is in DoSpecialized, where items that are not compounds cause a plain
 * Exception.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using Agilent.MassSpectrometry.CommandModel;
    using Agilent.MassSpectrometry.DataAnalysis.Actions;
    

    using Commanding;

    [CommandClass("CmdChangeBestMatch")]
    [Serializable]
    public class CmdChangeBestMatch : QualCommandBase
    {

        private int m_dataItemId;
        private int m_bioMatchResultId;
        private int m_bioMatchHitId;

        public CmdChangeBestMatch(AppManager appManager, int dataItemId, int bioMatchResultId, int bioMatchHitId)
            : base(appManager)
        {
            m_dataItemId = dataItemId;
            m_bioMatchResultId = bioMatchResultId;
            m_bioMatchHitId = bioMatchHitId;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_dataItemId, m_bioMatchResultId, m_bioMatchHitId };
        }

        // Actual command implementation
        internal override void DoSpecialized()
        {
            IUserMessage msg;
            object data;
            if (!IsCommandAllowed(m_AppManager, out msg, out data))
            {
                throw new MSDAApplicationException(msg);
            }

            // The item is looked up by ID here instead of being taken from the allow check, whose
            // data is always null.
            DataItem dtSelected = m_AppManager.DataHeirarchy.GetDataItem(m_dataItemId);

            if (dtSelected.ItemType == ItemType.Compound)
            {
                ChangeBestMatchForCpd(dtSelected);
            }
            else
            {
                throw new Exception("Invalid type " + dtSelected.ItemType);
            }

        }

        private void ChangeBestMatchForCpd(DataItem dtSelected)
        {
            // The compound's bio-match results are found by asking its result list for the
            // IBioMatchResultList type.
            ICompound cmpd = dtSelected.InnerDataObject as ICompound;
            IBioMatchResultList resultList = cmpd.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
            // A compound with no bio-match results is left untouched: only a warning is traced and
            // no actions are generated.
            if (resultList == null)
            {
                System.Diagnostics.Trace.WriteLineIf(Ts.TraceWarning, "BioMatchResultList were null");
                return;
            }

            DataActionItem aiUpdate = GeneratedActions.StartDataItemUpdate(DataAction.BioMatchResultBestResultChange, dtSelected);
            
            // The best flag and the compound's own fields both change inside one update bracket;
            // UpdateFromResults lets the compound pick up the new best hit before the action ends.
            resultList.SetAsBest(m_bioMatchResultId, m_bioMatchHitId);
            cmpd.UpdateFromResults();

            GeneratedActions.EndDataItemUpdate(aiUpdate);

            // These follow-up steps run after the update, so they work from the already changed
            // compound: chromatogram correlation by peak label, compound label onto FX data,
            // description refresh and save flag.
            CorrelateCompoundChromByPkLabel(dtSelected, GeneratedActions);
            SetCpdFXDataWithCpdlabel(dtSelected, GeneratedActions);
            m_DataHierarchy.RefreshDescription(dtSelected, GeneratedActions);
            m_DataHierarchy.SetSaveNeeded(dtSelected, true, GeneratedActions);

        }
        
        public static bool IsCommandAllowed(AppManager appState,
                                            out IUserMessage reasonIfNotAllowed,
                                            out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}
