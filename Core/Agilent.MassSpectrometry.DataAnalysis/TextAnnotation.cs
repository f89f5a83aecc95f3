/*
 * Defines two plot annotations, a text and a picture, that give the GenericAnnotation base their
 * body's size and paint it. BodySize measures the body, and DrawBody paints into the body
 * rectangle it is given. Both treat the same orientations as turned through
 * TextAnnotation.IsTurned and swap width and height for them. The picture is read from disk lazily
 * and cached per path. It can be resized by its grab handles, which also updates its scale
 * percentages.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A text put on a plot: its words, colour, font style and size, and turn.</summary>
    [Serializable]
    public class TextAnnotation : GenericAnnotation
    {
        /// <summary>
        /// Never null, because the setter turns null into an empty string; GetHashCode and the
        /// length test in BodySize rely on that.
        /// </summary>
        private string m_text = string.Empty;
        private Color m_textColor = Color.Black;
        private FontStyle m_fontStyle = FontStyle.Regular;
        private float m_fontSize = 8.25f;

        public TextAnnotation()
        {
        }

        public TextAnnotation(TextAnnotation source)
            : base(source)
        {
            if (source != null)
            {
                m_text = source.m_text;
                m_textColor = source.m_textColor;
                m_fontStyle = source.m_fontStyle;
                m_fontSize = source.m_fontSize;
            }
        }

        public string Text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public Color TextColor
        {
            get { return m_textColor; }
            set { m_textColor = value; }
        }

        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { m_fontStyle = value; }
        }

        /// <summary>Font size in points (float.MaxValue in a merged annotation: sizes differ).</summary>
        public float FontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        internal Font CreateFont()
        {
            // Sizes outside the open range (0, 200) fall back to 8.25 points, which catches the
            // float.MaxValue marker of a merged annotation and a zero size. The caller owns the
            // returned font and must dispose it.
            float size = (m_fontSize > 0 && m_fontSize < 200) ? m_fontSize : 8.25f;
            return new Font(FontFamily.GenericSansSerif, size, m_fontStyle);
        }

        internal static bool IsTurned(Orientation orientation)
        {
            // Vertical and Normal_Reversed are drawn a quarter turn from horizontal; every other
            // orientation is drawn straight.
            return orientation == Orientation.Vertical || orientation == Orientation.Normal_Reversed;
        }

        protected override Size BodySize(Graphics graphics)
        {
            // An empty text is measured as a single space, so the body still gets one line's
            // height to draw and hit.
            string text = m_text.Length == 0 ? " " : m_text;
            SizeF size;
            using (Font font = CreateFont())
            {
                // Without a Graphics the size comes from TextRenderer, whose measure can differ
                // slightly from what DrawString uses.
                if (graphics != null)
                {
                    size = graphics.MeasureString(text, font);
                }
                else
                {
                    size = System.Windows.Forms.TextRenderer.MeasureText(text, font);
                }
            }
            // Rounds up so the text is not clipped: 40.2 by 13.6 becomes 41 by 14, and a turned
            // text then becomes 14 by 41.
            Size body = new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
            if (IsTurned(AnnotationOrientation))
            {
                body = new Size(body.Height, body.Width);
            }
            // Stores the size already swapped for a turned text, that is, as it appears on screen.
            base.BodyW = body.Width;
            base.BodyH = body.Height;
            return body;
        }

        protected override void DrawBody(Graphics graphics, Rectangle body)
        {
            // An empty colour is drawn black rather than not at all.
            Color color = m_textColor.IsEmpty ? Color.Black : m_textColor;
            using (Font font = CreateFont())
            using (Brush brush = new SolidBrush(color))
            {
                DrawText(graphics, m_text, font, brush, body, AnnotationOrientation);
            }
        }

        /// <summary>Draws text into a rectangle, turned as the orientation says.</summary>
        internal static void DrawText(Graphics graphics, string text, Font font, Brush brush, Rectangle body, Orientation orientation)
        {
            if (!IsTurned(orientation))
            {
                graphics.DrawString(text, font, brush, body.Location);
                return;
            }
            // The transform is saved and restored in finally, so the rotation never leaks into
            // later drawing on the same Graphics, even if DrawString throws.
            GraphicsState state = graphics.Save();
            try
            {
                if (orientation == Orientation.Vertical)
                {
                    // Read bottom to top.
                    graphics.TranslateTransform(body.Left, body.Bottom);
                    // With the origin at the body's bottom-left and a -90 degree turn, the text
                    // runs upward and its lines stack to the right, filling the swapped body.
                    graphics.RotateTransform(-90);
                }
                else
                {
                    // Read top to bottom.
                    graphics.TranslateTransform(body.Right, body.Top);
                    // With the origin at the body's top-right and a 90 degree turn, the text runs
                    // downward and its lines stack to the left.
                    graphics.RotateTransform(90);
                }
                graphics.DrawString(text, font, brush, 0, 0);
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        public override object Clone()
        {
            return new TextAnnotation(this);
        }

        public override bool Equals(object obj)
        {
            TextAnnotation other = obj as TextAnnotation;
            return base.Equals(obj) && other.m_text == m_text && other.m_textColor == m_textColor
                && other.m_fontStyle == m_fontStyle && other.m_fontSize == m_fontSize;
        }

        public override int GetHashCode()
        {
            // Hashes only the text besides the base; equal annotations have equal text, so the
            // hash stays consistent with Equals.
            return base.GetHashCode() ^ m_text.GetHashCode();
        }
    }

    /// <summary>
    /// An image put on a plot, read from a file; its size in pixels (BodyW, BodyH) and in percent
    /// of the image's own size, and whether the two scale together.
    /// </summary>
    [Serializable]
    public class ImageAnnotation : GenericAnnotation
    {
        /// <summary>
        /// Never null, because the setter turns null into an empty string.
        /// </summary>
        private string m_filePath = string.Empty;
        private bool m_lockAspectRatio = true;
        /// <summary>
        /// Percent of the picture's own pixel size, recomputed by Resize; 100 means the natural
        /// size.
        /// </summary>
        private double m_scaleWidthPercent = 100.0;
        private double m_scaleHeightPercent = 100.0;
        /// <summary>
        /// The loaded picture and the path it came from act as a cache. They are left out of
        /// serialization and not copied by the copy constructor. Each object therefore reloads on
        /// first use, because a null m_imagePath never equals m_filePath.
        /// </summary>
        [NonSerialized]
        private Image m_image;
        [NonSerialized]
        private string m_imagePath;

        public ImageAnnotation()
        {
        }

        public ImageAnnotation(ImageAnnotation source)
            : base(source)
        {
            if (source != null)
            {
                m_filePath = source.m_filePath;
                m_lockAspectRatio = source.m_lockAspectRatio;
                m_scaleWidthPercent = source.m_scaleWidthPercent;
                m_scaleHeightPercent = source.m_scaleHeightPercent;
            }
        }

        public string FilePath
        {
            get { return m_filePath; }
            set { m_filePath = value ?? string.Empty; }
        }

        public bool LockAspectRatio
        {
            get { return m_lockAspectRatio; }
            set { m_lockAspectRatio = value; }
        }

        public double ScaleWidthPercent
        {
            get { return m_scaleWidthPercent; }
            set { m_scaleWidthPercent = value; }
        }

        public double ScaleHeightPercent
        {
            get { return m_scaleHeightPercent; }
            set { m_scaleHeightPercent = value; }
        }

        /// <summary>The image of the file (null when it cannot be read, e.g. a structure file).</summary>
        private Image LoadImage()
        {
            // Reloads only when the path has changed, so repeated layout and painting read the
            // file once.
            if (m_imagePath != m_filePath)
            {
                m_imagePath = m_filePath;
                if (m_image != null)
                {
                    // The old picture is disposed before the new load, so its GDI+ handle is
                    // released even if the new load fails.
                    m_image.Dispose();
                    m_image = null;
                }
                try
                {
                    if (m_filePath.Length > 0 && File.Exists(m_filePath)
                        && string.Compare(Path.GetExtension(m_filePath), ".mol", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // The picture is copied into a Bitmap and the loaded one disposed, because
                        // Image.FromFile keeps the file locked while that image lives.
                        using (Image fromFile = Image.FromFile(m_filePath))
                        {
                            m_image = new Bitmap(fromFile);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any read failure, such as a corrupt or non-image file, leaves null, so
                    // DrawBody shows the placeholder.
                    m_image = null;
                }
            }
            return m_image;
        }

        protected override Size BodySize(Graphics graphics)
        {
            Image image = LoadImage();
            // A width that is unset (zero, negative or infinite) takes the picture's natural
            // width; a width already set is kept.
            if ((BodyW <= 0 || double.IsInfinity(BodyW)) && image != null)
            {
                BodyW = image.Width;
            }
            if ((BodyH <= 0 || double.IsInfinity(BodyH)) && image != null)
            {
                BodyH = image.Height;
            }
            // With no picture and no stored size, each side falls back to 48 pixels.
            int width = (BodyW > 0 && !double.IsInfinity(BodyW)) ? (int)BodyW : 48;
            int height = (BodyH > 0 && !double.IsInfinity(BodyH)) ? (int)BodyH : 48;
            // BodyW and BodyH hold the unturned picture's size, so a turned body swaps them: 200
            // by 100 becomes 100 by 200.
            if (TextAnnotation.IsTurned(AnnotationOrientation))
            {
                return new Size(height, width);
            }
            return new Size(width, height);
        }

        protected override void DrawBody(Graphics graphics, Rectangle body)
        {
            Image image = LoadImage();
            if (image == null)
            {
                // A file that is no picture (or is missing) shows as a frame with its name.
                using (Pen pen = new Pen(Color.Gray))
                {
                    graphics.DrawRectangle(pen, body);
                }
                using (Font font = new Font(FontFamily.GenericSansSerif, 7f))
                {
                    graphics.DrawString(Path.GetFileName(m_filePath), font, Brushes.Gray, body);
                }
                return;
            }
            if (!TextAnnotation.IsTurned(AnnotationOrientation))
            {
                graphics.DrawImage(image, body);
                return;
            }
            // RotateFlip changes an image in place, so a clone is turned and then disposed,
            // leaving the cached picture upright. Vertical turns by 270 degrees, matching text
            // read from bottom to top.
            using (Image turned = (Image)image.Clone())
            {
                turned.RotateFlip(AnnotationOrientation == Orientation.Vertical ? RotateFlipType.Rotate270FlipNone : RotateFlipType.Rotate90FlipNone);
                graphics.DrawImage(turned, body);
            }
        }

        /// <summary>
        /// Resizes the image by dragging the grab handle at the position to the point (control
        /// pixels); with the aspect ratio locked the other side follows.
        /// </summary>
        public void Resize(Pane pane, GrabHandlePosition position, int xcc, int ycc)
        {
            Rectangle body = BodyRectangle;
            if (pane == null || body.IsEmpty)
            {
                return;
            }
            // Starts from the current edges in control pixels and moves only the edges the dragged
            // handle owns; the pointer head or any other position leaves the body as it is.
            int left = body.Left, top = body.Top, right = body.Right, bottom = body.Bottom;
            switch (position)
            {
                case GrabHandlePosition.TopLeft: left = xcc; top = ycc; break;
                case GrabHandlePosition.Top: top = ycc; break;
                case GrabHandlePosition.TopRight: right = xcc; top = ycc; break;
                case GrabHandlePosition.Right: right = xcc; break;
                case GrabHandlePosition.BottomRight: right = xcc; bottom = ycc; break;
                case GrabHandlePosition.Bottom: bottom = ycc; break;
                case GrabHandlePosition.BottomLeft: left = xcc; bottom = ycc; break;
                case GrabHandlePosition.Left: left = xcc; break;
                default: return;
            }
            // Keeps at least 4 pixels per side, also when a handle is dragged past the opposite
            // edge.
            double width = Math.Max(4, right - left);
            double height = Math.Max(4, bottom - top);
            if (m_lockAspectRatio && body.Width > 0 && body.Height > 0)
            {
                // With the ratio locked, the dragged side sets the size and the other follows. A
                // 100 by 50 body (ratio 2) whose right edge is dragged 20 pixels out becomes 120
                // by 60. Dragging the top or bottom instead takes the height and scales the width.
                double ratio = (double)body.Width / body.Height;
                if (position == GrabHandlePosition.Top || position == GrabHandlePosition.Bottom)
                {
                    width = height * ratio;
                }
                else
                {
                    height = width / ratio;
                }
                // For top handles the top edge is recomputed from the bottom, so the bottom stays
                // put; left handles likewise keep the right edge, so the opposite corner does not
                // move.
                if (position == GrabHandlePosition.TopLeft || position == GrabHandlePosition.TopRight || position == GrabHandlePosition.Top)
                {
                    top = bottom - (int)height;
                }
                if (position == GrabHandlePosition.TopLeft || position == GrabHandlePosition.BottomLeft || position == GrabHandlePosition.Left)
                {
                    left = right - (int)width;
                }
            }
            bool turned = TextAnnotation.IsTurned(AnnotationOrientation);
            // Turns the screen size back into the unturned picture's size, the form BodySize
            // expects.
            BodyW = turned ? height : width;
            BodyH = turned ? width : height;
            Image image = LoadImage();
            if (image != null)
            {
                // Percentages are taken against the natural size: a body 120 pixels wide over a
                // 240-pixel picture gives 50.
                m_scaleWidthPercent = BodyW * 100.0 / image.Width;
                m_scaleHeightPercent = BodyH * 100.0 / image.Height;
            }
            // The body's corner follows the handle that moved it.
            Point corner = pane.ControlPointToPanePoint(new Point(left, top));
            double x, y;
            pane.PointToData(corner, out x, out y);
            BodyXDC = x;
            BodyYDC = y;
            UpdateFloatPosition(pane, corner);
        }

        public override object Clone()
        {
            return new ImageAnnotation(this);
        }

        public override bool Equals(object obj)
        {
            ImageAnnotation other = obj as ImageAnnotation;
            // Compares the path, the lock and both percentages after the base; the cached picture
            // takes no part.
            return base.Equals(obj) && other.m_filePath == m_filePath && other.m_lockAspectRatio == m_lockAspectRatio
                && other.m_scaleWidthPercent == m_scaleWidthPercent && other.m_scaleHeightPercent == m_scaleHeightPercent;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ m_filePath.GetHashCode();
        }
    }
}
