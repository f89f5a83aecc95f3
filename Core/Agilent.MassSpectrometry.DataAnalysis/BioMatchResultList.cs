using System;
using System.Data;
using System.Runtime.Serialization;
using System.Linq;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region BioMatchResultList Class
    /// <summary>
    /// BioMatchResultList represents a collection of bio match results, which are IBioMatchResult objects.
    /// It inherits from CoreList&lt; IBioMatchResult&gt; and BaseResultList&lt; IBioMatchResult, BioMatchResult&gt;,
    /// which is using the Parameterized Wrapper Interface Pattern design.
    /// For more information, go to "Built-in Collection Interfaces And Derived Interfaces that Carry Metadata" section
    /// in .NET help. 
    /// </summary>    

    [Serializable]
    public class BioMatchResultList : BaseNestedTable<IBioMatchResult, BioMatchResult>, IBioMatchResultList, ISerializable
    {
        // ReSharper disable NotAccessedField.Local
        private readonly int m_version = 0;
        // ReSharper restore NotAccessedField.Local

        #region Constructor
        // Default constructor
        public BioMatchResultList()
        {
        }

        // Copy constructor with deep copy
        public BioMatchResultList(BioMatchResultList source)
          : base(source)
        { }

        #endregion
        #region ISerializable members
        // please also add the custom serialization information in relevant class by following the insturction in "A Custom Serialization Example"
        // in "Implementing a Serialization Constructor" within .NET help.
        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
          // Same scheme as BioMatchResult: the base data first, then a version key under the class
          // prefix.
          base.VGetObjectData(info, context);
          string classPrefix = "BioMatchResultList+";
          info.AddValue(classPrefix + "m_version", m_version);
        }

        protected BioMatchResultList(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
          try
          {
            // We need to know the exact class type so we know the prefix for events.
            string classPrefix = "BioMatchResultList+";

            // Only version 0 is accepted. Change this check together with m_version.
            int t = info.GetInt32(classPrefix + "m_version");
            if (t != 0)
              throw new SerializationException("Unrecognized m_version for BioMatchResultList deserialization: " + t.ToString());
          }
          catch
          {
            throw;
          }
        }
        #endregion
        #region Protected and Private Methods

        // Override for changing an item
        //
        protected override bool VAddingItem(IBioMatchResult item)
        {
          // The true match analysis only have one BioResult, restart ID
          if (LastID == Int32.MaxValue)
            LastID = 0;
          // The wrap is at Int32.MaxValue, although the ID is a long; the hit list wraps at
          // Int64.MaxValue.
          item.ID = ++LastID;
          return true;
        }
        protected override void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize)
        {
          // The class name here is "BioMatchResult", not the list's own name, and the list defines
          // no attributes of its own.
          string className = "BioMatchResult";
          toInitialize = new AttributeDefinitions(className);
        }

        protected override void VInitializeUnitDictionary(out UnitDictionary toInitialize)
        {
          toInitialize = new UnitDictionary();
        }

        protected override object VMakeClone()
        {
          return new BioMatchResultList(this);
        }
        #endregion
        public static string BioMatchTableName = "BioMatchTable";

        #region IBioMatchResultList Members

        DataSet IBioMatchResultList.GetDataSet()
        {
          // The table is named by BioMatchTableName, which is public and static, so a reassignment
          // changes every table built after it.
          return CoreUtilities.CreateDataSet(BioMatchTableName, this);
        }

        /// <summary>
        /// Returns the first flagged hit in list order and its owning result. If no hit is flagged,
        /// both outputs are null.
        /// </summary>
        void IBioMatchResultList.GetBest(out IBioMatchResult iBioMatchResult, out IBioMatchHit iBioMatchHit)
        {
          foreach (IBioMatchResult iBioMatchResultTemp in this)
          {
            foreach (IBioMatchHit iHit in iBioMatchResultTemp)
            {
              if (iHit.Best)
              {
                iBioMatchResult = iBioMatchResultTemp;
                iBioMatchHit = iHit;
                return;
              }
            }
          }
          // If there are no hits, then we should assign null to the parameters.
          iBioMatchResult = null;
          iBioMatchHit = null;
        }

        /// <summary>
        /// Every result's flags are cleared, and only the result with the matching ID then flags a
        /// hit. This keeps at most one Best hit across the whole list.
        /// </summary>
        void IBioMatchResultList.SetAsBest(long bioMatchResultID, long bioMatchHitID)
        {
          foreach (IBioMatchResult iBioMatchResult in this)
          {
            iBioMatchResult.ClearBestFlags();
            if (iBioMatchResult.ID == bioMatchResultID)
            {
              iBioMatchResult.SetAsBest(bioMatchHitID);
            }
          }
        }

        /// <summary>
        /// Marks the highest-scoring hit as Best. It then returns the result's matched sequence if
        /// the hit has a sequence string, or else the hit's theoretical mass. When there are no
        /// hits, sequence stays null and mass stays 0.
        /// </summary>
        void IBioMatchResultList.SuggestBest(ref IPSetSequenceDefinition sequence, ref double mass)
        {
          sequence = null;
          mass = 0;

          // Get all of the bioMatchHits, get all the Results associated with Bio
          IBioMatchResult bestBioMatchResult;
          IBioMatchHit bestBioMatchHit;

          FindBestByScore(out bestBioMatchResult, out bestBioMatchHit);

          if (bestBioMatchHit == null)
            return;

          ((IBioMatchResultList)this).SetAsBest(bestBioMatchResult.ID, bestBioMatchHit.ID);

          // The sequence returned can still be null when the result was deserialized, because
          // MatchedSequence is not serialized.
          if (bestBioMatchHit != null && bestBioMatchHit.SequenceString != "")
            sequence = bestBioMatchResult.MatchedSequence;
          else
            mass = bestBioMatchHit.TheoreticalMass;
        }

        IResultAttributeDefinitions IBioMatchResultList.ItemAttributeDefinitions
        {
          get
          {
            return this;
          }
        }

        #endregion

        #region IResult Members

        object ICloneable.Clone()
        {
            return VMakeClone();
        }

        /// <summary>
        /// Copies the Best hit's fields onto the compound. It does nothing when no hit is flagged,
        /// so run SuggestBest or SetAsBest first.
        /// </summary>
        void IResult.SynchronizeCompoundResultAttributes(ICompound iCompound)
        {
          // The cast always succeeds, because this class implements IBioMatchResultList.
          IBioMatchResultList iBioMatchResultList = this as IBioMatchResultList;
          if (null == iBioMatchResultList)
            return;

          IBioMatchResult bestBioMatchResult;
          IBioMatchHit bestBioMatchHit;
          iBioMatchResultList.GetBest(out bestBioMatchResult, out bestBioMatchHit);


          if (bestBioMatchHit == null)
            return;

          iCompound.BioMatchDescription = bestBioMatchHit.DescriptionString;
          iCompound.DigestEnzyme = bestBioMatchHit.EnzymeName;
          iCompound.Links = bestBioMatchHit.LinksString;
          iCompound.Location = bestBioMatchHit.LocationString;
          iCompound.MissedCleavages = bestBioMatchHit.MissedCleavages;
          iCompound.Modifications = bestBioMatchHit.ModificationsString;
          iCompound.PredictedModifications = bestBioMatchHit.PredictedModifications;
          iCompound.Sequence = bestBioMatchHit.SequenceString;

          // For a mass-only match, or after deserialization, the sequence name and type on the
          // compound are left as they were.
          if (bestBioMatchResult.MatchedSequence != null)
          {
            iCompound.SequenceName = bestBioMatchResult.MatchedSequence.Name;
            iCompound.SequenceType = bestBioMatchResult.MatchedSequence.ProteinSequenceType.ToString();
          }
       
          iCompound.TargetMassMatch = bestBioMatchHit.TheoreticalMass;
          double massDifference = iCompound.Mass - bestBioMatchHit.TheoreticalMass;
          // Example: a compound mass of 1000.010 and a theoretical mass of 1000.000 give a
          // difference of 0.010 and 10 ppm. A theoretical mass of 0 gives infinity or NaN.
          double PPMmassDifference = massDifference / (bestBioMatchHit.TheoreticalMass) * 1e6;
          // The mass difference is multiplied by 1000, so 0.010 is stored as 10.
          iCompound.BioMatchDeltaMass = massDifference * 1000;
          iCompound.BioMatchDeltaPPM = PPMmassDifference;
          // This counts every hit across all results, not just the Best one.
          iCompound.BioMatchHitCount = this.TotalNumberOfHits();

          IBioMatchResult bestBioMatchResult1;
          IBioMatchHit bestBioMatchHit1;

          FindBestByScore(out bestBioMatchResult1, out bestBioMatchHit1);
          
          //If the current selection is not based on score, MSReport must get the annotation.
          if (bestBioMatchResult == bestBioMatchResult1 && bestBioMatchHit == bestBioMatchHit1)
              iCompound.ModifiedByUser = false;
          else 
              iCompound.ModifiedByUser = true;
        }

        // This method only clear the BioMatch attribute of the top-level target compound.
        // It does not clear the children compound attributes.
        void IResult.ClearCompoundResultAttributes(ICompound cpd)
        {
          if (null != cpd)
          {
            IResultAttributes iResultAttributes = cpd as IResultAttributes;
            if (null != iResultAttributes)
            {
              // The attributes cleared here are not exactly the set that
              // SynchronizeCompoundResultAttributes writes. For example, TargetMassMatch is not
              // cleared.
              iResultAttributes.ClearValues(ResultAttribute.BioMatchDeltaMass);
              iResultAttributes.ClearValues(ResultAttribute.MatchedSequenceDeltaPPM);
              iResultAttributes.ClearValues(ResultAttribute.BioMatchHitCount);
              iResultAttributes.ClearValues(ResultAttribute.BioMatchDescription);
              iResultAttributes.ClearValues(ResultAttribute.BioMatchEnzyme);
              iResultAttributes.ClearValues(ResultAttribute.BioMatchLinks);
              iResultAttributes.ClearValues(ResultAttribute.BioMatchLocation);
              iResultAttributes.ClearValues(ResultAttribute.BioMatchMissedCleavages);
              iResultAttributes.ClearValues(ResultAttribute.BioMatchModifications);
              iResultAttributes.ClearValues(ResultAttribute.BioMatchPredictedModifications);
              iResultAttributes.ClearValues(ResultAttribute.BioMatchSequence);
              iResultAttributes.ClearValues(ResultAttribute.SequenceType);
              iResultAttributes.ClearValues(ResultAttribute.MatchedSequenceName);
              iResultAttributes.ClearValues(ResultAttribute.MatchedSequenceMass);
            }
          }
        }

        /// <summary>
        /// This is true only when some hit is flagged Best, so having hits alone is not enough.
        /// </summary>
        bool IResult.ContainIDResult()
        {
          foreach (IBioMatchResult iBioMatchResultTemp in this)
          {
            foreach (IBioMatchHit iHit in iBioMatchResultTemp)
            {
              if (iHit.Best)
              {
                return true;
              }
            }
          }
          return false;
        }

        // Find the top match by DeletaPPM value. DeltaPPM of each sequence match hit is calculated as:
        // (compoundNeutralMass - matchedSequenceMass) /matchedSequenceMass * 1e6
        private void FindBestByDeltaPPM(out IBioMatchResult bestRes, out IBioMatchHit bestHit)
        {
          bestRes = null;
          bestHit = null;
          var lowestDeltaPPMValue = Double.MaxValue;
          
          foreach (IBioMatchResult iBioMatchResultTemp in this)
          {
            foreach (IBioMatchHit iMatchHit in iBioMatchResultTemp)
            {
              // This compares absolute values, so -3 ppm beats +5 ppm. On a tie the earlier hit is
              // kept, since the test is a strict less-than.
              if(Math.Abs(iMatchHit.DeltaPPM) < lowestDeltaPPMValue)
              {
                lowestDeltaPPMValue = Math.Abs(iMatchHit.DeltaPPM);
                bestHit = iMatchHit;
                bestRes = iBioMatchResultTemp;
              }
            }
          }
        }

        // Find the top match by BioCombineScore value. BioCombineScore of each sequence match hit is calculated
        // each time when MS/MS match updates.
        private void FindBestByScore(out IBioMatchResult bestRes, out IBioMatchHit bestHit)
        {
          bestRes = null;
          bestHit = null;
          // This starts from Double.MinValue, so any finite score wins. A NaN score is never
          // chosen. On a tie the first hit in list order wins.
          var highestTotalBioMatchScore = Double.MinValue;

          foreach (IBioMatchResult iBioMatchResultTemp in this)
          {
            foreach (IBioMatchHit iMatchHit in iBioMatchResultTemp)
            {
              if (iMatchHit.BioCombinedScore > highestTotalBioMatchScore)
              {
                bestHit = iMatchHit;
                bestRes = iBioMatchResultTemp;
                highestTotalBioMatchScore = iMatchHit.BioCombinedScore;
              }
            }
          }
        }

        /// <summary>
        /// Result.Count is the number of hits in that result, because each result is itself a
        /// collection of hits.
        /// </summary>
        private int TotalNumberOfHits()
        {
          int i = 0;
          foreach (IBioMatchResult iBioMatchResultTemp in this)
            i += iBioMatchResultTemp.Count;
          return i;
        }
        #endregion
    } // end of BioMatchResultList class
    #endregion
}  // end of namespace Agilent.MassSpectrometry.DataAnalysis
