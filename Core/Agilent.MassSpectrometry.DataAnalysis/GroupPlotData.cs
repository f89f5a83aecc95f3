/*
 * Plot data for a group-mode pane: a set of positions in the owner's visible item list, one series
 * per position. UpdateGroupPanes replaces the positions through SetIndices after each rebuild.
 * GetDataItem resolves them at call time through the owner, and returns null for an out-of-range
 * series or a position past the visible list.
 */
using System;

using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  internal class GroupPlotData : DataItemPlotDataBase
  {
    #region Constructor/Destructor

    internal GroupPlotData( DAPlotDataItems map, int groupId )
      : base( map )
    {
      m_groupId = groupId;
      m_indices = new System.Collections.Generic.List<int>();
    }
    #endregion

    internal int GroupID
    {
      get
      {
        return m_groupId;
      }
    }

    /// <summary>
    /// Replaces all indices, so a pane reused after regrouping shows only the current members.
    /// </summary>
    internal void SetIndices( System.Collections.Generic.IEnumerable<int> indices )
    {
      m_indices.Clear();
      m_indices.AddRange( indices );
    }

    #region GetHighlightItem Method/Properties
    internal override DAPlotDataItem GetHighlightItem()
    {
      if ( 0 > m_indices.Count )
      {
        return null;
      }
      // The first member represents the group, and GetDataItem returns null when there are no
      // indices.
      return this.GetDataItem( 0 );
    }
    #endregion

    #region IPlotData Methods/Properties

    //******************************************
    /// <summary>
    /// Gets the number of series within the chart plot.
    /// </summary>
    /// <value>The number of series within the chart plot.</value>
    //******************************************
    public override int GetSeriesCount()
    {
      return m_indices.Count;
    }

    internal override DAPlotDataItem GetDataItem( int series )
    {
      if ( 0 <= series && series < m_indices.Count )
      {
        int index = m_indices[series];
        DAPlotDataItems map = this.DataItemPaneMap;

        if ( 0 <= index && index < map.VisibleItemCount )
        {
          return map.GetVisibleItem( index );
        }
      }

      return null;
    }

    #endregion

    #region Variables

    private int m_groupId;
    private System.Collections.Generic.List<int> m_indices;
    #endregion
  }
}
