/*
 * Defines the set of feature switches (separation, ionization, UV and ADC data, mass accuracy, MS
 * levels, BioConfirm, advanced features, optimizer support) plus a workflow key string, each
 * stored as a named parameter in the underlying ParameterSet. The constructor creates every
 * parameter as false or empty, fixes the reportable flags, then runs
 * InitializeForAppFeatureConfiguration. Validate adds a pairing rule between the mass accuracy
 * switches and the MS level switches. A private flag records whether values came from ReadXml, and
 * CopyFrom carries it over. UpdateAppFeatureConfiguration pushes the current switches into the
 * application's global feature configuration.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  using System;
  using System.Text;
  using System.Xml;
  using Agilent.MassSpectrometry.DataAnalysis.Base;
  using Agilent.MassSpectrometry.DataAnalysis.Core;

  /// <summary>
  /// Represents feature configuration parameters
  /// </summary>
  public class PSetQualFeatureConfiguration : ParameterSet, IPSetQualFeatureConfiguration
  {
    /// <summary>
    /// Keys under which each parameter is stored in and looked up from the set; the explicit
    /// interface properties below read and write through these same keys.
    /// </summary>
    public static readonly string KeySeparationNone = "SeparationNone";
    public static readonly string KeySeparationLC = "SeparationLC";
    public static readonly string KeySeparationGC = "SeparationGC";
    public static readonly string KeySeparationOther = "SeparationOther";
    public static readonly string KeyIonizationSoft = "IonizationSoft";
    public static readonly string KeyIonizationHard = "IonizationHard";
    public static readonly string KeyUvData = "UvData";
    public static readonly string KeyAdcData = "AdcData";
    public static readonly string KeyMsUnitMass = "MsUnitMass";
    public static readonly string KeyMsAccurateMass = "MsAccurateMass";
    public static readonly string KeyMsLevel1 = "MsLevel1";
    public static readonly string KeyMsLevel2 = "MsLevel2";
    public static readonly string KeyBioConfirmEnabled = "BioConfirmEnabled";
    public static readonly string KeyFeaturesAdvanced = "FeaturesAdvanced";
    public static readonly string KeyIsFromStoredData = "IsFromStoredData";
    public static readonly string KeyBioConfirmInstalled = "BioConfirmInstalled";
    public static readonly string KeyWorkflowConfigurationKey = "WorkflowConfigurationKey";
    public static readonly string KeyOptimizerSupport = "OptimizerSupport";

    /// <summary>
    /// Localized display names, resolved once when the type is initialized and assigned to the
    /// matching parameters in the constructor.
    /// </summary>
    private static readonly string m_SeparationNone = BaseUtilities.GetResourceString("None");
    private static readonly string m_SeparationLC = BaseUtilities.GetResourceString("LC");
    private static readonly string m_SeparationGC = BaseUtilities.GetResourceString("GC");
    private static readonly string m_SeparationOther = BaseUtilities.GetResourceString("Other");
    private static readonly string m_IonizationSoft = BaseUtilities.GetResourceString("IonizationTechnique");
    private static readonly string m_IonizationHard = BaseUtilities.GetResourceString("OtherIonizationTech");
    private static readonly string m_UvData = BaseUtilities.GetResourceString("UV");
    private static readonly string m_AdcData = BaseUtilities.GetResourceString("ADC");
    private static readonly string m_MsUnitMass = BaseUtilities.GetResourceString("UnitMass");
    private static readonly string m_MsAccurateMass = BaseUtilities.GetResourceString("AccurateMass");
    private static readonly string m_MsLevel1 = BaseUtilities.GetResourceString("MS");
    private static readonly string m_MsLevel2 = BaseUtilities.GetResourceString("MSMS");
    private static readonly string m_BioConfirmEnabled = BaseUtilities.GetResourceString("BioConfirmSoftware");
    private static readonly string m_AdvancedFeatures = BaseUtilities.GetResourceString("ShowAdvancedParams");

    // Version
    private readonly int m_version;
    /// <summary>
    /// False after construction, set true by ReadXml, and copied by CopyFrom from another
    /// PSetQualFeatureConfiguration; exposed as IsFromStoredMethod.
    /// </summary>
    private bool m_valuesAreFromXml;

    /// <summary>
    /// Empty constructor - initializes for non MBE use
    /// </summary>
    public PSetQualFeatureConfiguration()
    {
      // Creat our parameters and set initial values and display names
      BoolParameter boolParameter;

      // Separation - None
      boolParameter = new BoolParameter(false);
      // Each block follows one pattern: store a new BoolParameter under its key, fetch back the
      // instance the set now holds for that key, and set Value, DefaultValue and DisplayName on
      // that fetched instance.
      SetParameter(KeySeparationNone, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeySeparationNone));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_SeparationNone;

      // Separation - LC
      boolParameter = new BoolParameter(false);
      SetParameter(KeySeparationLC, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeySeparationLC));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_SeparationLC;

      // Separation - GC
      boolParameter = new BoolParameter(false);
      SetParameter(KeySeparationGC, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeySeparationGC));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_SeparationGC;

      // Separation - Other
      boolParameter = new BoolParameter(false);
      SetParameter(KeySeparationOther, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeySeparationOther));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_SeparationOther;

      // Ionization - Soft
      boolParameter = new BoolParameter(false);
      SetParameter(KeyIonizationSoft, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyIonizationSoft));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_IonizationSoft;

      // Ionization - Hard
      boolParameter = new BoolParameter(false);
      SetParameter(KeyIonizationHard, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyIonizationHard));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_IonizationHard;

      // Data - UV
      boolParameter = new BoolParameter(false);
      SetParameter(KeyUvData, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyUvData));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_UvData;

      // Data - ADC
      boolParameter = new BoolParameter(false);
      SetParameter(KeyAdcData, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyAdcData));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_AdcData;

      // MS -  unit mass
      boolParameter = new BoolParameter(false);
      SetParameter(KeyMsUnitMass, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyMsUnitMass));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_MsUnitMass;

      // MS -  accurate mass
      boolParameter = new BoolParameter(false);
      SetParameter(KeyMsAccurateMass, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyMsAccurateMass));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_MsAccurateMass;

      // MS -  level 1
      boolParameter = new BoolParameter(false);
      SetParameter(KeyMsLevel1, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyMsLevel1));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_MsLevel1;

      // MS -  level 2
      boolParameter = new BoolParameter(false);
      SetParameter(KeyMsLevel2, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyMsLevel2));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_MsLevel2;

      // bioconfirm enabled
      boolParameter = new BoolParameter(false);
      SetParameter(KeyBioConfirmEnabled, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyBioConfirmEnabled));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_BioConfirmEnabled;

      // bioconfirm installed
      boolParameter = new BoolParameter(false);
      SetParameter(KeyBioConfirmInstalled, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyBioConfirmInstalled));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = string.Empty; // String.Empty so it will not show in Settings Editor

      // advanced features
      boolParameter = new BoolParameter(false);
      SetParameter(KeyFeaturesAdvanced, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyFeaturesAdvanced));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = m_AdvancedFeatures;

      // add the string parameter for the workflow key
      StringParameter stringParameter = new StringParameter();
      // The workflow key is a plain string parameter defaulting to an empty string; unlike the
      // bool parameters it gets no DisplayName here.
      SetParameter(KeyWorkflowConfigurationKey, stringParameter);
      stringParameter = (StringParameter)(GetParameter(KeyWorkflowConfigurationKey));
      stringParameter.Value = "";
      stringParameter.DefaultValue = "";

      // Optimizer Support
      CreateOptimizerSupport(); // allows an older persisted format to initialize correctly

      //
      // Re-initialize the parameter set
      //
      m_valuesAreFromXml = false;


      // Reportable flags are set before InitializeForAppFeatureConfiguration runs, so every
      // parameter it may read already exists and carries its flags.
      UpdateReportableFlags();
      InitializeForAppFeatureConfiguration();
    }

    /// <summary>
    /// Private copy constructor
    /// </summary>
    /// <param name="source">The parameter set to copy from</param>
    private PSetQualFeatureConfiguration(PSetQualFeatureConfiguration source) : base(source)
    {
      // The base copy does the value copying; only the reportable flags are reapplied.
      // m_valuesAreFromXml is not assigned here, so a clone made this way starts with it false,
      // while CopyFrom is the path that carries it over.
      UpdateReportableFlags();
    }

    /// <summary>
    /// Creates the optimizer support parameter.
    /// </summary>
    private void CreateOptimizerSupport()
    {
      // Called both from the constructor and lazily from VGetParameter when the key is missing, so
      // the parameter always ends up with the same default false and the localized "Optimizer"
      // display name.
      BoolParameter boolParameter;
      boolParameter = new BoolParameter(false);
      SetParameter(KeyOptimizerSupport, boolParameter);
      boolParameter = (BoolParameter)(GetParameter(KeyOptimizerSupport));
      boolParameter.Value = false;
      boolParameter.DefaultValue = false;
      boolParameter.DisplayName = BaseUtilities.GetResourceString("Optimizer");
    }

    /// <summary>
    /// Returns a new PSetQualFeatureConfiguration representing a copy of this PSetQualFeatureConfiguration.
    /// </summary>
    /// <returns>A new PSetQualFeatureConfiguration representing a copy of this PSetQualFeatureConfiguration</returns>
    protected override IParameter MakeClone()
    {
      // Goes through the private copy constructor, so the returned set has the same parameter
      // values and freshly applied reportable flags.
      return new PSetQualFeatureConfiguration(this);
    }

    /// <summary>
    /// Validates the method settings
    /// </summary>
    /// <returns>TRUE if the values on this window are valid in the context of StandardSettingsMethodEditor</returns>
    public override bool Validate()
    {
      // The result starts as base.Validate() on all child parameters; the pairing rule below can
      // only turn a true into false, never the reverse.
      bool isValid;

      // Locking on this instance keeps validation, the child IsValid updates and the reportable
      // flag refresh together as one step against other callers that lock the same object.
      lock (this)
      {
        // Base Validate() - all childs are checked
        isValid = base.Validate();

        // The pairing rule only runs when every child already passed; a failing child skips it and
        // the base result is returned unchanged.
        if (isValid)
        {
          // Make a few local variables for readability
          bool unitMass = ((IPSetQualFeatureConfiguration)this).MsUnitMass; // local copy for readability
          // These read through the explicit interface properties, so they see the current Value of
          // each bool parameter.
          bool accurateMass = ((IPSetQualFeatureConfiguration)this).MsAccurateMass; // local copy for readability
          bool msLevel1 = ((IPSetQualFeatureConfiguration)this).MsLevel1; // local copy for readability
          bool msLevel2 = ((IPSetQualFeatureConfiguration)this).MsLevel2; // local copy for readability

          // Intermediates
          bool msTypes = (unitMass || accurateMass);
          // msTypes is true when either mass accuracy switch is on, and msLevels when either MS
          // level switch is on.
          bool msLevels = (msLevel1 || msLevel2);
          // True when exactly one of the two mass accuracy switches is on; for example unitMass
          // true and accurateMass false gives msTypes true and bNoMsType true, while both true
          // gives false. bNoMsLevel works the same way for the two levels.
          bool bNoMsType = (msTypes && (!unitMass || !accurateMass));
          bool bNoMsLevel = (msLevels && (!msLevel1 || !msLevel2));

          // notify if they picked a mass spec type but no ms level, or the other way round
          if (msTypes && !msLevels)
          {
            // they picked _IS_ a mass spec type but not a level. 
            // They should have to pick at least one ms level type, 
            // since we don't really know yet.
            isValid = false;
            // One message is built and reused for every parameter flagged in this branch, so they
            // all show the same localized text.
            StringBuilder message = new StringBuilder();
            message.Append(BaseUtilities.GetResourceString("PSetQualFeatureConfiguration_MassAccuracyMarked"));
            // Example: unitMass on, accurateMass off, both levels off. Both level parameters
            // become invalid with the message; then bNoMsType is true, so unit mass is also marked
            // invalid with the message and accurate mass is marked valid.
            this[KeyMsLevel1].IsValid = false;
            this[KeyMsLevel2].IsValid = false;
            this[KeyMsLevel1].ValidationMessage = message.ToString();
            this[KeyMsLevel2].ValidationMessage = message.ToString();
            // With both mass accuracy switches on, bNoMsType is false and only the two level
            // parameters are flagged.
            if (bNoMsType)
            {
              // Only the switch that is on gets the message; the other is explicitly marked valid
              // so it does not keep an earlier error.
              if (unitMass)
              {
                this[KeyMsUnitMass].IsValid = false;
                this[KeyMsAccurateMass].IsValid = true;
                this[KeyMsUnitMass].ValidationMessage = message.ToString();
              }
              else
              {
                this[KeyMsAccurateMass].IsValid = false;
                this[KeyMsUnitMass].IsValid = true;
                this[KeyMsAccurateMass].ValidationMessage = message.ToString();
              }
            }
          }
          else if (msLevels && !msTypes)
          {
            // they picked _AT_LEAST_ one mass spec level type, but no mass spec type. They should have 
            // to pick at least one mass spec type, since we don't really know yet.
            isValid = false;
            StringBuilder message = new StringBuilder();
            message.Append(BaseUtilities.GetResourceString("PSetQualFeatureConfiguration_MSLevelMarked"));
            this[KeyMsUnitMass].IsValid = false;
            this[KeyMsAccurateMass].IsValid = false;
            this[KeyMsUnitMass].ValidationMessage = message.ToString();
            this[KeyMsAccurateMass].ValidationMessage = message.ToString();
            // Example: MsLevel2 on, MsLevel1 off, no mass accuracy: both mass accuracy parameters
            // are invalid, then MsLevel2 is invalid with the message and MsLevel1 is marked valid.
            if (bNoMsLevel)
            {
              if (msLevel1)
              {
                this[KeyMsLevel1].IsValid = false;
                this[KeyMsLevel2].IsValid = true;
                this[KeyMsLevel1].ValidationMessage = message.ToString();
              }
              else
              {
                this[KeyMsLevel2].IsValid = false;
                this[KeyMsLevel1].IsValid = true;
                this[KeyMsLevel2].ValidationMessage = message.ToString();
              }
            }
          }
        }

        // Set our own flags
        IsValid = isValid;

        // Reportable flags are reapplied after every validation, on the valid and invalid paths
        // alike, before the set's own IsValid result is returned.
        UpdateReportableFlags();

        return isValid;
      }
    }

    /// <summary>
    /// Retrieve the value associated with the given key.
    /// </summary>
    /// <param name="key">Key used to identify parameter</param>
    /// <returns>The parameter associated with the given key</returns>
    protected override IParameter VGetParameter(string key)
    {
      // Only the optimizer key gets special handling; any other key goes straight to the base
      // lookup.
      if (key == KeyOptimizerSupport)
      {
        // handles the case where an old version of this assembly was loaded
        // and the settings key for this instance are missing - and there is an attempt to retrieve.
        if (!base.ContainsKey(KeyOptimizerSupport))
        {
          // create the Optimizer Support parameter.
          CreateOptimizerSupport();
        }
      }
      // By this point the optimizer parameter exists even if this instance was filled from data
      // that lacked the key.
      return base.VGetParameter(key);
    }

    /// <summary>
    /// Copies all the values in the source parameter to this parameter.
    /// </summary>
    /// <param name="source">The source parameter</param>
    public override void CopyFrom(IParameter source)
    {
      // The base copies the parameter values; the XML origin flag is a plain field and has to be
      // copied separately.
      base.CopyFrom(source);

      // INTENDED FOR THIS PARAMETER
      PSetQualFeatureConfiguration qualFeatureConfigRaw = source as PSetQualFeatureConfiguration;
      // When the source is some other IParameter type, the flag keeps its current value.
      if (qualFeatureConfigRaw != null)
      {
        m_valuesAreFromXml = qualFeatureConfigRaw.m_valuesAreFromXml;
      }
    }

    /// <summary>
    /// Sets this parameter object to values specified in the provided XML.
    /// </summary>
    /// <param name="reader">An XmlReader pointed at XML that defines this parameter object</param>
    public override void ReadXml(XmlReader reader)
    {
      // The flag is set only after the base read returns, so a read that throws leaves it
      // unchanged.
      base.ReadXml(reader);
      m_valuesAreFromXml = true;
    }

    /// <summary>
    /// Our own Set To Default
    /// </summary>
    public override void SetToDefault()
    {
      // base
      base.SetToDefault();

      // re-initialize
      InitializeForAppFeatureConfiguration();
    }

    /// <summary>
    /// Gets whether the values were read from a stored method.
    /// </summary>
    bool IPSetQualFeatureConfiguration.IsFromStoredMethod
    {
      // True after ReadXml on this instance, or after CopyFrom from an instance where it was true;
      // false for new instances and for clones.
      get
      {
        return m_valuesAreFromXml;
      }
    }

    #region IPSetQualFeatureConfiguration Members

    /// <summary>
    /// Each property below looks up its parameter by key, casts it with as, and reads or writes
    /// Value directly; if the key held a parameter of another type the cast would yield null and
    /// the access would throw NullReferenceException.
    /// </summary>
    bool IPSetQualFeatureConfiguration.SeparationNone
    {
      get
      {
        IBoolParameter parameter = this[KeySeparationNone] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeySeparationNone] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.SeparationLC
    {
      get
      {
        IBoolParameter parameter = this[KeySeparationLC] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeySeparationLC] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.SeparationGC
    {
      get
      {
        IBoolParameter parameter = this[KeySeparationGC] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeySeparationGC] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.SeparationOther
    {
      get
      {
        IBoolParameter parameter = this[KeySeparationOther] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeySeparationOther] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.IonizationSoft
    {
      get
      {
        IBoolParameter parameter = this[KeyIonizationSoft] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyIonizationSoft] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.IonizationHard
    {
      get
      {
        IBoolParameter parameter = this[KeyIonizationHard] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyIonizationHard] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.UvData
    {
      get
      {
        IBoolParameter parameter = this[KeyUvData] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyUvData] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.AdcData
    {
      get
      {
        IBoolParameter parameter = this[KeyAdcData] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyAdcData] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.MsUnitMass
    {
      get
      {
        IBoolParameter parameter = this[KeyMsUnitMass] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyMsUnitMass] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.MsAccurateMass
    {
      get
      {
        IBoolParameter parameter = this[KeyMsAccurateMass] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyMsAccurateMass] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.MsLevel1
    {
      get
      {
        IBoolParameter parameter = this[KeyMsLevel1] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyMsLevel1] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.MsLevel2
    {
      get
      {
        IBoolParameter parameter = this[KeyMsLevel2] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyMsLevel2] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.BioConfirmEnabled
    {
      get
      {
        IBoolParameter parameter = this[KeyBioConfirmEnabled] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyBioConfirmEnabled] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.BioConfirmInstalled
    {
      get
      {
        IBoolParameter parameter = this[KeyBioConfirmInstalled] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyBioConfirmInstalled] as IBoolParameter;
        parameter.Value = value;
      }
    }

    bool IPSetQualFeatureConfiguration.AdvancedFeatures
    {
      get
      {
        IBoolParameter parameter = this[KeyFeaturesAdvanced] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyFeaturesAdvanced] as IBoolParameter;
        parameter.Value = value;
      }
    }

    /// <summary>
    /// Uses IStringParameter rather than IBoolParameter; the value defaults to an empty string set
    /// in the constructor.
    /// </summary>
    string IPSetQualFeatureConfiguration.WorkflowConfigurationKey
    {
      get
      {
        IStringParameter parameter = this[KeyWorkflowConfigurationKey] as IStringParameter;
        return parameter.Value;
      }
      set
      {
        IStringParameter parameter = this[KeyWorkflowConfigurationKey] as IStringParameter;
        parameter.Value = value;
      }
    }

    /// <summary>
    /// The key lookup can reach VGetParameter, which creates this parameter on demand if the set
    /// was filled without it.
    /// </summary>
    bool IPSetQualFeatureConfiguration.OptimizerSupport
    {
      get
      {
        IBoolParameter parameter = this[KeyOptimizerSupport] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        IBoolParameter parameter = this[KeyOptimizerSupport] as IBoolParameter;
        parameter.Value = value;
      }
    }
    #endregion

    #region IPSetQualFeatureConfiguration Members


    /// <summary>
    /// Goes through MakeClone, so the clone has the same values but IsFromStoredMethod false.
    /// </summary>
    IPSetQualFeatureConfiguration IPSetQualFeatureConfiguration.Clone()
    {
      return MakeClone() as IPSetQualFeatureConfiguration;
    }

    /// <summary>
    /// Equality is whatever the base ParameterSet compares; the XML origin flag plays no part in
    /// it.
    /// </summary>
    bool IPSetQualFeatureConfiguration.Equals(IPSetQualFeatureConfiguration other)
    {
      return base.Equals(other);
    }

    /// <summary>
    /// MBE Add: Adds this feature configuration to the app's current
    /// feature configuration
    /// </summary>
    void IPSetQualFeatureConfiguration.UpdateAppFeatureConfiguration()
    {
      // If the global configuration cannot be obtained, because the getter throws or returns null,
      // the method returns without changing anything.
      IAppFeatureConfig appFeatureConfigCurrent = null;
      // Taking this as the interface is needed because all the switch properties are explicit
      // interface implementations.
      IPSetQualFeatureConfiguration qualFeatures = this;

      try { appFeatureConfigCurrent = AppFeatureConfig.Configuration; }
      catch { }

      if (appFeatureConfigCurrent != null)
      {
        // Each switch maps one to one onto an application key, with these exceptions:
        // MsAccurateMass drives both the abundance saturates and accurate mass keys, MsLevel3 is
        // always set false, and AdvancedFeatures is written twice, once under the Qual key and
        // once under the literal "CoreAdvancedFeatures" key. BioConfirmInstalled and the workflow
        // key are not pushed.
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_GcSep, qualFeatures.SeparationGC);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_LcSep, qualFeatures.SeparationLC);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_NoSep, qualFeatures.SeparationNone);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_OtherSep, qualFeatures.SeparationOther);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_HardIonization, qualFeatures.IonizationHard);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_SoftIonization, qualFeatures.IonizationSoft);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_AdcData, qualFeatures.AdcData);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_UvData, qualFeatures.UvData);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_AbundanceSaturates, qualFeatures.MsAccurateMass);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_AccurateMass, qualFeatures.MsAccurateMass);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_MsLevel1, qualFeatures.MsLevel1);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_MsLevel2, qualFeatures.MsLevel2);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_MsLevel3, false);
        appFeatureConfigCurrent.SetKeyState(AppFeatureConfig.Key_UnitMass, qualFeatures.MsUnitMass);
        appFeatureConfigCurrent.SetKeyState(QualFeatureConfig.Key_BioConfirmEnabled, qualFeatures.BioConfirmEnabled);
        appFeatureConfigCurrent.SetKeyState(QualFeatureConfig.Key_OptimizerSupport, qualFeatures.OptimizerSupport);
        appFeatureConfigCurrent.SetKeyState(QualFeatureConfig.Key_AdvancedFeatures, qualFeatures.AdvancedFeatures);
        appFeatureConfigCurrent.SetKeyState("CoreAdvancedFeatures", qualFeatures.AdvancedFeatures);
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Set the reportable flags to some reasonable defaults. 
    /// The methods that persist this data actually use these
    /// flags.
    /// </summary>
    private void UpdateReportableFlags()
    {
      // We want these to be reportable
      this[KeySeparationLC].IsReportable = true;
      // Separation, data, mass accuracy, MS level and advanced feature parameters are made
      // reportable.
      this[KeySeparationGC].IsReportable = true;
      this[KeySeparationNone].IsReportable = true;
      this[KeySeparationOther].IsReportable = true;
      this[KeyAdcData].IsReportable = true;
      this[KeyUvData].IsReportable = true;
      this[KeyMsAccurateMass].IsReportable = true;
      this[KeyMsLevel1].IsReportable = true;
      this[KeyMsLevel2].IsReportable = true;
      this[KeyMsUnitMass].IsReportable = true;
      this[KeyFeaturesAdvanced].IsReportable = true;

      // We don't want these to be reportable
      this[KeyIonizationHard].IsReportable = false;
      // The ionization pair and BioConfirmInstalled are made non reportable, while
      // BioConfirmEnabled ends up reportable; OptimizerSupport and the workflow key are not
      // touched here and keep whatever flag they already carry.
      this[KeyIonizationSoft].IsReportable = false;
      this[KeyBioConfirmInstalled].IsReportable = false;
      this[KeyBioConfirmEnabled].IsReportable = true;
    }

    #endregion
  }
}
