/*
 * Sets or clears the user checkmark on the selected analysis nodes. IsCommandAllowed returns the
 * selected items of type Node, and DoSpecialized checks that again at execution time. It then
 * applies UserCheckedMarked or UserCheckedUnMarked to each item through CheckMarkDataItem,
 * recording the changes in GeneratedActions.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Toggles the checkmark state of a data item
	/// </summary>
	[CommandClass("CmdSetCheckMarkStateForAnalysisNodes")]
    public class CmdSetCheckMarkStateForAnalysisNodes : QualCommandBase
    {
        /// <summary>
        /// True marks the nodes and false unmarks them. This is the only value kept for re-creating
        /// the command.
        /// </summary>
        private bool m_checkMarkState;

        /// <summary>
        /// Constructor to set the checkmark state of one or more analyses
        /// </summary>
        /// <param name="checkMarkState"></param>
        public CmdSetCheckMarkStateForAnalysisNodes(AppManager appManager, bool checkMarkState) : base(appManager)
        {
            m_checkMarkState = checkMarkState;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_checkMarkState };
        }

        internal override void DoSpecialized()
        {
            IUserMessage message;
            object data;
            // Works on the selection at execution time, as returned by IsCommandAllowed.
            if (!CmdSetCheckMarkStateForAnalysisNodes.IsCommandAllowed(m_App, m_DataHierarchy, out message, out data))
            {
                throw new MSDAApplicationException(message);
            }

            DataItem[] selectedItems = (DataItem[])data;
            for (int i = 0; i < selectedItems.Length; i++)
            {
                DataItem itemToCheckMark = selectedItems[i];
                // The stored flag picks the target state for each item. Unlike the general
                // checkmark command, this one does not set the user-requested state on the item.
                if (m_checkMarkState)
                {
                    CheckMarkDataItem(itemToCheckMark.ItemID, CheckMarkStatus.UserCheckedMarked, GeneratedActions);
                }
                else
                {
                    CheckMarkDataItem(itemToCheckMark.ItemID, CheckMarkStatus.UserCheckedUnMarked, GeneratedActions);
                }
            }
        }

        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.equals, true);
            // Limits the result to analysis nodes, so selected spectra or other child items are
            // ignored.
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.equals, ItemType.Node);
            DataItem[] selectedItems = dataHierarchy.QueryForDataItems(queryBuilder);

            // With no analysis node selected, the command is refused and data stays null.
            if (selectedItems.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoAnalysisNodesSelected);
                return false;
            }
            data = selectedItems;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}
