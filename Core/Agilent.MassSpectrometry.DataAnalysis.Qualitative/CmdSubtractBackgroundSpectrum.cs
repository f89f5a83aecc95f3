/*
 * Subtracts the background spectrum of each analysis from the eligible selected spectra and adds
 * each difference as a new data item. IsCommandAllowed finds the selected spectra that fall
 * outside the excluded groups and spectrum types. For each distinct analysis among them, it then
 * checks that a background spectrum item exists; if any are missing, it refuses with the names of
 * those analyses. DoSpecialized fetches the background spectra for each item, picks a compatible
 * one, subtracts it through the business manager, and creates a result item. Items with no usable
 * background are skipped without a message.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This will subtract the background spectrum of each analysis from the
    /// spectra the user has selected.
    /// </summary>
    [CommandClassAttribute("CmdSubtractBackgroundSpectrum")]
    public class CmdSubtractBackgroundSpectrum : QualCommandBase 
    {
        /// <summary>
        /// Creates a new command to subtract background spectrum
        /// </summary>
        public CmdSubtractBackgroundSpectrum(AppManager appManager): base(appManager)
        {
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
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
            bldr.AddCondition(DataItemXMLAttrs.selected, CompareOptions.Equal, true);
            bldr.AddCondition(DataItemXMLAttrs.itemType, CompareOptions.Equal, ItemType.Spectrum);
            // Background, Profile and Smoothed items are excluded, as are simulated-profile and
            // deconvoluted-without-baseline spectra.
            bldr.AddCondition(DataItemXMLAttrs.group, CompareOptions.NotEqual, ItemGroup.BackgroundSpectrum);
            bldr.AddCondition(DataItemXMLAttrs.group, CompareOptions.NotEqual, ItemGroup.Profile);
            bldr.AddCondition(DataItemXMLAttrs.group, CompareOptions.NotEqual, ItemGroup.Smoothed);
            bldr.AddCondition(DataItemXMLAttrs.specType, CompareOptions.NotEqual, SpecType.SimulatedProfile);
            bldr.AddCondition(DataItemXMLAttrs.specType, CompareOptions.NotEqual, SpecType.DeconvolutedSpecNoBaseline);

            
            DataItem[] dataItems = dataHierarchy.QueryForDataItems(bldr);
            // No eligible spectrum gives a false result with a message and null data.
            if (dataItems.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return false;
            }
            // data is set here, so it is already non-null even when a missing background causes a
            // false return below.
            data = dataItems;
            // Analysis ids already checked, so each analysis is queried once. For example, five
            // spectra from two analyses lead to two background queries.
            System.Collections.Generic.List<int> checkedAnalyses = new System.Collections.Generic.List<int>();
            string sAnyalysesWithoutBack = "";
            for (int i = 0; i < dataItems.Length; i++)
            {
                DataItem[] dtBkgrndSpectra = null;
                int an_id = dataItems[i].DataSourceID;
                if (!checkedAnalyses.Contains(an_id))
                {
                    checkedAnalyses.Add(an_id);
                    // The same builder is reused, so the selection conditions are cleared before
                    // the background query is built.
                    bldr.ClearConditions();
                    bldr.AddCondition(DataItemXMLAttrs.group, CompareOptions.Equal, ItemGroup.BackgroundSpectrum);
                    bldr.AddCondition(DataItemXMLAttrs.analysisId, CompareOptions.Equal, an_id);
                    bldr.AddCondition(DataItemXMLAttrs.itemType, CompareOptions.Equal, ItemType.Spectrum);
 
                    dtBkgrndSpectra = dataHierarchy.QueryForDataItems(bldr);
                    // No background spectrum item for this analysis puts its name on the list of
                    // failures.
                    if (dtBkgrndSpectra.Length <= 0)
                    {
                        // The display name comes from the opened analyses, keyed by the analysis
                        // id; names are separated by newlines.
                        IAnalysis a = appState.GetOpenedAnalysis()[an_id] as IAnalysis;
                        sAnyalysesWithoutBack += a.Name + "\n";
                    }
                }
            }
            // One message lists every analysis that lacks a background, not only the first one
            // found.
            if (sAnyalysesWithoutBack != "")
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.BackgroundSpectrumNotSetForAnalyses_0, sAnyalysesWithoutBack);
                return false;
            }
            reasonIfNotAllowed = null;
            data = dataItems;
            return true;
        }

        internal override void DoSpecialized()
        {
            DataItem[] dataItems;
            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_App, m_DataHierarchy, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            dataItems = (DataItem[])data;
            if (dataItems == null)
                return;

            bool toggleShow = true;
            for (int i = dataItems.GetLowerBound(0); i <= dataItems.GetUpperBound(0); i++)
            {
                DataItem dtItem = dataItems[i];

                // Background spectra are fetched once per selected item, even when several items
                // share an analysis.
                IMassSpectrum[] back = GetBackGroundSpectra(dtItem.DataSourceID);
                  
                IMassSpectrum spectrumToSubtractFrom = dtItem.InnerDataObject as IMassSpectrum;
                // An item with no background spectra, or whose object is not an IMassSpectrum, is
                // skipped.
                if (back != null && spectrumToSubtractFrom != null)
                {
                    // The spectrum chooses a compatible background from the array; a null result
                    // skips this item without any message.
                    IMassSpectrum compatibleSpectrum = spectrumToSubtractFrom.CompatibleSpectrum(back);
                    if (compatibleSpectrum != null)
                    {
                        Analysis mia = GetAnalysis(dtItem.DataSourceID);
                        AppBusinessManager am = mia.DataBusinessManager;
                        ISpectrum newSpectrum = am.SubtractSpectrum(spectrumToSubtractFrom, compatibleSpectrum);
                        CreateResultDataItem(dtItem, newSpectrum, toggleShow, GeneratedActions);
                        // Cleared only when a result is created, so a skipped item does not use up
                        // the true flag.
                        toggleShow = false;
                    }
                }
            }
        }
    }
}//End namespace
