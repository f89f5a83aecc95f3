/*
 * Anchors the one chromatogram that is currently enabled. IsCommandAllowed queries for enabled
 * created chromatograms and permits the command only when exactly one matches, returning it as a
 * one-element array. DoSpecialized rechecks and passes that element, together with
 * GeneratedActions, to AnchorPlot.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdAnchorSelectedChromatogram")]
    public class CmdAnchorSelectedChromatogram : QualCommandBase
    {
        /// Constructor.
        public CmdAnchorSelectedChromatogram(AppManager appManager) : base(appManager)
        {
        }

        /// Command parameters.
        public override object[] GetParameters()
        {
            // No parameters are needed because the target is found from the current selection each
            // time the command runs.
            return new object[] { };
        }

        /// Command Execution.
        internal override void DoSpecialized()
        {
            object data;
            IUserMessage reasonIfNotAllowed;
            if (!CmdAnchorSelectedChromatogram.IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            DataItem[] selectedNodes = (DataItem[])data;
            // IsCommandAllowed returns true only for a one-element array, so index 0 always exists
            // here.
            AnchorPlot(selectedNodes[0], base.GeneratedActions);
        }

        /// Check if this command is enabled or not.
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ATTR_ITEM_TYPE, CompareOptions.EQUALS, ItemType.CREATED_CHROM);
            query.AddCondition(DataItemXMLAttrs.ATTR_ENABLED, CompareOptions.EQUALS, true);
            DataItem[] enabledChroms = appState.DataHeirarchy.QueryForDataItems(query);
            // cannot use this command until there is a chromatogram selected for plotting
            if (enabledChroms.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoChromatogramsSelected);
                return false;
            }
            else if (enabledChroms.Length > 1)
            {
                // Example: if two enabled chromatograms match, the command is refused with the
                // select-only-one message rather than picking one of them.
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectOnlyOnePlotToAnchor);
                return false;
            }
            data = enabledChroms;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}
