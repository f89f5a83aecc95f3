/*
 * Toggles the check mark of one data item and records the change in GeneratedActions. An item
 * whose state is None is left alone. A checked item becomes Clear, and any other state becomes
 * CheckMark. The command description is set to match, then the item is flagged as set by user
 * request.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Sets the specifed DataItem into the "Marked" state.
    /// </summary>
    [CommandClass("CmdMarkDataItem")]
    public class CmdMarkDataItem : QualCommandBase
    {
        /// <summary>
        /// Id used both to read the current state and to apply the new one.
        /// </summary>
        private int m_iDataItemId;

        public CmdMarkDataItem(AppManager appManager, int iDataItemId)
            : base(appManager)
        {
            m_iDataItemId = iDataItemId;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_iDataItemId };
        }

        internal override void DoSpecialized()
        {
            DataItem dataItem = m_DataHierarchy.GetDataItem(m_iDataItemId);
            // None means the item takes no check mark, so the command changes nothing and records
            // no actions.
            if (dataItem.CheckMarkState == CheckMarkStatus.None)
                return;

            CheckMarkStatus eNewState;
            // Only CheckMark leads to Clear; Clear and any other non-None state fall to the else
            // branch and become CheckMark.
            if (dataItem.CheckMarkState == CheckMarkStatus.CheckMark)
            {
                eNewState = CheckMarkStatus.Clear;
                Description = string.Format(AppLogic.Resources.CommandDescriptions.Uncheck_0, dataItem.Description);
            }
            else
            {
                eNewState = CheckMarkStatus.CheckMark;
                Description = string.Format(AppLogic.Resources.CommandDescriptions.Checked_0, dataItem.Description);
            }

            // The state change goes first; the user-request flag below is set on the same item
            // afterwards.
            CheckMarkDataItem(m_iDataItemId, eNewState, GeneratedActions);
            // Tell the DataHierarchy that the user requested this check mark state.
            m_DataHierarchy.GetDataItem(m_iDataItemId).SetUserRequestedCheckMarkState(true, GeneratedActions);
        }

    }
}
