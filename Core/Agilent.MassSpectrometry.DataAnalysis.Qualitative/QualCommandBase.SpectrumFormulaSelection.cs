/*
 * Sets formula selections on spectra and annotates a compound's child spectra from its combined
 * identification results. ChangeSpectrumFormulaSelection reads the best combined hit on a spectrum
 * and can move the formula-calculator selection to that hit's formula. It then stores the result
 * again, relabels the peaks and can overlay predicted isotope patterns, all between one
 * StartDataItemUpdate/EndDataItemUpdate pair on GeneratedActions. The BY-ion methods find a
 * compound's MS/MS child spectra, push fragment annotations onto them and color annotated spectra
 * black. The query helpers filter a compound node's children by MS stage or spectrum subtype.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Diagnostics;

#endregion

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// QualCommandBase derives from CommandBase .it provides more information on 
    /// which dataitems were created/updated/removed. The reason for this class is 
    /// to provide feedback to the command issuer.
    /// Commands follow a particular pattern (See Command Pattern)
    /// </summary>
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        /// <summary>
        /// Both results are read from the spectrum's own result list. A missing best hit or formula
        /// only traces a warning and processing goes on with bestFormula left at its initial value.
        /// Only a missing formula-calculator result stops the method.
        /// </summary>
        protected void ChangeSpectrumFormulaSelection(DataItem dtSpectrum, bool changeFormula, bool overllayPredictionPatterns)
        {

            // Callers must pass an item whose DataObj implements IFXData, because the next
            // statement dereferences the cast result without a null check.
            IFXData spectrum = dtSpectrum.DataObj as IFXData;

            // FindCompound results
            ICombinedIDResultsPlus fcResult = spectrum.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            // GetBest is called only when a combined result exists. A best hit that is not a
            // MergedIDHitPlus also yields null here.
            MergedIDHitPlus bestHit = null != fcResult ? fcResult.GetBest() as MergedIDHitPlus : null;

            string bestFormula = string.Empty;
            if(null != bestHit && bestHit.ValueDictionary.ContainsKey(ResultAttribute.COMBINED_FORMULA))
                bestFormula = bestHit.ValueDictionary[ResultAttribute.COMBINED_FORMULA].ToString();
            else
                Trace.WriteLineIf(Ts.TraceWarning, "No best hit or formula to match");

            // FormulaCalc pull results off spectra
            IFormulaCalculatorResults workingFormulaResult = spectrum.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
            // This early exit comes before StartDataItemUpdate, so no update action is opened that
            // would need closing.
            if (null == workingFormulaResult)
            {
                Trace.WriteLineIf(Ts.TraceWarning, "Formula results were null");
                return;
            }

            // Every change below, including the optional isotope overlay, is recorded inside this
            // update action until EndDataItemUpdate closes it.
            DataActionItem updateAction = GeneratedActions.StartDataItemUpdate(DataAction.UpdateRenderData, dtSpectrum);
            if (changeFormula)
            {
                // formula to best formula
                ChangeFormulaSelection(workingFormulaResult, bestFormula);
            }

            // save 
            spectrum.ResultList.Add(workingFormulaResult);

            // update label after abundance might have changed
            IMassSpectrum curMassSpectrum = dtSpectrum.InnerDataObject as IMassSpectrum;
            this.GetAnalysis(dtSpectrum.DataSourceID).DataBusinessManager.LabelSpectrumPeakList(curMassSpectrum);

            // add isotope set
            if (overllayPredictionPatterns)
                this.GetAnalysis(dtSpectrum.DataSourceID).DataBusinessManager.SetupSpectrumPredicatedFormulaPattern(dtSpectrum, GeneratedActions);
            GeneratedActions.EndDataItemUpdate(updateAction);
            // The spectrum is marked as needing a save only after the update action is closed, and
            // the mark is recorded into the same GeneratedActions.
            this.m_DataHierarchy.SetSaveNeeded(dtSpectrum, true, this.GeneratedActions);
        }



        /// <summary>
        /// Only compound items are processed, and all work is gated on the hit's bio-match flag;
        /// bestMergedIDhit is dereferenced unchecked, so callers must supply one. Annotations are
        /// applied to all MS/MS spectra first. Then each spectrum with at least one IMsPeak
        /// carrying fragment-residue annotations is recolored through a cloned line definition, so
        /// the existing definition object is not modified.
        /// </summary>
        private void UpdateBYIons(DataItem di, ICombinedIDResultsPlus combinedIDResults, IMergedIDHitPlus bestMergedIDhit)
        {
            if (!(di.InnerDataObject is ICompound))
                return;
            // apply to spectrum based on conditions:
            // exists after even if predicted ions exist
            if (bestMergedIDhit.ContainBioMatchResults)
            {
                List<DataItem> cpdMS2Spectra = QueryForAllCpdMsMsSpectra(di);

                UpdateCompoundSpectraWithBYIonFromBestCombinedResults(di, combinedIDResults, cpdMS2Spectra, GeneratedActions);

                foreach (var cpdMS2Sp in cpdMS2Spectra)
                {
                    var peakList = (cpdMS2Sp.InnerDataObject as IMassSpectrum).PeakList as IMsPeakList;
                    // Peaks that are not IMsPeak are dropped so that HasValue can be queried on
                    // the rest.
                    var msPeaks = from x in peakList.Peaks
                                  where null != (x as IMsPeak)
                                  select x;
                    var baseProtPeaks = from y in msPeaks
                                        where y.HasValue(ResultAttribute.PROTEIN_PEAK_ANNOTATION_FRAG_RESIDUES)
                                        select y;

                    // A single annotated peak is enough to recolor the whole spectrum; spectra
                    // without annotated peaks keep their current line definition.
                    if (baseProtPeaks.Count() > 0)
                    {
                        ILineDefinition updatedLine = cpdMS2Sp.DisplayPreferences.LineDefinition.Clone();
                        updatedLine.Color = System.Drawing.Color.Black;
                        SetColor(cpdMS2Sp, updatedLine, this.GeneratedActions);
                    }
                }


            }
        }

        /// <summary>
        /// Mirrors UpdateBYIons for differential compounds. isReference selects which side's MS/MS
        /// spectra are queried and annotated. A null list from the query ends the method before any
        /// annotation or recoloring happens.
        /// </summary>
        private void UpdateDiffCpdBYIons(DataItem di, bool isReference, ICombinedIDResultsPlus combinedIDResults, IMergedIDHitPlus bestMergedIDhit)
        {
            if (!(di.InnerDataObject is IDifferentialCompound))
                return;
            // apply to spectrum based on conditions:
            // exists after even if predicted ions exist
            if (bestMergedIDhit.ContainBioMatchResults)
            {
                List<DataItem> cpdMS2Spectra = QueryForDiffCpdMsMsSpectra(di, isReference);
                if (null == cpdMS2Spectra) return;

                UpdateDifferentialCpdSpecWithBYIonFromBestCombinedResults(isReference, combinedIDResults, cpdMS2Spectra, GeneratedActions);

                foreach (var cpdMS2Sp in cpdMS2Spectra)
                {
                    var peakList = (cpdMS2Sp.InnerDataObject as IMassSpectrum).PeakList as IMsPeakList;
                    var msPeaks = from x in peakList.Peaks
                                  where null != (x as IMsPeak)
                                  select x;
                    var baseProtPeaks = from y in msPeaks
                                        where y.HasValue(ResultAttribute.PROTEIN_PEAK_ANNOTATION_FRAG_RESIDUES)
                                        select y;

                    if (baseProtPeaks.Count() > 0)
                    {
                        ILineDefinition updatedLine = cpdMS2Sp.DisplayPreferences.LineDefinition.Clone();
                        updatedLine.Color = System.Drawing.Color.Black;
                        SetColor(cpdMS2Sp, updatedLine, this.GeneratedActions);
                    }
                }


            }
        }


        /// <summary>
        /// Returns silently when the item is not a compound, has no combined result or has no best
        /// hit. Only a best hit that contains a molecular formula leads to an isotope pattern being
        /// calculated and displayed.
        /// </summary>
        protected void ApplyIsotopePatternOnCpdMS1Spectrum(DataItem di)
        {
            ICompound cpd = di.InnerDataObject as ICompound;
            if (cpd == null) return;

            ICombinedIDResultsPlus combinedIDResults = cpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            if (combinedIDResults == null) return;

            IMergedIDHitPlus bestMergedIDhit = combinedIDResults.GetBest();

            if (bestMergedIDhit == null) return;

            // if molecular formula hit:
            if (bestMergedIDhit.ContainMolecularFormula)
            {
               // take the molecular formula and ion mass from best group and displayed isotopic pattern on MSSpectrum
                CalculateDisplayIsotopePattern(di, ref bestMergedIDhit);
            }

        }

        /// <summary>
        /// Overload for callers that already hold the best hit. A null hit does nothing, and the
        /// item's type is not checked here. The hit is passed on by ref, so
        /// CalculateDisplayIsotopePattern can reassign the caller's variable.
        /// </summary>
        protected void ApplyIsotopePatternOnCpdMS1Spectrum(DataItem di, ref IMergedIDHitPlus bestMergedIDhit)
        {
            if (bestMergedIDhit != null)
            {
                // if molecular formula hit:
                if (bestMergedIDhit.ContainMolecularFormula)
                {
                    // take the molecular formula and ion mass from best group and displayed isotopic pattern on MSSpectrum
                    CalculateDisplayIsotopePattern(di, ref bestMergedIDhit);
                }
            }
        }



        // query from hierarchy logic can be shared
        protected List<DataItem> QueryForAllFragmentSpectra(DataItem diCpd)
        {
            // Children are read through m_AppManager.DataHeirarchy here, whereas
            // QueryForCpdMS1Spectra reads them through m_DataHierarchy. cpd is dereferenced
            // unchecked, so diCpd must hold a compound.
            List<DataItem> cpdChildDataItemList = m_AppManager.DataHeirarchy.GetChildDataItems(diCpd.ItemID, null);
            ICompound cpd = diCpd.InnerDataObject as ICompound;
            ICombinedIDResultsPlus combinedIDResults = cpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            var cpdMSMSSpectra = from x in cpdChildDataItemList
			                         where null != (x.InnerDataObject as IMassSpectrum)                                   
                                    select x;
            // With all-ions results present, only spectra of subtype CompoundAllIonFragmentation
            // are kept; otherwise spectra with MSStage above 1 are kept. For example, children at
            // stages 1, 2 and 2 without all-ions results yield the two stage-2 spectra.
            IEnumerable<DataItem> cpdFragmentSpectra = null;

            // all ion spectrum exist?
            if (null != combinedIDResults && combinedIDResults.ContainAllIonsResults())
            {
                cpdFragmentSpectra = from x in cpdMSMSSpectra
                                    where (x.InnerDataObject as IMassSpectrum).Description.SpecSubType == SpecSubType.CompoundAllIonFragmentation
			                        select x;
            }
            else
            {
                cpdFragmentSpectra = from x in cpdMSMSSpectra
                                    where (x.InnerDataObject as IMassSpectrum).Description.MSDetails.MSStage > 1
			                        select x;
            }
            // ToList materializes the deferred query, so later changes to the child list do not
            // affect the returned list.
            return cpdFragmentSpectra.ToList();
        }

        // query from hierarchy logic can be shared
        protected List<DataItem> QueryForCpdMS1Spectra(DataItem cpdNode)
        {
            // Returns a new list, which is empty when no child is a mass spectrum at MS stage 1.
            // Non-spectrum children are skipped.
            List<DataItem> cpdMS1Specs = new List<DataItem>();
            List<DataItem> cpdChildDataItemList = m_DataHierarchy.GetChildDataItems(cpdNode.ItemID, null);

            foreach (DataItem di in cpdChildDataItemList)
            {
                IMassSpectrum sp = di.InnerDataObject as IMassSpectrum;
                if (null != sp && (sp.Description.MSDetails.MSStage == 1))
                {
                    cpdMS1Specs.Add(di);
                }
            }

            return cpdMS1Specs;
        }
    }
}
