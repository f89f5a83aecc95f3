using System;
using System.Collections.Generic;
using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The colours of the "colour by plots" mode (program settings, QualAppSettingsMethod.ParamKeyColorByPlots):
    /// each kind of chromatogram (TIC, BPC, EIC, ...) and of spectrum (peak spectrum, MS/MS, ...)
    /// has a colour, stored by name ("Blue", or #RRGGBB); an empty colour leaves that kind in the
    /// colour of the item it belongs to. Summed chromatograms and spectra take the colours of a
    /// cycle in turn (<see cref="GetNextColor"/>).
    /// Kinds are named as the logic names them: the display text of the enum member
    /// (BaseUtilities.GetEnumString(value, true)).
    /// </summary>
    [Serializable]
    public class PSetColorByPlotsCollection : ParameterSet
    {
        /// <summary>The kinds that have a colour, with their default colours.</summary>
        private static readonly KeyValuePair<Enum, Color>[] s_defaults =
        {
            new KeyValuePair<Enum, Color>(ChromType.TIC, Color.Blue),
            new KeyValuePair<Enum, Color>(ChromType.BPC, Color.DarkGreen),
            new KeyValuePair<Enum, Color>(ChromType.EIC, Color.Red),
            new KeyValuePair<Enum, Color>(ChromType.MRM, Color.DarkOrange),
            new KeyValuePair<Enum, Color>(ChromType.UV, Color.Purple),
            new KeyValuePair<Enum, Color>(ChromType.TWC, Color.Teal),
            new KeyValuePair<Enum, Color>(ChromType.Signal, Color.Brown),
            new KeyValuePair<Enum, Color>(SpecType.MassSpectrum, Color.Blue),
            new KeyValuePair<Enum, Color>(SpecType.Peak, Color.DarkBlue),
            new KeyValuePair<Enum, Color>(SpecType.UV, Color.Purple),
            new KeyValuePair<Enum, Color>(SpecType.Deconvoluted, Color.DarkGreen),
            new KeyValuePair<Enum, Color>(SpecType.MsMsSpectrum, Color.Red),
            new KeyValuePair<Enum, Color>(SpecType.ExtractedMsMs, Color.Magenta),
            new KeyValuePair<Enum, Color>(SpecType.CompoundSpectrum, Color.DarkCyan),
        };

        /// <summary>The colours summed plots take in turn.</summary>
        private static readonly Color[] s_cycle =
        {
            Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple,
            Color.Teal, Color.Brown, Color.Magenta, Color.Olive, Color.Navy,
        };

        private int m_next;

        public PSetColorByPlotsCollection()
        {
            foreach (KeyValuePair<Enum, Color> entry in s_defaults)
            {
                PSetParameters.Put(this, KeyOf(entry.Key), PSetParameters.Str(entry.Value.Name), BaseUtilities.GetEnumString(entry.Key, true));
            }
        }

        public PSetColorByPlotsCollection(PSetColorByPlotsCollection source)
            : base(source)
        {
            m_next = source.m_next;
        }

        protected override IParameter MakeClone()
        {
            return new PSetColorByPlotsCollection(this);
        }

        /// <summary>The key of a kind's colour: the enum's name and the member's ("ChromType.TIC").</summary>
        public static string KeyOf(Enum kind)
        {
            return kind.GetType().Name + "." + kind.ToString();
        }

        /// <summary>
        /// The colour of the kind of plot with this name (the display text of its ChromType or
        /// SpecType member); false when the kind has no colour here.
        /// </summary>
        public bool GetItemColor(string plotName, ref ILineDefinition lineDefinition)
        {
            if (string.IsNullOrEmpty(plotName))
            {
                return false;
            }
            foreach (KeyValuePair<Enum, Color> entry in s_defaults)
            {
                if (string.Equals(BaseUtilities.GetEnumString(entry.Key, true), plotName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(entry.Key.ToString(), plotName, StringComparison.OrdinalIgnoreCase))
                {
                    Color color;
                    if (!TryGetColor(KeyOf(entry.Key), out color))
                    {
                        return false;
                    }
                    lineDefinition = new LineDefinition(color, LinePattern.Solid, 1.0);
                    return true;
                }
            }
            return false;
        }

        /// <summary>The next colour of the cycle summed plots take.</summary>
        public ILineDefinition GetNextColor()
        {
            Color color = s_cycle[m_next % s_cycle.Length];
            m_next = (m_next + 1) % s_cycle.Length;
            return new LineDefinition(color, LinePattern.Solid, 1.0);
        }

        /// <summary>The cycle of <see cref="GetNextColor"/> starts again from its first colour.</summary>
        public void ResetNextColor()
        {
            m_next = 0;
        }

        /// <summary>Sets the colour of a kind of plot (empty: none).</summary>
        public void SetItemColor(Enum kind, Color color)
        {
            string key = KeyOf(kind);
            if (ContainsKey(key))
            {
                PSetParameters.Set<string>(this, key, color.IsEmpty ? string.Empty : (color.IsNamedColor ? color.Name : ColorTranslator.ToHtml(color)));
            }
        }

        private bool TryGetColor(string key, out Color color)
        {
            color = Color.Empty;
            if (!ContainsKey(key))
            {
                return false;
            }
            string text = PSetParameters.Get<string>(this, key);
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            try
            {
                color = ColorTranslator.FromHtml(text);
            }
            catch (Exception)
            {
                return false;
            }
            return !color.IsEmpty;
        }
    }
}
