/*
 * Records which library hit of a compound's combined identification results is the
 * collision-energy hit, then pushes the compound label onto its FX data. Only compound data items
 * are accepted, and a compound lacking ICombinedIDResultsPlus results is left unchanged.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	using System;
	using Agilent.MassSpectrometry.CommandModel;
	using Agilent.MassSpectrometry.DataAnalysis.Actions;
	using Commanding;

	[CommandClass("CmdChangeCollisionEnergyLibHit")]
	[Serializable]
	public class CmdChangeCollisionEnergyLibHit : QualCommandBase
	{

		private int m_dataItemId;
		private int m_hitId;

		public CmdChangeCollisionEnergyLibHit(AppManager appManager, int dataItemId, int hitId)
			: base(appManager)
		{
			m_dataItemId = dataItemId;
			m_hitId = hitId;
			// Sets the base-class m_enableUndo flag to false for this command.
			m_enableUndo = false;
		}

		public override object[] GetParameters()
		{
			return new object[] { m_dataItemId, m_hitId };
		}

		// Actual command implementation
		internal override void DoSpecialized()
		{
			IUserMessage msg;
			object data;
			if (!IsCommandAllowed(m_AppManager, m_dataItemId, out msg, out data)) {
				throw new MSDAApplicationException(msg);
			}

			DataItem di = data as DataItem;

			ICompound comp = di.InnerDataObject as ICompound;
			if (comp == null) {
				return;
			}

			ICombinedIDResultsPlus comIDRes = comp.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
			if (comIDRes == null) {
				return;
			}

			// The ID is set before the update bracket, and the bracket is opened and closed with
			// nothing inside, so the action only reports that the item changed.
			comIDRes.CollisionEnergyLibraryHitID = m_hitId;

			DataActionItem ai = GeneratedActions.StartDataItemUpdate(DataAction.CmdChangeCollisionEnergyLibHit, di);
			GeneratedActions.EndDataItemUpdate(ai);

			SetCpdFXDataWithCpdlabel(di, GeneratedActions);
		}

		public static bool IsCommandAllowed(AppManager appState,
											int dataItemId,
											out IUserMessage reasonIfNotAllowed,
											out object data)
		{
			data = null;
			reasonIfNotAllowed = null;
			// A missing item and a non-compound item both give the NoCompoundOrSpectrumSelected
			// message.
			DataItem dataItem = appState.DataHeirarchy.GetDataItem(dataItemId);
			if (dataItem != null && dataItem.ItemType == ItemType.Compound) {
				data = dataItem;
				return true;
			}
			reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundOrSpectrumSelected);
			return false;
		}
	}
}
