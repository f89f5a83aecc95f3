/*
 * Renders molecular structure text into a rectangle of a Graphics, tinted to a given color and
 * made partly transparent. Initialize creates the inner MolecularStructureViewer and sets IsValid
 * only if that works. Draw parses the text with MolFileReader, has the viewer draw into a
 * metafile, then paints the metafile onto the target with black remapped to the requested color
 * and alpha scaled to 0.4. Errors in Initialize and Draw are written to the trace switch and not
 * passed on. Dispose releases the inner viewer if it is disposable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.MetaboliteID;
using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.GUI.Plot.Events;
using Agilent.MassSpectrometry.EventManipulating.Model;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class PlotMolecularStructureViewer : IDisposable
    {
        public PlotMolecularStructureViewer()
        {
        }

        /// <summary>
        /// The inner viewer is disposed only if it implements IDisposable, and the field is then
        /// cleared, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            var disposableStructureViewer = m_structureViewer as IDisposable;
            if (disposableStructureViewer != null)
                disposableStructureViewer.Dispose();
            
            m_structureViewer = null;
        }

        /// <summary>
        /// Returns false and leaves IsValid false if the viewer cannot be constructed.
        /// </summary>
        public bool Initialize()
        {
                try
                {
                    m_structureViewer = new MolecularStructureViewer();
                }
                catch (Exception exception)
                {
                    Trace.WriteLineIf(ts.TraceError, exception);
                    return false;
                }
            m_isValid = true;
            return true;
        }
        
        public bool IsValid
        {
            get
            {
                return m_isValid;
            }
        }

        /// <summary>
        /// Any error from parsing or drawing is traced and dropped, so the caller's painting goes
        /// on.
        /// </summary>
        public void Draw(Graphics graphics, string moldata, Color color, Rectangle rect)
        {
            try
            {
                _Draw(graphics, moldata, color, rect);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, exception);
            }
        }

        private void _Draw(Graphics graphics, string moldata, Color color, Rectangle rect)
        {
            // The string is turned into bytes with the system default encoding so MolFileReader
            // can read it as a stream.
            StreamReader stream = new StreamReader(new MemoryStream(Encoding.Default.GetBytes(moldata)));
            MolecularStructure shape = MolFileReader.ReadFromStream(stream);
            // If parsing gives no structure, nothing is drawn.
            if (shape != null)
            {
                m_structureViewer.Structure = shape;

                using (MemoryStream stream2 = new MemoryStream())
                {
                    Metafile metafile = null;
                    // The target's device context is only a reference device for the metafile. It
                    // is released in the finally block, before the Graphics is used again, because
                    // GDI+ calls on a Graphics fail while its HDC is held.
                    IntPtr hdc = graphics.GetHdc();
                    try
                    {
                        // The metafile frame starts at the origin and has the size of rect, in
                        // pixels, matching the source area passed to DrawImage below.
                        metafile = new Metafile(stream2, hdc, new Rectangle(0, 0, rect.Width, rect.Height), MetafileFrameUnit.Pixel);
                    }
                    finally
                    {
                        graphics.ReleaseHdc(hdc);
                    }
                    using (metafile)
                    if (metafile != null)
                    {
                        using (Graphics g = Graphics.FromImage(metafile))
                        {
                            using (Region region = new Region(new Rectangle(0, 0, rect.Width, rect.Height)))
                            {
                                // Drawing is clipped to the frame, and the old clip is put back
                                // afterward.
                                Region clip = g.Clip;
                                g.Clip = region;
                                m_structureViewer.DrawStructure(g);
                                // Flush makes sure all drawing is recorded before the metafile is
                                // used as an image.
                                g.Flush();
                                g.Clip = clip;
                            }
                        }
                        // The remap table turns pure black into the requested color. The matrix
                        // keeps RGB and multiplies alpha by 0.4, so a fully opaque pixel (255)
                        // ends up at 102.
                        using (ImageAttributes imageAttr = new ImageAttributes())
                        {
                            List<ColorMap> colorMap = new List<ColorMap>();
                            ColorMap black_to_other  = new ColorMap();
                            black_to_other.OldColor = Color.Black;
                            black_to_other.NewColor = color;
                            colorMap.Add(black_to_other);

                            ColorMatrix colorx = new ColorMatrix(new float[][]{	new float[]{1,0,0,0,0},
                                        new float[]{0,1,0,0,0},
                                        new float[]{0,0,1,0,0},
                                        new float[]{0,0,0,0.4f,0},
                                        new float[]{0,0,0,0,1}});

                            imageAttr.SetRemapTable(colorMap.ToArray());
                            imageAttr.SetColorMatrix(colorx, ColorMatrixFlag.Default);
                            // The whole frame (0, 0, width, height) is drawn into rect with the
                            // recolor and transparency applied.
                            graphics.DrawImage(metafile, rect, 0, 0, rect.Width, rect.Height, GraphicsUnit.Pixel, imageAttr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Controls whether caught errors are written to the trace output.
        /// </summary>
        protected static TraceSwitch ts = new TraceSwitch("PlotMolecularStructureViewer", "");
        bool m_isValid = false;
        MolecularStructureViewer m_structureViewer;
    } // PlotMolecularStructureViewer
}
