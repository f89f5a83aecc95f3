using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /** 
    * <summary>
    * Command to set the color cycle for a given data item(s).
    * </summary> 
    */
    [CommandClass("CmdSetDataItemDisplayColor")]
    public class CmdSetDataItemDisplayColor : QualCommandBase
    {
		#region private fields
		/// <summary>
		/// Line definition applied as-is; the command never chooses a colour itself, so a null here
		/// is passed straight to SetColor.
		/// </summary>
		private ILineDefinition m_lineDefinition;
        private int m_dataItemID;
		#endregion

        #region Constructors
        /// <summary>
        /// Constuctor for CmdSetDataItemDisplayColor
        /// </summary>
        /// <param name="appManager">Application state for Non-MHQualitative</param>
        /// <param name="colorToSet">the line definition to give the data item</param>
        /// <param name="dataItemID">the id of the data item to color with the given color</param>
        public CmdSetDataItemDisplayColor(AppManager appManager, ILineDefinition colorToSet, int dataItemID)
            : base(appManager)
        {
            // Only stored here; whether the item exists is checked when the command runs, not at
            // construction.
            m_lineDefinition = colorToSet;
            m_dataItemID = dataItemID;
        }
        #endregion

        #region overrides of CommandBase members
        /// <summary>
        /// overrides the base class's method to return its parameters list
        /// </summary>
        /// <returns>returns an array of objects containing parameters </returns>
        public override object[] GetParameters()
        {
            // Order must match the constructor arguments after appManager, so a replayed command
            // gets the same colour and item.
            return new object[] { m_lineDefinition, m_dataItemID };
        }
        /// <summary>
        /// Command specific function does the command specific processing 
        /// </summary>
        internal override void DoSpecialized()
        {
			IUserMessage reasonIfNotAllowed;
			object data;
			// Re-checks at run time because the item may have been removed since the command was
			// created; an unknown ID throws instead of colouring nothing.
			if (!IsCommandAllowed(m_AppManager, m_lineDefinition, m_dataItemID, out reasonIfNotAllowed, out data))
			{
				throw new MSDAApplicationException(reasonIfNotAllowed);
			}

			DataItem di = data as DataItem;

            SetColor(di, m_lineDefinition, GeneratedActions);

        }
        /// <summary>
		/// Returns true of the command is allowed to run, with the data to run.  Returns false with a human readable reason if the command is not allowed to run.
		/// </summary>
		public static bool IsCommandAllowed(AppManager appState, ILineDefinition lineDefinition, int dataItemID, out IUserMessage reasonIfNotAllowed, out object data)
		{
			data = null;
			reasonIfNotAllowed = null;

			// A missing ID yields null rather than an exception, which is what the branch below
			// relies on.
			DataItem di = appState.DataHeirarchy.GetDataItem(dataItemID);
			if (di != null)
			{
				data = di;
				reasonIfNotAllowed = null;
				return true;
			}
			else
			{
				// Only failure case: no data item with this ID, reported with a user-facing
				// message.
				reasonIfNotAllowed = new QualUserMessage(QualMessage.CantAssignColorToSelection);
				return false;
			}
		}
        #endregion
    }
}
