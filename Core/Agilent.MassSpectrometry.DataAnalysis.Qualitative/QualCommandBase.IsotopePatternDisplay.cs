/*
 * Overlays a calculated isotope pattern for a merged compound identification hit onto mass spectra
 * as plot symbols, and can zoom the spectrum onto it. The entry method accepts a compound item or
 * a spectrum item. For a compound, it looks up the MS1 spectra, extracting them when none exist,
 * and calls itself once for each spectrum. For a spectrum, each ion species whose charge suits the
 * spectrum polarity gets a pattern built from the summary formula. That pattern is scaled against
 * the species' isotope heights, colored by its overlap with observed isotopes and added to the
 * spectrum's isotope-abundance symbol list. GeneratedActions collects the data extraction, the
 * suspended item update and the zoom, and the update ends only after the symbol list is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;
using Agilent.MassSpectrometry.CommandModel.Dialog;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        /// <summary>
        /// Calculates and displays the isotope pattern for a given compound and adds it to the spectrum view.
        /// </summary>
        /// <param name="selectednode">The data item that is to be added.</param>
        /// <param name="mergedIDHit">The merged compound hit for which the isotope pattern should be displayed.</param>
        protected void CalculateDisplayIsotopePattern(DataItem selectednode, ref IMergedIDHitPlus mergedIDHit)
        {
            //Quick Check for skipping the calculation
            IResultAttributes res = mergedIDHit as IResultAttributes;
            // The hit must expose result attributes, because IsomerCount is read through them;
            // without them nothing is drawn.
            if (null == res)
            {
                return;
            }
            if (!res.HasValue(ResultAttribute.IsomerCount))
            {
                return;
            }

            // A pattern needs a formula and at least one entry in the hit, so an empty summary
            // formula or an empty hit ends the call.
            if (mergedIDHit.SummaryMoleculeFormula == string.Empty || !mergedIDHit.Any())
            {
                return;
            }
            // A compound node is only a container; the drawing work happens when this method is
            // called again for each of its MS1 spectrum items.
            ICompound cpd = selectednode.InnerDataObject as ICompound;
            if (null != cpd)
            {
                //Check whether we have any ms1spectra
                //If not try to get the missing data. 
                List<DataItem> ms1Spectra = QueryForCpdMS1Spectra(selectednode);
                // Missing spectra are fetched at most once, then queried again; if the second
                // query is still empty, the method returns.
                if (ms1Spectra.Count == 0)
                {
                    //No ms1spectra found try to get them
                    if (mergedIDHit.IdentificationTechniques == CombineUtil.FBF_Tech ||
                        mergedIDHit.IdentificationTechniques ==
                            (CombineUtil.FBF_Tech + "-" + CombineUtil.AllIons_Tech) ||
                        mergedIDHit.IdentificationTechniques == CombineUtil.AllIons_Tech)
                    {
                        //Don't try to re-extract the MS1 spectra
                        return;
                    }
                    // Prelude-mined compounds restore their data through GetCpdMissingData, while
                    // other algorithms extract only the MS1 object type.
                    if (cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.Prelude ||
                        cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.PreludePCDL)
                    {
                        GetCpdMissingData(selectednode, GeneratedActions);
                    }
                    else
                    {
                        ExtractMissingCpdData(selectednode, CpdDataObjectType.MS1, GeneratedActions);
                    }
                    ms1Spectra = QueryForCpdMS1Spectra(selectednode);
                }

                // This is reached either with spectra found at once or after the extraction
                // attempt above.
                if (ms1Spectra.Count == 0)
                {
                    return;
                }
                foreach (DataItem diSpectum in ms1Spectra)
                {
                    // Each recursive call takes the spectrum branch below, and mergedIDHit is
                    // passed by ref so every spectrum sees the same hit object.
                    CalculateDisplayIsotopePattern(diSpectum, ref mergedIDHit);
                }
            }
            else
            {
                // Nodes that are neither a compound nor a spectrum are ignored.
                IMassSpectrum selectedSpectrum = selectednode.InnerDataObject as IMassSpectrum;
                if (null == selectedSpectrum)
                {
                    return;
                }
                //Remove all old derived spectra
                DataActionItem da = GeneratedActions.StartDataItemUpdate(DataAction.Suspend, selectednode);
                {
                    // The symbol list is reused and cleared when present, so only the symbols from
                    // this call stay under the isotope-abundance key.
                    IPlotPreferences pp = selectednode.DisplayPreferences as IPlotPreferences;
                    {
                        List<IPlotSymbol> symbolList = pp.GetPlotSymbolList(PlotPreferences.KeyPlotSymbol_IsotopeAbundance);
                        if (null == symbolList)
                        {
                            symbolList = new List<IPlotSymbol>();
                        }
                        else
                        {
                            symbolList.Clear();
                        }
                        //Creat a list of IPlotSymbol
                        double zoomMz = double.MaxValue;
                        double zoomMzMax = double.MinValue;
                        float maxAbundance = float.MinValue;
                        double maxAbundMz = -1;
                        bool expandView = false;
                        //for each ionSpecies
                        double scaleFactor;
                        foreach (ISpecies species in mergedIDHit.IonSpeciesList)
                        {
                            IonSpeciesPlus ionSpecies = (IonSpeciesPlus)species;
                            // Polarity filter: on a positive spectrum, species with a positive
                            // electron count are skipped, and on a negative spectrum, species with
                            // a negative electron count are skipped.
                            ISpeciesDefinition speciesDef = SpeciesDefinition.Parse(ionSpecies.IonSpecies);
                            //Check if ion species matches polarity of spectrum
                            if (selectedSpectrum.Description.MSDetails.IonPolarity == IonPolarity.Positive &&
                                speciesDef.ElectronCount > 0)
                            {
                                continue;
                            }
                            if (selectedSpectrum.Description.MSDetails.IonPolarity == IonPolarity.Negative &&
                                speciesDef.ElectronCount < 0)
                            {
                                continue;
                            }

                            IsotopePattern pattern;
                            try
                            {
                                pattern = MSCalculator.CalculateIsotopePattern(mergedIDHit.SummaryMoleculeFormula,
                                                                               speciesDef);
                            }
                            catch (MSDAApplicationException ex)
                            {
                                // A calculation error whose message matches the
                                // BaseMsUtilsMessage_1 resource text skips only this species; any
                                // other MSDAApplicationException is rethrown and ends the whole
                                // loop.
                                Assembly rm =
                                    Assembly.GetAssembly(typeof(BaseMsUtilsMessage));
                                string caseRecordCounts =
                                    BaseUtilities.GetResourceStringForAssembly(rm,"BaseMsUtilsMessage_1",true);
                                if (ex.Message == caseRecordCounts)
                                {
                                    // Skip the isotope pattern for this known calculation error
                                    continue;
                                }
                                else
                                {
                                    throw;
                                }
                            }

                            //check which isotope match 
                            int firstMatchIdx = -1, lastMatchIdx = -1;
                            // The indices mark the span of calculated peaks that fall near
                            // observed isotope m/z values; both are -1 when nothing overlaps.
                            GetRangeOfOverlap(ionSpecies.IsotopeList, pattern.Peaks, out firstMatchIdx, out lastMatchIdx);
                            // expandView starts false and becomes true once a species has no
                            // overlapping isotopes. The pattern-relative scaling under !expandView
                            // below is used while no such species has been seen.
                            expandView |= (firstMatchIdx == -1 && lastMatchIdx == -1);
                            //scale such that the base peak is the same as the base peak of the spectrum
                            scaleFactor = -1;
                            // Skip scaling for manual ID
                            if (!mergedIDHit.ContainsManualIDResults && ionSpecies.IsotopeList.Any())
                            {
                                // The reference isotope is the tallest measured isotope if any
                                // isotope has a measured m/z, otherwise the tallest calculated
                                // isotope if any has a calculated mass; if neither holds, it stays
                                // null and graph scaling is used below.
                                ICombineIsotope bp = null;
                                if (ionSpecies.IsotopeList.Any(p => ((p as IResultAttributes).HasValue(ResultAttribute.Mz_Measured))))
                                {
                                    bp = ionSpecies.IsotopeList.OrderByDescending(i => i.Height).First();
                                }
                                else if(ionSpecies.IsotopeList.Any(p => ((p as IResultAttributes).HasValue(ResultAttribute.CalculatedMass))))
                                {
                                    bp = ionSpecies.IsotopeList.OrderByDescending(i => i.CalculatedHeight).First();
                                }

                                if (null != bp)
                                {
                                    double maxAbundMass;
                                    double baseAbund;
                                    //if we have a measured isotope use that maximum as the scaling factor
                                    if(((bp as IResultAttributes).HasValue(ResultAttribute.Mz_Measured)))
                                    {
                                        // When a calculated height exceeds the tallest measured
                                        // height, the calculated isotope becomes the reference,
                                        // and its Mz (not CalculatedMz) gives the reference mass.
                                        baseAbund = bp.Height;
                                        //check for the highest weight isotope calculated

                                        if (ionSpecies.IsotopeList.Where(i=>((i as IResultAttributes).HasValue(ResultAttribute.CalculatedMass))).Any())
                                        {
                                            ICombineIsotope cv =
                                                ionSpecies.IsotopeList.OrderByDescending(i => i.CalculatedHeight).First();
                                            if (bp.Height < cv.CalculatedHeight)
                                            {
                                                bp = cv;
                                                baseAbund = cv.CalculatedHeight;
                                            }
                                        }
                                        maxAbundMass = bp.Mz;
                                    }
                                    else
                                    {
                                        maxAbundMass = bp.CalculatedMz;
                                        baseAbund = bp.CalculatedHeight;
                                    }
                                    // While no species so far lacked overlap, the factor becomes
                                    // the ratio of observed to calculated height at the pattern
                                    // peak closest in m/z to the reference; for example, a
                                    // reference height of 50000 against a pattern height of 100
                                    // gives 500. Otherwise, or when that pattern height is 0, the
                                    // raw reference height is kept.
                                    scaleFactor = baseAbund;
                                    //Get the height of the corresponding on the calculated pattern
                                    if (!expandView)
                                    {
                                        SpectralPeak[] patPeaks = pattern.Peaks;
                                        float patBs =
                                            patPeaks.OrderBy(p => Math.Abs(maxAbundMass - p.CentroidMZ)).First().Height;
                                        if (patBs > 0)
                                        {
                                            scaleFactor = baseAbund/patBs;
                                        }
                                    }
                                }
                            }
                            //Safety catch if no base Peak was present scale according to graph.
                            if (scaleFactor < 0)
                            {
                                // Reached for manual ID hits, species without isotopes, or when no
                                // reference isotope was found.
                                scaleFactor = DetermineYMaxScalingFactor(pattern, selectedSpectrum);
                            }
                            double yMin = pattern.Peaks.Min(p => p.Height);
                            // The smaller of the pattern's lowest height and the spectrum's lower
                            // Y limit is the offset passed to the scaling below.
                            double yMinSpectrum = Math.Min(yMin,
                                                           ((selectedSpectrum as IFXData).XYStore.Limits.YMin));
                            //calculate the y-axis values that are to be displayed based on the given scalingfactor
                            float[] newIsotopePatternY = ScaleIsotopeDistributionYAxis(yMinSpectrum, scaleFactor,
                                                                                       pattern);
                            // These bounds take the first and last pattern peaks as the lowest and
                            // highest m/z, so they rely on the peaks being in ascending m/z order.
                            zoomMz = Math.Min(zoomMz, pattern.Peaks.First().CentroidMZ);
                            zoomMzMax = Math.Max(zoomMzMax, pattern.Peaks.Last().CentroidMZ);
                            double basePeakMz =
                                (pattern.Peaks.OrderByDescending(x => x.Height).ToList().First()).CentroidMZ;
                            // Only the species with the largest scale factor sets the zoom centre,
                            // which is the m/z of its tallest pattern peak.
                            if (scaleFactor > maxAbundance)
                            {
                                maxAbundance = (float)scaleFactor;
                                maxAbundMz = basePeakMz;
                            }

                            ionSpecies.Abundance = scaleFactor;
                            //Store the calculated values within the mergedidhit
                            if (null != ionSpecies && !ionSpecies.Any())
                            {
                                for (int i = 0; i < newIsotopePatternY.Length; i++)
                                {
                                    IsotopePlus isotope = new IsotopePlus();
                                    isotope.CalculatedMz = pattern.Peaks[i].CentroidMZ;
                                    isotope.CalculatedHeight = newIsotopePatternY[i];
                                    ionSpecies.Add(isotope);
                                }
                            }
                            // Width grows slightly with m/z; at m/z 500 it is (0.15 + 0.05) × 0.45
                            // = 0.09.
                            double symbolWidth = (0.15 + pattern.Peaks[0].CentroidMZ*0.0001)*0.45;
                            string plotStyle = selectedSpectrum.IsProfile ? "IsotopePatternProfile" : "IsotopePatternCentroid";
                            AnnotationSymbol symbol;
                            // The app setting is read by the key IsotopePatternProfile or
                            // IsotopePatternCentroid, depending on the spectrum mode. "Stick"
                            // draws zero-width lines, "Gaussian" draws peaks, and any other value,
                            // including a missing setting, draws lines of the computed width.
                            switch (ConfigurationManager.AppSettings[plotStyle])
                            {
                                case "Stick":
                                    symbol = AnnotationSymbol.Line;
                                    symbolWidth = 0;
                                    break;
                                case "Gaussian":
                                    symbol = AnnotationSymbol.Gaussian;
                                    break;
                                default:
                                    symbol = AnnotationSymbol.Line;
                                    break;
                            }

                            //Add a symbol for display to the IPlotPreference
                            for (int i = 0; i < pattern.Peaks.Length; i++)
                            {
                                IPlotSymbol ps = new PlotSymbol();
                                    // With no overlap both indices are -1, so no peak index
                                    // satisfies the range and every symbol is plum.
                                    if (i >= firstMatchIdx && i <= lastMatchIdx )
                                    {
                                       ps.Color = Color.Red;
                                    }
                                    else
                                    {
                                        ps.Color = Color.Plum;
                                    }
                                    
                                ps.Height = newIsotopePatternY[i];
                                ps.KeepVisibleY = true;
                                ps.Symbol = symbol;
                                ps.SymbolCentered = true;
                                ps.SymbolFillled = false;
                                ps.Width = symbolWidth;
                                ps.XCoordinate = pattern.Peaks[i].CentroidMZ;
                                // The symbol is centered, so placing its Y at half the height
                                // makes it span from the axis up to the scaled height.
                                ps.YCoordinate = newIsotopePatternY[i]/2;
                                symbolList.Add(ps);
                            }
                        }

                        // The symbol list is stored before the suspended update is ended, so the
                        // item is refreshed with the complete set of symbols.
                        pp.SetPlotSymbolList(PlotPreferences.KeyPlotSymbol_IsotopeAbundance, symbolList);
                        GeneratedActions.EndDataItemUpdate(da);
                        if (maxAbundMz != -1)
                        {
                            // The window is limited to 30 m/z on each side of the largest-factor
                            // base peak; with maxAbundMz 500 and zoomMz 450, zoomMz becomes 470.
                            if (maxAbundMz - zoomMz > 30)
                            {
                                zoomMz = maxAbundMz - 30;
                            }
                            if (zoomMzMax - maxAbundMz > 30)
                            {
                                zoomMzMax = maxAbundMz + 30;
                            }
                        }
                        else
                        {
                            // When no species was drawn, the full m/z range of the spectrum peak
                            // list is used instead.
                            zoomMz = selectedSpectrum.PeakList.Min(x => x.CenterX);
                            zoomMzMax = selectedSpectrum.PeakList.Max(x => x.CenterX);
                        }
                        // Zooming happens only when some species had no overlap with observed
                        // isotopes.
                        if (expandView)
                        {
                            ZoomOnIsotopePatternOfSpectrum(selectednode, zoomMz, zoomMzMax, maxAbundance);
                        }
                    }
                }
            }
        }

        private void GetRangeOfOverlap(IList<ICombineIsotope> isotopeList, SpectralPeak[] patternPeaks, out int firstMatchIdx, out int lastMatchIdx)
        {
            // Only isotopes that report an Mz value take part; if there are none, both indices
            // stay -1.
            IEnumerable<ICombineIsotope> isotopes =
                isotopeList.Where(i => i is IResultAttributes).Where(
                    i => ((i as IResultAttributes).HasValue(ResultAttribute.Mz)));
            firstMatchIdx = -1;
            lastMatchIdx = -1;
            if(!isotopes.Any())
            {
                return;
            }
            // The window is open and widened by 0.05 on each side. For isotopes at 500.10 and
            // 501.10 it is (500.05, 501.15), so pattern peaks at 500.10, 501.10 and 502.11 give
            // first index 0 and last index 1.
            double minMz = isotopes.Min(i => i.Mz) - 0.05;
            double maxMz = isotopes.Max(i => i.Mz) + 0.05;
            for (int k = 0; k < patternPeaks.Length; k++)
            {
                if (patternPeaks[k].CentroidMZ > minMz && patternPeaks[k].CentroidMZ < maxMz)
                {
                    firstMatchIdx = k;
                    break;
                }
            }
            // A backward scan finds the last peak inside the window, independent of the forward
            // scan.
            for(int i = patternPeaks.Length-1; i >= 0; i--)
            {
                if (patternPeaks[i].CentroidMZ > minMz && patternPeaks[i].CentroidMZ < maxMz)
                {
                    lastMatchIdx = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Zooms to a certain XY Range in the spectrum that was selected.
        /// </summary>
        /// <param name="diSpectrum">The selected spectrum</param>
        /// <param name="xMin">start of X Range</param>
        /// <param name="xMax">end of X Range</param>
        /// <param name="yMax">maximum Y value</param>
        private void ZoomOnIsotopePatternOfSpectrum(DataItem diSpectrum, double xMin, double xMax, float yMax)
        {
            IMassSpectrum selectedSpectrum = diSpectrum.InnerDataObject as IMassSpectrum;
            if (null == selectedSpectrum)
            {
                return;
            }
            // The call returns without zooming for an inverted range or a spectrum with no X
            // points.
            if (xMax < xMin )
            {
                return;
            }
            IFXArrayStore selectedStore = (selectedSpectrum as IFXData).XYStore as IFXArrayStore;
            if(selectedStore.GetXArray().Length == 0)
            {
                return;
            }
            //Zoom a little
            double margin = xMax - xMin;
            IMinMaxRange rangeX = new MinMaxRange(xMin - margin, xMax + margin);
            IFXData selectedData = diSpectrum.DataObj as IFXData;
            // The widened range is limited to the measured X limits, except when those limits are
            // equal.
            if (selectedData.Limits.MeasuredXMin != selectedData.Limits.MeasuredXMax)
            {
                rangeX.Min = Math.Max(rangeX.Min, selectedData.Limits.MeasuredXMin); //first
                rangeX.Max = Math.Min(rangeX.Max, selectedData.Limits.MeasuredXMax); //last
            }
            rangeX.DataUnit = selectedData.DataUnits.XUnit;
            rangeX.DataValueType = DataValueType.MS_TOF_M_Z;
            // The yMax argument is replaced by the highest Y value of the spectrum between the
            // points nearest the final X bounds.
            yMax = (float)(selectedSpectrum.XYStore).GetY(selectedSpectrum.XYStore.IndexOfMaximumY(selectedSpectrum.XYStore.IndexAtX(rangeX.Min), selectedSpectrum.XYStore.IndexAtX(rangeX.Max)));
            IMinMaxRange rangeY = new MinMaxRange(0, yMax);
            if (selectedSpectrum.PeakList != null && 
                selectedSpectrum.PeakList.Count > 0)
            {
                // When peaks exist, units and precision from the first peak are copied into the Y
                // range.
                rangeY.CopyFrom(selectedSpectrum.PeakList[0].UnitsAndPrecision(DataValueType.All));
            }
            // The zoom is recorded through GeneratedActions like the other updates in this
            // document.
            diSpectrum.SetXYZoomRangesCompound(rangeX, rangeY, true, true, GeneratedActions);
        }

        /// <summary>
        /// Adjust the height of the isotopes to the height of the corresponding peaks in the spectrum
        /// </summary>
        /// <param name="yMin">yMin value which needs to be substracted</param>
        /// <param name="scaleFactor">factor by which the intensities need to be adjusted</param>
        /// <param name="pattern">calculated pattern</param>
        /// <returns>a list of intensities that was recalculated to match the y-axis.</returns>
        private float[] ScaleIsotopeDistributionYAxis(double yMin, double scaleFactor, IsotopePattern pattern)
        {
            double ml = yMin;
            float[] abundanceList = new float[pattern.Peaks.Length];
            
            for (int i = 0; i < pattern.Peaks.Length; i++)
            {
                // The offset is added to each height before multiplying; with heights 100, 60 and
                // 20, an offset of 0 and a factor of 500, the results are 50000, 30000 and 10000.
                abundanceList[i] = (float)((pattern.Peaks[i].Height + ml) * scaleFactor);
            }
            return abundanceList;
        }
    }
}
