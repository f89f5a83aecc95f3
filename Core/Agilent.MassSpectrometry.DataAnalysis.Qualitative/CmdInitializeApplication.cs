/*
 * Runs application initialization through InitializeApplication, recording its actions in
 * GeneratedActions. The command takes no parameters and returns false for VisibleOnUndoRedoStack,
 * so it does not appear in the undo/redo history.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
   [CommandClass("CmdInitializeApplication")]
    public class CmdInitializeApplication : QualCommandBase
    {
        public CmdInitializeApplication(AppManager appManager)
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
            InitializeApplication(GeneratedActions);        
        }

    }   
}
