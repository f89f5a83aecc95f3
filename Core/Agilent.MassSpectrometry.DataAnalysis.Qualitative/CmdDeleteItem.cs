using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command for deleting a single item id from the data heirarchy.
    /// </summary>
    [CommandClass("CmdDeleteItem")]
    public class CmdDeleteItem : QualCommandBase
    {
        int m_dataItemId;
        public CmdDeleteItem(AppManager appManager, int dataItemId)
            : base(appManager)
        {
            m_dataItemId = dataItemId;
        }

        public override object[] GetParameters()
        {
            return new object[]
              {
                  m_dataItemId
              };
        }

        internal override void DoSpecialized()
        {
            object dataAuth;
            IUserMessage message;
            if (IsCommandAllowed(m_AppManager, m_dataItemId, out message, out dataAuth) == false)
            {
                throw new MSDAApplicationException(message);                
            }
            DataItem dataItem = dataAuth as DataItem;

            //
            // Delete the node
            //
            DeleteNode(dataItem, GeneratedActions, false);

            //Update description
            Description = string.Format(AppLogic.Resources.CommandDescriptions.DeleteItem_0, dataItem.ItemID);


        }

        /// <summary>
        /// This is conceptually a static function, but the design of the Command Framework
        /// foils the idea of static functions.
        /// </summary>
        /// <param name="appState"></param>
        /// <returns></returns>
        /// <remarks>
        /// IsCommandAllowed has to be implimented in each command to get the
        /// context specific information about the command as well as provide a higher
        /// level check that the command would succeed.
        /// </remarks>
        public static bool IsCommandAllowed(AppManager appState, int dataItemId, out IUserMessage reasonIfNotAllowed,
            out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            //
            // Any checks that indicate the command isn't completable.
            //
            DataItem dataItem = appState.DataHeirarchy.GetDataItem(dataItemId);
            // Only the item's existence is checked; no type or deletable flag is tested.
            if (dataItem != null)
            {
                data = dataItem;
                return true;
            }
            else
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSuchDataItem);
                return false;
            }
        }
    }
}
