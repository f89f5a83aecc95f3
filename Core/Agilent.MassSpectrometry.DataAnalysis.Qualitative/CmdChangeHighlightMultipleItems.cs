/*
 * Applies a batch of highlight-state changes to data items, then extracts MS actuals for the new
 * highlight state. The pass-through tag is placed on GeneratedActions first, so every action
 * produced carries it. The two constructors differ only in whether missing compound data is
 * extracted during the highlight change.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;
using CommonFilterControl;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdChangeHighlightMultipleItems")]
    public class CmdChangeHighlightMultipleItems : QualCommandBase
    {
        private ItemStateChangeParam m_stateChangeParam;
        private object m_passThroughTag;
       /// <summary>
       /// The three-argument constructor sets this to false, and GetParameters does not include it.
       /// </summary>
       private bool m_extractMissingDataForCpd;
        public CmdChangeHighlightMultipleItems(AppManager appManager, ItemStateChangeParam stateChangeParam, object passThroughTag)
            : base(appManager)
        {
            m_stateChangeParam = stateChangeParam;
            m_passThroughTag = passThroughTag; 
            m_extractMissingDataForCpd = false;
        }

        public CmdChangeHighlightMultipleItems(AppManager appManager, ItemStateChangeParam stateChangeParam,
                                                object passThroughTag, bool extractMissingdata)
            : base(appManager)
        {
            m_stateChangeParam = stateChangeParam;
            m_passThroughTag = passThroughTag;
            m_extractMissingDataForCpd = extractMissingdata;
        }

        public override object[] GetParameters()
        {
            // Only the state-change parameter and the tag are returned; the missing-data
            // extraction flag is not part of this array.
            return new object[] {m_stateChangeParam, m_passThroughTag };
        }

        internal override void DoSpecialized()
        {
            // The tag is set before any action is generated, so the highlight and extraction
            // actions all carry it.
            this.GeneratedActions.Tag = m_passThroughTag;
            ChangeHighlightMultiDataItems(m_stateChangeParam.arrItemStateChange, m_extractMissingDataForCpd, GeneratedActions);
            // MS actuals are extracted only after the highlight changes are applied, so extraction
            // sees the new state.
            ExtractMsActuals(GeneratedActions);
        }
    }
}
