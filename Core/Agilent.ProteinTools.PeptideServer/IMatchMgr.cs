/*
 * Declares the matching service contract. MatchDigest matches digest entries against compounds and
 * returns digest match results. The two synthetic methods match either a sequence or a plain
 * double array, and also report purity, peak width and isotope clusters through out parameters.
 */
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.PeptideServer
{
	#region IMatchMgr
	public interface IMatchMgr
	{
		DigestMatchInformationCollection MatchDigest(DigestInformationCollection arrDigestList, CompoundInformation[] arrCompList, MatchParameters matchParams, MatchSetCollection arrEnumMassMatchSets, string[] arrDigestPredictedMods, SequenceInformation seqInfo);
        SyntheticMatchInformationCollection MatchSynthetic(SequenceInformation seqInfo, CompoundInformation[] arrCompList, MatchParameters matchParams, MatchSetCollection arrEnumMassMatchSets, out double intactPepPurity, out double intactPepRTPeakWidth, out DataDictionary_Sequence.CompIsotopeClusterInfo[] isotopeClusters);
        /// <summary>
        /// Takes the double array in place of a SequenceInformation and returns the same outputs as
        /// MatchSynthetic.
        /// </summary>
        SyntheticMatchInformationCollection MatchSyntheticMWs(double[] arrMWs, CompoundInformation[] arrCompList, MatchParameters matchParams, MatchSetCollection arrEnumMassMatchSets, out double intactPepPurity, out double intactPepRTPeakWidth, out DataDictionary_Sequence.CompIsotopeClusterInfo[] isotopeClusters);
    }
	#endregion
}
