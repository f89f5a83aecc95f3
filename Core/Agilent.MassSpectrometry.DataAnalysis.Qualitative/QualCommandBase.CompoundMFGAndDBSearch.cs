/*
 * Runs molecular formula generation (MFG) and compound database search over a set of selected
 * compound data items, and attaches each result to the compound and to its related spectrum items.
 * MFGCompound finds each compound's MS and MS/MS spectra and asks GetNeededDataObjectTypesForMFG
 * which spectra are needed and whether the compound may be processed. It then extracts any spectra
 * that are missing, skips compounds whose spectra lack high mass accuracy, and runs
 * FormulaCalculator with the charge carriers for the spectrum's polarity. A command Description of
 * the form XXX<formula>XXX switches to a parameter set built by GetManualMfgPSet that targets that
 * formula. DBSearchCompound hands each compound to DoCpdDBSearch and gathers failure text into one
 * user message. Both methods split progress into integer blocks per compound, check
 * CancelCommandIndicator between steps, wrap model changes in
 * StartDataItemUpdate/EndDataItemUpdate pairs, and report the end of progress from a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;
using Agilent.MassSpectrometry.CommandModel.View;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Amdis;
using Agilent.MassSpectrometry.DataAnalysis.AMDIS;
using Agilent.MassSpectrometry.DataAnalysis.Plot;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.BioConfirm2;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.ReportGenerator;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.ReportGenerator.CompoundReportGenerator;
using Agilent.MassSpectrometry.UI;
using Agilent.MassSpectrometry.DataAnalysis.Schedulable;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Schedulable;
using Agilent.MassSpectrometry.DataAnalysis.PeptideAndProteinSequencing;
using Agilent.MassSpectrometry.DataAnalysis.Chromatography;
using Agilent.MassSpectrometry.GUI;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        #region Generic Utility methods
      
        #region Commands that just hand off to the algorithms

        /// <summary>
        /// A generic wrapper for MFG
        /// </summary>
        /// <param name="compounds"></param>
        /// <param name="progress"></param>
        /// <param name="actions"></param>
        protected void MFGCompound(DataItem[] compounds, LimitProgressTracker progress, ActionItemCollection actions)
        {
            // Progress is split into an integer block per compound. With 4 compounds blockSize is
            // 25: the first compound reports 0 + 6, moves startingPercent to 12, gives the
            // algorithm tracker 12..24 and leaves startingPercent at 24 for the next compound.
            // With more than 100 compounds blockSize is 0, so progress stays at 0 until the End
            // report.
            int startingPercent = 0;
            int blockSize = 0;

            // Guards the division; with an empty array blockSize stays 0 and the loop below never
            // runs.
            if (compounds.Length > 0)
                blockSize = 100 / compounds.Length;
            string progressMessage = new QualUserMessage(QualMessage.ExtractingSpectra).Message;

            progress.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

            // The finally block reports the End stage even when a cancel check returns early from
            // inside the loop.
            try
            {
                // Check for manual generation of formula.
                IPSetFormulaCalculator psetFormulaCalc = GetManualMfgPSet();
                // Despite its name, this becomes true once any compound reaches formula
                // generation, manual or not. It only decides whether the skip messages after the
                // loop are shown.
                bool doneManual = false;

                // Collect skipped compounds..
                List<WhatToDoWithCpd> skippedCpdWhy = new List<WhatToDoWithCpd>();

                // Walks the array by its actual bounds, so arrays with a non-zero lower bound also
                // work.
                for (int i = compounds.GetLowerBound(0); i <= compounds.GetUpperBound(0); i++)
                {
                    // Each compound has its own try with an empty catch. Any exception, including
                    // the MSDAApplicationException thrown further down and the one thrown by
                    // GetNeededDataObjectTypesForMFG for multiple algorithms, abandons only this
                    // compound, and the loop goes on with the next one.
                    try
                    {
                        // With a manual target-formula parameter set, only the first selected
                        // compound is processed and every later index is skipped.
                        if (psetFormulaCalc != null)
                        {
                            if (i > compounds.GetLowerBound(0))
                                continue;
                        }
                        DataItem dataComp = compounds[i];

                        ICompound compound = dataComp.InnerDataObject as ICompound;

                        CpdMiningAlgorithm cpdAlgo = compound.CpdMiningAlgorithm;

                        // Cancelling here returns before this compound has changed anything, and
                        // the finally block still reports completion.
                        if (CancelCommandIndicator.Cancel)
                            return;

                        // Save this off so I don't have to recalculate it all the time.
                        string msgPrefix = new QualUserMessage(QualMessage.Prefix_0, dataComp.Description).Message;

                        // The midpoint report lands a quarter of the way into the block.
                        // startingPercent then moves half a block ahead, which leaves the second
                        // half for the algorithm tracker.
                        int tempEnd = startingPercent + blockSize / 2;
                        progress.ReportProgress(ProgressStage.InProgress, startingPercent + (blockSize / 4), new QualUserMessage(QualMessage.Prefix_0_Message_1, dataComp.Description, progressMessage));
                        startingPercent = tempEnd;
                    
                        // GetCompoundSpectraForMFG fills these by ref. The spectra may stay null,
                        // and the DataItem variables are set only when it reports items for the
                        // spectra.
                        IMassSpectrum msSpectrum = null;
                        IMassSpectrum msMsSpectrum = null;
                        DataItem existingMsItem = null;
                        DataItem existingMsMsItem = null;

                        // Start loking for data objects.
                        GetCompoundSpectraForMFG(dataComp, ref msSpectrum, ref msMsSpectrum, ref existingMsItem, ref existingMsMsItem);

                        // Decide how we need to extract data 
                        bool msSpectrumNeeded = false;
                        bool msMsSpectrumNeeded = false;
                        // canDo says whether to run MFG or why to skip. The two flags say which
                        // spectra the compound's finding algorithm requires.
                        WhatToDoWithCpd canDo = this.GetNeededDataObjectTypesForMFG(dataComp, msSpectrum, msMsSpectrum, out msSpectrumNeeded, out msMsSpectrumNeeded);

                        // Now, extract any missing data
                        if ((msMsSpectrum == null && msMsSpectrumNeeded == true)
                            || (msSpectrum == null && msSpectrumNeeded == true))
                        {
                            // Need to extract data..
                            CpdDataObjectType extractThis = CpdDataObjectType.None;
                            // The data object type requested for a missing MS spectrum depends on
                            // the compound's mining algorithm. ast asks for aSpecByAbund, mxt for
                            // MsSpecAbundAdjXCor, and any other algorithm besides fit or fbi for
                            // MsSpecAbundAdj. The flags are OR-ed, so a single extraction can
                            // cover both MS and MS/MS.
                            if (msSpectrum == null)
                            {
                                if (msSpectrumNeeded == true)
                                {
                                    if (cpdAlgo == CpdMiningAlgorithm.ast)
                                        extractThis |= CpdDataObjectType.aSpecByAbund;
                                    else if (cpdAlgo == CpdMiningAlgorithm.fit || cpdAlgo == CpdMiningAlgorithm.fbi)
                                    {
                                        // For fit and fbi compounds, the compound's child items
                                        // are handed to FindMissingTypeForFbI, which adds the
                                        // missing type to extractThis.
                                        List<DataItem> diKids = m_AppManager.DataHeirarchy.GetChildDataItems(dataComp.ItemID);

                                        FindMissingTypeForFbI(ref extractThis, diKids, dataComp);
                                    }
                                    else if (cpdAlgo == CpdMiningAlgorithm.mxt)
                                        extractThis |= CpdDataObjectType.MsSpecAbundAdjXCor;
                                    else
                                        extractThis |= CpdDataObjectType.MsSpecAbundAdj;
                                }
                            }
                            if (msMsSpectrum == null)
                            {
                                if (msMsSpectrumNeeded == true)
                                {
                                    // A missing, needed MS/MS spectrum is always requested as the
                                    // merged abundance-adjusted type, whatever the algorithm.
                                    extractThis |= CpdDataObjectType.MsMsSpecAbundAdjMerged;
                                }
                            }
                            // After the extraction, the spectra are looked up again so that the
                            // checks below see the newly extracted data.
                            ExtractMissingCpdData(dataComp, extractThis, actions);

                            GetCompoundSpectraForMFG(dataComp, ref msSpectrum, ref msMsSpectrum, ref existingMsItem, ref existingMsMsItem);
                            // The extraction gives the item a new compound (a copy holding the new data): the results go to it.
                            compound = dataComp.InnerDataObject as ICompound;
                        }

                        //Call this method to check if the precurosrs  is high mass accuracy data.
                        bool msSpectrumHasHighMassAccuracy = SpectrumHasHighMassAccuracy(msSpectrum);
                        // A spectrum that is present but lacks high mass accuracy overrides canDo
                        // with SkipIt_WrongCpdType. An absent spectrum is null, so it never
                        // triggers this skip.
                        bool msMsSpectrumHasHighMassAccuracy = SpectrumHasHighMassAccuracy(msMsSpectrum);

                        if ((msSpectrum != null && !msSpectrumHasHighMassAccuracy)
                            || (msMsSpectrum != null && !msMsSpectrumHasHighMassAccuracy))
                        {
                            canDo = WhatToDoWithCpd.SkipIt_WrongCpdType;
                        }
                        
                        // A skipped compound only records its reason here. It advanced progress by
                        // half a block only, because no algorithm tracker was created for it.
                        if (canDo == WhatToDoWithCpd.DoMFG)
                            doneManual = true;
                        else
                        {
                            skippedCpdWhy.Add(canDo);
                            continue;
                        }

                        // test for null
                            if ((msMsSpectrum == null && msMsSpectrumNeeded == true)
                                || (msSpectrum == null && msSpectrumNeeded == true))
                            {
                                // If this is compounds we know causes problems, 
                                // e.g., I/O errors, don't bother throwwing.  Unfortunately
                                //  those have non-specific file codes of -513
                                // and I didn't see another way to prevent it.
                                bool throwError = true;
                                // A deconvoluted-MS compound is allowed through without an error
                                // as long as at least one of the two spectra exists.
                                if (compound.CpdSpectralTypes == CpdSpectralTypes.DeconvolutedMSSpectrum)
                                {
                                    if (msMsSpectrum != null || msSpectrum != null)
                                        throwError = false;
                                }
                                // A fit compound is allowed through when at least one spectrum it
                                // needs exists. Later code then uses MS/MS data in place of the
                                // missing MS spectrum.
                                if (cpdAlgo == CpdMiningAlgorithm.fit)
                                {
                                    if ((msMsSpectrum != null && msMsSpectrumNeeded == true)
                                                || (msSpectrum != null && msSpectrumNeeded == true))
                                        throwError = false;
                                }
                                if (throwError)
                                {
                                    List<Type> findCpdTypes = compound.GetFindCompoundAlgorithmTypes();

                                    // The error message depends on whether the compound records a
                                    // finding algorithm. Either exception is caught by the
                                    // per-compound catch, so the loop moves to the next compound.
                                    if (findCpdTypes.Count > 0)
                                    {
                                        throw new MSDAApplicationException(new QualUserMessage(QualMessage.NoCpd_0_InfoToExtractSpectra, dataComp.Description));
                                    }
                                    else
                                    {
                                        throw new MSDAApplicationException(new QualUserMessage(QualMessage.NoCpdSpectraFoundForMFG_0, dataComp.Description));
                                    }
                                }
                            }

                        // A fresh calculator is created for each compound. Algorithm progress and
                        // cancel wiring happen only if the calculator exposes IInterruptAlgorithm.
                        FormulaCalculator mfgAlgo = new FormulaCalculator();
                        AlgorithmProgressTracker mfgTracker = null;

                        // Let the algorithm listen to progress and cancel
                        IInterruptAlgorithm iAlgo = mfgAlgo as IInterruptAlgorithm;
                        if (iAlgo != null)
                        {
                            // The tracker maps the algorithm's own progress onto the second half
                            // of this compound's block. With blockSize 25 and startingPercent 12,
                            // that range is 12..24.
                            tempEnd = startingPercent + ((blockSize) / 2);

                            iAlgo.CancelIndicator = CancelCommandIndicator;
                            mfgTracker = new AlgorithmProgressTracker(m_AppManager, progress, iAlgo, startingPercent, tempEnd);
                            mfgTracker.MessagePrefix = msgPrefix;

                            startingPercent = tempEnd;
                        }

                        if (CancelCommandIndicator.Cancel)
                            return;

                        IFormulaCalculatorResults formulaResult = null;

                        // A manual target-formula set wins. Otherwise the formula calculator
                        // parameters are read from the application manager for each compound.
                        IPSetFormulaCalculator pset = psetFormulaCalc;
                        if (pset == null)
                            pset = (m_AppManager[QualDAMethod.ParamKeyFormulaCalculator] as IPSetFormulaCalculator);

                        // Both carrier lists are read up front, and the one matching the spectrum
                        // polarity is passed to the generator below.
                        ICoreList<string> positiveCarriers = pset.PositiveAssumedChargeCarrierCollection;
                        ICoreList<string> negativeCarriers = pset.NegativeAssumedChargeCarrierCollection;

                        double[] usePeakMzs = null;

                        // mxt and fbi compounds restrict generation to the m/z values of the MS
                        // spectrum's peaks. Each peak contributes its CenterX, so a 3-peak
                        // spectrum gives a 3-element array.
                        if (CpdMiningAlgorithm.mxt == cpdAlgo
                            || CpdMiningAlgorithm.fbi == cpdAlgo)
                        {
                            usePeakMzs = new double[msSpectrum.PeakList.Count];
                            int count = 0;
                            foreach (IPeak peak in msSpectrum.PeakList)
                                usePeakMzs[count++] = peak.CenterX;
                        }
                        else if (CpdMiningAlgorithm.fit == cpdAlgo)
                        {
                            // For fit compounds the MS peaks are preferred and the MS/MS peaks are
                            // the fallback. For other algorithms usePeakMzs stays null.
                            int count = 0;
                            if (msSpectrum != null)
                            {
                                usePeakMzs = new double[msSpectrum.PeakList.Count];
                                foreach (IPeak peak in msSpectrum.PeakList)
                                    usePeakMzs[count++] = peak.CenterX;
                            }
                            else if (msMsSpectrum != null)
                            {
                                usePeakMzs = new double[msMsSpectrum.PeakList.Count];
                                foreach (IPeak peak in msMsSpectrum.PeakList)
                                    usePeakMzs[count++] = peak.CenterX;
                            }
                        }

                        // Polarity comes from the MS spectrum if there is one, otherwise from the
                        // MS/MS spectrum. If neither exists it stays Undefined and neither branch
                        // below runs, so formulaResult stays null.
                        IonPolarity polarity = IonPolarity.Undefined;
                        if (msSpectrum != null)
                            polarity = msSpectrum.Description.MSDetails.IonPolarity;
                        else if (msMsSpectrum != null)
                            polarity = msMsSpectrum.Description.MSDetails.IonPolarity;

                        if (polarity == IonPolarity.Positive)
                        {
                            // A fit compound without an MS spectrum passes its MS/MS spectrum in
                            // the MS position with no second spectrum.
                            if (msSpectrum == null && cpdAlgo == CpdMiningAlgorithm.fit)
                                formulaResult = GenerateFormulaForMultiChargeCarriers(mfgAlgo, pset, msMsSpectrum, null, positiveCarriers, IonPolarity.Positive, usePeakMzs);
                            else
                                formulaResult = GenerateFormulaForMultiChargeCarriers(mfgAlgo, pset, msSpectrum, msMsSpectrum, positiveCarriers, IonPolarity.Positive, usePeakMzs);
                        }
                        else if (polarity == IonPolarity.Negative)
                        {
                            if (msSpectrum == null && cpdAlgo == CpdMiningAlgorithm.fit)
                                formulaResult = GenerateFormulaForMultiChargeCarriers(mfgAlgo, pset, msMsSpectrum, null, negativeCarriers, IonPolarity.Negative, usePeakMzs);
                            else
                                formulaResult = GenerateFormulaForMultiChargeCarriers(mfgAlgo, pset, msSpectrum, msMsSpectrum, negativeCarriers, IonPolarity.Negative, usePeakMzs);
                        }

                        // This is the last cancel point. The data model is changed from here on.
                        if (CancelCommandIndicator.Cancel)
                            return;

                        // The compound changes sit between StartDataItemUpdate and
                        // EndDataItemUpdate, so they are recorded in the action collection as one
                        // AddResultToItem action.
                        DataActionItem item = actions.StartDataItemUpdate(DataAction.AddResultToItem, dataComp);
                        compound.ResultList.Add(formulaResult);
                        // A precursor-identification result held on the MS spectrum is copied onto
                        // the compound as well, before UpdateFromResults recomputes the compound
                        // from its result list.
                        if (msSpectrum != null)
                        {
                            IPrecursorIdResults resFormula = msSpectrum.ResultList.ResultOfType(typeof(IPrecursorIdResults)) as IPrecursorIdResults;
                            if (resFormula != null)
                                compound.ResultList.Add(resFormula);
                        }
                        compound.UpdateFromResults();
                        actions.EndDataItemUpdate(item);
                        // After the results are added, the chromatograms are correlated by peak
                        // label, the FX data is set from the compound label, the description is
                        // refreshed and the item is marked as needing a save.
                        CorrelateCompoundChromByPkLabel(dataComp, actions);
                        SetCpdFXDataWithCpdlabel(dataComp, actions);
                        m_DataHierarchy.RefreshDescription(dataComp, actions);
                        m_DataHierarchy.SetSaveNeeded(dataComp, true, actions);

                        // The same formula result is also attached to the spectrum items that
                        // GetCompoundSpectraForMFG reported, each inside its own update pair.
                        if (existingMsItem != null)
                        {
                            item = actions.StartDataItemUpdate(DataAction.AddResultToItem, existingMsItem);
                            msSpectrum.ResultList.Add(formulaResult);
                            actions.EndDataItemUpdate(item);
                            // The MS spectrum item also gets its predicted formula pattern set up
                            // from the new result through its analysis's business manager.
                            GetAnalysis(existingMsItem.DataSourceID).DataBusinessManager.SetupSpectrumPredicatedFormulaPattern(existingMsItem, actions);
                            m_DataHierarchy.SetSaveNeeded(existingMsItem, true, actions);
                        }
                        if (existingMsMsItem != null)
                        {
                            item = actions.StartDataItemUpdate(DataAction.AddResultToItem, existingMsMsItem);
                            msMsSpectrum.ResultList.Add(formulaResult);
                            actions.EndDataItemUpdate(item);
                            m_DataHierarchy.SetSaveNeeded(existingMsMsItem, true, actions);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Skip messages are shown only when no compound at all reached formula generation.
                // A run that processed at least one compound stays silent about the ones it
                // skipped.
                if (skippedCpdWhy.Count > 0 && doneManual == false)
                {
                    if (skippedCpdWhy.Contains(WhatToDoWithCpd.SkipIt_OldResult))
                        actions.AddUserMessage(new QualUserMessage(QualMessage.MFG_Failed_MissingInfo));
                    if (skippedCpdWhy.Contains(WhatToDoWithCpd.SkipIt_WrongCpdType))
                        actions.AddUserMessage(new QualUserMessage(QualMessage.MFG_Not_AllowedOnDeconvolutedCompounds));
                }
            }
            finally
            {
                // Reported from the finally block, so progress reaches 100 on normal completion,
                // on cancel and when an exception escapes the loop.
                progress.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }

        /// <summary>
        /// Gets the manual MFG pset.
        /// </summary>
        /// <returns></returns>
        IPSetFormulaCalculator GetManualMfgPSet()
        {
            IPSetFormulaCalculator pSet = null;
            string desc = this.Description;

            // A description of 6 characters or fewer cannot hold both XXX markers plus a formula,
            // so manual mode is off.
            if (Description == null || Description.Length <= 6)
                return null;

            // The text must start with XXX, and the first XXX found from index 3 onward must be
            // the closing one. For "XXXC6H6XXX", which has length 10, IndexOf from 3 gives 7,
            // which equals 10 - 3.
            if (desc.IndexOf("XXX", 0) != (0) || desc.IndexOf("XXX", 3) != (desc.Length - 3))
                return null;

            // Trim removes every leading and trailing X, so "XXXC6H6XXX" becomes "C6H6".
            desc = desc.Trim('X');

            // A formula that Molecule.Parse rejects turns manual mode off instead of raising an
            // error.
            Molecule sg = Molecule.Parse(desc);
            if (sg == null)
                return null;

            // Works on a clone, so the method's formula calculator parameters are not altered. The
            // DBE, mass-error, score and hit-count limits are all switched off so that the target
            // formula cannot be filtered out of the results.
            pSet = m_AppManager[QualDAMethod.ParamKeyFormulaCalculator].Clone() as IPSetFormulaCalculator;
            pSet.TargetFormula = desc;
            pSet.FilterOnDBE = false;
            pSet.FilterOnMassError = false;
            pSet.FilterOnScore = false;
            pSet.LimitNumberOfHits = false;
            ((PSetFormulaCalculator)pSet).IncludeTargetFormulaInResults = true;
            return pSet;
        }

        /// <summary>
        /// Determines if the spectrum has high mass accuracy.
        /// </summary>
        /// <param name="ms">The ms.</param>
        /// <returns></returns>
        static bool SpectrumHasHighMassAccuracy(IMassSpectrum ms)
        {
            // A null spectrum counts as not accurate. MFGCompound only tests spectra that are
            // present, so absence alone does not skip a compound.
            if (ms == null)
                return false;
            // One decimal digit of m/z precision or fewer is treated as unit-mass data and
            // rejected.
            if (ms.XUnitsAndPrecision.PrecisionDigits <= 1)
                return false;
            // Should be OK, check types..
            IMassSpecDescription desc = ms.Description;
            // Molecular spectrum types pass at once. Any other type passes only when the spectrum
            // was produced by the fit, mxt or fbi mining algorithm.
            switch (desc.SpecType)
            {
                case SpecType.Molecular:
                case SpecType.AverageMolecular:
                case SpecType.TrueMolecular:
                    return true;
                default:
                    {
                        // I'm not sure about this workaround.
                        // I noticed that even though the FbI terminator peak information was cleared
                        // when the term peak was paged out, the peak label wasn't cleared, so when I paged
                        // back in, it was an apparent term peak (Since peak label isn't serialized.) 
                        // and I didn't re-extract spectra. ... my workaround is to not depend on the
                        // peak label for these auto-generated spectra.. seems to work!
                        if (ms.Description.CpdMiningAlgorithm == CpdMiningAlgorithm.fit
                            || ms.Description.CpdMiningAlgorithm == CpdMiningAlgorithm.mxt
                            || ms.Description.CpdMiningAlgorithm == CpdMiningAlgorithm.fbi)
                            return true;
                        return false;
                    }
            }
        }

        /// <summary>
        /// Gets the extract actions.
        /// </summary>
        /// <param name="diCompound">The di compound.</param>
        /// <param name="existingMsSpectrum">The existing ms spectrum.</param>
        /// <param name="existingMsMsSpectrum">The existing ms ms spectrum.</param>
        /// <param name="needMsSpectrum">if set to <c>true</c> [need ms spectrum].</param>
        /// <param name="needMsMsSpectrum">if set to <c>true</c> [need ms ms spectrum].</param>
        /// <returns></returns>
        WhatToDoWithCpd GetNeededDataObjectTypesForMFG(
            DataItem diCompound,

            IMassSpectrum existingMsSpectrum,
            IMassSpectrum existingMsMsSpectrum,

            out bool needMsSpectrum,
            out bool needMsMsSpectrum)
        {
            // canDo defaults to DoMFG and both flags start false. Each branch below either keeps
            // that default, sets a skip reason, or lists the spectra to fetch.
            WhatToDoWithCpd canDo = WhatToDoWithCpd.DoMFG;

            needMsSpectrum = false;
            needMsMsSpectrum = false;

            ICompound compound = diCompound.InnerDataObject as ICompound;

            // The compound's finding-algorithm types decide the case. No type means a compound
            // whose finding algorithm is not recorded, and more than one type is rejected.
            List<Type> formulaGenerationAlgoTypes = compound.GetFindCompoundAlgorithmTypes();

            // Without an algorithm type, the compound is skipped unless its existing spectra show
            // which kind it is.
            if (formulaGenerationAlgoTypes.Count == 0)
            {
                // we want to allow ass'n and spectra changed to deconvoluted compounds.    
                canDo = WhatToDoWithCpd.SkipIt_OldResult; // changed B.08 Do not duplicate the spectra in compound, subsequently, when in different ms source contexts

                // As long as we are not MS we can continue(scans are too abundant to reload via spectral abund).
                if (existingMsSpectrum != null && existingMsMsSpectrum == null)
                {
                    IMassSpecDescription msDesc = existingMsSpectrum.Description;
                    // A lone MS spectrum from the ast algorithm is accepted only if its first peak
                    // carries a MassRecordId. Otherwise the skip reason stays in place.
                    if (msDesc != null && msDesc.CpdMiningAlgorithm == CpdMiningAlgorithm.ast)
                    {
                        IPeakList msPeaks = existingMsSpectrum.PeakList;
                        // With no algorithm type and an MSMS spectrum the tests below will be false (we don't know which type)
                        // with no MS and an MSMS spectrum (how?) the tests below will be false (we don't know which type)
                        // with no mass records, we'll go back  to extract a good spectrum.
                        if (msPeaks != null && msPeaks.Count > 0 && ((IResultAttributes)msPeaks[0]).HasValue(ResultAttribute.MassRecordId))
                        {
                            needMsSpectrum = true;
                            canDo = WhatToDoWithCpd.DoMFG; // specifically no algorithm type.
                        }
                    }
                }
                else if (existingMsSpectrum != null && existingMsMsSpectrum != null)
                {
                    // When both spectra already exist, both are marked as needed and MFG proceeds.
                    needMsSpectrum = true;
                    needMsMsSpectrum = true;
                    canDo = WhatToDoWithCpd.DoMFG; // some compounds (mfe, for example) have spectra but no algotype
                }
            }
            else
            {
                // The exception ends only the current compound in MFGCompound, because that loop
                // catches everything.
                if (formulaGenerationAlgoTypes.Count > 1)
                    throw new Exception("CmdEFGCompound is not prepared to deal with compounds produced by multiple aglorithms!");

                if (formulaGenerationAlgoTypes.Count > 0)
                {
                    Type formulaGeneratingAlgoType = formulaGenerationAlgoTypes[0];

                    // Protein and MRM compounds are never formula-generated, and the method
                    // returns before any spectrum need is set.
                    if (formulaGeneratingAlgoType == typeof(FindCpdsProtein) || formulaGeneratingAlgoType == typeof(FindCompoundsByMRM))
                    {
                        canDo = WhatToDoWithCpd.SkipIt_WrongCpdType;
                        return canDo;
                    }
                    else if (formulaGeneratingAlgoType == typeof(FindCpdsByFormula))
                    {
                        canDo = WhatToDoWithCpd.SkipIt_WrongCpdType;
                        // Compounds found by formula are processed only when they have an adduct
                        // m/z and a non-empty target formula without "<". Otherwise the skip
                        // reason stays.
                        if (compound.HasValue(ResultAttribute.IonAdductMZ))
                        {
                            string targetMf = compound.TargetMolecularFormula;
                            if (targetMf.Length > 0 && targetMf.Contains("<") == false)
                            {
                                needMsSpectrum = true;
                                needMsMsSpectrum = true;
                                canDo = WhatToDoWithCpd.DoMFG;
                            }
                        }
                    }
                    else if (formulaGeneratingAlgoType == typeof(CefImportExport)
                        || formulaGeneratingAlgoType == typeof(CmdFindCompoundsByIntegration)
                        || formulaGeneratingAlgoType == typeof(AMDISAlgorithm))
                    {
                        // These algorithm types need only the MS spectrum.
                        needMsSpectrum = true;
                    }
                    else if (formulaGeneratingAlgoType == typeof(FindCpdsMassHunter)
                            || formulaGeneratingAlgoType == typeof(FindCpdsAutoMsMs)
                            || formulaGeneratingAlgoType == typeof(FindCpdsManualMsMs)
                            || formulaGeneratingAlgoType == typeof(CmdFindBySpectrum))
                    {
                        // These types, and any unlisted type in the else branch, need both MS and
                        // MS/MS spectra.
                        needMsSpectrum = true;
                        needMsMsSpectrum = true;
                    }
                    else
                    {
                        needMsSpectrum = true;
                        needMsMsSpectrum = true;
                    }


                    // An MS/MS need is dropped for data files acquired as MS only. If the
                    // compound's analysis cannot be found, the flags are returned unchanged.
                    if (needMsMsSpectrum)
                    {
                        // make sure the catcher didn't give is an MS
                        Analysis tempAnalysis = GetAnalysis(diCompound.DataSourceID);
                        if (tempAnalysis == null)
                            return canDo; // this is very unlikely. how would someone delete the data source and not the node?
                        if (tempAnalysis.DataAccess.FileInformation.MSScanFileInformation.MSLevel == MSLevel.MSOnly)
                            needMsMsSpectrum = false; // Ok fallout mode
                    }
                }
            }

            // Reaching here with SkipIt_OldResult means that no existing spectrum combination
            // could identify the compound.
            return canDo;
        }

        /// <summary>
        /// Db search a generic wrapper.
        /// </summary>
        /// <param name="selectednodes">The selectednodes.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="actions">The actions.</param>
        protected void DBSearchCompound(DataItem[] selectednodes, LimitProgressTracker progress, ActionItemCollection actions)
        {
            // Passing null makes the main overload create a default CpdDatabase.
            DBSearchCompound(null, selectednodes, progress, actions);
        }
        /// <summary>
        /// DB search a generic wrapper.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="selectednodes">The selectednodes.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="actions">The actions.</param>
        protected void DBSearchCompound(ICpdDatabase database, DataItem[] selectednodes, LimitProgressTracker progress, ActionItemCollection actions)
        {
            // Same integer block split as MFG, but there is no midpoint report. Only an
            // interruptible database advances startingPercent, by half a block for each compound.
            int startingPercent = 0;
            int blockSize = 0;

            if (selectednodes.Length > 0)
                blockSize = 100 / selectednodes.Length;

            progress.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

            try
            {
                StringBuilder msMsg = new StringBuilder();
                StringBuilder msMsMsg = new StringBuilder();

                // When no database is given, a single new CpdDatabase is created here and reused
                // for every selected compound.
                if (database == null)
                    database = new CpdDatabase();

                // The database location parameters are read once and passed to every DoCpdDBSearch
                // call.
                IPSetCpdDatabase psetCpdDb = m_AppManager[QualDAMethod.ParamKeyCpdDBLocation] as IPSetCpdDatabase;
                for (int i = selectednodes.GetLowerBound(0); i <= selectednodes.GetUpperBound(0); i++)
                {
                    if (CancelCommandIndicator.Cancel)
                        return;

                    DataItem diCompound = selectednodes[i];
                    // Save this off so I don't have to recalculate it all the time.
                    string msgPrefix = new QualUserMessage(QualMessage.Prefix_0, diCompound.Description).Message;

                    AlgorithmProgressTracker cpdDbTracker = null;

                    // Let the algorithm listen to progress and cancel
                    IInterruptAlgorithm iAlgo = database as IInterruptAlgorithm;
                    // The tracker maps the database's progress onto half of this compound's block.
                    // With 2 compounds, blockSize 50, the first range is 0..25.
                    if (iAlgo != null)
                    {
                        int tempEnd = startingPercent + ((blockSize) / 2);

                        iAlgo.CancelIndicator = CancelCommandIndicator;
                        cpdDbTracker = new AlgorithmProgressTracker(m_AppManager, iAlgo, startingPercent, tempEnd);
                        cpdDbTracker.MessagePrefix = msgPrefix;
                        startingPercent = tempEnd;
                    }
                    if (CancelCommandIndicator.Cancel)
                        return;

                    ICpdDbSearchResults cpdDbResult = null;
                    // DoCpdDBSearch appends failure text to msMsg and msMsMsg. A thrown exception
                    // skips only this compound, with no message of its own.
                    try
                    {
                        cpdDbResult = DoCpdDBSearch(database, diCompound, actions, msMsg, msMsMsg, psetCpdDb);
                    }
                    catch (Exception)
                    {
                        continue; // need to slog through the rest of the compounds
                    }

                    // A null result leaves the compound untouched.
                    if (cpdDbResult != null)
                    {
                        // This is the final check and cancel... after this point, we can no longer cancel this  We will start to change the data model
                        // This is NOT giving any control to the algo that would just tell us it's done, we can't really abort, it's OK here, 
                        // because we won't have a corrupt data model.

                        if (CancelCommandIndicator.Cancel)
                            return;

                        // The compound gets the result inside an AddDbSearchResultToItem update
                        // pair. UpdateFromResults then recomputes it from its result list.
                        DataActionItem item = actions.StartDataItemUpdate(DataAction.AddDbSearchResultToItem, diCompound);

                        ICompound compound = diCompound.InnerDataObject as ICompound;
                        compound.ResultList.Add(cpdDbResult);
                        compound.UpdateFromResults();

                        actions.EndDataItemUpdate(item);

                        m_DataHierarchy.SetSaveNeeded(diCompound, true, actions);
                        m_DataHierarchy.RefreshDescription(diCompound, actions);

                        DataItem msMsItem = null;
                        DataItem msItem = null;
                        IMassSpectrum msSpectrum = null;
                        IMassSpectrum msMsSpectrum = null;
                        // GetCompoundSpectra fills the spectra and items by ref. Its third
                        // argument is msMsItem and its fourth is msItem.
                        GetCompoundSpectra(diCompound, ref msSpectrum, ref msMsSpectrum, ref msMsItem, ref msItem);

                        // The result is also added to msSpectrum's result list, inside its own
                        // update pair, whenever msMsItem was filled.
                        if (msMsItem != null)
                        {
                            item = actions.StartDataItemUpdate(DataAction.AddDbSearchResultToItem, msMsItem);
                            msSpectrum.ResultList.Add(cpdDbResult);
                            actions.EndDataItemUpdate(item);
                        }

                        // As in MFG, the chromatograms are correlated and the FX data is set from
                        // the compound label after the result is in place.
                        CorrelateCompoundChromByPkLabel(diCompound, actions);
                        SetCpdFXDataWithCpdlabel(diCompound, actions);
                        
                    }
                }
                string msCheck = msMsg.ToString();
                string msMsCheck = msMsMsg.ToString();
                // Failures are gathered over the whole selection and reported once. The MS/MS text
                // is appended as a new line after the MS text in a single
                // CpdDBSerachfailedForCpds_0 message.
                if (msCheck != string.Empty || msMsCheck != string.Empty)
                {
                    msMsg.AppendLine(msMsMsg.ToString());
                    QualUserMessage message = new QualUserMessage(QualMessage.CpdDBSerachfailedForCpds_0, msMsg.ToString());
                    actions.AddUserMessage(message);
                }
            }
            finally
            {
                // The finally block reports the End stage at 100 on normal completion, on cancel
                // and when an exception escapes.
                progress.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }
        #endregion
        #endregion
    }
}
