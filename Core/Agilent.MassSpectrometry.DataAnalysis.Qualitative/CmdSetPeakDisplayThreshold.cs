/*
 * Applies a peak display threshold to one spectrum or chromatogram by running peak finding again
 * with a temporary peak filter. IsCommandAllowed checks the item and hands it back through its
 * data output. DoSpecialized reads that item, puts a modified clone of the matching peak-filter
 * parameter set into the method, calls FindPeaksInPlot, and then puts the original set back. Each
 * of these changes is recorded in GeneratedActions, and the item is then marked as needing a save.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Sets the peak labels threshold to spectra in selected plot.
    /// Treated as Undoable operation.
    /// </summary>
    [CommandClassAttribute("CmdSetPeakDisplayThreshold")]
    public  class CmdSetPeakDisplayThreshold : QualCommandBase
    {
        /// <summary>
        /// Copied into DisplayThreshold of the temporary filter; it is the second entry returned by
        /// GetParameters.
        /// </summary>
        private double m_displayThreshold;
        /// <summary>
        /// Id that IsCommandAllowed looks up in the data hierarchy; it is the first entry returned
        /// by GetParameters.
        /// </summary>
        private int m_dataItemID;
        /// <summary>
        /// Initializes a new instance of the <see cref="CmdSetPeakDisplayThreshold"/> class.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="dataItemId">The data item id</param>
        /// <param name="displayThreshold">The peak display threshold</param>
        public CmdSetPeakDisplayThreshold(AppManager appManager, int dataItemId, double displayThreshold) : base(appManager)
        {
            m_dataItemID = dataItemId;
            m_displayThreshold = displayThreshold;
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[] { m_dataItemID, m_displayThreshold };
        }

        /// <summary>
        /// Do setting of displays threshold - changing peak filter settings
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object command_data;
            
            // The check both validates the item and returns it in command_data; a false result is
            // turned into an exception that carries the user message.
            if (!IsCommandAllowed(m_AppManager, m_dataItemID,out reasonIfNotAllowed, out command_data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            // On success IsCommandAllowed stores the DataItem itself in data, so this cast yields
            // the item for m_dataItemID.
            DataItem dtSelected = command_data as DataItem;
            AppBusinessManager mgr = GetAnalysis(dtSelected.DataSourceID).DataBusinessManager;
             switch (dtSelected.ItemType)
            {
                case ItemType.Spectrum:
                    {
                        // The key joins the spectrum find-peaks functionality with the data type
                        // of this item, so the filter set changed is the one held in the method
                        // for that kind of spectrum.
                        PSetMSPeakFilter pset = m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.SpectrumFindPeaks, 
                            AppHelper.GetQualDataType(dtSelected),false)] as PSetMSPeakFilter;
                        // The threshold goes on a clone, so the set held by the method stays
                        // unchanged and can be put back afterwards.
                        PSetMSPeakFilter clone = pset.Clone() as PSetMSPeakFilter;
                        // Threshold/count filtering is forced so that the new DisplayThreshold is
                        // the setting that applies.
                        clone.PeakFilter = PeakFilterType.ThresholdPkCount;
                        clone.DisplayThreshold = m_displayThreshold;
                        // The clone must be in the method before FindPeaksInPlot runs, so that
                        // peak finding uses the new threshold.
                        m_AppManager.SetParameterSetInMethod(clone,GeneratedActions);
                        try
                        {
                            FindPeaksInPlot(dtSelected, null, mgr, GeneratedActions);
                        }
                        finally
                        {
                           // Restoring in finally gives the method its original set back even if
                           // peak finding throws; the restore is recorded after the install of the
                           // clone.
                           m_AppManager.SetParameterSetInMethod(pset, GeneratedActions);
                        }
                    }
                    break;
                case ItemType.Chromatogram:
                    {
                        IChromatogram ichrom = dtSelected.DataObj as IChromatogram;
                        // Unlike the spectrum branch, the data type here is taken from the
                        // IChromatogram object rather than from the DataItem.
                        PSetChromPeakFilter pset = m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.ChromFindPeaks,
                            AppHelper.GetQualDataType(ichrom),false)] as
                            PSetChromPeakFilter;
                        PSetChromPeakFilter clone = pset.Clone() as PSetChromPeakFilter;
                        clone.PeakFilter = PeakFilterType.ThresholdPkCount;
                        clone.DisplayThreshold = m_displayThreshold;
                        m_AppManager.SetParameterSetInMethod(clone,GeneratedActions);
                        try
                        {
                            FindPeaksInPlot(dtSelected, null, mgr, GeneratedActions);
                        }
                        finally
                        {
                            m_AppManager.SetParameterSetInMethod(pset, GeneratedActions);
                        }
                    }
                    break;
                default:
                    // Any other item type is refused with its type name, in the same way that
                    // IsCommandAllowed refuses it.
                    throw new System.ArgumentException(dtSelected.ItemType.ToString());
            }
            // Done after the peak lists have changed, so the new peak results are flagged for
            // saving.
            m_DataHierarchy.SetSaveNeeded(dtSelected, true, GeneratedActions);


            
        }

        /// <summary>
        /// Determines whether this command can be done to the specified data item
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(AppManager appState, int dataItemId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null; // valid if returns true
            reasonIfNotAllowed = null; // must for falses

            DataItem dtItem = appState.DataHeirarchy.GetDataItem(dataItemId);
            // Item types other than spectrum and chromatogram throw ArgumentException instead of
            // returning false with a message.
            if (dtItem.ItemType != ItemType.Spectrum && dtItem.ItemType != ItemType.Chromatogram)
            {
                throw new System.ArgumentException(dtItem.ItemType.ToString());
            }
            IFXData fxd = dtItem.DataObj as IFXData;
            if (dtItem.ItemType == ItemType.Spectrum)
            {
                ISpecDescription sd = fxd.Description as ISpecDescription;
                // UV and deconvoluted spectra are refused with a message, so for spectra the
                // threshold is applied only to MS spectra.
                if (AppHelper.IsUVSpectra(sd) || AppHelper.IsDeconvolutedSpectrum(sd))
                {
                    reasonIfNotAllowed = new QualUserMessage(QualMessage.OnlyAlllowedOnMSScpectrum);
                    return false;
                }
            }
            // An existing peak list is required, so only plots where peaks were already found get
            // filtered again.
            if (fxd.PeakList == null)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectedPlotsDoNotHavePeakLists);
                return false;
            }
            // The item is passed out through data, and DoSpecialized reads it from there.
            data = dtItem;
            return true;
        }
    }
}//End namespace
