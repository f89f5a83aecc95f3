using System;
using System.Collections.Generic;
using System.Xml;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  /// <summary>
  ///  Responsible for all bookkeeping info about the data need by the application such as type, parent, display prefs, etc
  ///  Parameter binding is done through manipulation of data item: Analysis has reference to the dataItem and parameter
  ///  display preferences are contained in the dataItem.
  /// </summary>
  [Serializable]
  public class DataItem : IDataItem, IDataViewDependent, IDataItemUtilities, ISerializable
  {
    private bool m_Supress;
    private object m_DataObj;
    private bool m_peaksHighlighted;
    private bool m_viewSpecificParent;
    private DataView m_activeDataView;
    private IDisplayPreferences m_displayPreferences;
    private DataItemCreator m_creator;
    private bool m_userRequestedCheckMarkState;
    private readonly int m_version = 2;
    private bool m_findCompoundResult;

    private int m_ItemID = ViewBase.UnDeterminedItemId;
    private int m_dataSourceId = ViewBase.UnDeterminedItemId;//This is the data item from which the current item is created.
    private ItemType m_ItemType = ItemType.CompoundChrom;
    private ItemGroup m_ItemGroup = ItemGroup.Null;// used to classify DataTypes for display purposes
    private int m_sourceItemId = ViewBase.UnDeterminedItemId;// Used for all display types to identify that the two dataitems should be linked together, i.e. change in one 
    // will cause update of the other.
    private int m_sourceSubId = ViewBase.UnDeterminedItemId;
    [NonSerialized]
    private bool m_saveNeeded = true;

    /// <summary>
    /// Parents for all view are in an dictionary
    /// M_PARENT[VIEW] is parent for this dataItem in particular view
    /// </summary>
    private Dictionary<DataView, int> m_ParentID = new Dictionary<DataView, int>(); 

    /// <summary>
    /// There is also supression in addition to exhibit bit
    /// if Supress==true then dataitem is not visible in any view 
    /// else follow exhibit bit , 
    /// since exhibit could be set differntially in diffrent view we loop thru exhibit bits for 
    /// all views to display it an a view 
    /// 
    /// Original design had only one exhibit bit and supress bit 
    /// for views , but that did not allow for diffrent exhibit bit
    /// for diffrent views. So we have this scheme of having a global supress bit and 
    /// exhibit bits for each view 
    /// </summary>
    private Dictionary<DataView, bool> m_visibleInView = new Dictionary<DataView, bool>();

    #region Xml Attributes

    /// <summary>
    /// This is xml node corresponding to the dataitem for base data set , mst ddisplay and and linear scan display for 
    /// all others it is null
    /// </summary>
    [NonSerialized]
    private Dictionary<DataView, XmlNode> m_XmlNode = new Dictionary<DataView, XmlNode>();
    /// <summary>
    /// 
    /// </summary>
    [NonSerialized]
    private Dictionary<DataView, HierarchyPosition> m_position = new Dictionary<DataView, HierarchyPosition>();
    /// <summary>
    /// Xml Attributes and their values for a data item that constitute the xml node for it 
    /// 
    /// </summary>
    private Dictionary<string, string> m_xmlAttrKeyValue = new Dictionary<string, string>();

    private Dictionary<string, IDisplayPreferences> m_displayPreferencesOverrides =
      new Dictionary<string, IDisplayPreferences>();

    #endregion

    /// <summary>
    /// 
    /// </summary>
    /// <param name="parentID"></param>
    /// <param name="itemID"></param>
    /// <param name="dataSourceId"></param>
    /// <param name="itemType"></param>
    /// <param name="itemGroup"></param>
    /// <param name="bHighlighted"></param>
    /// <param name="markState"></param>
    /// <param name="dataObj"></param>
    public DataItem(
        int parentID
        , int itemID
        , int dataSourceId
        , ItemType itemType
        , ItemGroup itemGroup
        , bool bHighlighted
        , CheckMarkStatus markState
        , object dataObj
        )
    {
      // The preferences have to exist before SetDataItem runs, because its setters read and write
      // them. ActiveDataView here is still the field's default view.
      DisplayPreferences displayPrefs = new DisplayPreferences();
      displayPrefs.ActiveDataView = ActiveDataView;
      m_displayPreferences = displayPrefs;
      // Every DataView gets an entry, so later indexing by view cannot miss on a newly constructed
      // item.
      foreach (DataView view in Enum.GetValues(typeof(DataView)))
      {
        m_ParentID[view] = ViewBase.UnDeterminedItemId;
        m_XmlNode[view] = null;
        m_visibleInView[view] = true;
      }
      SetDataItem(parentID, itemID, dataSourceId, itemType, itemGroup, bHighlighted, markState, dataObj);
      // This must come after SetDataItem, because it reads the id, type, data object and display
      // state that SetDataItem assigns.
      CreateXmlAttributes();
    }

    /// <summary>
    /// Returns the items sorted by their order of application
    /// </summary>
    /// <param name="items"></param>
    /// <returns></returns>
    public static IDataItem[] SortByApplicationOrder(IDataItem[] items)
    {
      // The items are copied into a new list, so the caller's array is not reordered.
      List<IDataItem> sortedItems = new List<IDataItem>();
      for (int i = 0; i < items.Length; i++)
      {
        sortedItems.Add(items[i]);
      }
      sortedItems.Sort(new Comparison<IDataItem>(CompareItems));
      return sortedItems.ToArray();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <returns></returns>
    private static int CompareItems(IDataItem item1, IDataItem item2)
    {
      // This maps ItemOrder onto the sign convention of List.Sort: FirstArg means item1 comes
      // first. Any other enum value throws and aborts the sort.
      ItemOrder order = item1.Order(item2);
      switch (order)
      {
        case ItemOrder.SecondArg:
          return 1;
        case ItemOrder.FirstArg:
          return -1;
        case ItemOrder.Same:
          return 0;
        default:
          throw new ArgumentException("Unknown item order " + order.ToString());
      }
    }

    #region properties

    #region public properties

    /// <summary>
    /// Returns the underlying data object, the real data if it is wrapped in qual FX data
    /// </summary>
    public object InnerDataObject
    {
      get
      {
        // Items wrapped in QualFXData expose the wrapped data; all other items return the data
        // object unchanged.
        QualFXData fxDataObj = DataObj as QualFXData;
        if (fxDataObj != null)
          return fxDataObj.RealFXData;
        else
          return DataObj;
      }
    }


		/// <summary>
		/// 
		/// </summary>
		public IDisplayPreferences DisplayPreferences
		{
			get { return m_displayPreferences; }	// Setter is not available because it allows user to match Display preferences of two diffrent dataitems 
																								//Which may have diffrent Display Prefs Type hence designed as internal
		}

		/// <summary>
		/// 
		/// </summary>
    public int ParentID
		{
			get { return m_ParentID[ActiveDataView]; } 
		}

		/// <summary>
		/// 
		/// </summary>
		public int ItemID
		{
			get { return m_ItemID; }
		}

		/// <summary>
		/// 
		/// </summary>
    public int DataSourceID
    {
      get { return m_dataSourceId; }
			// set not available because in general dataSourceID is something that cannot be reset.
    }

		/// <summary>
		/// 
		/// </summary>
    public ItemType ItemType
    {
      get { return m_ItemType; }
    }

		/// <summary>
		/// 
		/// </summary>
		public ItemGroup ItemGroup
		{
			get { return m_ItemGroup; }
		}

		/// <summary>
		/// 
		/// </summary>
    public object DataObj
    {
      get { return m_DataObj; }
			// set not available beacause we do not want to replicate IDataItem within spectrum or chrom object.
    }
		
    #endregion

		/// <summary>
		/// 
		/// </summary>
		/// <param name="op2"></param>
		/// <returns></returns>
		public ItemOrder Order(IDataItem op2)
    {
      DataItem destItem = op2 as DataItem;
      // A non-DataItem argument is always ordered after this item. This means the comparison is
      // not symmetric when two foreign items are compared.
      if (destItem == null)
        return ItemOrder.FirstArg;

      // Both items must have a position registered for the active view; otherwise GetPosition
      // throws KeyNotFoundException.
      return this.PositionInActiveView.Compare(destItem.PositionInActiveView);
    }

    /// <summary>
    /// 
    /// </summary>
    public Dictionary<string, IDisplayPreferences> DisplayPreferencesOverrides
    {
      get { return m_displayPreferencesOverrides; }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    internal bool ContainsIdentificationResult()
    {
      ICompound cpd = this.DataObj as ICompound;
      if (cpd == null)
      {
        return false;
      }

      IResultList resultList = cpd.ResultList;
      // This assumes every ICompound has a non-null ResultList.
      if (resultList.Count == 0)
      {
        return false;
      }

      foreach (IResult result in resultList)
      {
        if (result.ContainIDResult())
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// 
    /// </summary>
    internal bool FindCompoundResult
    {
      get { return m_findCompoundResult; }
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="actions"></param>
    internal void SetFindCompoundResult(bool value, ActionItemCollection actions)
    {
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(AppInternalDataAction.ChangedFindCompoundResultsFlag, this);
      m_findCompoundResult = value;

      SetXmlAttribute(DataItemXMLAttrs.FIND_COMPOUND_RESULT, value);

      actions.EndDataItemUpdate(DAI);
    }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="psetDeviceDelayInfo"></param>
		/// <param name="actions"></param>
		internal void UpdateDeviceDelays(IPSetDeviceDelayInfo psetDeviceDelayInfo, ActionItemCollection actions)
    {
      IDelayTimeContainer delayTimeContainer = this.InnerDataObject as IDelayTimeContainer;
      if (delayTimeContainer == null)
        return;

      DataActionItem DAI = actions.StartDataItemUpdate(DataAction.DataItemAdjustDelayTime, this);
      delayTimeContainer.AdjustToDelay(psetDeviceDelayInfo);
      actions.EndDataItemUpdate(DAI);
    }

    /// <summary>
    /// 
    /// </summary>
    internal bool UserRequestedCheckMarkState
    {
      get { return m_userRequestedCheckMarkState; }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="actions"></param>
    internal void SetUserRequestedCheckMarkState(bool value, ActionItemCollection actions)
    {
      if (value == UserRequestedCheckMarkState)// no change
        return;
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(AppInternalDataAction.ChangedUserRequestedCheckMarkState, this);
      m_userRequestedCheckMarkState = value;
      actions.EndDataItemUpdate(DAI);
    }

    /// <summary>
    /// if type of data item is not a plot , this property returns false
    /// </summary>
    internal bool Anchored
    {
      get
      {
        IPlotPreferences plotPrefs = m_displayPreferences as IPlotPreferences;
        if (plotPrefs == null)
        {
          return false;
        }
        return plotPrefs.Anchored;
      }
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="actions"></param>
    internal void SetAnchoredFlag(bool value, ActionItemCollection actions)
    {
      IPlotPreferences plotPrefs = m_displayPreferences as IPlotPreferences;
      if (plotPrefs == null)
      {
        // Only preferences that implement IPlotPreferences carry the anchored flag. Anything else
        // throws before an action is started.
        throw new System.Exception("Only plots can be anchored");
      }
      DataActionItem DAI = actions.StartDataItemUpdate(DataAction.DataItemSetAnchoredFlag, this);
      plotPrefs.Anchored = value;
      SetXmlAttribute(DataItemXMLAttrs.ANCHORED, value);
      actions.EndDataItemUpdate(DAI);
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="breakSubIdLinkOnly"></param>
    /// <param name="actions"></param>
    internal void BreakLinks(bool breakSubIdLinkOnly, ActionItemCollection actions)
    {
      if (!breakSubIdLinkOnly)
      {
        this.SetSourceItemId(ViewBase.UnDeterminedItemId, actions);
      }
      // The sub-id link is always cleared. The source item link is kept only when
      // breakSubIdLinkOnly is true.
      this.SetSourceSubId(ViewBase.UnDeterminedItemId, actions);
    }

    /// <summary>
    /// 
    /// </summary>
    internal DataItemCreator Creator
    {
      get { return m_creator; }
      set { m_creator = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    internal Dictionary<DataView, int> Parents
    {
      get { return m_ParentID; }
    }

    /// <summary>
    /// 
    /// </summary>
    internal Dictionary<DataView, bool> ViewVisibility
    {
      get { return m_visibleInView; }
    }


    /// <summary>
    /// 
    /// </summary>
    internal bool ViewSpecificParent
    {
      get { return m_viewSpecificParent; }
    }

    /// <summary>
    /// 
    /// </summary>
    internal int SourceItemId
    {
      get { return m_sourceItemId; }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="actions"></param>
    internal void SetSourceItemId(int value, ActionItemCollection actions)
    {
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(AppInternalDataAction.ChangedSourceItemId, this);
      m_sourceItemId = value;
      SetXmlAttribute(DataItemXMLAttrs.SOURCE_ITEM_ID, m_sourceItemId);

      actions.EndDataItemUpdate(DAI);
    }

    /// <summary>
    /// 
    /// </summary>
    internal int SourceSubId
    {
      get { return m_sourceSubId; }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="actions"></param>
    internal void SetSourceSubId(int value, ActionItemCollection actions)
    {
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(AppInternalDataAction.ChangedSourceSubId, this);
      m_sourceSubId = value;
      SetXmlAttribute(DataItemXMLAttrs.SOURCE_SUB_ID, m_sourceSubId);

      actions.EndDataItemUpdate(DAI);
    }

    /// <summary>
    /// 
    /// </summary>
    internal bool Exhibit
    {
      get
      {
        // Suppression overrides the check mark. An unsuppressed item is exhibited unless its check
        // mark is NoChange.
        if (m_Supress)
        {
          return false;
        }

        return m_displayPreferences.CheckMarkStatus != CheckMarkStatus.NoChange;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    internal String Description
    {
      get { return m_displayPreferences.Description; }
    }

    /// <summary>
    /// 
    /// </summary>
    internal bool Highlighted
    {
      get { return m_displayPreferences.Highlighted; }
    }


    #endregion

    /// <summary>
    /// 
    /// </summary>
    /// <param name="itemID"></param>
    private void SetItemID(int itemID)
    {
      m_ItemID=itemID;

      SetXmlAttribute(DataItemXMLAttrs.ITEM_ID, m_ItemID);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    internal bool IsLeafNode()
    {
      if (m_XmlNode[ActiveDataView] != null)
      {
        return Convert.ToBoolean(m_XmlNode[ActiveDataView].Attributes.GetNamedItem(AppHelper.GetEnumString(DataItemXMLAttrs.LEAF_NODE, false)).Value);
        
      }
      System.Diagnostics.Trace.WriteLineIf(Ts.TraceError, "m_XmlNode is null ");
      return false;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="view"></param>
    /// <param name="desc"></param>
    internal void SetDescription(DataView view, string desc)
    {
      // The preferences are switched to the target view only long enough to write the value. The
      // finally block always restores the item's own active view, even if the setter throws.
      IDataViewDependent viewDependentDisplayPrefs = m_displayPreferences as IDataViewDependent;
      try
      {
        if (viewDependentDisplayPrefs != null)
          viewDependentDisplayPrefs.ActiveDataView = view;

        m_displayPreferences.Description = desc;
      }
      finally
      {
        if (viewDependentDisplayPrefs != null)
          viewDependentDisplayPrefs.ActiveDataView = m_activeDataView;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="highlighted"></param>
    /// <param name="actions"></param>
    internal void SetHighlighted(bool highlighted, ActionItemCollection actions)
    {
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(DataAction.DataItemSetHighlighted, this);
      m_displayPreferences.Highlighted = highlighted;

      SetXmlAttribute(DataItemXMLAttrs.HIGHLIGHTED, highlighted);

      actions.EndDataItemUpdate(DAI);
    }

    /// <summary>
    /// 
    /// </summary>
    internal bool SaveNeeded
    {
      get { return m_saveNeeded; }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="actions"></param>
    internal void SetSaveNeeded(bool value, ActionItemCollection actions)
    {
      DataActionItem DAI = actions.StartDataItemUpdate(AppInternalDataAction.ChangedSaveNeededFlag, this);
      m_saveNeeded = value;
      SetXmlAttribute(DataItemXMLAttrs.SAVE_NEEDED_FLAG, value);
      actions.EndDataItemUpdate(DAI);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="dataObj"></param>
    /// <param name="actions"></param>
    internal void SetDataObj(object dataObj, ActionItemCollection actions)
    {
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(DataAction.DataItemSetDataObj, this);
      m_DataObj = dataObj;
      actions.EndDataItemUpdate(DAI);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="newDisplayPrefs"></param>
    /// <param name="actions"></param>
    internal void SetDisplayPreferences(IDisplayPreferences newDisplayPrefs, ActionItemCollection actions)
    {
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(DataAction.DataItemSetDisplayPreferences, this);
      m_displayPreferences = newDisplayPrefs;
      IConvertibleValueContainer convertibleValueContainer = m_displayPreferences as IConvertibleValueContainer;
      if (convertibleValueContainer != null)
      {
        convertibleValueContainer.UpdatePrecision();
      }
      actions.EndDataItemUpdate(DAI);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="view"></param>
    /// <param name="objXmlNode"></param>
    internal void SetXmlNode(DataView view, System.Xml.XmlNode objXmlNode)
    {
      m_XmlNode[view] = objXmlNode;
      ActionItemCollection actions = new ActionItemCollection(false);
      // These calls re-apply the current values so that the newly bound node's attributes match
      // the cached state. They use a throwaway action collection.
      SetHighlighted(Highlighted, actions);
      SetCheckMarkState(m_displayPreferences.CheckMarkStatus, actions);
    }

    /// <summary>
    /// 
    /// </summary>
    internal Dictionary<DataView, XmlNode> XmlNode
    {
      get { return m_XmlNode; }
    }
    
    /// <summary>
    /// 
    /// </summary>
    /// <param name="view"></param>
    /// <param name="newState"></param>
    internal void SetCheckMarkState(DataView view, CheckMarkStatus newState)
    {
      IDataViewDependent viewDependentDisplayPrefs = m_displayPreferences as IDataViewDependent;
      try
      {
        if (viewDependentDisplayPrefs != null)
          viewDependentDisplayPrefs.ActiveDataView = view; 
          
        m_displayPreferences.CheckMarkStatus = newState;
      }
      finally
      {
        if (viewDependentDisplayPrefs != null)
          viewDependentDisplayPrefs.ActiveDataView = m_activeDataView;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="id"></param>
    private void SetDataSourceID(int id)
    {
      m_dataSourceId = id;
      SetXmlAttribute(DataItemXMLAttrs.DATASOURCE_ID, id);
    }

    /// <summary>
    /// 
    /// </summary>
    internal CheckMarkStatus CheckMarkState
    {
      get { return m_displayPreferences.CheckMarkStatus; }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="actions"></param>
    internal void SetCheckMarkState(CheckMarkStatus value, ActionItemCollection actions)
    {
      // Exhibit is captured before the change so that the DataItemSetExhibit action fires only
      // when visibility actually flips.
      bool prevExhibitState = Exhibit;
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(DataAction.DataItemSetCheckMarkState, this);
      // Analysis items skip the per-view loop and set only the check mark state of the currently
      // active view.
      if (m_ItemType != ItemType.Analysis)
      {
        foreach (DataView view in Enum.GetValues(typeof(DataView)))
        {
          SetCheckMarkState(view, value);
        }
      }
      // This sets the check mark again through the active view. The per-view loop has already
      // restored the preferences to m_activeDataView in its finally block.
      m_displayPreferences.CheckMarkStatus = value;

      SetXmlAttribute(DataItemXMLAttrs.CHECKMARK_STATUS, value);

      actions.EndDataItemUpdate(DAI);
      // RefreshExhibit runs after EndDataItemUpdate, so the exhibit change is recorded as a
      // separate action that follows the check mark action.
      if (prevExhibitState != Exhibit)
      {
        RefreshExhibit(actions);
      }
    }

    
    /// <summary>
    /// 
    /// </summary>
    /// <param name="actions"></param>
    private void RefreshExhibit(ActionItemCollection actions)
    {
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(DataAction.DataItemSetExhibit, this);
      m_displayPreferences.Exhibit = Exhibit;

      SetXmlAttribute(DataItemXMLAttrs.EXHIBIT, Exhibit);

      actions.EndDataItemUpdate(DAI);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="view"></param>
    /// <param name="position"></param>
    internal void SetPosition(DataView view, HierarchyPosition position)
    {
        m_position[view] = position;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="view"></param>
    /// <returns></returns>
    internal HierarchyPosition GetPosition(DataView view)
    {
        return m_position[view];
    }

    /// <summary>
    /// 
    /// </summary>
    internal HierarchyPosition PositionInActiveView
    {
        get
        {
            return m_position[ActiveDataView];
        }
    }
    

    /// <summary>
    /// dataItem constituents
    /// </summary>
    /// <param name="parentID"></param>
    /// <param name="itemID"></param>
    /// <param name="dataSourceId"></param>
    /// <param name="itemType"></param>
    /// <param name="itemGroup"></param>
    /// <param name="bHighlighted"></param>
    /// <param name="markState"></param>
    /// <param name="dataObj"></param>
    private void SetDataItem(
        int parentID
        , int itemID
        , int dataSourceId
        , ItemType itemType
        , ItemGroup itemGroup
        , bool bHighlighted
        , CheckMarkStatus markState
        , object dataObj
        )
    {
      foreach (DataView view in Enum.GetValues(typeof(DataView)))
      {
        m_ParentID[view] = parentID;
      }
      // ViewDeterminedParentId marks an item whose parent is set separately for each view. Every
      // view starts with the same value anyway.
      if (parentID == ViewBase.ViewDeterminedParentId)
      {
        m_viewSpecificParent = true;
      }
      else
      {
        m_viewSpecificParent = false;
      }
      this.m_ItemID = itemID;
      this.m_dataSourceId = dataSourceId;
      this.m_ItemType = itemType;
      this.m_ItemGroup = itemGroup;
      // This runs during construction, before m_xmlAttrKeyValue is populated. SetXmlAttribute only
      // writes into the dictionary, and the constructor's CreateXmlAttributes then replaces it
      // entirely.
      ActionItemCollection actions = new ActionItemCollection(false);
      SetHighlighted(bHighlighted, actions);
      SetCheckMarkState(markState, actions);
      // The data object is assigned last, after the setters above, which do not read it.
      this.m_DataObj = dataObj;
    }


    /// <summary>
    /// 
    /// </summary>
    internal bool Supress
    {
      get { return m_Supress; }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="actions"></param>
    internal void SetSupress(bool value, ActionItemCollection actions)
    {
      // If the value is unchanged, nothing is recorded. Otherwise RefreshExhibit runs only when
      // the derived Exhibit value actually changes.
      if (m_Supress == value)
      {
        return;
      }
      bool prevExhibitState;
      prevExhibitState = Exhibit;

      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(DataAction.DataItemSetExhibit, this);
      m_Supress = value;
      actions.EndDataItemUpdate(DAI);
      if (prevExhibitState != Exhibit)
      {
        RefreshExhibit(actions);
      }
    }

    /// <summary>
    /// returns true if a nodeType of this node exhibits supress and highlight behaviour and has children that cannot 
    /// exhibit check marks or highlight
    /// 
    /// Need to include Analysis in the set since baseline and other data can be visible while the 
    /// Analysis may supress so as to avoid excess clutter.
    /// </summary>
    /// <returns></returns>
    internal bool IsSupressSubtreeNode()
    {
      if (this.ItemType == ItemType.Analysis ||
        this.ItemType == ItemType.Compound ||
        this.ItemType == ItemType.CompoundChrom ||
				this.ItemType == ItemType.ComparativeBA ||
        this.ItemType == ItemType.ComparativeBAFlagged
        )
      {
        // skip for this view, usually Analysis is added to see the application order 
        // but this view has supressionNodes
        return true;
      }
      return false;
    }

    /// <summary>
    /// returns true if nodetype of this node exhibits supress and highlight behaviour as well as has children
    /// that inherit highlight and supress
    /// This function excludes Analysis and other types which have SupressSubtreeNode behaviour
    /// </summary>
    /// <returns></returns>
    internal bool IsHighlightSubtreeNode()
    {
      if (this.ItemType == ItemType.Analysis)
      {
        // The Analysis behavior is defined only for the Base and MST views. Any other active view
        // throws.
        if (m_activeDataView == DataView.Base)
          return true;
        else if (m_activeDataView == DataView.MST)
          return false;
        else
          throw new System.Exception(m_activeDataView.ToString());// some new view type?
      }
      else if (
        this.ItemType == ItemType.CompoundChrom ||
        this.ItemType == ItemType.Compound ||
        this.ItemType == ItemType.SettingsEditor ||
        this.ItemType == ItemType.ComparativeBA ||
        this.ItemType == ItemType.ComparativeBAFlagged ||
        this.ItemType == ItemType.ExtraInformation
        )
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Maintaining parent child relationship for checkmarks
    /// 1) Parent calls children for child adjustments first
    /// 2) parent does its own adjustment
    /// </summary>
    /// <param name="partOfSupressedSubtree"></param>
    /// <param name="actions"></param>
    internal void AdjustCheckMarkState(bool partOfSupressedSubtree, ActionItemCollection actions)
    {
      // An exhibited item that is still NoChange becomes Unchecked, and a hidden Unchecked item
      // returns to NoChange. Hidden items inside a suppressed subtree keep their state.
      if (Exhibit == true && CheckMarkState == CheckMarkStatus.NoChange)
      {
        SetCheckMarkState(CheckMarkStatus.Unchecked, actions);
      }
      else if (Exhibit == false && CheckMarkState == CheckMarkStatus.Unchecked
        && partOfSupressedSubtree == false)
      {
        SetCheckMarkState(CheckMarkStatus.NoChange, actions);
      }
    }

    /// <summary>
    /// 1) do self and then children, this is the decision mechanism
    /// </summary>
    /// <param name="partOfSupressedSubtree"></param>
    /// <param name="actions"></param>
    internal void AdjustExhibitState(bool partOfSupressedSubtree, ActionItemCollection actions)
    {
      // In a suppressed subtree the item is always suppressed. Otherwise it is suppressed exactly
      // when its check mark is NoChange.
      if (partOfSupressedSubtree)
      {
        SetSupress(true, actions);
      }
      else
      {
        if (CheckMarkState == CheckMarkStatus.NoChange)
        {
          SetSupress(true, actions);
        }
        else
        {
          SetSupress(false, actions);
        }
      }
    }

    /// <summary>
    /// Function to set ranges optionally 
    /// </summary>
    /// <param name="XZoomRange"></param>
    /// <param name="YZoomRange"></param>
    /// <param name="setXRange"></param>
    /// <param name="setYRange"></param>
    /// <param name="actions"></param>
    internal void SetXYZoomRanges(IRange XZoomRange, IRange YZoomRange, bool setXRange, bool setYRange, ActionItemCollection actions)
    {
      IPlotPreferences plotPref = m_displayPreferences as IPlotPreferences;
      if (plotPref == null)
      {
        throw new ArgumentException("No plot preferences to set x y zoom ranges ");
      }

      if (setXRange)
      {
        DataActionItem DAI;
        DAI = actions.StartDataItemUpdate(DataAction.DataItemSetPrimaryXZoomRange, this);
        plotPref.XZoomRange = XZoomRange;
        actions.EndDataItemUpdate(DAI);
      }

      if (setYRange)
      {
        DataActionItem DAI;
        DAI = actions.StartDataItemUpdate(DataAction.DataItemSetPrimaryYZoomRange, this);
        plotPref.YZoomRange = YZoomRange;
        actions.EndDataItemUpdate(DAI);
      }
    }

	/// <summary>
	/// 
	/// </summary>
	/// <param name="XZoomRange"></param>
	/// <param name="YZoomRange"></param>
	/// <param name="setXRange"></param>
	/// <param name="setYRange"></param>
	/// <param name="actions"></param>
    internal void SetXYZoomRangesCompound(IRange XZoomRange, IRange YZoomRange, bool setXRange, bool setYRange, ActionItemCollection actions)
    {
      IPlotPreferences plotPref = m_displayPreferences as IPlotPreferences;
      if (plotPref == null)
      {
        throw new ArgumentException("No plot preferences to set x y zoom ranges ");
      }

      if (setXRange)
      {
        DataActionItem DAI;
        DAI = actions.StartDataItemUpdate(DataAction.DataItemSetPrimaryXZoomRangeOfCompound, this);
        plotPref.XZoomRange = XZoomRange;
        actions.EndDataItemUpdate(DAI);
      }

      if (setYRange)
      {
        DataActionItem DAI;
        DAI = actions.StartDataItemUpdate(DataAction.DataItemSetPrimaryYZoomRangeOfCompound, this);
        plotPref.YZoomRange = YZoomRange;
        actions.EndDataItemUpdate(DAI);
      }
    }

    internal void SetDisplayColor(ILineDefinition newLineDefinition, ActionItemCollection actions)
    {
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(DataAction.DataItemSetDisplayColor, this);
      // Existing LineDefinition instances are updated in place so that holders of the reference
      // see the new color. Otherwise a clone is stored, so the caller's object is not shared.
      LineDefinition lineDef = m_displayPreferences.LineDefinition  as LineDefinition;
      if (lineDef != null)
        lineDef.CopyFrom(newLineDefinition);
      else
        m_displayPreferences.LineDefinition = newLineDefinition.Clone();

      actions.EndDataItemUpdate(DAI);
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="oldToNewItemIds"></param>
    internal void RemapIdsAfterLoadingResults(System.Collections.Hashtable oldToNewItemIds)
    {
      // The map must contain this item's own id; otherwise the Hashtable returns null and the
      // unboxing cast throws NullReferenceException. Ids that point elsewhere are handled more
      // gently below.
      this.SetItemID((int)oldToNewItemIds[this.ItemID]);

      // A data source that is not part of the loaded results is reset to undetermined rather than
      // left pointing at a stale id.
      if (oldToNewItemIds.ContainsKey(this.DataSourceID))
        this.SetDataSourceID((int)oldToNewItemIds[this.DataSourceID]);
      else
        this.SetDataSourceID(ViewBase.UnDeterminedItemId);

      this.RemapParentIds(oldToNewItemIds);
      this.RemapLinkedItemIds(oldToNewItemIds);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="oldToNewItemIds"></param>
    private void RemapParentIds(System.Collections.Hashtable oldToNewItemIds)
    {
      // Each view's parent is mapped once (the view names include aliases of one view, so a walk
      // over the names would map an already mapped id again).
      foreach (DataView view in new List<DataView>(m_ParentID.Keys))
      {
        // A parent id missing from the map, for example UnDeterminedItemId or
        // ViewDeterminedParentId, is left unchanged.
        if ( oldToNewItemIds.ContainsKey(m_ParentID[view])) 
        {
          m_ParentID[view] = (int) oldToNewItemIds[m_ParentID[view]];
        }
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="oldToNewItemIds"></param>
    private void RemapLinkedItemIds(System.Collections.Hashtable oldToNewItemIds)
    {
      // A linked item that is not in the map loses its link. The sub-id is not remapped here.
      if (oldToNewItemIds.ContainsKey(m_sourceItemId))
        this.SetSourceItemId((int)oldToNewItemIds[m_sourceItemId], new ActionItemCollection(false));
      else
        this.SetSourceItemId(ViewBase.UnDeterminedItemId, new ActionItemCollection(false));
    }

    /// <summary>
    /// 
    /// </summary>
    internal bool PeaksHighlighted
    {
      get { return m_peaksHighlighted; }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="actions"></param>
    internal void SetPeaksHighlighted(bool value, ActionItemCollection actions)
    {
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(AppInternalDataAction.ChangedPeaksHighlightedFlag, this);
      m_peaksHighlighted = value;
      SetXmlAttribute(DataItemXMLAttrs.PEAKS_HIGHLIGHTED, m_peaksHighlighted);
      actions.EndDataItemUpdate(DAI);
      // The flag is still stored for other types; only a trace error is written.
      if (m_ItemType != ItemType.MS && m_ItemType != ItemType.Chromatogram)
      {
        String trcMsg = "PeaksHighlighting not suported for " + m_ItemType.ToString();
        System.Diagnostics.Trace.WriteLineIf(Ts.TraceError, trcMsg);
      }

    }

    /// <summary>
    /// Create xml node for save to xml document
    /// </summary>
    /// <param name="xmlDoc"></param>
    /// <param name="xmlDataItem"></param>
    internal void CreateXmlAttributes(XmlDocument xmlDoc, XmlNode xmlDataItem)
    {
      // Every cached key/value pair becomes one attribute on the node. SetXmlAttribute later looks
      // these attributes up by name with GetNamedItem, so a key missing from this cache has no
      // attribute to update and the lookup returns null.
      foreach (KeyValuePair<String, String> NameValue in this.m_xmlAttrKeyValue)
      {
        XmlAttribute attr = xmlDoc.CreateAttribute(NameValue.Key);
        attr.Value = NameValue.Value;
        xmlDataItem.Attributes.Append(attr);
      }
    }

    /// <summary>
    /// 
    /// </summary>
    private void CreateXmlAttributes()
    {
      // The dictionary is rebuilt from scratch, and every key is added with Add. Calling this
      // twice on the same instance is therefore safe, but a duplicate key within a single pass
      // throws ArgumentException.
      m_xmlAttrKeyValue = new Dictionary<String, String>();

      // This must run first, while the dictionary is still empty, so that the ContainsKey checks
      // inside it always add their attributes.
      CreateNewXmlAttributes();
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.ITEM_ID, false), Convert.ToString(this.ItemID));
      bool leafNode = true;//for now
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.LEAF_NODE, false), leafNode.ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.HIGHLIGHTED, false), this.Highlighted.ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.CHECKMARK_STATUS, false), this.CheckMarkState.ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.ITEM_GROUP, false), this.ItemGroup.ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.TemporaryItem, false), (this.ItemGroup == ItemGroup.Temporary).ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.ITEM_TYPE, false), this.ItemType.ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.EXHIBIT, false), this.Exhibit.ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.DATASOURCE_ID, false), this.DataSourceID.ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.SAVE_NEEDED_FLAG, false), this.SaveNeeded.ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.SOURCE_ITEM_ID, false), this.SourceItemId.ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.SOURCE_SUB_ID, false), this.SourceSubId.ToString());
      m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.FIND_COMPOUND_RESULT, false), this.FindCompoundResult.ToString());

      if (this.ItemType == ItemType.Chromatogram || this.ItemType == ItemType.MS)
      {
        m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.PEAKS_HIGHLIGHTED, false), this.PeaksHighlighted.ToString());

        bool displayDependent = false;
        // An IFXData is expected for Chromatogram and MS types.
        IFXData fxData = this.DataObj as IFXData;
        // This assumes an MS or Chromatogram item always holds an IFXData; otherwise fxData is
        // null and this line throws. An item with no limits (Count 0) is recorded as display
        // dependent.
        if (fxData.Limits.Count <= 0)
          displayDependent = true;
        m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.DISPLAY_DEPENDENT, false), displayDependent.ToString());
        m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.ORICALC, false), fxData.Manufactured.ToString());
        m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.ANCHORED, false), Anchored.ToString());

        if (this.ItemType == ItemType.Chromatogram)
        {
          IChromDescription chromDesc = fxData.Description as IChromDescription;
          
          m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.MS_CHROMTYPE, false), chromDesc.ChromType.IsMSChromType().ToString());
        }
        else if (this.ItemType == ItemType.MS)
        {
          IMassSpecDescription msSpectrumDescription = fxData.Description as IMassSpecDescription;
          if (msSpectrumDescription != null)
          {
            bool isProfile = false;
            if (msSpectrumDescription.MSDetails.MSStorageMode == MSStorageMode.Profile)
              isProfile = true;
            m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.IS_PROFILE, false), isProfile.ToString());

            bool isCompound = false;
            if (msSpectrumDescription.SpecType == SpecType.Compound )
                isCompound = true;
            m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.SPEC_ISCOMPOUND, false), isCompound.ToString());
            m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.TOFSpectrum, false), (this.InnerDataObject is ITofSpectrum).ToString());
          }
        }
      }

      // Items with no data object stop here. Only settings-editor and analysis items get the
      // PSET_USAGE, VALIDATION_STATUS or FILE_PATH attributes.
      if (this.DataObj == null)
        return;

			SettingsEditorItem settingsEditor = this.DataObj as SettingsEditorItem;
			if (settingsEditor != null)
			{
				string dependentSettings = "";
				foreach (string psetUsageKeyName in settingsEditor.PSetUseKeyNames)
        {
          string thisKeyString =
             DataItemQueryBuilder.UsageKeySeparator + psetUsageKeyName.Trim() + DataItemQueryBuilder.UsageKeySeparator;
        dependentSettings += thisKeyString;

        }

				m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.PSET_USAGE, false), dependentSettings);
        m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.VALIDATION_STATUS, false), this.ValidationStatus.ToString()); 
      }
      else
      {
        IAnalysis analysisObj = this.DataObj as IAnalysis;
        if (analysisObj != null)
        {
          // The path is lower-cased so that later comparisons of FILE_PATH values ignore case.
          m_xmlAttrKeyValue.Add(AppHelper.GetEnumString(DataItemXMLAttrs.FILE_PATH, false), analysisObj.FilePath.ToLower());
        }
      }
    }

    /// <summary>
    /// 
    /// </summary>
    internal void CreateNewXmlAttributes()
    {
      if (this.ItemType == ItemType.Chromatogram)
      {
        string attr = AppHelper.GetEnumString(DataItemXMLAttrs.SUPPORTS_SPECTRUM_EXTRACTION, false);
        // The key is already present when the cache came from deserialization. In that case the
        // saved value is kept and not recomputed.
        if (!m_xmlAttrKeyValue.ContainsKey(attr))//the app is running and an update is needed
        {
          IFXData fxData = this.DataObj as IFXData;
          IChromDescription desc = fxData.Description as IChromDescription;
          bool canExtractSpectra = desc.ChromType.IsMSChromType() || desc.IsUVChromatogram();
          m_xmlAttrKeyValue.Add(attr, canExtractSpectra.ToString());
        }
      }
			else if (this.ItemType == ItemType.MS)
			{
				string attr = AppHelper.GetEnumString(DataItemXMLAttrs.SPEC_TYPE, false);
				if (!m_xmlAttrKeyValue.ContainsKey(attr))//the app is running and an update is needed
				{
					IFXData fxData = this.DataObj as IFXData;
					ISpecDescription desc = fxData.Description as ISpecDescription;
					if (desc != null)
					{
						m_xmlAttrKeyValue.Add(attr, desc.SpecType.ToString());
					}

				}

			}

    }

    /// <summary>
    /// 
    /// </summary>
    internal ValidationStatus ValidationStatus
    {
      get { return this.DisplayPreferences.ValidationStatus; }
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="newStatus"></param>
    /// <param name="actions"></param>
    internal void SetValidationStatus(ValidationStatus newStatus, ActionItemCollection actions)
    {
      // An unchanged status records no action and leaves the XML untouched.
      if (newStatus == ValidationStatus)
        return;
      DataActionItem DAI;
      DAI = actions.StartDataItemUpdate(DataAction.DataItemSetValidationStatus, this);
      this.DisplayPreferences.ValidationStatus = newStatus;

      SetXmlAttribute(DataItemXMLAttrs.VALIDATION_STATUS, newStatus);

      actions.EndDataItemUpdate(DAI);
    }

    internal int ConvertToWeakReferenceIfPossible()
    {
      // Only QualFXData can drop strong references. Any other data object reports 0.
      QualFXData qualTIC = m_DataObj as QualFXData;
      if (qualTIC != null)
      {
        int count = (qualTIC as QualFXData).ConvertToWeakReferenceIfPossible();
        return count;
      }

      return 0;
    }
    /// <summary>
    /// 
    /// </summary>
    internal bool SupportsSpectrumExtraction
    {
      get
      {
        // This uses the enum's ToString and not GetEnumString. It throws KeyNotFoundException for
        // items that are not chromatograms, because only those get the attribute.
        return Convert.ToBoolean(m_xmlAttrKeyValue[DataItemXMLAttrs.SUPPORTS_SPECTRUM_EXTRACTION.ToString()]);
      }

    }
    internal string GetXMLAttributeValue(DataItemXMLAttrs attribute)
    {
      return m_xmlAttrKeyValue[AppHelper.GetEnumString(attribute, false)];
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="attribute"></param>
    /// <param name="value"></param>
    private void SetXmlAttribute(DataItemXMLAttrs attribute, object value)
    {
      foreach (KeyValuePair<DataView, XmlNode> viewNode  in m_XmlNode)
      {
        if (m_XmlNode[viewNode.Key] != null)
        {
          // This assumes the attribute already exists on every bound node. If the attribute name
          // was never added by CreateXmlAttributes, GetNamedItem returns null and this line
          // throws. The loop only reads entries of m_XmlNode through the indexer, so it does not
          // modify the dictionary while enumerating it.
          m_XmlNode[viewNode.Key].Attributes.GetNamedItem(AppHelper.GetEnumString(attribute, false)).Value = value.ToString();
        }
      }
      // The cache is updated even when no view has a node yet, so XML created later through
      // CreateXmlAttributes(xmlDoc, node) still carries the current value.
      m_xmlAttrKeyValue[AppHelper.GetEnumString(attribute, false)] = value.ToString();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    private Type GetDataObjType()
    {
      switch (m_ItemType)
      {
      case ItemType.Analysis:
        return typeof(Analysis);
      case ItemType.Chromatogram:
        return typeof(IChromatogram);
      case ItemType.Compound:
          return typeof(ICompound);
      case ItemType.SettingsEditor:
        return typeof(ISettingsEditorItem);
      case ItemType.MS:
          return typeof(QualFXData);
      default:
        return typeof(Object);
      }


    }


    #region ISerializable Members

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      System.Diagnostics.Trace.WriteLineIf(Ts.TraceWarning, "Serialize dataitem, with ItemID and ItemType and description = {0}", m_ItemID + " " + m_ItemType + "--" + this.Description );

      // The field names used as keys must stay the same as the names read in Deserialize.
      info.AddValue("m_version", m_version);  
      info.AddValue("m_ItemID", m_ItemID);
      info.AddValue("m_dataSourceId", m_dataSourceId);
      info.AddValue("m_ItemType", m_ItemType);
      info.AddValue("m_ItemGroup", m_ItemGroup);
      info.AddValue("m_Supress", m_Supress);
      // Display preferences and the data object are serialized in full, so they must be
      // serializable themselves.
      info.AddValue("m_displayPreferences", m_displayPreferences);

      QualFXData qualData =  m_DataObj as QualFXData;
      if (qualData != null)
        qualData.TraceState();

      info.AddValue("m_DataObj", m_DataObj);
      info.AddValue("m_activeDataView", m_activeDataView);
      info.AddValue("m_creator", m_creator);
      
      info.AddValue("m_viewSpecificParent", m_viewSpecificParent);
      info.AddValue("m_sourceItemId", m_sourceItemId);
      info.AddValue("m_sourceSubId", m_sourceSubId);
      info.AddValue("m_peaksHighlighted", m_peaksHighlighted);
      info.AddValue("m_userRequestedCheckMarkState", m_userRequestedCheckMarkState);
      info.AddValue("m_findCompoundResult", m_findCompoundResult);

      SerializationUtilities.SerializeDictionary<DataView, int>(info, "m_ParentID", m_ParentID);
      SerializationUtilities.SerializeDictionary<DataView, bool>(info, "m_visibleInView", m_visibleInView);
      SerializationUtilities.SerializeDictionary<String, String>(info, "m_xmlAttrKeyValue", m_xmlAttrKeyValue);
    }


    #endregion

    #region deserialization

    /// <summary>
    /// 
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected DataItem(SerializationInfo info, StreamingContext context)
    {
      Deserialize(info, context);
    }

    /// <summary>
    /// 
    /// </summary>
    internal DataItem()
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    internal void Deserialize(SerializationInfo info, StreamingContext context)
    {
      // The version is written as an int but read with GetDouble; the formatter converts it.
      // Version 0 stored the dictionaries directly, while version 2 (m_version) stores them
      // through SerializationUtilities. Any other version throws, so raising m_version without
      // adding a branch here makes older saved items unreadable.
      double version = info.GetDouble("m_version");
      if (version == 0)
      {//old version
        m_ParentID = info.GetValue("m_ParentID", typeof(Dictionary<DataView, int>)) as Dictionary<DataView, int>;
        m_visibleInView = info.GetValue("m_visibleInView", typeof(Dictionary<DataView, bool>)) as Dictionary<DataView, bool>;
        m_xmlAttrKeyValue = info.GetValue("m_xmlAttrKeyValue", typeof(Dictionary<String, String>)) as Dictionary<String, String>;
      }
      else if (version == m_version)
      {
        m_ParentID = SerializationUtilities.DeserializeDictionary<DataView, int>(info, "m_ParentID");
        m_visibleInView = SerializationUtilities.DeserializeDictionary<DataView, bool>(info, "m_visibleInView");
        m_xmlAttrKeyValue = SerializationUtilities.DeserializeDictionary<String, String>(info, "m_xmlAttrKeyValue");
      }
      else
      {
        throw new NotSupportedException("Not supported version of data item found in deserialization");
      }

      m_ItemID = info.GetInt32("m_ItemID");
      this.m_dataSourceId = info.GetInt32("m_dataSourceId");
      m_ItemType = (ItemType) info.GetValue("m_ItemType", this.ItemType.GetType());
      m_ItemGroup = (ItemGroup) info.GetValue("m_ItemGroup", this.ItemGroup.GetType());
      m_Supress = info.GetBoolean("m_Supress");
      m_displayPreferences = info.GetValue("m_displayPreferences", typeof(IDisplayPreferences)) as IDisplayPreferences;
      // The declared type comes from m_ItemType, so m_ItemType has to be restored before this
      // line.
      m_DataObj = info.GetValue("m_DataObj", GetDataObjType());

      m_activeDataView = (DataView) info.GetValue("m_activeDataView", typeof(DataView));
      m_creator = (DataItemCreator) info.GetValue("m_creator", typeof(DataItemCreator));

      m_viewSpecificParent = info.GetBoolean("m_viewSpecificParent");
      m_sourceItemId = info.GetInt32("m_sourceItemId");
      m_sourceSubId = info.GetInt32("m_sourceSubId");
      m_peaksHighlighted = info.GetBoolean("m_peaksHighlighted");
      m_userRequestedCheckMarkState = info.GetBoolean("m_userRequestedCheckMarkState");
      m_findCompoundResult = info.GetBoolean("m_findCompoundResult");

      // The XML nodes and hierarchy positions are NonSerialized, so they start out empty after
      // deserialization. IsLeafNode, GetPosition and PositionInActiveView index them by view and
      // throw KeyNotFoundException until SetXmlNode and SetPosition fill them again.
      m_XmlNode = new Dictionary<DataView, XmlNode>();
      m_position = new Dictionary<DataView, HierarchyPosition>();

    }
    #endregion deserialization

    /// <summary>
    /// 
    /// </summary>
    public DataView ActiveDataView
    {
      get { return m_activeDataView; }
      set 
			{ 
				m_activeDataView = value;
				IDataViewDependent viewDependendDisplayPrefs = m_displayPreferences as IDataViewDependent;
				// This assumes the preferences implement IDataViewDependent; otherwise the cast
				// yields null and this line throws.
				viewDependendDisplayPrefs.ActiveDataView = m_activeDataView;
			}
    }
    
    #region iDataItemUtilities
    /// <summary>
    /// /
    /// </summary>
    public bool IsVisibleInActiveDataView
    {
      // This throws KeyNotFoundException if the active view has no visibility entry.
      get { return m_visibleInView[ActiveDataView]; }
     
    }
  
    /// <summary>
    /// this funcion returns the primary IBDAFileInformation i.e information of the data item on which the method is called
    /// and the sources of data items User passes usually the sources
    /// and clientof this method gets all the IBDAFileInformation necessary to display things like product ion extraction 
    /// and full spectral information
    /// 
    /// </summary>
    /// <param name="sources"></param>
    /// <returns></returns>
    public IBDAFileInformation CombinedFileInformation(IDataItem[] sources)
		{
			IBDAFileInformation fileInformation = null;
      List<IBDAFileInformation> fileInformationColl = new List<IBDAFileInformation>();
      IAnalysis analysis = null;
      IDataAccess dataAccess = null;
			// The file information of this item comes first, followed by that of each
			// analysis-group source in order. The result is null when none of the items is an
			// analysis.
			if (this.ItemGroup == ItemGroup.IAnalysis)
			{
				analysis = this.DataObj as IAnalysis;
				dataAccess = analysis.DataAccess;
        fileInformationColl.Add(dataAccess.FileInformation);
			}
      for (int i = 0; i < sources.Length; i++)
      {
        // Only analysis-group sources contribute; this assumes their DataObj is an IAnalysis.
        if (sources[i].ItemGroup != ItemGroup.IAnalysis)
          continue;
        analysis = sources[i].DataObj as IAnalysis;
        dataAccess = analysis.DataAccess;
        fileInformationColl.Add(dataAccess.FileInformation);

      }

      if (fileInformationColl.Count > 0)
      {
        IBDAFileInformation[] bdaFileInfoColl = new IBDAFileInformation[fileInformationColl.Count];
        fileInformationColl.CopyTo(bdaFileInfoColl);
        fileInformation = BDAFileInformation.CombineFileInformation(bdaFileInfoColl);
      }
      return fileInformation;
    }
    



    #endregion
  }
}
