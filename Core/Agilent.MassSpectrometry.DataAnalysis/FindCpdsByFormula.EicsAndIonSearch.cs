/*
 * Prepares the ions to search for in formula-based compound finding and turns chromatogram peaks
 * into scored hits. AddIsotopeDistribution fills each ion species with predicted peaks.
 * AddEicMzValues then picks that species' extraction m/z values, pools them into one list per
 * polarity and marks the target TargetsPrepared, so both steps skip it on later calls. Parameter
 * builders configure chromatogram extraction from the shared m_fbfp settings or from a found
 * compound's saved details. After EIC peaks are found, InitializeHitsFromEicPeaks makes one hit
 * per peak, ExtractHitSpectra reads spectra for them, FindAndScoreIons keeps the spectrum with the
 * higher SNR and scores its ion evidence, and UpdateRawSpectraAfterScoring drops, re-reads as
 * profile, or clips the kept spectra.
 */
using System;
using System.Collections.Generic;
using BaseCommon;
using BaseDataAccess;
using CoreDataAccess;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.BinaryXmlSerializer;
using Agilent.MassSpectrometry.DataAccess.Common;
using Agilent.MassSpectrometry.DataAccess.BdaTof;
using Agilent.MassSpectrometry.Informatics.LwDbToIcd;
using Agilent.MassSpectrometry.DataAnalysis.LwWrappers;
namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        //*** private methods ***
        private void AddIsotopeDistribution(List<FbfTarget> targets)
        {
            // Only targets below TargetsPrepared are filled, so a target already prepared by
            // AddEicMzValues is not recomputed; IonPattern targets are skipped entirely.
            foreach (FbfTarget tgt in targets)
            {
                if (tgt.Stage < FbfProcessingStage.TargetsPrepared && tgt.TargetType != TargetType.IonPattern)
                {
                    try
                    {
                        int i;

                        // Walks the list backwards so that RemoveAt(i) only shifts entries that
                        // were already visited.
                        for (i = tgt.PosIonTargets.Count - 1; i >= 0; i--)
                        {
                            IonSpeciesTarget ionTgt = tgt.PosIonTargets[i];
                            // A species that already has predicted peaks is left as is, which
                            // keeps repeated calls from recomputing or overwriting it.
                            if (ionTgt.PredictedPeaks.Count <= 0)
                            {
                                // With a formula, the full isotope cluster is predicted and BaseMz
                                // becomes the m/z at the cluster's tallest point; a null pattern
                                // means the calculation reported its isotope error, and the
                                // species is removed from the target.
                                if (tgt.Formula.Length > 0)
                                {
                                    IsotopePattern isotopePattern = CalculateIsotopePattern(tgt.Formula, ionTgt.SpeciesString);
                                    ionTgt.PredictedPeaks.Clear();
                                    if (isotopePattern != null)
                                    {
                                        ionTgt.PredictedPeaks.AddRange(isotopePattern.Peaks);
                                        ionTgt.BaseMz = isotopePattern.MZAtClusterMaxHeight;
                                    }
                                    else
                                    {
                                        tgt.PosIonTargets.RemoveAt(i);
                                    }
                                }
                                else if (!Double.IsNaN(tgt.NeutralMass))
                                {
                                    // Without a formula but with a neutral mass, one monoisotopic
                                    // peak of height 1 is predicted; with neither, the predicted
                                    // peaks stay empty and BaseMz keeps its prior value.
                                    ISpeciesDefinition speciesDefinition = SpeciesDefinition.Parse(ionTgt.SpeciesString);
                                    ionTgt.BaseMz = MSCalculator.CalculateMonoisotopicMZ(tgt.NeutralMass,
                                        speciesDefinition);
                                    SpectralPeak peak = new SpectralPeak(ionTgt.BaseMz, 1.0f);
                                    ionTgt.PredictedPeaks.Clear();
                                    ionTgt.PredictedPeaks.Add(peak);
                                }
                            }
                        }

                        // Same steps as the positive list, applied to the negative-polarity
                        // species.
                        for (i = tgt.NegIonTargets.Count - 1; i >= 0; i--)
                        {
                            IonSpeciesTarget ionTgt = tgt.NegIonTargets[i];
                            if (ionTgt.PredictedPeaks.Count <= 0)
                            {
                                if (tgt.Formula.Length > 0)
                                {
                                    IsotopePattern isotopePattern = CalculateIsotopePattern(tgt.Formula, ionTgt.SpeciesString);
                                    ionTgt.PredictedPeaks.Clear();
                                    if (isotopePattern != null)
                                    {
                                        ionTgt.PredictedPeaks.AddRange(isotopePattern.Peaks);
                                        ionTgt.BaseMz = isotopePattern.MZAtClusterMaxHeight;
                                    }
                                    else
                                    {
                                        tgt.NegIonTargets.RemoveAt(i);
                                    }
                                }
                                else if (!Double.IsNaN(tgt.NeutralMass))
                                {
                                    ISpeciesDefinition speciesDefinition = SpeciesDefinition.Parse(ionTgt.SpeciesString);
                                    ionTgt.BaseMz = MSCalculator.CalculateMonoisotopicMZ(tgt.NeutralMass,
                                        speciesDefinition);
                                    SpectralPeak peak = new SpectralPeak(ionTgt.BaseMz, 1.0f);
                                    ionTgt.PredictedPeaks.Clear();
                                    ionTgt.PredictedPeaks.Add(peak);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string msg = ex.Message;
                        // The bare throw rethrows the original exception with its stack trace
                        // unchanged.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Must run after AddIsotopeDistribution, because it reads the predicted peaks that step
        /// fills and then moves the target to TargetsPrepared, which ends that step's work on it
        /// too.
        /// </summary>
        private void AddEicMzValues(List<FbfTarget> targets)
        {
            foreach (FbfTarget tgt in targets)
            {
                if (tgt.Stage < FbfProcessingStage.TargetsPrepared)
                {
                    // A fresh list replaces any earlier one; values from all species are appended
                    // in order with no merging, so two species with the same m/z contribute it
                    // twice.
                    tgt.PosEicRtMzRanges.MzList = new List<double>();
                    foreach (IonSpeciesTarget ionTgt in tgt.PosIonTargets)
                    {
                        AddEicMzValues(ionTgt);
                        tgt.PosEicRtMzRanges.MzList.AddRange(ionTgt.EicMzList);
                    }

                    tgt.NegEicRtMzRanges.MzList = new List<double>();
                    foreach (IonSpeciesTarget ionTgt in tgt.NegIonTargets)
                    {
                        AddEicMzValues(ionTgt);
                        tgt.NegEicRtMzRanges.MzList.AddRange(ionTgt.EicMzList);
                    }

                    // Set only after both polarity lists are rebuilt, so a target interrupted
                    // midway is redone in full on the next call.
                    tgt.Stage = FbfProcessingStage.TargetsPrepared;
                }
            }
        }

        /// <summary>
        /// Chooses the m/z values one species is extracted at and writes them into its EicMzList,
        /// replacing earlier contents.
        /// </summary>
        private void AddEicMzValues(IonSpeciesTarget ionTgt)
        {
            List<double> mzList = ionTgt.EicMzList;
            mzList.Clear();

            // With no predicted peaks the list holds only BaseMz, which is whatever
            // AddIsotopeDistribution left there.
            if (ionTgt.PredictedPeaks.Count == 0)
            {
                mzList.Add(ionTgt.BaseMz);
            }
            else if (ionTgt.PredictedPeaks.Count == 1)
            {
                mzList.Add(ionTgt.PredictedPeaks[0].CentroidMZ);
            }
            else
            {
                // Works on a copy so sorting does not reorder the species' own PredictedPeaks.
                List<SpectralPeak> peakList = new List<SpectralPeak>(ionTgt.PredictedPeaks);
                peakList.Sort(new SpectralPeakHeightComparer());
                double totalHeight = 0.0;
                foreach (SpectralPeak peak in peakList)
                {
                    totalHeight += peak.Height;
                }
                double heightLimit = m_fbfp.MinEicClusterFraction * totalHeight;
                double currentHeight = 0.0;
                int clusterCount = 0;
                // Takes peaks from the end of the sorted copy and stops once their summed height
                // exceeds MinEicClusterFraction of the total or MaxEicClusterIons peaks were
                // taken; the peak that crosses the limit is still kept. Example with heights 100,
                // 60, 20 at the end-first order and fraction 0.7: total 180, limit 126; after 100
                // the sum is 100, after 60 it is 160 > 126, so two m/z values are used.
                for (int i = peakList.Count - 1; i >= 0; i--)
                {
                    SpectralPeak peak = peakList[i];
                    mzList.Add(peak.CentroidMZ);
                    currentHeight += peak.Height;
                    if (currentHeight > heightLimit)
                        break;
                    // Counted after the add, so a MaxEicClusterIons of 1 keeps exactly one m/z.
                    if (++clusterCount >= m_fbfp.MaxEicClusterIons)
                        break;
                }
                // The chosen values end up in ascending m/z order, not in height order.
                mzList.Sort();
            }
        }

        private IsotopePattern CalculateIsotopePattern(String neutralFormula, String speciesString)
        {
            ISpeciesDefinition speciesDefinition = null;
            try
            {
                // A species string that fails to parse falls back to a default SpeciesDefinition
                // instead of aborting the target.
                speciesDefinition = SpeciesDefinition.Parse(speciesString);
            }
            catch
            {
                speciesDefinition = new SpeciesDefinition();
            }

            // All calculations now using a simple, fixed-width peak shape model

            IIonSpeciesDetails ionDetails = speciesDefinition;
            IFunction pkWidthModel = new SimplePkWidthModel();

            // MSDA marks isotope calculation errors as User Messages - we really just need
            // to know whether or not we are able to compute isotope clusters, in the event
            // of failure, we can usually just use a monoisotopic predicted cluster
            try
            {
                // The pattern is computed from the neutral formula plus the ion's species details,
                // using the fixed-width peak model built above.
                return MSCalculator.CalculateIsotopePattern(neutralFormula, ionDetails, pkWidthModel);

            }
            catch (MSDAApplicationException ex)
            {
                if (ex.UserMessages != null && ex.UserMessages.Length > 0)
                {
                    // Only the first user message is checked; message id 1 turns into a null
                    // result, which AddIsotopeDistribution treats as "drop this species". Any
                    // other failure is rethrown.
                    int mid = Convert.ToInt32(ex.UserMessages[0].MessageId);
                    if (mid == 1) // Error computing isotope pattern
                        return null;
                }

                throw;
            }
        }

        /// <summary>
        /// Builds the single-EIC parameter set from the shared m_fbfp settings on top of the
        /// defaults from BaseEicPSet.
        /// </summary>
        private IPSetExtractChrom CreateEicPSet()
        {
            IPSetExtractChrom psetEic = BaseEicPSet();
            psetEic.DesiredMSStorage = m_fbfp.ChromStorageType;
            psetEic.SingleMzExpansionMode = m_fbfp.SingleMzExpansionMode;

            // NaN means the setting is absent; a set value becomes a zero-width range centred on
            // it, pinning extraction to that exact collision energy or fragmentor voltage.
            if (!Double.IsNaN(m_fbfp.Low_CE))
            {
                psetEic.CollisionEnergy = new CenterWidthRange(m_fbfp.Low_CE, 0);
            }

            if (!Double.IsNaN(m_fbfp.Low_FV))
            {
                psetEic.FragmentorVoltage = new CenterWidthRange(m_fbfp.Low_FV, 0);
            }

            // Only the width fields of the chosen expansion mode are copied; any other mode value
            // throws ArgumentException.
            switch (psetEic.SingleMzExpansionMode) 
            {
               case SingleMzExpansionMode.Da_Asymmetrical:
                  psetEic.AsymmetricMzWidthLow = m_fbfp.AsymMzWidthLow;
                  psetEic.AsymmetricMzWidthHigh = m_fbfp.AsymMzWidthHigh;
                  break;
               case SingleMzExpansionMode.Da_Symmetrical:
                  psetEic.SingleMzWidth = m_fbfp.SingleMzWidth;
                  break;
               case SingleMzExpansionMode.Ppm_Symmetrical:
                  psetEic.SinglePpmWidth = m_fbfp.SinglePpmWidth;
                  break;
               default:
                  throw new ArgumentException("Invalid SingleMzExpansionMode");
            }

            return psetEic;
        }

        /// <summary>
        /// Builds the filter and widths for reading many EICs in one call: MS1 scans, cycle-summed,
        /// both polarities, and one chromatogram per m/z set rather than one for all masses.
        /// </summary>
        private IBDAMultiEicParameters CreateMultiEicParameters()
        {
            IBDAChromFilter chromCommon = new BDAChromFilter();
            chromCommon.ChromatogramType = ChromType.ExtractedIon;
            chromCommon.DesiredMSStorageType = m_fbfp.ChromStorageType;
            chromCommon.DoCycleSum = true;
            chromCommon.ExtractOneChromatogramPerScanSegment = false;
            chromCommon.IonizationMode = IonizationMode.Unspecified;
            // Mixed polarity is the default here; ReextractEIC overrides it with one polarity
            // before reading.
            chromCommon.IonPolarityFilter = IonPolarity.Mixed;
            chromCommon.MSLevelFilter = MSLevel.MS;
            chromCommon.MSScanTypeFilter = MSScanType.Scan;
            chromCommon.CollisionEnergy = null;
            chromCommon.FragmentorVoltage = null;

            // Collision energy and fragmentor voltage are restricted only for all-ions data when
            // bFbFAllSpectra is off; otherwise both stay null as set above.
            if (m_fbfp.bAllIonsData && !m_fbfp.bFbFAllSpectra) {
                if (!Double.IsNaN(m_fbfp.Low_CE))
                {
                    chromCommon.CollisionEnergy = new CenterWidthRange (m_fbfp.Low_CE, 0.0);
                }
                if (!Double.IsNaN(m_fbfp.Low_FV))
                {
                    chromCommon.FragmentorVoltage = new CenterWidthRange(m_fbfp.Low_FV, 0.0);
                }
            }
            chromCommon.SingleChromatogramForAllMasses = false;

            IBDAMultiEicParameters multiEicParameters = new BDAMultiEicParameters();
            multiEicParameters.ChromFilter = chromCommon;
            multiEicParameters.MzExpansionMode = m_fbfp.SingleMzExpansionMode;

            // Mirrors the switch in CreateEicPSet: the widths of the chosen mode are copied from
            // m_fbfp, and an unknown mode throws ArgumentException.
            switch (multiEicParameters.MzExpansionMode)
            {
                case SingleMzExpansionMode.Da_Asymmetrical:
                    multiEicParameters.AsymmetricMzWidthLow = m_fbfp.AsymMzWidthLow;
                    multiEicParameters.AsymmetricMzWidthHigh = m_fbfp.AsymMzWidthHigh;
                    break;
                case SingleMzExpansionMode.Da_Symmetrical:
                    multiEicParameters.SingleMzExpansionWidth = m_fbfp.SingleMzWidth;
                    break;
                case SingleMzExpansionMode.Ppm_Symmetrical:
                    multiEicParameters.SinglePpmExpansionWidth = m_fbfp.SinglePpmWidth;
                    break;
                default:
                    throw new ArgumentException("Invalid MzExpansionMode");
            }

            return multiEicParameters;
        }

        /// <summary>
        /// Extracts again the EIC of a compound found earlier, for one polarity: the sum over the
        /// m/z values its details keep (negative-polarity values are kept negated), widened as
        /// when it was found, within its retention time window when it had one. Null when the
        /// details keep no m/z value of that polarity.
        /// </summary>
        private IBDAChromData ReextractEIC(IDataAccess dataAccess, CpdDetailsFindByFormula cpdDetails, IonPolarity polarity)
        {
            if (dataAccess == null || cpdDetails == null || cpdDetails.MzRangeCollection == null)
            {
                return null;
            }
            IEicRtMzRanges eicRanges = new EicRtMzRanges();
            eicRanges.MzList = new List<double>();
            foreach (IRange mzRange in cpdDetails.MzRangeCollection)
            {
                // The sign of each stored range's centre marks its polarity. Example: a range from
                // -301.11 to -301.09 has centre -301.10, which is kept as 301.10 only when
                // re-extracting negative ions.
                double center = (mzRange.Start + mzRange.End) / 2.0;
                if (polarity == IonPolarity.Negative && center < 0)
                {
                    eicRanges.MzList.Add(-center);
                }
                else if (polarity == IonPolarity.Positive && center > 0)
                {
                    eicRanges.MzList.Add(center);
                }
            }
            if (eicRanges.MzList.Count == 0)
            {
                return null;
            }
            // NaN bounds are used when the details keep no retention time window.
            eicRanges.RtMin = double.NaN;
            eicRanges.RtMax = double.NaN;
            if (cpdDetails.RTExpansionWidth != null)
            {
                eicRanges.RtMin = cpdDetails.RTExpansionWidth.Start;
                eicRanges.RtMax = cpdDetails.RTExpansionWidth.End;
            }

            IBDAMultiEicParameters multiEicParameters = CreateMultiEicParameters();
            // Polarity and expansion mode from the details replace the defaults so the EIC matches
            // the one the compound was found with.
            multiEicParameters.ChromFilter.IonPolarityFilter = polarity;
            multiEicParameters.MzExpansionMode = cpdDetails.MZExpansionMode;
            // This switch has no default, so for any other mode the widths copied from m_fbfp by
            // CreateMultiEicParameters stay in place; the symmetric modes take their single width
            // from MZWidthLow.
            switch (cpdDetails.MZExpansionMode)
            {
                case SingleMzExpansionMode.Da_Asymmetrical:
                    multiEicParameters.AsymmetricMzWidthLow = cpdDetails.MZWidthLow;
                    multiEicParameters.AsymmetricMzWidthHigh = cpdDetails.MZWidthHigh;
                    break;
                case SingleMzExpansionMode.Da_Symmetrical:
                    multiEicParameters.SingleMzExpansionWidth = cpdDetails.MZWidthLow;
                    break;
                case SingleMzExpansionMode.Ppm_Symmetrical:
                    multiEicParameters.SinglePpmExpansionWidth = cpdDetails.MZWidthLow;
                    break;
            }
            // Exactly one m/z set is requested, so only the first returned chromatogram is used.
            multiEicParameters.EicRtMzList = new List<IEicRtMzRanges>() { eicRanges };
            IBDAChromData[] eics = dataAccess.BaseDataAccess.GetMultipleEicChromatograms(multiEicParameters);
            if (eics == null || eics.Length == 0)
            {
                return null;
            }
            return eics[0];
        }

        /// <summary>
        /// Builds a single summed-chromatogram parameter set from a found compound's details
        /// instead of from m_fbfp, with storage type left Unspecified.
        /// </summary>
        private IPSetExtractChrom CreateEicPSet(CpdDetailsFindByFormula cpdDetails)
        {
            IPSetExtractChrom psetEic = BaseEicPSet();
            psetEic.DesiredMSStorage = DesiredMSStorageType.Unspecified;
            psetEic.SingleMzExpansionMode = cpdDetails.MZExpansionMode;
            psetEic.SingleChromatogram = true;

            // Fragmentor voltage and collision energy are applied only when neither NaN nor
            // negative, each as a min-max range whose ends are equal.
            if (!Double.IsNaN(cpdDetails.FragmentorVoltage) && cpdDetails.FragmentorVoltage >= 0) {
                psetEic.FragmentorVoltage = new MinMaxRange(
                    cpdDetails.FragmentorVoltage, cpdDetails.FragmentorVoltage);
            }
            if (!Double.IsNaN(cpdDetails.CollisionEnergy) && cpdDetails.CollisionEnergy >= 0) {
                psetEic.CollisionEnergy = new MinMaxRange(
                    cpdDetails.CollisionEnergy, cpdDetails.CollisionEnergy);
            }

            // Same width mapping as ReextractEIC, except that an unknown mode throws
            // ArgumentException here.
            switch (psetEic.SingleMzExpansionMode) 
            {
               case SingleMzExpansionMode.Da_Asymmetrical:
                  psetEic.AsymmetricMzWidthLow = cpdDetails.MZWidthLow;
                  psetEic.AsymmetricMzWidthHigh = cpdDetails.MZWidthHigh;
                  break;
               case SingleMzExpansionMode.Da_Symmetrical:
                  psetEic.SingleMzWidth = cpdDetails.MZWidthLow;
                  break;
               case SingleMzExpansionMode.Ppm_Symmetrical:
                  psetEic.SinglePpmWidth = cpdDetails.MZWidthLow;
                  break;
               default:
                  throw new ArgumentException("Invalid SingleMzExpansionMode");
            }

            return psetEic;
        }

        /// <summary>
        /// Defaults shared by both CreateEicPSet overloads: MS1 scans, extracted-ion type, cycle
        /// summing, one chromatogram per scan segment off; callers may override SingleChromatogram.
        /// </summary>
        private IPSetExtractChrom BaseEicPSet()
        {
            IPSetExtractChrom psetEic = new PSetExtractChrom();
            psetEic.MSLevelFilter = MSLevel.MS;
            psetEic.MSScanTypeFilter = MSScanType.Scan;
            psetEic.ChromatogramType = ChromType.ExtractedIon;
            psetEic.DoCycleSum = true;
            psetEic.ExtractOneChromatogramPerScanSegment = false;
            psetEic.SingleChromatogram = false;
            return psetEic;
        }

        /// <summary>
        /// Replaces hitList's contents with one hit per EIC peak, where EicPeakIdx links each hit
        /// back to its peak in pkList and RT is the peak's centre.
        /// </summary>
        private void InitializeHitsFromEicPeaks(ILwChromPeakList pkList, IonPolarity ionPolarity, ref List<FbfHitCandidate> hitList)
        {
            hitList.Clear();

            // With no EIC peaks, manual extraction still gets one hit flagged ErrEicNoPeaks so the
            // target is reported; otherwise the list stays empty.
            if (pkList == null || pkList.Count == 0)
            {
                if (m_fbfp.ManualCpdExtract)
                {
                    FbfHitCandidate hit = new FbfHitCandidate(m_fbfp.MatchScoreDigits);
                    hit.Flags = FbfErrorFlag.ErrEicNoPeaks;
                    hit.IonPolarity = ionPolarity;
                    hitList.Add(hit);
                }
            }
            else
                for (int i = 0; i < pkList.Count; ++i)
                {
                    ILwChromPeak eicPeak = pkList[i];
                    FbfHitCandidate hit = new FbfHitCandidate(m_fbfp.MatchScoreDigits);
                    hit.EicPeakIdx = i;
                    hit.RT = eicPeak.CenterX;
                    hit.Flags = FbfErrorFlag.NoFlags;
                    hit.IonPolarity = ionPolarity;
                    hitList.Add(hit);
                }
        }

        /// <summary>
        /// Reads one spectrum, or a final/foreground pair, for each hit, using the APSE filter and
        /// the hit's EIC peak to build the read parameters.
        /// </summary>
        private void ExtractHitSpectra(List<FbfHitCandidate> hitList, IBDASpecFilter specFilter, 
            IBDAChromData eic, ILwChromPeakList eicPkList)
        {
            if (eic == null || eicPkList == null || eicPkList.Count == 0)
            {
                return;
            }

            // extract spectra for every hit in hitList with
            // a non-negative EicPeakIdx
            IBDADataAccess bda = m_fbfp.DataAccess.BaseDataAccess;
            IBDAConversion bdaConversion = m_fbfp.DataAccess as IBDAConversion;

            for (int i = 0; i < hitList.Count; ++i)
            {
                FbfHitCandidate hit = hitList[i];
                // Hits with a negative EicPeakIdx have no EIC peak to take a spectrum from and are
                // skipped.
                if (hit.EicPeakIdx >= 0)
                {
                    // Hits carrying an EIC error are skipped unless the run is a manual
                    // extraction.
                    if (!HasEicError(hit.Flags) || m_fbfp.ManualCpdExtract)
                    {
                        IBDAPeakSpectrumParameters psetApse = 
                            bdaConversion.ToBdaPeakSpectrumParameters(m_fbfp.ApseFilter, 
                            specFilter, eic, eicPkList, hit.EicPeakIdx);

                        // Dual evaluation needs a background source: the background-treated Final
                        // spectrum becomes Spectrum and the Foreground one becomes AltSpectrum,
                        // and FindAndScoreIons later keeps whichever scores better. Only the first
                        // element of each returned array is used.
                        if (m_fbfp.DualApseEvaluation && m_fbfp.ApseFilter.BackgroundSource != BackgroundSourceType.None)
                        {
                            IBDASpecPair[] specPair = bda.ReadSpectrumPair(psetApse);
                            hit.Spectrum = specPair[0].Final; 
                            hit.AltSpectrum = specPair[0].Foreground;
                        }
                        else
                        {
                            IBDASpecData[] spectrum = bda.ReadSpectrum(psetApse);
                            hit.Spectrum = spectrum[0];
                        }
                    }
                }
            }
        }

        private void FindAndScoreIons(FbfTarget tgt, FbfHitCandidate hit, 
            List<IonSpeciesTarget> ionTgtList, 
            ref ILwMsPeakFinder pkFinder, LwMsUtilities msLwUtils)
        {
            // Evidence is cleared first, so a hit without a spectrum ends with no evidence and no
            // new flags.
            hit.IonEvidenceList.Clear();
            if (hit.Spectrum == null)
            {
                return;
            }

            IBDASpecData spec = hit.Spectrum;
            List<IonSpeciesEvidence> ionEvidenceList = null;
            double snr = -1;
            FbfErrorFlag singleErrFlags = FbfErrorFlag.NoFlags;

            // Ion evidence, error flags and SNR are found for the primary spectrum, then for
            // AltSpectrum with the same target species and peak finder.
            ionEvidenceList = SingleFindIonEvidence(spec, tgt, ionTgtList, msLwUtils, ref pkFinder, ref singleErrFlags, out snr);

            // Dual-APSE handling of Ion Evidence
            IBDASpecData altSpec = hit.AltSpectrum;
            List<IonSpeciesEvidence> ionEvidenceList2 = new List<IonSpeciesEvidence>();
            double snr2 = -1;
            FbfErrorFlag altErrFlags = FbfErrorFlag.NoFlags;

            ionEvidenceList2 = SingleFindIonEvidence(altSpec, tgt, ionTgtList, msLwUtils, ref pkFinder, ref altErrFlags, out snr2);

            // Compare both lists of Ion Evidence and get FlagErrors
            IBDASpecData bestSpecData = spec;
            hit.IonEvidenceList = ionEvidenceList;
            FbfErrorFlag hitErrFlags = singleErrFlags;

            // AltSpectrum wins only with a strictly higher SNR; on a tie the primary spectrum, its
            // evidence and its flags are kept.
            if (snr < snr2)
            {
                bestSpecData = altSpec;
                hit.IonEvidenceList = ionEvidenceList2;
                hitErrFlags = altErrFlags;
                hit.Spectrum = hit.AltSpectrum;
            }

            // Flags are ORed in, so flags set earlier on the hit stay; AltSpectrum is released
            // once the choice is made.
            hit.Flags |= hitErrFlags;
            hit.AltSpectrum = null;
                
            // The base peak is searched in the chosen spectrum only; without one the hit is
            // flagged ErrMsNoPeaks and left unscored.
            ILwMsPeakList basePkList = this.GetBasePeakList(bestSpecData, pkFinder);
            if (basePkList == null || basePkList.Count == 0)
            {
                hit.Flags |= FbfErrorFlag.ErrMsNoPeaks;
                return;
            }

            hit.SpectrumBasePeakMz = basePkList[0].CenterX;
            hit.SpectrumBasePeakAbundance = basePkList[0].Height;

            // Score slot 0 is the base formula and slot k is isoformulaic target k-1; RtScore is
            // indexed the same way. Example: two isoformulaic targets give three scores, reading
            // RtScore[0], RtScore[1] and RtScore[2].
            int numberOfScores = 1;    //  1 for base formula;
            if (tgt.IsoformulaicTargets != null)
            {
                numberOfScores += tgt.IsoformulaicTargets.Count;
            }

            for (int i = 0; i < hit.IonEvidenceList.Count; i++)
            {
                IonSpeciesEvidence ionEvidence = hit.IonEvidenceList[i];
                ionEvidence.MatchScores = new double[numberOfScores];

                double rtScr = Double.NaN;
                if (hit.RtScore != null)
                {
                    rtScr = hit.RtScore[0];
                }
                ComputeOverallScore(ref ionEvidence, 0, rtScr);

                // After the base-formula score, a species carrying any error flag has its
                // SumAbundance set to zero, while its remaining scores are still computed.
                if (HasAnyError(ionEvidence.IonSpeciesTarget.Flags)) ionEvidence.SumAbundance = 0;

                if (tgt.IsoformulaicTargets != null)
                {
                    for (int j = 0; j < tgt.IsoformulaicTargets.Count; j++)
                    {
                        int k = j + 1;

                        rtScr = Double.NaN;
                        if (hit.RtScore != null)
                        {
                            rtScr = hit.RtScore[k];
                        }
                        ComputeOverallScore(ref ionEvidence, k, rtScr);
                    }
                }
            }
        }

        /// <summary>
        /// Runs after scoring, when spectra are no longer needed for evidence: either releases all
        /// of them or keeps them and, depending on settings, re-reads them as profile data and
        /// clips them.
        /// </summary>
        private void UpdateRawSpectraAfterScoring(FbfTarget tgt)
        {
            if (!m_fbfp.ExtractRawSpectrum)
            {
                if (tgt.PosHits != null)
                {
                    foreach (FbfHitCandidate hit in tgt.PosHits)
                    {
                        hit.Spectrum = null;
                        hit.AltSpectrum = null;
                    }
                }
                if (tgt.NegHits != null)
                {
                    foreach (FbfHitCandidate hit in tgt.NegHits)
                    {
                        hit.Spectrum = null;
                        hit.AltSpectrum = null;
                    }
                }
            }
            else
            {
                bool re_extractProfileSpectra = false;
                // Re-reading happens only when profile spectra are preferred, the storage type is
                // Peak or PeakElseProfile, and at least one hit of either polarity holds a
                // peak-detected spectrum.
                if (m_fbfp.PreferProfileRawSpectrum)
                {
                    if (m_fbfp.MsStorageType == DesiredMSStorageType.Peak ||
                        m_fbfp.MsStorageType == DesiredMSStorageType.PeakElseProfile)
                    {
                        if (tgt.PosHits != null)
                        {
                            foreach (FbfHitCandidate hit in tgt.PosHits)
                            {
                                if (hit.Spectrum != null && hit.Spectrum.MSStorageMode == MSStorageMode.PeakDetectedSpectrum)
                                {
                                    re_extractProfileSpectra = true;
                                    break;
                                }
                            }
                        }
                        if (!re_extractProfileSpectra && tgt.NegHits != null)
                        {
                            foreach (FbfHitCandidate hit in tgt.NegHits)
                            {
                                if (hit.Spectrum != null && hit.Spectrum.MSStorageMode == MSStorageMode.PeakDetectedSpectrum)
                                {
                                    re_extractProfileSpectra = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (re_extractProfileSpectra)
                {
                    IBDADataAccess bda = m_fbfp.DataAccess.BaseDataAccess;
                    // Once triggered, every hit with a spectrum is re-read, not only the
                    // peak-detected ones.
                    if (tgt.PosHits != null)
                    {
                        foreach (FbfHitCandidate hit in tgt.PosHits)
                        {
                            if (hit.Spectrum != null)
                            {
                                // The filter is cloned so that switching it to Profile storage
                                // does not alter the filter kept on the existing spectrum.
                                IBDASpecFilter specFilter = (IBDASpecFilter)hit.Spectrum.SpecFilter.Clone();
                                specFilter.DesiredMSStorageType = DesiredMSStorageType.Profile;
                                IBDASpecData[] spectrum = bda.ReadSpectrum(specFilter);
                                if (specFilter != null && spectrum.Length > 0)
                                {
                                    hit.Spectrum = spectrum[0];
                                }
                            }
                        }
                    }
                    if (tgt.NegHits != null)
                    {
                        foreach (FbfHitCandidate hit in tgt.NegHits)
                        {
                            if (hit.Spectrum != null)
                            {
                                IBDASpecFilter specFilter = (IBDASpecFilter)hit.Spectrum.SpecFilter.Clone();
                                specFilter.DesiredMSStorageType = DesiredMSStorageType.Profile;
                                IBDASpecData[] spectrum = bda.ReadSpectrum(specFilter);
                                if (specFilter != null && spectrum.Length > 0)
                                {
                                    hit.Spectrum = spectrum[0];
                                }
                            }
                        }
                    }
                }

                // Clipping runs after any re-read, so the profile spectra are trimmed as well.
                if (m_fbfp.ClipRawSpectrum)
                {
                    TrimSpectrumXRange(tgt.PosHits);
                    TrimSpectrumXRange(tgt.NegHits);
                }
            }
        }

        /// <summary>
        /// Groups peaks that carry an identified ion species by species, spans each group from its
        /// lowest to highest centre m/z, then widens the span. Example: one species' peaks at 200.1
        /// and 201.1 with a Da symmetrical width of 0.5 give 199.6 to 201.6. Ppm and any other mode
        /// throw.
        /// </summary>
        private IRange[] GetMzClipRanges(IMsPeakList pkList)
        {
            Dictionary<string, IMinMaxRange> dict = new Dictionary<string, IMinMaxRange>();
            for (int i = 0; i < pkList.Count; i++)
            {
                IMsPeak pk = pkList[i] as IMsPeak;
                if (pk.HasValue(ResultAttribute.IdentifiedIonSpecies))
                {
                    string key = pk.IonSpecies;
                    double mz = pk.CenterX;
                    if (dict.ContainsKey(key))
                    {
                        IMinMaxRange r = dict[key];
                        if (mz < r.Min)
                        {
                            r.Min = mz;
                        }
                        if (mz > r.Max)
                        {
                            r.Max = mz;
                        }
                    }
                    else
                    {
                        dict.Add(key, new MinMaxRange(mz, mz));
                    }
                }
            }

            List<IRange> r1 = new List<IRange>();
            foreach (KeyValuePair<string, IMinMaxRange> kvp in dict)
            {
                // The dictionary's ranges are widened in place and returned in its enumeration
                // order, one range per species.
                IMinMaxRange r = kvp.Value;
                switch (m_fbfp.RawSpectrumExpansionMode)
                {
                    case SingleMzExpansionMode.Da_Symmetrical:
                        r.Min = r.Min - m_fbfp.ClipRawSpectrumSingleMzWidth;
                        r.Max = r.Max + m_fbfp.ClipRawSpectrumSingleMzWidth;
                        break;
                    case SingleMzExpansionMode.Da_Asymmetrical:
                        r.Min = r.Min - m_fbfp.ClipRawSpectrumAsymWidthLow;
                        r.Max = r.Max + m_fbfp.ClipRawSpectrumAsymWidthHigh;
                        break;
                    case SingleMzExpansionMode.Ppm_Symmetrical:
                    default:
                        throw new Exception("M/Z expansion mode not supported for spectrum clipping!");
                }
                r1.Add(kvp.Value);
            }
            return r1.ToArray();
            
        }

        /// <summary>
        /// Builds the same per-species clip ranges from ion evidence: each evidence's peak list
        /// gives an m/z span, spans of evidence sharing a SpeciesString are merged, and the result
        /// is widened by the raw-spectrum mode.
        /// </summary>
        private IRange[] GetMzClipRanges(List<IonSpeciesEvidence> ionEvidenceList)
        {
            Dictionary<string, IMinMaxRange> dict = new Dictionary<string, IMinMaxRange>();
            foreach (IonSpeciesEvidence ionEvidence in ionEvidenceList)
            {
                ILwMsPeakList pkList = ionEvidence.EvidencePeakList;
                IMinMaxRange mz_r = null;
                for (int i = 0; i < pkList.Count; i++)
                {
                    ILwMsPeak pk = pkList[i];
                    double mz = pk.CenterX;
                    // The first peak seeds the span, so later peaks only ever extend it.
                    if (mz_r == null ) {
                        mz_r = new MinMaxRange(mz, mz);
                    }
                    if (mz < mz_r.Min)
                    {
                        mz_r.Min = mz;
                    }
                    if (mz > mz_r.Max)
                    {
                        mz_r.Max = mz;
                    }
                }
                
                string speciesKey = ionEvidence.IonSpeciesTarget.SpeciesString;
                // Merging takes the lower minimum and higher maximum of the stored and new spans.
                if (dict.ContainsKey(speciesKey))
                {
                    IMinMaxRange r = dict[speciesKey];
                    if (mz_r.Min < r.Min)
                    {
                        r.Min = mz_r.Min;
                    }
                    if (mz_r.Max > r.Max)
                    {
                        r.Max = mz_r.Max;
                    }
                }
                else
                {
                    dict.Add(speciesKey, mz_r);
                }
            }

            List<IRange> r1 = new List<IRange>();
            foreach (KeyValuePair<string, IMinMaxRange> kvp in dict)
            {
                IMinMaxRange r = kvp.Value;
                switch (m_fbfp.RawSpectrumExpansionMode)
                {
                    case SingleMzExpansionMode.Da_Symmetrical:
                        r.Min = r.Min - m_fbfp.ClipRawSpectrumSingleMzWidth;
                        r.Max = r.Max + m_fbfp.ClipRawSpectrumSingleMzWidth;
                        break;
                    case SingleMzExpansionMode.Da_Asymmetrical:
                        r.Min = r.Min - m_fbfp.ClipRawSpectrumAsymWidthLow;
                        r.Max = r.Max + m_fbfp.ClipRawSpectrumAsymWidthHigh;
                        break;
                    case SingleMzExpansionMode.Ppm_Symmetrical:
                    default:
                        throw new Exception("M/Z expansion mode not supported for spectrum clipping!");
                }
                r1.Add(kvp.Value);
            }
            return r1.ToArray();
        }

        /// <summary>
        /// For each hit, one set of clip ranges from its ion evidence is applied to both Spectrum
        /// and AltSpectrum.
        /// </summary>
        private void TrimSpectrumXRange(List<FbfHitCandidate> hitList)
        {
            try
            {
                if (hitList != null)
                {
                    foreach (FbfHitCandidate hit in hitList)
                    {
                        if (hit.Spectrum != null || hit.AltSpectrum != null)
                        {
                            IRange[] xranges = GetMzClipRanges(hit.IonEvidenceList);
                            if (hit.Spectrum != null)
                            {
                                // The flag passed to TrimXRange is true for any storage mode other
                                // than peak-detected.
                                bool z = hit.Spectrum.MSStorageMode != MSStorageMode.PeakDetectedSpectrum;
                                hit.Spectrum.TrimXRange(xranges, z);
                            }
                            if (hit.AltSpectrum != null)
                            {
                                bool z = hit.AltSpectrum.MSStorageMode != MSStorageMode.PeakDetectedSpectrum;
                                hit.AltSpectrum.TrimXRange(xranges, z);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
				_ = ex.Message;
                throw;
            }
        }

        // The projected abundance of 2nd ion will be:
        // Ratio of the observed first ion abundance and the predicted first ion abundance (ratio_1)
        // multiplied by the predicted 2nd ion abundance
        private double ScaledSecondIonAbundance(ILwMsPeakList observedCluster, List<SpectralPeak> predictedPeaks)
        {
            // Returns a nonzero value only when flagSingleIons is set and exactly one peak was
            // observed; predictedPeaks must hold at least one peak.
            if (observedCluster == null) // no observation
            {
                return 0.0;
            }

            if (observedCluster.Count < 1)
            {
                return 0.0;
            } 

            if (!m_fbfp.flagSingleIons || observedCluster.Count >= 2)
            {
                return 0.0;
            }

            double mz = observedCluster[0].CenterX;
            double delta = Math.Abs(mz - predictedPeaks[0].CentroidMZ);

            int predictedPosition = 0;

            // The observed peak is matched to the predicted peak nearest in m/z; on equal distance
            // the earlier one is kept.
            for (int i = 1; i < predictedPeaks.Count; ++i)
            {
                double newDelta = Math.Abs(mz - predictedPeaks[i].CentroidMZ);
                if (newDelta < delta)
                {
                    delta = newDelta;
                    predictedPosition = i;
                }
            }

            int secondIndex = -1;
            float secondHeight = 0.0f;

            // The second ion is the tallest predicted peak other than the matched one; if no other
            // peak has height above zero, the result is zero.
            for (int j = 0; j < predictedPeaks.Count; ++j)
            {
                if (j != predictedPosition && predictedPeaks[j].Height > secondHeight)
                {
                    secondIndex = j;
                    secondHeight = predictedPeaks[j].Height;
                }
            }

            if (secondIndex < 0)
            {
                return 0.0;
            }

            // Example: an observed height of 500 matched to a predicted height of 100, with the
            // tallest other predicted peak at 40, gives 500 / 100 * 40 = 200.
            double firstRatio = observedCluster[0].Height / predictedPeaks[predictedPosition].Height;
            return firstRatio * predictedPeaks[secondIndex].Height;
        }

        /// <summary>
        /// Maps the chosen integrator algorithm to a new integrator instance; unsupported choices
        /// report Msg_FbF_IntegratorNotSupported through ThrowUserMessage and yield null.
        /// </summary>
        private ILwIntegrator InitChromPeakFinder(IntegratorAlgorithm algoChoice)
        {
            IntegratorAlgorithm useAlgoType = algoChoice;
            switch (algoChoice)
            {
                case IntegratorAlgorithm.RTMSE_MS:
                    return new LwOriginalMsMsInt();
                case IntegratorAlgorithm.RTMSE_LcSignalFlatBase:
                    return new LwLcMsMsIntFlatBase();
                case IntegratorAlgorithm.RTMSE_LcSignalCurvedBase:
                    return new LwLcMsMsIntCurvedBase();
                case IntegratorAlgorithm.RTMSE_GcSignalFlatBase:
                    return new LwGcMsIntFlatBase();
                case IntegratorAlgorithm.RTMSE_GcSignalCurvedBase:
                    return new LwGcMsIntCurvedBase();
                case IntegratorAlgorithm.RTE:
                    return new LwIntegratorGeneral();
                case IntegratorAlgorithm.Agile:
                    return new LwAgileIntegratorWrapper(AgileIntegratorVersion.Xcalibur);
                case IntegratorAlgorithm.Agile2:
                    return new LwAgileIntegratorWrapper(AgileIntegratorVersion.AgileIntegrator2);
                case IntegratorAlgorithm.ChemStation:
                    return new LwFindPeaksChemStationIntegrator();
                case IntegratorAlgorithm.Genie:
                    return new LwGenieFindPeaks();
                default:
                    FindCpdsUtilities.ThrowUserMessage(FindCpdsMessages.Msg_FbF_IntegratorNotSupported, null);
                    return null;
            }
        }

        /// <summary>
        /// Only RTE is accepted: it gets general chromatogram parameters with the RTE integrator
        /// set and peak filters from fpp, and no time-range restrictions. Any other choice throws
        /// NotSupportedException.
        /// </summary>
        private IFindPeaksParameters InitChromPeakFinderParms(IntegratorAlgorithm algoChoice,
                                       IFindPeaksParameters fpp)
        {
            FindPeaksGeneralChromParameters chromPfParam = null;

            switch (algoChoice)
            {
                case IntegratorAlgorithm.RTE:
                    chromPfParam = new FindPeaksGeneralChromParameters();
                    chromPfParam.PeakFinderParameters = fpp.ParameterSetByType(typeof(PSetRTEIntegrator))
                                             as IPSetRTEIntegrator;
                    chromPfParam.PeakFilterParameters = fpp.PeakFilterParameters;
                    chromPfParam.TimeRangeRestrictions = null;
                    break;
                default:
                    throw new NotSupportedException("CGLITE only supports RTE integration");
            }
            return chromPfParam;
        }

        /// <summary>
        /// Returns null for an empty spectrum; otherwise finds its tallest point and runs the peak
        /// finder only around it to get a single peak.
        /// </summary>
        private ILwMsPeakList GetBasePeakList(IBDASpecData msSpectrum, ILwMsPeakFinder pkFinder)
        {
            ILwMsPeakList pkList = null;

            float[] yArray = msSpectrum.YArray;
            if (yArray.Length <= 0)
            {
                return pkList;
            }

            // Strict comparison keeps the first index when several points share the maximum
            // height.
            float maxHeight = Single.MinValue;
            int baseIndex = 0;
            for (int i = 0; i < yArray.Length; i++)
            {
                if(yArray[i] > maxHeight)
                {
                    maxHeight = yArray[i];
                    baseIndex = i;
                }
            }

            double baseMz = msSpectrum.XArray[baseIndex];
            LwMsPeakFinderParameters pfParms = new LwMsPeakFinderParameters();
            pfParms.ComputeArea = false;
            pfParms.ComputeWidth = false;
            pfParms.EnableHtCorrections = false;
            pfParms.EnableLbFilters = false;
            pfParms.EnablePsFilters = false;
            pfParms.LimitPeakXRange = false;
            // Zero thresholds and a limit of one peak make the finder report just the strongest
            // peak in the window.
            pfParms.PeakFilters.MaxPeakCount = 1;
            pfParms.PeakFilters.PkHtThresholdAbs = 0.0;
            pfParms.PeakFilters.PkHtThresholdPct = 0.0;
            pfParms.Spectrum.SaturationThreshold = 0.4;
            // This later setting is the one in effect, limiting the search to 10 m/z on each side
            // of the tallest point; a tallest point at 455.3 gives 445.3 to 465.3.
            pfParms.LimitPeakXRange = true;
            pfParms.MinPeakX = baseMz - 10;
            pfParms.MaxPeakX = baseMz + 10;
            pkList = pkFinder.FindMsPeaks(pfParms, msSpectrum);

            return pkList;
        }

        /// <summary>
        /// Runs the peak finder with default parameters over the whole spectrum.
        /// </summary>
        private ILwMsPeakList GetLwPeakListForAllIons(IBDASpecData msSpectrum, ILwMsPeakFinder pkFinder)
        {
            ILwMsPeakList pkList = null;
            LwMsPeakFinderParameters pfParms = new LwMsPeakFinderParameters();

            pkList = pkFinder.FindMsPeaks(pfParms, msSpectrum);

            return pkList;
        }

        /// <summary>
        /// Returns the found peak closest to BaseMz when it is tall enough and close enough, else
        /// null.
        /// </summary>
        private ILwMsPeak GetKeyPeakForSpecies(IBDASpecData msSpectrum, IonSpeciesTarget ionTgt,
            bool wideTolerance, ref ILwMsPeakFinder pkFinder)
        {
            ILwMsPeak peak = null;

            // lose some precision at low m/z - in order to ignore inconsequential peaks
            double minPkHt = 50.0;
            double mzBuffer = 1.5;
            double tol_a = 0.5;  // Absolute m/z tolerance

            if (wideTolerance)
            {
                minPkHt = 25.0;
                mzBuffer = 3.0;
            }

            List<SpectralPeak> predictedPeaks = ionTgt.PredictedPeaks;
            // Basing match on base peak now
            double baseMz = ionTgt.BaseMz;
            double minMz = 0.0;
            double maxMz = 0.0;
            // The window runs from the first to the last predicted peak, widened by mzBuffer and
            // floored at 0. Example: predicted 300.1 to 302.1 with the normal buffer gives 298.6
            // to 303.6. Without predicted peaks the window is 0 to 0.
            if (predictedPeaks != null && predictedPeaks.Count > 0)
            {
                int peakCnt = predictedPeaks.Count;
                minMz = predictedPeaks[0].CentroidMZ - mzBuffer;
                maxMz = predictedPeaks[peakCnt - 1].CentroidMZ + mzBuffer;
                if (minMz < 0.0) minMz = 0.0;
            }
            IFindPeaksParameters pfParms = LwMsTgtClusterPfParms(minMz, maxMz);

            ILwMsPeakList pkList = pkFinder.FindMsPeaks(pfParms, msSpectrum);

            double mzTol = 0;
            ILwMsPeak bestPeak = LwMsUtilities.ClosestExistingPeak(pkList, baseMz);
            if (bestPeak != null)
            {
                double foundMz = bestPeak.CenterX;
                // Checking peak height of best matched mass must be above this.
                double foundPkHt = bestPeak.Height;
                // The closest peak must be at least 50 high, or 25 with wide tolerance.
                if (foundPkHt >= minPkHt)
                {
                    double dltMz = ionTgt.AbsMzToleranceMultiplier;

                    // The normal tolerance is three times the absolute mass tolerance at BaseMz
                    // for the species' multiplier; wide tolerance replaces it with a fixed 0.5.
                    mzTol = 3.0 * GetAbsoluteMassTolerance( baseMz, dltMz );
                    if (wideTolerance)
                    {
                        mzTol = tol_a;
                    }
                    if (Math.Abs(foundMz - baseMz) <= mzTol)
                    {
                        peak = bestPeak;
                    }
                }
            }
            return peak;
        }

        /// <summary>
        /// Clones the shared MS peak-finder parameters so m_fbfp stays unchanged, then turns off
        /// isotope grouping, limits the m/z range to the given bounds and clears all peak filters.
        /// </summary>
        private IFindPeaksParameters LwMsTgtClusterPfParms(double minMz, double maxMz)
        {
            LwMsPeakFinderParameters pfParms = m_fbfp.MsPfParameters as LwMsPeakFinderParameters;
            LwMsPeakFinderParameters returnParms = pfParms.Clone();

            returnParms.DoIsotopeGrouping = false;
            returnParms.IsotopeGrouping = null;
            returnParms.LimitPeakXRange = true;
            returnParms.MinPeakX = minMz;
            returnParms.MaxPeakX = maxMz;
            PeakFilterParamWrapper fltredPks = returnParms.PeakFilters;
            fltredPks.Clear();

            return returnParms;
        }
    }
}
