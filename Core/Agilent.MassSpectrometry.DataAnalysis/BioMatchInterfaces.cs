/*
 * Declares two result-attribute interfaces for MS/MS matching. The first holds a matched
 * precursor's m/z, charge, energy and voltage settings, ion counts and scores. It owns a settable
 * list of the second, which describes each matched product ion's measured and calculated values,
 * charge, name and sequence.
 */
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// MS/MS details of a matched precursor.
	/// </summary>
	public interface IBioMatchMsMsDetails : IResultAttributes
	{
		double PrecursorMZ { get; set; }

		int PrecursorZ { get; set; }

		double CollisionEnergy { get; set; }

		double FragmentorVoltage { get; set; }

		double PrecursorTargetedMZ { get; set; }

		int BIonCount { get; set; }

		int YIonCount { get; set; }

		double BioMSMSScore { get; set; }

		double SPI { get; set; }

		double MatchedIonScore { get; set; }

		/// <summary>
		/// Exposed as a settable List, so implementations hand the list out and take one in by
		/// reference.
		/// </summary>
		List<IBioMatchProductIon> Fragments { get; set; }
	}

	/// <summary>
	/// A matched product ion.
	/// </summary>
	public interface IBioMatchProductIon : IResultAttributes
	{
		double ProductIonMeasuredMZ { get; set; }

		double ProductIonMZ { get; set; }

		double ProductIonMeasuredAbundance { get; set; }

		double MZDeltaPPM { get; set; }

		int ProductIonZ { get; set; }

		string ProductIonName { get; set; }

		string ProductIonSequence { get; set; }

		string AAonNTerm { get; set; }

		string AAonCTerm { get; set; }
	}
}
