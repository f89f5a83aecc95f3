/*
 * Sets or clears the user checkmark on the selected items that can be checkmarked. DoSpecialized
 * runs the IsCommandAllowed query again against the selection at execution time. It turns the
 * stored flag into UserCheckedMarked or UserCheckedUnMarked and applies that state to each item
 * found. Each change is recorded in GeneratedActions.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Toggles the checkmark state of a data item
	/// </summary>
	[CommandClass("CmdSetCheckMarkState")]
    public class CmdSetCheckMarkState : QualCommandBase
    {
        /// <summary>
        /// True marks the items and false unmarks them. This is the only value kept for re-creating
        /// the command.
        /// </summary>
        private bool m_checkMarkState;

        /// <summary>
        /// Constructor to set the checkmark state of a dataset.
        /// </summary>
        /// <param name="checkMarkState"></param>
        public CmdSetCheckMarkState(AppManager appManager, bool checkMarkState) : base(appManager)
        {
            m_checkMarkState = checkMarkState;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_checkMarkState };
        }
        #region IImatDoCommand Members

        internal override void DoSpecialized()
        {
            IUserMessage message;
            object data;
            // The items are found again from the current selection, so the flag is the only
            // parameter needed.
            if (!CmdSetCheckMarkState.IsCommandAllowed(m_App, m_DataHierarchy,out message,out data))
            {
                throw new MSDAApplicationException(message);
            }

            DataItem[] dataItemsToMark = (DataItem[]) data;
            CheckMarkStatus targetState;
            if (m_checkMarkState)
            {
                targetState = CheckMarkStatus.UserCheckedMarked;
            }
            else
            {
                targetState = CheckMarkStatus.UserCheckedUnMarked;
            }
            for (int i = 0; i < dataItemsToMark.Length ; i++)
            {
                DataItem itemToCheckMark = dataItemsToMark[i];
                // Sets the checkmark by item id and then flags the item as holding a
                // user-requested state. Both changes go into GeneratedActions.
                CheckMarkDataItem(itemToCheckMark.ItemID, targetState, GeneratedActions);
                itemToCheckMark.SetUserRequestedCheckMarkState(true, GeneratedActions);
            }
        }

        #endregion

        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.equals, true);
			// Items whose status is NotCheckMarkable are excluded, so only checkmarkable selected
			// items are returned.
			queryBuilder.AddCondition(DataItemXMLAttrs.CheckMarkStatus, CompareOptions.notequals, CheckMarkStatus.NotCheckMarkable);
            DataItem[] selectedItems = dataHierarchy.QueryForDataItems(queryBuilder);
			
            // With nothing eligible selected, the command is refused and data stays null.
            if (selectedItems.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NothingSelectedToChangeCheckMark);
                return false;

            }
            data = selectedItems;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}
