/*
 * A serializable parameter set that holds three string parameters: a link name, a start position
 * and an end position. Each parameter is registered under its key, starts empty and gets a display
 * name looked up from resources. Validation first runs the base checks and then requires the link
 * name to resolve to a link in the shared chemistry data dictionary. The typed properties read and
 * write through the keyed parameters, and cloning goes through the copy constructor.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  [Serializable]
  public class PSetSequenceLinks : ParameterSet, IPSetSequenceLinks
  {
    /// <summary>
    /// These keys are shared by the constructor, the typed properties and Validate to reach the
    /// same parameters.
    /// </summary>
    public static readonly string KeyLinkName = "LinkName";
    public static readonly string KeyStartPosition = "StartPosition";
    public static readonly string KeyEndPosition = "EndPosition";
    private readonly int m_version;

    public PSetSequenceLinks()
      : base()
    {
      string resourceFormatString = string.Empty;
      string formatString = string.Format(CultureInfo.InvariantCulture, "PSetSequenceLinks");

      // initialize the parameter set objects

      StringParameter p_linkName = new StringParameter();
      // Registers the parameter, then reads it back by key so that the value, default and display
      // name below are set on the object the set returns for that key.
      this.SetParameter(PSetSequenceLinks.KeyLinkName, p_linkName);
      p_linkName = this.GetParameter(PSetSequenceLinks.KeyLinkName) as StringParameter;
      p_linkName.Value = string.Empty;
      p_linkName.DefaultValue = string.Empty;
      

      // The resource lookup key combines the class name with the parameter key through the
      // resource format string, so each parameter finds its own display-name entry.
      resourceFormatString = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, formatString, KeyLinkName);
      p_linkName.DisplayName = BaseUtilities.GetResourceString(resourceFormatString, true);
      

      StringParameter p_startPosition = new StringParameter();
      this.SetParameter(PSetSequenceLinks.KeyStartPosition, p_startPosition);
      p_startPosition = this.GetParameter(PSetSequenceLinks.KeyStartPosition) as StringParameter;
      p_startPosition.Value = string.Empty;
      p_startPosition.DefaultValue = string.Empty;

      resourceFormatString = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, formatString, KeyStartPosition);
      p_startPosition.DisplayName = BaseUtilities.GetResourceString(resourceFormatString, true);

      StringParameter p_endPosition = new StringParameter();
      this.SetParameter(PSetSequenceLinks.KeyEndPosition, p_endPosition);
      p_endPosition = this.GetParameter(PSetSequenceLinks.KeyEndPosition) as StringParameter;
      p_endPosition.Value = string.Empty;
      p_endPosition.DefaultValue = string.Empty;

      resourceFormatString = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, formatString, KeyEndPosition);
      p_endPosition.DisplayName = BaseUtilities.GetResourceString(resourceFormatString, true);

      this.UpdateReportableFlags();
    }

    /// <summary>
    /// Copying the parameters is left entirely to the base constructor; MakeClone and Clone both
    /// create copies through here.
    /// </summary>
    public PSetSequenceLinks(PSetSequenceLinks source)
      : base(source)
    {
    }

    private void UpdateReportableFlags()
    {
    }

    protected override IParameter MakeClone()
    {
      return new PSetSequenceLinks(this);
    }

    public override bool Validate()
    {
      // Locking on the instance keeps the validity flags and message updates of one validation
      // together.
      lock (this)
      {
        bool bValidity = base.Validate();
        if (bValidity)
        {
          IChemDataDictionary chemDict = ChemDataDictionaryStore.Dictionary;

          ILink aLink = null;

          // A null result means no link with this name is known to the dictionary, so the name is
          // rejected.
          aLink = chemDict.GetLink(this.LinkName);
          
          if (aLink == null)
          {
            bValidity = false;
            this[KeyLinkName].IsValid = false;
            // The message is the Invalid_Link resource text followed directly by the link name,
            // formatted with the current UI culture.
            this[KeyLinkName].ValidationMessage = string.Format(CultureInfo.CurrentUICulture, "{0}{1}", BaseUtilities.GetResourceString("Invalid_Link", true), LinkName);
          }
        }
        // Reflects the overall result, including a base failure, in which case the dictionary
        // lookup is skipped.
        this.IsValid = bValidity;
        return bValidity;
      }
    }


    public IPSetSequenceLinks Clone()
    {
      // MakeClone returns a PSetSequenceLinks, so this cast yields the new copy.
      return this.MakeClone() as IPSetSequenceLinks;
    }

    public bool Equals(IPSetSequenceLinks other)
    {
      return base.Equals(other);
    }

    public string LinkName
    {
      // Each property casts the indexed parameter to StringParameter and works on its Value.
      get { return (this[PSetSequenceLinks.KeyLinkName] as StringParameter).Value; }

      set { (this[PSetSequenceLinks.KeyLinkName] as StringParameter).Value = value; }
    }

    public string StartPosition
    {
      get { return (this[PSetSequenceLinks.KeyStartPosition] as StringParameter).Value; }

      set { (this[PSetSequenceLinks.KeyStartPosition] as StringParameter).Value = value; }
    }

    public string EndPosition
    {
      get { return (this[PSetSequenceLinks.KeyEndPosition] as StringParameter).Value; }

      set { (this[PSetSequenceLinks.KeyEndPosition] as StringParameter).Value = value; }
    }
  }
}
