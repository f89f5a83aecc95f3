/*
 * Describes one sequence modification as a set of three entries: a modification name, a position
 * held as text, and a flag marking a variable modification. The constructor creates all three,
 * with empty strings and false. VGetParameter adds the flag entry on lookup if a set lacks it.
 * Validate requires name and position to be given together and checks a given name against the
 * shared chemistry dictionary.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  [Serializable()]
  public class PSetSequenceModification : ParameterSet, IPSetSequenceModification
  {
    public static readonly string KeyModificationName = @"ModificationName";
    public static readonly string KeyPosition = @"Position";
    public static readonly string KeyIsVariableModification = @"IsVariableModification";

    readonly int m_version;

    public PSetSequenceModification()
    {
      string exceptionText = string.Empty;
      string thisClassName = string.Format(CultureInfo.InvariantCulture, "PSetSequenceModification");
      // Both text entries start empty, which Validate treats as no modification given, so a new
      // set skips the name checks and the dictionary lookup.
      StringParameter tmpParameter = new StringParameter();
      tmpParameter.Value = string.Empty;
      tmpParameter.DefaultValue = string.Empty;
      this.SetParameter(KeyModificationName, tmpParameter);
      // Read back after SetParameter so the display name goes to the object the set holds for the
      // key.
      tmpParameter = this.GetParameter(KeyModificationName) as StringParameter;
      exceptionText = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, thisClassName, KeyModificationName);
      tmpParameter.DisplayName = BaseUtilities.GetResourceString(exceptionText);

      tmpParameter = new StringParameter();
      tmpParameter.Value = string.Empty;
      tmpParameter.DefaultValue = string.Empty;
      this.SetParameter(KeyPosition, tmpParameter);
      tmpParameter = this.GetParameter(KeyPosition) as StringParameter;
      exceptionText = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, thisClassName, KeyPosition);
      tmpParameter.DisplayName = BaseUtilities.GetResourceString(exceptionText);

      // The flag entry has its own Create method because VGetParameter also needs it for sets that
      // lack the key.
      this.CreateIsVariableModificationParameter();
    }

    /// <summary>
    /// The copy constructor adds no step of its own, since this class keeps no reportable flags to
    /// recompute.
    /// </summary>
    public PSetSequenceModification(PSetSequenceModification source)
      : base(source)
    {
    }

    public string ModificationName
    {
      get
      {
        // Uses the concrete StringParameter type; a different entry type under the key gives null
        // here and a NullReferenceException on Value, as in the Position property.
        StringParameter parameter = this[KeyModificationName] as StringParameter;
        return parameter.Value;
      }
      set
      {
        StringParameter parameter = this[KeyModificationName] as StringParameter;
        parameter.Value = value;
      }
    }

    public string Position
    {
      get
      {
        StringParameter parameter = this[KeyPosition] as StringParameter;
        return parameter.Value;
      }
      set
      {
        StringParameter parameter = this[KeyPosition] as StringParameter;
        parameter.Value = value;
      }
    }

    public bool IsVariableModification
    {
      get
      {
        IBoolParameter parameter = this[KeyIsVariableModification] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyIsVariableModification] as IBoolParameter;
        parameter.Value = value;
      }
    }

    public IPSetSequenceModification Clone()
    {
      return this.MakeClone() as IPSetSequenceModification;
    }

    public bool Equals(IPSetSequenceModification other)
    {
      return base.Equals(other);
    }

    /// <summary>
    /// Name and position must be given together. If only one of them is set, the set is invalid.
    /// When both are set, the name is looked up in the chemistry dictionary, and an unknown name
    /// makes the set invalid. When both are empty, no lookup is made.
    /// </summary>
    public override bool Validate()
    {
      Boolean result = base.Validate();

      string name = ModificationName;
      // With ModificationName empty and Position set, the name entry is flagged invalid, the
      // message includes the position, and the result becomes false even if base validation
      // passed.
      if (name == string.Empty && Position != string.Empty)
      {
        result = false;
        this[KeyModificationName].IsValid = false;
        this[KeyModificationName].ValidationMessage = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.Err_ModificationNameEmpty, Position);
      }
      else
      {
        // A name set with Position empty also makes the result false, with the message built from
        // the name.
        if (name != string.Empty && Position == string.Empty)
        {
          result = false;
          this[KeyPosition].IsValid = false;
          this[KeyModificationName].ValidationMessage = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.Err_ModificationPosEmpty, name);
        }
        else if (name != string.Empty)
        {
          // This lookup runs only when both fields are set.
          IChemDataDictionary db = ChemDataDictionaryStore.Dictionary;
          IModification modification = null;
            // A null return from GetModification counts as an unknown name; the message joins the
            // Invalid_Modification resource text with the name and ends in a period.
            modification = db.GetModification(name);
            if ((modification) == null)
            {
              result = false;
              this[KeyModificationName].IsValid = false;
              this[KeyModificationName].ValidationMessage = string.Format(CultureInfo.CurrentUICulture, @"{0}{1}.", BaseUtilities.GetResourceString("Invalid_Modification"), name);
            }
        }
      }

      // IsValid stores the combined result. A name or position error overrides a passing base
      // result, but a base failure is never turned back to true here.
      this.IsValid = result;
      return result;
    }

    protected override IParameter MakeClone()
    {
      return new PSetSequenceModification(this);
    }

    /// <summary>
    /// Only the flag key gets lazy creation; the name and position entries come from the default
    /// constructor or the copied source.
    /// </summary>
    protected override IParameter VGetParameter(string key)
    {
      if ((key == KeyIsVariableModification))
      {
        if (!ContainsKey(key))
        {
          CreateIsVariableModificationParameter();
        }
      }
      return base.VGetParameter(key);
    }

    private void CreateIsVariableModificationParameter()
    {
      // Value and default are both false, so a lazily created flag reads as not variable; its
      // display name uses the PSetSequenceDefinition_ resource key.
      BoolParameter tmpParameter = new BoolParameter();
      this.SetParameter(KeyIsVariableModification, tmpParameter);
      tmpParameter = this.GetParameter(KeyIsVariableModification) as BoolParameter;
      tmpParameter.DefaultValue = false;
      tmpParameter.Value = false;
      tmpParameter.DisplayName = BaseUtilities.GetResourceString("PSetSequenceDefinition_IsVariableModification");
    }
  }
}
