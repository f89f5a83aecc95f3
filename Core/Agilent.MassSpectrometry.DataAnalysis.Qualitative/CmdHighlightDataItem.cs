using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command class for highlighting the view control for a given data item to respond to requests from outside the view
    /// </summary>
    [CommandClass("CmdHighlightDataItem")]
    public class CmdHighlightDataItem : QualCommandBase
    {
        private int m_iDataItemId;
        private object m_passThroughTag;
        
        ///<summary>
        /// Constructor for the highlight data item command. Highlights the view control for 
        /// the given data item.
        ///</summary>
        ///<param name="appManager">The AppManager object.</param>
        ///<param name="iDataItemId">The id of the data item to be highlighted.</param>
        ///<param name="passThroughTag">Pass through object that will remain consistent.</param>
        public CmdHighlightDataItem( AppManager appManager, int iDataItemId, object passThroughTag)
            : base(appManager)
        {
            m_iDataItemId = iDataItemId;
            m_passThroughTag = passThroughTag;
        }

        /// <summary>
        /// Gets the set of parameters.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { m_iDataItemId, m_passThroughTag };
        }

        internal override void DoSpecialized()
        {
            // tag will be returned in the actions
            GeneratedActions.Tag = m_passThroughTag;

            HighlightDataItem(m_iDataItemId, true, GeneratedActions);

            // zoom in on the data item being highlighted
            DataItem dataItemToZoomInOn = m_DataHierarchy.GetDataItem(m_iDataItemId);
            // Zooming needs the data item itself; GetDataItem is assumed to find the id, since its
            // Description is used below without a null check.
            ZoomInOnECC(dataItemToZoomInOn);

            // extract the spectra
            ExtractMsActuals(GeneratedActions);

            Description = string.Format(AppLogic.Resources.CommandDescriptions.HighlightDataItem_0, dataItemToZoomInOn.Description);
        }
    }
}
