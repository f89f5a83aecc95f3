using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.IdentificationImpl;
using Agilent.MassSpectrometry.DataAnalysis.Integration;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    // compares the formula fields of 2 targets an put them into an order
    internal class FbfTargetFormulaComparer : IComparer<FbfTarget>
    {
        public int Compare(FbfTarget x, FbfTarget y)
        {
            // Returning early on the same reference also covers both arguments being null.
            if (Object.ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null || y == null)
            {
                if (x == null && y == null)
                {
                    return 0; // shoudl never happen
                }
                // Null targets sort before non-null ones, the same in every comparer here.
                if (x == null)
                {
                    return -1;
                }
                return 1;
            }

            // String.Compare is culture-sensitive and puts a null formula first.
            return String.Compare(x.Formula, y.Formula);
        }
    }
    /// <summary>
    /// Compare targets by compound name.
    /// </summary>
    internal class FbfTargetCpdNameComparer : IComparer<FbfTarget>
    {
        #region IComparer<FbfTarget> Members

        public int Compare(FbfTarget x, FbfTarget y)
        {
            if (Object.ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null || y == null)
            {
                if (x == null && y == null)
                {
                    return 0; // shoudl never happen
                }
                if (x == null)
                {
                    return -1;
                }
                return 1;
            }
            // null string sorts first
            if (x.CpdName == null)
            {
                if (y.CpdName == null)
                {
                    return 0; // shoudl never happen
                }
                return -1;
            }
            if (y.CpdName == null)
            {
                return 1;
            }

            return String.Compare(x.CpdName, y.CpdName);

        }

        #endregion
    }
    /// <summary>
    /// Sorts by ascending RT with NaN retention times placed last, so targets with no RT fall to
    /// the end.
    /// </summary>
    internal class FbfTargetRtComparer : IComparer<FbfTarget>
    {
        #region IComparer<FbfTarget> Members

        public int Compare(FbfTarget x, FbfTarget y)
        {
            if (Object.ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null || y == null)
            {
                if (x == null && y == null)
                {
                    return 0; // shoudl never happen
                }
                if (x == null)
                {
                    return -1;
                }
                return 1;
            }

            bool thisIsNan = Double.IsNaN(x.RT);
            bool thatIsNaN = Double.IsNaN(y.RT);

            // A NaN RT counts as larger than any number, so unknown times sort after known ones.
            if (thisIsNan)
            {
                if (thatIsNaN) return 0;
                else return 1;
            }
            if (thatIsNaN) return -1;

            return x.RT.CompareTo(y.RT);
        }

        #endregion
    }

    /// <summary>
    /// Orders targets by DatabaseIdx; a target that is not a DatabaseTgt, null included, sorts
    /// first.
    /// </summary>
    internal class FbfTargetDbIdxComparer : IComparer<FbfTarget>
    {
        #region IComparer<FbfTarget> Members

        public int Compare(FbfTarget x, FbfTarget y)
        {
            if (Object.ReferenceEquals(x, y))
            {
                return 0;
            }
            DatabaseTgt xd = x as DatabaseTgt;
            DatabaseTgt yd = y as DatabaseTgt;
            if (xd == null || yd == null)
            {
                if (xd == null && yd == null)
                {
                    return 0; // shoudl never happen
                }
                if (xd == null)
                {
                    return -1;
                }
                return 1;
            }

            return xd.DatabaseIdx.CompareTo(yd.DatabaseIdx);
        }

        #endregion
    }
    /// <summary>
    /// Orders targets by ID; cleared targets hold -1 and sort before assigned IDs.
    /// </summary>
    internal class FbfTargetIdComparer : IComparer<FbfTarget>
    {
        #region IComparer<FbfTarget> Members

        public int Compare(FbfTarget x, FbfTarget y)
        {
            if (Object.ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null || y == null)
            {
                if (x == null && y == null)
                {
                    return 0; // shoudl never happen
                }
                if (x == null)
                {
                    return -1;
                }
                return 1;
            }

            return x.ID.CompareTo(y.ID);
        }

        #endregion
    }


    /// <summary>
    /// Description of FbfTarget.
    /// </summary>
    public class FbfTarget
    {
        public string CpdName;
        // three-level error signaling of the target
        public FbfErrorFlag Flags;
        public FbfProcessingStage Stage;    // The degree to which the target has been analyzed. 

        private bool m_hasSpecialElements;
        /// <summary>
        /// HasSpecialElements is cached from this, so assign it only through the Formula setter.
        /// </summary>
        private string m_formula;
        /// <summary>
        /// Specified by BDA file or created from the pcdl database entry.
        /// </summary>
        public string Formula
        {
            get
            {
                return m_formula;
            }
            set
            {
                m_formula = value;
                m_hasSpecialElements = false;
                // The setter reads value.Length, so assigning null throws; Clear assigns
                // String.Empty.
                if (m_formula.Length > 0)
                {
                    m_hasSpecialElements = MsUtilities.FormulaHasSpecialElements(m_formula);
                }
            }
        }
        /// <summary>
        /// True if the formula has X and/or Y element atoms.
        /// </summary>
        public bool HasSpecialElements
        {
            get { return m_hasSpecialElements; }
        }
        /// <summary>
        /// Specified by target list or pcdl database
        /// </summary>
        public int ID;
        /// <summary>
        /// Non-null only if isoformula case. Only set in isoformula case for the hidden Master Target.
        /// These will be targets with the same name but different compositions of special elements S.1-3 (and no other elems than X,Y, and's).
        /// eg isoformula 'CC(S1C3)(S2C1D1)'.
        /// </summary>
        public List<FbfTarget> IsoformulaicTargets;
        /// <summary>
        /// Encapsulated, must be non-zero to do any work.
        /// </summary>
        public int MaxHits;
        /// <summary>
        /// Neutral mass of the target.
        /// </summary>
        public double NeutralMass;
        /// <summary>
        /// the rt of the compounnd (if any) in the database
        /// </summary>
        public double RT;
        /// <summary>
        /// default= Unspecified.
        /// </summary>
        public TargetType TargetType;
        /// <summary>
        /// A target  for each parameterized ion species in ISSName.
        /// </summary>
        public List<IonSpeciesTarget> PosIonTargets;
        /// <summary>
        /// Range of EIC src xchrom retention mz ranges implied by the subset of PosIonTargets with non-zero EICMzList 
        /// fields and their RT ranges split into output chemstation chunks.
        /// </summary>
        public IEicRtMzRanges PosEicRtMzRanges;
        /// <summary>
        /// null unless Stage = HasBeenExtracted.
        /// </summary>
        public IBDAChromData PosEic;
        public ILwChromPeakList PosEicPeakList;
        /// <summary>
        /// Cistron optimizer hitlist is actually a list of compounds in a given ionspecies for each target - here, a 'hit' is an effigy 
        /// compound with a single ionspecies and no coelution spectrum and peak has an rt range and mz.
        /// Map the DeconvList member to the PosHitList here
        /// </summary>
        public List<FbfHitCandidate> PosHits;
        /// <summary>
        /// Parallel to hits - => any error flags for each hit relevant to resolving the polarity into the moflteing pass.
        /// </summary>
        public List<FbfErrorFlag> PosHitErrors;

        #region generalize negative ion data 1/9/07
        /// <summary>
        /// One per ionspecies in ISSName.
        /// </summary>
		public List<IonSpeciesTarget> NegIonTargets;
		public IEicRtMzRanges NegEicRtMzRanges;
        /// <summary>
        /// await Extraction
        /// </summary>
		public IBDAChromData NegEic;
		public ILwChromPeakList NegEicPeakList;
        // can't figure if these should be separate from either, or part of, the eic results 
        /// <summary>
		/// Each hit has a peaklist of z,mz, and (potentially) spectra or a mass fingerprint.
        /// </summary>
        public List<FbfHitCandidate> NegHits;
        /// <summary>
        /// Parallel to hits - => any error flags for each hit relevant to resolving the polarity into the moflteing pass.
        /// </summary>
        public List<FbfErrorFlag> NegHitErrors;
        #endregion

        /// <summary>
        /// From Merging the above, zipping their newEicS to A, etc
        /// </summary>
		public IBDAChromData MergedEic;
		public ILwChromPeakList MergedEicPeakList;
        // comined list of hits adaptd according to coelution. Units are fragment count and mz score
        /// <summary>
        /// From Merging the above, zipping their new hits to A, etc.
        /// </summary>
        public List<FbfMergedHitCandidate> MergedHits;

        /// <summary>
        /// 2006 - 08 - 10 for compound coelution by match to extracted spectra; inserted here by mild hack for pc fix build.
        /// </summary>
        public List<double> FragmentIons;
        /// <summary>
        /// June 08 SNH combined column bleed removal and se/diag fragment ion confirming into FbF.
        /// </summary>
        public double ReferenceIon;

        /// <summary>
            /// All are initialized when objs are inserted into target DB list - so make values are sensible at that time
            /// </summary>
        public FbfTarget()
        {
            // Clear allocates every list, so a new target never holds a null list.
            Clear();
        }
        public void Clear()
        {
            CpdName= null;
            Flags= FbfErrorFlag.NoFlags;
            Formula= String.Empty;
            Stage= FbfProcessingStage.NotStarted;
            // -1 marks a target with no ID assigned.
            ID = -1;
            // Zero means no hits are allowed until a caller sets MaxHits.
            MaxHits = 0;
            NeutralMass = double.NaN;
            RT= Double.NaN;
            TargetType= TargetType.Unspecified;
            IsoformulaicTargets= null;
            // Existing lists are emptied and their items cleared rather than replaced, so outside
            // holders of the list see it emptied.
            if (PosIonTargets== null)
                PosIonTargets= new List<IonSpeciesTarget>();
            else
            {
                foreach (IonSpeciesTarget ispec in PosIonTargets)
                    ispec.Clear();
                PosIonTargets.Clear();
            }
            if (NegIonTargets== null)
                NegIonTargets= new List<IonSpeciesTarget>();
            else
            {
                foreach (IonSpeciesTarget ispec in NegIonTargets)
                    ispec.Clear();
                NegIonTargets.Clear();
            }
            if (PosEicRtMzRanges== null)
                PosEicRtMzRanges= new EicRtMzRanges();
            else
                PosEicRtMzRanges.Clear();
            if (NegEicRtMzRanges== null)
                NegEicRtMzRanges= new EicRtMzRanges();
            else
                NegEicRtMzRanges.Clear();

            PosEic = null;
            NegEic = null;
            PosEicPeakList = null;
            NegEicPeakList = null;
            if (PosHits == null) PosHits = new List<FbfHitCandidate>();
            else
            {
                foreach (FbfHitCandidate h in PosHits)
                    h.Clear();
                PosHits.Clear();
            }
            // The error lists are replaced rather than emptied, unlike the hit lists they run
            // parallel to.
            PosHitErrors = new List<FbfErrorFlag>();
            if (NegHits == null) NegHits = new List<FbfHitCandidate>();
            else
            {
                foreach (FbfHitCandidate h in NegHits)
                    h.Clear();
                NegHits.Clear();
            }
            NegHitErrors = new List<FbfErrorFlag>();

            MergedEic = null;
            MergedEicPeakList = null;
            if (MergedHits == null) MergedHits = new List<FbfMergedHitCandidate>();
            else
            {
                foreach (FbfMergedHitCandidate h in MergedHits)
                    h.Clear();
                MergedHits.Clear();
            }
            FragmentIons = new List<double>();
            ReferenceIon = Double.NaN;
        }
    }

    /// <summary>
    /// A target that comes from a database row.
    /// </summary>
    public class DatabaseTgt : FbfTarget
    {
        public int DatabaseIdx;
        public DataRow DatabaseRow;
        public DatabaseTgt() : base()
        {
            // -1 means no database row assigned; FbfTargetDbIdxComparer sorts such targets first.
            DatabaseIdx = -1;
            DatabaseRow = null;
        }
    }
    /// <summary>
    /// Fragment ion information for a target.
    /// </summary>
    public class FragTarget
    {
        /// <summary>
        /// From  for SignalToNoise feature
        /// </summary>
        public List<double> FragmentIons;
        /// <summary>
        /// referenceIons for column bleed removal feature 
        /// </summary>
        public double ReferenceIons;
        public double TgtCpdRT;
        public string ParentCpdName;
    }


    /// <summary>
    /// A target for an existing compound.
    /// </summary>
    public class CpdTarget : DatabaseTgt
    {
        /// <summary>
        /// Used to extract for isoformula search. Refers to some copy of the Bda current config params.
        /// </summary>
        public IDataAccess DataAccess;
        public CpdDetailsFindByFormula CpdDetails;
        public CpdTarget() : base()
        {
            // Set after the base constructor, whose Clear would otherwise reset TargetType to
            // Unspecified.
            TargetType = TargetType.ExistingCompound;
        }
    }
}
