/*
 * Holds four qualitative-analysis commands plus two small holder classes. Three commands check
 * their preconditions in a static IsCommandAllowed and throw MSDAApplicationException with the
 * returned reason when it fails; CmdCopyViewSpectrumToUserSpectra is the exception and hands
 * straight to a base-class copy. Two commands copy from temporary items: deconvolution parameter
 * sets from a deconvoluted spectrum into the method, or selected spectra into results.
 * CmdCorrelate walks each selected analysis through compound query, filtering, chromatogram query,
 * peak search and conflict resolution, then labels the winning peaks with compound names and
 * numbers. CpdPkResult carries each compound's per-peak state between those steps, and all changes
 * and user messages go into GeneratedActions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // This command copies deconvolution settings to qualitative method
    [CommandClass("CmdCopyDeconvolutionSettingsToMethod")]
    public class CmdCopyDeconvolutionSettingsToMethod : QualCommandBase
    {
        /// <summary>
        /// Handed back by GetParameters as the command's single parameter.
        /// </summary>
        private int[] m_analysisIds;

        public CmdCopyDeconvolutionSettingsToMethod(AppManager appManager, int[] analysisIds)
            : base(appManager)
        {
            this.m_analysisIds = analysisIds;

        }

        public override object[] GetParameters()
        {
            // The whole id array is wrapped as one element, so the result always has length 1.
            return new object[] { m_analysisIds };
        }

        internal override void DoSpecialized()
        {
            IUserMessage errMsg;
            IFXData data;
            
            // Check we can perform the operation
            if (!IsCommandAllowed(m_AppManager, out errMsg, out data))
            {
                // The reason comes from IsCommandAllowed, which at that point has also picked the
                // deconvoluted spectrum passed on below.
                throw new MSDAApplicationException(errMsg);
            }

            // Null here means the spectrum's history has no usable deconvolution step; the loop
            // condition then applies nothing.
            List<IParameterSet> psets = this.GetPSetDeconvolution(data);
            for (int i = 0; psets != null && i < psets.Count; i++)
            {
                // Each set is applied on its own, in the order the history entry listed it.
                m_AppManager.SetParameterSet(psets[i], true, this, this.GeneratedActions);
            }
        }

        /// <summary>
        /// Walks the processing history back from fxData.XYProcessingHistory through
        /// FirstOperandProcessingHistory until it reaches null. It stops at the first entry named
        /// "Deconvolution" that has at least one deconvolution, peak-filter or PMod chromatogram
        /// peak-filter set, and returns only those sets. It returns null when fxData is null or no
        /// entry qualifies.
        /// </summary>
        private List<IParameterSet> GetPSetDeconvolution(IFXData fxData)
        {
            if (null != fxData)
            {
                string str = "Deconvolution";
                for (IXYProcessingHistory historyArray = fxData.XYProcessingHistory; null != historyArray; historyArray = historyArray.FirstOperandProcessingHistory)
                {
                    if (historyArray.AlgorithmInfo.Name == str)
                    {
                        List<IParameterSet> psets = historyArray.AlgorithmInfo.ParameterSets;
                        List<IParameterSet> retPsets = new List<IParameterSet>();
                        for (int i = 0; i < psets.Count; i++)
                        {
                            if (psets[i] is IPSetDeconvolution 
                                || psets[i] is IPSetPeakFilter 
                                || psets[i] is IPSetPModChromPeakFilter)
                            {
                                retPsets.Add(psets[i]);
                            }  
                        }
                        // A matching entry with none of the three set types does not end the
                        // search; older history entries are still checked.
                        if (retPsets.Count > 0) return retPsets;
                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Succeeds with the first temporary spectrum item whose spectrum type is Deconvoluted, in
        /// the order the hierarchy query returns them. When several match, later ones are ignored.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out IFXData data)
        {
            reasonIfNotAllowed = null;
            data = null;

            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.TemporaryItem, CompareOptions.Equal, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Spectrum);

            DataItem[] diArray = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            foreach (DataItem dataItem in diArray)
            {
                ISpectrum specData = dataItem.InnerDataObject as ISpectrum;
                if (specData != null && specData.Description.SpecType == SpecType.Deconvoluted)
                {
                    data = specData;
                    return true;
                }
            }

            // Any match has already returned, so reaching this point means no deconvoluted
            // spectrum was found.
            if (null == data)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoDeconvolutedSpectrumSelected);
                return false;
            }

            return true;
            
        }
    }


	// This command copies selected spectra to user spectra
	[CommandClass("CmdCopySelectedSpectraToUserSpectra")]
    public class CmdCopySelectedSpectraToUserSpectra : QualCommandBase
	{
		public CmdCopySelectedSpectraToUserSpectra(AppManager appManager) : base (appManager)
		{

		}

        public override object[] GetParameters()
        {
            return new object[] { };
        }

        internal override void DoSpecialized()
        {
            IUserMessage errMsg;
            object data;
            // Check we can perform the operation
            if (!IsCommandAllowed(m_AppManager, out errMsg, out data))
            {
                throw new MSDAApplicationException(errMsg);
            }

            // The cast holds because IsCommandAllowed puts a DataItem[] into data whenever it
            // returns true.
            DataItem[] copiedData = (DataItem[])data;
            // True only for the first result item created. Each branch below passes it along and
            // then clears it.
            bool newTopLevelItem = true;
            // Maps a copied item's ItemID to the ItemID of its new result copy. A child whose
            // parent was copied earlier in the array is then placed under that copy. Example: A
            // (ItemID 10) becomes result 55, so the table holds {10: 55}; B with ParentID 10 is
            // then created under item 55. Parents have to come before their children in the array
            // for this to work.
            Dictionary<int, int> dataSourceIdTable = new Dictionary<int, int>();

            for (int ndx = copiedData.GetLowerBound(0); ndx <= copiedData.GetUpperBound(0); ndx++)
            {
                DataItem nextCopiedData = copiedData[ndx];

                ISpectrum spectrumData = nextCopiedData.InnerDataObject as ISpectrum;
                // The clone is changed, not the source spectrum, so compound information is
                // stripped only from the copy.
                ISpectrum theClone = (ISpectrum)spectrumData.Clone();

                ((IFXData)theClone).RemoveCompoundInformation();
                DataItem resultItem = null;
                if (dataSourceIdTable.ContainsKey(nextCopiedData.ParentID) == true)
                {
                    DataItem parentCopiedItem = m_DataHierarchy.GetDataItem(nextCopiedData.ParentID);
                    // Looks up the copied parent, then its mapped new item, which becomes the
                    // parent of this result.
                    DataItem parentNewItem = m_DataHierarchy.GetDataItem(dataSourceIdTable[parentCopiedItem.ItemID]);
                    resultItem = CreateResultDataItem(parentNewItem, theClone, newTopLevelItem, GeneratedActions);
                    newTopLevelItem = false;
                    
                    // Highlights the new parent so the attached copy is shown under it.
                    SetHighlightState(parentNewItem, true, GeneratedActions);
                }
                else
                {
                    // With no copied parent, the clone is added as a new spectrum in the Results
                    // group under the source's data source, keeping its source item and sub ids.
                    resultItem = AddNewSpectrum(nextCopiedData.DataSourceID, theClone, ItemGroup.Results,
                        nextCopiedData.SourceItemId, nextCopiedData.SourceSubId, newTopLevelItem, GeneratedActions);
                    newTopLevelItem = false;
                }
                // Dictionary.Add throws on a duplicate key, so the same ItemID appearing twice in
                // the array would stop the copy here.
                dataSourceIdTable.Add(nextCopiedData.ItemID, resultItem.ItemID);
            }
        }

		/// <summary>
		/// Allows the command when at least one temporary spectrum item exists outside the Analysis
		/// group. The found items become data for DoSpecialized.
		/// </summary>
		public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
		{
			DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
			queryBuilder.AddCondition(DataItemXMLAttrs.TemporaryItem, CompareOptions.Equal, true);
			queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.NotEqual, ItemGroup.Analysis);
			queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Spectrum);
			DataItem[] copiedData = appState.DataHeirarchy.QueryForDataItems(queryBuilder);

			if (copiedData.Length > 0)
			{
				data = copiedData;
				reasonIfNotAllowed = null;
				return true;
			}

			reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
			data = null;
			return false;
		}
	}

    // This command copies the view spectrum to the user spectra
    [CommandClass("CmdCopyViewSpectrumToUserSpectra")]
    public class CmdCopyViewSpectrumToUserSpectra : QualCommandBase
    {
        public CmdCopyViewSpectrumToUserSpectra(AppManager appManager)
            : base(appManager)
        {

        }

        public override object[] GetParameters()
        {
            return new object[] {};
        }

        internal override void DoSpecialized()
        {
            // Hands off to the base-class copy without calling IsCommandAllowed first.
            CopyTemporarySpectrumToResults(GeneratedActions);
        }


        /// <summary>
        /// Finds temporary-group spectrum items by item type and group. Unlike the other checks, it
        /// takes the hierarchy directly rather than going through an AppManager.
        /// </summary>
        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy, 
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            
            QueryDataItem query = new QueryDataItem();
            query.ItemType = ItemType.Spectrum;
            query.ItemGroup = ItemGroup.Temporary;

            DataItem[] foundItems = dataHierarchy.QueryForDataItems(query);
            if (foundItems.Length > 0)
            {
                data = foundItems;
                reasonIfNotAllowed = null;
                return true;
            }

            reasonIfNotAllowed = new QualUserMessage(QualMessage.NoViewSpectrumToCopy);
            data = null;
            return false;
        }
    }

    /// <summary>
    /// Class to find pk for cpd and correlate them. It also saves them in the cpd list
    /// in analysis in DA. It can handle chrompeaklist in targeted feature finding results and 
    /// it also accepts other DataItems.
    /// </summary>
    [CommandClass("CmdCorrelate")]
    public class CmdCorrelate : QualCommandBase
    {
        private int[] m_analysisIds;
        /// <summary>
        /// Retention-time search window in minutes, converted below into the units the application
        /// currently uses.
        /// </summary>
        private double RTInMinutes = 0.05;

        public CmdCorrelate(AppManager appManager, int[] analysisIds)
            : base(appManager)
        {

            this.m_analysisIds = analysisIds;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds };
        }

        internal override void DoSpecialized()
        {

            IUserMessage errMsg;
            object dataSelected;

            // Check we can perform the operation
            if (!IsCommandAllowed(m_AppManager, this.m_analysisIds, out errMsg, out dataSelected))
            {
                throw new MSDAApplicationException(errMsg);
            }
            DataItem[] selectednodes = (DataItem[])dataSelected;
            // Progress runs from 0 to 100; the closing report sits in finally, so it is sent even
            // when correlation throws.
            LimitProgressTracker PT = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 0, 100);
                PT.ReportProgress(0, 0, new QualUserMessage(QualMessage.OperationStarting));


            try
            {

                // The window is converted using only the first selected analysis, and that one
                // value is then used for every analysis.
                Analysis analysis = selectednodes[0].InnerDataObject as Analysis;

                double window = GetRTWindowInCurrentApplicationUnits(analysis, this.RTInMinutes);
                CorrelateChromWithPeaks(selectednodes, true, window, PT, this.GeneratedActions);
            }

            finally
            {
                PT.ReportProgress(ProgressStage.Closing, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }

        /// <summary>
        /// For each analysis it sorts out compounds that cannot be correlated, then matches the
        /// rest against each chromatogram's peaks. Problems are collected per analysis and reported
        /// after the loop, one message per kind, listing every affected analysis name.
        /// </summary>
        private void CorrelateChromWithPeaks(DataItem[] selectednodes,
            bool unhighlightOthers, 
            double rtWindow, 
            LimitProgressTracker progressTracker, 
            ActionItemCollection GeneratedActions)
        {
            // Analyses that have no compounds at all.
            List<Analysis> analysisNoCpd = new List<Analysis>();
            bool anAnWithoutCpd = false;

            // Analyses whose compounds are all copied compounds.
            List<Analysis> analysisUncorr = new List<Analysis>();
            bool anAnUncorr = false; // for some analysis' all cpd is not qualified for correlation 

            // Analyses left with no qualifying compound for any other reason.
            List<Analysis> analysisNoQlfy = new List<Analysis>();
            bool anAnNoQlfy = false; //for some analysis, there is no cpd qualified for correlation 

            foreach (DataItem node in selectednodes)
            {
                Analysis analysis = node.InnerDataObject as Analysis;
                // 1. query for all compounds
                DataItem[] diAllCpds = QueryAnalysisCompounds(m_AppManager, analysis);
                if (diAllCpds.Length == 0)
                {
                    //add an error
                    analysisNoCpd.Add(analysis);
                    anAnWithoutCpd = true;
                    continue;
                }

                // 2. Filter all cpds that have qualify for correlation
                List<DataItem> disQualifyCpd = null;
                DataItem[] diAllQualifiedCpds = this.FilterOutCpdNotFoundForCorrelation(diAllCpds, out disQualifyCpd);
                // Tells the two empty cases apart. Example: 3 compounds, all copied, gives
                // disQualifyCpd.Count 3, equal to the total, so the analysis goes to
                // analysisUncorr. With 1 copied and 2 rejected by the name rule, the count is 1,
                // not 3, so it goes to analysisNoQlfy.
                if (diAllQualifiedCpds.Length == 0 && disQualifyCpd.Count == diAllCpds.Length &&
                    diAllCpds.Length != 0)
                {
                    //add an error
                    analysisUncorr.Add(analysis);
                    anAnUncorr = true;
                    continue;
                }
                else if (diAllQualifiedCpds.Length == 0)
                {
                    //add an error
                    analysisNoQlfy.Add(analysis);
                    anAnNoQlfy = true;
                    continue;
                }

                // Created once per analysis and shared by all its chromatograms, so results pile
                // up across chromatograms. Earlier entries are already resolved when the next
                // chromatogram is processed, so DetermineFinalTargetedPk skips them.
                List<CpdPkResult> cpdResList = new List<CpdPkResult>();
                // 3. query for uv chromatograms
                DataItem[] dis = this.QueryForUVChromatogram(analysis, GeneratedActions);
                // Null means no suitable chromatogram was found; QueryForUVChromatogram has
                // already added the message.
                if (dis != null)
                {
                    foreach (DataItem diUVChr in dis)
                    {
                        IChromatogram ct = diUVChr.InnerDataObject as IChromatogram;
                        // 3.a. integrate to query for peaks
                        if (ct.PeakList == null)
                        {
                            // Only chromatograms without a peak list are integrated, so an
                            // existing peak list is reused as it is.
                            IntegrateChromatogram(diUVChr, null, GeneratedActions, null, 0, 0, false);
                        }
                        IChromPeakList cpPkL = ct.PeakList as IChromPeakList;

                        // A chromatogram with no peaks is skipped before any update action or
                        // partial-qualification message is created.
                        if (cpPkL.Count == 0)
                        {
                            continue;
                        }
                        // 3.b search for all analysis used for correlation
                        // At the end of this loop, we produce a list of cpdRes objects. 
                        // This cpdRes object contains cpd and closest pk index 
                        foreach (DataItem diCpd in diAllQualifiedCpds)
                        {
                            ICompound cpd = diCpd.InnerDataObject as ICompound;
                            CpdPkResult cres = new CpdPkResult();
                            cres.DICompound = diCpd;
                            cres.CpdToCorrelate = cpd;

                            // Returns the indices of peaks within rtWindow of the compound's
                            // retention time.
                            int[] pkIndices = this.FindPkInChrom(cpPkL, cpd.RetentionTime, rtWindow);
                            if (pkIndices.Length < 1)
                            {
                                // With no peak in range, the result is marked final with -1 but is
                                // never added to cpdResList, so this compound labels no peak in
                                // this chromatogram.
                                cres.ClosestPkIndex = -1;
                                cres.FinalChosenPkIndex = -1;
                                cres.HasValueForFinalIndex = true;
                            }
                            else
                            {
                                if (pkIndices.Length > 1)
                                {
                                    // When several peaks fall in the window, only the closest one
                                    // is kept as this compound's candidate.
                                    int closestIndex = this.FindTheClosestPk(pkIndices, cpPkL, cpd.RetentionTime);
                                    cres.ClosestPkIndex = closestIndex;
                                }
                                else
                                {
                                    cres.ClosestPkIndex = pkIndices[0];
                                }
                                cpdResList.Add(cres);
                            }
                        }

                        // Opened before peaks are relabelled so the label changes are recorded
                        // against this chromatogram's item; it is ended only when the call
                        // returned an item.
                        DataActionItem item = GeneratedActions.StartDataItemUpdate(DataAction.ChromImported, diUVChr);

                        // finalize the pk to cpd 
                        this.DetermineFinalTargetedPk(cpdResList, cpPkL);
                        
                        if (null != item)
                        {
                            GeneratedActions.EndDataItemUpdate(item);
                        }
                        // Issued once per chromatogram that has peaks, whenever some compounds
                        // qualified and some copied compounds were left out.
                        if (diAllQualifiedCpds.Length != 0 && disQualifyCpd.Count != 0) this.CreateUserMsg(analysis, disQualifyCpd, GeneratedActions);
                    }
                }
            }

            // create error messages 
            if (anAnWithoutCpd)
            {
                StringBuilder sbNoCpd = new StringBuilder();
                foreach (Analysis token in analysisNoCpd)
                {
                    // Each name is followed by a space, so the list ends with a trailing space.
                    sbNoCpd.AppendFormat("{0} ", token.Name);
                }
                QualUserMessage strNoCpd = new QualUserMessage(QualMessage.NoCompoundsForCorrelation, sbNoCpd.ToString());

                this.GeneratedActions.AddUserMessage(strNoCpd);
            }

            if (anAnUncorr)
            {
                StringBuilder sbUnQlfy = new StringBuilder();
                foreach (Analysis token in analysisUncorr)
                {
                    sbUnQlfy.AppendFormat("{0} ", token.Name);
                }
                QualUserMessage strUnQlfy = new QualUserMessage(QualMessage.All_Cpds_From_Infusion_0, sbUnQlfy.ToString());
                this.GeneratedActions.AddUserMessage(strUnQlfy);
            }

            if (anAnNoQlfy)
            {
                StringBuilder sbNoQlfy = new StringBuilder();
                foreach (Analysis token in analysisNoQlfy)
                {
                    sbNoQlfy.AppendFormat("{0} ", token.Name);
                }
                QualUserMessage strNoQlfy = new QualUserMessage(QualMessage.NoQualifiedCpdsForCorrelation, sbNoQlfy.ToString());
                this.GeneratedActions.AddUserMessage(strNoQlfy);
            }
        }


        /// <summary>
        /// Builds one message naming the analysis and the skipped copied compounds. Each label is
        /// prefixed with a space, e.g. " C1 C2".
        /// </summary>
        private void CreateUserMsg(Analysis analysis, List<DataItem> disQualifyCpd, ActionItemCollection GeneratedActions)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataItem di in disQualifyCpd)
            {
                ICompound cpd = di.InnerDataObject as ICompound;
                sb.AppendFormat(" {0}", cpd.Label);
            }
            string qCpdName = sb.ToString();


            QualUserMessage strqCpdName = new QualUserMessage(QualMessage.Infusion_Cpd_Not_Qualified_For_Correlate_0, qCpdName,
                analysis.Name);
            GeneratedActions.AddUserMessage(strqCpdName);
        }


        /// <summary>
        /// Applies two rules and returns the compounds that pass, in input order. The out list
        /// collects only compounds rejected by the copied-compound rule; those rejected only by the
        /// name rule appear in neither list.
        /// </summary>
        private DataItem[] FilterOutCpdNotFoundForCorrelation(DataItem[] allcompounds, out List<DataItem> infusionCompounds)
        {
            List<DataItem> diCompounds = new List<DataItem>();
            infusionCompounds = new List<DataItem>();

            foreach (DataItem di in allcompounds)
            {
                ICompound theCpd = di.InnerDataObject as ICompound;
                // filter 1, filter based on cpd name 
                // in this filter, cpd must have <Peak>...Peak> attribute. Compound names in results
                // that do have this attribute aren't correlated. 
                bool qualified = true;

                IResultAttributes rAttributes = theCpd;
                // The name rule applies only to compounds that carry a TargetID attribute.
                // Example: "<Peak 3>" with a TargetID is rejected, while the same name without
                // one, or "Peak 3", passes.
                if (rAttributes.HasValue(ResultAttribute.TargetID))
                {
                    string cpdName = theCpd.CompoundName;
                    if (cpdName.StartsWith("<"))
                    {
                        if (cpdName.EndsWith(">"))
                        {
                            qualified = false;
                        }
                    }
                }

                // filter 2, filter based on cpd mining algorithm 
                // cpds which are loaded from other infusion analysis aren't correlated. 
                if (theCpd.CpdMiningAlgorithm == CpdMiningAlgorithm.CopiedCompound)
                {
                    qualified = false;
                    infusionCompounds.Add(di);
                }

                // select out those 
                if (qualified)
                {
                    diCompounds.Add(di);
                }
            }

            return diCompounds.ToArray();

        }



        /// <summary>
        /// Settles cases where several compounds chose the same peak. For each unresolved entry i,
        /// it compares i with every later entry that has the same ClosestPkIndex and keeps the one
        /// whose retention time is nearer the peak centre; a tie keeps the current winner. Losers
        /// get -1 and are marked resolved, so the outer loop skips them. The winner keeps its
        /// closest index and writes its label and number onto the peak.
        /// </summary>
        private void DetermineFinalTargetedPk(List<CpdPkResult> cpdResList, IChromPeakList pklist)
        {
            int finalIndex = -1;
            double location = 0.0;
            double currentLocation = 0.0;

            for (int i = 0; i < cpdResList.Count; i++)
            {
                if (!cpdResList[i].HasValueForFinalIndex)
                {
                    // Entries in the list always have a valid ClosestPkIndex, because only
                    // compounds with a peak in range were added to it.
                    IChromPeak pk = pklist[cpdResList[i].ClosestPkIndex] as IChromPeak;
                    location = Math.Abs(pk.CenterX - cpdResList[i].CpdToCorrelate.RetentionTime);

                    finalIndex = i;
                    for (int j = i + 1; j < cpdResList.Count; j++)
                    {
                        if (cpdResList[i].ClosestPkIndex == cpdResList[j].ClosestPkIndex)
                        {
                            currentLocation = Math.Abs(pk.CenterX - cpdResList[j].CpdToCorrelate.RetentionTime);

                            // select the result whose cpd retention is closer to the pk 
                            if (location <= currentLocation)
                            {
                                cpdResList[j].FinalChosenPkIndex = -1;
                                cpdResList[j].HasValueForFinalIndex = true;
                            }
                            else if (location > currentLocation)
                            {
                                cpdResList[i].FinalChosenPkIndex = -1;
                                cpdResList[i].HasValueForFinalIndex = true;

                                location = currentLocation;
                                finalIndex = j;
                            }

                        }
                    }

                    // make the result correct 
                    cpdResList[finalIndex].FinalChosenPkIndex = cpdResList[finalIndex].ClosestPkIndex;
                    cpdResList[finalIndex].HasValueForFinalIndex = true;
                    ICompound cpd = cpdResList[finalIndex].DICompound.InnerDataObject as ICompound;
                    pk.CompoundName = cpd.Label;
                    pk.CompoundNumber = cpd.CompoundNumber;
                }
            }
        }



        /// <summary>
        /// Narrows the chromatogram query in three steps on one builder, so each condition adds to
        /// the earlier ones. First all chromatograms under the analysis's root data source, then
        /// excluding targeted-feature chromatograms, then excluding BPC chromatograms and keeping
        /// only temporary items. An empty result at any step adds the same message and returns
        /// null.
        /// </summary>
        private DataItem[] QueryForUVChromatogram(Analysis analysis, ActionItemCollection actions)
        {

            DataItem[] dis = null;
            // query for UV Chromatogram 
            DataItemQueryBuilder queryBuilderUV = new DataItemQueryBuilder();
            queryBuilderUV.AddCondition(DataItemXMLAttrs.RootDataSourceId, CompareOptions.Equal, analysis.DataSourceID);
            queryBuilderUV.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram);
            dis = m_AppManager.DataHeirarchy.QueryForDataItems(queryBuilderUV);
            if (dis.Length <= 0)
            {
                IUserMessage msg = new QualUserMessage(QualMessage.NO_UVChromatogram_0, analysis.Name);
                actions.AddUserMessage(msg);
                return null;
            }

            queryBuilderUV.AddCondition(DataItemXMLAttrs.TargetedFeatureChrom, CompareOptions.NotEqual, true);
            dis = m_AppManager.DataHeirarchy.QueryForDataItems(queryBuilderUV);
            if (dis.Length <= 0)
            {
                IUserMessage msg = new QualUserMessage(QualMessage.NO_UVChromatogram_0, analysis.Name);
                actions.AddUserMessage(msg);
                return null;
            }

            queryBuilderUV.AddCondition(DataItemXMLAttrs.BPCChrom, CompareOptions.NotEqual, true);
            queryBuilderUV.AddCondition(DataItemXMLAttrs.TempItem, CompareOptions.Equal, true);
            dis = m_AppManager.DataHeirarchy.QueryForDataItems(queryBuilderUV);
            if (dis.Length <= 0)
            {
                IUserMessage msg = new QualUserMessage(QualMessage.NO_UVChromatogram_0, analysis.Name);
                actions.AddUserMessage(msg);
                return null;
            }

            return dis;

        }

        public static bool IsCommandAllowed(AppManager appState, int[] selectedAnalysisId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            reasonIfNotAllowed = null;
            data = null;

            // Returns false with reasonIfNotAllowed still null when there is nothing to operate
            // on, so DoSpecialized throws with a null message.
            List<Analysis> analyses = QualCommandBase.GetAnalysisListToOperateStatic(appState, selectedAnalysisId);

            if (analyses.Count == 0)
            {
                return false;
            }
            List<DataItem> list = new List<DataItem>();
            for (int ndx = 0; ndx < analyses.Count; ndx++)
            {
                Analysis selectedAnalysis = analyses[ndx];
                if (selectedAnalysis != null)
                {
                    // Each analysis is mapped to the data item found by its DataSourceID; null
                    // entries are skipped.
                    list.Add(appState.DataHeirarchy.GetDataItem(selectedAnalysis.DataSourceID));
                }

            }
            data = list.ToArray();
            return true;
        }
    }

    /// <summary>
    /// This class is a class to hold two kinds of indices one is the final index found in selectivity pk.
    /// The second one is the index that two cpds fall into a single pk. In this case, cpd whose retention
    /// time is closer to the pk should win.
    /// Using the HasValueForFinalIndex to identify, if this PkCpd object has already value for final index 
    /// </summary>
    class CpdPkResult
    {
        private readonly int m_version;
        private ICompound m_cpd;
        /// <summary>
        /// -1 means no peak; it is set to a real index only when the compound has a peak in range.
        /// </summary>
        private int m_closestPkIndex = -1;
        /// <summary>
        /// Stays -1 for compounds that lose a shared peak or have no peak in range, and is set to
        /// ClosestPkIndex for the winner.
        /// </summary>
        private int m_finalChosenPkIndex = -1;
        /// <summary>
        /// False until DetermineFinalTargetedPk, or the no-peak case, settles this entry; the outer
        /// resolution loop uses it to skip settled entries.
        /// </summary>
        private bool m_hasValueForFinalIndex;
        private DataItem m_diCompound;

        public CpdPkResult()
        {
            // Starts with a blank Compound; CorrelateChromWithPeaks replaces it with the compound
            // being correlated.
            m_cpd = new Compound();
        }

        public ICompound CpdToCorrelate
        {
            get
            {
                return this.m_cpd;
            }
            set
            {
                this.m_cpd = value;
            }
        }

        public int ClosestPkIndex
        {
            get
            {
                return this.m_closestPkIndex;
            }

            set
            {
                this.m_closestPkIndex = value;
            }
        }

        public int FinalChosenPkIndex
        {
            get
            {
                return this.m_finalChosenPkIndex;
            }

            set
            {
                this.m_finalChosenPkIndex = value;
            }
        }

        public bool HasValueForFinalIndex
        {
            get
            {
                return this.m_hasValueForFinalIndex;
            }
            set
            {
                this.m_hasValueForFinalIndex = value;
            }
        }

        public DataItem DICompound
        {
            get
            {
                return this.m_diCompound;
            }
            set
            {
                // Only compound-type items are kept and anything else is stored as null. A null
                // value throws when ItemType is read.
                if (value.ItemType == ItemType.Compound)
                {
                    m_diCompound = value;
                    return;
                }
                this.m_diCompound = null;
            }
        }
    }


    /// <summary>
    /// Pairs a compound with a chromatogram peak through plain get and set properties.
    /// </summary>
    class PkCpd
    {
        private readonly int m_version;
        private ICompound m_cpd;
        private IChromPeak m_chromPk;

        public PkCpd()
        {
        }

        public ICompound Cpd
        {
            get
            {
                return this.m_cpd;
            }
            set
            {
                this.m_cpd = value;
            }
        }

        public IChromPeak chromPk
        {
            get
            {
                return this.m_chromPk;
            }
            set
            {
                this.m_chromPk = value;
            }
        }


    }
}
