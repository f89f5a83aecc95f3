/*
 * Computes sample purity values for the found compounds and writes them back into the compound
 * results. ComputeSamplePurity keeps only compounds that were really found and creates one purity
 * result per compound. It then runs each algorithm selected in the settings in a fixed order: TIC,
 * EIC/TIC, UV signals A, B and C, total wavelength, then ADC. Each step extracts or reuses a
 * chromatogram and calls CalculatePurity, which picks each compound's peak within the retention
 * time window and stores a percentage in that compound's result. The TIC chromatograms are passed
 * by reference, so the EIC/TIC step reuses the ones the TIC step extracted.
 * ProcessSamplePurityResults then lets each result fill its compound, sets status icons, stores
 * cloned compounds in the data items and highlights items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase : Agilent.MassSpectrometry.CommandModel.CommandBase, IQualCommand
    {
        /// <summary>
        /// Does nothing when purity is switched off in the settings or when no compound passes
        /// FilterOutCpdNotFound. The algoResults list built here is shared by every algorithm step,
        /// so each step adds its own value to the same per-compound result object. The chromatogram
        /// variables outlive each step, so a TIC extracted once is not extracted again.
        /// </summary>
        protected void ComputeSamplePurity(ref List<DataItem> dataItems, Analysis analysis,
            IPSetSamplePurity psetPurity, LimitProgressTracker taskProgress, ActionItemCollection actions)
        {
            if (!psetPurity.ComputeSamplePurity)
                return;

            List<IPurityAlgoResults> algoResults = new List<IPurityAlgoResults>();
            DataItem[] allDataItemFiltered = FilterOutCpdNotFound(dataItems, ref algoResults);
            if (allDataItemFiltered.Length == 0)
                return;

            int numOfSelectAlgorithms = SelectPurityAlgoCount(psetPurity);
            // Each selected algorithm gets an equal slice of the tracker's range. For example, a
            // range of 20 to 80 with three algorithms gives 20 per algorithm, and the reported
            // value then accumulates from zero as 20, 40 and 60.
            double deltaPctComplete = (taskProgress.GetEndPercentWithinLimits() - taskProgress.GetStartPercentWithinLimits()) / numOfSelectAlgorithms;
            double dOverallPctComplete = 0;
            int overallPctComplete = 0;
            double qualLimitTrackerRTWindow = psetPurity.RTWindow;
            // The settings window is converted to the chromatogram's x units because
            // CalculatePurity compares peak centers against it directly.
            double rtWindowInCurrentUnit = GetRTWindowInCurrentApplicationUnits(analysis, qualLimitTrackerRTWindow);
            // Collects the data items of the chromatograms that ExtractAndIntegrateChrom creates
            // along the way.
            List<DataItem> chromsForNewResults = new List<DataItem>();
            IChromatogram TIC_Mixed = null;
            IChromatogram TIC_POS = null;
            IChromatogram TIC_NEG = null;
            IChromatogram chrom_UVA = null;
            IChromatogram chrom_UVB = null;
            IChromatogram chrom_UVC = null;
            IChromatogram TWC = null;
            IChromatogram ADC = null;
            // The steps run in this order, and TIC comes before EIC/TIC so that the second step
            // finds the TICs already extracted and integrated.
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.ChromatographicPurityTIC) > 0)
            {
                ComputeTICPct(analysis, psetPurity, actions, ref algoResults, allDataItemFiltered,
                    rtWindowInCurrentUnit, ref chromsForNewResults, ref TIC_Mixed, ref TIC_POS, ref TIC_NEG);
                ReportProgressAfterOneAlgoDone(taskProgress, deltaPctComplete, ref dOverallPctComplete,
                    ref overallPctComplete);
            }
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.SpectralPurityEQRange) > 0)
            {
                ComputeEICTICPct(analysis, psetPurity, actions, ref algoResults, allDataItemFiltered,
                    rtWindowInCurrentUnit, ref chromsForNewResults, ref TIC_Mixed, ref TIC_POS, ref TIC_NEG);
                ReportProgressAfterOneAlgoDone(taskProgress, deltaPctComplete, ref dOverallPctComplete,
                    ref overallPctComplete);
            }
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.UVA) > 0)
            {
                ComputeUVAPct(analysis, psetPurity, actions, ref algoResults, allDataItemFiltered, rtWindowInCurrentUnit,
                    ref chromsForNewResults, ref chrom_UVA);
                ReportProgressAfterOneAlgoDone(taskProgress, deltaPctComplete, ref dOverallPctComplete,
                    ref overallPctComplete);
            }
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.UVB) > 0)
            {
                ComputeUVBPct(analysis, psetPurity, actions, ref algoResults, allDataItemFiltered,
                    rtWindowInCurrentUnit, ref chromsForNewResults, ref chrom_UVB);
                ReportProgressAfterOneAlgoDone(taskProgress, deltaPctComplete, ref dOverallPctComplete,
                    ref overallPctComplete);
            }
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.UVC) > 0)
            {
                ComputeUVCPct(analysis, psetPurity, actions, ref algoResults, allDataItemFiltered,
                    rtWindowInCurrentUnit, ref chromsForNewResults, ref chrom_UVC);
                ReportProgressAfterOneAlgoDone(taskProgress, deltaPctComplete, ref dOverallPctComplete,
                    ref overallPctComplete);
            }
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.TotalWavelengthChrom) > 0)
            {
                ComputeTWCPct(analysis, psetPurity, actions, ref algoResults, allDataItemFiltered, rtWindowInCurrentUnit,
                    ref chromsForNewResults, ref TWC);
                ReportProgressAfterOneAlgoDone(taskProgress, deltaPctComplete, ref dOverallPctComplete,
                    ref overallPctComplete);
            }
            // The ADC step only advances the running percentage. The report at the end of the
            // method sends the value.
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.ApexDifferenceCoelution) > 0)
            {
                ComputeADCPct(analysis, psetPurity, actions, ref algoResults, allDataItemFiltered,
                    rtWindowInCurrentUnit, ref chromsForNewResults, ref ADC);
                dOverallPctComplete += deltaPctComplete;
                overallPctComplete = Convert.ToInt32(dOverallPctComplete);
            }
            // Runs after every algorithm, so each result already carries the values of all
            // selected algorithms when it populates its compound.
            ProcessSamplePurityResults(allDataItemFiltered, algoResults, psetPurity, analysis, dataItems, actions);
            taskProgress.ReportProgress(ProgressStage.ProcessingMethodResults, overallPctComplete,
                new QualUserMessage(QualMessage.CalculatingSamplePurity));
        }

        /// <summary>
        /// Converts a retention time span given in minutes into the x units of the analysis's
        /// chromatograms. Minutes are returned unchanged, and seconds are multiplied by 60, so 0.5
        /// minutes becomes 30 seconds. For scans, the span is laid from the first scan's retention
        /// time, both ends are interpolated into scan units, and their difference is returned. Any
        /// other unit gives 0.
        /// </summary>
        protected double GetRTWindowInCurrentApplicationUnits(Analysis analysis, double rtInMinutes)
        {
            double deltaRTInSpecifiedUnits = 0;
            IDataAccess dataReader = analysis.DataAccess;
            IAcqMetaData acqMeta = analysis.DataAccess.AcquisitionMetaData;
            DataUnit acqXUnits = dataReader.DataUnit.ChromXValueUnitType;

            if (acqXUnits == DataUnit.Minutes)
            {
                deltaRTInSpecifiedUnits = rtInMinutes;
            }
            else if (acqXUnits == DataUnit.Seconds)
            {
                deltaRTInSpecifiedUnits = rtInMinutes * 60; // in seconds
            }
            else if (acqXUnits == DataUnit.Scans)
            {
                // The retention times of the first and last acquired scans bound the run.
                double rtMin = acqMeta.GetRT(0);
                double rtMax = acqMeta.GetRT(acqMeta.Count - 1);
                if (rtMax - rtMin < rtInMinutes)
                {
                    deltaRTInSpecifiedUnits = acqMeta.Count;
                }
                // The upper end is the run's first retention time plus the window, so the span in
                // scans is measured from the start of the run.
                rtMax = rtMin + rtInMinutes;
                IUnitsConverter dataConverter = acqMeta; //interpolate from minutes
                IUnitsConverterDelayed dataConverterDelayed = dataConverter as IUnitsConverterDelayed;
                double currentDelayTime_OrigValue = 0;
                // The converter's delay time is set to 0 for the interpolation and restored in the
                // finally block, so the shared converter keeps its setting even if interpolation
                // throws.
                if (dataConverterDelayed != null)
                {
                    currentDelayTime_OrigValue = dataConverterDelayed.CurrentDelayTime;
                    dataConverterDelayed.CurrentDelayTime = 0;
                }
                try
                {
                    rtMin = dataConverter.Interpolate(DataUnit.Minutes, acqXUnits, rtMin);
                    rtMax = dataConverter.Interpolate(DataUnit.Minutes, acqXUnits, rtMax);
                    deltaRTInSpecifiedUnits = rtMax - rtMin;
                }
                finally
                {
                    if (dataConverterDelayed != null)
                    {
                        dataConverterDelayed.CurrentDelayTime = currentDelayTime_OrigValue;
                    }
                }
            }
            return deltaRTInSpecifiedUnits;
        }

        /// <summary>
        /// Computes the UV signal B value. It clears peak indices, then extracts and integrates the
        /// wavelength chromatogram of signal B. If that chromatogram exists and has peaks, it
        /// calculates the value. Otherwise the UVB unavailable note is appended to every result's
        /// comments, after a space when comments already exist.
        /// </summary>
        private void ComputeUVBPct(Analysis analysis, IPSetSamplePurity psetPurity, ActionItemCollection actions,
            ref List<IPurityAlgoResults> algoResults, DataItem[] allCpdDataItems, double rtWindowInCurrentUnit,
            ref List<DataItem> dataItemChroms, ref IChromatogram chrom_UVB)
        {
            ClearPkIndexFromPurityResList(algoResults);
            chrom_UVB = ExtractAndIntegrateChrom(analysis, IonPolarity.NotApplicable, ChromType.WavelengthSpec, "B",
                SamplePurityAlgorithms.UVB, ref dataItemChroms, 0, 0, actions);

            // When the chromatogram has no peaks, CheckPeakListForDenominatorChrom has already
            // logged a no-peak note for each result. Such results therefore get both that note and
            // the unavailable note.
            if ((chrom_UVB != null) && (CheckPeakListForDenominatorChrom(chrom_UVB, algoResults)))
            {
                CalculatePurity(null, null, chrom_UVB, psetPurity, rtWindowInCurrentUnit, SamplePurityAlgorithms.UVB,
                    "B", ChromType.WavelengthSpec, allCpdDataItems, ref algoResults);
            }
            else
            {
                StringBuilder comments = new StringBuilder();
                comments.AppendFormat(AppLogic.Resources.CommandDescriptions.UVB_Unavailable);
                foreach (IPurityAlgoResults res in algoResults)
                {
                    // Appending rather than replacing keeps notes left by earlier algorithm steps.
                    if (res.PurityComments != string.Empty)
                        res.PurityComments = res.PurityComments + " " + comments.ToString();
                    else
                        res.PurityComments = comments.ToString();
                }
            }
        }

        /// <summary>
        /// Same as the signal B step, for UV signal C, writing the UVC value or the UVC unavailable
        /// note.
        /// </summary>
        private void ComputeUVCPct(Analysis analysis, IPSetSamplePurity psetPurity, ActionItemCollection actions,
            ref List<IPurityAlgoResults> algoResults, DataItem[] allCpdDataItems, double rtWindowInCurrentUnit,
            ref List<DataItem> dataItemChroms, ref IChromatogram chrom_UVC)
        {
            ClearPkIndexFromPurityResList(algoResults);
            chrom_UVC = ExtractAndIntegrateChrom(analysis, IonPolarity.NotApplicable, ChromType.WavelengthSpec, "C",
                SamplePurityAlgorithms.UVC, ref dataItemChroms, 0, 0, actions);

            if ((chrom_UVC != null) && (CheckPeakListForDenominatorChrom(chrom_UVC, algoResults)))
            {
                CalculatePurity(null, null, chrom_UVC, psetPurity, rtWindowInCurrentUnit, SamplePurityAlgorithms.UVC,
                    "C", ChromType.WavelengthSpec, allCpdDataItems, ref algoResults);
            }
            else
            {
                StringBuilder comments = new StringBuilder();
                comments.AppendFormat(AppLogic.Resources.CommandDescriptions.UVC_Unavailable);
                foreach (IPurityAlgoResults res in algoResults)
                {
                    if (res.PurityComments != string.Empty)
                        res.PurityComments = res.PurityComments + " " + comments.ToString();
                    else
                        res.PurityComments = comments.ToString();
                }
            }
        }

        /// <summary>
        /// Same pattern for the total wavelength UV chromatogram. It is extracted with no signal
        /// name, and either TWC values or the TWC unavailable note result.
        /// </summary>
        private void ComputeTWCPct(Analysis analysis, IPSetSamplePurity psetPurity, ActionItemCollection actions,
            ref List<IPurityAlgoResults> algoResults, DataItem[] allCpdDataItems,
            double rtWindowInCurrentUnit, ref List<DataItem> dataItemChroms, ref IChromatogram TWC)
        {
            ClearPkIndexFromPurityResList(algoResults);
            TWC = ExtractAndIntegrateChrom(analysis, IonPolarity.NotApplicable, ChromType.TotalWavelengthUVChrom,
                string.Empty, SamplePurityAlgorithms.TotalWavelengthChrom, ref dataItemChroms,
                0, 0, actions);

            if ((TWC != null) && (CheckPeakListForDenominatorChrom(TWC, algoResults)))
            {
                CalculatePurity(null, null, TWC, psetPurity, rtWindowInCurrentUnit,
                    SamplePurityAlgorithms.TotalWavelengthChrom,
                    "TWC", ChromType.TotalWavelengthUVChrom, allCpdDataItems, ref algoResults);
            }
            else
            {
                StringBuilder comments = new StringBuilder();
                comments.AppendFormat(AppLogic.Resources.CommandDescriptions.TWC_Unavailable);
                foreach (IPurityAlgoResults res in algoResults)
                {
                    if (res.PurityComments != string.Empty)
                        res.PurityComments = res.PurityComments + " " + comments.ToString();
                    else
                        res.PurityComments = comments.ToString();
                }
            }
        }

        /// <summary>
        /// Same pattern for the ADC algorithm, using a wavelength chromatogram extracted with an
        /// empty signal name. It yields ADC values or the ADC unavailable note.
        /// </summary>
        private void ComputeADCPct(Analysis analysis, IPSetSamplePurity psetPurity, ActionItemCollection actions,
            ref List<IPurityAlgoResults> algoResults, DataItem[] allCpdDataItems, double rtWindowInCurrentUnit,
            ref List<DataItem> dataItemChroms, ref IChromatogram ADC)
        {
            ClearPkIndexFromPurityResList(algoResults);
            ADC = ExtractAndIntegrateChrom(analysis, IonPolarity.NotApplicable, ChromType.WavelengthSpec,
                string.Empty, SamplePurityAlgorithms.ApexDifferenceCoelution, ref dataItemChroms,
                0, 0, actions);

            if ((ADC != null) && (CheckPeakListForDenominatorChrom(ADC, algoResults)))
            {
                CalculatePurity(null, null, ADC, psetPurity, rtWindowInCurrentUnit,
                    SamplePurityAlgorithms.ApexDifferenceCoelution,
                    "ADC", ChromType.WavelengthSpec, allCpdDataItems, ref algoResults);
            }
            else
            {
                StringBuilder comments = new StringBuilder();
                comments.AppendFormat(AppLogic.Resources.CommandDescriptions.ADC_Unavailable);
                foreach (IPurityAlgoResults res in algoResults)
                {
                    if (res.PurityComments != string.Empty)
                        res.PurityComments = res.PurityComments + " " + comments.ToString();
                    else
                        res.PurityComments = comments.ToString();
                }
            }
        }

        /// <summary>
        /// Adds one algorithm's share to the running percentage and rounds it with Convert.ToInt32,
        /// then reports it. For example, shares of 33.33 give 33 and then 67 (66.67 rounded).
        /// </summary>
        private static void ReportProgressAfterOneAlgoDone(LimitProgressTracker taskProgress, double deltaPctComplete, ref double dOverallPctComplete,
            ref int overallPctComplete)
        {
            dOverallPctComplete += deltaPctComplete;
            overallPctComplete = Convert.ToInt32(dOverallPctComplete);
            taskProgress.ReportProgress(ProgressStage.ProcessingMethodResults, overallPctComplete,
                            new QualUserMessage(QualMessage.CalculatingSamplePurity));
        }

        /// <summary>
        /// Same pattern for UV signal A, giving UVA values or the UVA unavailable note.
        /// </summary>
        private void ComputeUVAPct(Analysis analysis, IPSetSamplePurity psetPurity, ActionItemCollection actions, 
            ref List<IPurityAlgoResults> algoResults, DataItem[] allCpdDataItems, double rtWindowInCurrentUnit,
            ref List<DataItem> dataItemChroms, ref IChromatogram chrom_UVA)
        {
            ClearPkIndexFromPurityResList(algoResults);
            chrom_UVA = ExtractAndIntegrateChrom(analysis, IonPolarity.NotApplicable, ChromType.WavelengthSpec, "A", 
                SamplePurityAlgorithms.UVA, ref dataItemChroms, 0, 0, actions);

            if ((chrom_UVA != null) && (CheckPeakListForDenominatorChrom(chrom_UVA, algoResults)))
            {
                CalculatePurity(null, null,
                   chrom_UVA, psetPurity, rtWindowInCurrentUnit, SamplePurityAlgorithms.UVA, "A",
                   ChromType.WavelengthSpec, allCpdDataItems, ref algoResults);
            }
            else
            {
                StringBuilder comments = new StringBuilder();
                comments.AppendFormat(AppLogic.Resources.CommandDescriptions.UVA_Unavailable);
                foreach (IPurityAlgoResults res in algoResults)
                {
                    if (res.PurityComments != string.Empty)
                        res.PurityComments = res.PurityComments + " " + comments.ToString();
                    else
                        res.PurityComments = comments.ToString();
                }
            }
        }

        /// <summary>
        /// Computes EIC/TIC values against the mixed TIC only; the polarity TICs are fetched but
        /// not passed on. Unlike the UV steps, nothing is noted on the results when the mixed TIC
        /// is missing.
        /// </summary>
        private void ComputeEICTICPct(Analysis analysis, IPSetSamplePurity psetPurity, ActionItemCollection actions,
            ref List<IPurityAlgoResults> algoResults, DataItem[] allCpdDataItems, double rtWindowInCurrentUnit, 
            ref List<DataItem> dataItemChroms, ref IChromatogram TIC_Mixed, ref IChromatogram TIC_POS, ref IChromatogram TIC_NEG)
        {
            ClearPkIndexFromPurityResList(algoResults);

            GetTICs(analysis, actions, ref TIC_Mixed, ref TIC_POS, ref TIC_NEG, ref dataItemChroms);
            if ((TIC_Mixed != null) && (CheckPeakListForDenominatorChrom(TIC_Mixed, algoResults)))
            {
                CalculatePurity(null, null, TIC_Mixed, psetPurity, rtWindowInCurrentUnit,
                SamplePurityAlgorithms.SpectralPurityEQRange, string.Empty, ChromType.MZChrom_MassSpec,
                allCpdDataItems, ref algoResults);
            }
        }

        /// <summary>
        /// Does not clear peak indices itself; CalculatePurity resets them for each result anyway.
        /// Both polarity TICs are passed so that positive and negative compounds can be measured on
        /// the TIC of their own polarity.
        /// </summary>
        private void ComputeTICPct(Analysis analysis, IPSetSamplePurity psetPurity, ActionItemCollection actions,
            ref List<IPurityAlgoResults> algoResults, DataItem[] allCpdDataItems, double rtWindowInCurrentUnit, 
            ref List<DataItem> dataItemChroms, ref IChromatogram TIC_Mixed, ref IChromatogram TIC_POS, ref IChromatogram TIC_NEG)
        {
            GetTICs(analysis, actions, ref TIC_Mixed, ref TIC_POS, ref TIC_NEG, ref dataItemChroms);

            if ((TIC_Mixed != null) && (CheckPeakListForDenominatorChrom(TIC_Mixed, algoResults)))
            {
                CalculatePurity(TIC_NEG, TIC_POS, TIC_Mixed, psetPurity, rtWindowInCurrentUnit,
                SamplePurityAlgorithms.ChromatographicPurityTIC, null, ChromType.TotalIonChrom,
                allCpdDataItems, ref algoResults);
            }
        }

        /// <summary>
        /// Counts the selected algorithm flags, at most seven. ComputeSamplePurity divides its
        /// progress range by this count.
        /// </summary>
        private int SelectPurityAlgoCount(IPSetSamplePurity psetPurity)
        {
            int numOfSelectAlgorithms = 0;
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.ChromatographicPurityTIC) > 0)
                numOfSelectAlgorithms++;
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.SpectralPurityEQRange) > 0)
                numOfSelectAlgorithms++;
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.ApexDifferenceCoelution) > 0)
                numOfSelectAlgorithms++;
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.UVA) > 0)
                numOfSelectAlgorithms++;
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.UVB) > 0)
                numOfSelectAlgorithms++;
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.UVC) > 0)
                numOfSelectAlgorithms++;
            if ((psetPurity.AlgorithmToUse & SamplePurityAlgorithms.TotalWavelengthChrom) > 0)
                numOfSelectAlgorithms++;
            return numOfSelectAlgorithms;
        }

        /// <summary>
        /// Returns false only when the chromatogram exists, has no peaks, and there is at least one
        /// result, because the flag is cleared inside the loop. A null chromatogram returns true,
        /// so callers test for null separately. The no-peak note is logged under the TIC algorithm,
        /// whichever chromatogram is checked.
        /// </summary>
        private bool CheckPeakListForDenominatorChrom(IChromatogram chrom, List<IPurityAlgoResults> algoResults)
        {
            bool isChromHasPeakList = true;
            if (chrom != null)
            {
                if ((chrom.PeakList == null) || (chrom.PeakList.Count == 0))
                {
                    for (int iRes = 0; iRes < algoResults.Count; iRes++)
                    {
                        LogNoPeakOnChrom(SamplePurityAlgorithms.ChromatographicPurityTIC, algoResults[iRes]);
                        isChromHasPeakList = false;
                    }
                }
            }
            return isChromHasPeakList;
        }

        /// <summary>
        /// Logs the same no-peak note as CheckPeakListForDenominatorChrom without returning
        /// anything. It reads PeakList directly, so the chromatogram must not be null.
        /// </summary>
        private void SetCommentNoPeakListForChromatogram(List<IPurityAlgoResults> algoResults, IChromatogram TIC_Mixed)
        {
            if ((TIC_Mixed.PeakList == null) || (TIC_Mixed.PeakList.Count == 0))
            {
                for (int iRes = 0; iRes < algoResults.Count; iRes++)
                {
                    LogNoPeakOnChrom(SamplePurityAlgorithms.ChromatographicPurityTIC, algoResults[iRes]);
                }
            }
        }        

        /// <summary>
        /// Sets both indices to -1, meaning no peak chosen, and marks the final index as having no
        /// value.
        /// </summary>
        private static void ClearPkIndexFromPurityResList(List<IPurityAlgoResults> algoResults)
        {
            foreach (IPurityAlgoResults res in algoResults)
            {
                res.FinalChosenPkIndex = -1;
                res.ClosestPkIndex = -1;
                res.HasValueForFinalIndex = false;
            }
            return;
        }

        /// <summary>
        /// For each compound data item, every result holding the same compound object populates the
        /// compound from the settings. The icon is then set from the purity verdict (good, caution,
        /// error, otherwise normal). The compound gets the primary base label and is stored back as
        /// a clone. Afterwards items are highlighted according to the Find Compounds parameter
        /// sets.
        /// </summary>
        private void ProcessSamplePurityResults(DataItem[] diCompounds, List<IPurityAlgoResults> algoResults, IPSetSamplePurity psetSamplePurity,
            Analysis analysis, List<DataItem> allDataItems, ActionItemCollection actions)
        {
            string primaryBase = CreatePrimaryBase(psetSamplePurity);
            for (int iNB = 0; iNB < diCompounds.Length; iNB++)
            {
                ICompound baseCompound = diCompounds[iNB].DataObj as ICompound;
                if (baseCompound != null)
                {
                    foreach (IPurityAlgoResults res in algoResults)
                    {
                        if (res.Compound == baseCompound)
                        {
                            // Must come before the verdict is read, since the verdict mapped to
                            // the icon is the one PopulateCompound leaves on the compound.
                            res.PopulateCompound(psetSamplePurity);
                            if (res.Compound.PurityResult == SamplePurityResult.Good)
                                diCompounds[iNB].DisplayPreferences.IconStatus = IconStatus.Good;
                            else if (res.Compound.PurityResult == SamplePurityResult.Check)
                                diCompounds[iNB].DisplayPreferences.IconStatus = IconStatus.Caution;
                            else if (res.Compound.PurityResult == SamplePurityResult.Bad)
                                diCompounds[iNB].DisplayPreferences.IconStatus = IconStatus.Error;
                            else
                                diCompounds[iNB].DisplayPreferences.IconStatus = IconStatus.Normal;
                            res.Compound.PrimaryBase = primaryBase;
                            // The clone is taken after the purity fields and primary base are set,
                            // so the copy stored in the data item carries them.
                            ICompound ret = res.Compound.Clone();
                            diCompounds[iNB].SetDataObj(ret, actions);
                        }
                    }
                }
            }
            // When ReturnAllCpds is false, highlighting covers only the filtered compounds;
            // otherwise it covers all data items passed in. Indexing element 0 relies on non-empty
            // lists. ComputeSamplePurity returns before this when no compound passes the filter,
            // and allDataItems is the list the filtered items came from.
            IPSetResultsOption pSetOption = m_AppManager[QualDAMethod.ParamKeyFindCompoundsOptions] as IPSetResultsOption;
            IPSetFindCpdsFormula pSetForm = m_AppManager[QualDAMethod.ParamKeyFindCompoundsFormula] as IPSetFindCpdsFormula;
            if (pSetForm.ReturnAllCpds == false)
            {
                if (pSetOption.HighlightAll == false)
                {
                    diCompounds[0].SetHighlighted(true, actions);
                    HighLightSubTree(diCompounds[0], actions);
                }
                else
                {
                    foreach (DataItem di in diCompounds)
                    {
                        di.SetHighlighted(true, actions);
                        HighLightSubTree(di, actions);
                    }
                }
            }
            else // ReturnAllResults
            {
                if (pSetOption.HighlightAll == false)
                {
                    allDataItems[0].SetHighlighted(true, actions);
                    HighLightSubTree(allDataItems[0], actions);
                }
                else
                {
                    foreach (DataItem di in allDataItems)
                    {
                        di.SetHighlighted(true, actions);
                        HighLightSubTree(di, actions);
                    }
                }
            }
        }

        /// <summary>
        /// Highlights every item in the subtree that the data hierarchy returns for the item's ID.
        /// </summary>
        private void HighLightSubTree(DataItem diCompound, ActionItemCollection actions)
        {
            List<DataItem> collapsedTree = m_DataHierarchy.GetSubtreeDataItems(diCompound.ItemID, null);
            foreach (DataItem child in collapsedTree)
            {
                child.SetHighlighted(true, actions);
            }
        }

        /// <summary>
        /// Builds the label for how the algorithm results are combined. The first setting that is
        /// true wins, in this order: single algorithm (the qualification algorithm's enum label),
        /// Min, Max, Avg. If none is set, the label is an empty string.
        /// </summary>
        private string CreatePrimaryBase(IPSetSamplePurity psetSamplePurity)
        {
            StringBuilder pbBuilder = new StringBuilder();
            if (psetSamplePurity.UseSingleAlgorithm == true)
            {
                string valString = BaseUtilities.GetEnumString(psetSamplePurity.AlgorithmForQualification, DataValueType.Configuration,
                    StringType.Label, StringCasing.FirstUpperCase, true);
                pbBuilder.Append(valString);
            }
            else if (psetSamplePurity.UseMinResults == true)
            {
                pbBuilder.Append("Min");
            }
            else if (psetSamplePurity.UseLargestResult == true)
            {
                pbBuilder.Append("Max");
            }
            else if (psetSamplePurity.UseAvgResults == true)
            {
                pbBuilder.Append("Avg");
            }
            return pbBuilder.ToString();
        }

        /// <summary>
        /// Extracts each TIC only while its variable is still null, so a second call, from the
        /// EIC/TIC step, adds nothing. The mixed TIC is always requested. A mixed-polarity file
        /// also gets separate positive and negative TICs. For a single-polarity file, the mixed TIC
        /// serves as the TIC of that polarity and the other TIC stays null.
        /// </summary>
        private void GetTICs(Analysis analysis, ActionItemCollection actions, ref IChromatogram TIC_Mixed,
            ref IChromatogram TIC_POS, ref IChromatogram TIC_NEG, ref List<DataItem> dataItemChroms)
        {
            if (TIC_Mixed == null)
                TIC_Mixed = ExtractAndIntegrateChrom(analysis, IonPolarity.Mixed, ChromType.TotalIonChrom,
                string.Empty, SamplePurityAlgorithms.ChromatographicPurityTIC, ref dataItemChroms, 0, 0, actions);

            AppBusinessManager dataBusinessManager = analysis.DataBusinessManager;
            IBDAFileInformation bdaFileInfo = dataBusinessManager.DataAccessObject.FileInformation;
            IonPolarity analysisPolarity = bdaFileInfo.MSScanFileInformation.IonPolarity;

            if (analysisPolarity == IonPolarity.Mixed)
            {
                if (TIC_POS == null)
                    TIC_POS = ExtractAndIntegrateChrom(analysis, IonPolarity.Positive, ChromType.TotalIonChrom,
                        string.Empty, SamplePurityAlgorithms.ChromatographicPurityTIC, ref dataItemChroms, 0, 0, actions);
                if (TIC_NEG == null)
                    TIC_NEG = ExtractAndIntegrateChrom(analysis, IonPolarity.Negative, ChromType.TotalIonChrom,
                        string.Empty, SamplePurityAlgorithms.ChromatographicPurityTIC, ref dataItemChroms, 0, 0, actions);
            }
            else if (analysisPolarity == IonPolarity.Positive)
            {
                if (TIC_POS == null)
                    TIC_POS = TIC_Mixed;
            }
            else if (analysisPolarity == IonPolarity.Negative)
            {
                if (TIC_NEG == null)
                    TIC_NEG = TIC_Mixed;
            }
        }

        /// <summary>
        /// Keeps the items whose compound has a name not wrapped in angle brackets, or, lacking a
        /// name, has a compound mass and at least one ion. For example, a compound named
        /// "&lt;x&gt;" is dropped. One new purity result per kept item is appended to algoResults,
        /// in the same order as the returned array.
        /// </summary>
        protected DataItem[] FilterOutCpdNotFound(List<DataItem> dataItems, ref List<IPurityAlgoResults> algoResults)
        {
            List<DataItem> lstNBItems = new List<DataItem>();
            foreach (DataItem di in dataItems)
            {
                ICompound ic = di.InnerDataObject as ICompound;
                bool isDataOK = true;
                IResultAttributes resAttr = ic;
                // The name test comes first, so a compound with a bracketed name is dropped even
                // if it has a mass and ions.
                if (resAttr.HasValue(ResultAttribute.Name))
                {
                    string cpdName = ic.CompoundName;
                    if (cpdName.StartsWith("<") && cpdName.EndsWith(">"))
                        isDataOK = false;
                }
                else if (resAttr.HasValue(ResultAttribute.CompoundMass) && ic.IonCount > 0)
                {
                }
                else
                {
                    // A compound with neither a name nor a mass with ions is dropped.
                    isDataOK = false;
                }

                if (isDataOK)
                {
                    lstNBItems.Add(di);
                }
            }
            // Results are created only after filtering, so algoResults holds exactly one entry per
            // returned item.
            foreach (DataItem di in lstNBItems)
            {
                ICompound ic = di.InnerDataObject as ICompound;
                IPurityAlgoResults res = new PurityAlgoResults(ic);
                res.Compound = ic;
                algoResults.Add(res);
            }

            DataItem[] diCompounds = lstNBItems.ToArray();
            return diCompounds;
        }

        /// <summary>
        /// One sample purity algorithm for every compound: the compound's peak on the trace
        /// (the peak nearest the apex of the compound's EIC, or its retention time when it has no
        /// EIC, within the retention time window) and its share of the trace.
        /// </summary>
        /// <remarks>
        /// For the TIC, UV, TWC and ADC algorithms the share is the peak's area (or height, when the
        /// settings say peak heights) over the sum of all the trace's peaks, in percent; for the
        /// TIC of a mixed-polarity file the trace of the compound's polarity is used when there is
        /// one. For the EIC/TIC algorithm it is the area (height) of the compound's EIC peak over
        /// that of its TIC peak, in percent (at most 100). When two compounds find the same peak,
        /// the one whose EIC apex is nearer keeps it (DetermineFinalTargetedPk); a compound
        /// without a peak gets the trace's no-peak note.
        /// </remarks>
        /// <param name="negTIC">Negative-polarity TIC, or null.</param>
        /// <param name="posTIC">Positive-polarity TIC, or null.</param>
        /// <param name="chrom">The trace of the algorithm (the mixed TIC for the TIC algorithms).</param>
        /// <param name="psetPurity">The sample purity settings.</param>
        /// <param name="rtWindow">The retention time window, in the trace's units.</param>
        /// <param name="algorithm">The algorithm whose value is computed.</param>
        /// <param name="signalName">The UV signal (A, B, C) or trace name; not used in the calculation.</param>
        /// <param name="chromType">The kind of trace; not used in the calculation.</param>
        /// <param name="allCpdDataItems">The compounds' data items (for their EICs).</param>
        /// <param name="algoResults">One result per compound; the algorithm's value is set in each.</param>
        protected void CalculatePurity(IChromatogram negTIC, IChromatogram posTIC, IChromatogram chrom,
            IPSetSamplePurity psetPurity, double rtWindow, SamplePurityAlgorithms algorithm, string signalName,
            ChromType chromType, DataItem[] allCpdDataItems, ref List<IPurityAlgoResults> algoResults)
        {
            // With no trace or no results, nothing changes and results keep the values set by
            // earlier algorithms.
            if (chrom == null || algoResults == null || algoResults.Count == 0)
            {
                return;
            }
            // Settings that are null mean peak areas are used.
            bool useArea = psetPurity == null || psetPurity.UsePeakArea;
            bool ticAlgorithm = algorithm == SamplePurityAlgorithms.ChromatographicPurityTIC;
            bool eicTicAlgorithm = algorithm == SamplePurityAlgorithms.SpectralPurityEQRange;

            List<IPurityAlgoResults> placed = new List<IPurityAlgoResults>();
            List<IChromatogram> targets = new List<IChromatogram>();
            foreach (IPurityAlgoResults res in algoResults)
            {
                // Indices refer to this trace's peak list, so those left from the previous
                // algorithm's trace are reset first.
                res.FinalChosenPkIndex = -1;
                res.ClosestPkIndex = -1;
                res.HasValueForFinalIndex = false;

                // The EIC and its largest peak are cached on the result, so later algorithms in
                // the same run reuse them instead of fetching them again.
                DataItem cpdItem = FindCompoundItem(allCpdDataItems, res.Compound);
                IChromatogram eic = res.CompoundEIC;
                if (eic == null && cpdItem != null)
                {
                    eic = GetCpdEIC(cpdItem);
                    res.CompoundEIC = eic;
                }
                if (res.EICChromPk == null && eic != null)
                {
                    // The EIC's reference peak is its tallest one.
                    res.EICChromPk = LargestPeak(eic.PeakList as IChromPeakList);
                }
                // The reference position is the apex of the EIC peak, or the compound's retention
                // time when there is none. It is compared with peak centers in the trace's units.
                double apex = res.EICChromPk != null ? res.EICChromPk.CenterX : res.Compound.RetentionTime;

                IChromatogram target = chrom;
                // Only the TIC algorithm switches trace by polarity. Compounds of other
                // polarities, or those with no matching TIC, use the mixed trace.
                if (ticAlgorithm)
                {
                    if (res.Compound.IonPolarity == IonPolarity.Positive && posTIC != null)
                    {
                        target = posTIC;
                    }
                    else if (res.Compound.IonPolarity == IonPolarity.Negative && negTIC != null)
                    {
                        target = negTIC;
                    }
                }
                IChromPeakList peaks = target.PeakList as IChromPeakList;
                // The trace and its peak list are stored on the result because the final loop and
                // the peak resolution read them from there.
                res.TargetdChrom = target;
                res.TargetedChromPkList = peaks;
                if (peaks == null || peaks.Count == 0)
                {
                    LogNoPeakOnChrom(algorithm, res);
                    continue;
                }
                List<int> inWindow = new List<int>();
                for (int i = 0; i < peaks.Count; i++)
                {
                    IChromPeak peak = peaks[i] as IChromPeak;
                    // The window is inclusive. With an apex of 5.00 and a window of 0.10, peaks
                    // centered at 4.90 and 5.10 qualify but one at 5.11 does not. Entries that are
                    // not IChromPeak are skipped.
                    if (peak != null && Math.Abs(peak.CenterX - apex) <= rtWindow)
                    {
                        inWindow.Add(i);
                    }
                }
                // A negative index means no peak lay in the window.
                int closest = FindTheClosestPk(inWindow.ToArray(), peaks, apex);
                if (closest < 0)
                {
                    LogNoPeakOnChrom(algorithm, res);
                    continue;
                }
                res.ClosestPkIndex = closest;
                if (res.EICChromPk == null)
                {
                    // Without an EIC peak to compare apexes, the compound keeps its peak.
                    res.FinalChosenPkIndex = closest;
                    res.HasValueForFinalIndex = true;
                    continue;
                }
                // Results with an EIC peak compete for peaks; targets lists each distinct trace
                // once.
                placed.Add(res);
                if (!targets.Contains(target))
                {
                    targets.Add(target);
                }
            }
            // Sets FinalChosenPkIndex for the competing results.
            DetermineFinalTargetedPkWithMultipleTargetedChrom(placed, targets);

            foreach (IPurityAlgoResults res in algoResults)
            {
                // Results that never had a closest peak already got their note in the first loop,
                // so only those that lost their peak are logged here.
                if (res.FinalChosenPkIndex < 0 || res.TargetedChromPkList == null)
                {
                    if (res.ClosestPkIndex >= 0)
                    {
                        // Another compound kept the peak.
                        LogNoPeakOnChrom(algorithm, res);
                    }
                    continue;
                }
                // The final index points into the result's own peak list, which may be a polarity
                // TIC rather than chrom.
                IChromPeak peak = res.TargetedChromPkList[res.FinalChosenPkIndex] as IChromPeak;
                double value;
                if (eicTicAlgorithm)
                {
                    // In the EIC/TIC algorithm, a compound without an EIC peak gets no value even
                    // though it kept a trace peak.
                    if (res.EICChromPk == null)
                    {
                        continue;
                    }
                    double whole = useArea ? peak.Area : peak.Height;
                    double part = useArea ? res.EICChromPk.Area : res.EICChromPk.Height;
                    // For example, an EIC peak area of 40 over a TIC peak area of 50 gives 80. An
                    // EIC area of 60 over 50 is capped at 100. A TIC peak of zero gives 0.
                    value = whole > 0 ? Math.Min(100.0, 100.0 * part / whole) : 0.0;
                }
                else
                {
                    // The sum covers every peak of the trace, not only those in the window. With
                    // peaks of 30, 50 and 20 and the compound on the 50 peak, the value is 50. A
                    // zero sum gives 0.
                    double sum = 0;
                    for (int i = 0; i < res.TargetedChromPkList.Count; i++)
                    {
                        IPeak other = res.TargetedChromPkList[i];
                        sum += useArea ? other.Area : other.Height;
                    }
                    double own = useArea ? peak.Area : peak.Height;
                    value = sum > 0 ? 100.0 * own / sum : 0.0;
                }
                SetPurityValue(res, algorithm, value);
            }
        }

        /// <summary>
        /// Writes the value into the result field belonging to the algorithm; any other flag value
        /// is ignored.
        /// </summary>
        private static void SetPurityValue(IPurityAlgoResults res, SamplePurityAlgorithms algorithm, double value)
        {
            switch (algorithm)
            {
                case SamplePurityAlgorithms.ChromatographicPurityTIC:
                    res.TIC = value;
                    break;
                case SamplePurityAlgorithms.SpectralPurityEQRange:
                    res.EICTIC = value;
                    break;
                case SamplePurityAlgorithms.UVA:
                    res.UVA = value;
                    break;
                case SamplePurityAlgorithms.UVB:
                    res.UVB = value;
                    break;
                case SamplePurityAlgorithms.UVC:
                    res.UVC = value;
                    break;
                case SamplePurityAlgorithms.TotalWavelengthChrom:
                    res.TWC = value;
                    break;
                case SamplePurityAlgorithms.ApexDifferenceCoelution:
                    res.ADC = value;
                    break;
            }
        }

        /// <summary>
        /// Returns the first item whose outer or inner data object is the same compound instance,
        /// or null when there is none.
        /// </summary>
        private static DataItem FindCompoundItem(DataItem[] items, ICompound compound)
        {
            if (items == null || compound == null)
            {
                return null;
            }
            foreach (DataItem item in items)
            {
                if (item != null && (item.DataObj == compound || item.InnerDataObject == compound))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the tallest peak, keeping the earlier one on equal heights because the
        /// comparison is strict. It returns null when the list is null or holds no IChromPeak.
        /// </summary>
        private static IChromPeak LargestPeak(IChromPeakList peaks)
        {
            if (peaks == null)
            {
                return null;
            }
            IChromPeak largest = null;
            for (int i = 0; i < peaks.Count; i++)
            {
                IChromPeak peak = peaks[i] as IChromPeak;
                if (peak != null && (largest == null || peak.Height > largest.Height))
                {
                    largest = peak;
                }
            }
            return largest;
        }
    }
}
