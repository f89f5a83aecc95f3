/*
 * Runs molecular formula generation for spectrum peaks and merges the new results into those
 * already stored on the spectrum, builds fragment formula annotations across several charge
 * carriers, and launches report generators. GenerateMolecularFormulaForSpectrumPeaks calls
 * FindFormulas with settings read from m_AppManager. It then replaces stored entries with the same
 * ion species lying within 0.05 ppm, wrapping the change in a data item update on the passed
 * actions. AnnotateFragmentUsingBestHit picks charge carriers by the spectrum's polarity and
 * passes them to GenerateFragmentFormulaForMultiChargeCarriers, which runs once per carrier and
 * concatenates the results. Each report method builds a generator from stored settings and waits
 * for Excel only in worklist automation mode.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Algorithm;
using Agilent.MassSpectrometry.DataAnalysis.CompoundCorrelationEngine;
using Agilent.MassSpectrometry.DataAnalysis.DataBusiness;
using Agilent.MassSpectrometry.DataAnalysis.DataExchange.AgileIntegrator;
using Agilent.MassSpectrometry.DataAnalysis.Deconvolution;
using Agilent.MassSpectrometry.DataAnalysis.Iida;
using Agilent.MassSpectrometry.DataAnalysis.MessagePane;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	public abstract partial class QualCommandBase : CommandBase, IQualCommand
	{
		#region Generate Molecular Formulas

		/// <summary>
		/// Find the best molecular formulas to match the given mass-to-charge values within
		/// the specified spectrum. 
		/// </summary>
		/// <param name="spectrumItem"> The data item containing spectrum information from which the analytes of interest are.
		/// It is exptected that the this data item has been decorated the required instrumentation information.</param>
		/// <param name="psetMFG">Parameter set for molecular formula generation.</param>
		/// <param name="massToCharge">array of the mass-to-charge values on which the molecular formula generation 
		/// will be acted upon.</param>
		/// <param name="interpretation">Indicator to 
		/// decipher the passed mass-to-charge values.</param>
		/// <param name="actions">The actions to perform that affect the structure of the document (e.g. item add, item remove, etc.), but which otherwise do not require recalculation.</param>
		/// <param name="bShowDialog">Boolean value indicating the if formula results dialog box should be shown.</param>
		/// <param name="userMessage">A user message is returned when no results found and bShowDialog is set to false.</param>
		protected void GenerateMolecularFormulaForSpectrumPeaks(DataItem spectrumItem, IPSetFormulaCalculator psetMFG,
																double[] massToCharge,
																FormulaCalculator.PeaksInterpretation interpretation,
																ActionItemCollection actions,
																bool bShowDialog,
																out IUserMessage userMessage)
		{
			// userMessage stays null on success and whenever bShowDialog is true; it is only
			// filled when no results are found and the dialog is suppressed.
			userMessage = null;
			// If nothing to operate with, throw an error message.
			if(massToCharge == null || massToCharge.Length == 0)
				throw new MSDAApplicationException(new QualUserMessage(QualMessage.SelectOneOrMoreMZ));

			FormulaCalculator formulaCalculator = new FormulaCalculator();
			AlgorithmProgressTracker algoProgressTracker = null;
			// Cancellation and progress tracking are attached only when the calculator implements
			// IInterruptAlgorithm; the tracker reports over a 0 to 100 range.
			IInterruptAlgorithm algo = formulaCalculator as IInterruptAlgorithm;
			if (algo != null)
			{
				algo.CancelIndicator = CancelCommandIndicator;
				algoProgressTracker = new AlgorithmProgressTracker(m_AppManager, algo, 0, 100);
			}


            IMassSpectrum ms = spectrumItem.InnerDataObject as IMassSpectrum;
			// The peak finder settings are looked up by a usage key built from the formula
			// generation functionality and the spectrum's qual data type.
			IPSetTofPeakFinder psetPeakFinder = m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.MolecularFormulaGeneration, AppHelper.GetQualDataType(ms),false)] as IPSetTofPeakFinder;

			// Charge state parameters come from the data business manager of the analysis that
			// owns this spectrum.
			IFormulaCalculatorResults newFormulaCalcResults = formulaCalculator.FindFormulas(
                ms, massToCharge, interpretation, psetMFG,
				m_AppManager[QualDAMethod.ParamKeyIdScoring] as IPSetIdentityScoring,
				psetPeakFinder,
				GetAnalysis(spectrumItem.DataSourceID).DataBusinessManager.GetAppropriateChargeStateParameters(ms));
			
			// A result set whose formula lists are all empty is treated the same as null. With
			// bShowDialog the message is queued on GeneratedActions; otherwise it is handed back
			// to the caller. In both cases the spectrum's stored results are left untouched.
			if (newFormulaCalcResults == null || !HasFormulaResults(newFormulaCalcResults))
			{
				IUserMessage msg = new QualUserMessage(QualMessage.MFG_NoResult_ForSpectrum);
				if (bShowDialog)
					GeneratedActions.AddUserMessage(msg);
				else
					userMessage = msg;

				return;
			}

			// remove old generated formula results to avoid duplications.
			IFormulaCalculatorResults results = ms.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
			// The update is opened before either branch, so both the first add and the merge are
			// recorded as one molecular formula generation action, closed by EndDataItemUpdate
			// below.
			DataActionItem dataToWriteItem = actions.StartDataItemUpdate(DataAction.PerformMolecularFormulaGeneration, spectrumItem);
			// With no earlier formula results on the spectrum, the new results object itself is
			// added as is.
			if (results == null)
			{
				ms.ResultList.Add(newFormulaCalcResults);
			}
			else
			{
				// Tolerance in ppm, matching the delta computed below. Example: new m/z 500.00002
				// against stored 500.0 gives 1e6 * 0.00002 / 500 = 0.04 ppm, within 0.05, so a
				// stored entry with the same ion species is replaced. At 500.0001 the delta is 0.2
				// ppm and the stored entry is kept.
				const double cDeltaCrit = 0.05;
				for (int i = 0; i < newFormulaCalcResults.Count; i++)
				{
					IFormulaList fList = newFormulaCalcResults[i];
					double tmpMz = fList.Mz;
					string tmpAdductLabel = fList.IonSpecies;
					// Walks backwards so that RemoveAt does not shift indexes not yet visited.
					// Every matching entry is removed, not just the first. Lists appended by
					// earlier iterations of the outer loop are also in results, so they can be
					// replaced in turn.
					for (int j = results.Count - 1; j >= 0; j--)
					{
						double mz = results[j].Mz;
						double delta = 1e6 * (tmpMz - mz)/mz;
						string adduct = results[j].IonSpecies;


						// Both the m/z match and an identical ion species label are required; the
						// same m/z with a different adduct is kept.
						if (Math.Abs(delta) <= cDeltaCrit && tmpAdductLabel == adduct)
						{
							results.RemoveAt(j);
						}
					}
					// The new list is appended whether or not anything was removed.
					results.Add(fList);
				}
				// The existing results object was edited in place rather than added, so the result
				// list is told explicitly that it changed.
				ms.ResultList.ItemHasChanged(results);
			}
			actions.EndDataItemUpdate(dataToWriteItem);

			// Marks the spectrum item as needing a save, recorded on the same action collection.
			m_DataHierarchy.SetSaveNeeded(spectrumItem, true, actions);

			// Predicted formula patterns are set up only after the results are stored on the
			// spectrum.
			GetAnalysis(spectrumItem.DataSourceID).DataBusinessManager.SetupSpectrumPredicatedFormulaPattern(spectrumItem, actions);

			if (algoProgressTracker != null)
				algoProgressTracker.StopTrackingProgress();
		}


		/// <summary>
		/// Returns true as soon as one formula list holds at least one formula. An empty
		/// collection, or one whose lists are all empty, gives false.
		/// </summary>
		private bool HasFormulaResults(IFormulaCalculatorResults formulaCalResults)
		{
			bool nonEmptyResults = false;

			if (formulaCalResults.Count > 0)
			{
				foreach (IFormulaList fl in formulaCalResults)
				{
					if (fl.Count != 0)
					{
						nonEmptyResults = true;
						break;
					}
				}
			}
			return nonEmptyResults;
		}

		#endregion

		/// <summary>
		/// Builds the analysis report from the data items of the given analyses, together with
		/// print options, analysis report settings and common report settings.
		/// </summary>
		protected void GenerateAnalysisReport(int[] analysisIds)
		{
			AnalysisReportGenerator generator = new AnalysisReportGenerator
				(
				m_App,
				m_AppManager[QualAppSettingsMethod.ParamKeyPrintQualReportOptions] as IPSetPrintQualReportOptions,
				m_AppManager[QualDAMethod.ParamKeyAnalysisReportSettings] as IPSetAnalysisReportSettings,
				m_AppManager[QualDAMethod.ParamKeyCommonReportSettings] as IPSetCommonReportSettings,
				GetAnalysisDataItemsToOperate(analysisIds)
				);

			// During worklist automation the generator waits for Excel to finish; interactively it
			// does not.
			if (m_AppManager.AppExecutionMode == AppExecutionMode.WorkListAutomation)
				generator.WaitTillExcelIsDone = true;
			else
				generator.WaitTillExcelIsDone = false;

			generator.GenerateAnalysisReport();
		}

		/// <summary>
		/// Same pattern as the analysis report, but it uses the compound report settings.
		/// </summary>
		protected void GenerateCompoundReport(int[] analysisIds)
		{
			CompoundReportGenerator generator = new CompoundReportGenerator
				(
				m_App,
				m_AppManager[QualAppSettingsMethod.ParamKeyPrintQualReportOptions] as IPSetPrintQualReportOptions,
				m_AppManager[QualDAMethod.ParamKeyCompoundReportSettings] as IPSetCompoundReportSettings,
				m_AppManager[QualDAMethod.ParamKeyCommonReportSettings] as IPSetCommonReportSettings,
				GetAnalysisDataItemsToOperate(analysisIds)
				);
			if (m_AppManager.AppExecutionMode == AppExecutionMode.WorkListAutomation)
				generator.WaitTillExcelIsDone = true;
			else
				generator.WaitTillExcelIsDone = false;

			generator.GenerateCompoundReport();
		}

		/// <summary>
		/// The acquisition method report has its own print options key and takes no report-specific
		/// settings beyond the common ones.
		/// </summary>
		protected void GenerateAcquisitionMethodReport(int[] analysisIds)
		{
			AcquisitionMethodReportGenerator generator = new AcquisitionMethodReportGenerator
				(
				m_App,
				m_AppManager[QualAppSettingsMethod.ParamKeyPrintQualAcquisitionMethodReportOptions] as IPSetPrintQualReportOptions,
				m_AppManager[QualDAMethod.ParamKeyCommonReportSettings] as IPSetCommonReportSettings,
				GetAnalysisDataItemsToOperate(analysisIds)
				);
			if (m_AppManager.AppExecutionMode == AppExecutionMode.WorkListAutomation)
				generator.WaitTillExcelIsDone = true;
			else
				generator.WaitTillExcelIsDone = false;

			generator.GenerateAcquisitionMethodReport();
		}

		/// <summary>
		/// Takes no analysis ids; only the print options and the common report settings are passed.
		/// </summary>
		protected void GenerateQualMethodReport()
		{
			QualMethodReportGenerator generator = new QualMethodReportGenerator
				(
				m_App,
				m_AppManager[QualAppSettingsMethod.ParamKeyPrintQualMethodReportOptions] as IPSetPrintQualReportOptions,
				m_AppManager[QualDAMethod.ParamKeyCommonReportSettings] as IPSetCommonReportSettings
				);
			if (m_AppManager.AppExecutionMode == AppExecutionMode.WorkListAutomation)
				generator.WaitTillExcelIsDone = true;
			else
				generator.WaitTillExcelIsDone = false;

			generator.GenerateQualMethodReport();
		}

		protected void GeneratePlotWindowReport()
		{
			// Reads the same print options key as the qual method report, plus the plot window
			// options and plot report settings.
			PlotReportGenerator generator = new PlotReportGenerator
				(
				m_App,
				m_AppManager[QualAppSettingsMethod.ParamKeyPrintQualMethodReportOptions] as IPSetPrintQualReportOptions,
				m_AppManager[QualDAMethod.ParamKeyCommonReportSettings] as IPSetCommonReportSettings,
				m_AppManager[QualAppSettingsMethod.ParamKeyPlotReportOptions] as IPSetPlotWindowReportOptions,
				m_AppManager[QualAppSettingsMethod.ParamKeyASPlotReportSettings] as IPSetPlotReportSettings
				);

			if (m_AppManager.AppExecutionMode == AppExecutionMode.WorkListAutomation)
				generator.WaitTillExcelIsDone = true;
			else
				generator.WaitTillExcelIsDone = false;
			
			generator.GeneratePlotReport();
		}

		/// <summary>
		/// Runs FindFormulas once per charge carrier on a clone, so the caller's parameter set is
		/// left unchanged. Only the carrier for the given polarity is overwritten. Without an MS/MS
		/// spectrum, the m/z values are interpreted as adducts. With one, the MS/MS overload is
		/// used and mzOfInterest is not passed.
		/// </summary>
		private IFormulaCalculatorResults GenerateFormulaForMultiChargeCarriers(FormulaCalculator formulaCalculator, IPSetFormulaCalculator psetToUse, IMassSpectrum msSpectrum, IMassSpectrum msMsSpectrum, ICoreList<string> chargeCarriers, IonPolarity polarity, double[] mzOfInterest)
		{
			IFormulaCalculatorResults generatedResults = new FormulaCalculatorResults();
			IPSetFormulaCalculator clonedPSet = psetToUse.Clone();

			// A null m/z array is replaced by an empty one before the search.
			if (mzOfInterest == null)
				mzOfInterest = new double[] { };

			for (int idx = 0; idx < chargeCarriers.Count; idx++)
			{
				IFormulaCalculatorResults resultToAdd = null;
				// For a polarity other than positive or negative, no carrier is set and the
				// clone's own carriers are used on every pass.
				if (polarity == IonPolarity.Positive)
					clonedPSet.PositiveAssumedChargeCarrier = chargeCarriers[idx];
				else if (polarity == IonPolarity.Negative)
					clonedPSet.NegativeAssumedChargeCarrier = chargeCarriers[idx];

				if (msMsSpectrum == null)
					resultToAdd = formulaCalculator.FindFormulas(msSpectrum, mzOfInterest,
					                                             FormulaCalculator.PeaksInterpretation.AsAdducts,
					                                             clonedPSet,
					                                             m_AppManager[QualDAMethod.ParamKeyIdScoring] as IPSetIdentityScoring,
					                                             m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.MolecularFormulaGeneration,QualDataType.MS,false)] as IPSetTofPeakFinder,
					                                             m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.ChargeStateAssignment,QualDataType.MS,false)] as IPSetChargeStateAssignment);
				else
					resultToAdd = formulaCalculator.FindFormulas(msSpectrum, msMsSpectrum, clonedPSet,
					                                             m_AppManager[QualDAMethod.ParamKeyIdScoring] as IPSetIdentityScoring,
					                                             m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.MolecularFormulaGeneration,QualDataType.MS,false)] as IPSetTofPeakFinder,
					                                             m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.ChargeStateAssignment,QualDataType.MS,false)] as IPSetChargeStateAssignment,
					                                             m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.ChargeStateAssignment,QualDataType.MSMS,false)] as IPSetChargeStateAssignment);

				// Results are appended in carrier order, with no merging of entries found under
				// several carriers.
				for (int idxResult = 0; idxResult < resultToAdd.Count; idxResult++)
				{
					generatedResults.Add(resultToAdd[idxResult]);
				}
			}

			return generatedResults;
		}

		/// <summary>
		/// Fragment counterpart of the method above: one FindFragmentFormulas call per charge
		/// carrier on a cloned parameter set, with the results concatenated. BestIDMolecularFormula
		/// ends up as the value from the last carrier that returned a result.
		/// </summary>
		protected IFragmentFormulaCalculatorResults GenerateFragmentFormulaForMultiChargeCarriers(FormulaCalculator formulaCalculator, IPSetFormulaCalculator psetGeneralMFG, string bestIDMolecularFormula,  IMassSpectrum msSpectrum,
			IMassSpectrum msMsSpectrum, ICoreList<string> chargeCarriers, IonPolarity polarity)
		{
			IFragmentFormulaCalculatorResults generatedResults = new FragmentFormulaCalculatorResults();
			IPSetFormulaCalculator clonedPSet = psetGeneralMFG.Clone();

			for (int idx = 0; idx < chargeCarriers.Count; idx++)
			{
				IFragmentFormulaCalculatorResults resultToAdd = null;
				if (polarity == IonPolarity.Positive)
					clonedPSet.PositiveAssumedChargeCarrier = chargeCarriers[idx];
				else if (polarity == IonPolarity.Negative)
					clonedPSet.NegativeAssumedChargeCarrier = chargeCarriers[idx];

                // The FFA peak filter settings are passed as the filter and also supply the flag
                // that decides whether non-fragment peaks get formula annotation.
                IPSetPeakFilter psetPeakFilter = m_AppManager[QualDAMethod.ParamKeyFFAPeakFilters] as IPSetPeakFilter;

				resultToAdd = formulaCalculator.FindFragmentFormulas(msSpectrum, clonedPSet, bestIDMolecularFormula,
																	 m_AppManager[QualDAMethod.ParamKeyIdScoring] as IPSetIdentityScoring,
																	 m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.MolecularFormulaGeneration,QualDataType.MS,false)] as IPSetTofPeakFinder,
																	 m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.ChargeStateAssignment,QualDataType.MS,false)] as IPSetChargeStateAssignment,
																	 m_AppManager[QualDAMethod.ParamKeyFFAPeakFilters] as IPSetPeakFilter,
																	 psetPeakFilter.PerformFormulaAnnotationForNonFragments);

					// A carrier that yields null contributes nothing and leaves
					// BestIDMolecularFormula as set by an earlier carrier.
					if (resultToAdd != null)
					{
						for (int idxResult = 0; idxResult < resultToAdd.Count; idxResult++)
						{
							generatedResults.Add(resultToAdd[idxResult]);
						}
                        generatedResults.BestIDMolecularFormula = resultToAdd.BestIDMolecularFormula;
					}
			}

			return generatedResults;
		}

		/// <summary>
		/// Annotates fragment peaks of the item's spectrum using the best hit's summary formula. It
		/// returns without changes when the item, the hit or the formula is missing.
		/// </summary>
		protected void AnnotateFragmentUsingBestHit(IMergedIDHitPlus bestMergedIDHit, ICoreList<string> posChargeCarriers,
																ICoreList<string> negChargeCarriers, DataItem dataItem)
		{
			if ((dataItem == null) || (bestMergedIDHit == null))
				return;

			string bestMoleculeFormula = bestMergedIDHit.SummaryMoleculeFormula;
			if(string.IsNullOrEmpty(bestMoleculeFormula))
				return;

			FormulaCalculator formulaCalculator = new FormulaCalculator();
			IFragmentFormulaCalculatorResults resultFormula = null;


			IPSetFormulaCalculator psetGeneralMFG = m_AppManager[QualDAMethod.ParamKeyFormulaCalculator] as IPSetFormulaCalculator;


            // Null carrier lists fall back to the carrier collections stored in the general
            // formula calculator settings.
            if (posChargeCarriers == null)
                posChargeCarriers = psetGeneralMFG.PositiveAssumedChargeCarrierCollection;
            if (negChargeCarriers == null)
                negChargeCarriers = psetGeneralMFG.NegativeAssumedChargeCarrierCollection;

			IMassSpectrum ms = dataItem.InnerDataObject as IMassSpectrum;
			IMSDetails detail = ms.Description.MSDetails;
			IonPolarity polarity = detail.IonPolarity;
            // Only positive or negative polarity runs the search. Otherwise resultFormula stays
            // null, yet old fragment results are still cleared and the peaks are relabeled below.
            if (polarity == IonPolarity.Positive)
            {
                resultFormula = GenerateFragmentFormulaForMultiChargeCarriers(formulaCalculator, psetGeneralMFG, bestMoleculeFormula, ms, null, posChargeCarriers, IonPolarity.Positive);
            }
            else if (polarity == IonPolarity.Negative)
            {
                resultFormula = GenerateFragmentFormulaForMultiChargeCarriers(formulaCalculator, psetGeneralMFG, bestMoleculeFormula, ms, null, negChargeCarriers, IonPolarity.Negative);
            }


			DataActionItem dataToWriteItem = GeneratedActions.StartDataItemUpdate(DataAction.PerformFragmentFormulaGeneration, dataItem);
			IFragmentFormulaCalculatorResults results = ms.ResultList.ResultOfType(typeof(IFragmentFormulaCalculatorResults)) as IFragmentFormulaCalculatorResults;

			// Existing fragment results are emptied in place rather than removed from the result
			// list, and any new results object is added alongside them.
			if (results != null)
                results.Clear();

			if (resultFormula != null)
				ms.ResultList.Add(resultFormula);

			// Peak labels are refreshed inside the open update, after the result list has changed,
			// so they reflect the new fragment formulas.
			GetAnalysis(dataItem.DataSourceID).DataBusinessManager.LabelSpectrumPeakList(ms);
			GeneratedActions.EndDataItemUpdate(dataToWriteItem);

		}
	}
}
