using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.MassHunter.CollaborativeService;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Business;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.SelectionModes;
using Agilent.MassSpectrometry.Ims;

using MassHunter = Agilent.MassSpectrometry.MassHunter;
using Agilent.MassSpectrometry.MassHunter.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Algorithms;
using Agilent.MassSpectrometry.DataAnalysis.Sequencing;
using Agilent.MassSpectrometry.DataAnalysis.Discovery;
using Agilent.MassSpectrometry.Discovery.SpecLibrarySearch;
using Agilent.MassSpectrometry.MassHunter.Quantitative.Peptide;
using Agilent.MassSpectrometry.Scda;
using Agilent.MassSpectrometry.MassHunter.Quantitative.UI;

using Agilent.MassSpectrometry.GenieInformatics;
using System.Diagnostics;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis.Discovery.CompoundCorrelationEngine;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Base class of the qualitative commands
    /// </summary>
    /// <remarks></remarks>
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        /// <summary>
        /// When highlighting a compound or spectrum add newStatus to all datatems linked to that compound
        /// also add to any peaklist in the case of spectrum
        /// </summary>
        /// <param name="sourceItem"></param>
        /// <param name="newStatus"></param>
        /// <param name="actions"></param>
        private void HighlightLinkHolders(DataItem sourceItem, bool bNewHighlightState, bool unhighlightOthers, ActionItemCollection actions)
        {
            // Get all the compounds that use this data item as a source
            DataItemQueryBuilder qbd = new DataItemQueryBuilder();
            // Compounds and other items that name this item as their source are found by the
            // SourceItemId attribute.
            qbd.AddCondition(DataItemXMLAttrs.SourceItemId, CompareOptions.Equal, sourceItem.ItemID);
            // Only the first peak change may clear the other peak highlights. Later peaks are
            // added to that selection so that each linked peak stays highlighted.
            bool unhighlightOtherPeaks = true;
            foreach (DataItem di in m_DataHierarchy.QueryForDataItems(qbd))
            {
                // Each linked item follows the new state of the source item. Its children are not
                // visited and no missing data is extracted here.
                ChangeHighlight(di, bNewHighlightState, false, unhighlightOthers, false, actions);
                // if SourceSubId is not undetermined then need to set peak list highlight state
                if (di.SourceSubId != ViewBase.UnDeterminedItemId)
                {
                    ItemStateChange[] itemStateChange = { new ItemStateChange() };

                    itemStateChange[0].itemId = di.SourceSubId;
                    itemStateChange[0].newState = bNewHighlightState;

                    HighlightPeaks(sourceItem.ItemID, itemStateChange, unhighlightOtherPeaks, actions);
                    // This is cleared after the first call so that later peaks in this loop do not
                    // unhighlight the peaks set before them.
                    unhighlightOtherPeaks = false;
                }
            }

        }

        /// <summary>
        /// When dis assocating a source from a compound remove all links to that source from all datatem object that were created 
        /// saome XIC or something similar.
        /// </summary>
        /// <param name="sourceItem"></param>
        /// <param name="breakSubIdLinkOnly"></param>
        /// <param name="actions"></param>
        protected void BreakLinks(int sourceItemId, int sourceSubId, bool breakSubIdLinkOnly, ActionItemCollection actions)
        {
            // Get all the compounds that use this data item as a source
            DataItemQueryBuilder qbd = new DataItemQueryBuilder();
            // Both conditions must match, so only items linked to this exact source and sub id are
            // affected.
            qbd.AddCondition(DataItemXMLAttrs.SourceItemId, CompareOptions.Equal, sourceItemId);
            qbd.AddCondition(DataItemXMLAttrs.SubId, CompareOptions.Equal, sourceSubId);
            // When nothing matches, the result is empty and the loop does nothing.
            DataItem[] arrDataItems = m_DataHierarchy.QueryForDataItems(qbd);
            foreach (DataItem di in arrDataItems)
            {
                di.BreakLinks(breakSubIdLinkOnly, actions);
            }
        }

        /// <summary>
        /// Remove all datatems links for an array of source data items
        /// </summary>
        /// <param name="sourceDataItems"></param>
        /// <param name="breakSubIdLinkOnly"></param>
        /// <param name="actions"></param>
        protected void BreakLinks(DataItem[] sourceDataItems, bool breakSubIdLinkOnly, ActionItemCollection actions)
        {
            // One builder is reused for every source item. Its conditions are cleared before each
            // query so that earlier ids do not pile up.
            DataItemQueryBuilder qbd = new DataItemQueryBuilder();
            for (int i = 0; i < sourceDataItems.Length; i++)
            {
                // Only chromatograms, spectra and peaks can be sources of linked items. Other item
                // types are skipped.
                if (sourceDataItems[i].ItemType == ItemType.Chromatogram ||
                    sourceDataItems[i].ItemType == ItemType.Spectrum ||
                    sourceDataItems[i].ItemType == ItemType.Peak)
                {


                    // Without this, each query would also carry the earlier SourceItemId
                    // conditions and would match nothing.
                    qbd.ClearConditions();
                    qbd.AddCondition(DataItemXMLAttrs.SourceItemId, CompareOptions.Equal, sourceDataItems[i].ItemID);
                    foreach (DataItem dt in m_DataHierarchy.QueryForDataItems(qbd))
                    {
                        dt.BreakLinks(breakSubIdLinkOnly, actions);
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataItemIDs"></param>
        /// <param name="extractMissingdata"></param>
        /// <param name="actions"></param>
        protected void ChangeHighlightMultiDataItems(ItemStateChange[] arrDataItems, bool extractMissingdata, ActionItemCollection actions)
        {
            // A null or empty request is a no-op.
            if (arrDataItems == null || arrDataItems.Length == 0)
            {
                return;
            }
            
            // Subtract Mode Handling
            if (m_AppManager.CurrentAppMode != AppMode.Report)
            {
                // Outside Report mode a click feeds the add or subtract operation, and that
                // operation takes exactly one operand.
                if (arrDataItems.Length > 1)
                    throw new MSDAApplicationException(new QualUserMessage(QualMessage.MultipleSelectionNotAllowedInSubtractMode));

                // The check is to avoid exception by invalid selection of multiple items
                ModeSpecificClick(arrDataItems[arrDataItems.GetLowerBound(0)].itemId, actions);
                // In these modes the click is used only for the operation and never changes the
                // highlight.
                return;
            }

            // Neither the single-item path nor the multi-item path clears existing highlights
            // here.
            bool unhighlightOthers = false;
            
            // Single Item Highlight Operation (Left Click Operation)
            if (arrDataItems.Length == 1)
            {

                // Arrays with a non-zero lower bound are handled because the index comes from
                // GetLowerBound.
                DataItem dtItem = m_DataHierarchy.GetDataItem(arrDataItems[arrDataItems.GetLowerBound(0)].itemId);
                // An id that is no longer in the hierarchy is ignored.
                if (dtItem == null)
                    return;

                // A single item also updates its children and may extract missing data.
                ChangeHighlight(dtItem, arrDataItems[arrDataItems.GetLowerBound(0)].newState, true, unhighlightOthers, extractMissingdata, actions);
                return;
            }


            // Multi Item Selection Handling
            for (int index = arrDataItems.GetLowerBound(0); index <= arrDataItems.GetUpperBound(0); index++)
            {
                // Ids that no longer resolve are skipped without error.
                DataItem dtItem = m_DataHierarchy.GetDataItem(arrDataItems[index].itemId);

                if (dtItem != null)
                {
                    bool newHighlightState = arrDataItems[index].newState;

                    // Container types spread the change to their children. Other item types change
                    // only their own flag, and only when the flag differs.
                    if (dtItem.ItemType == ItemType.Compound || dtItem.ItemType == ItemType.Spectrum || dtItem.ItemType == ItemType.Chromatogram)
                    {
                        // Highlight children 
                        ChangeHighlight(dtItem, newHighlightState, true, unhighlightOthers, extractMissingdata, actions);
                    }
                    else if (newHighlightState != dtItem.Highlighted)
                    {
                        SetHighlightState(dtItem, newHighlightState, actions);
                    }
                }
            }
        }

        /// <summary>
        /// change the checkmark state of this data item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="markState"></param>
        /// <param name="Actions"></param>
        protected void CheckMarkDataItem(int iDataItemId, CheckMarkStatus markState, ActionItemCollection Actions)
        {
            DataItem objDataItem = m_DataHierarchy.GetDataItem(iDataItemId);

            // A data source that carries no check mark uses the requested state to set its
            // suppression instead of storing a check mark.
            if ((objDataItem.ItemType == ItemType.DataSource) && (objDataItem.CheckMarkState == CheckMarkStatus.None))
            {
                bool bSupress = false;
                // Simple gives a suppress value of false, and Extended gives true. Any other state
                // also leaves bSupress false, so it ends up suppressed.
                if (markState == CheckMarkStatus.Simple)
                {
                    bSupress = true;
                }
                else if (markState == CheckMarkStatus.Extended)
                {
                    bSupress = false;
                }
                Analysis objAnalysis = objDataItem.DataObj as Analysis;
                // The value is negated because bSupress holds the opposite of the suppression that
                // is set.
                objDataItem.SetSupress(!bSupress, Actions);
                // Force an update of any of the files that are
                DataItemQueryBuilder objDataQueryBuilder = new DataItemQueryBuilder();
                // Every item from the same data source has its exhibit state recomputed against
                // the new suppression.
                objDataQueryBuilder.AddCondition(DataItemXMLAttrs.SourceId, CompareOptions.Equal, objAnalysis.DataSourceID);
                DataItem[] arrFileItems = m_DataHierarchy.QueryForDataItems(objDataQueryBuilder);
                for (int index = 0; index < arrFileItems.Length; index++)
                {
                    m_DataHierarchy.AdjustExhibitState(arrFileItems[index], Actions);
                }
                // The data source's own check mark is left as it was.
                return;
            }
            // Items without a check mark are never given one here, and setting a check mark to its
            // current state changes nothing.
            if (objDataItem.CheckMarkState == CheckMarkStatus.None || (objDataItem.CheckMarkState == markState))
            {
                return; //  If current state is CheckMarkStatus.None and destination state is also the same then nothing to do.
            }
            objDataItem.SetCheckMarkState(markState, Actions);
            // change the suppress state of this item as needed below
            // if newly extended check marked then supress otherwise unsupress...
            bool bNewSuppress;
            // An Extended check mark suppresses the item. Any other check mark clears its own
            // suppression.
            if (markState == CheckMarkStatus.Extended)
                bNewSuppress = true;
            else
                bNewSuppress = false;
            // this includes the if statement in case the node selected is the file - those cases should never lead to any supression.
            if (!bNewSuppress && objDataItem.ItemType != ItemType.DataSource)
            {
                // Clearing is overridden when an ancestor still suppresses the item. Data source
                // nodes never inherit suppression.
                bNewSuppress = m_DataHierarchy.IsPartOfSupressedSubtree(objDataItem);
            }
            // Suppression is written only when it changes, so no action is recorded for an
            // unchanged value.
            if (bNewSuppress != objDataItem.Supress)
            {
                objDataItem.SetSupress(bNewSuppress, Actions);
            }
            // now this item has been suppressed could have effect the whole subtree of this item
            // since the subtree of this if --- is none of the subtrees would be suppessed, if suppessed and need to
            // unsupress this would encompass the entire subtree
            if (IsSupressSubtreeNode(objDataItem))
            {
                // The item's new value is pushed down its subtree, but only for nodes that can
                // head a suppressed subtree.
                SupressSubtree(objDataItem, bNewSuppress, Actions);
            }
        }
        /// <summary>
        /// Applies a suppression value recursively to every descendant of an item.
        /// </summary>
        private void SupressSubtree(DataItem objDataItem, bool bSupress, ActionItemCollection Actions)
        {
            List<DataItem> objChildItems = m_DataHierarchy.GetChildDataItems(objDataItem.ItemID);
            int iCount = objChildItems.Count;
            for (int iCnt = 0; iCnt < iCount; iCnt++)
            {
                DataItem objCurrDataItem = objChildItems[iCnt];
                // unsupress
                if (bSupress || !m_DataHierarchy.IsPartOfSupressedSubtree(objCurrDataItem))
                {
                    objCurrDataItem.SetSupress(bSupress, Actions);
                }
                // do not extend supression if this is a checkmarked node, except for unsupress case.
                if (bSupress || !IsSupressSubtreeNode(objCurrDataItem) ||
                    objCurrDataItem.CheckMarkState != CheckMarkStatus.Extended)
                {
                    SupressSubtree(objCurrDataItem, bSupress, Actions);
                }
            }

        }

        /// <summary>
        /// Mehthod to add a chromatgram to a qualitative report.
        /// </summary>
        /// <param name="chromItem"></param>
        /// <param name="actions"></param>
        protected DataItem AddNewChromatogram(int dataSourceId, IChromatogram newChrom, ItemGroup group, bool bUnhighlightOthers, ActionItemCollection Actions)
        {
            // The view decides the parent of the new item.
            return AddChromatogram(newChrom, ViewBase.ViewDeterminedParentId, dataSourceId, group, bUnhighlightOthers, Actions);
        }

        /// <summary> 
        /// Method to create multiple chormatogram retuned from NonIMSDeconv command in either IMS or non-IMS case.
        /// </summary>
        /// <param name="dataSourceId">the underlying dataSource</param>
        /// <param name="newChrom">the chromatogram to create</param>
        /// <param name="group">item type</param>
        /// <param name="bUnhighlightOthers">unhighlight all others?</param>
        /// <param name="Actions">report ActionItemCollection</param>
        protected DataItem[] AddNewChromatogram(int dataSourceId, IChromatogram[] newChrom, ItemGroup group, bool bUnhighlightOthers, ActionItemCollection Actions)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (IChromatogram chrom in newChrom)
            {
                // Only the first chromatogram may clear other highlights, so the whole batch ends
                // up highlighted together.
                list.Add(AddNewChromatogram(dataSourceId, chrom, group, bUnhighlightOthers, Actions));
                bUnhighlightOthers = false;
            }

            // The result has one item per input chromatogram, in the same order. An empty input
            // gives an empty array.
            return list.ToArray();
        }


        /// <summary>
        /// Mehthod to add a chromatgram to a qualitative report.
        /// </summary>
        /// <param name="chromItem"></param>
        /// <param name="actions"></param>
        protected DataItem AddChromatogram(IChromatogram newChrom, int parentId, int dataSourceId, ItemGroup group, bool bUnhighlightOthers, ActionItemCollection Actions)
        {
            // New chromatograms start with a Simple check mark.
            DataItem dataChromItem = CreateChildDataItem(parentId, dataSourceId, ItemType.Chromatogram, group,
                true, CheckMarkStatus.Simple, newChrom, Actions);

            // The preferences are copied from the new item, then filled from the chromatogram and
            // the annotation settings, and written back once.
            PlotPreferences displayPreferences = new PlotPreferences(dataChromItem.DisplayPreferences);
            newChrom.InitializePlotPreferences(displayPreferences);

            //
            // set chromatogram annotations from preferences
            //
            IPSetChromAnnotation ip = m_AppManager[QualAppSettingsMethod.ParamKeyChromatogramAnnotations] as IPSetChromAnnotation;
            IPSetLineDefinitions lineDef = m_AppManager[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions;
            // This cast assumes every chromatogram passed here is also an IFXData.
            INoiseResult noiseResult = (newChrom as IFXData).NoiseResult;
            AppBusinessManager.SetChromAnnotationsToPlotPreferences(ip, lineDef, displayPreferences, noiseResult);

            // Display preferences are set before highlighting and normalization, so both of those
            // see the final settings.
            dataChromItem.SetDisplayPreferences(displayPreferences, Actions);

            HighlightDataItem(dataChromItem.ItemID, bUnhighlightOthers, Actions);

            SetNormalization(dataChromItem, Actions);

            return dataChromItem;
        }

        /// <summary>
        /// Method to create a new spectrum from other spectra
        /// </summary>
        /// <param name="group"></param>
        /// <param name="newSpectrum"></param>
        protected DataItem AddNewSpectrum(int dataSourceId, ISpectrum newSpectrum, ItemGroup group, int sourceChromId, int sourcePeakId, bool bUnhighlightOthers, ActionItemCollection Actions)
        {
            return AddSpectrum(newSpectrum, ViewBase.ViewDeterminedParentId, dataSourceId, group, sourceChromId, sourcePeakId, bUnhighlightOthers, Actions);
        }

        /// <summary>
        /// Method to create a new spectrum from other spectra
        /// </summary>
        /// <param name="group"></param>
        /// <param name="newSpectrum"></param>
        protected DataItem AddSpectrum(ISpectrum newSpectrum, int parentId, int dataSourceId, ItemGroup group, int sourceChromId, int sourcePeakId, bool bUnhighlightOthers, ActionItemCollection Actions)
        {
            // The spectrum is wrapped in QualFXData and its plot preferences are built from no
            // existing preferences.
            QualFXData spectrumFxd = new QualFXData(newSpectrum, group, this.GetAnalysis(dataSourceId).DataBusinessManager, m_AppManager);
            IPlotPreferences displayPreferences = GetAnalysis(dataSourceId).DataBusinessManager.SetupSpectrumAndPlotPreferences(newSpectrum, null, group);

            return AddQualFXData(spectrumFxd, displayPreferences, parentId, dataSourceId, group, sourceChromId, sourcePeakId, bUnhighlightOthers, Actions);
        }


        /// <summary>
        /// Method to create a new qual data item from other spectra
        /// </summary>
        /// <param name="group"></param>
        /// <param name="newSpectrum"></param>
        protected DataItem AddQualFXData(QualFXData qualFXData, IPlotPreferences plotPreferences, int parentId, int dataSourceId, ItemGroup group, int sourceChromId, int sourcePeakId, bool bUnhighlightOthers, ActionItemCollection Actions)
        {
            // Deconvoluted results get no check mark. Every other group starts with Simple.
            CheckMarkStatus checkMarkState = CheckMarkStatus.Simple;
            if (group == ItemGroup.Deconvoluted)
            {
                checkMarkState = CheckMarkStatus.None;
            }

            DataItem spectrumItem = CreateChildDataItem(parentId, dataSourceId, ItemType.Spectrum, group,
                true, checkMarkState, qualFXData, Actions);
            // The source ids link the spectrum to the chromatogram and peak it came from.
            // HighlightLinkHolders and BreakLinks rely on these ids.
            spectrumItem.SetSourceItemId(sourceChromId, Actions);
            spectrumItem.SetSourceSubId(sourcePeakId, Actions);
            //
            // Preserve annotations settings from existing plot preferences on both profile and centroid data.
            // When user extract spectra from check marked chromatogram nodes we do want to make it "sticky".
            //
            IPlotPreferences displayPreferences = new PlotPreferences(spectrumItem.DisplayPreferences);
            // Viewer, legend and label settings stay as the new item's defaults.
            displayPreferences.CopyOnlyPlotPreferences(plotPreferences); // copy ONLY plot preferences, do not copy display preferences such as viewer,legend or showLabel
            spectrumItem.SetDisplayPreferences(displayPreferences, Actions);

            HighlightDataItem(spectrumItem.ItemID, bUnhighlightOthers, Actions);

            SetNormalization(spectrumItem, Actions);

            return spectrumItem;
        }

        /// <summary>
        /// Method to set up a spectrum's PlotPreference a the time of adding index to spectrum
        /// </summary>
        /// <param name="dataSpectrumItem">spectrum item to be setup</param>
        protected void SetupSpectrum(DataItem dataSpectrumItem, ActionItemCollection Actions)
        {
            // The current display preferences are passed in, so the setup starts from them instead
            // of from defaults.
            ISpectrum spectrum = dataSpectrumItem.InnerDataObject as ISpectrum;
            AppBusinessManager busMgr = this.GetAnalysis(dataSpectrumItem.DataSourceID).DataBusinessManager;
            PlotPreferences pp = busMgr.SetupSpectrumAndPlotPreferences(spectrum, dataSpectrumItem.DisplayPreferences as DisplayPreferences, dataSpectrumItem.ItemGroup);
            dataSpectrumItem.SetDisplayPreferences(pp, Actions);


            // The description is refreshed because the setup may change what it shows.
            m_DataHierarchy.RefreshDescription(dataSpectrumItem, Actions);
        }

        /// <summary>
        /// Method highlights the Compound, if App lication mode is in subtract Mode and contains more than two Compounds in Add Mode
        /// </summary>
        /// <param name="selectedQCompounds"></param>
        /// <param name="actions"></param>
        protected void ModeSpecificClick(int dataItemID, ActionItemCollection actions)
        {
            // Only the add and subtract modes are acted on. Any other mode is traced and ignored.
            if (m_AppManager.CurrentAppMode != AppMode.Subtract && m_AppManager.CurrentAppMode != AppMode.Add &&
                m_AppManager.CurrentAppMode != AppMode.MultipleSpecSubtract && m_AppManager.CurrentAppMode != AppMode.SubtractRawData)
            {
                Trace.WriteLineIf(Ts.TraceError, "Only add or subtract mass spectra or deconvoluted spectra or chromatograms mode supported");
                return;
            }

            DataItem dtItem = m_DataHierarchy.GetDataItem(dataItemID);

            // Only spectra and chromatograms are used as the second operand. Other item types do
            // nothing.
            if (dtItem.ItemType == ItemType.Spectrum)
            {
                // Get the highlighted items which are mass spectrum, validate it and change it to Add or Subtract finally.
                SpectraOperation(actions, dtItem);

            }

            if (dtItem.ItemType == ItemType.Chromatogram)
            {                
                ChromatogramOperation(actions, dtItem);
            }
        }


        /// <summary>
        /// Subtracts the clicked chromatogram from every highlighted chromatogram of the same
        /// runtime type. Each result becomes a new item.
        /// </summary>
        private void ChromatogramOperation(ActionItemCollection actions, DataItem objNewChrom)
        {
            Analysis analysis = GetAnalysis(objNewChrom.DataSourceID);
            AppBusinessManager busMgr = analysis.DataBusinessManager;

            DataItemQueryBuilder qbd = new DataItemQueryBuilder();
            qbd.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram);
            qbd.AddCondition(DataItemXMLAttrs.Highlight, CompareOptions.Equal, true);

            DataItem[] highLightedItems = m_DataHierarchy.QueryForDataItems(qbd);

            IChromatogram objChrom2 = objNewChrom.InnerDataObject as IChromatogram;

            List<DataItem> lstValidDataItems = new List<DataItem>();
            List<DataItem> invalidDataItemList = new List<DataItem>();

            foreach (DataItem di in highLightedItems)
            {
                IChromatogram dict = di.InnerDataObject as IChromatogram;
                // Compatibility means the exact same concrete class. A highlighted item without a
                // chromatogram object is not placed in the invalid list.
                if (dict != null && !dict.GetType().Equals(objChrom2.GetType()))
                {
                    // exclude incompatible ones
                    invalidDataItemList.Add(di);
                    continue;
                }
                lstValidDataItems.Add(di);
            }

            // The mode goes back to Report before any result is created, whether or not any
            // operand is valid.
            m_AppManager.SetCurrentAppMode(AppMode.Report, actions); // setting with AppMode.Subtract or AppMode.Add as the HistorySPectrum will be clear.
            if (lstValidDataItems.Count > 0)
            {
                bool unhighlightOthers = true;
                IChromatogram sresult = null;

                for (int i = 0; i < lstValidDataItems.Count; i++)
                {
                    DataItem di = lstValidDataItems[i];
                    IChromatogram objChrom1 = di.InnerDataObject as IChromatogram;

                    sresult = busMgr.SubtractChromatogram(objChrom1, objChrom2);
                    CreateResultDataItem(di, sresult, unhighlightOthers, actions);
                    // Only the first result clears the other highlights, so all the results end up
                    // highlighted.
                    unhighlightOthers = false;
                }
            }

            if (invalidDataItemList.Count > 0)
            {
                var sb = new StringBuilder();
                foreach (DataItem di in invalidDataItemList)
                {
                    IChromatogram chrom = di.InnerDataObject as IChromatogram;
                    // The first incompatible chromatogram is listed by its title, and the ones
                    // after it by their description.
                    if (sb.Length == 0)
                    {
                        sb.Append(System.Environment.NewLine + chrom.Title.ToString());
                    }
                    else
                        sb.Append(System.Environment.NewLine + chrom.Description.ToString());
                }

                sb.Append(System.Environment.NewLine);
                // Incompatible items produce a message rather than an exception, so the valid
                // results are still kept.
                actions.AddUserMessage(new QualUserMessage(QualMessage.CannotOperateOnDiffTypeChrom, sb.ToString()));
            }
        }

        /// <summary>
        /// Method loops throuh all the highlighted items and validates whether adding a new compound 
        /// creates a violation of the subtract and add policy
        /// </summary>
        /// <param name="selectedMSSpectra"></param>
        /// <param name="actions"></param>
        private void SpectraOperation(ActionItemCollection actions, DataItem dtSpectrumOp2)
        {
            // Picks the highlighted raw spectra that match the type of the clicked spectrum and
            // runs the add or subtract operation with the clicked spectrum as the second operand.
            Analysis analysis = GetAnalysis(dtSpectrumOp2.DataSourceID);
            AppBusinessManager busMgr = analysis.DataBusinessManager;

            DataItemQueryBuilder qbd = new DataItemQueryBuilder();
            qbd.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Spectrum);
            // Calculated spectra are excluded from this query by their item group; deconvoluted
            // ones are told apart by their spectrum type below.
            qbd.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.NotEqual, ItemGroup.Calculated);
            qbd.AddCondition(DataItemXMLAttrs.Highlight, CompareOptions.Equal, true);
            DataItem[] highLightedItems = m_DataHierarchy.QueryForDataItems(qbd);

            ISpectrum spectrum2 = dtSpectrumOp2.InnerDataObject as ISpectrum;

            SpecType specType = spectrum2.Description.SpecType;

            DataItem[] uvDataItems = null;
            DataItem[] deconvDataItems = null;
            DataItem[] noUVDataItems = null;

            // A deconvoluted operand uses only spectra whose SpecType is Deconvolution and never
            // reaches the add and subtract checks below.
            if (specType == SpecType.Deconvolution)
            {
                deconvDataItems = FilterHighLightedDeconvSpectrum(highLightedItems, out uvDataItems);
                SubtractDeconvolutedSpectra(spectrum2, deconvDataItems, busMgr, actions);
                return;
            }

            noUVDataItems = FilterHighLightedMassSpectrum(highLightedItems, out uvDataItems);
            // For a profile operand this branch is taken only when there are UV spectra to use.
            if (specType == SpecType.Profile && uvDataItems != null && uvDataItems.Length > 0)
            {
                SubtractNonDeconvolutedSpectra(spectrum2, uvDataItems, busMgr, actions);
                return;
            }

            if (noUVDataItems != null)
            {
                SubtractNonDeconvolutedSpectra(spectrum2, noUVDataItems, busMgr, actions);
            }
        }

        /// <summary>
        /// Splits the items into MassSpectrum objects of type Deconvolution and everything else.
        /// </summary>
        private DataItem[] FilterHighLightedDeconvSpectrum(DataItem[] diItems, out DataItem[] invalidDataItem)
        {
            List<DataItem> lstValidDataItems = new List<DataItem>();
            List<DataItem> lstInvalidDataItems = new List<DataItem>();

            invalidDataItem = null;
            MassSpectrum massSpectrum2;

            foreach (DataItem di in diItems)
            {
                massSpectrum2 = di.InnerDataObject as MassSpectrum;
                if (massSpectrum2 != null && massSpectrum2.Description.SpecType == SpecType.Deconvolution)
                {
                    lstValidDataItems.Add(di);
                    continue;
                }
                lstInvalidDataItems.Add(di);
            }

            invalidDataItem = lstInvalidDataItems.ToArray();
            return lstValidDataItems.ToArray();
        }

        /// <summary>
        /// Returns the non-deconvoluted MassSpectrum items. UV spectra that are not MassSpectrum
        /// objects go to the out array. Anything else is dropped from both arrays.
        /// </summary>
        private DataItem[] FilterHighLightedMassSpectrum(DataItem[] diItems, out DataItem[] uvDataItems)
        {
            List<DataItem> lstValidDataItems = new List<DataItem>();
            List<DataItem> lstUVSpecDataItems = new List<DataItem>();

            uvDataItems = null;
            MassSpectrum massSpectrum2;
            ISpectrum specFromQualFxData;

            foreach (DataItem di in diItems)
            {
                massSpectrum2 = di.InnerDataObject as MassSpectrum;
                if (massSpectrum2 != null && massSpectrum2.Description.SpecType != SpecType.Deconvolution)
                {
                    lstValidDataItems.Add(di);
                    continue;
                }

                if (massSpectrum2 == null)
                {
                    specFromQualFxData = di.InnerDataObject as ISpectrum;

                    if (specFromQualFxData != null && AppHelper.IsUVSpectra(specFromQualFxData.Description))
                    {
                        lstUVSpecDataItems.Add(di);
                    }
                }
            }
            uvDataItems = lstUVSpecDataItems.ToArray();
            return lstValidDataItems.ToArray();
        }

        private void SubtractDeconvolutedSpectra(ISpectrum spectrum2, DataItem[] dtItems, AppBusinessManager busMgr, ActionItemCollection actions)
        {
            // The mode is read before it is reset, because the reset replaces the value that
            // decides the operation.
            AppMode appMode = m_AppManager.CurrentAppMode;
            m_AppManager.SetCurrentAppMode(AppMode.Report, actions); // setting with AppMode.Subtract or AppMode.Add as the HistorySPectrum will be clear.

            bool unhighlightOthers = true;
            ISpectrum sresult = null;
            for (int i = 0; i < dtItems.Length; i++)
            {
                DataItem di = dtItems[i];
                ISpectrum spectrum1 = di.InnerDataObject as ISpectrum;

                // Only the multiple-spectrum subtract mode produces results here. In any other
                // mode the mode is still reset to Report, but nothing is created.
                if (appMode == AppMode.MultipleSpecSubtract)
                {
                    sresult = busMgr.SubtractSpectrum(spectrum1, spectrum2);
                    CreateResultDataItem(di, sresult, unhighlightOthers, actions);
                    unhighlightOthers = false;
                }
            }
        }

        private void SubtractNonDeconvolutedSpectra(ISpectrum spectrum2, DataItem[] dtItems, AppBusinessManager busMgr, ActionItemCollection actions)
        {

            // All operands are checked before anything changes. A mismatch throws while the mode
            // and hierarchy are still untouched.
            for (int i = 0; i < dtItems.Length; i++)
            {
                ISpectrum spectrum1 = dtItems[i].InnerDataObject as ISpectrum;

                // Mass spectra are combined only with compatible mass spectra, and UV spectra only
                // with UV spectra. Any other kind of spectrum is not supported.
                if (AppHelper.IsMassSpectra(spectrum2.Description))
                {
                    if (!AppHelper.IsMassSpectra(spectrum1.Description))
                        throw new MSDAApplicationException(new QualUserMessage(QualMessage.AddSubtractSpectrumErrorDetails));

                    AppHelper.AssertCompatibleMassSpectra(spectrum2 as IMassSpectrum, spectrum1 as IMassSpectrum);
                }
                else if (AppHelper.IsUVSpectra(spectrum2.Description))
                {
                    if (!AppHelper.IsUVSpectra(spectrum1.Description))
                        throw new MSDAApplicationException(new QualUserMessage(QualMessage.AddSubtractSpectrumErrorDetails));
                }
                else
                {
                    throw new NotSupportedException();
                }
            }

            // The mode is captured before the reset, because it decides between subtract and add
            // below.
            AppMode appMode = m_AppManager.CurrentAppMode;
            m_AppManager.SetCurrentAppMode(AppMode.Report, actions); // setting with AppMode.Subtract or AppMode.Add as the HistorySPectrum will be clear.

            bool unhighlightOthers = true;
            ISpectrum sresult = null;
            for (int i = 0; i < dtItems.Length; i++)
            {
                DataItem di = dtItems[i];
                ISpectrum spectrum1 = di.InnerDataObject as ISpectrum;

                // Subtract mode subtracts. Every other mode that reaches this point adds.
                if (appMode == AppMode.Subtract)
                {
                    sresult = busMgr.SubtractSpectrum(spectrum1, spectrum2);
                }
                else
                {
                    sresult = busMgr.AddSpectrum(spectrum1, spectrum2);
                }

                // Only the first result clears the other highlights.
                CreateResultDataItem(di, sresult, unhighlightOthers, actions);
                unhighlightOthers = false;
            }
        }
        /// <summary>
        /// Methods to deconvolute mass spectra in a loop and display the index
        /// Method expects the mass spectra to be already checkmarked before being sent..
        /// </summary>
        /// <param name="dtItems"></param>
        /// <param name="initialUnhighlightOthers"></param>
        /// <param name="tracker"></param>
        /// <param name="startProgressPercent"></param>
        /// <param name="endProgressPercent"></param>
        /// <param name="actions"></param>
        protected void DeconvoluteSpectra(DataItem[] SelectedMZSpectra, bool initialUnhighlightOthers, ProgressTracker tracker, int startProgressPercent,
            int endProgressPercent, ActionItemCollection actions)
        {

            // The finally block reports endProgressPercent even on cancel or exception, so the
            // caller's progress bar always reaches its end.
            try
            {
                bool unhighlightOthers = initialUnhighlightOthers;
                int progressCurrent = startProgressPercent;
                // An empty input skips the loop, which also avoids a division by zero.
                if (SelectedMZSpectra.Length > 0)
                {
                    // The range is split evenly using integer division, and the remainder is
                    // covered by the final report. For example, going from 10 to 90 over 3 spectra
                    // gives a slice of 26. The reports then fall at 23, 49 and 75, and the finally
                    // block reports 90.
                    int partitionPercent = (endProgressPercent - startProgressPercent) / SelectedMZSpectra.Length;
                    for (int index = 0; index < SelectedMZSpectra.Length; index++)
                    {

                        // The midpoint of each slice is reported before the work on that spectrum
                        // starts.
                        if (tracker != null)
                            tracker.ReportProgress(ProgressStage.Current, progressCurrent + partitionPercent / 2, new QualUserMessage(QualMessage.Deconvoluting_0_of_1_spectra_3, (index + 1), SelectedMZSpectra.Length, SelectedMZSpectra[index].Description));

                        // Each spectrum's own progress is limited to its slice of the overall
                        // range.
                        LimitProgressTracker limitedTracker = new LimitProgressTracker(m_AppManager, null,
                            ProgressCategory.Subcomponent, progressCurrent, progressCurrent + partitionPercent);

                        // The flag is passed by reference, so only the first successful result
                        // clears the other highlights.
                        DeconvoluteMzSpectrum(SelectedMZSpectra[index], ref unhighlightOthers, limitedTracker, actions);
                        // Spectra already finished are kept when the user cancels.
                        if (CancelCommandIndicator.Cancel)  // user cancel has ocurred
                            return;

                        progressCurrent += partitionPercent;
                    }
                }
            }
            finally
            {
                if (tracker != null)
                    tracker.ReportProgress(ProgressStage.Current, endProgressPercent, new QualUserMessage(QualMessage.OperationProgressing));
            }
        }

        /// <summary>
        /// Deconvolute a mass spectrum given its data item, respect that AppMode setting.
        /// this method will throw if the application mode canot be satisfied.
        /// </summary>
        /// <param name="dtItem"></param>
        /// <param name="actions"></param>
        protected DataItem DeconvoluteMzSpectrum(DataItem dtItem, ref bool unhighlightOthers, LimitProgressTracker limitedTracker, ActionItemCollection actions, List<ProteinCpdInfo> peakModelingIonSetInfo = null)
        {
            // The check mark is saved because it is reapplied to the source spectrum once the
            // result is added.
            CheckMarkStatus originalCheckMarkState = dtItem.CheckMarkState;
            // Deconvolute it using current settings
            DeconvoluteMaxEnt deconvolute = new DeconvoluteMaxEnt();

            IMassSpectrum mzSpectrum = dtItem.InnerDataObject as IMassSpectrum;
            // Non-mass spectra and centroid spectra produce a user message and a null result
            // instead of throwing.
            if (mzSpectrum == null)
            {
                // should not happen
                QualUserMessage oMsg = new QualUserMessage(QualMessage.OnlyAlllowedOnMSScpectrum);
                actions.AddUserMessage(oMsg);
                return null;
            }

            if (!mzSpectrum.IsProfile)
            {
                QualUserMessage oMsg = new QualUserMessage(QualMessage.MaxEntRequiresProfileSpectra);
                actions.AddUserMessage(oMsg);
                return null;
            }

            AlgorithmProgressTracker tracker = null;
            IInterruptAlgorithm interruptAlg = deconvolute;
            // This is always true, because the algorithm is a local that was just created.
            // Cancellation and progress are therefore always wired to the algorithm.
            if (interruptAlg != null)
            {
                deconvolute.CancelIndicator = this.CancelCommandIndicator;
                tracker = new AlgorithmProgressTracker(m_AppManager, deconvolute,
                    limitedTracker.GetStartPercentWithinLimits(), limitedTracker.GetEndPercentWithinLimits());
            }
            // validate the m/z range of the spectrum
            if (!deconvolute.ValidateMzRange(m_AppManager[QualDAMethod.ParamKeyDeconvolution] as PSetDeconvolution,
                mzSpectrum))
            {
                QualUserMessage oMsg = new QualUserMessage(QualMessage.MaxEnt_Invalid_MZ_Range);
                throw new MSDAApplicationException(oMsg);
            }

            Analysis analysis = GetAnalysis(dtItem.DataSourceID);

            ISpectrum spec1 = deconvolute.Deconvolute(m_AppManager[QualDAMethod.ParamKeyDeconvolution] as PSetDeconvolution,
                                m_AppManager[QualDAMethod.ParamKeyMaximumEntropyChromPeakFilters] as PSetChromPeakFilter,
                                m_AppManager[QualDAMethod.ParamKeyPModChromPeakFilters] as PSetPModChromPeakFilter,
                                mzSpectrum, analysis.DataAccess.FileInformation, peakModelingIonSetInfo) as ISpectrum;

            // Progress tracking is stopped before the result is checked, so tracking ends whether
            // the run succeeded, was cancelled or gave nothing.
            if (tracker != null)
                tracker.StopTrackingProgress();

            // A cancelled or empty run returns null and leaves unhighlightOthers unchanged for the
            // next spectrum.
            if (CancelCommandIndicator.Cancel || spec1 == null)
                return null;

            // The peak list is prepared before the result item is created.
            analysis.DataBusinessManager.SetupPeakList(spec1);
            DataItem deconvSpecNewItem = CreateResultDataItem(dtItem, spec1, unhighlightOthers, actions);
            unhighlightOthers = false;

            // The source spectrum's check mark is reapplied and it is highlighted again beside its
            // deconvoluted result.
            CheckMarkDataItem(dtItem.ItemID, originalCheckMarkState, actions);
            SetHighlightState(dtItem, true, actions);
            return deconvSpecNewItem;
        }
    }
}
