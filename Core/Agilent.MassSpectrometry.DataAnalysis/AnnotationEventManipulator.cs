namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Windows.Forms;

    using Agilent.MassSpectrometry.EventManipulating;
    using Agilent.MassSpectrometry.EventManipulating.Model;
    using Agilent.MassSpectrometry.GUI.Plot;

    /// <summary>
    /// Implements the annotation of mass spectral data
    /// </summary>    
    public class AnnotationEventManipulator : MovingCaretEventManipulator
    {     
        private const int GHOST_ANNOTATION_WIDTH = 5;

        private Point m_lastClickedPoint;                
        private Point m_selectionRectangleStartPoint;             
        private Rectangle m_ghostAnnotation;
        private double m_lastMouseClickXDC;
        private int m_peaklabelTextOffset;
        private ANNOTATION_STATE m_curState;

        private IGrabHandle m_hitGrabber;
        private ISelectionDecorator m_hitSelAnnotation;

        /// Variables related to adding and editing an annotation
        private double m_annotationX;
        private double m_AnnotationY;
        private double m_pointerTipX;
        private double m_pointerTipY;
        private double m_relativeAnnotationX;
        private double m_relativeAnnotationY;
        private bool m_isAnnotationToBeEdited;

        private bool m_throwChangeEvent;
        
        /// <summary>
        /// Trace switch
        /// </summary>
        protected static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("AnnotationEventManipulator", "AnnotationEventManipulator debugging");
                

        public enum ANNOTATION_STATE
        {
            NONE,
            ADD_ANNOTATION,
            EDIT_ANNOTATION,
            MOVE_POINTER,
            MOVE_BODY,
            RESIZE,
            LASSO_SELECT,
        }

        #region Constructors
        /// <summary>
        /// Constructor - invokes the base class ctor and registers a handler 
        /// for the plot's pane drawing events.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="plot">The plot.</param>
        public AnnotationEventManipulator(IEventContext context,PlotControl plot)
            : base(context)
        {            
            m_ghostAnnotation = new Rectangle();
            m_ghostAnnotation.Width = GHOST_ANNOTATION_WIDTH;
            m_ghostAnnotation.Height = GHOST_ANNOTATION_WIDTH;

            // register handler for pane drawing events
            plot.DrawPane += new EventHandler<Agilent.MassSpectrometry.GUI.Plot.Events.DrawPaneEventArgs>(OnDrawPane);
        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region private 
        /// <summary>
        /// Handles the plot's pane drawing event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Agilent.MassSpectrometry.GUI.Plot.Events.DrawPaneEventArgs"/> instance containing the event data.</param>
        private void OnDrawPane(object sender, Agilent.MassSpectrometry.GUI.Plot.Events.DrawPaneEventArgs e) { }
        
        /// <summary>
        /// Parse a annotation list to look for the annotation that is hit
        /// </summary>
        /// <param name="alist">Annotation list</param>
        /// <param name="xcc">X cc of control</param>
        /// <param name="ycc">y cc of control</param>
        /// <param name="pane">pane</param>
        /// <returns></returns>
        private IAnnotation GetHitAnnotation(IAnnotationList alist, int xcc, int ycc, Pane pane)
        {
            foreach (IAnnotation annotation in alist.Annotations)
            {
                if (annotation.IsHit(xcc, ycc, pane) == true)
                    return annotation;
            }

            return null;
        }

        private void ClearSelectionList(System.Collections.Generic.List<ISelectionDecorator> selDecorators)
        {
            if (selDecorators != null)
                selDecorators.Clear();                    
        }

        /// <summary>
        /// Check if this is a grab handle operation. If so then return the selection decorator where the
        /// hit took place. Otherwise return null
        /// </summary>
        /// <param name="decorators"></param>
        /// <param name="annotations"></param>
        /// <param name="whichDecorator"></param>
        /// <param name="whichGrabHandle"></param>
        /// <returns></returns>
        private bool IsGrabHandleOp(Pane pane, MouseEventArgs e, System.Collections.Generic.List<ISelectionDecorator> decorators, IAnnotationList annotations,
        out ISelectionDecorator whichDecorator, out IGrabHandle whichGrabHandle)
        {
            // Only a left button can start a grab-handle or body operation, and the decorators are
            // tried in list order, so the first selected annotation whose handle or body is hit
            // wins.
            if (e.Button == MouseButtons.Left && decorators != null)
            {
                foreach (ISelectionDecorator d in decorators)
                {
                    // get the corresponding annotation and ound in spectral space
                    IAnnotation annotation = annotations.GetAnnotationWithID(d.AnnotationID);
                    // Decorators whose annotation is missing or of another kind are skipped, so a
                    // stale ID left in the selection list cannot be hit-tested.
                    if ((annotation is ImageAnnotation || annotation is TextAnnotation) == false)
                        continue;

                    whichGrabHandle = d.IsHit(e.X, e.Y, annotations);
                    if (whichGrabHandle != null)
                    {
                        whichDecorator = d;
                        return true;
                    }
                    else
                    {
                        // A body hit returns false but still hands back the decorator; OnMouseDown
                        // uses that non-null decorator to start a move of the already selected
                        // annotation rather than a resize.
                        if (annotation.IsHit(e.X, e.Y, pane) == true)
                        {
                            whichDecorator = d;
                            return false;
                        }
                    }                               
                }
            }

            whichDecorator = null;
            // The out parameters must both be assigned on every path, so the no-hit case clears
            // them here; callers read a null decorator as "no selected annotation under the
            // cursor".
            whichGrabHandle = null;
            return false;
        }

        /// <summary>
        /// Converts a position given in percent of the pane size into data coordinates. For
        /// example, 50 and 25 percent of a 400 by 200 pane give the pixel (200, 50), which is then
        /// mapped to data space.
        /// </summary>
        private static void UpdateBodyPosition(double xpct, double ypct, Pane pane, out double xDC, out double yDC)
        {                        
            double xDCAnnotation = (xpct / 100) * pane.Bounds.Width;
            double yDCAnnotation = (ypct / 100) * pane.Bounds.Height;

            // The pixel position is truncated to whole pixels before it is mapped to data space,
            // so sub-pixel precision is lost.
            Point annotationPoint = new Point((int)xDCAnnotation, (int)yDCAnnotation);
            pane.PointToData(annotationPoint, out xDC, out yDC);   
        }

        /// <summary>
        /// Create a selection rectangle and update the selection list
        /// </summary>
        /// <param name="e"></param>
        /// <param name="pane"></param>
        private void LassoSelect(MouseEventArgs e, Pane pane, DAPlotDataItem dAPlotDataItem)
        {
            UIUpdateDisplayPlotControlBase control = pane.PlotControl as UIUpdateDisplayPlotControlBase;
            Agilent.MassSpectrometry.GUI.Plot.Pane selectedPane = control.GetSelectedPane();

            // A lasso is only applied to the pane that is selected at the moment; if the selection
            // moved to another pane mid-drag, the move is ignored.
            if (selectedPane != pane)
            {
                // Pane changed in the middle of an operation. Just return now
                return;
            }
                       
            Rectangle selrect = new Rectangle();
            selrect.Width = e.X - m_selectionRectangleStartPoint.X;
            selrect.Height = e.Y - m_selectionRectangleStartPoint.Y;
            // The drag can run in any direction, so a negative width or height is flipped and the
            // origin taken from the current point. For example, a start X of 100 and a current X
            // of 60 give X 60 and width 40.
            if (selrect.Width < 0)
            {
                selrect.Width *= -1;
                selrect.X = e.X;
            }
            else
                selrect.X = m_selectionRectangleStartPoint.X;

            if (selrect.Height < 0)
            {
                selrect.Height *= -1;
                selrect.Y = e.Y;
            }
            else
                selrect.Y = m_selectionRectangleStartPoint.Y;

            // Add slection rectangle the dataitem so that it can be persisted
            dAPlotDataItem.SelectionRectangle = new Rectangle(selrect.X,selrect.Y,selrect.Width,selrect.Height);                                   
            // The selection is rebuilt from scratch on every mouse move, so shrinking the lasso
            // also deselects annotations that fall outside it.
            ClearSelectionList(dAPlotDataItem.ListSelectionDecorators);
                        
            foreach (IAnnotation d in dAPlotDataItem.DAPlotDataItemPreferences.AnnotationList.Annotations)
            {
                if (d.IsHit(selrect, pane) == true)
                {
                    ISelectionDecorator decorator = null;
                    if (d is TextAnnotation)
                        decorator = new TextSelectionDecorator();
                    else if (d is ImageAnnotation)
                        decorator = new ImageSelectionDecorator();

                    // Only text and image annotations can be selected; hits on any other
                    // annotation kind are ignored.
                    if (decorator == null)
                        continue;

                    decorator.AnnotationID = d.Id;                       
                    dAPlotDataItem.ListSelectionDecorators.Add(decorator);
                }
            }
        }

        /// <summary>
        /// Picks the cursor for the current mouse position: a grab handle's own cursor first, then
        /// a move cursor over a selected or unselected text or image annotation, and otherwise the
        /// cross.
        /// </summary>
        private Cursor GetCursorType(DAPlotDataItem da, IAnnotationList annotations, int xcc, int ycc, Pane pane)
        {
            // Selected annotations are checked before the whole list so that a grab handle, which
            // may lie outside the annotation body, takes priority.
            foreach (ISelectionDecorator d in da.ListSelectionDecorators)
            {
                // get the corresponding annotation and ound in spectral space
                IAnnotation annotation = annotations.GetAnnotationWithID(d.AnnotationID);
                if ((annotation is ImageAnnotation || annotation is TextAnnotation) == false)
                    continue;

                IGrabHandle grabber = d.IsHit(xcc, ycc, annotations);
                if (grabber != null)
                    return grabber.DecoratorCursor;
                else
                {
                    if (annotation.IsHit(xcc, ycc, pane) == true)
                        return Cursors.SizeAll;
                }                               
            }

            // Check if this belongs to the annotation list but is not selected
            foreach (IAnnotation ann in da.DAPlotDataItemPreferences.AnnotationList.Annotations)
            {
                if (ann is TextAnnotation || ann is ImageAnnotation)
                {
                    if (ann.IsHit(xcc, ycc, pane) == true)
                        return Cursors.SizeAll;
                }
            }
                        
            return Cursors.Cross;
        }
        #endregion

        #region public
        
        public override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {            
            base.OnMouseDoubleClick(sender, e);

            UIUpdateDisplayPlotControlBase plot = sender as UIUpdateDisplayPlotControlBase;
            if (plot == null)
                return;

            Agilent.MassSpectrometry.GUI.Plot.HitTestInfo hti = plot.HitTest(e.Location);
            if (hti == null)
                return;

            // nothing is hit
            if (hti.Pane == null)
                return;

            Agilent.MassSpectrometry.GUI.Plot.Pane p = hti.Pane;
            DataItemPlotDataBase plotData = (p != null) ? p.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem da = (plotData != null) ? plotData.GetHighlightItem() : null;
            if (da == null)
                return;

            // retrieve annotation list
            IAnnotationList annotationList = da.DAPlotDataItemPreferences.AnnotationList;
            System.Collections.Generic.List<ISelectionDecorator> decorators = da.ListSelectionDecorators;

            // The operation code to create a UI Update annotation argument
            UIUpdateAnnotationEventArgs uiUpdateAnnotationEventArgs = new UIUpdateAnnotationEventArgs(
                da.ItemID, annotationList, true);
             

            // If an existing annotation is double clicked then return
            //
            IAnnotation annotationAtClickPoint = GetHitAnnotation(annotationList, e.X, e.Y, p);                           
            if (annotationAtClickPoint != null)
            {
                // double clicked on a new annotation
                if (annotationAtClickPoint is ImageAnnotation || annotationAtClickPoint is TextAnnotation)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // If an annotation is selected then throw event. This should pop up the control panel
                        if (decorators != null && decorators.Count > 0)
                        {
                            foreach (ISelectionDecorator d in decorators)
                            {
                                if (d.AnnotationID == annotationAtClickPoint.Id)
                                {
                                    // double clicked on the annotation that has been selected recently. Simply throw event and
                                    // do not change anything in the decorators
                                    plot.ThrowChangeAnnotationEvent(uiUpdateAnnotationEventArgs);
                                    return;
                                }
                            }
                        }

                        // no grab handles are hit. Therefore clear selection list
                        ClearSelectionList(da.ListSelectionDecorators);
                        ISelectionDecorator decorator = null;
                        if (annotationAtClickPoint is ImageAnnotation)
                            decorator = new ImageSelectionDecorator();
                        else
                            decorator = new TextSelectionDecorator();

                        decorator.AnnotationID = annotationAtClickPoint.Id;
                        da.ListSelectionDecorators.Add(decorator);
                        m_hitSelAnnotation = decorator;

                        // At this time the Annotation menu is enabled. Therefore the notes can be edited.
                        plot.ThrowChangeAnnotationEvent(uiUpdateAnnotationEventArgs);
                    }
                }
            }           
        }

        /// <summary>
        /// Overidden to implement annotation editing
        /// </summary>
        /// <param name="sender">Sender of the event is the control hosting the event manipulator</param>
        /// <param name="e">Event arguments</param>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {            
            base.OnMouseDown(sender, e);

            try
            {
                // reset the flag just in case an earlier throw was left unchecked due to some error
                // This flag is eventually set by checking for grab handles or text body hits
                m_curState = ANNOTATION_STATE.NONE;
                m_lastClickedPoint = new Point(e.X, e.Y);
                m_isAnnotationToBeEdited = false;
                m_throwChangeEvent = false;
                
                UIUpdateDisplayPlotControlBase plot = sender as UIUpdateDisplayPlotControlBase;
                bool bShiftPress = false;
                if (plot == null)
                    return;

                Agilent.MassSpectrometry.GUI.Plot.HitTestInfo hti = plot.HitTest(e.Location);
                if (hti == null)
                    return;

                // nothing is hit
                if (hti.Pane == null)
                    return;

                Agilent.MassSpectrometry.GUI.Plot.Pane p = hti.Pane;
                // A press in a pane that is not selected selects that pane first, so later
                // handlers that compare against the selected pane treat it as the active one.
                if (p != plot.GetSelectedPane())
                {
                    // Select the pane first
                    SelectPanes(plot, e, false);                                                            
                }

                if ((Control.ModifierKeys & Keys.Shift) != 0)
                    bShiftPress = true;
                              
                DataItemPlotDataBase plotData = (p != null)? p.PlotData as DataItemPlotDataBase : null;
                DAPlotDataItem da = (plotData != null) ? plotData.GetHighlightItem() : null;
                if (da == null)
                    return;

                // retrieve annotation list and selection info from data item
                IAnnotationList annotationList = da.DAPlotDataItemPreferences.AnnotationList;
                System.Collections.Generic.List<ISelectionDecorator> decorators = da.ListSelectionDecorators;                

                /// Work out the true pointer position
                Point pControl = p.ControlPointToPanePoint(new Point(e.X, e.Y));
                double xdc, ydc;
                p.PointToData(pControl, out xdc, out ydc);
                double XDC, YDC;
                WalkSpectraMarker.FindPoint(da, xdc, false, out XDC, out YDC);
                Point tp = p.DataToPoint(XDC, YDC);
                Point toRet = p.PanePointToControlPoint(tp);


                // check if the hit point is on a grab handle.  Then set a grab handle operation
                bool bGrabHandleOp = IsGrabHandleOp(p,e,decorators, annotationList,out m_hitSelAnnotation, out m_hitGrabber);                                
                // Grab handles are checked before anything else, so a handle lying over another
                // annotation is still resized or moved rather than that annotation being selected.
                if (bGrabHandleOp == true)
                {         
                   // A pointer-head handle moves the pointer tip; every other handle resizes.
                   if (m_hitGrabber is PointerHeadGrabHandle)   
                       m_curState = ANNOTATION_STATE.MOVE_POINTER;
                   else
                       m_curState = ANNOTATION_STATE.RESIZE;
                    return;
                }

                // This is for a drag move of already selected annotation
                if (m_hitSelAnnotation != null && e.Button == MouseButtons.Left)
                {
                    m_curState = ANNOTATION_STATE.MOVE_BODY;                    
                    return;
                }

                // An annotation has been clicked on
                IAnnotation annotationAtClickPoint = GetHitAnnotation(annotationList, e.X, e.Y, p);                                
                if (annotationAtClickPoint != null)
                {
                    // Clicking an annotation cancels any lasso start point.
                    m_selectionRectangleStartPoint.X = 0;
                    m_selectionRectangleStartPoint.Y = 0;

                    if (e.Button == MouseButtons.Right && annotationAtClickPoint is TextAnnotation)
                    {
                        m_curState = ANNOTATION_STATE.EDIT_ANNOTATION;
                        m_isAnnotationToBeEdited = true;

                        TextAnnotation tAnnotation = annotationAtClickPoint as TextAnnotation;
                        // The state goes back to NONE straight away; only m_isAnnotationToBeEdited
                        // records the right-click, and RightClickOnAnnotation exposes it to the
                        // caller.
                        m_curState = ANNOTATION_STATE.NONE;

                        // If this is a edit opearation where some grab handles are hit then just return
                        // Also if the object is already in the list then return
                        if (decorators != null && decorators.Count > 0)
                        {
                            // A right-click on an annotation that is already selected leaves the
                            // selection unchanged.
                            foreach (ISelectionDecorator d in decorators)
                            {
                                if (d is TextSelectionDecorator && d.AnnotationID == tAnnotation.Id)
                                    return;
                            }
                        }

                        // no grab handles are hit. Therefore clear selection list
                        if (bShiftPress == false)
                            ClearSelectionList(da.ListSelectionDecorators);

                        TextSelectionDecorator selDecorator = new TextSelectionDecorator();
                        selDecorator.AnnotationID = tAnnotation.Id;
                        da.ListSelectionDecorators.Add(selDecorator);                        
                        plot.Invalidate();
                        return;
                    }
                    else if (e.Button == MouseButtons.Right && annotationAtClickPoint is ImageAnnotation)
                    {
                        m_curState = ANNOTATION_STATE.EDIT_ANNOTATION;
                        m_isAnnotationToBeEdited = true;

                        ImageAnnotation iAnnotation = annotationAtClickPoint as ImageAnnotation;
                        m_curState = ANNOTATION_STATE.NONE;


                        // If this is a edit opearation where some grab handles are hit then just return
                        // also if the object is already in the list then return
                        if (decorators != null && decorators.Count > 0)
                        {
                            foreach (ISelectionDecorator d in decorators)
                            {
                                if (d is ImageSelectionDecorator && d.AnnotationID == iAnnotation.Id)
                                    return;
                            }
                        }

                        // no grab handles are hit. Therefore clear selection list
                        if (bShiftPress == false)
                            ClearSelectionList(da.ListSelectionDecorators);
                        
                        ImageSelectionDecorator selDecorator = new ImageSelectionDecorator();
                        selDecorator.AnnotationID = iAnnotation.Id;
                        da.ListSelectionDecorators.Add(selDecorator);                        
                        plot.Invalidate();
                        
                        return;                       
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        // no grab handles are hit. Therefore clear selection list; Only if the shift key is not pressed
                        if (bShiftPress == false)                        
                            ClearSelectionList(da.ListSelectionDecorators);

                        ISelectionDecorator decorator = null;
                        if (annotationAtClickPoint is ImageAnnotation)
                            decorator = new ImageSelectionDecorator();
                        else
                            decorator = new TextSelectionDecorator();
                        

                        decorator.AnnotationID = annotationAtClickPoint.Id;
                        da.ListSelectionDecorators.Add(decorator);
                        m_hitSelAnnotation = decorator;                        
                        // A left press on an unselected annotation selects it and starts a move at
                        // once, so it can be dragged in a single gesture.
                        m_curState = ANNOTATION_STATE.MOVE_BODY;                               
                        plot.Invalidate();
                        return;                        
                    }
                }

                // no grab handles are hit. Therefore clear selection list
                ClearSelectionList(da.ListSelectionDecorators);

                // All other hits will add an Image or text annotation
                if (e.Button == MouseButtons.Right)
                {                    
                    // show right click menu to annotate
                    m_curState = ANNOTATION_STATE.ADD_ANNOTATION;                    
                    Point toMic = new Point(e.X,e.Y);
                    Point toMicPane = p.ControlPointToPanePoint(toMic);                   
                    p.PointToData(toMicPane, out xdc, out ydc);
                    // The data position of the new annotation is rounded to two decimals, for
                    // example 512.3456 becomes 512.35.
                    this.AnnotationX = System.Math.Round(xdc, 2);
                    this.AnnotationY = System.Math.Round(ydc, 2);
                    this.PointerTipX = XDC;
                    this.PointerTipY = YDC;
                    // Stores the press position as a percentage of the pane size. For example,
                    // pane X 150 in a pane 600 wide gives 25.
                    this.RelativeAnnotationX = ((double)toMicPane.X / (double)p.Bounds.Width) * 100.0d;
                    this.RelativeAnnotationY = ((double)toMicPane.Y / (double)p.Bounds.Height) * 100.0d;
                    Graphics p1 = plot.CreateGraphics();                                    
                    // The add state only lasts for this handler; the stored position properties
                    // are what remains for the caller to read.
                    m_curState = ANNOTATION_STATE.NONE;
                }
                else if (e.Button == MouseButtons.Left)
                {
                    // left click is generally a selection rectangle drawing. If an already existing object is being re-drawn
                    // its properties can be edited
                    m_curState = ANNOTATION_STATE.LASSO_SELECT;                    
                    // The lasso start is kept in control coordinates, the same space as the later
                    // mouse positions in LassoSelect.
                    m_selectionRectangleStartPoint = new Point(e.X, e.Y);
                    return;
                }
               
                m_selectionRectangleStartPoint = new Point(0, 0);
            }
            catch (Exception)
            {
                m_curState = ANNOTATION_STATE.NONE;
            }
        }

        protected override EventManipulator CreateShiftEventManipulator(Axis axis, Point startPoint)
        {
            return new DAPlotShiftEventManipulator(base.EventContext, axis, startPoint);
        }
        
        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(sender, e);

            if (e.KeyCode == Keys.Delete)
            {               
                UIUpdateDisplayPlotControlBase plot = sender as UIUpdateDisplayPlotControlBase;
                if (plot == null)
                    return;

                // Delete works on the pane under the last press, not on where the cursor is now.
                Agilent.MassSpectrometry.GUI.Plot.HitTestInfo hti = plot.HitTest(m_lastClickedPoint);
                if (hti == null)
                    return;

                // nothing is hit
                if (hti.Pane == null)
                    return;

                Agilent.MassSpectrometry.GUI.Plot.Pane p = hti.Pane;
                DataItemPlotDataBase plotData = (p != null) ? p.PlotData as DataItemPlotDataBase : null;
                DAPlotDataItem da = (plotData != null) ? plotData.GetHighlightItem() : null;
                if (da == null)
                    return;

                // retrieve annotation list
                IAnnotationList annotationList = da.DAPlotDataItemPreferences.AnnotationList;                

                System.Collections.Generic.List<ISelectionDecorator> lstDec = new System.Collections.Generic.List<ISelectionDecorator>();
                int count = 0;
                // Every selected annotation is removed from the list first; the matching
                // decorators are collected and removed afterwards, because removing them from the
                // list while it is being iterated would throw.
                foreach (ISelectionDecorator d in da.ListSelectionDecorators)
                {
                    IAnnotation annotation = annotationList.GetAnnotationWithID(d.AnnotationID);
                    annotationList.Delete(annotation);
                    lstDec.Add(d);
                    ++count;
                }

                // Remove the stored selection decorators in a separate loop
                foreach (ISelectionDecorator d in lstDec)
                    da.ListSelectionDecorators.Remove(d);

                // Some annotation have been deleted. Throw event. Notigy the data item
                UIUpdateAnnotationEventArgs uiUpdateAnnotationEventArgs  = new UIUpdateAnnotationEventArgs(
                    da.IDataItem.ItemID, da.DAPlotDataItemPreferences.AnnotationList, false);

                plot.ThrowChangeAnnotationEvent(uiUpdateAnnotationEventArgs);
                plot.Invalidate(); 
                
                return;
            }
            else if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                (sender as UIUpdateDisplayPlotControlBase).SelectAllAnnotations();
            }
        }       

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);

            UIUpdateDisplayPlotControlBase plot = sender as UIUpdateDisplayPlotControlBase;
            if (plot == null)
                return;

            Agilent.MassSpectrometry.GUI.Plot.HitTestInfo hti = plot.HitTest(e.Location);
            if (hti == null)
                return;

            // nothing is hit
            if (hti.Pane == null)
            {
                // Releasing outside any pane still clears the lasso rectangle and crosshair on the
                // selected pane, so none stays drawn.
                Agilent.MassSpectrometry.GUI.Plot.Pane p1 = plot.GetSelectedPane();
                DataItemPlotDataBase plotData1 = (p1 != null) ? p1.PlotData as DataItemPlotDataBase : null;
                DAPlotDataItem da1 = (plotData1 != null) ? plotData1.GetHighlightItem() : null;
                if (da1 != null)
                {
                    if (m_throwChangeEvent == true)
                    {
                        // throw a change event when the drag moving or resizing is complete so that the annotation may be persisted
                        plot.ThrowChangeAnnotationEvent(new UIUpdateAnnotationEventArgs(da1.IDataItem.ItemID, da1.DAPlotDataItemPreferences.AnnotationList, false));
                        m_throwChangeEvent = false;
                    }
                    // A rectangle at (-1, -1) with zero size stands for "no selection rectangle".
                    da1.SelectionRectangle = new Rectangle(-1, -1, 0, 0);
                    da1.CrossPoints = null;
                    plot.Invalidate();
                }

                return;
            }

            Agilent.MassSpectrometry.GUI.Plot.Pane p = hti.Pane;
            DataItemPlotDataBase plotData = (p != null) ? p.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem da = (plotData != null) ? plotData.GetHighlightItem() : null;
            if (da == null)
                return;

            // The change event fires once, when the drag is released, rather than on every mouse
            // move, so listeners save the annotation only after a move or resize.
            if (m_throwChangeEvent == true)
            {
                // throw a change event when the drag moving or resizing is complete so that the annotation may be persisted
                UIUpdateAnnotationEventArgs uiUpdateAnnotationEventArgs = new UIUpdateAnnotationEventArgs(da.IDataItem.ItemID, da.DAPlotDataItemPreferences.AnnotationList, false);

                plot.ThrowChangeAnnotationEvent(uiUpdateAnnotationEventArgs);
                m_throwChangeEvent = false;
            }
            da.SelectionRectangle = new Rectangle(-1, -1, 0, 0);
            da.CrossPoints = null;
            plot.Invalidate();
            
            // Every release ends the current gesture, even when the release falls outside a data
            // item.
            m_curState = ANNOTATION_STATE.NONE;            
        }

        protected override void OnDragPlotArea(PlotControl control, Point startPoint, HitTestInfo hti, MouseEventArgs e)
        {
            Keys key = Control.ModifierKeys;

            // If it's right click dragging for zooming, do the actual thing directly, not let shift event mnipulator handle it.
            if (MouseButtons.Right == e.Button && (key & Keys.Shift) == 0 && (key & Keys.Control) == 0)
            {
                base.OnDragPlotArea(control, startPoint, hti, e);
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {            
            base.OnMouseMove(sender, e);

            UIUpdateDisplayPlotControlBase plot = sender as UIUpdateDisplayPlotControlBase;
            if (plot == null)
                return;

            Agilent.MassSpectrometry.GUI.Plot.HitTestInfo hti = plot.HitTest(e.Location);
            if (hti == null)
                return;


            Agilent.MassSpectrometry.GUI.Plot.Pane selectedPane = plot.GetSelectedPane();
            // Moving off the selected pane clears its crosshair and lasso, and nothing else is
            // done for this move.
            if (hti.Pane == null || (hti.Pane != selectedPane))
            {
                DataItemPlotDataBase currplotData = (selectedPane != null) ? selectedPane.PlotData as DataItemPlotDataBase : null;
                DAPlotDataItem currda = (currplotData != null) ? currplotData.GetHighlightItem() : null;
                if (currda != null)
                {
                    currda.CrossPoints = null;
                    currda.SelectionRectangle = new Rectangle(-1, -1, 0, 0);                

                }
                // nothing is hit
                return;
            }

            // Make the cross hair wide
            Agilent.MassSpectrometry.GUI.Plot.Pane p = hti.Pane;
            Point mouseClickConPoint = p.ControlPointToPanePoint(new Point(e.X, e.Y));
            Rectangle rLeftTop = p.PlotArea.Bounds;

            // The X position is clamped to the plot area, so the stored data X never falls outside
            // the visible axis range.
            if ( mouseClickConPoint.X < rLeftTop.Left)
                mouseClickConPoint.X = rLeftTop.Left;

            if ( mouseClickConPoint.X > rLeftTop.Right )
                mouseClickConPoint.X = rLeftTop.Right;                

            double xdcClick, ydcClick;
            p.PointToData(mouseClickConPoint, out xdcClick, out ydcClick);
            m_lastMouseClickXDC = xdcClick;
            p.Invalidate();

            // Find the cross-hair snap point
            Point pControl = hti.Pane.ControlPointToPanePoint(new Point(e.X, e.Y));

            double xdc, ydc;
            hti.Pane.PointToData(pControl, out xdc, out ydc);

            DataItemPlotDataBase plotData = (p != null) ? p.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem da = (plotData != null) ? plotData.GetHighlightItem() : null;
            if (da == null)
                return;

            // Get annotation list and selection infor from data item
            System.Collections.Generic.List<ISelectionDecorator> decorators = da.ListSelectionDecorators;
            IAnnotationList annotationList = da.DAPlotDataItemPreferences.AnnotationList;

            da.CrossPoints = null;
            // With no button held, only the cursor shape and the crosshair are updated; the drag
            // states below apply only while a button is pressed.
            if (e.Button == MouseButtons.None)
            {
                plot.Cursor = GetCursorType(da, annotationList, e.X, e.Y, p);

                // The crosshair is drawn only when no annotation or handle lies under the cursor
                // and the cursor is inside the plot area of the selected pane.
                if (plot.Cursor == Cursors.Cross)
                {
                    if (p == selectedPane)
                    {
                        Point userPoint = p.ControlPointToPanePoint(new Point(e.X, e.Y));
                        if (userPoint.X >= rLeftTop.Left && userPoint.X <= rLeftTop.Right &&
                           userPoint.Y >= rLeftTop.Top && userPoint.Y <= rLeftTop.Bottom)
                        {
                            // Draw a cross-hair
                           Point[] points = new Point[4];

                            if (e.X >= p.Bounds.Left)
                            {
                                // The crosshair spans the whole pane: two points for the
                                // horizontal line at the cursor Y and two for the vertical line at
                                // the cursor X.
                                points[0] = new Point(p.Bounds.Right, e.Y);
                                points[1] = new Point(p.Bounds.Left, e.Y);
                                points[2] = new Point(e.X, p.Bounds.Top);
                                points[3] = new Point(e.X, p.Bounds.Bottom);

                                da.CrossPoints = points;
                            }
                        }
                    }

                    
                }

                return;
            }
            else if (m_curState == ANNOTATION_STATE.LASSO_SELECT)
            {
                plot.Invalidate();
                LassoSelect(e, p, da);
                return;
            }
            else if (m_curState == ANNOTATION_STATE.RESIZE)
            {
                // Only image annotations can be resized here; a resize handle on a text annotation
                // changes nothing.
                if (p == selectedPane && m_hitGrabber != null && m_hitSelAnnotation != null)
                {
                    IAnnotation tann = annotationList.GetAnnotationWithID(m_hitSelAnnotation.AnnotationID);
                    if (tann is ImageAnnotation)
                    {
                        (tann as ImageAnnotation).Resize(p, m_hitGrabber.Position, e.X, e.Y);
                        m_throwChangeEvent = true;
                        plot.Invalidate();
                    }
                }
                return;
            }
            else if (m_curState == ANNOTATION_STATE.MOVE_POINTER)
            {
                if (m_hitGrabber != null && m_hitSelAnnotation != null )
                {
                    double XP, YP;
                    // The tip X snaps to the spectrum at the clamped cursor X, while the tip Y
                    // follows the unclamped cursor Y rather than the snapped value.
                    WalkSpectraMarker.FindPoint(da, xdcClick, false, out XP,out YP);
                    IAnnotation tann = annotationList.GetAnnotationWithID(m_hitSelAnnotation.AnnotationID);
                    GenericAnnotation ganno = tann as GenericAnnotation;
                    if (ganno != null)
                    {
                        ganno.AnchoredProperties.TipDataX = XP;
                        ganno.AnchoredProperties.TipDataY = ydc;
                        m_throwChangeEvent = true;
                    }
                }
                return;
            }
            else if (m_curState == ANNOTATION_STATE.MOVE_BODY)
            {
                if (m_hitSelAnnotation != null)
                {
                    foreach (ISelectionDecorator d in decorators)
                    {
                        // get the corresponding annotation and found in spectral space
                        IAnnotation tann = annotationList.GetAnnotationWithID(d.AnnotationID);
                        GenericAnnotation ganno = tann as GenericAnnotation;
                        if (ganno != null)
                        {
                            // The offset is measured from the previous mouse position, not from
                            // where the drag began, and every selected annotation is shifted by
                            // the same amount in pixel space.
                            int xDelta = e.X - m_lastClickedPoint.X;
                            int yDelta = e.Y - m_lastClickedPoint.Y;

                            Point bodyPoint = p.DataToPoint(ganno.BodyXDC, ganno.BodyYDC);
                            bodyPoint.X += xDelta;
                            bodyPoint.Y += yDelta;
                            double xdc1, ydc1;
                            p.PointToData(bodyPoint, out xdc1, out ydc1);
                            ganno.BodyXDC = xdc1;
                            ganno.BodyYDC = ydc1;
                            ganno.UpdateFloatPosition(p, bodyPoint);                            
                            m_throwChangeEvent = true;                            
                        }
                    }
                }
                // save this state
                m_lastClickedPoint.X = e.X;
                m_lastClickedPoint.Y = e.Y;

                return;
            }
            
            plot.Invalidate();
        }

        protected override void SetControlCursor(PlotControl control, HitTestInfo hitTestInfo)
        {
            if (hitTestInfo != null)
            {
                // Over a grab handle the base class does not set the cursor, so the cursor chosen
                // in OnMouseMove is kept.
                if (HitTestType.GRABHANDLE == hitTestInfo.Type)
                {
                    // Do nothing and leave it to OnMouseMove function
                    return;
                }
            }

            base.SetControlCursor(control, hitTestInfo);
        }

        /// <summary>
        /// Property to get X of Annotation in relative percentage terms
        /// </summary>
        public double AnnotationX
        {
            get { return m_annotationX; }
            set { m_annotationX = value; }
        }

        /// <summary>
        /// Property to get Y of Annotation in relative percentage terms
        /// </summary>
        public double AnnotationY
        {
            get { return m_AnnotationY; }
            set { m_AnnotationY = value; }
        }

        /// <summary>
        /// Property to get X of tip of Pointer
        /// </summary>
        public double PointerTipX
        {
            get { return m_pointerTipX; }
            set { m_pointerTipX = value; }
        }

        /// <summary>
        /// Property to get Y of tip of Pointer
        /// </summary>
        public double PointerTipY
        {
            get { return m_pointerTipY; }
            set { m_pointerTipY = value; }
        }

        /// <summary>
        /// Property to get X of Annotation in percentage terms realtive to plot area
        /// </summary>
        public double RelativeAnnotationX
        {
            get { return m_relativeAnnotationX; }
            set { m_relativeAnnotationX = value; }
        }

        /// <summary>
        /// Property to get Y of Annotation in percentage terms realtive to plot area
        /// </summary>
        public double RelativeAnnotationY
        {
            get { return m_relativeAnnotationY; }
            set { m_relativeAnnotationY = value; }
        }
        /// <summary>
        /// Property to find if an existing annotation is right clicked on
        /// </summary>
        public bool RightClickOnAnnotation
        {
            get { return m_isAnnotationToBeEdited; }
        }
        #endregion
    }
}
