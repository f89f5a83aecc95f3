/*
 * Holds two parameter sets used when exporting qualitative results: one with the settings for
 * writing an inclusion or exclusion list, and one with the bit flags naming which export formats
 * to produce. Each setting lives in the base ParameterSet under a public string key. A typed
 * property looks the parameter up by that key and reads or writes its Value. The inclusion-list
 * set builds a charge state priority list whose items forward their change events to the set, and
 * it recreates certain parameters on lookup when a set lacks them. The selection set sets, clears
 * and tests ExportFormat flags, and maps a single supported flag to a file extension.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  using Agilent.MassSpectrometry.DataAnalysis;
  using Agilent.MassSpectrometry.DataAnalysis.BioCommon;
  using System;
  using System.Xml;

  /// <summary> 
  ///  This interface holds information for creating ExportInclusionList.
  /// </summary>
  [Serializable]
  public class PSetExportInclusionList : ParameterSet, IPSetExportInclusionList
  {
    /// <summary>
    /// Keys under which each setting is stored in the base set; the typed properties, VGetParameter
    /// and UpdateReportableFlags all find parameters by these exact strings, so changing a value
    /// changes which stored entry is looked up.
    /// </summary>
    public static readonly string KeyRetentionTimePercent = "RetentionTimePercent";
    public static readonly string KeyRetentionTimeMin = "RetentionTimeMin";
    public static readonly string KeyPrecursorIonLimit = "PrecursorIonLimit";
    public static readonly string KeyLimitPrecursorIons = "LimitPrecursorIons";
    public static readonly string KeyMinimunIonAbundance = "MinimunIonAbundance";
    public static readonly string KeyUseMinIonAbundance = "UseMinIonAbundance";
    public static readonly string KeyExportMonoisotopicMz = "ExportMonoisotopicMz";
    public static readonly string KeySpecifyChargeStates = "SpecifyChargeStates";
    public static readonly string KeySelectedChargeStates = "SelectedChargeStates";
    public static readonly string KeyPositiveIons = "PositiveIons";
    public static readonly string KeyNegativeIons = "NegativeIons";
    public static readonly string KeyMethodPath = "MethodPath";
    public static readonly string KeyHighlightedCpds = "HighlightedCpds";
    public static readonly string KeyChargeStatePriorities = "ChargeStatePriorities";
    public static readonly string KeySortExclusionListBy = "SortExclusionListBy";
    public static readonly string KeyExpInclusionListFormat = "ExpInclusionListFormat";
    public static readonly string KeySortAscending = "SortAscending"; 

    #region Private Fields
    private readonly int m_version;
    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor creating a PSetExports with default value for each datamember
    /// </summary>
    public PSetExportInclusionList()
      : base()
    {
      // Retention Time, 0, default
      DoubleParameter RetentionTimePercent = new DoubleParameter(0.0 , 0.0);      
      // Each parameter is stored and then fetched back by the same key, so the conversion setting,
      // limits and display name below are applied to the object the set holds under that key.
      SetParameter(KeyRetentionTimePercent, RetentionTimePercent);
      RetentionTimePercent = GetParameter(KeyRetentionTimePercent) as DoubleParameter;
      RetentionTimePercent.ConversionSupport = ConversionSupport.NoAutomaticConversion;      
      // The percentage may range from -100.0 to 100.0.
      DoubleParameterLimit rtLimit = new DoubleParameterLimit(-100.0, 100.0);
      RetentionTimePercent.SetLimits(rtLimit);      
      RetentionTimePercent.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_RetentionTimePercent", true);

      // RetentionTimeMin
      DoubleParameter RetentionTimeMin = new DoubleParameter(0.25, 0.25);
      SetParameter(KeyRetentionTimeMin, RetentionTimeMin);
      RetentionTimeMin = GetParameter(KeyRetentionTimeMin) as DoubleParameter;
      RetentionTimeMin.ConversionSupport = ConversionSupport.NoAutomaticConversion;      
      // The lower bound 0.0 is exclusive and the upper bound 1.0 is inclusive, so 0.0 falls
      // outside the range while 1.0 is inside.
      DoubleParameterLimit rtMinLimit = new DoubleParameterLimit(0.0, 1.0, LimitType.Exclusive, LimitType.Inclusive);
      RetentionTimeMin.SetLimits(rtMinLimit);
      RetentionTimeMin.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_RetentionTimeMin", true);


      // PrecursorIonLimit
      LongParameter PrecursorIonLimit = new LongParameter(1, 1);
      SetParameter(KeyPrecursorIonLimit, PrecursorIonLimit);
      PrecursorIonLimit = GetParameter(KeyPrecursorIonLimit) as LongParameter;
      PrecursorIonLimit.ConversionSupport = ConversionSupport.NoAutomaticConversion;
      // Counts from zero up to long.MaxValue are accepted; any negative value falls outside this
      // range.
      LongParameterLimit pilLimit = new LongParameterLimit(0, long.MaxValue);
      PrecursorIonLimit.SetLimits(pilLimit);
      PrecursorIonLimit.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_PrecursorIonLimit", true);


      // LimitPrecursorIons     
      IBoolParameter LimitPrecursorIons = new BoolParameter();
      SetParameter(KeyLimitPrecursorIons, LimitPrecursorIons);
      var limitPrecursorIons = GetParameter(KeyLimitPrecursorIons) as BoolParameter;
      // Bool parameters get DefaultValue and Value set explicitly after being fetched back; here
      // both start true.
      limitPrecursorIons.DefaultValue = true;
      limitPrecursorIons.Value = true;
      limitPrecursorIons.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_LimitPrecursorIons", true); 

      // MinimunIonAbundance
      LongParameter MinimunIonAbundance = new LongParameter(2000, 2000);
      SetParameter(KeyMinimunIonAbundance, MinimunIonAbundance);
      MinimunIonAbundance = GetParameter(KeyMinimunIonAbundance) as LongParameter;
      MinimunIonAbundance.ConversionSupport = ConversionSupport.NoAutomaticConversion;
      // Abundance threshold starts at 2000 and may be any non-negative long.
      LongParameterLimit minIonAbundanceLimit = new LongParameterLimit(0, long.MaxValue);
      MinimunIonAbundance.SetLimits(minIonAbundanceLimit);
      MinimunIonAbundance.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_MinimunIonAbundance", true);     
      
      // UseMinIonAbundance
      IBoolParameter UseMinIonAbundance= new BoolParameter();
      SetParameter(KeyUseMinIonAbundance, UseMinIonAbundance);
      var useMinIonAbundance = GetParameter(KeyUseMinIonAbundance) as BoolParameter;
      useMinIonAbundance.DefaultValue = true;
      useMinIonAbundance.Value =true;
      useMinIonAbundance.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_UseMinIonAbundance", true); 

      // ExportMonoisotopicMz
      IBoolParameter ExportMonoisotopicMz = new BoolParameter();
      SetParameter(KeyExportMonoisotopicMz, ExportMonoisotopicMz);
      var exportMonoisotopicMz = GetParameter(KeyExportMonoisotopicMz) as BoolParameter;
      exportMonoisotopicMz.DefaultValue = true;
      exportMonoisotopicMz.Value = true;
      exportMonoisotopicMz.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_ExportMonoisotopicMz", true);

      // SpecifyChargeStates
      CreateChargeStatesParameter(null);

      // MethodPath
      StringParameter MethodPath = new StringParameter();
      SetParameter(KeyMethodPath, MethodPath);
      MethodPath = GetParameter(KeyMethodPath) as StringParameter;
      // Both the default and the current value start as the path returned by
      // CoreUtilities.GetCustomerHomePath.
      MethodPath.DefaultValue = CoreUtilities.GetCustomerHomePath();
      MethodPath.Value = CoreUtilities.GetCustomerHomePath();
      MethodPath.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_MethodPath", true);

      //HighlightedCpds
      IBoolParameter HighlightedCpds = new BoolParameter();
      SetParameter(KeyHighlightedCpds, HighlightedCpds);
      var highlightedCpds = GetParameter(KeyHighlightedCpds) as BoolParameter;
      highlightedCpds.DefaultValue = false;
      highlightedCpds.Value = false;
      highlightedCpds.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_HighlightedCpds", true);

      // SelectedChargeStates, default 2+, 3+, >3+
      StringCollectionParameter selectedChargeStateToExportList = new StringCollectionParameter();
      SetParameter(KeySelectedChargeStates, selectedChargeStateToExportList);
      selectedChargeStateToExportList = GetParameter(KeySelectedChargeStates) as StringCollectionParameter;

      // The strings 2, 3 and >3 use the same labels as the ChargeState values in the priorities
      // list built by CreateChargeStatePrioritiesParameter; DefaultValue receives a Clone of this
      // list rather than the list itself.
      ICoreList<string> selectedChargeStateToExport = new CoreList<string>();
      selectedChargeStateToExport.Add("2");
      selectedChargeStateToExport.Add("3");
      selectedChargeStateToExport.Add(">3");
      selectedChargeStateToExportList.Value = selectedChargeStateToExport;
      selectedChargeStateToExportList.DefaultValue = selectedChargeStateToExport.Clone();
      selectedChargeStateToExportList.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_SelectedChargeStates", true);
      
      // Positive Ion species
      SpeciesDefinitionListParameter positiveIonsParameter = new SpeciesDefinitionListParameter();
      // Five positive species are listed, the last four named H, Na, K and NH4. This parameter is
      // stored only after its Value and DefaultValue are filled, rather than with the
      // store-then-fetch order used above.
      ICoreList<ISpeciesDefinition> positiveIons = new CoreList<ISpeciesDefinition>();
      ISpeciesDefinition positiveSpecies = new SpeciesDefinition(1, -1, 0);
      positiveIons.Add(positiveSpecies);
      positiveSpecies = new SpeciesDefinition(1, -1, 1, "H", true);
      positiveIons.Add(positiveSpecies);
      positiveSpecies = new SpeciesDefinition(1, -1, 1, "Na");
      positiveIons.Add(positiveSpecies);
      positiveSpecies = new SpeciesDefinition(1, -1, 1, "K");
      positiveIons.Add(positiveSpecies);
      positiveSpecies = new SpeciesDefinition(1, -1, 1, "NH4");
      positiveIons.Add(positiveSpecies);
      positiveIonsParameter.Value = positiveIons;
      positiveIonsParameter.DefaultValue = positiveIons;
      // Display name is left empty here, whereas the other parameters load a resource string.
      positiveIonsParameter.DisplayName = string.Empty;
      SetParameter(KeyPositiveIons, positiveIonsParameter);

      // Negative Ion species
      SpeciesDefinitionListParameter negativeIonsParameter = new SpeciesDefinitionListParameter();
      // Seven negative species are listed, the last six named H, Cl, Br, HCOO, CH3COO and CF3COO;
      // as with the positive list, the parameter is stored after it is filled.
      ICoreList<ISpeciesDefinition> negativeIons = new CoreList<ISpeciesDefinition>();
      ISpeciesDefinition negativeSpecies = new SpeciesDefinition(1, 1, 0);
      negativeIons.Add(negativeSpecies);
      negativeSpecies = new SpeciesDefinition(1, 1, -1, "H", true);
      negativeIons.Add(negativeSpecies);
      negativeSpecies = new SpeciesDefinition(1, 1, 1, "Cl");
      negativeIons.Add(negativeSpecies);
      negativeSpecies = new SpeciesDefinition(1, 1, 1, "Br");
      negativeIons.Add(negativeSpecies);
      negativeSpecies = new SpeciesDefinition(1, 1, 1, "HCOO");
      negativeIons.Add(negativeSpecies);
      negativeSpecies = new SpeciesDefinition(1, 1, 1, "CH3COO");
      negativeIons.Add(negativeSpecies);
      negativeSpecies = new SpeciesDefinition(1, 1, 1, "CF3COO");
      negativeIons.Add(negativeSpecies);
      negativeIonsParameter.Value = negativeIons;
      negativeIonsParameter.DefaultValue = negativeIons;
      negativeIonsParameter.DisplayName = string.Empty;      
      SetParameter(KeyNegativeIons, negativeIonsParameter);

      //ChargeStatePriorityList
      CreateChargeStatePrioritiesParameter();

      //SortExclusionListBy
      CreateSortExclusionListByParameter();

      // ExportInclusionListFormat
      CreateExpInclusionListFormatParameter();

      // Sorting
      CreateSortAscendingParameter();

      // mark all the parameters to be reportable
      this.UpdateReportableFlags();
    }

    /// <summary>
    /// Copy constructor for PSetExports
    /// </summary>
    /// <param name="source">The source object to copy.</param>
    public PSetExportInclusionList(PSetExportInclusionList source) 
      : base(source)
    {
      // mark all the parameters to be reportable
      this.UpdateReportableFlags();

      // base(source) fills this set's parameters from the source. Subscribing here makes this
      // instance's handler run when an item in its own priorities list changes; handlers attached
      // by the source are bound to the source instance.
      this.SubscribeToChargeStatePrioritiesValueChangeEvent();
    }
    #endregion

    #region Public Methods and Properties    

  
    #region IPSetExport interface
    /// <summary>
    /// Each property below looks its parameter up by key on every access and reads or writes Value.
    /// The as cast yields null for a parameter of another type, so the stored types must match
    /// those created in the constructor.
    /// </summary>
    public double RetentionTimePercent
    {
      get
      {
        var parameter = this[KeyRetentionTimePercent] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyRetentionTimePercent] as IDoubleParameter;
        parameter.Value = value;
      }
    }

    public double RetentionTimeMin
    {
      get
      {
        var parameter = this[KeyRetentionTimeMin] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyRetentionTimeMin] as IDoubleParameter;
        parameter.Value = value;
      }
    }

    public long PrecursorIonLimit
    {
      get
      {
        var parameter = this[KeyPrecursorIonLimit] as ILongParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyPrecursorIonLimit] as ILongParameter;
        parameter.Value = value;
      }
    }

    public bool LimitPrecursorIons
    {
      get
      {
        var parameter = this[KeyLimitPrecursorIons] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyLimitPrecursorIons] as IBoolParameter;
        parameter.Value = value;
      }
    }

    public long MinimunIonAbundance
    {
      get
      {
        var parameter = this[KeyMinimunIonAbundance] as ILongParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyMinimunIonAbundance] as ILongParameter;
        parameter.Value = value;
      }
    }

    public bool UseMinIonAbundance
    {
      get
      {
        var parameter = this[KeyUseMinIonAbundance] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyUseMinIonAbundance] as IBoolParameter;
        parameter.Value = value;
      }
    }

    public string MethodPath
    {
      get
      {
        var parameter = this[KeyMethodPath] as IStringParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyMethodPath] as IStringParameter;
        parameter.Value = value;
      }
    }

    public bool HighlightedCpds
    {
      get
      {
        var parameter = this[KeyHighlightedCpds] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyHighlightedCpds] as IBoolParameter;
        parameter.Value = value;
      }
    }
    
    public bool ExportMonoisotopicMz
    {
      get
      {
        var parameter = this[KeyExportMonoisotopicMz] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyExportMonoisotopicMz] as IBoolParameter;
        parameter.Value = value;
      }
    }

    public bool SpecifyChargeStates
    {
      get
      {
        var parameter = this[KeySpecifyChargeStates] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeySpecifyChargeStates] as IBoolParameter;
        parameter.Value = value;
      }
    }

    public ICoreList<string> SelectedChargeStates
    {
      get
      {
        var parameter = this[KeySelectedChargeStates] as IStringCollectionParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeySelectedChargeStates] as IStringCollectionParameter;
        parameter.Value = value;
      }
    }

    public ICoreList<ISpeciesDefinition> PositiveIons
    {
      get
      {
        var parameter = this[KeyPositiveIons] as ISpeciesDefinitionListParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyPositiveIons] as ISpeciesDefinitionListParameter;
        parameter.Value = value;
      }
    }

    public ICoreList<ISpeciesDefinition> NegativeIons
    {
      get
      {
        var parameter = this[KeyNegativeIons] as ISpeciesDefinitionListParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyNegativeIons] as ISpeciesDefinitionListParameter;
        parameter.Value = value;
      }
    }

    /// <summary>
    /// Casts the stored PSetChargeStatePriority list to ICoreList&lt;T&gt; with as, so the result
    /// is null when the list cannot be viewed with that element type. With T =
    /// PSetChargeStatePriority, as GetPriorityForChargeState uses, it returns the list held by the
    /// parameter.
    /// </summary>
    public ICoreList<T> GetChargeStatePriorities<T>()
      where T : IPSetChargeStatePriority
    {
      var chargeStatePrioritiesParameter = this[KeyChargeStatePriorities] as CollectionParameter<PSetChargeStatePriority>;
      var csp = chargeStatePrioritiesParameter.Value as ICoreList<T>;
      return csp;
    }

    /// <summary>
    /// Detaches change handlers from the items currently stored, assigns the new list and then
    /// attaches change handlers to the items of the new list.
    /// </summary>
    public void SetChargeStatePriorities<T>(ICoreList<T> chargeStatePrioritiesList) where T : IPSetChargeStatePriority
    {
      var chargeStatePrioritiesParameter = this[KeyChargeStatePriorities] as CollectionParameter<PSetChargeStatePriority>;
      // Handlers come off the old items first, so items leaving the set stop raising this set's
      // change event.
      foreach (var chargeStatePriority in chargeStatePrioritiesParameter.Value)
      {
        chargeStatePriority.ValueChangedEvent -= this.pset_ValueChangedEvent;
      }
      // The new list is cast with as, so a list that is not an ICoreList<PSetChargeStatePriority>
      // is stored as null, and the guard below then skips subscribing.
      chargeStatePrioritiesParameter.Value = chargeStatePrioritiesList as ICoreList<PSetChargeStatePriority>;

      if (chargeStatePrioritiesParameter.Value != null)
        this.SubscribeToChargeStatePrioritiesValueChangeEvent();
    }

    /// <summary>
    /// Walks the priorities in list order and returns the Priority of the first entry that matches
    /// Z. The unknown-charge label matches Z == 0, &gt;3 matches any Z above 3, and every other
    /// entry is parsed as an integer and compared for equality. The two labels are tested before
    /// parsing, so only the remaining entries need integer text. With the defaults, Z = 5 gives 2
    /// from the &gt;3 entry, Z = 3 gives 1, and a Z that no entry matches, such as -2, gives 0.
    /// </summary>
    public long GetPriorityForChargeState(int Z)
    {
      var chargeStatePriorityList = this.GetChargeStatePriorities<PSetChargeStatePriority>();
      foreach (var item in chargeStatePriorityList)
      {
        if (item.ChargeState == Resources.PSetExportInclusionList_UnknownChargeState)
        {
          if (Z == 0)
            return item.Priority;
        }
        else if (item.ChargeState == ">3")
        {
          if (Z > 3)
            return item.Priority;

        }
        else if (Z == int.Parse(item.ChargeState))
          return item.Priority;
      }

      return 0;
    }

    /// <summary>
    /// The offered choices, set in CreateSortExclusionListByParameter, are spectrum abundance,
    /// retention time and precursor m/z; SortAscending holds the direction.
    /// </summary>
    public ResultAttribute SortExclusionListBy
    {
      get
      {
        var parameter = this[KeySortExclusionListBy] as IEnumParameter<ResultAttribute>;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeySortExclusionListBy] as IEnumParameter<ResultAttribute>;
        parameter.Value = value;
      }
    }

    /// <summary>
    /// The offered choices are AutoMsMsPreferred, AutoMsMsExclusion and TargetedMsMsInclusion, as
    /// listed in CreateExpInclusionListFormatParameter.
    /// </summary>
    public ExportInclusionListFormat ExpInclusionListFormat
    {
      get
      {
        var parameter = this[KeyExpInclusionListFormat] as IEnumParameter<ExportInclusionListFormat>;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeyExpInclusionListFormat] as IEnumParameter<ExportInclusionListFormat>;
        parameter.Value = value;
      }
    }

    public bool SortAscending
    {
      get
      {
        var parameter = this[KeySortAscending] as IBoolParameter;
        return parameter.Value;
      }
      set
      {
        var parameter = this[KeySortAscending] as IBoolParameter;
        parameter.Value = value;
      }
    }

    #endregion
    #region IParameter interface

    /// <summary>
    /// Clones through the copy constructor, so a clone takes its parameters from base(source) and
    /// subscribes to the items of its own priorities list.
    /// </summary>
    protected override IParameter MakeClone()
    {
      var clone = new PSetExportInclusionList(this);
      return clone;
    }

    public override bool Validate()
    {
      bool result;
      // The base validation runs and IsValid is stored inside one lock on this instance, so a
      // caller that also locks this object sees the two together.
      lock (this)
      {
        result = base.Validate();
        this.IsValid = result;
      }
      return result;
    }

    #endregion

    #endregion    

    #region Private helper Functions
    /// <summary>
    /// Marks fourteen keys as reportable. SortExclusionListBy, ExpInclusionListFormat and
    /// SortAscending are not among them, so their flags stay as the parameter objects already have
    /// them.
    /// </summary>
    private void UpdateReportableFlags()
    {
      this[KeyRetentionTimePercent].IsReportable = true;
      this[KeyRetentionTimeMin].IsReportable = true;
      this[KeyPrecursorIonLimit].IsReportable = true;
      this[KeyLimitPrecursorIons].IsReportable = true;
      this[KeyMinimunIonAbundance].IsReportable = true;
      this[KeyUseMinIonAbundance].IsReportable = true;
      this[KeyExportMonoisotopicMz].IsReportable = true;
      this[KeySpecifyChargeStates].IsReportable = true;
      this[KeySelectedChargeStates].IsReportable = true;
      this[KeyNegativeIons].IsReportable = true;
      this[KeyPositiveIons].IsReportable = true;
      this[KeyMethodPath].IsReportable = true;
      this[KeyHighlightedCpds].IsReportable = true;
      this[KeyChargeStatePriorities].IsReportable = true;
    }
    #endregion
    
    #region Clone Functions

    /// <summary>
    /// Returns a deep copy of this object.
    /// </summary>
    /// <returns></returns>
    public IPSetExportInclusionList Clone()
    {
      // Returns the copy constructor's result, obtained through MakeClone and cast to the
      // interface.
      return this.MakeClone() as IPSetExportInclusionList;
    }

    /// <summary>
    /// Returns true if this PSetValue having the same value pairs as the parameter set in the sample.
    /// Sample can be a IList that is also a ICollectionElement.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool Equals(IPSetExportInclusionList other)
    {
      return base.Equals(other);
    }

  #endregion    

    /// <summary>
    /// Runs before the base lookup and adds a default parameter for any of five keys that a set
    /// lacks: charge state priorities, specify charge states, sort field, list format and sort
    /// direction. A lookup of those keys therefore finds a parameter even in a set built without
    /// them.
    /// </summary>
    protected override IParameter VGetParameter(string key)
    {
      if (key == PSetExportInclusionList.KeyChargeStatePriorities)
      {
        if (!this.ContainsKey(key))
          this.CreateChargeStatePrioritiesParameter();
      }

      if (key == PSetExportInclusionList.KeySpecifyChargeStates)
      {
        if (!this.ContainsKey(key))
          this.CreateChargeStatesParameter(null);
        else
        {
          // When SpecifyChargeStates already exists, it is passed to the helper, which keeps its
          // Value but applies DefaultValue and DisplayName again.
          var specifyChargeStates = this.GetParameter(KeySpecifyChargeStates) as BoolParameter;
          this.CreateChargeStatesParameter(specifyChargeStates);
        }
      }

      if (key == PSetExportInclusionList.KeySortExclusionListBy)
      {
        if (!this.ContainsKey(key))
          this.CreateSortExclusionListByParameter();
      }

      if (key == PSetExportInclusionList.KeyExpInclusionListFormat)
      {
        if (!this.ContainsKey(key))
          this.CreateExpInclusionListFormatParameter();
      }

      if (key == PSetExportInclusionList.KeySortAscending)
      {
        if (!this.ContainsKey(key))
          this.CreateSortAscendingParameter();
      }

      // The base lookup then returns the parameter, whether it already existed or was just created
      // above.
      return base.VGetParameter(key);
    }

    /// <summary>
    /// Attaches pset_ValueChangedEvent to every item in the current priorities list, so a change
    /// inside any item reaches this set.
    /// </summary>
    private void SubscribeToChargeStatePrioritiesValueChangeEvent()
    {
      var chargeStatePrioritiesParameter = this[KeyChargeStatePriorities] as CollectionParameter<PSetChargeStatePriority>;
      foreach (var chargeStatePriority in chargeStatePrioritiesParameter.Value)
      {
        chargeStatePriority.ValueChangedEvent += this.pset_ValueChangedEvent;
      }
    }

    /// <summary>
    /// Turns a change inside one priorities item into a change event raised by the whole set; the
    /// sender and arguments are not used.
    /// </summary>
    private void pset_ValueChangedEvent(Object sender, ValueChangeEventArgs args)
    {
      this.RaiseValueChangeEvent();
    }

    /// <summary>
    /// Creates the priorities parameter with five entries in this order: 1, with Applicable and
    /// Priority not set; 2 and 3, each with Priority 1; &gt;3, with Priority 2; and the
    /// unknown-charge label from Resources. The order matters because GetPriorityForChargeState
    /// returns the first matching entry.
    /// </summary>
    private void CreateChargeStatePrioritiesParameter()
    {
      var chargeStatePrioritiesParameter = new CollectionParameter<PSetChargeStatePriority>();
      this.SetParameter(KeyChargeStatePriorities, chargeStatePrioritiesParameter);
      chargeStatePrioritiesParameter = this.GetParameter(KeyChargeStatePriorities) as CollectionParameter<PSetChargeStatePriority>;

      var chargeStatePriority = new PSetChargeStatePriority();      
      chargeStatePriority.ChargeState = "1";
      chargeStatePrioritiesParameter.Value.Add(chargeStatePriority);
      // DefaultValue receives a Clone of each item rather than the item placed in Value.
      chargeStatePrioritiesParameter.DefaultValue.Add(chargeStatePriority.Clone() as PSetChargeStatePriority);

      
      chargeStatePriority = new PSetChargeStatePriority();
      chargeStatePriority.ChargeState = "2";
      chargeStatePriority.Applicable = true;
      chargeStatePriority.Priority = 1;
      chargeStatePrioritiesParameter.Value.Add(chargeStatePriority);
      chargeStatePrioritiesParameter.DefaultValue.Add(chargeStatePriority.Clone() as PSetChargeStatePriority);

      chargeStatePriority = new PSetChargeStatePriority();
      chargeStatePriority.ChargeState = "3";
      chargeStatePriority.Applicable = true;
      chargeStatePriority.Priority = 1;
      chargeStatePrioritiesParameter.Value.Add(chargeStatePriority);
      chargeStatePrioritiesParameter.DefaultValue.Add(chargeStatePriority.Clone() as PSetChargeStatePriority);

      chargeStatePriority = new PSetChargeStatePriority();
      chargeStatePriority.ChargeState = ">3";
      chargeStatePriority.Applicable = true;
      chargeStatePriority.Priority = 2;
      chargeStatePrioritiesParameter.Value.Add(chargeStatePriority);
      chargeStatePrioritiesParameter.DefaultValue.Add(chargeStatePriority.Clone() as PSetChargeStatePriority);

      chargeStatePriority = new PSetChargeStatePriority();
      chargeStatePriority.ChargeState = Resources.PSetExportInclusionList_UnknownChargeState;
      chargeStatePrioritiesParameter.Value.Add(chargeStatePriority);
      chargeStatePrioritiesParameter.DefaultValue.Add(chargeStatePriority.Clone() as PSetChargeStatePriority);
      chargeStatePrioritiesParameter.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_ChargeStatePriorities", true);

      // Subscribing last means all five items are already in Value when handlers are attached.
      SubscribeToChargeStatePrioritiesValueChangeEvent();
    }

    /// <summary>
    /// With null, creates and stores a new parameter whose Value starts false. With an existing
    /// parameter, its Value is left as it is. In both cases DefaultValue becomes false and the
    /// display name is loaded from resources.
    /// </summary>
    private void CreateChargeStatesParameter(BoolParameter specifyChargeStates)
    {
      if (specifyChargeStates == null)
      {
        specifyChargeStates = new BoolParameter();
        SetParameter(KeySpecifyChargeStates, specifyChargeStates);
        specifyChargeStates = GetParameter(KeySpecifyChargeStates) as BoolParameter;
        specifyChargeStates.Value = false;
      }

      specifyChargeStates.DefaultValue = false;
      specifyChargeStates.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_SpecifyChargeStates", true);
    }

    private void CreateSortExclusionListByParameter()
    {
      var sortExclusionListByParameter = new EnumParameter<ResultAttribute>();
      this.SetParameter(KeySortExclusionListBy, sortExclusionListByParameter);
      sortExclusionListByParameter = this.GetParameter(KeySortExclusionListBy) as EnumParameter<ResultAttribute>;

      // The three offered sort fields are spectrum abundance, retention time and precursor m/z;
      // SpectrumAbundance is both the value and the default.
      var list = new ResultAttribute[] { ResultAttribute.SpectrumAbundance, ResultAttribute.SpectrumRetentionTime, ResultAttribute.SpectrumPrecursorMz };
      sortExclusionListByParameter.ValueChoices = list;
      sortExclusionListByParameter.Value = ResultAttribute.SpectrumAbundance;
      sortExclusionListByParameter.DefaultValue = ResultAttribute.SpectrumAbundance;
      sortExclusionListByParameter.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_SortExclusionListBy", true);

    }

    // ExpInclusionListFormat
    private void CreateExpInclusionListFormatParameter()
    {
      var expInclusionListFormatParameter = new EnumParameter<ExportInclusionListFormat>();
      this.SetParameter(KeyExpInclusionListFormat, expInclusionListFormatParameter);
      expInclusionListFormatParameter = this.GetParameter(KeyExpInclusionListFormat) as EnumParameter<ExportInclusionListFormat>;
      // Three list formats are offered, with AutoMsMsPreferred as both the value and the default.
      var list = new ExportInclusionListFormat[] { ExportInclusionListFormat.AutoMsMsPreferred, ExportInclusionListFormat.AutoMsMsExclusion, ExportInclusionListFormat.TargetedMsMsInclusion };
      expInclusionListFormatParameter.ValueChoices = list;
      expInclusionListFormatParameter.Value = ExportInclusionListFormat.AutoMsMsPreferred;
      expInclusionListFormatParameter.DefaultValue = ExportInclusionListFormat.AutoMsMsPreferred;
      expInclusionListFormatParameter.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_ExpInclusionListFormat", true);
    }

    // Sorting
    private void CreateSortAscendingParameter()
    { 
      var sortAscendingParameter = new BoolParameter();
      this.SetParameter(KeySortAscending, sortAscendingParameter);
      sortAscendingParameter = this.GetParameter(KeySortAscending) as BoolParameter;
      // Ascending order is both the default and the starting value.
      sortAscendingParameter.DefaultValue = true;
      sortAscendingParameter.Value = true;
      sortAscendingParameter.DisplayName = BaseUtilities.GetResourceString("PSetExportInclusionList_SortAscending", true);
    }

  }

  /// <summary> 
  ///  Determines the format of the data to export.
  /// </summary>
  [Serializable]
  public class PSetExportSelection : ParameterSet, IPSetExportSelection
  {
    /// <summary>
    /// The single key holding one EnumParameter&lt;ExportFormat&gt;, whose Value the methods below
    /// treat as a set of bit flags.
    /// </summary>
    public static readonly string m_KeyExportFlags = "ExportFlags";
    /// <summary>
    /// Display name is resolved once from resources when the type is initialised and shared by
    /// every instance.
    /// </summary>
    private static readonly string m_DispExportFlags = BaseUtilities.GetResourceString("SelectedExportFormats", true); 
    #region Private Fields
    private readonly int m_version;
    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor creating a PSetExport with default value for each datamember
    /// </summary>
    public PSetExportSelection()
      : base()
    {
      // Type of file(s) to be exported
      EnumParameter<ExportFormat> exportFormat = new EnumParameter<ExportFormat>();
      // Stored and fetched back by key, so the value, default and display name are set on the
      // object the set holds.
      SetParameter(m_KeyExportFlags, exportFormat);
      exportFormat = GetParameter(m_KeyExportFlags) as EnumParameter<ExportFormat>;
      exportFormat.Value = ExportFormat.MzData;
      exportFormat.DefaultValue = ExportFormat.MzData;
      exportFormat.DisplayName = m_DispExportFlags;
      // The app feature configuration step runs after the MzData default is set. The parameter is
      // then fetched again, so the check below acts on what the set holds under the key
      // afterwards.
      base.InitializeForAppFeatureConfiguration();
      exportFormat = GetParameter(m_KeyExportFlags) as EnumParameter<ExportFormat>;
      // Only when the choices are not already restricted does the constructor install all seven
      // formats and restrict the value to them. SupportedFormats later ORs together whatever
      // choices are in place.
      if (!exportFormat.RestrictValueToChoices)
      {
        ExportFormat[] valueChoices = new ExportFormat[] {ExportFormat.Asr, ExportFormat.CompoundExchange, ExportFormat.CompoundSummaryCsv, ExportFormat.Mgf, ExportFormat.MzData, ExportFormat.ExportInclusionList, ExportFormat.Unspecified};
        exportFormat.ValueChoices = valueChoices;
        exportFormat.RestrictValueToChoices = true;
      }

      // mark all the parameters to be reportable
      this.UpdateReportableFlags();
    }


    

    /// <summary>
    /// Copy constructor for PSetExport
    /// </summary>
    /// <param name="source">The source object to copy.</param>
    public PSetExportSelection(PSetExportSelection source)
      : base(source)
    {
      // mark all the parameters to be reportable
      this.UpdateReportableFlags();
    }
    #endregion

    #region Public Methods and Properties    

    protected override IParameter MakeClone()
    {
      // Cloning goes through the copy constructor, which marks ExportFlags reportable again.
      return new PSetExportSelection(this);
    }

    #region IParameter interface
    /// <summary>
    /// Validates the data values contained in the parameter implementor. 
    /// </summary>
    /// <returns>A bool indicating the validity state.</returns>
    public override bool Validate()
    {
      // Base validation runs under the lock; IsValid and the reportable flag are updated after the
      // lock is released.
      bool result = true;
      lock (this)
      {
        result = base.Validate();
      }

      this.IsValid = result;
      this.UpdateReportableFlags();
      return result;
    }

    public override void ReadXml(XmlReader reader)
    {
      // After a stored set is read, the app feature configuration step is applied again, as in the
      // default constructor.
      base.ReadXml(reader);
      base.InitializeForAppFeatureConfiguration();
    }
    #endregion

    #endregion    

    #region Private helper Functions
    private void UpdateReportableFlags()
    {
      this[m_KeyExportFlags].IsReportable = true;      
    }
    #endregion

    #region Clone Functions

    /// <summary>
    /// Returns a deep copy of this object.
    /// </summary>
    /// <returns></returns>
    public IPSetExportSelection Clone()
    {
      return this.MakeClone() as IPSetExportSelection;
    }

    /// <summary>
    /// Returns true if this PSetValue having the same value pairs as the parameter set in the sample.
    /// Sample can be a IList that is also a ICollectionElement.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool Equals(IPSetExportSelection other)
    {
      return base.Equals(other);
    }

    // Try to use string key lookes more dictionary like.
    // either ExportFormat Flags or use the exportFlags string names directly
    public ExportFormat ExportFlags
    {
      get
      {
        // Read-only view of the current flags; changes go through SetExportFlag and ClearAllFlags.
        var exportFormat = this[m_KeyExportFlags] as IEnumParameter<ExportFormat>;
        return exportFormat.Value;
      }
    }

    #region should be internal, used by ExportModule to post Export Data?

    /// <summary>
    /// Set or clear an export flag.
    /// </summary>
    /// <param name="format"></param>
    /// <param name="toExport"></param>
    public void SetExportFlag(ExportFormat format, bool toExport)
    {
      // Sets or clears only the bits of format and leaves the others as they were. With Value =
      // MzData, SetExportFlag(Mgf, true) gives MzData | Mgf, and SetExportFlag(MzData, false) then
      // leaves Mgf.
      var exportFormat = this[m_KeyExportFlags] as IEnumParameter<ExportFormat>;
      if (toExport == true)
      {
        exportFormat.Value |= format;
      }
      else
      {
        exportFormat.Value &= ~format;
      }
    }

    public bool GetExportFlag(ExportFormat format)
    {
      var exportFormat = this[m_KeyExportFlags] as IEnumParameter<ExportFormat>;
      var value = exportFormat.Value;
      // True only when every bit of format is set. With Value = Mgf | MzData, asking for Mgf gives
      // true, but asking for Mgf | Asr gives false.
      if ((value & format) == format)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    public void ClearAllFlags()
    {
      var exportFormat = this[m_KeyExportFlags] as IEnumParameter<ExportFormat>;
      // Replaces the whole value with Unspecified, dropping every flag set earlier.
      exportFormat.Value = ExportFormat.Unspecified;
    }

    /// <summary>
    /// Masks format with the union of the supported choices, then requires the masked value to
    /// equal one listed format exactly; bits outside the choices are removed before the comparison.
    /// Both CompoundSummaryCsv and ExportInclusionList map to csv. A masked value matching none of
    /// the branches raises ArgumentException naming the requested format. With all seven choices,
    /// Mgf returns mgf and MzData returns mzdata.xml.
    /// </summary>
    public string GetFormatExtension(ExportFormat format)
    {
      ExportFormat supportedFormats = this.SupportedFormats();
      if ((supportedFormats & format) == ExportFormat.Mgf)
      {
        return "mgf";
      }
      else if ((supportedFormats & format) == ExportFormat.Asr)
      {
        return "asr";
      }
      else if ((supportedFormats & format) == ExportFormat.CompoundSummaryCsv)
      {
        return "csv";
      }
      else if ((supportedFormats & format) == ExportFormat.MzData)
      {
        return "mzdata.xml";
      }
      else if ((supportedFormats & format) == ExportFormat.CompoundExchange)
      {
        return "cef";
      }
      else if ((supportedFormats & format) == ExportFormat.ExportInclusionList)
      {
        return "csv";
      }
      else if ((supportedFormats & format) == ExportFormat.Unspecified)
        return String.Empty;
      else
      {
        throw new ArgumentException("UnsupportedExportType: " + format.ToString());
      }
    }
    #endregion


    #endregion    

    #region Private helper Functions (B10)
    /// <summary>
    /// ORs every entry of ValueChoices together, starting from the first. Choices Asr, Mgf and
    /// MzData give Asr | Mgf | MzData, the mask used by GetFormatExtension.
    /// </summary>
    public ExportFormat SupportedFormats()
    {
      var exportFormat = this[m_KeyExportFlags] as EnumParameter<ExportFormat>;
      var list = exportFormat.ValueChoices;
      var result = list[0];
      for (int i = 1; i < list.Length; i++)
      {
        result |= list[i];
      }
      return result;
    }


    #endregion
  }
  
}
