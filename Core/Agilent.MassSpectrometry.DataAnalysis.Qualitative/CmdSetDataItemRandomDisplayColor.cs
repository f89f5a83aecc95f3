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
    [CommandClass("CmdSetDataItemRandomDisplayColor")]
    public class CmdSetDataItemRandomDisplayColor : QualCommandBase
    {
		#region private fields
		/// <summary>
		/// Only the ID is kept, so the colour is chosen when the command runs rather than when it
		/// is built.
		/// </summary>
		private int m_dataItemID;
		#endregion

		#region Constructors
        /// <summary>
        /// Constuctor for CmdSetDataItemRandomDisplayColor
        /// </summary>
        /// <param name="appManager">Application state for Non-MHQualitative</param>
        /// <param name="dataItemID">the id of the data item to color with the next color of the color cycle</param>
        public CmdSetDataItemRandomDisplayColor(AppManager appManager, int dataItemID)
            : base(appManager)
        {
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
            // Colour is not part of the parameters, so replaying this command takes a fresh colour
            // from the cycle each time.
            return new object[] { m_dataItemID };
        }
        /// <summary>
        /// Command specific function does the command specific processing 
        /// </summary>
        internal override void DoSpecialized()
        {
			IUserMessage reasonIfNotAllowed;
			object data;
			// Same existence check as the fixed-colour command; an unknown ID throws before the
			// colour cycle is advanced.
			if (!IsCommandAllowed(m_AppManager, m_dataItemID, out reasonIfNotAllowed, out data))
			{
				throw new MSDAApplicationException(reasonIfNotAllowed);
			}

			DataItem di = data as DataItem;

			// Advances the shared colour cycle under this command's type name; the next colour is
			// consumed only after the item is known to exist.
			ILineDefinition newColor = m_AppManager.CommonColorCycle.NextLine(typeof(CmdSetDataItemRandomDisplayColor).Name);
			SetColor(di, newColor, GeneratedActions);
		}
		/// <summary>
		/// Returns true of the command is allowed to run, with the data to run.  Returns false with a human readable reason if the command is not allowed to run.
		/// </summary>
		public static bool IsCommandAllowed(AppManager appState, int dataItemID, out IUserMessage reasonIfNotAllowed, out object data)
		{
			data = null;
			reasonIfNotAllowed = null;

			// Null for an unknown ID; that is the only reason the command refuses to run.
			DataItem di = appState.DataHeirarchy.GetDataItem(dataItemID);
			if (di != null)
			{
				data = di;
				reasonIfNotAllowed = null;
				return true;
			}
			else
			{
				reasonIfNotAllowed = new QualUserMessage(QualMessage.CantAssignColorToSelection);
				return false;
			}
		}
        #endregion
    }
}
