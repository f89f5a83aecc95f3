/*
 * Applies one line definition to every selected item that can be colored, and flags the owning
 * analyses so their colors are saved. IsCommandAllowed returns the selected items, leaving out
 * folders and the saved crawler and mobility table groups. DoSpecialized colors an analysis node
 * through ApplyColorToAnalysis and any other item through SetColor, recording the changes in
 * GeneratedActions.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Colors the specified items
	/// </summary>
	[CommandClass("CmdSetDisplayColor")]
    public class CmdSetDisplayColor : QualCommandBase
    {
			/// <summary>
			/// The line definition applied to each item, and the only value kept for re-creating
			/// the command.
			/// </summary>
			private ILineDefinition m_lineDefinition;

        /// <summary>
        /// Constructor colors the specified items with the colorToSet
        /// </summary>
        /// <param name="colorToSet"></param>
        public CmdSetDisplayColor(AppManager appManager, ILineDefinition colorToSet) : base(appManager)
        {
            m_lineDefinition = colorToSet;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_lineDefinition };
        }

        internal override void DoSpecialized()
        {
            IUserMessage message;
            object data;
            // Runs the same selection query used to enable the command, so the current selection
            // decides which items are colored.
            if (!CmdSetDisplayColor.IsCommandAllowed(m_App, m_DataHierarchy, out message, out data))
            {
                throw new MSDAApplicationException(message);
            }

            DataItem[] selectedDataItems = (DataItem[])data;
            foreach (DataItem dataItem in selectedDataItems)
            {
                // A node is colored through its analysis data source id, while other items are
                // colored one at a time.
                if (dataItem.ItemType == ItemType.Node)
                {
                    ApplyColorToAnalysis(new int[] { dataItem.DataSourceID }, m_lineDefinition, GeneratedActions);

                }
                else // no children spectra to handle
                {
                    SetColor(dataItem, m_lineDefinition, GeneratedActions);
                }

                // mark the analysis so that its colors are saved
                Analysis analysis = m_DataFilesTable[dataItem.DataSourceID] as Analysis;

                if (analysis != null)
                {
                    // Marks the analysis so its colors are saved with it.
                    analysis.SaveColors = true;
                }
            }
        }

        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.equals, true);
            // Folders and saved crawler and mobility table groups are left out, so selecting only
            // those refuses the command.
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.notequals, ItemType.Folder);
            queryBuilder.AddCondition(DataItemXMLAttrs.Group, CompareOptions.notequals, ItemGroup.SavedCrawlerTables);
            queryBuilder.AddCondition(DataItemXMLAttrs.Group, CompareOptions.notequals, ItemGroup.SavedMobilityTables);
            DataItem[] selectedItems = dataHierarchy.QueryForDataItems(queryBuilder);

            if (selectedItems.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.CantAssignColorToSelection);
                return false;

            }
            data = selectedItems;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}
