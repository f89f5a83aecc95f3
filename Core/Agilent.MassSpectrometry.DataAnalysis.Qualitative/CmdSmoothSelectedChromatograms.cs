/*
 * Smooths each selected chromatogram and adds the smoothed result as a new data item.
 * IsCommandAllowed queries the hierarchy for the selected chromatogram items and passes the array
 * out through data. DoSpecialized runs that check again and then loops over the array. For each
 * item it smooths the chromatogram through the business manager of that item's analysis, using the
 * chromatogram smoothing set from the method.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This will smooth a chromatogram that the user selects with their ui.
    /// </summary>
    [CommandClassAttribute("CmdSmoothSelectedChromatograms")]
    public class CmdSmoothSelectedChromatograms : QualCommandBase 
    {
        /// <summary>
        /// Creates a new command to smooth selected chromatograms
        /// </summary>
        public CmdSmoothSelectedChromatograms(AppManager appManager): base(appManager)
        {
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            // The command acts on the current selection, so it has no parameters to report.
            return new object[0];
        }

        /// <summary>
        /// Determines whether this command can be done
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder bldr = new DataItemQueryBuilder();
            // The query conditions limit the result to chromatogram items that are also selected.
            bldr.AddCondition(DataItemXMLAttrs.itemType, CompareOptions.Equal, ItemType.Chromatogram);
            bldr.AddCondition(DataItemXMLAttrs.selected, CompareOptions.Equal, true);
            DataItem[] dataItems = dataHierarchy.QueryForDataItems(bldr);
            // An empty selection returns false with NoChromatogramsSelected and null data;
            // DoSpecialized then throws this as MSDAApplicationException.
            if (dataItems.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoChromatogramsSelected);
                return false;
            }
            reasonIfNotAllowed = null;
            data = dataItems;
            return true;
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;

            // The selection is read again when the command runs, and the items found here are the
            // ones that get smoothed.
            if (!IsCommandAllowed(m_App, m_DataHierarchy, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            DataItem[] dataItems = (DataItem[])data;
            for (int index = dataItems.GetLowerBound(0); index <= dataItems.GetUpperBound(0); index++)
            {
                DataItem dataItem = dataItems[index];
                IChromatogram oldChromatogram = dataItem.DataObj as IChromatogram;
                Analysis mia = GetAnalysis(dataItem.DataSourceID);
                AppBusinessManager am = mia.DataBusinessManager;
                // The smoothing set is read from the method under one fixed key, so every selected
                // chromatogram is smoothed with the same parameters.
                IPSetSmoothing ilineSmoothParams = m_AppManager[QualDAMethod.ParamKeyChromatogramSmoothing] as
                    IPSetSmoothing;
                IChromatogram newChromatogram = am.SmoothChromatogram(oldChromatogram, ilineSmoothParams);
                // The smoothed chromatogram becomes a new item derived from the original, recorded
                // in GeneratedActions; the flag is false for every item here.
                CreateResultDataItem(dataItem, newChromatogram, false, GeneratedActions);
            }//End for on datatitems
        }
    }//End class CmdSmoothSelected
}//End namespace
