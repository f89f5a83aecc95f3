/*
 * Draws and hit-tests the selection marks of a plot annotation: a dotted frame around its body and
 * small square handles the user can drag. A decorator keeps only the annotation's ID and looks the
 * annotation up in the list passed to each call, so it never holds the annotation itself. Each
 * subclass builds its handles from the rectangle and points the annotation stored when it was last
 * drawn. IsHit and Draw rebuild the same handle list, so what is drawn is what can be grabbed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A square the user drags on a selected annotation.</summary>
    public class GrabHandle : IGrabHandle
    {
        /// <summary>Half the side of a handle in pixels.</summary>
        public const int HalfSize = 3;

        private readonly GrabHandlePosition m_position;
        private readonly Point m_center;

        public GrabHandle(GrabHandlePosition position, Point center)
        {
            m_position = position;
            m_center = center;
        }

        public GrabHandlePosition Position
        {
            get { return m_position; }
        }

        public Point Center
        {
            get { return m_center; }
        }

        public Rectangle Bounds
        {
            // A square of 2*HalfSize+1 pixels centred on the point, with the centre pixel in the
            // middle: a centre of (10, 20) covers x 7 to 13 and y 17 to 23.
            get { return new Rectangle(m_center.X - HalfSize, m_center.Y - HalfSize, 2 * HalfSize + 1, 2 * HalfSize + 1); }
        }

        public virtual Cursor DecoratorCursor
        {
            get
            {
                // Corner handles get diagonal cursors and edge handles straight ones; any other
                // position, such as the pointer head, falls back to the hand.
                switch (m_position)
                {
                    case GrabHandlePosition.TopLeft:
                    case GrabHandlePosition.BottomRight:
                        return Cursors.SizeNWSE;
                    case GrabHandlePosition.TopRight:
                    case GrabHandlePosition.BottomLeft:
                        return Cursors.SizeNESW;
                    case GrabHandlePosition.Top:
                    case GrabHandlePosition.Bottom:
                        return Cursors.SizeNS;
                    case GrabHandlePosition.Left:
                    case GrabHandlePosition.Right:
                        return Cursors.SizeWE;
                    default:
                        return Cursors.Hand;
                }
            }
        }

        public void Draw(Graphics graphics)
        {
            Rectangle bounds = Bounds;
            graphics.FillRectangle(Brushes.White, bounds);
            graphics.DrawRectangle(Pens.Black, bounds);
        }
    }

    /// <summary>The handle at the tip of an anchored annotation's pointer: dragging it moves the tip.</summary>
    public class PointerHeadGrabHandle : GrabHandle
    {
        public PointerHeadGrabHandle(Point tip)
            : base(GrabHandlePosition.PointerHead, tip)
        {
        }

        public override Cursor DecoratorCursor
        {
            get { return Cursors.Hand; }
        }
    }

    /// <summary>
    /// The frame and handles of a selected annotation, placed by the annotation's last drawing.
    /// </summary>
    public abstract class SelectionDecoratorBase : ISelectionDecorator
    {
        /// <summary>
        /// The decorator's only state; pointing it at another annotation means setting this ID.
        /// </summary>
        private int m_annotationId;

        public int AnnotationID
        {
            get { return m_annotationId; }
            set { m_annotationId = value; }
        }

        /// <summary>The handles of the annotation as it was last drawn.</summary>
        protected abstract List<GrabHandle> Handles(GenericAnnotation annotation);

        /// <summary>
        /// Resolves the ID anew on every call and yields null when the list is missing, the ID is
        /// gone, or the annotation is not a GenericAnnotation.
        /// </summary>
        private GenericAnnotation Annotation(IAnnotationList annotations)
        {
            return annotations == null ? null : annotations.GetAnnotationWithID(m_annotationId) as GenericAnnotation;
        }

        public IGrabHandle IsHit(int xcc, int ycc, IAnnotationList annotations)
        {
            GenericAnnotation annotation = Annotation(annotations);
            // An empty body rectangle means the annotation has no laid-out position yet, so there
            // is nothing to hit.
            if (annotation == null || annotation.BodyRectangle.IsEmpty)
            {
                return null;
            }
            // Handles are tested in list order and the first match wins, so a handle added earlier
            // takes precedence where squares overlap.
            foreach (GrabHandle handle in Handles(annotation))
            {
                Rectangle bounds = handle.Bounds;
                // Grows the square by one pixel on each side so a click just beside the drawn
                // outline still grabs it: bounds (7, 17, 7, 7) become (6, 16, 9, 9).
                bounds.Inflate(1, 1);
                if (bounds.Contains(xcc, ycc))
                {
                    return handle;
                }
            }
            return null;
        }

        public void Draw(Graphics graphics, Pane pane, IAnnotationList annotations)
        {
            GenericAnnotation annotation = Annotation(annotations);
            if (graphics == null || annotation == null || annotation.BodyRectangle.IsEmpty)
            {
                return;
            }
            // The pen is created per call and disposed at the end of the block, since a GDI+ pen
            // holds an unmanaged handle.
            using (Pen pen = new Pen(Color.CornflowerBlue))
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                // The frame is drawn before the handles, so the handles paint over its dotted
                // line.
                graphics.DrawRectangle(pen, Frame(annotation));
            }
            foreach (GrabHandle handle in Handles(annotation))
            {
                handle.Draw(graphics);
            }
        }

        protected virtual Rectangle Frame(GenericAnnotation annotation)
        {
            return annotation.BodyRectangle;
        }

        protected static void AddPointerHandle(List<GrabHandle> handles, GenericAnnotation annotation)
        {
            // No handle is added when the pointer was not drawn, so a hidden pointer cannot be
            // grabbed.
            if (annotation.PointerDrawn)
            {
                handles.Add(new PointerHeadGrabHandle(annotation.TipPoint));
            }
        }

        protected static void AddFrameHandles(List<GrabHandle> handles, Rectangle r)
        {
            // Integer division truncates the midpoints: for a rectangle (0, 0, 101, 51), Right is
            // 101 and Bottom 51, so midX is 50 and midY is 25. Handles are added clockwise from
            // the top-left corner.
            int midX = (r.Left + r.Right) / 2, midY = (r.Top + r.Bottom) / 2;
            handles.Add(new GrabHandle(GrabHandlePosition.TopLeft, new Point(r.Left, r.Top)));
            handles.Add(new GrabHandle(GrabHandlePosition.Top, new Point(midX, r.Top)));
            handles.Add(new GrabHandle(GrabHandlePosition.TopRight, new Point(r.Right, r.Top)));
            handles.Add(new GrabHandle(GrabHandlePosition.Right, new Point(r.Right, midY)));
            handles.Add(new GrabHandle(GrabHandlePosition.BottomRight, new Point(r.Right, r.Bottom)));
            handles.Add(new GrabHandle(GrabHandlePosition.Bottom, new Point(midX, r.Bottom)));
            handles.Add(new GrabHandle(GrabHandlePosition.BottomLeft, new Point(r.Left, r.Bottom)));
            handles.Add(new GrabHandle(GrabHandlePosition.Left, new Point(r.Left, midY)));
        }
    }

    /// <summary>A selected text: its frame and the handle of its pointer (text is not resized).</summary>
    public class TextSelectionDecorator : SelectionDecoratorBase
    {
        protected override List<GrabHandle> Handles(GenericAnnotation annotation)
        {
            List<GrabHandle> handles = new List<GrabHandle>();
            // The list is empty when no pointer is drawn, so IsHit then never returns a handle for
            // a text.
            AddPointerHandle(handles, annotation);
            return handles;
        }
    }

    /// <summary>A selected image: its frame, eight resize handles and the handle of its pointer.</summary>
    public class ImageSelectionDecorator : SelectionDecoratorBase
    {
        protected override List<GrabHandle> Handles(GenericAnnotation annotation)
        {
            List<GrabHandle> handles = new List<GrabHandle>();
            // The pointer handle goes first, so it wins over a frame handle at the same spot in
            // IsHit.
            AddPointerHandle(handles, annotation);
            AddFrameHandles(handles, annotation.BodyRectangle);
            return handles;
        }
    }

    /// <summary>A selected caliper: handles at its two ends (move them) and on its bar (raise or lower it).</summary>
    public class CaliperSelectionDecorator : SelectionDecoratorBase
    {
        protected override List<GrabHandle> Handles(GenericAnnotation annotation)
        {
            List<GrabHandle> handles = new List<GrabHandle>();
            // An annotation that is not a DeltaMassCaliper gets no handles, so it is framed but
            // offers nothing to grab.
            DeltaMassCaliper caliper = annotation as DeltaMassCaliper;
            if (caliper != null)
            {
                handles.Add(new GrabHandle(GrabHandlePosition.Left, caliper.StartPoint));
                handles.Add(new GrabHandle(GrabHandlePosition.Right, caliper.EndPoint));
                // The bar handle sits midway between the two ends at the bar's height: ends at x
                // 100 and 201 put it at x 150.
                handles.Add(new GrabHandle(GrabHandlePosition.Top, new Point((caliper.StartPoint.X + caliper.EndPoint.X) / 2, caliper.BarY)));
            }
            return handles;
        }
    }
}
