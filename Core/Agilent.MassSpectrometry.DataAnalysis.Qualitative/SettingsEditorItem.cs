/*
 * Holds the settings for one settings editor dialog and also acts as a dictionary that maps each
 * parameter-set usage key to its PSetReferences entry. The constructor stores the dialog settings
 * as given. SetPSets fills the dictionary, keying each entry by its original parameter set's usage
 * key. The DictionaryBase hooks check every key and value before any change is made. The name,
 * display-name and help-string arrays and the usage-key groups are matched by position to a shared
 * array of config tags. Their getters drop any entry whose tag is neither empty nor applicable
 * under AppFeatureConfig, so callers only ever see the filtered view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
  {
  /// <summary>
  /// This class holds the settings and paramter set(s) for a child or sibling
  /// Command Settings Editor dialog.  
  /// </summary>
  [Serializable]
  public class SettingsEditorItem : DictionaryBase, ISettingsEditorItem
    {
    /// <summary>
    /// One switch shared by all instances: at Info level it traces the start and finish of each
    /// call, and at Error level it traces the message of any exception that is caught and rethrown.
    /// </summary>
    private static TraceSwitch ts = new TraceSwitch( "SettingsEditor", "Settings Editor Item" );

    string m_SettingsEditorKey;
    string m_ParentSettingsEditorKey;
    AppOperations[] m_RunButtonOperations;
    string[] m_RunButtonNames;
    string m_DisplayName;
    string m_TitleName;
    string m_DisplayNameResourceKey;
    bool m_ShowInMenus = true;
    string[] m_HelpStrings;
    /// <summary>
    /// Each inner list is a group of usage keys. When there is more than one group, group i is kept
    /// or dropped by config tag i.
    /// </summary>
    List<List<string>> m_PSetUseKeyNameLists;
    string[] m_UIParamControlClassNames;
    string[] m_UIParamControlClassDisplayNames;
    /// <summary>
    /// These tags are matched by position to the class names, display names and help strings. An
    /// empty tag means the entry at that position is always shown.
    /// </summary>
    string[] m_UIParamControlClassConfigTags;
    string m_ShowOnlyInThisMenu;
    DialogButtons m_DialogButtons;
    bool m_allowInvalidPSetsInDialog;

    /// <summary>
    /// Constructor.
    /// </summary>
    public SettingsEditorItem(string settingsEditorKey, string parentSettingsEditorKey, AppOperations[] runButtonOperations, string[] runButtonNames, string displayName, string displayNameResourceKey,
                              string titleName, string[] helpStrings, List<List<string>> psetKeyNameLists, string[] uiParamControlClassNames, string[] uiParamControlClassDisplayNames, string[] uiParamControlClassConfigTags,
                              bool showInMenus, string showOnlyInThisMenu, DialogButtons dialogButtons, bool allowInvalidPSetsInDlg)
      {
      // The arrays and lists are stored by reference, so later changes the caller makes to them
      // show through this item.
      try                 
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
        m_SettingsEditorKey = settingsEditorKey;
        m_ParentSettingsEditorKey = parentSettingsEditorKey;
        m_RunButtonOperations = runButtonOperations;		// could be set to AppOperations.None, in which case no RunButton is displayed
        m_RunButtonNames = runButtonNames;					// could be set to null, in which case no RunButton is displayed
        m_DisplayName = displayName;
        m_DisplayNameResourceKey = displayNameResourceKey;
        m_TitleName = titleName;
        m_HelpStrings = helpStrings;
        m_PSetUseKeyNameLists = psetKeyNameLists;
        m_UIParamControlClassNames = uiParamControlClassNames;
        m_UIParamControlClassDisplayNames = uiParamControlClassDisplayNames;
        m_ShowInMenus = showInMenus;
        m_ShowOnlyInThisMenu = showOnlyInThisMenu;
        m_DialogButtons = dialogButtons;
        m_allowInvalidPSetsInDialog = allowInvalidPSetsInDlg;

        // With no tags supplied, every position gets an empty tag, so the filters keep every
        // entry. This path reads uiParamControlClassNames.Length, so that array must not be null
        // here.
        if( uiParamControlClassConfigTags == null )
          {
          m_UIParamControlClassConfigTags = new string[ uiParamControlClassNames.Length ];
          for( int i = 0; i < m_UIParamControlClassConfigTags.Length; i++ )
            m_UIParamControlClassConfigTags[ i ] = string.Empty;
          }
        else
          {		// expected to be equal in length to uiParamControlClassNames[] minus those uiParamControlClass Names to be filtered if their config tag is not applicable
          m_UIParamControlClassConfigTags = uiParamControlClassConfigTags;
          }
        }
      catch( Exception ex )
        {
        Trace.WriteLineIf( ts.TraceError, Tm.Caught, ex.Message );
        throw;
        }
      finally
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Finish );
        }
      }

    /// <summary>
    /// Copy Constructor
    /// </summary>
    public SettingsEditorItem(SettingsEditorItem source)
    {
      // The arrays and lists are shared with the source, not duplicated. The source's dictionary
      // entries are not carried over, so the new item holds no PSetReferences until SetPSets is
      // called.
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        this.m_SettingsEditorKey = source.m_SettingsEditorKey;
        this.m_ParentSettingsEditorKey = source.m_ParentSettingsEditorKey;
        this.m_RunButtonOperations = source.m_RunButtonOperations;
        this.m_RunButtonNames = source.m_RunButtonNames;
        this.m_DisplayName = source.m_DisplayName;
        this.m_DisplayNameResourceKey = source.m_DisplayNameResourceKey;
        this.m_TitleName = source.m_TitleName;
        this.m_HelpStrings = source.m_HelpStrings;
        this.m_PSetUseKeyNameLists = source.m_PSetUseKeyNameLists;
        this.m_UIParamControlClassNames = source.m_UIParamControlClassNames;
        this.m_UIParamControlClassDisplayNames = source.m_UIParamControlClassDisplayNames;
        this.m_ShowInMenus = source.m_ShowInMenus;
        this.m_ShowOnlyInThisMenu = source.m_ShowOnlyInThisMenu;
        this.m_DialogButtons = source.m_DialogButtons;
        this.m_allowInvalidPSetsInDialog = source.m_allowInvalidPSetsInDialog;
        this.m_UIParamControlClassConfigTags = source.m_UIParamControlClassConfigTags;
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
        throw;
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    /// <summary>
    /// Properties
    /// </summary>
    public PSetReferences[] SetPSets
      {
      set
        {
        try
          {
          // Each entry's key is its OriginalPSet.UsageKey. Setting the same key twice replaces the
          // earlier entry instead of throwing, so this setter can be called again to refresh the
          // dictionary.
          foreach( PSetReferences psr in value )
            {
            if( Contains( psr.OriginalPSet.UsageKey ) )
              this[ psr.OriginalPSet.UsageKey ] = psr;
            else
              Add( psr.OriginalPSet.UsageKey, psr );
            }
          }
         catch( Exception )
          {
          throw;
          }
        }
      }

    public AppOperations[] RunButtonOperations
      {
      get { return m_RunButtonOperations; }
      }

    public string SettingsEditorKey
      {
      get { return m_SettingsEditorKey; }
      }

    public string ParentSettingsEditorKey
      {
      get { return m_ParentSettingsEditorKey; }
      }

    public bool RunButtonOperationDefined
      {
      // Only the first operation is checked, so the array must hold at least one element.
      get { return m_RunButtonOperations[ 0 ] != AppOperations.None; }
      }

    public string[] RunButtonNames
      {
      get { return m_RunButtonNames; }
      }

    public string DisplayName
      {
      get { return m_DisplayName; }
      }

    public string TitleName
      {
      get { return m_TitleName; }
      }

    public string DisplayNameResourceKey
      {
      get { return m_DisplayNameResourceKey; }
      }

    public bool ShowInMenus
      {
      get { return m_ShowInMenus; }
      }

    public string ShowOnlyInThisMenu
      {
      get { return m_ShowOnlyInThisMenu; }
      }

    public DialogButtons ShowButtons
      {
      get { return m_DialogButtons; }
      }

    public bool IsChild
      {
      // Both counts come from the config-tag-filtered views. An item whose tags filter out every
      // class name is therefore not a child.
      get { return PSetUseKeyNames.Length > 0 && UIParamControlClassNames.Length > 0; } // a child must have both psets and uiparamcontrols
      }

    public string[] HelpStrings
      {
      get
        {
        // Help strings are filtered with the class-name tags, so help string i stays aligned with
        // class name i after filtering.
        return FilterConfigTags( m_HelpStrings ).ToArray();
        }
      }

    public string[] PSetUseKeyNames
      {
      get
        {
        return ConvertPSetUseKeyListsTo_OneUniqueArray();
        }
      }

    public List<List<string>> PSetUseKeyNameLists
      {
      get
        {
        return FilterConfigTags( m_PSetUseKeyNameLists );
        }
      }
    
    public PSetReferences[] PSets
      {
      get
        {
        List<PSetReferences> psrs = new List<PSetReferences>();
        // The order follows the underlying Hashtable's enumeration, not the order of insertion.
        // Use PSetSortedLists when order matters.
        foreach( DictionaryEntry entry in Dictionary )
          psrs.Add( (PSetReferences)entry.Value );
        return psrs.ToArray();
        }
      }

    public List<List<PSetReferences>> PSetSortedLists
      {
      get
        {
        // The result has the same grouping and key order as the filtered usage-key lists, with
        // each key replaced by its stored entry.
        return ConvertPSetUseKeyListsTo_PSetReferenceLists();
        }
      }

    public string[] UIParamControlClassDisplayNames
      {
      get
        {
        return FilterConfigTags( m_UIParamControlClassDisplayNames ).ToArray();
        }
      }

    public string[] UIParamControlClassNames
      {
      get
        {
        return FilterConfigTags( m_UIParamControlClassNames ).ToArray();
        }
      }

    public bool AllowInvalidPSetInDialogBoxes
      {
      get { return m_allowInvalidPSetsInDialog; }
      }

    /// <summary>
    /// Example: for names [A, B, C] and tags ["", "X", ""], where tag X is not applicable, the
    /// result is [A, C].
    /// </summary>
    private List<string> FilterConfigTags( string[] names )
      {
      try
        {
        List<string> filteredNames = new List<string>();

        // An empty tag array means there is no filtering, and every name is copied into the
        // result.
        if( m_UIParamControlClassConfigTags.Length == 0 )
          filteredNames.AddRange( names );
        else
          {
          // The tag is read at the name's own index, so the tag array needs at least names.Length
          // entries.
          for( int i = 0; i < names.Length; i++ )
            {
            string configTag = m_UIParamControlClassConfigTags[ i ];
            if( configTag == string.Empty || AppFeatureConfig.Configuration.IsApplicable( configTag ) )
              filteredNames.Add( names[ i ] );
            }
          }
        return filteredNames;
        }
      catch( System.Exception )
        {
        throw;
        }
      }

    private List<List<string>> FilterConfigTags( List<List<string>> nameLists )
      {
      try
        {
        List<List<string>> filteredNameLists = new List<List<string>>();

        // When there are no tags, the caller's own list instance is returned rather than a new
        // one.
        if( m_UIParamControlClassConfigTags.Length == 0 )
          filteredNameLists = nameLists;
        else if( nameLists.Count == 1 && m_UIParamControlClassConfigTags.Length == 1 )
          {
          // With one group and one tag, the whole group is either kept or dropped. If it is
          // dropped, the result is an empty outer list.
          if( m_UIParamControlClassConfigTags[ 0 ] == string.Empty || AppFeatureConfig.Configuration.IsApplicable( m_UIParamControlClassConfigTags[ 0 ] ) )
            filteredNameLists = nameLists;
          }
        else if( nameLists.Count == 1 )
          {
          // A single group is kept unfiltered when several tags exist, because there is no
          // per-group tag for it.
          filteredNameLists = nameLists;
          }
        else
          {
          // For several groups, group i is tested against tag i, so the tag array needs at least
          // as many entries as there are groups.
          for( int i = 0; i < nameLists.Count; i++ )
            {
            string configTag = m_UIParamControlClassConfigTags[ i ];
            if( configTag == string.Empty || AppFeatureConfig.Configuration.IsApplicable( configTag ) )
              filteredNameLists.Add( nameLists[ i ] );
            }
          }

        return filteredNameLists;
        }
      catch( System.Exception )
        {
        throw;
        }
      }

    private string[] ConvertPSetUseKeyListsTo_OneUniqueArray()
      {
      try
        {
        // Flattens the filtered groups into one array and keeps each key at its first appearance.
        // Example: [[a, b], [b, c]] gives [a, b, c].
        List<List<string>> psetUseKeyLists = FilterConfigTags( m_PSetUseKeyNameLists );
        List<string> psetUseKeys = new List<string>();

        foreach( List<string> list in psetUseKeyLists )
          {
          foreach( string usageKey in list )
            {
            if( !psetUseKeys.Contains( usageKey ) )
              psetUseKeys.Add( usageKey );
            }
          }
        return psetUseKeys.ToArray();
        }
      catch( System.Exception )
        {
        throw;
        }
      }

    private List<List<PSetReferences>> ConvertPSetUseKeyListsTo_PSetReferenceLists()
      {
      try
        {
        // Each key must already have an entry stored through SetPSets. The Hashtable lookup gives
        // null for a missing key instead of throwing.
        List<List<string>> cfgFiltered_PSetKeyLists = FilterConfigTags( m_PSetUseKeyNameLists );
        List<List<PSetReferences>> psrLists = new List<List<PSetReferences>>();

        foreach( List<string> keyList in cfgFiltered_PSetKeyLists )
          {
          List<PSetReferences> psrList = new List<PSetReferences>();
          foreach( string usageKey in keyList )
            {
            psrList.Add( (PSetReferences)Dictionary[ usageKey ] );
            }
          psrLists.Add( psrList );
          }

        return psrLists;
        }
      catch( System.Exception )
        {
        throw;
        }
      }

    #region IDictionary<string,PSetRefs>

    /// <summary>
    /// Properties
    /// </summary>
    public PSetReferences this[ string key ]
      {
      // Going through Dictionary rather than the inner table makes DictionaryBase run the OnSet
      // and OnValidate checks below.
      get { return (PSetReferences)Dictionary[ key ]; }
      set { Dictionary[ key ] = value; }
      }

    public ICollection Keys
      {
      get { return Dictionary.Keys; }
      }

    public ICollection Values
      {
      get { return Dictionary.Values; }
      }

    /// <summary>
    /// Methods
    /// </summary>
    public void Add( string key, PSetReferences value )
      {
      Dictionary.Add( key, value );
      }

    /// <summary>
    /// Methods
    /// </summary>
    public bool Contains( string key )
      {
      return Dictionary.Contains( key );
      }
    
    /// <summary>
    /// Methods
    /// </summary>
    public void Remove( string key )
      {
      Dictionary.Remove( key );
      }
    #endregion

    #region Overrides
    /// <summary>
    /// DictionaryBase calls these hooks before it changes the table, so any exception thrown by a
    /// check cancels the change.
    /// </summary>
    protected override void OnInsert( object key, object value )
      {
      // Ensure that the key is a string.
      CheckForValidKey( key );

      // Ensure that the item is of type PSetReferences.
      CheckForValidValue( value );
      }

    protected override void OnRemove( object key, object value )
      {
      // ensure that the key is a string.
      CheckForValidKey( key );

      // Ensure that the item is of type PSetReferences.
      CheckForValidValue( value );
      }

    /// <summary>
    /// When the indexer sets a key that is not yet present, oldValue is null, which is why only a
    /// non-null old value is checked.
    /// </summary>
    protected override void OnSet( object key, object oldValue, object newValue )
      {
      // ensure that the key is a string.
      CheckForValidKey( key );

      // Ensure that the old and new values are of type PSetReferences.
      if( oldValue != null )
        CheckForValidValue( oldValue );
      CheckForValidValue( newValue );
      }

    protected override void OnValidate( object key, object value )
      {
      // Ensure that the key is a string.
      CheckForValidKey( key );

      // Ensure that the item is of type PSetReferences.
      CheckForValidValue( value );
      }

    #endregion

    #region Helper Methods
    // Helper function to check that the key passed is a non-empty string.
    private void CheckForValidKey( object keyObject )
      {
      try                 
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
        // Compares the exact runtime type, so only System.String keys pass. An empty string is
        // rejected next.
        if( keyObject.GetType() != Type.GetType( "System.String" ) )
          throw new ArgumentException("key must be of type String.", "key");

        string keyString = (string)keyObject;
        if (keyString.Length < 1)
          throw new ArgumentException("key must be greater than or equal to 1 characters in length.", "key");
        }
      catch( Exception ex )
        {
        Trace.WriteLineIf( ts.TraceError, Tm.Caught, ex.Message );
        throw;
        }
      finally
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Finish );
        }
      }

    // Helper function to check that the value passed is of type PSetReferences.
    private void CheckForValidValue(object valueObject)
      {
      try
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
        // The expected type is resolved by name and compared exactly, so a subclass of
        // PSetReferences is rejected. Both the current and original parameter sets must also be
        // present.
        Type psetRefType = CoreUtilities.GetTypeInfo("Agilent.MassSpectrometry.DataAnalysis.PSetReferences");
        if (valueObject.GetType() != psetRefType)
          throw new ArgumentException("Value must be of type Agilent.MassSpectrometry.DataAnalysis.PSetReferences.", "value");

        PSetReferences psr = (PSetReferences)valueObject;
        if (psr.CurrentPSet == null || psr.OriginalPSet == null)
          throw new ArgumentException("PSetReferences must contain valid Current and Original parameter sets.", "value");
        }
      catch( Exception ex )
        {
        Trace.WriteLineIf( ts.TraceError, Tm.Caught, ex.Message );
        throw;
        }
      finally
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Finish );
        }
      }
    #endregion
    }
  }
