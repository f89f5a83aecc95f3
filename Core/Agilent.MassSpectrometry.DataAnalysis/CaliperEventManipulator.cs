/*
 * Turns mouse and key events on a spectrum plot into creating, selecting, resizing and deleting
 * delta-mass calipers. The calipers are annotations in the annotation list of the pane's
 * highlighted data item. Most handlers first resolve the control, the pane under the point and
 * that highlighted item, and return quietly if any of them is missing. OnMouseDown picks a mode in
 * m_curState, OnMouseMove acts on that mode while a button is held, and OnMouseUp commits a new
 * caliper or raises the pending change event before going back to NONE. A selection is a
 * CaliperSelectionDecorator whose AnnotationID points into the annotation list. Positions are
 * moved onto the data through WalkSpectraMarker.FindPoint.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The handlers expect the down, move, up order of a normal mouse gesture, since OnMouseMove
    /// reads the state, anchor point and grabbed handle that OnMouseDown leaves in the fields
    /// below.
    /// </summary>
    public class CaliperEventManipulator : MovingCaretEventManipulator
    {
        /// <summary>
        /// Static, so one switch serves every instance; its name is what an application
        /// configuration file uses to set its level.
        /// </summary>
        protected static TraceSwitch ts = new TraceSwitch("CaliperEventManipulator", "CaliperEventManipulator debugging");
        /// <summary>
        /// Mode chosen by OnMouseDown and read by OnMouseMove; OnMouseDown resets it to NONE before
        /// anything else and OnMouseUp resets it at the end.
        /// </summary>
        private CALIPER_STATE m_curState;
        /// <summary>
        /// Control pixel of the last mouse down; it anchors the fixed end of a new caliper while
        /// dragging, and it is the point OnKeyDown hit-tests to find the pane whose calipers Delete
        /// removes.
        /// </summary>
        private System.Drawing.Point m_lastClickedPoint;
        /// <summary>
        /// Caliper being drawn; from OnMouseDown to OnMouseUp it sits in the annotation list with
        /// Id -1 so it is painted during the drag, then it is replaced by a copy with a real ID.
        /// </summary>
        private DeltaMassCaliper m_deltaMassCaliper;

        /// <summary>
        /// Only IsGrabHandleOp sets this, and it is null unless a handle of a selected caliper was
        /// pressed; OnMouseMove resizes from its Position.
        /// </summary>
        private IGrabHandle m_hitGrabber;
        private ISelectionDecorator m_hitSelAnnotation;  // from alist.Annotations

        /// <summary>
        /// Set only by a right press on a caliper and cleared at the start of every mouse down, so
        /// RightClickOnAnnotation reports the last press only.
        /// </summary>
        private bool m_isAnnotationToBeEdited;  // is annotation to be edited
        public bool RightClickOnAnnotation
        {
            get { return m_isAnnotationToBeEdited; }
        }

        /// <summary>
        /// Set by each resize step in OnMouseMove so that OnMouseUp raises one change event for the
        /// whole drag instead of one per move.
        /// </summary>
        private bool m_throwChangeEvent;

        /// <summary>
        /// Starts with peak-to-peak snapping; OnMouseMove resets m_movePeakToPeak from the
        /// control's measure mode on every move, so a press before any move snaps with this
        /// default.
        /// </summary>
        public CaliperEventManipulator(Agilent.MassSpectrometry.EventManipulating.Model.IEventContext context) : base(context)
        {
            this.m_movePeakToPeak = true;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void SetControlCursor(PlotControl control, HitTestInfo hitTestInfo)
        {
            // Over the plot background the base cursor is not applied, so the cursor already on
            // the control, such as the one GetCursorType set while hovering, stays in place.
            if (hitTestInfo != null && HitTestType.PlotBackground == hitTestInfo.Type)
            {
                return;
            }

            base.SetControlCursor(control, hitTestInfo);
        }

        /// <summary>
        /// A left double click on a caliper makes it the only selection and raises a change event;
        /// if it is already selected, the event is raised without touching the selection.
        /// </summary>
        public override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            base.OnMouseDoubleClick(sender, e);

            UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
            if (control == null) { return; }

            HitTestInfo hitTestInfo = control.HitTest(e.Location);
            if (hitTestInfo == null) { return; }

            Pane pane = hitTestInfo.Pane;
            if (pane == null) { return; }

            DataItemPlotDataBase dataItemPlotDataBase = (pane != null) ? pane.PlotData as DataItemPlotDataBase : null;
            // Only the highlighted data item's annotations and selection are used; with no
            // highlighted item the event is ignored.
            DAPlotDataItem highlightedDataItem = (dataItemPlotDataBase != null) ? dataItemPlotDataBase.GetHighlightItem() : null;
            if (highlightedDataItem == null) { return; }

            IAnnotationList alist = highlightedDataItem.DAPlotDataItemPreferences.AnnotationList;
            List<ISelectionDecorator> selDecorators = highlightedDataItem.ListSelectionDecorators;

            UIUpdateAnnotationEventArgs args = new UIUpdateAnnotationEventArgs(highlightedDataItem.ItemID, alist, true);

            IAnnotation anno = GetHitAnnotation(alist, e.X, e.Y, pane);
            if (anno != null && anno is DeltaMassCaliper && e.Button == MouseButtons.Left)
            {
                if (selDecorators != null && selDecorators.Count > 0)
                {
                    foreach (ISelectionDecorator sel in selDecorators)
                    {
                        // Already selected: only the change event is raised.
                        if (sel.AnnotationID == anno.Id)
                        {
                            control.ThrowChangeAnnotationEvent(args);
                            return;
                        }
                    }
                }

                // Not selected yet: every other selection, including decorators of non-caliper
                // annotations, is dropped before this one is added.
                ClearSelectionList(highlightedDataItem.ListSelectionDecorators);

                ISelectionDecorator sd1 = new CaliperSelectionDecorator();
                sd1.AnnotationID = anno.Id;
                highlightedDataItem.ListSelectionDecorators.Add(sd1);

                m_hitSelAnnotation = sd1;  //set to selection decorator.
                control.ThrowChangeAnnotationEvent(args);
            }
        }

        /// <summary>
        /// Picks the gesture in priority order: a handle of a selected caliper (RESIZE), a left
        /// press on a selected caliper's body (RESIZE), a press on any caliper (right gives
        /// EDIT_CALIPER, left selects then RESIZE), a left press on empty space (ADD_CALIPER with a
        /// new caliper), or a right press on empty space (clears the selection).
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);

            // Flags and the click point are reset before any early return, so a press outside a
            // pane leaves no stale edit flag or pending change event.
            m_throwChangeEvent = false;
            m_isAnnotationToBeEdited = false;
            m_lastClickedPoint = new Point(e.X, e.Y);

            // initial state
            this.m_curState = CALIPER_STATE.NONE;

            UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
            if (control == null) { return; }

            HitTestInfo hitTestInfo = control.HitTest(e.Location);
            if (hitTestInfo == null) { return; }

            Pane pane = hitTestInfo.Pane;
            if (pane == null) { return; }

            //make sure the selected pane is true even if the normal process is not on.
            if (pane != control.GetSelectedPane())
            {
                // Makes the pane under the pointer the selected one; OnMouseMove and OnMouseUp
                // only act on the selected pane.
                DAPlotEventManipulatorBase.SelectPanes(control, e, false);
            }

            //whether multi annotation selection mode is on.
            bool isMultiAnno = false;
            // Shift held at press time keeps the existing selection when a caliper is clicked; it
            // is ignored when a new caliper is created, which always clears the selection.
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                isMultiAnno = true;
            }

            DataItemPlotDataBase dataItemPlotDataBase = (pane != null) ? (pane.PlotData as DataItemPlotDataBase) : null;
            DAPlotDataItem highlightedDataItem = (dataItemPlotDataBase != null) ? dataItemPlotDataBase.GetHighlightItem() : null;
            if (highlightedDataItem == null) { return; }

            List<ISelectionDecorator> selDecorators = highlightedDataItem.ListSelectionDecorators;
            IAnnotationList alist = highlightedDataItem.DAPlotDataItemPreferences.AnnotationList;

            // Used below only to read the cached caliper that new calipers are copied from.
            IUIPlotAnnotations plotAnnotations = sender as IUIPlotAnnotations;

            // Both out values are overwritten on every press. A left press on a selected caliper's
            // body returns false with the decorator set and the handle null.
            bool isGrabHandleOp = IsGrabHandleOp(pane, e, selDecorators, alist, out m_hitSelAnnotation, out m_hitGrabber);   // m_hitGrabber only gets used if isGrabHandleOp

            if (isGrabHandleOp)
            {
                if (m_hitSelAnnotation != null)
                {
                    // Walks backwards so RemoveAt does not shift entries not yet visited; every
                    // other caliper's decorator goes, and decorators of non-caliper annotations
                    // stay.
                    for (int i = selDecorators.Count - 1; i >= 0; i--)
                    {
                        ISelectionDecorator sel = selDecorators[i];
                        IAnnotation anno = alist.GetAnnotationWithID(sel.AnnotationID);
                        if (anno is DeltaMassCaliper && m_hitSelAnnotation.AnnotationID != anno.Id)
                        {
                            selDecorators.RemoveAt(i);
                        }
                    }

                    // An amino-acid caliper picks up the control's current mass assignment, window
                    // type and tolerance before the resize starts.
                    IAnnotation selectedAnno = alist.GetAnnotationWithID(m_hitSelAnnotation.AnnotationID);
                    if (selectedAnno is AminoAcidCaliper)
                    {
                        IUIPlotAnnotations plotControl = control as IUIPlotAnnotations;
                        (selectedAnno as AminoAcidCaliper).MassAssignment = plotControl.CaliperMassAssignment;
                        (selectedAnno as AminoAcidCaliper).MassWindowType = plotControl.CaliperMassWindowType;
                        (selectedAnno as AminoAcidCaliper).MassTolerance = plotControl.CaliperMassTolerance;
                    }
                }

                // The repaint shows the pruned selection; RESIZE makes OnMouseMove drive
                // m_hitGrabber until mouse up.
                control.Invalidate();
                this.m_curState = CALIPER_STATE.RESIZE;
                return;
            }
            else
            {
                // This should probably never happen because our decorated thing is always a caliper (otherwise we'd set m_hitSelAnnotation
                //   to null in the GetGrabHandleForAnnotation() method, above).
                if (m_hitSelAnnotation != null && e.Button == MouseButtons.Left)
                {
                    // A selected caliper's body was hit without a handle: the state is RESIZE but
                    // m_hitGrabber is null, so OnMouseMove's RESIZE branch changes nothing, and
                    // this press cannot start a new caliper either.
                    this.m_curState = CALIPER_STATE.RESIZE;
                    return;
                }
            }



            // Reached by every right press, but by a left press only when no selected caliper was
            // hit, so a left hit here is an unselected caliper.
            IAnnotation hitAnno = GetHitAnnotation(alist, e.X, e.Y, pane);
            if (hitAnno != null)
            {
                if (e.Button == MouseButtons.Right)
                {
                    // A right press marks the caliper for editing through RightClickOnAnnotation;
                    // if it is already selected, the selection is left as it is.
                    this.m_curState = CALIPER_STATE.EDIT_CALIPER;
                    m_isAnnotationToBeEdited = true;

                    if (selDecorators != null && selDecorators.Count > 0)
                    {
                        foreach (ISelectionDecorator sel in selDecorators)
                        {
                            if (sel is CaliperSelectionDecorator && sel.AnnotationID == hitAnno.Id)
                            {
                                return;  
                            }
                        }
                    }

                    // Without Shift the new selection replaces the old one; with Shift it is added
                    // to it.
                    if (!isMultiAnno)
                    {
                        ClearSelectionList(highlightedDataItem.ListSelectionDecorators);
                    }

                    ISelectionDecorator sd1 = new CaliperSelectionDecorator();
                    sd1.AnnotationID = hitAnno.Id;
                    highlightedDataItem.ListSelectionDecorators.Add(sd1);
                    control.Invalidate();
                    return;
                }
                else if (e.Button == MouseButtons.Left)
                {
                    if (!isMultiAnno)
                    {
                        ClearSelectionList(highlightedDataItem.ListSelectionDecorators);
                    }

                    ISelectionDecorator sd1 = new CaliperSelectionDecorator();
        
                    sd1.AnnotationID = hitAnno.Id;
                    highlightedDataItem.ListSelectionDecorators.Add(sd1);

                    // Becomes the resize target, but m_hitGrabber is null on this path, so a drag
                    // from this press does not resize anything.
                    m_hitSelAnnotation = sd1;  //set to selection decorator.
                    this.m_curState = CALIPER_STATE.RESIZE;

                    control.Invalidate();
                    return;
                }
            }

            // to create caliper
            if (e.Button == MouseButtons.Left)
            {
                // Creating a caliper always starts from an empty selection, whatever the Shift
                // state.
                ClearSelectionList(highlightedDataItem.ListSelectionDecorators);

                IUIPlotAnnotations plotControl = control;

                // The caliper class follows the control's caliper type. A cached caliper of the
                // same class is copied so its settings carry over; otherwise a default one is
                // made. The Aa and Mod kinds also take the control's mass assignment, window type
                // and tolerance.
                if (plotControl.PlotCaliperType == CaliperType.Aa)
                {
                    AminoAcidCaliper cachedAACaliper = (plotAnnotations.CachedDeltaMassCaliper as AminoAcidCaliper);
                    AminoAcidCaliper aaCaliper = (cachedAACaliper == null) ? new AminoAcidCaliper() : new AminoAcidCaliper(cachedAACaliper);
                    aaCaliper.MassAssignment = plotControl.CaliperMassAssignment;
                    aaCaliper.MassWindowType = plotControl.CaliperMassWindowType;
                    aaCaliper.MassTolerance = plotControl.CaliperMassTolerance;
                    this.m_deltaMassCaliper = aaCaliper;
                }
                else if (plotControl.PlotCaliperType == CaliperType.Mod)
                {
                    ModificationCaliper cachedModCaliper = (plotAnnotations.CachedDeltaMassCaliper as ModificationCaliper);
                    ModificationCaliper modCaliper = (cachedModCaliper == null) ? new ModificationCaliper() : new ModificationCaliper(cachedModCaliper);
                    modCaliper.MassAssignment = plotControl.CaliperMassAssignment;
                    modCaliper.MassWindowType = plotControl.CaliperMassWindowType;
                    modCaliper.MassTolerance = plotControl.CaliperMassTolerance;
                    this.m_deltaMassCaliper = modCaliper;
                }
                else
                {
                    this.m_deltaMassCaliper = (plotAnnotations.CachedDeltaMassCaliper == null) ? new DeltaMassCaliper() : new DeltaMassCaliper(plotAnnotations.CachedDeltaMassCaliper as DeltaMassCaliper);
                }

                // Display precision comes from the data item's plot preferences, not from the
                // cached caliper.
                this.m_deltaMassCaliper.CaliperPrecisionType = highlightedDataItem.IPlotPreferences.PrecisionType;
                this.m_deltaMassCaliper.CaliperPrecisionDigits = highlightedDataItem.IPlotPreferences.PrecisionDigits;

                // The press goes from control pixels to pane pixels to data units, and FindPoint
                // turns that x into a point on the highlighted item's data, using m_movePeakToPeak
                // as the last mouse move left it.
                System.Drawing.Point pt = pane.ControlPointToPanePoint(new Point(e.X, e.Y));
                double x, y;
                pane.PointToData(pt, out x, out y);

                double xOut, yOut;
                WalkSpectraMarker.FindPoint(highlightedDataItem, x, m_movePeakToPeak, out xOut, out yOut);

                // Both ends start on the same point, so a release with no horizontal movement
                // leaves a zero-width caliper that OnMouseUp discards.
                this.m_deltaMassCaliper.StartDataX = xOut;
                this.m_deltaMassCaliper.StartDataY = yOut;
                this.m_deltaMassCaliper.EndDataX = xOut;
                this.m_deltaMassCaliper.EndDataY = yOut;

                this.m_curState = CALIPER_STATE.ADD_CALIPER;
                // Id -1 marks it as uncommitted; OnMouseUp removes this object and adds a copy
                // with a unique ID.
                this.m_deltaMassCaliper.Id = -1;
                alist.Annotations.Add(this.m_deltaMassCaliper);
            }

            // Right press on empty space: a right press on a caliper always returned above, so
            // this only clears the selection.
            if (e.Button == MouseButtons.Right)
            {
                //clear selected calipers
                ClearSelectionList(highlightedDataItem.ListSelectionDecorators);
                control.Invalidate();
            }
        }

        /// <summary>
        /// With no button down it only updates the cursor. With a button down it resizes the
        /// grabbed caliper in RESIZE or stretches the new one in ADD_CALIPER; other states, such as
        /// EDIT_CALIPER, do nothing.
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);

            UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
            if (control == null) { return; }

            HitTestInfo hitTestInfo = control.HitTest(e.Location);
            if (hitTestInfo == null) { return; }

            Pane pane = hitTestInfo.Pane;
            if (pane == null) { return; }

            DataItemPlotDataBase dataItemPlotDataBase = (pane != null) ? pane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem highlightedDataItem = (dataItemPlotDataBase != null) ? dataItemPlotDataBase.GetHighlightItem() : null;
            if (highlightedDataItem == null) { return; }

            List<ISelectionDecorator> selDecorators = highlightedDataItem.ListSelectionDecorators;
            IAnnotationList alist = highlightedDataItem.DAPlotDataItemPreferences.AnnotationList;

            Pane selectedPane = control.GetSelectedPane();


            // maintained temporarily to record whether MS-MS peak was used
            // it's used in many of these functions
            m_movePeakToPeak = true;
            // Re-read on every move, hover included, so the snapping of this move and of the next
            // press follows the control's current measure mode; PointToPeak turns peak-to-peak
            // snapping off.
            if (((IUIPlotAnnotations)control).PlotCaliperMeasureMode == CaliperMeasureMode.PointToPeak)
            {
                m_movePeakToPeak = false;
            }

            if (MouseButtons.None == e.Button)      // mouse is properly up
            {
                // Hovering: the cursor comes from GetCursorType, and the pane is repainted on
                // every move.
                control.Cursor = GetCursorType(highlightedDataItem, alist, e.X, e.Y, pane);
                pane.Invalidate();
                return;
            }

            if (m_curState == CALIPER_STATE.RESIZE)
            {
                // Needs a grabbed handle, and the drag must stay on the selected pane; elsewhere
                // the move is ignored but the state stays RESIZE.
                if (m_hitGrabber != null && m_hitSelAnnotation != null && pane == selectedPane)
                {
                    Point pt = pane.ControlPointToPanePoint(new Point(e.X, e.Y));
                    double x, y;
                    pane.PointToData(pt, out x, out y);

                    double xOut, yOut;
                    // Resize receives the held handle's position, the raw pixel position and the
                    // snapped data point together.
                    WalkSpectraMarker.FindPoint(highlightedDataItem, x, m_movePeakToPeak, out xOut, out yOut);

                    IAnnotation anno = alist.GetAnnotationWithID(m_hitSelAnnotation.AnnotationID);
                    (anno as DeltaMassCaliper).Resize(pane, m_hitGrabber.Position, e.X, e.Y, xOut, yOut);
                    // Marks that mouse up must raise a change event; no event is raised per move.
                    m_throwChangeEvent = true;

                    control.Invalidate();
                }

                return;
            }

            // A new caliper only follows the pointer while it is on the selected pane and in a
            // different pixel column from the press; a purely vertical move leaves it unchanged,
            // its height included.
            if (e.Button == MouseButtons.Left && m_curState == CALIPER_STATE.ADD_CALIPER &&
                pane == selectedPane && e.X != m_lastClickedPoint.X)
            {
                // The anchor is converted and snapped again on each move from the stored press
                // pixel, together with the current point.
                System.Drawing.Point ptCurrent = pane.ControlPointToPanePoint(new Point(e.X, e.Y));
                System.Drawing.Point ptPrev = pane.ControlPointToPanePoint(new Point(m_lastClickedPoint.X, m_lastClickedPoint.Y));

                double xCurrent, yCurrent;
                pane.PointToData(ptCurrent, out xCurrent, out yCurrent);

                double xPrev, yPrev;
                pane.PointToData(ptPrev, out xPrev, out yPrev);

                double xOutCurrentNear, yOutCurrentNear;
                double xOutPrevNear, yOutPrevNear;

                WalkSpectraMarker.FindPoint(highlightedDataItem, xCurrent, m_movePeakToPeak, out xOutCurrentNear, out yOutCurrentNear);
                WalkSpectraMarker.FindPoint(highlightedDataItem, xPrev, m_movePeakToPeak, out xOutPrevNear, out yOutPrevNear);

                // Ends are ordered so that Start has the lower x. Example: the press snaps to x =
                // 500.2 and the pointer snaps to x = 480.1, giving Start 480.1 and End 500.2.
                if (xOutCurrentNear < xOutPrevNear)
                {
                    m_deltaMassCaliper.StartDataX = xOutCurrentNear;
                    m_deltaMassCaliper.StartDataY = yOutCurrentNear;
                    m_deltaMassCaliper.EndDataX = xOutPrevNear;
                    m_deltaMassCaliper.EndDataY = yOutPrevNear;
                }
                else
                {
                    m_deltaMassCaliper.StartDataX = xOutPrevNear;
                    m_deltaMassCaliper.StartDataY = yOutPrevNear;
                    m_deltaMassCaliper.EndDataX = xOutCurrentNear;
                    m_deltaMassCaliper.EndDataY = yOutCurrentNear;
                }
                // Height follows the pointer's y in data units, not the snapped point's y.
                m_deltaMassCaliper.CaliperHeight = yCurrent;
                control.Invalidate();
                return;
            }
        }

        /// <summary>
        /// Commits a caliper being added, raises the change event left by a resize, and resets to
        /// NONE unless it returns early because no control or highlighted item is found.
        /// </summary>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);

            UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
            IUIPlotAnnotations controlPA = control;
            if (control == null) { return; }

            HitTestInfo hitTestInfo = control.HitTest(e.Location);
            Pane pane = (hitTestInfo != null) ? hitTestInfo.Pane : null;


            Pane selectedPane = control.GetSelectedPane();
            // A release point off the selected pane, or outside any pane, is replaced by the
            // selected pane, so a drag that ends elsewhere still commits or reports its change.
            if (pane != selectedPane)
            {
                pane = control.GetSelectedPane();
            }

            DataItemPlotDataBase dataItemPlotDataBase = (pane != null) ? pane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem highlightedDataItem = (dataItemPlotDataBase != null) ? dataItemPlotDataBase.GetHighlightItem() : null;
            if (highlightedDataItem == null) { return; }

            List<ISelectionDecorator> selDecorators = highlightedDataItem.ListSelectionDecorators;

            IAnnotationList alist = highlightedDataItem.DAPlotDataItemPreferences.AnnotationList;

            // Built once and shared by both possible events below; the third argument is false
            // here, unlike in OnMouseDoubleClick.
            UIUpdateAnnotationEventArgs args = new UIUpdateAnnotationEventArgs(highlightedDataItem.IDataItem.ItemID, highlightedDataItem.DAPlotDataItemPreferences.AnnotationList, false);
            if (e.Button == MouseButtons.Left && m_curState == CALIPER_STATE.ADD_CALIPER)
            {
                DeltaMassCaliper tempDeltaMassCaliper;
                // The copy's class is chosen by the control's caliper type at release time, the
                // same test OnMouseDown made at press time.
                if (controlPA.PlotCaliperType == CaliperType.Aa)
                {
                    AminoAcidCaliper aaCaliper = new AminoAcidCaliper(m_deltaMassCaliper as AminoAcidCaliper);
                    tempDeltaMassCaliper = aaCaliper;
                }
                else if (controlPA.PlotCaliperType == CaliperType.Mod)
                {
                    ModificationCaliper modCaliper = new ModificationCaliper(m_deltaMassCaliper as ModificationCaliper);
                    tempDeltaMassCaliper = modCaliper;
                }
                else
                {
                    tempDeltaMassCaliper = new DeltaMassCaliper(m_deltaMassCaliper);
                }

                // The uncommitted caliper is removed before a unique ID is computed, so the list
                // passed to GetUniqueAnnotationID no longer holds the Id -1 entry.
                alist.Annotations.Remove(m_deltaMassCaliper);
                // A caliper whose ends snapped to the same x is dropped: nothing is added,
                // selected or reported. Example: a press and a release at two pixels that both
                // snap to x = 500.2 leave no caliper.
                if (tempDeltaMassCaliper.StartDataX != tempDeltaMassCaliper.EndDataX)
                {
                    tempDeltaMassCaliper.Id = control.GetUniqueAnnotationID(alist.Annotations);
                    tempDeltaMassCaliper.CaliperPrecisionType = highlightedDataItem.IPlotPreferences.PrecisionType;
                    tempDeltaMassCaliper.CaliperPrecisionDigits = highlightedDataItem.IPlotPreferences.PrecisionDigits;
                    alist.Annotations.Add(tempDeltaMassCaliper);

                    // The committed caliper becomes the only selection.
                    ClearSelectionList(highlightedDataItem.ListSelectionDecorators);
                    ISelectionDecorator sd1 = new CaliperSelectionDecorator();
                    sd1.AnnotationID = tempDeltaMassCaliper.Id;
                    highlightedDataItem.ListSelectionDecorators.Add(sd1);
                    control.ThrowChangeAnnotationEvent(args);
                }
            }

            // Set by resize moves; it is raised once per drag and cleared so a later release does
            // not report it again.
            if (m_throwChangeEvent)
            {
                control.ThrowChangeAnnotationEvent(args);
                m_throwChangeEvent = false;
            }

            this.m_curState = CALIPER_STATE.NONE;
        }

        /// <summary>
        /// Delete removes every selected caliper of the highlighted item in the pane under the last
        /// mouse-down point, not under the current pointer. Ctrl+A asks the control to select all
        /// annotations.
        /// </summary>
        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(sender, e);
            if (e.KeyCode == Keys.Delete)
            {
                UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
                if (control == null) { return; }

                // The pane comes from the last press; a Delete before any press hit-tests the
                // default point (0,0).
                HitTestInfo hitTestInfo = control.HitTest(m_lastClickedPoint);
                if (hitTestInfo == null) { return; }

                Pane pane = hitTestInfo.Pane;
                if (pane == null) { return; }

                DataItemPlotDataBase dataItemPlotDataBase = (pane != null) ? pane.PlotData as DataItemPlotDataBase : null;
                DAPlotDataItem highlightedDataItem = (dataItemPlotDataBase != null) ? dataItemPlotDataBase.GetHighlightItem() : null;
                if (highlightedDataItem == null) { return; }

                IAnnotationList alist = highlightedDataItem.DAPlotDataItemPreferences.AnnotationList;

                List<ISelectionDecorator> tempDecorators = new List<ISelectionDecorator>();
                int deletedCount = 0;
                // Annotations are deleted inside this loop, but their decorators are collected and
                // removed in a second loop, because removing from the list being enumerated would
                // make the foreach throw.
                foreach (ISelectionDecorator sel in highlightedDataItem.ListSelectionDecorators)
                {
                    IAnnotation anno = alist.GetAnnotationWithID(sel.AnnotationID);
                    // Only decorators pointing at calipers are affected; selections of other
                    // annotation types stay.
                    if (anno is DeltaMassCaliper)
                    {
                        alist.Delete(anno);
                        tempDecorators.Add(sel);
                        deletedCount++;
                    }
                }

                // throw a change event for each deleted annotation; in the majority of cases there will only be one.
                foreach (ISelectionDecorator sel in tempDecorators)
                {
                    // One change event is raised per deleted caliper, each with fresh args built
                    // after all deletions.
                    highlightedDataItem.ListSelectionDecorators.Remove(sel);
                    UIUpdateAnnotationEventArgs args = new UIUpdateAnnotationEventArgs(highlightedDataItem.IDataItem.ItemID, highlightedDataItem.DAPlotDataItemPreferences.AnnotationList, false);
                    control.ThrowChangeAnnotationEvent(args);
                }

                // repaint control
                control.Invalidate();
            }
            else if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                (sender as UIUpdateDisplayPlotControlBase).SelectAllAnnotations();
            }
        }

        /// <summary>
        /// Get cursor type at a specific location of control
        /// </summary>
        /// <param name="da"></param>
        /// <param name="annotations"></param>
        /// <param name="xcc"></param>
        /// <param name="ycc"></param>
        /// <param name="pane"></param>
        /// <returns></returns>
        private Cursor GetCursorType(DAPlotDataItem da, IAnnotationList annotations, int xcc, int ycc, Pane pane)
        {
            // Cursor priority: a handle of a selected caliper gives that handle's cursor, the body
            // of a selected caliper gives SizeAll, then any caliper under the point gives SizeAll,
            // and anything else gives Cross.
            Cursor cur;

            // The whole lookup runs only when something is selected; with an empty selection the
            // cursor is Cross, even over a caliper.
            if (da.ListSelectionDecorators != null && da.ListSelectionDecorators.Count > 0)
            {
                foreach (ISelectionDecorator sel in da.ListSelectionDecorators)
                {
                    IAnnotation anno = annotations.GetAnnotationWithID(sel.AnnotationID);
                    if (anno is DeltaMassCaliper)
                    {
                        // Handles are tested through the decorator, the body through the
                        // annotation and the pane.
                        IGrabHandle grabber = sel.IsHit(xcc, ycc, annotations);
                        if (grabber != null)
                        {
                            cur = grabber.DecoratorCursor;
                            return cur;
                        }
                        else
                        {
                            if (anno.IsHit(xcc, ycc, pane))
                            {
                                return System.Windows.Forms.Cursors.SizeAll;
                            }
                        }
                    }
                }

                // Second pass over all calipers, selected or not, so an unselected caliper under
                // the pointer shows SizeAll while some other selection exists.
                if (da.DAPlotDataItemPreferences.AnnotationList != null && da.DAPlotDataItemPreferences.AnnotationList.Annotations != null && da.DAPlotDataItemPreferences.AnnotationList.Annotations.Count > 0)
                {
                    foreach (IAnnotation anno in da.DAPlotDataItemPreferences.AnnotationList.Annotations)
                    {
                        if (anno is DeltaMassCaliper && anno.IsHit(xcc, ycc, pane))
                        {
                            return System.Windows.Forms.Cursors.SizeAll;
                        }
                    }
                }
            }

            return System.Windows.Forms.Cursors.Cross;
        }

        // if the mouse event occurs on a grabhandle then (a) determine which one it is on and (b) return it
        // case where clicked on annotation is not handled by this method
        private bool IsGrabHandleOp(Pane pane, MouseEventArgs e, List<ISelectionDecorator> decorators, IAnnotationList annotations, out ISelectionDecorator whichDecorator, out IGrabHandle whichGrabHandle)
        {
            // if the mouse is on the resize handle for a selected annotation then e's location should intersect with something returned by IsHit
            if (e.Button == MouseButtons.Left && decorators != null)
            {
                // The first selected caliper, in decorator order, whose handle or body is hit
                // decides. A handle hit returns true; a body hit returns false but still reports
                // the decorator, with whichGrabHandle left null by the failed handle test.
                foreach (ISelectionDecorator sel in decorators)
                {
                    IAnnotation anno = annotations.GetAnnotationWithID(sel.AnnotationID);
                    if (anno is DeltaMassCaliper)
                    {
                        whichGrabHandle = sel.IsHit(e.X, e.Y, annotations);
                        if (whichGrabHandle != null)
                        {
                            whichDecorator = sel;
                            return true;
                        }
                        else
                        {
                            if (anno.IsHit(e.X, e.Y, pane))
                            {
                                whichDecorator = sel;
                                return false;
                            }
                        }
                    }
                }
            }

            // No selected caliper was hit, or the button is not left; both out parameters must
            // still be assigned on this path.
            whichDecorator = null;
            whichGrabHandle = null;
            return false;
        }

        /// <summary>
        /// Returns the first hit caliper in annotation-list order, or null; other annotation types
        /// are never returned, and where calipers overlap, the earlier one in the list wins.
        /// </summary>
        private IAnnotation GetHitAnnotation(IAnnotationList alist, int xcc, int ycc, Pane pane)
        {
            foreach (IAnnotation anno in alist.Annotations)
            {
                if (anno is DeltaMassCaliper)
                {
                    if (anno.IsHit(xcc, ycc, pane))
                    {
                        return anno;
                    }
                }
            }

            return null;
        }

        private void ClearSelectionList(List<ISelectionDecorator> selDecorators)
        {
            // A null list is left alone; otherwise the list object itself is emptied, so every
            // holder of ListSelectionDecorators sees the change.
            if (selDecorators != null)
            {
                selDecorators.Clear();
            }
        }

        /// <summary>
        /// NONE between gestures; ADD_CALIPER while a new caliper is dragged; EDIT_CALIPER after a
        /// right press on a caliper, which OnMouseMove ignores; RESIZE after a left press on a
        /// caliper, which resizes only if a grab handle was pressed.
        /// </summary>
        public enum CALIPER_STATE
        {
            NONE,
            ADD_CALIPER,
            EDIT_CALIPER,
            RESIZE,
        }
    }
}
