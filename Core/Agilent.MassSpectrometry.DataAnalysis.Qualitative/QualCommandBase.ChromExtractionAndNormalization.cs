/*
 * Builds chromatograms from an analysis, adds them to the data hierarchy, and renormalizes
 * chromatogram and spectrum items, all as part of the partial QualCommandBase. Chromatograms come
 * from the analysis's AppBusinessManager, pass through AddChromatogram into the hierarchy, and can
 * be integrated one by one while progress is split between extraction and integration.
 * Normalization reads the shared per-item-type settings in m_AppManager.NormalizationSettings.
 * Items that are normalized together have their changes bracketed by StartDataItemUpdate and
 * EndDataItemUpdate on the ActionItemCollection, and their plot preferences are then synced to the
 * new mode. Helpers resolve analysis ids to Analysis objects or hierarchy items, and close files
 * together with the differential analyses that depend on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.Dac.OdaReader;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;
using System.Diagnostics;
using Agilent.MassSpectrometry.UI;
using Agilent.MassSpectrometry.WinUI.Plots;
using Agilent.MassSpectrometry.Requests;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.Common.Globalization;

using Agilent.MassSpectrometry.MsUtilityPackage.CxNet;

using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Reports;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.ScdaMetSummary;
using Agilent.MassSpectrometry.Utility;

using System.Windows.Forms;
using Agilent.BioconfirmDefinitions;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
    /// <summary>
    ///Provides varrious qualitative analysis commands
    /// </summary>
    public abstract partial class QualCommandBase : CommandBase, IQualCommand {

        /// <summary>
        /// Extract Compound chromatograms and add them in the Hierarchy tree
        /// </summary>
        /// <param name="analysis">Analysis from which to extract compound chromatograms</param>
        /// <param name="paramSet"></param>
        /// <param name="filterSpectra"></param>
        /// <param name="unhighlightOtherItems"></param>
        /// <param name="startProgressPercent"></param>
        /// <param name="endProgressPercent"></param>
        private List<DataItem> ExtractAndAddChromatogram(Analysis analysis,
                                                  IPSetExtractChrom paramSet,
                                                  ISpectrum[] filterSpectra,
                                                  int parentId,
                                                  DataAnalysis.ItemGroup group,
                                                  ref bool unhighlightOtherItems,
                                                  int startProgressPercent,
                                                  int endProgressPercent,
                                                  ActionItemCollection actions)
        {
            List<DataItem> addedDataItems = new List<DataItem>();
            AppBusinessManager businessManager = analysis.DataBusinessManager;
            // The mass exclusion settings come from the application manager and are passed to
            // every extraction call; the cast yields null if the stored value is not an
            // IPSetExcludeMass.
            IPSetExcludeMass massExcludeRange = m_AppManager[QualDAMethod.ParamKeyMassExclusionRange] as IPSetExcludeMass;

            AlgorithmProgressTracker algoProgressTracker = null;
            // Progress can only be tracked and cancellation wired up when the data access object
            // implements IInterruptAlgorithm; otherwise extraction runs without an algorithm
            // tracker.
            IInterruptAlgorithm alg = businessManager.DataAccessObject as IInterruptAlgorithm;

            // With no integration, extraction owns the whole progress span. integrateUpto is where
            // extraction progress ends and integrateFrom is where integration progress begins.
            int integrateUpto = endProgressPercent;
            int integrateFrom = startProgressPercent;
            int ChromatogramComputeEndProgress = endProgressPercent;

            if (paramSet.Integrate == true)
            {
                // When integrating, the span is split in half. For example, with start 0 and end
                // 100, extraction reports 0..50 and integration reports 50..100.
                integrateUpto = endProgressPercent - (endProgressPercent - startProgressPercent) / 2;
                integrateFrom = integrateUpto;
            }

            if (alg != null)
            {
                // The command's cancel indicator is handed to the algorithm so that a user cancel
                // can interrupt a long extraction.
                alg.CancelIndicator = CancelCommandIndicator;
                algoProgressTracker = new AlgorithmProgressTracker(
                    m_AppManager, alg, startProgressPercent, integrateUpto);
                algoProgressTracker.MessagePrefix =
                    new QualUserMessage(QualMessage.Extracting_0, paramSet.Description).Message;
            }

            IChromatogram[] chromCollection = null;
            try
            {
                // ExtractChromatogram triggers notification events to AppManager.
                // The progress tasks scheduled at the appmanager handles this notification event
                chromCollection  = businessManager.ExtractChromatogram(paramSet, massExcludeRange, filterSpectra);
            }
            finally
            {
                // The tracker is stopped even if extraction throws, so a failed or cancelled
                // extraction leaves no tracker running.
                if (algoProgressTracker != null)
                {
                    algoProgressTracker.StopTrackingProgress();
                }
            }
            // A null result adds nothing, and the method returns an empty list.
            if (chromCollection != null)
            {
                ProgressTracker integralProgressTracker = null;
                if (paramSet.Integrate)
                {
                    // A separate, category-based tracker is created only when integration will
                    // run. It is shared across all per-chromatogram integrations.
                    integralProgressTracker = new ProgressTracker(m_AppManager, ProgressCategory.ChemStationCommandCategory);
                }
                try
                {
                    // Each chromatogram is added to the hierarchy first. Integration, when
                    // requested, then runs on the item that was just added.
                    for (int iCollectionIndex = 0; iCollectionIndex < chromCollection.Length; iCollectionIndex++)
                    {
                        IChromatogram chrom = chromCollection[iCollectionIndex];

                        // when the extract command is executed from the processing workflow, itr adds multiple chromatograms with each call to extract command.
                        // so groupid is not needed, otherwise forms a tree of multiple nodes
                        DataItem di = AddChromatogram(chrom, parentId,
                            analysis.DataSourceID, group, unhighlightOtherItems, actions);
                        // Only the first added item may unhighlight other items. Because the flag
                        // is passed by ref, the caller also sees false once any chromatogram has
                        // been added.
                        unhighlightOtherItems = false;

                        // Every extracted chromatogram is returned, including the ones skipped by
                        // integration below.
                        addedDataItems.Add(di);

                        // MS chromatograms whose details are not primary are skipped for
                        // integration but stay in the hierarchy. Chromatograms without an MS
                        // description are always integrated.
                        if (paramSet.Integrate == true)
                        {
                            IMSChromDescription msChromDescription = chrom.Description as IMSChromDescription;
                            //integrate only extracted ms chroms, not the source chroms.
                            if (msChromDescription != null)
                            {
                                IMSDetails details = msChromDescription.MSDetails;
                                if (!details.IsPrimary)
                                {
                                    continue;
                                }
                            }

                            // Each chromatogram gets an equal slice of the integration range,
                            // using integer arithmetic (multiply, then divide). With integrateFrom
                            // 50, end 100 and 4 chromatograms, index 1 gets 50+50/4=62 to
                            // 50+100/4=75, and index 3 gets 87 to 100.
                            int chromIntegrateFrom = integrateFrom + iCollectionIndex * (ChromatogramComputeEndProgress - integrateFrom) / chromCollection.Length;
                            int chromIntegrateUpto = integrateFrom + (iCollectionIndex + 1) * (ChromatogramComputeEndProgress - integrateFrom) / chromCollection.Length;
                            // if we are adding more chroms which are smoothed, then the difference is lost and we dont achieve 100
                            if (chromIntegrateUpto > ChromatogramComputeEndProgress)
                            {
                                // Clamping keeps the last slice from reporting beyond the span's
                                // end.
                                chromIntegrateUpto = ChromatogramComputeEndProgress;
                            }
                            IntegrateChromatogram(di, null, actions, integralProgressTracker, chromIntegrateFrom, chromIntegrateUpto, false);
                        }
                    }
                }
                finally
                {
                    // In case the command is cancelled at the peak integration stage, complete the progress.
                    if (integralProgressTracker != null)
                    {
                        integralProgressTracker.ReportProgress(
                            ProgressStage.AlgorithmComplete, ChromatogramComputeEndProgress,
                            new QualUserMessage(QualMessage.OperationComplete));
                    }
                }
            }
            // The returned list holds the added items in extraction order; it is empty when
            // extraction returned null.
            return addedDataItems;
        }

        /// <summary>
        /// Extract overall rt,time chromatograms
        /// </summary>
        /// <param name="analysis"></param>
        private List<DataItem> ExtractAndAddOverallChromatograms(DataItem diCompound, ActionItemCollection actions)
        {
            // The compound item is used only for its DataSourceID, which scopes both queries
            // below.
            List<DataItem> addedDataItems = new List<DataItem>();

            DataItemQueryBuilder builder = new DataItemQueryBuilder();
            // The flags start true and are cleared when a matching ungrouped chromatogram already
            // exists for the data source. Only the TIC and BPC flags decide whether an extraction
            // runs below.
            bool bCheckTC = true;
            bool bCheckXIC = true;
            bool bCheckBPC = true;
            builder = new DataItemQueryBuilder();
            // The query matches chromatogram items of the same data source that belong to no
            // group.
            builder.AddCondition(DataItemXMLAttrs.DataSourceID, 
                CompareOptions.Equal, diCompound.DataSourceID);
            builder.AddCondition(DataItemXMLAttrs.ItemType,
                CompareOptions.Equal, ItemType.Chromatogram);
            builder.AddCondition(DataItemXMLAttrs.GroupID,
                CompareOptions.Equal, ItemGroup.None);

            DataItem[] dataItems = m_DataHierarchy.QueryForDataItems(builder);
            for (int i = 0; i < dataItems.Length; i++)
            {

                IChromatogram dataInner = dataItems[i].InnerDataObject as IChromatogram;
                // EICTIC, BPC and SRMTIC are the only types that clear a flag; any other
                // chromatogram type leaves all flags set.
                switch (dataInner.Description.ChromType)
                {
                    case ChromType.EICTIC:
                        bCheckTC = false;
                        break;
                    case ChromType.BPC:
                        bCheckBPC = false;
                        break;
                    case ChromType.SRMTIC:
                        bCheckXIC = false;
                        break;
                }
            }
            //bcheck boolean variable check whether tc chromatogram is in view

            if (!bCheckTC && !bCheckXIC && !bCheckBPC)
            {
                // The method returns early with nothing added only when all three types are
                // already present.
                return addedDataItems;
            }
            //it checks for first dataitem only.
            builder.ClearConditions();
            // The query now matches every item of the data source, and only the first result is
            // read as the Analysis.
            builder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, diCompound.DataSourceID);
            DataItem[] comDataItem = m_DataHierarchy.QueryForDataItems(builder);

            Analysis analysis = null;
            if (comDataItem != null)
            {
                analysis = comDataItem[0].DataObj as Analysis;
            }
            if (analysis == null)
            {
                // Nothing is extracted if the first item's DataObj is not an Analysis.
                return addedDataItems;
            }
            AppBusinessManager appBusinessManager = analysis.DataBusinessManager;

            IPSetExcludeMass massExcludeRange = m_AppManager[QualDAMethod.ParamKeyMassExclusionRange] as IPSetExcludeMass;

            // A fresh parameter set is used instead of the method's extraction settings. Only the
            // file information and the chromatogram type are set on it.
            IPSetExtractChrom chromExtractionSettings = new PSetExtractChrom();
            chromExtractionSettings.FileInformation = analysis.DataAccess.FileInformation;
            EnumParameter<ChromType> fileChromatogramType =
                chromExtractionSettings[PSetExtractChrom.KeyChromatogramType] as EnumParameter<ChromType>;

            // Lifting the restriction lets ChromatogramType be set to EICTIC or BPC even when
            // those values are not among the parameter's offered choices.
            fileChromatogramType.RestrictValueToChoices = false;
            // A failure in the TIC extraction is traced and swallowed, so the BPC extraction below
            // still runs.
            if (bCheckTC)
            {
                try
                {
                    chromExtractionSettings.ChromatogramType = ChromType.EICTIC;
                    IChromatogram[] chromCollection = null;

                    chromCollection = appBusinessManager.ExtractChromatogram(chromExtractionSettings, massExcludeRange, null);

                    if (chromCollection != null)
                    {
                        for (int iCollectionIndex = 0; iCollectionIndex < chromCollection.Length; iCollectionIndex++)
                        {
                            IChromatogram chrom = chromCollection[iCollectionIndex];
                            // The overall chromatograms go under the view-determined parent with
                            // no group and never unhighlight other items.
                            DataItem di = AddChromatogram(chrom, ViewBase.ViewDeterminedParentId,
                                     analysis.DataSourceID, ItemGroup.None, false, actions);
                            addedDataItems.Add(di);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.Message);
                }
            }
            // BPC extraction reuses the same settings object with only the chromatogram type
            // changed.
            if (bCheckBPC)
            {
                try
                {
                    chromExtractionSettings.ChromatogramType = ChromType.BPC;
                    IChromatogram[] chromCollection = null;

                    chromCollection = appBusinessManager.ExtractChromatogram(chromExtractionSettings, massExcludeRange, null);

                    if (chromCollection != null)
                    {
                        for (int iCollectionIndex = 0; iCollectionIndex < chromCollection.Length; iCollectionIndex++)
                        {
                            IChromatogram chrom = chromCollection[iCollectionIndex];
                            DataItem di = AddChromatogram(chrom, ViewBase.ViewDeterminedParentId,
                                     analysis.DataSourceID, ItemGroup.None, false, actions);
                            addedDataItems.Add(di);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.Message);
                }
            }

            // The result can hold items from both the TIC and BPC passes, or be empty if both were
            // skipped or failed.
            return addedDataItems;
        }

        /// <summary>
        /// Returns a list of analysis objects whose Information need to be used in the 
        /// operation.This may not be all the Analysis existing: it selects based on 
        /// analysisIds passed to it.
        /// If analysisIds is null, it works on all Analysis present
        /// </summary>
        /// <returns> Requested Analysis objects</returns>
        protected List<Analysis> GetAnalysisListToOperate(int[] analysisIds)
        {
            // This is an instance shortcut that supplies the command's own AppManager to the
            // static lookup.
            return GetAnalysisListToOperateStatic(m_AppManager, analysisIds);
        }

        protected string GetAnalysesString(int[] analysisIds)
        {
            if (analysisIds == null)
            {
                // Only a null array yields the literal "All". An empty array falls through and
                // lists the names of every open analysis.
                return "All";
            }

            // Abbreviated names are joined with " & " and have no trailing separator; for analyses
            // named A, B and C the result is "A & B & C".
            List<Analysis> analysisList = GetAnalysisListToOperate(analysisIds);
            string strInfo = "";
            for (int i = 0; i < analysisList.Count; i++)
            {
                Analysis a = analysisList[i];
                strInfo += a.AbbreviatedName;
                if (i != analysisList.Count - 1)
                {
                    strInfo += " & ";
                }
            }
            return strInfo;
        }

        /// <summary>
        /// Returns a list of analysis objects whose Information need to be used in the 
        /// operation.This may not be all the Analysis existing: it selects based on 
        /// analysisIds passed to it.
        /// If analysisIds is null, it works on all Analysis present
        /// </summary>
        /// <returns> Requested Analysis objects</returns>
        protected static List<Analysis> GetAnalysisListToOperateStatic(AppManager appManager, int[] analysisIds)
        {
            List<Analysis> analysisToOperate = new List<Analysis>();
            // A null or empty id array selects every value in DataFilesTable, in the table's
            // enumeration order.
            if (analysisIds == null || analysisIds.Length < 1)
            {
                // if there are no analysis objects.. selects an empty list of Analysis for the operation
                System.Collections.IDictionaryEnumerator analysisCollectionEnumerator = appManager.DataFilesTable.GetEnumerator();
                // The enumerator is reset before walking the table, so iteration starts from the
                // first entry.
                analysisCollectionEnumerator.Reset();
                while (analysisCollectionEnumerator.MoveNext())
                {
                    // Values that are not Analysis objects are added as null entries because of
                    // the as-cast.
                    analysisToOperate.Add(analysisCollectionEnumerator.Value as Analysis);
                }
            }
            else
            {
                for (int i = 0; i < analysisIds.Length; i++)
                {
                    // Explicit ids are looked up one by one, so the result keeps the caller's
                    // order and repeats an analysis if its id appears twice.
                    analysisToOperate.Add(appManager.DataFilesTable[analysisIds[i]] as Analysis);
                }
            }

            return analysisToOperate;
        }

        /// <summary>
        /// Returns a list of Dataitem objects corresponding to Analysis.
        /// <see cref="GetAnalysisListToOperate"/>
        /// </summary>
        /// <returns> Requested analysis data </returns>
        protected DataItem[] GetAnalysisDataItemsToOperate(int[] analysisIds)
        {
            // A null or empty id array returns every Analysis item in the hierarchy; otherwise
            // each id is resolved through GetDataItem, in the given order.
            if (analysisIds == null || analysisIds.Length < 1)
            {
                var dataItemquery = new DataItemQueryBuilder();
                dataItemquery.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Analysis);
                return m_DataHierarchy.QueryForDataItems(dataItemquery);
            }
            else
            {
                List<DataItem> dataItemsToOperate = new List<DataItem>();
                for (int i = 0; i < analysisIds.Length; i++)
                {
                    dataItemsToOperate.Add(m_DataHierarchy.GetDataItem(analysisIds[i]));
                }
                return dataItemsToOperate.ToArray();
            }
        }

        /// <summary>
        /// To Save  the Da Method of Current analysis-Save as command.
        /// </summary>
        /// <param name="actions">ActionItemCollection</param>
        protected void OnSaveDAMethod(QualDAMethod method, ActionItemCollection actions)
        {
            // The steps run in order: mark the actions as a method save, make the method current,
            // then refresh the method nodes so they show the new current method.
            actions.SavedMethod();
            m_AppManager.SetCurrentQualDAMethod(method, actions);
            RefreshMethodNodes(actions);
        }

        /// <summary>
        /// Apply normalization to all chromatographic items
        /// </summary>
        protected void ReNormalize(ItemType dataType, ActionItemCollection actions, SpecType specType)
        {
            // Only chromatogram and spectrum normalization settings are handled here; any other
            // item type throws before any item is touched.
            if (dataType != ItemType.Chromatogram && dataType != ItemType.Spectrum)
                throw new ArgumentException("Only spectra or chromatograms can be normalized ");

            // set the stage for normalize function
            INormalizationInfo normInfo = m_AppManager.NormalizationSettings[dataType];

            // Visible items are gathered first. Compound-group items are excluded because
            // ReNormalizeCpdChrom normalizes them with the compound settings.
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, dataType);
            query.AddCondition(DataItemXMLAttrs.DisplayVisible, CompareOptions.Equal, true);
            query.AddCondition(DataItemXMLAttrs.GroupID, CompareOptions.NotEqual, ItemGroup.Cpd);

            // For MS normalization, MSD profile and scan spectra are filtered out; for Scan, only
            // scan spectra are kept. Any other spectrum type adds no spectrum filter.
            if (dataType == ItemType.Spectrum)
            {
                if (specType == SpecType.MS)
                {
                    query.AddCondition(DataItemXMLAttrs.SpectrumType, CompareOptions.NotEqual, SpecType.MSD_Profile);
                    query.AddCondition(DataItemXMLAttrs.SpectrumType, CompareOptions.NotEqual, SpecType.Scan);
                }
                else if (specType == SpecType.Scan)
                {
                    query.AddCondition(DataItemXMLAttrs.SpectrumType, CompareOptions.Equal, SpecType.Scan);
                }
            }
            DataItem[] baseDataItems = m_DataHierarchy.QueryForDataItems(query);

            // The same conditions are rebuilt with DisplayVisible false to collect the hidden
            // items, which are normalized one at a time further down.
            query.ClearConditions();
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, dataType);
            query.AddCondition(DataItemXMLAttrs.DisplayVisible, CompareOptions.Equal, false);
            query.AddCondition(DataItemXMLAttrs.GroupID, CompareOptions.NotEqual, ItemGroup.Cpd);
            if (dataType == ItemType.Spectrum)
            {
                if (specType == SpecType.MS)
                {
                    query.AddCondition(DataItemXMLAttrs.SpectrumType, CompareOptions.NotEqual, SpecType.MSD_Profile);
                    query.AddCondition(DataItemXMLAttrs.SpectrumType, CompareOptions.NotEqual, SpecType.Scan);
                }
                else if (specType == SpecType.Scan)
                {
                    query.AddCondition(DataItemXMLAttrs.SpectrumType, CompareOptions.Equal, SpecType.Scan);
                }
            }

            DataItem[] hiddenDataItems = m_DataHierarchy.QueryForDataItems(query);
            

            // When no visible or hidden items match, the method returns without creating a
            // progress tracker.
            if (baseDataItems.Length <= 0 && hiddenDataItems.Length <= 0)
            {
                return;
            }

            // The total count is only used in the progress message.
            int noOfItems = baseDataItems.Length + hiddenDataItems.Length;

            // create a progress tracker with the chemstation category
            // cannot cancel this progress.
            ProgressTracker progTracker =
                new ProgressTracker(m_AppManager, ProgressCategory.ChemStationCommandCategory);
            // Cancel is disabled because a partial run would leave some items normalized and
            // others not.
            progTracker.CanCancelTask = false;
         

            QualUserMessage userMessage = null;
            // The message is picked by item type and normalization mode. If no combination
            // matches, userMessage stays null and progress is reported without a message.
            if (dataType == ItemType.Chromatogram && normInfo.NormalizationMode == NormalizationModes.NormalizeToAll)
            {
                userMessage = new QualUserMessage(QualMessage.NormalizingToLargestWithinAll_0_Chromatograms, noOfItems);
            }
            else if (dataType == ItemType.Chromatogram && normInfo.NormalizationMode == NormalizationModes.NormalizeIndividually)
            {
                userMessage = new QualUserMessage(QualMessage.NormalizingToLargestInEachOf_0_Chromatograms, noOfItems);
            }

            if (dataType == ItemType.Spectrum && normInfo.NormalizationMode == NormalizationModes.NormalizeToAll)
            {
                userMessage = new QualUserMessage(QualMessage.NormalizingToLargestWithinAll_0_Spectra, noOfItems);
            }
            else if (dataType == ItemType.Spectrum && normInfo.NormalizationMode == NormalizationModes.NormalizeIndividually)
            {
                userMessage = new QualUserMessage(QualMessage.NormalizingToLargestInEachOf_0_Spectra, noOfItems);
            }

            if (dataType == ItemType.Chromatogram && normInfo.NormalizationMode == NormalizationModes.Unormalized)
            {
                userMessage = new QualUserMessage(QualMessage.UnNormalizing_0_Chromatograms, noOfItems);
            }
            else if (dataType == ItemType.Spectrum && normInfo.NormalizationMode == NormalizationModes.Unormalized)
            {
                userMessage = new QualUserMessage(QualMessage.UnNormalizing_0_Spectra, noOfItems);
            }

            progTracker.ReportProgress(ProgressStage.AddingData, 0, userMessage);

            try
            {
                // Progress is reported in three bands: 0..33 while visible items are collected,
                // 33..66 for the joint computation, and 66..100 for hidden items.
                int initialCounter = 0;
                int counter = 33;
                // for the visible items... notification occurs one at a time.
                List<FXDataBase> visibleXYdata = new List<FXDataBase>();
                List<DataActionItem> startingActions = new List<DataActionItem>();
                for (int i = 0; i < baseDataItems.Length; i++)
                {
                    FXDataBase xyData = baseDataItems[i].InnerDataObject as FXDataBase;
                    if (xyData == null)
                    {
                        Trace.WriteLineIf(Ts.TraceError, "Unexpected condition : xydatabase is null, ignoring the data object for normalization");
                    }
                    else
                    {
                        startingActions.Add(actions.StartDataItemUpdate(DataAction.ChangeSettings, baseDataItems[i]));
                        visibleXYdata.Add(xyData);
                    }
                    // The per-item step uses integer division first. With 10 visible items, the
                    // step is 33/10 = 3, so item 9 reports 27.
                    progTracker.ReportProgress(ProgressStage.AlgorithmInProgress, initialCounter + i * ((counter - initialCounter) / baseDataItems.Length), userMessage);
                }

                initialCounter = counter;
                counter = 66;
                progTracker.ReportProgress(ProgressStage.AlgorithmInProgress, initialCounter, userMessage);
                if (visibleXYdata.Count > 0)
                {
                    // All visible items are normalized in one call, so that a NormalizeToAll mode
                    // can share a scale across them, limited to the configured X range.
                    FXDataBase.ComputeAndSetNormalizationInfo(
                       normInfo.NormalizationMode,
                       visibleXYdata.ToArray(),
                       normInfo.XNormalizationRange);
                    // Each update is closed only after the shared computation has finished, and
                    // plot preferences are synced only after that.
                    actions.EndDataItemUpdate(startingActions.ToArray());
                    for (int i = 0; i < startingActions.Count; i++)
                    {
                        // Plot preferences are synced for each item that was actually normalized,
                        // so the displayed mode follows the data.
                        SetNormalizedPlotPreferences(startingActions[i].DataItem as DataItem, normInfo, actions);
                    }
                    startingActions.Clear();
                    // bug 114990 - When binning is done scale factor is coming as 0.
                    // normInfo.ScaleFactor is same for all visible data item , also in case of overlay unique  scale factor is storing.
                    // so take the first item scale factor.
                    if (normInfo.NormalizationMode == NormalizationModes.NormalizeToAll)
                        normInfo.ScaleFactor = visibleXYdata[0].NormalizationInfo.ScaleFactor;
                }
                initialCounter = counter;
                counter = 100;
                progTracker.ReportProgress(ProgressStage.AlgorithmInProgress, initialCounter, userMessage);
                // Set normalization for hidden items individually.
                for (int i = 0; i < hiddenDataItems.Length; i++)
                {
                    // Each hidden item is normalized on its own through SetNormalization, which
                    // also opens and closes its own update.
                    SetNormalization(hiddenDataItems[i], actions);
                    progTracker.ReportProgress(ProgressStage.AlgorithmInProgress, initialCounter + i * ((counter - initialCounter) / hiddenDataItems.Length), userMessage);
                }
            }
            finally
            {
                // Completion is always reported at 100, even if normalization throws partway
                // through.
                progTracker.ReportProgress(ProgressStage.AlgorithmComplete, 100, userMessage);
            }
        }

        /// <summary>
        /// apply normalization to target chromatogram
        /// </summary>
        protected void ReNormalizeCpdChrom(int itemid, ActionItemCollection actions)
        {
            // set the stage for normalize function
            INormalizationInfo normInfo = m_AppManager.NormalizationSettings[ItemType.Compound];
            // The compound's chromatogram children are normalized together using the compound
            // normalization settings.
            DataItem[] childXYData = GetCpdChromatogram(itemid).ToArray();
            List<FXDataBase> visibleXYdata = new List<FXDataBase>();
            List<DataActionItem> startingActions = new List<DataActionItem>();

            // to set the normalization range for compound
            // Change normalization range only if Normalization mode is set to largest within a compound chromatogram list
            if (normInfo.NormalizationMode == NormalizationModes.NormalizeIndividually && normInfo.XNormalizationRange != null)
            {
                // The range is recomputed only for per-item normalization when a range is already
                // set. The new range is written back into the shared compound settings object, so
                // it persists for later uses of those settings.
                DataItem diCompound = m_DataHierarchy.GetDataItem(itemid);
                ICompound compoundInner = diCompound.DataObj as ICompound;
                // These initial values are overwritten by GetCompoundRange, which always assigns
                // both out parameters.
                double peakstart = double.MaxValue;
                double peakend = double.MinValue;
                // get the range by finding out the max and min time of all pks
                bool ranFound = GetCompoundRange(compoundInner, childXYData, out peakstart, out peakend);
                // when cpd does not return any pks. take arrival and departure time.
                if (!ranFound)
                {
                    // When no peak matches, the compound's own start and end times are used as the
                    // range.
                    peakstart = compoundInner.StartTime;
                    peakend = compoundInner.EndTime;
                }

                // For example, a matching peak spanning 5.1..5.4 yields the range 5.1..5.4.
                normInfo.XNormalizationRange = new MinMaxRange(peakstart, peakend);	// range to be store in cpd
            }

            // Children whose inner object is not FXDataBase are traced and left out. They get no
            // update action and no plot preference change.
            for (int i = 0; i < childXYData.Length; i++)
            {
                FXDataBase xyData = childXYData[i].InnerDataObject as FXDataBase;
                if (xyData == null)
                {
                    Trace.WriteLineIf(Ts.TraceError, "Unexpected condition : xydatabase is null, ignoring the data object for normalization");
                }
                else
                {
                    startingActions.Add(actions.StartDataItemUpdate(DataAction.ChangeSettings, childXYData[i]));
                    visibleXYdata.Add(xyData);
                }
            }
            // compute the normalization info
            if (visibleXYdata.Count > 0)
            {
                // All remaining children are normalized in one call over the possibly updated
                // range, then their updates are closed and their plot preferences are synced.
                FXDataBase.ComputeAndSetNormalizationInfo(
                   normInfo.NormalizationMode,
                   visibleXYdata.ToArray(),
                   normInfo.XNormalizationRange);
                actions.EndDataItemUpdate(startingActions.ToArray());
                for (int i = 0; i < startingActions.Count; i++)
                {
                    SetNormalizedPlotPreferences(startingActions[i].DataItem as DataItem, normInfo, actions);
                }
                startingActions.Clear();

            }
        }

        protected List<DataItem> GetCpdChromatogram(int itemID)
        {
            // An unknown id or a non-compound item yields an empty list.
            List<DataItem> viewdataItems = new List<DataItem>();
            DataItem node = m_DataHierarchy.GetDataItem(itemID);
            if (node != null && node.ItemType == ItemType.Compound)
            {
                // Only chromatogram children are kept; other child types are dropped.
                List<DataItem> dataItems = m_DataHierarchy.GetChildDataItems(node.ItemID, null);
                foreach (DataItem childNode in dataItems)
                {

                    if (childNode.ItemType == ItemType.Chromatogram)
                    {
                        viewdataItems.Add(childNode);
                    }
                }
            }
            return viewdataItems;
        }

        private bool GetCompoundRange(ICompound compound, IDataItem[] dataItems, out double peakstart, out double peakend)
        {
            // The out values start at the compound's start and end times, so callers get a usable
            // range even when no peak matches.
            bool ranFound = false;
            peakstart = compound.StartTime;
            peakend = compound.EndTime;
            // Chromatograms are scanned in order, and a match in a later chromatogram overwrites
            // an earlier one.
            foreach (IDataItem child in dataItems)
            {
                IChromatogram childChromX = child.InnerDataObject as IChromatogram;

                // exclude base and baselinearea chromatogram
                if (childChromX.Description.ChromSubType != ChromSubType.Base &&
                    childChromX.Description.ChromSubType != ChromSubType.Baseline &&
                    childChromX.PeakList != null &&
                    childChromX.PeakList.Count > 0)
                {
                    // Base and baseline subtypes are ignored, along with chromatograms that have
                    // no peaks.
                    IPeakList pList = childChromX.PeakList;
                    foreach (IPeak pk in pList.Peaks)
                    {
                        IChromPeak chromPeak = pk as IChromPeak;
                        // A peak matches only when its CenterX exactly equals the compound's
                        // retention time, with no tolerance. Only the first match within each
                        // chromatogram is used.
                        if (chromPeak != null && compound.RetentionTime == pk.CenterX)
                        {
                            ranFound = true;
                            peakstart = chromPeak.StartX;
                            peakend = chromPeak.EndX;

                            break;
                        }
                    }
                }
            }
            // The result is true if any chromatogram supplied a matching peak.
            return ranFound;
        }

        /// <summary>
        /// Set color of a particular item
        /// </summary>
        protected void SetColor(DataItem dtItem, ILineDefinition lineDefinition, ActionItemCollection actions)
        {
            // The color change is delegated to the data item, which receives the actions
            // collection.
            dtItem.SetDisplayColor(lineDefinition, actions);
        }

        /// <summary>
        /// applies normalization to all items in an analysis
        /// </summary>
        protected void SetNormalizationForAnalysis(int analysisId, ItemType itemType, ActionItemCollection actions)
        {
            // The query takes every item of the given type in the data source, except
            // compound-group items.
            DataItemQueryBuilder builder = new DataItemQueryBuilder();
            builder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysisId);
            builder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, itemType);
            builder.AddCondition(DataItemXMLAttrs.GroupID, CompareOptions.NotEqual, ItemGroup.Cpd);
            DataItem[] dataItems = m_DataHierarchy.QueryForDataItems(builder);
            for (int i = 0; i < dataItems.Length; i++)
            {
                // Each item is normalized individually with the settings for its own item type.
                SetNormalization(dataItems[i], actions);
            }
        }

        /// <summary>
        /// Sets normalization for the given data using the normalization settings.
        /// The dataItem must have ParameterSet as its InnerDataObject
        /// </summary>
        /// <param name="dataItem"></param>
        private void SetNormalization(DataItem dataItem, ActionItemCollection actions)
        {
            
            // MSD profile and scan spectra are returned early and never normalized, matching the
            // filter ReNormalize uses for MS spectra.
            if (dataItem.ItemType == ItemType.Spectrum)
            {
                ISpectrum spectrumInner = dataItem.InnerDataObject as ISpectrum;
                if (spectrumInner != null)
                {
                    ISpecDescription specDesc = spectrumInner.Description;
                    if (specDesc != null)
                    {
                        if (specDesc.SpecType == SpecType.MSD_Profile ||
                            specDesc.SpecType == SpecType.Scan)
                        {
                            return;
                        }
                    }
                }
            }
            
                // The update is opened before normalization. It is closed, and plot preferences
                // are synced, only when the business manager reports success.
                DataActionItem startingAction = actions.StartDataItemUpdate(DataAction.ChangeSettings, dataItem);

                INormalizationInfo normInfo = m_AppManager.NormalizationSettings[dataItem.ItemType];
                // The settings are looked up by the item's own type, so chromatograms and spectra
                // each use their own normalization mode.
                if (AppBusinessManager.SetNormalization(
                         dataItem.InnerDataObject as IFXData, normInfo
                   ))
                {
                    actions.EndDataItemUpdate(startingAction);
                    SetNormalizedPlotPreferences(dataItem, normInfo, actions);
                }
        }

        /// <summary>
        /// Sync up plot prefs with the actual data normalization.
        ///
        /// DataItem normalizeProperties and DataItem.DisplayPreferences should
        /// NOT be completely decoupled. for example..plot command could 
        /// apply normalization.
        /// 
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="actions"></param>
        protected static void SetNormalizedPlotPreferences(
            DataItem dataItem,
            INormalizationInfo normalizationSettings,
            ActionItemCollection actions)
        {
            // Items whose display preferences are not IPlotPreferences are left unchanged and
            // record no action.
            IPlotPreferences plotprefs = dataItem.DisplayPreferences as IPlotPreferences;
            if (plotprefs != null)
            {
                // The plot preference change gets its own update action, separate from the data
                // change.
                DataActionItem startingAction = actions.StartDataItemUpdate(DataAction.ChangePlotPreferences, dataItem);
                // Only the mode is copied into the plot preferences; the range and scale factor
                // are not.
                plotprefs.ChangeNormalization(normalizationSettings.NormalizationMode);
                actions.EndDataItemUpdate(startingAction);
            }
        }
        protected void CloseFiles(int[] fileIds, ActionItemCollection actions)
        {
            // A null or empty id array closes every open analysis.
            List<Analysis> analysesToClose = GetAnalysisListToOperate(fileIds);
            for (int analysesIndex = 0; analysesIndex < analysesToClose.Count; analysesIndex++)
            {
                Analysis analysisToClose = analysesToClose[analysesIndex];
            	//Delete difanalysis opend for analysis which got closed
            	var query = new DataItemQueryBuilder();
                // The differential-analysis query runs again for each analysis, so items deleted
                // while closing an earlier analysis are no longer found.
                query.AddCondition(DataItemXMLAttrs.GroupID, CompareOptions.Equal, ItemGroup.DifAnalysis);
            	query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.DifAnalysis);
            	DataItem[] dataItems = m_DataHierarchy.QueryForDataItems(query);
            	for (int i = 0; i < dataItems.Count(); i++)
            	{
                    DifferentialAnalysis difAnalysis = dataItems[i].InnerDataObject as DifferentialAnalysis;
            		// A differential analysis is removed if the closing analysis is either its
            		// sample or its reference.
            		if (difAnalysis.SampleDataSourceID == analysisToClose.DataSourceID ||
                        difAnalysis.ReferenceDataSourceID == analysisToClose.DataSourceID)
                    {
                        // Every comparison analysis that uses this file as sample or
                        // reference is deleted.
                        DeleteSubtree(dataItems[i], actions,true);
                        continue;
            		}
            	}
                //call on close file only after cleanup of diff analysis for which it was open.
                m_DataHierarchy.OnAnalysisClose(analysisToClose,actions);

            }

            //update the tab images for data axis nodes.
            var mainQuery = new DataItemQueryBuilder();
            // After all files are closed, every data-axes node has its check-mark state
            // recomputed, since their child items may have been removed.
            mainQuery.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.DataAxes);
            DataItem[] dataAxisItems = m_DataHierarchy.QueryForDataItems(mainQuery);
            for (int i=0;i<dataAxisItems.Length;i++)
            {
                AdjustCategoryNodeCheckMarkState(dataAxisItems[i], actions);
            }
        }

    }
}
