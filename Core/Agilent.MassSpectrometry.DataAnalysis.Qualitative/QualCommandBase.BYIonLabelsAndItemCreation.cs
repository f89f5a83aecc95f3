/*
 * Builds product-ion (b/y) annotations on MS/MS spectra from the best combined identification
 * hits, and provides shared helpers for the Qual command classes. The spectrum work runs in two
 * passes. First, each spectrum's product-ion values are cleared and its peaks relabeled. Then each
 * best hit's MS/MS details are matched to spectra by exact precursor m/z, and their fragments are
 * written onto the peaks, each change bracketed by a start/end data-item update on the supplied
 * action collection. Peak-range search methods give a y scaling value from a spectrum for an
 * isotope pattern, and the remaining members create, highlight, check-mark, re-normalize and
 * delete items in the shared data hierarchy, routing generated actions either to a scripting
 * command or to the application's update event.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using Agilent.MassSpectrometry;
    using Agilent.MassSpectrometry.CommandModel;
    using Agilent.MassSpectrometry.DataAnalysis;
    using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Reporting.LayoutEngine;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        /// <summary>
        /// Determine the y max scaling factor from the actualSpectrum by the IsotopePattern
        /// 1. if the target mz can be found in the actualSpectrum, then the y value at the target mz will be the scaling factor. 
        /// 2. otherwise the highest y value of the actualSpectrum within the mz range spanned by the pattern's peaks will be the scaling factor. 
        /// 3. if neither can be found, then the y value with the highest value in the spectrum will be used as the scaling factor.
        /// </summary>
        private double DetermineYMaxScalingFactor(IsotopePattern pattern, IMassSpectrum actualSpectrum)
        {
            double targetYValue = 0.0;
            bool foundTarget = false;
            double targetMZvalue = pattern.MZAtClusterMaxHeight;
            // Half-width in m/z of each search window. For a cluster maximum at 500.25, the first
            // window runs from 499.75 to 500.75.
            double delta = 0.5;
    
            foundTarget = FindSpectrumPeakInRangeByBinarySearch(targetMZvalue - delta, targetMZvalue + delta, actualSpectrum, out targetYValue);
            // The fallback window spans the whole pattern, from the first peak minus 0.5 to the
            // last peak plus 0.5, and takes the tallest point there. First and Last need Peaks to
            // hold at least one peak.
            if (!foundTarget)
            {
                //check if the range of actualSpectrum contain target mz
                    double firstPeakMZ = pattern.Peaks.First().CentroidMZ;
                    double lastPeakMZ = pattern.Peaks.Last().CentroidMZ;
                    foundTarget = FindSpectrumPeakInRangeByBinarySearch(firstPeakMZ - delta, lastPeakMZ + delta, actualSpectrum, out targetYValue);
            }
            // The spectrum-wide YMax from the store limits is used only when no point lies in
            // either window. A point found with a y of 0 still counts as found, so 0 is returned.
            if (!foundTarget)
            {
                double yMax = actualSpectrum.XYStore.Limits.YMax;
                return yMax;
            }
            else
            {
                return targetYValue;
            }
        }

        /// <summary>
        /// Finds the tallest y between the spectrum points nearest to each range end. Each end
        /// index comes from ordering every point by its distance to that m/z. Ties go to the lower
        /// index because OrderBy is stable.
        /// </summary>
        private bool FindSpectrumPeakInRangeByNearestPoints(double rangeStartMz, double rangeEndMz, IMassSpectrum actualSpectrum, out double foundSpectrumYMax)
        {
            if (actualSpectrum == null)
            {
                throw new NullReferenceException("The actualSpectrum is null!");
            }
            foundSpectrumYMax = 0;
            //check if the range of actualSpectrum contain target mz
            IFXArrayStore xYStore = actualSpectrum.XYStore as IFXArrayStore;
            // The x and y arrays are read by the same index, so yArray[i] is the intensity at
            // xArray[i].
            double[] xArray = xYStore.GetXArray();
            float[] yArray = xYStore.GetYArray();
            if (!xArray.Any())
            {
                return false;
            }
            int rangeStartIndex = xArray.Select((mz, i) => new { Value = mz, Index = i }).OrderBy((x) => Math.Abs(x.Value - rangeStartMz)).First().Index;
            int rangeEndIndex = xArray.Select((mz, i) => new { Value = mz, Index = i }).OrderBy((x) => Math.Abs(x.Value - rangeEndMz)).First().Index;
            // When both ends snap to the first point, this is treated as no data in range. A range
            // lying wholly below the spectrum returns false, and so does a spectrum with a single
            // point.
            if (rangeStartIndex == 0 && rangeEndIndex == 0)
            {
                return false;
            }
            // When both ends are nearest the same point, that point's y is the result. For
            // example, x {100, 101, 102} with a range of 100.9 to 101.2 gives y[1].
            if (rangeStartIndex == rangeEndIndex)
            {
                foundSpectrumYMax = yArray[rangeStartIndex];
                return true;
            }

            // Take excludes the point at rangeEndIndex. For x {100, 101, 102, 103} and a range of
            // 100.9 to 102.9, the indexes are 1 and 3, so only y[1] and y[2] are compared.
            foundSpectrumYMax = yArray.Skip(rangeStartIndex).Take(rangeEndIndex - rangeStartIndex).Max();
            return !double.IsNaN(foundSpectrumYMax);
        }

        /// <summary>
        /// Finds the highest peak in range using binary search.
        /// </summary>
        private bool FindSpectrumPeakInRangeByBinarySearch(double rangeStartMz, double rangeEndMz, IMassSpectrum actualSpectrum, out double foundSpectrumYMax)
        {
            if (actualSpectrum == null)
            {
                throw new NullReferenceException("The actualSpectrum is null!");
            }

            foundSpectrumYMax = 0;

            // check if the range of actualSpectrum contain target mz
            IFXArrayStore xYStore = actualSpectrum.XYStore as IFXArrayStore;            
            double[] xArray = xYStore.GetXArray();
            float[] yArray = xYStore.GetYArray();
            // indexFinal is -1 for an empty spectrum, which returns false just below.
            int indexFinal = xArray.Length - 1;

            if (indexFinal < 0)
            {
                return false;
            }

            // Array.BinarySearch needs xArray in ascending order. The start bound becomes the
            // first index whose m/z is at or above rangeStartMz.
            int topIndexFound = Array.BinarySearch(xArray, rangeStartMz);

            // The BinarySearch method will return a values >= 0 if the specific value is in the array.
            // If a negative value is returned, then the value was not found. This also means you can get Not (bitwise compliment)
            // to find the nearest element that is larger than the one you are searching for
            if (topIndexFound < 0)
            {
                topIndexFound = ~topIndexFound; // found value larger than searched value, get nearest larger value
                // With x {100, 101, 102}, a start of 100.5 complements to index 1. A start of 103
                // complements to 3, past indexFinal 2, so it becomes -1 and the search fails.
                if (topIndexFound > indexFinal) // but do not allow wander too far
                {
                    topIndexFound = -1;
                }
            }

            // For xArray {100, 101, 102}, an end of 101.5 is not found and the complement gives
            // index 2. Stepping back one gives index 1, the last point at or below the end.
            int bottomIndexFound = Array.BinarySearch(xArray, rangeEndMz);

            // The BinarySearch method will return a values >= 0 if the specific value is in the array.
            // If a negative value is returned, then the value was not found. This also means you can get Not (bitwise compliment)
            // to find the nearest element that is larger than the one you are searching for
            if (bottomIndexFound < 0)
            {
                bottomIndexFound = ~bottomIndexFound - 1; // found value larger than searched value, get nearest smaller value
                // An end above the last m/z gives the last point, so the loop never reads past
                // the array.
                if (bottomIndexFound > indexFinal) // but do not allow wander too far
                {
                    bottomIndexFound--;
                }
            }

            // False when the start lies beyond all data or the end lies below the start, for
            // example when both fall in the same gap or below the first point.
            if (topIndexFound < 0 || bottomIndexFound < topIndexFound)
            {
                return false;
            }

            // The maximum is seeded with the first in-range point, so a range holding one point
            // returns that point's y, even when it is 0.
            foundSpectrumYMax = yArray[topIndexFound];

            // Both bounds are inclusive here, unlike the Skip/Take form in
            // FindSpectrumPeakInRangeByNearestPoints.
            for (int n = topIndexFound + 1; n <= bottomIndexFound; n++)
            {
                if (yArray[n] > foundSpectrumYMax)
                {
                    foundSpectrumYMax = yArray[n];
                }
            }

            return true;
        }

        /// <summary>
        /// Updates Ms/Ms spectrum with Line Definition  from parent 
        /// with Annotation  to display product ion labels
        /// for referenceID result set from combined identifications result set
        /// </summary>
        public void UpdateCompoundSpectraWithBYIonFromBestCombinedResults(DataItem diCpd, ICombinedIDResultsPlus combinedIDResults, List<DataItem> diCpdSpectra, ActionItemCollection actions)
        {
            // The label settings are read once and shared by both passes and by every relabeling
            // call below.
            IPSetMSMSPeakLabel iPSetMSMSPeakLabel = this.m_AppManager[QualAppSettingsMethod.ParamKeyMSMSPeakLabel] as IPSetMSMSPeakLabel;
            foreach (DataItem diCpdSpectrum in diCpdSpectra)
            {
                IMassSpectrum msmsSpectrum = diCpdSpectrum.InnerDataObject as IMassSpectrum;
                if (msmsSpectrum != null)
                {
                    // Each change is bracketed by StartDataItemUpdate and EndDataItemUpdate on the
                    // same action item, so the update is recorded against this spectrum.
                    DataActionItem act = actions.StartDataItemUpdate(DataAction.UpdateMSMSPeakLabel, diCpdSpectrum);
                    // Old product-ion values are cleared and the compound's line color applied
                    // only when diCpd holds an ICompound. Otherwise the peaks are relabeled
                    // without clearing.
                    if (diCpd != null)
                    {
                        if (diCpd.InnerDataObject is ICompound)
                        {
                            CleanBYIonFromPeakListForQual(diCpd, diCpdSpectrum);
                        }
                    }
                    AppBusinessManager.LabelMsMsPeaks(msmsSpectrum.PeakList, iPSetMSMSPeakLabel);
                    actions.EndDataItemUpdate(act);
                }
            }
            //generate BYIons from Combined Results
            foreach (IMergedIDHitPlus iMergedIDHits in combinedIDResults.MergedIDHitsPlus)
            {
                // Only hits flagged Best contribute annotations, and only through MS/MS details
                // lists that are non-null and non-empty.
                if (iMergedIDHits.Best)
                {
                    MergedIDHitPlus mergedIDHitPlus = iMergedIDHits as MergedIDHitPlus;
                    IList<IBioMatchMSMSDetailsPlus> iBioMatchMsMsDetailsPlusList = mergedIDHitPlus.BioMsMsDetailsList;
                    if (iBioMatchMsMsDetailsPlusList != null)
                    {
                        if (iBioMatchMsMsDetailsPlusList.Count != 0)
                        {
                            for (int i = 0; i <iBioMatchMsMsDetailsPlusList.Count; i++)
                            {
                                //Search for Spectrum that has corresponding Precursor Ion
                                DataItem[] foundDataItem = FindSpecWithPrecursorIon(diCpdSpectra, iBioMatchMsMsDetailsPlusList[i].PrecursorMZ);
                                // A spectrum matching several details entries is annotated and
                                // relabeled once per entry, each as its own update. Later entries
                                // overwrite values on peaks they share with earlier ones.
                                foreach (DataItem diFoundCpdSpectrum in foundDataItem)
                                {
                                    IMassSpectrum msmsSpectrum = diFoundCpdSpectrum.InnerDataObject as IMassSpectrum;
                                    if (msmsSpectrum != null)
                                    {
                                        DataActionItem act = actions.StartDataItemUpdate(DataAction.UpdateMSMSPeakLabel, diFoundCpdSpectrum);

                                        UpdatePeakListWithCombinedResults(iBioMatchMsMsDetailsPlusList[i], msmsSpectrum, iPSetMSMSPeakLabel);
                                        AppBusinessManager.LabelMsMsPeaks(msmsSpectrum.PeakList, iPSetMSMSPeakLabel);
                                        actions.EndDataItemUpdate(act);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates differential Ms/Ms spectrum with Line Definition corresponding to reference/sample
        /// with Annotation  to display product ion labels
        /// for referenceID result set from combined identifications result set
        /// </summary>
        public void UpdateDifferentialCpdSpecWithBYIonFromBestCombinedResults(bool isReference, ICombinedIDResultsPlus combinedIDResults, List<DataItem> diCpdSpectra, ActionItemCollection actions)
        {
            // Mirrors UpdateCompoundSpectraWithBYIonFromBestCombinedResults, except that the first
            // pass clears every spectrum through ClearBYIonOnDifferentialCpd and no compound item
            // is involved.
            IPSetMSMSPeakLabel iPSetMSMSPeakLabel = m_AppManager[QualAppSettingsMethod.ParamKeyMSMSPeakLabel] as IPSetMSMSPeakLabel;
            foreach (DataItem diCpdSpectrum in diCpdSpectra)
            {
                IMassSpectrum msmsSpectrum = diCpdSpectrum.InnerDataObject as IMassSpectrum;
                if (msmsSpectrum != null)
                {
                    DataActionItem act = actions.StartDataItemUpdate(DataAction.UpdateMSMSPeakLabel, diCpdSpectrum);

                    // isReference selects the color set on this spectrum's line definition copy.
                    ClearBYIonOnDifferentialCpd(isReference, diCpdSpectrum);
                    AppBusinessManager.LabelMsMsPeaks(msmsSpectrum.PeakList, iPSetMSMSPeakLabel);
                    actions.EndDataItemUpdate(act);
                }
            }
            //generate BYIons from Combined Results
            foreach (IMergedIDHitPlus iMergedIDHits in combinedIDResults.MergedIDHitsPlus)
            {
                if (iMergedIDHits.Best)
                {
                    MergedIDHitPlus mergedIDHitPlus = iMergedIDHits as MergedIDHitPlus;
                    IList<IBioMatchMSMSDetailsPlus> iBioMatchMsMsDetailsPlusList = mergedIDHitPlus.BioMsMsDetailsList;
                    if (iBioMatchMsMsDetailsPlusList != null)
                    {
                        if (iBioMatchMsMsDetailsPlusList.Count != 0)
                        {
                            for (int i = 0; i < iBioMatchMsMsDetailsPlusList.Count; i++)
                            {
                                //Search for Spectrum that has corresponding Precursor Ion
                                DataItem[] foundDataItem = FindSpecWithPrecursorIon(diCpdSpectra, iBioMatchMsMsDetailsPlusList[i].PrecursorMZ);
                                // Matching is the same as in the compound version: exact precursor
                                // equality against each spectrum's m/z of interest.
                                foreach (DataItem diFoundCpdSpectrum in foundDataItem)
                                {
                                    IMassSpectrum msmsSpectrum = diFoundCpdSpectrum.InnerDataObject as IMassSpectrum;
                                    if (msmsSpectrum != null)
                                    {
                                        DataActionItem act = actions.StartDataItemUpdate(DataAction.UpdateMSMSPeakLabel, diFoundCpdSpectrum);

                                        UpdatePeakListWithCombinedResults(iBioMatchMsMsDetailsPlusList[i], msmsSpectrum, iPSetMSMSPeakLabel);
                                        AppBusinessManager.LabelMsMsPeaks(msmsSpectrum.PeakList, iPSetMSMSPeakLabel);
                                        actions.EndDataItemUpdate(act);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Clears product-ion values, then sets a color on a clone of the spectrum's line
        /// definition: red for the reference side, blue otherwise.
        /// </summary>
        private void ClearBYIonOnDifferentialCpd(bool isReference, DataItem diMs2Spectrum)
        {
            ClearBYIonOnMSMSSpectrum(diMs2Spectrum);

            ILineDefinition newSpecLineDef = diMs2Spectrum.DisplayPreferences.LineDefinition.Clone();
            if (isReference)
            {
                newSpecLineDef.Color = Color.Red;
            }
            else
            {
                newSpecLineDef.Color = Color.Blue;
            }
        }

        /// <summary>
        /// Clears product-ion values, then applies the compound's line definition to the spectrum
        /// through SetColor. The change is recorded in GeneratedActions rather than in a passed-in
        /// collection.
        /// </summary>
        private void CleanBYIonFromPeakListForQual(DataItem diCpd, DataItem diSpectrum)
        {
            //clear MS/MS peak list from all BY ions
            ClearBYIonOnMSMSSpectrum(diSpectrum);

            SetColor(diSpectrum, diCpd.DisplayPreferences.LineDefinition, this.GeneratedActions);
        }

        /// <summary>
        /// Throws when the item holds no IMassSpectrum, but returns quietly when the peak list is
        /// not an IMsPeakList.
        /// </summary>
        private void ClearBYIonOnMSMSSpectrum(DataItem diSpectrum)
        {
            IMassSpectrum iMassSpectrum = diSpectrum.InnerDataObject as IMassSpectrum;
            if (iMassSpectrum == null)
            {
                throw new NullReferenceException("Null IMassSpectrum reference");
            }
            IMsPeakList iMsPeakList = iMassSpectrum.PeakList as IMsPeakList;
            if (iMsPeakList == null)
            {
                return;
            }
            // Removes the product-ion attributes, so names, masses and charges written by an
            // earlier annotation pass do not linger before relabeling.
            iMsPeakList.ClearValues(ResultAttribute.ProductIonMimMaz);
            iMsPeakList.ClearValues(ResultAttribute.ProductIonCharge);
            iMsPeakList.ClearValues(ResultAttribute.ProductIonMass);
            iMsPeakList.ClearValues(ResultAttribute.ProductIonName);
                
        }

        /// <summary>
        /// Returns, in list order, the spectra that have an m/z of interest whose center exactly
        /// equals precursorMZ. No tolerance is applied, so the double values must be equal.
        /// </summary>
        private DataItem[] FindSpecWithPrecursorIon(List<DataItem> diCpdSpectra, double precursorMZ)
        {
            List<DataItem> foundDataItem = new List<DataItem>();
            foreach (DataItem diCpdSpectrum in diCpdSpectra)
            {
                //Search for Spectrum that has corresponding Precursor Ion
                MassSpectrum massSpectrum = diCpdSpectrum.InnerDataObject as MassSpectrum;
                
                // Only the concrete MassSpectrum type is examined, so other IMassSpectrum
                // implementations never match.
                if (massSpectrum != null)
                {
                    RangeCollection rangeCol = massSpectrum.Description.MSDetails.MZOfInterest;
                    bool foundMZ = false;
                    foreach (IRange mzRange in rangeCol)
                    {
                        foundMZ = false;
                        // The GetType equality means only exact CenterWidthRange or
                        // AsymmetricRange instances are checked. Derived types and other range
                        // kinds are skipped.
                        if (mzRange.GetType() == typeof(CenterWidthRange))
                        {
                            if (((CenterWidthRange)mzRange).Center == precursorMZ)
                            {
                                foundMZ = true;
                            }
                        }
                        else if (mzRange.GetType() == typeof(AsymmetricRange))
                        {
                            if (((AsymmetricRange)mzRange).Center == precursorMZ)
                            {
                                foundMZ = true;
                            }
                        }
                        if (foundMZ)
                        {
                            foundDataItem.Add(diCpdSpectrum);
                            // break stops at the first matching range, so a spectrum is added at
                            // most once.
                            break;
                        }
                    }
                }

            }
            return foundDataItem.ToArray();

        }

        /// <summary>
        /// Writes fragment annotations onto the peaks of one spectrum. Fragments sharing one
        /// measured m/z form a group, and each group is handled once. Its peak takes mass and
        /// charge from the member with the smallest absolute ppm error, and takes a name and color
        /// from all kept members.
        /// </summary>
        private void UpdatePeakListWithCombinedResults(IBioMatchMSMSDetailsPlus iBioMatchMsMsDetailsPlus, IMassSpectrum msmsSpectrum, IPSetMSMSPeakLabel psetMsMsPeakLabel)
        {
            BioMatchMSMSDetailsPlus bioMatchMSMSDetailsPlus = iBioMatchMsMsDetailsPlus as BioMatchMSMSDetailsPlus;
            // Details that are not the concrete BioMatchMSMSDetailsPlus leave the spectrum
            // unannotated.
            if (bioMatchMSMSDetailsPlus == null)
            {
                return;
            }
            IList<IBioMatchProductIonPlus> productIon_list = bioMatchMSMSDetailsPlus.FragmentList;

            IMsPeakList iMsPeakList = msmsSpectrum.PeakList as IMsPeakList;
            if (iMsPeakList == null)
            {
                throw new NullReferenceException("PeakList for compound MSMS spectrum is null.");
            }
            IMsPeak iMsPeakFound = null;
            // indexesFound_ records the fragments already written, so later members of the same
            // group are skipped by the outer loop.
            List<int> indexesFound_ = new List<int>();
            List<int> resultsIdxList = new List<int>();
            int closestPPMSIndex = -1;
            for (int i = 0; i < productIon_list.Count; i++)
            {
                if (!(indexesFound_.Contains(i)))
                {
                    resultsIdxList.Clear();
                    double currentMeasuredProductIon = productIon_list[i].ProductIonMeasuredMZ;
                    resultsIdxList = FindResultsIndexiesWithCombinedResults(productIon_list, currentMeasuredProductIon, psetMsMsPeakLabel, out closestPPMSIndex);
                    // Nothing is written when no fragment in the group passes the label settings.
                    if (resultsIdxList.Count != 0 && closestPPMSIndex != -1)
                    {
                        iMsPeakFound = FindPeakInPeakList(currentMeasuredProductIon, iMsPeakList);
                        // If no peak matches the measured m/z, the group's indexes are not
                        // recorded. A later fragment with the same value then repeats the search
                        // with the same outcome.
                        if (iMsPeakFound != null)
                        {
                            iMsPeakFound.ProductIonMass = productIon_list[closestPPMSIndex].ProductIonMZ;
                            iMsPeakFound.ProductIonCharge = productIon_list[closestPPMSIndex].ProductIonZ;
                            iMsPeakFound.IsSpecial = true;
                            int resultsIdx = -1;
                            // With one kept fragment, the peak is green for a one-character name,
                            // blue when the name contains b and red when it contains y. y is
                            // tested last, so a name holding both letters ends red. A longer name
                            // with neither letter keeps the peak's existing color.
                            if (resultsIdxList.Count == 1)
                            {
                                resultsIdx = resultsIdxList[0];
                                if (productIon_list[resultsIdx].ProductIonName.Length == 1)
                                {
                                    iMsPeakFound.Color = Color.Green;
                                }
                                if (productIon_list[resultsIdx].ProductIonName.Length > 1)
                                {
                                    if (productIon_list[resultsIdx].ProductIonName.Contains("b"))
                                    {
                                        iMsPeakFound.Color = Color.Blue;
                                    }
                                    if (productIon_list[resultsIdx].ProductIonName.Contains("y"))
                                    {
                                        iMsPeakFound.Color = Color.Red;
                                    }
                                }
                                iMsPeakFound.ProductIonName = productIon_list[resultsIdx].ProductIonName;
                            }
                            else
                            {
                                // Several kept fragments share the peak, so it turns purple. Its
                                // name lists the closest-ppm fragment first, then the others in
                                // list order. For b3 at -2.0 ppm and y2 at 1.0 ppm, the label is
                                // y2,b3.
                                iMsPeakFound.Color = Color.Purple;
                                iMsPeakFound.ProductIonName = string.Empty;
                                if (resultsIdxList.Contains(closestPPMSIndex))
                                {
                                    iMsPeakFound.ProductIonName = productIon_list[closestPPMSIndex].ProductIonName;
                                }

                                for (int j = 0; j < resultsIdxList.Count; j++)
                                {
                                    if (resultsIdxList[j] != closestPPMSIndex)
                                    {
                                        resultsIdx = resultsIdxList[j];
                                        iMsPeakFound.ProductIonName = iMsPeakFound.ProductIonName + "," + productIon_list[resultsIdx].ProductIonName;
                                    }
                                }
                            }
                            indexesFound_.AddRange(resultsIdxList);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Collects every fragment whose measured m/z exactly equals currentMeasuredProductIon and
        /// that the label settings keep, and reports the one with the smallest absolute ppm error
        /// through closestPPMIndex. Ties keep the earlier index because the comparison is strict.
        /// With no kept fragment, the list is empty and the index is -1.
        /// </summary>
        private List<int> FindResultsIndexiesWithCombinedResults(IList<IBioMatchProductIonPlus> productIon_list, double currentMeasuredProductIon, IPSetMSMSPeakLabel psetMsMsPeakLabel, out int closestPPMIndex)
        {
            List<int> foundResults = new List<int>();
            closestPPMIndex = -1;
            double closestPPM = Double.MaxValue;
            for (int k = 0; k < productIon_list.Count; k++)
            {
                if (productIon_list[k].ProductIonMeasuredMZ == currentMeasuredProductIon && KeepProductIonResults(psetMsMsPeakLabel, productIon_list[k]))
                {
                    foundResults.Add(k);
                    double deltaPPM = productIon_list[k].MZDeltaPPM;
                    if (Math.Abs(deltaPPM) < closestPPM)
                    {
                        closestPPMIndex = k;
                        closestPPM = Math.Abs(deltaPPM);
                    }
                }
            }
            return foundResults;
        }

        /// <summary>
        /// A fragment is kept when any enabled setting matches: a one-character name for
        /// byionImmoniumIon, a name containing b for byionB, or one containing y for byionY. The
        /// checks are case-sensitive, so B or Y do not match.
        /// </summary>
        private bool KeepProductIonResults(IPSetMSMSPeakLabel psetMsMsPeakLabel, IBioMatchProductIonPlus productIonPlus)
        {
            if (psetMsMsPeakLabel.byionImmoniumIon && (productIonPlus.ProductIonName.Length == 1))
            {
                return true;
            }
            if (psetMsMsPeakLabel.byionB && productIonPlus.ProductIonName.Contains("b"))
            {
                return true;
            }
            if (psetMsMsPeakLabel.byionY && productIonPlus.ProductIonName.Contains("y"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Highlights the data item tied to an invalid parameter set. Each QualUserMessage with the
        /// id PSet_0_IsInvalid carries a category name in ExtraInformation, and an item whose Name
        /// contains that text is highlighted. Other messages, and null or empty categories, are
        /// ignored.
        /// </summary>
        protected void ActOnMSDAException(MSDAApplicationException exception, ActionItemCollection actions)
        {
            if (exception == null)
            {
                return;
            }
            for (int i = 0; i < exception.UserMessages.Length; ++i)
            {
                QualUserMessage qualUserMessage = exception.UserMessages[i] as QualUserMessage;
                if (qualUserMessage != null)
                {
                    if (qualUserMessage.QualMessageID == QualMessage.PSet_0_IsInvalid)
                    {                        
                        string psetCategory = (string)qualUserMessage.ExtraInformation;
                        if (psetCategory != null && psetCategory != string.Empty)
                        {
                            DataItemQueryBuilder qbldr = new DataItemQueryBuilder();
                            qbldr.AddCondition(DataItemXMLAttrs.Name, CompareOptions.Contains, psetCategory);
                            DataItem[] targetDataItems = m_DataHierarchy.QueryForDataItems(qbldr);
                            // When several items match, only the first one returned by the query
                            // is highlighted.
                            if (targetDataItems.Length > 0)
                            {
                                HighlightDataItem(targetDataItems[0].ItemID, true, actions);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-normalizes item types in NormalizeToXYRange mode when this command added or updated
        /// an item of that type whose baseline-adjusted y maximum, in the normalization x range,
        /// reaches the stored YMax. Internal actions and other action kinds are ignored. For
        /// example, with a stored YMax of 1.0e6, a new spectrum reaching 1.2e6 triggers it, but
        /// 0.8e6 does not.
        /// </summary>
        protected void ReNormalizeResultsIfNeeded(ActionItemCollection actions)
        {
            List<ItemType> itemTypesToReNormalize = new List<ItemType>();
            foreach (KeyValuePair<ItemType, INormalizationInfo> kvp in m_AppManager.NormalizationSettings)
            {
                INormalizationInfo normalizationInfo = kvp.Value;
                if (normalizationInfo.NormalizationMode == NormalizationModes.NormalizeToXYRange)
                {
                    bool needToNormalize = false;
                    for (int i = 0; i < actions.ConsolidatedActions.Count; ++i)
                    {
                        DataActionItem act = actions.ConsolidatedActions[i] as DataActionItem;
                        if (act != null)
                        {
                            if (act.DataItem.ItemType == kvp.Key)
                            {
                                if (!act.IsInternalAction)
                                {
                                    if ((act.Action == DataAction.AddNew) || (act.Action == DataAction.Update) || (act.Action == DataAction.UpdatePartialProperties))
                                    {
                                        IFXData msmsData = act.DataItem.DataObj as IFXData;
                                        double newYMax = msmsData.FindBaselineAdjustedYMax(normalizationInfo.XNormalizationRange);
                                        if (newYMax >= normalizationInfo.YMax)
                                        {
                                            needToNormalize = true;
                                            // One qualifying action is enough for the type, so the
                                            // scan of that type stops here.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (needToNormalize)
                    {
                        itemTypesToReNormalize.Add(kvp.Key);
                    }
                }
            }
            // Types are collected first and re-normalized after the scan, so each type is
            // re-normalized at most once.
            for (int i = 0; i < itemTypesToReNormalize.Count; ++i)
            {
                ReNormalize(itemTypesToReNormalize[i], actions, SpecType.Both);
            }
        }

        /// <summary>
        /// Controls whether OnUpdatedDataItems forwards action notifications to the application
        /// manager.
        /// </summary>
        public virtual bool RaiseEvents
        {
            get { return m_raiseEvents; }
            set { m_raiseEvents = value; }
        }

        /// <summary>
        /// Empty by default; derived commands may override it.
        /// </summary>
        internal virtual void DoSpecialized()
        {
        }

        /// <summary>
        /// Replaces the action collection held in m_actions.
        /// </summary>
        protected void SetGeneratedActions(ActionItemCollection actions)
        {
            m_actions = actions;
        }

        /// <summary>
        /// Creates an item under ViewBase.ViewDeterminedParentId. When bHighlighted is set, it also
        /// runs HighlightDataItem with unhighlightOthers, so the rest of the highlight set changes
        /// as requested.
        /// </summary>
        protected DataItem CreateNewDataItem(int dataSourceId, ItemType itemType, ItemGroup itemGroup, bool bHighlighted, CheckMarkStatus markState, object dataObj, bool unhighlightOthers, ActionItemCollection actions)
        {
            DataItem newDI = CreateChildDataItem(ViewBase.ViewDeterminedParentId, dataSourceId, itemType, itemGroup, bHighlighted, markState, dataObj, actions);
            if (bHighlighted)
            {
                HighlightDataItem(newDI.ItemID, unhighlightOthers, actions);
            }
            return newDI;
        }

        /// <summary>
        /// The creation methods in this class go through here. The hierarchy creates the item as a
        /// DataStore item, then the parent's category check mark is refreshed, and the item is
        /// suppressed when it lands inside a suppressed subtree.
        /// </summary>
        protected DataItem CreateChildDataItem(int parentId, int dataSourceId, ItemType itemType, ItemGroup itemGroup, bool bHighlighted, CheckMarkStatus markState, object dataObj, ActionItemCollection actions)
        {
            DataItem newDI = m_DataHierarchy.CreateDataItem(DataItemCreator.DataStore, parentId, dataSourceId, itemType, itemGroup, bHighlighted, markState, dataObj, actions);
            DataItem parentDataItem = m_DataHierarchy.GetDataItem(newDI.ParentID);
            AdjustCategoryNodeCheckMarkState(parentDataItem, actions);
            bool isPartOfSupressedSubtree = m_DataHierarchy.IsPartOfSupressedSubtree(newDI);
            if (isPartOfSupressedSubtree)
            {
                newDI.SetSupress(true, actions);
            }
            return newDI;
        }

        /// <summary>
        /// Keeps a category node's check mark in step with whether it has children. A checked node
        /// left with no children is unchecked and its user-requested flag cleared. A node with
        /// children that is unchecked and whose user-requested flag is false is checked again. Null
        /// items, non-category items and nodes with no check mark are left alone.
        /// </summary>
        protected void AdjustCategoryNodeCheckMarkState(DataItem categoryNode, ActionItemCollection actions)
        {
            if (categoryNode == null)
            {
                return;
            }

            // if node is not a category node the return
            //
            if (categoryNode.ItemType != ItemType.CategoryNode)
            {
                return;
            }

            if (categoryNode.CheckMarkState == CheckMarkStatus.none)
            {
                // this category node doesn't have check mark, so nothing altered
                //
                return;
            }

            // Make sure the state has been kept up to date on this node
            bool hasChildren = m_DataHierarchy.HasChildren(categoryNode.ItemID);

            // if there are no children and the state is checked then set to unchecked
            //
            if (!hasChildren && categoryNode.CheckMarkState == CheckMarkStatus.Checked)
            {
                CheckMarkDataItem(categoryNode.ItemID, CheckMarkStatus.Unchecked, actions);
                categoryNode.SetUserRequestedCheckMarkState(false, actions); // make sure UI knows about change
            }

            // if this node does have children and the state has not been requested
            // by the UI and the state is currently unchecked then set this node to checked
            if (hasChildren && !categoryNode.UserRequestedCheckMarkState && categoryNode.CheckMarkState == CheckMarkStatus.Unchecked)
            {
                CheckMarkDataItem(categoryNode.ItemID, CheckMarkStatus.Checked, actions);
            }
        }

        /// <summary>
        /// Creates a result item under parentItem after unchecking and unhighlighting the parent.
        /// Chromatograms and spectra go through AddChromatogram and AddSpectrum. Any other object
        /// becomes a checked, highlighted child with the parent's own ItemType.
        /// </summary>
        protected DataItem CreateResultDataItem(DataItem parentItem, IFXData dataObj, bool bUnhighlightOthers, ActionItemCollection Actions)
        {
            CheckMarkDataItem(parentItem.ItemID, CheckMarkStatus.Unchecked, Actions);
            // unhighlight parent node, we are going to create new results
            ChangeHighlight(parentItem, false, false, bUnhighlightOthers, false, Actions);

            // add in custom ItemType to handle report display, not handled by default ItemType mechanism
            DataItem newDataItem = null;

            if (dataObj is IChromatogram)
            {
                newDataItem = AddChromatogram(dataObj as IChromatogram, parentItem.ItemID, parentItem.DataSourceID, parentItem.ItemGroup, bUnhighlightOthers, Actions);
            }
            else if (dataObj is ISpectrum)
            {
                // Deconvoluted spectra are filed as deconvolution results (the mirror plot takes them from there).
                ItemGroup group = (dataObj as ISpectrum).Description.SpecType == SpecType.Deconvoluted ? ItemGroup.Deconvoluted : parentItem.ItemGroup;
                newDataItem = AddSpectrum(dataObj as ISpectrum, parentItem.ItemID, parentItem.DataSourceID, group, ViewBase.UnDeterminedItemId, ViewBase.UnDeterminedItemId, bUnhighlightOthers, Actions);
            }
            else
            {
                newDataItem = CreateChildDataItem(parentItem.ItemID, parentItem.DataSourceID, parentItem.ItemType, parentItem.ItemGroup, true, CheckMarkStatus.Checked, dataObj, Actions);
                HighlightDataItem(newDataItem.ItemID, bUnhighlightOthers, Actions);
            }

            return newDataItem;
        }

        /// <summary>
        /// Only a DifferentialCompound produces an item. For any other object, the parent is still
        /// unchecked and unhighlighted, and null is returned.
        /// </summary>
        protected DataItem CreateDataItem(DataItem parentItem, object dataObj, bool bUnhighlightOthers, ActionItemCollection Actions)
        {
            CheckMarkDataItem(parentItem.ItemID, CheckMarkStatus.Unchecked, Actions);
            // unhighlight parent node, we are going to create new data
            ChangeHighlight(parentItem, false, false, bUnhighlightOthers, false, Actions);

            DataItem newDataItem = null;

            if (dataObj is DifferentialCompound)
            {
                newDataItem = CreateChildDataItem(parentItem.ItemID, parentItem.DataSourceID, ItemType.DifferentialCpd, parentItem.ItemGroup, true, CheckMarkStatus.Checked, dataObj, Actions);
                HighlightDataItem(newDataItem.ItemID, bUnhighlightOthers, Actions);
            }

            return newDataItem;
        }

        /// <summary>
        /// Looks up the analysis by id. An entry that is missing or is not an Analysis throws
        /// ArgumentException.
        /// </summary>
        internal Analysis GetAnalysis(int analysisId)
        {
            Analysis analysis = m_DataFilesTable[analysisId] as Analysis;
            if (analysis == null)
            {
                throw new ArgumentException("Analysis id not found in hash table");
            }
            return analysis;
        }

        /// <summary>
        /// Notifications are dropped when RaiseEvents is false.
        /// </summary>
        private void OnUpdatedDataItems(ActionItemCollEventArgs e)
        {
            if (RaiseEvents)
            {
                m_AppManager.OnUpdatedDataItems(e);
            }
        }

        /// <summary>
        /// When a script originator command exists, this command's actions are appended to it and
        /// no event is raised here. Otherwise they go through OnUpdatedDataItems, which still
        /// respects RaiseEvents.
        /// </summary>
        protected void RaiseEventWithGeneneratedActions()
        {
            if (m_AppManager.ScriptOrginatorCommand != null)
            {
                m_AppManager.ScriptOrginatorCommand.GeneratedActions.AppendActions(GeneratedActions);
                return;
            }
            OnUpdatedDataItems(new ActionItemCollEventArgs(GeneratedActions));
        }

        /// <summary>
        /// Internal command base reference to the application's state.
        /// </summary>
        protected IAppState m_App
        {
            get
            {
                return m_AppManager;
            }
        }

        

        /// <summary>
        /// Deletes each node in array order through DeleteNode, passing the same action collection
        /// and deleteAll flag. An empty array does nothing.
        /// </summary>
        public void DeleteNodes(DataItem[] NodesToDelete, ActionItemCollection delActionCollection, bool deleteAll)
        {
            if (NodesToDelete.Length <= 0)
            {
                return;
            }

            for (int i = NodesToDelete.GetLowerBound(0); i <= NodesToDelete.GetUpperBound(0); i++)
            {
                DataItem diNode = NodesToDelete[i];
                DeleteNode(diNode, delActionCollection, deleteAll);
            }
        }

    }
}
