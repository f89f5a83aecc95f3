/*
 * Replaces the annotation list shown on one data item's plot with a caller-supplied list and
 * records the change as a data-item update. It then refreshes the item's description and marks it
 * as needing a save. The allow rule is shared with mass caliper commands through
 * IsAnnotationOrMassCaliperCommandAllowed, which also supplies the target data item.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using Agilent.MassSpectrometry.CommandModel;
    using Agilent.MassSpectrometry.DataAnalysis.Actions;
    using Commanding;
    using Trace = System.Diagnostics.Trace;


    [CommandClass("CmdChangeAnnotation")]
    [Serializable]
    public class CmdChangeAnnotation : QualCommandBase
    {

        private int m_dataItemId;
        private IAnnotationList m_annotationList;

        public CmdChangeAnnotation(AppManager appManager, int dataItemID, IAnnotationList list)
            : base(appManager)
        {
            m_dataItemId = dataItemID;
            m_annotationList = list;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_dataItemId, m_annotationList };
        }

        // Actual command implementation
        internal override void DoSpecialized()
        {
            IUserMessage msg;
            object data;
            if (!IsCommandAllowed(m_AppManager, m_dataItemId, out msg, out data))
            {
                throw new MSDAApplicationException(msg);
            }

            // The data out value from the allow check is taken to be the target DataItem, and its
            // display preferences are used as IPlotPreferences.
            DataItem di = (DataItem)data;

            IPlotPreferences plotPref = di.DisplayPreferences as IPlotPreferences;

            DataActionItem aiDisp = GeneratedActions.StartDataItemUpdate(DataAction.AnnotationListChanged, di);

            // The old list's annotations are cleared in place before the new list is assigned, so
            // any other holder of the old list object also sees it empty.
            if (plotPref.AnnotationList.Annotations != null)
            {
                plotPref.AnnotationList.Annotations.Clear();
            }
            plotPref.AnnotationList = m_annotationList;

            // EndDataItemUpdate runs only when StartDataItemUpdate returned an action item.
            if (aiDisp != null)
            {
                GeneratedActions.EndDataItemUpdate(aiDisp);
            }
            m_DataHierarchy.RefreshDescription(di, GeneratedActions);
            m_DataHierarchy.SetSaveNeeded(di, true, GeneratedActions);



        }


        public static bool IsCommandAllowed(AppManager appState,
		                                    int dataItemId,
                                            out IUserMessage reasonIfNotAllowed,
                                            out object data)
        {
            return IsAnnotationOrMassCaliperCommandAllowed(appState, dataItemId, out reasonIfNotAllowed, out data);
        }
    }
}
