/*
 * Re-normalizes every spectrum or every chromatogram in the data hierarchy, choosing between them
 * by the item type given to the constructor. That type is also the command's only recorded
 * parameter.
 */
using System;

using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Command to report and if neccessary, renormalize all items in the data heirarchy.
	/// </summary>
	[CommandClass("CmdReNormalize")]
	public class CmdReNormalize : QualCommandBase
	{
		ItemType m_itemType;

		public CmdReNormalize(AppManager appManager, ItemType forDataType)
			: base(appManager)
		{
			m_itemType = forDataType;
		}
		
		public override object[] GetParameters()
		{
			return new object[] {m_itemType};
		}

		internal override void DoSpecialized()
		{
			// Any other item type is refused with an ArgumentException before any work starts.
			if ((m_itemType != ItemType.Spectrum) && (m_itemType != ItemType.Chromatogram))
				throw new ArgumentException("Only spectra or chromatograms can be normalized ");

			ReNormalize(m_itemType, GeneratedActions, SpecType.NotSpectrum);
		}
	}
}
