/*
 * Keeps window-layout settings as a keyed parameter set. It holds boolean display flags for the
 * Chrom, MsMs spectra, spectra, View, UV, Decon and Difference panes, a status-bar flag, and
 * string layouts for windows, toolbars and tables. The parameterless constructor registers every
 * shown key with a starting Value and DefaultValue, then calls the Create methods for the
 * auto-show and auto-size column parameters. The copy constructor adds nothing of its own, so a
 * copy holds only the keys its source held; VGetParameter covers that gap by creating a missing
 * column parameter on its first lookup. The typed properties read and write values through the
 * base indexer, and Clone goes through MakeClone to the copy constructor.
 */
using System;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
public partial class PSetQualWindowLayout : ParameterSet, IPSetQualWindowLayout
{
    /// <summary>
    /// Every block follows the same order: create the parameter, store it under its key, fetch it
    /// back by that key, then set Value and DefaultValue on the fetched object. The values
    /// therefore land on whatever object the set holds for the key. If the fetch returned some
    /// other type, the as cast would give null and the next assignment would throw
    /// NullReferenceException.
    /// </summary>
    public PSetQualWindowLayout() : base()
    {
        // One IParameter-typed variable is reused for every block, which is why each assignment
        // casts it again to BoolParameter or StringParameter.
        IParameter param;
            
        // Bool flags start with Value equal to DefaultValue, so a fresh set reports its defaults.
        // All bool flags here start false except the two isotope pattern flags.
        param = new BoolParameter();
        base.SetParameter(KeyChromOverlaid, param);
        param = base.GetParameter(KeyChromOverlaid) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;            

        param = new BoolParameter();
        base.SetParameter(KeyChromMirror, param);
        param = base.GetParameter(KeyChromMirror) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyChromAutoscaleBoxZoom, param);
        param = base.GetParameter(KeyChromAutoscaleBoxZoom) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyChromLinkedYAxis, param);
        param = base.GetParameter(KeyChromLinkedYAxis) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyMsMsSpectraOverlaid, param);
        param = base.GetParameter(KeyMsMsSpectraOverlaid) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyMsMsSpectraAutoscaleBoxZoom, param);
        param = base.GetParameter(KeyMsMsSpectraAutoscaleBoxZoom) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyMsMsSpectraLinkedYAxis, param);
        param = base.GetParameter(KeyMsMsSpectraLinkedYAxis) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        // MsMsSpectraIsotopePattern is one of only two bool flags in the constructor that start
        // true in both Value and DefaultValue.
        param = new BoolParameter();
        base.SetParameter(KeyMsMsSpectraIsotopePattern, param);
        param = base.GetParameter(KeyMsMsSpectraIsotopePattern) as BoolParameter;
        (param as BoolParameter).Value = true;
        (param as BoolParameter).DefaultValue = true;

        param = new BoolParameter();
        base.SetParameter(KeySpectraOverlaid, param);
        param = base.GetParameter(KeySpectraOverlaid) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeySpectraAutoscaleBoxZoom, param);
        param = base.GetParameter(KeySpectraAutoscaleBoxZoom) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;            

        param = new BoolParameter();
        base.SetParameter(KeySpectraLinkedYAxis, param);
        param = base.GetParameter(KeySpectraLinkedYAxis) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        // Starts true, the same as MsMsSpectraIsotopePattern; every other Spectra flag starts
        // false.
        param = new BoolParameter();
        base.SetParameter(KeySpectraIsotopePattern, param);
        param = base.GetParameter(KeySpectraIsotopePattern) as BoolParameter;
        (param as BoolParameter).Value = true;
        (param as BoolParameter).DefaultValue = true;

        param = new BoolParameter();
        base.SetParameter(KeyViewOverlaid, param);
        param = base.GetParameter(KeyViewOverlaid) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyViewAutoscaleBoxZoom, param);
        param = base.GetParameter(KeyViewAutoscaleBoxZoom) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyViewLinkedYAxis, param);
        param = base.GetParameter(KeyViewLinkedYAxis) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyUVOverlaid, param);
        param = base.GetParameter(KeyUVOverlaid) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyUVAutoscaleBoxZoom, param);
        param = base.GetParameter(KeyUVAutoscaleBoxZoom) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyUVLinkedYAxis, param);
        param = base.GetParameter(KeyUVLinkedYAxis) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyDeconOverlaid, param);
        param = base.GetParameter(KeyDeconOverlaid) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyDeconAutoscaleBoxZoom, param);
        param = base.GetParameter(KeyDeconAutoscaleBoxZoom) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyDeconLinkedYAxis, param);
        param = base.GetParameter(KeyDeconLinkedYAxis) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        // DeconMirror gets only an autoscale box zoom flag here, with no overlaid or linked Y axis
        // flag beside it.
        param = new BoolParameter();
        base.SetParameter(KeyDeconMirrorAutoscaleBoxZoom, param);
        param = base.GetParameter(KeyDeconMirrorAutoscaleBoxZoom) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        // The Difference pane gets autoscale box zoom and linked Y axis flags but no overlaid
        // flag.
        param = new BoolParameter();
        base.SetParameter(KeyDifferenceAutoscaleBoxZoom, param);
        param = base.GetParameter(KeyDifferenceAutoscaleBoxZoom) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        param = new BoolParameter();
        base.SetParameter(KeyDifferenceLinkedYAxis, param);
        param = base.GetParameter(KeyDifferenceLinkedYAxis) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        // Unlike the bool flags, Value starts as string.Empty while DefaultValue takes the output
        // of DefaultWindowLayout(), so Value and DefaultValue differ on a fresh set.
        param = new StringParameter();
        base.SetParameter(KeyWindowLayout, param);
        param = base.GetParameter(KeyWindowLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultWindowLayout();

        // StatusBarVisible starts false in both Value and DefaultValue.
        param = new BoolParameter();
        base.SetParameter(KeyStatusBarVisible, param);
        param = base.GetParameter(KeyStatusBarVisible) as BoolParameter;
        (param as BoolParameter).Value = false;
        (param as BoolParameter).DefaultValue = false;

        // The toolbar layouts from here through the mass calculator one share one pattern: empty
        // Value, with DefaultValue from the matching Default method.
        param = new StringParameter();
        base.SetParameter(KeyMainToolbarLayout, param);
        param = base.GetParameter(KeyMainToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultMainToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeyChromToolbarLayout, param);
        param = base.GetParameter(KeyChromToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultChromToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeySpectraToolbarLayout, param);
        param = base.GetParameter(KeySpectraToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultSpectraToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeyViewToolbarLayout, param);
        param = base.GetParameter(KeyViewToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultViewToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeyUVToolbarLayout, param);
        param = base.GetParameter(KeyUVToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultUVToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeyDeconToolbarLayout, param);
        param = base.GetParameter(KeyDeconToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultDeconToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeySettingsEditorToolbarLayout, param);
        param = base.GetParameter(KeySettingsEditorToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultSettingsEditorToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeyTreeviewToolbarLayout, param);
        param = base.GetParameter(KeyTreeviewToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultTreeviewToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeyMethodExplorerToolbarLayout, param);
        param = base.GetParameter(KeyMethodExplorerToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultMethodExplorerToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeyRecalibrationToolbarLayout, param);
        param = base.GetParameter(KeyRecalibrationToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultRecalibrationToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeyFormulaCalculatorToolbarLayout, param);
        param = base.GetParameter(KeyFormulaCalculatorToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultFormulaCalculatorToolbarLayout();

        param = new StringParameter();
        base.SetParameter(KeyMassCalculatorToolbarLayout, param);
        param = base.GetParameter(KeyMassCalculatorToolbarLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultMassCalculatorToolbarLayout();

        // Table layouts use the same empty-Value pattern, each taking its DefaultValue from its
        // own Default method.
        param = new StringParameter();
        base.SetParameter(KeyIntegrationTableLayout, param);
        param = base.GetParameter(KeyIntegrationTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultIntegrationTableLayout();

        param = new StringParameter();
        base.SetParameter(KeyPeakTableOneLayout, param);
        param = base.GetParameter(KeyPeakTableOneLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultPeakTableOneLayout();

        param = new StringParameter();
        base.SetParameter(KeyPeakTableTwoLayout, param);
        param = base.GetParameter(KeyPeakTableTwoLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultPeakTableTwoLayout();

        param = new StringParameter();
        base.SetParameter(KeySpectrumIdTableLayout, param);
        param = base.GetParameter(KeySpectrumIdTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultSpectrumIdTableLayout();

        // The MSMS details table key draws its default from DefaultMSMSDetailsLayout, a method
        // whose name drops the Table part the key carries.
        param = new StringParameter();
        base.SetParameter(KeyMSMSDetailsTableLayout, param);
        param = base.GetParameter(KeyMSMSDetailsTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultMSMSDetailsLayout();

        param = new StringParameter();
        base.SetParameter(KeyFormulaCalculatorTableLayout, param);
        param = base.GetParameter(KeyFormulaCalculatorTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultFormulaCalculatorTableLayout();

        param = new StringParameter();
        base.SetParameter(KeyMassCalculatorTableLayout, param);
        param = base.GetParameter(KeyMassCalculatorTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultMassCalculatorTableLayout();

        param = new StringParameter();
        base.SetParameter(KeyCombinedCompoundTableLayout, param);
        param = base.GetParameter(KeyCombinedCompoundTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultCombinedCompoundTableLayout();

        param = new StringParameter();
        base.SetParameter(KeyCompoundIdTableLayout, param);
        param = base.GetParameter(KeyCompoundIdTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultCompoundIdTableLayout();

        param = new StringParameter();
        base.SetParameter(KeyCompareCompoundTableLayout, param);
        param = base.GetParameter(KeyCompareCompoundTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultCompareCompoundTableLayout();

        param = new StringParameter();
        base.SetParameter(KeySampleInfoTableLayout, param);
        param = base.GetParameter(KeySampleInfoTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultSampleInfoTableLayout();

        param = new StringParameter();
        base.SetParameter(KeyMSActualsTableLayout, param);
        param = base.GetParameter(KeyMSActualsTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultMSActualsTableLayout();

        param = new StringParameter();
        base.SetParameter(KeySequenceMatchTableLayout, param);
        param = base.GetParameter(KeySequenceMatchTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultSequenceMatchTableLayout();

        param = new StringParameter();
        base.SetParameter(KeyDigestListTableLayout, param);
        param = base.GetParameter(KeyDigestListTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultDigestTableLayout();

        // The editor and viewer mass subsequence tables both take
        // DefaultMassSubsequenceTableLayout. They start from the same default but sit under
        // separate keys, so each can hold its own value.
        param = new StringParameter();
        base.SetParameter(KeySequenceEditorMassSubsequenceTableLayout, param);
        param = base.GetParameter(KeySequenceEditorMassSubsequenceTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultMassSubsequenceTableLayout();

        param = new StringParameter();
        base.SetParameter(KeySequenceViewerMassSubsequenceTableLayout, param);
        param = base.GetParameter(KeySequenceViewerMassSubsequenceTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultMassSubsequenceTableLayout();

        param = new StringParameter();
        base.SetParameter(KeyRecalibrationTableLayout, param);
        param = base.GetParameter(KeyRecalibrationTableLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = DefaultRecalibrationTableLayout();

        // Registers the auto-show column parameters for six tables. VGetParameter calls these same
        // methods when one of these keys is missing, so a parameter registered here and one
        // created on lookup come from the same code.
        CreateCompoundListAutoShowColumnsParameter();
        CreateCompoundIdAutoShowColumnsParameter();
        CreateSpectrumIdAutoShowColumnsParameter();
        CreateIntegrationAutoShowColumnsParameter();
        CreatePeakListOneAutoShowColumnsParameter();
        CreatePeakListTwoAutoShowColumnsParameter();

        // The four Cpd window layouts use string.Empty for both Value and DefaultValue, unlike the
        // layouts above, which take a Default method's output as DefaultValue.
        param = new StringParameter();
        base.SetParameter(KeyCpdChromWindowLayout, param);
        param = base.GetParameter(KeyCpdChromWindowLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = string.Empty;

        param = new StringParameter();
        base.SetParameter(KeyCpdMSSpectraWindowLayout, param);
        param = base.GetParameter(KeyCpdMSSpectraWindowLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = string.Empty;

        param = new StringParameter();
        base.SetParameter(KeyCpdMSMSSpectraWindowLayout, param);
        param = base.GetParameter(KeyCpdMSMSSpectraWindowLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = string.Empty;

        param = new StringParameter();
        base.SetParameter(KeyCpdOverAllChromWindowLayout, param);
        param = base.GetParameter(KeyCpdOverAllChromWindowLayout) as StringParameter;
        (param as StringParameter).Value = string.Empty;
        (param as StringParameter).DefaultValue = string.Empty;

        // Registers auto-size column parameters for ten tables, the same ten that VGetParameter
        // can create on demand. Sample info has an auto-size parameter but no auto-show one.
        CreateCompoundListAutoSizeColumnsParameter();
        CreateCompoundIdAutoSizeColumnsParameter();
        CreateSpectrumIdAutoSizeColumnsParameter();
        CreateSampleInfoAutoSizeColumnsParameter();
        CreateIntegrationAutoSizeColumnsParameter();
        CreatePeakListOneAutoSizeColumnsParameter();
        CreatePeakListTwoAutoSizeColumnsParameter();
        CreateMsActualsAutoSizeColumnsParameter();
        CreateMsMsFormulaDetailsAutoSizeColumnsParameter();
        CreateDigestListAutoSizeColumnsParameter();      
    }

    // Constructor that takes an source parameter set.
    // Invokes the copy constructor of the base class.
    public PSetQualWindowLayout(PSetQualWindowLayout source)
        : base(source)
    {
    }

    //
    // ParameterSet interface implementation
    //
    // To facilitate automation of the Clone procedure to create
    // analysis objects, a Clone method must be implemented that,
    // in turn, calls the parameter set's copy constructor 
    //
    #region ParameterSet Interface

    // Declares that a parameter set object is able to clone itself.
    // Returns a copy of itself as ParameterSet object.
    protected override IParameter MakeClone()
    {
        // Cloning goes through the copy constructor, not the parameterless one. A key absent from
        // this set is therefore absent from the clone as well, until a lookup through
        // VGetParameter creates it.
        return new PSetQualWindowLayout(this);
    }

    // Validates the parameter set.
    // Returns true if the parameter set contains valid data,
    // false otherwise.
    public override bool Validate()
    {
        // The lock covers both the base check and the IsValid write, so another Validate call on
        // the same object cannot run between the two steps.
        lock (this)
        {
            bool valid = base.Validate();
            // Keeps the outcome on the set as well as returning it, so IsValid matches the result
            // of the latest Validate call.
            base.IsValid = valid;
            return valid;
        }
    }

    // Provides access to parameter objects by key. Column parameters
    // that are not yet present are created before the lookup.
    protected override IParameter VGetParameter(string key)
    {
        // The compound-list auto-show test is its own if and not part of the else-if chain below.
        // It is checked first, and the chain is then still evaluated for the same key.
        if (key == KeyCombinedCompoundAutoShowColumns && !base.ContainsKey(key))
        {
            CreateCompoundListAutoShowColumnsParameter();
        }

        // At most one branch of this chain runs. Each branch creates its parameter only when the
        // key is absent, so a second lookup of the same key passes ContainsKey and skips creation.
        if (key == KeyCompoundIdAutoShowColumns && !base.ContainsKey(key))
        {
            CreateCompoundIdAutoShowColumnsParameter();
        }
        else if (key == KeySpectrumIdAutoShowColumns && !base.ContainsKey(key))
        {
            CreateSpectrumIdAutoShowColumnsParameter();
        }
        else if (key == KeyIntegrationAutoShowColumns && !base.ContainsKey(key))
        {
            CreateIntegrationAutoShowColumnsParameter();
        }
        else if (key == KeyPeakListOneAutoShowColumns && !base.ContainsKey(key))
        {
            CreatePeakListOneAutoShowColumnsParameter();
        }
        else if (key == KeyPeakListTwoAutoShowColumns && !base.ContainsKey(key))
        {
            CreatePeakListTwoAutoShowColumnsParameter();
        }
        else if (key == KeyCombinedCompoundAutoSizeColumns && !base.ContainsKey(key))
        {
            CreateCompoundListAutoSizeColumnsParameter();
        }
        else if (key == KeyCompoundIdAutoSizeColumns && !base.ContainsKey(key))
        {
            CreateCompoundIdAutoSizeColumnsParameter();
        }
        else if (key == KeySpectrumIdAutoSizeColumns && !base.ContainsKey(key))
        {
            CreateSpectrumIdAutoSizeColumnsParameter();
        }
        else if (key == KeySampleInformationAutoSizeColumns && !base.ContainsKey(key))
        {
            // The key tested is KeySampleInformationAutoSizeColumns while the method called is
            // CreateSampleInfoAutoSizeColumnsParameter. Sample info has no auto-show branch in
            // this chain.
            CreateSampleInfoAutoSizeColumnsParameter();
        }
        else if (key == KeyIntegrationAutoSizeColumns && !base.ContainsKey(key))
        {
            CreateIntegrationAutoSizeColumnsParameter();
        }
        else if (key == KeyPeakListOneAutoSizeColumns && !base.ContainsKey(key))
        {
            CreatePeakListOneAutoSizeColumnsParameter();
        }
        else if (key == KeyPeakListTwoAutoSizeColumns && !base.ContainsKey(key))
        {
            CreatePeakListTwoAutoSizeColumnsParameter();
        }
        else if (key == KeyMsActualsAutoSizeColumns && !base.ContainsKey(key))
        {
            CreateMsActualsAutoSizeColumnsParameter();
        }
        else if (key == KeyMsMsFormulaDetailsAutoSizeColumns && !base.ContainsKey(key))
        {
            CreateMsMsFormulaDetailsAutoSizeColumnsParameter();
        }
        else if (key == KeyDigestListAutoSizeColumns && !base.ContainsKey(key))
        {
            // On a copy whose source lacked KeyDigestListAutoSizeColumns, the first lookup of that
            // key reaches this branch, creates the parameter, and falls through to the base lookup
            // below. A later lookup finds the key already present and creates nothing.
            CreateDigestListAutoSizeColumnsParameter();
        }

        // Every key ends up here: one just created, one already present, or one with no branch
        // above. What happens for a key that is still absent is left to the base lookup.
        return base.VGetParameter(key);
    }

    #endregion ParameterSet Interface

    // ICloneable<IPSetQualWindowLayout> interface implementation
    #region ICloneable<IPSetQualWindowLayout> interface implementation
    public IPSetQualWindowLayout Clone()
    {
        // MakeClone returns an IParameter, and the as cast turns the new PSetQualWindowLayout into
        // its IPSetQualWindowLayout view.
        return MakeClone() as IPSetQualWindowLayout;
    }

    #endregion ICloneable<IPSetQualWindowLayout> interface implementation

    // IEquatable<IPSetQualWindowLayout> interface implementation
    #region IEquatable<IPSetQualWindowLayout> interface implementation

    public bool Equals(IPSetQualWindowLayout other)
    {
        // Equality is handed to the base ParameterSet comparison. An other that is not a
        // ParameterSet becomes null in the cast, and the base decides the result for null.
        return base.Equals(other as ParameterSet);
    }

    #endregion IEquatable<IPSetQualWindowLayout> interface implementation

    // Public interface implementation
    #region Public interface implementation

    public bool ChromOverlaid
    {
        // Each property here looks up its parameter by key through the base indexer on every get
        // and set, and keeps no value of its own. A change made through the property and a change
        // made through the parameter object are therefore the same change.
        get
        {
            // If the key held no IBoolParameter, the as cast would give null and reading Value
            // would throw NullReferenceException; the same holds for every property below.
            IBoolParameter param = base[KeyChromOverlaid] as IBoolParameter;
            return param.Value;
        }

        // Writes only Value into the stored parameter and leaves DefaultValue as the constructor
        // set it.
        set
        {
            IBoolParameter param = base[KeyChromOverlaid] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyChromMirror; false on a fresh set.
    /// </summary>
    public bool ChromMirror
    {
        get
        {
            IBoolParameter param = base[KeyChromMirror] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyChromMirror] as IBoolParameter;
            param.Value = value;
        }
    }
    
    /// <summary>
    /// Backed by KeyChromAutoscaleBoxZoom; false on a fresh set.
    /// </summary>
    public bool ChromAutoscaleBoxZoom
    {
        get
        {
            IBoolParameter param = base[KeyChromAutoscaleBoxZoom] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyChromAutoscaleBoxZoom] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyChromLinkedYAxis; false on a fresh set.
    /// </summary>
    public bool ChromLinkedYAxis
    {
        get
        {
            IBoolParameter param = base[KeyChromLinkedYAxis] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyChromLinkedYAxis] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyMsMsSpectraOverlaid; false on a fresh set.
    /// </summary>
    public bool MsMsSpectraOverlaid
    {
        get
        {
            IBoolParameter param = base[KeyMsMsSpectraOverlaid] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyMsMsSpectraOverlaid] as IBoolParameter;
            param.Value = value;
        }
    }
    
    /// <summary>
    /// Backed by KeyMsMsSpectraAutoscaleBoxZoom; false on a fresh set.
    /// </summary>
    public bool MsMsSpectraAutoscaleBoxZoom
    {
        get
        {
            IBoolParameter param = base[KeyMsMsSpectraAutoscaleBoxZoom] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyMsMsSpectraAutoscaleBoxZoom] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyMsMsSpectraLinkedYAxis; false on a fresh set.
    /// </summary>
    public bool MsMsSpectraLinkedYAxis
    {
        get
        {
            IBoolParameter param = base[KeyMsMsSpectraLinkedYAxis] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyMsMsSpectraLinkedYAxis] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyMsMsSpectraIsotopePattern, so it reads true on a fresh set, unlike the
    /// neighbouring MsMs flags.
    /// </summary>
    public bool MsMsSpectraIsotopePattern
    {
        get
        {
            IBoolParameter param = base[KeyMsMsSpectraIsotopePattern] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyMsMsSpectraIsotopePattern] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeySpectraOverlaid; false on a fresh set.
    /// </summary>
    public bool SpectraOverlaid
    {
        get
        {
            IBoolParameter param = base[KeySpectraOverlaid] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeySpectraOverlaid] as IBoolParameter;
            param.Value = value;
        }
    }
    /// <summary>
    /// Backed by KeySpectraAutoscaleBoxZoom; false on a fresh set.
    /// </summary>
    public bool SpectraAutoscaleBoxZoom
    {
        get
        {
            IBoolParameter param = base[KeySpectraAutoscaleBoxZoom] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeySpectraAutoscaleBoxZoom] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeySpectraLinkedYAxis; false on a fresh set.
    /// </summary>
    public bool SpectraLinkedYAxis
    {
        get
        {
            IBoolParameter param = base[KeySpectraLinkedYAxis] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeySpectraLinkedYAxis] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeySpectraIsotopePattern, so it reads true on a fresh set.
    /// </summary>
    public bool SpectraIsotopePattern
    {
        get
        {
            IBoolParameter param = base[KeySpectraIsotopePattern] as IBoolParameter;
            return param.Value;
        }

        set
        {
            // The extra parentheses change nothing; the lookup and cast match those in the getter.
            IBoolParameter param = (base[KeySpectraIsotopePattern] as IBoolParameter);
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyViewOverlaid; false on a fresh set.
    /// </summary>
    public bool ViewOverlaid
    {
        get
        {
            IBoolParameter param = base[KeyViewOverlaid] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyViewOverlaid] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyViewAutoscaleBoxZoom; false on a fresh set.
    /// </summary>
    public bool ViewAutoscaleBoxZoom
    {
        get
        {
            IBoolParameter param = base[KeyViewAutoscaleBoxZoom] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyViewAutoscaleBoxZoom] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyViewLinkedYAxis; false on a fresh set.
    /// </summary>
    public bool ViewLinkedYAxis
    {
        get
        {
            IBoolParameter param = base[KeyViewLinkedYAxis] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyViewLinkedYAxis] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyUVOverlaid; false on a fresh set.
    /// </summary>
    public bool UVOverlaid
    {
        get
        {
            IBoolParameter param = base[KeyUVOverlaid] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyUVOverlaid] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyUVAutoscaleBoxZoom; false on a fresh set.
    /// </summary>
    public bool UVAutoscaleBoxZoom
    {
        get
        {
            IBoolParameter param = base[KeyUVAutoscaleBoxZoom] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyUVAutoscaleBoxZoom] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyUVLinkedYAxis; false on a fresh set.
    /// </summary>
    public bool UVLinkedYAxis
    {
        get
        {
            IBoolParameter param = base[KeyUVLinkedYAxis] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyUVLinkedYAxis] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyDeconOverlaid; false on a fresh set.
    /// </summary>
    public bool DeconOverlaid
    {
        get
        {
            IBoolParameter param = base[KeyDeconOverlaid] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyDeconOverlaid] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyDeconAutoscaleBoxZoom; false on a fresh set.
    /// </summary>
    public bool DeconAutoscaleBoxZoom
    {
        get
        {
            IBoolParameter param = base[KeyDeconAutoscaleBoxZoom] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyDeconAutoscaleBoxZoom] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyDeconLinkedYAxis; false on a fresh set.
    /// </summary>
    public bool DeconLinkedYAxis
    {
        get
        {
            IBoolParameter param = base[KeyDeconLinkedYAxis] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyDeconLinkedYAxis] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyDeconMirrorAutoscaleBoxZoom; false on a fresh set, and the only DeconMirror
    /// flag.
    /// </summary>
    public bool DeconMirrorAutoscaleBoxZoom
    {
        get
        {
            IBoolParameter param = base[KeyDeconMirrorAutoscaleBoxZoom] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyDeconMirrorAutoscaleBoxZoom] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyDifferenceAutoscaleBoxZoom; false on a fresh set.
    /// </summary>
    public bool DifferenceAutoscaleBoxZoom
    {
        get
        {
            IBoolParameter param = base[KeyDifferenceAutoscaleBoxZoom] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyDifferenceAutoscaleBoxZoom] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyDifferenceLinkedYAxis; false on a fresh set.
    /// </summary>
    public bool DifferenceLinkedYAxis
    {
        get
        {
            IBoolParameter param = base[KeyDifferenceLinkedYAxis] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyDifferenceLinkedYAxis] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// The getter returns Value alone. A fresh set therefore gives string.Empty here, even though
    /// DefaultValue holds the DefaultWindowLayout() output.
    /// </summary>
    public string WindowLayout
    {
        get
        {
            IStringParameter param = base[KeyWindowLayout] as IStringParameter;
            return param.Value;
        }

        set
        {
            IStringParameter param = base[KeyWindowLayout] as IStringParameter;
            // The given string, null included, is handed to the parameter unchanged; DefaultValue
            // is not touched.
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyStatusBarVisible; false on a fresh set.
    /// </summary>
    public bool StatusBarVisible
    {
        get
        {
            IBoolParameter param = base[KeyStatusBarVisible] as IBoolParameter;
            return param.Value;
        }

        set
        {
            IBoolParameter param = base[KeyStatusBarVisible] as IBoolParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyMainToolbarLayout. It reads string.Empty on a fresh set, while
    /// DefaultMainToolbarLayout() is held only as DefaultValue.
    /// </summary>
    public string MainToolbarLayout
    {
        get
        {
            IStringParameter param = base[KeyMainToolbarLayout] as IStringParameter;
            return param.Value;
        }

        set
        {
            IStringParameter param = base[KeyMainToolbarLayout] as IStringParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyChromToolbarLayout. It reads string.Empty on a fresh set, while
    /// DefaultChromToolbarLayout() is held only as DefaultValue.
    /// </summary>
    public string ChromToolbarLayout
    {
        get
        {
            IStringParameter param = base[KeyChromToolbarLayout] as IStringParameter;
            return param.Value;
        }

        set
        {
            IStringParameter param = base[KeyChromToolbarLayout] as IStringParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeySpectraToolbarLayout. It reads string.Empty on a fresh set, while
    /// DefaultSpectraToolbarLayout() is held only as DefaultValue.
    /// </summary>
    public string SpectraToolbarLayout
    {
        get
        {
            IStringParameter param = base[KeySpectraToolbarLayout] as IStringParameter;
            return param.Value;
        }

        set
        {
            IStringParameter param = base[KeySpectraToolbarLayout] as IStringParameter;
            param.Value = value;
        }
    }

    /// <summary>
    /// Backed by KeyViewToolbarLayout. It reads string.Empty on a fresh set, while
    /// DefaultViewToolbarLayout() is held only as DefaultValue.
    /// </summary>
    public string ViewToolbarLayout
    {
        get
        {
            IStringParameter param = base[KeyViewToolbarLayout] as IStringParameter;
            return param.Value;
        }

        set
        {
            IStringParameter param = base[KeyViewToolbarLayout] as IStringParameter;
            param.Value = value;
        }
    }

    #endregion Public interface implementation
}
}
