// Stand-in for the outside plot library: zoom snapshots and the zoom history (undo of zooms),
// and the event arguments of the plot control.
using System;
using System.Collections.Generic;
using System.Drawing;
using Agilent.MassSpectrometry.GUI.Plot.Events;

namespace Agilent.MassSpectrometry.GUI.Plot
{
    /// <summary>
    /// The ranges of a control's panes and linked axes at one moment.
    /// </summary>
    public class ZoomInfo : IDisposable
    {
        private PlotControl m_control;
        private Dictionary<Pane, PaneRange> m_panes = new Dictionary<Pane, PaneRange>();
        private List<KeyValuePair<Axis, PlotRange>> m_linked = new List<KeyValuePair<Axis, PlotRange>>();

        /// <summary>
        /// Takes the current ranges of the control.
        /// </summary>
        public ZoomInfo(PlotControl control)
        {
            m_control = control;
            foreach (LinkedAxis axis in control.LinkedAxesX)
            {
                m_linked.Add(new KeyValuePair<Axis, PlotRange>(axis, new PlotRange(axis.MinValue, axis.MaxValue)));
            }
            foreach (LinkedAxis axis in control.LinkedAxesY)
            {
                m_linked.Add(new KeyValuePair<Axis, PlotRange>(axis, new PlotRange(axis.MinValue, axis.MaxValue)));
            }
            foreach (Pane pane in control.Panes)
            {
                if (pane != null)
                {
                    m_panes[pane] = new PaneRange(new PlotRange(pane.AxisX.MinValue, pane.AxisX.MaxValue),
                                                  new PlotRange(pane.AxisY.MinValue, pane.AxisY.MaxValue));
                }
            }
        }

        /// <summary>
        /// The panes whose ranges were taken.
        /// </summary>
        public IEnumerable<Pane> Panes
        {
            get { return m_panes.Keys; }
        }

        /// <summary>
        /// The ranges taken for a pane.
        /// </summary>
        public PaneRange this[Pane pane]
        {
            get { return m_panes[pane]; }
        }

        /// <summary>
        /// Sets the taken ranges back on the linked axes and on the panes that are still shown.
        /// </summary>
        internal void Restore()
        {
            foreach (KeyValuePair<Axis, PlotRange> entry in m_linked)
            {
                entry.Key.MinValue = entry.Value.Min;
                entry.Key.MaxValue = entry.Value.Max;
            }
            foreach (KeyValuePair<Pane, PaneRange> entry in m_panes)
            {
                Pane pane = entry.Key;
                if (pane.IsDisposed || pane.Row < 0)
                {
                    continue;
                }
                pane.AxisX.MinValue = entry.Value.XRange.Min;
                pane.AxisX.MaxValue = entry.Value.XRange.Max;
                pane.AxisY.MinValue = entry.Value.YRange.Min;
                pane.AxisY.MaxValue = entry.Value.YRange.Max;
            }
            m_control.Invalidate();
        }

        public void Dispose()
        {
            m_panes.Clear();
            m_linked.Clear();
        }
    }

    /// <summary>
    /// The states before the zooms done so far, the latest on top, at most Capacity of them.
    /// </summary>
    public class ZoomHistory
    {
        private readonly PlotControl m_control;
        private readonly List<ZoomInfo> m_entries = new List<ZoomInfo>();
        private int m_capacity = 10;

        internal ZoomHistory(PlotControl control)
        {
            m_control = control;
        }

        /// <summary>
        /// Most entries kept; the oldest go first.
        /// </summary>
        public int Capacity
        {
            get { return m_capacity; }
            set
            {
                m_capacity = Math.Max(1, value);
                Trim();
            }
        }

        public int Count
        {
            get { return m_entries.Count; }
        }

        public bool CanUnzoom
        {
            get { return m_entries.Count > 0; }
        }

        /// <summary>
        /// Records the state before a zoom. The history-changed event gets it as both the state
        /// left and the new top.
        /// </summary>
        public void Push(ZoomInfo zoomInfo)
        {
            m_entries.Add(zoomInfo);
            Trim();
            m_control.RaiseZoomHistoryChanged(new ZoomHistoryEventArgs(zoomInfo, zoomInfo));
        }

        /// <summary>
        /// Goes back to the state before the latest zoom. The event gets that state and the new
        /// top (null when the history is used up).
        /// </summary>
        public void Unzoom()
        {
            if (m_entries.Count == 0)
            {
                return;
            }
            ZoomInfo top = m_entries[m_entries.Count - 1];
            m_entries.RemoveAt(m_entries.Count - 1);
            top.Restore();
            ZoomInfo newTop = m_entries.Count > 0 ? m_entries[m_entries.Count - 1] : null;
            m_control.RaiseZoomHistoryChanged(new ZoomHistoryEventArgs(top, newTop));
            top.Dispose();
        }

        /// <summary>
        /// Drops every entry (raises no event).
        /// </summary>
        public void Clear()
        {
            foreach (ZoomInfo info in m_entries)
            {
                info.Dispose();
            }
            m_entries.Clear();
        }

        private void Trim()
        {
            while (m_entries.Count > m_capacity)
            {
                m_entries[0].Dispose();
                m_entries.RemoveAt(0);
            }
        }
    }
}

namespace Agilent.MassSpectrometry.GUI.Plot.Events
{
    /// <summary>
    /// A pane being drawn: the graphics of the control, the pane and its rectangle on the control.
    /// </summary>
    public class DrawPaneEventArgs : EventArgs
    {
        private readonly Graphics m_graphics;
        private readonly Pane m_pane;
        private readonly Rectangle m_paneRectangle;

        public DrawPaneEventArgs(Graphics graphics, Pane pane, Rectangle paneRectangle)
        {
            m_graphics = graphics;
            m_pane = pane;
            m_paneRectangle = paneRectangle;
        }

        public Graphics Graphics
        {
            get { return m_graphics; }
        }

        public Pane Pane
        {
            get { return m_pane; }
        }

        public Rectangle PaneRectangle
        {
            get { return m_paneRectangle; }
        }
    }

    /// <summary>
    /// A change of the zoom history: the state left and the history's new top.
    /// </summary>
    public class ZoomHistoryEventArgs : EventArgs
    {
        private readonly ZoomInfo m_oldZoomInfo;
        private readonly ZoomInfo m_newZoomInfo;

        public ZoomHistoryEventArgs(ZoomInfo oldZoomInfo, ZoomInfo newZoomInfo)
        {
            m_oldZoomInfo = oldZoomInfo;
            m_newZoomInfo = newZoomInfo;
        }

        public ZoomInfo OldZoomInfo
        {
            get { return m_oldZoomInfo; }
        }

        public ZoomInfo NewZoomInfo
        {
            get { return m_newZoomInfo; }
        }
    }
}
