using System.Diagnostics;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Assign the chardge states for the selected spectra.  The charge states are assigned using the
    /// "Charge State Interpretations" parameter set.
    /// </summary>
    [CommandClass("CmdAssignChargeState")]
    public class CmdAssignChargeState : QualCommandBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CmdAssignChargeState(AppManager appManager)
            : base(appManager)
        {
        }

        /// <summary>
        /// Return the command parameters.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { };
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        internal override void DoSpecialized()
        {
            object data;
            IUserMessage reasonIfNotAllowed;
            // This command takes the app and the hierarchy rather than the AppManager, unlike the
            // other commands here.
            if (!CmdAssignChargeState.IsCommandAllowed(m_App, m_DataHierarchy, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem[] selectedNodes = (DataItem[])data;
            // The allow check already rejected an empty result, so this guard catches only a null
            // array.
            if (selectedNodes == null)
            {
                Trace.WriteLineIf(Ts.TraceError, "selectedNodes null");
                return;
            }

            this.AssignChargeStates(selectedNodes, base.GeneratedActions);
        }

        /// <summary>
        /// The command is allowed if spectra are selected.
        /// </summary>
        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ATTR_ITEM_TYPE, CompareOptions.EQUALS, ItemType.CREATED_SPEC);
            query.AddCondition(DataItemXMLAttrs.ATTR_ENABLED, CompareOptions.EQUALS, true);
            // Simulated and theoretical spectra are excluded. Every other enabled created spectrum
            // receives a charge-state assignment.
            query.AddCondition(DataItemXMLAttrs.ATTR_SPEC_TYPE, CompareOptions.NOT_EQUALS, SpecType.SIMULATED);
            query.AddCondition(DataItemXMLAttrs.ATTR_SPEC_TYPE, CompareOptions.NOT_EQUALS, SpecType.THEORETICAL);
            DataItem[] selectedNodes = dataHierarchy.QueryForDataItems(query);
            data = selectedNodes;
            reasonIfNotAllowed = null;
            // allow if any spectra are selected.
            if (selectedNodes.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectSpectrumForChargeStateAssignment);
                return false;
            }

            return true;
        }
    }
}
