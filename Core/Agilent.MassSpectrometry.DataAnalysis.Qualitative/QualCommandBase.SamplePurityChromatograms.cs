/*
 * Builds and processes the chromatograms used for sample-purity and overview work on one analysis.
 * TIC, UV signal, combined-DAD and total-wavelength chromatograms are read from the analysis's
 * data files; purity extractions are then added to the data hierarchy and integrated. For each
 * compound, peaks in such a chromatogram are matched to the retention time of its EIC. When
 * several compounds pick the same peak of one targeted chromatogram, only the compound whose EIC
 * peak centre lies nearest keeps it and the peak is labelled with that compound. Purity
 * percentages are stored per algorithm, and algorithm-specific notes are appended when no peak was
 * found.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Text;
    using AppLogic.Resources;
    using System.Collections.Generic;
    using Agilent.MassSpectrometry.DataAnalysis;
	using Agilent.MassSpectrometry.UI;
    using Agilent.MassSpectrometry.CommandModel;
    using Agilent.MassSpectrometry.CommandModel.Model;
    using Agilent.MassSpectrometry.BioconfirmDefinitions;
    using SequenceAndModProfileSelection;
    using Agilent.MassSpectrometry.CombinedIdentificationPlusDefinitions;
	using Agilent.MassSpectrometry.UI.Qualitative;
	using Agilent.MassSpectrometry.UI.Qualitative.Definitions;
	using Agilent.MassSpectrometry.UI.Graphs;
	using Agilent.MassSpectrometry.UI.Qualitative.Graphs;
	using Agilent.MassSpectrometry.UI.Qualitative.DetailedView;
	using Agilent.MassSpectrometry.CombinedIdentificationPlus;
    using Agilent.MassSpectrometry.UI.Enzyme;
	using Agilent.MassSpectrometry.UI.Qualitative.CIMService;
    using System.Windows.Forms;
    using Agilent.MassSpectrometry.MSTools.Controls;
    using Agilent.MassSpectrometry.Analytics.QualDataAnalysisMethod; 
    using Agilent.MassSpectrometry.CombinedIdentificationPlusUI;
    using Agilent.MassSpectrometry.PeptideServer;
	using Agilent.MassSpectrometry.FindCompounds;
	using QualComponentsWrapper;
    using Agilent.MassSpectrometry.Deconvolute;
    using POServer;


	public abstract partial class QualCommandBase
	{
        /// <summary>
        /// Writes purityPct into the one property of cpdPurityRes that matches algo. A null result
        /// object is a no-op, and any algorithm value not listed below leaves the result unchanged.
        /// </summary>
        private void SetPurityResult(SamplePurityAlgorithms algo, IPurityAlgoResults cpdPurityRes, double purityPct)
        {
            if (cpdPurityRes == null)
            {
                return;
            }

            switch (algo)
            {
                case SamplePurityAlgorithms.adc:
                    cpdPurityRes.ADC = purityPct;
                    break;
                case SamplePurityAlgorithms.twc:
                    cpdPurityRes.TWC = purityPct;
                    break;
                case SamplePurityAlgorithms.tic:
                    cpdPurityRes.TIC = purityPct;
                    break;
                case SamplePurityAlgorithms.eictic:
                    cpdPurityRes.EICTIC = purityPct;
                    break;
                case SamplePurityAlgorithms.uva:
                    cpdPurityRes.UVA = purityPct;
                    break;
                case SamplePurityAlgorithms.uvb:
                    cpdPurityRes.UVB = purityPct;
                    break;
                case SamplePurityAlgorithms.uvc:
                    cpdPurityRes.UVC = purityPct;
                    break;
            }
        }

		/// <summary>
		/// Returns the positions in pklist of every peak whose centre lies within
		/// rtWindowInCurrentUnits plus RTWindowDelta of eicRT. Example: if the two add up to 0.12,
		/// then for eicRT 5.0 a peak at 5.12 is kept and one at 5.13 is not. Entries that are not
		/// IChromPeak are skipped, but the returned values are still positions in the full list, so
		/// they can index pklist directly. The array is empty when nothing matches.
		/// </summary>
		public int[] FindPkInChrom(IChromPeakList pklist, double eicRT, double rtWindowInCurrentUnits)
		{
			List<int> pkIdxList = new List<int>();
			for (int pkIdx = 0; pkIdx < pklist.Count; pkIdx++)
			{
				IChromPeak pk = pklist[pkIdx] as IChromPeak;
				if (pk != null)
				{
                    // The bound is inclusive, so a peak exactly at the edge of the widened window
                    // counts.
                    if (Math.Abs(pk.CenterX - eicRT) <= rtWindowInCurrentUnits + RTWindowDelta)
					{
						pkIdxList.Add(pkIdx);
					}
				}
			}
			return pkIdxList.ToArray();
		}

        /// <summary>
        /// Relabels an extracted chromatogram as a TIC. ExtractTIC requests an EIC over the full
        /// mass range, so the result carries an eic description until it is changed here. The clone
        /// must be an IMSChromDescription, or the next line fails on null.
        /// </summary>
        private void UpdateHistory(IFXData fxData)
        {
            IMSChromDescription msChromDesc = fxData.Description.Clone() as IMSChromDescription;
            msChromDesc.ChromType = ChromType.tic;
            FXDataBase.UpdateFxDataDescription(fxData, msChromDesc, "UpdateDescription", "FxData", "1.0.0.0", "Agilent Technologies, Inc.");
        }

		/// <summary>
		/// Chooses how to extract by chromType. For signal, the purity algorithm decides further:
		/// uva, uvb and uvc read the UV trace named signalName, adc reads the combined DAD trace,
		/// and any other algorithm leaves chrom null. Any type other than tic, signal or twc
		/// throws. A non-empty result is added under the view-determined parent, integrated within
		/// the progressStart to progressEnd span and flagged with a find-compound result. It is
		/// then appended to the caller's dataItemChroms.
		/// </summary>
		private IChromatogram ExtractAndIntegrateChrom(Analysis analysis, IonPolarity polarity, ChromType chromType, string signalName, SamplePurityAlgorithms purityAlgo, ref List<DataItem> dataItemChroms, int progressStart, int progressEnd, ActionItemCollection actions)
		{
			IChromatogram chrom = null;
			switch (chromType)
			{
				case ChromType.tic:
					chrom = ExtractTIC(analysis, chromType, polarity);
					break;
				case ChromType.signal:
					if (purityAlgo == SamplePurityAlgorithms.uva
                        || purityAlgo == SamplePurityAlgorithms.uvb
                        || purityAlgo == SamplePurityAlgorithms.uvc)                    
                    {
                        chrom = ExtractUVChrom(analysis, chromType, signalName);                        
					}
					else if (purityAlgo == SamplePurityAlgorithms.adc)
					{
                        chrom = ExtractADCChrom(analysis);
					}
					break;
				case ChromType.twc:
                    chrom = ExtractTWC(analysis);
					break;
				default:
					StringBuilder errorMsg = new StringBuilder();
					errorMsg.AppendFormat("The chromatogram type {0} is not expected", chromType.ToString());
					throw new NotImplementedException(errorMsg.ToString());
			}

			// Null and empty chromatograms are still returned, but they are never added,
			// integrated or appended. The caller can therefore tell "no data" apart from "nothing
			// extracted".
			if (chrom != null && chrom.Count != 0)
			{
				DataItem dataItemChrom = AddChromatogram(chrom, ViewBase.ViewDeterminedParentId, analysis.DataSourceID, ItemGroup.Unknown, true, actions);

				// The chromatogram is added first because integration and the find-compound flag
				// act on the returned DataItem, not on chrom itself.
				IntegrateChromatogram(dataItemChrom, null, actions, null, progressStart, progressEnd, false);
				dataItemChrom.SetFindCompoundResult(true, actions);

				dataItemChroms.Add(dataItemChrom);
			}

			return chrom;
		}

        /// <summary>
        /// Builds the list of extraction parameter sets for the overview chromatograms. The primary
        /// type from the options comes first, then each requested "also" type, and a type equal to
        /// the primary is skipped so it never appears twice. Example: primary bpc with
        /// AlsoExtractTIC and AlsoExtractBPC set gives [bpc, tic]. TWC and signal entries are added
        /// only when the data holds them, so the array can be empty. The result is null when either
        /// argument is null.
        /// </summary>
        protected IPSetExtractChrom[] SetupOverviewChromatogramsList(Analysis analysis, IPSetMassListOptions psetMassListOptions)
        {
            if (analysis == null || psetMassListOptions == null)
            {
                return null;
            }

            List<IPSetExtractChrom> chromPSetList = new List<IPSetExtractChrom>();

            ChromType chromType = psetMassListOptions.ChromatogramType;

            switch (chromType)
            {
                case ChromType.tic:
                    chromPSetList.Add(AppBusinessManager.MakeTicPSet());
                    break;
                case ChromType.bpc:
                    chromPSetList.Add(AppBusinessManager.MakeBpcPSet(psetMassListOptions.BpcMzRanges));
                    break;
                case ChromType.twc:
                    AddPSetForTWC(analysis, chromPSetList);
                    break;
                case ChromType.signal:
                    AddPSetForSignal(analysis, chromPSetList, psetMassListOptions);
                    break;
                default:
                    throw new ArgumentException("Unexpected ChromType: " + chromType.ToString());
            }

            // Each extra check compares against the primary type only, which is what prevents a
            // duplicate of the primary entry.
            if (psetMassListOptions.AlsoExtractTIC && chromType != ChromType.tic)
            {
                chromPSetList.Add(AppBusinessManager.MakeTicPSet());
            }

            if (psetMassListOptions.AlsoExtractBPC && chromType != ChromType.bpc)
            {
                chromPSetList.Add(AppBusinessManager.MakeBpcPSet(psetMassListOptions.BpcMzRanges));
            }

            if (psetMassListOptions.AlsoExtractTWC && chromType != ChromType.twc)
            {
                AddPSetForTWC(analysis, chromPSetList);
            }

            if (psetMassListOptions.AlsoExtractSignal && chromType != ChromType.signal)
            {
                AddPSetForSignal(analysis, chromPSetList, psetMassListOptions);
            }

            return chromPSetList.ToArray();
        }

        /// <summary>
        /// Adds a TWC parameter set only when the analysis has UV spectral data. Otherwise it
        /// queues a user message naming the chromatogram type and the analysis, and the list is
        /// left as it was.
        /// </summary>
        protected void AddPSetForTWC(Analysis analysis, List<IPSetExtractChrom> chromPSetList)
        {
            bool hasTWC = HasTWC(analysis);
            if (hasTWC)
            {
                chromPSetList.Add(AppBusinessManager.MakeTwcPSet());
            }
            else
            {
                GeneratedActions.AddUserMessage(new QualUserMessage(QualMessage.No_0_chromextracted_for_analysis_1,
                                                                    ChromType.twc.ToString(), analysis.Name));
            }
        }

        /// <summary>
        /// The presence check uses SignalDeviceType with signal "A". The parameter set itself takes
        /// its device name, ordinal and type from the options, not the device name found by the
        /// check. Without the signal, a user message naming the device type and analysis is queued
        /// instead.
        /// </summary>
        protected void AddPSetForSignal(Analysis analysis, List<IPSetExtractChrom> chromPSetList, IPSetMassListOptions psetMassListOptions)
        {
            string devName = string.Empty;
            if (HasUVSignal(analysis, psetMassListOptions.SignalDeviceType, out devName))
            {
                chromPSetList.Add(AppBusinessManager.MakeSignalPSet(psetMassListOptions.SignalDeviceName,
                                                                    psetMassListOptions.SignalOrdinalNumber,
                                                                    psetMassListOptions.SignalDeviceType));

            }
            else
            {
                GeneratedActions.AddUserMessage(new QualUserMessage(QualMessage.No_0_chromextracted_for_analysis_1,
                                                                    psetMassListOptions.SignalDeviceType.ToString() + " " + ChromType.signal.ToString(), analysis.Name));
            }
        }

        /// <summary>
        /// Returns null when HasTWC is false. Otherwise it extracts a twc chromatogram from the
        /// device named "DAD" with no signal name. Its ordinal is empty, so
        /// CreatePSetExtractChromNonMS uses 1.
        /// </summary>
        protected IChromatogram ExtractTWC(Analysis analysis)
        {
            bool hasTWC = HasTWC(analysis);
            if (hasTWC)
            {
                return ExtractNonMSChromFromGivenDevice(ChromType.twc, string.Empty, "DAD", string.Empty, analysis.DataBusinessManager);
            }

            return null;
        }

        /// <summary>
        /// True only when the file information reports UV spectral data. A null analysis, business
        /// manager or file information gives false rather than an exception.
        /// </summary>
        protected bool HasTWC(Analysis analysis)
        {
            if (analysis == null)
            {
                return false;
            }

            AppBusinessManager busMgr = analysis.DataBusinessManager;

            if (busMgr == null)
            {
                return false;
            }

            IBDAFileInformation fileInfo = busMgr.DataAccessObject.FileInformation;

            if (fileInfo == null)
            {
                return false;
            }

            if (fileInfo.IsUVSpectralDataPresent())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests only for signal "A" on devType. devName is set to empty first and is then filled
        /// through the ref argument of IsUVSignalPresent. Only the analysis is null-checked here,
        /// so the business manager, its data access object and the file information must exist.
        /// </summary>
        protected bool HasUVSignal(Analysis analysis, DeviceType devType, out string devName)
        {
            devName = string.Empty;

            if (analysis == null)
            {
                return false;
            }

            AppBusinessManager busMgr = analysis.DataBusinessManager;

            IBDAFileInformation fileInfo = busMgr.DataAccessObject.FileInformation;

            if (fileInfo.IsUVSignalPresent(devType, "A", ref devName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the combined DAD chromatogram device with signal "A". The device name found by the
        /// presence check is passed on to the extraction. The result is null when that signal is
        /// absent.
        /// </summary>
        private IChromatogram ExtractADCChrom(Analysis analysis)
        {
            string devName = string.Empty;
            if (HasUVSignal(analysis, DeviceType.DADCombinedChromatogram, out devName))
            {
                return ExtractNonMSChromFromGivenDevice(ChromType.signal, "A", devName, string.Empty, analysis.DataBusinessManager);
            }

            return null;
        }

        /// <summary>
        /// Probes DAD, DAD1, DADFLD and DAD_2 in that order, and the first device that reports
        /// signalName is used. The order therefore decides which device wins when several carry the
        /// same signal. The result is null when none do.
        /// </summary>
        private IChromatogram ExtractUVChrom(Analysis analysis, ChromType chromType, string signalName)
        {
            string devName = string.Empty;
            AppBusinessManager busMgr = analysis.DataBusinessManager;
            IBDAFileInformation fileInfo = busMgr.DataAccessObject.FileInformation;

            if (fileInfo.IsUVSignalPresent(DeviceType.DAD, signalName, ref devName))
            {
                return ExtractNonMSChromFromGivenDevice(chromType, signalName, devName, string.Empty, busMgr);
            }
            
            if (fileInfo.IsUVSignalPresent(DeviceType.DAD1, signalName, ref devName))
            {
                return ExtractNonMSChromFromGivenDevice(chromType, signalName, devName, string.Empty, busMgr);
            }
            
            if (fileInfo.IsUVSignalPresent(DeviceType.DADFLD, signalName, ref devName))
            {
                return ExtractNonMSChromFromGivenDevice(chromType, signalName, devName, string.Empty, busMgr);
            }
            
            if (fileInfo.IsUVSignalPresent(DeviceType.DAD_2, signalName, ref devName))
            {
                return ExtractNonMSChromFromGivenDevice(chromType, signalName, devName, string.Empty, busMgr);
            }

            return null;
        }

        /// <summary>
        /// Builds a non-MS parameter set and extracts it with no mass exclusion. It returns the
        /// first chromatogram, so it relies on ExtractChromatogram returning at least one element.
        /// </summary>
        protected IChromatogram ExtractNonMSChromFromGivenDevice(ChromType chromType, string signalName, string devName, string ordinalNumber, AppBusinessManager busMgr)
        {
            IPSetExtractChrom psetAdcChrom = CreatePSetExtractChromNonMS(chromType, devName, signalName, ordinalNumber, busMgr.DataAccessObject.FileInformation);

            IChromatogram[] adcChrom = busMgr.ExtractChromatogram(psetAdcChrom, null, null);

            return adcChrom[0];
        }

		private IChromatogram ExtractTIC(Analysis analysis, ChromType chromType, IonPolarity polarity)
		{
			IPSetExtractChrom psetTic = CreatePSetExtractChromForTIC(polarity);

			AppBusinessManager busMgr = analysis.DataBusinessManager;
			
            // The as-cast yields null when no exclusion-range parameter is stored, and extraction
            // then runs without exclusions.
            IPSetExcludeMass exclusionRange = m_AppManager[QualDAMethod.ParamKeyMassExclusionRange] as IPSetExcludeMass;
            IChromatogram[] tic = busMgr.ExtractChromatogram(psetTic, exclusionRange, null);

			// The extracted data is described as eic until this call relabels it as a TIC.
			this.UpdateHistory(tic[0]);

			return tic[0];
		}

		/// <summary>
		/// Builds a parameter set for the TIC: an eic over mass 0 to 30000 at MS level 1, filtered
		/// by polarity. The mass range and the range collection are both set to whole-number
		/// fixed-point display. UpdateHistory later relabels the result as a TIC.
		/// </summary>
		private IPSetExtractChrom CreatePSetExtractChromForTIC(IonPolarity polarity)
		{
			IPSetExtractChrom psetTic = new PSetExtractChrom();

			psetTic.ChromatogramType = ChromType.eic;
			psetTic.MSLevelFilter = MSLevel.MS;
			psetTic.IonPolarityFilter = polarity;

			IMinMaxRange rangeFull = new MinMaxRange(0, 30000);
			rangeFull.DataValueType = DataValueType.UserValue;
			rangeFull.DataUnit = DataUnit.Mass;
			rangeFull.PrecisionType = DisplayPrecisionType.FixedDecimalPoint;
			rangeFull.PrecisionDigits = 0;
		
			psetTic.IncludeMassRanges.Add(rangeFull);

			psetTic.IncludeMassRanges.DataUnit = DataUnit.Mass;
			psetTic.IncludeMassRanges.DataValueType = DataValueType.UserValue;
			psetTic.IncludeMassRanges.PrecisionDigits = 0;
			psetTic.IncludeMassRanges.PrecisionType = DisplayPrecisionType.FixedDecimalPoint;

			return psetTic;
		}

        /// <summary>
        /// Builds a parameter set for a device-based chromatogram. An empty ordinal means 1. Any
        /// other ordinal is parsed with Convert.ToInt32, so non-numeric text throws FormatException
        /// and a null string becomes 0.
        /// </summary>
        protected IPSetExtractChrom CreatePSetExtractChromNonMS(ChromType chromType, string devName, string signalName, string ordinalNumber, IBDAFileInformation fileInfo)
        {
            IPSetExtractChrom psetChrom = new PSetExtractChrom();

            psetChrom.FileInformation = fileInfo;

            if (ordinalNumber == string.Empty)
            {
                psetChrom.OrdinalNumber = 1;
            }
            else
            {
                psetChrom.OrdinalNumber = Convert.ToInt32(ordinalNumber);
            }

            psetChrom.DeviceName = devName;
            psetChrom.ChromatogramType = chromType;
            psetChrom.SignalName = signalName;

            return psetChrom;
        }
        				
        /// <summary>
        /// Returns the first child of diParent whose inner object is an EIC chromatogram, in the
        /// order GetChildDataItems returns them, or null if there is none. GetCpdEICDataItem runs
        /// the same search but returns the DataItem.
        /// </summary>
        protected IChromatogram GetCpdEIC(DataItem diParent)
        {
			List<DataItem> diChildren = m_DataHierarchy.GetChildDataItems(diParent.ItemID, null);

			foreach (DataItem di in diChildren)
			{
				IChromatogram chrom = di.InnerDataObject as IChromatogram;
				if (chrom != null)
				{
                    if (chrom.Description.ChromType == ChromType.eic)
					{
						return chrom;
					}
				}
			}
			return null;
        }

        /// <summary>
        /// Mirrors GetCpdEIC and returns the owning DataItem instead of the chromatogram, so both
        /// find the same child.
        /// </summary>
        protected DataItem GetCpdEICDataItem(DataItem diParent)
        {
            List<DataItem> diChildren = m_DataHierarchy.GetChildDataItems(diParent.ItemID, null);

            foreach (DataItem di in diChildren)
            {
                IChromatogram chrom = di.InnerDataObject as IChromatogram;
                if (chrom != null)
                {
                    if (chrom.Description.ChromType == ChromType.eic)
                    {
                        return di;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Queries compound items whose data source is this analysis. Both conditions are added to
        /// one query, and matches must satisfy both.
        /// </summary>
        protected DataItem[] QueryAnalysisCompounds(Analysis analysis)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysis.DataSourceID);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Compound);

            DataItem[] di = m_AppManager.DataHeirarchy.QueryForDataItems(queryBuilder);
            return di;
        }

        /// <summary>
        /// Static so it can run with any AppManager. It gathers highlighted compounds from every
        /// data source, not from one analysis.
        /// </summary>
        protected static DataItem[] QueryHighlightedCompounds(AppManager appManager)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.Highlighted, CompareOptions.Equal, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Compound);

            DataItem[] di = appManager.DataHeirarchy.QueryForDataItems(queryBuilder);
            return di;
        }

        /// <summary>
        /// Same query as the Analysis overload, keyed directly by the data source id.
        /// </summary>
        private DataItem[] QueryAnalysisCompounds(int dataSourceID)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, dataSourceID);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Compound);
            DataItem[] di = m_AppManager.DataHeirarchy.QueryForDataItems(queryBuilder);
            return di;
        }

        /// <summary>
        /// Groups the results by their targeted chromatogram, comparing references, and resolves
        /// peak conflicts separately within each chromatogram's own peak list. Results whose
        /// chromatogram is not in targtedChromList are not touched.
        /// </summary>
        private void DetermineFinalTargetedPkWithMultipleTargetedChrom(List<IPurityAlgoResults> purityResList, List<IChromatogram> targtedChromList)
        {
            foreach (IChromatogram chrom in targtedChromList)
            {
                List<IPurityAlgoResults> purityList = new List<IPurityAlgoResults>();
                for (int i = 0; i < purityResList.Count; i++)
                {
                    if (purityResList[i].TargetdChrom == chrom)
                    {
                        purityList.Add(purityResList[i]);
                    }
                }

                IChromPeakList pklist = chrom.PeakList as IChromPeakList;
                DetermineFinalTargetedPk(purityList, pklist);

            }

        }

        /// <summary>
        /// Appends the no-peak text for algo to PurityComments. Both branches append the same text
        /// with no separator, so existing comments are simply extended. eictic and any other
        /// unlisted value add nothing.
        /// </summary>
        private void LogNoPeakOnChrom(SamplePurityAlgorithms algo, IPurityAlgoResults cpdPurityRes)
        {
            StringBuilder builder = new StringBuilder();

            switch (algo)
            {
                case SamplePurityAlgorithms.adc:
                    {
                        if (cpdPurityRes.PurityComments != string.Empty)
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.ADCHasNoPeak;

                        }
                        else
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.ADCHasNoPeak;
                        }
                        break;
                    }
                case SamplePurityAlgorithms.twc:
                    {
                        if (cpdPurityRes.PurityComments != string.Empty)
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.TWCHasNoPeak;

                        }
                        else
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.TWCHasNoPeak;
                        }
                        break;
                    }
                case SamplePurityAlgorithms.tic:
                    {
                        if (cpdPurityRes.PurityComments != string.Empty)
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.TICHasNoPeak;

                        }
                        else
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.TICHasNoPeak;
                        }
                        break;
                    }
                case SamplePurityAlgorithms.uva:
                    {
                        if (cpdPurityRes.PurityComments != string.Empty)
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.UVAHasNoPeak;

                        }
                        else
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.UVAHasNoPeak;
                        }
                        break;
                    }
                case SamplePurityAlgorithms.uvb:
                    {
                        if (cpdPurityRes.PurityComments != string.Empty)
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.UVBHasNoPeak;

                        }
                        else
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.UVBHasNoPeak;
                        }
                        break;
                    }
                case SamplePurityAlgorithms.uvc:
                    {
                        if (cpdPurityRes.PurityComments != string.Empty)
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.UVCHasNoPeak;

                        }
                        else
                        {
                            cpdPurityRes.PurityComments += CommandDescriptions.UVCHasNoPeak;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Makes sure each peak is assigned to at most one compound. For every unresolved result,
        /// the peak at its ClosestPkIndex is compared with the EIC peak centre of each later result
        /// that points at the same peak. The running nearest one is kept, and each loser gets
        /// FinalChosenPkIndex -1. Ties go to the earlier result because the test is &lt;=. Example:
        /// peak centre 5.00 with A at 5.03, B at 5.01 and C at 5.01. A loses to B, C ties with B
        /// and loses, so B gets the peak and its compound name. ClosestPkIndex must be a valid
        /// index into pklist.
        /// </summary>
        private void DetermineFinalTargetedPk(List<IPurityAlgoResults> purityAlgoResList, IChromPeakList pklist)
        {
            int j = -1;
            double delPk1 = 0.0;
            double delPk2 = 0.0;

            for (int i = 0; i < purityAlgoResList.Count; i++)
            {

                // Results already resolved as winners or losers are skipped as starting points, so
                // each peak is normally settled once.
                if (!purityAlgoResList[i].HasValueForFinalIndex)
                {                  
                    IChromPeak pk = pklist[purityAlgoResList[i].ClosestPkIndex] as IChromPeak;

                    delPk1 = Math.Abs(pk.CenterX - purityAlgoResList[i].EICChromPk.CenterX);
                    j = i;
                    for (int x = i + 1; x < purityAlgoResList.Count; x++)
                    {
                        if (purityAlgoResList[i].ClosestPkIndex == purityAlgoResList[x].ClosestPkIndex)
                        {
                            delPk2 = Math.Abs(pk.CenterX - purityAlgoResList[x].EICChromPk.CenterX);
                            if (delPk1 <= delPk2)
                            {
                                purityAlgoResList[x].FinalChosenPkIndex = -1;
                                purityAlgoResList[x].HasValueForFinalIndex = true;
                            }
                            else if (delPk1 > delPk2)
                            {
                                purityAlgoResList[i].FinalChosenPkIndex = -1;
                                purityAlgoResList[i].HasValueForFinalIndex = true;
                                delPk1 = delPk2;                               
                                j = x;
                            }
                        }
                    }
                    // j is the winner after all comparisons. It gets the real peak index, and the
                    // peak is labelled with its compound label and number.
                    purityAlgoResList[j].FinalChosenPkIndex = purityAlgoResList[j].ClosestPkIndex;
                    purityAlgoResList[j].HasValueForFinalIndex = true;

                    pk.CompoundName = purityAlgoResList[j].Compound.Label;
                    pk.CompoundNumber = purityAlgoResList[j].Compound.CompoundNumber;
                }
            }
        }

        /// <summary>
        /// Among the candidate indices, returns the one whose peak centre is nearest eicRT.
        /// Example: for eicRT 5.0 with candidates at 4.8 and 5.05, the second wins with a distance
        /// of 0.05. The test is strict, so the first of equal distances is kept. The result is -1
        /// for an empty array or when no candidate is an IChromPeak.
        /// </summary>
        public int FindTheClosestPk(int[] selectedPkIndex, IChromPeakList pklist, double eicRT)
        {
            int closetPkIdx = -1;
            double delPk = double.MaxValue;

            foreach (int pkIdx in selectedPkIndex)
            {
                IChromPeak pk = pklist[pkIdx] as IChromPeak;
                if (pk != null)
                {
                    double d = Math.Abs(pk.CenterX - eicRT);
                    if (d < delPk)
                    {
                        delPk = d;
                        closetPkIdx = pkIdx;
                    }
                }

            }
            return closetPkIdx;
        }

        
    }
}
