using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Switches the Data View (like Analysis vs. Method) 
    /// - No undo is enabled- user can always switch back.
    /// </summary>
    [CommandClassAttribute("CmdSwitchDataView")]
    public class CmdSwitchDataView : QualCommandBase
    {
        private DataView m_dataView;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CmdSwitchDataView"/> class.
        /// </summary>
        /// <param name="appManager">App manager</param>
        /// <param name="view"></param>
        public CmdSwitchDataView(AppManager appManager, DataView view) : base(appManager)
        {
            m_dataView = view;
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[] { m_dataView };
        }

        /// <summary>
        /// Do switching of data views - starting with setting the current data view
        /// </summary>
        internal override void DoSpecialized()
        {
            DataView oldView = m_DataHierarchy.ActiveView;
            // A separate action list holds the show and check-mark changes, so they are not
            // recorded in GeneratedActions.
            ActionItemCollection al = new ActionItemCollection(false);
            DataItemQueryBuilder bldr = new DataItemQueryBuilder();
            bldr.AddCondition(DataItemXMLAttrs.inViewed, CompareOptions.Equal, true);
            // The items that were viewed are captured before the view changes, so they can be
            // shown again in the new view.
            DataItem[] viewedDataItems = m_DataHierarchy.QueryForDataItems(bldr);
            m_DataHierarchy.SetActiveView(m_dataView);
            ShowDataItems(viewedDataItems, true, al);
            List<DataItem> items = m_DataHierarchy.GetSubtreeDataItems(ViewBase.RootItemId, null);
            // Check marks are recomputed for every node under the root, and category nodes also
            // get their own aggregate state.
            for (int i = 0; i < items.Count; i++)
            {
                m_DataHierarchy.AdjustCheckMarkState(items[i], al);
                if (items[i].ItemType == ItemType.Category)
                {
                    AdjustCategoryNodeCheckMarkState(items[i], al);
                }
            }
            List<int> allAnalyses = new List<int>();
            System.Collections.IDictionaryEnumerator it = m_DataFilesTable.GetEnumerator();
            it.Reset();
            while (it.MoveNext())
            {
                 Analysis mia = it.Value as Analysis;
                 allAnalyses.AddRange(mia.ViewSpectrumIds);
            }
            // newViewed is the subtree limited to the view spectrum ids of every open analysis,
            // and it is recorded with the switch so it can be restored.
            DataItem[] newViewed = m_DataHierarchy.GetSubtreeDataItems(DataHierarchy.RootItemId, allAnalyses).ToArray();
            QualAppAction action;

            switch (m_dataView)
            {
                case DataView.AnalysesView:
                    action = QualAppAction.AnalsysesViewSwitch;
                    break;
                case DataView.MethodView:
                    action = QualAppAction.MethodViewSwitch;
                    break;
                // Only the analyses and method views are supported; any other view throws after
                // the view has already been switched.
                default:
                    throw new System.NotImplementedException(m_dataView.ToString());
            }
            GeneratedActions.SwitchedDataView(action, newViewed, oldView);               
        }
    }//End class CmdSwitchDataView
}//End namespace
