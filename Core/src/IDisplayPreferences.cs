using System;
using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How a data item is displayed: highlighted, exhibited, its text, its line, its check mark
    /// and status icons.
    /// </summary>
    public interface IDisplayPreferences
    {
        /// <summary>The item is selected (highlighted) in the views.</summary>
        bool Highlighted { get; set; }

        /// <summary>The item is shown in the views.</summary>
        bool Exhibit { get; set; }

        /// <summary>The item's text in the views.</summary>
        string Description { get; set; }

        /// <summary>The line the item is drawn with.</summary>
        ILineDefinition LineDefinition { get; set; }

        /// <summary>The colour the item is shown in (its line's colour).</summary>
        Color PrimaryColor { get; }

        CheckMarkStatus CheckMarkStatus { get; set; }

        ValidationStatus ValidationStatus { get; set; }

        IconStatus IconStatus { get; set; }

        /// <summary>The group of items the item is drawn with (e.g. the side of a mirror plot).</summary>
        int DisplayGroup { get; set; }

        /// <summary>A copy of these preferences.</summary>
        IDisplayPreferences Clone();
    }
}
