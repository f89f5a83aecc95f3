// Stand-in for the outside structure library (MetaboliteID): a molecule read from an MDL mol file
// (title, atoms with their 2D places, bonds) and a viewer that draws it: bonds as lines (double
// and triple bonds as parallel lines), atoms other than carbon by their symbol, fitted into the
// graphics' visible area; a structure without atoms shows its title.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.MetaboliteID
{
    /// <summary>An atom of a structure: its element symbol and 2D place.</summary>
    public class StructureAtom
    {
        public StructureAtom(string symbol, double x, double y)
        {
            Symbol = symbol;
            X = x;
            Y = y;
        }

        public string Symbol { get; private set; }

        public double X { get; private set; }

        public double Y { get; private set; }
    }

    /// <summary>A bond between two atoms (indexes into the atom list) of an order (1, 2 or 3).</summary>
    public class StructureBond
    {
        public StructureBond(int first, int second, int order)
        {
            First = first;
            Second = second;
            Order = order;
        }

        public int First { get; private set; }

        public int Second { get; private set; }

        public int Order { get; private set; }
    }

    /// <summary>A molecule as a mol file gives it.</summary>
    public class MolecularStructure
    {
        private readonly List<StructureAtom> m_atoms = new List<StructureAtom>();
        private readonly List<StructureBond> m_bonds = new List<StructureBond>();

        public string Title { get; set; }

        public List<StructureAtom> Atoms
        {
            get { return m_atoms; }
        }

        public List<StructureBond> Bonds
        {
            get { return m_bonds; }
        }
    }

    /// <summary>Reads MDL mol files (V2000 counts, atom and bond blocks).</summary>
    public static class MolFileReader
    {
        /// <summary>The structure of the mol text; null when it is no mol file.</summary>
        public static MolecularStructure ReadFromStream(StreamReader reader)
        {
            List<string> lines = new List<string>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                lines.Add(line);
            }
            if (lines.Count < 4)
            {
                return null;
            }
            int atomCount, bondCount;
            string counts = lines[3];
            if (counts.Length < 6
                || !int.TryParse(counts.Substring(0, 3).Trim(), out atomCount)
                || !int.TryParse(counts.Substring(3, 3).Trim(), out bondCount)
                || lines.Count < 4 + atomCount + bondCount)
            {
                return null;
            }
            MolecularStructure structure = new MolecularStructure();
            structure.Title = lines[0].Trim();
            for (int i = 0; i < atomCount; i++)
            {
                string[] fields = lines[4 + i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                double x, y;
                if (fields.Length < 4
                    || !double.TryParse(fields[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    || !double.TryParse(fields[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    return null;
                }
                structure.Atoms.Add(new StructureAtom(fields[3], x, y));
            }
            for (int i = 0; i < bondCount; i++)
            {
                string bondLine = lines[4 + atomCount + i];
                int first, second, order;
                if (bondLine.Length < 9
                    || !int.TryParse(bondLine.Substring(0, 3).Trim(), out first)
                    || !int.TryParse(bondLine.Substring(3, 3).Trim(), out second)
                    || !int.TryParse(bondLine.Substring(6, 3).Trim(), out order)
                    || first < 1 || second < 1 || first > atomCount || second > atomCount)
                {
                    return null;
                }
                structure.Bonds.Add(new StructureBond(first - 1, second - 1, order));
            }
            return structure;
        }
    }

    /// <summary>Draws a structure into the visible area of a graphics.</summary>
    public class MolecularStructureViewer : IDisposable
    {
        public MolecularStructure Structure { get; set; }

        public void DrawStructure(Graphics graphics)
        {
            MolecularStructure structure = Structure;
            if (graphics == null || structure == null)
            {
                return;
            }
            RectangleF area = graphics.VisibleClipBounds;
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            {
                if (structure.Atoms.Count == 0)
                {
                    graphics.DrawString(structure.Title ?? string.Empty, font, Brushes.Black, area);
                    return;
                }
                double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
                foreach (StructureAtom atom in structure.Atoms)
                {
                    minX = Math.Min(minX, atom.X);
                    maxX = Math.Max(maxX, atom.X);
                    minY = Math.Min(minY, atom.Y);
                    maxY = Math.Max(maxY, atom.Y);
                }
                const float margin = 10f;
                double spanX = Math.Max(maxX - minX, 1e-6), spanY = Math.Max(maxY - minY, 1e-6);
                double scale = Math.Min((area.Width - 2 * margin) / spanX, (area.Height - 2 * margin) / spanY);
                if (scale <= 0 || double.IsInfinity(scale))
                {
                    scale = 1;
                }
                Func<StructureAtom, PointF> place = atom => new PointF(
                    (float)(area.Left + margin + (atom.X - minX) * scale),
                    (float)(area.Top + margin + (maxY - atom.Y) * scale));
                foreach (StructureBond bond in structure.Bonds)
                {
                    PointF a = place(structure.Atoms[bond.First]);
                    PointF b = place(structure.Atoms[bond.Second]);
                    float dx = b.X - a.X, dy = b.Y - a.Y;
                    float length = (float)Math.Sqrt(dx * dx + dy * dy);
                    float nx = length > 0 ? -dy / length * 2.5f : 0, ny = length > 0 ? dx / length * 2.5f : 0;
                    for (int line = 0; line < Math.Max(1, Math.Min(3, bond.Order)); line++)
                    {
                        float offset = line - (Math.Min(3, bond.Order) - 1) / 2f;
                        graphics.DrawLine(Pens.Black, a.X + nx * offset, a.Y + ny * offset, b.X + nx * offset, b.Y + ny * offset);
                    }
                }
                foreach (StructureAtom atom in structure.Atoms)
                {
                    if (atom.Symbol == "C")
                    {
                        continue;
                    }
                    PointF p = place(atom);
                    SizeF size = graphics.MeasureString(atom.Symbol, font);
                    RectangleF label = new RectangleF(p.X - size.Width / 2, p.Y - size.Height / 2, size.Width, size.Height);
                    graphics.FillRectangle(Brushes.White, label);
                    graphics.DrawString(atom.Symbol, font, Brushes.Black, label.Location);
                }
            }
        }

        public void Dispose()
        {
            Structure = null;
        }
    }
}
