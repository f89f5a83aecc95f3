using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Which items of a result a plot annotates.</summary>
    public enum ItemsToAnnotate
    {
        None,
        /// <summary>The peaks of the best candidate.</summary>
        TopCandidate,
        /// <summary>The isotope peaks of the assigned formula.</summary>
        AssignedIsotopeFormula,
    }

    /// <summary>A result that puts plot symbols on the spectrum it was found in.</summary>
    public interface IPlotItemAnnotation
    {
        /// <summary>Sets the symbols of the chosen items under a key of the plot preferences.</summary>
        void SetPlotAnnotations(IPlotPreferences preferences, string annotationListKey, ItemsToAnnotate whichItems, Color annotationColor);
    }
}
