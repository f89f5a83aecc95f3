using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// An IonSpeciesTarget contains features about a specific IonSpecies and comprises:
	/// 1) shorthand and longhand description of a molecule's ion species 
	/// 2) note as to whether that is for a monomer or a compound
	/// 3) predicted locations (m/z) of the peaks of a molecule's ion group
	/// 4) index history of where this species has been checked against
	///     an extract ion chroomatogram for the time history of the summed peak abudnances for the species and its isotopes.
	/// 5) a parsed representation of its electron and base counts.
	/// </summary>
	[Serializable]
	public class IonSpeciesTarget: ICloneable
	{
		FbfErrorFlag m_errorFlags;
		string m_speciesString;
		double m_lowestMz,m_baseMz;
		int m_z;
		IonPolarity m_polarity;
		double m_absMzToleranceMultiplier;
		List <SpectralPeak> m_specPeaks;	// Monoisotopic peaks aassociated with this ion species.
		/// <summary>
		/// The EIC mz list is meant to hold one mz per spectral band of width mztol or more for
		/// this species.
		/// </summary>
		List <double> m_eicMzList;	// Subset of non-overlapping monoisotopic peaks - one per spectral ban of width mztol or greater for this ion species.
		public IonSpeciesTarget()
		{
			Clear();
		}
		
		/// <summary>
		/// Clears members and allocates empty lists.
		/// </summary>
		public void Clear()
		{
			m_errorFlags= FbfErrorFlag.NoFlags;
			m_speciesString= string.Empty;
			m_lowestMz= 0;
			m_baseMz= 0;
			m_z= 0;
			m_polarity= IonPolarity.Unassigned;
			// 1 is the neutral start; the factory scales it by multimer count and charge.
			m_absMzToleranceMultiplier= 1;	// minimal multiplier - not intrinsicaly otherwise meaningful.
			m_specPeaks= new List <SpectralPeak>();
			m_eicMzList= new List<double>();
		}
			
		/// <summary>
		/// Stores (on the heap) predicted monoisotopic spectral peaks.
		/// </summary>
		public List <SpectralPeak>	PredictedPeaks
		{ 
			get { return m_specPeaks; } 
			set { m_specPeaks= value; } 
		}
		/// <summary>
		/// Lowest status value any of the extraction (source) mznone flags
		/// for the items in each item in EicMzList as of current time. 
		/// The status of the Flags is typically set according to caller semantics,
		/// so changes can happen between whenever to get a more up-to-date value
		/// of these flags when their values are examined.
		/// </summary>
		public FbfErrorFlag Flags
		{
			get { return m_errorFlags; }
			set { m_errorFlags= value; }
		}
		/// <summary>
		/// Monoisotopic mzs that have yet to be used to extract from the ms data as of the current time.
		/// </summary>
		public List <double> EicMzList
		{
			get { return m_eicMzList; } 
			set { m_eicMzList= value; }
		}
		/// <summary>
		/// The charge state status of the species. This can be a signed value. Users should inspect the value of
		/// the IonPolarity member to see whether the Z value is a negative or positive inoization dimension.
		/// </summary>
		public int Z
		{
			get { return m_z; }
			set { m_z= value; }
		}
		/// <summary>
		/// the Ion polarity status of this ion species.
		/// </summary>
		public IonPolarity IonPolarity
		{
			get { return m_polarity; }
			set { m_polarity= value; }
		}
		/// <summary>
		/// Assigned name of species parsed from the ISSTarget.
		/// </summary>
		public string SpeciesString
		{
			get { return m_speciesString; } 
			set { m_speciesString= value; } 
		}
		/// <summary>
		/// A mz value associated with the maximal monoisotopic peak believed to exist with
		/// this species.
		/// </summary>
		public double BaseMz
        { 
            get { return m_baseMz; }
            set { m_baseMz= value; }
        }
		/// <summary>
		/// mz value specified as the lowest point in the EIC for this IonSpeciescurrently possible during
        /// etrac (extraction).
		/// </summary>
		public double LowestMz
		{ 
			get { return m_lowestMz; } 
			set { m_lowestMz= value; } 
		}
		/// <summary>
		/// Controlling parameter for mz tolerance of this ion species relative either to other things or
		/// to a priori parameters such as MZWindow (my nomenclature). When used, this multiplies the used mzTolerance
		/// to bound mz values for the EIC mz.
		/// </summary>
		public double AbsMzToleranceMultiplier
		{
			get { return m_absMzToleranceMultiplier; } 
			set { m_absMzToleranceMultiplier= value; } 
		}
		/// <summary>
		/// AQ implementation of ICloneable interface mtd.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			IonSpeciesTarget copy= new IonSpeciesTarget();
            copy.m_absMzToleranceMultiplier= m_absMzToleranceMultiplier;
            copy.m_baseMz= m_baseMz;
            copy.m_eicMzList= new List<double>(m_eicMzList);
            copy.m_errorFlags= m_errorFlags;
            copy.m_lowestMz= m_lowestMz;
            copy.m_polarity= m_polarity;
            copy.m_speciesString= m_speciesString;
            // Clone gets new lists but shares the SpectralPeak items with the original.
            copy.m_specPeaks= new List<SpectralPeak>(m_specPeaks);
            copy.m_z= m_z;

			return copy;
		}

	}
}
