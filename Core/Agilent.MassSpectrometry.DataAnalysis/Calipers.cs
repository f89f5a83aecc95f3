/*
 * Draws and edits calipers that measure the X difference between two chosen points on a spectrum
 * plot. In subclasses, the calipers also name the amino acid residues or modifications whose mass
 * matches that difference. The caliper keeps its two ends and its bar height in data units. Each
 * time it is drawn or hit-tested, Layout converts them to control pixels and caches the points,
 * the bar Y and an enclosing extent, which the base annotation reads through BodyLocation and
 * BodySize. Resize is the editing entry point: a grab handle moves an end or the bar, then the
 * ends are reordered so the start keeps the smaller X. CalculateAndGenerateText is the hook that
 * subclasses override to append matched names to the formatted difference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A caliper between two points of a spectrum: a line up from each point to a bar at
    /// CaliperHeight (data units), and over the bar the difference of the two X values.
    /// </summary>
    [Serializable]
    public class DeltaMassCaliper : GenericAnnotation, ICaliper
    {
        /// <summary>Pixels the bar stands above the higher point while no height was dragged.</summary>
        private const int DefaultBarOffset = 20;

        /// <summary>
        /// The two ends in data units, X then Y; Resize reorders them so the start has the smaller
        /// X, but the public setters do not.
        /// </summary>
        private double m_startDataX;
        private double m_startDataY;
        private double m_endDataX;
        private double m_endDataY;
        /// <summary>
        /// NaN (the default) or infinity means no height was dragged, and Layout then puts the bar
        /// DefaultBarOffset pixels above the higher end.
        /// </summary>
        private double m_caliperHeight = double.NaN;
        private Color m_textColor = Color.Black;
        private FontStyle m_fontStyle = FontStyle.Regular;
        /// <summary>
        /// Default point size; CreateFont also falls back to it for sizes it rejects.
        /// </summary>
        private float m_fontSize = 8.25f;
        private Orientation m_textOrientation = Orientation.Normal;
        private DisplayPrecisionType m_precisionType = DisplayPrecisionType.DecimalPlaces;
        private int m_precisionDigits = 4;
        /// <summary>
        /// Layout caches in control pixels, rebuilt on every Layout call and not serialized, so
        /// after deserialization or cloning they stay empty until the caliper is laid out again.
        /// </summary>
        [NonSerialized]
        private Rectangle m_extent;
        [NonSerialized]
        private Point m_startPoint;
        [NonSerialized]
        private Point m_endPoint;
        [NonSerialized]
        private int m_barY;

        /// <summary>
        /// Starts as an anchored annotation with the pointer hidden; both ends sit at the data
        /// origin and the height is NaN until set.
        /// </summary>
        public DeltaMassCaliper()
        {
            Type = AnnotationType.Anchored;
            AnchoredProperties.ShowPointer = false;
        }

        public DeltaMassCaliper(DeltaMassCaliper source)
            : base(source)
        {
            // With a null source no caliper fields are copied, and the type and pointer are set as
            // in the parameterless constructor.
            if (source == null)
            {
                Type = AnnotationType.Anchored;
                AnchoredProperties.ShowPointer = false;
                return;
            }
            // Copies the data-unit geometry and the style only; the pixel caches are left for the
            // next Layout to rebuild.
            m_startDataX = source.m_startDataX;
            m_startDataY = source.m_startDataY;
            m_endDataX = source.m_endDataX;
            m_endDataY = source.m_endDataY;
            m_caliperHeight = source.m_caliperHeight;
            m_textColor = source.m_textColor;
            m_fontStyle = source.m_fontStyle;
            m_fontSize = source.m_fontSize;
            m_textOrientation = source.m_textOrientation;
            m_precisionType = source.m_precisionType;
            m_precisionDigits = source.m_precisionDigits;
        }

        public double StartDataX
        {
            get { return m_startDataX; }
            set { m_startDataX = value; }
        }

        public double StartDataY
        {
            get { return m_startDataY; }
            set { m_startDataY = value; }
        }

        public double EndDataX
        {
            get { return m_endDataX; }
            set { m_endDataX = value; }
        }

        public double EndDataY
        {
            get { return m_endDataY; }
            set { m_endDataY = value; }
        }

        /// <summary>Y (data units) of the bar; NaN: a little above the higher point.</summary>
        public double CaliperHeight
        {
            get { return m_caliperHeight; }
            set { m_caliperHeight = value; }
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

        public float FontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public Orientation TextOrientation
        {
            get { return m_textOrientation; }
            set { m_textOrientation = value; }
        }

        public DisplayPrecisionType CaliperPrecisionType
        {
            get { return m_precisionType; }
            set { m_precisionType = value; }
        }

        public int CaliperPrecisionDigits
        {
            get { return m_precisionDigits; }
            set { m_precisionDigits = value; }
        }

        /// <summary>The caliper's start point (control pixels) of the last drawing.</summary>
        public Point StartPoint
        {
            get { return m_startPoint; }
        }

        /// <summary>The caliper's end point (control pixels) of the last drawing.</summary>
        public Point EndPoint
        {
            get { return m_endPoint; }
        }

        /// <summary>Y (control pixels) of the bar of the last drawing.</summary>
        public int BarY
        {
            get { return m_barY; }
        }

        /// <summary>The text over the bar: the difference end - start in the caliper's precision.</summary>
        public virtual string CalculateAndGenerateText(double startX, double endX)
        {
            // The sign is kept, so a start to the right of the end gives a negative number.
            return FormatDelta(endX - startX);
        }

        /// <summary>
        /// Formats with the string built from the precision settings; if formatting throws a
        /// FormatException, the value falls back to its default current-culture form instead of
        /// failing the drawing.
        /// </summary>
        protected string FormatDelta(double delta)
        {
            string format = BaseUtilities.GetFormatString(m_precisionType, m_precisionDigits);
            try
            {
                return delta.ToString(format, CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return delta.ToString(CultureInfo.CurrentCulture);
            }
        }

        private Font CreateFont()
        {
            // The comparison is also false for NaN, so NaN, zero, negative sizes and sizes of 200
            // or more all give 8.25 points.
            float size = (m_fontSize > 0 && m_fontSize < 200) ? m_fontSize : 8.25f;
            return new Font(FontFamily.GenericSansSerif, size, m_fontStyle);
        }

        /// <summary>
        /// Converts the ends and bar height to control pixels, measures the text and fills every
        /// layout cache; BodyLocation, BodySize, Draw and the StartPoint, EndPoint and BarY
        /// properties all read what the most recent call left.
        /// </summary>
        private void Layout(Pane pane, Graphics graphics, out Rectangle textRectangle, out string text)
        {
            m_startPoint = pane.PanePointToControlPoint(pane.DataToPoint(m_startDataX, m_startDataY));
            m_endPoint = pane.PanePointToControlPoint(pane.DataToPoint(m_endDataX, m_endDataY));
            // A smaller pixel Y is higher on screen, so the default bar sits above whichever end
            // is taller.
            int top = Math.Min(m_startPoint.Y, m_endPoint.Y);
            if (double.IsNaN(m_caliperHeight) || double.IsInfinity(m_caliperHeight))
            {
                m_barY = top - DefaultBarOffset;
            }
            else
            {
                // The start X only carries the conversion; only the Y of the converted point is
                // kept.
                m_barY = pane.PanePointToControlPoint(pane.DataToPoint(m_startDataX, m_caliperHeight)).Y;
            }
            // This call is virtual, so a subclass's matched names are part of the measured text.
            text = CalculateAndGenerateText(m_startDataX, m_endDataX);
            Size size;
            using (Font font = CreateFont())
            {
                // Hit testing passes no Graphics, so the text is then measured with TextRenderer
                // instead of Graphics.MeasureString.
                SizeF measured = graphics != null ? graphics.MeasureString(text, font) : (SizeF)System.Windows.Forms.TextRenderer.MeasureText(text, font);
                size = new Size((int)Math.Ceiling(measured.Width), (int)Math.Ceiling(measured.Height));
            }
            // For turned text, width and height swap so that the box fits the rotated text.
            if (TextAnnotation.IsTurned(m_textOrientation))
            {
                size = new Size(size.Height, size.Width);
            }
            int middle = (m_startPoint.X + m_endPoint.X) / 2;
            // The text box is centred over the middle of the two ends with its bottom 2 pixels
            // above the bar; for example, ends at (100, 300) and (200, 250) with no height give
            // top 250 and bar 230, and a 40 by 12 text gives middle 150 and box (130, 216, 40,
            // 12).
            textRectangle = new Rectangle(middle - size.Width / 2, m_barY - size.Height - 2, size.Width, size.Height);
            int left = Math.Min(Math.Min(m_startPoint.X, m_endPoint.X), textRectangle.Left);
            int right = Math.Max(Math.Max(m_startPoint.X, m_endPoint.X), textRectangle.Right);
            int extentTop = Math.Min(textRectangle.Top, m_barY);
            int bottom = Math.Max(Math.Max(m_startPoint.Y, m_endPoint.Y), m_barY);
            // The extent covers both ends, the bar and the text; in the example it runs from 100
            // to 200 across and from 216 to 300 down.
            m_extent = Rectangle.FromLTRB(left, extentTop, right, bottom);
        }

        /// <summary>
        /// Both body members report the extent of the last Layout, which is why Draw lays out
        /// before it calls base.Draw.
        /// </summary>
        protected override Point BodyLocation(Pane pane)
        {
            return m_extent.Location;
        }

        protected override Size BodySize(Graphics graphics)
        {
            return m_extent.Size;
        }

        /// <summary>
        /// Nothing is painted here; Draw paints the lines and text itself after base.Draw.
        /// </summary>
        protected override void DrawBody(Graphics graphics, Rectangle body)
        {
        }

        /// <summary>
        /// Lays out without a Graphics only to refresh the extent; the text rectangle and caption
        /// are discarded.
        /// </summary>
        protected override Rectangle HitRectangle(Pane pane)
        {
            Rectangle text;
            string caption;
            Layout(pane, null, out text, out caption);
            return m_extent;
        }

        public override void Draw(Graphics graphics, Pane pane, Rectangle paneRectangle)
        {
            // Without a graphics or a pane, nothing is laid out or drawn.
            if (graphics == null || pane == null)
            {
                return;
            }
            Rectangle textRectangle;
            string text;
            Layout(pane, graphics, out textRectangle, out text);
            base.Draw(graphics, pane, paneRectangle);
            // An empty colour falls back to black, for the pen and the brush alike.
            Color color = m_textColor.IsEmpty ? Color.Black : m_textColor;
            using (Pen pen = new Pen(color))
            {
                // Draws one upright from each end to the bar and then the bar across between the
                // two uprights.
                graphics.DrawLine(pen, m_startPoint.X, m_startPoint.Y, m_startPoint.X, m_barY);
                graphics.DrawLine(pen, m_endPoint.X, m_endPoint.Y, m_endPoint.X, m_barY);
                graphics.DrawLine(pen, m_startPoint.X, m_barY, m_endPoint.X, m_barY);
            }
            using (Font font = CreateFont())
            using (Brush brush = new SolidBrush(color))
            {
                TextAnnotation.DrawText(graphics, text, font, brush, textRectangle, m_textOrientation);
            }
        }

        /// <summary>
        /// Moves the end the grab handle at the position stands for to the snapped data point
        /// (xOut, yOut), or the bar to the pointer's Y (top and bottom handles); the start stays
        /// left of the end.
        /// </summary>
        public void Resize(Pane pane, GrabHandlePosition position, int xcc, int ycc, double xOut, double yOut)
        {
            // Left-side handles move the start, right-side handles move the end, and top and
            // bottom move the bar; xcc and ycc are used only for the bar.
            switch (position)
            {
                case GrabHandlePosition.Left:
                case GrabHandlePosition.TopLeft:
                case GrabHandlePosition.BottomLeft:
                    m_startDataX = xOut;
                    m_startDataY = yOut;
                    break;
                case GrabHandlePosition.Right:
                case GrabHandlePosition.TopRight:
                case GrabHandlePosition.BottomRight:
                    m_endDataX = xOut;
                    m_endDataY = yOut;
                    break;
                case GrabHandlePosition.Top:
                case GrabHandlePosition.Bottom:
                    // With no pane the height stays as it was, but the reorder below still runs.
                    if (pane != null)
                    {
                        double x, y;
                        // Converts the pointer from control to pane to data coordinates and keeps
                        // only the Y as the new bar height.
                        pane.PointToData(pane.ControlPointToPanePoint(new Point(xcc, ycc)), out x, out y);
                        m_caliperHeight = y;
                    }
                    break;
                // Any other handle changes nothing and skips the reorder.
                default:
                    return;
            }
            // Keeps the start left of the end by swapping whole points, so each X keeps its Y; for
            // example, with start 500 and end 510, dragging the left handle to 520 leaves start
            // 510 and end 520.
            if (m_startDataX > m_endDataX)
            {
                double x = m_startDataX, y = m_startDataY;
                m_startDataX = m_endDataX;
                m_startDataY = m_endDataY;
                m_endDataX = x;
                m_endDataY = y;
            }
        }

        /// <summary>
        /// Clones through the copy constructor, so the layout caches of the copy start empty.
        /// </summary>
        public override object Clone()
        {
            return new DeltaMassCaliper(this);
        }

        public override bool Equals(object obj)
        {
            DeltaMassCaliper other = obj as DeltaMassCaliper;
            // The height is compared with Equals, so two calipers whose heights are both NaN count
            // as equal, which == would not allow.
            return base.Equals(obj) && other.m_startDataX == m_startDataX && other.m_startDataY == m_startDataY
                && other.m_endDataX == m_endDataX && other.m_endDataY == m_endDataY
                && other.m_caliperHeight.Equals(m_caliperHeight) && other.m_textColor == m_textColor
                && other.m_fontStyle == m_fontStyle && other.m_fontSize == m_fontSize && other.m_textOrientation == m_textOrientation
                && other.m_precisionType == m_precisionType && other.m_precisionDigits == m_precisionDigits;
        }

        public override int GetHashCode()
        {
            // Uses only fields that Equals also compares, so equal calipers get equal hashes.
            return base.GetHashCode() ^ m_startDataX.GetHashCode() ^ m_endDataX.GetHashCode();
        }
    }

    /// <summary>
    /// A caliper that names what its mass difference matches (within the tolerance), from the
    /// masses a subclass lists.
    /// </summary>
    [Serializable]
    public abstract class MatchingCaliper : DeltaMassCaliper
    {
        /// <summary>
        /// Matching settings: which mass the subclass lists, whether the tolerance is in Da or ppm,
        /// and its size (0.05 by default).
        /// </summary>
        private IsotopicMassAssignment m_massAssignment = IsotopicMassAssignment.Monoisotopic;
        private E_MASSWINDOWTYPE m_massWindowType = E_MASSWINDOWTYPE.DA;
        private double m_massTolerance = 0.05;

        protected MatchingCaliper()
        {
        }

        protected MatchingCaliper(MatchingCaliper source)
            : base(source)
        {
            if (source != null)
            {
                m_massAssignment = source.m_massAssignment;
                m_massWindowType = source.m_massWindowType;
                m_massTolerance = source.m_massTolerance;
            }
        }

        public IsotopicMassAssignment MassAssignment
        {
            get { return m_massAssignment; }
            set { m_massAssignment = value; }
        }

        public E_MASSWINDOWTYPE MassWindowType
        {
            get { return m_massWindowType; }
            set { m_massWindowType = value; }
        }

        public double MassTolerance
        {
            get { return m_massTolerance; }
            set { m_massTolerance = value; }
        }

        /// <summary>Name and mass of each candidate, in the caliper's mass assignment.</summary>
        protected abstract IEnumerable<KeyValuePair<string, double>> Candidates();

        /// <summary>
        /// Formats the signed difference as the base does, then appends the distinct names of
        /// candidates that lie within the tolerance of the absolute difference, joined by a slash;
        /// for example, two matches A and B give the text followed by " A/B".
        /// </summary>
        public override string CalculateAndGenerateText(double startX, double endX)
        {
            double delta = Math.Abs(endX - startX);
            string text = FormatDelta(endX - startX);
            // In ppm mode the window scales with the difference: 128 at 10 ppm gives 128 × 10 /
            // 1e6 = 0.00128; in Da mode the tolerance is used as it stands.
            double tolerance = m_massWindowType == E_MASSWINDOWTYPE.PPM ? delta * m_massTolerance / 1.0e6 : m_massTolerance;
            List<string> names = new List<string>();
            try
            {
                // Candidates is produced lazily, so a failure reading the dictionary surfaces
                // inside this loop, and the names matched before it are kept.
                foreach (KeyValuePair<string, double> candidate in Candidates())
                {
                    // The test is inclusive, and a repeated name is dropped, so names keep the
                    // order of their first match.
                    if (Math.Abs(candidate.Value - delta) <= tolerance && !names.Contains(candidate.Key))
                    {
                        names.Add(candidate.Key);
                    }
                }
            }
            catch (Exception)
            {
                // Without the chemistry data dictionary only the difference is shown.
            }
            // With no match, the text is only the formatted difference.
            return names.Count == 0 ? text : text + " " + string.Join("/", names.ToArray());
        }

        public override bool Equals(object obj)
        {
            // Adds the matching settings to the base comparison; the hash stays the base one, so
            // equal objects still hash equal.
            MatchingCaliper other = obj as MatchingCaliper;
            return base.Equals(obj) && other.m_massAssignment == m_massAssignment
                && other.m_massWindowType == m_massWindowType && other.m_massTolerance == m_massTolerance;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>A caliper that names the amino acid residues whose mass its difference matches.</summary>
    [Serializable]
    public class AminoAcidCaliper : MatchingCaliper
    {
        public AminoAcidCaliper()
        {
        }

        public AminoAcidCaliper(AminoAcidCaliper source)
            : base(source)
        {
        }

        protected override IEnumerable<KeyValuePair<string, double>> Candidates()
        {
            ChemDataDictionary dictionary = ChemDataDictionaryStore.Dictionary;
            foreach (IAminoAcid aminoAcid in dictionary.GetAllAminoAcid())
            {
                double mono, average, mostAbundant;
                // The shared dictionary is read each time the text is generated, and amino acids
                // whose formula mass cannot be computed are skipped.
                if (dictionary.GetFormulaMass(aminoAcid.AminoAcidFormula, out mono, out average, out mostAbundant))
                {
                    // Monoisotopic takes the monoisotopic mass; any other assignment takes the
                    // most-abundant mass, and the average mass is not used.
                    yield return new KeyValuePair<string, double>(aminoAcid.AminoAcidSingleLetterSymbol,
                        MassAssignment == IsotopicMassAssignment.Monoisotopic ? mono : mostAbundant);
                }
            }
        }

        public override object Clone()
        {
            return new AminoAcidCaliper(this);
        }
    }

    /// <summary>A caliper that names the modifications whose mass change its difference matches.</summary>
    [Serializable]
    public class ModificationCaliper : MatchingCaliper
    {
        public ModificationCaliper()
        {
        }

        public ModificationCaliper(ModificationCaliper source)
            : base(source)
        {
        }

        protected override IEnumerable<KeyValuePair<string, double>> Candidates()
        {
            foreach (IModification modification in ChemDataDictionaryStore.Dictionary.GetAllModification())
            {
                // Monoisotopic takes the delta mass; any other assignment takes the average delta
                // mass.
                double mass = MassAssignment == IsotopicMassAssignment.Monoisotopic ? modification.ModificationDeltaMass : modification.ModificationDeltaAvgMass;
                // The absolute value lets a modification that removes mass match too, since the
                // difference it is compared with is also absolute.
                yield return new KeyValuePair<string, double>(modification.ModificationName, Math.Abs(mass));
            }
        }

        public override object Clone()
        {
            return new ModificationCaliper(this);
        }
    }
}
