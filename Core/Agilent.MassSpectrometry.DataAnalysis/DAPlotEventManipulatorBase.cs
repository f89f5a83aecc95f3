/*
 * Handles mouse input for data-analysis plot controls. It turns clicks on panes into
 * highlight-change events fired through the control, and it propagates zoom state from an axis to
 * the plot data of the panes that share it. Selection on mouse-up is skipped after a drag or a
 * double-click. A flag set by the double-click handler and cleared by the mouse-down and mouse-up
 * handlers carries that state between events. Right-button drags reach the base drag handling only
 * with no Shift or Control held. Box-zoom, shift and stretch gestures are built from the
 * data-analysis manipulator types, all sharing this manipulator's event context.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.MassSpectrometry.EventManipulating;
using Agilent.MassSpectrometry.EventManipulating.Model;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class DAPlotEventManipulatorBase : PlotEventManipulatorBase
    {
        /// <summary>
        /// True from a double-click until the next mouse-down or mouse-up. Under the usual Windows
        /// Forms order (down, up, down, double-click, up), it is still set at the mouse-up that
        /// ends a double-click, so that release does not also change the selection.
        /// </summary>
        bool m_doubleClick;

        protected DAPlotEventManipulatorBase( IEventContext context )
            : base( context )
        {
        }

        public override void OnDoubleClick( object sender, System.EventArgs e )
        {
            base.OnDoubleClick( sender, e );
            // Set after the base handler so it is the last word for this gesture; OnMouseUp reads
            // it next and then clears it.
            m_doubleClick = true;
        }

        public override void OnMouseDown( object sender, MouseEventArgs e )
        {
            base.OnMouseDown( sender, e );
            // Each new press starts a fresh gesture, so any stale double-click state from an
            // earlier gesture is dropped here.
            m_doubleClick = false;
        }

        public override void OnMouseUp( object sender, MouseEventArgs e )
        {
            // Captured before the base handler is called, so the decision below sees the drag
            // state of the gesture being released.
            bool dragging = this.Dragging;

            UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
            // A release ends a plain click only when nothing was dragged and the release is not
            // the end of a double-click; other senders are skipped by the null check.
            if ((null != control) && (!dragging) && (!m_doubleClick))
            {
                // Dragging is passed as false because this path is reached only when no drag
                // happened.
                SelectPanes( control, e, false );
            }

            // Cleared whether or not selection ran, so the next gesture starts clean even if no
            // mouse-down arrives in between.
            m_doubleClick = false;
            base.OnMouseUp( sender, e );
        }

        protected override void OnDragPlotArea( PlotControl control, Point startPoint, HitTestInfo hitTestInfo, MouseEventArgs e )
        {
            // Only a right-button drag with neither Shift nor Control held is passed on. Left
            // drags and modified right drags are ignored here, so the base drag behavior never
            // starts for them.
            if ((System.Windows.Forms.MouseButtons.Right == e.Button) &&
                (0 == ((int) Control.ModifierKeys & (int) Keys.Shift)) &&
                (0 == ((int) Control.ModifierKeys & (int) Keys.Control)))
            {
                base.OnDragPlotArea( control, startPoint, hitTestInfo, e );
            }
        }

        protected override BoxZoomEventManipulator CreateBoxZoomEventManipulator()
        {
            return new DAPlotBoxZoomEventManipulator( this.EventContext );
        }

        protected override EventManipulator CreateShiftEventManipulator( Axis axis, Point startPoint )
        {
            return new DAPlotShiftEventManipulator( this.EventContext, axis, startPoint );
        }

        protected override EventManipulator CreateStretchEventManipulator( Axis axis, Point startPoint )
        {
            return new DAPlotStretchEventManipulator( this.EventContext, axis, startPoint );
        }

        /// <summary>
        /// Changes highlighting from a click on the pane under the mouse, and returns early if
        /// there is no control, no pane, or no item-based plot data. The left button with Control
        /// toggles the highlight, or highlights during a drag. Left with Shift highlights a list
        /// range. A plain left click highlights one item. A plain right click highlights only when
        /// nothing in the pane is highlighted yet. Afterwards the pane becomes the last-clicked
        /// pane. The shift anchor is cleared unless a range was selected.
        /// </summary>
        internal static void SelectPanes( UIUpdateDisplayPlotControlBase control, MouseEventArgs e, bool dragging )
        {
            if( null == control ){ return; }

            global::Agilent.MassSpectrometry.GUI.Plot.Pane pane = control.PaneFromPoint( new System.Drawing.Point( e.X, e.Y ) );
            if( null == pane ){ return; }

            DataItemPlotDataBase pd = pane.PlotData as DataItemPlotDataBase;
            if( null == pd ){ return; }

            // Set only when a Shift range selection runs, so the anchor pane survives for the next
            // Shift-click.
            bool range = false;

            if( System.Windows.Forms.MouseButtons.Left == e.Button )
            {
                Keys mods = Control.ModifierKeys;

                if( 0 != ((int) mods & (int) Keys.Control) )
                {
                    if( dragging )
                    {
                        // While Control-dragging, an item is only added: it is highlighted once,
                        // and nothing is toggled off, so sweeping over a pane that is already
                        // highlighted leaves it as it is.
                        if( (!(pd is OverlayPlotData)) && (!(pd.HasHighlightedItem())) )
                        {
                            DAPlotDataItem item = pd.GetHighlightItem();
                            if (null != item)
                            {
                                ItemStateChange change;
                                change.itemId = item.ItemID;
                                change.newState = true;

                                // A one-element batch is sent through the many-items event, the
                                // same path that ToggleSelect and range selection use.
                                control.FireChangeHighlightManyEvent( new UIUpdateHighlightManyEventArgs( new ItemStateChange[] { change } ) );
                            }
                        }
                    }
                    else
                    {
                        if( !(pd is OverlayPlotData) )
                        {
                            ToggleSelect( control, pane );
                        }
                    }
                }
                else if( 0 != ((int) mods & (int) Keys.Shift) )
                {
                    if( !(pd is OverlayPlotData) )
                    {
                        SelectPaneRange( control, pane );
                        range = true;
                    }
                }
                else
                {
                    DAPlotDataItem highlightedItem = null;
                    // Finds the first highlighted series in the pane, if any; the loop stops at
                    // the first match.
                    for( int i = 0; i < pd.GetSeriesCount(); i++ )
                    {
                        DAPlotDataItem item = pd.GetDataItem( i );
                        if( (null != item) && item.IPlotPreferences.Highlighted )
                        {
                            highlightedItem = item;
                            break;
                        }
                    }

                    // On an overlay pane, a plain click toggles. If nothing was highlighted, the
                    // pane's highlight item is highlighted; if something was, nothing is fired. On
                    // other panes the first highlighted item, or else the pane's highlight item,
                    // is re-sent as the single highlight.
                    if( pd is OverlayPlotData )
                    {
                        if( null == highlightedItem )
                        {
                            highlightedItem = pd.GetHighlightItem();
                        }
                        else
                        {
                            highlightedItem = null;
                        }
                    }
                    else
                    {
                        if( null == highlightedItem )
                        {
                            highlightedItem = pd.GetHighlightItem();
                        }
                    }

                    if( null != highlightedItem )
                    {
                        // Fires a single-item highlight event, unlike the batched events used by
                        // the Control and Shift paths.
                        control.FireChangeHighlightEvent( new UIUpdateHighlightEventArgs( highlightedItem.ItemID ) );
                    }
                }
            }
            else if( System.Windows.Forms.MouseButtons.Right == e.Button )
            {
                // Don't change selection if dragging occurred
                //  (likely the popup context menu is being
                //  shown for this control.)
                if( dragging )
                {
                    // Returning here also skips the last-clicked pane and anchor updates at the
                    // end of the method.
                    return;
                }

                Keys mods = Control.ModifierKeys;

                // A right click with Control or Shift fires nothing, but it still falls through to
                // update the last-clicked pane and clear the anchor.
                if( (0 == ((int) mods & (int) Keys.Control)) &&
                    (0 == ((int) mods & (int) Keys.Shift)) )
                {
                    // If the pane has one or more highlighted items, don't change the 
                    //  selection (likely the popup context menu is being shown for this control.)
                    if( pd.HasHighlightedItem() )
                    {
                        // This early return also leaves the last-clicked pane and the shift anchor
                        // unchanged.
                        return;
                    }

                    DAPlotDataItem item = pd.GetHighlightItem();
                    if( null != item )
                    {
                        control.FireChangeHighlightEvent( new UIUpdateHighlightEventArgs( item.ItemID ) );
                    }
                }
            }

            // This runs after SelectPaneRange, so during a range selection LastClickedPane still
            // names the previously clicked pane, which is why it can serve as the anchor there.
            control.LastClickedPane = pane;

            if( !range )
            {
                control.ShiftSelectAnchorPane = null;
            }
        }

        /// <summary>
        /// If any item in the pane is highlighted, every highlighted item is un-highlighted.
        /// Otherwise the pane's highlight item is highlighted. All changes go out in one batched
        /// event, and none is fired when the list is empty.
        /// </summary>
        internal static void ToggleSelect( UIUpdateDisplayPlotControlBase control, global::Agilent.MassSpectrometry.GUI.Plot.Pane pane )
        {
            DataItemPlotDataBase pd = pane.PlotData as DataItemPlotDataBase;
            if( null == pd ){ return; }

            bool th = pd.HasHighlightedItem();
            System.Collections.Generic.List<ItemStateChange> changes = new System.Collections.Generic.List<ItemStateChange>();
            if( th )
            {
                int itemCount = pd.GetSeriesCount();
                for( int i = 0; i < itemCount; i++ )
                {
                    DAPlotDataItem item = pd.GetDataItem( i );
                    if( (null != item) && item.IPlotPreferences.Highlighted )
                    {
                        ItemStateChange change;
                        change.itemId = item.ItemID;
                        change.newState = false;
                        changes.Add( change );
                    }
                }
            }
            else
            {
                DAPlotDataItem item = pd.GetHighlightItem();
                if( null != item )
                {
                    ItemStateChange change;
                    change.itemId = item.ItemID;
                    change.newState = true;
                    changes.Add( change );
                }
            }

            if( 0 < changes.Count )
            {
                control.FireChangeHighlightManyEvent( new UIUpdateHighlightManyEventArgs( changes.ToArray() ) );
            }
        }

        /// <summary>
        /// Selects the contiguous rows between an anchor pane and the clicked pane. Each visible
        /// item's index is treated as its row number, and every item whose highlight must flip is
        /// sent in one batch.
        /// </summary>
        static void SelectPaneRange( UIUpdateDisplayPlotControlBase control, global::Agilent.MassSpectrometry.GUI.Plot.Pane pane )
        {
            if( PaneMode.List != control.PaneMode )
            {
                // shift-select only for list mode
                return;
            }

            global::Agilent.MassSpectrometry.GUI.Plot.Pane anchorPane = null;
            global::Agilent.MassSpectrometry.GUI.Plot.Pane tempPane = control.ShiftSelectAnchorPane;
            // A stored anchor is used only if it still lies inside the current pane grid. For
            // example, row 7 in a grid that now has 5 rows is rejected.
            if( (null != tempPane) &&
                (0 <= tempPane.Row) &&
                (tempPane.Row < control.Panes.RowCount) &&
                (0 <= tempPane.Column) &&
                (tempPane.Column < control.Panes.ColumnCount) )
            {
                anchorPane = tempPane;
            }

            if( null == anchorPane )
            {
                // With no valid stored anchor, the previous click becomes the anchor and is
                // stored, so later Shift-clicks extend from the same place.
                tempPane = control.LastClickedPane;
                if( (null != tempPane) &&
                    (0 <= tempPane.Row) &&
                    (tempPane.Row < control.Panes.RowCount) &&
                    (0 <= tempPane.Column) &&
                    (tempPane.Column < control.Panes.ColumnCount) )
                {
                    anchorPane = tempPane;
                    control.ShiftSelectAnchorPane = tempPane;
                }
            }

            if( null != anchorPane )
            {
                int anchorRow = anchorPane.Row;
                int lastClickedRow = pane.Row;

                // swap if we need to
                if ( anchorRow > lastClickedRow )
                {
                    int temp = anchorRow;
                    anchorRow = lastClickedRow;
                    lastClickedRow = temp;
                }

                System.Collections.Generic.List<ItemStateChange> changes = new System.Collections.Generic.List<ItemStateChange>();
                for( int i = 0; i < control.DataItems.VisibleItemCount; i++ )
                {
                    DAPlotDataItem item = control.DataItems.GetVisibleItem( i );

                    // Items inside the range are highlighted and items outside it are
                    // un-highlighted. Only items whose current state differs are added, so with
                    // rows 2 to 5 and item 3 already highlighted, item 3 produces no change.
                    bool highlight = (anchorRow <= i) && (i <= lastClickedRow);
                    if( highlight != item.IPlotPreferences.Highlighted )
                    {
                        ItemStateChange change;
                        change.itemId = item.ItemID;
                        change.newState = highlight;
                        changes.Add( change ); 
                    }
                }

                if( 0 < changes.Count )
                {
                    control.FireChangeHighlightManyEvent( new UIUpdateHighlightManyEventArgs( changes.ToArray() ) );
                }
            }
            else
            {
                // With no usable anchor, the clicked pane's own item is highlighted alone, if the
                // pane holds list plot data.
                ListPlotData spd = pane.PlotData as ListPlotData;
                if( null != spd )
                {
                    control.FireChangeHighlightEvent( new UIUpdateHighlightEventArgs( spd.ItemID ) );
                }
            }
        }

        /// <summary>
        /// Pushes the axis's current min and max zoom state into the plot data of every pane
        /// governed by that axis, and does nothing for a null control or axis. A horizontal axis
        /// reaches a whole column. A vertical linked axis reaches a whole row. A vertical pane axis
        /// reaches only its own pane.
        /// </summary>
        internal static void SetZoomed( UIUpdateDisplayPlotControlBase control, Axis axis, bool zoomed )
        {
            if( null == control ){ return; }
            if( null == axis ){ return; }

            if( axis.IsHorizontal )
            {
                if( axis is LinkedAxis )
                {
                    // The column is the axis's position in LinkedAxesX, matched by reference. For
                    // example, LinkedAxesX[1] in a 3-row grid updates panes (0,1), (1,1) and
                    // (2,1). An axis that is not in the list leaves the column at -1, and nothing
                    // is updated.
                    int column = -1;
                    for( int i = 0; i < control.LinkedAxesX.Count; i++ )
                    {
                        if( object.ReferenceEquals( axis, control.LinkedAxesX[i] ) )
                        {
                            column = i;
                            break;
                        }
                    }

                    if( 0 <= column && column < control.Panes.ColumnCount )
                    {
                        for( int row = 0; row < control.Panes.RowCount; row++ )
                        {
                            global::Agilent.MassSpectrometry.GUI.Plot.Pane p = control.Panes[row,column];
                            if( null != p )
                            {
                                DataItemPlotDataBase pd = p.PlotData as DataItemPlotDataBase;
                                if( null != pd )
                                {
                                    pd.SetXZoomed( zoomed, axis.MinValue, axis.MaxValue, true );
                                }
                            }
                        }
                        return;
                    }
                }
                else if( axis is PaneAxis )
                {
                    // A horizontal pane axis zooms every row of its pane's column, not just its
                    // own pane, so the X range stays the same down the column.
                    global::Agilent.MassSpectrometry.GUI.Plot.Pane p = ((PaneAxis) axis).Pane;
                    int column = p.Column;
                    if( 0 <= column && column < control.Panes.ColumnCount )
                    {
                        for( int row = 0; row < control.Panes.RowCount; row++ )
                        {
                            p = control.Panes[row, column];
                            if( null != p )
                            {
                                DataItemPlotDataBase pd = p.PlotData as DataItemPlotDataBase;
                                if( null != pd )
                                {
                                    pd.SetXZoomed( zoomed, axis.MinValue, axis.MaxValue, true );
                                }
                            }
                        }
                        return;
                    }
                }
            }
            else
            {
                if( axis is LinkedAxis )
                {
                    // Mirrors the horizontal case: the axis's index in LinkedAxesY is taken as the
                    // row, and every column of that row is updated.
                    int row = -1;
                    for( int i = 0; i < control.LinkedAxesY.Count; i++ )
                    {
                        if( object.ReferenceEquals( axis, control.LinkedAxesY[i] ) )
                        {
                            row = i;
                            break;
                        }
                    }

                    if( 0 <= row && row < control.Panes.RowCount )
                    {
                        for( int column = 0; column < control.Panes.ColumnCount; column++ )
                        {
                            global::Agilent.MassSpectrometry.GUI.Plot.Pane p = control.Panes[row,column];
                            if( null != p )
                            {
                                DataItemPlotDataBase pd = p.PlotData as DataItemPlotDataBase;
                                if( null != pd )
                                {
                                    pd.SetYZoomed( zoomed, axis.MinValue, axis.MaxValue, true );
                                }
                            }
                        }
                        return;
                    }
                }
                else if( axis is PaneAxis )
                {
                    // Unlike the horizontal case, a vertical pane axis changes the Y zoom of its
                    // own pane only.
                    global::Agilent.MassSpectrometry.GUI.Plot.Pane p = ((PaneAxis) axis).Pane;
                    if( null != p )
                    {
                        DataItemPlotDataBase pd = p.PlotData as DataItemPlotDataBase;
                        if( null != pd )
                        {
                            pd.SetYZoomed( zoomed, axis.MinValue, axis.MaxValue, true );
                        }
                    }
                }
            }
        }
    }
}
