/*
 * A serializable parameter set that holds a collection of sequence definitions and hands out
 * numeric usage keys and default names for new ones. AddNewSequence either returns the key of an
 * existing equal definition or takes the next key from a running counter, subscribes to the
 * definition's change event and appends it. The change handler re-raises each change as a change
 * of the whole list. ReadXml restores the key counter from the last loaded definition, and the
 * copy constructor carries over both counters and re-subscribes to the copied definitions.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using System.Xml;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  [Serializable]
  public class PSetSequenceList : ParameterSet, IPSetSequenceList
  {
    public static readonly string KeySequenceList = "SequenceList";   
    private readonly int m_version;
    /// <summary>
    /// Holds the last usage key handed out; starting at 0 makes the first generated key 1.
    /// </summary>
    private int seqDefUsageKey = 0;
    /// <summary>
    /// Holds the next number to append to a default sequence name, starting at 1.
    /// </summary>
    private int sequenceIndex = 1;

    public PSetSequenceList()
      : base()
    {
      string resourceFormatString = string.Empty;
      string formatString = string.Format(CultureInfo.InvariantCulture, "PSetSequenceList");

      // Create the parameter set objects
      CollectionParameter<PSetSequenceDefinition> p_seqDefList = new CollectionParameter<PSetSequenceDefinition>();
      this.SetParameter(PSetSequenceList.KeySequenceList, p_seqDefList);
      p_seqDefList = this.GetParameter(PSetSequenceList.KeySequenceList) as CollectionParameter<PSetSequenceDefinition>;
      resourceFormatString = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, formatString, KeySequenceList);
      p_seqDefList.DisplayName = BaseUtilities.GetResourceString(resourceFormatString, true);
    }

    public PSetSequenceList(PSetSequenceList source)
      : base(source)
    {
      // Copying the counters lets a clone continue numbering keys and names from where the source
      // left off.
      sequenceIndex = source.sequenceIndex;
      seqDefUsageKey = source.seqDefUsageKey;

      CollectionParameter<PSetSequenceDefinition> seqDefList = this[KeySequenceList] as CollectionParameter<PSetSequenceDefinition>;
      // Subscribes to the definitions in the copied collection so that edits to any of them raise
      // this list's change event.
      for (int i = 0; i < seqDefList.Value.Count; i++)
      {
        PSetSequenceDefinition seqDef = seqDefList.Value[i];
        seqDef.ValueChangedEvent += new ValueChangeEventHandler(seqDef_ValueChangedEvent);
      }
    }

    protected override IParameter MakeClone()
    {
      return new PSetSequenceList(this);
    }

    public override bool Validate()
    {
      lock (this)
      {
        bool bValidity = true;
        ICoreList<PSetSequenceDefinition> seqDefList = this.GetSequenceDefinitions<PSetSequenceDefinition>();

        int i = 0;
        // The loop stops at the first definition that fails, so i equals Count only when all of
        // them passed. An empty list counts as valid, and definitions after a failing one are not
        // validated.
        for (i = 0; i < seqDefList.Count; i++)
        {
          if (!seqDefList[i].Validate())
          {
            break;
          }
        }
        if (i != seqDefList.Count)
        {
          bValidity = false;

          this[KeySequenceList].IsValid = false;
          this[KeySequenceList].ValidationMessage = BaseUtilities.GetResourceString("PSetSequenceDefinition_Is_Invalid", true);
        }
        else
        {
          bValidity = true;
          this[KeySequenceList].IsValid = true;
          this[KeySequenceList].ValidationMessage = string.Empty;
        }

        this.IsValid = bValidity;
        return bValidity;
      }
    }

    public override void ReadXml(XmlReader reader)
    {
      base.ReadXml(reader);
      // The counter is taken from the last definition's key. For example, if that key is "5", the
      // next AddNewSequence assigns 6. int.Parse throws if the key is not an integer.
      ICoreList<PSetSequenceDefinition> seqDefList = this.GetSequenceDefinitions<PSetSequenceDefinition>();
      int seqDefCount = seqDefList.Count;
      //Update SeqDefUSageKey based on last SeqDef UsageKey, since we cant use CreateElementInstanceWithKey to 
      //set usage key on the SeqDef.
      if (seqDefCount > 0)
        seqDefUsageKey = int.Parse(seqDefList[seqDefCount - 1].UsageKey);
    }

    
    /// <summary>
    /// Lists are equal only if they have the same count and their definitions are pairwise equal in
    /// order; after that the base comparison decides.
    /// </summary>
    public override bool Equals(IParameter other)
    {
      IPSetSequenceList psetOther = other as IPSetSequenceList;
      ICoreList<PSetSequenceDefinition>  otherSeqDef = psetOther.GetSequenceDefinitions<PSetSequenceDefinition>();
      ICoreList<PSetSequenceDefinition> thisSeqDef = this.GetSequenceDefinitions<PSetSequenceDefinition>();

      if (otherSeqDef.Count.Equals(thisSeqDef.Count))
      {
        for (int i = 0; i < thisSeqDef.Count; i++)
        {
          if (!otherSeqDef[i].Equals(thisSeqDef[i]))
            return false;
 
        }
      }
      else
      {
        return false;
      }
      return base.Equals(other);
    }


    #region IPSetSequenceList Members

    public IPSetSequenceList Clone()
    {
      return this.MakeClone() as IPSetSequenceList;
    }

    public bool Equals(IPSetSequenceList other)
    {
      return base.Equals(other);
    }

    public ICoreList<T> GetSequenceDefinitions<T>() where T : IPSetSequenceDefinition
    {
      CollectionParameter<PSetSequenceDefinition> seqDefList = this[KeySequenceList] as CollectionParameter<PSetSequenceDefinition>;
      // The as cast yields null when the stored collection cannot be viewed as ICoreList of T.
      return seqDefList.Value as ICoreList<T>;
    }

    public void SetSequenceDefinitions<T>(ICoreList<T> seqDefList) where T : IPSetSequenceDefinition
    {
      CollectionParameter<PSetSequenceDefinition> sDefList = this[KeySequenceList] as CollectionParameter<PSetSequenceDefinition>;

      // Each incoming definition is subscribed before the collection is replaced, so changes to
      // any of them propagate as changes of the list.
      foreach (T seqDef in seqDefList)
      {
        IPSetSequenceDefinition seqbionformat = (IPSetSequenceDefinition)seqDef;
        
        seqbionformat.ValueChangedEvent += new ValueChangeEventHandler(seqDef_ValueChangedEvent);
      }
      //seqDefList as ICoreList<PSetSequenceDefinition>, cannot be done directly, since its a generic type T.
      sDefList.Value = seqDefList as ICoreList<PSetSequenceDefinition>;
    }

    public string GetNextDefaultSequenceName()
    {
      // Each call consumes a number. For example, with sequenceIndex 3 it returns the resource
      // name followed by "3", and the next call uses 4.
      string resourceString = Properties.Resource.DefaultSequenceName + sequenceIndex.ToString(CultureInfo.CurrentUICulture);
      sequenceIndex++;
      return resourceString;
    }
    #endregion

    #region IPSetSequenceList Members


    /// <summary>
    /// Returns the usage key of the stored definition. An equal definition that already exists is
    /// not added again and its key is returned without advancing the counter. A null argument
    /// creates a new definition named by GetNextDefaultSequenceName.
    /// </summary>
    public int AddNewSequence(IPSetSequenceDefinition psetSeq)
    {
      ICoreList<PSetSequenceDefinition> seqDefList = this.GetSequenceDefinitions<PSetSequenceDefinition>();
      // if exist do not add.
      
      if (psetSeq != null)
      {
        foreach (PSetSequenceDefinition seqDef in seqDefList)
        {
          if (seqDef.Equals(psetSeq))
          {
            // Get the sequence definition key and return
            return int.Parse(seqDef.UsageKey);
          }
        }
      }
      else
      {
        psetSeq = new PSetSequenceDefinition();

        psetSeq.Name = GetNextDefaultSequenceName();
      }

      //rename since we cannot reset the key.
      (psetSeq as IParameter).UsageKey = GenerateNewSequenceKey().ToString();
      // Subscribes before appending so that later edits to the new definition raise this list's
      // change event.
      psetSeq.ValueChangedEvent += new ValueChangeEventHandler(seqDef_ValueChangedEvent);                

      seqDefList.Add(psetSeq as PSetSequenceDefinition);
      // Returns the key just assigned, parsed back from its string form.
      return int.Parse(psetSeq.UsageKey);
    }

    private int GenerateNewSequenceKey()
    {
      // Pre-incrementing yields consecutive keys 1, 2, 3 and keeps the field equal to the last key
      // issued.
      seqDefUsageKey++;
      return seqDefUsageKey;
    }
    #endregion

    /// <summary>
    /// Forwards any definition change as a change of this parameter set.
    /// </summary>
    private void seqDef_ValueChangedEvent(object sender, ValueChangeEventArgs args)
    {
      RaiseValueChangeEvent();
    }
  }
}
