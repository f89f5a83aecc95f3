/*
 * Plot data for a list-mode pane showing one item. The item ID is fixed at construction and lets
 * UpdateListPanes tell whether a pane still shows the right item. The position in the owner's
 * visible list is refreshed with SetIndex, and every lookup goes through that position.
 * GetSeriesCount reports 0 when the position is out of range, so callers that loop over series
 * skip the pane.
 */
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  internal class ListPlotData : DataItemPlotDataBase
  {
    #region Constructor/Destructor

    internal ListPlotData( DAPlotDataItems map, int itemId, int itemIndex )
      : base( map )
    {
      m_itemId = itemId;
      m_itemIndex = itemIndex;
    }
    #endregion

    internal int ItemID
    {
      get
      {
        return m_itemId;
      }
    }

    #region GetHighlightItem Method/Properties
    internal override DAPlotDataItem GetHighlightItem()
    {
      return DataItem;
    }
    /// <summary>
    /// Reads the visible list at the stored position without a bounds check, so callers should
    /// check GetSeriesCount first.
    /// </summary>
    internal DAPlotDataItem DataItem
    {
      get
      {
        return this.DataItemPaneMap.GetVisibleItem( m_itemIndex );
      }
    }
    #endregion

    internal void SetIndex( int index )
    {
      m_itemIndex = index;
    }

    #region IPlotData Methods/Properties

    /// <summary>
    /// There is at most one series, so the series argument does not affect the result.
    /// </summary>
    internal override DAPlotDataItem GetDataItem( int series )
    {
      return this.DataItemPaneMap.GetVisibleItem( m_itemIndex );
    }

    public override int GetSeriesCount()
    {
      if ( 0 > m_itemIndex || m_itemIndex >= DataItemPaneMap.VisibleItemCount )
      {
        return 0;
      }
      return 1;
    }

    #endregion

    #region Variables

    private int m_itemId;
    private int m_itemIndex;
    #endregion
  }
}
