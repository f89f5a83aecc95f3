using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Something a user put on a plot pane: a text, an image or a caliper. Its body sits at a data
    /// point (anchored, with an optional pointer to a data point) or at a place of the pane given
    /// in percent of its size (floating).
    /// </summary>
    public interface IAnnotation : ICloneable
    {
        /// <summary>Id of the annotation within its list.</summary>
        int Id { get; set; }

        AnnotationType Type { get; set; }

        /// <summary>X of the body (data units).</summary>
        double BodyXDC { get; set; }

        /// <summary>Y of the body (data units).</summary>
        double BodyYDC { get; set; }

        /// <summary>Width of the body (pixels).</summary>
        double BodyW { get; set; }

        /// <summary>Height of the body (pixels).</summary>
        double BodyH { get; set; }

        AnchoredProperties AnchoredProperties { get; }

        FloatingProperties FloatingProperties { get; }

        /// <summary>The normalization of the data the annotation is drawn over (set before each drawing).</summary>
        INormalizationInfo NormalizationInformation { get; set; }

        /// <summary>Whether the point (control pixels) is on the annotation.</summary>
        bool IsHit(int xcc, int ycc, Pane pane);

        /// <summary>Whether the annotation lies within the rectangle (control pixels).</summary>
        bool IsHit(Rectangle rectangle, Pane pane);

        /// <summary>Draws the annotation on the pane.</summary>
        void Draw(Graphics graphics, Pane pane, Rectangle paneRectangle);
    }

    /// <summary>The annotations of a data item.</summary>
    public interface IAnnotationList : ICloneable
    {
        List<IAnnotation> Annotations { get; }

        /// <summary>The annotation with the id, or null.</summary>
        IAnnotation GetAnnotationWithID(int id);

        /// <summary>Removes the annotation.</summary>
        void Delete(IAnnotation annotation);

        /// <summary>
        /// A new annotation of the category (a copy of the given one when it is not null) with an
        /// id not used in the list; it is not added.
        /// </summary>
        IAnnotation CreateAndInit(AnnotationCategory category, IAnnotation annotation);
    }

    /// <summary>A caliper: an annotation that measures the difference between two points of a spectrum.</summary>
    public interface ICaliper : IAnnotation
    {
        double StartDataX { get; set; }

        double EndDataX { get; set; }
    }

    /// <summary>Where a grab handle sits on a selected annotation.</summary>
    public enum GrabHandlePosition
    {
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        BottomLeft,
        Left,
        PointerHead,
    }

    /// <summary>A handle of a selected annotation the user drags (to resize it or move its pointer).</summary>
    public interface IGrabHandle
    {
        GrabHandlePosition Position { get; }

        /// <summary>The cursor shown over the handle.</summary>
        Cursor DecoratorCursor { get; }
    }

    /// <summary>The frame and grab handles drawn around a selected annotation.</summary>
    public interface ISelectionDecorator
    {
        /// <summary>Id of the annotation selected.</summary>
        int AnnotationID { get; set; }

        /// <summary>The grab handle at the point (control pixels), or null.</summary>
        IGrabHandle IsHit(int xcc, int ycc, IAnnotationList annotations);

        void Draw(Graphics graphics, Pane pane, IAnnotationList annotations);
    }

    /// <summary>
    /// Orientation of an annotation's text or image. The spellings of the text, image and caliper
    /// panels name the same turns.
    /// </summary>
    public enum Orientation
    {
        Unknown = -1,
        Undefined = Unknown,
        Invalid = Unknown,
        None = Unknown,
        /// <summary>Not turned.</summary>
        Normal = 0,
        Horizontal = Normal,
        RotateNoneFlipNone = Normal,
        /// <summary>Turned a quarter counter-clockwise (read bottom to top).</summary>
        Vertical = 1,
        VerticalLeftHandSide = Vertical,
        Rotate270FlipNone = Vertical,
        /// <summary>Turned a quarter clockwise (read top to bottom).</summary>
        Normal_Reversed = 2,
        VerticalRightHandSide = Normal_Reversed,
        Rotate90FlipNone = Normal_Reversed,
    }

    /// <summary>The head of an annotation's pointer.</summary>
    public enum PointerTip
    {
        Unknown = -1,
        Stubby = 0,
        Arrow = 1,
    }
}
