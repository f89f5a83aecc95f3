/*
 * Clears processing results from every checked spectrum in the data tree. IsCommandAllowed queries
 * the hierarchy for checked spectrum items, leaving out start and end time-stamp spectra and items
 * in the Identification group, and returns that array through its out data parameter.
 * DoSpecialized runs the same check again when the command executes, throws if nothing matches,
 * and then walks the array. For each item it calls ClearProcessingResults. For spectrum items it
 * also wipes the compound-related peak-list attributes inside a recorded data-item update,
 * reapplies the MS peak labels and clears compound name or formula from the spectrum.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using MSDA = Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Clears existing data analysis/spectra processing results, i.e. deletes all peaks
    /// from selected spectra, along with all compound information stored with the spectra
    /// such as compound identification, RT info, adduct info, etc.
    /// </summary>
    [CommandClass("CmdClearSpectraProcessingResults")]
    public class CmdClearSpectraProcessingResults : QualCommandBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="appManager"></param>
        public CmdClearSpectraProcessingResults(AppManager appManager)
            : base(appManager)
        {
        }

        /// <summary>
        /// No parameters are recorded, because the command works from whatever spectra are checked
        /// at the moment it runs.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[0];
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            // The check is repeated at execution time so the selection is read now. Its out data
            // is the array of matching spectrum items.
            if (!CmdClearSpectraProcessingResults.IsCommandAllowed(m_AppManager,
               out reasonIfNotAllowed, out data))
            {
                throw new MSDA.MSDAApplicationException(reasonIfNotAllowed);
            }

            // The cast holds because IsCommandAllowed assigns the DataItem[] query result to data
            // before it returns true.
            DataItem[] selectedSpectra = (DataItem[])data;

            // The loop uses the array's own bounds, so an empty array would skip the loop,
            // although the check above has already rejected that case.
            for (int ii = selectedSpectra.GetLowerBound(0); ii <= selectedSpectra.GetUpperBound(0); ii++)
            {
                DataItem selectedSpectrum = selectedSpectra[ii];
                ClearProcessingResults(selectedSpectrum, GeneratedActions);
                // Only spectrum items get the peak-list clearing below. The query already filters
                // on ItemType.Spectrum, so this is expected to hold for every item.
                if (selectedSpectrum.ItemType == ItemType.Spectrum)
                {
                    IMassSpectrum spectrum = selectedSpectrum.InnerDataObject as IMassSpectrum;
                    DataActionItem changeAction;
                    // StartDataItemUpdate and EndDataItemUpdate bracket the ClearValues calls so
                    // the peak-list edit is recorded as a DataItemChanged action in
                    // GeneratedActions. The update must be ended only after all eight attributes
                    // are cleared.
                    changeAction = GeneratedActions.StartDataItemUpdate(DataAction.DataItemChanged, selectedSpectrum);
                    spectrum.PeakList.ClearValues(ResultAttribute.Compound);
                    spectrum.PeakList.ClearValues(ResultAttribute.CAS);
                    spectrum.PeakList.ClearValues(ResultAttribute.MatchScore);
                    spectrum.PeakList.ClearValues(ResultAttribute.Formula);
                    spectrum.PeakList.ClearValues(ResultAttribute.CompoundAdductFormula);
                    spectrum.PeakList.ClearValues(ResultAttribute.CompoundAdductMass);
                    spectrum.PeakList.ClearValues(ResultAttribute.CompoundAdductType);
                    spectrum.PeakList.ClearValues(ResultAttribute.Identified);
                    GeneratedActions.EndDataItemUpdate(changeAction);

                    // Peak labels are reapplied from the method's MS peak label parameter set. If
                    // that set is not an IPSetPeakLabel, null is passed on.
                    string methodKey = QualAppSettingsMethod.ParamKeyMsPeakLabel;
                    IPSetPeakLabel msPlParameters =
                                    m_App.GetParameterSet(methodKey) as IPSetPeakLabel;
                    m_AppManager.ChangePkLabelForHighLightedMSSpectrum(msPlParameters, GeneratedActions);

                    ClearCpdNameOrFormulaInSpectrum(spectrum, selectedSpectrum);
                }
            }
        }

        /// <summary>
        /// returns true if the data tree has any spectra checked.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(AppManager appManager,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.Checked, CompareOptions.EqualTo, true);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualTo, ItemType.Spectrum);
            query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.Inequal, SpecType.EndTimeStampSpectrum);
            query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.Inequal, SpecType.StartTimeStampSpectrum);
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Inequal, ItemGroup.Identification);

            DataItem[] selectedSpectra =
            appManager.DataHeirarchy.QueryForDataItems(query);

            // data is assigned before the length test, so callers receive the (possibly empty)
            // array on the false path too.
            data = selectedSpectra;
            reasonIfNotAllowed = null;
            // An empty result returns false with the no-spectra message. DoSpecialized turns that
            // message into an MSDAApplicationException.
            if (selectedSpectra.Length <= 0)
            {
                reasonIfNotAllowed =
                            new QualUserMessage(
                                QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra
                                );
                return false;
            }

            return true;
        }
    }
}
