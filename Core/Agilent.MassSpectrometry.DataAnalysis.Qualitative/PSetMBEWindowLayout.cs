/*
 * Holds the presentation layer's view settings as named entries in a ParameterSet. These are flags
 * for the chromatogram, MS/MS spectra, MS spectra and difference views; layout strings for the
 * main window, toolbars and compound tables; and two compound-table auto-show-columns flags. The
 * default constructor registers each entry under its key with its starting and default value. Each
 * typed property then reads or writes the stored parameter by looking it up under that key, so the
 * set itself holds all the state and the class keeps no fields. Cloning goes through the copy
 * constructor, Validate records its result in IsValid, and VGetParameter creates the two auto-show
 * entries on demand when they are absent.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  /// <summary qwlevel="GREENONLY">
  /// This is a set of parameters that represent the current state of the presentation layer.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Clients of this class are responsible to determine whether the window layout parameter is
  /// still valid.  Usually, what is needed is to check for:
  /// </para>
  /// 
  /// <list type="bullet">
  /// 
  ///   <item>
  ///     <para>
  ///       Total size of the main window, as specified by the main window handle,
  ///       has changed from its value when the window layout parameter was saved.
  ///     </para>
  ///   </item>
  ///   
  ///   <item>
  ///     <para>
  ///       Number of monitors on the current machine has changed from its value when
  ///       window layout parameter was saved.
  ///     </para>
  ///   </item>
  ///   
  /// </list>
  /// </remarks>
  public partial class PSetMBEWindowLayout : ParameterSet, IPSetMBEWindowLayout
  {
    #region Constructors
    /// <summary>
    /// Builds a set with an entry for each key the properties use: fourteen flags, seven layout
    /// strings and the two auto-show flags. Each block follows the same three steps: create the
    /// parameter, store it with SetParameter, then fetch it back with GetParameter and write Value
    /// and DefaultValue on the fetched object. Writing through the fetched object makes the values
    /// apply to whatever instance the set holds under that key. Flags start false except the two
    /// isotope pattern flags, and layout strings start empty.
    /// </summary>
    public PSetMBEWindowLayout() :
      base()
    {
      // Chromatogram Overlaid.
      {
        // Each block sits in its own braces so the local name parameter can be reused by the next
        // block without clashing.
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeyChromOverlaid, parameter);

        // The as cast yields null if the entry stored under this key is not a BoolParameter, and
        // the next line would then throw NullReferenceException, so the key and the created type
        // must stay matched.
        parameter = GetParameter(KeyChromOverlaid) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // Chromatogram Mirror.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeyChromMirror, parameter);

        parameter = GetParameter(KeyChromMirror) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // Chromatogram Autoscale Box Zoom.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeyChromAutoscaleBoxZoom, parameter);

        parameter = GetParameter(KeyChromAutoscaleBoxZoom) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // Chromatogram Linked Y Axis.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeyChromLinkedYAxis, parameter);

        parameter = GetParameter(KeyChromLinkedYAxis) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // MS/MS Spectra Overlaid.
      {
        // The MS/MS spectra flags follow the same pattern as the chromatogram ones; among them
        // only the isotope pattern flag starts true.
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeyMsMsSpectraOverlaid, parameter);

        parameter = GetParameter(KeyMsMsSpectraOverlaid) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // MS/MS Spectra Autoscale Box Zoom.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeyMsMsSpectraAutoscaleBoxZoom, parameter);

        parameter = GetParameter(KeyMsMsSpectraAutoscaleBoxZoom) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // MS/MS Spectra Linked Y Axis.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeyMsMsSpectraLinkedYAxis, parameter);

        parameter = GetParameter(KeyMsMsSpectraLinkedYAxis) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // MS/MS Spectra Isotopic Pattern.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeyMsMsSpectraIsotopePattern, parameter);

        parameter = GetParameter(KeyMsMsSpectraIsotopePattern) as BoolParameter;
        // Value and DefaultValue are both true here, so isotope pattern display for MS/MS spectra
        // is on both in a fresh set and after a reset to default.
        parameter.Value = true;
        parameter.DefaultValue = true;
      }

      // MS Spectra Overlaid.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeySpectraOverlaid, parameter);

        parameter = GetParameter(KeySpectraOverlaid) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // Spectra Autoscale Box Zoom.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeySpectraAutoscaleBoxZoom, parameter);

        parameter = GetParameter(KeySpectraAutoscaleBoxZoom) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // MS Spectra Linked Y Axis.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeySpectraLinkedYAxis, parameter);

        parameter = GetParameter(KeySpectraLinkedYAxis) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // Spectra Isotopic Pattern.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeySpectraIsotopePattern, parameter);

        parameter = GetParameter(KeySpectraIsotopePattern) as BoolParameter;
        // This is the second flag in the constructor that starts true, matching the MS/MS isotope
        // pattern flag; every other flag begins false.
        parameter.Value = true;
        parameter.DefaultValue = true;
      }

      // Difference Autoscale Box Zoom.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeyDifferenceAutoscaleBoxZoom, parameter);

        parameter = GetParameter(KeyDifferenceAutoscaleBoxZoom) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // Difference Linked Y Axis.
      {
        BoolParameter parameter = new BoolParameter();
        SetParameter(KeyDifferenceLinkedYAxis, parameter);

        parameter = GetParameter(KeyDifferenceLinkedYAxis) as BoolParameter;
        parameter.Value = false;
        parameter.DefaultValue = false;
      }

      // Window Layout.
      {
        // The layout entries are StringParameter objects, while the string properties below cast
        // the stored entry to IStringParameter, so the stored object must satisfy both casts.
        StringParameter parameter = new StringParameter();
        SetParameter(KeyWindowLayout, parameter);

        parameter = GetParameter(KeyWindowLayout) as StringParameter;
        // Value starts empty rather than equal to DefaultValue. A fresh set therefore carries an
        // empty layout string, while the default layout remains available separately through
        // DefaultValue.
        parameter.Value = string.Empty;
        // DefaultWindowLayout() runs once per set built by this constructor; each of the following
        // layout blocks likewise takes its default from its own Default...Layout() method.
        parameter.DefaultValue = DefaultWindowLayout();
      }

      // Main Window Toolbar Layout.
      {
        StringParameter parameter = new StringParameter();
        SetParameter(KeyMainToolbarLayout, parameter);

        parameter = GetParameter(KeyMainToolbarLayout) as StringParameter;
        parameter.Value = string.Empty;
        parameter.DefaultValue = DefaultMainToolbarLayout();
      }

      // Chromatogram Window Toolbar Layout.
      {
        StringParameter parameter = new StringParameter();
        SetParameter(KeyChromToolbarLayout, parameter);

        parameter = GetParameter(KeyChromToolbarLayout) as StringParameter;
        parameter.Value = string.Empty;
        parameter.DefaultValue = DefaultChromToolbarLayout();
      }

      // Spectra Window Toolbar Layout.
      {
        StringParameter parameter = new StringParameter();
        SetParameter(KeySpectraToolbarLayout, parameter);

        parameter = GetParameter(KeySpectraToolbarLayout) as StringParameter;
        parameter.Value = string.Empty;
        parameter.DefaultValue = DefaultSpectraToolbarLayout();
      }

      // Settings Editor Window Toolbar Layout.
      {
        StringParameter parameter = new StringParameter();
        SetParameter(KeySettingsEditorToolbarLayout, parameter);

        parameter = GetParameter(KeySettingsEditorToolbarLayout) as StringParameter;
        parameter.Value = string.Empty;
        parameter.DefaultValue = DefaultSettingsEditorToolbarLayout();
      }

      // Compound Group Table Layout.
      {
        StringParameter parameter = new StringParameter();
        SetParameter(KeyCompoundGroupTableLayout, parameter);

        parameter = GetParameter(KeyCompoundGroupTableLayout) as StringParameter;
        parameter.Value = string.Empty;
        parameter.DefaultValue = DefaultCompoundGroupTableLayout();
      }

      // Compound Details Table Layout.
      {
        StringParameter parameter = new StringParameter();
        SetParameter(KeyCompoundDetailsTableLayout, parameter);

        parameter = GetParameter(KeyCompoundDetailsTableLayout) as StringParameter;
        parameter.Value = string.Empty;
        parameter.DefaultValue = DefaultCompoundDetailsTableLayout();
      }

      // Compound Group Table Auto Show Columns.
      CreateCompoundGroupTableAutoShowColumnsParameter();

      // Compound Details Table Auto Show Columns.
      CreateCompoundDetailsTableAutoShowColumnsParameter();
    }

    /// <summary>
    /// Copy constructor used by MakeClone. It leaves all copying to the base constructor and does
    /// not run the registration steps of the default constructor, so it adds no missing key by
    /// itself.
    /// </summary>
    public PSetMBEWindowLayout(PSetMBEWindowLayout source) :
      base(source)
    {
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Overrides the base clone hook so that copies keep this type, along with its typed properties
    /// and its VGetParameter override.
    /// </summary>
    protected override IParameter MakeClone()
    {
      return new PSetMBEWindowLayout(this);
    }

    public override bool Validate()
    {
      // Locks on this instance so that base validation and the update of IsValid happen as one
      // step for any other code that locks the same object. The returned value and IsValid
      // therefore agree when Validate returns.
      lock (this)
      {
        bool valid = base.Validate();

        // IsValid is assigned inside the lock, so a reader that synchronizes on the same object
        // sees the outcome of the latest completed Validate call.
        IsValid = valid;

        return valid;
      }
    }

    /// <summary>
    /// Lookup hook that fills in the two auto-show-columns flags on demand. When the requested key
    /// is one of them and the set lacks it, the entry is created with Value and DefaultValue true
    /// before the base lookup runs, so the lookup finds an entry. For example, a request for
    /// KeyCompoundDetailsTableAutoShowColumns on a set without it adds the entry and returns a
    /// parameter holding true. Other keys pass straight to the base lookup.
    /// </summary>
    protected override IParameter VGetParameter(string key)
    {
      // The ContainsKey check keeps an existing entry, and any value already written to it, from
      // being replaced by a fresh entry set to true.
      if (key == KeyCompoundGroupTableAutoShowColumns && !ContainsKey(key))
      {
        CreateCompoundGroupTableAutoShowColumnsParameter();
      }
      if (key == KeyCompoundDetailsTableAutoShowColumns && !ContainsKey(key))
      {
        CreateCompoundDetailsTableAutoShowColumnsParameter();
      }
      // By this point both auto-show keys are present if either was requested, so the base lookup
      // handles every key the same way.
      return base.VGetParameter(key);
    }
    #endregion

    #region IPSetMBEWindowLayout implementation
    public IPSetMBEWindowLayout Clone()
    {
      // This cast yields a non-null copy only while MakeClone returns this class, which implements
      // IPSetMBEWindowLayout; any change to MakeClone must keep that true.
      return MakeClone() as IPSetMBEWindowLayout;
    }

    public bool Equals(IPSetMBEWindowLayout other)
    {
      // Equality is whatever the ParameterSet base defines for its Equals; this method adds no
      // comparison of its own over the typed properties.
      return base.Equals(other);
    }

    /// <summary>
    /// Each property resolves its parameter by key through the set's indexer on every get and set
    /// and keeps no cached reference. Values therefore always reflect the entry currently stored,
    /// including after the set's contents are replaced. The as cast gives null when the entry is
    /// not an IBoolParameter, and the member access then throws NullReferenceException.
    /// </summary>
    public bool ChromOverlaid
    {
      get
      {
        IBoolParameter paramChromOverlaid =
          this[KeyChromOverlaid] as IBoolParameter;

        return paramChromOverlaid.Value;
      }
      set
      {
        IBoolParameter paramChromOverlaid =
          this[KeyChromOverlaid] as IBoolParameter;

        paramChromOverlaid.Value = value;
      }
    }

    /// <summary>
    /// The mirror flag starts false in a fresh set and is read and written directly through its
    /// key, like the other chromatogram flags.
    /// </summary>
    public bool ChromMirror
    {
      get
      {
        IBoolParameter paramChromMirror =
          this[KeyChromMirror] as IBoolParameter;

        return paramChromMirror.Value;
      }
      set
      {
        IBoolParameter paramChromMirror =
          this[KeyChromMirror] as IBoolParameter;

        paramChromMirror.Value = value;
      }
    }

    public bool ChromAutoscaleBoxZoom
    {
      get
      {
        IBoolParameter paramChromAutoscaleBoxZoom =
          this[KeyChromAutoscaleBoxZoom] as IBoolParameter;

        return paramChromAutoscaleBoxZoom.Value;
      }
      set
      {
        IBoolParameter paramChromAutoscaleBoxZoom =
          this[KeyChromAutoscaleBoxZoom] as IBoolParameter;

        paramChromAutoscaleBoxZoom.Value = value;
      }
    }

    /// <summary>
    /// The key read and written here is KeyChromLinkedYAxis, whatever the local variable is called.
    /// </summary>
    public bool ChromLinkedYAxis
    {
      get
      {
        IBoolParameter paramChromLinkedAutoscaleXAxis =
          this[KeyChromLinkedYAxis] as IBoolParameter;

        return paramChromLinkedAutoscaleXAxis.Value;
      }
      set
      {
        IBoolParameter paramChromLinkedAutoscaleXAxis =
          this[KeyChromLinkedYAxis] as IBoolParameter;

        paramChromLinkedAutoscaleXAxis.Value = value;
      }
    }

    public bool MsMsSpectraOverlaid
    {
      get
      {
        IBoolParameter paramMassSpectraOverlaid =
          this[KeyMsMsSpectraOverlaid] as IBoolParameter;

        return paramMassSpectraOverlaid.Value;
      }
      set
      {
        IBoolParameter paramMassSpectraOverlaid =
          this[KeyMsMsSpectraOverlaid] as IBoolParameter;

        paramMassSpectraOverlaid.Value = value;
      }
    }

    public bool MsMsSpectraAutoscaleBoxZoom
    {
      get
      {
        IBoolParameter paramMassSpectraAutoscaleBoxZoom =
          this[KeyMsMsSpectraAutoscaleBoxZoom] as IBoolParameter;

        return paramMassSpectraAutoscaleBoxZoom.Value;
      }
      set
      {
        IBoolParameter paramMassSpectraAutoscaleBoxZoom =
          this[KeyMsMsSpectraAutoscaleBoxZoom] as IBoolParameter;

        paramMassSpectraAutoscaleBoxZoom.Value = value;
      }
    }

    public bool MsMsSpectraLinkedYAxis
    {
      get
      {
        IBoolParameter paramMassSpectraLinkedAutoscaleXAxis =
          this[KeyMsMsSpectraLinkedYAxis] as IBoolParameter;

        return paramMassSpectraLinkedAutoscaleXAxis.Value;
      }
      set
      {
        IBoolParameter paramMassSpectraLinkedAutoscaleXAxis =
          this[KeyMsMsSpectraLinkedYAxis] as IBoolParameter;

        paramMassSpectraLinkedAutoscaleXAxis.Value = value;
      }
    }

    /// <summary>
    /// Backed by an entry the constructor starts at true, so a freshly built set reports true here
    /// until a caller writes false.
    /// </summary>
    public bool MsMsSpectraIsotopePattern
    {
      get
      {
        IBoolParameter paramMsMsSpectraIsotopePattern =
          this[KeyMsMsSpectraIsotopePattern] as IBoolParameter;

        return paramMsMsSpectraIsotopePattern.Value;
      }
      set
      {
        IBoolParameter paramMsMsSpectraIsotopePattern =
          this[KeyMsMsSpectraIsotopePattern] as IBoolParameter;

        paramMsMsSpectraIsotopePattern.Value = value;
      }
    }

    public bool SpectraOverlaid
    {
      get
      {
        IBoolParameter paramSpectraOverlaid =
          this[KeySpectraOverlaid] as IBoolParameter;

        return paramSpectraOverlaid.Value;
      }
      set
      {
        IBoolParameter paramSpectraOverlaid =
          this[KeySpectraOverlaid] as IBoolParameter;

        paramSpectraOverlaid.Value = value;
      }
    }

    public bool SpectraAutoscaleBoxZoom
    {
      get
      {
        IBoolParameter paramSpectraAutoscaleBoxZoom =
          this[KeySpectraAutoscaleBoxZoom] as IBoolParameter;

        return paramSpectraAutoscaleBoxZoom.Value;
      }
      set
      {
        IBoolParameter paramSpectraAutoscaleBoxZoom =
          this[KeySpectraAutoscaleBoxZoom] as IBoolParameter;

        paramSpectraAutoscaleBoxZoom.Value = value;
      }
    }

    public bool SpectraLinkedYAxis
    {
      get
      {
        IBoolParameter paramSpectraLinkedAutoscaleXAxis =
          this[KeySpectraLinkedYAxis] as IBoolParameter;

        return paramSpectraLinkedAutoscaleXAxis.Value;
      }
      set
      {
        IBoolParameter paramSpectraLinkedAutoscaleXAxis =
          this[KeySpectraLinkedYAxis] as IBoolParameter;

        paramSpectraLinkedAutoscaleXAxis.Value = value;
      }
    }

    /// <summary>
    /// Like MsMsSpectraIsotopePattern, this reads an entry that starts true in a freshly built set.
    /// </summary>
    public bool SpectraIsotopePattern
    {
      get
      {
        IBoolParameter paramSpectraIsotopePattern =
          this[KeySpectraIsotopePattern] as IBoolParameter;

        return paramSpectraIsotopePattern.Value;
      }
      set
      {
        IBoolParameter paramSpectraIsotopePattern =
          this[KeySpectraIsotopePattern] as IBoolParameter;

        paramSpectraIsotopePattern.Value = value;
      }
    }

    /// <summary>
    /// The difference view has only the autoscale box zoom and linked Y axis flags, both starting
    /// false.
    /// </summary>
    public bool DifferenceAutoscaleBoxZoom
    {
      get
      {
        IBoolParameter paramDifferenceAutoscaleBoxZoom =
          this[KeyDifferenceAutoscaleBoxZoom] as IBoolParameter;

        return paramDifferenceAutoscaleBoxZoom.Value;
      }
      set
      {
        IBoolParameter paramDifferenceAutoscaleBoxZoom =
          this[KeyDifferenceAutoscaleBoxZoom] as IBoolParameter;

        paramDifferenceAutoscaleBoxZoom.Value = value;
      }
    }

    public bool DifferenceLinkedYAxis
    {
      get
      {
        IBoolParameter paramDifferenceLinkedAutoscaleXAxis =
          this[KeyDifferenceLinkedYAxis] as IBoolParameter;

        return paramDifferenceLinkedAutoscaleXAxis.Value;
      }
      set
      {
        IBoolParameter paramDifferenceLinkedAutoscaleXAxis =
          this[KeyDifferenceLinkedYAxis] as IBoolParameter;

        paramDifferenceLinkedAutoscaleXAxis.Value = value;
      }
    }

    /// <summary>
    /// Returns the stored string, which is empty for a freshly built set. The default layout held
    /// in the parameter's DefaultValue is not substituted for it here, so callers decide what an
    /// empty value means.
    /// </summary>
    public string WindowLayout
    {
      get
      {
        IStringParameter paramWindowLayout =
          this[KeyWindowLayout] as IStringParameter;

        return paramWindowLayout.Value;
      }
      set
      {
        IStringParameter paramWindowLayout =
          this[KeyWindowLayout] as IStringParameter;

        // The value is handed to the parameter as given; this setter does no check for null or
        // empty strings.
        paramWindowLayout.Value = value;
      }
    }

    /// <summary>
    /// The toolbar and table layout strings behave like WindowLayout: empty on construction, with
    /// their defaults held only in DefaultValue, and written to the parameter unchanged.
    /// </summary>
    public string MainToolbarLayout
    {
      get
      {
        IStringParameter paramMainToolbarLayout =
          this[KeyMainToolbarLayout] as IStringParameter;

        return paramMainToolbarLayout.Value;
      }
      set
      {
        IStringParameter paramMainToolbarLayout =
          this[KeyMainToolbarLayout] as IStringParameter;

        paramMainToolbarLayout.Value = value;
      }
    }

    public string ChromToolbarLayout
    {
      get
      {
        IStringParameter paramChromToolbarLayout =
          this[KeyChromToolbarLayout] as IStringParameter;

        return paramChromToolbarLayout.Value;
      }
      set
      {
        IStringParameter paramChromToolbarLayout =
          this[KeyChromToolbarLayout] as IStringParameter;

        paramChromToolbarLayout.Value = value;
      }
    }

    public string SpectraToolbarLayout
    {
      get
      {
        IStringParameter paramSpectraToolbarLayout =
          this[KeySpectraToolbarLayout] as IStringParameter;

        return paramSpectraToolbarLayout.Value;
      }
      set
      {
        IStringParameter paramSpectraToolbarLayout =
          this[KeySpectraToolbarLayout] as IStringParameter;

        paramSpectraToolbarLayout.Value = value;
      }
    }

    public string SettingsEditorToolbarLayout
    {
      get
      {
        IStringParameter paramSettingsEditorToolbarLayout =
          this[KeySettingsEditorToolbarLayout] as IStringParameter;

        return paramSettingsEditorToolbarLayout.Value;
      }
      set
      {
        IStringParameter paramSettingsEditorToolbarLayout =
          this[KeySettingsEditorToolbarLayout] as IStringParameter;

        paramSettingsEditorToolbarLayout.Value = value;
      }
    }

    public string CompoundGroupTableLayout
    {
      get
      {
        IStringParameter paramCompoundGroupTableLayout =
          this[KeyCompoundGroupTableLayout] as IStringParameter;

        return paramCompoundGroupTableLayout.Value;
      }
      set
      {
        IStringParameter paramCompoundGroupTableLayout =
          this[KeyCompoundGroupTableLayout] as IStringParameter;

        paramCompoundGroupTableLayout.Value = value;
      }
    }

    /// <summary>
    /// The key used is KeyCompoundDetailsTableLayout, whatever the local variable is called.
    /// </summary>
    public string CompoundDetailsTableLayout
    {
      get
      {
        IStringParameter paramAnalyteDetailsTableLayout =
          this[KeyCompoundDetailsTableLayout] as IStringParameter;

        return paramAnalyteDetailsTableLayout.Value;
      }
      set
      {
        IStringParameter paramAnalyteDetailsTableLayout =
          this[KeyCompoundDetailsTableLayout] as IStringParameter;

        paramAnalyteDetailsTableLayout.Value = value;
      }
    }

    /// <summary>
    /// Reads through the indexer. When that lookup reaches VGetParameter, a missing entry is first
    /// created with true, so in that case this flag reads true for a set that never stored it.
    /// </summary>
    public bool CompoundGroupTableAutoShowColumns
    {
      get
      {
        IBoolParameter paramCompoundGroupTableAutoShowColumns =
          this[KeyCompoundGroupTableAutoShowColumns] as IBoolParameter;

        return paramCompoundGroupTableAutoShowColumns.Value;
      }
      set
      {
        IBoolParameter paramCompoundGroupTableAutoShowColumns =
          this[KeyCompoundGroupTableAutoShowColumns] as IBoolParameter;

        paramCompoundGroupTableAutoShowColumns.Value = value;
      }
    }

    /// <summary>
    /// Backed by the second lazily created flag; it works the same way as
    /// CompoundGroupTableAutoShowColumns, through KeyCompoundDetailsTableAutoShowColumns.
    /// </summary>
    public bool CompoundDetailsTableAutoShowColumns
    {
      get
      {
        IBoolParameter paramCompoundDetailsTableAutoShowColumns =
          this[KeyCompoundDetailsTableAutoShowColumns] as IBoolParameter;

        return paramCompoundDetailsTableAutoShowColumns.Value;
      }
      set
      {
        IBoolParameter paramCompoundDetailsTableAutoShowColumns =
          this[KeyCompoundDetailsTableAutoShowColumns] as IBoolParameter;

        paramCompoundDetailsTableAutoShowColumns.Value = value;
      }
    }
    #endregion

    #region Miscellaneous Utilities
    /// <summary>
    /// Creates the flag that tells whether compound group table columns are
    /// automatically hidden / shown based on the data in the table.
    /// </summary>
    /// <remarks>
    /// The default is true.
    /// </remarks>
    private void CreateCompoundGroupTableAutoShowColumnsParameter()
    {
      // Called by the constructor and by VGetParameter's on-demand path, so both produce an
      // identical entry with the same values and display name.
      BoolParameter parameter = new BoolParameter();
      SetParameter(KeyCompoundGroupTableAutoShowColumns, parameter);

      // As in the constructor blocks, the values are written on the instance fetched back from the
      // set rather than on the one just created.
      parameter = GetParameter(KeyCompoundGroupTableAutoShowColumns) as BoolParameter;
      parameter.DefaultValue = true;
      parameter.Value = true;
      // Unlike the entries made in the constructor blocks, this entry also gets a DisplayName,
      // taken from the resource string named for it.
      parameter.DisplayName = Resources.PSetPresentationLayerStates_CompoundGroupTableAutoShowColumns;
    }

    /// <summary>
    /// Creates the flag that tells whether compound details table columns are
    /// automatically hidden / shown based on the data in the table.
    /// </summary>
    /// <remarks>
    /// The default is true.
    /// </remarks>
    private void CreateCompoundDetailsTableAutoShowColumnsParameter()
    {
      // Same steps as the compound group helper, applied to the compound details table key; called
      // from the constructor and from VGetParameter when that key is absent.
      BoolParameter parameter = new BoolParameter();
      SetParameter(KeyCompoundDetailsTableAutoShowColumns, parameter);

      parameter = GetParameter(KeyCompoundDetailsTableAutoShowColumns) as BoolParameter;
      parameter.DefaultValue = true;
      parameter.Value = true;
      // The display name comes from the resource named for the compound details table flag, so
      // each of the two auto-show entries carries its own label.
      parameter.DisplayName = Resources.PSetPresentationLayerStates_CompoundDetailsTableAutoShowColumns;
    }
    #endregion
  }
}
