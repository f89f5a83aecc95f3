/*
 * Keeps the plot control's list of data items in display order and maps it onto the control's grid
 * of panes. There are three layouts: one overlay pane, a list with one pane per item, or one pane
 * per display group. AddItem, UpdateItem and DeleteItem change m_dataItems, then optionally call
 * UpdatePanes. UpdatePanes sorts the items, rebuilds the exhibited subset in m_visibleDataItems,
 * and reconciles the panes for the current mode. It then creates any missing panes and applies the
 * X and Y zoom ranges. The pane plot data objects hold indices into m_visibleDataItems, so every
 * rebuild of that list must be followed by the index refresh done in the Update*Panes methods.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.GUI.Data;
using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.DataAnalysis.Plot;
using Agilent.MassSpectrometry.MSData;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Owns the item list behind one UIUpdateDisplayPlotControlBase and rebuilds its panes each time
  /// items or preferences change.
  /// </summary>
  internal class DAPlotDataItems : IDisposable
  {
    #region Constructor/Destructor Methods

    public DAPlotDataItems( UIUpdateDisplayPlotControlBase control )
    {
      m_control = control;
      m_dataItems = new System.Collections.Generic.List<DAPlotDataItem>();
      m_visibleDataItems = new System.Collections.Generic.List<DAPlotDataItem>();
    }

    /// <summary>
    /// The finalizer passes false, so only an explicit Dispose clears the item list.
    /// </summary>
    ~DAPlotDataItems()
    {
      Dispose( false );
    }

    #endregion

    #region IDisposable Methods/Properties

    public void Dispose()
    {
      Dispose( true );
      System.GC.SuppressFinalize( this );
    }

    /// <summary>
    /// After a disposing call m_dataItems is null, so members that read it must not be used
    /// afterwards.
    /// </summary>
    private void Dispose( bool disposing )
    {
      if ( disposing )
      {
        if ( m_dataItems != null )
        {
          m_dataItems.Clear();
          m_dataItems = null;
        }
      }
    }

    #endregion

    #region Methods

    internal UIUpdateDisplayPlotControlBase Control
    {
      get { return m_control; }
    }

    #region method DataItems

    internal int ItemCount
    {
      get
      {
        return m_dataItems.Count;
      }
    }

    internal DAPlotDataItem GetItem( int index )
    {
      return m_dataItems[index];
    }

    internal int VisibleItemCount
    {
      get
      {
        return m_visibleDataItems.Count;
      }
    }

    internal DAPlotDataItem GetVisibleItem( int index )
    {
      return m_visibleDataItems[index];
    }
        #endregion

        /// <summary>
        /// Counts the items that are both exhibited and anchored, scanning the full item list in
        /// its current order.
        /// </summary>
        internal int GetAnchoredRowCount()
        {
            int numRow = 0;
            int itemCount = this.m_dataItems.Count;
            for ( int iDataItem = 0; iDataItem < itemCount; iDataItem++ )
            {
                var item = this.m_dataItems[iDataItem];
                IPlotPreferences plotPreferences = item.IPlotPreferences;
                if ( plotPreferences.Exhibit && plotPreferences.Anchored )
                {
                    numRow++;
                }
            }
            return numRow;
        }

    /// <summary>
    /// Binary search over m_dataItems[start..end] for the first existing item that the new item
    /// should precede. It returns -1 when no such item exists; the caller then appends, and an
    /// empty list (end = -1) also gives -1. Example with A,B,C,D where the new item belongs between
    /// B and C: the midpoint 1 (B) reports NewItemFollows, so the search goes to 1..3. The midpoint
    /// 2 (C) reports NewItemPrecedes, so it goes to 1..2. There B follows and C precedes, so the
    /// result is 2.
    /// </summary>
    private int GetInsertPosition( IDataItem dataItem, int start, int end )
    {
      if ( start > end )
      {
        return -1;
      }
      else if ( ( end - start ) == 0 || ( end - start ) == 1 )
      {
        // With one or two candidates left, start is tested before end so the earliest qualifying
        // slot wins.
        if ( m_dataItems[start].IDataItem.Order( dataItem ) == ItemOrder.NewItemPrecedes )
        {
          return start;
        }
        else if ( m_dataItems[end].IDataItem.Order( dataItem ) == ItemOrder.NewItemPrecedes )
        {
          return end;
        }
        else
        {
          return -1;
        }
      }

      // divide the range of indices by 2
      int newStart = ( start + end ) / 2;

      if ( ItemOrder.NewItemFollows == m_dataItems[newStart].IDataItem.Order( dataItem ) )
      {
        return GetInsertPosition( dataItem, newStart, end );
      }

      return GetInsertPosition( dataItem, start, newStart );
    }

    /// <summary>
    /// A null item is ignored. Under custom sort, new items keep arrival order; otherwise they are
    /// inserted at their ordered position.
    /// </summary>
    internal void AddItem( IDataItem dataItem, bool updatePanes )
    {
      if ( null == dataItem )
      {
        return;
      }

      if ( m_control.PlotItemSort == PlotItemSortType.CustomSort )
      {
        m_dataItems.Add( new DAPlotDataItem( m_control, dataItem ) );
      }
      else
      {
        int insert = GetInsertPosition( dataItem, 0, m_dataItems.Count - 1 );

        if ( 0 > insert )
        {
          m_dataItems.Add( new DAPlotDataItem( m_control, dataItem ) );
        }
        else
        {
          m_dataItems.Insert( insert, new DAPlotDataItem( m_control, dataItem ) );
        }
      }

      // Remembered so the next overlay rebuild can bring this item to the top; PrivateUpdatePanes
      // clears it once the panes are rebuilt.
      m_lastAddedItemId = dataItem.ItemID;
      if ( updatePanes )
      {
        UpdatePanes();
      }
    }

    /// <summary>
    /// Comparison used by List.Sort. When panes are anchored, anchored items (0) sort ahead of
    /// unanchored ones (1), so an anchored item against an unanchored one gives -1. Only ties fall
    /// through to the items' own Order, where NewItemPrecedes means item2 goes first, so item1
    /// sorts later (+1).
    /// </summary>
    private int CompareItems( DAPlotDataItem item1, DAPlotDataItem item2 )
    {
      int value = 0;

      if ( m_control.AnchorPanes )
      {
        int item1Num = item1.IPlotPreferences.Anchored ? 0 : 1;
        int item2Num = item2.IPlotPreferences.Anchored ? 0 : 1;

        value = item1Num - item2Num;
      }

      if ( 0 == value )
      {
        switch ( item1.IDataItem.Order( item2.IDataItem ) )
        {
          case ItemOrder.NewItemPrecedes:
            value = 1;
            break;
          case ItemOrder.NewItemFollows:
            value = -1;
            break;
          case ItemOrder.None:
            value = 0;
            break;
          default:
            break;
        }
      }

      return value;
    }

    /// <summary>
    /// Ordering is recomputed from the items themselves by the sort in PrivateUpdatePanes, which is
    /// skipped under custom sort.
    /// </summary>
    internal void Reorder( IDataItem[] dataItems )
    {
      UpdatePanes();
    }

    /// <summary>
    /// Walks the panes and calls EnsureVisible on the first one whose plot data has a series for
    /// the item; the found flag stops both loops after that.
    /// </summary>
    internal void ScrollTo( int itemId )
    {
      bool found = false;
      foreach ( Pane pd in m_control.Panes )
      {
        if ( found )
        {
          break;
        }

        if ( null != pd )
        {
          DataItemPlotDataBase plotData = pd.PlotData as DataItemPlotDataBase;

          if ( null != plotData )
          {
            for ( int series = 0; series < plotData.GetSeriesCount(); series++ )
            {
              if ( found )
              {
                break;
              }

              DAPlotDataItem dataItem = plotData.GetDataItem( series );
              if ( null != dataItem && dataItem.ItemID == itemId )
              {
                pd.EnsureVisible();
                found = true;
              }
            }
          }
        }
      }
    }

    internal DAPlotDataItem FindItem( int itemId )
    {
      for ( int i = 0; i < m_dataItems.Count; i++ )
      {
        if ( m_dataItems[i].ItemID == itemId )
        {
          return m_dataItems[i];
        }
      }

      return null;
    }

    /// <summary>
    /// Returns the first pane whose plot data reports containing the item ID, or null when none
    /// does or a slot is empty.
    /// </summary>
    internal Pane FindPane( int itemId )
    {
foreach ( Pane pd in m_control.Panes )
{
	if ( null != pd )
	{
		DataItemPlotDataBase plotData = pd.PlotData as DataItemPlotDataBase;

		if ( null != plotData )
		{
			if ( plotData.Contains( itemId ) )
			{
				return pd;
			}
		}
	}
}

return null;
    }

    /// <summary>
    /// Replaces the stored data item for the matching ID. The Updated flag is only ever set here,
    /// never cleared. DataObjectChanged is set for DataObjectUpdated and reset for any other
    /// action. Both flags are read and then reset by the Y zoom pass inside UpdatePanes, where they
    /// decide whether a pane autoscales or keeps its zoom.
    /// </summary>
    internal void UpdateItem( DataAction dataAction, IDataItem dataItem, bool itemUpdated, bool updatePanes )
    {
      if ( null != dataItem )
      {
        int itemId = dataItem.ItemID;

        foreach ( DAPlotDataItem daPlotDataItem in m_dataItems )
        {
          if ( daPlotDataItem.ItemID == itemId )
          {
            daPlotDataItem.IDataItem = dataItem;
            if ( itemUpdated )
            {
              daPlotDataItem.Updated = true;
            }

            daPlotDataItem.DataObjectChanged = ( DataAction.DataObjectUpdated == dataAction ) ? true : false;
            break;
          }
        }
      }

      if ( updatePanes )
      {
        UpdatePanes();

        // In list mode a highlighted item's own pane is scrolled into view after the rebuild, so
        // the index lookup sees the new layout.
        if ( null != dataItem && dataItem.DisplayPreferences.Highlighted && PaneMode.List == m_control.PaneMode )
        {
          int itemId = dataItem.ItemID;

          foreach ( Pane pd in m_control.Panes)
          {
            if ( null != pd )
            {
              ListPlotData plotData = pd.PlotData as ListPlotData;
              if ( null != plotData && plotData.ItemID == itemId )
              {
                pd.EnsureVisible();
                break;
              }
            }
          }
        }

        m_control.Invalidate();
      }
    }

    internal void ChangeHighlight( IDataItem dataItem, bool updatePanes )
    {
      UpdateItem( DataAction.Highlighted, dataItem, false, updatePanes );
    }

    /// <summary>
    /// Removes only the first entry with the matching ID. The break right after Remove keeps the
    /// enumeration from continuing over the modified list.
    /// </summary>
    internal void DeleteItem( IDataItem dataItem, bool updatePanes )
    {
      foreach ( DAPlotDataItem item in m_dataItems )
      {
        if ( item.ItemID == dataItem.ItemID )
        {
          m_dataItems.Remove( item );
          break;
        }
      }

      if ( updatePanes )
      {
        UpdatePanes();
      }
    }

    /// <summary>
    /// Resetting m_initialized makes the next update restore saved zoom ranges from preferences
    /// again, as on first load.
    /// </summary>
    internal void Clear()
    {
      m_initialized = false;
      m_dataItems.Clear();
      m_visibleDataItems.Clear();

      //clear the child panes
      m_control.Panes.SetDimension( 0, 0 );
    }

    /// <summary>
    /// For each overlay pane, recomputes which visible series is on top and refreshes the pane
    /// title from it.
    /// </summary>
    internal void UpdateTopPlots()
    {
foreach ( Pane p in m_control.Panes )
{
	if ( null != p )
	{
		OverlayPlotData plotData = p.PlotData as OverlayPlotData;
		if ( plotData != null )
		{
			plotData.ClearLastVisibleSeries();
			plotData.UpdateLastVisibleSeries();
			m_control.SetPaneTitle( plotData.TopData, p );
			p.Invalidate();
		}
	}
}
    }

    /// <summary>
    /// Rebuilds inside BeginInit/EndInit; the finally block ensures EndInit runs even if the
    /// rebuild throws, and the repaint follows afterwards.
    /// </summary>
    internal void UpdatePanes()
    {
      m_control.BeginInit();
      try
      {
        PrivateUpdatePanes();
      }
      finally
      {
        m_control.EndInit();
      }

      m_control.Invalidate();
    }

    //********************************************************************************
    /// <summary>
    /// One or more items has just been highlighted.
    /// Now scroll to the highlighted item that is first or
    /// last in ID.
    /// </summary>
    /// <param name="ids">
    /// List of IDs of highlighted items.
    /// </param>
    //********************************************************************************
    internal void ScrollToHighlightedPane( IEnumerable<int> ids )
    {
      // Maps item ID to its position in the visible list. Only the first occurrence of a duplicate
      // ID is kept, so Add never throws.
      Dictionary<int, int> itemIndexMap = new Dictionary<int, int>();

      for (int iItem = 0; iItem < m_visibleDataItems.Count; ++iItem)
      {
        if ( !itemIndexMap.ContainsKey( m_visibleDataItems[iItem].ItemID ) )
        {
          itemIndexMap.Add( m_visibleDataItems[iItem].ItemID, iItem );
        }
      }

      int minVisibleRow = -1;
      int maxVisibleRow = -1;
      foreach ( int id in ids )
      {
        if ( itemIndexMap.ContainsKey( id ) )
        {
          int newRow = itemIndexMap[id];
          if ( minVisibleRow < 0 || minVisibleRow > newRow )
          {
            minVisibleRow = newRow;
          }
          if ( maxVisibleRow < 0 || maxVisibleRow < newRow )
          {
            maxVisibleRow = newRow;
          }
        }
      }
      // The largest row is made visible first and the smallest last, so the final scroll targets
      // the earliest highlighted row.
      if ( 0 <= maxVisibleRow )
      {
        m_control.EnsureRowVisible( maxVisibleRow );
      }
     if ( 0 <= minVisibleRow )
      {
        m_control.EnsureRowVisible( minVisibleRow );
      }      
    }

    /// <summary>
    /// The order of steps matters. The mode-specific Update*Panes methods dispose and null panes
    /// that no longer match, EnsureInitializePanes then fills those empty slots, and the Y zoom
    /// pass needs the final panes to exist. m_initialized turns true only after a pass with at
    /// least one item, so an empty control still restores saved zoom later.
    /// </summary>
    private void PrivateUpdatePanes()
    {
      if ( m_control.PlotItemSort != PlotItemSortType.CustomSort )
      {
        m_dataItems.Sort( CompareItems );
      }

      m_visibleDataItems.Clear();
      for ( int i = 0; i < m_dataItems.Count; i++ )
      {
        IPlotPreferences pref = m_dataItems[i].IPlotPreferences;
        // Only exhibited items become visible; pane and plot data indices refer to positions in
        // this rebuilt list.
        if ( pref.Exhibit )
        {
          m_visibleDataItems.Add( m_dataItems[i] );
        }
      }

      if ( PaneMode.Overlay == m_control.PaneMode )
      {
        UpdateOverlayPanes();
      }
      else if ( PaneMode.List == m_control.PaneMode )
      {
        UpdateListPanes();
      }
      else if ( PaneMode.GroupBy == m_control.PaneMode )
      {
        UpdateGroupPanes();
      }

      m_control.CheckMaxNumRowsPerPage();

      m_control.SetAxisTitles();
      UpdateItemXZoomRange();
      EnsureInitializePanes();
      UpdateItemYZoomRange();
      m_lastAddedItemId = null;

      if ( 0 < m_dataItems.Count )
      {
        m_initialized = true;
      }
    }

    /// <summary>
    /// Overlay mode uses no anchors and a single pane. When the pane has no OverlayPlotData yet,
    /// its title is blanked here and EnsureInitializeOverlayPanes attaches the plot data later in
    /// the same pass.
    /// </summary>
    private void UpdateOverlayPanes()
    {
      m_control.AnchorRows = (short)0;
      m_control.AnchorColumns = (short)0;

      //make sure there is only one overlay pane.
      m_control.Panes.SetDimension( 1, 1, true, true );
      Pane pane = m_control.Panes[0,0];

      OverlayPlotData plotData = null;
      if ( pane.PlotData is OverlayPlotData )
      {
        plotData = (OverlayPlotData)pane.PlotData;
      }

      m_control.InitPane( pane );
      if ( plotData != null )
      {
        plotData.UpdateLastVisibleSeries();

        
        // The pane shows as selected when any item in the overlay is highlighted.
        pane.Selected = plotData.HasHighlightedItem();



        m_control.SetPaneTitle( plotData.TopData, pane );
        if ( null != m_lastAddedItemId )
        {
          // Raises the series added since the last rebuild, if there was one.
          plotData.SetTopSeries( m_lastAddedItemId.Value );
        }
      }
      else
      {
        pane.Title.Text = string.Empty;
      }
    }

    /// <summary>
    /// The grid is resized only when the column count or the required row count differs from the
    /// current layout.
    /// </summary>
    private void UpdateListPanes()
    {
      // Use previous number of columns
      // If adding anchored row then add one less pane each column is wide
      // If number of visible items does not fill all rows, reduce them
      if ( m_control.NumColumnsPerPage != m_control.Panes.ColumnCount
        || ( m_visibleDataItems.Count + m_control.NumColumnsPerPage - 1 ) / m_control.NumColumnsPerPage !=  m_control.Panes.RowCount )
      {
        // Rounded up: 6 visible items in 3 columns give 2 rows, 7 give 3.
        m_control.Panes.SetDimension( ( m_visibleDataItems.Count + m_control.NumColumnsPerPage - 1 ) / m_control.NumColumnsPerPage, m_control.NumColumnsPerPage, true, false );
      }

      // Walks slots in row-major order. A pane is kept only if its ListPlotData still shows the
      // visible item at that slot; its index is then refreshed. Any other pane is disposed and its
      // slot nulled so EnsureInitializeListPanes recreates it. Once items run out, each remaining
      // row breaks at its first column.
      int itemIndex = -1;
      for ( int rowIndex = 0; rowIndex < m_control.Panes.RowCount; rowIndex++ )
      {
        for ( int columnIndex = 0; columnIndex < m_control.NumColumnsPerPage; columnIndex++ )
        {
          itemIndex++;

          // Move to the next row if we're at the end of the items
          if ( itemIndex >= m_visibleDataItems.Count )
          {
            break;
          }

          //adjust pane display
          Pane tmpPane = m_control.Panes[rowIndex, columnIndex];
          if ( null != tmpPane )
          {
            DAPlotDataItem item = m_visibleDataItems[itemIndex];
            ListPlotData listData = tmpPane.PlotData as ListPlotData;

            // check for valid lost plot data 
            if ( listData != null && listData.ItemID == item.ItemID )
            {
              tmpPane.Selected = item.IPlotPreferences.Highlighted;
              listData.SetIndex( ( rowIndex * m_control.NumColumnsPerPage ) + columnIndex );
            }
            else
            {
              tmpPane.Dispose();
              m_control.Panes[rowIndex, columnIndex] = null;
            }          
          }
        }// end of for columnIndex, panes column
      }// end of for rowIndex, panes row
    }

    /// <summary>
    /// Groups visible-list positions by DisplayGroup. Each list is in ascending order because the
    /// scan goes in order, and no list is ever empty.
    /// </summary>
    private Dictionary<int, List<int>> GetGroupItems()
    {
      Dictionary<int, List<int>> groups = new Dictionary<int, List<int>>();

      for ( int i = 0; i < m_visibleDataItems.Count; i++ )
      {
        DAPlotDataItem item = m_visibleDataItems[i];
        int groupId = item.IPlotPreferences.DisplayGroup;
        if ( !groups.ContainsKey( groupId ) )
        {
          groups.Add( groupId, new List<int>() );
        }

        groups[groupId].Add( i );
      }

      return groups;
    }

    /// <summary>
    /// Orders groups by their first member's position (an empty list counts as -1). Example: groups
    /// 5,2,5,7 give lists [0,2], [1] and [3], in that order.
    /// </summary>
    private int Compare( List<int> l1, List<int> l2 )
    {
      int id1 = 0 < l1.Count ? l1[0] : -1;
      int id2 = 0 < l2.Count ? l2[0] : -1;

      return id1 - id2;
    }

    private void Sort( List<List<int>> list )
    {
      list.Sort( new Comparison<List<int>>( Compare ) );
    }

    private List<List<int>> GetGroupItemList()
    {
      Dictionary<int, List<int>> groups = GetGroupItems();
      List<List<int>> list = new List<List<int>>( groups.Values );

      Sort( list );

      return list;
    }

    /// <summary>
    /// Group mode uses one column and one row per group, in the order GetGroupItemList returns. A
    /// pane whose plot data is not GroupPlotData is disposed and nulled for recreation. A matching
    /// pane gets the group's current indices and is selected if any member is highlighted.
    /// </summary>
    private void UpdateGroupPanes()
    {
      List<List<int>> groupsList = GetGroupItemList();

      if ( 1 != m_control.Panes.ColumnCount || groupsList.Count != m_control.Panes.RowCount )
      {
        m_control.Panes.SetDimension( groupsList.Count, 1, true, false );
      }

      for ( int i = 0; i < groupsList.Count; i++ )
      {
        Pane pd = m_control.Panes[i, 0];
        if ( null != pd )
        {
          GroupPlotData plotData = pd.PlotData as GroupPlotData;
          if ( null != plotData )
          {
            bool highlight = false;

            for ( int j = 0; j < groupsList[i].Count; j++ )
            {
              DAPlotDataItem item = m_visibleDataItems[groupsList[i][j]];
              if ( item.IPlotPreferences.Highlighted )
              {
                highlight = true;
                break;
              }
            }

            pd.Selected = highlight;
            plotData.SetIndices( groupsList[i] );
          }
          else
          {
            pd.Dispose();
            m_control.Panes[i, 0] = null;
          }
        }
      }

      return;
    }
    
	/// <summary>
	/// On the first pass after load or Clear, each item's saved X and Y zoom ranges are restored
	/// from its preferences before the ranges are combined.
	/// </summary>
	private void UpdateItemXZoomRange()
    {
      double minX = double.MaxValue; 
      double maxX = double.MinValue;
      bool zoomed = m_control.IsXZoomed;

      for ( int i = 0; i < m_visibleDataItems.Count; i++ )
      {
        DAPlotDataItem item = m_visibleDataItems[i];

        if ( !m_initialized )
        {
          IPlotPreferences pref = item.IPlotPreferences;
          IRange xZoomRange = pref.XZoomRange;
          if ( null != xZoomRange && !xZoomRange.IsEmpty() )
          {
            item.SetXZoomRange( xZoomRange.Start, xZoomRange.End, true );
            item.XZoomed = true;
          }

          IRange yZoomRange = pref.YZoomRange;
          if ( null != yZoomRange && !yZoomRange.IsEmpty() )
          {
            item.SetYZoomRange( yZoomRange.Start, yZoomRange.End, true );
            item.YZoomed = true;
          }
        }

        // Zoomed items add their zoom range; other items add the control's autoscale range for
        // their data limits. The shared X range is their union.
        if ( item.XZoomed )
        {
          zoomed = true;
          if ( minX > item.ZoomRangeMinX )
          {
            minX = item.ZoomRangeMinX;
          }
          if ( maxX < item.ZoomRangeMaxX )
          {
            maxX = item.ZoomRangeMaxX;
          }
        }
        else
        {
          IFXLimits limits = item.IFXLimits;
          PlotRange range = m_control.GetAutoScaleRangeX( limits.XMin, limits.XMax );

          if ( minX > range.Min )
          {
            minX = range.Min;
          }
          if ( maxX < range.Max )
          {
            maxX = range.Max;
          }
        }
      }

      // The linked X axis is set only on a first pass or when nothing is X-zoomed, so a user zoom
      // survives rebuilds. The minX < maxX check skips the write when there are no visible items,
      // because the start values MaxValue and MinValue stay in place.
      if ( !m_initialized || !zoomed )
      {
        if ( minX < maxX )
        {
          m_control.LinkedAxesX[0].MinValue = minX;
          m_control.LinkedAxesX[0].MaxValue = maxX;
        }
      }
    }

    /// <summary>
    /// Dispatches on pane mode to create plot data for empty slots. It runs after the Update*Panes
    /// step, which leaves those slots null.
    /// </summary>
    internal void EnsureInitializePanes()
    {
      if ( PaneMode.Overlay == m_control.PaneMode )
      {
        EnsureInitializeOverlayPanes();
      }
      else if ( PaneMode.List == m_control.PaneMode )
      {
        EnsureInitializeListPanes();
      }
      else if ( PaneMode.GroupBy == m_control.PaneMode )
      {
        EnsureInitializeGroupPanes();
      }
    }

    private void EnsureInitializeOverlayPanes()
    {
foreach ( Pane pd in m_control.Panes)
{
	if ( null != pd )
	{
		bool autoScale = false;
		OverlayPlotData plotData = pd.PlotData as OverlayPlotData;

		// Plot data is created only when there is something to show, and a newly created pane is
		// autoscaled in Y once.
		if ( plotData == null && 0 < m_visibleDataItems.Count )
		{
			plotData = new OverlayPlotData( this );
			pd.PlotData = plotData;
			pd.PeakData = plotData;
			pd.MarkerData = plotData;
			autoScale = true;
		}

		if ( plotData != null )
		{
			plotData.UpdateLastVisibleSeries();
      
			pd.Selected = plotData.HasHighlightedItem();
      
			m_control.SetPaneTitle( plotData.TopData, pd );
		}

		if ( autoScale )
		{
			pd.AxisY.AutoScale();
		}
	}
}
    }

    /// <summary>
    /// Only the rows on the current page are initialized. The first AnchorRows rows are fixed at
    /// the top, and the rest are offset by FirstVisibleRow. Example: AnchorRows 1, FirstVisibleRow
    /// 4 and NumRowsPerPage 3 visit rows 0, 5 and 6. The walk stops at the first row past the grid.
    /// </summary>
    private void EnsureInitializeListPanes()
    {
      int itemIndex = -1;

      for ( int index = 0; index < m_control.NumRowsPerPage; index++ )
      {
        int rowIndex;
        if ( index < m_control.AnchorRows )
        {
          rowIndex = index;
        }
        else
        {
          rowIndex = m_control.FirstVisibleRow + index;
        }

        if ( rowIndex >= m_control.Panes.RowCount )
        {
          return;
        }

        //compute the item index for the row
        itemIndex = rowIndex * m_control.Panes.ColumnCount;

        for ( int columnIndex = 0; columnIndex < m_control.Panes.ColumnCount; columnIndex++ )
        {
          if ( itemIndex >= m_visibleDataItems.Count )
          {
            break;
          }
          //get data item
          DAPlotDataItem item = m_visibleDataItems[itemIndex++];

          //adjust pane display
          int itemID = item.ItemID;
          // Items with a negative ID get no pane.
          if ( itemID >= 0 )
          {
            

            Pane pane = m_control.Panes[rowIndex, columnIndex];
            if ( pane == null )
            {
              pane =m_control.Panes.CreateNew();
              m_control.Panes[rowIndex, columnIndex] = pane;

              // The row index given to the constructor is replaced at once by the slot's position
              // in the visible list.
              ListPlotData plotData = new ListPlotData( this, itemID, rowIndex );

              plotData.SetIndex( ( rowIndex * m_control.NumColumnsPerPage ) + columnIndex );
              pane.PlotData = plotData;
              pane.PeakData = plotData;
              pane.MarkerData = plotData;

              pane.Selected = item.IPlotPreferences.Highlighted ? true : false;

              m_control.InitPane( pane );

              // With unlinked Y axes, each new pane autoscales on its own; linked axes are handled
              // together in UpdateYZoomRangeList.
              if ( !m_control.LinkAllAxesY )
              {
                //auto scale individual panes while initializing them
                pane.AxisY.AutoScale();
              }
            }

            // Titles are refreshed for every visited slot, whether the pane is new or reused.
            m_control.SetPaneTitle( item, pane );
          }
        } // end of for columnIndex, panes column
      }// end of for rowIndex, panes row
    }

    /// <summary>
    /// Same page-row walk as the list mode. Each row is one group, and the group's first member
    /// supplies the title and DisplayGroup.
    /// </summary>
    private void EnsureInitializeGroupPanes()
    {
      List<List<int>> groupsList = GetGroupItemList();

      for ( int index = 0; index < m_control.NumRowsPerPage; index++ )
      {
        int rowIndex;
        if ( index < m_control.AnchorRows )
        {
          rowIndex = index;
        }
        else
        {
          rowIndex = m_control.FirstVisibleRow + index;
        }

        if ( rowIndex >= m_control.Panes.RowCount )
        {
          return;
        }

        for ( int columnIndex = 0; columnIndex < m_control.NumColumnsPerPage; columnIndex++ )
        {

          Pane pd = m_control.Panes[rowIndex, columnIndex];
          DAPlotDataItem item = m_visibleDataItems[groupsList[rowIndex][0]];

          if ( null == pd )
          {
            pd = m_control.Panes.CreateNew();
            m_control.Panes[rowIndex, columnIndex] = pd;

            GroupPlotData plotData = new GroupPlotData( this, item.IPlotPreferences.DisplayGroup );
            bool highlight = false;

            for ( int j = 0; j < groupsList[rowIndex].Count; j++ )
            {
              DAPlotDataItem item1 = m_visibleDataItems[groupsList[rowIndex][j]];
              if ( item1.IPlotPreferences.Highlighted )
              {
                highlight = true;
                break;
              }
            }

            plotData.SetIndices( groupsList[rowIndex] );
            pd.PlotData = plotData;
            pd.PeakData = plotData;
            pd.MarkerData = plotData;

            pd.Selected = highlight;

            m_control.InitPane( pd );

            if ( !m_control.LinkAllAxesY )
            {
              //auto scale individual panes while initializing them
              pd.AxisY.AutoScale();
            }
          }

          m_control.SetPaneTitle( item, pd );
        }
      }
    }
    
	private void UpdateItemYZoomRange()
    {
      if ( PaneMode.Overlay == m_control.PaneMode )
      {
        UpdateYZoomRangeOverlay();
      }
      else
      {
        UpdateYZoomRangeList();
      }
    }

    /// <summary>
    /// For the overlay pane, the Y range is the union of the zoomed items' ranges after
    /// normalization, (v - YOffset) * ScaleFactor. Example: 100..500 with offset 100 and scale 0.5
    /// becomes 0..200. With no zoomed item, minY stays above maxY and the axis autoscales.
    /// </summary>
    private void UpdateYZoomRangeOverlay()
    {
foreach ( Pane pd in m_control.Panes )
{
	if ( null != pd )
	{
		double minY = double.MaxValue; 
		double maxY = double.MinValue;

		for ( int i = 0; i < m_visibleDataItems.Count; i++ )
		{
			DAPlotDataItem item = m_visibleDataItems[i];
			if ( item.YZoomed )
			{
				INormalizationInfo normInfo = item.INormalizationInfo;
				double itemMin = item.ZoomRangeMinY;
				if ( null != normInfo )
				{
					itemMin = ( itemMin - normInfo.YOffset )* normInfo.ScaleFactor;
				}
				if ( minY > itemMin )
				{
					minY = itemMin;
				}

				double itemMax = item.ZoomRangeMaxY;
				if ( null != normInfo )
				{
					itemMax = ( itemMax - normInfo.YOffset ) * normInfo.ScaleFactor;
				}
				if ( maxY < itemMax )
				{
					maxY = itemMax;
				}
			}

			// Every visible item's change flags are cleared here, zoomed or not, so they affect
			// one rebuild only.
			item.Updated = false;
			item.DataObjectChanged = false;
		}

		if ( minY < maxY )
		{
			pd.AxisY.MinValue = minY; 
			pd.AxisY.MaxValue = maxY;
		}
		else
		{
			pd.AxisY.AutoScale();
		}
	}
}
    }

    /// <summary>
    /// With linked Y axes, it gathers the union of normalized zoom ranges from zoomed items whose
    /// data object did not change. Otherwise each pane decides alone: changed data autoscales, a
    /// zoomed or updated item applies its normalized range, and an item not X-zoomed autoscales. In
    /// the remaining case the axis is left as is. Flags are cleared only for items whose pane
    /// exists.
    /// </summary>
    private void UpdateYZoomRangeList()
    {
      double? linkYMin = null; // use nullable types since 0 is a valid value
      double? linkYMax = null;

      int itemIndex = -1;

      for ( int rowIndex = 0; rowIndex < m_control.Panes.RowCount; rowIndex++ )
      {
        int newRowIndex;
        if ( rowIndex < m_control.AnchorRows )
        {
          newRowIndex = rowIndex;
        }
        else
        {
          newRowIndex = m_control.FirstVisibleRow + rowIndex;
        }

        if ( newRowIndex >= m_control.Panes.RowCount )
        {
          break;
        }

        for ( int columnIndex = 0; columnIndex < m_control.NumColumnsPerPage; columnIndex++ )
        {
          itemIndex++;
          if ( itemIndex >= m_visibleDataItems.Count )
          {
            break;
          }
          int newItemIndex = rowIndex * m_control.NumColumnsPerPage + columnIndex;
          if ( newItemIndex >= m_visibleDataItems.Count )
          {

            break;
          }
          //get data item
          DAPlotDataItem item = m_visibleDataItems[newItemIndex];

          //adjust pane display
          Pane pd = m_control.Panes[rowIndex, columnIndex];
          if ( null != pd )
          {
            if ( m_control.LinkAllAxesY )
            {
              if ( !item.DataObjectChanged && item.YZoomed )
              {
                double itemMin = item.ZoomRangeMinY;
                double itemMax = item.ZoomRangeMaxY;

                if ( itemMin < itemMax )
                {
                  INormalizationInfo normInfo = item.INormalizationInfo;
                  double scale = ( normInfo != null ) ? normInfo.ScaleFactor : 1.0;
                  double offset = ( normInfo != null ) ? normInfo.YOffset : 0.0;

                  itemMin = ( itemMin - offset ) * scale;
                  itemMax = ( itemMax - offset ) * scale;

                  // Checked again after normalization because a negative ScaleFactor reverses min
                  // and max.
                  if ( itemMin < itemMax )
                  {
                    if ( null == linkYMin )
                    {
                      linkYMin = itemMin;
                    }
                    else if ( linkYMin.Value > itemMin )
                    {
                      linkYMin = itemMin;
                    }

                    if ( null == linkYMax )
                    {
                      linkYMax = itemMax;
                    }
                    else if ( linkYMax.Value < itemMax )
                    {
                      linkYMax = itemMax;
                    }
                  }
                }
              }
            }
            else if ( item.DataObjectChanged )
            {
              //auto scale this plot
              pd.AxisY.AutoScale();
            }
            else if ( item.YZoomed || item.Updated )
            {
              double minY = item.ZoomRangeMinY;
              double maxY = item.ZoomRangeMaxY;

              if ( minY < maxY )
              {
                INormalizationInfo normInfo = item.INormalizationInfo;
                double scale = ( normInfo != null ) ? normInfo.ScaleFactor : 1.0;
                double offset = ( normInfo != null ) ? normInfo.YOffset : 0.0;

                minY = ( minY - offset ) * scale;
                maxY = ( maxY - offset ) * scale;

                if ( minY < maxY )
                {                // zoom adjust this plot
                  pd.AxisY.MinValue = minY;
                  pd.AxisY.MaxValue = maxY;
                }
              }
              else
              {
                //auto scale this plot
                pd.AxisY.AutoScale();
              }
            }
            else if ( !item.XZoomed )
            {
              //auto scale this plot
              pd.AxisY.AutoScale();
            }

            item.DataObjectChanged = false;
            item.Updated = false;
          }
        } // end of for columnIndex, panes column
      }// end of for rowIndex, panes row

      // Autoscales all Y axes on a first pass or when no zoomed range was found. A valid union
      // then overrides the first linked axis.
      if ( m_control.LinkAllAxesY )
      {
        if ( !m_initialized || null == linkYMax || null == linkYMin )
        {
          m_control.Autoscale( PlotAutoscaleMode.AutoscaleY );
        }

        if ( null != linkYMax && null != linkYMin && linkYMin.Value < linkYMax.Value )
        {
          if ( 0 < m_control.LinkedAxesY.Count && null != m_control.LinkedAxesY[0] )
          {
            m_control.LinkedAxesY[0].MinValue = linkYMin.Value;
            m_control.LinkedAxesY[0].MaxValue = linkYMax.Value;
          }
        }

        m_control.LinkAllAxesY = false; //ensure recalc
        m_control.LinkAllAxesY = true;
      }
    }

    /// <summary>
    /// Union of data limits over exhibited items with limits; false when there are none or the
    /// union has zero or negative width.
    /// </summary>
    private bool GetRangeX( out double minX, out double maxX )
    {
      bool valueFound = false;
      minX = double.MaxValue;
      maxX = double.MinValue;

      for ( int i = 0; i < m_dataItems.Count; i++ )
      {
        IPlotPreferences pref = m_dataItems[i].IPlotPreferences;
        if ( null != pref && pref.Exhibit )
        {
          IFXLimits limits = m_dataItems[i].IFXLimits;
          if ( null != limits )
          {
            valueFound = true;
            if ( minX > limits.XMin )
            {
              minX = limits.XMin;
            }
            if ( maxX < limits.XMax )
            {
              maxX = limits.XMax;
            }
          }
        }
      }

      if ( minX >= maxX )
      {
        return false;
      }

      return valueFound;
    }

    /// <summary>
    /// Same as GetRangeX, using the Y limits.
    /// </summary>
    private bool GetRangeY( out double minY, out double maxY )
    {
      bool valueFound = false;
      minY = double.MaxValue;
      maxY = double.MinValue;

      for ( int i = 0; i < m_dataItems.Count; i++ )
      {
        IPlotPreferences pref = m_dataItems[i].IPlotPreferences;
        if ( null != pref && pref.Exhibit )
        {
          IFXLimits limits = m_dataItems[i].IFXLimits;
          if ( null != limits )
          {
            valueFound = true;
            if ( minY > limits.YMin )
            {
              minY = limits.YMin;
            }
            if ( maxY < limits.YMax )
            {
              maxY = limits.YMax;
            }
          }
        }
      }

      if ( minY >= maxY )
      {
        return false;
      }

      return valueFound;
    }
    #endregion

    #region Variables

    private UIUpdateDisplayPlotControlBase m_control;
    /// <summary>
    /// Set after the first rebuild that has items; it gates restoring saved zoom and overwriting
    /// the shared axes.
    /// </summary>
    private bool m_initialized;
    private System.Collections.Generic.List<DAPlotDataItem> m_dataItems;
    /// <summary>
    /// Exhibited items in m_dataItems order; ListPlotData and GroupPlotData resolve their items
    /// through indices into this list.
    /// </summary>
    private System.Collections.Generic.List<DAPlotDataItem> m_visibleDataItems;
    private int? m_lastAddedItemId = null;
    #endregion
  }
} 
