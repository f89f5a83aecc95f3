/*
 * Extracts protein compounds from the profile mass spectra the user has checked. IsCommandAllowed
 * queries the data hierarchy for checked spectra outside the excluded groups and spectrum types
 * and returns them as data. DoSpecialized keeps only the profile spectra, then processes them one
 * analysis at a time, giving each analysis an equal slice of progress while
 * ExtractProteinCpdsFromMzSpectra records its results in GeneratedActions. The command carries no
 * parameters, so GetParameters returns an empty array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.CommandModel;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Find Protein command.
    /// </summary>
    [CommandClass("CmdFindProteinsFromSpectra")]
    public class CmdFindProteinsFromSpectra : FindCpdCommandBase
    {
       
        /// <summary>
        /// Initializes a new instance of the <see cref="CmdFindProteinsFromSpectra"/> class.
        /// </summary>
        /// <param name="appManager">The AppManager object.</param>
        public CmdFindProteinsFromSpectra(AppManager appManager)
            : base(appManager)
        {
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[] { };
        }

        /// <summary>
        /// Extracts protein compounds from the selected profile spectra.
        /// </summary>
        internal override void DoSpecialized()
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            // This is the overall tracker for the command. The per-analysis trackers below are
            // created with a null parent and limits computed from analysisProgress.
            LimitProgressTracker tracker = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Command,
                        0, 100);

            try
            {
                tracker.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

                // Find Protein   
                IUserMessage reasonIfNotAllowed;
                object data;
                bool commandAllowed = IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data);
                // An empty selection is reported to the user as a normal outcome. Any other
                // refusal reason is raised as an exception.
                if (commandAllowed == false)
                {
                    // report the message if no spectra are selected, otherwise throw.
                    if (reasonIfNotAllowed.MessageId.Equals(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra))
                    {
                        GeneratedActions.AddUserMessage(reasonIfNotAllowed);
                        return;
                    }
                    else
                        throw new MSDAApplicationException(reasonIfNotAllowed);
                }

                DataItem[] selectedSpectraAndChroms = (DataItem[])data;

                int analysisCount = FindTotalAnalysisCount(selectedSpectraAndChroms);  //counts how many analysis dataitems were selected
                // Each analysis gets an integer share of 98 points. For example, 3 analyses get 32
                // each, giving slices 0–32, 32–64 and 64–96; the finally block then reports 100.
                int analysisProgress = 98 / analysisCount;   //figures out how much tracker will increment for each analysis
                int lowerLimit = 0;
                int upperLimit = 0;
                List<int> analysisCollection = new List<int>();
                StringBuilder analysesWithNoPeaks = new StringBuilder();

                DataItem[] profileSpectra = FilterProfileSpectra(selectedSpectraAndChroms);
                // With no profile spectrum there is nothing to extract. The user gets the
                // profile-data message with an empty argument and the command ends, while the
                // finally block still reports completion.
                if (profileSpectra.Length == 0)
                {
                    IUserMessage profileMessage = new QualUserMessage(QualMessage.Deconvolute_Require_Profile_Data_0, new object[1] { string.Empty });
                    GeneratedActions.AddUserMessage(profileMessage);
                    return;
                }

                // need to know how many analysis dataitems were selected so that I can send each
                // grouping of dataitems to the Find protein method.
                for (int i = 0; i < analysisCount; i++)
                {
                    // The same analysisCollection list is passed by ref on every pass. Each call
                    // returns the group of profile spectra for one analysis, and an empty group is
                    // skipped.
                    DataItem[] returnedData = GetDataItemOfSameAnalysis(profileSpectra, ref analysisCollection);

                    if (returnedData.Length > 0)
                    {
                        // The analysis is looked up from the DataSourceID of the group's first
                        // item.
                        Analysis analysis = GetAnalysis(returnedData[0].DataSourceID);
                        int protCpdCount = 0;
                        lowerLimit = analysisProgress * i;
                        upperLimit = analysisProgress * (i + 1);

                        ExtractProteinCpdsFromMzSpectra(returnedData, ref protCpdCount, new LimitProgressTracker
                            (m_AppManager, null, ProgressCategory.Command, lowerLimit, upperLimit), GeneratedActions);

                        // On cancellation the remaining analyses are left unprocessed, and the
                        // finally block still reports stop.
                        if (CancelCommandIndicator.Cancel) return;

                        if (protCpdCount == 0)
                        {
                            if (analysesWithNoPeaks.Length == 0)
                            {
                                analysesWithNoPeaks.AppendFormat(analysis.Name);
                            }
                            else
                            {
                                analysesWithNoPeaks.AppendFormat(",  " + analysis.Name);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (tracker != null)
                    tracker.ReportProgress(ProgressStage.Stop, 100, new QualUserMessage(QualMessage.OperationComplete));
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Keeps only the profile spectra of the given data items.
        /// </summary>
        /// <param name="selectedSpectra"></param>
        /// <returns></returns>
        private DataItem[] FilterProfileSpectra(DataItem[] selectedSpectra)
        {
            // Items that are not mass spectra, and spectra whose IsProfile is false, are dropped.
            // The kept items stay in their input order.
            List<DataItem> filteredList = new List<DataItem>();
            foreach (DataItem di in selectedSpectra)
            {
                IMassSpectrum spec = di.InnerDataObject as IMassSpectrum;
                if (spec != null)
                {
                    if(spec.IsProfile)
                        filteredList.Add(di);
                }
            }

            return filteredList.ToArray();
        }

        #region static methods
        /// <summary>
        /// Selects checked Spectrum items that are outside the CompoundsVGroupedBySpectrum and
        /// Spectra groups and are neither precursor nor fragmentation spectra. An empty result
        /// returns false with the no-spectra message and null data. Otherwise data is the DataItem
        /// array, which DoSpecialized casts back.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.IS_CHECKED, CompareOptions.Equal, true);
            query.AddCondition(DataItemXMLAttrs.ITEM_TYPE, CompareOptions.Equal, ItemType.Spectrum);

            query.AddCondition(DataItemXMLAttrs.ITEM_GROUP, CompareOptions.NotEqual, ItemGroup.CompoundsVGroupedBySpectrum);
            query.AddCondition(DataItemXMLAttrs.ITEM_GROUP, CompareOptions.NotEqual, ItemGroup.Spectra);
            query.AddCondition(DataItemXMLAttrs.SPEC_TYPE, CompareOptions.NotEqual, SpecType.PrecursorSpectrum);
            query.AddCondition(DataItemXMLAttrs.SPEC_TYPE, CompareOptions.NotEqual, SpecType.FragmentationSpectrum);

            DataItem[] dataItems = appState.DataHeirarchy.QueryForDataItems(query);

            reasonIfNotAllowed = null;

            if (dataItems.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                data = null;
                return false;
            }

            data = dataItems;
            reasonIfNotAllowed = null;
            return true;

        }
        #endregion
    }
}
