namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A window that draws the structures of the compounds highlighted (the main window's structure
    /// viewer): Copy puts the structure drawn on the clipboard.
    /// </summary>
    public interface IUIStructureDisplay
    {
        void Copy();
    }
}
