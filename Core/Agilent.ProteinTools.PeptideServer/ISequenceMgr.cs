using System.Collections;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.PeptideServer
{
	#region ISequenceMgr
	/// <summary>
	/// Saves and loads sequence information files and computes the formula and masses of a
	/// sequence, of a part of it and of a loss/gain formula pair.
	/// </summary>
	public interface ISequenceMgr
	{
		void SaveSequenceInfo(string strFilePath, SequenceInformation seqInfo);

		SequenceInformation LoadSequenceInfo(string strFilePath, out bool bIsValid, out SequenceModificationCollection arrInvalidSeqMod, out SequenceLinkCollection arrInvalidSeqLink);

		void ComputeDeltaMass(string strLossFormula, string strGainFormula, out double dDeltaMonoM, out double dDeltaAvgM, out double dDeltaApexM);

		void ComputeAllSequenceInfo(SequenceInformation seqInfo, out string strFormula, out double dMonoMass, out double dAvgMass, out double dApexMass);

		void ComputeSelectedSubSequenceInfo(SequenceInformation seqInfo, string strSeqStartPosition, string strSeq, SequenceModificationCollection arrSeqMod, out double dMonoMass, out double dAvgMass, out double dApexMass);

		void GetSeqInfoElementList(SequenceInformation seqInfo, out SortedList elementList);
	}
	#endregion
}
