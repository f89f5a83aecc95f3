/*
 * Holds the hits found for one match target, which is either a sequence definition or a plain
 * mass. It is a nested table of IBioMatchHit items with its own small set of attributes: ID,
 * sequence type, matched sequence name and matched mass. Each added hit gets the next ID, and the
 * best-hit flag is set or cleared across all hits by ID. The matched sequence is kept as a private
 * clone outside serialization, while its name and type are also written as attribute values that
 * equality checks compare against.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using SequenceType = Agilent.MassSpectrometry.DataAnalysis.SequenceType;
using Agilent.MassSpectrometry.PSetDataAnalysis;


namespace Agilent.MassSpectrometry.DataAnalysis
{

    #region BioMatchResult Class
    /// <summary>
    /// BioMatchResult, a nested table of BioMatchResultList, represents bio match results against a matched compound's (sequence/composition).
    /// BioMatchResult inherits from CoreList&lt;IBioMatchHit&gt;,which is a nested collection of bio match results.
    /// BioMatchResult contains the matched target sequence or mass information, which is the reference peptide sequence or molecule formula
    /// used for the bio matching.
    /// </summary>

    [Serializable]
    public class BioMatchResult :
      BaseNestedTable<IBioMatchHit, BioMatchHit>, IBioMatchResult, ISerializable
    {
        // ReSharper disable NotAccessedField.Local
        private readonly int m_version = 0;
        // ReSharper restore NotAccessedField.Local

        #region Data Members

        [NonSerialized]
        private IPSetSequenceDefinition m_psetSeqDef;

        /// <summary>
        /// Public static name for this nested table; it is a mutable field, not a constant.
        /// </summary>
        public static string NestedTableName = "BioMatchResult";

        /// <summary>
        /// Defines the four attributes the result itself carries, separate from the hit attributes
        /// in BioMatchHit.
        /// </summary>
        protected override void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize)
        {
          string className = "BioMatchResult";
          toInitialize = new AttributeDefinitions(className);
          toInitialize.Add(ResultAttribute.ID, typeof(long), DataValueType.Unknown, false, true);
          toInitialize.Add(ResultAttribute.SequenceType, typeof(SequenceType), DataValueType.Unknown, false, false);
          toInitialize.Add(ResultAttribute.MatchedSequenceName, typeof(string), DataValueType.Unknown, false, false);
          toInitialize.Add(ResultAttribute.MatchedSequenceMass, typeof(double), DataValueType.MS_LC_Mass, false, false);
        }

        /// <summary>
        /// Only DeltaMass is mapped to a unit here.
        /// </summary>
        protected override void VInitializeUnitDictionary(out UnitDictionary toInitialize)
        {
          toInitialize = new UnitDictionary();
          toInitialize.Add(DataValueType.DeltaMass, DataUnit.DeltaMass);
        }
        #endregion
        #region Constructor

        // Default constructor
        public BioMatchResult()
        {
        }

        // Copy constructor with deep copy
        public BioMatchResult(BioMatchResult source)
          : base(source)
        {
          ((IBioMatchResult)this).MatchedSequence = ((IBioMatchResult)source).MatchedSequence;
        }

        /// <summary>
        /// Builds a mass-only result; no sequence name is stored, so IsSequenceMatch returns false.
        /// </summary>
        public BioMatchResult(double matchMass)
        {
          ((IBioMatchResult)this).MatchedMass = matchMass;
        }

        /// <summary>
        /// Stores a clone of the sequence and writes its name and type as attribute values.
        /// </summary>
        public BioMatchResult(IPSetSequenceDefinition psetSequenceDefinition)
        {
          ((IBioMatchResult)this).MatchedSequence = psetSequenceDefinition;
        }
        #endregion
        #region ISerializable Members
        // Please also add the custom serialization information in relevant class by following the insturction in "A Custom Serialization Example"
        // in "Implementing a Serialization Constructor" within .NET help.

        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
          // Base data is written first, then this class's own version entry.
          base.VGetObjectData(info, context);
          string classPrefix = "BioMatchResult+";
          info.AddValue(classPrefix + "m_version", m_version);
        }

        protected BioMatchResult(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
          try
          {
            // We need to know the exact class type so we know the prefix for events.
            string classPrefix = "BioMatchResult+";

            // Only version 0 is accepted; the matched sequence field is not restored here.
            int t = info.GetInt32(classPrefix + "m_version");
            if (t != 0)
              throw new SerializationException("Unrecognized m_version for BioMatchResult deserialization: " + t.ToString());
          }
          catch
          {
            throw;
          }
        }

        #endregion
        // Override for changing an item
        //
        protected override bool VAddingItem(IBioMatchHit item)
        {
          // Assigns sequential IDs starting at 1 and accepts every item. With LastID at 5 the new
          // hit gets 6; at Int64.MaxValue the counter restarts, so the next hit gets 1.
          if (LastID == Int64.MaxValue)
            LastID = 0;
          item.ID = ++LastID;
          return true;
        }

      #region IBioMatchResult Members

        /// <summary>
        /// Returns this table itself, so changes made through the list change the result.
        /// </summary>
        IList<IBioMatchHit> IBioMatchResult.BioMatchHits
        {
          get { return this; }
        }

        void IBioMatchResult.ClearBestFlags()
        {
          foreach (IBioMatchHit iBioMatchHit in this)
          iBioMatchHit.Best = false;
        }

        /// <summary>
        /// Sets Best on every hit whose ID matches and clears it on all others; if no ID matches,
        /// every hit ends up not best.
        /// </summary>
        void IBioMatchResult.SetAsBest(long bioMatchHitID)
        {
          foreach (IBioMatchHit iBioMatchHit in this)
            iBioMatchHit.Best = (iBioMatchHit.ID == bioMatchHitID);
        }

        long IBioMatchResult.ID
        {
          get { return (long)ValueDictionary[ResultAttribute.ID]; }
          set { ValueDictionary[ResultAttribute.ID] = value; }
        }

        /// <summary>
        /// True only once a non-null sequence has been set, since only the MatchedSequence setter
        /// writes the name attribute.
        /// </summary>
        bool IBioMatchResult.IsSequenceMatch()
        {
          return ValueDictionary.ContainsKey(ResultAttribute.MatchedSequenceName);
        }
        /// <summary>
        /// Compares the given name and sequence type with the stored attribute values, not with the
        /// cloned definition object.
        /// </summary>
        bool IBioMatchResult.MatchedSequenceEquals(IPSetSequenceDefinition psetMatchedSequence)
        {
          if (ValueDictionary.ContainsKey(ResultAttribute.MatchedSequenceName))
          {
            return psetMatchedSequence.Name == (string) (ValueDictionary[ResultAttribute.MatchedSequenceName]) && 
                   psetMatchedSequence.ProteinSequenceType == (SequenceType)(ValueDictionary[ResultAttribute.SequenceType]);
          }
          else
            return false;
        }
        /// <summary>
        /// Exact double comparison, so 1000.0001 and 1000.0002 do not match.
        /// </summary>
        bool IBioMatchResult.MatchedMassEquals(double matchedMass)
        {
          return ((IBioMatchResult)this).MatchedMass == matchedMass;
        }

        /// <summary>
        /// Returns the clone stored by the setter; the field is NonSerialized and not restored, so
        /// it is null after deserialization.
        /// </summary>
        IPSetSequenceDefinition IBioMatchResult.MatchedSequence
        {
          get
          {
            return m_psetSeqDef;
          }
          set
          {
            // A null value is ignored, leaving any earlier sequence and attribute values in place.
            if (value != null)
            {
              // A clone is stored so later changes to the caller's object do not alter this
              // result.
              m_psetSeqDef = value.Clone();
              ValueDictionary[ResultAttribute.MatchedSequenceName] = value.Name;
              ValueDictionary[ResultAttribute.SequenceType] = value.ProteinSequenceType;
            }
          }
        }

        double IBioMatchResult.MatchedMass
        {
          get
          {
            return (double) ValueDictionary[ResultAttribute.MatchedSequenceMass];
          }
          set
          {
            ValueDictionary[ResultAttribute.MatchedSequenceMass] = value;
          }
        }

        /// <summary>
        /// The table itself supplies the attribute definitions built in
        /// VInitializeAttributeDefinitions.
        /// </summary>
        IResultAttributeDefinitions IBioMatchResult.ItemAttributeDefinitions
        {
          get
          {
            return this;
          }
        }
        #endregion
        #region IResult_1 Members

        object ICloneable.Clone()
        {
            return VMakeClone();
        }

        /// <summary>
        /// Clones through the copy constructor, which also carries over the matched sequence.
        /// </summary>
        protected override object VMakeClone()
        {
          return new BioMatchResult(this);
        }
      #endregion
    } // end of BioMatchResult class
    #endregion
}  // end of namespace Agilent.MassSpectrometry.DataAnalysis
