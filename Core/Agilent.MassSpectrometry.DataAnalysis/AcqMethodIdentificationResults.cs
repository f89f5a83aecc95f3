/*
 * Keeps the identification hits of one acquisition-method search in a nested table and manages
 * their IDs and flags. VAddingItem numbers each added hit from LastID. SetAsBest and
 * SetHighlightedHit move the Best and Highlighted flags by hit ID, and the getters return the
 * first flagged hit. Cloning, serialization and the table's own definitions, which hold just an ID
 * key, come from the BaseNestedTable overrides.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  [Serializable]
  public class AcqMethodIdentificationResults
    : BaseNestedTable<IAcqMethodIdentificationHit, AcqMethodIdentificationHit>
    , IAcqMethodIdentificationResults, ICloneable, IResult, ISerializable
  {
    /// <summary>
    /// Table name passed to CoreUtilities.CreateDataSet by GetDataSet.
    /// </summary>
    public static string AcqMethodIdentificationResultTableName = "AcqMethodIdentificationResult";

    private readonly int m_version = 1;

    public AcqMethodIdentificationResults() { }

    // Copy Constructor
    public AcqMethodIdentificationResults(AcqMethodIdentificationResults source)
      : base(source)
    {
      this.m_version = source.m_version;
    }

    #region Implement IAcqMethodIdentificationResults

    /// <summary>
    /// Returns the table itself, so changes made through this list change these results.
    /// </summary>
    IList<IAcqMethodIdentificationHit> IAcqMethodIdentificationResults.Hits
    {
      get { return this; }
    }

    IResultAttributeDefinitions IAcqMethodIdentificationResults.ItemAttributeDefinitions
    {
      get { return this; }
    }

    void IAcqMethodIdentificationResults.ClearBestFlags()
    {
      foreach (IAcqMethodIdentificationHit ahit in this)
      {
        ahit.Best = false;
      }
    }

    /// <summary>
    /// Returns the first hit flagged Best, or null when none is flagged or the table is empty.
    /// </summary>
    IAcqMethodIdentificationHit IAcqMethodIdentificationResults.GetBest()
    {
      foreach (IAcqMethodIdentificationHit ahit in this)
      {
        if (ahit.Best) return ahit;
      }
      return null;
    }

    IAcqMethodIdentificationHit IAcqMethodIdentificationResults.GetHighlightedHit()
    {
      foreach (IAcqMethodIdentificationHit ahit in this)
      {
        if (ahit.Highlighted) return ahit;
      }
      return null;
    }

    DataSet IAcqMethodIdentificationResults.GetDataSet()
    {
      return CoreUtilities.CreateDataSet(AcqMethodIdentificationResultTableName, this);
    }

    /// <summary>
    /// Clears every Best flag, then flags the first hit with the given ID; when no hit has that ID,
    /// no hit is left flagged best.
    /// </summary>
    void IAcqMethodIdentificationResults.SetAsBest(long hitID)
    {
      ((IAcqMethodIdentificationResults)this).ClearBestFlags();
      foreach (IAcqMethodIdentificationHit ahit in this)
      {
        if (ahit.ID == hitID)
        {
          ahit.Best = true;
          break;
        }
      }
    }

    /// <summary>
    /// Clears each highlighted hit it passes and flags the one whose ID matches, so an unknown ID
    /// leaves nothing highlighted. The scan stops once it has both cleared a flag and set one, and
    /// it runs through every hit when nothing was highlighted. If the target is already
    /// highlighted, the flag is cleared and set again in the same step.
    /// </summary>
    void IAcqMethodIdentificationResults.SetHighlightedHit(long hitID)
    {
      bool removedPrevHit = false;
      bool setNewHit = false;
      foreach (IAcqMethodIdentificationHit ahit in this)
      {
        if (ahit.Highlighted)
        {
          ahit.Highlighted = false;
          removedPrevHit = true;
        }
        if (ahit.ID == hitID)
        {
          ahit.Highlighted = true;
          setNewHit = true;
        }
        if (removedPrevHit)
        {
          if (setNewHit)
          {
            break;
          }
        }
      }
    }

    #endregion

    #region Implement ICloneable
    object ICloneable.Clone()
    {
      return this.VMakeClone();
    }

    protected override object VMakeClone()
    {
      return new AcqMethodIdentificationResults(this);
    }
    #endregion
    #region Customize IDataContainer

    protected override void VInitializeUnitDictionary(
      out UnitDictionary toInitialize)
    {
      toInitialize = new UnitDictionary();
    }

    /// <summary>
    /// The table-level definitions register only ID, as the table key.
    /// </summary>
    protected override void VInitializeAttributeDefinitions(
      out AttributeDefinitions toInitialize)
    {
      string resAssemblyForCategories = "AcqMethodIdentificationResult";
      toInitialize = new AttributeDefinitions(resAssemblyForCategories);

      toInitialize.Add(ResultAttribute.ID, typeof(long), DataValueType.None, isTableKey: true);
    }
    #endregion
    #region Override ISerializable

    /// <summary>
    /// Writes the base table data first, then the version under a prefix without the trailing s;
    /// the deserializing constructor reads the same key and rejects versions above 1.
    /// </summary>
    protected override void VGetObjectData(
      SerializationInfo info, StreamingContext context)
    {
      base.VGetObjectData(info, context);
      const string variableprefix = @"AcqMethodIdentificationResult+";
      info.AddValue(variableprefix + @"m_version", m_version);
    }

    protected AcqMethodIdentificationResults(
      SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      try
      {
        const string variableprefix = @"AcqMethodIdentificationResult+";
        int version = info.GetInt32(variableprefix + @"m_version");
        if (version > 1)
          throw new SerializationException
            (@"Unrecognized m_version for AcqMethodIdentificationResults deserialization: "
             + version.ToString());
      }
      catch
      {
        throw;
      }
    }
    #endregion

    #region Add AddingItem event
    /// <summary>
    /// Sets the new hit's ID to LastID + 1 and stores that back in LastID, so IDs run 1, 2, 3 as
    /// hits are added. When LastID has reached Int64.MaxValue it restarts from 0, so the next hit
    /// gets ID 1 and the addition never overflows. Returning true lets the addition go ahead.
    /// </summary>
    protected override bool VAddingItem(IAcqMethodIdentificationHit item)
    {
      // Manage the next ID number.
      if (LastID == Int64.MaxValue) LastID = 0;
      item.ID = LastID = (LastID + 1);
      return true;			    // indicates addition is allowed
    }
    #endregion

    void IResult.ClearCompoundResultAttributes(ICompound cpd)
    {
      // Nothing to do.
    }

    /// <summary>
    /// Reports whether any hit is flagged Best; an empty table gives false.
    /// </summary>
    bool IResult.ContainIDResult()
    {
      foreach (IAcqMethodIdentificationHit ahit in this)
      {
        if (ahit.Best)
        {
          return true;
        }
      }
      return false;
    }

    void IResult.SynchronizeCompoundResultAttributes(ICompound cpd)
    {
      // Nothing to do.
    }
  }
}
