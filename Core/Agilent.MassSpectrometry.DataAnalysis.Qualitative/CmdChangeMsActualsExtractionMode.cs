using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;
using QualDefinitions;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdChangeMsActualsExtractionMode")]
    public class CmdChangeMsActualsExtractionMode : QualCommandBase
    {
        private MsActualsExtractionMode m_actualsExtractionMode;

        /// <summary>
        /// Command that sets the application's MS actuals extraction mode and extracts actuals with
        /// it.
        /// </summary>
        public CmdChangeMsActualsExtractionMode(AppManager appManager, MsActualsExtractionMode extractionMode)
            : base(appManager)
        {
            this.m_actualsExtractionMode = extractionMode;
        }

        public override object[] GetParameters()
        {
            return new object[] {m_actualsExtractionMode};
        }

        internal override void DoSpecialized()
        {
            // The mode is stored before extraction so that the extraction and later reads use the
            // same mode.
            m_AppManager.CurrentMsActualExtractionMode = m_actualsExtractionMode;

            ExtractMsActuals(true, m_actualsExtractionMode, GeneratedActions);
        }

        // Most commands will be placed on the undo/redo stack so the user can undo or redo
        // However, some commands may not make sense to put on the user's stack (ie. Refresh Data Tree).
        // Those commands should be placed here.
        public override bool VisibleOnUndoRedoStack
        {
            // A mode switch is not shown to the user as an undoable step.
            get { return false; }
        }

        /// <summary>
        /// Always allowed; any mode value is accepted.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            reasonIfNotAllowed = null;
            data = null;
            return true;
        }
    }
}
