using System;
using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The shape of a marker drawn on a plot. The names callers use for one shape are one value.
    /// </summary>
    public enum AnnotationSymbol
    {
        /// <summary>A bar of the symbol's width and height (a line when the width is 0).</summary>
        Rectangle = 0,
        Line = Rectangle,

        Circle,
        Cross,

        /// <summary>A triangle pointing up.</summary>
        UpperTriangle,
        Triangle = UpperTriangle,
        Triangle35 = UpperTriangle,

        /// <summary>A triangle pointing down.</summary>
        LowerTriangle,

        /// <summary>A Gaussian peak of the symbol's height and width.</summary>
        Gaussian
    }

    /// <summary>
    /// A marker a data item's plot shows (e.g. an isotope pattern peak or a precursor), placed in
    /// data coordinates.
    /// </summary>
    public interface IPlotSymbol
    {
        AnnotationSymbol Symbol { get; set; }

        Color Color { get; set; }

        double XCoordinate { get; set; }

        double YCoordinate { get; set; }

        /// <summary>Width in data units of X.</summary>
        double Width { get; set; }

        /// <summary>Height in data units of Y.</summary>
        double Height { get; set; }

        /// <summary>Text drawn at the marker.</summary>
        string Label { get; set; }

        /// <summary>The marker is centred on its coordinates (else it stands on them).</summary>
        bool SymbolCentered { get; set; }

        bool SymbolFillled { get; set; }

        /// <summary>The marker stays inside the plot when its Y is out of view.</summary>
        bool KeepVisibleY { get; set; }
    }

    /// <summary>
    /// A marker of a plot; by default a black bar with no label, centred on its coordinates.
    /// </summary>
    [Serializable]
    public class PlotSymbol : IPlotSymbol
    {
        private AnnotationSymbol m_symbol = AnnotationSymbol.Rectangle;
        private Color m_color = Color.Black;
        private double m_x;
        private double m_y;
        private double m_width;
        private double m_height;
        private string m_label = string.Empty;
        private bool m_centered = true;
        private bool m_filled;
        private bool m_keepVisibleY;

        public AnnotationSymbol Symbol
        {
            get { return m_symbol; }
            set { m_symbol = value; }
        }

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public double XCoordinate
        {
            get { return m_x; }
            set { m_x = value; }
        }

        public double YCoordinate
        {
            get { return m_y; }
            set { m_y = value; }
        }

        public double Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public double Height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public bool SymbolCentered
        {
            get { return m_centered; }
            set { m_centered = value; }
        }

        public bool SymbolFillled
        {
            get { return m_filled; }
            set { m_filled = value; }
        }

        public bool KeepVisibleY
        {
            get { return m_keepVisibleY; }
            set { m_keepVisibleY = value; }
        }
    }
}
