using System;
using System.Collections.Generic;

using DataSet = System.Data.DataSet;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{

  /// <remarks>
  /// <para><img src="ManualIdPedigree.bmp"/></para>
  /// </remarks>

  /// <summary>
  /// Represents the result for manually added Ids.
  /// </summary>
  [Serializable]
  public class ManualIdResultPlus : BaseNestedTable<IManualIdHitPlus, ManualIdHitPlus>, IManualIdResultPlus, ICloneable, IResult, ISerializable
  {
    #region Public class members
    /// <summary>
    /// The name of this object (<i>ManualIdResult</i>).
    /// </summary>
    public static string S_MANUAL_ID_RESULT = @"ManualIdResult";
    /// <summary>
    /// The prefix that will be added to attribute names in a serialized ManualIdHit.
    /// </summary>
    public static string S_MANUAL_ID_RESULT_PREFIX = @"ManualIdResult+";
    #endregion

    #region ManualIdResultPlus members

    /// <summary>
    /// This holds a clone of the user's entry. It stays null when the result is deserialized or
    /// built empty, and is then rebuilt on demand by ManualIdPSet.
    /// </summary>
    IPSetManualIDResult _pset;

    /// <summary>
    /// Constructor. Creates an empty ManualIdResultPlus.
    /// </summary>
    public ManualIdResultPlus()
    {
    }

    /// <summary>
    /// Copy Constructor. A deep copy of <i>source</i> will be created.
    /// </summary>
    /// <param name="source">ManualIdResultPlus to copy</param>
    public ManualIdResultPlus(ManualIdResultPlus source)
      : base(source)
    {
      ((ICoreList<IManualIdHitPlus>)this).Clear();
      // The base copy is cleared first, so the copy never holds the source's hits. It gets at most
      // one new hit, built from a clone of the source's parameter set. A source with neither a set
      // nor a best hit yields an empty copy.
      IManualIdResultPlus idResultPlus = source as IManualIdResultPlus;
      if (idResultPlus != null && idResultPlus.ManualIdPSet != null)
      {
        _pset = idResultPlus.ManualIdPSet.Clone();
        CreateAndAddHit(_pset);
      }
    }

    /// <summary>
    /// Create a manual ID hit given the pset.
    /// </summary>
    /// <param name="pset"></param>
    public ManualIdResultPlus(IPSetManualIDResult pset)
    {
      // The set is cloned so later edits by the caller do not reach this result. A null pset
      // throws here, before CreateAndAddHit's null check is reached.
      _pset = pset.Clone();
      CreateAndAddHit(_pset);
    }
    #endregion

    #region ISerializable Members

    /// <summary>
    /// This method is called when serializing a ManualIdResultPlus.
    /// Do not call this method directly.
    /// </summary>
    /// <param name="info">The SerializationInfo to populate with data.</param>
    /// <param name="context">The destination for this serialization (see StreamingContext Class).</param>
    protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The base data is written first, then the version, under a prefix distinct from the hit's
      // keys.
      base.VGetObjectData(info, context);
      info.AddValue(S_MANUAL_ID_RESULT_PREFIX + "m_version", m_version);
    }

    /// <summary>
    /// Serialization constructor. Called when deserializing a
    /// ManualIdResultPlus.
    /// </summary>
    /// <param name="info">An instance of the SerializationInfo class.</param>
    /// <param name="context">An instance of the StreamingContext structure.</param>
    /// <exception cref="System.Runtime.Serialization.SerializationException"/>
    protected ManualIdResultPlus( SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      try
      {
        int version = info.GetInt32(S_MANUAL_ID_RESULT_PREFIX + "m_version");
        // Unlike the hit, this accepts only an exact match with the current version, 0.
        if (version != m_version)
        {
          string msg = "Unrecognized m_version for ManualIdResult deserialization: "
            +version.ToString();
          throw new SerializationException(msg);
        }       
      }
      catch
      {
        throw;
      }
    }
    #endregion

    #region BaseNestedTable members
    /// <summary>
    /// Derived implementation of the virtual method first called when an object is
    /// added to this NestedTable. 
    /// </summary>
    /// <param name="item">The object to be added</param>
    /// <returns>Success or failure.</returns>
    protected override bool VAddingItem(IManualIdHitPlus item)
    {
      // Wrap to 0 before incrementing so the int counter never overflows. After a wrap, IDs can
      // repeat ones already in the list.
      if (base.LastID == int.MaxValue)
      {
        base.LastID = 0;
      }

      // Post-increment gives the item the current counter and then advances it. For example, with
      // LastID 5 the hit gets ID 5 and LastID becomes 6.
      item.ID = base.LastID++;
      return true;
    }

    /// <summary>
    /// Derived implementation of the method called from CoreList's FinalInitialization.
    /// </summary>
    protected override void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize)
    {
      toInitialize = s_attrDefs;
    }

    /// <summary>
    /// Derived implementation of the method called from CoreList's FinalInitialization.
    /// </summary>
    protected override void VInitializeUnitDictionary(out UnitDictionary toInitialize)
    {
      toInitialize = s_unitDict;
    }

    #endregion

    #region IManualIdResultPlus Members

    IPSetManualIDResult IManualIdResultPlus.ManualIdPSet
    {
      get
      {
        // When no set is held, one is derived from the best hit. With no best hit the result is
        // null.
        if( _pset == null )
        {
          IManualIdHitPlus hit = ((IManualIdResultPlus)this).GetBest();
          if (hit == null)
          {
            return null;
          }

          _pset = new PSetManualIDResult();
          _pset.CompoundName = hit.CompoundName;
          _pset.MolecularFormula = hit.MolecularFormula;
          _pset.Notes = hit.Notes;
          // The set's Structure gets the file path, matching CreateAndAddHit, which treats
          // pset.Structure as a path. ChargeState and Score are not carried over.
          _pset.Structure = hit.StructurePath;
          _pset.CasId = hit.CasId;
          _pset.KeggId = hit.KeggId;
          _pset.LipidId = hit.LipidId;
          _pset.HmpId = hit.HmpId;
          _pset.SwissProtId = hit.SwissProtId;
          _pset.IonSpecies = hit.IonSpecies;

          (_pset as PSetManualIDResult).InEditMode = true;
          
        }
        // A clone is returned so callers cannot change the cached set.
        return _pset.Clone();
      }
    }

    IList<IManualIdHitPlus> IManualIdResultPlus.Hits
    {
      get
      {
        // This is the live list, not a copy. Adding through it passes through VAddingItem and gets
        // a new ID.
        return this;
      }
    }

    IResultAttributeDefinitions IManualIdResultPlus.ItemAttributeDefinitions
    {
      get
      {
        return this;
      }
    }

    IManualIdHitPlus IManualIdResultPlus.GetBest()
    {
      foreach (IManualIdHitPlus hit in this)
      {
        // HasValue is checked before reading Best, so hits whose Best was never set are skipped
        // instead of unboxing a missing value.
        if ((hit as IResultAttributes).HasValue(ResultAttribute.Best) && hit.Best)
        {
          return hit;
        }
      }
      return null;
    }


    DataSet IManualIdResultPlus.GetDataSet()
    {
      return CoreUtilities.CreateDataSet(S_MANUAL_ID_RESULT, this);
    }

    void IManualIdResultPlus.SetAsBest(long hitId)
    {
      foreach( IManualIdHitPlus hit in this )
      {
        // Every hit is rewritten. Only the matching ID becomes best, and an ID that matches
        // nothing leaves no hit marked best.
        hit.Best = ( hit.ID == hitId );
      }
    }


    #endregion

    #region ICloneable Members

    object ICloneable.Clone()
    {
      return VMakeClone();
    }

    /// <summary>
    /// Derived implementation of CoreList<IManualIdHitPlus>.VMakeClone.
    /// </summary>
    /// <returns>Cloned object.</returns>
    protected override object VMakeClone()
    {
      return new ManualIdResultPlus(this);
    }
    #endregion

    #region IResult implementations

    /// <summary>
    /// Synchronizes ALL compound result attributes from corresponding information
    /// in the matching peak result
    /// </summary>
    /// <param name="iCpd">The corresponding compound</param>
    void IResult.SynchronizeCompoundResultAttributes(ICompound iCpd)
    {
    }

    /// <summary>
    /// Clears out all compound result values.
    /// </summary>
    /// <param name="cpd">The compound whose values should be cleared</param>
    void IResult.ClearCompoundResultAttributes(ICompound cpd)
    {
    }

    /// <summary>
    /// Implementation of IIdResult interface. Returns whether the result
    /// contains valid IDs or not
    /// </summary>
    /// <returns>True if contains valid IDs; false otherwise</returns>
    bool IResult.ContainIDResult()
    {
      foreach (IManualIdHitPlus hit in this)
      {
        if ((hit as IResultAttributes).HasValue(ResultAttribute.Best) && hit.Best)
        {
          return true;
        }
      }
      return false;
    }

    #endregion

    #region Internals
    private void CreateAndAddHit(IPSetManualIDResult pset)
    {
      // A null set adds no hit, so the result stays empty.
      if (pset == null)
      {
        return;
      }
      
      IManualIdHitPlus hit = new ManualIdHitPlus();

      // Names, formula and notes are trimmed. Blank input leaves the attribute without a value
      // instead of storing an empty string.
      if (pset.CompoundName != null && pset.CompoundName.Trim() != string.Empty)
      {
        hit.CompoundName = pset.CompoundName.Trim();
      }

      if (pset.MolecularFormula != null && pset.MolecularFormula.Trim() != string.Empty)
      {
        hit.MolecularFormula = pset.MolecularFormula.Trim();
      }

      if (pset.Notes != null && pset.Notes.Trim() != string.Empty)
      {
        hit.Notes = pset.Notes.Trim();
      }

      hit.StructurePath = pset.Structure;
      System.IO.StreamReader sr = null;
      // Structure holds the text of the file named by the path. Any failure, including a null or
      // missing path, is ignored and leaves Structure unset while StructurePath keeps the path.
      try
      {
        sr = new System.IO.StreamReader(pset.Structure);
        hit.Structure = sr.ReadToEnd();
      }
      catch
      {
      }
      finally
      {
        if (sr != null)
        {
          sr.Close();
        }
      }

      hit.CasId = pset.CasId;
      hit.KeggId= pset.KeggId; 
      hit.LipidId= pset.LipidId; 
      hit.HmpId= pset.HmpId; 
      hit.SwissProtId = pset.SwissProtId;
      hit.IonSpecies = pset.IonSpecies;
      hit.ChargeState = (int)pset.ChargeState;
      // A manual entry always gets the fixed score of 100.
      hit.Score = 100;


      // Only the first hit added to an empty result is marked best. Later hits leave Best unset.
      if (((IManualIdResultPlus)this).Hits.Count == 0)
      {
        hit.Best = true;
      }

      (this as ICollection<IManualIdHitPlus>).Add(hit);
    }

    static AttributeDefinitions CreateAttributeDefinitions()
    {
      // The result itself declares no attributes. Its per-hit values come from ManualIdHitPlus.
      AttributeDefinitions toAdd = new AttributeDefinitions(S_MANUAL_ID_RESULT);
      return toAdd;
    }
    // The units are also serialized in the order define here.
    static UnitDictionary CreateUnitDictionary()
    {
      UnitDictionary unitDict = new UnitDictionary();
      return unitDict;
    }
    #endregion

    #region Private members
    readonly int m_version = 0;
    static AttributeDefinitions s_attrDefs = null;
    static UnitDictionary s_unitDict = null;
    // This static constructor needs to be below the others
    // so that is initialized after
    // CreateUnitDictionary/CreateAttributeDefinitions have been
    // run.
    static ManualIdResultPlus()
    {
      s_attrDefs = CreateAttributeDefinitions();    
      s_unitDict = CreateUnitDictionary();
    }
    #endregion
  }
}
