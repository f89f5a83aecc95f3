/*
 * Applies resolved-isotope deconvolution to every checked spectrum that the data hierarchy query
 * in IsCommandAllowed returns. DoSpecialized runs that same query again. For each matching item it
 * finds peaks with the finder the analysis's business manager supplies and sets them as the peak
 * list of the spectrum's clone. It then deconvolutes the clone with the method's RI deconvolution
 * parameter set. The result-item, check-mark and highlight steps are all added to
 * GeneratedActions.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.CompoundCorrelation;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdResolvedIsotopeDeconvolute")]
    public class CmdResolvedIsotopeDeconvolute: QualCommandBase
    {
        public CmdResolvedIsotopeDeconvolute(AppManager appManager)
            : base(appManager)
        {
        }

        /// <summary>
        /// The command takes no parameters; what it works on comes from the checked items in the
        /// data hierarchy at run time.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;

            // The query is repeated here so the item list reflects the hierarchy at execution
            // time. Its out data is the array of matching items, and a refusal becomes an
            // application exception carrying the refusal message.
            if (!IsCommandAllowed(this.m_App, this.m_DataHierarchy, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem[] selectedData = (DataItem[])data;
            if (selectedData == null)
            {
                return;
            }

            // Only the first result item is created with this flag true. With three selected
            // spectra, the first call passes true and the next two pass false.
            bool setActiveState = true;
            for (int i = selectedData.GetLowerBound(0); i <= selectedData.GetUpperBound(0); i++)
            {
                DataItem dataItem = selectedData[i];
                // The check mark state is read before processing so it can be passed back to
                // CheckMarkDataItem after the result item is created.
                CheckMarkStatus checkMarkState = dataItem.CheckMarkState;

                IMassSpectrum spectrum = dataItem.InnerDataObject as IMassSpectrum;
                Analysis analysis = GetAnalysis(dataItem.DataSourceID);
                AppBusinessManager dataBusinessManager = analysis.DataBusinessManager;
                IPeakList peakList = null;

                IFindPeaks fpr;
                IFindPeaksParameters fprp;
                // The business manager picks the peak finder and its parameters. When it hands
                // back no finder, peakList stays null and the clone below gets a null peak list.
                dataBusinessManager.GetPeakFinderForRiDeconvolute(spectrum, out fpr, out fprp);
                if (fpr != null)
                {
                    fpr.FindPeaks((IFXData)spectrum, fprp, ref peakList);
                }

                // Peaks are found on the selected spectrum, but the peak list is set on the object
                // returned by Clone, not on the selected item's own spectrum.
                spectrum = spectrum.Clone();
                ((IFXData)spectrum).PeakList = peakList;

                // The set is cast with as, so a parameter set of another type arrives here as
                // null.
                IPSetRiDeconvolution mp = this.m_AppManager.GetMethodPset(QualDAMethod.ParamKeyRIDeconvolution, true) as IPSetRiDeconvolution;
                ISpectrum processedSpectrum = dataBusinessManager.DeconvoluteSpectrum(spectrum, mp);
                
                // The deconvoluted spectrum becomes a new result item tied to the source item; the
                // source item then gets its earlier check mark state back and is highlighted.
                this.CreateResultDataItem(dataItem, processedSpectrum, setActiveState, this.GeneratedActions);
                this.CheckMarkDataItem(dataItem.ItemID, checkMarkState, this.GeneratedActions);
                QualCommandBase.SetHighlightState(dataItem, true, this.GeneratedActions);

                setActiveState = false;
            }
        }

        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder builder = new DataItemQueryBuilder();
            builder.AddCondition(DataItemXMLAttrs.IsChecked, CompareOptions.Equal, true);
            builder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Spectrum);
            // Not a deconvoluted (neutral mass) spectrum: the spectra the window extracts are mass spectra.
            builder.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.NotEqual, SpecType.Deconvoluted);
            // MassSpectrumPlus spectra, result items and items with sub-items are also excluded
            // from the query.
            builder.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.NotEqual, SpecType.MassSpectrumPlus);
            builder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.NotEqual, ItemGroup.Result);
            builder.AddCondition(DataItemXMLAttrs.HasSubItems, CompareOptions.NotEqual, true);
            DataItem[] selectedData = dataHierarchy.QueryForDataItems(builder);
            data = selectedData;
            reasonIfNotAllowed = null;
            // An empty match refuses the command with a message asking for one or more spectra.
            // Data is still set to the empty array.
            if (selectedData.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return false;
            }

            return true;
        }
    }
}
