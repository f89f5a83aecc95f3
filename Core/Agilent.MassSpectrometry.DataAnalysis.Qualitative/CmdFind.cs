using Agilent.MassSpectrometry.CommandModel;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This command finds data items and shows them.
    /// </summary>
    [CommandClass("CmdFind")]
    public class CmdFind : QualCommandBase
    {
        private DataItemQueryBuilder m_query;
        private FindActions m_findActions;

        /// <summary>
        /// Initializes an instance of <see cref="CmdFind"/> class to execute the command.
        /// FindActions specifies what to do with the data items that are found.
        /// </summary>
        /// <param name="appManager">
        /// Instance of <see cref="AppManager"/> class that maintains state of the application
        /// </param>
        /// <param name="query">The query that selects the data items to find.</param>
        /// <param name="findActions">What to do with the data items that are found.</param>
        [CommandEntry]
        public CmdFind(AppManager appManager, DataItemQueryBuilder query, FindActions findActions)
            : base(appManager)
        {
            m_query = query;
            m_findActions = findActions;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_query, m_findActions };
        }

        /// <summary>
        /// Determines whether the command is allowed.
        /// </summary>
        /// <param name="appState">State of the app.</param>
        /// <param name="reasonIfNotAllowed">The reason if not allowed.</param>
        /// <param name="data">Additional data of the check.</param>
        /// <returns>
        /// 	<c>true</c> if [is command allowed] [the specified app state]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed,
            out object data)
        {
            return AllowWhenFilesAreOpen(appState, out reasonIfNotAllowed, out data);
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
                throw new MSDAApplicationException(reasonIfNotAllowed);

            DataItem[] dataItems = null;
            // ShowAll ignores the query and takes the whole tree under the root.
            if (m_findActions == FindActions.ShowAll)
            {
                dataItems = m_AppManager.DataHeirarchy.GetSubtreeDataItems(
                    ViewBase.RootItemId).ToArray();
            }
            else
            {
                dataItems = m_AppManager.DataHeirarchy.QueryForDataItems(m_query);
            }
            // When nothing is found, no show action is generated.
            if (dataItems.Length > 0)
            {
                bool showOnlyResults = false;
                if ((m_findActions == FindActions.ShowOnlyResults))
                    showOnlyResults = true;
                //if we have to show results, include the databrowsers.
                if (m_findActions == FindActions.ShowResults)
                {
                    DataItem[] resultItems = dataItems;
                    List<DataItem> allItems = new List<DataItem>();
                    for (int i = 0; i < resultItems.Length; i++)
                    {
                        List<DataItem> subTreeItems =
                            m_DataHierarchy.GetSubtreeDataItems(resultItems[i].ItemID);
                        for (int j = 0; j < subTreeItems.Count; j++)
                        {
                            allItems.Add(subTreeItems[j]);
                        }
                    }
                    dataItems = allItems.ToArray();
                }
                // Only ShowOnlyResults sets the flag, so ShowAll and ShowResults both pass false.
                ShowDataItems(dataItems, showOnlyResults, GeneratedActions);
            }
        }
    }
}
