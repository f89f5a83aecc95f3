namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The button pressed in the overwrite prompt (OverWriteDialogBox.Result): the values are the
    /// dialog's result codes.
    /// </summary>
    public enum ClickResult
    {
        /// <summary>Overwrite this file.</summary>
        ClickResultOverWrite = 0,

        /// <summary>Overwrite this and every later existing file.</summary>
        ClickResultOverWriteAll = 1,

        /// <summary>Skip this file.</summary>
        ClickResultSkip = 2,

        /// <summary>Skip this and every later existing file.</summary>
        ClickResultSkipAll = 3
    }
}
