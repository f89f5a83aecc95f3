using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Sets a random display color to the selected data items in UI
    /// </summary>
    [CommandClassAttribute("CmdSetRandomDisplayColor")]
    public class CmdSetRandomDisplayColor : QualCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CmdSetRandomDisplayColor"/> class.
        /// </summary>
        /// <param name="appManager"></param>
        public CmdSetRandomDisplayColor(AppManager appManager): base(appManager)
        {
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[0] ;
        }
        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object command_data;
            
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out  command_data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem[] dataItems = (DataItem[])command_data;
            foreach (DataItem di  in dataItems)
            {
                // Every item takes the next entry from the shared colour cycle, so two items
                // coloured in one run get different colours.
                ILineDefinition color = m_AppManager.CommonColorCycle.NextLine (typeof(CmdSetRandomDisplayColor).Name);
                SetColor(di, color, GeneratedActions);
                Analysis a = m_DataFilesTable[di.DataSourceID] as Analysis;
                // Turning on SaveColors makes the analysis write its colours to the colour file;
                // items with no analysis are still recoloured.
                if (a != null)     //we colored one set of data - need to save it to the color file
                {
                    a.SaveColors = true;
                }
            }
        }




        /// <summary>
        /// Determines whether this command can be done
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            
            DataItemQueryBuilder bldr = new DataItemQueryBuilder();
            bldr.AddCondition(DataItemXMLAttrs.selected, CompareOptions.Equal, true);
            // The query leaves out categories, predicted and scaled spectra, and unknown items,
            // because these cannot be given a colour.
            bldr.AddCondition(DataItemXMLAttrs.itemType, CompareOptions.NotEqual, ItemType.Category);
            bldr.AddCondition(DataItemXMLAttrs.group, CompareOptions.NotEqual, ItemGroup.PredictedSpectrum);
            bldr.AddCondition(DataItemXMLAttrs.group, CompareOptions.NotEqual, ItemGroup.ScaledSpectrum);
            bldr.AddCondition(DataItemXMLAttrs.itemType, CompareOptions.NotEqual, ItemType.Unknown);
            DataItem[] dataItems = appState.DataHeirarchy.QueryForDataItems(bldr);
            // When nothing qualifies, the command is refused with a message rather than running as
            // a no-op.
            if (dataItems.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.CantAssignColorToSelection);
                return false;
            }
            data = dataItems;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}//End namespace
