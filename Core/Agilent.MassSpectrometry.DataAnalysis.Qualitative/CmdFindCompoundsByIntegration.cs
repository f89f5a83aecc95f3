/*
 * Finds compounds in each chosen analysis by integrating overview chromatograms and turning each
 * integrated peak's spectrum into a compound with its own one-peak chromatogram. DoSpecialized
 * checks that the command is allowed, then for each analysis builds the overview chromatograms
 * from the mass list options and integrates them through IntegrateChromatograms and
 * IntegrateFbIChromatogram. The peak finder for that integration is chosen by
 * GetFbIPeakFinderForChromatogram from the integrator choice parameter set. Peak spectra are then
 * extracted from the first chromatogram and turned into compounds. Progress goes to a tracker for
 * the whole run and to a 0–100 tracker for each analysis. m_SelectedTimeRanges limits integration,
 * and m_firstHighlight makes the first-compound highlight happen once per instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Ts = Agilent.MassSpectrometry.DataAnalysis.Qualitative.Ts;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  [CommandClass("CmdFindCompoundsByIntegration")]
  public class CmdFindCompoundsByIntegration : QualCommandBase
  {
    #region Fields
    /// <summary>
    /// Analysis IDs to process; this is the only value GetParameters reports, and DoSpecialized
    /// resolves it to data items through GetAnalysisDataItemsToOperate.
    /// </summary>
    int[] m_AnalysisIDs;
    /// <summary>
    /// Compound creator, built anew at the start of each DoSpecialized run and reused for every
    /// spectrum found in every analysis.
    /// </summary>
    CmdCreateCompound m_CreateCompound;
    /// <summary>
    /// Starts false and is set on the first analysis that yields compounds, so the highlight call
    /// with true happens only once for this instance, even across analyses or repeated runs.
    /// </summary>
    bool m_firstHighlight;
    /// <summary>
    /// Retention-time ranges that limit integration; may be null, in which case
    /// GetFbIPeakFinderForChromatogram builds no time restriction.
    /// </summary>
    RangeCollection m_SelectedTimeRanges;
    #endregion Fields
    #region CmdFindCompoundsByIntegration Methods
    /// <summary>
    /// Stores its arguments as given; nothing is validated or copied here.
    /// </summary>
    public CmdFindCompoundsByIntegration(AppManager appManager, int[] analysisIDs, RangeCollection selectedTimeRanges)
      : base(appManager)
    {
      m_AnalysisIDs = analysisIDs;
      m_SelectedTimeRanges = selectedTimeRanges;
    }
    #endregion CmdFindCompoundsByIntegration Methods

    #region ICommand Methods
    public override object[] GetParameters()
    {
      return new object[] { m_AnalysisIDs };
    }
    #endregion ICommand Methods

    internal override void DoSpecialized()
    {
      // Check if the command is allowed. If not allowed, throw an exception.
      // Note, this code should not be executed unless the command is allowed
      // because no permission/enable check is being done., e.g. for external API
      IUserMessage reasonNotAllowed;
      Object data;
      // IsCommandAllowed only requires at least one open data file, so this also guards callers
      // that skip the enable check.
      if (IsCommandAllowed(m_AppManager, out reasonNotAllowed, out data) == false)
      {
        throw new MSDAApplicationException(reasonNotAllowed);
      }
      {
        // One creator serves the whole run, so every compound is created with the same settings.
        m_CreateCompound = new CmdCreateCompound(m_AppManager, null, typeof(CmdFindCompoundsByIntegration));

        DataItem[] dataItemsToOperate = GetAnalysisDataItemsToOperate(m_AnalysisIDs);

        int totalAnalysis = dataItemsToOperate.Length;
        // Overall tracker; ReportAnalysisProgressAndCheckCancel uses it to report the analysis
        // count and to detect cancellation.
        ProgressTracker tracker = new ProgressTracker(m_AppManager, ProgressCategory.User);

        // Both option sets are read once, before the loop, and apply to every analysis in this
        // run.
        IPSetMassListOptions massListOption = m_AppManager[QualDAMethod.ParamKeyFbIMassListOptions] as IPSetMassListOptions;
        IPSetResultsOption resultOption = m_AppManager[QualDAMethod.ParamKeyFindCompoundsOptions] as IPSetResultsOption;

        for (int i = 0; i < totalAnalysis; i++)
        {
          // Per-analysis progress on a 0–100 scale: 10–30 for integration, 30–80 for spectrum
          // extraction and 80–100 for compound creation.
          LimitProgressTracker reportCurrentAnalysis = new LimitProgressTracker(m_AppManager, null, ProgressCategory.System, 0, 100);
          try
          {
            reportCurrentAnalysis.ReportProgress(ProgressStage.Starting, 0, new QualUserMessage(QualMessage.OperationStarting));
            //Report analysis Count...
            if (ReportAnalysisProgressAndCheckCancel(tracker, dataItemsToOperate, i))
            {
              // On cancel the finally block still marks this analysis finished, but the overall
              // tracker's finishing report after the loop is skipped.
              return;
            }

            Analysis currentAnalysis = dataItemsToOperate[i].DataObj as Analysis;
            if (currentAnalysis == null)
            {
              // Data items that do not hold an Analysis are skipped without creating any compound.
              continue;
            }

            IPSetExtractChrom[] overviewChromList = SetupOverviewChromatogramsList(currentAnalysis, massListOption);
            if (overviewChromList.Length == 0)
            {
              // With no overview chromatograms configured for this analysis, there is nothing to
              // integrate, so it is skipped.
              continue;
            }

            // The 10 and 80 passed here are not read by DoFindSpectraOnIntegration; it uses fixed
            // 10–30 and 30–80 bands itself.
            List<DataItem> foundSpectra = DoFindSpectraOnIntegration(currentAnalysis, overviewChromList, reportCurrentAnalysis, 10, 80);
            if (foundSpectra == null)
            {
              // Null means no chromatogram was produced for integration.
              continue;
            }
            int startingPercent = 80;
            int endingPercent = 100;
            double currentPercent = startingPercent;
            // Splits the last 20 percent evenly among the spectra. For example, 8 spectra give 2.5
            // each, so reports floor to 80, 82, 85, 87 and so on. With zero spectra the double
            // division gives infinity, but the loop below never runs.
            double percentIncrement = ((double)(endingPercent - startingPercent)) / ((double)(foundSpectra.Count));

            // One-based so that the "Adding n of m" message counts from 1.
            int currentCompoundCount = 1;
            int totalCompounds = foundSpectra.Count;

            List<int> createdCompounds = new List<int>();

            //Get the TIC chrom to get the source ID.

            IChromatogram srcChrom = null;
            // Only one chromatogram item goes into ExtractPeakSpectra, so the first spectrum's
            // source item stands in as the source chromatogram for all of them.
            if (foundSpectra != null && foundSpectra.Count > 0)
            {
              DataItem srcChromItem = m_DataHierarchy.GetDataItem(foundSpectra[0].SourceItemId);
              srcChrom = srcChromItem.InnerDataObject as IChromatogram;
            }

            foreach (DataItem imo in foundSpectra)
            {
              reportCurrentAnalysis.ReportProgress(ProgressStage.Running, (int)Math.Floor(currentPercent), new QualUserMessage(QualMessage.Adding_0_of_1_foundCompounds, currentCompoundCount, totalCompounds));
              // CreateCompound returns the new compound's item ID. The compound's SourceSubId,
              // read next, identifies the peak it came from.
              int cpdID = m_CreateCompound.CreateCompound(currentAnalysis.DataSourceID, imo, GeneratedActions);
              createdCompounds.Add(cpdID);
              DataItem cpdItem = m_DataHierarchy.GetDataItem(cpdID);
              int childItemSourceSubId = cpdItem.SourceSubId;
              //Create a chrom with just one peak.
              IChromatogram newChrom = srcChrom.Clone();
              // Marks the cloned chromatogram as mined by peak, so it is told apart from the full
              // source chromatogram.
              newChrom.Description.CpdMiningAlgorithm = CpdMiningAlgorithm.GCMassfinderByPeak;
              int peaksCount = newChrom.PeakList.Count;
              // Walks backwards so that RemoveAt does not shift entries not yet visited. Example:
              // peak IDs [3, 5, 7] with sub ID 5 removes index 2, then index 0, and leaves [5].
              for (int peakIndex = peaksCount - 1; peakIndex >= 0; peakIndex--)
              {
                if (newChrom.PeakList[peakIndex].ID != childItemSourceSubId)
                {
                  newChrom.PeakList.RemoveAt(peakIndex);
                }
              }

              // The one-peak chromatogram is filed under the compound item, in the Compound group.
              DataItem newChromItem = AddChromatogram(newChrom, cpdItem.ItemID, currentAnalysis.DataSourceID, ItemGroup.Compound, false, GeneratedActions);
              newChromItem.SetFindCompoundResult(true, GeneratedActions);
              // The source links are cleared to -1 only after the one-peak chromatogram has been
              // attached, because they were needed to pick the peak.
              cpdItem.SetSourceSubId(-1, GeneratedActions);
              cpdItem.SetSourceItemId(-1, GeneratedActions);
              ++currentCompoundCount;
              currentPercent += percentIncrement;
            }

            //Higlight
            if (createdCompounds != null && createdCompounds.Count > 0)
            {
              // The first compound of the first productive analysis gets the call with true; every
              // later call passes false.
              if (!m_firstHighlight)
              {
                m_firstHighlight = true;
                HighlightDataItem(createdCompounds[0], true, GeneratedActions);
              }
              // HighlightAll highlights every compound created for this analysis; otherwise only
              // its first compound.
              if (resultOption.HighlightAll)
              {
                foreach (int c in createdCompounds)
                {
                  HighlightDataItem(c, false, GeneratedActions);
                }
              }
              else
              {
                HighlightDataItem(createdCompounds[0], false, GeneratedActions);
              }
            }
          }
          finally
          {
            // Runs on normal completion, on continue, on cancel return and on exceptions, so each
            // analysis's tracker always ends at 100.
            if (reportCurrentAnalysis != null)
              reportCurrentAnalysis.ReportProgress(ProgressStage.Finishing, 100, new QualUserMessage(QualMessage.OperationComplete));
          }
        }//End For
        if (tracker != null)
        {
          tracker.ReportProgress(ProgressStage.Finishing, 100, new QualUserMessage(QualMessage.OperationComplete));
        }
      }
    }

    /// <summary>
    /// Determines qualifying data items.
    /// </summary>
    /// <param name="appManager"></param>
    /// <param name="analysisIds"></param>
    /// <returns></returns>
    public static DataItem[] GetApplicableAnalyses(AppManager appManager, Int32[] analysisIds = null)
    {
      // A null analysisIds is allowed and is passed straight to GetAnalysisListToOperateStatic.
      List<Analysis> analysisList = GetAnalysisListToOperateStatic(appManager, analysisIds);
      List<DataItem> applicableAnalyses = new List<DataItem>();

      for (int i = 0; i < analysisList.Count; i++)
      {
        Analysis analysis = analysisList[i];

        // Skips missing analyses, imported analyses, and analyses whose data file fails
        // IsAlgorithmApplicableForData.
        if (analysis == null
          || analysis.IsImportedAnalysis() == true
          || IsAlgorithmApplicableForData(analysis.DataBusinessManager.DataAccessObject) == false
          )
        {
          continue;
        }

        // Only include data files that are acquired data.
        applicableAnalyses.Add(appManager.DataHeirarchy.GetDataItem(analysis.DataSourceID));
      }

      // Returns an empty array when nothing qualifies.
      return applicableAnalyses.ToArray();
    }

    /// <summary>
    /// Checks if the algorithm is applicable for the given data file.
    /// </summary>
    /// <param name="dataFile"></param>
    /// <returns></returns>
    public static bool IsAlgorithmApplicableForData(IDataAccess dataFile)
    {
      bool applicable = false;
      // Requires a data file with MS data; a null file or one without MS data stays not
      // applicable.
      if (dataFile != null && dataFile.FileInformation.IsMSDataPresent())
      {
        switch (dataFile.FileInformation.MSScanFileInformation.DeviceType)
        {
          // Only these four MS device types qualify; any other device type falls to the default
          // case.
          case DeviceType.Quadrupole:
          case DeviceType.TimeOfFlight:
          case DeviceType.TandemQuadrupole:
          case DeviceType.QuadrupoleTimeOfFlight:
            applicable = true;
            break;

          default:
            applicable = false;
            break;
        }
      }

      return applicable;
    }
    #region Command Execution
    /// <summary>Static method to check whether the command is allowed.</summary>
    /// <param name="appState">AppState class containing global state of the application.</param>
    /// <param name="data">Optional user data. The data this function returns in data will be sent to
    /// the command class constructor.</param>
    /// <param name="reasonNotAllowed">String containing the reason the command is not allowed if CmdStatic.Allowed
    /// is false.</param>
    public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonNotAllowed, out Object data)
    {
      data = null;
      // Allowed as soon as any data file is open. data is always null, so the constructor gets
      // nothing from here.
      if (appState.DataFilesTable != null && appState.DataFilesTable.Count > 0)
      {
        reasonNotAllowed = null;
        return true;
      }

      reasonNotAllowed = new QualUserMessage(QualMessage.AnalysisNotOpened);
      return false;
    }
    #endregion

    #region Tools.
    /// <summary>
    /// Do the actually integration work
    /// </summary>
    /// <param name="analysis"></param>
    /// <param name="chromExtract"></param>
    /// <param name="progressTraker"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    private List<DataItem> DoFindSpectraOnIntegration(Analysis analysis, IPSetExtractChrom[] chromExtract, ProgressTracker progressTraker, int start, int end)
    {
      List<DataItem> dataItems = null;
      IPSetResultsOption findCpdOptions = m_AppManager[QualDAMethod.ParamKeyFindCompoundsOptions] as IPSetResultsOption;
      // With ClearOldResults set, earlier find-compound results for the analysis are cleared
      // before new ones are made.
      if (findCpdOptions.ClearOldResults)
      {
        // Clear TIC and Chromatogram SPs.
        ClearFindCpdResults(analysis, GeneratedActions);
      }
      // The same flag is passed by ref to chromatogram extraction and then to spectrum extraction,
      // so a change made by the first step reaches the second.
      bool unhighlightOthers = false;
      // Returns the first of the extracted chromatograms, or null when none were extracted.
      DataItem chromDataItem = IntegrateChromatograms(analysis, chromExtract, m_SelectedTimeRanges, progressTraker, 10, 30, ref unhighlightOthers);
      if (chromDataItem == null)
      {
        return null;
      }
      // Defaults to MS spectra, and switches to UV/Vis spectra when the integrated chromatogram is
      // a UV chromatogram.
      SpecType specType = SpecType.StandardMassSpec;
      IChromatogram chrom = chromDataItem.DataObj as IChromatogram;
      if (chrom != null && ChromDescription.IsUVChromatogram(chrom.Description))
      {
        specType = SpecType.StandardUvVisSpec;
      }
      dataItems = ExtractPeakSpectra(new DataItem[] { chromDataItem }, specType, false, false, ref unhighlightOthers, progressTraker, 30, 80, GeneratedActions);
      return dataItems;
    }

    DataItem IntegrateChromatograms(Analysis analysis, IPSetExtractChrom[] chromPSetArray, RangeCollection selectedRange,
      ProgressTracker progressTraker, int start, int end, ref bool unhighlightOthers)
    {
      // Chromatograms are extracted only for this analysis's data source, one per parameter set
      // that yields data.
      List<DataItem> chromItems = ExtractAndAddUserChromatograms(chromPSetArray, new int[] { analysis.DataSourceID },
        ref unhighlightOthers, GeneratedActions);

      int progressStarPercen = start;
      // Integer step between chromatograms. For example, 10 to 30 over 3 items gives 20/3 = 6, so
      // reports show 10, 16, 22. The zero guard avoids dividing by zero, though that case returns
      // null just below.
      int progressStepPercen = chromItems.Count > 0 ? (end - start) / chromItems.Count : 0;

      if (chromItems.Count <= 0)
      {
        return null;
      }

      foreach (DataItem item in chromItems)
      {
        // Every extracted chromatogram is flagged as a find-compound result, including empty ones
        // that are skipped just below.
        item.SetFindCompoundResult(true, GeneratedActions);
        IFXData chrom = item.DataObj as IFXData;
        // Chromatograms with no points are not integrated, and the progress value does not advance
        // for them.
        if (chrom == null || chrom.Count == 0)
        {
          continue;
        }

        progressTraker.ReportProgress(ProgressStage.Running, progressStarPercen, new QualUserMessage(QualMessage.Integrating_0, item.Description));

        // A 0 to 0 progress range is passed, so per-chromatogram progress comes only from the
        // report above.
        IntegrateFbIChromatogram(item, selectedRange, GeneratedActions, progressTraker, 0, 0);
        progressStarPercen += progressStepPercen;
      }

      //Just return the 1st chromatogram.
      DataItem ret = chromItems[0];
      //Do some adjust the results...
      //First one added as a Reportable Peak List...
      for (int i = 0; i < chromItems.Count; i++)
      {
        // Only the first chromatogram's peak list is made reportable; the peak lists of all others
        // are turned off.
        IChromatogram chromTemp = chromItems[i].InnerDataObject as IChromatogram;
        IPeakList peaks = chromTemp.PeakList;
        if (peaks != null)
        {
          if (i == 0)
            peaks.IsReportable = true;
          else
            peaks.IsReportable = false;
        }
      }

      // The returned item is the reportable one; the caller extracts spectra from it alone.
      return ret;
    }

    int[] GetSpectrumsIdsFromAnalysis(int analysisId)
    {
      // Queries the hierarchy for spectrum items whose parent is the given analysis item and
      // returns their item IDs.
      DataItemQueryBuilder qb = new DataItemQueryBuilder();
      qb.AddCondition(DataItemXMLAttrs.ParentItemId, CompareOptions.Equals, analysisId);
      qb.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equals, ItemType.Spectrum);
      DataItem[] dataItemArray = m_DataHierarchy.QueryForDataItems(qb);
      List<int> retList = new List<int>();
      foreach (DataItem item in dataItemArray)
      {
        retList.Add(item.ItemID);
      }
      return retList.ToArray();
    }

    #endregion Tools.

    #region FbI specific code.
    void IntegrateFbIChromatogram(DataItem chromatogram, RangeCollection selectedRanges, ActionItemCollection actions, ProgressTracker tracker,
        int startPercen, int endPercent)
    {
      IFindPeaksParameters peakFinderParameters = null;
      IFindPeaks peakFinder = null;
      Analysis analysis = GetAnalysis(chromatogram.DataSourceID);
      // Breaks the chromatogram's links before its peaks are found again.
      BreakLinks(new DataItem[] { chromatogram }, true, actions);
      // Set data range for integration, based on user selected RT range when run from compound timetable
      GetFbIPeakFinderForChromatogram(analysis, selectedRanges, out peakFinderParameters, out peakFinder);

      IFXData data = chromatogram.InnerDataObject as IFXData;
      // Brackets FindPeaksInPlot between start and end calls so the peak change is recorded as one
      // data-item update in actions.
      DataActionItem actionItem = actions.StartDataItemUpdate(DataAction.BgDataDecayUpdate, chromatogram);
      analysis.DataBusinessManager.FindPeaksInPlot(data, peakFinder, peakFinderParameters);
      actions.EndDataItemUpdate(actionItem);

      IItemHighlighting highlight = data.PeakList as IItemHighlighting;
      // Copies whether any found peak is highlighted onto the data item, then marks the item as
      // needing a save.
      chromatogram.SetPeaksHighlighted(highlight.IsAnyItemHighLighted(), actions);
      m_DataHierarchy.SetSaveNeeded(chromatogram, true, actions);
    }

    void GetFbIPeakFinderForChromatogram(Analysis analysis, RangeCollection selectedRanges, out IFindPeaksParameters peakFinderParameters, out IFindPeaks peakFinder)
    {
      peakFinderParameters = null;
      peakFinder = null;

      // The same FbI peak filter set is given to every algorithm's parameters.
      IPSetPeakFilter peakFilterPSet = m_AppManager[QualDAMethod.ParamKeyFbIChromPeakFilters] as IPSetPeakFilter;
      PSetTimeRangeCollection pSetTimeRanges = null;

      // Wraps the ranges in a parameter set with UseRanges on; without ranges, the finders get a
      // null time restriction.
      if (selectedRanges != null)
      {
        pSetTimeRanges = new PSetTimeRangeCollection();
        IPSetRangeCollection rc = pSetTimeRanges;
        rc.Ranges = selectedRanges;
        rc.UseRanges = true;
      }

      // Get the currently selected peak finder
      IPSetIntegratorSelection chromalgos = m_AppManager[QualDAMethod.ParamKeyFbIIntegratorChoice]
          as IPSetIntegratorSelection;
      // With no integrator choice, both out values stay null.
      if (chromalgos == null)
      {
        return;
      }

      switch (chromalgos.IntegratorAlgorithm)
      {
        case IntegratorAlgorithm.GeneralChromatogram:
          peakFinder = new FindPeaksGeneralChrom();
          IPSetPeakFind pSetPeakFind = m_AppManager[QualDAMethod.ParamKeyFbIRTEIntegration] as IPSetPeakFind;
          peakFinderParameters = GetPeakFinderParamsForGeneralChrom(peakFilterPSet, pSetTimeRanges, pSetPeakFind);
          break;

        // The MS/MS family of algorithms differs only in the finder class; their parameters come
        // from the peak filter and time ranges alone.
        case IntegratorAlgorithm.MassSpecMsMs:
          peakFinder = new OriginalMsMsInt();
          IPSetPeakFind msmsPSetPeakFind = m_AppManager[QualDAMethod.ParamKeyMsMsIntegrator] as IPSetPeakFind;
          peakFinderParameters = GetPeakFinderParamsForMsMs(peakFilterPSet, pSetTimeRanges);
          break;

        case IntegratorAlgorithm.OriginalNtLcMsmsInt:
          peakFinder = new LcMsMsIntFlatBase();
          IPSetPeakFind OriginalNtLcmsPSetPeakFind = m_AppManager[QualDAMethod.ParamKeyMsMsIntegrator] as IPSetPeakFind;
          peakFinderParameters = GetPeakFinderParamsForMsMs(peakFilterPSet, pSetTimeRanges);
          break;

        case IntegratorAlgorithm.OriginalNtGcMsmsInt:
          peakFinder = new GcMsIntFlatBase();
          IPSetPeakFind OriginalNtGcmsPSetPeakFind = m_AppManager[QualDAMethod.ParamKeyMsMsIntegrator] as IPSetPeakFind;
          peakFinderParameters = GetPeakFinderParamsForMsMs(peakFilterPSet, pSetTimeRanges);
          break;

        case IntegratorAlgorithm.ExperimentalLcCurvedBaseMsmsInt:
          peakFinder = new LcMsMsIntCurvedBase();
          IPSetPeakFind experimentalMsLcCurvedBasePSetPeakFind = m_AppManager[QualDAMethod.ParamKeyMsMsIntegrator] as IPSetPeakFind;
          peakFinderParameters = GetPeakFinderParamsForMsMs(peakFilterPSet, pSetTimeRanges);
          break;

        case IntegratorAlgorithm.ExperimentalGcCurvedBaseMsmsInt:
          peakFinder = new GcMsIntCurvedBase();
          IPSetPeakFind experimentalGcMsCurvedBasePSetPeakFind = m_AppManager[QualDAMethod.ParamKeyMsMsIntegrator] as IPSetPeakFind;
          peakFinderParameters = GetPeakFinderParamsForMsMs(peakFilterPSet, pSetTimeRanges);
          break;

        case IntegratorAlgorithm.ExperimentalMsmsIntPlayGround:
          peakFinder = new MsMsIntPlayground();
          IPSetPeakFind experimentalMsMsIntPlayGroundPSetPeakFind = m_AppManager[QualDAMethod.ParamKeyMsMsIntegrator] as IPSetPeakFind;
          peakFinderParameters = GetPeakFinderParamsForMsMs(peakFilterPSet, pSetTimeRanges);
          break;

        case IntegratorAlgorithm.ChemStationIntegrator:
          peakFinder = new FindPeaksChemStationIntegrator();
          IPSetPeakFind chemStationPSetPeakFind = m_AppManager[QualDAMethod.ParamKeyFbIMSChemStationIntegration] as IPSetPeakFind;
          peakFinderParameters = GetPeakFinderParamsForChemstation(peakFilterPSet, pSetTimeRanges, chemStationPSetPeakFind);
          break;

        case IntegratorAlgorithm.GenieIntegrator:
          peakFinder = new GenieFindPeaks();
          PSetGenieIntegratorSettings pSetGenie = m_AppManager[QualDAMethod.ParamKeyFbIGenieIntegratorParameterSet] as PSetGenieIntegratorSettings;
          // The Genie settings set is converted into an algorithm parameter set before it is
          // placed in the parameters.
          IPSetPeakFind genieAlgorithmPSet = QualUtilities.ConvertToGenieAlgorithmPSet(pSetGenie);
          peakFinderParameters = GetPeakFinderParamsForGenie(peakFilterPSet, pSetTimeRanges, genieAlgorithmPSet);
          break;

        case IntegratorAlgorithm.AgileIntegratorChrom:
          // Both Agile cases read the same Agile parameter set and differ only in the integrator
          // version given to the wrapper.
          peakFinder = new CoreAgileIntegratorWrapper(AgileIntegratorVersion.AgileVersionChrom);
          IPSetPeakFind agilePSetPeakFind = m_AppManager[QualDAMethod.ParamKeyAgileIntegrator] as IPSetPeakFind;
          peakFinderParameters = GetPeakFinderParamsForAgile(analysis, peakFilterPSet, pSetTimeRanges, agilePSetPeakFind);
          break;

        case IntegratorAlgorithm.AgileIntegratorTOF:
          peakFinder = new CoreAgileIntegratorWrapper(AgileIntegratorVersion.AgileVersionTOF);
          agilePSetPeakFind = m_AppManager[QualDAMethod.ParamKeyAgileIntegrator] as IPSetPeakFind;
          peakFinderParameters = GetPeakFinderParamsForAgile(analysis, peakFilterPSet, pSetTimeRanges, agilePSetPeakFind);
          break;

        default:
          // Any algorithm not listed above stops the command with an exception that names the
          // algorithm.
          throw new Exception(chromalgos.IntegratorAlgorithm.ToString() + " is not supported");
      }
    }

    IFindPeaksParameters GetPeakFinderParamsForMsMs(IPSetPeakFilter peakFilter, PSetTimeRangeCollection pSetTimeRanges)
    {
      FindPeaksMsMsChromParameters peakFinderParams = new FindPeaksMsMsChromParameters()
      {
        PeakFilterParameters = peakFilter,
        TimeRangeRestrictions = pSetTimeRanges,
      };
      return peakFinderParams;
    }

    IFindPeaksParameters GetPeakFinderParamsForGeneralChrom(IPSetPeakFilter peakFilter, PSetTimeRangeCollection pSetTimeRanges, IPSetPeakFind pSetPeakFind)
    {
      // The cast gives null when the RTE parameter set is not an IPSetRTEIntegrator.
      FindPeaksGeneralChromParameters peakFinderParams = new FindPeaksGeneralChromParameters()
      {
        PeakFilterParameters = peakFilter,
        PeakFinderParameters = pSetPeakFind as IPSetRTEIntegrator,
        TimeRangeRestrictions = pSetTimeRanges,
      };
      return peakFinderParams;
    }

    IFindPeaksParameters GetPeakFinderParamsForChemstation(IPSetPeakFilter peakFilter, PSetTimeRangeCollection pSetTimeRanges, IPSetPeakFind pSetPeakFind)
    {
      FindPeaksChemStationIntegratorParameters peakFinderParams = new FindPeaksChemStationIntegratorParameters()
      {
        PeakFilterParameters = peakFilter,
        IntegratorSettings = pSetPeakFind as IPSetChemStationIntegratorSettings,
        TimeRangeRestrictions = pSetTimeRanges,
      };
      return peakFinderParams;
    }

    IFindPeaksParameters GetPeakFinderParamsForGenie(IPSetPeakFilter peakFilter, PSetTimeRangeCollection pSetTimeRanges, IPSetPeakFind pSetPeakFind)
    {
      IGenieFindPeaksParameters peakFinderParams = new GenieFindPeaksParameters();
      peakFinderParams.Filter = peakFilter;
      peakFinderParams.Parameters = pSetPeakFind as IPSetGenieIntegrator;
      peakFinderParams.TimeRangeRestrictions = pSetTimeRanges;
      return peakFinderParams;
    }

    IFindPeaksParameters GetPeakFinderParamsForAgile(Analysis analysis, IPSetPeakFilter peakFilter, PSetTimeRangeCollection pSetTimeRanges, IPSetPeakFind pSetPeakFind)
    {
      ICoreAgileFindPeaksParameters peakFinderParameters = new CoreAgileParameters();
      peakFinderParameters.TimeRangeRestrictions = pSetTimeRanges;
      peakFinderParameters.Filter = peakFilter;
      peakFinderParameters.AgileIntegratorSettings = pSetPeakFind as IPSetCoreAgile;
      // Smoothing width is forced to 0 on the settings object, whatever value it held before.
      peakFinderParameters.AgileIntegratorSettings.SmoothFunctionWidth = 0;

      // The start of each acquisition time segment becomes one entry in TimeSegments. For example,
      // segments 0–5 and 5–12 give [0, 5].
      RangeCollection sames = analysis.DataAccess.GetTimeSegmentRanges();

      CoreList<double> tempSameTime = new CoreList<double>();
      foreach (IRange range in sames)
        tempSameTime.Add(range.Start);
      peakFinderParameters.AgileIntegratorSettings.TimeSegments = tempSameTime;

      return peakFinderParameters;
    }

    #endregion FbI specific code.
  }
}
