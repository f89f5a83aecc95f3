/*
 * Highlights peaks inside one container data item. The array of item state changes is forwarded to
 * OnHighlightPeaks, and the generated actions are tagged with a pass-through object so listeners
 * receive it.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;
using CommonFilterControl;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdChangeHighlightPeaks")]
    public class CmdChangeHighlightPeaks : QualCommandBase
    {
        private ItemStateChangeParam m_stateChangeParam;
        private object m_passThroughTag;
        private int m_containerDataItemId;

        public CmdChangeHighlightPeaks(AppManager appManager, int containerDataItemId, ItemStateChangeParam stateChangeParam, object passThroughTag)
            : base(appManager)
        {
            m_stateChangeParam = stateChangeParam;
            m_passThroughTag = passThroughTag;
            m_containerDataItemId = containerDataItemId;
        }

        public override object[] GetParameters()
        {
            // The order returned here is state change, container id, tag, which differs from the
            // constructor's argument order.
            return new object[] {m_stateChangeParam, m_containerDataItemId, m_passThroughTag};
        }

        internal override void DoSpecialized()
        {
            // The tag is attached before OnHighlightPeaks runs, so every action it generates
            // carries the tag.
            this.GeneratedActions.Tag = m_passThroughTag; 
            OnHighlightPeaks(m_containerDataItemId, m_stateChangeParam.arrItemStateChange, GeneratedActions);
        }
    }
}
