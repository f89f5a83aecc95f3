/*
 * Anchors the one enabled spectrum. IsCommandAllowed asks for enabled created spectra outside the
 * analysis-result-ext group whose spectrum type is neither simulated nor theoretical, and permits
 * the command only when exactly one matches. DoSpecialized rechecks and passes that single item
 * and GeneratedActions to AnchorPlot.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdAnchorSelectedSpectrum")]
    public class CmdAnchorSelectedSpectrum : QualCommandBase
    {
        /// Constructor.
        public CmdAnchorSelectedSpectrum(AppManager appManager)
            : base(appManager)
        {
        }

        /// Command parameters.
        public override object[] GetParameters()
        {
            return new object[] { };
        }

        /// Command Execution.
        internal override void DoSpecialized()
        {
            object data;
            IUserMessage reasonIfNotAllowed;
            if (!CmdAnchorSelectedSpectrum.IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            DataItem[] selectedNodes = (DataItem[])data;
            // IsCommandAllowed returns true only for a one-element array, so index 0 exists.
            DataItem anchorNode = selectedNodes[0];
            AnchorPlot(anchorNode, base.GeneratedActions);
        }

        /// Check if this command is enabled or not.
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Only allow spec
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ATTR_ITEM_TYPE, CompareOptions.EQUALS, ItemType.CREATED_SPEC);
            query.AddCondition(DataItemXMLAttrs.ATTR_ITEM_GRP, CompareOptions.NOT_EQUALS, ItemGroup.ANALYSIS_RESULT_EXT);
            query.AddCondition(DataItemXMLAttrs.ATTR_ENABLED, CompareOptions.EQUALS, true);
            // Two NOT_EQUALS conditions on the same attribute keep both simulated and theoretical
            // spectra out of the result.
            query.AddCondition(DataItemXMLAttrs.ATTR_SPEC_TYPE, CompareOptions.NOT_EQUALS, SpecType.SIMULATED);
            query.AddCondition(DataItemXMLAttrs.ATTR_SPEC_TYPE, CompareOptions.NOT_EQUALS, SpecType.THEORETICAL);
            DataItem[] enabledSpecs = appState.DataHeirarchy.QueryForDataItems(query);
            // Zero matches and more than one match are refused with different messages. For
            // example, an enabled simulated spectrum on its own gives zero matches and so the
            // no-spectrum-selected message.
            if (enabledSpecs.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectrumSelectedSelectSingleSpectrum);
                return false;
            }
            else if (enabledSpecs.Length > 1)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectOnlyOnePlotToAnchor);
                return false;
            }
            // The one-element array goes back through data for DoSpecialized to anchor.
            data = enabledSpecs;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}
