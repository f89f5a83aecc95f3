using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Closes MS data files.
    /// </summary>
    [CommandClass("CmdCloseAllFiles")]
    public class CmdCloseAllFiles : QualCommandBase
    {
        /// <summary>
        /// IDs of the analyses to close; GetParameters returns them as the command's only
        /// parameter.
        /// </summary>
        int[] m_analysisIds;

        /// <summary>
        /// CmdCloseAllFiles closes the files identified in analysisIds.
        /// If ExecuteAsCloseAll is true and no data files remain open afterwards,
        /// a close-all action is generated and the common color cycles are reset.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="analysisIds"></param>
        public CmdCloseAllFiles(AppManager appManager, int[] analysisIds)
            : base(appManager)
        {
            m_analysisIds = analysisIds;
            // Undo is turned off for this command.
            m_enableUndo = false;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds };
        }

        /// <summary>
        /// Defaults to true, so the close-all cleanup runs unless a caller turns it off.
        /// </summary>
        bool m_executeAsCloseAll = true;
        public bool ExecuteAsCloseAll
        {
            get { return m_executeAsCloseAll; }
            set { m_executeAsCloseAll = value; }
        }

        /// <summary>
        /// Closes the files; if ExecuteAsCloseAll is true and no files remain open,
        /// generates the close-all action.
        /// </summary>
        internal override void DoSpecialized()
        {
            Description = string.Format(AppLogic.Resources.CommandDescriptions.ClosedDataFiles_0,
                                        GetAnalysesString(m_analysisIds));

            CloseFiles(m_analysisIds, GeneratedActions);

            // m_DataFilesTable is read after CloseFiles, so the count reflects the files still
            // open once these analyses are closed.
            if (m_DataFilesTable.Count == 0 && this.m_executeAsCloseAll)
            {
                // The collected actions are swapped for a fresh collection holding only the
                // close-all action, which drops the per-file close actions.
                SetGeneratedActions(new ActionItemCollection(false));
                GeneratedActions.GenerateCloseAllAction();
                m_AppManager.CommonColorCycle.ResetAllCycles();
            }

            // Runs in both branches, after closing, so TOF availability reflects the files that
            // remain open.
            CheckIfTOFDataIsAvailable(GeneratedActions);
        }
    }
}
