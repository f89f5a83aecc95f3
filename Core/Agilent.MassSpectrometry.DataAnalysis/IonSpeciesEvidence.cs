using System;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis.IdentificationImpl;
using Agilent.MassSpectrometry.DataAnalysis.Integration;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Evidence peaks and scores gathered for one ion species target.
    /// </summary>
    public class IonSpeciesEvidence
    {
        #region Public fields
        public IonSpeciesTarget IonSpeciesTarget;
        public double MassScore, AbundScore, SpacingScore, MsScore;
        public double[] MatchScores;
        /// <summary>
        ///  The sum of the measured peak abundances.
        /// </summary>
        public double SumAbundance;
        /// <summary>
        ///  The sum over all measured peaks of the product of abundance times the measured mz difference from
        /// the corresponding predicted value for that mz. This number is used normalize the SpacingScore relative to the
        /// other IonSpeciesTargets.
        /// </summary>
        public double SumWtdMzError;
        /// <summary>
        /// The peak from the EIC that was used as the basis for this set.
        /// </summary>
        public ILwMsPeak KeyPeak;
        /// <summary>
        /// A peak list containing the set of evidence peaks supporting the this IonSpeciesEvidence.
        /// This list contains the key peak as well as all its isotopes and corresponding dimer-related peaks.
        /// </summary>
        public ILwMsPeakList EvidencePeakList;
        #endregion Public fields

        #region Public interface
        /// <summary>
        /// Return the peak in the evidence list with the largest height, or null if the EvidenceList is null.
        /// </summary>
        public ILwMsPeak BasePeak
        {
            get
            {
                if (EvidencePeakList == null)
                {
                    return null;
                }
                // Starts below any real height, so the first peak is always taken; an empty list
                // returns null rather than throwing.
                double maxHt= -1;
                ILwMsPeak basePeak= null;
                for (int i= 0; i < EvidencePeakList.Count; i++)
                {
                    ILwMsPeak peak= EvidencePeakList[i];
                    // Strict greater-than keeps the first peak when several share the top height.
                    if (peak.Height > maxHt) { maxHt= peak.Height; basePeak= peak; }
                }
                return basePeak;
            }
        }
        /// <summary>
        /// Return the highest matchscore over all the candidate targets, or 0 if the MatchScores field is null.
        /// A double.NaN element in the MatchScores vector is ignored for this purpose.
        /// </summary>
        public double BestMatchScore
        {
            get
            {
                // Starting at 0 means negative scores never win and an all-NaN or empty array
                // reports 0.
                double maxMatchScore= 0;
                if (MatchScores != null)
                {
                    for (int i= 0; i < MatchScores.Length; i++)
                    {
                        if (!Double.IsNaN(MatchScores[i]) && MatchScores[i] > maxMatchScore) { maxMatchScore= MatchScores[i]; }
                    }
                }
                return maxMatchScore;
            }
        }

        /// <summary>
        /// Constructor that calls Clear().
        /// </summary>
        public IonSpeciesEvidence()
        {
            Clear();
        }
        /// <summary>
        /// Return the target index with the highest matchscore; or -1 if there are no MatchScores or there's only 1. Ignores  
        /// double.NaN element in the MatchScores vector.
        /// Slight glitch: because the first element in MatchScores is the CKwd peak, the target index
        /// corresponding to the bestMatchScore is one less than the MatchScores index.
        /// </summary>
        public int BestTgtIdx
        {
            get
            {
                int indx= -1;
                // A single score is the CKwd entry alone, so there is no target to pick.
                if (MatchScores == null || MatchScores.Length <= 1) return indx;

                // Starts at double.MinValue so a negative score can still be chosen, unlike
                // BestMatchScore.
                double maxMatchScore= double.MinValue;
                for (int i= 0; i < MatchScores.Length; i++)
                {
                    if (!Double.IsNaN(MatchScores[i]) && MatchScores[i] > maxMatchScore) 
                    { 
                        maxMatchScore= MatchScores[i];
                        // Index 0 of MatchScores is the CKwd peak, so MatchScores[3] maps to
                        // target 2; if index 0 wins the result is -1.
                        indx= i-1 ;
                    }
                }
                return indx;
            }
        }
        /// <summary>
        /// Set values to initial defaults
        /// </summary>
        public void Clear()
        {
            IonSpeciesTarget = null;
            MassScore= 0;
            AbundScore= 0;
            SpacingScore= 0;
            MatchScores= null;
            SumAbundance= 0;
            SumWtdMzError= 0;
            KeyPeak= null;
            // Allocates a fresh list rather than null, so BasePeak and LeastMzEvidence see an
            // empty list after Clear.
            EvidencePeakList= new LwMsPeakList();
        }
        /// <summary>
        /// The minimum in mz over all the peaks in the evidence list.
        /// </summary>
        public double LeastMzEvidence
        {
            get
            {
                // NaN marks an empty or null evidence list.
                double mz = double.NaN;
                if ((EvidencePeakList != null) && (EvidencePeakList.Count > 0))
                {
                    // Sort in ascending order ( through Sort API allows for descending order as well).
                    EvidencePeakList.Sort(LwPeakAttribute.CenterX, SortDirection.Ascending);
                    mz = EvidencePeakList[0].CenterX;
                }

                return mz;
            }
        }

        #endregion Public interface
    }
}
