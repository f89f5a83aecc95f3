/*
 * Reads the settings configuration through ReadConfiguration, recording the resulting actions in
 * GeneratedActions. The command carries no parameters, so GetParameters returns an empty array.
 * VisibleOnUndoRedoStack returns false, which keeps it out of the undo/redo history.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command class for loading the settings configuration data item
    /// </summary>
    [CommandClass("CmdLoadSettingsDataItems")]
    public class CmdLoadSettingsDataItems : QualCommandBase
    {
        public CmdLoadSettingsDataItems( AppManager appManager)
            : base(appManager)
        {
        }

     
        public override object[] GetParameters()
        {
            return new object[] { };
        }

        public override bool VisibleOnUndoRedoStack
        {
            get { return false; }
        }

        internal override void DoSpecialized()
        {
            ReadConfiguration(GeneratedActions);
        }
    }
}
