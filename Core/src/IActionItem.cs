using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// One change the application logic made, as handed to the views in an action item
    /// collection.
    /// </summary>
    public interface IActionItem
    {
    }
}
