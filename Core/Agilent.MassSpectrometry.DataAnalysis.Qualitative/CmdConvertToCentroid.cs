/*
 * Replaces each checked profile spectrum with a centroided spectrum built from its detected peaks.
 * IsCommandAllowed selects checked spectra other than time-stamp spectra. DoSpecialized checks
 * again, then for each profile spectrum runs FindPeaksMS with a new TOF peak finder parameter set
 * and the method's library peak filters. It builds a new spectrum from that peak list and swaps it
 * into the same data item with copied plot preferences. Spectra that are not profile are left
 * unchanged.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using System.Diagnostics;
using MSDA = Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdConvertToCentroid")]
    public class CmdConvertToCentroid : QualCommandBase
    {
        public CmdConvertToCentroid(AppManager appManager) :
            base(appManager)
        {
        }

        public override object[] GetParameters()
        {
            return new object[] { };
        }

        internal override void DoSpecialized()
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            IUserMessage reasonIfNotAllowed;
            object userData;
            if (!CmdConvertToCentroid.IsCommandAllowed(
                m_AppManager,
                out reasonIfNotAllowed, out userData))
            {
                throw new MSDA.MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem[] selectedSpectra = (DataItem[])userData;
            // The peak filters come from the library peak filter parameters, and one parameter
            // object serves every spectrum in the loop.
            IPSetPeakFilter ppfParams = m_AppManager[QualDAMethod.ParamKeyLibraryPeakFilters] as IPSetPeakFilter;

            IFindPeaks findPeaksFinder = new FindPeaksMS();
            FindPeaksMSParameters pars = new FindPeaksMSParameters();

            pars.TOFParameters = new PSetTofPeakFinder();
            pars.PeakFilterParameters = ppfParams;

            foreach (DataItem selectedSpectrum in selectedSpectra)
            {
                Analysis dataFile = GetAnalysis(selectedSpectrum.DataSourceID);
                IMassSpectrum spectrum = selectedSpectrum.InnerDataObject as IMassSpectrum;

                if (spectrum.IsProfile)
                {
                    IPeakList pkList = null;
                    // pkList starts as null and FindPeaks fills it through the ref argument.
                    findPeaksFinder.FindPeaks(spectrum, pars, ref pkList);

                    // The found peak list sits on the spectrum only while
                    // ReplaceXyDataWithPeakList reads it. The earlier peak list is then put back
                    // on the source spectrum.
                    IPeakList profilePks = spectrum.PeakList;
                    spectrum.PeakList = pkList;

                    IMassSpectrum newMs = MassSpectrum.ReplaceXyDataWithPeakList(spectrum);

                    spectrum.PeakList = profilePks;

                    IPlotPreferences oldPrefs = selectedSpectrum.DisplayPreferences as IPlotPreferences;
                    // New preferences are built from the old ones and applied to the new spectrum
                    // before its peaks are labeled and it is stored.
                    IPlotPreferences newPrefs = new PlotPreferences(oldPrefs);
                    newMs.InitializePlotPreferences(newPrefs);
                    dataFile.DataBusinessManager.LabelSpectrumPeakList(newMs);

                    // The data item keeps its ID. Its data object (now in the Results group) and
                    // its preferences are replaced, then it is set up and highlighted again.
                    selectedSpectrum.SetDataObj(
                        new QualFXData(
                            newMs,
                            ItemGroup.Results,
                            dataFile.DataBusinessManager,
                            m_AppManager as IManageMemory),
                        GeneratedActions);
                    selectedSpectrum.SetDisplayPreferences(newPrefs, GeneratedActions);
                    SetupSpectrum(selectedSpectrum, GeneratedActions);
                    HighlightDataItem(selectedSpectrum.ItemID, false, GeneratedActions);
                }
            }
        }

        public static bool IsCommandAllowed(AppManager appState,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.Checked, CompareOptions.EqualTo, true);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualTo, ItemType.Spectrum);
            query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.Inequal, SpecType.EndTimeStampSpectrum);
            query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.Inequal, SpecType.StartTimeStampSpectrum);

            DataItem[] selectedSpectra =
            appState.DataHeirarchy.QueryForDataItems(query);

            reasonIfNotAllowed = null;
            // data stays null on the false path and holds the spectra array only when the method
            // returns true.
            data = null;
            if (selectedSpectra.Length <= 0)
            {
                reasonIfNotAllowed =
                            new QualUserMessage(
                                QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra
                                );
                return false;
            }

            data = selectedSpectra;
            return true;
        }
    }
}
