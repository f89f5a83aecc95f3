using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command for deleting several item ids from the data heirarchy.
    /// </summary>
    [CommandClass("CmdDeleteItems")]
    public class CmdDeleteItems : QualCommandBase
    {
        /// <summary>
        /// Ids are kept as given, so a replay deletes the same items.
        /// </summary>
        int[] m_dataItemId;


        public CmdDeleteItems(AppManager appManager, int[] dataItemId)
            : base(appManager)
        {
            m_dataItemId = dataItemId;
        }


        /// <summary>
        /// Return the parameters used to create this command instance. 
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[]
          {
              m_dataItemId
          };
        }


        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            List<DataItem> data;
            if (IsCommandAllowed(this.m_AppManager, this.m_dataItemId,
                out reasonIfNotAllowed, out data) == false)
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            //
            // Delete the requested nodes
            //
            if (data!=null && data.Count>0)
            {
                DataItem[] dataItems = data.ToArray();
                // Compound labels are removed from chromatograms before the nodes go, while the
                // items are still in the hierarchy.
                RemoveCpdLabelFromChrom(dataItems, GeneratedActions);
                DeleteNodes(dataItems, GeneratedActions, false);
            }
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
        public static bool IsCommandAllowed(AppManager appState, int[] dataItemId, out IUserMessage reasonIfNotAllowed, out List<DataItem> data)
        {
            data = new List<DataItem>();
            reasonIfNotAllowed = null;
            // Validation fails at the first unknown id, and nothing is deleted; an empty array
            // passes with an empty list, and nothing is done.
            foreach (int dataId in dataItemId)
            {
                //
                // Any checks that indicate the command isn't completable.
                //
                DataItem requestedItem = appState.DataHeirarchy.GetDataItem(dataId);
                if (requestedItem == null)
                {
                    reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSuchDataItem);
                    return false;
                }
                data.Add(requestedItem);
            }
            return true;
        }
    }
}
