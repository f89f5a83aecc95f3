/*
 * Manual-integration manipulator for the data-analysis plots. Its factory overrides make the base
 * class use the DAPlot box-zoom, shift and stretch manipulators. Its mouse handlers add click
 * behaviour on top of the base: a left double-click fires an extract-default event, a left press
 * clears all selections, and a release that was neither a drag nor part of a double-click selects
 * panes and, on a data item, peaks. The m_doubleClick flag links these handlers; it is set by the
 * double-click handler and cleared at each press and at the end of each release.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Agilent.MassSpectrometry.EventManipulating.Model;
using Agilent.MassSpectrometry.EventManipulating;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis {

    //============================================================================================================
    internal class DAPlotManuanIntegrationEventManipulator : ManualIntegrationEventManipulator
    {

        #region Trace
        /// <summary>
        /// Trace categories; each message is tagged ENTER, FINISH or VERBOSE together with the
        /// class name.
        /// </summary>
        private const string CatBase    = "DAPlotManuanIntegrationEventManipulator";
        private const string CatEnter   = "[ENTER] " + CatBase;
        private const string CatFinish  = "[FINISH] " + CatBase;
        private const string CatVerbose = "[VERBOSE] " + CatBase;
        #endregion

        /// <summary>
        /// True from a double-click until the next mouse-down or the end of the next mouse-up, so
        /// the release that completes a double-click does not also select panes or peaks.
        /// </summary>
        bool m_doubleClick = false;


        internal DAPlotManuanIntegrationEventManipulator(IEventContext context, IManualIntegration manualIntegration)
                    : base(context, manualIntegration)
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - Constructor", CatEnter);
            Trace.WriteLineIf(ts.TraceInfo, "Finish - Constructor", CatFinish);
        }



        protected override BoxZoomEventManipulator CreateBoxZoomEventManipulator()
        {
            // The try/finally writes the finish trace line after the return value has been
            // computed.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, "Enter - CreateBoxZoomEventManipulator", CatEnter);
                return new DAPlotBoxZoomEventManipulator(EventContext);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, "Finish - CreateBoxZoomEventManipulator", CatFinish);
            }
        }


        protected override EventManipulator CreateShiftEventManipulator(Axis axis, Point startPoint)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, "Enter - CreateShiftEventManipulator", CatEnter);
                return new DAPlotShiftEventManipulator(EventContext, axis, startPoint);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, "Finish - CreateShiftEventManipulator", CatFinish);
            }
        }


        protected override EventManipulator CreateStretchEventManipulator(Axis axis, Point startPoint)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, "Enter - CreateStretchEventManipulator", CatEnter);
                return new DAPlotStretchEventManipulator(EventContext, axis, startPoint);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, "Finish - CreateStretchEventManipulator", CatFinish);
            }
        }



        public override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - OnMouseDoubleClick", CatEnter);
            m_doubleClick = true;
            try
            {
                base.OnMouseDoubleClick(sender, e);
                // Only a left double-click without Control fires an event; the base handler has
                // already run in either case.
                if ((MouseButtons.Left == e.Button) && ((Keys.Control & Control.ModifierKeys) == 0))
                {
                    UIUpdateDisplayPlotControlBase ctrl = sender as UIUpdateDisplayPlotControlBase;
                    if (ctrl == null)
                        return;
                    
                    // A double-click on a peak fires the extract-default event with no range and
                    // no data item; anywhere else, the clicked location is sent instead.
                    if (SelectPeakEventManipulator.IsOnPeak(ctrl, e.Location))
                    {
                        Trace.WriteLineIf(ts.TraceVerbose, "Double click was on a peak. Send ExtractDefaultEventArgs with null", CatVerbose);
                        UIGraphicsExtractDefaultEventArgs args = new UIGraphicsExtractDefaultEventArgs((RangeCollection)null, (IDataItem)null);
                        ctrl.FireExtractDefaultEvent(args);
                    }
                    else
                    {
                        Trace.WriteLineIf(ts.TraceVerbose, "Double click was NOT on a peak. Send ExtractDefaultEventArgs with the clicked location", CatVerbose);
                        DefaultEventManipulator.SendDoubleClickExtractDefaultEvent(ctrl, e.Location, true);
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, "Finish - OnMouseDoubleClick", CatFinish);
            }
        }


        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - OnMouseDown", CatEnter);
            m_doubleClick = false;
            try
            {
                base.OnMouseDown(sender, e);

                // A left press clears every selection on the control before any new selection is
                // made on release.
                if (MouseButtons.Left == e.Button)
                {
                    PlotControl ctrl = sender as PlotControl;
                    if (ctrl != null)
                    {
                        DefaultEventManipulator.ClearAllSelections(ctrl);
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, "Finish - OnMouseDown", CatFinish);
            }
        }


        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - OnMouseUp", CatEnter);
            try
            {
                // Read at entry, before base.OnMouseUp runs at the end of this method.
                bool wasDragging = this.Dragging;

                UIUpdateDisplayPlotControlBase ctrl = sender as UIUpdateDisplayPlotControlBase;
                // Pane selection happens for any button on a plain click; peak selection below
                // needs the left button.
                if ((ctrl != null) && (!wasDragging) && (!m_doubleClick))
                {
                    DAPlotEventManipulatorBase.SelectPanes(ctrl, e, false);
                }

                if ((ctrl != null) && (!wasDragging) && ((MouseButtons.Left == e.Button) && (!m_doubleClick)))
                {
                    // ctrl is checked for null above, so a sender that is not a
                    // UIUpdateDisplayPlotControlBase skips peak selection.
                    HitTestInfo info = ctrl.HitTest(e.Location);
                    if ((info != null) && (HitTestType.DataItem == info.Type) && (info.Pane != null))
                    {
                        // The two flags pass whether Control and whether Shift are held when the
                        // button is released.
                        SelectPeakEventManipulator.SelectPeaks(info.Pane, e.Location, e.Location,
                                        !((0 == (Keys.Control & Control.ModifierKeys))),
                                        !((0 == (Keys.Shift & Control.ModifierKeys))));
                    }
                }

                base.OnMouseUp(sender, e);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, "Finish - OnMouseUp", CatFinish);
                // Cleared in finally, so a double-click affects only one release, even if a
                // handler throws.
                m_doubleClick = false;
            }
        }
    }
}
