using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Switches the application color mode.
    /// If set as "undoable" - user wants to be able to return the view to the original colors
    /// For example- Qualitative Applictaion.
    /// </summary>
    [CommandClassAttribute("CmdSwitchAppColorMode")]
    public class CmdSwitchAppColorMode : QualCommandBase
    {
        /// <summary>
        /// The target colour mode is the only stored parameter; the undoable flag is not part of
        /// it.
        /// </summary>
        private AppColorMode m_colorMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="CmdSwitchAppColorMode"/> class.
        /// </summary>
        /// <param name="appManager">App manager</param>
        /// <param name="colorMode">Application color mode</param>
        public CmdSwitchAppColorMode(AppManager appManager, AppColorMode colorMode) : base(appManager)
        {
            m_colorMode = colorMode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CmdSwitchAppColorMode"/> class.
        /// </summary>
        /// <param name="appManager">app manager</param>
        /// <param name="colorMode">app color mode</param>
        /// <param name="undoable">True will enable Undo of the command</param>
        public CmdSwitchAppColorMode(AppManager appManager, AppColorMode colorMode, bool undoable)
            : base(appManager)
        {
            m_colorMode = colorMode;
            // m_enableUndo is set only through this constructor; the two-argument form keeps the
            // base class setting.
            m_enableUndo = undoable;
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[] { m_colorMode };
        }

        /// <summary>
        /// Do switching of color mode
        /// </summary>
        internal override void DoSpecialized()
        {
            // When the mode already matches, nothing is done and no actions are recorded.
            if (m_AppManager.AppColorMode == m_colorMode)
            {
                return;
            }
            m_AppManager.SetAppColorMode(m_colorMode, GeneratedActions);
            // Passing null applies the colour mode to the data of all analyses.
            ApplyColorModeToAnalysisData(null, GeneratedActions);
        }
    }
}//End namespace
