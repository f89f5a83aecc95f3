/*
 * Picks library spectra for a compound and reduces them to a short list of characteristic fragment
 * m/z values. FindSpectraWithCloselyMatchedCEs chooses spectra by collision energy against
 * m_fbfp.High_CEs, falling back to the nearest energies through FindClosestLibSpecOfGivenCE. The
 * polarity and ion-species filters can narrow that list further. AddUpSpectraXYvalues scales and
 * sums the chosen spectra into one m/z–abundance pair of arrays. FindNMostAbundantIons takes such
 * arrays and picks up to a configured number of distinct ions, using ToBeExcluded to drop
 * precursor and exclusion-list masses. All of these methods read their tolerances, counts and
 * exclusion lists from the shared m_fbfp settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataStructure;
using System.Xml.Serialization;
using System.Data;
using Agilent.TofMIDAC;
using ms = Agilent.MassSpectrometry.DataAnalysis;
using dc = Agilent.MassSpectrometry.DataClasses;
using Helpers = Agilent.MassSpectrometry.DataAnalysis.Helpers;
using CpdNetworkClasses = Agilent.MassSpectrometry.CpdNetwork.Classes;
using Agilent.MassSpectrometry.Reporting;
using bmc = Agilent.MassSpectrometry.BiotransformationMiner.Classes;
using A = Agilent.MassSpectrometry;
using B = Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.FormulaCalculator;
using Agilent.MassSpectrometry.BiotransformationMiner;
using Agilent.MassSpectrometry.FileIO.MSMassHunterFile;
using Agilent.MassSpectrometry.DataAnalysis.Comparer;
using CommonDataStructures;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.DataAccess.FragProcessing;
using Agilent.MassSpectrometry.Msms.ChemStationIntegration;
using Agilent.MassSpectrometry.DataProcessing;
using Agilent.MassSpectrometry.PeakGroupRefiner;
using Agilent.MassSpectrometry.DataAccess.TOFCompoundDetailedProcessing;
using Agilent.MassSpectrometry.Library.LibCompoundBlob;
using Agilent.MassSpectrometry.DataAccess.TOFCompoundSummaryProcessing;
using Agilent.MassSpectrometry.ServiceInterfaces.DataStructures;
using Agilent.MassSpectrometry.CoreUtils.TMSFileReadWrite;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        /// <summary>
        /// Returns null for an empty input and otherwise the spectra whose CE is exactly one of the
        /// High_CEs; the nearest-CE fallback runs only when there are no exact matches. Example:
        /// High_CEs {20, 40} and spectrum CEs {10, 30, 50}: for 20 the spectra at 10 and 30 tie,
        /// for 40 the spectra at 30 and 50 tie, so the result is 10, 30, 50 with 30 added once.
        /// </summary>
        private List<LibSpectrumInfo> FindSpectraWithCloselyMatchedCEs(List<LibSpectrumInfo> completeSpectraList)
        {
            if (completeSpectraList.Count == 0) return null;
            List<LibSpectrumInfo> poolOfLibSpecWithMatchCEs = new List<LibSpectrumInfo>();
            List<LibSpectrumInfo> poolOfClosestLibSpec = new List<LibSpectrumInfo>();
            foreach (LibSpectrumInfo specInfo in completeSpectraList)
            {
                // Array.IndexOf compares the doubles exactly, so a CE of 19.999 does not match a
                // High_CE of 20.
                if (Array.IndexOf(m_fbfp.High_CEs, specInfo.CE) >= 0)
                    poolOfLibSpecWithMatchCEs.Add(specInfo);
                else
                    poolOfClosestLibSpec.Add(specInfo);
            }

            // When this branch runs, every spectrum went to poolOfClosestLibSpec, so the fallback
            // searches the whole input list.
            if (poolOfLibSpecWithMatchCEs.Count == 0)
            {
                foreach (double ce in m_fbfp.High_CEs)
                {
                    double CollEnergy = (double)ce;
                    List<LibSpectrumInfo> libSpecListWithClosestCE = FindClosestLibSpecOfGivenCE(CollEnergy, poolOfClosestLibSpec);
                    for (int i = 0; i < libSpecListWithClosestCE.Count; i++)
                    {
                        // A spectrum can be nearest to more than one High_CE, so this check keeps
                        // each one in the result only once.
                        if (poolOfLibSpecWithMatchCEs.Contains(libSpecListWithClosestCE[i]))
                            continue;  // skip the lib spec if it already exists in the list.

                        poolOfLibSpecWithMatchCEs.Add(libSpecListWithClosestCE[i]);
                    }
                }
            }
            return poolOfLibSpecWithMatchCEs;
        }

        /// <summary>
        /// Makes two passes: the first finds the smallest absolute CE deviation, and the second
        /// collects every spectrum with exactly that deviation, so ties on either side of ce are
        /// all returned. Example: ce 20 with CEs {10, 30, 25} gives a minimum deviation of 5 and
        /// returns only the spectrum at 25. An empty input list gives an empty result.
        /// </summary>
        private List<LibSpectrumInfo> FindClosestLibSpecOfGivenCE(double ce, List<LibSpectrumInfo> specInfoList)
        {
            double baseDeviation = Double.MaxValue;
            int baseDeviationIndex = -1;
            List<LibSpectrumInfo> closestLibSpecList = new List<LibSpectrumInfo>();
            for (int i = 0; i < specInfoList.Count; i++)
            {
                if (Math.Abs(ce - specInfoList[i].CE) < baseDeviation)
                {
                    baseDeviationIndex = i;
                    baseDeviation = Math.Abs(ce - specInfoList[i].CE);
                }
            }
            // The index is still -1 here only if no deviation was below Double.MaxValue, as
            // happens for an empty list.
            if (baseDeviationIndex != -1) // a Lib spec has closet CE with the given CE
            {
                double closestCE = Math.Abs(ce - specInfoList[baseDeviationIndex].CE);
                for (int j = 0; j < specInfoList.Count; j++)
                {
                    if (Math.Abs(ce - specInfoList[j].CE) == closestCE)
                        closestLibSpecList.Add(specInfoList[j]);
                }
            }
            return closestLibSpecList;
        }

        /// <summary>
        /// Collects the distinct CE values in the order they are first seen; the Contains check
        /// makes this quadratic in the list length.
        /// </summary>
        private List<double> GetCEValuesFromLibSpectra(List<LibSpectrumInfo> completeSpectraList)
        {
            List<double> ceList = new List<double>();
            for (int i = 0; i < completeSpectraList.Count; i++)
            {
                if (ceList.Contains(completeSpectraList[i].CE))
                    continue;

                ceList.Add(completeSpectraList[i].CE);
            }
            return ceList;
        }

        /// <summary>
        /// Returns the first entry of FxDataList that is an extracted compound chromatogram
        /// produced by chromatographic-peak-based mining, or null if no entry qualifies.
        /// </summary>
        private ms.IMSChromatogram GetCompoundEIC(ms.ICpdResult iCpdResult)
        {
            for (int i = 0; i < iCpdResult.FxDataList.Count; i++)
            {
                ms.IMSChromatogram eic = iCpdResult.FxDataList[i] as ms.IMSChromatogram;

                if (eic.Description.ChromType == ms.ChromType.ExtractedCompoundChromatogram && eic.Description.CpdMiningAlgorithm == ms.CpdMiningAlgorithm.ChromPeakBased)
                    return eic;
            }
            return null;
        }

        /// <summary>
        /// Keeps the input order and may return an empty list; only a null input list throws.
        /// </summary>
        private List<LibSpectrumInfo> FilterWithPolarity(List<LibSpectrumInfo> specWithMatchCEs, ms.IonPolarity ionPolarity)
        {
            if (specWithMatchCEs == null) throw new ArgumentNullException("Null reference for specWithMatchCEs");
            List<LibSpectrumInfo> specWithMatchCEsAndPolarity = new List<LibSpectrumInfo>();
            foreach (LibSpectrumInfo specInfo in specWithMatchCEs)
            {
                if (specInfo.SpecPolarity == ionPolarity)
                    specWithMatchCEsAndPolarity.Add(specInfo);
            }
            return specWithMatchCEsAndPolarity;
        }

        /// <summary>
        /// A spectrum with an empty IonSpecies is always dropped, even if specieList contains an
        /// empty string.
        /// </summary>
        private List<LibSpectrumInfo> FilterWithIonSpecies(List<LibSpectrumInfo> specWithMatchCEs, List<string> specieList)
        {
            if (specWithMatchCEs == null) throw new ArgumentNullException("Null reference for specWithMatchCEs");
            List<LibSpectrumInfo> specWithMatchCEsAndSpecie = new List<LibSpectrumInfo>();
            foreach (LibSpectrumInfo specInfo in specWithMatchCEs)
            {
                if (specInfo.IonSpecies != String.Empty && specieList.Contains(specInfo.IonSpecies))
                    specWithMatchCEsAndSpecie.Add(specInfo);
            }
            return specWithMatchCEsAndSpecie;
        }

        /// <summary>
        /// With an empty specInfoList, both sums stay null and the precursor list stays empty. With
        /// one spectrum, its arrays become the sums directly. uncertainType is returned as Wide.
        /// </summary>
        private void AddUpSpectraXYvalues(List<LibSpectrumInfo> specInfoList, B.IXYMath xyMath, Dictionary<string, double> specieScalingFactorList, out double[] SumXValues, out float[] SumYValues, out List<double> precursorIonsOfCpd, out B.UncertaintyType uncertainType)
        {
            uncertainType = B.UncertaintyType.Wide;
            double[] newXs = null;
            float[] newYs = null;
            SumXValues = null;
            SumYValues = null;
            precursorIonsOfCpd = new List<double>();
            // Multiplies YValues in place on the caller's LibSpectrumInfo objects, so a second
            // call on the same spectra scales them again. Only spectra whose non-empty species has
            // an entry in the dictionary are scaled.
            for (int j = 0; j < specInfoList.Count(); j++)
            {
                string ionSpecies = specInfoList[j].IonSpecies;
                if (ionSpecies != String.Empty && specieScalingFactorList != null && specieScalingFactorList.ContainsKey(ionSpecies))
                {
                    for (int k = 0; k < specInfoList[j].YValues.Length; k++)
                    {
                        specInfoList[j].YValues[k] = specInfoList[j].YValues[k] * specieScalingFactorList[ionSpecies];
                    }
                }
            }
            // The first pass merges spectra 0 and 1 using AllIonsMZComparisionType, and each later
            // spectrum is merged into the running sum with the Wide uncertainty type. Example with
            // three spectra: i = 0 merges 0 and 1, then the manual increment plus the loop step
            // moves i to 2, which adds spectrum 2.
            for (int i = 0; i < specInfoList.Count; i++)
            {
                // Precursor m/z values are collected exactly, without tolerance, for later use by
                // ToBeExcluded.
                if (!precursorIonsOfCpd.Contains(specInfoList[i].PrecursorIon))
                    precursorIonsOfCpd.Add(specInfoList[i].PrecursorIon);

                if (i == 0)
                {
                    float[] a = Array.ConvertAll<double, float>(specInfoList[i].YValues, (element) => (float)element);

                    if (specInfoList.Count == 1)
                    {
                        SumXValues = specInfoList[i].XValues;
                        SumYValues = a;
                    }
                    else
                    {
                        float[] b = Array.ConvertAll<double, float>(specInfoList[i + 1].YValues, (element) => (float)element);
                        xyMath.AddIrregular(specInfoList[i].XValues, a, specInfoList[i + 1].XValues, b, m_fbfp.SinglePpmWidth, m_fbfp.AllIonsMZComparisionType, out SumXValues, out SumYValues);
                        i = i + 1;
                    }
                }
                else
                {
                    // The current sums are copied first, because AddIrregular writes new arrays
                    // into SumXValues and SumYValues through its out parameters.
                    newXs = new double[SumXValues.Length];
                    newYs = new float[SumYValues.Length];
                    Array.Copy(SumXValues, newXs, SumXValues.Length);
                    Array.Copy(SumYValues, newYs, SumYValues.Length);

                    Array.Clear(SumXValues, 0, SumXValues.Length);
                    Array.Clear(SumYValues, 0, SumYValues.Length);
                    float[] c = Array.ConvertAll<double, float>(specInfoList[i].YValues, (element) => (float)element);
                    xyMath.AddIrregular(newXs, newYs, specInfoList[i].XValues, c, m_fbfp.SinglePpmWidth, uncertainType, out SumXValues, out SumYValues);
                }
            }
        }

        /// <summary>
        /// Returns null when either array is empty. Otherwise it pairs each m/z with its abundance,
        /// sorts the points, and walks the sorted list from its last element backwards, accepting
        /// points until ionCount ions are chosen.
        /// </summary>
        private List<double> FindNMostAbundantIons(double[] SumXValues, float[] SumYValues, List<double> precursorIonsOfCpd, ms.IonPolarity targetIonPolarity, double targetIonMZ_EI, bool bFromLibSpec)
        {
            if (SumXValues.Length == 0 || SumYValues.Length == 0) return null;
            XYMath xyMath = new XYMath();
            List<SinglePoint> mzAbundanceList = new List<SinglePoint>();
            for (int i = 0; i < SumXValues.Length; i++)
            {
                SinglePoint point = new SinglePoint();
                point.xValue = SumXValues[i];
                point.yValue = SumYValues[i];
                mzAbundanceList.Add(point);
            }
            mzAbundanceList.Sort();
            List<double> commonMZList = new List<double>();
            int iStartingPosition = -1;
            int eqStopCount = 0;
            int startEndPosition = mzAbundanceList.Count - 1;

            // For EI data, a point within 20 ppm (relative 0.00002) of the target ion, whose
            // abundance exceeds S_MolecularIonAbundanceThreshold × 100, is seeded first and counts
            // toward ionCount. Example: a target of 300.0 accepts m/z values within ±0.006.
            if (m_fbfp.bEIData && targetIonMZ_EI != 0.0)
            {
                IEnumerable<SinglePoint> specialPoint = mzAbundanceList.Where(item => ((Math.Abs((item.xValue - targetIonMZ_EI) / targetIonMZ_EI) < 0.00002) && item.yValue > (S_MolecularIonAbundanceThreshold * 100.0)));
                if (specialPoint.Count() > 0)
                {
                    iStartingPosition = mzAbundanceList.IndexOf(specialPoint.First());
                    commonMZList.Add(specialPoint.First().xValue);
                    eqStopCount++;
                }
            }

            // Library spectra and measured spectra use separate ion-count settings.
            int ionCount = 0;
            if (bFromLibSpec)
                ionCount = m_fbfp.NumOfIonsFromLibrary;
            else
                ionCount = m_fbfp.NumOfIonsFromSpectrum;

            bool isSimilar = false;
            SinglePoint currPoint = null;

            // Stops once ionCount ions are chosen or the list runs out, so fewer than ionCount may be
            // returned.
            while (eqStopCount < ionCount && startEndPosition >= 0)
            {
                currPoint = mzAbundanceList[startEndPosition];
                if (commonMZList.Contains(currPoint.xValue))
                {
                    startEndPosition--;
                    continue;
                }

                isSimilar = false;
                // A non-empty measured mass range drops any point outside Start..End; a null or
                // empty range keeps all points.
                if (m_fbfp.measuredMassRang != null && !m_fbfp.measuredMassRang.IsEmpty())
                {
                    if (currPoint.xValue < m_fbfp.measuredMassRang.Start || currPoint.xValue > m_fbfp.measuredMassRang.End)
                    {
                        startEndPosition--;
                        continue;
                    }
                }

                // Precursor and exclusion-list checks apply only to non-EI data.
                if (!m_fbfp.bEIData && ToBeExcluded(currPoint.xValue, precursorIonsOfCpd, targetIonPolarity, bFromLibSpec))
                {
                    startEndPosition--;
                    continue;
                }
                // A point within 20 ppm of any ion already chosen is treated as the same ion and
                // skipped, so nearby isotopic or noise peaks do not fill the list.
                for (int j = 0; j < commonMZList.Count; j++)
                {
                    double uncertainty = xyMath.AbsUncertainty(commonMZList[j], 20.0, m_fbfp.AllIonsMZComparisionType);
                    if (Math.Abs(commonMZList[j] - currPoint.xValue) <= uncertainty)
                    {
                        isSimilar = true;
                        break;
                    }
                }
                if (!isSimilar)
                {
                    commonMZList.Add(currPoint.xValue);
                    eqStopCount++;
                    startEndPosition--;
                    continue;
                }

                startEndPosition--;
            }

            return commonMZList;
        }

        /// <summary>
        /// Excludes an m/z that equals a precursor exactly or lies within 20 ppm of one. For
        /// measured spectra only, it also excludes an m/z within SinglePpmWidth ppm of the
        /// polarity's exclusion list. Example: precursor 500.0 and m/z 500.008 differ by 16 ppm, so
        /// the m/z is excluded.
        /// </summary>
        private bool ToBeExcluded(double mz, List<double> precursorIonsOfCpd, ms.IonPolarity targetIonPolarity, bool IsLibrarySpectra)
        {
            double excluPpm = 20.0;
            if (precursorIonsOfCpd.Contains(mz))
                return true;

            for (int i = 0; i < precursorIonsOfCpd.Count; i++)
            {
                // The ppm deviation is taken relative to the precursor mass, not to mz.
                if (Math.Abs((precursorIonsOfCpd[i] - mz) * Math.Pow(10, 6) / precursorIonsOfCpd[i]) < excluPpm)
                    return true;
            }
            if (!IsLibrarySpectra)
            {
                if (targetIonPolarity == ms.IonPolarity.Positive)
                {
                    for (int i = 0; i < m_fbfp.posExclusionMZList.Count(); i++)
                    {
                        if (Math.Abs((m_fbfp.posExclusionMZList[i] - mz) * Math.Pow(10, 6) / m_fbfp.posExclusionMZList[i]) < m_fbfp.SinglePpmWidth)
                            return true;
                    }
                }
                else if (targetIonPolarity == ms.IonPolarity.Negative)
                {
                    for (int i = 0; i < m_fbfp.negExclusionMZList.Count(); i++)
                    {
                        if (Math.Abs((m_fbfp.negExclusionMZList[i] - mz) * Math.Pow(10, 6) / m_fbfp.negExclusionMZList[i]) < m_fbfp.SinglePpmWidth)
                            return true;
                    }
                }
                else
                {
                    // For a polarity other than Positive or Negative, both exclusion lists are
                    // checked together.
                    List<double> exlusionMzList = new List<double>();
                    exlusionMzList.AddRange(m_fbfp.posExclusionMZList);
                    exlusionMzList.AddRange(m_fbfp.negExclusionMZList);
                    for (int i = 0; i < exlusionMzList.Count; i++)
                    {
                        if (Math.Abs((exlusionMzList[i] - mz) * Math.Pow(10, 6) / exlusionMzList[i]) < m_fbfp.SinglePpmWidth)
                            return true;
                    }
                }
            }

            return false;
        }
    }
}
