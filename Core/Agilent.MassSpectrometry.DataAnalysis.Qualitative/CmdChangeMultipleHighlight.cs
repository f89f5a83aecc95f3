/*
 * Records a highlight-state change for several data items as one command. The constructors store
 * the change set, a pass-through tag and whether missing compound data should be extracted.
 * DoSpecialized hands these to the shared ChangeHighlightMultiDataItems helper, and the generated
 * actions carry the caller's tag.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdChangeMultipleHighlight")]
    public class CmdChangeMultipleHighlight : QualCommandBase
    {
        //fields
        private ItemStateChangeParam m_stateChangeParam;
        private object m_passThroughTag;
        /// <summary>
        /// Defaults to false with the three-argument constructor; only the four-argument
        /// constructor can turn on extraction of missing data for compounds.
        /// </summary>
        private bool m_extractMissingDataForCpd;
 
	    //constructors
        public CmdChangeMultipleHighlight(AppManager appManager, ItemStateChangeParam stateChangeParam, object passThroughTag) : base(appManager)
        {
            m_stateChangeParam = stateChangeParam;
            m_passThroughTag = passThroughTag;
            m_extractMissingDataForCpd = false;
        }
        public CmdChangeMultipleHighlight(AppManager appManager, ItemStateChangeParam stateChangeParam, object passThroughTag, bool extractMissingdata):base(appManager)
        {
            m_stateChangeParam = stateChangeParam;
            m_passThroughTag = passThroughTag;
            m_extractMissingDataForCpd = extractMissingdata;

        }
        //methods
        public override object[] GetParameters()
        {
            return new object[] { m_stateChangeParam, m_passThroughTag};
        }

        internal override void DoSpecialized()
        {
            // The tag is set before the highlight change so every action the helper adds to
            // GeneratedActions travels with the caller's tag.
            GeneratedActions.Tag = m_passThroughTag;


            this.ChangeHighlightMultiDataItems(m_stateChangeParam.arrItemStateChange, m_extractMissingDataForCpd, GeneratedActions);


        }
    }
}
