/*
 * QualPlotDataItem wraps another IDataItem and exposes it through explicit implementations of
 * IDataItem and IQualPlotDataItem. Most IDataItem values are forwarded to the wrapped item, but
 * DataObj, DisplayPreferences and ItemID come from the wrapper's own fields, which only the
 * IQualPlotDataItem setters change. Each IDataItem getter on the wrapper throws
 * NullReferenceException while no contained item is assigned. QualPlotEmptyDataItem is the
 * contained item when the wrapper is built without one, holding fixed defaults and a new
 * MSChromatogram. QualPlotDataActionItem pairs a data item with a DataAction.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Diagnostics;
using System.Collections.Generic;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	
	/// <summary>
	/// QualPlotDataItem describes items saved and restored on a QualPlotControl
	/// It does this by implementing IDataItem.
	/// </summary>
	public class QualPlotDataItem :  IDataItem, IQualPlotDataItem
	{
       // TraceSwitch used when Tracing in a class or Method
	  protected static TraceSwitch ts = new TraceSwitch("QualPlotControl","Debugging");
	  /// <summary>
	  /// The wrapped item. Every IDataItem member below checks it before answering, even members
	  /// that return the wrapper's own fields.
	  /// </summary>
	  IDataItem m_DataItem;
	  /// <summary>
	  /// These three hold the wrapper's own values rather than forwarded ones, and stay 0 or null
	  /// until set through IQualPlotDataItem.
	  /// </summary>
	  int m_ItemId;
	  object m_DataObj;
	  IDisplayPreferences m_DisplayPreferences;

	  /// <summary>
   	  /// Constructor
	  /// </summary>
	  /// <param name="item">based on the data item</param>
	  public QualPlotDataItem(IDataItem item)
	  {
	    // Any exception is traced at the QualPlotControl switch's error level and rethrown
	    // unchanged; the same pattern appears in the other constructors.
	    try
	    {
		  m_DataItem = item;
		
	    }
	    catch (Exception exc)
	    {
		  Trace.WriteLineIf(ts.TraceError, Tm.Caught, exc.Message);
		  // Rethrow the exception.  We should let our caller know.
          throw;
	    }
	  }// Constructor
      /// <summary>
      /// Supplies a placeholder so the IDataItem getters do not throw on a wrapper built without an
      /// item.
      /// </summary>
      public QualPlotDataItem()
      {
          try
          {
              m_DataItem = new QualPlotEmptyDataItem();

          }
          catch (Exception exc)
          {
              Trace.WriteLineIf(ts.TraceError, Tm.Caught, exc.Message);
              // Rethrow the exception.  We should let our caller know.
              throw;
          }
      }// Constructor
#region IDataItem Members

	  /// <summary>
	  /// Returns the wrapper's own object, not the contained item's DataObj, although the null
	  /// check still applies.
	  /// </summary>
	  object IDataItem.DataObj {
         get {
			if (object.ReferenceEquals(m_DataItem,null))
			   throw new NullReferenceException("DataItem not assigned.");
			return m_DataObj;
		  }
	  }

	  /// <summary>
	  /// Forwarded to the contained item, as are DisplayPreferencesOverrides, InnerDataObject,
	  /// ItemGroup, ItemType and ParentID.
	  /// </summary>
	  int IDataItem.DataSourceID 
	  {
         get 
		 {
			if (object.ReferenceEquals(m_DataItem,null))
			   throw new NullReferenceException("DataItem not assigned.");
			return m_DataItem.DataSourceID;
		 }
	  }

	  IDisplayPreferences IDataItem.DisplayPreferences 
	  {
         get 
		  {
			if (object.ReferenceEquals(m_DataItem,null))
			   throw new NullReferenceException("DataItem not assigned.");
			return m_DisplayPreferences;
		 }
	  }

	  System.Collections.Generic.Dictionary<string, IDisplayPreferences> IDataItem.DisplayPreferencesOverrides 
	  {
         get 
		  {
			if (object.ReferenceEquals(m_DataItem,null))
			   throw new NullReferenceException("DataItem not assigned.");
			return m_DataItem.DisplayPreferencesOverrides;
		  }
	  }
      
      object IDataItem.InnerDataObject {
			get {
			     if (object.ReferenceEquals(m_DataItem,null))
				    throw new NullReferenceException("DataItem not assigned.");
				return m_DataItem.InnerDataObject;
			}
	  }

      ItemGroup IDataItem.ItemGroup 
      {
		   get 
		   {
			  if (ReferenceEquals(m_DataItem,null))
				 throw new NullReferenceException("DataItem not assigned.");
			  return m_DataItem.ItemGroup;
		   }
	  }

      /// <summary>
      /// Returns the same field as IQualPlotDataItem.ItemId, so the value set there is what Order
      /// compares.
      /// </summary>
      int IDataItem.ItemID {
			get {
			     if (ReferenceEquals(m_DataItem,null))
				    throw new NullReferenceException("DataItem not assigned.");
				return m_ItemId;
			}
	  }

      ItemType IDataItem.ItemType {
			get {
			     if (object.ReferenceEquals(m_DataItem,null))
				    throw new NullReferenceException("DataItem not assigned.");
				return m_DataItem.ItemType;
			}
	  }

	  /// <summary>
	  /// order a set of data items against each other based on their item ids.
	  /// </summary>
	  /// <param name="op2">IDataItem compared against this</param>
	  /// <returns>ItemOrder</returns>
      ItemOrder IDataItem.Order(IDataItem op2)
	  {
          if (ReferenceEquals(m_DataItem, null))
			 throw new NullReferenceException("DataItem not assigned.");
		  // A null op2 also fails this cast and gets the same exception. Example: with this ItemId
		  // 3, an op2 ItemId of 5 gives Before, 3 gives Static and 1 gives After.
		  IQualPlotDataItem op2p = op2 as IQualPlotDataItem;
		  if (ReferenceEquals(op2p, null))
			 throw new NullReferenceException("Order() requested on a DataItem that is not an IQualPlotDataItem.");
		  if (m_ItemId < op2p.ItemId)
		     return ItemOrder.Before;
		  if (m_ItemId == op2p.ItemId)
		     return ItemOrder.Static;
		  else
		     return ItemOrder.After;
	   }

	  int IDataItem.ParentID 
	  {
	     get 
		 {
			if (object.ReferenceEquals(m_DataItem,null))
				throw new NullReferenceException("DataItem not assigned.");
			return m_DataItem.ParentID;
		 }
      } 
     
#endregion

      #region IQualPlotDataItem Members


      /// <summary>
      /// Setting this changes what IDataItem.DataObj returns; the contained item's own DataObj is
      /// left untouched.
      /// </summary>
      object IQualPlotDataItem.DataObj
      {
          get
          {
              return m_DataObj;
          }
          set
          {
              m_DataObj= value;
          }
      }


      IDisplayPreferences IQualPlotDataItem.DisplayPreferences
      {
          get
          {
              return m_DisplayPreferences;
          }
          set
          {
              m_DisplayPreferences = value;
          }
      }

      int IQualPlotDataItem.ItemId   
      {
          get
          {
              return m_ItemId;
          }
          set
          {
              m_ItemId = value;
          }
      }

      /// <summary>
      /// Replacing the contained item changes every forwarded value at once; setting null makes all
      /// IDataItem getters throw.
      /// </summary>
      IDataItem IQualPlotDataItem.ContainedDataItem
      {
          get
          {
              return m_DataItem;
          }
          set
          {
              m_DataItem = value;
          }
      }
      #endregion
 }
			



/// <summary>
/// QualPlotEmptyDataItem: A placeholder class that implements IDataItem
/// </summary>
public class QualPlotEmptyDataItem : IDataItem
{
	#region Private Storage
	/// <summary>
	/// Defaults reported until changed: ItemGroup Row and ItemType CompositeA, with ids and
	/// preferences left at 0 or null.
	/// </summary>
	ItemGroup       m_ItemGroup = ItemGroup.Row;
	ItemType		m_ItemType = ItemType.CompositeA;
	int m_ItemId;
    object m_DataObj;
    int m_DataSourceID;
    int m_ParentID;
    IDisplayPreferences m_DisplayPreferences;
    Dictionary<string, IDisplayPreferences> m_DisplayPreferencesOverrides;
    #endregion

    public QualPlotEmptyDataItem()
    {
        // Both DataObj and InnerDataObject read this one field, so they return the same
        // chromatogram instance.
        m_DataObj = new MSChromatogram();
    }

    #region IDataItem Members
	object IDataItem.DataObj {
		get {return m_DataObj;}
	}

    int IDataItem.DataSourceID
    {
        get {return m_DataSourceID;}
    }

    IDisplayPreferences IDataItem.DisplayPreferences
    {
        get
        {
            return m_DisplayPreferences;
        }
    }

    Dictionary<string, IDisplayPreferences> IDataItem.DisplayPreferencesOverrides
    {
        get
        {
            return m_DisplayPreferencesOverrides;
        }
    }

	object IDataItem.InnerDataObject {
		get {return m_DataObj;}
	}

	ItemGroup IDataItem.ItemGroup {
		get {return m_ItemGroup;}
	}

	int IDataItem.ItemID {
		get {return m_ItemId;}
	}

	ItemType IDataItem.ItemType {
		get {return m_ItemType;}
	}	
	
	ItemOrder IDataItem.Order(IDataItem op2)
	{
		// Unlike the wrapper, this accepts any IDataItem and compares against its ItemID, using
		// the same Before, Static or After outcome.
		if (ReferenceEquals(op2, null))
		   throw new NullReferenceException();
		if (m_ItemId < op2.ItemID)
		    return ItemOrder.Before;
		if (m_ItemId == op2.ItemID)
		    return ItemOrder.Static;
		else
		    return ItemOrder.After;
   }
	
    int IDataItem.ParentID
    {
        get { return m_ParentID; }
    }
	
	#endregion

    #region Private Methods

    /// <summary>
    /// These setters mirror the interface getters; DataObj and InnerDataObject both write
    /// m_DataObj.
    /// </summary>
    private object DataObj {set { m_DataObj = value; }}
    private int DataSourceID {set { m_DataSourceID = value; }}
    private IDisplayPreferences DisplayPreferences{set { m_DisplayPreferences = value; }}
    private Dictionary<string, IDisplayPreferences> DisplayPreferencesOverrides { set { m_DisplayPreferencesOverrides = value; } }
    private object InnerDataObject { set { m_DataObj = value; } }
    private ItemGroup ItemGroup {set { m_ItemGroup = value; }}
    private int ItemID { set { m_ItemId = value; } }
    private ItemType ItemType { set { m_ItemType = value; } }
    private int ParentID { set { m_ParentID = value; } }

    #endregion
}
	
/// <summary>
///  Implements IDataActionItem to convey an action on a data item.
/// </summary>
public class QualPlotDataActionItem : IDataActionItem
{
	// TraceSwitch used when Tracing in a class or Method
	protected static TraceSwitch ts = new TraceSwitch("QualPlotControl","Debugging");
	
	DataAction m_action;
	IDataItem m_DataItem;
	
	/// <summary>
	/// Stores both arguments as given, with no null check on the item.
	/// </summary>
	public QualPlotDataActionItem(IDataItem item, DataAction action)
	{
		try
		{
		  m_DataItem = item;
		  m_action = action;
		}
		catch (Exception exc)
		{
		  Trace.WriteLineIf(ts.TraceError, Tm.Caught, exc.Message);
		  // Rethrow the exception.  We should let our caller know.
          throw;
		}
	}
	
	
	/// <summary>
	/// Read-only; the action and item are fixed once the constructor returns.
	/// </summary>
	public DataAction Action 
	{ 
		get 
		    { return m_action; }
	}
			
	public IDataItem DataItem
	{
		get
		    { return m_DataItem; }
	}
}
	
	
}
